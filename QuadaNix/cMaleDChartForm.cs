/*
 * Shows one record's data as a GarnoVan.cJTMaledataChart inside a cForm detail window. The
 * constructor reads the event prefix, checks the "maledata" privilege, and creates or loads the
 * record through the base form. It then calls SetDetPanel, which builds the panel, creates the
 * chart with its right-click menu, and calls drawGraphics. drawGraphics asks the form's cMDCharts
 * data object to fill the chart table and return axis, profile, limit, scroll and zoom settings
 * through ref arguments, copies them onto the chart, builds it and docks it in the detail panel.
 * Errors move around as "OK"-or-message status strings and as exceptions whose Message decides how
 * the constructor disposes the form.
 */
using System;
using System.Data;
using System.Windows.Forms;

using CommonLibraries.DatabaseManager;

using FDVLib;
using FDVSQL;
using FDVUserMessage;

namespace QuadaNix
{
  /// <summary>
  /// Detail form for "maledata" charts. The chart and its context menu exist only after SetDetPanel
  /// succeeds, so every menu handler checks maledatachart for null first.
  /// </summary>
  public class cMaleDChartForm: cForm
  {
    /// <summary>
    /// Default form height in pixels. SetDetPanel and resetGraphicForm both apply it, so the form
    /// returns to 600 after every redraw.
    /// </summary>
    private int i_heigth = 600;
    /// <summary>
    /// Default form width in pixels, applied together with i_heigth.
    /// </summary>
    private int i_width = 1000;
    /// <summary>
    /// Set in SetDetPanel only when the base panel was built. Each call replaces the earlier
    /// instance with a new chart on formactiveconn.
    /// </summary>
    private GarnoVan.cJTMaledataChart maledatachart;

    /// <summary>
    /// Any failure while loading or building ends in the catch blocks below instead of propagating,
    /// so a caller always gets an object back. The caller has to be ready for that form to be
    /// disposed already, or to show only a message.
    /// </summary>
    public cMaleDChartForm(DatabaseHandler conn, cNodeType jtnode, string s_cat, string s_event) : base(conn, jtnode, s_cat, s_event)
    {
      try
      {
        //cForm-konstruktøren vil også sette dette - men hvis det er aktuelt må vi ha verdien tidligere også
        this.s_db_event = s_event;
        // Only the first three characters pick the action, so "GetSomething" counts as "Get". A
        // string shorter than three characters, or a null one, throws here and ends in the default
        // branch below, which shows the message and disposes. Any other prefix skips loading and
        // goes straight to SetDetPanel.
        switch (this.s_db_event.Substring(0, 3))
        {
          case "New":
          {
            // Creating a record needs the update privilege. Without it, the thrown message is the
            // localized "NOTPRIV" text, not a key the catch switch knows, so that text is shown
            // and the form is disposed.
            if (cStartData.CheckUpdatePriv("maledata")) this.NewData(FormCategory, FormObjectID);
            else throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
            break;
          }
          case "Get":
          {
            // Reading needs only the select privilege. Denial follows the same path as in the
            // "New" case.
            if (cStartData.CheckSelectPriv("maledata"))
            {
              // A null or empty FormObjectID and a false GetData both produce "DataNotFound",
              // which the catch turns into a silent Dispose with no message.
              if (this.FormObjectID != null && this.FormObjectID.Length > 0) { if (!this.GetData(this.FormObjectID)) throw new Exception("DataNotFound"); }
              else throw new Exception("DataNotFound");
            }
            else throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
            break;
          }
        }
        // A false result from SetDetPanel disposes the base form without a message, and the
        // constructor then returns normally. Exceptions caught inside SetDetPanel do not reach
        // here, because it returns the base status unchanged.
        if (!SetDetPanel()) base.Dispose();
      }
      catch (DatabaseException dbe)
      {
        // A database error is shown but the form is not disposed, so the caller may get a live
        // form without loaded data.
        cUserMessage.ShowMessage(dbe.DatabaseMessage);
      }
      catch (Exception e)
      {
        // The exception's Message is the dispatch key. Matching is exact and case-sensitive, so
        // only those literal texts get the quiet handling.
        switch (e.Message)
        {
          case "FileNotFound":
          {
            // For "FileNotFound" the work on formactiveconn is rolled back before disposing. No
            // other branch rolls back.
            this.formactiveconn.Rollback();
            this.Dispose();
            break;
          }
          case "DataNotFound":
          {
            this.Dispose();
            break;
          }
          // Matches only an exception whose message is exactly this key. The privilege checks in
          // the try throw the GetUserMessage text instead, which reaches the default branch.
          case "NoPrivilegies":
          {
            this.Dispose();
            break;
          }
          case "NotValidEvent":
          {
            this.Dispose();
            break;
          }
          default:
          {
            // Any message not listed above, including runtime errors such as a too-short event
            // string, is shown to the user before the form is disposed.
            cUserMessage.ShowMessage(e.Message);
            this.Dispose();
            break;
          }
        }
      } //Catch - end
    }

    /// <summary>
    /// Builds the detail panel in the base class first and only adds this form's content when that
    /// returned true. The return value is the base status even if chart setup fails, because chart
    /// errors are caught here and shown rather than turned into false.
    /// </summary>
    protected override bool SetDetPanel()
    {
      bool b_status = base.SetDetPanel();
      try
      {
        if (b_status)
        {
          // The panel is added to the form before the chart is created. drawGraphics later docks
          // the chart inside this panel.
          Controls.Add(this.pan_detpanel);
          //Spesiell behandling av kodene som skal være en liste i tabellen, men som i skjemaet vises som en del av navn og ikke listes opp
          for (int i = 0; i < this.pan_detpanel.SpecialComboBoxes.Count; i++) { ((cJTPopupContainerEdit)this.pan_detpanel.SpecialComboBoxes[i]).SetObjId(this.FormObjectID); }
          // The chart gets the form's active connection, so its database work uses the same
          // connection as the rest of this form.
          maledatachart = new GarnoVan.cJTMaledataChart(this.formactiveconn);
          // Captions for the functional items come from GetUserMessage keys. Image formats and
          // palette names are literal text, and each palette caption is the same string its
          // handler passes to ChangePalette.
          ContextMenu contextMenu1 = new ContextMenu();
          MenuItem menuItem_marker = new MenuItem(cJTApplicationText.GetUserMessage("MNUMARKERONOFF"));
          MenuItem menuItem_legend = new MenuItem(cJTApplicationText.GetUserMessage("MNULEGENDONOFF"));
          MenuItem menuItem_label = new MenuItem(cJTApplicationText.GetUserMessage("MNULABELONOFF"));
          MenuItem menuItem_labelView = new MenuItem(cJTApplicationText.GetUserMessage("MNULABELVIEW"));
          MenuItem menuItem_clipboard = new MenuItem(cJTApplicationText.GetUserMessage("MNUCOPYTOCLIPBOARD"));
          MenuItem menuItem_export = new MenuItem(cJTApplicationText.GetUserMessage("MNUEXPTOFILE"));
          MenuItem menuItem_colorpalette = new MenuItem(cJTApplicationText.GetUserMessage("MNUCOLORPALETTE"));
          MenuItem menuItem_labelViewboth = new MenuItem(cJTApplicationText.GetUserMessage("MNUARGANDVAL"));
          MenuItem menuItem_labelargument = new MenuItem(cJTApplicationText.GetUserMessage("MNUARG"));
          MenuItem menuItem_labelvalue = new MenuItem(cJTApplicationText.GetUserMessage("MNUVALUE"));
          MenuItem menuItem_labelserie = new MenuItem(cJTApplicationText.GetUserMessage("MNUSERIENAME"));
          MenuItem menuItem_pdf = new MenuItem(cJTApplicationText.GetUserMessage("MNUEXPPDF"));
          MenuItem menuItem_excel = new MenuItem(cJTApplicationText.GetUserMessage("MNUEXPEXCEL"));
          MenuItem menuItem_html = new MenuItem(cJTApplicationText.GetUserMessage("MNUEXPHTML"));
          MenuItem menuItem_mht = new MenuItem(cJTApplicationText.GetUserMessage("MNUEXPMHT"));
          MenuItem menuItem_img = new MenuItem(cJTApplicationText.GetUserMessage("MNUEXPIMG"));
          MenuItem menuItem_img_bmp = new MenuItem("BMP");
          MenuItem menuItem_img_gif = new MenuItem("GIF");
          MenuItem menuItem_img_jpeg = new MenuItem("JPEG");
          MenuItem menuItem_img_png = new MenuItem("PNG");
          MenuItem menuItem_img_tiff = new MenuItem("TIFF");
          MenuItem menuItem_colp_apex = new MenuItem("Apex");
          MenuItem menuItem_colp_aspect = new MenuItem("Aspect");
          MenuItem menuItem_colp_bandw = new MenuItem("Black and White");
          MenuItem menuItem_colp_cham = new MenuItem("Chameleon");
          MenuItem menuItem_colp_civic = new MenuItem("Civic");
          MenuItem menuItem_colp_conc = new MenuItem("Concourse");
          MenuItem menuItem_colp_equity = new MenuItem("Equity");
          MenuItem menuItem_colp_flow = new MenuItem("Flow");
          MenuItem menuItem_colp_foundry = new MenuItem("Foundry");
          MenuItem menuItem_colp_grayscale = new MenuItem("Grayscale");
          MenuItem menuItem_colp_inafog = new MenuItem("In A Fog");
          MenuItem menuItem_colp_median = new MenuItem("Median");
          MenuItem menuItem_colp_metro = new MenuItem("Metro");
          MenuItem menuItem_colp_mixed = new MenuItem("Mixed");
          MenuItem menuItem_colp_module = new MenuItem("Module");
          MenuItem menuItem_colp_nature = new MenuItem("Nature Colors");
          MenuItem menuItem_colp_north = new MenuItem("Northern Lights");
          MenuItem menuItem_colp_office = new MenuItem("Office");
          MenuItem menuItem_colp_opulent = new MenuItem("Opulent");
          MenuItem menuItem_colp_oriel = new MenuItem("Oriel");
          MenuItem menuItem_colp_origin = new MenuItem("Origin");
          MenuItem menuItem_colp_paper = new MenuItem("Paper");
          MenuItem menuItem_colp_pastel = new MenuItem("Pastel Kit");
          MenuItem menuItem_colp_solstice = new MenuItem("Solstice");
          MenuItem menuItem_colp_technic = new MenuItem("Technic");
          MenuItem menuItem_colp_terra = new MenuItem("Terracotta Pie");
          MenuItem menuItem_colp_trees = new MenuItem("The Trees");
          MenuItem menuItem_colp_trek = new MenuItem("Trek");
          MenuItem menuItem_colp_urban = new MenuItem("Urban");
          MenuItem menuItem_colp_verve = new MenuItem("Verve");
          // Every leaf item gets a Click handler. The container items (label view, export, image
          // and color palette) get none, because they only open their submenus.
          menuItem_clipboard.Click += new EventHandler(this.mnui_clipboard_Click);
          menuItem_label.Click += new EventHandler(this.mnui_label_Click);
          menuItem_marker.Click += new EventHandler(this.mnui_marker_Click);
          menuItem_legend.Click += new EventHandler(this.mnui_legend_Click);
          menuItem_pdf.Click += new EventHandler(this.mnui_pdf_Click);
          menuItem_excel.Click += new EventHandler(this.mnui_excel_Click);
          menuItem_html.Click += new EventHandler(this.mnui_html_Click);
          menuItem_mht.Click += new EventHandler(this.mnui_mht_Click);
          menuItem_img_bmp.Click += new EventHandler(this.mnui_img_bmp_Click);
          menuItem_img_gif.Click += new EventHandler(this.mnui_img_gif_Click);
          menuItem_img_jpeg.Click += new EventHandler(this.mnui_img_jpeg_Click);
          menuItem_img_png.Click += new EventHandler(this.mnui_img_png_Click);
          menuItem_img_tiff.Click += new EventHandler(this.mnui_img_tiff_Click);
          menuItem_labelViewboth.Click += new EventHandler(this.mnui_labelviewboth_Click);
          menuItem_labelargument.Click += new EventHandler(this.mnui_labelargument_Click);
          menuItem_labelvalue.Click += new EventHandler(this.mnui_labelvalue_Click);
          menuItem_labelserie.Click += new EventHandler(this.mnui_labelserienavn_Click);
          menuItem_colp_cham.Click += new EventHandler(this.mnui_colp_cham_Click);
          menuItem_colp_inafog.Click += new EventHandler(this.mnui_colp_inafog_Click);
          menuItem_colp_nature.Click += new EventHandler(this.mnui_colp_nature_Click);
          menuItem_colp_north.Click += new EventHandler(this.mnui_colp_north_Click);
          menuItem_colp_pastel.Click += new EventHandler(this.mnui_colp_pastel_Click);
          menuItem_colp_terra.Click += new EventHandler(this.mnui_colp_terra_Click);
          menuItem_colp_trees.Click += new EventHandler(this.mnui_colp_trees_Click);
          menuItem_colp_apex.Click += new EventHandler(this.mnui_colp_apex_Click);
          menuItem_colp_aspect.Click += new EventHandler(this.mnui_colp_aspect_Click);
          menuItem_colp_bandw.Click += new EventHandler(this.mnui_colp_bandw_Click);
          menuItem_colp_civic.Click += new EventHandler(this.mnui_colp_civic_Click);
          menuItem_colp_conc.Click += new EventHandler(this.mnui_colp_conc_Click);
          menuItem_colp_equity.Click += new EventHandler(this.mnui_colp_equity_Click);
          menuItem_colp_flow.Click += new EventHandler(this.mnui_colp_flow_Click);
          menuItem_colp_foundry.Click += new EventHandler(this.mnui_colp_foundry_Click);
          menuItem_colp_grayscale.Click += new EventHandler(this.mnui_colp_grayscale_Click);
          menuItem_colp_median.Click += new EventHandler(this.mnui_colp_median_Click);
          menuItem_colp_metro.Click += new EventHandler(this.mnui_colp_metro_Click);
          menuItem_colp_mixed.Click += new EventHandler(this.mnui_colp_mixed_Click);
          menuItem_colp_module.Click += new EventHandler(this.mnui_colp_module_Click);
          menuItem_colp_office.Click += new EventHandler(this.mnui_colp_office_Click);
          menuItem_colp_opulent.Click += new EventHandler(this.mnui_colp_opulent_Click);
          menuItem_colp_oriel.Click += new EventHandler(this.mnui_colp_oriel_Click);
          menuItem_colp_origin.Click += new EventHandler(this.mnui_colp_origin_Click);
          menuItem_colp_paper.Click += new EventHandler(this.mnui_colp_paper_Click);
          menuItem_colp_solstice.Click += new EventHandler(this.mnui_colp_solstice_Click);
          menuItem_colp_technic.Click += new EventHandler(this.mnui_colp_technic_Click);
          menuItem_colp_trek.Click += new EventHandler(this.mnui_colp_trek_Click);
          menuItem_colp_urban.Click += new EventHandler(this.mnui_colp_urban_Click);
          menuItem_colp_verve.Click += new EventHandler(this.mnui_colp_verve_Click);
      
          contextMenu1.MenuItems.Clear();
          // The order of these Add calls is the top-level menu order: marker, legend, label, label
          // view, export, color palette, then clipboard.
          contextMenu1.MenuItems.Add(menuItem_marker);
          contextMenu1.MenuItems.Add(menuItem_legend);
          contextMenu1.MenuItems.Add(menuItem_label);
          contextMenu1.MenuItems.Add(menuItem_labelView);
          contextMenu1.MenuItems.Add(menuItem_export);
          contextMenu1.MenuItems.Add(menuItem_colorpalette);
          contextMenu1.MenuItems.Add(menuItem_clipboard);
          // Label view holds four display choices. Export holds PDF, Excel, HTML, MHT and an image
          // entry, and the image entry holds the five bitmap formats.
          menuItem_labelView.MenuItems.Add(menuItem_labelViewboth);
          menuItem_labelView.MenuItems.Add(menuItem_labelargument);
          menuItem_labelView.MenuItems.Add(menuItem_labelvalue);
          menuItem_labelView.MenuItems.Add(menuItem_labelserie);
          menuItem_export.MenuItems.Add(menuItem_pdf);
          menuItem_export.MenuItems.Add(menuItem_excel);
          menuItem_export.MenuItems.Add(menuItem_html);
          menuItem_export.MenuItems.Add(menuItem_mht);
          menuItem_export.MenuItems.Add(menuItem_img);
          menuItem_img.MenuItems.Add(menuItem_img_bmp);
          menuItem_img.MenuItems.Add(menuItem_img_gif);
          menuItem_img.MenuItems.Add(menuItem_img_jpeg);
          menuItem_img.MenuItems.Add(menuItem_img_png);
          menuItem_img.MenuItems.Add(menuItem_img_tiff);
          // The palette submenu order comes from these Add calls, not from the order the items
          // were declared above.
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_cham);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_inafog);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_nature);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_north);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_pastel);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_terra);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_trees);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_apex);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_aspect);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_bandw);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_cham);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_civic);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_conc);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_equity);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_flow);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_foundry);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_grayscale);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_inafog);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_median);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_metro);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_mixed);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_module);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_nature);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_north);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_office);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_opulent);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_oriel);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_origin);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_paper);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_pastel);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_solstice);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_technic);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_terra);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_trees);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_trek);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_urban);
          menuItem_colorpalette.MenuItems.Add(menuItem_colp_verve);
          // The menu is attached to the chart control, and the MouseClick handler below shows it
          // at the cursor on a right-click.
          this.maledatachart.ContextMenu = contextMenu1;
          this.maledatachart.MouseClick += new MouseEventHandler(this.maledatachart_MouseClick);

          // drawGraphics catches its own errors and returns them as a status string. Failures
          // there are shown to the user, and the chart is then not placed on the panel.
          string s_draw = this.drawGraphics();
          if (s_draw != "OK") cUserMessage.ShowMessage(s_draw);
        }
        // The size is applied even when the base panel failed, and iformheight and iformwidth
        // store it. Example: the form ends at 600 by 1000 and both fields hold those values.
        this.Height = this.i_heigth;
        this.Width = this.i_width;
        this.iformheight = this.Height;
        this.iformwidth = this.Width;
      }
      catch (DatabaseException dbe)
      {
        // Database errors during setup are shown, and the method still returns the base status.
        cUserMessage.ShowMessage(dbe.DatabaseMessage);
      }
      catch (Exception e)
      {
        // Other setup errors, such as a failed cast of a special combo box, are shown the same way
        // without changing the return value.
        cUserMessage.ShowMessage(e.Message);
      }
      return b_status;
    }

    #region eiendomsmetoder: Fargepalett og Export
    /// <summary>
    /// Every handler in this region follows one pattern: act on the chart only if it exists, then
    /// send an Escape keystroke to the active window through SendKeys.
    /// </summary>
    private void mnui_clipboard_Click(System.Object sender, System.EventArgs e)
    {
      // Copying is done entirely by the chart's own CopyToClipboard.
      if (this.maledatachart != null) this.maledatachart.CopyToClipboard();
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_verve_Click(System.Object sender, System.EventArgs e)
    {
      // The palette is chosen by name. The literal here matches the menu caption, so a rename must
      // change both places.
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Verve");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_urban_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Urban");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_trek_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Trek");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_technic_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Technic");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_solstice_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Solstice");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_paper_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Paper");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_origin_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Origin");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_oriel_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Oriel");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_opulent_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Opulent");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_office_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Office");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_module_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Module");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_mixed_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Mixed");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_metro_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Metro");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_median_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Median");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_grayscale_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Grayscale");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_foundry_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Foundry");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_flow_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Flow");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_equity_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Equity");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_conc_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Concourse");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_civic_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Civic");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_bandw_Click(System.Object sender, System.EventArgs e)
    {
      // The palette name contains spaces and is passed exactly as the caption shows it.
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Black and White");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_aspect_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Aspect");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_apex_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Apex");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_north_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Northern Lights");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_trees_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("The Trees");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_terra_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Terracotta Pie");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_pastel_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Pastel Kit");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_nature_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Nature Colors");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_colp_inafog_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("In A Fog");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    } 

    /// <summary>
    /// Chameleon is one of several palettes that the palette submenu Add calls list twice.
    /// </summary>
    private void mnui_colp_cham_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ChangePalette("Chameleon");
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    /// <summary>
    /// Label display modes are forwarded to the chart with no state kept in this form. The chart
    /// decides how each mode replaces the one before.
    /// </summary>
    private void mnui_labelserienavn_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.LabelSerieName();
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_labelvalue_Click(System.Object sender, System.EventArgs e)
    {
      // Shows values as point labels through the chart's LabelValues.
      if (this.maledatachart != null) this.maledatachart.LabelValues();
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_labelargument_Click(System.Object sender, System.EventArgs e)
    {
      // Shows the arguments as point labels through the chart's LabelArgument.
      if (this.maledatachart != null) this.maledatachart.LabelArgument();
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_labelviewboth_Click(System.Object sender, System.EventArgs e)
    {
      // Shows argument and value together as point labels.
      if (this.maledatachart != null) this.maledatachart.LabelArgumentAndValues();
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    /// <summary>
    /// Image exports pass the dialog title, a FileDialog filter in "description|patterns" form, the
    /// kind code "IMAGE" and the matching System.Drawing ImageFormat.
    /// </summary>
    private void mnui_img_tiff_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ExportTo("Tag Image File", "Tag Image File (*.tif;*.tiff)|*.tif;*.tiff", "IMAGE", System.Drawing.Imaging.ImageFormat.Tiff);
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_img_png_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ExportTo("Portable Network Graphics", "Portable Network Graphics (*.png)|*.png", "IMAGE", System.Drawing.Imaging.ImageFormat.Png);
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_img_jpeg_Click(System.Object sender, System.EventArgs e)
    {
      // This JPEG filter accepts four extensions in one dialog entry, separated by semicolons.
      if (this.maledatachart != null) this.maledatachart.ExportTo("JPEG-format", "JPEG-format (*.jpg;*.jpeg;*.jfif;*.jpe)|*.jpg;*.jpeg;*.jfif;*.jpe", "IMAGE", System.Drawing.Imaging.ImageFormat.Jpeg);
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_img_gif_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.ExportTo("Graphics Interchange Format", "Graphics Interchange Format (*.gif)|*.gif", "IMAGE", System.Drawing.Imaging.ImageFormat.Gif);
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_img_bmp_Click(System.Object sender, System.EventArgs e)
    {
      // BMP export also lists *.dib in the same filter entry.
      if (this.maledatachart != null) this.maledatachart.ExportTo("Windows Bitmap", "Windows Bitmap (*.bmp;*.dib)|*.bmp;*.dib", "IMAGE", System.Drawing.Imaging.ImageFormat.Bmp);
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_mht_Click(System.Object sender, System.EventArgs e)
    {
      // Document exports pass null for the image format. Only the "IMAGE" kind supplies one, and
      // the kind code tells the chart which format to write.
      if (this.maledatachart != null) this.maledatachart.ExportTo("MHT Document", "MHT Documents (*.mht)|*.mht", "MHT", null);
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_html_Click(System.Object sender, System.EventArgs e)
    {
      // The HTML filter pattern contains a space after the semicolon, and it is passed to the
      // dialog exactly as written.
      if (this.maledatachart != null) this.maledatachart.ExportTo("HTML Document", "HTML Documents (*.htm; *.html)|*.htm; *.html", "HTML", null);
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_excel_Click(System.Object sender, System.EventArgs e)
    {
      // The Excel export uses the kind code "XLS" and the *.xls extension.
      if (this.maledatachart != null) this.maledatachart.ExportTo("XLS Document", "XLS Documents (*.xls)|*.xls", "XLS", null);   
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private void mnui_pdf_Click(System.Object sender, System.EventArgs e)
    {
      // PDF export uses the kind code "PDF" with no image format.
      if (this.maledatachart != null) this.maledatachart.ExportTo("PDF Document", "PDF Documents (*.pdf)|*.pdf", "PDF", null);
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    # endregion

    /// <summary>
    /// Returns "OK" when the chart was filled, built and docked. Otherwise it returns the error
    /// text. It never throws, because every failure is caught and turned into the returned string.
    /// </summary>
    private string drawGraphics()
    {
      // These locals only carry values out of InsertDataIntoChartTable. Whatever the callee leaves
      // unchanged reaches the chart as an empty string or zero.
      string st_Y1_serier = string.Empty;
      string st_Y2_serier = string.Empty;
      string st_Z_serier = string.Empty;
      string st_Z_max = string.Empty;
      string st_Z_min = string.Empty;
      string st_Z_aksetittel = string.Empty;
      string st_Y1_max = string.Empty;
      string st_Y1_min = string.Empty;
      string st_Y1_aksetittel = string.Empty;
      string st_X_max = string.Empty;
      string st_X_min = string.Empty;
      string st_X_aksetittel = string.Empty;
      string st_Y2_max = string.Empty;
      string st_Y2_min = string.Empty;
      string st_Y2_aksetittel = string.Empty;
      string st_dam_profil = string.Empty;
      string st_dam_fra_til_tid = string.Empty;
      string st_sort_profil_etter = string.Empty;
      int i_profil_fra_aar = 0;
      int i_profil_til_aar = 0;
      int i_profil_intervall = 0;
      string st_grafstak = string.Empty;
      string st_ovre_grenser = string.Empty;
      string st_nedre_grenser = string.Empty;
      string st_visningsgrense = string.Empty;
      string st_tidsakse_scrolling_tillatt = string.Empty;
      string st_y1akse_scrolling_tillatt = string.Empty;
      string st_tidsakse_zoom_tillatt = string.Empty;
      string st_y1akse_zoom_tillatt = string.Empty;
      string st_enhet_tidsaksen = string.Empty;
      string st_format_tidsaksen = string.Empty;
      // The series interval starts at 1, unlike the profile integers, which start at 0. If the
      // callee does not set it, BuildChartFromChartdata gets 1.
      int i_intervall = 1;

      string s_status = "OK";

      try
      {
        // Without a chart the method skips everything and reports "OK", so callers show nothing.
        if (this.maledatachart != null)
        {
          // ds is a local copy of the FormDataSet reference. If the callee reassigns ds through
          // ref, FormDataSet itself still points to the old DataSet.
          DataSet ds = this.FormDataSet;
          // ref arguments bind by position, so this order must match the callee's parameter list.
          // Note that sort order comes before the date range here, and the to-year comes before
          // the from-year. The cast throws if dbval_object is not a cMDCharts, and that error
          // becomes the returned status.
          s_status = (((cMDCharts)this.dbval_object).InsertDataIntoChartTable(
            ref ds,
            ref st_Y1_serier,
            ref st_Y2_serier,
            ref st_Z_serier,
            ref i_intervall,
            ref st_Z_max,
            ref st_Z_min,
            ref st_Z_aksetittel,
            ref st_Y1_max,
            ref st_Y1_min,
            ref st_Y1_aksetittel,
            ref st_X_max,
            ref st_X_min,
            ref st_X_aksetittel,
            ref st_Y2_max,
            ref st_Y2_min,
            ref st_Y2_aksetittel,
            ref st_dam_profil,
            ref st_sort_profil_etter,
            ref st_dam_fra_til_tid,
            ref i_profil_intervall,
            ref i_profil_til_aar,
            ref i_profil_fra_aar,
            ref st_grafstak,
            ref st_ovre_grenser,
            ref st_nedre_grenser,
            ref st_visningsgrense,
            ref st_tidsakse_scrolling_tillatt,
            ref st_y1akse_scrolling_tillatt,
            ref st_tidsakse_zoom_tillatt,
            ref st_y1akse_zoom_tillatt,
            ref st_enhet_tidsaksen,
            ref st_format_tidsaksen));
          // A status other than "OK" is thrown so that it leaves through the catch below and is
          // returned as the method's result.
          if (s_status != "OK") throw new Exception(s_status);

          
          // All settings must be on the chart before BuildChartFromChartdata runs, because the
          // build step is the last call here.
          maledatachart.X_AXENAME = st_X_aksetittel;
          maledatachart.X_AXEMAX = st_X_max;
          maledatachart.X_AXEMIN = st_X_min;
          maledatachart.Y_AXENAME = st_Y1_aksetittel;
          maledatachart.Y_AXEMAX = st_Y1_max;
          maledatachart.Y_AXEMIN = st_Y1_min;
          maledatachart.Z_AXENAME = st_Z_aksetittel;
          maledatachart.Z_AXEMAX = st_Z_max;
          maledatachart.Z_AXEMIN = st_Z_min;
          maledatachart.Y_SEKAXENAME = st_Y2_aksetittel;
          maledatachart.Y_SEKAXEMAX = st_Y2_max;
          maledatachart.Y_SEKAXEMIN = st_Y2_min;
          maledatachart.DAMPROFILE = st_dam_profil;
          maledatachart.DAMPROFILEBETWEENDATES = st_dam_fra_til_tid;
          maledatachart.ORDERPROFILEBY = st_sort_profil_etter;
          // INTERVAL gets the profile interval. The separate i_intervall is passed directly to
          // BuildChartFromChartdata below.
          maledatachart.INTERVAL = i_profil_intervall;
          maledatachart.PROFILETOYEAR = i_profil_til_aar;
          maledatachart.PROFILEFROMYEAR = i_profil_fra_aar;
          maledatachart.MALESTAKK = st_grafstak;
          maledatachart.UPPERLIMIT = st_ovre_grenser;
          maledatachart.LOWERLIMIT = st_nedre_grenser;
          maledatachart.VISGRENSE = st_visningsgrense;
          maledatachart.SCROLL_XAKSE = st_tidsakse_scrolling_tillatt;
          maledatachart.SCROLL_YAKSE = st_y1akse_scrolling_tillatt;
          maledatachart.ZOOM_XAKSE = st_tidsakse_zoom_tillatt;
          maledatachart.ZOOM_YAKSE = st_y1akse_zoom_tillatt;
          maledatachart.ENHET_TIDSAKSE = st_enhet_tidsaksen;
          maledatachart.FORMAT_TIDSAKSE = st_format_tidsaksen;

          // The build takes the three series lists and the series interval as arguments. It
          // returns a status string, which is handled the same way as the fill result.
          s_status = this.maledatachart.BuildChartFromChartdata(true, st_Y1_serier, st_Y2_serier, st_Z_serier, i_intervall);
          if (s_status != "OK") throw new Exception(s_status);
          // Fill docking makes the chart take all the space in the detail panel. The chart is only
          // added after a successful build, so a failed draw leaves the panel without it.
          this.maledatachart.Dock = DockStyle.Fill;
          this.pan_detpanel.Controls.Add(this.maledatachart);
        }
      }
      catch (DatabaseException dbe)
      {
        // A database error becomes the returned status with its DatabaseMessage text.
        s_status = dbe.DatabaseMessage;
      }
      catch (Exception e)
      {
        // Any other error, including the thrown non-"OK" statuses, becomes the returned status
        // with its Message text.
        s_status = e.Message;
      }

      return s_status;
    }


    /// <summary>
    /// Redraws the chart from the current record and restores the default size. Errors from the
    /// redraw come back as a status and are shown.
    /// </summary>
    public override void resetGraphicForm(string s_nodecode)
    {
      // Reads the chart table and settings again from the current FormDataSet through
      // drawGraphics.
      try
      {
        string s_draw = this.drawGraphics();
        if (s_draw != "OK") cUserMessage.ShowMessage(s_draw);
        // Only Height and Width are reset here. iformheight and iformwidth keep the values set in
        // SetDetPanel.
        this.Height = this.i_heigth;
        this.Width = this.i_width;

        
      }
      catch (DatabaseException dbe)
      {
        // Database errors during the reset are shown and not rethrown.
        cUserMessage.ShowMessage(dbe.DatabaseMessage);
      }
      catch (Exception e)
      {
        // Other errors are shown in the same way, and the form stays open.
        cUserMessage.ShowMessage(e.Message);
      }
    }

    #region Eventhandlinger

    /// <summary>
    /// Toggles the legend through the chart. The current on/off state is held by the chart, not by
    /// this form.
    /// </summary>
    private void mnui_legend_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.LegendOnOff();
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    /// <summary>
    /// Toggles point markers through the chart's MarkerOnOff.
    /// </summary>
    private void mnui_marker_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.MarkerOnOff();
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    /// <summary>
    /// This "label" menu item toggles marker labels through MarkerLabelOnOff.
    /// </summary>
    private void mnui_label_Click(System.Object sender, System.EventArgs e)
    {
      if (this.maledatachart != null) this.maledatachart.MarkerLabelOnOff();
      System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    /// <summary>
    /// Only right-clicks open the menu. Left and middle clicks are ignored here.
    /// </summary>
    private void maledatachart_MouseClick(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        if (this.maledatachart != null && this.maledatachart.ContextMenu != null)
        {
          // The click position from MouseEventArgs is relative to the chart, so the menu opens at
          // the cursor over the chart.
          this.maledatachart.ContextMenu.Show(this.maledatachart, new System.Drawing.Point(e.X, e.Y));
        }
      }
    }
    #endregion
  }

}
