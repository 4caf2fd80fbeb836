/*
 * Links documents in an external archive, reached through IClient, to rows of the local table
 * t110dok_dokument. The constructor can connect, load lookup tables for document types and
 * responsible persons, and log in; the b_connected_ida flag then decides whether later calls
 * contact the archive. PerformSearch turns up to three search terms into query phrases and fills
 * the shared idadocs list through CreateJTIDAList, and CreateOneJTDocObject registers a hit
 * locally unless it is already linked. GetExternalDocData refreshes linked local rows from the
 * archive at most once a day and then returns a title or type for one row. Errors are shown with
 * cUserMessage, not thrown to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using bkk.ida.client;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    public class cIDAData
    {
        // Denne grensesnitt-objektvariabelen brukes for alle kall mot IDA
        private IClient impl;

        //Til IDA-databasetilknytning som er lagt i egen koordinatforbindelse
        private CommonLibraries.DatabaseManager.DatabaseHandler activeconn;
        //IDA
        private supportData sd;
        /// <summary>
        /// Document type id to description, built in the constructor; stays null when not
        /// connected.
        /// </summary>
        private Dictionary<int, String> dok_types;
        /// <summary>
        /// Employee number to name, built in the constructor; stays null when not connected.
        /// </summary>
        private Dictionary<int, String> dok_ansvarlig;

        /// <summary>
        /// Shared result list: PerformSearch clears and refills this same instance and returns it,
        /// so a list a caller got earlier is emptied by the next search. It is null until the first
        /// connected search.
        /// </summary>
        List<cJTIDADocument> idadocs; // list

        /// <summary>
        /// Becomes true only after login succeeds in the constructor; defaults to false.
        /// </summary>
        private bool b_connected_ida;


        //Brukes både fra task og update function (giFC_ProcessDelegate)
        private void UpdateOneDocObject(dokumenter doc)
        {
            String s_result = "OK";
            try
            {
                //Gjennom system_codes_2
                int meta2 = doc.dokumentType;
                // An unknown type id makes the indexer throw KeyNotFoundException; the general
                // catch shows it and that row is left unchanged.
                String s_meta2 = dok_types[meta2].ToString();

                String SQL = "update t110dok_dokument set dok_tittel = ?, meta2 = ?, endret_dato = ?, dok_dato = ? where ekstern_ref = ?";
                // Parameters are added in the same order as the ? markers in the statement.
                activeconn.NewUpdateCommand(SQL);

                activeconn.NewParameterValue("Update", "dok_tittel", "varchar2", 4000, doc.tittel);
                activeconn.NewParameterValue("Update", "meta2", "varchar2", 255, s_meta2);
                // Stamping endret_dato with the current time is what lets GetExternalDocData skip
                // this document for the rest of the day.
                activeconn.NewParameterValue("Update", "endret_dato", "date", 70, DateTime.Now);
                activeconn.NewParameterValue("Update", "dok_dato", "date", 70, doc.dokumentDato);
                activeconn.NewParameterValue("Update", "ekstern_ref", "varchar2", 60, doc.dokumentId.ToString());

                int i_antall = 0;
                // Returns a status string; anything other than "OK" is turned into a
                // DatabaseException so it is shown through DatabaseMessage.
                s_result = activeconn.ExecuteUpdateSQL(ref i_antall);
                if (s_result != "OK")
                {
                    throw new DatabaseException(s_result);
                }

            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Returns the local objectid linked to an archive document, creating the local row first
        /// if none has its id in ekstern_ref. Returns "0" when an error occurs before an id is
        /// found.
        /// </summary>
        public String CreateOneJTDocObject(cJTIDADocument idadoc)
        {
            String s_result = "0"; //OBJECTID RETURNERES
            try
            {
                String s_objectid = cDocument.CheckExistingExternalDocument(this.activeconn, idadoc.IDADocID.ToString());

                cDocument objDocument = new cDocument(this.activeconn);

                // "0" means no local row carries this external reference yet, so checking first
                // keeps one local row per archive document.
                if (s_objectid == "0")
                {
                    objDocument.NewObject("0", "D", null); //Vis register kun for nye dokumenter
                    // For example, archive id 4711 gives dok_ref "IDA-4711" and ekstern_ref
                    // "4711".
                    objDocument.DSObject.Tables["t110dok_dokument"].Rows[0]["dok_ref"] = "IDA-" + idadoc.IDADocID.ToString();
                    objDocument.DSObject.Tables["t110dok_dokument"].Rows[0]["ekstern_ref"] = idadoc.IDADocID.ToString();
                    objDocument.DSObject.Tables["t110dok_dokument"].Rows[0]["dok_type"] = "IDA_REF";
                    objDocument.DSObject.Tables["t110dok_dokument"].Rows[0]["dok_tittel"] = idadoc.DocTitle;
                    objDocument.DSObject.Tables["t110dok_dokument"].Rows[0]["meta2"] = idadoc.DocType;
                    objDocument.DSObject.Tables["t110dok_dokument"].Rows[0]["dok_dato"] = idadoc.DocDate;
                    objDocument.DSObject.Tables["t110dok_dokument"].Rows[0]["rev"] = "0";
                    objDocument.DSObject.Tables["t110dok_dokument"].Rows[0]["deling"] = "S"; //Read Only
                    objDocument.DSObject.Tables["t110dok_dokument"].Rows[0]["reg_som"] = "Dokument";

                    objDocument.Save();
                    // Read after Save, so the id comes from the saved row.
                    s_result = objDocument.DSObject.Tables["t110dok_dokument"].Rows[0]["objectid"].ToString();
                }
                else
                {
                    s_result = s_objectid;
                }

            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }

            return s_result;
        }


        /// <summary>
        /// Returns the value of the computed column s_sqlname for drow. When connected and the row
        /// is not marked as fetched, it first walks every row of drow's table, gathers the archive
        /// ids of linked documents not refreshed today, fetches them in one archive query and
        /// updates them locally. It then reads drow's local document to build the result.
        /// </summary>
        public String GetExternalDocData(String s_sqlname, DataRow drow)
        {
            String s_result = "";

            String s_dbres = "OK";

            try
            {
                Boolean b_fetch = true;
                // The ida_fetched column is optional; without it nothing is marked, and only the
                // same-day check below limits refetching.
                if (drow.Table.Columns.Contains("ida_fetched"))
                {
                    if (drow["ida_fetched"].ToString() == "J")
                    {
                        b_fetch = false;
                    }
                }

                if (b_connected_ida && b_fetch)
                {
                    //FETCH EVERYTHING FROM IDA WITH THIS REFERENCE
                    ArrayList olist = new ArrayList();
                    // Loops over all rows of the table, not just drow, so one call refreshes the
                    // whole batch and marks the other rows so their own calls skip the archive.
                    foreach (DataRow r in drow.Table.Rows)
                    {
                        String s_where = "";
                        // Bruker ikke objectid til å knytte til der tilknyttede tabellen også var i grunnselskapstabellene
                        if (r.Table.TableName.ToLower().StartsWith("t114dok_utstyr") || r.Table.TableName.ToLower().StartsWith("t132dok_jobb"))
                        {
                            // Single quotes are doubled for the SQL literal, e.g. O'Neil becomes
                            // O''Neil.
                            String s_dok_ref = r["dok_ref"].ToString().Replace("'", "''");
                            String s_dok_rev = r["rev"].ToString().Replace("'", "''");
                            s_where = "dok_ref = '" + s_dok_ref + "' and rev = '" + s_dok_rev + "'";
                        }
                        else
                        {
                            String s_objectid = r["objectid2"].ToString();
                            s_where = "objectid = " + s_objectid;
                        }

                        DataSet ds = new DataSet();
                        String SQL = "select ekstern_ref, meta1, meta2, meta3, meta4, meta5, endret_dato from t110dok_dokument where " + s_where;
                        s_dbres = activeconn.GetDataSet(ds, "t110dok_dokument", SQL);
                        if (s_dbres != "OK")
                        {
                            throw new DatabaseException(s_dbres);
                        }

                        // Only local documents with a non-empty ekstern_ref are linked to the
                        // archive.
                        if (ds.Tables["t110dok_dokument"].Rows.Count > 0 && ds.Tables["t110dok_dokument"].Rows[0]["ekstern_ref"].ToString().Length > 0)
                        {
                            Boolean b_do_update = true;
                            if (ds.Tables["t110dok_dokument"].Rows[0]["endret_dato"].ToString().Length > 0)
                            {
                                try
                                {
                                    // Compares dates only: a document that UpdateOneDocObject
                                    // stamped earlier today is not fetched again. A value that
                                    // cannot be converted is caught by the empty catch and leaves
                                    // b_do_update true.
                                    if (Convert.ToDateTime(ds.Tables["t110dok_dokument"].Rows[0]["endret_dato"]).Date == DateTime.Now.Date)
                                    {
                                        if (r.Table.Columns.Contains("ida_fetched"))
                                        {
                                            // Records whether the row was Unchanged before the
                                            // flag is set, so AcceptChanges clears only the change
                                            // made by the flag and rows with real user edits stay
                                            // Modified.
                                            Boolean b_acceptchanges = false;
                                            if (r.RowState == DataRowState.Unchanged)
                                            {
                                                b_acceptchanges = true;
                                            }
                                            r["ida_fetched"] = "J";
                                            if (b_acceptchanges)
                                            {
                                                r.AcceptChanges();
                                            }
                                            // Skipping happens only when the column exists;
                                            // without it the document is queued even if updated
                                            // today.
                                            b_do_update = false;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                            if (b_do_update)
                            {
                                olist.Add(ds.Tables["t110dok_dokument"].Rows[0]["ekstern_ref"].ToString());
                                Boolean b_acceptchanges = false;
                                if (r.RowState == DataRowState.Unchanged)
                                {
                                    b_acceptchanges = true;
                                }
                                if (r.Table.Columns.Contains("ida_fetched"))
                                {
                                    r["ida_fetched"] = "J";
                                }
                                if (b_acceptchanges)
                                {
                                    r.AcceptChanges();
                                }
                            }
                        }
                    }
                    // Conditions after the first are joined with "eller", e.g. ids 10 and 12 give
                    // "Dokument ID er lik 10" and "eller Dokument ID er lik 12".
                    if (olist.Count > 0)
                    {
                        String[] s_array = new String[olist.Count];
                        for (int i = 0; i < olist.Count; i++)
                        {
                            if (i == 0)
                            {
                                s_array[i] = "Dokument ID er lik " + olist[i].ToString();
                            }
                            else
                            {
                                s_array[i] = "eller Dokument ID er lik " + olist[i].ToString();
                            }
                        }
                        impl.FinnDokumenter(s_array).ForEach(UpdateOneDocObject);
                    }
                }
                // Without a connection, drow is still marked as fetched; the result is read from
                // the local table below either way.
                if (!b_connected_ida)
                {
                    if (drow.Table.Columns.Contains("ida_fetched") && drow["ida_fetched"].ToString() != "J")
                    {
                        Boolean b_acceptchanges = false;
                        if (drow.RowState == DataRowState.Unchanged)
                        {
                            b_acceptchanges = true;
                        }
                        drow["ida_fetched"] = "J";
                        if (b_acceptchanges)
                        {
                            drow.AcceptChanges();
                        }
                    }
                }
                //FETCH ONLY THE ONE VALUE
                String s_where2 = "";
                // Bruker ikke objectid til å knytte til der tilknyttede tabellen også var i grunnselskapstabellene
                if (drow.Table.TableName.ToLower().StartsWith("t114dok_utstyr") || drow.Table.TableName.ToLower().StartsWith("t132dok_jobb"))
                {
                    String s_dok_ref = drow["dok_ref"].ToString().Replace("'", "''");
                    String s_dok_rev = drow["rev"].ToString().Replace("'", "''");
                    s_where2 = "dok_ref = '" + s_dok_ref + "' and rev = '" + s_dok_rev + "'";
                }
                else
                {
                    String s_objectid = drow["objectid2"].ToString();
                    s_where2 = "objectid = " + s_objectid;
                }

                DataSet ds2 = new DataSet();
                // Also selects dok_tittel and dok_type, which the fallback texts below use.
                String SQL2 = "select ekstern_ref, meta1, meta2, meta3, meta4, meta5, endret_dato,dok_tittel,dok_type from t110dok_dokument where " + s_where2;
                s_dbres = activeconn.GetDataSet(ds2, "t110dok_dokument", SQL2);
                if (s_dbres != "OK")
                {
                    throw new DatabaseException(s_dbres);
                }
                if (ds2.Tables["t110dok_dokument"].Rows.Count > 0)
                {
                    // IndexOf(...) == 0 is a prefix test, so any name starting with DOK_TITTEL,
                    // including DOK_TITTEL_REL, returns the title.
                    if (s_sqlname.IndexOf("DOK_TITTEL") == 0 || s_sqlname.IndexOf("DOK_TITTEL_REL") == 0)
                    {
                        s_result = ds2.Tables["t110dok_dokument"].Rows[0]["dok_tittel"].ToString();
                        if (s_result.Length == 0)
                        {//Her har vi mistet kontakten med IDA
                            // An empty title is reported as lost contact with the archive instead
                            // of returning an empty value.
                            s_result = "Mistet kontakten med IDA " + ds2.Tables["t110dok_dokument"].Rows[0]["dok_tittel"];
                        }
                    }
                    else
                        if (s_sqlname.IndexOf("DOK_TYPE") == 0)
                        {
                            // meta2 holds the type description written by UpdateOneDocObject or
                            // CreateOneJTDocObject.
                            s_result = ds2.Tables["t110dok_dokument"].Rows[0]["meta2"].ToString();
                            if (s_result.Length == 0)
                            {//Her har vi mistet kontakten med IDA
                                // Falls back to a message ending in the local dok_type, e.g.
                                // "IDA_REF" for rows made by CreateOneJTDocObject.
                                s_result = "Mistet kontakten med IDA " + ds2.Tables["t110dok_dokument"].Rows[0]["dok_type"];
                            }
                        }
                }
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            // Empty when no local row matches, the name has no known prefix, or an error occurred.
            return s_result;

        }

        /// <summary>
        /// ForEach callback for PerformSearch; idadocs must already exist. Unknown type or person
        /// ids give empty strings instead of throwing.
        /// </summary>
        private void CreateJTIDAList(dokumenter doc)
        {
            String s_type = "";
            if (dok_types.ContainsKey(doc.dokumentType))
            {
                s_type = dok_types[doc.dokumentType].ToString();
            }
            String s_ansvarlig = "";
            if (dok_ansvarlig.ContainsKey(doc.ansvarlig))
            {
                s_ansvarlig = dok_ansvarlig[doc.ansvarlig].ToString();
            }

            idadocs.Add(new cJTIDADocument(doc.dokumentId, doc.tittel, s_type, doc.dokumentDato, s_ansvarlig));

        }

        /// <summary>
        /// Only non-empty terms become phrases, and the array is sized to their count. Only the
        /// first phrase lacks the "og" prefix, e.g. an empty id, title "pump" and text "valve" give
        /// "Dokumenttittel inneholder teksten pump" and "og Dokument inneholder teksten valve". A
        /// null argument throws on Length and is caught, and the current idadocs is returned.
        /// </summary>
        public List<cJTIDADocument> PerformSearch(String s_docid, String s_doctitletext, String s_doctext)
        {
            try
            {
                //Find out how many arguments we got
                int i_argantall = 0;
                if (s_docid.Length > 0)
                    i_argantall++;
                if (s_doctitletext.Length > 0)
                    i_argantall++;
                if (s_doctext.Length > 0)
                    i_argantall++;

                String[] s_array = new String[i_argantall];
                if (s_docid.Length > 0)
                    s_array[0] = "Dokument ID er lik " + s_docid;

                if (s_doctitletext.Length > 0)
                {
                    if (s_docid.Length > 0)
                        s_array[1] = "og Dokumenttittel inneholder teksten " + s_doctitletext;
                    else
                        s_array[0] = "Dokumenttittel inneholder teksten " + s_doctitletext;
                }

                if (s_doctext.Length > 0)
                {
                    if (s_docid.Length > 0)
                    {
                        if (s_doctitletext.Length > 0)
                            s_array[2] = "og Dokument inneholder teksten " + s_doctext;
                        else
                            s_array[1] = "og Dokument inneholder teksten " + s_doctext;
                    }
                    else
                    {
                        if (s_doctitletext.Length > 0)
                            s_array[1] = "og Dokument inneholder teksten " + s_doctext;
                        else
                            s_array[0] = "Dokument inneholder teksten " + s_doctext;
                    }
                }

                if (b_connected_ida)
                {
                    List<dokumenter> treff = impl.FinnDokumenter(s_array);

                    // The list is cleared only after the archive search returned, so if
                    // FinnDokumenter throws, the previous results are returned unchanged.
                    if (idadocs != null)
                    {
                        idadocs.Clear();
                    }
                    else
                    {
                        idadocs = new List<cJTIDADocument>();
                    }
                    treff.ForEach(CreateJTIDAList);
                }
                else
                {
                    // When not connected, the result is an empty list, or null if no connected
                    // search has ever run.
                    if (idadocs != null)
                        idadocs.Clear();
                }
            }

            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return idadocs;
        }

        /// <summary>
        /// Always stores the database connection; the archive is contacted only when b_connect is
        /// true. Order: set server URL, load support data, build lookups, log in with the current
        /// Windows user name, then set the flag. Any exception leaves b_connected_ida false, so
        /// GetExternalDocData works only from the local table.
        /// </summary>
        public cIDAData(CommonLibraries.DatabaseManager.DatabaseHandler conn, Boolean b_connect)
        {
            // Read before the try so the URL is available for the error message.
            String s_serverurl = cStartData.GetJTParameter("IDAServer");
            try
            {
                this.activeconn = conn;
                if (b_connect)
                {
                    impl = ClientImpl.Instance;
                    impl.SettServerURL(s_serverurl);

                    sd = impl.HentSupportData();
                    // A duplicate id in the support data makes ToDictionary throw, which lands in
                    // the catch below before the connection flag is set.
                    dok_types = sd.dokumenttyper.ToDictionary(p => p.dokumenttypeId, p => p.beskrivelse);
                    dok_ansvarlig = sd.personell.ToDictionary(p => p.ansattnr, p => p.navn);

                    impl.LoggInn(Environment.UserName);
                    b_connected_ida = true;
                }
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message + " - " + s_serverurl);
                this.b_connected_ida = false;
            }

        }
    }
}
