/*
 * Searches and lists t274tiltak records, by simple or advanced criteria or through a three-level
 * tree. The tree is built from the k1, k2 and k3 columns of the utstyr rows that the records
 * reference by objid. Every query starts from SelectSQL, which adds building name, property name
 * and summed job costs to each record, and callers append a where clause or an extra join. The
 * tree method reads the equipment hierarchy level by level, and a start node decides whether it
 * returns the whole tree or only the children of one node.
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

  public class Tiltak : cISYObject
  {
    public Tiltak(DatabaseHandler conn, string s_cat_in, cNodeType jtnode): base(conn, s_cat_in, jtnode)
	  {
	  }

    /// <summary>
    /// The sevent argument is not used; the shared active database handler and the node's own
    /// ObjectCategory are passed to the base class.
    /// </summary>
    public Tiltak(cNodeType jtnode, string sevent) : base(ActiveDatabase.DatabaseHandler, jtnode.ObjectCategory, jtnode)
	  {
	  }

    /// <summary>
    /// Enkelt sökning på tiltak
    /// </summary>
    /// <param name="connection">Databasforbindelse</param>
    /// <param name="resultSet">Dataset</param>
    /// <param name="value">Søkeverdi</param>
    /// <returns>OK hvis alt gått bra</returns>
    public static string SimpleSearch(DatabaseHandler connection, ref DataSet resultSet, string value)
    {
      var result = "OK";
      try
      {
        // An empty value returns "OK" without a query and leaves resultSet as it was. A null value
        // throws from Length, and that exception is not caught here because only DatabaseException
        // is.
        if (value.Length > 0)
        {
          var usrQry = new cUserQuery(ActiveDatabase.DatabaseHandler) { QryList = new ArrayList() };
          var qryFields = new Hashtable();
          cDBSearch.AddOneTable(ActiveDatabase.DatabaseHandler, ref usrQry, "t274tiltak", ref qryFields);

          var whereClause = BuildSimpleSearchWhere(value, usrQry, "TILTAK");
          // When the where builder returns nothing, no query runs, so the call still returns "OK"
          // with no new rows.
          if (whereClause.Length > 0)
          {
            var strSQL = Tiltak.SelectSQL() + " where " + whereClause;
            result = connection.GetDataSet(resultSet, "t274tiltak", strSQL);
            if (result != "OK")
            {
              // result already holds the error text when this throws, so the catch shows it to the
              // user and the method returns that same text rather than "OK".
              throw new DatabaseException(result);
            }
          }
        }
      }
      catch (DatabaseException ex)
      {
        cUserMessage.ShowMessage(ex.DatabaseMessage);
      }
      return result;
    }

    /// <summary>
    /// Avansert sökning på tiltak
    /// </summary>
    /// <param name="connection">Databasforbindelse</param>
    /// <param name="resultSet">Dataset</param>
    /// <param name="qry_List">Søkekriterier</param>
    /// <param name="category">Søkekategori</param>
    /// <returns>OK hvis alt gått bra</returns>
    public static string AdvancedSearch(DatabaseHandler connection, ref DataSet resultSet, ArrayList qry_List, string category)
    {
      string result = "OK";
      try
      {
        // An empty criteria list skips the query and returns "OK"; errors take the same
        // show-and-return path as SimpleSearch.
        if (qry_List.Count > 0)
        {
          // category is passed for both category arguments of the shared builder.
          var whereClause = cObject.BuildAdvancedSearchWhere(qry_List, category, category);
          if (whereClause.Length > 0)
          {
            var strSQL = string.Format("{0} where {1}", SelectSQL(), whereClause);
            result = connection.GetDataSet(resultSet, "t274tiltak", strSQL);
            if (result != "OK")
            {
              throw new DatabaseException(result);
            }
          }
        }
      }
      catch (DatabaseException ex)
      {
        cUserMessage.ShowMessage(ex.DatabaseMessage);
      }
      return result;
    }

    private static string SelectSQL()
    {
      // pro_name comes from the pro row with the same objid when the record has no probld row, and
      // otherwise from the pro row whose PRO_CODE the building carries. kostnad and kostnad_brukt
      // sum costs_job over all job history rows whose tiltak_id is this record's objectid, so a
      // record without jobs gets null. The trailing space lets callers append " where" or " inner
      // join" directly.
      return "SELECT t.*, (select name from probld where objid = t.objid) probld_name, CASE when (select name from probld where objid = t.objid) is null then (select name from pro where objid = t.objid) ELSE (select name from pro where PRO_CODE = (select PRO_CODE from probld where objid = t.objid)) END pro_name,(select sum(kostnad) from costs_job c inner join t24jobb_historikk j on c.objectid = j.objectid where j.tiltak_id = t.objectid) kostnad, (select sum(kostnad_brukt) from costs_job c inner join t24jobb_historikk j on c.objectid = j.objectid where j.tiltak_id = t.objectid) kostnad_brukt FROM t274tiltak t ";
    }

    /// <summary>
    /// Passes straight through to cObject.BuildSimpleSearchWhere.
    /// </summary>
    public static string BuildSimpleSearchWhere(string s_value, cUserQuery usr_qry, string s_searchcat)
    {
      return cObject.BuildSimpleSearchWhere(s_value, usr_qry, s_searchcat);
    }

    /// <summary>
    /// With a null startnode the result is every level-1 node; each carries its level-2 nodes in
    /// Det, and those carry their level-3 nodes. A TILTAKSNODE1 start node gives only the level-2
    /// nodes under the level-1 node with the same NodeCode. A TILTAKSNODE2 start node gives only
    /// the level-3 nodes under the matching level-2 node, and any other node type gives an empty
    /// list.
    /// </summary>
    public static ArrayList RootNodes(cNodeType startnode)
    {
      ArrayList retval = new ArrayList();
      // M친 s칮ke opp distinkte verdier av k1 fra utstyr tabellen
      DataTable firstlevel = new DataTable();
      // Only k1 values that have at least one t274tiltak record on some utstyr row are read, so
      // branches without records never appear.
      ActiveDatabase.DatabaseHandler.GetDataTable(firstlevel, "select distinct utstyr.k1 from " +
                                            "utstyr inner join t274tiltak on utstyr.objid = t274tiltak.objid order by utstyr.k1");

      if (firstlevel.Rows.Count > 0)
      {
        foreach (DataRow k1row in firstlevel.Rows)
        {
          // Hent utstyr rad p친 niv친 1 for denne verdien
          DataTable level1 = HelpClasses.GetDataTable("select * from utstyr where nivaa=1 and k1='" +
                                                k1row["k1"].ToString().Replace("'", "''") + "'");
          // Sjekk at vi fant noe
          if (level1.Rows.Count > 0)
          {
            // Lag node for niv친 1
            var nt1 = new cNodeType();
            // Only a k1 value with an utstyr row at nivaa 1 gets a node; without one, that value
            // and everything below it are dropped. When several rows match, the first one names
            // the node.
            nt1.NodeCode = level1.Rows[0]["objid"].ToString();
            nt1.NodeName = level1.Rows[0]["k1"].ToString() + " - " + level1.Rows[0]["navn"].ToString();
            nt1.ObjectCategory = "TILTAKUTSNODE";
            nt1.NodeIconName = "MarketPlaceLevelSmall";
            // Each node's SQLText selects the records on every utstyr row sharing its key prefix,
            // so a level-1 node also lists the records of its level-2 and level-3 rows.
            nt1.SQLText = Tiltak.SelectSQL() + " inner join utstyr u on t.objid  = u.objid " +
                                                       "where u.k1 = '" + k1row["k1"].ToString().Replace("'", "''") + "'";
            nt1.NodeType = "TILTAKSNODE1";

            // Neste m친 s칮ke opp distinkte verdier av k2   
            DataTable ds_secondlevel = new DataTable();
            ActiveDatabase.DatabaseHandler.GetDataTable(ds_secondlevel, "select distinct utstyr.k1, utstyr.k2 from " +
                                                                        "utstyr inner join t274tiltak on utstyr.objid = t274tiltak.objid " +
                                                                        "where utstyr.k1='" + k1row["k1"].ToString().Replace("'", "''") + "' order by utstyr.k1, utstyr.k2");
            if (ds_secondlevel.Rows.Count > 0)
            {
              ArrayList nt2list = new ArrayList();
              // Det var noe p친 niv친 2 her
              foreach (DataRow k2row in ds_secondlevel.Rows)
              {
                // S칮k opp niv친 2 fra utstyr tabellen
                DataTable level2 = HelpClasses.GetDataTable("select * from utstyr where nivaa=2 and k1='" +
                                                      k2row["k1"].ToString().Replace("'", "''") + "' and k2='" +
                                                      k2row["k2"].ToString().Replace("'", "''") + "'");
                if (level2.Rows.Count > 0)
                {
                  // Opprett node for dette niv친et
                  cNodeType nt2 = new cNodeType();
                  nt2.NodeCode = level2.Rows[0]["objid"].ToString();
                  nt2.NodeName = level2.Rows[0]["k2"].ToString() + " - " + level2.Rows[0]["navn"].ToString();
                  nt2.ObjectCategory = "TILTAKUTSNODE";
                  nt2.NodeIconName = "MarketPlaceSmall";
                  nt2.SQLText = Tiltak.SelectSQL() + " inner join utstyr u on t.objid  = u.objid  where " +
                                                     "u.k1 = '" + k2row["k1"].ToString().Replace("'", "''") + "' and u.k2 = '" + k2row["k2"].ToString().Replace("'", "''") + "'";
                  nt2.NodeType = "TILTAKSNODE2";
                  // Hent niv친 3 for dette niv친et.
                  DataTable ds_thridlevel = new DataTable();
                  // The ordering leaves out k3, so level-3 nodes come in whatever order the
                  // database returns within one k1/k2 pair.
                  ActiveDatabase.DatabaseHandler.GetDataTable(ds_thridlevel, "select distinct utstyr.k1, utstyr.k2, utstyr.k3 from " +
                                                                             "utstyr inner join t274tiltak on utstyr.objid = t274tiltak.objid " +
                                                                             "where (utstyr.k1='" + k2row["k1"].ToString().Replace("'", "''") + "' and utstyr.k2 = '" +
                                                                             k2row["k2"].ToString().Replace("'", "''") + "') order by utstyr.k1, utstyr.k2" );
                  if (ds_thridlevel.Rows.Count > 0)
                  {
                    ArrayList subset = new ArrayList();
                    foreach (DataRow k3row in ds_thridlevel.Rows)
                    {
                      // S칮k opp niv친 3 fra utstyr tabellen
                      DataTable level3 = HelpClasses.GetDataTable("select * from utstyr where nivaa=3 and k1='" +
                        k3row["k1"].ToString().Replace("'", "''") + "' and k2='" + k3row["k2"].ToString().Replace("'", "''") +
                        "' and k3='" + k3row["k3"].ToString().Replace("'", "''") + "'");
                      if (level3.Rows.Count > 0)
                      {
                        // Opprett node for dette niv친et
                        cNodeType nt3 = new cNodeType();
                        nt3.NodeCode = level3.Rows[0]["objid"].ToString();
                        nt3.NodeName = level3.Rows[0]["k3"].ToString() + " - " + level3.Rows[0]["navn"].ToString();
                        nt3.ObjectCategory = "TILTAKUTSNODE";
                        nt3.NodeIconName = "MuseumSmall";
                        nt3.SQLText = Tiltak.SelectSQL() + " inner join utstyr u on t.objid  = u.objid where " +
                                                           "u.k1 = '" + k3row["k1"].ToString().Replace("'", "''") + "' and u.k2 = '" + k3row["k2"].ToString().Replace("'", "''") +
                                                           "' and u.k3 = '" + k3row["k3"].ToString().Replace("'", "''") + "'";
                        nt3.NodeType = "TILTAKSNODE3";
                        // Hvis dette var startnode j친 s친 skal vi legge denne til i retval
                        if (startnode != null && startnode.NodeType == "TILTAKSNODE2")
                        {
                          // With a level-2 start node, only the children of the matching nt2 are
                          // collected. Every other nt2 keeps an empty subset, so its Det becomes
                          // an empty list.
                          if (startnode.NodeCode == nt2.NodeCode)
                          {
                            subset.Add(nt3);
                          }
                        }
                        else
                        {
                          subset.Add(nt3);
                        }
                      }
                    }
                    // Hvis dette var startnode j친 s친 skal vi legge alle niv친 3 til nt2 og legge de i retval
                    if (startnode != null && startnode.NodeType == "TILTAKSNODE2" && startnode.NodeCode == nt2.NodeCode)
                    {
                      // The subset list replaces retval and is also stored in nt2.Det below, so
                      // both refer to the same list object.
                      retval = subset;
                    }
                    nt2.Det = subset;
                  }
                  // Hvis dette var startnode j친 s친 skal vi legge denne til i retval
                  if (startnode != null && startnode.NodeType == "TILTAKSNODE1")
                  {
                    // The same filtering applies one level up: with a level-1 start node, level-2
                    // nodes are kept only under the matching nt1.
                    if (startnode.NodeCode == nt1.NodeCode)
                    {
                      nt2list.Add(nt2);
                    }
                  }
                  else
                  {
                    nt2list.Add(nt2);
                  }
                }
              }
              // Hvis dette var startnode j친 s친 skal vi legge alle niv친 2 til nt1 og legge de i retval
              if (startnode != null && startnode.NodeType == "TILTAKSNODE1" && startnode.NodeCode == nt1.NodeCode)
              {
                // nt2list is also assigned to nt1.Det just after, so the returned list and Det are
                // the same object.
                retval = nt2list;
              }
              nt1.Det = nt2list;
            }
            // Level-1 nodes are added only for a full tree. With a start node, the result is the
            // replaced list, or it stays empty when nothing matched.
            if (startnode == null)
            {
              retval.Add(nt1);
            }
          }
        }
      }
      return retval;
    }
  }
}
