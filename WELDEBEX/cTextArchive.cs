/*
 * Keeps text archive records from table t52tekst_arkiv in an in-memory DataSet and writes changes
 * back through the shared cDBConn connection. A constructor sets category "TA" and level 1, builds
 * ds_object with one table of nine string columns and, when given an id, loads the matching rows
 * with GetData. NewObject and DeleteData change only ds_object. Save then sends modified, added
 * and deleted rows to the database in that order. Save builds each parametric command just before
 * the connection call that uses it. Every step reports success as the text "OK" and failure as a
 * message string.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
  //*****************************************************************************
  //*
  //*	Contains:     Class for t52tekst Database table text_archive
  //*
  //*****************************************************************************

  public class cTextArchive : cObject
  {
    #region Private segment


    // TextArchiveFields
    // *****************
    // Used in GetData and TextArchiveSelect.
    // Defines order of fields in a query.
    //
    private const string s_textarchivefieldlist = "tekst_k, type, overskrift_no, overskrift_en, overskrift_se, overskrift_de, overskrift_es, overskrift_fr, tekst_format";

    public static string TextArchiveFields
    {
      get { return s_textarchivefieldlist; }
    }

    // TextArchiveSelect
    // *****************
    // Select query for all text archive fields
    public static string TextArchiveSelect
    {
      // Has no where clause, so it reads every row of t52tekst_arkiv, with columns in the order of
      // the field list.
      get { return "select " + TextArchiveFields + " from t52tekst_arkiv"; }
    }

    // SetTextArchive_DeleteCommand
    // *****************
    // Setting parametric query
    // about deleting record
    private void SetTextArchive_DeleteCommand()
    {
      try
      {
        // The two ? placeholders are bound by position, so the parameters below must be added as
        // tekst_k then type, the key the delete matches on.
        string s_deletecommand = "Delete from t52tekst_arkiv where tekst_k = ?" +
                                 " and type = ?";
        this.activeconn.NewDeleteCommand(s_deletecommand);
        // The "Delete" name ties each parameter to the command registered just before; sizes 30
        // and 10 are the same as those used for these key columns in insert and update.
        this.activeconn.NewParameter("Delete", "tekst_k", "varchar2", 30);
        this.activeconn.NewParameter("Delete", "type", "varchar2", 10);
      }
      catch (Exception)
      {
      }
      finally
      { }
    }

    // SetTextArchive_InsertCommand
    // *****************
    // Setting parametric query
    // about inserting new record
    private void SetTextArchive_InsertCommand()
    {
      try
      {
        // The nine placeholders take values in the column order of the insert list, which the
        // NewParameter calls below repeat one for one and which matches s_textarchivefieldlist.
        string s_insertcommand = "insert into t52tekst_arkiv (tekst_k, type, overskrift_no, overskrift_en, overskrift_se, overskrift_de, overskrift_es, overskrift_fr, tekst_format) values (?, ?, ?, ?, ?, ?, ?, ?, ?)";
        this.activeconn.NewInsertCommand(s_insertcommand);
        this.activeconn.NewParameter("Insert", "tekst_k", "varchar2", 30);
        this.activeconn.NewParameter("Insert", "type", "varchar2", 10);
        this.activeconn.NewParameter("Insert", "overskrift_no", "varchar2", 255);
        this.activeconn.NewParameter("Insert", "overskrift_en", "varchar2", 255);
        this.activeconn.NewParameter("Insert", "overskrift_se", "varchar2", 255);
        this.activeconn.NewParameter("Insert", "overskrift_de", "varchar2", 255);
        this.activeconn.NewParameter("Insert", "overskrift_es", "varchar2", 255);
        this.activeconn.NewParameter("Insert", "overskrift_fr", "varchar2", 255);
        this.activeconn.NewParameter("Insert", "tekst_format", "varchar2", 10);
      }
      catch (Exception)
      {
      }
      finally
      { }
    }

    // SetTextArchive_UpdateCommand
    // *****************
    // Setting parametric query
    // about update existing record
    private void SetTextArchive_UpdateCommand()
    {
      try
      {
        // Eleven placeholders: the nine new values in the set list, then tekst_k and type again in
        // the where clause, so a row whose key was edited is still found by its stored key.
        string s_updatecommand = "Update t52tekst_arkiv set tekst_k = ?, type = ?, overskrift_no = ?, overskrift_en = ?, overskrift_se = ?, overskrift_de = ?, overskrift_es = ?, overskrift_fr = ?, tekst_format = ?" +
                                 " where tekst_k = ? and type = ?";
        this.activeconn.NewUpdateCommand(s_updatecommand);
        // The key columns appear twice in the statement, so they are added here with
        // NewParameterNew and again at the end with NewParameterOld; the other columns use plain
        // NewParameter.
        this.activeconn.NewParameterNew("Update", "tekst_k", "varchar2", 30);
        this.activeconn.NewParameterNew("Update", "type", "varchar2", 10);
        this.activeconn.NewParameter("Update", "overskrift_no", "varchar2", 255);
        this.activeconn.NewParameter("Update", "overskrift_en", "varchar2", 255);
        this.activeconn.NewParameter("Update", "overskrift_se", "varchar2", 255);
        this.activeconn.NewParameter("Update", "overskrift_de", "varchar2", 255);
        this.activeconn.NewParameter("Update", "overskrift_es", "varchar2", 255);
        this.activeconn.NewParameter("Update", "overskrift_fr", "varchar2", 255);
        this.activeconn.NewParameter("Update", "tekst_format", "varchar2", 10);
        // These two must stay last so they line up with the where clause placeholders at the end
        // of the statement.
        this.activeconn.NewParameterOld("Update", "tekst_k", "varchar2", 30);
        this.activeconn.NewParameterOld("Update", "type", "varchar2", 10);
      }
      catch (Exception)
      {
      }
      finally
      { }
    }

    // *****************
    // End parametric query
    // *****************



    #endregion

    #region Public segment

    //  TextArchiveDataSet
    // ***************************
    // Create DataSet for cTextArchive object
    // Contains one DataTable (t52tekst_arkiv)
    // user information about text archive.
    public DataSet TextArchiveDataSet()
    {
      DataSet ds;
      try
      {
        // Column names and order mirror s_textarchivefieldlist, and every column is a string,
        // including tekst_format.
        ds = new DataSet();

        // Create new DataTable
        DataTable dt = new DataTable("t52tekst_arkiv");

        dt.Columns.Add(new DataColumn("tekst_k", typeof(System.String)));
        dt.Columns.Add(new DataColumn("type", typeof(System.String)));
        dt.Columns.Add(new DataColumn("overskrift_no", typeof(System.String)));
        dt.Columns.Add(new DataColumn("overskrift_en", typeof(System.String)));
        dt.Columns.Add(new DataColumn("overskrift_se", typeof(System.String)));
        dt.Columns.Add(new DataColumn("overskrift_de", typeof(System.String)));
        dt.Columns.Add(new DataColumn("overskrift_es", typeof(System.String)));
        dt.Columns.Add(new DataColumn("overskrift_fr", typeof(System.String)));
        dt.Columns.Add(new DataColumn("tekst_format", typeof(System.String)));

        // add DataTable to object DataSet
        ds.Tables.Add(dt);
      }
      catch (Exception)
      {
        // On any failure the caller gets null rather than a partly built set, and CreateDataSet
        // then stores that null in ds_object.
        ds = null;
      }
      return ds;

    }

    // CreateDataSet
    // *****************
    // Create new DataSet for cTextArchive object
    // dataset includes text archive
    protected override void CreateDataSet()
    {
      try
      {
        // ds_object is the one DataSet shared by GetData, NewObject, DeleteData and Save, so it
        // must exist before any of them runs.
        this.ds_object = this.TextArchiveDataSet();
      }
      catch (Exception)
      {
        this.ds_object = null;
      }
    }

    // NewObject
    // *****************
    // Make new text archive
    public override void NewObject(string sParent, string scat, cNodeType call_node)
    {
      try
      {
        // Make DataSet for new Text
        DataRow dr_new = ds_object.Tables["t52tekst_arkiv"].NewRow();
        // The added row has all nine columns null and state Added; it reaches the database only
        // when Save runs its insert block. The three parameters are not read.
        ds_object.Tables["t52tekst_arkiv"].Rows.Add(dr_new);
      }
      catch (cDBException dbex1)
      {
        cUserMessage.ShowMessage(dbex1.JTMessage);
      }
      finally
      {

      }

    }

    // Save
    // ****
    // Save text archive
    public override string Save()
    {
      // Stays "OK" when ds_object has no changes; otherwise it becomes the text of the first step
      // that fails, and later steps are skipped.
      string s_savecatproperties = "OK";

      try
      {
        DataTable dt_ta = ds_object.Tables["t52tekst_arkiv"];
        DataRow dr_ta;
        int dt_index;

        // Save modified records
        if (ds_object.HasChanges(DataRowState.Modified))
        {
          // Check Modify rights
          if (!cStartData.CheckUpdatePriv("arkiv"))
            throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));

          // EndEdit closes any pending edit on each modified row, so the values the update sends
          // are the final ones.
          for (dt_index = 0; dt_index < dt_ta.Rows.Count; dt_index++)
          {
            dr_ta = dt_ta.Rows[dt_index];
            if (dr_ta.RowState == DataRowState.Modified)
            {
              dr_ta.EndEdit();
            }
          }
          // The update command is set up right before UpdateTable, so the connection runs the
          // t52tekst_arkiv statement and not one left over from another object.
          SetTextArchive_UpdateCommand();
          s_savecatproperties = this.activeconn.UpdateTable(ref dt_ta);
          // A non-OK result ends Save here, so new and deleted rows are not written after a failed
          // update.
          if (s_savecatproperties != "OK")
            throw new cDBException(s_savecatproperties);


        }

        // Save new records
        if (ds_object.HasChanges(DataRowState.Added))
        {
          // Check Insert rights
          if (!cStartData.CheckUpdatePriv("arkiv"))
            throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));

          // Inserts check the same update privilege on "arkiv" as modifications, and close pending
          // edits the same way before the insert.
          for (dt_index = 0; dt_index < dt_ta.Rows.Count; dt_index++)
          {
            dr_ta = dt_ta.Rows[dt_index];
            if (dr_ta.RowState == DataRowState.Added)
            {
              dr_ta.EndEdit();
            }
          }
          SetTextArchive_InsertCommand();
          s_savecatproperties = this.activeconn.InsertIntoTable(ref dt_ta);
          if (s_savecatproperties != "OK")
            throw new cDBException(s_savecatproperties);

        }

        // Delete records
        if (ds_object.HasChanges(DataRowState.Deleted))
        {
          // Deletes need the delete privilege instead of the update privilege checked above.
          if (!cStartData.CheckDeletePriv("arkiv"))
            throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));

          // No EndEdit loop is needed here, since rows marked Deleted cannot be edited.
          SetTextArchive_DeleteCommand();
          s_savecatproperties = this.activeconn.DeleteFromTable(ref dt_ta);
          if (s_savecatproperties != "OK")
            throw new cDBException(s_savecatproperties);
        }
      }
      catch (cDBException dbex1)
      {
        // A cDBException carries its text in JTMessage; other exceptions, including the privilege
        // check, give Message.
        s_savecatproperties = dbex1.JTMessage;
      }
      catch (Exception ex1)
      {
        s_savecatproperties = ex1.Message;
      }
      finally
      {

      }

      // Errors are returned to the caller and not shown here, unlike GetData, which shows its own
      // messages.
      return s_savecatproperties;
    }

    // GetData
    // *****************
    // Read object data into Data Set
    public override void GetData(string s_nodecode)
    {
      string s_getdata = "OK";

      try
      {
        // The code is recorded in sobjectid before the load, so it is kept even when the load
        // fails.
        this.sobjectid = s_nodecode;
        // fill dataset ds_object
        s_getdata = activeconn.GetDataSet(ref ds_object,
                              "t52tekst_arkiv",
                              ("select " + TextArchiveFields + " from t52tekst_arkiv" +
                              " where tekst_k = " + s_nodecode));
        // A non-OK text from GetDataSet is thrown so it reaches the message display below; the
        // method returns nothing, so the shown message is the only sign of failure.
        if (s_getdata != "OK")
          throw new cDBException(s_getdata);

      }
      catch (cDBException dbex1)
      {
        cUserMessage.ShowMessage(dbex1.JTMessage);
      }
      catch (Exception ex1)
      {
        cUserMessage.ShowMessage(ex1.Message);
      }
      finally
      {

      }
    }

    // DeleteData
    // *****************
    // Delete text archive
    public override string DeleteData()
    {
      string s_deletedata = "OK";

      try
      {
        string term_deleterecord = "Yes";
        if (term_deleterecord == "Yes")
        {
          // Every row of every table in ds_object is marked Deleted; a row still in state Added is
          // removed outright instead, so Save has nothing to delete for it.
          foreach (DataTable dt_table in this.ds_object.Tables)
          {
            // Select() returns an array of the rows, so calling Delete inside the loop does not
            // alter the sequence being walked.
            foreach (DataRow dr_row in dt_table.Select())
            {
              dr_row.Delete();
            }
          }
        }
        else
          s_deletedata = "Null";
      }
      catch (cDBException dbex1)
      {
        cUserMessage.ShowMessage(dbex1.JTMessage);
      }
      catch (Exception ex1)
      {
        cUserMessage.ShowMessage(ex1.Message);
      }
      finally
      { }

      return s_deletedata;
    }
    #endregion

    #region MasterQuery query

    // TextArchive
    // ******
    // Class Constructor
    // paremeters : connection class
    public cTextArchive(cDBConn conn)
    {
      // Builds an empty object with no rows loaded; NewObject adds a row, and Save writes it.
      this.activeconn = conn;
      this.sobjcategory = "TA";
      this.i_objectlevel = 1;
      // "TA" and 1 repeat the category and level set just above.
      this.GetObjectConfig("TA", 1);
      this.CreateDataSet();
    }

    // TextArchive
    // ******
    // Class Constructor
    // paremeters : connection class
    //              id for object or search condition
    public cTextArchive(cDBConn conn, string s_objectid)
      : this(conn, s_objectid, false)
    {
    }

    // TextArchive
    // ******
    // Class Constructor
    // paremeters : connection class
    //              id for object or search condition
    //              bool b_updts - not used
    public cTextArchive(cDBConn conn, string s_objectid, bool b_updts)
    {
      try
      {
        // The b_updts flag passed in is not read anywhere in this body.
        this.sobjcategory = "TA";
        this.i_objectlevel = 1;
        this.activeconn = conn;
        // CreateDataSet runs before GetData because GetData fills ds_object.
        this.CreateDataSet();
        this.GetObjectConfig(this.sobjcategory, this.i_objectlevel);
        // GetData and CreateDataSet catch their own exceptions, so only a failure from
        // GetObjectConfig reaches the catch below.
        this.GetData(s_objectid);
      }
      catch (Exception ex1)
      {
        // A "NotValidEvent" message disposes the object without showing anything; any other
        // message is shown first, then the object is disposed.
        if (ex1.Message == "NotValidEvent")
          this.Dispose();
        else
        {
          cUserMessage.ShowMessage(ex1.Message);
          this.Dispose();
        }
      }
      finally
      {

      }

    }


    // AdvancedSearch
    // ***********
    // Advanced search by user query
    public static string AdvancedSearch(cDBConn conn, ref DataSet ds, ArrayList qry_list, string s_type)
    {
      string i_recordcount = "OK";
      try
      {
      }
      catch (cDBException dbex1)
      {
        i_recordcount = dbex1.JTMessage;
      }
      return i_recordcount;
    }

    // SimpleSearch
    // ***********
    // Simple search by user query
    public static string SimpleSearch(cDBConn conn, ref DataSet ds, string s_value, cUserQuery usr_qry, string s_type)
    {
      string i_recordcount = "OK";

      try
      {
      }
      catch (cDBException dbex1)
      {
        cUserMessage.ShowMessage(dbex1.JTMessage);
      }

      return i_recordcount;
    }


    #endregion
  }
}
