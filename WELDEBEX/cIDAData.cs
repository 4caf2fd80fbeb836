/*
 * Links local document rows in t110dok_dokument with documents served through the IDA client
 * library. The constructor can log in, load the document type and personnel lookups, and only
 * after all of that mark the instance as connected; every client call sits behind that flag.
 * PerformSearch turns up to three search fields into query lines and fills a shared list of
 * cJTIDADocument results. CreateOneJTDocObject stores one result as a local document.
 * GetExternalDocData refreshes the title and type of the documents linked from a table, then
 * returns one field for a row. Errors are shown to the user through cUserMessage rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Data;
using System.Data.SqlTypes;
using System.Windows.Forms;

using JTDBConn;
using JTLib;
using JTUserMessage;

using bkk.ida.client;

namespace WELDEBEX
{
    public class cIDAData
    {
        /// <summary>
        /// Set only when the constructor is asked to connect; otherwise it stays null. No method
        /// reaches it then, because every client call is guarded by b_connected_ida.
        /// </summary>
        bkk.ida.client.IClient impl;

        private JTDBConn.cDBConn activeconn;

        /// <summary>
        /// True only after the server URL, support data, both lookups and login have all succeeded.
        /// A failure at any step leaves it false, even if some fields were already set.
        /// </summary>
        private bool b_connected_ida = false;
        supportData sd;

        /// <summary>
        /// Maps dokumenttypeId to beskrivelse, and dok_ansvarlig maps ansattnr to navn.
        /// ToDictionary throws on a duplicate key, which leaves the instance unconnected.
        /// </summary>
        Dictionary<int, string> dok_types;
        Dictionary<int, string> dok_ansvarlig;

        /// <summary>
        /// Result list of PerformSearch. It stays null until the first connected search and is then
        /// cleared and refilled in place, so a list returned earlier changes with each later
        /// search.
        /// </summary>
        List<cJTIDADocument> idadocs;

        /// <summary>
        /// Doubles single quotes for use inside a '...' SQL literal and turns null into an empty
        /// string.
        /// </summary>
        private static string QuoteSQL(string s_value)
        {
            if (s_value == null)
            {
                return "";
            }
            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Writes one IDA hit back to the local row whose ekstern_ref equals its dokumentId, the
        /// key that CreateOneJTDocObject stores. Unlike CreateJTIDAList, it indexes dok_types
        /// directly, so an unknown type id throws KeyNotFoundException: the message is shown and
        /// that row is not updated. Setting endret_dato to now is what lets GetExternalDocData skip
        /// the same document for the rest of the day.
        /// </summary>
        private void UpdateOneDocObject(dokumenter doc)
        {
            string s_retval = "OK";
            try
            {
                int i_type = doc.dokumentType;

                string s_type = dok_types[i_type].ToString();
                String sql = "update t110dok_dokument set dok_tittel = ?, meta2 = ?, endret_dato = ?, dok_dato = ? where ekstern_ref = ?";
                // The parameters are added in the same order as the ? markers in sql.
                activeconn.NewUpdateCommand(sql);
                // Title and subtitle are joined with '/' in the same form CreateOneJTDocObject
                // uses, so both paths produce matching dok_tittel values.
                activeconn.NewParameterValue("Update", "dok_tittel", "varchar2", 4000, doc.tittel + "/" + doc.tegningSubtittel);
                activeconn.NewParameterValue("Update", "meta2", "varchar2", 255, s_type);
                activeconn.NewParameterValue("Update", "endret_dato", "date", 70, System.DateTime.Now);
                activeconn.NewParameterValue("Update", "dok_dato", "date", 70, doc.dokumentDato);
                activeconn.NewParameterValue("Update", "ekstern_ref", "varchar2", 60, doc.dokumentId.ToString());
                int rows = 0;
                s_retval = activeconn.ExecuteUpdateSQL(ref rows);
                if (s_retval != "OK")
                {
                    throw new cDBException(s_retval);
                }
            }
            catch (JTDBConn.cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Returns the objectid of the local document for idadoc. That is either an existing one
        /// found by its IDA id or a new one created with dok_type IDA_REF and ekstern_ref set to
        /// that id. A "0" from the existence check means no document exists; any other value is
        /// taken as the objectid. When anything fails, the message is shown and "0" is returned.
        /// </summary>
        public string CreateOneJTDocObject(cJTIDADocument idadoc)
        {
            string s_retval = "OK";
            string s_docobjid = "0";
            try
            {
                string s_skip = cDocument.CheckExistingExternalDocument(activeconn, idadoc.IDADocID.ToString());

                cDocument jtdoc = new cDocument(activeconn);
                if (s_skip == "0")
                {
                    jtdoc.NewObject("0", "D", null);
                    jtdoc.DSObject.Tables["t110dok_dokument"].Rows[0]["dok_ref"] = "IDA-" + idadoc.IDADocID.ToString();
                    jtdoc.DSObject.Tables["t110dok_dokument"].Rows[0]["ekstern_ref"] = idadoc.IDADocID.ToString();
                    jtdoc.DSObject.Tables["t110dok_dokument"].Rows[0]["dok_type"] = "IDA_REF";
                    jtdoc.DSObject.Tables["t110dok_dokument"].Rows[0]["dok_tittel"] = idadoc.DocTitle + "/" + idadoc.DocSubTitle;
                    jtdoc.DSObject.Tables["t110dok_dokument"].Rows[0]["meta2"] = idadoc.DocType;
                    jtdoc.DSObject.Tables["t110dok_dokument"].Rows[0]["dok_dato"] = idadoc.DocDate;
                    jtdoc.DSObject.Tables["t110dok_dokument"].Rows[0]["rev"] = "0";
                    jtdoc.DSObject.Tables["t110dok_dokument"].Rows[0]["deling"] = "S";
                    jtdoc.DSObject.Tables["t110dok_dokument"].Rows[0]["reg_som"] = "Dokument";
                    jtdoc.Save();
                    s_docobjid = jtdoc.DSObject.Tables["t110dok_dokument"].Rows[0]["objectid"].ToString();
                }
                else
                {
                    s_docobjid = s_skip;
                }
            }
            catch (JTDBConn.cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return s_docobjid;
        }


        /// <summary>
        /// Returns one field for the document behind drow. First it refreshes, in a single IDA
        /// request, every document linked from drow's table that has an ekstern_ref and was not
        /// already changed today. An s_sqlname starting with DOK_TITTEL selects dok_tittel, and one
        /// starting with DOK_TYPE selects meta2; any other name, or no matching document, gives an
        /// empty string. A drow already marked with ida_fetched "J" skips the refresh but still
        /// returns its field.
        /// </summary>
        public string GetExternalDocData(string s_sqlname, DataRow drow)
        {
            string s_retval = "";
            string s_ret = "OK";
            try
            {
                bool b_document_okay = true;
                if (drow.Table.Columns.Contains("ida_fetched"))
                {
                    if (drow["ida_fetched"].ToString() == "J")
                    {
                        b_document_okay = false;
                    }
                }

                if (b_connected_ida && b_document_okay)
                {
                    ArrayList al_docids = new ArrayList();
                    // The whole table is handled, not only drow, so one call can batch every
                    // linked document into a single FinnDokumenter request.
                    foreach (DataRow dr in drow.Table.Rows)
                    {
                        string s_where = "";
                        // Tables whose names start with t114dok_utstyr or t132dok_jobb find the
                        // document by dok_ref and rev; every other table finds it by its objectid2
                        // value.
                        if (dr.Table.TableName.ToLower().StartsWith("t114dok_utstyr") || dr.Table.TableName.ToLower().StartsWith("t132dok_jobb"))
                        {
                            string s_dok_ref = dr["dok_ref"].ToString();
                            string s_rev = dr["rev"].ToString();
                            s_where = "dok_ref = '" + QuoteSQL(s_dok_ref) + "' and rev = '" + QuoteSQL(s_rev) + "'";
                        }
                        else
                        {
                            string s_objid2 = dr["objectid2"].ToString();
                            s_where = "objectid = " + s_objid2;
                        }
                        DataSet ds = new DataSet();
                        string s_sql = "select ekstern_ref, meta1, meta2, meta3, meta4, meta5, endret_dato from t110dok_dokument where " + s_where;
                        s_ret = activeconn.GetDataSet(ref ds, "t110dok_dokument", s_sql);
                        if (s_ret != "OK")
                        {
                            throw new cDBException(s_ret);
                        }

                        if (ds.Tables["t110dok_dokument"].Rows.Count > 0 && ds.Tables["t110dok_dokument"].Rows[0]["ekstern_ref"].ToString().Length > 0)
                        {
                            // A document already updated today is only marked, with no request.
                            // The date check applies only to tables that have ida_fetched, so in
                            // other tables every linked document is fetched.
                            bool b_fetch_ida = true;
                            // sjekk endret dato
                            if (ds.Tables["t110dok_dokument"].Rows[0]["endret_dato"].ToString().Length > 0)
                            {
                                // An endret_dato that cannot be converted is ignored, and the
                                // document is fetched.
                                try
                                {
                                    DateTime d_endret_dato = Convert.ToDateTime(ds.Tables["t110dok_dokument"].Rows[0]["endret_dato"]);
                                    // sjekk at det er i dag - i morgen kan endret_dato peke bakover
                                    if (d_endret_dato.Date == DateTime.Now.Date)
                                    {
                                        if (dr.Table.Columns.Contains("ida_fetched"))
                                        {
                                            // Setting the flag on an Unchanged row and then
                                            // calling AcceptChanges keeps the row Unchanged, so
                                            // the flag is not taken for a user edit. A row that
                                            // already has edits keeps them pending.
                                            bool b_setaccept = false;
                                            if (dr.RowState == DataRowState.Unchanged)
                                            {
                                                b_setaccept = true;
                                            }
                                            dr["ida_fetched"] = "J";
                                            if (b_setaccept)
                                            {
                                                dr.AcceptChanges();
                                            }
                                            b_fetch_ida = false;
                                        }
                                    }
                                }
                                catch { }
                            }
                            if (b_fetch_ida)
                            {
                                al_docids.Add(ds.Tables["t110dok_dokument"].Rows[0]["ekstern_ref"].ToString());
                                bool b_setaccept = false;
                                if (dr.RowState == DataRowState.Unchanged)
                                {
                                    b_setaccept = true;
                                }
                                // Like the branch above, this marks the row only when the
                                // ida_fetched column exists.
                                if (dr.Table.Columns.Contains("ida_fetched"))
                                {
                                    dr["ida_fetched"] = "J";
                                }
                                if (b_setaccept)
                                {
                                    dr.AcceptChanges();
                                }
                            }
                        }
                    }
                    if (al_docids.Count > 0)
                    {
                        // Example: ids 101 and 205 give the query lines "Dokument ID er lik 101"
                        // and "eller Dokument ID er lik 205". UpdateOneDocObject then writes back
                        // each hit.
                        string[] s_docidss = new string[al_docids.Count];
                        for (int i = 0; i < al_docids.Count; i++)
                        {
                            if(i == 0)
                            {
                                s_docidss[i] = "Dokument ID er lik " + al_docids[i].ToString();
                            }
                            else
                            {
                                s_docidss[i] = "eller Dokument ID er lik " + al_docids[i].ToString();
                            }
                        }
                        var response = impl.FinnDokumenter(s_docidss);
                        response.ForEach(UpdateOneDocObject);
                    }
                }
                if (!b_connected_ida)
                {
                    // Marks drow as fetched even when offline, so repeated calls do not keep
                    // retrying. Tables without an ida_fetched column are left unmarked.
                    if (drow.Table.Columns.Contains("ida_fetched") && drow["ida_fetched"].ToString() != "J")
                    {
                        bool b_setaccept = false;
                        if (drow.RowState == DataRowState.Unchanged)
                        {
                            b_setaccept = true;
                        }
                        drow["ida_fetched"] = "J";
                        if (b_setaccept)
                        {
                            drow.AcceptChanges();
                        }
                    }
                }

                // The document is read again from the database after any refresh above, so the
                // value returned reflects what UpdateOneDocObject has just written.
                string s_where2 = "";
                if (drow.Table.TableName.ToLower().StartsWith("t114dok_utstyr") || drow.Table.TableName.ToLower().StartsWith("t132dok_jobb"))
                {
                    string s_dok_ref = drow["dok_ref"].ToString();
                    string s_rev = drow["rev"].ToString();
                    s_where2 = "dok_ref = '" + QuoteSQL(s_dok_ref) + "' and rev = '" + QuoteSQL(s_rev) + "'";
                }
                else
                {
                    string s_objid2 = drow["objectid2"].ToString();
                    s_where2 = "objectid = " + s_objid2;
                }

                DataSet ds2 = new DataSet();
                string s_sql2 = "select ekstern_ref, meta1, meta2, meta3, meta4, meta5, endret_dato,dok_tittel,dok_type from t110dok_dokument where " + s_where2;
                s_ret = activeconn.GetDataSet(ref ds2, "t110dok_dokument", s_sql2);
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }
                if (ds2.Tables["t110dok_dokument"].Rows.Count > 0)
                {
                    // When dok_tittel is empty, the result is the prefix "Mistet kontakten med IDA
                    // " followed by that same empty column. For DOK_TYPE the fallback appends the
                    // local dok_type instead.
                    if(s_sqlname.IndexOf("DOK_TITTEL") == 0 || s_sqlname.IndexOf("DOK_TITTEL_REL") == 0)
                    {
                        s_retval = ds2.Tables["t110dok_dokument"].Rows[0]["dok_tittel"].ToString();
                        if (s_retval.Length == 0)
                        {
                            s_retval = "Mistet kontakten med IDA " + ds2.Tables["t110dok_dokument"].Rows[0]["dok_tittel"].ToString();
                        }
                    }
                    else if (s_sqlname.IndexOf("DOK_TYPE") == 0)
                    {
                        s_retval = ds2.Tables["t110dok_dokument"].Rows[0]["meta2"].ToString();
                        if (s_retval.Length == 0)
                        {
                            s_retval = "Mistet kontakten med IDA " + ds2.Tables["t110dok_dokument"].Rows[0]["dok_type"].ToString();
                        }
                    }
                }

            }
            catch (JTDBConn.cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return s_retval;
        }

        /// <summary>
        /// ForEach callback for PerformSearch. It maps the type and person ids through the lookups,
        /// using an empty string for any id not found, and appends a cJTIDADocument to idadocs.
        /// </summary>
        private void CreateJTIDAList(dokumenter doc)
        {
            string s_type = "";
            if (dok_types.ContainsKey(doc.dokumentType))
            {
                s_type = dok_types[doc.dokumentType].ToString();
            }
            string s_ansvarlig = "";
            if (dok_ansvarlig.ContainsKey(doc.ansvarlig))
            {
                s_ansvarlig = dok_ansvarlig[doc.ansvarlig].ToString();
            }

            idadocs.Add(new cJTIDADocument(doc.dokumentId, doc.tittel, s_type, doc.dokumentDato, s_ansvarlig, doc.tegningSubtittel));

        }

        /// <summary>
        /// Builds one query line per non-empty field, in the order id, title text, document text;
        /// the first line has no leading "og" and later lines do. Example with only title X and
        /// text Y: ["Dokumenttittel inneholder teksten X", "og Dokument inneholder teksten Y"].
        /// With no field filled, an empty array is sent. A null argument throws, the message is
        /// shown and idadocs is returned unchanged. When not connected, any existing list is
        /// emptied.
        /// </summary>
        public List<cJTIDADocument> PerformSearch(string s_docid, string s_doctitletext, string s_doctext)
        {
            try
            {
                int i_cnt = 0;
                if (s_docid.Length > 0)
                {
                    i_cnt++;
                }
                if (s_doctitletext.Length > 0)
                {
                    i_cnt++;
                }
                if (s_doctext.Length > 0)
                {
                    i_cnt++;
                }

                string[] s_q = new string[i_cnt];
                if (s_docid.Length > 0)
                {
                    s_q[0] = "Dokument ID er lik " + s_docid;
                }
                if (s_doctitletext.Length > 0)
                {
                    if (s_docid.Length > 0)
                    {
                        s_q[1] = "og Dokumenttittel inneholder teksten " + s_doctitletext;
                    }
                    else
                    {
                        s_q[0] = "Dokumenttittel inneholder teksten " + s_doctitletext;
                    }
                }
                if (s_doctext.Length > 0)
                {
                    if (s_docid.Length > 0)
                    {
                        if (s_doctitletext.Length > 0)
                        {
                            s_q[2] = "og Dokument inneholder teksten " + s_doctext;
                        }
                        else
                        {
                            s_q[1] = "og Dokument inneholder teksten " + s_doctext;
                        }
                    }
                    else
                    {
                        if (s_doctitletext.Length > 0)
                        {
                            s_q[1] = "og Dokument inneholder teksten " + s_doctext;
                        }
                        else
                        {
                            s_q[0] = "Dokument inneholder teksten " + s_doctext;
                        }
                    }
                }
                if (b_connected_ida)
                {
                    var response = impl.FinnDokumenter(s_q);
                    if (idadocs != null)
                    {
                        idadocs.Clear();
                    }
                    else
                    {
                        idadocs = new List<cJTIDADocument>();
                    }
                    response.ForEach(CreateJTIDAList);
                }
                else
                {
                    if (idadocs != null)
                    {
                        idadocs.Clear();
                    }
                }
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return idadocs;
        }

        /// <summary>
        /// IDAServer is read before the try, so a failure there reaches the caller instead of the
        /// message box. With b_connect false only the database connection is kept. Otherwise the
        /// login uses the current Windows user name.
        /// </summary>
        public cIDAData(JTDBConn.cDBConn conn, bool b_connect)
        {
            string s_idaserver = cStartData.GetJTParameter("IDAServer");
            try
            {
                activeconn =  conn;
                if (b_connect)
                {
                    impl = ClientImpl.Instance;
                    impl.SettServerURL(s_idaserver);
                    sd = impl.HentSupportData();
                    dok_types = sd.dokumenttyper.ToDictionary(p => p.dokumenttypeId, p => p.beskrivelse);
                    dok_ansvarlig = sd.personell.ToDictionary(p => p.ansattnr, p => p.navn);
                    string innloggetId = impl.LoggInn(Environment.UserName);
                    b_connected_ida = true;
                }
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message + " - " + s_idaserver);
                b_connected_ida = false;
            }
        }

    }
}
