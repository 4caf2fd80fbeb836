/*
 * Builds a qualifications editing form on cForm. The constructor creates a new record or loads
 * one. SetDetPanel finds the QUALIFICATIONS grid and, inside its nested detail panel, the
 * PERSONELL grid, and gives that nested grid the form's own data object. Save checks the "koder"
 * privilege and posts pending edits into FormDataSet inside a transaction. It then saves through
 * the data object and commits only when that save answers "OK".
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraTab;   
using CommonLibraries.DatabaseManager;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using FDVSQL;
using FDVLib;
using FDVUserMessage;

namespace QuadaNix
{
  public class cQualificationsForm : cForm
  {
    
    #region Properties
    
    private cJTDetailGridControl grid_qual;
    private cJTDetailGridControl grid_personnell;
    #endregion
    public cQualificationsForm(DatabaseHandler conn,cNodeType jtnode,string s_cat,string s_event)
    : base(conn,jtnode,s_cat,s_event)
    {
      try
      {
        s_db_event = s_event;
        // No privilege check is made on opening. The first three characters choose New or Get, and
        // a Get needs a non-empty object code.
        if (s_db_event.Substring(0, 3) == "New")
        {
          NewData(FormCategory, FormObjectID);
        }
        else if (s_db_event.Substring(0, 3) == "Get")
        {
          if (FormObjectID != null && FormObjectID.Length > 0)
          {
            // Loading always uses the fixed code KODER, whatever FormObjectID holds; FormObjectID
            // only decides whether a load happens.
            if (!GetData("KODER"))
            {
              throw new Exception("DataNotFound");
            }

          }
          else
          {
            throw new Exception("DataNotFound");
          }
        }
        if (!SetDetPanel())
        {
          this.Dispose();
        }
      }
      catch(DatabaseException dbex)
      {
        cUserMessage.ShowMessage(dbex.DatabaseMessage);
      }
      catch (Exception ex)
      {
        // Listed messages dispose the form without a message, and FileNotFound also rolls back;
        // any other message is shown first.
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
     
        if(pan_detpanel.ListGrids != null)
        {
          for(int i = 0;i < pan_detpanel.ListGrids.Count;i++)
          {
            if (((System.Windows.Forms.Control)pan_detpanel.ListGrids[i]).Name == "QUALIFICATIONS")
            {
              grid_qual = (cJTDetailGridControl)pan_detpanel.ListGrids[i];

              ((GridView)grid_qual.MainView).OptionsView.ShowGroupPanel = true;
              // The personnel grid lives in the qualifications grid's own detail panel, so it is
              // searched there rather than in pan_detpanel.
              cDetPanel detp = grid_qual.GridControlDetPanel;
              if (detp != null && detp.ListGrids != null)
              {
                for (int k = 0; k < detp.ListGrids.Count; k++)
                {
                  if (((System.Windows.Forms.Control)detp.ListGrids[k]).Name == "PERSONELL")
                  {
                    grid_personnell = (cJTDetailGridControl)detp.ListGrids[k];

                    // Sharing dbval_object lets the nested grid work on the same data object that
                    // Save later writes.
                    grid_personnell.DBValObject = this.dbval_object;
                  }
                }
              }
            }
          }
        }
        
      }
      
      if (s_formmode == "Get")
      {
        SetFields();
      }
      return b_retval;
    }

    

    private void SetFields()
    {

    }
    
    public override bool Save()
    {
      bool b_retval = true;
      string s_resp="OK";
      try
      {
        // The save runs on the form's data object directly rather than through base.Save, and
        // returns "OK" or a message to show.
        if(cStartData.CheckUpdatePriv("koder"))
        {
          formactiveconn.BeginTransaction();
          this.PostData();
          s_resp = dbval_object.Save();
        }
        else
        {
          cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
          b_retval = false;
        }
        // Without the privilege, s_resp stays "OK" and b_retval is false, so neither a rollback
        // nor a commit runs. A non-OK answer rolls back and shows the answer.
        if(s_resp != "OK")
        {
          formactiveconn.Rollback();
          b_retval = false;
          cUserMessage.ShowMessage(s_resp);
        }
        else if(b_retval)
        {
          formactiveconn.Commit();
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
        // Other exceptions are only reported, and the save returns false.
        b_retval = false;
       
        cUserMessage.ExceptionHandling(ex);
      }
      return b_retval;
    }

    /// <summary>
    /// Grid edits are posted first. Then EndCurrentEdit runs per table so bound controls commit
    /// into FormDataSet before saving.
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
  }
}
