/*
 * Lets the user choose the section types, XSL transform, creation flags and experiment naming of
 * the create-screening add-in, and writes them into the add-in's configuration object when OK is
 * clicked. Initialize must be called before the form is shown, since it binds the add-in and fills
 * the controls.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using LanveTec.ENFramework;
using LanveTec.ENStandard;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    internal partial class CreateScreeningAddinConfigForm : Form
    {
        #region Constants
        /// <summary>
        /// The naming choices, as CreateScreeningAddinConfig.ExperimentNaming stores them and the
        /// wizard compares them; "Fixed" is the configuration's default.
        /// </summary>
        private const string fixedNaming = "Fixed";
        private const string databaseNaming = "Database";
        private const string webServiceNaming = "WebService";
        #endregion

        #region Class Members
        ENAddin addin;
        CreateScreeningAddinConfig addinConfig;
        #endregion

        #region Construction
        public CreateScreeningAddinConfigForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Initialization
        public void Initialize(CreateScreeningAddin addin)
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
            // Every section type is offered in all three lists: the source is the section the
            // screening reads its conditions from, the target the container that is created, and
            // the target subsection the experiment type inside it.
            foreach (ISectionType st in addin.Connection.SectionTypes)
            {
                sourceSectionTypeComboBox.Items.Add(st);
                targetSectionTypeComboBox.Items.Add(st);
                targetSubSectionTypeComboBox.Items.Add(st);
            }

            // A stored section type is selected again; with none stored (or one no longer listed)
            // the list stays without a selection, so OK keeps it unset.
            sourceSectionTypeComboBox.SelectedItem = ConfigObj.SourceSectionType.SectionType;
            targetSectionTypeComboBox.SelectedItem = ConfigObj.TargetSectionType.SectionType;
            targetSubSectionTypeComboBox.SelectedItem = ConfigObj.TargetSubSectionType.SectionType;

            if (sourceSectionTypeComboBox.Items.Count == 0)
            {
                MessageBox.Show("There are no section types available for this form tool", "Error with Section Types", MessageBoxButtons.OK);
                this.DialogResult = DialogResult.Cancel;
            }

            xsltTextBox.Text = ConfigObj.Xslt;
            createAsSiblingCheckBox.Checked = ConfigObj.CreateAsSibling;
            allowTextEntryCheckBox.Checked = ConfigObj.AllowTextEntry;

            namingComboBox.Items.Clear();
            namingComboBox.Items.AddRange(new object[] { fixedNaming, databaseNaming, webServiceNaming });
            // A stored value outside the three choices falls back to the Fixed default.
            namingComboBox.SelectedItem = ConfigObj.ExperimentNaming;
            if (namingComboBox.SelectedIndex < 0)
            {
                namingComboBox.SelectedItem = fixedNaming;
            }

            rootNameTextBox.Text = ConfigObj.RootName;
            webURLTextBox.Text = ConfigObj.WebURL;
            userNameTextBox.Text = ConfigObj.WebServiceAccessUserName;
            passwordTextBox.Text = ConfigObj.WebServiceAccessPassword;
            schemaNameTextBox.Text = ConfigObj.SchemaName;
            functionNameTextBox.Text = ConfigObj.FunctionName;
        }

        #endregion

        private void okButton_Click(object sender, EventArgs e)
        {
            // Nothing selected gives null here. Cancel does not run this handler, so the
            // configuration object is left unchanged.
            ConfigObj.SourceSectionType.SectionType = sourceSectionTypeComboBox.SelectedItem as ISectionType;
            ConfigObj.TargetSectionType.SectionType = targetSectionTypeComboBox.SelectedItem as ISectionType;
            ConfigObj.TargetSubSectionType.SectionType = targetSubSectionTypeComboBox.SelectedItem as ISectionType;
            ConfigObj.Xslt = xsltTextBox.Text;
            ConfigObj.CreateAsSibling = createAsSiblingCheckBox.Checked;
            ConfigObj.AllowTextEntry = allowTextEntryCheckBox.Checked;
            ConfigObj.ExperimentNaming = namingComboBox.SelectedItem as string ?? fixedNaming;
            ConfigObj.RootName = rootNameTextBox.Text;
            ConfigObj.WebURL = webURLTextBox.Text;
            ConfigObj.WebServiceAccessUserName = userNameTextBox.Text;
            ConfigObj.WebServiceAccessPassword = passwordTextBox.Text;
            ConfigObj.SchemaName = schemaNameTextBox.Text;
            ConfigObj.FunctionName = functionNameTextBox.Text;
        }

        internal CreateScreeningAddinConfig ConfigObj
        {
            get { return addinConfig; }
        }
    }
}
