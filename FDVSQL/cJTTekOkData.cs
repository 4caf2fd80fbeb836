/*
 * Reads plant (anlegg) and component part (anleggsdeler) data from a separate MSAccess database
 * over OLEDB for a tree view. The constructor picks the database path and opens a DatabaseHandler,
 * keeping its status. Each Get method runs only when that status is "OK" and otherwise returns the
 * status text. Parts get ids offset by 10000000, so ids above that value denote parts and lower
 * ids denote plants. Each Get method fills the caller's DataSet or DataTable and returns "OK" or
 * an error message instead of throwing.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVLib;

namespace FDVSQL
{
	/// <summary>
	/// Et utvalg datakall som henter informasjon fra databaseobjektene i FDV, prosess
	/// </summary>
	public class cJTTekOkData
	{
		/// <summary>
		/// Stays null when no path is found. s_connstatus then remains empty, which is not "OK", so
		/// no Get method touches it.
		/// </summary>
		private DatabaseHandler tekokconn = null;
        /// <summary>
        /// Empty until a connection is made. Any value other than "OK" is returned unchanged by the
        /// Get methods.
        /// </summary>
        private string s_connstatus = "";
        public string TekOkConnectionStatus
        {
            get { return s_connstatus; }
        }

		public cJTTekOkData() 
		{
            string s_db = cStartData.GetJTParameter("TekOkDb");
            // A non-empty ExternalDBPath overrides the TekOkDb parameter.
            if (cStartData.ExternalDBPath.Length > 0)
            {
                s_db = cStartData.ExternalDBPath;
            }
            if (!string.IsNullOrEmpty(s_db))
            {
                tekokconn = new DatabaseHandler(s_db, "OLEDB", "MSAccess");
                s_connstatus = tekokconn.DatabaseStatus();
            }
		}

		/// <summary>
		/// Closes and releases the connection and clears the field, so a second call does nothing.
		/// </summary>
		public void Dispose()
		{
            if (tekokconn != null)
            {
                tekokconn.CloseDatabaseConnection();
                tekokconn.Dispose();
                tekokconn = null;
            }
		}

		/// <summary>
		/// Fills tekokchilds with the ids of the direct children of s_obj. For a part id such as
		/// 10000042, it returns parts whose morpost is 42, offset again. For a plant id such as 5,
		/// it returns child plants with moranleggid 5 plus plant 5's top-level parts (morpost 0),
		/// offset. An id of exactly 10000000 takes the plant branch.
		/// </summary>
		public string GetTEkOkChilds(ref DataSet ds, string s_obj)
		{
            string s = "OK";
			try
			{
                if (s_connstatus == "OK")
                {
                    string s_dbclause = "";
                    int i_s = cFunctions.ObjectIdToInt(s_obj);
                    if (i_s > 10000000)
                    {
                        s_dbclause = "select ad.id + 10000000 as objid from anleggsdeler ad where ad.morpost = " + (i_s - 10000000).ToString();
                    }
                    else
                    {
                        s_dbclause = "select id as objid from anlegg where moranleggid = " + i_s.ToString() + " union select ad.id + 10000000 as objid from anleggsdeler ad where ad.anleggid = " + i_s.ToString() + " and ad.morpost = 0 ";
                    }
                    s = tekokconn.GetDataSet(ds, "tekokchilds", s_dbclause);

                    if (s != "OK")  //  SQL går ikke bra
                    {
                        throw new DatabaseException(s);
                    }
                }
                else
                {
                    s = s_connstatus;
                }
			}
			catch (DatabaseException e)
			{
                s = e.DatabaseMessage;
			}
            catch (Exception exp)
            {
                s = exp.Message;
            }
			return s;
		}

        /// <summary>
        /// Fills tekokanlegg with one tree level under s_obj: child plants, top-level parts of that
        /// plant, and parts whose morpost equals s_obj minus 10000000. Each row carries its parent
        /// id, display fields and icon name tekok_a or tekok_d. Nested parts get ad.morpost +
        /// 10000000 as their parent, matching the parent part's offset id.
        /// </summary>
        public string GetTEkOkData(ref DataSet ds, string s_obj)
        {
            string s = "OK";
            try
            {
                if (s_connstatus == "OK")
                {
                    string s_anlegg = s_obj;
                    // Its children are therefore the plants with moranleggid 0.
                    if (s_obj == "60001")  //  TEK-OK er toppnoden i treet
                    {
                        s_anlegg = "0";
                    }
                    // int.Parse makes non-numeric input throw before the value enters the SQL
                    // text, and the catch below turns that into the returned message. For
                    // 10000042, the third branch looks for morpost = 42.
                    s_anlegg = int.Parse(s_anlegg).ToString();
                    string s_sql = "select id as objid, moranleggid as parent_objid, anlegg as navn, '' as anleggsdel, '' as t1, '' as t2, 0 as antall, anleggstyperid as kategori, 'tekok_a' as ikon " +
                        "from anlegg where moranleggid = " + s_anlegg + " " +
                        "union select ad.id + 10000000 as objid, ad.anleggid as parent_objid, ad.komponentnavn as navn, " +
                        "adt.anleggsdel as anleggsdel, k.t1 as t1, k.t2 as t2, ad.antall as antall, ad.anleggsdeltyperid as kategori, " +
                        "'tekok_d' as ikon " +
                        "from anleggsdeler ad, kataloger k, anleggsdeltyper adt " +
                        "where ad.anleggsdeltyperid = adt.id " +
                        "and ad.katalogerid = k.id " +
                        "and ad.anleggid = " + s_anlegg + " " +
                        "and ad.morpost = 0 " +
                        "union select ad.id + 10000000 as objid, ad.morpost + 10000000 as parent_objid, ad.komponentnavn as navn, " +
                        "adt.anleggsdel as anleggsdel, k.t1 as t1, k.t2 as t2, ad.antall as antall, ad.anleggsdeltyperid as kategori, " +
                        "'tekok_d' as ikon " +
                        "from anleggsdeler ad, kataloger k, anleggsdeltyper adt " +
                        "where ad.anleggsdeltyperid = adt.id " +
                        "and ad.katalogerid = k.id " +
                        "and ad.morpost = " + s_anlegg + " - 10000000";
                    s = tekokconn.GetDataSet(ds, "tekokanlegg", s_sql);

                    if (s != "OK")  //  SQL går ikke bra
                    {
                        throw new DatabaseException(s);
                    }
                }
                else
                {
                    s = s_connstatus;
                }
            }
            catch (DatabaseException e)
            {
                s = e.DatabaseMessage;
            }
            catch (Exception exp)
            {
                s = exp.Message;
            }
            return s;
        }

        /// <summary>
        /// Fills utstyr with the plant whose id is s_obj, with nivaa set to -1. If none is found
        /// and the id is above 10000000, the part with id s_obj minus 10000000 is read into a
        /// separate DataSet and added to utstyr as one row, so either kind yields the same row
        /// shape.
        /// </summary>
        public string GetTEkOkEquipment(ref DataSet ds, string s_obj)
        {
            string s = "OK";
            try
            {
                if (s_connstatus == "OK")
                {
                    int i_obj = int.Parse(s_obj);
                    s = tekokconn.GetDataSet(ds, "utstyr", "select id, moranleggid, anlegg as navn, anleggstyperid, -1 as nivaa from anlegg where id = " + i_obj.ToString());
                    if (s != "OK")  //  SQL går ikke bra
                    {
                        throw new DatabaseException(s);
                    }

                    // Tables[0] is taken to be utstyr, so the caller's DataSet should hold no
                    // other table ahead of it.
                    if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 0 && Convert.ToInt32(s_obj) > 10000000)
                    {
                        DataSet ds2 = new DataSet();
                        s = tekokconn.GetDataSet(ds2, "anleggsdeler", "select ad.id + 10000000 as objid, ad.anleggid as parent_objid, ad.komponentnavn as navn, adt.anleggsdel as anleggsdel, k.t1 as t1, k.t2 as t2, ad.antall as antall, adt.anleggstyperid as kategori from anleggsdeler ad, kataloger k, anleggsdeltyper adt where ad.anleggsdeltyperid = adt.id and ad.katalogerid = k.id and ad.id = " + i_obj.ToString() + " - 10000000");
                        if (s != "OK")  //  SQL går ikke bra
                        {
                            throw new DatabaseException(s);
                        }
                        if (ds2.Tables.Count > 0 && ds2.Tables[0].Rows.Count > 0)
                        {
                            DataRow r = ds2.Tables[0].Rows[0];
                            string s_navn = r["navn"].ToString();
                            if (r["anleggsdel"].ToString().Length > 0)
                            {
                                // Example: part 'Pump' of type 'Motor' with t1 'A', t2 'B' and
                                // antall 2 becomes 'Pump (Motor, A B Antall: 2)'. With an empty
                                // type name, only the component name is kept.
                                s_navn += " (" + r["anleggsdel"].ToString() + ", " + r["t1"].ToString() + " " + r["t2"].ToString() + " Antall: " + r["antall"].ToString()  + ")";
                            }
                            DataRow r2 = ds.Tables[0].NewRow();
                            // objid already carries the 10000000 offset, and parent_objid is the
                            // plant id, so the row matches the tree's id scheme.
                            r2["id"] = r["objid"];
                            r2["moranleggid"] = r["parent_objid"];
                            r2["navn"] = s_navn;
                            r2["anleggstyperid"] = r["kategori"];
                            r2["nivaa"] = -1;
                            ds.Tables[0].Rows.Add(r2);
                            // AcceptChanges marks the added row as unchanged, like a row read from
                            // the database.
                            ds.Tables[0].AcceptChanges();
                        }
                    }
                }
                else
                {
                    s = s_connstatus;
                }
            }
            catch (DatabaseException e)
            {
                s = e.DatabaseMessage;
            }
            catch (Exception exp)
            {
                s = exp.Message;
            }
            return s;
        }

		/// <summary>
		/// Fills dt with the whole tree in one query. It takes plants with type id 2 through 11 and
		/// parts with type id 2 through 61. Both halves skip anything whose plant name contains
		/// 'Skrapet' or 'Samlepost', and they share the same eleven columns, so the union lines up.
		/// </summary>
		public string GetAllTEkOkData(ref DataTable dt)
		{
            string s = "OK";
			try
			{
                if (s_connstatus == "OK")
                {
                    string s_anlegg = "SELECT Anlegg.ID AS ObjID, Anlegg.Anlegg AS Navn, Anlegg.MoranleggID AS Parent_ObjID, '' AS Anleggsdel, '' AS Antall, '' AS Katalogvalg, '' AS Aar, '' AS Merknad, Anlegg.AnleggstyperID AS TekOkIkon, '' AS WinMapIkon, 'tekok_a' as ikon " +
                        "FROM Anlegg " +
                        "WHERE (((Anlegg.AnleggstyperID)>=2 And (Anlegg.AnleggstyperID)<=11) AND ((InStr([Anlegg],'Skrapet'))='0') AND ((InStr([Anlegg],'Samlepost'))='0'))";
                    // A part's parent is its own plant when it has no mother part or the mother
                    // part belongs to another plant; otherwise it is the mother part's offset id.
                    // WinMapIkon is 1 when the part has a row in either link table, otherwise 0.
                    string s_anleggsdeler = "SELECT 10000000+[Anleggsdeler].[ID] AS ObjID, Anleggsdeler.Komponentnavn AS Navn, IIf([Anleggsdeler].[AnleggID]<>[Anleggsdeler_1].[AnleggID] Or IsNull([Anleggsdeler_1].[ID]),[Anleggsdeler].[AnleggID],10000000+[Anleggsdeler].[Morpost]) AS Parent_ObjID, Anleggsdeltyper.Anleggsdel AS Anleggsdel, Anleggsdeler.Antall, Kataloger.t1 AS Katalogvalg, Anleggsdeler.Aktiveringsår AS Aar, Anleggsdeler.Kommentar AS Merknad, [Anleggsdeltyper].[ID] AS TekOkIkon, IIf(Not IsNull([NIS_TekOkSkare_Link].[ID]),1,IIf(Not IsNull([NIS_TekOkPUnkt_Link].[ID]),1,0)) AS WinMapIkon, 'tekok_d' as ikon FROM (((((Anleggsdeler LEFT JOIN Anleggsdeler AS Anleggsdeler_1 ON Anleggsdeler.MorPost = Anleggsdeler_1.ID) INNER JOIN Anleggsdeltyper ON Anleggsdeler.AnleggsdeltyperID = Anleggsdeltyper.ID) INNER JOIN Kataloger ON Anleggsdeler.KatalogerID = Kataloger.ID) LEFT JOIN NIS_TekOkSkare_Link ON Anleggsdeler.ID = NIS_TekOkSkare_Link.Objekt_ID) LEFT JOIN NIS_TekOkPunkt_Link ON Anleggsdeler.ID = NIS_TekOkPunkt_Link.OBJEKT_ID) INNER JOIN Anlegg ON Anleggsdeler.AnleggID = Anlegg.ID WHERE (((Anleggsdeler.AnleggsdeltyperID)>=2 And (Anleggsdeler.AnleggsdeltyperID)<=61) AND ((InStr([Anlegg],'Skrapet'))='0') AND ((InStr([Anlegg],'Samlepost'))='0'))";
                    s = tekokconn.GetDataTable(dt, s_anlegg + " union " + s_anleggsdeler);
                    if (s != "OK")  //  SQL går ikke bra
                    {
                        throw new DatabaseException(s);
                    }
                }
                else
                {
                    s = s_connstatus;
                }
			}
			catch (DatabaseException e)
			{
                s = e.DatabaseMessage;
			}
			catch (Exception exp)
			{
                s = exp.Message;
			}
			return s;
		}
	}
}
