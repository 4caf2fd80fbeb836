/*
 * Loads and saves one uteanl record and adds land property features around it. These are deletion
 * of a property with its dependent rows, simple and advanced proland searches, and an email when
 * the status changes. GetData records land_property_status_code as loaded, and Save compares it
 * after a successful base save, sending the email only when it differs.
 * SubstitutePlaceholdersWithObjectInformation fills message placeholders from the same uteanl row.
 * The constructor extends the ground property table with ten extra columns before any data is
 * read.
 */
namespace FDVSQL.Objektklasser
{
  using System;
  using System.Collections;
  using System.Data;
  using System.Linq;

  using CommonLibraries.DatabaseManager;

  using FDVLib;

  using FDVUserMessage;

  using HyperDocIntegration;

  using JobPlanGeneration;

  public class UteAnlegg : cISYObject
  {
    /// <summary>
    /// Holds the status code as last read by GetData or last saved; Save compares against it so
    /// that one change sends one email.
    /// </summary>
    private string prevLandPropertyStatus = "";

    public UteAnlegg(DatabaseHandler conn, string s_cat_in, cNodeType jtnode)
      : base(conn, s_cat_in, jtnode)
    {
      this.neededmodulepriv = "EBA";

      // AddToDataSet relies on the base constructor having built ds_object. The column names it
      // adds match the ten names registered in the table definition below.
      this.AddToDataSet();

      // Modifiser SQL for eiendomstabellen slik at eiendomsnavnet hentes samtidig
      ISYTableDef eiendomstabell = (ISYTableDef)this.ht_tables["land_property_ground_property"];
      // The same ten names go into the table definition's l_dsp_felter list, so the definition and
      // the added dataset columns line up; renaming one side alone breaks that match.
      eiendomstabell.l_dsp_felter.Add("ssid");
      eiendomstabell.l_dsp_felter.Add("komm");
      eiendomstabell.l_dsp_felter.Add("gnr");
      eiendomstabell.l_dsp_felter.Add("bnr");
      eiendomstabell.l_dsp_felter.Add("snr");
      eiendomstabell.l_dsp_felter.Add("fnr");
      eiendomstabell.l_dsp_felter.Add("name");
      eiendomstabell.l_dsp_felter.Add("area");
      eiendomstabell.l_dsp_felter.Add("property_area");
      eiendomstabell.l_dsp_felter.Add("stated_area");
      this.ht_tables["land_property_ground_property"] = eiendomstabell;
    }

    public override void GetData(string nodecode)
    {
      // base.GetData fills the tables first; row 0 of uteanl must then exist, or reading the
      // status throws.
      base.GetData(nodecode);

      // Huske status når vi hentet inn for å sjekke om den blir endret ved lagring
      this.prevLandPropertyStatus = ds_object.Tables["uteanl"].Rows[0]["land_property_status_code"].ToString();
    }

    public void UpdateTreeList()
    {
      // Clearing first means the reload for the current sobjectid starts from an empty tre table.
      this.ds_object.Tables["tre"].Clear();
      this.GetData(this.sobjectid, "tre");
    }

    public string LandPropertyCode
    {
      get
      {
        // Reads row 0 of uteanl, so it throws when no record is loaded.
        return ds_object.Tables["uteanl"].Rows[0]["proland_code"].ToString();
      }
    }

    private void AddToDataSet()
    {
      // area, property_area and stated_area are typed double; the other seven columns are strings.
      ds_object.Tables["land_property_ground_property"].Columns.Add(new DataColumn("ssid", typeof(String)));
      ds_object.Tables["land_property_ground_property"].Columns.Add(new DataColumn("komm", typeof(String)));
      ds_object.Tables["land_property_ground_property"].Columns.Add(new DataColumn("gnr", typeof(String)));
      ds_object.Tables["land_property_ground_property"].Columns.Add(new DataColumn("bnr", typeof(String)));
      ds_object.Tables["land_property_ground_property"].Columns.Add(new DataColumn("snr", typeof(String)));
      ds_object.Tables["land_property_ground_property"].Columns.Add(new DataColumn("fnr", typeof(String)));
      ds_object.Tables["land_property_ground_property"].Columns.Add(new DataColumn("name", typeof(String)));
      ds_object.Tables["land_property_ground_property"].Columns.Add(new DataColumn("area", typeof(double)));
      ds_object.Tables["land_property_ground_property"].Columns.Add(new DataColumn("property_area", typeof(double)));
      ds_object.Tables["land_property_ground_property"].Columns.Add(new DataColumn("stated_area", typeof(double)));
    }

    /// <summary>
    /// Sletter eiendommen med omliggende.
    /// </summary>
    /// <param name="landPropertyCode">
    /// Koden til eiendommen.
    /// </param>
    public static void DeleteLandProperty(string landPropertyCode)
    {
      try
      {
        // All four deletes run in one transaction on the shared handler, with dependent rows first
        // and proland last.
        var result = ActiveDatabase.DatabaseHandler.BeginTransaction();
        if (result != "OK")
        {
          throw new DatabaseException(result);
        }

        // A null code formats as an empty literal, so the deletes then target rows whose code is
        // empty.
        var safeCode = landPropertyCode == null ? null : landPropertyCode.Replace("'", "''");

        // Slett alle relasjoner mellom utomhusplanen og dokumenter/bilder
        var sql = string.Format("delete from objekt_rel_tekst where kode_1 = '{0}' and (reltype = 'UTEANL_DOC' or reltype = 'UTEANL_IMAGE')", safeCode);
        HelpClasses.ExecuteNonQuery(ActiveDatabase.DatabaseHandler, sql);

        // Slett tilhørende eiendom(mer).
        sql = string.Format("delete from land_property_ground_property where land_property_code = '{0}'", safeCode);
        // Failure statuses from the two RunDeleteCommand calls and from Commit are turned into
        // DatabaseException, so one catch path handles them.
        result = HelpClasses.RunDeleteCommand(sql);
        if (result != "OK")
        {
          throw new DatabaseException(result);
        }

        // Slett tilhørende merknadstekst
        sql = string.Format("delete from remark where pk_1_value = '{0}' and table_name = 'PROLAND'", safeCode);
        result = HelpClasses.RunDeleteCommand(sql);
        if (result != "OK")
        {
          throw new DatabaseException(result);
        }

        // Og tilslutt slett utomhusplanen
        sql = string.Format("delete from proland where proland_code = '{0}'", safeCode);
        HelpClasses.ExecuteNonQuery(ActiveDatabase.DatabaseHandler, sql);

        result = ActiveDatabase.DatabaseHandler.Commit();
        if (result != "OK")
        {
          throw new DatabaseException(result);
        }
      }
      catch (DatabaseException)
      {
        // Any failure rolls back the transaction and rethrows the same exception, so callers see
        // the original error.
        ActiveDatabase.DatabaseHandler.Rollback();
        throw;
      }
      catch (Exception)
      {
        ActiveDatabase.DatabaseHandler.Rollback();
        throw;
      }
    }

    /// <summary>
    /// Builds an AND of equality tests from each non-empty part, each prefixed with a space. For
    /// komm "0301", gnr "12" and the rest empty, the query becomes select proground_code from
    /// proground where komm = '0301' and gnr = '12'. With every part empty there is no where
    /// clause. Only the first returned row is used, and null comes back when nothing matches.
    /// </summary>
    private string GetProgroundCode(string komm, string gnr, string bnr, string fnr, string snr)
    {
      var sql = "select proground_code from proground";
      var whereClause = string.Empty;
      if (!string.IsNullOrEmpty(komm))
      {
        if (!string.IsNullOrEmpty(whereClause))
        {
          whereClause += " and";
        }
        whereClause += string.Format(" komm = '{0}'", komm.Replace("'", "''"));
      }
      if (!string.IsNullOrEmpty(gnr))
      {
        if (!string.IsNullOrEmpty(whereClause))
        {
          whereClause += " and";
        }
        whereClause += string.Format(" gnr = '{0}'", gnr.Replace("'", "''"));
      }
      if (!string.IsNullOrEmpty(bnr))
      {
        if (!string.IsNullOrEmpty(whereClause))
        {
          whereClause += " and";
        }
        whereClause += string.Format(" bnr = '{0}'", bnr.Replace("'", "''"));
      }
      if (!string.IsNullOrEmpty(fnr))
      {
        if (!string.IsNullOrEmpty(whereClause))
        {
          whereClause += " and";
        }
        whereClause += string.Format(" fnr = '{0}'", fnr.Replace("'", "''"));
      }
      if (!string.IsNullOrEmpty(snr))
      {
        if (!string.IsNullOrEmpty(whereClause))
        {
          whereClause += " and";
        }
        whereClause += string.Format(" snr = '{0}'", snr.Replace("'", "''"));
      }

      if (!string.IsNullOrEmpty(whereClause))
      {
        sql = string.Format("{0} where{1}", sql, whereClause);
      }

      var dataTable = HelpClasses.GetDataTable(sql);
      if (dataTable.Rows.Count > 0)
      {
        return dataTable.Rows[0]["proground_code"].ToString();
      }

      return null;
    }

    public override string Save()
    {
      try
      {
        // base.Save runs first; the status check and email happen only when it returned "OK" and a
        // uteanl row exists.
        var ret = base.Save();
        if (ret == "OK" && ds_object.Tables["uteanl"] != null && ds_object.Tables["uteanl"].Rows.Count > 0)
        {
          var currentLandPropertyStatus = ds_object.Tables["uteanl"].Rows[0]["land_property_status_code"].ToString();
          if (currentLandPropertyStatus != prevLandPropertyStatus)
          {
            this.SendStatusChangedEmail();
            // Updating the remembered status means saving again without a new change sends no
            // second email.
            prevLandPropertyStatus = currentLandPropertyStatus;
          }
        }

        return ret;
      }
      catch (DatabaseException ex)
      {
        // Exceptions are returned as text instead of thrown: DatabaseMessage for database errors
        // and Message for everything else.
        return ex.DatabaseMessage;
      }
      catch (Exception ex)
      {
        return ex.Message;
      }
    }

    protected override void SubstitutePlaceholdersWithObjectInformation(ref string subject, ref string body)
    {
      // With no uteanl row, subject and body are left unchanged.
      if (ds_object.Tables["uteanl"] != null && ds_object.Tables["uteanl"].Rows.Count > 0)
      {
        var ds = ds_object.Tables["uteanl"].Rows[0];
        // created_date is cast straight to DateTime, so a DBNull there throws; a DBNull
        // modified_date yields an empty string for #endretdato#.
        var createdDateStr = ((DateTime)ds["created_date"]).ToString(cStartData.LangDateFormat);
        var changedDateStr = ds["modified_date"] is DBNull ? String.Empty : ((DateTime?)ds["modified_date"]).Value.ToString(cStartData.LangDateFormat);
        var propertyManager = this.GetPropertyManager(ds["pro_code"].ToString());
        var status = this.GetLandPropertyStatus(ds["land_property_status_code"].ToString());
        var ownership = this.GetOwnership(ds["prool_code"].ToString());

        // Subject and body get the same seven placeholders from row 0; a placeholder missing from
        // the text is simply left out by Replace.
        subject = subject.Replace("#objektnr#", ds["proland_code"].ToString());
        subject = subject.Replace("#objektnavn#", ds["description"].ToString());
        subject = subject.Replace("#status#", status);
        subject = subject.Replace("#eiendforvalter#", propertyManager);
        subject = subject.Replace("#eierforhold#", ownership);
        subject = subject.Replace("#opprettetdato#", createdDateStr);
        subject = subject.Replace("#endretdato#", changedDateStr);

        body = body.Replace("#objektnr#", ds["proland_code"].ToString());
        body = body.Replace("#objektnavn#", ds["description"].ToString());
        body = body.Replace("#status#", status);
        body = body.Replace("#eiendforvalter#", propertyManager);
        body = body.Replace("#eierforhold#", ownership);
        body = body.Replace("#opprettetdato#", createdDateStr);
        body = body.Replace("#endretdato#", changedDateStr);
      }
    }

    private string GetLandPropertyStatus(string landPropStatus)
    {
      var retVal = "";
      try
      {
        var safeStatus = landPropStatus == null ? null : landPropStatus.Replace("'", "''");
        // Any exception in the lookup is swallowed and the empty string is returned, so an unknown
        // status shows as blank text.
        retVal = HelpClasses.GetDBText(string.Format("select description from land_property_status where land_property_status_code = '{0}'", safeStatus)).ToString();
      }
      catch (Exception)
      {
      }

      return retVal;
    }

    /// <summary>
    /// Enkelt sökning på eiendommene
    /// </summary>
    /// <param name="connection">
    /// Databasekoblingen.
    /// </param>
    /// <param name="dataSet">
    /// Datasetet som resultatet søkingen skal hentes inn i.
    /// </param>
    /// <param name="value">
    /// Verdi som søkingen skal foregå på.
    /// </param>
    /// <returns>
    /// Returnerer "OK" hvis alt går bra, ellers meldingsstreng.
    /// </returns>
    public static string SimpleSearch(DatabaseHandler connection, DataSet dataSet, string value)
    {
      string result = "OK";
      try
      {
        // An empty value returns "OK" with no query. dataSet is filled in place, so it needs no
        // ref.
        if (value.Length > 0)
        {
          var usrQry = new cUserQuery(ActiveDatabase.DatabaseHandler) { QryList = new ArrayList() };
          var qryFields = new Hashtable();
          cDBSearch.AddOneTable(ActiveDatabase.DatabaseHandler, ref usrQry, "proland", ref qryFields);

          var whereClause = cObject.BuildSimpleSearchWhere(value, usrQry, "PROLAND");
          if (whereClause.Length > 0)
          {
            // searchtype and searchkategori carry the category of the built user query, and
            // searchdato is always null; ReplaceSQLText is applied before the query runs.
            var strSQL = $"{prolandFields}, '{usrQry.ObjectCategory}' as searchtype, null as searchdato, '{usrQry.ObjectCategory}' as searchkategori from proland where {whereClause}";
            strSQL = cJTGetDataLists.ReplaceSQLText(ActiveDatabase.DatabaseHandler, strSQL);
            result = connection.GetDataSet(dataSet, "proland", strSQL);

            if (result != "OK")
            {
              throw new DatabaseException(result);
            }
          }
        }
      }
      catch (DatabaseException ex)
      {
        // result already holds the error text, so the user sees it and the caller receives it too.
        cUserMessage.ShowMessage(ex.DatabaseMessage);
      }
      return result;
    }

    /// <summary>
    /// Avansert sökning på eiendommene
    /// </summary>
    /// <param name="connection">
    /// Databasekoblingen.
    /// </param>
    /// <param name="dataSet">
    /// Datasetet som resultatet søkingen skal hentes inn i.
    /// </param>
    /// <param name="queryList">
    /// Listen med de ulike søkekriteriene..
    /// </param>
    /// <param name="category">
    /// Søkkategoerien.
    /// </param>
    /// <param name="foundCategory">
    /// Kategorien som ble søkt i.
    /// </param>
    /// <returns>
    /// string, "OK" dersom alt gikk bra, ellers feilmelding.
    /// </returns>
    public static string AdvancedSearch(DatabaseHandler connection, ref DataSet dataSet, ArrayList queryList, string category, out string foundCategory)
    {
      var result = "OK";
      foundCategory = category;
      try
      {
        // The constant predicate 'validproland' = 'validproland' is always true, so criteria can
        // always be appended with " and", and empty criteria return every proland row.
        var strSQL = $"{prolandFields}, '{category}' as searchtype, null as searchdato, '{category}' as searchkategori from proland where ('validproland' = 'validproland')";
        var overrideFields = new Hashtable();
        // The builder gets the category in upper case, while the searchtype and searchkategori
        // columns keep it as passed.
        var whereClause = cObject.BuildAdvancedSearchWhere(queryList, category.ToUpper(), category.ToUpper(), overrideFields);

        if (!string.IsNullOrEmpty(whereClause))
        {
          strSQL = $"{strSQL} and {whereClause}";
        }

        strSQL = cJTGetDataLists.ReplaceSQLText(ActiveDatabase.DatabaseHandler, strSQL);
        result = connection.GetDataSet(dataSet, "proland", strSQL);

        if (result != "OK")
        {
          throw new DatabaseException(result);
        }
      }
      catch (DatabaseException ex)
      {
        // Unlike SimpleSearch, errors are returned without being shown to the user; foundCategory
        // is always the category passed in.
        result = ex.DatabaseMessage;
      }

      return result;
    }

    /// <summary>
    /// A select-list prefix shared by both searches: every proland column plus display names from
    /// lookup tables. The status name joins code and description with " - ", so code A with
    /// description Open reads "A - Open". Callers append further columns and the from clause.
    /// </summary>
    public static string prolandFields = "select proland.*," +
                                         "(select name from pro where pro_code = proland.pro_code) as pro_name," +
                                         "(select group_name_lang from prolandgroup where prolandgroup_code = proland.prolandgroup_code) as prolandgroup_name," +
                                         "(select land_property_status_code || ' - ' || description from land_property_status where land_property_status_code = proland.land_property_status_code) as land_property_status_code_name," +
                                         "(select description from prolandtype where proland_type = proland.proland_type) as prolandtype_name," +
                                         "(select name from protown where protown_code = proland.protown_code) as protown_name";
  }
}
