/*
 * Shows a dialog that lists the workflow types of one category as links and records which one the
 * user clicks. The constructor fills the form with a panel and adds a logo read from the database
 * when one exists. It then adds a heading and calls HentSkjemaNavn, which adds one link per type
 * row. Clicking a link stores its code in s_skjcat, which SkjemaChosen returns, and sets
 * DialogResult to OK.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using JTDBConn;
using JTLib;
using JTUserMessage;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
	public class cJTGetWorkFlowType : cJTRibbonFormWindow
	{
		/// <summary>
		/// Stays null until a link is clicked, so SkjemaChosen returns null when the dialog closes
		/// without a choice.
		/// </summary>
		private string s_skjcat = null;
		private string s_skjtypes = "";
		private cDBConn activeconn;

		private cJTPanelControl pan_names;

		public string SkjemaChosen
		{
			get
			{
				return s_skjcat;
			}
		}

		public string HentSkjemaNavn(string s_cat)
		{
			string s_retval = "OK";
			string s_t = "";
			try
			{
				// Hent skjemanavn

				DataSet ds_skjemanavn = new DataSet();
				// The description column name is built from LangSuffix, so the same name must be
				// used when reading each row below. Order by 2 sorts by that description. Single
				// quotes in the category are doubled to keep it inside the literal.
				s_retval = activeconn.GetDataSet(ref ds_skjemanavn, "t273workflow_types", "select kode, beskrivelse_" + JTLib.cStartData.LangSuffix + " from t273workflow_types where kategori = '" + ("" + s_cat).Replace("'", "''") + "' order by 2");

				if (s_retval != "OK")
				{
					throw new cDBException(s_retval);
				}

				// Links start at y 150, below the heading at 90, and each next link is 30 px
				// lower, so the third sits at 210.
				int j = 150;
				cJTLinkLabel lnk_name;
				foreach (DataRow dr in ds_skjemanavn.Tables["t273workflow_types"].Rows)
				{
					lnk_name = new cJTLinkLabel();
					lnk_name.Text = dr["beskrivelse_" + JTLib.cStartData.LangSuffix].ToString();
					lnk_name.Location = new System.Drawing.Point(30, j);
					lnk_name.Width = 300;
					lnk_name.TabStop = false;
					lnk_name.Tag = dr["kode"];
					lnk_name.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(lnk_OpenLink);
					pan_names.Controls.Add(lnk_name);
					j = j + 30;
				}
			}
			catch (cDBException exp)
			{
				cUserMessage.ShowMessage(exp.JTMessage);
			}
			catch (Exception exp)
			{
				cUserMessage.ShowMessage(exp.Message);
			}
			return s_t;
		}

		private void lnk_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
		{
			// Tag holds the row's kode column. Setting DialogResult closes the form when it is
			// shown modally.
			s_skjcat = ((cJTLinkLabel)sender).Tag.ToString();
			e.Handled = true;
			this.DialogResult = DialogResult.OK;
		}



		public cJTGetWorkFlowType(cDBConn conn, string s_cat)
		{
			this.activeconn = conn;

			this.InitializeRibbonForm("LOVSTD");

			pan_names = new cJTPanelControl();
			pan_names.Dock = DockStyle.Fill;
			this.Controls.Add(pan_names);

			string s_retval = "OK";

			try
			{
				// Hent og vis firmalogo
				System.IO.MemoryStream ms_logo = null;
				s_retval = cActiveConn.ActiveConn.ReadBlob("select firmalogo from jt_kunde where dbms_lob.getlength(firmalogo) > 0 and pos = '1'", ref ms_logo);

				if (s_retval != "OK")
				{
					throw new cDBException(s_retval);
				}

				if (ms_logo != null)
				{
					System.Drawing.Image img_logo = null;

					DevExpress.XtraEditors.PictureEdit peFile = new DevExpress.XtraEditors.PictureEdit();
					// The image is copied into a new Bitmap so the stream can be closed, since a
					// Bitmap made from a stream needs that stream open while it lives.
					using (System.Drawing.Bitmap bmp_stream = new System.Drawing.Bitmap(ms_logo))
					{
						img_logo = new System.Drawing.Bitmap(bmp_stream);
					}
					ms_logo.Close();

					peFile.Image = img_logo;
					peFile.Location = new System.Drawing.Point(10, 20);
					peFile.Height = 50;
					// Height is fixed at 50 and width keeps the aspect ratio, so a 200 by 100 logo
					// gets width 100.
					peFile.Width = ((int)(50.0 * ((double)img_logo.Width / (double)img_logo.Height)));
					peFile.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;

					pan_names.Controls.Add(peFile);
				}
			}
			catch (Exception)
			{
			}

			cJTLabel lbl_vedlegg = new cJTLabel();
			lbl_vedlegg.Location = new System.Drawing.Point(10, 90);
			lbl_vedlegg.Width = 330;
			lbl_vedlegg.Font = cJTFonts.JTBoldFont(12);
            lbl_vedlegg.Text = cJTApplicationText.GetUserMessage("ChooseWorkflow");
			pan_names.Controls.Add(lbl_vedlegg);

			string stest = HentSkjemaNavn(s_cat);

			this.Size = new System.Drawing.Size(380, 400);
			this.StartPosition = FormStartPosition.CenterParent;
			this.AddRibbon();
		}
	}



}
