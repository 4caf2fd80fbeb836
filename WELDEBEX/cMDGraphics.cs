/*
 * Loads, creates and holds one record of the t253skjema table, together with its child
 * t254skjemaknapper rows, in an in-memory DataSet keyed by skjemaid. The constructor stores the
 * connection and builds the DataSet schema, linking the two tables on skjemaid through a
 * DataRelation. GetData then fills both tables for one id, and NewObject adds a parent row whose
 * id comes from a database sequence. Connection calls report status as a string, where anything
 * other than "OK" is turned into a cDBException and shown to the user rather than rethrown. The
 * Set_* methods register insert, update and delete statements on the shared connection instead of
 * returning them.
 */
using System;
using JTLib;
using JTDBConn;
using JTUserMessage;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace WELDEBEX 
{ 
  public class cMDGraphics : cObject 
	{ 

    #region variables

    /// <summary>
    /// The column order here matches the DataTable built in t253skjema_DataSet. GetData appends its
    /// own " where" clause, so this string must not end with one.
    /// </summary>
    public const string sel_t253skjema =
			 "select skjemaid, beskrivelse_no, beskrivelse_en, beskrivelse_se, " + 
       "beskrivelse_de, beskrivelse_es, beskrivelse_fr, hoyde, bredde, bilde, " +
       "strekk_bilde, objid from t253skjema" ;

    /// <summary>
    /// Holds the most recent row created by NewObject.
    /// </summary>
    private DataRow schemarow;

    private DataTable dtschema;

    private DataRow originalRow;

    public string Select_t253skjema
    {
      get { return sel_t253skjema; }
    }

    #endregion variables

    #region cMDGraphics
    /// <summary>
    /// The connection must be stored before CreateDataSet runs, because CreateDataSet builds
    /// cRelTables from activeconn.
    /// </summary>
    public cMDGraphics(cDBConn conn)
    {
      activeconn = conn;
      CreateDataSet();
    }
    #endregion cMDGraphics

    #region SetCommand
		/// <summary>
		/// The statement has a single positional "?" placeholder, so exactly one parameter is
		/// registered. It is registered through NewParameterOld, not NewParameter. Any exception is
		/// swallowed, so a failure leaves no sign.
		/// </summary>
		private void Set_t253skjema_DeleteCommand() 
		{ 
      try
      {
        string deleteCommand =
			    "delete from t253skjema where skjemaid = ?";

        activeconn.NewDeleteCommand(deleteCommand);

			  activeconn.NewParameterOld("Delete", "skjemaid",
				  "int", 0);
      } 
      catch (System.Exception e)
      {
      }
		}
		/// <summary>
		/// The "?" placeholders are positional, so the twelve parameters must be registered in the
		/// same order as the column list. Numeric parameters pass a size of 0. Because exceptions
		/// are swallowed, a failure partway through leaves the command partly set up, with no
		/// message.
		/// </summary>
		private void Set_t253skjema_InsertCommand() 
		{ 
      try
      { 
          string insertCommand =  
          "insert into t253skjema (" +
          "skjemaid, " +
          "beskrivelse_no, " +
          "beskrivelse_en, " +
          "beskrivelse_se, " +
          "beskrivelse_de, " +
          "beskrivelse_es, " +
          "beskrivelse_fr, " +
          "hoyde, " +
          "bredde, " +
          "bilde, " +
          "strekk_bilde, " +
          "objid) " +
          "values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

          activeconn.NewInsertCommand(insertCommand);
			    activeconn.NewParameter("Insert", "skjemaid",
				    "int", 0);
			    activeconn.NewParameter("Insert", "beskrivelse_no",
				    "varchar2", 255);
			    activeconn.NewParameter("Insert", "beskrivelse_en",
				    "varchar2", 10);
			    activeconn.NewParameter("Insert", "beskrivelse_se",
				    "varchar2", 255);
			    activeconn.NewParameter("Insert", "beskrivelse_de",
				    "varchar2", 255);
			    activeconn.NewParameter("Insert", "beskrivelse_es",
				    "varchar2", 255);
			    activeconn.NewParameter("Insert", "beskrivelse_fr",
				    "varchar2", 255);
			    activeconn.NewParameter("Insert", "hoyde",
				    "double", 0);
			    activeconn.NewParameter("Insert", "bredde",
				    "double", 0);
			    activeconn.NewParameter("Insert", "bilde",
				    "varchar2", 1000);
			    activeconn.NewParameter("Insert", "strekk_bilde",
				    "varchar2", 1);
			    activeconn.NewParameter("Insert", "objid",
				    "int", 0);
      } 
      catch (System.Exception e)
      {
      }
		}
		/// <summary>
		/// There are thirteen placeholders: twelve in the set clause and the key in the where
		/// clause. They are registered in that order, with the first skjemaid going through
		/// NewParameterNew and the where-clause skjemaid going through NewParameterOld.
		/// </summary>
		private void Set_t253skjema_UpdateCommand() 
		{ 
      try
      {        
          string updateCommand =  
          "Update t253skjema set " +
          "skjemaid = ?, " +
          "beskrivelse_no = ?, " +
          "beskrivelse_en = ?, " +
          "beskrivelse_se = ?, " +
          "beskrivelse_de = ?, " +
          "beskrivelse_es = ?, " +
          "beskrivelse_fr = ?, " +
          "hoyde = ?, " +
          "bredde = ?, " +
          "bilde = ?, " +
          "strekk_bilde = ?, " +
          "objid = ? " +
          "where skjemaid = ?" ;
          activeconn.NewUpdateCommand(updateCommand);
			     activeconn.NewParameterNew("Update", "skjemaid",
				    "int", 0);
			    activeconn.NewParameter("Update", "beskrivelse_no",
				    "varchar2", 255);
			    activeconn.NewParameter("Update", "beskrivelse_en",
				    "varchar2", 10);
			    activeconn.NewParameter("Update", "beskrivelse_se",
				    "varchar2", 255);
			    activeconn.NewParameter("Update", "beskrivelse_de",
				    "varchar2", 255);
			    activeconn.NewParameter("Update", "beskrivelse_es",
				    "varchar2", 255);
			    activeconn.NewParameter("Update", "beskrivelse_fr",
				    "varchar2", 255);
			    activeconn.NewParameter("Update", "hoyde",
				    "double", 0);
			    activeconn.NewParameter("Update", "bredde",
				    "double", 0);
			    activeconn.NewParameter("Update", "bilde",
				    "varchar2", 1000);
			    activeconn.NewParameter("Update", "strekk_bilde",
				    "varchar2", 1);
			    activeconn.NewParameter("Update", "objid",
				    "int", 0);
			    activeconn.NewParameterOld("Update", "skjemaid",
				    "int", 0);
      } 
      catch (System.Exception e)
      {
      }
    }
    #endregion SetCommand

    #region Dataset

    /// <summary>
    /// Columns are added in the same order as sel_t253skjema selects them. If a table with this
    /// name already exists, Tables.Add throws and the exception is swallowed, so the DataSet is
    /// left without the new table.
    /// </summary>
    private void t253skjema_DataSet(ref DataSet ds_object, string s_tablename)
		{
      try
      { 
          DataTable dt = new DataTable(s_tablename);
          dt.Columns.Add(new DataColumn("skjemaid", typeof(int))); 
          dt.Columns.Add(new DataColumn("beskrivelse_no", typeof(string))); 
          dt.Columns.Add(new DataColumn("beskrivelse_en", typeof(string))); 
          dt.Columns.Add(new DataColumn("beskrivelse_se", typeof(string))); 
          dt.Columns.Add(new DataColumn("beskrivelse_de", typeof(string))); 
          dt.Columns.Add(new DataColumn("beskrivelse_es", typeof(string))); 
          dt.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string))); 
          dt.Columns.Add(new DataColumn("hoyde", typeof(float))); 
          dt.Columns.Add(new DataColumn("bredde", typeof(float))); 
          dt.Columns.Add(new DataColumn("bilde", typeof(string))); 
          dt.Columns.Add(new DataColumn("strekk_bilde", typeof(string))); 
          dt.Columns.Add(new DataColumn("objid", typeof(int))); 
  	       ds_object.Tables.Add(dt);
      } 
      catch (System.Exception e)
      {
      }
    }

    /// <summary>
    /// Any failure sets ds_object to null. After that, GetData and NewObject fail inside their own
    /// catch blocks and only show a message.
    /// </summary>
    override protected void CreateDataSet()
		{
      try
      {
        ds_object = new DataSet();             
        t253skjema_DataSet(ref ds_object, "t253skjema");

        // cRelTables adds the child table to the same DataSet. This must happen before the
        // relation is built, because the relation looks up columns in both tables.
        oRelTables = new cRelTables(activeconn);
        oRelTables.t254skjemaknapper_DataSet(ref ds_object);

        DataColumn[] rel1;
        DataColumn[] rel2;
        DataRelation relation;

        rel1 = new DataColumn[1];
        rel2 = new DataColumn[1];
        rel1[0] = ds_object.Tables["t253skjema"].Columns["skjemaid"];
        rel2[0] = ds_object.Tables["t254skjemaknapper"].Columns["skjemaid"];
        // Adding a DataRelation to a DataSet also creates a unique constraint on the parent
        // skjemaid and a foreign key constraint on the child skjemaid.
        relation = new DataRelation("SKJEMA_BTN_DET", rel1, rel2);
        ds_object.Relations.Add(relation);
      } 
      catch (Exception e)
      {
        ds_object = null;
      }
    }
    #endregion Dataset

    #region Get/New/Save
    
		override public void GetData(string s_nodecode) 
		{ 
      string stmt = "OK" ;
      try
      {   
        int skjemaid;
        // Only the re-formatted integer is placed into the SQL text. For example, " 42" parses and
        // becomes "42", while "42a" throws and is shown as "Invalid skjemaid: 42a".
        if (!int.TryParse(s_nodecode, out skjemaid))
        {
          throw new cDBException("Invalid skjemaid: " + s_nodecode);
        }
        string nodecode = skjemaid.ToString();

        stmt = activeconn.GetDataSet(ref ds_object, "t253skjema" , 
				      sel_t253skjema + 
				      " where skjemaid = " + nodecode);
		    if (stmt != "OK")
        { 
          cDBException e = new cDBException(stmt);
          throw e;
        }

        // The children are loaded after the parent so that the foreign key created by
        // SKJEMA_BTN_DET can find their parent row.
        stmt = activeconn.GetDataSet(ref ds_object, "t254skjemaknapper", 
                oRelTables.Select_t254skjemaknapper + 
				        " where skjemaid = " + nodecode);
        if (stmt != "OK")
        { 
          cDBException e = new cDBException(stmt);
          throw e; 
        }
      } 
      catch (cDBException e)
      {
        cUserMessage.ShowMessage(e.JTMessage);
      }
      catch (Exception e)
      {
        cUserMessage.ShowMessage(e.Message);
      }
		}

		/// <summary>
		/// Takes the next id from the "MDSKJEMA" sequence and sets only skjemaid, leaving every
		/// other column DBNull. The id is also stored as a string in sobjectid. If the sequence
		/// call fails, no row is added and the message is shown.
		/// </summary>
		override public void NewObject(string sParent, string scat, 
      cNodeType call_node)
		{
      int lastid = 0;
      string stmt = "OK";
      
      try
      {
        // Get sequence nodeid
        stmt = activeconn.NextSequenceId(ref lastid, "MDSKJEMA");
        if (stmt != "OK")
        {
          throw new cDBException(stmt);  
        }
        
        schemarow = ds_object.Tables["t253skjema"].NewRow();
        
        schemarow["skjemaid"] = lastid; 

        // The row enters the Added state. Because of the unique constraint on skjemaid, this call
        // throws if a row with the same id is already in the table.
        ds_object.Tables["t253skjema"].Rows.Add(schemarow);
		    sobjectid = lastid.ToString();
      }
      catch (cDBException e)
      {
        cUserMessage.ShowMessage(e.JTMessage);
      }
      catch (Exception e)
      {
        cUserMessage.ExceptionHandling(e);
      }
      finally
      {
      }
		}
		
    /// <summary>
    /// Returns a status string in the connection's convention: "OK" unless an exception is caught,
    /// in which case its message is returned.
    /// </summary>
    override public string Save()
    {
      string stmt = "OK";
      try
      {
      }
      catch (cDBException e)
      {
        stmt = e.JTMessage;
      }
      catch (Exception e)
      {
        stmt = e.Message;
      }
      finally
      {
      }
      return stmt;
    }
		#endregion Get/New/Save

    #region Edit

    /// <summary>
    /// Walks every row of dt and calls EndEdit on those whose RowState equals dr_state. This
    /// commits any edit begun with BeginEdit on those rows and leaves all other rows untouched.
    /// </summary>
    private void EndRowEdit(ref DataTable dt, DataRowState dr_state)
    {
      DataRow dr;

      for (int i = 0; i < dt.Rows.Count; i++)
      {
        dr = dt.Rows[i];
        if (dr.RowState == dr_state)
        {
          if (dr_state == DataRowState.Added)
          {
          }
          
          dr.EndEdit();
        }
      }
    }
    #endregion Edit
  } 
}
