/*
 * Maintains one category of code tables in a grid form, and runs several bulk database jobs from
 * the grid toolbar. The constructor loads the data and builds a master grid, plus detail grids for
 * some categories, all on one shared DataSet. Save posts every grid, fills keys and derived
 * columns on added rows, then saves inside a transaction on activeconn. Toolbar events rebuild
 * standard tasks from an imported database file, derive object groups from those tasks, reset a
 * table to its script, or regrant table privileges on a BackgroundWorker. Shared fields pass flags
 * and options between these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using WelriLix;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using QuadaNix.Dialogbilder;

namespace QuadaNix
{
  /// <summary>
  /// Form for one code category. s_category decides the data filter, the grid layout name, the
  /// detail tables and which extra grid handlers are attached. It works through the base-class
  /// members dbval_object, formactiveconn and FormDataSet.
  /// </summary>
  public class cISYCodeForm : cForm
  {

    #region Variable and Object Declarations
    /// <summary>
    /// Connection passed in by the caller. Save begins, commits and rolls back its transactions
    /// here, and ResetToDefault checks it for a development database; the bulk jobs use
    /// formactiveconn instead.
    /// </summary>
    private DatabaseHandler activeconn;
    /// <summary>
    /// The form's DataSet, taken from FormDataSet. Every grid is built on this same instance by
    /// ref, so master and detail tables sit side by side, and Save inspects it for added rows.
    /// </summary>
    private DataSet ds_object;
    /// <summary>
    /// Every grid of the form: the master at index 0, then one detail grid per entry of a_tables in
    /// order. PostData walks this list so pending edits in all grids are posted before saving.
    /// </summary>
    private ArrayList a_detgrids;
    /// <summary>
    /// Set true when the master grid reports a deleted row; reset to false after Save commits.
    /// </summary>
    private bool b_gridviewisdirty;
    /// <summary>
    /// Result flag of GenerateTaskFromStandard. It is cleared at the start of that method and set
    /// only after all four tables are inserted; the GenSkjFromStd branch commits on true and rolls
    /// back on false.
    /// </summary>
    private bool b_taskgenerated;
    /// <summary>
    /// Node type of the opened node. ResetToDefault passes it to dbval_object.GetData to reload
    /// after the table script has run.
    /// </summary>
    private string s_codetype;
    /// <summary>
    /// Category as passed in. The constructor compares it after ToUpper; the editor and cell-change
    /// handlers compare it exactly as given.
    /// </summary>
    private string s_category;
    /// <summary>
    /// Master grid. Its binding source is handed to each detail grid, and its main view gets extra
    /// handlers for some categories.
    /// </summary>
    private cJTDetailGridControl gridC_master;
    /// <summary>
    /// Holds only the detail grid created last; with two detail tables the first one is reachable
    /// only through a_detgrids.
    /// </summary>
    private cJTDetailGridControl gridC_detail;
    /// <summary>
    /// Group box that fills the form and hosts either the master grid alone or the splitter with
    /// master and details.
    /// </summary>
    private cJTGroupControl grp;
    /// <summary>
    /// Worker option set by UpdateTablePriv. When true, RunUpdate first revokes every grant on the
    /// owner's tables before granting again.
    /// </summary>
    private bool b_revoke;
    /// <summary>
    /// Worker option: when true, the grant setup is read from the database given in the logon
    /// dialog instead of the active one.
    /// </summary>
    private bool b_otherdb;
    /// <summary>
    /// Worker option: grant only for owner tables that have no privileges yet. When set,
    /// UpdateTablePriv never asks about revoking.
    /// </summary>
    private bool b_updateonlymissing;
    /// <summary>
    /// One matrix row while its cells are collected: i_row is the matrix row number, s_value the
    /// text of column 1 and s_text the text of column 2. Being a value type, a copy taken from a
    /// Hashtable must be written back after each change.
    /// </summary>
    private struct s_matvalues
    {
      public int i_row;
      public string s_value;
      public string s_text;
    };

    #endregion

    /// <summary>
    /// Loads the category's data, then builds the grids on the loaded DataSet. Categories that have
    /// detail tables get a vertical splitter with the master above and the detail grid or tab pages
    /// below; all others show the master grid alone. For ISYKODE_STDSKJ, data is fetched only when
    /// the node's ObjectCategory is STD_TASKTYPE, otherwise nothing is loaded.
    /// </summary>
    public cISYCodeForm(DatabaseHandler conn, cNodeType jtnode, string s_category_in, string s_jobevent)
      : base(conn, jtnode, s_category_in, s_jobevent)
    {
      s_category = s_category_in;
      activeconn = conn;
      this.FormObjectID = jtnode.NodeCode;
      string s_objectid = jtnode.NodeCode;
      a_detgrids = new ArrayList();

      // for standard skjøtsel hentes bare data for valgt node
      if (s_category.ToUpper() == "ISYKODE_STDSKJ")
      {
        if (jtnode.ObjectCategory == "STD_TASKTYPE")
        {
          // The node code goes through SqlValue before it is quoted; e.g. code ZK2 gives where
          // parent_code = 'ZK2'.
          dbval_object.GetData(" where parent_code = '" + SqlValue(jtnode.NodeCode) + "'");
        }
      }
      else
      {
        // Every other category passes '%' and so loads without a filter.
        dbval_object.GetData("%");
      }

      string s_xmlname_master = s_category;

      // Categories starting with ISYKODE and ending with STD share the JTPARAMETERS grid layout;
      // ISYKODE_STDSKJ does not end with STD and keeps its own layout name.
      if (s_category.StartsWith("ISYKODE") && s_category.EndsWith("STD"))
        s_xmlname_master = "JTPARAMETERS";
      s_codetype = jtnode.NodeType;
      ds_object = FormDataSet;

      grp = new cJTGroupControl();
      grp.Dock = DockStyle.Fill;
      grp.Text = " " + cJTApplicationText.GetMenuText("CODESFOR") + " " + jtnode.NodeName;

      XtraUserControl viewparent = new XtraUserControl();
      // The master grid receives ds_object by reference; the width 815 and the viewparent bounds
      // set below only apply until the parent is docked to fill.
      gridC_master = new cJTDetailGridControl(activeconn, ref ds_object, s_objectid, s_category, "", s_xmlname_master, false, 815, false, ref viewparent);
      gridC_master.Dock = DockStyle.Fill;
      gridC_master.DBValObject = dbval_object;
      // Row changes drive the RTF post-and-load in gridC_master_jtgridrowchanged; toolbar clicks
      // drive the bulk jobs in gridC_master_jttoolbarclicked.
      gridC_master.jtgridrowchanged += new EventHandler(gridC_master_jtgridrowchanged);
      gridC_master.jttoolbarclicked += new EventHandler(gridC_master_jttoolbarclicked);
      viewparent.Left = 10;
      viewparent.Top = 30;
      viewparent.Width = 820;
      viewparent.Height = 370;
      a_detgrids.Add(gridC_master);
      // Detail table names for the category, in the order they become tabs. ISYKODE_CCQAPROFILE
      // and ISYKODE_T280UTVIKLINGSSAKART get two tables and therefore tab pages, the other listed
      // categories get one, and an empty list means the master grid stands alone.
      List<string> a_tables = new List<string>();
      if (s_category.ToUpper() == "ISYKODE_OBJGRP")
        a_tables.Add("ISYKODE_OBJGRPTYPE");
      else if (s_category.ToUpper() == "ISYKODE_STDSKJ")
        a_tables.Add("ISYKODE_STDSKJDET");
      else if (s_category.ToUpper() == "STD_TASKPROC")
        a_tables.Add("STD_TASKPROC_DET");
      else if (s_category.ToUpper() == "ISYKODE_CCQAPROFILE")
      {
        a_tables.Add("ISYKODE_CCQAPROFDET");
        a_tables.Add("ISYKODE_CCASTCLSQA");
      }
      else if (s_category.ToUpper() == "ISYKODE_T280UTVIKLINGSSAKART")
      {
        // status og detaljert informasjon
        a_tables.Add("ISYKODE_T281UTVIKLINGSSTATUS");
        a_tables.Add("ISYKODE_T284UTVIKLINGSSAKDET");
      }
      else if (s_category.ToUpper() == "ISYKODE_MWOPROCPLAN")
      {
        a_tables.Add("ISYKODE_MWOPLANPER");
      }
      // renhold: timer og prosent regnes om når en av verdiene endres
      if (s_category.ToUpper() == "ISYKODE_RENHOLDERKODE") 
      {
         (gridC_master.MainView as GridView).CellValueChanged += new CellValueChangedEventHandler(GridView_CellValueChanged);
      }

      //Batchmanipulering av grunnkode, parameter/grunneierkode kan ikke endres
      if (s_category.ToUpper() == "ISYKODE_PROGROUNDKODE")
      {
        (gridC_master.MainView as GridView).ShowingEditor += new CancelEventHandler(GridView_ShowingEditor);        
      }


      // With details, the master goes into the top panel with the splitter at 500 pixels and the
      // details into the bottom panel. A single detail is placed straight in an XtraUserControl;
      // two or more get one tab page each, titled with the user-message text for the table name.
      if (a_tables.Count > 0)
      {
        viewparent.Height = 345;
        cJTSplitContainerControl spc = new cJTSplitContainerControl();
        spc.Horizontal = false;
        spc.Dock = DockStyle.Fill;
        spc.SplitterPosition = 500;
        grp.Controls.Add(spc);
        viewparent.Dock = DockStyle.Fill;
        spc.Panel1.Controls.Add(viewparent);
        XtraUserControl detailparent = null;
        cJTXtraTabControl gridtabs = null;
        if (a_tables.Count > 1)
        {
          gridtabs = new cJTXtraTabControl();
          gridtabs.Dock = DockStyle.Fill;
          spc.Panel2.Controls.Add(gridtabs);
        }
        else
        {
          detailparent = new XtraUserControl();
          detailparent.Left = viewparent.Left;
          // These bounds would place the detail below the master, but Dock = Fill set a few lines
          // later lets the panel decide its size.
          detailparent.Top = viewparent.Top + viewparent.Height + 15;
          detailparent.Width = viewparent.Width;
          detailparent.Height = viewparent.Height;
          detailparent.Dock = DockStyle.Fill;
          spc.Panel2.Controls.Add(detailparent);
        }

        foreach (string s_detailtable in a_tables)
        {
          if (gridtabs != null) //Hvis det er flere tabeller legges dette i en tab
          {
            cJTXtraTabPage tabpage = new cJTXtraTabPage();
            tabpage.Text = cJTApplicationText.GetUserMessage(s_detailtable);
            gridtabs.TabPages.Add(tabpage);
            XtraUserControl viewparenttab = new XtraUserControl();
            viewparenttab.Dock = DockStyle.Fill;
            tabpage.Controls.Add(viewparenttab);
            detailparent = viewparenttab;
          }
          // Each detail grid gets the master's GridBindingSource together with its own table name,
          // and it uses the same ds_object and dbval_object as the master.
          gridC_detail = new cJTDetailGridControl(activeconn, ref ds_object, s_objectid, s_detailtable, "", s_detailtable, false, 815, false, ref detailparent, gridC_master.GridBindingSource, s_detailtable);
          gridC_detail.Dock = DockStyle.Fill;
          gridC_detail.DBValObject = dbval_object;
          gridC_detail.jttoolbarclicked += new EventHandler(gridC_detail_jttoolbarclicked);
          a_detgrids.Add(gridC_detail);
        }
      }
      else
      {
        viewparent.Dock = DockStyle.Fill;
        grp.Dock = DockStyle.Fill;
        grp.Controls.Add(viewparent);
      }
      // The group box is the only control added to the form itself; all grids sit inside it.
      base.Controls.Add(grp);
    }
    
    #region Public Method
    /// <summary>
    /// Henter data på nytt for angitt liste
    /// </summary>
    /// <param name="listType"></param>
    public void UpdateData(string listType)
    {
        // Only the ISYKODE_LEACPI list is refreshed; any other list type is ignored. The leacpi
        // rows are cleared first, then every row is fetched again with '%'.
        if (listType == "ISYKODE_LEACPI")
        {
            dbval_object.DSObject.Tables["leacpi"].Rows.Clear();
            dbval_object.GetData("%");
        }
    }
    #endregion

    #region EventHandling
    // Nye rader: første kolonne kan ikke endres. Eksisterende rader: de seks første kolonnene kan ikke endres
    private void GridView_ShowingEditor(object sender, CancelEventArgs e)
    {
      // Only the ISYKODE_PROGROUNDKODE grid is restricted. The constructor attaches this handler
      // only for that category, and this exact comparison repeats the check.
      if (s_category != "ISYKODE_PROGROUNDKODE")
        return;

      GridView View = sender as GridView;
      DataRow currentRow = View.GetDataRow(View.FocusedRowHandle);
      // && binds before ||, so this reads (row present and Added) or (row present and Detached). A
      // new or detached row may edit every column except the first. An existing row, or a focused
      // handle with no DataRow, falls to the else branch, where columns 0 to 5 are locked.
      if (currentRow != null && currentRow.RowState == DataRowState.Added || currentRow != null && currentRow.RowState == DataRowState.Detached) 
      {
        if (View.FocusedColumn == View.Columns[0])
        {
          // Cancelling ShowingEditor keeps the cell read-only for this focus; the rule is checked
          // again each time an editor is about to open.
          e.Cancel = true;          
        }
      }
      else if (View.FocusedColumn == View.Columns[0] || View.FocusedColumn == View.Columns[1] ||
        View.FocusedColumn == View.Columns[2] || View.FocusedColumn == View.Columns[3] ||
        View.FocusedColumn == View.Columns[4] || View.FocusedColumn == View.Columns[5])
      {
        e.Cancel = true;
      }
    }

        /// <summary>
        /// Keeps three linked values consistent: emp_work_pct, emp_week_hours and emp_year_hours,
        /// using the parameters WorkingHoursPrWeek and WorkingWeeksPrYear. Whichever column is
        /// edited, the other two are recomputed from it. The casts require the edited value to be a
        /// boxed double. Example with 37.5 hours and 46 weeks: entering 80 percent gives 30 week
        /// hours and 1380 year hours, and entering 1380 year hours gives 30 and 80 back.
        /// </summary>
        private void GridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
    {
        if (s_category != "ISYKODE_RENHOLDERKODE")
            return;

        // Both parameters are read again on every cell change, so a changed setting applies to the
        // next edit.
        string workingHours = cStartData.GetJTParameter("WorkingHoursPrWeek");
        string workingWeeks = cStartData.GetJTParameter("WorkingWeeksPrYear");
        double workingHoursPrWeek = FDVLib.Extensions.ConvertStringIndependentlyToDouble(workingHours); //timer i uke som er hentet fra jtparameter
        double workingWeeksPrYear = FDVLib.Extensions.ConvertStringIndependentlyToDouble(workingWeeks); //uker pr år fra jtparameter

        DataRow currentRow = (DataRow)e.Column.View.GetDataRow(e.RowHandle);

        if (e.Column.FieldName == "emp_work_pct") //hvis editert feltet "gjelder"
        {
            // Percent to hours: 37.5 * (80 / 100) = 30 hours a week, and 30 * 46 = 1380 hours a
            // year.
            double weekhours = workingHoursPrWeek * ((Double)e.Value / 100); //ny verdi på gjelder feltet * timer i uken
            double yearhours = weekhours * workingWeeksPrYear; //andelen av årstimene 

            currentRow["emp_week_hours"] = weekhours;
            currentRow["emp_year_hours"] = yearhours;
        }
        else if (e.Column.FieldName == "emp_week_hours") //hvis editert feltet "annet tilgj tim pr uke
        {
            double yearhours = ((Double)e.Value * workingWeeksPrYear); //andelen av årstimene 
            // Week hours back to percent: 30 / 37.5 * 100 = 80. With a zero hours-per-week
            // parameter this double division gives infinity or NaN rather than throwing.
            double yearPerc = ((Double)e.Value / workingHoursPrWeek) * 100; // ny verdi delt på uketimer fra jt parameter

            currentRow["emp_work_pct"] = yearPerc;
            currentRow["emp_year_hours"] = yearhours;
        }
        else if (e.Column.FieldName == "emp_year_hours") //hvis editert feltet "Annet tilg. Tim pr år"
        {
            // Year hours are first spread over the weeks and then turned into a percent: 1380 / 46
            // = 30, and 30 / 37.5 * 100 = 80.
            double newWeekHours = ((Double)e.Value / workingWeeksPrYear); //ny verdi på årstimene/uker pr år 
            double newWorkPerc = (newWeekHours / workingHoursPrWeek) * 100;// prosent av ny verdi timene pr uke delt på timer i uken fra jt param
            currentRow["emp_work_pct"] = newWorkPerc;
            currentRow["emp_week_hours"] = newWeekHours;
        }        
     }


    private void gridC_detail_jttoolbarclicked(object sender, System.EventArgs e)
    {
      try
      {
        string s_jobevent = ((cJTEventArgs)e).EventType;
        if (s_jobevent.IndexOf("EditMatrices") > -1)
        {
          cNodeType jtn = gridC_detail.FocusedRowNode;
          if (jtn.NodeRow != null && jtn.NodeRow["fieldtype"].ToString() == "COMBOBOX")
          {
          }
        }
      }
      catch (DatabaseException jte)
      {
        FDVUserMessage.cUserMessage.ShowMessage(jte.DatabaseMessage);
      }
      catch (Exception exc)
      {
        FDVUserMessage.cUserMessage.ShowMessage(exc.Message);
      }

    }


    /// <summary>
    /// Dispatches master toolbar events by substring match on EventType, so the first branch whose
    /// text occurs in the event name wins; only the two privilege events compare exactly. Any
    /// DatabaseException or other exception from a branch rolls back formactiveconn and shows its
    /// message.
    /// </summary>
    private void gridC_master_jttoolbarclicked(object sender, System.EventArgs e)
    {
      // Holds the text of the last database call; any value other than OK is turned into a
      // DatabaseException and ends up in the catch below.
      string s_return = "OK";
      try
      {
        cJTEventArgs je = (cJTEventArgs)e;
        if (je.EventType.IndexOf("GenSkjFromStd") > -1)
        {
          // Regeneration is limited to the schema owner; the user name and the owner are compared
          // case-insensitively.
          if (cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper())
          {

            string yesNo = "";
            cJTWarning ofrm = new cJTWarning("Vil du generere standard skjøtselsbeskrivelse på nytt. Standardoppgavene som er definert i systemet kan bli endret hvis dette gjøres.", cJTApplicationText.GetUserMessage("YES"), cJTApplicationText.GetUserMessage("NO"), cFDVImageRes.GetJTImage("DeleteLarge"));
            // Only the OK result of the warning dialog counts as yes; closing it any other way
            // cancels.
            if (ofrm.ShowDialog() == DialogResult.OK)
              yesNo = "Yes";
            else
              yesNo = "No";

            if (yesNo == "Yes")
            {
              // The deletes below and GenerateTaskFromStandard run in this transaction, so they
              // can be undone when the import fails or is cancelled.
              formactiveconn.BeginTransaction();

              // tømmer klassene før sletting og oppretting

              foreach (DataTable dt in dbval_object.DSObject.Tables)
                dt.Clear();

              // Each table is copied to a _temp table before its generated rows are deleted. The
              // previous copy is dropped first so the new one can be created under the same name;
              // the copies stay until the next run.
              HelpClasses.RunSQLCommand("drop table std_taskproc_det_values_temp");             // må slette denne hvis den finnes fra tidligere
              HelpClasses.RunSQLCommand("create table std_taskproc_det_values_temp as select * from std_taskproc_det_values");
              int i_rows = -1;
              // After clearing every local table, AcceptChanges leaves no pending row states in
              // the form's data while the database rows are replaced.
              dbval_object.DSObject.AcceptChanges();
              // Deletes go from values to details to tasks to task types, child tables first, and
              // remove only rows with created_from_ns = 'J'; rows users added themselves stay. The
              // import later inserts in the opposite order.
              formactiveconn.NewNonQueryCommand("delete from std_taskproc_det_values where taskproc_code in (select taskproc_code from std_taskproc where created_from_ns = 'J')");
              s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
              if (s_return != "OK")
                throw new DatabaseException(s_return);

              HelpClasses.RunSQLCommand("drop table std_taskproc_det_temp");           // må slette denne hvis den finnes fra tidligere
              HelpClasses.RunSQLCommand("create table std_taskproc_det_temp as select * from std_taskproc_det");
              formactiveconn.NewNonQueryCommand("delete from std_taskproc_det where taskproc_code in (select taskproc_code from std_taskproc where created_from_ns = 'J')");
              s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
              if (s_return != "OK")
                throw new DatabaseException(s_return);

              HelpClasses.RunSQLCommand("drop table std_taskproc_temp");        // må slette denne hvis den finnes fra tidligere
              HelpClasses.RunSQLCommand("create table std_taskproc_temp as select * from std_taskproc");
              formactiveconn.NewNonQueryCommand("delete from std_taskproc where created_from_ns = 'J'");
              s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
              if (s_return != "OK")
                throw new DatabaseException(s_return);

              HelpClasses.RunSQLCommand("drop table std_tasktype_temp");         // må slette denne hvis den finnes fra tidligere
              HelpClasses.RunSQLCommand("create table std_tasktype_temp as select * from std_tasktype");
              formactiveconn.NewNonQueryCommand("delete from std_tasktype where created_from_ns = 'J'");
              s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
              if (s_return != "OK")
                throw new DatabaseException(s_return);


              // Imports the new standard into the open transaction and sets b_taskgenerated for
              // the decision below.
              GenerateTaskFromStandard();

              // The commit comes before the restore updates, so those updates run outside this
              // transaction and a failure there does not undo the import. An import that did not
              // finish rolls the deletes back.
              if (b_taskgenerated)
                formactiveconn.Commit();
              else
                formactiveconn.Rollback();

              // oppdater beskrivelser og lovsql og lignende som er endret
              HelpClasses.RunUpdateCommand("update std_taskproc_det s set def_value = (select def_value from std_taskproc_det_temp t where t.taskproc_code = s.taskproc_code and t.isyindex = s.isyindex)");
              // Each update copies one column back from the backup, matched on taskproc_code and
              // isyindex, so the old values of def_value, lovsql and object_task return to the
              // regenerated rows. A row with no match in the backup gets null, because the scalar
              // subquery returns no row.
              HelpClasses.RunUpdateCommand("update std_taskproc_det s set lovsql = (select lovsql from std_taskproc_det_temp t where t.taskproc_code = s.taskproc_code and t.isyindex = s.isyindex)");
              HelpClasses.RunUpdateCommand("update std_taskproc_det s set object_task = (select object_task from std_taskproc_det_temp t where t.taskproc_code = s.taskproc_code and t.isyindex = s.isyindex)");
              // The task-level columns stdtekst and quality_code are restored the same way,
              // matched on taskproc_code alone.
              HelpClasses.RunUpdateCommand("update std_taskproc s set stdtekst = (select stdtekst from std_taskproc_temp t where t.taskproc_code = s.taskproc_code)");
              HelpClasses.RunUpdateCommand("update std_taskproc s set quality_code = (select quality_code from std_taskproc_temp t where t.taskproc_code = s.taskproc_code)");
              // midlertidige tabeller slettes neste gang vi genererer

              if (cUserMessage.AskMessageYesNo("Vil også generere elementgrupper basert på den nye standarden", "ISY Park") == "Yes")
              {
                // Object groups are chained by calling this handler again with a made-up event;
                // that branch asks for its own owner check and confirmation before deleting.
                FDVSQL.cJTEventArgs je2 = new FDVSQL.cJTEventArgs();
                je2.EventType = "GenObjectGroupsFromStd";
                gridC_master_jttoolbarclicked(sender, je2);
              }
            }
          }
          else
          {
            cUserMessage.ShowMessage("Du må være innlogget som bruker " + cStartData.DBOwner + " for å utføre dette");
          }
          return;
        }
        else if (je.EventType.IndexOf("GenObjectGroupsFromStd") > -1)
        {
          // Same owner rule as the branch above. This branch opens no transaction of its own
          // before its deletes and inserts.
          if (cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper())
          {
            string yesNo = "";
            cJTWarning ofrm = new cJTWarning(cJTApplicationText.GetUserMessage("DELETESTD"), cJTApplicationText.GetUserMessage("YES"), cJTApplicationText.GetUserMessage("NO"), cFDVImageRes.GetJTImage("DeleteLarge"));
            if (ofrm.ShowDialog() == DialogResult.OK)
              yesNo = "Yes";
            else
              yesNo = "No";

            if (yesNo == "Yes")
            {
              // tømmer klassene før sletting og oppretting
              foreach (DataTable dt in dbval_object.DSObject.Tables)
                dt.Clear();

              int i_rows = -1;
              dbval_object.DSObject.AcceptChanges();
              // Only generated rows (genfromstd = 'J') are deleted: groups first, then types and
              // subgroups. GenerateObjectGroupsFromStandard recreates them right after.
              formactiveconn.NewNonQueryCommand("delete from objgrp where genfromstd = 'J'");
              s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
              if (s_return != "OK")
                throw new DatabaseException(s_return);

              formactiveconn.NewNonQueryCommand("delete from objgrptype where genfromstd = 'J'");
              s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
              if (s_return != "OK")
                throw new DatabaseException(s_return);

              formactiveconn.NewNonQueryCommand("delete from objsubgrp where genfromstd = 'J'");
              s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
              if (s_return != "OK")
                throw new DatabaseException(s_return);

              GenerateObjectGroupsFromStandard();

              // Reloads every row so the grids show the regenerated groups.
              dbval_object.GetData("%");
            }
          }
        }
        else if (je.EventType.IndexOf("LagSkjMal") > -1)
        {
          // Works on the focused master row; when no row is focused nothing happens.
          DataRow dr = (gridC_master.MainView as DevExpress.XtraGrid.Views.Grid.GridView).GetFocusedDataRow();
          if (dr != null)
          {
            string yesNo = "Yes";
            // Tasks not imported from the standard need confirmation; imported tasks open the
            // dialog directly with their taskproc_code.
            if (dr["created_from_ns"].ToString() != "J")
              yesNo = cUserMessage.AskMessageYesNo("Denne oppgaven er ikke hentet fra Norsk Standard - vil du allikevel bruke denne?", "ISY Park");
            if (yesNo == "Yes")
            {
              NyStandardParkOppgave dlg = new NyStandardParkOppgave(dr["taskproc_code"].ToString());
              dlg.ShowDialog();
              dlg.Dispose();
            }
          }
        }
        else if (je.EventType.IndexOf("ResetToDefault") > -1)
        {
          // første del av eventtype er ResetToDefault, andre del er tabell det skal overskrives med
          int pos = je.EventType.IndexOf("_");
          // EventType has the form ResetToDefault_<table>, and everything after the first
          // underscore is the table name; e.g. ResetToDefault_objgrptype gives objgrptype. With no
          // underscore, nothing is reset.
          if (pos > 0)
          {
            string s_tabletoreset = je.EventType.Substring(pos + 1);
            // The whole reset is skipped when IsNotDevelopmentDB returns false for activeconn.
            if (cStartData.IsNotDevelopmentDB(this.activeconn))
            {
              // The table name must exist in ds_object. Otherwise the indexer yields null, the
              // Rows access throws, and the catch rolls back and shows the message. Existing rows
              // are deleted and saved only after the user confirms.
              if (ds_object.Tables[s_tabletoreset].Rows.Count > 0)
              {
                if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("RESETTODEFAULTWARNING"), cStartData.JTAppMainName) == "Yes")
                {
                  foreach (DataRow dr in ds_object.Tables[s_tabletoreset].Rows)
                    dr.Delete();
                  dbval_object.Save();
                }
              }
              // kjører scriptet for tabellen for å fylle inn med base data.
              cJTDBUpdate jtupd = new cJTDBUpdate(cStartData.JTUser, cStartData.JTPwd, cStartData.JTDBName);
              // The script named after the table runs with the current user's credentials, whether
              // or not rows were deleted above, but only when the update connection reports OK;
              // the data is then reloaded with the node type.
              if (jtupd.DBStatus == "OK")
              {
                jtupd.ExecuteTextFile(s_tabletoreset);
                dbval_object.GetData(s_codetype);
              }
            }
          }
        }
        else if (je.EventType == "UpdateTabRolesDBPriv")
        {
          // Full regrant, with the option to revoke all existing grants first.
          UpdateTablePriv(false);
        }
        else if (je.EventType == "UpdateTabRolesDBPrivMissingTables")
        {
          // Regrant only for tables that have no privileges; no revoke is offered.
          UpdateTablePriv(true);
        }
      }
      catch (DatabaseException dbe)
      {
        this.formactiveconn.Rollback();
        cUserMessage.ShowMessage(dbe.DatabaseMessage);
      }
      catch (Exception exc)
      {
        this.formactiveconn.Rollback();
        cUserMessage.ShowMessage(exc.Message);
      }
    }

    /// <summary>
    /// Collects the options RunUpdate reads and starts it on a BackgroundWorker. The three flags
    /// and the other-database login are set here, before RunWorkerAsync, because the worker thread
    /// reads them. A new worker is created for each call, the progress window is shown before it
    /// starts, and bgw_konv_RunWorkerCompleted closes the window.
    /// </summary>
    private void UpdateTablePriv(bool b_missing)
    {
      b_updateonlymissing = b_missing;
      b_revoke = false;
      b_otherdb = false;
      if (!b_updateonlymissing)
        b_revoke = (cUserMessage.AskMessageYesNo("Vil du først fjerne alle nåværende rettigheter for tabeller?", "ISY DravoRia") == "Yes");
      // Another database is offered only when the Windows account name contains a fixed text. If
      // the logon dialog is not confirmed, b_otherdb stays false and the active database is used.
      if (WindowsIdentity.GetCurrent().Name.ToLower().Contains("fendarenad"))
      {
        if (cUserMessage.AskMessageYesNo("Vil du hente oppsett av rettigheter fra en annen database?", "ISY DravoRia") == "Yes")
        {
          // logg på annen database
          var logon = new LogonExternal();
          if (logon.ShowDialog() == DialogResult.OK)
          {
            otheruser = logon.Brukernavn;
            otherpwd = logon.Passord;
            otherdb = logon.Database;
            b_otherdb = true;
          }
        }
      }

      bgw_konv = new BackgroundWorker();
      bgw_konv.WorkerSupportsCancellation = true;
      bgw_konv.WorkerReportsProgress = true;

      bgw_konv.DoWork += new DoWorkEventHandler(bgw_konv_DoWork);
      bgw_konv.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_konv_RunWorkerCompleted);
      bgw_konv.ProgressChanged += new ProgressChangedEventHandler(bgw_konv_ProgressChanged);

      ShowProgressBar();
      bgw_konv.RunWorkerAsync();
    }

    /// <summary>
    /// Runs on the worker thread. Phase one, only when b_revoke is set, revokes every grant on the
    /// owner's tables and reports 1 to 100. Phase two issues GRANT statements built from
    /// isy_roller_tabeller and reports 101 to 200. Each failing statement is caught and the loop
    /// goes on, and the method always returns OK.
    /// </summary>
    private string RunUpdate()
    {
      bgw_konv.ReportProgress(0);

      int i_count = 0;
      int i_cur = 0;
      int i_percent = 1;

      // kjør revoke først
      if (b_revoke)
      {
        // Table names and grantees come from the data dictionary views dba_tables and
        // dba_tab_privs, for the owner name in upper case.
        DataTable dt = HelpClasses.GetDataTable("select table_name from dba_tables where owner = '" + SqlValue(cStartData.DBOwner.ToUpper()) +"' order by 1");
        i_count = dt.Rows.Count;
        i_cur = 0;
        i_percent = 1;
        foreach (DataRow dr in dt.Rows)
        {
          string s_table = dr[0].ToString();
          
          DataTable drrest = HelpClasses.GetDataTable("select grantee from dba_tab_privs where table_name = '" + SqlValue(s_table) + "' order by 1");
          foreach (DataRow drrest2 in drrest.Rows)
          {
            string s_rolename = drrest2[0].ToString();

            // One revoke per table and grantee, e.g. revoke all on T from R. An error is kept only
            // in s_return, and the loop moves on to the next grantee.
            string sql = "revoke all on " + s_table + " from " + s_rolename;
            string s_return = "OK";
            try
            {
              int i_out = 0;
              CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewNonQueryCommand(sql);
              s_return = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.ExecuteNonQuerySQL(ref i_out);
              if (s_return != "OK")
                throw new DatabaseException(s_return);
            }
            catch (DatabaseException dbe)
            {
              s_return = dbe.DatabaseMessage;
            }
            catch (Exception exc)
            {
              s_return = exc.Message;
            }
          }
          // Progress rises by one point when the share done passes the current point. With 400
          // tables, after 5 tables 5 / 400 * 100 = 1.25 is greater than 1, so 2 is reported.
          if ((((float)i_cur / (float)i_count) * 100) > i_percent)
          {
            i_percent++;
            bgw_konv.ReportProgress(i_percent);
          }
          i_cur++;
        }
      }

      // Grant rows come from the other database when it was chosen and its status is OK; if that
      // status is not OK, dh stays null. The GRANT statements themselves always run on the active
      // database.
      DatabaseHandler dh = null;
      if (b_otherdb)
      {
        var d = new DatabaseHandler(otheruser, otherdb, otherpwd, null, null);
        if (d.DatabaseStatus() == "OK")
        {
          dh = d;
        }
      }
      else
        dh = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler;

      DataTable dtroles = null;
      if (b_updateonlymissing)
      {
        // Missing-only mode looks for owner tables with no row in dba_tab_privs for that owner.
        // For each one, its rows from isy_roller_tabeller are appended to dtroles, which starts
        // from CreateDataTable.
        DataTable manglertabeller = HelpClasses.GetDataTable("select table_name from dba_tables where owner = '" + SqlValue(cStartData.DBOwner.ToUpper()) + "' and table_name not in (select table_name from dba_tab_privs where owner = '" + SqlValue(cStartData.DBOwner.ToUpper()) + "') order by 1");
        dtroles = HelpClasses.CreateDataTable("isy_roller_tabeller");

        foreach (DataRow dr in manglertabeller.Rows)
          HelpClasses.GetDataForTable(dh, ref dtroles, "select * from isy_roller_tabeller where tabell_navn = '" + SqlValue(dr[0].ToString()) + "'");
      }
      else
        dtroles = HelpClasses.GetDataTable(dh, "select * from isy_roller_tabeller");
      
      if (dtroles != null)
      {
        i_count = dtroles.Rows.Count;
        i_cur = 0;
        i_percent = 1;

        foreach (DataRow dr in dtroles.Rows)
        {
          string s_sql = "";
          // The text NULL in felt_navn means a grant on the whole table; anything else is put in
          // parentheses as a column list. Example: UPDATE, NAVN, T and R give GRANT UPDATE (NAVN)
          // ON T TO R.
          if (dr["felt_navn"].ToString() == "NULL")
            s_sql = "GRANT " + dr["rettighet"].ToString() + " ON " + dr["tabell_navn"].ToString() + " TO " + dr["rolle_navn"].ToString();
          else
            s_sql = "GRANT " + dr["rettighet"].ToString() + " (" + dr["felt_navn"].ToString() + ") ON " + dr["tabell_navn"].ToString() + " TO " + dr["rolle_navn"].ToString();

          string s_return = "OK";
          try
          {
            int i_out = 0;
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewNonQueryCommand(s_sql);
            s_return = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.ExecuteNonQuerySQL(ref i_out);
            if (s_return != "OK")
              throw new DatabaseException(s_return);
          }
          catch (DatabaseException dbe)
          {
            s_return = dbe.DatabaseMessage;
          }
          catch (Exception exc)
          {
            s_return = exc.Message;
          }
          if ((((float)i_cur / (float)i_count) * 100) > i_percent)
          {
            i_percent++;
            // Grant progress is offset by 100 so the handler can tell the two phases apart; e.g.
            // i_percent 40 is sent as 140 and shown as 40 % with the grant text.
            bgw_konv.ReportProgress(i_percent + 100);
          }
          i_cur++;
        }
      }
      return "OK";
    }

    /// <summary>
    /// Builds a window without control box, centred on the screen, with a marquee bar, a label for
    /// the phase text and a cancel button. Show keeps it modeless, so the UI thread stays free to
    /// handle the progress events.
    /// </summary>
    private void ShowProgressBar()
    {
      progrfrm = new XtraForm();
      this.progrfrm.ControlBox = false;
      this.progrfrm.MaximizeBox = false;
      this.progrfrm.MinimizeBox = false;
      this.progrfrm.StartPosition = FormStartPosition.CenterScreen;
      this.progrfrm.Size = new Size(500, 150);

      progrbar = new MarqueeProgressBarControl();
      progrbar.Location = new Point(10, 10);
      progrbar.Size = new Size(480, 30);
      this.progrfrm.Controls.Add(progrbar);

      progrlabel = new LabelControl();
      progrlabel.Location = new Point(10, 50);
      progrlabel.Font = cJTFonts.HeaderFont();
      progrlabel.Size = new Size(480, 30);
      this.progrfrm.Controls.Add(progrlabel);

      cancelbtn = new SimpleButton();
      cancelbtn.Location = new Point(150, 80);
      cancelbtn.Size = new Size(200, 30);
      cancelbtn.Text = "Avbryt";
      cancelbtn.Click += new EventHandler(cancelbtn_Click);
      this.progrfrm.Controls.Add(cancelbtn);
      this.progrfrm.Show();
    }

    /// <summary>
    /// Closes and disposes the window and clears all four references; called once the worker has
    /// completed, whether or not it failed.
    /// </summary>
    private void HideProgressBar()
    {
      this.progrfrm.Close();
      this.progrfrm.Dispose();
      this.progrfrm = null;
      this.progrbar = null;
      this.progrlabel = null;
      this.cancelbtn = null;
    }

    /// <summary>
    /// CancelAsync only sets the worker's CancellationPending flag.
    /// </summary>
    private void cancelbtn_Click(object sender, EventArgs e)
    {
      if (bgw_konv.WorkerSupportsCancellation)
      {
        // Cancel the asynchronous operation.
        bgw_konv.CancelAsync();
      }
    }

    private void UpdateProgress(string s_text)
    {
      this.progrlabel.Text = s_text;
    }

    /// <summary>
    /// Values up to 100 belong to the revoke phase; values from 101 to 200 belong to the grant
    /// phase after subtracting 100; anything higher leaves the label empty. BackgroundWorker raises
    /// this event on the thread that started it, so the label is set directly.
    /// </summary>
    private void bgw_konv_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      string s_progress = "";
      if (e.ProgressPercentage <= 100)
        s_progress = "Fjerner rettigheter for tabeller " + e.ProgressPercentage.ToString() + " % utført";
      else if (e.ProgressPercentage <= 200)
        s_progress = "Legger til rettigheter for tabeller " + (e.ProgressPercentage - 100).ToString() + " % utført";
      UpdateProgress(s_progress);
    }

    /// <summary>
    /// An exception thrown inside RunUpdate arrives here as e.Error and is shown in a message box;
    /// the window is hidden in every case.
    /// </summary>
    private void bgw_konv_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // First, handle the case where an exception was thrown.
      if (e.Error != null)
      {
        MessageBox.Show(e.Error.Message);
      }
      HideProgressBar();
    }

    /// <summary>
    /// Runs RunUpdate on a thread-pool thread; its returned string becomes e.Result.
    /// </summary>
    private void bgw_konv_DoWork(object sender, DoWorkEventArgs e)
    {
      e.Result = RunUpdate();
    }


    /// <summary>
    /// Denne prosedyren utføres når valgt rad i grid'n endres eller rad slettes
    /// eller en rad i RTFField endres ved trykk i link i grid'n
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void gridC_master_jtgridrowchanged(object sender, System.EventArgs e)
    {
      try
      {
        // A deleted row marks the grid dirty; the RTF handling below runs for every event type.
        if (((cJTEventArgs)e).EventType == "RowDeleted")
          b_gridviewisdirty = true;
        cDetPanel dp = this.gridC_master.GridControlDetPanel;
        if (dp != null && dp.RTFEditRibbonFields != null)
        {
          // EventParameter is the newly focused row and EventParameter2 the row being left, with
          // -1 meaning none. For each RTF editor, leaving a row begins a transaction and posts and
          // saves that row's format and text. Afterwards the editor loads the text of the new row.
          int i_row = System.Convert.ToInt32(((cJTEventArgs)e).EventParameter);
          int i_oldrow = System.Convert.ToInt32(((cJTEventArgs)e).EventParameter2);
          // der som det er en RTF- memofelt i gridView må posteres og hentes
          for (int i_rtfeditcounter = 0; i_rtfeditcounter < dp.RTFEditRibbonFields.Count; i_rtfeditcounter++)
          {
            cJTRichEditControlRibbon clsJTRTFContainer = (cJTRichEditControlRibbon)dp.RTFEditRibbonFields[i_rtfeditcounter];
            if (i_oldrow > -1)
            {
              formactiveconn.BeginTransaction();
              this.PostRTFFormat(clsJTRTFContainer, i_oldrow);
              this.SaveRTFText(clsJTRTFContainer, i_oldrow);
            }
            if (i_row > -1)
            {
              GetOneRTFFieldData(clsJTRTFContainer, i_row, "-1");
            }
          }
        }
      }
      catch (Exception exc)
      {
        cUserMessage.ShowMessage(exc.Message);
      }
    }

    #endregion

    #region Override Methods

    /// <summary>
    /// Denne prosedyren overskriver den arvede prosedyren fra basisklassen 
    /// og er den samme som denne, dog med noen områder spesielt for dette skjermbildet som for eksempel tabell og feltnavn
    /// </summary>
    public override bool Save()
    {
      // blank is the return value. It stays true when the save commits, and also when a language
      // table is skipped. It turns false on a missing privilege, a failed save or an exception.
      bool blank = true;
      string s_return = "OK";
      try
      {
        bool b_save = false;
        // Cleaning codes need the renhold update privilege, every other category the koder one;
        // without it a message is shown and false is returned.
        if (FormCategory == "ISYKODE_RENHOLDERKODE")
        {
            b_save = cStartData.CheckUpdatePriv("renhold");     // tilgang for renhold           
        }
        else
        {
                b_save = cStartData.CheckUpdatePriv("koder");
        }
        if (b_save)
        {
          activeconn.BeginTransaction();
          // PostData runs inside the transaction and before the added-row steps, so edits still
          // open in a grid reach the DataRows that are checked and saved.
          this.PostData();

          // When the first table is one of these four language tables, nothing is saved here and
          // s_return stays OK, so the empty transaction is committed and true is returned.
          if (ds_object != null && ds_object.Tables.Count > 0 && (ds_object.Tables[0].TableName.ToLower() == "engelsk" 
              || ds_object.Tables[0].TableName.ToLower() == "svensk"
              || ds_object.Tables[0].TableName.ToLower() == "dansk" 
              || ds_object.Tables[0].TableName.ToLower() == "spansk"))
          {
            // gjør ikke noe her. Har egen implementasjon.
          }
          else
          {
            //Sjekker om det finnes unike id'er som skal generes.
            if (ds_object.HasChanges(DataRowState.Added))
            {
              if (FormCategory == "ISYKODE_PROTRANSKATEGORI")
              {
                // The ?. operator yields null when the table is missing, and a null compared with
                // > 0 is false, so each block runs only when its table exists and has rows.
                if (ds_object.Tables["protranskategori"]?.Rows.Count > 0)
                {
                  SetKjopSalgForProtransKategori("protranskategori", "K");
                }
              }
              if (FormCategory == "ISYKODE_PROTRANSKATEGORIS")
              {
                if (ds_object.Tables["protranskategoris"]?.Rows.Count > 0)
                {
                  SetKjopSalgForProtransKategori("protranskategoris", "S");
                }
              }
              // This block is not tied to a category: any dataset with a filled progroundkode
              // table has its added rows checked and coded. A missing mandatory value throws
              // DatabaseException, which rolls back and shows MANDFIELDMISSING.
              if (ds_object.Tables["progroundkode"]?.Rows.Count > 0)
              {
                ValidateValuesAndSetProGroundCodeForNewProground();
              }
              if (ds_object.Tables["document_template"]?.Rows.Count > 0)
              {
                // Template ids are set before tag ids, because each tag id is generated within its
                // row's document_template_id.
                SetGeneratedIdsForAllAddedTableRows("document_template", "document_template_id");
              }
              if (ds_object.Tables["document_template_tag"]?.Rows.Count > 0)
              {
                SetGeneratedCombinedIdsForAllTableRows("document_template_tag", "tag_id");
              }
              if (FormCategory == "ISYKODE_CHECKLIST_ITEM")
              {
                if (ds_object.Tables["checklist_item"]?.Rows.Count > 0)
                {
                  SetChecklistItemIdForChecklistItem("checklist_item");
                }
              }
            }


            // The result is checked below: any text other than OK rolls back, and messages about
            // inserting null or failing to update are shown as missing key information.
            s_return = dbval_object.Save();
          }
        }
        else
        {
          cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
          blank = false;
        }
        if (s_return != "OK")
        {
          activeconn.Rollback();
          blank = false;
          if (s_return.ToLower().Contains("cannot insert null into") || s_return.ToLower().Contains("cannot update"))
            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("KeyInformationMissing"));
          else
            cUserMessage.ShowMessage(s_return, cStartData.JTFormTitle);
        }
        else
        {
          activeconn.Commit();
          b_gridviewisdirty = false;
        }
      }
      catch (DatabaseException dbe)
      {
        // Database errors roll back here; other exceptions go to the common ExceptionHandling, and
        // both make Save return false.
        activeconn.Rollback();
        blank = false;
        cUserMessage.ShowMessage(dbe.DatabaseMessage, cStartData.JTFormTitle);
      }
      catch (Exception exc)
      {
        blank = false;
        cUserMessage.ExceptionHandling(exc);
      }
      return blank;

    }

        #endregion

        #region PrivateMethods
        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; e.g. a'b
        /// becomes a''b. Null is returned as null.
        /// </summary>
        private static string SqlValue(string s_value)
        {
            return s_value == null ? null : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Only rows in the Added state are checked and given a code; stored rows keep theirs.
        /// </summary>
        private void ValidateValuesAndSetProGroundCodeForNewProground()
        {
            foreach (DataRow row in ds_object.Tables["progroundkode"].Rows)
            {
                if (row.RowState == DataRowState.Added)
                {
                    CheckMandatoryValuesInRow(row);
                    CreateProGroundCodeBasedOnProgroundNumbers(row);
                }
            }
        }

        /// <summary>
        /// Each added row gets its own number from a separate GenerateAutoId call; stored rows are
        /// never renumbered.
        /// </summary>
        private void SetGeneratedIdsForAllAddedTableRows(string tableName, string columnName)
        {
            foreach (DataRow row in ds_object.Tables[tableName].Rows)
            {
                if(row.RowState == DataRowState.Added)
                {
                    row[columnName] = GenerateAutoId(tableName, columnName);
                }
            }
        }

        private void SetGeneratedCombinedIdsForAllTableRows(string tableName, string columnName)
        {
            foreach (DataRow row in ds_object.Tables[tableName].Rows)
            {
                if (row.RowState == DataRowState.Added)
                {
                    // The id is generated within the part of the key given by the row's
                    // document_template_id. That value is written into the condition without
                    // quotes, e.g. where document_template_id = 12.
                    string combinedPrimaryKeyCondition = "where document_template_id = " + row["document_template_id"];
                    row[columnName] = HelpClasses.GenerateIdInCombinedPrimaryKey(tableName, columnName ,combinedPrimaryKeyCondition);
                }
            }
        }

        /// <summary>
        /// Writes kjopSalg into kjop_salg of every added row; Save passes K for protranskategori
        /// and S for protranskategoris.
        /// </summary>
        private void SetKjopSalgForProtransKategori(string tableName, string kjopSalg)
        {
            foreach (DataRow row in ds_object.Tables[tableName].Rows)
            {
                if (row.RowState == DataRowState.Added)
                {
                    row["kjop_salg"] = kjopSalg;
                }
            }
        }

        private void SetChecklistItemIdForChecklistItem(string tableName)
        {

            foreach (DataRow row in ds_object.Tables[tableName].Rows)
            {

                if (row.RowState == DataRowState.Added)
                {

                  int i_out = -1;
                  // Each added row takes the next value of checklist_item_id_seq, one sequence
                  // call per row.
                  CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NextSequenceId(ref i_out, "checklist_item_id_seq");
                  row["CHECKLIST_ITEM_ID"] = i_out;
                  // feilretting mtp NULL verdi på deactivated
                  if (row["deactivated"].ToString().Equals(""))
                  {
                    row["deactivated"] = 0;
                  }
                  // EndEdit closes any edit still open on the row, so the assigned id and
                  // deactivated value are in place for the save.
                  row.EndEdit();
                }
            }
        }

        /// <summary>
        /// Asks GetAutoNumber for the next number as text and requires it to parse as an int. Any
        /// other text throws, which Save reports through its general exception handler.
        /// </summary>
        private int GenerateAutoId(string tableName, string columnName)
        {
          string s_newidasstring = HelpClasses.GetAutoNumber(tableName, columnName, "", "", "");
          int i_newid;
          if (!Int32.TryParse(s_newidasstring, out i_newid))
          {
            throw new Exception(string.Format("Int32.TryParse could not parse '{0}' to an int.\n", s_newidasstring));
          }

          return i_newid;
        }

        /// <summary>
        /// sjekker at alle de mandatoryfelene har fått verdi, hvis ikke får man tilbakemelding i vindu
        /// </summary>
        /// <param name="row"></param>
        private void CheckMandatoryValuesInRow(DataRow row)
        {
            // Walks the master grid's columns, which requires every column's Tag to be a cControl.
            // Its FieldName selects the row value and MandatoryField the rule passed to
            // CheckMandatoryValue. The first failing column stops the check with a
            // DatabaseException.
            DevExpress.XtraGrid.Views.Base.ColumnView cv = (DevExpress.XtraGrid.Views.Base.ColumnView)gridC_master.MainView;
            for (int i = 0; i < cv.Columns.Count; i++)
            {
                cControl control = ((cControl)cv.Columns[i].Tag);
                if (dbval_object.CheckMandatoryValue(row[control.FieldName].ToString(), control.MandatoryField) != "OK")
                {
                    throw new DatabaseException(cJTApplicationText.GetUserMessage("MANDFIELDMISSING"));
                }
            }
        }

        /// <summary>
        /// Blander sammen komm, gnr, bnr, fnr og snr inn i et ProGroundNummer:
        /// komm-gnr/bnr/fnr/snr
        /// </summary>
        /// <param name="row"></param>
        private void CreateProGroundCodeBasedOnProgroundNumbers(DataRow row) 
        {
            // Example: komm 301, gnr 12, bnr 5, fnr empty and snr 3 give 301-12/5/0/3. Only fnr
            // and snr fall back to 0; gnr and bnr are used as they are, even when empty.
            string proNumbersPlusKom = row["komm"].ToString() + "-" + row["gnr"].ToString() + "/" + row["bnr"].ToString();

            string fnr = row["fnr"].ToString();
            string snr = row["snr"].ToString();

            // bruker 0 hvis feltet er tomt
            proNumbersPlusKom += "/" + (string.IsNullOrWhiteSpace(fnr) ? "0" : fnr);
            proNumbersPlusKom += "/" + (string.IsNullOrWhiteSpace(snr) ? "0" : snr);
            // setter sammensatt kode til grunns kode feltet
            row["proground_code"] = proNumbersPlusKom;
        }

        /// <summary>
        /// posterer alle detailgrids og avslutter redigering i alle tabeller
        /// </summary>
        private void PostData()
        {
            string s_dirtyview;

            // Every grid, master and details, first posts its pending edits to ds_object.
            for (int i = 0; i < a_detgrids.Count; i++)
            {
                ((cJTDetailGridControl)a_detgrids[i]).PostDataChanges();
            }

            // Then the binding manager of every table ends its current edit, so a row still being
            // edited is committed to its DataTable before Save looks for added rows.
            for (int i = 0; i < FormDataSet.Tables.Count; i++)
            {
                s_dirtyview = FormDataSet.Tables[i].TableName.ToString();  // sjekker alle ikke bare første. 
                this.BindingContext[FormDataSet, s_dirtyview].EndCurrentEdit();
            }
        }

        /// <summary>
        /// legger inn en type eller elementgruppe i tabellen med type eller gruppe
        /// hvis den ikke allerede finnes
        /// </summary>
        /// <param name="s_level"></param>
        /// <param name="s_code1"></param>
        /// <param name="s_code2"></param>
        /// <param name="s_desc"></param>
        /// <param name="s_unit"></param>
        private void InsertOneObjType(string s_level, string s_code1, string s_code2, string s_desc, string s_unit)
        {
            string s_return = "OK";
            try
            {
                // ht_insertedtypes is reset at the start of each group generation, so only keys
                // inserted earlier in the same run are skipped.
                if (ht_insertedtypes == null)
                    ht_insertedtypes = new Hashtable();

                // sjekker om den allerede er lagt inn
                string s_key = s_level + "#" + s_code1.ToLower() + "#" + s_code2.ToLower();
                // The key is level#code1#code2 in lower case; e.g. 2, ZB, 1 gives 2#zb#1, so codes
                // that differ only in case count as one.
                if (!ht_insertedtypes.ContainsKey(s_key))
                {
                    string sql = "insert into objgrp (objgrp_code, description_no, description_en, genfromstd, fsmodule, active_flag) values ('" + SqlValue(s_code1) + "', '" + SqlValue(s_desc) + "', 'en:" + SqlValue(s_desc) + "', 'J', 'PRK7', 1)";
                    // Level 1 inserts a group into objgrp and ignores code2 and unit. Level 2
                    // inserts a type into objgrptype with the unit, and level 3 a subgroup into
                    // objsubgrp; any other level falls back to the objgrp insert. Every row gets
                    // genfromstd = 'J', so the next generation deletes it, and description_en is
                    // the description prefixed with en:.
                    if (s_level == "2")
                        sql = "insert into objgrptype (objgrp_code, objgrp_type, description_no, description_en, genfromstd, fsmodule, active_flag, unittype) values ('" + SqlValue(s_code1) + "', '" + SqlValue(s_code2) + "', '" + SqlValue(s_desc) + "', 'en:" + SqlValue(s_desc) + "', 'J', 'PRK7', 1, '" + SqlValue(s_unit) + "')";
                    else if (s_level == "3")
                        sql = "insert into objsubgrp (objgrp_code, objsubgrp_code, description_no, description_en, genfromstd) values ('" + SqlValue(s_code1) + "', '" + SqlValue(s_code2) + "', '" + SqlValue(s_desc) + "', 'en:" + SqlValue(s_desc) + "', 'J')";

                    int i_out = -1;
                    formactiveconn.NewInsertCommand(sql);
                    s_return = formactiveconn.ExecuteInsertSQL(ref i_out);
                    if (s_return != "OK")
                        throw new DatabaseException(s_return);

                    // The key is recorded only after a successful insert. A failure is shown to
                    // the user and not rethrown, so the generation goes on and the same key can be
                    // tried again later.
                    ht_insertedtypes.Add(s_key, s_key);
                }
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
        }

        /// <summary>
        /// Reads the group description from the column description_ plus LangSuffix and returns
        /// what GetText put into s_desc, or an empty string.
        /// </summary>
        private string GetDescForCode(string s_objgrp_code)
        {
            string s_return = "OK";
            string s_desc = "";
            try
            {
                formactiveconn.GetText("select description_" + cStartData.LangSuffix + " from objgrp where objgrp_code = '" + SqlValue(s_objgrp_code) + "'", ref s_desc);
                if (s_return != "OK")
                    throw new DatabaseException(s_return);
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
            return s_desc;
        }

        /// <summary>
        /// Login for the other database, filled from the logon dialog in UpdateTablePriv and used
        /// by RunUpdate to open a DatabaseHandler.
        /// </summary>
        private string otheruser = "";
        private string otherpwd = "";
        private string otherdb = "";
        /// <summary>
        /// Worker for the privilege update, created again on each UpdateTablePriv call.
        /// </summary>
        private BackgroundWorker bgw_konv;
        /// <summary>
        /// Progress window and its controls: created by ShowProgressBar and set back to null by
        /// HideProgressBar.
        /// </summary>
        private DevExpress.XtraEditors.XtraForm progrfrm = null;
        private DevExpress.XtraEditors.MarqueeProgressBarControl progrbar = null;
        private DevExpress.XtraEditors.LabelControl progrlabel = null;
        private DevExpress.XtraEditors.SimpleButton cancelbtn = null;
        /// <summary>
        /// Keys of the groups, types and subgroups inserted in the current generation run; see
        /// InsertOneObjType.
        /// </summary>
        private Hashtable ht_insertedtypes;

        /// <summary>
        /// Rebuilds object groups from the standard tasks. Fixed groups and types come first, and
        /// tasks are pointed at them by code and description patterns. Level-4 task types outside
        /// ZK6 and ZJ become groups, and level-6 ZJ4 types become types of ZJ4.21. Detail value
        /// lists mapped to objgrp_type become types of their task's group. A database error stops
        /// the run and is shown, not rethrown.
        /// </summary>
        private void GenerateObjectGroupsFromStandard()
        {
            string s_return = "OK";
            // A fresh set per run, so keys from an earlier generation never suppress an insert.
            ht_insertedtypes = new Hashtable();
            try
            {
                int i_rows = 0;
                // må legge hver type for seg med riktig kode...

                // legge inn vegtypene (type)
                InsertOneObjType("1", "ZB", "", "Veger", "");
                InsertOneObjType("2", "ZB", "1", "Veger med fast dekke", "");
                InsertOneObjType("2", "ZB", "2", "Veger med grusdekke", "");
                // All ZB tasks go to group ZB type 1, then the next update moves those whose
                // description contains grus to type 2. Run the other way round, type 1 would
                // overwrite type 2.
                string sql = "update std_taskproc set objgrp_code = 'ZB', objgrp_type = '1' where taskproc_code like 'ZB%'";
                formactiveconn.NewNonQueryCommand(sql);
                s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
                if (s_return != "OK")
                    throw new DatabaseException(s_return);
                sql = "update std_taskproc set objgrp_type = '2' where taskproc_code like 'ZB%' and description_no like '%grus%'";
                formactiveconn.NewNonQueryCommand(sql);
                s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
                if (s_return != "OK")
                    throw new DatabaseException(s_return);

                InsertOneObjType("1", "ZK3", "", "Gang og kjørearealer", "");
                sql = "update std_taskproc set objgrp_code = 'ZK3' where parent_code = 'ZK3'";
                formactiveconn.NewNonQueryCommand(sql);
                s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
                if (s_return != "OK")
                    throw new DatabaseException(s_return);

                InsertOneObjType("1", "ZK6", "", "Avfallshåndtering", "");
                sql = "update std_taskproc set objgrp_code = 'ZK6' where parent_code like 'ZK6%'";
                formactiveconn.NewNonQueryCommand(sql);
                s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
                if (s_return != "OK")
                    throw new DatabaseException(s_return);

                // gjestehavn og båthavn
                sql = "update std_taskproc set objgrp_code = 'ZK3' where taskproc_code like 'ZK7%' and description_no like '% gang%'";
                formactiveconn.NewNonQueryCommand(sql);
                s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
                if (s_return != "OK")
                    throw new DatabaseException(s_return);
                sql = "update std_taskproc set objgrp_code = 'ZK4' where taskproc_code like 'ZK7%' and description_no like '%lekeutstyr%'";
                formactiveconn.NewNonQueryCommand(sql);
                s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
                if (s_return != "OK")
                    throw new DatabaseException(s_return);
                // These ZK7 updates run in sequence, and a later match overwrites an earlier one.
                // A description with lekeutstyr alone matches only ZK4, since ' utstyr' needs a
                // space; one containing both lekeutstyr and ' utstyr' ends in ZK51.
                sql = "update std_taskproc set objgrp_code = 'ZK51' where taskproc_code like 'ZK7%' and description_no like '% utstyr%'";
                formactiveconn.NewNonQueryCommand(sql);
                s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
                if (s_return != "OK")
                    throw new DatabaseException(s_return);
                sql = "update std_taskproc set objgrp_code = 'ZK52' where taskproc_code like 'ZK7%' and description_no like '%installasjoner%'";
                formactiveconn.NewNonQueryCommand(sql);
                s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
                if (s_return != "OK")
                    throw new DatabaseException(s_return);
                sql = "update std_taskproc set objgrp_code = 'ZK53' where taskproc_code like 'ZK7%' and description_no like '%konstruksjoner%'";
                formactiveconn.NewNonQueryCommand(sql);
                s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
                if (s_return != "OK")
                    throw new DatabaseException(s_return);

                // idrettsplasser
                sql = "update std_taskproc set objgrp_code = 'ZJ4.22' where taskproc_code like 'ZJ%' and description_no like '%av utstyr%'";
                formactiveconn.NewNonQueryCommand(sql);
                s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
                if (s_return != "OK")
                    throw new DatabaseException(s_return);

                // Tasks under ZK8 go straight to the group ZK.
                sql = "update std_taskproc set objgrp_code = 'ZK' where parent_code = 'ZK8'";
                formactiveconn.NewNonQueryCommand(sql);
                s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
                if (s_return != "OK")
                    throw new DatabaseException(s_return);

                DataSet ds = new DataSet();

                // bruke alle de andre som objektgrupper
                sql = "select * from std_tasktype where (parent_code <> 'ZK6' and parent_code not like 'ZJ%') and codelevel = 4 order by tasktype_code";
                s_return = formactiveconn.GetDataSet(ds, "std_tasktype", sql);
                if (s_return != "OK")
                    throw new DatabaseException(s_return);

                foreach (DataRow dr in ds.Tables["std_tasktype"].Rows)
                {
                    string s_desc = dr["description_no"].ToString().ToLower();
                    s_desc = s_desc.Replace("skjøtsel av ", "");
                    s_desc = s_desc.Replace("ettersyn og drift av ", "");
                    // Example: 'Skjøtsel av busker' is lowered, loses its prefix and is
                    // capitalised to 'Busker'. An empty result throws on Substring and ends the
                    // run through the catch.
                    s_desc = s_desc.Substring(0, 1).ToUpper() + s_desc.Substring(1).ToLower();

                    InsertOneObjType("1", dr["tasktype_code"].ToString(), "", s_desc, "");
                    sql = "update std_taskproc set objgrp_code = parent_code where parent_code = '" + SqlValue(dr["tasktype_code"].ToString()) + "'";
                    formactiveconn.NewNonQueryCommand(sql);
                    s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
                    if (s_return != "OK")
                        throw new DatabaseException(s_return);
                }



                ds.Clear();
                ds = new DataSet();

                // til slutt idrettsanlegg, disse er ikke helt som de andre
                sql = "select * from std_tasktype where parent_code like 'ZJ4%' order by tasktype_code";
                s_return = formactiveconn.GetDataSet(ds, "std_tasktype", sql);
                if (s_return != "OK")
                    throw new DatabaseException(s_return);

                // må legge til disse siden de ikke er i tabellen
                InsertOneObjType("1", "ZJ4.21", "", "Utendørs baner og dekker", "");
                InsertOneObjType("1", "ZJ4.22", "", "Utstyr for idrettsanlegg", "");

                foreach (DataRow dr in ds.Tables["std_tasktype"].Rows)
                {
                    if (dr["codelevel"].ToString() == "6")
                    {
                        string s_desc = dr["description_no"].ToString().ToLower();
                        s_desc = s_desc.Replace("drift og vedlikehold av ", "");
                        s_desc = s_desc.Substring(0, 1).ToUpper() + s_desc.Substring(1).ToLower();

                        // The type code is the last character of the task type code, e.g. ZJ4.213
                        // gives type 3, and the tasks under that type are set to ZJ4.21 with the
                        // same type.
                        InsertOneObjType("2", "ZJ4.21", dr["tasktype_code"].ToString().Substring(dr["tasktype_code"].ToString().Length - 1), s_desc, "");
                        sql = "update std_taskproc set objgrp_code = 'ZJ4.21', objgrp_type = '" + SqlValue(dr["tasktype_code"].ToString().Substring(dr["tasktype_code"].ToString().Length - 1)) + "' where parent_code = '" + SqlValue(dr["tasktype_code"].ToString()) + "'";
                        formactiveconn.NewNonQueryCommand(sql);
                        s_return = formactiveconn.ExecuteNonQuerySQL(ref i_rows);
                        if (s_return != "OK")
                            throw new DatabaseException(s_return);
                    }
                }

                // ds is reused: Clear empties its rows before std_taskproc_det is loaded into it.
                ds.Clear();

                // hente ut detaljene der typen gir elementtype
                sql = "select * from std_taskproc_det order by taskproc_code, isyindex";
                s_return = formactiveconn.GetDataSet(ds, "std_taskproc_det", sql);
                if (s_return != "OK")
                    throw new DatabaseException(s_return);

                if (ds.Tables["std_taskproc_det"].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables["std_taskproc_det"].Rows)
                    {
                        string s_curtaskproccode = dr["taskproc_code"].ToString();
                        // Only details mapped to objgrp_type on ZK or ZJ tasks produce types. Each
                        // value of such a detail becomes a level-2 type under the shortened group
                        // code, with the task's unittype.
                        if (dr["isyfieldmapping"].ToString() == "objgrp_type")
                        {
                            if (dr["taskproc_code"].ToString().StartsWith("ZK") || dr["taskproc_code"].ToString().StartsWith("ZJ"))
                            {
                                // korte ned taskproccode til akseptert kode på objektgruppen, for eksempel ZK213 til ZK21
                                if (dr["taskproc_code"].ToString().StartsWith("ZK3"))
                                    s_curtaskproccode = "ZK3";
                                else if (dr["taskproc_code"].ToString().StartsWith("ZK6"))
                                    s_curtaskproccode = "ZK6";
                                else if (dr["taskproc_code"].ToString().StartsWith("ZJ"))
                                    s_curtaskproccode = "ZJ4.22";
                                else
                                    s_curtaskproccode = s_curtaskproccode.Substring(0, 5);
                                string s_curunit = "";
                                s_return = formactiveconn.GetText("select unittype from std_taskproc where taskproc_code = '" + SqlValue(dr["taskproc_code"].ToString()) + "'", ref s_curunit);
                                if (s_return != "OK")
                                    throw new DatabaseException(s_return);

                                DataSet ds2 = new DataSet();
                                sql = "select * from std_taskproc_det_values where taskproc_code = '" + SqlValue(dr["taskproc_code"].ToString()) + "' and isyindex = " + dr["isyindex"].ToString() + " order by value_code";
                                s_return = formactiveconn.GetDataSet(ds2, "std_taskproc_det_values", sql);
                                if (s_return != "OK")
                                    throw new DatabaseException(s_return);
                                if (ds2.Tables[0].Rows.Count > 0)
                                {
                                    foreach (DataRow dr2 in ds2.Tables[0].Rows)
                                    {
                                        // value_text becomes the type code and description_no its
                                        // description; the same key met again under another task
                                        // is skipped by InsertOneObjType.
                                        InsertOneObjType("2", s_curtaskproccode, dr2["value_text"].ToString(), dr2["description_no"].ToString(), s_curunit);
                                    }
                                }
                            }
                        }
                    }

                    // legger inn noen typer som ikke kommer med fra standarden
                    InsertOneObjType("2", "ZK2.1", "1", "Plen", "areal");
                    InsertOneObjType("2", "ZK2.2", "1", "Grasbakke", "areal");
                    InsertOneObjType("2", "ZK4.1", "1", "Hele lekeplassarealer", "rund sum");
                    InsertOneObjType("2", "ZK4.2", "1", "Sandkasser", "antall");
                }
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
        }

        /// <summary>
        /// Imports maintenance tasks from a building-standard database file (opened through OLEDB
        /// as MS Access) that the user picks. It builds four in-memory tables (task types, tasks,
        /// task details and detail values) and inserts them in that order through formactiveconn.
        /// The caller opens the transaction and commits afterwards only if the import completed
        /// (b_taskgenerated); otherwise it rolls back. Errors are shown here and not rethrown. If
        /// the dialog is cancelled nothing is inserted.
        /// </summary>
        private void GenerateTaskFromStandard()
        {
            string s_return = "OK";
            // Cleared first, so a cancelled file dialog or any error leaves it false and the
            // caller rolls back.
            b_taskgenerated = false;
            try
            {
                OpenFileDialog odlg = new OpenFileDialog();
                if (odlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The chosen file is opened as a database through OLEDB. If its status is not
                    // OK, a message box shows the status and nothing is imported.
                    DatabaseHandler dh_ns3420 = new DatabaseHandler(odlg.FileName, "OLEDB", "MSAccess");
                    string s = dh_ns3420.DatabaseStatus();
                    if (s == "OK")
                    {
                        // hente ut versjon
                        string version = "";
                        // The version text is written into ns_version of every generated row.
                        s_return = dh_ns3420.GetText("select versjon from versjon", ref version);
                        if (s_return != "OK")
                            throw new DatabaseException(s_return);

                        DataSet ds_ns3420 = new DataSet();
                        // Each DUMMY query brings the target table's columns into ds_ns3420 under
                        // that table's name. The import rows are built with NewRow on these tables
                        // and later inserted from them.
                        string sql = "select * from std_tasktype where tasktype_code = 'DUMMY'";
                        s_return = this.formactiveconn.GetDataSet(ds_ns3420, "std_tasktype", sql);
                        if (s_return != "OK")
                            throw new DatabaseException(s_return);

                        sql = "select * from std_taskproc where taskproc_code = 'DUMMY'";
                        s_return = this.formactiveconn.GetDataSet(ds_ns3420, "std_taskproc", sql);
                        if (s_return != "OK")
                            throw new DatabaseException(s_return);

                        sql = "select * from std_taskproc_det where taskproc_code = 'DUMMY'";
                        s_return = this.formactiveconn.GetDataSet(ds_ns3420, "std_taskproc_det", sql);
                        if (s_return != "OK")
                            throw new DatabaseException(s_return);

                        sql = "select * from std_taskproc_det_values where taskproc_code = 'DUMMY'";
                        s_return = this.formactiveconn.GetDataSet(ds_ns3420, "std_taskproc_det_values", sql);
                        if (s_return != "OK")
                            throw new DatabaseException(s_return);

                        DataSet ds = new DataSet();
                        // Source rows are limited to hefteid 'Z' and sorted, so headings, texts
                        // and sub-texts are processed in id order; matrix cells skip rad 1.
                        s_return = dh_ns3420.GetDataSet(ds, "overskrift", "select * from overskrift where hefteid = 'Z' order by overskriftid");
                        if (s_return != "OK")
                            throw new DatabaseException(s_return);

                        s_return = dh_ns3420.GetDataSet(ds, "spestekst", "select * from spestekst where hefteid = 'Z' order by overskriftid, spestekstid");
                        if (s_return != "OK")
                            throw new DatabaseException(s_return);

                        s_return = dh_ns3420.GetDataSet(ds, "spesteksthovtekst", "select * from spesteksthovtekst where hefteid = 'Z' order by overskriftid, spestekstid, hovtekstid");
                        if (s_return != "OK")
                            throw new DatabaseException(s_return);

                        s_return = dh_ns3420.GetDataSet(ds, "spestekstundertekst", "select * from spestekstundertekst where hefteid = 'Z' order by overskriftid, spestekstid, suttekstid");
                        if (s_return != "OK")
                            throw new DatabaseException(s_return);

                        s_return = dh_ns3420.GetDataSet(ds, "spesmatcelle", "select * from spesmatcelle where hefteid = 'Z' and rad > 1 order by overskriftid, avsnittid, avsnummer, kolonne, rad");
                        if (s_return != "OK")
                            throw new DatabaseException(s_return);

                        // flytte data til riktig struktur til arbeidsflytene

                        // lage overskrifter først
                        foreach (DataRow dr in ds.Tables["overskrift"].Rows)
                        {
                            DataRow drtasktype = ds_ns3420.Tables["std_tasktype"].NewRow();
                            // Headings become task types: the code is Z plus the heading id, and
                            // the parent is that code without its last character, trimmed of dots
                            // at both ends. E.g. K2.1 gives ZK2.1 with parent ZK2; a bare Z from
                            // an empty id gets no parent.
                            drtasktype["tasktype_code"] = "Z" + dr["overskriftid"].ToString().Trim();
                            if (drtasktype["tasktype_code"].ToString().Length > 1)
                                drtasktype["parent_code"] = drtasktype["tasktype_code"].ToString().Substring(0, drtasktype["tasktype_code"].ToString().Length - 1).Trim(new char[] { '.' });
                            drtasktype["codelevel"] = dr["ovrnivaa"];
                            drtasktype["description_no"] = dr["ovrtekst"];
                            drtasktype["description_en"] = "en:" + dr["ovrtekst"];
                            drtasktype["created_from_ns"] = "J";
                            drtasktype["ns_version"] = version;
                            drtasktype["ns_code"] = dr["overskriftid"].ToString();
                            ds_ns3420.Tables["std_tasktype"].Rows.Add(drtasktype);
                        }

                        foreach (DataRow dr in ds.Tables["spestekst"].Rows)
                        {
                            // Each special text becomes a task whose code joins Z, the heading id
                            // and the text id, e.g. K2.1 and 3 give ZK2.13, under the heading's
                            // task type. Its main texts are read in hovtekstid order.
                            string s_tasktype_code = "Z" + dr["overskriftid"].ToString().Trim() + dr["spestekstid"].ToString().Trim();
                            DataRow[] dra = ds.Tables["spesteksthovtekst"].Select("overskriftid = '" + dr["overskriftid"].ToString() + "' and spestekstid='" + dr["spestekstid"].ToString() + "'", "hovtekstid");

                            string s_uom = dr["stkmengderegel"].ToString();
                            DataRow drtaskproc = null;
                            drtaskproc = ds_ns3420.Tables["std_taskproc"].NewRow();
                            drtaskproc["parent_code"] = "Z" + dr["overskriftid"].ToString().Trim();
                            drtaskproc["taskproc_code"] = s_tasktype_code;
                            drtaskproc["created_from_ns"] = "J";
                            drtaskproc["ns_version"] = version;
                            drtaskproc["ns_code"] = dr["overskriftid"].ToString();
                            drtaskproc["unittype"] = s_uom.ToLower();
                            ds_ns3420.Tables["std_taskproc"].Rows.Add(drtaskproc);

                            int i_nstd = 1;       // holde rede på antall rader med std_detaljert informasjon
                            foreach (DataRow dr1 in dra)
                            {
                                // Main texts of one character or less are skipped, and longer ones
                                // are capitalised. A text linked to a matrix becomes a combo-box
                                // detail; the first plain text becomes the task description and
                                // sets tasktype, and later plain texts are appended after ' - '.
                                if (dr1["shttekst"].ToString().Trim().Length > 1)
                                {
                                    string s_shttekst = dr1["shttekst"].ToString().Trim().Substring(0, 1).ToUpper() + dr1["shttekst"].ToString().Trim().Substring(1).ToLower();
                                    if (dr1["shtspesmathefteid"].ToString().Trim().Length > 0)
                                    {
                                        // opprette et nytt område med verdier på disse kolonnene

                                        DataRow drstd_det = ds_ns3420.Tables["std_taskproc_det"].NewRow();
                                        drstd_det["taskproc_code"] = s_tasktype_code;
                                        drstd_det["isyindex"] = i_nstd;
                                        drstd_det["fieldtype"] = "COMBOBOX";
                                        drstd_det["description_no"] = s_shttekst;
                                        drstd_det["description_en"] = "en:" + s_shttekst;
                                        // The mapping follows the start of the text. A text
                                        // starting with Type maps to objgrp_type only as the first
                                        // combo detail (i_nstd 1), which
                                        // GenerateObjectGroupsFromStandard later reads.
                                        if (s_shttekst.StartsWith("Lokalisering"))
                                            drstd_det["isyfieldmapping"] = "sted";
                                        else if (s_shttekst.StartsWith("Kvalitet"))
                                            drstd_det["isyfieldmapping"] = "kvalitet";
                                        else if (s_shttekst.StartsWith("Type") && i_nstd == 1)
                                            drstd_det["isyfieldmapping"] = "objgrp_type";   // hvis vi får en type må det være en elementtype som gjelder
                                        drstd_det["created_from_ns"] = "J";
                                        drstd_det["ns_version"] = version;
                                        ds_ns3420.Tables["std_taskproc_det"].Rows.Add(drstd_det);
                                        // hente ut cellene i spesmattabellen for dette området, verdiene samles i en combobox
                                        DataRow[] dramat = ds.Tables["spesmatcelle"].Select("overskriftid = '" + dr1["shtspesmatoverskriftid"].ToString() + "' and avsnittid = '" + dr1["shtspesmatavsnittid"].ToString() + "' and avsnummer = " + dr1["shtspesmatavsnummer"].ToString(), "kolonne, rad");
                                        Hashtable ht = new Hashtable();
                                        for (int i_cnt = 0; i_cnt < dramat.Length; i_cnt++)
                                        {
                                            s_matvalues s_curmatvalues;
                                            // Cells are grouped by row number: column 1 gives the
                                            // value and column 2 the text. E.g. cells (column 1,
                                            // row 2, A) and (column 2, row 2, Fin) give one entry
                                            // with i_row 2, s_value A and s_text Fin.
                                            if (ht.ContainsKey(dramat[i_cnt]["rad"].ToString()))
                                            {
                                                s_curmatvalues = (s_matvalues)ht[dramat[i_cnt]["rad"].ToString()];
                                            }
                                            else
                                            {
                                                s_curmatvalues = new s_matvalues();
                                                ht.Add(dramat[i_cnt]["rad"].ToString(), s_curmatvalues);
                                            }
                                            s_curmatvalues.i_row = Convert.ToInt32(dramat[i_cnt]["rad"]);
                                            if (dramat[i_cnt]["kolonne"].ToString() == "1")
                                                s_curmatvalues.s_value = dramat[i_cnt]["smctekst"].ToString();
                                            else if (dramat[i_cnt]["kolonne"].ToString() == "2")
                                                s_curmatvalues.s_text = dramat[i_cnt]["smctekst"].ToString();
                                            // s_matvalues is a struct, so the changed copy must be
                                            // stored back under its key or the change is lost.
                                            ht[dramat[i_cnt]["rad"].ToString()] = s_curmatvalues;
                                        }
                                        // Hashtable key order is not defined, so value rows are
                                        // added in no set order; value_code keeps the matrix row
                                        // number.
                                        foreach (object obj in ht.Keys)
                                        {
                                            s_matvalues s_cur = (s_matvalues)ht[obj];

                                            DataRow drval = ds_ns3420.Tables["std_taskproc_det_values"].NewRow();
                                            drval["taskproc_code"] = s_tasktype_code;
                                            drval["isyindex"] = i_nstd;
                                            drval["value_code"] = s_cur.i_row.ToString();
                                            drval["value_text"] = s_cur.s_value;
                                            drval["fieldtype"] = "TEKST";
                                            // Without a column-2 cell, the description is empty
                                            // and description_en is just en:.
                                            if (s_cur.s_text == null)
                                            {
                                                drval["description_no"] = "";
                                                drval["description_en"] = "en:";
                                            }
                                            else if (s_cur.s_text.ToUpper().StartsWith("KVALITETSKLASSE"))
                                            {
                                                // Quality class texts keep K plus characters 1 to 16
                                                // in lower case, so the text needs at least 17
                                                // characters. E.g. KVALITETSKLASSE 2 gives
                                                // Kvalitetsklasse 2, and the full text is kept in
                                                // std_text.
                                                drval["description_no"] = "K" + s_cur.s_text.Substring(1, 16).ToLower();
                                                drval["description_en"] = "en:" + "K" + s_cur.s_text.Substring(1, 16).ToLower();
                                                drval["std_text"] = s_cur.s_text;
                                            }
                                            else
                                            {
                                                // An empty text throws on Substring(1).
                                                drval["description_no"] = s_cur.s_text.Substring(0, 1).ToUpper() + s_cur.s_text.Substring(1).ToLower();
                                                drval["description_en"] = "en:" + drval["description_no"].ToString();
                                            }
                                            drval["created_from_ns"] = "J";
                                            drval["ns_version"] = version;
                                            ds_ns3420.Tables["std_taskproc_det_values"].Rows.Add(drval);
                                        }

                                        // Combo details are numbered 1, 2 and so on, in the order
                                        // their matrix texts appear.
                                        i_nstd++;
                                    }
                                    else if (drtaskproc["description_no"].ToString().Length == 0)
                                    {
                                        drtaskproc["description_no"] = s_shttekst;
                                        drtaskproc["description_en"] = "en:" + s_shttekst;

                                        // The first plain main text decides tasktype: E, R or S
                                        // for the first of the three checks that matches,
                                        // otherwise D; e.g. a text starting with Renhold gives R.
                                        if (s_shttekst.StartsWith("Ettersyn"))
                                            drtaskproc["tasktype"] = "E";
                                        else if (s_shttekst.StartsWith("Renhold"))
                                            drtaskproc["tasktype"] = "R";
                                        else if (s_shttekst.ToLower().Contains("skjøtsel"))
                                            drtaskproc["tasktype"] = "S";
                                        else
                                            drtaskproc["tasktype"] = "D";
                                    }
                                    else
                                    {
                                        drtaskproc["description_no"] = drtaskproc["description_no"].ToString() + " - " + dr1["shttekst"].ToString().Trim().ToLower();
                                        drtaskproc["description_en"] = drtaskproc["description_en"].ToString() + " - " + dr1["shttekst"].ToString().Trim().ToLower();
                                    }
                                }
                            }
                            // The row is already in its table; only the local reference is
                            // cleared.
                            drtaskproc = null;

                            DataRow drstdnum = ds_ns3420.Tables["std_taskproc_det"].NewRow();
                            drstdnum["taskproc_code"] = s_tasktype_code;
                            // Every task also gets a quantity detail at isyindex 100, whose
                            // mapping follows stkmengderegel: areal for areal, lengde for anything
                            // containing lengde, and antall otherwise.
                            drstdnum["isyindex"] = 100;
                            drstdnum["fieldtype"] = "NUMBER";
                            drstdnum["unit"] = dr["stkenhet"].ToString();
                            if (s_uom.ToLower() == "areal")
                                drstdnum["isyfieldmapping"] = "areal";
                            else if (s_uom.ToLower().Contains("lengde"))
                                drstdnum["isyfieldmapping"] = "lengde";
                            else
                                drstdnum["isyfieldmapping"] = "antall";
                            drstdnum["description_no"] = s_uom;
                            drstdnum["description_en"] = "en:" + s_uom;
                            drstdnum["created_from_ns"] = "J";
                            drstdnum["ns_version"] = version;
                            ds_ns3420.Tables["std_taskproc_det"].Rows.Add(drstdnum);

                            DataRow[] drau = ds.Tables["spestekstundertekst"].Select("overskriftid = '" + dr["overskriftid"].ToString() + "' and spestekstid='" + dr["spestekstid"].ToString() + "'", "suttekstid");
                            // Sub-texts become plain text details numbered from 11 in suttekstid
                            // order, between the combo details and the quantity detail at 100.
                            i_nstd = 11;
                            for (int i = 0; i < drau.Length; i++)
                            {
                                DataRow dr1 = drau[i];
                                DataRow drstda = ds_ns3420.Tables["std_taskproc_det"].NewRow();
                                drstda["taskproc_code"] = s_tasktype_code;
                                drstda["isyindex"] = i_nstd;
                                drstda["fieldtype"] = "TEKST";
                                drstda["description_no"] = dr1["suttekst"].ToString();
                                drstda["description_en"] = "en:" + dr1["suttekst"].ToString();
                                drstda["created_from_ns"] = "J";
                                drstda["ns_version"] = version;
                                ds_ns3420.Tables["std_taskproc_det"].Rows.Add(drstda);
                                i_nstd++;
                            }
                        }

                        // må sette opp overskrifter først da strukturen er lagt opp slik at taskproc må ha opptasktype 
                        // sette opp std_tasktype
                        string ssql = "Insert into std_tasktype (" + cGenerateCommands.GenerateFieldList(ds_ns3420, "std_tasktype") + ") values (" + cGenerateCommands.GenerateInsertParamsList(ds_ns3420, "std_tasktype") + ")";
                        this.formactiveconn.NewInsertCommand(ssql);
                        cGenerateCommands.GenerateParameters(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ds_ns3420, "std_tasktype", "Insert", null);
                        DataTable dt = ds_ns3420.Tables["std_tasktype"];
                        s_return = this.formactiveconn.InsertIntoTable(dt);
                        if (s_return != "OK")
                            throw new DatabaseException(s_return);

                        dt = null;

                        // sette opp std_taskproc 
                        ssql = "Insert into std_taskproc (" + cGenerateCommands.GenerateFieldList(ds_ns3420, "std_taskproc") + ") values (" + cGenerateCommands.GenerateInsertParamsList(ds_ns3420, "std_taskproc") + ")";
                        this.formactiveconn.NewInsertCommand(ssql);
                        cGenerateCommands.GenerateParameters(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ds_ns3420, "std_taskproc", "Insert", null);
                        dt = ds_ns3420.Tables["std_taskproc"];
                        s_return = this.formactiveconn.InsertIntoTable(dt);
                        if (s_return != "OK")
                            throw new DatabaseException(s_return);

                        dt = null;


                        // sette opp std_taskproc_det 
                        ssql = "Insert into std_taskproc_det (" + cGenerateCommands.GenerateFieldList(ds_ns3420, "std_taskproc_det") + ") values (" + cGenerateCommands.GenerateInsertParamsList(ds_ns3420, "std_taskproc_det") + ")";
                        this.formactiveconn.NewInsertCommand(ssql);
                        cGenerateCommands.GenerateParameters(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ds_ns3420, "std_taskproc_det", "Insert", null);
                        dt = ds_ns3420.Tables["std_taskproc_det"];
                        s_return = this.formactiveconn.InsertIntoTable(dt);
                        if (s_return != "OK")
                            throw new DatabaseException(s_return);

                        dt = null;

                        // sette opp std_taskproc_det_values 
                        ssql = "Insert into std_taskproc_det_values (" + cGenerateCommands.GenerateFieldList(ds_ns3420, "std_taskproc_det_values") + ") values (" + cGenerateCommands.GenerateInsertParamsList(ds_ns3420, "std_taskproc_det_values") + ")";
                        this.formactiveconn.NewInsertCommand(ssql);
                        cGenerateCommands.GenerateParameters(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ds_ns3420, "std_taskproc_det_values", "Insert", null);
                        dt = ds_ns3420.Tables["std_taskproc_det_values"];
                        s_return = this.formactiveconn.InsertIntoTable(dt);
                        if (s_return != "OK")
                            throw new DatabaseException(s_return);
                        // Set only after all four inserts have returned OK.
                        b_taskgenerated = true;
                        dh_ns3420.CloseDatabaseConnection();
                    }
                    else
                        MessageBox.Show("Klarte ikke å åpne NS3420-databasen: " + s);
                    // Disposed whether or not the source database reported OK.
                    dh_ns3420.Dispose();
                }
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
        }
        #endregion
    }

}
