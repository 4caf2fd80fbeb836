/*
 * Reads, builds and saves equipment condition rows in t160tilstander, and defines the commands and
 * in-memory table layout for their readings in t161tilstander_verdi. GetConditions fills a DataSet
 * either with one table or with seven tables split by paramnr, and every one of their names starts
 * with t160tilstander. The three Save_t160tilstander_ methods later walk each DataSet table whose
 * name is that prefix plus at most two characters. Before each write, the matching Set_ method
 * registers its SQL text and parameters on the shared activeconn, and the write then runs against
 * it. The load and save methods report the outcome as a returned string, "OK" on success, instead
 * of throwing.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Printing;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{
    public partial class cRelTables : IDisposable
    {
        /// <summary>
        /// Registers on activeconn the insert statement for the 30 stored columns of
        /// t160tilstander. The ? markers carry no names, so each NewParameter call must stay in the
        /// same position as its column in the text, and adding a column means adding it at the same
        /// place in both. The last argument is 0 for int and double parameters and a length for
        /// varchar2 and date ones. SaveNewEquipCond calls this right before InsertIntoTable.
        /// </summary>
        public void Set_t160tilstander_InsertCommand()
        {
            try
            {
                String s_sql1;
                s_sql1 = "Insert into t160tilstander (objectid, paramnr, uts_objectid, parent_code, extequippath, bim_id, vsnitt, def_verdi, nedre_verdi, ovre_verdi, siste_dato, siste_verdi, siste_verdinr, aksjon, aksjon_tekst_format, kode, beskrivelse, ant_vsnitt, plassering, hvamal, siste_x, siste_y, siste_z, init_x, init_y, init_z, bolttype, bolt_damhoyde, init_date, benevning) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_sql1);
                activeconn.NewParameter("Insert", "objectid", "int", (int)0);
                activeconn.NewParameter("Insert", "paramnr", "int", (int)0);
                activeconn.NewParameter("Insert", "uts_objectid", "int", (int)0);
                activeconn.NewParameter("Insert", "parent_code", "varchar2", (int)4000);
                activeconn.NewParameter("Insert", "extequippath", "varchar2", (int)2000);
                activeconn.NewParameter("Insert", "bim_id", "varchar2", (int)60);
                activeconn.NewParameter("Insert", "vsnitt", "double", (int)0);
                activeconn.NewParameter("Insert", "def_verdi", "double", (int)0);
                activeconn.NewParameter("Insert", "nedre_verdi", "double", (int)0);
                activeconn.NewParameter("Insert", "ovre_verdi", "double", (int)0);
                activeconn.NewParameter("Insert", "siste_dato", "date", (int)70);
                activeconn.NewParameter("Insert", "siste_verdi", "double", (int)0);
                activeconn.NewParameter("Insert", "siste_verdinr", "int", (int)0);
                activeconn.NewParameter("Insert", "aksjon", "varchar2", (int)10);
                activeconn.NewParameter("Insert", "aksjon_tekst_format", "varchar2", (int)10);
                activeconn.NewParameter("Insert", "kode", "varchar2", (int)30);
                activeconn.NewParameter("Insert", "beskrivelse", "varchar2", (int)255);
                activeconn.NewParameter("Insert", "ant_vsnitt", "int", (int)0);
                activeconn.NewParameter("Insert", "plassering", "varchar2", (int)255);
                activeconn.NewParameter("Insert", "hvamal", "varchar2", (int)3);
                activeconn.NewParameter("Insert", "siste_x", "double", (int)0);
                activeconn.NewParameter("Insert", "siste_y", "double", (int)0);
                activeconn.NewParameter("Insert", "siste_z", "double", (int)0);
                activeconn.NewParameter("Insert", "init_x", "double", (int)0);
                activeconn.NewParameter("Insert", "init_y", "double", (int)0);
                activeconn.NewParameter("Insert", "init_z", "double", (int)0);
                activeconn.NewParameter("Insert", "bolttype", "varchar2", (int)3);
                activeconn.NewParameter("Insert", "bolt_damhoyde", "double", (int)0);
                activeconn.NewParameter("Insert", "init_date", "date", (int)70);
                activeconn.NewParameter("Insert", "benevning", "varchar2", (int)40);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Uses the same 30 columns as the insert, plus a 31st marker in the where clause. objectid
        /// is therefore registered twice: first with NewParameterNew for the set list, and last
        /// with NewParameterOld for "where objectid = ?", matching the first and last markers.
        /// Moving any call out of its place would shift every later value onto the wrong column.
        /// </summary>
        public void Set_t160tilstander_UpdateCommand()
        {
            try
            {
                String s_sql1;
                s_sql1 = "Update t160tilstander set objectid = ?, paramnr = ?, uts_objectid = ?, parent_code = ?, extequippath = ?, bim_id = ?, vsnitt = ?, def_verdi = ?, nedre_verdi = ?, ovre_verdi = ?, siste_dato = ?, siste_verdi = ?, siste_verdinr = ?, aksjon = ?, aksjon_tekst_format = ?, kode = ?, beskrivelse = ?, ant_vsnitt = ?, plassering = ?, hvamal = ?, siste_x = ?, siste_y = ?, siste_z = ?, init_x = ?, init_y = ?, init_z = ?, bolttype = ?, bolt_damhoyde = ?, init_date = ?, benevning = ? where objectid = ?";
                activeconn.NewUpdateCommand(s_sql1);
                activeconn.NewParameterNew("Update", "objectid", "int", (int)0);
                activeconn.NewParameter("Update", "paramnr", "int", (int)0);
                activeconn.NewParameter("Update", "uts_objectid", "int", (int)0);
                activeconn.NewParameter("Update", "parent_code", "varchar2", (int)4000);
                activeconn.NewParameter("Update", "extequippath", "varchar2", (int)2000);
                activeconn.NewParameter("Update", "bim_id", "varchar2", (int)60);
                activeconn.NewParameter("Update", "vsnitt", "double", (int)0);
                activeconn.NewParameter("Update", "def_verdi", "double", (int)0);
                activeconn.NewParameter("Update", "nedre_verdi", "double", (int)0);
                activeconn.NewParameter("Update", "ovre_verdi", "double", (int)0);
                activeconn.NewParameter("Update", "siste_dato", "date", (int)70);
                activeconn.NewParameter("Update", "siste_verdi", "double", (int)0);
                activeconn.NewParameter("Update", "siste_verdinr", "int", (int)0);
                activeconn.NewParameter("Update", "aksjon", "varchar2", (int)10);
                activeconn.NewParameter("Update", "aksjon_tekst_format", "varchar2", (int)10);
                activeconn.NewParameter("Update", "kode", "varchar2", (int)30);
                activeconn.NewParameter("Update", "beskrivelse", "varchar2", (int)255);
                activeconn.NewParameter("Update", "ant_vsnitt", "int", (int)0);
                activeconn.NewParameter("Update", "plassering", "varchar2", (int)255);
                activeconn.NewParameter("Update", "hvamal", "varchar2", (int)3);
                activeconn.NewParameter("Update", "siste_x", "double", (int)0);
                activeconn.NewParameter("Update", "siste_y", "double", (int)0);
                activeconn.NewParameter("Update", "siste_z", "double", (int)0);
                activeconn.NewParameter("Update", "init_x", "double", (int)0);
                activeconn.NewParameter("Update", "init_y", "double", (int)0);
                activeconn.NewParameter("Update", "init_z", "double", (int)0);
                activeconn.NewParameter("Update", "bolttype", "varchar2", (int)3);
                activeconn.NewParameter("Update", "bolt_damhoyde", "double", (int)0);
                activeconn.NewParameter("Update", "init_date", "date", (int)70);
                activeconn.NewParameter("Update", "benevning", "varchar2", (int)40);
                activeconn.NewParameterOld("Update", "objectid", "int", (int)0);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Adds to ds_object an empty table named s_tablename with the stored t160tilstander
        /// columns plus four text columns (def_verdi_string, nedre_verdi_string, ovre_verdi_string,
        /// siste_verdi_string) that no statement in this class writes. The save methods copy the
        /// first three into their double columns before saving. siste_verdi_string is not read
        /// anywhere here.
        /// </summary>
        public void t160tilstander_DataSet(ref DataSet ds_object, String s_tablename)
        {
            try
            {
                DataTable dt_tableobject = new DataTable(s_tablename);

                dt_tableobject.Columns.Add(new DataColumn("objectid", typeof(System.Int32)));
                dt_tableobject.Columns.Add(new DataColumn("paramnr", typeof(System.Int32)));
                dt_tableobject.Columns.Add(new DataColumn("uts_objectid", typeof(System.Int32)));
                dt_tableobject.Columns.Add(new DataColumn("parent_code", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("extequippath", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("bim_id", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("vsnitt", typeof(System.Double)));
                dt_tableobject.Columns.Add(new DataColumn("def_verdi", typeof(System.Double)));
                // Text twin of def_verdi. Save_t160tilstander_update and
                // Save_t160tilstander_insert move its value into def_verdi before the table is
                // written.
                dt_tableobject.Columns.Add(new DataColumn("def_verdi_string", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("nedre_verdi", typeof(System.Double)));
                dt_tableobject.Columns.Add(new DataColumn("nedre_verdi_string", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("ovre_verdi", typeof(System.Double)));
                dt_tableobject.Columns.Add(new DataColumn("ovre_verdi_string", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("siste_dato", typeof(System.DateTime)));
                dt_tableobject.Columns.Add(new DataColumn("siste_verdi", typeof(System.Double)));
                dt_tableobject.Columns.Add(new DataColumn("siste_verdi_string", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("siste_verdinr", typeof(System.Int32)));
                dt_tableobject.Columns.Add(new DataColumn("aksjon", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("aksjon_tekst_format", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("kode", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("beskrivelse", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("ant_vsnitt", typeof(System.Int32)));
                dt_tableobject.Columns.Add(new DataColumn("plassering", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("hvamal", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("siste_x", typeof(System.Double)));
                dt_tableobject.Columns.Add(new DataColumn("siste_y", typeof(System.Double)));
                dt_tableobject.Columns.Add(new DataColumn("siste_z", typeof(System.Double)));
                dt_tableobject.Columns.Add(new DataColumn("init_x", typeof(System.Double)));
                dt_tableobject.Columns.Add(new DataColumn("init_y", typeof(System.Double)));
                dt_tableobject.Columns.Add(new DataColumn("init_z", typeof(System.Double)));
                dt_tableobject.Columns.Add(new DataColumn("bolttype", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("bolt_damhoyde", typeof(System.Double)));
                dt_tableobject.Columns.Add(new DataColumn("init_date", typeof(System.DateTime)));
                dt_tableobject.Columns.Add(new DataColumn("benevning", typeof(System.String)));

                // The table is added only after all its columns exist, so a failure while building
                // leaves ds_object without a half-built table.
                ds_object.Tables.Add(dt_tableobject);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Loads the conditions of one object, matched on uts_objectid, into ds_object. With
        /// b_allconinonelist true, every row goes into one table named t160tilstander. Otherwise
        /// each paramnr group gets its own table, so the table names the save and delete methods
        /// look for are decided here. Returns "OK" or the first error text, and tables loaded
        /// before an error stay in ds_object.
        /// </summary>
        public string GetConditions(ref DataSet ds_object, bool b_allconinonelist, string s_objectid)
        {
            // Starts as "OK" so that a run where no select fails returns it unchanged.
            string s_message = "OK";
            try
            {
                // Parsing and reformatting the id turns, for example, " 042" into "42" before it
                // is joined into the where clauses. Text that is not an integer throws
                // FormatException here, nothing is queried, and its message is returned.
                s_objectid = int.Parse(s_objectid).ToString();
                // Runs seven selects, one per table: paramnr -3 into _s, -4 to -8 into _l, _d, _v,
                // _n and _p, and everything above -3 into the unsuffixed table. A paramnr below -8
                // falls in none of them and is loaded only by the one-list branch.
                if (b_allconinonelist == false)
                {
                    //Vannrett snitt.
                    s_message = activeconn.GetDataSet(ds_object, "t160tilstander_s", Select_t160tilstander + " where paramnr = -3 and uts_objectid = " + s_objectid);
                    // Each load is checked at once, so a failure skips the remaining selects and
                    // the DatabaseException carries the text to the catch that returns it.
                    if (s_message != "OK")
                        throw new DatabaseException(s_message);
                    // Ordinary conditions, for example paramnr 0 or 12, land in the plain
                    // t160tilstander table, which Save_t160tilstander_delete treats apart from the
                    // suffixed tables.
                    s_message = activeconn.GetDataSet(ds_object, "t160tilstander", Select_t160tilstander + " where paramnr > -3 and uts_objectid = " + s_objectid);
                    if (s_message != "OK")
                        throw new DatabaseException(s_message);
                    s_message = activeconn.GetDataSet(ds_object, "t160tilstander_l", Select_t160tilstander + " where paramnr = -4 and uts_objectid = " + s_objectid);
                    if (s_message != "OK")
                        throw new DatabaseException(s_message);
                    s_message = activeconn.GetDataSet(ds_object, "t160tilstander_d", Select_t160tilstander + " where paramnr = -5 and uts_objectid = " + s_objectid);
                    if (s_message != "OK")
                        throw new DatabaseException(s_message);
                     s_message = activeconn.GetDataSet(ds_object, "t160tilstander_v", Select_t160tilstander + " where paramnr = -6 and uts_objectid = " + s_objectid);
                    if (s_message != "OK")
                        throw new DatabaseException(s_message);
                    s_message = activeconn.GetDataSet(ds_object, "t160tilstander_n", Select_t160tilstander + " where paramnr = -7 and uts_objectid = " + s_objectid);
                    if (s_message != "OK")
                        throw new DatabaseException(s_message);
                    s_message = activeconn.GetDataSet(ds_object, "t160tilstander_p", Select_t160tilstander + " where paramnr = -8 and uts_objectid = " + s_objectid);
                    if (s_message != "OK")
                        throw new DatabaseException(s_message);
                 }
                else
                {
                    // One table holds every paramnr of the object, including the negative ones
                    // that the other branch splits out.
                    s_message = activeconn.GetDataSet(ds_object, "t160tilstander", Select_t160tilstander + " where uts_objectid = " + s_objectid);
                    if (s_message != "OK")
                        throw new DatabaseException(s_message);
                }
           }
            catch (DatabaseException d)
            {
                s_message = d.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_message = e.Message;
            }
            return s_message;
        }

        /// <summary>
        /// Writes the changes of one condition table through the t160tilstander update command.
        /// Registering the command here, right before UpdateTable, keeps statement and write
        /// together in one call, so callers need no Set_ call of their own. dt_resjob is passed by
        /// ref but never reassigned.
        /// </summary>
        private string SaveUpdatedEquipCond(ref DataTable dt_resjob)
        {
            string s_message;
            try
            {
                Set_t160tilstander_UpdateCommand();
                s_message = activeconn.UpdateTable(dt_resjob);
                if (s_message != "OK")
                    throw new DatabaseException(s_message);

            }
            catch (DatabaseException d)
            {
                s_message = d.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_message = e.Message;
            }
            return s_message;
        }

        /// <summary>
        /// Prepares the Added rows of one table, inserts them with a single InsertIntoTable call,
        /// and then copies each new row's aksjon_tekst in from t159tilstandsparam. Preparing gives
        /// a row an objectid if it has none, fills uts_objectid from s_objid, and fixes the text
        /// format. It also records the objectid and paramnr pair that the copy needs later.
        /// </summary>
        private string SaveNewEquipCond(ref DataTable dt_resjob, String s_objid)
        {
            // The DataTable's own name may be a suffixed list such as "t160tilstander_l"; the BLOB
            // copy targets the database table t160tilstander.
            string s_message;
            try
            {
                DataRow dr_newcond;
                // Holds tempadded items in row order, each pairing a new row's objectid (Tilst)
                // with its paramnr (Verdi).
                ArrayList a_tempadd = new ArrayList();
                for (int i = 0; i < dt_resjob.Rows.Count; i++)
                {
                    dr_newcond = dt_resjob.Rows[i];
                    if (dr_newcond.RowState == DataRowState.Added)
                    {
                        // An unset objectid is DBNull, whose ToString is empty, so only rows
                        // without an id get one; a row that already holds, say, 512 keeps it.
                        if (dr_newcond["objectid"].ToString().Length == 0)
                        {
                            int i_newid = 0;
                            // A failure here stops before anything is inserted, but rows earlier
                            // in the loop keep the ids already written into them.
                            s_message = activeconn.NextObjectId(ref i_newid);
                            if (s_message != "OK")
                                throw new DatabaseException(s_message);
                            dr_newcond["objectid"] = i_newid;
                        }
                        // uts_objectid is filled only when the row lacks one and s_objid is not
                        // empty. Assigning the string "42" to the Int32 column stores 42. A
                        // non-numeric s_objid makes the assignment throw, and its message is
                        // returned.
                        if ((dr_newcond["uts_objectid"].ToString().Length == 0) && s_objid.Length > 0)
                        {
                            dr_newcond["uts_objectid"] = s_objid;
                        }
                        // Every new row is marked "rtf", the same format passed to the BLOB copy
                        // below.
                        dr_newcond["aksjon_tekst_format"] = "rtf";
                        dr_newcond.EndEdit();
                        tempadded temp_object = new tempadded();
                        // The ids are turned into strings here because TransferOneBLOB takes
                        // string arrays.
                        temp_object.Tilst = cFunctions.ObjectIdToString(dr_newcond["objectid"]);
                        temp_object.Verdi = cFunctions.ObjectIdToString(dr_newcond["paramnr"]);
                        a_tempadd.Add(temp_object);
                    }
                }
                // The insert command is registered just before the one InsertIntoTable call that
                // writes all prepared rows of this table.
                Set_t160tilstander_InsertCommand();
                s_message = activeconn.InsertIntoTable(dt_resjob);
                if (s_message != "OK")
                    throw new DatabaseException(s_message);
                // The copies run only after a successful insert, so each target row already exists
                // in t160tilstander.
                for (int j = 0; j < a_tempadd.Count; j++)
                {
                    // Each call copies one BLOB, so both arrays hold a single id.
                    string[] s_tilstver1_objectid = new string[1] { ((tempadded)a_tempadd[j]).Tilst };
                    string[] s_tilstver1_verdinr = new string[1] { ((tempadded)a_tempadd[j]).Verdi };
                    // For each new row, aksjon_tekst is copied from the t159tilstandsparam row
                    // whose id equals the paramnr into the new row in t160tilstander. The first
                    // failure stops the loop, and the rows already inserted stay.
                    s_message = cDBDoc.TransferOneBLOB(activeconn, s_tilstver1_verdinr, "t159tilstandsparam", "aksjon_tekst", s_tilstver1_objectid, "t160tilstander", "aksjon_tekst", "rtf");
                    if (s_message != "OK")
                        throw new DatabaseException(s_message);
                }
            }
            catch (DatabaseException d)
            {
                s_message = d.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_message = e.Message;
            }

            return s_message;
        }

        /// <summary>
        /// Saves modified condition rows of every condition table in ds_object. For each table
        /// whose name passes the check, it first moves edited text values into their double columns
        /// and then writes the table through SaveUpdatedEquipCond. Tables are saved one by one; a
        /// failure stops the walk, and tables saved before it stay saved.
        /// </summary>
        public string Save_t160tilstander_update(ref DataSet ds_object)
        {
            String s_message = "OK";
            try
            {
                // Tables are visited in DataSet order, and a table whose name fails the test below
                // is skipped without a message.
                for (int i = 0; i < ds_object.Tables.Count; i++)
                {
                    DataTable dt_resjob = ds_object.Tables[i];
                    // Names of 14 to 16 characters that start with t160tilstander in any case
                    // pass, for example "t160tilstander" and "T160tilstander_l".
                    // "t160tilstander_xyz" (18 characters) and "t161tilstander_verdi" do not. The
                    // length tests come first, so Substring(0, 14) never runs on a shorter name.
                    if (dt_resjob.TableName.Length > 13 && dt_resjob.TableName.Length < 17 && dt_resjob.TableName.Substring(0,14).ToLower() == "t160tilstander" && dt_resjob != null)
                    {
                        for (int j = 0; j < dt_resjob.Rows.Count; j++)
                        {
                            // change the row
                            DataRow dr_row = dt_resjob.Rows[j];
                            // Only Modified rows get their text values moved; Added rows are
                            // handled by Save_t160tilstander_insert.
                            if (dr_row.RowState == DataRowState.Modified)
                            {
                                // The text is copied only when it changed from its original and
                                // also differs from the number's own text. Example: def_verdi 2.5,
                                // shown as "2.5" and edited to "3", passes both tests, and
                                // def_verdi becomes 3.0 through the column's conversion. Text
                                // cleared to "" sets DBNull. Non-numeric text makes the assignment
                                // throw, and its message is returned before this table is saved.
                                if (dr_row["def_verdi_string"].ToString() != dr_row["def_verdi_string", DataRowVersion.Original].ToString() && dr_row["def_verdi_string"].ToString() != dr_row["def_verdi"].ToString())
                                {
                                    if (dr_row["def_verdi_string"].ToString().Length > 0)
                                        dr_row["def_verdi"] = dr_row["def_verdi_string"];
                                    else
                                        dr_row["def_verdi"] = DBNull.Value;
                                }
                                // Applies the same rule to nedre_verdi and nedre_verdi_string.
                                if (dr_row["nedre_verdi_string"].ToString() != dr_row["nedre_verdi_string", DataRowVersion.Original].ToString() && dr_row["nedre_verdi_string"].ToString() != dr_row["nedre_verdi"].ToString())
                                {
                                    if (dr_row["nedre_verdi_string"].ToString().Length > 0)
                                        dr_row["nedre_verdi"] = dr_row["nedre_verdi_string"];
                                    else
                                        dr_row["nedre_verdi"] = DBNull.Value;
                                }
                                // Applies the same rule to ovre_verdi and ovre_verdi_string.
                                if (dr_row["ovre_verdi_string"].ToString() != dr_row["ovre_verdi_string", DataRowVersion.Original].ToString() && dr_row["ovre_verdi_string"].ToString() != dr_row["ovre_verdi"].ToString())
                                {
                                    if (dr_row["ovre_verdi_string"].ToString().Length > 0)
                                        dr_row["ovre_verdi"] = dr_row["ovre_verdi_string"];
                                    else
                                        dr_row["ovre_verdi"] = DBNull.Value;
                                }
                                dr_row.EndEdit();
                           }
                        }
                        // The whole table is passed, so every row change it holds reaches
                        // UpdateTable, not only the rows adjusted above.
                        s_message = SaveUpdatedEquipCond(ref dt_resjob);
                        if (s_message != "OK")
                            throw new DatabaseException(s_message);
                    }
                }
            }
            catch (DatabaseException d)
            {
                s_message = d.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_message = e.Message;
            }
            return s_message;
        }

        /// <summary>
        /// Counterpart of the update save for Added rows. Their non-empty text values are copied
        /// into the double columns, and each table then goes through SaveNewEquipCond, which
        /// assigns ids, inserts the rows and copies action texts. s_objid is handed on to fill
        /// uts_objectid on new rows that lack it.
        /// </summary>
        public string Save_t160tilstander_insert(ref DataSet ds_object, String s_objid)
        {
            String s_message = "OK";
            try
            {
                for (int i = 0; i < ds_object.Tables.Count; i++)
                {
                    DataTable dt_resjob = ds_object.Tables[i];
                    if (dt_resjob.TableName.Length > 13 && dt_resjob.TableName.Length < 17 && dt_resjob.TableName.Substring(0, 14).ToLower() == "t160tilstander" && dt_resjob != null)
                    {
                        for (int j = 0; j < dt_resjob.Rows.Count; j++)
                        {
                            // change the row
                            DataRow dr_row = dt_resjob.Rows[j];
                            // Only Added rows are changed here; Modified rows are left for
                            // Save_t160tilstander_update.
                            if (dr_row.RowState == DataRowState.Added)
                            {
                                // Unlike the update path, empty text leaves the double column as
                                // it is instead of clearing it, so a new row whose def_verdi was
                                // set directly keeps that value.
                                if (dr_row["def_verdi_string"].ToString().Length > 0)
                                    dr_row["def_verdi"] = dr_row["def_verdi_string"];
                                if (dr_row["nedre_verdi_string"].ToString().Length > 0)
                                    dr_row["nedre_verdi"] = dr_row["nedre_verdi_string"];
                                if (dr_row["ovre_verdi_string"].ToString().Length > 0)
                                    dr_row["ovre_verdi"] = dr_row["ovre_verdi_string"];
                                dr_row.EndEdit();
                            }
                            }
                        // SaveNewEquipCond prepares only Added rows but passes the whole table to
                        // InsertIntoTable.
                        s_message = SaveNewEquipCond(ref dt_resjob, s_objid);
                        if (s_message != "OK")
                            throw new DatabaseException(s_message);
                    }
                }
            }
            catch (DatabaseException d)
            {
                s_message = d.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_message = e.Message;
            }
            return s_message;
        }

        /// <summary>
        /// Deletes the rows marked Deleted in every condition table of ds_object, removing their
        /// readings first. With b_fromeq true, readings are removed without a question. Otherwise
        /// the user is asked once, at the first deleted row that has readings, and that answer
        /// holds for the rest of the call across all tables. Any answer other than "Yes" throws a
        /// DatabaseException built from an empty message, which ends the call while tables handled
        /// earlier stay deleted.
        /// </summary>
        public string Save_t160tilstander_delete(ref DataSet ds_object, bool b_fromeq)
        {
            String s_message = "OK";
            // Holds "Undefined" until b_fromeq sets "Yes" or the user answers, so later rows can
            // tell whether the question was already asked.
            String s_yesdelete = "Undefined";
            if (b_fromeq)
            {
                s_yesdelete = "Yes";
            }
            int i_paramnr = 0;
            try
            {
                for (int i = 0; i < ds_object.Tables.Count; i++)
                {
                    DataTable dt_resjob = ds_object.Tables[i];
                    if (dt_resjob.TableName.Length > 13 && dt_resjob.TableName.Length < 17 && dt_resjob.TableName.Substring(0, 14).ToLower() == "t160tilstander" && dt_resjob != null)
                    {
                        // b_dponly stays true while every deleted row so far has a paramnr from -8
                        // to -4, and also when the table has no deleted row at all; al_dprows
                        // collects those rows.
                        bool b_dponly = true;
                        ArrayList al_dprows = new ArrayList();
                        for (int j = 0; j < dt_resjob.Rows.Count; j++)
                        {
                            // change the row
                            DataRow dr_row = dt_resjob.Rows[j];
                            // paramnr is read from the database by the row's original objectid, so
                            // it works for deleted rows too, whose current values can no longer be
                            // read. Each deleted row's own paramnr decides whether it is a link,
                            // drawing, location or photo row.
                            s_message = activeconn.GetInteger("select paramnr from t160tilstander where objectid =  " + dr_row["objectid", DataRowVersion.Original].ToString(), ref i_paramnr);
                            if (s_message != "OK")
                                throw new DatabaseException(s_message);
                            // CondReadingsExists is reached only for deleted rows, because &&
                            // stops at a false RowState test.
                            if (dr_row.RowState == DataRowState.Deleted && cCondition.CondReadingsExists(activeconn, dr_row["objectid", DataRowVersion.Original].ToString()))
                            {
                                if (s_yesdelete == "Undefined")
                                {
                                    // paramnr -8 to -4 gets the ASKMEASURDATADELETE question, and
                                    // any other paramnr the ASKCONDREADINGDELETE one.
                                    if ((i_paramnr > -9 && i_paramnr < -3))
                                        s_yesdelete = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKMEASURDATADELETE"), cStartData.JTAppMainName);
                                    else
                                        s_yesdelete = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKCONDREADINGDELETE"), cStartData.JTAppMainName);
                                }
                                // Readings go before the row itself, and a failed removal stops
                                // the call before this table sends any delete.
                                if (s_yesdelete == "Yes")
                                {
                                    s_message = cCondition.DeleteCondReadings(activeconn, dr_row["objectid", DataRowVersion.Original].ToString());
                                    if (s_message != "OK")
                                        throw new DatabaseException(s_message);
                                }
                                else
                                    throw new DatabaseException("");
                            }
                            // For example, deleted rows with paramnr -5 and 10 put one row in
                            // al_dprows and set b_dponly to false.
                            if (dr_row.RowState == DataRowState.Deleted)
                            {
                                if (i_paramnr > -9 && i_paramnr < -3)
                                    al_dprows.Add(dr_row);
                                else
                                    b_dponly = false;
                            }
                        }
                        // Upper-casing the name lets the comparisons below ignore case.
                        string s_tablename = dt_resjob.TableName.ToString().ToUpper();
                        // Tells whether this table may send a delete when only rows with paramnr
                        // -8 to -4 are marked. With DeleteDPFromEquipment true, it is false for
                        // the _d, _v, _l, _n and _p tables and true for any other passing name,
                        // such as t160tilstander and t160tilstander_s. With it false, it is true
                        // for every name except t160tilstander.
                        bool b_dptable = DeleteDPFromEquipment
                            ? s_tablename != "T160TILSTANDER_D" && s_tablename != "T160TILSTANDER_V" && s_tablename != "T160TILSTANDER_L" && s_tablename != "T160TILSTANDER_N" && s_tablename != "T160TILSTANDER_P"
                            : s_tablename != "T160TILSTANDER";
                        // When other rows are deleted too, the whole table is deleted, so the link,
                        // drawing, location and photo rows that another table deletes are taken out first.
                        if (!b_dponly && !b_dptable)
                        {
                            // AcceptChanges on a Deleted row removes it from the table, so
                            // DeleteFromTable below no longer sees it and its database record
                            // stays. The loop walks al_dprows, not dt_resjob.Rows, so removing
                            // rows does not disturb it.
                            foreach (DataRow dr_dp in al_dprows)
                                dr_dp.AcceptChanges();
                        }
                        // When only link, drawing, location or photo rows are deleted, whether the
                        // delete is sent depends on which table name is being processed.
                        if (b_dponly)
                        {
                            // A table that may not send deletes leaves its Deleted rows unsent.
                            // For example, with DeleteDPFromEquipment true, deleting only a
                            // paramnr -4 row from t160tilstander_l sends nothing here, and the row
                            // stays marked Deleted in that table.
                            if (b_dptable)
                            {
                                Set_t160tilstander_DeleteCommand();
                                s_message = activeconn.DeleteFromTable(dt_resjob);
                                if (s_message != "OK")
                                    throw new DatabaseException(s_message);
                            }
                        }
                        else
                        {
                            // Ordinary conditions, with a paramnr outside -8 to -4, are always
                            // deleted from whatever list table they came from.
                            Set_t160tilstander_DeleteCommand();
                            s_message = activeconn.DeleteFromTable(dt_resjob);
                            if (s_message != "OK")
                                throw new DatabaseException(s_message);
                        }
                    }
                }
            }
            catch (DatabaseException d)
            {
                s_message = d.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_message = e.Message;
            }
            return s_message;
        }

        /// <summary>
        /// Read-only access to stored select text for t161tilstander_verdi; the three properties
        /// differ only in which field they return.
        /// </summary>
        public string Select_t161tilstander_verdi_equip
        {
            get
            {
                return sel_t161tilstander_verdi_equip;
            }
        }

        public string Select_t161tilstander_verdi_male
        {
            get
            {
                return sel_t161tilstander_verdi_male;
            }
        }

        public string Select_t161tilstander_verdi
        {
            get
            {
                return sel_t161tilstander_verdi;
            }
        }

        /// <summary>
        /// Registers the delete statement for t161tilstander_verdi, whose rows are matched on the
        /// pair tilst_objectid and verdinr. Both are registered with NewParameterOld, in the same
        /// order as their ? markers.
        /// </summary>
        public void Set_t161tilstander_verdi_DeleteCommand()
        {
            try
            {
                String s_sql1;
                s_sql1 = "Delete from  t161tilstander_verdi where tilst_objectid = ? and verdinr = ?";
                activeconn.NewDeleteCommand(s_sql1);
                activeconn.NewParameterOld("Delete", "tilst_objectid", "int", (int)0);
                activeconn.NewParameterOld("Delete", "verdinr", "int", (int)0);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Registers the insert statement for the 19 stored columns of t161tilstander_verdi. The
        /// parameters must follow the order of the unnamed ? markers, the same rule as the
        /// t160tilstander insert.
        /// </summary>
        public void Set_t161tilstander_verdi_InsertCommand()
        {
            try
            {
                String s_sql1;
                s_sql1 = "Insert into t161tilstander_verdi (tilst_objectid, verdinr, job_objectid, avlest_dato, avlest_av, verdi, verdi_tekst, avvik_tekst, nyjobb_objectid, nyfeil_objectid, sortering, aksjon_tekst_format, begrunnelse_tekst_format, vis_arbordr, x_verdi, y_verdi, z_verdi, kort_beskrivelse, mobile_id) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_sql1);
                activeconn.NewParameter("Insert", "tilst_objectid", "int", (int)0);
                activeconn.NewParameter("Insert", "verdinr", "int", (int)0);
                activeconn.NewParameter("Insert", "job_objectid", "int", (int)0);
                activeconn.NewParameter("Insert", "avlest_dato", "date", (int)70);
                activeconn.NewParameter("Insert", "avlest_av", "varchar2", (int)10);
                activeconn.NewParameter("Insert", "verdi", "double", (int)0);
                activeconn.NewParameter("Insert", "verdi_tekst", "varchar2", (int)4000);
                activeconn.NewParameter("Insert", "avvik_tekst", "varchar2", (int)4000);
                activeconn.NewParameter("Insert", "nyjobb_objectid", "int", (int)0);
                activeconn.NewParameter("Insert", "nyfeil_objectid", "int", (int)0);
                activeconn.NewParameter("Insert", "sortering", "int", (int)0);
                activeconn.NewParameter("Insert", "aksjon_tekst_format", "varchar2", (int)10);
                activeconn.NewParameter("Insert", "begrunnelse_tekst_format", "varchar2", (int)10);
                activeconn.NewParameter("Insert", "vis_arbordr", "varchar2", (int)1);
                activeconn.NewParameter("Insert", "x_verdi", "double", (int)0);
                activeconn.NewParameter("Insert", "y_verdi", "double", (int)0);
                activeconn.NewParameter("Insert", "z_verdi", "double", (int)0);
                activeconn.NewParameter("Insert", "kort_beskrivelse", "varchar2", (int)4000);
                activeconn.NewParameter("Insert", "mobile_id", "varchar2", (int)60);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Both key columns appear twice, 21 markers in all. NewParameterNew registers
        /// tilst_objectid and verdinr at the start of the set list, and NewParameterOld registers
        /// the same pair at the end for the where clause. Every call must keep its position.
        /// </summary>
        public void Set_t161tilstander_verdi_UpdateCommand()
        {
            try
            {
                String s_sql1;
                s_sql1 = "Update t161tilstander_verdi set tilst_objectid = ?, verdinr = ?, job_objectid = ?, avlest_dato = ?, avlest_av = ?, verdi = ?, verdi_tekst = ?, avvik_tekst = ?, nyjobb_objectid = ?, nyfeil_objectid = ?, sortering = ?, aksjon_tekst_format = ?, begrunnelse_tekst_format = ?, vis_arbordr = ?, x_verdi = ?, y_verdi = ?, z_verdi = ?, kort_beskrivelse = ?, mobile_id = ? where tilst_objectid = ? and verdinr = ?";
                activeconn.NewUpdateCommand(s_sql1);
                activeconn.NewParameterNew("Update", "tilst_objectid", "int", (int)0);
                activeconn.NewParameterNew("Update", "verdinr", "int", (int)0);
                activeconn.NewParameter("Update", "job_objectid", "int", (int)0);
                activeconn.NewParameter("Update", "avlest_dato", "date", (int)70);
                activeconn.NewParameter("Update", "avlest_av", "varchar2", (int)10);
                activeconn.NewParameter("Update", "verdi", "double", (int)0);
                activeconn.NewParameter("Update", "verdi_tekst", "varchar2", (int)4000);
                activeconn.NewParameter("Update", "avvik_tekst", "varchar2", (int)4000);
                activeconn.NewParameter("Update", "nyjobb_objectid", "int", (int)0);
                activeconn.NewParameter("Update", "nyfeil_objectid", "int", (int)0);
                activeconn.NewParameter("Update", "sortering", "int", (int)0);
                activeconn.NewParameter("Update", "aksjon_tekst_format", "varchar2", (int)10);
                activeconn.NewParameter("Update", "begrunnelse_tekst_format", "varchar2", (int)10);
                activeconn.NewParameter("Update", "vis_arbordr", "varchar2", (int)1);
                activeconn.NewParameter("Update", "x_verdi", "double", (int)0);
                activeconn.NewParameter("Update", "y_verdi", "double", (int)0);
                activeconn.NewParameter("Update", "z_verdi", "double", (int)0);
                activeconn.NewParameter("Update", "kort_beskrivelse", "varchar2", (int)4000);
                activeconn.NewParameter("Update", "mobile_id", "varchar2", (int)60);
                activeconn.NewParameterOld("Update", "tilst_objectid", "int", (int)0);
                activeconn.NewParameterOld("Update", "verdinr", "int", (int)0);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Adds an empty readings table with the 19 stored columns of t161tilstander_verdi plus
        /// columns that no statement here writes: uts_objectid, paramnr, tilst_objectid_tekst,
        /// verdi_string, newvalue, defectaction, limitstatus, beskrivelse, k1 to k10 and
        /// equiprel_fetched. Those extra columns are left out of the insert and update commands
        /// above.
        /// </summary>
        public void t161tilstander_verdi_DataSet(ref DataSet ds_object, String s_tablename)
        {
            try
            {
                DataTable dt_tableobject = new DataTable(s_tablename);

                dt_tableobject.Columns.Add(new DataColumn("uts_objectid", typeof(System.Int32)));
                dt_tableobject.Columns.Add(new DataColumn("paramnr", typeof(System.Int32)));
                dt_tableobject.Columns.Add(new DataColumn("tilst_objectid", typeof(System.Int32)));
                dt_tableobject.Columns.Add(new DataColumn("tilst_objectid_tekst", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("verdinr", typeof(System.Int32)));
                dt_tableobject.Columns.Add(new DataColumn("job_objectid", typeof(System.Int32)));
                dt_tableobject.Columns.Add(new DataColumn("avlest_dato", typeof(System.DateTime)));
                dt_tableobject.Columns.Add(new DataColumn("avlest_av", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("verdi", typeof(System.Double)));
                dt_tableobject.Columns.Add(new DataColumn("verdi_string", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("verdi_tekst", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("avvik_tekst", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("nyjobb_objectid", typeof(System.Int32)));
                dt_tableobject.Columns.Add(new DataColumn("nyfeil_objectid", typeof(System.Int32)));
                dt_tableobject.Columns.Add(new DataColumn("sortering", typeof(System.Int32)));
                dt_tableobject.Columns.Add(new DataColumn("aksjon_tekst_format", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("begrunnelse_tekst_format", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("vis_arbordr", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("newvalue", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("defectaction", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("limitstatus", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("x_verdi", typeof(System.Double)));
                dt_tableobject.Columns.Add(new DataColumn("y_verdi", typeof(System.Double)));
                dt_tableobject.Columns.Add(new DataColumn("z_verdi", typeof(System.Double)));
                dt_tableobject.Columns.Add(new DataColumn("kort_beskrivelse", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("mobile_id", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("beskrivelse", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("k1", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("k2", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("k3", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("k4", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("k5", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("k6", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("k7", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("k8", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("k9", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("k10", typeof(System.String)));
                dt_tableobject.Columns.Add(new DataColumn("equiprel_fetched", typeof(System.String)));

                // The table joins ds_object only after all its columns exist, as in
                // t160tilstander_DataSet.
                ds_object.Tables.Add(dt_tableobject);
            }
            catch (Exception e)
            {
            }
        }
   }
}
