/*
 * Maps four tables onto ADO.NET DataTables and saves their changes through the shared activeconn
 * connection: form buttons, person–account links, analysis–job links and chart series. Each table
 * follows one pattern. A *_DataSet method builds the in-memory schema, and InsertNewRow_* adds a
 * blank or prefilled row. The Save_*_insert, update and delete methods then fill generated keys on
 * added rows, call a Set_*_Command method that loads a positional '?' SQL command and its
 * parameters into activeconn, and pass the whole table to activeconn's insert, update or delete
 * routine. Results come back as a status string, "OK" on success or an error text otherwise, so
 * callers must check it rather than catch exceptions.
 */
using System;
using System.Data;
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{  
  public partial class cRelTables : IDisposable 
  {
    #region "Table DataSets"
  
	  #region t254skjemaknapper
    public string Select_t254skjemaknapper { get {return sel_t254skjemaknapper;} }

	  /// <summary>
	  /// Adds an empty t254skjemaknapper table with the button columns to ds_object. There is no
	  /// try block here, so calling it when the DataSet already holds a table of that name lets
	  /// DataSet.Tables.Add throw DuplicateNameException to the caller.
	  /// </summary>
	  public void t254skjemaknapper_DataSet(ref DataSet ds_object)
	  {
      DataTable table                          = new DataTable("t254skjemaknapper");
      table.Columns.Add(new DataColumn("knappnr", typeof(int)));
      table.Columns.Add(new DataColumn("skjemaid", typeof(int)));
      table.Columns.Add(new DataColumn("objectid", typeof(int)));
			table.Columns.Add(new DataColumn("x_pos", typeof(int)));
			table.Columns.Add(new DataColumn("y_pos", typeof(int)));
			table.Columns.Add(new DataColumn("type",  typeof(string)));
			table.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
			table.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
			table.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
			table.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
			table.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
			table.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
			table.Columns.Add(new DataColumn("hoyde", typeof(int)));
      table.Columns.Add(new DataColumn("bredde", typeof(int)));
      table.Columns.Add(new DataColumn("hendelse", typeof(string)));
      table.Columns.Add(new DataColumn("open_kurveid", typeof(int)));
      table.Columns.Add(new DataColumn("open_skjemaid", typeof(int)));
      table.Columns.Add(new DataColumn("tooltiponly", typeof(string)));
      ds_object.Tables.Add(table);
	  }

    /// <summary>
    /// Loads the insert command for button rows into activeconn. The SQL uses positional '?'
    /// placeholders, so the NewParameter calls must stay in exactly the order of the column list;
    /// swapping two lines would bind values to the wrong columns. Any exception while building the
    /// command is caught and discarded, so the method returns normally either way.
    /// </summary>
    public void Set_t254skjemaknapper_InsertCommand()
    {
      try
      {
        string s_insert = "Insert into t254skjemaknapper (knappnr, skjemaid, objectid, x_pos, "+
                                                      "y_pos, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, "+
                                                      "beskrivelse_es, beskrivelse_fr, type, bilde, hoyde, bredde, " +
                                                      "hendelse, open_kurveid, open_skjemaid, tooltiponly) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
        activeconn.NewInsertCommand(s_insert);
        activeconn.NewParameter("Insert", "knappnr",            "int", 0);
        activeconn.NewParameter("Insert", "skjemaid",           "int", 0);
        activeconn.NewParameter("Insert", "objectid",           "int", 0);
        activeconn.NewParameter("Insert", "x_pos",              "double", 0);
        activeconn.NewParameter("Insert", "y_pos",              "double", 0);
        activeconn.NewParameter("Insert", "beskrivelse_no",     "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_en",     "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_se",     "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_de",     "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_es",     "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_fr",     "varchar2", 255);
        activeconn.NewParameter("Insert", "type",               "varchar2", 255);
        activeconn.NewParameter("Insert", "bilde",              "varchar2", 1000);
        activeconn.NewParameter("Insert", "hoyde",              "double", 0);
        activeconn.NewParameter("Insert", "bredde",             "double", 0);
        activeconn.NewParameter("Insert", "hendelse",           "varchar2", 255);
        activeconn.NewParameter("Insert", "open_kurveid",       "int", 0);
        activeconn.NewParameter("Insert", "open_skjemaid",      "int", 0);
        activeconn.NewParameter("Insert", "tooltiponly",        "varchar2", 255);
      }
      catch(Exception)
      {
      }
    }

    /// <summary>
    /// Loads the update command. The SQL has 21 placeholders: the first nineteen parameters fill
    /// the SET list in its order, and the two NewParameterOld calls at the end fill the WHERE
    /// clause on knappnr and skjemaid, so they must stay last.
    /// </summary>
    public void Set_t254skjemaknapper_UpdateCommand()
    {
      try
      {
        string s_update = "Update t254skjemaknapper set knappnr = ?, skjemaid = ?, objectid = ?,x_pos = ?, "+
                                                      "y_pos = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, "+
                                                      "beskrivelse_es = ?, beskrivelse_fr = ?, type = ?, bilde = ?, hoyde = ?, bredde = ?,"+
                                                      "hendelse = ?, open_kurveid = ?, open_skjemaid = ?, tooltiponly = ? "+
                                                      "where knappnr = ? and skjemaid = ? ";
        activeconn.NewUpdateCommand(s_update);
        activeconn.NewParameterNew("Update", "knappnr",             "int", 0);
        activeconn.NewParameterNew("Update", "skjemaid",            "int", 0);
        activeconn.NewParameterNew("Update", "objectid",            "int", 0);
        activeconn.NewParameter("Update", "x_pos",                    "double", 0);
        activeconn.NewParameter("Update", "y_pos",                    "double", 0);
        activeconn.NewParameter("Update", "beskrivelse_no",           "varchar2", 255);
        activeconn.NewParameter("Update", "beskrivelse_en",           "varchar2", 255);
        activeconn.NewParameter("Update", "beskrivelse_se",           "varchar2", 255);
        activeconn.NewParameter("Update", "beskrivelse_de",           "varchar2", 255);
        activeconn.NewParameter("Update", "beskrivelse_es",           "varchar2", 255);
        activeconn.NewParameter("Update", "beskrivelse_fr",           "varchar2", 255);
        activeconn.NewParameter("Update", "type",                     "varchar2", 255);
        activeconn.NewParameter("Update", "bilde",                    "varchar2", 1000);
        activeconn.NewParameter("Update", "hoyde",                    "double", 0);
        activeconn.NewParameter("Update", "bredde",                   "double", 0);
        activeconn.NewParameter("Update", "hendelse",                 "varchar2", 255);
        activeconn.NewParameter("Update", "open_kurveid",             "int", 0);
        activeconn.NewParameter("Update", "open_skjemaid",            "int", 0);
        activeconn.NewParameter("Update", "tooltiponly",              "varchar2", 1);
        activeconn.NewParameterOld("Update", "knappnr",             "int", 0);
        activeconn.NewParameterOld("Update", "skjemaid",            "int", 0);
      }
      catch(Exception)
      {
      }
    }

    /// <summary>
    /// Loads the delete command, which removes a button by its knappnr and skjemaid pair; the two
    /// parameters follow the WHERE clause order.
    /// </summary>
    public void Set_t254skjemaknapper_DeleteCommand()
    {
      try
      {
        string s_delete = "Delete from t254skjemaknapper where knappnr = ? and skjemaid = ?";
        activeconn.NewDeleteCommand(s_delete);
        activeconn.NewParameterOld("Delete", "knappnr", "int", 0);
        activeconn.NewParameterOld("Delete", "skjemaid", "int", 0);
      }
      catch(Exception)
      {
      }
    }

    /// <summary>
    /// Assigns keys to new button rows and inserts them. Only rows in Added state are touched. The
    /// first one gets its knappnr from GetNextKnapp_nr for that row's skjemaid, and each later one
    /// takes the previous number plus one, so a starting value of 5 gives three new rows 5, 6 and
    /// 7. The base is looked up once, from the first added row's skjemaid, even if later rows name
    /// another form. Every added row also gets a fresh objectid from the MDSKJEMA sequence.
    /// </summary>
    internal string Save_t254skjemaknapper_insert(ref DataSet ds)
    {
      string s_Status     = "OK";
      int currknapp_nr    = -1;
      int i_id_no_tbl     = 0;

      try
      {
        DataTable table = ds.Tables["t254skjemaknapper"];
        // With no t254skjemaknapper table in ds nothing is saved, and the method still returns OK.
        if (table != null)
        {
          foreach (DataRow currRow in table.Rows)
          {
            if (currRow.RowState == DataRowState.Added)
            {
              // -1 marks that no base number has been fetched yet in this call.
              if (currknapp_nr == -1)
              {
                currknapp_nr = FDVLib.cFunctions.GetNextKnapp_nr(activeconn, currRow["skjemaid"].ToString()); 
              }
              else 
              {
                currknapp_nr++;
              }
              currRow["knappnr"] = currknapp_nr;
              // A non-OK status from the sequence stops the loop before the insert runs; rows
              // numbered so far keep their new values in memory.
              s_Status = activeconn.NextSequenceId(ref i_id_no_tbl, "MDSKJEMA");
              if (s_Status != "OK")
              {
                throw new DatabaseException(s_Status);
              }
              currRow["objectid"] = i_id_no_tbl;
              // EndEdit commits the assigned keys as the row's current values before the insert
              // reads the table.
              currRow.EndEdit();
            }
          }
          this.Set_t254skjemaknapper_InsertCommand();
          // The insert status is returned as it is, without being rethrown the way the update
          // method does.
          s_Status = activeconn.InsertIntoTable(table);
        }
      }       
      catch (DatabaseException d1)
      {
        s_Status = d1.DatabaseMessage;
      }
      catch (Exception e1)
      {
        s_Status = e1.Message;
      }
      return s_Status;
    }

    /// <summary>
    /// Commits pending edits on modified rows, loads the update command and writes the table. A
    /// non-OK status is thrown as a DatabaseException and caught just below, so the returned text
    /// comes from that exception's DatabaseMessage.
    /// </summary>
    internal string Save_t254skjemaknapper_update(ref DataSet ds)
    {
      string s_Status = "OK";

      try
      {
        DataTable table = ds.Tables["t254skjemaknapper"];
        if (table != null)
        {
          foreach (DataRow currRow in table.Rows)
          {
            if (currRow.RowState == DataRowState.Modified)
            {
              currRow.EndEdit();
            }
          }
          this.Set_t254skjemaknapper_UpdateCommand();
          s_Status = activeconn.UpdateTable(table);
          if (s_Status != "OK")
          {
            throw new DatabaseException(s_Status);
          }
        }
      }       
      catch (DatabaseException d1)
      {
        s_Status = d1.DatabaseMessage;
      }
      catch (Exception e1)
      {
        s_Status = e1.Message;
      }
      return s_Status;
    }

    /// <summary>
    /// Loads the delete command and hands the table to activeconn; no row states are inspected
    /// here, and a missing table leaves the status at OK.
    /// </summary>
    internal string Save_t254skjemaknapper_delete(ref DataSet ds)
    {
      string s_Status = "OK";

      try
      {
        DataTable table = ds.Tables["t254skjemaknapper"];
        if (table != null)
        {
          this.Set_t254skjemaknapper_DeleteCommand();
          s_Status = activeconn.DeleteFromTable(table);
        }
      }       
      catch (DatabaseException d1)
      {
        s_Status = d1.DatabaseMessage;
      }
      catch (Exception e1)
      {
        s_Status = e1.Message;
      }
      return s_Status;
    }

    #endregion			

	  #region t252person_konto
    public string Select_t252person_konto { get { return sel_t252person_konto; } }

	  /// <summary>
	  /// Deletes a person–account link by the full three-column key firma_k, person_k and konto;
	  /// the sizes 30, 10 and 10 match those used in the insert and update commands.
	  /// </summary>
	  public void Set_t252person_konto_DeleteCommand()
    {
      try
      {
        string s_delete = "Delete from t252person_konto where "+
                                                 "firma_k = ? and "+
                                                 "person_k = ? and "+
                                                 "konto = ?";
        activeconn.NewDeleteCommand(s_delete);
        activeconn.NewParameterOld("Delete", "firma_k", "varchar2", 30);
        activeconn.NewParameterOld("Delete", "person_k", "varchar2", 10);
        activeconn.NewParameterOld("Delete", "konto", "varchar2", 10);
      }
      catch(Exception)
      {
      }
	  }

    public void Set_t252person_konto_InsertCommand()
    {
      try
      {
        string s_insert = "Insert into t252person_konto (firma_k, person_k, konto) values (?, ?, ?)";
        activeconn.NewInsertCommand(s_insert);
        activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
        activeconn.NewParameter("Insert", "person_k", "varchar2", 10);
        activeconn.NewParameter("Insert", "konto", "varchar2", 10);
      }
      catch(Exception)
      {
      }
	  }

    /// <summary>
    /// All three columns form the key, so the update rewrites all of them. The three
    /// NewParameterNew values fill the SET list, and the three NewParameterOld values fill the
    /// WHERE clause in the same column order.
    /// </summary>
    public void Set_t252person_konto_UpdateCommand()
    {
      try
      {
        string s_update = "Update t252person_konto set firma_k = ?, person_k = ?, konto = ? where firma_k = ? and person_k = ? and konto = ?";
        activeconn.NewUpdateCommand(s_update);
        activeconn.NewParameterNew("Update", "firma_k", "varchar2", 30);
        activeconn.NewParameterNew("Update", "person_k", "varchar2", 10);
        activeconn.NewParameterNew("Update", "konto", "varchar2", 10);
        activeconn.NewParameterOld("Update", "firma_k", "varchar2", 30);
        activeconn.NewParameterOld("Update", "person_k", "varchar2", 10);
        activeconn.NewParameterOld("Update", "konto", "varchar2", 10);
      }
      catch(Exception)
      {
      }
	  }

    internal string Save_t252person_konto_delete(ref DataSet ds)
    {
      string s_Status  = "OK";

      try
      {
        DataTable table = ds.Tables["t252person_konto"];
        if (table != null)
        {
          this.Set_t252person_konto_DeleteCommand();
          s_Status = activeconn.DeleteFromTable(table);
        }
      }       
      catch (DatabaseException d1)
      {
        s_Status = d1.DatabaseMessage;
      }
      catch (Exception e1)
      {
        s_Status = e1.Message;
      }
      return s_Status;
	  }

    /// <summary>
    /// Same pattern as the button update: pending edits on modified rows are committed first, and a
    /// non-OK status is returned as the exception's DatabaseMessage.
    /// </summary>
    internal string Save_t252person_konto_update(ref DataSet ds)
    {
      string s_Status  = "OK";

      try
      {
        DataTable table = ds.Tables["t252person_konto"];
        if (table != null)
        {
          foreach (DataRow currRow in table.Rows)
          {
            if (currRow.RowState == DataRowState.Modified)
            {
              currRow.EndEdit();
            }
          }
          this.Set_t252person_konto_UpdateCommand();
          s_Status = activeconn.UpdateTable(table);
          if (s_Status != "OK")
          {
            throw new DatabaseException(s_Status);
          }
        }
      }       
      catch (DatabaseException d1)
      {
        s_Status = d1.DatabaseMessage;
      }
      catch (Exception e1)
      {
        s_Status = e1.Message;
      }
      return s_Status;
	  }

    /// <summary>
    /// Every added row has firma_k overwritten with the constant INTERN before the insert, whatever
    /// the caller put there, so links saved through this method are stored under that value.
    /// </summary>
    internal string Save_t252person_konto_insert(ref DataSet ds)
    {
      string s_Status  = "OK";
      try
      {
        DataTable table = ds.Tables["t252person_konto"] as DataTable;
        if (table != null)
        {
          foreach (DataRow currRow in table.Rows)
          {
            if (currRow.RowState == DataRowState.Added)
            {
              currRow["firma_k"] = "INTERN";
              currRow.EndEdit();
            }
          }
          this.Set_t252person_konto_InsertCommand();
          s_Status = activeconn.InsertIntoTable(table);
        }
      }       
      catch (DatabaseException d1)
      {
        s_Status = d1.DatabaseMessage;
      }
      catch (Exception e1)
      {
        s_Status = e1.Message;
      }
      return s_Status;
	  }

    /// <summary>
    /// Unlike the other schema builders, this one wraps the Add in a try block. A duplicate table
    /// name is therefore ignored and the existing table is kept.
    /// </summary>
    public void t252person_konto_DataSet(ref DataSet ds_object) 
    {
      try
      {
        DataTable table = new DataTable("t252person_konto");
        table.Columns.Add(new DataColumn("firma_k",  typeof(string)));
        table.Columns.Add(new DataColumn("person_k", typeof(string)));
        table.Columns.Add(new DataColumn("konto",    typeof(string)));
        ds_object.Tables.Add(table);
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Appends one blank row to t252person_konto, creating the table first if ds lacks it. firma_k
    /// is filled by Save_t252person_konto_insert, while person_k and konto have to be set on the
    /// new row by the caller before saving.
    /// </summary>
    public string InsertNewRow_t252person_konto(ref System.Data.DataSet ds, string s_obj, string s_cat, string s_var, string s_rescode, string s_restype, string s_tablename)
    {
      string s_Status              = "OK";
      DataRow newRow               = null;
 
      try
      {
        if (ds.Tables["t252person_konto"] == null)
        {
          t252person_konto_DataSet(ref ds);
        }
        newRow                       = ds.Tables["t252person_konto"].NewRow();
        ds.Tables["t252person_konto"].Rows.Add(newRow);
      }
      catch (DatabaseException d1)
      {
        s_Status = d1.DatabaseMessage;
      }
      catch (Exception e1)
      {
        s_Status = e1.Message;
      }
      return s_Status;
    }
    #endregion

	  #region t168rcm_jobb
	  public string Select_t168rcm_jobb_analysis
	  {
		  get {return sel_t168rcm_jobb_analysis;}
	  }
	  
	  /// <summary>
	  /// Builds the job query for analysis links: the stored select text plus s_where, combined by
	  /// union with a second select that joins t168rcm_jobb to t24jobb_historikk on objectid.
	  /// s_where is appended to both halves, once after the stored text and once after the join
	  /// condition. It must therefore be a fragment that fits both, such as one starting with "
	  /// and"; an empty string gives the bare union. The null columns keep the second half's column
	  /// count and order fixed, as a union requires.
	  /// </summary>
	  public string Select_t168rcm_jobb_job(string s_where)
	  {
		return sel_t168rcm_jobb_js + s_where + " union select distinct r.analyse_id as analyse_id, r.vedltilt_id as vedltilt_id, r.objectid as objectid, " +
                                                                   "j.objid as objid, j.navn as ovskrift, null as styringstype, j.plan_dato as forfdato, null s_forfdato, j.varighet as varighet, " +
                                                                   "j.jobbspes_k as jobbspes_k, null as tidant_forf, null as hvatid_forf, j.nedetid as nedetid, j.ned_enh as ned_enh, j.jobbkat_k as jobbkat_k, " +
                                                                   "j.utf_avd as utf_avd, j.arsak_k as arsak_k, j.omstendig_k as omstendighet, j.kategori kategori, status_k as status, systemstatus as systemstatus, " +
                                                                   "null as antall from t168rcm_jobb r, t24jobb_historikk j where r.objectid = j.objectid" + s_where;
	  }

    /// <summary>
    /// Deletes one link by the full analyse_id, vedltilt_id, objectid key.
    /// </summary>
    public void Set_t168rcm_jobb_DeleteCommand()
    {
      try
      {
        string s_delete = "Delete from t168rcm_jobb where analyse_id = ? and vedltilt_id = ? and objectid = ?";
        activeconn.NewDeleteCommand(s_delete);
        activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
        activeconn.NewParameterOld("Delete", "vedltilt_id", "int", 0);
        activeconn.NewParameterOld("Delete", "objectid", "int", 0);
      }
      catch(Exception)
      {
      }
    }

    /// <summary>
    /// Deletes by analyse_id and objectid alone, so every link between that analysis and that job
    /// goes, whatever its vedltilt_id.
    /// </summary>
    public void Set_t168rcm_jobb_DeleteCommand_job()
    {
      try
      {
        string s_delete = "Delete from t168rcm_jobb where analyse_id = ? and objectid = ?";
        activeconn.NewDeleteCommand(s_delete);
        activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
        activeconn.NewParameterOld("Delete", "objectid", "int", 0);
      }
      catch(Exception)
      {
      }
    }

    public void Set_t168rcm_jobb_InsertCommand()
    {
      try
      {
        string s_insert = "Insert into t168rcm_jobb (analyse_id, vedltilt_id, objectid) values (?, ?, ?)";
        activeconn.NewInsertCommand(s_insert);
        activeconn.NewParameter("Insert", "analyse_id",  "int", 0);
        activeconn.NewParameter("Insert", "vedltilt_id", "int", 0);
        activeconn.NewParameter("Insert", "objectid",    "int", 0);
      }
      catch(Exception)
      {
      }
    }

    /// <summary>
    /// Key-only update: the three new values fill the SET list and the three NewParameterOld values
    /// fill the WHERE clause, in the same order.
    /// </summary>
    public void Set_t168rcm_jobb_UpdateCommand()
    {
      try
      {
        string s_update = "Update t168rcm_jobb set analyse_id = ?, vedltilt_id= ?, objectid= ? where analyse_id = ? and vedltilt_id = ? and objectid = ?";
        activeconn.NewUpdateCommand(s_update);
        activeconn.NewParameterNew("Update", "analyse_id",        "int", 0);
        activeconn.NewParameterNew("Update", "vedltilt_id",       "int", 0);
        activeconn.NewParameterNew("Update", "objectid",          "int", 0);
        activeconn.NewParameterOld("Update", "analyse_id",        "int", 0);
        activeconn.NewParameterOld("Update", "vedltilt_id",       "int", 0);
        activeconn.NewParameterOld("Update", "objectid",          "int", 0);
      }
      catch(Exception)
      {
      }
    }

    /// <summary>
    /// Builds a link table under the caller's table name. Only analyse_id, vedltilt_id and objectid
    /// appear in the insert, update and delete commands. The other columns hold job details, and
    /// the save methods pass whole rows to cJobSpes.
    /// </summary>
    public void t168rcm_jobb_DataSet(ref DataSet ds_object, string s_tablename) 
    {
				DataTable table = new DataTable(s_tablename);
        table.Columns.Add(new DataColumn("analyse_id",            typeof(int)));
        table.Columns.Add(new DataColumn("vedltilt_id",           typeof(int)));
        table.Columns.Add(new DataColumn("objectid",              typeof(int)));
        table.Columns.Add(new DataColumn("objid",                 typeof(int)));
				table.Columns.Add(new DataColumn("vedltype",              typeof(string)));
        table.Columns.Add(new DataColumn("interv",                typeof(double)));
        table.Columns.Add(new DataColumn("interv_enh",            typeof(string)));
        table.Columns.Add(new DataColumn("valgtype",              typeof(string)));
        table.Columns.Add(new DataColumn("kommentar",             typeof(string)));
        table.Columns.Add(new DataColumn("avd",           typeof(string)));
        table.Columns.Add(new DataColumn("funksjon",      typeof(string)));
			  table.Columns.Add(new DataColumn("funkfeil",      typeof(string)));
			  table.Columns.Add(new DataColumn("feilmode",      typeof(string)));
			  table.Columns.Add(new DataColumn("feilaarsak",    typeof(string)));
        table.Columns.Add(new DataColumn("ovskrift",      typeof(string)));
        table.Columns.Add(new DataColumn("styringstype",  typeof(string)));
        table.Columns.Add(new DataColumn("forfdato",      typeof(DateTime)));
        table.Columns.Add(new DataColumn("s_forfdato",    typeof(DateTime)));
        table.Columns.Add(new DataColumn("varighet",      typeof(int)));
        table.Columns.Add(new DataColumn("jobbspes_k",    typeof(string)));
        table.Columns.Add(new DataColumn("tidant_forf",   typeof(int)));
        table.Columns.Add(new DataColumn("hvatid_forf",   typeof(string)));
        table.Columns.Add(new DataColumn("nedetid",       typeof(float)));
        table.Columns.Add(new DataColumn("ned_enh",       typeof(string)));
        table.Columns.Add(new DataColumn("jobbkat_k",     typeof(string)));
        table.Columns.Add(new DataColumn("utf_avd",       typeof(string)));
        table.Columns.Add(new DataColumn("arsak_k",       typeof(string)));
        table.Columns.Add(new DataColumn("omstendighet",  typeof(string)));
        table.Columns.Add(new DataColumn("kategori",      typeof(string)));
        table.Columns.Add(new DataColumn("status_k",      typeof(string)));
        ds_object.Tables.Add(table);
			}
    
    /// <summary>
    /// Adds a link row to t168rcm_jobb, creating the table if needed. The row is only added to the
    /// table at the end, so a failure while filling it leaves the table unchanged and returns the
    /// error text. Keys are assigned as strings to int columns, which the DataRow converts; a
    /// non-numeric code makes that conversion throw, and its message is returned.
    /// </summary>
    public string InsertNewRow_t168rcm_jobb(ref System.Data.DataSet ds, cNodeType lovnode, string s_anid, string s_vedid)
    {
      string s_Status              = "OK";
      DataRow newRow               = null;

      try
      {
        if (ds.Tables["t168rcm_jobb"] == null)
        {
          this.t168rcm_jobb_DataSet(ref ds, "t168rcm_jobb");
        }
        newRow = ds.Tables["t168rcm_jobb"].NewRow();
        // For a JS node the node itself is the job, so its code becomes objectid and both analysis
        // keys come from the arguments.
        if (lovnode.ObjectCategory == "JS")
        {
          newRow["objectid"]        = lovnode.NodeCode;
          newRow["analyse_id"]      = s_anid;
          newRow["vedltilt_id"]     = s_vedid;        
        }
        else
        {
          // Otherwise the node supplies the analysis keys, and objectid stays empty for
          // Save_t168rcm_jobb_insert to fill.
          string s_anidx            = lovnode.NodeCode;
          string s_vedidx           = null; 
          // Rows from an rcm_vedltilt table carry both keys directly; the name test ignores case.
          if (lovnode.NodeRow.Table.TableName.ToLower() == "rcm_vedltilt")
          {
            s_anidx = lovnode.NodeRow["analyse_id"].ToString();
            s_vedidx = lovnode.NodeRow["vedltilt_id"].ToString();
          }
          else
          {
            // Other nodes encode the keys in NodeCode, split at the first dash. "12-34" gives
            // analyse_id 12 and vedltilt_id 34. "12", or a code starting with a dash (position 0),
            // keeps the whole code as analyse_id with no vedltilt_id.
            int i_pos = lovnode.NodeCode.IndexOf("-");
            if (i_pos > 0)
            {
              s_anidx = lovnode.NodeCode.Substring(0, i_pos);
              s_vedidx = lovnode.NodeCode.Substring(i_pos + 1);
            }
            else
            {
              s_anidx = lovnode.NodeCode;
            }
          }

          newRow["analyse_id"]      = s_anidx;
          // A missing vedltilt_id is stored as DBNull, since a DataRow field of a value type does
          // not accept a plain null.
          newRow["vedltilt_id"]     = (object)s_vedidx ?? DBNull.Value;
        }
        ds.Tables["t168rcm_jobb"].Rows.Add(newRow);
      }
      catch (DatabaseException d1)
      {
        s_Status = d1.DatabaseMessage;
      }
      catch (Exception e1)
      {
        s_Status = e1.Message;
      }
      return s_Status;
    }

    /// <summary>
    /// Completes and inserts new link rows. For each added row, an empty analyse_id or vedltilt_id
    /// is filled from s_analyse or s_vedltilt when those are given; DBNull counts as empty because
    /// its ToString is empty. An empty objectid comes from s_jobobj. When that is null, a new
    /// cJobSpes of category JS is built from the row and saved, and its ObjectID is written back.
    /// </summary>
    public string Save_t168rcm_jobb_insert(ref DataSet ds_object, string s_analyse, string s_vedltilt, string s_jobobj)
    {
      string s_Status = "OK";

      try
      {
        DataTable table = ds_object.Tables["t168rcm_jobb"];
        if (table != null)
        {
          foreach (DataRow currRow in table.Rows)
          {
            if (currRow.RowState == DataRowState.Added)
            {
              if (currRow["analyse_id"].ToString().Length == 0 && s_analyse != null)
              {
                currRow["analyse_id"] = s_analyse;
              }
              if (currRow["vedltilt_id"].ToString().Length == 0 && s_vedltilt != null)
              {
                currRow["vedltilt_id"] = s_vedltilt;
              }
              if (currRow["objectid"].ToString().Length == 0)
              {
                if (s_jobobj != null)
                {
                  currRow["objectid"] = s_jobobj;
                }
                else
                {                
                  // Pending edits are committed first, so the row passed to CreateFromRCM holds
                  // committed values.
                  currRow.EndEdit();
                  cJobSpes o_jobspes = new cJobSpes(activeconn, "JS", 1);
                  o_jobspes.CreateFromRCM(currRow);
                  // A failed job save ends the whole method: later rows are left unprocessed and
                  // no links are inserted.
                  s_Status = o_jobspes.Save();
                  if (s_Status != "OK")
                  {
                    throw new DatabaseException(s_Status);
                  }
                  currRow["objectid"] = o_jobspes.ObjectID;
                  o_jobspes.Dispose();
                }
              }
              currRow.EndEdit();
            }
          }
          this.Set_t168rcm_jobb_InsertCommand();
          s_Status = activeconn.InsertIntoTable(table);
          if (s_Status != "OK")
          {
            throw new DatabaseException(s_Status);
          }
        }
      }       
      catch (DatabaseException d1)
      {
        s_Status = d1.DatabaseMessage;
      }
      catch (Exception e1)
      {
        s_Status = e1.Message;
      }
      return s_Status;
    }

    /// <summary>
    /// Writes modified link rows. When b_fromanalysis is true, each modified row first updates the
    /// cJobSpes created from its objectid through UpdateFromRCM and Save, so job fields edited in
    /// the row are saved to that job. A failed job save stops before any link row is written.
    /// </summary>
    public string Save_t168rcm_jobb_update(ref DataSet ds_object, bool b_fromanalysis)
    {
      string s_Status = "OK";

      try
      {
        DataTable table = ds_object.Tables["t168rcm_jobb"];
        if (table != null)
        {
          foreach (DataRow currRow in table.Rows)
          {
            if (currRow.RowState == DataRowState.Modified)
            {
              if (b_fromanalysis)
              {
                // The job is constructed from the row's objectid, so that field must hold the id
                // of an existing job.
                cJobSpes o_jobSpes = new cJobSpes(activeconn, currRow["objectid"].ToString());
                o_jobSpes.UpdateFromRCM(currRow);
                s_Status = o_jobSpes.Save();
                if (s_Status != "OK")
                {
                  throw new DatabaseException(s_Status);
                }
                o_jobSpes.Dispose();
              }
              currRow.EndEdit();
            }
          }
          this.Set_t168rcm_jobb_UpdateCommand();
          s_Status = activeconn.UpdateTable(table);
          if (s_Status != "OK")
          {
            throw new DatabaseException(s_Status);
          }
        }
      }       
      catch (DatabaseException d1)
      {
        s_Status = d1.DatabaseMessage;
      }
      catch (Exception e1)
      {
        s_Status = e1.Message;
      }
      return s_Status;
    }

    /// <summary>
    /// b_fromjob picks the delete form. True removes by the full three-column key. False removes by
    /// analyse_id and objectid only, which also takes every vedltilt_id under that pair.
    /// </summary>
    public string Save_t168rcm_jobb_delete(ref DataSet ds_object, bool b_fromjob)
    {
      string s_Status = "OK";

      try
      {
        DataTable table = ds_object.Tables["t168rcm_jobb"];
        if (table != null)
        {
          if (b_fromjob)
          {
            this.Set_t168rcm_jobb_DeleteCommand();
          }
          else
          {
            this.Set_t168rcm_jobb_DeleteCommand_job();
          }
          s_Status = activeconn.DeleteFromTable(table);
          if (s_Status != "OK")
          {
            throw new DatabaseException(s_Status);
          }
        }
      }       
      catch (DatabaseException d1)
      {
        s_Status = d1.DatabaseMessage;
      }
      catch (Exception e1)
      {
        s_Status = e1.Message;
      }
      return s_Status;
    }
	  #endregion
    
    #region equipment overview
	  #region t276bruksrett
    public string Select_t276bruksrett { get { return sel_t276bruksrett; } }
	  #endregion
   
    #region chartbuilder
	   #region t257malepkt_i_kurve
	    /// <summary>
	    /// Updates a series row found by objectid. objectid appears both in the SET list and in the
	    /// WHERE clause: it is bound first with NewParameterNew and last with NewParameterOld, so
	    /// the eight parameters follow the eight placeholders in order.
	    /// </summary>
	    public void Set_t257malepkt_i_kurve_UpdateCommand()
      {
        try
        {
          string s_update = "Update t257malepkt_i_kurve set objectid = ?, kurve_objectid = ?, serienr = ?," +
                            "serienavn = ?, tilst_objectid = ?, akse = ?, markerkind = ? where objectid = ? ";
          activeconn.NewUpdateCommand(s_update);
          activeconn.NewParameterNew("Update", "objectid", "int", 0);
          activeconn.NewParameter("Update", "kurve_objectid", "int", 0); 
          activeconn.NewParameter("Update", "serienr", "int", 0); 
          activeconn.NewParameter("Update", "serienavn", "varchar2", 255);
          activeconn.NewParameter("Update", "tilst_objectid", "int", 0); 
          activeconn.NewParameter("Update", "akse", "varchar2", 60); 
          // markerkind is sized 2, which holds the two-character default Ci set in
          // InsertNewRow_t257malepkt_i_kurve.
          activeconn.NewParameter("Update", "markerkind", "varchar2", 2); 
          activeconn.NewParameterOld("Update", "objectid", "int", 0);
        }
        catch(Exception)
        {
        }
      }

	    public void Set_t257malepkt_i_kurve_DeleteCommand()
      {
        try
        {
          string s_delete = "Delete from t257malepkt_i_kurve where objectid = ? ";
          activeconn.NewDeleteCommand(s_delete);
          activeconn.NewParameterOld("Delete", "objectid", "int", 0);
        }
        catch(Exception)
        {
        }
	    }

      /// <summary>
      /// Gives each added series row a new objectid from the MDCHART sequence, then inserts the
      /// table. A sequence failure stops before anything is inserted, and the insert status is
      /// returned without being rethrown.
      /// </summary>
      internal string Save_t257malepkt_i_kurve_insert(ref DataSet ds)
      {
        string s_Status  = "OK";
        int i_id_no_tbl  = 0;
        try
        {
          DataTable table = ds.Tables["t257malepkt_i_kurve"] as DataTable;
          if (table != null)
          {
            foreach (DataRow currRow in table.Rows)
            {
              if (currRow.RowState == DataRowState.Added)
              {
                s_Status = activeconn.NextSequenceId(ref i_id_no_tbl, "MDCHART");
                if (s_Status != "OK")
                {
                  throw new DatabaseException(s_Status);
                }
                currRow["objectid"] = i_id_no_tbl;
                currRow.EndEdit();
              }
            }
            this.Set_t257malepkt_i_kurve_InsertCommand();
            s_Status = activeconn.InsertIntoTable(table);
          }
        }       
        catch (DatabaseException d1)
        {
          s_Status = d1.DatabaseMessage;
        }
        catch (Exception e1)
        {
          s_Status = e1.Message;
        }
        return s_Status;
      }

      /// <summary>
      /// Commits pending edits on modified rows, then writes the table with the objectid-keyed
      /// update command; a non-OK status is rethrown and returned as the exception's
      /// DatabaseMessage.
      /// </summary>
      internal string Save_t257malepkt_i_kurve_update(ref DataSet ds)
      {
        string s_Status  = "OK";

        try
        {
          DataTable table = ds.Tables["t257malepkt_i_kurve"] as DataTable;
          if (table != null)
          {
            foreach (DataRow currRow in table.Rows)
            {
              if (currRow.RowState == DataRowState.Modified)
              {
                currRow.EndEdit();
              }
            }
            this.Set_t257malepkt_i_kurve_UpdateCommand();
            s_Status = activeconn.UpdateTable(table);
            if (s_Status != "OK")
            {
              throw new DatabaseException(s_Status);
            }
          }
        }       
        catch (DatabaseException d1)
        {
          s_Status = d1.DatabaseMessage;
        }
        catch (Exception e1)
        {
          s_Status = e1.Message;
        }
        return s_Status;
      }

      /// <summary>
      /// Loads the objectid-keyed delete command and hands the table to activeconn; a missing table
      /// returns OK.
      /// </summary>
      internal string Save_t257malepkt_i_kurve_delete(ref DataSet ds)
      {
        string s_Status  = "OK";

        try
        {
          DataTable table = ds.Tables["t257malepkt_i_kurve"] as DataTable;
          if (table != null)
          {
            this.Set_t257malepkt_i_kurve_DeleteCommand();
            s_Status = activeconn.DeleteFromTable(table);
          }
        }       
        catch (DatabaseException d1)
        {
          s_Status = d1.DatabaseMessage;
        }
        catch (Exception e1)
        {
          s_Status = e1.Message;
        }
        return s_Status;
      }

      /// <summary>
      /// Adds a series row linking kurve_objectid and tilst_objectid, with the given series number
      /// and axis and markerkind Ci, creating the table first if ds lacks it. objectid is left
      /// empty until Save_t257malepkt_i_kurve_insert takes one from the sequence.
      /// </summary>
      public string InsertNewRow_t257malepkt_i_kurve(ref DataSet ds, int i_kurve_objectid,
                                                                     int i_tilst_objectid,
                                                                     int i_serienr,
                                                                     string s_akse)
      {
        string s_Status  = "OK";
        try
        {
          if (ds.Tables["t257malepkt_i_kurve"] == null)
          {
            t257malepkt_i_kurve_DataSet(ref ds);
          }
          DataRow newRow                          = ds.Tables["t257malepkt_i_kurve"].NewRow();
          newRow["kurve_objectid"]                = i_kurve_objectid;
          newRow["tilst_objectid"]                = i_tilst_objectid;
          newRow["serienr"]                       = i_serienr;
          newRow["markerkind"]                    = "Ci";
          newRow["akse"]                          = s_akse;
          ds.Tables["t257malepkt_i_kurve"].Rows.Add(newRow);
        }
        catch (DatabaseException d1)
        {
          s_Status = d1.DatabaseMessage;
        }
        catch (Exception e1)
        {
          s_Status = e1.Message;
        }
        return s_Status;
      }
	   #endregion
	  #endregion
	  #endregion
	  #endregion
  }
}
