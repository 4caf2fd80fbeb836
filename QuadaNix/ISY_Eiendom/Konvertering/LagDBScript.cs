/*
 * Builds SQL scripts and configuration rows from an Oracle source schema and an Access navigation
 * configuration, and also compares and merges such schemas and configurations.
 * btn_converttojt_Click opens three connections, loads empty template tables and ten StreamWriter
 * fields, then calls ConvertToJT. ConvertToJT walks every configuration node, builds rows through
 * LagSkjermbilder, GetListsISYE, GetToolsISYE and AddObjectClassDef, and repeats the DDL passes.
 * The passes share ht_tables, which maps each upper-case table name to a TablesToScript struct
 * whose flags let each pass emit a table once, and ht_pkkeys, which the key pass fills for the
 * index pass. The other buttons write a dictionary snapshot to XML, compare two snapshots or two
 * configuration databases, and merge configuration databases into the active database.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraRichEdit;
using DevExpress.XtraTab;
using FDVLib;
using FDVSQL;

namespace QuadaNix.ISY_Eiendom.Konvertering
{
    // Token: 0x0200024A RID: 586
    public class LagDBScript : XtraForm
    {
        // Token: 0x0400E8D3 RID: 59603
        private DataSet ds_configs;

        // Token: 0x0400E8D4 RID: 59604
        private DataSet ds_object;

        // Token: 0x0400E8D6 RID: 59606
        private DatabaseHandler dravoriaconn;

        // Token: 0x0400E8D9 RID: 59609
        private DatabaseHandler isyeconn;

        // Token: 0x0400E8DF RID: 59615
        private DatabaseHandler configconn;

        // Token: 0x0400E8F8 RID: 59640
        private DataTable dt_tabs;

        // Token: 0x0400E8FC RID: 59644
        private StreamWriter confile;

        // Token: 0x0400E8FF RID: 59647
        private StreamWriter insertfile;

        // Token: 0x0400E900 RID: 59648
        private StreamWriter deletedatafile;

        // Token: 0x0400E901 RID: 59649
        private StreamWriter tabfile;

        // Token: 0x0400E902 RID: 59650
        private StreamWriter indfile;

        // Token: 0x0400E903 RID: 59651
        private StreamWriter grtfile;

        // Token: 0x0400E904 RID: 59652
        private StreamWriter synfile;

        // Token: 0x0400E905 RID: 59653
        private StreamWriter dropfile;

        // Token: 0x0400E906 RID: 59654
        private StreamWriter dropconfile;

        // Token: 0x0400E907 RID: 59655
        private StreamWriter deletefile;

        // Token: 0x0400E909 RID: 59657
        private string s_db1 = "";

        // Token: 0x0400E90A RID: 59658
        private string s_db2 = "";

        // Token: 0x0400E926 RID: 59686
        private bool b_tablesadded = true;

        // Token: 0x0400E92C RID: 59692
        public string s_db;

        // Token: 0x0400E92F RID: 59695
        private Hashtable ht_pkkeys = new Hashtable();

        // Token: 0x0400E930 RID: 59696
        public bool b_isygroup = true;

        // Token: 0x0400E931 RID: 59697
        private Hashtable ht_isyetables = new Hashtable();

        // Token: 0x0400E932 RID: 59698
        private Hashtable ht_objledetekster = new Hashtable();

        // Token: 0x0400E933 RID: 59699
        private Hashtable ht_listledetekster = new Hashtable();

        // Token: 0x0400E934 RID: 59700
        private Hashtable ht_objklasser = new Hashtable();

        // Token: 0x0400E935 RID: 59701
        private Hashtable ht_menyer = new Hashtable();

        // Token: 0x0400E936 RID: 59702
        private Hashtable ht_tables = new Hashtable();

        // Token: 0x0400E937 RID: 59703
        private Hashtable htrotnoder = new Hashtable();

        // Token: 0x0400E938 RID: 59704
        private Hashtable htobjkonf = new Hashtable();

        /// <summary>
        /// Dispose releases this container when it is set. InitializeComponent never assigns it, so
        /// it stays null and Dispose goes straight to the base class.
        /// </summary>
        private IContainer components;

        // Token: 0x04000312 RID: 786
        private DevExpress.XtraEditors.PanelControl panelControl1;

        // Token: 0x04000313 RID: 787
        private ButtonEdit savepath;

        // Token: 0x04000314 RID: 788
        private LabelControl labelControl2;

        // Token: 0x04000315 RID: 789
        private SimpleButton btn_lagscript;

        // Token: 0x04000316 RID: 790
        private LabelControl labelControl1;

        // Token: 0x04000317 RID: 791
        private ComboBoxEdit comboBoxEdit1;

        // Token: 0x04000318 RID: 792
        private TextEdit db;

        // Token: 0x04000319 RID: 793
        private TextEdit passord;

        // Token: 0x0400031A RID: 794
        private TextEdit bruker;

        // Token: 0x0400031B RID: 795
        private LabelControl labelControl5;

        // Token: 0x0400031C RID: 796
        private LabelControl labelControl4;

        // Token: 0x0400031D RID: 797
        private LabelControl labelControl3;

        // Token: 0x0400031E RID: 798
        private TextEdit dbeier;

        // Token: 0x0400031F RID: 799
        private LabelControl labelControl6;

        // Token: 0x04000320 RID: 800
        private SimpleButton btn_compdb;

        // Token: 0x04000321 RID: 801
        private ButtonEdit comp_2;

        // Token: 0x04000322 RID: 802
        private ButtonEdit comp_1;

        // Token: 0x04000323 RID: 803
        private LabelControl labelControl8;

        // Token: 0x04000324 RID: 804
        private LabelControl labelControl7;

        // Token: 0x04000325 RID: 805
        private PanelControl panelControl2;

        // Token: 0x04000326 RID: 806
        private SimpleButton btn_lagxml;

        // Token: 0x04000327 RID: 807
        private ButtonEdit confdb_2;

        // Token: 0x04000328 RID: 808
        private ButtonEdit confdb_1;

        // Token: 0x04000329 RID: 809
        private LabelControl labelControl10;

        // Token: 0x0400032A RID: 810
        private LabelControl labelControl9;

        // Token: 0x0400032B RID: 811
        private SimpleButton btn_compconfdb;

        // Token: 0x0400032C RID: 812
        private LabelControl labelControl11;

        // Token: 0x0400032D RID: 813
        private ButtonEdit path_config;

        // Token: 0x0400032E RID: 814
        private SimpleButton btn_readconfig;

        // Token: 0x0400032F RID: 815
        private SimpleButton btn_converttojt;

        // Token: 0x04000330 RID: 816
        private LabelControl labelControl12;

        // Token: 0x04000331 RID: 817
        private ButtonEdit confdb_konv;

        // Token: 0x04000345 RID: 837
        private LabelControl labelControl14;

        // Token: 0x04000346 RID: 838
        private TextEdit txb_nav_node_id;

        // Token: 0x04000347 RID: 839
        private LabelControl labelControl13;

        // Token: 0x04000348 RID: 840
        private TextEdit txb_isyjtcat;

        // Token: 0x04000349 RID: 841
        private LabelControl labelControl15;

        // Token: 0x0400034A RID: 842
        private TextEdit txb_tabname;

        // Token: 0x0400034B RID: 843
        private CheckEdit cb_savetodb;

        // Token: 0x04000356 RID: 854
        private XtraTabControl xtraTabControl1;

        // Token: 0x04000357 RID: 855
        private XtraTabPage xtraTabPage1;

        // Token: 0x04000358 RID: 856
        private GridControl tabeller;

        // Token: 0x04000359 RID: 857
        private GridView gridView1;

        // Token: 0x0400035A RID: 858
        private XtraTabPage xtraTabPage2;

        // Token: 0x0400035B RID: 859
        private GridControl obj_def;

        // Token: 0x0400035C RID: 860
        private GridView gridView2;

        // Token: 0x0400035D RID: 861
        private XtraTabPage xtraTabPage3;

        // Token: 0x0400035E RID: 862
        private GridControl obj_tekst;

        // Token: 0x0400035F RID: 863
        private GridView gridView3;

        // Token: 0x04000360 RID: 864
        private XtraTabPage xtraTabPage4;

        // Token: 0x04000361 RID: 865
        private GridControl list_tekst;

        // Token: 0x04000362 RID: 866
        private GridView gridView4;

        // Token: 0x04000363 RID: 867
        private XtraTabPage xtraTabPage5;

        // Token: 0x04000364 RID: 868
        private GridControl menyer;

        // Token: 0x04000365 RID: 869
        private GridView gridView5;

        // Token: 0x04000366 RID: 870
        private XtraTabPage script;

        // Token: 0x04000367 RID: 871
        private RichEditControl tab_script_txt;

        // Token: 0x04000368 RID: 872
        private XtraTabPage xtraTabPage6;

        // Token: 0x04000369 RID: 873
        private RichEditControl con_script_txt;

        // Token: 0x0400036A RID: 874
        private XtraTabPage xtraTabPage7;

        // Token: 0x0400036B RID: 875
        private XtraTabPage xtraTabPage8;

        // Token: 0x0400036C RID: 876
        private RichEditControl ind_script_txt;

        // Token: 0x0400036D RID: 877
        private RichEditControl syn_script_txt;

        // Token: 0x0400036E RID: 878
        private LabelControl labelControl16;

        // Token: 0x0400036F RID: 879
        private TextEdit txb_jtmodul;

        /// <summary>
        /// Fills the connection, owner and path editors with start values and wires every event
        /// handler that InitializeComponent does not wire. It also creates the empty ds_configs
        /// DataSet that ReadConfigdb checks before merging.
        /// </summary>
        public LagDBScript()
        {
            // InitializeComponent must run first, because it creates the editor objects. Setting
            // EditValue on a field that is still null would throw before the form is shown.
            InitializeComponent();
            // bruker, passord and db form the source connection opened by WriteDBDef and
            // btn_converttojt_Click. dbeier is the owner whose dictionary rows every scripting
            // pass and the snapshot read, upper-cased at the point of use.
            bruker.EditValue = "isyemaster55";
            passord.EditValue = "PASSWORD_PLACEHOLDER";
            dbeier.EditValue = "isyemaster55";
            db.EditValue = "isyeprod";
            savepath.EditValue = "C:\\ISYEiendom\\SQL";
            path_config.EditValue = "C:\\ISYEiendom";
            txb_jtmodul.EditValue = "ISYEiendom";
            // btn_converttojt_Click starts only when this path names an existing file. If the
            // default does not exist on the machine, the convert button does nothing and shows no
            // message until the user picks a real file.
            confdb_konv.EditValue = "C:\\ISYEiendom\\Standardsett\\4_Kostnad (Drift og vedlikehold)\\CPRO\\ISYE55_ora_CPRO.mdb";
            // These handlers are attached here and not in InitializeComponent. The two handlers
            // wired there, confdb_konv.Click and btn_converttojt.Click, must not be attached here
            // as well, or each click would run them twice.
            savepath.ButtonClick += savepath_ButtonClick;
            btn_lagscript.Click += btn_lagscript_Click;
            comp_1.ButtonClick += comp_1_ButtonClick;
            comp_2.ButtonClick += comp_2_ButtonClick;
            btn_compdb.Click += btn_compdb_Click;
            btn_lagxml.Click += btn_lagxml_Click;
            btn_compconfdb.Click += btn_compconfdb_Click;
            confdb_1.ButtonClick += confdb_1_ButtonClick;
            confdb_2.ButtonClick += confdb_2_ButtonClick;
            btn_readconfig.Click += btn_readconfig_Click;
            path_config.ButtonClick += path_config_ButtonClick;
            // ds_configs starts with no tables. ReadConfigdb merges nothing until exactly the two
            // tables isyeconfigtabs and isyeconfigtabkeys have been put into it.
            ds_configs = new DataSet();
        }

        /// <summary>
        /// Doubles every single quote so the value can be placed inside a SQL string literal, for
        /// example O'Brien becomes O''Brien. A null input gives null back.
        /// </summary>
        private static string SqlTekst(string s_value)
        {
            // Every literal placed into SQL text in this class goes through this method, including
            // the DataTable.Select filters, whose expression syntax also escapes a quote by
            // doubling it.
            return s_value == null ? null : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Picks the folder that btn_readconfig_Click later uses as the start folder of its file
        /// dialog. The folder browser opens at the Program Files root, and the selected path is
        /// copied into path_config.
        /// </summary>
        private void path_config_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.RootFolder = Environment.SpecialFolder.ProgramFiles;
            dialog.ShowDialog();
            path_config.EditValue = dialog.SelectedPath;
        }

        /// <summary>
        /// Reads one or more Access configuration databases picked by the user and merges them into
        /// the active database. Each file's problems are collected in an isyeconfiglog table, which
        /// is inserted once after all files are read. Any exception is swallowed silently, and the
        /// cursor is reset in every case.
        /// </summary>
        private void btn_readconfig_Click(object sender, EventArgs e)
        {
            string s_status = "OK";
            Cursor = Cursors.WaitCursor;
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                // A null EditValue falls back to the fixed default folder. An empty string is not
                // null, so it is passed to InitialDirectory as it is.
                if (path_config.EditValue != null)
                {
                    dialog.InitialDirectory = path_config.EditValue.ToString();
                }
                else
                {
                    dialog.InitialDirectory = "C:\\ISYEiendom";
                }
                // With Multiselect, several configuration databases can be merged in one click.
                // They are processed one after another, in the order FileNames lists them, and
                // each file is fully merged and inserted before the next one is read.
                dialog.Multiselect = true;
                if (dialog.ShowDialog() == DialogResult.OK && dialog.FileNames.Length != 0)
                {
                    // A fresh DataSet is made per run so log rows and table rows from an earlier
                    // run are not inserted again.
                    ds_object = new DataSet();
                    // The four log columns are filled by ReadConfigdb, either for a key clash with
                    // different contents or for a source table that could not be read. The table
                    // is passed by ref, but only its rows change.
                    DataTable dt_log = new DataTable("isyeconfiglog");
                    dt_log.Columns.Add("databasenavn", typeof(string));
                    dt_log.Columns.Add("tabellnavn", typeof(string));
                    dt_log.Columns.Add("nokkel", typeof(string));
                    dt_log.Columns.Add("melding", typeof(string));
                    ds_object.Tables.Add(dt_log);
                    // All files share one ds_object, so rows added for a table in one file are
                    // still in that table when the next file is merged.
                    foreach (string s_file in dialog.FileNames)
                    {
                        ReadConfigdb(s_file, ref dt_log);
                    }
                    // Every insert in this class follows the same steps: build the statement text
                    // from ds_object and the table name, register it with NewInsertCommand, attach
                    // the parameters with GenerateParameters, then run it with InsertIntoTable for
                    // the table's rows.
                    string s_sql = "Insert into isyeconfiglog (" + cGenerateCommands.GenerateFieldList(ds_object, "isyeconfiglog") + ") values (" + cGenerateCommands.GenerateInsertParamsList(ds_object, "isyeconfiglog") + ")";
                    ActiveDatabase.DatabaseHandler.NewInsertCommand(s_sql);
                    cGenerateCommands.GenerateParameters(ActiveDatabase.DatabaseHandler, ds_object, "isyeconfiglog", "Insert", null);
                    // InsertIntoTable returns a status text. Anything other than OK is turned into
                    // a DatabaseException, which the empty catch below then ends without a
                    // message.
                    s_status = ActiveDatabase.DatabaseHandler.InsertIntoTable(ds_object.Tables["isyeconfiglog"]);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // The cursor is reset whether the dialog was cancelled, the merge finished or an
                // exception was thrown, so the wait cursor set above never stays on.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Loads every row of s_table from the active database into ds_object and indexes the rows
        /// by a composite key. The key is built the same way as in ReadConfigdb so that rows from
        /// the two sources can be matched. With no key columns, nothing is read and an empty table
        /// is returned.
        /// </summary>
        private Hashtable ReadExistingOracleConfig(string s_table, ArrayList al_keys)
        {
            string s_status = "OK";
            Hashtable ht_existing = new Hashtable();
            try
            {
                // With no key columns, every row would get the same key, s_table plus "#".
                // ReadConfigdb already skips such tables before it calls this method.
                if (al_keys.Count > 0)
                {
                    // The rows go into the shared ds_object, not a local DataSet. ReadConfigdb
                    // later adds new rows to ds_object.Tables[s_table] and inserts that table, so
                    // this call is what gives that table its columns.
                    s_status = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, s_table, "select * from " + s_table);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    foreach (DataRow dr in ds_object.Tables[s_table].Rows)
                    {
                        string s_key = "";
                        for (int i = 0; i < al_keys.Count; i++)
                        {
                            // The key is "#" plus each key value in order. It is then prefixed
                            // with the table name, so table x with keys a=1 and b=2 gives
                            // "x##1#2".
                            s_key = s_key + "#" + dr[al_keys[i].ToString()].ToString();
                        }
                        s_key = s_table + "#" + s_key;
                        // Only the first row with a given key is kept. Later rows with the same
                        // key values are ignored.
                        if (!ht_existing.ContainsKey(s_key))
                        {
                            // The DataRow itself is stored, so ReadConfigdb can compare its column
                            // values with a source row found under the same key.
                            ht_existing.Add(s_key, dr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed read shows the message and returns the keys gathered so far, possibly
                // none. ReadConfigdb then treats every source row whose key is not in the table as
                // new.
                MessageBox.Show(ex.Message);
            }
            return ht_existing;
        }

        /// <summary>
        /// Merges one Access configuration database into ds_object, table by table, then inserts
        /// each table into the active database. The list of tables and their key columns comes from
        /// ds_configs. That DataSet must hold exactly two tables, isyeconfigtabs and
        /// isyeconfigtabkeys; otherwise nothing happens.
        /// </summary>
        private void ReadConfigdb(string s_path, ref DataTable dt_result)
        {
            string s_status = "OK";
            try
            {
                // configconn supplies the source tables for the merge, and its status must be OK.
                // If it is not, or ds_configs lacks its two control tables, the whole file is
                // passed over without a log row.
                if (configconn.DatabaseStatus() == "OK" && ds_configs != null && ds_configs.Tables.Count == 2)
                {
                    foreach (DataRow dr_tab in ds_configs.Tables["isyeconfigtabs"].Rows)
                    {
                        // Each isyeconfigtabkeys row whose tabellnavn matches names one key column
                        // in nokkel. The key is built in the order Select returns these rows, so
                        // both key builders below see the same order.
                        DataRow[] dr_keys = ds_configs.Tables["isyeconfigtabkeys"].Select("tabellnavn = '" + SqlTekst(dr_tab["tabellnavn"].ToString()) + "'");
                        // A table with no key columns is skipped, because rows could not be
                        // matched without a key.
                        if (dr_keys.Length == 0)
                        {
                            continue;
                        }
                        ArrayList al_keys = new ArrayList();
                        for (int i = 0; i < dr_keys.Length; i++)
                        {
                            al_keys.Add(dr_keys[i]["nokkel"].ToString());
                        }
                        string s_table = dr_tab["tabellnavn"].ToString();
                        // The existing rows must be loaded first. A source row whose key is
                        // already present is then treated as a duplicate instead of a new row.
                        Hashtable ht_existing = ReadExistingOracleConfig(s_table, al_keys);
                        try
                        {
                            DataSet ds_source = new DataSet();
                            // The source table is read under the same name as in the active
                            // database, so both sides must use the same table and column names for
                            // the copy below to work.
                            s_status = configconn.GetDataSet(ds_source, s_table, "select * from " + s_table);
                            if (s_status != "OK")
                            {
                                throw new DatabaseException(s_status);
                            }
                            foreach (DataRow dr_source in ds_source.Tables[s_table].Rows)
                            {
                                string s_key = "";
                                for (int i = 0; i < al_keys.Count; i++)
                                {
                                    // This key is built exactly as in ReadExistingOracleConfig.
                                    // For example, table x with keys a=1 and b=2 gives x##1#2 on
                                    // both sides. A change in one place must be made in the other,
                                    // or no source row would ever match.
                                    s_key = s_key + "#" + dr_source[al_keys[i].ToString()].ToString();
                                }
                                s_key = s_table + "#" + s_key;
                                if (!ht_existing.ContainsKey(s_key))
                                {
                                    // The new row's key is added too, so a second source row with
                                    // the same key in this file, or in a later file, is not added
                                    // twice.
                                    ht_existing.Add(s_key, dr_source);
                                    DataRow dr_new = ds_object.Tables[s_table].NewRow();
                                    // Only source columns are copied. A column that exists only in
                                    // the active database keeps its column default in the new row.
                                    // A source column missing from ds_object's table makes the
                                    // indexer throw, and the inner catch logs it.
                                    foreach (DataColumn col in ds_source.Tables[0].Columns)
                                    {
                                        dr_new[col.ColumnName] = dr_source[col.ColumnName];
                                    }
                                    ds_object.Tables[s_table].Rows.Add(dr_new);
                                }
                                else
                                {
                                    DataRow dr_existing = (DataRow)ht_existing[s_key];
                                    bool b_different = false;
                                    // Values are compared as strings, so a null and an empty value
                                    // count as equal. Only columns present in the source table are
                                    // compared.
                                    foreach (DataColumn col in ds_source.Tables[0].Columns)
                                    {
                                        if (dr_existing[col.ColumnName].ToString() != dr_source[col.ColumnName].ToString())
                                        {
                                            b_different = true;
                                        }
                                    }
                                    if (b_different)
                                    {
                                        // A key clash with different contents is logged and the
                                        // source row is left out. The row already present wins.
                                        DataRow dr_log = dt_result.NewRow();
                                        dr_log["databasenavn"] = s_path;
                                        dr_log["tabellnavn"] = s_table;
                                        dr_log["nokkel"] = s_key;
                                        dr_log["melding"] = "Nøkkelfelt eksisterer fra før, men er ikke lik - blir ikke lagt til";
                                        dt_result.Rows.Add(dr_log);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure while reading one source table is logged against that
                            // table. The loop then goes on to the insert and to the next table.
                            DataRow dr_log = dt_result.NewRow();
                            dr_log["databasenavn"] = s_path;
                            dr_log["tabellnavn"] = s_table;
                            dr_log["nokkel"] = "";
                            dr_log["melding"] = ex.Message;
                            dt_result.Rows.Add(dr_log);
                        }
                        string s_sql = "Insert into " + s_table + " (" + cGenerateCommands.GenerateFieldList(ds_object, s_table) + ") values (" + cGenerateCommands.GenerateInsertParamsList(ds_object, s_table) + ")";
                        ActiveDatabase.DatabaseHandler.NewInsertCommand(s_sql);
                        cGenerateCommands.GenerateParameters(ActiveDatabase.DatabaseHandler, ds_object, s_table, "Insert", null);
                        // A failed insert throws to the outer catch. That catch shows the message
                        // and stops the loop, so the remaining tables of this file are not merged.
                        s_status = ActiveDatabase.DatabaseHandler.InsertIntoTable(ds_object.Tables[s_table]);
                        if (s_status != "OK")
                        {
                            throw new DatabaseException(s_status);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors that reach this point are shown in a message box, while read errors of
                // single tables are written to the log table instead.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Compares the fsnav_node table of two Access configuration databases, keyed on
        /// fsnav_node_id. The result table is built here but not shown. Both connections are closed
        /// after the comparison when it succeeds.
        /// </summary>
        private void btn_compconfdb_Click(object sender, EventArgs e)
        {
            string s_status = "OK";
            try
            {
                DataSet ds_result = new DataSet();
                DataTable dt_result = new DataTable();
                dt_result.Columns.Add("ViewName", typeof(string));
                dt_result.Columns.Add("ObjectName", typeof(string));
                dt_result.Columns.Add("ErrorText", typeof(string));
                ds_result.Tables.Add(dt_result);
                // Here s_db1 and s_db2 hold the full file paths, so GetErrorMessage texts name the
                // paths, while CompareDatabases stores only file names without extension.
                s_db1 = confdb_1.EditValue.ToString();
                s_db2 = confdb_2.EditValue.ToString();
                // Both files are opened as Access databases over OLEDB. An empty editor leaves
                // EditValue null, and ToString on it throws; the general catch shows that message.
                DatabaseHandler conn1 = new DatabaseHandler(confdb_1.EditValue.ToString(), "OLEDB", "MSAccess");
                DatabaseHandler conn2 = new DatabaseHandler(confdb_2.EditValue.ToString(), "OLEDB", "MSAccess");
                // When either connection is not OK, no comparison is made, but both connections
                // are still closed and disposed below.
                if (conn1.DatabaseStatus() == "OK" && conn2.DatabaseStatus() == "OK")
                {
                    DataSet ds1 = new DataSet();
                    DataSet ds2 = new DataSet();
                    // Aliasing fsnav_node_id as nokkel gives CheckTables the key column it
                    // expects.
                    s_status = conn1.GetDataSet(ds1, "fsnav_node", "select fsnav_node_id as nokkel, * from fsnav_node");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    s_status = conn2.GetDataSet(ds2, "fsnav_node", "select fsnav_node_id as nokkel, * from fsnav_node");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    // Rows are matched on the aliased nokkel column. CheckTables adds one result
                    // row per node found on one side only and one per column that differs for a
                    // node found on both.
                    CheckTables("fsnav_node", ds1, ds2, ref dt_result, true);
                }
                conn1.CloseDatabaseConnection();
                conn1.Dispose();
                conn2.CloseDatabaseConnection();
                conn2.Dispose();
            }
            catch (DatabaseException ex)
            {
                MessageBox.Show(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Puts the chosen file path into confdb_2, the second database for btn_compconfdb_Click. A
        /// cancelled dialog leaves the old value.
        /// </summary>
        private void confdb_2_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                confdb_2.EditValue = dialog.FileName;
            }
        }

        /// <summary>
        /// Puts the chosen file path into confdb_1, the first database for btn_compconfdb_Click. A
        /// cancelled dialog leaves the old value.
        /// </summary>
        private void confdb_1_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                confdb_1.EditValue = dialog.FileName;
            }
        }

        /// <summary>
        /// Writes the dictionary snapshot of the owner in dbeier to the folder in savepath, as an
        /// XML file that CompareDatabases can read.
        /// </summary>
        private void btn_lagxml_Click(object sender, EventArgs e)
        {
            WriteDBDef();
        }

        /// <summary>
        /// Compares the two snapshot files named in comp_1 and comp_2, which are expected to have
        /// been written by WriteDBDef.
        /// </summary>
        private void btn_compdb_Click(object sender, EventArgs e)
        {
            CompareDatabases();
        }

        /// <summary>
        /// Puts the chosen file path into comp_2, the second snapshot for CompareDatabases. A
        /// cancelled dialog leaves the old value.
        /// </summary>
        private void comp_2_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                comp_2.EditValue = dialog.FileName;
            }
        }

        /// <summary>
        /// Puts the chosen file path into comp_1, the first snapshot for CompareDatabases. A
        /// cancelled dialog leaves the old value.
        /// </summary>
        private void comp_1_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                comp_1.EditValue = dialog.FileName;
            }
        }

        /// <summary>
        /// True only when a table with this name exists under the DRAVORIA owner in the DravoRia
        /// database. On a query failure a message is shown and false is returned, so the caller
        /// treats the table as missing.
        /// </summary>
        private bool CheckIfTableInDB(string s_table)
        {
            string s_status = "OK";
            bool b_exists = false;
            try
            {
                DataSet ds = new DataSet();
                // The owner is fixed to DRAVORIA here, unlike the other dictionary queries, which
                // use the dbeier editor. The name is upper-cased because Oracle stores unquoted
                // names in upper case.
                s_status = dravoriaconn.GetDataSet(ds, "dba_tables", "select table_name as nokkel, table_name from dba_tables where owner = 'DRAVORIA' and table_name = '" + SqlTekst(s_table.ToUpper()) + "' order by 1");
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                if (ds.Tables["dba_tables"] != null && ds.Tables["dba_tables"].Rows.Count > 0)
                {
                    b_exists = true;
                }
            }
            catch (DatabaseException ex)
            {
                MessageBox.Show(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return b_exists;
        }

        /// <summary>
        /// Writes the CREATE TABLE statement for one table, plus matching lines in the insert,
        /// delete-data and drop scripts. A table whose b_tabscript is already set is skipped, so
        /// each table is scripted at most once per conversion. The table must already be a key in
        /// ht_tables; the cast of a missing entry to the struct would throw, which is caught and
        /// shown.
        /// </summary>
        private void LeggTilTabell(string s_table, string s_isyjtcat, string s_nav_node_id)
        {
            string s_status = "OK";
            try
            {
                // dbeier must hold a value. If EditValue is null, ToString throws, the table keeps
                // b_tabscript false, and LagTabellScript later marks it as failed.
                string s_owner = dbeier.EditValue.ToString();
                DataSet ds = new DataSet();
                TablesToScript tts = (TablesToScript)ht_tables[s_table];
                if (!tts.b_tabscript)
                {
                    // PROMPT lines echo progress when the script runs in SQL*Plus, and the lone
                    // slash after each statement runs it.
                    tabfile.WriteLine("PROMPT Creating Table '" + s_table + "'");
                    tabfile.WriteLine("CREATE TABLE " + s_table);
                    tabfile.WriteLine("(");
                    // The column list is read from the source owner's dictionary. Because it is
                    // ordered by the concatenated key, columns come out in alphabetical order, not
                    // in table order.
                    s_status = isyeconn.GetDataSet(ds, "dba_tab_columns", "select table_name || column_name || data_type || to_char(data_length) || to_char(nvl(data_precision,0)) || to_char(nvl(data_scale,0)) as nokkel, table_name, column_name, data_type, data_length, data_precision, data_scale, nullable, data_default from dba_tab_columns where owner = '" + SqlTekst(s_owner.ToUpper()) + "' and table_name = '" + SqlTekst(s_table) + "' order by 1, 2");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    // b_first makes the first column line start without a comma. Every later line
                    // starts with one, so the list never ends with a trailing comma.
                    bool b_first = true;
                    string s_columns = "";
                    if (ds.Tables["dba_tab_columns"] != null && ds.Tables["dba_tab_columns"].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables["dba_tab_columns"].Rows)
                        {
                            string s_line = "";
                            if (b_first)
                            {
                                b_first = false;
                                // s_columns collects lower-case column names for the insert
                                // script, joined as name, newline, comma, space. Two columns a and
                                // b give "a\r\n, b".
                                s_columns = dr["column_name"].ToString().ToLower();
                            }
                            else
                            {
                                s_line = ",";
                                s_columns = s_columns + "\r\n, " + dr["column_name"].ToString().ToLower();
                            }
                            // Example: a column NAVN of type VARCHAR2 with length 50 and nullable
                            // N comes out as NAVN VARCHAR2(50) NOT NULL. A second column line gets
                            // a leading comma.
                            s_line += dr["column_name"].ToString().ToUpper();
                            s_line = s_line + " " + dr["data_type"];
                            // Only VARCHAR2 gets a length, and NUMBER gets a precision only when
                            // one is set. For example, precision 10 with scale 2 gives
                            // NUMBER(10,2); scale 0 or empty gives NUMBER(10); no precision gives
                            // a bare NUMBER.
                            if (dr["data_type"].ToString() == "VARCHAR2")
                            {
                                s_line = s_line + "(" + dr["data_length"] + ")";
                            }
                            else if (dr["data_type"].ToString() == "NUMBER" && dr["data_precision"].ToString().Length > 0)
                            {
                                if (dr["data_scale"].ToString().Length > 0 && dr["data_scale"].ToString() != "0")
                                {
                                    s_line = s_line + "(" + dr["data_precision"] + "," + dr["data_scale"].ToString() + ")";
                                }
                                else
                                {
                                    s_line = s_line + "(" + dr["data_precision"].ToString() + ")";
                                }
                            }
                            if (dr["data_default"].ToString().Length > 0)
                            {
                                // A VARCHAR2 default is copied as written in the dictionary, which
                                // already quotes literals. Other defaults are copied the same way.
                                if (dr["data_type"].ToString() == "VARCHAR2")
                                {
                                    s_line = s_line + " DEFAULT " + dr["data_default"].ToString().Trim();
                                }
                                else
                                {
                                    s_line = s_line + " DEFAULT " + dr["data_default"].ToString().Trim() + " ";
                                }
                            }
                            if (dr["nullable"].ToString() == "N")
                            {
                                s_line += " NOT NULL";
                            }
                            tabfile.WriteLine(s_line);
                        }
                    }
                    // Every created table goes into the fixed tablespace ISYE_DATA, whatever
                    // tablespace the source table used.
                    tabfile.WriteLine(")");
                    tabfile.WriteLine("TABLESPACE ISYE_DATA");
                    tabfile.WriteLine("/");
                    tabfile.WriteLine("");
                    // The generated insert copies rows across the isyeprod database link. The
                    // column list built above is used on both sides, so source and target columns
                    // line up by name.
                    insertfile.WriteLine("insert into " + s_table.ToLower() + "(" + s_columns + ") (select " + s_columns + " from " + s_table.ToLower() + "@isyeprod);");
                    insertfile.WriteLine("");
                    // The delete-data and drop lines are written only in the same call as the
                    // CREATE TABLE. The table, insert, delete-data and drop scripts therefore list
                    // the same tables.
                    deletedatafile.WriteLine("delete from " + s_table.ToLower() + ";");
                    dropfile.WriteLine("DROP TABLE " + s_table + ";");
                    ds.Tables["dba_tab_columns"].Rows.Clear();
                    // TablesToScript is a struct. The changed copy must be stored back in
                    // ht_tables, or the flag is lost and the table is scripted again.
                    tts.b_tabscript = true;
                    ht_tables[s_table] = tts;
                }
            }
            catch (DatabaseException ex)
            {
                MessageBox.Show(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs the table pass for every table of the source owner that is listed in ht_tables. A
        /// listed table that was not found under the owner is then marked as scripted and failed.
        /// This lets ConvertToJT's repeat loop end and reports the table in the overview.
        /// </summary>
        private void LagTabellScript(string s_isyjtcat, string s_nav_node_id)
        {
            string s_status = "OK";
            try
            {
                string s_owner = dbeier.EditValue.ToString();
                DataSet ds = new DataSet();
                // Each pass reads the owner's full table list again and filters it through
                // ht_tables. A table is scripted only if it exists under the owner and is listed;
                // names are matched in upper case.
                s_status = isyeconn.GetDataSet(ds, "dba_tables", "select table_name as nokkel, table_name from dba_tables where owner = '" + SqlTekst(s_owner.ToUpper()) + "' order by 1");
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                if (ds.Tables["dba_tables"] != null && ds.Tables["dba_tables"].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables["dba_tables"].Rows)
                    {
                        string s_table = dr["table_name"].ToString().ToUpper();
                        // Tables under the owner that are not in ht_tables are left out of the
                        // table script.
                        if (ht_tables == null || ht_tables.ContainsKey(s_table))
                        {
                            LeggTilTabell(s_table, s_isyjtcat, s_nav_node_id);
                        }
                    }
                }
                // The keys are copied to a list first, because writing ht_tables[key] while
                // enumerating ht_tables.Keys would invalidate the enumerator.
                ArrayList al_tables = new ArrayList();
                foreach (object key in ht_tables.Keys)
                {
                    al_tables.Add(key.ToString());
                }
                for (int i = 0; i < al_tables.Count; i++)
                {
                    TablesToScript tts = (TablesToScript)ht_tables[al_tables[i].ToString()];
                    // An entry still unflagged here was either not found under the owner or failed
                    // inside LeggTilTabell. Setting both flags lets ConvertToJT's repeat loop end
                    // and reports the table in the overview.
                    if (!tts.b_tabscript)
                    {
                        tts.b_tablefailed = true;
                        tts.b_tabscript = true;
                        ht_tables[al_tables[i].ToString()] = tts;
                    }
                }
            }
            catch (DatabaseException ex)
            {
                MessageBox.Show(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Writes ALTER TABLE ... PRIMARY KEY statements for one table, plus a matching DROP
        /// CONSTRAINT. It runs at most once per table. System-named constraints (SYS%) are left
        /// out, both here and in the column lookup.
        /// </summary>
        private void LeggTilPrimarNokkel(string s_table, string s_isyjtcat, string s_nav_node_id)
        {
            string s_status = "OK";
            try
            {
                string s_owner = dbeier.EditValue.ToString();
                DataSet ds = new DataSet();
                TablesToScript tts = (TablesToScript)ht_tables[s_table];
                if (!tts.b_pkscript)
                {
                    // Only primary keys, type P, are read. The loop below tests the type again, so
                    // a row of another type would also be skipped.
                    s_status = isyeconn.GetDataSet(ds, "dba_constraints", "select table_name || constraint_name as nokkel, table_name, constraint_name, constraint_type, r_constraint_name from dba_constraints where owner = '" + SqlTekst(s_owner.ToUpper()) + "' and table_name = '" + SqlTekst(s_table) + "' and constraint_type = 'P' and constraint_name not like 'SYS%' order by 1, 2");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    if (ds.Tables["dba_constraints"].Rows.Count > 0)
                    {
                        foreach (DataRow dr_con in ds.Tables["dba_constraints"].Rows)
                        {
                            if (dr_con["constraint_type"].ToString() != "P")
                            {
                                continue;
                            }
                            // Primary key names are remembered so the index pass can skip the
                            // index of the same name. That index is created by USING INDEX in this
                            // statement.
                            if (!ht_pkkeys.ContainsKey(dr_con["constraint_name"].ToString().ToUpper()))
                            {
                                ht_pkkeys.Add(dr_con["constraint_name"].ToString().ToUpper(), "");
                            }
                            // Example for constraint PK_X on table X with columns ID and VERSJON:
                            // ALTER TABLE X, ADD (CONSTRAINT PK_X PRIMARY KEY, an opening
                            // parenthesis, ID, ,VERSJON, a closing parenthesis, USING INDEX
                            // TABLESPACE ISYE_DATA_IND), then a slash.
                            confile.WriteLine("PROMPT Creating Primary Key on '" + s_table + "'");
                            confile.WriteLine("ALTER TABLE " + s_table);
                            confile.WriteLine("ADD (CONSTRAINT " + dr_con["constraint_name"].ToString() + " PRIMARY KEY");
                            confile.WriteLine("(");
                            // The columns come out in the order of the concatenated key, which
                            // here amounts to column-name order, not key position. For a
                            // multi-column key this may differ from the source order.
                            s_status = isyeconn.GetDataSet(ds, "dba_cons_columns", "select table_name || constraint_name || column_name as nokkel, table_name, constraint_name, column_name from dba_cons_columns where owner = '" + SqlTekst(s_owner.ToUpper()) + "' and constraint_name = '" + SqlTekst(dr_con["constraint_name"].ToString()) + "' and constraint_name not like 'SYS%' order by 1, 2, 3");
                            if (s_status != "OK")
                            {
                                throw new DatabaseException(s_status);
                            }
                            bool b_first = true;
                            if (ds.Tables["dba_cons_columns"] != null && ds.Tables["dba_cons_columns"].Rows.Count > 0)
                            {
                                foreach (DataRow dr_col in ds.Tables["dba_cons_columns"].Rows)
                                {
                                    string s_line = "";
                                    if (b_first)
                                    {
                                        b_first = false;
                                    }
                                    else
                                    {
                                        s_line = ",";
                                    }
                                    s_line += dr_col["column_name"].ToString().ToUpper();
                                    confile.WriteLine(s_line);
                                }
                            }
                            confile.WriteLine(")");
                            confile.WriteLine("USING INDEX  TABLESPACE ISYE_DATA_IND)");
                            confile.WriteLine("/");
                            confile.WriteLine("");
                            // Each ADD CONSTRAINT in confile gets a matching DROP CONSTRAINT in
                            // dropconfile, one statement per constraint, each run by its own slash
                            // line.
                            dropconfile.WriteLine("ALTER TABLE " + s_table + " DROP CONSTRAINT " + dr_con["constraint_name"].ToString());
                            dropconfile.WriteLine("/");
                            dropconfile.WriteLine("");
                            // The same DataSet table is reused for every constraint. It is cleared
                            // so the next constraint does not see these rows.
                            ds.Tables["dba_cons_columns"].Rows.Clear();
                        }
                    }
                    // b_pkscript is set even when the table had no named primary key, so later
                    // rounds of ConvertToJT's loop do not query it again.
                    ds.Tables["dba_constraints"].Rows.Clear();
                    tts.b_pkscript = true;
                    ht_tables[s_table] = tts;
                }
            }
            catch (DatabaseException ex)
            {
                MessageBox.Show(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Writes the FOREIGN KEY statements for one table. A table that is referenced but not yet
        /// in ht_tables is added to both ht_tables and dt_tabs. This is how tables reached only
        /// through foreign keys get pulled into the conversion.
        /// </summary>
        private void LeggTilFremmedNokkel(string s_table, string s_isyjtcat, string s_nav_node_id)
        {
            string s_status = "OK";
            try
            {
                string s_owner = dbeier.EditValue.ToString();
                DataSet ds = new DataSet();
                TablesToScript tts = (TablesToScript)ht_tables[s_table];
                if (!tts.b_fkscript)
                {
                    // Foreign keys have type R in the dictionary. r_constraint_name names the key
                    // that the foreign key points at, and the referenced columns are read through
                    // it below.
                    s_status = isyeconn.GetDataSet(ds, "dba_constraints", "select table_name || constraint_name as nokkel, table_name, constraint_name, constraint_type, r_constraint_name from dba_constraints where owner = '" + SqlTekst(s_owner.ToUpper()) + "' and table_name = '" + SqlTekst(s_table) + "' and constraint_type = 'R' and constraint_name not like 'SYS%' order by 1, 2");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    if (ds.Tables["dba_constraints"].Rows.Count > 0)
                    {
                        foreach (DataRow dr_con in ds.Tables["dba_constraints"].Rows)
                        {
                            if (dr_con["constraint_type"].ToString() != "R")
                            {
                                continue;
                            }
                            // Example for FK_A on A(B_ID) pointing at B(ID): ALTER TABLE A, ADD
                            // (CONSTRAINT FK_A FOREIGN KEY, (, B_ID, ), REFERENCES B, (, ID, ), ),
                            // then a slash, then the DISABLE statement.
                            confile.WriteLine("PROMPT Creating Foreign Key on '" + s_table + "'");
                            confile.WriteLine("ALTER TABLE " + s_table);
                            confile.WriteLine("ADD (CONSTRAINT " + dr_con["constraint_name"].ToString() + " FOREIGN KEY");
                            confile.WriteLine("(");
                            // Ordered by position, so the referencing columns line up one to one
                            // with the referenced key columns read below.
                            s_status = isyeconn.GetDataSet(ds, "dba_cons_columns", "select table_name || constraint_name || column_name as nokkel, table_name, constraint_name, column_name from dba_cons_columns where owner = '" + SqlTekst(s_owner.ToUpper()) + "' and constraint_name = '" + SqlTekst(dr_con["constraint_name"].ToString()) + "' and constraint_name not like 'SYS%' order by position");
                            if (s_status != "OK")
                            {
                                throw new DatabaseException(s_status);
                            }
                            bool b_first = true;
                            if (ds.Tables["dba_cons_columns"] != null && ds.Tables["dba_cons_columns"].Rows.Count > 0)
                            {
                                foreach (DataRow dr_col in ds.Tables["dba_cons_columns"].Rows)
                                {
                                    string s_line = "";
                                    if (b_first)
                                    {
                                        b_first = false;
                                    }
                                    else
                                    {
                                        s_line = ",";
                                    }
                                    s_line += dr_col["column_name"].ToString().ToUpper();
                                    confile.WriteLine(s_line);
                                }
                            }
                            confile.WriteLine(")");
                            // Clearing first leaves only the referenced side's rows in this
                            // DataSet table for the REFERENCES loop below.
                            ds.Tables["dba_cons_columns"].Rows.Clear();
                            // The referenced side is read through r_constraint_name, which is the
                            // primary or unique key the foreign key points at. Its table name is
                            // taken from the first row.
                            s_status = isyeconn.GetDataSet(ds, "dba_cons_columns", "select table_name || constraint_name || column_name as nokkel, table_name, constraint_name, column_name from dba_cons_columns where owner = '" + SqlTekst(s_owner.ToUpper()) + "' and constraint_name = '" + SqlTekst(dr_con["r_constraint_name"].ToString()) + "' order by position");
                            if (s_status != "OK")
                            {
                                throw new DatabaseException(s_status);
                            }
                            b_first = true;
                            if (ds.Tables["dba_cons_columns"] != null && ds.Tables["dba_cons_columns"].Rows.Count > 0)
                            {
                                foreach (DataRow dr_ref in ds.Tables["dba_cons_columns"].Rows)
                                {
                                    string s_line = "";
                                    if (b_first)
                                    {
                                        b_first = false;
                                        // The REFERENCES line and its opening parenthesis are
                                        // written together with the first referenced column. A
                                        // referenced key with no column rows therefore yields no
                                        // REFERENCES line.
                                        confile.WriteLine("REFERENCES " + dr_ref["table_name"].ToString());
                                        confile.WriteLine("(");
                                        string s_reftable = dr_ref["table_name"].ToString().ToUpper();
                                        // A new entry starts with all flags false, so every pass,
                                        // including CREATE TABLE, will pick it up in the next
                                        // round of ConvertToJT's loop.
                                        if (!ht_tables.ContainsKey(s_reftable))
                                        {
                                            TablesToScript tts_ref = new TablesToScript();
                                            tts_ref.s_tablename = s_reftable;
                                            tts_ref.b_fkscript = false;
                                            tts_ref.b_grtscript = false;
                                            tts_ref.b_indscript = false;
                                            tts_ref.b_pkscript = false;
                                            tts_ref.b_synscript = false;
                                            tts_ref.b_tablefailed = false;
                                            tts_ref.b_tabscript = false;
                                            DataRow dr_tab = dt_tabs.NewRow();
                                            dr_tab["tabellnavn"] = dr_ref["table_name"].ToString().ToLower().Trim();
                                            dr_tab["nav_node_id"] = s_nav_node_id;
                                            dr_tab["isyjtcat"] = s_isyjtcat;
                                            // The FK origin is recorded so the table overview
                                            // shows the table came in through a foreign key, not
                                            // from a screen.
                                            dr_tab["fromtype"] = "FK";
                                            // The lookup runs against the DRAVORIA owner. Its
                                            // answer only fills existsinjt and b_existsinjt; no
                                            // pass reads these values, and the table is scripted
                                            // either way.
                                            if (CheckIfTableInDB(s_reftable))
                                            {
                                                dr_tab["existsinjt"] = "J";
                                                tts_ref.b_existsinjt = true;
                                            }
                                            else
                                            {
                                                tts_ref.b_existsinjt = false;
                                            }
                                            // The new entry is added while LagNoklerScript walks
                                            // the rows of dba_tables, not ht_tables, so no
                                            // enumeration of ht_tables is disturbed.
                                            ht_tables.Add(s_reftable, tts_ref);
                                            // The overview row gets the category and node id of
                                            // the node being converted when the foreign key was
                                            // found, not of a node that uses the table itself.
                                            dt_tabs.Rows.Add(dr_tab);
                                        }
                                    }
                                    else
                                    {
                                        s_line = ",";
                                    }
                                    s_line += dr_ref["column_name"].ToString().ToUpper();
                                    confile.WriteLine(s_line);
                                }
                            }
                            // Two closing parentheses: the first ends the referenced column list
                            // and the second ends the ADD ( clause opened above.
                            confile.WriteLine(")");
                            confile.WriteLine(")");
                            confile.WriteLine("/");
                            confile.WriteLine("");
                            // Each foreign key is disabled right after it is created. This lets
                            // data be loaded in any table order.
                            confile.WriteLine("ALTER TABLE " + s_table + " DISABLE CONSTRAINT " + dr_con["constraint_name"].ToString());
                            confile.WriteLine("/");
                            confile.WriteLine("");
                            dropconfile.WriteLine("ALTER TABLE " + s_table + " DROP CONSTRAINT " + dr_con["constraint_name"].ToString());
                            dropconfile.WriteLine("/");
                            dropconfile.WriteLine("");
                            ds.Tables["dba_cons_columns"].Rows.Clear();
                        }
                    }
                    ds.Tables["dba_constraints"].Rows.Clear();
                    tts.b_fkscript = true;
                    ht_tables[s_table] = tts;
                }
            }
            catch (DatabaseException ex)
            {
                MessageBox.Show(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Writes primary keys and then foreign keys for each listed table of the source owner.
        /// Primary keys come first within a table so that ht_pkkeys is filled before any index pass
        /// runs.
        /// </summary>
        private void LagNoklerScript(string s_isyjtcat, string s_nav_node_id)
        {
            string s_status = "OK";
            try
            {
                string s_owner = dbeier.EditValue.ToString();
                DataSet ds = new DataSet();
                // Both constraint kinds go to confile, interleaved table by table in table-name
                // order, each table's primary key before its foreign keys.
                s_status = isyeconn.GetDataSet(ds, "dba_tables", "select table_name as nokkel, table_name from dba_tables where owner = '" + SqlTekst(s_owner.ToUpper()) + "' order by 1");
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                if (ds.Tables["dba_tables"] != null && ds.Tables["dba_tables"].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables["dba_tables"].Rows)
                    {
                        string s_table = dr["table_name"].ToString().ToUpper();
                        if (ht_tables == null || ht_tables.ContainsKey(s_table))
                        {
                            LeggTilPrimarNokkel(s_table, s_isyjtcat, s_nav_node_id);
                            LeggTilFremmedNokkel(s_table, s_isyjtcat, s_nav_node_id);
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                MessageBox.Show(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Writes CREATE INDEX statements for listed tables. Indexes whose name is in ht_pkkeys are
        /// skipped, so the result depends on the key pass having run first.
        /// </summary>
        private void LagIndekserScript(string s_isyjtcat, string s_nav_node_id)
        {
            string s_status = "OK";
            try
            {
                string s_owner = dbeier.EditValue.ToString();
                DataSet ds = new DataSet();
                s_status = isyeconn.GetDataSet(ds, "dba_tables", "select table_name as nokkel, table_name from dba_tables where owner = '" + SqlTekst(s_owner.ToUpper()) + "' order by 1");
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                if (ds.Tables["dba_tables"] != null && ds.Tables["dba_tables"].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables["dba_tables"].Rows)
                    {
                        string s_table = dr["table_name"].ToString().ToUpper();
                        if (!(ht_tables == null || ht_tables.ContainsKey(s_table)))
                        {
                            continue;
                        }
                        // As in the other passes, a table not in ht_tables is skipped by the check
                        // above, so the cast here always finds an entry.
                        TablesToScript tts = (TablesToScript)ht_tables[s_table];
                        if (tts.b_indscript)
                        {
                            continue;
                        }
                        // The SYS% filter drops system-named indexes. The index query runs once
                        // per table here, while WriteDBDef reads all indexes of the owner at once.
                        s_status = isyeconn.GetDataSet(ds, "dba_indexes", "select table_name || index_name as nokkel, table_name, index_name, index_type from dba_indexes where owner = '" + SqlTekst(s_owner.ToUpper()) + "' and table_name = '" + SqlTekst(s_table) + "' and index_name not like 'SYS%' order by 1, 2");
                        if (s_status != "OK")
                        {
                            throw new DatabaseException(s_status);
                        }
                        if (ds.Tables["dba_indexes"].Rows.Count > 0)
                        {
                            foreach (DataRow dr_ind in ds.Tables["dba_indexes"].Rows)
                            {
                                string s_index = dr_ind["index_name"].ToString().ToUpper();
                                if (ht_pkkeys.ContainsKey(s_index))
                                {
                                    continue;
                                }
                                indfile.WriteLine("PROMPT Creating Index '" + s_index + "'");
                                // Example for index IX_A_B on table A with column B: PROMPT
                                // Creating Index 'IX_A_B', CREATE INDEX IX_A_B ON A, (, B, ),
                                // TABLESPACE ISYE_DATA_IND, then a slash.
                                indfile.WriteLine("CREATE INDEX " + s_index + " ON " + s_table);
                                indfile.WriteLine("(");
                                // dba_ind_columns filters on index_owner, where the other views
                                // use owner. Columns are ordered by the concatenated key, which
                                // puts them in column-name order.
                                s_status = isyeconn.GetDataSet(ds, "dba_ind_columns", "select table_name || index_name || column_name as nokkel, table_name, index_name, column_name from dba_ind_columns where index_owner = '" + SqlTekst(s_owner.ToUpper()) + "' and index_name = '" + SqlTekst(s_index) + "' and index_name not like 'SYS%' order by 1, 2, 3");
                                if (s_status != "OK")
                                {
                                    throw new DatabaseException(s_status);
                                }
                                bool b_first = true;
                                if (ds.Tables["dba_ind_columns"] != null && ds.Tables["dba_ind_columns"].Rows.Count > 0)
                                {
                                    foreach (DataRow dr_col in ds.Tables["dba_ind_columns"].Rows)
                                    {
                                        string s_line = "";
                                        if (b_first)
                                        {
                                            b_first = false;
                                        }
                                        else
                                        {
                                            s_line = ",";
                                        }
                                        s_line += dr_col["column_name"].ToString().ToUpper();
                                        indfile.WriteLine(s_line);
                                    }
                                }
                                indfile.WriteLine(")");
                                indfile.WriteLine("TABLESPACE ISYE_DATA_IND");
                                indfile.WriteLine("/");
                                indfile.WriteLine("");
                                ds.Tables["dba_ind_columns"].Rows.Clear();
                            }
                        }
                        ds.Tables["dba_indexes"].Rows.Clear();
                        // b_indscript is set even when the table has no indexes to write, so later
                        // rounds skip the query for it.
                        tts.b_indscript = true;
                        ht_tables[s_table] = tts;
                    }
                }
            }
            catch (DatabaseException ex)
            {
                MessageBox.Show(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Writes one fixed GRANT to the JT_HJELP role per listed table, once per table.
        /// </summary>
        private void LagRettigheterScript(string s_isyjtcat, string s_nav_node_id)
        {
            string s_status = "OK";
            try
            {
                string s_owner = dbeier.EditValue.ToString();
                DataSet ds = new DataSet();
                // Same owner listing and ht_tables filter as the other passes, so only listed
                // tables found under the owner get a grant.
                s_status = isyeconn.GetDataSet(ds, "dba_tables", "select table_name as nokkel, table_name from dba_tables where owner = '" + SqlTekst(s_owner.ToUpper()) + "' order by 1");
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                if (ds.Tables["dba_tables"] != null && ds.Tables["dba_tables"].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables["dba_tables"].Rows)
                    {
                        string s_table = dr["table_name"].ToString().ToUpper();
                        if (ht_tables == null || ht_tables.ContainsKey(s_table))
                        {
                            TablesToScript tts = (TablesToScript)ht_tables[s_table];
                            if (!tts.b_grtscript)
                            {
                                // Only the b_grtscript flag stops the same grant from being
                                // written again in later rounds of ConvertToJT's loop.
                                grtfile.WriteLine("GRANT SELECT, UPDATE, INSERT, DELETE ON " + s_table + " TO JT_HJELP");
                                tts.b_grtscript = true;
                                ht_tables[s_table] = tts;
                            }
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                MessageBox.Show(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Writes a drop followed by a create of a public synonym for each listed table. Running
        /// the drop first lets the script be rerun when the synonym already exists.
        /// </summary>
        private void LagSynonymerScript(string s_isyjtcat, string s_nav_node_id)
        {
            string s_status = "OK";
            try
            {
                string s_owner = dbeier.EditValue.ToString();
                DataSet ds = new DataSet();
                s_status = isyeconn.GetDataSet(ds, "dba_tables", "select table_name as nokkel, table_name from dba_tables where owner = '" + SqlTekst(s_owner.ToUpper()) + "' order by 1");
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                if (ds.Tables["dba_tables"] != null && ds.Tables["dba_tables"].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables["dba_tables"].Rows)
                    {
                        string s_table = dr["table_name"].ToString().ToUpper();
                        if (ht_tables == null || ht_tables.ContainsKey(s_table))
                        {
                            TablesToScript tts = (TablesToScript)ht_tables[s_table];
                            if (!tts.b_synscript)
                            {
                                synfile.WriteLine("DROP PUBLIC SYNONYM " + s_table + ";");
                                // Example with owner isyemaster55 and table A: DROP PUBLIC SYNONYM
                                // A; then CREATE PUBLIC SYNONYM A FOR ISYEMASTER55.A; then a blank
                                // line.
                                synfile.WriteLine("CREATE PUBLIC SYNONYM " + s_table + " FOR " + s_owner.ToUpper() + "." + s_table + ";");
                                synfile.WriteLine("");
                                tts.b_synscript = true;
                                ht_tables[s_table] = tts;
                            }
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                MessageBox.Show(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Reads dictionary views for one owner into a DataSet and saves it as XML with its schema,
        /// named after the owner plus "_isyedb.xml". CompareDatabases later reads two such files.
        /// </summary>
        private void WriteDBDef()
        {
            DataSet ds = new DataSet();
            string s_status = "OK";
            try
            {
                // This connection is opened from the bruker, db and passord editors at click time
                // and is used only for the snapshot, separate from the connections opened for a
                // conversion.
                DatabaseHandler conn = new DatabaseHandler(bruker.EditValue.ToString(), db.EditValue.ToString(), passord.EditValue.ToString(), null, null);
                // The owner is upper-cased and escaped once here, then placed as it is into every
                // owner filter below.
                string s_owner = SqlTekst(dbeier.EditValue.ToString().ToUpper());
                // If the connection status is not OK, no query runs, no file is written and no
                // message is shown.
                if (conn.DatabaseStatus() == "OK")
                {
                    s_status = conn.GetDataSet(ds, "dba_tables", "select table_name as nokkel, table_name from dba_tables where owner = '" + s_owner + "' order by 1");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    // Every query builds a nokkel column by concatenating the identifying columns.
                    // For columns, type, length, precision and scale are part of the key, so a
                    // changed column shows up as missing on one side and extra on the other,
                    // rather than as a column difference.
                    s_status = conn.GetDataSet(ds, "dba_tab_columns", "select table_name || column_name || data_type || to_char(data_length) || to_char(nvl(data_precision,0)) || to_char(nvl(data_scale,0)) as nokkel, table_name, column_name, data_type, data_length, data_precision, data_scale, nullable from dba_tab_columns where owner = '" + s_owner + "' order by 1, 2");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    s_status = conn.GetDataSet(ds, "dba_constraints", "select table_name || constraint_name as nokkel, table_name, constraint_name, constraint_type from dba_constraints where owner = '" + s_owner + "' and constraint_name not like 'SYS%' order by 1, 2");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    s_status = conn.GetDataSet(ds, "dba_cons_columns", "select table_name || constraint_name || column_name as nokkel, table_name, constraint_name, column_name from dba_cons_columns where owner = '" + s_owner + "' and constraint_name not like 'SYS%' order by 1, 2, 3");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    s_status = conn.GetDataSet(ds, "dba_indexes", "select table_name || index_name as nokkel, table_name, index_name, index_type from dba_indexes where owner = '" + s_owner + "' and index_name not like 'SYS%' order by 1, 2");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    s_status = conn.GetDataSet(ds, "dba_ind_columns", "select table_name || index_name || column_name as nokkel, table_name, index_name, column_name from dba_ind_columns where index_owner = '" + s_owner + "' and index_name not like 'SYS%' order by 1, 2, 3");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    // Role and privilege views are filtered on names starting with JT_, not on the
                    // owner. They cover the whole database.
                    s_status = conn.GetDataSet(ds, "dba_roles", "select role as nokkel, role from dba_roles where role like 'JT_%' order by 1");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    s_status = conn.GetDataSet(ds, "dba_role_privs", "select grantee || granted_role as nokkel, grantee, granted_role, admin_option, default_role from dba_role_privs where grantee like 'JT_%' and granted_role like 'JT_%' order by 1, 2");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    s_status = conn.GetDataSet(ds, "dba_col_privs", "select grantee || table_name || column_name || grantor || privilege as nokkel, grantee, table_name, column_name, grantor, privilege, grantable from dba_col_privs where grantee like 'JT_%' order by 1, 2, 3, 4, 5");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    s_status = conn.GetDataSet(ds, "dba_tab_privs", "select grantee || table_name || grantor || privilege as nokkel, grantee, table_name, grantor, privilege, grantable from dba_tab_privs where grantee like 'JT_%' order by 1, 2, 3, 4");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    // For views, sequences and synonyms only the name is read, so a comparison can
                    // report them present or missing but cannot find changes in their definitions.
                    s_status = conn.GetDataSet(ds, "dba_views", "select view_name as nokkel, view_name from dba_views where owner = '" + s_owner + "' order by 1");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    s_status = conn.GetDataSet(ds, "dba_sequences", "select sequence_name as nokkel, sequence_name from dba_sequences where sequence_owner = '" + s_owner + "' order by 1");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    s_status = conn.GetDataSet(ds, "dba_synonyms", "select synonym_name as nokkel, synonym_name from dba_synonyms where owner = '" + s_owner + "' order by 1");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    s_status = conn.GetDataSet(ds, "dba_triggers", "select table_name || trigger_name as nokkel, table_name, trigger_name, trigger_type from dba_triggers where owner = '" + s_owner + "' order by 1");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    // Stored code objects are listed by name and type only, keyed by their
                    // concatenation.
                    s_status = conn.GetDataSet(ds, "dba_objects", "select object_name || object_type as nokkel, object_name, object_type from dba_objects where owner = '" + s_owner + "' and (object_type = 'FUNCTION' or object_type = 'PROCEDURE' or object_type = 'PACKAGE' or object_type = 'PACKEAGE_BODY') order by 1");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    // WriteSchema stores the column types with the data, so ReadXml in
                    // CompareDatabases restores the same tables and types. With owner isyemaster55
                    // and path C:\ISYEiendom\SQL the file is
                    // C:\ISYEiendom\SQL\isyemaster55_isyedb.xml.
                    ds.WriteXml(Path.Combine(savepath.EditValue.ToString(), dbeier.EditValue.ToString() + "_isyedb.xml"), XmlWriteMode.WriteSchema);
                }
            }
            catch (DatabaseException ex)
            {
                MessageBox.Show(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Adds one "does not exist" row to the result. b_master true means the row came from the
        /// first database and is missing in the second, so the text names s_db2. False means the
        /// reverse.
        /// </summary>
        public void GetErrorMessage(string s_tab, DataRow dr, bool b_master, ref DataTable dt_result)
        {
            DataRow dr_error = dt_result.NewRow();
            dr_error["ViewName"] = s_tab;
            // Other views are named by nokkel, their concatenated key. A missing column T.C of
            // type VARCHAR2, length 50, with no precision or scale, shows as TCVARCHAR25000.
            if (s_tab.ToLower() == "dba_tables")
            {
                dr_error["ObjectName"] = dr["table_name"].ToString();
                dr_error["ErrorText"] = "Table does not exist ";
            }
            else
            {
                dr_error["ObjectName"] = dr["nokkel"].ToString();
                dr_error["ErrorText"] = "Object does not exist ";
            }
            if (b_master)
            {
                // The base text ends in a space, so the result reads, for example, "Table does not
                // exist in db2", with the other database's name at the end.
                dr_error["ErrorText"] = dr_error["ErrorText"].ToString() + "in " + s_db2;
            }
            else
            {
                dr_error["ErrorText"] = dr_error["ErrorText"].ToString() + "in " + s_db1;
            }
            dt_result.Rows.Add(dr_error);
        }

        /// <summary>
        /// Matches rows of one table in two DataSets on their nokkel column. It reports rows found
        /// on only one side, and for rows on both sides each column whose values differ.
        /// Hashtable.Add throws if a DataSet holds the same nokkel twice. Columns found only in ds1
        /// are not compared.
        /// </summary>
        public void CheckTables(string s_tab, DataSet ds1, DataSet ds2, ref DataTable dt_result, bool b_checkcol)
        {
            Hashtable ht_rows1 = new Hashtable();
            Hashtable ht_rows2 = new Hashtable();
            // A table missing from either DataSet counts as empty, so every row of the other side
            // is then reported as missing.
            if (ds1.Tables[s_tab] != null)
            {
                foreach (DataRow dr in ds1.Tables[s_tab].Rows)
                {
                    ht_rows1.Add(dr["nokkel"].ToString(), dr);
                }
            }
            if (ds2.Tables[s_tab] != null)
            {
                foreach (DataRow dr in ds2.Tables[s_tab].Rows)
                {
                    ht_rows2.Add(dr["nokkel"].ToString(), dr);
                    // Rows only in ds2 are reported while the second table is being indexed. Rows
                    // only in ds1 are found in the loop below.
                    if (!ht_rows1.ContainsKey(dr["nokkel"].ToString()))
                    {
                        GetErrorMessage(s_tab, dr, false, ref dt_result);
                    }
                }
            }
            foreach (object key in ht_rows1.Keys)
            {
                if (!ht_rows2.ContainsKey(key))
                {
                    GetErrorMessage(s_tab, (DataRow)ht_rows1[key], true, ref dt_result);
                }
                else
                {
                    DataRow dr1 = (DataRow)ht_rows1[key];
                    DataRow dr2 = (DataRow)ht_rows2[key];
                    foreach (DataColumn col in ds1.Tables[s_tab].Columns)
                    {
                        // Values are compared with object.Equals, so DBNull against DBNull counts
                        // as equal. A value against DBNull counts as a difference.
                        if (ds2.Tables[s_tab].Columns.Contains(col.ColumnName) && !object.Equals(dr1[col.ColumnName], dr2[col.ColumnName]))
                        {
                            DataRow dr_error = dt_result.NewRow();
                            dr_error["ViewName"] = s_tab;
                            // Example: in dba_tab_columns nullable is not part of the key, so a
                            // column that changes only from Y to N keeps its key and is reported
                            // as "Differences in column nullable".
                            dr_error["ObjectName"] = key.ToString();
                            dr_error["ErrorText"] = "Differences in column " + col.ColumnName;
                            dt_result.Rows.Add(dr_error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares two XML files written by WriteDBDef. Only the tables in the first file are
        /// walked. A table present only in the second file is never reported. A table missing from
        /// the second file has all its rows reported as missing.
        /// </summary>
        public void CompareDatabases()
        {
            try
            {
                DataSet ds_result = new DataSet();
                DataTable dt_result = new DataTable();
                dt_result.Columns.Add("ViewName", typeof(string));
                dt_result.Columns.Add("ObjectName", typeof(string));
                dt_result.Columns.Add("ErrorText", typeof(string));
                ds_result.Tables.Add(dt_result);
                DataSet ds1 = new DataSet();
                DataSet ds2 = new DataSet();
                // The file names without extension are used as the database names in the error
                // texts.
                s_db1 = Path.GetFileNameWithoutExtension(comp_1.EditValue.ToString());
                s_db2 = Path.GetFileNameWithoutExtension(comp_2.EditValue.ToString());
                // ReadXml with the embedded schema recreates each dictionary view as a table of
                // the same name used in WriteDBDef, which CheckTables then looks up by name.
                ds1.ReadXml(comp_1.EditValue.ToString());
                ds2.ReadXml(comp_2.EditValue.ToString());
                foreach (DataTable dt in ds1.Tables)
                {
                    CheckTables(dt.TableName, ds1, ds2, ref dt_result, false);
                }
                ds1.Dispose();
                ds2.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Only the "Tabeller" choice does anything. It writes Test_tab.sql using the ht_tables
        /// filled by the last conversion run.
        /// </summary>
        private void btn_lagscript_Click(object sender, EventArgs e)
        {
            if (Convert.ToString(comboBoxEdit1.EditValue) == "Tabeller")
            {
                // The file is named Test_tab.sql in the savepath folder, for example
                // C:\ISYEiendom\SQL\Test_tab.sql.
                tabfile = new StreamWriter(Path.Combine(savepath.EditValue.ToString(), "Test") + "_tab.sql");
                LagTabellScript(null, null);
                // Close flushes the writer's buffer; without it the end of the script could be
                // missing from the file.
                tabfile.Close();
            }
        }

        /// <summary>
        /// Sets the folder where the conversion scripts, the Test table script and the snapshot XML
        /// are written.
        /// </summary>
        private void savepath_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.ShowDialog();
            savepath.EditValue = dialog.SelectedPath;
        }

        /// <summary>
        /// Returns the primary key column names of a table in key order, comma separated, for
        /// example "ID,VERSJON". It returns an empty string when there is no primary key or the
        /// query fails.
        /// </summary>
        private string FinnPrimaerNokkel(string s_table)
        {
            string s_status = "OK";
            string s_pk = "";
            try
            {
                string s_owner = dbeier.EditValue.ToString();
                DataSet ds = new DataSet();
                // The join matches owner, table and constraint name across the two views, and
                // ordering by position returns the columns in key order.
                s_status = isyeconn.GetDataSet(ds, "pk_col", "select col.column_name from dba_constraints con, dba_cons_columns col where con.owner = col.owner and con.table_name = col.table_name and con.constraint_name = col.constraint_name and con.owner = '" + SqlTekst(s_owner.ToUpper()) + "' and con.table_name = '" + SqlTekst(s_table.ToUpper()) + "' and con.constraint_type = 'P' order by col.position");
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                bool b_first = true;
                if (ds.Tables["pk_col"] != null && ds.Tables["pk_col"].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables["pk_col"].Rows)
                    {
                        if (b_first)
                        {
                            // The query selects only column_name, so index 0 is always that
                            // column.
                            s_pk = dr[0].ToString();
                        }
                        else
                        {
                            s_pk = s_pk + "," + dr[0].ToString();
                        }
                        b_first = false;
                    }
                }
            }
            catch (DatabaseException ex)
            {
                MessageBox.Show(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return s_pk;
        }

        /// <summary>
        /// Records a table found in the configuration once per run, compared case-insensitively and
        /// ignoring surrounding spaces. An empty name is ignored. s_from tells where it was found,
        /// for example GRID or LOV.
        /// </summary>
        private void AddTable(ref DataSet ds, string s_isyjtcat, string s_nav_node_id, string s_table, string s_from)
        {
            // ' Bygg ' and 'BYGG' both give the key 'bygg', so only the first is recorded, and the
            // row stores that name trimmed but in its own letter case.
            if (s_table.Length > 0 && !ht_isyetables.ContainsKey(s_table.ToLower().Trim()))
            {
                // The hashtable value is the untrimmed name as given; only the key is lowered and
                // trimmed.
                ht_isyetables.Add(s_table.ToLower().Trim(), s_table);
                // In a conversion run this is the same DataTable as dt_tabs, so ConvertToJT's loop
                // over dt_tabs sees the table and gives it an ht_tables entry.
                DataTable dt = ds.Tables["isyetabeller"];
                DataRow dr = dt.NewRow();
                dr["tabellnavn"] = s_table.Trim();
                dr["nav_node_id"] = s_nav_node_id;
                dr["isyjtcat"] = s_isyjtcat;
                dr["fromtype"] = s_from;
                dt.Rows.Add(dr);
            }
        }

        /// <summary>
        /// Pulls table names out of a picklist SQL text. For each " from ", it takes the text up to
        /// " where ", or the two names around " inner join " when that comes first. For example,
        /// "select a from t1 inner join t2 on x where y" yields t1 and t2. The constants 6 and 12
        /// are the lengths of " from " and " inner join ".
        /// </summary>
        private void AddTableFromListSelect(ref DataSet ds, string s_isyjtcat, string s_nav_node_id, string s_sql_in)
        {
            string s_sql = s_sql_in;
            // Each pass cuts the text after the current FROM, so a subquery's FROM is found on a
            // later pass. A FROM with neither WHERE nor JOIN after it adds nothing.
            for (int i_from = s_sql.ToLower().IndexOf(" from "); i_from > 0; i_from = s_sql.ToLower().IndexOf(" from "))
            {
                // Trace for "select a from t1 inner join t2 on x where y": " from " is at 8, so
                // the text becomes "t1 inner join t2 on x where y"; then i_join is 2, i_on is 16
                // and i_where is 20. t1 is Substring(0, 2) and t2 is Substring(14, 2).
                s_sql = s_sql.Substring(i_from + 6);
                int i_where = s_sql.ToLower().IndexOf(" where ");
                int i_join = s_sql.ToLower().IndexOf(" inner join ");
                // The join branch is taken only when " inner join " comes before any " where ".
                // Searches use the lower-cased text, but names are cut from the original, so their
                // case is kept.
                if (i_join > 0 && (i_join < i_where || i_where < 0))
                {
                    int i_on = s_sql.ToLower().IndexOf(" on ");
                    AddTable(ref ds, s_isyjtcat, s_nav_node_id, s_sql.Substring(0, i_join).Trim(), "LOV");
                    // The second name is taken only when " on " comes after the join keyword.
                    // Otherwise the substring length would be negative.
                    if (i_on > i_join + 12)
                    {
                        AddTable(ref ds, s_isyjtcat, s_nav_node_id, s_sql.Substring(i_join + 12, i_on - i_join - 12).Trim(), "LOV");
                    }
                }
                else if (i_where > 0)
                {
                    AddTable(ref ds, s_isyjtcat, s_nav_node_id, s_sql.Substring(0, i_where).Trim(), "LOV");
                }
            }
        }

        /// <summary>
        /// Looks up the Norwegian text for a text number in fmtlocalization. The caption starts as
        /// the id itself, and a result of "NOTVALID" is turned into an empty string. Errors are not
        /// shown; the current value is returned as it is.
        /// </summary>
        public string GetCaption(string s_id)
        {
            // Because the caption starts as the id, the id itself is returned when configconn's
            // status is not OK and no lookup runs.
            string s_caption = s_id;
            string s_status = "OK";
            try
            {
                if (configconn.DatabaseStatus() == "OK")
                {
                    s_status = configconn.GetText("select norwegian from fmtlocalization where fmttxt_nmbr = '" + SqlTekst(s_id) + "'", ref s_caption);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                }
            }
            catch (DatabaseException ex)
            {
                // Errors are kept only in the local status, so callers get the id or a partly set
                // caption with no error shown.
                s_status = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            if (s_caption == "NOTVALID")
            {
                s_caption = "";
            }
            return s_caption;
        }

        /// <summary>
        /// Maps a configuration field type id to a field type name. Unknown ids, and 2, 3, 4 and 8,
        /// become "Tekst".
        /// </summary>
        private string GetFieldType(string s_id, bool b_fromlist)
        {
            // Examples: "1" gives NUMBER, "7" gives Tekst2, "9" gives TIME, and an empty id or
            // "10" falls through to Tekst.
            if (s_id == "1")
            {
                return "NUMBER";
            }
            if (s_id == "2")
            {
                return "Tekst";
            }
            if (s_id == "3")
            {
                return "Tekst";
            }
            if (s_id == "4")
            {
                return "Tekst";
            }
            if (s_id == "5")
            {
                return "DATO";
            }
            if (s_id == "6")
            {
                return "CHECKBOX";
            }
            if (s_id == "7")
            {
                return "Tekst2";
            }
            if (s_id == "8")
            {
                return "Tekst";
            }
            if (s_id == "9")
            {
                return "TIME";
            }
            return "Tekst";
        }

        /// <summary>
        /// Adds a screen text row at most once per category and field name, compared
        /// case-insensitively within this form's lifetime. Before the first add, when saving to the
        /// database is chosen, matching rows are deleted from the active database, so a later save
        /// replaces them instead of duplicating them.
        /// </summary>
        private void AddRowObjektledetekster(DataTable dt, DataRow drnew)
        {
            // Example: category ABC and field Navn give the key abc->navn, so ABC/NAVN added later
            // is treated as the same row.
            string s_key = drnew["kategori"].ToString().ToLower() + "->" + drnew["feltnavn"].ToString().ToLower();
            if (!ht_objledetekster.ContainsKey(s_key))
            {
                if (cb_savetodb.Checked)
                {
                    // The delete runs at once against the active database, before any insert,
                    // outside the per-table transactions that SaveToDB opens later.
                    string s_sql = "delete from objektledetekster where lower(kategori) = '" + SqlTekst(drnew["kategori"].ToString().ToLower()) + "' and lower(feltnavn) = '" + SqlTekst(drnew["feltnavn"].ToString().ToLower()) + "'";
                    ActiveDatabase.DatabaseHandler.NewNonQueryCommand(s_sql);
                    int i_rows = 0;
                    ActiveDatabase.DatabaseHandler.ExecuteNonQuerySQL(ref i_rows);
                }
                // drnew must come from dt.NewRow(). When its key is already known, the row is
                // never added and is simply dropped.
                dt.Rows.Add(drnew);
                ht_objledetekster.Add(s_key, "");
            }
        }

        /// <summary>
        /// Same pattern as AddRowObjektledetekster, keyed on list type, list name and index.
        /// </summary>
        private void AddRowListledetekster(DataTable dt, DataRow drnew)
        {
            string s_key = drnew["listtype"].ToString().ToLower() + "->" + drnew["listnavn"].ToString().ToLower() + "->" + drnew["indeks"].ToString().ToLower();
            if (!ht_listledetekster.ContainsKey(s_key))
            {
                if (cb_savetodb.Checked)
                {
                    // indeks is placed in the SQL without quotes, since it is a number. A DETAIL
                    // list for node 100 at index 0 deletes rows with listtype detail, listnavn 100
                    // and indeks = 0.
                    string s_sql = "delete from listledetekster where lower(listtype) = '" + SqlTekst(drnew["listtype"].ToString().ToLower()) + "' and lower(listnavn) = '" + SqlTekst(drnew["listnavn"].ToString().ToLower()) + "' and indeks = " + drnew["indeks"].ToString();
                    ActiveDatabase.DatabaseHandler.NewNonQueryCommand(s_sql);
                    int i_rows = 0;
                    ActiveDatabase.DatabaseHandler.ExecuteNonQuerySQL(ref i_rows);
                }
                dt.Rows.Add(drnew);
                ht_listledetekster.Add(s_key, "");
            }
        }

        /// <summary>
        /// Builds list column rows for a navigation node, one per fsnav_field in sorting order.
        /// DETAIL rows are made when b_folder is false, FOLDER rows when it is true. The index
        /// counts from 0 in field order. Each source table and each picklist table is recorded
        /// through AddTable.
        /// </summary>
        public string GetListsISYE(ref DataSet ds, string s_isyjtcat, string s_nav_node_id, string s_listsql, string s_confdb, bool b_folder)
        {
            string s_status = "OK";
            try
            {
                DataTable dt = ds.Tables["listledetekster"];
                // s_confdb only has to be non-empty; the fields are read through configconn, not
                // from the path passed in.
                if (s_confdb.Length > 0 && configconn.DatabaseStatus() == "OK")
                {
                    DataSet ds_fields = new DataSet();
                    // Fields are read in sorting order, so indeks follows sorting: the field with
                    // the lowest sorting value gets index 0.
                    string s_sql = "select * from fsnav_field where fsnav_node_id = '" + SqlTekst(s_nav_node_id) + "' order by sorting";
                    s_status = configconn.GetDataSet(ds_fields, "fsnav_field", s_sql);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    if (ds_fields.Tables[0].Rows.Count > 0)
                    {
                        int i_index = 0;
                        // Both list types are written to the delete script whichever one is built,
                        // so rerunning the script clears both.
                        deletefile.WriteLine("delete from listledetekster where listtype = 'DETAIL' and listnavn = '" + SqlTekst(s_nav_node_id) + "';");
                        deletefile.WriteLine("delete from listledetekster where listtype = 'FOLDER' and listnavn = '" + SqlTekst(s_nav_node_id) + "';");
                        foreach (DataRow dr_field in ds_fields.Tables[0].Rows)
                        {
                            DataRow dr;
                            if (!b_folder)
                            {
                                dr = dt.NewRow();
                                dr["isytype"] = "ISYEKONV";
                                dr["listtype"] = "DETAIL";
                                dr["listnavn"] = s_nav_node_id;
                                dr["indeks"] = i_index;
                                dr["brukerprofil"] = "STANDARD";
                                dr["brukerid"] = "DRAVORIA";
                                dr["overskrift_no"] = GetCaption(dr_field["fmttxt_nmbr"].ToString());
                                dr["overskrift_en"] = dr["overskrift_no"];
                                // DETAIL rows store the node id as tabellnavn, while FOLDER rows
                                // below store the field's source table.
                                dr["tabellnavn"] = s_nav_node_id;
                                AddTable(ref ds, s_isyjtcat, s_nav_node_id, dr_field["source_table"].ToString(), "GRID");
                                dr["feltnavn"] = dr_field["name"].ToString().ToLower();
                                dr["felttype"] = GetFieldType(dr_field["fsnav_fieldtype_id"].ToString(), true);
                                // Only picklist type 1 with a select text becomes a combo box. Any
                                // other field keeps the mapped type and empty LOV values.
                                if (dr_field["list_select"].ToString().Length > 0 && dr_field["fsnav_picklist_type_id"].ToString() == "1")
                                {
                                    dr["felttype"] = "COMBOBOX";
                                    dr["lovtype"] = "LISTBOX";
                                    dr["lovsql"] = dr_field["list_select"].ToString();
                                    AddTableFromListSelect(ref ds, s_isyjtcat, s_nav_node_id, dr_field["list_select"].ToString());
                                }
                                else
                                {
                                    dr["lovtype"] = "";
                                    dr["lovsql"] = "";
                                }
                                dr["vis"] = "J";
                                dr["kolonne"] = "J";
                                dr["visformreport"] = "B";
                                dr["modul"] = "ISYEIENDOM";
                                dr["overskrift_se"] = DBNull.Value;
                                dr["overskrift_de"] = DBNull.Value;
                                dr["overskrift_es"] = DBNull.Value;
                                dr["overskrift_fr"] = DBNull.Value;
                                dr["xpos"] = DBNull.Value;
                                dr["ypos"] = DBNull.Value;
                                // Only DETAIL rows set these further columns. FOLDER rows leave
                                // them at the template table's column defaults.
                                dr["bredde"] = 100;
                                dr["hoyde"] = DBNull.Value;
                                dr["xpos_l"] = DBNull.Value;
                                dr["ypos_l"] = DBNull.Value;
                                dr["bredde_l"] = DBNull.Value;
                                dr["hoyde_l"] = DBNull.Value;
                                dr["dspsql"] = DBNull.Value;
                                dr["listsql"] = DBNull.Value;
                                dr["defaultvalue"] = DBNull.Value;
                                dr["obligatorisk"] = DBNull.Value;
                                dr["validatetype"] = DBNull.Value;
                                dr["validatesql"] = DBNull.Value;
                                dr["maxlength"] = DBNull.Value;
                                dr["ikonnavn"] = DBNull.Value;
                                dr["calculate"] = DBNull.Value;
                                dr["tooltip_no"] = DBNull.Value;
                                dr["tooltip_en"] = DBNull.Value;
                                dr["tooltip_se"] = DBNull.Value;
                                dr["tooltip_de"] = DBNull.Value;
                                dr["tooltip_es"] = DBNull.Value;
                                dr["tooltip_fr"] = DBNull.Value;
                                dr["radindeks"] = DBNull.Value;
                                dr["sorteringsindeks"] = DBNull.Value;
                                dr["sorteringsretning"] = DBNull.Value;
                                AddRowListledetekster(dt, dr);
                            }
                            else
                            {
                                dr = dt.NewRow();
                                dr["isytype"] = "ISYEKONV";
                                dr["listtype"] = "FOLDER";
                                dr["listnavn"] = s_nav_node_id;
                                // indeks counts every field of the list, so the first field read
                                // gets index 0 and is the one that carries the list SQL.
                                dr["indeks"] = i_index;
                                // The list SQL is stored only on the first column row of the list.
                                // Text longer than 4000 characters is cut to 3990, so 4500
                                // characters give 3990. Lengths from 3991 to 4000 are kept whole.
                                if (i_index == 0)
                                {
                                    if (s_listsql.Length > 4000)
                                    {
                                        dr["listsql"] = s_listsql.Substring(0, 3990);
                                    }
                                    else
                                    {
                                        dr["listsql"] = s_listsql;
                                    }
                                }
                                dr["brukerprofil"] = "STANDARD";
                                dr["brukerid"] = "DRAVORIA";
                                dr["overskrift_no"] = GetCaption(dr_field["fmttxt_nmbr"].ToString());
                                dr["overskrift_en"] = dr["overskrift_no"];
                                dr["tabellnavn"] = dr_field["source_table"].ToString();
                                AddTable(ref ds, s_isyjtcat, s_nav_node_id, dr_field["source_table"].ToString(), "GRID");
                                dr["felttype"] = GetFieldType(dr_field["fsnav_fieldtype_id"].ToString(), true);
                                if (dr_field["list_select_row"].ToString().Length > 0 && dr_field["fsnav_picklist_type_id"].ToString() == "1")
                                {
                                    // In a folder list, a picklist field is shown through a
                                    // display SQL under a "dsp_" prefixed name instead of as a
                                    // combo box.
                                    dr["feltnavn"] = "dsp_" + dr_field["name"].ToString().ToLower();
                                    dr["felttype"] = "DSP";
                                    dr["dspsql"] = dr_field["list_select_row"].ToString();
                                    AddTableFromListSelect(ref ds, s_isyjtcat, s_nav_node_id, dr_field["list_select_row"].ToString());
                                }
                                else
                                {
                                    dr["feltnavn"] = dr_field["name"].ToString().ToLower();
                                    dr["lovtype"] = "";
                                    dr["lovsql"] = "";
                                }
                                dr["vis"] = "J";
                                dr["kolonne"] = "J";
                                dr["visformreport"] = "B";
                                dr["modul"] = "ISYEIENDOM";
                                AddRowListledetekster(dt, dr);
                            }
                            // i_index rises for every field, even when AddRowListledetekster skips
                            // a duplicate row, so the indexes stay tied to the field order.
                            i_index++;
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                s_status = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Builds screen field rows for one group or tab of a node. With b_groups it first reads
        /// one row per group and adds a GROUP frame for each group, then calls itself for that
        /// group's fields. A groupfield starting with TAB_ adds only a DETAIL placeholder for the
        /// tab page.
        /// </summary>
        public string GetFieldsISYE(ref DataSet ds, string s_groupfield, string s_isyjtcat, string s_nav_node_id, bool b_groups, string s_confdb)
        {
            string s_status = "OK";
            try
            {
                DataTable dt = ds.Tables["objektledetekster"];
                if (s_confdb.Length > 0 && configconn.DatabaseStatus() == "OK")
                {
                    DataSet ds_fields = new DataSet();
                    // group_title_txtnmbr holds the group's text number, and the same value is the
                    // group name passed down in the recursive call.
                    string s_sql = "select * from fsnav_field where fsnav_node_id = '" + SqlTekst(s_nav_node_id) + "' and group_title_txtnmbr = '" + SqlTekst(s_groupfield) + "' order by sorting";
                    // GRP_MAIN stands for fields with a null or empty group title. Such fields
                    // cannot be matched with an equals test.
                    if (s_groupfield == "GRP_MAIN")
                    {
                        s_sql = "select * from fsnav_field where fsnav_node_id = '" + SqlTekst(s_nav_node_id) + "' and (group_title_txtnmbr is null or group_title_txtnmbr = '') order by sorting";
                    }
                    bool b_tabpage = false;
                    if (b_groups)
                    {
                        // Grouped mode returns one row per group. Its lowest sorting value orders
                        // the groups, and the summed colspan is col_count. Example: spans 2, 2 and
                        // 1 give col_count 5 and a frame height of (1 + 2) * 30 = 90.
                        s_sql = "select group_title_txtnmbr, min(sorting) as sortering, sum(colspan) as col_count from fsnav_field where fsnav_node_id = '" + SqlTekst(s_nav_node_id) + "' group by group_title_txtnmbr order by 2";
                    }
                    else if (s_groupfield.StartsWith("TAB_"))
                    {
                        // GetTabsISYE passes TAB_ plus the child id, and only the non-grouped mode
                        // turns such a name into a tab page placeholder.
                        b_tabpage = true;
                    }
                    s_status = configconn.GetDataSet(ds_fields, "fsnav_field", s_sql);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    if (b_tabpage)
                    {
                        DataRow dr = dt.NewRow();
                        dr["isytype"] = "ISYEKONV";
                        dr["kategori"] = s_isyjtcat;
                        dr["nivaa"] = 1;
                        dr["variant"] = "STD";
                        dr["skjermopplosning"] = "DEFAULT";
                        dr["brukerid"] = "DRAVORIA";
                        dr["ledetekst_no"] = "";
                        dr["ledetekst_en"] = "";
                        // Substring(4) removes the "TAB_" prefix, so TAB_123 gives 123 as the
                        // field and list type name.
                        dr["feltnavn"] = s_groupfield.Substring(4);
                        dr["tabellnavn"] = "";
                        dr["felttype"] = "DETAIL";
                        dr["tabpage"] = s_groupfield;
                        dr["listtype"] = s_groupfield.Substring(4);
                        dr["lovtype"] = "";
                        dr["lovsql"] = "";
                        dr["validatetype"] = "";
                        dr["validatesql"] = "";
                        dr["xpos"] = 10;
                        dr["ypos"] = 10;
                        dr["bredde"] = 1000;
                        dr["hoyde"] = 500;
                        dr["xpos_l"] = DBNull.Value;
                        dr["ypos_l"] = DBNull.Value;
                        dr["bredde_l"] = DBNull.Value;
                        dr["hoyde_l"] = DBNull.Value;
                        dr["webcol"] = DBNull.Value;
                        dr["webrow"] = DBNull.Value;
                        dr["vis"] = "J";
                        dr["obligatorisk"] = DBNull.Value;
                        dr["font"] = DBNull.Value;
                        dr["tooltip_no"] = DBNull.Value;
                        dr["tooltip_en"] = DBNull.Value;
                        dr["feltlengde"] = DBNull.Value;
                        dr["oppdaterbart"] = DBNull.Value;
                        dr["defaultverdi"] = DBNull.Value;
                        dr["modul"] = "ISYEIENDOM";
                        dr["visformreport"] = "B";
                        dr["sortering"] = 1;
                        AddRowObjektledetekster(dt, dr);
                    }
                    else if (ds_fields.Tables[0].Rows.Count > 0)
                    {
                        // Layout starts at y 25 within the group, with the field at x 140 and its
                        // label at x 10. The height stays 30 for single fields, since only grouped
                        // mode changes it.
                        int i_sort = 1;
                        int i_col = 0;
                        int i_ypos = 25;
                        int i_xpos = 140;
                        int i_xpos_label = 10;
                        int i_width = 1000;
                        int i_height = 30;
                        foreach (DataRow dr_field in ds_fields.Tables[0].Rows)
                        {
                            if (b_groups)
                            {
                                // The group height gives one 30-pixel row per 4 columns of span
                                // plus 2 extra rows. For example, col_count 9 gives (2 + 2) * 30 =
                                // 120.
                                i_height = (Convert.ToInt32(Math.Truncate(Convert.ToDouble(dr_field["col_count"]) / 4d)) + 2) * 30;
                            }
                            else
                            {
                                // colspan must be numeric. A DBNull colspan makes Convert.ToInt32
                                // throw, which ends the whole call through the catch and leaves
                                // the remaining fields of the group out.
                                int i_colspan = Convert.ToInt32(dr_field["colspan"]);
                                // Fields are laid out on a grid 4 columns wide. A field that would
                                // overflow the row starts a new row 30 pixels lower. For example,
                                // with 3 columns used, a field of span 2 wraps to column 0.
                                if (i_col + i_colspan > 4)
                                {
                                    i_ypos += 30;
                                    i_col = 0;
                                }
                                // Field width by span is 1 → 100, 2 → 350, 3 → 650, anything else
                                // → 850.
                                if (i_colspan == 1)
                                {
                                    i_width = 100;
                                }
                                else if (i_colspan == 2)
                                {
                                    i_width = 350;
                                }
                                else if (i_colspan == 3)
                                {
                                    i_width = 650;
                                }
                                else
                                {
                                    i_width = 850;
                                }
                                // Column slots are 250 pixels apart, with the field 130 pixels
                                // right of its label: labels at 10, 260, 510 and 760, fields at
                                // 140, 390, 640 and 890. A start column of 3 or more uses the last
                                // slot.
                                if (i_col == 0)
                                {
                                    i_xpos_label = 10;
                                    i_xpos = 140;
                                }
                                else if (i_col == 1)
                                {
                                    i_xpos_label = 260;
                                    i_xpos = 390;
                                }
                                else if (i_col == 2)
                                {
                                    i_xpos_label = 510;
                                    i_xpos = 640;
                                }
                                else
                                {
                                    i_xpos_label = 760;
                                    i_xpos = 890;
                                }
                                // Trace for spans 1, 2, 2: the first goes to column 0 at x 140
                                // with width 100, and the second to column 1 at x 390 with width
                                // 350. For the third, 3 + 2 > 4, so y drops 30 and it starts again
                                // at column 0.
                                i_col += i_colspan;
                            }
                            // An empty group title becomes GRP_MAIN, which the recursive call
                            // turns into the null-or-empty query above.
                            string s_group = dr_field["group_title_txtnmbr"].ToString();
                            if (s_group.Length == 0)
                            {
                                s_group = "GRP_MAIN";
                            }
                            if (b_groups)
                            {
                                DataRow dr = dt.NewRow();
                                dr["isytype"] = "ISYEKONV";
                                dr["kategori"] = s_isyjtcat;
                                dr["nivaa"] = 1;
                                dr["variant"] = "STD";
                                dr["skjermopplosning"] = "DEFAULT";
                                dr["brukerid"] = "DRAVORIA";
                                // The group frame's caption is looked up by the group text number;
                                // for GRP_MAIN the literal name is looked up.
                                dr["ledetekst_no"] = GetCaption(s_group);
                                dr["ledetekst_en"] = dr["ledetekst_no"];
                                dr["feltnavn"] = s_group;
                                dr["tabellnavn"] = "";
                                dr["felttype"] = "GROUP";
                                dr["tabpage"] = s_groupfield;
                                dr["listtype"] = "";
                                dr["lovtype"] = "";
                                dr["lovsql"] = "";
                                dr["validatetype"] = "";
                                dr["validatesql"] = "";
                                dr["xpos"] = 10;
                                dr["ypos"] = i_ypos;
                                dr["bredde"] = 1000;
                                dr["hoyde"] = i_height;
                                dr["xpos_l"] = DBNull.Value;
                                dr["ypos_l"] = DBNull.Value;
                                dr["bredde_l"] = DBNull.Value;
                                dr["hoyde_l"] = DBNull.Value;
                                dr["webcol"] = DBNull.Value;
                                dr["webrow"] = DBNull.Value;
                                dr["vis"] = "J";
                                dr["obligatorisk"] = DBNull.Value;
                                dr["font"] = DBNull.Value;
                                dr["tooltip_no"] = DBNull.Value;
                                dr["tooltip_en"] = DBNull.Value;
                                dr["feltlengde"] = DBNull.Value;
                                dr["oppdaterbart"] = DBNull.Value;
                                dr["defaultverdi"] = DBNull.Value;
                                dr["visformreport"] = "B";
                                dr["modul"] = "ISYEIENDOM";
                                dr["sortering"] = i_sort;
                                AddRowObjektledetekster(dt, dr);
                                // The next group starts 10 pixels below this one. The recursive
                                // call for this group's fields starts its own y position from 25.
                                i_ypos = i_ypos + i_height + 10;
                                GetFieldsISYE(ref ds, s_group, s_isyjtcat, s_nav_node_id, false, s_confdb);
                            }
                            else
                            {
                                DataRow dr = dt.NewRow();
                                dr["isytype"] = "ISYEKONV";
                                dr["kategori"] = s_isyjtcat;
                                dr["nivaa"] = 1;
                                dr["variant"] = "STD";
                                dr["skjermopplosning"] = "DEFAULT";
                                dr["brukerid"] = "DRAVORIA";
                                dr["ledetekst_no"] = GetCaption(dr_field["fmttxt_nmbr"].ToString());
                                dr["ledetekst_en"] = dr["ledetekst_no"];
                                // Screen field names are stored in upper case here, while list
                                // rows store field names in lower case.
                                dr["feltnavn"] = dr_field["name"].ToString().ToUpper();
                                dr["tabellnavn"] = "";
                                dr["tabpage"] = s_groupfield;
                                dr["felttype"] = GetFieldType(dr_field["fsnav_fieldtype_id"].ToString(), false);
                                dr["listtype"] = "";
                                if (dr_field["list_select"].ToString().Length > 0 && dr_field["fsnav_picklist_type_id"].ToString() == "1")
                                {
                                    dr["felttype"] = "COMBOBOX";
                                    dr["lovtype"] = "LISTBOX";
                                    dr["lovsql"] = dr_field["list_select"].ToString();
                                    AddTableFromListSelect(ref ds, s_isyjtcat, s_nav_node_id, dr_field["list_select"].ToString());
                                }
                                else
                                {
                                    dr["lovtype"] = "";
                                    dr["lovsql"] = "";
                                }
                                dr["validatetype"] = "";
                                dr["validatesql"] = "";
                                dr["xpos"] = i_xpos;
                                dr["ypos"] = i_ypos;
                                dr["bredde"] = i_width;
                                dr["hoyde"] = i_height;
                                dr["xpos_l"] = i_xpos_label;
                                dr["ypos_l"] = DBNull.Value;
                                dr["bredde_l"] = DBNull.Value;
                                dr["hoyde_l"] = DBNull.Value;
                                dr["webcol"] = DBNull.Value;
                                dr["webrow"] = DBNull.Value;
                                dr["vis"] = "J";
                                dr["obligatorisk"] = DBNull.Value;
                                dr["font"] = DBNull.Value;
                                dr["tooltip_no"] = DBNull.Value;
                                dr["tooltip_en"] = DBNull.Value;
                                dr["feltlengde"] = DBNull.Value;
                                dr["oppdaterbart"] = DBNull.Value;
                                dr["defaultverdi"] = DBNull.Value;
                                dr["visformreport"] = "B";
                                dr["modul"] = "ISYEIENDOM";
                                dr["sortering"] = i_sort;
                                AddRowObjektledetekster(dt, dr);
                            }
                            // i_sort numbers rows within this call only; each recursive call for a
                            // group starts again at 1.
                            i_sort++;
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                s_status = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Adds the single OBJECTDETAILS row used when a node has no tab pages.
        /// </summary>
        public string GetNonTabsISYE(ref DataSet ds, string s_isyjtcat, string s_nav_node_id, string s_confdb)
        {
            string s_status = "OK";
            try
            {
                DataTable dt = ds.Tables["objektledetekster"];
                // The row goes through AddRowObjektledetekster, so for the same category the
                // OBJECTDETAILS row is added at most once. Columns not set here keep the
                // template's defaults.
                DataRow dr = dt.NewRow();
                dr["isytype"] = "ISYEKONV";
                dr["kategori"] = s_isyjtcat;
                dr["nivaa"] = 1;
                dr["variant"] = "STD";
                dr["feltnavn"] = "OBJECTDETAILS";
                dr["skjermopplosning"] = "DEFAULT";
                dr["brukerid"] = "DRAVORIA";
                dr["felttype"] = "OBJECTDETAILS";
                dr["sortering"] = 1;
                dr["vis"] = "J";
                dr["visformreport"] = "B";
                dr["modul"] = "ISYEIENDOM";
                dr["ledetekst_no"] = "";
                dr["ledetekst_en"] = "";
                dr["bredde"] = 1000;
                dr["hoyde"] = 700;
                AddRowObjektledetekster(dt, dr);
            }
            catch (DatabaseException ex)
            {
                s_status = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Adds a TABPAGE row for each child node, then the child's fields, detail list, toolbar
        /// and class definition. Child pages are numbered from 1 in the order the query returns
        /// them.
        /// </summary>
        public string GetTabsISYE(ref DataSet ds, string s_isyjtcat, string s_nav_node_id, string s_confdb)
        {
            string s_status = "OK";
            try
            {
                DataTable dt = ds.Tables["objektledetekster"];
                if (s_confdb.Length > 0 && configconn.DatabaseStatus() == "OK")
                {
                    DataSet ds_nodes = new DataSet();
                    s_status = configconn.GetDataSet(ds_nodes, "fsnav_node_parent", "select p.detail, p.client_windows, p.fsnav_node_child_id, n.fmttxt_nmbr, n.source_table, n.select_stmt, n.caption, n.icon from fsnav_node n, fsnav_node_parent p where n.fsnav_node_id = p.fsnav_node_child_id and p.fsnav_node_parent_id = '" + SqlTekst(s_nav_node_id) + "'");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    if (ds_nodes.Tables[0].Rows.Count > 0)
                    {
                        int i_sort = 1;
                        foreach (DataRow dr_node in ds_nodes.Tables[0].Rows)
                        {
                            // Each child becomes a tab page named TAB_ plus its id, for example
                            // TAB_42. GetFieldsISYE strips the prefix again for its placeholder
                            // row.
                            string s_child = dr_node["fsnav_node_child_id"].ToString();
                            DataRow dr = dt.NewRow();
                            dr["isytype"] = "ISYEKONV";
                            dr["kategori"] = s_isyjtcat;
                            dr["nivaa"] = 1;
                            dr["variant"] = "STD";
                            dr["feltnavn"] = "TAB_" + s_child;
                            dr["skjermopplosning"] = "DEFAULT";
                            dr["brukerid"] = "DRAVORIA";
                            dr["felttype"] = "TABPAGE";
                            dr["sortering"] = i_sort;
                            dr["vis"] = "J";
                            dr["visformreport"] = "B";
                            dr["modul"] = "ISYEIENDOM";
                            dr["ledetekst_no"] = GetCaption(dr_node["fmttxt_nmbr"].ToString());
                            dr["ledetekst_en"] = dr["ledetekst_no"];
                            dr["bredde"] = 1000;
                            dr["hoyde"] = 700;
                            AddRowObjektledetekster(dt, dr);
                            i_sort++;
                            // The fields are read with the parent node id but the child's tab
                            // name. The child's own id is used for the lists, tools and class
                            // definition below.
                            GetFieldsISYE(ref ds, "TAB_" + s_child, s_isyjtcat, s_nav_node_id, false, s_confdb);
                            // The child's list is built with b_folder false, so its rows are
                            // DETAIL rows keyed by the child id.
                            GetListsISYE(ref ds, s_isyjtcat, s_child, dr_node["select_stmt"].ToString(), s_confdb, false);
                            // Child tools are written as detail toolbar items, with b_ribbon
                            // false, filed under the child id as category.
                            GetToolsISYE(ref ds, s_isyjtcat, s_child, false, s_confdb);
                            // Child class definitions are added with b_main and b_node false, so
                            // hovedtabell and node stay unset for them.
                            AddObjectClassDef(ref ds, s_isyjtcat, s_child, dr_node["source_table"].ToString(), dr_node["select_stmt"].ToString(), dr_node["caption"].ToString(), dr_node["icon"].ToString(), false, false);
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                s_status = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Runs the same tool query as GetToolsISYE for one node, into a local DataSet, and returns
        /// OK or the error text.
        /// </summary>
        public string AddSamleMapper(ref DataSet ds, string s_isyjtcat, string s_nav_node_id, string s_confdb)
        {
            string s_status = "OK";
            try
            {
                if (s_confdb.Length > 0 && configconn.DatabaseStatus() == "OK")
                {
                    DataSet ds_tools = new DataSet();
                    string s_sql = "select t.* from fs_tools t, fs_nav_tools n where n.tool_code = t.tool_code and n.fsnav_node_id = '" + SqlTekst(s_nav_node_id) + "' order by n.sorting";
                    s_status = configconn.GetDataSet(ds_tools, "fsnav_field", s_sql);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                }
            }
            catch (DatabaseException ex)
            {
                s_status = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Adds a class definition row at most once per category, child category and dataset table
        /// name, compared case-insensitively, after deleting matching rows in the active database
        /// when saving to the database is chosen.
        /// </summary>
        private void AddRowObjektklasser(DataTable dt, DataRow drnew)
        {
            // Example: category A, child category B and dataset table C give the key a->b->c,
            // compared in lower case.
            string s_key = drnew["kategori"].ToString().ToLower() + "->" + drnew["child_kategori"].ToString().ToLower() + "->" + drnew["ds_tabellnavn"].ToString().ToLower();
            if (!ht_objklasser.ContainsKey(s_key))
            {
                if (cb_savetodb.Checked)
                {
                    string s_sql = "delete from objektklassedefinisjon where lower(kategori) = '" + SqlTekst(drnew["kategori"].ToString().ToLower()) + "' and lower(child_kategori) = '" + SqlTekst(drnew["child_kategori"].ToString().ToLower()) + "' and lower(ds_tabellnavn) = '" + SqlTekst(drnew["ds_tabellnavn"].ToString().ToLower()) + "'";
                    ActiveDatabase.DatabaseHandler.NewNonQueryCommand(s_sql);
                    int i_rows = 0;
                    ActiveDatabase.DatabaseHandler.ExecuteNonQuerySQL(ref i_rows);
                }
                dt.Rows.Add(drnew);
                ht_objklasser.Add(s_key, "");
            }
        }

        /// <summary>
        /// Adds a class definition for a node unless the active database already has one with the
        /// same category, STD variant, table and child category. The dataset table name is set to
        /// the node id, and db_tabellnavn holds the real table.
        /// </summary>
        private void AddObjectClassDef(ref DataSet ds, string s_isyjtcat, string s_nav_node_id_childen, string s_table, string s_sql, string s_caption, string s_ikon, bool b_main, bool b_node)
        {
            string s_status = "OK";
            try
            {
                DataSet ds_check = new DataSet();
                // The check reads rows already saved in the active database, not rows added to ds
                // in this run; those are guarded by AddRowObjektklasser.
                s_status = ActiveDatabase.DatabaseHandler.GetDataSet(ds_check, "objektklassedefinisjon", "select '1' from objektklassedefinisjon where upper(kategori) = '" + SqlTekst(s_isyjtcat.ToUpper()) + "' and variant = 'STD' and upper(ds_tabellnavn) = '" + SqlTekst(s_table.ToUpper()) + "' and upper(child_kategori) = '" + SqlTekst(s_nav_node_id_childen.ToUpper()) + "'");
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                if (ds_check.Tables[0].Rows.Count == 0)
                {
                    DataTable dt = ds.Tables["objektklassedefinisjon"];
                    DataRow dr = dt.NewRow();
                    dr["isytype"] = "ISYEKONV";
                    dr["kategori"] = s_isyjtcat;
                    dr["variant"] = "STD";
                    dr["child_kategori"] = s_nav_node_id_childen;
                    dr["ds_tabellnavn"] = s_nav_node_id_childen;
                    dr["db_tabellnavn"] = s_table;
                    // The select text is cut to 3990 characters only when it exceeds 4000. Lengths
                    // from 3991 to 4000 are kept whole.
                    if (s_sql.Length > 4000)
                    {
                        dr["select_kommando"] = s_sql.Substring(0, 3990);
                    }
                    else
                    {
                        dr["select_kommando"] = s_sql;
                    }
                    dr["navn_felter"] = s_caption;
                    // Icon names get an isye prefix, so icon 12 becomes isye12. Menu rows in
                    // AddMenuItems use the same rule.
                    dr["ikon"] = "isye" + s_ikon;
                    // FinnPrimaerNokkel reads the source owner's dictionary, so pk_felt is empty
                    // for a table that has no primary key there or is not found.
                    dr["pk_felt"] = FinnPrimaerNokkel(s_table);
                    dr["isye_nav_node_id"] = s_nav_node_id_childen;
                    // ConvertToJT passes b_main true for every node it reads, and b_node true when
                    // the parent link's detail is "0".
                    if (b_main)
                    {
                        dr["hovedtabell"] = "J";
                    }
                    if (b_node)
                    {
                        dr["node"] = "J";
                    }
                    AddRowObjektklasser(dt, dr);
                    // The delete line is written only when a row was actually considered for
                    // adding. It matches on kategori and uses the node id for both ds_tabellnavn
                    // and child_kategori.
                    deletefile.WriteLine("delete from objektklassedefinisjon where kategori = '" + SqlTekst(s_isyjtcat) + "' and ds_tabellnavn = '" + SqlTekst(s_nav_node_id_childen) + "' and child_kategori = '" + SqlTekst(s_nav_node_id_childen) + "';");
                }
            }
            catch (DatabaseException ex)
            {
                s_status = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
        }

        /// <summary>
        /// Loads a narrowed objektledetekster template through conn with an ISYEDUMMY filter, then
        /// adds one MAIN row through AddRowObjektledetekster. Any error comes back as the returned
        /// text.
        /// </summary>
        public string GetMainSetupISYE(DatabaseHandler conn, ref DataSet ds, string scat, string s_variant)
        {
            string s_status = "OK";
            try
            {
                string s_sql = "select ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, feltnavn, felttype, listtype, sortering from objektledetekster";
                s_status = conn.GetDataSet(ds, "objektledetekster", s_sql + " where kategori = 'ISYEDUMMY'");
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                DataTable dt = ds.Tables["objektledetekster"];
                DataRow dr = dt.NewRow();
                dr["isytype"] = "ISYEKONV";
                dr["sortering"] = 1;
                dr["feltnavn"] = "MAIN";
                dr["felttype"] = "MAIN";
                AddRowObjektledetekster(dt, dr);
            }
            catch (DatabaseException ex)
            {
                s_status = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Reads the child nodes of category scat from configconn into a local DataSet and returns
        /// the status. s_db must not be null; a null s_db makes Length throw, and the exception
        /// text is returned.
        /// </summary>
        public string GetNodeSetup(DatabaseHandler conn, ref DataSet ds, string scat, string s_conf)
        {
            string s_status = "OK";
            try
            {
                if (s_db.Length > 0 && configconn.DatabaseStatus() == "OK")
                {
                    DataSet ds_nodes = new DataSet();
                    s_status = configconn.GetDataSet(ds_nodes, "fsnav_node_parent", "select p.detail, p.client_windows, p.fsnav_node_child_id, n.fmttxt_nmbr from fsnav_node n, fsnav_node_parent p where n.fsnav_node_id = p.fsnav_node_child_id and p.fsnav_node_parent_id = '" + SqlTekst(scat) + "'");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                }
            }
            catch (DatabaseException ex)
            {
                s_status = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Adds a menu row at most once per category and name, compared case-insensitively, after
        /// deleting matching rows in the active database when saving to the database is chosen.
        /// </summary>
        private void AddRowMenyer(DataTable dt, DataRow drnew)
        {
            // Example: category A and name Tool1 give the key a->tool1, so a second tool with the
            // same code in the same category is skipped.
            string s_key = drnew["kategori"].ToString().ToLower() + "->" + drnew["navn"].ToString().ToLower();
            if (!ht_menyer.ContainsKey(s_key))
            {
                if (cb_savetodb.Checked)
                {
                    string s_sql = "delete from jtmenyelementer where lower(kategori) = '" + SqlTekst(drnew["kategori"].ToString().ToLower()) + "' and lower(navn) = '" + SqlTekst(drnew["navn"].ToString().ToLower()) + "'";
                    ActiveDatabase.DatabaseHandler.NewNonQueryCommand(s_sql);
                    int i_rows = 0;
                    ActiveDatabase.DatabaseHandler.ExecuteNonQuerySQL(ref i_rows);
                }
                dt.Rows.Add(drnew);
                ht_menyer.Add(s_key, "");
            }
        }

        /// <summary>
        /// Adds menu rows depth first. Each tool is followed at once by its children, and i_sort is
        /// shared by reference, so numbering runs through the whole tree. For example, A(1), A's
        /// child B(2), then sibling C(3). A tool whose parent chain loops back on itself would
        /// recurse without end.
        /// </summary>
        private void AddMenuItems(ref DataTable dt, DataSet ds_temp, string s_isyjtcat, string s_nav_node_id, DataRow[] drows, bool b_ribbon, string s_confdb, ref int i_sort)
        {
            foreach (DataRow dr_tool in drows)
            {
                DataRow dr = dt.NewRow();
                dr["isytype"] = "ISYEKONV";
                // Ribbon items are filed under the JT category. Detail toolbar items are filed
                // under the node id.
                if (b_ribbon)
                {
                    dr["kategori"] = s_isyjtcat;
                }
                else
                {
                    dr["kategori"] = s_nav_node_id;
                }
                dr["nivaa"] = 1;
                // The current i_sort is written, then raised once per item, so each row's value is
                // its position in the depth-first walk.
                dr["sortering"] = i_sort;
                dr["ledetekst_no"] = GetCaption(dr_tool["fmttxt_nmbr"].ToString());
                // hendelse is set only when type_code is present. With a node id it is ISYETOOL,
                // type_code, an underscore and the node id; type_code 3 and node 55 give
                // ISYETOOL3_55. Without a node id, the tool code is used.
                if (dr_tool["type_code"].ToString().Length > 0)
                {
                    if (dr_tool["fsnav_node_id"].ToString().Length > 0)
                    {
                        dr["hendelse"] = "ISYETOOL" + dr_tool["type_code"].ToString() + "_" + dr_tool["fsnav_node_id"].ToString();
                    }
                    else
                    {
                        dr["hendelse"] = "ISYETOOL" + dr_tool["type_code"].ToString() + "_" + dr_tool["tool_code"].ToString();
                    }
                }
                dr["ikon"] = "isye" + dr_tool["icon"].ToString();
                dr["navn"] = dr_tool["tool_code"].ToString();
                // tilhorer keeps the parent tool code. For top items it is empty, because ToString
                // on DBNull gives an empty string.
                dr["tilhorer"] = dr_tool["parent_tool_code"].ToString();
                string s_command = dr_tool["command"].ToString();
                // The command is cut to at most 3900 characters.
                if (s_command.Length > 3900)
                {
                    s_command = s_command.Substring(0, 3900);
                }
                dr["kommando"] = s_command;
                dr["modul"] = "ISYEIENDOM";
                // Children are found by parent_tool_code among the tools already read for this
                // node. A child linked to the node only through its parent is not seen.
                DataRow[] dr_children = ds_temp.Tables[0].Select("parent_tool_code = '" + SqlTekst(dr_tool["tool_code"].ToString()) + "'");
                bool b_haschildren = dr_children.Length != 0;
                // Ribbon items become MENYELEMENT or MENYELEMENTDROPDOWN with menu type
                // POPUPANDTOOLBAR. Toolbar items become BARITEM or BARDROPDOWN with DETTOOLBAR.
                // Both use variant STD.
                if (b_ribbon)
                {
                    dr["variant"] = "STD";
                    if (b_haschildren)
                    {
                        dr["type"] = "MENYELEMENTDROPDOWN";
                    }
                    else
                    {
                        dr["type"] = "MENYELEMENT";
                    }
                    dr["menytype"] = "POPUPANDTOOLBAR";
                }
                else
                {
                    dr["variant"] = "STD";
                    if (b_haschildren)
                    {
                        dr["type"] = "BARDROPDOWN";
                    }
                    else
                    {
                        dr["type"] = "BARITEM";
                    }
                    dr["menytype"] = "DETTOOLBAR";
                }
                dr["startgruppe"] = "J";
                dr["brukerid"] = "%";
                // AddRowMenyer may skip a duplicate, but i_sort still rises, so the numbering can
                // have gaps.
                AddRowMenyer(dt, dr);
                i_sort = i_sort + 1;
                if (b_haschildren)
                {
                    AddMenuItems(ref dt, ds_temp, s_isyjtcat, s_nav_node_id, dr_children, b_ribbon, s_confdb, ref i_sort);
                }
            }
        }

        /// <summary>
        /// Builds the menu rows for a node's tools. Top-level items are those with no parent, and
        /// their children are added beneath them. The delete script line uses the STD variant, with
        /// the JT category for ribbon menus and the node id as category for toolbars.
        /// </summary>
        public string GetToolsISYE(ref DataSet ds, string s_isyjtcat, string s_nav_node_id, bool b_ribbon, string s_confdb)
        {
            string s_status = "OK";
            try
            {
                DataTable dt = ds.Tables["jtmenyelementer"];
                if (s_confdb.Length > 0 && configconn.DatabaseStatus() == "OK")
                {
                    DataSet ds_tools = new DataSet();
                    // Tools come from fs_tools joined to the node's fs_nav_tools links, in the
                    // link's sorting order. The result table is named fsnav_field but is reached
                    // by index 0.
                    string s_sql = "select t.* from fs_tools t, fs_nav_tools n where n.tool_code = t.tool_code and n.fsnav_node_id = '" + SqlTekst(s_nav_node_id) + "' order by n.sorting";
                    s_status = configconn.GetDataSet(ds_tools, "fsnav_field", s_sql);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    if (ds_tools.Tables[0].Rows.Count > 0)
                    {
                        // Top items are the tools whose parent_tool_code is null. Select keeps the
                        // link's sorting order, so the menu starts in that order.
                        DataRow[] dr_top = ds_tools.Tables[0].Select("parent_tool_code is null");
                        if (b_ribbon)
                        {
                            deletefile.WriteLine("delete from jtmenyelementer where kategori = '" + SqlTekst(s_isyjtcat) + "' and nivaa = 1 and variant = 'STD';");
                        }
                        else
                        {
                            deletefile.WriteLine("delete from jtmenyelementer where kategori = '" + SqlTekst(s_nav_node_id) + "' and nivaa = 1 and variant = 'STD';");
                        }
                        // Numbering starts at 1 for each node and menu kind, since i_sort is local
                        // to this call.
                        int i_sort = 1;
                        AddMenuItems(ref dt, ds_tools, s_isyjtcat, s_nav_node_id, dr_top, b_ribbon, s_confdb, ref i_sort);
                    }
                }
            }
            catch (DatabaseException ex)
            {
                s_status = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Strips the first four characters of a category that starts with ISY and is longer than
        /// four. For example, "ISYE1234" gives tool code "1234". It then loads the tool and its
        /// navigation node into ds.
        /// </summary>
        public string GetToolPerformance(ref DataSet ds, string s_isyecat, string s_conf)
        {
            string s_status = "OK";
            try
            {
                // s_db must not be null; otherwise Length throws and the exception text is
                // returned.
                if (s_db.Length > 0 && configconn.DatabaseStatus() == "OK")
                {
                    string s_toolcode = s_isyecat;
                    if (s_toolcode.ToUpper().StartsWith("ISY") && s_toolcode.Length > 4)
                    {
                        s_toolcode = s_toolcode.Substring(4);
                    }
                    string s_sql = "select t.* from fs_tools t where t.tool_code = '" + SqlTekst(s_toolcode) + "'";
                    // The tool and its node are loaded into the caller's ds. Tables[0] is taken to
                    // be fs_tools, so ds should hold no tables on entry.
                    s_status = configconn.GetDataSet(ds, "fs_tools", s_sql);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // The node id of the first matching tool selects the fsnav_node row loaded
                        // next.
                        string s_node = ds.Tables[0].Rows[0]["fsnav_node_id"].ToString();
                        s_sql = "select t.* from fsnav_node t where t.fsnav_node_id = '" + SqlTekst(s_node) + "'";
                        s_status = configconn.GetDataSet(ds, "fsnav_node", s_sql);
                        if (s_status != "OK")
                        {
                            throw new DatabaseException(s_status);
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                s_status = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Builds one screen for a node: a MAIN row, the grouped fields, the tab pages, and the
        /// ribbon tools. Any exception is ignored so the conversion goes on with the next node.
        /// </summary>
        private void LagSkjermbilder(ref DataSet ds, string s_nav_node_id, string s_isyjtcat)
        {
            try
            {
                DataTable dt = ds.Tables["objektledetekster"];
                DataRow dr = dt.NewRow();
                dr["isytype"] = "ISYEKONV";
                dr["kategori"] = s_isyjtcat;
                dr["nivaa"] = 1;
                dr["variant"] = "STD";
                dr["feltnavn"] = "MAIN";
                dr["skjermopplosning"] = "DEFAULT";
                dr["brukerid"] = "DRAVORIA";
                dr["felttype"] = "MAIN";
                dr["sortering"] = 1;
                dr["vis"] = "J";
                dr["visformreport"] = "B";
                dr["modul"] = "ISYEIENDOM";
                AddRowObjektledetekster(dt, dr);
                // The delete line covers all screen texts of the category for the DEFAULT
                // resolution and the DRAVORIA user, so rerunning the scripts replaces them.
                deletefile.WriteLine("delete from objektledetekster where kategori = '" + SqlTekst(s_isyjtcat) + "' and nivaa = 1 and variant = 'STD' and skjermopplosning = 'DEFAULT' and brukerid = 'DRAVORIA';");
                // b_isygroup is a public field. It is true for the grouped MAIN pass and set back
                // to false after it; the grouped call reads the groups and recurses into each one.
                b_isygroup = true;
                // confdb_konv.EditValue is not null here, because btn_converttojt_Click checks it
                // before starting the conversion.
                GetFieldsISYE(ref ds, "MAIN", s_isyjtcat, s_nav_node_id, b_isygroup, confdb_konv.EditValue.ToString());
                b_isygroup = false;
                int i_rows_before = dt.Rows.Count;
                GetTabsISYE(ref ds, s_isyjtcat, s_nav_node_id, confdb_konv.EditValue.ToString());
                // No new rows from the tab pass is taken to mean that no tab page rows were added,
                // so a single OBJECTDETAILS row is used instead.
                if (dt.Rows.Count == i_rows_before)
                {
                    GetNonTabsISYE(ref ds, s_isyjtcat, s_nav_node_id, confdb_konv.EditValue.ToString());
                }
                // Ribbon tools are filed under the category, which in ConvertToJT equals the node
                // id by this point.
                GetToolsISYE(ref ds, s_isyjtcat, s_nav_node_id, true, confdb_konv.EditValue.ToString());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads the jtrotnoder, objektkonfig and jt_objsamlemapper templates into ds from the
        /// active database with ISYEDUMMY filters. A failure is kept in the local status and
        /// nothing is returned.
        /// </summary>
        private void LagHierarki(ref DataSet ds, string s_nav_node_id, string s_isyjtcat)
        {
            string s_status = "OK";
            try
            {
                s_status = ActiveDatabase.DatabaseHandler.GetDataSet(ds, "jtrotnoder", "select * from jtrotnoder where modul = 'ISYEDUMMY'");
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                s_status = ActiveDatabase.DatabaseHandler.GetDataSet(ds, "objektkonfig", "select * from objektkonfig where kategori = 'ISYEDUMMY'");
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                s_status = ActiveDatabase.DatabaseHandler.GetDataSet(ds, "jt_objsamlemapper", "select * from jt_objsamlemapper where objtypeid = 'ISYEDUMMY'");
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
            }
            catch (DatabaseException ex)
            {
                s_status = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
        }

        /// <summary>
        /// Inserts the added rows of every table except isyetabeller, which exists only in memory
        /// for the overview grid. Each table has its own transaction, so a failure rolls back that
        /// table only and the others are still saved.
        /// </summary>
        private void SaveToDB(ref DataSet ds)
        {
            // HasChanges(Added) is true when any table has an added row. When none has, no
            // transaction is opened at all.
            if (!ds.HasChanges(DataRowState.Added))
            {
                return;
            }
            // Every table of ds except the overview is sent, each in its own transaction,
            // including tables with no new rows.
            for (int i = 0; i < ds.Tables.Count; i++)
            {
                DataTable dt = ds.Tables[i];
                if (dt.TableName == "isyetabeller")
                {
                    continue;
                }
                string s_status = "OK";
                try
                {
                    ActiveDatabase.DatabaseHandler.BeginTransaction();
                    string s_sql = "Insert into " + dt.TableName + " (" + cGenerateCommands.GenerateFieldList(ds, dt.TableName) + ") values (" + cGenerateCommands.GenerateInsertParamsList(ds, dt.TableName) + ")";
                    ActiveDatabase.DatabaseHandler.NewInsertCommand(s_sql);
                    cGenerateCommands.GenerateParameters(ActiveDatabase.DatabaseHandler, ds, dt.TableName, "Insert", null);
                    s_status = ActiveDatabase.DatabaseHandler.InsertIntoTable(dt);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    ActiveDatabase.DatabaseHandler.Commit();
                }
                catch (Exception ex)
                {
                    ActiveDatabase.DatabaseHandler.Rollback();
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Runs the full conversion from the chosen Access configuration database. It opens the
        /// DravoRia, source and configuration connections. It loads the empty ISYEDUMMY result
        /// tables from the active database as column templates, opens the ten script files,
        /// converts all nodes, and shows the results in the grids. The script writers are closed in
        /// finally even when the conversion fails.
        /// </summary>
        private void btn_converttojt_Click(object sender, EventArgs e)
        {
            string s_status = "OK";
            try
            {
                // Nothing happens and no message is shown when the path is empty or the file does
                // not exist.
                if (confdb_konv.EditValue != null && File.Exists(confdb_konv.EditValue.ToString()))
                {
                    // Three connections are opened: DRAVORIA on the database named in
                    // cStartData.JTDBName for existence checks, the source account from the
                    // editors for the dictionary, and the Access file for the configuration.
                    dravoriaconn = new DatabaseHandler("DRAVORIA", cStartData.JTDBName, "PASSWORD_PLACEHOLDER", null, null);
                    isyeconn = new DatabaseHandler(bruker.EditValue.ToString(), db.EditValue.ToString(), passord.EditValue.ToString(), null, null);
                    configconn = new DatabaseHandler(confdb_konv.EditValue.ToString(), "OLEDB", "MSAccess");
                    DataSet ds = new DataSet();
                    // dt_tabs lives in ds as isyetabeller, the in-memory overview that AddTable
                    // and ConvertToJT fill and that SaveToDB skips.
                    dt_tabs = new DataTable("isyetabeller");
                    dt_tabs.Columns.Add(new DataColumn("tabellnavn", typeof(string)));
                    dt_tabs.Columns.Add(new DataColumn("nav_node_id", typeof(string)));
                    dt_tabs.Columns.Add(new DataColumn("isyjtcat", typeof(string)));
                    dt_tabs.Columns.Add(new DataColumn("fromtype", typeof(string)));
                    dt_tabs.Columns.Add(new DataColumn("existsinjt", typeof(string)));
                    dt_tabs.Columns.Add(new DataColumn("tableskriptfailed", typeof(string)));
                    ds.Tables.Add(dt_tabs);
                    // ht_isyetables is cleared before the run as well as after it, so a run that
                    // ended in an exception leaves no names for the next one.
                    ht_isyetables.Clear();
                    // The category ISYEDUMMY is used so these queries return the table structure
                    // that the new rows are added to.
                    s_status = ActiveDatabase.DatabaseHandler.GetDataSet(ds, "objektklassedefinisjon", "select * from objektklassedefinisjon where kategori = 'ISYEDUMMY'");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    s_status = ActiveDatabase.DatabaseHandler.GetDataSet(ds, "jtrotnoder", "select * from jtrotnoder where rotnodekategori = 'ISYEDUMMY'");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    s_status = ActiveDatabase.DatabaseHandler.GetDataSet(ds, "objektkonfig", "select * from objektkonfig where kategori = 'ISYEDUMMY'");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    s_status = ActiveDatabase.DatabaseHandler.GetDataSet(ds, "objektledetekster", "select * from objektledetekster where kategori = 'ISYEDUMMY'");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    s_status = ActiveDatabase.DatabaseHandler.GetDataSet(ds, "listledetekster", "select * from listledetekster where listtype = 'ISYEDUMMY'");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    s_status = ActiveDatabase.DatabaseHandler.GetDataSet(ds, "jtmenyelementer", "select * from jtmenyelementer where kategori = 'ISYEDUMMY'");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    // All script files share the ISYEKONV prefix, for example
                    // C:\ISYEiendom\SQL\ISYEKONV_tab.sql.
                    string s_prefix = "ISYEKONV";
                    string s_path = savepath.EditValue.ToString();
                    // A StreamWriter opened on a path replaces any existing file, so each run
                    // overwrites the previous run's scripts.
                    insertfile = new StreamWriter(Path.Combine(s_path, s_prefix) + "_insert.sql");
                    deletedatafile = new StreamWriter(Path.Combine(s_path, s_prefix) + "_deletedata.sql");
                    tabfile = new StreamWriter(Path.Combine(s_path, s_prefix) + "_tab.sql");
                    confile = new StreamWriter(Path.Combine(s_path, s_prefix) + "_con.sql");
                    dropconfile = new StreamWriter(Path.Combine(s_path, s_prefix) + "_dropcon.sql");
                    grtfile = new StreamWriter(Path.Combine(s_path, s_prefix) + "_grt.sql");
                    indfile = new StreamWriter(Path.Combine(s_path, s_prefix) + "_ind.sql");
                    synfile = new StreamWriter(Path.Combine(s_path, s_prefix) + "_syn.sql");
                    deletefile = new StreamWriter(Path.Combine(s_path, s_prefix) + "_deletefrom.sql");
                    dropfile = new StreamWriter(Path.Combine(s_path, s_prefix) + "_drop.sql");
                    // The empty root id starts the category empty inside ConvertToJT, which reads
                    // every node itself.
                    ConvertToJT(ref ds, "", true);
                    // dropfile is closed here on the normal path; the other nine writers are
                    // closed in the finally block.
                    dropfile.Close();
                    // AcceptChanges marks the overview rows unchanged before the grids are bound
                    // to the result tables.
                    dt_tabs.AcceptChanges();
                    tabeller.DataSource = dt_tabs;
                    obj_def.DataSource = ds.Tables["objektklassedefinisjon"];
                    obj_tekst.DataSource = ds.Tables["objektledetekster"];
                    list_tekst.DataSource = ds.Tables["listledetekster"];
                    menyer.DataSource = ds.Tables["jtmenyelementer"];
                    dravoriaconn.CloseDatabaseConnection();
                    dravoriaconn.Dispose();
                    isyeconn.CloseDatabaseConnection();
                    isyeconn.Dispose();
                    configconn.CloseDatabaseConnection();
                    configconn.Dispose();
                    // The per-run tables are cleared so the next conversion scripts every table
                    // again. The duplicate guards for screen texts, lists, classes and menus are
                    // not cleared.
                    ht_tables.Clear();
                    ht_pkkeys.Clear();
                    ht_isyetables.Clear();
                }
            }
            catch (DatabaseException ex)
            {
                MessageBox.Show(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // The null-conditional closes cover a failure before the writers were opened. On a
                // later run the fields may still hold earlier writers, and closing a StreamWriter
                // that is already closed has no effect.
                insertfile?.Close();
                deletedatafile?.Close();
                tabfile?.Close();
                confile?.Close();
                dropconfile?.Close();
                indfile?.Close();
                grtfile?.Close();
                synfile?.Close();
                deletefile?.Close();
            }
        }

        /// <summary>
        /// Adds a root node row at most once per category and code, compared case-insensitively,
        /// after deleting matching rows in the active database.
        /// </summary>
        private void AddRowRotnoder(DataTable dt, DataRow drnew)
        {
            // Unlike the screen, list, class and menu AddRow methods, this delete runs whether or
            // not cb_savetodb is checked.
            string s_key = drnew["rotnodekategori"].ToString().ToLower() + "->" + drnew["rotnodekode"].ToString().ToLower();
            if (!htrotnoder.ContainsKey(s_key))
            {
                string s_sql = "delete from jtrotnoder where lower(rotnodekategori) = '" + SqlTekst(drnew["rotnodekategori"].ToString().ToLower()) + "' and lower(rotnodekode) = '" + SqlTekst(drnew["rotnodekode"].ToString().ToLower()) + "'";
                ActiveDatabase.DatabaseHandler.NewNonQueryCommand(s_sql);
                int i_rows = 0;
                ActiveDatabase.DatabaseHandler.ExecuteNonQuerySQL(ref i_rows);
                dt.Rows.Add(drnew);
                htrotnoder.Add(s_key, "");
            }
        }

        /// <summary>
        /// Adds an object configuration row at most once per category, after deleting rows of that
        /// category in the active database.
        /// </summary>
        private void AddRowObjkonf(DataTable dt, DataRow drnew)
        {
            // The key is only the lower-cased category, and the delete runs whether or not
            // cb_savetodb is checked.
            string s_key = drnew["kategori"].ToString().ToLower();
            if (!htobjkonf.ContainsKey(s_key))
            {
                string s_sql = "delete from objektkonfig where lower(kategori) = '" + SqlTekst(drnew["kategori"].ToString().ToLower()) + "'";
                ActiveDatabase.DatabaseHandler.NewNonQueryCommand(s_sql);
                int i_rows = 0;
                ActiveDatabase.DatabaseHandler.ExecuteNonQuerySQL(ref i_rows);
                dt.Rows.Add(drnew);
                htobjkonf.Add(s_key, "");
            }
        }

        /// <summary>
        /// Converts every navigation node in the configuration database, in the order given by the
        /// parent link's sorting. For each node it adds the class definition and folder list, and
        /// for nodes with a source table it builds the screens. It then scripts the DDL until every
        /// known table has been handled.
        /// </summary>
        private void ConvertToJT(ref DataSet ds, string s_root_id, bool b_root)
        {
            string s_status = "OK";
            try
            {
                // s_root_id seeds both the node id and the category; each is overwritten as the
                // nodes are walked.
                string s_nav_node_id = s_root_id;
                string s_isyjtcat = s_nav_node_id;
                if (configconn.DatabaseStatus() == "OK")
                {
                    DataSet ds_nodes = new DataSet();
                    // The LEFT JOIN keeps nodes with no parent link. A node with several parent
                    // links is returned once per link, so it is converted again; the AddRow guards
                    // keep its rows from doubling.
                    s_status = configconn.GetDataSet(ds_nodes, "fsnav_node", "select n.fsnav_node_id, n.fmttxt_nmbr, n.select_stmt, n.source_table, n.icon, n.caption, p.detail, p.supress_class_level FROM fsnav_node AS n LEFT JOIN fsnav_node_parent AS p ON n.fsnav_node_id = p.fsnav_node_child_id order by p.sorting");
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    if (ds_nodes.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr_node in ds_nodes.Tables[0].Rows)
                        {
                            string s_table = dr_node["source_table"].ToString();
                            s_nav_node_id = dr_node["fsnav_node_id"].ToString();
                            // The class definition uses the node id as both category and child
                            // category and the trimmed lower-case source table. node is set to J
                            // when the parent link's detail is "0".
                            AddObjectClassDef(ref ds, s_nav_node_id, s_nav_node_id, s_table.ToLower().Trim(), dr_node["select_stmt"].ToString(), dr_node["caption"].ToString(), dr_node["icon"].ToString(), true, dr_node["detail"].ToString() == "0");
                            GetListsISYE(ref ds, s_isyjtcat, s_nav_node_id, dr_node["select_stmt"].ToString(), confdb_konv.EditValue.ToString(), true);
                            // From here s_isyjtcat holds the current node id. The calls above
                            // still received the value from the previous node, which is empty for
                            // the first node.
                            s_isyjtcat = s_nav_node_id;
                            // Only nodes with a source table get an overview row, screens and
                            // table entries. The others stop after the class definition and folder
                            // list, but the DDL loop below still runs for them.
                            if (s_table.Length > 0)
                            {
                                if (!ht_isyetables.ContainsKey(s_table.ToLower().Trim()))
                                {
                                    ht_isyetables.Add(s_table.ToLower().Trim(), s_table);
                                }
                                // The overview row is added even when the table name is already in
                                // ht_isyetables, so the overview can list a table once for each
                                // node that uses it.
                                DataRow dr_new = dt_tabs.NewRow();
                                dr_new["tabellnavn"] = s_table.ToLower().Trim();
                                dr_new["nav_node_id"] = s_nav_node_id;
                                dr_new["isyjtcat"] = s_isyjtcat;
                                dr_new["fromtype"] = "OBJEKT";
                                dt_tabs.Rows.Add(dr_new);
                                LagSkjermbilder(ref ds, s_nav_node_id, s_isyjtcat);
                                // Every row of dt_tabs is checked, not only the new one, so tables
                                // added by AddTable during screen building also get an entry.
                                foreach (DataRow dr_tab in dt_tabs.Rows)
                                {
                                    string s_tabname = dr_tab["tabellnavn"].ToString().ToUpper();
                                    if (!ht_tables.ContainsKey(s_tabname))
                                    {
                                        TablesToScript tts = new TablesToScript();
                                        tts.s_tablename = s_tabname;
                                        tts.b_fkscript = false;
                                        tts.b_grtscript = false;
                                        tts.b_indscript = false;
                                        tts.b_pkscript = false;
                                        tts.b_synscript = false;
                                        tts.b_tablefailed = false;
                                        tts.b_tabscript = false;
                                        if (CheckIfTableInDB(s_tabname))
                                        {
                                            dr_tab["existsinjt"] = "J";
                                            tts.b_existsinjt = true;
                                        }
                                        else
                                        {
                                            tts.b_existsinjt = false;
                                        }
                                        // Keys are upper case, the form the dictionary passes use
                                        // when they look names up.
                                        ht_tables.Add(s_tabname, tts);
                                    }
                                }
                            }
                            bool b_done = false;
                            // Scripting foreign keys can add referenced tables to ht_tables that
                            // have no CREATE TABLE yet. The passes repeat until every entry has
                            // b_tabscript set. LagTabellScript marks tables it cannot find as
                            // scripted, so the loop ends.
                            while (!b_done)
                            {
                                b_done = true;
                                LagTabellScript(s_isyjtcat, s_nav_node_id);
                                LagNoklerScript(s_isyjtcat, s_nav_node_id);
                                LagIndekserScript(s_isyjtcat, s_nav_node_id);
                                LagSynonymerScript(s_isyjtcat, s_nav_node_id);
                                LagRettigheterScript(s_isyjtcat, s_nav_node_id);
                                foreach (object key in ht_tables.Keys)
                                {
                                    if (!((TablesToScript)ht_tables[key]).b_tabscript)
                                    {
                                        b_done = false;
                                    }
                                }
                            }
                            // With saving chosen, rows are inserted after every node, not once at
                            // the end of the run.
                            if (cb_savetodb.Checked)
                            {
                                SaveToDB(ref ds);
                            }
                        }
                    }
                }
                // Tables marked as failed are flagged in the overview so the user can see which
                // ones were not found under the source owner.
                foreach (DataRow dr_tab in dt_tabs.Rows)
                {
                    string s_tabname = dr_tab["tabellnavn"].ToString().ToUpper();
                    if (ht_tables.ContainsKey(s_tabname) && ((TablesToScript)ht_tables[s_tabname]).b_tablefailed)
                    {
                        dr_tab["tableskriptfailed"] = "J";
                    }
                }
            }
            catch (DatabaseException ex)
            {
                MessageBox.Show(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// This handler is attached to the editor's Click event, not ButtonClick, so the dialog
        /// opens when the text field itself is clicked.
        /// </summary>
        private void confdb_konv_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                confdb_konv.EditValue = dialog.FileName;
            }
        }

        /// <summary>
        /// Releases components when disposing. The script writers and connection fields are not
        /// touched here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the editors, buttons, result grids and script pages, places them on the top and
        /// bottom panels, and wires the Click handlers for confdb_konv and btn_converttojt; the
        /// constructor wires the rest. The four RichEdit script pages are created with PageVisible
        /// false, and nothing in this method fills them.
        /// </summary>
        private void InitializeComponent()
        {
            panelControl1 = new DevExpress.XtraEditors.PanelControl();
            labelControl16 = new LabelControl();
            txb_jtmodul = new TextEdit();
            cb_savetodb = new CheckEdit();
            labelControl15 = new LabelControl();
            txb_tabname = new TextEdit();
            labelControl14 = new LabelControl();
            txb_nav_node_id = new TextEdit();
            labelControl13 = new LabelControl();
            txb_isyjtcat = new TextEdit();
            labelControl12 = new LabelControl();
            confdb_konv = new ButtonEdit();
            btn_converttojt = new SimpleButton();
            labelControl11 = new LabelControl();
            path_config = new ButtonEdit();
            btn_readconfig = new SimpleButton();
            btn_compconfdb = new SimpleButton();
            confdb_2 = new ButtonEdit();
            confdb_1 = new ButtonEdit();
            labelControl10 = new LabelControl();
            labelControl9 = new LabelControl();
            btn_lagxml = new SimpleButton();
            btn_compdb = new SimpleButton();
            comp_2 = new ButtonEdit();
            comp_1 = new ButtonEdit();
            labelControl8 = new LabelControl();
            labelControl7 = new LabelControl();
            dbeier = new TextEdit();
            labelControl6 = new LabelControl();
            db = new TextEdit();
            passord = new TextEdit();
            bruker = new TextEdit();
            labelControl5 = new LabelControl();
            labelControl4 = new LabelControl();
            labelControl3 = new LabelControl();
            comboBoxEdit1 = new ComboBoxEdit();
            savepath = new ButtonEdit();
            labelControl2 = new LabelControl();
            btn_lagscript = new SimpleButton();
            labelControl1 = new LabelControl();
            panelControl2 = new PanelControl();
            xtraTabControl1 = new XtraTabControl();
            xtraTabPage1 = new XtraTabPage();
            tabeller = new GridControl();
            gridView1 = new GridView();
            xtraTabPage2 = new XtraTabPage();
            obj_def = new GridControl();
            gridView2 = new GridView();
            xtraTabPage3 = new XtraTabPage();
            obj_tekst = new GridControl();
            gridView3 = new GridView();
            xtraTabPage4 = new XtraTabPage();
            list_tekst = new GridControl();
            gridView4 = new GridView();
            xtraTabPage5 = new XtraTabPage();
            menyer = new GridControl();
            gridView5 = new GridView();
            script = new XtraTabPage();
            tab_script_txt = new RichEditControl();
            xtraTabPage6 = new XtraTabPage();
            con_script_txt = new RichEditControl();
            xtraTabPage7 = new XtraTabPage();
            ind_script_txt = new RichEditControl();
            xtraTabPage8 = new XtraTabPage();
            syn_script_txt = new RichEditControl();
            ((ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            ((ISupportInitialize)txb_jtmodul.Properties).BeginInit();
            ((ISupportInitialize)cb_savetodb.Properties).BeginInit();
            ((ISupportInitialize)txb_tabname.Properties).BeginInit();
            ((ISupportInitialize)txb_nav_node_id.Properties).BeginInit();
            ((ISupportInitialize)txb_isyjtcat.Properties).BeginInit();
            ((ISupportInitialize)confdb_konv.Properties).BeginInit();
            ((ISupportInitialize)path_config.Properties).BeginInit();
            ((ISupportInitialize)confdb_2.Properties).BeginInit();
            ((ISupportInitialize)confdb_1.Properties).BeginInit();
            ((ISupportInitialize)comp_2.Properties).BeginInit();
            ((ISupportInitialize)comp_1.Properties).BeginInit();
            ((ISupportInitialize)dbeier.Properties).BeginInit();
            ((ISupportInitialize)db.Properties).BeginInit();
            ((ISupportInitialize)passord.Properties).BeginInit();
            ((ISupportInitialize)bruker.Properties).BeginInit();
            ((ISupportInitialize)comboBoxEdit1.Properties).BeginInit();
            ((ISupportInitialize)savepath.Properties).BeginInit();
            ((ISupportInitialize)panelControl2).BeginInit();
            panelControl2.SuspendLayout();
            ((ISupportInitialize)xtraTabControl1).BeginInit();
            xtraTabControl1.SuspendLayout();
            xtraTabPage1.SuspendLayout();
            ((ISupportInitialize)tabeller).BeginInit();
            ((ISupportInitialize)gridView1).BeginInit();
            xtraTabPage2.SuspendLayout();
            ((ISupportInitialize)obj_def).BeginInit();
            ((ISupportInitialize)gridView2).BeginInit();
            xtraTabPage3.SuspendLayout();
            ((ISupportInitialize)obj_tekst).BeginInit();
            ((ISupportInitialize)gridView3).BeginInit();
            xtraTabPage4.SuspendLayout();
            ((ISupportInitialize)list_tekst).BeginInit();
            ((ISupportInitialize)gridView4).BeginInit();
            xtraTabPage5.SuspendLayout();
            ((ISupportInitialize)menyer).BeginInit();
            ((ISupportInitialize)gridView5).BeginInit();
            script.SuspendLayout();
            xtraTabPage6.SuspendLayout();
            xtraTabPage7.SuspendLayout();
            xtraTabPage8.SuspendLayout();
            SuspendLayout();
            // 
            // panelControl1
            // 
            panelControl1.Controls.Add(labelControl16);
            panelControl1.Controls.Add(txb_jtmodul);
            panelControl1.Controls.Add(cb_savetodb);
            panelControl1.Controls.Add(labelControl12);
            panelControl1.Controls.Add(confdb_konv);
            panelControl1.Controls.Add(btn_converttojt);
            panelControl1.Controls.Add(labelControl11);
            panelControl1.Controls.Add(path_config);
            panelControl1.Controls.Add(btn_readconfig);
            panelControl1.Controls.Add(btn_compconfdb);
            panelControl1.Controls.Add(confdb_2);
            panelControl1.Controls.Add(confdb_1);
            panelControl1.Controls.Add(labelControl10);
            panelControl1.Controls.Add(labelControl9);
            panelControl1.Controls.Add(btn_lagxml);
            panelControl1.Controls.Add(btn_compdb);
            panelControl1.Controls.Add(comp_2);
            panelControl1.Controls.Add(comp_1);
            panelControl1.Controls.Add(labelControl8);
            panelControl1.Controls.Add(labelControl7);
            panelControl1.Controls.Add(dbeier);
            panelControl1.Controls.Add(labelControl6);
            panelControl1.Controls.Add(db);
            panelControl1.Controls.Add(passord);
            panelControl1.Controls.Add(bruker);
            panelControl1.Controls.Add(labelControl5);
            panelControl1.Controls.Add(labelControl4);
            panelControl1.Controls.Add(labelControl3);
            panelControl1.Controls.Add(comboBoxEdit1);
            panelControl1.Controls.Add(savepath);
            panelControl1.Controls.Add(labelControl2);
            panelControl1.Controls.Add(btn_lagscript);
            panelControl1.Controls.Add(labelControl1);
            panelControl1.Dock = DockStyle.Top;
            panelControl1.Location = new Point(0, 0);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new Size(1098, 400);
            panelControl1.TabIndex = 2;
            // 
            // labelControl16
            // 
            labelControl16.Location = new Point(525, 233);
            labelControl16.Name = "labelControl16";
            labelControl16.Size = new Size(43, 13);
            labelControl16.TabIndex = 43;
            labelControl16.Text = "JTModul:";
            // 
            // txb_jtmodul
            // 
            txb_jtmodul.Location = new Point(623, 230);
            txb_jtmodul.Name = "txb_jtmodul";
            txb_jtmodul.Size = new Size(214, 20);
            txb_jtmodul.TabIndex = 35;
            // 
            // cb_savetodb
            // 
            cb_savetodb.Location = new Point(621, 366);
            cb_savetodb.Name = "cb_savetodb";
            cb_savetodb.Properties.Caption = "Lagre til database";
            cb_savetodb.Size = new Size(124, 19);
            cb_savetodb.TabIndex = 41;
            // 
            // labelControl15
            // 
            labelControl15.Location = new Point(525, 313);
            labelControl15.Name = "labelControl15";
            labelControl15.Size = new Size(56, 13);
            labelControl15.TabIndex = 39;
            labelControl15.Text = "Tabellnavn:";
            // 
            // txb_tabname
            // 
            txb_tabname.Location = new Point(623, 310);
            txb_tabname.Name = "txb_tabname";
            txb_tabname.Size = new Size(214, 20);
            txb_tabname.TabIndex = 38;
            // 
            // labelControl14
            // 
            labelControl14.Location = new Point(525, 259);
            labelControl14.Name = "labelControl14";
            labelControl14.Size = new Size(67, 13);
            labelControl14.TabIndex = 37;
            labelControl14.Text = "Nav_node_id:";
            // 
            // txb_nav_node_id
            // 
            txb_nav_node_id.Location = new Point(623, 256);
            txb_nav_node_id.Name = "txb_nav_node_id";
            txb_nav_node_id.Size = new Size(214, 20);
            txb_nav_node_id.TabIndex = 36;
            // 
            // labelControl13
            // 
            labelControl13.Location = new Point(525, 285);
            labelControl13.Name = "labelControl13";
            labelControl13.Size = new Size(66, 13);
            labelControl13.TabIndex = 35;
            labelControl13.Text = "Kategori (JT):";
            // 
            // txb_isyjtcat
            // 
            txb_isyjtcat.Location = new Point(623, 282);
            txb_isyjtcat.Name = "txb_isyjtcat";
            txb_isyjtcat.Size = new Size(214, 20);
            txb_isyjtcat.TabIndex = 37;
            // 
            // labelControl12
            // 
            labelControl12.Location = new Point(525, 339);
            labelControl12.Name = "labelControl12";
            labelControl12.Size = new Size(80, 13);
            labelControl12.TabIndex = 33;
            labelControl12.Text = "KonfigDatabase:";
            // 
            // confdb_konv
            // 
            confdb_konv.Location = new Point(623, 336);
            confdb_konv.Name = "confdb_konv";
            confdb_konv.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            confdb_konv.Size = new Size(440, 20);
            confdb_konv.TabIndex = 39;
            confdb_konv.Click += confdb_konv_Click;
            // 
            // btn_converttojt
            // 
            btn_converttojt.Location = new Point(751, 362);
            btn_converttojt.Name = "btn_converttojt";
            btn_converttojt.Size = new Size(214, 23);
            btn_converttojt.TabIndex = 40;
            btn_converttojt.Text = "Konverter til ISY DravoRia standard";
            btn_converttojt.Click += btn_converttojt_Click;
            // 
            // labelControl11
            // 
            labelControl11.Location = new Point(25, 289);
            labelControl11.Name = "labelControl11";
            labelControl11.Size = new Size(114, 13);
            labelControl11.TabIndex = 30;
            labelControl11.Text = "Sti for konfigdatabaser:";
            // 
            // path_config
            // 
            path_config.Location = new Point(161, 286);
            path_config.Name = "path_config";
            path_config.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            path_config.Size = new Size(214, 20);
            path_config.TabIndex = 29;
            // 
            // btn_readconfig
            // 
            btn_readconfig.Location = new Point(161, 312);
            btn_readconfig.Name = "btn_readconfig";
            btn_readconfig.Size = new Size(214, 23);
            btn_readconfig.TabIndex = 28;
            btn_readconfig.Text = "Les og lagre konfigdatabaser";
            // 
            // btn_compconfdb
            // 
            btn_compconfdb.Location = new Point(751, 174);
            btn_compconfdb.Name = "btn_compconfdb";
            btn_compconfdb.Size = new Size(214, 23);
            btn_compconfdb.TabIndex = 27;
            btn_compconfdb.Text = "Sammenlign datamodell";
            // 
            // confdb_2
            // 
            confdb_2.Location = new Point(623, 148);
            confdb_2.Name = "confdb_2";
            confdb_2.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            confdb_2.Size = new Size(440, 20);
            confdb_2.TabIndex = 26;
            // 
            // confdb_1
            // 
            confdb_1.Location = new Point(623, 122);
            confdb_1.Name = "confdb_1";
            confdb_1.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            confdb_1.Size = new Size(440, 20);
            confdb_1.TabIndex = 25;
            // 
            // labelControl10
            // 
            labelControl10.Location = new Point(525, 151);
            labelControl10.Name = "labelControl10";
            labelControl10.Size = new Size(89, 13);
            labelControl10.TabIndex = 24;
            labelControl10.Text = "KonfigDatabase 2:";
            // 
            // labelControl9
            // 
            labelControl9.Location = new Point(525, 125);
            labelControl9.Name = "labelControl9";
            labelControl9.Size = new Size(89, 13);
            labelControl9.TabIndex = 23;
            labelControl9.Text = "KonfigDatabase 1:";
            // 
            // btn_lagxml
            // 
            btn_lagxml.Location = new Point(161, 203);
            btn_lagxml.Name = "btn_lagxml";
            btn_lagxml.Size = new Size(158, 23);
            btn_lagxml.TabIndex = 22;
            btn_lagxml.Text = "Lag xml-fil for datamodell";
            // 
            // btn_compdb
            // 
            btn_compdb.Location = new Point(751, 70);
            btn_compdb.Name = "btn_compdb";
            btn_compdb.Size = new Size(214, 23);
            btn_compdb.TabIndex = 21;
            btn_compdb.Text = "Sammenlign datamodell";
            // 
            // comp_2
            // 
            comp_2.Location = new Point(623, 44);
            comp_2.Name = "comp_2";
            comp_2.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            comp_2.Size = new Size(440, 20);
            comp_2.TabIndex = 20;
            // 
            // comp_1
            // 
            comp_1.Location = new Point(623, 18);
            comp_1.Name = "comp_1";
            comp_1.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            comp_1.Size = new Size(440, 20);
            comp_1.TabIndex = 19;
            // 
            // labelControl8
            // 
            labelControl8.Location = new Point(525, 47);
            labelControl8.Name = "labelControl8";
            labelControl8.Size = new Size(59, 13);
            labelControl8.TabIndex = 18;
            labelControl8.Text = "Database 2:";
            // 
            // labelControl7
            // 
            labelControl7.Location = new Point(525, 21);
            labelControl7.Name = "labelControl7";
            labelControl7.Size = new Size(59, 13);
            labelControl7.TabIndex = 17;
            labelControl7.Text = "Database 1:";
            // 
            // dbeier
            // 
            dbeier.Location = new Point(161, 96);
            dbeier.Name = "dbeier";
            dbeier.Size = new Size(214, 20);
            dbeier.TabIndex = 16;
            // 
            // labelControl6
            // 
            labelControl6.Location = new Point(25, 99);
            labelControl6.Name = "labelControl6";
            labelControl6.Size = new Size(50, 13);
            labelControl6.TabIndex = 15;
            labelControl6.Text = "Tabelleier:";
            // 
            // db
            // 
            db.Location = new Point(161, 70);
            db.Name = "db";
            db.Size = new Size(214, 20);
            db.TabIndex = 14;
            // 
            // passord
            // 
            passord.Location = new Point(161, 44);
            passord.Name = "passord";
            passord.Size = new Size(214, 20);
            passord.TabIndex = 13;
            // 
            // bruker
            // 
            bruker.Location = new Point(161, 18);
            bruker.Name = "bruker";
            bruker.Size = new Size(214, 20);
            bruker.TabIndex = 12;
            // 
            // labelControl5
            // 
            labelControl5.Location = new Point(25, 73);
            labelControl5.Name = "labelControl5";
            labelControl5.Size = new Size(50, 13);
            labelControl5.TabIndex = 11;
            labelControl5.Text = "Database:";
            // 
            // labelControl4
            // 
            labelControl4.Location = new Point(25, 47);
            labelControl4.Name = "labelControl4";
            labelControl4.Size = new Size(42, 13);
            labelControl4.TabIndex = 10;
            labelControl4.Text = "Passord:";
            // 
            // labelControl3
            // 
            labelControl3.Location = new Point(25, 21);
            labelControl3.Name = "labelControl3";
            labelControl3.Size = new Size(59, 13);
            labelControl3.TabIndex = 9;
            labelControl3.Text = "Brukernavn:";
            // 
            // comboBoxEdit1
            // 
            comboBoxEdit1.Location = new Point(161, 148);
            comboBoxEdit1.Name = "comboBoxEdit1";
            comboBoxEdit1.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            comboBoxEdit1.Properties.Items.AddRange(new object[] { "Tabeller", "Primærnøkler", "Fremmednøkler", "Indekse", "Rettigheter", "Synonymer" });
            comboBoxEdit1.Size = new Size(214, 20);
            comboBoxEdit1.TabIndex = 8;
            // 
            // savepath
            // 
            savepath.Location = new Point(161, 122);
            savepath.Name = "savepath";
            savepath.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            savepath.Size = new Size(214, 20);
            savepath.TabIndex = 7;
            // 
            // labelControl2
            // 
            labelControl2.Location = new Point(25, 125);
            labelControl2.Name = "labelControl2";
            labelControl2.Size = new Size(68, 13);
            labelControl2.TabIndex = 6;
            labelControl2.Text = "Sti for lagring:";
            // 
            // btn_lagscript
            // 
            btn_lagscript.Location = new Point(161, 174);
            btn_lagscript.Name = "btn_lagscript";
            btn_lagscript.Size = new Size(75, 23);
            btn_lagscript.TabIndex = 4;
            btn_lagscript.Text = "Lag script";
            // 
            // labelControl1
            // 
            labelControl1.Location = new Point(25, 151);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new Size(58, 13);
            labelControl1.TabIndex = 3;
            labelControl1.Text = "Objekttype:";
            // 
            // panelControl2
            // 
            panelControl2.Controls.Add(xtraTabControl1);
            panelControl2.Dock = DockStyle.Fill;
            panelControl2.Location = new Point(0, 400);
            panelControl2.Name = "panelControl2";
            panelControl2.Size = new Size(1098, 260);
            panelControl2.TabIndex = 3;
            // 
            // xtraTabControl1
            // 
            xtraTabControl1.Dock = DockStyle.Fill;
            xtraTabControl1.Location = new Point(2, 2);
            xtraTabControl1.Name = "xtraTabControl1";
            xtraTabControl1.SelectedTabPage = xtraTabPage1;
            xtraTabControl1.Size = new Size(1094, 256);
            xtraTabControl1.TabIndex = 0;
            xtraTabControl1.TabPages.AddRange(new XtraTabPage[] { xtraTabPage1, xtraTabPage2, xtraTabPage3, xtraTabPage4, xtraTabPage5, script, xtraTabPage6, xtraTabPage7, xtraTabPage8 });
            // 
            // xtraTabPage1
            // 
            xtraTabPage1.Controls.Add(tabeller);
            xtraTabPage1.Name = "xtraTabPage1";
            xtraTabPage1.Size = new Size(1088, 230);
            xtraTabPage1.Text = "Tabelloversikt";
            // 
            // tabeller
            // 
            tabeller.Dock = DockStyle.Fill;
            tabeller.Location = new Point(0, 0);
            tabeller.MainView = gridView1;
            tabeller.Name = "tabeller";
            tabeller.Size = new Size(1087, 227);
            tabeller.TabIndex = 0;
            tabeller.ViewCollection.AddRange(new BaseView[] { gridView1 });
            // 
            // gridView1
            // 
            gridView1.GridControl = tabeller;
            gridView1.Name = "gridView1";
            gridView1.OptionsView.ColumnAutoWidth = false;
            // 
            // xtraTabPage2
            // 
            xtraTabPage2.Controls.Add(obj_def);
            xtraTabPage2.Name = "xtraTabPage2";
            xtraTabPage2.Size = new Size(1088, 230);
            xtraTabPage2.Text = "Objektklassedefinisjon";
            // 
            // obj_def
            // 
            obj_def.Dock = DockStyle.Fill;
            obj_def.Location = new Point(0, 0);
            obj_def.MainView = gridView2;
            obj_def.Name = "obj_def";
            obj_def.Size = new Size(1088, 230);
            obj_def.TabIndex = 0;
            obj_def.ViewCollection.AddRange(new BaseView[] { gridView2 });
            // 
            // gridView2
            // 
            gridView2.GridControl = obj_def;
            gridView2.Name = "gridView2";
            gridView2.OptionsView.ColumnAutoWidth = false;
            // 
            // xtraTabPage3
            // 
            xtraTabPage3.Controls.Add(obj_tekst);
            xtraTabPage3.Name = "xtraTabPage3";
            xtraTabPage3.Size = new Size(1088, 230);
            xtraTabPage3.Text = "Objektledetekster";
            // 
            // obj_tekst
            // 
            obj_tekst.Dock = DockStyle.Fill;
            obj_tekst.Location = new Point(0, 0);
            obj_tekst.MainView = gridView3;
            obj_tekst.Name = "obj_tekst";
            obj_tekst.Size = new Size(1088, 230);
            obj_tekst.TabIndex = 0;
            obj_tekst.ViewCollection.AddRange(new BaseView[] { gridView3 });
            // 
            // gridView3
            // 
            gridView3.GridControl = obj_tekst;
            gridView3.Name = "gridView3";
            gridView3.OptionsView.ColumnAutoWidth = false;
            // 
            // xtraTabPage4
            // 
            xtraTabPage4.Controls.Add(list_tekst);
            xtraTabPage4.Name = "xtraTabPage4";
            xtraTabPage4.Size = new Size(1088, 230);
            xtraTabPage4.Text = "Listledetekster";
            // 
            // list_tekst
            // 
            list_tekst.Dock = DockStyle.Fill;
            list_tekst.Location = new Point(0, 0);
            list_tekst.MainView = gridView4;
            list_tekst.Name = "list_tekst";
            list_tekst.Size = new Size(1088, 230);
            list_tekst.TabIndex = 0;
            list_tekst.ViewCollection.AddRange(new BaseView[] { gridView4 });
            // 
            // gridView4
            // 
            gridView4.GridControl = list_tekst;
            gridView4.Name = "gridView4";
            gridView4.OptionsView.ColumnAutoWidth = false;
            // 
            // xtraTabPage5
            // 
            xtraTabPage5.Controls.Add(menyer);
            xtraTabPage5.Name = "xtraTabPage5";
            xtraTabPage5.Size = new Size(1088, 230);
            xtraTabPage5.Text = "JTMenyelementer";
            // 
            // menyer
            // 
            menyer.Dock = DockStyle.Fill;
            menyer.Location = new Point(0, 0);
            menyer.MainView = gridView5;
            menyer.Name = "menyer";
            menyer.Size = new Size(1088, 230);
            menyer.TabIndex = 0;
            menyer.ViewCollection.AddRange(new BaseView[] { gridView5 });
            // 
            // gridView5
            // 
            gridView5.GridControl = menyer;
            gridView5.Name = "gridView5";
            gridView5.OptionsView.ColumnAutoWidth = false;
            // 
            // script
            // 
            script.Controls.Add(tab_script_txt);
            script.Name = "script";
            script.PageVisible = false;
            script.Size = new Size(1088, 230);
            script.Text = "Tabellskript";
            // 
            // tab_script_txt
            // 
            tab_script_txt.ActiveViewType = RichEditViewType.Simple;
            tab_script_txt.Dock = DockStyle.Fill;
            tab_script_txt.Location = new Point(0, 0);
            tab_script_txt.Name = "tab_script_txt";
            tab_script_txt.Size = new Size(1088, 230);
            tab_script_txt.TabIndex = 0;
            tab_script_txt.Text = "richEditControl1";
            // 
            // xtraTabPage6
            // 
            xtraTabPage6.Controls.Add(con_script_txt);
            xtraTabPage6.Name = "xtraTabPage6";
            xtraTabPage6.PageVisible = false;
            xtraTabPage6.Size = new Size(1088, 230);
            xtraTabPage6.Text = "Contraintsskript";
            // 
            // con_script_txt
            // 
            con_script_txt.ActiveViewType = RichEditViewType.Simple;
            con_script_txt.Dock = DockStyle.Fill;
            con_script_txt.Location = new Point(0, 0);
            con_script_txt.Name = "con_script_txt";
            con_script_txt.Size = new Size(1088, 230);
            con_script_txt.TabIndex = 0;
            con_script_txt.Text = "richEditControl1";
            // 
            // xtraTabPage7
            // 
            xtraTabPage7.Controls.Add(ind_script_txt);
            xtraTabPage7.Name = "xtraTabPage7";
            xtraTabPage7.PageVisible = false;
            xtraTabPage7.Size = new Size(1088, 230);
            xtraTabPage7.Text = "Indekserskript";
            // 
            // ind_script_txt
            // 
            ind_script_txt.ActiveViewType = RichEditViewType.Simple;
            ind_script_txt.Dock = DockStyle.Fill;
            ind_script_txt.Location = new Point(0, 0);
            ind_script_txt.Name = "ind_script_txt";
            ind_script_txt.Size = new Size(1088, 230);
            ind_script_txt.TabIndex = 0;
            ind_script_txt.Text = "richEditControl1";
            // 
            // xtraTabPage8
            // 
            xtraTabPage8.Controls.Add(syn_script_txt);
            xtraTabPage8.Name = "xtraTabPage8";
            xtraTabPage8.PageVisible = false;
            xtraTabPage8.Size = new Size(1088, 230);
            xtraTabPage8.Text = "Synonymskript";
            // 
            // syn_script_txt
            // 
            syn_script_txt.ActiveViewType = RichEditViewType.Simple;
            syn_script_txt.Dock = DockStyle.Fill;
            syn_script_txt.Location = new Point(0, 0);
            syn_script_txt.Name = "syn_script_txt";
            syn_script_txt.Size = new Size(1088, 230);
            syn_script_txt.TabIndex = 0;
            syn_script_txt.Text = "richEditControl1";
            // 
            // LagDBScript
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1098, 660);
            Controls.Add(panelControl2);
            Controls.Add(panelControl1);
            Name = "LagDBScript";
            Text = "LagDBScript";
            ((ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            panelControl1.PerformLayout();
            ((ISupportInitialize)txb_jtmodul.Properties).EndInit();
            ((ISupportInitialize)cb_savetodb.Properties).EndInit();
            ((ISupportInitialize)txb_tabname.Properties).EndInit();
            ((ISupportInitialize)txb_nav_node_id.Properties).EndInit();
            ((ISupportInitialize)txb_isyjtcat.Properties).EndInit();
            ((ISupportInitialize)confdb_konv.Properties).EndInit();
            ((ISupportInitialize)path_config.Properties).EndInit();
            ((ISupportInitialize)confdb_2.Properties).EndInit();
            ((ISupportInitialize)confdb_1.Properties).EndInit();
            ((ISupportInitialize)comp_2.Properties).EndInit();
            ((ISupportInitialize)comp_1.Properties).EndInit();
            ((ISupportInitialize)dbeier.Properties).EndInit();
            ((ISupportInitialize)db.Properties).EndInit();
            ((ISupportInitialize)passord.Properties).EndInit();
            ((ISupportInitialize)bruker.Properties).EndInit();
            ((ISupportInitialize)comboBoxEdit1.Properties).EndInit();
            ((ISupportInitialize)savepath.Properties).EndInit();
            ((ISupportInitialize)panelControl2).EndInit();
            panelControl2.ResumeLayout(false);
            ((ISupportInitialize)xtraTabControl1).EndInit();
            xtraTabControl1.ResumeLayout(false);
            xtraTabPage1.ResumeLayout(false);
            ((ISupportInitialize)tabeller).EndInit();
            ((ISupportInitialize)gridView1).EndInit();
            xtraTabPage2.ResumeLayout(false);
            ((ISupportInitialize)obj_def).EndInit();
            ((ISupportInitialize)gridView2).EndInit();
            xtraTabPage3.ResumeLayout(false);
            ((ISupportInitialize)obj_tekst).EndInit();
            ((ISupportInitialize)gridView3).EndInit();
            xtraTabPage4.ResumeLayout(false);
            ((ISupportInitialize)list_tekst).EndInit();
            ((ISupportInitialize)gridView4).EndInit();
            xtraTabPage5.ResumeLayout(false);
            ((ISupportInitialize)menyer).EndInit();
            ((ISupportInitialize)gridView5).EndInit();
            script.ResumeLayout(false);
            xtraTabPage6.ResumeLayout(false);
            xtraTabPage7.ResumeLayout(false);
            xtraTabPage8.ResumeLayout(false);
            ResumeLayout(false);
        }

        // Token: 0x0200024B RID: 587
        private struct TablesToScript
        {
            // Token: 0x0400E93A RID: 59706
            public string s_tablename;

            // Token: 0x0400E93B RID: 59707
            public bool b_tabscript;

            // Token: 0x0400E93C RID: 59708
            public bool b_pkscript;

            // Token: 0x0400E93D RID: 59709
            public bool b_fkscript;

            // Token: 0x0400E93E RID: 59710
            public bool b_indscript;

            // Token: 0x0400E93F RID: 59711
            public bool b_synscript;

            // Token: 0x0400E940 RID: 59712
            public bool b_grtscript;

            // Token: 0x0400E941 RID: 59713
            public bool b_tablefailed;

            // Token: 0x0400E942 RID: 59714
            public bool b_existsinjt;
        }
    }
}
