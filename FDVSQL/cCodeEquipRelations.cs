/*
 * Stores and reads relations between codes and equipment in t171koder_utstyr, where rk1 to rk5
 * hold level values or patterns and rel_kode holds an optional related code. NewRelCodes picks
 * level values from the equipment row according to cStartData.CodePlanName and inserts one
 * relation row. The RelCodeWhere overloads rebuild values from an equipment id and return a where
 * clause that puts each equipment value on the left of LIKE and the stored rk column on the right,
 * so a stored % matches anything. GetCodesForEquipment uses those clauses to load defect mode or
 * cause codes for an object, an ancestor or its descendants, and CodesRelWhere wraps the private
 * RelCodeWhere in a kode in (...) filter. Every method is static; the ones that query catch their
 * errors, show them with cUserMessage and return their default, often the clause 1 = 2 that
 * matches nothing.
 */
using CommonLibraries.DatabaseManager;
using System;
using System.Data;
using System.Globalization;

namespace FDVSQL
{
    public class cCodeEquipRelations
    {
        #region Code - Equipment relations
        /// <summary>
        /// Make one new record
        /// </summary>
        /// <param name="s_reltype">Tyedpe of releation</param>
        /// <param name="s_newcode">The code</param>
        /// <param name="s_newrelcode">The code the code has a relation to</param>
        /// <param name="s_utsobj">Equipment not found if blank</param>
        public static void NewRelCodes(DatabaseHandler conn, string s_reltype, string s_newcode,
            string s_newrelcode, string s_utsobj)
        {
            string result = "OK";
            string s_SQL = "1 = 2";
            try
            {
                // A null or empty equipment id inserts nothing and shows no message.
                if (s_utsobj != null && s_utsobj.Length > 0)
                {
                    string s_equiptype = "";
                    System.Data.DataSet ds = new System.Data.DataSet();
                    // Treats the id as a function location first. The left join adds the type of
                    // any individual linked to it through funksjon_objectid, and only the first
                    // returned row is used.
                    result = result = conn.GetDataSet(ds, "utstyr", "select u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, u.utstyr_k uts_type, i.utstyr_k komp_type from utstyr u left join t243individ i on u.objid = i.funksjon_objectid where u.objid = " + SqlNumber(s_utsobj));
                    if (result != "OK")
                        throw new DatabaseException(result);
                    // With no utstyr row, the id is tried as an individual in t243individ. Clear
                    // empties the rows so that the second lookup refills the same utstyr table.
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        // Individer
                        ds.Clear();
                        result = conn.GetDataSet(ds, "utstyr", "select utstyr_k from t243individ where objectid = " + SqlNumber(s_utsobj));
                        if (result != "OK")
                            throw new DatabaseException(result);
                        if (ds.Tables[0].Rows.Count > 0)
                            s_equiptype = ds.Tables[0].Rows[0][0].ToString();
                    }
                    else
                    {
                        // Funksjonell lokalisering
                        s_equiptype = ds.Tables[0].Rows[0]["komp_type"].ToString();
                        // The individual's type wins; the function's own utstyr_k is the fallback
                        // when no individual is linked or its type is empty.
                        if (s_equiptype.Length == 0)
                            s_equiptype = ds.Tables[0].Rows[0]["uts_type"].ToString();
                    }
                    // An id found by neither lookup leaves the table empty, so no relation row is
                    // written.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow drsource = ds.Tables[0].Rows[0];

                        // The % defaults stay for any plan other than EBL, EBA and TFM. There only
                        // rk1 carries the equipment type, and rk2 to rk5 match any value under
                        // LIKE.
                        int nstartlevel = 1;
                        string sk1 = "%";
                        string sk2 = "%";
                        string sk3 = "%";
                        string sk4 = "%";
                        string sk5 = "%";
                        // For EBL with 8 levels the start is 3, so rk1 to rk4 take k4, k6, k7 and
                        // k8, skipping k5. This layout must match the one RelCodeWhere reads.
                        if (FDVLib.cStartData.CodePlanName == "EBL")
                        {
                            nstartlevel = FDVLib.cStartData.NoOfEquipLevels - 5;
                            sk1 = drsource["k" + (nstartlevel + 1).ToString()].ToString();
                            sk2 = drsource["k" + (nstartlevel + 3).ToString()].ToString();
                            sk3 = drsource["k" + (nstartlevel + 4).ToString()].ToString();
                            sk4 = drsource["k" + (nstartlevel + 5).ToString()].ToString();
                            // For the three named plans, rk5 is stored as the literal dot.
                            sk5 = ".";
                        }
                        else if (FDVLib.cStartData.CodePlanName == "EBA")
                        {
                            nstartlevel = 1;

                            sk1 = drsource["k1"].ToString();
                            sk2 = drsource["k2"].ToString();
                            sk3 = drsource["k2"].ToString();
                            sk4 = drsource["k3"].ToString();
                            sk5 = ".";
                        }
                        else if (FDVLib.cStartData.CodePlanName == "TFM")
                        {
                            nstartlevel = 3;

                            sk1 = drsource["k3"].ToString();
                            sk2 = drsource["k4"].ToString();
                            sk3 = drsource["k5"].ToString();
                            sk4 = drsource["k6"].ToString();
                            sk5 = ".";
                        }
                        else
                        {
                            sk1 = s_equiptype;
                        }

                        // Empty levels are stored as a dot, and RelCodeWhere turns empty levels
                        // into a dot too. An empty level on the equipment therefore matches a
                        // relation stored from equipment with that level empty, since a dot has no
                        // special meaning in LIKE.
                        if (sk1.Length == 0)
                            sk1 = ".";
                        if (sk2.Length == 0)
                            sk2 = ".";
                        if (sk3.Length == 0)
                            sk3 = ".";
                        if (sk4.Length == 0)
                            sk4 = ".";
                        if (sk5.Length == 0)
                            sk5 = ".";


                        // Every value is quote-doubled inside its literal, and the kodetype column
                        // takes s_reltype.
                        s_SQL = " insert into t171koder_utstyr (kodetype, kode, rel_kode, rk1, rk2, rk3, rk4, rk5) values ('" +
                            SqlText(s_reltype) + "', '" + SqlText(s_newcode) + "', '" + SqlText(s_newrelcode) + "', '" + SqlText(sk1) + "', '" +
                            SqlText(sk2) + "', '" + SqlText(sk3) + "', '" + SqlText(sk4) + "', '" + SqlText(sk5) + "')";
                        conn.NewNonQueryCommand(s_SQL);
                        int nAffected = 0;
                        // Only a non-OK result counts as a failure.
                        result = conn.ExecuteNonQuerySQL(ref nAffected);
                        if (result != "OK")
                            throw new DatabaseException(result);
                    }
                }
            }
            catch (DatabaseException error)
            {
                // Failures are shown to the user and the method returns normally; nothing is
                // inserted after a failed step.
                FDVUserMessage.cUserMessage.ShowMessage(error.DatabaseMessage);
            }
            catch (System.Exception error)
            {
                FDVUserMessage.cUserMessage.ShowMessage(error.Message);
            }
        }

        /// <summary>
        /// Doubles single quotes so the value fits inside a '...' literal; null stays null and
        /// concatenates as an empty literal.
        /// </summary>
        private static string SqlText(string s_value)
        {
            if (s_value == null)
                return null;
            return s_value.Replace("'", "''");
        }

        private static string SqlNumber(string s_value)
        {
            // Accepts only a sign, digits and a decimal point in the invariant culture, and
            // returns the text as given. Anything else, including null or empty, throws
            // FormatException, which the callers here catch and show.
            decimal d_value;
            if (!decimal.TryParse(s_value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d_value))
                throw new FormatException("Invalid object id: " + s_value);
            return s_value;
        }

        /// <summary>
        /// Relation between code defined in table and codes valid for a defect (object)
        /// RelCodeWhere will build the where clause for codes with no equipment on defect
        /// </summary>
        /// <param name="conn">Connection</param>
        /// <param name="s_table">Table wit codes to be checked</param>
        /// <param name="ds_values">DataSet with the values for defect defect code</param>
        /// <returns>where extension</returns>
        public static string RelCodeWhere(DatabaseHandler conn, string s_table, DataSet ds_values)
        {
            // Returned unchanged for tables other than t116feilmode and t117feilaarsak, for a null
            // or empty DataSet and on any error; 1 = 2 matches no row.
            string sqlWhere = "1 = 2";
            try
            {
                if (ds_values != null && ds_values.Tables.Count > 0)
                {
                    // The equipment id comes from objid only when the first table is t119feil.
                    // Otherwise it stays null, and the inner overload returns the clause for codes
                    // with no equipment.
                    string s_defect = null;
                    string s_feilmode = null;
                    if (ds_values.Tables[0].TableName.ToLower() == "t119feil")
                        s_defect = ds_values.Tables[0].Rows[0]["objid"].ToString();

                    // Checke if there is a relation
                    if (s_table.ToLower() == "t116feilmode")
                    {
                        sqlWhere = RelCodeWhere(conn, s_defect, null, FDVLib.cStartData.DefectModeRelation);
                    }
                    else if (s_table.ToLower() == "t117feilaarsak")
                    {
                        // For defect causes, the row's feilmodus is passed as the related code, so
                        // setups that also test rel_kode filter by the chosen defect mode.
                        s_feilmode = ds_values.Tables[0].Rows[0]["feilmodus"].ToString();
                        sqlWhere = RelCodeWhere(conn, s_defect, s_feilmode, FDVLib.cStartData.DefectCauseRelation);
                    }

                }
            }
            catch (DatabaseException error)
            {
                FDVUserMessage.cUserMessage.ShowMessage(error.DatabaseMessage);
            }
            catch (System.Exception error)
            {
                FDVUserMessage.cUserMessage.ShowMessage(error.Message);
            }


            return sqlWhere;
        }
        public static string RelCodeWhere(DatabaseHandler conn, string s_utsobj)
        {
            // Same lookup, driven by cStartData.CondRelation and with no related code.
            return RelCodeWhere(conn, s_utsobj, null, FDVLib.cStartData.CondRelation);
        }

        public static string RelCodeWhere(DatabaseHandler conn, string s_utsobj, string s_relcode,string s_relsetup)
        {
            string result = "OK";
            // Stays 1 = 2 when no equipment row is found, when the setup value matches none of the
            // branches below, or on an error.
            string s_where = " 1 = 2 ";
            
            try
            {
                // Null, empty or 0 ids skip the lookup and get the no-equipment clause in the else
                // branch.
                if (s_utsobj != null && s_utsobj.Length > 0 && s_utsobj != "0")
                {
                    string s_objtype = "";
                    System.Data.DataSet ds = new System.Data.DataSet();
                    // Same two-step lookup as NewRelCodes: the function location with its linked
                    // individual first, then the id as an individual.
                    result = conn.GetDataSet(ds, "utstyr", "select u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, u.utstyr_k uts_type, i.utstyr_k komp_type from utstyr u left join t243individ i on u.objid = i.funksjon_objectid where u.objid = " + SqlNumber(s_utsobj));
                    if (result != "OK")
                        throw new DatabaseException(result);
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        // Individer
                        ds.Clear();
                        result = conn.GetDataSet(ds, "utstyr", "select utstyr_k from t243individ where objectid = " + SqlNumber(s_utsobj));
                        if (result != "OK")
                            throw new DatabaseException(result);
                        if (ds.Tables[0].Rows.Count > 0)
                            s_objtype = ds.Tables[0].Rows[0][0].ToString();
                    }
                    else
                    {
                        // Funksjonell lokalisering
                        s_objtype = ds.Tables[0].Rows[0]["komp_type"].ToString();
                        if (s_objtype.Length == 0)
                            s_objtype = ds.Tables[0].Rows[0]["uts_type"].ToString();
                    }
                
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow drsource = ds.Tables[0].Rows[0];
                        // Start level per plan: EBL derives it from NoOfEquipLevels, TFM uses 3,
                        // and EBA and any other plan use 1. Example: 7 levels under EBL give a
                        // start of 2, so the values read are k3, k5, k6 and k7.
                        int nstartlevel = 1;
                        if (FDVLib.cStartData.CodePlanName == "EBL")
                        {
                            nstartlevel = FDVLib.cStartData.NoOfEquipLevels - 5;
                        }
                        else if (FDVLib.cStartData.CodePlanName == "EBA")
                        {
                            nstartlevel = 1;
                        }
                        else if (FDVLib.cStartData.CodePlanName == "TFM")
                        {
                            nstartlevel = 3;
                        }
                        else
                        {
                            nstartlevel = 1;
                        }

                        // These read k(start+1), k(start+3), k(start+4) and k(start+5), the
                        // levels that NewRelCodes stores for EBL. For EBL with 10 levels, k11 does not exist and
                        // throws.
                        string s_k1n = drsource["k" + (nstartlevel + 1).ToString()].ToString();
                        string s_k3n = drsource["k" + (nstartlevel + 3).ToString()].ToString();
                        string s_k4n = drsource["k" + (nstartlevel + 4).ToString()].ToString();
                        string s_k5n = drsource["k" + (nstartlevel + 5).ToString()].ToString();

                        // Empty values become a dot, the same substitution NewRelCodes applies
                        // before storing.
                        s_k1n = s_k1n.Length == 0 ? "." : s_k1n;
                        s_k3n = s_k3n.Length == 0 ? "." : s_k3n;
                        s_k4n = s_k4n.Length == 0 ? "." : s_k4n;
                        s_k5n = s_k5n.Length == 0 ? "." : s_k5n;

                        // Single relation

                        if (s_relsetup == null || s_relsetup.Length == 0)
                        {
                            // An empty setup means no filter: 1 = 1 matches every relation row.
                            s_where = " 1 = 1 ";
                        }
                        else if (s_relsetup == "EBL")
                        {
                            // Exact EBL: each of the four level values must match the stored
                            // pattern in rk1 to rk4. A stored % accepts any value, while a stored
                            // dot accepts only an empty level.
                            s_where = " ('" + SqlText(s_k1n) + "' like p.rk1 " +
                                 " and '" + SqlText(s_k3n) + "' like p.rk2 " +
                                 " and '" + SqlText(s_k4n) + "' like p.rk3 " +
                                 " and '" + SqlText(s_k5n) + "' like p.rk4) ";
                        }
                        else if (s_relsetup.IndexOf("EBL") > -1 && s_relsetup.Length > 3)
                        {
                            // A longer setup containing EBL adds the related code, matched against
                            // rel_kode, to the same four level tests.
                            s_where = " ('" + SqlText(s_k1n) + "' like p.rk1 " +
                                 " and '" + SqlText(s_k3n) + "' like p.rk2 " +
                                 " and '" + SqlText(s_k4n) + "' like p.rk3 " +
                                 " and '" + SqlText(s_k5n) + "' like p.rk4" +
                                 " and '" + SqlText(s_relcode) + "' like p.rel_kode) ";
                        }
                        else if (s_relsetup  == "T")
                        {
                            // T compares the equipment type with rk1 alone. An empty type is
                            // replaced by XXXXXXX, so only an rk1 pattern that matches that text,
                            // such as %, selects the row.
                            if (s_objtype.Length == 0)
                                s_objtype = "XXXXXXX";
                            s_where = " ('" + SqlText(s_objtype) + "' like p.rk1) ";
                        }
                        else if (s_relsetup.Substring(0,1) == "T" && s_relsetup.Length > 1)
                        {
                            if (s_objtype.Length == 0)
                                s_objtype = "XXXXXXX";
                            s_where = " ('" + SqlText(s_objtype) + "' like p.rk1 and '" + SqlText(s_relcode) + "' like p.rel_kode) ";
                        }
                    }
                }
                else
                {
                    // Where clause for codes with no equipment
                    s_where = " ((p.rk1 is null or p.rk1 = '%') and (p.rk2 is null or p.rk2 = '%') " +
                        "and (p.rk3 is null or p.rk3 = '%') and (p.rk4 is null or p.rk4 = '%')) ";
                }
            }
            catch (DatabaseException error)
            {
                FDVUserMessage.cUserMessage.ShowMessage(error.DatabaseMessage);
            }
            catch (System.Exception error)
            {
                FDVUserMessage.cUserMessage.ShowMessage(error.Message);
            }

            return s_where;
        }

        public static string GetCodesForEquipment(DatabaseHandler conn, ref System.Data.DataSet ds, 
            string s_objid, DataSet ds_values, string s_table, int i_rellevel)
        {
            // Fills ds in place. An i_rellevel of 0 loads the codes for s_objid itself, and a
            // negative value first moves, once per step, to the id returned by
            // WELDEBEX.cEquipment.GetParent. A positive value loads codes for the children and,
            // above 1, for deeper descendants.
            string result = "OK";

            try
            {
                // From values
                if (s_objid == null || s_objid.Length == 0)
                {
                    // With no id given, the objid of a t119feil values row is used; without one,
                    // nothing is loaded and OK is returned.
                    if (ds_values != null && ds_values.Tables.Count > 0 && ds_values.Tables[0].TableName.ToLower() == "t119feil")
                        s_objid = ds_values.Tables[0].Rows[0]["objid"].ToString();
                }

                // Find codes for defect cause/mode
                if (s_objid != null && s_objid.Length > 0)
                {
                    // Defect mode/cause
                    if (i_rellevel == 0)
                    {
                        string sSQL = "";
                        if (s_table.ToLower() == "t116feilmode")
                        {
                            if (RelCodeWhere(conn, s_objid, null, FDVLib.cStartData.DefectModeRelation).Length > 0)
                            {
                                // Selects approved codes (godkjent J or F) whose kode has an FM
                                // relation row matching the equipment clause, with the description
                                // taken from the column for the current language.
                                sSQL = "select kode, kode || ' - ' || beskrivelse_" + FDVLib.cStartData.LangSuffix + " beskrivelse from t116feilmode where kode in (" +
                                "select p.kode from t171koder_utstyr p where p.kodetype = 'FM' and " + RelCodeWhere(conn, s_objid, null, FDVLib.cStartData.DefectModeRelation) +
                                ") and godkjent in ('J','F')";
                            }
                            else
                            {
                                sSQL = "select kode, kode || ' - ' || beskrivelse_" + FDVLib.cStartData.LangSuffix + " beskrivelse from t116feilmode where godkjent in ('J','F')";
                            }
                                // Recursive calls pass the same ds and table name, so whether
                                // results from several objects add up depends on how GetDataSet
                                // treats rows already present.
                                result = conn.GetDataSet(ds, "t116feilmode", sSQL);
                            if (result != "OK")
                                throw new DatabaseException(result);
                        }
                        else if (s_table.ToLower() == "t117feilaarsak")
                        {
                            // The defect mode chosen in the values row becomes the related code
                            // for the cause clause; it is null when no values are given.
                            string s_feilmode = (ds_values != null && ds_values.Tables.Count > 0) ? ds_values.Tables[0].Rows[0]["feilmodus"].ToString() : null;
                            if (RelCodeWhere(conn, s_objid, s_feilmode, FDVLib.cStartData.DefectCauseRelation).Length > 0)
                            {
                                sSQL = "select kode, kode || ' - ' || beskrivelse_" + FDVLib.cStartData.LangSuffix + " beskrivelse from t117feilaarsak where kode in (" +
                                "select p.kode from t171koder_utstyr p where p.kodetype = 'FA' and " + RelCodeWhere(conn, s_objid, s_feilmode, FDVLib.cStartData.DefectCauseRelation) +
                                ") and godkjent in ('J','F')";
                            }
                            else
                            {
                                sSQL = "select kode, kode || ' - ' || beskrivelse_" + FDVLib.cStartData.LangSuffix + " beskrivelse from t117feilaarsak where godkjent in ('J','F')";
                            }
                            result = conn.GetDataSet(ds, "t117feilaarsak", sSQL);
                            if (result != "OK")
                                throw new DatabaseException(result);
                        }
                    }
                    // Level down
                    else if (i_rellevel < 0)
                    {
                        // Each step moves one level toward the parent and raises i_rellevel by 1;
                        // at 0, only that ancestor's codes are loaded. Example: -2 loads the
                        // grandparent's codes.
                        result = GetCodesForEquipment(conn, ref ds, WELDEBEX.cEquipment.GetParent(conn, s_objid), ds_values,
                            s_table, i_rellevel + 1);
                        if (result != "OK")
                            throw new DatabaseException(result);
                    }
                    // Level up
                    else if (i_rellevel > 0)
                    {
                        System.Data.DataSet dschild = new System.Data.DataSet();
                        // Direct children are the rows whose parent_objid equals the id.
                        result = conn.GetDataSet(dschild, "utstyr", "select objid from utstyr where parent_objid = " + SqlNumber(s_objid));
                        if (result != "OK")
                            throw new DatabaseException(result);
                        if (dschild.Tables[0] != null)
                        {
                            foreach (System.Data.DataRow drchild in dschild.Tables[0].Rows)
                            {
                                result = GetCodesForEquipment(conn, ref ds, FDVLib.cFunctions.ObjectIdToString(drchild["objid"]), ds_values,
                            s_table, 0);
                                if (result != "OK")
                                    throw new DatabaseException(result);

                                // Example: i_rellevel 2 loads each child's codes, then calls the
                                // child with 1, which loads each grandchild's codes. The starting
                                // object's own codes are not loaded.
                                if (i_rellevel > 1)
                                {
                                    result = GetCodesForEquipment(conn, ref ds, FDVLib.cFunctions.ObjectIdToString(drchild["objid"]),
                                        ds_values, s_table, i_rellevel -1 );
                                    if (result != "OK")
                                        throw new DatabaseException(result);
                                }
                            }
                        }

                    }
                }
            }
            catch (DatabaseException error)
            {
                // After a database failure, result still holds the failing text and is returned.
                // Other exceptions leave result at its last value, which may be OK.
                FDVUserMessage.cUserMessage.ShowMessage(error.DatabaseMessage);
            }
            catch (System.Exception error)
            {
                FDVUserMessage.cUserMessage.ShowMessage(error.Message);
            }

            return result;
        }

        /// <summary>
        /// Equimenent related codes as a where clause
        /// </summary>
        /// <param name="s_reltype">Type of code</param>
        /// <param name="s_kodetype">Codetype of related code</param>
        /// <param name="s_obj">Objiect</param>
        /// <param name="s_relkode">Code the code has a relation to</param>
        /// <returns>where clause as string</returns>
        private static string RelCodeWhere(string s_reltype, string s_kodetype, string s_obj, string s_relkode)
        {
            // Returns either a select of related kode values or 1 = 1. Setups containing EBL join
            // the utstyr row of s_obj and compare its levels with rk1 to rk4. For n levels from 6
            // to 9, the columns are k(n-4), k(n-2), k(n-1) and k(n), the same layout NewRelCodes
            // stores for EBL; 10 levels reuse the 8-level columns, and any other count adds no
            // level test.
            string s_SQL = "";
            if (s_reltype.Contains("EBL"))
            {
                s_SQL = "select kode from t171koder_utstyr ku, utstyr u where u.objid = " + SqlNumber(s_obj) + " and kodetype = '" + s_kodetype + "'";
                if (FDVLib.cStartData.NoOfEquipLevels == 6 )
                {
                    s_SQL += " and u.k2 like ku.rk1 and u.k4 like ku.rk2 and u.k5 like ku.rk3 and u.k6 like ku.rk4";
                }
                else if (FDVLib.cStartData.NoOfEquipLevels == 7 )
                {
                    s_SQL += " and u.k3 like ku.rk1 and u.k5 like ku.rk2 and u.k6 like ku.rk3 and u.k7 like ku.rk4";
                }
                else if (FDVLib.cStartData.NoOfEquipLevels == 8 )
                {
                    s_SQL += " and u.k4 like ku.rk1 and u.k6 like ku.rk2 and u.k7 like ku.rk3 and u.k8 like ku.rk4";
                }
                else if (FDVLib.cStartData.NoOfEquipLevels == 9 )
                {
                    s_SQL += " and u.k5 like ku.rk1 and u.k7 like ku.rk2 and u.k8 like ku.rk3 and u.k9 like ku.rk4";
                }
                else if (FDVLib.cStartData.NoOfEquipLevels == 10 )
                {
                    // tfm nivå
                    s_SQL += " and u.k4 like ku.rk1 and u.k6 like ku.rk2 and u.k7 like ku.rk3 and u.k8 like ku.rk4";
                }

            }
            else if (s_relkode != null && s_relkode.Length > 0)
            {
                // Without EBL but with a related code, every code of the kodetype qualifies before
                // the rel_kode test added next. With neither, 1 = 1 is returned and no rel_kode
                // test is added, since the code is empty.
                s_SQL = "select kode from t171koder_utstyr ku where kodetype = '" + s_kodetype + "'";
            }
            else
                s_SQL = "1 = 1";

            // Rel code
            if (s_relkode != null && s_relkode.Length > 0)
                s_SQL += " and '" + SqlText(s_relkode) + "' like ku.rel_kode";
            return s_SQL;
        }

        public static string CodesRelWhere(string s_fieldname, DataRow dr)
        {
            string s_SQL = "";
            // Defaults to 0 when the row has no objid column or an empty value, so SqlNumber still
            // accepts it.
            string s_objid = "0";
            if (dr != null)
            {
                if (dr.Table.Columns.Contains("objid"))
                    s_objid = dr["objid"].ToString();
                if (s_objid.Length == 0)
                    s_objid = "0";
                string s_code = "";


                // Each field name picks its JT parameter and kodetype: funksjon takes FU, funkfeil
                // FF, feilmode or feilmodus FM, and feilaarsak FA. Function defects use the row's
                // funksjon as the related code when their setup mentions FU, and defect causes use
                // the row's feilmode or feilmodus when it mentions FM.
                if (s_fieldname.ToLower() == "funksjon")
                {
                    s_SQL = RelCodeWhere(FDVLib.cStartData.GetJTParameter("FunctionRelation"),
                           "FU", s_objid, s_code);
                }
                else if (s_fieldname.ToLower() == "funkfeil")
                {
                    string s_setup = FDVLib.cStartData.GetJTParameter("FuncDefRelation");
                    if (s_setup.Contains("FU"))
                        s_code = dr["funksjon"].ToString();
                    s_SQL = RelCodeWhere(s_setup, "FF", s_objid, s_code);
                }
                else if (s_fieldname.ToLower() == "feilmode" ||
                    s_fieldname.ToLower() == "feilmodus")
                {
                    s_SQL = RelCodeWhere(FDVLib.cStartData.GetJTParameter("DefectModeRelation"),
                           "FM", s_objid, s_code);
                }
                else if (s_fieldname.ToLower() == "feilaarsak")
                {
                    string s_setup = FDVLib.cStartData.GetJTParameter("DefectCauseRelation");
                    if (s_setup.Contains("FM"))
                    {
                        if (dr.Table.Columns.Contains("feilmode"))
                            s_code = dr["feilmode"].ToString();
                        else if (dr.Table.Columns.Contains("feilmodus"))
                            s_code = dr["feilmodus"].ToString();

                    }
                    s_SQL = RelCodeWhere(s_setup, "FA", s_objid, s_code);
                }


                // 1 = 1 is returned bare; anything else is a select and is wrapped as kode in
                // (...). Example: an EBL setup for feilmode on objid 42 with 8 levels yields kode
                // in (select kode from t171koder_utstyr ku, utstyr u where u.objid = 42 and
                // kodetype = 'FM' and u.k4 like ku.rk1 ...).
                if (s_SQL != "1 = 1")
                    s_SQL = " kode in (" + s_SQL + ")";
            }
            else
            {
                // Without a row there is nothing to relate to, so every code passes.
                s_SQL = "1 = 1";
            }

            return s_SQL;

        }
        #endregion
    }
}
