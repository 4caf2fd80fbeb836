/*
 * Fetches KPI values as display strings: GetDBKPI runs a stored procedure named by the caller and
 * reads its 500-character varchar2 out parameter, while GetKPI picks a count query or fixed text
 * by name. Both return "0" when a call fails or throws.
 */
using System;
using JTUserMessage;
using JTLib;
using JTDBConn;
using System.Windows.Forms;

namespace WELDEBEX
{
  /// <summary>
  /// Get one KPI indicator
  /// </summary>
  public class cKPI
  {
    public static String GetDBKPI(
       JTDBConn.cDBConn conn,
       String s_kpiname)
      {
        String s_retVal = "OK";
        String s_result = "0";

        try
        {
          //KPI from database function
          int rowsAffected = 0;
          conn.NewStoredProcedureCommand(s_kpiname);
          // The out parameter "sResult" is registered before execution so that GetOutParameter can
          // read it afterwards.
          conn.NewParameterValueStoredProc("StoredProc", "sResult", "varchar2", 500, null, "Out");
          s_retVal = conn.ExecuteStoredProcedureSQL(ref rowsAffected);
          if (s_retVal != "OK")
          { 
            throw new cDBException(s_retVal);
          }
          String s_iResult = (String)conn.GetOutParameter("sResult");
          // A result containing "ERROR" anywhere is treated as a failure, which leaves the default
          // "0".
          if (s_iResult.IndexOf("ERROR") == -1)
          {
            s_result = s_iResult;
          }

        }
        catch (cDBException er)
        {
          s_retVal = er.JTMessage;
        }
        catch (Exception er)
        {
          s_retVal = er.Message;
        }
        return s_result;
      }


    /// <summary>
    /// Get KPI functions executed on the form
    /// </summary>
      public static String GetKPI(
        JTDBConn.cDBConn conn,
    String s_kpiname)
      {
        String s_retVal = "OK";
        String s_result = "0";
        
        try
        {
          // Names are matched exactly and case-sensitively, so an unknown name returns "0".
          if (s_kpiname == "AntallFeilHittilIAar")
          {
            //Number of failures since start of this year
            Int32 i_ant = 0;

            // Counts type 'F' rows whose four-digit year of dato equals the database clock's
            // current year.
            s_retVal = conn.GetInteger("select count(*) from t119feil where type = 'F' and to_char(dato, 'yyyy') = to_char(sysdate,'yyyy')", ref i_ant);
            if (s_retVal != "OK")
            {
              throw new cDBException(s_retVal);
            }
            s_result = i_ant.ToString();
          } 
          else if (s_kpiname == "BackloggHighLow")
          {
            //Level of highest/lowest backlog
            s_result = "Høyeste backlogg: NOIS - xxx; Laveste backlogg: NO - yyy";
          }
          else if (s_kpiname == "RestWorkWeek")
          {
            //Rest work week
            s_result = "14,5 timer";
          }

        }
        catch (cDBException er)
        {
          s_retVal = er.JTMessage;
        }
        catch (Exception er)
        {
          s_retVal = er.Message;
        }
        return s_result;
      }
  }
}
