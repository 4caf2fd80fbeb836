/*
 * A user control that shows the name of a selected tree node as a heading and, for deeper codes, a
 * grid of detail lines read from the database. UpdatTreeInfo sets the heading and derives a task
 * code from the display name through StripDotsAndDashes. It then reads the code level and a
 * language-specific description from std_taskproc. Codes below level 4 get no grid. Otherwise the
 * rows of std_taskproc_det are flattened into a list of strings and bound to the grid. The
 * constructor relies on InitializeComponent having created the label and grid first.
 */
namespace QuadaNix
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Data;
  using System.Drawing;
  using System.Windows.Forms;
  using DevExpress.XtraEditors;
  using DevExpress.XtraEditors.Repository;
  using DevExpress.XtraGrid.Columns;
  using DevExpress.XtraTreeList;
  using DevExpress.XtraTreeList.Nodes;

  using CommonLibraries.DatabaseManager;

  using FDVLib;
  using FDVSQL;
  using FDVUserMessage;

  public class ISYParkForm : XtraUserControl
  {
    private System.ComponentModel.IContainer components = null;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraGrid.GridControl gridControl1;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView1;

    /// <summary>
    /// Creates the designer controls, then moves the label into a 60-pixel panel docked at the top
    /// so the filling grid sits below it.
    /// </summary>
    public ISYParkForm()
    {
      InitializeComponent();
      this.Dock = DockStyle.Fill;

      cJTPanelControl isyParkPanel = new cJTPanelControl();
      this.Controls.Add(isyParkPanel);
      isyParkPanel.Height = 60;
      isyParkPanel.Dock = DockStyle.Top;
      isyParkPanel.Controls.Add(this.labelControl1);
      this.labelControl1.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 5);
      this.labelControl1.AutoSizeMode = LabelAutoSizeMode.Horizontal;

      this.gridControl1.Dock = DockStyle.Fill;
    }

    public void UpdatTreeInfo(cNodeType jtnode)
    {

      string s_codelevel = "";
      string s_taskproc_code = "";
      // Column name built from the language suffix, so a suffix of "en" selects DESCRIPTION_EN in
      // both queries.
      string s_language = "DESCRIPTION_" + cStartData.LangSuffix.ToUpper();
      string s_select = "";
      string s_qstat = "OK";
      string s_noDescription = "Could not parse the format for " + jtnode.DspName;


      bool b_parseError = false;
      DataSet ds_taskproc;
      List<string> s_row = new List<string>();

      DatabaseHandler conn = ActiveDatabase.DatabaseHandler;

      try
      {
        labelControl1.Text = jtnode.DspName;
        // s_taskproc_code starts empty because StripDotsAndDashes appends to it rather than
        // assigning it.
        StripDotsAndDashes(jtnode, ref s_taskproc_code, ref b_parseError);
        if(b_parseError)
        {
          cUserMessage.ShowMessage(s_noDescription);
          return;
        }

        ds_taskproc = new DataSet();
        // Single quotes are doubled so the code stays inside the SQL string literal.
        s_select = "select codelevel, " + s_language + " from std_taskproc where taskproc_code like '" + s_taskproc_code.Replace("'", "''") + "'";
        s_qstat = conn.GetDataSet(ds_taskproc, "std_taskproc", s_select);
        if (ds_taskproc.Tables[0].Rows.Count == 0)
        {
          cUserMessage.ShowMessage(s_noDescription);
          return;
        }
        if (ds_taskproc.Tables[0].Rows.Count > 0)
        {
          foreach (DataRow dr in ds_taskproc.Tables[0].Rows)
          {
            // After the loop, s_codelevel holds the value from the last row read.
            s_codelevel = dr["codelevel"].ToString();
            string properName = dr[s_language].ToString();
          }
          // Levels below 4 hide the grid and skip the detail query.
          if(Convert.ToInt32(s_codelevel) < 4)
            this.gridControl1.Hide();
          else
          {
            this.gridControl1.Show();
            ds_taskproc = new DataSet();

            s_select = "select " + s_language + ", unit from std_taskproc_det where taskproc_code = '" + s_taskproc_code.Replace("'", "''") + "' order by isyindex";
            s_qstat = conn.GetDataSet(ds_taskproc, "std_taskproc_det", s_select);
            // A non-OK status becomes a DatabaseException, which the handler below shows as a
            // message.
            if (s_qstat != "OK")
              throw new DatabaseException(s_qstat);
            if (ds_taskproc.Tables[0].Rows.Count == 0)
              this.gridControl1.Hide();
            else
            {

              // Each row adds its description and then its unit if the unit is not empty, so rows
              // (A, "m") and (B, "") give the list [A, m, B].
              foreach (DataRow di in ds_taskproc.Tables[0].Rows)
              {
                s_row.Add(di[s_language].ToString()); 
                if(di["unit"].ToString().Length > 0)
                  s_row.Add(di["unit"].ToString()); 
              }
            }
            this.gridControl1.DataSource = s_row;

          }
        }
        return;
      }
      catch (DatabaseException dbe)
      {
        cUserMessage.ShowMessage(dbe.DatabaseMessage);
      }
      catch (Exception ex)
      {
        cUserMessage.ShowMessage(ex.Message);
      }

    }

    /// <summary>
    /// Takes DspName up to its first space and keeps every character except '.' and '-', so "1.2-3
    /// Walls" yields "123". A name without a space sets b_parseError and adds nothing.
    /// </summary>
    private static void StripDotsAndDashes(cNodeType jtnode, ref string s_taskproc_code, ref bool b_parseError)
    {
      int i_firstSpace = -1;
      string s_search = jtnode.DspName;
      i_firstSpace = s_search.IndexOf(" ");
      if (i_firstSpace == -1)
      {
        b_parseError = true;
        return;
      }
      s_search = jtnode.DspName.Substring(0, i_firstSpace);

      foreach (char c in s_search.ToCharArray())
      {
        if (!c.Equals('.') && !c.Equals('-'))
          s_taskproc_code += c;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout; the positions set here are overridden by the Dock settings in the
    /// constructor.
    /// </summary>
    private void InitializeComponent()
    {
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.gridControl1 = new DevExpress.XtraGrid.GridControl();
      this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
      ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
      this.SuspendLayout();
      // 
      // labelControl1
      // 
      this.labelControl1.Location = new System.Drawing.Point(33, 25);
      this.labelControl1.Name = "labelControl1";
      this.labelControl1.Size = new System.Drawing.Size(75, 16);
      this.labelControl1.TabIndex = 0;
      this.labelControl1.Text = "labelControl1";
      // 
      // gridControl1
      // 
      this.gridControl1.Location = new System.Drawing.Point(33, 72);
      this.gridControl1.MainView = this.gridView1;
      this.gridControl1.Name = "gridControl1";
      this.gridControl1.Size = new System.Drawing.Size(400, 200);
      this.gridControl1.TabIndex = 1;
      this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
      // 
      // gridView1
      // 
      this.gridView1.GridControl = this.gridControl1;
      this.gridView1.Name = "gridView1";
      // 
      // ISYParkForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(544, 352);
      this.Controls.Add(this.gridControl1);
      this.Name = "ISYParkForm";
      this.Text = "ISYParkForm";
      ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
