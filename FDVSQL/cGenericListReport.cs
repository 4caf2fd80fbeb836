/*
 * Builds and runs a report query stored as text. The query is read from the RAPPORTER row whose
 * code is the report name, and its placeholders are filled from the given parameters or given
 * defaults. The result is loaded into DSData under a table name cut from the report name. Errors
 * are shown as a message instead of thrown, so DSData stays null when no report is found or a step
 * fails before the data set is created.
 */
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;
using Invoicing;
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.Linq;

namespace FDVSQL
{
    public class cGenericListReport
    {
        DatabaseHandler activeconn;
        DataSet dataSet;

        public DataSet DSData {get {return dataSet;}}
        public cGenericListReport(DatabaseHandler conn, String reportName, ArrayList reportParameters, ArrayList a_s)
        {
            String status = "OK";
            
            try
            {
                // Quotes are doubled because the name is put inside a quoted SQL literal, here and
                // in the parameter lookup below.
                String safeReportName = reportName == null ? null : reportName.Replace("'", "''");
                DataTable dt = FDVLib.HelpClasses.GetDataTable("select * from objekter where kategori = 'RAPPORTER' and kode = '" + safeReportName  + "'");
                if (dt.Rows.Count == 0 || dt.Rows[0]["merk"].ToString().Length ==0)
                {
                    return;
                }
                // Every "_lang" in the stored query is replaced by "_" followed by the current
                // language suffix.
                String repq=dt.Rows[0]["merk"].ToString().Replace("_lang", "_" + FDVLib.cStartData.LangSuffix);


                if (reportParameters != null && reportParameters.Count > 0)
                {
                    for(int i=0; i<reportParameters.Count;i++)
                        {
                        cObject.PanQuery pq  = (cObject.PanQuery)reportParameters[i];
                        String fldname = "{" + pq.fieldname + "}";
                        String fldvalue = pq.fieldvalue == null ? null : pq.fieldvalue.Replace("'", "''");
                        // An unquoted placeholder takes the value as it is. An empty value leaves
                        // it for the defaults below, and any other value must pass the number-list
                        // check.
                        bool unquoted = WELDEBEX.cGenericListReport.PlaceholderUnquoted(repq, fldname);
                        if (unquoted && String.IsNullOrEmpty(fldvalue))
                            continue;
                        if (unquoted && !WELDEBEX.cGenericListReport.IsNumberList(fldvalue))
                            throw new DatabaseException("Invalid numeric value for " + pq.fieldname + ": " + pq.fieldvalue);
                        repq=repq.Replace(fldname, fldvalue);
                        }
                }

                DataTable paramDt = FDVLib.HelpClasses.GetDataTable("select feltnavn from objektledetekster where kategori = '" + "RAPPARAM" + "' and variant = '" + safeReportName + "' and tabpage = 'OBJECTDETAILS'");
                if (paramDt != null && paramDt.Rows.Count > 0)
                {
                    foreach (DataRow pr in paramDt.Rows)
                    {
                        // Placeholders that no parameter filled get defaults. The quoted form is
                        // replaced first with an empty literal, because replacing the bare form
                        // first would turn '{x}' into '0'.
                        String par = "'{" + pr["feltnavn"].ToString() + "}'";
                        repq = repq.Replace(par, "''");
                        String par0 = "{" + pr["feltnavn"].ToString() + "}";
                        repq = repq.Replace(par0, "0");
                    }
                }

                dataSet = new DataSet();
                String repName = reportName;
                // The table name is the text after "{_}" and before "#_#", e.g. "a{_}b#_#c" gives
                // "b".
                if (repName.Contains("{_}"))
                    {
                    repName = repName.Substring(repName.IndexOf("{_}") + 3);
                    }
                if (repName.Contains("#_#"))
                {
                    repName = repName.Substring(0,repName.IndexOf("#_#"));
                }
                // Anything other than "OK" is error text, which is rethrown so it is shown below.
                status = conn.GetDataSet(dataSet, repName, repq);
                
                if (status != "OK"){
                    throw new DatabaseException(status);
                }
            }

                catch (DatabaseException err)
                {
                    cUserMessage.ShowMessage(err.DatabaseMessage);
                }
                catch (Exception err)
                {
                    cUserMessage.ShowMessage(err.Message);
                }

        }
    }
}
