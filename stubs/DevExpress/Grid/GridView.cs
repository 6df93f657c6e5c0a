// Stand-in for DevExpress XtraGrid's GridView, written for this repository. The view keeps a model
// of the bound DataTable's rows (data row handles 0..n-1 in shown order, group row handles -1,
// -2, ... when grouped) and shows it in the GridControl's DataGridView, raising the view's events
// from the DataGridView's: edits, custom drawing, mouse presses and the right-click menu.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : BaseView
    {
        const int InvalidRowHandle = GridControl.InvalidRowHandle;

        sealed class Group
        {
            public int Handle, Level;
            public GridColumn Column;
            public object Value;
            public string Path;
            public bool Expanded;
            public List<int> Children;
        }

        GridControl gridControl;
        DataTable table;

        // The model: rebuilt from the table on every change.
        readonly List<DataRow> dataRows = new List<DataRow>();
        readonly Dictionary<DataRow, int> handleOfRow = new Dictionary<DataRow, int>();
        readonly List<Group> groups = new List<Group>();
        readonly Dictionary<string, int> handleOfGroup = new Dictionary<string, int>();
        readonly List<int> visible = new List<int>();
        readonly List<GridColumn> groupedColumns = new List<GridColumn>();
        readonly HashSet<string> collapsed = new HashSet<string>();
        GridColumn sortColumn;
        bool sortDescending;
        int focusedHandle = InvalidRowHandle;
        GridColumn focusedColumn;
        int indicatorWidth = -1;

        // What the DataGridView shows: one key (DataRow or group path) per grid row.
        List<object> uiKeys = new List<object>();
        bool uiPending = true, uiColumnsDirty = true, uiPosted;
        int busy;      // > 0 while one of the DataGridView's events is handled
        int suppress;  // > 0 while the view itself changes the DataGridView
        bool cancelEditRequested;
        DataGridViewCell revertCell, validatedCell;
        ContextMenuStrip lastMenuStrip;

        static readonly HeaderPainter headerPainter = new HeaderPainter();
        static readonly IndicatorPainter indicatorPainter = new IndicatorPainter();
        static readonly GroupRowPainter groupPainter = new GroupRowPainter();
        readonly AppearanceObject headerAppearance = new AppearanceObject();
        readonly AppearanceObject indicatorAppearance = new AppearanceObject();
        readonly AppearanceObject groupAppearance = new AppearanceObject { BackColor = SystemColors.ControlLight };

        public GridView()
        {
            Columns = new GridColumnCollection();
            OptionsView = new GridOptionsView { View = this };
            OptionsBehavior = new GridOptionsBehavior { View = this };
            OptionsFilter = new GridOptionsFilter { View = this };
            OptionsSelection = new GridOptionsSelection { View = this };
        }

        #region Events
        public event RowIndicatorCustomDrawEventHandler CustomDrawRowIndicator;
        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;
        public event RowObjectCustomDrawEventHandler CustomDrawGroupRow;
        /// <summary>Raised on a right click, before the menu is shown.</summary>
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        /// <summary>Raised after a value was written to the data source by an edit.</summary>
        public event CellValueChangedEventHandler CellValueChanged;
        /// <summary>Raised before a cell editor opens; Cancel keeps it closed.</summary>
        public event CancelEventHandler ShowingEditor;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event InvalidValueExceptionEventHandler InvalidValueException;
        /// <summary>Mouse presses on the view, in GridControl coordinates; sender is the view.</summary>
        public event MouseEventHandler MouseDown;
        /// <summary>Left clicks on the view; sender is the view.</summary>
        public event EventHandler Click;
        public event EventHandler RowCountChanged;
        #endregion

        #region Properties
        public GridColumnCollection Columns { get; private set; }
        public GridOptionsView OptionsView { get; private set; }
        public GridOptionsBehavior OptionsBehavior { get; private set; }
        public GridOptionsFilter OptionsFilter { get; private set; }
        public GridOptionsSelection OptionsSelection { get; private set; }

        public override GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                if (gridControl == value) return;
                if (gridControl != null)
                {
                    gridControl.GroupPanel.Paint -= GroupPanel_Paint;
                    gridControl.GroupPanel.MouseDown -= GroupPanel_MouseDown;
                    gridControl.GroupPanel.MouseUp -= GroupPanel_MouseUp;
                    gridControl.InnerGrid.HandleCreated -= Grid_HandleCreated;
                }
                gridControl = value;
                if (value == null) return;
                value.GroupPanel.Paint += GroupPanel_Paint;
                value.GroupPanel.MouseDown += GroupPanel_MouseDown;
                value.GroupPanel.MouseUp += GroupPanel_MouseUp;
                value.InnerGrid.HandleCreated += Grid_HandleCreated;
                if (value.MainView != this) value.MainView = this;
                OnDataSourceChanged();
            }
        }

        /// <summary>Width of the row indicator column; -1 keeps the default.</summary>
        public int IndicatorWidth
        {
            get { return indicatorWidth; }
            set { indicatorWidth = value; MarkUi(); }
        }

        /// <summary>Rows shown: data rows and group rows of expanded groups.</summary>
        public int RowCount { get { return visible.Count; } }

        /// <summary>Data rows, whether or not their group is expanded.</summary>
        public int DataRowCount { get { return dataRows.Count; } }

        public int SelectedRowsCount { get { return GetSelectedRows().Length; } }

        /// <summary>Handle of the focused row, or GridControl.InvalidRowHandle. Setting a handle that
        /// is not a row removes the focus.</summary>
        public int FocusedRowHandle
        {
            get { return focusedHandle; }
            set
            {
                focusedHandle = IsValidHandle(value) ? value : InvalidRowHandle;
                MarkUi();
            }
        }

        /// <summary>The column of the focused cell. Setting null keeps the cell focus where it is.</summary>
        public GridColumn FocusedColumn
        {
            get
            {
                if (focusedColumn != null && Columns.IndexOf(focusedColumn) >= 0) return focusedColumn;
                List<GridColumn> shown = VisibleColumns();
                return focusedHandle == InvalidRowHandle || shown.Count == 0 ? null : shown[0];
            }
            set
            {
                if (value == null) return;
                focusedColumn = value;
                MarkUi();
            }
        }
        #endregion

        #region Rows and cells
        public bool IsGroupRow(int rowHandle) { return rowHandle < 0 && rowHandle != InvalidRowHandle && -rowHandle - 1 < groups.Count; }

        bool IsDataRow(int rowHandle) { return rowHandle >= 0 && rowHandle < dataRows.Count; }

        bool IsValidHandle(int rowHandle) { return IsDataRow(rowHandle) || IsGroupRow(rowHandle); }

        public DataRow GetDataRow(int rowHandle) { return IsDataRow(rowHandle) ? dataRows[rowHandle] : null; }

        /// <summary>The row's index in the DataTable's Rows, or -1 for a group row or no row.</summary>
        public int GetDataSourceRowIndex(int rowHandle)
        {
            return IsDataRow(rowHandle) ? table.Rows.IndexOf(dataRows[rowHandle]) : -1;
        }

        /// <summary>Rows (data or group) directly under a group row.</summary>
        public int GetChildRowCount(int rowHandle)
        {
            return IsGroupRow(rowHandle) ? groups[-rowHandle - 1].Children.Count : 0;
        }

        public int GetChildRowHandle(int rowHandle, int childIndex)
        {
            if (!IsGroupRow(rowHandle)) return InvalidRowHandle;
            List<int> children = groups[-rowHandle - 1].Children;
            return childIndex >= 0 && childIndex < children.Count ? children[childIndex] : InvalidRowHandle;
        }

        /// <summary>A data row's value in the column's field; for a group row, the group's value
        /// when grouped by that column. Null when there is none.</summary>
        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            if (column == null) return null;
            if (IsDataRow(rowHandle)) return ValueOf(dataRows[rowHandle], column);
            if (IsGroupRow(rowHandle))
            {
                Group g = groups[-rowHandle - 1];
                return g.Column == column ? g.Value : null;
            }
            return null;
        }

        /// <summary>Handles of the data rows that have a selected cell, in ascending order.
        /// Without MultiSelect, the focused data row.</summary>
        public int[] GetSelectedRows()
        {
            if (!OptionsSelection.MultiSelect)
                return IsDataRow(focusedHandle) ? new[] { focusedHandle } : new int[0];
            EnsureUi();
            DataGridView grid = Grid;
            var handles = new SortedSet<int>();
            if (grid != null)
                foreach (DataGridViewCell c in grid.SelectedCells)
                {
                    if (c.RowIndex < 0 || c.RowIndex >= uiKeys.Count) continue;
                    int h = KeyToHandle(uiKeys[c.RowIndex]);
                    if (IsDataRow(h)) handles.Add(h);
                }
            return handles.ToArray();
        }

        /// <summary>Adds a row's cells to the selection.</summary>
        public void SelectRow(int rowHandle)
        {
            EnsureUi();
            int index = visible.IndexOf(rowHandle);
            DataGridView grid = Grid;
            if (grid == null || index < 0) return;
            foreach (DataGridViewCell c in grid.Rows[index].Cells) c.Selected = true;
        }

        /// <summary>Re-reads the data source and redraws.</summary>
        public void RefreshData()
        {
            BuildModel();
            MarkUi();
            EnsureUi();
        }

        /// <summary>Closes the open cell editor, dropping what was typed.</summary>
        public void HideEditor()
        {
            cancelEditRequested = true;
            DataGridView grid = Grid;
            if (grid != null && busy == 0 && grid.IsCurrentCellInEditMode)
            {
                grid.CancelEdit();
                grid.EndEdit();
            }
        }

        /// <summary>Replaces the columns by one per column of the bound table.</summary>
        public void PopulateColumns() { PopulateColumns(table); }

        /// <summary>Replaces the columns by one per column of the given table.</summary>
        public void PopulateColumns(DataTable source)
        {
            foreach (GridColumn c in Columns) c.View = null;
            Columns.Clear();
            groupedColumns.Clear();
            sortColumn = null;
            focusedColumn = null;
            if (source != null)
                foreach (DataColumn dc in source.Columns)
                {
                    var c = new GridColumn { FieldName = dc.ColumnName };
                    if (dc.Caption != dc.ColumnName) c.Caption = dc.Caption;
                    c.visibleIndex = Columns.Count;
                    c.View = this;
                    Columns.Add(c);
                }
            BuildModel();
            OnColumnsChanged();
        }
        #endregion

        #region Hit testing
        /// <summary>What is under a point given in GridControl client coordinates.</summary>
        public GridHitInfo CalcHitInfo(Point pt)
        {
            EnsureUi();
            var hi = new GridHitInfo();
            if (gridControl == null) return hi;
            Panel panel = gridControl.GroupPanel;
            if (panel.Visible && panel.Bounds.Contains(pt)) { hi.HitTest = GridHitTest.GroupPanel; return hi; }
            DataGridView grid = gridControl.InnerGrid;
            var gp = new Point(pt.X - grid.Left, pt.Y - grid.Top);
            if (!grid.ClientRectangle.Contains(gp)) return hi;
            DataGridView.HitTestInfo t = grid.HitTest(gp.X, gp.Y);
            switch (t.Type)
            {
                case DataGridViewHitTestType.Cell:
                    hi.RowHandle = HandleAt(t.RowIndex);
                    if (IsGroupRow(hi.RowHandle))
                        hi.HitTest = GroupButtonBounds(RowInnerBounds(grid.GetRowDisplayRectangle(t.RowIndex, false)),
                            groups[-hi.RowHandle - 1].Level).Contains(gp) ? GridHitTest.RowGroupButton : GridHitTest.Row;
                    else
                    {
                        hi.HitTest = GridHitTest.RowCell;
                        hi.Column = ColumnAt(t.ColumnIndex);
                    }
                    break;
                case DataGridViewHitTestType.RowHeader:
                    hi.RowHandle = HandleAt(t.RowIndex);
                    hi.HitTest = GridHitTest.RowIndicator;
                    break;
                case DataGridViewHitTestType.ColumnHeader:
                    hi.Column = ColumnAt(t.ColumnIndex);
                    hi.HitTest = GridHitTest.Column;
                    break;
                case DataGridViewHitTestType.TopLeftHeader:
                    hi.HitTest = GridHitTest.ColumnButton;
                    break;
                case DataGridViewHitTestType.None:
                    hi.HitTest = GridHitTest.EmptyRow;
                    break;
            }
            return hi;
        }
        #endregion

        #region Stand-in additions for tests
        /// <summary>
        /// Does what a click of the button at a point (GridControl coordinates) does: MouseDown,
        /// then a left click focuses the cell (or sorts by the header, or opens/closes a group) and
        /// raises Click, and a right click focuses the cell, raises PopupMenuShowing and shows the
        /// menu. Returns the menu shown for a right click (the view's menu, or the GridControl's
        /// ContextMenuStrip), whose items can be clicked with PerformClick; otherwise null.
        /// </summary>
        public ContextMenuStrip PerformClick(Point pt, MouseButtons button)
        {
            EnsureUi();
            RaiseMouseDown(new MouseEventArgs(button, 1, pt.X, pt.Y, 0));
            GridHitInfo hi = CalcHitInfo(pt);
            if (button == MouseButtons.Left)
            {
                if (hi.InRowCell) FocusCell(hi.RowHandle, hi.Column, true);
                else if (hi.InColumn && hi.Column != null) SortByHeader(hi.Column);
                else if (hi.HitTest == GridHitTest.RowGroupButton) ToggleGroup(hi.RowHandle);
                EnsureUi();
                RaiseClick();
                return null;
            }
            if (button == MouseButtons.Right) return ShowPopupMenu(pt);
            return null;
        }

        /// <summary>Bounds of a cell in GridControl coordinates (the row indicator cell when column
        /// is null); empty when the cell is not on screen.</summary>
        public Rectangle GetCellBounds(int rowHandle, GridColumn column)
        {
            EnsureUi();
            DataGridView grid = Grid;
            int row = visible.IndexOf(rowHandle);
            if (grid == null || row < 0) return Rectangle.Empty;
            int col = column == null ? -1 : GridColumnIndex(column);
            if (column != null && col < 0) return Rectangle.Empty;
            Rectangle r = grid.GetCellDisplayRectangle(col, row, false);
            return r.IsEmpty ? r : new Rectangle(r.X + grid.Left, r.Y + grid.Top, r.Width, r.Height);
        }

        /// <summary>Bounds of a column header in GridControl coordinates.</summary>
        public Rectangle GetColumnHeaderBounds(GridColumn column)
        {
            EnsureUi();
            DataGridView grid = Grid;
            int col = GridColumnIndex(column);
            if (grid == null || col < 0) return Rectangle.Empty;
            Rectangle r = grid.GetCellDisplayRectangle(col, -1, false);
            return r.IsEmpty ? r : new Rectangle(r.X + grid.Left, r.Y + grid.Top, r.Width, r.Height);
        }

        /// <summary>
        /// Edits a cell as typing into it does: ShowingEditor (Cancel, a read-only column or a
        /// group row refuse the edit), ValidatingEditor and InvalidValueException (a rejected value
        /// is not written), then the write and CellValueChanged. Returns whether it was written.
        /// </summary>
        public bool PerformEdit(int rowHandle, GridColumn column, string text)
        {
            if (!IsDataRow(rowHandle) || column == null || column.OptionsColumn.ReadOnly) return false;
            FocusCell(rowHandle, column, true);
            var showing = new CancelEventArgs();
            ShowingEditor?.Invoke(this, showing);
            if (showing.Cancel) return false;
            cancelEditRequested = false;
            var v = new BaseContainerValidateEditorEventArgs(text);
            ValidatingEditor?.Invoke(this, v);
            if (!v.Valid) { ReportInvalid(v.ErrorText, v.Value); return false; }
            DataRow row = dataRows[rowHandle];
            object stored;
            try { stored = Store(row, column, v.Value); }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException)
            {
                ReportInvalid(ex.Message, v.Value);
                return false;
            }
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, stored));
            return true;
        }
        #endregion

        #region Model
        internal override void OnDataSourceChanged()
        {
            object ds = gridControl == null ? null : gridControl.DataSource;
            DataTable t = ds as DataTable ?? (ds is DataView ? ((DataView)ds).Table : null);
            // This stub accepts only a DataTable or a DataView as the GridControl's DataSource and
            // throws NotSupportedException for anything else. The DevExpress GridControl also
            // binds to other sources, such as IList collections and a BindingSource.
            if (ds != null && t == null)
                throw new NotSupportedException("The grid stand-in shows a DataTable or a DataView.");
            if (t != table)
            {
                if (table != null)
                {
                    table.RowChanged -= Table_RowChanged;
                    table.RowDeleted -= Table_RowChanged;
                    table.TableCleared -= Table_Cleared;
                    table.Columns.CollectionChanged -= Table_ColumnsChanged;
                }
                table = t;
                if (t != null)
                {
                    t.RowChanged += Table_RowChanged;
                    t.RowDeleted += Table_RowChanged;
                    t.TableCleared += Table_Cleared;
                    t.Columns.CollectionChanged += Table_ColumnsChanged;
                }
            }
            focusedHandle = InvalidRowHandle;
            if (Columns.Count == 0 && table != null) PopulateColumns(table);
            else BuildModel();
            focusedHandle = visible.Count > 0 ? visible[0] : InvalidRowHandle;
            uiColumnsDirty = true;
            MarkUi();
        }

        void Table_RowChanged(object sender, DataRowChangeEventArgs e) { BuildModel(); MarkUi(); }
        void Table_Cleared(object sender, DataTableClearEventArgs e) { BuildModel(); MarkUi(); }
        void Table_ColumnsChanged(object sender, CollectionChangeEventArgs e) { BuildModel(); uiColumnsDirty = true; MarkUi(); }

        object ValueOf(DataRow row, GridColumn column)
        {
            if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached) return null;
            return row.Table.Columns.Contains(column.FieldName) ? row[column.FieldName] : null;
        }

        Type DataTypeOf(GridColumn column)
        {
            return table != null && table.Columns.Contains(column.FieldName) ? table.Columns[column.FieldName].DataType : null;
        }

        /// <summary>Writes a value into a row's field, converted to the field's type; an empty value
        /// is "" in a text field and DBNull in others. Returns what was stored.</summary>
        object Store(DataRow row, GridColumn column, object value)
        {
            if (!row.Table.Columns.Contains(column.FieldName)) return value;
            Type type = row.Table.Columns[column.FieldName].DataType;
            object v = value;
            if (v == null || v == DBNull.Value || (type != typeof(string) && v is string && ((string)v).Length == 0))
                v = type == typeof(string) ? (object)string.Empty : DBNull.Value;
            else if (v.GetType() != type)
                v = Convert.ChangeType(v, type, CultureInfo.CurrentCulture);
            row[column.FieldName] = v;
            return v;
        }

        static int CompareValues(object a, object b)
        {
            bool an = a == null || a == DBNull.Value, bn = b == null || b == DBNull.Value;
            if (an || bn) return an == bn ? 0 : (an ? -1 : 1);
            if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
            return string.Compare(Convert.ToString(a, CultureInfo.CurrentCulture), Convert.ToString(b, CultureInfo.CurrentCulture), StringComparison.CurrentCulture);
        }

        /// <summary>Rebuilds handles from the table: rows in table order, sorted by the grouped
        /// columns then the sort column; groups numbered -1, -2, ... in shown order. The focused
        /// row stays on the same row when it still exists.</summary>
        void BuildModel()
        {
            int oldCount = visible.Count;
            object focusedKey = KeyOf(focusedHandle);
            int oldFocus = focusedHandle;

            dataRows.Clear(); handleOfRow.Clear(); groups.Clear(); handleOfGroup.Clear(); visible.Clear();
            groupedColumns.RemoveAll(c => Columns.IndexOf(c) < 0);
            if (sortColumn != null && Columns.IndexOf(sortColumn) < 0) sortColumn = null;
            if (table != null)
            {
                var rows = new List<DataRow>();
                foreach (DataRow r in table.Rows)
                    if (r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached) rows.Add(r);
                var keys = new List<GridColumn>(groupedColumns);
                if (sortColumn != null && !keys.Contains(sortColumn)) keys.Add(sortColumn);
                if (keys.Count > 0)
                {
                    var position = new Dictionary<DataRow, int>();
                    for (int i = 0; i < rows.Count; i++) position[rows[i]] = i;
                    rows.Sort((a, b) =>
                    {
                        foreach (GridColumn k in keys)
                        {
                            int c = CompareValues(ValueOf(a, k), ValueOf(b, k));
                            if (k == sortColumn && sortDescending) c = -c;
                            if (c != 0) return c;
                        }
                        return position[a].CompareTo(position[b]);
                    });
                }
                for (int i = 0; i < rows.Count; i++) { dataRows.Add(rows[i]); handleOfRow[rows[i]] = i; }
                AddVisible(BuildGroups(0, dataRows.Count, 0, string.Empty));
            }

            int h = KeyToHandle(focusedKey);
            if (h != InvalidRowHandle) focusedHandle = h;
            else if (visible.Count == 0) focusedHandle = InvalidRowHandle;
            else if (oldFocus == InvalidRowHandle) focusedHandle = oldCount == 0 ? visible[0] : InvalidRowHandle;
            else if (oldFocus >= 0 && dataRows.Count > 0) focusedHandle = Math.Min(oldFocus, dataRows.Count - 1);
            else focusedHandle = visible[0];

            if (visible.Count != oldCount) RowCountChanged?.Invoke(this, EventArgs.Empty);
        }

        List<int> BuildGroups(int start, int end, int level, string path)
        {
            var result = new List<int>();
            if (level == groupedColumns.Count)
            {
                for (int i = start; i < end; i++) result.Add(i);
                return result;
            }
            GridColumn col = groupedColumns[level];
            int s = start;
            while (s < end)
            {
                object v = ValueOf(dataRows[s], col);
                int e = s + 1;
                while (e < end && CompareValues(ValueOf(dataRows[e], col), v) == 0) e++;
                var g = new Group { Handle = -(groups.Count + 1), Level = level, Column = col, Value = v };
                g.Path = path + "\u0001" + Convert.ToString(v, CultureInfo.InvariantCulture);
                g.Expanded = !collapsed.Contains(g.Path);
                groups.Add(g);
                handleOfGroup[g.Path] = g.Handle;
                g.Children = BuildGroups(s, e, level + 1, g.Path);
                result.Add(g.Handle);
                s = e;
            }
            return result;
        }

        void AddVisible(List<int> handles)
        {
            foreach (int h in handles)
            {
                visible.Add(h);
                if (IsGroupRow(h) && groups[-h - 1].Expanded) AddVisible(groups[-h - 1].Children);
            }
        }

        object KeyOf(int handle)
        {
            if (IsDataRow(handle)) return dataRows[handle];
            if (IsGroupRow(handle)) return groups[-handle - 1].Path;
            return null;
        }

        int KeyToHandle(object key)
        {
            int h;
            var row = key as DataRow;
            if (row != null) return handleOfRow.TryGetValue(row, out h) ? h : InvalidRowHandle;
            var path = key as string;
            if (path != null) return handleOfGroup.TryGetValue(path, out h) ? h : InvalidRowHandle;
            return InvalidRowHandle;
        }

        internal List<GridColumn> VisibleColumns()
        {
            return Columns.Where(c => c.visibleIndex >= 0).OrderBy(c => c.visibleIndex).ThenBy(c => Columns.IndexOf(c)).ToList();
        }

        internal void SetVisibleIndex(GridColumn column, int value)
        {
            List<GridColumn> order = VisibleColumns();
            order.Remove(column);
            column.visibleIndex = -1;
            if (value >= 0) order.Insert(Math.Min(value, order.Count), column);
            for (int i = 0; i < order.Count; i++) order[i].visibleIndex = i;
            OnColumnsChanged();
        }

        string GroupText(Group g)
        {
            return g.Column.Caption + ": " + Convert.ToString(g.Value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A header click here sorts by this one column alone and flips the direction on later
        /// clicks of the same header. The DevExpress grid also lets Shift+click add further columns
        /// to a multi-column sort. This stub keeps a single sort column, so it cannot do that.
        /// </summary>
        void SortByHeader(GridColumn column)
        {
            if (column.OptionsColumn.AllowSort == DefaultBoolean.False) return;
            if (sortColumn == column) sortDescending = !sortDescending;
            else { sortColumn = column; sortDescending = false; }
            BuildModel();
            MarkUi();
        }

        void SetSort(GridColumn column, bool descending)
        {
            sortColumn = column;
            sortDescending = descending;
            BuildModel();
            MarkUi();
        }

        void GroupBy(GridColumn column, bool group)
        {
            groupedColumns.Remove(column);
            if (group) groupedColumns.Add(column);
            BuildModel();
            uiColumnsDirty = true;
            MarkUi();
        }

        void ToggleGroup(int handle)
        {
            if (!IsGroupRow(handle)) return;
            Group g = groups[-handle - 1];
            if (g.Expanded) collapsed.Add(g.Path); else collapsed.Remove(g.Path);
            BuildModel();
            MarkUi();
        }
        #endregion

        #region Showing the model in the DataGridView
        DataGridView Grid { get { return gridControl == null ? null : gridControl.InnerGrid; } }

        internal void OnColumnsChanged() { uiColumnsDirty = true; MarkUi(); }
        internal void OnOptionsChanged() { MarkUi(); }

        /// <summary>The DataGridView is out of date: it is brought up to date on the next message, or
        /// when something reads it (hit tests, selection, test helpers).</summary>
        void MarkUi()
        {
            uiPending = true;
            PostUi();
        }

        void PostUi()
        {
            DataGridView grid = Grid;
            if (uiPosted || busy > 0 || grid == null || !grid.IsHandleCreated || grid.IsDisposed) return;
            uiPosted = true;
            grid.BeginInvoke(new MethodInvoker(delegate
            {
                uiPosted = false;
                EnsureUi();
            }));
        }

        void BeginBusy() { busy++; }

        void EndBusy()
        {
            if (--busy == 0 && uiPending) PostUi();
        }

        internal void EnsureUi()
        {
            if (uiPending && busy == 0 && Grid != null && !Grid.IsDisposed) SyncUi();
        }

        void SyncUi()
        {
            uiPending = false;
            DataGridView grid = Grid;
            suppress++;
            try
            {
                ApplyOptions(grid);
                bool rebuild = uiColumnsDirty;
                var captured = new HashSet<Tuple<object, GridColumn>>();
                if (rebuild || grid.Rows.Count != visible.Count || !visible.Select(KeyOf).SequenceEqual(uiKeys))
                {
                    foreach (DataGridViewCell c in grid.SelectedCells)
                        if (c.RowIndex >= 0 && c.RowIndex < uiKeys.Count)
                            captured.Add(Tuple.Create(uiKeys[c.RowIndex], ColumnAt(c.ColumnIndex)));
                    if (grid.IsCurrentCellInEditMode) grid.CancelEdit();
                    grid.Rows.Clear();
                    if (uiColumnsDirty) RebuildGridColumns(grid);
                    // A DataGridView without columns cannot hold rows.
                    uiKeys = grid.Columns.Count == 0 ? new List<object>() : visible.Select(KeyOf).ToList();
                    if (uiKeys.Count > 0) grid.Rows.Add(uiKeys.Count);
                    for (int i = 0; i < uiKeys.Count; i++) FillRow(grid.Rows[i], visible[i], false);
                    rebuild = true;
                }
                else
                {
                    for (int i = 0; i < visible.Count; i++) FillRow(grid.Rows[i], visible[i], true);
                }
                ApplyFocus(grid);
                if (rebuild)
                {
                    grid.ClearSelection();
                    bool any = false;
                    for (int i = 0; i < uiKeys.Count; i++)
                        for (int j = 0; j < grid.Columns.Count; j++)
                            if (captured.Contains(Tuple.Create(uiKeys[i], ColumnAt(j)))) { grid[j, i].Selected = true; any = true; }
                    if (!any && grid.CurrentCell != null) grid.CurrentCell.Selected = true;
                }
            }
            finally { suppress--; }
            grid.Invalidate();
            gridControl.GroupPanel.Invalidate();
        }

        void ApplyOptions(DataGridView grid)
        {
            if (grid.RowHeadersVisible != OptionsView.ShowIndicator) grid.RowHeadersVisible = OptionsView.ShowIndicator;
            if (indicatorWidth >= 4 && grid.RowHeadersWidth != indicatorWidth) grid.RowHeadersWidth = indicatorWidth;
            DataGridViewAutoSizeColumnsMode sizing = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            if (grid.AutoSizeColumnsMode != sizing) grid.AutoSizeColumnsMode = sizing;
            if (grid.MultiSelect != OptionsSelection.MultiSelect) grid.MultiSelect = OptionsSelection.MultiSelect;
            DataGridViewSelectionMode mode = OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect
                ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
            if (grid.SelectionMode != mode) grid.SelectionMode = mode;
            if (gridControl.GroupPanel.Visible != OptionsView.ShowGroupPanel) gridControl.GroupPanel.Visible = OptionsView.ShowGroupPanel;
        }

        void RebuildGridColumns(DataGridView grid)
        {
            grid.Columns.Clear();
            foreach (GridColumn col in VisibleColumns())
            {
                Type type = DataTypeOf(col);
                DataGridViewColumn dc;
                if (col.ColumnEdit is RepositoryItemCheckEdit || type == typeof(bool))
                    dc = new DataGridViewCheckBoxColumn();
                else if (col.ColumnEdit is RepositoryItemHyperLinkEdit)
                    dc = new DataGridViewLinkColumn();
                else
                {
                    dc = new DataGridViewTextBoxColumn();
                    if (type != null) dc.ValueType = type;
                }
                dc.Name = col.FieldName;
                dc.HeaderText = col.Caption;
                dc.Tag = col;
                dc.SortMode = DataGridViewColumnSortMode.Programmatic;
                dc.ReadOnly = col.OptionsColumn.ReadOnly;
                dc.MinimumWidth = 20;
                grid.Columns.Add(dc);
            }
            uiColumnsDirty = false;
        }

        void FillRow(DataGridViewRow gridRow, int handle, bool onlyChanged)
        {
            DataGridView grid = gridRow.DataGridView;
            if (IsGroupRow(handle))
            {
                if (!gridRow.ReadOnly) gridRow.ReadOnly = true;
                return;
            }
            DataRow row = dataRows[handle];
            for (int j = 0; j < grid.Columns.Count; j++)
            {
                GridColumn col = ColumnAt(j);
                object v = ValueOf(row, col);
                if (grid.Columns[j] is DataGridViewCheckBoxColumn && !(v is bool)) v = false;
                else if (v == DBNull.Value) v = null;
                DataGridViewCell cell = gridRow.Cells[j];
                if (!onlyChanged || !Equals(cell.Value, v)) cell.Value = v;
            }
        }

        void ApplyFocus(DataGridView grid)
        {
            int row = focusedHandle == InvalidRowHandle ? -1 : visible.IndexOf(focusedHandle);
            int col = focusedColumn == null ? -1 : GridColumnIndex(focusedColumn);
            if (col < 0 && grid.CurrentCell != null) col = grid.CurrentCell.ColumnIndex;
            if (col < 0 || col >= grid.Columns.Count) col = grid.Columns.Count > 0 ? 0 : -1;
            try
            {
                if (row < 0 || col < 0)
                {
                    if (grid.CurrentCell != null) grid.CurrentCell = null;
                }
                else if (grid.CurrentCell == null || grid.CurrentCell.RowIndex != row || grid.CurrentCell.ColumnIndex != col)
                    grid.CurrentCell = grid[col, row];
            }
            catch (InvalidOperationException) { }
        }

        GridColumn ColumnAt(int gridColumnIndex)
        {
            DataGridView grid = Grid;
            return grid == null || gridColumnIndex < 0 || gridColumnIndex >= grid.Columns.Count ? null : grid.Columns[gridColumnIndex].Tag as GridColumn;
        }

        int GridColumnIndex(GridColumn column)
        {
            DataGridView grid = Grid;
            if (grid == null) return -1;
            for (int j = 0; j < grid.Columns.Count; j++) if (grid.Columns[j].Tag == column) return j;
            return -1;
        }

        int HandleAt(int gridRowIndex)
        {
            return gridRowIndex >= 0 && gridRowIndex < uiKeys.Count ? KeyToHandle(uiKeys[gridRowIndex]) : InvalidRowHandle;
        }

        /// <summary>Focuses a cell; a right click keeps a selection that already holds it.</summary>
        void FocusCell(int rowHandle, GridColumn column, bool select)
        {
            focusedHandle = IsValidHandle(rowHandle) ? rowHandle : focusedHandle;
            if (column != null) focusedColumn = column;
            DataGridView grid = Grid;
            if (grid == null) return;
            EnsureUi();
            int row = visible.IndexOf(rowHandle), col = column == null ? 0 : GridColumnIndex(column);
            if (row < 0 || col < 0 || col >= grid.Columns.Count) return;
            DataGridViewCell cell = grid[col, row];
            suppress++;
            try
            {
                if (!select && cell.Selected)
                {
                    // Moving the focus inside the selection keeps the selection.
                    var kept = grid.SelectedCells.Cast<DataGridViewCell>().ToList();
                    grid.CurrentCell = cell;
                    foreach (DataGridViewCell c in kept) c.Selected = true;
                }
                else
                {
                    grid.ClearSelection();
                    grid.CurrentCell = cell;
                    cell.Selected = true;
                }
            }
            catch (InvalidOperationException) { }
            finally { suppress--; }
        }

        Rectangle RowInnerBounds(Rectangle rowBounds)
        {
            DataGridView grid = Grid;
            int hw = grid.RowHeadersVisible ? grid.RowHeadersWidth : 0;
            return new Rectangle(rowBounds.Left + hw, rowBounds.Top, Math.Max(0, rowBounds.Width - hw - 1), rowBounds.Height - 1);
        }

        static Rectangle GroupButtonBounds(Rectangle inner, int level)
        {
            const int size = 13;
            return new Rectangle(inner.Left + 4 + level * 16, inner.Top + (inner.Height - size) / 2, size, size);
        }
        #endregion

        #region DataGridView events (called by GridControl's inner grid)
        internal void OnGridCurrentCellChanged()
        {
            DataGridView grid = Grid;
            if (suppress > 0 || grid.CurrentCell == null) return;
            int h = HandleAt(grid.CurrentCell.RowIndex);
            if (h != InvalidRowHandle) focusedHandle = h;
            GridColumn c = ColumnAt(grid.CurrentCell.ColumnIndex);
            if (c != null) focusedColumn = c;
        }

        internal void OnGridCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            BeginBusy();
            try
            {
                cancelEditRequested = false;
                if (!IsDataRow(HandleAt(e.RowIndex))) { e.Cancel = true; return; }
                var args = new CancelEventArgs();
                ShowingEditor?.Invoke(this, args);
                e.Cancel = args.Cancel;
            }
            finally { EndBusy(); }
        }

        internal void OnGridCellValidating(DataGridViewCellValidatingEventArgs e)
        {
            DataGridView grid = Grid;
            if (suppress > 0 || e.RowIndex < 0 || !grid.IsCurrentCellInEditMode || !grid.IsCurrentCellDirty) return;
            DataGridViewCell cell = grid[e.ColumnIndex, e.RowIndex];
            bool closeEditor;
            if (ValidateEdit(e.FormattedValue, out closeEditor)) { validatedCell = cell; return; }
            if (closeEditor)
            {
                revertCell = cell;
                grid.CancelEdit();
            }
            else e.Cancel = true;
        }

        /// <summary>Raises ValidatingEditor and, for a rejected value, InvalidValueException.
        /// closeEditor tells whether a handler closed the editor (HideEditor).</summary>
        bool ValidateEdit(object value, out bool closeEditor)
        {
            closeEditor = false;
            if (ValidatingEditor == null) return true;
            BeginBusy();
            try
            {
                cancelEditRequested = false;
                var args = new BaseContainerValidateEditorEventArgs(value);
                ValidatingEditor(this, args);
                if (args.Valid) return true;
                ReportInvalid(args.ErrorText, args.Value);
                closeEditor = cancelEditRequested;
                return false;
            }
            finally { EndBusy(); }
        }

        internal void OnGridDataError(DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
            BeginBusy();
            try
            {
                cancelEditRequested = false;
                ReportInvalid(e.Exception == null ? "Invalid value" : e.Exception.Message, null);
                if (cancelEditRequested) Grid.CancelEdit();
                else e.Cancel = true;
            }
            finally { EndBusy(); }
        }

        /// <summary>Raises InvalidValueException; DisplayError shows the error text.</summary>
        void ReportInvalid(string errorText, object value)
        {
            var a = new InvalidValueExceptionEventArgs(errorText, value);
            InvalidValueException?.Invoke(this, a);
            if (a.ExceptionMode == ExceptionMode.DisplayError)
                MessageBox.Show(a.ErrorText, "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        internal void OnGridCellValueChanged(DataGridViewCellEventArgs e)
        {
            DataGridView grid = Grid;
            if (suppress > 0 || e.RowIndex < 0 || e.RowIndex >= uiKeys.Count || e.ColumnIndex < 0) return;
            var row = uiKeys[e.RowIndex] as DataRow;
            GridColumn col = ColumnAt(e.ColumnIndex);
            if (row == null || col == null) return;
            DataGridViewCell cell = grid[e.ColumnIndex, e.RowIndex];
            bool validated = validatedCell == cell;
            validatedCell = null;
            if (revertCell == cell)
            {
                revertCell = null;
                MarkUi();
                return;
            }
            // A value committed without leaving the cell (EndEdit, a check box) is validated here;
            // a rejected one is not written and the cell shows the stored value again.
            bool closeEditor;
            if (!validated && !ValidateEdit(cell.Value == null || cell.Value == DBNull.Value ? string.Empty : cell.Value, out closeEditor))
            {
                MarkUi();
                return;
            }
            BeginBusy();
            try
            {
                int handle = KeyToHandle(row);
                object stored;
                try { stored = Store(row, col, cell.Value); }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException)
                {
                    ReportInvalid(ex.Message, cell.Value);
                    MarkUi();
                    return;
                }
                CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(handle, col, stored));
            }
            finally { EndBusy(); }
        }

        internal void OnGridCurrentCellDirtyStateChanged()
        {
            DataGridView grid = Grid;
            // Check boxes write as soon as they are ticked.
            if (grid.IsCurrentCellDirty && grid.CurrentCell is DataGridViewCheckBoxCell)
                grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        internal void OnGridCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            DataGridView grid = Grid;
            BeginBusy();
            try
            {
                if (e.RowIndex == -1 && e.ColumnIndex >= 0)
                {
                    GridColumn col = ColumnAt(e.ColumnIndex);
                    if (col == null) return;
                    using (var cache = new GraphicsCache(e.Graphics))
                    {
                        var info = new GridColumnInfoArgs(col) { Bounds = e.CellBounds, Cache = cache };
                        if (col == sortColumn)
                            info.InnerElements.Add(new DrawElementInfo(sortDescending ? GridColumnInfoArgs.SortDescending : GridColumnInfoArgs.SortAscending));
                        else if (groupedColumns.Contains(col))
                            info.InnerElements.Add(new DrawElementInfo(GridColumnInfoArgs.SortAscending));
                        var args = new ColumnHeaderCustomDrawEventArgs(cache, e.CellBounds, headerAppearance, col, info, headerPainter);
                        CustomDrawColumnHeader?.Invoke(this, args);
                        if (!args.Handled) headerPainter.DrawObject(info);
                    }
                    e.Handled = true;
                }
                else if (e.RowIndex >= 0 && e.ColumnIndex == -1)
                {
                    int handle = HandleAt(e.RowIndex);
                    using (var cache = new GraphicsCache(e.Graphics))
                    {
                        var info = new IndicatorObjectInfoArgs
                        {
                            Bounds = e.CellBounds, Cache = cache, IsRowIndicator = true, DisplayText = string.Empty,
                            ImageIndex = handle == focusedHandle && handle != InvalidRowHandle ? 0 : -1
                        };
                        var args = new RowIndicatorCustomDrawEventArgs(cache, e.CellBounds, indicatorAppearance, handle, info, indicatorPainter);
                        CustomDrawRowIndicator?.Invoke(this, args);
                        if (!args.Handled) indicatorPainter.DrawObject(info);
                    }
                    e.Handled = true;
                }
                else if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && IsGroupRow(HandleAt(e.RowIndex)))
                {
                    // Group rows are drawn whole after their cells (OnGridRowPostPaint).
                    using (var b = new SolidBrush(groupAppearance.BackColor)) e.Graphics.FillRectangle(b, e.CellBounds);
                    e.Handled = true;
                }
            }
            finally { EndBusy(); }
        }

        internal void OnGridRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            int handle = HandleAt(e.RowIndex);
            if (!IsGroupRow(handle)) return;
            BeginBusy();
            try
            {
                Group g = groups[-handle - 1];
                Rectangle b = RowInnerBounds(e.RowBounds);
                using (var cache = new GraphicsCache(e.Graphics))
                {
                    var info = new GridGroupRowInfo
                    {
                        Bounds = b, Cache = cache, RowHandle = handle, GroupText = GroupText(g),
                        ButtonBounds = GroupButtonBounds(b, g.Level), Expanded = g.Expanded
                    };
                    var args = new RowObjectCustomDrawEventArgs(cache, b, groupAppearance, handle, info, groupPainter);
                    CustomDrawGroupRow?.Invoke(this, args);
                    if (!args.Handled)
                    {
                        e.Graphics.FillRectangle(groupAppearance.GetBackBrush(cache), b);
                        groupPainter.DrawObject(info);
                    }
                }
            }
            finally { EndBusy(); }
        }

        Point ToControl(DataGridView grid, Point p) { return new Point(p.X + grid.Left, p.Y + grid.Top); }

        void RaiseMouseDown(MouseEventArgs e)
        {
            MouseDown?.Invoke(this, e);
        }

        void RaiseClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }

        internal void OnGridMouseDown(MouseEventArgs e)
        {
            DataGridView grid = Grid;
            Point p = ToControl(grid, e.Location);
            BeginBusy();
            try
            {
                RaiseMouseDown(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
                if (grid.IsDisposed || e.Button != MouseButtons.Left) return;
                GridHitInfo hi = CalcHitInfo(p);
                if (hi.HitTest == GridHitTest.RowGroupButton || (hi.HitTest == GridHitTest.Row && e.Clicks == 2))
                    ToggleGroup(hi.RowHandle);
            }
            finally { EndBusy(); }
        }

        internal void OnGridMouseUp(MouseEventArgs e)
        {
            DataGridView grid = Grid;
            if (e.Button != MouseButtons.Right || grid.IsDisposed) return;
            ShowPopupMenu(ToControl(grid, e.Location));
        }

        internal void OnGridClick(EventArgs e)
        {
            var me = e as MouseEventArgs;
            if (me != null && me.Button != MouseButtons.Left) return;
            BeginBusy();
            try { RaiseClick(); }
            finally { EndBusy(); }
        }

        internal void OnGridHeaderClick(DataGridViewCellMouseEventArgs e)
        {
            GridColumn col = ColumnAt(e.ColumnIndex);
            if (e.Button == MouseButtons.Left && col != null) SortByHeader(col);
        }

        void Grid_HandleCreated(object sender, EventArgs e) { MarkUi(); }

        void GroupPanel_MouseDown(object sender, MouseEventArgs e)
        {
            RaiseMouseDown(e);
        }

        void GroupPanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right) ShowPopupMenu(e.Location);
        }

        /// <summary>
        /// The group panel here is only a line of painted text, and the panel's mouse handlers only
        /// raise MouseDown and open the menu. In DevExpress, the group panel shows the grouped
        /// columns as header buttons, and users group by dragging a column header onto it. This
        /// stub offers no dragging, so grouping is done only through the header menu.
        /// </summary>
        void GroupPanel_Paint(object sender, PaintEventArgs e)
        {
            var panel = (Panel)sender;
            string text;
            if (groupedColumns.Count == 0) text = "Right-click a column header and choose Group By This Column";
            else text = "Grouped by: " + string.Join(" > ", groupedColumns.Select(c => c.Caption));
            TextRenderer.DrawText(e.Graphics, text, panel.Font, panel.ClientRectangle, SystemColors.ControlLightLight,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }
        #endregion

        #region Popup menu
        /// <summary>
        /// Builds the menu for the point (sorting and grouping items on a column header, Clear
        /// Grouping on the group panel), raises PopupMenuShowing and shows the result. When no
        /// handler is attached and the GridControl has a ContextMenuStrip, that strip is shown
        /// instead; it is also shown when the view's menu ends up empty.
        /// </summary>
        ContextMenuStrip ShowPopupMenu(Point pt)
        {
            GridHitInfo hi = CalcHitInfo(pt);
            if (hi.InRowCell || hi.HitTest == GridHitTest.RowIndicator) FocusCell(hi.RowHandle, hi.Column, false);
            var menu = new GridViewMenu(this);
            // The column header menu here holds only the sorting and grouping items. The
            // DevExpress column header menu also offers further items, such as Column Chooser and
            // Best Fit.
            if (hi.InColumn && hi.Column != null)
            {
                GridColumn col = hi.Column;
                if (col.OptionsColumn.AllowSort != DefaultBoolean.False)
                {
                    menu.Items.Add(new DXMenuItem("Sort Ascending", delegate { SetSort(col, false); }));
                    menu.Items.Add(new DXMenuItem("Sort Descending", delegate { SetSort(col, true); }));
                    if (sortColumn != null) menu.Items.Add(new DXMenuItem("Clear Sorting", delegate { SetSort(null, false); }));
                }
                if (groupedColumns.Contains(col)) menu.Items.Add(new DXMenuItem("UnGroup", delegate { GroupBy(col, false); }));
                else menu.Items.Add(new DXMenuItem("Group By This Column", delegate { GroupBy(col, true); }));
            }
            else if (hi.HitTest == GridHitTest.GroupPanel && groupedColumns.Count > 0)
            {
                menu.Items.Add(new DXMenuItem("Clear Grouping", delegate
                {
                    groupedColumns.Clear();
                    BuildModel();
                    uiColumnsDirty = true;
                    MarkUi();
                }));
            }

            ContextMenuStrip strip;
            ContextMenuStrip own = gridControl.ContextMenuStrip;
            if (PopupMenuShowing == null && own != null) strip = own;
            else
            {
                BeginBusy();
                try { PopupMenuShowing?.Invoke(this, new PopupMenuShowingEventArgs(menu, hi)); }
                finally { EndBusy(); }
                if (menu.Items.Any(i => i.Visible))
                {
                    if (lastMenuStrip != null) lastMenuStrip.Dispose();
                    strip = lastMenuStrip = menu.CreateStrip();
                }
                else strip = own;
            }
            if (strip != null && gridControl.IsHandleCreated && gridControl.Visible) strip.Show(gridControl, pt);
            return strip;
        }
        #endregion

        /// <summary>
        /// This method is internal in the stub. The DevExpress GridView exposes ExportToXls(string)
        /// as a public method.
        /// </summary>
        internal void ExportToXls(string filePath)
        {
            GridXlsExport.Export(this, filePath);
        }
    }
}
