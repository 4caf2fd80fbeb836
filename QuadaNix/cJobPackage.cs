/*
 * Shows the jobs related to a job in a checkable tree and, for the ones the user picks, either
 * plans them and links them to the job or runs an event such as Execute, Finish or ReadyForExec on
 * jobs already linked. The constructor chooses the mode from the event name, loads the rows and
 * builds the tree, label and buttons; btn_copy_Click then collects the checked nodes and sends
 * each one through cJob.DecodeJobEvent on the shared connection, committing or rolling back node
 * by node. cCounterFormatter is a formatter that turns a value into a condition name or a location
 * by looking it up in the database.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Xml.Linq;
using System.Collections;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.Security.Resources;
using DevExpress.XtraScheduler.Native;
using FDVLib;
using QuadaNix;
using FDVSQL;
using FDVDBLobs;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using SeldaNex;



namespace QuadaNix
{
    public class cJobPackage : cJTRibbonFormWindow
    {
        private cJTTreeList ctl_tree;
        /// <summary>
        /// Connection passed in by the caller; it is used for every query, the transaction and each
        /// cJob built here.
        /// </summary>
        DatabaseHandler formactiveconn = null;
        /// <summary>
        /// Object id of the job this dialog works for; plan mode loads this job again to add the
        /// new relation rows.
        /// </summary>
        string s_plannedjobcode = "";
        string s_orgevent = "";
        /// <summary>
        /// Date given to every processed node; in the existing-relations mode it is replaced by the
        /// job's own date.
        /// </summary>
        DateTime dt_jobplandate;
        /// <summary>
        /// True only for the "NodeUpdated_JobRelExists" event; the click handler then runs the
        /// original event on linked jobs instead of planning new ones.
        /// </summary>
        bool b_jobsexist = false;
        cJTButton btn_copy;
        cJTButton btn_cancel;
        /// <summary>
        /// s_obj is the job id, s_jsobj the id used to find related rows when none are linked yet,
        /// s_event picks the data source, and s_org is the event later applied to the chosen nodes.
        /// </summary>
        public cJobPackage(DatabaseHandler conn, string s_obj, string s_jsobj, DateTime d_jobdate, string s_event, string s_org)
        {
            string res = "OK";
            try
            {
                dt_jobplandate = d_jobdate;
                s_orgevent = s_org;
                formactiveconn = conn;
                s_plannedjobcode = s_obj;
                DataSet ds = new DataSet();
                // The list id sets the tree layout; the Execute events use a layout of their own,
                // and the not-added branch below replaces either one.
                string s_listid = "JPACKAGELIST";
                if (s_orgevent == "Execute" || s_orgevent == "ExecuteAndFinish")
                {
                    s_listid = "JXPACKAGELIST";
                }
                // No relations exist yet, so candidate rows come from t73rel_jobbspes keyed by
                // s_jsobj.
                if (s_event == "NodeUpdated_JobRelNotAdded")
                {
                    s_listid = "JOBPACKAGELIST";
                    // sysdate only gives the dataset a date column named plandato; the loop below
                    // overwrites its value.
                    res = formactiveconn.GetDataSet(ds, "t73rel_jobbspes", "select objectid_a, objectid_b, objectid_b as js_objectid, sysdate as plandato from t73rel_jobbspes where objectid_a = " + s_jsobj);
                    if (res != "OK")
                    {
                        throw new DatabaseException(res);
                    }
                    // Each candidate row shows the date passed to the constructor, not the
                    // database time.
                    foreach (DataRow dr in ds.Tables["t73rel_jobbspes"].Rows)
                    {
                        dr["plandato"] = d_jobdate;
                    }
                }
                else if (s_event == "NodeUpdated_JobRelExists")
                {
                    // Relations already exist, so the linked jobs are read with their plan and
                    // start dates from the job history table.
                    b_jobsexist = true;
                    res = formactiveconn.GetDataSet(ds, "t231jobb_rel", "select a_objectid, b_objectid, b_objectid as objectid, j.plan_dato as plandato, j.pabegynt_dato as utfdato from t231jobb_rel r, t24jobb_historikk j where a_objectid = " + s_obj + " and r.b_objectid = j.objectid");
                    if (res != "OK")
                    {
                        throw new DatabaseException(res);
                    }
                    // The job's stored date replaces d_jobdate, so later events use the job's own
                    // date.
                    cJob job = new cJob(conn, s_obj);
                    dt_jobplandate = job.JobDate();
                    job.Dispose();
                }

                InitializeRibbonForm("LOVSTD");
                jtribbonclicked += new EventHandler(cCopyAnalysisWindow_jtribbonclicked);

                ctl_tree = new cJTTreeList();
                ctl_tree.Name = "ctl_tree";
                ctl_tree.Dock = DockStyle.Fill;
                ctl_tree.JTImageList = new cJTImageList();
                // Any event other than the two handled here leaves the tree empty, and the click
                // handler then has nothing to process.
                if (s_event == "NodeUpdated_JobRelNotAdded")
                {
                    ctl_tree.PopuLateList(ds, s_listid, false, true);
                    ctl_tree.ExpandAll(null);
                }
                else if (s_event == "NodeUpdated_JobRelExists")
                {
                    ctl_tree.PopuLateList(ds, s_listid, false, true);
                    ctl_tree.ExpandListData = true;
                }
                Controls.Add(ctl_tree);

                cJTPanelControl panel = new cJTPanelControl();
                panel.Height = 105;
                panel.Dock = DockStyle.Top;
                Controls.Add(panel);

                cJTLabel label = new cJTLabel();
                label.Location = new Point(10, 10);
                label.Size = new Size(500, 50);
                // Default label text, which the existing-relations mode replaces just below.
                label.Text = cJTApplicationText.GetUserMessage("RELJOBEXISTS");
                panel.Controls.Add(label);

                btn_copy = new cJTButton();
                btn_copy.Location = new Point(10, 70);
                btn_copy.Size = new Size(500, 25);
                // The button text follows the mode; in existing-relations mode an s_org other than
                // the four named events leaves the button with no text.
                if (b_jobsexist)
                {
                    label.Text = cJTApplicationText.GetUserMessage("RELJOBEXISTSEXECUTE");
                    if (s_orgevent == "Execute" || s_orgevent == "ExecuteAndFinish")
                    {
                        btn_copy.Text = cJTApplicationText.GetUserMessage("EXECRELJOBS");
                    }
                    else if (s_orgevent == "Finish")
                    {
                        btn_copy.Text = cJTApplicationText.GetUserMessage("CLOSERELJOBS");
                    }
                    if (s_orgevent == "ReadyForExec")
                    {
                        btn_copy.Text = cJTApplicationText.GetUserMessage("READYRELJOBS");
                    }
                }
                else
                {
                    btn_copy.Text = cJTApplicationText.GetUserMessage("PLANRELJOBS");
                }
                btn_copy.Click += new EventHandler(btn_copy_Click);
                panel.Controls.Add(btn_copy);

                btn_cancel = new cJTButton();
                btn_cancel.Location = new Point(550, 10);
                btn_cancel.Size = new Size(100, 25);
                btn_cancel.Text = cJTApplicationText.GetUserMessage("MCancel");
                btn_cancel.Click += new EventHandler(btn_cancel_Click);
                panel.Controls.Add(btn_cancel);

                Size = new Size(700, 500);
                AddRibbon();

            }
            catch (DatabaseException dbe)
            {
                // On any failure the message is shown, the result is set to Cancel and the form is
                // disposed before the caller can use it.
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
                this.DialogResult = DialogResult.Cancel;
                this.Dispose();
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
                this.DialogResult = DialogResult.Cancel;
                this.Dispose();
            }
        }
        /// <summary>
        /// Closes without changing any data.
        /// </summary>
        void btn_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// Collects the checked nodes, runs the event or the plan for each, and always closes the
        /// dialog with OK, even after an error.
        /// </summary>
        void btn_copy_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            string res = "OK";
            try
            {
                // Holds the cNodeType tags of the selected nodes in tree order.
                ArrayList l_nodes = new ArrayList();
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in ctl_tree.Nodes)
                {
                    bool b_checked = false;
                    // If the layout has a VELG column, the check state is read from cell 0 as the
                    // text "True"; otherwise the node's own Checked flag is used.
                    if (ctl_tree.Columns["VELG"] != null)
                    {
                        b_checked = node[0] != null && node[0].ToString() == "True";
                    }
                    else
                    {
                        b_checked = node.Checked;
                    }
                    if (b_checked)
                    {
                        if (node.Tag != null)
                        {
                            if (s_orgevent == "Execute" || s_orgevent == "ExecuteAndFinish")
                            {
                                // The provider chosen for Execute sits in cell 3 for top-level
                                // nodes and in cell 2 for child nodes, and it is kept in
                                // NodeProperty4.
                                if (ctl_tree.Columns.Count > 3 && node[3] != null)
                                {
                                    ((cNodeType)node.Tag).NodeProperty4 = node[3].ToString();
                                }
                            }
                            l_nodes.Add(node.Tag);
                        }
                    }
                    else
                    {
                        // Children are scanned only when the parent is not checked, so a checked
                        // parent stands for its whole branch.
                        if (node.Nodes.Count > 0)
                        {
                            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode subnode in node.Nodes)
                            {
                                b_checked = false;
                                if (ctl_tree.Columns["VELG"] != null)
                                {
                                    b_checked = subnode[0] != null && subnode[0].ToString() == "True";
                                }
                                else
                                {
                                    b_checked = subnode.Checked;
                                }
                                if (b_checked && subnode.Tag != null)
                                {
                                    cNodeType.CopyNode((cNodeType)subnode.Tag);
                                    if (s_orgevent == "Execute" || s_orgevent == "ExecuteAndFinish")
                                    {
                                        if (ctl_tree.Columns.Count > 2 && subnode[2] != null)
                                        {
                                            ((cNodeType)subnode.Tag).NodeProperty4 = subnode[2].ToString();
                                        }
                                    }
                                    l_nodes.Add(subnode.Tag);
                                    // Only the first checked child with a tag is taken for each
                                    // parent; checked siblings after it are ignored.
                                    break;
                                }
                            }
                        }
                    }
                }
                // The transaction is opened once, and each node below ends with its own Commit or
                // Rollback.
                formactiveconn.BeginTransaction();
                if (b_jobsexist)
                {
                    bool b_execerror = false;
                    for (int i = 0; i < l_nodes.Count; i++)
                    {
                        bool b_error = false;
                        cNodeType node = (cNodeType)l_nodes[i];
                        // Every node gets the same date, either from the constructor or from the
                        // job.
                        node.NodeDate = dt_jobplandate;
                        bool b_exeandapprove = false;
                        string s_nodeevent = s_orgevent;
                        // ExecuteAndFinish runs as Execute and then, if allowed, as Finish; for
                        // example a node is first executed with its provider and then finished in
                        // a second DecodeJobEvent call.
                        if (s_nodeevent == "ExecuteAndFinish")
                        {
                            s_nodeevent = "Execute";
                            b_exeandapprove = true;
                        }
                        // A provider is passed only for Execute; Finish and ReadyForExec get null.
                        string s_provider = null;
                        if (s_nodeevent == "Execute")
                        {
                            s_provider = node.NodeProperty4;
                        }
                        // A result of "Cancel" marks this node as failed and leads to one summary
                        // message after the loop.
                        if (cJob.DecodeJobEvent(formactiveconn, ref node, s_nodeevent, true, true, s_provider) == "Cancel")
                        {
                            b_execerror = true;
                            b_error = true;
                        }
                        // Because of the short-circuit, Finish runs only when the PARAM_JOBAPPROV
                        // module is on, and it is still tried when the Execute step above returned
                        // Cancel.
                        if (b_exeandapprove && cStartData.CheckModule("PARAM_JOBAPPROV") && cJob.DecodeJobEvent(formactiveconn, ref node, "Finish", true, true, s_provider) == "Cancel")
                        {
                            b_execerror = true;
                            b_error = true;
                        }
                        // One failed node rolls back only its own work; nodes committed earlier
                        // stay saved.
                        if (!b_error)
                        {
                            formactiveconn.Commit();
                        }
                        else
                        {
                            formactiveconn.Rollback();
                        }
                    }
                    if (b_execerror)
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("RELJOBSPLANNEDERROR"));
                    }
                }
                else
                {
                    ArrayList al_jbplist = new ArrayList();
                    bool b_planerror = false;
                    for (int i = 0; i < l_nodes.Count; i++)
                    {
                        bool b_error = false;
                        cNodeType node = (cNodeType)l_nodes[i];
                        // Only JOBBSPES and ESTIMATEDJOB nodes are planned first; any other node
                        // type is linked as it is.
                        if (node.NodeType == "JOBBSPES" || node.NodeType == "ESTIMATEDJOB")
                        {
                            
                            node.NodeDate = dt_jobplandate;

                            if (cJob.DecodeJobEvent(formactiveconn, ref node, "Plan", true,true,null) == "Cancel")
                            {
                                b_planerror = true;
                                b_error = true;
                            }
                            else
                            {
                                // Only nodes that planned without Cancel become relations.
                                al_jbplist.Add(node);
                            }
                        }
                        else
                        {
                            al_jbplist.Add(node);
                        }
                        if (!b_error)
                        {
                            formactiveconn.Commit();
                        }
                        else
                        {
                            formactiveconn.Rollback();
                        }
                    }
                    // A new row is added to the job's relation table for each listed node, using
                    // its NodeCode as b_objectid and NodeProperty1 as reltype.
                    if (al_jbplist.Count > 0)
                    {
                        cJob jbp = new cJob(formactiveconn, s_plannedjobcode);
                        DataTable dt = jbp.DSObject.Tables["t231jobb_rel"];
                        // If the job has no relation table loaded, no rows are added but the job
                        // is still saved.
                        if (dt != null)
                        {
                            for (int j = 0; j < al_jbplist.Count; j++)
                            {
                                DataRow dr = dt.NewRow();
                                dr["b_objectid"] = ((cNodeType)al_jbplist[j]).NodeCode;
                                dr["reltype"] = ((cNodeType)al_jbplist[j]).NodeProperty1;
                                dt.Rows.Add(dr);
                            }
                        }
                        // A failed save throws, which rolls back in the catch below, while the
                        // nodes committed earlier stay saved.
                        res = jbp.Save();
                        if (res != "OK")
                        {
                            throw new DatabaseException(res);
                        }
                        formactiveconn.Commit();
                        // The automatic e-mail check runs only after the job with its new
                        // relations has been committed.
                        cObjectForm.CheckAutoSendEMail(jbp);
                    }
                    if (b_planerror)
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("RELJOBSPLANNEDERROR"));
                    }
                }

                return;
            }
            catch (DatabaseException dbe)
            {
                // Undoes whatever the current transaction holds, shows the message and still
                // closes through finally.
                formactiveconn.Rollback();
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
                return;
            }
            catch (Exception ex)
            {
                formactiveconn.Rollback();
                cUserMessage.ShowMessage(ex.Message);
                return;
            }
            finally
            {
                // Runs after every return above, so the caller always gets OK, whether or not any
                // node succeeded.
                Cursor = Cursors.Default;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        void cCopyAnalysisWindow_jtribbonclicked(object sender, EventArgs e)
        {
            if (((cJTEventArgs)e).EventType == "Copy")
            {
            }
        }
    }

    /// <summary>
    /// Formatter that shows a stored value as a condition name or a location, using the connection
    /// held by its base class.
    /// </summary>
    public class cCounterFormatter : cJTFormatter
    {
        public cCounterFormatter(DatabaseHandler conn) : base(conn)
        {
        }
        public cCounterFormatter(DatabaseHandler conn, string s_sql) : base(conn, s_sql)
        {
        }
        /// <summary>
        /// Returns "" when the connection status is not "OK"; otherwise the format string picks how
        /// the value is turned into text.
        /// </summary>
        public override string Format(string format, object arg, IFormatProvider provider)
        {
            string sreturn = "";
            try
            {
                // A bad connection throws DatabaseException, which the catch below turns into an
                // empty result instead of an error.
                if (activeconn.DBStatus() != "OK")
                {
                    throw new DatabaseException("Cancel");
                }
                else
                {
                    // With no format, IFormattable values are formatted with the provider and any
                    // other value uses ToString; a null arg gives "".
                    if (format == null)
                    {
                        if (arg is IFormattable)
                        {
                            sreturn = ((IFormattable)arg).ToString(format, provider);
                        }
                        else
                        {
                            if (arg != null)
                            {
                                sreturn = arg.ToString();
                            }
                        }
                    }
                    else
                    {
                        // custarg, when set, takes the place of arg as the value to look up.
                        object o_arg = custarg;
                        if (custarg == null)
                        {
                            o_arg = arg; 
                        }
                        if (o_arg != null)
                        {
                            // For example, format "EQUIP" with custarg null and arg 42 calls
                            // GetLocation with "42", and format "COUNTER" calls GetCondName with
                            // that text and a null id.
                            if (format == "COUNTER")
                            {
                                object descobj_id=null;
                                sreturn = cCondition.GetCondName(activeconn, o_arg.ToString(),false, descobj_id);
                            }
                            else if (format == "EQUIP")
                            {
                                sreturn = cCondition.GetLocation(activeconn, o_arg.ToString());
                            }
                            else
                            {
                                // Unknown format names fall back to arg, not custarg, so a set
                                // custarg is not shown here.
                                if (arg != null)
                                {
                                    sreturn = arg.ToString();
                                }
                            }
                        }
                        else
                        {
                            if (arg != null)
                            {
                                sreturn = arg.ToString();
                            }
                        }
                    }
                }
            }
            catch (DatabaseException)
            {
                // Only database errors are turned into ""; any other exception is passed on to the
                // caller.
                sreturn = "";
            }
            return sreturn;
        }
    }
}
