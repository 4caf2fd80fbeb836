/*
 * Lists the equipment rows of type AREA at one level in an editable grid, and writes edited RCM
 * status, discount and lifetime values back to the utstyr table. The constructor fills a DataSet
 * through the form's connection and binds a grid to it inside a group box. Save later reads the
 * changed rows from that same DataSet. Save runs every update in one transaction and rolls all of
 * them back at the first failing statement.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using DevExpress.XtraScheduler;
using DevExpress.XtraBars;
using DevExpress.XtraNavBar;
using WELDEBEX;
using JTDBConn;
using JTLib;
using JTUserMessage;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using System.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList;
using SeldaNex;
using DevExpress.XtraReports.UI;
using QuadaNix;


namespace SeldaNex
{
  public class cRCMAreasForm : cForm
  {
    private cJTDetailGridControl gridC_master;
    private cJTGroupControl grp;
    private DataSet ds_object;
    private ArrayList a_detgrids;
    protected override bool SetDetPanel()
    {
      bool b_result = base.SetDetPanel();
      if (b_result)
      {
        // The detail panel is added to the form only when the base class reports success.
        this.Controls.Add(pan_detpanel);
      }
      return b_result;
    }

    public override bool Save()
    {
      bool b_result = true;
      string s_error = "OK";
      try
      {
        // Closing the editor and updating the current row push a pending cell edit into its
        // DataRow; otherwise the last edit would not yet count as Modified.
        gridC_master.MainView.CloseEditor();
        gridC_master.MainView.UpdateCurrentRow();

        // Only edited rows are written; added or deleted grid rows are not persisted here, and
        // with no modified rows no transaction is begun.
        if (ds_object.HasChanges(DataRowState.Modified))
        {
          this.formactiveconn.BeginTransaction();
          foreach (DataRow dr in ds_object.Tables[0].Rows)
          {
            if (dr.RowState == DataRowState.Modified)
            {
              // update utstyr table
              string rcmstatus = dr["rcmstatus"].ToString();
              // A DBNull status also gives an empty string, so it is stored as "N" as well.
              if(rcmstatus.Length == 0)
                rcmstatus = "N";
              double diskont = 0;
              try { diskont = System.Convert.ToDouble(dr["diskont"]); } catch { diskont = 0; }
              double anl_levetid = 0;
              try { anl_levetid = System.Convert.ToDouble(dr["anl_levetid"]); } catch { anl_levetid = 0; }
              int objid = 0;
              try { objid = System.Convert.ToInt32(dr["objid"]); }catch{ objid = 0; }
              // The placeholders are positional, so the NewParameterValue calls below must keep
              // this order.
              string s_sql = "update utstyr set rcmstatus = ?, diskont = ?, anl_levetid = ? where objid = ?";
              formactiveconn.NewUpdateCommand(s_sql);
              formactiveconn.NewParameterValue("Update", "rcmstatus", "varchar2", 10, rcmstatus);
              formactiveconn.NewParameterValue("Update", "diskont", "double", 0, diskont);
              formactiveconn.NewParameterValue("Update", "anl_levetid", "double", 0, anl_levetid);
              formactiveconn.NewParameterValue("Update", "objid", "int", 0, objid);
              int i_rows = 0;
              s_error = formactiveconn.ExecuteUpdateSQL(ref i_rows);
              // Any result other than "OK" throws, and the catch below rolls back the updates
              // already made in this transaction.
              if (s_error != "OK")
                throw new cDBException(s_error);
            }
          }
          this.formactiveconn.Commit();
        }
      }
      catch (cDBException utbex)
      {
        formactiveconn.Rollback();
        b_result = false;
        cUserMessage.ShowMessage(utbex.JTMessage);
      }
      catch (Exception ex)
      {
        formactiveconn.Rollback();
        b_result = false;
        cUserMessage.ExceptionHandling(ex);
      }
      // Returns false after a rollback, so callers can tell a failed save from a
      // successful one.
      return b_result;
    }

    /// <summary>
    /// The level is "1" by default. Under code plan "EBL" it becomes NoOfEquipLevels minus 5, so 8
    /// levels give "3".
    /// </summary>
    private string s_omrlevel = "1";
    public cRCMAreasForm(cDBConn conn)
    {
      string s_error = "OK";
      try
      {
        this.a_detgrids = new ArrayList();
        this.formactiveconn = conn;
        ds_object = new DataSet();
        if(cStartData.CodePlanName == "EBL")
        {
          s_omrlevel = (cStartData.NoOfEquipLevels - 5).ToString();
        }
        // Sorting by k1 to k10 shows the areas in key-hierarchy order. The level is inserted as
        // text built from a number.
        s_error = formactiveconn.GetDataSet(ref ds_object, "utstyr", "select objid, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, rcmstatus, diskont, anl_levetid from utstyr where nivaa = "+s_omrlevel+" and utstyr_k = 'AREA' order by k1, k2, k3, k4, k5, k6, k7, k8, k9, k10");
        if (s_error != "OK")
          throw new cDBException(s_error);

        grp = new cJTGroupControl();
        grp.Left = 0;
        grp.Top = 0;
        grp.Width = 1000;
        grp.Height = 800;
        grp.Text = cJTApplicationText.GetUserMessage("AREASFORRCM");

        XtraUserControl c = new XtraUserControl();
        // The grid gets the DataSet by reference, so its edits land in the same rows Save reads.
        // The control c hosts the grid.
        gridC_master = new cJTDetailGridControl(formactiveconn, ref ds_object, null, "RCMAREAS", "", "RCMAREAS", false, 815, false, ref c);
        gridC_master.Dock = DockStyle.Fill;
        c.Left = 10;
        c.Top = 10;
        c.Width = 980;
        c.Height = 780;
        c.Dock = DockStyle.Fill; 
        grp.Controls.Add(c);
        // The stored form size matches the 1000 by 800 group box.
        iformheight = 800;
        iformwidth = 1000;
        a_detgrids.Add(gridC_master);
        this.Controls.Add(grp);

      }
      catch (cDBException ex)
      {
        cUserMessage.ShowMessage(ex.JTMessage);
      }
      catch (Exception ex)
      {
        // Missing data and missing privileges close the form without a message, while other errors
        // are reported first; a cDBException only shows its message and keeps the form.
        if (ex.Message == "DataNotFound")
        { this.Dispose(); }
        else if (ex.Message == "NoPrivilegies")
        { this.Dispose(); }
        else
        {
          cUserMessage.ExceptionHandling(ex);
          this.Dispose();
        }
      }
    }
  }
}
