/*
 * Reads the RTF text stored for one database record into a memory stream, choosing the key columns
 * and the source table from the table name passed in. It returns the status string of
 * cDBDoc.GetTextFromDB, "NotFound" when a required key is empty, or "OK" when no field name is
 * given, in which case nothing is read.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.IO;

using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using FDVLib;

namespace FDVSQL
{
    public class RTFFunctions
    {
        public static string GetRTFFromDataBase(DatabaseHandler formactiveconn, ref MemoryStream text_stream_mem, ref string[] s_paramsrtf, DataRow dr, string s_rtftable, string s_rtffieldname, string s_rtfobjid)
        {
            string s_return = "OK";
            try
            {
                // An empty field name skips every lookup and leaves both the stream and
                // s_paramsrtf untouched.
                if (s_rtffieldname.Length > 0)
                {
                    // A prefix test that ignores case; the length check keeps Substring from
                    // throwing on shorter names. For example, "t161tilstander_verdi_x" also
                    // matches.
                    if (s_rtftable.Length > 19 && s_rtftable.ToUpper().Substring(0, 20) == "T161TILSTANDER_VERDI")
                    {
                        // These branches index dr directly, so they need a non-null row. Without
                        // one, the NullReferenceException is caught below.
                        string[] parms = { cFunctions.ObjectIdToString(dr["tilst_objectid"]), cFunctions.ObjectIdToString(dr["verdinr"]) };
                        // The keys are handed back before the emptiness test, so the caller sees
                        // them even when the result is "NotFound".
                        s_paramsrtf = parms;
                        if (s_paramsrtf[0].Length > 0 && s_paramsrtf[1].Length > 0)
                        {
                            s_return = cDBDoc.GetTextFromDB(formactiveconn, ref text_stream_mem, parms, "T161TILSTANDER_VERDI", s_rtffieldname);
                        }
                        else
                        {
                            s_return = "NotFound";
                        }
                    }
                    else if (s_rtftable.Length > 16 && s_rtftable.ToUpper().Substring(0, 17) == "T246JS_TILSTANDER")
                    {
                        string[] parms = { cFunctions.ObjectIdToString(dr["tilst_objectid"]), cFunctions.ObjectIdToString(dr["js_objectid"]), dr["styring"].ToString() };
                        s_paramsrtf = parms;
                        // Only the first two keys must be non-empty; styring may be empty.
                        if (s_paramsrtf[0].Length > 0 && s_paramsrtf[1].Length > 0)
                        {
                            s_return = cDBDoc.GetTextFromDB(formactiveconn, ref text_stream_mem, parms, "T246JS_TILSTANDER", s_rtffieldname);
                        }
                        else
                        {
                            s_return = "NotFound";
                        }
                    }
                    else if (s_rtftable == "T260VEDLKONSEPTER")
                    {
                        string[] parms = { cFunctions.ObjectIdToString(dr["paramnr"]) };
                        s_paramsrtf = parms;
                        if (s_paramsrtf[0].Length > 0)
                        {
                            s_return = cDBDoc.GetTextFromDB(formactiveconn, ref text_stream_mem, parms, "T159TILSTANDSPARAM", s_rtffieldname);
                        }
                        else
                        {
                            s_return = "NotFound";
                        }
                    }
                    else if (s_rtftable == "E_MWOTASKPROC")
                    {
                        // With a row, s_paramsrtf takes the row's id, and the lookup below
                        // uses it too; the emptiness test reads s_paramsrtf.
                        string[] parms = { s_rtfobjid };
                        if (dr != null)
                        {
                            string[] parms2 = { dr["mwotaskproc_id"].ToString() };
                            s_paramsrtf = parms2;
                        }
                        else
                        {
                            s_paramsrtf = parms;
                        }
                        if (s_paramsrtf[0].Length > 0)
                        {
                            // Always reads the TEKST column, whatever s_rtffieldname says.
                            s_return = cDBDoc.GetTextFromDB(formactiveconn, ref text_stream_mem, s_paramsrtf, "E_MWOTASKPROC", "TEKST");
                        }
                        else
                        {
                            s_return = "NotFound";
                        }

                    }
                    else
                    {
                        // Unlike the branches above, this one does not test whether the id is
                        // empty before reading.
                        string[] parms = { s_rtfobjid };
                        s_paramsrtf = parms;
                        s_return = cDBDoc.GetTextFromDB(formactiveconn, ref text_stream_mem, parms, s_rtftable, s_rtffieldname);


                    }

                }
            }
            catch (Exception exc)
            {
                // The error is reported, and the method then returns the status set before the
                // throw, normally still "OK".
                cUserMessage.ExceptionHandling(exc);
            }
            return s_return;
        }
    }
}
