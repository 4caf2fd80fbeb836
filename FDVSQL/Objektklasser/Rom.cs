/*
 * Loads and saves one room row in probldrom. The constructor splits the node code into building
 * and room codes, adds the ka column and points the table's query at that single row. Save works
 * out wall area and net volume before the base save. The two static searches share one wide query
 * that adds each room's property, building, floor and flat as "name (code)" text, append the
 * search conditions, pass the text through ReplaceSQLText and load the result into a probldrom
 * table.
 */
using System;
using System.Collections;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL.Objektklasser
{
  /// <summary>
  /// Room record; ka is the gross area minus the net area, worked out in the query and shown as an
  /// extra column.
  /// </summary>
  public class Rom : cISYObject
  {
    public Rom(DatabaseHandler conn, string sCatIn, cNodeType jtNode)
      : base(conn, sCatIn, jtNode)
    {
      // The ka column is added as a double column on the in-memory probldrom table before the
      // query that returns ka is set up, and before ka is listed for display.
      AddToDataSet();
      string probldCode = "";
      string probldromCode = "";
      // The node code has the form building->room; without "->" both codes stay empty and no room
      // row matches.
      if (jtNode.NodeCode.Contains("->"))
      {
        // IndexOf finds the first "->", so "B1->R12" gives probldCode "B1" and probldromCode
        // "R12", and any later "->" stays in the room code.
        probldCode = jtNode.NodeCode.Substring(0, jtNode.NodeCode.IndexOf("->"));
        probldromCode = jtNode.NodeCode.Substring(jtNode.NodeCode.IndexOf("->") + 2);
      }

      // Quotes in the codes are doubled so each code stays inside its literal; ka is bta - nta, so
      // 120 and 100 give 20, and ka is null in SQL when either value is null.
      string mainSql = string.Format("select probldrom.*, bta - nta as ka from probldrom " +
                       "where probld_code = '{0}' and probldrom_code = '{1}'",
                       probldCode.Replace("'", "''"), probldromCode.Replace("'", "''"));

      var tableDefinition = (ISYTableDef) ht_tables["probldrom"];
      // The query is stored with the "override" prefix, in the same way as ProTrans, and ka is
      // added to the display fields so the computed value is shown.
      tableDefinition.s_sql = "override" + mainSql;
      tableDefinition.l_dsp_felter.Add("ka");

      ht_tables["probldrom"] = tableDefinition;
    }

    private void AddToDataSet()
    {
      ds_object.Tables["probldrom"].Columns.Add(new DataColumn("ka", typeof (double)));
    }

    /// <summary>
    /// On a new or edited single row, wall area = perimeter * height and net volume = nta * height;
    /// for example 40 * 2.5 = 100. A missing height or a value that cannot be converted clears the
    /// derived field.
    /// </summary>
    public override string Save()
    {
      // Derived values are only worked out when exactly one row is loaded; with no rows or several
      // rows base.Save runs without them.
      if (ds_object.Tables["probldrom"] != null && ds_object.Tables["probldrom"].Rows.Count == 1)
      {
        DataRow dataRow = ds_object.Tables["probldrom"].Rows[0];
        if (dataRow.RowState == DataRowState.Added || dataRow.RowState == DataRowState.Modified)
        {
          // ToString gives an empty string for DBNull, so a null height counts as missing here and
          // clears both derived fields.
          if (dataRow["height"].ToString().Length > 0)
          {
            if (dataRow["perimeter"].ToString().Length > 0)
            {
              try
              {
                dataRow["wall_area"] = Convert.ToDouble(dataRow["perimeter"])*Convert.ToDouble(dataRow["height"]);
              }
              catch
              {
                dataRow["wall_area"] = DBNull.Value;
              }
            }
            else
            {
              dataRow["wall_area"] = DBNull.Value;
            }

            if (dataRow["nta"].ToString().Length > 0)
            {
              try
              {
                // Net volume uses the same height, so nta 30 and height 2.5 give 75.
                dataRow["ntv"] = Convert.ToDouble(dataRow["nta"])*Convert.ToDouble(dataRow["height"]);
              }
              catch
              {
                dataRow["ntv"] = DBNull.Value;
              }
            }
            else
            {
              dataRow["ntv"] = DBNull.Value;
            }
          }
          else
          {
            dataRow["wall_area"] = DBNull.Value;
            dataRow["ntv"] = DBNull.Value;
          }
        }
      }

      return base.Save();
    }

    /// <summary>
    /// An empty or null search value returns "OK" at once and leaves dataSet unchanged; a database
    /// error is shown to the user, and its message is still returned because s_ret holds it.
    /// </summary>
    public static string SimpleSearch(DatabaseHandler databaseHandler, DataSet dataSet, string searchValue)
    {
      string s_ret = "OK";
      try
      {
        if (string.IsNullOrEmpty(searchValue))
        {
          return s_ret;
        }

        // The condition that is always true lets each search condition be added with " and ".
        string sql =
          "select probldrom.*, bta - nta as ka, 'PROBLDROM' as searchtype, null as searchdato, " +
          "'PROBLDROM' as searchkategori, " +
          "(select name || ' (' || pro_code || ')' from pro where pro.pro_code = " +
          "(select pro_code from probld where probld.probld_code = probldrom.probld_code)) as pro_name, " +
          "(select name||' ('||probld_code||')' from probld where probld_code = probldrom.probld_code) as probld_name, " +
          "(select description||' ('|| probldfloor_code||')' from probldfloor where probld_code = probldrom.probld_code " +
          "and probldfloor_code = probldrom.probldfloor_code) as probldfloor_name, " +
          "(select name||' ('||probldflat_code||')' from probldflat where probld_code = probldrom.probld_code " +
          "and probldflat_code = probldrom.probldflat_code) as probldflat_name from probldrom where ('validprobldrom' = 'validprobldrom')";
        var searchableFields = new ArrayList();
        var userQuery = new cUserQuery(databaseHandler);
        userQuery.QryList = searchableFields;

        var fieldTypes = new Hashtable();
        cDBSearch.AddOneTable(ActiveDatabase.DatabaseHandler, ref userQuery, "probldrom", ref fieldTypes);

        // When no condition can be built, searchWhere is empty and the query keeps only the
        // always-true condition, so every room is returned.
        string searchWhere = cObject.BuildSimpleSearchWhere(searchValue, userQuery, "PROBLDROM");
        
        if (!string.IsNullOrEmpty(searchWhere))
        {
          sql = sql + " and " + searchWhere;
        }

        sql = cJTGetDataLists.ReplaceSQLText(databaseHandler, sql, null, null, null, null);

        // Results go into the table named probldrom in the caller's dataSet; a failing status is
        // rethrown so that it reaches the catch below.
        s_ret = databaseHandler.GetDataSet(dataSet, "probldrom", sql);
        if (s_ret != "OK")
        {
          throw new DatabaseException(s_ret);
        }
      }
      catch (DatabaseException dbe)
      {
        cUserMessage.ShowMessage(dbe.DatabaseMessage);
      }
      return s_ret;
    }

    public static string AdvancedSearch(DatabaseHandler databaseHandler, ref DataSet dataSet,
      ArrayList searchParameters, string category, out string foundCategory)
    {
      string s_ret = "OK";
      // The found category is always the one passed in, because only rooms are searched.
      foundCategory = category;
      try
      {
        string sql =
          "select probldrom.*, bta - nta as ka, 'PROBLDROM' as searchtype, null as searchdato, " +
          "'PROBLDROM' as searchkategori, " +
          "(select name || ' (' || pro_code || ')' from pro where pro.pro_code = " +
          "(select pro_code from probld where probld.probld_code = probldrom.probld_code)) as pro_name, " +
          "(select name||' ('||probld_code||')' from probld where probld_code = probldrom.probld_code) as probld_name, " +
          "(select description||' ('|| probldfloor_code||')' from probldfloor where probld_code = probldrom.probld_code " +
          "and probldfloor_code = probldrom.probldfloor_code) as probldfloor_name, " +
          "(select name||' ('||probldflat_code||')' from probldflat where probld_code = probldrom.probld_code " +
          "and probldflat_code = probldrom.probldflat_code) as probldflat_name from probldrom where ('validprobldrom' = 'validprobldrom')";
        var fieldTypes = new Hashtable();
        // fieldTypes is passed empty here, unlike the simple search, which fills it from the table
        // columns.
        string searchWhere = cObject.BuildAdvancedSearchWhere(searchParameters, category.ToUpper(), category.ToUpper(), fieldTypes);
        
        // As in SimpleSearch, an empty condition list gives a query that returns every room.
        if (!string.IsNullOrEmpty(searchWhere))
        {
          sql = sql + " and " + searchWhere;
        }

        sql = cJTGetDataLists.ReplaceSQLText(databaseHandler, sql, null, null, null, null);

        s_ret = databaseHandler.GetDataSet(dataSet, "probldrom", sql);
        if (s_ret != "OK")
        {
          throw new DatabaseException(s_ret);
        }
      }
      catch (DatabaseException dbe)
      {
        // Errors here are returned to the caller, not shown, unlike SimpleSearch.
        s_ret = dbe.DatabaseMessage;
      }
      return s_ret;
    }
  }
}
