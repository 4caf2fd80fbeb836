/*
 * Lists the wizards defined in the user query as clickable labels in a home panel. The constructor
 * builds the header and panel and walks the query's PanQuery list, skipping entries whose module
 * check fails. Each remaining entry gets a label from AddOneTask, whose text is looked up in
 * arbeidsprosesser. Clicking a label raises homeitemclick with cJTEventArgs that name the wizard
 * and carry a node built from the entry, with SenderName set to "WizardPanel".
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.Data;

using FDVSQL;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix
{
	public class cJTMyWizardsPanel : cJTHomeItem
	{
		public event EventHandler homeitemclick;


		public override string Name
		{
			get { return "Wizards"; }
		}

		public cJTMyWizardsPanel(DatabaseHandler conn, cUserQuery qry, string s_type)
		{
			activeconn = conn;
			s_paneltype = s_type;
			usr_qry = qry;

			GetWizardStart();
		}


		private void AddOneTask(int i_ypos, string s_tasktext, cObject.PanQuery btn_def)
		{
			cJTLabel newtaskitem = new cJTLabel();
			newtaskitem.ImageAlignToText = ImageAlignToText.LeftCenter;
			newtaskitem.AutoSizeMode = LabelAutoSizeMode.Horizontal;
			cJTImageList imagelist = new cJTImageList();
			newtaskitem.Appearance.ImageList = imagelist.JTImageList;
            newtaskitem.Appearance.ImageIndex = imagelist.AddImage("WizardSmall");
			newtaskitem.AutoSize = true;
			newtaskitem.Top = i_ypos;
			newtaskitem.Left = 20;

			string s_newtext = s_tasktext;
			string ret = "OK";
			try 
			{
				// The description column is chosen by the language suffix. The entry's fieldname
				// and tablename are matched against kode and kategori with their quotes doubled.
				// s_newtext enters holding the default text.
				ret = activeconn.GetText("select beskrivelse_" + cStartData.LangSuffix + " from arbeidsprosesser where kode = '" + (btn_def.fieldname ?? "").Replace("'", "''") +
                    "' and kategori = '" + (btn_def.tablename ?? "").Replace("'", "''") + "'", ref s_newtext);
				if (ret != "OK") 
				{
					throw new CommonLibraries.DatabaseManager.DatabaseException(ret);
				}
			}
			catch 
			{
				s_newtext = s_tasktext;
			}
			if (s_newtext == "NOTVALID") 
			{
				s_newtext = s_tasktext;
			}
			
			newtaskitem.Text = s_newtext;
			// The PanQuery in Tag is what the click handler reads back.
			newtaskitem.Tag = btn_def;

            newtaskitem.MouseEnter += new EventHandler(lla_lab_MouseEnter);
            newtaskitem.MouseLeave += new EventHandler(lla_lab_MouseLeave);
            newtaskitem.Click += new EventHandler(lla_lab_Click);
					
			this.homeitempanel.Controls.Add(newtaskitem);
		}

		private void GetWizardStart()
		{
			try 
			{
				int i_ypos = 10;

				this.homeitemheader = new cJTLabel();
				this.homeitemheader.AutoSizeMode = LabelAutoSizeMode.None;
				this.homeitemheader.Height = 40;
				this.homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
				this.homeitemheader.Text = " " + this.usr_qry.QueryName;

				this.homeitempanel = new cJTPanelControl();

				// Labels start at 10 and sit 25 pixels apart, and skipped entries take no space.
				// With three entries and the second module missing, the labels sit at 10 and 35.
				if (this.usr_qry.QryList != null && this.usr_qry.QryList.Count > 0) 
				{	//have wizards to show
					for (int i = 0; i < this.usr_qry.QryList.Count; i++) 
					{
						cObject.PanQuery btn_def = (cObject.PanQuery)this.usr_qry.QryList[i];
							
						bool b_noshow = false;

						// A null or empty smodule means the entry is shown without a module check.
						if (btn_def.smodule != null && btn_def.smodule.Length > 0)
						{	// check module
							if (!cStartData.CheckModule(btn_def.smodule))
							{	// module not available
								b_noshow =  true;
							}
						}
							
						if (!b_noshow)
						{	// show wizard
							this.AddOneTask(i_ypos, btn_def.fieldvalue, btn_def);
							i_ypos = i_ypos + 25;
						}
					}
				}
			}
			catch (Exception e) 
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}

        private void lla_lab_MouseLeave(object sender, EventArgs e)
        {

            ((cJTLabel)sender).Font = cJTFonts.JTFont;

        }

        private void lla_lab_MouseEnter(object sender, EventArgs e)
        {

            ((cJTLabel)sender).Font = cJTFonts.JTUnderlineFont();

        }


		private void lla_lab_Click(object sender, EventArgs e)
		{
			// A click does nothing unless a handler is attached.
			if (this.homeitemclick != null) 
			{
                cObject.PanQuery btn_def = (cObject.PanQuery)((cJTLabel)sender).Tag;
				string s_wizard = btn_def.fieldname;
				cNodeType nodetype = new cNodeType();
				nodetype.NodeType = btn_def.tablename;
				// tablename becomes the node type, and fieldname becomes both the node code and
				// the event name.
				nodetype.NodeCode = btn_def.fieldname;

				cJTEventArgs clickedargs = new cJTEventArgs(s_wizard, nodetype);
				clickedargs.SenderName = "WizardPanel";

				homeitemclick(sender, clickedargs);
			}
		}

	}
}
