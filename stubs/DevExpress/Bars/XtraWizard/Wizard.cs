// Stand-in for the DevExpress wizard (DevExpress.XtraWizard): WizardControl shows one page at a
// time under a header with the page's text and description, and steps through its pages with
// Back/Next/Finish/Cancel buttons, raising its events on the way.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
    public enum Direction { Forward, Backward }

    public delegate void WizardPageChangingEventHandler(object sender, WizardPageChangingEventArgs e);
    public delegate void WizardCommandButtonClickEventHandler(object sender, WizardCommandButtonClickEventArgs e);

    public class WizardPageChangingEventArgs : EventArgs
    {
        public WizardPageChangingEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction)
        { PrevPage = prevPage as WizardPage; Page = page as WizardPage; Direction = direction; }
        public WizardPage PrevPage { get; private set; }
        public WizardPage Page { get; set; }
        public Direction Direction { get; private set; }
        public bool Cancel { get; set; }
    }

    public class WizardCommandButtonClickEventArgs : EventArgs
    {
        public WizardCommandButtonClickEventArgs(BaseWizardPage page) { Page = page; }
        public BaseWizardPage Page { get; private set; }
        public bool Handled { get; set; }
    }

    /// <summary>A page of a wizard: a panel with a title, a description and what the buttons may do.</summary>
    public class BaseWizardPage : Panel
    {
        bool allowBack = true, allowNext = true;
        string description = "";

        public BaseWizardPage() { Dock = DockStyle.Fill; }
        WizardControl Owner { get { return Parent as WizardControl; } }
        public bool AllowBack { get { return allowBack; } set { allowBack = value; Owner?.UpdateButtons(); } }
        public bool AllowNext { get { return allowNext; } set { allowNext = value; Owner?.UpdateButtons(); } }
        public string DescriptionText { get { return description; } set { description = value ?? ""; Owner?.UpdateHeader(); } }

        [Browsable(true)]
        public override string Text { get { return base.Text; } set { base.Text = value; Owner?.UpdateHeader(); } }
    }

    /// <summary>
    /// Welcome and completion pages are plain pages in this stub, shown under the same header and
    /// buttons as any other page, unlike DevExpress, which gives them their own layout.
    /// </summary>
    public class WizardPage : BaseWizardPage { }

    public class WelcomeWizardPage : WizardPage { }

    public class CompletionWizardPage : WizardPage { }

    /// <summary>The pages of a wizard in their order.</summary>
    public class WizardPageCollection : IEnumerable
    {
        readonly WizardControl owner;
        internal readonly List<BaseWizardPage> list = new List<BaseWizardPage>();
        internal WizardPageCollection(WizardControl owner) { this.owner = owner; }
        public int Count { get { return list.Count; } }
        public BaseWizardPage this[int index] { get { return list[index]; } }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
        internal int IndexOf(BaseWizardPage page) { return list.IndexOf(page); }
        public void Add(BaseWizardPage page)
        {
            list.Remove(page);
            list.Add(page);
            if (page.Parent != owner) owner.Controls.Add(page);
            owner.ShowSelected();
        }
        public void AddRange(BaseWizardPage[] pages) { foreach (var p in pages) Add(p); }
    }

    /// <summary>Steps through its pages; shows the selected one between a header and the buttons.</summary>
    public class WizardControl : ContainerControl, ISupportInitialize
    {
        readonly Panel header = new Panel { Dock = DockStyle.Top, Height = 64, BackColor = SystemColors.Window };
        readonly Label title = new Label { Location = new Point(12, 8), AutoSize = true };
        readonly Label description = new Label { Location = new Point(24, 30), AutoSize = true };
        readonly PictureBox image = new PictureBox { Dock = DockStyle.Right, Width = 64, SizeMode = PictureBoxSizeMode.CenterImage };
        readonly Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 44 };
        readonly Button back = new Button { Text = "< Back", Anchor = AnchorStyles.Top | AnchorStyles.Right };
        readonly Button next = new Button { Text = "Next >", Anchor = AnchorStyles.Top | AnchorStyles.Right };
        readonly Button cancel = new Button { Text = "Cancel", Anchor = AnchorStyles.Top | AnchorStyles.Right };
        string nextText = "Next >", finishText = "Finish";
        BaseWizardPage selected;

        public WizardControl()
        {
            Pages = new WizardPageCollection(this);
            title.Font = DevExpress.XtraEditors.ButtonEdit.BoldFont;
            header.Controls.Add(title);
            header.Controls.Add(description);
            header.Controls.Add(image);
            buttons.Controls.Add(back);
            buttons.Controls.Add(next);
            buttons.Controls.Add(cancel);
            buttons.Resize += (s, e) =>
            {
                cancel.Location = new Point(buttons.Width - cancel.Width - 10, 10);
                next.Location = new Point(cancel.Left - next.Width - 10, 10);
                back.Location = new Point(next.Left - back.Width - 4, 10);
            };
            back.Click += (s, e) => Back();
            next.Click += (s, e) => Next();
            cancel.Click += (s, e) => CloseForm(DialogResult.Cancel);
            Controls.Add(header);
            Controls.Add(buttons);
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, unlike DevExpress, where they defer the
        /// wizard's updates until initialization ends.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }

        public event WizardPageChangingEventHandler SelectedPageChanging;
        public event WizardCommandButtonClickEventHandler NextClick;
        public event WizardCommandButtonClickEventHandler PrevClick;
        public event CancelEventHandler FinishClick;

        public WizardPageCollection Pages { get; private set; }
        public Image HeaderImage { get { return image.Image; } set { image.Image = value; } }
        public string NextText { get { return nextText; } set { nextText = value; UpdateButtons(); } }
        public string FinishText { get { return finishText; } set { finishText = value; UpdateButtons(); } }
        public string PreviousText { get { return back.Text; } set { back.Text = value; } }
        public string CancelText { get { return cancel.Text; } set { cancel.Text = value; } }

        public BaseWizardPage SelectedPage
        {
            get { return selected ?? (Pages.Count > 0 ? Pages[0] : null); }
            set { ChangeTo(value); }
        }

        public int SelectedPageIndex
        {
            get { return Pages.IndexOf(SelectedPage); }
            set { if (value >= 0 && value < Pages.Count) ChangeTo(Pages[value]); }
        }

        bool IsLast { get { return SelectedPageIndex == Pages.Count - 1; } }

        /// <summary>Raises SelectedPageChanging (which may cancel or redirect) and shows the page.</summary>
        bool ChangeTo(BaseWizardPage page)
        {
            var prev = SelectedPage;
            if (page == null || page == prev) return false;
            var dir = Pages.IndexOf(page) < Pages.IndexOf(prev) ? Direction.Backward : Direction.Forward;
            var e = new WizardPageChangingEventArgs(prev, page, dir);
            SelectedPageChanging?.Invoke(this, e);
            if (e.Cancel || e.Page == null) return false;
            selected = e.Page;
            ShowSelected();
            return true;
        }

        void Next()
        {
            var page = SelectedPage;
            if (page == null) return;
            if (IsLast)
            {
                var f = new CancelEventArgs();
                FinishClick?.Invoke(this, f);
                if (!f.Cancel) CloseForm(DialogResult.OK);
                return;
            }
            var e = new WizardCommandButtonClickEventArgs(page);
            NextClick?.Invoke(this, e);
            if (!e.Handled) ChangeTo(Pages[SelectedPageIndex + 1]);
        }

        /// <summary>Ends the wizard: its form closes with the given result.</summary>
        void CloseForm(DialogResult result)
        {
            var form = FindForm();
            if (form == null) return;
            form.DialogResult = result;
            form.Close();
        }

        void Back()
        {
            var page = SelectedPage;
            if (page == null || SelectedPageIndex <= 0) return;
            var e = new WizardCommandButtonClickEventArgs(page);
            PrevClick?.Invoke(this, e);
            if (!e.Handled) ChangeTo(Pages[SelectedPageIndex - 1]);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            var page = e.Control as BaseWizardPage;
            if (page == null) return;
            if (!Pages.list.Contains(page)) Pages.list.Add(page);
            page.BringToFront();
            ShowSelected();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            var page = e.Control as BaseWizardPage;
            if (page == null) return;
            Pages.list.Remove(page);
            if (selected == page) selected = null;
            ShowSelected();
        }

        internal void ShowSelected()
        {
            if (selected != null && !Pages.list.Contains(selected)) selected = null;
            var sel = SelectedPage;
            foreach (var p in Pages.list) p.Visible = p == sel;
            UpdateHeader();
            UpdateButtons();
        }

        internal void UpdateHeader()
        {
            var sel = SelectedPage;
            title.Text = sel?.Text ?? "";
            description.Text = sel?.DescriptionText ?? "";
        }

        internal void UpdateButtons()
        {
            var sel = SelectedPage;
            back.Enabled = sel != null && sel.AllowBack && SelectedPageIndex > 0;
            next.Text = IsLast ? finishText : nextText;
            next.Enabled = sel != null && (IsLast || sel.AllowNext);
        }
    }
}
