/*
 * Builds a project editing form on top of cForm. The constructor checks the "prosjekt" privilege
 * and then either creates a new record or loads one by the form's object code, and SetDetPanel
 * wires the generated detail panel into the form. SetDetPanel finds the reference text box and the
 * two budget grids by control name, and hangs an initiative grid on the initiative tab whose rows
 * load each time that tab is selected. In Get mode SetFields locks the reference and adds grouped
 * budget totals. Save runs PostData to push pending edits into FormDataSet inside a transaction
 * before the base save, and rolls back on failure.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using DevExpress.XtraTab;   
using CommonLibraries.DatabaseManager;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using FDVSQL;
using FDVLib;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
  public class cProjectForm : cForm
  {
    
    
    #region Properties
    
    /// <summary>
    /// Found by control name in SetDetPanel; each stays null when the panel has no control of that
    /// name.
    /// </summary>
    private cJTTextEdit txt_projectRef;
    private cJTDetailGridControl budget;
    private cJTDetailGridControl budgetMIBEDEX;
    #endregion
    public cProjectForm(DatabaseHandler conn,cNodeType jtnode,string s_cat,string s_event)
    : base(conn,jtnode,s_cat,s_event)
    {
      try
      {
      
      // Kept in s_db_event so SetDetPanel and GetData can pass it on to SetEquipmentFields.
      s_db_event = s_event;
      
        // Only the first three characters select the mode, so "New..." and "Get..." variants share
        // a branch. An event shorter than three characters throws from Substring and ends in the
        // general catch, which shows the message and disposes the form. Events matching neither
        // prefix skip loading and go straight to SetDetPanel.
        if (s_db_event.Substring(0, 3) == "New")
        {
          
          if(cStartData.CheckUpdatePriv("prosjekt"))
          {
            NewData(FormCategory, FormObjectID);
          }
          else
          {
            
            throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
          }
        }
        else if (s_db_event.Substring(0, 3) == "Get")
        {
          if(cStartData.CheckSelectPriv("prosjekt"))
          { 
            // A Get with no object code is handled the same as a missing record.
            if (FormObjectID != null && FormObjectID.Length > 0)
            {
              if (!GetData(FormObjectID))
              {
                throw new Exception("DataNotFound");
              }

            }
            else
            {
              throw new Exception("DataNotFound");
            } 
          }
          
          else
          {
            throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
          }
        }
        // A false result from the panel setup leaves nothing to show, so the form disposes itself.
        if (!SetDetPanel())
        {
          this.Dispose();
        }
      
     }
      catch(DatabaseException dbex)
      {
        // Database errors only show their message; the form is not disposed here.
        cUserMessage.ShowMessage(dbex.DatabaseMessage);
      }
      catch (Exception ex)
      {
        // The message text picks the clean-up: only FileNotFound also rolls back the connection,
        // and only NoPrivilegies sets CancelFormShow. Any message not listed here is shown before
        // disposing.
        if (ex.Message == "FileNotFound")
        {
          formactiveconn.Rollback();
          this.Dispose();
        }
        else if (ex.Message == "DataNotFound")
        {
          this.Dispose();

        }
        else if (ex.Message == "NoPrivilegies")
        {
          this.Dispose();
          this.CancelFormShow = true;
        }
        else if (ex.Message == "NotValidEvent")
        {
          this.Dispose();
        }
        else
        {
          cUserMessage.ShowMessage(ex.Message);
          this.Dispose();
        }
      }
    }

    protected override bool SetDetPanel()
    {
      bool b_retval = base.SetDetPanel();
    
      if(b_retval)
      {
        //
        // DetPanel
        //
        this.Controls.Add(pan_detpanel);

        if (pan_detpanel.TextControlsVal != null)
        {
        
          for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
          {
            // The reference box is matched case-sensitively, while grid and tab names below are
            // upper-cased before comparing.
            if(((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name == "PROSJ_REF")
            {
              txt_projectRef = (cJTTextEdit) pan_detpanel.TextControlsVal[i];
            }
          }
        }
     
        if(pan_detpanel.ListGrids != null)
        {
          for(int i = 0;i < pan_detpanel.ListGrids.Count;i++)
          {
            if (((System.Windows.Forms.Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PROSJ_BUD")
            {
              budget = (cJTDetailGridControl)pan_detpanel.ListGrids[i];

            }
            else if (((System.Windows.Forms.Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PROSJ_BUDVEAS")
            {
              budgetMIBEDEX = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
            }
          }
        }

        if (pan_detpanel.PanTabControl != null)
        {
          cJTXtraTabControl tabcontrol = (cJTXtraTabControl)pan_detpanel.PanTabControl;
          for (int i = 0; i < tabcontrol.TabPages.Count; i++)
          {
            cJTXtraTabPage tabpage = (cJTXtraTabPage)tabcontrol.TabPages[i];
            // The initiative grid goes into the tab's first child, cast to cJTPanelControl, when
            // there is one, and otherwise straight onto the tab page. Its rows load only later, in
            // TabControl_SelectedPageChanged.
            if (tabpage.Name.ToUpper() == "TAB_INITIATIVE")
            {
              initiativegrid = new InitiativeModule.NavigatorItems.InitiativeDataGridControl();
              if (tabpage.Controls.Count > 0)
              {
                ((cJTPanelControl)tabpage.Controls[0]).Controls.Add(initiativegrid);
              }
              else
              {
                tabpage.Controls.Add(initiativegrid);
              }
              tabpage.TabControl.SelectedPageChanged += new TabPageChangedEventHandler(TabControl_SelectedPageChanged);
            }
          }
        }

      }
      // Equipment fields are set up even when the base panel setup failed; they are only filled
      // once a record has been found.
      InitEquipmentFields();
      if (dbval_object.ObjectFound)
      {
        SetEquipmentFields(s_db_event);
      }
      // SetFields only runs for forms opened on an existing record.
      if (s_formmode == "Get")
      {
        SetFields();
      }
      return b_retval;
    }

    

    /// <summary>
    /// Makes the project reference read-only and gives both budget grids a group panel with a
    /// per-group sum of the bsum column in the group footer. With rows of 100 and 250.5 in one
    /// group, the footer shows "Totalt" and 350.50 in the current culture's currency format. It
    /// also runs after every successful Save, so the summary is added only when HasBsumSummary
    /// finds none.
    /// </summary>
    private void SetFields()
    {
      txt_projectRef.Properties.ReadOnly = true;

      if (budget != null && budget.MainView != null)
      {
        ((GridView)budget.MainView).OptionsView.ShowGroupPanel = true;
        ((GridView)budget.MainView).GroupFooterShowMode = GroupFooterShowMode.VisibleIfExpanded;
        GridGroupSummaryItem item1 = new GridGroupSummaryItem();
        item1.FieldName = "bsum";
        item1.SummaryType = DevExpress.Data.SummaryItemType.Sum;
        item1.DisplayFormat = "Totalt {0:c2}";
        item1.ShowInGroupColumnFooter = ((GridView)budget.MainView).Columns["bsum"];
        if (!HasBsumSummary((GridView)budget.MainView)) ((GridView)budget.MainView).GroupSummary.Add(item1);
      }

      // The second budget grid is also made read-only and keeps its column widths instead of
      // fitting them to the view.
      if (budgetMIBEDEX != null && budgetMIBEDEX.MainView != null)
      {
        ((GridView)budgetMIBEDEX.MainView).OptionsView.ColumnAutoWidth = false;
        ((GridView)budgetMIBEDEX.MainView).OptionsView.ShowGroupPanel = true;
        ((GridView)budgetMIBEDEX.MainView).GroupFooterShowMode = GroupFooterShowMode.VisibleIfExpanded;
        ((GridView)budgetMIBEDEX.MainView).OptionsBehavior.Editable = false;
        GridGroupSummaryItem item1 = new GridGroupSummaryItem();
        item1.FieldName = "bsum";
        item1.SummaryType = DevExpress.Data.SummaryItemType.Sum;
        item1.DisplayFormat = "Totalt {0:c2}";
        item1.ShowInGroupColumnFooter = ((GridView)budgetMIBEDEX.MainView).Columns["bsum"];
        if (!HasBsumSummary((GridView)budgetMIBEDEX.MainView)) ((GridView)budgetMIBEDEX.MainView).GroupSummary.Add(item1);
      }
    }

    /// <summary>
    /// Scans the view's group summaries for one on bsum, and returns false for an empty collection.
    /// </summary>
    internal static bool HasBsumSummary(GridView view)
    {
      foreach (GridGroupSummaryItem s in view.GroupSummary)
      {
        if (s.FieldName == "bsum") return true;
      }
      return false;
    }
    
    public override bool Save()
    {
      bool b_retval = true;
      try
      {
        // The privilege is checked before the transaction opens. PostData must run before
        // base.Save so edits still sitting in grids and bound controls reach the DataSet.
        if(cStartData.CheckUpdatePriv("prosjekt"))
        {
          formactiveconn.BeginTransaction();
          this.PostData();
          b_retval = base.Save();
        }
        else
        {
          cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
          b_retval = false;
        }
        // A successful save reapplies the read-only reference and the summaries; a refused or
        // failed save rolls the connection back.
        if(b_retval)
        {
        
          SetFields();
        }
        else
        {
          formactiveconn.Rollback();
        }
      
      }
      catch(DatabaseException dbex)
      {
        formactiveconn.Rollback();
        b_retval = false;
        cUserMessage.ShowMessage(dbex.DatabaseMessage);
      }
      catch(Exception ex)
      {
        formactiveconn.Rollback();
        b_retval = false;
       
        cUserMessage.ExceptionHandling(ex);
      }
      return b_retval;
    }
    
    public override bool GetData(string s_nodecode)
    {
      // Layout is suspended while the base load and the equipment fields repopulate controls, and
      // resumed before the base result is returned.
      this.SuspendLayout();
      bool b_ret = base.GetData(s_nodecode);
      if (dbval_object.ObjectFound)
      {
        SetEquipmentFields(s_db_event);
      }
      this.ResumeLayout();
      return b_ret;
    }
    
    
    /// <summary>
    /// Grid edits are posted first. Then EndCurrentEdit is called on each table's binding manager,
    /// so a row being edited in a bound control is committed into FormDataSet.
    /// </summary>
    private void PostData()
    {
      for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
      {
        ((cJTDetailGridControl)pan_detpanel.ListGrids[i]).PostDataChanges();
      }
      string s;
      for (int i = 0; i < FormDataSet.Tables.Count; i++)
      {
        s = FormDataSet.Tables[i].TableName.ToString();
        BindingContext[FormDataSet, s].EndCurrentEdit();

      }
    }

    #region NavigatorBarControl
    private InitiativeModule.NavigatorItems.InitiativeDataGridControl initiativegrid;
    /// <summary>
    /// Set once the initiative tab has been shown.
    /// </summary>
    private bool initiativesloaded;


    #endregion

    #region Initiatives-grid
    private void TabControl_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
    {
      XtraTabPage page = (sender as XtraTabControl).SelectedTabPage;

      if (page.Name.ToUpper() == "TAB_INITIATIVE")
      {
        if (dbval_object.ObjectFound && initiativegrid != null)
        {
          // Reads the reference from the first row of t112dok_prosjekt and doubles single quotes
          // so the value stays one SQL string literal; a reference O'B becomes O''B. The grid
          // reloads on every visit to the tab.
          string s_projref = dbval_object.DSObject.Tables["t112dok_prosjekt"].Rows[0]["prosj_ref"].ToString().Replace("'", "''");
          initiativegrid.UpdateGridData(InitiativeModule.Database.InitiativeDatabaseHandler.Instance.GetInitiativeForSearch("select * from initiative where project_reference = '" + s_projref + "'"));
        }
        initiativesloaded = true;
        return;
      }
      // Returning to the main data tab runs SetDetPanel again, which is why SetFields must not add
      // duplicate summaries.
      if (page.Name.ToUpper() == "HOVEDDATA")
      {
        SetDetPanel();
      }
    }
    #endregion

  }
    
 }
