// Stand-in for the host notebook program's grid fields (namespace LanveTec.ENStandard.Grid): table
// and property-list field types with their property configurations (text, numeric, measure with
// units, structure), the cell objects that hold their rows and property instances, and the combo
// boxes that list fields and properties. Written for this repository from the add-ins' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;

namespace LanveTec.ENStandard.Grid
{
    #region Property types and units

    public interface IPropertyType
    {
    }

    public class TextPropertyType : IPropertyType
    {
    }

    public class StructurePropertyType : IPropertyType
    {
    }

    public class NumericPropertyType : IPropertyType
    {
        /// <summary>Reads a number; power is its power of ten in scientific notation, else 0.</summary>
        public static bool TryParse(string text, out double number, out double power)
        {
            power = 0;
            text = (text ?? "").Trim();
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return false;
            int e = text.IndexOfAny(new[] { 'e', 'E' });
            if (e >= 0)
                power = double.Parse(text.Substring(e + 1), CultureInfo.InvariantCulture);
            return true;
        }
    }

    /// <summary>A quantity with units (volume, mass, temperature, ...).</summary>
    public class Measure
    {
        public Measure(string name) { Name = name; Units = new UnitCollection(); }
        public string Name { get; }
        public UnitCollection Units { get; }

        Unit Add(string name, double factor, double offset = 0)
        {
            Unit unit = new Unit(this, name, factor, offset);
            Units.Add(unit);
            return unit;
        }

        static readonly List<Measure> all = new List<Measure>();

        /// <summary>The measure one of whose units has this name.</summary>
        public static Measure Find(string unitName)
        {
            lock (all)
            {
                if (all.Count == 0)
                {
                    Measure m = new Measure("Volume"); m.Add("L", 1); m.Add("mL", 1e-3); m.Add("µL", 1e-6); all.Add(m);
                    m = new Measure("Mass"); m.Add("kg", 1e3); m.Add("g", 1); m.Add("mg", 1e-3); all.Add(m);
                    m = new Measure("Amount"); m.Add("mol", 1); m.Add("mmol", 1e-3); m.Add("µmol", 1e-6); all.Add(m);
                    m = new Measure("Concentration"); m.Add("M", 1); m.Add("mM", 1e-3); all.Add(m);
                    m = new Measure("Temperature"); m.Add("K", 1); m.Add("°C", 1, 273.15); all.Add(m);
                    m = new Measure("Time"); m.Add("h", 3600); m.Add("min", 60); m.Add("s", 1); all.Add(m);
                    m = new Measure("Pressure"); m.Add("bar", 1); m.Add("mbar", 1e-3); all.Add(m);
                }
                return all.FirstOrDefault(x => x.Units[unitName] != null);
            }
        }
    }

    /// <summary>A unit of a measure; values convert through the measure's base unit.</summary>
    public class Unit
    {
        readonly double factor, offset;

        internal Unit(Measure measure, string name, double factor, double offset)
        {
            Measure = measure;
            Name = name;
            this.factor = factor;
            this.offset = offset;
        }

        public Measure Measure { get; }
        public string Name { get; }

        public double GetNormalizedValue(double value) { return value * factor + offset; }
        public double GetDenormalizedValue(double normalized) { return (normalized - offset) / factor; }

        public override string ToString() { return Name; }
    }

    public class UnitCollection : IEnumerable<Unit>
    {
        readonly List<Unit> units = new List<Unit>();

        internal void Add(Unit unit) { units.Add(unit); }

        public Unit this[string name] { get { return units.FirstOrDefault(u => u.Name == name); } }

        /// <summary>The unit named at the end of a value text such as "0.5 L".</summary>
        public Unit GetUnit(string valueText)
        {
            valueText = (valueText ?? "").Trim();
            return units.OrderByDescending(u => u.Name.Length)
                .FirstOrDefault(u => valueText.EndsWith(u.Name, StringComparison.Ordinal)
                    && double.TryParse(valueText.Substring(0, valueText.Length - u.Name.Length).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double number));
        }

        public IEnumerator<Unit> GetEnumerator() { return units.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class MeasurePropertyType : NumericPropertyType
    {
        public MeasurePropertyType(Measure measure) { Measure = measure; }
        public Measure Measure { get; }
        public UnitCollection Units { get { return Measure.Units; } }

        /// <summary>Reads "number [unit]"; a text without a unit is in defaultUnit.</summary>
        public bool TryParse(string text, Unit defaultUnit, out double number, out double power, out Unit unit)
        {
            text = (text ?? "").Trim();
            unit = Units.GetUnit(text);
            if (unit != null)
                text = text.Substring(0, text.Length - unit.Name.Length).Trim();
            else
                unit = defaultUnit;
            return NumericPropertyType.TryParse(text, out number, out power);
        }
    }

    #endregion

    #region Field types

    /// <summary>A property (column or row) of a table or property-list field.</summary>
    public class PropertyConfiguration
    {
        public PropertyConfiguration(IField field, string name, string nickname, int key, IPropertyType propertyType, string propertyUnits, double? minValue, double? maxValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            Field = field;
            Name = name;
            Nickname = string.IsNullOrEmpty(nickname) ? name : nickname;
            Key = new Key(key);
            PropertyType = propertyType;
            PropertyUnits = propertyUnits;
        }

        public IField Field { get; }
        public string Name { get; }
        public string Nickname { get; }
        public Key Key { get; }
        public IPropertyType PropertyType { get; }

        /// <summary>The default unit's name, for measures.</summary>
        public string PropertyUnits { get; }

        public ISectionConfiguration SectionConfiguration { get { return Field.SectionConfiguration; } }

        /// <summary>The lowest and highest value the property takes, normalized, or null.</summary>
        public double? MinValue { get; }
        public double? MaxValue { get; }

        public override string ToString() { return Nickname; }
    }

    public class PropertyConfigurationCollection : IEnumerable<PropertyConfiguration>
    {
        readonly List<PropertyConfiguration> items = new List<PropertyConfiguration>();

        internal void Add(PropertyConfiguration item) { items.Add(item); }

        public int Count { get { return items.Count; } }
        public PropertyConfiguration this[int index] { get { return items[index]; } }

        public bool TryGet(string name, ref PropertyConfiguration configuration)
        {
            PropertyConfiguration found = items.FirstOrDefault(p => p.Name == name);
            if (found == null)
                return false;
            configuration = found;
            return true;
        }

        public IEnumerator<PropertyConfiguration> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class GridCellEventArgs : EventArgs
    {
        public GridCellEventArgs(ISectionCell sectionCell, IGridCell gridCell)
        {
            SectionCell = sectionCell;
            GridCell = gridCell;
        }

        public ISectionCell SectionCell { get; }
        public IGridCell GridCell { get; }
    }

    /// <summary>Base of the table and property-list field types: their property configurations.</summary>
    public abstract class PropertyGridField : IENFieldType
    {
        protected PropertyGridField(IField field)
        {
            Field = field;
            Configurations = new PropertyConfigurationCollection();
            int key = field.Key.Value * 100;
            foreach (XmlElement p in ((Field)field).Definition.SelectNodes("property"))
            {
                string units = p.GetAttribute("units");
                IPropertyType type;
                switch (p.GetAttribute("type"))
                {
                    case "numeric": type = new NumericPropertyType(); break;
                    case "measure": type = new MeasurePropertyType(Measure.Find(units)); break;
                    case "structure": type = new StructurePropertyType(); break;
                    default: type = new TextPropertyType(); break;
                }
                Unit unit = type is MeasurePropertyType measure ? measure.Units[units] : null;
                Configurations.Add(new PropertyConfiguration(field, p.GetAttribute("name"), p.GetAttribute("nickname"), ++key, type, units,
                    Limit(p.GetAttribute("min"), unit), Limit(p.GetAttribute("max"), unit)));
            }
        }

        /// <summary>A configured limit in the property's units, normalized.</summary>
        static double? Limit(string text, Unit unit)
        {
            double value;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return null;
            return unit == null ? value : unit.GetNormalizedValue(value);
        }

        public IField Field { get; }
        public PropertyConfigurationCollection Configurations { get; }

        /// <summary>Raised after a grid value of a cell of this field changed.</summary>
        public event EventHandler<GridCellEventArgs> ValueChanged;

        internal void OnValueChanged(ISectionCell sectionCell, IGridCell gridCell)
        {
            ValueChanged?.Invoke(gridCell, new GridCellEventArgs(sectionCell, gridCell));
        }

        public abstract IENSectionCell CreateSectionCell(ISectionCell sectionCell);
    }

    public class TableField : PropertyGridField
    {
        public TableField(IField field) : base(field) { }
        public override IENSectionCell CreateSectionCell(ISectionCell sectionCell) { return new TableSectionCell(sectionCell); }
    }

    public class PropertyListField : PropertyGridField
    {
        public PropertyListField(IField field) : base(field) { }
        public override IENSectionCell CreateSectionCell(ISectionCell sectionCell) { return new PropertyListCell(sectionCell); }
    }

    #endregion

    #region Grid cells

    public interface IGridProperty
    {
        PropertyConfiguration Configuration { get; }
        ISectionCell SectionCell { get; }
    }

    public interface IGridRow
    {
        int Index { get; }
    }

    public interface IGridCell
    {
        string Name { get; }
        object Value { get; }
    }

    /// <summary>Base of the cell objects of grid fields.</summary>
    public abstract class GridSectionCell : ENSectionCell
    {
        protected GridSectionCell(ISectionCell sectionCell) : base(sectionCell)
        {
            Saved = true;
        }

        internal PropertyGridField GridField { get { return (PropertyGridField)SectionCell.Field.Tag; } }

        public abstract IList<IGridRow> Rows { get; }

        /// <summary>Records a value change and raises the field's ValueChanged.</summary>
        internal void OnValueChanged(IGridCell cell, bool doMonitor)
        {
            ENCConnection connection = SectionCell.Connection as ENCConnection;
            if (connection != null)
            {
                connection.OnContentChanging(this);
                connection.OnContentCaching(this);
                Saved = false;
                connection.OnContentChanged(this, doMonitor ? "Changed " + cell.Name : "Updated " + cell.Name);
            }
            GridField.OnValueChanged(SectionCell, cell);
        }

        public override void SetData(string format, XmlElement contents)
        {
            Load(contents);
            Saved = format != "create";
        }

        protected abstract void Load(XmlElement contents);
    }

    public class TableProperty : IGridProperty
    {
        internal TableProperty(TableSectionCell table, PropertyConfiguration configuration)
        {
            SectionCell = table.SectionCell;
            Configuration = configuration;
        }

        public PropertyConfiguration Configuration { get; }
        public ISectionCell SectionCell { get; }
        public string Name { get { return Configuration.Name; } }
        public string Nickname { get { return Configuration.Nickname; } }
    }

    public class TablePropertyCollection : IEnumerable<TableProperty>
    {
        readonly List<TableProperty> items = new List<TableProperty>();

        internal void Add(TableProperty item) { items.Add(item); }
        internal int IndexOf(TableProperty item) { return items.IndexOf(item); }

        public int Count { get { return items.Count; } }
        public TableProperty this[int index] { get { return items[index]; } }

        public bool TryGet(string name, out TableProperty property)
        {
            property = items.FirstOrDefault(p => p.Name == name);
            return property != null;
        }

        public IEnumerator<TableProperty> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A value handed over with a structure, as grid values are.</summary>
    public class GridValue
    {
        public GridValue(object value) { Value = value; }
        public object Value { get; }
    }

    public class TableCell : IGridCell
    {
        internal TableCell(TableRow row, TableProperty property)
        {
            TableRow = row;
            Property = property;
        }

        public TableRow TableRow { get; }
        public TableProperty Property { get; }
        public string Name { get { return Property.Name; } }
        public object Value { get; internal set; }

        /// <summary>The property's limits (normalized), or null.</summary>
        public double? MinValue { get { return Property.Configuration.MinValue; } }
        public double? MaxValue { get { return Property.Configuration.MaxValue; } }

        /// <summary>What the cell's value stands for (such as a registry key), set with the value.</summary>
        public string Tag { get; set; }

        public void SetCellValue(string value) { SetCellValue(value, true); }

        public void SetCellValue(string value, bool doMonitor)
        {
            Value = string.IsNullOrEmpty(value) ? null : value;
            TableRow.Table.OnValueChanged(this, doMonitor);
        }
    }

    public class TableCellCollection : IEnumerable<TableCell>
    {
        readonly TableRow row;
        internal TableCellCollection(TableRow row) { this.row = row; }

        public TableCell this[TableProperty property]
        {
            get { return property == null ? null : row.Cells[row.Table.TableProperties.IndexOf(property)]; }
        }

        public TableCell this[int index] { get { return row.Cells[index]; } }

        public IEnumerator<TableCell> GetEnumerator() { return row.Cells.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class TableRow : IGridRow
    {
        internal readonly List<TableCell> Cells = new List<TableCell>();
        internal readonly Dictionary<string, string> Attributes = new Dictionary<string, string>();

        internal TableRow(TableSectionCell table)
        {
            Table = table;
            foreach (TableProperty p in table.TableProperties)
                Cells.Add(new TableCell(this, p));
            TableCells = new TableCellCollection(this);
        }

        internal TableSectionCell Table { get; }
        public ISectionCell SectionCell { get { return Table.SectionCell; } }
        public int Index { get { return Table.TableRows.IndexOf(this); } }
        public TableCellCollection TableCells { get; }
        public TableCell this[TableProperty property] { get { return TableCells[property]; } }

        /// <summary>Row attributes (such as "ID", the drawing group of the row's structure).</summary>
        public string GetAttribute(string name)
        {
            string value;
            return Attributes.TryGetValue(name, out value) ? value : string.Empty;
        }

        public void SetAttribute(string name, string value)
        {
            Attributes[name] = value;
            Table.Saved = false;
        }
    }

    /// <summary>The rows of a table field in one section.</summary>
    public class TableSectionCell : GridSectionCell
    {
        readonly Dictionary<string, string> attributes = new Dictionary<string, string>();

        public TableSectionCell(ISectionCell sectionCell) : base(sectionCell)
        {
            TableProperties = new TablePropertyCollection();
            TableRows = new List<TableRow>();
            foreach (PropertyConfiguration p in GridField.Configurations)
                TableProperties.Add(new TableProperty(this, p));
            if (((SectionCell)sectionCell).Data != null)
                Load(((SectionCell)sectionCell).Data);
        }

        public TablePropertyCollection TableProperties { get; }
        public List<TableRow> TableRows { get; }
        public override IList<IGridRow> Rows { get { return TableRows.Cast<IGridRow>().ToList(); } }

        protected override string NodeName { get { return "tableSection"; } }

        public void SetAttribute(string name, string value)
        {
            attributes[name] = value;
            Saved = false;
            (SectionCell.Connection as ENCConnection)?.OnContentChanged(this, "Changed " + name);
        }

        public string GetAttribute(string name)
        {
            string value;
            return attributes.TryGetValue(name, out value) ? value : string.Empty;
        }

        public TableRow InsertRow(int index, bool doMonitor)
        {
            TableRow row = new TableRow(this);
            TableRows.Insert(index, row);
            Saved = false;
            (SectionCell.Connection as ENCConnection)?.OnContentChanged(this, "Row added");
            return row;
        }

        public void RemoveRows(int index, int count, bool doMonitor)
        {
            TableRows.RemoveRange(index, count);
            Saved = false;
            (SectionCell.Connection as ENCConnection)?.OnContentChanged(this, "Rows removed");
        }

        public override XmlElement AppendData(XmlElement rootNode, string depth)
        {
            XmlElement node = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(NodeName));
            node.SetAttribute("rowCount", TableRows.Count.ToString());
            foreach (KeyValuePair<string, string> attribute in attributes)
                node.SetAttribute(attribute.Key, attribute.Value);
            foreach (TableProperty p in TableProperties)
            {
                XmlElement tp = (XmlElement)node.AppendChild(rootNode.OwnerDocument.CreateElement("tableProperty"));
                ((XmlElement)tp.AppendChild(rootNode.OwnerDocument.CreateElement("property"))).SetAttribute("name", p.Name);
            }
            foreach (TableRow row in TableRows)
            {
                XmlElement tr = (XmlElement)node.AppendChild(rootNode.OwnerDocument.CreateElement("tableRow"));
                foreach (KeyValuePair<string, string> attribute in row.Attributes)
                    tr.SetAttribute(attribute.Key, attribute.Value);
                foreach (TableCell cell in row.Cells)
                {
                    XmlElement tc = (XmlElement)tr.AppendChild(rootNode.OwnerDocument.CreateElement("tableCell"));
                    if (cell.Value != null)
                        tc.SetAttribute("value", cell.Value.ToString());
                }
            }
            return node;
        }

        /// <summary>Reads rows; cells are matched to properties by the tableProperty order.</summary>
        protected override void Load(XmlElement contents)
        {
            TableRows.Clear();
            attributes.Clear();
            foreach (XmlAttribute a in contents.Attributes)
                if (a.Name != "rowCount" && a.Name != "field")
                    attributes[a.Name] = a.Value;
            List<string> names = new List<string>();
            foreach (XmlElement p in contents.SelectNodes("tableProperty/property"))
                names.Add(p.GetAttribute("name"));
            foreach (XmlElement r in contents.SelectNodes("tableRow"))
            {
                TableRow row = new TableRow(this);
                TableRows.Add(row);
                foreach (XmlAttribute a in r.Attributes)
                    row.Attributes[a.Name] = a.Value;
                XmlNodeList cells = r.SelectNodes("tableCell");
                for (int i = 0; i < cells.Count && i < names.Count; i++)
                {
                    TableProperty property;
                    XmlElement cell = (XmlElement)cells[i];
                    if (TableProperties.TryGet(names[i], out property) && cell.HasAttribute("value"))
                        row.TableCells[property].Value = cell.GetAttribute("value");
                }
            }
        }
    }

    /// <summary>One property of a property list, with its value.</summary>
    public class PropertyInstance : IGridProperty, IGridCell
    {
        internal PropertyInstance(PropertyListCell list, PropertyConfiguration configuration)
        {
            List = list;
            Configuration = configuration;
        }

        internal PropertyListCell List { get; }
        public PropertyConfiguration Configuration { get; }
        public ISectionCell SectionCell { get { return List.SectionCell; } }
        public string Name { get { return Configuration.Name; } }
        public object Value { get; internal set; }

        /// <summary>The property's limits (normalized), or null.</summary>
        public double? MinValue { get { return Configuration.MinValue; } }
        public double? MaxValue { get { return Configuration.MaxValue; } }

        public void SetCellValue(string value) { SetCellValue(value, true); }

        public void SetCellValue(string value, bool doMonitor)
        {
            Value = string.IsNullOrEmpty(value) ? null : value;
            List.OnValueChanged(this, doMonitor);
        }
    }

    public class PropertyInstanceCollection : IEnumerable<PropertyInstance>
    {
        readonly List<PropertyInstance> items = new List<PropertyInstance>();

        internal void Add(PropertyInstance item) { items.Add(item); }

        public PropertyInstance this[PropertyConfiguration configuration] { get { return items.FirstOrDefault(p => p.Configuration == configuration); } }

        public bool TryGet(string name, out PropertyInstance instance)
        {
            instance = items.FirstOrDefault(p => p.Name == name);
            return instance != null;
        }

        public IEnumerator<PropertyInstance> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The property instances of a property-list field in one section.</summary>
    public class PropertyListCell : GridSectionCell, IGridRow
    {
        public PropertyListCell(ISectionCell sectionCell) : base(sectionCell)
        {
            PropertyInstances = new PropertyInstanceCollection();
            foreach (PropertyConfiguration p in GridField.Configurations)
                PropertyInstances.Add(new PropertyInstance(this, p));
            if (((SectionCell)sectionCell).Data != null)
                Load(((SectionCell)sectionCell).Data);
        }

        public PropertyInstanceCollection PropertyInstances { get; }
        public override IList<IGridRow> Rows { get { return new List<IGridRow> { this }; } }
        public int Index { get { return 0; } }

        protected override string NodeName { get { return "propertyInstances"; } }

        public override XmlElement AppendData(XmlElement rootNode, string depth)
        {
            XmlElement node = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(NodeName));
            foreach (PropertyInstance p in PropertyInstances)
            {
                XmlElement pi = (XmlElement)node.AppendChild(rootNode.OwnerDocument.CreateElement("propertyInstance"));
                if (p.Value != null)
                    pi.SetAttribute("value", p.Value.ToString());
                ((XmlElement)pi.AppendChild(rootNode.OwnerDocument.CreateElement("property"))).SetAttribute("name", p.Name);
            }
            return node;
        }

        protected override void Load(XmlElement contents)
        {
            foreach (XmlElement pi in contents.SelectNodes("propertyInstance"))
            {
                PropertyInstance instance;
                XmlElement property = pi.SelectSingleNode("property") as XmlElement;
                if (property != null && PropertyInstances.TryGet(property.GetAttribute("name"), out instance))
                    instance.Value = pi.HasAttribute("value") ? pi.GetAttribute("value") : null;
            }
        }
    }

    #endregion

    #region Combo boxes

    /// <summary>Lists the table fields of a section type.</summary>
    public class TableFieldComboBox : ComboBox
    {
        ISectionConfiguration sectionConfiguration;

        public bool CanBeNull { get; set; }

        public ISectionConfiguration SectionConfiguration
        {
            get { return sectionConfiguration; }
            set
            {
                sectionConfiguration = value;
                Items.Clear();
                if (CanBeNull)
                    Items.Add(string.Empty);
                if (value != null)
                    foreach (IField field in value.Fields)
                        if (field.Tag is TableField)
                            Items.Add(field);
            }
        }
    }

    /// <summary>Lists the property configurations of a table or property-list field.</summary>
    public class PropertyConfigurationComboBox : ComboBox
    {
        IENConfigurationObject field;

        public bool CanBeNull { get; set; }

        public IENConfigurationObject Field
        {
            get { return field; }
            set
            {
                field = value;
                Items.Clear();
                if (CanBeNull)
                    Items.Add(string.Empty);
                PropertyGridField grid = field == null ? null : field.Tag as PropertyGridField;
                if (grid != null)
                    foreach (PropertyConfiguration p in grid.Configurations)
                        Items.Add(p);
            }
        }

        public PropertyConfiguration SelectedConfiguration
        {
            get { return SelectedItem as PropertyConfiguration; }
        }
    }

    #endregion
}
