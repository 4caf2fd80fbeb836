using System;
using System.Data;
using JTDBConn;

namespace WELDEBEX
{
    public class cFENRIVIOFunctions
    {
        /***********************FENRIVIO**********************/
        public static void UpdateMaintenanceActions(cDBConn conn, string s_jobobj, string s_systemstatus)
        {
            string s_message = "OK";
            try
            {
                // An empty job object id skips all work, while a null one throws here and ends in
                // the general catch below.
                if (s_jobobj.Length > 0)
                {
                    long jobObjectId;
                    // The id is parsed to a long before it goes into the SQL text: "123" passes,
                    // while "12a" raises ArgumentException, which the general catch handles.
                    if (!long.TryParse(s_jobobj, out jobObjectId))
                        throw new ArgumentException("Invalid object id: " + s_jobobj);

                    DataSet ds = new DataSet();
                    string sSQL = "select tilt_objectid from tiltak_arbordr where ao_objectid = " + jobObjectId.ToString();
                    // GetDataSet returns "OK" on success, and any other text is rethrown as
                    // cDBException.
                    s_message = conn.GetDataSet(ref ds, "tiltak_arbordr", sSQL);
                    if (s_message != "OK")
                        throw new cDBException(s_message);

                    if (ds.Tables["tiltak_arbordr"].Rows.Count > 0)
                    {

                    }
                }
            }
            catch (cDBException exc)
            {
                // Database errors keep their JTMessage text, and other exceptions keep their
                // Message.
                s_message = exc.JTMessage;
            }
            catch (Exception exc)
            {
                s_message = exc.Message;
            }
        }
    }
}
