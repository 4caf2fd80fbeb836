/*
 * Copies parts of a chosen 'MASTERB' template into the equipment table under the node the form was
 * opened from. Picking a level 1 template in the lookup loads its level 2 parts into a check-box
 * tree, where the user enters a copy count per part. Saving begins a transaction on the connection
 * passed in and hands the checked nodes to a recursive walk. The walk inserts each equipment part
 * count times, merging codes from the parent row with the template and numbering them when there
 * are several copies, and it copies job specifications. The whole save is then committed or rolled
 * back. i_leveloffset maps template levels to target levels by code plan, and amountcolno tells
 * the walk where to read each node's count.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;

using CommonLibraries.DatabaseManager;
using FDVLib;
using QuadaNix;
using DevExpress.XtraGrid.Views.Grid;

using FDVSQL;
using FDVUserMessage;
using DevExpress.XtraTreeList.Nodes;
using SeldaNex;
namespace QuadaNix
{
    /// <summary>
    /// Form that copies checked template building parts (category 'MASTERB') and their job
    /// specifications under the node it was opened from, inside a single transaction.
    /// </summary>
    class cAddNewArea:cJTRibbonFormWindow
    {
        /// <summary>
        /// Holds the "addedobjects" and "addedtasks" tables built in the constructor; only
        /// btn_lagre_Click writes to them.
        /// </summary>
        private DataSet ds_data;
        
        /// <summary>
        /// Check-box tree of template parts; each node's Tag is an FDVSQL.cNodeType whose NodeRow
        /// is read during both save handlers.
        /// </summary>
        private cJTTreeList ctl_tree;
        
        private cJTDetailGridControl detgrid;
        private DevExpress.XtraEditors.RadioGroup obj_code;
        private DataRow parentrow;
        private cJTLookUpEdit lookup;
        /// <summary>
        /// Added to a template level to give the target level, and shifts which template k-column
        /// feeds each code slot. It stays 0 when the code plan name matches none of the three
        /// handled names.
        /// </summary>
        private int i_leveloffset;
        /// <summary>
        /// Absolute index of the "antallobj" column, set each time the tree is filled; it is read
        /// as the copy count for each checked node.
        /// </summary>
        private int amountcolno;
        /// <summary>
        /// Connection handed in by the caller; the save's BeginTransaction, every lookup and insert
        /// of the copy, and the Commit or Rollback all run on it.
        /// </summary>
        private CommonLibraries.DatabaseManager.DatabaseHandler activeconn;
       
        /// <summary>
        /// Builds the two staging tables, the top panel with the template lookup and the save and
        /// close buttons, and the tree. It then fills the tree and sets the level offset. Any
        /// exception is shown in a message box and the constructor returns normally, so the form
        /// can open partly built.
        /// </summary>
        public cAddNewArea(DatabaseHandler conn,cNodeType jtnode)
        {
            try
            {
                // callingnode must be set here, as its NodeRow is the parent row for the first
                // copied level when saving.
                callingnode = jtnode;
                activeconn = conn;
               
                
                string ribbonname = "LOVSTD";
                InitializeRibbonForm(ribbonname);

                this.Text = FDVLib.cStartData.JTFormTitle;

                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                this.Font = cJTFonts.JTFont;
                ds_data = new DataSet();
                DataTable  dt = new DataTable("addedobjects");
                dt.Columns.Add(new DataColumn("objid", System.Type.GetType("System.Int32")));
                dt.Columns.Add(new DataColumn("antall", System.Type.GetType("System.Double")));
                dt.Columns.Add(new DataColumn("tasksadded", System.Type.GetType("System.Int32")));
                dt.Columns.Add(new DataColumn("rowindex", System.Type.GetType("System.Int32")));

                ds_data.Tables.Add(dt);

                dt = null;

                dt = new DataTable("addedtasks");
                dt.Columns.Add(new DataColumn("objid", System.Type.GetType("System.Int32")));
                dt.Columns.Add(new DataColumn("objectid", System.Type.GetType("System.Int32")));
                dt.Columns.Add(new DataColumn("rowindex", System.Type.GetType("System.Int32")));
                ds_data.Tables.Add(dt);

                cJTPanelControl panel = new cJTPanelControl();
                panel.Dock = DockStyle.Top;
                panel.Height = 120;
               
                // Only level 1 templates are offered; picking one reloads the tree with its level
                // 2 parts.
                lookup = new cJTLookUpEdit(activeconn, "select k1, navn from utstyr where kategori = 'MASTERB' and nivaa = 1");
                lookup.Location = new System.Drawing.Point(140, 40);
                lookup.Width = 300;
                lookup.jtcombochanged += lookup_jtcombochanged;
              
                panel.Controls.Add(lookup);

                cJTLabel selmasterb = new cJTLabel();
                selmasterb.Location = new System.Drawing.Point(10, 40);
                selmasterb.Width = 120;
                selmasterb.Text = cJTApplicationText.GetUserMessage("CHOOSEMASTERB");
                panel.Controls.Add(selmasterb);

                cJTLabel label_raditogroup = new cJTLabel();
                label_raditogroup.Location = new System.Drawing.Point(10, 10);
                label_raditogroup.Size = new System.Drawing.Size(1180, 30);
                label_raditogroup.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 4);
                label_raditogroup.Text = cJTApplicationText.GetUserMessage("ADDMASTERBOBJ");
                
                panel.Controls.Add(label_raditogroup);



                // The tree is created with the layout name "MASTERBYGG", the same name passed to
                // PopuLateList when nodes are loaded.
                ctl_tree = new cJTTreeList("MASTERBYGG");
                ctl_tree.Name = "ctl_tree";
               
                ctl_tree.Dock = DockStyle.Fill;

                ctl_tree.JTImageList = new cJTImageList();

                // Check boxes decide what is copied: an unchecked node is passed over together
                // with all nodes beneath it.
                ctl_tree.OptionsView.ShowCheckBoxes = true;
                // The tree is added before the panel so the top-docked panel is laid out first and
                // the tree fills the rest of the form.
                this.Controls.Add(ctl_tree);
                this.Controls.Add(panel);


                cJTButton btn_lukk = new cJTButton();
                btn_lukk.Size = new Size(150, 30);
                btn_lukk.Location = new Point(650, 40);
                btn_lukk.Text = cJTApplicationText.GetUserMessage("CLOSE");
                btn_lukk.Click += btn_lukk_Click;
                panel.Controls.Add(btn_lukk);


                cJTButton btn_lagre = new cJTButton();
                btn_lagre.Size = new Size(150, 30);
                btn_lagre.Location = new Point(450, 40);
                btn_lagre.Text = cJTApplicationText.GetUserMessage("TBMSave");
                // The save button goes to btn_lagretildb_Click, the handler that writes to the
                // database.
                btn_lagre.Click += btn_lagretildb_Click;
                panel.Controls.Add(btn_lagre);

                this.ClientSize = new Size(1200, 1000);
                AddRibbon();
                // At this point the lookup normally has no value yet, and AddDataToTreeList then
                // returns without loading anything.
                AddDataToTreeList();
                // The offset is set after AddDataToTreeList, so it plays no part in filling the
                // tree, only in saving. With EBL and 8 equipment levels the offset is 8 - 6 = 2.
                if (FDVLib.cStartData.CodePlanName == "EBL")
                {
                    i_leveloffset = FDVLib.cStartData.NoOfEquipLevels - 6;
                }
                else
                    if (FDVLib.cStartData.CodePlanName == "EBA")
                {
                    i_leveloffset = 0;
                }
                else
                    if (FDVLib.cStartData.CodePlanName == "TFM")
                {
                    // For TFM a template level 2 part is stored at level 2 + 2 = 4. For EBA it
                    // stays at level 2.
                    i_leveloffset = 2;
                }
            }
            catch (DatabaseException dbex)
            {
                MessageBox.Show(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }



        /// <summary>
        /// Any change of template reloads the tree, so checks and counts entered so far are lost.
        /// </summary>
        void lookup_jtcombochanged(object sender, EventArgs e)
        {
            AddDataToTreeList();
        }

        /// <summary>
        /// Node the form was opened from; it is set only in the constructor and read when saving.
        /// </summary>
        private FDVSQL.cNodeType callingnode;



        /// <summary>
        /// Save handler. It opens a transaction, walks the checked tree under the calling node's
        /// row, and commits only if every step returned "OK". On any failure it rolls back and
        /// shows the message.
        /// </summary>
        private void btn_lagretildb_Click(object sender, System.EventArgs e)
        {
            string ret = "OK";
            try
            {
                // Commits a pending cell edit, so a count the user just typed into the tree is
                // seen by the traversal.
                ctl_tree.EndCurrentEdit();

                // With no nodes in the tree, no transaction is begun and no message is shown.
                if (ctl_tree != null && ctl_tree.Nodes.Count > 0)
                {
                    // Every insert made by the traversal belongs to this transaction until the
                    // Commit below or a Rollback.
                    this.activeconn.BeginTransaction();
                    int i_inserted = 0;
                    int i_skipped = 0;
                    int i_jsinserted = 0;
                    int i_jsskipped = 0;
                    DataRow parentrow = callingnode.NodeRow;
                    // The four counters start at zero and are updated in place by every recursive
                    // call, so after the walk they hold totals for the whole tree.
                    ret = TraverseTreeAndSaveToDB(ctl_tree.Nodes, parentrow, ref i_skipped, ref i_inserted, ref i_jsskipped, ref i_jsinserted);

                    // A failure inside the traversal comes back as a message string rather than an
                    // exception, so it is turned into one here to reach the rollback.
                    if (ret != "OK")
                    {
                        throw new DatabaseException(ret);
                    }

                    activeconn.Commit();
                    // The four counts are passed in this order: objects inserted, objects skipped,
                    // job specs inserted, job specs skipped.
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MASTERBINSERTED", i_inserted.ToString(), i_skipped.ToString(), i_jsinserted.ToString(), i_jsskipped.ToString()));
                }
            }
            catch (DatabaseException dbex)
            {
                activeconn.Rollback();
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                activeconn.Rollback();
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Doubles single quotes so text can sit inside a quoted SQL literal; for example O'Hara
        /// becomes O''Hara. Null is passed through as null.
        /// </summary>
        private static string SqlText(string value)
        {
            if (value == null)
            {
                return value;
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Recursive copy of checked nodes under drparent. Equipment nodes ("U") are inserted count
        /// times and their child nodes are copied under each new or existing row; other nodes are
        /// job specs copied to drparent. The counters are shared by reference over the whole
        /// recursion. Returns "OK" or the error text after rolling back.
        /// </summary>
        private string TraverseTreeAndSaveToDB(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, DataRow drparent, ref int i_skipped, ref int i_inserted, ref int i_jsskipped, ref int i_jsinserted)
        {
            string ret = "OK";
            try
            {
                
                if (nodes != null && nodes.Count > 0)
                {
                    // Siblings are processed in tree order, one subtree at a time.
                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode nodc in nodes)
                    {
                        if (nodc.Checked)
                        {
                            // The node's Tag must be a cNodeType; a node whose NodeRow is null is
                            // passed over with its children.
                            DataRow dr_child = ((FDVSQL.cNodeType)nodc.Tag).NodeRow;
                            if (dr_child != null)
                            {
                                string childobjectid = dr_child["objectid"].ToString();
                                int amount = 0;
                                try
                                {
                                    // amountcolno comes from AddDataToTreeList; only a negative
                                    // index leaves the count at 0 without reading the node.
                                    if (this.amountcolno > -1)
                                    {
                                        // A blank or non-numeric count becomes 0, and that node is
                                        // then skipped, children included.
                                        amount = System.Convert.ToInt32(nodc.GetValue(amountcolno));
                                    }

                                }
                                catch
                                {
                                    amount = 0;
                                }
                                // The template query sets objtype to 'U' for every row, so those
                                // nodes take the equipment branch; any other objtype takes the job
                                // spec branch.
                                int level = 0;

                                if (dr_child["objtype"].ToString() == "U")
                                {
                                    #region equipment

                                    string firstpart = "";
                                    string lastpartnumeric = "";
                                    int numberindex = 0;
                                    // A negative count also runs no copies, so nothing of that
                                    // node or its children is stored.
                                    for (int i = 0; i < amount; i++)
                                    {
                                        // Level, name and codes are read again on each pass, so
                                        // each copy starts from the template's own codes.
                                        // firstpart and numberindex are declared outside the loop
                                        // and carry over between copies.
                                        level = System.Convert.ToInt32(dr_child["nivaa"]);
                                        string objectname = dr_child["navn"].ToString();
                                        // With no parent row, parentobjid stays "0" and all ten
                                        // code slots keep ".".
                                        string parentobjid = "0";
                                        // Ten slots for k1 to k10, where "." marks a slot that was
                                        // never filled.
                                        string[] k_array = new string[] { ".", ".", ".", ".", ".", ".", ".", ".", ".", "." };


                                        if (drparent != null)
                                        {
                                            
                                            parentobjid = drparent["objid"].ToString();

                                            // Code slots shallower than the target level are taken
                                            // from the parent row. The rest come from the
                                            // template, shifted by the level offset. With level 2
                                            // and offset 2, k1 to k3 come from the parent and k4
                                            // comes from template k2.
                                            for (int k = 1; k <= 10; k++)
                                            {
                                                if (k < level + i_leveloffset)
                                                {
                                                    k_array[k - 1] = drparent["k" + k.ToString()].ToString();
                                                }
                                                else
                                                {
                                                    k_array[k - 1] = dr_child["k" + (k-i_leveloffset).ToString()].ToString();
                                                }
                                            }
                                        }

                                        // The existence check matches on every slot that is not
                                        // "."; a slot holding an empty code still adds the
                                        // condition k = ''.
                                        string finsqlEQ = "where kategori = 'U'";
                                        int lastlevel = 0;
                                        // lastlevel is the deepest slot holding a real code,
                                        // neither "." nor empty; the new row's nivaa is checked
                                        // against it.
                                        for (int j = 0; j < 10; j++)
                                        {
                                            // For example, codes A, 01, an empty code and 07,
                                            // followed by six empty codes, give lastlevel 4,
                                            // because empty slots after the last real code do not
                                            // count.
                                            if (k_array[j] != "." && k_array[j].Length > 0)
                                            {
                                                lastlevel = j + 1;
                                            }
                                        }
                                        for (int j = 0; j < 10; j++)
                                        {
                                            if (k_array[j] != ".")
                                            {
                                                if (j + 1 == lastlevel)
                                                {
                                                    // The first copy keeps the template code; firstpart
                                                    // and numberindex persist across copies. If the
                                                    // second-to-last character is a digit, the last
                                                    // character is cut off and numbering starts at 1;
                                                    // for example "A01" gives the base "A0" and the
                                                    // first copy "A01". Later copies only increment the
                                                    // index.
                                                    if (i == 0)
                                                    {
                                                        firstpart = k_array[j];
                                                        if (firstpart.Length > 0)
                                                        {
                                                            string lastchar = "";
                                                            // A one-character code is tested on its own. If
                                                            // IsIntegerNumber accepts it, the whole code is cut
                                                            // away: "7" gives the base "" and copies numbered
                                                            // "1", "2" and so on.
                                                            if (firstpart.Length == 1)
                                                            {
                                                                lastchar = firstpart;
                                                            }
                                                            else
                                                            {
                                                                lastchar = firstpart.Substring(firstpart.Length - 2, 1);
                                                            }

                                                            if (FDVLib.cFunctions.IsIntegerNumber(lastchar))
                                                            {
                                                                firstpart = firstpart.Substring(0, firstpart.Length - 1);
                                                                numberindex = 1;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        numberindex++;
                                                    }
                                                    // For several copies the last slot holds a
                                                    // placeholder that is replaced with the numbered
                                                    // code just below; a single copy uses the code
                                                    // unchanged.
                                                    if (amount > 1)
                                                    {
                                                        
                                                        // The placeholder s_thislevelcode is replaced with
                                                        // lastpartnumeric when the query is run below.
                                                        finsqlEQ = finsqlEQ + " and k" + (j + 1).ToString() + " = 's_thislevelcode'";
                                                        // When the second-to-last character is not a digit,
                                                        // the full code is the base and numbering starts at
                                                        // 0. With "AB" and three copies, the copies are AB0,
                                                        // AB1 and AB2, unless an existing row moves the
                                                        // index on.
                                                        lastpartnumeric = firstpart + numberindex.ToString();
                                                        k_array[j] = firstpart + numberindex.ToString();
                                                    }
                                                    else
                                                    {
                                                        finsqlEQ = finsqlEQ + " and k" + (j + 1).ToString() + " = '" + SqlText(k_array[j]) + "'";
                                                    }
                                                }
                                                else
                                                {
                                                    finsqlEQ = finsqlEQ + " and k" + (j + 1).ToString() + " = '" + SqlText(k_array[j]) + "'";

                                                }
                                            }
                                        }

                                        // The row must also have nivaa equal to lastlevel. When
                                        // every slot is ".", lastlevel is 0, no slot is numbered,
                                        // and the check is only kategori 'U' and nivaa = 0.
                                        finsqlEQ = finsqlEQ + " and nivaa = " + lastlevel.ToString();

                                        string objectexist = "";
                                        bool itexists = false;
                                        DataSet existds = new DataSet();
                                        bool cont = true;
                                        int thengcount = 0;
                                        while (cont)
                                        {
                                            // For a single copy the clause has no placeholder, and
                                            // the Replace leaves it unchanged.
                                            string finsqlEQ2 = finsqlEQ.Replace("s_thislevelcode", SqlText(lastpartnumeric));
                                            ret = activeconn.GetDataSet(existds, "utstyr", "select objid from utstyr " + finsqlEQ2);
                                            if (ret != "OK")
                                            {
                                                throw new DatabaseException(ret);
                                            }
                                            // An existing row with the same codes and level counts
                                            // as skipped. Its objid is still used as the parent,
                                            // so child nodes are copied beneath it.
                                            if (existds.Tables[0].Rows.Count > 0)
                                            {
                                                itexists = true;
                                                objectexist = existds.Tables[0].Rows[0]["objid"].ToString();
                                                lastpartnumeric = firstpart + (numberindex + 1).ToString();
                                                numberindex++;
                                            }
                                            else
                                            {
                                                cont = false;
                                            }

                                            thengcount++;

                                            if (thengcount > 1000)
                                            {
                                                cont = false;
                                            }

                                            cont = false;
                                        }
                                        if (!itexists)
                                        {
                                            int newobjid = 0;
                                            // The new utstyr row's objid comes from NextObjectId;
                                            // a non-OK result ends the whole save through the
                                            // rollback.
                                            ret = activeconn.NextObjectId(ref newobjid);
                                            if (ret != "OK")
                                            {
                                                throw new DatabaseException(ret);
                                            }
                                            // The target level decides the object type. For GROUP,
                                            // AREA and EQUIPGROUP the type goes into utstyr_k;
                                            // other types instead get a companion t243individ row.
                                            int neweqlevel = level + i_leveloffset;
                                            // The object type is looked up for the target level,
                                            // not the template level. With template level 2 and
                                            // offset 2, t200obj_hier is read for nivaa 4.
                                            string objtypepart = FDVLib.HelpClasses.GetDBText("select objtype from t200obj_hier where kategori = 'U' and nivaa = " + neweqlevel.ToString()).ToString();
                                            string utstyrkextraname = "";
                                            bool oldway = true;
                                            if (objtypepart == "GROUP" || objtypepart == "AREA" || objtypepart == "EQUIPGROUP")
                                            {
                                                // The type is added as one extra quoted value and
                                                // utstyr_k as one extra column, so the column and
                                                // value lists stay the same length.
                                                objtypepart = ", '" + objtypepart + "'";
                                                utstyrkextraname = ", utstyr_k";
                                                oldway = false;
                                            }
                                            else
                                            {
                                                objtypepart = "";
                                            }

                                            // The stored nivaa is level + i_leveloffset. The codes
                                            // are the merged k_array, so a slot never filled is
                                            // stored as ".".
                                            string ins_command = "insert into utstyr (kategori, nivaa, objid, parent_objid, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, navn" + utstyrkextraname + ") ";
                                           string ins_values = " values ('U'," + neweqlevel.ToString() + "," + newobjid.ToString()
                                                                 + "," + parentobjid + ",'" + SqlText(k_array[0])
                                                                 + "','" + SqlText(k_array[1])
                                                                 + "','" + SqlText(k_array[2])
                                                                 + "','" + SqlText(k_array[3])
                                                                 + "','" + SqlText(k_array[4])
                                                                 + "','" + SqlText(k_array[5])
                                                                 + "','" + SqlText(k_array[6])
                                                                 + "','" + SqlText(k_array[7])
                                                                 + "','" + SqlText(k_array[8])
                                                                 + "','" + SqlText(k_array[9])
                                                                 + "','" + SqlText(objectname) + "'" + objtypepart + ")";

                                            int curinserted = 0;
                                            activeconn.NewNonQueryCommand(ins_command + ins_values);
                                              ret = activeconn.ExecuteNonQuerySQL(ref curinserted);
                                            if (ret != "OK")
                                            {
                                                throw new DatabaseException(ret);
                                            }
                                            // Only a reported count of exactly 1 counts as
                                            // inserted and makes the new objid the parent for
                                            // child nodes. Otherwise the copy is counted as
                                            // skipped, and objectexist stays empty, so its
                                            // children are not copied.
                                            if (curinserted == 1)
                                            {
                                                i_inserted = i_inserted + 1;
                                                objectexist = newobjid.ToString();
                                                if (oldway)
                                                {
                                                    int dbids = 0;
                                                    ret = activeconn.NextObjectId(ref dbids);
                                                    if (ret != "OK")
                                                    {
                                                        throw new DatabaseException(ret);
                                                    }

                                                    // The companion row gets its own id from
                                                    // NextObjectId and points at the new utstyr row
                                                    // through funksjon_objectid. It also stores kategori
                                                    // 'C', the current user, sysdate, '0' in the
                                                    // configured timestamp field and status 'A'.
                                                    string insert_command2 = "insert into t243individ (objectid, funksjon_objectid, kategori, opprettet_av, opprettet_dato, " + cStartData.timestampfieldname +
                                                        ", status_k) values (" + dbids + ", " +
                                                        objectexist + " , 'C', '" + cStartData.JTUser + "' , sysdate, '0', 'A')";

                                                    activeconn.NewNonQueryCommand(insert_command2);
                                                    ret = activeconn.ExecuteNonQuerySQL(ref curinserted);
                                                    if (ret != "OK")
                                                    {
                                                        throw new DatabaseException(ret);
                                                    }
                                                }

                                            }
                                            else
                                            {
                                                i_skipped = i_skipped + 1;
                                            }
                                        }
                                        else
                                        {
                                            i_skipped = i_skipped + 1;
                                        }
                                        // The recursion goes one level down with the stored row as
                                        // parent, so children take its codes. An error comes back
                                        // rolled back already and is passed straight up.
                                        if (objectexist.Length > 0)
                                        {
                                            //traverse children
                                            DataTable dt = new DataTable();
                                            // The full row is read back by objid, since the
                                            // recursive call reads objid and k1 to k10 from its
                                            // parent row.
                                            ret = activeconn.GetDataTable(dt, "select * from utstyr where objid = " + objectexist);
                                            if (ret != "OK")
                                            {
                                                throw new DatabaseException(ret);
                                            }
                                            if (dt.Rows.Count > 0)
                                            {
                                                DataRow dr = dt.Rows[0];
                                                ret = TraverseTreeAndSaveToDB(nodc.Nodes, dr, ref i_skipped, ref i_inserted, ref i_jsskipped, ref i_jsinserted);
                                                if (ret != "OK")
                                                {
                                                    return ret;
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                }
                                else
                                {
                                    #region Jobbspesifikasjon
                                    // The template job spec's objectid is both the key for its
                                    // jobbspes_k and the source handed to CopyJobSpesToEquipment.
                                    string mwoparentjtcode = dr_child["objectid"].ToString();
                                    // drparent must not be null here; job spec nodes are only
                                    // reached under a parent row.
                                    string curparentid = drparent["objid"].ToString();
                                    // A job spec is skipped when the parent already has one with
                                    // the same jobbspes_k. With no jobbspes_k found, it is always
                                    // copied.
                                    string synsql = "select jobbspes_k from t29jobb_spesifikasjon where objectid = " + mwoparentjtcode;
                                    string jobbspec = FDVLib.HelpClasses.GetDBText(synsql).ToString();
                                    bool exist = false;
                                    if (jobbspec.Length > 0)
                                    {
                                        // The duplicate check is limited to curparentid, so the
                                        // same job spec can still be copied under other parent
                                        // rows.
                                        synsql = "select objectid from t29jobb_spesifikasjon where jobbspes_k = '" + SqlText(jobbspec) + "' and objid = " + curparentid;
                                        DataTable synchk = new DataTable();
                                        ret = activeconn.GetDataTable(synchk, synsql);
                                        if (ret != "OK")
                                        {
                                            throw new DatabaseException(ret);
                                        }
                                        if (synchk.Rows.Count > 0)
                                        {
                                            exist = true;
                                            i_jsskipped = i_jsskipped + 1;
                                        }
                                    }
                                    if (!exist)
                                    {
                                        // The template job spec is copied onto the parent
                                        // equipment row, and the job spec insert count goes up
                                        // only after an "OK" result.
                                        ret = FDVSQL.cJobSpes.CopyJobSpesToEquipment(activeconn, mwoparentjtcode, curparentid, true, true);
                                        if (ret != "OK")
                                        {
                                            throw new DatabaseException(ret);
                                        }
                                        i_jsinserted = i_jsinserted + 1;
                                    }

                                  
                                    #endregion

                                }
                            }
                        }
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                // Exceptions from any depth become the return value here. The save handler turns a
                // value other than "OK" back into a DatabaseException.
                ret = dbex.DatabaseMessage;
                activeconn.Rollback();
            }
            catch (Exception ex)
            {
                ret = ex.Message;
                activeconn.Rollback();
            }
            return ret;
        }


        /// <summary>
        /// Reloads the tree with level 2 parts of the chosen template. It does nothing until a
        /// template is picked, and it shows only database errors.
        /// </summary>
        private void AddDataToTreeList()
        {
            string ret = "OK";
            try
            {
                if (lookup.EditValue != null)
                {

                    // The tree is cleared only when a template is set, so clearing the lookup
                    // leaves the previous nodes in place.
                    ctl_tree.ClearNodes();
                    DataSet masterbds = new DataSet();


                    // Each node gets fixed columns: kode (from k2), antallobj '0' for the copy
                    // count, and objtype 'U' so the save code treats every part as equipment.
                    string sql = "select objid as objectid, parent_objid as parent_objid, nivaa, navn, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, k2 as kode, '' as velg, 'N' as existing, '0' as antallobj, 'U' as objtype from utstyr where kategori = 'MASTERB' and nivaa = 2 and k1 = '" + SqlText(lookup.EditValue.ToString()) + "' order by k1,k2";
                    ret = activeconn.GetDataSet(masterbds, "masterbygg", sql);
                    if (ret != "OK")
                    {
                        throw new DatabaseException(ret);
                    }
                    // The nodes are built from the "masterbygg" table filled above, under the same
                    // layout name the tree was created with.
                    ctl_tree.PopuLateList(masterbds, "MASTERBYGG", false, false);

                    // The count column is found by field name after loading, because its index
                    // depends on the columns the tree shows. The match ignores case, and if no
                    // column matches, amountcolno keeps its earlier value.
                    foreach (DevExpress.XtraTreeList.Columns.TreeListColumn listcol in ctl_tree.Columns)
                    {
                        if (listcol.FieldName.ToLower() == "antallobj")
                        {
                            this.amountcolno = listcol.AbsoluteIndex;
                        }
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception)
            {
            }
        }

        private void obj_code_EditValueChanged(object sender, System.EventArgs e)
        {
            
            ctl_tree.ClearNodes();
            AddDataToTreeList();
        }

        /// <summary>
        /// When the form is shown modally, setting DialogResult closes it; nothing is saved or
        /// rolled back here.
        /// </summary>
        private void btn_lukk_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Queues checked top-level nodes into ds_data once per count, links checked child tasks by
        /// row index, then clears the checks and resets the count to "0".
        /// </summary>
        private void btn_lagre_Click(object sender, System.EventArgs e)
        {

            try
            {
                    if (ctl_tree != null && ctl_tree.Nodes.Count > 0)
                    {
                        foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in ctl_tree.Nodes)
                        {
                            
                            if (node.Checked)
                            {
                                DataRow dr = ((FDVSQL.cNodeType)node.Tag).NodeRow;
                                if (dr != null)
                                {
                                    string objid = dr["objid"].ToString();
                                    int antall = 1;
                                    try
                                    {
                                        // Here the count is read from column index 1; a blank or
                                        // non-numeric value falls back to one copy.
                                        antall = System.Convert.ToInt32(node.GetValue(1));
                                    }
                                    catch
                                    {
                                        antall = 1;
                                    }
                                    // A count of 0 or less queues no rows, but the node is still
                                    // unchecked and reset below.
                                    for (int i = 0; i < antall; i++)
                                    {
                                        // The row count before the add is the new row's index;
                                        // task rows store it as their link to the object row.
                                        int newrowindex = ds_data.Tables["addedobjects"].Rows.Count;
                                        DataRow newdr = ds_data.Tables["addedobjects"].NewRow();
                                        newdr["navn"] = dr["objgrptype_name"];
                                        newdr["kvalitet"] = parentrow["mwoprocclass_code"];

                                        int antalltask = 0;
                                        // Only the direct children of the top-level node are
                                        // scanned; deeper nodes are not queued.
                                        foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node2 in node.Nodes)
                                        {
                                            if (node2.Checked)
                                            {
                                                DataRow dr2 = ((FDVSQL.cNodeType)node2.Tag).NodeRow;
                                                if (dr2 != null)
                                                {
                                                    string objid2 = dr2["taskproc_code"].ToString();
                                                    DataRow newtaskrow = ds_data.Tables["addedtasks"].NewRow();
                                                    newtaskrow["taskproc_code"] = objid2;
                                                    newtaskrow["rowindex"] = newrowindex;
                                                    ds_data.Tables["addedtasks"].Rows.Add(newtaskrow);
                                                    antalltask = antalltask + 1;

                                                }
                                            }
                                        }

                                        newdr["tasksadded"] = antalltask;
                                        newdr["rowindex"] = newrowindex;
                                        ds_data.Tables["addedobjects"].Rows.Add(newdr);
                                      
                                    }
                                }
                                // The child checks are cleared and the node is collapsed after
                                // queuing, so the tree is ready for the next selection.
                                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node2 in node.Nodes)
                                {
                                    node2.Checked = false;
                                }
                                node.SetValue(1, "0");
                                node.Checked = false;
                                node.Expanded = false;
                            }
                        }

                    }
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }
    }
}
