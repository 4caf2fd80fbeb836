/*
 * Static lookup helpers that read single values or small tables through a DatabaseHandler and turn
 * them into names, codes or status strings. Most queries are built by concatenation: text values
 * are quoted with EscapeSqlString, which doubles single quotes, and numbers go through SqlNumber.
 * Methods that return a status give "OK" or an error text. Name lookups swallow failures and fall
 * back to their input, an empty string or "0". SetParentCodes walks a source row's pro_* code
 * columns and then objid and objectid, fills a ParentCodes collection with code and name pairs,
 * and can copy the codes into a second row; GetParentCodes rebuilds that collection from XML
 * instead.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using System.Windows.Forms;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Globalization;

namespace FDVSQL
{
	public partial class cCommonSQL
  {
    /// <summary>
    /// Finds kostnadssted for s_objid and returns "OK" or an error text. It first matches s_objid
    /// as utstyr.objid. If no row matches, it treats s_objid as an objectid in t24jobb_historikk
    /// and reads kostnadssted from the utstyr rows linked there. An empty kostnadssted gives the
    /// NOCOSTPLACE message, and no row on either path gives NOCHOSENOBJ.
    /// </summary>
    public static string GetEquipAccountInfo(DatabaseHandler conn, string s_objid, ref string s_konto, ref string s_kostnadssted)
    {
      // Stays "OK" unless a query fails or a check throws; the catches below replace it with the
      // message.
      string s_ret = "OK";
      try
      {
        string s_sql = "select konto, kostnadssted from utstyr where objid = " + SqlNumber(s_objid);
        DataTable t_accounts = new DataTable();
        s_ret = conn.GetDataTable(t_accounts, s_sql);
        // GetDataTable reports failure as a non-OK text; wrapping it in DatabaseException sends it
        // to the first catch, which returns DatabaseMessage.
        if(s_ret != "OK")
          throw new 
            DatabaseException(s_ret);
        if(t_accounts.Rows.Count > 0)
        {
          // Only the first row is read. The ref value is set before the emptiness check, so on
          // NOCOSTPLACE the caller's s_kostnadssted holds an empty string.
          s_kostnadssted = t_accounts.Rows[0]["kostnadssted"].ToString();
          if(s_kostnadssted.Length == 0)
            throw(new Exception(cJTApplicationText.GetUserMessage("NOCOSTPLACE")));
        }
        else
        {
          // Fallback path: the same id is used as an objectid in job history. The subquery may
          // match several utstyr rows; only the first returned row is used.
          s_sql = "select kostnadssted from utstyr where objid in " +
            "(select objid from t24jobb_historikk where objectid = " + SqlNumber(s_objid) + ")";
          t_accounts = new DataTable();
          s_ret = conn.GetDataTable(t_accounts, s_sql);
          if(s_ret != "OK")
            throw new 
              DatabaseException(s_ret);
          if(t_accounts.Rows.Count > 0)
          {
            s_kostnadssted = t_accounts.Rows[0]["kostnadssted"].ToString();
            if(s_kostnadssted.Length == 0)
              throw(new Exception(cJTApplicationText.GetUserMessage("NOCOSTPLACE")));
          }
          else
            throw(new Exception(cJTApplicationText.GetUserMessage("NOCHOSENOBJ")));
        }
      }
      catch (DatabaseException db)
      {
        // Failed queries end here, so the caller receives the handler's message rather than the
        // exception's own text.
        s_ret = db.DatabaseMessage;
      }
      catch (Exception be)
      {
        // NOCOSTPLACE, NOCHOSENOBJ and any other failure end here, so the user-message text
        // becomes the returned status.
        s_ret = be.Message;
      }
      return s_ret;
    }

    /// <summary>
    /// Returns navn from t154aktivitetskode for the code. If the query fails or anything throws, it
    /// returns the code itself so the caller still has something to display.
    /// </summary>
    public static object GetAccountName(DatabaseHandler activeconn, string s_konto)
    {
      string s_sql;
      string s_navn = "";
      string s_ret = "OK";

      try
      {
        s_sql = "select navn from t154aktivitetskode where kode = '" + EscapeSqlString(s_konto) + "'";
        // GetText writes the value into s_navn by ref; a non-OK status is thrown so the catch
        // swaps in the fallback.
        s_ret = activeconn.GetText(s_sql, ref s_navn);
        if(s_ret != "OK")
          throw(new DatabaseException(s_ret));
      }
      catch
      {
        s_navn = s_konto;
      }
      return s_navn;
    }

    /// <summary>
    /// Same pattern as GetAccountName, but reads t153objektkode. On any failure it returns the
    /// given code unchanged.
    /// </summary>
    public static object GetCostPlaceName(DatabaseHandler activeconn, string s_kostnadssted)
    {
      string s_sql;
      string s_navn = "";
      string s_ret = "OK";

      try
      {
        s_sql = "select navn from t153objektkode where kode = '" + EscapeSqlString(s_kostnadssted) + "'";
        s_ret = activeconn.GetText(s_sql, ref s_navn);
        if(s_ret != "OK")
          throw(new DatabaseException(s_ret));
      }
      catch
      {
        s_navn = s_kostnadssted;
      }
      return s_navn;
    }

    /// <summary>
    /// Looks up t153objektkode using the code minus its last two characters, then returns "full
    /// code - navn". For example, "12345AB" looks up "12345" and returns "12345AB - " plus that
    /// name. Input shorter than two characters makes Substring throw, and the catch then returns
    /// the input unchanged.
    /// </summary>
    public static object GetObjectCodeName(DatabaseHandler activeconn, string s_kostnadssted)
    {
      string s_sql;
      string s_navn = "";
      string s_ret = "OK";

      try
      {
        s_sql = "select navn from t153objektkode where kode = '" + EscapeSqlString(s_kostnadssted.Substring(0, s_kostnadssted.Length-2)) + "'";
        s_ret = activeconn.GetText(s_sql, ref s_navn);
        if(s_ret != "OK")
          throw(new DatabaseException(s_ret));
        s_navn = s_kostnadssted + " - " + s_navn;
      }
      catch
      {
        s_navn = s_kostnadssted;
      }
      return s_navn;
    }

    /// <summary>
    /// Returns jobbspes_k for the objectid with the standard text from GetStandardSkjotselText
    /// appended. It returns an empty string when no spec row exists. Unlike its siblings, it shows
    /// errors to the user through cUserMessage and then returns an empty string.
    /// </summary>
    public static string SkjotselCode(DatabaseHandler conn, string s_objectid)
    {
      string s_ret = "OK";
      string s_skjotselkode = "";
      try
      {
        DataSet t_jobbspes = new DataSet();
        s_ret = conn.GetDataSet(t_jobbspes, "t29jobb_spesifikasjon",
          "select jobbspes_k from t29jobb_spesifikasjon " +
          "where objectid = " + SqlNumber(s_objectid));
        if(s_ret != "OK")
          throw new DatabaseException(s_ret);
        // Only the first spec row is used; the standard text is fetched only when that row exists.
        if(t_jobbspes.Tables["t29jobb_spesifikasjon"].Rows.Count > 0)
        {
          string s_stdtext = GetStandardSkjotselText(conn, s_objectid, false);
          // A "NOTVALID" result is turned into an empty suffix, so the code is returned without
          // it.
          if(s_stdtext == "NOTVALID")
            s_stdtext = "";
          s_skjotselkode = t_jobbspes.Tables["t29jobb_spesifikasjon"].Rows[0][0].ToString() + s_stdtext;
        }
      }
      catch(DatabaseException dbe)
      {
        cUserMessage.ShowMessage(dbe.DatabaseMessage);
      }
      catch(Exception e)
      {
        cUserMessage.ShowMessage(e.Message);
      }
      return s_skjotselkode;
    }

    /// <summary>
    /// Deserializes an XML string into a new ParentCodes instance and replaces the caller's
    /// reference; it does not merge into the existing object. An empty string leaves the reference
    /// unchanged. A null string throws on Length, so callers must check for null, as the string
    /// overload of SetParentCodes does. Malformed XML makes XmlSerializer throw
    /// InvalidOperationException, which is not caught here.
    /// </summary>
    public static void GetParentCodes(string s_parentcode, ref ParentCodes ht_parentcodes)
    {
      if(s_parentcode.Length > 0)
      {
        XmlSerializer serializer = new XmlSerializer(typeof(ParentCodes));
        StringReader reader = new StringReader(s_parentcode);
        XmlReaderSettings settings = new XmlReaderSettings();
        // DTD processing is prohibited and no resolver is set, so reading this string never
        // fetches external entities or resources.
        settings.DtdProcessing = DtdProcessing.Prohibit;
        settings.XmlResolver = null;
        using (XmlReader xmlReader = XmlReader.Create(reader, settings))
          ht_parentcodes = (ParentCodes) serializer.Deserialize(xmlReader);
      }
    }

    /// <summary>
    /// Picks the source for the pairs: non-empty serialized text wins. Otherwise the pairs are
    /// rebuilt from the row, with a null target row so no row is written.
    /// </summary>
    public static void SetParentCodes(DataRow dr, string s_parentcode, ref ParentCodes ht_parentcodes)
    {
      DataRow tmp_newrow = null;
      if(s_parentcode != null && s_parentcode.Length > 0)
        GetParentCodes(s_parentcode, ref ht_parentcodes);
      else
        SetParentCodes(dr, ref tmp_newrow, ref ht_parentcodes);
    }

    /// <summary>
    /// Rebuilds ht_parentcodes from dr's code columns and mirrors the codes into newrow when newrow
    /// is given. A null dr returns at once and leaves ht_parentcodes untouched. For each non-empty
    /// code it adds a code pair and a name pair, in this order: pro, probld, floor, zone, room,
    /// flat, land, ground, equipment, object. Names come from HelpClasses.GetDBText, not from a
    /// passed connection.
    /// </summary>
    public static void SetParentCodes(DataRow dr, ref DataRow newrow, ref ParentCodes ht_parentcodes)
    {
      if (dr != null)
      {
        string s_desc = "";
        string s_name = "";
        if(ht_parentcodes != null)
          ht_parentcodes.Clear();
        else
          ht_parentcodes = new ParentCodes();

        // Each target column is cleared first, so a code absent or empty in dr ends as DBNull
        // instead of keeping an earlier value. Every write checks that newrow exists and has the
        // column, so tables missing a column are skipped.
        if(newrow != null && newrow.Table.Columns.Contains("pro_code"))
          newrow["pro_code"] = DBNull.Value;
        if(newrow != null && newrow.Table.Columns.Contains("probld_code"))
          newrow["probld_code"] = DBNull.Value;
        if(newrow != null && newrow.Table.Columns.Contains("probldfloor_code"))
          newrow["probldfloor_code"] = DBNull.Value;
        if(newrow != null && newrow.Table.Columns.Contains("probldflat_code"))
          newrow["probldflat_code"] = DBNull.Value;
        if(newrow != null && newrow.Table.Columns.Contains("probldzone_code"))
          newrow["probldzone_code"] = DBNull.Value; 
        if(newrow != null && newrow.Table.Columns.Contains("probldrom_code"))
          newrow["probldrom_code"] = DBNull.Value; 
        if(newrow != null && newrow.Table.Columns.Contains("proground_code"))
          newrow["proground_code"] = DBNull.Value;
        if(newrow != null && newrow.Table.Columns.Contains("proland_code"))
          newrow["proland_code"] = DBNull.Value;

        // newrow's own objid is only ever cleared here. dr's objid and objectid are later copied
        // to parent_objid and parent_objectid.
        if(newrow != null && newrow.Table.Columns.Contains("objid"))
          newrow["objid"] = DBNull.Value;
        if(newrow != null && newrow.Table.Columns.Contains("parent_objectid"))
          newrow["parent_objectid"] = DBNull.Value;
        if(newrow != null && newrow.Table.Columns.Contains("parent_objid"))
          newrow["parent_objid"] = DBNull.Value;
        
        
        if(dr.Table.Columns.Contains("pro_code") && dr["pro_code"].ToString().Length > 0)
        {
          if(newrow != null && newrow.Table.Columns.Contains("pro_code"))
            newrow["pro_code"] = dr["pro_code"];
          ht_parentcodes.Add(new NameValuePair("pro_code", dr["pro_code"].ToString()));
          s_name = HelpClasses.GetDBText("select name from pro where pro_code = '" + EscapeSqlString(dr["pro_code"].ToString()) + "'").ToString();
          // The running " - " joined description is built alongside the pairs. The first name is
          // added without a separator.
          s_desc += (s_desc.Length == 0 ? "" : " - ") + s_name;
          ht_parentcodes.Add(new NameValuePair("pro_name", s_name));
        }
        if(dr.Table.Columns.Contains("probld_code") && dr["probld_code"].ToString().Length > 0)
        {
          // When dr has probld_code but no pro_code, the pro_code is read from probld so the pairs
          // still start at pro. If that lookup returns empty, no pro pair is added and only the
          // probld pair follows.
          if(!ht_parentcodes.ContainsKey("pro_code"))
          {
            s_name = HelpClasses.GetDBText("select pro_code from probld where probld_code = '" + EscapeSqlString(dr["probld_code"].ToString()) + "'").ToString();
            if(s_name.Length > 0)
            {
              if(newrow != null && newrow.Table.Columns.Contains("pro_code"))
                newrow["pro_code"] = s_name;
              ht_parentcodes.Add(new NameValuePair("pro_code", s_name));
              s_name = HelpClasses.GetDBText("select pro.name from pro, probld where pro.pro_code = probld.pro_code and probld.probld_code = '" + EscapeSqlString(dr["probld_code"].ToString()) + "'").ToString();
              s_desc += (s_desc.Length == 0 ? "" : " - ") + s_name;

              ht_parentcodes.Add(new NameValuePair("pro_name", s_name));
            }
          }
          if(newrow != null && newrow.Table.Columns.Contains("probld_code"))
            newrow["probld_code"] = dr["probld_code"];
          ht_parentcodes.Add(new NameValuePair("probld_code", dr["probld_code"].ToString()));
          s_name = HelpClasses.GetDBText("select name from probld where probld_code = '" + EscapeSqlString(dr["probld_code"].ToString()) + "'").ToString();
          s_desc += (s_desc.Length == 0 ? "" : " - ") + s_name;
          ht_parentcodes.Add(new NameValuePair("probld_name", s_name));
        }
        if(dr.Table.Columns.Contains("probldfloor_code") && dr["probldfloor_code"].ToString().Length > 0)
        {
          if(newrow != null && newrow.Table.Columns.Contains("probldfloor_code"))
            newrow["probldfloor_code"] = dr["probldfloor_code"];
          ht_parentcodes.Add(new NameValuePair("probldfloor_code", dr["probldfloor_code"].ToString()));
          // The floor, zone, room and flat names are looked up by dr's probld_code together with
          // their own code, so dr must also carry probld_code for these names to match.
          s_name = HelpClasses.GetDBText("select description from probldfloor where probld_code = '" + EscapeSqlString(dr["probld_code"].ToString()) + "' and probldfloor_code = '" + EscapeSqlString(dr["probldfloor_code"].ToString()) + "'").ToString();
          s_desc += (s_desc.Length == 0 ? "" : " - ") + s_name;
          ht_parentcodes.Add(new NameValuePair("probldfloor_name", s_name));
        }
        if(dr.Table.Columns.Contains("probldzone_code") && dr["probldzone_code"].ToString().Length > 0)
        {
          if(newrow != null && newrow.Table.Columns.Contains("probldzone_code"))
            newrow["probldzone_code"] = dr["probldzone_code"];
          ht_parentcodes.Add(new NameValuePair("probldzone_code", dr["probldzone_code"].ToString()));
          s_name = HelpClasses.GetDBText("select description from probldzone where probld_code = '" + EscapeSqlString(dr["probld_code"].ToString()) + "' and probldzone_code = '" + EscapeSqlString(dr["probldzone_code"].ToString()) + "'").ToString();
          s_desc += (s_desc.Length == 0 ? "" : " - ") + s_name; 
          ht_parentcodes.Add(new NameValuePair("probldzone_name", s_name));
        }
        if(dr.Table.Columns.Contains("probldrom_code") && dr["probldrom_code"].ToString().Length > 0)
        {
          if(newrow != null && newrow.Table.Columns.Contains("probldrom_code"))
            newrow["probldrom_code"] = dr["probldrom_code"];
          ht_parentcodes.Add(new NameValuePair("probldrom_code", dr["probldrom_code"].ToString()));
          s_name = HelpClasses.GetDBText("select description from probldrom where probld_code = '" + EscapeSqlString(dr["probld_code"].ToString()) + "' and probldrom_code = '" + EscapeSqlString(dr["probldrom_code"].ToString()) + "'").ToString();
          s_desc += (s_desc.Length == 0 ? "" : " - ") + s_name; 
          ht_parentcodes.Add(new NameValuePair("probldrom_name", s_name));
        }
        if(dr.Table.Columns.Contains("probldflat_code") && dr["probldflat_code"].ToString().Length > 0)
        {
          if(newrow != null && newrow.Table.Columns.Contains("probldflat_code"))
            newrow["probldflat_code"] = dr["probldflat_code"];
          ht_parentcodes.Add(new NameValuePair("probldflat_code", dr["probldflat_code"].ToString()));
          s_name = HelpClasses.GetDBText("select name from probldflat where probld_code = '" + EscapeSqlString(dr["probld_code"].ToString()) + "' and probldflat_code = '" + EscapeSqlString(dr["probldflat_code"].ToString()) + "'").ToString();
          s_desc += (s_desc.Length == 0 ? "" : " - ") + s_name; 
          ht_parentcodes.Add(new NameValuePair("probldflat_name", s_name));
        }
        if(dr.Table.Columns.Contains("proland_code") && dr["proland_code"].ToString().Length > 0)
        {
          if(newrow != null && newrow.Table.Columns.Contains("proland_code"))
            newrow["proland_code"] = dr["proland_code"];
          ht_parentcodes.Add(new NameValuePair("proland_code", dr["proland_code"].ToString()));
          // The land and ground lookups are keyed only by their own code and do not depend on
          // probld_code.
          s_name = HelpClasses.GetDBText("select description from proland where proland_code = '" + EscapeSqlString(dr["proland_code"].ToString()) + "'").ToString();
          s_desc += (s_desc.Length == 0 ? "" : " - ") + s_name; 
          ht_parentcodes.Add(new NameValuePair("proland_name", s_name));
        }
        if(dr.Table.Columns.Contains("proground_code") && dr["proground_code"].ToString().Length > 0)
        {
          if(newrow != null && newrow.Table.Columns.Contains("proground_code"))
            newrow["proground_code"] = dr["proground_code"];
          ht_parentcodes.Add(new NameValuePair("proground_code", dr["proground_code"].ToString()));
          s_name = HelpClasses.GetDBText("select name from proground where proground_code = '" + EscapeSqlString(dr["proground_code"].ToString()) + "'").ToString();
          s_desc += (s_desc.Length == 0 ? "" : " - ") + s_name; 
          ht_parentcodes.Add(new NameValuePair("proground_name", s_name));
        }
  

        // An objid of "0" counts as absent, just like an empty one. The id is stored under
        // equipment_code and copied into newrow's parent_objid.
        if(dr.Table.Columns.Contains("objid") && dr["objid"].ToString().Length > 0 && dr["objid"].ToString() != "0")
        {
          if(newrow != null && newrow.Table.Columns.Contains("parent_objid"))
            newrow["parent_objid"] = dr["objid"];
          ht_parentcodes.Add(new NameValuePair("equipment_code", dr["objid"].ToString()));
          s_name = HelpClasses.GetDBText("select navn from utstyr where objid = " + SqlNumber(dr["objid"].ToString())).ToString();
          // When the equipment has no navn, the name falls back to the objgrptype description in
          // the current language, joined on objgrp_code and objgrp_type.
          if (s_name.Length == 0)
            s_name = HelpClasses.GetDBText("select o.description_" + cStartData.LangSuffix + " from utstyr u, objgrptype o where o.objgrp_code = u.objgrp_code and o.objgrp_type = u.objgrp_type and u.objid = " + SqlNumber(dr["objid"].ToString())).ToString();
          s_desc += (s_desc.Length == 0 ? "" : " - ") + s_name;
          ht_parentcodes.Add(new NameValuePair("equipment_name", s_name));
        }
        // Same rule as objid: an objectid of "0" or empty is skipped, and a present one goes to
        // object_code and parent_objectid.
        if(dr.Table.Columns.Contains("objectid") && dr["objectid"].ToString().Length > 0 && dr["objectid"].ToString() != "0")
        {
          if(newrow != null && newrow.Table.Columns.Contains("parent_objectid"))
            newrow["parent_objectid"] = dr["objectid"];
          ht_parentcodes.Add(new NameValuePair("object_code", dr["objectid"].ToString()));
          s_name = HelpClasses.GetDBText("select navn from objekter where objectid = " + SqlNumber(dr["objectid"].ToString())).ToString();
          s_desc += (s_desc.Length == 0 ? "" : " - ") + s_name;
          ht_parentcodes.Add(new NameValuePair("object_name", s_name));
        }
      }
    }

    /// <summary>
    /// Copies objid from the equipment row into the object row. It does nothing when either row is
    /// null or either table lacks an objid column.
    /// </summary>
    public static void SetEquipmentCode(DataRow equipmentDataRow, DataRow objectDataRow)
    {
      if (equipmentDataRow == null || objectDataRow == null)
        return;

      if (equipmentDataRow.Table.Columns.Contains("objid") && objectDataRow.Table.Columns.Contains("objid"))
        objectDataRow["objid"] = equipmentDataRow["objid"];
    }

    /// <summary>
    /// The value passed as s_objectid is matched against utstyr.objid. Any failure returns an empty
    /// string.
    /// </summary>
    public static string GetContractName(DatabaseHandler conn, string s_objectid)
    {
      string s_ret = "OK";
      string s_revarnavn = "";
      try
      {
        s_ret = conn.GetText("select navn from utstyr where objid = " + SqlNumber(s_objectid), ref s_revarnavn);
        if(s_ret != "OK")
          throw(new DatabaseException(s_ret));
      }
      catch
      {
        s_revarnavn = "";
      }
      return s_revarnavn;
    }

    /// <summary>
    /// Returns person_t for a person and firm pair. An empty firm means "INTERN". Both a "NOTVALID"
    /// result and any failure fall back to the person code; a null firm throws on Length and takes
    /// the same fallback.
    /// </summary>
    public static object GetPersonName(DatabaseHandler conn, string s_per, string s_firm)
    {
      string s_ret = "OK";
      string s_name = "";

      try
      {
        if(s_firm.Length == 0)
          s_firm = "INTERN";
        s_ret = conn.GetText("select person_t from t146person where person_k = '" + EscapeSqlString(s_per) + "' and firma_k = '" + EscapeSqlString(s_firm) + "'", ref s_name);
        if(s_ret != "OK")
          throw(new DatabaseException(s_ret));
        if(s_name == "NOTVALID")		  
          s_name = s_per;
      }
      catch
      {
        s_name = s_per;
      }
      return s_name;
    }

    /// <summary>
    /// Looks the person up by objectid. Errors are swallowed, and s_name starts as an empty string.
    /// </summary>
    public static object GetPersonNameFromObjectID(DatabaseHandler conn, string sobjid)
    {
      string s_ret = "OK";
      string s_name = "";

      try
      {
        s_ret = conn.GetText("select person_t from t146person where objectid = " + SqlNumber(sobjid), ref s_name);
        if(s_ret != "OK")
          throw(new DatabaseException(s_ret));
      }
      catch
      {
      }

      return s_name;
    }

    /// <summary>
    /// The current user comes from cStartData.JTUser and is matched on brukerid; failures are
    /// ignored.
    /// </summary>
    public static object GetPersonNameFromUserID(DatabaseHandler conn)
    {
      string s_ret = "OK";
      string s_name = "";

      try
      {
        s_ret = conn.GetText("select person_t from t146person where brukerid = '" + EscapeSqlString(cStartData.JTUser) + "'", ref s_name);
        if(s_ret != "OK")
          throw(new DatabaseException(s_ret));
      }
      catch{}

      return s_name;
    }

    /// <summary>
    /// Reads ansvarlig_person from the spec row of the given objectid; failures are ignored.
    /// </summary>
    public static object GetPersonResponsibleForAOS(DatabaseHandler conn, string objectid)
    {
      string s_ret = "OK";
      string s_name = "";

      try
      {
        s_ret = conn.GetText("select ansvarlig_person from t29jobb_spesifikasjon where objectid = " + SqlNumber(objectid), ref s_name);
        if(s_ret != "OK")
          throw(new DatabaseException(s_ret));
      }
      catch{}

      return s_name;
    }

    /// <summary>
    /// Returns avd for the current user, with "NOTVALID" mapped to an empty string and errors
    /// swallowed.
    /// </summary>
    public static object GetDepartmentFromUserID(DatabaseHandler conn)
    {
      string s_ret = "OK";
      string s_dep = "";
      try
      {
        s_ret = conn.GetText("select avd from t146person where brukerid = '" + EscapeSqlString(cStartData.JTUser) + "'", ref s_dep);
        if(s_ret != "OK")
          throw(new DatabaseException(s_ret));
        if(s_dep == "NOTVALID")
          s_dep = "";
      }
      catch{}
      return s_dep;
    }

    /// <summary>
    /// Returns the person's objectid as a string inside an object. Both "NOTVALID" and any failure
    /// give "0", and an empty firm means "INTERN" as in GetPersonName.
    /// </summary>
    public static object GetPersonResourceId(DatabaseHandler conn, string s_per, string s_firm)
    {
      string s_ret = "OK";
      string s_id = "0";

      try
      {
        if(s_firm.Length == 0)
          s_firm = "INTERN";
        s_ret = conn.GetText("select objectid from t146person where person_k = '" + EscapeSqlString(s_per) + "' and firma_k = '" + EscapeSqlString(s_firm) + "'", ref s_id);
        if(s_ret != "OK")
          throw(new DatabaseException(s_ret));
        if(s_id == "NOTVALID")
          s_id = "0";
      }
      catch
      {
        s_id = "0";
      }
      return s_id;
    }

    /// <summary>
    /// Returns epost for the person and firm pair, or an empty string on failure. Unlike
    /// GetPersonName, a "NOTVALID" result is not remapped here.
    /// </summary>
    public static string GetPersonEmailAdd(DatabaseHandler conn, string s_per, string s_firm)
    {
      string s_ret = "OK";
      string s_name = "";

      try
      {
        if(s_firm.Length == 0)
          s_firm = "INTERN";
        s_ret = conn.GetText("select epost from t146person where person_k = '" + EscapeSqlString(s_per) + "' and firma_k = '" + EscapeSqlString(s_firm) + "'", ref s_name);
        if(s_ret != "OK")
          throw(new DatabaseException(s_ret));
      }
      catch
      {
        s_name = "";
      }
      return s_name;
    }

    /// <summary>
    /// Reads navn from t11bruker; on failure the user id itself is returned.
    /// </summary>
    public static string GetJTUserName(DatabaseHandler conn, string s_userid)
    {
      string s_ret = "OK";
      string s_name = "";

      try
      {
        s_ret = conn.GetText("select navn from t11bruker where brukerid = '" + EscapeSqlString(s_userid) + "'", ref s_name);
        if(s_ret != "OK")
          throw(new DatabaseException(s_ret));
      }
      catch
      {
        s_name = s_userid;
      }
      return s_name;
    }

    /// <summary>
    /// Sets s_rev to the highest rev of the document plus one and returns "OK" or an error text.
    /// For example, existing revs 0, 1 and 2 give max 2, so s_rev becomes "3". s_rev is written
    /// only on success; on failure it keeps the caller's value.
    /// </summary>
    internal static string GetNewRevisionNumber(DatabaseHandler activeconn, string s_obj, ref string s_rev)
    {
      string s_ret = "OK";

      try
      {
        int li_dokrev = -1;
        string s_sql = 
          "select max(rev) from t250dok_dokument " +
          "where dok_objectid = " + SqlNumber(s_obj);
        s_ret = activeconn.GetInteger(s_sql, ref li_dokrev);
        if(s_ret != "OK")
          throw(new DatabaseException(s_ret));
        li_dokrev += 1;
        s_rev = li_dokrev.ToString();
      }
      catch (DatabaseException db)
      {
        s_ret = db.DatabaseMessage;
      }
      catch (Exception be)
      {
        s_ret = be.Message;
      }
      return s_ret;
    }

    /// <summary>
    /// Fills dt with rows from jtmaltall joined to jtmaltallstyper for one or more mttype values,
    /// and returns "OK" or an error text. The mttype column in the result is the type's description
    /// in the current language, and rows are ordered by mttype and then sortering.
    /// </summary>
    public static string GetKPIDataForChart(DatabaseHandler conn, string s_maaltalltype, ref DataTable dt)
    {
      string s_ret = "OK";
      try
      {
        ArrayList arr_maaltalltype = new ArrayList();
        string s_maaltalltypeparm = "";
        
        // Quoted input is split into the pieces between each pair of quotes. For example,
        // "'A','B'" gives A and B. An unpaired trailing quote is dropped, so "'A','B" gives only
        // A. Input without quotes is used whole as a single value.
        if(s_maaltalltype.IndexOf("'") > -1)
        {
          int li_index1 = s_maaltalltype.IndexOf("'");
          int li_index2 = s_maaltalltype.IndexOf("'", li_index1+1);
          while(li_index1 > -1 && li_index2 > -1)
          {
            arr_maaltalltype.Add(s_maaltalltype.Substring(li_index1+1, li_index2-li_index1-1));
            li_index1 = s_maaltalltype.IndexOf("'", li_index2+1);
            if(li_index1 > -1)
              li_index2 = s_maaltalltype.IndexOf("'", li_index1+1);
            else
              li_index2 = -1;
          }
        }
        else
          arr_maaltalltype.Add(s_maaltalltype);
        string s_sql = "";
        // A single value containing % becomes a LIKE pattern. For example, "'KPI%'" matches every
        // mttype starting with KPI. With two or more values, a % is compared literally inside IN.
        if(arr_maaltalltype.Count == 1 && arr_maaltalltype[0].ToString().IndexOf("%") > -1)
        {
          s_maaltalltypeparm = "'" + EscapeSqlString(arr_maaltalltype[0].ToString()) + "'";
          s_sql = "select t.beskrivelse_" + cStartData.LangSuffix + " as mttype, m.sortering, m.verdi_tall, m.verdi_tekst_no, m.verdi_tekst_en, m.verdi_tekst_se, m.verdi_tekst_de, m.verdi_tekst_es, m.verdi_tekst_fr, m.verdi_dato from jtmaltall m, jtmaltallstyper t where m.mttype = t.mttype and m.mttype like " + s_maaltalltypeparm + " order by m.mttype, m.sortering";
        }
        else
        {
          // Builds a comma-separated quoted list. For example, A and B become 'A', 'B' for the IN
          // clause.
          for(int i= 0; i < arr_maaltalltype.Count; i++)
          {
            if(s_maaltalltypeparm.Length == 0)
              s_maaltalltypeparm += "'" + EscapeSqlString(arr_maaltalltype[i].ToString()) + "'";
            else
              s_maaltalltypeparm += ", '" + EscapeSqlString(arr_maaltalltype[i].ToString()) + "'";
          }
          s_sql = "select t.beskrivelse_" + cStartData.LangSuffix + " as mttype, m.sortering, m.verdi_tall, m.verdi_tekst_no, m.verdi_tekst_en, m.verdi_tekst_se, m.verdi_tekst_de, m.verdi_tekst_es, m.verdi_tekst_fr, m.verdi_dato from jtmaltall m, jtmaltallstyper t where m.mttype = t.mttype and m.mttype in (" + s_maaltalltypeparm + ") order by m.mttype, m.sortering";
        }
				// dt belongs to the caller and is filled in place; a failure leaves the handler's
				// message as the returned status.
				s_ret = conn.GetDataTable(dt, s_sql);
				if(s_ret != "OK")
					throw(new DatabaseException(s_ret));
			}
			catch (DatabaseException db)
			{
				s_ret = db.DatabaseMessage;
			}
			catch (Exception be)
			{
				s_ret = be.Message;
			}
			return s_ret;
		}

    /// <summary>
    /// Makes no database call; it returns the fixed prefix followed by the id, and conn is not
    /// used.
    /// </summary>
    public static string AnalyseNavn(DatabaseHandler conn, string s_id)
    {
      return "Analyse nr. " + s_id;
    }

    /// <summary>
    /// Reads prioritet for a kode, maps "NOTVALID" to an empty string and swallows errors.
    /// </summary>
    public static string PrioritetFraSikkerhet(DatabaseHandler conn, string s_sikkerhet_k)
    {
      string s_ret = "OK";
      string s_prioritet = "";

      try
      {
        s_ret = conn.GetText("select prioritet from t268personsikkerhet where kode = '" + EscapeSqlString(s_sikkerhet_k) + "'", ref s_prioritet);
        if(s_ret != "OK")
          throw(new DatabaseException(s_ret));
        if(s_prioritet == "NOTVALID")
          s_prioritet = "";
      }
      catch
      {
      }
      return s_prioritet;
    }

    /// <summary>
    /// Returns levnavn for the supplier linked through t155konteringsbilag to the given
    /// bilagsnummer. Quotes in s_val are doubled, so it always stands as a single value inside IN.
    /// Only the first row is used, and failures give an empty string.
    /// </summary>
    public static string GetInvoiceSupplier(DatabaseHandler conn, string s_val)
    {
      string s_leverandor = "";

      try
      {
        string s_ret = "OK";
        DataTable t_dsinvoice = new DataTable();
        s_ret = conn.GetDataTable(t_dsinvoice, "select levnavn from t33leverandor where lev_k in (" +
          "select lev_k from t155konteringsbilag where bilagsnummer in ('" + EscapeSqlString(s_val) + "'))");
        if(s_ret != "OK")
          throw(new DatabaseException(s_ret));
        if(t_dsinvoice.Rows.Count > 0)
        {
          s_leverandor = t_dsinvoice.Rows[0]["levnavn"].ToString();
        }
      }
      catch{}
      return s_leverandor;
    }

    public static string GetBudgetComments(DatabaseHandler conn, DataRow dr)
    {
      string s_merknad = "";
      try
      {
        string s_ret = "OK";
        DataTable t_hentdata = new DataTable();
        // objid, aar and periode must be non-empty before querying. The other columns are read as
        // they are, and a missing column throws into the silent catch, which returns an empty
        // string.
        if (dr["objid"].ToString().Length > 0 && dr["aar"].ToString().Length > 0 && dr["periode"].ToString().Length > 0)
        {
          string sql = "select merknad from t85budsjett where objid = " + SqlNumber(dr["objid"].ToString()) + " and aar = " +
                       SqlNumber(dr["aar"].ToString()) + " and rev = '" + EscapeSqlString(dr["rev"].ToString()) + "' and periode = " +
                       SqlNumber(dr["periode"].ToString()) + " and person_k = '" + EscapeSqlString(dr["person_k"].ToString()) +
                       "' and firma_k = '" + EscapeSqlString(dr["firma_k"].ToString()) + "' and konto = '" + EscapeSqlString(dr["konto"].ToString()) +
                       "' and kostnadssted = '" + EscapeSqlString(dr["kostnadssted"].ToString()) + "'";
          s_ret = conn.GetDataTable(t_hentdata, sql);
          if (s_ret != "OK")
            throw(new DatabaseException(s_ret));
          if (t_hentdata.Rows.Count > 0)
          {
            // Non-empty merknad values are joined with " - ". For example, rows "a", "" and "b"
            // give "a - b".
            foreach (DataRow row in t_hentdata.Rows)
            {
              if (row["merknad"].ToString().Length > 0)
              {
                if (s_merknad.Length == 0)
                {
                  s_merknad = row["merknad"].ToString();
                }
                else
                {
                  s_merknad += " - " + row["merknad"].ToString();
                }
              }
            }
            
          }
        }
      }
      catch
      { }
      return s_merknad;
    }

    /// <summary>
    /// Same as GetInvoiceSupplier, but the supplier is reached through t09bestilling by bestref_k.
    /// </summary>
    public static string GetOrderSupplier(DatabaseHandler conn, string s_val)
    {
      string s_leverandor = "";

      try
      {
        string s_ret = "OK";
        DataTable t_dsleverandor = new DataTable();
        s_ret = conn.GetDataTable(t_dsleverandor, "select levnavn from t33leverandor where lev_k in (" +
          "select lev_k from t09bestilling where bestref_k in ('" + EscapeSqlString(s_val) + "'))");
        if(s_ret != "OK")
          throw(new DatabaseException(s_ret));
        if(t_dsleverandor.Rows.Count > 0)
        {
          s_leverandor = t_dsleverandor.Rows[0]["levnavn"].ToString();
        }
      }
      catch{}
      return s_leverandor;
    }

    /// <summary>
    /// Maps the person's avd to the t23jobb_kategori description in the current language. It
    /// returns an empty string when either key is empty, when no row is found or when the query
    /// fails.
    /// </summary>
    public static string GetPersonDepartment(DatabaseHandler conn, string s_firma_k, string s_person_k)
    {
      string s_avdeling = "";
      try
      {
        if(s_firma_k.Length > 0 && s_person_k.Length > 0)
        {
          string s_ret = "OK";
          DataTable t_dsdepartment = new DataTable();
          s_ret = conn.GetDataTable(t_dsdepartment, "select beskrivelse_" + cStartData.LangSuffix + " from t23jobb_kategori where jobbkat_k in (" +
            "select avd from t146person where firma_k = '" + EscapeSqlString(s_firma_k) + "' and person_k = '" + EscapeSqlString(s_person_k) + "')");
          if(s_ret != "OK")
            throw(new DatabaseException(s_ret));
          if(t_dsdepartment.Rows.Count > 0)
          {
            s_avdeling = t_dsdepartment.Rows[0][0].ToString();
          }
        }
      }
      catch{}
      return s_avdeling;
    }

    /// <summary>
    /// Convenience overload that calls the out-parameter version and discards its error text.
    /// </summary>
    public static string GetDravoRiaObjidFromText(DatabaseHandler conn, string s_code, bool b_jobs)
    {
      string s_error = "";
      return GetDravoRiaObjidFromText(conn, s_code, b_jobs, out s_error);
    }

    /// <summary>
    /// Doubles single quotes so a value can sit inside a quoted SQL literal; for example, it's
    /// becomes it''s. Null is returned as null, and string concatenation then inserts nothing, so
    /// the query compares against ''.
    /// </summary>
    private static string EscapeSqlString(string s_value)
    {
      if(s_value == null)
        return s_value;
      return s_value.Replace("'", "''");
    }
  }
}
