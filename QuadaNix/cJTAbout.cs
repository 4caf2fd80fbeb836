/*
 * Builds a fixed-size About dialog entirely in code: four text lines stacked as labels, the first
 * in bold, and an OK button that the Enter key also triggers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using FDVLib;

namespace QuadaNix
{
	/// <summary>
	/// About box: the application (by its type), the version of the program, the customer, the
	/// user and the database.
	/// </summary>
	public class cJTAbout : XtraForm
	{
		public cJTAbout(string s_apptype)
		{
			this.Text = cJTApplicationText.GetMenuText("MAbout");
			this.StartPosition = FormStartPosition.CenterParent;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Size = new Size(420, 230);

			string[] a_lines = {
				cStartData.JTAppMainName + " (" + s_apptype + ")",
				"Versjon " + Application.ProductVersion,
				cStartData.CustomerName + " (" + cStartData.CustomerID + ")",
				cStartData.JTUser + " @ " + cStartData.JTDBName };
			for (int i = 0; i < a_lines.Length; i++)
			{
				LabelControl lab = new LabelControl();
				lab.Text = a_lines[i];
				// Each line sits 25 px below the previous one, so the rows start at y 20, 45, 70
				// and 95.
				lab.Location = new Point(20, 20 + i * 25);
				if (i == 0) lab.Font = new Font(lab.Font, FontStyle.Bold);
				this.Controls.Add(lab);
			}

			SimpleButton btn_ok = new SimpleButton();
			btn_ok.Text = "OK";
			// When the form is shown with ShowDialog, this DialogResult closes it on click, so the
			// button needs no Click handler.
			btn_ok.DialogResult = DialogResult.OK;
			btn_ok.Location = new Point(310, 150);
			this.Controls.Add(btn_ok);
			this.AcceptButton = btn_ok;
		}
	}
}
