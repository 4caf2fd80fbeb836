/*
 * Shows a cleaning-task dialog with two grids. The top grid lists existing room cleaning tasks
 * (ccromservice), and the bottom grid lists rooms that have no task yet (probldrom). Both grids
 * share one DataSet. The constructor fills the DataSet from one of three sources: CAD entity keys,
 * the building of a tree node, or later the filter panel and its search button. From the grid
 * toolbars the user can assign every visible task to the chosen team, save edits, or generate
 * cleaning data for the listed rooms, after which the tables are cleared and, in CAD mode,
 * reloaded.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using GaldeVik;
using FDVLib;
using FDVSQL;
using FDVSQL.Renhold;
using ElneRel;
using SeldaNex;

namespace QuadaNix.Dialogbilder
{
  public class AddCleaningTeam : XtraForm
  {
    private cJTDetailGridControl gridtasksrooms = null;
    private cJTDetailGridControl gridmworkshop = null;
    private cJTDetailGridControl gridrom = null;
    private cJTSplitContainerControl spl_main = null;
    private cJTLookUpEdit team = null;
    private cJTLookUpEdit pro = null;
    private cJTLookUpEdit probld = null;
    private cJTLookUpEdit astcls = null;
    private cJTLookUpEdit astclstype = null;
    private cJTLookUpEdit mwotask = null;
    private cJTLookUpEdit mwoprocplan = null;
    private cJTLookUpEdit mwoweekplan = null;
    private cJTLookUpEdit ccqaprofile = null;


    /// <summary>
    /// Holds the ccromservice, probldrom and mworkshop tables that the grids bind to by name; every
    /// query method below fills or clears these same tables.
    /// </summary>
    private DataSet _DataModel = null;
    /// <summary>
    /// CAD entity keys passed to the constructor; non-null only in CAD mode, where it is used to
    /// reload the grids after data generation.
    /// </summary>
    private List<CadEntityKey> foundkeys = null;
    /// <summary>
    /// Building code taken from a PROBLD tree node; it drives the initial load when no CAD keys are
    /// given.
    /// </summary>
    private string buildingcode = null;
    /// <summary>
    /// Workshop code taken from an MWORKSHOP tree node, used only to preselect the team editor.
    /// </summary>
    private string workshopcode = null;

    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
    /// becomes O''Neil; null is returned unchanged and concatenates as empty text.
    /// </summary>
    private static string SqlText(string value)
    {
      return value == null ? null : value.Replace("'", "''");
    }

    public void GetSelectedHandles()
    {
      // With an empty key list nothing is queried and both tables keep their current rows.
      if (foundkeys.Count > 0)
      {
        //Find the tekle object handle and set filter in rooms, an onther filter for task join on room
        for (int i = 0; i < foundkeys.Count; i++)
        {
          // For each key, fetches the tasks of the room whose drawing file and CAD handle match,
          // joining through the floor because the drawing id is stored on probldfloor.
          string ccsql = "select cc.* from ccromservice cc, probldrom r, probldfloor f where cc.probld_code = r.probld_code and cc.probldrom_code = r.probldrom_code and r.probld_code = f.probld_code and r.probldfloor_code = f.probldfloor_code and f.fm_fsdraw_id = " + foundkeys[i].FileId + " and r.cad_object_handle = '" + SqlText(foundkeys[i].Handle) + "'";
          // Selects the same room only when it has no ccromservice row at all, so the lower grid
          // lists just rooms still lacking cleaning tasks.
          string rsql = "select r.* from probldrom r, probldfloor f where r.probld_code = f.probld_code and r.probldfloor_code = f.probldfloor_code and f.fm_fsdraw_id = " + foundkeys[i].FileId + " and r.cad_object_handle = '" + SqlText(foundkeys[i].Handle) + "' and (r.probld_code, r.probldrom_code) not in (select probld_code, probldrom_code from ccromservice)";
          // Each pass loads into the same named tables, so the rows for all keys build up in the
          // grids.
          CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "ccromservice", ccsql);
          CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "probldrom", rsql);
        }
      }
    }

    public void GetAllRoomsForBuilding()
    {
        // Loads every task of the building and every room of the building without a task; used
        // when the dialog is opened from a building node.
        string ccsql = "select cc.* from ccromservice cc where cc.probld_code = '" + SqlText(buildingcode) +"'";
        string rsql = "select r.* from probldrom r where r.probld_code = '" + SqlText(buildingcode) + "' and (r.probld_code, r.probldrom_code) not in (select probld_code, probldrom_code from ccromservice)";
        CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "ccromservice", ccsql);
        CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "probldrom", rsql);
    }

    /// <summary>
    /// SQL fragments built by SetWhere; each condition starts with " and " so they can be joined
    /// and the first prefix cut off later.
    /// </summary>
    private string s_ccwhere = "";
    private string s_rwhere = "";

    public void SetWhere()
    {
      // Both fragments are reset first, so each search reflects only the current editor values.
      s_ccwhere = "";
      s_rwhere = "";
      if (probld.EditValue != null && probld.EditValue.ToString().Length > 0)
      {
        // A chosen building takes precedence; the property filter applies only when no building is
        // chosen.
        s_ccwhere = s_ccwhere + " and cc.probld_code = '" + SqlText(probld.EditValue.ToString()) + "'";
      }
      else if (pro.EditValue != null && pro.EditValue.ToString().Length > 0)
      {
        // The property filter is turned into a subquery over the buildings that belong to it.
        s_ccwhere = s_ccwhere + " and cc.probld_code in (select probld_code from probld where pro_code = '" + SqlText(pro.EditValue.ToString()) + "')";
      }
      if (astcls.EditValue != null && astcls.EditValue.ToString().Length > 0)
      {
        // Room class and room type conditions use alias r, which is valid only in a query that
        // joins probldrom as r.
        s_rwhere = s_rwhere + " and r.astcls_code = '" + SqlText(astcls.EditValue.ToString()) + "'";
      }
      if (astclstype.EditValue != null && astclstype.EditValue.ToString().Length > 0)
      {
        s_rwhere = s_rwhere + " and r.astclstype_code = '" + SqlText(astclstype.EditValue.ToString()) + "'";
      }
      if (mwotask.EditValue != null && mwotask.EditValue.ToString().Length > 0)
      {
        s_ccwhere = s_ccwhere + " and cc.mwotask_code = '" + SqlText(mwotask.EditValue.ToString()) + "'";
      }
      if (ccqaprofile.EditValue != null && ccqaprofile.EditValue.ToString().Length > 0)
      {
        s_ccwhere = s_ccwhere + " and cc.ccqaprofile_code = '" + SqlText(ccqaprofile.EditValue.ToString()) + "'";
      }
      if (mwoprocplan.EditValue != null && mwoprocplan.EditValue.ToString().Length > 0)
      {
        s_ccwhere = s_ccwhere + " and cc.mwoprocplan_code = '" + SqlText(mwoprocplan.EditValue.ToString()) + "'";
      }
      if (mwoweekplan.EditValue != null && mwoweekplan.EditValue.ToString().Length > 0)
      {
        s_ccwhere = s_ccwhere + " and cc.mwoweekplan_code = '" + SqlText(mwoweekplan.EditValue.ToString()) + "'";
      }

    }


    public void GetRoomsForSearch()
    {
      // Called only from the search button, which exists only when no CAD keys were given, so all
      // filter editors used by SetWhere have been created.
      SetWhere();
      // Task and room conditions are combined because the task query below joins probldrom r.
      string ccsql = s_ccwhere + s_rwhere;
      string rsql = "";
      // Clears old results so a search replaces rather than adds to the grids.
      if (_DataModel.Tables["ccromservice"] != null)
        _DataModel.Tables["ccromservice"].Clear();
      if (_DataModel.Tables["probldrom"] != null)
        _DataModel.Tables["probldrom"].Clear();

      // The room query needs a building; without one, only tasks are searched and the room panel
      // is hidden.
      if (probld.EditValue != null && probld.EditValue.ToString().Length > 0)
      {
        rsql = probld.EditValue.ToString();
      }
      // With no filter at all, no task query runs and the top grid stays empty.
      if (ccsql.Length > 0)
      {
        // Substring(4) drops the leading " and" of the first condition; for example " and
        // cc.mwotask_code = 'X'" becomes " cc.mwotask_code = 'X'" after " where ".
        string originalselect = Renholdsoppgave.select_ccromservice + " inner join probldrom r on cc.probld_code = r.probld_code and cc.probldrom_code = r.probldrom_code " +
                                " where " + ccsql.Substring(4);
        CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "ccromservice", originalselect);
      }
      if (rsql.Length > 0)
      {
        // Uses NOT EXISTS to list the building's rooms that have no task row, matching on building
        // and room code.
        string rsql1 = "select r.* from probldrom r where r.probld_code = '" + SqlText(rsql) + "' and not exists (select 1 from ccromservice where probld_code = r.probld_code and probldrom_code = r.probldrom_code)";
        CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "probldrom", rsql1);
        // Panel 2 with the room grid is shown only when a building was given; otherwise just the
        // task grid is visible.
        spl_main.PanelVisibility = SplitPanelVisibility.Both;
      }
      else
      {
        spl_main.PanelVisibility = SplitPanelVisibility.Panel1;
      }
    }


    private void GetTeams()
    {
      // A status other than "OK" is turned into a DatabaseException so that both failure paths end
      // in a message box.
      string lastErrMsg = "OK";
      try
      {
        string sql = "select * from mworkshop";
        lastErrMsg = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "mworkshop", sql);
        if (lastErrMsg != "OK")
          throw new CommonLibraries.DatabaseManager.DatabaseException(lastErrMsg);
      }
      catch (CommonLibraries.DatabaseManager.DatabaseException dbex)
      {
        FDVUserMessage.cUserMessage.ShowMessage(dbex.DatabaseMessage);
      }
      catch (Exception ex)
      {
        FDVUserMessage.cUserMessage.ShowMessage(ex.Message);
      }
    }

    /// <summary>
    /// Convenience overload used when no tree node context is available.
    /// </summary>
    public AddCleaningTeam(object keys) : this(keys, null)
    {
    }

    public AddCleaningTeam(object keys, cNodeType jtnode)
    {
      InitializeComponent();
      // Only PROBLD and MWORKSHOP nodes are used; any other category leaves both codes null.
      if (jtnode != null && jtnode.ObjectCategory != null)
      {
        if (jtnode.ObjectCategory == "PROBLD")
        {
          buildingcode = jtnode.NodeCode;
        }
        else if (jtnode.ObjectCategory == "MWORKSHOP")
        {
          workshopcode = jtnode.NodeCode;
        }
      }
      this.Size = new Size(1600, 1000);
      _DataModel = new DataSet();
      // The task table gets extra text columns for display; Save excludes them when writing back.
      _DataModel.Tables.Add(FDVLib.HelpClasses.CreateDataTable("ccromservice"));
      _DataModel.Tables["ccromservice"].Columns.Add(new DataColumn("astcls_name", typeof(string)));
      _DataModel.Tables["ccromservice"].Columns.Add(new DataColumn("astclstype_name", typeof(string)));
      _DataModel.Tables["ccromservice"].Columns.Add(new DataColumn("probldromfc_name", typeof(string)));
      _DataModel.Tables["ccromservice"].Columns.Add(new DataColumn("ccmod_factor_pct", typeof(string)));
      _DataModel.Tables["ccromservice"].Columns.Add(new DataColumn("room_name", typeof(string)));
      // Task rows are keyed by building, room and task code.
      _DataModel.Tables["ccromservice"].PrimaryKey = new DataColumn[] { _DataModel.Tables["ccromservice"].Columns["probld_code"],
                                                                        _DataModel.Tables["ccromservice"].Columns["probldrom_code"],
                                                                        _DataModel.Tables["ccromservice"].Columns["mwotask_code"] };
      _DataModel.Tables.Add(FDVLib.HelpClasses.CreateDataTable("probldrom"));
      _DataModel.Tables.Add(FDVLib.HelpClasses.CreateDataTable("mworkshop"));

      // CAD keys take priority over a building node; with neither, the grids start empty until a
      // search is run.
      if (keys != null)
      {
        // Throws InvalidCastException if keys is not a List<CadEntityKey>.
        foundkeys = (List<CadEntityKey>)keys;
        GetSelectedHandles();
      }
      else if (buildingcode != null)
      {
        GetAllRoomsForBuilding();
      }

      cJTPanelControl pnlFind = new cJTPanelControl();
      pnlFind.Height = 60;
      pnlFind.Dock = DockStyle.Top;
      cJTLabel lbl_team = new cJTLabel();
      lbl_team.Width = 130;
      lbl_team.Text = "Team:";
      lbl_team.Location = new Point(10, 10);
      pnlFind.Controls.Add(lbl_team);
      team = new cJTLookUpEdit(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "STDLOV_MWORKSHOP");
      team.Location = new Point(140, 10);
      team.Width = 200;
      if (workshopcode != null && workshopcode.Length > 0)
      {
        team.EditValue = workshopcode;
      }
      pnlFind.Controls.Add(team);
      // The filter group and search button are built only outside CAD mode, so pro, probld and the
      // other filter editors stay null when keys are given.
      if (keys == null)
      {
        pnlFind.Height = 220;
        cJTGroupControl grpFind = new cJTGroupControl();
        grpFind.Location = new Point(0, 60);
        grpFind.Size = new Size(1000, 160);
        pnlFind.Controls.Add(grpFind);


        cJTLabel lbl_pro = new cJTLabel();
        lbl_pro.Width = 130;
        lbl_pro.Text = "Eiendom:";
        lbl_pro.Location = new Point(10, 25);
        grpFind.Controls.Add(lbl_pro);

        pro = new cJTLookUpEdit(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "STDLOV_PRO");
        pro.Location = new Point(140, 25);
        pro.Width = 200;
        // Changing the property reloads and clears the building list.
        pro.jtcombochanged += new EventHandler(pro_jtcombochanged);
        grpFind.Controls.Add(pro);
        cJTLabel lbl_probld = new cJTLabel();
        lbl_probld.Width = 130;
        lbl_probld.Text = "Bygning:";
        lbl_probld.Location = new Point(360, 25);
        grpFind.Controls.Add(lbl_probld);
        probld = new cJTLookUpEdit(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "STDLOV_PROBLD");
        probld.Location = new Point(490, 25);
        probld.Width = 200;
        grpFind.Controls.Add(probld);


        cJTLabel lbl_astcls = new cJTLabel();
        lbl_astcls.Width = 130;
        lbl_astcls.Text = "Romfunksjon:";
        lbl_astcls.Location = new Point(10, 55);
        grpFind.Controls.Add(lbl_astcls);
        astcls = new cJTLookUpEdit(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "STDLOV_ASTCLS");
        astcls.Location = new Point(140, 55);
        astcls.Width = 200;
        // Changing the room class narrows the room type list.
        astcls.jtcombochanged += new EventHandler(astcls_jtcombochanged);
        grpFind.Controls.Add(astcls);
        cJTLabel lbl_astclstype = new cJTLabel();
        lbl_astclstype.Width = 130;
        lbl_astclstype.Text = "Romtype:";
        lbl_astclstype.Location = new Point(360, 55);
        grpFind.Controls.Add(lbl_astclstype);
        astclstype = new cJTLookUpEdit(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "STDLOV_ASTCLSTYPE");
        astclstype.Location = new Point(490, 55);
        astclstype.Width = 200;
        grpFind.Controls.Add(astclstype);


        cJTLabel lbl_mwotask = new cJTLabel();
        lbl_mwotask.Width = 130;
        lbl_mwotask.Text = "Oppgave:";
        lbl_mwotask.Location = new Point(10, 85);
        grpFind.Controls.Add(lbl_mwotask);
        // Task lookup uses a cleaning-specific list (STDLOV_MWOTASK_RENH) rather than the generic
        // task list.
        mwotask = new cJTLookUpEdit(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "STDLOV_MWOTASK_RENH");
        mwotask.Location = new Point(140, 85);
        mwotask.Width = 200;
        grpFind.Controls.Add(mwotask);

        cJTLabel lbl_ccqaprofile = new cJTLabel();
        lbl_ccqaprofile.Width = 130;
        lbl_ccqaprofile.Text = "Kvalitet:";
        lbl_ccqaprofile.Location = new Point(360, 85);
        grpFind.Controls.Add(lbl_ccqaprofile);
        ccqaprofile = new cJTLookUpEdit(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "STDLOV_CCQAPROFILE");
        ccqaprofile.Location = new Point(490, 85);
        ccqaprofile.Width = 200;
        grpFind.Controls.Add(ccqaprofile);



        cJTLabel lbl_mwoprocplan = new cJTLabel();
        lbl_mwoprocplan.Width = 130;
        lbl_mwoprocplan.Text = "Frekvensplan:";
        lbl_mwoprocplan.Location = new Point(10, 115);
        grpFind.Controls.Add(lbl_mwoprocplan);
        mwoprocplan = new cJTLookUpEdit(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "STDLOV_MWOPROCPLAN");
        mwoprocplan.Location = new Point(140, 115);
        mwoprocplan.Width = 200;
        grpFind.Controls.Add(mwoprocplan);
        cJTLabel lbl_mwoweekplan = new cJTLabel();
        lbl_mwoweekplan.Width = 130;
        lbl_mwoweekplan.Text = "Ukeplan:";
        lbl_mwoweekplan.Location = new Point(360, 115);
        grpFind.Controls.Add(lbl_mwoweekplan);
        mwoweekplan = new cJTLookUpEdit(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "STDLOV_MWOWEEKPLAN");
        mwoweekplan.Location = new Point(490, 115);
        mwoweekplan.Width = 200;
        grpFind.Controls.Add(mwoweekplan);

        cJTButton btn = new cJTButton();
        btn.Text = "Vis renholdsoppgaver";
        btn.Location = new Point(700, 25);
        btn.Size = new Size(290, 30);
        btn.Click += new EventHandler(btn_Click);
        grpFind.Controls.Add(btn);
      }

      XtraUserControl grdCon1 = new XtraUserControl();
      // Binds to the shared DataSet's ccromservice table; multi-select and the auto-filter row let
      // the user narrow which rows RelateToTeam will change.
      gridtasksrooms = new cJTDetailGridControl(ref _DataModel, "CCROMSERVICE", ref grdCon1, null, false, true);
      gridtasksrooms.ShowGridAutoFilterRow = true;
      gridtasksrooms.MultiSelect = true;
      gridtasksrooms.HideToolbarItem("NewRel");
      gridtasksrooms.HideToolbarItem("Delete");
      gridtasksrooms.HideToolbarItem("GenCCData");
      gridtasksrooms.AddToolbarItem("RelateToTeam", cJTApplicationText.GetUserMessage("RelateToTeam"), "TrashSmall");
      gridtasksrooms.AddToolbarItem("Save", cJTApplicationText.GetUserMessage("MSave"), "SaveSmall");
      // The grid's own toolbar handling is turned off so the button ids added here reach this
      // form's handler.
      gridtasksrooms.HandleToolbarEvent = false;
      gridtasksrooms.jttoolbarclicked += new EventHandler(gridtasksrooms_jttoolbarclicked);
      grdCon1.Dock = DockStyle.Fill;
      GroupControl grpTasks = new GroupControl();
      grpTasks.Size = new Size(1210, 480);
      grpTasks.Location = new Point(10, 100);
      grpTasks.Text = cJTApplicationText.GetUserMessage("CPROBEHOV");
      grpTasks.Controls.Add(grdCon1);
      grpTasks.Dock = DockStyle.Fill;

      XtraUserControl grdCon2 = new XtraUserControl();
      gridrom = new cJTDetailGridControl(ref _DataModel, "PROBLDROM", ref grdCon2, null, false, true);
      gridrom.HideToolbarItem("NewRel");
      gridrom.HideToolbarItem("Delete");
      gridrom.AddToolbarItem("Save", cJTApplicationText.GetUserMessage("MSave"), "SaveSmall");
      gridrom.AddToolbarItem("GenCCData", cJTApplicationText.GetUserMessage("GENCCDATAROOMS"), "TrashSmall");
      gridrom.HandleToolbarEvent = false;
      gridrom.jttoolbarclicked += new EventHandler(gridrom_jttoolbarclicked);

      ((GridView)gridrom.MainView).CellValueChanging += AddCleaningTeam_CellValueChanging;
      grdCon2.Dock = DockStyle.Fill;
      GroupControl grpRooms = new GroupControl();
      grpRooms.Size = new Size(600, 480);
      grpRooms.Location = new Point(620, 590);
      grpRooms.Text = cJTApplicationText.GetUserMessage("MANGLERRENHOLD");
      grpRooms.Controls.Add(grdCon2);
      grpRooms.Dock = DockStyle.Fill;

      spl_main = new cJTSplitContainerControl();
      spl_main.Dock = DockStyle.Fill;
      spl_main.SplitterPosition = 600;
      // Horizontal = false stacks the task grid above the room grid.
      spl_main.Horizontal = false;
      spl_main.Panel1.Controls.Add(grpTasks);
      this.Controls.Add(spl_main);
      spl_main.Panel2.Controls.Add(grpRooms);
      // Added after the filling split container so it is docked first and takes the top edge,
      // leaving the remaining space to the grids.
      this.Controls.Add(pnlFind);
      // In CAD mode every loaded task starts selected.
      if (keys != null)
      {
        ((GridView)gridtasksrooms.MainView).SelectAll();
      }
    }

    private void AddCleaningTeam_CellValueChanging(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
    {
      // Only changes to the room type column are handled; edits to other cells pass through
      // untouched.
      if (e.Column.FieldName.ToLower() != "astclstype_code")
        return;

      // Commits the editor so the current row holds the latest values before the related codes are
      // updated.
      gridrom.MainView.CloseEditor();
      gridrom.MainView.UpdateCurrentRow();

      DataRow dataRow = ((GridView)gridrom.MainView).GetDataRow(e.RowHandle);
      if (dataRow != null)
      {
        // The new value comes from the event arguments, because the change may not yet be stored
        // in the row.
        string cleaningTypeCode = Convert.ToString(e.Value);
        Egenskapsbilder.RomUI.UpdateRelatedCodes(dataRow, cleaningTypeCode);
      }
    }

    private void astcls_jtcombochanged(object sender, EventArgs e)
    {
      if (astcls.EditValue != null && astcls.EditValue.ToString().Length > 0)
      {
        // Limits room types to the chosen class and sorts by the displayed "description (code)"
        // text; the current room type value is not cleared.
        astclstype.UpdateDataFromSQL("SELECT astclstype_code, description||' ('||astclstype_code||')' FROM astclstype where astcls_code = '" + SqlText(astcls.EditValue.ToString()) + "' order by 2");
      }
    }

    private void btn_Click(object sender, EventArgs e)
    {
      GetRoomsForSearch();
    }

    private void pro_jtcombochanged(object sender, EventArgs e)
    {
      if (pro.EditValue != null && pro.EditValue.ToString().Length > 0)
      {
        // Lists only buildings of the chosen property whose delete_flag is not -1 (null counts as
        // 0), sorted by display text, then clears the building value so no building from another
        // property stays selected.
        probld.UpdateDataFromSQL("select probld_code, name ||' ('||probld_code||')' from probld where nvl(delete_flag,0) <> -1  and pro_code = '" + SqlText(pro.EditValue.ToString()) + "' order by 2");
        probld.EditValue = null;
      }
    }

    private void gridrom_jttoolbarclicked(object sender, EventArgs e)
    {
      cJTEventArgs s = (cJTEventArgs)e;

      // Event types are matched by prefix against the toolbar ids added in the constructor.
      if (s.EventType.StartsWith("Save"))
      {
        // Commits the pending cell edit before writing the room table back.
        this.gridrom.MainView.CloseEditor();
        this.gridrom.MainView.UpdateCurrentRow();
        FDVLib.HelpClasses.UpdateTable(_DataModel, "probldrom");
      }
      else if (s.EventType.StartsWith("GenCCData"))
      {

        // Data generation requires update rights for RENHOLD; without them nothing is generated or
        // cleared.
        if (!FDVLib.cStartData.CheckUpdatePriv("RENHOLD"))
        {
          FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CCNOTPRIV"));
          return;
        }

        int numberOfTasks = 0;
        // The building editor is null in CAD mode, hence the null-conditional chain; a null code
        // makes IsUpdateOptionSet return true.
        string proBuildingCode = probld?.EditValue?.ToString();
        if (IsUpdateOptionSet(proBuildingCode))
        {
          // Generates data for every row in the room table, not only the selected ones, and adds
          // up the tasks each calculation inserted.
          foreach (DataRow rr in _DataModel.Tables["probldrom"].Rows)
          {
            Renholdsberegninger gcc = new Renholdsberegninger(rr["probld_code"].ToString(), rr["probldfloor_code"].ToString(), rr["probldrom_code"].ToString());
            string resultat = gcc.GenererRenholdsdata();
            if (resultat != "OK")
            {
              // A failing room only shows its message; the loop goes on with the next room.
              FDVUserMessage.cUserMessage.ShowMessage(resultat);
            }
            numberOfTasks += gcc.InsertedTasks;
            gcc = null;
          }
        }
        else
        {
          FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CCOPTION"));
        }
        // The count is shown even when generation was skipped, in which case it reports 0.
        FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CCTASKSADD", numberOfTasks.ToString()));
        // Both tables are cleared so generated tasks do not show stale rows; only CAD mode
        // reloads, so after a search the user must search again.
        this._DataModel.Tables["ccromservice"].Clear();
        this._DataModel.Tables["probldrom"].Clear();
        if (foundkeys != null)
        {
          GetSelectedHandles();
        }

      }
    }

    private bool IsUpdateOptionSet(string proBuildingCode)
    {
      // With no building code the option check is skipped and true is returned.
      if (!string.IsNullOrWhiteSpace(proBuildingCode)){
        string ccUpdateoptionCode = FDVLib.HelpClasses.GetDBText("select ccupdateoption_id from ccprobldpar where probld_code = '" + SqlText(proBuildingCode) + "'").ToString();
        // An empty option id or "0" means cleaning updates are not enabled for the building.
        if (string.IsNullOrWhiteSpace(ccUpdateoptionCode) || ccUpdateoptionCode == "0")
          return false;
      }
      return true;
    }

    public string Save()
    {
      string lastErrMsg = "OK";
      try
      {
        // Only modified rows trigger a write; rows that are only added or deleted do not start
        // UpdateTable here.
        if (this._DataModel.HasChanges(DataRowState.Modified))
        {
          // These are the display-only columns added to the task table in the constructor.
          List<string> columnsToIgnore = new List<string>();
          columnsToIgnore.Add("astcls_name");
          columnsToIgnore.Add("astclstype_name");
          columnsToIgnore.Add("probldromfc_name");
          columnsToIgnore.Add("ccmod_factor_pct");
          columnsToIgnore.Add("room_name");
          FDVLib.HelpClasses.UpdateTable(_DataModel, "ccromservice", "ccromservice", null, columnsToIgnore);
        }
      }
      catch (CommonLibraries.DatabaseManager.DatabaseException dbex)
      {
        lastErrMsg = dbex.DatabaseMessage;
      }
      catch (Exception ex)
      {
        lastErrMsg = ex.Message;
      }
      // Returns "OK" on success or no changes, otherwise the error text, and leaves it to the
      // caller to show it.
      return lastErrMsg;
    }

    private void gridtasksrooms_jttoolbarclicked(object sender, EventArgs e)
    {
      cJTEventArgs s = (cJTEventArgs)e;

      if (s.EventType.StartsWith("RelateToTeam"))
      {
        SetTeamRelation();
      }
      else if (s.EventType.StartsWith("Save"))
      {
        // Commits the editor so the last typed value is included in the save.
        this.gridtasksrooms.MainView.CloseEditor();
        this.gridtasksrooms.MainView.UpdateCurrentRow();
        string saveResult = Save();
        if (saveResult != "OK")
          FDVUserMessage.cUserMessage.ShowMessage(saveResult);
      }
    }


    private void SetTeamRelation()
    {
      // Walks the visible rows in display order, so rows hidden by the auto-filter row are left
      // unchanged while the grid's selection is not used.
      for (int i = 0; i < ((GridView)this.gridtasksrooms.MainView).RowCount; i++)
      {
        int rowhandle = ((GridView)this.gridtasksrooms.MainView).GetVisibleRowHandle(i);
        // Negative handles are skipped, since GridView uses them for group rows that have no data
        // row.
        if (rowhandle >= 0)
        {
          ((GridView)this.gridtasksrooms.MainView).GetDataRow(rowhandle)["mworkshop_code"] = team.EditValue != null ? team.EditValue : System.DBNull.Value;
        }
      }

      // Saves right away, so the team assignment is written without pressing Save.
      string saveResult = Save();
      if (saveResult != "OK")
        FDVUserMessage.cUserMessage.ShowMessage(saveResult);
    }



    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Text = "Renholdsoppgaver";
    }
  }
}
