// Stand-in for DevExpress XtraWizard, written for this repository: a Windows Forms control showing
// one page at a time under a header (page Text and DescriptionText), with Back, Next (Finish on
// the last page) and Cancel buttons at the bottom.
//
// Order of events. Next: NextClick (Handled stops here), then SelectedPageChanging (Direction
// Forward; the handler may Cancel or set Page), then SelectedPageChanged, then
// CustomizeCommandButtons. Back: the same with PrevClick and Backward. Setting SelectedPage or
// SelectedPageIndex from code: SelectedPageChanging, SelectedPageChanged, CustomizeCommandButtons.
// Finish: FinishClick; unless cancelled the form closes with DialogResult.OK. Cancel: CancelClick;
// unless cancelled the form closes with DialogResult.Cancel.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraWizard
{
    /// <summary>
    /// Pages added through Pages are parented to the control, and the first one added while none is
    /// selected is shown directly, without raising any page event. Navigation by the buttons or by
    /// SelectedPage goes through one routine that raises the changing event, may switch to the
    /// handler's page or stop, hides every other page, and then refreshes the buttons' captions and
    /// enabled states. A page's AllowNext, AllowBack, Text and DescriptionText setters call back
    /// into its parent control, so that control updates its buttons or repaints its header.
    /// </summary>
    public enum Direction { Forward, Backward }

    public class WizardPageChangingEventArgs : EventArgs
    {
        public WizardPageChangingEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction)
        {
            PrevPage = prevPage;
            Page = page;
            Direction = direction;
        }

        public BaseWizardPage PrevPage { get; private set; }
        /// <summary>The page to go to; a handler may choose another.</summary>
        public BaseWizardPage Page { get; set; }
        public Direction Direction { get; private set; }
        public bool Cancel { get; set; }
    }

    public delegate void WizardPageChangingEventHandler(object sender, WizardPageChangingEventArgs e);

    public class WizardPageChangedEventArgs : EventArgs
    {
        public WizardPageChangedEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction)
        {
            PrevPage = prevPage;
            Page = page;
            Direction = direction;
        }

        public BaseWizardPage PrevPage { get; private set; }
        public BaseWizardPage Page { get; private set; }
        public Direction Direction { get; private set; }
    }

    public delegate void WizardPageChangedEventHandler(object sender, WizardPageChangedEventArgs e);

    /// <summary>Next or Back was pressed; Handled keeps the wizard on its page.</summary>
    public class WizardCommandButtonClickEventArgs : EventArgs
    {
        public WizardCommandButtonClickEventArgs(BaseWizardPage page) { Page = page; }
        public BaseWizardPage Page { get; private set; }
        public bool Handled { get; set; }
    }

    public delegate void WizardCommandButtonClickEventHandler(object sender, WizardCommandButtonClickEventArgs e);

    /// <summary>The buttons are about to be laid out for the selected page.</summary>
    public class CustomizeCommandButtonsEventArgs : EventArgs
    {
        public CustomizeCommandButtonsEventArgs(BaseWizardPage page) { Page = page; }
        public BaseWizardPage Page { get; private set; }
    }

    public delegate void WizardCustomizeCommandButtonsEventHandler(object sender, CustomizeCommandButtonsEventArgs e);

    /// <summary>A page of a wizard. AllowNext and AllowBack enable its Next and Back buttons.</summary>
    public class BaseWizardPage : Panel
    {
        bool allowNext = true, allowBack = true;
        string descriptionText = string.Empty;

        internal WizardControl Owner { get { return Parent as WizardControl; } }

        public bool AllowNext
        {
            get { return allowNext; }
            set { allowNext = value; if (Owner != null) Owner.UpdateButtons(false); }
        }

        public bool AllowBack
        {
            get { return allowBack; }
            set { allowBack = value; if (Owner != null) Owner.UpdateButtons(false); }
        }

        /// <summary>Second line of the header.</summary>
        public string DescriptionText
        {
            get { return descriptionText; }
            set { descriptionText = value ?? string.Empty; if (Owner != null) Owner.Invalidate(); }
        }

        [Browsable(true)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; if (Owner != null) Owner.Invalidate(); }
        }
    }

    public class WizardPage : BaseWizardPage { }

    /// <summary>The pages in order. Adding a page puts it in the wizard's controls.</summary>
    public class WizardPageCollection : System.Collections.ObjectModel.Collection<BaseWizardPage>
    {
        readonly WizardControl owner;
        internal WizardPageCollection(WizardControl owner) { this.owner = owner; }

        public void AddRange(BaseWizardPage[] pages)
        {
            foreach (BaseWizardPage p in pages) Add(p);
        }

        protected override void InsertItem(int index, BaseWizardPage item)
        {
            base.InsertItem(index, item);
            owner.OnPageAdded(item);
        }

        protected override void RemoveItem(int index)
        {
            BaseWizardPage p = this[index];
            base.RemoveItem(index);
            owner.OnPageRemoved(p);
        }

        protected override void ClearItems()
        {
            var old = new List<BaseWizardPage>(this);
            base.ClearItems();
            foreach (BaseWizardPage p in old) owner.OnPageRemoved(p);
        }
    }

    /// <summary>A button of the wizard's button bar.</summary>
    public class WizardButton : Button
    {
        public WizardButton(WizardControl owner)
        {
            Owner = owner;
            AutoSize = true;
            MinimumSize = new Size(75, 23);
            UseVisualStyleBackColor = true;
        }

        internal WizardControl Owner { get; private set; }
        /// <summary>
        /// This look-and-feel is only stored: the button paints as a standard Windows Forms button,
        /// whereas DevExpress draws its wizard buttons with the active skin.
        /// </summary>
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public void SetText(string text) { Text = text; }
    }

    public class WizardControl : Control, ISupportInitialize
    {
        const int HeaderHeight = 60, FooterHeight = 46;

        readonly WizardButton backButton, nextButton, cancelButton;
        BaseWizardPage selectedPage;
        string nextText = "&Next >", finishText = "&Finish", cancelText = "Cancel", previousText = "< &Back";
        bool customizing;

        public WizardControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            Pages = new WizardPageCollection(this);
            backButton = new WizardButton(this) { Name = "backButton", Text = previousText };
            nextButton = new WizardButton(this) { Name = "nextButton", Text = nextText };
            cancelButton = new WizardButton(this) { Name = "cancelButton", Text = cancelText };
            backButton.Click += delegate { ClickBack(); };
            nextButton.Click += delegate { if (IsLastPage) ClickFinish(); else ClickNext(); };
            cancelButton.Click += delegate { ClickCancel(); };
            Controls.Add(backButton);
            Controls.Add(nextButton);
            Controls.Add(cancelButton);
            Size = new Size(500, 400);
            UpdateButtons(false);
        }

        #region Events
        public event WizardPageChangingEventHandler SelectedPageChanging;
        public event WizardPageChangedEventHandler SelectedPageChanged;
        public event WizardCommandButtonClickEventHandler NextClick;
        public event WizardCommandButtonClickEventHandler PrevClick;
        /// <summary>Finish was pressed; Cancel keeps the form open.</summary>
        public event CancelEventHandler FinishClick;
        /// <summary>Cancel was pressed; Cancel keeps the form open.</summary>
        public event CancelEventHandler CancelClick;
        public event WizardCustomizeCommandButtonsEventHandler CustomizeCommandButtons;
        #endregion

        public WizardPageCollection Pages { get; private set; }
        /// <summary>
        /// This look-and-feel is only stored: OnPaint draws the header and footer with system
        /// colours and brushes, whereas DevExpress paints its wizard with the active skin.
        /// </summary>
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        /// <summary>Caption of the Next button (on every page but the last).</summary>
        public string NextText { get { return nextText; } set { nextText = value; UpdateButtons(false); } }
        /// <summary>Caption of the Next button on the last page.</summary>
        public string FinishText { get { return finishText; } set { finishText = value; UpdateButtons(false); } }
        public string CancelText { get { return cancelText; } set { cancelText = value; UpdateButtons(false); } }

        public BaseWizardPage SelectedPage
        {
            get { return selectedPage; }
            set
            {
                if (value == null || value == selectedPage || !Pages.Contains(value)) return;
                int from = SelectedPageIndex, to = Pages.IndexOf(value);
                ChangePage(value, to >= from ? Direction.Forward : Direction.Backward);
            }
        }

        /// <summary>Index of SelectedPage in Pages (-1 when it is not among them).</summary>
        public int SelectedPageIndex
        {
            get { return selectedPage == null ? -1 : Pages.IndexOf(selectedPage); }
            set { if (value >= 0 && value < Pages.Count) SelectedPage = Pages[value]; }
        }

        bool IsLastPage { get { return Pages.Count > 0 && SelectedPageIndex == Pages.Count - 1; } }

        #region Pressing the buttons (the buttons call these; tests may too)
        /// <summary>Presses Next: returns false when the button is disabled or shows Finish.</summary>
        public bool ClickNext()
        {
            if (!nextButton.Enabled || IsLastPage || selectedPage == null) return false;
            var e = new WizardCommandButtonClickEventArgs(selectedPage);
            NextClick?.Invoke(this, e);
            if (e.Handled) return true;
            int i = SelectedPageIndex;
            if (i >= 0 && i + 1 < Pages.Count) ChangePage(Pages[i + 1], Direction.Forward);
            return true;
        }

        /// <summary>Presses Back: returns false when the button is disabled.</summary>
        public bool ClickBack()
        {
            if (!backButton.Enabled || selectedPage == null) return false;
            var e = new WizardCommandButtonClickEventArgs(selectedPage);
            PrevClick?.Invoke(this, e);
            if (e.Handled) return true;
            int i = SelectedPageIndex;
            if (i > 0) ChangePage(Pages[i - 1], Direction.Backward);
            return true;
        }

        /// <summary>Presses Finish (the Next button on the last page): returns false elsewhere.</summary>
        public bool ClickFinish()
        {
            if (!IsLastPage || !nextButton.Enabled) return false;
            var e = new CancelEventArgs();
            FinishClick?.Invoke(this, e);
            if (!e.Cancel) CloseForm(DialogResult.OK);
            return true;
        }

        /// <summary>Presses Cancel.</summary>
        public bool ClickCancel()
        {
            if (!cancelButton.Enabled) return false;
            var e = new CancelEventArgs();
            CancelClick?.Invoke(this, e);
            if (!e.Cancel) CloseForm(DialogResult.Cancel);
            return true;
        }
        #endregion

        void CloseForm(DialogResult result)
        {
            Form f = IsDisposed ? null : FindForm();
            if (f == null || f.IsDisposed) return;
            f.DialogResult = result;
            if (!f.Modal) f.Close();
        }

        void ChangePage(BaseWizardPage target, Direction direction)
        {
            BaseWizardPage prev = selectedPage;
            var e = new WizardPageChangingEventArgs(prev, target, direction);
            SelectedPageChanging?.Invoke(this, e);
            if (e.Cancel || e.Page == null || !Pages.Contains(e.Page)) return;
            Show(e.Page);
            SelectedPageChanged?.Invoke(this, new WizardPageChangedEventArgs(prev, e.Page, direction));
            UpdateButtons(true);
        }

        void Show(BaseWizardPage page)
        {
            selectedPage = page;
            foreach (BaseWizardPage p in Pages) p.Visible = p == page;
            PerformLayout();
            Invalidate();
        }

        internal void OnPageAdded(BaseWizardPage page)
        {
            if (page.Parent != this) Controls.Add(page);
            if (selectedPage == null || !Pages.Contains(selectedPage)) Show(page);
            else page.Visible = page == selectedPage;
            UpdateButtons(false);
        }

        internal void OnPageRemoved(BaseWizardPage page)
        {
            if (!Pages.Contains(page) && page.Parent == this) Controls.Remove(page);
            UpdateButtons(false);
        }

        /// <summary>Back is enabled past the first page when the page allows it; Next shows
        /// FinishText on the last page. With raise, CustomizeCommandButtons is raised first.</summary>
        internal void UpdateButtons(bool raise)
        {
            if (raise && !customizing && CustomizeCommandButtons != null)
            {
                customizing = true;
                try { CustomizeCommandButtons(this, new CustomizeCommandButtonsEventArgs(selectedPage)); }
                finally { customizing = false; }
            }
            BaseWizardPage page = selectedPage;
            int i = SelectedPageIndex;
            backButton.Text = previousText;
            backButton.Enabled = page != null && i > 0 && page.AllowBack;
            nextButton.Text = IsLastPage ? finishText : nextText;
            nextButton.Enabled = page != null && (IsLastPage || page.AllowNext);
            cancelButton.Text = cancelText;
            PerformLayout();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            UpdateButtons(true);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            Rectangle area = ClientRectangle;
            var pageBounds = new Rectangle(0, HeaderHeight, area.Width, Math.Max(0, area.Height - HeaderHeight - FooterHeight));
            foreach (BaseWizardPage p in Pages) p.Bounds = pageBounds;
            int y = area.Height - 34, x = area.Width - 12;
            foreach (WizardButton b in new[] { cancelButton, nextButton, backButton })
            {
                x -= b.Width;
                b.Location = new Point(x, y);
                x -= b == nextButton ? 14 : 6;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            var header = new Rectangle(0, 0, Width, HeaderHeight);
            g.FillRectangle(SystemBrushes.Window, header);
            g.DrawLine(SystemPens.ControlDark, 0, HeaderHeight - 1, Width, HeaderHeight - 1);
            g.DrawLine(SystemPens.ControlDark, 0, Height - FooterHeight, Width, Height - FooterHeight);
            if (selectedPage == null) return;
            using (var bold = new Font(Font, FontStyle.Bold))
                TextRenderer.DrawText(g, selectedPage.Text, bold, new Rectangle(14, 10, Width - 28, 18), SystemColors.WindowText,
                    TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            TextRenderer.DrawText(g, selectedPage.DescriptionText, Font, new Rectangle(28, 32, Width - 42, 22), SystemColors.WindowText,
                TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }

        public void BeginInit() { }
        public void EndInit() { UpdateButtons(false); }
    }
}
