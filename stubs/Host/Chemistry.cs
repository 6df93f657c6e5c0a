// Stand-in for the host notebook program's chemistry (namespaces LanveTec.ENStandard.Chemistry and
// .RxnToolBar): the structure field holding a drawing as CDXML, the hidden drawing form the add-ins
// edit structures in, the reaction toolbar add-ins' interfaces, and a toolbar add-in that searches
// the database's compounds by name. Written for this repository from the add-ins' calls; the
// drawing control itself is the stand-in in stubs/ChemDraw.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using AxChemDrawControlConst11;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENFramework.Server;
using LanveTec.ENStandard.Grid;

namespace LanveTec.ENStandard.Chemistry
{
    /// <summary>A field holding a chemical drawing.</summary>
    public class ChemicalStructureField : IENFieldType
    {
        public ChemicalStructureField(IField field) { Field = field; }

        public IField Field { get; }

        public IENSectionCell CreateSectionCell(ISectionCell sectionCell) { return new ChemicalStructure(sectionCell); }
    }

    /// <summary>The drawing of one section, as CDXML text.</summary>
    public class ChemicalStructure : ENSectionCell
    {
        public ChemicalStructure(ISectionCell sectionCell) : base(sectionCell)
        {
            Saved = true;
            XmlElement data = ((SectionCell)sectionCell).Data;
            if (data != null)
                Cdxml = data.InnerText;
        }

        public string Cdxml { get; private set; }

        protected override string NodeName { get { return "chemicalStructure"; } }

        public void SetValue(string cdxml, bool isModified, bool forceChange)
        {
            if (!forceChange && cdxml == Cdxml)
                return;
            ENCConnection connection = SectionCell.Connection as ENCConnection;
            connection?.OnContentChanging(this);
            Cdxml = cdxml;
            if (isModified)
            {
                Saved = false;
                connection?.OnContentChanged(this, "Changed [Object]");
            }
        }

        public override XmlElement AppendData(XmlElement rootNode, string depth)
        {
            XmlElement node = base.AppendData(rootNode, depth);
            node.InnerText = Cdxml ?? string.Empty;
            return node;
        }

        public override void SetData(string format, XmlElement contents)
        {
            Cdxml = contents.InnerText;
            Saved = format != "create";
        }
    }

    /// <summary>A listener that analyses a reaction drawing into its reactants and products.</summary>
    public interface IAnalyzeRxnCSListener
    {
        /// <summary>The table field that lists the reaction's reactants.</summary>
        PropertyGridField ReactantsField { get; }
    }

    /// <summary>
    /// Attached to a structure field: names the table field (configuration attribute
    /// "reactantsField") whose rows are the reaction's reactants.
    /// </summary>
    public class ReactionAnalyzerAddin : XmlConfigAddin, IAnalyzeRxnCSListener
    {
        public ReactionAnalyzerAddin(IAddinHost host, XmlElement initialData) : base(host, initialData) { }

        protected override void UpdateMembers(XmlElement contents) { ConfigXmlElement = (XmlElement)contents.Clone(); }

        public PropertyGridField ReactantsField
        {
            get { return (PropertyGridField)((IField)Host.Container).SectionConfiguration.Fields[ConfigXmlElement.GetAttribute("reactantsField")].Tag; }
        }
    }

    /// <summary>The host's hidden form that structures are edited in.</summary>
    public class EditStructureForm : Form
    {
        public EditStructureForm()
        {
            Drawing = new AxChemDrawCtl { Dock = DockStyle.Fill };
            Controls.Add(Drawing);
        }

        public AxChemDrawCtl Drawing { get; }
    }

    public class EditStructureFormUtils
    {
        static EditStructureFormUtils instance;
        EditStructureForm form;

        public static EditStructureFormUtils GetInstance()
        {
            return instance ?? (instance = new EditStructureFormUtils());
        }

        public EditStructureForm EditStructureForm
        {
            get
            {
                if (form == null || form.IsDisposed)
                    form = new EditStructureForm();
                return form;
            }
        }
    }

    /// <summary>The host's control for a structure cell.</summary>
    public class ChemicalStructureControl : Control
    {
        /// <summary>The id of the first drawing group the objects belong to, or 0.</summary>
        public static int GetGroupID(ChemDrawControlConst11.Objects objects)
        {
            foreach (ChemDrawControlConst11.Group group in objects.Groups)
                return group.ID;
            return 0;
        }
    }
}

namespace LanveTec.ENStandard.Chemistry.RxnToolBar
{
    /// <summary>What a reaction toolbar add-in's control hands to its container.</summary>
    public class SelectedStructure
    {
        public SelectedStructure(string structure, Dictionary<string, GridValue> properties)
        {
            Structure = structure;
            Properties = properties;
        }

        public string Structure { get; }
        public object Properties { get; }
    }

    /// <summary>A toolbar add-in control that brings tool strip items of its own.</summary>
    public interface IENToolSource
    {
        void AddToolStripItems(ToolStrip toolStrip);
        void CheckToolStripItems(ToolStrip toolStrip);
        void HideToolStripItems(ToolStrip toolStrip);
    }

    public interface IRxnToolBarAddin
    {
        IRxnToolBarAddinControl CreateControl();
    }

    public interface IRxnToolBarAddinContainer
    {
        string Status { get; set; }
        void OnSelectionChanged();
    }

    public interface IRxnToolBarAddinControl
    {
        void Initialize(IRxnToolBarAddin addin, IRxnToolBarAddinContainer container);
        bool HasSelection { get; }
        string SelectionName { get; }
        SelectedStructure SelectedStructure { get; }
    }

    /// <summary>
    /// Searches the compounds table by name; the chosen compound becomes the selection. Its
    /// configuration names the notebook properties that receive the compound's columns
    /// (attributes name, formula and mw).
    /// </summary>
    public class CompoundSearchAddin : XmlConfigAddin, IRxnToolBarAddin
    {
        public CompoundSearchAddin(IAddinHost host, XmlElement initialData) : base(host, initialData) { }

        protected override void UpdateMembers(XmlElement contents) { ConfigXmlElement = (XmlElement)contents.Clone(); }

        public IRxnToolBarAddinControl CreateControl() { return new CompoundSearchControl(); }

        /// <summary>The compounds whose name contains the text, with columns named as configured.</summary>
        internal DataTable Search(string name)
        {
            ENSConnection server = ((ENCConnection)Connection).Server;
            DataTable found = server.DataConnection.Execute("SELECT name, formula, mw, structure FROM compounds WHERE name LIKE @n ORDER BY name",
                ":n", "%" + name + "%");
            foreach (string column in new[] { "name", "formula", "mw" })
                if (ConfigXmlElement.HasAttribute(column))
                    found.Columns[column].ColumnName = ConfigXmlElement.GetAttribute(column);
            return found;
        }
    }

    public class CompoundSearchControl : UserControl, IRxnToolBarAddinControl
    {
        readonly TextBox query = new TextBox { Dock = DockStyle.Top };
        readonly Button search = new Button { Text = "Search", Dock = DockStyle.Top };
        readonly ListView results = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false };
        CompoundSearchAddin addin;
        IRxnToolBarAddinContainer container;

        public CompoundSearchControl()
        {
            results.Columns.Add("Name", 200);
            results.Columns.Add("Formula", 100);
            Controls.Add(results);
            Controls.Add(search);
            Controls.Add(query);
            search.Click += delegate { Search(query.Text); };
            results.SelectedIndexChanged += delegate { container.OnSelectionChanged(); };
        }

        public void Initialize(IRxnToolBarAddin addin, IRxnToolBarAddinContainer container)
        {
            this.addin = (CompoundSearchAddin)addin;
            this.container = container;
        }

        /// <summary>Lists the compounds whose name contains the text.</summary>
        public void Search(string text)
        {
            query.Text = text;
            results.Items.Clear();
            foreach (DataRow row in addin.Search(text).Rows)
                results.Items.Add(new ListViewItem(new[] { row[0].ToString(), row[1].ToString() }) { Tag = row });
            container.Status = results.Items.Count + " compounds found";
            container.OnSelectionChanged();
        }

        public ListView Results { get { return results; } }

        DataRow Selected { get { return results.SelectedItems.Count == 0 ? null : (DataRow)results.SelectedItems[0].Tag; } }

        public bool HasSelection { get { return Selected != null; } }

        public string SelectionName { get { return Selected == null ? null : Selected[0].ToString(); } }

        public SelectedStructure SelectedStructure
        {
            get
            {
                DataRow row = Selected;
                if (row == null)
                    return null;
                Dictionary<string, GridValue> properties = new Dictionary<string, GridValue>();
                foreach (DataColumn column in row.Table.Columns)
                    if (column.ColumnName != "structure")
                        properties[column.ColumnName] = new GridValue(row[column]);
                return new SelectedStructure((string)row["structure"], properties);
            }
        }
    }
}

namespace LanveTec.ENStandard.Chemistry.Stoichiometry
{
    /// <summary>Labels the reagents of a table field in the reaction drawing (attached to the table field).</summary>
    public class ReactionLabellerAddin : ENAddin
    {
        public ReactionLabellerAddin(IAddinHost host) : base(host) { }
    }

    public static class ReactionLabelUtils
    {
        /// <summary>
        /// Numbers the rows of a labelled table field that have a structure in the drawing (an
        /// "ID"), counting on from the labelled fields before it, and keeps the number as the
        /// row's "label".
        /// </summary>
        public static void DisplayLabel(ISectionCell sectionCell, IField field, List<IField> labelFields, AxChemDrawCtl drawing, ChemicalStructureControl control, bool refresh)
        {
            int label = 0;
            foreach (IField f in labelFields)
            {
                TableSectionCell table = sectionCell.Section.SectionCells[f].Tag as TableSectionCell;
                if (table == null)
                    continue;
                foreach (TableRow row in table.TableRows)
                    if (NonNull.NonNullNumber(row.GetAttribute("ID")) > 0)
                    {
                        label++;
                        if (f == field)
                            row.SetAttribute("label", label.ToString());
                    }
            }
            if (refresh)
                drawing.Invalidate();
        }
    }
}
