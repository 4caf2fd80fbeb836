/*
 * Opens or creates a workflow for a job node, a received-message node, an existing workflow node
 * or no node, and shows its decision tree. Depending on the node's ObjectCategory, the constructor
 * resolves the workflow id and type from t24jobb_historikk, t272workflow_data or t142mottak. When
 * no workflow is found and the user agrees, or for a message node, it gets an id from NextObjectId
 * and copies the setup rows of the chosen type from t271workflow_setup into t272workflow_data,
 * then links the new id back to the job or message. For a workflow that already exists, it inserts
 * any setup rows still missing. It then builds the header label, the tree and a close button. When
 * the tree reports an added or updated node, the handler marks the matching t272workflow_data step
 * 'O' and stores the node as its link, but only if the step has no status and is not yet fully
 * linked.
 */
using SeldaNex;
namespace QuadaNix
{
    using CommonLibraries.DatabaseManager;
    using FDVLib;
    using FDVSQL;
    using FDVUserMessage;
    using System;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    public class cJTWorkFlowForm : cJTRibbonFormWindow
    {
        private cJTGroupControl grp_besl;
        private cJTGroupControl grp_risiko;
        private cAnalysisGraphicForm decisiontree;
        private cAnalysisRiskMatrixTabForm riskmatrix;
        /// <summary>
        /// Workflow type handed to the tree; it is set from s_wftype just before AddDecisionTree.
        /// </summary>
        private string s_skjcat = "";
        /// <summary>
        /// Node describing the workflow itself (NodeType WORKFLOW, ObjectCategory WF); its NodeCode
        /// is the workflow id used in the t272workflow_data queries of the event handler.
        /// </summary>
        private cNodeType workflownode;
        /// <summary>
        /// The node the form was opened for, possibly null; it is passed to the tree.
        /// </summary>
        private cNodeType callingobjectnode;
        private CommonLibraries.DatabaseManager.DatabaseHandler formactiveconn;
        private cObject dbval_object;

        /// <summary>
        /// Returns the value chosen in the decision tree
        /// </summary>
        public string ChosenValue
        {
            // decisiontree is null when the constructor failed before AddDecisionTree.
            get { return this.decisiontree.ChosenValue; }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal; null becomes
        /// empty. For example, ab'c becomes ab''c.
        /// </summary>
        private static string SqlText(string s_value)
        {
            return s_value == null ? "" : s_value.Replace("'", "''");
        }

        private static string SqlNumber(string s_value)
        {
            // Parses the value as a long with invariant culture and writes it back, so only an
            // integer reaches the SQL: " 42 " gives "42". Non-numeric text throws FormatException,
            // an out-of-range value throws OverflowException, and null throws
            // ArgumentNullException.
            return long.Parse(s_value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        private void AddRiskMatrix()
        {
            riskmatrix = new cAnalysisRiskMatrixTabForm(this.formactiveconn, dbval_object, "kvittskjema", s_skjcat, "A", false);
            riskmatrix.Dock = DockStyle.Fill;
            this.grp_risiko.Controls.Add(this.riskmatrix);
        }
        private void AddDecisionTree()
        {
            // The "WF" argument, the workflow node and the calling node tie the tree to this
            // workflow; the handler is attached right after creation so that item changes reach
            // decisiontree_jtworkflowitemchanged.
            this.decisiontree = new cAnalysisGraphicForm(this.formactiveconn, new cObject(), "objekter", s_skjcat, false, "", "WF", this.workflownode, this.callingobjectnode);
            this.decisiontree.jtworkflowitemchanged += new EventHandler(decisiontree_jtworkflowitemchanged);
            this.decisiontree.Dock = DockStyle.Fill;
            this.grp_besl.Controls.Add(decisiontree);
        }

        /// <summary>
        /// Reacts only to a cDecisionElement tag with event type NodeAdded or NodeUpdated; a null
        /// node or tag, any other tag type and any other event type do nothing. Errors are shown in
        /// a message instead of being thrown.
        /// </summary>
        private void decisiontree_jtworkflowitemchanged(object sender, EventArgs e)
        {
            string s_msg = "OK";
#pragma warning disable CC0029 // Disposables should be disposed
            cJTEventArgs eargs;
#pragma warning restore CC0029 // Disposables should be disposed

            // The cast runs before the try, so an EventArgs of another type throws
            // InvalidCastException back to the tree.
            eargs = (cJTEventArgs)e;
            try
            {
                if (eargs.EventNode != null && eargs.EventTag != null)
                {
                    cNodeType jtnode = eargs.EventNode;
                    // The exact type match means a subclass of cDecisionElement is not handled.
                    if (eargs.EventTag != null && eargs.EventTag.GetType() == typeof(cDecisionElement)) // Beslutningselement
                    {
                        cDecisionElement jtitem;
                        jtitem = (cDecisionElement)eargs.EventTag;
                        if (jtitem != null)
                        {
                            if (eargs.EventType == "NodeAdded" || eargs.EventType == "NodeUpdated")
                            {
                                DataSet ds;
                                string s_objectid;
                                string s_rel_kategori;
                                string s_status;

                                ds = new DataSet();
                                // The step is found by the workflow id together with the element's
                                // ID as nr.
                                s_msg = this.formactiveconn.GetDataSet(ds, "t272workflow_data", "select rel_kategori, rel_objectid, status from t272workflow_data where workflow_id = " + SqlNumber(this.workflownode.NodeCode) + " and nr = " + jtitem.ID.ToString());
                                if (s_msg != "OK") { throw (new DatabaseException(s_msg)); }
                                s_rel_kategori = "";
                                s_objectid = "";
                                s_status = "";
                                // When no row exists, all three values stay empty and count as not
                                // stored; the update then matches no row.
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    s_rel_kategori = ds.Tables[0].Rows[0]["rel_kategori"].ToString();
                                    s_objectid = ds.Tables[0].Rows[0]["rel_objectid"].ToString();
                                    s_status = ds.Tables[0].Rows[0]["status"].ToString();
                                }

                                string s_update = "No";
                                // Updates only when either link column is empty and the status is
                                // empty as well. For example, rel_kategori 'J' with an empty
                                // rel_objectid and an empty status gives "Yes", while any stored
                                // status gives "No".
                                if (s_rel_kategori.Length <= 0 || s_objectid.Length <= 0) // Not stored before
                                {
                                    if (s_status.Length <= 0)
                                    {
                                        s_update = "Yes";
                                    }
                                }

                                if (s_update == "Yes")
                                {
                                    string sqlstr;

                                    // Sets status 'O' and stores the changed node's ObjectCategory
                                    // and NodeCode as the step's link.
                                    sqlstr = "update t272workflow_data set status = 'O', rel_kategori = '" + SqlText(jtnode.ObjectCategory) + "', rel_objectid = '" + SqlText(jtnode.NodeCode) + "' where workflow_id = " + SqlNumber(this.workflownode.NodeCode) + " and nr = " + jtitem.ID.ToString();
                                    this.formactiveconn.NewNonQueryCommand(sqlstr);
                                    int recordsaffected = -1;
                                    s_msg = this.formactiveconn.ExecuteNonQuerySQL(ref recordsaffected);
                                    if (s_msg != "OK") { throw (new DatabaseException(s_msg)); }
                                }
                            }
                        }
                    }
                }
            }
            catch (DatabaseException db)
            {
                cUserMessage.ShowMessage(db.DatabaseMessage, cStartData.JTAppMainName);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message, cStartData.JTAppMainName);
            }
        }

        private void SetFields()
        {
        }

        /// <summary>
        /// All lookups and database writes happen before any control is created. Any failure,
        /// including a cancel by the user, ends in the catches at the bottom, which keep the
        /// message only in s_msg and dispose the form without showing it.
        /// </summary>
        public cJTWorkFlowForm(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_type, cNodeType jtnode)
        {
            string s_msg = "OK";
            try
            {
                // -1 means no workflow has been found yet; the check after the node lookups
                // decides between creating a workflow and topping up an existing one.
                int i_workflowid = -1;
                // Starts as the caller's type; the lookups below may replace it.
                string s_wftype = s_type;
                this.callingobjectnode = jtnode;
                this.formactiveconn = conn;

                #region Control and set up of workflows
                // If opened from job check t24jobb_historikk for workflow and if it is not there check t272workflow_data
                // If form is opened against a messagenode and will create or open an existing workflow
                string s_askavail = "No";
                if (jtnode != null)
                {
                    if (jtnode.ObjectCategory == "J")
                    {
                        DataSet ds;
                        ds = new DataSet();
                        // Joins the job's workflow_id to t272workflow_data to get its kategori;
                        // several rows can match, one per step, and only the first is read.
                        s_msg = this.formactiveconn.GetDataSet(ds, "t24jobb_historikk", "select j.workflow_id, w.kategori from t24jobb_historikk j, t272workflow_data w where j.workflow_id = w.workflow_id and j.objectid = " + SqlNumber(jtnode.NodeCode));
                        if (s_msg != "OK") { throw (new DatabaseException(s_msg)); }
                        if (ds.Tables["t24jobb_historikk"].Rows.Count > 0)
                        {
                            s_wftype= ds.Tables["t24jobb_historikk"].Rows[0]["kategori"].ToString();
                            i_workflowid = Convert.ToInt32(ds.Tables["t24jobb_historikk"].Rows[0]["workflow_id"]);
                            this.workflownode = new cNodeType();
                            this.workflownode.NodeCode = i_workflowid.ToString();
                            this.workflownode.NodeType = "WORKFLOW";
                            this.workflownode.ObjectCategory = "WF";
                            this.workflownode.ObjectCatType2 = s_wftype;
                        }
                        else
                        {
                            // Falls back to a step that names this job as its related object;
                            // rel_objectid is compared as quoted text, so the node code goes
                            // through SqlText rather than SqlNumber.
                            s_msg = this.formactiveconn.GetDataSet(ds, "t272workflow_data", "select workflow_id, kategori from t272workflow_data where rel_kategori = 'J' and rel_objectid = '" + SqlText(jtnode.NodeCode) + "'");
                            if (s_msg != "OK") { throw (new DatabaseException(s_msg)); }
                            if (ds.Tables["t272workflow_data"].Rows.Count > 0)
                            {
                                s_wftype = ds.Tables["t272workflow_data"].Rows[0]["kategori"].ToString();
                                i_workflowid = Convert.ToInt32(ds.Tables["t272workflow_data"].Rows[0]["workflow_id"]);
                                this.workflownode = new cNodeType();
                                this.workflownode.NodeCode = i_workflowid.ToString();
                                this.workflownode.NodeType = "WORKFLOW";
                                this.workflownode.ObjectCategory = "WF";
                                this.workflownode.ObjectCatType2 = s_wftype;
                            }
                            else
                            { 
                                // Only when neither lookup finds a workflow for the job is the
                                // user asked; the answer string is compared with "Yes" below.
                                s_askavail = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("WFNOTFOUNDJOB"), cStartData.JTAppMainName);
                            }
                        }
                    }
                    else if (jtnode.ObjectCategory == "MOTTAK")
                    {
                        DataSet ds;
                        ds = new DataSet();
                        s_msg = this.formactiveconn.GetDataSet(ds, "t142mottak", "select workflow_id, workflow_type from t142mottak where melding_id = " + SqlNumber(jtnode.NodeCode));
                        if (s_msg != "OK") { throw (new DatabaseException(s_msg)); }
                        if (ds.Tables["t142mottak"].Rows.Count > 0)
                        {
                            // A non-empty workflow_type overrides the type passed in, even when no
                            // workflow id is stored.
                            if (ds.Tables["t142mottak"].Rows[0]["workflow_type"].ToString().Length > 0)
                            {
                                s_wftype = ds.Tables["t142mottak"].Rows[0]["workflow_type"].ToString();
                            }

                            // An empty or "0" workflow_id means the message has no workflow yet.
                            if (ds.Tables["t142mottak"].Rows[0]["workflow_id"].ToString().Length > 0 && ds.Tables["t142mottak"].Rows[0]["workflow_id"].ToString() != "0")
                            {
                                i_workflowid = Convert.ToInt32(ds.Tables["t142mottak"].Rows[0]["workflow_id"]);
                            }
                        }
                        // A workflow node is built only when both an id and a type are known.
                        if (i_workflowid != -1 && s_wftype.Length > 0)
                        {
                            this.workflownode = new cNodeType();
                            this.workflownode.NodeCode = i_workflowid.ToString();
                            this.workflownode.NodeType = "WORKFLOW";
                            this.workflownode.ObjectCategory = "WF";
                            this.workflownode.ObjectCatType2 = s_wftype;
                        }
                        // For a message no question is asked, so a missing workflow is always
                        // created.
                        s_askavail = "Yes";
                    }
                    else if (jtnode.ObjectCategory == "WF") // If work flow already exist
                    {
                        // An existing workflow node is reused as is; Convert.ToInt32 throws on a
                        // non-numeric NodeCode, which ends in the general catch.
                        s_wftype = jtnode.ObjectCatType2;
                        i_workflowid = Convert.ToInt32(jtnode.NodeCode);
                        this.workflownode = jtnode;
                    }
                }
                else
                {
                    // With no node, the user is asked whether to start a new workflow.
                    s_askavail = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("NEWWFLOW"), cStartData.JTAppMainName);
                }

                if (i_workflowid == -1)
                {
                    if (s_askavail == "Yes") // New workflow
                    {
                        // PROSESS is the default object category passed to the type chooser; a job
                        // node gives ORDRE, which also selects the job update below.
                        string s_objectcat = "PROSESS";
                        if (jtnode != null && jtnode.ObjectCategory == "J")
                        {
                            s_objectcat = "ORDRE";
                        }
                        else if (jtnode != null && jtnode.ObjectCategory == "MOTTAK")
                        {
                            s_objectcat = "PROSESS";
                        }

                        // The type chooser appears only when neither the caller nor the lookups
                        // gave a type; a null choice throws Cancel and the form is disposed.
                        if (s_wftype.Length == 0) // Choose workflow type
                        {
#pragma warning disable CC0022 // Should dispose object
                            cJTGetWorkFlowType getwftype = new cJTGetWorkFlowType(this.formactiveconn, s_objectcat);
#pragma warning restore CC0022 // Should dispose object
                            getwftype.TopMost = true;
                            getwftype.ShowDialog();
                            if (getwftype.SkjemaChosen != null)
                            {
                                s_wftype = getwftype.SkjemaChosen;
                                getwftype.Dispose();
                                getwftype = null;
                            }
                            else
                            {
                                getwftype.Dispose();
                                getwftype = null;
                                throw (new DatabaseException("Cancel"));
                            }

                        }
                        // The new id comes from the object id sequence, so two users creating at
                        // once get different ids.
                        int i_newwf = 0;
                        s_msg = this.formactiveconn.NextObjectId(ref i_newwf);
                        if (s_msg != "OK") { throw (new DatabaseException(s_msg)); }
                        // Copies every setup id of the type as nr under the new workflow id. A
                        // type with no setup rows inserts nothing, but the job or message is still
                        // linked to the new id.
                        string s_sqlstr = "insert into t272workflow_data (workflow_id, nr, kategori) (select " + i_newwf.ToString() + ", id, kategori from t271workflow_setup where kategori = '" + SqlText(s_wftype) + "')";
                        this.formactiveconn.NewNonQueryCommand(s_sqlstr);
                        int recordsaffected = -1;
                        s_msg = this.formactiveconn.ExecuteNonQuerySQL(ref recordsaffected);
                        if (s_msg != "OK") { throw (new DatabaseException(s_msg)); }

                        // ORDRE is chosen only for a J node, so jtnode is non-null here.
                        if (s_objectcat == "ORDRE")
                        {
                            // Register new worlflow in job
                            s_sqlstr = "update t24jobb_historikk set workflow_id = " + i_newwf + " where objectid = " + SqlNumber(jtnode.NodeCode);
                            this.formactiveconn.NewNonQueryCommand(s_sqlstr);
                            recordsaffected = -1;
                            s_msg = this.formactiveconn.ExecuteNonQuerySQL(ref recordsaffected);
                            if (s_msg != "OK") { throw (new DatabaseException(s_msg)); }
                        }
                        else if (jtnode != null && jtnode.ObjectCategory == "MOTTAK")
                        {
                            // Register new worlflow in message
                            s_sqlstr = "update t142mottak set workflow_id = " + i_newwf + ", workflow_type = '" + SqlText(s_wftype) + "', status = 'P', statusdato = sysdate where melding_id = " + SqlNumber(jtnode.NodeCode);
                            // The message gets the new id and type, status 'P' and the database's
                            // sysdate as statusdato.
                            this.formactiveconn.NewNonQueryCommand(s_sqlstr);
                            recordsaffected = -1;
                            s_msg = this.formactiveconn.ExecuteNonQuerySQL(ref recordsaffected);
                            if (s_msg != "OK") { throw (new DatabaseException(s_msg)); }
                        }
                        // A new workflow node is built from the new id and the chosen type.
                        this.workflownode = new cNodeType();
                        this.workflownode.NodeCode = i_newwf.ToString();
                        this.workflownode.NodeType = "WORKFLOW";
                        this.workflownode.ObjectCategory = "WF";
                        this.workflownode.ObjectCatType2 = s_wftype;
                    }
                    else
                    {
                        // A No answer, whether for no node or for a job without a workflow, throws
                        // Cancel, and the form is disposed.
                        throw (new DatabaseException("Cancel"));
                    }
                }
                else // Add setup items missing from the existing workflow
                {
                    // Counts the setup ids of this type that have no matching (workflow_id, nr)
                    // row, and inserts only when at least one is missing, so an up-to-date
                    // workflow writes nothing. With setup ids 1, 2 and 3 and stored nr 1 and 2,
                    // the count is 1 and only nr 3 is inserted.
                    string s_sqlstr = "select count(*) from t271workflow_setup where kategori = '" + SqlText(s_wftype) + "' and (" + i_workflowid.ToString() + ", id) not in (select workflow_id, nr from t272workflow_data)";
                    int i_antall = -1;
                    s_msg = this.formactiveconn.GetInteger(s_sqlstr, ref i_antall);
                    if (s_msg != "OK") { throw (new DatabaseException(s_msg)); }
                    if (i_antall > 0)
                    {
                        s_sqlstr = "insert into t272workflow_data (workflow_id, nr, kategori) (select " + i_workflowid.ToString() + ", id, kategori from t271workflow_setup where kategori = '" + SqlText(s_wftype) + "' and (" + i_workflowid.ToString() + ", id) not in (select workflow_id, nr from t272workflow_data))";
                        this.formactiveconn.NewNonQueryCommand(s_sqlstr);
                        int recordsaffected = -1;
                        s_msg = this.formactiveconn.ExecuteNonQuerySQL(ref recordsaffected);
                        if (s_msg != "OK") { throw (new DatabaseException(s_msg)); }
                    }
                }
                #endregion
                
                // The ribbon form is set up only after all the workflow rows exist.
                InitializeRibbonForm("LOVSTD");

                #region Top label info
                cJTLabel label;
                label = new cJTLabel();
                label.Dock = DockStyle.Fill;
                label.Location = new Point(20, 10);
                label.Width = 330;
                label.Font = cJTFonts.JTBoldFont(14f);
                string s_desc;
                s_desc = "";

                // The description is read only when a type is known; with no type, s_desc stays
                // empty.
                if(s_wftype.Length > 0)
                {
                    s_msg = this.formactiveconn.GetText("select beskrivelse_" + cStartData.LangSuffix + " from t273workflow_types where kode = '" + SqlText(s_wftype) + "'", ref s_desc);
                    if (s_msg != "OK") { throw (new DatabaseException(s_msg)); }
                    }
                label.Text = cJTApplicationText.GetUserMessage("WFInfo") + " - " + s_desc;
                // The label ends up as the description, followed by " - " and the node name when
                // the node has one.
                label.Text = s_desc;
                if (jtnode != null)
                {
                    if(jtnode.NodeName != null && jtnode.NodeName.Length > 0)
                    { 
                    label.Text = label.Text + " - " + jtnode.NodeName;
                    }
                }
                #endregion

                grp_besl = new cJTGroupControl();
                grp_besl.Dock = DockStyle.Fill;
                Controls.Add(grp_besl);

                #region Top panel
                cJTPanelControl postoppanel = new cJTPanelControl();
                postoppanel.Height = 40;
                postoppanel.Dock = DockStyle.Top;
                Controls.Add(postoppanel);
                postoppanel.Controls.Add(label);
                #endregion

                #region Bottom panel
                cJTPanelControl posbottompanel = new cJTPanelControl();
                posbottompanel.Height = 50;
                posbottompanel.Dock = DockStyle.Bottom;
                Controls.Add(posbottompanel);

                cJTButton btn_ok;
                btn_ok = new cJTButton();
                // The only button is labelled from TBMClose and closes the form with OK.
                btn_ok.Text = cJTApplicationText.GetUserMessage("TBMClose");
                btn_ok.Size = new System.Drawing.Size(80, 25);
                btn_ok.Location = new Point(450, 10);
                btn_ok.Click += new EventHandler(btn_ok_Click);
                posbottompanel.Controls.Add(btn_ok);
                #endregion

                // s_skjcat must hold the type before AddDecisionTree reads it.
                this.s_skjcat = s_wftype;
                this.AddDecisionTree();

                this.Size = new System.Drawing.Size(1000, 600);
                this.StartPosition = FormStartPosition.CenterParent;
                this.AddRibbon();
            }
            catch (DatabaseException ex)
            {
                // No message is shown; the text stays in s_msg.
                s_msg = ex.DatabaseMessage;
                this.Dispose();
            }
            catch (Exception ex)
            {
                s_msg = ex.Message;
                this.Dispose();
            }
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            // Close is also called explicitly, so the form closes even when it was not shown as a
            // dialog.
            this.Close();
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            // Same as the cancel handler but with OK; this is the handler attached to the only
            // button.
            this.Close();
        }
    }
}
