/*
 * Builds a list-of-values dialog for picking one node. The constructor reads root nodes for module
 * "TekOk" and variant "Node" through RootNodes, hands them to a TekOkForms control in
 * list-of-values mode, and adds a bottom panel with OK and Cancel buttons that set DialogResult.
 * Each selection change raised by that control replaces al_nodes with the one node chosen, and the
 * caller reads it through ChosenNodes or SelectedNodes after the dialog returns.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using FDVLib;
using ElneRel;
using FDVSQL;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// Summary description for TekOkLOV.
    /// </summary>
    public class TekOkLOV : cJTRibbonFormWindow
    {
        protected DatabaseHandler activeconn;
        /// <summary>
        /// Holds the current choice: null until the first change event that carries a node, then a
        /// list of exactly one node. Both public properties return this same list.
        /// </summary>
        private ArrayList al_nodes;
        private SeldaNex.TekOkForms tekokfrm;

        public event EventHandler jtdialogok;

        private bool b_islistofvalues = false;

        public ArrayList ChosenNodes
        {
            get { return al_nodes; }
        }

        public ArrayList SelectedNodes
        {
            get { return al_nodes; }
        }

        #region Root and static nodes

        /// <summary>
        /// Returns one cNodeType per jtrotnoder row matching module s_newtype and variant
        /// s_nodetype, in indeks order, skipping rows whose modulrettighet fails CheckModule.
        /// Errors are shown to the user rather than thrown, so the caller gets an empty list on a
        /// failed query, or the nodes built before a bad row.
        /// </summary>
        private ArrayList RootNodes(string s_newtype, string s_nodetype)
        {
            ArrayList al_prop = new ArrayList();
            string s_status = "OK";
            try
            {
                DataSet ds = new DataSet();
                // Doubling single quotes keeps a value like a'b inside its string literal;
                // select_stmt and source_table come back as empty literals rather than table
                // columns.
                s_status = activeconn.GetDataSet(ds,
                    "jtrotnoder",
                    "select modul, rotnodekategori, rotnodenivaa, rotnodetype, rotnodevariant, rotnodenavn_no, " +
                    "rotnodenavn_en, rotnodenavn_se, rotnodenavn_de, rotnodenavn_es, rotnodenavn_fr, " +
                    "rotnodekode, canexpand, userqueryid, icon1, icon2, modulrettighet, '' as select_stmt, '' as source_table " +
                    "from jtrotnoder where modul = '" + s_newtype.Replace("'", "''") + "' and rotnodevariant = '" + s_nodetype.Replace("'", "''") + "' order by indeks");

                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }

                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        if (cStartData.CheckModule(dr["modulrettighet"].ToString()))
                        {
                            cNodeType jtnode = new cNodeType();
                            // The display name column is picked by the language suffix, so a
                            // suffix of en reads rotnodenavn_en; a suffix with no such column
                            // throws and ends the loop through the catch below.
                            jtnode.NodeName = dr["rotnodenavn_" + FDVLib.cStartData.LangSuffix].ToString();
                            jtnode.ObjectCategory = dr["rotnodekategori"].ToString();
                            jtnode.ObjectCatType = dr["rotnodevariant"].ToString();
                            jtnode.NodeType = dr["rotnodetype"].ToString();
                            // A non-numeric level throws a FormatException here, caught below,
                            // which stops reading further rows.
                            jtnode.NodeLevel = System.Convert.ToInt32(dr["rotnodenivaa"].ToString());
                            jtnode.NodeCode = dr["rotnodekode"].ToString();
                            jtnode.ShowList = true;
                            jtnode.DspName = dr["rotnodenavn_" + FDVLib.cStartData.LangSuffix].ToString();
                            jtnode.NodeIconName = dr["icon1"].ToString();
                            jtnode.SQLText = dr["select_stmt"].ToString();
                            jtnode.ObjTable = dr["source_table"].ToString();
                            jtnode.IsRoot = true;
                            // ObjectFieldName is set only for a non-empty source_table, which gets
                            // "_code" appended.
                            if (dr["source_table"].ToString().Length > 0)
                            {
                                jtnode.ObjectFieldName = dr["source_table"].ToString() + "_code";
                            }
                            // Only an exact "J" enables expansion; any other value, including "j"
                            // or empty, gives false.
                            if (dr["canexpand"].ToString() == "J")
                            {
                                jtnode.CanExpand = true;
                            }
                            else
                            {
                                jtnode.CanExpand = false;
                            }
                            al_prop.Add(jtnode);
                        }
                    }
                }
            }
            catch (DatabaseException caught)
            {
                cUserMessage.ShowMessage(caught.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }

            return al_prop;
        }

        #endregion

        /// <summary>
        /// The wait form stays up while data loads and is closed in finally on every path; any
        /// exception thrown while building the dialog is swallowed, leaving whatever controls were
        /// added so far.
        /// </summary>
        public TekOkLOV(DatabaseHandler conn)
        {
            JTWaitForm wf = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));
            try
            {
                // Set before TekOkForms is created, since that control receives it as its
                // list-of-values flag.
                b_islistofvalues = true;
                wf.Show();
                wf.Refresh();

                activeconn = conn;
                StartPosition = FormStartPosition.CenterParent;

                ArrayList al_root = this.RootNodes("TekOk", "Node");

                this.Text = cStartData.JTFormTitle;

                InitializeRibbonForm("LOVSTD");

                tekokfrm = new TekOkForms(al_root, b_islistofvalues);
                tekokfrm.jtextobjchanged += new System.EventHandler(this.tekokfrm_jtextobjchanged);
                this.Controls.Add(tekokfrm);

                cJTPanelControl pnl = new cJTPanelControl();
                pnl.Dock = DockStyle.Bottom;
                pnl.Height = 60;
                cJTButton btn_ok = new cJTButton();
                btn_ok.Text = cJTApplicationText.GetUserMessage("OK");
                btn_ok.Click += new System.EventHandler(this.btn_ok_Click);

                btn_ok.Location = new System.Drawing.Point(10, 10);
                btn_ok.Width = 100;
                pnl.Controls.Add(btn_ok);
                cJTButton btn_cancel = new cJTButton();
                btn_cancel.Text = cJTApplicationText.GetUserMessage("MCancel");
                btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
                btn_cancel.Location = new System.Drawing.Point(200, 10);
                btn_cancel.Width = 100;
                pnl.Controls.Add(btn_cancel);

                this.Controls.Add(pnl);

                AddRibbon();

                this.ClientSize = new System.Drawing.Size(400, 600);
            }
            catch
            {
            }
            finally
            {
                wf.Close();
            }
        }

        /// <summary>
        /// Setting DialogResult closes a form shown with ShowDialog; ChosenNodes keeps the last
        /// selection either way, so only the result tells OK from Cancel.
        /// </summary>
        private void btn_cancel_Click(object sender, System.EventArgs e)
        {
                    DialogResult = DialogResult.Cancel;
        }

        private void btn_ok_Click(object sender, System.EventArgs e)
        {
                DialogResult = DialogResult.OK;
        }

    private void tekokfrm_jtextobjchanged(object sender, System.EventArgs e)
    {
        // The cast assumes TekOkForms raises this event with cJTEventArgs; a null EventNode leaves
        // the previous choice in place.
        cJTEventArgs evt = (cJTEventArgs)e;
        if (evt.EventNode != null)
        {
            if (this.al_nodes == null)
            {
                this.al_nodes = new ArrayList();
            }
            // Clearing before adding keeps at most one node in the list, so a later pick replaces
            // an earlier one.
            al_nodes.Clear();
            al_nodes.Add(evt.EventNode);
        }
    }
    }
}
