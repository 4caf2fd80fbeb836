/*
 * Opens the workflow instance for a calling node, or creates one, and shows it as a decision tree.
 * The constructor resolves the workflow id and category from the node. For "J" it looks in the job
 * history, then in workflow relations. For "MOTTAK" it looks in t142mottak, a "WF" node is used
 * directly, and a null node leads to a question to the user. When no id is found and creation is
 * allowed, it may ask for a category and takes a new id from the object sequence. It then copies
 * the category's setup steps from t271workflow_setup into t272workflow_data and links the id back
 * to the job or message row. An existing instance instead gets any missing setup steps. After that
 * the title, the tree and a close button are built, and "NodeAdded" events from the tree link a
 * step to an object once.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using JTDBConn;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
    public class cJTWorkFlowForm : cJTRibbonFormWindow
    {
        /// <summary>
        /// Group control that hosts the decision tree; it fills the space between the top and
        /// bottom panels.
        /// </summary>
        private cJTGroupControl grp_besl;
        /// <summary>
        /// Container that AddRiskMatrix docks the risk matrix into; it must exist before that
        /// method runs.
        /// </summary>
        private cJTGroupControl grp_risiko;
        private cAnalysisGraphicForm decisiontree;
        private cAnalysisRiskMatrixTabForm riskmatrix;
        /// <summary>
        /// Workflow category handed to the decision tree; the constructor sets it just before
        /// AddDecisionTree.
        /// </summary>
        private string s_skjcat = "";
        /// <summary>
        /// Describes the workflow instance: NodeCode is the workflow id as text, ObjectCategory
        /// "WF" and ObjectCatType2 the category. It is null until the constructor resolves or
        /// creates it.
        /// </summary>
        private WELDEBEX.cNodeType workflownode = null;
        /// <summary>
        /// The node the form was opened for; may be null.
        /// </summary>
        private WELDEBEX.cNodeType callingobjectnode = null;


        private JTDBConn.cDBConn formactiveconn;

        private WELDEBEX.cObject dbval_object = null;

        /// <summary>
        /// Reads through to the decision tree, so it is only usable after the constructor has built
        /// the tree.
        /// </summary>
        public string ChosenValue
        {
            // Return value chosen
            get { return decisiontree.ChosenValue; }
        }

        // Escapes a value for use inside a quoted SQL literal
        private static string SqlText(object value)
        {
            // Example: O'Neil becomes O''Neil, and null becomes an empty string.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Builds a risk matrix for the current category with the "kvittskjema" context and docks
        /// it to fill grp_risiko.
        /// </summary>
        private void AddRiskMatrix()
        {
            string s_myval = s_skjcat;

            riskmatrix = new cAnalysisRiskMatrixTabForm(formactiveconn, dbval_object, "kvittskjema", s_skjcat, "A", false);
            riskmatrix.Dock = DockStyle.Fill;
            grp_risiko.Controls.Add(riskmatrix);
        }

        /// <summary>
        /// Passes a new empty object, the "objekter" context, the category, mode "WF" and both
        /// nodes. It subscribes to item changes so that added nodes get linked to their workflow
        /// step.
        /// </summary>
        private void AddDecisionTree()
        {
            decisiontree = new cAnalysisGraphicForm(formactiveconn, new WELDEBEX.cObject(), "objekter", s_skjcat, false, "", "WF", workflownode, callingobjectnode);
            decisiontree.jtworkflowitemchanged += new EventHandler(decisiontree_jtworkflowitemchanged);
            decisiontree.Dock = DockStyle.Fill;
            grp_besl.Controls.Add(decisiontree);
        }

        /// <summary>
        /// Acts only when the args carry a node and a tag whose exact type is cDecisionElement, and
        /// the event type is "NodeAdded". Args of any other type make the cast throw, and the
        /// general catch shows that message.
        /// </summary>
        void decisiontree_jtworkflowitemchanged(object sender, EventArgs e)
        {
            string s_ret = "OK";

            try
            {

                if (((WELDEBEX.cJTEventArgs)e).EventNode != null && ((WELDEBEX.cJTEventArgs)e).EventTag != null)
                {
                    WELDEBEX.cNodeType nt = ((WELDEBEX.cJTEventArgs)e).EventNode;
                    if (((WELDEBEX.cJTEventArgs)e).EventTag != null && ((WELDEBEX.cJTEventArgs)e).EventTag.GetType() == typeof(JTLib.cDecisionElement))
                    {
                        JTLib.cDecisionElement elg = (JTLib.cDecisionElement)((WELDEBEX.cJTEventArgs)e).EventTag;
                        if (elg != null)
                        {
                            if (((WELDEBEX.cJTEventArgs)e).EventType == "NodeAdded")
                            {

                                // Looks up the step row by the workflow id and the element ID;
                                // this needs workflownode to be set, which the constructor does
                                // before it builds the tree.
                                DataSet ds = new DataSet();

                                // Check if element already is linked to an object - in that case no need to link it again
                                s_ret = formactiveconn.GetDataSet(ref ds, "t272workflow_data", "select rel_kategori, rel_objectid, status from t272workflow_data where workflow_id = '" + SqlText(workflownode.NodeCode) + "' and nr = '" + SqlText(elg.ID) + "'");
                                if (s_ret != "OK")
                                {
                                    throw new JTDBConn.cDBException(s_ret);
                                }

                                string s_relkat = "";
                                string s_relobj = "";
                                string s_stat = "";
                                // With no matching row, all three values stay empty, so the update
                                // below runs but matches no row.
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    s_relkat = ds.Tables[0].Rows[0]["rel_kategori"].ToString();
                                    s_relobj = ds.Tables[0].Rows[0]["rel_objectid"].ToString();
                                    s_stat = ds.Tables[0].Rows[0]["status"].ToString();
                                }

                                string s_update = "No";

                                // && binds tighter than ||, so the step is left alone when both
                                // relation fields are filled or when any status is set. Example:
                                // rel_kategori "J", an empty rel_objectid and an empty status lead
                                // to an update.
                                if (s_relkat.Length > 0 && s_relobj.Length > 0 || s_stat.Length > 0)
                                {
                                }
                                else // Update t272workflow_data
                                {
                                    s_update = "Yes";
                                }
                                if (s_update == "Yes")
                                {
                                    // Marks the step with status 'O' and records the added node's
                                    // category and code as its related object.
                                    string s_upd = "update t272workflow_data set status = 'O', rel_kategori = '" + SqlText(nt.ObjectCategory) + "', rel_objectid = '" + SqlText(nt.NodeCode) + "' where workflow_id = '" + SqlText(workflownode.NodeCode) + "' and nr = '" + SqlText(elg.ID) + "'";
                                    formactiveconn.NewNonQueryCommand(s_upd);
                                    int i_ant = -1;
                                    // i_ant receives the affected row count, which is not checked.
                                    s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ant);
                                    if (s_ret != "OK")
                                    {
                                        throw new JTDBConn.cDBException(s_ret);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (JTDBConn.cDBException db)
            {
                // Database errors are shown with the application name as the title.
                JTUserMessage.cUserMessage.ShowMessage(db.JTMessage, JTLib.cStartData.JTAppMainName);
            }
            catch (Exception ex)
            {
                JTUserMessage.cUserMessage.ShowMessage(ex.Message, JTLib.cStartData.JTAppMainName);
            }
        }
        private void SetFields()
        {
        }

        #region Initialize database
        #endregion

        #region Constructor
        /// <summary>
        /// s_type is the starting category; a category stored with an existing workflow replaces
        /// it.
        /// </summary>
        public cJTWorkFlowForm(JTDBConn.cDBConn conn, string s_type, WELDEBEX.cNodeType jtnode)
        {
            string s_ret = "OK";

            // -1 means no existing workflow has been found yet and leads to the creation branch
            // below.
            int i_workflow_id = -1;
            string s_workflow_kategori = s_type;
            callingobjectnode = jtnode;

            try
            {

                formactiveconn = conn;
                // "Yes" allows a new workflow to be created when no id is found.
                string s_make = "No";

                DataSet ds;
                if (jtnode != null)
                {
                    if (jtnode.ObjectCategory == "J")
                    {
                        ds = new DataSet();
                        // First source for a job: its history row joined to the workflow data; the
                        // first row gives the id and category.
                        s_ret = formactiveconn.GetDataSet(ref ds, "t24jobb_historikk", "select j.workflow_id, w.kategori from t24jobb_historikk j, t272workflow_data w where j.workflow_id = w.workflow_id and j.objectid = '" + SqlText(jtnode.NodeCode) + "'");
                        if (s_ret != "OK")
                        {
                            throw new JTDBConn.cDBException(s_ret);
                        }

                        if (ds.Tables["t24jobb_historikk"].Rows.Count > 0)
                        {
                            s_workflow_kategori = ds.Tables["t24jobb_historikk"].Rows[0]["kategori"].ToString();
                            i_workflow_id = Convert.ToInt32(ds.Tables["t24jobb_historikk"].Rows[0]["workflow_id"]);
                            workflownode = new WELDEBEX.cNodeType();
                            workflownode.NodeCode = i_workflow_id.ToString();
                            workflownode.NodeType = "WORKFLOW";
                            workflownode.ObjectCategory = "WF";
                            workflownode.ObjectCatType2 = s_workflow_kategori;
                        }
                        else
                        {
                            // Fallback for a job: a workflow step whose relation points at this
                            // job.
                            s_ret = formactiveconn.GetDataSet(ref ds, "t272workflow_data", "select workflow_id, kategori from t272workflow_data where rel_kategori = 'J' and rel_objectid = '" + SqlText(jtnode.NodeCode) + "'");
                            if (s_ret != "OK")
                            {
                                throw new JTDBConn.cDBException(s_ret);
                            }
                            if (ds.Tables["t272workflow_data"].Rows.Count > 0)
                            {
                                s_workflow_kategori = ds.Tables["t272workflow_data"].Rows[0]["kategori"].ToString();
                                i_workflow_id = Convert.ToInt32(ds.Tables["t272workflow_data"].Rows[0]["workflow_id"]);
                                workflownode = new WELDEBEX.cNodeType();
                                workflownode.NodeCode = i_workflow_id.ToString();
                                workflownode.NodeType = "WORKFLOW";
                                workflownode.ObjectCategory = "WF";
                                workflownode.ObjectCatType2 = s_workflow_kategori;
                            }
                            else
                            {
                                // Neither source found a workflow, so the user is asked whether to
                                // create one; the answer string becomes s_make.
                                s_make = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("WFNOTFOUNDJOB"), JTLib.cStartData.JTAppMainName);
                            }
                        }
                    }
                    else if (jtnode.ObjectCategory == "MOTTAK")
                    {
                        ds = new DataSet();
                        s_ret = formactiveconn.GetDataSet(ref ds, "t142mottak", "select workflow_id, workflow_type from t142mottak where melding_id = '" + SqlText(jtnode.NodeCode) + "'");
                        if (s_ret != "OK")
                        {
                            throw new JTDBConn.cDBException(s_ret);
                        }
                        if (ds.Tables["t142mottak"].Rows.Count > 0)
                        {
                            // The stored workflow_type replaces the category only when it is
                            // non-empty. A workflow_id is taken only when it is non-empty and not
                            // "0", so "0" leaves the id at -1 and a new workflow is created.
                            if (ds.Tables["t142mottak"].Rows[0]["workflow_type"].ToString().Length > 0)
                            {
                                s_workflow_kategori = ds.Tables["t142mottak"].Rows[0]["workflow_type"].ToString();
                            }
                            if (ds.Tables["t142mottak"].Rows[0]["workflow_id"].ToString().Length > 0 && ds.Tables["t142mottak"].Rows[0]["workflow_id"].ToString() != "0")
                            {
                                i_workflow_id = Convert.ToInt32(ds.Tables["t142mottak"].Rows[0]["workflow_id"]);
                            }
                        }
                        // The workflow node is built only when both the id and the category are
                        // known.
                        if (i_workflow_id != -1 && s_workflow_kategori.Length > 0)
                        {
                            workflownode = new WELDEBEX.cNodeType();
                            workflownode.NodeCode = i_workflow_id.ToString();
                            workflownode.NodeType = "WORKFLOW";
                            workflownode.ObjectCategory = "WF";
                            workflownode.ObjectCatType2 = s_workflow_kategori;
                        }
                        // For messages, creation is always allowed, without asking the user.
                        s_make = "Yes";
                    }
                    else if (jtnode.ObjectCategory == "WF")
                    {
                        // A "WF" node is reused as it is; its NodeCode must parse as an integer.
                        s_workflow_kategori = jtnode.ObjectCatType2;
                        i_workflow_id = Convert.ToInt32(jtnode.NodeCode);
                        workflownode = jtnode;
                    }
                }
                else
                {
                    // Without a calling node, the user decides whether a new workflow is made.
                    s_make = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("NEWWFLOW"), JTLib.cStartData.JTAppMainName);
                }

                if (i_workflow_id == -1)
                {
                    if (s_make == "Yes")
                    {

                        // Context for the type picker: "ORDRE" for a job node, "PROSESS"
                        // otherwise.
                        string s_event = "PROSESS";
                        if (jtnode != null && jtnode.ObjectCategory == "J")
                        {
                            s_event = "ORDRE";
                        }
                        else if (jtnode != null && jtnode.ObjectCategory == "MOTTAK")
                        {
                            s_event = "PROSESS";
                        }

                        // The category picker opens only when no category is known yet. A null
                        // choice means it was closed without one, and the "Cancel" exception then
                        // disposes this form.
                        if (s_workflow_kategori.Length == 0)
                        {
                            cJTGetWorkFlowType getwftype = new cJTGetWorkFlowType(formactiveconn, s_event);
                            getwftype.TopMost = true;
                            getwftype.ShowDialog();
                            if (getwftype.SkjemaChosen != null)
                            {
                                s_workflow_kategori = getwftype.SkjemaChosen;
                                getwftype.Dispose();
                                getwftype = null;
                            }
                            else
                            {
                                getwftype.Dispose();
                                getwftype = null;
                                throw new JTDBConn.cDBException("Cancel");
                            }
                        }

                        // The new workflow_id comes from the object id sequence, so two clients
                        // creating at the same time get different ids.
                        int i_new_wf_id = 0;
                        s_ret = formactiveconn.NextObjectId(ref i_new_wf_id);
                        if (s_ret != "OK")
                        {
                            throw new JTDBConn.cDBException(s_ret);
                        }


                        string s_cmd;

                        // Copies every setup step of the category into the new instance, with the
                        // setup id becoming nr. A category with no setup rows inserts nothing, and
                        // creation goes on.
                        s_cmd = "insert into t272workflow_data (workflow_id, nr, kategori) (select " + i_new_wf_id.ToString() + ", id, kategori from t271workflow_setup where kategori = '" + SqlText(s_workflow_kategori) + "')";
                        formactiveconn.NewNonQueryCommand(s_cmd);
                        s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_workflow_id);
                        if (s_ret != "OK")
                        {
                            throw new JTDBConn.cDBException(s_ret);
                        }

                        // "ORDRE" is only set for a non-null job node, so jtnode.NodeCode is safe
                        // to read here.
                        if (s_event == "ORDRE")
                        {
                            s_cmd = "update t24jobb_historikk set workflow_id = " + i_new_wf_id.ToString() + " where objectid = '" + SqlText(jtnode.NodeCode) + "'";
                            formactiveconn.NewNonQueryCommand(s_cmd);
                            s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_workflow_id);
                            if (s_ret != "OK")
                            {
                                throw new JTDBConn.cDBException(s_ret);
                            }
                        }
                        else if (jtnode != null && jtnode.ObjectCategory == "MOTTAK")
                        {
                            // Links the message to the new workflow and sets its status to 'P'
                            // with the current database date.
                            s_cmd = "update t142mottak set workflow_id = " + i_new_wf_id.ToString() + ", workflow_type = '" + SqlText(s_workflow_kategori) + "', status = 'P', statusdato = sysdate where melding_id = '" + SqlText(jtnode.NodeCode) + "'";
                            formactiveconn.NewNonQueryCommand(s_cmd);
                            s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_workflow_id);
                            if (s_ret != "OK")
                            {
                                throw new JTDBConn.cDBException(s_ret);
                            }
                        }

                        // The created workflow becomes the node passed to the tree and used by the
                        // item-changed handler.
                        workflownode = new WELDEBEX.cNodeType();
                        workflownode.NodeCode = i_new_wf_id.ToString();
                        workflownode.NodeType = "WORKFLOW";
                        workflownode.ObjectCategory = "WF";
                        workflownode.ObjectCatType2 = s_workflow_kategori;
                    }
                    else
                    {
                        // The user declined to create a workflow; the catch below disposes the
                        // form.
                        throw new JTDBConn.cDBException("Cancel");
                    }
                }
                else
                {
                    // Counts setup steps not yet present in this instance, using a row-value NOT
                    // IN. Example: setup ids 1 to 5 with instance rows 1 to 3 give 2, and the
                    // insert below then adds steps 4 and 5.
                    string s_test = "select count(*) from t271workflow_setup where kategori = '" + SqlText(s_workflow_kategori) + "' and (" + i_workflow_id.ToString() + ", id) not in (select workflow_id, nr from t272workflow_data)";
                    int i_ant = -1;
                    s_ret = formactiveconn.GetInteger(s_test, ref i_ant);
                    if (s_ret != "OK")
                    {
                        throw new JTDBConn.cDBException(s_ret);
                    }
                    if (i_ant > 0)
                    {
                        string s_cmd;

                        s_cmd = "insert into t272workflow_data (workflow_id, nr, kategori) (select " + i_workflow_id.ToString() + ", id, kategori from t271workflow_setup where kategori = '" + SqlText(s_workflow_kategori) + "' and (" + i_workflow_id.ToString() + ", id) not in (select workflow_id, nr from t272workflow_data))";
                        formactiveconn.NewNonQueryCommand(s_cmd);
                        s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_workflow_id);
                        if (s_ret != "OK")
                        {
                            throw new JTDBConn.cDBException(s_ret);
                        }
                    }
                }



                // Initialize form
                InitializeRibbonForm("LOVSTD");

                cJTLabel lbl_title = new cJTLabel();
                lbl_title.Dock = DockStyle.Fill;
                lbl_title.Location = new Point(20, 10);
                lbl_title.Width = 330;
                lbl_title.Font = FDVLib.cJTFonts.JTBoldFont(14);

                string s_skjtype = "";
                // The title text is the workflow type description in the user's language; with no
                // category it stays empty.
                if (s_workflow_kategori.Length > 0)
                {
                    JTDBConn.cDBConn conn1 = formactiveconn;
                    s_ret = conn1.GetText("select beskrivelse_" + JTLib.cStartData.LangSuffix + " from t273workflow_types where kode = '" + SqlText(s_workflow_kategori) + "'", ref s_skjtype);
                    if (s_ret != "OK")
                    {
                        throw new JTDBConn.cDBException(s_ret);
                    }
                }
                lbl_title.Text = JTLib.cJTApplicationText.GetUserMessage("WFInfo") + " - " + s_skjtype;
                lbl_title.Text = s_skjtype;
                // The calling node's name is appended when it has one.
                if (jtnode != null && jtnode.NodeName != null && jtnode.NodeName.Length > 0)
                {
                    lbl_title.Text = lbl_title.Text + " - " + jtnode.NodeName;
                }

                // The fill control is added before the top and bottom panels. WinForms lays out
                // docked controls from the last added, so the panels take their edges first and
                // the group fills what remains.
                grp_besl = new cJTGroupControl();
                grp_besl.Dock = DockStyle.Fill;
                this.Controls.Add(grp_besl);

                cJTPanelControl top_panel = new cJTPanelControl();
                top_panel.Height = 40;
                top_panel.Dock = DockStyle.Top;
                this.Controls.Add(top_panel);
                top_panel.Controls.Add(lbl_title);

                cJTPanelControl bot_panel = new cJTPanelControl();
                bot_panel.Height = 50;
                bot_panel.Dock = DockStyle.Bottom;
                this.Controls.Add(bot_panel);

                cJTButton btn_ok = new cJTButton();
                btn_ok.Text = JTLib.cJTApplicationText.GetUserMessage("TBMClose");
                btn_ok.Size = new Size(80, 25);
                // Placed near the right of the bottom panel for the 1000 px wide form set below.
                btn_ok.Location = new Point(450, 10);
                btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
                bot_panel.Controls.Add(btn_ok);

                // Add decisiontree
                s_skjcat = s_workflow_kategori;
                // s_skjcat and workflownode must both be set before this call, because the tree is
                // built from them.
                AddDecisionTree();

                this.Size = new Size(1000, 600);
                this.StartPosition = FormStartPosition.CenterParent;

                AddRibbon();
            }
            catch (JTDBConn.cDBException db)
            {
                // Any failure, including a cancel, disposes the form without a message, so a
                // caller should check IsDisposed before showing it.
                this.Dispose();
            }
            catch (Exception ex)
            {
                this.Dispose();
            }
        }
        #endregion

        // Cancel button
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        // OK button
        private void btn_ok_Click(object sender, EventArgs e)
        {
            // Closes the form with DialogResult OK; this is the handler for the close button built
            // in the constructor.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
