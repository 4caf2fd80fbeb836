/*
 * Shows a chart of resource use for the categories read from t41personell_kategori over a chosen
 * date range. A left-hand panel lists the active report filters and holds the dates, a category
 * checklist and an estimated-hours checkbox. Search rebuilds the chart from the checked categories
 * only. Clicking the chart queries the jobs that use the clicked category on the clicked date and
 * opens them in a list report. The same file also holds a form hosting a time list for one person
 * id, and a print link that sets the paper size and draws a header, a logo and a page and date
 * footer.
 */
using System;
using System.Data;

using System.Drawing;
using System.Collections;
using System.Collections.Generic;

using JTDBConn;
using JTLib;
using WELDEBEX;
using JTWin32;
using JTUserMessage;
using JTCharts;

using System.Linq;


using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;

using System.Data.OleDb;
using DevExpress.XtraReports.UI;

using DevExpress.Data.Filtering;
using DevExpress.XtraPrinting;
using QuadaNix;


namespace SeldaNex
{
  public class cPersKatUseForm : cJTRibbonFormWindow
  {
    private cDBConn activeconn;
    private cJTPanelControl pan_sch;
    private cJTPanelControl pan_filter;
    private DevExpress.XtraEditors.CheckedListBoxControl perskat_filter;
    private cJTShowResourceUse cht;
    /// <summary>
    /// Code and description rows sorted by description; list item order follows this row order, and
    /// btn_update_Click relies on that to match items to rows.
    /// </summary>
    private DataTable dt_perskat;

    private cJTDateEdit dt_start;
    private cJTDateEdit dt_end;
    private cJTCheckEdit chb_stat;

    /// <summary>
    /// Built from a_where and a_sort; its values become filter labels and are passed to every chart
    /// instance.
    /// </summary>
    private cReportParams reppar;
    
    /// <summary>
    /// Any failure is caught at the end and shown as a message, so the form can open partly built,
    /// with no chart if the failure came before it was created.
    /// </summary>
    public cPersKatUseForm(cDBConn conn, ArrayList a_where, ArrayList a_sort)
    {
      string s_Status = "OK"; 
      try {
        reppar = new cReportParams(a_where, a_sort);

        DataSet ds;

        ds = new DataSet();
        // Column 2 is the description in the current language suffix, so "order by 2" sorts by the
        // shown text.
        s_Status = cActiveConn.ActiveConn.GetDataSet(ref ds, "t41personell_kategori", "select perskat_k, beskrivelse_" + cStartData.LangSuffix +
            " from t41personell_kategori order by 2");
        if (s_Status != "OK")
          throw new cDBException();

        dt_perskat = ds.Tables[0];

        this.InitializeRibbonForm("LOVSTD");

        this.StartPosition = FormStartPosition.CenterScreen;

        activeconn = conn;

        pan_sch = new cJTPanelControl();
        pan_filter = new cJTPanelControl();
        pan_filter.Width = 200;
        // k is the vertical offset grown by 30 pixels per filter label, pushing all later controls
        // down; with two labels k is 60, so the from-date label sits at y=110.
        int k = 0;
        // Checks keys "1" to "10" and skips empty values and the "%" wildcard.
        for (int i = 1; i < 11; i++)
        {
          string s = reppar.K(i.ToString());
          if (s.Length > 0 && s != "%")
          {
            cJTLabel l = new cJTLabel();
            l.Text = cCommonSQL.EquipLevelPrompt(cActiveConn.ActiveConn, "U", i.ToString()) +  ": " + s;
            l.Location = new System.Drawing.Point(10, k + 50);
            k += 30;
            l.Width = 180;
            pan_filter.Controls.Add(l);

          }
        }

        // Each block below adds a label only when its filter is not the "%" wildcard.
        if (reppar.Omrade != "%")
        {
          cJTLabel l = new cJTLabel();
          l.Text = cJTApplicationText.GetUserMessage("MArea") + ": " + reppar.Omrade;
          l.Location = new System.Drawing.Point(10, k + 50);
          k += 30;
          l.Width = 180;
          pan_filter.Controls.Add(l);

        }

        if (reppar.OmradeListe != "%")
        {
          cJTLabel l = new cJTLabel();
          l.Text = cJTApplicationText.GetUserMessage("MArea") + ": " + reppar.OmradeListe;
          l.Location = new System.Drawing.Point(10, k + 50);
          k += 30;
          l.Width = 180;
          pan_filter.Controls.Add(l);

        }

        if (reppar.Utstyrseier != "%")
        {
          cJTLabel l = new cJTLabel();
          l.Text = cJTApplicationText.GetUserMessage("MLabelEier") + ": " + reppar.Utstyrseier;
          l.Location = new System.Drawing.Point(10, k + 50);
          k += 30;
          l.Width = 180;
          pan_filter.Controls.Add(l);

        }

        if (reppar.AnsvAvd != "%")
        {
          cJTLabel l = new cJTLabel();
          l.Text = cJTApplicationText.GetUserMessage("MRespDep") + ": " + reppar.AnsvAvd;
          l.Location = new System.Drawing.Point(10, k + 50);
          k += 30;
          l.Width = 180;
          pan_filter.Controls.Add(l);
        }

        if (reppar.UtfAvd != "%")
        {
          cJTLabel l = new cJTLabel();
          l.Text = cJTApplicationText.GetUserMessage("MExecDep") + ": " + reppar.UtfAvd;
          l.Location = new System.Drawing.Point(10, k + 50);
          k += 30;
          l.Width = 180;
          pan_filter.Controls.Add(l);
        }

        // Fixed layout below the labels: from label k+50, from date k+70, to label k+100, to date
        // k+120, category label k+150, checklist k+170 to k+470, checkbox k+500, button k+530.
        cJTLabel lbl_start = new cJTLabel();
        lbl_start.Text = cJTApplicationText.GetUserMessage("FromDate");
        lbl_start.Location = new System.Drawing.Point(10, k + 50);
        lbl_start.Width = 180;
        pan_filter.Controls.Add(lbl_start);

        cJTLabel lbl_end = new cJTLabel();
        lbl_end.Text = cJTApplicationText.GetUserMessage("ToDate");
        lbl_end.Location = new System.Drawing.Point(10, k + 100);
        lbl_end.Width = 180;
        pan_filter.Controls.Add(lbl_end);

        
        dt_start = new cJTDateEdit();
        // The default range runs from now to seven days ahead.
        dt_start.DateTime = System.DateTime.Now;
        dt_start.Location = new System.Drawing.Point(10, k + 70);
        dt_start.Width = 100;
        pan_filter.Controls.Add(dt_start);

        dt_end = new cJTDateEdit();
        dt_end.Location = new System.Drawing.Point(10, k + 120);
        dt_end.Width = 100;
        dt_end.DateTime = System.DateTime.Now.AddDays(7);
        pan_filter.Controls.Add(dt_end);

        cJTLabel lbl_tech_cat = new cJTLabel();
        lbl_tech_cat.Location = new System.Drawing.Point(10, k + 150);
        lbl_tech_cat.Text = cJTApplicationText.GetUserMessage("MChoosePersCat");
        lbl_tech_cat.Width = 180;
        pan_filter.Controls.Add(lbl_tech_cat);


        perskat_filter = new DevExpress.XtraEditors.CheckedListBoxControl();
        // ContextMenuStrip_ItemClicked acts only when the sender's Name equals this same string.
        perskat_filter.ContextMenuStrip = new cJTSelectAllMenu("perskat_filter");
        perskat_filter.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
        perskat_filter.CheckOnClick = true;
        perskat_filter.Location = new System.Drawing.Point(10, k + 170);
        perskat_filter.Size = new Size(180, 300);
        perskat_filter.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(perskat_filter_ItemCheck);
        foreach (DataRow dr in dt_perskat.Rows)
        {

          // The item value is the category code and the shown text is its description; all start
          // checked.
          DevExpress.XtraEditors.Controls.CheckedListBoxItem tel = new DevExpress.XtraEditors.Controls.CheckedListBoxItem(dr[0].ToString(), dr[1].ToString(), CheckState.Checked);
          perskat_filter.Items.Add(tel);

        }
        pan_filter.Controls.Add(perskat_filter);

        cJTButton btn_update = new cJTButton();
        btn_update.Location = new Point(10, k + 530);
        btn_update.Width = 100;
        btn_update.Text = cJTApplicationText.GetUserMessage("TBMSearch");
        btn_update.Click += new EventHandler(btn_update_Click);
        pan_filter.Controls.Add(btn_update);

        chb_stat = new cJTCheckEdit();
        chb_stat.Width = 180;
        chb_stat.Location = new Point(10, k + 500);
        chb_stat.Text = cJTApplicationText.GetUserMessage("ShowEstimated");
        chb_stat.Checked = true;
        pan_filter.Controls.Add(chb_stat);

        pan_filter.Dock = DockStyle.Left;
        pan_sch.Dock = DockStyle.Fill;
        this.Controls.Add(pan_sch);
        this.Controls.Add(pan_filter);
        

        // The first chart uses every category, because all items start checked.
        cht = new cJTShowResourceUse(dt_perskat, dt_start.DateTime, dt_end.DateTime, chb_stat.Checked, reppar);
        cht.jtchartclicked += new EventHandler(cht_jtchartclicked);
        pan_sch.Controls.Add(cht);

        AddRibbon();

      }
      catch (cDBException se)
      {
        cUserMessage.ShowMessage(se.JTMessage);
      }
      catch (Exception se)
      {
        cUserMessage.ShowMessage(se.Message);
      }
    }

    /// <summary>
    /// EventParameter carries the category code, optionally prefixed with "USED_", and EventObject
    /// carries the clicked date.
    /// </summary>
    void cht_jtchartclicked(object sender, EventArgs e)
    {
      string s_Status = "OK";
        JTWaitForm w_f = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));
        try
        {
        w_f.Show();
        w_f.Refresh();
        cJTEventArgs ee = (cJTEventArgs)e;
        string s_Res = ee.EventParameter;
        string s_timer = "timer_est";
        // The "USED_" prefix switches the history query from the timer_est column to timer; for
        // example, "USED_X" becomes code "X" with column timer.
        if (s_Res.StartsWith("USED_"))
        {
          s_Res = s_Res.Substring(5);
          s_timer = "timer";
        }
        // Single quotes are doubled because the code is concatenated into SQL string literals.
        string s_ResSql = s_Res.Replace("'", "''");
        DateTime d = Convert.ToDateTime(ee.EventObject);
        // Compares Oracle Julian day numbers so a job matches when plan_dato <= clicked date <=
        // ferdig_dato, ignoring time of day.
        string s_where = " (to_number(to_char(plan_dato,'J')) <= to_number(to_char(to_date('" + d.Date.ToString("dd.MM.yyyy") + 
          "','dd.mm.yyyy'),'J')) and to_number(to_char(ferdig_dato,'J')) >= to_number(to_char(to_date('" + d.Date.ToString("dd.MM.yyyy") + 
          "','dd.mm.yyyy'),'J'))) ";
        // The planned-job query uses forfdato as the start date instead of plan_dato.
        string s_where1 = s_where.Replace("plan_dato", "forfdato");

        // Planned jobs with status B or F that have a category resource with more than zero hours
        // in t186ant_js_ressurser.
        string s_sql1 = "select objid, js_objectid, js_teller, jp_enabled, objectid, overskrift, prioritet, styringstype, tidant_forf, hvatid_forf, varighet, kategori, status_k, systemstatus, forfdato, ansvarlig, jobbkat_k, jobbspes_k, ansv_utf, utf_avd, prosjekt_k, arsak_k, omstendig_k1, frist_ferdig_dato,ferdig_dato, null as pabegynt_dato from t100jobbplan where (objid > 0 or valid_areas) and " +
            s_where1 +
            "and (status_k = 'B' or status_k = 'F') and objectid in (select objectid from t186ant_js_ressurser where restype = 'P' and kode = '" + s_ResSql + "' and nvl(timer,0) > 0)";

        // Job history rows whose columns are aliased to match the planned-job query, so both can
        // load under one table name.
        string s_sql = "select objid, js_objectid, 0 as js_teller, 'Y' as jp_enabled, objectid, navn as overskrift, prioritet, null as styringstype, null as tidant_forf, null as hvatid_forf, varighet, kategori, status_k, systemstatus, ferdig_dato as forfdato, ansvarlig, jobbkat_k, jobbspes_k, ansv_utf, utf_avd, prosjekt_k, arsak_k, omstendig_k as omstendig_k1, frist_ferdig_dato, ferdig_dato, pabegynt_dato from t24jobb_historikk where (objid > 0 or objid in (select objid from utstyr where valid_areas)) and " +
            s_where +
            "and objectid in (select objectid from t135ressurser where restype = 'P' and kode = '" + s_ResSql + "' and nvl(" + s_timer + ",0) > 0)";

        s_sql = cJTGetDataLists.ReplaceSQLText(cActiveConn.ActiveConn, s_sql, "", "", "", null);
        s_sql1 = cJTGetDataLists.ReplaceSQLText(cActiveConn.ActiveConn, s_sql1, "", "", "", null);
        DataSet ds = new DataSet();

        // Both queries load into ds under the same table name "t100jobbplan".
        s_Status = cActiveConn.ActiveConn.GetDataSet(ref ds, "t100jobbplan", s_sql);
        if (s_Status != "OK")
          throw new cDBException(s_Status);

        // Planned jobs are only added when the estimated checkbox is ticked.
        if (chb_stat.Checked == true)
        {
          s_Status = cActiveConn.ActiveConn.GetDataSet(ref ds, "t100jobbplan", s_sql1);
          if (s_Status != "OK")
            throw new cDBException(s_Status);
        }
        // In dialog mode the wait form must close before the report opens; the finally block
        // closes it again in every case.
        if (cStartData.ShowAllWindowsAsDialog == "J") w_f.Close();
        // The report is built from ds with the JOBPLAN_JS layout; no reference to it is kept.
        cJTListReports lr = new cJTListReports(cActiveConn.ActiveConn, "JOBPLAN_JS", ds);
      }
      catch (cDBException se)
      {
        cUserMessage.ShowMessage(se.JTMessage);
      }
      catch (Exception se)
      {
        cUserMessage.ShowMessage(se.Message);
      }
      finally
      {
        w_f.Close();
      }
    }

    /// <summary>
    /// Rows are matched to list items by position, which holds because the items were added in
    /// dt_perskat row order; the copy leaves dt_perskat intact for later searches.
    /// </summary>
    private void btn_update_Click(object sender, EventArgs e)
    {
      DataTable dt_new = dt_perskat.Copy();
      int count =0;
      foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in perskat_filter.Items)
      {
        if (item.CheckState != CheckState.Checked)
          dt_new.Rows[count].Delete();
        count++;
      }
      // Removes the rows marked as deleted, so the chart only gets checked categories.
      dt_new.AcceptChanges();
      // The old chart is detached and disposed before a new one is built from the current dates
      // and checkbox.
      pan_sch.Controls.Remove(cht);
      cht.Dispose();
      cht = null;
      cht = new cJTShowResourceUse(dt_new, dt_start.DateTime, dt_end.DateTime, chb_stat.Checked, reppar);
      // Each new chart needs the click handler attached again.
      cht.jtchartclicked += new EventHandler(cht_jtchartclicked);
      pan_sch.Controls.Add(cht);
    }
    private void perskat_filter_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
    {
      string text = ((DevExpress.XtraEditors.Controls.ListBoxItem)perskat_filter.Items[e.Index]).Value.ToString();
    }

    /// <summary>
    /// A "SelectAll" tag checks every item and "UnSelectAll" unchecks them; any other tag leaves
    /// the default, Checked.
    /// </summary>
    private void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      CheckState status = CheckState.Checked;
      if (e.ClickedItem.Tag.ToString() == "SelectAll")
      {
        status = CheckState.Checked;
      }
      else if (e.ClickedItem.Tag.ToString() == "UnSelectAll")
      {
        status = CheckState.Unchecked;
      }
      if (((System.Windows.Forms.Control)sender).Name == "perskat_filter")
      {
        foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in perskat_filter.Items)
          item.CheckState = status;
      }

    }

  }

  /// <summary>
  /// A form that fills a 1000 by 800 client area with a time list for s_persid; SetColumns is
  /// called after the list is docked and the size is set.
  /// </summary>
  public class cTimeListeForm : DevExpress.XtraEditors.XtraForm
  {
    private cDBConn activeconn;
    private cJTPanelControl pan_sch;
    public cTimeListeForm(cDBConn conn, string s_persid)
    {

      this.StartPosition = FormStartPosition.CenterScreen;

      activeconn = conn;

      pan_sch = new cJTPanelControl();

      pan_sch.Dock = DockStyle.Fill;
      this.Controls.Add(pan_sch);

      cJTTimeListe jt_timer = new cJTTimeListe(conn, s_persid);
      
      jt_timer.Dock = DockStyle.Fill;

      pan_sch.Controls.Add(jt_timer);
      this.ClientSize = new Size(1000, 800);
      jt_timer.SetColumns();
    }

  }


  /// <summary>
  /// A print link that draws a text header, a database logo and a footer with page count and date.
  /// </summary>
  public class cJTPrintableComponentLink : PrintableComponentLink
  {
    private string s_header;

    public cJTPrintableComponentLink(PrintingSystem ps, string s_h) : base(ps)
    {
      s_header = s_h;
      // Every page prints in landscape.
      Landscape = true;
      CreateMarginalFooterArea += new CreateAreaEventHandler(cJTPrintableComponentLink_CreateMarginalFooterArea);
      CreateMarginalHeaderArea += new CreateAreaEventHandler(cJTPrintableComponentLink_CreateMarginalHeaderArea);
      CreateReportHeaderArea += new CreateAreaEventHandler(cJTPrintableComponentLink_CreateReportHeaderArea);
      
      // Only the value "A4" selects A4; any other value, including an empty one, gives Letter.
      string s_cValue = cStartData.GetJTParameter("DefaultPaperKind");
      if (s_cValue == "A4")
      {
        this.PaperKind = System.Drawing.Printing.PaperKind.A4;
      }
      else
      {
        this.PaperKind = System.Drawing.Printing.PaperKind.Letter;
      }
    }

    /// <summary>
    /// Draws s_header centered and in bold inside a 220 by 20 area at the top of the report.
    /// </summary>
    void cJTPrintableComponentLink_CreateReportHeaderArea(object sender, CreateAreaEventArgs e)
    {
      try
      {
        string textHeader = s_header;
        int sizelinerep = 220;
        e.Graph.StringFormat = new BrickStringFormat(StringAlignment.Center);
        e.Graph.Font = new Font("Tahoma", 10.0f, FontStyle.Bold);
        RectangleF rf = new RectangleF(0, 0, sizelinerep, 20);
        e.Graph.DrawString(textHeader, Color.Black, rf, DevExpress.XtraPrinting.BorderSide.None);
      }
      catch (cDBException se)
      {
        cUserMessage.ShowMessage(se.JTMessage);
      }
      catch (Exception se)
      {
        cUserMessage.ShowMessage(se.Message);
      }
    }

    /// <summary>
    /// Reads the logo blob from the jt_kunde row with pos '1' and a non-empty logo.
    /// </summary>
    void cJTPrintableComponentLink_CreateMarginalHeaderArea(object sender, CreateAreaEventArgs e)
    {
      string s_Status = "OK";
      try
      {
        System.IO.MemoryStream lo = null;
        s_Status = cActiveConn.ActiveConn.ReadBlob("select firmalogo from jt_kunde where dbms_lob.getlength(firmalogo) > 0 and pos = '1'", ref lo);
        if (s_Status != "OK")
          throw new cDBException(s_Status);

        if (lo != null)
        {
          System.Drawing.Image i = null;
          System.Drawing.Bitmap b = new System.Drawing.Bitmap(lo);
          i = b;
          lo.Close();
          int sizeY = 50;
          // Keeps the aspect ratio at a fixed height of 50; for example, a 200 by 100 image is
          // drawn 100 wide.
          int sizeX = (int)(50.0 * ((double)i.Width / (double)i.Height));
          e.Graph.DrawImage(i, new RectangleF(10, 20, sizeX, sizeY), DevExpress.XtraPrinting.BorderSide.None, System.Drawing.Color.White);
        }
      }
      catch (System.Exception)
      {
      }
    }

    void cJTPrintableComponentLink_CreateMarginalFooterArea(object sender, CreateAreaEventArgs e)
    {
      // The footer shows the page number and total pages on the right, the date and time on the
      // left, and a fixed image.
      string sl1 = cJTApplicationText.GetUserMessage("REPPAGE") + ": {0 } / {1}";
      //Create Marginal Footer Page Info
      e.Graph.Font = new Font("Tahoma", 8.25f);
      e.Graph.BackColor = Color.Transparent;
      // The zero width works because AutoWidth on each brick below sizes it to its text.
      RectangleF rectFooter = new RectangleF(0, 0, 0, e.Graph.Font.Height);
      PageInfoBrick pageInfo = e.Graph.DrawPageInfo(PageInfo.NumberOfTotal, sl1, Color.Black, rectFooter, DevExpress.XtraPrinting.BorderSide.None);
      pageInfo.Alignment = BrickAlignment.Far;
      pageInfo.AutoWidth = true;
      pageInfo = e.Graph.DrawPageInfo(PageInfo.DateTime, "", Color.Black, rectFooter, DevExpress.XtraPrinting.BorderSide.None);
      pageInfo.Alignment = BrickAlignment.Near;
      pageInfo.AutoWidth = true;

      e.Graph.DrawImage(LanviZo.cLanviZo.GetJTImage("gardetoJTSmall"), new RectangleF(275, 25, 119, 42), DevExpress.XtraPrinting.BorderSide.None, System.Drawing.Color.White);
    }

  }

}
