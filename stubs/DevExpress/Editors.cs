// Stand-in for DevExpress XtraEditors (RadioGroup, GroupControl, PanelControl,
// XtraScrollableControl, XtraMessageBox, repository items, the check-box painter and the editor
// validation events), written for this repository as thin Windows Forms controls.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
    /// <summary>Message boxes: shown by Windows Forms' MessageBox.</summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    /// <summary>A captioned frame around child controls (a GroupBox).</summary>
    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A plain container panel with a DevExpress-style border setting.</summary>
    public class PanelControl : Panel, ISupportInitialize
    {
        BorderStyles borderStyle = BorderStyles.Default;

        public PanelControl() { base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; }

        public new BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None
                                                                   : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A container that scrolls when its children do not fit.</summary>
    public class XtraScrollableControl : ScrollableControl
    {
        public XtraScrollableControl() { AutoScroll = true; }
    }

    /// <summary>
    /// A set of radio buttons built from Properties.Items. SelectedIndex is the checked button;
    /// EditValue is that item's Value. Changing the choice (by click or by code) raises
    /// SelectedIndexChanged.
    /// </summary>
    public class RadioGroup : Panel
    {
        int selectedIndex = -1;
        bool building;

        public RadioGroup()
        {
            Properties = new RepositoryItemRadioGroup();
            Properties.Items.Changed += delegate { RebuildButtons(); };
        }

        public RepositoryItemRadioGroup Properties { get; private set; }

        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value < -1 || value >= Properties.Items.Count) value = -1;
                if (value == selectedIndex) return;
                selectedIndex = value;
                SyncChecks();
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public object EditValue
        {
            get { return selectedIndex >= 0 ? Properties.Items[selectedIndex].Value : null; }
            set
            {
                for (int i = 0; i < Properties.Items.Count; i++)
                    if (Equals(Properties.Items[i].Value, value)) { SelectedIndex = i; return; }
                SelectedIndex = -1;
            }
        }

        void RebuildButtons()
        {
            building = true;
            SuspendLayout();
            Controls.Clear();
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                var rb = new RadioButton { Text = Properties.Items[i].Description, Tag = i, AutoSize = true };
                rb.CheckedChanged += delegate(object s, EventArgs e)
                {
                    var b = (RadioButton)s;
                    if (!building && b.Checked) SelectedIndex = (int)b.Tag;
                };
                Controls.Add(rb);
            }
            // A null EditValue picks the first item whose value is null, as an unset editor does.
            if (selectedIndex < 0 || selectedIndex >= Properties.Items.Count)
            {
                selectedIndex = -1;
                for (int i = 0; i < Properties.Items.Count; i++)
                    if (Properties.Items[i].Value == null) { selectedIndex = i; break; }
            }
            SyncChecks();
            building = false;
            ResumeLayout();
            PerformLayout();
        }

        void SyncChecks()
        {
            bool was = building;
            building = true;
            foreach (Control c in Controls)
                ((RadioButton)c).Checked = (int)c.Tag == selectedIndex;
            building = was;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int n = Controls.Count;
            if (n == 0) return;
            // Items share the width evenly on one line, centred vertically.
            int w = Math.Max(1, ClientSize.Width / n);
            for (int i = 0; i < n; i++)
            {
                Control c = Controls[i];
                c.Location = new Point(i * w + 4, Math.Max(0, (ClientSize.Height - c.Height) / 2));
            }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder }

    /// <summary>One choice of a RadioGroup: the value it stands for and its caption.</summary>
    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }
        public string Description { get; set; }
    }

    public class RadioGroupItemCollection : Collection<RadioGroupItem>
    {
        internal event EventHandler Changed;

        public void AddRange(RadioGroupItem[] items)
        {
            foreach (RadioGroupItem i in items) Items.Add(i);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void InsertItem(int index, RadioGroupItem item) { base.InsertItem(index, item); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void SetItem(int index, RadioGroupItem item) { base.SetItem(index, item); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>What a grid does when a typed value is rejected.</summary>
    public enum ExceptionMode
    {
        /// <summary>Show ErrorText in a message box and keep the editor open.</summary>
        DisplayError,
        /// <summary>Show nothing; the editor stays open unless a handler closed it.</summary>
        NoAction
    }

    /// <summary>Raised before an edited value is written: set Valid false to reject it.</summary>
    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; }
    }

    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    /// <summary>Raised after a value was rejected, to choose how the rejection is shown.</summary>
    public class InvalidValueExceptionEventArgs : EventArgs
    {
        public InvalidValueExceptionEventArgs(string errorText, object value)
        {
            ErrorText = errorText;
            Value = value;
        }

        public string ErrorText { get; set; }
        public object Value { get; private set; }
        public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;
    }

    public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Editor settings that a grid column uses for its cells.</summary>
    public class RepositoryItem : Component
    {
    }

    /// <summary>Cells shown as check boxes; also paints a check box anywhere.</summary>
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public BaseEditViewInfo CreateViewInfo() { return new CheckEditViewInfo(this); }
        public BaseEditPainter CreatePainter() { return new CheckEditPainter(); }
    }

    /// <summary>Cells shown as links.</summary>
    public class RepositoryItemHyperLinkEdit : RepositoryItem
    {
    }

    /// <summary>The settings of a RadioGroup: its items.</summary>
    public class RepositoryItemRadioGroup : RepositoryItem, ISupportInitialize
    {
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Editors registered with a grid control, created by editor name.</summary>
    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        /// <summary>Creates, adds and returns an editor: "CheckEdit" or "HyperLinkEdit".</summary>
        public RepositoryItem Add(string editorName)
        {
            RepositoryItem item;
            switch (editorName)
            {
                case "CheckEdit": item = new RepositoryItemCheckEdit(); break;
                case "HyperLinkEdit": item = new RepositoryItemHyperLinkEdit(); break;
                default: throw new ArgumentException("Unknown editor: " + editorName, "editorName");
            }
            Add(item);
            return item;
        }
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>Layout of an editor drawn outside a control: its value and bounds.</summary>
    public class BaseEditViewInfo : ObjectInfoArgs
    {
        public object EditValue { get; set; }
        public virtual void CalcViewInfo(Graphics g) { }
    }

    /// <summary>A check box: the 13x13 box is centred in Bounds.</summary>
    public class CheckEditViewInfo : BaseEditViewInfo
    {
        internal CheckEditViewInfo(RepositoryItemCheckEdit item) { Item = item; }
        internal RepositoryItemCheckEdit Item { get; private set; }
        internal Rectangle CheckBounds { get; private set; }
        internal bool Checked { get { return EditValue is bool && (bool)EditValue; } }

        public override void CalcViewInfo(Graphics g)
        {
            const int size = 13;
            Rectangle b = Bounds;
            CheckBounds = new Rectangle(b.X + (b.Width - size) / 2, b.Y + (b.Height - size) / 2, size, size);
        }
    }
}

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>A view info with the cache to draw it with.</summary>
    public class ControlGraphicsInfoArgs
    {
        public ControlGraphicsInfoArgs(BaseEditViewInfo viewInfo, GraphicsCache cache, Rectangle bounds)
        {
            ViewInfo = viewInfo;
            Cache = cache;
            Bounds = bounds;
        }

        public BaseEditViewInfo ViewInfo { get; private set; }
        public GraphicsCache Cache { get; private set; }
        public Rectangle Bounds { get; private set; }
    }

    public abstract class BaseEditPainter
    {
        public abstract void Draw(ControlGraphicsInfoArgs info);
    }

    /// <summary>Draws a CheckEditViewInfo's box, ticked when EditValue is true.</summary>
    public class CheckEditPainter : BaseEditPainter
    {
        public override void Draw(ControlGraphicsInfoArgs info)
        {
            var vi = info.ViewInfo as CheckEditViewInfo;
            if (vi == null) return;
            if (vi.CheckBounds.IsEmpty) vi.CalcViewInfo(info.Cache.Graphics);
            ControlPaint.DrawCheckBox(info.Cache.Graphics, vi.CheckBounds,
                (vi.Checked ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat);
        }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    /// <summary>Kinds of input masks (none are applied by the stand-in).</summary>
    public enum MaskType { None }
}
