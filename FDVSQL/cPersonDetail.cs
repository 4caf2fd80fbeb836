/*
 * Loads one person row from t146person by its objectid, together with the rows linking that person
 * to documents and images, into a DataSet, and writes edits back. The constructor stores the
 * connection and builds the empty DataSet schema, GetData fills it for one object, and Save sends
 * changed rows back through activeconn and cRelTables. DeleteData and NewObject do nothing, so
 * persons are neither created nor removed here. GetData shows database errors to the user, while
 * Save returns them as its result string.
 */
using System;
using CommonLibraries.DatabaseManager;
using System.Data;
using FDVUserMessage;

namespace FDVSQL
{
    public class cPersonDetail : cObject
    {
        #region Select-Strings

        /// <summary>
        /// Returns every column without a WHERE clause, including firma_k, person_k, person_t and
        /// the created_/modified_ columns that t146person_DataSet does not declare; GetData appends
        /// the objectid filter.
        /// </summary>
        private const string sel_t146person_detail = "select firma_k, person_k, person_t, fodt_dato, " +
            "ansatt_dato, sluttet_dato, dir_tlf, mobil_tlf, adr_t1, adr_t2, adr_t3, adr_t4, stilling, " +
            "paaror1_navn, paaror1_rel, paaror1_adr_t1,  paaror1_adr_t2, paaror1_adr_t3, " +
            "paaror1_adr_t4, paaror1_telefon, paaror1_mobil, paaror2_navn, paaror2_rel, " +
            "paaror2_adr_t1, paaror2_adr_t2, paaror2_adr_t3, paaror2_adr_t4, paaror2_telefon, " +
            "paaror2_mobil, merknad, objectid, mailbox, " +
            "created_by, created_date, modified_by, modified_date from t146person";
        #endregion

        /// <summary>
        /// Exposes the unfiltered select so callers append their own WHERE clause, as GetData does.
        /// </summary>
        public string Sel_sel_t146person_detail
        {
            get
            {
                return sel_t146person_detail;
            }
        }

        #region konstruktor
        /// <summary>
        /// activeconn must be set before CreateDataSet runs, because CreateDataSet builds
        /// cRelTables from it.
        /// </summary>
        public cPersonDetail(DatabaseHandler conn)
        {
            activeconn = conn;
            CreateDataSet();
        }
        #endregion
        #region metoder
        /// <summary>
        /// Builds a positional update: the 35 parameters are registered in the same order as the ?
        /// placeholders, 33 for the SET list and then 2 for the WHERE keys. A new column must be
        /// added at the same position in both the SQL text and the parameter list. person_t and the
        /// created_ columns are never written. Save calls this right before UpdateTable on the
        /// person table.
        /// </summary>
        private void Set_t146person_UpdateCommand()
        {
            try
            {
                string sql_update_command = "Update t146person set firma_k = ?, person_k = ?, fodt_dato = ?, " +
                                                "ansatt_dato = ?, sluttet_dato = ?, dir_tlf = ?, " +
                                                "mobil_tlf = ?, adr_t1 = ?, adr_t2 = ?, adr_t3 = ?, " +
                                                "adr_t4 = ?, stilling = ?, paaror1_navn = ?, paaror1_rel = ?, " +
                                                "paaror1_adr_t1 = ?, paaror1_adr_t2 = ?, paaror1_adr_t3 = ?, " +
                                                "paaror1_adr_t4 = ?, paaror1_telefon = ?, " +
                                                "paaror1_mobil = ?, paaror2_navn = ?, paaror2_rel = ?, " +
                                                "paaror2_adr_t1 = ?, paaror2_adr_t2 = ?, paaror2_adr_t3 = ?, " +
                                                "paaror2_adr_t4 = ?, paaror2_telefon = ?, " +
                                                "paaror2_mobil = ?, merknad = ?, objectid = ?, mailbox = ?, " +
                                                "modified_by = ?, modified_date = ? where firma_k = ? " +
                                                "and person_k = ?";

                //assign db-Handle
                activeconn.NewUpdateCommand(sql_update_command);

                // The two key columns appear twice: once here for the SET list and again at the
                // end for the WHERE clause.
                activeconn.NewParameterNew("Update", "firma_k", "varchar2", 30);
                activeconn.NewParameterNew("Update", "person_k", "varchar2", 10);
                activeconn.NewParameter("Update", "fodt_dato", "date", 70);
                activeconn.NewParameter("Update", "ansatt_dato", "date", 70);
                activeconn.NewParameter("Update", "sluttet_dato", "date", 70);
                activeconn.NewParameter("Update", "dir_tlf", "varchar2", 255);
                activeconn.NewParameter("Update", "mobil_tlf", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "stilling", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_navn", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_rel", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_adr_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_adr_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_adr_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_adr_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_telefon", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_mobil", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_navn", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_rel", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_adr_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_adr_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_adr_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_adr_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_telefon", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_mobil", "varchar2", 255);
                activeconn.NewParameter("Update", "merknad", "varchar2", 2000);
                // The integer parameter is registered with size 0, unlike the text and date
                // parameters.
                activeconn.NewParameter("Update", "objectid", "int", 0);
                activeconn.NewParameter("Update", "mailbox", "varchar2", 500);
                activeconn.NewParameter("Update", "modified_by", "varchar2", 30);
                activeconn.NewParameter("Update", "modified_date", "date", 70);
                // These two fill the WHERE clause and must stay last to match the final two
                // placeholders.
                activeconn.NewParameterOld("Update", "firma_k", "varchar2", 30);
                activeconn.NewParameterOld("Update", "person_k", "varchar2", 10);

            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Declares only the dated, text and objectid columns, three DateTime, objectid as int and
        /// the rest as String. The table name must stay "t146person", since GetData, Save and the
        /// relations look the table up by that name.
        /// </summary>
        private void t146person_DataSet(ref DataSet ds_object)
        {
            try
            {
                //definerer en ny tabell
                DataTable PersonDataTable = new DataTable("t146person");

                PersonDataTable.Columns.Add(new DataColumn("fodt_dato", typeof(System.DateTime)));
                PersonDataTable.Columns.Add(new DataColumn("ansatt_dato", typeof(System.DateTime)));
                PersonDataTable.Columns.Add(new DataColumn("sluttet_dato", typeof(System.DateTime)));
                PersonDataTable.Columns.Add(new DataColumn("dir_tlf", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("mobil_tlf", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("adr_t1", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("adr_t2", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("adr_t3", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("adr_t4", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("stilling", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("paaror1_navn", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("paaror1_rel", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("paaror1_adr_t1", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("paaror1_adr_t2", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("paaror1_adr_t3", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("paaror1_adr_t4", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("paaror1_telefon", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("paaror1_mobil", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("paaror2_navn", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("paaror2_rel", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("paaror2_adr_t1", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("paaror2_adr_t2", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("paaror2_adr_t3", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("paaror2_adr_t4", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("paaror2_telefon", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("paaror2_mobil", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("merknad", typeof(System.String)));
                PersonDataTable.Columns.Add(new DataColumn("objectid", typeof(int)));
                PersonDataTable.Columns.Add(new DataColumn("mailbox", typeof(System.String)));

                ds_object.Tables.Add(PersonDataTable);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Builds the person table and the two relation tables, then links person.objectid to
        /// objectid1 in each relation table.
        /// </summary>
        protected override void CreateDataSet()
        {
            try
            {
                ds_object = new DataSet();

                t146person_DataSet(ref ds_object);

                oRelTables = new cRelTables(activeconn);
                oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_d");
                // Built with the default constructor, the relation adds a unique constraint on
                // t146person.objectid and a foreign key on objekt_rel_d.objectid1. Under the
                // default constraint checks, two person rows with the same objectid, or a document
                // link whose objectid1 matches no person, are rejected.
                DataRelation relation_doc = new DataRelation("PERS_DOC", ds_object.Tables["t146person"].Columns["objectid"],
                                                            ds_object.Tables["objekt_rel_d"].Columns["objectid1"]);
                ds_object.Relations.Add(relation_doc);

                oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_i");
                // Same link as PERS_DOC, for the image relation table.
                DataRelation relation_img = new DataRelation("PERS_IMG", ds_object.Tables["t146person"].Columns["objectid"],
                                                            ds_object.Tables["objekt_rel_i"].Columns["objectid1"]);
                ds_object.Relations.Add(relation_img);

            }
            catch (Exception)
            {
                // Any failure leaves ds_object null, so a later Save ends in its generic catch and
                // returns that exception's message.
                ds_object = null;
            }
        }

        /// <summary>
        /// Henter brukerdata for valgt node
        /// </summary>
        public override void GetData(string s_nodecode)
        {
            // Holds each call's status; "OK" means success and anything else is the error text.
            string okgo = "OK";
            try
            {
                long nodeId;
                // Only a parsed number goes into the SQL text: "42" gives "... where objectid =
                // 42", while "42 or 1=1" fails parsing and is shown as an invalid id.
                if (!long.TryParse(s_nodecode, out nodeId))
                {
                    throw new ArgumentException("Invalid object id: " + s_nodecode);
                }

                string sel_selected_person_detail;
                sel_selected_person_detail = Sel_sel_t146person_detail +
                                            " where objectid = " + nodeId;

                // Fills t146person; the relation tables are loaded only after this succeeds.
                okgo = activeconn.GetDataSet(ds_object, "t146person", sel_selected_person_detail);

                if (okgo != "OK")
                {
                    throw new DatabaseException(okgo);
                }
                // Without select privilege on "dokument", objekt_rel_d is not queried and stays as
                // it was.
                if (FDVLib.cStartData.CheckSelectPriv("dokument"))
                {
                    // For CustomerID "2001" with a non-empty ValidDepartments, only links to
                    // documents are loaded: image_id, read through isyNvl as 0 when null, must be
                    // 0, and reg_som, read as 'DOKUMENT' when null, must not be BILDE or
                    // BILDESERIE. ValidDepartments is inserted into the SQL as a ready-made
                    // condition, OR-ed with jobbkat_k being null.
                    if (FDVLib.cStartData.CustomerID == "2001" && FDVLib.cStartData.ValidDepartments.Length > 0)
                    {
                        okgo = activeconn.GetDataSet(ds_object, "objekt_rel_d", oRelTables.Select_objekt_rel +
                            " where objectid1 = " + nodeId + " and reltype = 'PERS_DOC' and objectid2 " +
                                                            "in (select objectid from t110dok_dokument where " +
                                                            "(" + FDVLib.isyDBC.isyNvl("image_id", "0") + " = 0 and " +
                                                            FDVLib.isyDBC.isyNvl("reg_som", "'DOKUMENT'") + " not in ('BILDE', 'BILDESERIE')) and (" +
                                                            FDVLib.cStartData.ValidDepartments + " or (jobbkat_k is null)))");
                        if (okgo != "OK")
                    {
                        throw new DatabaseException(okgo);
                    }
                    
                    }
                    else
                    {
                        // Other customers, or an empty department list, get every PERS_DOC link of
                        // this person without filtering.
                        okgo = activeconn.GetDataSet(ds_object, "objekt_rel_d", oRelTables.Select_objekt_rel +
                                               " where objectid1 = " + nodeId + " and reltype = 'PERS_DOC'");
                        if (okgo != "OK")
                        {
                            throw new DatabaseException(okgo);
                        }
                    }
                }

                // Image links are loaded only with select privilege on "media".
                if (FDVLib.cStartData.CheckSelectPriv("media"))
                {
                    okgo = activeconn.GetDataSet(ds_object, "objekt_rel_i", oRelTables.Select_objekt_rel +
                                               " where objectid1 = " + nodeId + " and reltype = 'PERS_IMG'");
                    if (okgo != "OK")
                    {
                        throw new DatabaseException(okgo);
                    }
                }
            }
            catch (DatabaseException db)
            {
                // Errors are shown, not returned; tables filled before the failing step keep their
                // rows.
                cUserMessage.ShowMessage(db.DatabaseMessage);
            }
            catch (Exception er)
            {
                // Covers the invalid-id case and any other failure.
                cUserMessage.ShowMessage(er.Message);
            }
        }

        /// <summary>
        /// Sletting av enkeltbrukere er ikke tillatt.
        /// </summary>
        public override string DeleteData()
        {
            // Returns success without touching the database.
            return "OK";
        }

        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            //New not used.
        }

        /// <summary>
        /// Returns "OK" or the first error message. It stops at the first failing step; in this
        /// method nothing reverts the writes that were sent before it.
        /// </summary>
        public override string Save()
        {
            string ok = "OK";
            try
            {
                // Looked up once here and reused by the update calls below.
                DataTable dt_rel_doc = ds_object.Tables["objekt_rel_d"];
                DataTable dt_rel_img = ds_object.Tables["objekt_rel_i"];

                // HasChanges checks the whole DataSet, so a single modified relation row also runs
                // this block, including the person update.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    DataTable dt_object = ds_object.Tables["t146person"];
                    // Only modified person rows get the audit stamp; unchanged rows keep their
                    // stored values.
                    for (int i = 0; i < dt_object.Rows.Count; i++)
                    {
                        DataRow rad = dt_object.Rows[i];
                        if (rad.RowState == System.Data.DataRowState.Modified)
                        {
                            // modified_by and modified_date are not declared by
                            // t146person_DataSet, so they must already exist from the loaded
                            // select for these assignments to work.
                            rad["modified_by"] = FDVLib.cStartData.JTUser;
                            rad["modified_date"] = System.DateTime.Now;
                            // Closes any open edit so the row's current values are the ones
                            // UpdateTable sends.
                            rad.EndEdit();
                        }
                    }
                    //sette update commandstreng for persontabellen, finnes ingen sletting der.
                    Set_t146person_UpdateCommand();
                    // Needs the command built just above; any status other than "OK" becomes a
                    // DatabaseException.
                    ok = activeconn.UpdateTable(dt_object);

                    if (ok != "OK")
                    {
                        throw new DatabaseException(ok);
                    }
                    // The relation update command is set again before each relation table, so each
                    // UpdateTable call has its own command.
                    oRelTables.SetObjRel_UpdateCommand();

                    ok = activeconn.UpdateTable(dt_rel_doc);

                    if (ok != "OK")
                    {
                        throw new DatabaseException(ok);
                    }
                    oRelTables.SetObjRel_UpdateCommand();
                    //settinger for relasjon til image
                    ok = activeconn.UpdateTable(dt_rel_img);

                    if (ok != "OK")
                    {
                        throw new DatabaseException(ok);
                    }
                }
                // Added relation rows are inserted for the document table first and then the image
                // table, with the inherited sobjectid passed as the owning object.
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    ok = oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel_d", sobjectid);

                    if (ok != "OK")
                    {
                        throw new DatabaseException(ok);
                    }
                    //Check om relasjon til image-objekt
                    ok = oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel_i", sobjectid);
                    if (ok != "OK")
                    {
                        throw new DatabaseException(ok);
                    }
                }
                // Removed links are deleted after the inserts, documents first and then images.
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    //slette tidligere relasjoner for dokument
                    ok = oRelTables.Save_objekt_rel_delete(ref ds_object, "objekt_rel_d");
                    if (ok != "OK")
                    {
                        throw new DatabaseException(ok);
                    }
                    //slette ev. relasjoner til bildeserie / bilde
                    ok = oRelTables.Save_objekt_rel_delete(ref ds_object, "objekt_rel_i");
                    if (ok != "OK")
                    {
                        throw new DatabaseException(ok);
                    }
                }
            }
            catch (DatabaseException db)
            {
                // Turns the database error into the returned status rather than showing it.
                ok = db.DatabaseMessage;
            }
            catch (Exception er)
            {
                // Any other failure, including a null ds_object, returns its message text.
                ok = er.Message;
            }
            // The caller gets "OK" only when every step that ran succeeded.
            return ok;
        }
        #endregion
    }
}
