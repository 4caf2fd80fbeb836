/*
 * Keeps an in-memory DataSet of two related tables, jtmaltallstyper and jtmaltall, linked on
 * mttype, and moves data between it and the database through the connection passed to the
 * constructor. The constructor builds the empty schema, GetData fills the jtmaltallstyper table,
 * GetMaltall replaces the jtmaltall rows with those of one mttype, and Save writes changed
 * jtmaltallstyper rows back. Before each write, Save sets up the matching parameterized command on
 * the same connection and then calls the write method. Load errors are shown to the user, while
 * Save returns its error text, or "OK", to the caller. Only jtmaltallstyper is written back here.
 */
using System;
using System.Data;

using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
public class cMaltall : WELDEBEX.cObject
{
    /// <summary>
    /// The column list and its order match the table built in jtmaltallstyper_DataSet and the
    /// insert and update parameter lists.
    /// </summary>
    public const string sel_jtmaltallstyper = "select mttype, defaultview, prosedyrenavn, gentime, valuefield, argumentfield, seriesfield, arg_rotation, mtsql, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr "+
                                 " from jtmaltallstyper";
    public const string sel_jtmaltall = "select mttype, sortering, verdi_tall, verdi_dato, verdi_tekst_no, verdi_tekst_en, verdi_tekst_se, verdi_tekst_de, verdi_tekst_es, verdi_tekst_fr, tilhorer from jtmaltall";

    /// <summary>
    /// Returns the query text without an order by; GetData runs its own copy of this query with
    /// "order by mttype" added.
    /// </summary>
    public string Select_jtmaltallstyper
    {
	    get	
	    { 
		    return sel_jtmaltallstyper;
	    }
    }
    /// <summary>
    /// CreateDataSet must run here because every other method reads ds_object, which is left null
    /// if building the schema threw.
    /// </summary>
    public cMaltall(cDBConn conn)
    {
        this.activeconn = conn;
        this.CreateDataSet();
    }
    /// <summary>
    /// One parameter fills the single ? in the where clause, so rows are deleted by mttype alone.
    /// </summary>
    private void Set_jtmaltallstyper_DeleteCommand()
    {
        try
        {
            string s_command = "delete from jtmaltallstyper where mttype = ?";
            activeconn.NewDeleteCommand(s_command);
			activeconn.NewParameterOld("Delete", "mttype", "varchar2", 255);
        }
        catch(Exception)
		{
			;
		}
    }
    /// <summary>
    /// The parameters are added in the same order as the fifteen columns and ? marks in the
    /// statement, so keep both lists in step when a column is added or removed. Exceptions are
    /// swallowed, so the caller gets no signal from this method.
    /// </summary>
    private void Set_jtmaltallstyper_InsertCommand()
    {
        try
        {
            string s_command = "insert into jtmaltallstyper (mttype, defaultview, prosedyrenavn, gentime, valuefield, argumentfield, seriesfield, arg_rotation, mtsql, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
            activeconn.NewInsertCommand(s_command);
			activeconn.NewParameter("Insert", "mttype", "varchar2", 255);
			activeconn.NewParameter("Insert", "defaultview", "varchar2", 255);
			activeconn.NewParameter("Insert", "prosedyrenavn", "varchar2", 255);
			activeconn.NewParameter("Insert", "gentime", "date", 70);
			activeconn.NewParameter("Insert", "valuefield", "varchar2", 255);
			activeconn.NewParameter("Insert", "argumentfield", "varchar2", 255);
			activeconn.NewParameter("Insert", "seriesfield", "varchar2", 255);
			activeconn.NewParameter("Insert", "arg_rotation", "int", 0);
			activeconn.NewParameter("Insert", "mtsql", "varchar2", 1000);
			activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
			activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
			activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
			activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
			activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
			activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
        }
        catch(Exception)
		{
			;
		}
    }
    /// <summary>
    /// The statement has sixteen ? marks: fifteen in the set list, then mttype again in the where
    /// clause. mttype is therefore bound twice, first with NewParameterNew for the set list and
    /// last with NewParameterOld for the where clause.
    /// </summary>
    private void Set_jtmaltallstyper_UpdateCommand()
    {
        try
        {
            string s_command = "Update jtmaltallstyper set mttype = ?, defaultview = ?, prosedyrenavn = ?, gentime = ?, valuefield = ?, argumentfield = ?, seriesfield = ?, arg_rotation = ?, mtsql = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ? where mttype = ?";
            activeconn.NewUpdateCommand(s_command);
			activeconn.NewParameterNew("Update", "mttype", "varchar2", 255);
			activeconn.NewParameter("Update", "defaultview", "varchar2", 255);
			activeconn.NewParameter("Update", "prosedyrenavn", "varchar2", 255);
			activeconn.NewParameter("Update", "gentime", "date", 70);
			activeconn.NewParameter("Update", "valuefield", "varchar2", 255);
			activeconn.NewParameter("Update", "argumentfield", "varchar2", 255);
			activeconn.NewParameter("Update", "seriesfield", "varchar2", 255);
			activeconn.NewParameter("Update", "arg_rotation", "int", 0);
			activeconn.NewParameter("Update", "mtsql", "varchar2", 1000);
			activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
			activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
			activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
			activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
			activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
			activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
			activeconn.NewParameterOld("Update", "mttype", "varchar2", 255);
        }
        catch(Exception)
		{
			;
		}
    }
    /// <summary>
    /// Defines the columns and their .NET types (gentime as DateTime, arg_rotation as Int32) for
    /// the type table, under the name passed in. CreateDataSet later looks tables up by literal
    /// name, so it must pass "jtmaltallstyper".
    /// </summary>
    private void jtmaltallstyper_DataSet(ref DataSet ds_object, string s_tablename)
    {
	    try
	    {
		    DataTable dt_table = new DataTable(s_tablename);
			dt_table.Columns.Add(new DataColumn("mttype", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("defaultview", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("prosedyrenavn", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("gentime", typeof(System.DateTime)));
			dt_table.Columns.Add(new DataColumn("valuefield", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("argumentfield", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("seriesfield", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("arg_rotation", typeof(System.Int32)));
			dt_table.Columns.Add(new DataColumn("mtsql", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("beskrivelse_no", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("beskrivelse_en", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("beskrivelse_se", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("beskrivelse_de", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("beskrivelse_es", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("beskrivelse_fr", typeof(System.String)));
			ds_object.Tables.Add(dt_table);
	    }
	    catch(Exception)
	    {
		    ;
	    }
    }
    /// <summary>
    /// Same pattern for the value table: sortering is Int32, verdi_tall Double, verdi_dato
    /// DateTime, and the remaining columns are strings.
    /// </summary>
    private void jtmaltall_DataSet(ref DataSet ds_object, string s_tablename)
    {
	    try
	    {
		    DataTable dt_table = new DataTable(s_tablename);
			dt_table.Columns.Add(new DataColumn("mttype", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("sortering", typeof(System.Int32)));
			dt_table.Columns.Add(new DataColumn("verdi_tall", typeof(System.Double)));
			dt_table.Columns.Add(new DataColumn("verdi_dato", typeof(System.DateTime)));
			dt_table.Columns.Add(new DataColumn("verdi_tekst_no", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("verdi_tekst_en", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("verdi_tekst_se", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("verdi_tekst_de", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("verdi_tekst_es", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("verdi_tekst_fr", typeof(System.String)));
			dt_table.Columns.Add(new DataColumn("tilhorer", typeof(System.String)));
			ds_object.Tables.Add(dt_table);
	    }
	    catch(Exception)
	    {
		    ;
	    }
    }
    protected override void CreateDataSet() 
    {
        try
        {
			this.ds_object = new DataSet();
			jtmaltallstyper_DataSet(ref ds_object, "jtmaltallstyper");
			jtmaltall_DataSet(ref ds_object, "jtmaltall");
			// Links each jtmaltallstyper row to its jtmaltall rows through mttype, so child rows
			// can be reached from a parent row by the relation name REL_JTMALTALL.
			DataColumn[] dc_parent = null;
			DataColumn[] dc_child = null;
			DataRelation dr_relation;
			dc_parent = new DataColumn[1] {ds_object.Tables["jtmaltallstyper"].Columns["mttype"]};
			dc_child = new DataColumn[1] {ds_object.Tables["jtmaltall"].Columns["mttype"]};
			dr_relation = new DataRelation("REL_JTMALTALL", dc_parent, dc_child);
			// Adding the relation in ADO.NET also creates a unique constraint on the parent mttype
			// and a foreign key on the child mttype.
			this.ds_object.Relations.Add(dr_relation);
			// Turning enforcement off lets GetMaltall load value rows whose parent type row is not
			// in the DataSet, and lets duplicate keys be loaded without an exception.
			this.ds_object.EnforceConstraints = false;
        }
        catch(Exception)
        {
	        // A failure anywhere leaves ds_object null rather than a half-built schema.
	        this.ds_object = null;
        }
    }
    public override void GetData(string s_nodecode)
    {
        string message = "OK";
        try
        {
			// The connection reports failure as a result string other than "OK"; that string is
			// turned into a cDBException so that both kinds of failure end in a message to the
			// user. Nothing is returned to the caller.
			message = this.activeconn.GetDataSet(ref ds_object, "jtmaltallstyper", "select mttype, defaultview, prosedyrenavn, gentime, valuefield, argumentfield, seriesfield, arg_rotation, mtsql, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr " +
										" from jtmaltallstyper"+
										" order by mttype");
			if(message!="OK")
			{
				throw new cDBException(message);
			}
        }
        catch(cDBException dberror)
	    {
		    cUserMessage.ShowMessage(dberror.JTMessage);
	    }
	    catch(Exception error)
	    {
		    cUserMessage.ShowMessage(error.Message);
	    }
    }
    public void GetMaltall(string s_nodecode)
    {
        string message = "OK";
        try
        {
			// Clearing first ensures the table holds only the rows of the requested type, not
			// those of a type loaded earlier.
			this.ds_object.Tables["jtmaltall"].Rows.Clear();
			// Single quotes are doubled so the code stays inside the SQL string literal; for
			// example, a'b becomes a''b. A null code becomes empty, so the query matches mttype =
			// ''.
			string s_safecode = (s_nodecode ?? "").Replace("'", "''");
			// Rows come back in sortering order.
			message = this.activeconn.GetDataSet(ref ds_object, "jtmaltall", "select mttype, sortering, verdi_tall, verdi_dato, verdi_tekst_no, verdi_tekst_en, verdi_tekst_se, verdi_tekst_de, verdi_tekst_es, verdi_tekst_fr, tilhorer from jtmaltall where mttype = '"+ s_safecode +"' order by sortering");
			if(message!="OK")
			{
				throw new cDBException(message);
			}
        }
        catch(cDBException dberror)
	    {
		    cUserMessage.ShowMessage(dberror.JTMessage);
	    }
	    catch(Exception error)
	    {
		    cUserMessage.ShowMessage(error.Message);
	    }
    }
    public override string Save()
    {
        string message = "OK";
        try
        {
            DataTable dt_table;
		    DataRow dr_row;
		    // HasChanges checks the whole DataSet, so a change in jtmaltall alone also enters this
		    // branch, but only the jtmaltallstyper table is sent.
		    if(ds_object.HasChanges(DataRowState.Modified))
		    {
				dt_table = ds_object.Tables["jtmaltallstyper"];
				// EndEdit commits any edit still open on a modified row, so its current values are
				// the ones sent.
				foreach(DataRow tmpRow in dt_table.Rows)
				{
					dr_row = (System.Data.DataRow)tmpRow;
					if(dr_row.RowState == DataRowState.Modified)
						dr_row.EndEdit();
				}
				// The update command is set up just before UpdateTable is called.
				this.Set_jtmaltallstyper_UpdateCommand();
				message = this.activeconn.UpdateTable(ref dt_table);	
				if(message != "OK")
				{
				    throw new cDBException(message);
				}
		    }
		    // Steps run in a fixed order: updates, then inserts, then deletes. A failing step
		    // throws, which skips the later steps, but writes that have already been sent stay
		    // done.
		    if(ds_object.HasChanges(DataRowState.Added))
		    {
				dt_table = ds_object.Tables["jtmaltallstyper"];
				foreach(DataRow tmpRow in dt_table.Rows)
				{
					dr_row = (System.Data.DataRow)tmpRow;
					if(dr_row.RowState == DataRowState.Added)
						dr_row.EndEdit();
				}
				this.Set_jtmaltallstyper_InsertCommand();
				message = this.activeconn.InsertIntoTable(ref dt_table);		
				if(message != "OK")
				{
					throw new cDBException(message);
				}
		    }
		    // Deleted rows get no EndEdit pass; the table goes to DeleteFromTable as it is.
		    if(ds_object.HasChanges(System.Data.DataRowState.Deleted))
		    {
				dt_table = ds_object.Tables["jtmaltallstyper"];
				this.Set_jtmaltallstyper_DeleteCommand();
				message = this.activeconn.DeleteFromTable(ref dt_table);		
				if(message != "OK")
				{
					throw new cDBException(message);
				}
		    }
        }
		catch(cDBException dberror)
		{
			// Both exception kinds end up as the returned text. "OK" means either that every step
			// succeeded or that there was nothing to save.
			message = dberror.JTMessage;
		}
		catch(Exception dberror)
		{
			message = dberror.Message;
		}
		finally
		{
		}
		return message;
    }
}
}
