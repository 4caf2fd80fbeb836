/*
 * Looks up display names, prices, sequence numbers and combo-box value strings from database
 * tables through a cDBConn connection, as static helpers on the partial cCommonSQL class. Text
 * arguments go through SqlText and numeric ids through SqlNumber before being joined into SQL
 * strings. Most lookups check the status string returned by the connection against "OK". On
 * failure they either throw a cDBException that is caught in the same method and shown through
 * cUserMessage, or they return a default such as an empty string or 0.0. Several methods build
 * their result from others here, such as GetResourceName, GetResourceUnitPrice and the JobName
 * overloads.
 */
using System.Data;
using System;
using System.Globalization;

namespace WELDEBEX {
  public partial class cCommonSQL {
    /// <summary>
    /// Every quoted literal in this file is built through this helper. For example, O'Neil becomes
    /// O''Neil. A null input returns null, which string concatenation then turns into an empty
    /// literal ''.
    /// </summary>
    private static string SqlText(string s_value) {
      // Doubles single quotes so the value can be used inside a quoted SQL literal
      if (s_value == null) return null;
      return s_value.Replace("'", "''");
    }

    private static string SqlNumber(string s_value) {
      // Formats the value as a numeric SQL literal; a value that is not a number matches no row
      decimal d_value;
      // Only a leading sign and a decimal point are accepted, read with the invariant culture. So
      // "-12.5" parses, while "1,5", "1 000" and "1e3" all fail.
      if (s_value != null && decimal.TryParse(s_value.Trim(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d_value)) {
        return d_value.ToString(CultureInfo.InvariantCulture);
      }
      // The unquoted word null makes the condition "= null", which is never true in SQL, so the
      // query returns no rows instead of failing on bad syntax.
      return "null";
    }

    /// <summary>
    /// Reads the description column for the current language, for example beskrivelse_ followed by
    /// LangSuffix. If the query succeeds but finds no row, the status string "OK" itself is
    /// returned. A failed query gives "Not defined" unless a table with a row was still filled.
    /// </summary>
    public static string JSRelationType(JTDBConn.cDBConn conn, string s_reltype) {
      // Returns the name of the relation type
      string ret_value = "OK"; 
      try {
        DataSet ds = new DataSet();
        ret_value = conn.GetDataSet(ref ds , "t74relasjonskode", "select beskrivelse_" + JTLib.cStartData.LangSuffix + " from t74relasjonskode where kode = '" + SqlText(s_reltype) + "'");
        if (ret_value != "OK") {
          ret_value = "Not defined";
        }
        if (ds.Tables.Count > 0) {
          if (ds.Tables[0].Rows.Count > 0){
            ret_value = ds.Tables[0].Rows[0][0].ToString();
          }
        }
      }
      catch (JTDBConn.cDBException /*ex*/) {
      }
      catch (Exception /*ex*/) {
      }
      finally {
      }   
      return ret_value;
    }
    /// <summary>
    /// Only the two codes ANMODN and BESTORDER map to application texts. Any other value, including
    /// null, returns an empty string.
    /// </summary>
    public static string BestCategory(JTDBConn.cDBConn conn, string s_kategori) {
      // Returns the name of the request type
      // either inquiry or order 
      string ret_value = ""; 
      try {
        if (s_kategori == "ANMODN") {
          ret_value = JTLib.cJTApplicationText.GetUserMessage("CatAnmodn");
        } else if (s_kategori == "BESTORDER") {
          ret_value = JTLib.cJTApplicationText.GetUserMessage("CatOrdre");
        }
      }
      catch (JTDBConn.cDBException /*ex*/) {
      }
      catch (Exception /*ex*/) {
      }
      finally {
      }   
      return ret_value;
    }
    /// <summary>
    /// The first row is read without checking the row count. With an empty table the resulting
    /// exception is swallowed, and the caller gets "OK", or "Not valid" if the query itself failed.
    /// </summary>
    public static string DefectName(JTDBConn.cDBConn conn, string s_obj) {
      // Returns the name of the defect 
      string ret_value = "OK"; 
      try {
        DataSet ds = new DataSet();
        ret_value = conn.GetDataSet(ref ds , "t119feil", "select navn from t119feil where objectid = '" + SqlText(s_obj) + "'");
        if (ret_value != "OK") {
          ret_value = "Not valid";
        }
        if (ds.Tables.Count > 0) {
          ret_value = ds.Tables[0].Rows[0][0].ToString();
        }
      }
      catch (JTDBConn.cDBException /*ex*/) {
      }
      catch (Exception /*ex*/) {
      }
      finally {
      }
      return ret_value;
    }
    /// <summary>
    /// Same pattern as DefectName, keyed on bestref_k. With no matching row the swallowed exception
    /// leaves "OK" or "Not valid" as the result.
    /// </summary>
    public static string OrderName(JTDBConn.cDBConn conn, string s_kode) {
      // Returns the name of the order, based on the order code 
      string ret_value = "OK"; 
      try {
        DataSet ds = new DataSet();
        ret_value = conn.GetDataSet(ref ds , "t09bestilling", "select bestinfo_t from t09bestilling where bestref_k = '" + SqlText(s_kode) + "'");
        if (ret_value != "OK") {
          ret_value = "Not valid";
        }
        if (ds.Tables.Count > 0) {
          ret_value = ds.Tables[0].Rows[0][0].ToString();
        }
      }
      catch (JTDBConn.cDBException /*ex*/) {
      }
      catch (Exception /*ex*/) {
      }
      return ret_value;
    }

    /// <summary>
    /// Identical to DefectName apart from the selected column, type. With an empty result the
    /// status string is returned.
    /// </summary>
    public static string DefectType(JTDBConn.cDBConn conn, string s_obj) {
      // Returns the type of the defect 
      string ret_value = "OK"; // assume everything goes well
      try {
        DataSet ds = new DataSet();
        ret_value = conn.GetDataSet(ref ds , "t119feil", "select type from t119feil where objectid = '" + SqlText(s_obj) + "'");
        if (ret_value != "OK") {
          ret_value = "Not valid";
        }
        if (ds.Tables.Count > 0) {
          ret_value = ds.Tables[0].Rows[0][0].ToString();
        }
      }
      catch (JTDBConn.cDBException /*ex*/) {
      }
      catch (Exception /*ex*/) {
      }
      return ret_value;
    }

    /// <summary>
    /// Short form that gives the code and name part only, without the date or extra fields.
    /// </summary>
    public static string JobName(JTDBConn.cDBConn conn, string s_objectid) {
      // Returns the full name (all info) related to a job
      return JobName(conn, s_objectid, false);
    }

    
    public static string JobName(JTDBConn.cDBConn conn, string s_objectid, bool b_fullinfo) {
      // Returns the full name (all info) related to a job
      return JobName(conn, s_objectid, b_fullinfo, null);
    }

    /// <summary>
    /// Returns early, with no database call, for null, empty or "0" ids. The job info array from
    /// JobCode is used by fixed positions, 17, 19, 20 and 21, and its full equipment code comes
    /// from CreateFullEquipmentcode.
    /// </summary>
    public static string JobName(JTDBConn.cDBConn conn, string s_objectid, bool b_fullinfo, string s_format) {
      if ((s_objectid == null) || (s_objectid == "") || (s_objectid == "0")) return "";
      // Returns the full name (all info) related to a job
      string s_ret = "";
      string[] s_jobinfo = JobCode(conn, s_objectid);
      s_ret = CreateFullEquipmentcode(s_jobinfo);
      // Base text is "<equipment code> - <element 17> - <element 19>". The full-info branches
      // below only add to the front or the end of it.
      s_ret = s_ret + " - " + s_jobinfo[17] + " - " + s_jobinfo[19];
      if (b_fullinfo) {
        if (s_format == "ALERT") {
          string datoStr = "";
          try {
            // The date in element 21 is skipped when it is empty or is the literal text "Date". A
            // value that Convert.ToDateTime cannot parse also leaves the date empty, and the
            // result then starts with " - ".
            if (s_jobinfo[21].Length > 0 && s_jobinfo[21] != "Date") {
              datoStr = Convert.ToDateTime(s_jobinfo[21]).ToShortDateString();
            }
          } catch { datoStr = "";}
          return datoStr + " - " + s_ret;
        } else {
          // Without the ALERT format, elements 20 and 21 are appended as they are, separated by a
          // space, with no date parsing.
          return s_ret + " - " + s_jobinfo[20] +" "+ s_jobinfo[21] ;
        }
      } else {
          return s_ret;
      }
    }

    /// <summary>
    /// The shorter JobSpecName overloads forward to JobName, not to the four-argument JobSpecName
    /// below.
    /// </summary>
    public static string JobSpecName(JTDBConn.cDBConn conn, string s_objectid) {
      // Returns the full name (all info) related to a job
      return JobName(conn, s_objectid, false);
    }

    public static string JobSpecName(JTDBConn.cDBConn conn, string s_objectid, bool b_fullinfo) {
      // Returns the full name (all info) related to a job
      return JobName(conn, s_objectid, b_fullinfo, null);
    }

    /// <summary>
    /// Builds the same text as JobName. It has no early return for empty or "0" ids, and in ALERT
    /// format the date conversion is not wrapped, so a parse error propagates to the caller.
    /// </summary>
    public static string JobSpecName(JTDBConn.cDBConn conn, string s_objectid, bool b_fullinfo, string s_format) {
      // Returns the full name (all info) related to a job
      string s_ret = "";
      string[] s_jobinfo = JobCode(conn, s_objectid);
      s_ret = CreateFullEquipmentcode(s_jobinfo);
      s_ret = s_ret + " - " + s_jobinfo[17] + " - " + s_jobinfo[19];
      if (b_fullinfo) {
        if (s_format == "ALERT") {
          return Convert.ToDateTime(s_jobinfo[21]).ToShortDateString() + " - " + s_ret;
        } else {
          return s_ret + " - " + s_jobinfo[20] +" "+ s_jobinfo[21] ;
        }
      } else {
        return s_ret;
      }
    }

    /// <summary>
    /// Checks whether the id exists as an objid in utstyr. If it does, the id is named as
    /// equipment; if not, it is treated as a job id and described with full job info. Returns an
    /// empty string when conn is null or when an error was shown to the user.
    /// </summary>
    public static string ObjectNameFullTag(JTDBConn.cDBConn conn, string s_value) {
      // Returns an expanded description of the object
      string ret_value = "OK";
      string s_function = "";
      try {
        if (conn != null) {
          // SqlNumber keeps a non-numeric id from producing broken SQL. Such an id matches no row,
          // so it falls through to the JobName branch.
          string s_sql = "select navn from utstyr where objid = " + SqlNumber(s_value);
          DataTable dt = new DataTable ();
          ret_value = conn.GetDataTable (ref dt, s_sql);
          if (ret_value != "OK")
            throw new JTDBConn.cDBException(ret_value);
          if (dt.Rows.Count > 0) {
            s_function = EquipmentName(conn, s_value, false);

          } else {
            s_function = JobName(conn, s_value, true);
          }

        }
      } catch (JTDBConn.cDBException ex1) { 
        JTUserMessage.cUserMessage.ShowMessage(ex1.JTMessage);
      } catch (Exception ex2) {
        JTUserMessage.cUserMessage.ShowMessage(ex2.Message);
      }
      return s_function;
    }

    /// <summary>
    /// Returns a list with tag infor for a specific image
    /// Currently, that is all the info that can be found in the inline exif section of a image
    /// file. The info is the camera model, date taken and image dimensions
    /// </summary>
    /// <param name="conn">The open database connection</param>
    /// <param name="s_image_id">The id of the row in the image table</param>
    /// <returns>A text string with all the relevant meta data for the image</returns>
    public static string LagToolTip(JTDBConn.cDBConn conn, string s_image_id) {
      string s_kamera = "";
      string s_date_taken = "";
      string s_image_size = "";
      string s_image_format = "";
      string s_image_bredde = "";
      string s_image_hoyde = "";
      string s_image_dim = "";
      string s_image_tooltip = "";

      double dImage_Size_Mb;
      double dImage_Size;
      string sResultat;

      DataSet dsImageOrg = new DataSet();

      // The key column name comes from ImageFieldName in the start data, and the id is formatted
      // as a number by SqlNumber.
      sResultat = conn.GetDataSet (ref dsImageOrg, "image_org", "select dato, modell, size_kb, format, bredde, hoyde from image_org where " + JTLib.cStartData.ImageFieldName + " = " + SqlNumber(s_image_id));

      if (sResultat == "OK") {
        // If several rows match, each one overwrites the fields, so the tooltip shows the last
        // row.
        foreach(DataRow drImageOrg in dsImageOrg.Tables["image_org"].Rows) {
          // The EPSON R-D1 Digital camera records the camera model details with a string of
          // 0 characters appended to the end of string. These characters effectively inhibit
          // the display of the data field as they are unprintable. They are removed below.
          s_kamera = drImageOrg["modell"].ToString();
          s_date_taken = drImageOrg["dato"].ToString();
          s_image_size = drImageOrg["size_kb"].ToString();
          s_image_format = drImageOrg["format"].ToString();
          s_image_bredde = drImageOrg["bredde"].ToString();
          s_image_hoyde = drImageOrg["hoyde"].ToString();
          s_image_dim = s_image_bredde + " x " + s_image_hoyde;
        }
      }


      // All needed values have already been copied into strings, so the DataSet can be disposed
      // before the text is built.
      dsImageOrg.Dispose();

      // The dimension line is added only when both width and height are non-empty.
      if (s_image_bredde != "" && s_image_hoyde != "") {
        s_image_dim = s_image_bredde + " x " + s_image_hoyde;
        s_image_tooltip =  "Dimensjon: " + s_image_dim;
      }

      if (s_date_taken != "") {
        // A newline is added only when earlier text exists, so lines are separated without a
        // leading or trailing newline.
        if (s_image_tooltip != "") s_image_tooltip += "\n";
        s_image_tooltip += "Dato bildet ble tatt: " + s_date_taken;
      }

      if (s_kamera != "") {
        if (s_image_tooltip != "") s_image_tooltip += "\n";
        // Removes embedded NUL characters from the model text before it is shown.
        s_kamera = s_kamera.Replace("\0", string.Empty);
        s_image_tooltip += "Kameramodell: " + s_kamera;
      }

      if (s_image_format != "") {
        if (s_image_tooltip != "") s_image_tooltip += "\n";
        s_image_tooltip += "Type: " + s_image_format;
      }

      if (s_image_size != "") {
        if (s_image_tooltip != "") s_image_tooltip += "\n";
        dImage_Size = Convert.ToDouble(s_image_size);
        dImage_Size_Mb = dImage_Size/1024;
        if (dImage_Size_Mb > 1){
          s_image_size = Convert.ToString(Math.Round(dImage_Size_Mb,2)) + " MB";
        } else {
          s_image_size = s_image_size + " KB";
        }
        s_image_tooltip += "Størrelse: " + s_image_size;
      }

      return s_image_tooltip;
    }

    /// <summary>
    /// Returns the pris value for the personnel category, or 0.0 when no row matches, the price is
    /// not numeric, or the query fails. A failed query also shows a message.
    /// </summary>
    public static double GetPricePerHour(JTDBConn.cDBConn conn, string s_perscat) {
      string ret_val = "OK"; // assume everything goes well
      double retValue = 0.0;
      try {
        DataSet ds = new DataSet();
        ret_val = conn.GetDataSet(ref ds , "t41personell_kategori", "select pris from t41personell_kategori where perskat_k = '" + SqlText(s_perscat) + "'");
        if (ret_val != "OK")
          throw new JTDBConn.cDBException(ret_val);

        if (ds.Tables["t41personell_kategori"].Rows.Count > 0) {
          // Only the first matching row is used. The string is converted with the current culture,
          // and a conversion failure falls to the general catch, giving 0.0.
          retValue = Convert.ToDouble(ds.Tables["t41personell_kategori"].Rows[0]["pris"].ToString());
        }
      } catch (JTDBConn.cDBException ex1) { 
        JTUserMessage.cUserMessage.ShowMessage(ex1.JTMessage);
      } catch (Exception /*ex2*/) {
        retValue = 0.0;
      }
      return retValue;
    }

    public static double GetCurrencyPrice(JTDBConn.cDBConn conn, double d_price) {
      // Not supported yet - just return the same. This will in the future return the same
      // amount in the selected currency - corrected with the latest exchange rate
      return d_price;
    }

    /// <summary>
    /// Looks up the article price from t45reserve_del by resdel_k. A missing row or an empty pris,
    /// which reads as "", gives 0.0 instead of a conversion error.
    /// </summary>
    public static double GetArticlePrice(JTDBConn.cDBConn conn, string s_art) {
      string ret_val = "OK"; 
      double retValue = 0.0;
      try {
        DataSet ds = new DataSet();
        ret_val = conn.GetDataSet(ref ds , "t45reserve_del", "select pris from t45reserve_del where resdel_k = '" + SqlText(s_art) + "'");
        if (ret_val != "OK")
          throw new JTDBConn.cDBException(ret_val);
        if (ds.Tables["t45reserve_del"].Rows.Count>0 && ds.Tables["t45reserve_del"].Rows[0]["pris"].ToString().Length > 0) { 
          retValue = Convert.ToDouble(ds.Tables["t45reserve_del"].Rows[0]["pris"].ToString());
        } else {
          retValue = 0.0;
        }
      } catch (JTDBConn.cDBException ex1) { 
        JTUserMessage.cUserMessage.ShowMessage(ex1.JTMessage);
      } catch (Exception /*ex2*/) {
        retValue = 0.0;
      }
      return retValue;
    }
    /// <param name="conn">The database connection</param>
    /// <param name="s_area">The code of the area</param>
    /// <returns>Returns the code/name pair of the area</returns>
    public static string GetAreaName(JTDBConn.cDBConn conn, string s_area) {
      string ret_val = "OK";
      string area_desc = "";
      int tmpCnt=1;
      string tmpName="k1";
      
      try {
        // For the EBL code plan the area key is several level columns joined with dots. For
        // example, with NoOfEquipLevels 8, tmpCnt is 3 and the expression becomes "k1 || '.' || k2
        // || '.' || k3", queried at nivaa 3. Other plans compare k1 alone at nivaa 1.
        if (JTLib.cStartData.CodePlanName == "EBL") {
          tmpCnt = JTLib.cStartData.NoOfEquipLevels-5;
          if (tmpCnt>1){
             for (int Cntr=2;Cntr<(tmpCnt+1);Cntr++){
               tmpName = tmpName + " || '.' || k"+Cntr.ToString();
             }
          }
          
        }

        ret_val = conn.GetText("select navn from utstyr where nivaa = "+tmpCnt.ToString()+"and "+tmpName+" = '"+SqlText(s_area)+"'", ref area_desc);
        if (ret_val != "OK")
          throw new JTDBConn.cDBException(ret_val);
      } catch (JTDBConn.cDBException ex1) { 
        JTUserMessage.cUserMessage.ShowMessage(ex1.JTMessage);
      } catch (Exception /*ex2*/) {
        area_desc = string.Empty;
      }
      return s_area + " - " + area_desc;
    }
    /// <summary>
    /// The SQL itself joins code and name into "code - name", so the result always carries the code
    /// when a row is found.
    /// </summary>
    public static string GetArticleName(JTDBConn.cDBConn conn, string s_art) {
      string ret_val = "OK";
      string s_ret = "";
      try {
        // First, get the description
        ret_val = conn.GetText("select resdel_k || ' - ' || navn from t45reserve_del where resdel_k = '"+ SqlText(s_art) + "'", ref s_ret);
        if (ret_val != "OK")
          throw new JTDBConn.cDBException(ret_val);
      } catch (JTDBConn.cDBException ex1) { 
        JTUserMessage.cUserMessage.ShowMessage(ex1.JTMessage);
      } catch (Exception /*ex2*/) {
        s_ret = string.Empty;
      }
      return s_ret;
    }
    /// <summary>
    /// Returns the enhet column for the article, which GetResourceEstAmount appends after
    /// quantities. Returns an empty string on any non-database exception.
    /// </summary>
    public static string GetArticleUnit(JTDBConn.cDBConn conn, string s_art) {
      string ret_val = "OK";
      string s_ret = "";
      try {
        // First, get the description
        ret_val = conn.GetText("select enhet from t45reserve_del where resdel_k = '"+ SqlText(s_art) + "'", ref s_ret);
        if (ret_val != "OK")
          throw new JTDBConn.cDBException(ret_val);
      } catch (JTDBConn.cDBException ex1) { 
        JTUserMessage.cUserMessage.ShowMessage(ex1.JTMessage);
      } catch (Exception /*ex2*/) {
        s_ret = string.Empty;
      }
      return s_ret;
    }

    /// <summary>
    /// Returns true only when checkdate lies within garanti_start and garanti_slutt, both ends
    /// inclusive, on the first matching t243individ row. A null s_objid throws inside the try and
    /// gives false.
    /// </summary>
    public static bool InGuaranteePeriod(JTDBConn.cDBConn conn, string s_objid, DateTime checkdate) {
      string ret_val = "OK";
      bool b_ret = false;
      try {
        if (s_objid.Length > 0) {
          DataSet ds = new DataSet();
          ret_val = conn.GetDataSet(ref ds , "t243individ", "select garanti_start, garanti_slutt from t243individ where funksjon_objectid = " + SqlNumber(s_objid));
          if (ret_val != "OK")
            throw new JTDBConn.cDBException(ret_val);
          if (ds.Tables[0].Rows.Count > 0) {
            // An empty start date means the period starts 100 years before now, which leaves the
            // start open in practice.
            DateTime datefrom = System.DateTime.Now.AddYears(-100);
            if (ds.Tables[0].Rows[0][0].ToString().Length > 0) {
              datefrom = Convert.ToDateTime (ds.Tables[0].Rows[0][0]);
            }
            // An empty end date is also set to 100 years before now. A check date after that point
            // then fails the range test, so a missing end date gives false for current dates.
            DateTime dateto = System.DateTime.Now.AddYears(-100);
            if (ds.Tables[0].Rows[0][1].ToString().Length > 0) {
              dateto = Convert.ToDateTime (ds.Tables[0].Rows[0][1]);
            }
            if ((checkdate >= datefrom) && (checkdate <= dateto)) b_ret = true;
          }
        }
      } catch (JTDBConn.cDBException ex1) { 
        JTUserMessage.cUserMessage.ShowMessage(ex1.JTMessage);
      } catch (Exception /*ex2*/) {
      }
      return b_ret;
    }

    /// <summary>
    /// The connection status is not checked here. Whatever text GetText left in s_ret gets the code
    /// prefixed, giving "code - name".
    /// </summary>
    public static string GetToolNameFull(JTDBConn.cDBConn conn, string s_sverk_k) {
      string ret_val = "OK";
      string s_ret = "";
      try {
        // First, get the description
        ret_val = conn.GetText("select navn from t51spesial_verktoy where sverk_k = '"+ SqlText(s_sverk_k) + "'", ref s_ret);
        s_ret = s_sverk_k + " - " + s_ret;
      } catch (JTDBConn.cDBException ex1) { 
        JTUserMessage.cUserMessage.ShowMessage(ex1.JTMessage);
      } catch (Exception /*ex2*/) {
        s_ret = string.Empty;
      }
      return s_ret;
    }

    /// <summary>
    /// Default overload that returns the store name without its code.
    /// </summary>
    public static string GetStoreName(JTDBConn.cDBConn conn, string s_store) {
      return GetStoreName(conn, s_store, false);
    }
    /// <summary>
    /// Two steps: find the objid of the job in t24jobb_historikk, then name that equipment with
    /// EquipmentNameFull. All errors are swallowed, and the method returns an empty string.
    /// </summary>
    public static string GetEqNameFromJob(JTDBConn.cDBConn conn, string s_objectid) {
      string ret_val = "OK";
      string s_System = "";
      try {
        string s_Obj;
        DataTable dtObjId = new DataTable();
        // Non-numeric job ids become "= null" through SqlNumber and return no row.
        ret_val = conn.GetDataTable(ref dtObjId, "select objid from t24jobb_historikk where objectid = " + SqlNumber(s_objectid));
        if (ret_val != "OK")
          throw new JTDBConn.cDBException(ret_val);
        if (dtObjId.Rows != null) {
          if (dtObjId.Rows.Count > 0) {
            // First, get the id
            s_Obj = dtObjId.Rows[0]["objid"].ToString();
            s_System = WELDEBEX.cCommonSQL.EquipmentNameFull(conn, s_Obj);
          }
        }
      } catch (JTDBConn.cDBException ex1) { 
        ret_val = ex1.JTMessage;
      } catch (Exception ex2) {
        ret_val = ex2.Message;
      }
      return s_System;
    }
    /// <summary>
    /// Returns altjobb_k for the job, or an empty string when no row matches or any error occurs.
    /// Errors only set the local status string.
    /// </summary>
    public static string GetAltJobCodeFromJob(JTDBConn.cDBConn conn, string s_objectid) {
      string ret_val = "OK";
      string s_jobaltcode = "";
      try {
        DataTable dtObjId = new DataTable();
        ret_val = conn.GetDataTable(ref dtObjId, "select altjobb_k from t24jobb_historikk where objectid = " + SqlNumber(s_objectid));
        if (ret_val != "OK")
          throw new JTDBConn.cDBException(ret_val);
        if (dtObjId.Rows != null) {
          if (dtObjId.Rows.Count > 0) {
            s_jobaltcode = dtObjId.Rows[0]["altjobb_k"].ToString();
          }
        }
      } catch (JTDBConn.cDBException ex1) { 
        ret_val = ex1.JTMessage;
      } catch (Exception ex2) {
        ret_val = ex2.Message;
      }
      return s_jobaltcode;
    }
    public static string GetDriftsmerkFromJob(JTDBConn.cDBConn conn, string s_objectid) {
      string ret_val = "OK";
      string s_merk = "";
      try {
        DataTable dtObjId = new DataTable();
        // Joins utstyr to job history on objid, so a job whose objid has no matching equipment row
        // returns an empty string.
        ret_val = conn.GetDataTable(ref dtObjId, "select u.driftsmerk from utstyr u, t24jobb_historikk j where u.objid = j.objid and j.objectid = "+ SqlNumber(s_objectid));
        if (ret_val != "OK")
          throw new JTDBConn.cDBException(ret_val);
        if (dtObjId.Rows != null) {
          if (dtObjId.Rows.Count > 0) {
            s_merk = dtObjId.Rows[0][0].ToString();
          }
        }
      } catch (JTDBConn.cDBException ex1) { 
        ret_val = ex1.JTMessage;
      } catch (Exception ex2) {
        ret_val = ex2.Message;
      }
      return s_merk;
    }
    /// <summary>
    /// With b_showcode the database builds "reslager_k - navn"; otherwise only navn is returned.
    /// The status string from GetText is not checked.
    /// </summary>
    public static string GetStoreName(JTDBConn.cDBConn conn, string s_store, bool b_showcode) {
      string ret_val = "OK";
      string s_ret = "";
      try {
        // First, get the description
        if (b_showcode) {
          ret_val = conn.GetText("select reslager_k || ' - ' || navn from t90lager where reslager_k = '" + SqlText(s_store) + "'", ref s_ret);
        } else {
          ret_val = conn.GetText("select navn from t90lager where reslager_k = '" + SqlText(s_store) + "'", ref s_ret);
        }
      } catch (JTDBConn.cDBException ex1) { 
        JTUserMessage.cUserMessage.ShowMessage(ex1.JTMessage);
      } catch (Exception /*ex2*/) {
        s_ret = string.Empty;
      }
      return s_ret;
    }
    public static double GetResourceUnitPrice(JTDBConn.cDBConn conn, string s_restype, string s_rescode, string s_price) {
      double unitPrice = 0.0;
      // this method will return the unit price of the specified resource
      try {
        // if price is defined ... no need to find it
        if (s_price != null && s_price.Length >0 && s_price != "0") {
          unitPrice = Convert.ToDouble(s_price);
          return unitPrice;
        }
        if (s_restype == "P") {
          return GetPricePerHour(conn, s_rescode);
        } else if (s_restype == "R") {
          return GetArticlePrice(conn, s_rescode);
        } else {
          if (s_price != null && s_price.Length > 0) {
            unitPrice = Convert.ToDouble(s_price); // set the price defined from outside
          }
          return unitPrice;
        }
      } catch {
        return 0;
      }
    }

    /// <summary>
    /// The next number is max+1 within the object's rows. For example, existing numbers 1, 2 and 5
    /// give 6, and no rows gives 1 through nvl. Categories JS and M_A use resnr in
    /// t186ant_js_ressurser; every other category uses ressnr in t135ressurser.
    /// </summary>
    public static string GetResourceIndex(JTDBConn.cDBConn conn, string s_obj, string s_cat, ref int isekv) {
      // Finds the next available sequence number for the specified object in the 
      // specified category. This sequence number will be used as a part of the
      // primary key and can not be left blank.
      string ret_val = "OK";
      try {
        string sCmdString;
        if (s_cat == "JS" || s_cat == "M_A") {
          sCmdString = "select nvl(max(resnr),0) + 1 from t186ant_js_ressurser where objectid = '" + SqlText(s_obj) + "'";
          ret_val = conn.GetInteger(sCmdString,ref isekv);
          // When the query fails, isekv is forced to 1, but the failure text is still returned so
          // the caller can see that the number was not read from the database.
          if (ret_val != "OK") {
            isekv=1;
          }
        } else {
          sCmdString = "select nvl(max(ressnr),0) + 1 from t135ressurser where objectid = '" + SqlText(s_obj) + "'";
          ret_val = conn.GetInteger(sCmdString,ref isekv);
          if (ret_val != "OK") {
            isekv=1;
          }
        }
      }
      catch (JTDBConn.cDBException ex1) { 
        // Only cDBException is caught here; any other exception propagates to the caller.
        ret_val = ex1.JTMessage;
      }
      return ret_val;
    }
    
    /// <summary>
    /// Same max+1 scheme as GetResourceIndex, scoped to one firma_k and person_k pair in
    /// t219person_timer. A failure sets isekv to 1 and returns the status text.
    /// </summary>
    public static string GetPersonResIndex(JTDBConn.cDBConn conn, string s_firma, string s_person, ref int isekv) {
      // Finds the next available sequence number for the specified company and person.
      // This sequence number will be used as a part of the
      // primary key and can not be left blank.
      string ret_val = "OK";
      try {
        string sCmdString = "select nvl(max(seq),0) + 1 from t219person_timer where firma_k = '" + SqlText(s_firma) + "' and person_k = '" + SqlText(s_person) + "'";
        ret_val = conn.GetInteger(sCmdString,ref isekv);
        if (ret_val != "OK") {
          isekv=1;
        }
      }
      catch (JTDBConn.cDBException ex1) { 
        ret_val = ex1.JTMessage;
      }
      return ret_val;
    }
    /// <summary>
    /// Describes the estimated amount of a resource row. The restype column is read only for tables
    /// whose name contains t135ressurser or t186ant_js_ressurser. Rows from any other table, and
    /// types other than P and R, give an empty string.
    /// </summary>
    public static string GetResourceEstAmount(JTDBConn.cDBConn conn, DataRow drres) {
      string resAmount = string.Empty;
      if (drres != null) {
        string restype = "";
        string estSuffix = "_est";
        if (drres.Table.TableName.ToLower().IndexOf("t135ressurser") > -1 || drres.Table.TableName.ToLower().IndexOf("t186ant_js_ressurser") > -1) {
          restype = drres["restype"].ToString();
        }
        // t186ant_js_ressurser rows use the plain antall and timer columns; t135ressurser rows use
        // the antall_est and timer_est columns.
        if (drres.Table.TableName.ToLower().IndexOf("t186ant_js_ressurser") > -1) {
          estSuffix = "";
        }
        switch (restype) {
          case "P":
            // Example: antall 2 and timer 16 give "2 <TextPers>, <TextTotally> 16 <TextHours>",
            // using the application texts for the current language.
            resAmount = drres["antall" + estSuffix].ToString() + " " + JTLib.cJTApplicationText.GetUserMessage("TextPers") + ", "+JTLib.cJTApplicationText.GetUserMessage("TextTotally")+" " + drres["timer" + estSuffix].ToString() + " "+JTLib.cJTApplicationText.GetUserMessage("TextHours");
            break;
          case "R":
            // Articles show the quantity followed by the unit looked up from t45reserve_del with
            // the row's kode.
            resAmount = drres["antall" + estSuffix].ToString() + " " + GetArticleUnit(conn, drres["kode"].ToString());
            break;
          default:
            break;
        }
      }
      return resAmount;
    }

    /// <summary>
    /// Default overload that includes the code in the name.
    /// </summary>
    public static string GetResourceName(JTDBConn.cDBConn conn, string s_restype, string s_rescode) {
      return GetResourceName(conn, s_restype, s_rescode, true);
    }
    /// <summary>
    /// b_showcode affects only type P. Articles (R) and tools (S) always include their code,
    /// because GetArticleName and GetToolNameFull build "code - name". Unknown types return the
    /// code unchanged.
    /// </summary>
    public static string GetResourceName(JTDBConn.cDBConn conn, string s_restype, string s_rescode, bool b_showcode) {
      string retVal = string.Empty;
      switch (s_restype)
      {
        case "P":
          string ret_val = "OK";
          try {
            DataSet ds = new DataSet();
            // The description column is chosen at run time from LangSuffix, so the select * must
            // return a beskrivelse column for every suffix in use.
            ret_val = conn.GetDataSet(ref ds, "t41personell_kategori", "select * from t41personell_kategori where perskat_k = '" + SqlText(s_rescode) + "'");
            if (ret_val != "OK")
          throw new JTDBConn.cDBException(ret_val);

            if (ds.Tables["t41personell_kategori"].Rows.Count > 0) {
              if (b_showcode) {
                retVal = s_rescode + " - " +ds.Tables["t41personell_kategori"].Rows[0]["beskrivelse_" + JTLib.cStartData.LangSuffix].ToString(); 
              } else {
                  retVal = ds.Tables["t41personell_kategori"].Rows[0]["beskrivelse_" + JTLib.cStartData.LangSuffix].ToString();
              }
            } 
          }
          catch (JTDBConn.cDBException ex1) { 
            JTUserMessage.cUserMessage.ShowMessage(ex1.JTMessage);
          } catch (Exception /*ex2*/) {
            retVal = string.Empty;
          }
          break;
        case "R":
          retVal = GetArticleName(conn, s_rescode);
          break;
        case "S":
          retVal = GetToolNameFull(conn, s_rescode);
          break;
        default:
          retVal = s_rescode;
          break;
      }

      return retVal;
    }

    /// <summary>
    /// Codes not in the switch return unchanged. Any code containing KOSTNAD is then mapped to the
    /// MResTypeKOST text, which also overrides a switch match. A null code passes the switch but
    /// throws at the IndexOf check.
    /// </summary>
    public static string GetResourceType(JTDBConn.cDBConn conn, string s_restype) {
      // Returns the name of the resource type
      string retVal = s_restype;
      switch (s_restype) {
        case "P":
          retVal = JTLib.cJTApplicationText.GetUserMessage("MResTypeP");
          break;
        case "R":
          retVal = JTLib.cJTApplicationText.GetUserMessage("MResTypeR");
          break;
        case "S":
          retVal = JTLib.cJTApplicationText.GetUserMessage("MResTypeS");
          break;
        case "D":
          retVal = JTLib.cJTApplicationText.GetUserMessage("MResTypeD");
          break;
        case "ANMODN":
          retVal = JTLib.cJTApplicationText.GetUserMessage("MResTypeANMODN");
          break;
        case "BESTORDER":
          retVal = JTLib.cJTApplicationText.GetUserMessage("MResTypeBESTORDER");
          break;
        case "FAKTURA":
          retVal = JTLib.cJTApplicationText.GetUserMessage("MResTypeFAKTURA");
          break;
        case "ENTREPRISE":
          retVal = JTLib.cJTApplicationText.GetUserMessage("TILTAK");
          break;
      }
      if (s_restype.IndexOf("KOSTNAD") > -1) retVal = JTLib.cJTApplicationText.GetUserMessage("MResTypeKOST");
      return retVal;
    }

    /// <summary>
    /// Produces "VALUES=&lt;codes&gt;,&lt;labels&gt;", with each list separated by semicolons and
    /// ending in a % wildcard entry. Example: departments A and B give "VALUES=A;B;%,A - descA;B -
    /// descB;% - &lt;ALLDEP&gt;". With no rows the result is "VALUES=%,% - &lt;ALLDEP&gt;".
    /// </summary>
    public static string GetDepFoldersComboBoxValues(JTDBConn.cDBConn conn) {
      string strValues = "VALUES=";
      string strNames = "";
      string strVals = "";
      try {
        // Tidligere sortering på beskrivelse er endret til sortering på koden pga at
        // kriterieskjemaet er rart når prioritet skal ut i sortrekkefølge
        DataTable dtDepInfo = new DataTable();
        string ret_val = conn.GetDataTable(ref dtDepInfo, "select jobbkat_k, beskrivelse_" + JTLib.cStartData.LangSuffix + " from t23jobb_kategori where status = 'A' order by jobbkat_k");
        if (ret_val != "OK")
          throw new JTDBConn.cDBException(ret_val);

        for (int cnt = 0; cnt<dtDepInfo.Rows.Count; cnt++) {
          if (cnt == 0) {
            strVals = strVals + dtDepInfo.Rows[cnt]["jobbkat_k"].ToString();
            strNames = strNames + dtDepInfo.Rows[cnt]["jobbkat_k"].ToString() + " - " + dtDepInfo.Rows[cnt]["beskrivelse_" + JTLib.cStartData.LangSuffix].ToString();
          } else {
            strVals = strVals + ";" + dtDepInfo.Rows[cnt]["jobbkat_k"].ToString();
            strNames = strNames + ";" + dtDepInfo.Rows[cnt]["jobbkat_k"].ToString() + " - " + dtDepInfo.Rows[cnt]["beskrivelse_" + JTLib.cStartData.LangSuffix].ToString();
          }
        }
        if (strVals.Length > 0){
          strVals = strVals + ";%";
        } else {
          strVals = "%";
        }
        if (strNames.Length > 0) {
          strNames = strNames + ";% - "+JTLib.cJTApplicationText.GetUserMessage("ALLDEP");
        } else {
          strNames = "% - " + JTLib.cJTApplicationText.GetUserMessage("ALLDEP");
        }
        strValues = strValues + strVals + "," + strNames;
      } catch (JTDBConn.cDBException ex1) { 
          JTUserMessage.cUserMessage.ShowMessage(ex1.JTMessage);
      } catch (Exception /*ex2*/){
          strValues = "VALUES=%," + JTLib.cJTApplicationText.GetUserMessage("ALLDEP");
      }
      return strValues;
    }

    /// <summary>
    /// Same "VALUES=codes,labels" format as the department list, filtered by kategori, but with no
    /// % wildcard entry. No rows give "VALUES=,". A database error returns "VALUES=", and any other
    /// exception returns an empty string.
    /// </summary>
    public static string GetEqTypeComboBoxValues(JTDBConn.cDBConn conn, string s_cat) {
      string strValues = "VALUES=";
      string strNames = "";
      string strVals = "";
      try {
        DataTable dtInfo = new DataTable();
        string ret_val = conn.GetDataTable(ref dtInfo, "select utstyr_k, beskrivelse_" + JTLib.cStartData.LangSuffix + " from t77utstyr_type where kategori = '" + SqlText(s_cat) + "' order by 1");
        if (ret_val != "OK")
          throw new JTDBConn.cDBException(ret_val);

        for (int cnt = 0; cnt<dtInfo.Rows.Count; cnt++) {
          if (cnt == 0) {
            strVals = strVals + dtInfo.Rows[cnt]["utstyr_k"].ToString();
            strNames = strNames + dtInfo.Rows[cnt]["utstyr_k"].ToString() + " - " + dtInfo.Rows[cnt]["beskrivelse_" + JTLib.cStartData.LangSuffix].ToString();
          } else {
            strVals = strVals + ";" + dtInfo.Rows[cnt]["utstyr_k"].ToString();
            strNames = strNames + ";" + dtInfo.Rows[cnt]["utstyr_k"].ToString() + " - " + dtInfo.Rows[cnt]["beskrivelse_" + JTLib.cStartData.LangSuffix].ToString();
          }
        }
        strValues = strValues + strVals + "," + strNames;
      } catch (JTDBConn.cDBException ex1) { 
        JTUserMessage.cUserMessage.ShowMessage(ex1.JTMessage);
      } catch (Exception /*ex2*/){
        strValues = "";
      }
      return strValues;
    }

    /// <summary>
    /// Fills dt with columns aliased depcode and depdesc and returns the status string, which
    /// carries the error text on failure. Rows with a null status count as active.
    /// </summary>
    public static string GetAllActiveDepartment(JTDBConn.cDBConn conn, ref DataTable dt) {
      // Gets all departments that are not deleted - A = Active, null = new
      string ret_val = "OK";
      try {
        ret_val = conn.GetDataTable(ref dt, "select jobbkat_k depcode, beskrivelse_" + JTLib.cStartData.LangSuffix + " depdesc from t23jobb_kategori where (status is null or status in ('A')) order by 1");
        if (ret_val != "OK") {
          throw new JTDBConn.cDBException(ret_val); 
        }
      } catch (JTDBConn.cDBException ex1) { 
        ret_val = ex1.JTMessage;
      } catch (Exception ex2) {
        ret_val = ex2.Message;
      }
      return ret_val;
    }

    /// <summary>
    /// Returns internal persons (firma_k INTERN) with a null or A status in the given avd, ordered
    /// by person_k. Fills dt and returns the status string.
    /// </summary>
    public static string GetPersonsRelatedToDepartment(JTDBConn.cDBConn conn, string department, ref DataTable dt) {
      // Gets the internal persons related to a specific department
      string ret_val = "OK";
      try {
        ret_val = conn.GetDataTable(ref dt, "select * from t146person where firma_k = 'INTERN' and (status is null or status in ('A')) and avd = '" + SqlText(department) + "'  order by person_k");
        if (ret_val != "OK") {
          throw new JTDBConn.cDBException(ret_val); 
        }
      } catch (JTDBConn.cDBException ex1) { 
        ret_val = ex1.JTMessage;
      } catch (Exception ex2) {
        ret_val = ex2.Message;
      }
      return ret_val;
    }

    /// <summary>
    /// Returns SUBREPORT fields for the category and variant, sorted by the label column for the
    /// current language. Because &lt;&gt; never matches null in SQL, rows where vis or obligatorisk
    /// is null are left out. On any error the returned table is empty.
    /// </summary>
    public static DataTable GetSubReports(JTDBConn.cDBConn conn, string s_kategori, string s_variant) {
      // Gets all sub reports for a main report
      DataTable dtSubRep = new DataTable();
      try {
        string ret_val = conn.GetDataTable(ref dtSubRep, "select feltnavn, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr from rapportkonfig where kategori =  '" + SqlText(s_kategori) + "' and variant = '" + SqlText(s_variant) + "' and felttype = 'SUBREPORT' and vis <> 'N' and obligatorisk <> 'J' order by ledetekst_" + JTLib.cStartData.LangSuffix );
        if (ret_val != "OK") {
          throw new JTDBConn.cDBException(ret_val); 
        }
      } catch (JTDBConn.cDBException ex1) { 
        JTUserMessage.cUserMessage.ShowMessage(ex1.JTMessage);
      } catch (Exception /*ex2*/) {
        dtSubRep = new DataTable();
      }
      return dtSubRep;
    }
    /// <summary>
    /// Checks for a MAIN report definition. If none exists, it retries once with a fallback
    /// variant, written back through s_variant even when the fallback also finds nothing.
    /// s_kategori is never changed.
    /// </summary>
    public static bool CheckForReportDefinition(JTDBConn.cDBConn conn, ref string s_kategori, ref string s_variant) {
      bool b_ReportDefined = false;
      DataTable dtRepDef = new DataTable();
      try {
        string ret_val = "OK";
        ret_val = conn.GetDataTable(ref dtRepDef, "select feltnavn from rapportkonfig where felttype = 'MAIN' and vis <> 'N' and kategori = '" + SqlText(s_kategori) + "' and variant = '" + SqlText(s_variant) + "'");
        if (ret_val != "OK") {
          throw new JTDBConn.cDBException(ret_val); 
        }
        // No reports has been defined for this variant, check for "backup"
        if (dtRepDef.Rows.Count == 0) {
          // Fallback rules for category J. JSI and JSD become JSU, and any other variant starting
          // with JS becomes JSA. Other variants become STD plus their last character, for example
          // ABC becomes STDC, and STDR becomes STDA. Variants shorter than two characters, and all
          // other categories, become STD.
          if (s_kategori == "J") {
            if (s_variant.Length > 1) {
              if (s_variant.Substring(0,2) == "JS") { // Job related standard (Having a defined job)
                // Check for Innmeld, else show the standard report
                if (s_variant == "JSI" || s_variant == "JSD") {
                  s_variant = "JSU";
                } else {
                  s_variant = "JSA";
                }
              } else { // Template related - must have a defined job
                s_variant = "STD" + s_variant.Substring(s_variant.Length-1);
                if (s_variant == "STDR") s_variant = "STDA";
              }
            } else {
              s_variant = "STD";
            }
          } else {
            s_variant = "STD";
          }
          // Recheck with new info
          ret_val = "OK";
          ret_val = conn.GetDataTable(ref dtRepDef, "select feltnavn from rapportkonfig where felttype = 'MAIN' and vis <> 'N' and kategori = '" + SqlText(s_kategori) + "' and variant = '" + SqlText(s_variant) + "'");
          if (ret_val != "OK") {
            throw new JTDBConn.cDBException(ret_val); 
          }
        }
        if (dtRepDef.Rows.Count > 0) {
          b_ReportDefined = true;
        }

      } catch (JTDBConn.cDBException ex1) { 
        JTUserMessage.cUserMessage.ShowMessage(ex1.JTMessage);
      } catch (Exception /*ex2*/) {
        b_ReportDefined = false;
      }
      return b_ReportDefined;
    }
  }
}
