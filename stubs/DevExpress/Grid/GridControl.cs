// Stand-in for DevExpress XtraGrid's GridControl, written for this repository: a Windows Forms
// control wrapping a DataGridView (with a group panel above it) that its main GridView fills from
// the bound DataTable.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : Control, ISupportInitialize
    {
        /// <summary>The handle of no row.</summary>
        public const int InvalidRowHandle = int.MinValue;

        readonly DataGridView grid;
        readonly Panel groupPanel;
        BaseView mainView;
        object dataSource;

        public GridControl()
        {
            grid = new InnerDataGridView(this)
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                AutoGenerateColumns = false,
                RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing,
                BackgroundColor = SystemColors.Window,
                Name = "grid"
            };
            groupPanel = new Panel { Dock = DockStyle.Top, Height = 30, BackColor = SystemColors.ControlDark, Name = "groupPanel" };
            Controls.Add(grid);
            Controls.Add(groupPanel);
            ViewCollection = new BaseViewCollection(this);
            RepositoryItems = new RepositoryItemCollection();
            Size = new Size(400, 200);
        }

        /// <summary>The view that shows the data.</summary>
        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                if (mainView == value) return;
                mainView = value;
                if (value != null && value.GridControl != this) value.GridControl = this;
            }
        }

        public BaseViewCollection ViewCollection { get; private set; }

        /// <summary>Editors available to the views' columns.</summary>
        public RepositoryItemCollection RepositoryItems { get; private set; }

        /// <summary>The data shown: a DataTable (or a DataView of one).</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                if (mainView != null) mainView.OnDataSourceChanged();
            }
        }

        /// <summary>Writes the main view as an Excel 97-2003 (.xls) workbook: a header row of the
        /// shown columns' captions, then one row per data row in the view's order.</summary>
        public void ExportToXls(string filePath)
        {
            var view = mainView as GridView;
            if (view == null) throw new InvalidOperationException("The grid has no GridView to export.");
            view.ExportToXls(filePath);
        }

        /// <summary>The DataGridView that shows the rows. (Stand-in addition, for tests.)</summary>
        public DataGridView InnerGrid { get { return grid; } }

        internal Panel GroupPanel { get { return groupPanel; } }

        public void BeginInit() { }
        public void EndInit() { }

        protected override void WndProc(ref Message m)
        {
            // WM_CONTEXTMENU: the view opens the menus itself on the right mouse button.
            if (m.Msg == 0x007B) return;
            base.WndProc(ref m);
        }

        /// <summary>The DataGridView, passing its mouse, edit and paint events to the main view.</summary>
        sealed class InnerDataGridView : DataGridView
        {
            readonly GridControl owner;
            internal InnerDataGridView(GridControl owner) { this.owner = owner; }
            GridView View { get { return owner.MainView as GridView; } }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                // The view's MouseDown comes first, as the pressed cell is not yet focused.
                if (View != null) View.OnGridMouseDown(e);
                if (!IsDisposed) base.OnMouseDown(e);
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                if (View != null && !IsDisposed) View.OnGridMouseUp(e);
            }

            protected override void OnClick(EventArgs e)
            {
                base.OnClick(e);
                if (View != null && !IsDisposed) View.OnGridClick(e);
            }

            protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
            {
                base.OnColumnHeaderMouseClick(e);
                if (View != null) View.OnGridHeaderClick(e);
            }

            protected override void OnCurrentCellChanged(EventArgs e)
            {
                base.OnCurrentCellChanged(e);
                if (View != null) View.OnGridCurrentCellChanged();
            }

            protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
            {
                if (View != null) View.OnGridCellBeginEdit(e);
                base.OnCellBeginEdit(e);
            }

            protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
            {
                if (View != null) View.OnGridCellValidating(e);
                base.OnCellValidating(e);
            }

            protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
            {
                if (View != null) View.OnGridDataError(e);
                base.OnDataError(false, e);
            }

            protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
            {
                base.OnCellValueChanged(e);
                if (View != null) View.OnGridCellValueChanged(e);
            }

            protected override void OnCurrentCellDirtyStateChanged(EventArgs e)
            {
                base.OnCurrentCellDirtyStateChanged(e);
                if (View != null) View.OnGridCurrentCellDirtyStateChanged();
            }

            protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
            {
                if (View != null) View.OnGridCellPainting(e);
                if (!e.Handled) base.OnCellPainting(e);
            }

            protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
            {
                base.OnRowPostPaint(e);
                if (View != null) View.OnGridRowPostPaint(e);
            }
        }

        /// <summary>Views set on the control (only the main view is shown).</summary>
        public class BaseViewCollection : Collection<BaseView>
        {
            readonly GridControl owner;
            internal BaseViewCollection(GridControl owner) { this.owner = owner; }

            public void AddRange(BaseView[] views)
            {
                foreach (BaseView v in views) Add(v);
            }

            protected override void InsertItem(int index, BaseView item)
            {
                base.InsertItem(index, item);
                if (owner.MainView == null) owner.MainView = item;
            }
        }
    }
}
