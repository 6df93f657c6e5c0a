/*
 * Holds the options for creating screening experiments and moves them between XML and properties.
 * The constructor reads the given element through UpdateData, and ConfigXml writes the current
 * values back by appending child elements to a childless copy of that same element through AppendData.
 * Three section-type settings are kept in TargetSectionType objects, while the XSL transform, two
 * flags, naming options and web-service details are plain values. Reading and writing use the same
 * element names, so the two methods must be changed together.
 */
using System.Xml;
using LanveTec.ENFramework;
using LanveTec.ENStandard;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    internal class CreateScreeningAddinConfig
    {
        #region Constants
        /// <summary>
        /// Child element names; each is used both when writing in AppendData and when reading in
        /// UpdateData, so renaming one stops existing configurations from loading that value.
        /// </summary>
        private const string _sourceSectionType = "sourceSectionType";
        private const string _targetSectionType = "targetSectionType";
        private const string _targetSubSectionType = "targetSubSectionType";
        private const string xsltElement = "xslt";
        private const string createAsSiblingElement = "createAsSibling";
        private const string allowTextEntryElement = "allowTextEntry";
        private const string rootNameElement = "rootName";
        private const string experimentNamingElement = "experimentNaming";
        private const string webURLElement = "webURL";
        private const string webServiceAccessUserNameElement = "webServiceAccessUserName";
        private const string webServiceAccessPasswordElement = "webServiceAccessPassword";
        private const string schemaNameElement = "schemaName";
        private const string functionNameElement = "functionName";
        #endregion

        #region Class Members
        private ENAddin addin;
        /// <summary>
        /// The element the configuration was read from; ConfigXml copies it, without its children,
        /// as the base for its output.
        /// </summary>
        private XmlElement configXml;
        private TargetSectionType sourceSectionType;
        private TargetSectionType targetSectionType;
        private TargetSectionType targetSubSectionType;
        private string xslt;
        private bool createAsSibling;
        private bool allowTextEntry;
        private string rootName;
        /// <summary>
        /// Default that stays in place when the XML has no experimentNaming element.
        /// </summary>
        private string experimentNaming = "Fixed";
        private string webURL;
        private string webServiceAccessUserName;
        private string webServiceAccessPassword;
        private string schemaName;
        private string functionName;
        #endregion

        #region Construction/Destruction
        public CreateScreeningAddinConfig(CreateScreeningAddin addin, XmlElement configXml)
        {
            this.addin = addin;
            this.configXml = configXml;
            // Fills every field from the XML at once; after this the three section-type properties
            // are never null.
            UpdateData(configXml);
        }
        #endregion
        #region Properties
        public ENAddin Addin
        {
            get { return addin; }
        }

        /// <summary>
        /// Read-only references; only UpdateData replaces these objects.
        /// </summary>
        public TargetSectionType SourceSectionType
        {
            get { return sourceSectionType; }
        }

        public TargetSectionType TargetSectionType
        {
            get { return targetSectionType; }
        }

        public TargetSectionType TargetSubSectionType
        {
            get { return targetSubSectionType; }
        }

        public string Xslt
        {
            get { return xslt; }
            set { xslt = value; }
        }

        public bool CreateAsSibling
        {
            get { return createAsSibling; }
            set { createAsSibling = value; }
        }

        public bool AllowTextEntry
        {
            get { return allowTextEntry; }
            set { allowTextEntry = value; }
        }

        public string RootName
        {
            get { return rootName; }
            set { rootName = value; }
        }

        public string ExperimentNaming
        {
            get { return experimentNaming; }
            set { experimentNaming = value; }
        }

        public string WebURL
        {
            get { return webURL; }
            set { webURL = value; }
        }

        public string WebServiceAccessUserName
        {
            get { return webServiceAccessUserName; }
            set { webServiceAccessUserName = value; }
        }

        public string WebServiceAccessPassword
        {
            get { return webServiceAccessPassword; }
            set { webServiceAccessPassword = value; }
        }

        public string SchemaName
        {
            get { return schemaName; }
            set { schemaName = value; }
        }

        public string FunctionName
        {
            get { return functionName; }
            set { functionName = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The copy keeps the stored element's name and attributes but none of its children, so
        /// the current values are written once and the stored element stays untouched; depth is
        /// passed through to the section-type writers.
        /// </summary>
        public XmlElement ConfigXml(string depth)
        {
            XmlElement ret = configXml.CloneNode(false) as XmlElement;
            AppendData(ret, depth);
            return ret;
        }
        #endregion

        public XmlElement AppendData(XmlElement rootNode, string depth)
        {
            // A null root yields null and nothing is written.
            if (rootNode == null)
            {
                return null;
            }

            // Each section-type object writes itself under the element name given as the last
            // argument.
            TargetSectionType.AppendData(rootNode, depth, _targetSectionType);
            TargetSubSectionType.AppendData(rootNode, depth, _targetSubSectionType);
            SourceSectionType.AppendData(rootNode, depth, _sourceSectionType);

            XmlElement element = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(xsltElement));
            // The transform goes into a CDATA section so its markup stays text; UpdateData only
            // reads it back from a CDATA first child.
            element.AppendChild(element.OwnerDocument.CreateCDataSection(xslt));
            element = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(createAsSiblingElement));
            // Flags are written as true or false and read back with ENXmlConvert.ToBoolean.
            element.InnerText = createAsSibling ? "true" : "false";
            element = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(allowTextEntryElement));
            element.InnerText = allowTextEntry ? "true" : "false";
            element = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(experimentNamingElement));
            element.InnerText = experimentNaming;
            element = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(rootNameElement));
            element.InnerText = rootName;
            element = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(webURLElement));
            element.InnerText = webURL;
            element = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(webServiceAccessUserNameElement));
            element.InnerText = webServiceAccessUserName;
            element = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(webServiceAccessPasswordElement));
            element.InnerText = webServiceAccessPassword;
            element = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(schemaNameElement));
            element.InnerText = schemaName;
            element = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(functionNameElement));
            element.InnerText = functionName;

            return rootNode;
        }


        /// <summary>
        /// contents must not be null, since it is queried at once. Each name is looked up as a
        /// direct child element of contents.
        /// </summary>
        public void UpdateData(XmlElement contents)
        {
            XmlElement sectionTypeElem = contents.SelectSingleNode(_targetSectionType) as XmlElement;
            // A missing element gives a default TargetSectionType for the add-in instead of null.
            if (sectionTypeElem == null)
            {
                targetSectionType = new TargetSectionType(addin);
            }
            else
            {
                targetSectionType = new TargetSectionType(addin, sectionTypeElem);
            }

            XmlElement subSectionTypeElem = contents.SelectSingleNode(_targetSubSectionType) as XmlElement;
            if (subSectionTypeElem == null)
            {
                targetSubSectionType = new TargetSectionType(addin);
            }
            else
            {
                targetSubSectionType = new TargetSectionType(addin, subSectionTypeElem);
            }

            XmlElement sourceTypeElem = contents.SelectSingleNode(_sourceSectionType) as XmlElement;
            if (sourceTypeElem == null)
            {
                sourceSectionType = new TargetSectionType(addin);
            }
            else
            {
                sourceSectionType = new TargetSectionType(addin, sourceTypeElem);
            }

            // If the xslt element exists but its first child is plain text or another node type,
            // the current xslt value is kept.
            if (contents.SelectSingleNode(xsltElement) != null && contents.SelectSingleNode(xsltElement).FirstChild as XmlCDataSection != null)
            {
                xslt = (contents.SelectSingleNode(xsltElement).FirstChild as XmlCDataSection).Data;
            }
            // Scalar values are overwritten only when their element is present, so an absent
            // element leaves the earlier value in place, such as the Fixed naming default.
            if (contents.SelectSingleNode(createAsSiblingElement) != null)
            {
                createAsSibling = ENXmlConvert.ToBoolean(contents.SelectSingleNode(createAsSiblingElement).InnerText);
            }
            if (contents.SelectSingleNode(allowTextEntryElement) != null)
            {
                allowTextEntry = ENXmlConvert.ToBoolean(contents.SelectSingleNode(allowTextEntryElement).InnerText);
            }
            if (contents.SelectSingleNode(experimentNamingElement) != null)
            {
                experimentNaming = contents.SelectSingleNode(experimentNamingElement).InnerText;
            }
            if (contents.SelectSingleNode(rootNameElement) != null)
            {
                // An element that is present but empty sets the value to an empty string rather
                // than leaving it null.
                rootName = contents.SelectSingleNode(rootNameElement).InnerText;
            }
            if (contents.SelectSingleNode(webURLElement) != null)
            {
                webURL = contents.SelectSingleNode(webURLElement).InnerText;
            }
            if (contents.SelectSingleNode(webServiceAccessUserNameElement) != null)
            {
                webServiceAccessUserName = contents.SelectSingleNode(webServiceAccessUserNameElement).InnerText;
            }
            if (contents.SelectSingleNode(webServiceAccessPasswordElement) != null)
            {
                webServiceAccessPassword = contents.SelectSingleNode(webServiceAccessPasswordElement).InnerText;
            }
            if (contents.SelectSingleNode(schemaNameElement) != null)
            {
                schemaName = contents.SelectSingleNode(schemaNameElement).InnerText;
            }
            if (contents.SelectSingleNode(functionNameElement) != null)
            {
                functionName = contents.SelectSingleNode(functionNameElement).InnerText;
            }
        }
    }
}
