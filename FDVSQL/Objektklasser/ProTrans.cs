/*
 * Loads, edits, searches and deletes property sales and purchases (protrans rows), and builds the
 * two tree root nodes for them. The instance constructors load or create one protrans header row
 * in ds_object, along with its checklist items. They also add computed price-per-area columns.
 * Save then fills in audit fields, a status log row and sequence keys before handing the data set
 * to base.Save. The static members work directly against the database. The searches fill a
 * caller's DataSet, and DeleteProTrans removes child rows before the header.
 */
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using WelriLix;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL.Objektklasser
{
  public class ProTrans: cISYObject
  {
    /// <summary>
    /// Template for the header query; the {protrans_id} placeholder is replaced by the second
    /// constructor only.
    /// </summary>
    private static string s_mainsql = "select * from protrans protrans_t where protrans_id = {protrans_id}";

	  /// <summary>
	  /// Reads row 0 of the protrans table, so the table must already hold the header row when this
	  /// is called.
	  /// </summary>
	  public string ProTransID 
    {
	    get 
      { 
        return ds_object.Tables["protrans"].Rows[0]["protrans_id"].ToString();
      }
	  }

    /// <summary>
    /// Filters a table's rows by row state lazily; Save and the load path use it to treat added,
    /// modified and unchanged rows differently.
    /// </summary>
    private EnumerableRowCollection<DataRow> GetDataRows(string tableName, DataRowState rowState)
    {
      return ds_object.Tables[tableName].AsEnumerable().Where(row => row.RowState == rowState);
    }

    public override string Save()
    {
      string s_ret;
      if (cStartData.CheckUpdatePriv("kjopsalg"))
      {
        string logEntry = "";
        // Status codes are described in a separate table per direction: kjop_salg "S" uses
        // protransstatuss, and any other value uses protransstatusk.
        string statusTable = ds_object.Tables["protrans"].Rows[0]["kjop_salg"].ToString() == "S" ? "protransstatuss" : "protransstatusk";
        foreach (DataRow dataRow in GetDataRows("protrans", DataRowState.Modified))
        {
          // Compares the current status with the value loaded from the database, so only a real
          // status change produces a log entry.
          if (dataRow["status"].ToString() != dataRow["status", DataRowVersion.Original].ToString())
          {
            // Builds "Status endret fra <old description> til <new description>" from two lookups
            // in the language-specific beskrivelse column; single quotes in a code are doubled, so
            // O'K is queried as 'O''K'.
            logEntry = string.Concat(new string[]
			        {
					        "Status endret fra ",
					        HelpClasses.GetDBText(string.Concat(
                                                      new string[]
							                                {
                                                "select beskrivelse_",
                                                cStartData.LangSuffix,
                                                " from ",
                                                statusTable,
                                                " where  kode = '",
                                                dataRow["status", DataRowVersion.Original].ToString().Replace("'", "''"),
                                                "'"
							                                })).ToString(),
					        " til ",
					        HelpClasses.GetDBText(string.Concat(
                                                      new string[]
							                                {
                                                "select beskrivelse_",
                                                cStartData.LangSuffix,
                                                " from ",
                                                statusTable,
                                                " where  kode = '",
                                                dataRow["status"].ToString().Replace("'", "''"),
                                                "'"
							                                })).ToString()
				          });
          }
          // Rows with a person code get firm code INTERN, which the person-based sales tree query
          // in RootNodes matches against firma_k.
          if (dataRow["person_code"].ToString().Length > 0)
          {
            dataRow["person_firm_code"] = "INTERN";
          }
        }
        foreach (DataRow dataRow in GetDataRows("protrans", DataRowState.Added))
        {
          if (dataRow["person_code"].ToString().Length > 0)
          {
            dataRow["person_firm_code"] = "INTERN";
          }
        }
        // An empty logEntry means no status changed, so no log row is written; the row is added
        // before base.Save runs.
        if (logEntry.Length > 0)
        {
          DataRow drLog = ds_object.Tables["protranslog"].NewRow();
          drLog["protrans_id"] = ds_object.Tables["protrans"].Rows[0]["protrans_id"];
          drLog["reg_date"] = System.DateTime.Now;
          drLog["reg_by"] = cStartData.JTUser;
          drLog["note"] = logEntry;
          ds_object.Tables["protranslog"].Rows.Add(drLog);
        }
        foreach (DataRow dataRow in GetDataRows("protrans_checklist_item", DataRowState.Added))
        {
          // A new checklist item with an empty id gets the next value of
          // PROTRANS_CHECKLIST_ITEM_ID_SEQ; NextSequenceId writes it into primaryKey through the
          // ref argument.
          if (dataRow["protrans_checklist_item_id"].ToString().Equals(""))
          {
            int primaryKey = -1;
            activeconn.NextSequenceId(ref primaryKey, "PROTRANS_CHECKLIST_ITEM_ID_SEQ");
            dataRow["protrans_checklist_item_id"] = primaryKey;
          }
          // Overwrites the header id copied in by the constructor with the header row's current
          // protrans_id, so every new item points at the saved header.
          dataRow["protrans_id"] = ds_object.Tables["protrans"].Rows[0]["protrans_id"];
          dataRow["created_by"] = cStartData.JTUser;
          dataRow["created_date"] = System.DateTime.Now;
          dataRow.EndEdit();
        }
        // Added rows keep their Added state after the previous loop, so they are not stamped as
        // modified here.
        foreach (DataRow dataRow in GetDataRows("protrans_checklist_item", DataRowState.Modified))
        {
          dataRow["modified_by"] = cStartData.JTUser;
          dataRow["modified_date"] = System.DateTime.Now;
          dataRow.EndEdit();
        }
      }
      // Runs whether or not the update privilege check passed; without the privilege, base.Save
      // gets the data set unprepared.
      s_ret = "OK";
      if (s_ret == "OK")
      {
        s_ret = base.Save();
      }
      return s_ret;
    }
    
    public override void GetData(string s_nodecode)
    {
      base.GetData(s_nodecode);
    }

    /// <summary>
    /// Returns two root nodes, sales first and purchases second, each expanding through its own SQL
    /// listing the managers that have transactions of that kind.
    /// </summary>
    public static ArrayList RootNodes()
    {
      ArrayList al_nodes = new ArrayList();
      cNodeType jtnode = new cNodeType();

      jtnode.NodeName = "Salg av eiendommer";
      jtnode.ObjectCategory = "PROTRANSSROOT";
      jtnode.ObjectCatType = "Node";
      jtnode.NodeType = "PROTRANSSROOT";
      jtnode.NodeLevel = 1;
      jtnode.NodeCode = "Salg av eiendommer";
      jtnode.ShowList = true;
      jtnode.DspName = "Salg av eiendommer";
      jtnode.NodeIconName = "ShoppingCartSmall";
      jtnode.UseSQLInTree = true;
      // The sales node lists persons (matched on both person and firm code) when the PERSON_CODE
      // field is configured as shown; otherwise it lists forvaltere codes, as the purchase node
      // always does.
      if (UsesPersonAsForvalter())
      {
        jtnode.SQLText = "select person_k as kode, person_t as beskrivelse from t146person " +
                          "where exists (select person_code from protrans where kjop_salg = 'S' " +
                          "and t146person.person_k = protrans.person_code " +
                          "and t146person.firma_k = protrans.person_firm_code) order by 1";
      }
      else
      {
        jtnode.SQLText = "select kode, beskrivelse from forvaltere " +
                          "where exists (select forvalter from protrans where kjop_salg = 'S' " +
                          "and forvaltere.kode = protrans.forvalter) order by 1";
      }
      jtnode.ObjTable = "ecoorgtranss";
      jtnode.IsRoot = true;
      jtnode.CanExpand = true;
      al_nodes.Add(jtnode);
      jtnode = null;
      // A fresh object is required because al_nodes holds a reference to the first node, and
      // reusing it would overwrite the sales node.
      jtnode = new cNodeType();
      jtnode.NodeName = "Kjøp av eiendommer";
      jtnode.ObjectCategory = "PROTRANSKROOT";
      jtnode.ObjectCatType = "Node";
      jtnode.NodeType = "PROTRANSKROOT";
      jtnode.NodeLevel = 1;
      jtnode.NodeCode = "Kjøp av eiendommer";
      jtnode.ShowList = true;
      jtnode.DspName = "Kjøp av eiendommer";
      jtnode.NodeIconName = "ShoppingCartSmall";
      jtnode.UseSQLInTree = true;
      jtnode.SQLText = "select kode, beskrivelse from forvaltere " +
                        "where exists (select forvalter from protrans where kjop_salg = 'K' " +
                        "and forvaltere.kode = protrans.forvalter) order by 1";
      jtnode.ObjTable = "ecoorgtransk";
      jtnode.IsRoot = true;
      jtnode.CanExpand = true;
      al_nodes.Add(jtnode);

      return al_nodes;
    }

    /// <summary>
    /// Returns true only when the vis value of the STD PERSON_CODE field text for PROTRANSS is
    /// exactly "J"; null, blank or any other text gives false.
    /// </summary>
    private static bool UsesPersonAsForvalter()
    {
        var usesPerson = HelpClasses.GetDBText("select vis from objektledetekster where kategori = 'PROTRANSS' " + 
                            "and feltnavn = 'PERSON_CODE' and variant = 'STD'").ToString();
        return !string.IsNullOrWhiteSpace(usesPerson) && usesPerson == "J";
    }

    /// <summary>
    /// Keeps the {protrans_id} placeholder unreplaced, with the same "override" prefix as the other
    /// constructor.
    /// </summary>
    public ProTrans(DatabaseHandler conn, string s_cat_in, cNodeType jtnode):
    base(conn, s_cat_in, jtnode)
    {
      var tableDefinition = (ISYTableDef)ht_tables["protrans"];
      tableDefinition.s_sql = "override" + s_mainsql;

      // Storing the definition back keeps the change in ht_tables whether ISYTableDef is a class
      // or a struct.
      ht_tables["protrans"] = tableDefinition;
    }

    /// <summary>
    /// sevent selects the path: values starting with "New" create a header and, for New_PROTRANSS
    /// or New_PROTRANSK, its checklist; otherwise an existing record is loaded from
    /// jtnode.NodeCode. Database errors are shown to the user and end the constructor early.
    /// </summary>
    public ProTrans(cNodeType jtnode, string sevent): base(ActiveDatabase.DatabaseHandler, jtnode.ObjectCategory, jtnode  )
    {
      try 
      {
        var tableDefinition = (ISYTableDef)ht_tables["protrans"];
        long parsedNodeId;
        // Only a parseable long is put into the SQL, for example "42" gives "protrans_id = 42";
        // text like "abc" gives "protrans_id = null", which matches no row.
        string nodeIdText = long.TryParse(jtnode.NodeCode, out parsedNodeId)
          ? parsedNodeId.ToString(System.Globalization.CultureInfo.InvariantCulture)
          : "null";
        tableDefinition.s_sql = "override" + s_mainsql.Replace("{protrans_id}", nodeIdText);
        ht_tables["protrans"] = tableDefinition;
        
        // The relation must exist before areal_i_sak is added, because that column's expression
        // sums over Child(eiendommer).
        DataRelation dataRelation = new DataRelation("eiendommer",
          ds_object.Tables["protrans"].Columns["protrans_id"], ds_object.Tables["protransrel"].Columns["protrans_id"]);	
          ds_object.Relations.Add(dataRelation);
        tableDefinition.l_dsp_felter.Add("areal_i_sak");
        tableDefinition.l_dsp_felter.Add("pris_areal");
        tableDefinition.l_dsp_felter.Add("pris_areal_bygg");
        // Computed columns are evaluated by the DataTable, so they must be added in this order:
        // pris_areal refers to areal_i_sak.
        ds_object.Tables["protrans"].Columns.Add("areal_i_sak", typeof(double),
                                                  "Sum(Child(eiendommer).area_in_case)");
        // Price per area, for example salgssum_brutto 2000000 with areal_i_sak 500 gives 4000; it
        // is 0 when either value is null.
        ds_object.Tables["protrans"].Columns.Add("pris_areal", typeof(double),
                                                  "iif(salgssum_brutto is not null " +
                                                  "and areal_i_sak is not null, " +
                                                  "salgssum_brutto/areal_i_sak,0)");
        // Same calculation against bya, for example 2000000 / 250 gives 8000.
        ds_object.Tables["protrans"].Columns.Add("pris_areal_bygg", typeof(double),
                                                  "iif(salgssum_brutto is not null " +
                                                  "and bya is not null, " +
                                                  "salgssum_brutto/bya,0)");

        tableDefinition = (ISYTableDef)ht_tables["protrans_checklist_item"];
        ht_tables["protrans_checklist_item"] = tableDefinition;

        // Image columns are client-only, so both loading paths must fill them per row.
        tableDefinition.l_dsp_felter.Add("documentlink_image_add");
        ds_object.Tables["protrans_checklist_item"].Columns.Add("documentlink_image_add", typeof(System.Drawing.Image));

        tableDefinition.l_dsp_felter.Add("documentlink_image_get");
        ds_object.Tables["protrans_checklist_item"].Columns.Add("documentlink_image_get", typeof(System.Drawing.Image));

        if (sevent.StartsWith("New"))
        {
          string s = CheckPrivilegies("Insert");
          if (s != "OK")
          {
            throw new DatabaseException(s);
          }

          DataRow dataRow = ds_object.Tables["protrans"].NewRow();
          // A sevent starting with New that matches neither value leaves kjop_salg unset and
          // creates no checklist items.
          if (sevent == "New_PROTRANSS")
          {
            dataRow["kjop_salg"] = "S";
          } 
          else if (sevent == "New_PROTRANSK")
          {
            dataRow["kjop_salg"] = "K";
          }

          // A new transaction opened under an ECOORG parent inherits that parent's node code as
          // ecoorg_code.
          if (jtnode != null && jtnode.ParentCategory != null && jtnode.ParentCategory.StartsWith("ECOORG") && jtnode.ParentNodeCode != null)
          {
            dataRow["ecoorg_code"] = jtnode.ParentNodeCode;
          }

          ds_object.Tables["protrans"].Rows.Add(dataRow);

          // Index 0 holds the add-document image and index 1 the open-document image; the rows
          // below rely on that order.
          ImageList imagelist = new ImageList();
          imagelist.Images.Add(cFDVImageRes.GetJTImage("NewSmall"));
          imagelist.Images.Add(cFDVImageRes.GetJTImage("ZoomIn"));

          DataTable dt = new DataTable();
          if (sevent == "New_PROTRANSS")
          {
            // Sales copy active checklist templates of type 'S' in sort order; each becomes an
            // item with status NOK and an empty document link.
            s = activeconn.GetDataTable(dt, "select * from checklist_item where property_transaction_type = 'S' " +
                                        "and deactivated = 0 order by sort_order");
            if (s != "OK")
            {
              throw new DatabaseException(s);
            }
            if (dt.Rows.Count > 0)
            {
              foreach (DataRow dr in dt.Rows)
              {
                DataRow dataRowNew = ds_object.Tables["protrans_checklist_item"].NewRow();
                dataRowNew["protrans_id"] = ds_object.Tables["protrans"].Rows[0]["protrans_id"];
                dataRowNew["checklist_item_id"] = dr["checklist_item_id"];
                dataRowNew["sort_order"] = dr["sort_order"];
                dataRowNew["description"] = dr["description"];
                dataRowNew["checklist_item_status"] = "NOK";
                dataRowNew["documentlink"] = "";
                dataRowNew["documentlink_image_add"] = imagelist.Images[0];
                dataRowNew["documentlink_image_get"] = imagelist.Images[1];
                dataRowNew.EndEdit();
                ds_object.Tables["protrans_checklist_item"].Rows.Add(dataRowNew);
              }
            }
          }
          else if (sevent == "New_PROTRANSK")
          {
            // Purchases use template type 'P', not the 'K' stored in kjop_salg.
            s = activeconn.GetDataTable(dt, "select * from checklist_item where property_transaction_type = 'P' " +
                                        "and deactivated = 0 order by sort_order");
            if (s != "OK")
            {
              throw new DatabaseException(s);
            }
            if (dt.Rows.Count > 0)
            {
              foreach (DataRow dr in dt.Rows)
              {
                DataRow dataRowNew = ds_object.Tables["protrans_checklist_item"].NewRow();
                dataRowNew["protrans_id"] = ds_object.Tables["protrans"].Rows[0]["protrans_id"];
                dataRowNew["checklist_item_id"] = dr["checklist_item_id"];
                dataRowNew["sort_order"] = dr["sort_order"];
                dataRowNew["description"] = dr["description"];
                dataRowNew["checklist_item_status"] = "NOK";
                dataRowNew["documentlink"] = "";
                dataRowNew["documentlink_image_add"] = imagelist.Images[0];
                dataRowNew["documentlink_image_get"] = imagelist.Images[1];
                dataRowNew.EndEdit();
                ds_object.Tables["protrans_checklist_item"].Rows.Add(dataRowNew);
              }
            }
          }
        }
        else if (jtnode != null)
        {
          GetData(jtnode.NodeCode);
          ImageList imagelist = new ImageList();
          imagelist.Images.Add(cFDVImageRes.GetJTImage("NewSmall"));
          imagelist.Images.Add(cFDVImageRes.GetJTImage("ZoomIn"));

          // Only rows loaded from the database are Unchanged here, so every loaded checklist item
          // gets both images.
          foreach (DataRow dataRow in GetDataRows("protrans_checklist_item", DataRowState.Unchanged))
          {
            dataRow["documentlink_image_add"] = imagelist.Images[0];
            dataRow["documentlink_image_get"] = imagelist.Images[1];
            dataRow.EndEdit();
          }
          // Setting the images marks the rows Modified; accepting changes resets them, so Save
          // does not stamp modified_by on items the user never touched.
          ds_object.AcceptChanges();
        }
      }
      catch (DatabaseException dbe)
      {
        cUserMessage.ShowMessage(dbe.DatabaseMessage);
        return;
      }
    }
                    
    /// <summary>
    /// Returns "OK" on every path, since errors are shown in a message box instead; s_foundcat is
    /// always s_cat. When the built where clause is empty, no query runs and ds is left as it was.
    /// </summary>
    public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, ArrayList qry_list, string s_cat,
      out string s_foundcat)
    {
      string s_ret = "OK";
      string s = "OK";
      s_foundcat = s_cat;
      try
      {
        string from_tab = "protrans";
        string to_tab = "protrans";

        // PROTRANSS searches sales ('S'); any other category searches purchases ('K').
        string qry_tab = "where kjop_salg = '" + (s_cat == "PROTRANSS" ? "S" : "K") + "'";
        string s_where = "";

        DataSet pds = new DataSet();
        // Column names for the select list come from the isyfdvtabcolumns metadata, in column_id
        // order.
        s = conn.GetDataSet(pds, from_tab, "select * from isyfdvtabcolumns where table_name = '" +
          from_tab.ToUpper() + "' order by column_id");
        if (s != "OK")
        {
          throw new DatabaseException(s);
        }

        string field_text = "";
        if (pds.Tables[from_tab] != null)
        {
          Hashtable fieldtypes = new Hashtable();
          foreach (DataRow dr_tab in pds.Tables[from_tab].Rows)
          {
            // Binary columns are left out of the select list: names ending in VARBINARY on SQL
            // Server, and names ending in LOB on other providers.
            if (cStartData.DBProvider == "SQLServer")
            {
              if (dr_tab["data_type"].ToString().EndsWith("VARBINARY") == false)
              {
                field_text = field_text + ", " + dr_tab["column_name"].ToString().ToLower();
                // Hashtable.Add throws ArgumentException if the metadata lists the same column
                // name twice; the catch only handles DatabaseException.
                fieldtypes.Add(dr_tab["column_name"].ToString().ToLower(), dr_tab["data_type"].ToString());
              }
            }
            else
            {
              if (dr_tab["data_type"].ToString().EndsWith("LOB") == false)
              {
                field_text = field_text + ", " + dr_tab["column_name"].ToString().ToLower();
                fieldtypes.Add(dr_tab["column_name"].ToString().ToLower(), dr_tab["data_type"].ToString());
              }
            }
          }
          if (field_text.Length > 0)
          {
            ArrayList qry_list2 = new ArrayList();
            for (int i = 0; i < qry_list.Count; i++)
            {
              // Each entry must be a cObject.PanQuery, or the cast throws InvalidCastException.
              cObject.PanQuery dr = (cObject.PanQuery) qry_list[i];
              qry_list2.Add(dr);
            }
            s_where = cObject.BuildAdvancedSearchWhere(qry_list2, s_cat.ToUpper(), s_cat.ToUpper(), fieldtypes);

            // Removes the leading ", ", so ", a, b" becomes "a, b".
            field_text = field_text.Substring(2);
            if (s_where.Length > 0)
            {
              string s_sql = "select " + field_text + " from " + from_tab;
              if (qry_tab.StartsWith("where"))
              {
                s_sql = s_sql + " " + qry_tab;
              }

              // Inserts three constant columns before "from protrans", for example "select a, b
              // from protrans where ..." becomes "select a, b, 'PROTRANS' as searchtype, null as
              // searchdato, 'PROTRANS' as searchkategori from protrans where ...". The user's
              // conditions are then combined with the direction filter.
              s_sql = cFunctions.AddWhereAnd(s_sql.Replace("from " + from_tab, ", 'PROTRANS' as searchtype, " +
                "null as searchdato, 'PROTRANS' as searchkategori from " + from_tab), s_where);

              s = conn.GetDataSet(ds, to_tab, s_sql);
              if (s != "OK")
              {
                throw new DatabaseException(s);
              }
            }
          }
        }
      }
      catch (DatabaseException dbe)
      {
        cUserMessage.ShowMessage(dbe.DatabaseMessage);
        return s_ret;
      }
      return s_ret;
    }

    /// <summary>
    /// Returns without touching dataSet when searchValue is null or empty, or when no usable
    /// columns are found. Results are stored in a table named after searchCategory.
    /// </summary>
    public static void SimpleSearch(DatabaseHandler databaseHandler, ref DataSet dataSet, string searchValue,
      cUserQuery userQuery, string searchCategory)
    {
      try
      {
        if (string.IsNullOrEmpty(searchValue))
        {
          return;
        }

        const string fromTab = "protrans";

        string sql = string.Format("select * from isyfdvtabcolumns where table_name = '{0}' order by column_id", fromTab.ToUpper());
        var tableDataTable = new DataTable();
        string result = databaseHandler.GetDataTable(tableDataTable, sql);
        if (result != "OK")
        {
          throw new DatabaseException(result);
        }

        string fieldText = "";
        foreach (DataRow tableDataRow in tableDataTable.Rows)
        {
          string dataType = tableDataRow["data_type"].ToString();
          // Unlike AdvancedSearch, both VARBINARY and LOB columns are skipped regardless of the
          // database provider.
          if (dataType.EndsWith("VARBINARY") || dataType.EndsWith("LOB"))
          {
            continue;
          }
          string columnName = tableDataRow["column_name"].ToString().ToLower();
          if (fieldText.Length == 0)
          {
            fieldText = columnName;
          }
          else
          {
            fieldText = fieldText + ", " + columnName;
          }
        }
        if (fieldText.Length == 0)
        {
          return;
        }
        // Appends two query entries to the caller's userQuery.QryList, so every call adds two more
        // entries to that shared list.
        var govCodeQuery = new cObject.PanQuery();
        govCodeQuery.fieldname = "grd_munic_code";
        govCodeQuery.tablename = "protrans";
        govCodeQuery.fieldtype = "TEKST";
        govCodeQuery.fieldvalue = "p_searchparam_p";
        userQuery.QryList.Add(govCodeQuery);
        var gnrBnrQuery = new cObject.PanQuery();
        gnrBnrQuery.fieldname = "ny_gnrbnr";
        gnrBnrQuery.tablename = "protrans";
        gnrBnrQuery.fieldtype = "TEKST";
        gnrBnrQuery.fieldvalue = "p_searchparam_p";
        userQuery.QryList.Add(gnrBnrQuery);

        fieldText = fieldText + string.Format(", '{0}' as searchtype, null as searchdato, '{1}' as searchkategori",
          userQuery.ObjectCategory, userQuery.ObjectCategory);
        // PROTRANSS gives kjop_salg = 'S'; any other category gives 'K'.
        string qryTab = "kjop_salg = '" + (searchCategory == "PROTRANSS" ? "S" : "K")+"'";
        string searchWhere = cObject.BuildSimpleSearchWhere(searchValue, userQuery, userQuery.ObjectCategory);
        sql = string.Format("select {0} from {1} where {2} and {3}", fieldText, fromTab, qryTab, searchWhere);
        string toTab = searchCategory;
        result = databaseHandler.GetDataSet(dataSet, toTab, sql);
        if (result != "OK")
        {
          throw new DatabaseException(result);
        }
      }  
      catch (DatabaseException dbe)
      {
        cUserMessage.ShowMessage(dbe.DatabaseMessage, cStartData.JTFormTitle);
      }
    }

    /// <summary>
    /// Returns "OK" after the header is gone, or a user message text on any failure. Deletion runs
    /// children first: document relations, checklist item relations, checklist items, log, rep,
    /// rel, then the header itself. This method issues no rollback, so steps already done stay done
    /// when a later one fails.
    /// </summary>
    public static string DeleteProTrans(string protrans_id)
    {
      if (cStartData.CheckDeletePriv("KJOPSALG"))
      {
        long parsedId;
        // A non-numeric id stops here, before any delete is issued.
        if (!long.TryParse(protrans_id, out parsedId))
        {
          return cJTApplicationText.GetUserMessage("ProTransUnableToDelete");
        }
        string reltype_string = "delete from objekt_rel where objectid1 = " + protrans_id + " " +
                                "and (reltype = 'PROTRANS_IMAGE' or reltype = 'PROTRANS_DOC')";
        string del_result;
        del_result = HelpClasses.RunDeleteCommand(reltype_string);
        if (del_result == "OK")
        {
          DataTable dt = new DataTable();
          // A failed lookup throws DatabaseException, which this method does not catch.
          string result = ActiveDatabase.DatabaseHandler.GetDataTable(dt,
                          "select * from protrans_checklist_item where protrans_id = " + protrans_id);
          if (result != "OK")
          {
            throw new DatabaseException(result);
          }
          foreach (DataRow dr in dt.Rows)
          {
            if (HelpClasses.RunDeleteCommand("delete from objekt_rel where objectid1 = " +
                dr["protrans_checklist_item_id"] + " and reltype = 'PROTRANS_CHECKLIST_ITEM_DOC'") != "OK")
            {
              return cJTApplicationText.GetUserMessage("ProTransUnableToDelete");
            }
          }

          // Runs the same delete once per loaded item; with no items, the statement is not run.
          foreach (DataRow dr in dt.Rows)
          {
            if (HelpClasses.RunDeleteCommand("delete from protrans_checklist_item where protrans_id = " +
                protrans_id) != "OK")
            {
              return cJTApplicationText.GetUserMessage("ProTransUnableToDelete");
            }
          }

          del_result = HelpClasses.RunDeleteCommand("delete from protranslog where protrans_id = " + protrans_id);
          if (del_result == "OK")
          {
            del_result = HelpClasses.RunDeleteCommand("delete from protransrep where protrans_id = " + protrans_id);
            if (del_result == "OK")
            {
              del_result = HelpClasses.RunDeleteCommand("delete from protransrel where protrans_id = " + protrans_id);
              if (del_result == "OK")
              {
                del_result = HelpClasses.RunDeleteCommand("delete from protrans where protrans_id = " + protrans_id);
                if (del_result == "OK")
                {
                  return "OK";
                }
                else
                {
                  return cJTApplicationText.GetUserMessage("ProTransUnableToDelete");
                }
              }
              else
              {
                return cJTApplicationText.GetUserMessage("ProTransUnableToDelete");
              }
            }
            else
            {
              return cJTApplicationText.GetUserMessage("ProTransUnableToDelete");
            }
          }
          else
          {
            return cJTApplicationText.GetUserMessage("ProTransUnableToDelete");
          }
        }
        else
        {
          return cJTApplicationText.GetUserMessage("ProTransUnableToDelete");
        }
      }
      else
      {
        return cJTApplicationText.GetUserMessage("NoPrivilegesDeleteProTrans");
      }
    }
  }
}
