// Stand-in for DevExpress XtraGrid's event arguments, hit information, view options, menus and
// painters, written for this repository. The grid view (GridView.cs) fills them from its
// DataGridView and draws with the painters here unless a custom-draw handler sets Handled.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>A way of showing a GridControl's data.</summary>
    public abstract class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public abstract GridControl GridControl { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
        internal abstract void OnDataSourceChanged();
    }

    /// <summary>A cell's value was changed through the view.</summary>
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object Value { get; private set; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    /// <summary>Custom drawing of one element: draw on Graphics within Bounds and set Handled to
    /// replace the default drawing.</summary>
    public class CustomDrawEventArgs : EventArgs
    {
        public CustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance)
        {
            Cache = cache;
            Bounds = bounds;
            Appearance = appearance;
        }

        public GraphicsCache Cache { get; private set; }
        public Graphics Graphics { get { return Cache.Graphics; } }
        public Rectangle Bounds { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public bool Handled { get; set; }
    }

    /// <summary>Custom drawing of a row element (a group row).</summary>
    public class RowObjectCustomDrawEventArgs : CustomDrawEventArgs
    {
        public RowObjectCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance,
            int rowHandle, ObjectInfoArgs info, ObjectPainter painter)
            : base(cache, bounds, appearance)
        {
            RowHandle = rowHandle;
            Info = info;
            Painter = painter;
        }

        public int RowHandle { get; private set; }
        public ObjectInfoArgs Info { get; private set; }
        public ObjectPainter Painter { get; private set; }
    }

    public delegate void RowObjectCustomDrawEventHandler(object sender, RowObjectCustomDrawEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode { RowSelect, CellSelect }

    /// <summary>Custom drawing of a row indicator cell.</summary>
    public class RowIndicatorCustomDrawEventArgs : Base.CustomDrawEventArgs
    {
        public RowIndicatorCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance,
            int rowHandle, IndicatorObjectInfoArgs info, ObjectPainter painter)
            : base(cache, bounds, appearance)
        {
            RowHandle = rowHandle;
            Info = info;
            Painter = painter;
        }

        public int RowHandle { get; private set; }
        public IndicatorObjectInfoArgs Info { get; private set; }
        public ObjectPainter Painter { get; private set; }
    }

    public delegate void RowIndicatorCustomDrawEventHandler(object sender, RowIndicatorCustomDrawEventArgs e);

    /// <summary>Custom drawing of a column header.</summary>
    public class ColumnHeaderCustomDrawEventArgs : Base.CustomDrawEventArgs
    {
        public ColumnHeaderCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance,
            GridColumn column, GridColumnInfoArgs info, ObjectPainter painter)
            : base(cache, bounds, appearance)
        {
            Column = column;
            Info = info;
            Painter = painter;
        }

        public GridColumn Column { get; private set; }
        public GridColumnInfoArgs Info { get; private set; }
        public ObjectPainter Painter { get; private set; }
    }

    public delegate void ColumnHeaderCustomDrawEventHandler(object sender, ColumnHeaderCustomDrawEventArgs e);

    /// <summary>A right click is about to show Menu; handlers add or change its items.</summary>
    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridViewMenu menu, GridHitInfo hitInfo)
        {
            Menu = menu;
            HitInfo = hitInfo;
        }

        public GridViewMenu Menu { get; private set; }
        public GridHitInfo HitInfo { get; private set; }
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    /// <summary>Base of the option groups: a change re-applies the options to the grid.</summary>
    public abstract class GridOptionsBase
    {
        internal GridView View;
        protected void Changed() { if (View != null) View.OnOptionsChanged(); }
    }

    public class GridOptionsView : GridOptionsBase
    {
        bool showIndicator = true, columnAutoWidth = true, showGroupPanel = true;

        /// <summary>Show the row indicator column left of the rows.</summary>
        public bool ShowIndicator { get { return showIndicator; } set { showIndicator = value; Changed(); } }
        /// <summary>Stretch the columns to fill the grid's width.</summary>
        public bool ColumnAutoWidth { get { return columnAutoWidth; } set { columnAutoWidth = value; Changed(); } }
        /// <summary>Show the group panel above the headers.</summary>
        public bool ShowGroupPanel { get { return showGroupPanel; } set { showGroupPanel = value; Changed(); } }
    }

    /// <summary>Row adding and deleting through the view; the grid never adds or deletes rows by
    /// itself, so these are only held: rows come and go through the data source.</summary>
    public class GridOptionsBehavior : GridOptionsBase
    {
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
    }

    /// <summary>The stand-in has no filter editor; the option is held.</summary>
    public class GridOptionsFilter : GridOptionsBase
    {
        public bool AllowFilterEditor { get; set; } = true;
    }

    public class GridOptionsSelection : GridOptionsBase
    {
        bool multiSelect;
        GridMultiSelectMode mode = GridMultiSelectMode.RowSelect;

        public bool MultiSelect { get { return multiSelect; } set { multiSelect = value; Changed(); } }
        public GridMultiSelectMode MultiSelectMode { get { return mode; } set { mode = value; Changed(); } }
    }

    /// <summary>Draws a column header: background, caption, sort arrow if among InnerElements.</summary>
    internal class HeaderPainter : ObjectPainter
    {
        public override void DrawObject(ObjectInfoArgs e)
        {
            var info = (GridColumnInfoArgs)e;
            Graphics g = info.Graphics;
            Rectangle r = info.Bounds;
            g.FillRectangle(SystemBrushes.Control, r);
            ControlPaint.DrawBorder3D(g, r, Border3DStyle.Etched, Border3DSide.Right | Border3DSide.Bottom);
            Rectangle text = Rectangle.Inflate(r, -4, 0);
            foreach (DrawElementInfo el in info.InnerElements)
            {
                if (el.Name != GridColumnInfoArgs.SortAscending && el.Name != GridColumnInfoArgs.SortDescending) continue;
                int x = r.Right - 14, y = r.Top + r.Height / 2;
                Point[] tri = el.Name == GridColumnInfoArgs.SortAscending
                    ? new[] { new Point(x, y + 3), new Point(x + 8, y + 3), new Point(x + 4, y - 3) }
                    : new[] { new Point(x, y - 3), new Point(x + 8, y - 3), new Point(x + 4, y + 3) };
                g.FillPolygon(SystemBrushes.ControlDarkDark, tri);
                text.Width -= 16;
            }
            TextRenderer.DrawText(g, info.Caption, Control.DefaultFont, text, SystemColors.ControlText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }
    }

    /// <summary>Draws a row indicator: background, focus arrow (ImageIndex 0), DisplayText.</summary>
    internal class IndicatorPainter : ObjectPainter
    {
        public override void DrawObject(ObjectInfoArgs e)
        {
            var info = (IndicatorObjectInfoArgs)e;
            Graphics g = info.Graphics;
            Rectangle r = info.Bounds;
            g.FillRectangle(SystemBrushes.Control, r);
            ControlPaint.DrawBorder3D(g, r, Border3DStyle.Etched, Border3DSide.Right | Border3DSide.Bottom);
            if (info.ImageIndex >= 0)
            {
                int x = r.Left + 4, y = r.Top + r.Height / 2;
                g.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x, y - 4), new Point(x, y + 4), new Point(x + 4, y) });
            }
            if (!string.IsNullOrEmpty(info.DisplayText))
                TextRenderer.DrawText(g, info.DisplayText, Control.DefaultFont, r, SystemColors.ControlText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
        }
    }

    /// <summary>Draws a group row's expand button and GroupText (not its background).</summary>
    internal class GroupRowPainter : ObjectPainter
    {
        static readonly Font bold = new Font(Control.DefaultFont, FontStyle.Bold);

        public override void DrawObject(ObjectInfoArgs e)
        {
            var info = (GridGroupRowInfo)e;
            Graphics g = info.Graphics;
            Rectangle b = info.ButtonBounds;
            g.FillRectangle(SystemBrushes.Window, b);
            g.DrawRectangle(SystemPens.ControlDark, b);
            int my = b.Top + b.Height / 2, mx = b.Left + b.Width / 2;
            g.DrawLine(SystemPens.ControlText, b.Left + 2, my, b.Right - 2, my);
            if (!info.Expanded) g.DrawLine(SystemPens.ControlText, mx, b.Top + 2, mx, b.Bottom - 2);
            var text = new Rectangle(b.Right + 4, info.Bounds.Top, Math.Max(0, info.Bounds.Right - b.Right - 4), info.Bounds.Height);
            TextRenderer.DrawText(g, info.GroupText, bold, text,
                SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>The parts of a grid a point can be over.</summary>
    public enum GridHitTest
    {
        None,
        /// <summary>A data row's cell.</summary>
        RowCell,
        /// <summary>A row indicator cell.</summary>
        RowIndicator,
        /// <summary>A group row outside its expand button.</summary>
        Row,
        /// <summary>A group row's expand button.</summary>
        RowGroupButton,
        /// <summary>A column header.</summary>
        Column,
        /// <summary>The corner cell above the indicators.</summary>
        ColumnButton,
        GroupPanel,
        /// <summary>The empty space below the last row.</summary>
        EmptyRow
    }

    /// <summary>What lies under a point of the grid control.</summary>
    public class GridHitInfo
    {
        internal GridHitInfo() { }

        public GridHitTest HitTest { get; internal set; }
        /// <summary>Handle of the row under the point, or GridControl.InvalidRowHandle.</summary>
        public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;
        /// <summary>The column under the point (cell or header), or null.</summary>
        public GridColumn Column { get; internal set; }
        public bool InRow
        {
            get
            {
                return HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowIndicator
                    || HitTest == GridHitTest.Row || HitTest == GridHitTest.RowGroupButton;
            }
        }
        public bool InRowCell { get { return HitTest == GridHitTest.RowCell; } }
        public bool InColumn { get { return HitTest == GridHitTest.Column; } }
    }

    /// <summary>A group row being drawn: its text and expand button.</summary>
    public class GridGroupRowInfo : ObjectInfoArgs
    {
        public int RowHandle { get; internal set; }
        public string GroupText { get; set; }
        public Rectangle ButtonBounds { get; internal set; }
        public bool Expanded { get; internal set; }
    }

    /// <summary>A column header being drawn. InnerElements holds the sort arrow when the column
    /// is sorted; clearing it leaves only background and caption.</summary>
    public class GridColumnInfoArgs : ObjectInfoArgs
    {
        internal const string SortAscending = "SortAscending", SortDescending = "SortDescending";

        internal GridColumnInfoArgs(GridColumn column) { Column = column; Caption = column.Caption; }

        public GridColumn Column { get; private set; }
        public string Caption { get; set; }
        public DrawElementInfoCollection InnerElements { get; } = new DrawElementInfoCollection();
    }
}

namespace DevExpress.XtraGrid.Menu
{
    /// <summary>The menu a right click on a grid view shows; the view puts its own items
    /// (sorting and grouping on a header) and PopupMenuShowing handlers add theirs.</summary>
    public class GridViewMenu : DXPopupMenu
    {
        public GridViewMenu(GridView view) { View = view; }
        public GridView View { get; private set; }
    }
}
