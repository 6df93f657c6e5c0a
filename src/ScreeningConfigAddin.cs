/*
 * Holds a screening setup, kept as XML, for an addin that must be attached to a field.
 * ScreeningConfigAddin stores the XML element, and its ConfigObj builds a
 * ScreeningConfigAddinConfig from a clone on first use. That object parses the XML into lists of
 * TargetProperty, a name property, a structure property and two flags, and AppendData writes them
 * back under a "screeningConfig" node. The Properties dialog edits a config object, and the addin
 * adopts the dialog's "save" XML only when its text differs. UpdateMembers drops the cached object
 * when new XML arrives, so the next ConfigObj access parses again.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENStandard;
using LanveTec.ENStandardForms;
using LanveTec.ENStandard.Grid;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
	#region ConfigAddin
	/// <summary>
	/// Parsed form of the screening settings. UpdateData rebuilds every collection, and the public
	/// list properties return newly built lists of PropertyConfiguration rather than the stored
	/// TargetProperty objects.
	/// </summary>
	internal class ScreeningConfigAddinConfig
	{

		#region 'config xml definitions
		/// <summary>
		/// Element names shared by UpdateData, which reads them, and AppendData, which writes them,
		/// so both stay in step. UpdateData takes every child of a collection node whatever its
		/// name, so the child names AppendData writes do not change what is reloaded.
		/// </summary>
		private const string _properties = "properties";
		private const string _property = "property";
		private const string _nameProperty = "nameProperty";
		private const string _mappableProperties = "mappableProperties";
		private const string _mappableProperty = "mappableProperties";
		private const string _clearableProperties = "clearableProperties";
        private const string _allowEntriesInWizard = "allowEntriesInWizard";
        private const string _useWholeTableAsVariable = "useWholeTableAsVariable";
        private const string _structureProperty = "structureProperty";
		#endregion

		#region 'member declarations
		private ENAddin addin;
		private XmlElement configXml;
		private List<TargetProperty> targetProperties;
        /// <summary>
        /// Only a holding place for the list last built by the Properties getter; it is overwritten
        /// on each read.
        /// </summary>
        private List<PropertyConfiguration> properties;
        private TargetProperty targetNameProperty;
		private List<TargetProperty> mappableProperties;
		private List<TargetProperty> clearableProperties;
        private bool allowEntriesInWizard;
        private bool useWholeTableAsVariable;
        private TargetProperty targetStructureProperty;
		#endregion

		#region 'constructors
		/// <summary>
		/// configXml is stored before UpdateData runs, because UpdateData reads that field.
		/// </summary>
		public ScreeningConfigAddinConfig(ENAddin addin, XmlElement configXml) {
			this.addin = addin;
			this.configXml = configXml;
			UpdateData(configXml);
		}
		#endregion

		#region 'interface
		public ENAddin Addin {
			get { return addin; }
		}
		/// <summary>
		/// allows retrieval of the XmlElement that represents the object, according to which depth is sent in.
		/// </summary>
		/// <param name="depth">save, list, detail, singular depths are supported.</param>
		/// <returns>the xmlElement with the properly configured object (dependent on depth)</returns>

		public XmlElement ConfigXml(string depth) {
			// The stored element is copied first, without its children, so asking for XML never adds
			// nodes to configXml itself and each setting is written once.
			XmlElement newConfigXml = configXml.CloneNode(false) as XmlElement;
			AppendData(newConfigXml, depth);
			return newConfigXml;
		}
		/// <summary>
		/// Appends the screening configuration to the rootNode, according to whether the depth is save, list, detail, or singular.
		/// </summary>
		/// <param name="rootNode">the xmlElement to be filled.</param>
		/// <param name="depth">depth may be singular, detail, list, or save.</param>

		public XmlElement AppendData(XmlElement rootNode, string depth) {
			// A null root writes nothing and returns null instead of throwing.
			if (rootNode == null)
				return null;

			XmlElement node;
			// Output order is properties, nameProperty, structureProperty, the two flags, then the
			// mappable and clearable containers.
			XmlElement dataNode = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(_properties));
			foreach (TargetProperty p in TargetProperties) {
				p.AppendData(dataNode, depth, _property);
			}

			// Both objects exist after UpdateData, which builds a default TargetProperty when the
			// element is absent, so these calls do not meet null.
			targetNameProperty.AppendData(rootNode, depth, _nameProperty);
            targetStructureProperty.AppendData(rootNode, depth, _structureProperty);

			node = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(_useWholeTableAsVariable));
			// XmlConvert writes the flag as lowercase "true" or "false".
			node.InnerText = XmlConvert.ToString(this.UseWholeTableAsVariable);

			node = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(_allowEntriesInWizard));
			node.InnerText = XmlConvert.ToString(this.AllowEntriesInWizard);

			// The container is written even when the list is empty, so a reload yields an empty
			// list rather than a missing node.
			dataNode = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(_mappableProperties));
			foreach (TargetProperty p in this.mappableProperties) {
				p.AppendData(dataNode, depth, _mappableProperties);
			}

			dataNode = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(_clearableProperties));
			foreach (TargetProperty p in this.clearableProperties) {
				p.AppendData(dataNode, depth, _clearableProperties);
			}
			return rootNode;
		}

		/// <summary>
		/// Rebuilds the object from the stored configuration xml.
		/// </summary>
		/// <param name="contents">An xmlElement with the configuration.</param>
		public void UpdateData(XmlElement contents) {
			// Every list is replaced, and all values are read from the stored configXml element.
			this.targetProperties = new List<TargetProperty>();
			XmlElement collection = (XmlElement)this.configXml.SelectSingleNode(_properties);
			if (collection != null) {
				TargetProperty prop;
				foreach (XmlElement propElem in collection.ChildNodes) {
					prop = null;
					// A null entry still adds a TargetProperty, built without XML, so positions in
					// the list match the child nodes.
					if (propElem == null) {
						prop = new TargetProperty(this.addin, this.addin.Host.Container);
					} 
					else {
						prop = new TargetProperty(this.addin, this.addin.Host.Container, propElem);
					}
					this.targetProperties.Add(prop);
				}
			}
			// A missing nameProperty element yields a default TargetProperty, so NameProperty and
			// AppendData always have an object to use.
			collection = (XmlElement)configXml.SelectSingleNode(_nameProperty);
			if (collection != null) {
				this.targetNameProperty = new TargetProperty(addin, addin.Host.Container, collection);
			}
			else {
				this.targetNameProperty = new TargetProperty(addin, addin.Host.Container);
			}
            collection = (XmlElement)configXml.SelectSingleNode(_structureProperty);
            if (collection != null)
            {
                this.targetStructureProperty = new TargetProperty(addin, addin.Host.Container, collection);
            }
            else
            {
                this.targetStructureProperty = new TargetProperty(addin, addin.Host.Container);
            }
			// Mappable and clearable lists stay empty when their container is absent.
			this.mappableProperties = new List<TargetProperty>();
			collection = (XmlElement)configXml.SelectSingleNode(_mappableProperties);
			if (collection != null) {
				foreach (XmlElement propElem in collection.ChildNodes) {
					this.mappableProperties.Add(new TargetProperty(addin, addin.Host.Container, propElem));
				}
			}
			this.clearableProperties = new List<TargetProperty>();
			collection = (XmlElement)configXml.SelectSingleNode(_clearableProperties);
			if (collection != null) {
				foreach (XmlElement propElem in collection.ChildNodes) {
					this.clearableProperties.Add(new TargetProperty(addin, addin.Host.Container, propElem));
				}
			}
			// A flag whose element is absent keeps its current value: false on the first build, or
			// the earlier value when parsing runs again.
			collection = (XmlElement)configXml.SelectSingleNode(_useWholeTableAsVariable);
			if (collection != null) {
				this.UseWholeTableAsVariable = ENXmlConvert.ToBoolean(collection.InnerText);
			}
			collection = (XmlElement)configXml.SelectSingleNode(_allowEntriesInWizard);
			if (collection != null) {
				this.AllowEntriesInWizard = ENXmlConvert.ToBoolean(collection.InnerText);
			}
		}
		#endregion

#region 'properties
		public List<TargetProperty> TargetProperties {
			get { return this.targetProperties; }
			set { this.targetProperties = value; }
		}

		/// <summary>
		/// The getter rebuilds the list from TargetProperties on each read. The setter wraps each
		/// configuration in a new TargetProperty and replaces the whole list.
		/// </summary>
		public List<PropertyConfiguration> Properties {
			get {
                this.properties = new List<PropertyConfiguration>();
                foreach (TargetProperty target in this.TargetProperties)
                {
                    this.properties.Add(target.Configuration);
                }
				return this.properties;
			}
			set {
				List<TargetProperty> targetProperties = new List<TargetProperty>();
				TargetProperty target;
				foreach (PropertyConfiguration prop in value) {
					target = new TargetProperty(this.addin, this.addin.Host.Container);
					target.Configuration = prop;
					targetProperties.Add(target);
				}
				this.TargetProperties = targetProperties;
			}
		}

		/// <summary>
		/// The setter changes the configuration of the existing target rather than replacing it.
		/// </summary>
		public PropertyConfiguration NameProperty {
			get { return this.targetNameProperty.Configuration; }
			set { targetNameProperty.Configuration = value; }
		}

		public bool AllowEntriesInWizard {
			get { return this.allowEntriesInWizard; }
			set { this.allowEntriesInWizard = value; }
		}

        public bool UseWholeTableAsVariable
        {
            get { return this.useWholeTableAsVariable; }
            set { this.useWholeTableAsVariable = value; }
        }

		/// <summary>
		/// The setter builds each target from the configuration's Key alone, so the getter returns
		/// what those new targets produce, not the objects passed in. For example, setting two
		/// configurations with keys A and B yields two targets built from A and B.
		/// </summary>
		public List<PropertyConfiguration> MappableProperties {
			get {
				List<PropertyConfiguration> properties = new List<PropertyConfiguration>();
				foreach (TargetProperty target in this.mappableProperties) {
					properties.Add(target.Configuration);
				}
				return properties;
			}
			set {
				this.mappableProperties = new List<TargetProperty>();
				foreach (PropertyConfiguration proxyProperty in value) {
					this.mappableProperties.Add(new TargetProperty(this.addin, this.addin.Host.Container, proxyProperty.Key));
				}
			}
		}
        /// <summary>
        /// Works like MappableProperties: the setter rebuilds from each Key, and the getter returns
        /// a new list.
        /// </summary>
        public List<PropertyConfiguration> ClearableProperties
        {
			get {
				List<PropertyConfiguration> properties = new List<PropertyConfiguration>();
				foreach (TargetProperty target in this.clearableProperties) {
					properties.Add(target.Configuration);
				}
				return properties;
			}
			set {
				this.clearableProperties = new List<TargetProperty>();
				foreach (PropertyConfiguration proxyProperty in value) {
					this.clearableProperties.Add(new TargetProperty(this.addin, this.addin.Host.Container, proxyProperty.Key));
				}
			}
        }
        /// <summary>
        /// Like NameProperty, the setter updates the existing structure target in place.
        /// </summary>
        public PropertyConfiguration StructureProperty
        {
            get { return this.targetStructureProperty.Configuration; }
            set { targetStructureProperty.Configuration = value; }
        }
#endregion

	}
    #endregion

    #region Addin
	/// <summary>
	/// Addin that holds the screening XML and hands out the parsed settings through ConfigObj.
	/// </summary>
	public class ScreeningConfigAddin : XmlConfigAddin, IENCConfigurableAddin
	{
		#region 'constants
		/// <summary>
		/// Name of the wrapper element that AppendData creates around the settings.
		/// </summary>
		private const string nodeName = "screeningConfig";
		#endregion

		#region 'member declarations
		/// <summary>
		/// Null until ConfigObj first builds it, and set back to null whenever UpdateMembers takes
		/// new XML.
		/// </summary>
		ScreeningConfigAddinConfig configObj;
		#endregion

		#region 'constructors
		/// <summary>
		/// Constructor for building an instance of the screening config addin.
		/// </summary>
		/// <param name="host">An AddinHost instance.</param>

		public ScreeningConfigAddin(AddinHost host) : base(host) {
			InitializeEventHandlers();
		}

		public ScreeningConfigAddin(AddinHost host, XmlElement initialData) : base(host, initialData) {
			InitializeEventHandlers();
		}
		#endregion

		#region 'methods
		private void InitializeEventHandlers() {
		}
		#endregion

		#region IENAddin Members
		protected override string NodeName {
			get { return nodeName; }
		}
		#endregion

		#region IENConfigurationObject Members
		/// <summary>
		/// Appends the screening config to the rootNode, according to the depth.
		/// </summary>
		/// <param name="rootNode">the xmlElement to be filled.</param>
		/// <param name="depth">depth may be only save.</param>

		public override XmlElement AppendData(XmlElement rootNode, string depth) {
			// The settings go inside a new screeningConfig child, and the config object returns
			// that child. ConfigObj throws here if the container is not a field.
			XmlElement addinNode = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(NodeName));

			return this.ConfigObj.AppendData(addinNode, depth);

		}
		#endregion

	#region'IENCConfigurableAddin Members
		/// <summary>
		/// Loads the screening configuration form
		/// </summary>
		/// <returns>true if ok was selected and the configuration changed, false otherwise</returns>
		bool IENCConfigurableAddin.Properties() {
			// The using block disposes the form on every return path.
			using (ScreeningConfigAddinConfigForm properties = new ScreeningConfigAddinConfigForm()) {
				properties.Initialize(this);
				DialogResult rslt = properties.ShowDialog();
				if (rslt == DialogResult.OK) {
					// Plain string comparison of OuterXml. Pressing OK with no edits returns
					// false, and so does Cancel. Only OK with changed text replaces the stored
					// element and returns true.
					if (this.ConfigXmlElement.OuterXml != properties.ConfigObj.ConfigXml("save").OuterXml) {
						this.ConfigXmlElement = properties.ConfigObj.ConfigXml("save");
						return true;
					}
				}
				return false;
			}
		}
	#endregion
		#region 'properties

		protected override void UpdateMembers(XmlElement contents) {
			// The element is replaced, as a clone, only when its text differs, so repeated loads
			// of the same XML leave it alone; the settings object is then built again from it.
			if (contents.OuterXml != this.ConfigXmlElement.OuterXml) {
				// The clone keeps later changes to the caller's element from reaching the stored
				// one.
				this.ConfigXmlElement = (XmlElement)contents.Clone();
				this.configObj = null;
			}
		}
	#endregion
		#region'interface

		internal ScreeningConfigAddinConfig ConfigObj {
			get {
				if (this.configObj == null) {
					// Only a container that is an IField is accepted. Otherwise every access
					// throws for as long as nothing is cached.
					if (Host.Container is IField) {
						// The config object gets its own clone, so its parsing works on a copy and
						// not on ConfigXmlElement itself.
						this.configObj = new ScreeningConfigAddinConfig(this, (XmlElement)ConfigXmlElement.Clone());
					} else {
						throw new InvalidOperationException("this addin must be configured as a field listener");
					}
				}
				return this.configObj;
			}
		}

		#endregion
	}
	#endregion

}
