// Stand-in for host controls and helpers the add-ins use (LanveTec.ENStandard's section-type combo
// box, the styled-text field and its controls, LanveTec.ENFramework.Utilities.Memory). Written for
// this repository from the add-ins' calls.
using System.Windows.Forms;
using System.Xml;
using LanveTec.ENFramework;

namespace LanveTec.ENStandard
{
    /// <summary>Lists the notebook's section types.</summary>
    public class SectionTypeComboBox : ComboBox
    {
        IAddinHost host;

        public bool CanBeNull { get; set; }

        /// <summary>The add-in host whose connection's section types are listed.</summary>
        public IAddinHost Host
        {
            get { return host; }
            set
            {
                host = value;
                Items.Clear();
                if (CanBeNull)
                    Items.Add(string.Empty);
                if (value != null)
                    foreach (ISectionType type in value.Connection.SectionTypes)
                        Items.Add(type);
            }
        }
    }
}

namespace LanveTec.ENStandard.Text
{
    /// <summary>A rich-text field type.</summary>
    public class StyledTextField
    {
        public StyledTextField(IField field) { Field = field; }
        public IField Field { get; }
    }
}

namespace LanveTec.ENStandardForms.Text
{
    /// <summary>The rich-text field's control.</summary>
    public class StyledTextControl : RichTextBox, IENFieldControl
    {
        public ISectionCell SectionCell { get; set; }

        /// <summary>Whether the control takes the focus when asked.</summary>
        public bool Focusable
        {
            get { return GetStyle(ControlStyles.Selectable); }
            set { SetStyle(ControlStyles.Selectable, value); }
        }
    }
}

namespace LanveTec.EnhancedControls.Text
{
    /// <summary>The rich-text control of the enhanced control set.</summary>
    public class StyledTextControl : LanveTec.ENStandardForms.Text.StyledTextControl
    {
    }
}

namespace LanveTec.ENFramework.Utilities
{
    public static class Memory
    {
        /// <summary>Loads an XML file into the document (resolving no external DTD).</summary>
        public static void LoadXml(string fileName, XmlDocument document)
        {
            document.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(fileName, new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null }))
                document.Load(reader);
        }
    }
}
