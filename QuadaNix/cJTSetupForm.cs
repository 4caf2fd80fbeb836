/*
 * Shows one configuration table in an editable grid, picked by the type string passed to the
 * constructor, and saves the edits back. The constructor loads the table into the shared DataSet
 * `ds` through `GetDataSet` and `GetOneTable`. It then builds the grid on that DataSet, applies
 * sorting and grouping for two of the types, and subscribes to the grid's toolbar event. The
 * "Save" toolbar event pushes any pending cell edit into its row, flags changed text rows with
 * brukerendret, and hands the whole DataSet to `cObjectConfig.SaveSetupData`. Database failures
 * are shown to the user through `cUserMessage` and are not rethrown, so the form keeps running
 * after a failed load or save.
 */
using System;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using FDVSQL;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using FDVLib;
using static FDVLib.HelpClasses;
using FDVUserMessage;
using QuadaNix.TestOgDebug;

namespace QuadaNix
{
  public class cJTSetupForm : QuadaNix.cForm
  { 
    /// <summary>
    /// Grid bound to `ds`; its MainView is cast to GridView or ColumnView wherever options, sorting
    /// or editing are needed.
    /// </summary>
    private cJTDetailGridControl gridC_master;
    private GroupControl grp;
    /// <summary>
    /// Supplies the select statements per table and performs the save; created once per form in the
    /// constructor.
    /// </summary>
    private cObjectConfig objconf;
    /// <summary>
    /// Shared by loading, the grid and saving: `GetOneTable` fills it, `gridC_master` is built on
    /// it, and `SaveSetupData` passes it by ref to `objconf`.
    /// </summary>
    private System.Data.DataSet ds;
    /// <summary>
    /// Raw type string from the constructor. `GetDataSet` matches it by substring, while
    /// `SetSortingAndGrouping` requires an exact match.
    /// </summary>
    private string s_konfigtype;

    /// <summary>
    /// Fills `ds` with the result of `s_sql` under the table name `s_tablename`. Any reply other
    /// than "OK" is turned into a DatabaseException so that it goes through the same message path
    /// as other errors. The exception is caught here, so callers can't tell whether the load
    /// succeeded.
    /// </summary>
    private void GetOneTable(string s_tablename, string s_sql)
    {
      string s_message = "OK";
      
      try
      {
        s_message = formactiveconn.GetDataSet(ds, s_tablename, s_sql);
        if (s_message != "OK")
        {
          throw new DatabaseException(s_message);
        }
      }
      catch(DatabaseException de)
      {
        cUserMessage.ShowMessage(de.DatabaseMessage);
      }
      catch (Exception ie)
      {
        cUserMessage.ShowMessage(ie.Message);
      }

    }

    /// <summary>
    /// Marks user edits and saves the whole DataSet. Only rows in the Modified state are flagged.
    /// Rows that were added or deleted keep their brukerendret value, because the loops skip every
    /// other RowState.
    /// </summary>
    private void SaveSetupData()
    {
      string s_message = "OK";

      try
      {
        System.Data.DataTable dt_objkatalog = null;
        System.Data.DataTable dt_dbupdatelog = null;

        // Each table is checked for null because only the one table chosen by `GetDataSet` exists
        // in `ds`.
        if (ds.Tables["objektledetekster"] != null)
        {
          foreach (System.Data.DataRow dr in ds.Tables["objektledetekster"].Rows)
          {
            //
            // set brukerendret if modified
            //
            if (dr.RowState == System.Data.DataRowState.Modified)
            {
              // Setting the column on a row that is already Modified keeps it Modified, so the
              // flag is sent along with the user's change.
              dr["brukerendret"] = "J";
              dr.EndEdit();
            }
          }
        }

        if (ds.Tables["listledetekster"] != null)
        {
          foreach (System.Data.DataRow dr in ds.Tables["listledetekster"].Rows)
          {
            //
            // set brukerendret if modified
            //
            if (dr.RowState == System.Data.DataRowState.Modified)
            {
              dr["brukerendret"] = "J";
              dr.EndEdit();
            }
          }
        }
        //
        // save setup data
        //
        s_message = objconf.SaveSetupData(formactiveconn, ref ds, 
          ref dt_objkatalog, ref dt_dbupdatelog);

        if (s_message != "OK")
        {
          throw new DatabaseException(s_message);
        }
      }
      catch (DatabaseException de)
      {
        cUserMessage.ShowMessage(de.DatabaseMessage);
      }
      catch (Exception ie)
      {
        cUserMessage.ShowMessage(ie.Message);
      }

    }

    /// <summary>
    /// Chooses which table to load by testing whether the type string contains a keyword. The
    /// branches are tried in order and the first hit wins. For example, "JT_USERS" skips the first
    /// seven tests and loads bruker, os_bruker and maskin. A string matching no keyword loads
    /// nothing, so `ds` stays empty.
    /// </summary>
    private void GetDataSet()
    {
      if (s_konfigtype.IndexOf("OBJEKTLEDETEKSTER") > -1)
      {
        GetOneTable("objektledetekster", objconf.sel_objektledetekster);
      }
      else if (s_konfigtype.IndexOf("LISTLEDETEKSTER") > -1)
      {
        GetOneTable("listledetekster", objconf.sel_listledetekster);
      }
      else if (s_konfigtype.IndexOf("PROGRAMTEKSTER") > -1)
      {
        GetOneTable("programtekster", objconf.sel_programtekster);
      }
      else if (s_konfigtype.IndexOf("OBJEKTKONFIG") > -1)
      {
        GetOneTable("objektkonfig", objconf.sel_objektkonfig);
      }
      else if (s_konfigtype.IndexOf("JTPARAMETERS") > -1)
      {
        GetOneTable("jtparameters", objconf.sel_jtparameters);
      }
      else if (s_konfigtype.IndexOf("T200OBJ_HIER") > -1)
      {
        // The hierarchy table is sorted by kategori and then nivaa, by appending an order by
        // clause to the configured select.
        GetOneTable("t200obj_hier", objconf.sel_t200obj_hier + " order by kategori, nivaa");
      }
      else if (s_konfigtype.IndexOf("DBUPDATELOG") > -1)
      {
        GetOneTable("dbupdatelog", objconf.sel_dbupdatelog + " order by dato_oppdatert desc");
      }
      else if (s_konfigtype.IndexOf("JT_USERS") > -1)
      {
        GetOneTable("jt_users",
          "select bruker, os_bruker, maskin from jt_users order by bruker");
      }
    }

    /// <summary>
    /// Applies only to the two exact types shown, and any other type leaves the grid's default
    /// order. Columns are taken in the order of the view's Columns collection. For
    /// OBJEKTLEDETEKSTER the first four columns get SortIndex 0 to 3, and for LISTLEDETEKSTER the
    /// first three get 0 to 2. Grouping is then set by column name, compared case-insensitively:
    /// colkategori then colvariant, or collisttype then collistnavn.
    /// </summary>
    private void SetSortingAndGrouping(string s_konfigtype)
    {
      if (s_konfigtype == "OBJEKTLEDETEKSTER")
      {
        //
        // set sorting og grouping
        //
        ((GridView)gridC_master.MainView).BeginDataUpdate();

        ((GridView)gridC_master.MainView).ClearSorting();
        int i = 0;
        foreach (DevExpress.XtraGrid.Columns.GridColumn gridcol in ((GridView)gridC_master.MainView).Columns)
        {
          // The counter runs over every column but assigns a sort index only to the first four,
          // leaving the rest unsorted.
          if (i < 4)
          {
            gridcol.SortIndex = i;
          }
          i++;
        }

        ((GridView)gridC_master.MainView).ClearGrouping();
        foreach (DevExpress.XtraGrid.Columns.GridColumn gridcol in ((GridView)gridC_master.MainView).Columns)
        {
          if (gridcol.Name.ToLower() == "colkategori")
          {
            gridcol.GroupIndex = 0;
          }
          if (gridcol.Name.ToLower() == "colvariant")
          {
            gridcol.GroupIndex = 1;
          }
        }

        ((GridView)gridC_master.MainView).EndDataUpdate();
      }
      else if (s_konfigtype == "LISTLEDETEKSTER")
      {
        //
        // set sorting og grouping
        //
        ((GridView)gridC_master.MainView).BeginDataUpdate();

        ((GridView)gridC_master.MainView).ClearSorting();
        int i = 0;
        foreach (DevExpress.XtraGrid.Columns.GridColumn gridcol in ((GridView)gridC_master.MainView).Columns)
        {
          if (i < 3)
          {
            gridcol.SortIndex = i;
          }
          i++;
        }

        ((GridView)gridC_master.MainView).ClearGrouping();
        foreach (DevExpress.XtraGrid.Columns.GridColumn gridcol in ((GridView)gridC_master.MainView).Columns)
        {
          if (gridcol.Name.ToLower() == "collisttype")
          {
            gridcol.GroupIndex = 0;
          }
          if (gridcol.Name.ToLower() == "collistnavn")
          {
            gridcol.GroupIndex = 1;
          }
        }

        ((GridView)gridC_master.MainView).EndDataUpdate();
      }

    }

    /// <summary>
    /// An empty type string skips the whole build, leaving a form with no grid and `objconf` and
    /// `ds` still null. `GetDataSet` must run before the grid is created, because the grid is given
    /// `ds` at construction.
    /// </summary>
    public cJTSetupForm(DatabaseHandler conn,
      string s_konf)
    {
      s_konfigtype = s_konf;
      if (s_konfigtype.Length > 0)
      {

        formactiveconn = conn;
        FormCategory = s_konfigtype;
        objconf = new cObjectConfig();
        ds = new System.Data.DataSet();
        //
        // get dataset
        //
        GetDataSet();
        //
        // create a groupcontrol and a grid
        //
        grp = new GroupControl();
        grp.Dock = DockStyle.Fill;
        XtraUserControl xtrauserc = new XtraUserControl();

        // `xtrauserc` is passed by ref, and the constructor docks it and adds it to `grp`;
        // `gridC_master` itself is not added to any control here.
        gridC_master = new cJTDetailGridControl(formactiveconn, ref ds, null,
          "KONFIG", "", s_konfigtype, false, 815, false, ref xtrauserc);

        //
        // set fixed column width
        //
        ((GridView)gridC_master.MainView).OptionsView.ColumnAutoWidth = false;

        //
        // set sorting og grouping
        //
        SetSortingAndGrouping(s_konfigtype);

        //
        // set grid dock to parent
        //
        xtrauserc.Dock = DockStyle.Fill;

        //
        // add eventclicked
        //
        gridC_master.jttoolbarclicked += new EventHandler(gridC_master_jttoolbarclicked);


        //
        // add to groupcontrol
        //
        grp.Controls.Add(xtrauserc);
        //
        // add to form
        //
        Controls.Add(grp);

      }
    }

    private void CopyListDef()
    {
      int i_pos = gridC_master.FocusedRowDSIndex;

      System.Data.DataRow dr = ds.Tables[0].Rows[i_pos];

      string s_newlisttype = null;
      string s_newlisttnavn = null;
      bool b_ok = true;

      //
      // spør om ny type
      //
      cJTInputBox jtinput = new cJTInputBox("Angi ny listetype", dr["listtype"].ToString());
      jtinput.ShowDialog();
      if (jtinput.DialogResult == DialogResult.OK)
      {
        s_newlisttype = jtinput.InputValue;
      }
      else
      {
        b_ok = false;
      }

      //
      // spør om nytt navn
      //
      jtinput.TextLabel = "Angi nytt listenavn";
      jtinput.InputValue = dr["listnavn"].ToString();
      jtinput.ShowDialog();
      if (jtinput.DialogResult == DialogResult.OK)
      {
        s_newlisttnavn = jtinput.InputValue;
      }
      else
      {
        b_ok = false;
      }

      //
      // sjekk om noe er endret
      //
      if (b_ok)
      {
        if ((s_newlisttype != dr["listtype"].ToString()) ||
          (s_newlisttnavn != dr["listnavn"].ToString()))
        {
          if ((s_newlisttype.Length > 0) && (s_newlisttnavn.Length > 0))
          {
            System.Data.DataSet ds_temp = new System.Data.DataSet();
            System.Data.DataTable dt_source = CreateDataTable("listledetekster");
            System.Data.DataTable dt_new = CreateDataTable("listledetekster");
            ds_temp.Tables.Add(dt_new);

            //
            // are the requested records in the sourcetable
            //
            ActiveDatabase.DatabaseHandler.GetDataTable(dt_source, 
              "select * from listledetekster " + 
                "where listtype = '" + dr["listtype"].ToString().Replace("'", "''") + "' " + 
                   "and listnavn = '" + dr["listnavn"].ToString().Replace("'", "''") + "'");

            foreach (System.Data.DataRow dr_source in dt_source.Rows)
            {
              //
              // update newrow
              //
              System.Data.DataRow dr_new = dt_new.NewRow();

              foreach (System.Data.DataColumn dc_source in dt_new.Columns)
              {
                dr_new[dc_source.ColumnName] = dr_source[dc_source.ColumnName];
              }

              dr_new["listtype"] = s_newlisttype;
              dr_new["listnavn"] = s_newlisttnavn;
              dt_new.Rows.Add(dr_new);

            }
            //
            // save the copy
            //
            InsertIntoTable(ds_temp, "listledetekster");

          }
          else
          {
            cUserMessage.ShowMessage("Du må endre noen av verdiene for å opprette en ny definisjon");
          }
        }
        else
        {
          cUserMessage.ShowMessage("Du må endre noen av verdiene for å opprette en ny definisjon");
        }
      }

    }

    private void CopyFormDef()
    {
      int i_pos = gridC_master.FocusedRowDSIndex;

      System.Data.DataRow dr = ds.Tables[0].Rows[i_pos];

      string s_newkat =  null; 
      string s_newvar =  null; 
      string s_newskj =  null; 
      string s_nybruk =  null; 
      bool b_ok = true;

      //
      // spør om ny type
      //
      cJTInputBox jtinput = new cJTInputBox("Angi ny kategori", dr["kategori"].ToString());
      jtinput.ShowDialog();
      if (jtinput.DialogResult == DialogResult.OK)
      {
        s_newkat = jtinput.InputValue;
      }
      else
      {
        b_ok = false;
      }

      //
      // spør om nytt navn
      //
      jtinput.TextLabel = "Angi ny variant";
      jtinput.InputValue = dr["variant"].ToString();
      jtinput.ShowDialog();
      if (jtinput.DialogResult == DialogResult.OK)
      {
        s_newvar = jtinput.InputValue;
      }
      else
      {
        b_ok = false;
      }

      jtinput.TextLabel = "Angi ny skjermoppløsning";
      jtinput.InputValue = dr["skjermopplosning"].ToString();
      jtinput.ShowDialog();
      if (jtinput.DialogResult == DialogResult.OK)
      {
        s_newskj= jtinput.InputValue;
      }
      else
      {
        b_ok = false;
      }

      //
      // spør om nytt navn
      //
      jtinput.TextLabel = "Angi ny brukerid";
      jtinput.InputValue = dr["brukerid"].ToString();
      jtinput.ShowDialog();
      if (jtinput.DialogResult == DialogResult.OK)
      {
        s_nybruk = jtinput.InputValue;
      }
      else
      {
        b_ok = false;
      }

      //
      // sjekk om noe er endret
      //
      if (b_ok)
      {
        if ((s_newkat != dr["kategori"].ToString()) ||
          (s_newvar != dr["variant"].ToString()) ||
          (s_newskj != dr["skjermopplosning"].ToString()) ||
          (s_nybruk != dr["brukerid"].ToString()))
        {
          //
          // are the requested records in the sourcetable
          //
          System.Data.DataRow[] drs_source = ds.Tables[0].Select(
            "kategori='" + dr["kategori"].ToString() + "' and " +
             "variant='" + dr["variant"].ToString() + "' and " +
             "skjermopplosning='" + dr["skjermopplosning"].ToString() + "' and " +
             "brukerid='" + dr["brukerid"].ToString() + "'");

          for (int i = 0; i < drs_source.Length; i++)
          {
            //
            // update newrow
            //
            System.Data.DataRow dr_new = ds.Tables[0].NewRow();
            System.Data.DataRow dr_source = drs_source[i];

            foreach (System.Data.DataColumn dc_source in ds.Tables[0].Columns)
            {
              dr_new[dc_source.ColumnName] = dr_source[dc_source.ColumnName];
            }

            dr_new["kategori"] = s_newkat;
            dr_new["variant"] = s_newvar;
            dr_new["skjermopplosning"] = s_newskj;
            dr_new["brukerid"] = s_nybruk;

            ds.Tables[0].Rows.Add(dr_new);

          }
        }
        else
        {
          cUserMessage.ShowMessage("Du må endre noen av verdiene for å opprette en ny definisjon");
        }
      }

    }

    private void CopySetupData()
    {
      if (s_konfigtype == "OBJEKTLEDETEKSTER")
      {
        CopyFormDef();
      }
      else if (s_konfigtype == "LISTLEDETEKSTER")
      {
        CopyListDef();
      }
    }

    /// <summary>
    /// Handles the grid toolbar. The event arguments are cast to cJTEventArgs, so any other
    /// EventArgs type throws InvalidCastException. Event types other than "CopyDef" and "Save" are
    /// ignored.
    /// </summary>
    private void gridC_master_jttoolbarclicked(object sender, EventArgs e)
    {
      cJTEventArgs jte = (cJTEventArgs)e;
      if (jte.EventType == "CopyDef")
      {
        KopierListe kopliste = new KopierListe();
        kopliste.ShowDialog();
      } 
      else if (jte.EventType == "Save")
      {
        // Closing the editor and updating the current row writes an unfinished cell edit into its
        // DataRow. Without this, the last typed value would not be in a Modified row when
        // `SaveSetupData` scans for changes.
        gridC_master.MainView.CloseEditor();
        ((ColumnView)gridC_master.MainView).UpdateCurrentRow();
        SaveSetupData();
      }
    }

  }
}
