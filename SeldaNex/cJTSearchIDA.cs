/*
 * Lets the user search documents through cIDAData by document id, title text or document text,
 * shows the hits in a list grid, and turns the selected hits into nodes. The radio group decides
 * which of the three search strings gets the typed text, and the search button fills the grid from
 * PerformSearch. Choosing rows in the grid, or pressing Return, runs SaveArraylist to build
 * al_nodes. It then either raises jtdialogok or sets DialogResult to OK. ChosenNodes and
 * SelectedNodes both return that same list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JTDBConn;
using JTLib;
using JTWin32;
using WELDEBEX;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex
{
	public class cJTSearchIDA:cJTRibbonFormWindow
	{
		protected cDBConn activeconn;
		private cIDAData idaconn;
		private cJTListGrid lov_grid;
		private cJTPanelControl pan_fieldpanel;
		private cJTPanelControl jtfields;
        /// <summary>
        /// Null until SaveArraylist first runs, then replaced by a new list on each selection.
        /// </summary>
        private ArrayList al_nodes;
		private cJTTextEdit txb_docid;
		private cJTTextEdit txb_doctitletext;
		private cJTTextEdit txb_doctext;
		private cJTTextEdit txb_searchtext;
		private cJTButton btn_search;
		private DevExpress.XtraEditors.RadioGroup rgr;

		public event EventHandler jtdialogok;

		public ArrayList ChosenNodes
		{
			get
			{
				return al_nodes;
			}
		}

        public ArrayList SelectedNodes
        {
            get
            {
                return al_nodes;
            }
        }
        
        public cJTSearchIDA(cDBConn conn)
		{
			this.Text = cStartData.JTFormTitle;
			this.InitializeRibbonForm("IDASEARCH");

			this.activeconn = conn;
			InitializeComponent();

			lov_grid = new cJTListGrid(conn);
			lov_grid.Dock = DockStyle.Fill;

			lov_grid.SelectObjectList = true;
			lov_grid.jtlistgridselected += new EventHandler(lov_grid_jtlistgridselected);
			this.jtdialogenter += new EventHandler(cJTObjectLOV_jtdialogenter);
			this.jtribbonclicked += new EventHandler(cJTObjectLOV_jtribbonclicked);
			this.Controls.Add(lov_grid);

            // Skjemafelter
            jtfields = new cJTPanelControl();
            pan_fieldpanel = new cJTPanelControl();
            pan_fieldpanel.Dock = DockStyle.Fill;
            jtfields.Controls.Add(pan_fieldpanel);

            jtfields.Height = 160;

            rgr = new DevExpress.XtraEditors.RadioGroup();
            rgr.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("ID", "Dokument ID er lik"));
            rgr.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("Title", "Dokumenttittel inneholder teksten"));
            rgr.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("Dok", "Dokument inneholder teksten"));
            rgr.Location = new System.Drawing.Point(30, 10);
            rgr.Size = new System.Drawing.Size(250, 90);

            rgr.EditValue = "ID";
            rgr.EditValueChanged += new EventHandler(rgr_EditValueChanged);
            pan_fieldpanel.Controls.Add(rgr);

            txb_searchtext = new cJTTextEdit();
            txb_searchtext.Location = new System.Drawing.Point(300, 45);
            txb_searchtext.Width = 200;
            pan_fieldpanel.Controls.Add(txb_searchtext);


			btn_search = new cJTButton();
			btn_search.Text = cJTApplicationText.GetUserMessage("SearchButton");
			btn_search.Location = new System.Drawing.Point(520, 45);
			btn_search.Size = new System.Drawing.Size(100, 30);
			btn_search.Click += new EventHandler(cJTSearchIDA_Click);
			pan_fieldpanel.Controls.Add(btn_search);
			
            jtfields.Dock = DockStyle.Top;
			this.Controls.Add(jtfields);
			
            this.AddRibbon();

			// idaconn is created only at the end of the constructor. Both the search and
			// SaveArraylist use it.
			idaconn = new cIDAData(activeconn, true);
        }

        /// <summary>
        /// Moves the search box and button to the row of the chosen radio item: ID to top 15, Title
        /// to 45, Dok to 75. Any other value leaves them where they are.
        /// </summary>
        private void rgr_EditValueChanged(object sender, EventArgs e)
        {
            if (rgr.EditValue != null)
            {
                if (rgr.EditValue.ToString() == "ID")
                {
                    txb_searchtext.Top = 15;
                    btn_search.Top = 15;
                }
                else if (rgr.EditValue.ToString() == "Title")
                {
                    txb_searchtext.Top = 45;
                    btn_search.Top = 45;
                }
                else if (rgr.EditValue.ToString() == "Dok")
                {
                    txb_searchtext.Top = 75;
                    btn_search.Top = 75;
                }
            }
        }

		private void cJTSearchIDA_Click(object sender, EventArgs e)
		{
			JTWaitForm jtwaitform;
			jtwaitform = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));
			string s_retval = "OK";
			try
			{
				jtwaitform.Show();
				jtwaitform.Refresh();

                string s_docID = "";
                string s_titleText = "";
                string s_docText = "";
                // Nothing is searched when no radio item is chosen or the box is empty. Only the
                // string for the chosen item gets the text and the others stay empty, so Title
                // with pipe calls PerformSearch("", "pipe", "").
                if (rgr.EditValue != null && txb_searchtext.EditValue != null)
                {
                    if (rgr.EditValue.ToString() == "ID")
                        s_docID = txb_searchtext.EditValue.ToString();
                    else if (rgr.EditValue.ToString() == "Title")
                        s_titleText = txb_searchtext.EditValue.ToString();
                    else if (rgr.EditValue.ToString() == "Dok")
                        s_docText = txb_searchtext.EditValue.ToString();
      
                    // The grid is cleared before the search, so if PerformSearch throws it stays
                    // empty while the message is shown.
                    lov_grid.DataSource = null;

                    List<WELDEBEX.cJTIDADocument> al_res = idaconn.PerformSearch(s_docID, s_titleText, s_docText);

                    lov_grid.DataSource = al_res;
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
            finally
            {
                // The wait form is closed in every case, also after an error.
                jtwaitform.Close();
            }
        }
  
		private void cJTObjectLOV_jtribbonclicked(object sender, EventArgs e)
		{
			if (lov_grid != null)
			{
				// With a parameter, the item name is EventType joined to it by an underscore, so
				// type A with parameter 2 gives A_2. Otherwise the type alone is passed.
				if (((cJTEventArgs)e).EventParameter != null && ((cJTEventArgs)e).EventParameter.Length > 0)
				{
					lov_grid.ViewJTItem(((cJTEventArgs)e).EventType + "_" + ((cJTEventArgs)e).EventParameter);
				}
				else
				{
					lov_grid.ViewJTItem(((cJTEventArgs)e).EventType);
				}
			}
		}

		private void cJTObjectLOV_jtdialogenter(object sender, EventArgs e)
		{
			// Only the Return event acts. The selection is saved before jtdialogok is raised, so a
			// handler can already read ChosenNodes.
			if (((cJTEventArgs)e).EventType == "Return")
			{
                SaveArraylist();

                if (jtdialogok != null)
				{
					jtdialogok(sender, e);
				}
				else
				{
					this.DialogResult = DialogResult.OK;
				}
			}
		}

		private void lov_grid_jtlistgridselected(object sender, EventArgs e)
		{
            // Same order as for Return: nodes are saved first, and DialogResult is set only when
            // nothing handles jtdialogok.
            SaveArraylist();

			if (jtdialogok != null)
			{
				jtdialogok(sender, e);
			}
			else
			{
				this.DialogResult = DialogResult.OK;
			}
		}

		private void SaveArraylist()
		{
            al_nodes = new ArrayList();
   
			DevExpress.XtraGrid.Views.Base.ColumnView gridView1 = (DevExpress.XtraGrid.Views.Base.ColumnView)lov_grid.MainView;
			// Only selected rows are taken. Each row object is passed to CreateOneJTDocObject, and
			// the string it returns becomes the node code, with object category D. With no
			// selection the list is empty, not null.
			int[] selectedRowHandles = gridView1.GetSelectedRows();
			for (int i = 0; i < selectedRowHandles.Length; i++)
			{
                WELDEBEX.cJTIDADocument sd = (WELDEBEX.cJTIDADocument)gridView1.GetRow(selectedRowHandles[i]);
                string s_retval = idaconn.CreateOneJTDocObject(sd);

                cNodeType cnt = new cNodeType();
                cnt.ObjectCategory = "D";
                cnt.NodeCode = s_retval;
                al_nodes.Add(cnt);
			}
        }

		/// <summary>
		/// Depth-first search for the first control whose name matches, ignoring case through
		/// ToUpper. Each child is compared and then searched inside. The loop ends at the first hit
		/// or after the last child. A control with no children gives null, because i becomes 1 and
		/// 1 &gt;= 0 stops the loop.
		/// </summary>
		private System.Windows.Forms.Control GetControlReturn(System.Windows.Forms.Control ctl, string s_ctlname)
		{
			int i = 0;
			bool found = false;
			System.Windows.Forms.Control returnctl = null;
			while (!found)
			{
				if (i < ctl.Controls.Count)
				{
					if (ctl.Controls[i].Name.ToUpper() == s_ctlname.ToUpper())
					{
						returnctl = ctl.Controls[i];
					}
					else
					{
						returnctl = GetControlReturn(ctl.Controls[i], s_ctlname);
					}
				}
				i++;
				if (returnctl != null || i >= ctl.Controls.Count)
				{
					found = true;
				}
			}
			return returnctl;
		}

		/// <summary>
		/// Only pan_fieldpanel and its children are searched, so the grid and ribbon are never
		/// reached.
		/// </summary>
		public System.Windows.Forms.Control GetControl(string s_ctlname)
		{
			return this.GetControlReturn(this.pan_fieldpanel, s_ctlname);
		}

		private string s_objcat = "U";

		private System.ComponentModel.IContainer components = null;
    
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// cJTObjectLOV
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1263, 708);
			this.Name = "cJTObjectLOV";
			this.ResumeLayout(false);

		}

    }
}
