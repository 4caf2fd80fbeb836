/*
 * Shows a CAD drawing above its detail form and connects the form's buttons to scanning, analysis,
 * import and rule actions. The constructor finds the drawing id from the tree node, opens that
 * drawing in the viewer, and loads the detail form for a CADPLAN copy of the node. The handlers
 * share the form's "cadplan" and "cadscan" tables and the drawing id. Import and analyse save the
 * form, look up the objects linked to the drawing, and call a stored procedure once for each
 * linked row. Scanning removes earlier scan rows, writes one "cadscan" row for each reported
 * entity and each linked object, and saves through the form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;

using FDVLib;
using FDVSQL;
using GarnoVan;
using FDVUserMessage;
using GaldeVik;

using CommonLibraries.DatabaseManager;
using SeldaNex;


namespace QuadaNix
{
    /// <summary>
    /// Ribbon window that owns the viewer, the toolbar and the detail form; the handlers below
    /// depend on the fields the constructor sets.
    /// </summary>
    public class cAnalyseDrawing : cJTRibbonFormWindow, IDisposable
    {
        /// <summary>
        /// Connection passed to the constructor; the toolbar, viewer, detail form, rule events,
        /// parent-table queries and stored-procedure calls all use it.
        /// </summary>
        private DatabaseHandler activeconn;

        private CadViewer cad_viewer;
        /// <summary>
        /// Drawing id returned by cCadObject.GetFileID; an empty string means no drawing is opened.
        /// It is reused as a node code, as a stored-procedure argument, as the fsdraw_id of scan
        /// rows and, through GetDrawingIdForSql, in query text.
        /// </summary>
        private string s_currentcadfile;


        /// <summary>
        /// Detail form loaded with "Get" for the CADPLAN copy of the node; its dataset supplies
        /// both tables below and its Save writes them back.
        /// </summary>
        private cForm frm;
        /// <summary>
        /// Node the window was opened for; its ObjectCategory and ParentCategory decide which
        /// parent table the handlers query.
        /// </summary>
        private cNodeType parentnode;
        private cNodeType cadnode;

        /// <summary>
        /// First row supplies drawing_name and cad_drawing_unit to every scan row and the rule ids
        /// to the rule handlers.
        /// </summary>
        private DataTable dt_drawing;
        /// <summary>
        /// Rows of the last scan; if it has rows, a new scan asks first, and a scan clears the
        /// table and refills it.
        /// </summary>
        private DataTable dt_scan;

        private string probld;
        private string probldfloor;

        /// <summary>
        /// The detail form must exist before the buttons and lookups are looked up on it, so the
        /// order of steps below matters.
        /// </summary>
        public cAnalyseDrawing(DatabaseHandler conn, cNodeType jtnode)
        {
            this.activeconn = conn;
            InitializeRibbonForm("LOVSTD");//EVT-041013

            // Toolbar clicks go to det_tstr_ItemClicked, which reacts only to the "Save" item.
            cJTDevExToolStrip det_tstr = new cJTDevExToolStrip(this.activeconn, "FORM", "", jtnode);
            det_tstr.ItemClicked += new EventHandler(det_tstr_ItemClicked);
            det_tstr.Dock = System.Windows.Forms.DockStyle.Top;

            if (jtnode != null)
            {
                // Only floor nodes, and CADPLAN nodes whose parent is a floor, carry a combined
                // building and floor code.
                if (jtnode.ObjectCategory == "PROBLDFLOOR" || (jtnode.ObjectCategory.StartsWith("CADPLAN") && jtnode.ParentCategory == "PROBLDFLOOR"))
                {
                    // Example: NodeCode "B12->03" has "->" at index 3, so probld is "B12" and
                    // probldfloor starts at index 5 and is "03". Without "->" both fields stay
                    // null.
                    if (jtnode.NodeCode.Contains("->"))
                    {
                        this.probld = jtnode.NodeCode.Substring(0, jtnode.NodeCode.IndexOf("->"));
                        this.probldfloor = jtnode.NodeCode.Substring(jtnode.NodeCode.IndexOf("->") + 2);
                    }
                }

            }

            cad_viewer= new CadViewer(this.activeconn);
            // This lookup uses ActiveDatabase.DatabaseHandler rather than conn; if no id comes
            // back, the viewer is created but nothing is opened.
            this.s_currentcadfile = cCadObject.GetFileID(ActiveDatabase.DatabaseHandler, jtnode);
            if (s_currentcadfile.Length > 0)
            {
                cad_viewer.OpenDrawing(s_currentcadfile,jtnode);
            }
            cad_viewer.Dock = System.Windows.Forms.DockStyle.Fill;
            parentnode = jtnode;

            // Works on a copy so that parentnode keeps its own category. The copy carries the
            // drawing id and the CADPLAN category, so the detail form loads the drawing's own
            // record.
            cNodeType jtnode2 = cNodeType.CopyNode(jtnode);
            jtnode2.NodeCode = s_currentcadfile;
            jtnode2.ObjectCategory = "CADPLAN";

            frm = cDetails.DetailType(conn, jtnode2, "Get");

            frm.Height = 400;
            frm.Dock = System.Windows.Forms.DockStyle.Bottom;

            // Table names are lowercase. Several handlers read Rows[0] of "cadplan", so they
            // expect the Get above to have returned a row.
            this.dt_drawing = frm.FormDataSet.Tables["cadplan"];
            this.dt_scan = frm.FormDataSet.Tables["cadscan"];


            // The Fill viewer is added first. WinForms docks later-added controls first, so the
            // bottom form and top toolbar take their space and the viewer gets what is left.
            this.Controls.Add(this.cad_viewer);
            this.Controls.Add(det_tstr);
            this.Controls.Add(frm);
            // A form layout may lack any of these buttons, so each lookup is checked for null and
            // a missing button is left unwired. One local is reused for every lookup.
            cJTButton btn_scan2 = (cJTButton)frm.GetControl("BTN_SCAN");
            if (btn_scan2 != null)
            {
                btn_scan2.Click += new EventHandler(btn_Click_Scan);
            }
            btn_scan2 = null;


            btn_scan2 = (cJTButton)frm.GetControl("BTN_ANALYSER");
            if (btn_scan2 != null)
            {
                btn_scan2.Click += new EventHandler(btn_Click_Analyser);
            }
            btn_scan2 = null;

            btn_scan2 = (cJTButton)frm.GetControl("BTN_SHOWARESULT");
            if (btn_scan2 != null)
            {
                btn_scan2.Click += new EventHandler(btn_Click_ShowAResult);
            }
            btn_scan2 = null;

            btn_scan2 = (cJTButton)frm.GetControl("BTN_IMPORT");
            if (btn_scan2 != null)
            {
                btn_scan2.Click += new EventHandler(btn_Click_Import);
            }
            btn_scan2 = null;


            btn_scan2 = (cJTButton)frm.GetControl("BTN_SHOWIRESULT");
            if (btn_scan2 != null)
            {
                btn_scan2.Click += new EventHandler(btn_Click_ShowIResult);
            }
            btn_scan2 = null;


            btn_scan2 = (cJTButton)frm.GetControl("BTN_SHOWRULE_A");
            if (btn_scan2 != null)
            {
                btn_scan2.Click += new EventHandler(btn_Click_ShowARule);
            }
            btn_scan2 = null;

            btn_scan2 = (cJTButton)frm.GetControl("BTN_NEWRULE_A");
            if (btn_scan2 != null)
            {
                btn_scan2.Click += new EventHandler(btn_Click_NewARule);
            }
            btn_scan2 = null;

            btn_scan2 = (cJTButton)frm.GetControl("BTN_SHOWRULE_I");
            if (btn_scan2 != null)
            {
                btn_scan2.Click += new EventHandler(btn_Click_ShowIRule);
            }


            // Both rule lookups share comb_jtcombochanged.
            cJTLookUpEdit lookup_combo = (cJTLookUpEdit)frm.GetControl("CADRULE_ID");
            if(lookup_combo!=null)
            {
                lookup_combo.jtcombochanged += new System.EventHandler(comb_jtcombochanged);
            }
            lookup_combo = null;

            lookup_combo = (cJTLookUpEdit)frm.GetControl("CADIMPRULE_ID");
            if(lookup_combo!=null)
            {
                lookup_combo.jtcombochanged += new System.EventHandler(comb_jtcombochanged);
            }

            AddRibbon();
        }

        #region Dispose
        /// <summary>
        /// This hides rather than overrides the base Dispose, so it runs only when called through a
        /// cAnalyseDrawing reference. It disposes the viewer.
        /// </summary>
        public new void Dispose()
        {
            if (cad_viewer != null)
            {
                cad_viewer.Dispose();
            }
        }
        #endregion Dispose

        /// <summary>
        /// Returns the current drawing id as a numeric SQL literal, or NULL when it is not a number.
        /// </summary>
        private string GetDrawingIdForSql()
        {
            // Examples: "123" gives "123" and " -5 " gives "-5", because NumberStyles.Integer
            // allows surrounding spaces and a sign. "", "12a" or a value beyond the long range
            // gives NULL, so "= NULL" in the callers' SQL matches no rows.
            long l_id;
            if (long.TryParse(this.s_currentcadfile, NumberStyles.Integer, CultureInfo.InvariantCulture, out l_id))
            {
                return l_id.ToString(CultureInfo.InvariantCulture);
            }
            return "NULL";
        }

        private void det_tstr_ItemClicked(object sender, EventArgs e)
        {
            // Only the item tagged "Save" does anything here; every other toolbar item is ignored.
            if (((ItemClickEventArgs)e).Item.Tag.ToString() == "Save")
            {
                frm.Save();
            }
        }
        
        
        /// <summary>
        /// Opens the analysis rule linked to the drawing. A DBNull cadrule_id turns into "" with
        /// ToString, so when no rule is linked nothing opens.
        /// </summary>
        private void btn_Click_ShowARule(object sender, EventArgs e)
        {
            cNodeType jtnode = new cNodeType();
            jtnode.NodeCode = (frm.FormDataSet.Tables["cadplan"].Rows[0]["cadrule_id"]).ToString();
            if(jtnode.NodeCode.Length>0)
            {
                jtnode.NodeEvent = "Get";
                jtnode.ObjectCategory = "CADRULE";
                cJTEvent jt_event = new cJTEvent(this.activeconn);
                ArrayList jtnodelist = new ArrayList();
                jtnodelist.Add(jtnode);
                jt_event.PerformEvent(jtnode.NodeEvent, jtnodelist);
            }
        }

        /// <summary>
        /// Opens a new analysis rule whose parent is the drawing's fsdraw_id, taken from the first
        /// cadplan row.
        /// </summary>
        private void btn_Click_NewARule(object sender, EventArgs e)
        {
            cNodeType jtnode = new cNodeType();
            jtnode.ParentNodeCode = (frm.FormDataSet.Tables["cadplan"].Rows[0]["fsdraw_id"]).ToString();
            jtnode.NodeEvent = "New";
            jtnode.ObjectCategory = "CADRULE";
            cJTEvent jt_event = new cJTEvent(this.activeconn);
            ArrayList jtnodelist = new ArrayList();
            jtnodelist.Add(jtnode);
            jt_event.PerformEvent(jtnode.NodeEvent, jtnodelist);
        }

        /// <summary>
        /// Opens the import rule with the cadimprule_id from the first cadplan row. There is no
        /// empty-id check here, unlike in the analysis-rule handler.
        /// </summary>
        private void btn_Click_ShowIRule(object sender, EventArgs e)
        {
            cNodeType jtnode = new cNodeType();
            jtnode.NodeEvent = "Get";
            jtnode.NodeCode = (frm.FormDataSet.Tables["cadplan"].Rows[0]["cadimprule_id"]).ToString();
            jtnode.ObjectCategory = "CADIMPRULE";
            cJTEvent jt_event = new cJTEvent(this.activeconn);
            ArrayList jtnodelist = new ArrayList();
            jtnodelist.Add(jtnode);
            jt_event.PerformEvent("Get", jtnodelist);
        }

        private void comb_jtcombochanged(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Shows a message box with the fixed text "Import".
        /// </summary>
        private void btn_Click_ShowIResult(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("Import");
        }

        /// <summary>
        /// Asks the event system to list the analysis results for the current drawing id in the
        /// "ctl_list" area.
        /// </summary>
        private void btn_Click_ShowAResult(object sender, EventArgs e)
        {
            cNodeType jtnode = new cNodeType();
            jtnode.ShownIn = "ctl_list";
            jtnode.NodeEvent = "ShowList_ARESULT";
            jtnode.NodeCode = this.s_currentcadfile;
            jtnode.ObjectCategory = "ARESULT";

            cJTEvent jt_event = new cJTEvent(this.activeconn);
            ArrayList jtnodelist = new ArrayList();
            jtnodelist.Add(jtnode);
            jt_event.PerformEvent("ShowList_ARESULT", jtnodelist);

        }

        /// <summary>
        /// Handles the Click event of the btn_import control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void btn_Click_Import(object sender, EventArgs e)
        {
            // Each database call returns a status string: "OK" means success, and any other text
            // is thrown as a DatabaseException that carries it.
            string s_sql = "OK";
            try
            {
                // Writes pending form edits before the lookups and the stored procedure run.
                frm.Save();
                string s_doit = "Yes";
                DataSet ds = new DataSet();
                // Only CADPLAN nodes are imported; for any other category only the closing message
                // appears.
                if(this.parentnode.ObjectCategory.StartsWith("CADPLAN"))
                {
                    string s_probld = "";
                    string s_probldfloor = "";
                    string s_proland = "";
                    
                    // CADPLAN_PRK drawings link to proland rows through prk_fsdraw_id; every other
                    // CADPLAN category links to probldfloor rows through fm_fsdraw_id.
                    if(this.parentnode.ObjectCategory=="CADPLAN_PRK")
                    {
                        s_sql = this.activeconn.GetDataSet(ds, "parenttable", "select * from proland where prk_fsdraw_id = "+GetDrawingIdForSql());
                        if (s_sql!="OK")
                        {
                            throw new DatabaseException(s_sql);
                        }
                        // If more than one object uses this drawing, the user must confirm. Any
                        // answer but "Yes" skips every row, and zero rows means the procedure is
                        // never called.
                        if (ds.Tables["parenttable"].Rows.Count>1)
                        {
                            s_doit = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("MORETHANONEOBJFORDRAWING"), cStartData.JTAppMainName);
                        }
                    }
                    else
                    {
                        s_sql = this.activeconn.GetDataSet(ds, "parenttable", "select * from probldfloor where fm_fsdraw_id = "+GetDrawingIdForSql());
                        if (s_sql!="OK")
                        {
                            throw new DatabaseException(s_sql);
                        }
                        if (ds.Tables["parenttable"].Rows.Count>1)
                        {
                            s_doit = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("MORETHANONEOBJFORDRAWING"), cStartData.JTAppMainName);
                        }
                        
                    }
                    if(s_doit=="Yes")
                    {
                        // One procedure call for each linked row. A code whose column the queried
                        // table lacks stays "".
                        foreach(DataRow dr in ds.Tables["parenttable"].Rows)
                        {
                            if(dr.Table.Columns.Contains("probld_code"))
                            {
                                s_probld = dr["probld_code"].ToString();
                            }
                            if(dr.Table.Columns.Contains("probldfloor_code"))
                            {
                                s_probldfloor = dr["probldfloor_code"].ToString();
                            }
                            if(dr.Table.Columns.Contains("proland_code"))
                            {
                                s_proland = dr["proland_code"].ToString();
                            }
                            int i = 0;
	                        // The command must be created before its four input parameters are
	                        // added, and it is built again for each row. Codes are passed as
	                        // varchar2 with sizes 16, 8 and 16.
	                        this.activeconn.NewStoredProcedureCommand("cad_util.cadimport");
	                        // The raw drawing id string is passed as a number parameter, not the
	                        // GetDrawingIdForSql form.
	                        this.activeconn.NewParameterValueStoredProc("StoredProc", "v_fsdraw_id", "number", 0, this.s_currentcadfile, "In");
	                        this.activeconn.NewParameterValueStoredProc("StoredProc", "v_probld_code", "varchar2", 16, s_probld, "In");
	                        this.activeconn.NewParameterValueStoredProc("StoredProc", "v_probldfloor_code", "varchar2", 8, s_probldfloor, "In");
	                        this.activeconn.NewParameterValueStoredProc("StoredProc", "v_proland_code", "varchar2", 16, s_proland, "In");
	                        s_sql = this.activeconn.ExecuteStoredProcedureSQL(ref i);
	                        if (s_sql!="OK")
	                        {
	                            throw new DatabaseException(s_sql);
	                        }
                        }
                    }
                }
            }
            catch (DatabaseException exdb)
            {
                // Database errors show the database message; any other exception goes to the
                // general handler. Either way the method continues to the closing message box.
                cUserMessage.ShowMessage(exdb.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            
            // Shown after every click, whether the import ran, was skipped or failed.
            System.Windows.Forms.MessageBox.Show("Import");


        }

        /// <summary>
        /// Handles the Click event of the btn_analyser control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void btn_Click_Analyser(object sender, EventArgs e)
        {
            // Follows the same steps as the import handler, but calls cad_util.analyze, handles
            // CADPLAN_PRO_TEMP as well, and shows no closing message.
            string s_sql = "OK";
            try
            {
                frm.Save();
                string s_doit = "Yes";
                DataSet ds = new DataSet();
                if(this.parentnode.ObjectCategory.StartsWith("CADPLAN"))
                {
                    string s_probld = "";
                    string s_probldfloor = "";
                    string s_proland = "";
                    
                    if(this.parentnode.ObjectCategory=="CADPLAN_PRK")
                    {
                        s_sql = this.activeconn.GetDataSet(ds, "parenttable", "select * from proland where prk_fsdraw_id = "+GetDrawingIdForSql());
                        if (s_sql!="OK")
                        {
                            throw new DatabaseException(s_sql);
                        }
                        if (ds.Tables["parenttable"].Rows.Count>1)
                        {
                            s_doit = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("MORETHANONEOBJFORDRAWING"), cStartData.JTAppMainName);
                        }
                    }
                    else if(this.parentnode.ObjectCategory=="CADPLAN_PRO_TEMP")
                    {
                        s_sql = this.activeconn.GetDataSet(ds, "parenttable", "select * from pro where fm_fsdraw_id = "+GetDrawingIdForSql());
                        if (s_sql!="OK")
                        {
                            throw new DatabaseException(s_sql);
                        }
                        if (ds.Tables["parenttable"].Rows.Count>1)
                        {
                            s_doit = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("MORETHANONEOBJFORDRAWING"), cStartData.JTAppMainName);
                        }
                    }
                    else
                    {
                        s_sql = this.activeconn.GetDataSet(ds, "parenttable", "select * from probldfloor where fm_fsdraw_id = "+GetDrawingIdForSql());
                        if (s_sql!="OK")
                        {
                            throw new DatabaseException(s_sql);
                        }
                        if (ds.Tables["parenttable"].Rows.Count>1)
                        {
                            s_doit = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("MORETHANONEOBJFORDRAWING"), cStartData.JTAppMainName);
                        }
                        
                    }
                    // Any answer other than "Yes" to the multi-object question skips analysis for
                    // all linked rows.
                    if(s_doit=="Yes")
                    {
                        foreach(DataRow dr in ds.Tables["parenttable"].Rows)
                        {
                            if(dr.Table.Columns.Contains("probld_code"))
                            {
                                s_probld = dr["probld_code"].ToString();
                            }
                            if(dr.Table.Columns.Contains("probldfloor_code"))
                            {
                                s_probldfloor = dr["probldfloor_code"].ToString();
                            }
                            if(dr.Table.Columns.Contains("proland_code"))
                            {
                                s_proland = dr["proland_code"].ToString();
                            }
                            int i = 0;
	                        this.activeconn.NewStoredProcedureCommand("cad_util.analyze");
	                        this.activeconn.NewParameterValueStoredProc("StoredProc", "v_fsdraw_id", "number", 0, this.s_currentcadfile, "In");
	                        this.activeconn.NewParameterValueStoredProc("StoredProc", "v_probld_code", "varchar2", 16, s_probld, "In");
	                        this.activeconn.NewParameterValueStoredProc("StoredProc", "v_probldfloor_code", "varchar2", 8, s_probldfloor, "In");
	                        this.activeconn.NewParameterValueStoredProc("StoredProc", "v_proland_code", "varchar2", 16, s_proland, "In");
	                        s_sql = this.activeconn.ExecuteStoredProcedureSQL(ref i);
	                        if (s_sql!="OK")
	                        {
	                            throw new DatabaseException(s_sql);
	                        }
                        }
                    }
                }
            }
            catch (DatabaseException exdb)
            {
                cUserMessage.ShowMessage(exdb.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }


        }

        /// <summary>
        /// Handles the Click event of the btn_scan control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void btn_Click_Scan(object sender, EventArgs e)
        {
            // Status string from the parent-table lookup; non-"OK" text is thrown as a
            // DatabaseException.
            string s_sql = "OK";

            // Set only once the wait form is shown, so the finally block closes it only in that
            // case.
            bool b_closewait = false;
            // Created before the confirmation but shown only if the user goes ahead with the scan.
            JTWaitForm w = new JTWaitForm("Scanning drawing");
            try
            {
                string s_scan = "Yes";
                // An earlier scan exists; any answer other than "Yes" leaves it untouched and does
                // nothing else.
                if(dt_scan.Rows.Count>0)
                {
                    s_scan = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ALREADYSCANNED"), cStartData.JTAppMainName);
                }

                if(s_scan=="Yes")
                {
                    b_closewait = true;
                    w.Show();
                    w.Refresh();


                    // DataTable.Clear drops the rows without marking them deleted, so a later save
                    // would not remove them. The explicit delete removes the stored rows for this
                    // drawing; with a non-numeric id it matches nothing.
                    dt_scan.Clear();


                    HelpClasses.RunDeleteCommand("delete from cadscan where fsdraw_id = " + GetDrawingIdForSql());

                    // Entities reported by the viewer. An empty list ends the scan here, with the
                    // old rows already removed.
                    IList<CadEntityInfo> list = cad_viewer.Analyze();
                    if (list.Count > 0)
                    {
                        DataSet ds = new DataSet();
                        // ParentCategory picks the table: PROBLDFLOOR uses probldfloor, PRO uses
                        // pro, and UTEANL uses proland through prk_fsdraw_id. With any other value
                        // no "parenttable" is loaded, the lookup below returns null, and the
                        // general handler reports the exception.
                        if (this.parentnode.ObjectCategory.StartsWith("CADPLAN"))
                        {
                            if (this.parentnode.ParentCategory == "PROBLDFLOOR")
                            {
                                s_sql = this.activeconn.GetDataSet(ds, "parenttable", "select * from probldfloor where fm_fsdraw_id = " + GetDrawingIdForSql());
                                if (s_sql != "OK")
                                {
                                    throw new DatabaseException(s_sql);
                                }
                            }
                            else if (this.parentnode.ParentCategory == "PRO")
                            {
                                s_sql = this.activeconn.GetDataSet(ds, "parenttable", "select * from pro where fm_fsdraw_id = " + GetDrawingIdForSql());
                                if (s_sql != "OK")
                                {
                                    throw new DatabaseException(s_sql);
                                }
                            }
                            else if (this.parentnode.ParentCategory == "UTEANL")
                            {
                                s_sql = this.activeconn.GetDataSet(ds, "parenttable", "select * from proland where prk_fsdraw_id = " + GetDrawingIdForSql());
                                if (s_sql != "OK")
                                {
                                    throw new DatabaseException(s_sql);
                                }
                            }

                            // Asks again when the drawing is shared. Declining here skips the
                            // inserts, but the old scan has already been deleted.
                            if (ds.Tables["parenttable"].Rows.Count > 1)
                            {
                                s_scan = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("MORETHANONEOBJFORDRAWING"), cStartData.JTAppMainName);
                            }
                            if (s_scan == "Yes")
                            {
                                // Writes one row for each pair of linked object and entity. For
                                // example, 2 linked floors and 50 entities give 100 rows.
                                foreach (DataRow dr in ds.Tables["parenttable"].Rows)
                                {
                                    foreach (CadEntityInfo e1 in list)
                                    {
                                        DataRow dr1 = dt_scan.NewRow();
                                        int seq_id = 0;
                                        // Each row gets the next CADSCAN_SEQ value, one database
                                        // call per row.
                                        activeconn.NextSequenceId(ref seq_id, "CADSCAN_SEQ");
                                        dr1["cadscan_id"] = seq_id;
                                        dr1["fsdraw_id"] = this.s_currentcadfile;

                                        // Copies only the object codes that the queried parent
                                        // table has; the rest stay unset.
                                        if (dr.Table.Columns.Contains("pro_code"))
                                        {
                                            dr1["pro_code"] = dr["pro_code"];
                                        }
                                        if (dr.Table.Columns.Contains("probld_code"))
                                        {
                                            dr1["probld_code"] = dr["probld_code"];
                                        }
                                        if (dr.Table.Columns.Contains("probldfloor_code"))
                                        {
                                            dr1["probldfloor_code"] = dr["probldfloor_code"];
                                        }
                                        if (dr.Table.Columns.Contains("proland_code"))
                                        {
                                            dr1["proland_code"] = dr["proland_code"];
                                        }

                                        // Fixed navigation node, the logged-in user and the local
                                        // time of the run.
                                        dr1["fsnav_node"] = "CAD01010101_CAD";
                                        dr1["fsuser_code"] = cStartData.JTUser;
                                        dr1["date_run"] = DateTime.Now;

                                        // Name and unit come from the first cadplan row; an empty
                                        // value is stored as DBNull.
                                        dr1["cad_drawing_name"] = (dt_drawing.Rows[0]["drawing_name"].ToString().Length > 0) ? dt_drawing.Rows[0]["drawing_name"] : DBNull.Value;
                                        dr1["cad_drawing_unit"] = (dt_drawing.Rows[0]["cad_drawing_unit"].ToString().Length > 0) ? dt_drawing.Rows[0]["cad_drawing_unit"] : DBNull.Value;
                                        // Empty strings and absent numbers are stored as DBNull,
                                        // so the columns stay null instead of holding "" or 0.
                                        dr1["cad_object_handle"] = string.IsNullOrEmpty(e1.CadHandle) ? DBNull.Value : (object)e1.CadHandle;
                                        dr1["cad_entity_layer"] = string.IsNullOrEmpty(e1.Layer) ? DBNull.Value : (object)e1.Layer;

                                        dr1["cad_entity_type"] = string.IsNullOrEmpty(e1.CadObjectType) ? DBNull.Value : (object)e1.CadObjectType;
                                        dr1["cad_entity_text"] = string.IsNullOrEmpty(e1.Text) ? DBNull.Value : (object)e1.Text;
                                        dr1["cad_entity_xpos"] = (e1.X.HasValue) ? (object)e1.X : DBNull.Value;
                                        dr1["cad_entity_ypos"] = (e1.Y.HasValue) ? (object)e1.Y : DBNull.Value;
                                        dr1["cad_entity_area"] = (e1.Area.HasValue) ? (object)e1.Area : DBNull.Value;
                                        dr1["cad_entity_length"] = (e1.Length.HasValue) ? (object)e1.Length : DBNull.Value;
                                        dr1["cad_entity_sequence"] = (e1.SequenceNo.HasValue) ? (object)e1.SequenceNo : DBNull.Value;
                                        dr1["cad_entity_attrib"] = string.IsNullOrEmpty(e1.Attribute) ? DBNull.Value : (object)e1.Attribute;

                                        dt_scan.Rows.Add(dr1);

                                    }
                                }
                                // Writes the new scan rows through the detail form.
                                frm.Save(true, false);
                            }
                        }
                    }
                }
            }
            catch (DatabaseException exdb)
            {
                cUserMessage.ShowMessage(exdb.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {
                // Closes the wait form after success or failure, but only if it was shown.
                if (b_closewait)
                {
                    w.Close();
                }
                
            }
        }
    }
}
