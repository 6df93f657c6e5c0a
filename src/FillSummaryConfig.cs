/*
 * Lets the user pick a section type, a field of that type and a property of that field, and turns
 * the three choices into a configuration element. On load, stored XML is parsed and the combo
 * boxes are filled in order, because the field list depends on the chosen section type and the
 * property list depends on the chosen field. The change handlers keep that chain in step
 * afterwards. Closing is blocked until all three choices are filled in, and the caller reads the
 * result through ConfigElement.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using LanveTec.ENFramework;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Grid;
using System.Xml;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    public partial class FillSummaryConfig : Form
    {
        private const string CONFIGURATION_PROPERTIES = "Configuration Properties";
        /// <summary>
        /// Stored configuration text; null or empty means there is nothing to restore on load.
        /// </summary>
        private string configXml;
        private IAddinHost addinHost;

        #region Constructor(s) and Destructor(s)

        /// <param name="configXml"></param>
        /// <param name="host"></param>
        public FillSummaryConfig(string configXml, IAddinHost host) {
            InitializeComponent();
            this.configXml = configXml;
            this.addinHost = host;
            // With a fixed border and no control box, the OK and Cancel buttons, whose
            // DialogResult closes the form, are the way to leave it.
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            this.Text = CONFIGURATION_PROPERTIES;
        }

        #endregion

        #region Events Part
        private void FillSummaryConfig_Load(object sender, EventArgs e) {
            ParseConfigurationAndFillUI();
        }

        /// <summary>
        /// Runs on every close, Cancel included, so the dialog stays open until all three entries
        /// are non-empty.
        /// </summary>
        private void FillSummaryConfig_FormClosing(object sender, FormClosingEventArgs e) {
            string message = "";
            if (!ValidateEntries(ref message)) {
                MessageBox.Show(message, CONFIGURATION_PROPERTIES, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        #endregion

        #region Public API Part
        /// <summary>
        /// Builds a new element on each read; it belongs to its own XmlDocument, so a caller must
        /// import it before adding it to another document.
        /// </summary>
        public XmlElement ConfigElement {
            get {
                return ConstructConfiguration();
            }
        }
        #endregion

        #region Non-Public Part
        /// <summary>
        /// Construct a configuration element with the data from the UI elements.
        /// </summary>
        private XmlElement ConstructConfiguration() {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<configuration />");
            XmlElement configElement = doc.DocumentElement;
            configElement.SetAttribute("section_type", sectionTypeComboBox1.Text);
            configElement.SetAttribute("field", tableFieldComboBox1.Text);
            configElement.SetAttribute("property", propertyConfigurationComboBox1.Text);
            return configElement;
        }

        /// <summary>
        /// Do the proper initialization of UI elements according to the addin configuration.
        /// </summary>
        private void ParseConfigurationAndFillUI() {
            if (string.IsNullOrEmpty(configXml)) {
                return;
            }
            try {
                XmlDocument doc = new XmlDocument();
                // With no resolver, loading does not fetch external resources such as DTDs named
                // in the text.
                doc.XmlResolver = null;
                doc.LoadXml(configXml);
                // The // path searches the whole document, so a configuration element matches
                // whether it is the root or nested deeper; if none exists, the combo boxes keep
                // their defaults.
                XmlElement configElement = (XmlElement)doc.DocumentElement.SelectSingleNode("//configuration");
                // The section combo box needs the host before Refresh can list section types.
                sectionTypeComboBox1.Host = addinHost;
                sectionTypeComboBox1.Refresh();
                if (configElement != null) {
                    if (configElement.HasAttribute("section_type")) {
                        sectionTypeComboBox1.Text = configElement.GetAttribute("section_type");
                        // The field list can only be built from the selected section type, so this
                        // step must follow setting the section text.
                        tableFieldComboBox1.SectionConfiguration = (ISectionConfiguration)(ISectionType)(sectionTypeComboBox1.SelectedItem);
                        tableFieldComboBox1.Refresh();
                    }

                    if (configElement.HasAttribute("field")) {
                        tableFieldComboBox1.Text = configElement.GetAttribute("field");
                        // Same chain one level down: the property list comes from the field just
                        // selected.
                        propertyConfigurationComboBox1.Field = (IField)tableFieldComboBox1.SelectedItem;
                        propertyConfigurationComboBox1.Refresh();
                    }
                    if (configElement.HasAttribute("property")) {
                        propertyConfigurationComboBox1.Text = configElement.GetAttribute("property");
                    }
                }
            } catch (Exception e) {
                // Any failure while parsing or filling is reported, and whatever was filled before
                // the failure stays as it is.
                MessageBox.Show("Failed to set configuration data: " + e.Message, CONFIGURATION_PROPERTIES, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <param name="message"></param>
        /// <returns></returns>
        private bool ValidateEntries(ref string message) {
            // Checks run in order and only the first gap is reported: with a section type but no
            // field, the message names the field and the property is not checked.
            bool ret = false;
            if (sectionTypeComboBox1.Text.Length == 0) {
                message = "Invalid entries: missing section type.";
            } else if (tableFieldComboBox1.Text.Length == 0) {
                message = "Invalid entries: missing field.";
            } else if (propertyConfigurationComboBox1.Text.Length == 0) {
                message = "Invalid entries: missing property.";
            } else {
                ret = true;
            }
            return ret;
        }

        private void sectionTypeComboBox1_SelectedIndexChanged(object sender, EventArgs e) {

            // A new section type rebuilds the field list and empties the property list, since the
            // old field's properties no longer apply.
            tableFieldComboBox1.SectionConfiguration = (ISectionConfiguration)(ISectionType)(sectionTypeComboBox1.SelectedItem);
            tableFieldComboBox1.Refresh();
            propertyConfigurationComboBox1.Items.Clear();
        }

        private void tableFieldComboBox1_SelectedIndexChanged(object sender, EventArgs e) {
            propertyConfigurationComboBox1.Field = (IField)tableFieldComboBox1.SelectedItem;
            propertyConfigurationComboBox1.Refresh();
        }
        #endregion

    }
}
