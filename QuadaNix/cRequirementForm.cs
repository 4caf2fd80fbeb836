/*
 * Builds a requirement editing form on cForm. It can open a new requirement tied to an order, an
 * already stored requirement named after a tree node, or an existing requirement by code. Save
 * opens a transaction before the base save and reloads the detail panel when b_corr_chg is set.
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
  public class cRequirementForm : cForm
  {
    /// <summary>
    /// When true at a successful save, the panel data is reloaded; Save clears it after every call.
    /// </summary>
    bool b_corr_chg;
    protected override bool SetDetPanel()
    {
      
      bool b_retval = base.SetDetPanel();

      if(b_retval)
      {
        pan_detpanel.jtdetpaneldataupdated +=new EventHandler(pan_detpanel_jtdetpaneldataupdated);
        //
        // DetPanel
        //
        this.Controls.Add(pan_detpanel);
      }
      return b_retval;
    }
    
    public override void NewData(string scat,string scode)
    {
      // Creates an empty BEHOV object, stores scode as its order reference in the first
      // t09behovsmelding row, and then loads that order's lines.
      dbval_object.NewObject("0","BEHOV",callingnode);
      // Setting foreignkeys
      ((cRequirement)dbval_object).DSObject.Tables["t09behovsmelding"].Rows[0]["rel_bestref_k"] = scode;
      ((cRequirement)dbval_object).GetOrderLines(scode);
    }
        
    
    public override bool Save()
    {
      // The transaction opens here, and base.Save then runs inside it.
      formactiveconn.BeginTransaction();
      
      bool b_retval = base.Save();
      if (b_retval && b_corr_chg)
      {
        pan_detpanel.UpdatePanelData(FormObjectID,FormCategory,FormObjectPropType);
      }
      b_corr_chg = false;
      return b_retval;
    }
    #region EVENTS
    
    private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
    {
      cJTEventArgs ejt = (cJTEventArgs)e;
    }
    #endregion

    public cRequirementForm(DatabaseHandler conn,cNodeType jtnode,string s_category,string s_objevent)
    : base(conn,jtnode,s_category,s_objevent)
    {
      try
      {
        if (s_objevent.Substring(0, 3) == "New")
        {
          // This event refers to a requirement already in the database. It loads by the node's
          // code and replaces the loaded description with the node's name, a change held only in
          // the DataSet until Save.
          if (s_objevent == "New_BehovsProvInDB")
          {
            FormObjectID = jtnode.NodeCode;
            if (!GetData(FormObjectID))
            {
              throw new Exception("DataNotFound");
            }
            dbval_object.DSObject.Tables["t09behovsmelding"].Rows[0]["beskrivelse"] = jtnode.NodeName;
          }
          else
          {
            NewData(FormCategory, FormObjectID);
          }
        }
        else if (s_objevent.Substring(0, 3) == "Get")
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
        if (!SetDetPanel())
        {
          this.Dispose();
        }
      }
      catch(DatabaseException dbex)
      {
        // Database errors only show their message and leave the form open.
        cUserMessage.ShowMessage(dbex.DatabaseMessage);
      }
      catch(Exception ex)
      {
        // DataNotFound and NoPrivilegies dispose the form without a message; anything else goes
        // through ExceptionHandling first.
        if (ex.Message == "DataNotFound")
        {
          this.Dispose();

        }
        else if (ex.Message == "NoPrivilegies")
        {
          this.Dispose();
        }
        else
        {
          cUserMessage.ExceptionHandling(ex);
         
          this.Dispose();
        }
      }
    }

  }
}
