/*
 * Lets the user choose the three section types of the create-screening-experiment command: the
 * container section type that is created, the experiment section type inside it and the source
 * section type whose data is copied into each experiment. The choices are written into the
 * add-in's configuration object when OK is clicked. Initialize must be called before the form is
 * shown, since it binds the add-in and fills the controls.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using LanveTec.ENFramework;
using LanveTec.ENStandard;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    internal partial class CreateScreeningExperimentAddinConfigForm : Form
    {
        #region Class Members
        ENAddin addin;
        CreateScreeningExperimentAddinConfig addinConfig;
        #endregion

        #region Construction
        public CreateScreeningExperimentAddinConfigForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Initialization
        public void Initialize(CreateScreeningExperimentAddin addin)
        {
            this.Text = addin.Description(DescriptionUsages.UserReadable) + " Properties";
            this.addin = addin;
            // The form writes its results back into the object returned here, which is the one
            // the add-in keeps and saves from.
            addinConfig = addin.ConfigObj;
            InitializeControls();
        }

        private void InitializeControls()
        {
            // Every section type is offered in all three lists.
            foreach (ISectionType st in addin.Connection.SectionTypes)
            {
                targetSectionTypeComboBox.Items.Add(st);
                targetSubSectionTypeComboBox.Items.Add(st);
                sourceSectionTypeComboBox.Items.Add(st);
            }

            // A stored section type is selected again; with none stored (or one no longer listed)
            // the list stays without a selection, so OK keeps it unset.
            targetSectionTypeComboBox.SelectedItem = ConfigObj.TargetSectionType.SectionType;
            targetSubSectionTypeComboBox.SelectedItem = ConfigObj.TargetSubSectionType.SectionType;
            sourceSectionTypeComboBox.SelectedItem = ConfigObj.SourceSectionType.SectionType;

            if (targetSectionTypeComboBox.Items.Count == 0)
            {
                MessageBox.Show("There are no section types available for this form tool", "Error with Section Types", MessageBoxButtons.OK);
                this.DialogResult = DialogResult.Cancel;
            }
        }

        #endregion

        private void okButton_Click(object sender, EventArgs e)
        {
            // Nothing selected gives null here. Cancel does not run this handler, so the
            // configuration object is left unchanged.
            ConfigObj.TargetSectionType.SectionType = targetSectionTypeComboBox.SelectedItem as ISectionType;
            ConfigObj.TargetSubSectionType.SectionType = targetSubSectionTypeComboBox.SelectedItem as ISectionType;
            ConfigObj.SourceSectionType.SectionType = sourceSectionTypeComboBox.SelectedItem as ISectionType;
        }

        internal CreateScreeningExperimentAddinConfig ConfigObj
        {
            get { return addinConfig; }
        }
    }
}
