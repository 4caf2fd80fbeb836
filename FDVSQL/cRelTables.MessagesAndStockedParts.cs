/*
 * Maps three database tables (t142mottak, t45reserve_del_pa_lager and t90lager) between in-memory
 * DataTables and the database through the shared activeconn connection object. For each table, a
 * DataSet method builds an empty typed DataTable under the table's name, and the Set_*Command
 * methods register parameterised SQL with positional ? placeholders on activeconn. The Save_*
 * methods look the table up by that same name, stamp or fill key and audit columns on rows in the
 * Added or Modified state, and then register the matching command. After registering it, they hand
 * the table to activeconn and return its status text, or an exception message. Because every
 * command is registered on the one activeconn, each Save method calls its Set method immediately
 * before the matching activeconn operation.
 */
using System;
using System.Linq;

namespace FDVSQL
{
    using System;
    using System.Data;
    using CommonLibraries.DatabaseManager;
    using FDVLib;

    public partial class cRelTables : IDisposable
    {
        //Deklarering av metodene for selecting, inserting, updating and deleting i tabellen.

        //Datasettoperasjoner for tabellen t142mottak.
        #region Metoder for tabellen t142mottak

        public void Set_t142mottak_DeleteCommand()
        {
            // Registers the delete statement for t142mottak on activeconn, with melding_id as its
            // only placeholder. Any exception thrown while registering is caught and discarded, so
            // the caller gets no signal; Save_t142mottak_delete goes on to call DeleteFromTable
            // anyway.
            try
            {
                // Deletion is keyed on melding_id alone, so every row with that value is removed.
                String SQL_delete = "Delete from t142mottak " +
                                     "where melding_id = ?";

                // The parameter added next binds to the single ? in the where clause.
                activeconn.NewDeleteCommand(SQL_delete);

                // Parametre og verdier til kommandoen.

                activeconn.NewParameterOld("Delete", "melding_id", "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Registers the insert statement for all 31 stored columns of t142mottak. Parameters are
        /// added in the same order as the columns and ? placeholders in the SQL, so adding or
        /// moving a column means changing the column list, the values list and the parameter list
        /// together. Exceptions are swallowed, as in the delete command.
        /// </summary>
        public void Set_t142mottak_InsertCommand()
        {
            try
            {
                // 31 columns and 31 placeholders; the counts must match, or the statement fails
                // when activeconn runs it.
                String SQL_insert =
                    "insert into t142mottak (melding_id, overskrift, dato, bruker, bruker_txt, bruker_resp, status, statusdato, forkastet, forkast_id, arbord_txt, objectid, plassering, avventes, endret_id, kilde, type, prioritet, viktig, vis_web, kategori, arsak, disiplin, avd, fra_person, fra_tlf, fra_epost, opprettet_av, opprettet_dato, endret_av, endret_dato) " +
                    "values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                // Parameters follow, one per placeholder and in the same order, each with a type
                // name and size passed on to activeconn.
                activeconn.NewInsertCommand(SQL_insert);
                activeconn.NewParameter("Insert", "melding_id", "int", 0);
                activeconn.NewParameter("Insert", "overskrift", "varchar2", 255);
                activeconn.NewParameter("Insert", "dato", "date", 70);
                activeconn.NewParameter("Insert", "bruker", "varchar2", 10);
                activeconn.NewParameter("Insert", "bruker_txt", "varchar2", 2000);
                activeconn.NewParameter("Insert", "bruker_resp", "varchar2", 2000);
                activeconn.NewParameter("Insert", "status", "varchar2", 30);
                activeconn.NewParameter("Insert", "statusdato", "date", 70);
                activeconn.NewParameter("Insert", "forkastet", "varchar2", 1);
                activeconn.NewParameter("Insert", "forkast_id", "varchar2", 10);
                activeconn.NewParameter("Insert", "arbord_txt", "varchar2", 2000);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "plassering", "varchar2", 255);
                activeconn.NewParameter("Insert", "avventes", "date", 1);
                activeconn.NewParameter("Insert", "endret_id", "int", 10);

                activeconn.NewParameter("Insert", "kilde", "varchar2", 1);
                activeconn.NewParameter("Insert", "type", "varchar2", 1);
                activeconn.NewParameter("Insert", "prioritet", "varchar2", 1);
                activeconn.NewParameter("Insert", "viktig", "varchar2", 1);
                activeconn.NewParameter("Insert", "vis_web", "varchar2", 1);
                activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
                activeconn.NewParameter("Insert", "arsak", "varchar2", 10);
                activeconn.NewParameter("Insert", "disiplin", "varchar2", 10);
                activeconn.NewParameter("Insert", "avd", "varchar2", 10);
                activeconn.NewParameter("Insert", "fra_person", "varchar2", 255);
                activeconn.NewParameter("Insert", "fra_tlf", "varchar2", 255);
                activeconn.NewParameter("Insert", "fra_epost", "varchar2", 255);

                // These four audit columns are the last placeholders; Save_t142mottak_insert fills
                // opprettet_av and opprettet_dato on added rows before this command is used.
                activeconn.NewParameter("Insert", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Insert", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "endret_dato", "date", 70);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Registers the update for t142mottak: 31 set placeholders followed by one where
        /// placeholder, 32 parameters in all. Exceptions are swallowed.
        /// </summary>
        public void Set_t142mottak_UpdateCommand()
        {
            try
            {
                // melding_id appears both in the set list and in the where clause, so the
                // statement can rewrite the key of the row it matches.
                String SQL_update = "Update t142mottak set " +
                                    "melding_id = ?, overskrift = ?, dato = ?, bruker = ?, bruker_txt = ?, bruker_resp = ?, status = ?, statusdato = ?, forkastet = ?, forkast_id = ?, arbord_txt = ?, objectid = ?, plassering = ?, avventes = ?, endret_id = ?, kilde = ?, type = ?, prioritet = ?, viktig = ?, vis_web = ?, kategori = ?, arsak = ?, disiplin = ?, avd = ?, fra_person = ?, fra_tlf = ?, fra_epost = ?, opprettet_av = ?, opprettet_dato = ?, endret_av = ?, endret_dato = ? " +
                                    "where melding_id = ?";

                // The parameter order below mirrors the statement: first melding_id via
                // NewParameterNew for the set position, then the other 30 set columns, then the
                // where-clause melding_id via NewParameterOld.
                activeconn.NewUpdateCommand(SQL_update);
                
                // Parametre og verdier til kommandoen.

                activeconn.NewParameterNew("Update", "melding_id", "int", 0);
                activeconn.NewParameter("Update", "overskrift", "varchar2", 255);
                activeconn.NewParameter("Update", "dato", "date", 70);
                activeconn.NewParameter("Update", "bruker", "varchar2", 10);
                activeconn.NewParameter("Update", "bruker_txt", "varchar2", 2000);
                activeconn.NewParameter("Update", "bruker_resp", "varchar2", 2000);
                activeconn.NewParameter("Update", "status", "varchar2", 30);
                activeconn.NewParameter("Update", "statusdato", "date", 70);
                activeconn.NewParameter("Update", "forkastet", "varchar2", 1);
                activeconn.NewParameter("Update", "forkast_id", "varchar2", 10);
                activeconn.NewParameter("Update", "arbord_txt", "varchar2", 2000);
                activeconn.NewParameter("Update", "objectid", "int", 0);
                activeconn.NewParameter("Update", "plassering", "varchar2", 255);
                activeconn.NewParameter("Update", "avventes", "date", 1);
                activeconn.NewParameter("Update", "endret_id", "int", 10);

                activeconn.NewParameter("Update", "kilde", "varchar2", 1);
                activeconn.NewParameter("Update", "type", "varchar2", 1);
                activeconn.NewParameter("Update", "prioritet", "varchar2", 1);
                activeconn.NewParameter("Update", "viktig", "varchar2", 1);
                activeconn.NewParameter("Update", "vis_web", "varchar2", 1);
                activeconn.NewParameter("Update", "kategori", "varchar2", 10);
                activeconn.NewParameter("Update", "arsak", "varchar2", 10);
                activeconn.NewParameter("Update", "disiplin", "varchar2", 10);
                activeconn.NewParameter("Update", "avd", "varchar2", 10);
                activeconn.NewParameter("Update", "fra_person", "varchar2", 255);
                activeconn.NewParameter("Update", "fra_tlf", "varchar2", 255);
                activeconn.NewParameter("Update", "fra_epost", "varchar2", 255);

                // endret_av and endret_dato are stamped by Save_t142mottak_update on modified rows
                // before this command runs.
                activeconn.NewParameter("Update", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Update", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Update", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Update", "endret_dato", "date", 70);
                
                // old parameter values
                activeconn.NewParameterOld("Update", "melding_id", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates an empty DataTable named t142mottak with one typed column per stored field and
        /// adds it to the caller's DataSet. If the DataSet already holds a table with that name,
        /// DataSet.Tables.Add throws; the catch discards that, so the existing table stays as it
        /// was and the call quietly does nothing.
        /// </summary>
        public void t142mottak_DataSet(ref DataSet ds_object)
        {
            try
            {
                // The name given here is the key the Save_t142mottak_* methods use to find the
                // table; they treat a missing table as nothing to save.
                DataTable tblnew = new DataTable("t142mottak");

                // Column types decide what values the rows accept: assigning a value that cannot
                // be converted to Int32 here raises an exception when the row is edited, not when
                // it is saved.
                tblnew.Columns.Add (new DataColumn ("melding_id",     System.Type.GetType("System.Int32")));
                tblnew.Columns.Add (new DataColumn ("overskrift",     System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("dato",           System.Type.GetType("System.DateTime")));
                tblnew.Columns.Add (new DataColumn ("bruker",         System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("bruker_txt",     System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("bruker_resp",    System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("status",         System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("statusdato",     System.Type.GetType("System.DateTime")));
                tblnew.Columns.Add (new DataColumn ("forkastet",      System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("forkast_id",     System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("arbord_txt",     System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("objectid",       System.Type.GetType("System.Int32")));
                tblnew.Columns.Add(new DataColumn("plassering", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("avventes", System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("endret_id",      System.Type.GetType("System.String")));
                
                tblnew.Columns.Add (new DataColumn ("kilde",          System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("type",           System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("prioritet",      System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("viktig",         System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("vis_web",        System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("kategori",       System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("arsak",          System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("disiplin",       System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("avd",            System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("fra_person",     System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("fra_tlf",        System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("fra_epost",      System.Type.GetType("System.String")));

                tblnew.Columns.Add (new DataColumn ("opprettet_av",   System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("opprettet_dato", System.Type.GetType("System.DateTime")));
                tblnew.Columns.Add (new DataColumn ("endret_av",      System.Type.GetType("System.String")));
                tblnew.Columns.Add (new DataColumn ("endret_dato",    System.Type.GetType("System.DateTime")));

                // Legger til tabellen i datasettet ds_object.

                ds_object.Tables.Add(tblnew);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes through activeconn using the t142mottak table from the DataSet. Returns "OK"
        /// when the DataSet has no such table, activeconn's result string otherwise, and an error
        /// message if anything throws.
        /// </summary>
        public string Save_t142mottak_delete(ref DataSet ds)
        {
            // Starts as "OK", so a call that finds no table reports success without touching the
            // database.
            string s_ret_message = "OK";

            try
            {
                // DataTableCollection's string indexer returns null for an unknown name rather
                // than throwing, which is what the null check below relies on; a null ds instead
                // throws and ends up in the generic catch.
                DataTable wrktable = ds.Tables["t142mottak"];

                if (wrktable != null)
                {
                    // The delete command has to be registered on activeconn right before
                    // DeleteFromTable, because that call works with whatever was registered last
                    // on the shared connection.
                    Set_t142mottak_DeleteCommand();
                    s_ret_message = activeconn.DeleteFromTable(wrktable);
                }
            }
            catch (DatabaseException dbe)
            {
                // Database errors report their DatabaseMessage rather than the general exception
                // text.
                s_ret_message = dbe.DatabaseMessage;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a null DataSet, returns the exception's own message.
                s_ret_message = ex.Message;
            }

            // The caller gets a string in every case; no exception escapes this method.
            return s_ret_message;
        }

        /// <summary>
        /// Prepares the rows of the t142mottak table that are in the Added state and then passes
        /// the whole table to activeconn.InsertIntoTable. Each added row gets a melding_id from
        /// GetNextMottakNr, and opprettet_av and opprettet_dato are set to the current user and
        /// time. Returns "OK", activeconn's result, or an error message, as in the delete method.
        /// </summary>
        public string Save_t142mottak_insert(ref DataSet ds_object)
        {
            string s_ret_message = "OK";

            try
            {
                DataTable wrktable = ds_object.Tables["t142mottak"];

                if (wrktable != null)
                {
                    // Walks every row by index; rows in other states are read but left untouched.
                    for (int i = 0; i < wrktable.Rows.Count; i++)
                    {
                        DataRow r = wrktable.Rows[i];
                        // tmp is declared inside the loop, so it is -1 at the start of every pass
                        // and each added row triggers its own GetNextMottakNr call.
                        int tmp = -1;

                        // Only rows in the Added state are stamped. For example, with three rows
                        // of which two are Added and one is Unchanged, GetNextMottakNr runs twice
                        // and the unchanged row keeps its values.
                        if (r.RowState == DataRowState.Added)
                        {
                            //Kun for de som er nye.

                            if (tmp == -1)
                            {
                                // The new id is written into melding_id, overwriting any value the
                                // caller put there for an added row.
                                tmp = GetNextMottakNr();
                            }

                            r["melding_id"] = tmp;

                            // Creation audit: the user from cStartData.JTUser and the local clock
                            // time at the moment of saving.
                            r["opprettet_av"] = cStartData.JTUser;
                            r["opprettet_dato"] = DateTime.Now;

                            // EndEdit ends any edit still open on the row, so the values just
                            // assigned are in place before the insert reads the table.
                            r.EndEdit();

                            tmp++;
                        }
                    }
                    
                    // Registered after the loop, so the command exists before InsertIntoTable
                    // runs; an exception in the loop skips both steps and returns its message.
                    Set_t142mottak_InsertCommand();
                    // The result string from activeconn becomes the return value in place of "OK".
                    s_ret_message = activeconn.InsertIntoTable(wrktable);
                }
            }
            catch (DatabaseException dbe)
            {
                s_ret_message = dbe.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_ret_message = ex.Message;
            }

            return s_ret_message;
        }

        /// <summary>
        /// Stamps endret_av and endret_dato on each row in the Modified state, then registers the
        /// update command and passes the table to activeconn.UpdateTable. Rows in other states are
        /// not stamped. Returns "OK" if the table is missing, activeconn's result otherwise, or the
        /// error message.
        /// </summary>
        public string Save_t142mottak_update(ref DataSet ds_object)
        {
            string s_ret_message = "OK";

            try
            {
                DataTable wrktable = ds_object.Tables["t142mottak"];

                if (wrktable != null)
                {
                    for (int i = 0; i < wrktable.Rows.Count; i++)
                    {
                        DataRow r = wrktable.Rows[i];

                        // Writing new values to a row that is already Modified leaves it Modified,
                        // so the stamps do not change which rows count as changed.
                        if (r.RowState == DataRowState.Modified)
                        {
                            //Kun for de som er modifisert.

                            r["endret_av"] = cStartData.JTUser;
                            // The local time at saving, not at the moment the user changed the
                            // row.
                            r["endret_dato"] = DateTime.Now;

                            r.EndEdit();
                        }
                    }    

                    // Registered on the shared activeconn directly before UpdateTable, which works
                    // with that registration.
                    Set_t142mottak_UpdateCommand();
                    s_ret_message = activeconn.UpdateTable(wrktable);
                }
            }
            catch (DatabaseException dbe)
            {
                s_ret_message = dbe.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_ret_message = ex.Message;
            }
            return s_ret_message;
        }
        #endregion

        #region Metoder for datatabellen t45reserve_del_pa_lager.

        /// <summary>
        /// Read-only static property that returns the static field sel_t45reserve_del_pa_lager as
        /// is, so it can be read without a cRelTables instance.
        /// </summary>
        public static String Select_t45reserve_pa_lager_del
        {
            get { return sel_t45reserve_del_pa_lager; }
        }

        /// <summary>
        /// Registers the delete statement for t45reserve_del_pa_lager, whose rows are matched on
        /// the pair resdel_k and reslager_k. Exceptions are swallowed, as in the other Set methods.
        /// </summary>
        public void Set_t45reserve_del_pa_lager_DeleteCommand()
        {
            try
            {
                // Both key columns must match, so a delete touches one resdel_k / reslager_k
                // combination and leaves other rows with the same resdel_k alone.
                String SQL_delete =
                    "Delete from t45reserve_del_pa_lager " +
                    "where resdel_k = ? " +
                    "and reslager_k = ?";

                activeconn.NewDeleteCommand(SQL_delete);

                // Parametre og verdier til kommandoen.

                activeconn.NewParameter("Delete", "resdel_k", "varchar2", 255);
                // The two parameters are added in the order of the two ? placeholders: resdel_k
                // first, then reslager_k.
                activeconn.NewParameter("Delete", "reslager_k", "varchar2", 10);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Registers the insert for the 24 stored columns of t45reserve_del_pa_lager. The
        /// parameters follow the same order as the column list; the values list also has 24
        /// placeholders. Exceptions are swallowed.
        /// </summary>
        public void Set_t45reserve_del_pa_lager_InsertCommand()
        {
            try
            {
                // The columns pris, kategori, status, lang_beskrivelse, enhet and the four audit
                // columns that the DataSet method adds are not in this statement, so their values
                // are never written by it.
                String SQL_insert =
                    "insert into t45reserve_del_pa_lager (resdel_k, reslager_k, min_jn, nuant, sjekkdato, maxant, minant, utdato, utant, aktivert, ukurant, siste_innkjop, st_pa_lager, st_siste_sjekk, merkelapp_t, reol, seksjon, hylle, skuff, fifo_pris, fifo_valuta, fifo_bestref_k, fifo_bestref_indeks, fifo_rest) " +
                    "values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ? ,?, ?, ?, ?)";

                activeconn.NewInsertCommand(SQL_insert);
                activeconn.NewParameter("Insert", "resdel_k", "varchar2", 255);
                activeconn.NewParameter("Insert", "reslager_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "min_jn", "varchar2", 3);
                activeconn.NewParameter("Insert", "nuant", "double", 0);
                activeconn.NewParameter("Insert", "sjekkdato", "date", 70);
                activeconn.NewParameter("Insert", "maxant", "double", 0);
                activeconn.NewParameter("Insert", "minant", "double", 0);
                activeconn.NewParameter("Insert", "utdato", "date", 70);
                activeconn.NewParameter("Insert", "utant", "double", 0);
                activeconn.NewParameter("Insert", "aktivert", "varchar2", 2);
                activeconn.NewParameter("Insert", "ukurant", "varchar2", 2);
                activeconn.NewParameter("Insert", "siste_innkjop", "date", 70);
                activeconn.NewParameter("Insert", "st_pa_lager", "int", 0);
                activeconn.NewParameter("Insert", "st_siste_sjekk", "date", 70);
                activeconn.NewParameter("Insert", "merkelapp_t", "varchar2", 500);
                activeconn.NewParameter("Insert", "reol", "varchar2", 10);
                activeconn.NewParameter("Insert", "seksjon", "varchar2", 10);
                activeconn.NewParameter("Insert", "hylle", "varchar2", 10);
                activeconn.NewParameter("Insert", "skuff", "varchar2", 10);
                activeconn.NewParameter("Insert", "fifo_pris", "double", 0);
                activeconn.NewParameter("Insert", "fifo_valuta", "varchar2", 3);
                activeconn.NewParameter("Insert", "fifo_bestref_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "fifo_bestref_indeks", "int", 0);
                activeconn.NewParameter("Insert", "fifo_rest", "double", 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Registers the update for t45reserve_del_pa_lager: 24 set placeholders followed by the
        /// two key placeholders of the where clause, 26 parameters in all. Exceptions are
        /// swallowed.
        /// </summary>
        public void Set_t45reserve_del_pa_lager_UpdateCommand()
        {
            try
            {
                // Both key columns are in the set list, so an update can move a row to another
                // part or store while the where clause still finds it by the pair given at the
                // end.
                String SQL_update = "Update t45reserve_del_pa_lager set " +
                                    "resdel_k = ?, reslager_k = ?, min_jn = ?, nuant = ?, sjekkdato = ?, maxant = ?, minant = ?, utdato = ?, utant = ?, aktivert = ?, ukurant = ?, siste_innkjop = ?, st_pa_lager = ?, st_siste_sjekk = ?, merkelapp_t = ?, " +
                                    "reol = ?, seksjon = ?, hylle = ?, skuff = ?, fifo_pris = ?, fifo_valuta = ?, fifo_bestref_k = ?, fifo_bestref_indeks = ?, fifo_rest = ? " +
                                    "where resdel_k = ? " +
                                    "and reslager_k = ?";

                activeconn.NewUpdateCommand(SQL_update);
                
                // Parametre og verdier til kommandoen.

                activeconn.NewParameterNew("Update", "resdel_k", "varchar2", 255);
                // The two key columns use NewParameterNew for their set positions; the where
                // positions at the end use NewParameterOld.
                activeconn.NewParameterNew("Update", "reslager_k", "varchar2", 10);
                activeconn.NewParameter("Update", "min_jn", "varchar2", 3);
                activeconn.NewParameter("Update", "nuant", "double", 0);
                activeconn.NewParameter("Update", "sjekkdato", "date", 70);
                activeconn.NewParameter("Update", "maxant", "double", 0);
                activeconn.NewParameter("Update", "minant", "double", 0);
                activeconn.NewParameter("Update", "utdato", "date", 70);
                activeconn.NewParameter("Update", "utant", "double", 0);
                activeconn.NewParameter("Update", "aktivert", "varchar2", 2);
                activeconn.NewParameter("Update", "ukurant", "varchar2", 2);
                activeconn.NewParameter("Update", "siste_innkjop", "date", 70);
                activeconn.NewParameter("Update", "st_pa_lager", "int", 0);
                activeconn.NewParameter("Update", "st_siste_sjekk", "date", 70);
                activeconn.NewParameter("Update", "merkelapp_t", "varchar2", 500);
                activeconn.NewParameter("Update", "reol", "varchar2", 10);
                activeconn.NewParameter("Update", "seksjon", "varchar2", 10);
                activeconn.NewParameter("Update", "hylle", "varchar2", 10);
                activeconn.NewParameter("Update", "skuff", "varchar2", 10);
                activeconn.NewParameter("Update", "fifo_pris", "double", 0);
                activeconn.NewParameter("Update", "fifo_valuta", "varchar2", 3);
                activeconn.NewParameter("Update", "fifo_bestref_k", "varchar2", 30);
                activeconn.NewParameter("Update", "fifo_bestref_indeks", "int", 0);
                activeconn.NewParameter("Update", "fifo_rest", "double", 0);

                // old parameter values

                activeconn.NewParameterOld("Update", "resdel_k", "varchar2", 255);
                // Added last, in where-clause order: resdel_k, then reslager_k.
                activeconn.NewParameterOld("Update", "reslager_k", "varchar2", 10);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates an empty DataTable named t45reserve_del_pa_lager with the 24 stored columns plus
        /// extra columns, and adds it to the caller's DataSet. A second call on the same DataSet
        /// throws on the duplicate name, and the catch discards that.
        /// </summary>
        public void t45reserve_del_pa_lager_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable tblnew = new DataTable("t45reserve_del_pa_lager");

                tblnew.Columns.Add(new DataColumn("resdel_k", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("reslager_k", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("min_jn", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("nuant", System.Type.GetType("System.Double")));
                tblnew.Columns.Add(new DataColumn("sjekkdato", System.Type.GetType("System.DateTime")));
                tblnew.Columns.Add(new DataColumn("maxant", System.Type.GetType("System.Double")));
                tblnew.Columns.Add(new DataColumn("minant", System.Type.GetType("System.Double")));
                tblnew.Columns.Add(new DataColumn("utdato", System.Type.GetType("System.DateTime")));
                tblnew.Columns.Add(new DataColumn("utant", System.Type.GetType("System.Double")));
                tblnew.Columns.Add(new DataColumn("aktivert", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("ukurant", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("siste_innkjop", System.Type.GetType("System.DateTime")));
                tblnew.Columns.Add(new DataColumn("st_pa_lager", System.Type.GetType("System.Int32")));
                tblnew.Columns.Add(new DataColumn("st_siste_sjekk", System.Type.GetType("System.DateTime")));
                tblnew.Columns.Add(new DataColumn("merkelapp_t", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("reol", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("seksjon", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("hylle", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("skuff", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("fifo_pris", System.Type.GetType("System.Double")));
                tblnew.Columns.Add(new DataColumn("fifo_valuta", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("fifo_bestref_k", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("fifo_bestref_indeks", System.Type.GetType("System.Int32")));
                tblnew.Columns.Add(new DataColumn("fifo_rest", System.Type.GetType("System.Double")));

                // These five columns and the audit columns below exist only in the DataTable;
                // neither the insert nor the update statement names them, so values placed here
                // are never written to the table.
                tblnew.Columns.Add(new DataColumn("pris", System.Type.GetType("System.Double")));
                tblnew.Columns.Add(new DataColumn("kategori", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("status", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("lang_beskrivelse", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("enhet", System.Type.GetType("System.String")));

                // Unlike t142mottak, no Save method shown for this table stamps these audit
                // columns.
                tblnew.Columns.Add(new DataColumn("opprettet_av", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("opprettet_dato", System.Type.GetType("System.DateTime")));
                tblnew.Columns.Add(new DataColumn("endret_av", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("endret_dato", System.Type.GetType("System.DateTime")));

                // Legger til tabellen i datasettet ds_object.

                ds_object.Tables.Add(tblnew);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes through activeconn using the t45reserve_del_pa_lager table from the DataSet; the
        /// outcome and returned strings follow the same rules as Save_t142mottak_delete.
        /// </summary>
        public string Save_t45reserve_del_pa_lager_delete(ref DataSet ds)
        {
            string s_ret_message = "OK";

            try
            {
                DataTable wrktable = ds.Tables["t45reserve_del_pa_lager"];

                // A DataSet without this table returns "OK" and nothing is deleted.
                if (wrktable != null)
                {
                    Set_t45reserve_del_pa_lager_DeleteCommand();
                    s_ret_message = activeconn.DeleteFromTable(wrktable);
                }
            }
            catch (DatabaseException dbe)
            {
                s_ret_message = dbe.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_ret_message = ex.Message;
            }

            return s_ret_message;
        }

        /// <summary>
        /// Before inserting, overwrites the two key columns of every row in the Added state with
        /// the given store and part values, so a batch of new rows can be tied to one store and
        /// part. A null argument leaves that column as the row already has it. Then registers the
        /// insert command and passes the whole table to activeconn.InsertIntoTable.
        /// </summary>
        public string Save_t45reserve_del_pa_lager_insert(ref DataSet ds_object, String s_store, String s_art)
        {
            string s_ret_message = "OK";

            try
            {
                DataTable wrktable = ds_object.Tables["t45reserve_del_pa_lager"];

                if (wrktable != null)
                {
                    for (int i = 0; i < wrktable.Rows.Count; i++)
                    {
                        DataRow r = wrktable.Rows[i];

                        // Rows in any state but Added keep their key values, even when s_store and
                        // s_art are given.
                        if (r.RowState == DataRowState.Added)
                        {
                            //Kun for de som er nye.

                            if (s_store != null)
                            {
                                // For example, with s_store "A1" and s_art null, every added row
                                // gets reslager_k "A1" and keeps its own resdel_k.
                                r["reslager_k"] = s_store;
                            }

                            if (s_art != null)
                            {
                                // s_art fills resdel_k, the first key column; s_store fills
                                // reslager_k, the second.
                                r["resdel_k"] = s_art;
                            }

                            r.EndEdit();
                        }
                    }
                    // The command is registered after the rows are filled and directly before
                    // InsertIntoTable.
                    Set_t45reserve_del_pa_lager_InsertCommand();
                    s_ret_message = activeconn.InsertIntoTable(wrktable);
                }
            }
            catch (DatabaseException dbe)
            {
                s_ret_message = dbe.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_ret_message = ex.Message;
            }

            return s_ret_message;
        }

        /// <summary>
        /// Ends open edits on rows in the Modified state, then registers the update command and
        /// calls activeconn.UpdateTable. Unlike the t142mottak update it sets no user or time
        /// columns. Returns "OK", activeconn's result, or an error message.
        /// </summary>
        public string Save_t45reserve_del_pa_lager_update(ref DataSet ds_object)
        {
            string s_ret_message = "OK";

            try
            {
                DataTable wrktable = ds_object.Tables["t45reserve_del_pa_lager"];

                if (wrktable != null)
                {
                    for (int i = 0; i < wrktable.Rows.Count; i++)
                    {
                        DataRow r = wrktable.Rows[i];

                        // Only EndEdit is called here; row values are not changed by this method.
                        if (r.RowState == DataRowState.Modified)
                        {
                            //Kun for de som er modifisert.

                            r.EndEdit();
                        }
                    }

                    // Must follow the loop and come directly before UpdateTable, which works with
                    // the command last registered on activeconn.
                    Set_t45reserve_del_pa_lager_UpdateCommand();
                    s_ret_message = activeconn.UpdateTable(wrktable);
                }
            }
            catch (DatabaseException dbe)
            {
                s_ret_message = dbe.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_ret_message = ex.Message;
            }
            return s_ret_message;
        }

        #endregion

        #region Metoder for datatabellen t90lager.

        /// <summary>
        /// Read-only static property that returns the static field sel_t90lager unchanged, readable
        /// without an instance.
        /// </summary>
        public static String Select_t90lager
        {
            get { return sel_t90lager; }
        }

        /// <summary>
        /// Registers the delete statement for t90lager. The row is matched on reslager_k together
        /// with the column named by cStartData.timestampfieldname, whose name is read when the SQL
        /// is built. Exceptions are swallowed.
        /// </summary>
        public void Set_t90lager_DeleteCommand()
        {
            try
            {
                // The timestamp column name is spliced into the SQL text rather than bound, so it
                // is read from cStartData on every call. A row whose timestamp value differs from
                // the bound value does not match and is not deleted.
                String SQL_delete =
                    "Delete from t90lager " +
                    "where reslager_k = ? " +
                    "and " + cStartData.timestampfieldname + " = ?";

                activeconn.NewDeleteCommand(SQL_delete);

                // Parametre og verdier til kommandoen.

                activeconn.NewParameterOld("Delete", "reslager_k", "varchar2", 10);
                // Both where parameters go through NewParameterOld, in the order reslager_k then
                // timestamp, as the placeholders appear.
                activeconn.NewParameterOld("Delete", cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Registers the insert for t90lager: 19 named columns plus the column named by
        /// cStartData.timestampfieldname, 20 placeholders and 20 parameters in the same order.
        /// Exceptions are swallowed.
        /// </summary>
        public void Set_t90lager_InsertCommand()
        {
            try
            {
                // The timestamp column is last in the column list, so its parameter must also be
                // added last.
                String SQL_insert =
                    "insert into t90lager (reslager_k, navn, objid, lev_ref_pers, lev_adr_t1, lev_adr_t2, lev_adr_t3, lev_adr_t4, lev_tlf, lev_fax, lev_epost," +
                    "fak_ref_pers, fak_adr_t1, fak_adr_t2, fak_adr_t3, fak_adr_t4, fak_tlf, fak_fax, fak_epost, " + cStartData.timestampfieldname + ") " +
                    "values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                activeconn.NewInsertCommand(SQL_insert);
                activeconn.NewParameter("Insert", "reslager_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "navn", "varchar2", 255);
                activeconn.NewParameter("Insert", "objid", "int", 0);
                activeconn.NewParameter("Insert", "lev_ref_pers", "varchar2", 255);
                activeconn.NewParameter("Insert", "lev_adr_t1", "varchar2", 255);
                activeconn.NewParameter("Insert", "lev_adr_t2", "varchar2", 255);
                activeconn.NewParameter("Insert", "lev_adr_t3", "varchar2", 255);
                activeconn.NewParameter("Insert", "lev_adr_t4", "varchar2", 255);
                activeconn.NewParameter("Insert", "lev_tlf", "varchar2", 255);
                activeconn.NewParameter("Insert", "lev_fax", "varchar2", 255);
                activeconn.NewParameter("Insert", "lev_epost", "varchar2", 255);
                activeconn.NewParameter("Insert", "fak_ref_pers", "varchar2", 255);
                activeconn.NewParameter("Insert", "fak_adr_t1", "varchar2", 255);
                activeconn.NewParameter("Insert", "fak_adr_t2", "varchar2", 255);
                activeconn.NewParameter("Insert", "fak_adr_t3", "varchar2", 255);
                activeconn.NewParameter("Insert", "fak_adr_t4", "varchar2", 255);
                activeconn.NewParameter("Insert", "fak_tlf", "varchar2", 255);
                activeconn.NewParameter("Insert", "fak_fax", "varchar2", 255);
                activeconn.NewParameter("Insert", "fak_epost", "varchar2", 255);
                // The timestamp parameter is a varchar2 of size 30, which matches the String
                // column that t90lager_DataSet creates for it.
                activeconn.NewParameter("Insert", cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Registers the update for t90lager: 20 set placeholders, including the timestamp column,
        /// then reslager_k and the timestamp in the where clause, 22 parameters in all. Exceptions
        /// are swallowed.
        /// </summary>
        public void Set_t90lager_UpdateCommand()
        {
            try
            {
                // Matching on the timestamp as well as the key means an update only affects the
                // row if its timestamp value still equals the bound value; otherwise no row
                // changes.
                String SQL_update = "Update t90lager set " +
                                    "reslager_k = ?, navn = ?, objid = ?, lev_ref_pers = ?, lev_adr_t1 = ?, lev_adr_t2 = ?, lev_adr_t3 = ?, lev_adr_t4 = ?, lev_tlf = ?, lev_fax = ?, lev_epost = ?, fak_ref_pers = ?, fak_adr_t1 = ?, fak_adr_t2 = ?, " +
                                    "fak_adr_t3 = ?, fak_adr_t4 = ?, fak_tlf = ?, fak_fax = ?, fak_epost = ?, " + cStartData.timestampfieldname + " = ? " +
                                    "where reslager_k = ? " +
                                    "and " + cStartData.timestampfieldname + " = ?";

                activeconn.NewUpdateCommand(SQL_update);
                
                // Parametre og verdier til kommandoen.

                activeconn.NewParameterNew("Update", "reslager_k", "varchar2", 10);
                activeconn.NewParameter("Update", "navn", "varchar2", 255);
                activeconn.NewParameter("Update", "objid", "int", 0);
                activeconn.NewParameter("Update", "lev_ref_pers", "varchar2", 255);
                activeconn.NewParameter("Update", "lev_adr_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "lev_adr_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "lev_adr_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "lev_adr_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "lev_tlf", "varchar2", 255);
                activeconn.NewParameter("Update", "lev_fax", "varchar2", 255);
                activeconn.NewParameter("Update", "lev_epost", "varchar2", 255);
                activeconn.NewParameter("Update", "fak_ref_pers", "varchar2", 255);
                activeconn.NewParameter("Update", "fak_adr_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "fak_adr_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "fak_adr_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "fak_adr_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "fak_tlf", "varchar2", 255);
                activeconn.NewParameter("Update", "fak_fax", "varchar2", 255);
                activeconn.NewParameter("Update", "fak_epost", "varchar2", 255);
                // The timestamp appears twice in the statement: here, through NewParameterNew, for
                // the value written by the set list, and again in the where clause below.
                activeconn.NewParameterNew("Update", cStartData.timestampfieldname, "varchar2", 30);
                
                // old parameter values
                activeconn.NewParameterOld("Update", "reslager_k", "varchar2", 10);
                // The where-clause timestamp parameter comes last, after reslager_k, in the order
                // of the final two placeholders.
                activeconn.NewParameterOld("Update", cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates an empty DataTable named t90lager with the 19 named columns plus a String column
        /// named by cStartData.timestampfieldname, and adds it to the caller's DataSet. A duplicate
        /// table name throws inside Tables.Add and is discarded by the catch.
        /// </summary>
        public void t90lager_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable tblnew = new DataTable("t90lager");

                tblnew.Columns.Add(new DataColumn("reslager_k", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("navn", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("objid", System.Type.GetType("System.Int32")));
                tblnew.Columns.Add(new DataColumn("lev_ref_pers", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("lev_adr_t1", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("lev_adr_t2", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("lev_adr_t3", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("lev_adr_t4", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("lev_tlf", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("lev_fax", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("lev_epost", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("fak_ref_pers", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("fak_adr_t1", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("fak_adr_t2", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("fak_adr_t3", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("fak_adr_t4", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("fak_tlf", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("fak_fax", System.Type.GetType("System.String")));
                tblnew.Columns.Add(new DataColumn("fak_epost", System.Type.GetType("System.String")));
                // The column name is read at runtime, so it matches the name the Set_t90lager
                // commands splice into their SQL as long as cStartData.timestampfieldname does not
                // change between the calls.
                tblnew.Columns.Add(new DataColumn(cStartData.timestampfieldname, System.Type.GetType("System.String")));

                // Legger til tabellen i datasettet ds_object.

                ds_object.Tables.Add(tblnew);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes through activeconn using the t90lager table from the DataSet, returning "OK",
        /// activeconn's result, or an error message, as the other delete methods do.
        /// </summary>
        public string Save_t90lager_delete(ref DataSet ds)
        {
            string s_ret_message = "OK";

            try
            {
                DataTable wrktable = ds.Tables["t90lager"];

                // A missing t90lager table means nothing is deleted and "OK" is returned.
                if (wrktable != null)
                {
                    Set_t90lager_DeleteCommand();
                    // Rows are matched on key and timestamp, so a row whose stored timestamp has
                    // changed is left in the database while this call still returns activeconn's
                    // result.
                    s_ret_message = activeconn.DeleteFromTable(wrktable);
                }
            }
            catch (DatabaseException dbe)
            {
                s_ret_message = dbe.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_ret_message = ex.Message;
            }

            // Every path ends here with a message string; no exception escapes this method.
            return s_ret_message;
        }
        #endregion
    }
}
