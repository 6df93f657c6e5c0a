// Stand-in for the host notebook program's standard library (namespace LanveTec.ENStandard): the
// base classes of custom field types (ENField on client and server, ENSectionCell, ENFieldControl),
// the configuration helpers that keep a chosen section type or property in an add-in's XML by name
// (TargetSectionType, TargetProperty), and the error dialog. Written for this repository from the
// add-ins' calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENFramework.Server;
using LanveTec.ENStandard.Grid;

namespace LanveTec.ENStandard
{
    #region Custom field types

    /// <summary>
    /// Base of a custom field type. On the client it builds each cell's object from the cell's XML;
    /// the server twin (built on an ENSField) loads and saves cells through the database.
    /// </summary>
    public abstract class ENField : IENFieldType
    {
        protected ENField(IField field)
        {
            Field = field;
        }

        public IField Field { get; }

        /// <summary>The control the host shows for a cell of this type.</summary>
        public virtual Type EditType { get { return null; } }

        protected abstract string NodeName { get; }

        public virtual IENSectionCell ENSectionCell(ISectionCell sectionCell)
        {
            throw new NotSupportedException(GetType().Name + " does not build section cells.");
        }

        public virtual IENSectionCell ENSectionCell(ISectionCell sectionCell, XmlElement initialData)
        {
            return ENSectionCell(sectionCell);
        }

        public virtual void InitializeSectionCellData(int sectionKey) { }

        public virtual void LoadSectionCellData(ISectionCell sectionCell, XmlElement initialData) { }

        public virtual IList<int> GetVersionKeys(Key sectionKey) { return new List<int>(); }

        /// <summary>Reads the first column of every row as a version key.</summary>
        protected IList<int> GetVersionKeys(IDataReader reader)
        {
            List<int> keys = new List<int>();
            while (reader.Read())
                keys.Add(Convert.ToInt32(reader[0]));
            return keys;
        }

        /// <summary>
        /// Builds the client-side cell object of the given type from the XML the cell was loaded
        /// with (or an empty element named NodeName for a new cell).
        /// </summary>
        protected IENSectionCell GetSectionCellTag(ISectionCell sectionCell, Type type)
        {
            XmlElement data = ((SectionCell)sectionCell).Data;
            if (data == null)
                data = new XmlDocument().CreateElement(NodeName);
            return (IENSectionCell)Activator.CreateInstance(type, sectionCell, data);
        }

        IENSectionCell IENFieldType.CreateSectionCell(ISectionCell sectionCell)
        {
            return ENSectionCell(sectionCell);
        }
    }

    /// <summary>Base of the object a custom field type keeps in a section cell.</summary>
    public abstract class ENSectionCell : IENSectionCell, IENContentObject
    {
        protected ENSectionCell(ISectionCell sectionCell)
        {
            SectionCell = sectionCell;
        }

        public ISectionCell SectionCell { get; }
        public ISectionSet SectionSet { get { return SectionCell.SectionSet; } }
        public ENCollection Collection { get { return SectionCell.Collection; } }

        /// <summary>False once the content changed after it was loaded or saved.</summary>
        public bool Saved { get; set; }

        public bool IsEditable
        {
            get { return SectionCell.Version == null && SectionCell.Section.IsEditable; }
        }

        protected abstract string NodeName { get; }

        public virtual XmlElement AppendData(XmlElement rootNode, string depth)
        {
            XmlElement node = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(NodeName));
            node.SetAttribute("field", SectionCell.Field.Name);
            return node;
        }

        public virtual void SetData(string format, XmlElement contents) { }
    }

    /// <summary>Base of a custom field type's control in the host's window.</summary>
    public class ENFieldControl : UserControl, IENFieldControl
    {
        ISectionCell sectionCell;

        public virtual ISectionCell SectionCell
        {
            get { return sectionCell; }
            set { sectionCell = value; }
        }

        /// <summary>The field the control shows; set by the host before the cell.</summary>
        public IField Field { get; set; }

        /// <summary>The view of the section set the cell's section is shown in.</summary>
        public ISectionSetView SectionSetView { get; set; }

        /// <summary>The view of the section, which holds the controls of its fields.</summary>
        public ISectionView SectionView { get; set; }
    }

    #endregion

    #region Configuration helpers

    /// <summary>A section type chosen in an add-in's configuration, kept by name.</summary>
    public class TargetSectionType
    {
        readonly ENAddin addin;

        public TargetSectionType(ENAddin addin)
        {
            this.addin = addin;
        }

        public TargetSectionType(ENAddin addin, XmlElement contents)
            : this(addin)
        {
            string name = contents.GetAttribute("name");
            if (name.Length > 0)
                SectionType = addin.Connection.SectionTypes[name];
        }

        public ISectionType SectionType { get; set; }

        public XmlElement AppendData(XmlElement rootNode, string depth, string nodeName)
        {
            XmlElement node = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(nodeName));
            if (SectionType != null)
                node.SetAttribute("name", SectionType.Name);
            return node;
        }
    }

    /// <summary>A property of the container field chosen in an add-in's configuration, kept by name.</summary>
    public class TargetProperty
    {
        readonly ENAddin addin;
        readonly IENConfigurationObject container;

        public TargetProperty(ENAddin addin, IENConfigurationObject container)
        {
            this.addin = addin;
            this.container = container;
        }

        public TargetProperty(ENAddin addin, IENConfigurationObject container, XmlElement contents)
            : this(addin, container)
        {
            string name = contents.GetAttribute("name");
            if (name.Length > 0)
                Configuration = Configurations.FirstOrDefault(p => p.Name == name);
        }

        public TargetProperty(ENAddin addin, IENConfigurationObject container, Key key)
            : this(addin, container)
        {
            Configuration = Configurations.FirstOrDefault(p => p.Key == key);
        }

        IEnumerable<PropertyConfiguration> Configurations
        {
            get
            {
                PropertyGridField grid = container.Tag as PropertyGridField;
                return grid == null ? Enumerable.Empty<PropertyConfiguration>() : grid.Configurations;
            }
        }

        public PropertyConfiguration Configuration { get; set; }

        public XmlElement AppendData(XmlElement rootNode, string depth, string nodeName)
        {
            XmlElement node = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(nodeName));
            if (Configuration != null)
                node.SetAttribute("name", Configuration.Name);
            return node;
        }
    }

    #endregion
}

namespace LanveTec.ENStandard.Commands
{
    using LanveTec.ENFramework;

    public class SectionCellEventArgs : EventArgs
    {
        public SectionCellEventArgs(ISectionCell sectionCell) { SectionCell = sectionCell; }
        public ISectionCell SectionCell { get; }
    }

    public class SectionCellCancelEventArgs : SectionCellEventArgs
    {
        public SectionCellCancelEventArgs(ISectionCell sectionCell) : base(sectionCell) { }
        public bool Cancel { get; set; }
    }

    public class SectionCellFileEventArgs : SectionCellEventArgs
    {
        public SectionCellFileEventArgs(ISectionCell sectionCell, string fileName) : base(sectionCell) { FileName = fileName; }
        public string FileName { get; }
    }

    public class SectionCellFileCancelEventArgs : SectionCellFileEventArgs
    {
        public SectionCellFileCancelEventArgs(ISectionCell sectionCell, string fileName) : base(sectionCell, fileName) { }
        public bool Cancel { get; set; }
    }
}
