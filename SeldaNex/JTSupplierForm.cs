/*
 * Builds the supplier and text-archive forms and two tree-node types that carry a cNodeType.
 * cSupplierForm picks a new or existing record from the first three characters of its event
 * string, builds the detail panel, then makes the LEV_K field read-only depending on the mode.
 * cTextArchiveForm loads the t52tekst_arkiv table into an editable grid and, on each row change,
 * writes the rich text of the row being left before loading the text of the row just focused. Both
 * forms open a transaction on formactiveconn before calling base.Save. cTreeNode and cTreeListNode
 * give every node a key built from its code, with type and category appended for OBJFOLDERS nodes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraPrinting;
using JTDBConn;
using WELDEBEX;
using JTUserMessage;
using JTLib;
using JTWin32;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraVerticalGrid.Events;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
    /// <summary>
    /// Supplier form whose setup runs entirely in the constructor; any failure disposes the form
    /// instead of letting the exception escape to the caller.
    /// </summary>
    public class cSupplierForm : SeldaNex.cForm
    {
        /// <summary>
        /// Holds the detail panel's LEV_K text box once SetDetPanel finds it; it stays null when
        /// the panel lacks that field, and SetFields then does nothing.
        /// </summary>
        private cJTTextEdit txt_levk;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public cSupplierForm(cDBConn conn, cNodeType jtnode,string s_cat,string s_event)
			: 
			base(conn, jtnode, s_cat, s_event)
        {
            try
            {
                InitializeComponent();
                this.s_db_event = s_event;
                // Only the first three characters decide the path: an event such as "NewX" creates
                // blank data and "GetX" loads FormObjectID, while any other prefix loads nothing
                // and goes straight to building the panel.
                if(s_db_event.Substring(0,3) =="New")
                {   
                    NewData(this.FormCategory,FormObjectID);
                }
                else if(s_db_event.Substring(0,3) =="Get")
                {
                    if(FormObjectID != null && FormObjectID.Length > 0)
                    {   
                        // An empty or missing object id and a failed load both raise
                        // "DataNotFound", which the handler below treats as a silent dispose.
                        if(!GetData(FormObjectID))
                            throw(new Exception("DataNotFound"));
                    }
                    else
                        throw(new Exception("DataNotFound"));
                }
                // The panel is built for both modes, and its result does not change the flow here.
                if(!SetDetPanel())
                {}
            }
            catch(cDBException jte)
            {
                cUserMessage.ShowMessage(jte.JTMessage);
                base.Dispose();
            }
            catch(Exception jtex)
            {
                // Exception messages act as codes: "FileNotFound" also rolls back the active
                // connection, the three known codes dispose without a message, and any other text
                // is shown to the user first.
                if(jtex.Message == "FileNotFound")
                {
                    formactiveconn.Rollback();
                    base.Dispose();
                }
                else if(jtex.Message == "DataNotFound")
                    base.Dispose();
                else if(jtex.Message == "NoPrivilegies")
                    base.Dispose();
                else if(jtex.Message == "NotValidEvent")
                    base.Dispose();
                else
                {
                   cUserMessage.ShowMessage(jtex.Message);
                   base.Dispose();
                }
            }
        }

        public override bool GetData(String s_nodecode)
        {
            bool b_ret = false;
            b_ret = base.GetData(s_nodecode);
            return b_ret;
        }

        public override bool Save()
        {
            bool b_ret = true;
            try
            {   
                // The privilege check comes first, so a denied user gets the NOTPRIV message and
                // false without any transaction being opened.
                if(FDVSQL.cSupplier.CheckPriv(formactiveconn))
                {
                    // The transaction is opened here and base.Save runs inside it; a database
                    // error from that call is rolled back in the first handler, while any other
                    // exception goes to cUserMessage.ExceptionHandling.
                    formactiveconn.BeginTransaction();
                    b_ret = base.Save();
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    b_ret = false;
                }
            }
            catch(cDBException jte)
            {
                formactiveconn.Rollback();
                b_ret = false;
                cUserMessage.ShowMessage(jte.JTMessage);
            }
            catch(Exception jtex)
            {
                b_ret = false;
                cUserMessage.ExceptionHandling(jtex);
            }
            return b_ret;
        }

        protected override bool SetDetPanel()
        {
            // Panel work runs only when the base built the panel, but SetFields runs either way.
            bool b_ret = base.SetDetPanel();
            if(b_ret)
            {
                // Subscribes to the panel's data-updated event before adding the panel to this
                // form's controls.
                this.pan_detpanel.jtdetpaneldataupdated += new EventHandler(pan_detpanel_jtdetpaneldataupdated);
                this.Controls.Add(this.pan_detpanel);
                if(this.pan_detpanel.TextControlsVal != null)
                {
                    // Scans every text control and keeps the one named LEV_K; if several share
                    // that name, the last one found wins.
                    for(int i=0;i<this.pan_detpanel.TextControlsVal.Count;i++)
                    {
                        if(((Control)this.pan_detpanel.TextControlsVal[i]).Name == "LEV_K")
                            this.txt_levk  = (cJTTextEdit) this.pan_detpanel.TextControlsVal[i];
                    }
                }
            }
            this.SetFields(this.s_formmode);
            return b_ret;
        }

        private void cSupplierForm_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            
        }

        private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
        {
            
        }


        private void SetFields(String s_formmode)
        {
            if(this.txt_levk != null)
            {
                // In Get mode the key is always locked; in New mode it is locked only when the
                // AUT_SUPPLIER parameter is exactly "true", and any other mode leaves it editable.
                if(s_formmode == "Get")
                    this.txt_levk.Properties.ReadOnly = true;
                else if(s_formmode=="New")
                { 
                    if(cStartData.GetJTParameter("AUT_SUPPLIER") == "true")
                        this.txt_levk.Properties.ReadOnly = true;
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }

    public class cTextArchiveForm : SeldaNex.cForm
    {
        private cJTDetailGridControl gridC_master;
        private GroupControl grp;
        private cJTRichEditControlRibbon rtf_action2;
        private System.Collections.ArrayList a_detgrids;
        /// <summary>
        /// The new modifier hides the inherited panel field, so this field holds the grid's own
        /// panel set in the constructor, while SetDetPanel adds base.pan_detpanel.
        /// </summary>
        private new QuadaNix.cDetPanel pan_detpanel;
        protected override bool SetDetPanel()
        {
            bool b_ret = base.SetDetPanel();
            if(b_ret)
            {
               this.Controls.Add(base.pan_detpanel);
            }
            return b_ret;
        }

        public string ActiveTextID
        {
            get
            {
                // Returns the tekst_k column of the DataRow behind the grid's focused row, as a
                // string.
                return ((ColumnView)this.gridC_master.MainView).GetDataRow(((ColumnView)this.gridC_master.MainView).FocusedRowHandle)["tekst_k"].ToString();
            }
        }

        public cJTRichEditControlRibbon RTFTextBox
        {
            get
            {
                return this.rtf_action2;
            }
        }

       /// <summary>
       /// CloseEditor and UpdateCurrentRow push any cell still being edited into its DataRow, so
       /// base.Save sees the latest values.
       /// </summary>
       public override bool Save()
        {
            //Save Activerow
            ((ColumnView)this.gridC_master.MainView).CloseEditor();
			((ColumnView)this.gridC_master.MainView).UpdateCurrentRow();
			DataRow dr = ((ColumnView)this.gridC_master.MainView).GetDataRow(((ColumnView)this.gridC_master.MainView).FocusedRowHandle);
			// Maps the focused row handle to its index in the data source, because the two differ
			// once the grid is sorted or filtered.
			FormDSIndex = ((ColumnView)this.gridC_master.MainView).GetDataSourceRowIndex(((ColumnView)this.gridC_master.MainView).FocusedRowHandle);
            
            formactiveconn.BeginTransaction();
            bool b_ret = base.Save();
            
            return b_ret;
        }

        /// <summary>
        /// Chains to the three-argument constructor with a null type.
        /// </summary>
        public cTextArchiveForm(cDBConn conn, cNodeType jtnode) : this(conn,jtnode,null) {}
        public cTextArchiveForm(cDBConn conn, cNodeType jtnode,string s_type)
        {
            string s_return = "OK";
            try
            {
                this.a_detgrids = new System.Collections.ArrayList();
                this.formactiveconn = conn;

                this.dbval_object = new cTextArchive(this.formactiveconn);
				DataSet ds = this.dbval_object.DSObject;     
                // Fills the text archive object's DataSet from t52tekst_arkiv; any return other
                // than "OK" becomes a cDBException so the handler shows its message and disposes.
                s_return = this.formactiveconn.GetDataSet(ref ds, "t52tekst_arkiv", cTextArchive.TextArchiveSelect);
				if (s_return != "OK")
					throw(new cDBException(s_return));
                this.grp = new GroupControl();
                this.grp.Dock = DockStyle.Fill;
                this.grp.Text = cJTApplicationText.GetUserMessage("CODESFOR") + " " + jtnode.NodeName;
                XtraUserControl c_container = new XtraUserControl();
                // Builds an editable grid over the loaded DataSet, using the node's category type
                // twice and a height of 815; it fills c_container, which is passed by reference.
                this.gridC_master = new cJTDetailGridControl(this.formactiveconn,ref ds,
					null,   //s_db_object_type 
					jtnode.ObjectCatType,
					"",   //s_aw ParentAW
					jtnode.ObjectCatType,
					false,//bool b_prevvisibl=false
					815,   //int height
					false,//b_onlyview
                    ref c_container);
                this.gridC_master.Dock = DockStyle.Fill;
                // The row-changed event drives saving and loading of the rich text, see
                // gridC_master_jtgridrowchanged.
                this.gridC_master.jtgridrowchanged += new EventHandler(this.gridC_master_jtgridrowchanged); 
                c_container.Left = 10;
                c_container.Top = 10;
                c_container.Width = 980;
                c_container.Height = 780;
                // Docking to Fill makes the container fill its parent, taking over from the left,
                // top, width and height set above.
                c_container.Dock = DockStyle.Fill;
                this.grp.Controls.Add(c_container);

                this.pan_detpanel = this.gridC_master.GridControlDetPanel;

                // Picks the rich edit ribbon field named TEKST from the grid's detail panel;
                // RTFTextBox exposes it and stays null if no such field exists.
                for(int i=0;i<this.pan_detpanel.RTFEditRibbonFields.Count;i++)
                {
                    if(((cJTRichEditControlRibbon)this.pan_detpanel.RTFEditRibbonFields[i]).Name == "TEKST")
                        this.rtf_action2 =(cJTRichEditControlRibbon) this.pan_detpanel.RTFEditRibbonFields[i];
                }

                this.iformheight = 800;
                this.iformwidth = 1000;
                this.a_detgrids.Add(this.gridC_master);
                this.Controls.Add(this.grp);
            }
            catch(cDBException jte)
            {
                cUserMessage.ShowMessage(jte.JTMessage);
                this.Dispose();
            }
            catch(Exception jtex)
            {
                // As in the supplier form, "DataNotFound" and "NoPrivilegies" dispose silently,
                // while other errors are reported before disposing.
                if(jtex.Message == "DataNotFound")
                    this.Dispose();				
                else if(jtex.Message == "NoPrivilegies")
                    this.Dispose();
                else
                {
                    cUserMessage.ExceptionHandling(jtex);
                    this.Dispose();
                }
            }

        }

        private void gridC_master_jtgridrowchanged(object sender, System.EventArgs e)
        {
            try
            {
                QuadaNix.cDetPanel pan = this.gridC_master.GridControlDetPanel;
                if(pan != null)
                {
                    if(pan.RTFEditRibbonFields != null)
                    {
                        // The event args carry the newly focused DataSet row index and the one
                        // just left; -1 means no row.
                        int i_dstablerow = System.Convert.ToInt32(((FDVSQL.cJTEventArgs) e).EventParameter);
                        int i_old_dstablerow = System.Convert.ToInt32(((FDVSQL.cJTEventArgs) e).EventParameter2);
                        for(int i=0;i<pan.RTFEditRibbonFields.Count;i++)
                        {
                            cJTRichEditControlRibbon rtf_f = (cJTRichEditControlRibbon) pan.RTFEditRibbonFields[i];
                            // The text of the row being left is saved first, inside a fresh
                            // transaction for each field, so edits are written before the field is
                            // reloaded; moving from row 2 to row 5 saves row 2, then loads row 5.
                            if(i_old_dstablerow > -1)
                            {
                                this.formactiveconn.BeginTransaction();
                                this.PostRTFFormat(rtf_f,i_old_dstablerow);
                                this.SaveRTFText(rtf_f,i_old_dstablerow);
                            }
                            // Loads only when the new index lies inside the table; with 5 rows,
                            // index 5 is skipped.
                            if(i_dstablerow >-1 && this.dbval_object.DSObject.Tables[0].Rows.Count > i_dstablerow)
                            {
                                string s_id="";
                                // The table name is compared in lower case, and only
                                // t52tekst_arkiv supplies the tekst_k id; any other table leaves
                                // the id empty and nothing is loaded.
                                if(this.dbval_object.DSObject.Tables[0].TableName.ToLower() =="t52tekst_arkiv")
                                {
                                    s_id=this.dbval_object.DSObject.Tables[0].Rows[i_dstablerow]["tekst_k"].ToString();
                                }
                                if(s_id.Length >0)
                                    this.GetOneRTFFieldData(rtf_f,i_dstablerow,s_id);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during the switch is shown as a message and not rethrown, so focus
                // still moves to the new row.
                cUserMessage.ShowMessage(ex.Message);
            }
        }

    }

    /// <summary>
    /// WinForms tree node that shows the cNodeType's ToString text and keeps the cNodeType itself
    /// in Tag.
    /// </summary>
    public class cTreeNode : TreeNode
    {
        public cTreeNode(cNodeType NewNode)
            : base(NewNode.ToString())
        {
            this.Tag = NewNode;
            if(NewNode.NodeType == "OBJFOLDERS")
            {
                // Folder nodes join code, type and category in their key, so code "10" with
                // category "X" gives "10OBJFOLDERSX" and cannot clash with a plain node keyed
                // "10".
                this.Name = NewNode.NodeCode + NewNode.NodeType + NewNode.ObjectCategory;
            }
            else
                this.Name = NewNode.NodeCode;
            this.SelectedImageIndex = 1;
            this.NodeFont = cJTFonts.JTFont;
        }

        /// <summary>
        /// Creates an empty node with no cNodeType in Tag.
        /// </summary>
        public cTreeNode()
            : base()
        { }
    }

    public class cTreeListNode : TreeListNode
    {
        public cTreeListNode(int id, TreeListNodes owner, cNodeType NewNode):base(id,owner)
        {
            // Writes the same key as cTreeNode into column 0: the code alone, or code plus type
            // plus category for OBJFOLDERS nodes.
            if (NewNode.NodeType == "OBJFOLDERS")
                this.SetValue(0,NewNode.NodeCode + NewNode.NodeType + NewNode.ObjectCategory);                
            else
                this.SetValue(0,NewNode.NodeCode);            
            this.Tag = NewNode;
            this.SelectImageIndex = 1;
        }
    }


}
