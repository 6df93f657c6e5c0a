// Stand-in for DevExpress XtraGrid columns, written for this repository: a GridColumn names a field
// of the bound DataTable and says how its cells are shown and edited.
using System.Collections;
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        string fieldName = string.Empty;
        string caption;
        RepositoryItem columnEdit;
        internal GridView View;
        internal int visibleIndex = -1;

        public GridColumn() { OptionsColumn = new OptionsColumn(this); }

        /// <summary>The DataTable column this grid column shows.</summary>
        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value ?? string.Empty; Changed(); }
        }

        /// <summary>Header text; the field name when none was set.</summary>
        public string Caption
        {
            get { return string.IsNullOrEmpty(caption) ? fieldName : caption; }
            set { caption = value; Changed(); }
        }

        /// <summary>The editor of the cells: check boxes or links; text when null.</summary>
        public RepositoryItem ColumnEdit
        {
            get { return columnEdit; }
            set { columnEdit = value; Changed(); }
        }

        public OptionsColumn OptionsColumn { get; private set; }

        public object Tag { get; set; }

        /// <summary>Position in the view's Columns.</summary>
        public int ColumnHandle { get { return View == null ? -1 : View.Columns.IndexOf(this); } }

        public int AbsoluteIndex { get { return ColumnHandle; } }

        /// <summary>Position among the shown columns; -1 hides the column. Setting it moves the
        /// column there and shifts the others.</summary>
        public int VisibleIndex
        {
            get { return visibleIndex; }
            set
            {
                if (View != null) View.SetVisibleIndex(this, value);
                else visibleIndex = value;
            }
        }

        public override string ToString() { return Caption; }

        internal void Changed()
        {
            if (View != null) View.OnColumnsChanged();
        }
    }

    public class OptionsColumn
    {
        readonly GridColumn column;
        bool readOnly;
        DefaultBoolean allowSort = DefaultBoolean.Default;

        internal OptionsColumn(GridColumn column) { this.column = column; }

        /// <summary>Cells of the column cannot be edited.</summary>
        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; column.Changed(); }
        }

        /// <summary>False: clicking the header does not sort by the column.</summary>
        public DefaultBoolean AllowSort
        {
            get { return allowSort; }
            set { allowSort = value; column.Changed(); }
        }
    }

    /// <summary>The columns of a view, in handle order.</summary>
    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        readonly List<GridColumn> list = new List<GridColumn>();

        public int Count { get { return list.Count; } }

        public GridColumn this[int index] { get { return list[index]; } }

        /// <summary>The column showing the field, or null.</summary>
        public GridColumn this[string fieldName]
        {
            get { return list.Find(c => c.FieldName == fieldName); }
        }

        public int IndexOf(GridColumn column) { return list.IndexOf(column); }

        internal void Add(GridColumn c) { list.Add(c); }
        internal void Clear() { list.Clear(); }

        public IEnumerator<GridColumn> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }
}
