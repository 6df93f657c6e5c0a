/*
 * Keeps experiment sections in step with a screen document. When a summary cell changes, every
 * screened value of that row is written into the matching experiment section, and when a summary
 * row is deleted, its experiment section is removed. Both handlers find the experiment section the
 * same way: the document's EnumerationContainerSectionName names a section in the document's own
 * section set, and the row's TargetSectionName names a section hosted in one of that section's
 * subsection fields. Handlers are attached only when the hosting field's Tag is a
 * ScreenDocumentField.
 */
using System;
using LanveTec.ENFramework;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Subsections;
using LanveTec.ENFramework.Client;
using LanveTec.ENStandard.Grid;


namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    public class UpdateExperimentsAddin : ENAddin
    {
        #region Constructor

        public UpdateExperimentsAddin(AddinHost host)
            : base(host)
        {
            InitializeEventHandlers();
        }

        #endregion Constructor

        #region Initialization

        /// <summary>
        /// The host container is cast to IField without a type check, so this addin has to be
        /// hosted on a field; otherwise the cast throws in the constructor.
        /// </summary>
        private void InitializeEventHandlers()
        {
            if (((IField)this.Host.Container).Tag is ScreenDocumentField)
            {
                ScreenDocumentField screenDocField = (ScreenDocumentField)((IField)this.Host.Container).Tag;
                screenDocField.CellChanged += new EventHandler<ScreenDocumentCellEventArgs>(screenDocField_CellChanged);
                screenDocField.RowDeleted += new EventHandler<ScreenDocumentRowDeletedEventArgs>(screenDocField_RowDeleted);
            }
        }

        #endregion Initialization

        #region Private Methods

        /// <summary>
        /// The changed cell only identifies its row: the handler rewrites every screened value of
        /// that row, not just the edited one, into each matching experiment section.
        /// </summary>
        private void screenDocField_CellChanged(object sender, ScreenDocumentCellEventArgs e)
        {
            ScreenDocument screenDoc = e.ScreenDocCell.ScreenDocumentRow.ScreenDocument;
            ScreenDocumentRow screenDocRow = e.ScreenDocCell.ScreenDocumentRow;
            string screenedSectionName = screenDoc.EnumerationContainerSectionName;
            string targetSectionName = screenDocRow.TargetSectionName;

            ISection sec = null;
            // TryGet leaves sec null when no section bears the enumeration container name, and the
            // null check then makes the handler do nothing.
            screenDoc.SectionSet.TryGet(screenedSectionName, out sec);
            if (sec != null)
            {
                foreach (IField field in sec.SectionConfiguration.Fields)
                {
                    // Only subsection fields are inspected, and their cell Tag is then cast
                    // straight to Subsection.
                    if (field.Tag is SubsectionField)
                    {
                        Subsection subSection = (Subsection)sec.SectionCells[field].Tag;
                        ISection targetSec = null;
                        // Every subsection holding a section with the target name is updated,
                        // whereas row deletion stops at the first match.
                        if (subSection.HostedSectionSet.TryGet(targetSectionName, out targetSec))
                        {
                            ReplaceSectionValues(screenDocRow, subSection, targetSec);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the row's value for each screened property into the experiment section and
        /// appends the property's UnitType. A value 5 with UnitType mL is written as "5 mL", while
        /// an empty value or an empty UnitType leaves the text as it is.
        /// </summary>
        private static void ReplaceSectionValues(ScreenDocumentRow row, Subsection subSection, ISection section)
        {
            foreach (ScreenDocumentProperty property in row.ScreenDocument.ScreenedProperties)
            {
                // Properties with a negative Index are skipped and never written back.
                if (property.Index >= 0)
                {
                    IField field = null;
                    // The field is looked up by FieldName, and its cell Tag decides between the
                    // table branch and the property list branch.
                    section.SectionConfiguration.Fields.TryGet(property.FieldName, out field);
                    if (section.SectionCells[field].Tag is TableSectionCell)
                    {
                        TableSectionCell tableSectionCell = (TableSectionCell)section.SectionCells[field].Tag;
                        TableProperty tableProperty = null;
                        // Within a table, only the row whose Index equals the property's
                        // OriginalRowIndex receives the value, so each screened property maps to
                        // one table row.
                        tableSectionCell.TableProperties.TryGet(property.PropertyName, out tableProperty);
                        foreach (IGridRow gridRow in tableSectionCell.Rows)
                        {
                            TableRow tableRow = (TableRow)gridRow;
                            if (tableRow.Index == property.OriginalRowIndex)
                            {
                                string temp = row[property].Value; 
                                // append the unit                   
                                if (!string.IsNullOrEmpty(property.UnitType) && !string.IsNullOrEmpty(temp))
                                {
                                    temp = String.Format("{0} {1}", temp, property.UnitType);
                                }                         
                                tableRow.TableCells[tableProperty].SetCellValue(temp);
                            }
                        }
                    }
                    else if (section.SectionCells[field].Tag is PropertyListCell)
                    {
                        PropertyListCell propListCell = (PropertyListCell)section.SectionCells[field].Tag;
                        PropertyInstance propertyInstance = null;
                        // The instance is found by PropertyName, and its Configuration is then
                        // used to index PropertyInstances for the cell that is set.
                        propListCell.PropertyInstances.TryGet(property.PropertyName, out propertyInstance);                        
                        string temp = row[property].Value; 
                        // append the unit                   
                        if (!string.IsNullOrEmpty(property.UnitType) && !string.IsNullOrEmpty(temp))
                        {
                            temp = String.Format("{0} {1}", temp, property.UnitType);
                        }                        
                        propListCell.PropertyInstances[propertyInstance.Configuration].SetCellValue(temp);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the experiment section that the deleted summary row targeted, using the same
        /// lookup path as the cell-change handler.
        /// </summary>
        private void screenDocField_RowDeleted(object sender, ScreenDocumentRowDeletedEventArgs e)
        {
            ScreenDocument screenDoc = e.ScreenDocRow.ScreenDocument;
            ScreenDocumentRow screenDocRow = e.ScreenDocRow;
            string screenedSectionName = screenDoc.EnumerationContainerSectionName;
            string targetSectionName = screenDocRow.TargetSectionName;

            ISection sec = null;
            screenDoc.SectionSet.TryGet(screenedSectionName, out sec);
            if (sec != null)
            {
                foreach (IField field in sec.SectionConfiguration.Fields)
                {
                    if (field.Tag is SubsectionField)
                    {
                        Subsection subSection = (Subsection)sec.SectionCells[field].Tag;
                        ISection targetSec = null;
                        if (subSection.HostedSectionSet.TryGet(targetSectionName, out targetSec))
                        {
                            subSection.HostedSectionSet.RemoveSection(targetSec);
                            // Stops after the first subsection that held the target, so at most
                            // one section is removed for each deleted row.
                            break;
                        }
                    }
                }
            }
        }

        #endregion Private Methods
    }
}
