/*
 * Shows a preview of a mark style as a filled, outlined rectangle inset 4 pixels inside the panel,
 * using a pen and brush built from the style. UpdateStyle rebuilds that shape from the current
 * style, and the Paint handler draws it. A click or double-click opens a style editor dialog. On
 * OK the edited style is adopted and redrawn, then applied to the source DataRow if the panel has
 * one. A static helper draws the same preview for any row into a caller's Graphics and rectangle,
 * without using a panel.
 */
using System.Data;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using DevExpress.XtraGrid.Columns;


namespace GaldeVik
{
	public class JTStyleView : DevExpress.XtraEditors.PanelControl
	{


		private FSMarkStyle PreviewStyle;
		private HiliteAreal _hilite;
		private DataRow fromrow;


		/// <summary>
		/// This constructor subscribes only to Paint, so clicks never open the editor, and nothing
		/// is drawn until LoadStyle or UpdateStyle sets a style.
		/// </summary>
		public JTStyleView()
		{
			this.Paint += new PaintEventHandler(JTStyleView_Paint);
		}


		/// <summary>
		/// Size is set before UpdateStyle(dr) because the preview corners are taken from
		/// ClientRectangle at the moment UpdateStyle runs.
		/// </summary>
		public JTStyleView(DataRow dr, Size st_size)
		{
			this.Size = st_size;
			this.Click += new EventHandler(JTStyleView_Click);
			this.DoubleClick += new EventHandler(JTStyleView_DoubleClick);
			this.Paint += new PaintEventHandler(JTStyleView_Paint);
			UpdateStyle(dr);
		}


		private  void EditStyle()
		{
			var fmstyleeditor = new ISYStyleEditor();
			fmstyleeditor.LoadStyle((PreviewStyle == null ? FSMarkStyle.DefaultStyle : PreviewStyle));
			if (fmstyleeditor.ShowDialog() == DialogResult.OK) {
				PreviewStyle = fmstyleeditor.EditStyle;
				UpdateStyle();
								// fromrow is null when the panel was built without a row or given
								// a null row, so only a row-backed preview writes the edit back.
								if ((fromrow != null)) {
					PreviewStyle.UpdateDataRow(ref fromrow);
				}

			}
		}


		private  void JTStyleView_DoubleClick(object sender, EventArgs e)
		{
			EditStyle();
		}


		private  void JTStyleView_Click(object sender, EventArgs e)
		{
			EditStyle();
		}


		public void UpdateStyle(DataRow dr)
		{
			if (dr != null) {
				fromrow = dr;
				PreviewStyle = new FSMarkStyle(dr);
			} else {
				fromrow = null;
				PreviewStyle = FSMarkStyle.DefaultStyle;
			}
			UpdateStyle();
		}


		/// <summary>
		/// The corners follow ClientRectangle at call time, so a later resize keeps the old shape
		/// until this runs again; a 100x40 client area gives corners (4,4), (96,4), (96,36) and
		/// (4,36).
		/// </summary>
		public void UpdateStyle()
		{
			if (PreviewStyle != null) {
				var pen = MarkStyleHelper.CreatePen(PreviewStyle);
				var brush = MarkStyleHelper.CreateBrush(PreviewStyle);
				Point[] points = new Point[] {
					new Point(this.ClientRectangle.Left + 4, this.ClientRectangle.Top + 4),
					new Point(this.ClientRectangle.Right - 4, this.ClientRectangle.Top + 4),
					new Point(this.ClientRectangle.Right - 4, this.ClientRectangle.Bottom - 4),
					new Point(this.ClientRectangle.Left + 4, this.ClientRectangle.Bottom - 4)
				};
				_hilite = new HiliteAreal("hilite", points, pen, brush);
			}
			// Refresh runs even without a style, forcing an immediate repaint.
			this.Refresh();
		}


		public void LoadStyle(FSMarkStyle isystyle)
		{
			PreviewStyle = isystyle;
			UpdateStyle();
		}


		private  void JTStyleView_Paint(object sender, PaintEventArgs e)
		{
			Graphics dc = e.Graphics;
			if (_hilite != null) {
				_hilite.Render(dc);
			}
		}


		/// <summary>
		/// Uses no instance state, and a null row draws the default style.
		/// </summary>
		public static  void FetchGraphics(ref System.Drawing.Graphics dc, DataRow dr, Rectangle rect)
		{
			FSMarkStyle style;
			if ((dr != null)) {
				style = new FSMarkStyle(dr);
			} else {
				style = FSMarkStyle.DefaultStyle;
			}
			if ((style != null)) {
				var pen = MarkStyleHelper.CreatePen(style);
				var brush = MarkStyleHelper.CreateBrush(style);
				Point[] points = new Point[] {
					new Point(rect.Left + 4, rect.Top + 4),
					new Point(rect.Right - 4, rect.Top + 4),
					new Point(rect.Right - 4, rect.Bottom - 4),
					new Point(rect.Left + 4, rect.Bottom - 4)
				};
				HiliteAreal hilite = new HiliteAreal("hilite", points, pen, brush);
				hilite.Render(dc);
			}
		}

	}

}
