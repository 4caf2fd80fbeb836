/*
 * Dialog that copies parts of a chosen MASTERB template into the equipment table (utstyr), beneath
 * the node the form was opened from. Picking a level-1 MASTERB row in the lookup loads its level-2
 * rows into a checkbox tree, and the user types a count in the antallobj column. Saving opens a
 * transaction and walks the checked nodes recursively, starting with the calling node's row as
 * parent. Each checked 'U' node is matched to an existing row or inserted that many times, with a
 * t243individ row per insert, and its children are saved under each resulting row. Any other
 * checked node gets its job specification copied to the parent unless one with the same key exists
 * there; the click handler commits only when the whole walk returns "OK".
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using JTLib;
using JTDBConn;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraReports.UI;
using WELDEBEX;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using JTUserMessage;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;
namespace SeldaNex
{
    /// <summary>
    /// Ribbon form that the caller shows as a dialog; closing sets DialogResult to Cancel, and
    /// saving does not close it, so several saves can run in one session.
    /// </summary>
    internal class cAddNewArea : cJTRibbonFormWindow
    {
        /// <summary>
        /// Single connection used for the lookup, the tree query and every statement of the save,
        /// so the transaction begun in the save handler covers all inserts made by the recursive
        /// walk.
        /// </summary>
        private cDBConn activeconn;
        /// <summary>
        /// Holds the in-memory tables addedobjects and addedtasks built in the constructor; only
        /// btn_lagre_Click adds rows to them.
        /// </summary>
        private DataSet ds_data;
        private cJTTreeList ctl_tree;
        private cJTDetailGridControl detgrid;
        private RadioGroup obj_code;
        private DataRow parentrow = null;
        private cJTLookUpEdit lookup = null;
        /// <summary>
        /// Shift between template levels and target equipment levels, used when mapping k1..k10 and
        /// when computing the level of a new row; it stays 0 unless the code plan is "EBL".
        /// </summary>
        private int i_leveloffset = 0;
        /// <summary>
        /// Absolute index of the antallobj column, from which the save reads how many copies to
        /// make; it keeps 0 until AddDataToTreeList finds that column.
        /// </summary>
        private int amountcolno = 0;
        /// <summary>
        /// Node the form was opened from; its NodeRow is the parent row for the top-level checked
        /// nodes when saving.
        /// </summary>
        private WELDEBEX.cNodeType callingnode;
        #region "init"
        /// <summary>
        /// Builds the in-memory tables, the top panel with lookup and buttons, and the tree, then
        /// loads the tree for the lookup's current value; setup errors are shown in a message box
        /// and the constructor still returns.
        /// </summary>
        public cAddNewArea(cDBConn conn, cNodeType jtnode)
        {
            string errmsg = "OK";
            try
            {
                callingnode = jtnode;
                activeconn = conn;
                string groupname = "LOVSTD";
                InitializeRibbonForm(groupname);
                Text = cStartData.JTFormTitle;
                StartPosition = FormStartPosition.CenterScreen;
                Font = cJTFonts.JTFont;
                ds_data = new DataSet();

                
                // In addedobjects, rowindex holds the row's own position, and rows in addedtasks
                // carry the same rowindex to point back to the object they belong to.
                DataTable dt_added = new DataTable("addedobjects");
                dt_added.Columns.Add(new DataColumn("objid",typeof(int)));
                dt_added.Columns.Add(new DataColumn("antall", typeof(double)));
                dt_added.Columns.Add(new DataColumn("tasksadded", typeof(int)));
                dt_added.Columns.Add(new DataColumn("rowindex", typeof(int)));

                ds_data.Tables.Add(dt_added);
                dt_added = null;

                dt_added = new DataTable("addedtasks");
                dt_added.Columns.Add(new DataColumn("objid", typeof(int)));
                dt_added.Columns.Add(new DataColumn("objectid", typeof(int)));
                dt_added.Columns.Add(new DataColumn("rowindex", typeof(int)));

                ds_data.Tables.Add(dt_added);

                cJTPanelControl panel = new cJTPanelControl();
                panel.Dock = DockStyle.Top;
                panel.Height = 120;

                // Offers the level-1 MASTERB rows; the selected value is used as k1 when
                // AddDataToTreeList loads the level-2 rows.
                lookup = new cJTLookUpEdit(activeconn, "select k1, navn from utstyr where kategori = 'MASTERB' and nivaa = 1");
                lookup.Location = new Point(140, 40);
                lookup.Width = 300;
                // Each change of the chosen template reloads the tree, which discards any checks
                // and counts already entered.
                lookup.jtcombochanged+=new EventHandler(lookup_jtcombochanged);
                panel.Controls.Add(lookup);

                cJTLabel lab = new cJTLabel();
                lab.Location = new Point(10, 40);
                lab.Width = 120;
                lab.Text = JTLib.cJTApplicationText.GetUserMessage("CHOOSEMASTERB");
                panel.Controls.Add(lab);


                cJTLabel header = new cJTLabel();
                header.Location = new Point(10, 10);
                header.Size = new Size(1180, 30);
                header.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 4);
                header.Text = cJTApplicationText.GetUserMessage("ADDMASTERBOBJ");
                panel.Controls.Add(header);

                ctl_tree = new cJTTreeList("MASTERBYGG");
                ctl_tree.Name = "ctl_tree";
                ctl_tree.Dock = DockStyle.Fill;
                ctl_tree.JTImageList = new cJTImageList();
                // Checkboxes decide what gets saved: only checked nodes are processed, and a node
                // whose box is cleared is skipped together with its whole subtree.
                ctl_tree.OptionsView.ShowCheckBoxes = true;
                // The tree is added before the panel; WinForms docks controls in reverse z-order,
                // so the Top panel takes its 120 pixels first and the Fill tree gets the remaining
                // area.
                this.Controls.Add(ctl_tree);
                this.Controls.Add(panel);

                cJTButton btn_close = new cJTButton();
                btn_close.Size = new Size(150, 30);
                btn_close.Location = new Point(650, 40);
                btn_close.Text = cJTApplicationText.GetUserMessage("CLOSE");
                btn_close.Click += new EventHandler(btn_lukk_Click);
                panel.Controls.Add(btn_close);

                cJTButton btn_save = new cJTButton();
                btn_save.Size = new Size(150, 30);
                btn_save.Location = new Point(450, 40);
                btn_save.Text = cJTApplicationText.GetUserMessage("TBMSave");
                btn_save.Click += new EventHandler(btn_lagretildb_Click);
                panel.Controls.Add(btn_save);

                base.ClientSize = new Size(1200, 1000);
                AddRibbon();
                // Does nothing while the lookup has no value, so at startup the tree is usually
                // empty until a template is picked.
                AddDataToTreeList();

                if (cStartData.CodePlanName == "EBL")
                {
                    // Example: with NoOfEquipLevels 8 the offset is 2, so template levels land two
                    // levels deeper. The offset is only read during the save, so setting it after
                    // the first tree load has no effect on loading.
                    i_leveloffset = cStartData.NoOfEquipLevels - 6;
                }
                
                
                


            }
            #region "catch"
            catch (cDBException ex)
            {
                // cDBException carries its text in JTMessage; other exceptions show their plain
                // Message.
                MessageBox.Show(ex.JTMessage);
            }
            catch (Exception ex) 
            {
                MessageBox.Show(ex.Message);
            }
            #endregion

        }

        /// <summary>
        /// Rebuilds the tree for the newly chosen MASTERB value.
        /// </summary>
        private void lookup_jtcombochanged(object sender, EventArgs e)
        {
            AddDataToTreeList();
        }

        /// <summary>
        /// Saves all checked nodes in one transaction; the counts of inserted and skipped objects
        /// and job specifications are collected through ref parameters across the whole recursion
        /// and shown only after the commit.
        /// </summary>
        private void btn_lagretildb_Click(object sender, EventArgs e)
        {
            string errmsg = "OK";
            try
            {
                // Posts the value still being edited in the tree, so a count typed into the amount
                // cell is included in the node values read during the walk.
                ctl_tree.EndCurrentEdit();
                // With an empty tree no transaction is opened and nothing is reported.
                if (ctl_tree != null && ctl_tree.Nodes.Count > 0)
                {
                    this.activeconn.BeginTransaction();
                   
                        int noskipped = 0;
                        int noinserted = 0;
                        int jsnoskipped = 0;
                        int jsnoinserted = 0;
                        // The calling node's row is the parent of the top level; its objid becomes
                        // parent_objid and its k1..k10 supply the upper level codes.
                        DataRow drparent = this.callingnode.NodeRow;

                        errmsg = TraverseTreeAndSaveToDB(ctl_tree.Nodes, drparent, ref noskipped, ref noinserted, ref jsnoskipped, ref jsnoinserted);
                        // The walk reports failure by returning text, not by throwing; turning it
                        // into an exception here sends control to the rollback in the catch below.
                        if (errmsg != "OK")
                        {
                            throw new cDBException(errmsg);
                        }

                    
                    // Commit happens only after every checked node, at every depth, has been saved
                    // without error.
                    this.activeconn.Commit();
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MASTERBINSERTED", noinserted.ToString(), noskipped.ToString(), jsnoinserted.ToString(), jsnoskipped.ToString()));
                }
            }
            #region "catch"
            catch (cDBException ex)
            {
                // Rollback here follows the rollback already done inside the walk when the walk
                // itself failed.
                activeconn.Rollback();
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                activeconn.Rollback();
                cUserMessage.ShowMessage(ex.Message);
            }
            #endregion

        }

        /// <summary>
        /// Quotes text for use inside a SQL string literal by doubling each single quote, e.g. a'b
        /// becomes a''b; null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
      
        /// <summary>
        /// Recursive save of one level of tree nodes under drparent. It returns "OK" or an error
        /// text, and it rolls back the transaction itself before returning an error. The four
        /// counters are shared with the caller and with every deeper call.
        /// </summary>
        private string TraverseTreeAndSaveToDB(TreeListNodes nodes, DataRow drparent, ref int i_skipped, ref int i_inserted, ref int i_jsskipped, ref int i_jsinserted)
        {
            string errmsg = "OK";
            try
            {
                if (nodes != null && nodes.Count > 0)
                {
                    foreach (TreeListNode node in nodes)
                    {
                        // An unchecked node is passed over together with its children, because the
                        // recursion into node.Nodes only happens from inside a checked node.
                        if (node.Checked == true)
                        {
                            // Every node's Tag is expected to hold a cNodeType; its NodeRow
                            // carries the columns selected in AddDataToTreeList.
                            DataRow dr = ((WELDEBEX.cNodeType)(node.Tag)).NodeRow;
                            if (dr != null)
                            {
                                string objectid = dr["objectid"].ToString();

                                // The count comes from the antallobj cell; an empty or non-numeric
                                // cell gives 0, and a 'U' node with count 0 inserts nothing and
                                // its children are not visited.
                                int amounttoadd = 0;
                                try
                                {
                                    if (amountcolno > -1)
                                    {
                                        amounttoadd = Convert.ToInt32(node.GetValue(amountcolno));
                                    }
                                }
                                catch 
                                {
                                    amounttoadd = 0;
                                }
                                // 'U' rows become equipment rows in utstyr; any other row type is
                                // treated as a job specification to copy to the parent.
                                if (dr["objtype"].ToString() == "U")
                                {
                                    string s_thiscode = "";
                                    string strparent = "";
                                    // s_thiscode and digitadded are declared outside the copy
                                    // loop, so the numeric suffix keeps counting from one copy to
                                    // the next.
                                    int digitadded = 0;
                                    for (int i = 0; i < amounttoadd; i++)
                                    {                                       
                                        int ny_nivaa = Convert.ToInt32(dr["nivaa"]);
                                        string ny_navn = dr["navn"].ToString();
                                        // Without a parent row the new row gets parent_objid 0 and
                                        // all level codes stay ".".
                                        string by = "0";

                                        // "." marks an unused level; only entries still holding
                                        // "." count as unused, so an empty code read from the
                                        // database counts as a set level.
                                        string[] parentlevelcodes = new string[10] {".",".",".",".",".",".",".",".",".","."};
                                        if (drparent != null)
                                        {
                                            by = drparent["objid"].ToString();
                                            // Levels above the template level plus offset come
                                            // from the parent, and the rest come from the template
                                            // shifted by the offset. Example: offset 1 and nivaa 2
                                            // give parent k1,k2 for levels 1 and 2, and template
                                            // k2..k9 for levels 3 to 10.
                                            for (int j = 1; j <= 10; j++)
                                            {
                                                if (j < ny_nivaa + i_leveloffset)
                                                {
                                                        parentlevelcodes[j - 1] = drparent["k" + j.ToString()].ToString();
                                                }
                                                else
                                                {
                                                    parentlevelcodes[j - 1] = dr["k" + (j-i_leveloffset).ToString()].ToString();
                                                }

                                            }
                                        }
                                        string wherestr = "where kategori = 'U'";
                                        int maxnivaa = 0;
                                        // maxnivaa is the deepest level that is set; its code is
                                        // the one given a numeric suffix, and it is also the nivaa
                                        // searched for.
                                        for (int j = 0; j < 10; j++)
                                        {
                                            if (parentlevelcodes[j] != ".")
                                            {
                                                maxnivaa = j + 1;
                                            }
                                        }
                                        for (int j = 0; j < 10; j++)
                                        {
                                            if (parentlevelcodes[j] != ".")
                                            {
                                                if (j + 1 == maxnivaa)
                                                {                                                    
                                                    // On the first copy the code's base is worked out
                                                    // once. If the second-to-last character is a digit,
                                                    // the last character is dropped and the suffix
                                                    // starts at 1: "AB12" becomes base "AB1", so copies
                                                    // are AB11, AB12, AB13. Otherwise, as with "ABC",
                                                    // the base is the whole code and the suffix starts
                                                    // at 0.
                                                    if (i == 0)
                                                    {
                                                        s_thiscode = parentlevelcodes[j];
                                                        if (s_thiscode.Length > 0)
                                                        {
                                                            string int_s = "";
                                                            if (s_thiscode.Length == 1)
                                                            {
                                                                int_s = s_thiscode;
                                                            }
                                                            else
                                                            {
                                                                // A single-character code is tested as a whole
                                                                // instead, since it has no second-to-last character.
                                                                int_s = s_thiscode.Substring(s_thiscode.Length - 2, 1);
                                                                
                                                            }
                                                            if (JTLib.cFunctions.IsIntegerNumber(int_s))
                                                            {
                                                                s_thiscode = s_thiscode.Substring(0, s_thiscode.Length - 1);
                                                                digitadded = 1;
                                                            }
                                                        }                                                        
                                                    }
                                                    else
                                                    {
                                                        // Each later copy moves the suffix up by one.
                                                        digitadded++;
                                                    }
                                                    // With more than one copy, the deepest code is
                                                    // replaced by base plus suffix, and the filter gets
                                                    // a placeholder that is filled in from strparent
                                                    // just before each query.
                                                    if (amounttoadd > 1)
                                                    {
                                                        wherestr = wherestr + " and k" + (j + 1).ToString() + " = 's_thislevelcode'";
                                                        strparent = s_thiscode + digitadded.ToString();
                                                        parentlevelcodes[j] = s_thiscode + digitadded.ToString();
                                                    }
                                                    else
                                                    {
                                                        // With a single copy, the code is kept as it stands
                                                        // and matched literally.
                                                        wherestr = wherestr + " and k" + (j + 1).ToString() + " = '" + SqlText(parentlevelcodes[j]) + "'";   
                                                    }
                                                }
                                                else
                                                {
                                                    wherestr = wherestr + " and k" + (j + 1).ToString() + " = '" + SqlText(parentlevelcodes[j]) + "'";
                                                }
                                            }
                                        }
                                       
                                        // The search is limited to rows of the deepest set level,
                                        // so a row with the same codes on another level does not
                                        // count as a match.
                                        wherestr = wherestr + " and nivaa = " + maxnivaa.ToString();
                                        string newuid = "";
                                        bool found = false;
                                        DataSet ds = new DataSet();
                                        bool loop = true;
                                        int counter = 0;
                                        while (loop)
                                        {
                                            // Fills the placeholder with the current suffixed
                                            // code; when there is no placeholder this replace
                                            // changes nothing.
                                            string newwhere = wherestr.Replace("s_thislevelcode", SqlText(strparent));
                                            errmsg = this.activeconn.GetDataSet(ref ds,"utstyr","select objid from utstyr " + newwhere);
                                            if (errmsg != "OK")
                                            {
                                                throw new cDBException(errmsg);
                                            }

                                            // A match means the object already exists: its objid
                                            // is reused as the parent for the children, and the
                                            // suffix is bumped so the next copy tries the
                                            // following number.
                                            if (ds.Tables[0].Rows.Count > 0)
                                            {
                                                found = true;
                                                newuid = ds.Tables[0].Rows[0]["objid"].ToString();
                                                digitadded++;
                                                strparent = s_thiscode + digitadded.ToString();

                                            }
                                            else
                                            {
                                                loop = false;
                                            }
                                            counter++;
                                            if (counter > 1000)
                                            {
                                                loop = false;
                                            }
                                            // loop is cleared at the end of every pass, so the
                                            // existence query runs once per copy.
                                            loop = false;
                                        }


                                        // Only when no match exists is a new row written; a match
                                        // is counted as skipped.
                                        if (!found)
                                        {
                                            int objid = 0;
                                            // The new objid comes from the connection's id source
                                            // before the insert, so the same number can be used as
                                            // parent for the t243individ row and for the children.
                                            errmsg = activeconn.NextObjectId(ref objid);
                                            if (errmsg != "OK")
                                            {
                                                throw new cDBException(errmsg);
                                            }
                                            // The stored level is the template level plus the
                                            // offset, matching the shift used when the codes were
                                            // mapped.
                                            int newnivaa = ny_nivaa + i_leveloffset;
                                            
                                            string sql1 = "insert into utstyr (kategori, nivaa, objid, parent_objid, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, navn) ";
                                            string sql2 = " values ('U'," + newnivaa.ToString() + "," + objid.ToString() + "," + by + ",'" +
                                                    SqlText(parentlevelcodes[0]) + "','" + SqlText(parentlevelcodes[1]) + "','" + SqlText(parentlevelcodes[2]) + "','" + SqlText(parentlevelcodes[3]) + "','" + SqlText(parentlevelcodes[4]) + "','" + SqlText(parentlevelcodes[5]) + "','" +
                                                    SqlText(parentlevelcodes[6]) + "','" + SqlText(parentlevelcodes[7]) + "','" + SqlText(parentlevelcodes[8]) + "','" + SqlText(parentlevelcodes[9]) + "','" + SqlText(ny_navn) + "')";
                                            int noofrows = 0;
                                            activeconn.NewNonQueryCommand(sql1 + sql2);

                                            errmsg = activeconn.ExecuteNonQuerySQL(ref noofrows);
                                            if (errmsg != "OK")
                                            {
                                                throw new cDBException(errmsg);
                                            }
                                            // Exactly one affected row counts as an insert and
                                            // triggers the companion t243individ row, which points
                                            // to the new equipment objid through
                                            // funksjon_objectid; any other count is recorded as
                                            // skipped.
                                            if (noofrows == 1)
                                            {
                                                i_inserted++;
                                                newuid = objid.ToString();
                                                int oid = 0;
                                                errmsg = activeconn.NextObjectId(ref oid);
                                                if (errmsg != "OK")
                                                {
                                                    throw new cDBException(errmsg);
                                                }
                                                // The creation time comes from the database's
                                                // sysdate, and the creator is the current
                                                // application user.
                                                string sql = "insert into t243individ (objectid, funksjon_objectid, kategori, utstyr_k, opprettet_av, opprettet_dato, timestamp, status_k) values (" +
                                                    oid + ", " + newuid + " , 'C', '', '" + SqlText(cStartData.JTUser) + "' , sysdate, '0', 'A')";
                                                activeconn.NewNonQueryCommand(sql);
                                                errmsg = activeconn.ExecuteNonQuerySQL(ref noofrows);
                                                if (errmsg != "OK")
                                                {
                                                    throw new cDBException(errmsg);
                                                }

                                            }
                                            else
                                            {
                                                i_skipped++;
                                            }
                                        }
                                        else
                                        {
                                            i_skipped++;
                                        }

                                        // newuid is set both for a found row and for a new one, so
                                        // the children of this node are saved beneath every copy,
                                        // whether it already existed or was just inserted.
                                        if (newuid.Length > 0)
                                        {
                                            DataTable dt = new DataTable();
                                            // Reloads the full utstyr row so the recursive call
                                            // can read objid and k1..k10 from it as the parent.
                                            errmsg = activeconn.GetDataTable(ref dt,"select * from utstyr where objid = " + newuid);
                                            if (errmsg != "OK")
                                            {
                                                throw new cDBException(errmsg);
                                            }
                                            if (dt.Rows.Count > 0)
                                            {
                                                DataRow newparent = dt.Rows[0];
                                                // This recursion returns an error message rather
                                                // than throwing. Errors further down are rolled back
                                                // inside it, and the message is passed straight up.
                                                errmsg = TraverseTreeAndSaveToDB(node.Nodes, newparent, ref i_skipped, ref i_inserted, ref i_jsskipped, ref i_jsinserted);
                                                if (errmsg != "OK")
                                                {
                                                    return errmsg;
                                                }
                                            }
                                        }
                                      
                                    }
                                }
                                else
                                { 
                                    //inserter jobb spes
                                    string sql_objectid = dr["objectid"].ToString();
                                    // For a job specification node the parent must be a saved
                                    // equipment row; its objid is the target of the copy.
                                    string strParent = drparent["objid"].ToString();
                                    // Finds job specifications already on the parent that have the
                                    // same jobbspes_k as this template specification; any hit
                                    // means it is already present there.
                                    string sqlcodefilter = "select objectid from t29jobb_spesifikasjon where (jobbspes_k, objid) in (select jobbspes_k, " + strParent + " from t29jobb_spesifikasjon where objectid = " + sql_objectid + ")";
                                    DataTable dt = new DataTable();
                                    errmsg = activeconn.GetDataTable(ref dt, sqlcodefilter);
                                    if (errmsg != "OK")
                                    {
                                        throw new cDBException(errmsg);
                                    }
                                    if (dt.Rows.Count > 0)
                                    {
                                        //jobb spes finnes for dette utstyret fra før, skip
                                        i_jsskipped++;
                                    }
                                    else
                                    {
                                        // Copies the template specification onto the parent
                                        // equipment, inside the same open transaction.
                                        errmsg = WELDEBEX.cJobSpes.CopyJobSpesToEquipment(activeconn, sql_objectid, strParent, true, true);
                                        if (errmsg != "OK")
                                        {
                                            throw new cDBException(errmsg);
                                        }
                                        i_jsinserted++;
                                    }
                                }
                            }
                        }
                    }                   
                }
            }
            #region "catch"
            catch (cDBException ex)
            {
                errmsg = ex.JTMessage;
                // The rollback here undoes the whole save, including what earlier sibling and
                // parent calls inserted, because they all share one transaction.
                activeconn.Rollback();
            }
            catch (Exception ex)
            {
                errmsg = ex.Message;
                activeconn.Rollback();
            }
            #endregion
            // Returns "OK" only when no step above failed; the caller must check this text, since
            // errors are not rethrown.
            return errmsg;
        }
        #endregion

        /// <summary>
        /// Reloads the tree with the level-2 MASTERB rows under the chosen level-1 code, then
        /// records where the count column ended up.
        /// </summary>
        private void AddDataToTreeList()
        {
            string errmsg = "OK";
            try
            {
                // Without a chosen value the tree is left as it is.
                if (lookup.EditValue != null)
                {
                    ctl_tree.ClearNodes();
                    DataSet ds = new DataSet();
                    // The columns are renamed to what the tree and the save expect: objid becomes
                    // objectid, and every row starts with objtype 'U', existing 'N' and count '0',
                    // so nothing is copied until a count is typed.
                    string sql = "select objid as objectid, parent_objid as parent_objid, nivaa, navn, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, k2 as kode, '' as velg, 'N' as existing, '0' as antallobj, 'U' as objtype from utstyr where kategori = 'MASTERB' and nivaa = 2 and k1 = '" + SqlText(lookup.EditValue.ToString()) + "' order by k1,k2";
                    errmsg = activeconn.GetDataSet(ref ds, "masterbygg", sql);
                    if (errmsg != "OK")
                    {
                        throw new cDBException(errmsg);
                    }

                    ctl_tree.PopuLateList(ds, "MASTERBYGG", false, false);
                    // The count column is found by name after population, because its position
                    // depends on how PopuLateList lays out the columns.
                    foreach (TreeListColumn col in ctl_tree.Columns)
                    {
                        if (col.FieldName.ToLower() == "antallobj")
                        {
                            amountcolno = col.AbsoluteIndex;
                        }
                    }

                }
            }
            #region "catchx"
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception)
            {
            }
            #endregion
        }
        #region "events"
        /// <summary>
        /// Clears and reloads the tree from the lookup's current value.
        /// </summary>
        private void obj_code_EditValueChanged(object sender, EventArgs e)
        {
            ctl_tree.ClearNodes();
            AddDataToTreeList();
        }

        /// <summary>
        /// Closes the dialog with Cancel; anything committed by earlier saves stays in the
        /// database.
        /// </summary>
        private void btn_lukk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Gathers the checked top-level nodes into the in-memory tables instead of the database,
        /// once per count in column 1, then clears the checks and count so the same node is not
        /// gathered twice.
        /// </summary>
        private void btn_lagre_Click(object sender, EventArgs e)
        {
            string errmsg = "OK";
            try
            {
                if (ctl_tree != null && ctl_tree.Nodes.Count > 0)
                {
                    foreach (TreeListNode node in ctl_tree.Nodes)
                    {
                        if (node.Checked == true)
                        {
                        DataRow dr = ((WELDEBEX.cNodeType)(node.Tag)).NodeRow;
                        if (dr != null)
                        {
                            string objectid = dr["objid"].ToString();


                            // A missing or non-numeric count gives 1 copy here, unlike the
                            // database save, where it gives 0.
                            int antall = 1;
                            try
                            {
                                antall = Convert.ToInt32(node.GetValue(1));
                            }
                            catch
                            {
                                antall = 1;
                            }
                            for (int i = 0; i < antall; i++)
                            {
                                // rindex is the position the new object row will take, taken
                                // before the row is added, so the task rows added in this pass
                                // point to it.
                                int rindex = ds_data.Tables["addedobjects"].Rows.Count;
                                DataRow dnew = ds_data.Tables["addedobjects"].NewRow();
                                dnew["navn"] = dr["objgrptype_name"];
                                dnew["kvalitet"] = parentrow["mwoprocclass_code"];
                                int taskadded = 0;
                                foreach (TreeListNode child in node.Nodes)
                                {
                                    if (child.Checked == true)
                                    {
                                        DataRow dchild = ((WELDEBEX.cNodeType)(child.Tag)).NodeRow;
                                        if (dchild != null)
                                        {
                                            string taskproc_code = dchild["taskproc_code"].ToString();
                                            DataRow dtasknew = ds_data.Tables["addedtasks"].NewRow();
                                            dtasknew["taskproc_code"] = taskproc_code;
                                            dtasknew["rowindex"] = rindex;
                                            ds_data.Tables["addedtasks"].Rows.Add(dtasknew);
                                            taskadded++;                                            
                                        }
                                    }
                                }
                                dnew["tasksadded"] = taskadded;
                                dnew["rowindex"] = rindex;
                                ds_data.Tables["addedobjects"].Rows.Add(dnew);
                            }
                        }
                        // Resetting happens even when the node's row is null, so every checked
                        // top-level node ends unchecked, collapsed and with count "0".
                        foreach (TreeListNode child in node.Nodes)
                        {
                            child.Checked = false;
                        }
                        node.SetValue(1, "0");
                        node.Checked = false;
                        node.Expanded = false;
                        }
                    }
                }
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }

        }
        #endregion
    }
}
