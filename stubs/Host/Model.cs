// Stand-in for the host notebook program's model (namespace LanveTec.ENFramework): section types,
// fields, sections, section cells and the notebook collection, holding and changing the notebook's
// data in memory. Written for this repository from the add-ins' calls; a section type doubles as
// the configuration of its sections and as the host of its template section set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using LanveTec.ENFramework.Client;

namespace LanveTec.ENFramework
{
    #region Section types and fields

    public sealed class SectionTypeCollection : IEnumerable<ISectionType>
    {
        readonly List<SectionType> items = new List<SectionType>();

        internal void Add(SectionType type) { items.Add(type); }

        public SectionType this[string name]
        {
            get { return items.FirstOrDefault(t => t.Name == name); }
        }

        public int Count { get { return items.Count; } }

        public IEnumerator<ISectionType> GetEnumerator() { return items.Cast<ISectionType>().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A section type: the configuration of its sections, with a template section.</summary>
    public sealed class SectionType : ISectionType, IENCSectionConfiguration
    {
        readonly ENCSectionSet templateSet;

        internal SectionType(ENCConnection connection, string name, int key)
        {
            Connection = connection;
            Name = name;
            Key = new Key(key);
            Fields = new FieldCollection();
            AddinHosts = new List<IAddinHost>();
            templateSet = new ENCSectionSet(connection, null, null) { IsEditable = false };
        }

        public string Name { get; }
        public Key Key { get; }
        public object Tag { get { return this; } }
        public IConnection Connection { get; }
        public FieldCollection Fields { get; }

        /// <summary>The add-ins attached to the section type itself (listeners and tools).</summary>
        public List<IAddinHost> AddinHosts { get; }

        /// <summary>The template section; created once the fields are known.</summary>
        public ISection DefaultData
        {
            get
            {
                if (templateSet.Count == 0)
                    templateSet.Insert(new Section(this, Name, 0), 0);
                return templateSet[0];
            }
        }

        public ISectionSet SectionSet { get { ISection template = DefaultData; return templateSet; } }

        public event EventHandler<SectionAddedEventArgs> SectionAdded;
        public event EventHandler<SectionEventArgs> SectionDeleted;
        public event EventHandler<SectionDuplicatedEventArgs> SectionDuplicated;
        public event EventHandler<SectionEventArgs> SectionRenamed;

        internal void OnSectionAdded(ISection section) { SectionAdded?.Invoke(this, new SectionAddedEventArgs(section)); }
        internal void OnSectionDeleted(ISection section) { SectionDeleted?.Invoke(this, new SectionEventArgs(section)); }
        internal void OnSectionDuplicated(ISection source, ISection target) { SectionDuplicated?.Invoke(this, new SectionDuplicatedEventArgs(source, target)); }
        internal void OnSectionRenamed(ISection section) { SectionRenamed?.Invoke(this, new SectionEventArgs(section)); }

        public override string ToString() { return Name; }
    }

    public sealed class FieldCollection : IEnumerable<IField>
    {
        readonly List<IField> items = new List<IField>();

        internal void Add(IField field) { items.Add(field); }

        public int Count { get { return items.Count; } }
        public IField this[int index] { get { return items[index]; } }
        public IField this[string name] { get { return items.FirstOrDefault(f => f.Name == name); } }

        public bool TryGet(string name, out IField field)
        {
            field = this[name];
            return field != null;
        }

        public IEnumerator<IField> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A field of a section type; Tag is its field type object.</summary>
    public class Field : IField
    {
        public Field(IConnection connection, ISectionConfiguration sectionConfiguration, string name, int key, XmlElement definition)
        {
            Connection = connection;
            SectionConfiguration = sectionConfiguration;
            Name = name;
            Key = new Key(key);
            Definition = definition;
            FieldListeners = new AddinHostList();
        }

        public string Name { get; }
        public Key Key { get; }
        public object Tag { get; set; }
        public IConnection Connection { get; }
        public IAddinHosts FieldListeners { get; }
        public ISectionConfiguration SectionConfiguration { get; }
        public IENConfigurationObject Container { get { return SectionConfiguration; } }

        /// <summary>The field's element of the notebook configuration.</summary>
        public XmlElement Definition { get; }

        public override string ToString() { return Name; }
    }

    public class AddinHostList : List<IAddinHost>, IAddinHosts
    {
    }

    #endregion

    #region Sections and cells

    /// <summary>A notebook section: one cell per field of its section type.</summary>
    public sealed class Section : ISection
    {
        string name;

        internal Section(SectionType type, string name, int key)
        {
            SectionConfiguration = type;
            this.name = name;
            Key = new Key(key);
            SectionCells = new SectionCellCollection();
            foreach (IField field in type.Fields)
                SectionCells.Add(new SectionCell(this, field));
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                (SectionSet as ENCSectionSet)?.OnChanged();
            }
        }

        public Key Key { get; internal set; }
        public ISectionConfiguration SectionConfiguration { get; }
        public SectionCellCollection SectionCells { get; }
        public ISectionSet SectionSet { get; internal set; }
        public ENCollection Collection { get { return SectionSet == null ? null : SectionSet.Collection; } }
        public bool IsEditable { get { return SectionSet != null && SectionSet.Container != null && SectionSet.Container.IsSectionEditable(this); } }

        /// <summary>Writes the section as "section/object" elements, one per field.</summary>
        public XmlElement AppendData(XmlElement rootNode, string depth)
        {
            XmlElement sectionNode = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement("section"));
            sectionNode.SetAttribute("name", Name);
            sectionNode.SetAttribute("type", SectionConfiguration.Name);
            foreach (SectionCell cell in SectionCells)
            {
                XmlElement objectNode = (XmlElement)sectionNode.AppendChild(rootNode.OwnerDocument.CreateElement("object"));
                XmlElement fieldNode = (XmlElement)objectNode.AppendChild(rootNode.OwnerDocument.CreateElement("field"));
                fieldNode.SetAttribute("name", cell.Field.Name);
                if (cell.Tag is IENSectionCell content)
                    content.AppendData(objectNode, depth);
            }
            return sectionNode;
        }

        /// <summary>Fills the cells from data in the format AppendData writes.</summary>
        internal void LoadData(XmlElement sectionNode, string format)
        {
            foreach (SectionCell cell in SectionCells)
            {
                XmlElement objectNode = sectionNode.SelectSingleNode("object[field/@name='" + cell.Field.Name + "']") as XmlElement;
                XmlElement contents = objectNode == null ? null : objectNode.SelectSingleNode("*[not(self::field)]") as XmlElement;
                if (contents != null)
                    cell.Load(contents, format);
            }
        }

        public override string ToString() { return Name; }
    }

    public sealed class SectionCellCollection : IEnumerable<SectionCell>
    {
        readonly List<SectionCell> items = new List<SectionCell>();

        internal void Add(SectionCell cell) { items.Add(cell); }

        public SectionCell this[IField field]
        {
            get { return field == null ? null : items.FirstOrDefault(c => c.Field == field || c.Field.Name == field.Name); }
        }

        public SectionCell this[string fieldName]
        {
            get { return items.FirstOrDefault(c => c.Field.Name == fieldName); }
        }

        public IEnumerator<SectionCell> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>Field types that build the object kept in their section cells.</summary>
    public interface IENFieldType
    {
        IENSectionCell CreateSectionCell(ISectionCell sectionCell);
    }

    /// <summary>The cell of a section for one field; Tag is the field type's cell object.</summary>
    public class SectionCell : ISectionCell
    {
        object tag;
        bool created;

        public SectionCell(ISection section, IField field)
        {
            Section = section;
            Field = field;
        }

        public ISection Section { get; }
        public IField Field { get; }
        public virtual IConnection Connection { get { return Field.Connection; } }
        public ENVersion Version { get; set; }
        public ISectionSet SectionSet { get { return Section.SectionSet; } }
        public ENCollection Collection { get { return Section.Collection; } }

        /// <summary>The cell's XML as last loaded or saved, read when the tag is built.</summary>
        public XmlElement Data { get; set; }

        /// <summary>
        /// The cell object, built on first use from Data: unsaved when Data came as "create" data,
        /// saved when it was read from the database.
        /// </summary>
        public object Tag
        {
            get
            {
                if (tag == null && Field.Tag is IENFieldType type)
                {
                    tag = type.CreateSectionCell(this);
                    if (tag is LanveTec.ENStandard.ENSectionCell content)
                        content.Saved = !created;
                }
                return tag;
            }
            set { tag = value; }
        }

        internal void Load(XmlElement contents, string format)
        {
            Data = contents;
            created = format == "create";
            if (tag is IENSectionCell content)
                content.SetData(format, contents);
            else
                tag = null;
        }

        public void OnContentChanged(object content)
        {
            if (Collection != null)
                Collection.MarkChanged(Section);
        }
    }

    #endregion

    /// <summary>The open notebook: its top-level sections and the changes made since the last save.</summary>
    public sealed class ENCollection : ISectionSetContainer, IENSectionSetHost
    {
        readonly HashSet<ISection> changedSections = new HashSet<ISection>();
        int changeDepth;

        public ENCollection(ENCConnection connection)
        {
            Connection = connection;
            Sections = new ENCSectionSet(connection, this, this);
        }

        public ENCConnection Connection { get; }
        public ENCSectionSet Sections { get; }
        public ISectionSet SectionSet { get { return Sections; } }
        ENCollection ISectionSetContainer.Collection { get { return this; } }

        /// <summary>One entry per completed change, as the host's change history lists them.</summary>
        public List<string> ChangeLog { get; } = new List<string>();

        public IEnumerable<ISection> ChangedSections { get { return changedSections; } }

        public bool IsSectionEditable(ISection section) { return section.SectionSet != null && section.SectionSet.IsEditable; }

        internal void MarkChanged(ISection section) { changedSections.Add(section); }

        /// <summary>Raised when sections are added, removed or renamed anywhere in the notebook.</summary>
        public event EventHandler SectionsChanged;

        internal void OnSectionsChanged() { SectionsChanged?.Invoke(this, EventArgs.Empty); }

        /// <summary>Whether a section of this name exists anywhere in the notebook.</summary>
        public bool Contains(string name) { return Contains(Sections, name); }

        static bool Contains(ISectionSet set, string name)
        {
            foreach (ISection section in set)
            {
                if (section.Name == name)
                    return true;
                foreach (SectionCell cell in section.SectionCells)
                    if (cell.Tag is LanveTec.ENStandard.Subsections.Subsection sub && Contains(sub.HostedSectionSet, name))
                        return true;
            }
            return false;
        }
        internal void ClearChanges() { changedSections.Clear(); }

        internal void BeginChange() { changeDepth++; }

        internal void EndChange(bool completed)
        {
            changeDepth--;
            if (changeDepth == 0)
                ChangeLog.Add(completed ? "Change" : "Change abandoned");
        }
    }
}
