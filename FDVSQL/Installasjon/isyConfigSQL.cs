/*
 * Records how configuration queries stored in the database are rewritten, and optionally runs
 * those rewrites against the database. Each generated update statement goes through RunCommand. In
 * test mode, updates to brukersporringer.sql_tekst and to three objektklassedefinisjon query
 * columns are captured in the in-memory debugsporringer table, and the old and new text are
 * written to two log files. When b_runupdatecommand is set, the statement is then executed, and
 * failures are collected in an in-memory error table. RunTest must be switched on before
 * RunCommand is called, because that opens the log writers, and SaveDebugTabell closes them and
 * writes the captured rows back to the database.
 */
using System;
using System.Linq;
using System.Text;
using FDVLib;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;

namespace FDVSQL.Installasjon
{
    public partial class isyConfigSQL
    {
        /// <summary>
        /// Gates RunCommand: only when true is each statement actually executed through
        /// RunDBUpdateCommand.
        /// </summary>
        private bool b_runupdatecommand;
        /// <summary>
        /// Test-mode flag behind the RunTest property. It enables debug capture in RunCommand and
        /// stream closing in SaveDebugTabell.
        /// </summary>
        private bool b_runtest;
        /// <summary>
        /// Compared with "Oracle" to choose the debug column, and with "SQLServer" in
        /// UpdateConfigTables. Any other value counts as non-Oracle in RunCommand.
        /// </summary>
        private string databasetype;
        /// <summary>
        /// Log of the previous query text, opened by the RunTest setter and closed by
        /// SaveDebugTabell.
        /// </summary>
        System.IO.StreamWriter streamorg;
        /// <summary>
        /// Log of the full new update statements, with the same lifetime as streamorg.
        /// </summary>
        System.IO.StreamWriter streamnew;
        /// <summary>
        /// In-memory copy of debugsporringer, loaded on the first test-mode RunCommand call.
        /// InsertNewToDebugTable needs it to exist before it is called.
        /// </summary>
        DataTable dtdebug;
        /// <summary>
        /// Wraps dtdebug so SaveDebugTabell can pass a DataSet to the insert and update helpers.
        /// </summary>
        DataSet ds;
        /// <summary>
        /// Value written back into the FDVLib database-type fields when test mode ends in
        /// SaveDebugTabell.
        /// </summary>
        string oldbtype;
        /// <summary>
        /// Created lazily on the first failed update, with one row per failure; it stays null while
        /// every update succeeds.
        /// </summary>
        DataTable dt;
        /// <summary>
        /// Normalises query text for comparison. CR and LF become spaces, then double spaces are
        /// halved twice. For example, four spaces become two and then one, while eight spaces end
        /// as two.
        /// </summary>
        private string RemoveCharacters(string s_text)
        {
            return s_text.Replace('\r', ' ').Replace('\n', ' ').Replace("  "," ").Replace("  "," ");
        }
        private void RunCommand(string s_sql)
        {
            
            // Debug capture happens only in test mode. Execution further down happens whether or
            // not this branch ran.
            if (this.b_runtest)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // On the first call the whole debugsporringer table is loaded once and reused for
                // every later statement in the run.
                if (dtdebug == null)
                {
                    dtdebug = HelpClasses.CreateDataTable("debugsporringer");
                    HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtdebug, "select * from debugsporringer");
                    ds = new DataSet();
                    ds.Tables.Add(dtdebug);

                }
                // Only statements beginning exactly with this lowercase prefix are captured; any
                // other form falls through to the objektklassedefinisjon check.
                if (s_sql.StartsWith("update brukersporringer"))
                {
                    // Takes the where clause from "where brukersporringer.brukerid" to the end of
                    // the statement, which must end in a space and digits. If there is no match,
                    // the result is empty and capture is skipped.
                    string s_where = System.Text.RegularExpressions.Regex.Match(s_sql, @"where brukersporringer.brukerid (.*?) \d+$").ToString();
                    if (s_where.Length > 0)
                    {
                        // Single quotes in the where clause are stored as '#', so the clause can
                        // sit inside the quoted DataTable filter literal. The same substitution is
                        // used when a new row is created, so lookups match.
                        DataRow[] r_debug = dtdebug.Select("tabell='brukersporringer' and felt='sql_tekst' and wherebetingelse='" + s_where.Replace("'", "#") + "'");
                        DataTable dtt = HelpClasses.GetDataTable("select * from brukersporringer " + s_where);
                        // Capture needs either a live row to compare against or an existing debug
                        // row. When no debug row exists, this guarantees dtt has a row for the key
                        // values below.
                        if ((dtt.Rows.Count > 0) || (r_debug.Length > 0))
                        {
                            string s_sqloldtkst = "";
                            if (dtt.Rows.Count > 0)
                            {
                                // The current stored text, normalised the same way as the new text
                                // so whitespace-only differences do not count as changes.
                                s_sqloldtkst = RemoveCharacters(dtt.Rows[0]["sql_tekst"].ToString());
                            }
                            string s_debugtext = "";
                            if (dtt.Rows.Count > 0)
                            {
                                s_debugtext = "brukerid: " + dtt.Rows[0]["brukerid"].ToString() + " kategori: " + dtt.Rows[0]["kategori"].ToString()
                                   + " indeks :" + dtt.Rows[0]["indeks"].ToString();

                            }
                            // Recovers the new query text by removing the update prefix and the
                            // trailing quote plus where clause, then undoing SQL quote doubling.
                            // For example, "update brukersporringer set sql_tekst = 'select ''a'''
                            // where ..." gives "select 'a'".
                            string s_newsql = s_sql.Replace("update brukersporringer set sql_tekst = '", "").Replace("' " + s_where, "").Replace("''", "'");
                            DataRow r;
                            bool b_insert = false;
                            if (r_debug.Length > 0)
                            {
                                r = r_debug[0];
                            }
                            else
                            {
                                // New debug rows are keyed by the source row's brukerid, kategori
                                // and indeks. pk4 is set to the literal text "null" because this
                                // table has only three key parts.
                                r = dtdebug.NewRow();
                                r["tabell"] = "brukersporringer";
                                r["felt"] = "sql_tekst";
                                r["wherebetingelse"] = s_where.Replace("'", "#");
                                r["pk1"] = dtt.Rows[0]["brukerid"].ToString();
                                r["pk2"] = dtt.Rows[0]["kategori"].ToString();
                                r["pk3"] = dtt.Rows[0]["indeks"].ToString();
                                r["pk4"] = "null";
                                b_insert = true;
                            }
                            // "J" marks that the stored old text or the new text for this database
                            // type differs from what the debug row already held; "N" means no
                            // difference.
                            string s_endret = "N";
                            if (r["sporringutvdb"].ToString() != s_sqloldtkst)
                            {
                                // An empty old text is stored as DBNull rather than an empty
                                // string.
                                if (s_sqloldtkst.Length == 0)
                                {
                                    r["sporringutvdb"] = DBNull.Value;

                                }
                                else
                                {
                                    r["sporringutvdb"] = s_sqloldtkst;
                                }
                                s_endret = "J";
                            }
                            string s_newtxt = RemoveCharacters(s_newsql);
                            // The new text is cut to its first 4000 characters before comparison
                            // and storage.
                            if (s_newtxt.Length > 4000)
                            {
                                s_newtxt = s_newtxt.Substring(0, 4000);
                            }
                            // New text goes to sporringoracle for Oracle and to sporringsql for
                            // every other database type.
                            if (databasetype == "Oracle")
                            {
                                if (r["sporringoracle"].ToString() != s_newtxt)
                                {
                                    if (s_newtxt.Length == 0)
                                    {
                                        r["sporringoracle"] = DBNull.Value;

                                    }
                                    else
                                    {
                                        r["sporringoracle"] = s_newtxt;
                                    }
                                    s_endret = "J";

                                }
                            }
                            else
                            {
                                if (r["sporringsql"].ToString() != s_newtxt)
                                {
                                    if (s_newtxt.Length == 0)
                                    {
                                        r["sporringsql"] = DBNull.Value;

                                    }
                                    else
                                    {
                                        r["sporringsql"] = s_newtxt;
                                    }
                                    s_endret = "J";

                                }
                            }
                            // A new row is added only after all its columns are filled, so a
                            // half-built row is never in dtdebug.
                            if (b_insert)
                            {
                                dtdebug.Rows.Add(r);
                            }

                            // The flag and datosjekk are touched only when the flag value changes,
                            // so rerunning identical statements leaves the timestamp alone.
                            if (r["endret"].ToString() != s_endret)
                            {
                                r["endret"] = s_endret;
                                r["datosjekk"] = System.DateTime.Now;
                            }
                            r.EndEdit();
                            // The old log receives the identifying key line and the previous text;
                            // the new log receives the same key line and the complete update
                            // statement. A blank line separates entries.
                            streamorg.WriteLine(s_debugtext);
                            streamorg.WriteLine(s_sqloldtkst);
                            streamorg.WriteLine("");
                            streamnew.WriteLine(s_debugtext);
                            streamnew.WriteLine(s_sql);
                            streamnew.WriteLine("");

                        }

                    }
                }
                else if (s_sql.StartsWith("update objektklassedefinisjon"))
                {
                    string s_where = "";
                    // The where clause runs from "where objektklassedefinisjon.kategori" to the
                    // end. A match at position 0 or no match leaves s_where empty and skips
                    // capture.
                    int indeksstart = s_sql.IndexOf("where objektklassedefinisjon.kategori");
                    if (indeksstart > 0)
                    {
                        s_where = s_sql.Substring(indeksstart);

                    }
                    if (s_where.Length > 0)
                    {
                        string s_felt = "";
                        // The column is identified by the set clause. Checks run in this order,
                        // and updates of any other column are not captured.
                        if (s_sql.Contains(" set select_kommando"))
                        {
                            s_felt = "select_kommando";
                        }
                        else if (s_sql.Contains(" set samlemapper"))
                        {
                            s_felt = "samlemapper";
                        }
                        else if (s_sql.Contains(" set listsql"))
                        {
                            s_felt = "listsql";
                        }

                        if (s_felt.Length > 0)
                        {
                            // Same lookup as the brukersporringer branch, with the column name
                            // added to the filter, so each column gets its own debug row.
                            DataRow[] r_debug = dtdebug.Select("tabell='objektklassedefinisjon' and felt='" + s_felt + "' and wherebetingelse='" + s_where.Replace("'", "#") + "'");
                            DataTable dtt = HelpClasses.GetDataTable("select * from objektklassedefinisjon " + s_where);
                            if ((dtt.Rows.Count > 0) || (r_debug.Length > 0))
                            {
                                string s_sqloldtkst = "";
                                if (dtt.Rows.Count > 0)
                                {
                                    s_sqloldtkst = RemoveCharacters(dtt.Rows[0][s_felt].ToString());
                                }
                                // Strips the prefix for the detected column and the trailing quote
                                // plus where clause, then un-doubles quotes to get the new text.
                                string s_newsql = s_sql.Replace("update objektklassedefinisjon set " + s_felt + " = '", "").Replace("' " + s_where, "").Replace("''", "'");
                                string s_debugtext = "";
                                if (dtt.Rows.Count > 0)
                                {
                                    s_debugtext = "kategori: " + dtt.Rows[0]["kategori"].ToString() + " variant: " + dtt.Rows[0]["variant"].ToString()
                                       + " child_kategori :" + dtt.Rows[0]["child_kategori"].ToString() + " ds_tabellnavn :" + dtt.Rows[0]["ds_tabellnavn"].ToString();

                                }
                                DataRow r;
                                bool b_insert = false;
                                if (r_debug.Length > 0)
                                {
                                    r = r_debug[0];
                                }
                                else
                                {
                                    // Debug rows for this table use all four key parts: kategori,
                                    // variant, child_kategori and ds_tabellnavn.
                                    r = dtdebug.NewRow();
                                    r["tabell"] = "objektklassedefinisjon";
                                    r["felt"] = s_felt;
                                    r["wherebetingelse"] = s_where.Replace("'", "#");
                                    r["pk1"] = dtt.Rows[0]["kategori"].ToString();
                                    r["pk2"] = dtt.Rows[0]["variant"].ToString();
                                    r["pk3"] = dtt.Rows[0]["child_kategori"].ToString();
                                    r["pk4"] = dtt.Rows[0]["ds_tabellnavn"].ToString();
                                    b_insert = true;
                                }
                                string s_endret = "N";
                                if (r["sporringutvdb"].ToString() != s_sqloldtkst)
                                {
                                    if (s_sqloldtkst.Length == 0)
                                    {
                                        r["sporringutvdb"] = DBNull.Value;

                                    }
                                    else
                                    {
                                        r["sporringutvdb"] = s_sqloldtkst;
                                    }
                                    s_endret = "J";
                                }
                                string s_newtxt = RemoveCharacters(s_newsql);
                                if (s_newtxt.Length > 4000)
                                {
                                    s_newtxt = s_newtxt.Substring(0, 4000);
                                }
                                // Same per-database column choice and change flag as the
                                // brukersporringer branch.
                                if (databasetype == "Oracle")
                                {
                                    if (r["sporringoracle"].ToString() != s_newtxt)
                                    {
                                        if (s_newtxt.Length == 0)
                                        {
                                            r["sporringoracle"] = DBNull.Value;

                                        }
                                        else
                                        {
                                            r["sporringoracle"] = s_newtxt;
                                        }
                                        s_endret = "J";
                                    }
                                }
                                else
                                {
                                    if (r["sporringsql"].ToString() != s_newtxt)
                                    {
                                        if (s_newtxt.Length == 0)
                                        {
                                            r["sporringsql"] = DBNull.Value;

                                        }
                                        else
                                        {
                                            r["sporringsql"] = s_newtxt;
                                        }
                                        s_endret = "J";
                                    }
                                }
                                if (b_insert)
                                {
                                    dtdebug.Rows.Add(r);
                                }

                                if (r["endret"].ToString() != s_endret)
                                {
                                    r["endret"] = s_endret;
                                    r["datosjekk"] = System.DateTime.Now;
                                }
                                r.EndEdit();
                                streamorg.WriteLine(s_debugtext);
                                streamorg.WriteLine(s_sqloldtkst);
                                streamorg.WriteLine("");
                                streamnew.WriteLine(s_debugtext);
                                streamnew.WriteLine(s_sql);
                                streamnew.WriteLine("");
                            }
                        }
                    }

                }
            }
            // Restores the cursor on every call, including when the test branch did not set the
            // wait cursor.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            // Execution is independent of test mode, so a run can capture without executing,
            // execute without capturing, or do both.
            if (this.b_runupdatecommand)
            {
                RunDBUpdateCommand(s_sql);
            }


        }
        private void RunDBUpdateCommand(string s_sql)
        {
            // Any result other than the exact string "OK" is treated as a failure, and the
            // returned text is kept as the error message.
            string s_result = HelpClasses.RunUpdateCommand(s_sql);
            if (s_result != "OK")
            {
                // The error table has two string columns, the message and the failing statement.
                // UpdateConfigTables writes it out only if it was created.
                if (dt == null)
                {
                    dt = new DataTable("SQLFeil");
                    dt.Columns.Add(new DataColumn("feilmelding", Type.GetType("System.String")));
                    dt.Columns.Add(new DataColumn("sql", Type.GetType("System.String")));
                }
                DataRow r = dt.NewRow();
                r["feilmelding"] = s_result;
                r["sql"] = s_sql;
                dt.Rows.Add(r);
            }
        }
        public bool RunTest
        {
            get { return this.b_runtest; }
            // Turning test mode on deletes any earlier log files and opens fresh writers in append
            // mode with the system default encoding. It also copies databasetype into the two
            // FDVLib debug type fields. Turning it off only clears the flag; the writers stay open
            // until SaveDebugTabell.
            set
            {
                if (value)
                {
                    string s_org = @"c:\temp\orgsqlbs.txt"; ;
                    string s_new = @"c:\temp\newsqlbs.txt";
                    if (System.IO.File.Exists(s_org))
                    {
                        System.IO.File.Delete(s_org);
                    }
                    streamorg = new System.IO.StreamWriter(s_org, true, Encoding.Default);
                    if (System.IO.File.Exists(s_new))
                    {
                        System.IO.File.Delete(s_new);
                    }
                    streamnew = new System.IO.StreamWriter(s_new, true, Encoding.Default);
                    FDVLib.isyDBC.databasetype = databasetype;
                    FDVLib.cDBFunctions.debugdbtype = databasetype;
                }
                this.b_runtest = value;
            }
        }
        /// <summary>
        /// Seeds dtdebug with rows for stored queries that have no debug entry yet. Only values
        /// whose text starts with "select" are included, ignoring case and leading whitespace. Each
        /// existence check queries the database table, not the in-memory rows, so rows added
        /// earlier in the same run are not seen. The seeded rows store only the current text, the
        /// key and datosjekk; endret and wherebetingelse are not set.
        /// </summary>
        public void InsertNewToDebugTable()
        {
            // Only brukersporringer rows with indeks greater than zero are considered.
            DataTable dtt = HelpClasses.GetDataTable("select * from brukersporringer where indeks > 0");
            foreach (DataRow r in dtt.Rows)
            {
                if (r["sql_tekst"].ToString().ToLower().TrimStart().StartsWith("select"))
                {
                    // Key values have their quotes doubled for the SQL literal. indeks is checked
                    // as pk3, brukerid as pk1 and kategori as pk2, matching the keys RunCommand
                    // assigns.
                    if (HelpClasses.GetDBInt("select count(*) from debugsporringer where tabell = 'brukersporringer' and felt = 'sql_tekst' and pk3 = '" + r["indeks"].ToString().Replace("'", "''")
                     + "' and pk1 = '" + r["brukerid"].ToString().Replace("'", "''") +"' and pk2 = '" + r["kategori"].ToString().Replace("'", "''") + "'") == 0)
                    {
                        DataRow rd = dtdebug.NewRow();
                        rd["pk1"] = r["brukerid"].ToString();
                        rd["pk2"] = r["kategori"].ToString();
                        rd["pk3"] = r["indeks"].ToString();
                        rd["pk4"] = "null";
                        // The raw column value is copied without RemoveCharacters, unlike the text
                        // stored by RunCommand.
                        rd["sporringutvdb"] = r["sql_tekst"];
                        rd["tabell"] = "brukersporringer";
                        rd["felt"] = "sql_tekst";
                        rd["datosjekk"] = System.DateTime.Now;
                        dtdebug.Rows.Add(rd);

                    }
   
                }
            }
            dtt.Clear();
            dtt = null;

            // Each objektklassedefinisjon row can yield up to three debug rows, one for each of
            // select_kommando, listsql and samlemapper, each checked on its own.
            dtt = HelpClasses.GetDataTable("select * from objektklassedefinisjon");
            foreach (DataRow r in dtt.Rows)
            {
                if (r["select_kommando"].ToString().ToLower().TrimStart().StartsWith("select"))
                {
                    if (HelpClasses.GetDBInt("select count(*) from debugsporringer where tabell = 'objektklassedefinisjon' and felt = 'select_kommando' and pk1 = '" + r["kategori"].ToString().Replace("'", "''")
                        + "' and pk2 = '" + r["variant"].ToString().Replace("'", "''") + "' and pk3 = '" + r["child_kategori"].ToString().Replace("'", "''") + "' and pk4 = '" + r["ds_tabellnavn"].ToString().Replace("'", "''") + "'") == 0)
                    {
                        DataRow rd = dtdebug.NewRow();
                        rd["pk1"] = r["kategori"].ToString();
                        rd["pk2"] = r["variant"].ToString();
                        rd["pk3"] = r["child_kategori"].ToString();
                        rd["pk4"] = r["ds_tabellnavn"].ToString();
                        rd["sporringutvdb"] = r["select_kommando"];
                        rd["tabell"] = "objektklassedefinisjon";
                        rd["felt"] = "select_kommando";
                        rd["datosjekk"] = System.DateTime.Now;
                        dtdebug.Rows.Add(rd);

                    }
                }
                if (r["listsql"].ToString().ToLower().TrimStart().StartsWith("select"))
                {
                    if (HelpClasses.GetDBInt("select count(*) from debugsporringer where tabell = 'objektklassedefinisjon' and felt = 'listsql' and pk1 = '" + r["kategori"].ToString().Replace("'", "''")
                    + "' and pk2 = '" + r["variant"].ToString().Replace("'", "''") + "' and pk3 = '" + r["child_kategori"].ToString().Replace("'", "''") + "' and pk4 = '" + r["ds_tabellnavn"].ToString().Replace("'", "''") + "'") == 0)
                    {
                        DataRow rd = dtdebug.NewRow();
                        rd["pk1"] = r["kategori"].ToString();
                        rd["pk2"] = r["variant"].ToString();
                        rd["pk3"] = r["child_kategori"].ToString();
                        rd["pk4"] = r["ds_tabellnavn"].ToString();
                        rd["sporringutvdb"] = r["listsql"];
                        rd["tabell"] = "objektklassedefinisjon";
                        rd["felt"] = "listsql";
                        rd["datosjekk"] = System.DateTime.Now;
                        dtdebug.Rows.Add(rd);

                    }
                }
                if (r["samlemapper"].ToString().ToLower().TrimStart().StartsWith("select"))
                {
                    if (HelpClasses.GetDBInt("select count(*) from debugsporringer where tabell = 'objektklassedefinisjon' and felt = 'samlemapper' and pk1 = '" + r["kategori"].ToString().Replace("'", "''")
                    + "' and pk2 = '" + r["variant"].ToString().Replace("'", "''") + "' and pk3 = '" + r["child_kategori"].ToString().Replace("'", "''") + "' and pk4 = '" + r["ds_tabellnavn"].ToString().Replace("'", "''") + "'") == 0)
                    {
                        DataRow rd = dtdebug.NewRow();
                        rd["pk1"] = r["kategori"].ToString();
                        rd["pk2"] = r["variant"].ToString();
                        rd["pk3"] = r["child_kategori"].ToString();
                        rd["pk4"] = r["ds_tabellnavn"].ToString();
                        rd["sporringutvdb"] = r["samlemapper"];
                        rd["tabell"] = "objektklassedefinisjon";
                        rd["felt"] = "samlemapper";
                        rd["datosjekk"] = System.DateTime.Now;
                        dtdebug.Rows.Add(rd);

                    }
                }

            }
          
           
        }
        /// <summary>
        /// Ends test mode: closes both log writers and restores the FDVLib type fields from
        /// oldbtype. After that, the captured rows are written whenever dtdebug was loaded,
        /// whatever b_runtest is.
        /// </summary>
        public void SaveDebugTabell()
        {
            if (this.b_runtest)
            {
                streamnew.Close();
                streamorg.Close();
                FDVLib.isyDBC.databasetype = oldbtype;
                FDVLib.cDBFunctions.debugdbtype = oldbtype;
            }
            if (dtdebug != null)
            {
                // Inserts are run first and updates second, each on the same DataSet. A result
                // other than "OK" is shown in a message box, and the method carries on.
                HelpClasses.InsertIntoTable(ds, "debugsporringer");
                if (HelpClasses.ResultMessage != "OK")
                {
                    System.Windows.Forms.MessageBox.Show(HelpClasses.ResultMessage);

                }

                HelpClasses.UpdateTable(ds, "debugsporringer");
                if (HelpClasses.ResultMessage != "OK")
                {
                    System.Windows.Forms.MessageBox.Show(HelpClasses.ResultMessage);

                }
  
            }
            
        }

         /// <summary>
         /// Runs the configuration updates only when databasetype is exactly "SQLServer"; for any
         /// other type nothing happens. The table groups run in a fixed order, and the failure list
         /// is saved as sqlfeil.xml under the temp path only if at least one update failed.
         /// </summary>
         public void UpdateConfigTables()
        {
            if (databasetype == "SQLServer")
            {
                UpdateBrukersporringer();
                UpdateObjektklassedefinisjon();
                UpdateObjektledetekster();
                UpdateListledetekster();
                UpdateJT_Objsamlemapper();
                UpdateIsylov();
                UpdateObjektKonfig();
                if (dt != null)
                {
                    dt.WriteXml(cStartData.JTTempPath + "\\sqlfeil.xml");
                }
            }
         }
         public void UpdateBrukersporringer()
         {
             UpdateBrukerSporringer_SQL_Tekst();
             
         }
        /// <summary>
        /// Updates the three query columns of objektklassedefinisjon in turn: ListSQL, Samlemapper,
        /// then Select_Kommando.
        /// </summary>
        private void UpdateObjektklassedefinisjon()
        {
            UpdateObjektklassedefinisjon_ListSQL();
            UpdateObjektklassedefinisjon_Samlemapper();
            UpdateObjektklassedefinisjon_Select_Kommando();
        }
        private void UpdateObjektledetekster()
        {
            UpdateObjektledetekster_LovSQL();
            UpdateObjektledetekster_ValidateSQL();
        }
        /// <summary>
        /// Updates four listledetekster query columns in this order: DspSQL, ListSQL, ValidateSQL,
        /// then LovSQL.
        /// </summary>
        private void UpdateListledetekster()
        {
            UpdateListledetekster_DspSQL();
            UpdateListledetekster_ListSQL();
            UpdateListledetekster_ValidateSQL();
            UpdateListledetekster_LovSQL();
        }
        private void UpdateJT_Objsamlemapper()
        {
            UpdateJT_Objsamlemapper_SQL();
        }
        private void UpdateIsylov()
        {
            UpdateIsylov_LovSQL();
        }
        private void UpdateObjektKonfig()
        {
            UpdateObjektKonfigListSQL();
        }
    }
}
