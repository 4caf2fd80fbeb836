/*
 * Builds a translator's worklist of field labels. A click on the generate button checks the
 * language code typed in the top panel and queries the label table for category, field name,
 * Norwegian text and the chosen language's text. When the check box is set, only rows lacking that
 * text are kept. The result is bound to the grid and written as a text file in the temp folder.
 * dt_fields keeps the last result between clicks.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;

using FDVLib;
using FDVUserMessage;

namespace QuadaNix.TestOgDebug
{
	/// <summary>
	/// Field list for translators: the field labels (objektledetekster) of every category with
	/// the Norwegian text and the text in the chosen language, only the ones still untranslated
	/// when asked, written to a tab-separated file in the temp folder.
	/// </summary>
	public class GenFieldLists : XtraForm
	{
		private TextEdit txb_lang;
		private CheckEdit chb_missing;
		private GridControl grd_fields;
		private DataTable dt_fields;

		public GenFieldLists()
		{
			this.Text = "Generer feltliste for oversettelser";
			this.Size = new System.Drawing.Size(800, 600);
			this.StartPosition = FormStartPosition.CenterParent;

			PanelControl pan_top = new PanelControl();
			pan_top.Dock = DockStyle.Top;
			pan_top.Height = 40;
			LabelControl lab = new LabelControl();
			lab.Text = "Språk (en, se, de, es, fr):";
			lab.Location = new System.Drawing.Point(10, 12);
			pan_top.Controls.Add(lab);
			txb_lang = new TextEdit();
			txb_lang.Location = new System.Drawing.Point(170, 9);
			txb_lang.Width = 50;
			txb_lang.EditValue = "en";
			pan_top.Controls.Add(txb_lang);
			chb_missing = new CheckEdit();
			chb_missing.Text = "Bare uten oversettelse";
			chb_missing.Checked = true;
			chb_missing.Location = new System.Drawing.Point(240, 10);
			chb_missing.Width = 180;
			pan_top.Controls.Add(chb_missing);
			SimpleButton btn_gen = new SimpleButton();
			btn_gen.Text = "Generer";
			btn_gen.Location = new System.Drawing.Point(440, 8);
			btn_gen.Click += new EventHandler(btn_gen_Click);
			pan_top.Controls.Add(btn_gen);

			grd_fields = new GridControl();
			grd_fields.Dock = DockStyle.Fill;
			// The grid is added before the panel because WinForms docks the last-added control
			// first: the panel takes the top strip and the grid fills what is left below it.
			this.Controls.Add(grd_fields);
			this.Controls.Add(pan_top);
		}

		private void btn_gen_Click(object sender, EventArgs e)
		{
			// Convert.ToString turns a null EditValue into an empty string, which then fails the
			// language check below, and trimming and lowering let " EN " match "en".
			string s_lang = Convert.ToString(txb_lang.EditValue).Trim().ToLower();
			// Only the language suffixes the label table has are taken.
			if (Array.IndexOf(new string[] { "en", "se", "de", "es", "fr" }, s_lang) < 0)
			{
				cUserMessage.ShowMessage("Ukjent språk: " + s_lang);
				return;
			}
			// The checked language code becomes part of a column name, and the table name gets the
			// configuration suffix from cStartData.
			string s_sql = "select kategori, feltnavn, ledetekst_no, ledetekst_" + s_lang + " from objektledetekster" + cStartData.KonfTableSuffix;
			if (chb_missing.Checked)
				s_sql += " where ledetekst_" + s_lang + " is null";
			// The order clause goes after the optional where clause, so both query forms sort by
			// kategori and then feltnavn.
			dt_fields = HelpClasses.GetDataTable(s_sql + " order by kategori, feltnavn");
			grd_fields.DataSource = dt_fields;

			// One file per language, named like feltliste_en.txt; the StreamWriter overwrites a
			// file left by an earlier run for the same language.
			string s_file = Path.Combine(cStartData.JTTempPath, "feltliste_" + s_lang + ".txt");
			using (StreamWriter sw = new StreamWriter(s_file))
			{
				foreach (DataRow dr in dt_fields.Rows)
				{
					// Each row becomes one line with the columns in select order and no header
					// line; a DBNull value, such as a missing translation, prints as an empty
					// field between tabs.
					sw.WriteLine(string.Join("\t", Array.ConvertAll(dr.ItemArray, o => o.ToString())));
				}
			}
			// The full path of the written file is what the user is shown.
			cUserMessage.ShowMessage(s_file);
		}
	}
}
