/*
 * Lets the user name the property that receives a section's name, and turns that choice into a
 * configuration element. The combo box lists the property names of every table and property-list
 * field of the connection's section types, but stays editable, so a name that no field carries yet
 * can be typed in. On load, stored XML is parsed and its property attribute is shown again.
 * Closing with OK is blocked until a property is given, and the caller reads the result through
 * ConfigElement.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using LanveTec.ENFramework;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Grid;
using System.Xml;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    public partial class LinkTableFieldsConfig : Form
    {
        private const string CONFIGURATION_PROPERTIES = "Configuration Properties";
        /// <summary>
        /// Attribute that LinkTableFields reads from its configuration element.
        /// </summary>
        private const string PROPERTY_ATTRIBUTE = "property";
        /// <summary>
        /// Stored configuration text; null or empty means there is nothing to restore on load.
        /// </summary>
        private string configXml;
        private IConnection connection;

        #region Constructor(s) and Destructor(s)

        /// <param name="configXml"></param>
        /// <param name="connection"></param>
        public LinkTableFieldsConfig(string configXml, IConnection connection) {
            InitializeComponent();
            this.configXml = configXml;
            this.connection = connection;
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
        private void LinkTableFieldsConfig_Load(object sender, EventArgs e) {
            FillPropertyNames();
            ParseConfigurationAndFillUI();
        }

        /// <summary>
        /// Only a close with OK is checked, so Cancel always leaves the dialog, while OK keeps it
        /// open until a property name is given.
        /// </summary>
        private void LinkTableFieldsConfig_FormClosing(object sender, FormClosingEventArgs e) {
            if (this.DialogResult != DialogResult.OK) {
                return;
            }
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
        /// Construct a configuration element with the data from the UI elements. Only the property
        /// name is written, since that is all LinkTableFields reads.
        /// </summary>
        private XmlElement ConstructConfiguration() {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<configuration />");
            XmlElement configElement = doc.DocumentElement;
            configElement.SetAttribute(PROPERTY_ATTRIBUTE, propertyComboBox.Text.Trim());
            return configElement;
        }

        /// <summary>
        /// Lists each property name once, in the order the section types, their fields and the
        /// fields' properties come. Fields whose type is not a table or property list are skipped.
        /// </summary>
        private void FillPropertyNames() {
            propertyComboBox.Items.Clear();
            if (connection == null) {
                return;
            }
            List<string> names = new List<string>();
            foreach (ISectionType sectionType in connection.SectionTypes) {
                foreach (IField field in sectionType.Fields) {
                    PropertyGridField gridField = field.Tag as PropertyGridField;
                    if (gridField == null) {
                        continue;
                    }
                    foreach (PropertyConfiguration configuration in gridField.Configurations) {
                        if (!string.IsNullOrEmpty(configuration.Name) && !names.Contains(configuration.Name)) {
                            names.Add(configuration.Name);
                        }
                    }
                }
            }
            propertyComboBox.Items.AddRange(names.ToArray());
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
                // LinkTableFields reads the attribute from its own configuration element, which is
                // the root of the text it hands over, so the root is read here as well.
                XmlElement configElement = doc.DocumentElement;
                if (configElement != null && configElement.HasAttribute(PROPERTY_ATTRIBUTE)) {
                    // The text is set rather than the item, so a stored name that no field lists
                    // any more is still shown.
                    propertyComboBox.Text = configElement.GetAttribute(PROPERTY_ATTRIBUTE);
                }
            } catch (Exception e) {
                // Any failure while parsing is reported, and the combo box keeps its empty text.
                MessageBox.Show("Failed to set configuration data: " + e.Message, CONFIGURATION_PROPERTIES, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <param name="message"></param>
        /// <returns></returns>
        private bool ValidateEntries(ref string message) {
            bool ret = false;
            if (propertyComboBox.Text.Trim().Length == 0) {
                message = "Invalid entries: missing property.";
            } else {
                ret = true;
            }
            return ret;
        }
        #endregion

    }
}
