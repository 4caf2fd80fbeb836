/*
 * Lists rent-update approvals that are ready for a warning letter and have no approved deviation
 * yet, so the user can mark deviations as approved and save them. The constructor builds an
 * in-memory DataSet with one table, binds a grid to it and fills the case-worker and cost-center
 * filters from the database. Changing either filter runs Search, which reloads the table through
 * GetRegulationDeviations. Save sends the grid's modified rows to UpdateDeviaitionRegulations
 * inside one transaction. The table in deviationSyncModel is the state that the grid, the reload
 * and the save all share.
 */
using FDVDBLobs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using GarnoVan;
using EphorteClient;
using FDVLib;
using DevExpress.XtraReports.UI;
using FDVSQL;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using CommonLibraries.NorbeVo;
using CommonUserControls;
using QuadaNix;
using GalbeLor;
using JobPlanGeneration;
using DevExpress.XtraNavBar;
using ElneRel;
using WelriLix;
using InitiativeModule;

namespace QuadaNix.Dialogbilder
{
  public class RegulationDeviationForm : DevExpress.XtraEditors.XtraForm
  {
    private cJTDetailGridControl deviationGridControl;
    /// <summary>
    /// The name is used in two ways: as the DataTable name that Search and Save look up, and in
    /// upper case as the table key passed to the grid.
    /// </summary>
    private const string deviationTableName = "rent_update_deviation";
    /// <summary>
    /// Holds the single table that the grid edits, GetRegulationDeviations refills and
    /// UpdateDeviaitionRegulations writes back.
    /// </summary>
    private DataSet deviationSyncModel;
    private System.ComponentModel.IContainer components;
    private DevExpress.XtraEditors.GroupControl groundPropertyGroup;
    private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager1;
    private SimpleButton showContractButton;
    private SimpleButton saveButton;
    private GroupControl groupControl1;
    private CheckedComboBoxEdit ecoCostCheckedComboBoxEdit;
    private LookUpEdit caseWorkerLookUpEdit;
    private LabelControl costCenterLabel;
    private LabelControl caseWorkerLabel;


    /// <summary>
    /// Presets the cost-center selection only after this() has bound the editor's data source.
    /// Assigning EditValue can raise EditValueChanged, whose handler runs Search with the preset
    /// cost centers.
    /// </summary>
    public RegulationDeviationForm(object ecoCostsChosen) : this()
    {
      ecoCostCheckedComboBoxEdit.EditValue = ecoCostsChosen;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public RegulationDeviationForm()
    {
      InitializeComponent();

      // The model must exist before AddRegulationDeviationGrid, because the grid takes it by
      // reference.
      deviationSyncModel = CreateDeviationSyncModel();

      AddRegulationDeviationGrid();

      LocalizeForm();

      // Saksbehandlerfilter
      DataTable dt = new DataTable();
      // The query fetches the person code and name of every person whose saksbeh flag is 'J'. The
      // list only appears if the query returns "OK"; otherwise the lookup stays unbound.
      string SQL = "select person_k, person_t from t146person where saksbeh = 'J' order by 1";
      if (ActiveDatabase.DatabaseHandler.GetDataTable(dt, SQL) == "OK")
      {
        // Inserts a blank-key row at position 0 under the localized "all" text. Choosing it gives
        // an EditValue of "", which GetRegulationDeviations treats as no case-worker filter.
        DataRow dr = dt.NewRow();
        dr["person_k"] = ""; 
        dr["person_t"] = cJTApplicationText.GetUserMessage("ALLGENERAL");
        dt.Rows.InsertAt(dr, 0);

        caseWorkerLookUpEdit.Properties.DataSource = dt;
        caseWorkerLookUpEdit.Properties.ValueMember = "PERSON_K";
        caseWorkerLookUpEdit.Properties.DisplayMember = "PERSON_T";
        caseWorkerLookUpEdit.Properties.NullText = string.Empty;
        caseWorkerLookUpEdit.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.None;
        caseWorkerLookUpEdit.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("PERSON_K", "", 50));
        caseWorkerLookUpEdit.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("PERSON_T", cJTApplicationText.GetUserMessage("CaseWorkerName"), 50)); 
        // Starts on the blank "all" row. Assigning the value can raise EditValueChanged and so
        // trigger a first Search.
        caseWorkerLookUpEdit.EditValue = "";
      }

      // Ansvarsenheter
      DataTable dt2 = new DataTable();

      // Offers only the cost centers linked to the current user through person_ecoorg. Each is
      // shown as "code - name" under the alias name, and the code is kept as the value that
      // GetEcoOrgCodeWhere later splits.
      SQL = "select ecoorg.ecoorg_code, ecoorg.ecoorg_code || ' - ' || ecoorg.name name from ecoorg,person_ecoorg where " +
            " ecoorg.ecoorg_code = person_ecoorg.ecoorg_code and person_k = '" + SqlQuote(cStartData.JTUser) + "'";
        // Creates a DataColumn object
        DataColumn column = new DataColumn("test", typeof(bool));

      // Adds the column to the table
      dt2.Columns.Add(column);


      if (ActiveDatabase.DatabaseHandler.GetDataTable(dt2, SQL) == "OK")
      {
        ecoCostCheckedComboBoxEdit.Properties.DataSource = dt2;
        ecoCostCheckedComboBoxEdit.Properties.ValueMember = "ECOORG_CODE";
        ecoCostCheckedComboBoxEdit.Properties.DisplayMember = "NAME"; 
      }
    }

    /// <summary>
    /// Doubles single quotes so a value can sit inside a SQL string literal; for example, O'Neil
    /// becomes O''Neil. Convert.ToString turns a null object into an empty string.
    /// </summary>
    private static string SqlQuote(object value)
    {
      return Convert.ToString(value).Replace("'", "''");
    }

    private void LocalizeForm()
    {
      this.Text = cJTApplicationText.GetUserMessage("RegulationDeviationFormText");

      caseWorkerLabel.Text = cJTApplicationText.GetUserMessage("RegulationWarningCaseWorkerLabelText");
      costCenterLabel.Text = cJTApplicationText.GetUserMessage("RegulationWarningCostCenterLabelText");
      showContractButton.Text = cJTApplicationText.GetUserMessage("RegulationWarningShowContractButtonText");
      // Button captions and images come from the application's text and image resources, keyed by
      // the strings shown.
      showContractButton.Image = cFDVImageRes.GetJTImage("PropLarge");

      saveButton.Text = cJTApplicationText.GetUserMessage("RegulationWarningSaveButtonText");
      saveButton.Image = cFDVImageRes.GetJTImage("SaveLarge");
    }

    private DataSet CreateDeviationSyncModel()
    {
      // Column names match the aliases selected in GetRegulationDeviations, so GetDataTable fills
      // them by name. The Int64 ids are left null until a deviation row exists in the database.
      DataSet model = new DataSet();

      DataTable datatable = new DataTable(deviationTableName);
      datatable.Columns.Add(new DataColumn("rent_update_deviation_id", typeof(Int64)));
      datatable.Columns.Add(new DataColumn("deviation_approved", typeof(string)));
      datatable.Columns.Add(new DataColumn("deviation_approved_by", typeof(string)));
      datatable.Columns.Add(new DataColumn("deviation_approved_date", typeof(DateTime)));
      datatable.Columns.Add(new DataColumn("rent_update_approval_id", typeof(Int64)));
      datatable.Columns.Add(new DataColumn("lealease_id", typeof(Int64)));
      datatable.Columns.Add(new DataColumn("lease_ident", typeof(string)));
      datatable.Columns.Add(new DataColumn("description", typeof(string)));
      datatable.Columns.Add(new DataColumn("eco_org", typeof(string)));
      datatable.Columns.Add(new DataColumn("ecoorg_name", typeof(string)));
      datatable.Columns.Add(new DataColumn("rent_start_date", typeof(DateTime)));
      datatable.Columns.Add(new DataColumn("rent_end_date", typeof(DateTime)));
      datatable.Columns.Add(new DataColumn("customer_name", typeof(string)));

      model.Tables.Add(datatable);

      return model;
    }

    private void ShowLealease()
    {
      // Does nothing when no grid row is selected. Otherwise it opens the selected row's lease in
      // a modal ribbon window.
      if (deviationGridControl.FirstSelectedRowNode != null)
      {
        DataRow dr = deviationGridControl.FirstSelectedRowNode.NodeRow;

        if (dr != null)
        {
          cNodeType nodeType = new cNodeType();
          // The lease is identified to LeiekontraktUI by lealease_id, passed as the node code.
          nodeType.NodeCode = dr["lealease_id"].ToString();

          cJTRibbonFormWindow ribbon = new cJTRibbonFormWindow();
          ribbon.InitializeRibbonForm("LOVSTD");

          XtraUserControl dialogUserControl = new LeiekontraktUI(nodeType, "Get", false);
          dialogUserControl.Dock = DockStyle.Fill;
          // Sizes the window 20 pixels larger than the lease control in each direction, and titles
          // it with the lease ident and description.
          ribbon.Size = new System.Drawing.Size(dialogUserControl.Width + 20, dialogUserControl.Height + 20);
          ribbon.ClientSize = new System.Drawing.Size(dialogUserControl.Width + 20, dialogUserControl.Height + 20);
          ribbon.Text = dr["lease_ident"].ToString() + " " + dr["description"].ToString();
          ribbon.Controls.Add(dialogUserControl);
          ribbon.AddRibbon();
          // The window is modal, so the lease control is closed only after the user dismisses it.
          ribbon.ShowDialog();
          ((LeiekontraktUI)dialogUserControl).Close();
        }
      }
    }

    private void AddRegulationDeviationGrid()
    {
      // The grid is hosted in a docked user control that is placed inside groundPropertyGroup.
      XtraUserControl rentUpdateApprovalUserControl = new XtraUserControl();
      rentUpdateApprovalUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
      deviationGridControl = new cJTDetailGridControl(ref deviationSyncModel, deviationTableName.ToUpper(), ref rentUpdateApprovalUserControl, null, false, true);
      deviationGridControl.ShowGridAutoFilterRow = true;

      groundPropertyGroup.Controls.Add(rentUpdateApprovalUserControl);

      DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)deviationGridControl.MainView;
      // Rows are never added or deleted here. They come only from Search, and Save only handles
      // rows in the Modified state.
      deviationGridControl.HideToolbarItem("NewRel");
      deviationGridControl.HideToolbarItem("Delete");
      view.BestFitColumns();
    }

    private String GetEcoOrgCodeWhere()
    {
      string ret = "";
      object ecoOrgs = ecoCostCheckedComboBoxEdit.EditValue;
      // Returns "" when nothing is checked. In that case GetRegulationDeviations falls back to the
      // valid_ecoorg_lealease check instead of a cost-center filter.
      if (ecoOrgs != null && ecoOrgs.ToString() != "")
      {
        string ecoOrgString = ecoOrgs.ToString();
        ret = " l.eco_org = '" + SqlQuote(ecoOrgString) + "'";
        // The checked items arrive as one comma-separated string. For example, "100, 200" becomes
        // " l.eco_org = '100' or l.eco_org = '200'", and the caller wraps this in parentheses so
        // the ORs do not mix with the surrounding ANDs.
        if (ecoOrgString.Contains(","))
        {
          string[] ecoOrgArr = ecoOrgString.Split(Convert.ToChar(","));
          ret = " l.eco_org = '" + SqlQuote(ecoOrgArr[0].Trim()) + "'";
          for (int i = 1; i < ecoOrgArr.Length; i++)
          {
            ret = ret + " or l.eco_org = '" + SqlQuote(ecoOrgArr[i].Trim()) + "'";
          }
        }
      }
      return ret;
    }

    private void GetRegulationDeviations(ref DataTable dataTable)
    {
      // The wait form is closed in finally, so it also goes away when loading fails.
      JTWaitForm wf = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));

      try
      {
        wf.Show();
        wf.Refresh();

        // Keeps the form's current cursor so it can be restored after loading.
        Cursor tmpCursor = Cursor;
        Cursor = Cursors.WaitCursor;

        // Rows are cleared before the query, so a failed query leaves the grid empty.
        dataTable.Clear();

        string ecoOrgCodeWhere = GetEcoOrgCodeWhere();

        string caseWorkerWhere = "";
        if (caseWorkerLookUpEdit.EditValue != null && caseWorkerLookUpEdit.EditValue.ToString() != "")
        {
          caseWorkerWhere = caseWorkerLookUpEdit.EditValue.ToString();
        }

        // Selects approvals whose warning is approved and checked but not yet sent, and that have
        // a WARNING_LETTER relation in objekt_rel. Approvals that already have an approved
        // deviation are left out. The case-worker filter matches contr_fsuser_code. Without chosen
        // cost centers, the query keeps only leases for which valid_ecoorg_lealease returns 1 for
        // the current person code.
        string selectpull = "select rent_update_approval.rent_update_approval_id, " +
                                   "l.eco_org, (select ecoorg_code || ' - ' || name from ecoorg where ecoorg_code = l.eco_org) ecoorg_name, " +
                                   "l.customer_name, " +
                                   "l.lealease_id, l.lease_ident, l.description, l.rent_start_date, l.rent_end_date " +
                            "from rent_update_approval " +
                            "inner join (select (select min(ecoorg_code) from pro where pro_code = get_property_for_contract(lealease.lealease_id)) eco_org, " +
                                               "(select min(ecorep.name) || case when count(*) > 1 then ' og flere' else '' end from ecorep inner join leaserep on ecorep.ecorep_id = leaserep.ecorep_id where leaserep.pay_flag = -1 and leaserep.lealease_id = lealease.lealease_id) customer_name, " +
                                               "lealease.lealease_id, lealease.lease_ident, lealease.description, lealease.rent_start_date, lealease.rent_end_date, lealease.contr_fsuser_code " +
                                        "from lealease) l on rent_update_approval.lealease_id = l.lealease_id " +
                            "where rent_update_approval.warning_approved = 1 and rent_update_approval.warning_checked = 1 and rent_update_approval.warning_sent_date is null " +
                            "and exists (select 1 from objekt_rel where reltype = 'WARNING_LETTER' and objectid1 = rent_update_approval.rent_update_approval_id) " +
                            (String.IsNullOrEmpty(caseWorkerWhere) ? "" : "and (l.contr_fsuser_code = '" + SqlQuote(caseWorkerWhere) + "') ") + 
                            (String.IsNullOrEmpty(ecoOrgCodeWhere) ? " and valid_ecoorg_lealease(l.lealease_id, '" + SqlQuote(cStartData.MyPersonCode) + "', l.eco_org) = 1 " : "and (" + ecoOrgCodeWhere + ") ") +
                                                                    "and not exists " +
                                                                            "(select 1 " +
                                                                             "from rent_update_deviation " +
                                                                              "where rent_update_deviation.deviation_approved = 1 " +
                                                                            "and rent_update_deviation.rent_update_approval_id = rent_update_approval.rent_update_approval_id)";

        // The right join keeps every approval, including those with no rent_update_deviation row
        // yet. Such rows come back with a null rent_update_deviation_id, which tells the save step
        // to insert them.
        string selectpush = "select rent_update_deviation.rent_update_deviation_id, rent_update_deviation.deviation_approved, " +
                                   "rent_update_deviation.deviation_approved_by, rent_update_deviation.deviation_approved_date, " +
                                   "d.rent_update_approval_id, d.lealease_id, d.lease_ident, d.description, d.rent_end_date, d.rent_start_date, d.eco_org, d.customer_name " +
                            "from rent_update_deviation right join (" + selectpull + ") d on rent_update_deviation.rent_update_approval_id = d.rent_update_approval_id";

        // On any result other than "OK", the SQL text is displayed and a DatabaseException is
        // raised. The catch below turns it into a user message.
        string DBErrMsg = ActiveDatabase.DatabaseHandler.GetDataTable(dataTable, selectpush);
        if (DBErrMsg != "OK")
        {
          MessageBox.Show(selectpush);
          throw new DatabaseException(DBErrMsg);
        }

        foreach (DataRow dr in dataTable.Rows)
        {
          // A missing deviation gets an approval value of 0, so every row starts unapproved.
          if (dr["deviation_approved"] == System.DBNull.Value)
          {
            dr["deviation_approved"] = 0;
          }
        }

        // Marks the loaded data and the 0 fill-ins as unchanged. Without this, GetChanges would
        // report edits straight after loading: Search would ask about unsaved data, and Save would
        // insert a row for every approval.
        dataTable.AcceptChanges();

        Cursor = tmpCursor;
      }
      catch (DatabaseException dbEx)
      {
        cUserMessage.ShowMessage(dbEx.DatabaseMessage, cStartData.JTAppMainName);
      }
      finally
      {
        wf.Close();
      }
    }

    private void Search()
    {
      try
      {
        DataTable dataTable = deviationSyncModel.Tables[deviationTableName];
        // If the user has unsaved edits, asks before discarding them. Cancel leaves the current
        // rows untouched.
        if (dataTable.GetChanges() != null)
        {
          if (cUserMessage.AskMessageOKCancel(cJTApplicationText.GetUserMessage("RegulationDeviationUnsavedDataSearch"),
               cStartData.JTAppMainName) == "Cancel")
          {
            return;
          }
        }

        Cursor.Current = Cursors.WaitCursor;
        GetRegulationDeviations(ref dataTable);

        bool rekvRecords = (dataTable.Rows.Count > 0);
        // Save is only usable while the search returned at least one row.
        saveButton.Enabled = rekvRecords;

        DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)deviationGridControl.MainView;
        view.BestFitColumns();
      }
      catch (DatabaseException dbEx)
      {
        cUserMessage.ShowMessage(dbEx.DatabaseMessage, cStartData.JTAppMainName);
      }

    }

    private void UpdateDeviaitionRegulations(ref DataTable dataTable)
    {
      // Tracks rows that got a new id during this save, so the ids can be reset if the transaction
      // is rolled back.
      List<DataRow> insertedRows = new List<DataRow>();
      try
      {
        ActiveDatabase.DatabaseHandler.BeginTransaction();

        foreach (DataRow dataRow in dataTable.Rows)
        {
          // Only rows the user edited are written. Unchanged rows are skipped.
          if (dataRow.RowState == DataRowState.Modified)
          {
            string rent_update_deviation_id = "";
            if (dataRow["rent_update_deviation_id"] == DBNull.Value)
            {
              // A row without an id first gets a database row, with a number from
              // rent_update_deviation_id_seq and deviation_approved set to 0. Storing the id back
              // in the row lets the update below apply the user's value.
              string insertsql = "insert into rent_update_deviation (rent_update_deviation_id,lealease_id,rent_update_approval_id,created_by,created_date,deviation_approved)" +
                                                           " values({0},{1},{2},user,sysdate,0)";

              rent_update_deviation_id = FDVLib.HelpClasses.NextSequenceId("rent_update_deviation_id_seq").ToString();

              string insertcommand = string.Format(insertsql,
                                                   rent_update_deviation_id,
                                                   dataRow["lealease_id"].ToString(),
                                                   dataRow["rent_update_approval_id"].ToString(),
                                                   cStartData.JTUser.ToString());

              string ret = FDVLib.HelpClasses.RunUpdateCommand(insertcommand);

              if (ret != "OK")
              {
                MessageBox.Show(insertcommand, ret);
                throw new DatabaseException(ret);
              }
              dataRow["rent_update_deviation_id"] = rent_update_deviation_id;
              insertedRows.Add(dataRow);
            }
            else
            {
              rent_update_deviation_id = dataRow["rent_update_deviation_id"].ToString(); 
            }

            // Example: a new row that the user set to 1 is inserted as N with approval 0, then
            // updated to approved = 1, stamped with the database user and sysdate, and the same
            // stamp is mirrored into the grid row.
            if (rent_update_deviation_id != "" && dataRow.RowState == DataRowState.Modified)
            {
              string updatesql = "update rent_update_deviation set ";
              updatesql = updatesql + "deviation_approved = " + dataRow["deviation_approved"].ToString();
              // Setting approval back to 0 clears the approver and approval date in both the
              // database and the row. An approval that already has an approver keeps its original
              // stamp.
              if (dataRow["deviation_approved"].ToString() == "0")
              {
                updatesql = updatesql + ",deviation_approved_by = null, deviation_approved_date = null ";
                dataRow["deviation_approved_by"] = DBNull.Value;
                dataRow["deviation_approved_date"] = DBNull.Value;
              }
              else if (dataRow["deviation_approved_by"] == DBNull.Value)
              {
                updatesql = updatesql + ",deviation_approved_by = user, deviation_approved_date = sysdate ";
                dataRow["deviation_approved_by"] = FDVLib.cStartData.JTUser;
                dataRow["deviation_approved_date"] = DateTime.Now;
              }
                
              updatesql = updatesql + ",modified_by = user, modified_date = sysdate ";
              updatesql = updatesql + " where rent_update_deviation_id = {0}";

              string updatecommand = string.Format(updatesql, rent_update_deviation_id);

              string ret = FDVLib.HelpClasses.RunUpdateCommand(updatecommand);

              if (ret != "OK")
              {
                MessageBox.Show(updatecommand, ret);
                throw new DatabaseException(ret);
              }

            }

          }
        }

        // Commit happens only after every modified row has been written. AcceptChanges then clears
        // the Modified state, so a second save does nothing.
        ActiveDatabase.DatabaseHandler.Commit();

        dataTable.AcceptChanges();

      }
      catch (DatabaseException dbEx)
      {
        // After a rollback, the ids assigned in this save no longer exist in the database, so they
        // are cleared. The rows stay Modified, and a retry inserts them again. The exception is
        // rethrown for the caller to show.
        ActiveDatabase.DatabaseHandler.Rollback();
        foreach (DataRow insertedRow in insertedRows)
        {
          insertedRow["rent_update_deviation_id"] = DBNull.Value;
        }
        throw dbEx;
      }
    }

    private void showContractButton_Click(object sender, EventArgs e)
    {
      ShowLealease();
    }

    private void saveButton_Click(object sender, EventArgs e)
    {
      try
      {
        DataTable dataTable = deviationSyncModel.Tables[deviationTableName];
        // Returns without touching the database when there are no pending edits.
        if (dataTable.GetChanges() == null)
        {
          return;
        }

        Cursor.Current = Cursors.WaitCursor;

        // Database errors are reported here, after UpdateDeviaitionRegulations has rolled back.
        UpdateDeviaitionRegulations(ref dataTable);
      }
      catch (DatabaseException dbEx)
      {
        cUserMessage.ShowMessage(dbEx.DatabaseMessage, cStartData.JTAppMainName);
      }
    }

    private void caseWorkerLookUpEdit_EditValueChanged(object sender, EventArgs e)
    {
      // Each case-worker change reloads the grid, which may first ask about unsaved edits.
      Search();
    }

    private void ecoCostCheckedComboBoxEdit_EditValueChanged(object sender, EventArgs e)
    {
      // Each change to the checked cost centers reloads the grid in the same way.
      Search();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // components holds designer components registered with the container, such as
      // behaviorManager1. Child controls are disposed by the base call.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegulationDeviationForm));
      this.groundPropertyGroup = new DevExpress.XtraEditors.GroupControl();
      this.behaviorManager1 = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
      this.showContractButton = new DevExpress.XtraEditors.SimpleButton();
      this.saveButton = new DevExpress.XtraEditors.SimpleButton();
      this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
      this.ecoCostCheckedComboBoxEdit = new DevExpress.XtraEditors.CheckedComboBoxEdit();
      this.caseWorkerLookUpEdit = new DevExpress.XtraEditors.LookUpEdit();
      this.costCenterLabel = new DevExpress.XtraEditors.LabelControl();
      this.caseWorkerLabel = new DevExpress.XtraEditors.LabelControl();
      ((System.ComponentModel.ISupportInitialize)(this.groundPropertyGroup)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
      this.groupControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ecoCostCheckedComboBoxEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.caseWorkerLookUpEdit.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // groundPropertyGroup
      // 
      this.groundPropertyGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.groundPropertyGroup.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.groundPropertyGroup.Location = new System.Drawing.Point(12, 58);
      this.groundPropertyGroup.Name = "groundPropertyGroup";
      this.groundPropertyGroup.ShowCaption = false;
      this.groundPropertyGroup.Size = new System.Drawing.Size(1056, 536);
      this.groundPropertyGroup.TabIndex = 8;
      this.groundPropertyGroup.Text = "groupControl2";
      // 
      // showContractButton
      // 
      this.showContractButton.Location = new System.Drawing.Point(568, 12);
      this.showContractButton.Name = "showContractButton";
      this.showContractButton.Size = new System.Drawing.Size(180, 40);
      this.showContractButton.TabIndex = 5;
      this.showContractButton.Text = "Show contract";
      this.showContractButton.Click += new System.EventHandler(this.showContractButton_Click);
      // 
      // saveButton
      // 
      this.saveButton.Location = new System.Drawing.Point(754, 12);
      this.saveButton.Name = "saveButton";
      this.saveButton.Size = new System.Drawing.Size(180, 40);
      this.saveButton.TabIndex = 6;
      this.saveButton.Text = "Save";
      this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
      // 
      // groupControl1
      // 
      this.groupControl1.Controls.Add(this.ecoCostCheckedComboBoxEdit);
      this.groupControl1.Controls.Add(this.caseWorkerLookUpEdit);
      this.groupControl1.Controls.Add(this.costCenterLabel);
      this.groupControl1.Controls.Add(this.caseWorkerLabel);
      this.groupControl1.Location = new System.Drawing.Point(12, 12);
      this.groupControl1.Name = "groupControl1";
      this.groupControl1.ShowCaption = false;
      this.groupControl1.Size = new System.Drawing.Size(550, 40);
      this.groupControl1.TabIndex = 4;
      this.groupControl1.Text = "groupControl1";
      // 
      // ecoCostCheckedComboBoxEdit
      // 
      this.ecoCostCheckedComboBoxEdit.Location = new System.Drawing.Point(82, 10);
      this.ecoCostCheckedComboBoxEdit.Name = "ecoCostCheckedComboBoxEdit";
      this.ecoCostCheckedComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.ecoCostCheckedComboBoxEdit.Size = new System.Drawing.Size(140, 20);
      this.ecoCostCheckedComboBoxEdit.TabIndex = 4;
      this.ecoCostCheckedComboBoxEdit.EditValueChanged += new System.EventHandler(this.ecoCostCheckedComboBoxEdit_EditValueChanged);
      // 
      // caseWorkerLookUpEdit
      // 
      this.caseWorkerLookUpEdit.Location = new System.Drawing.Point(380, 10);
      this.caseWorkerLookUpEdit.Name = "caseWorkerLookUpEdit";
      this.caseWorkerLookUpEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.caseWorkerLookUpEdit.Size = new System.Drawing.Size(140, 20);
      this.caseWorkerLookUpEdit.TabIndex = 0;
      this.caseWorkerLookUpEdit.EditValueChanged += new System.EventHandler(this.caseWorkerLookUpEdit_EditValueChanged);
      // 
      // costCenterLabel
      // 
      this.costCenterLabel.Location = new System.Drawing.Point(5, 13);
      this.costCenterLabel.Name = "costCenterLabel";
      this.costCenterLabel.Size = new System.Drawing.Size(56, 13);
      this.costCenterLabel.TabIndex = 3;
      this.costCenterLabel.Text = "Cost center";
      // 
      // caseWorkerLabel
      // 
      this.caseWorkerLabel.Location = new System.Drawing.Point(297, 13);
      this.caseWorkerLabel.Name = "caseWorkerLabel";
      this.caseWorkerLabel.Size = new System.Drawing.Size(60, 13);
      this.caseWorkerLabel.TabIndex = 2;
      this.caseWorkerLabel.Text = "Case worker";
      // 
      // RegulationDeviationForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(1080, 606);
      this.Controls.Add(this.groupControl1);
      this.Controls.Add(this.groundPropertyGroup);
      this.Controls.Add(this.saveButton);
      this.Controls.Add(this.showContractButton);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "RegulationDeviationForm";
      this.Text = "Regulation deviation";
      ((System.ComponentModel.ISupportInitialize)(this.groundPropertyGroup)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
      this.groupControl1.ResumeLayout(false);
      this.groupControl1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ecoCostCheckedComboBoxEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.caseWorkerLookUpEdit.Properties)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

  }
}
