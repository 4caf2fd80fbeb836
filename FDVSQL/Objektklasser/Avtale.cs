/*
 * Builds tree root nodes for vendor contract types and checks edited agreement grid rows before
 * saving. RootNodes turns each row of mvndcontype into a root node that cannot expand.
 * GridHasCorrectContent walks the new and changed rows of one DataSet table. It stops at the first
 * row that is incomplete or that would duplicate an existing mvndcontsbld registration.
 */
namespace FDVSQL.Objektklasser
{
  using System.Collections;
  using System.Data;
  using System.Linq;

  using CommonLibraries.DatabaseManager;

  using FDVLib;

  public class Avtale
  {
    /// <summary>
    /// Ordering by column 2 sorts the types by description, and an empty table gives an empty list.
    /// Each node keeps the literal p_objectid_p marker in its SQLText instead of the type code, and
    /// nothing in this method fills it in.
    /// </summary>
    public static ArrayList RootNodes()
    {
      ArrayList retval = new ArrayList();
      DataTable contypes = new DataTable();
      ActiveDatabase.DatabaseHandler.GetDataTable(contypes, "select mvndcon_type, " +
                                                  "description from mvndcontype order by 2");
      if (contypes.Rows.Count > 0)
      {
        foreach (DataRow contyperow in contypes.Rows)
        {
          cNodeType nt1 = new cNodeType();
          nt1.NodeName = contyperow["description"].ToString();
          nt1.ObjectCategory = "MVNDCONTYPE";
          nt1.ObjectCatType = "Node";
          nt1.NodeType = "MVNDCONTYPE";
          nt1.NodeLevel = 1;
          nt1.NodeCode = contyperow["mvndcon_type"].ToString();
          nt1.ShowList = true;
          nt1.DspName = contyperow["description"].ToString();
          nt1.NodeIconName = "NegotiationSmall";
          nt1.UseSQLInTree = true;
          nt1.SQLText = "select * from mvndcon where mvndcon_type = 'p_objectid_p' " +
            " order by description";
          nt1.ObjTable = "mvndcontype";
          nt1.IsRoot = true;
          nt1.CanExpand = false;
          retval.Add(nt1);
        }
      }
      return retval;
    }

    /// <summary>
    /// Kontrollerer at griden har korrekt innhold.
    /// Returnerer "OK" hvis alle nye og endrede rader er utfylt og ikke allerede finnes,
    /// ellers en feilmelding.
    /// </summary>
    /// <param name="ds_object">Datasettet med griddataene</param>
    /// <param name="tablename">Tabellen som skal kontrolleres</param>
    /// <param name="pro_code">Eiendomskoden</param>
    /// <returns>"OK" eller feilmelding</returns>
    public static string GridHasCorrectContent(DataSet ds_object, string tablename, string pro_code)
    {
      string result = "OK";
      foreach (DataRow row in ds_object.Tables[tablename].Rows)
      {
        // Unchanged and deleted rows are skipped, so only rows the user added or edited are
        // checked, and the first failing row decides the message.
        if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
        {
          // A DBNull cell becomes an empty string through ToString, so a null module or contract
          // code counts as missing.
          if (row["fsmodule"].ToString().Length == 0 ||
              row["mvndcon_code"].ToString().Length == 0)
          {
            return cJTApplicationText.GetUserMessage("AGREEMENTERROR");
          }
          // Kontrollerer samtidig at modul ikke er registrert to ganger
          if ((row.RowState == DataRowState.Added ||
               row["mvndcon_code"].ToString() != row["mvndcon_code", DataRowVersion.Original].ToString() ||
               row["fsmodule"].ToString() != row["fsmodule", DataRowVersion.Original].ToString()) &&
              HelpClasses.GetDBInt("select count(*) from mvndcontsbld where mvndcon_code='" + row["mvndcon_code"].ToString().Replace("'", "''") +
            "' and fsmodule = '"+ row["fsmodule"].ToString().Replace("'", "''") + "' and revision = '0' and pro_code='" + (pro_code == null ? null : pro_code.Replace("'", "''")) + "'") > 0)
          {
            // Reached only when the count is above zero. Added is tested first so that the
            // Original version, which an added row lacks, is read only for modified rows. A
            // modified row is looked up only when its module or contract code actually changed. A
            // null pro_code concatenates as nothing, giving pro_code='' in the query.
            return cJTApplicationText.GetUserMessage("AGREEMENTDUPLICATE");
          }
        }
      }

      return result;
    }
  }
}
