/*
 * Shows the child rows of one object in a list grid, with an optional toolbar, inside a parent
 * control. The constructor adds the grid, and the toolbar when the list is editable and not a
 * search, to uc_parent rather than to this panel. It picks the toolbar set from the list type.
 * UpdateData fills the grid by list type: linked jobs are fetched one query per link row, DEF_JOBB
 * and NC_JOBB come from the object's own dataset once per object, and other types go through a
 * node update. It then reports the first row through jtdetaillistviewupdated. Toolbar clicks open
 * a transaction and save the owning object before adding, deleting or viewing rows.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using DevExpress.XtraBars;
using SeldaNex;


namespace QuadaNix
{  
  internal class cJTDetailListGrid : cJTPanelControl 
  {
    private bool b_readonly = true;
    private System.Data.DataSet ds_colvaluesobj;
    private FDVSQL.cObject dataval_object;
    /// <summary>
    /// Id of the object the list shows; UpdateData compares against it to decide whether a reload
    /// is needed.
    /// </summary>
    private string s_listobjectid;
    private string s_listcategory;
    private string s_listvariant;
    private string s_list_type;
    private string s_tablename;
    private int i_listtotwidth;
    /// <summary>
    /// Consulted only for DEF_JOBB and NC_JOBB; the other list types reload on every UpdateData
    /// call.
    /// </summary>
    private bool b_datafetched = false;

    private cJTDevExToolStrip det_tstr;
    private cJTListGrid det_list;

    private CommonLibraries.DatabaseManager.DatabaseHandler activeconn;

    public cJTDetailListGrid()
    {
    }

    public cJTDetailListGrid(CommonLibraries.DatabaseManager.DatabaseHandler conn, ref FDVSQL.cObject dbval_object,
      string s_fieldtable, string s_name, string sobj, string scat, string svar, string slisttype, bool breadonly, int ilistwidth, ref DevExpress.XtraEditors.XtraUserControl uc_parent)
    {
      activeconn = conn;
      s_tablename = s_fieldtable;
      s_listobjectid = sobj;
      s_listcategory = scat;
      s_listvariant = svar;
      s_list_type = slisttype;
      // 25 is taken off the given width; for example, 500 gives 475.
      i_listtotwidth = ilistwidth - 25;
      b_readonly = breadonly;
      this.Name = s_name;

      if (dbval_object != null)
        ds_colvaluesobj = dbval_object.DSObject;
      else
        ds_colvaluesobj = null;
      dataval_object = dbval_object;

      det_list = new cJTListGrid(activeconn);
      det_list.Name = this.Name;
      det_list.ShownInDetailForm = true;
      
      det_list.jtlistgridupdated += new EventHandler(det_list_jtlistupdated);
      uc_parent.Controls.Add(det_list);

      // Without this branch det_tstr stays null and this panel takes tab index 0.
      if ((!breadonly )&& (s_listvariant != "SEARCH"))
      {
        string s_toolstrset = "DETAIL";
        // DEF_JOBB and NC_JOBB also hide the grid's group panel, REL_JOBB gets its own set and
        // keeps the panel, and any other type, REL_JOBBOVER included, gets "DETAIL".
        if (s_list_type == "DEF_JOBB")
        {
          s_toolstrset = "DEF_JOBB";
          HideGroupPanel();
        }
        else if (s_list_type == "REL_JOBB")
        {
          s_toolstrset = "REL_JOBB";
        }
        else if (s_list_type == "NC_JOBB")
        {
          s_toolstrset = "NC_JOBB";
          HideGroupPanel();
        }
        det_tstr = new cJTDevExToolStrip(conn, s_toolstrset, s_list_type);
        det_tstr.ItemClicked += new EventHandler(det_tstr_ItemClicked);
        det_tstr.Dock = System.Windows.Forms.DockStyle.Top;
        det_tstr.TabIndex = 0;
        det_tstr.Location = new Point(0,0);
        uc_parent.Controls.Add(det_tstr);
        
        this.TabIndex = 1; 
      }
      else
      {
        this.TabIndex = 0;
      }

      det_list.Dock = System.Windows.Forms.DockStyle.Fill;
    }

    public void UpdateCurrentRow()
    {
      det_list.UpdateOneRow(det_list.FirstSelectedRowNode);
    }

    public void HideGroupPanel()
    {
      // MainView may not be a GridView. The failed cast is swallowed, so hiding the group panel is
      // best-effort.
      try
      {
        ((DevExpress.XtraGrid.Views.Grid.GridView)det_list.MainView).OptionsView.ShowGroupPanel = false;
      }
      catch
      {

      }
    }
 
    public void UpdateData(string sobj)
    {
      // A different object id forces DEF_JOBB and NC_JOBB to fetch again.
      if (sobj != s_listobjectid)
        b_datafetched = false;

      s_listobjectid = sobj;
  
      string s_category = s_list_type;
      string tablename = s_tablename;
      try
      {
        if (s_list_type == "DEF_JOBB" || s_list_type == "NC_JOBB")
        {
          if (b_datafetched == false)
          {
            // Both types use the FEILJOBB category on the t121feiljob table of the object's
            // dataset.
            det_list.PopulateList("FEILJOBB", ds_colvaluesobj, "t121feiljob");
            HideGroupPanel();
          }
        }
        else if (s_list_type == "REL_JOBB")
        {
          // Each b_objectid in t231jobb_rel that parses as a number is fetched by its own query
          // into the same table name. For example, three link rows give three queries, and rows
          // that do not parse are skipped.
          System.Data.DataSet ds_jobb = new DataSet();
          foreach (DataRow r_jobb in ds_colvaluesobj.Tables["t231jobb_rel"].Rows)
          {
            long jobbobjid;
            if (long.TryParse(r_jobb["b_objectid"].ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out jobbobjid))
              activeconn.GetDataSet(ds_jobb, "t24jobb_historikk", FDVSQL.cJob.JobSelect + " where objectid = " + jobbobjid.ToString(CultureInfo.InvariantCulture));
          }
          tablename = "t24jobb_historikk";
          s_category = "WORKORDERS";
          det_list.PopulateList(s_category, ds_jobb, tablename);
          if (ds_jobb != null)
          {
            ds_jobb.Dispose();
            ds_jobb = null;
          }
        }
        else if (s_list_type == "REL_JOBBOVER")
        {
          // Same as REL_JOBB, but reads a_objectid from t231jobb_rel_overordnede.
          System.Data.DataSet ds_jobb = new DataSet();
          foreach (DataRow r_jobb in ds_colvaluesobj.Tables["t231jobb_rel_overordnede"].Rows)
          {
            long jobbobjid;
            if (long.TryParse(r_jobb["a_objectid"].ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out jobbobjid))
              activeconn.GetDataSet(ds_jobb, "t24jobb_historikk", FDVSQL.cJob.JobSelect + " where objectid = " + jobbobjid.ToString(CultureInfo.InvariantCulture));
          }
          tablename = "t24jobb_historikk";
          s_category = "WORKORDERS";
          det_list.PopulateList(s_category, ds_jobb, tablename);
          if (ds_jobb != null)
          {
            ds_jobb.Dispose();
            ds_jobb = null;
          }
        }
        else
        {
          // Other types load as if the object's folder of this category had been selected in the
          // tree.
          FDVSQL.cNodeType nt = new FDVSQL.cNodeType();
          nt.NodeType = "OBJFOLDERS";
          nt.ObjectCategory = s_list_type;
          nt.NodeCode = dataval_object.ObjectID;
          nt.NodeEvent = "TreeNodeSelectedFromTree";
          det_list.UpdateFromNode(nt);
        }
        // Subscribers get ListSelectionChanged for the first row after every fill that has rows,
        // even without a user selection.
        if (det_list.RowsCount > 0)
        {
          FDVSQL.cNodeType nt = det_list.GetNode(0);
          FDVSQL.cJTEventArgs e1 = new FDVSQL.cJTEventArgs("ListSelectionChanged", nt);
          if (jtdetaillistviewupdated != null)
            jtdetaillistviewupdated.Invoke(this, e1);
        }
        // A DatabaseException in any branch skips this, so the next call fetches again.
        b_datafetched = true;
      }
      catch (CommonLibraries.DatabaseManager.DatabaseException)
      {
      }


    }

    public event EventHandler jtdetaillistviewupdated;

    /// <summary>
    /// The first selected row is preferred, then the first row; an empty list gives null.
    /// </summary>
    public FDVSQL.cNodeType GetActiveListNode()
    {
      if (det_list.SelectedRowsCount > 0)
        return (FDVSQL.cNodeType)det_list.SelectedRowNodes[0];
      else if (det_list.RowsCount > 0 )
        return det_list.GetNode(0);
      return null;
    }

    private void CreateNewRow(string s_tstevent)
    {
      // The event takes the object by reference and may replace it, so the result is written back
      // to dataval_object.
      WELDEBEX.cObject wel_object = dataval_object;
      cJTEvent jeve = new cJTEvent(activeconn, this, ref wel_object, s_tablename, s_listobjectid, s_listcategory, s_listvariant, s_list_type);
      dataval_object = wel_object;
      jeve.jteventfinished += new EventHandler(ev_jteventfinished);
      jeve.PerformEvent(s_tstevent);
    }

    private void ev_jteventfinished(object sender, EventArgs e)
    {
      // After a new row is added, the list is refreshed, and focus and selection move to the last
      // grid row.
      if (((FDVSQL.cJTEventArgs)e).EventType == "NewRowAdded")
      {
        this.UpdateData(s_listobjectid);
        ((DevExpress.XtraGrid.Views.Base.ColumnView)det_list.MainView).ClearSelection();
        ((DevExpress.XtraGrid.Views.Base.ColumnView)det_list.MainView).FocusedRowHandle = ((DevExpress.XtraGrid.Views.Base.ColumnView)det_list.MainView).RowCount - 1;
        ((DevExpress.XtraGrid.Views.Base.ColumnView)det_list.MainView).SelectRow(((DevExpress.XtraGrid.Views.Base.ColumnView)det_list.MainView).FocusedRowHandle);
      }
    }

    private void det_list_jtlistupdated(object sender, System.EventArgs e)
    {
      if (jtdetaillistviewupdated != null)
        jtdetaillistviewupdated.Invoke(this, e);
      det_list.RefreshDataSource();

    }

    private void det_tstr_ItemClicked(object sender, EventArgs e)
    {
      // Every toolbar action, viewing included, first opens a transaction and saves the owning
      // object.
      activeconn.BeginTransaction();
      dataval_object.Save();
      string s_ev = ((ItemClickEventArgs)e).Item.Tag.ToString();
      // Tags starting with "New" go to CreateNewRow with the full tag as the event name.
      if (s_ev.Substring(0,3) == "New")
      {
        CreateNewRow(s_ev);
      }
      else if ((s_ev == "DeleteLink") && (s_list_type == "REL_JOBB"))
      {
        DeleteSelectedRelRows();
      }
      else if ((s_ev == "Delete") && (s_list_type == "DEF_JOBB" || s_list_type == "NC_JOBB"))
      {
        // -1 means no focused row, so nothing is deleted.
        if (det_list.FocusedRowDSIndex > -1)
        {
          string jobbid = ds_colvaluesobj.Tables[s_tablename].Rows[det_list.FocusedRowDSIndex]["j_objectid"].ToString();
          FDVSQL.cJob jobb = new FDVSQL.cJob(activeconn, jobbid);
          // The row is marked deleted only if the job exists and DeleteAllowed(true) agrees.
          if ((jobb.ObjectFound) && (jobb.DeleteAllowed(true)))
            ds_colvaluesobj.Tables[s_tablename].Rows[det_list.FocusedRowDSIndex].Delete();
        }
      }
      else
        det_list.ViewJTItem(s_ev);


    }

    private void DeleteSelectedRelRows()
    {
      if (det_list.FocusedRowDSIndex > -1)
      {
        // Marks the dataset row deleted and removes the focused row from the grid view.
        ds_colvaluesobj.Tables[s_tablename].Rows[det_list.FocusedRowDSIndex].Delete();
        ((DevExpress.XtraGrid.Views.Base.ColumnView)det_list.MainView).DeleteRow(((DevExpress.XtraGrid.Views.Base.ColumnView)det_list.MainView).FocusedRowHandle);
      }
    }

    protected override void Dispose(bool disposing)
    {
      // Toolbar and grid are released whatever the disposing flag is, and all references are
      // dropped.
      if(det_tstr != null)
      {
        det_tstr.Dispose();
        det_tstr = null;
      }
      if (det_list != null)
      {
        det_list.Dispose();
        det_list = null;
      }
      ds_colvaluesobj = null;
      dataval_object = null;
      activeconn = null;
      base.Dispose(disposing);
    }

  }
}
