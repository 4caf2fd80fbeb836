/*
 * Three ribbon windows for a resource-planning screen each host one control in a fill-docked panel
 * and route events between it and the ribbon. cJTSchedulerForm wraps a cJTScheduler; scheduler
 * events can close it as a picker dialog, and ribbon clicks either rebuild the scheduler for
 * another resource set, close, print, or go to the scheduler. cPersKatUseForm builds a left filter
 * panel (report-parameter labels, date range, a personnel-category checklist, an estimates toggle)
 * beside a resource-use chart. Searching rebuilds the chart from the checked categories, and
 * clicking the chart loads the jobs for one category and day into a list report. cTimeListeForm
 * only shows a time list for one person.
 */
using SeldaNex;
namespace QuadaNix
{
  using System;
  using System.Data;
  using System.Drawing;
  using System.Windows.Forms;
  using DevExpress.XtraScheduler;

  using CommonLibraries.DatabaseManager;

  using FDVLib;
  using FDVSQL;
  using System.Collections;
  using ElneRel;
  using DevExpress.XtraEditors;
  using System.Data.Common;
  using FDVUserMessage;

  /// <summary>
  /// Can work as a picker: after a person is chosen, the caller reads SelectedNode once the dialog
  /// result is OK.
  /// </summary>
  public class cJTSchedulerForm : cJTRibbonFormWindow
  {
		#region Instance variables
    /// <summary>
    /// Kept so the scheduler can be rebuilt on the same connection when the ribbon asks for other
    /// resources.
    /// </summary>
    private DatabaseHandler activeconn;
    private cJTScheduler sch = null;
    /// <summary>
    /// Copied from b_lovview and reapplied to every scheduler this form builds, including rebuilt
    /// ones.
    /// </summary>
    private bool b_lov = false;

    /// <summary>
    /// Stays null until a PersonSelected or PersonAdded event arrives from the scheduler.
    /// </summary>
    private cNodeType selectednode;

    public cNodeType SelectedNode
    {
      get { return selectednode; } 
    }
    /// <summary>
    /// The scheduler is placed in this panel, not on the form, so it can be removed and replaced
    /// without touching the form's ribbon controls.
    /// </summary>
    private cJTPanelControl pan_sch;


    #endregion 

		//===============================================================================
		#region Constructors

    public cJTSchedulerForm(DatabaseHandler conn, string s_event, string s_param) : this(conn, s_event, s_param, false, DateTime.Now, null)
		{
			
		}
    //------------------------------------------------------------------------------
    public cJTSchedulerForm(DatabaseHandler conn, string s_event, string s_param, bool b_lovview, 
                                  DateTime d_start, string s_parent)
    {
      // The ribbon name comes from joining the event and parameter, for example s_event
      // "ShowResources" and s_param "P_1" give "ShowResources_P_1".
      if (s_parent != null)
      {
        // With a parent object, the ribbon is built for the "ForObject" variant and immediately
        // shows that object's info; otherwise the event and parameter pick the ribbon.
        InitializeRibbonForm(s_event + "ForObject");
        cNodeType nt = new cNodeType();
        nt.NodeCode = s_parent;
        this.UpdateRibbonToolbar(this, new cJTEventArgs("ShowObjectInfo", nt));
      }
      else
        InitializeRibbonForm(s_event + "_" + s_param);
      this.StartPosition = FormStartPosition.CenterScreen;
      activeconn = conn;
      b_lov = b_lovview;

      // The panel must exist before AddScheduler, which adds the scheduler to it.
      pan_sch = new cJTPanelControl();
      pan_sch.Dock = DockStyle.Fill;
      this.Controls.Add(pan_sch);

      AddScheduler(s_event, s_param, d_start, s_parent);

      // AddScheduler disposes the form when the scheduler failed to build, so ribbon setup is
      // skipped for a dead form.
      if (! this.IsDisposed)
      {
        this.AddRibbon();
        this.jtribbonclicked += new EventHandler(cJTSchedulerForm_jtribbonclicked);
        if (!cStartData.GetJTParameterBool("ResourceViewShowCallingJobInfo"))
          this.WindowState = FormWindowState.Maximized;
      }
    }

    private void AddScheduler(string s_event, string s_param, DateTime d_start, string s_parent)
    {
      // The scheduler gets the start date and parent code. It can dispose itself when it cannot be
      // built, which the check below detects.
      sch = new cJTScheduler(activeconn, s_event, s_param, d_start, s_parent);
      // LOVView is set before the disposed check, so it is assigned even on a scheduler that will
      // be dropped.
      sch.LOVView = b_lov;

      if (sch.IsDisposed)
      {
        // Disposing the whole form tells both callers to stop: the constructor skips the ribbon
        // setup and the ribbon handler returns early.
        base.Dispose();
        return;
      }

      sch.Dock = DockStyle.Fill;
      pan_sch.Controls.Add(sch);
      // Attached only to a scheduler that survived, so a rebuilt scheduler needs its own
      // subscription, which this method gives it.
      sch.FDVResselected += new EventHandler(sch_FDVResselected);
    }
    //------------------------------------------------------------------------------
    void sch_FDVResselected(object sender, EventArgs e)
    {
      // The cast assumes the scheduler always raises this event with cJTEventArgs; any other
      // EventArgs type would throw here.
      cJTEventArgs jevent = (cJTEventArgs)e;

      // Selecting or adding a person closes the dialog with OK and exposes the node via
      // SelectedNode. Any other event type except ActiveNodeChanged closes it with Cancel.
      if (jevent.EventType == "PersonSelected" || jevent.EventType == "PersonAdded")
      {
        this.selectednode = jevent.EventNode;
        // The event type is stored on the node so the caller can tell an existing person from a
        // newly added one.
        this.selectednode.NodeEvent = jevent.EventType;
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
        return;
      }
      if (jevent.EventType == "ActiveNodeChanged")
      {
        // Active-node changes only refresh the ribbon state and leave the dialog open.
        this.UpdateRibbonToolbar(sender, e);
        return;
      }
      this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    }
    //------------------------------------------------------------------------------
    private void cJTSchedulerForm_jtribbonclicked(object sender, EventArgs e)
    {
      // Like the scheduler handler, this relies on the ribbon passing cJTEventArgs.
      cJTEventArgs jevent = (cJTEventArgs)e;
      if (jevent.EventType == "ResourcePlan_ShowResources")
      {
        this.SuspendLayout();
        // Hiding while the scheduler is rebuilt avoids showing the empty panel between removal and
        // re-add.
        this.Visible = false;

        // The view type is saved before the scheduler is disposed and reapplied to the new one, so
        // switching resources keeps the user's view.
        SchedulerViewType sv = sch.CurrentView;
        // The old scheduler is removed from the panel before it is disposed, so the panel never
        // holds a disposed child.
        pan_sch.Controls.Remove(sch);
        sch.Dispose();
        sch = null;
        
        // The two ribbon parameters are joined with "_" in the same form the constructor uses for
        // s_param. The start date goes back to now, and no parent is passed.
        AddScheduler("ShowResources", jevent.EventParameter + "_" + jevent.EventParameter2, DateTime.Now, null);
        // If the rebuild failed the form itself is already disposed, so layout and visibility are
        // not restored.
        if (this.IsDisposed)
          return;
        sch.CurrentView = sv;
        this.ResumeLayout();
        this.Visible = true;
        return;
      }
      if (jevent.EventType == "Close")
      {
        this.Close();
        return;
      }
      if (jevent.EventType == "Print")
      {
        sch.Print();
        return;
      }

      // Every other ribbon event is passed to the scheduler unchanged.
      sch.PerformEvent(e);
    }
    #endregion
  }

  /// <summary>
  /// Shows resource use per personnel category for a date range, filtered by the report parameters
  /// passed in.
  /// </summary>
  public class cPersKatUseForm : cJTRibbonFormWindow
  {
		#region Instance variables
    private DatabaseHandler activeconn;
    private cJTPanelControl pan_sch;
    private cJTPanelControl pan_filter;
    /// <summary>
    /// Item order matches the row order of dt_perskat.
    /// </summary>
    private DevExpress.XtraEditors.CheckedListBoxControl perskat_filter;
    private cJTShowResourceUse cht;

    /// <summary>
    /// Full category list loaded once in the constructor; searches work on copies of it.
    /// </summary>
    private DataTable dt_perskat;
    private cJTDateEdit dt_start;
    private cJTDateEdit dt_end;
    private cJTCheckEdit chb_stat;
    /// <summary>
    /// Built from the where and sort lists and handed to every chart this form creates.
    /// </summary>
    private cReportParams reppar;

    #endregion 

		//===============================================================================
		#region Constructors

    public cPersKatUseForm(DatabaseHandler conn, ArrayList a_where, ArrayList a_sort)
    {
      try
      {
        reppar = new cReportParams(a_where, a_sort);

        DataSet ds_perskat = new DataSet();
        // GetDataSet returns the text "OK" on success. The description column is chosen by the
        // language suffix, and "order by 2" sorts the list by that description.
        if (ActiveDatabase.DatabaseHandler.GetDataSet(ds_perskat, "t41personell_kategori", "select perskat_k, beskrivelse_" + cStartData.LangSuffix + " from t41personell_kategori order by 2") != "OK")
          throw new DatabaseException();
        dt_perskat = ds_perskat.Tables[0];

        InitializeRibbonForm("LOVSTD");

        this.StartPosition = FormStartPosition.CenterScreen;
        activeconn = conn;

        pan_sch = new cJTPanelControl();
        pan_filter = new cJTPanelControl();

        pan_filter.Width = 200;

        // Running vertical offset in pixels for the labels and the controls below them.
        int startpos = 0;
        // Equipment levels 1 to 10 get a label only when their filter is set; "%" means no filter.
        // Each label moves the following controls down by 30 pixels.
        for (int i = 1; i < 11; i++)
        {
          // K returns the filter value for one equipment level; an empty string also counts as
          // unset.
          string s_s = reppar.K(i.ToString());
          if (s_s.Length > 0 && s_s != "%")
          {
            cJTLabel lbl = new cJTLabel();
            lbl.Text = cCommonSQL.EquipLevelPrompt(ActiveDatabase.DatabaseHandler, "U", i.ToString()) + ": " + s_s;
            lbl.Location = new System.Drawing.Point(10, startpos + 50);
            startpos += 30;
            lbl.Width = 180;
            pan_filter.Controls.Add(lbl);
          }
        }

        // Area and area list share the "MArea" caption, so when both are set two labels with the
        // same caption appear.
        if (reppar.Omrade != "%")
        {
          cJTLabel lbl0 = new cJTLabel();
          lbl0.Text = cJTApplicationText.GetUserMessage("MArea") + ": " + reppar.Omrade;
          lbl0.Location = new System.Drawing.Point(10, startpos + 50);
          startpos += 30;
          lbl0.Width = 180;
          pan_filter.Controls.Add(lbl0);
        }
        if (reppar.OmradeListe != "%")
        {
          cJTLabel lbl0 = new cJTLabel();
          lbl0.Text = cJTApplicationText.GetUserMessage("MArea") + ": " + reppar.OmradeListe;
          lbl0.Location = new System.Drawing.Point(10, startpos + 50);
          startpos += 30;
          lbl0.Width = 180;
          pan_filter.Controls.Add(lbl0);
        }
        if (reppar.Utstyrseier != "%")
        {
          cJTLabel lbl = new cJTLabel();
          lbl.Text = cJTApplicationText.GetUserMessage("MLabelEier") + ": " + reppar.Utstyrseier;
          lbl.Location = new System.Drawing.Point(10, startpos + 50);
          startpos += 30;
          lbl.Width = 180;
          pan_filter.Controls.Add(lbl);
        }
        if (reppar.AnsvAvd != "%")
        {
          cJTLabel lbl1 = new cJTLabel();
          lbl1.Text = cJTApplicationText.GetUserMessage("MRespDep") + ": " + reppar.AnsvAvd;
          lbl1.Location = new System.Drawing.Point(10, startpos + 50);
          startpos += 30;
          lbl1.Width = 180;
          pan_filter.Controls.Add(lbl1);
        }
        if (reppar.UtfAvd != "%")
        {
          cJTLabel lbl1 = new cJTLabel();
          lbl1.Text = cJTApplicationText.GetUserMessage("MExecDep") + ": " + reppar.UtfAvd;
          lbl1.Location = new System.Drawing.Point(10, startpos + 50);
          startpos += 30;
          lbl1.Width = 180;
          pan_filter.Controls.Add(lbl1);
        }
        // The date, category and button controls sit at fixed offsets below the last filter label,
        // so they shift together as labels are added.
        cJTLabel lbl2 = new cJTLabel();
        lbl2.Text = cJTApplicationText.GetUserMessage("FromDate");
        // Worked example: with two filter labels startpos is 60, so From label is at y 110, start
        // date at 130, To label at 160, end date at 180, category caption at 210, and the list
        // runs from 230 to 530.
        lbl2.Location = new System.Drawing.Point(10, startpos + 50);
        lbl2.Width = 180;
        pan_filter.Controls.Add(lbl2);
        cJTLabel lbl3 = new cJTLabel();
        lbl3.Text = cJTApplicationText.GetUserMessage("ToDate");
        lbl3.Location = new System.Drawing.Point(10, startpos + 100);
        lbl3.Width = 180;
        pan_filter.Controls.Add(lbl3);
        dt_start = new cJTDateEdit();
        dt_start.DateTime = DateTime.Now;
        dt_start.Location = new System.Drawing.Point(10, startpos + 70);
        dt_start.Width = 100;
        pan_filter.Controls.Add(dt_start);
        dt_end = new cJTDateEdit();
        dt_end.Location = new System.Drawing.Point(10, startpos + 120);
        dt_end.Width = 100;
        // The default range is a week, from now to seven days ahead.
        dt_end.DateTime = DateTime.Now.AddDays(7);
        pan_filter.Controls.Add(dt_end);
        cJTLabel lbl4 = new cJTLabel();
        lbl4.Location = new System.Drawing.Point(10, startpos + 150);
        lbl4.Text = cJTApplicationText.GetUserMessage("MChoosePersCat");
        lbl4.Width = 180;
        pan_filter.Controls.Add(lbl4);
        perskat_filter = new DevExpress.XtraEditors.CheckedListBoxControl();
        // The menu's Name is what ContextMenuStrip_ItemClicked checks before changing this list.
        perskat_filter.ContextMenuStrip = new cJTSelectAllMenu("perskat_filter");
        perskat_filter.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
        // One click toggles an item's check state without selecting it first.
        perskat_filter.CheckOnClick = true;
        perskat_filter.Location = new System.Drawing.Point(10, startpos + 170);
        perskat_filter.Size = new System.Drawing.Size(180, 300);
        perskat_filter.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(perskat_filter_ItemCheck);
        // The list items are added in the same order as dt_perskat's rows; btn_update_Click relies
        // on this index match to delete unchecked categories.
        foreach (DataRow dr in dt_perskat.Rows)
        {
          // Each item's value is the category code from column 0, its text is the description from
          // column 1, and it starts checked, so the first chart includes every category.
          DevExpress.XtraEditors.Controls.CheckedListBoxItem cchi = new DevExpress.XtraEditors.Controls.CheckedListBoxItem(dr[0].ToString(),
                                                                                                              dr[1].ToString(),
                                                                                                              System.Windows.Forms.CheckState.Checked);
          perskat_filter.Items.Add(cchi);
        }
        pan_filter.Controls.Add(perskat_filter);

        cJTButton b = new cJTButton();
        // With the example startpos of 60, the checkbox sits at y 560 and the search button at
        // 590, below the 300-pixel list.
        b.Location = new System.Drawing.Point(10, startpos + 530);
        b.Width = 100;
        b.Text = cJTApplicationText.GetUserMessage("TBMSearch");
        b.Click += new EventHandler(btn_update_Click);
        pan_filter.Controls.Add(b);
        chb_stat = new cJTCheckEdit();
        chb_stat.Width = 180;
        chb_stat.Location = new System.Drawing.Point(10,startpos + 500);
        chb_stat.Text = cJTApplicationText.GetUserMessage("ShowEstimated");
        // Estimated hours are shown by default, which also makes chart clicks include planned
        // jobs.
        chb_stat.Checked = true;
        pan_filter.Controls.Add(chb_stat);

        pan_filter.Dock = DockStyle.Left;
        pan_sch.Dock = DockStyle.Fill;
        this.Controls.Add(pan_sch);
        this.Controls.Add(pan_filter);

        // The first chart uses the full category table and the default dates, before any search.
        cht = new cJTShowResourceUse(dt_perskat, dt_start.DateTime, dt_end.DateTime, chb_stat.Checked, reppar);
        cht.jtchartclicked += new EventHandler(cht_jtchartclicked);
        pan_sch.Controls.Add(cht);

        this.AddRibbon();
      }
      catch (DatabaseException dbe)
      {
        // Setup errors appear as a message instead of propagating, so the caller still gets a form
        // object, though controls created after the failure are missing.
        cUserMessage.ShowMessage(dbe.DatabaseMessage);
      }
      catch (Exception ex)
      {
        cUserMessage.ShowMessage(ex.Message);
      }
    }

    /// <summary>
    /// Opens a job list for the chart point clicked: one personnel category on one day.
    /// </summary>
    void cht_jtchartclicked(object sender, EventArgs e)
    {
      
      // Holds the status text of the last query; anything other than "OK" becomes the
      // DatabaseException message.
      string s_qstat = "OK";
      // The wait form is created outside try so finally can always close it.
      JTWaitForm jtwait = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));
      try
      {
        jtwait.Show();
        jtwait.Refresh();
        
        
        cJTEventArgs jevent = (cJTEventArgs)e;
        // The event parameter carries the category code, possibly with a "USED_" prefix.
        string s_code = jevent.EventParameter;
        string s_column = "timer_est";
        // A "USED_" prefix marks the used-hours series: the prefix is stripped to get the category
        // code and actual hours are filtered instead of estimated hours.
        if (s_code.StartsWith("USED_"))
        {
          // Example: "USED_ELEK" becomes "ELEK", and history jobs are then matched on actual hours
          // instead of estimates.
          s_code = s_code.Substring(5);
          s_column = "timer";
        }
        // The clicked day arrives as an object and is converted to a date for both range
        // conditions.
        DateTime d_sel = Convert.ToDateTime(jevent.EventObject);

        // The job is included when the selected day lies between its start and finish dates. For
        // planned jobs the due date stands in for the start.
        string s_addSql1 = " (" + isyDBC.isyDateCompare("plan_dato", d_sel, "<=")
                                + "  and " + isyDBC.isyDateCompare("ferdig_dato", d_sel, ">=")
                          + ") ";
        // Planned jobs use the due date as their start, so the history condition is reused with
        // only the column name swapped.
        string s_addSql0 = s_addSql1.Replace("plan_dato", "forfdato");

        // Planned jobs count only with status B or F and when a resource row for the category has
        // hours above zero. s_column is not used here; this query always tests timer.
        string s_sql1 = "select objid, js_objectid, js_teller, jp_enabled, objectid, overskrift, prioritet, styringstype, tidant_forf, hvatid_forf, varighet, kategori, status_k, systemstatus, forfdato, ansvarlig, jobbkat_k, jobbspes_k, ansv_utf, utf_avd, prosjekt_k, arsak_k, omstendig_k1, frist_ferdig_dato,"
                        + "ferdig_dato, null as pabegynt_dato from t100jobbplan where (valid_objects_jp) and " + s_addSql0
                        + "and (status_k = 'B' or status_k = 'F') and objectid in (select objectid from t186ant_js_ressurser where restype = 'P' and kode = '" + s_code.Replace("'", "''")
                        + "' and " + isyDBC.isyNvl("timer", "0") + " > 0)";
        // History columns are renamed or filled with constants so the table matches the planned
        // query column for column, for example navn as overskrift and 0 as js_teller.
        string s_sql2 = "select objid, js_objectid, 0 as js_teller, 'Y' as jp_enabled, objectid, navn as overskrift, prioritet, null as styringstype, null as tidant_forf, null as hvatid_forf, varighet, kategori, status_k, systemstatus, ferdig_dato as forfdato, ansvarlig, jobbkat_k, jobbspes_k, ansv_utf, utf_avd, prosjekt_k, arsak_k, omstendig_k as omstendig_k1, frist_ferdig_dato,"
                        + " ferdig_dato, pabegynt_dato from t24jobb_historikk where (valid_objects) and " + s_addSql1
                        + "and objectid in (select objectid from t135ressurser where restype = 'P' and kode = '" + s_code.Replace("'", "''")
                        + "' and " + isyDBC.isyNvl(s_column, "0") + " > 0)";


        // Both statements pass through the same rewrite before running.
        s_sql2 = cJTGetDataLists.ReplaceSQLText(ActiveDatabase.DatabaseHandler, s_sql2);
        s_sql1 = cJTGetDataLists.ReplaceSQLText(ActiveDatabase.DatabaseHandler, s_sql1);

        DataSet ds_ressel = new DataSet();
        // History rows load first. Planned rows are added to the same table only when estimates
        // are shown, so both selects must keep the same column list and order.
        s_qstat = ActiveDatabase.DatabaseHandler.GetDataSet(ds_ressel, "t100jobbplan", s_sql2);
        if (s_qstat != "OK")
          throw new DatabaseException(s_qstat);

        // Without estimates, only completed history jobs are listed.
        if (chb_stat.Checked)
        {
          s_qstat = ActiveDatabase.DatabaseHandler.GetDataSet(ds_ressel, "t100jobbplan", s_sql1);
          if (s_qstat != "OK")
            throw new DatabaseException(s_qstat);
        }
        // In dialog mode the wait form is closed before the list opens so it does not stay over
        // it; finally closes it again in all cases.
        if (cStartData.ShowAllWindowsAsDialog == "J")
          jtwait.Close();
        // The list report gets the merged data set under the JOBPLAN_JS layout.
        cJTListReports job_plan = new cJTListReports(ActiveDatabase.DatabaseHandler, "JOBPLAN_JS", ds_ressel);
      }
      catch (DatabaseException dbe)
      {
        cUserMessage.ShowMessage(dbe.DatabaseMessage);
      }
      catch (Exception ex)
      {
        cUserMessage.ShowMessage(ex.Message);
      }
      finally
      {
        jtwait.Close();
      }
    }

    /// <summary>
    /// Rebuilds the chart from the checked categories and the current dates and estimate toggle.
    /// </summary>
    private void btn_update_Click(object sender, EventArgs e)
    {
      // A copy is filtered so the full category table stays intact for later searches. The deletes
      // take effect only at AcceptChanges, so the row indexes stay stable during the loop.
      System.Data.DataTable tempdata = dt_perskat.Copy();
      int i = 0;
      foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in perskat_filter.Items)
      {
        // Any state other than Checked removes the category. Example: with three categories and
        // the second unchecked, row 1 is deleted and the chart gets two rows.
        if (item.CheckState != CheckState.Checked)
          tempdata.Rows[i].Delete();
        i++;
      }
      tempdata.AcceptChanges();
      // The chart is rebuilt from scratch rather than updated, and the click handler must be
      // re-attached to the new instance.
      pan_sch.Controls.Remove(cht);
      cht.Dispose();
      cht = null;

      // The reused reppar keeps the same equipment, area and department filters in every search.
      cht = new cJTShowResourceUse(tempdata, dt_start.DateTime, dt_end.DateTime, chb_stat.Checked,reppar);
      cht.jtchartclicked += new EventHandler(cht_jtchartclicked);
      pan_sch.Controls.Add(cht);

    }

    private void perskat_filter_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
    {
      string s_selected = perskat_filter.Items[e.Index].Value.ToString();
    }

    /// <summary>
    /// Handles the checklist's select-all and unselect-all menu.
    /// </summary>
    void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      // An unrecognised menu tag falls back to checking every item.
      CheckState cist = CheckState.Checked;

      if (e.ClickedItem.Tag.ToString() == "SelectAll")
        cist = CheckState.Checked;
      else if (e.ClickedItem.Tag.ToString() == "UnSelectAll")
        cist = CheckState.Unchecked;

      // The menu's Name picks the list to update, so a menu with another name changes nothing.
      if (((ContextMenuStrip)sender).Name == "perskat_filter")
      {
        foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in perskat_filter.Items)
        {
          item.CheckState = cist;
        }
      }
    }
    #endregion
  }

  /// <summary>
  /// Hosts a cJTTimeListe for one person, with no event routing between it and the ribbon.
  /// </summary>
  public class cTimeListeForm : cJTRibbonFormWindow
  {
    private DatabaseHandler activeconn;
    private cJTPanelControl pan_sch;

    //===============================================================================
    #region Constructors

    public cTimeListeForm(DatabaseHandler conn, string s_persid)
    {
      // An empty ribbon name is passed, unlike the other forms, which build a name from their
      // events.
      InitializeRibbonForm("");

      this.StartPosition = FormStartPosition.CenterScreen;
      activeconn = conn;

      pan_sch = new cJTPanelControl();
      pan_sch.Dock = DockStyle.Fill;
      this.Controls.Add(pan_sch);

      // The time list gets the constructor's connection and the person id directly.
      cJTTimeListe tl = new cJTTimeListe(conn, s_persid);
      tl.Dock = DockStyle.Fill;
      pan_sch.Controls.Add(tl);
      this.AddRibbon();
    }
    #endregion
  }

}
