/*
 * Loads one t146person row, picked by its numeric object id, into a DataSet along with its
 * document and image relation rows, and writes edits back to the database. The constructor builds
 * the empty schema, and CreateDataSet ties the person table to the two relation tables through
 * DataRelations on objectid. GetData fills the tables, loading relations only when the user has
 * select rights. Save writes modified rows through update commands set on activeconn, then hands
 * inserts and deletes of relation rows to oRelTables. Database errors come back as non-"OK" result
 * strings, are wrapped in cDBException, and end up as a user message or as Save's return value.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using JTUserMessage;
using JTLib;
using JTDBConn;
namespace WELDEBEX
{
    /// <summary>
    /// Summary description for cPersonDetail.
    /// </summary>
    public class cPersonDetail:cObject
    {
        /// <summary>
        /// The query has no where clause, so anyone reading it through the property must append
        /// their own filter; GetData uses its own inline query instead of this constant.
        /// </summary>
        private const string sel_t146person_detail = "select firma_k, person_k, person_t, fodt_dato, ansatt_dato, sluttet_dato, adr_t1, adr_t2, adr_t3, adr_t4, stilling, paaror1_navn, paaror1_rel, paaror1_adr_t1,  paaror1_adr_t2, paaror1_adr_t3, paaror1_adr_t4, paaror1_telefon, paaror1_mobil, paaror2_navn, paaror2_rel, paaror2_adr_t1, paaror2_adr_t2, paaror2_adr_t3, paaror2_adr_t4, paaror2_telefon, paaror2_mobil, merknad, objectid, mailbox from t146person";
        public string Sel_sel_t146person_detail
        {
            get
            {
                return sel_t146person_detail;
            }
        }
        /// <summary>
        /// activeconn is set before CreateDataSet runs, because CreateDataSet hands it to the new
        /// cRelTables.
        /// </summary>
        public cPersonDetail(cDBConn conn)
            : base()
        {
            activeconn = conn;
            CreateDataSet();
        }

        /// <summary>
        /// The statement uses positional ? placeholders, so the bindings must follow their order
        /// exactly: 31 set columns plus the two where keys give 33 placeholders, and there are 33
        /// calls below. The last two calls, made with NewParameterOld, fill the where clause on
        /// firma_k and person_k.
        /// </summary>
        private void Set_t146person_UpdateCommand()
        {
            try
            {
                string update = "Update t146person set firma_k = ?, person_k = ?, fodt_dato = ?, ansatt_dato = ?, sluttet_dato = ?, dir_tlf = ?, mobil_tlf = ?, adr_t1 = ?, adr_t2 = ?, adr_t3 = ?, adr_t4 = ?, stilling = ?, paaror1_navn = ?, paaror1_rel = ?, paaror1_adr_t1 = ?, paaror1_adr_t2 = ?, paaror1_adr_t3 = ?, paaror1_adr_t4 = ?, paaror1_telefon = ?, paaror1_mobil = ?, paaror2_navn = ?, paaror2_rel = ?, paaror2_adr_t1 = ?, paaror2_adr_t2 = ?, paaror2_adr_t3 = ?, paaror2_adr_t4 = ?, paaror2_telefon = ?, paaror2_mobil = ?, merknad = ?, objectid = ?, mailbox = ? where firma_k = ? and person_k = ?";
                activeconn.NewUpdateCommand(update);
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
                // Size 0 is passed for the int column, while the string columns pass a length.
                activeconn.NewParameter("Update", "objectid", "int", 0);
                activeconn.NewParameter("Update", "mailbox", "varchar2", 500);
                activeconn.NewParameterOld("Update", "firma_k", "varchar2", 30);
                activeconn.NewParameterOld("Update", "person_k", "varchar2", 10);
            }
            catch (System.Exception)
            {

            }
        }

        /// <summary>
        /// Gives the person table fixed column types before any data is loaded; firma_k, person_k
        /// and person_t get no column here.
        /// </summary>
        private void t146person_DataSet(ref DataSet ds_object)
        {
            DataTable t_object;

            try
            {
                t_object = new DataTable("t146person");
                t_object.Columns.Add(new DataColumn("fodt_dato", typeof(DateTime)));
                t_object.Columns.Add(new DataColumn("ansatt_dato", typeof(DateTime)));
                t_object.Columns.Add(new DataColumn("sluttet_dato", typeof(DateTime)));
                
                t_object.Columns.Add(new DataColumn("dir_tlf", typeof(string)));
                t_object.Columns.Add(new DataColumn("mobil_tlf", typeof(string)));
                t_object.Columns.Add(new DataColumn("adr_t1", typeof(string)));
                t_object.Columns.Add(new DataColumn("adr_t2", typeof(string)));
                t_object.Columns.Add(new DataColumn("adr_t3", typeof(string)));
                t_object.Columns.Add(new DataColumn("adr_t4", typeof(string)));
                t_object.Columns.Add(new DataColumn("stilling", typeof(string)));
                t_object.Columns.Add(new DataColumn("paaror1_navn", typeof(string)));
                t_object.Columns.Add(new DataColumn("paaror1_rel", typeof(string)));
                t_object.Columns.Add(new DataColumn("paaror1_adr_t1", typeof(string)));
                t_object.Columns.Add(new DataColumn("paaror1_adr_t2", typeof(string)));
                t_object.Columns.Add(new DataColumn("paaror1_adr_t3", typeof(string)));
                t_object.Columns.Add(new DataColumn("paaror1_adr_t4", typeof(string)));
                t_object.Columns.Add(new DataColumn("paaror1_telefon", typeof(string)));
                t_object.Columns.Add(new DataColumn("paaror1_mobil", typeof(string)));
                t_object.Columns.Add(new DataColumn("paaror2_navn", typeof(string)));
                t_object.Columns.Add(new DataColumn("paaror2_rel", typeof(string)));
                t_object.Columns.Add(new DataColumn("paaror2_adr_t1", typeof(string)));
                t_object.Columns.Add(new DataColumn("paaror2_adr_t2", typeof(string)));
                t_object.Columns.Add(new DataColumn("paaror2_adr_t3", typeof(string)));
                t_object.Columns.Add(new DataColumn("paaror2_adr_t4", typeof(string)));
                t_object.Columns.Add(new DataColumn("paaror2_telefon", typeof(string)));
                t_object.Columns.Add(new DataColumn("paaror2_mobil", typeof(string)));
                t_object.Columns.Add(new DataColumn("merknad", typeof(string)));
                // The objectid column is the parent key of both relations made in CreateDataSet.
                // It must have the same type as objectid1 in the relation tables, or the
                // DataRelation constructor throws.
                t_object.Columns.Add(new DataColumn("objectid", typeof(int)));
                t_object.Columns.Add(new DataColumn("mailbox", typeof(string)));
                ds_object.Tables.Add(t_object);
            }
            catch (System.Exception)
            {

            }
        }


        /// <summary>
        /// Each relation table is added just before the relation that uses it, since a DataRelation
        /// needs both of its columns to exist. If any step throws, ds_object is set to null and the
        /// error is swallowed, so the methods that use it later fail inside their own catch blocks.
        /// </summary>
        protected override void CreateDataSet()
        {

            try
            {
                ds_object = new DataSet();
                t146person_DataSet(ref ds_object);
                oRelTables = new cRelTables(activeconn);
                oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_d");
                // The relation names PERS_DOC and PERS_IMG match the reltype values that GetData
                // filters on, so each child table holds only its own kind of link.
                DataRelation rel1 = new DataRelation("PERS_DOC", ds_object.Tables["t146person"].Columns["objectid"], ds_object.Tables["objekt_rel_d"].Columns["objectid1"]);
                ds_object.Relations.Add(rel1);
                oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_i");
                DataRelation rel2 = new DataRelation("PERS_IMG", ds_object.Tables["t146person"].Columns["objectid"], ds_object.Tables["objekt_rel_i"].Columns["objectid1"]);
                ds_object.Relations.Add(rel2);
            }
            catch (System.Exception)
            {
                ds_object = null;
            }
        }

        public override void GetData(string s_nodecode)
        {
            string res = "OK";

            try
            {
                decimal objectid;
                // The node code must parse as a number under invariant culture, or the
                // ArgumentException below is shown to the user and nothing is queried.
                if (!decimal.TryParse(s_nodecode, NumberStyles.Number, CultureInfo.InvariantCulture, out objectid))
                {
                    throw new ArgumentException("Invalid object id: " + s_nodecode);
                }
                // The id is rebuilt from the parsed decimal, so only its number text is
                // concatenated into the SQL. For example, " 42 " parses to 42 and becomes "42";
                // "1,234" becomes "1234".
                s_nodecode = objectid.ToString(CultureInfo.InvariantCulture);

                // This select list also reads dir_tlf and mobil_tlf, which the update command
                // writes back.
                res = activeconn.GetDataSet(ref ds_object, "t146person", "select firma_k, person_k, person_t, fodt_dato, ansatt_dato, sluttet_dato, dir_tlf, mobil_tlf, adr_t1, adr_t2, adr_t3, adr_t4, stilling, paaror1_navn, paaror1_rel, paaror1_adr_t1,  paaror1_adr_t2, paaror1_adr_t3, paaror1_adr_t4, paaror1_telefon, paaror1_mobil, paaror2_navn, paaror2_rel, paaror2_adr_t1, paaror2_adr_t2, paaror2_adr_t3, paaror2_adr_t4, paaror2_telefon, paaror2_mobil, merknad, objectid, mailbox from t146person where objectid = " + s_nodecode);
                // GetDataSet signals success with the exact string "OK", and any other value is
                // taken as the error text.
                if ((res != "OK"))
                {
                    throw new cDBException(res);
                }

                //hent dok
                if (cStartData.CheckSelectPriv("dokument"))
                {
                    // When CustomerID is "2001" and ValidDepartments is not empty, that value is
                    // pasted in verbatim as a SQL condition. Document links are then kept only for
                    // documents with no image_id (null or 0), whose reg_som is not BILDE or
                    // BILDESERIE (null counts as DOKUMENT), and that either meet the department
                    // condition or have no jobbkat_k.
                    if (((cStartData.CustomerID == "2001") && (cStartData.ValidDepartments.Length > 0)))
                    {
                        res = activeconn.GetDataSet(ref ds_object, "objekt_rel_d", oRelTables.Select_objekt_rel + " where objectid1 = " + s_nodecode + " and reltype = 'PERS_DOC' and objectid2 in (select objectid from t110dok_dokument where (nvl(image_id,0) = 0 and nvl(reg_som,'DOKUMENT') not in ('BILDE', 'BILDESERIE')) and (" + cStartData.ValidDepartments + " or (jobbkat_k is null)))");
                        if ((res != "OK"))
                        {
                            throw new cDBException(res);
                        }
                    }
                    else
                    {
                        res = activeconn.GetDataSet(ref ds_object, "objekt_rel_d", oRelTables.Select_objekt_rel + " where objectid1 = " + s_nodecode + " and reltype = 'PERS_DOC'");
                        if ((res != "OK"))
                        {
                            throw new cDBException(res);
                        }
                    }
                }
                //hent image
                if (cStartData.CheckSelectPriv("media"))
                {
                    // Image links are loaded only with select rights on "media", just as document
                    // links depend on "dokument".
                    res = activeconn.GetDataSet(ref ds_object, "objekt_rel_i", oRelTables.Select_objekt_rel + " where objectid1 = " + s_nodecode + " and reltype = 'PERS_IMG'");
                    if ((res != "OK"))
                    {
                        throw new cDBException(res);
                    }
                }
            }
            catch (cDBException cdbe)
            {
                // Errors stop at this point as a message and are not rethrown, so tables filled
                // before the failing query keep their rows.
                cUserMessage.ShowMessage(cdbe.JTMessage);
            }
            catch (System.Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        public override string DeleteData()
        {
            string res = "OK";

            try
            {
            }
            catch (cDBException cdbe)
            {
                res = cdbe.JTMessage;
            }
            catch (System.Exception ex)
            {
                res = ex.Message;
            }
            return res;
        }

        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            try
            {
            }
            catch (cDBException cdbe)
            {
                cUserMessage.ShowMessage(cdbe.JTMessage);
            }
        }


        /// <summary>
        /// Works through three phases in order (modified, added, deleted), each checked with
        /// HasChanges across the whole DataSet. It stops at the first result that isn't "OK" and
        /// returns that message; writes made earlier in the same call are not undone here.
        /// </summary>
        public override string Save()
        {
            string res = "OK";
            DataTable t_topic;
            DataTable t_doc;
            DataTable t_img;
            try
            {
                t_doc = ds_object.Tables["objekt_rel_d"];
                t_img = ds_object.Tables["objekt_rel_i"];
                // The check covers every table, so a modification in any one of them sends all
                // three tables through UpdateTable.
                if ((ds_object.HasChanges(DataRowState.Modified) == true))
                {
                    t_topic = ds_object.Tables["t146person"];
                    foreach (DataRow oRow in t_topic.Rows)
                    {
                        if ((oRow.RowState == DataRowState.Modified))
                        {
                            // EndEdit commits any pending proposed values, so the update sees the
                            // current edit of each modified row.
                            oRow.EndEdit();
                        }
                    }
                    // An update command is set on activeconn just before each UpdateTable call, so
                    // each table is written with the statement meant for it.
                    Set_t146person_UpdateCommand();
                    res = activeconn.UpdateTable(ref t_topic);
                    if ((res != "OK"))
                    {
                        throw new cDBException(res);
                    }
                    oRelTables.SetObjRel_UpdateCommand();
                    res = activeconn.UpdateTable(ref t_doc);
                    if ((res != "OK"))
                    {
                        throw new cDBException(res);
                    }
                    // The same relation update command is set again for the image links before
                    // their table is written.
                    oRelTables.SetObjRel_UpdateCommand();
                    res = activeconn.UpdateTable(ref t_img);
                    if ((res != "OK"))
                    {
                        throw new cDBException(res);
                    }
                }
                if ((ds_object.HasChanges(DataRowState.Added) == true))
                {
                    // Only the two relation tables are passed, together with sobjectid, so an
                    // added row in t146person is not inserted by this branch.
                    res = oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel_d", sobjectid);
                    if ((res != "OK"))
                    {
                        throw new cDBException(res);
                    }
                    res = oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel_i", sobjectid);
                    if ((res != "OK"))
                    {
                        throw new cDBException(res);
                    }
                }
                if ((ds_object.HasChanges(DataRowState.Deleted) == true))
                {
                    // Deleted relation rows are removed table by table, documents first; a failure
                    // on documents skips the image deletes.
                    res = oRelTables.Save_objekt_rel_delete(ref ds_object, "objekt_rel_d");
                    if ((res != "OK"))
                    {
                        throw new cDBException(res);
                    }
                    res = oRelTables.Save_objekt_rel_delete(ref ds_object, "objekt_rel_i");
                    if ((res != "OK"))
                    {
                        throw new cDBException(res);
                    }
                }
            }
            catch (cDBException cdbe)
            {
                // Failures come back as the message string instead of an exception, so callers
                // must compare the result with "OK".
                res = cdbe.JTMessage;
            }
            catch (System.Exception ex)
            {
                res = ex.Message;
            }
            return res;
        }
    }
}
