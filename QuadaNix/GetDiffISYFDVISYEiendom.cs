/*
 * Compares the table definitions of two Oracle schemas and writes SQL scripts and XML reports of
 * the differences, from a form built in code. The second button starts a BackgroundWorker.
 * UpdateISYEStatus copies dictionary views into isye_* and fenrivio_* snapshot tables, moves the
 * isye snapshot into the fdv database and builds difference tables there. LagTabellScript then
 * runs once per direction, filling dsresult and files under c:\temp, and the results are shown in
 * grids. The Legg* writers share tabfile, confile and returntext, so each Finn* method opens its
 * writer before calling them. The third button orders fenrivio tables by foreign keys, and the
 * first runs a plain column comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.IO;
using DevExpress.XtraEditors;
using CommonLibraries.DatabaseManager;
using FDVLib;
using ElneRel;

namespace QuadaNix
{
    /// <summary>
    /// Form whose fields carry state between its steps. The worker run fills dsresult and writes
    /// through tabfile and confile, while MakeTableOrder uses TablesAdded, prevtry, dtrel and
    /// addedconstraints. Nothing here locks these fields, so a second run started before the first
    /// ends would share them.
    /// </summary>
    public class GetDiffISYFDVISYEiendom : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Login, password and database for the isye side. MakeScripts and UpdateISYEStatus read
        /// these edits through EditText on the worker thread, while CheckDB reads EditValue
        /// directly on the UI thread.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit isyedb;
        private DevExpress.XtraEditors.TextEdit isyebruker;
        private DevExpress.XtraEditors.TextEdit isyepwd;
        /// <summary>
        /// Login, password and database for the fdv side. This login runs all of the snapshot,
        /// difference and result-table SQL in the fdv database, as well as the table-order queries
        /// of MakeTableOrder.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit isyfdvdb;
        private DevExpress.XtraEditors.TextEdit isyfdvbruker;
        private DevExpress.XtraEditors.TextEdit isyfdvpwd;
        /// <summary>
        /// Created anew on each click of the temp-table comparison button. UpdateISYEStatus and
        /// LagTabellScript call ReportProgress on it, so they may only run inside its DoWork.
        /// ReportProgress throws unless WorkerReportsProgress is true, and the click handler sets
        /// that before starting.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bgw_konv;
        /// <summary>
        /// Parts of the progress window. ShowProgressBar creates them and HideProgressBar sets them
        /// back to null. UpdateProgress writes to progrlabel, so a progress report only works
        /// between those two calls.
        /// </summary>
        private XtraForm progrfrm;
        private DevExpress.XtraEditors.MarqueeProgressBarControl progrbar;
        private DevExpress.XtraEditors.LabelControl progrlabel;
        private DevExpress.XtraEditors.SimpleButton cancelbtn;
        /// <summary>
        /// Load order built by MakeTableOrder and AddTables. Tables are appended in the order they
        /// are accepted, so a table's position is its sorting value, and parents come before the
        /// tables that reference them whenever the resolution passes succeed.
        /// </summary>
        private System.Collections.Generic.List<string> TablesAdded;
        /// <summary>
        /// Result set of the current run. MakeScripts and MakeTableOrder each replace it with a new
        /// DataSet. The Finn* methods add one table per direction, named with an optional _isye
        /// ending, because a DataSet refuses two tables with the same name.
        /// </summary>
        private System.Data.DataSet dsresult;
        /// <summary>
        /// Foreign key pairs found while ordering tables. RelatedTables adds rows to it, so
        /// MakeTableOrder must create it before AddTables calls RelatedTables.
        /// </summary>
        private System.Data.DataTable dtrel;
        /// <summary>
        /// Number of tables that were still unresolved before the current AddTables pass. A new
        /// pass runs only while the unresolved count keeps falling below this value, which bounds
        /// the recursion.
        /// </summary>
        private int prevtry;
        /// <summary>
        /// Number appended to the debug file name of each AddTables pass. It grows with every pass
        /// and is never reset, so later runs of MakeTableOrder go on from the last number used.
        /// </summary>
        private int suffix;
        /// <summary>
        /// Writer for table, column and primary key scripts. Each Finn* method that produces such a
        /// file assigns a new StreamWriter here before writing and closes it in its finally block.
        /// </summary>
        private StreamWriter tabfile = null;
        /// <summary>
        /// Writer for the constraint script. FinnManglendeNokler opens it, and both
        /// LeggTilFremmedNokkel and LeggTilPrimarNokkel with a named constraint write through it.
        /// </summary>
        private StreamWriter confile = null;

        /// <summary>
        /// Builds a small modeless window with a marquee bar, a status label and a cancel button.
        /// It uses Show and not ShowDialog, so the UI thread stays free to handle the worker's
        /// ProgressChanged and RunWorkerCompleted events while the window is open.
        /// </summary>
        private void ShowProgressBar()
        {
            progrfrm = new XtraForm();
            // With the control box turned off, the window has no title bar close button. It is
            // closed only by HideProgressBar when the worker completes.
            progrfrm.ControlBox = false;
            progrfrm.MaximizeBox = false;
            progrfrm.MinimizeBox = false;
            progrfrm.StartPosition = FormStartPosition.CenterScreen;
            progrfrm.Size = new System.Drawing.Size(500, 150);

            progrbar = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            progrbar.Location = new System.Drawing.Point(10, 10);
            progrbar.Size = new System.Drawing.Size(480, 30);
            progrfrm.Controls.Add(progrbar);

            progrlabel = new DevExpress.XtraEditors.LabelControl();
            progrlabel.Location = new System.Drawing.Point(10, 50);
            progrlabel.Font = FDVLib.cJTFonts.HeaderFont();
            progrlabel.Size = new System.Drawing.Size(480, 30);
            progrfrm.Controls.Add(progrlabel);
            
            cancelbtn = new DevExpress.XtraEditors.SimpleButton();
            cancelbtn.Location = new System.Drawing.Point(150, 80);
            cancelbtn.Size = new System.Drawing.Size(200, 30);
            cancelbtn.Text = "Avbryt";
            cancelbtn.Click += new EventHandler(cancelbtn_Click);
            progrfrm.Controls.Add(cancelbtn);
            
            // Shown before RunWorkerAsync is called, so progrlabel already exists when the first
            // ReportProgress(1) arrives.
            progrfrm.Show();
        }

        /// <summary>
        /// Called from RunWorkerCompleted on the UI thread. It closes and disposes the window and
        /// nulls every part, so a later UpdateProgress call would fail on progrlabel until
        /// ShowProgressBar runs again.
        /// </summary>
        private void HideProgressBar()
        {
            progrfrm.Close();
            progrfrm.Dispose();
            progrfrm = null;
            progrbar = null;
            progrlabel = null;
            cancelbtn = null;
        }

        /// <summary>
        /// CancelAsync only sets the worker's CancellationPending flag. Work stops only where the
        /// DoWork code reads that flag. The guard matches what btn_comparenew_Click sets, because
        /// CancelAsync throws when WorkerSupportsCancellation is false.
        /// </summary>
        private void cancelbtn_Click(object sender, EventArgs e)
        {
            if (bgw_konv.WorkerSupportsCancellation)
            {
                bgw_konv.CancelAsync();
            }
        }

        /// <summary>
        /// Called from bgw_konv_ProgressChanged, which BackgroundWorker raises on the thread that
        /// started it. Here that is the UI thread, so the label can be written without Invoke.
        /// </summary>
        private void UpdateProgress(string s_text)
        {
            progrlabel.Text = s_text; 
        }

        /// <summary>
        /// Makes a value fit inside a single-quoted SQL literal by doubling each quote. For example
        /// AB'C becomes AB''C, and null becomes an empty string. It is used for values inside
        /// quotes only, never for the table-name prefixes that are spliced into the SQL.
        /// </summary>
        private static string SqlText(string value)
        {
            if (value == null)
            {
                return "";
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Reads the edit value as text on the UI thread, also when called from the worker.
        /// </summary>
        private string EditText(DevExpress.XtraEditors.TextEdit edit)
        {
            // On the worker thread InvokeRequired is true, and Invoke blocks until the UI thread
            // has read the value. If EditValue is null, ToString throws a NullReferenceException
            // on either path.
            if (InvokeRequired)
            {
                return (string)Invoke(new Func<string>(() => edit.EditValue.ToString()));
            }
            return edit.EditValue.ToString();
        }


        /// <summary>
        /// Keys of the form child#-&gt;parent for pairs already written to dtrel. Each (table,
        /// referenced table) pair is added once, even when there are several foreign keys between
        /// the same two tables. MakeTableOrder clears it at the start of each run.
        /// </summary>
        private System.Collections.Generic.List<string>addedconstraints = new List<string>();
        
        /// <summary>
        /// Text collected by WriteToFile. LeggTilTabell, LeggTilPrimarNokkel and
        /// LeggTilFremmedNokkel reset it first, so each one returns only the lines it wrote itself.
        /// </summary>
        private string returntext = "";
        /// <summary>
        /// Upper-case names of the tables that FinnManglendeTabeller scripted. FinnManglendeNokler
        /// skips primary keys of these tables, because the table script already carries them. Names
        /// from the first direction are still here when the second direction runs.
        /// </summary>
        private System.Collections.Generic.List<string>missingtablelist = new List<string>();

        /// <summary>
        /// Lays out every control by absolute position. Labels and edits for the isye side are in
        /// the left column at x 10 and 200, and the fdv side is at x 410 and 600. The same label
        /// variable is reused for each label after it has been added to Controls.
        /// </summary>
        public GetDiffISYFDVISYEiendom()
        {
            DevExpress.XtraEditors.LabelControl labell = new DevExpress.XtraEditors.LabelControl();
            labell.Text = "ISY Eiendom brukernavn";
            labell.Location = new System.Drawing.Point(10, 10);
            labell.Width = 180;
            this.Controls.Add(labell);
            labell = null;
            
            isyebruker = new DevExpress.XtraEditors.TextEdit();
            isyebruker.Location = new System.Drawing.Point(200, 10);
            isyebruker.Width = 200;
            isyebruker.EditValue = "isyeprod";
            this.Controls.Add(isyebruker);

            labell = new DevExpress.XtraEditors.LabelControl();
            labell.Text = "ISY Eiendom passord";
            labell.Location = new System.Drawing.Point(10, 40);
            labell.Width = 180;
            this.Controls.Add(labell);
            labell = null;

            isyepwd = new DevExpress.XtraEditors.TextEdit();
            isyepwd.Location = new System.Drawing.Point(200, 40);
            isyepwd.Width = 200;
            isyepwd.EditValue = "<password>";
            this.Controls.Add(isyepwd);

            labell = new DevExpress.XtraEditors.LabelControl();
            labell.Text = "ISY Eiendom database";
            labell.Location = new System.Drawing.Point(10, 70);
            labell.Width = 180;
            this.Controls.Add(labell);
            labell = null;

            isyedb = new DevExpress.XtraEditors.TextEdit();
            isyedb.Location = new System.Drawing.Point(200, 70);
            isyedb.Width = 200;
            isyedb.EditValue = "isyeas";
            this.Controls.Add(isyedb);

            labell = new DevExpress.XtraEditors.LabelControl();
            labell.Text = "ISY FDV brukernavn";
            labell.Location = new System.Drawing.Point(410, 10);
            labell.Width = 180;
            this.Controls.Add(labell);
            labell = null;
            
            isyfdvbruker = new DevExpress.XtraEditors.TextEdit();
            isyfdvbruker.Location = new System.Drawing.Point(600, 10);
            isyfdvbruker.Width = 200;
            isyfdvbruker.EditValue = "isyeprod";
            this.Controls.Add(isyfdvbruker);

            labell = new DevExpress.XtraEditors.LabelControl();
            labell.Text = "ISY FDV passord";
            labell.Location = new System.Drawing.Point(410, 40);
            labell.Width = 180;
            this.Controls.Add(labell);
            labell = null;

            isyfdvpwd = new DevExpress.XtraEditors.TextEdit();
            isyfdvpwd.Location = new System.Drawing.Point(600, 40);
            isyfdvpwd.Width = 200;
            isyfdvpwd.EditValue = "<password>";
            this.Controls.Add(isyfdvpwd);

            labell = new DevExpress.XtraEditors.LabelControl();
            labell.Text = "ISY FDV database";
            labell.Location = new System.Drawing.Point(410, 70);
            labell.Width = 180;
            this.Controls.Add(labell);
            labell = null;

            isyfdvdb = new DevExpress.XtraEditors.TextEdit();
            isyfdvdb.Location = new System.Drawing.Point(600, 70);
            isyfdvdb.Width = 200;
            isyfdvdb.EditValue = "(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST=u-fdvdb.example)(PORT=1521))(CONNECT_DATA=(SERVER=DEDICATED)(SERVICE_NAME=isyfdvfellesutv)))";
            this.Controls.Add(isyfdvdb);

            // Three actions. OK runs CheckDB at once on the UI thread. The second button starts
            // the background comparison with a progress window. The third runs MakeTableOrder on
            // the UI thread with no progress window.
            DevExpress.XtraEditors.SimpleButton btn = new DevExpress.XtraEditors.SimpleButton();
            btn.Location = new System.Drawing.Point(200, 120);
            btn.Width = 200;
            btn.Text = "OK";
            btn.Click += new EventHandler(btn_compare_Click);
            this.Controls.Add(btn);

            DevExpress.XtraEditors.SimpleButton btnComparenew = new DevExpress.XtraEditors.SimpleButton();
            btnComparenew.Location = new System.Drawing.Point(200, 150);
            btnComparenew.Width = 300;
            btnComparenew.Text = "Sammenligne temptabeller fra fenrivio";
            btnComparenew.Click += new EventHandler(btn_comparenew_Click);
            this.Controls.Add(btnComparenew);

            DevExpress.XtraEditors.SimpleButton btnDoc = new DevExpress.XtraEditors.SimpleButton();
            btnDoc.Location = new System.Drawing.Point(200, 180);
            btnDoc.Width = 300;
            btnDoc.Text = "Lag tabelloversikt";
            btnDoc.Click += new EventHandler(btn_document_Click);
            this.Controls.Add(btnDoc);

            this.Size = new System.Drawing.Size(900, 380);
        }

        /// <summary>
        /// Lists tables in the fenrivio snapshot that have no constraint of type R, which Oracle
        /// uses for foreign keys. Such tables depend on nothing, so MakeTableOrder puts them first,
        /// sorted by name.
        /// </summary>
        private DataTable TabellerUtenFremmedRelasjon(DatabaseHandler conn)
        {
            string sqlcommand = "select table_name from fenrivio_tables_temp where not exists (select 1 from fenrivio_constraints_temp where fenrivio_tables_temp.table_name = fenrivio_constraints_temp.table_name and fenrivio_constraints_temp.constraint_type = 'R') order by 1";
            
            DataTable dt = HelpClasses.GetDataTable(conn, sqlcommand);
            dt.TableName = "TabellerUtenFremmedRelasjon";
            return dt;
        }

        /// <summary>
        /// One row per table that has foreign keys, with the count in the first column. Ordering by
        /// that count puts tables with fewer foreign keys first: a table with 1 key comes before
        /// one with 3, so simpler tables are tried first in AddTables.
        /// </summary>
        private DataTable TabellerMedFremmedRelasjon(DatabaseHandler conn)
        {
            string sqlcommand = "select count(*), table_name from fenrivio_constraints_temp where fenrivio_constraints_temp.constraint_type = 'R' group by table_name order by 1";
            DataTable dt = HelpClasses.GetDataTable(conn, sqlcommand);
            dt.TableName = "TabellerMedFremmedRelasjon";
            return dt;
        }

        /// <summary>
        /// Rebuilds dsresult with two tables: the load order and the foreign key pairs. It shows
        /// both in a grid and writes them to Tabellrekkefolge.xml. It reads the fenrivio_*_temp
        /// snapshot tables, so those must already exist from an earlier comparison run.
        /// </summary>
        private void MakeTableOrder(DatabaseHandler conn)
        {
            // Cleared so that pairs from an earlier run do not stop rows being written into the
            // new dtrel table created below.
            addedconstraints.Clear();
            dsresult = new DataSet();

            DataTable result = new DataTable("Tabellrekkefolge");
            result.Columns.Add("table_name", typeof(string));
            result.Columns.Add("sorting", typeof(int));
            result.Columns.Add("pkcount", typeof(int));
            result.Columns.Add("fkcount", typeof(int));

            dtrel = new DataTable("Fremmednokler");
            dtrel.Columns.Add("table_name", typeof(string));
            dtrel.Columns.Add("r_table_name", typeof(string));
            dtrel.Columns.Add("constraint_name", typeof(string));
            dtrel.Columns.Add("r_constraint_name", typeof(string));
            dtrel.Columns.Add("cons_columns", typeof(string));
            dtrel.Columns.Add("r_cons_columns", typeof(string));

            dsresult.Tables.Add(result);
            dsresult.Tables.Add(dtrel);

            DataTable dt_tablesutenfremmed = TabellerUtenFremmedRelasjon(conn);
            // Starts the load order with every table that has no foreign key, so that later passes
            // can accept tables whose parents are among them.
            TablesAdded = dt_tablesutenfremmed.AsEnumerable().Select(r => r.Field<string>("table_name")).ToList();

            System.Collections.Generic.List<string> tableadded = TabellerMedFremmedRelasjon(conn).AsEnumerable().Select(r => r.Field<string>("table_name")).ToList();
            // The first AddTables pass must leave fewer than this many tables unresolved for a
            // retry pass to run.
            prevtry = tableadded.Count;

            AddTables(conn, tableadded);

            int i_sorting = 1;

            // The sorting value is the 1-based position in TablesAdded. Each table costs two
            // further queries: pkcount counts its P constraints, and fkcount counts its R
            // constraints that name a referenced constraint.
            foreach (string s_table in TablesAdded)
            {
                DataRow dr = result.NewRow();
                dr["table_name"] = s_table;
                dr["sorting"] = i_sorting;
                dr["pkcount"] = HelpClasses.GetDBInt(conn, "select count(*) from fenrivio_constraints_temp where table_name = '" + SqlText(s_table) + "' and constraint_type = 'P'");
                dr["fkcount"] = HelpClasses.GetDBInt(conn, "select count(*) from fenrivio_constraints_temp where constraint_type = 'R' and r_constraint_name is not null and table_name = '" + SqlText(s_table) + "'");

                i_sorting++;
                result.Rows.Add(dr);
            }

            // The folder c:\temp must exist, or WriteXml throws. Without an XmlWriteMode argument,
            // only the data of both tables is written, not their schema.
            dsresult.WriteXml("c:\\temp\\Tabellrekkefolge.xml");

            // Runs on the UI thread, because MakeTableOrder is reached only from a button click,
            // so the modal grid form can be created here directly.
            ShowResultsTables();
        }

        /// <summary>
        /// Shows the two result tables of MakeTableOrder in one modal window. With Horizontal set
        /// to false, the split stacks its panels: the load order is on top and the foreign key
        /// pairs are below. The form is disposed after it closes.
        /// </summary>
        private void ShowResultsTables()
        {
            XtraForm frmShowResult = new XtraForm();
            frmShowResult.StartPosition = FormStartPosition.CenterParent;
            frmShowResult.Size = new System.Drawing.Size(1600, 1200);

            DevExpress.XtraEditors.SplitContainerControl splitmain = new DevExpress.XtraEditors.SplitContainerControl();
            splitmain.Horizontal = false;
            splitmain.SplitterPosition = 600;
            splitmain.Dock = DockStyle.Fill;
            DevExpress.XtraGrid.GridControl grresult = new DevExpress.XtraGrid.GridControl();
            grresult.DataSource = dsresult.Tables["Tabellrekkefolge"];
            grresult.Dock = DockStyle.Fill;
            splitmain.Panel1.Controls.Add(grresult);
            DevExpress.XtraGrid.GridControl grresultrel = new DevExpress.XtraGrid.GridControl();
            grresultrel.DataSource = dsresult.Tables["Fremmednokler"];
            grresultrel.Dock = DockStyle.Fill;
            splitmain.Panel2.Controls.Add(grresultrel);
            frmShowResult.Controls.Add(splitmain);
            frmShowResult.ShowDialog();
            frmShowResult.Dispose();
        }

        /// <summary>
        /// Joins the column names of one constraint in position order. Each row adds a comma and a
        /// space before the name, and the first two characters are then cut off. For columns A and
        /// B, ", A, B" becomes "A, B". A constraint with no rows gives an empty string.
        /// </summary>
        private string GetConsColumns(DatabaseHandler conn, string cons_name)
        {
            string sqlcommand = "select * from fenrivio_cons_columns_temp where constraint_name = '" + SqlText(cons_name) + "' order by position";

            DataTable dt = HelpClasses.GetDataTable(conn, sqlcommand);
            string s_return = "";
            foreach (DataRow dr in dt.Rows)
            {
                s_return = s_return + ", " + dr["column_name"].ToString();
            }
            if (s_return.Length > 2)
            {
                return s_return.Substring(2);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the parent tables of table_name. For each of its foreign keys, it looks up which
        /// table owns the referenced constraint. The list can hold a parent more than once, and it
        /// can hold table_name itself for a self-reference. As a side effect, it adds a dtrel row
        /// for each pair not seen before.
        /// </summary>
        private System.Collections.Generic.List<string> RelatedTables(DatabaseHandler conn, string table_name)
        {
            System.Collections.Generic.List<string> tablenames = new List<string>();

            string sqlcommand = "select r_constraint_name, constraint_name from fenrivio_constraints_temp where constraint_type = 'R' and r_constraint_name is not null and table_name = '" + SqlText(table_name) + "'";

            DataTable dt = HelpClasses.GetDataTable(conn, sqlcommand);
            foreach (DataRow dr in dt.Rows)
            {
                string s_constraint = HelpClasses.GetDBText(conn, "select table_name from fenrivio_constraints_temp where constraint_name = '" + SqlText(dr["r_constraint_name"].ToString()) + "'").ToString();
                // Only a parent name that was found is used. An empty result adds neither a parent
                // nor a dtrel row.
                if (s_constraint != null && s_constraint.Length > 0)
                {
                    tablenames.Add(s_constraint);
                    // The check is keyed by table pair, not by constraint. For a second foreign
                    // key from the same table to the same parent, the pair is still returned but
                    // no new dtrel row is written, so its column lists do not appear.
                    if (!addedconstraints.Contains(table_name + "#->" + s_constraint))
                    {
                        DataRow drnew = dtrel.NewRow();
                        drnew["table_name"] = table_name;
                        drnew["r_table_name"] = s_constraint;
                        drnew["constraint_name"] = dr["constraint_name"].ToString();
                        drnew["r_constraint_name"] = dr["r_constraint_name"].ToString();
                        drnew["cons_columns"] = GetConsColumns(conn, dr["constraint_name"].ToString());
                        drnew["r_cons_columns"] = GetConsColumns(conn, dr["r_constraint_name"].ToString());
                        dtrel.Rows.Add(drnew);
                        addedconstraints.Add(table_name + "#->" + s_constraint);
                    }
                }
            }

            return tablenames;
        }

        /// <summary>
        /// One resolution pass. A table is accepted when each parent is already in TablesAdded, is
        /// the table itself, references it back, or is FSUSER. Rejected tables are retried while
        /// the pass makes progress. For example, with dependents [C, B], C-&gt;B and B-&gt;A, and A
        /// already added, pass 1 accepts B and rejects C, and pass 2 accepts C.
        /// </summary>
        private void AddTables(DatabaseHandler conn, System.Collections.Generic.List<string> tablestobeadded)
        {
            // Går ut fra at alle over har referanse til tabeller som er lagt til
            StreamWriter tempfile = new StreamWriter("c:\\temp\\temptablestobeadded" + suffix.ToString() + ".txt");
            // Each pass gets its own log file: the first call writes temptablestobeadded0.txt, and
            // its retry writes temptablestobeadded1.txt.
            suffix++;
            System.Collections.Generic.List<string> FoutListe = new List<string>();
            foreach (string s_temp in tablestobeadded)
            {
                System.Collections.Generic.List<string> tablenames = RelatedTables(conn, s_temp);
                bool adddata = true;
                string tablestring = "";
                foreach (string s_table in tablenames)
                {
                    // Parents are prepended, so for parents P1 then P2 the log shows P2#P1#. After
                    // a break, the parents not yet visited are left out of the log line.
                    tablestring = s_table + "#" + tablestring; 
                    // A parent that references the current table back counts as resolved, which
                    // lets two-table cycles through. This calls RelatedTables on the parent, which
                    // costs extra queries and can also add the parent's own pairs to dtrel.
                    if (!TablesAdded.Contains(s_table) && (s_table != s_temp) && (!(RelatedTables(conn, s_table).Contains(s_temp))) && s_table != "FSUSER")
                    {
                        // finnes ikke blant tabellene som allerede er lagt til
                        adddata = false;
                        break;
                    }
                }
                // Log line format: table;parents. It is written for accepted and rejected tables
                // alike.
                tempfile.WriteLine(s_temp + ";" + tablestring);
                if (adddata)
                {
                    TablesAdded.Add(s_temp);
                }
                else
                {
                    FoutListe.Add(s_temp);
                }
            }

            tempfile.Close();
            // prevtry is 0 only when there were no tables with foreign keys at all. Then no retry
            // logic applies.
            if (prevtry > 0)
            {
                // When the pass made progress and tables are still left, the pass is repeated on
                // those tables only, with prevtry lowered to their count. When nothing is left,
                // the recursion ends.
                if (FoutListe.Count < prevtry)
                {
                    if (FoutListe.Count > 0)
                    {
                        prevtry = FoutListe.Count;
                        AddTables(conn, FoutListe);
                    }
                }
                else
                {
                    // No progress means the rest cannot be ordered by these rules, for example a
                    // cycle of three tables. They are appended as they stand, so every table still
                    // gets a sorting value.
                    foreach (string s_outs in FoutListe)
                    {
                        TablesAdded.Add(s_outs);
                    }
                }
            }
        }

        /// <summary>
        /// Reads only the fenrivio snapshot tables in the fdv database, so only the fdv login
        /// fields are used. It blocks the form until the result window is closed.
        /// </summary>
        private void btn_document_Click(object sender, EventArgs e)
        {
            DatabaseHandler conn = new CommonLibraries.DatabaseManager.DatabaseHandler(isyfdvbruker.EditValue.ToString(), isyfdvdb.EditValue.ToString(), isyfdvpwd.EditValue.ToString(), null, null);

            MakeTableOrder(conn);
        }

        /// <summary>
        /// A new worker is built on each click and its three handlers are attached before
        /// RunWorkerAsync. The progress window is shown first, so its label exists for the first
        /// report.
        /// </summary>
        private void btn_comparenew_Click(object sender, EventArgs e)
        {
             bgw_konv = new System.ComponentModel.BackgroundWorker();
            bgw_konv.WorkerSupportsCancellation = true;
            bgw_konv.WorkerReportsProgress = true;
            bgw_konv.DoWork += bgw_konv_DoWork;
            bgw_konv.RunWorkerCompleted += bgw_konv_RunWorkerCompleted;
            bgw_konv.ProgressChanged += bgw_konv_ProgressChanged;

            ShowProgressBar();
            bgw_konv.RunWorkerAsync();
        }
        
        /// <summary>
        /// ProgressPercentage carries a step code from 1 to 12 here, not a percentage.
        /// UpdateISYEStatus reports codes 1 to 8 and LagTabellScript reports 9 to 12, once for each
        /// direction. Any other code leaves the label empty.
        /// </summary>
        private void bgw_konv_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            string s_text = "";
            if (e.ProgressPercentage == 1)
            {
                s_text = "Lager temp-tabeller i ISY Eiendom database";
            }
            if (e.ProgressPercentage == 2)
            {
                s_text = "Lager temp-tabeller i ISY FDV database";
            }
            if (e.ProgressPercentage == 3)
            {
                s_text = "Overfører temp-tabeller fra ISY Eiendom til ISY FDV";
            }
            if (e.ProgressPercentage == 4)
            {
                s_text = "Lager hjelpetabell for kolonner som finnes i ISY Eiendom, men ikke i ISY FDV, sjekker bare tabeller som finnes i begge databaser";
            }
            if (e.ProgressPercentage == 5)
            {
                s_text = "Lager hjelpetabell som inneholder kolonner som har forskjellig datatype i ISY Eiendom og ISY FDV";
            }
            if (e.ProgressPercentage == 6)
            {
                s_text = "Lager hjelpetabeller for kolonner der not null egenskap er forskjellig i ISY Eiendom og ISY FDV";
            }
            if (e.ProgressPercentage == 7)
            {
                s_text = "Lager hjelpetabeller for kolonner der datalengde er forskjellig i ISY Eiendom og ISY FDV";
            }
            if (e.ProgressPercentage == 8)
            {
                s_text = "Lager hjelpetabeller for kolonner der datatype er number og presisjon eller skala er forskjellig i ISY Eiendom og ISY FDV";
            }
            if (e.ProgressPercentage == 9)
            {
                s_text = "Lager skript for manglende tabeller";
            }
            if (e.ProgressPercentage == 10)
            {
                s_text = "Lager skript for manglende tabellkolonner";
            }
            if (e.ProgressPercentage == 11)
            {
                s_text = "Lager skript for endrede datakolonner";
            }
            if (e.ProgressPercentage == 12)
            {
                s_text = "Lager skript for manglende constraints";
            }
            UpdateProgress(s_text);
        }

        /// <summary>
        /// Runs on the UI thread after DoWork ends. e.Error is set only by an exception that
        /// escaped MakeScripts. The Finn* and Legg* methods catch their own exceptions and show
        /// them. The progress window is hidden in every case.
        /// </summary>
        private void bgw_konv_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
            }
            HideProgressBar();
        }

        /// <summary>
        /// Runs on a thread-pool thread. MakeScripts therefore reads the edits through EditText and
        /// shows its results through Invoke.
        /// </summary>
        private void bgw_konv_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            e.Result = MakeScripts();
        }

        /// <summary>
        /// Order matters. The snapshot and difference tables must exist before either direction of
        /// LagTabellScript reads them. The direction false scripts objects found only in the isye
        /// snapshot, into files without an ending. The direction true scripts objects found only in
        /// the fenrivio snapshot, into files ending in _isye.
        /// </summary>
        private string MakeScripts()
        {
            DatabaseHandler connfdv = new CommonLibraries.DatabaseManager.DatabaseHandler(EditText(isyfdvbruker), EditText(isyfdvdb), EditText(isyfdvpwd), null, null);

            UpdateISYEStatus();
            
            // A fresh DataSet for this run. Each Finn* method adds its table or tables to it by
            // name.
            dsresult = new DataSet();

            LagTabellScript(connfdv, false);
            LagTabellScript(connfdv, true);

            dsresult.WriteXml("c:\\temp\\ManglendeObjekter.xml");

            // Invoke blocks the worker until the modal result window is closed. So
            // RunWorkerCompleted, and with it the closing of the progress window, only happens
            // after the user closes the results.
            this.Invoke(new MethodInvoker(ShowResults));

            return "OK";
        }

        /// <summary>
        /// Writes one script line and also appends it with CRLF to returntext. This lets each Legg*
        /// method both fill a .sql file and return the same text for its result row.
        /// </summary>
        private void WriteToFile(StreamWriter tempfile, string texttowrite)
        {
            returntext = returntext + texttowrite + "\r\n";
            tempfile.WriteLine(texttowrite);
        }

        /// <summary>
        /// Writes an ALTER TABLE ... FOREIGN KEY ... REFERENCES statement to confile for one
        /// constraint. The columns come from the key's own constraint and then from the referenced
        /// constraint, both in position order, from the snapshot of the side that has the key
        /// (snapshot is isye or fenrivio, as tocompare in the caller). Any other constraint type
        /// produces no text.
        /// </summary>
        private string LeggTilFremmedNokkel(DatabaseHandler conn, string s_table, string s_constraint, string snapshot)
        {
            // GetDataSet returns "OK" on success. Any other text is raised as a DatabaseException
            // and ends up in the message box below.
            string contextstr = "OK";
            try
            {
                returntext = "";
                DataSet ds = new DataSet();
                
                // The DataSet table name isye_constraints_temp is only a local label. It is used
                // whichever snapshot prefix the query reads.
                contextstr = conn.GetDataSet(ds, "isye_constraints_temp", "select table_name, constraint_name, constraint_type, r_constraint_name from " + snapshot + "_constraints_temp where constraint_name = '" + SqlText(s_constraint) + "' and table_name = '" + SqlText(s_table) + "' order by 1, 2");
                if (contextstr != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(contextstr);
                }

                if (ds.Tables["isye_constraints_temp"].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables["isye_constraints_temp"].Rows)
                    {
                        // Only R rows produce text. For a P, U or C constraint, the loop writes
                        // nothing and the method returns an empty string.
                        if (dr["constraint_type"].ToString() == "R")
                        {
                            WriteToFile(confile, "PROMPT Creating Foreign Key on '" + s_table + "'");
                            WriteToFile(confile, "ALTER TABLE " + s_table);
                            WriteToFile(confile, "ADD (CONSTRAINT " + dr["constraint_name"].ToString() + " FOREIGN KEY");
                            WriteToFile(confile, "(");

                            // Columns of the foreign key itself. The SYS% filter matches the
                            // filter in FinnManglendeNokler, so the constraints that reach this
                            // point are not affected by it.
                            contextstr = conn.GetDataSet(ds, "isye_cons_columns_temp", "select column_name, table_name from " + snapshot + "_cons_columns_temp where constraint_name = '" + SqlText(dr["constraint_name"].ToString()) + "' and constraint_name not like 'SYS%' order by position");
                            if (contextstr != "OK")
                            {
                                throw new CommonLibraries.DatabaseManager.DatabaseException(contextstr);
                            }

                            bool first = true;
                            if (ds.Tables["isye_cons_columns_temp"] != null)
                            {
                                if (ds.Tables["isye_cons_columns_temp"].Rows.Count > 0)
                                {
                                    foreach (DataRow dr_columns in ds.Tables["isye_cons_columns_temp"].Rows)
                                    {
                                        string rowtext = "";
                                        if (first)
                                        {
                                            first = false;
                                        }
                                        else
                                        {
                                            rowtext = ",";
                                        }
                                        rowtext = rowtext + dr_columns["column_name"].ToString().ToUpper();
                                        WriteToFile(confile, rowtext);
                                    }
                                }
                            }
                            WriteToFile(confile, ")");
                            // The rows are cleared because the same DataSet table name is filled
                            // again just below for the referenced key. The next fill starts from
                            // no rows.
                            ds.Tables["isye_cons_columns_temp"].Rows.Clear();
                            // Columns of the referenced constraint, which is usually the parent's
                            // primary key. There is no SYS% filter here, so a system-named parent
                            // key still lists its columns.
                            contextstr = conn.GetDataSet(ds, "isye_cons_columns_temp", "select column_name, table_name from " + snapshot + "_cons_columns_temp where constraint_name = '" + SqlText(dr["r_constraint_name"].ToString()) + "' order by position");
                            if (contextstr != "OK")
                            {
                                throw new CommonLibraries.DatabaseManager.DatabaseException(contextstr);
                            }

                            first = true;
                            if (ds.Tables["isye_cons_columns_temp"] != null)
                            {
                                if (ds.Tables["isye_cons_columns_temp"].Rows.Count > 0)
                                {
                                    foreach (DataRow dr_columns in ds.Tables["isye_cons_columns_temp"].Rows)
                                    {
                                        string rowtext = "";
                                        if (first)
                                        {
                                            first = false;
                                            // The REFERENCES line takes the parent table from the
                                            // first column row. If the referenced constraint has
                                            // no rows, no REFERENCES line is written.
                                            WriteToFile(confile, "REFERENCES " + dr_columns["table_name"].ToString());
                                            WriteToFile(confile, "(");
                                        }
                                        else
                                        {
                                            rowtext = ",";
                                        }
                                        rowtext = rowtext + dr_columns["column_name"].ToString().ToUpper();
                                        WriteToFile(confile, rowtext);
                                    }
                                }
                            }
                            // The first parenthesis closes the column list and the second closes
                            // ADD (CONSTRAINT. The slash makes SQL*Plus run the statement. A whole
                            // block reads ALTER TABLE T, ADD (CONSTRAINT FK FOREIGN KEY, (, C, ),
                            // REFERENCES P, (, ID, ), ), /, each on its own line.
                            WriteToFile(confile, ")");
                            WriteToFile(confile, ")");
                            WriteToFile(confile, "/");
                            WriteToFile(confile, "");
                            ds.Tables["isye_cons_columns_temp"].Rows.Clear();
                        }
                    }
                }
                ds.Tables["isye_constraints_temp"].Rows.Clear();
            }
            catch (DatabaseException e)
            {
                // The message box appears on the calling thread, here the worker thread. The
                // method then returns the text collected before the failure.
                MessageBox.Show(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            return returntext;
        }

        /// <summary>
        /// Writes primary key DDL for s_table from the constraint snapshot of the side that has the
        /// key (snapshot is isye or fenrivio, as tocompare in the caller). Constraints named
        /// SYS% are left out. With constraint set to null, all primary keys of the table go to
        /// tabfile. With a name, only that key goes to confile. Returns only the text written
        /// during this call, because returntext is reset at the start.
        /// </summary>
        private string LeggTilPrimarNokkel(DatabaseHandler conn, string s_table, string constraint, string snapshot)
        {
            string contextstr = "OK";
            try
            {
                returntext = "";
                // Without a constraint name, the text goes into the table script beside the CREATE
                // TABLE. With a name, it goes into the constraint script.
                StreamWriter tempfile = tabfile;
                DataSet ds = new DataSet();

                string sqlcommand = "select table_name, constraint_name, constraint_type, r_constraint_name from " + snapshot + "_constraints_temp where table_name = '" + SqlText(s_table) + "' and constraint_type = 'P' and constraint_name not like 'SYS%' order by 1, 2";

                if (constraint != null)
                {
                    sqlcommand = "select table_name, constraint_name, constraint_type, r_constraint_name from " + snapshot + "_constraints_temp where table_name = '" + SqlText(s_table) + "' and constraint_name = '" + SqlText(constraint) + "' and constraint_type = 'P' and constraint_name not like 'SYS%' order by 1, 2";
                    tempfile = confile;
                }

                contextstr = conn.GetDataSet(ds, "isye_constraints_temp", sqlcommand);
                if (contextstr != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(contextstr);
                }

                if (ds.Tables["isye_constraints_temp"].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables["isye_constraints_temp"].Rows)
                    {
                        // The SQL already limits rows to type P. This check adds nothing for this
                        // query, but it keeps the write block tied to primary keys only.
                        if (dr["constraint_type"].ToString() == "P")
                        {
                            WriteToFile(tempfile, "PROMPT Creating Primary Key on '" + s_table + "'");
                            WriteToFile(tempfile, "ALTER TABLE " + s_table);
                            WriteToFile(tempfile, "ADD (CONSTRAINT " + dr["constraint_name"].ToString() + " PRIMARY KEY");
                            WriteToFile(tempfile, "(");

                            contextstr = conn.GetDataSet(ds, "isye_cons_columns_temp", "select column_name from " + snapshot + "_cons_columns_temp where constraint_name = '" + SqlText(dr["constraint_name"].ToString()) + "' and constraint_name not like 'SYS%' order by position");
                            if (contextstr != "OK")
                            {
                                throw new CommonLibraries.DatabaseManager.DatabaseException(contextstr);
                            }

                            bool first = true;

                            if (ds.Tables["isye_cons_columns_temp"] != null)
                            {
                                if (ds.Tables["isye_cons_columns_temp"].Rows.Count > 0)
                                {
                                    foreach (DataRow dr_columns in ds.Tables["isye_cons_columns_temp"].Rows)
                                    {
                                        string rowtext = "";
                                        if (first)
                                        {
                                            first = false;
                                        }
                                        else
                                        {
                                            rowtext = ",";
                                        }
                                        rowtext = rowtext + dr_columns["column_name"].ToString().ToUpper();
                                        WriteToFile(tempfile, rowtext);
                                    }
                                }
                            }
                            WriteToFile(tempfile, ")");
                            // The extra parenthesis after the tablespace closes ADD (CONSTRAINT.
                            // The index of the key is placed in a fixed tablespace named in the
                            // code, not one read from the snapshot.
                            WriteToFile(tempfile, "USING INDEX  TABLESPACE JT_DATA_IND)");
                            WriteToFile(tempfile, "/");
                            WriteToFile(tempfile, "");
                            ds.Tables["isye_cons_columns_temp"].Rows.Clear();
                        }
                    }
                }
                ds.Tables["isye_constraints_temp"].Rows.Clear();
            }
            catch (DatabaseException e)
            {
                MessageBox.Show(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            return returntext;
        }

        /// <summary>
        /// Writes a drop and a create of a public synonym for the table. The synonym points to a
        /// fixed owner written in the code, the same one the fenrivio snapshot reads. These lines
        /// go straight to tabfile without WriteToFile, so they are not in returntext or in the grid
        /// rows.
        /// </summary>
        private void LeggTilSynonym(DatabaseHandler conn, string s_table)
        {
            try
            {
                tabfile.WriteLine("DROP PUBLIC SYNONYM " + s_table + ";");
                // These lines end with a semicolon, unlike the slash used by the CREATE TABLE and
                // key blocks written before them into the same file.
                tabfile.WriteLine("CREATE PUBLIC SYNONYM " + s_table + " FOR DRAVORIA." + s_table + ";");
                tabfile.WriteLine("");
            }
            catch (DatabaseException e)
            {
                MessageBox.Show(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Builds CREATE TABLE from the columns snapshot of the side that has the table (snapshot is
        /// isye or fenrivio, as tocompare in the caller). Columns come in the order of the generated
        /// key, which is table name, column name and then type, not in column_id order. VARCHAR2
        /// gets its length. NUMBER gets precision, and scale when it is not 0. Defaults and NOT
        /// NULL are appended.
        /// </summary>
        private string LeggTilTabell(DatabaseHandler conn, string s_table, string snapshot)
        {
            string contextstr = "OK";
            try
            {
                returntext = "";
                DataSet ds = new DataSet();
                WriteToFile(tabfile, "PROMPT Creating Table '" + s_table + "'");
                WriteToFile(tabfile, "CREATE TABLE " + s_table);
                WriteToFile(tabfile, "(");

                // The snapshot's data_default is the text form filled in UpdateISYEStatus, so a
                // default longer than 4000 characters appears cut short here.
                contextstr = conn.GetDataSet(ds, "dba_tab_columns", "select table_name || column_name || data_type || to_char(data_length) || to_char(nvl(data_precision,0)) || to_char(nvl(data_scale,0)) as nokkel, table_name, column_name, data_type, data_length, data_precision, data_scale, nullable, data_default from " + snapshot + "_columns_temp where table_name = '" + SqlText(s_table) + "' order by 1, 2");
                if (contextstr != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(contextstr);
                }

                bool first = true;
                string returnstr = "";

                if (ds.Tables["dba_tab_columns"] != null)
                {
                    if (ds.Tables["dba_tab_columns"].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables["dba_tab_columns"].Rows)
                        {
                            string rowtext = "";
                            if (first)
                            {
                                first = false;
                                // returnstr collects the lower-case column names, but it is not
                                // part of the returned text.
                                returnstr = dr["column_name"].ToString().ToLower();
                            }
                            else
                            {
                                rowtext = ",";
                                returnstr = returnstr + "\r\n, " + dr["column_name"].ToString().ToLower();
                            }
                            rowtext = rowtext + dr["column_name"].ToString().ToUpper();
                            rowtext = rowtext + " " + dr["data_type"];
                            // Only VARCHAR2 gets a length. Other types, such as DATE, are written
                            // by name alone. A NUMBER without precision is written as plain
                            // NUMBER.
                            if (dr["data_type"].ToString() == "VARCHAR2")
                            {
                                rowtext = rowtext + "(" + dr["data_length"] + ")";
                            }
                            else
                                if (dr["data_type"].ToString() == "NUMBER" && dr["data_precision"].ToString().Length > 0)
                                {
                                    // An empty scale or a scale of 0 gives one number: precision 5
                                    // and scale 0 give NUMBER(5), while precision 12 and scale 2
                                    // give NUMBER(12,2).
                                    if (dr["data_scale"].ToString().Length > 0 && dr["data_scale"].ToString() != "0")
                                    {
                                        rowtext = rowtext + "(" + dr["data_precision"] + "," + dr["data_scale"].ToString() + ")";
                                    }
                                    else
                                    {
                                        rowtext = rowtext + "(" + dr["data_precision"].ToString() + ")";
                                    }
                                }
                            // A default that is only whitespace counts as none, so no DEFAULT
                            // clause is written for it.
                            if (dr["data_default"].ToString().Trim().Length > 0)
                            {
                                if (dr["data_type"].ToString() == "VARCHAR2")
                                {
                                    // VARCHAR2 defaults are written as they stand. The stored
                                    // default text already holds any quotes it needs.
                                    rowtext = rowtext + " DEFAULT " + dr["data_default"].ToString().Trim();
                                }
                                else
                                {
                                    // The trailing space here, plus the leading space of NOT NULL,
                                    // gives two spaces. For example, a NUMBER(12,2) column with
                                    // default 0 and nullable N becomes BELOP NUMBER(12,2) DEFAULT
                                    // 0  NOT NULL.
                                    rowtext = rowtext + " DEFAULT " + dr["data_default"].ToString().Trim() + " ";
                                }
                            }
                            if (dr["nullable"].ToString() == "N")
                            {
                                rowtext = rowtext + " NOT NULL";
                            }
                            WriteToFile(tabfile, rowtext);
                        }
                    }
                }
                WriteToFile(tabfile, ")");
                // The table goes into a fixed tablespace. After the closing parenthesis and the
                // slash, a blank line separates it from the primary key block that
                // FinnManglendeTabeller writes next.
                WriteToFile(tabfile, "TABLESPACE JT_DATA");
                WriteToFile(tabfile, "/");
                WriteToFile(tabfile, "");
                ds.Tables["dba_tab_columns"].Rows.Clear();
            }
            catch (DatabaseException e)
            {
                MessageBox.Show(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            return returntext;
        }
        
        /// <summary>
        /// With fromisyfdv false, tables in the isye snapshot that are absent from the fenrivio
        /// snapshot are scripted from the isye definitions. With true, the two roles swap and every
        /// name gets the _isye ending.
        /// </summary>
        private void FinnManglendeTabeller(DatabaseHandler conn, bool fromisyfdv)
        {
            string context = "OK";
            try
            {
                string ending = "";
                string tocompare = "isye";
                string exist = "fenrivio";
                if (fromisyfdv)
                {
                    tocompare = "fenrivio";
                    exist = "isye";
                    ending = "_isye";
                }
                // A separate table name for each direction lets both coexist in dsresult and in
                // the written XML.
                DataTable dt = new DataTable("ManglendeTabeller" + ending);
                dt.Columns.Add("table_name", typeof(string));
                dt.Columns.Add("script_command_table", typeof(string));
                dt.Columns.Add("script_command_pk", typeof(string));

                dsresult.Tables.Add(dt);
                
                DataSet ds = new DataSet();
                // Names beginning BIN$, which are Oracle recycle-bin objects, and names beginning
                // MDRT_ are left out. Missing means no row with the same name on the other side,
                // whatever the columns.
                string sqlcommand = "select table_name from " + tocompare + "_tables_temp where (table_name not like 'BIN$%' and table_name not like 'MDRT_%') and not exists (select 1 from " + exist + "_tables_temp where " + exist + "_tables_temp.table_name = " + tocompare + "_tables_temp.table_name)";
                
                // A result table in the fdv database for this direction. The delete empties it
                // when it is left over from an earlier run.
                HelpClasses.RunSQLCommand(conn, "create table manglendetabeller" + ending + " (table_name varchar2(255), script_command_table varchar2(4000), script_command_pk varchar2(4000))");
                HelpClasses.RunSQLCommand(conn, "delete from manglendetabeller" + ending);

                context = conn.GetDataSet(ds, "dba_tables", sqlcommand);
                if (context != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(context);
                }

                if (ds.Tables["dba_tables"] != null)
                {
                    if (ds.Tables["dba_tables"].Rows.Count > 0)
                    {
                        // The script file is only created when at least one table is missing. When
                        // none is, no file is written, and tabfile still points at an earlier
                        // writer.
                        tabfile = new StreamWriter("c:\\temp\\missing_tabeller" + ending + ".sql");
                        foreach (DataRow dr in ds.Tables["dba_tables"].Rows)
                        {
                            // Upper-cased so that the name matches the entries that
                            // FinnManglendeNokler checks in missingtablelist.
                            string tocheck = dr["table_name"].ToString().ToUpper();
                            missingtablelist.Add(tocheck);
                            // Each missing table gets three blocks in this order: CREATE TABLE,
                            // then its primary keys, then its synonym lines. Only the first two
                            // are returned as text for the grid row.
                            string script_losning = LeggTilTabell(conn, tocheck, tocompare);
                            string script_pknokkel = LeggTilPrimarNokkel(conn, tocheck, null, tocompare);
                            LeggTilSynonym(conn, tocheck);
                            DataRow newdr = dt.NewRow();
                            newdr["table_name"] = tocheck;
                            newdr["script_command_table"] = script_losning;
                            newdr["script_command_pk"] = script_pknokkel;
                            dt.Rows.Add(newdr);
                        }

                        // The DataTable name is the same as the name of the database table created
                        // above, apart from case.
                        HelpClasses.InsertIntoTable(dsresult, "ManglendeTabeller" + ending);
                    }
                }
            }
            catch (DatabaseException e)
            {
                MessageBox.Show(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            finally
            {
                // Closing a StreamWriter a second time has no effect, so the finally block works
                // even when tabfile still holds a writer that an earlier method already closed.
                if (tabfile != null)
                {
                    tabfile.Close();
                }
            }
        }

        /// <summary>
        /// Lists constraints that exist by name and table in one snapshot and not in the other, and
        /// scripts the ones it can. Types other than P are passed to LeggTilFremmedNokkel, which
        /// writes only for R. So U and C constraints get a row with an empty script.
        /// </summary>
        private void FinnManglendeNokler(DatabaseHandler conn, bool fromisyfdv)
        {
            string context = "OK";
            try
            {
                string ending = "";
                string tocompare = "isye";
                string exist = "fenrivio";
                if (fromisyfdv)
                {
                    tocompare = "fenrivio";
                    exist = "isye";
                    ending = "_isye";
                }
                DataTable dt = new DataTable("ManglendeNokler" + ending);
                dt.Columns.Add("table_name", typeof(string));
                dt.Columns.Add("constraint_name", typeof(string));
                dt.Columns.Add("script_command", typeof(string));
                dt.Columns.Add("constraint_type", typeof(string));

                dsresult.Tables.Add(dt);
                HelpClasses.RunSQLCommand(conn, "create table manglendenokler" + ending + " (table_name varchar2(255), constraint_name varchar2(4000), script_command varchar2(4000), constraint_type varchar2(255))");
                HelpClasses.RunSQLCommand(conn, "delete from manglendenokler" + ending
                                    );
                DataSet ds = new DataSet();
                // Matching is by name and table together. A constraint that was renamed shows up
                // as missing on both sides. SYS%-named constraints, which include the system-named
                // NOT NULL checks, are never compared.
                string sqlcommand = "select constraint_name, table_name, constraint_type from " + tocompare + "_constraints_temp where constraint_name not like 'SYS%' and (table_name not like 'BIN$%' and table_name not like 'MDRT_%') and not exists (select 1 from " + exist + "_constraints_temp where " + exist + "_constraints_temp.constraint_name = " + tocompare + "_constraints_temp.constraint_name and " + exist + "_constraints_temp.table_name = " + tocompare + "_constraints_temp.table_name)";

                context = conn.GetDataSet(ds, "isye_constraints_temp", sqlcommand);
                if (context != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(context);
                }

                if (ds.Tables["isye_constraints_temp"] != null)
                {
                    if (ds.Tables["isye_constraints_temp"].Rows.Count > 0)
                    {
                        // Like the table script, this file is only created when at least one
                        // constraint is missing.
                        confile = new StreamWriter("c:\\temp\\missing_constraints" + ending + ".sql");
                        foreach (DataRow dr in ds.Tables["isye_constraints_temp"].Rows)
                        {
                            string tocheck = dr["table_name"].ToString().ToUpper();
                            string script_losning = "";
                            if (dr["constraint_type"].ToString() == "P")
                            {
                                // For a table scripted by FinnManglendeTabeller, the key is
                                // already in missing_tabeller*.sql. The row is still added, but
                                // with an empty script.
                                if (!missingtablelist.Contains(tocheck))
                                {
                                    script_losning = LeggTilPrimarNokkel(conn, tocheck, dr["constraint_name"].ToString(), tocompare);
                                }
                            }
                            else
                            {
                                script_losning = LeggTilFremmedNokkel(conn, tocheck, dr["constraint_name"].ToString(), tocompare);
                            }
                            DataRow newdr = dt.NewRow();
                            // The grid keeps the table name as stored in the snapshot. Only the
                            // lookups use the upper-case form.
                            newdr["table_name"] = dr["table_name"].ToString();
                            newdr["constraint_name"] = dr["constraint_name"].ToString();
                            newdr["script_command"] = script_losning;
                            newdr["constraint_type"] = dr["constraint_type"].ToString();

                            dt.Rows.Add(newdr);
                        }

                        HelpClasses.InsertIntoTable(dsresult, "ManglendeNokler" + ending);
                    }
                }
            }
            catch (DatabaseException e)
            {
                MessageBox.Show(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            finally
            {
                if (confile != null)
                {
                    confile.Close();
                }
            }
        }

        /// <summary>
        /// Type text for the ALTER TABLE statements, with a leading space. VARCHAR2 gives "
        /// varchar2(50)". NUMBER gives " number(10, 2)", " number(5)" when the scale is 0 or empty,
        /// or " number" when there is no precision. Any other type is returned in upper case, for
        /// example " DATE".
        /// </summary>
        private string GetTypeDef(DataRow dr)
        {
            if (dr["data_type"].ToString().ToUpper() == "VARCHAR2")
            {
                return " varchar2(" + dr["data_length"].ToString() + ")";
            }
            if (dr["data_type"].ToString().ToUpper() == "NUMBER")
            {
                if (dr["data_precision"].ToString().Length > 0)
                {
                    if (dr["data_scale"].ToString().Length > 0 && dr["data_scale"].ToString() != "0")
                    {
                        return " number(" + dr["data_precision"].ToString() + ", " + dr["data_scale"].ToString() + ")";
                    }
                    else
                    {
                        return " number(" + dr["data_precision"].ToString() + ")";
                    }
                }
                else
                {
                    return " number";
                }
            }
            return " " + dr["data_type"].ToString().ToUpper();
        }

        /// <summary>
        /// " not null" for nullable N. Otherwise it gives " null" when returnnull is true, or
        /// nothing. MODIFY statements need the explicit " null" to lift a NOT NULL. ADD statements
        /// can leave it out, because a new column is nullable when nothing is said.
        /// </summary>
        private string GetNull(DataRow dr, bool returnnull)
        {
            if (dr["nullable"].ToString().ToUpper() == "N")
            {
                return " not null";
            }
            if (returnnull)
            {
                return " null";
            }
            return "";
        }

        /// <summary>
        /// Scripts ADD COLUMN statements for columns that exist in a table present on both sides
        /// but are absent on one side. The exist_missing_columns table from UpdateISYEStatus
        /// supplies which columns, and the tocompare column snapshot supplies their definitions.
        /// Tables that exist on one side only are left to FinnManglendeTabeller.
        /// </summary>
        private void FinnManglendeKolonner(DatabaseHandler conn, bool fromisyfdv)
        {
            string context = "OK";
            try
            {
                string ending = "";
                string tocompare = "isye";
                string exist = "fenrivio";
                if (fromisyfdv)
                {
                    tocompare = "fenrivio";
                    exist = "isye";
                    ending = "_isye";
                }
                DataTable dt = new DataTable("ManglendeKolonner" + ending);
                dt.Columns.Add("table_name", typeof(string));
                dt.Columns.Add("column_name", typeof(string));
                dt.Columns.Add("script_command", typeof(string));

                dsresult.Tables.Add(dt);

                DataSet ds = new DataSet();
                // For direction false, this joins fenrivio_missing_columns, which holds isye
                // columns absent from fenrivio, with isye_columns_temp to get the isye definition
                // of each column.
                string sqlcommand = "select " + tocompare + "_columns_temp.* from " + exist + "_missing_columns inner join " + tocompare + "_columns_temp on " + exist + "_missing_columns.table_name = " + tocompare + "_columns_temp.table_name and " + exist + "_missing_columns.column_name = " + tocompare + "_columns_temp.column_name";
                HelpClasses.RunSQLCommand(conn, "create table manglendekolonner" + ending + " (table_name varchar2(255), column_name varchar2(255), script_command varchar2(4000))");
                HelpClasses.RunSQLCommand(conn, "delete from manglendekolonner" + ending
                                                );
                context = conn.GetDataSet(ds, "fenrivio_missing_columns", sqlcommand);
                if (context != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(context);
                }

                if (ds.Tables["fenrivio_missing_columns"] != null)
                {
                    if (ds.Tables["fenrivio_missing_columns"].Rows.Count > 0)
                    {
                        tabfile = new StreamWriter("c:\\temp\\missing_columns" + ending + ".sql");
                        foreach (DataRow dr in ds.Tables["fenrivio_missing_columns"].Rows)
                        {
                            // For example: alter table T add C varchar2(50) not null; The column
                            // default is not part of the statement.
                            string meldingtxt = "alter table " + dr["table_name"].ToString() + " add " + dr["column_name"] + GetTypeDef(dr) + GetNull(dr, false) + ";";
                            tabfile.WriteLine(meldingtxt);
                            DataRow newdr = dt.NewRow();
                            newdr["table_name"] = dr["table_name"].ToString();
                            newdr["column_name"] = dr["column_name"].ToString();
                            newdr["script_command"] = meldingtxt;

                            dt.Rows.Add(newdr);
                        }
                        HelpClasses.InsertIntoTable(dsresult, "ManglendeKolonner" + ending);
                    }
                }
            }
            catch (DatabaseException e)
            {
                MessageBox.Show(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            finally
            {
                if (tabfile != null)
                {
                    tabfile.Close();
                }
            }
        }

        /// <summary>
        /// Creates the shared EndredeKolonner table for this direction and lets four methods fill
        /// it in turn. Each of them finds the table in dsresult by name, so it must be added here
        /// first. Each also opens and closes its own script file through tabfile.
        /// </summary>
        private void FinnEndredeKolonner(DatabaseHandler conn, bool fromisyfdv)
        {
            try
            {
                string ending = "";
                if (fromisyfdv)
                {
                    ending = "_isye";
                }
                DataTable dt = new DataTable("EndredeKolonner" + ending);
                dt.Columns.Add("table_name", typeof(string));
                dt.Columns.Add("column_name", typeof(string));
                dt.Columns.Add("script_command", typeof(string));
                dt.Columns.Add("type_of_change", typeof(string));
                dt.Columns.Add("isye_value", typeof(string));
                dt.Columns.Add("fenrivio_value", typeof(string));

                dsresult.Tables.Add(dt);

                HelpClasses.RunSQLCommand(conn, "create table endredekolonner" + ending + " (table_name varchar2(255), column_name varchar2(255), script_command varchar2(4000), type_of_change varchar2(255), isye_value varchar2(255), fenrivio_value varchar2(255))");
                HelpClasses.RunSQLCommand(conn, "delete from endredekolonner" + ending
                                                );
                FinnEndredeDatatyper(conn, fromisyfdv);
                FinnEndredeDatalengder(conn, fromisyfdv);
                FinnEndredeNull(conn, fromisyfdv);
                FinnEndredeNummer(conn, fromisyfdv);

                // Called once, after all four kinds of change have been added to the table.
                HelpClasses.InsertIntoTable(dsresult, "EndredeKolonner" + ending);
            }
            catch (DatabaseException e)
            {
                MessageBox.Show(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            finally
            {
                if (tabfile != null)
                {
                    tabfile.Close();
                }
            }
        }
        /// <summary>
        /// Columns whose data type differs between the sides. The tocompare column row supplies the
        /// type to switch to. For example, with direction false, a column that is VARCHAR2(20) in
        /// isye and DATE in fenrivio gives alter table T modify C  varchar2(20);
        /// </summary>
        private void FinnEndredeDatatyper(DatabaseHandler conn, bool fromisyfdv)
        {
            string context = "OK";
            try
            {
                string ending = "";
                string tocompare = "isye";
                string exist = "fenrivio";
                if (fromisyfdv)
                {
                    tocompare = "fenrivio";
                    exist = "isye";
                    ending = "_isye";
                }
                DataTable dt = dsresult.Tables["EndredeKolonner" + ending];

                DataSet ds = new DataSet();
                // The changed table holds both isye_data_type and fenrivio_data_type, so both
                // value columns can be read below whichever side is exist.
                string sqlcommand = "select " + tocompare + "_columns_temp.*, " + exist + "_changed_data_types." + exist + "_data_type, " + exist + "_changed_data_types." + tocompare + "_data_type from " + exist + "_changed_data_types inner join " + tocompare + "_columns_temp on " + exist + "_changed_data_types.table_name = " + tocompare + "_columns_temp.table_name and " + exist + "_changed_data_types.column_name = " + tocompare + "_columns_temp.column_name";
                context = conn.GetDataSet(ds, "fenrivio_changed_data_types", sqlcommand);
                if (context != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(context);
                }

                if (ds.Tables["fenrivio_changed_data_types"] != null)
                {
                    if (ds.Tables["fenrivio_changed_data_types"].Rows.Count > 0)
                    {
                        tabfile = new StreamWriter("c:\\temp\\changeddatatypes_columns" + ending + ".sql");
                        foreach (DataRow dr in ds.Tables["fenrivio_changed_data_types"].Rows)
                        {
                            string meldingtxt = "alter table " + dr["table_name"].ToString() + " modify " + dr["column_name"] + " " + GetTypeDef(dr) + ";";
                            tabfile.WriteLine(meldingtxt);
                            DataRow newdr = dt.NewRow();
                            newdr["table_name"] = dr["table_name"].ToString();
                            newdr["column_name"] = dr["column_name"].ToString();
                            newdr["script_command"] = meldingtxt;
                            newdr["type_of_change"] = "Endret datatype";
                            newdr["isye_value"] = dr["isye_data_type"].ToString();
                            newdr["fenrivio_value"] = dr["fenrivio_data_type"].ToString();
                            dt.Rows.Add(newdr);
                        }
                    }
                }
            }
            catch (DatabaseException e)
            {
                MessageBox.Show(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            finally
            {
                if (tabfile != null)
                {
                    tabfile.Close();
                }
            }
        }

        /// <summary>
        /// Lists columns of the same type whose length differs. Every difference gets a grid row,
        /// but a statement is written only when the isye length is the larger one, in both
        /// directions. With isye 100 and fenrivio 50 a MODIFY is written. With 50 and 100 only the
        /// row is added, with an empty script.
        /// </summary>
        private void FinnEndredeDatalengder(DatabaseHandler conn, bool fromisyfdv)
        {
            string context = "OK";
            try
            {
                string ending = "";
                string tocompare = "isye";
                string exist = "fenrivio";
                if (fromisyfdv)
                {
                    tocompare = "fenrivio";
                    exist = "isye";
                    ending = "_isye";
                }
                DataTable dt = dsresult.Tables["EndredeKolonner" + ending];

                DataSet ds = new DataSet();
                string sqlcommand = "select " + tocompare + "_columns_temp.*, " + exist + "_changed_data_length." + exist + "_data_length, " + exist + "_changed_data_length." + tocompare + "_data_length from " + exist + "_changed_data_length inner join " + tocompare + "_columns_temp on " + exist + "_changed_data_length.table_name = " + tocompare + "_columns_temp.table_name and " + exist + "_changed_data_length.column_name = " + tocompare + "_columns_temp.column_name";
                context = conn.GetDataSet(ds, "fenrivio_changed_data_length", sqlcommand);
                if (context != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(context);
                }

                if (ds.Tables["fenrivio_changed_data_length"] != null)
                {
                    if (ds.Tables["fenrivio_changed_data_length"].Rows.Count > 0)
                    {
                        tabfile = new StreamWriter("c:\\temp\\changeddatalengths_columns" + ending + ".sql");
                        foreach (DataRow dr in ds.Tables["fenrivio_changed_data_length"].Rows)
                        {
                            string meldingtxt = "alter table " + dr["table_name"].ToString() + " modify " + dr["column_name"] + " " + GetTypeDef(dr) + ";";
                            bool okscript = false;
                            try
                            {
                                // If either length cannot be converted to an integer, for example
                                // DBNull, the catch block leaves okscript false and no statement
                                // is written.
                                if (Convert.ToInt32(dr["isye_data_length"]) > Convert.ToInt32(dr["fenrivio_data_length"]))
                                {
                                    okscript = true;
                                }
                            }
                            catch
                            {
                                okscript = false;
                            }
                            if (okscript)
                            {
                                tabfile.WriteLine(meldingtxt);
                            }
                            DataRow newdr = dt.NewRow();
                            newdr["table_name"] = dr["table_name"].ToString();
                            newdr["column_name"] = dr["column_name"].ToString();
                            if (okscript)
                            {
                                newdr["script_command"] = meldingtxt;
                            }
                            newdr["type_of_change"] = "Endret datalengde";
                            newdr["isye_value"] = dr["isye_data_length"].ToString();
                            newdr["fenrivio_value"] = dr["fenrivio_data_length"].ToString();
                            dt.Rows.Add(newdr);
                        }
                    }
                }
            }
            catch (DatabaseException e)
            {
                MessageBox.Show(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            finally
            {
                if (tabfile != null)
                {
                    tabfile.Close();
                }
            }
        }
        /// <summary>
        /// Columns whose nullable flag differs. GetNull is called with returnnull set to true, so
        /// each statement states the tocompare side's setting outright. For example: alter table T
        /// modify C  varchar2(20) null;
        /// </summary>
        private void FinnEndredeNull(DatabaseHandler conn, bool fromisyfdv)
        {
            string context = "OK";
            try
            {
                string ending = "";
                string tocompare = "isye";
                string exist = "fenrivio";
                if (fromisyfdv)
                {
                    tocompare = "fenrivio";
                    exist = "isye";
                    ending = "_isye";
                }
                DataTable dt = dsresult.Tables["EndredeKolonner" + ending];

                DataSet ds = new DataSet();
                string sqlcommand = "select " + tocompare + "_columns_temp.*, " + exist + "_changed_nullable." + exist + "_nullable, " + exist + "_changed_nullable." + tocompare + "_nullable from " + exist + "_changed_nullable inner join " + tocompare + "_columns_temp on " + exist + "_changed_nullable.table_name = " + tocompare + "_columns_temp.table_name and " + exist + "_changed_nullable.column_name = " + tocompare + "_columns_temp.column_name";
                context = conn.GetDataSet(ds, "fenrivio_changed_nullable", sqlcommand);
                if (context != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(context);
                }

                if (ds.Tables["fenrivio_changed_nullable"] != null)
                {
                    if (ds.Tables["fenrivio_changed_nullable"].Rows.Count > 0)
                    {
                        tabfile = new StreamWriter("c:\\temp\\changednull_columns" + ending + ".sql");
                        foreach (DataRow dr in ds.Tables["fenrivio_changed_nullable"].Rows)
                        {
                            string meldingtxt = "alter table " + dr["table_name"].ToString() + " modify " + dr["column_name"] + " " + GetTypeDef(dr) + GetNull(dr, true) + ";";
                            tabfile.WriteLine(meldingtxt);
                            DataRow newdr = dt.NewRow();
                            newdr["table_name"] = dr["table_name"].ToString();
                            newdr["column_name"] = dr["column_name"].ToString();
                            newdr["script_command"] = meldingtxt;
                            newdr["type_of_change"] = "Endret not null/null";
                            newdr["isye_value"] = dr["isye_nullable"].ToString();
                            newdr["fenrivio_value"] = dr["fenrivio_nullable"].ToString(); ;
                            dt.Rows.Add(newdr);
                        }
                    }
                }
            }
            catch (DatabaseException e)
            {
                MessageBox.Show(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            finally
            {
                if (tabfile != null)
                {
                    tabfile.Close();
                }
            }
        }
        /// <summary>
        /// NUMBER columns whose precision or scale differs. The MODIFY uses the tocompare
        /// definition. The grid shows each side as precision - scale, for example 10 - 2 against 12
        /// - 2.
        /// </summary>
        private void FinnEndredeNummer(DatabaseHandler conn, bool fromisyfdv)
        {
            string context = "OK";
            try
            {
                string ending = "";
                string tocompare = "isye";
                string exist = "fenrivio";
                if (fromisyfdv)
                {
                    tocompare = "fenrivio";
                    exist = "isye";
                    ending = "_isye";
                }
                DataTable dt = dsresult.Tables["EndredeKolonner" + ending];

                DataSet ds = new DataSet();
                string sqlcommand = "select " + tocompare + "_columns_temp.*, " + exist + "_changed_number." + exist + "_data_precision, " + exist + "_changed_number." + tocompare + "_data_precision, " + exist + "_changed_number." + exist + "_data_scale, " + exist + "_changed_number." + tocompare + "_data_scale from " + exist + "_changed_number inner join " + tocompare + "_columns_temp on " + exist + "_changed_number.table_name = " + tocompare + "_columns_temp.table_name and " + exist + "_changed_number.column_name = " + tocompare + "_columns_temp.column_name";
                context = conn.GetDataSet(ds, "fenrivio_changed_number", sqlcommand);
                if (context != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(context);
                }

                if (ds.Tables["fenrivio_changed_number"] != null)
                {
                    if (ds.Tables["fenrivio_changed_number"].Rows.Count > 0)
                    {
                        tabfile = new StreamWriter("c:\\temp\\changednumber_columns" + ending + ".sql");
                        foreach (DataRow dr in ds.Tables["fenrivio_changed_number"].Rows)
                        {
                            string meldingtxt = "alter table " + dr["table_name"].ToString() + " modify " + dr["column_name"] + " " + GetTypeDef(dr) + ";";
                            tabfile.WriteLine(meldingtxt);
                            DataRow newdr = dt.NewRow();
                            newdr["table_name"] = dr["table_name"].ToString();
                            newdr["column_name"] = dr["column_name"].ToString();
                            newdr["script_command"] = meldingtxt;
                            newdr["type_of_change"] = "Endret precision eller scale for number-datatype";
                            newdr["isye_value"] = dr["isye_data_precision"].ToString() + " - " +  dr["isye_data_scale"].ToString();
                            newdr["fenrivio_value"] = dr["fenrivio_data_precision"].ToString() + " - " + dr["fenrivio_data_scale"].ToString(); ;
                            dt.Rows.Add(newdr);
                        }
                    }
                }
            }
            catch (DatabaseException e)
            {
                MessageBox.Show(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            finally
            {
                if (tabfile != null)
                {
                    tabfile.Close();
                }
            }
        }

        /// <summary>
        /// Tables are scripted before keys, so missingtablelist already holds this direction's
        /// missing tables when FinnManglendeNokler checks it. The progress codes 9 to 12 are
        /// reported in the same order as the steps.
        /// </summary>
        private void LagTabellScript(DatabaseHandler conn, bool fromisyfdv)
        {
            bgw_konv.ReportProgress(9);

            FinnManglendeTabeller(conn, fromisyfdv);

            bgw_konv.ReportProgress(10);

            FinnManglendeKolonner(conn, fromisyfdv);
            bgw_konv.ReportProgress(11);
            FinnEndredeKolonner(conn, fromisyfdv);

            bgw_konv.ReportProgress(12);
            FinnManglendeNokler(conn, fromisyfdv);

        }

        /// <summary>
        /// Built through Invoke on the UI thread. Only the tables of the first direction, those
        /// without the _isye ending, are bound to grids. The _isye tables reach the XML file only.
        /// A table name not in dsresult gives a grid with no data source.
        /// </summary>
        private void ShowResults()
        {
            XtraForm frmShowResult = new XtraForm();
            frmShowResult.StartPosition = FormStartPosition.CenterParent;
            frmShowResult.Size = new System.Drawing.Size(1600, 1200); 

            DevExpress.XtraEditors.SplitContainerControl splitmain = new DevExpress.XtraEditors.SplitContainerControl();
            // The outer split places missing tables and keys on the left, stacked, and missing and
            // changed columns on the right, side by side.
            splitmain.Horizontal = true;
            splitmain.SplitterPosition = 800;
            splitmain.Dock = DockStyle.Fill;

            DevExpress.XtraEditors.SplitContainerControl split1 = new DevExpress.XtraEditors.SplitContainerControl();
            split1.Horizontal = false;
            split1.SplitterPosition = 600;
            split1.Dock = DockStyle.Fill;
            DevExpress.XtraGrid.GridControl grresult = new DevExpress.XtraGrid.GridControl();
            grresult.DataSource = dsresult.Tables["ManglendeTabeller"];
            grresult.Dock = DockStyle.Fill;
            split1.Panel1.Controls.Add(grresult);
            DevExpress.XtraGrid.GridControl grresultrel = new DevExpress.XtraGrid.GridControl();
            grresultrel.DataSource = dsresult.Tables["ManglendeNokler"];
            grresultrel.Dock = DockStyle.Fill;
            split1.Panel2.Controls.Add(grresultrel);

            DevExpress.XtraEditors.SplitContainerControl split2 = new DevExpress.XtraEditors.SplitContainerControl();
            split2.Horizontal = true;
            split2.SplitterPosition = 350;
            split2.Dock = DockStyle.Fill;
            DevExpress.XtraGrid.GridControl grko = new DevExpress.XtraGrid.GridControl();
            grko.DataSource = dsresult.Tables["ManglendeKolonner"];
            grko.Dock = DockStyle.Fill;
            split2.Panel1.Controls.Add(grko);
            DevExpress.XtraGrid.GridControl grek = new DevExpress.XtraGrid.GridControl();
            grek.DataSource = dsresult.Tables["EndredeKolonner"];
            grek.Dock = DockStyle.Fill;
            split2.Panel2.Controls.Add(grek);

            splitmain.Panel1.Controls.Add(split1);
            splitmain.Panel2.Controls.Add(split2);

            frmShowResult.Controls.Add(splitmain);
            frmShowResult.ShowDialog();
            frmShowResult.Dispose();
        }

        private void btn_compare_Click(object sender, EventArgs e)
        {
            CheckDB();
        }

        /// <summary>
        /// Replaces the table isye_table_name in the fdv database with an empty copy of the
        /// structure of fenrivio_table_name. It then reads all rows from the ISY Eiendom table and
        /// inserts them into the copy. Comparison SQL can then join both snapshots inside one
        /// database.
        /// </summary>
        private void TransferToFDV(DatabaseHandler isyeconn, DatabaseHandler isyfdvconn, string isye_table_name, string fenrivio_table_name)
        {
            // The drop comes first so that the CREATE ... AS SELECT with the always-false 1 = 2
            // condition can make an empty table that has the columns of the fenrivio snapshot.
            HelpClasses.RunSQLCommand(isyfdvconn, "drop table " + isye_table_name);
            HelpClasses.RunSQLCommand(isyfdvconn, "create table " + isye_table_name + " as select * from " + fenrivio_table_name + " where 1 = 2");
            DataTable dtisye = HelpClasses.GetDataTable(isyeconn, "select * from " + isye_table_name);
            dtisye.TableName = isye_table_name + "_isye";
            // Reads the empty new table only to get a DataTable with the target's column layout.
            // Its name is set to the target name so that InsertIntoTable can find it in the
            // DataSet.
            DataTable dtisyefdv = HelpClasses.GetDataTable(isyfdvconn, "select * from " + isye_table_name);
            dtisyefdv.TableName = isye_table_name;
            DataSet ds = new DataSet();
            ds.Tables.Add(dtisyefdv);
            foreach (DataRow dr in dtisye.Rows)
            {
                DataRow newdr = dtisyefdv.NewRow();
                foreach (DataColumn dc in dtisye.Columns)
                {
                    // Copies by column name. Each column of the isye table must also exist in the
                    // target, or the DataRow indexer throws an ArgumentException.
                    newdr[dc.ColumnName] = dr[dc.ColumnName];
                }
                dtisyefdv.Rows.Add(newdr);
            }

            HelpClasses.InsertIntoTable(isyfdvconn, ds, isye_table_name, isye_table_name, null, null);

        }

        /// <summary>
        /// The isye snapshot covers the schema of the isye login, because the owner is the
        /// upper-cased user name. The fenrivio snapshot covers a fixed owner written in the SQL,
        /// whatever the fdv login is. Each snapshot table is dropped and created again, so each run
        /// starts from the current dictionary.
        /// </summary>
        private void UpdateISYEStatus()
        {
            bgw_konv.ReportProgress(1);
            DatabaseHandler isyeconn = new CommonLibraries.DatabaseManager.DatabaseHandler(EditText(isyebruker), EditText(isyedb), EditText(isyepwd), null, null);

            HelpClasses.RunSQLCommand(isyeconn, "drop table isye_tables_temp");
            HelpClasses.RunSQLCommand(isyeconn, "create table isye_tables_temp as select table_name from dba_tables where owner = '" + SqlText(EditText(isyebruker).ToUpper()) + "' and table_name not like 'BIN$%'");
            HelpClasses.RunSQLCommand(isyeconn, "drop table isye_columns_temp");
            // data_default in dba_tab_columns is a LONG, which can only be converted with TO_LOB
            // inside a CREATE ... AS SELECT or an INSERT ... SELECT. The cast of '0' creates a
            // VARCHAR2(4000) column for the text form.
            HelpClasses.RunSQLCommand(isyeconn, "create table isye_columns_temp as (select table_name, column_name, column_id, data_type, data_precision, data_scale, data_length, nullable, to_lob(data_default) as data_default_lob, cast('0' as varchar2(4000)) as data_default from dba_tab_columns where owner = '" + SqlText(EditText(isyebruker).ToUpper()) + "' and table_name not like 'BIN$%')");
            // Copies up to the first 4000 characters of each default into the text column.
            HelpClasses.RunSQLCommand(isyeconn, "update isye_columns_temp set data_default = dbms_lob.substr(data_default_lob, 4000, 1)  where data_default_lob is not null");
            // Without this step, columns that have no default would keep the placeholder '0', and
            // LeggTilTabell would write DEFAULT 0 for them.
            HelpClasses.RunSQLCommand(isyeconn, "update isye_columns_temp set data_default = null where data_default_lob is null");
            HelpClasses.RunSQLCommand(isyeconn, "drop table isye_indexes_temp");
            HelpClasses.RunSQLCommand(isyeconn, "create table isye_indexes_temp as select index_name, table_name from dba_indexes where owner = '" + SqlText(EditText(isyebruker).ToUpper()) + "' and table_name not like 'BIN$%'");
            HelpClasses.RunSQLCommand(isyeconn, "drop table isye_constraints_temp");
            HelpClasses.RunSQLCommand(isyeconn, "create table isye_constraints_temp as select constraint_name, constraint_type, delete_rule, status, r_constraint_name, table_name from dba_constraints where owner = '" + SqlText(EditText(isyebruker).ToUpper()) + "' and table_name not like 'BIN$%'");
            HelpClasses.RunSQLCommand(isyeconn, "drop table isye_cons_columns_temp");
            HelpClasses.RunSQLCommand(isyeconn, "create table isye_cons_columns_temp as select constraint_name, table_name, column_name, position from dba_cons_columns where owner = '" + SqlText(EditText(isyebruker).ToUpper()) + "' and table_name not like 'BIN$%'");
            
            bgw_konv.ReportProgress(2);
            DatabaseHandler isyfdvconn = new CommonLibraries.DatabaseManager.DatabaseHandler(EditText(isyfdvbruker), EditText(isyfdvdb), EditText(isyfdvpwd), null, null);
            HelpClasses.RunSQLCommand(isyfdvconn, "drop table fenrivio_tables_temp");
            HelpClasses.RunSQLCommand(isyfdvconn, "create table fenrivio_tables_temp as select table_name from dba_tables where owner = 'DRAVORIA' and table_name not like 'BIN$%'");
            HelpClasses.RunSQLCommand(isyfdvconn, "drop table fenrivio_columns_temp");
            HelpClasses.RunSQLCommand(isyfdvconn, "create table fenrivio_columns_temp as (select table_name, column_name, column_id, data_type, data_precision, data_scale, data_length, nullable, to_lob(data_default) as data_default_lob, cast('0' as varchar2(4000)) as data_default from dba_tab_columns where owner = 'DRAVORIA' and table_name not like 'BIN$%')");
            HelpClasses.RunSQLCommand(isyfdvconn, "update fenrivio_columns_temp set data_default = dbms_lob.substr(data_default_lob, 4000, 1) where data_default_lob is not null");
            HelpClasses.RunSQLCommand(isyfdvconn, "update fenrivio_columns_temp set data_default = null where data_default_lob is null");
            HelpClasses.RunSQLCommand(isyfdvconn, "drop table fenrivio_indexes_temp");
            HelpClasses.RunSQLCommand(isyfdvconn, "create table fenrivio_indexes_temp as select index_name, table_name from dba_indexes where owner = 'DRAVORIA' and table_name not like 'BIN$%'");
            HelpClasses.RunSQLCommand(isyfdvconn, "drop table fenrivio_constraints_temp");
            HelpClasses.RunSQLCommand(isyfdvconn, "create table fenrivio_constraints_temp as select constraint_name, constraint_type, delete_rule, status, r_constraint_name, table_name from dba_constraints where owner = 'DRAVORIA' and table_name not like 'BIN$%'");
            HelpClasses.RunSQLCommand(isyfdvconn, "drop table fenrivio_cons_columns_temp");
            HelpClasses.RunSQLCommand(isyfdvconn, "create table fenrivio_cons_columns_temp as select constraint_name, table_name, column_name, position from dba_cons_columns where owner = 'DRAVORIA' and table_name not like 'BIN$%'");
            
            bgw_konv.ReportProgress(3);

            // The fdv copy is built with the structure of the matching fenrivio_* table. The isye
            // and fenrivio snapshots have the same columns, so the rows can be copied column by
            // column.
            TransferToFDV(isyeconn, isyfdvconn, "isye_tables_temp", "fenrivio_tables_temp");
            // Each copy replaces the isye_* table inside the fdv database. After this, every
            // difference query below can join both snapshots over the single fdv connection.
            TransferToFDV(isyeconn, isyfdvconn, "isye_columns_temp", "fenrivio_columns_temp");
            TransferToFDV(isyeconn, isyfdvconn, "isye_indexes_temp", "fenrivio_indexes_temp");
            TransferToFDV(isyeconn, isyfdvconn, "isye_constraints_temp", "fenrivio_constraints_temp");
            TransferToFDV(isyeconn, isyfdvconn, "isye_cons_columns_temp", "fenrivio_cons_columns_temp");
            bgw_konv.ReportProgress(4);

            HelpClasses.RunSQLCommand(isyfdvconn, "drop table fenrivio_missing_columns");
            // MINUS on (table, column), limited to tables present on both sides. For example, with
            // T(A, B) in isye and T(A) in fenrivio, fenrivio_missing_columns holds (T, B).
            string sqlcommand = "create table fenrivio_missing_columns as select * from ( select table_name, column_name from isye_columns_temp minus select table_name, column_name from fenrivio_columns_temp ) t where exists (select 1 from isye_tables_temp inner join fenrivio_tables_temp on isye_tables_temp.table_name = fenrivio_tables_temp.table_name where isye_tables_temp.table_name = t.table_name)";
            HelpClasses.RunSQLCommand(isyfdvconn, sqlcommand);
            HelpClasses.RunSQLCommand(isyfdvconn, "drop table isye_missing_columns");
            // The mirror set: columns that fenrivio has and isye lacks. FinnManglendeKolonner
            // reads it for direction true, where it is the exist side.
            sqlcommand = "create table isye_missing_columns as select * from ( select table_name, column_name from fenrivio_columns_temp minus select table_name, column_name from isye_columns_temp ) t where exists (select 1 from fenrivio_tables_temp inner join isye_tables_temp on fenrivio_tables_temp.table_name = isye_tables_temp.table_name where fenrivio_tables_temp.table_name = t.table_name)";
            HelpClasses.RunSQLCommand(isyfdvconn, sqlcommand);
            bgw_konv.ReportProgress(5);

            HelpClasses.RunSQLCommand(isyfdvconn, "drop table fenrivio_changed_data_types");
            // Both change tables hold the same pairs, with the columns named by side. Each
            // direction's Finn* method reads the one prefixed with its exist side.
            sqlcommand = "create table fenrivio_changed_data_types as select fenrivio_columns_temp.table_name, fenrivio_columns_temp.column_name, fenrivio_columns_temp.data_type fenrivio_data_type, isye_columns_temp.data_type isye_data_type from fenrivio_columns_temp inner join isye_columns_temp on fenrivio_columns_temp.table_name = isye_columns_temp.table_name and fenrivio_columns_temp.column_name = isye_columns_temp.column_name where fenrivio_columns_temp.data_type <> isye_columns_temp.data_type";
            HelpClasses.RunSQLCommand(isyfdvconn, sqlcommand);
            HelpClasses.RunSQLCommand(isyfdvconn, "drop table isye_changed_data_types");
            sqlcommand = "create table isye_changed_data_types as select isye_columns_temp.table_name, isye_columns_temp.column_name, isye_columns_temp.data_type isye_data_type, fenrivio_columns_temp.data_type fenrivio_data_type from isye_columns_temp inner join fenrivio_columns_temp on isye_columns_temp.table_name = fenrivio_columns_temp.table_name and isye_columns_temp.column_name = fenrivio_columns_temp.column_name where isye_columns_temp.data_type <> fenrivio_columns_temp.data_type";
            HelpClasses.RunSQLCommand(isyfdvconn, sqlcommand);

            bgw_konv.ReportProgress(6);

            HelpClasses.RunSQLCommand(isyfdvconn, "drop table fenrivio_changed_nullable");
            sqlcommand = "create table fenrivio_changed_nullable as select fenrivio_columns_temp.table_name, fenrivio_columns_temp.column_name, fenrivio_columns_temp.nullable fenrivio_nullable, isye_columns_temp.nullable isye_nullable from fenrivio_columns_temp inner join isye_columns_temp on fenrivio_columns_temp.table_name = isye_columns_temp.table_name and fenrivio_columns_temp.column_name = isye_columns_temp.column_name where fenrivio_columns_temp.nullable <> isye_columns_temp.nullable ";
            HelpClasses.RunSQLCommand(isyfdvconn, sqlcommand);
            HelpClasses.RunSQLCommand(isyfdvconn, "drop table isye_changed_nullable");
            sqlcommand = "create table isye_changed_nullable as select isye_columns_temp.table_name, isye_columns_temp.column_name, isye_columns_temp.nullable isye_nullable, fenrivio_columns_temp.nullable fenrivio_nullable from isye_columns_temp inner join fenrivio_columns_temp on isye_columns_temp.table_name = fenrivio_columns_temp.table_name and isye_columns_temp.column_name = fenrivio_columns_temp.column_name where isye_columns_temp.nullable <> fenrivio_columns_temp.nullable ";
            HelpClasses.RunSQLCommand(isyfdvconn, sqlcommand);
            bgw_konv.ReportProgress(7);

            HelpClasses.RunSQLCommand(isyfdvconn, "drop table fenrivio_changed_data_length");
            // Joined on equal data type as well, so a column whose type changed is listed only
            // among type changes and not again as a length change.
            sqlcommand = "create table fenrivio_changed_data_length as select fenrivio_columns_temp.table_name, fenrivio_columns_temp.column_name, fenrivio_columns_temp.data_type, fenrivio_columns_temp.data_length fenrivio_data_length, isye_columns_temp.data_length isye_data_length  from fenrivio_columns_temp inner join isye_columns_temp on fenrivio_columns_temp.table_name = isye_columns_temp.table_name and fenrivio_columns_temp.column_name = isye_columns_temp.column_name and fenrivio_columns_temp.data_type = isye_columns_temp.data_type where fenrivio_columns_temp.data_length <> isye_columns_temp.data_length";
            HelpClasses.RunSQLCommand(isyfdvconn, sqlcommand);
            HelpClasses.RunSQLCommand(isyfdvconn, "drop table isye_changed_data_length");
            sqlcommand = "create table isye_changed_data_length as select isye_columns_temp.table_name, isye_columns_temp.column_name, isye_columns_temp.data_type, isye_columns_temp.data_length isye_data_length, fenrivio_columns_temp.data_length fenrivio_data_length  from isye_columns_temp inner join fenrivio_columns_temp on isye_columns_temp.table_name = fenrivio_columns_temp.table_name and isye_columns_temp.column_name = fenrivio_columns_temp.column_name and isye_columns_temp.data_type = fenrivio_columns_temp.data_type where isye_columns_temp.data_length <> fenrivio_columns_temp.data_length";
            HelpClasses.RunSQLCommand(isyfdvconn, sqlcommand);
            bgw_konv.ReportProgress(8);

            HelpClasses.RunSQLCommand(isyfdvconn, "drop table fenrivio_changed_number");
            // Limited to NUMBER columns of equal type. Since <> with a null gives no match in SQL,
            // a column whose precision or scale is null on one side only is not listed here.
            sqlcommand = "create table fenrivio_changed_number as select fenrivio_columns_temp.table_name, fenrivio_columns_temp.column_name, fenrivio_columns_temp.data_precision fenrivio_data_precision, isye_columns_temp.data_precision isye_data_precision, fenrivio_columns_temp.data_scale fenrivio_data_scale, isye_columns_temp.data_scale isye_data_scale  from fenrivio_columns_temp inner join isye_columns_temp on fenrivio_columns_temp.table_name = isye_columns_temp.table_name and fenrivio_columns_temp.column_name = isye_columns_temp.column_name and fenrivio_columns_temp.data_type = isye_columns_temp.data_type where fenrivio_columns_temp.data_type = 'NUMBER' and (fenrivio_columns_temp.data_precision <> isye_columns_temp.data_precision or fenrivio_columns_temp.data_scale <> isye_columns_temp.data_scale)";
            HelpClasses.RunSQLCommand(isyfdvconn, sqlcommand);
            HelpClasses.RunSQLCommand(isyfdvconn, "drop table isye_changed_number");
            sqlcommand = "create table isye_changed_number as select isye_columns_temp.table_name, isye_columns_temp.column_name, isye_columns_temp.data_precision isye_data_precision, fenrivio_columns_temp.data_precision fenrivio_data_precision, isye_columns_temp.data_scale isye_data_scale, fenrivio_columns_temp.data_scale fenrivio_data_scale  from isye_columns_temp inner join fenrivio_columns_temp on isye_columns_temp.table_name = fenrivio_columns_temp.table_name and isye_columns_temp.column_name = fenrivio_columns_temp.column_name and isye_columns_temp.data_type = fenrivio_columns_temp.data_type where isye_columns_temp.data_type = 'NUMBER' and (isye_columns_temp.data_precision <> fenrivio_columns_temp.data_precision or isye_columns_temp.data_scale <> fenrivio_columns_temp.data_scale)";
            HelpClasses.RunSQLCommand(isyfdvconn, sqlcommand);
        }

        /// <summary>
        /// A direct comparison that needs no snapshot tables. It checks each column of the isye
        /// login's own tables against the fdv login's tables and writes the columns that differ or
        /// are missing on the fdv side to an XML file. Nothing is shown on screen. Columns that
        /// exist only on the fdv side are not reported.
        /// </summary>
        private void CheckDB()
        {
            DatabaseHandler conn1 = new CommonLibraries.DatabaseManager.DatabaseHandler(isyebruker.EditValue.ToString(), isyedb.EditValue.ToString(), isyepwd.EditValue.ToString(), null, null);
            DatabaseHandler conn2 = new CommonLibraries.DatabaseManager.DatabaseHandler(isyfdvbruker.EditValue.ToString(), isyfdvdb.EditValue.ToString(), isyfdvpwd.EditValue.ToString(), null, null);
            conn2.DatabaseStatus();

            DataTable dt1 = HelpClasses.GetDataTable(conn1, "select user_tab_columns.* from user_tables inner join user_tab_columns on user_tables.table_name = user_tab_columns.table_name order by user_tab_columns.table_name, user_tab_columns.column_id");
            dt1.TableName = "isyecolumns";
            DataTable dt2 = HelpClasses.GetDataTable(conn2, "select user_tab_columns.* from user_tables inner join user_tab_columns on user_tables.table_name = user_tab_columns.table_name order by user_tab_columns.table_name, user_tab_columns.column_id");
            dt2.TableName = "isyfdvcolumns";
            // The always-false condition returns no rows, only the layout of user_tab_columns.
            // That gives an empty table into which the changed rows can be copied column by
            // column.
            DataTable dtresult = HelpClasses.GetDataTable(conn1, "select * from user_tab_columns where 1 = 2 order by table_name, column_id");
            dtresult.TableName = "isycolumnschanged";
            foreach (DataRow dr in dt1.Rows)
            {
                bool changed = false;
                // Quotes in the names are doubled so that the DataTable.Select filter string stays
                // valid.
                DataRow[] drs = dt2.Select("table_name = '" + SqlText(dr["table_name"].ToString()) + "' and column_name = '" + SqlText(dr["column_name"].ToString()) + "'");
                if (drs.Length > 0)
                {
                    // Differences are compared as text. A null precision reads as an empty string,
                    // so null and empty count as equal.
                    if (drs[0]["data_type"].ToString() != dr["data_type"].ToString() || drs[0]["data_length"].ToString() != dr["data_length"].ToString() || drs[0]["data_precision"].ToString() != dr["data_precision"].ToString() || drs[0]["data_scale"].ToString() != dr["data_scale"].ToString())
                    {
                        if (drs[0]["data_type"].ToString() == "NUMBER" && dr["data_type"].ToString() == "NUMBER")
                        {
                            // A NUMBER(1) column on one side and a NUMBER without precision on the
                            // other is not treated as a change. For example, precision 1 against
                            // empty is ignored, while 1 against 5 sets changed.
                            if ((drs[0]["data_precision"].ToString() == "1" && dr["data_precision"].ToString() == "") || (drs[0]["data_precision"].ToString() == "" && dr["data_precision"].ToString() == "1"))
                            {
                            }
                            else
                            {
                                changed = true;
                            }
                        }

                        else if (drs[0]["data_type"].ToString() == "BLOB")
                        {

                        }
                        else
                        {
                            changed = true;
                        }
                    }
                }
                else
                {
                    // A column that is absent on the fdv side always counts as changed.
                    changed = true;
                }
                if (changed)
                {
                    DataRow newdr = dtresult.NewRow();
                    foreach (DataColumn dc in dt1.Columns)
                    {
                        newdr[dc.ColumnName] = dr[dc.ColumnName];
                    }
                    dtresult.Rows.Add(newdr);
                }
            }

            // Holds full user_tab_columns rows from the isye side for each flagged column. The
            // c:\temp folder must exist, or WriteXml throws.
            dtresult.WriteXml("c:\\temp\\isyeisyfdvdiff.xml");
        }
    }
}
