/*
 * Shows a screen document as an editable grid: the document's properties become columns, and its
 * rows become rows of a DataTable bound to a DevExpress grid view. Cell edits and context menu
 * actions go to the document object in mTag. The document field's row, cell and column events then
 * write those changes back into the DataTable, which is rebuilt only in PopulateGrid and otherwise
 * changed only in those handlers. The SectionCell setter must run first, because it sets mTag,
 * fills the grid and subscribes the handlers; setting it to null unsubscribes them. A right click
 * records the column under the pointer for the menu actions, and a left click on an Experiment
 * cell selects that row's target section.
 */
using LanveTec.ENFramework;
using LanveTec.ENFramework.BusinessObjects;
using LanveTec.ENFramework.Client;
using LanveTec.ENMeasure;
using LanveTec.CynoVel.Biology;
using LanveTec.ENStandard.Forms;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Client;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Design;

using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System.Threading;
using LanveTec.ENStandard.Subsections;
using LanveTec.CynoVel.Data.Forms;
using DevExpress.XtraGrid.Columns;

using LanveTec.ENFramework.BusinessObjects.RestEntities;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using LanveTec.CynoVel.Data;
using DevExpress.XtraEditors.Mask;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    internal class ScreenDocumentControl : ENFieldControl
	{
        /// <summary>
        /// Static, so it is shared by every instance in the process: only the first control created
        /// shows the splash screen.
        /// </summary>
        static bool firstTime = true;
        ScreenDocument mTag;
        /// <summary>
        /// Handlers are kept in fields so the same delegate instances can be removed from the
        /// document field's events when the section cell is cleared. A null rowAddedEventHandler
        /// means no handlers are currently attached.
        /// </summary>
        EventHandler<ScreenDocumentRowEventArgs> rowAddedEventHandler;
        EventHandler<ScreenDocumentRowDeletedEventArgs> rowDeletedEventHandler;
        EventHandler<ScreenDocumentCellEventArgs> cellChangedEventHandler;
        EventHandler<PropertyEventArgs> columnAddedEventHandler;
        EventHandler<PropertyDeletedEventArgs> columnDeletedEventHandler;
        EventHandler<PropertyEventArgs> columnRenamedEventHandler;
        /// <summary>
        /// Created and run on the splash thread by StartSplash, read by the constructor's wait
        /// loop, and closed by CloseSplash.
        /// </summary>
        private volatile SplashScreen splash;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem addRowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeRowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addColumnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeColumnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameColumnToolStripMenuItem;

        /// <summary>
        /// Column handle of the last right-clicked cell or header, or -1 if the last mouse press
        /// hit neither. It is used as an index into both mTag.Properties and gridView1.Columns, so
        /// it relies on grid column order matching property order.
        /// </summary>
        int lastRightClickColumn = -1;

        public ScreenDocumentControl()
        {
            InitializeComponent();

            // The constructing thread is blocked for at least two seconds while the splash runs on
            // its own thread with its own message loop.
            if (firstTime)
            {
                // show the splash screen thread
                Thread t = new Thread(new ThreadStart(StartSplash));
                t.Start();

                // wait a little while before attempting to close the splash screen
                Thread.Sleep(2000);

                // ensure that the screen has been up for at least two seconds
                while (splash == null || splash.GetUpMilliseconds() < 2000)
                    Thread.Sleep(50);

                // close the splash screen!
                CloseSplash();

                firstTime = false;
            }

            // Row numbers in the indicator column are drawn by this handler, which is attached
            // here rather than in InitializeComponent.
            gridView1.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(gridView1_CustomDrawRowIndicator);
        }

        public override LanveTec.ENFramework.ISectionCell SectionCell
        {
            get
            {
                return base.SectionCell;
            }
            set
            {
                base.SectionCell = value;

                // A null cell detaches the control: handlers are removed from the same field they
                // were added to, then cleared so a later non-null assignment subscribes again.
                if (value == null)
                {
                    if (this.rowAddedEventHandler != null)
                    {
                        ((ScreenDocumentField)this.Field.Tag).RowAdded -= rowAddedEventHandler;
                        ((ScreenDocumentField)this.Field.Tag).RowDeleted -= rowDeletedEventHandler;
                        ((ScreenDocumentField)this.Field.Tag).CellChanged -= cellChangedEventHandler;
                        ((ScreenDocumentField)this.Field.Tag).ColumnAdded -= columnAddedEventHandler;
                        ((ScreenDocumentField)this.Field.Tag).ColumnDeleted -= columnDeletedEventHandler;
                        ((ScreenDocumentField)this.Field.Tag).ColumnRenamed -= columnRenamedEventHandler;

                        this.rowAddedEventHandler = null;
                        this.rowDeletedEventHandler = null;
                        this.cellChangedEventHandler = null;
                        this.columnAddedEventHandler = null;
                        this.columnDeletedEventHandler = null;
                        this.columnRenamedEventHandler = null;
                    }

                    this.mTag = null;
                    return;
                }

                // The cell's tag holds the document model, and every other member reads it through
                // mTag, so the grid is rebuilt from it before events are hooked up.
                this.mTag = (ScreenDocument)value.Tag;

                PopulateGrid();

                // Subscription happens once per attachment. Assigning another non-null cell while
                // handlers are attached only repopulates the grid, so each event does not reach
                // its handler twice.
                if (this.rowAddedEventHandler == null)
                {
                    this.rowAddedEventHandler = new EventHandler<ScreenDocumentRowEventArgs>(ScreenDocumentControl_RowAdded);
                    this.rowDeletedEventHandler = new EventHandler<ScreenDocumentRowDeletedEventArgs>(ScreenDocumentControl_RowDeleted);
                    this.cellChangedEventHandler = new EventHandler<ScreenDocumentCellEventArgs>(ScreenDocumentControl_CellChanged);
                    this.columnAddedEventHandler = new EventHandler<PropertyEventArgs>(ScreenDocumentControl_ColumnAdded);
                    this.columnDeletedEventHandler = new EventHandler<PropertyDeletedEventArgs>(ScreenDocumentControl_ColumnDeleted);
                    this.columnRenamedEventHandler = new EventHandler<PropertyEventArgs>(ScreenDocumentControl_ColumnRenamed);

                    ((ScreenDocumentField)this.Field.Tag).RowAdded += rowAddedEventHandler;
                    ((ScreenDocumentField)this.Field.Tag).RowDeleted += rowDeletedEventHandler;
                    ((ScreenDocumentField)this.Field.Tag).CellChanged += cellChangedEventHandler;
                    ((ScreenDocumentField)this.Field.Tag).ColumnAdded += columnAddedEventHandler;
                    ((ScreenDocumentField)this.Field.Tag).ColumnDeleted += columnDeletedEventHandler;
                    ((ScreenDocumentField)this.Field.Tag).ColumnRenamed += columnRenamedEventHandler;
                }
            }
        }

        public List<ScreenDocumentRow> SelectedRows
        {
            get
            {
                List<ScreenDocumentRow> rows = new List<ScreenDocumentRow>();

                // Selection works by cell, so a row counts as selected when any of its cells is.
                // View row handles are mapped to data source indices because sorting or filtering
                // can reorder the view.
                foreach (int i in this.gridView1.GetSelectedRows())
                    rows.Add(mTag.Rows[this.gridView1.GetDataSourceRowIndex(i)]);
                
                // With nothing selected, the focused row is used, or handle 0 when no row has
                // focus (focused handle below zero); a document without rows gives none.
                if (rows.Count == 0 && mTag.Rows.Count > 0)
                {
                    int i = this.gridView1.FocusedRowHandle > -1 ? this.gridView1.FocusedRowHandle : 0;
                    rows.Add(mTag.Rows[this.gridView1.GetDataSourceRowIndex(i)]);
                }

                return rows;
            }
        }

        void PopulateGrid()
        {
            // Columns are named after properties and hold strings by default. Values are written
            // by position using property.Index, so property indices are expected to run 0..n-1 in the
            // same order as mTag.Properties.
            DataTable dt = new DataTable();

            foreach (Property property in mTag.Properties)
                dt.Columns.Add(property.Name);

            foreach (ScreenDocumentRow row in mTag.Rows)
            {
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);

                foreach (Property property in mTag.Properties)
                {
                    // A value that cannot be read or stored is skipped, which leaves that cell
                    // DBNull instead of stopping the whole load.
                    try
                    {
                            dr[property.Index] = row[property].Value;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            gridControl1.Height = this.Height;
            // Binding a new table replaces the previous one. PopulateColumns then creates one grid
            // column per DataTable column, discarding earlier column editors and read-only flags,
            // which are reapplied below.
            gridControl1.DataSource = dt;

            gridView1.PopulateColumns();
            
            // Widens the row indicator so the numbers drawn in gridView1_CustomDrawRowIndicator
            // fit.
            gridView1.IndicatorWidth = 40;
            
            SetColumnProperties();

        }

        void SetColumnProperties()
        {
            foreach (Property property in mTag.Properties)
            {
                // Addin #502  : Wrong hyperlink in the cell of Biology experiment and Property table
                //Should call every time Populate is called for setting the link renderer.
                if (property.IsLink)
                    SetLinkFormatProperty(property.Index);
				
                if (property.IsReadOnly)
                    SetReadOnlyProperty(property.Index);
            }
        }

        void SetLinkFormatProperty(int index)
        {

            // Gives the column a hyperlink editor so its cells render as links.
            this.gridView1.Columns[index].ColumnEdit  = new RepositoryItemHyperLinkEdit();
         

        }

        void SetReadOnlyProperty(int index)
        {
            // Blocks editing through the grid only; the document model itself is not changed here.
            this.gridView1.Columns[index].OptionsColumn.ReadOnly = true;
            
        }

        /// <summary>
        /// Recomputes menu item states each time the context menu opens, from mTag and
        /// lastRightClickColumn. Remove and Rename Column need a right-clicked column whose
        /// property is not fixed. Add Row, Remove Row and Add Column need an editable document.
        /// </summary>
        void ValidateMenus()
        {
            bool addRowEnabled = false;
            bool removeRowEnabled = false;

            bool addColumnEnabled = false;
            bool removeColumnEnabled = false;
            bool renameColumnEnabled = false;

            if (mTag != null)
            {
                if (lastRightClickColumn > -1 && !mTag.Properties[lastRightClickColumn].IsFixed)
                {
                    removeColumnEnabled = true;
                    renameColumnEnabled = true;
                }

                if (mTag.IsEditable)
                {
                    addRowEnabled = true;
                    removeRowEnabled = true;
                    addColumnEnabled = true;
                }
            }

            // Remove Row is also enabled whenever the grid has rows and a focused or selected row,
            // even when the document is not editable.
            if (this.gridView1.RowCount > 0)
            {
                if (this.gridView1.FocusedRowHandle > -1 || this.gridView1.SelectedRowsCount > 0)
                {
                    removeRowEnabled = true;
                }
            }

            addRowToolStripMenuItem.Enabled = addRowEnabled;
            removeRowToolStripMenuItem.Enabled = removeRowEnabled;
            addColumnToolStripMenuItem.Enabled = addColumnEnabled;
            removeColumnToolStripMenuItem.Enabled = removeColumnEnabled;
            renameColumnToolStripMenuItem.Enabled = renameColumnEnabled;
        }

        private void gridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Pushes a grid edit into the model: the row handle becomes a data source index, and
            // the column handle is used as the cell index within that row. Rows outside the
            // model's range are ignored.
            int rowIndex = this.gridView1.GetDataSourceRowIndex(e.RowHandle);

            int columnIndex = e.Column.ColumnHandle;

            if (rowIndex >= 0 && rowIndex < mTag.Rows.Count)
                mTag.Rows[rowIndex][columnIndex].SetCellValue(e.Value.ToString());
        }

        void StartSplash()
        {
            splash = new SplashScreen(200);
            // Application.Run starts a message loop on the splash thread and returns only after
            // the form closes.
            Application.Run(splash);
        }

        void CloseSplash()
        {
            if (splash == null)
                return;
            // The form belongs to the splash thread, so KillMe is marshalled there with Invoke
            // before the form is disposed from this thread.
            splash.Invoke(new EventHandler(splash.KillMe));
            splash.Dispose();
            splash = null;
        }

        private void contextMenuStrip1_Opened(object sender, EventArgs e)
        {
            ValidateMenus();
        }

        private void addRowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                int index;

                // The new row goes directly below the focused row: focus on a row whose data
                // source index is 2 inserts at 3. With no focused row, the row is appended at
                // RowCount. The grid itself gains the row through the RowAdded handler.
                if (this.gridView1.FocusedRowHandle > -1)
                    index = this.gridView1.GetDataSourceRowIndex(this.gridView1.FocusedRowHandle) + 1;
                else
                    index = gridView1.RowCount;

                mTag.InsertRow(index);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "Add Row", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void removeRowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Deletes every row with a selected cell, or else the focused row. Rows are collected
            // first as model objects, so deleting one does not shift the indices used to find the
            // others.
            if (MessageBox.Show("Are you sure you want to delete this row?", "Confirmation", MessageBoxButtons.YesNo) == DialogResult.Yes)
                try
                {
                    List<ScreenDocumentRow> rows = new List<ScreenDocumentRow>();

                    if (this.gridView1.SelectedRowsCount > 0)
                    {
                        foreach (int i in this.gridView1.GetSelectedRows())
                            rows.Add(mTag.Rows[this.gridView1.GetDataSourceRowIndex(i)]);
                    }
                    else
                    {
                        if (this.gridView1.FocusedRowHandle > -1)
                            rows.Add(mTag.Rows[this.gridView1.GetDataSourceRowIndex(this.gridView1.FocusedRowHandle)]);

                    }

                    foreach (ScreenDocumentRow row in rows)
                        mTag.DeleteRow(row);

                    // Focus is cleared after deletion so no handle points past the shortened
                    // table.
                    this.gridView1.FocusedRowHandle = -1;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Remove Row", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
        }

        private void addColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                using (LanveTec.CynoVel.ConditionScreeningAddins.ColumnNameForm form = new LanveTec.CynoVel.ConditionScreeningAddins.ColumnNameForm())
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // The new column is placed right after the right-clicked one; without one,
                        // AddColumn's own default position is used.
                        if (lastRightClickColumn > -1)
                        {
                            mTag.AddColumn(form.ColumnName, lastRightClickColumn + 1);
                        }
                        else
                        {
                            mTag.AddColumn(form.ColumnName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Add Column", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void removeColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The confirmation names the column by the grid column's text. Removal goes to the
                // model, and the grid follows through the ColumnDeleted handler.
                if (lastRightClickColumn > -1 && MessageBox.Show(string.Format("Remove column '{0}'?", this.gridView1.Columns[lastRightClickColumn].ToString()), "Remove Column", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    mTag.RemoveColumn(lastRightClickColumn);
                    this.gridView1.FocusedColumn = null;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Remove Column", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void renameColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (lastRightClickColumn > -1)
                {
                    using (LanveTec.CynoVel.ConditionScreeningAddins.ColumnNameForm form = new LanveTec.CynoVel.ConditionScreeningAddins.ColumnNameForm())
                    {
                        // Prefills the dialog with the current column text so the user edits it
                        // rather than retyping it.
                        form.ColumnName = this.gridView1.Columns[lastRightClickColumn].ToString();

                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            mTag.RenameColumn(lastRightClickColumn, form.ColumnName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Rename Column", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Mirrors a model cell change into the bound table, addressed by the row's index and the
        /// cell's index, then refreshes the view so the new value shows.
        /// </summary>
        void ScreenDocumentControl_CellChanged(object sender, ScreenDocumentCellEventArgs e)
        {
            DataTable dt = (DataTable)this.gridControl1.DataSource;
            dt.Rows[e.ScreenDocCell.ScreenDocumentRow.Index][e.ScreenDocCell.Index] = e.ScreenDocCell.Value;
            this.gridView1.RefreshData();
        }

        void ScreenDocumentControl_RowDeleted(object sender, ScreenDocumentRowDeletedEventArgs e)
        {
            DataTable dt = (DataTable)this.gridControl1.DataSource;
            // Uses the index the row had before deletion.
            dt.Rows.RemoveAt(e.OldIndex);
        }

        void ScreenDocumentControl_RowAdded(object sender, ScreenDocumentRowEventArgs e)
        {
            DataTable dt = (DataTable)this.gridControl1.DataSource;
            // Inserts an empty row at the model row's index; cell values arrive through
            // CellChanged.
            dt.Rows.InsertAt(dt.NewRow(), e.ScreenDocRow.Index);
        }

        void ScreenDocumentControl_ColumnAdded(object sender, PropertyEventArgs e)
        {
            DataTable dt = (DataTable)this.gridControl1.DataSource;
            // The new column is appended at the end and then moved to the property's index, so
            // table order keeps matching property order. For example, property index 1 in a table
            // A, B, C gives A, new, B, C. The grid columns are then regenerated from the table.
            DataColumn dc = dt.Columns.Add(e.Property.Name);
            dc.SetOrdinal(e.Property.Index);
            this.gridView1.PopulateColumns(dt);
            this.gridView1.Columns[dc.Ordinal].VisibleIndex = e.Property.Index;
            SetColumnProperties();
            
        }

        void ScreenDocumentControl_ColumnDeleted(object sender, PropertyDeletedEventArgs e)
        {
            DataTable dt = (DataTable)this.gridControl1.DataSource;
            // Removes the column by its former position and regenerates the grid columns so their
            // handles line up with the table again.
            dt.Columns.RemoveAt(e.OldIndex);
            this.gridView1.PopulateColumns(dt);
            SetColumnProperties();
        }

        void ScreenDocumentControl_ColumnRenamed(object sender, PropertyEventArgs e)
        {
            DataTable dt = (DataTable)this.gridControl1.DataSource;
            // Renames by position; the grid columns are regenerated so the header shows the new
            // name.
            dt.Columns[e.Property.Index].ColumnName = e.Property.Name;
            this.gridView1.PopulateColumns(dt);
            SetColumnProperties();
        }

       

       private void gridView1_MouseDown(object sender, MouseEventArgs e)
        {
            // Every press resets the recorded column and disables the column items; the menu's
            // Opened handler recomputes them from what this press records.
            lastRightClickColumn = -1;
            removeColumnToolStripMenuItem.Enabled = false;
            renameColumnToolStripMenuItem.Enabled = false;
            
            Point p = new Point(e.X, e.Y);
            GridView view = sender as GridView;
            if (view == null)
                throw new ArgumentNullException("View cannot be null");
            GridHitInfo info = view.CalcHitInfo(p);
            if (info.InRowCell)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // A left click in the Experiment column navigates. It finds the container
                    // section named by mTag and searches its subsection fields for one hosting the
                    // clicked row's target section. It then selects the container, and inside it
                    // that hosted section.
                    if (info.Column.ToString().Equals("Experiment"))
                    {
                        ISection parentSection = null;
                        ISection enumSection = null;
                        if (this.SectionSetView.SectionSet.TryGet(mTag.EnumerationContainerSectionName, out parentSection))
                        {
                            foreach (IField f in parentSection.SectionConfiguration.Fields)
                            {
                                if (f.Tag is SubsectionField)
                                {
                                    Subsection sb = (Subsection)parentSection.SectionCells[f].Tag;
                                    // The clicked view row is mapped to its data source index to
                                    // pick the model row, so sorting does not change which row's
                                    // target is used.
                                    if (sb.HostedSectionSet.TryGet(mTag.Rows[view.GetDataSourceRowIndex(info.RowHandle)].TargetSectionName, out enumSection))
                                    {
                                        SectionSetView.SelectedSection = parentSection;
                                        ((ISectionSetView)SectionView.GetFieldControl(f)).SelectedSection = enumSection;
                                    }
                                }

                            }
                        }

                    }
                }

                else if (e.Button == MouseButtons.Right)
                {
                    lastRightClickColumn = info.Column.ColumnHandle;
                }
            }
            else if (info.InColumn && e.Button == MouseButtons.Right)
            {
                // A right click on a column header also records the column, so header clicks can
                // drive Remove and Rename Column.
                if(info.Column != null)
                   lastRightClickColumn = info.Column.ColumnHandle;
            }
        }

       
        /// <summary>
        /// Enables Remove and Rename Column for a column whose property is not fixed; it never
        /// disables them.
        /// </summary>
        void SetRenameRemoveMenu(int index)
        {
            if (mTag != null && !mTag.Properties[index].IsFixed)
            {
                removeColumnToolStripMenuItem.Enabled = true;
                renameColumnToolStripMenuItem.Enabled = true;
            }
        }

        public void ExportToExcel(string fileName)
        {
          
            // Writes the grid as displayed to an XLS file at the given path.
            gridControl1.ExportToXls(fileName);
        }

        private void gridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            // Only data rows (handle 0 and up) get numbers, so handle 0 shows 1, and negative
            // handles keep their default indicator. Setting ImageIndex to -1 drops the indicator
            // image so only the number is drawn.
            if (e.Info.IsRowIndicator)
            {
                if (e.RowHandle >= 0)
                {
                    e.Info.DisplayText = (e.RowHandle + 1).ToString();
                    e.Info.ImageIndex = -1;
                }

            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer-created components, including the context menu.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the grid fills the control, the context menu is attached to the grid,
        /// and selection works by cell. Row deletion through the grid itself is off, so deletions
        /// go through the menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addRowToolStripMenuItem,
            this.removeRowToolStripMenuItem,
            this.addColumnToolStripMenuItem,
            this.removeColumnToolStripMenuItem,
            this.renameColumnToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(152, 114);
            this.contextMenuStrip1.Opened += new System.EventHandler(this.contextMenuStrip1_Opened);
            // 
            // addRowToolStripMenuItem
            // 
            this.addRowToolStripMenuItem.Name = "addRowToolStripMenuItem";
            this.addRowToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.addRowToolStripMenuItem.Text = "Add Row";
            this.addRowToolStripMenuItem.Click += new System.EventHandler(this.addRowToolStripMenuItem_Click);
            // 
            // removeRowToolStripMenuItem
            // 
            this.removeRowToolStripMenuItem.Name = "removeRowToolStripMenuItem";
            this.removeRowToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.removeRowToolStripMenuItem.Text = "Remove Row";
            this.removeRowToolStripMenuItem.Click += new System.EventHandler(this.removeRowToolStripMenuItem_Click);
            // 
            // addColumnToolStripMenuItem
            // 
            this.addColumnToolStripMenuItem.Name = "addColumnToolStripMenuItem";
            this.addColumnToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.addColumnToolStripMenuItem.Text = "Add Column";
            this.addColumnToolStripMenuItem.Click += new System.EventHandler(this.addColumnToolStripMenuItem_Click);
            // 
            // removeColumnToolStripMenuItem
            // 
            this.removeColumnToolStripMenuItem.Enabled = false;
            this.removeColumnToolStripMenuItem.Name = "removeColumnToolStripMenuItem";
            this.removeColumnToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.removeColumnToolStripMenuItem.Text = "Remove Column";
            this.removeColumnToolStripMenuItem.Click += new System.EventHandler(this.removeColumnToolStripMenuItem_Click);
            // 
            // renameColumnToolStripMenuItem
            // 
            this.renameColumnToolStripMenuItem.Enabled = false;
            this.renameColumnToolStripMenuItem.Name = "renameColumnToolStripMenuItem";
            this.renameColumnToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.renameColumnToolStripMenuItem.Text = "Rename Column";
            this.renameColumnToolStripMenuItem.Click += new System.EventHandler(this.renameColumnToolStripMenuItem_Click);
            // 
            // gridControl1
            // 
            this.gridControl1.ContextMenuStrip = this.contextMenuStrip1;
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(1008, 649);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridView1.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsFilter.AllowFilterEditor = true;
            this.gridView1.OptionsView.ShowIndicator = true;
            this.gridView1.OptionsView.ColumnAutoWidth = true;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.gridView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridView1_MouseDown);
            this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
            // 
            // ScreenDocumentControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.gridControl1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ScreenDocumentControl";
            this.Size = new System.Drawing.Size(1008, 649);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }

	}
}
