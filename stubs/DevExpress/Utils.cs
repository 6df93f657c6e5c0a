// Stand-in for DevExpress Utils (DefaultBoolean, appearances, drawing helpers, DX menus and
// look-and-feel), written for this repository on Windows Forms from what the add-ins in src/ call.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>Three-state option: Default lets the owner decide.</summary>
    public enum DefaultBoolean { Default, True, False }

    /// <summary>Colors used to paint one element (a group row, a header, ...).</summary>
    public class AppearanceObject
    {
        public Color BackColor { get; set; } = SystemColors.Control;
        public Color ForeColor { get; set; } = SystemColors.ControlText;
        public Font Font { get; set; } = Control.DefaultFont;

        public Brush GetBackBrush(DevExpress.Utils.Drawing.GraphicsCache cache)
        {
            return cache.GetSolidBrush(BackColor);
        }
    }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>A Graphics with brushes and pens kept until Dispose.</summary>
    public class GraphicsCache : IDisposable
    {
        readonly Dictionary<Color, SolidBrush> brushes = new Dictionary<Color, SolidBrush>();

        public GraphicsCache(Graphics g) { Graphics = g; }

        public Graphics Graphics { get; private set; }

        public Brush GetSolidBrush(Color color)
        {
            SolidBrush b;
            if (!brushes.TryGetValue(color, out b))
                brushes[color] = b = new SolidBrush(color);
            return b;
        }

        public void Dispose()
        {
            foreach (SolidBrush b in brushes.Values) b.Dispose();
            brushes.Clear();
        }
    }

    /// <summary>Plain drawing calls used by painters and custom-draw handlers.</summary>
    public class XPaint
    {
        public virtual void FillRectangle(Graphics g, Brush brush, Rectangle r)
        {
            g.FillRectangle(brush, r);
        }
    }

    /// <summary>What a painter needs to draw one element: where, and with which cache.</summary>
    public class ObjectInfoArgs
    {
        static readonly XPaint paint = new XPaint();

        public Rectangle Bounds { get; set; }
        public GraphicsCache Cache { get; set; }
        public Graphics Graphics { get { return Cache == null ? null : Cache.Graphics; } }
        public XPaint Paint { get { return paint; } }
    }

    /// <summary>Draws an element described by an ObjectInfoArgs.</summary>
    public abstract class ObjectPainter
    {
        public abstract void DrawObject(ObjectInfoArgs e);
    }

    /// <summary>A row indicator cell (the grey cell left of a row).</summary>
    public class IndicatorObjectInfoArgs : ObjectInfoArgs
    {
        public bool IsRowIndicator { get; set; }
        /// <summary>Text drawn centred in the cell.</summary>
        public string DisplayText { get; set; }
        /// <summary>0 draws the focused-row arrow; -1 draws no image.</summary>
        public int ImageIndex { get; set; } = -1;
    }

    /// <summary>One sub-element of a header (the sort arrow).</summary>
    public class DrawElementInfo
    {
        public DrawElementInfo(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class DrawElementInfoCollection : List<DrawElementInfo> { }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>A menu command: caption, click handler, and a Tag for the caller.</summary>
    public class DXMenuItem
    {
        public DXMenuItem() : this(string.Empty) { }
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption)
        {
            if (click != null) Click += click;
        }

        public string Caption { get; set; }
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public event EventHandler Click;

        /// <summary>Runs the Click handlers with this item as sender, as a click on it in the
        /// shown menu does. (Stand-in addition, so tests can choose an item from code.)</summary>
        public void PerformClick()
        {
            if (Enabled && Click != null) Click(this, EventArgs.Empty);
        }
    }

    public class DXMenuItemCollection : Collection<DXMenuItem> { }

    /// <summary>A menu item holding other items.</summary>
    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() { }
        public DXSubMenuItem(string caption) : base(caption) { }
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

        /// <summary>Builds a ContextMenuStrip of the visible items; a click calls the item.</summary>
        internal static void Fill(ToolStripItemCollection target, DXSubMenuItem menu)
        {
            foreach (DXMenuItem item in menu.Items)
            {
                if (!item.Visible) continue;
                var mi = new ToolStripMenuItem(item.Caption) { Enabled = item.Enabled, Tag = item };
                var sub = item as DXSubMenuItem;
                if (sub != null) Fill(mi.DropDownItems, sub);
                else
                {
                    DXMenuItem captured = item;
                    mi.Click += delegate { captured.PerformClick(); };
                }
                target.Add(mi);
            }
        }
    }

    /// <summary>A menu shown at a point; its Items are filled by the owner and the handlers.</summary>
    public class DXPopupMenu : DXSubMenuItem
    {
        public DXPopupMenu() { }

        internal ContextMenuStrip CreateStrip()
        {
            var strip = new ContextMenuStrip();
            Fill(strip.Items, this);
            return strip;
        }
    }
}

namespace DevExpress.LookAndFeel
{
    /// <summary>Skin settings; only held, the stand-in draws with the system look.</summary>
    public class UserLookAndFeel
    {
        public string SkinName { get; set; } = "DevExpress Style";
        public UserLookAndFeel ParentLookAndFeel { get; set; }
    }
}
