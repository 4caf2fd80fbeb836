using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanmeVia.Controls
{
	/// <summary>
	/// A page of a Wizard: a panel whose header shows its Title and Description (and the wizard's
	/// HeaderImage); Welcome and Finish pages show the title without the header band. The page's
	/// own controls sit where the designer put them.
	/// </summary>
	public class WizardPage : Panel
	{
		private string title = "";
		private string description = "";
		private WizardPageStyle style = WizardPageStyle.Standard;

		public WizardPage()
		{
			BackColor = SystemColors.Window;
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
		}

		[DefaultValue("")]
		public string Title
		{
			get { return title; }
			set { title = value ?? ""; Invalidate(); }
		}

		[DefaultValue("")]
		public string Description
		{
			get { return description; }
			set { description = value ?? ""; Invalidate(); }
		}

		[DefaultValue(WizardPageStyle.Standard)]
		public WizardPageStyle Style
		{
			get { return style; }
			set { style = value; Invalidate(); if (Parent is Wizard) { ((Wizard)Parent).UpdateButtons(); } }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (style == WizardPageStyle.Custom) { return; }
			using (Font titleFont = new Font(Font, FontStyle.Bold))
			{
				if (style == WizardPageStyle.Standard)
				{
					Image image = Parent is Wizard ? ((Wizard)Parent).HeaderImage : null;
					int imageWidth = image != null ? image.Width + 8 : 0;
					if (image != null) { e.Graphics.DrawImage(image, Width - image.Width - 4, 4, image.Width, image.Height); }
					e.Graphics.DrawString(title, titleFont, SystemBrushes.WindowText, new RectangleF(8, 6, Width - 16 - imageWidth, 18));
					e.Graphics.DrawString(description, Font, SystemBrushes.WindowText, new RectangleF(20, 26, Width - 28 - imageWidth, 32));
					e.Graphics.DrawLine(SystemPens.ControlDark, 0, 62, Width, 62);
				}
				else
				{
					e.Graphics.DrawString(title, titleFont, SystemBrushes.WindowText, new RectangleF(8, 8, Width - 16, 40));
				}
			}
		}
	}
}
