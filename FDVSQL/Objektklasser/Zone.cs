/*
 * Loads a single building zone from probldzone together with derived area figures, and searches
 * zones. The constructor splits the node code into building and zone codes and adds five double
 * columns to the dataset. It then replaces the table's SQL with a query that computes ka, bra and
 * three acc_ values. Both searches select the same computed columns plus search markers and
 * building and property names.
 */
namespace FDVSQL.Objektklasser
{
  using System;
  using System.Collections;
  using System.Data;

  using CommonLibraries.DatabaseManager;

  using FDVLib;


  using FDVUserMessage;

  internal class Zone : cISYObject
  {
    public Zone(DatabaseHandler databaseHandler, string objectCategory, cNodeType jtNode) : base(databaseHandler, objectCategory, jtNode)
    {
      // AddToDataSet gives probldzone the five computed columns that the overriding query returns
      // and that are registered in l_dsp_felter below.
      this.AddToDataSet();

      var probldCode = string.Empty;
      var probldzoneCode = string.Empty;
      // The node code is read as building code, "->", zone code, so B1->Z2 gives B1 and Z2. Only
      // the first "->" splits, so A->B->C gives A and B->C. Without "->" both codes stay empty and
      // the query looks for empty codes.
      if (jtNode.NodeCode.Contains("->"))
      {
        probldCode = jtNode.NodeCode.Substring(0, jtNode.NodeCode.IndexOf("->"));
        probldzoneCode = jtNode.NodeCode.Substring(jtNode.NodeCode.IndexOf("->") + 2);
      }

      // Modifiser SQL for sonetabellen slik at arealene hentes samtidig
      var overrideSql = string.Format("select probldzone.*, bta - nta as ka, p_rom + s_rom as bra, get_acc_bta_for_zone(probld_code, probldzone_code) as acc_bta, get_acc_nta_for_zone(probld_code, probldzone_code) as acc_nta, get_acc_ka_for_zone(probld_code, probldzone_code) as acc_ka from probldzone where probld_code = '{0}' and probldzone_code = '{1}'", probldCode.Replace("'", "''"), probldzoneCode.Replace("'", "''"));
      var zoneTable = (ISYTableDef ) this.ht_tables["probldzone"];
      // The s_sql value is the word override followed directly by the query, with no space
      // between.
      zoneTable.s_sql = @"override" +  overrideSql;
      zoneTable.l_dsp_felter.Add("ka");
      zoneTable.l_dsp_felter.Add("bra");
      zoneTable.l_dsp_felter.Add("acc_bta");
      zoneTable.l_dsp_felter.Add("acc_nta");
      zoneTable.l_dsp_felter.Add("acc_ka");
      this.ht_tables["probldzone"] = zoneTable;
    }

    /// <summary>
    /// Avansert sökning på sonene
    /// </summary>
    /// <param name="databaseHandler">
    /// Databasekoblingen.
    /// </param>
    /// <param name="dataSet">
    /// Datasetet som resultatet søkingen skal hentes inn i.
    /// </param>
    /// <param name="searchParameters">
    /// Listen med de ulike søkekriteriene..
    /// </param>
    /// <param name="objectCategory">
    /// Søkkategoerien.
    /// </param>
    /// <param name="foundObjectCategory">
    /// Kategorien som ble søkt i.
    /// </param>
    /// <returns>
    /// string, "OK" dersom alt gikk bra, ellers feilmelding.
    /// </returns>
    public static string AdvancedSearch(DatabaseHandler databaseHandler, ref DataSet dataSet, ArrayList searchParameters, string objectCategory, out string foundObjectCategory)
    {
      string result = "OK";
      foundObjectCategory = objectCategory;

      try
      {
        // 'validprobld' = 'validprobld' is always true, so criteria can be appended with " and",
        // and no criteria returns every zone. pro_name and probld_name read "name (code)", with
        // the property reached through the zone's building.
        var sql = "select probldzone.*, bta - nta as ka, p_rom + s_rom as bra, get_acc_bta_for_zone(probld_code, probldzone_code) as acc_bta, get_acc_nta_for_zone(probld_code, probldzone_code) as acc_nta, get_acc_ka_for_zone(probld_code, probldzone_code) as acc_ka, " +
          "'PROBLDZONE' as searchtype, null as searchdato, 'PROBLDZONE' as searchkategori, (select name || ' (' || pro_code || ')' from pro where pro.pro_code = (select pro_code from probld where probld.probld_code = probldzone.probld_code)) as pro_name, (select name || ' (' || probld_code || ')' from probld where probld_code = probldzone.probld_code) as probld_name from probldzone where ('validprobld' = 'validprobld')";
        var overrideFields = new Hashtable();
        var whereClause = cObject.BuildAdvancedSearchWhere(searchParameters, objectCategory.ToUpper(), objectCategory.ToUpper(), overrideFields);

        if (!string.IsNullOrEmpty(whereClause))
        {
          sql = $"{sql} and {whereClause}";
        }

        sql = cJTGetDataLists.ReplaceSQLText(databaseHandler, sql);

        result = databaseHandler.GetDataSet(dataSet, "probldzone", sql);
        if (result != "OK")
        {
          throw new DatabaseException(result);
        }
      }
      catch (DatabaseException ex)
      {
        // Errors are returned to the caller, not shown to the user.
        result = ex.DatabaseMessage;
      }

      return result;
    }

    /// <summary>
    /// Enkelt søk på romområder.
    /// </summary>
    /// <param name="databaseHandler">Databasekoblingen som skal brukes.</param>
    /// <param name="dataSet">Datasettet som resultatet av søket skal returneres i.</param>
    /// <param name="searchValue">Tekststrengen som skal søkes etter.</param>
    /// <returns>Returnerer "OK" dersom søket gikk bra, ellers en feilmelding.</returns>
    public static string SimpleSearch(DatabaseHandler databaseHandler, ref DataSet dataSet, string searchValue)
    {
      var result = "OK";
      try
      {
        // Null or empty search text returns "OK" without a query.
        if (string.IsNullOrEmpty(searchValue))
        {
          return result;
        }

        var sql = "select probldzone.*, bta - nta as ka, p_rom + s_rom as bra, get_acc_bta_for_zone(probld_code, probldzone_code) as acc_bta, get_acc_nta_for_zone(probld_code, probldzone_code) as acc_nta, get_acc_ka_for_zone(probld_code, probldzone_code) as acc_ka, " +
          "'PROBLDZONE' as searchtype, null as searchdato, 'PROBLDZONE' as searchkategori, (select name || ' (' || pro_code || ')' from pro where pro.pro_code = (select pro_code from probld where probld.probld_code = probldzone.probld_code)) as pro_name, (select name || ' (' || probld_code || ')' from probld where probld_code = probldzone.probld_code) as probld_name from probldzone where ('validprobld' = 'validprobld')";

        var query = new cUserQuery(databaseHandler) { QryList = new ArrayList() };
        var qryFields = new Hashtable();
        cDBSearch.AddOneTable(ActiveDatabase.DatabaseHandler, ref query, "probldzone", ref qryFields);
        var whereClause = cObject.BuildSimpleSearchWhere(searchValue, query, "PROBLDZONE");

        // If the builder returns nothing, the query still runs and returns every zone.
        if (!string.IsNullOrEmpty(whereClause))
        {
          sql = string.Format("{0} and {1}", sql, whereClause);
        }

        sql = cJTGetDataLists.ReplaceSQLText(databaseHandler, sql);

        result = databaseHandler.GetDataSet(dataSet, "probldzone", sql);
        if (result != "OK")
        {
          throw new DatabaseException(result);
        }
      }
      catch (DatabaseException ex)
      {
        // The error is shown to the user and, since result already holds it, returned as well.
        cUserMessage.ShowMessage(ex.DatabaseMessage);
      }

      return result;
    }

    private void AddToDataSet()
    {
      // These five double columns match the computed aliases in the override and search queries.
      ds_object.Tables["probldzone"].Columns.Add(new DataColumn("ka", typeof(Double)));
      ds_object.Tables["probldzone"].Columns.Add(new DataColumn("bra", typeof(Double)));
      ds_object.Tables["probldzone"].Columns.Add(new DataColumn("acc_bta", typeof(Double)));
      ds_object.Tables["probldzone"].Columns.Add(new DataColumn("acc_nta", typeof(Double)));
      ds_object.Tables["probldzone"].Columns.Add(new DataColumn("acc_ka", typeof(Double)));
    }
  }
}
