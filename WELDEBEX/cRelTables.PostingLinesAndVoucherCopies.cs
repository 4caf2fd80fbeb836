/*
 * Creates, prepares and saves rows for the relation tables t132dok_jobb, t156konteringselement and
 * t183bilag_kopi, kept in ADO.NET DataSets, and builds parameterised SQL commands for these tables
 * and for t45reserve_del on the shared activeconn connection. InsertNewRow_ methods add an Added
 * row in memory, first building the DataTable when it is missing. The Save_*_insert, _update and
 * _delete methods then build the matching command on activeconn and pass the whole table to
 * InsertIntoTable, UpdateTable or DeleteFromTable. For posting lines,
 * UpdateRows_t156konteringselement fills in derived cost type, company and amounts, and
 * Save_t156konteringselement_insert numbers the new rows. The row and save methods return "OK" or
 * an error text and do not throw.
 */
#region Using directives

using System;
using System.Globalization;
using System.Windows.Forms;
using System.Data;
using JTDBConn;

#endregion

namespace WELDEBEX
{
    public partial class cRelTables : IDisposable
    {
        /// <summary>
        /// Adds at most one Added row to the table named s_tablename, linking a document reference
        /// and revision to a job object. Which values are used depends on s_cat. "D" and "I" copy
        /// the node's own code. "J", "JS" and "M_A" look the document up in the database from
        /// insertnode. For any other category nothing is added and "OK" is returned.
        /// </summary>
        public string InsertNewRow_t132dok_jobb(ref DataSet ds, string s_obj, string s_dok_ref,
                                         string s_rev, string s_cat, string s_var, cNodeType insertnode, string s_tablename)
        {
            // Relasjon til dokument/dokumentrevisjon

            string errmsg = "OK";
            try
            {
                DataRow d_row;
                // s_obj er objektidea til den som skal ha knytning - og det er jo jobbobjektid'en

                // t132dok_jobb brukes i sammenheng med ordre og tiltak (den er tegnet sånn da)
                if (s_cat == "D" || s_cat == "I") // D er for trestrukturerte og I er for indreskogen i vara topside
                {
                    // s_obj er her det nødvendige objektid å knytte til
                    if (ds.Tables[s_tablename] == null)
                    {
                        // The table is built only when the DataSet lacks it, so that NewRow below
                        // gets the expected columns; an existing table keeps its rows.
                        t132dok_jobb_DataSet(ref ds, s_tablename);
                    }
                    // When NodeCode is empty, objectid stays unset here. Save_t132dok_jobb_insert
                    // later fills it from its s_objid argument, because it replaces any Added row
                    // whose objectid is empty or "0".
                    d_row = ds.Tables[s_tablename].NewRow();
                    // Settes ikke før commit Hvis 
                    if (insertnode.NodeCode != null && insertnode.NodeCode.Length > 0)
                    {
                        d_row["objectid"] = insertnode.NodeCode;
                    }
                    d_row["dok_ref"] = s_dok_ref;
                    d_row["rev"] = s_rev;
                    // In this branch, and in the object-based lookup below, the link is marked
                    // "J". Only the revision-based lookup marks it "N".
                    d_row["dyn_knytning"] = "J";
                    ds.Tables[s_tablename].Rows.Add(d_row);
                }
                else if (s_cat == "J" || s_cat == "JS" || s_cat == "M_A")
                {
                    // Billag - rene dok - og man ønsker å koble riktig
                    // Det er tre mulige utgangspunkt for det som skal leses ut
                    // 1. dok_objectid med 18 sifre
                    // 2. dok_ref med en 15 tegn referanse
                    // 3. revisjonsobjektid som er 17 sifferet

                    if (ds.Tables[s_tablename] == null)
                    {
                        // The table is built here for the same reason as in the "D"/"I" branch.
                        // This happens before any lookup, so the table exists even when the lookup
                        // later adds no row.
                        t132dok_jobb_DataSet(ref ds, s_tablename);
                    }

                    errmsg = "OK";
                    // ds_temp is a scratch DataSet that only holds the lookup result. Only its
                    // first table and first row are read.
                    DataSet ds_temp = new DataSet();
                    // RowType is lower-cased before the comparison, so any casing of
                    // "t250dok_revisjon" takes the revision path. A null RowType goes to the
                    // object-based else branch.
                    if (insertnode.RowType != null &&
                        insertnode.RowType.ToLower() == "t250dok_revisjon")
                    {
                        // Utgangspunkt koblt til revisjon
                        errmsg = cDocument.DocObjectRevisionSearch(activeconn, ref ds_temp, insertnode.NodeCode);
                        // A non-"OK" text from the search is raised as cDBException, so the catch
                        // below turns it back into the return value and no row is added.
                        if (errmsg != "OK")
                        {
                            throw new cDBException(errmsg);
                        }
                        // If the search returns no table or no rows, nothing is added and the
                        // method still returns "OK".
                        if (ds_temp.Tables.Count > 0)
                        {
                            if (ds_temp.Tables[0].Rows.Count > 0)
                            {
                                // Det er et dokument vi har funnet frem i påkoblet data - og henter
                                // da objektid fra linken - og overfører til sql som selekterer frem det
                                // nødvendige.
                                // Først finn frem dokumentobjektidet som er oppgitt i revisjonsobjektiden
                                string s_fake_dok_ref = "";
                                // Here NodeCode is a revision id, so the document reference is not
                                // in the search result. It is fetched separately from the
                                // dok_objectid of the first result row.
                                errmsg = cDocument.GetDocumentRef(activeconn,
                                                   ds_temp.Tables[0].Rows[0]["dok_objectid"].ToString(),
                                                   ref s_fake_dok_ref);
                                if (errmsg != "OK")
                                {
                                    throw new cDBException(errmsg);
                                }
                                // An empty reference from GetDocumentRef means no row is added,
                                // and the method still returns "OK".
                                if (s_fake_dok_ref != "")
                                {
                                    string s_dummy = ds_temp.Tables[0].Rows[0]["rev"].ToString();
                                    // An empty revision text is stored as "0". For example ""
                                    // becomes "0", while "B" is kept as it is.
                                    if (s_dummy.Length == 0)
                                    {
                                        s_dummy = "0";
                                    }
                                    d_row = ds.Tables[s_tablename].NewRow();
                                    // In this branch objectid comes from s_obj rather than
                                    // NodeCode, since NodeCode holds the revision id. If s_obj is
                                    // empty the column stays unset for the save step to fill.
                                    if (s_obj != null && s_obj.Length > 0)
                                    {
                                        d_row["objectid"] = s_obj;
                                    }
                                    d_row["dok_ref"] = s_fake_dok_ref;
                                    d_row["rev"] = s_dummy;
                                    // Rows found through a revision are marked "N", unlike the "J"
                                    // used by the other two paths.
                                    d_row["dyn_knytning"] = "N";
                                    ds.Tables[s_tablename].Rows.Add(d_row);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Utgangspunkt koblet til selve objektidet som betyr at vi hetner revisjon basert på
                        // det objektidet vi får inn
                        errmsg = cDocument.DocObjectSearch(activeconn, ref ds_temp, insertnode.NodeCode);
                        // DocObjectSearch is looked up by NodeCode. Its first row already carries
                        // dok_ref, so no second lookup is needed in this path.
                        if (errmsg != "OK")
                        {
                            throw new cDBException(errmsg);
                        }
                        if (ds_temp.Tables.Count > 0)
                        {
                            if (ds_temp.Tables[0].Rows.Count > 0)
                            {
                                // The empty-revision rule matches the revision branch: "" is
                                // stored as "0".
                                string s_dummy = ds_temp.Tables[0].Rows[0]["rev"].ToString();
                                if (s_dummy.Length == 0)
                                {
                                    s_dummy = "0";
                                }
                                d_row = ds.Tables[s_tablename].NewRow();
                                if (s_obj != null && s_obj.Length > 0)
                                {
                                    d_row["objectid"] = s_obj;
                                }
                                d_row["dok_ref"] = ds_temp.Tables[0].Rows[0]["dok_ref"].ToString();
                                d_row["rev"] = s_dummy;
                                d_row["dyn_knytning"] = "J";
                                ds.Tables[s_tablename].Rows.Add(d_row);
                            }
                        }
                    }
                }
            }
            catch (cDBException db_ex)
            {
                // Database errors return their JTMessage text. Any other exception returns its
                // Message, so callers only ever see a string.
                errmsg = db_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                errmsg = ex.Message;
            }

            return errmsg;
        }

        /// <summary>
        /// Writes the Added rows of table s_table. Before the insert, each new row's objectid is
        /// filled from s_objid where that is needed. With forceobjid true, every Added row gets
        /// s_objid whatever it held. Returns "OK" or the error text.
        /// </summary>
        public string Save_t132dok_jobb_insert(ref DataSet ds_object, string s_table, string s_objid, bool forceobjid)
        {
            // Relasjon til dokument/dokumentrevisjon

            string errmsg = "OK";
            
            try
            {
                DataRow d_row;

                System.Data.DataTable dt_lokal = ds_object.Tables[s_table];

                for (int i = 0; i < dt_lokal.Rows.Count; i++)
                {
                    d_row = dt_lokal.Rows[i];
                    // Only Added rows are adjusted. Modified, Unchanged and Deleted rows are left
                    // as they are before the table is handed to InsertIntoTable.
                    if (d_row.RowState == DataRowState.Added)
                    {
                        // An empty (null or DBNull) or "0" objectid is always replaced. For
                        // example, with s_objid "900", a row holding "" or "0" gets "900". A row
                        // holding "512" keeps "512" unless forceobjid is true.
                        if (d_row["objectid"].ToString().Length == 0 ||
                             d_row["objectid"].ToString() == "0")
                        {
                            d_row["objectid"] = s_objid;
                        }
                        else
                        {
                            if (forceobjid)
                            {
                                d_row["objectid"] = s_objid;
                            }
                        }
                        // Gjør det den kan med å ta ut tomme felter som ikke passer i db
                        d_row.EndEdit();
                    }
                }

                // The insert command is built on the shared activeconn right before
                // InsertIntoTable. Every save method in this file follows this order.
                Set_t132dok_jobb_InsertCommand();
                errmsg = activeconn.InsertIntoTable(ref dt_lokal);

                // A non-"OK" result is rethrown as cDBException only so that the catch below
                // returns it. The returned text is the same either way.
                if (errmsg != "OK")
                {
                    throw new cDBException(errmsg);
                }
            }
            catch (cDBException db_ex)
            {
                errmsg = db_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                errmsg = ex.Message;
            }
            finally
            {
            }
            return errmsg;
        }

        /// <summary>
        /// Passes table s_table to UpdateTable after ending pending edits on its Modified rows. No
        /// column values are changed here. Returns "OK" or the error text.
        /// </summary>
        public string Save_t132dok_jobb_update(ref DataSet ds_object, string s_table)
        {
            // Relasjon til dokument/dokumentrevisjon

            string errmsg = "OK";
            
            try
            {
                DataRow d_row;

                System.Data.DataTable dt_lokal = ds_object.Tables[s_table];

                for (int i = 0; i < dt_lokal.Rows.Count; i++)
                {
                    d_row = dt_lokal.Rows[i];
                    // EndEdit only commits any edit still in progress on the row. The row keeps
                    // its Modified state, so it remains a candidate for the update.
                    if (d_row.RowState == DataRowState.Modified)
                    {
                        // Gjør det den kan med å ta ut tomme felter som ikke passer i db
                        d_row.EndEdit();
                    }
                }

                // The update command is built on activeconn just before UpdateTable, so that call
                // runs with this command.
                Set_t132dok_jobb_UpdateCommand();
                errmsg = activeconn.UpdateTable(ref dt_lokal);

                if (errmsg != "OK")
                {
                    throw new cDBException(errmsg);
                }
            }
            catch (cDBException db_ex)
            {
                errmsg = db_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                errmsg = ex.Message;
            }
            finally
            {
            }
            return errmsg;
        }

        /// <summary>
        /// Hands table s_table to DeleteFromTable. If the DataSet has no such table, nothing is
        /// sent and "OK" is returned.
        /// </summary>
        public string Save_t132dok_jobb_delete(ref DataSet ds_object, string s_table)
        {
            // Relasjon til dokument/dokumentrevisjon

            string errmsg = "OK";
            
            try
            {
                // The delete command is built before the null check. A missing table therefore
                // still replaces the command on activeconn, even though no delete follows.
                Set_t132dok_jobb_DeleteCommand();

                DataTable dt_lokal = ds_object.Tables[s_table];

                if (dt_lokal != null)
                {
                    errmsg = activeconn.DeleteFromTable(ref dt_lokal);
                    // A failure text from DeleteFromTable is rethrown so the catch returns it
                    // unchanged.
                    if (errmsg != "OK")
                    {
                        throw new cDBException(errmsg);
                    }
                }
            }
            catch (cDBException db_ex)
            {
                errmsg = db_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                errmsg = ex.Message;
            }
            finally
            {
            }
            return errmsg;
        }

        #region t156konteringselement (Order line accontec costs)

        // commands
        public string Select_t156konteringselement
        {
            // Returns the select text kept in the class field sel_t156konteringselement. This file
            // never assigns that field.
            get { return sel_t156konteringselement; }
        }

        /// <summary>
        /// Builds the delete command on activeconn. A row is identified by the pair objectid and
        /// seq_nr, so both values must be set on every row that is deleted. Any exception during
        /// building is caught and dropped, and the caller gets no error from this method.
        /// </summary>
        public void Set_t156konteringselement_DeleteCommand()
        {
            try
            {
                // The placeholders are positional. The two NewParameter calls below must stay in
                // the same order as the columns in the WHERE clause.
                string sqlstr =
                    "Delete from t156konteringselement where objectid = ? and seq_nr = ?";
                activeconn.NewDeleteCommand(sqlstr);
                activeconn.NewParameter("Delete", "objectid", "int", 0);
                activeconn.NewParameter("Delete", "seq_nr", "int", 0);
            }
            catch (System.Exception)
            {
            }
        }

        public void Set_t156konteringselement_InsertCommand()
        {
            try
            {
                // There are 23 columns and 23 positional placeholders. The parameters below are
                // added in exactly this column order, so a new column must be added at the same
                // position in the SQL and in the parameter list.
                string sqlstr = 
                    "insert into t156konteringselement (objectid, seq_nr, person_k_ga_til, firma_k_ga_til, "
                    + "belop,netto_belop, aktivitets_kode, arts_kode, avgifts_kode, objekt_kode,"
                    + "firma_k, person_k, jobt_objectid, arsak_k, prosj_ref, tekst, bestref_k, "
                    + "bestref_k_indeks, oko_aar, oko_periode, oko_dato1, oko_dato2, fakt_kosttype)"
                    + " values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(sqlstr);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "seq_nr", "int", 0);
                activeconn.NewParameter("Insert", "person_k_ga_til", "varchar2", 10);
                activeconn.NewParameter("Insert", "firma_k_ga_til", "varchar2", 30);
                activeconn.NewParameter("Insert", "belop", "double", 0);
                activeconn.NewParameter("Insert", "netto_belop", "double", 0);
                activeconn.NewParameter("Insert", "aktivitets_kode", "varchar2", 10);
                activeconn.NewParameter("Insert", "arts_kode", "varchar2", 10);
                activeconn.NewParameter("Insert", "avgifts_kode", "varchar2", 10);
                activeconn.NewParameter("Insert", "objekt_kode", "varchar2", 10);
                activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "person_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "jobt_objectid", "int", 0);
                activeconn.NewParameter("Insert", "arsak_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "prosj_ref", "varchar2", 18);
                activeconn.NewParameter("Insert", "tekst", "varchar2", 1900);
                activeconn.NewParameter("Insert", "bestref_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "bestref_k_indeks", "int", 0);
                activeconn.NewParameter("Insert", "oko_aar", "int", 0);
                activeconn.NewParameter("Insert", "oko_periode", "int", 0);
                // Both date columns, oko_dato1 and oko_dato2, are registered with size 70, which
                // matches the matching update parameters.
                activeconn.NewParameter("Insert", "oko_dato1", "date", 70);
                activeconn.NewParameter("Insert", "oko_dato2", "date", 70);
                activeconn.NewParameter("Insert", "fakt_kosttype", "varchar2", 10);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Builds the update command. The set list covers all 23 columns, including the keys
        /// objectid and seq_nr, and the WHERE clause matches on those two keys again. That gives 25
        /// positional parameters in all.
        /// </summary>
        public void Set_t156konteringselement_UpdateCommand()
        {
            try
            {
                string sqlstr =
                    "Update t156konteringselement set objectid = ?, seq_nr = ?, "
                    + "person_k_ga_til = ?, firma_k_ga_til = ?, belop = ?, "
                    + "netto_belop = ?, aktivitets_kode = ?, arts_kode = ?, avgifts_kode = ?, "
                    + "objekt_kode = ?, firma_k = ?, person_k = ?, jobt_objectid = ?, "
                    + "arsak_k = ?, prosj_ref = ?, tekst = ?, bestref_k = ?, "
                    + "bestref_k_indeks = ?, oko_aar = ?, oko_periode = ?, oko_dato1 = ?, "
                    + "oko_dato2 = ?, fakt_kosttype = ? where objectid = ? and seq_nr = ?";
                activeconn.NewUpdateCommand(sqlstr);
                // The key columns in the set list are registered with NewParameterNew. The same
                // columns in the WHERE clause are registered with NewParameterOld at the end. The
                // two methods differ only in how activeconn binds the key in each place.
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameterNew("Update", "seq_nr", "int", 0);
                activeconn.NewParameter("Update", "person_k_ga_til", "varchar2", 10);
                activeconn.NewParameter("Update", "firma_k_ga_til", "varchar2", 30);
                activeconn.NewParameter("Update", "belop", "double", 0);
                activeconn.NewParameter("Update", "netto_belop", "double", 0);
                activeconn.NewParameter("Update", "aktivitets_kode", "varchar2", 10);
                activeconn.NewParameter("Update", "arts_kode", "varchar2", 10);
                activeconn.NewParameter("Update", "avgifts_kode", "varchar2", 10);
                activeconn.NewParameter("Update", "objekt_kode", "varchar2", 10);
                activeconn.NewParameter("Update", "firma_k", "varchar2", 30);
                activeconn.NewParameter("Update", "person_k", "varchar2", 10);
                activeconn.NewParameter("Update", "jobt_objectid", "int", 0);
                activeconn.NewParameter("Update", "arsak_k", "varchar2", 10);
                activeconn.NewParameter("Update", "prosj_ref", "varchar2", 18);
                activeconn.NewParameter("Update", "tekst", "varchar2", 1900);
                activeconn.NewParameter("Update", "bestref_k", "varchar2", 30);
                activeconn.NewParameter("Update", "bestref_k_indeks", "int", 0);
                activeconn.NewParameter("Update", "oko_aar", "int", 0);
                activeconn.NewParameter("Update", "oko_periode", "int", 0);
                activeconn.NewParameter("Update", "oko_dato1", "date", 70);
                activeconn.NewParameter("Update", "oko_dato2", "date", 70);
                activeconn.NewParameter("Update", "fakt_kosttype", "varchar2", 10);
                // These two parameters fill the final two placeholders, objectid and seq_nr in the
                // WHERE clause, so they must stay last.
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
                activeconn.NewParameterOld("Update", "seq_nr", "int", 0);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Adds an empty t156konteringselement table to ds_object, with the same 23 columns as the
        /// commands plus jobt_kode. Callers check for the table first, because adding a second
        /// table with the same name raises an exception, which is swallowed here.
        /// </summary>
        public void t156konteringselement_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt = new DataTable("t156konteringselement");
                dt.Columns.Add(new DataColumn("objectid", typeof(int)));
                dt.Columns.Add(new DataColumn("seq_nr", typeof(int)));
                dt.Columns.Add(new DataColumn("person_k_ga_til", typeof(string)));
                dt.Columns.Add(new DataColumn("firma_k_ga_til", typeof(string)));
                dt.Columns.Add(new DataColumn("belop", typeof(double)));
                dt.Columns.Add(new DataColumn("netto_belop", typeof(double)));
                dt.Columns.Add(new DataColumn("aktivitets_kode", typeof(string)));
                dt.Columns.Add(new DataColumn("arts_kode", typeof(string)));
                dt.Columns.Add(new DataColumn("avgifts_kode", typeof(string)));
                dt.Columns.Add(new DataColumn("objekt_kode", typeof(string)));
                dt.Columns.Add(new DataColumn("firma_k", typeof(string)));
                dt.Columns.Add(new DataColumn("person_k", typeof(string)));
                dt.Columns.Add(new DataColumn("jobt_objectid", typeof(int)));
                dt.Columns.Add(new DataColumn("arsak_k", typeof(string)));
                dt.Columns.Add(new DataColumn("prosj_ref", typeof(string)));
                dt.Columns.Add(new DataColumn("tekst", typeof(string)));
                dt.Columns.Add(new DataColumn("bestref_k", typeof(string)));
                dt.Columns.Add(new DataColumn("bestref_k_indeks", typeof(int)));
                dt.Columns.Add(new DataColumn("oko_aar", typeof(int)));
                dt.Columns.Add(new DataColumn("oko_periode", typeof(int)));
                dt.Columns.Add(new DataColumn("oko_dato1", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("oko_dato2", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("fakt_kosttype", typeof(string)));
                // jobt_kode is held in the in-memory table, but it is not among the insert or
                // update parameters, so it is never written by these commands.
                dt.Columns.Add(new DataColumn("jobt_kode", typeof(string)));
                ds_object.Tables.Add(dt);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Appends one Added posting line for object s_obj, with default company, accounting year,
        /// period and first date taken from today. It builds the table first if it is missing, and
        /// returns "OK" or the error text.
        /// </summary>
        internal string InsertNewRow_t156konteringselement(ref DataSet ds, string s_obj)
        {
            string errmsg = "OK";
            try
            {
                if (ds.Tables["t156konteringselement"] == null)
                {
                    t156konteringselement_DataSet(ref ds);
                }
                DataRow d_row = ds.Tables["t156konteringselement"].NewRow();
                // s_obj is stored into an int column. A non-numeric value raises a conversion
                // exception, which the catch turns into the returned message, and in that case no
                // row is added.
                d_row["objectid"] = s_obj;
                d_row["firma_k"] = "INTERN";
                if (JTLib.cStartData.CustomerID == "2001")
                {
                    // Kundespesifikk artskode for konteringselement
                    d_row["arts_kode"] = "27";
                }
                // The period comes from JTLib.cFunctions.FindOkoPeriod for today's date. The year
                // and oko_dato1 are also set from today, while oko_dato2 is left empty.
                d_row["oko_periode"] = JTLib.cFunctions.FindOkoPeriod(System.DateTime.Today);
                d_row["oko_aar"] = System.DateTime.Today.Year;
                d_row["oko_dato1"] = System.DateTime.Today;
                ds.Tables["t156konteringselement"].Rows.Add(d_row);
            }
            catch (cDBException db_ex)
            {
                errmsg = db_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                errmsg = ex.Message;
            }
            return errmsg;
        }

        /// <summary>
        /// Builds the delete command and hands the t156konteringselement table to DeleteFromTable.
        /// The result text is returned directly. A missing table returns "OK" without building the
        /// command.
        /// </summary>
        internal string Save_t156konteringselement_delete(ref DataSet ds)
        {
            string errmsg = "OK";
            try
            {
                DataTable dt_lokal = ds.Tables["t156konteringselement"];
                if (dt_lokal != null)
                {
                    Set_t156konteringselement_DeleteCommand();
                    errmsg = activeconn.DeleteFromTable(ref dt_lokal);
                }
            }
            catch (cDBException db_ex)
            {
                errmsg = db_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                errmsg = ex.Message;
            }
            finally
            {
            }

            return errmsg;
        }

        /// <summary>
        /// Recomputes belop or netto_belop on one posting line from the VAT setting of its
        /// avgifts_kode. The flags chosen below decide which of the two amounts is derived from the
        /// other. At most one of them is recalculated per call, and when both amounts are zero
        /// neither is touched.
        /// </summary>
        private void SetAmount(DataRow d_row)
        {
            // Grunnlaget for det som gjøres her er at vi har noen kalkyletjenester til våre
            // løsninger som forandrer beløp feks ...
            
            // Først finn mva-prosenten som skal brukes og gjeldende mva-beregning
            string avgiftskode = d_row["avgifts_kode"].ToString();
            string mva_prosent = "0";
            string beregn_mva = "";
            // GetMVAPercent returns the rate as text and sets beregn_mva by reference. beregn_mva
            // selects the SK formula further down.
            mva_prosent = cCommonSQL.GetMVAPercent(activeconn, avgiftskode,ref beregn_mva);
            double d_mva = Convert.ToDouble(mva_prosent);
            // Viktig å vite om det er noen endringer og hva de er siden noe av det
            // som skjer er at kolonner overstyrer hverandre

            // Nåværende verdier
            string jt_belop = d_row["belop"].ToString();
            string orgjt_belop = "0";
            // Original values exist only for Modified rows. For an Added row the original amounts
            // stay "0", so any non-zero amount there counts as changed.
            if (d_row.RowState == DataRowState.Modified)
            {
                orgjt_belop = d_row["belop", DataRowVersion.Original].ToString();
            }

            string jt_netto = d_row["netto_belop"].ToString();
            string orgjt_netto = "0";
            if (d_row.RowState == DataRowState.Modified)
            {
                orgjt_netto = d_row["netto_belop", DataRowVersion.Original].ToString();
            }

            bool b_netto = false;
            bool b_belop = false;
            // Empty amounts are treated as "0" before the comparisons. The comparisons are on the
            // text, so only the exact text "0" counts as zero.
            if (jt_belop.Length == 0)
            {
                jt_belop = "0";
            }
            if (jt_netto.Length == 0)
            {
                jt_netto = "0";
            }

            // Only one of the two amounts is set, so the empty one is the one to derive. If belop
            // is zero and netto is set, belop is derived; if netto is zero and belop is set, netto
            // is derived.
            if (jt_belop == "0" && jt_netto != "0")
            {
                b_belop = true; // Dette resulterer ikke nødvendigvis i at vi skal beregne
                // siden vi kan ha nullstilt kolonnen fordi vi har importert gamle bilag feks.
            }
            if (jt_belop != "0" && jt_netto == "0")
            {
                b_netto = true; // Dette er den typiske situasjonen - og det resulterer i beregning dersom det er ment sånn
                // siden vi kan ha nullstilt kolonnen fordi vi har importert gamle bilag feks.
            }

            // hvis begge har et tall sjekkes det mot hva som var der før og overstyrer deretter
            if (jt_netto != "0" && jt_belop != "0")
            {
                // When both amounts are set, whichever changed since the original wins. For
                // example, original 100/80 and current 125/80: belop changed, so netto is
                // recomputed. For 100/90, only netto changed, so belop is recomputed. If neither
                // changed, belop is recomputed.
                if (jt_belop != orgjt_belop)
                {
                    // Eksportkalkylepris er overstyrt som brukes til å beregne netto beløp
                    b_netto = true;
                }
                else if (jt_netto != orgjt_netto)
                {
                    // Dersom netto er endret beregnes beløpet på nytt ut fra netto
                    b_belop = true;
                }
                else
                {
                    // ep og np er ikke endret og den ene kan ha blitt nullstilt av en eller annen grunn
                    b_belop = true;
                }
            }

            // Med bilagsoppsett SK beregnes alltid netto beløp
            if (JTLib.cStartData.GetJTParameter("Bilagsoppsett") == "SK")
            {
                // The "SK" setup always derives netto from belop, whatever the flags above
                // decided.
                b_belop = false;
                b_netto = true;
            }

            // Utfører det som er mulig med mva konteringer feks.
            if (b_netto) // dette er betegnelsen på eksportkalkylesum (netto)
            {
                double d_final_netto;
                if (JTLib.cStartData.GetJTParameter("Bilagsoppsett") == "MIBEDEX")
                {
                    // For example, belop 125 with rate 0.25 gives netto 125 / 1.25 = 100. If the
                    // Bilagsoppsett value is neither "MIBEDEX" nor "SK", netto is not recomputed
                    // even when b_netto is true.
                    d_final_netto = Convert.ToDouble(jt_belop) / (1 + d_mva);
                    // The new netto is written only when its text rounded to two decimals differs
                    // from the text of the original netto. For Added rows that original is "0".
                    if (orgjt_netto != d_final_netto.ToString("0.00"))
                    {
                        d_row["netto_belop"] = d_final_netto;
                    }
                }
                else if(JTLib.cStartData.GetJTParameter("Bilagsoppsett") == "SK")
                {
                    // "M" uses the same division as MIBEDEX. Any beregn_mva value other than "M",
                    // "P" or "F" leaves netto unchanged.
                    if(beregn_mva == "M")
                    {
                        d_final_netto = Convert.ToDouble(jt_belop) / (1 + d_mva);
                        if (orgjt_netto != d_final_netto.ToString("0.00"))
                        {
                            d_row["netto_belop"] = d_final_netto;
                        }
                    }
                    else if (beregn_mva == "P")
                    {
                        // "P" treats the rate as a percentage added on top. For example, belop 100
                        // with rate 25 gives 100 + 100 × 0.25 = 125.
                        d_final_netto = Convert.ToDouble(jt_belop) + Convert.ToDouble(jt_belop) * (d_mva / 100);
                        if (orgjt_netto != d_final_netto.ToString("0.00"))
                        {
                            d_row["netto_belop"] = d_final_netto;
                        }
                    }
                    else if (beregn_mva == "F")
                    {
                        // "F" adds the rate as a fixed amount. For example, belop 100 with rate 25
                        // gives 125.
                        d_final_netto = Convert.ToDouble(jt_belop) + d_mva;
                        if (orgjt_netto != d_final_netto.ToString("0.00"))
                        {
                            d_row["netto_belop"] = d_final_netto;
                        }
                    }
                }
            }
            if (b_belop) // dette er betegnelsen på eksportkalkylepris
            {
                // belop is derived by multiplying, whatever the Bilagsoppsett value. For example,
                // netto 100 with rate 0.25 gives 100 × 1.25 = 125. It is written only when the
                // two-decimal text differs from the original belop text.
                double d_final_belop = Convert.ToDouble(jt_netto) * (1 + d_mva);
                if (orgjt_belop != d_final_belop.ToString("0.00"))
                {
                    d_row["belop"] = d_final_belop;
                }
            }
        }

        /// <summary>
        /// Prepares Added and Modified posting lines before they are saved. It fills in the cost
        /// type, company, amounts and, for one customer, the cost centre. Unchanged and Deleted
        /// rows are not touched. Returns "OK" or the error text.
        /// </summary>
        internal string UpdateRows_t156konteringselement(ref DataSet ds, string s_cat)
        {
            string errmsg = "OK";
            try
            {
                DataTable dt_lokal = ds.Tables["t156konteringselement"];
                if (dt_lokal != null)
                {
                    DataRow d_row;
                    for (int i = 0; i < dt_lokal.Rows.Count; i++)
                    {
                        d_row = dt_lokal.Rows[i];
                        if (d_row.RowState == DataRowState.Modified ||
                                    d_row.RowState == DataRowState.Added)
                        {
                            // Om denne er tom backupes dette basert på ordrelinjen som er referert til av rad
                            if (d_row["fakt_kosttype"].ToString().Length == 0 ||
                                        d_row["fakt_kosttype"].ToString() != "ANNET")
                            {
                                // Every value except "ANNET", including an empty one, is replaced
                                // by the result of cOrder.GetCostLineType. That call gets the
                                // order reference, its index and the current value.
                                d_row["fakt_kosttype"] =
                                    cOrder.GetCostLineType(activeconn, d_row["bestref_k"].ToString(),
                                                            d_row["bestref_k_indeks"].ToString(),
                                                            d_row["fakt_kosttype"].ToString());
                            }
                            // Dersom denne er tom og i person_k er i bruk - så settes firma_k til intern.
                            if (d_row["person_k"].ToString().Length > 0 &&
                                        d_row["firma_k"].ToString().Length == 0)
                            {
                                // A line that names a person but no company is booked as "INTERN".
                                // A line with an existing firma_k keeps it.
                                d_row["firma_k"] = "INTERN";
                            }
                            // Setting av amounts - en ordrelinje er allerede ferdig utregnet
                            
                            if (s_cat == "KOSTNAD" || s_cat == "KOSTNAD_V")
                            {
                            }
                            else
                            {
                                // Hvis vi ikke skal skjrive inn ordrelinjen er det sjekkequentielle bilag som skal overstyres
                                SetAmount(d_row);
                            }
                            // Kundespesifikk fiksing
                            if (JTLib.cStartData.CustomerID == "2001")
                            {
                                // When customer "2001" has no objekt_kode on the line,
                                // JTLib.cStartData.DefaultCostCentre is used.
                                if (d_row["objekt_kode"] == null ||
                                    d_row["objekt_kode"].ToString() == null ||
                                    d_row["objekt_kode"].ToString().Length == 0)
                                {
                                    d_row["objekt_kode"] = JTLib.cStartData.DefaultCostCentre;
                                }
                            }
                            // EndEdit commits any edit in progress. RowState stays Added or
                            // Modified, so the following insert and update calls still see the
                            // row.
                            d_row.EndEdit(); // overstyrer og setter til original state
                        }
                    }
                }
            }
            catch (cDBException db_ex)
            {
                errmsg = db_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                errmsg = ex.Message;
            }
            finally
            {
            }
            return errmsg;
        }

        /// <summary>
        /// Builds the update command and hands the t156konteringselement table to UpdateTable. A
        /// missing table returns "OK" with nothing sent, and a failure text is returned as given.
        /// </summary>
        internal string Save_t156konteringselement_update(ref DataSet ds, string s_cat)
        {
            string errmsg = "OK";
            try
            {
                DataTable dt_lokal = ds.Tables["t156konteringselement"];
                if (dt_lokal != null)
                {
                    Set_t156konteringselement_UpdateCommand();
                    // UpdateRows_t156konteringselement is the step that fills derived values. It
                    // is not called here, so it must run before this method for those values to be
                    // saved.
                    errmsg = activeconn.UpdateTable(ref dt_lokal);
                    if (errmsg != "OK")
                    {
                        throw new cDBException(errmsg);
                    }
                }
            }
            catch (cDBException db_ex)
            {
                errmsg = db_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                errmsg = ex.Message;
            }
            finally
            {
            }
            return errmsg;
        }

        /// <summary>
        /// Gives each Added posting line the next seq_nr after the highest one already stored, sets
        /// its firma_k to "INTERN", and hands the table to InsertIntoTable. Returns that call's
        /// result or the error text.
        /// </summary>
        internal string Save_t156konteringselement_insert(ref DataSet ds, string s_cat)
        {
            string errmsg = "OK";
            try
            {
                DataTable dt_lokal = ds.Tables["t156konteringselement"];
                if (dt_lokal != null)
                {
                    DataRow d_row;
                    // -1 marks that the database has not been queried yet, so the maximum is read
                    // only once per call.
                    int i_nextid = -1;
                    for (int i = 0; i < dt_lokal.Rows.Count; i++)
                    {
                        d_row = dt_lokal.Rows[i];
                        if (d_row.RowState == DataRowState.Added)
                        {
                            if (i_nextid == -1)
                            {
                                // Tidsbruk - denne spørringa skal bare gjøres en gang per commit
                                string s_jtid = JTLib.cFunctions.ObjectIdToString(d_row["objectid"]);

                                decimal d_jtid;
                                // The objectid text must parse as a number, allowing a leading
                                // sign and a decimal point, before it is joined into the SQL
                                // below. For example, "" or "12a" fails and stops the save with
                                // "Ugyldig objectid: " followed by the text.
                                if (!decimal.TryParse(s_jtid, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                                                      CultureInfo.InvariantCulture, out d_jtid))
                                {
                                    throw new cDBException("Ugyldig objectid: " + s_jtid);
                                }

                                errmsg = activeconn.GetInteger(
                                    "select nvl(max(seq_nr),0) from t156konteringselement where objectid = "
                                    + s_jtid, ref i_nextid);
                                if (errmsg != "OK")
                                {
                                    throw new cDBException(errmsg);
                                }
                                // Right at the top we need to set to +1 of what we have found in the database as a base for the incrementation
                                i_nextid = i_nextid + 1;
                            }
                            else
                            {
                                // Later Added rows continue from the counter seeded by the first
                                // Added row's objectid, whatever objectid they hold themselves.
                                i_nextid = i_nextid + 1;
                            }
                            d_row["seq_nr"] = i_nextid;
                            // Every new line is stored with firma_k "INTERN", overwriting any
                            // value it had, including one set by UpdateRows_t156konteringselement.
                            d_row["firma_k"] = "INTERN";
                            d_row.EndEdit();
                        }
                    }
                    Set_t156konteringselement_InsertCommand();
                    // The InsertIntoTable result is returned as it is, without being rethrown.
                    errmsg = activeconn.InsertIntoTable(ref dt_lokal);
                }
            }
            catch (cDBException db_ex)
            {
                errmsg = db_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                errmsg = ex.Message;
            }
            finally
            {
            }
            return errmsg;
        }
        #endregion

        #region t183bilag_kopi
        // commands
        public string Select_t183bilag_kopi
        {
            // Returns the select text kept in the class field sel_t183bilag_kopi, which this file
            // does not assign.
            get { return sel_t183bilag_kopi; }
        }

        /// <summary>
        /// A t183bilag_kopi row is identified by objectid, person_k and firma_k together, so all
        /// three must be set on any row to be deleted. Build errors are caught and dropped.
        /// </summary>
        public void Set_t183bilag_kopi_DeleteCommand()
        {
            try
            {
                string sqlstr =
                    "Delete from t183bilag_kopi where objectid = ? and person_k = ? and firma_k = ?";
                activeconn.NewDeleteCommand(sqlstr);
                activeconn.NewParameter("Delete", "objectid", "int", 0);
                activeconn.NewParameter("Delete", "person_k", "varchar2", 10);
                activeconn.NewParameter("Delete", "firma_k", "varchar2", 30);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// There are three positional placeholders, matched in order by the three parameters. Build
        /// errors are caught and dropped.
        /// </summary>
        public void Set_t183bilag_kopi_InsertCommand()
        {
            try
            {
                string sqlstr =
                    "insert into t183bilag_kopi (objectid, person_k, firma_k) values (?, ?, ?)";
                activeconn.NewInsertCommand(sqlstr);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "person_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// All three key columns can change. The set list binds them with NewParameterNew and the
        /// WHERE clause binds them again with NewParameterOld, giving six positional parameters in
        /// SQL order.
        /// </summary>
        public void Set_t183bilag_kopi_UpdateCommand()
        {
            try
            {
                string sqlstr =
                    "Update t183bilag_kopi set objectid = ?, person_k = ?, firma_k = ? where objectid = ? and person_k = ? and firma_k = ?";
                activeconn.NewUpdateCommand(sqlstr);
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameterNew("Update", "person_k", "varchar2", 10);
                activeconn.NewParameterNew("Update", "firma_k", "varchar2", 30);
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
                activeconn.NewParameterOld("Update", "person_k", "varchar2", 10);
                activeconn.NewParameterOld("Update", "firma_k", "varchar2", 30);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The in-memory objectid column is a string column, while the commands register objectid
        /// as int. The table is added under the name that the save methods look up.
        /// </summary>
        public void t183bilag_kopi_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt = new DataTable("t183bilag_kopi");
                dt.Columns.Add(new DataColumn("objectid", typeof(string)));
                dt.Columns.Add(new DataColumn("person_k", typeof(string)));
                dt.Columns.Add(new DataColumn("firma_k", typeof(string)));
                ds_object.Tables.Add(dt);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Adds an Added row that holds only objectid. person_k and firma_k stay empty until the
        /// caller fills them, and both are part of the key used by update and delete.
        /// </summary>
        internal string InsertNewRow_t183bilag_kopi(ref DataSet ds, string s_obj)
        {
            string errmsg = "OK";
            try
            {
                if (ds.Tables["t183bilag_kopi"] == null)
                {
                    t183bilag_kopi_DataSet(ref ds);
                }
                DataRow d_row = ds.Tables["t183bilag_kopi"].NewRow();
                d_row["objectid"] = s_obj;
                ds.Tables["t183bilag_kopi"].Rows.Add(d_row);
            }
            catch (cDBException db_ex)
            {
                errmsg = db_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                errmsg = ex.Message;
            }
            return errmsg;
        }

        /// <summary>
        /// Builds the delete command and hands the t183bilag_kopi table to DeleteFromTable,
        /// returning that result. A missing table returns "OK" without building the command.
        /// </summary>
        internal string Save_t183bilag_kopi_delete(ref DataSet ds)
        {
            string errmsg = "OK";
            try
            {
                DataTable dt_lokal = ds.Tables["t183bilag_kopi"];
                if (dt_lokal != null)
                {
                    Set_t183bilag_kopi_DeleteCommand();
                    errmsg = activeconn.DeleteFromTable(ref dt_lokal);
                }
            }
            catch (cDBException db_ex)
            {
                errmsg = db_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                errmsg = ex.Message;
            }
            finally
            {
            }

            return errmsg;
        }

        /// <summary>
        /// Ends pending edits on Modified rows, builds the update command and hands the table to
        /// UpdateTable. A failure text is rethrown so that the catch returns it.
        /// </summary>
        internal string Save_t183bilag_kopi_update(ref DataSet ds)
        {
            string errmsg = "OK";
            try
            {
                DataTable dt_lokal = ds.Tables["t183bilag_kopi"];
                if (dt_lokal != null)
                {
                    DataRow d_row;
                    for (int i = 0; i < dt_lokal.Rows.Count; i++)
                    {
                        d_row = dt_lokal.Rows[i];
                        if (d_row.RowState == DataRowState.Modified)
                        {
                            d_row.EndEdit();
                        }
                    }
                    Set_t183bilag_kopi_UpdateCommand();
                    errmsg = activeconn.UpdateTable(ref dt_lokal);
                    if (errmsg != "OK")
                    {
                        throw new cDBException(errmsg);
                    }
                }
            }
            catch (cDBException db_ex)
            {
                errmsg = db_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                errmsg = ex.Message;
            }
            finally
            {
            }
            return errmsg;
        }

        /// <summary>
        /// Ends pending edits on Added rows, builds the insert command and returns the result of
        /// InsertIntoTable. A missing table returns "OK".
        /// </summary>
        internal string Save_t183bilag_kopi_insert(ref DataSet ds)
        {
            string errmsg = "OK";
            try
            {
                DataTable dt_lokal = ds.Tables["t183bilag_kopi"];
                if (dt_lokal != null)
                {
                    DataRow d_row;
                    for (int i = 0; i < dt_lokal.Rows.Count; i++)
                    {
                        d_row = dt_lokal.Rows[i];
                        if (d_row.RowState == DataRowState.Added)
                        {
                            d_row.EndEdit();
                        }
                    }
                    Set_t183bilag_kopi_InsertCommand();
                    errmsg = activeconn.InsertIntoTable(ref dt_lokal);
                }
            }
            catch (cDBException db_ex)
            {
                errmsg = db_ex.JTMessage;
            }
            catch (System.Exception ex)
            {
                errmsg = ex.Message;
            }
            finally
            {
            }
            return errmsg;
        }
        #endregion

        #region t45reserve_del
        /// <summary>
        /// Unlike the other Select_ properties, this one is static, so it can be read without an
        /// instance. It returns the class field sel_t45reserve_del.
        /// </summary>
        public static string Select_t45reserve_del
        {
            get { return sel_t45reserve_del; }
        }

        /// <summary>
        /// Rows are matched on resdel_k and timestamp. Both are registered with NewParameterOld,
        /// unlike the delete commands above, which use NewParameter. Build errors are caught and
        /// dropped.
        /// </summary>
        public void Set_t45reserve_del_DeleteCommand()
        {
            try
            {
                string sqlstr =
                    "Delete from t45reserve_del where resdel_k = ? and timestamp = ?";
                activeconn.NewDeleteCommand(sqlstr);
                activeconn.NewParameterOld("Delete", "resdel_k", "varchar2", 255);
                activeconn.NewParameterOld("Delete", "timestamp", "varchar2", 30);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// There are 40 columns, 40 positional placeholders split over two string lines, and 40
        /// parameters added in the same order. Any column change must be made at the same position
        /// in all three. Build errors are caught and dropped.
        /// </summary>
        public void Set_t45reserve_del_InsertCommand()
        {
            try
            {
                string sqlstr =
                    "insert into t45reserve_del (resdel_k, navn, status, statusdato, "
                    + "kritikalitet, lev_k, kategori, "
                    + "lang_beskrivelse, altlev, utstyr_k, fabrikat, type_bet, serienr, "
                    + "enhet, pris, valuta_k, prisdato, levtid, alt_k, sertifikat, vdlhold_k, "
                    + "tegnnr, vekt, fabrikat_nr, modell_nr, lager_k, inst_k, tek_data, "
                    + "elnummer1, elnummer2, elnummer3, merknad, pos_nr, holdbarhet, image_id, "
                    + "opprettet_av, opprettet_dato, endret_av, endret_dato, timestamp) values "
                    + "(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?,"
                    + " ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(sqlstr);
                activeconn.NewParameter("Insert", "resdel_k", "varchar2", 255);
                activeconn.NewParameter("Insert", "navn", "varchar2", 255);
                activeconn.NewParameter("Insert", "status", "varchar2", 30);
                activeconn.NewParameter("Insert", "statusdato", "date", 70);
                activeconn.NewParameter("Insert", "kritikalitet", "varchar2", 30);
                activeconn.NewParameter("Insert", "lev_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "kategori", "varchar2", 255);
                activeconn.NewParameter("Insert", "lang_beskrivelse", "varchar2", 4000);
                activeconn.NewParameter("Insert", "altlev", "varchar2", 500);
                activeconn.NewParameter("Insert", "utstyr_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "fabrikat", "varchar2", 255);
                activeconn.NewParameter("Insert", "type_bet", "varchar2", 255);
                activeconn.NewParameter("Insert", "serienr", "varchar2", 255);
                activeconn.NewParameter("Insert", "enhet", "varchar2", 30);
                activeconn.NewParameter("Insert", "pris", "double", 0);
                activeconn.NewParameter("Insert", "valuta_k", "varchar2", 3);
                activeconn.NewParameter("Insert", "prisdato", "date", 70);
                activeconn.NewParameter("Insert", "levtid", "int", 0);
                activeconn.NewParameter("Insert", "alt_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "sertifikat", "varchar2", 60);
                activeconn.NewParameter("Insert", "vdlhold_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "tegnnr", "varchar2", 30);
                activeconn.NewParameter("Insert", "vekt", "double", 0);
                activeconn.NewParameter("Insert", "fabrikat_nr", "varchar2", 255);
                activeconn.NewParameter("Insert", "modell_nr", "varchar2", 255);
                activeconn.NewParameter("Insert", "lager_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "inst_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "tek_data", "varchar2", 2000);
                activeconn.NewParameter("Insert", "elnummer1", "varchar2", 2);
                activeconn.NewParameter("Insert", "elnummer2", "varchar2", 3);
                activeconn.NewParameter("Insert", "elnummer3", "varchar2", 2);
                activeconn.NewParameter("Insert", "merknad", "varchar2", 2000);
                activeconn.NewParameter("Insert", "pos_nr", "varchar2", 255);
                activeconn.NewParameter("Insert", "holdbarhet", "varchar2", 255);
                activeconn.NewParameter("Insert", "image_id", "int", 0);
                activeconn.NewParameter("Insert", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Insert", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "endret_dato", "date", 70);
                // timestamp is stored as varchar2 text of length 30. The delete command matches on
                // the same column type.
                activeconn.NewParameter("Insert", "timestamp", "varchar2", 30);
            }
            catch (System.Exception)
            {
            }
        }
        #endregion
    }
}
