/*
 * Keeps Oracle log tables and log triggers in step with their base tables. It lists each base
 * table that has a matching _LOG table, together with its triggers, and builds four scripts for
 * every row: create the log table, add missing log columns, a row-copy trigger and a column-audit
 * trigger. Every script is rebuilt from isyfdvtabcolumns on each call, so it reflects the column
 * catalog at that moment. simpleButton1_Click adds a row for a table picked in the lookup.
 * simpleButton2_Click runs the focused row's scripts in a fixed order and then re-reads the row's
 * status through UpdateRow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using FDVLib;
using FDVSQL;

namespace QuadaNix.Installasjon
{
    using DatabaseManager = CommonLibraries.DatabaseManager;
	/// <summary>
	/// Form whose single DataTable, existingObjects, is both the grid's data source and the store
	/// for the generated scripts that simpleButton2_Click executes.
	/// </summary>
	public class LogAdmin : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.PanelControl panelControl1;
		private DevExpress.XtraEditors.SimpleButton simpleButton1;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		/// <summary>
		/// Its EditValue is the selected TABLE_NAME, which simpleButton1_Click takes as the base
		/// table name for a new row.
		/// </summary>
		private DevExpress.XtraEditors.LookUpEdit lookUpEditNewTable;
		private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit2;
		private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit3;
		private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit4;
		/// <summary>
		/// Holds one row per base table and trigger pair, with the nine string columns defined in
		/// CreateTables; the grid shows it read-only.
		/// </summary>
		private DataTable existingObjects;
		private DevExpress.XtraEditors.SimpleButton simpleButton2;
		private DataTable newCommands;
		private DevExpress.XtraGrid.GridControl gridControl1;
		/// <summary>
		/// Read-only view with tall rows, so the multi-line scripts in the memo-edit columns stay
		/// readable.
		/// </summary>
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private DevExpress.XtraGrid.Columns.GridColumn colLoggTabell;
		private DevExpress.XtraGrid.Columns.GridColumn colTabell;
		private DevExpress.XtraGrid.Columns.GridColumn colTriggerNavn;
		private DevExpress.XtraGrid.Columns.GridColumn colTriggerType;
		private DevExpress.XtraGrid.Columns.GridColumn colTriggerEvent;
		private DevExpress.XtraGrid.Columns.GridColumn colCreateTableCommand;
		private DevExpress.XtraGrid.Columns.GridColumn colAddMissingColumnsCommands;
		private DevExpress.XtraGrid.Columns.GridColumn colCreateTriggerCommand;
		private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
		private DevExpress.XtraGrid.Columns.GridColumn colCreateColumnTriggerCommand;
		private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit5;
		
		public LogAdmin()
		{
			// The designer controls must exist before the data sources are assigned below.
			InitializeComponent();
			// The schema must be in place before GetExistingLogObjects fills the table by
			// reference, so the query's aliases map onto these columns.
			CreateTables();
			GetExistingLogObjects();
			// Lists every table in isyfdvtables as a candidate for a new log table.
			DataTable dataTable = HelpClasses.GetDataTable("select table_name from isyfdvtables order by 1");
			lookUpEditNewTable.Properties.DataSource = dataTable;
			gridControl1.DataSource = existingObjects;
		}
		
		/// <summary>
		/// Column names match the aliases in GetSqlCommand and the FieldName values of the grid
		/// columns; renaming one side breaks the binding.
		/// </summary>
		private void CreateTables()
		{
			existingObjects = new DataTable();
			existingObjects.Columns.Add(new DataColumn("loggtabell", typeof(string)));
			existingObjects.Columns.Add(new DataColumn("tabell", typeof(string)));
			existingObjects.Columns.Add(new DataColumn("triggernavn", typeof(string)));
			existingObjects.Columns.Add(new DataColumn("triggertype", typeof(string)));
			existingObjects.Columns.Add(new DataColumn("triggerevent", typeof(string)));	
			existingObjects.Columns.Add(new DataColumn("createtablecommand", typeof(string)));
			existingObjects.Columns.Add(new DataColumn("addmissingcolumnscommands", typeof(string)));
			existingObjects.Columns.Add(new DataColumn("createtriggercommand", typeof(string)));
			existingObjects.Columns.Add(new DataColumn("createcolumntriggercommand", typeof(string)));
		}
		private void GetExistingLogObjects()
		{
			// A null table name means no filter, so every base table with a log table is loaded.
			string sqlString = GetSqlCommand(null);
			HelpClasses.GetDataForTable(DatabaseManager.ActiveDatabase.DatabaseHandler, ref existingObjects, sqlString);
			// When a table has several triggers it appears on several rows, and each of those rows
			// gets the same regenerated scripts.
			foreach(DataRow dr in existingObjects.Rows) {
				dr["createtablecommand"] = CreateTableCommand(dr["tabell"].ToString());
				dr["addmissingcolumnscommands"] = CreateMissingColumnsCommands(dr["tabell"].ToString());
				dr["createtriggercommand"] = CreateAllTableLogTriggerCommand(dr["tabell"].ToString());
				dr["createcolumntriggercommand"] = CreateFieldLogTriggerCommand(dr["tabell"].ToString(), true);
				dr.EndEdit();
			}
		}
		
		/// <summary>
		/// tb1 is the log table whose name equals the base name plus _LOG, so only base tables that
		/// already have a log table are returned. The left join to dba_triggers gives one row per
		/// trigger, or a single row with null trigger fields. For example, ROM with ROM_LOG and two
		/// triggers yields two rows. The null script columns only line the result up with
		/// existingObjects.
		/// </summary>
		private static string GetSqlCommand(string tableName)
		{
			string sqlString = "select tb1.table_name loggtabell, tb2.table_name tabell, t.trigger_name triggernavn, t.trigger_type triggertype, t.triggering_event triggerevent, null as createtablecommand, null as addmissingcolumnscommands, null as createtriggercommand, null as createcolumntriggercommand " +
				"from isyfdvtables tb1 inner join isyfdvtables tb2 on tb2.table_name || '_LOG' = tb1.table_name left outer join dba_triggers t on tb2.table_name = t.table_name";
			if(tableName != null) {
				// The filter is upper-cased and its quotes are doubled by SqlText before it goes
				// into the literal.
				sqlString += " where tb2.table_name = '" + SqlText(tableName.ToUpper()) + "'";
			}
			sqlString += " order by tb2.table_name";
			return sqlString;
		}
		private void simpleButton1_Click(object sender, EventArgs e)
		{
			// loggtabell stays empty in the new row. simpleButton2_Click tests that empty value to
			// decide whether to run the CREATE TABLE script.
			if(lookUpEditNewTable.EditValue != null && lookUpEditNewTable.EditValue.ToString().Length > 0) {
				DataRow dr = existingObjects.NewRow();
				dr["tabell"] = lookUpEditNewTable.EditValue.ToString();
				dr["createtablecommand"] = CreateTableCommand(lookUpEditNewTable.EditValue.ToString());
				dr["addmissingcolumnscommands"] = CreateMissingColumnsCommands(lookUpEditNewTable.EditValue.ToString());
				dr["createtriggercommand"] = CreateAllTableLogTriggerCommand(lookUpEditNewTable.EditValue.ToString());
				dr["createcolumntriggercommand"] = CreateFieldLogTriggerCommand(dr["tabell"].ToString(), true);
				existingObjects.Rows.Add(dr);
				gridControl1.RefreshDataSource();
			}
		}
		private void AddErrorMessage(string @file, string error)
		{
		}
		/// <summary>
		/// Puts a CRLF before the new line, so every built script starts with a line break. For
		/// example, AddLine("(", "") gives "\r\n(".
		/// </summary>
		private string AddLine(string newLine, string sqlText)
		{
			return sqlText += "\r\n" + newLine;
		}
		/// <summary>
		/// Doubles single quotes so a value can sit inside an SQL string literal; for example, O'X
		/// becomes O''X. Null passes through as null.
		/// </summary>
		private static string SqlText(string value)
		{
			if(value == null) {
				return null;
			}
			return value.Replace("'", "''");
		}
		/// <summary>
		/// The argument is the base table name, and _LOG is appended for the new table. Base
		/// columns are copied in column_id order with their type and NOT NULL flag. On any
		/// exception the script built so far is returned.
		/// </summary>
		public string CreateTableCommand(string logTableName)
		{
			string newCommand = "";
			string errorMessage = "OK";
			try
			{
				// Loggtabell
				DataSet dsTableColumns = new DataSet();
				newCommand = AddLine("CREATE TABLE " + logTableName + "_LOG", newCommand);
				newCommand = AddLine("(", newCommand);
 				errorMessage = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(dsTableColumns, 
					"dba_tab_columns", 
					"select table_name, column_name, data_type, data_length, data_precision, data_scale, nullable from isyfdvtabcolumns where table_name = '" + SqlText(logTableName) + "' order by column_id");
				if(errorMessage != "OK") {
					throw new DatabaseException(errorMessage);
				}
				// From the second column on, each line starts with a comma, so the list never ends
				// with a stray separator.
				bool first = true;
				if(dsTableColumns.Tables["dba_tab_columns"] != null && dsTableColumns.Tables["dba_tab_columns"].Rows.Count > 0) {
					foreach(DataRow dr in dsTableColumns.Tables["dba_tab_columns"].Rows) {
						string createColumnCommand = "";
						if(first) {
							first = false;
						}
						else {
							createColumnCommand = ",";
						}
						createColumnCommand += dr["column_name"].ToString().ToUpper();
						createColumnCommand += " " + dr["data_type"];
						// VARCHAR2 gets its length. NUMBER gets (precision,scale) when the scale
						// is set and nonzero, and (precision) when the scale is empty or 0, so
						// precision 10 with scale 2 gives NUMBER(10,2) and scale 0 gives
						// NUMBER(10). NUMBER without a precision and all other types are written
						// bare.
						if(dr["data_type"].ToString() == "VARCHAR2") {
							createColumnCommand += "(" + dr["data_length"] + ")";
						}
						else if(dr["data_type"].ToString() == "NUMBER" && dr["data_precision"].ToString().Length > 0) {
							if(dr["data_scale"].ToString().Length > 0 && dr["data_scale"].ToString() != "0") {
								createColumnCommand += "(" + dr["data_precision"] + "," + dr["data_scale"].ToString() + ")";
							}
							else {
								createColumnCommand += "(" + dr["data_precision"].ToString() + ")";
							}
						}
						if(dr["nullable"].ToString() == "N") {
							createColumnCommand += " NOT NULL";
						}
						newCommand = AddLine(createColumnCommand, newCommand);
					}
					// The two audit columns are added only when base columns were found. With
					// none, the result is just the CREATE TABLE line and an empty pair of
					// parentheses.
					newCommand = AddLine(",LOGGED_DATE DATE", newCommand);
					newCommand = AddLine(",LOGGED_BY VARCHAR2(30)", newCommand);
				}
				newCommand = AddLine(")", newCommand);	
				dsTableColumns.Tables["dba_tab_columns"].Rows.Clear();
			}
			catch(DatabaseException databaseEx)
			{
				this.AddErrorMessage("CreateNewLogTable", databaseEx.Message);
			}
			catch(Exception ex)
			{
				this.AddErrorMessage("CreateNewLogTable", ex.Message);
			}
			return newCommand;
		}
		/// <summary>
		/// Lists base columns whose name is absent from the _LOG table and emits one ALTER TABLE
		/// ... ADD per column. Each ends in a semicolon so SplitColumnsMissingCommands can separate
		/// them. Nullability is not copied here. The result is empty when nothing is missing.
		/// </summary>
		public string CreateMissingColumnsCommands(string logTableName)
		{
			string newCommand = "";
			string errorMessage = "OK";
			try
			{
				DataSet dsTableColumns = new DataSet();
				string sqlString = "select t.table_name, t.column_name, t.data_type, t.data_length, t.data_precision, t.data_scale, t.nullable from isyfdvtabcolumns t where t.table_name = '" + SqlText(logTableName) + "' " + 
					"and not exists (select 1 from isyfdvtabcolumns logt where logt.table_name = '" + SqlText(logTableName) + "_LOG' and logt.column_name = t.column_name) order by t.column_id";
				errorMessage = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(dsTableColumns, 
					"dba_tab_columns", 
					sqlString);
				if(errorMessage != "OK") {
					throw new DatabaseException(errorMessage);
				}
				if(dsTableColumns.Tables["dba_tab_columns"] != null && dsTableColumns.Tables["dba_tab_columns"].Rows.Count > 0) {
					foreach(DataRow dr in dsTableColumns.Tables["dba_tab_columns"].Rows) {
						string createColumnCommand = "ALTER TABLE " + logTableName + "_LOG ADD ";
						createColumnCommand += dr["column_name"].ToString().ToUpper();
						createColumnCommand += " " + dr["data_type"];
						if(dr["data_type"].ToString() == "VARCHAR2") {
							createColumnCommand += "(" + dr["data_length"] + ")";
						}
						else if(dr["data_type"].ToString() == "NUMBER" && dr["data_precision"].ToString().Length > 0) {
							if(dr["data_scale"].ToString().Length > 0 && dr["data_scale"].ToString() != "0") {
								createColumnCommand += "(" + dr["data_precision"] + "," + dr["data_scale"].ToString() + ")";
							}
							else {
								createColumnCommand += "(" + dr["data_precision"].ToString() + ")";
							}
						}
						newCommand = AddLine(createColumnCommand + ";", newCommand);
					}
				}
				dsTableColumns.Tables["dba_tab_columns"].Rows.Clear();
			}
			catch(DatabaseException databaseEx)
			{
				this.AddErrorMessage("AddMissingLogTableColumns", databaseEx.Message);
			}
			catch(Exception ex)
			{
				this.AddErrorMessage("AddMissingLogTableColumns", ex.Message);
			}
			return newCommand;
		}
		
		/// <summary>
		/// Uses the same NOT EXISTS test as CreateMissingColumnsCommands and returns true if at
		/// least one base column has no match in the log table.
		/// </summary>
		private bool MissingColumnsExists(string logTableName)
		{
			string sqlString = "select 1 from isyfdvtabcolumns t where t.table_name = '" + SqlText(logTableName) + "' " + 
					"and not exists (select 1 from isyfdvtabcolumns logt where logt.table_name = '" + SqlText(logTableName) + "_LOG' and logt.column_name = t.column_name) ";
			DataTable dt = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataTable(sqlString);
			if(dt != null && dt.Rows.Count > 0) {
				return true;
			}
			return false;
		}
		/// <summary>
		/// True only when both the base table and its _LOG table appear in isyfdvtables.
		/// </summary>
		private bool LogTableExists(string logTableName)
		{
			string sqlString = "select 1 from isyfdvtables t where t.table_name = '" + SqlText(logTableName) + "' " + 
					"and exists (select 1 from isyfdvtables logt where logt.table_name = '" + SqlText(logTableName) + "_LOG') ";
			DataTable dt = DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataTable(sqlString);
			if(dt != null && dt.Rows.Count > 0) {
				return true;
			}
			return false;
		}
		
		private void CheckLogTable(string logTableName)
		{
			try
			{
				if(!LogTableExists(logTableName)) {
					CreateTableCommand(logTableName);
				}
				else if(MissingColumnsExists(logTableName)) {
					CreateMissingColumnsCommands(logTableName);
				}
			}
			catch(DatabaseException databaseEx)
			{
				this.AddErrorMessage("AddMissingLogTableColumns", databaseEx.Message);
			}
			catch(Exception ex)
			{
				this.AddErrorMessage("AddMissingLogTableColumns", ex.Message);
			}
		}
		/// <summary>
		/// Builds a row trigger named base_LOG that, on update or delete, inserts the :old values
		/// into the log table together with sysdate and user. It returns an empty string when the
		/// base table has no catalog columns or an exception is caught.
		/// </summary>
		public string CreateAllTableLogTriggerCommand(string logTableName)
		{
			// Lag loggtrigger for tabellen
			string newCommand = "";
			try
			{
				// Kolonnene
				DataTable tableColumns = HelpClasses.GetDataTable(DatabaseManager.ActiveDatabase.DatabaseHandler, 
					"select * from isyfdvtabcolumns where table_name = '" + SqlText(logTableName.ToUpper()) + "' order by column_id");
				if(tableColumns.Rows.Count > 0) {
					newCommand = AddLine("create or replace TRIGGER " + logTableName + "_LOG", newCommand);
					newCommand = AddLine("after update or delete on " + logTableName, newCommand);
					newCommand = AddLine("for each row", newCommand);
					newCommand = AddLine("Begin", newCommand);
					newCommand = AddLine("   if UPDATING or DELETING then", newCommand);
					newCommand = AddLine("     insert into " + logTableName + "_log (", newCommand);
					string oldValues = "";
					string newValues = "";
					string missingColumns = "";
					int columnOnLine = 0;
					foreach(DataRow dr in tableColumns.Rows) {
						// Starts a new script line after every six columns. The counter also
						// advances for skipped columns, so the breaks follow base-table positions.
						if(columnOnLine > 5) {
							columnOnLine = 0;
							oldValues += "\r\n     ";
							newValues += "\r\n     ";
						}
						// Only columns that already exist in the log table go into the insert. For
						// example, if base columns A, B, C exist but the log table has only A and
						// C, B is left out and reported in the closing comment line.
						if(HelpClasses.GetDBInt(DatabaseManager.ActiveDatabase.DatabaseHandler, 
							"select count(*) from isyfdvtabcolumns where table_name = '" + SqlText(logTableName.ToUpper()) + "_LOG' and column_name = '" + SqlText(dr["column_name"].ToString().ToUpper()) + "'") > 0) {
							// oldValues becomes the insert's column list and newValues the
							// matching :old value list; the two must stay in the same order.
							oldValues += dr["column_name"].ToString().ToLower() + ", ";
							newValues += ":old." + dr["column_name"].ToString().ToLower() + ", ";
						}
						else {
							missingColumns += ", " + dr["column_name"].ToString().ToLower();
						}
						columnOnLine++;
					}
					// Each column entry ends in ", ", so the two audit values close both lists
					// cleanly.
					oldValues += "logged_date, logged_by";
					newValues += "sysdate, user";
					newCommand = AddLine("     " + oldValues, newCommand);
					newCommand = AddLine("     )", newCommand);
					newCommand = AddLine("     values (", newCommand);
					newCommand = AddLine("     " + newValues, newCommand);
					newCommand = AddLine("     );", newCommand);
					newCommand = AddLine("   end if;", newCommand);
					newCommand = AddLine("End;", newCommand);
					if(missingColumns.Length > 0) {
						// Substring(2) removes the leading ", ", so ", b, d" is shown as "b, d".
						newCommand = AddLine("-- Manglende kolonner: " + missingColumns.Substring(2), newCommand);
					}
					newCommand = AddLine("", newCommand);
				}	
			}
			catch(DatabaseException databaseEx)
			{
				this.AddErrorMessage("CreateNewLogTable", databaseEx.Message);
			}
			catch(Exception ex)
			{
				this.AddErrorMessage("CreateNewLogTable", ex.Message);
			}
			return newCommand;
		}
		/// <summary>
		/// Builds an update trigger named base_COLUMSLOG that calls audit_pkg.check_val once per
		/// column with the :new and :old values. allColumns=true uses every base column, and false
		/// uses only those listed in columnstolog; the callers here pass true.
		/// </summary>
		public string CreateFieldLogTriggerCommand(string logTableName, bool allColumns)
		{
			// Lag trigger for kolonnene
			string newCommand = "";
			try
			{
				// Kolonnene
				string sqlString = "";
				if(allColumns) {
					sqlString = "select * from isyfdvtabcolumns where table_name = '" + SqlText(logTableName.ToUpper()) + "' order by column_id";
				}
				else {
					sqlString = "select isyfdvtabcolumns.* from isyfdvtabcolumns inner join columnstolog on isyfdvtabcolumns.table_name = columnstolog.table_name and isyfdvtabcolumns.column_name = columnstolog.column_name where isyfdvtabcolumns.table_name = '" + SqlText(logTableName.ToUpper()) + "' order by isyfdvtabcolumns.column_id";
				}
				DataTable tableColumns = HelpClasses.GetDataTable(DatabaseManager.ActiveDatabase.DatabaseHandler, sqlString);
				if(tableColumns.Rows.Count > 0) {
					newCommand = AddLine("create or replace TRIGGER " + logTableName + "_COLUMSLOG", newCommand);
					newCommand = AddLine("after update on " + logTableName, newCommand);
					newCommand = AddLine("for each row", newCommand);
					newCommand = AddLine("Begin", newCommand);
					newCommand = AddLine("   if UPDATING then", newCommand);
					foreach(DataRow dr in tableColumns.Rows) {
						// Table and column names are written as stored in isyfdvtabcolumns, not
						// upper-cased.
						newCommand = AddLine("      audit_pkg.check_val('" + dr["table_name"].ToString() + "', '" + dr["column_name"].ToString() + "', :new." + dr["column_name"].ToString() + ", :old." + dr["column_name"].ToString() + ");", newCommand);
					}
					newCommand = AddLine("   end if;", newCommand);
					newCommand = AddLine("End;", newCommand);
					newCommand = AddLine("", newCommand);
				}	
			}
			catch(DatabaseException databaseEx)
			{
				this.AddErrorMessage("CreateNewLogTable", databaseEx.Message);
			}
			catch(Exception ex)
			{
				this.AddErrorMessage("CreateNewLogTable", ex.Message);
			}
			return newCommand;
		}
		/// <summary>
		/// The steps run in order: create the table or add columns, refresh the catalog, rebuild
		/// the scripts, grant, create both triggers, then re-read the status. Each failure shows a
		/// message but does not stop the later steps.
		/// </summary>
		private void simpleButton2_Click(object sender, EventArgs e)
		{
			string errorText = "OK";
			DataRow dr = gridView1.GetFocusedDataRow();
			if(dr == null) {
				return;
			}
			// An empty loggtabell means no log table was found for this row. In that case the
			// missing-columns script lists every base column, so the else keeps it from running
			// after CREATE TABLE.
			if(dr["loggtabell"].ToString().Length == 0 && dr["createtablecommand"].ToString().Length > 0) {
				errorText = HelpClasses.RunSQLCommand(dr["createtablecommand"].ToString());
				if(errorText != "OK") {
					DevExpress.XtraEditors.XtraMessageBox.Show(errorText);
				}
			}
			else if(dr["addmissingcolumnscommands"].ToString().Length > 0) {
				List<string> commands = SplitColumnsMissingCommands(dr["addmissingcolumnscommands"].ToString());
				// Each ALTER runs on its own, so one failed column does not block the others.
				foreach(string command in commands) { 
					errorText = HelpClasses.RunSQLCommand(command);
					if(errorText != "OK") {
						DevExpress.XtraEditors.XtraMessageBox.Show(errorText);
					}
				}
			}
			// Ajour tabcol
			cJTDBUpdate ajourTabCol = new cJTDBUpdate(DatabaseManager.ActiveDatabase.DatabaseHandler);
			ajourTabCol.ExecuteTextFile("isyfdvtabcolumns");				
			// Rebuilds every script from isyfdvtabcolumns as read now. The trigger scripts run
			// below then include columns just added to the log table.
			UpdateRow(dr);
			// Sett grant til insert i loggtabell
			DataTable dtRoles = HelpClasses.GetDataTable("select distinct rolle_navn from gardeto_roller_tabeller where tabell_navn = '" + SqlText(dr["tabell"].ToString().ToUpper()) + "' and rettighet <> 'SELECT'");
			if(dtRoles != null && dtRoles.Rows.Count > 0) {
				foreach(DataRow drRole in dtRoles.Rows) {
					errorText = HelpClasses.RunSQLCommand("grant insert on " + dr["tabell"].ToString() + "_LOG to " + drRole["rolle_navn"].ToString());
					if(errorText != "OK") {
						DevExpress.XtraEditors.XtraMessageBox.Show(errorText);
					}
				}
			}
			// Lag/oppdater triggeren på nytt
			if(dr["createtriggercommand"].ToString().Length > 0) {
				errorText = HelpClasses.RunSQLCommand(dr["createtriggercommand"].ToString());
				if(errorText != "OK") {
					DevExpress.XtraEditors.XtraMessageBox.Show(errorText);
				}
			}
			// Opprett trigger for datakolonner
			if(dr["createcolumntriggercommand"].ToString().Length > 0) {
				errorText = HelpClasses.RunSQLCommand(dr["createcolumntriggercommand"].ToString());
				if(errorText != "OK") {
					DevExpress.XtraEditors.XtraMessageBox.Show(errorText);
				}
			}
			// Sjekke status etter kjøring
			UpdateRow(dr);
		}
		/// <summary>
		/// Re-queries this one table with GetSqlCommand. With no rows, meaning there is still no
		/// _LOG table, nothing in the row changes, not even the scripts.
		/// </summary>
		private void UpdateRow(DataRow dr)
		{
			DataTable dt = HelpClasses.GetDataTable(GetSqlCommand(dr["tabell"].ToString()));
			if(dt.Rows.Count > 0) {
				dr["createtablecommand"] = CreateTableCommand(dr["tabell"].ToString());
				dr["addmissingcolumnscommands"] = CreateMissingColumnsCommands(dr["tabell"].ToString());
				dr["createtriggercommand"] = CreateAllTableLogTriggerCommand(dr["tabell"].ToString());
				dr["createcolumntriggercommand"] = CreateFieldLogTriggerCommand(dr["tabell"].ToString(), true);
				// Several rows mean several triggers on the table. One grid row cannot hold them,
				// so the trigger details are left untouched and the user is told to reopen the screen.
				if(dt.Rows.Count > 1) {
					DevExpress.XtraEditors.XtraMessageBox.Show("Du må starte skjermbildet på nytt for å se endringene");
					return;
				}
				// Only reached with exactly one row, so the first row is the only trigger on the
				// table.
				dr["loggtabell"] = dt.Rows[0]["loggtabell"];
				dr["triggernavn"] = dt.Rows[0]["triggernavn"];
				dr["triggertype"] = dt.Rows[0]["triggertype"];
				dr["triggerevent"] = dt.Rows[0]["triggerevent"];
			}
		}
		/// <summary>
		/// Cuts the text at each semicolon and trims the parts, dropping the semicolons. For
		/// example, "\r\nALTER A;\r\nALTER B;" gives ["ALTER A", "ALTER B"]; the empty rest after
		/// the last semicolon is not added. Null or empty input gives an empty list.
		/// </summary>
		public List<string> SplitColumnsMissingCommands(string missingColumnsCommands)
		{
			List<string> returnList = new List<string>();
			if(missingColumnsCommands != null && missingColumnsCommands.Length > 0) {
				string myCommand = missingColumnsCommands;
				int commandPos = myCommand.IndexOf(";");
				while(commandPos > -1)
				{
					returnList.Add(myCommand.Substring(0, commandPos).Trim());
					myCommand = myCommand.Substring(commandPos + 1);
					commandPos = myCommand.IndexOf(";");
				}
				if(myCommand.Length > 0) {
					returnList.Add(myCommand.Trim());
				}
			}
			return returnList;
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on an explicit Dispose, not from the finalizer
			// path.
			if( disposing )
				if (components != null) 
					components.Dispose();
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.repositoryItemMemoEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
			this.repositoryItemMemoEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
			this.repositoryItemMemoEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.lookUpEditNewTable = new DevExpress.XtraEditors.LookUpEdit();
			this.gridControl1 = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colLoggTabell = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTabell = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTriggerNavn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTriggerType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTriggerEvent = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colCreateTableCommand = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colAddMissingColumnsCommands = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colCreateTriggerCommand = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colCreateColumnTriggerCommand = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemMemoEdit5 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
			this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lookUpEditNewTable.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// repositoryItemMemoEdit2
			// 
			this.repositoryItemMemoEdit2.Name = "repositoryItemMemoEdit2";
			// 
			// repositoryItemMemoEdit3
			// 
			this.repositoryItemMemoEdit3.Name = "repositoryItemMemoEdit3";
			// 
			// repositoryItemMemoEdit4
			// 
			this.repositoryItemMemoEdit4.Name = "repositoryItemMemoEdit4";
			// 
			// panelControl1
			// 
			this.panelControl1.Controls.Add(this.simpleButton2);
			this.panelControl1.Controls.Add(this.simpleButton1);
			this.panelControl1.Controls.Add(this.labelControl1);
			this.panelControl1.Controls.Add(this.lookUpEditNewTable);
			this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelControl1.Location = new System.Drawing.Point(0, 0);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(1855, 66);
			this.panelControl1.TabIndex = 0;
			// 
			// simpleButton2
			// 
			this.simpleButton2.Location = new System.Drawing.Point(577, 20);
			this.simpleButton2.Name = "simpleButton2";
			this.simpleButton2.Size = new System.Drawing.Size(331, 23);
			this.simpleButton2.TabIndex = 3;
			this.simpleButton2.Text = "Lag/oppdater loggtabell og trigger for valgt rad";
			this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click);
			// 
			// simpleButton1
			// 
			this.simpleButton1.Location = new System.Drawing.Point(245, 20);
			this.simpleButton1.Name = "simpleButton1";
			this.simpleButton1.Size = new System.Drawing.Size(129, 23);
			this.simpleButton1.TabIndex = 2;
			this.simpleButton1.Text = "Legg til tabell";
			this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(12, 25);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(46, 13);
			this.labelControl1.TabIndex = 1;
			this.labelControl1.Text = "Ny tabell:";
			// 
			// lookUpEditNewTable
			// 
			this.lookUpEditNewTable.Location = new System.Drawing.Point(88, 22);
			this.lookUpEditNewTable.Name = "lookUpEditNewTable";
			this.lookUpEditNewTable.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
									new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.lookUpEditNewTable.Properties.DisplayMember = "TABLE_NAME";
			this.lookUpEditNewTable.Properties.NullText = "";
			this.lookUpEditNewTable.Properties.ValueMember = "TABLE_NAME";
			this.lookUpEditNewTable.Size = new System.Drawing.Size(133, 20);
			this.lookUpEditNewTable.TabIndex = 0;
			// 
			// gridControl1
			// 
			this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControl1.Location = new System.Drawing.Point(0, 66);
			this.gridControl1.MainView = this.gridView1;
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
									this.repositoryItemMemoEdit1,
									this.repositoryItemMemoEdit5});
			this.gridControl1.Size = new System.Drawing.Size(1855, 1026);
			this.gridControl1.TabIndex = 1;
			this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
									this.gridView1});
			// 
			// gridView1
			// 
			this.gridView1.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.gridView1.Appearance.FocusedRow.Options.UseBackColor = true;
			this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
									this.colLoggTabell,
									this.colTabell,
									this.colTriggerNavn,
									this.colTriggerType,
									this.colTriggerEvent,
									this.colCreateTableCommand,
									this.colAddMissingColumnsCommands,
									this.colCreateTriggerCommand,
									this.colCreateColumnTriggerCommand});
			this.gridView1.GridControl = this.gridControl1;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsBehavior.ReadOnly = true;
			this.gridView1.OptionsView.ColumnAutoWidth = false;
			this.gridView1.RowHeight = 90;
			// 
			// colLoggTabell
			// 
			this.colLoggTabell.Caption = "Loggtabell";
			this.colLoggTabell.FieldName = "loggtabell";
			this.colLoggTabell.Name = "colLoggTabell";
			this.colLoggTabell.Visible = true;
			this.colLoggTabell.VisibleIndex = 1;
			this.colLoggTabell.Width = 131;
			// 
			// colTabell
			// 
			this.colTabell.Caption = "Tabell";
			this.colTabell.FieldName = "tabell";
			this.colTabell.Name = "colTabell";
			this.colTabell.Visible = true;
			this.colTabell.VisibleIndex = 0;
			this.colTabell.Width = 148;
			// 
			// colTriggerNavn
			// 
			this.colTriggerNavn.Caption = "Triggernavn";
			this.colTriggerNavn.FieldName = "triggernavn";
			this.colTriggerNavn.Name = "colTriggerNavn";
			this.colTriggerNavn.Visible = true;
			this.colTriggerNavn.VisibleIndex = 2;
			this.colTriggerNavn.Width = 168;
			// 
			// colTriggerType
			// 
			this.colTriggerType.Caption = "Triggertype";
			this.colTriggerType.FieldName = "triggertype";
			this.colTriggerType.Name = "colTriggerType";
			this.colTriggerType.Visible = true;
			this.colTriggerType.VisibleIndex = 3;
			this.colTriggerType.Width = 157;
			// 
			// colTriggerEvent
			// 
			this.colTriggerEvent.Caption = "Triggerhendelse";
			this.colTriggerEvent.FieldName = "triggerevent";
			this.colTriggerEvent.Name = "colTriggerEvent";
			this.colTriggerEvent.Visible = true;
			this.colTriggerEvent.VisibleIndex = 4;
			this.colTriggerEvent.Width = 174;
			// 
			// colCreateTableCommand
			// 
			this.colCreateTableCommand.Caption = "Kommando for å lage loggtabell";
			this.colCreateTableCommand.ColumnEdit = this.repositoryItemMemoEdit2;
			this.colCreateTableCommand.FieldName = "createtablecommand";
			this.colCreateTableCommand.Name = "colCreateTableCommand";
			this.colCreateTableCommand.Visible = true;
			this.colCreateTableCommand.VisibleIndex = 5;
			this.colCreateTableCommand.Width = 250;
			// 
			// colAddMissingColumnsCommands
			// 
			this.colAddMissingColumnsCommands.Caption = "Kommandoer for å legge til manglende kolonner";
			this.colAddMissingColumnsCommands.ColumnEdit = this.repositoryItemMemoEdit3;
			this.colAddMissingColumnsCommands.FieldName = "addmissingcolumnscommands";
			this.colAddMissingColumnsCommands.Name = "colAddMissingColumnsCommands";
			this.colAddMissingColumnsCommands.Visible = true;
			this.colAddMissingColumnsCommands.VisibleIndex = 6;
			this.colAddMissingColumnsCommands.Width = 205;
			// 
			// colCreateTriggerCommand
			// 
			this.colCreateTriggerCommand.Caption = "Kommando for å opprette trigger";
			this.colCreateTriggerCommand.ColumnEdit = this.repositoryItemMemoEdit4;
			this.colCreateTriggerCommand.FieldName = "createtriggercommand";
			this.colCreateTriggerCommand.Name = "colCreateTriggerCommand";
			this.colCreateTriggerCommand.Visible = true;
			this.colCreateTriggerCommand.VisibleIndex = 7;
			this.colCreateTriggerCommand.Width = 348;
			// 
			// colCreateColumnTriggerCommand
			// 
			this.colCreateColumnTriggerCommand.Caption = "Kommando for å opprette trigger for kolonner";
			this.colCreateColumnTriggerCommand.ColumnEdit = this.repositoryItemMemoEdit5;
			this.colCreateColumnTriggerCommand.FieldName = "createcolumntriggercommand";
			this.colCreateColumnTriggerCommand.Name = "colCreateColumnTriggerCommand";
			this.colCreateColumnTriggerCommand.Visible = true;
			this.colCreateColumnTriggerCommand.VisibleIndex = 8;
			this.colCreateColumnTriggerCommand.Width = 250;
			// 
			// repositoryItemMemoEdit5
			// 
			this.repositoryItemMemoEdit5.Name = "repositoryItemMemoEdit5";
			// 
			// repositoryItemMemoEdit1
			// 
			this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
			// 
			// LogAdmin
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1855, 1092);
			this.Controls.Add(this.gridControl1);
			this.Controls.Add(this.panelControl1);
			this.Name = "LogAdmin";
			this.Text = "LogAdmin";
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			this.panelControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.lookUpEditNewTable.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
