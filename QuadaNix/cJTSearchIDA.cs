/*
 * Searches documents and returns the rows the user picks as nodes. A radio group chooses whether
 * the entered text is matched as a document ID, against titles or against document text. The
 * search button passes the text to cIDAData.PerformSearch and binds the result list to the grid.
 * When the user confirms, by selecting in the grid or by a "Return" dialog-enter event,
 * SaveArraylist turns each selected row into a category "D" node in al_nodes. Then either the
 * jtdialogok subscribers are raised or the form's DialogResult is set to OK, and callers read the
 * result through ChosenNodes or SelectedNodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using FDVLib;
using FDVSQL;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using SeldaNex;


namespace QuadaNix
{
    public class cJTSearchIDA : cJTRibbonFormWindow
    {
        protected DatabaseHandler activeconn;
        private cIDAData idaconn;
        private cJTListGrid lov_grid;
        private cJTPanelControl pan_fieldpanel;
        private cJTPanelControl jtfields;
        /// <summary>
        /// Holds the last confirmed selection; it stays null until SaveArraylist first runs, so
        /// ChosenNodes and SelectedNodes return null before any confirmation.
        /// </summary>
        private ArrayList al_nodes;
        private cJTTextEdit txb_docid;
        private cJTTextEdit txb_doctitletext;
        private cJTTextEdit txb_doctext;
        private DevExpress.XtraEditors.RadioGroup rgr;
        private cJTTextEdit txb_searchtext;
        private cJTButton btn_search;
        /// <summary>
        /// When set, confirmation events are forwarded here instead of closing the form with
        /// DialogResult OK.
        /// </summary>
        public event EventHandler jtdialogok = null;

        private IContainer components;

        /// <summary>
        /// ChosenNodes and SelectedNodes return the same list instance, so a change through one
        /// shows in the other.
        /// </summary>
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

        /// <summary>
        /// Depth-first search below ctl for a child whose name matches case-insensitively. Each
        /// child is tested, then its own subtree is searched, before the next sibling is tried, so
        /// the first match in that order wins. ctl itself is never compared. With no children, i
        /// becomes 1, the loop stops and null is returned.
        /// </summary>
        private Control GetControlReturn(Control ctl, string s_ctlname) {
            int i = 0;
            bool b_stop = false;
            Control c = null;

            while (!b_stop)
            {
                if (i < ctl.Controls.Count)
                {
                    if(ctl.Controls[i].Name.ToUpper() == s_ctlname.ToUpper())
                    {
                        c = ctl.Controls[i]; ;
                    }
                    else
                    {
                        c = GetControlReturn(ctl.Controls[i], s_ctlname);
                    }
                }

                i = i + 1;
                // Stops as soon as a match is found in this child or its subtree, or when all
                // children have been visited.
                if (c != null || i >= ctl.Controls.Count)
                {
                        b_stop = true;
                }
            }

            return c;

        }
        public Control GetControl(string s_ctlname)
        {
            // Only controls on the field panel are searched (radio group, search text box and
            // button), not the result grid.
            return GetControlReturn(pan_fieldpanel, s_ctlname);
        }

        private void SaveArraylist() {

            // A fresh list replaces any earlier selection, so only the rows selected now are
            // returned. With no rows selected the list is empty, not null.
            al_nodes = new ArrayList();

            DevExpress.XtraGrid.Views.Base.ColumnView view = (DevExpress.XtraGrid.Views.Base.ColumnView)lov_grid.MainView;
            
            int[] selectedRowHandles = view.GetSelectedRows();
            for (int i = 0; i < selectedRowHandles.Length; i++)
            {
                // The grid is bound to a List<cJTIDADocument> by the search, so each selected row
                // handle yields one of those documents.
                cJTIDADocument jtidact = (cJTIDADocument)view.GetRow(selectedRowHandles[i]);

                // The returned string becomes the node code of a document node ("D"). One node is
                // added per selected row, in row-handle order.
                string s_nodeid = idaconn.CreateOneJTDocObject(jtidact);
                cNodeType jtnode = new cNodeType();
                jtnode.ObjectCategory = "D";
                jtnode.NodeCode = s_nodeid;
                al_nodes.Add(jtnode);
            }
        }

        private string s_objcat = "U";

        private void cJTSearchIDA_Click(object sender, EventArgs e)
        {
            JTWaitForm waitform = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));

            try
            {
                waitform.Show();
                // Refresh paints the wait form before the search runs on the same thread.
                waitform.Refresh();

                string s_docid = "";
                string s_doctitle = "";
                string s_doctext = "";

                // Nothing is searched, and the grid is left unchanged, unless both a mode and some
                // text are present. Only the string for the chosen mode is filled, so for mode
                // "Title" and text "pump" the call becomes PerformSearch("", "pump", "").
                if (rgr.EditValue != null && txb_searchtext.EditValue != null)
                {
                    if (rgr.EditValue.ToString() == "ID") {

                        s_docid = txb_searchtext.EditValue.ToString();

                    }
                    else if (rgr.EditValue.ToString() == "Title")
                    {

                        s_doctitle = txb_searchtext.EditValue.ToString();


                    }
                    else if (rgr.EditValue.ToString() == "Dok")
                    {

                        s_doctext = txb_searchtext.EditValue.ToString();

                    }

                    // Cleared first, so if the search throws, the grid is left empty rather than
                    // showing the previous results.
                    lov_grid.DataSource = null;
                    List<cJTIDADocument> lO = idaconn.PerformSearch(s_docid, s_doctitle, s_doctext);
                    lov_grid.DataSource = lO;
                }

            }
            catch (DatabaseException dbex)
            {
                // Database errors show their database message; any other exception shows its plain
                // message.
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            finally
            {
                // Closes the wait form whether the search succeeded or failed.
                waitform.Close();
            }

        }


        public cJTSearchIDA(DatabaseHandler conn)
        {
            this.Text = cStartData.JTFormTitle;

            // The ribbon form is initialised before the designer setup and before any controls are
            // added.
            base.InitializeRibbonForm("IDASEARCH");

            activeconn = conn;
            InitializeComponent();

            lov_grid = new cJTListGrid(conn);
            lov_grid.Dock = DockStyle.Fill;
            // Lets the grid raise jtlistgridselected, which confirms the current selection.
            lov_grid.SelectObjectList = true;
            lov_grid.jtlistgridselected += new EventHandler(lov_grid_jtlistgridselected);
            this.jtdialogenter += new EventHandler(cJTObjectLOV_jtdialogenter);
            this.jtribbonclicked += new EventHandler(cJTObjectLOV_jtribbonclicked);
            this.Controls.Add(lov_grid);

            jtfields = new cJTPanelControl();
            pan_fieldpanel = new cJTPanelControl();
            pan_fieldpanel.Dock = DockStyle.Fill;
            jtfields.Controls.Add(pan_fieldpanel);
            // The outer panel is fixed at 160 pixels high, enough for the 90-pixel radio group
            // placed at y=10.
            jtfields.Height = 160;

            rgr = new DevExpress.XtraEditors.RadioGroup();
            rgr.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("ID", "Dokument ID er lik"));
            rgr.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("Title", "Dokumenttittel inneholder teksten"));
            rgr.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("Dok", "Dokument inneholder teksten"));

            rgr.Location = new Point(30, 10);
            rgr.Size = new Size(250, 90);
            // The initial mode is set before EditValueChanged is attached, so the reposition
            // handler does not run for it.
            rgr.EditValue = "ID";
            rgr.EditValueChanged += new EventHandler(rgr_EditValueChanged);

            pan_fieldpanel.Controls.Add(rgr);

            txb_searchtext = new cJTTextEdit();
            txb_searchtext.Location = new Point(300, 45);
            txb_searchtext.Width = 200;
            pan_fieldpanel.Controls.Add(txb_searchtext);

            btn_search = new cJTButton();
            btn_search.Text = cJTApplicationText.GetUserMessage("SearchButton");
            btn_search.Location = new Point(520, 45);
            btn_search.Size = new Size(100, 30);
            btn_search.Click += new EventHandler(cJTSearchIDA_Click);
            pan_fieldpanel.Controls.Add(btn_search);


            jtfields.Dock = DockStyle.Top;
            Controls.Add(jtfields);
           
            AddRibbon();

            // Created last. Searches and SaveArraylist depend on it, and neither can run before
            // the form is shown.
            idaconn = new cIDAData(activeconn, true);
        }

        /// <summary>
        /// Moves the text box and search button in 30-pixel steps (15, 45, 75) so they sit level
        /// with the chosen radio item.
        /// </summary>
        private void rgr_EditValueChanged(object sender, EventArgs e)
        {
            if (rgr.EditValue != null) {

                if (rgr.EditValue.ToString() == "ID") {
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

        /// <summary>
        /// The ribbon event is passed to the grid as its type alone, or as type and parameter
        /// joined by "_" when a parameter is present; type "X" with parameter "1" becomes "X_1".
        /// </summary>
        private void cJTObjectLOV_jtribbonclicked(object sender, EventArgs e)
        {
            if (this.lov_grid != null)
            {
                if(((cJTEventArgs)e).EventParameter != null && ((cJTEventArgs)e).EventParameter.Length > 0)
                {
                    this.lov_grid.ViewJTItem(((cJTEventArgs)e).EventType + "_" + ((cJTEventArgs)e).EventParameter);
                }
                else
                {
                    this.lov_grid.ViewJTItem(((cJTEventArgs)e).EventType);
                }
            }
        }

        private void cJTObjectLOV_jtdialogenter(object sender, EventArgs e)
        {
            // Only "Return" confirms the selection. Other dialog-enter event types are ignored.
            if (((cJTEventArgs)e).EventType == "Return")
            {
                this.SaveArraylist();
                if (this.jtdialogok != null)
                {
                    this.jtdialogok(sender, e);
                }
                else {
                    // Setting DialogResult on a form shown modally closes it and returns OK to the
                    // caller.
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }


            }
        }

        private void lov_grid_jtlistgridselected(object sender, EventArgs e)
        {
            // Confirms the selection the same way as the "Return" dialog-enter event.
            this.SaveArraylist();
            if (this.jtdialogok != null)
            {
                this.jtdialogok(sender, e);
            }
            else
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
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
        #endregion
    }

}
