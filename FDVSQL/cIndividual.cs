/*
 * Loads, edits, moves, copies, deletes and saves one record of t243individ, together with its rows
 * in t244individ_historikk, t137uts_tekn and two filtered views of t114dok_utstyr, all held in the
 * single DataSet ds_object inherited from cObject. Each constructor first builds the empty table
 * layout through CreateDataSet; GetData then fills it, or NewObject adds a new row. Edits change
 * only the DataRows. Save then sends deletions, then modifications, then additions to the
 * database, registering each command on activeconn just before the call that uses it. Static
 * helpers search individs and gather job history, and most methods report "OK" or an error message
 * instead of throwing.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;

using HyperDocIntegration;

namespace FDVSQL
{
  /// <summary>
  /// Uses ds_object, activeconn, oRelTables, sobjectid and the other state inherited from cObject.
  /// Most members read Rows[0] of t243individ as the current individ, so they need a loaded or
  /// newly added row to exist.
  /// </summary>
  public class cIndividual : cObject
  {
    /// <summary>
    /// The same DataTable instance that CreateDataSet adds to ds_object as t243individ, so rows
    /// made from it in NewObject end up in ds_object.
    /// </summary>
    private System.Data.DataTable equipmenttable;
    /// <summary>
    /// Set only by NewObject: the new row it fills and then adds to the t243individ table.
    /// </summary>
    private System.Data.DataRow equipmentrow;

    /// <summary>
    /// Returns funksjon_objectid formatted by cFunctions.ObjectIdToString only when exactly one
    /// individ row is loaded. With zero rows, or with two rows such as after CopyInidividual
    /// appends a copy, it returns "0".
    /// </summary>
    public string FunctionObject
    {
      get
      {
        if (this.ds_object.Tables["t243individ"].Rows.Count == 1)
        {
          return cFunctions.ObjectIdToString(this.ds_object.Tables["t243individ"].Rows[0]["funksjon_objectid"]);
        }
        else
        {
          return "0";
        }
      }
    }

    /// <summary>
    /// Follows the same one-row rule as FunctionObject. A DBNull reslager_k gives "" through
    /// ToString, while a missing or duplicated row gives "0".
    /// </summary>
    public string StoreObject
    {
      get
      {
        if (this.ds_object.Tables["t243individ"].Rows.Count == 1)
        {
          return this.ds_object.Tables["t243individ"].Rows[0]["reslager_k"].ToString();
        }
        else
        {
          return "0";
        }
      }
    }

    /// <summary>
    /// Unlike the two properties above, this returns "" rather than "0" when there is not exactly
    /// one row.
    /// </summary>
    public string Status
    {
      get
      {
        if (this.ds_object.Tables["t243individ"].Rows.Count == 1)
        {
          return this.ds_object.Tables["t243individ"].Rows[0]["status"].ToString();
        }
        else
        {
          return "";
        }
      }
    }

    // Select strings used throughout the class:
    private static string s_individualfieldlist = "objectid, funksjon_objectid, reslager_k, status, status_k, kategori, kode," +
      "utstyr_k, tekn_text, fabrikat, type_bet, serienr," +
      "inst_aar, anskaff_aar, fabr_aar, lev_k, pris, valuta_k," +
      "image_id, url, merk, avskrivning, anskaff_date, levetid, opprettet_av, opprettet_dato," +
      "reol, seksjon, hylle, skuff, garanti_start, garanti_slutt," +
      "endret_av, endret_dato, parent_objectid, navn, " + cStartData.timestampfieldname + ", modell_nr, fabrikat_nr, altlev ";

    /// <summary>
    /// Returns the full column list with no where clause, so callers append their own conditions.
    /// The 40 columns appear in the same order as in the insert and update commands and in
    /// IndividTable, and that order must stay in step across all four when a column is added or
    /// removed.
    /// </summary>
    public static string IndividSelect
    {
      get
      {
        return "select " + s_individualfieldlist + " from t243individ";
      }
     }

    /// <summary>
    /// Makes an id safe to splice into SQL text. It trims the input, parses it as an Int32 with the
    /// invariant culture, and returns the canonical digits. For example, "  042 " becomes "42". A
    /// null or empty input, text such as "12;x", or a value above the Int32 range such as
    /// "3000000000" throws a DatabaseException naming the input, which the callers' catch blocks
    /// turn into a message.
    /// </summary>
    private static string ObjectIdValue(string s_id)
    {
      int i_id;
      if (!int.TryParse((s_id ?? "").Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out i_id))
      {
        throw new CommonLibraries.DatabaseManager.DatabaseException("Invalid object id: " + s_id);
      }
      return i_id.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Registers the delete command for t243individ on activeconn, with its single "?" bound to the
    /// objectid column. Save calls it right before DeleteFromTable(t243individ), after the related
    /// tables' own delete commands have been set and run. An exception during setup is caught, and
    /// the method returns without reporting it.
    /// </summary>
    private void SetIndivid_DeleteCommand()
    {
      try
      {
        string s_query = "Delete from t243individ where objectid = ?";
        this.activeconn.NewDeleteCommand(s_query);

        this.activeconn.NewParameter("Delete", "objectid", "int", 0);
      }
      catch (Exception)
      {
        return;
      }
    }

    /// <summary>
    /// The 40 "?" markers are positional, so the NewParameter calls below must follow the same
    /// column order as the column list. Each call gives a column name, a type name and a size; the
    /// size is nonzero only for varchar2 columns. The timestamp column's name comes from
    /// cStartData.timestampfieldname, so it is inserted by concatenation and never written
    /// literally.
    /// </summary>
    private void SetIndivid_InsertCommand()
    {
      try
      {
        string s_query = "Insert into t243individ (objectid, funksjon_objectid, reslager_k, status, status_k, kategori, kode," +
          "utstyr_k, tekn_text, fabrikat, type_bet, serienr," +
          "inst_aar, anskaff_aar, fabr_aar, lev_k, pris, valuta_k," +
          "image_id, url, merk, avskrivning, anskaff_date, levetid, opprettet_av, opprettet_dato," +
          "reol, seksjon, hylle, skuff, garanti_start, garanti_slutt," +
          "endret_av, endret_dato, parent_objectid, navn, " + cStartData.timestampfieldname + ", modell_nr, fabrikat_nr, altlev) values " +
          "(?, ?, ?, ?, ?, ?, ?," +
          "?, ?, ?, ?, ?, ?, ?, ?, ?, " +
          "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
          "?, ?, ?, ?, ?, ?, " +
          "?, ?, ?, ?, ?, ?, ?, ?)";
        this.activeconn.NewInsertCommand(s_query);

        this.activeconn.NewParameter("Insert", "objectid", "int", 0);
        this.activeconn.NewParameter("Insert", "funksjon_objectid", "int", 0);
        this.activeconn.NewParameter("Insert", "reslager_k", "varchar2", 10);
        this.activeconn.NewParameter("Insert", "status", "varchar2", 255);
        this.activeconn.NewParameter("Insert", "status_k", "varchar2", 10);
        this.activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
        this.activeconn.NewParameter("Insert", "kode", "varchar2", 10);
        
        this.activeconn.NewParameter("Insert", "utstyr_k", "varchar2", 30);
        this.activeconn.NewParameter("Insert", "tekn_text", "varchar2", 2000);
        this.activeconn.NewParameter("Insert", "fabrikat", "varchar2", 60);
        this.activeconn.NewParameter("Insert", "type_bet", "varchar2", 40);
        this.activeconn.NewParameter("Insert", "serienr", "varchar2", 40);
        this.activeconn.NewParameter("Insert", "inst_aar", "int", 0);
        this.activeconn.NewParameter("Insert", "anskaff_aar", "int", 0);
        this.activeconn.NewParameter("Insert", "fabr_aar", "int", 0);
        this.activeconn.NewParameter("Insert", "lev_k", "varchar2", 10);
        this.activeconn.NewParameter("Insert", "pris", "double", 0);
        this.activeconn.NewParameter("Insert", "valuta_k", "varchar2", 3);
        this.activeconn.NewParameter("Insert", "image_id", "int", 0);
        this.activeconn.NewParameter("Insert", "url", "varchar2", 255);
        this.activeconn.NewParameter("Insert", "merk", "varchar2", 1900);
        this.activeconn.NewParameter("Insert", "avskrivning", "varchar2", 10);
        this.activeconn.NewParameter("Insert", "anskaff_date", "date", 0);
        this.activeconn.NewParameter("Insert", "levetid", "double", 0);
        this.activeconn.NewParameter("Insert", "opprettet_av", "varchar2", 350);
        this.activeconn.NewParameter("Insert", "opprettet_dato", "date", 0);
        this.activeconn.NewParameter("Insert", "reol", "varchar2", 10);
        this.activeconn.NewParameter("Insert", "seksjon", "varchar2", 10);
        this.activeconn.NewParameter("Insert", "hylle", "varchar2", 10);
        this.activeconn.NewParameter("Insert", "skuff", "varchar2", 10);
        this.activeconn.NewParameter("Insert", "garanti_start", "date", 0);
        this.activeconn.NewParameter("Insert", "garanti_slutt", "date", 0);
        this.activeconn.NewParameter("Insert", "endret_av", "varchar2", 350);
        this.activeconn.NewParameter("Insert", "endret_dato", "date", 0);
        this.activeconn.NewParameter("Insert", "parent_objectid", "int", 0);
        this.activeconn.NewParameter("Insert", "navn", "varchar2", 255);
        this.activeconn.NewParameter("Insert", cStartData.timestampfieldname, "varchar2", 30);
        this.activeconn.NewParameter("Insert", "modell_nr", "varchar2", 40);
        this.activeconn.NewParameter("Insert", "fabrikat_nr", "varchar2", 40);
        this.activeconn.NewParameter("Insert", "altlev", "varchar2", 500);
      }
      catch (Exception)
      {
        return;
      }
    }

    /// <summary>
    /// Optimistic concurrency update. The set clause holds 40 markers and the where clause two
    /// more, objectid and the timestamp column, which makes 42 parameters in total. The last two
    /// are added with NewParameterOld, so the where clause is meant to match the values the row
    /// held when it was loaded. Save writes a fresh timestamp into each modified row before
    /// UpdateTable, so the set clause stores the new stamp while the where clause still compares
    /// against the old one.
    /// </summary>
    private void SetIndivid_UpdateCommand()
    {
      try
      {
        string s_query = "Update t243individ set objectid = ?, funksjon_objectid = ?, reslager_k = ?, status = ?, status_k = ?, kategori = ?, kode = ?, " +
          "utstyr_k = ?, tekn_text = ?, fabrikat = ?, type_bet = ?, serienr = ?, " +
          "inst_aar = ?, anskaff_aar = ?, fabr_aar = ?, lev_k = ?, pris = ?, valuta_k = ?, " +
          "image_id = ?, url = ?, merk = ?, avskrivning = ?, anskaff_date = ?, levetid = ?, opprettet_av = ?, opprettet_dato = ?, " +
          "reol = ?, seksjon = ?, hylle = ?, skuff = ?, garanti_start = ?, garanti_slutt = ?, " +
          "endret_av = ?, endret_dato = ?, parent_objectid = ?, navn = ?, " + cStartData.timestampfieldname + " = ?, modell_nr = ?, fabrikat_nr = ?, altlev = ? " +
          "where objectid = ? and " + cStartData.timestampfieldname + " = ?";
        this.activeconn.NewUpdateCommand(s_query);

        this.activeconn.NewParameterNew("Update", "objectid", "int", 0);
        this.activeconn.NewParameter("Update", "funksjon_objectid", "int", 0);
        this.activeconn.NewParameter("Update", "reslager_k", "varchar2", 10);
        this.activeconn.NewParameter("Update", "status", "varchar2", 255);
        this.activeconn.NewParameter("Update", "status_k", "varchar2", 10);
        this.activeconn.NewParameter("Update", "kategori", "varchar2", 10);
        this.activeconn.NewParameter("Update", "kode", "varchar2", 10);
        
        this.activeconn.NewParameter("Update", "utstyr_k", "varchar2", 30);
        this.activeconn.NewParameter("Update", "tekn_text", "varchar2", 2000);
        this.activeconn.NewParameter("Update", "fabrikat", "varchar2", 60);
        this.activeconn.NewParameter("Update", "type_bet", "varchar2", 40);
        this.activeconn.NewParameter("Update", "serienr", "varchar2", 40);
        this.activeconn.NewParameter("Update", "inst_aar", "int", 0);
        this.activeconn.NewParameter("Update", "anskaff_aar", "int", 0);
        this.activeconn.NewParameter("Update", "fabr_aar", "int", 0);
        this.activeconn.NewParameter("Update", "lev_k", "varchar2", 10);
        this.activeconn.NewParameter("Update", "pris", "double", 0);
        this.activeconn.NewParameter("Update", "valuta_k", "varchar2", 3);
        this.activeconn.NewParameter("Update", "image_id", "int", 0);
        this.activeconn.NewParameter("Update", "url", "varchar2", 255);
        this.activeconn.NewParameter("Update", "merk", "varchar2", 1900);
        this.activeconn.NewParameter("Update", "avskrivning", "varchar2", 10);
        this.activeconn.NewParameter("Update", "anskaff_date", "date", 0);
        this.activeconn.NewParameter("Update", "levetid", "double", 0);
        this.activeconn.NewParameter("Update", "opprettet_av", "varchar2", 350);
        this.activeconn.NewParameter("Update", "opprettet_dato", "date", 0);
        this.activeconn.NewParameter("Update", "reol", "varchar2", 10);
        this.activeconn.NewParameter("Update", "seksjon", "varchar2", 10);
        this.activeconn.NewParameter("Update", "hylle", "varchar2", 10);
        this.activeconn.NewParameter("Update", "skuff", "varchar2", 10);
        this.activeconn.NewParameter("Update", "garanti_start", "date", 0);
        this.activeconn.NewParameter("Update", "garanti_slutt", "date", 0);
        this.activeconn.NewParameter("Update", "endret_av", "varchar2", 350);
        this.activeconn.NewParameter("Update", "endret_dato", "date", 0);
        this.activeconn.NewParameter("Update", "parent_objectid", "int", 0);
        this.activeconn.NewParameter("Update", "navn", "varchar2", 255);
        this.activeconn.NewParameterNew("Update", cStartData.timestampfieldname, "varchar2", 30);
        this.activeconn.NewParameter("Update", "modell_nr", "varchar2", 40);
        this.activeconn.NewParameter("Update", "fabrikat_nr", "varchar2", 40);
        this.activeconn.NewParameterNew("Update", "altlev", "varchar2", 500);

        // These two parameters fill the where clause and must stay last, because they follow the
        // 40 set-clause markers in position order.
        this.activeconn.NewParameterOld("Update", "objectid", "int", 0);
        this.activeconn.NewParameterOld("Update", cStartData.timestampfieldname, "varchar2", 30);
      }
      catch (Exception)
      {
        return;
      }
    }


    /// <summary>
    /// Builds the in-memory layout of t243individ with the same column names and order as the SQL
    /// commands, so that rows built here line up with the command parameters. pris and levetid are
    /// Single here, while the commands declare them as double. Each call returns a new table, or
    /// null if building it throws.
    /// </summary>
    public static System.Data.DataTable IndividTable()
    {
      System.Data.DataTable equipmenttable = null;

      try
      {
        equipmenttable = new System.Data.DataTable("t243individ");
        equipmenttable.Columns.Add(new System.Data.DataColumn("objectid", typeof(System.Int32)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("funksjon_objectid", typeof(System.Int32)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("reslager_k", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("status", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("status_k", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("kategori", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("kode", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("utstyr_k", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("tekn_text", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("fabrikat", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("type_bet", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("serienr", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("inst_aar", typeof(System.Int32)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("anskaff_aar", typeof(System.Int32)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("fabr_aar", typeof(System.Int32)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("lev_k", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("pris", typeof(System.Single)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("valuta_k", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("image_id", typeof(System.Int32)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("url", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("merk", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("avskrivning", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("anskaff_date", typeof(System.DateTime)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("levetid", typeof(System.Single)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("opprettet_av", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("opprettet_dato", typeof(System.DateTime)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("reol", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("seksjon", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("hylle", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("skuff", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("garanti_start", typeof(System.DateTime)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("garanti_slutt", typeof(System.DateTime)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("endret_av", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("endret_dato", typeof(System.DateTime)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("parent_objectid", typeof(System.Int32)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("navn", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn(cStartData.timestampfieldname, typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("modell_nr", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("fabrikat_nr", typeof(System.String)));
        equipmenttable.Columns.Add(new System.Data.DataColumn("altlev", typeof(string)));
      }
      catch (Exception)
      {
        equipmenttable = null;
      }

      return equipmenttable;
    }


    /// <summary>
    /// Reuses an existing ds_object or creates a new one, then adds a fresh t243individ table and
    /// lets cRelTables add the related tables. t114dok_utstyr is added twice, under the names
    /// t114dok_utstyr_i and t114dok_utstyr_d, and GetData later fills them with image rows and
    /// document rows. Any exception leaves ds_object null.
    /// </summary>
    protected override void CreateDataSet()
    {
      try
      {
        if (this.ds_object == null)
        {
          this.ds_object = new System.Data.DataSet();
        }

        this.equipmenttable = IndividTable();
        this.ds_object.Tables.Add(this.equipmenttable);

        // cRelTables takes activeconn, so the constructor must set the connection before it calls
        // this method.
        this.oRelTables = new cRelTables(this.activeconn);
        // Get tables that are related to the main object
        oRelTables.t244individ_historikk_DataSet(ref ds_object);
        oRelTables.t137uts_tekn_DataSet(ref ds_object);
        oRelTables.t114dok_utstyr_DataSet(ref ds_object, "t114dok_utstyr_i");
        oRelTables.t114dok_utstyr_DataSet(ref ds_object, "t114dok_utstyr_d");
      }
      catch (Exception)
      {
        this.ds_object = null;
      }
    }




    /// <summary>
    /// Locks new property type for Individ - only called when adding an Individ
    /// </summary>
    /// <param name="s_proptype">Code for the property type</param>
    public override void NewProperties(string s_proptype)
    {

      // Needs a t243individ row, so this runs after NewObject. utstyr_k is overwritten whenever it
      // differs from s_proptype, which also covers an empty value.
      string temp = DSObject.Tables["t243individ"].Rows[0]["utstyr_k"].ToString();
      if (temp == null || temp.Length == 0 || temp != s_proptype)
      {
        DSObject.Tables["t243individ"].Rows[0]["utstyr_k"] = s_proptype;
      }
      // Passes ds_object by ref so that oRelTables can add rows for the property type to it.
      // ObjectID must convert to an int, and Save later inserts whatever rows were added.
      this.oRelTables.InsertNewDetData(ref this.ds_object, s_proptype, System.Convert.ToInt32(this.ObjectID));
    }






    /// <summary>
    /// This function takes care of moving a pice of equipment, either to a store or to another plant
    /// </summary>
    /// <param name="s_event">Tells us what does to happen to the present equipment item</param>
    /// <param name="s_equip">The equipment item that the present item is going to be event to</param>
    /// <param name="s_store">The store that the present item is going to be event to</param>
    public string Move(string s_event, string s_equip, string s_store, DateTime dmoveddate)
    {
      // Handles three event strings; any other value changes nothing and returns "OK". Each case
      // first adds a history row, with the current funksjon_objectid as the from-plant and its own
      // target fields as the to-side. Only if that returns "OK" does it rewrite status, status_k,
      // funksjon_objectid and reslager_k, so the history and the position change together. Every
      // change stays in ds_object until Save is called.
      string return_string = "OK";

      try
      {
        switch (s_event)
        {
          // Puts the individ on a store: the history row gets s_store as its to-store, and the row
          // gets status_k "L", plant "0" and the store code. The DataRow converts string values to
          // the column type.
          case "MoveToStore":
            // When the individ is to be put on store
            // 1. Update history
            return_string = this.oRelTables.InsertNewRow_t244individ_historikk(ref this.ds_object, this.sobjectid,
              cFunctions.ObjectIdToString(this.ds_object.Tables["t243individ"].Rows[0]["funksjon_objectid"]), "0", 
              "0", s_store, dmoveddate);
            if (return_string != "OK")
            {
              throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
            }
            // 2. Update plant position in t243individ
            this.ds_object.Tables["t243individ"].Rows[0]["status"] = cJTApplicationText.GetUserMessage("PALAGER") + " - " + cCommonSQL.GetStoreName(this.activeconn, s_store);
            this.ds_object.Tables["t243individ"].Rows[0]["status_k"] = "L";
            this.ds_object.Tables["t243individ"].Rows[0]["funksjon_objectid"] = "0";
            this.ds_object.Tables["t243individ"].Rows[0]["reslager_k"] = s_store;
            break;

          // The to-plant is s_equip. The status text is capped at 255 - 20 = 235 characters, so
          // for example a 300-character text keeps only its first 235 characters.
          case "MoveToPlant":
            // When the individ is to be moved to another plant
            // 1. Update history
            return_string = this.oRelTables.InsertNewRow_t244individ_historikk(ref this.ds_object, this.sobjectid,
              cFunctions.ObjectIdToString(this.ds_object.Tables["t243individ"].Rows[0]["funksjon_objectid"]),
              s_equip, "0", "0", dmoveddate);
            if (return_string != "OK")
            {
              throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
            }
            // 2. Update plant position in t243individ
            string s_status_val = cJTApplicationText.GetUserMessage("INUSEINPLANT") + " - " + cCommonSQL.EquipmentNameFull(this.activeconn, s_equip);
            if (s_status_val.Length > (255 - 20))
            {
              s_status_val = s_status_val.Substring(0, (255 - 20));
            }
            this.ds_object.Tables["t243individ"].Rows[0]["status"] = s_status_val;
            this.ds_object.Tables["t243individ"].Rows[0]["status_k"] = "A";
            this.ds_object.Tables["t243individ"].Rows[0]["funksjon_objectid"] = s_equip;
            this.ds_object.Tables["t243individ"].Rows[0]["reslager_k"] = "0";
            break;

          // Records "-1" as the to-store in the history. GetToIndivid shows a zero plant combined
          // with store "-1" as the MDiscarded text. The row gets status_k "K", and reslager_k gets
          // the four-character text NULL, not a database null.
          case "MoveToDump":
            // When the individ is to be discarded
            // 1. Update history
            return_string = this.oRelTables.InsertNewRow_t244individ_historikk(ref this.ds_object, this.sobjectid,
              cFunctions.ObjectIdToString(this.ds_object.Tables["t243individ"].Rows[0]["funksjon_objectid"]), "0",
              "0", "-1", dmoveddate);
            if (return_string != "OK")
            {
              throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
            }
            // 2. Update plant position in t243individ
            this.ds_object.Tables["t243individ"].Rows[0]["status"] = cJTApplicationText.GetUserMessage("MDiscarded");
            this.ds_object.Tables["t243individ"].Rows[0]["status_k"] = "K";
            this.ds_object.Tables["t243individ"].Rows[0]["funksjon_objectid"] = "0";
            this.ds_object.Tables["t243individ"].Rows[0]["reslager_k"] = "NULL";
            break;
        }
      }
      catch (CommonLibraries.DatabaseManager.DatabaseException db_e)
      {
        // Local database error - handled locally
      }
      catch (Exception e)
      {
        // Local fatal error - handled locally
      }
      // Holds "OK", or the message from the history insert that failed.
      return return_string;
    }




    /// <summary>
    /// This function sets up the parameters needed to create a new Individ
    /// </summary>
    /// <param name="sParent">ObjectID for the object that is the node above this struct. node in the tree hierarchy</param>
    /// <param name="scat">Code for the category, optionally followed by the store code</param>
    public override void NewObject(string sParent, string scat, cNodeType call_node)
    {
      // scat carries the category in its first character and, optionally, a store code after it.
      // For example, "A12" gives category "A" and store "12". Without a store, sParent is checked
      // first as a parent individ and then as a plant in utstyr. If it is neither, the new row
      // holds only its objectid and kategori. Only DatabaseException is caught, and it is shown to
      // the user.
      int int_objectid = 0;
      string return_string = "OK";

      try
      {
        // Internal store and individs - added through left clicking on internal store
        // and choose one of the properties from the submenu "Lager"
        bool b_store = false;
        string s_store = "";
        // A single-character scat, or an empty one, leaves b_store false and the category
        // unchanged.
        if (scat.Length > 1)
        {
          b_store = true;
          s_store = scat.Substring(1);
          scat = scat.Substring(0, 1);
        }

        this.sobjcategory = scat;
        // 1. get the next objectid
        return_string = this.activeconn.NextObjectId(ref int_objectid);
        if (return_string != "OK")
        {
          throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
        }


        string s_parent_index = cCommonSQL.EquipmentNameFull(this.activeconn, sParent);

        // Relies on CreateDataSet having set equipmenttable, which is the t243individ table of
        // ds_object.
        this.equipmentrow = this.equipmenttable.NewRow();

        this.equipmentrow["objectid"] = int_objectid;
        this.equipmentrow["kategori"] = scat;

        int i_parent_plant = 0;
        DataSet dsIndivid = new DataSet();
        if (!b_store)
        {
          // Validates sParent before it is spliced into the SQL below. A non-numeric parent ends
          // the method through the DatabaseException handler.
          string s_parentid = ObjectIdValue(sParent);
          // The query returns one text column that joins a fixed label with navn, fabrikat,
          // type_bet and serienr using the SQL || operator, and that text becomes the new row's
          // status.
          return_string = this.activeconn.GetDataSet(dsIndivid, "t243individ", "select 'Tilhører ' || navn || ' - ' || fabrikat || ' - ' || type_bet || ' - ' || serienr from t243individ where objectid = " + s_parentid);
          if (return_string != "OK")
          {
            throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
          }

          // When a row is found, the parent is another individ, so the new row is a sub-individ
          // and is linked through parent_objectid rather than funksjon_objectid.
          if (dsIndivid.Tables[0].Rows.Count > 0)
          {
            this.equipmentrow["parent_objectid"] = sParent;
            this.equipmentrow["status"] = dsIndivid.Tables[0].Rows[0][0].ToString();
          }
          else
          {
            // No parent individ, check parent equipment
            return_string = this.activeconn.GetInteger("select objid from utstyr where objid = " + s_parentid, ref i_parent_plant);
            if (return_string != "OK")
            {
              throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
            }
            // If the lookup leaves i_parent_plant at 0, the row gets neither a plant nor a status.
            if (i_parent_plant != 0)
            {
              this.equipmentrow["funksjon_objectid"] = i_parent_plant;
              string s_status_val = cJTApplicationText.GetUserMessage("INUSEINPLANT") + " - " + cCommonSQL.EquipmentNameFull(this.activeconn, i_parent_plant.ToString());
              // This path caps the status at 255 characters, while Move caps it at 235.
              if (s_status_val.Length > 255)
              {
                s_status_val = s_status_val.Substring(0, 255);
              }
              this.equipmentrow["status"] = s_status_val;
            }
          }
        }
        else
        {
          // Sets the same four fields that Move uses for MoveToStore, so a new individ starts out
          // already placed on the store.
          this.equipmentrow["status"] = cJTApplicationText.GetUserMessage("PALAGER") + " - " + cCommonSQL.GetStoreName(this.activeconn, s_store);
          this.equipmentrow["status_k"] = "L";
          this.equipmentrow["funksjon_objectid"] = "0";
          this.equipmentrow["reslager_k"] = s_store;
        }

        // The row is now in the Added state, which Save uses to choose the insert branch.
        this.ds_object.Tables["t243individ"].Rows.Add(this.equipmentrow);



        // 5. changing the private objectid to the new objectid
        this.sobjectid = int_objectid.ToString();
      }
      catch (CommonLibraries.DatabaseManager.DatabaseException db_e)
      {
        cUserMessage.ShowMessage(db_e.DatabaseMessage);
      }
    }




    /// <summary>
    /// Save all data on an Individ - be aware! used for new and updated objects
    /// </summary>
    /// <returns></returns>
    public override string Save()
    {
      // Returns "OK" or the first error message. It works in a fixed order: deletions with the
      // related tables before t243individ, then modifications, then additions with t243individ
      // before its related tables, so that child rows can take the new parent id. It opens no
      // transaction of its own; DeleteIndividual and CopyInidividual open one around their calls.
      string return_string = "OK";
      string[] dateparts = new string[] {".",".",".",
                                        ".","." };


      try
      {
        //main equipment table and tables related to it
        System.Data.DataTable t243individ = this.ds_object.Tables["t243individ"];
        System.Data.DataTable t244individ_historikk = this.ds_object.Tables["t244individ_historikk"];
        System.Data.DataTable t137uts_tekn = this.ds_object.Tables["t137uts_tekn"];
        System.Data.DataTable t114dok_utstyr_d = this.ds_object.Tables["t114dok_utstyr_d"];
        System.Data.DataTable t114dok_utstyr_i = this.ds_object.Tables["t114dok_utstyr_i"];


        /// Table deleted rows
        if (this.ds_object.HasChanges(System.Data.DataRowState.Deleted))
        {
          // t244individ_historikk
          this.oRelTables.Set_t244individ_historikk_DeleteCommand();
          return_string = this.activeconn.DeleteFromTable(t244individ_historikk);

          // t137uts_tekn
          this.oRelTables.Set_t137uts_tekn_DeleteCommand();
          return_string = this.activeconn.DeleteFromTable(t137uts_tekn);
          if (return_string != "OK")
          {
            throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
          }

          // t114dok_utstyr
          this.oRelTables.Set_t114dok_utstyr_DeleteCommand();
          return_string = this.activeconn.DeleteFromTable(t114dok_utstyr_d);
          if (return_string != "OK")
          {
            throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
          }
          // The same delete command is set again before the second view of t114dok_utstyr, because
          // the second view is deleted through its own DeleteFromTable call.
          this.oRelTables.Set_t114dok_utstyr_DeleteCommand();
          return_string = this.activeconn.DeleteFromTable(t114dok_utstyr_i);
          if (return_string != "OK")
          {
            throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
          }

          // t243individ
          SetIndivid_DeleteCommand();
          return_string = this.activeconn.DeleteFromTable(t243individ);
          if (return_string != "OK")
          {
            throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
          }
        }

        System.Data.DataRow rowtoSave;
        /// Table modified rows
        if (this.ds_object.HasChanges(System.Data.DataRowState.Modified))
        {
          for (int i = 0; i < t243individ.Rows.Count; i++)
          {
            rowtoSave = t243individ.Rows[i];
            if (rowtoSave.RowState == DataRowState.Modified)
            {

              rowtoSave["endret_dato"] = DateTime.Now;
              rowtoSave["endret_av"] = cStartData.JTUser;


              // Adding a timestamp for concurrency checking
              rowtoSave[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();

              rowtoSave.EndEdit();
            }
          }

          // t243individ
          SetIndivid_UpdateCommand();
          return_string = this.activeconn.UpdateTable(t243individ);
          if (return_string != "OK")
          {
            throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
          }

          // t137uts_tekn
          this.oRelTables.Set_t137uts_tekn_UpdateCommand();
          return_string = this.activeconn.UpdateTable(t137uts_tekn);
          if (return_string != "OK")
          {
            throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
          }
        }

        /// Table added rows
        if (this.ds_object.HasChanges(System.Data.DataRowState.Added))
        {
          for (int i = 0; i < t243individ.Rows.Count; i++)
          {
            rowtoSave = t243individ.Rows[i];
            if (rowtoSave.RowState == DataRowState.Added)
            {

              // A DBNull objectid gives "" through ToString. This covers rows from CopyIndividual,
              // which leaves objectid empty so that a new id is drawn here.
              if (rowtoSave["objectid"].ToString().Length == 0)
              {
                int i_objectid = 0;
                // 1. get the next objectid
                return_string = this.activeconn.NextObjectId(ref i_objectid);
                if (return_string != "OK")
                {
                  throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
                }
                rowtoSave["objectid"] = i_objectid;
              }

              rowtoSave["opprettet_dato"] = DateTime.Now;
              rowtoSave["opprettet_av"] = cStartData.JTUser;


              /// Adding a timestamp for concurrency checking
              rowtoSave[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();

              rowtoSave.EndEdit();
            }
          }

          // t243individ
          SetIndivid_InsertCommand();
          return_string = this.activeconn.InsertIntoTable(t243individ);
          if (return_string != "OK")
          {
            throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
          }
          // Every new child row takes the first individ row's id. For a new individ with id 5001,
          // for example, the t114dok_utstyr rows added below get objid "5001".
          string main_row_id = t243individ.Rows[0]["objectid"].ToString();

          // t244individ_historikk
          this.oRelTables.Set_t244individ_historikk_InsertCommand();
          // History rows are not renumbered here. They received their objectid when Move created
          // them from sobjectid, which NewObject sets to the new id.
          return_string = this.activeconn.InsertIntoTable(t244individ_historikk);
          if (return_string != "OK")
          {
            throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
          }

          // t137uts_tekn
          for (int i = 0; i < t137uts_tekn.Rows.Count; i++)
          {
            rowtoSave = t137uts_tekn.Rows[i];
            // Only added child rows without an id get the new id; rows that are already stored,
            // and copied rows that carry their copy's id, keep their objid.
            if (rowtoSave.RowState == DataRowState.Added && rowtoSave["objid"].ToString().Length == 0)
            {
              rowtoSave["objid"] = main_row_id;
            }
          }
          this.oRelTables.Set_t137uts_tekn_InsertCommand();
          return_string = this.activeconn.InsertIntoTable(t137uts_tekn);
          if (return_string != "OK")
          {
            throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
          }

          // t114dok_utstyr
          for (int i = 0; i < t114dok_utstyr_d.Rows.Count; i++)
          {
            rowtoSave = t114dok_utstyr_d.Rows[i];
            if (rowtoSave.RowState == DataRowState.Added)
            {
              rowtoSave["objid"] = main_row_id;
            }
          }
          this.oRelTables.Set_t114dok_utstyr_InsertCommand();
          return_string = this.activeconn.InsertIntoTable(t114dok_utstyr_d);
          if (return_string != "OK")
          {
            throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
          }
          for (int i = 0; i < t114dok_utstyr_i.Rows.Count; i++)
          {
            rowtoSave = t114dok_utstyr_i.Rows[i];
            if (rowtoSave.RowState == DataRowState.Added)
            {
              rowtoSave["objid"] = main_row_id;
            }
          }
          this.oRelTables.Set_t114dok_utstyr_InsertCommand();
          return_string = this.activeconn.InsertIntoTable(t114dok_utstyr_i);
          if (return_string != "OK")
          {
            throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
          }
        }
      }
      catch (CommonLibraries.DatabaseManager.DatabaseException db_e)
      {
        // Database errors become the return value without being shown. Other exceptions go through
        // cUserMessage.ExceptionHandling and also return their message.
        return_string = db_e.DatabaseMessage;
      }
      catch (Exception e)
      {
        cUserMessage.ExceptionHandling(e);
        return_string = e.Message;
      }

      return return_string;
    }




    /// <summary>
    /// Treats s_nodecode as an individ id, not as an equipment id.
    /// </summary>
    public override void GetData(string s_nodecode)
    {
      this.GetData(s_nodecode, false);
    }
    


    /// <summary>
    ///  This method gets a DataSet of all the tables and columns I want
    /// </summary>
    /// <param name="s_nodecode">the unique code identifiing the Individ (objectid)</param>
    /// <param name="b_eq">Defines if the source of s_nodecode is equipment</param>
    public void GetData(string s_nodecode, bool b_eq)
    {
      // When ObjectVariant is "SUBFORM" or b_eq is set, s_nodecode is a plant id, and the individ
      // is the one whose funksjon_objectid matches it. Otherwise s_nodecode is the individ id
      // itself. The individ row and its related tables are then loaded by that id. If no individ
      // row comes back, sobjectid becomes "-1".
      string return_string = "OK";

      try
      {
        // The single | evaluates both operands, which gives the same result as || here because
        // both are plain reads.
        if (this.ObjectVariant == "SUBFORM" | b_eq)
        {
          int return_value = 0;
          return_string = this.activeconn.GetInteger("select objectid from t243individ where funksjon_objectid = " + ObjectIdValue(s_nodecode), 
            ref return_value);
          this.sobjectid = return_value.ToString();
        }
        else
        {
          this.sobjectid = s_nodecode;
        }

        this.ObjectTableName = "t243individ";
        // Every query below splices in this validated value, so a non-numeric id stops the load
        // before any SQL runs.
        string s_objid = ObjectIdValue(this.sobjectid);
        return_string = this.activeconn.GetDataSet(this.ds_object, "t243individ", "select " + cIndividual.s_individualfieldlist + " from t243individ where objectid = " + s_objid);
        if (return_string != "OK")
        {
          throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
        }

        // History is ordered by dato, and GetIndividHistory depends on that same order in its own
        // walk through the history.
        return_string = this.activeconn.GetDataSet(this.ds_object, "t244individ_historikk", this.oRelTables.Select_t244individ_historikk + " where objectid = " + s_objid + " order by dato");
        if (return_string != "OK")
        {
          throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
        }

        return_string = this.activeconn.GetDataSet(this.ds_object, "t137uts_tekn", this.oRelTables.Select_t137uts_tekn + " where objid = " + s_objid);
        if (return_string != "OK")
        {
          throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
        }

        // The image view is loaded only with select privilege on "media". It keeps documents with
        // a nonzero image_id or with reg_som 'BILDESERIE', and isyNvl makes a null image_id count
        // as 0 and a null reg_som count as 'DOKUMENT'.
        if (cStartData.CheckSelectPriv("media"))
        {
          return_string = this.activeconn.GetDataSet(this.ds_object, "t114dok_utstyr_i", this.oRelTables.Select_t114dok_utstyr + " where objid = " + s_objid + " and dok_ref in" +
            " (select dok_ref from t110dok_dokument where " + isyDBC.isyNvl("image_id", "0") + "  <> 0 or " +
            isyDBC.isyNvl("reg_som", "'DOKUMENT'") + " = 'BILDESERIE')");
          if (return_string != "OK")
          {
            throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
          }
        }

        // The document view keeps the remaining kinds: image_id equal to 0, and reg_som not BILDE
        // or BILDESERIE.
        if (cStartData.CheckSelectPriv("dokument"))
        {

          // For this customer id, when ValidDepartments is not empty, its text is spliced in as an
          // extra SQL condition, which can also be met when jobbkat_k is null.
          if (FDVLib.cStartData.CustomerID == "2001" && FDVLib.cStartData.ValidDepartments.Length > 0)
          {
            // Documents are shown based on department - to avoid too many documents
            return_string = this.activeconn.GetDataSet(this.ds_object, "t114dok_utstyr_d", this.oRelTables.Select_t114dok_utstyr + " where objid = " + s_objid + " and (dok_ref) in (select dok_ref from t110dok_dokument " +
                      "where (" + isyDBC.isyNvl("image_id", "0") + " = 0 and " + isyDBC.isyNvl("reg_som", "'DOKUMENT'") + " not in ('BILDE', 'BILDESERIE')) and (" + cStartData.ValidDepartments + " or (jobbkat_k is null)))");

          }
          else
          {
            return_string = this.activeconn.GetDataSet(this.ds_object, "t114dok_utstyr_d", this.oRelTables.Select_t114dok_utstyr + " where objid = " + s_objid + " and dok_ref in (select dok_ref from t110dok_dokument " +
                      "where " + isyDBC.isyNvl("image_id", "0") + " = 0 and " + isyDBC.isyNvl("reg_som", "'DOKUMENT'") + " not in ('BILDE', 'BILDESERIE'))");
          }

          if (return_string != "OK")
          {
            throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
          }
        }

        // Sets category, property type and level from the loaded row. A nonzero parent_objectid
        // switches ObjectVariant to "SUBIND".
        if (this.ds_object.Tables["t243individ"].Rows.Count > 0)
        {
          this.i_objectlevel = 1;
          this.sobjcategory = this.ds_object.Tables["t243individ"].Rows[0]["kategori"].ToString();
          this.sobjproptype = this.ds_object.Tables["t243individ"].Rows[0]["utstyr_k"].ToString();
          if (this.ds_object.Tables["t243individ"].Rows[0]["parent_objectid"].ToString().Length > 0 && this.ds_object.Tables["t243individ"].Rows[0]["parent_objectid"].ToString() != "0")
          {
            this.ObjectVariant = "SUBIND";
          }
        }
        else
        {
          this.sobjectid = "-1";
        }
      }
      catch (CommonLibraries.DatabaseManager.DatabaseException db_e)
      {
        cUserMessage.ShowMessage(db_e.DatabaseMessage);
      }
      catch (Exception e)
      {
        cUserMessage.ExceptionHandling(e);
      }
    }


    
    /// <summary>
    /// Copies every loaded row of every table, except the history rows, into a new empty
    /// cIndividual and saves it. objectid and objid are left empty, so Save draws a new objectid
    /// and links the copied rows to it. funksjon_objectid is set to s_newobjid in every table that
    /// has it. The new id comes back through s_newindid. No transaction is opened here.
    /// </summary>
    public string CopyIndividual(ref string s_newindid, string s_newobjid)
    {
      string return_string = "OK";
      try
      {
        cIndividual objind = new cIndividual(activeconn);

        foreach (System.Data.DataTable dt in ds_object.Tables)
        {
          foreach (System.Data.DataRow dr in dt.Rows)
          {
            // Skip tables not to be copied
            if (dt.TableName.ToLower() == "t244individ_historikk")
            {
              continue;
            }

            // Create a new row in the new object
            System.Data.DataRow dr_new;
            // The target tables come from CreateDataSet in the new instance, so every table name
            // and copied column must exist there. Otherwise the exception ends up as the returned
            // message.
            dr_new = objind.DSObject.Tables[dt.TableName].NewRow();
            foreach (System.Data.DataColumn dc in dt.Columns)
            {
              // Identify the fields that needs a new value
              if (dc.ColumnName.ToLower() == "objectid")
              {
                // objectid is not to be copied. New objectid will be created when saving
                continue;
              }
              else if (dc.ColumnName.ToLower() == "funksjon_objectid")
              {
                dr_new[dc.ColumnName] = s_newobjid;
                continue;
              }
              else if (dc.ColumnName.ToLower() == "objid")
              {
                continue;
              }
              else if (dc.ColumnName.Length > 7 && dc.ColumnName.ToLower().Substring(0,7) == "compute")
              {
                continue;
              }
              // Copy value to the new row
              dr_new[dc.ColumnName] = dr[dc.ColumnName];
            }
            objind.DSObject.Tables[dt.TableName].Rows.Add(dr_new);
          }
        }
        // Every row in the copy is Added, so Save runs only its insert branch.
        return_string = objind.Save();
        if (return_string != "OK")
        {
          throw new CommonLibraries.DatabaseManager.DatabaseException(return_string);
        }
        s_newindid = objind.DSObject.Tables["t243individ"].Rows[0]["objectid"].ToString();
      }
      catch (CommonLibraries.DatabaseManager.DatabaseException db_e)
      {
        return_string = db_e.DatabaseMessage;
      }
      catch (Exception e)
      {
        return_string = e.Message;
      }

      return return_string;
    }

    /// <summary>
    /// Delete given individual
    /// </summary>
    /// <param name="s_objectid"></param>
    /// <returns></returns>
    public static string DeleteIndividual(DatabaseHandler activeconn, string s_objectid)
    {
      // Runs the whole deletion inside one transaction: it loads the individ, marks it and its
      // sub-individs through DeleteData, saves, and commits. Any failure rolls back and returns
      // the message. An id with no row makes DeleteData fail on Rows[0], which also ends in a
      // rollback.
      string res = "OK";

      try
      {
        activeconn.BeginTransaction();
        cIndividual ind = new cIndividual(activeconn,s_objectid);
        if (ind != null)
        {
          res = ind.DeleteData();
          if (res != "OK")
          {
            throw new Exception(res);
          }
          res = ind.Save();
          if (res != "OK")
          {
            throw new Exception(res);
          }
          activeconn.Commit();
          ind.Dispose();
        }
      }
      catch (DatabaseException dbx)
      {
        activeconn.Rollback();
        res = dbx.DatabaseMessage;
      }
      catch (Exception ex)
      {
        activeconn.Rollback();
        res = ex.Message;
      }
      return res;
    }
    
    /// <summary>
    /// Markerer objektets data som slettet - all underliggende data som skal slettes
    /// vil også bli markert som slettet.
    /// </summary>
    /// <returns></returns>
    public override string DeleteData()
    {
      // Marks the individ's rows as deleted, but runs no SQL for them; the caller must call Save.
      // Sub-individs found through parent_objectid are each loaded, marked and saved right away,
      // which deletes them before this individ. Their own sub-individs are handled by the same
      // recursive call.
      string res = "OK";

      try
      {
        // First: Check if there are any subordinated individs. Delete these before
        //        this, the main individ.
        DataSet dsInd = new DataSet();
        // The children are found by the id of the first loaded row, so the individ must be loaded
        // before this is called.
        res = activeconn.GetDataSet(dsInd, "t243individ", "select objectid from t243individ where parent_objectid = " + cFunctions.ObjectIdToString(ds_object.Tables["t243individ"].Rows[0]["objectid"]));
        if (res != "OK")
        {
          throw new DatabaseException(res);
        }
        if (dsInd.Tables[0].Rows.Count > 0)
        {
          foreach (DataRow r in dsInd.Tables[0].Rows)
          {
            cIndividual objInd = new cIndividual(activeconn, cFunctions.ObjectIdToString(r["objectid"]));
            res = objInd.DeleteData();
            if (res != "OK")
            {
              throw new Exception(res);
            }
            res = objInd.Save();
            if (res != "OK")
            {
              throw new Exception(res);
            }
          }
        }
        dsInd.Dispose();
        // Delete this individ - all tables
        foreach (DataTable dt in ds_object.Tables)
        {
          foreach (DataRow dr in dt.Rows)
          {
            dr.Delete();
          }
        }
      }
      catch (DatabaseException dbx)
      {
        res = dbx.DatabaseMessage;
      }
      catch (Exception ex)
      {
        res = ex.Message;
      }

      return res;
    }




    /// <summary>
    /// The constructor is called when making a new Individ
    /// </summary>
    /// <param name="conn"> the active connection to the database server - handled by cObjectCollection</param>
    public cIndividual(CommonLibraries.DatabaseManager.DatabaseHandler conn) 
      : base()
    {
      // The connection is set before CreateDataSet, because the cRelTables it creates needs
      // activeconn.
      this.activeconn = conn;
      this.CreateDataSet();
    }

    /// <summary>
    /// The constructor is called when making a new Individ
    /// </summary>
    /// <param name="conn"> the active connection to the database server - handled by cObjectCollection</param>
    /// <param name="scat">Code for the category</param>
    /// <param name="ilevel">Level below main node in tree hierarchy - what sub-object do we have (equipmentdetail.cs)</param>
    public cIndividual(CommonLibraries.DatabaseManager.DatabaseHandler conn, string scat, int ilevel)
      : this(conn)
    {
      // The new individ starts with an empty dataset. Category and level are stored before
      // GetObjectConfig reads them.
      this.sobjcategory = scat;
      this.i_objectlevel = ilevel;

      this.GetObjectConfig(scat, ilevel);
    }

    /// <summary>
    /// The constructor is called when we want to use an existing IVndid
    /// </summary>
    /// <param name="conn"> the active connection to the database server - handled by cObjectCollection</param>
    /// <param name="s_obj">Code identifiing an existing Individ</param>
    public cIndividual(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_obj)
      : this(conn)
    {
      // GetData sets sobjcategory and i_objectlevel, so GetObjectConfig receives the loaded
      // individ's values.
      this.GetData(s_obj);
      this.GetObjectConfig(this.sobjcategory, this.i_objectlevel);
    }



    /// <summary>
    /// Generates a string to be shown in a listview when we are moveing an individ
    /// </summary>
    public static string GetToIndivid(DatabaseHandler conn, System.Data.DataRow dr, bool b_from)
    {
      // b_from selects the "fra_" or "til_" columns of a history row. For example,
      // til_funksjon_objectid 0 with til_reslager_k "-1" gives the MDiscarded text, matching what
      // Move writes for MoveToDump.
      string s_ret = "";
      string s_prefix = "til";
      if (b_from)
      {
        s_prefix = "fra";
      }
      string s_lager = dr[s_prefix + "_reslager_k"].ToString();
      string s_plant = cFunctions.ObjectIdToString(dr[s_prefix + "_funksjon_objectid"]);
      // An empty or zero plant means the individ is on a store or discarded.
      if (s_plant.Length == 0 || s_plant == "0")
      {
        if (s_lager == "-1")
        {
          s_ret = cJTApplicationText.GetUserMessage("MDiscarded");
        }
        else
        {
          // Store
          string s_store = cCommonSQL.GetStoreName(conn, s_lager);
          // When the store name comes back as "NOTVALID", only the MStore text is shown, without a
          // name.
          if (s_store == "NOTVALID")
          {
            s_ret = cJTApplicationText.GetUserMessage("MStore");
          }
          else
          {
            s_ret = cJTApplicationText.GetUserMessage("MStore") + ": " + s_store;
          }
        }
      }
      else
      {
        s_ret = cCommonSQL.EquipmentNameFull(conn, s_plant);
        // A result equal to ". - " is replaced by the NOEQUIP message.
        if (s_ret == ". - ")
        {
          s_ret = cJTApplicationText.GetUserMessage("NOEQUIP");
        }
      }
      return s_ret;
    }




    /// <summary>
    /// Search command defined by a user
    /// </summary>
    /// <param name="conn">Active connection</param>
    /// <param name="ds">Dataset returned by the command. The table is called t243individ.</param>
    /// <returns>Command status message</returns>
    public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, ArrayList qry_list, string scat)
    {
      // Returns individs of one category that are not at any plant or are at a plant with
      // individoppf = 'J', narrowed by the user's conditions. Only DatabaseException is caught,
      // and its message is returned.
      string s_res = "OK";

      try
      {
        // Doubles single quotes, so "O'B" becomes "O''B" before it is placed inside a quoted SQL
        // literal. BuildAdvancedSearchWhere receives the unescaped scat.
        string s_catvalue = (scat ?? "").Replace("'", "''");
        string s_where = cObject.BuildAdvancedSearchWhere(qry_list, scat, "IND");
        if (s_where.Length > 0)
        {
          s_where = "((funksjon_objectid = 0 or funksjon_objectid is null) or " +
            "funksjon_objectid in (select objid from utstyr where individoppf = 'J')) and " +
            "kategori = '" + s_catvalue + "' and " + s_where;
        }
        else
        {
          s_where = "((funksjon_objectid = 0 or funksjon_objectid is null) or " +
            "funksjon_objectid in (select objid from utstyr where individoppf = 'J')) and " +
            "kategori = '" + s_catvalue + "'";
        }

        // Check if the datakind is given or not to create
        //  sql string.
        string s_qry = cFunctions.AddWhereAnd("select " + s_individualfieldlist + 
          " from t243individ".Replace("from t243individ", ", objectid as objectid, utstyr_k as searchtype, endret_dato as searchdato, '" + s_catvalue + "' as searchkategori from t243individ"), s_where);

        
        // Replace applies only to the literal " from t243individ", not to the whole concatenation.
        // It turns that literal into a list of extra columns: objectid, searchtype, searchdato and
        // the category as searchkategori. These columns follow the full field list, and
        // AddWhereAnd then attaches s_where.
        s_res = conn.GetDataSet(ds, "t243individ", s_qry);

        if (s_res != "OK")
        {
          throw new DatabaseException(s_res);
        }
      }
      catch (DatabaseException db_e)
      {
        s_res = db_e.DatabaseMessage;
      }

      return s_res;
    }


    /// <summary>
    /// Simple Search
    /// Purpose: Perform simple search - searching columns byfab, byserial and bytype.
    /// Created date: 03.07.2003
    /// </summary>
    /// <param name="ds">Output of the search - table: t243individ</param>
    /// <param name="conn">ADO.NET connections</param>
    /// <param name="s_value">Value to search for</param>
    /// <param name="usr_qry">The user query defining the search</param>
    /// <returns></returns>
    public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, FDVSQL.cUserQuery usr_qry)
    {
      // An empty s_value, or an empty generated where clause, runs no query and returns "OK" with
      // ds untouched. A database error is shown to the user, and s_res keeps its message.
      string s_res = "OK";

      try
      {
        string s_cat = (usr_qry.ObjectCategory ?? "").Replace("'", "''");

        if (s_value.Length > 0)
        {
          string s_where = cObject.BuildSimpleSearchWhere(s_value, usr_qry, "IND");

          if (s_where.Length > 0)
          {
            s_where = "((funksjon_objectid = 0 or funksjon_objectid is null) or " +
              "funksjon_objectid in (select objid from utstyr where individoppf = 'J')) and " +
              "kategori = '" + s_cat + "' and " + s_where;

            // Check if the datakind is given or not to create
            //  sql string.
            string s_qry = cFunctions.AddWhereAnd("select " + s_individualfieldlist + 
              " from t243individ".Replace("from t243individ", ", objectid as objectid, utstyr_k as searchtype, endret_dato as searchdato, '" + s_cat + "' as searchkategori from t243individ"), s_where);

            // The query is built just above in the same way as in AdvancedSearch: the Replace on
            // the " from t243individ" literal adds the search columns.
            s_res = conn.GetDataSet(ds, "t243individ", s_qry);
            if (s_res != "OK")
            {
              throw new DatabaseException(s_res);
            }
          }
        }
      }
      catch (DatabaseException db_e)
      {
        cUserMessage.ShowMessage(db_e.DatabaseMessage);
      }
      return s_res;
    }




    /// <summary>
    /// Gets the entire history on current individual, up to all plantpositions/storepositions
    /// Plantpositions are dealt with by giving all jobs (line by line) only TIL from TIL to TIL.
    /// </summary>
    public static string GetIndividHistory(DatabaseHandler conn, ref DataSet ds, string s_objectid)
    {
      // Collects jobs with systemstatus 'L' for each plant the individ was at, limited to its time
      // there, and then adds jobs on the individ itself, all into the t24jobb_historikk table of
      // ds. For example, with history rows (d1, from plant 5, to plant 7) and (d2, from 7, to 9),
      // it queries plant 5 from 100 years ago up to d1, plant 7 from d1 to d2, and plant 9 from d2
      // onward.
      string return_string = "OK";
      try
      {
        // The start of the first interval lies 100 years back, so the first from-plant's jobs are
        // taken from well before any history row.
        System.DateTime dCurrent = DateTime.Now.AddYears(-100);
        string s_objid = ObjectIdValue(s_objectid);

        string s_qry = "select dato, fra_funksjon_objectid, til_funksjon_objectid from t244individ_historikk where objectid = " + s_objid + " order by dato";
        DataSet ds_t244 = new DataSet();
        return_string = conn.GetDataSet(ds_t244, "t244individ_historikk", s_qry);
        if (return_string != "OK")
        {
          throw new DatabaseException(return_string);
        }

        if (ds_t244.Tables.Count > 0 && ds_t244.Tables[0].Rows.Count > 0)
        {
          string s_equipment = "0";
          System.DateTime dNextDate;
          Hashtable ht_tmp = new Hashtable();
          for (int i = 0; i < ds_t244.Tables[0].Rows.Count; i++)
          {
            System.Data.DataRow dr_tmp = ds_t244.Tables[0].Rows[i];
            dNextDate = System.Convert.ToDateTime(dr_tmp["dato"]);
            s_equipment = cFunctions.ObjectIdToString(dr_tmp["fra_funksjon_objectid"]);

            // The key joins the plant with both interval dates at day precision, so the same plant
            // over the same pair of days is queried only once.
            if (!ht_tmp.ContainsKey(s_equipment + "#" + dCurrent.ToString("dd.MM.yyyy") + "#" + dNextDate.ToString("dd.MM.yyyy")))
            {
              string s_jobquery = "select " + cJob.JobFields + " from t24jobb_historikk where " +
                "objid = " + s_equipment + " and systemstatus = 'L' " +
                " and " + isyDBC.isyDateCompare("pabegynt_dato", dCurrent, ">=") +
                " and " + isyDBC.isyDateCompare("pabegynt_dato", dNextDate, "<=");

              return_string = conn.GetDataSet(ds, "t24jobb_historikk", s_jobquery);
              if (return_string != "OK")
              {
                throw new DatabaseException(return_string);
              }
              ht_tmp.Add(s_equipment + "#" + dCurrent.ToString("dd.MM.yyyy") + "#" + dNextDate.ToString("dd.MM.yyyy"), null);
            }

            // Each history date closes the current interval and opens the next one.
            dCurrent = dNextDate;

            // After the last row, the to-plant becomes the plant for the open-ended query that
            // follows the loop.
            if (i == (ds_t244.Tables[0].Rows.Count - 1))
            {
              s_equipment = cFunctions.ObjectIdToString(dr_tmp["til_funksjon_objectid"]);
            }
          }

          // Extra query here for get the last positioning
          string s_jobquery_last = "select " + cJob.JobFields + " from t24jobb_historikk where " +
            "objid = " + s_equipment + " and systemstatus = 'L' " +
            " and " + isyDBC.isyDateCompare("pabegynt_dato", dCurrent, ">=");

          return_string = conn.GetDataSet(ds, "t24jobb_historikk", s_jobquery_last);
          if (return_string != "OK")
          {
            throw new DatabaseException(return_string);
          }
        }
        else // Error condition
        {
          // Without history rows, it takes jobs on the plant the individ is at now. isyNvl treats
          // a null funksjon_objectid as 0, which is excluded.
          string s_jobquery_present = "select " + cJob.JobFields + " from t24jobb_historikk where " +
            "systemstatus = 'L' and " +
            "objid in (select funksjon_objectid from t243individ where objectid = " + s_objid + " and " + isyDBC.isyNvl("funksjon_objectid", "0") + " <> 0)";

          return_string = conn.GetDataSet(ds, "t24jobb_historikk", s_jobquery_present);
          if (return_string != "OK")
          {
            throw new DatabaseException(return_string);
          }
        }
        // Runs in both branches: jobs registered directly on the individ's own id.
        string s_jobquery_ind = "select " + cJob.JobFields + " from t24jobb_historikk where " +
          "objid = " + s_objid + " and systemstatus = 'L'";

        return_string = conn.GetDataSet(ds, "t24jobb_historikk", s_jobquery_ind);
        if (return_string != "OK")
        {
          throw new DatabaseException(return_string);
        }
      }
      catch (DatabaseException db_e)
      {
        cUserMessage.ShowMessage(db_e.DatabaseMessage);
      }
      return return_string;
    }
    internal int CopyInidividual(string s_funksjonObjid, string s_lagerId, string s_parentIndividId)
    {
      // Appends to this dataset a copy of the first individ row with a new objectid, together with
      // copies of its t137uts_tekn rows. It then copies each sub-individ recursively under the new
      // id, inside one transaction. A null argument leaves that column unset (DBNull) in the copy
      // and does not copy the original value. The new rows stay Added in this dataset until Save
      // is called. It returns the new id, or 0 if no id was reserved before a failure.
      string res = "OK";
      int intIndId = 0;

      try
      {
        this.activeconn.BeginTransaction();
        if (ds_object.HasChanges(DataRowState.Added))
        {
          // Pending additions are saved first, so the original row carries a stored id before it
          // is used as the copy source and as the parent key below.
          this.Save();
        }
        DataRow dr = ds_object.Tables["t243individ"].NewRow();
        foreach (DataColumn dc in ds_object.Tables["t243individ"].Columns)
        {
          if (dc.ColumnName.ToLower() == "objectid")
          {
            // New object
            res = activeconn.NextObjectId(ref intIndId);
            if (res != "OK")
            {
              throw new DatabaseException(res);
            }
            dr[dc.ColumnName] = intIndId;
          }
          else if (dc.ColumnName.ToLower() == "endret_av"  ||
                   dc.ColumnName.ToLower() == "endret_dato")
          {
            continue;
          }
          else if (dc.ColumnName.ToLower() == "funksjon_objectid")
          {
            if (s_funksjonObjid != null)
            {
              dr[dc.ColumnName] = s_funksjonObjid;
            }
          }
          else if (dc.ColumnName.ToLower() == "reslager_k")
          {
            if (s_lagerId != null)
            {
              dr[dc.ColumnName] = s_lagerId;
            }
          }
          else if (dc.ColumnName.ToLower() == "parent_objectid")
          {
            if (s_parentIndividId != null)
            {
              dr[dc.ColumnName] = s_parentIndividId;
            }
          }
          else
          {
            dr[dc.ColumnName] = ds_object.Tables["t243individ"].Rows[0][dc.ColumnName];
          }
        }
        ds_object.Tables["t243individ"].Rows.Add(dr);

        foreach (DataTable dt in ds_object.Tables)
        {
          if (dt.TableName.ToLower() == "t137uts_tekn")
          {
            // The count is read before the loop, so the copies added to the same table are not
            // copied a second time.
            int intX = dt.Rows.Count;
            for (int i = 0; i < intX; i++)
            {
              DataRow drTmp = dt.NewRow();
              foreach (DataColumn dc in dt.Columns)
              {
                string s_colname = dc.ColumnName;
                if (s_colname.ToLower() == "objid")
                {
                  // The copies take the new individ's id, so Save keeps this objid and does not
                  // replace it with main_row_id.
                  drTmp[s_colname] = intIndId;
                }
                else
                {
                  drTmp[s_colname] = dt.Rows[i][s_colname];
                }
              }
              dt.Rows.Add(drTmp);
            }
          }
        }

        DataTable dtIndId = new DataTable();
        // Sub-individs are looked up under the original individ's id, not under the copy's id.
        string sqlTemp = "select objectid from t243individ where parent_objectid = " + cFunctions.ObjectIdToString(ds_object.Tables["t243individ"].Rows[0]["objectid"]);
        res = activeconn.GetDataTable(dtIndId, sqlTemp);
        if (res != "OK")
        {
          throw new DatabaseException(res);
        }
        string oid = "";
        foreach (DataRow dr1 in dtIndId.Rows)
        {
          oid = dr1[0].ToString();
          cIndividual ind = new cIndividual(activeconn, oid);
          // The sub-individ is copied with no plant and no store and with the new id as its
          // parent. Its own sub-individs are copied by this same recursive call, and Save then
          // stores the sub-individ's copy.
          ind.CopyInidividual(null, null, intIndId.ToString());
          ind.Save();
          ind.Dispose();
        }
        this.activeconn.Commit();
      }
      catch (DatabaseException dbx)
      {
        this.activeconn.Rollback();
        FDVUserMessage.cUserMessage.ShowMessage(dbx.DatabaseMessage);
      }
      catch (Exception ex)
      {
        this.activeconn.Rollback();
        FDVUserMessage.cUserMessage.ShowMessage(ex.Message);
      }
      return intIndId;
    }
  }
}
