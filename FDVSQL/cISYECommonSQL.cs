/*
 * Helper queries for code and unit lookups. GetISYEComboBoxValues runs on a connection shared
 * through cISYEObject.isyeconn, built on first use from the ISYE settings held in
 * cGenerateCommands. The other two methods run on the connection they are given. The unit methods
 * never throw: on any failure they return "". Values from callers reach SQL only through SqlText
 * or SqlNumber.
 */
using System;
using System.Data;
using System.Globalization;
//
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{
    /// <summary>
    /// New database utilities
    /// </summary>
    public class cISYECommonSQL
    {
        /// <summary>
        /// ISYE common combobox fill
        /// </summary>
        public static string GetISYEComboBoxValues(ref DataTable dt, string s_sql)
        {
            string s_db = "OK";
            // The shared connection is created once and reused by later calls, including calls
            // made by other classes through cISYEObject.
            if (cISYEObject.isyeconn == null)
            {
                cISYEObject.isyeconn = new DatabaseHandler(cGenerateCommands.s_isyeuser, cGenerateCommands.s_isyedb, cGenerateCommands.s_isyepwd, FDVLib.cStartData.DBProviderType, FDVLib.cStartData.DBProvider);
            }
            // dt is filled only when the connection reports status "OK". Otherwise dt is left as
            // passed in and the method still returns "OK".
            if (cISYEObject.isyeconn != null && cISYEObject.isyeconn.DatabaseStatus() == "OK")
            {
                s_db = cISYEObject.isyeconn.GetDataTable(dt, s_sql);
            }
            return s_db;
        }
        /// <summary>
        /// Builds a text of the form "amount unit", taken from the object's e_objinf row and its
        /// unit type. Returns "" when a row is missing, the unit type is unknown, or any error
        /// occurs.
        /// </summary>
        public static string GetParkDetAmount(DatabaseHandler conn, string s_id)
        {
            string s_returntext = "";
            string s_db = "OK";
            try
            {
                DataSet ds = new DataSet();
                string sqlstring = "select obj_area, obj_length, objcount, fsunit_type from e_objinf where objinf_id = " + SqlNumber(s_id);
                s_db = conn.GetDataSet(ds, "e_objinf", sqlstring);
                if (s_db != "OK")
                {
                    throw new DatabaseException(s_db);
                }
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    // The unit type table is added to the same DataSet, so Tables[0] stays
                    // e_objinf. The description column depends on the language suffix.
                    s_db = conn.GetDataSet(ds, "e_fsunittype", "select beskrivelse_" + FDVLib.cStartData.LangSuffix + ", mengde_type from e_fsunittype where kode = '" + SqlText(dr["fsunit_type"].ToString()) + "'");
                    if (s_db != "OK")
                    {
                        throw new DatabaseException(s_db);
                    }
                    if (ds.Tables["e_fsunittype"] != null && ds.Tables["e_fsunittype"].Rows.Count > 0)
                    {
                        string s_desc = ds.Tables["e_fsunittype"].Rows[0][0].ToString();
                        string s_mengde_type = ds.Tables["e_fsunittype"].Rows[0][1].ToString();
                        // mengde_type selects the amount: L is length, A is area and P is count.
                        // Example: mengde_type "A", obj_area 12.5 and description "m2" give "12.5
                        // m2". Any other type returns "".
                        if (s_mengde_type == "L")
                        {
                            s_returntext = dr["obj_length"].ToString() + " " + s_desc;
                        }
                        else if (s_mengde_type == "A")
                        {
                            s_returntext = dr["obj_area"].ToString() + " " + s_desc;
                        }
                        else if (s_mengde_type == "P")
                        {
                            s_returntext = dr["objcount"].ToString() + " " + s_desc;
                        }
                    }
                }
            }
            catch (DatabaseException)
            {
            }
            catch (Exception)
            {
            }
            return s_returntext;
        }
        public static string GetParkDetUnit(DatabaseHandler conn, string s_id)
        {
            string s_returntext = "";
            string s_db = "OK";
            try
            {
                // Returns only the unit description for the given code, in the current language,
                // or "" on error.
                s_db = conn.GetText("select beskrivelse_" + FDVLib.cStartData.LangSuffix + " from e_fsunittype where kode = '" + SqlText(s_id) + "'", ref s_returntext);
                if (s_db != "OK")
                {
                    throw new DatabaseException(s_db);
                }
            }
            catch (DatabaseException)
            {
            }
            catch (Exception)
            {
            }
            return s_returntext;
        }
        /// <summary>
        /// Doubles single quotes so a value can be used inside an SQL string literal.
        /// </summary>
        private static string SqlText(string s_value)
        {
            return s_value == null ? null : s_value.Replace("'", "''");
        }
        /// <summary>
        /// Returns a value as a numeric SQL literal, or throws if it is not a number.
        /// </summary>
        private static string SqlNumber(string s_value)
        {
            decimal d_value;
            // The same check as in cCadObject: an optional sign and a decimal point, invariant
            // culture. A non-numeric id throws here, and the empty catch in the calling method
            // turns that into a "" result.
            if (s_value == null || !decimal.TryParse(s_value.Trim(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d_value))
            {
                throw new ArgumentException("Not a numeric value: " + s_value);
            }
            return d_value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
