/*
 * Shows the jobs related to a planned job in a tree and applies a job event to the ones the user
 * selects. The constructor chooses its query by the calling event. "NodeUpdated_JobRelNotAdded"
 * loads job specifications related to s_jsobj and stamps the given plan date on them.
 * "NodeUpdated_JobRelExists" loads the jobs already related to s_obj and takes the plan date from
 * that job. The copy button gathers the selected tree nodes and opens one transaction. It then
 * either runs the original event on each existing job, or plans the new ones and adds relation
 * rows for them to the planned job before saving it. Each node's work is committed or rolled back
 * on its own, and the form always closes with DialogResult.OK after a copy attempt.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using JTDBConn;
using JTLib;
using WELDEBEX;
using JTReports;
using JTCharts;
using JTUserMessage;
using eDOCSQuickViewer;



using JTWin32;
using LanviZo;
using DevExpress.XtraBars;
using DevExpress.XtraScheduler;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid;
using DevExpress.Utils;

using System.Collections;
using System.Data;
using System.Globalization;



namespace SeldaNex
{
    public class cJobPackage : cJTRibbonFormWindow
    {
        /// <summary>
        /// Set only on the "NodeUpdated_JobRelExists" path. It chooses the label and button texts
        /// and which branch btn_copy_Click runs.
        /// </summary>
        private bool b_jobsexist = false;
        private cJTTreeList ctl_tree;
        private cDBConn formactiveconn;
        /// <summary>
        /// Compared against "Execute", "ExecuteAndFinish", "Finish" and "ReadyForExec" to pick the
        /// button text, the tree node type and what the copy runs.
        /// </summary>
        private string s_orgevent = "";
        /// <summary>
        /// The job that receives the new relation rows when the related jobs are not yet added.
        /// </summary>
        private string s_plannedjobcode;
        /// <summary>
        /// Stamped onto every processed node as NodeDate before it is planned or has its event run.
        /// </summary>
        private DateTime dt_jobplandate;
        private cJTButton btn_copy;
        private cJTButton btn_cancel;

        #region Constructors

        #region cJobPackage
        public cJobPackage(cDBConn conn, string s_obj, string s_jsobj, DateTime d_jobdate, string s_event, string s_org)
        {
            string s_return = "OK";
            try
            {
                dt_jobplandate = d_jobdate;
                s_orgevent = s_org;
                formactiveconn = conn;
                s_plannedjobcode = s_obj;
                DataSet dsobj = new DataSet();
                // Only the "NodeUpdated_JobRelExists" path keeps this value, because the other
                // populating path replaces it with "JOBPACKAGELIST".
                string s_nodetype = "JPACKAGELIST";
                if (s_orgevent == "Execute" || s_orgevent == "ExecuteAndFinish")
                    s_nodetype = "JXPACKAGELIST";
                if (s_event == "NodeUpdated_JobRelNotAdded") // Kalt fra valg av jobb til forrbindelse
                {
                    s_nodetype = "JOBPACKAGELIST";
                    // objectid_b is selected twice, once as js_objectid, and plandato starts null
                    // so the loop below can fill it. The id goes through ToSqlNumber, so only
                    // integer text reaches the SQL.
                    s_return = formactiveconn.GetDataSet(ref dsobj, "t73rel_jobbspes", "select objectid_a, objectid_b, objectid_b as js_objectid, null as plandato from t73rel_jobbspes where objectid_a = " + ToSqlNumber(s_jsobj));
                    if (s_return != "OK")
                        throw new cDBException(s_return);
                    foreach (DataRow drow in dsobj.Tables["t73rel_jobbspes"].Rows)
                    {
                        drow["plandato"] = dt_jobplandate;
                    }
                }
                else if (s_event == "NodeUpdated_JobRelExists") // Kalt fra valg av jobb til forrbindelse
                {
                    b_jobsexist = true;
                    // Joins each relation row to its job history row to read the planned and
                    // started dates.
                    s_return = formactiveconn.GetDataSet(ref dsobj, "t231jobb_rel", "select a_objectid, b_objectid, b_objectid as objectid, j.plan_dato as plandato, j.pabegynt_dato as utfdato from t231jobb_rel r, t24jobb_historikk j where a_objectid = " + ToSqlNumber(s_obj) + " and r.b_objectid = j.objectid");
                    if (s_return != "OK")
                        throw new cDBException(s_return);
                    // The date of the job itself replaces the d_jobdate argument on this path; the
                    // temporary cJob is disposed right after.
                    cJob joba = new cJob(conn, s_obj);
                    dt_jobplandate = joba.JobDate();
                    joba.Dispose();
                }
                // Form
                InitializeRibbonForm("LOVSTD");

                // Connect to the custom ribbon functions
                jtribbonclicked += new EventHandler(cCopyAnalysisWindow_jtribbonclicked);

                // Tree
                ctl_tree = new cJTTreeList();
                ctl_tree.Name = "ctl_tree";
                ctl_tree.Dock = System.Windows.Forms.DockStyle.Fill;
                ctl_tree.JTImageList = new cJTImageList();
                // For any other s_event value the tree is created but left empty.
                if (s_event == "NodeUpdated_JobRelNotAdded")
                {
                    ctl_tree.PopuLateList(dsobj, s_nodetype, false, true);
                    ctl_tree.ExpandAll(null);
                }
                else if (s_event == "NodeUpdated_JobRelExists")
                {
                    ctl_tree.PopuLateList(dsobj, s_nodetype, false, true);
                    // Unlike the other branch, expansion is left to the list data setting instead
                    // of expanding every node now.
                    ctl_tree.ExpandListData = true;
                }
                // The tree is added before the top-docked panel, so WinForms lays out the panel
                // first and the fill-docked tree takes the remaining space.
                Controls.Add(ctl_tree);

                // Bottom panel
                cJTPanelControl pnlBot = new cJTPanelControl();
                pnlBot.Height = 105;
                pnlBot.Dock = DockStyle.Top;
                Controls.Add(pnlBot);

                // Message
                cJTLabel lblMessage = new cJTLabel();
                lblMessage.Location = new System.Drawing.Point(10, 10);
                lblMessage.Size = new System.Drawing.Size(500, 50);
                // Default text; it is replaced below when related jobs already exist.
                lblMessage.Text = cJTApplicationText.GetUserMessage("RELJOBEXISTS");
                pnlBot.Controls.Add(lblMessage);

                // Copy / Cancel button
                btn_copy = new cJTButton();
                btn_copy.Location = new System.Drawing.Point(10, 70);
                btn_copy.Size = new System.Drawing.Size(500, 25);
                // For an s_orgevent outside the three listed values, the button text is left unset
                // on this path.
                if (b_jobsexist)
                {
                    lblMessage.Text = cJTApplicationText.GetUserMessage("RELJOBEXISTSEXECUTE");
                    if (s_orgevent == "Execute" || s_orgevent == "ExecuteAndFinish")
                        btn_copy.Text = cJTApplicationText.GetUserMessage("EXECRELJOBS");
                    else if (s_orgevent == "Finish")
                        btn_copy.Text = cJTApplicationText.GetUserMessage("CLOSERELJOBS");
                    else if (s_orgevent == "ReadyForExec")
                        btn_copy.Text = cJTApplicationText.GetUserMessage("READYRELJOBS");
                }
                else
                {
                    btn_copy.Text = cJTApplicationText.GetUserMessage("PLANRELJOBS");
                }
                btn_copy.Click += new EventHandler(btn_copy_Click);
                pnlBot.Controls.Add(btn_copy);


                btn_cancel = new cJTButton();
                btn_cancel.Location = new System.Drawing.Point(550, 10);
                btn_cancel.Size = new System.Drawing.Size(100, 25);
                btn_cancel.Text = cJTApplicationText.GetUserMessage("MCancel");
                btn_cancel.Click += new EventHandler(btn_cancel_Click);
                pnlBot.Controls.Add(btn_cancel);

                Size = new System.Drawing.Size(700, 500);

                // Added last, after the tree and panel are in Controls.
                AddRibbon();
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
                // Failure in the constructor marks the dialog cancelled and disposes it before the
                // caller can show it.
                this.DialogResult = DialogResult.Cancel;
                this.Dispose();
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
                this.DialogResult = DialogResult.Cancel;
                this.Dispose();
            }
        }
        #endregion cJobPackage
        #endregion Constructors

        #region Methods

        #region ToSqlNumber
        private static string ToSqlNumber(string s_value)
        {
            // NumberStyles.Integer allows surrounding whitespace and a leading sign but no decimal
            // point or thousands separator. For example, " 42 " gives "42", while "4.2" throws a
            // FormatException that the constructor's general catch reports.
            return decimal.Parse(s_value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }
        #endregion ToSqlNumber

        #region btn_cancel_Click
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion btn_cancel_Click

        #region btn_copy_Click
        private void btn_copy_Click(object sender, EventArgs e)
        {
            Cursor = System.Windows.Forms.Cursors.WaitCursor;
            string s_return = "OK";
            try
            {
                ArrayList nodes = new ArrayList();

                // Only top-level nodes and their direct children are examined.
                foreach (TreeListNode node in ctl_tree.Nodes)
                {
                    bool b_selected = false;
                    // When a "VELG" column exists, selection is read from column 0 and must have
                    // the exact text "True"; otherwise the node's checkbox state is used.
                    if (ctl_tree.Columns["VELG"] != null)
                        b_selected = node[0] != null && node[0].ToString() == "True" ? true : false;
                    else
                        b_selected = node.Checked;
                    if (b_selected)
                    {
                        if (node.Tag != null)
                        {
                            if (s_orgevent == "Execute" || s_orgevent == "ExecuteAndFinish")
                            {
                                // For the Execute events the body text is taken from column 3 on
                                // top-level nodes and from column 2 on child nodes, and stored in
                                // NodeProperty4 of the node's tag.
                                if (ctl_tree.Columns.Count > 3)
                                {
                                    if (node[3] != null)
                                        ((cNodeType)node.Tag).NodeProperty4 = node[3].ToString();
                                }
                            }
                            nodes.Add((cNodeType)node.Tag);
                        }
                    }
                    else
                    {
                        // Children are looked at only when their parent is not selected, and the
                        // break below keeps only the first selected child. For example, an
                        // unchecked parent with children A (unchecked), B and C (both checked)
                        // contributes just B.
                        if (node.Nodes.Count > 0)
                        {
                            foreach (TreeListNode cnode in node.Nodes)
                            {
                                b_selected = false;
                                if (ctl_tree.Columns["VELG"] != null)
                                    b_selected = cnode[0] != null && cnode[0].ToString() == "True" ? true : false;
                                else
                                    b_selected = cnode.Checked;
                                if (b_selected)
                                {
                                    if (cnode.Tag != null)
                                    {
                                        cNodeType nodeType = cNodeType.CopyNode((cNodeType)cnode.Tag);
                                        if (s_orgevent == "Execute" || s_orgevent == "ExecuteAndFinish")
                                        {
                                            if (ctl_tree.Columns.Count > 2)
                                            {
                                                if (cnode[2] != null)
                                                    ((cNodeType)cnode.Tag).NodeProperty4 = cnode[2].ToString();
                                            }
                                        }
                                        nodes.Add((cNodeType)cnode.Tag);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                }
                // One BeginTransaction precedes both branches, while Commit or Rollback is then
                // called after each node.
                formactiveconn.BeginTransaction();
                if (b_jobsexist)
                {
                    bool b_error = false;
                    //Vi lar konstruksjonene over være, ikke slette dem selv om de ser unødvendige ut. 
                    //Dette må man gjøre for at jobber koplet til SJO og SKO ikke skal bli registrerer to ganger
                    for (int i = 0; i < nodes.Count; i++)
                    {
                        bool b_transroll = false;
                        cNodeType node = (cNodeType)nodes[i];
                        node.NodeDate = dt_jobplandate;
                        bool b_finish = false;
                        string s_jobevent = s_orgevent;
                        // "ExecuteAndFinish" runs as an "Execute" event followed by a separate
                        // "Finish" event on the same node.
                        if (s_orgevent == "ExecuteAndFinish")
                        {
                            // Each job is executed first and then finished.
                            s_jobevent = "Execute";
                            b_finish = true;
                        }
                        string s_body = null;
                        if (s_jobevent == "Execute")
                        {
                            s_body = node.NodeProperty4;
                        }
                        // Only a "Cancel" return is counted as a failure here; any other returned
                        // string lets the node's work be committed.
                        s_return = cJob.DecodeJobEvent(formactiveconn, ref node, s_jobevent, true, true, s_body);
                        if (s_return == "Cancel")
                        {
                            b_error = true;
                            b_transroll = true;
                        }
                        if (b_finish)
                        {
                            // The second "Finish" step runs only when cStartData.CheckModule
                            // reports "PARAM_JOBAPPROV", and it reuses the same body text.
                            if (JTLib.cStartData.CheckModule("PARAM_JOBAPPROV"))
                            {
                                s_return = cJob.DecodeJobEvent(formactiveconn, ref node, "Finish", true, true, s_body);
                                if (s_return == "Cancel")
                                {
                                    b_error = true;
                                    b_transroll = true;
                                }
                            }
                        }
                        if (!b_transroll)
                            formactiveconn.Commit();
                        else
                            formactiveconn.Rollback();
                    }
                    // Failures are reported once, after all nodes are processed, not per node.
                    if (b_error)
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("RELJOBSPLANNEDERROR"));
                }
                else
                {
                    // Gatherer alle jobber som lukal legges til SJO eller SKO og legger dem til til slutt
                    ArrayList jobslist = new ArrayList();

                    bool b_error = false;
                    for (int i = 0; i < nodes.Count; i++)
                    {
                        bool b_transroll = false;
                        cNodeType node = (cNodeType)nodes[i];
                        // Only "JOBBSPES" and "ESTIMATEDJOB" nodes are planned. Other node types
                        // go straight into the relation list, and nodes whose planning returns
                        // "Cancel" are left out of it.
                        if (node.NodeType == "JOBBSPES" || node.NodeType == "ESTIMATEDJOB")
                        {
                            node.NodeDate = dt_jobplandate;
                            s_return = cJob.DecodeJobEvent(formactiveconn, ref node, "Plan", true, true, null);
                            if (s_return == "Cancel")
                            {
                                b_error = true;
                                b_transroll = true;
                            }
                            else
                                jobslist.Add(node);
                        }
                        else
                            jobslist.Add(node);
                        if (!b_transroll)
                            formactiveconn.Commit();
                        else
                            formactiveconn.Rollback();
                    }

                    // Legg til jobbene til SJO OR SKO helt til slutt
                    if (jobslist.Count > 0)
                    {
                        // The planned job is loaded once, and all relation rows are appended to
                        // its "t231jobb_rel" table before a single Save. If that table is absent,
                        // no rows are added but Save still runs.
                        cJob joba = new cJob(formactiveconn, s_plannedjobcode);
                        DataTable dtab = joba.DSObject.Tables["t231jobb_rel"];
                        if (dtab != null)
                        {
                            for (int i = 0; i < jobslist.Count; i++)
                            {
                                DataRow drow1 = dtab.NewRow();
                                // NodeCode becomes the related job id, and NodeProperty1 becomes
                                // the relation type.
                                drow1["b_objectid"] = ((cNodeType)jobslist[i]).NodeCode;
                                drow1["reltype"] = ((cNodeType)jobslist[i]).NodeProperty1;
                                dtab.Rows.Add(drow1);
                            }
                        }
                        s_return = joba.Save();
                        // A failed save throws, and the catch below rolls back and shows the
                        // message.
                        if (s_return != "OK")
                            throw new cDBException(s_return);
                        formactiveconn.Commit();
                        // Automatisk epost
                        cObjectForm.CheckAutoSendEMail(joba);

                    }
                    if (b_error)
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("RELJOBSPLANNEDERROR"));
                }
            }
            catch (cDBException ex)
            {
                // Rolls back whatever remains open before reporting the error.
                formactiveconn.Rollback();
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                formactiveconn.Rollback();
                cUserMessage.ShowMessage(ex.Message);
            }
            finally
            {
                Cursor = System.Windows.Forms.Cursors.Default;
                // Runs on every path, so the caller sees DialogResult.OK even when an error was
                // shown.
                this.DialogResult = DialogResult.OK;
                Close();
            }
        }
        #endregion btn_copy_Click

        #region RibbonEvents
        #region cCopyAnalysisWindow_jtribbonclicked
        // ReadForm on custom ribbon
        private void cCopyAnalysisWindow_jtribbonclicked(object sender, EventArgs e)
        {
            // The cast assumes the ribbon raises this event with cJTEventArgs; any other EventArgs
            // type throws InvalidCastException here.
            cJTEventArgs e_1 = (cJTEventArgs)e;
            if (e_1.EventType == "Copy")
            {
            }
        }
        #endregion
        #endregion RibbonEvents
        #endregion Methods

    }
}
