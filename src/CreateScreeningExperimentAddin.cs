/*
 * Adds a command to a section type form that, for the rows selected in a screen grid, makes or
 * reuses a section to hold enumerated reactions and then hands the work to a progress form.
 * Settings come from the addin's xml through a config object that is built lazily, dropped by
 * UpdateMembers and replaced by the Properties dialog. A click first checks that the target
 * section type and subsection type are set. It then finds the condition section and maps its data
 * onto the subsection type's template section. Everything gathered is passed to
 * CreateScreeningExperimentsProgress.CheckExperiments.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Address;
using LanveTec.ENStandard.Grid;
using LanveTec.ENClient;
using LanveTec.ENClient.SdiEN;
using SampleManagement;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    /// <summary>
    /// Defines the xml-based configuration object for this addin. 
    /// This addin adds a command to a section type form that creates
    /// screening experiments for the selected screen rows.
    /// </summary>
	public class CreateScreeningExperimentAddin : XmlConfigAddin, IENCConfigurableAddin, IENCommand
	{
        /// <summary>
        /// Set from the sender on each click and passed to the progress form; null until the
        /// command is first clicked.
        /// </summary>
        private ISectionSetView sectionSetView;

        #region constructors

		public CreateScreeningExperimentAddin(IAddinHost host)
			: base(host)
        {
        }

		public CreateScreeningExperimentAddin(IAddinHost host, XmlElement initialData)
			: base(host, initialData)
        {
        }

        #endregion

		protected override string NodeName
		{
			get { return "createScreeningExperimentFormTool"; }
		}

		public override XmlElement AppendData(XmlElement rootNode, string depth)
		{
			// The settings go into a new child element named by NodeName, and the config object
			// appends the three section type settings to it.
			XmlElement addinNode = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(this.NodeName));
			return this.ConfigObj.AppendData(addinNode, depth);
		}


		protected override void UpdateMembers(XmlElement contents)
		{
			// Replaced only when the xml text differs, and with a clone, so the caller's element
			// is not shared; the settings object is then built again from it when next asked for.
			if (contents.OuterXml != this.ConfigXmlElement.OuterXml)
			{
				this.ConfigXmlElement = (XmlElement)contents.Clone();
				this.configObj = null;
			}
		}

		#region Pop up form to configure the specified Addin
		// Pop up form to configure the specified Addin
		bool IENCConfigurableAddin.Properties()
		{
			using (CreateScreeningExperimentAddinConfigForm configForm = new CreateScreeningExperimentAddinConfigForm())
			{
                configForm.Initialize(this);
                ((ENCConnection)this.Connection).InitializeFormControlIcon(configForm);
				DialogResult result = configForm.ShowDialog();

				// Returns true only when OK was pressed and the saved xml differs from the current
				// xml, so an unchanged dialog reports no change.
				if (result == DialogResult.OK
					&& this.ConfigXmlElement.OuterXml != configForm.ConfigObj.ConfigXml("save").OuterXml)
				{
					this.ConfigXmlElement = configForm.ConfigObj.ConfigXml("save");
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		#endregion

		#region IENCommand members

		void IENCommand.GetIsEnabled(object sender, QuestionEventArgs e)
		{
			// When the sender is not a section set view, the response keeps whatever the caller
			// set; otherwise the command is enabled only while the section set is editable.
			ISectionSetView view = sender as ISectionSetView;
			if (view != null)
				e.Response = view.SectionSet.IsEditable;
		}

		void IENCommand.GetIsVisible(object sender, QuestionEventArgs e)
		{
			e.Response = true;
		}

		void IENCommand.GetStyle(object sender, ToolGetTypeEventArgs e)
		{
			e.ToolType = ToolType.Command;
		}

		void IENCommand.LoadMenus(object sender, ToolMenuLoadEventArgs e)
		{

		}

		void IENCommand.MenuClicked(object sender, ToolMenuItemClickedEventArgs e)
		{
		}

		void IENCommand.Clicked(object sender, ToolClickedEventArgs e)
		{
            // Both section types must be configured before anything is created; each missing one
            // stops the click with a message.
            if (this.ConfigObj.TargetSectionType.SectionType == null)
            {
                MessageBox.Show("No new Section Type is configured.");
                return;
            }
			if (this.ConfigObj.TargetSubSectionType.SectionType == null)
			{
                MessageBox.Show("No new Subsection Type is configured.");
				return;
			}

            // Kept for the progress form; the sender is used below both as a section set view and
            // as a section view.
            this.sectionSetView = (sender as ISectionSetView);

            this.CreateScreeningExperiment(
                (sender as ISectionSetView).SectionSet, (sender as ISectionSetView).SelectedSection,
                (ISectionView)sender);
        }
        #endregion

        #region private members
        /// <summary>
        /// Built on first use from a clone of the stored xml and reused until UpdateMembers clears
        /// it; throws InvalidOperationException unless the addin's host container is a section
        /// type.
        /// </summary>
        internal CreateScreeningExperimentAddinConfig ConfigObj
		{
			get
			{
				if (this.configObj == null)
				{
					if (this.Host.Container is ISectionType)
					{
						this.configObj = new CreateScreeningExperimentAddinConfig(this, (XmlElement)this.ConfigXmlElement.Clone());
					}
					else
					{
						throw new InvalidOperationException("this addin must be configured as a section type form tool");
					}
				}
				return this.configObj;
			}
		}
		#endregion

		private CreateScreeningExperimentAddinConfig configObj;




        #region Create Screening Experiment
        
        private void CreateScreeningExperiment(ISectionSet sectionSet, ISection section, ISectionView sectionView)
        {
			ScreenDocumentControl screenDocumentControl = null;
            List<ScreenDocumentRow> selectedRows = null;

            // The first field of the section's configuration is taken to hold the screen grid, and
            // its control supplies the selected rows.
            ENFramework.IField field = section.SectionConfiguration.Fields[0];
            screenDocumentControl = (ScreenDocumentControl)sectionView.GetFieldControl(field);
            if (screenDocumentControl != null)
                selectedRows = screenDocumentControl.SelectedRows;

            //find the condition section
			ISection conditionsection = null;
			System.Xml.XmlElement sourceSectionData = null;
            // Only the first section whose configuration is the source section type is used; if
            // none matches, both values stay null and are still passed on.
            foreach (ISection tempSection in sectionSet)
            {
                if (tempSection.SectionConfiguration == this.ConfigObj.SourceSectionType.SectionType)
				{
					sourceSectionData = Utilities.GetTargetSectionData(tempSection, this.ConfigObj.TargetSubSectionType.SectionType.Name);
					conditionsection = tempSection;
                    break;
                }
            }

            // Without a screen control or a row there is nothing to create.
            if (selectedRows == null || selectedRows.Count == 0)
                return;
            // All selected rows are taken to belong to the screen document of the first one.
            ScreenDocument screenDocument = selectedRows[0].ScreenDocument;
            {
                //create section to store enumerated reactions - check if it already exists
                ISection enumerationContainer = null;
                // The container named on the screen document is reused if the set still holds it;
                // an empty name, or a name no longer in the set, creates a new container whose
                // name is stored back.
                if (!String.IsNullOrEmpty(screenDocument.EnumerationContainerSectionName))
                {
                    if (!(sectionSet.TryGet(screenDocument.EnumerationContainerSectionName, out enumerationContainer)))
                    {
                        enumerationContainer = CreateScreeningEnumeratedReactions(sectionSet);
                        screenDocument.EnumerationContainerSectionName = enumerationContainer.Name;
                    }
                }
                else
                {
                    enumerationContainer = CreateScreeningEnumeratedReactions(sectionSet);
                    screenDocument.EnumerationContainerSectionName = enumerationContainer.Name;
                }

				using (CreateScreeningExperimentsProgress frm = new CreateScreeningExperimentsProgress())
				{
					// The last argument is the first section of the subsection type, used as its
					// template; the result only ends the method early.
					if (frm.CheckExperiments(this.sectionSetView, this.Host, sectionSet, enumerationContainer, selectedRows, conditionsection, sourceSectionData, this.ConfigObj.TargetSubSectionType.SectionType.SectionSet[0]))
						return;
				}
            }
        }



        private ISection CreateScreeningEnumeratedReactions(ISectionSet sectionSet)
        {
			// The target type is looked up by name on the section set's own connection, and its
			// first section is duplicated into the set.
			ISectionType containerSectionType = sectionSet.Connection.SectionTypes[this.ConfigObj.TargetSectionType.SectionType.Name];

            return ((ENCSectionSet)sectionSet).DuplicateSection(containerSectionType.SectionSet[0], null, -1);
        }



        #endregion


    }
}
