/*
 * Reads plant records (anlegg) and their parts (anleggsdeler) from an Access database over OLEDB
 * and returns them as DataSets or DataTables for tree and lookup views. The constructor opens the
 * one shared connection and stores its status, and every query method checks that status first,
 * returning it unchanged instead of querying when it is not "OK". Plants and parts share one key
 * space: a plant keeps its own id, and a part's key is its id plus 10000000, so a key above
 * 10000000 denotes a part. Each method reports "OK" or an error text rather than throwing, and
 * Dispose releases the connection.
 */
using System;
using System.Data;
using JTLib;
using JTDBConn;

namespace WELDEBEX
{
    public class cJTTekOkData
    {
        /// <summary>
        /// Stays null when no database path is configured, in which case s_connstatus stays empty
        /// and every query returns that empty status.
        /// </summary>
        cDBConn tekokconn;
        /// <summary>
        /// Holds the connection's DBStatus() result; each query method compares it against "OK".
        /// </summary>
        string s_connstatus = "";

        public string TekOkConnectionStatus
        {
            get { return s_connstatus; }
        }

        /// <summary>
        /// The ExternalDBPath value, when non-empty, takes precedence over the "TekOkDb" parameter.
        /// </summary>
        public cJTTekOkData()
        {
            string s_tekokpath = cStartData.GetJTParameter("TekOkDb");
            if (cStartData.ExternalDBPath.Length > 0) s_tekokpath = cStartData.ExternalDBPath;
            if (!string.IsNullOrEmpty(s_tekokpath))
            {
                tekokconn = new cDBConn(s_tekokpath, "OLEDB", "MSAccess");
                s_connstatus = tekokconn.DBStatus();
            }            
        }

        public void Dispose()
        {
            // The field is set to null after closing, so a second call returns here without
            // touching the connection again.
            if (tekokconn == null) return;
            tekokconn.CloseDB();
            tekokconn.Dispose();
            tekokconn = null;
        }

        /// <summary>
        /// Retrieves tekok childs from given object key
        /// </summary>
        /// <param name="ds">dataset for results</param>
        /// <param name="s_obj">object key (id)</param>
        /// <returns>Done, or error message</returns>
        public string GetTEkOkChilds(ref DataSet ds, string s_obj)
        {
            string s_status = "OK";
            try
            {
                if (s_connstatus == "OK")
                {
                    string s_sql = "";
                    // Keys above 10000000 are part keys: 10000042 selects the parts whose morpost
                    // (parent part) is 42, while a plant key such as 42 selects its child plants
                    // plus its parts that have no parent part (morpost = 0).
                    int i_objid = cFunctions.ObjectIdToInt(s_obj);
                    if (i_objid > 10000000)
                    {
                        s_sql = "select ad.id + 10000000 as objid from anleggsdeler ad where ad.morpost = " + (i_objid - 10000000).ToString();
                    }
                    else
                    {
                        s_sql = "select id as objid from anlegg where moranleggid = " + i_objid.ToString();
                        s_sql += " union select ad.id + 10000000 as objid from anleggsdeler ad where ad.anleggid = " + i_objid.ToString() + " and ad.morpost = 0 ";
                    }                    
                    // A non-OK status is thrown as cDBException so both failure paths end in the
                    // catch blocks and come back as the returned message.
                    s_status = tekokconn.GetDataSet(ref ds, "tekokchilds", s_sql);
                    if (s_status != "OK") throw new cDBException(s_status);
                }
                else s_status = s_connstatus;
            }
            catch (cDBException cex)
            {
                s_status = cex.JTMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Retrieves tekok data from given object key
        /// </summary>
        /// <param name="ds">dataset for results</param>
        /// <param name="s_obj">object key (id)</param>
        /// <returns>Done, or error message</returns>
        public string GetTEkOkData(ref DataSet ds, string s_obj)
        {
            string s_status = "OK";
            try
            {
                if (s_connstatus == "OK")
                {
                    string s_tmp = s_obj;
                    // The key "60001" is queried as 0, so it lists the plants whose moranleggid is
                    // 0.
                    if (s_tmp == "60001") s_tmp = "0";
                    // Parsing and reformatting normalises the key, for example "007" becomes "7";
                    // a non-numeric key raises a FormatException that the general catch returns as
                    // its message.
                    s_tmp = long.Parse(s_tmp, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    string s_sql = "";
                    // The three unioned selects must return the same columns, so the plant branch
                    // fills the part-only columns with '' and 0; the ikon column marks plants as
                    // 'tekok_a' and parts as 'tekok_d'.
                    s_sql = "select id as objid, moranleggid as parent_objid, anlegg as navn, '' as anleggsdel, '' as t1, '' as t2, 0 as antall, anleggstyperid as kategori, 'tekok_a' as ikon from anlegg where moranleggid = " + s_tmp;
                    s_sql += " union select ad.id + 10000000 as objid, ad.anleggid as parent_objid, ad.komponentnavn as navn, adt.anleggsdel as anleggsdel, k.t1 as t1, k.t2 as t2, ad.antall as antall, ad.anleggsdeltyperid as kategori, 'tekok_d' as ikon from ";
                    s_sql += "anleggsdeler ad, kataloger k, anleggsdeltyper adt where ad.anleggsdeltyperid = adt.id and ad.katalogerid = k.id and ad.anleggid = " + s_tmp + " and ad.morpost = 0 ";
                    s_sql += " union select ad.id + 10000000 as objid, ad.morpost + 10000000 as parent_objid, ad.komponentnavn as navn, adt.anleggsdel as anleggsdel, k.t1 as t1, k.t2 as t2, ad.antall as antall, ad.anleggsdeltyperid as kategori, 'tekok_d' as ikon from ";
                    // The subtraction is done by the database: key 10000042 matches parts whose
                    // morpost is 42, and parent_objid is rebuilt as morpost + 10000000 so the
                    // parent is again a part key.
                    s_sql += "anleggsdeler ad, kataloger k, anleggsdeltyper adt where ad.anleggsdeltyperid = adt.id and ad.katalogerid = k.id and ad.morpost = " + s_tmp + " - 10000000";
                    s_status = tekokconn.GetDataSet(ref ds, "tekokanlegg", s_sql);
                    if (s_status != "OK") throw new cDBException(s_status);
                }
                else s_status = s_connstatus;
            }
            catch (cDBException cex)
            {
                s_status = cex.JTMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Retrieves single tekok object from given object key
        /// </summary>
        /// <param name="ds">dataset for results</param>
        /// <param name="s_obj">object key (id)</param>
        /// <returns>Done, or error message</returns>
        public string GetTEkOkEquipment(ref DataSet ds, string s_obj)
        {
            string s_status = "OK";
            try
            {
                if (s_connstatus == "OK")
                {
                    s_obj = long.Parse(s_obj, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    string s_sql = "";
                    // The plant query returns nivaa as -1; the part fallback below gives its added
                    // row the same value.
                    s_sql = "select id, moranleggid, anlegg as navn, anleggstyperid, -1 as nivaa from anlegg where id = " + s_obj;
                    s_status = tekokconn.GetDataSet(ref ds, "utstyr", s_sql);
                    if (s_status != "OK") throw new cDBException(s_status);

                    // It could be a diskriminator
                    if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 0 && Convert.ToInt32(s_obj) > 10000000)
                    {
                        DataSet ds2 = new DataSet();
                        s_sql = "select ad.id + 10000000 as objid, ad.anleggid as parent_objid, ad.komponentnavn as navn, adt.anleggsdel as anleggsdel, k.t1 as t1, k.t2 as t2, ad.antall as antall, adt.anleggstyperid as kategori from ";
                        s_sql += "anleggsdeler ad, kataloger k, anleggsdeltyper adt where ad.anleggsdeltyperid = adt.id and ad.katalogerid = k.id and ad.id = " + s_obj + " - 10000000";

                        s_status = tekokconn.GetDataSet(ref ds2, "anleggsdeler", s_sql);
                        if (s_status != "OK") throw new cDBException(s_status);

                        // We found a diskriminator array
                        if (ds2.Tables.Count > 0 && ds2.Tables[0].Rows.Count > 0)
                        {
                            DataRow dr2 = ds2.Tables[0].Rows[0];
                            string s_diskname = dr2["navn"].ToString();
                            // The extra details are appended only when the part type name is
                            // non-empty, giving for example "Pump (Motor, A B Antall: 2)".
                            if (dr2["anleggsdel"].ToString().Length > 0)
                                s_diskname += " (" + dr2["anleggsdel"].ToString() + ", " + dr2["t1"].ToString() + " " + dr2["t2"].ToString() + " Antall: " + dr2["antall"].ToString() + ")";
                            // The part is mapped onto the plant table's columns so callers read
                            // one row shape whether the key was a plant or a part.
                            System.Data.DataRow new_row = ds.Tables[0].NewRow();
                            new_row["id"] = dr2["objid"];
                            new_row["moranleggid"] = dr2["parent_objid"];
                            new_row["navn"] = s_diskname;
                            new_row["anleggstyperid"] = dr2["kategori"];
                            new_row["nivaa"] = -1;

                            ds.Tables[0].Rows.Add(new_row);
                            // AcceptChanges marks the added row as unchanged, so the table shows
                            // no pending insert.
                            ds.Tables[0].AcceptChanges();
                        }
                    }
                }
                else s_status = s_connstatus;
            }
            catch (cDBException cex)
            {
                s_status = cex.JTMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Retrieves all tekok objects
        /// </summary>
        /// <param name="dt">result datatable</param>
        /// <returns>Done, or error message</returns>
        public string GetAllTEkOkData(ref DataTable dt)
        {
            string s_status = "OK";
            try
            {
                if (s_connstatus == "OK")
                {
                    // Only plants whose type id lies between 2 and 11 and whose name contains
                    // neither 'Skrapet' nor 'Samlepost' are returned; column names line up with
                    // the part query for the union.
                    string s_anleggsql = "SELECT Anlegg.ID AS ObjID, Anlegg.Anlegg AS Navn, Anlegg.MoranleggID AS Parent_ObjID, '' AS Anleggsdel, '' AS Antall, '' AS Katalogvalg, '' AS Aar, '' AS Merknad, Anlegg.AnleggstyperID AS TekOkIkon, '' AS WinMapIkon, 'tekok_a' as ikon FROM Anlegg WHERE (((Anlegg.AnleggstyperID)>=2 And (Anlegg.AnleggstyperID)<=11) AND ((InStr([Anlegg],'Skrapet'))='0') AND ((InStr([Anlegg],'Samlepost'))='0'))";
                    // A part's parent is its plant when it has no parent part or the parent part
                    // belongs to a different plant, and otherwise the parent part's offset key;
                    // WinMapIkon is 1 when the part appears in either link table and 0 when it
                    // appears in neither; parts are filtered by type ids 2 to 61 and by their
                    // plant's name.
                    string s_deilsql = "SELECT 10000000+[Anleggsdeler].[ID] AS ObjID, Anleggsdeler.Komponentnavn AS Navn, IIf([Anleggsdeler].[AnleggID]<>[Anleggsdeler_1].[AnleggID] Or IsNull([Anleggsdeler_1].[ID]),[Anleggsdeler].[AnleggID],10000000+[Anleggsdeler].[Morpost]) AS Parent_ObjID, Anleggsdeltyper.Anleggsdel AS Anleggsdel, Anleggsdeler.Antall, Kataloger.t1 AS Katalogvalg, Anleggsdeler.Aktiveringsår AS Aar, Anleggsdeler.Kommentar AS Merknad, [Anleggsdeltyper].[ID] AS TekOkIkon, IIf(Not IsNull([NIS_TekOkSkare_Link].[ID]),1,IIf(Not IsNull([NIS_TekOkPUnkt_Link].[ID]),1,0)) AS WinMapIkon, 'tekok_d' as ikon FROM (((((Anleggsdeler LEFT JOIN Anleggsdeler AS Anleggsdeler_1 ON Anleggsdeler.MorPost = Anleggsdeler_1.ID) INNER JOIN Anleggsdeltyper ON Anleggsdeler.AnleggsdeltyperID = Anleggsdeltyper.ID) INNER JOIN Kataloger ON Anleggsdeler.KatalogerID = Kataloger.ID) LEFT JOIN NIS_TekOkSkare_Link ON Anleggsdeler.ID = NIS_TekOkSkare_Link.Objekt_ID) LEFT JOIN NIS_TekOkPunkt_Link ON Anleggsdeler.ID = NIS_TekOkPunkt_Link.OBJEKT_ID) INNER JOIN Anlegg ON Anleggsdeler.AnleggID = Anlegg.ID WHERE (((Anleggsdeler.AnleggsdeltyperID)>=2 And (Anleggsdeler.AnleggsdeltyperID)<=61) AND ((InStr([Anlegg],'Skrapet'))='0') AND ((InStr([Anlegg],'Samlepost'))='0'))";
                    s_status = tekokconn.GetDataTable(ref dt, s_anleggsql + " union " + s_deilsql);
                    if (s_status != "OK") throw new cDBException(s_status);
                }
                else s_status = s_connstatus;
            }
            catch (cDBException cex)
            {
                s_status = cex.JTMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }
    }
}
