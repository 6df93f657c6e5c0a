/*
 * Lets the user choose the section type and XSL transform for an import add-in and writes both
 * into the add-in's configuration object when OK is clicked. Initialize must be called before the
 * form is shown, since it binds the add-in and fills the controls.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using LanveTec.ENFramework;
using LanveTec.ENStandard;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    internal partial class ImportDOEResultsAddinConfigForm : Form
    {
        #region Class Members
        ENAddin addin;
        ImportDOEResultsAddinConfig addinConfig;
        #endregion

        #region Construction
        public ImportDOEResultsAddinConfigForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Initialization
        public void Initialize(ENAddin addin)
        {
            this.Text = addin.Description(DescriptionUsages.UserReadable) + " Properties";
            this.addin = addin;
            // The cast throws if the add-in is not an ImportDOEResultsAddin; the form writes its
            // results back into the object returned here.
            addinConfig = ((ImportDOEResultsAddin)addin).ConfigObj;
            InitializeControls();
        }

        private void InitializeControls()
        {
            foreach (ISectionType st in addin.Connection.SectionTypes)
            {
                foreach (IField f in st.Fields)
                {
                    // Only section types with at least one field tagged as a ScreenDocumentField
                    // are offered; the break adds each type once.
                    if (f.Tag is ScreenDocumentField)
                    {
                        sectionTypeComboBox.Items.Add(st);
                        break;
                    }
                }
            }

            // The saved section type comes first when it is listed, then the first listed type;
            // with none at all the user is told and the result is set to Cancel.
            if (ConfigObj.TargetSectionType.SectionType != null && sectionTypeComboBox.Items.Contains(ConfigObj.TargetSectionType.SectionType))
            {
                sectionTypeComboBox.SelectedItem = ConfigObj.TargetSectionType.SectionType;
            }
            else if (sectionTypeComboBox.Items.Count > 0)
            {
                sectionTypeComboBox.SelectedIndex = 0;
            }
            else
            {
                MessageBox.Show("There are no section types available for this form tool", "Error with Section Types", MessageBoxButtons.OK);
                this.DialogResult = DialogResult.Cancel;
            }

            xsltTextBox.Text = ConfigObj.Xslt;
        }
        #endregion

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Nothing selected gives null here. Cancel does not run this handler, so the
            // configuration object is left unchanged.
            ConfigObj.TargetSectionType.SectionType = sectionTypeComboBox.SelectedItem as ISectionType;
            ConfigObj.Xslt = xsltTextBox.Text;
        }

        internal ImportDOEResultsAddinConfig ConfigObj
        {
            get { return addinConfig; }
        }
    }
}
