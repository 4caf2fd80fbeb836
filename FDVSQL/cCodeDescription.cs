/*
 * Builds display names for equipment and object rows and checks user-entered codes against
 * database lookups. MakeObjectName joins a row's k-columns up to its nivaa level with dots and can
 * append navn; GetValidateText uses it to turn a successful validation row into a description. The
 * public five-argument ValidateCode either fetches a stored query from jt_codevalidation (for FK
 * and PROPTYPE) or takes the given SQL. It fills the placeholders through SqlText and
 * GetObjectSQL, runs the query through the private ValidateCode, and maps the outcome to a message
 * plus a description. Every query goes through the one DatabaseHandler given to the constructor,
 * and failures become returned text, null or a user message rather than exceptions.
 */
using System;
using System.Globalization;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{    
    public class cCodeDescription
    {
        /// <summary>
        /// Connection given to the constructor; every query in this class, and the cObject built in
        /// GetObjectRow, runs on it.
        /// </summary>
        DatabaseHandler activeconn;
        public cCodeDescription(DatabaseHandler conn)
        {
            activeconn = conn;
        }
        #region Finne benevnelse

        /// <summary>
        /// Object name - must define
        /// </summary>
        /// <param name="drow"></param>
        /// <returns>codes and name</returns>
        public string MakeObjectName(System.Data.DataRow drow, string sshowcode)
        {
            // Stays empty when a K code has a blank nivaa or a level above 10. Example: nivaa 3
            // with k1 A, k2 B and k3 C gives A.B.C, and sshowcode KN with navn Pump gives A.B.C -
            // Pump. A level of 0 or below still gives k1 alone.
            string sobjectname = "";

            // An empty sshowcode makes Substring throw, and a non-numeric nivaa makes
            // Convert.ToInt32 throw; both end in the catch below and return null.
            try
            {
                // Check the value of sshowcode
                if (sshowcode.Substring(0, 1) == "K")
                {
                    if (drow["nivaa"].ToString().Length > 0)
                    {
                        int level = Convert.ToInt32(drow["nivaa"].ToString());
                        if (level <= 1)
                        {
                            sobjectname = drow["k1"].ToString();
                       }
                        else if (level == 2)
                        {
                            sobjectname = drow["k1"].ToString() + "." + drow["k2"].ToString();
                        }
                        else if (level == 3)
                        {
                            sobjectname = drow["k1"].ToString() + "." + drow["k2"].ToString() + "." +
                                drow["k3"].ToString();
                        }
                        else if (level == 4)
                        {
                            sobjectname = drow["k1"].ToString() + "." + drow["k2"].ToString() + "." +
                                drow["k3"].ToString() + "." + drow["k4"].ToString();
                        }
                        else if (level == 5)
                        {
                            sobjectname = drow["k1"].ToString() + "." + drow["k2"].ToString() + "." +
                                drow["k3"].ToString() + "." + drow["k4"].ToString() + "." + drow["k5"].ToString();
                        }
                        else if (level == 6)
                        {
                            sobjectname = drow["k1"].ToString() + "." + drow["k2"].ToString() + "." +
                                drow["k3"].ToString() + "." + drow["k4"].ToString() + "." + drow["k5"].ToString() + "." +
                                drow["k6"].ToString();
                        }
                        else if (level == 7)
                        {
                            sobjectname = drow["k1"].ToString() + "." + drow["k2"].ToString() + "." +
                                drow["k3"].ToString() + "." + drow["k4"].ToString() + "." + drow["k5"].ToString() + "." +
                                drow["k6"].ToString() + "." + drow["k7"].ToString();
                        }
                        else if (level == 8)
                        {
                            sobjectname = drow["k1"].ToString() + "." + drow["k2"].ToString() + "." +
                                drow["k3"].ToString() + "." + drow["k4"].ToString() + "." + drow["k5"].ToString() + "." +
                                drow["k6"].ToString() + "." + drow["k7"].ToString() + "." + drow["k8"].ToString();
                        }
                        else if (level == 9)
                        {
                            sobjectname = drow["k1"].ToString() + "." + drow["k2"].ToString() + "." +
                                drow["k3"].ToString() + "." + drow["k4"].ToString() + "." + drow["k5"].ToString() + "." +
                                drow["k6"].ToString() + "." + drow["k7"].ToString() + "." + drow["k8"].ToString() + "." +
                                drow["k9"].ToString();
                        }
                        else if (level == 10)
                        {
                            sobjectname = drow["k1"].ToString() + "." + drow["k2"].ToString() + "." +
                                drow["k3"].ToString() + "." + drow["k4"].ToString() + "." + drow["k5"].ToString() + "." +
                                drow["k6"].ToString() + "." + drow["k7"].ToString() + "." + drow["k8"].ToString() + "." +
                                drow["k9"].ToString() + "." + drow["k10"].ToString();
                        }

                        // Only the exact value KN appends the name; K or any other K-prefixed
                        // value returns the dotted code alone, while a value not starting with K
                        // returns navn alone.
                        if (sshowcode == "KN")
                        {
                            sobjectname += " - " + drow["navn"].ToString();
                        }
                    }
                }
                else
                {
                    sobjectname = drow["navn"].ToString();
                }
            }
            catch (System.Exception error)
            {
                cUserMessage.ExceptionHandling(error);
                // Null rather than a partial name tells the caller the build failed;
                // GetValidateText passes it on unchanged.
                sobjectname = null;
            }

            return sobjectname;
        }

        public System.Data.DataRow GetObjectRow(int nObjid)
        {
            string sSQL;
            string result = "OK";

            // Returned as null when nObjid is 0, when the query fails or when no row matches.
            // Failures are reported with cUserMessage rather than thrown, so callers must test for
            // null.
            System.Data.DataRow objectRow = null;

            try
            {                
                if (nObjid != 0)
                {
                    // Get datarow
                    cObject fdvobject = new cObject(activeconn);
                    System.Data.DataTable fdvObjecttable = fdvobject.ObjectTable();
                    System.Data.DataSet oDataSet = new System.Data.DataSet();
                    oDataSet.Tables.Add(fdvObjecttable);

                    sSQL = cObject.ObjectSQL(nObjid.ToString());

                    // The table name passed here is the one the row lookup below reads from, so
                    // both must stay in step.
                    result = activeconn.GetDataSet(oDataSet, "objekter", sSQL);
                    if (result != "OK")
                        throw new DatabaseException(result);

                    if (oDataSet.Tables["objekter"].Rows.Count > 0)
                    {
                        objectRow = oDataSet.Tables["objekter"].Rows[0];
                    }
                    else
                        throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("NOOBJECT"));
                }
            }
            catch (DatabaseException error)
            {
                cUserMessage.ShowMessage(error.DatabaseMessage);
            }
            catch (System.Exception error)
            {
                cUserMessage.ExceptionHandling(error);
            }

            return objectRow;
        }

        #endregion

        #region Validere kode		
        public string ValidateCode(string svalType, string sSQL, string sobjid, string svalue, ref string sdescription)
        {
            // Result contract: OK with sdescription set to the matched description. When no row
            // matches, a message is returned (the row's fk_msg_no for FK, the NOTVALIDFIELD text
            // otherwise) and sdescription is set to NOTVALID. On a configuration or database
            // failure, the error text is returned and sdescription is left as passed in.
            string returnvalue = "OK";
            string sresult = "";
            string stableselected = "";
            string msg_no = "";
            try
            {
                // For FK and PROPTYPE, sSQL is not a query but the table_name key of a
                // jt_codevalidation row whose validate_sql is the query to run.
                if (svalType == "FK" || svalType == "PROPTYPE")
                {
                    System.Data.DataSet fieldValidation = new System.Data.DataSet();
                    returnvalue = activeconn.GetDataSet(fieldValidation, "jt_codevalidation", "select table_name, fk_msg_no, fk_msg_en, validate_sql from jt_codevalidation where table_name = '" + SqlText(sSQL) + "'");
                    // A missing configuration row replaces the result with the NOTVALIDCONF
                    // message, so the check below throws before Rows[0] is read.
                    if (fieldValidation.Tables["jt_codevalidation"].Rows.Count == 0)
                        returnvalue = FDVLib.cJTApplicationText.GetUserMessage("NOTVALIDCONF");
                    if (returnvalue != "OK")
                        throw new DatabaseException(returnvalue);
                    
                    System.Data.DataRow drow = fieldValidation.Tables["jt_codevalidation"].Rows[0];
                    // fk_msg_no becomes the return value when an FK code is not found, and
                    // table_name later picks the description format in GetValidateText. In the
                    // other branch stableselected stays empty, so the first column is used.
                    msg_no = drow["fk_msg_no"].ToString();
                    stableselected = drow["table_name"].ToString();
                    string validate_sql = drow["validate_sql"].ToString();
                    // A p_code1_p placeholder found after the first character means the query
                    // needs the equipment codes of sobjid, which GetObjectSQL fills in. Otherwise
                    // p_code_p and p_objectid_p are replaced with the quote-doubled value and id;
                    // for example, O'Hara becomes O''Hara.
                    if (validate_sql.IndexOf("p_code1_p") > 0)
                        sresult = GetObjectSQL(validate_sql, sobjid, svalue, stableselected);
                    else
                        sresult = validate_sql.Replace("p_code_p", SqlText(svalue)).Replace("p_objectid_p", SqlText(sobjid));
                    fieldValidation.Dispose();
                }
                else
                    sresult = sSQL.Replace("p_code_p", SqlText(svalue)).Replace("p_objectid_p", SqlText(sobjid));
                    
                System.Data.DataSet oDataSet = new System.Data.DataSet();
                // The token beskrivelse_lang is swapped for the column of the current language:
                // beskrivelse_ followed by cStartData.LangSuffix.
                if (sresult.ToLower().IndexOf("beskrivelse_lang") > -1)
                    sresult = sresult.Replace("beskrivelse_lang", "beskrivelse_" + FDVLib.cStartData.LangSuffix);
                returnvalue = ValidateCode(ref oDataSet, sresult);
                // NOTVALID from the private overload means the query ran but returned no row;
                // sdescription then carries that marker, and the return value carries the message
                // to show.
                if (returnvalue == "NOTVALID" && svalType == "FK")
                { 
                    sdescription = returnvalue;
                    returnvalue = msg_no;
                }
                else if (returnvalue == "NOTVALID")
                {
                    sdescription = returnvalue;
                    returnvalue = FDVLib.cJTApplicationText.GetUserMessage("NOTVALIDFIELD");
                }
                else
                    sdescription = GetValidateText(oDataSet, stableselected);
            }
            catch (DatabaseException dbe)
            {
                return dbe.DatabaseMessage;
            }
            catch (System.Exception e)
            {
                return e.Message;
            }

            return returnvalue;
        }

        public string ValidateCode(string sTable, string sCode)
        {
            // Returns the beskrivelse of sCode in sTable. An empty code gives null and runs no
            // query, DBERROR gives ERROR, no matching row gives the NOTVALIDFIELD text, and any
            // other error text is returned unchanged.
            string returnvalue = "";
            if (sCode.ToString().Length > 0)
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                returnvalue = ValidateCode(ref ds, "select beskrivelse from " + sTable + " where kode = '" + SqlText(sCode) + "'");
                if (returnvalue == "OK")
                    return ds.Tables[0].Rows[0][0].ToString();
                else if (returnvalue == "DBERROR")
                    return "ERROR";
                else if (returnvalue == "NOTVALID")
                    return FDVLib.cJTApplicationText.GetUserMessage("NOTVALIDFIELD");
                else
                    return returnvalue;
            }
            else
                return null;
        }

        private static string SqlText(string s_value)
        {
            // Doubles each single quote so the value can sit inside a '...' literal: O'Neil
            // becomes O''Neil. Null stays null, and string concatenation then turns it into an
            // empty literal.
            if (s_value == null)
                return null;
            return s_value.Replace("'", "''");
        }

        private static string SqlNumber(string s_value)
        {
            // Checks that the text parses as a decimal with an optional sign and a point as
            // separator, with no spaces or group separators: 12.5 passes, while 12,5 and 1,000
            // fail. The text is returned as given; null, empty or anything else throws
            // FormatException.
            decimal d_value;
            if (!decimal.TryParse(s_value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d_value))
                throw new FormatException("Invalid object id: " + s_value);
            return s_value;
        }

        private string ValidateCode(ref System.Data.DataSet ds, string sSQL)
        {
            // Runs sSQL into the caller's DataSet, and the caller then reads the matched row from
            // it. Returns OK for at least one row, NOTVALID for no table or no rows, and the
            // database or exception text otherwise; errors come back as text, never as exceptions.
            string result = "OK";

            try
            {
                // Get datarow
                result = activeconn.GetDataSet(ds, null, sSQL);
                if (result != "OK")
                    throw new DatabaseException(result);

                if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                    result = "NOTVALID";
            }
            catch (DatabaseException error)
            {
                result = error.DatabaseMessage;
            }
            catch (System.Exception error)
            {
                result = error.Message;
            }

            return result;
        }

        private string GetValidateText(System.Data.DataSet ds, string s_tablename)
        {
            // Expects a DataSet holding at least one row, as after an OK validation. UTSTYR_NAVN
            // gives the navn column, UTSTYR_KODE gives the dotted level code without a name, and
            // any other table gives the first column of the first row.
            if (s_tablename == "UTSTYR_NAVN")
                return MakeObjectName(ds.Tables[0].Rows[0], "N");
            else if (s_tablename == "UTSTYR_KODE")
                return MakeObjectName(ds.Tables[0].Rows[0], "K");
            else
                return ds.Tables[0].Rows[0][0].ToString();
        }

        private string GetObjectSQL( string ssql, string sobjid, string s_value, string s_table)
        {
            string returnvalue = "OK";
            // Starts as the stored query and is returned as is when the table is not an UTSTYR
            // one, when no equipment row is found or when an error occurs; errors are shown with
            // cUserMessage. A table name shorter than six characters makes Substring throw, which
            // lands in the catch.
            string sresult = ssql;

            try
            {
                System.Data.DataSet fddata = new System.Data.DataSet();
                if (s_table.Substring(0, 6) == "UTSTYR")
                {
                    // Levels 1 to 5 are read from the column names held in cStartData.s_k1_navn to
                    // s_k5_navn, and levels 6 to 10 from the fixed columns k6 to k10. The row is
                    // selected by the id after SqlNumber has checked it.
                    returnvalue = activeconn.GetDataSet(fddata, "utstyr", "select " + FDVLib.cStartData.s_k1_navn + ", " + FDVLib.cStartData.s_k2_navn + ", " + FDVLib.cStartData.s_k3_navn +
                        ", " + FDVLib.cStartData.s_k4_navn + ", " + FDVLib.cStartData.s_k5_navn + ", k6, k7, k8, k9, k10, nivaa from utstyr where objid = " + SqlNumber(sobjid));
                    if (returnvalue != "OK")
                        throw new DatabaseException(returnvalue);

                    if (fddata.Tables.Count == 1 && fddata.Tables[0].Rows.Count > 0)
                    {
                        // Replaces p_code1_p to p_code10_p with the matching level value,
                        // quote-doubled but not wrapped in quotes, so any quotes must come from
                        // the stored query. The trailing _p keeps p_code1_p from matching inside
                        // p_code10_p.
                        for (int i = 1; i < 11; i++)
                        {
                            if (sresult.IndexOf("p_code" + i.ToString() + "_p") > 0)
                            {
                                if (i < 2)
                                    sresult = sresult.Replace("p_code" + i.ToString() + "_p", SqlText(fddata.Tables[0].Rows[0][FDVLib.cStartData.s_k1_navn].ToString()));
                                else if (i == 2)
                                    sresult = sresult.Replace("p_code" + i.ToString() + "_p", SqlText(fddata.Tables[0].Rows[0][FDVLib.cStartData.s_k2_navn].ToString()));
                                else if (i == 3)
                                    sresult = sresult.Replace("p_code" + i.ToString() + "_p", SqlText(fddata.Tables[0].Rows[0][FDVLib.cStartData.s_k3_navn].ToString()));
                                else if (i == 4)
                                    sresult = sresult.Replace("p_code" + i.ToString() + "_p", SqlText(fddata.Tables[0].Rows[0][FDVLib.cStartData.s_k4_navn].ToString()));
                                else if (i == 5)
                                    sresult = sresult.Replace("p_code" + i.ToString() + "_p", SqlText(fddata.Tables[0].Rows[0][FDVLib.cStartData.s_k5_navn].ToString()));
                                else
                                    sresult = sresult.Replace("p_code" + i.ToString() + "_p", SqlText(fddata.Tables[0].Rows[0]["k" + i.ToString()].ToString()));
                            }
                        }
                    }
                }
            }
            catch (DatabaseException error)
            {
                cUserMessage.ShowMessage(error.DatabaseMessage);
            }
            catch (System.Exception error)
            {
                cUserMessage.ExceptionHandling(error);
            }

            return sresult;
        }

        #endregion

        #region Objectname - All objects
        public string GetObjectNameAllObjects(string s_objid )
        {
            // Looks up navn in objekter first. When that lookup yields the text NOTVALID, the id
            // is tried as a document and dok_tittel is taken instead.
            string returnvalue = "OK";
            string sresult = "";

            try
            {
                returnvalue = activeconn.GetText("select navn from objekter where objectid = " + SqlNumber(s_objid), ref sresult);
                if (returnvalue != "OK")
                    throw new DatabaseException(returnvalue);
                
                if (sresult == "NOTVALID")
                {
                    returnvalue = activeconn.GetText("select dok_tittel from t110dok_dokument where objectid = " + SqlNumber(s_objid), ref sresult);
                    if (returnvalue != "OK")
                        throw new DatabaseException(returnvalue);
                }
            }
            catch (DatabaseException error)
            {
                cUserMessage.ShowMessage(error.DatabaseMessage);
                // Any failure, including an id that SqlNumber rejects, returns Notfound after the
                // message is shown.
                sresult = "Notfound";
            }
            catch (System.Exception error)
            {
                cUserMessage.ExceptionHandling(error);
                sresult = "Notfound";
            }

            return sresult;
        }
        #endregion
    }
}
