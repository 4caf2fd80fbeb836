using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanmeVia.Controls
{
	/// <summary>
	/// A wizard: shows one of its pages at a time above a bar with Back, Next (Finish on the last
	/// page or a Finish-style page) and Cancel. Back and Next raise BeforeSwitchPages, which may
	/// cancel the switch, and AfterSwitchPages once the new page shows. Setting SelectedIndex shows a
	/// page directly, without these events. The wizard opens on its first page.
	/// </summary>
	public class Wizard : UserControl
	{
		public delegate void BeforeSwitchPagesEventHandler(object sender, BeforeSwitchPagesEventArgs e);
		public delegate void AfterSwitchPagesEventHandler(object sender, AfterSwitchPagesEventArgs e);

		public class AfterSwitchPagesEventArgs : EventArgs
		{
			public AfterSwitchPagesEventArgs(int oldIndex, int newIndex) { OldIndex = oldIndex; NewIndex = newIndex; }
			public int OldIndex { get; private set; }
			public int NewIndex { get; private set; }
		}

		public class BeforeSwitchPagesEventArgs : CancelEventArgs
		{
			public BeforeSwitchPagesEventArgs(int oldIndex, int newIndex) { OldIndex = oldIndex; NewIndex = newIndex; }
			public int OldIndex { get; private set; }
			/// <summary>The page to switch to; a handler may set it to skip pages.</summary>
			public int NewIndex { get; set; }
		}

		public event BeforeSwitchPagesEventHandler BeforeSwitchPages;
		public event AfterSwitchPagesEventHandler AfterSwitchPages;
		public event EventHandler Finish;
		public event CancelEventHandler Cancel;

		private readonly WizardPagesCollection pages;
		private readonly Panel buttonBar = new Panel();
		private readonly Button buttonBack = new Button();
		private readonly Button buttonNext = new Button();
		private readonly Button buttonCancel = new Button();
		private int selectedIndex = -1;
		private bool backEnabled = true;

		public Wizard()
		{
			pages = new WizardPagesCollection(this);

			buttonBack.Text = "< Back";
			buttonNext.Text = "Next >";
			buttonCancel.Text = "Cancel";
			buttonBack.Click += delegate { SwitchTo(selectedIndex - 1); };
			buttonNext.Click += delegate { NextOrFinish(); };
			buttonCancel.Click += delegate { OnCancel(new CancelEventArgs()); };

			buttonBar.Dock = DockStyle.Bottom;
			buttonBar.Height = 29;
			buttonBar.Controls.AddRange(new Control[] { buttonBack, buttonNext, buttonCancel });
			buttonBar.Resize += delegate { LayoutButtons(); };
			Controls.Add(buttonBar);
			LayoutButtons();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public WizardPagesCollection Pages { get { return pages; } }

		/// <summary>The image shown at the right of the page headers.</summary>
		public Image HeaderImage { get; set; }

		/// <summary>False disables Back on every page until set again.</summary>
		public bool BackEnabled
		{
			get { return backEnabled; }
			set { backEnabled = value; UpdateButtons(); }
		}

		public WizardPage SelectedPage { get { return selectedIndex >= 0 && selectedIndex < pages.Count ? pages[selectedIndex] : null; } }

		/// <summary>Shows the page at the index (-1 for none) without raising the switch events.</summary>
		public int SelectedIndex
		{
			get { return selectedIndex; }
			set
			{
				if (value < -1 || value >= pages.Count) { throw new ArgumentOutOfRangeException("value"); }
				selectedIndex = value;
				for (int i = 0; i < pages.Count; i++)
				{
					WizardPage page = pages[i];
					if (page.Parent != this) { Controls.Add(page); }
					page.Dock = DockStyle.Fill;
					page.Visible = i == selectedIndex;
					if (i == selectedIndex) { page.BringToFront(); }
				}
				UpdateButtons();
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (pages.Count > 0) { SelectedIndex = 0; }
		}

		protected virtual void OnCancel(CancelEventArgs e)
		{
			if (Cancel != null) { Cancel(this, e); }
			if (!e.Cancel && ParentForm != null && ParentForm.Modal && ParentForm.DialogResult == DialogResult.None)
			{
				ParentForm.DialogResult = DialogResult.Cancel;
			}
		}

		private bool IsFinishPage(int index)
		{
			return index >= 0 && index < pages.Count && (index == pages.Count - 1 || pages[index].Style == WizardPageStyle.Finish);
		}

		private void NextOrFinish()
		{
			if (IsFinishPage(selectedIndex))
			{
				if (Finish != null) { Finish(this, EventArgs.Empty); }
				if (ParentForm != null && ParentForm.Modal && ParentForm.DialogResult == DialogResult.None)
				{
					ParentForm.DialogResult = DialogResult.OK;
				}
				return;
			}
			SwitchTo(selectedIndex + 1);
		}

		/// <summary>Moves to the page at the index unless a BeforeSwitchPages handler cancels.</summary>
		private void SwitchTo(int newIndex)
		{
			if (newIndex < 0 || newIndex >= pages.Count) { return; }
			int oldIndex = selectedIndex;
			BeforeSwitchPagesEventArgs before = new BeforeSwitchPagesEventArgs(oldIndex, newIndex);
			if (BeforeSwitchPages != null) { BeforeSwitchPages(this, before); }
			if (before.Cancel) { return; }
			newIndex = before.NewIndex;
			if (newIndex < 0 || newIndex >= pages.Count) { return; }
			SelectedIndex = newIndex;
			if (AfterSwitchPages != null) { AfterSwitchPages(this, new AfterSwitchPagesEventArgs(oldIndex, newIndex)); }
		}

		internal void UpdateButtons()
		{
			buttonBack.Enabled = backEnabled && selectedIndex > 0;
			buttonNext.Text = IsFinishPage(selectedIndex) ? "Finish" : "Next >";
			buttonNext.Enabled = selectedIndex >= 0;
		}

		private void LayoutButtons()
		{
			int top = (buttonBar.Height - buttonNext.Height) / 2;
			buttonCancel.Location = new Point(buttonBar.Width - buttonCancel.Width - 8, top);
			buttonNext.Location = new Point(buttonCancel.Left - buttonNext.Width - 8, top);
			buttonBack.Location = new Point(buttonNext.Left - buttonBack.Width, top);
		}
	}
}
