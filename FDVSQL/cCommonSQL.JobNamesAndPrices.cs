/*
 * Static lookup helpers on the partial class cCommonSQL turn codes and object ids into display
 * text, prices and next sequence numbers for jobs, equipment, defects, orders, resources, stores
 * and images. Most methods insert their arguments into a SQL string through SqlLiteral, run it
 * through the DatabaseHandler and read the first cell of the first row. Failures end in one of
 * three ways, depending on the method: a placeholder text is returned, the exception is swallowed,
 * or the error is shown through cUserMessage. Several lookups build on each other: JobName uses
 * JobCode and CreateFullEquipmentcode, ObjectNameFullTag picks EquipmentName or JobName, and the
 * resource methods dispatch on a type letter to the person-category, article or tool lookups.
 * Settings such as the language suffix, code plan and number of equipment levels come from
 * cStartData.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Windows.Forms;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    public partial class cCommonSQL
    {
        /// <summary>
        /// Wraps a value in single quotes and doubles any quote inside it, so the value can be
        /// inlined as a SQL string literal. A null value becomes the empty literal; for example
        /// O'Hara becomes 'O''Hara'.
        /// </summary>
        private static string SqlLiteral(string s_value)
        {
            return "'" + (s_value ?? "").Replace("'", "''") + "'";
        }
        /// <summary>
        /// Walks up the equipment tree by recursion, starting at s_objid. Each call puts the level
        /// prefix and that level's code in front of s_code, and the node name plus " - " in front
        /// of s_name, so that after the walk the root comes first. It also records kN and kN_name
        /// entries in codesandnames. Callers start with i_prevlev = -1; each recursive call passes
        /// the level just handled, so gaps between levels can be detected.
        /// </summary>
        static void EquipmentInfo(DatabaseHandler conn, string s_objid, ref string s_utskat, ref string s_code, ref string s_name, ref Hashtable codesandnames, ref int i_prevlev)
        {
            // Index layout as used below: 0 to 9 hold the codes for levels 1 to 10, 10 holds the
            // node name, 11 the parent id, 12 the level number, and 14 the value used for
            // LevelPrefix.
            string[] dbdata = EquipmentCode(conn, s_objid);
            // Starts at 0 so that any failure before the parent id is read leaves the value
            // non-negative, which ends the recursion.
            int v_objid = 0;
            // This conversion sits outside the try, so a non-numeric level throws to the caller
            // instead of being swallowed.
            int n_lev = Convert.ToInt32(dbdata[12]);
            // Only the first call of a walk sets s_utskat; recursive calls pass it on unchanged,
            // so every level is prefixed using the same value.
            if (i_prevlev == -1)
            {
                s_utskat = dbdata[14];
            }
            try
            {
                // Fills in skipped levels between the previous node and this one. For example,
                // with previous level 5 and current level 2, the loop runs for i = 4 and 3 and
                // adds k4 and k3 with code "." and an empty name.
                if (i_prevlev - n_lev > 1)
                {
                    for (int i = i_prevlev-1; i > n_lev; i--)
                    {
                        // Hashtable.Add throws on a duplicate key. The empty catch absorbs that,
                        // but it also skips reading the parent id, so the walk stops at this node.
                        codesandnames.Add("k" + i.ToString(), ".");
                        codesandnames.Add("k" + i.ToString() + "_name", "");
                    }
                }
                // Levels outside 1 to 10 match no branch; they add nothing to the code, name or
                // table, but the parent id is still read.
                if (n_lev == 1)
                {
                    s_code = cStartData.LevelPrefix("1", s_utskat) + dbdata[0] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k1", dbdata[0]);
                    codesandnames.Add("k1_name", dbdata[10]);
                }
                else if (n_lev == 2)
                {
                    s_code = cStartData.LevelPrefix("2", s_utskat) + dbdata[1] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k2", dbdata[1]);
                    codesandnames.Add("k2_name", dbdata[10]);
                }
                else if (n_lev == 3)
                {
                    s_code = cStartData.LevelPrefix("3", s_utskat) + dbdata[2] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k3", dbdata[2]);
                    codesandnames.Add("k3_name", dbdata[10]);

                }
                else if (n_lev == 4)
                {
                    s_code = cStartData.LevelPrefix("4", s_utskat) + dbdata[3] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k4", dbdata[3]);
                    codesandnames.Add("k4_name", dbdata[10]);
                }
                else if (n_lev == 5)
                {
                    s_code = cStartData.LevelPrefix("5", s_utskat) + dbdata[4] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k5", dbdata[4]);
                    codesandnames.Add("k5_name", dbdata[10]);
                }
                else if (n_lev == 6)
                {
                    s_code = cStartData.LevelPrefix("6", s_utskat) + dbdata[5] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k6", dbdata[5]);
                    codesandnames.Add("k6_name", dbdata[10]);
                }
                else if (n_lev == 7)
                {
                    s_code = cStartData.LevelPrefix("7", s_utskat) + dbdata[6] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k7", dbdata[6]);
                    codesandnames.Add("k7_name", dbdata[10]);
                }
                else if (n_lev == 8)
                {
                    s_code = cStartData.LevelPrefix("8", s_utskat) + dbdata[7] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k8", dbdata[7]);
                    codesandnames.Add("k8_name", dbdata[10]);
                }
                else if (n_lev == 9)
                {
                    s_code = cStartData.LevelPrefix("9", s_utskat) + dbdata[8] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k9", dbdata[8]);
                    codesandnames.Add("k9_name", dbdata[10]);
                }
                else if (n_lev == 10)
                {
                    s_code = cStartData.LevelPrefix("10", s_utskat) + dbdata[9] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k10", dbdata[9]);
                    codesandnames.Add("k10_name", dbdata[10]);
                }
                // The parent id decides whether the walk goes on; only negative ids are followed
                // upward.
                v_objid = Convert.ToInt32(dbdata[11]);
            }
            catch { }
            if (v_objid < 0)
            {
                // Storing the current level before recursing is what lets the next call detect a
                // gap of more than one level.
                i_prevlev = n_lev;
                EquipmentInfo(conn, v_objid.ToString(), ref s_utskat, ref s_code, ref s_name, ref codesandnames, ref i_prevlev);
            }
        }
        /// <summary>
        /// Finds the equipment id of a job in t24jobb_historikk, then builds a description of the
        /// individual whose funksjon_objectid matches that id. The returned string carries either
        /// the description, an empty string, or the text of a database or runtime error.
        /// </summary>
        public static string IndividNameFromJob(DatabaseHandler conn, string s_objectid)
        {
            string errMessage = "OK";
            try
            {
                // Stays "0" when the first query returns no table, so the second query then looks
                // up funksjon_objectid 0.
                string s_objid = "0";
                string sqlStmt = "select objid from t24jobb_historikk where objectid = " + SqlLiteral(s_objectid);
                DataSet ds = new DataSet();
                errMessage = conn.GetDataSet(ds, "t24jobb_historikk", sqlStmt);
                if (errMessage != "OK")
                    throw new DatabaseException(errMessage);
                if (ds.Tables.Count > 0)
                    s_objid = cFunctions.ObjectIdToString(ds.Tables[0].Rows[0]["objid"]);
                DataSet dsInd = new DataSet();
                errMessage = conn.GetDataSet(dsInd, "t243individ", "select navn || ' - ' || fabrikat || '-' || type_bet || '-' || serienr as beskrivelse from t243individ where funksjon_objectid = " + s_objid);
                if (errMessage != "OK")
                    throw new DatabaseException(errMessage);
                // A description is returned only when exactly one individual matches; zero or
                // several matches give an empty string.
                if (dsInd.Tables["t243individ"].Rows.Count == 1)
                    errMessage = dsInd.Tables["t243individ"].Rows[0]["beskrivelse"].ToString();
                else
                    errMessage = "";
            }
            catch (DatabaseException dbex) { errMessage = dbex.DatabaseMessage; }
            catch (Exception ex) { errMessage = ex.Message; }
            return errMessage;
        }
        /// <summary>
        /// Reads the description of a defect status in the current language; the column name is
        /// beskrivelse_ followed by cStartData.LangSuffix. A failed query yields "Not defined", and
        /// exceptions are swallowed, leaving whatever text was set last.
        /// </summary>
        public static string DefectStatus(DatabaseHandler conn, string s_status)
        {
            string errMessage = "OK";
            try
            {
                DataSet ds = new DataSet();
                if (conn.GetDataSet(ds, "jtfeilstatusnavn", "select beskrivelse_" + cStartData.LangSuffix + " from jtfeilstatusnavn where kode = " + SqlLiteral(s_status)) != "OK")
                    errMessage = "Not defined";
                if (ds.Tables.Count > 0)
                    errMessage = ds.Tables[0].Rows[0][0].ToString();
            }
            catch (DatabaseException) {}
            catch (Exception) { }
            return errMessage;
        }
        /// <summary>
        /// Maps status F and S to their message texts through cJTApplicationText; every other
        /// status gives an empty string. The connection is not used.
        /// </summary>
        public static string BestOrderGenDoc(DatabaseHandler conn, string s_status)
        {
            if (s_status == "F")
                return cJTApplicationText.GetUserMessage("ORDERGENREQ");
            else if (s_status == "S")
                return cJTApplicationText.GetUserMessage("ORDERGENORD");
            return "";
        }
        /// <summary>
        /// Looks up a status description keyed on both the category (type) and the code. When the
        /// query succeeds but finds no row, the initial "OK" is returned unchanged.
        /// </summary>
        public static string BestOrderStatus(DatabaseHandler conn, string s_status, string s_cat)
        {
            string errMessage = "OK";
            try
            {
                DataSet ds = new DataSet();
                if (conn.GetDataSet(ds, "jtbeststatusnavn", "select beskrivelse_" + cStartData.LangSuffix + " from jtbeststatusnavn where type = " + SqlLiteral(s_cat) + " and kode = " + SqlLiteral(s_status)) != "OK")
                    errMessage = "Not defined";
                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                        errMessage = ds.Tables[0].Rows[0][0].ToString();
            }
            catch (DatabaseException) { }
            catch (Exception) { }
            return errMessage;
        }
        /// <summary>
        /// Works the same way as BestOrderStatus, using t74relasjonskode and only the relation
        /// code; an empty result also returns "OK".
        /// </summary>
        public static string JSRelationType(DatabaseHandler conn, string s_reltype)
        {
            string errMessage = "OK";
            try
            {
                DataSet ds = new DataSet();
                if (conn.GetDataSet(ds, "t74relasjonskode", "select beskrivelse_" + cStartData.LangSuffix + " from t74relasjonskode where kode = " + SqlLiteral(s_reltype)) != "OK")
                    errMessage = "Not defined";
                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                        errMessage = ds.Tables[0].Rows[0][0].ToString();
            }
            catch (DatabaseException) { }
            catch (Exception) { }
            return errMessage;
        }
        /// <summary>
        /// Maps the two known category codes to message texts; any other code, including null,
        /// gives an empty string.
        /// </summary>
        public static string BestCategory(DatabaseHandler conn, string s_kategori)
        {
            string errMessage = "";
            try
            {
                if (s_kategori == "ANMODN")
                    errMessage = cJTApplicationText.GetUserMessage("CatAnmodn");
                else if (s_kategori == "BESTORDER")
                    errMessage = cJTApplicationText.GetUserMessage("CatOrdre");
            }
            catch (DatabaseException) { }
            catch (Exception) { }
            return errMessage;
        }
        /// <summary>
        /// Returns the name of the defect with the given object id. A failed query gives "Not
        /// valid", and exceptions are swallowed.
        /// </summary>
        public static string DefectName(DatabaseHandler conn, string s_obj)
        {
            string errMessage = "OK";
            try
            {
                DataSet ds = new DataSet();
                if (conn.GetDataSet(ds, "t119feil", "select navn from t119feil where objectid = " + SqlLiteral(s_obj)) != "OK")
                    errMessage = "Not valid";
                if (ds.Tables.Count > 0)
                    errMessage = ds.Tables[0].Rows[0][0].ToString();
            }
            catch (DatabaseException) { }
            catch (Exception) { }
            return errMessage;
        }
        /// <summary>
        /// Returns bestinfo_t for an order reference, using the same placeholder and error pattern
        /// as DefectName.
        /// </summary>
        public static string OrderName(DatabaseHandler conn, string s_kode)
        {
            string errMessage = "OK";
            try
            {
                DataSet ds = new DataSet();
                if (conn.GetDataSet(ds, "t09bestilling", "select bestinfo_t from t09bestilling where bestref_k = " + SqlLiteral(s_kode)) != "OK")
                    errMessage = "Not valid";
                if (ds.Tables.Count > 0)
                    errMessage = ds.Tables[0].Rows[0][0].ToString();
            }
            catch (DatabaseException) { }
            catch (Exception) { }
            return errMessage;
        }
        /// <summary>
        /// Works like DefectName, but reads the type column.
        /// </summary>
        public static string DefectType(DatabaseHandler conn, string s_obj)
        {
            string errMessage = "OK";
            try
            {
                DataSet ds = new DataSet();
                if (conn.GetDataSet(ds, "t119feil", "select type from t119feil where objectid = " + SqlLiteral(s_obj)) != "OK")
                    errMessage = "Not valid";
                if (ds.Tables.Count > 0)
                    errMessage = ds.Tables[0].Rows[0][0].ToString();
            }
            catch (DatabaseException) { }
            catch (Exception) { }
            return errMessage;
        }
        /// <summary>
        /// Short form: no extra information and no format.
        /// </summary>
        public static string JobName(DatabaseHandler conn, string s_objectid)
        {
            return JobName(conn, s_objectid, false);
        }
        /// <summary>
        /// Forwards with a null format, which selects the non-ALERT layout when b_fullinfo is true.
        /// </summary>
        public static string JobName(DatabaseHandler conn, string s_objectid, bool b_fullinfo)
        {
            return JobName(conn, s_objectid, b_fullinfo, null);
        }
        /// <summary>
        /// A null, empty or "0" id gives an empty string without touching the database. Otherwise
        /// the text starts with the full equipment code built from JobCode's row, followed by
        /// fields 17 and 19 when field 17 is present. For example, with field 17 = J1 and field 19
        /// = X the result is "&lt;code&gt; - J1 - X".
        /// </summary>
        public static string JobName(DatabaseHandler conn, string s_objectid, bool b_fullinfo, string s_format)
        {
            if ((s_objectid == null) || (s_objectid == "") || (s_objectid == "0"))
                return "";
            string v_retval = "";
            string[] dbdata = JobCode(conn, s_objectid);
            v_retval = CreateFullEquipmentcode(dbdata);
            // An empty field 17 sends the lookup to the fallback union query, which takes the name
            // from the job history or the heading from the job specification.
            if (dbdata[17].Length > 0)
            {
                v_retval = v_retval + " - " + dbdata[17] + " - " + dbdata[19];
                // With full info, the ALERT format puts the short date of field 21 in front. The
                // other formats append fields 20 and 21 after the text.
                if (b_fullinfo)
                {
                    if (s_format == "ALERT")
                    {
                        string s_dtolong = "";
                        try
                        {
                            // A field 21 holding the literal text "Date", or a value that fails to
                            // convert, gives an empty date, so the result then starts with " - ".
                            if ((dbdata[21].Length > 0) && (dbdata[21] != "Date"))
                                s_dtolong = Convert.ToDateTime(dbdata[21]).ToShortDateString();
                        }
                        catch { s_dtolong = ""; }
                        return s_dtolong + " - " + v_retval;
                    }
                    else                        
                        return v_retval + " - " + dbdata[20] + " " + dbdata[21];
                }
                else
                    return v_retval;
            }
            else
                return HelpClasses.GetDBText("select navn from t24jobb_historikk where objectid = " + SqlLiteral(s_objectid) +
                    " union select ovskrift from t29jobb_spesifikasjon where objectid = " + SqlLiteral(s_objectid)).ToString();
        }
        //Job specification
        public static string JobSpecName(DatabaseHandler conn, string s_objectid)
        {
            // Delegates to JobName with no extra information.
            return JobName(conn, s_objectid, false);
        }
        public static string JobSpecName(DatabaseHandler conn, string s_objectid, bool b_fullinfo)
        {
            // Delegates to the four-argument JobName with a null format.
            return JobName(conn, s_objectid, b_fullinfo, null);
        }

        /// <summary>
        /// Builds the same layout as JobName, with three differences: there is no guard for an
        /// empty id, fields 17 and 19 are always appended, and a field 21 that is not a date throws
        /// to the caller in the ALERT format.
        /// </summary>
        public static string JobSpecName(DatabaseHandler conn, string s_objectid, bool b_fullinfo, string s_format)
        {
            string v_retval = "";
            string[] dbdata = JobCode(conn, s_objectid);
            v_retval = CreateFullEquipmentcode(dbdata);
            v_retval = v_retval + " - " + dbdata[17] + " - " + dbdata[19];
            if (b_fullinfo)
            {
                if (s_format == "ALERT")
                {
                    string s_dtolong = Convert.ToDateTime(dbdata[21]).ToShortDateString();
                    return s_dtolong + " - " + v_retval;
                }
                else
                    return v_retval + " - " + dbdata[20] + " " + dbdata[21];
            }
            else
                return v_retval;
        }
        /// <summary>
        /// Checks whether the value is an equipment objid in utstyr. If so, it returns
        /// EquipmentName; otherwise it treats the value as a job id and returns JobName with full
        /// info. A null connection returns an empty string, and errors are shown to the user.
        /// </summary>
        public static string ObjectNameFullTag(DatabaseHandler conn, string s_value)
        {
            string errMessage = "OK";
            string retval = "";
            try
            {
                if (conn != null)
                {
                    string sqlStmt = "select navn from utstyr where objid = " + SqlLiteral(s_value);
                    DataTable dt = new DataTable();
                    errMessage = conn.GetDataTable(dt, sqlStmt);
                    if (errMessage != "OK")
                        throw new DatabaseException(errMessage);
                    if (dt.Rows.Count > 0)
                    {
                        retval = EquipmentName(conn, s_value, false);
                    }
                    else
                        retval = JobName(conn, s_value, true);
                }
            }
            catch (DatabaseException se) { cUserMessage.ShowMessage(se.DatabaseMessage); }
            catch (Exception ex) { cUserMessage.ShowMessage(ex.Message); }
            return retval;
        }
        /// <summary>
        /// Builds a multi-line tooltip from the metadata stored for an image, matching on the
        /// column named in cStartData.ImageFieldName. If several rows match, the last one wins. The
        /// lines come in a fixed order (dimension, date, camera model, type, size), and a line is
        /// added only when its value is non-empty. A failed query gives an empty tooltip.
        /// </summary>
        public static string LagToolTip(DatabaseHandler conn, string s_image_id)
        {
            string s_model = "";
            string s_dato = "";
            string s_size = "";
            string s_type = "";

            string s_bredde = "";
            string s_hoyde = "";
            string s_dims = "";

            string s_toolTip = "";
            DataSet ds = new DataSet();
            if (conn.GetDataSet(ds, "image_org", "select dato, modell, size_kb, format, bredde, hoyde from image_org where " +
                cStartData.ImageFieldName + " = " + SqlLiteral(s_image_id)) == "OK")
            {
                foreach (DataRow dr in ds.Tables["image_org"].Rows)
                {
                    s_model = dr["modell"].ToString();
                    s_dato = dr["dato"].ToString();
                    s_size = dr["size_kb"].ToString();
                    s_type = dr["format"].ToString();
                    s_bredde = dr["bredde"].ToString();
                    s_hoyde = dr["hoyde"].ToString();
                    s_dims = s_bredde + " x " + s_hoyde;
                }
            }
            // All needed values have already been copied into strings, so the DataSet can be
            // released here.
            ds.Dispose();
            // Dimension is shown only when both width and height are present.
            if ((s_bredde != "") && (s_hoyde != ""))
            {
                s_dims = s_bredde + " x " + s_hoyde;
                s_toolTip = "Dimensjon: " + s_dims;
            }
            if (s_dato != "")
            {
                // A line break is added only when earlier text exists, so the tooltip never starts
                // with an empty line.
                if (s_toolTip != "")
                    s_toolTip = s_toolTip + "\n";
                s_toolTip = s_toolTip + "Dato bildet ble tatt: " + s_dato;
            }
            if (s_model != "")
            {
                if (s_toolTip != "")
                    s_toolTip = s_toolTip + "\n";
                // Embedded null characters are removed from the model text before it is shown.
                s_model = s_model.Replace("\0", string.Empty);
                s_toolTip = s_toolTip + "Kameramodell: " + s_model;
            }
            if (s_type != "")
            {
                if (s_toolTip != "")
                    s_toolTip = s_toolTip + "\n";
                s_toolTip = s_toolTip + "Type: " + s_type;
            }
            if (s_size != "")
            {
                if (s_toolTip != "")
                    s_toolTip = s_toolTip + "\n";
                // The stored size is in kilobytes. Values above 1024 KB are shown in megabytes
                // rounded to two decimals; for example, 2048 gives "2 MB" and 3000 gives "2.93 MB"
                // (the decimal separator follows the current culture). Exactly 1024 gives 1, which
                // is not above 1, so it shows "1024 KB". A non-numeric size throws to the caller.
                double d_size = (Convert.ToDouble(s_size) / 1024);
                if (d_size > 1)
                    s_size = Convert.ToString(Math.Round(d_size, 2)) + " MB";
                else
                    s_size = s_size + " KB";
                s_toolTip = s_toolTip + "Størrelse: " + s_size;
            }
            return s_toolTip;
        }
        /// <summary>
        /// Returns pris for a personnel category, or 0 when there is no row or the value does not
        /// parse. Database errors are shown to the user and also give 0.
        /// </summary>
        public static double GetPricePerHour(DatabaseHandler conn, string s_perscat)
        {
            string errMessage = "OK";
            double pricePerHour = 0;
            try
            {
                DataSet ds = new DataSet();
                errMessage = conn.GetDataSet(ds, "t41personell_kategori", "select pris from t41personell_kategori where perskat_k = " + SqlLiteral(s_perscat));
                if (errMessage != "OK")
                    throw new DatabaseException(errMessage);
                if (ds.Tables["t41personell_kategori"].Rows.Count > 0)
                    pricePerHour = Convert.ToDouble(ds.Tables["t41personell_kategori"].Rows[0]["pris"].ToString());
            }
            catch (DatabaseException dbex) { cUserMessage.ShowMessage(dbex.DatabaseMessage); }
            catch (Exception) { pricePerHour = 0; }
            return pricePerHour;
        }
        /// <summary>
        /// Returns the price unchanged; no currency conversion happens and the connection is not
        /// used.
        /// </summary>
        public static double GetCurrencyPrice(DatabaseHandler conn, double d_price)
        {
            return d_price;
        }
        /// <summary>
        /// Returns pris for an article code. An empty price column or a parse failure gives 0, and
        /// database errors are shown to the user.
        /// </summary>
        public static double GetArticlePrice(DatabaseHandler conn, string s_art)
        {
            string errMessage = "OK";
            double pricePerUnit = 0;
            try
            {
                DataSet ds = new DataSet();
                errMessage = conn.GetDataSet(ds, "t45reserve_del", "select pris from t45reserve_del where resdel_k = " + SqlLiteral(s_art));
                if (errMessage != "OK")
                    throw new DatabaseException(errMessage);
                if (ds.Tables["t45reserve_del"].Rows.Count > 0)
                {
                    if (ds.Tables["t45reserve_del"].Rows[0]["pris"].ToString().Length > 0)
                        pricePerUnit = Convert.ToDouble(ds.Tables["t45reserve_del"].Rows[0]["pris"].ToString());
                    else
                        pricePerUnit = 0;
                }
            }
            catch (DatabaseException dbex) { cUserMessage.ShowMessage(dbex.DatabaseMessage); }
            catch (Exception) { pricePerUnit = 0; }
            return pricePerUnit;
        }
        /// <summary>
        /// Finds the equipment name of an area code by matching the area against dotted level codes
        /// at the level that depends on the code plan. For EBL the level is NoOfEquipLevels minus
        /// 5; with 8 levels that gives 3, and the key becomes k1 || '.' || k2 || '.' || k3. TFM
        /// always uses level 3 with that three-part key. EBA and any other plan use level 1 and k1
        /// alone.
        /// </summary>
        public static string GetAreaName(DatabaseHandler conn, string s_area)
        {
            string errMessage = "OK";
            string s_retval = "";
            try
            {
                int maxlev = 1;
                string s_where = "k1";

                if (cStartData.CodePlanName == "EBL")
                {
                    maxlev = cStartData.NoOfEquipLevels - 5;
                    // With 6 or fewer levels the EBL level drops to 1 or less. The key then stays
                    // k1, and the level in the query can be 0 or negative.
                    if (maxlev > 1)
                        for (int i = 2; i < maxlev + 1; i++)
                            s_where = s_where + " || '.' || k" + i.ToString();
                }
                else if (cStartData.CodePlanName == "EBA") { }
                else if (cStartData.CodePlanName == "TFM")
                {
                    maxlev = 3;
                    for (int i = 2; i < maxlev + 1; i++)
                        s_where = "k1 || '.' || k2 || '.' || k3";
                }
                errMessage = conn.GetText("select navn from utstyr where nivaa = " + maxlev.ToString() + "and " + s_where + " = " + SqlLiteral(s_area), ref s_retval);
                if (errMessage != "OK")
                    throw new DatabaseException(errMessage);
            }
            catch (DatabaseException dbex) { cUserMessage.ShowMessage(dbex.DatabaseMessage); }
            catch (Exception) { s_retval = String.Empty; }
            // The area code is always returned, followed by " - " and the name; the name is empty
            // when the lookup fails.
            return s_area + " - " + s_retval;
        }
        /// <summary>
        /// The database joins the code and name, so the result reads "code - name", or is empty on
        /// failure.
        /// </summary>
        public static string GetArticleName(DatabaseHandler conn, string s_art)
        {
            string errMessage = "OK";
            string s_retval = "";
            try
            {
                errMessage = conn.GetText("select resdel_k || ' - ' || navn from t45reserve_del where resdel_k = " + SqlLiteral(s_art), ref s_retval);
                if (errMessage != "OK")
                    throw new DatabaseException(errMessage);
            }
            catch (DatabaseException dbex) { cUserMessage.ShowMessage(dbex.DatabaseMessage); }
            catch (Exception) { s_retval = String.Empty; }
            return s_retval;
        }
        /// <summary>
        /// Returns the unit text of an article, which GetResourceEstAmount appends after a
        /// quantity.
        /// </summary>
        public static string GetArticleUnit(DatabaseHandler conn, string s_art)
        {
            string errMessage = "OK";
            string s_retval = "";
            try
            {
                errMessage = conn.GetText("select enhet from t45reserve_del where resdel_k = " + SqlLiteral(s_art), ref s_retval);
                if(errMessage != "OK")
                    throw new DatabaseException(errMessage);
            }
            catch (DatabaseException dbex) { cUserMessage.ShowMessage(dbex.DatabaseMessage); }
            catch (Exception) { s_retval = String.Empty; }
            return s_retval;
        }
        /// <summary>
        /// Reads the guarantee start and end of the individual attached to the given object and
        /// tests whether checkdate lies within them, both ends included. An empty id gives false; a
        /// null id throws inside the try and also gives false. Only the first matching row is used.
        /// </summary>
        public static bool InGuaranteePeriod(DatabaseHandler conn, string s_objid, DateTime checkdate)
        {
            string errMessage = "OK";
            bool retval = false;
            try
            {
                if (s_objid.Length > 0)
                {
                    DataSet ds = new DataSet();
                    errMessage = conn.GetDataSet(ds, "t243individ", "select garanti_start, garanti_slutt from t243individ where funksjon_objectid = " + SqlLiteral(s_objid));
                    if (errMessage != "OK")
                        throw new DatabaseException(errMessage);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // A missing start date becomes 100 years before now, so the period is
                        // effectively open at the start.
                        DateTime d_gs = DateTime.Now.AddYears(-100);
                        if(ds.Tables[0].Rows[0][0].ToString().Length > 0)
                            d_gs = Convert.ToDateTime(ds.Tables[0].Rows[0][0]);
                        // A missing end date also becomes 100 years before now, so any checkdate
                        // after that fails the end test and the result is false.
                        DateTime d_gsl = DateTime.Now.AddYears(-100);
                        if (ds.Tables[0].Rows[0][1].ToString().Length > 0)
                            d_gsl = Convert.ToDateTime(ds.Tables[0].Rows[0][1]);

                        if ((checkdate >= d_gs)&&(checkdate <= d_gsl))
                            retval = true;
                    }
                }
            }
            catch (DatabaseException dbex) { cUserMessage.ShowMessage(dbex.DatabaseMessage); }
            catch (Exception) { }
            return retval;
        }
        /// <summary>
        /// Returns "code - name" for a special tool. The status from GetText is not checked, so the
        /// code and separator are added whatever text the lookup left behind.
        /// </summary>
        public static string GetToolNameFull(DatabaseHandler conn, string s_sverk_k)
        {
            string s_retval = "";
            try
            {
                conn.GetText("select navn from t51spesial_verktoy where sverk_k = " + SqlLiteral(s_sverk_k), ref s_retval);
                s_retval = s_sverk_k + " - " + s_retval;
            }
            catch (DatabaseException dbex) { cUserMessage.ShowMessage(dbex.DatabaseMessage); }
            catch (Exception) { s_retval = String.Empty; }
            return s_retval;
        }
        /// <summary>
        /// Returns the store name without its code.
        /// </summary>
        public static string GetStoreName(DatabaseHandler conn, string s_store)
        {
            return GetStoreName(conn, s_store, false);
        }
        /// <summary>
        /// Maps a job to its equipment objid through t24jobb_historikk, then returns
        /// EquipmentNameFull for that objid. A missing job or any error gives an empty string.
        /// </summary>
        public static string GetEqNameFromJob(DatabaseHandler conn, string s_objectid)
        {
            string errMessage = "OK";
            string retname = "";
            try
            {
                string s_objid;
                DataTable dt = new DataTable();
                errMessage = conn.GetDataTable(dt, "select objid from t24jobb_historikk where objectid = " + SqlLiteral(s_objectid));
                if (errMessage != "OK")
                    throw new DatabaseException(errMessage);
                if ((dt.Rows != null) && (dt.Rows.Count > 0))
                {
                    s_objid = dt.Rows[0]["objid"].ToString();
                    retname = EquipmentNameFull(conn, s_objid);
                }
            }
            catch (DatabaseException dbex) { errMessage = dbex.DatabaseMessage; }
            catch (Exception e) { errMessage = e.Message; }
            return retname;
        }
        /// <summary>
        /// Returns the alternative job code of a job, or an empty string when the job is missing or
        /// the query fails.
        /// </summary>
        public static string GetAltJobCodeFromJob(DatabaseHandler conn, string s_objectid)
        {
            string errMessage = "OK";
            string retvalue = "";
            try
            {
                DataTable dt = new DataTable();
                errMessage = conn.GetDataTable(dt, "select altjobb_k from t24jobb_historikk where objectid = " + SqlLiteral(s_objectid));
                if (errMessage != "OK")
                    throw new DatabaseException(errMessage);
                if ((dt.Rows != null) && (dt.Rows.Count > 0))
                   retvalue = dt.Rows[0]["altjobb_k"].ToString();
            }
            catch (DatabaseException dbex) { errMessage = dbex.DatabaseMessage; }
            catch (Exception e) { errMessage = e.Message; }
            return retvalue;
        }
        /// <summary>
        /// Joins the job history to utstyr on objid to read the equipment's driftsmerk for a job.
        /// The result is empty when there is no match or an error occurs.
        /// </summary>
        public static string GetDriftsmerkFromJob(DatabaseHandler conn, string s_objectid)
        {
            string errMessage = "OK";
            string retvalue = "";
            try
            {
                DataTable dt = new DataTable();
                errMessage = conn.GetDataTable(dt, "select u.driftsmerk from utstyr u, t24jobb_historikk j where u.objid = j.objid and j.objectid = " + SqlLiteral(s_objectid));
                if (errMessage != "OK")
                    throw new DatabaseException(errMessage);
                if ((dt.Rows != null) && (dt.Rows.Count > 0))
                    retvalue = dt.Rows[0][0].ToString();
            }
            catch (DatabaseException dbex) { errMessage = dbex.DatabaseMessage; }
            catch (Exception e) { errMessage = e.Message; }
            return retvalue;
        }
        /// <summary>
        /// With b_showcode the database builds "code - name"; otherwise only the name is read.
        /// Database errors are shown to the user.
        /// </summary>
        public static string GetStoreName(DatabaseHandler conn, string s_store, bool b_showcode)
        {
            string s_retval = "";
            try
            {
                if(b_showcode)
                    conn.GetText("select reslager_k || ' - ' || navn from t90lager where reslager_k = " + SqlLiteral(s_store), ref s_retval);
                else
                    conn.GetText("select navn from t90lager where reslager_k = " + SqlLiteral(s_store), ref s_retval);
            }
            catch (DatabaseException dbex) { cUserMessage.ShowMessage(dbex.DatabaseMessage); }
            catch (Exception) { s_retval = String.Empty; }
            return s_retval;
        }
        /// <summary>
        /// An explicit price wins when it is non-empty and not "0". Otherwise type P looks up the
        /// hourly price of the personnel category, and type R looks up the article price. Any other
        /// type with price "0" returns 0 through the conversion; an empty or null price also
        /// returns 0. Parse failures return 0.
        /// </summary>
        public static double GetResourceUnitPrice(DatabaseHandler conn, string s_restype, string s_rescode, string s_price)
        {
            try
            {
                if ((s_price != null) && (s_price.Length > 0) && (s_price != "0"))
                    return Convert.ToDouble(s_price);
                else
                {
                    if (s_restype == "P")
                        return GetPricePerHour(conn, s_rescode);
                    else if (s_restype == "R")
                        return GetArticlePrice(conn, s_rescode);
                    else if ((s_price != null) && (s_price.Length > 0))
                        return Convert.ToDouble(s_price);
                    else
                        return 0;
                }
            }
            catch { return 0; }
        }
        /// <summary>
        /// Computes the next resource sequence number as the highest stored number plus one, with
        /// NVL turning an empty set into 0 so the first number is 1. For example, a stored maximum
        /// of 4 gives 5. Categories JS, M_A and PTASK use t186ant_js_ressurser.resnr; every other
        /// category uses t135ressurser.ressnr. If the query fails, isekv is set to 1 and the status
        /// text is still returned.
        /// </summary>
        public static string GetResourceIndex(DatabaseHandler conn, string s_obj, string s_cat, ref int isekv)
        {
            string errMessage = "OK";
            try
            {
                if ((s_cat == "JS") || (s_cat == "M_A") || (s_cat == "PTASK"))
                {
                    string sqlStmtJS = "select " + isyDBC.isyNvl("max(resnr)", "0") + " + 1 from t186ant_js_ressurser where objectid = " + SqlLiteral(s_obj);
                    errMessage = conn.GetInteger(sqlStmtJS, ref isekv);
                    if (errMessage != "OK")
                        isekv = 1;
                }
                else
                {
                    string sqlStmtJOBB = "select " + isyDBC.isyNvl("max(ressnr)", "0") + " + 1 from t135ressurser where objectid = " + SqlLiteral(s_obj);
                    errMessage = conn.GetInteger(sqlStmtJOBB, ref isekv);
                    if (errMessage != "OK")
                        isekv = 1;
                }
            }
            catch (DatabaseException dbex) { errMessage = dbex.DatabaseMessage; }
            return errMessage;
        }
        /// <summary>
        /// Works the same way for hours per firm and person: the next seq is the stored maximum
        /// plus one, or 1 when nothing is stored or the query fails.
        /// </summary>
        public static string GetPersonResIndex(DatabaseHandler conn, string s_firma, string s_person, ref int isekv)
        {
            string errMessage = "OK";
            try
            {
                string sqlStmtJOBB = "select " + isyDBC.isyNvl("max(seq)", "0") + " + 1 from t219person_timer where firma_k = " + SqlLiteral(s_firma) + " and person_k = " + SqlLiteral(s_person);
                errMessage = conn.GetInteger(sqlStmtJOBB, ref isekv);
                if (errMessage != "OK")
                    isekv = 1;
            }
            catch (DatabaseException dbex) { errMessage = dbex.DatabaseMessage; }
            return errMessage;
        }
        /// <summary>
        /// Describes the amount of a resource row, using the row's table name to pick the columns.
        /// Rows from t135ressurser read the _est columns; rows from t186ant_js_ressurser read the
        /// plain columns. Rows from any other table, and any type other than P or R, give an empty
        /// string, as does a null row.
        /// </summary>
        public static string GetResourceEstAmount(DatabaseHandler conn, DataRow drres)
        {
            string s_retval = string.Empty;
            if (drres != null)
            {
                string s_type = "";
                string s_est = "_est";
                if (drres.Table.TableName.ToLower().IndexOf("t135ressurser") > -1)
                {
                    s_type = drres["restype"].ToString();
                }
                else if (drres.Table.TableName.ToLower().IndexOf("t186ant_js_ressurser") > -1)
                {
                    s_type = drres["restype"].ToString();
                    s_est = "";
                }
                if (s_type == "P")
                {
                    // For example, a person row with antall_est 2 and timer_est 8 gives "2
                    // <TextPers>, <TextTotally> 8 <TextHours>", with each placeholder replaced by
                    // its message text.
                    s_retval = drres["antall" + s_est].ToString() + " " + cJTApplicationText.GetUserMessage("TextPers") + ", " + cJTApplicationText.GetUserMessage("TextTotally") + " " + drres["timer" + s_est].ToString() + " " + cJTApplicationText.GetUserMessage("TextHours");

                }
                else if (s_type == "R")
                {
                    // For articles the quantity is followed by the unit looked up from
                    // t45reserve_del by the row's kode.
                    s_retval = drres["antall" + s_est].ToString() + " " + GetArticleUnit(conn, drres["kode"].ToString());
                }
            }
            return s_retval; 
        }
        /// <summary>
        /// The short form includes the code in person-category names.
        /// </summary>
        public static string GetResourceName(DatabaseHandler conn, string s_restype, string s_rescode)
        {
            return GetResourceName(conn, s_restype, s_rescode, true);
        }
        /// <summary>
        /// Dispatches on the resource type. P reads the category description in the current
        /// language, with the code in front when b_showcode is set. R gives the article's "code -
        /// name", and S gives the tool's "code - name"; b_showcode has no effect on these two. Any
        /// other type returns the code itself.
        /// </summary>
        public static string GetResourceName(DatabaseHandler conn, string s_restype, string s_rescode, bool b_showcode)
        {
            string retval = string.Empty;
            if (s_restype == "P")
            {
                string errMessage = "OK";
                try
                {
                    DataSet ds = new DataSet();
                    errMessage = conn.GetDataSet(ds, "t41personell_kategori", "select * from t41personell_kategori where perskat_k = " + SqlLiteral(s_rescode));
                    if (errMessage != "OK")
                        throw new DatabaseException(errMessage);
                    if (ds.Tables["t41personell_kategori"].Rows.Count > 0)
                    {
                        if (b_showcode)
                            retval = s_rescode + " - " + ds.Tables["t41personell_kategori"].Rows[0]["beskrivelse_" + cStartData.LangSuffix ?? ""].ToString();
                        else
                            retval = ds.Tables["t41personell_kategori"].Rows[0]["beskrivelse_" + cStartData.LangSuffix ?? ""].ToString();
                    }
                }
                catch (DatabaseException dbex) { cUserMessage.ShowMessage(dbex.DatabaseMessage); }
                catch (Exception) { retval = String.Empty; }
            }
            else if (s_restype == "R")
                retval = GetArticleName(conn, s_rescode);
            else if (s_restype == "S")
                retval = GetToolNameFull(conn, s_rescode);
            else
                retval = s_rescode;
            return retval;
        }
        /// <summary>
        /// Translates a resource type code into its display text. Any code containing KOSTNAD maps
        /// to the cost text, and unknown codes are returned as given. A null code matches no
        /// equality test and reaches IndexOf, which throws, so callers must pass a non-null value.
        /// </summary>
        public static string GetResourceType(DatabaseHandler conn, string s_restype)
        {
            string retval = s_restype;
            if (s_restype == "P")
                retval = cJTApplicationText.GetUserMessage("MResTypeP");
            else if (s_restype == "R")
                retval = cJTApplicationText.GetUserMessage("MResTypeR");
            else if (s_restype == "S")
                retval = cJTApplicationText.GetUserMessage("MResTypeS");
            else if (s_restype == "D")
                retval = cJTApplicationText.GetUserMessage("MResTypeD");
            else if (s_restype == "ANMODN")
                retval = cJTApplicationText.GetUserMessage("MResTypeANMODN");
            else if (s_restype == "BESTORDER")
                retval = cJTApplicationText.GetUserMessage("MResTypeBESTORDER");
            else if (s_restype == "FAKTURA")
                retval = cJTApplicationText.GetUserMessage("MResTypeFAKTURA");
            else if (s_restype == "ENTREPRISE")
                retval = cJTApplicationText.GetUserMessage("TILTAK");
            else if (s_restype.IndexOf("KOSTNAD") > -1)
                retval = cJTApplicationText.GetUserMessage("MResTypeKOST");
            return retval;
        }
    }
}
