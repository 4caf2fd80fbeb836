  /*
   * Runs lookup queries and returns text results. The combo-box helper uses a shared ISYE
   * connection held on cISYEObject and creates it on first use. The two detail helpers query
   * through the connection the caller passes in. Lookup values are embedded as quoted literals,
   * and the description column is chosen by the language suffix. Database errors end up as an
   * empty result string.
   */
  using System;
  using System.Data;
  using JTDBConn;
  using JTLib;
  using WELDEBEX;

  namespace WELDEBEX
  {
    public class cISYECommonSQL
    {
      public static string GetISYEComboBoxValues(ref DataTable dt, string s_sql)
      {
        string s_msg = "OK";
        if (cISYEObject.isyeconn == null)
        {
          // Created only once; later calls reuse the same connection object.
          cISYEObject.isyeconn = new cDBConn(cGenerateCommands.s_isyeuser, cGenerateCommands.s_isyedb, cGenerateCommands.s_isyepwd, cStartData.DBProviderType, cStartData.DBProvider);
        }
        if (cISYEObject.isyeconn != null && cISYEObject.isyeconn.DBStatus() == "OK")
        {
          // Returns GetDataTable's status message and leaves dt filled by reference.
          s_msg = cISYEObject.isyeconn.GetDataTable(ref dt, s_sql);
        }
        return s_msg;
      }  
      private static string QuoteLiteral(string s_value)
      {
        // Doubles embedded single quotes and wraps the value in quotes, so a'b becomes 'a''b';
        // null becomes ''.
        return "'" + (s_value ?? "").Replace("'", "''") + "'";
      }
      /// <summary>
      /// Reads the object's row, then looks up its unit type. The unit's mengde_type picks which
      /// measure to return, and that measure is joined with the unit description. For example, type
      /// "L", obj_length 12.5 and description "m" give "12.5 m". A missing row or an unknown type
      /// gives "".
      /// </summary>
      public static string GetParkDetAmount(cDBConn conn, string s_id)
      {
        string s_res = "";
        string s_msg = "OK";
        try
        {
          string s_sql = "select obj_area, obj_length, objcount, fsunit_type from e_objinf where objinf_id = " + QuoteLiteral(s_id);
          DataSet ds = new DataSet();
          s_msg = conn.GetDataSet(ref ds, "e_objinf", s_sql);
          if (s_msg != "OK")
          {
            // Turns a non-OK status into an exception, which the catch blocks below swallow, so
            // any failure returns "".
            throw new cDBException(s_msg);
          }
          if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
          {
            DataRow dr = ds.Tables[0].Rows[0];
            // Reuses ds and adds the e_fsunittype table; dr still points at the e_objinf row read
            // first.
            s_msg = conn.GetDataSet(ref ds, "e_fsunittype", "select beskrivelse_" + cStartData.LangSuffix + ", mengde_type from e_fsunittype where kode = " + QuoteLiteral(dr["fsunit_type"].ToString()));
            if (s_msg != "OK")
            {
              throw new cDBException(s_msg);
            }
            if (ds.Tables["e_fsunittype"] != null && ds.Tables["e_fsunittype"].Rows.Count > 0)
            {
              // The positions follow the select list: 0 is the description and 1 is mengde_type.
              string l_unit = ds.Tables["e_fsunittype"].Rows[0][0].ToString();
              string l_type = ds.Tables["e_fsunittype"].Rows[0][1].ToString();
              if (l_type == "L")
              {
                s_res = dr["obj_length"].ToString() + " " + l_unit;
              }
              else if (l_type == "A")
              {
                s_res = dr["obj_area"].ToString() + " " + l_unit;
              }
              else if (l_type == "P")
              {
                s_res = dr["objcount"].ToString() + " " + l_unit;
              }
            }
          }
        }
        catch (cDBException)
        {
        }
        catch (Exception)  // General error 
        {  
        }
        return s_res;
      }
      public static string GetParkDetUnit(cDBConn conn, string s_id)
      {
        string s_res = "";
        string s_msg = "OK";
        try
        {
          // GetText fills s_res by reference. Failures are swallowed, and s_res is returned as it
          // stands.
          s_msg = conn.GetText("select beskrivelse_" + cStartData.LangSuffix + " from e_fsunittype where kode = " + QuoteLiteral(s_id), ref s_res);
          if (s_msg != "OK")
          {
            throw new cDBException(s_msg);
          }
        }
        catch (cDBException)
        {
        }
        catch (Exception)  // General error 
        {  
        }
        return s_res;
      }
    }
  }
