/*
 * When a section is deleted, detaches every screen document that enumerated it. A document of
 * Duplicate screening type is reset to an empty Local document. Any other document keeps its rows,
 * but each row's target section name is cleared. Documents are first searched among the sections
 * of the set that held the deleted section. Sections hosted in those sections' subsections are
 * searched the same way only if that first pass ends with screenDoc null.
 */
using System;
using LanveTec.ENFramework.Client;
using LanveTec.ENFramework;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Subsections;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    public class UpdateScreenSummaryExperimentsReference : ENAddin
    {
        #region Constructor
        
        public UpdateScreenSummaryExperimentsReference(AddinHost host)
            : base(host)
        {
            InitializeEventHandlers();
        }

        #endregion Constructor

        #region Initialization

        private void InitializeEventHandlers()
        {
            if (this.Host.Container is IENCSectionConfiguration)
            {
                IENCSectionConfiguration iSectionType = (IENCSectionConfiguration)Host.Container;
                iSectionType.SectionDeleted += (iSectionType_SectionDeleted);
            }
        }

        #endregion Initialization

        #region Private Methods

        private void iSectionType_SectionDeleted(object sender, SectionEventArgs e)
        {
            // screenDoc also signals whether the second pass runs. A mismatch sets it to null and
            // a match leaves it set, so after the first pass it is non-null only when the last
            // ScreenDocumentField examined enumerated the deleted section.
            ScreenDocument screenDoc = null;
            ISectionSet sectionSet = ((IENSectionSetHost)e.Section.SectionSet.Container.Collection).SectionSet;
            string experimentsSectionName = e.Section.Name;
            foreach (ISection section in sectionSet)
            {
                foreach (IField field in section.SectionConfiguration.Fields)
                {
                    if (field.Tag is ScreenDocumentField)
                    {
                        screenDoc = (ScreenDocument)(section.SectionCells[field].Tag);
                        string screenedSecName = screenDoc.EnumerationContainerSectionName;
                        if (screenedSecName == experimentsSectionName)
                        {
                            // A Duplicate document loses its properties, rows and container name
                            // and becomes Local, and NotifyChanges runs after every step of the
                            // reset.
                            if (screenDoc.ScreeningType.Equals(ScreeningType.Duplicate))
                            {
                                screenDoc.Properties.Clear();
                                screenDoc.ScreeningType = ScreeningType.Local;
                                screenDoc.Rows.Clear();
                                screenDoc.EnumerationContainerSectionName = string.Empty;
                                screenDoc.NotifyChanges();
                                // This break leaves only the field loop of the current section, so
                                // later sections are still searched.
                                break;
                            }
                            else
                            {
                                // Other types keep their rows but lose the link: TargetSectionName
                                // is cleared and the same empty value is written to the row's
                                // first cell, so both stay equal.
                                foreach (ScreenDocumentRow row in screenDoc.Rows)
                                {
                                    row.TargetSectionName = string.Empty;
                                    row[0].SetCellValue(row.TargetSectionName);
                                }
                                // The loop goes on to the section's remaining fields, so several
                                // documents in one section can be cleared.
                                continue;
                            }                           
                        }
                        else
                            screenDoc = null;                       
                    }
                    
                }
            }

            // The second pass looks one level down, inside the sections hosted by subsection
            // fields.
            if (screenDoc == null)
            {
                foreach (ISection section in sectionSet)
                {
                    foreach (IField field in section.SectionConfiguration.Fields)
                    {
                        if (field.Tag is SubsectionField)
                        {
                            Subsection subSection = section.SectionCells[field].Tag as Subsection;
                            foreach (ISection subSec in subSection.HostedSectionSet)
                            {
                                foreach (IField subField in subSec.SectionConfiguration.Fields)
                                {
                                    if (subField.Tag is ScreenDocumentField)
                                    {
                                        screenDoc = (ScreenDocument)(subSec.SectionCells[subField].Tag);
                                        string screenedSecName = screenDoc.EnumerationContainerSectionName;
                                        // Matching and handling are the same as in the first pass;
                                        // here a mismatch does not reset screenDoc, since nothing
                                        // reads it afterwards.
                                        if (screenedSecName == experimentsSectionName)
                                        {
                                            if (screenDoc.ScreeningType.Equals(ScreeningType.Duplicate))
                                            {
                                                screenDoc.Properties.Clear();
                                                screenDoc.ScreeningType = ScreeningType.Local;
                                                screenDoc.Rows.Clear();
                                                screenDoc.EnumerationContainerSectionName = string.Empty;
                                                screenDoc.NotifyChanges();
                                                // This break ends only the loop over the current
                                                // hosted section's fields.
                                                break;
                                            }
                                            else
                                            {
                                                foreach (ScreenDocumentRow row in screenDoc.Rows)
                                                {
                                                    row.TargetSectionName = string.Empty;
                                                    row[0].SetCellValue(row.TargetSectionName);
                                                }

                                            }
                                        }                                        

                                    }
                                }
                            }                            
                        }
                    }
                }
            }
        }

        #endregion Private Methods
    }
}
