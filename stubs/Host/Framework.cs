// Stand-in for the host notebook program's framework API (namespace LanveTec.ENFramework): the
// interfaces of its notebook model (section types, fields, sections, section sets, cells, add-in
// hosts, commands and views) as the add-ins call them. Written for this repository from those
// callers; the model classes that implement them are in Model.cs.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace LanveTec.ENFramework
{
    /// <summary>A database key of a notebook object.</summary>
    public sealed class Key
    {
        public Key(int value) { Value = value; }
        public int Value { get; }
        public override bool Equals(object obj) { return obj is Key k && k.Value == Value; }
        public override int GetHashCode() { return Value; }
        public static bool operator ==(Key a, Key b) { return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b)); }
        public static bool operator !=(Key a, Key b) { return !(a == b); }
        public override string ToString() { return Value.ToString(); }
    }

    /// <summary>A saved version of a section cell.</summary>
    public sealed class ENVersion
    {
        public ENVersion(Key key) { Key = key; }
        public Key Key { get; }
    }

    /// <summary>Any configured object: section types, fields and add-in hosts.</summary>
    public interface IENNamedObject
    {
        string Name { get; }
    }

    public interface IENConfigurationObject : IENNamedObject
    {
        Key Key { get; }
        object Tag { get; }
        IConnection Connection { get; }
    }

    public interface IConnection
    {
        SectionTypeCollection SectionTypes { get; }
        void OnContentChanging(object content);
        void OnContentCaching(object content);
        void OnContentChanged(object content, string description);
        string GetParameterValue(string name);
        bool IsConnected { get; }
    }

    public interface ISectionConfiguration : IENConfigurationObject
    {
        FieldCollection Fields { get; }
        ISection DefaultData { get; }
    }

    public interface IENSectionSetHost
    {
        ISectionSet SectionSet { get; }
    }

    public interface ISectionType : ISectionConfiguration, IENSectionSetHost
    {
    }

    public interface IAddinHosts : IList<IAddinHost>
    {
    }

    public interface IField : IENConfigurationObject
    {
        /// <summary>The section type the field belongs to.</summary>
        IENConfigurationObject Container { get; }
        IAddinHosts FieldListeners { get; }
        ISectionConfiguration SectionConfiguration { get; }
    }

    public interface IENContentObject
    {
        ISectionSet SectionSet { get; }
        ENCollection Collection { get; }
    }

    public interface ISection : IENContentObject
    {
        string Name { get; set; }
        Key Key { get; }
        ISectionConfiguration SectionConfiguration { get; }
        SectionCellCollection SectionCells { get; }
        bool IsEditable { get; }
        XmlElement AppendData(XmlElement rootNode, string depth);
    }

    /// <summary>What holds a section set: the notebook itself, or a subsection cell.</summary>
    public interface ISectionSetContainer
    {
        ENCollection Collection { get; }
        bool IsSectionEditable(ISection section);
    }

    public interface ISectionSet : IEnumerable<ISection>, IENContentObject
    {
        int Count { get; }
        ISection this[int index] { get; }
        bool TryGet(string name, out ISection section);
        bool IsEditable { get; }
        ISectionSetContainer Container { get; }
        IConnection Connection { get; }
    }

    public interface ISectionCell : IENContentObject
    {
        ISection Section { get; }
        IField Field { get; }
        object Tag { get; }
        IConnection Connection { get; }
        ENVersion Version { get; }
        void OnContentChanged(object content);
    }

    /// <summary>The object a field type keeps in a section cell.</summary>
    public interface IENSectionCell
    {
        ISectionCell SectionCell { get; }
        XmlElement AppendData(XmlElement rootNode, string depth);
        void SetData(string format, XmlElement contents);
    }

    /// <summary>A server-side cell object that saves itself.</summary>
    public interface IENSetDataHandler
    {
        void Save(XmlElement contents, XmlElement resultParent);
    }

    public interface IAddinHost
    {
        string Name { get; }
        object Tag { get; }
        IENConfigurationObject Container { get; }
        IConnection Connection { get; }
    }

    public interface IENAddin
    {
        IAddinHost Host { get; }
    }

    #region Commands

    public class ToolGetTypeEventArgs : EventArgs
    {
        public LanveTec.ENFramework.Client.ToolType ToolType { get; set; }
    }

    /// <summary>One item of a command's menu.</summary>
    public class ToolMenuItem
    {
        public string Text { get; set; }
        public bool Enabled { get; set; }
        public bool Checked { get; set; }
        public object Tag { get; set; }
    }

    public class ToolMenuContainer : List<ToolMenuItem>
    {
        public void Add(string text, bool enabled, bool isChecked, object tag)
        {
            Add(new ToolMenuItem { Text = text, Enabled = enabled, Checked = isChecked, Tag = tag });
        }
    }

    public class ToolMenuLoadEventArgs : EventArgs
    {
        public ToolMenuContainer MenuContainer { get; } = new ToolMenuContainer();
    }

    public class ToolMenuItemClickedEventArgs : EventArgs
    {
        public ToolMenuItemClickedEventArgs(object menuTag) { MenuTag = menuTag; }
        public object MenuTag { get; }
    }

    public class ToolClickedEventArgs : EventArgs
    {
    }

    /// <summary>A toolbar command add-in; the sender of each call is the host's view.</summary>
    public interface IENCommand
    {
        void GetIsEnabled(object sender, QuestionEventArgs e);
        void GetIsVisible(object sender, QuestionEventArgs e);
        void GetStyle(object sender, ToolGetTypeEventArgs e);
        void LoadMenus(object sender, ToolMenuLoadEventArgs e);
        void MenuClicked(object sender, ToolMenuItemClickedEventArgs e);
        void Clicked(object sender, ToolClickedEventArgs e);
    }

    #endregion

    #region Views

    public interface ISectionSetView
    {
        ISectionSet SectionSet { get; }
        ISection SelectedSection { get; set; }

        /// <summary>The view of the set that holds this view's container section, or null.</summary>
        ISectionSetView ParentSectionSetView { get; }

        /// <summary>Adds a new section of a type (filled from data when given) and selects it.</summary>
        ISection AddSection(ISectionConfiguration sectionType, XmlElement data);

        /// <summary>Shows the sections' current contents again.</summary>
        void ValidateControls();
    }

    /// <summary>A view of a section: the controls of its fields.</summary>
    public interface ISectionView : ISectionSetView
    {
        IENFieldControl GetFieldControl(IField field);
        bool CanUpdateSections { get; }
    }

    /// <summary>A collection that edits configuration rather than notebook content.</summary>
    public interface IConfigurationCollection
    {
    }

    /// <summary>A control that shows one section cell in the host's window.</summary>
    public interface IENFieldControl
    {
        ISectionCell SectionCell { get; set; }
    }

    #endregion

    /// <summary>Groups the changes made between its creation and Complete into one change.</summary>
    public sealed class ChangeMonitor : IDisposable
    {
        readonly ENCollection collection;
        bool completed;

        /// <summary>target is the notebook collection or a content object within it.</summary>
        public ChangeMonitor(object target)
        {
            collection = target as ENCollection ?? (target as IENContentObject)?.Collection;
            collection?.BeginChange();
        }

        public void Complete() { completed = true; }

        public void Dispose() { collection?.EndChange(completed); }
    }

    public static class ENXmlConvert
    {
        public static bool ToBoolean(string text)
        {
            text = (text ?? "").Trim();
            return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase) || text.Equals("yes", StringComparison.OrdinalIgnoreCase);
        }
    }

    public static class NonNull
    {
        public static bool NonNullBoolean(object value)
        {
            if (value == null || value is DBNull) return false;
            if (value is bool b) return b;
            return ENXmlConvert.ToBoolean(value.ToString());
        }

        public static string NonNullString(object value)
        {
            return value == null || value is DBNull ? string.Empty : value.ToString();
        }

        /// <summary>The value as a whole number, 0 when it is empty or not a number.</summary>
        public static int NonNullNumber(object value)
        {
            int number;
            return int.TryParse(NonNullString(value), out number) ? number : 0;
        }
    }

    /// <summary>The host's error dialog.</summary>
    public static class ErrorReport
    {
        /// <summary>The errors shown so far, newest last.</summary>
        public static List<Exception> Shown { get; } = new List<Exception>();

        public static void Show(Exception ex, string title, IConnection connection)
        {
            Shown.Add(ex);
            MessageBox.Show(ex.Message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
