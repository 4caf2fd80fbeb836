/*
 * Shows one condition object in a detail form. It puts a trend chart or a measurement chart into
 * the panel's named groups. It also offers chart, print and Excel export actions, and saves edits
 * inside a database transaction. The constructor picks new-record or load mode from the event
 * string and then calls SetDetPanel, which builds charts from the form dataset or from the
 * chartdata table and hooks up the AVLESNINGER grid. GetData derives FormObjectVariant from the
 * condition type and refreshes the trend chart. Save calls the static CheckLimits, which can open
 * a defect dialog for each over-limit reading, before it commits. Every chart menu handler works
 * on the trend field and does nothing when that field is null.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraNavBar;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraNavBar.Rendering;
using DevExpress.XtraPrinting.Export.Text;
using JTLib;
using WELDEBEX;
using JTWin32;
using JTDBConn;
using JTUserMessage;
using LanviZo;
using JTCharts;
using System.Collections;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Base;
using QuadaNix;

namespace SeldaNex
{
    /// <summary>
    /// Detail form built on cForm. It relies on the inherited pan_detpanel, dbval_object,
    /// formactiveconn, FormObjectID and FormObjectVariant, which the base constructor and GetData
    /// fill before SetDetPanel runs.
    /// </summary>
    public class cConditionForm : cForm
    {
        /// <summary>
        /// Set only when the panel has a GRP_TREND group. Every chart menu handler checks it for
        /// null, and GetData and Save refresh it only when it exists.
        /// </summary>
        private cJTTrendChart trend;
        /// <summary>
        /// Set by the GRP_TREND_NONCOORD branch and again by the GRP_TREND_COORD branch. If the
        /// panel has both groups, the field keeps the chart that was built last.
        /// </summary>
        private cJTMaledataChart maledatachart;
        /// <summary>
        /// The list grid whose name, in upper case, is AVLESNINGER. The ExportToExcel toolbar
        /// action prints and exports this grid.
        /// </summary>
        private cJTDetailGridControl det_readings;
        /// <summary>
        /// Replaced with a new grid on each ExportDefToExcel action. btn_xls_Click exports whatever
        /// grid this field holds, so it stays null until that action has run once.
        /// </summary>
        private DevExpress.XtraGrid.GridControl grid;



        /// <summary>
        /// Refills the t161tilstander_verdi_chart table in ds with one object's readings between
        /// two dates, both ends included, ordered by avlest_dato. Both dates are compared as Julian
        /// day numbers ('J'), so the time of day does not matter. A reading at 14:00 on 15.03.2020
        /// is kept when d_tildato is 15.03.2020. Errors are shown to the user and not passed on, so
        /// a caller cannot tell a failed fetch from an empty one.
        /// </summary>
        private void GetMeasurePointDataForChart(cDBConn conn, ref DataSet ds, string s_tilst_objectid, DateTime d_fradato, DateTime d_tildato)
        {
            string s_message = "OK";
            try
            {
                cRelTables rel = new cRelTables(conn);
                // The table is cleared, not dropped, so a repeated call replaces the old rows
                // instead of adding to them.
                if (ds.Tables["t161tilstander_verdi_chart"] != null)
                {
                    ds.Tables["t161tilstander_verdi_chart"].Clear();
                }
                // Both bounds are formatted as dd.MM.yyyy so they match the 'dd.mm.yyyy' mask that
                // to_date uses on the database side.
                s_message = conn.GetDataSet(ref ds, "t161tilstander_verdi_chart", rel.Select_t161tilstander_verdi_male + " where tilst_objectid = " + s_tilst_objectid + " and to_number(to_char(avlest_dato,'J')) >= to_number(to_char(to_date('" + d_fradato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J'))  and to_number(to_char(avlest_dato,'J')) <= to_number(to_char(to_date('" + d_tildato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) order by avlest_dato");
                // GetDataSet reports success as the literal string "OK". Any other text is the
                // error, and it is wrapped so the handler below can show its JTMessage.
                if (s_message != "OK")
                {
                    throw new cDBException(s_message);
                }
            }
            catch (cDBException ex)
            {
                // Database errors end here as a message box, and the method returns normally.
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }


        /// <summary>
        /// Lets the base class build the detail panel, then fills it. It sets the object id on the
        /// special combo boxes, adds a double-click handler to UTS_OBJECTID, builds charts for the
        /// groups named GRP_TREND, GRP_TREND_NONCOORD and GRP_TREND_COORD, and hooks up the
        /// AVLESNINGER grid. An exception in any of these steps is shown and stops the remaining
        /// steps, but the base status is still returned, so the form stays open with a partly
        /// filled panel.
        /// </summary>
        protected override bool SetDetPanel()
        {
            string s_message = "OK";
            bool b_status = true;
            try
            {
                b_status = base.SetDetPanel();
                if (b_status)
                {
                    // The panel is added to this form's controls before the groups are filled, so
                    // the charts are created inside a control the form already holds.
                    this.Controls.Add(pan_detpanel);
                    int i;
                    // Each popup combo needs the current object id. GetData repeats this step
                    // after a reload.
                    for (i = 0; i < pan_detpanel.SpecialComboBoxes.Count; i++)
                    {
                        ((cJTPopupContainerEdit)pan_detpanel.SpecialComboBoxes[i]).SetObjId(FormObjectID);
                    }
                    for (i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
                    {
                        // Only the code edit named exactly UTS_OBJECTID gets the double-click
                        // handler, which opens the linked equipment record.
                        if (((cJTCodeTextEdit)pan_detpanel.ButtonEdits[i]).Name == "UTS_OBJECTID")
                        {
                            ((cJTCodeTextEdit)pan_detpanel.ButtonEdits[i]).DoubleClick += new EventHandler(cConditionForm_DoubleClick);
                        }
                    }
                    
                    if (pan_detpanel.Groups != null)
                    {
                        for (i = 0; i < pan_detpanel.Groups.Count; i++)
                        {
                            if (((cJTGroupControl)pan_detpanel.Groups[i]).Name == "GRP_TREND")
                            {
                                // The group gets a ContextMenuStrip with a single Print item. The
                                // chart gets its own ContextMenu further down, so right-clicking
                                // the group frame and right-clicking the chart give different
                                // menus.
                                ContextMenuStrip cms = new ContextMenuStrip();

                                ToolStripMenuItem mnus_print = new ToolStripMenuItem();
                                mnus_print.Text = cJTApplicationText.GetUserMessage("MPrint");
                                mnus_print.Click += new EventHandler(it_Click);
                                mnus_print.Image = cLanviZo.GetJTImage("PrintSmall");
                                cms.Items.Add(mnus_print);

                                ((cJTGroupControl)pan_detpanel.Groups[i]).ContextMenuStrip = cms;

                                // The trend chart reads table t161tilstander_verdi from the form's
                                // dataset for the current object id and variant.
                                DataSet ds = FormDataSet;
                                trend = new cJTTrendChart(formactiveconn, ref ds, "t161tilstander_verdi", FormObjectID, FormObjectVariant);
                                string s;
                                string n;

                                // The limit lines come from the first row of t160tilstander:
                                // ovre_verdi becomes the upperLevel series and nedre_verdi becomes
                                // lowerLevel. If that table has no rows, Rows[0] throws, and the
                                // catch below skips the rest of the panel setup, including the
                                // AVLESNINGER grid hookup.
                                s = dbval_object.DSObject.Tables["t160tilstander"].Rows[0]["ovre_verdi"].ToString();
                                trend.setLimitseries(s, "upperLevel");

                                n = dbval_object.DSObject.Tables["t160tilstander"].Rows[0]["nedre_verdi"].ToString();
                                trend.setLimitseries(n, "lowerLevel");

                                // Top-level chart menu: markers, labels, label view, export,
                                // colour palette and clipboard, in the order they are added below.
                                ContextMenu cm = new ContextMenu();

                                MenuItem mnui_marker = new MenuItem(cJTApplicationText.GetUserMessage("MNUMARKERONOFF"));
                                MenuItem mnui_label = new MenuItem(cJTApplicationText.GetUserMessage("MNULABELONOFF"));
                                MenuItem mnui_labelview = new MenuItem(cJTApplicationText.GetUserMessage("MNULABELVIEW"));
                                MenuItem mnui_clipboard = new MenuItem(cJTApplicationText.GetUserMessage("MNUCOPYTOCLIPBOARD"));
                                MenuItem mnui_exportto = new MenuItem(cJTApplicationText.GetUserMessage("MNUEXPTOFILE"));
                                MenuItem mnui_colpalette = new MenuItem(cJTApplicationText.GetUserMessage("MNUCOLORPALETTE"));

                                MenuItem mnui_labelboth = new MenuItem(cJTApplicationText.GetUserMessage("MNUARGANDVAL"));
                                MenuItem mnui_labelarg = new MenuItem(cJTApplicationText.GetUserMessage("MNUARG"));
                                MenuItem mnui_labelval = new MenuItem(cJTApplicationText.GetUserMessage("MNUVALUE"));

                                MenuItem mnui_pdf = new MenuItem(cJTApplicationText.GetUserMessage("MNUEXPPDF"));
                                MenuItem mnui_excel = new MenuItem(cJTApplicationText.GetUserMessage("MNUEXPEXCEL"));
                                MenuItem mnui_html = new MenuItem(cJTApplicationText.GetUserMessage("MNUEXPHTML"));
                                MenuItem mnui_mht = new MenuItem(cJTApplicationText.GetUserMessage("MNUEXPMHT"));
                                MenuItem mnui_image = new MenuItem(cJTApplicationText.GetUserMessage("MNUEXPIMG"));
                                // The image format names are fixed labels and are not looked up
                                // through cJTApplicationText like the other items.
                                MenuItem mnui_bmp = new MenuItem("BMP");
                                MenuItem mnui_gif = new MenuItem("GIF");
                                MenuItem mnui_jpeg = new MenuItem("JPEG");
                                MenuItem mnui_png = new MenuItem("PNG");
                                MenuItem mnui_tiff = new MenuItem("TIFF");

                                // Each palette item's text is the same string its click handler
                                // passes to ChangePalette.
                                MenuItem mnui_apex = new MenuItem("Apex");
                                MenuItem mnui_aspect = new MenuItem("Aspect");
                                MenuItem mnui_bandw = new MenuItem("Black and White");
                                MenuItem mnui_cham = new MenuItem("Chameleon");
                                MenuItem mnui_civic = new MenuItem("Civic");
                                MenuItem mnui_conc = new MenuItem("Concourse");
                                MenuItem mnui_equity = new MenuItem("Equity");
                                MenuItem mnui_flow = new MenuItem("Flow");
                                MenuItem mnui_foundry = new MenuItem("Foundry");
                                MenuItem mnui_grayscale = new MenuItem("Grayscale");
                                MenuItem mnui_inafog = new MenuItem("In A Fog");
                                MenuItem mnui_median = new MenuItem("Median");
                                MenuItem mnui_metro = new MenuItem("Metro");
                                MenuItem mnui_mixed = new MenuItem("Mixed");
                                MenuItem mnui_module = new MenuItem("Module");
                                MenuItem mnui_nature = new MenuItem("Nature Colors");
                                MenuItem mnui_north = new MenuItem("Northern Lights");
                                MenuItem mnui_office = new MenuItem("Office");
                                MenuItem mnui_opulent = new MenuItem("Opulent");
                                MenuItem mnui_oriel = new MenuItem("Oriel");
                                MenuItem mnui_origin = new MenuItem("Origin");
                                MenuItem mnui_paper = new MenuItem("Paper");
                                MenuItem mnui_pastel = new MenuItem("Pastel Kit");
                                MenuItem mnui_solstice = new MenuItem("Solstice");
                                MenuItem mnui_technic = new MenuItem("Technic");
                                MenuItem mnui_terra = new MenuItem("Terracotta Pie");
                                MenuItem mnui_trees = new MenuItem("The Trees");
                                MenuItem mnui_trek = new MenuItem("Trek");
                                MenuItem mnui_urban = new MenuItem("Urban");
                                MenuItem mnui_verve = new MenuItem("Verve");


                                // Every item that performs an action gets its own handler. The
                                // parent items (label view, export, image and palette) only open
                                // submenus and get none.
                                mnui_label.Click += new EventHandler(mnui_label_Click);
                                mnui_marker.Click += new EventHandler(mnui_marker_Click);
                                mnui_clipboard.Click += new EventHandler(mnui_clipboard_Click);
                                mnui_pdf.Click += new EventHandler(mnui_pdf_Click);
                                mnui_excel.Click += new EventHandler(mnui_excel_Click);
                                mnui_html.Click += new EventHandler(mnui_html_Click);
                                mnui_mht.Click += new EventHandler(mnui_mht_Click);
                                mnui_bmp.Click += new EventHandler(mnui_img_bmp_Click);
                                mnui_gif.Click += new EventHandler(mnui_img_gif_Click);
                                mnui_jpeg.Click += new EventHandler(mnui_img_jpeg_Click);
                                mnui_png.Click += new EventHandler(mnui_img_png_Click);
                                mnui_tiff.Click += new EventHandler(mnui_img_tiff_Click);
                                mnui_labelboth.Click += new EventHandler(mnui_labelviewboth_Click);
                                mnui_labelarg.Click += new EventHandler(mnui_labelargument_Click);
                                mnui_labelval.Click += new EventHandler(mnui_labelvalue_Click);
                                mnui_cham.Click += new EventHandler(mnui_colp_cham_Click);
                                mnui_inafog.Click += new EventHandler(mnui_colp_inafog_Click);
                                mnui_nature.Click += new EventHandler(mnui_colp_nature_Click);
                                mnui_north.Click += new EventHandler(mnui_colp_north_Click);
                                mnui_pastel.Click += new EventHandler(mnui_colp_pastel_Click);
                                mnui_terra.Click += new EventHandler(mnui_colp_terra_Click);
                                mnui_trees.Click += new EventHandler(mnui_colp_trees_Click);
                                mnui_apex.Click += new EventHandler(mnui_colp_apex_Click);
                                mnui_aspect.Click += new EventHandler(mnui_colp_aspect_Click);
                                mnui_bandw.Click += new EventHandler(mnui_colp_bandw_Click);
                                mnui_civic.Click += new EventHandler(mnui_colp_civic_Click);
                                mnui_conc.Click += new EventHandler(mnui_colp_conc_Click);
                                mnui_equity.Click += new EventHandler(mnui_colp_equity_Click);
                                mnui_flow.Click += new EventHandler(mnui_colp_flow_Click);
                                mnui_foundry.Click += new EventHandler(mnui_colp_foundry_Click);
                                mnui_grayscale.Click += new EventHandler(mnui_colp_grayscale_Click);
                                mnui_median.Click += new EventHandler(mnui_colp_median_Click);
                                mnui_metro.Click += new EventHandler(mnui_colp_metro_Click);
                                mnui_mixed.Click += new EventHandler(mnui_colp_mixed_Click);
                                mnui_module.Click += new EventHandler(mnui_colp_module_Click);
                                mnui_office.Click += new EventHandler(mnui_colp_office_Click);
                                mnui_opulent.Click += new EventHandler(mnui_colp_opulent_Click);
                                mnui_oriel.Click += new EventHandler(mnui_colp_oriel_Click);
                                mnui_origin.Click += new EventHandler(mnui_colp_origin_Click);
                                mnui_paper.Click += new EventHandler(mnui_colp_paper_Click);
                                mnui_solstice.Click += new EventHandler(mnui_colp_solstice_Click);
                                mnui_technic.Click += new EventHandler(mnui_colp_technic_Click);
                                mnui_trek.Click += new EventHandler(mnui_colp_trek_Click);
                                mnui_urban.Click += new EventHandler(mnui_colp_urban_Click);
                                mnui_verve.Click += new EventHandler(mnui_colp_verve_Click);


                                // Clear runs on a new ContextMenu, so the menu holds exactly the
                                // items added after it.
                                cm.MenuItems.Clear();
                                cm.MenuItems.Add(mnui_marker);
                                cm.MenuItems.Add(mnui_label);
                                cm.MenuItems.Add(mnui_labelview);
                                cm.MenuItems.Add(mnui_exportto);
                                cm.MenuItems.Add(mnui_colpalette);
                                cm.MenuItems.Add(mnui_clipboard);

                                // The three label view items switch between argument and value,
                                // argument only, and value only.
                                mnui_labelview.MenuItems.Add(mnui_labelboth);
                                mnui_labelview.MenuItems.Add(mnui_labelarg);
                                mnui_labelview.MenuItems.Add(mnui_labelval);

                                // The export submenu nests a further image submenu for the five
                                // bitmap formats.
                                mnui_exportto.MenuItems.Add(mnui_pdf);
                                mnui_exportto.MenuItems.Add(mnui_excel);
                                mnui_exportto.MenuItems.Add(mnui_html);
                                mnui_exportto.MenuItems.Add(mnui_mht);
                                mnui_exportto.MenuItems.Add(mnui_image);

                                mnui_image.MenuItems.Add(mnui_bmp);
                                mnui_image.MenuItems.Add(mnui_gif);
                                mnui_image.MenuItems.Add(mnui_jpeg);
                                mnui_image.MenuItems.Add(mnui_png);
                                mnui_image.MenuItems.Add(mnui_tiff);

                                // The palette items are added to the palette submenu in this
                                // sequence.
                                mnui_colpalette.MenuItems.Add(mnui_cham);
                                mnui_colpalette.MenuItems.Add(mnui_inafog);
                                mnui_colpalette.MenuItems.Add(mnui_nature);
                                mnui_colpalette.MenuItems.Add(mnui_north);
                                mnui_colpalette.MenuItems.Add(mnui_pastel);
                                mnui_colpalette.MenuItems.Add(mnui_terra);
                                mnui_colpalette.MenuItems.Add(mnui_trees);
                                mnui_colpalette.MenuItems.Add(mnui_apex);
                                mnui_colpalette.MenuItems.Add(mnui_aspect);
                                mnui_colpalette.MenuItems.Add(mnui_bandw);
                                mnui_colpalette.MenuItems.Add(mnui_cham);
                                mnui_colpalette.MenuItems.Add(mnui_civic);
                                mnui_colpalette.MenuItems.Add(mnui_conc);
                                mnui_colpalette.MenuItems.Add(mnui_equity);
                                mnui_colpalette.MenuItems.Add(mnui_flow);
                                mnui_colpalette.MenuItems.Add(mnui_foundry);
                                mnui_colpalette.MenuItems.Add(mnui_grayscale);
                                mnui_colpalette.MenuItems.Add(mnui_inafog);
                                mnui_colpalette.MenuItems.Add(mnui_median);
                                mnui_colpalette.MenuItems.Add(mnui_metro);
                                mnui_colpalette.MenuItems.Add(mnui_mixed);
                                mnui_colpalette.MenuItems.Add(mnui_module);
                                mnui_colpalette.MenuItems.Add(mnui_nature);
                                mnui_colpalette.MenuItems.Add(mnui_north);
                                mnui_colpalette.MenuItems.Add(mnui_office);
                                mnui_colpalette.MenuItems.Add(mnui_opulent);
                                mnui_colpalette.MenuItems.Add(mnui_oriel);
                                mnui_colpalette.MenuItems.Add(mnui_origin);
                                mnui_colpalette.MenuItems.Add(mnui_paper);
                                mnui_colpalette.MenuItems.Add(mnui_pastel);
                                mnui_colpalette.MenuItems.Add(mnui_solstice);
                                mnui_colpalette.MenuItems.Add(mnui_technic);
                                mnui_colpalette.MenuItems.Add(mnui_terra);
                                mnui_colpalette.MenuItems.Add(mnui_trees);
                                mnui_colpalette.MenuItems.Add(mnui_trek);
                                mnui_colpalette.MenuItems.Add(mnui_urban);
                                mnui_colpalette.MenuItems.Add(mnui_verve);

                                
                                // The menu and the Fill dock are set before the chart is added to
                                // the group, so it fills the whole group at once.
                                trend.ContextMenu = cm;
                                trend.Dock = DockStyle.Fill;
                                ((cJTGroupControl)pan_detpanel.Groups[i]).Controls.Add(trend);

                            }
                            else if (((cJTGroupControl)pan_detpanel.Groups[i]).Name == "GRP_TREND_NONCOORD")
                            {
                                // The non-coordinate chart takes its data from
                                // t161tilstander_verdi in the form dataset. A status other than
                                // "OK" is thrown and shown, and the chart is not added to the
                                // group.
                                DataSet ds = FormDataSet;
                                maledatachart = new cJTMaledataChart(formactiveconn);
                                s_message = maledatachart.NonCoordTimeAxe(ref ds,"t161tilstander_verdi", FormObjectID, FormObjectVariant);
                                if (s_message != "OK")
                                {
                                    throw new cDBException(s_message);
                                }

                                maledatachart.Dock = DockStyle.Fill;
                                ((cJTGroupControl)pan_detpanel.Groups[i]).Controls.Add(maledatachart);
                            }
                            else if (((cJTGroupControl)pan_detpanel.Groups[i]).Name == "GRP_TREND_COORD")
                            {
                                // Builds the coordinate chart through the chartdata table. It
                                // empties that table, works out a date range, has cCalculateValues
                                // insert three series, then builds the chart from whatever
                                // chartdata holds.
                                string sTidspunkt = string.Empty;
                                // The DefaultLastYears parameter sets how many years back the
                                // chart reaches. If the parameter is null or blank, 10 is used.
                                string sDefaultAntall = cStartData.GetJTParameter("DefaultLastYears");
                                int iDefaultAntall = 10;
                                DateTime dTilDato;
                                dTilDato = new DateTime();
                                DataSet ds = new DataSet();
                                // Fetches the newest avlest_dato for this object as DD.MM.YYYY
                                // text, which DateTime.TryParse reads below.
                                s_message = formactiveconn.GetText("select to_char(max(avlest_dato),'DD.MM.YYYY') from t161tilstander_verdi where tilst_objectid = " + FormObjectID, ref sTidspunkt);
                                if (s_message != "OK")
                                {
                                    throw new Exception(s_message);
                                }
                                // The delete has no where clause, so all rows are removed from
                                // chartdata. The chart built below then shows only the series
                                // inserted in this pass.
                                string sqls = "delete from chartdata";
                                formactiveconn.NewDeleteCommand(sqls);
                                int sqlstatus = 0;
                                s_message = formactiveconn.ExecuteDeleteSQL(ref sqlstatus);
                                if (s_message != "OK")
                                {
                                    throw new cDBException(s_message);
                                }
                                // When there are no readings, max() returns nothing, the parse
                                // fails, and the chart is built from the emptied chartdata table.
                                if (DateTime.TryParse(sTidspunkt, out dTilDato))
                                {
                                    if (sDefaultAntall != null && sDefaultAntall.Trim() != string.Empty)
                                    {
                                        // Convert.ToInt32 throws FormatException on a value that
                                        // is not a number. The general catch shows it, and the
                                        // chart is not built.
                                        iDefaultAntall = Convert.ToInt32(sDefaultAntall);
                                    }
                                    int iAr = dTilDato.Year;
                                    // The start year counts back from the newest reading's year,
                                    // but the month and day come from today. For example, with a
                                    // newest reading on 15.06.2023, a parameter of 10 and today
                                    // 29.02.2024, iFraAr is 2013. February 2013 has 28 days, so
                                    // iFraDag is min(29, 28) = 28 and dFraDato is 28.02.2013.
                                    int iFraAr = iAr - iDefaultAntall;
                                    // The day is capped at the target month's length so that new
                                    // DateTime does not throw when today is the 29th, 30th or
                                    // 31st.
                                    int iFraDag = Math.Min(DateTime.Today.Day, DateTime.DaysInMonth(iFraAr, DateTime.Today.Month));
                                    DateTime dFraDato = new DateTime(iFraAr, DateTime.Today.Month, iFraDag);

                                    DataTable dtFra = new DataTable();
                                    DataTable dtSkjulte = new DataTable();

                                    string s_utstyrsid = string.Empty;
                                    // The object's uts_objectid is read as text and passed to each
                                    // CalculateAndInsertValues call.
                                    s_message = formactiveconn.GetText("select to_char(uts_objectid) from t160tilstander where objectid = " + FormObjectID, ref s_utstyrsid);
                                    if (s_message != "OK")
                                    {
                                        throw new cDBException(s_message);
                                    }

                                    // Readings from dFraDato to the newest reading date are loaded
                                    // into the local ds. Errors there are shown by that method,
                                    // and the code here continues.
                                    GetMeasurePointDataForChart(formactiveconn, ref ds, FormObjectID, dFraDato, dTilDato);
                                    dtFra = ds.Tables["t161tilstander_verdi_chart"];




                                    // The three calls use the same dtFra and dtSkjulte tables and
                                    // differ only in series number (1, 2, 3) and in the "Normal",
                                    // "Parallell" and "Setning" argument. s_message is overwritten
                                    // by each call, so the check below sees the third call's
                                    // status.
                                    cCalculateValues cv = new cCalculateValues(formactiveconn);

                                    s_message = cv.CalculateAndInsertValues("", "1", "TRDF", FormObjectID, s_utstyrsid, "Normal", "0", "0", "0", "0", "0", "N", "", "Ci",ref dtFra, ref dtSkjulte);
                                    s_message = cv.CalculateAndInsertValues("", "2", "TRDF", FormObjectID, s_utstyrsid, "Parallell", "0", "0", "0", "0", "0", "N", "", "Ci", ref dtFra, ref dtSkjulte); ;
                                    s_message = cv.CalculateAndInsertValues("", "3", "TRDF", FormObjectID, s_utstyrsid, "Setning", "0", "0", "0", "0", "0", "N", "", "Ci", ref dtFra, ref dtSkjulte); ;
                                    if (s_message != "OK")
                                    {
                                        throw new Exception(s_message);
                                    }
                                }
                                // The chart is built from chartdata even when TryParse failed and
                                // nothing was inserted.
                                maledatachart = new cJTMaledataChart(formactiveconn);
                                s_message = maledatachart.BuildChartFromChartdata(true, "TRDF", "", "N", 1);
                                if (s_message != "OK")
                                {
                                    throw new Exception(s_message);
                                }
                                maledatachart.Dock = DockStyle.Fill;
                                ((cJTGroupControl)pan_detpanel.Groups[i]).Controls.Add(maledatachart);
                            }
                        }
                    }
                    // The name is compared in upper case, so a grid named "Avlesninger" also
                    // matches. Only the last matching grid stays in det_readings.
                    for (i = 0; i < pan_detpanel.ListGrids.Count; i++)
                    {
                        if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "AVLESNINGER")
                        {
                            det_readings = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                            det_readings.jttoolbarclicked += new EventHandler(det_js_jttoolbarclicked);
                        }
                    }
                }
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return b_status;
        }

        /// <summary>
        /// Opens the equipment linked to this condition. It runs only when t160tilstander has a row
        /// whose uts_objectid is not empty. It sends a "Get" event with one node whose NodeCode is
        /// that id and whose ObjectCategory is "U".
        /// </summary>
        void cConditionForm_DoubleClick(object sender, EventArgs e)
        {
            if (dbval_object != null && dbval_object.DSObject != null && dbval_object.DSObject.Tables["t160tilstander"] != null && dbval_object.DSObject.Tables["t160tilstander"].Rows.Count > 0 && dbval_object.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"].ToString().Length > 0)
            {
                cJTEvent jte = new cJTEvent();
                ArrayList jtev_dsvar = new ArrayList();
                cNodeType jtev_node = new cNodeType();
                jtev_node.NodeCode = dbval_object.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"].ToString();
                jtev_node.ObjectCategory = "U";
                jtev_dsvar.Add(jtev_node);
                jte.PerformEvent("Get", jtev_dsvar);
            }
        }

        /// <summary>
        /// Copies the trend chart to the clipboard, then sends an Escape keystroke to the active
        /// window. All chart menu handlers below send Escape after their action, whether or not the
        /// chart exists.
        /// </summary>
        private void mnui_clipboard_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.CopyToClipboard();

            SendKeys.Send("{ESC}");
        }

        /// <summary>
        /// Switches the series markers on or off.
        /// </summary>
        private void mnui_marker_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.MarkerOnOff();

            SendKeys.Send("{ESC}");
        }

        /// <summary>
        /// Switches the marker labels on or off.
        /// </summary>
        private void mnui_label_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.MarkerLabelOnOff();

            SendKeys.Send("{ESC}");
        }

        /// <summary>
        /// This handler and the palette handlers that follow are identical except for the palette
        /// name they pass to ChangePalette. It is the same text as the menu item.
        /// </summary>
        private void mnui_colp_verve_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Verve");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_urban_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Urban");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_trek_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Trek");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_technic_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Technic");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_solstice_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Solstice");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_paper_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Paper");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_origin_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Origin");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_oriel_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Oriel");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_opulent_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Opulent");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_office_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Office");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_module_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Module");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_mixed_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Mixed");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_metro_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Metro");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_median_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Median");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_grayscale_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Grayscale");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_foundry_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Foundry");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_flow_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Flow");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_equity_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Equity");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_conc_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Concourse");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_civic_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Civic");

            SendKeys.Send("{ESC}");
        }

        /// <summary>
        /// The palette name here contains spaces, and it must match the menu text and the name
        /// ChangePalette accepts.
        /// </summary>
        private void mnui_colp_bandw_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Black and White");

            SendKeys.Send("{ESC}");
        }


        private void mnui_colp_aspect_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Aspect");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_apex_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Apex");

            SendKeys.Send("{ESC}");
        }


        private void mnui_colp_north_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Northern Lights");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_trees_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("The Trees");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_terra_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Terracotta Pie");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_pastel_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Pastel Kit");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_nature_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Nature Colors");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_inafog_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("In A Fog");

            SendKeys.Send("{ESC}");
        }

        private void mnui_colp_cham_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ChangePalette("Chameleon");

            SendKeys.Send("{ESC}");
        }


        /// <summary>
        /// Label view items: values only, argument only, or both. The trend chart applies each of
        /// them.
        /// </summary>
        private void mnui_labelvalue_Click(object sender, EventArgs e)
        {
            if (trend != null)
                trend.LabelValues();

            SendKeys.Send("{ESC}");
        }

        private void mnui_labelargument_Click(object sender, EventArgs e)
        {
            if (trend != null)
                trend.LabelArgument();

            SendKeys.Send("{ESC}");
        }

        private void mnui_labelviewboth_Click(object sender, EventArgs e)
        {
            if (trend != null)
                trend.LabelArgumentAndValues();

            SendKeys.Send("{ESC}");
        }

        /// <summary>
        /// Each image export passes a dialog title, a file dialog filter, the kind "IMAGE" and the
        /// matching System.Drawing ImageFormat.
        /// </summary>
        private void mnui_img_tiff_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ExportTo("Tag Image File", "Tag Image File (*.tif;*.tiff)|*.tif;*.tiff", "IMAGE", ImageFormat.Tiff);

            SendKeys.Send("{ESC}");
        }

        private void mnui_img_png_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ExportTo("Portable Network Graphics", "Portable Network Graphics (*.png)|*.png", "IMAGE", ImageFormat.Png);

            SendKeys.Send("{ESC}");
        }

        private void mnui_img_jpeg_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ExportTo("JPEG-format", "JPEG-format (*.jpg;*.jpeg;*.jfif;*.jpe)|*.jpg;*.jpeg;*.jfif;*.jpe", "IMAGE", ImageFormat.Jpeg);

            SendKeys.Send("{ESC}");
        }

        private void mnui_img_gif_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ExportTo("Graphics Interchange Format", "Graphics Interchange Format (*.gif)|*.gif", "IMAGE", ImageFormat.Gif);

            SendKeys.Send("{ESC}");
        }

        private void mnui_img_bmp_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ExportTo("Windows Bitmap", "Windows Bitmap (*.bmp;*.dib)|*.bmp;*.dib", "IMAGE", ImageFormat.Bmp);

            SendKeys.Send("{ESC}");
        }

        /// <summary>
        /// Document exports pass the kind ("MHT", "HTML", "PDF", "XLS" or "XLSX") and a null image
        /// format.
        /// </summary>
        private void mnui_mht_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ExportTo("MHT Document", "MHT Documents (*.mht)|*.mht", "MHT", null);

            SendKeys.Send("{ESC}");
        }

        private void mnui_html_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ExportTo("HTML Document", "HTML Documents (*.htm; *.html)|*.htm; *.html", "HTML", null);

            SendKeys.Send("{ESC}");
        }

        /// <summary>
        /// The Excel export follows cStartData.ExcelExtension. A value other than "XLS" or "XLSX"
        /// exports nothing, and the Escape key is still sent.
        /// </summary>
        private void mnui_excel_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                if (cStartData.ExcelExtension == "XLS")
                {
                    trend.ExportTo("XLS Document", "XLS Documents (*.xls)|*.xls", "XLS", null);
                }
                else if (cStartData.ExcelExtension == "XLSX")
                {
                    trend.ExportTo("XLSX Document", "XLSX Documents (*.xlsx)|*.xlsx", "XLSX", null);
                }
            }

            SendKeys.Send("{ESC}");
        }

        private void mnui_pdf_Click(System.Object sender, System.EventArgs e)
        {
            if (trend != null)
                trend.ExportTo("PDF Document", "PDF Documents (*.pdf)|*.pdf", "PDF", null);

            SendKeys.Send("{ESC}");
        }

        /// <summary>
        /// Print item of the GRP_TREND group's strip menu. It sets Zoom as the print size mode
        /// before it opens the print preview, and it sends no Escape.
        /// </summary>
        private void it_Click(object sender, EventArgs e)
        {
            if (trend != null)
            {
                trend.OptionsPrint.SizeMode = DevExpress.XtraCharts.Printing.PrintSizeMode.Zoom;
                trend.ShowPrintPreview();
            }
        }
        
        
        /// <summary>
        /// Handles the AVLESNINGER grid toolbar. The EventArgs are cast to FDVSQL.cJTEventArgs, so
        /// any other argument type throws InvalidCastException. ExportToExcel exports the grid as
        /// it is shown, while ExportDefToExcel builds a separate deformation report.
        /// </summary>
        void det_js_jttoolbarclicked(object sender, EventArgs e)
        {
            FDVSQL.cJTEventArgs args = (FDVSQL.cJTEventArgs)e;

            string variant;
            variant = FormObjectVariant;

            if (args.EventType == "ExportToExcel")
            {
                // The filter offers only the configured Excel type plus all files. With any other
                // ExcelExtension value the filter stays empty, and no export format matches below.
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                if (cStartData.ExcelExtension == "XLS")
                {
                    saveFileDialog1.Filter = "excel files (*.xls)|*.xls|All files (*.*)|*.*";
                }
                else if (cStartData.ExcelExtension == "XLSX")
                {
                    saveFileDialog1.Filter = "excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
                }
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.RestoreDirectory = true;
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    string filename = saveFileDialog1.FileName;

                    // The readings grid is printed through a PrintableComponentLink whose report
                    // header shows the object's location and name.
                    PrintingSystem ps = new PrintingSystem();
                    PrintableComponentLink pl = new PrintableComponentLink(ps);
                    pl.Component = det_readings;
                    pl.CreateReportHeaderArea += new CreateAreaEventHandler(printableComponentLink1_CreateReportHeaderArea);

                    pl.CreateDocument();

                    // The export format follows ExcelExtension, not the extension of the file name
                    // the user chose.
                    if (cStartData.ExcelExtension == "XLS")
                    {
                        pl.PrintingSystem.ExportToXls(filename);
                    }
                    else if (cStartData.ExcelExtension == "XLSX")
                    {
                        pl.PrintingSystem.ExportToXlsx(filename);
                    }
                }
                // The dialog is disposed whether or not the user confirmed.
                saveFileDialog1.Dispose();
                saveFileDialog1 = null;
            }
            else if (args.EventType == "ExportDefToExcel")
            {
                // Builds a new grid for the deformation report and stores it in the grid field,
                // where btn_xls_Click can find it later.
                grid = new DevExpress.XtraGrid.GridControl();
                DevExpress.XtraGrid.Views.Grid.GridView gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();

                // With ColumnAutoWidth off, columns keep their own widths instead of being
                // squeezed into the view width.
                gridView1.OptionsView.ColumnAutoWidth = false;

                grid.MainView = gridView1;

                DataSet ds = new DataSet();
                cCalculateValues cv = new cCalculateValues(formactiveconn);
                // The report covers this object and its parent. A status other than "OK" is shown,
                // and the method returns before any file dialog opens.
                string s_status =  cv.DeformationReportForOneBolt(FormObjectID, FormParent.ToString(), ref ds);
                if (s_status != "OK")
                {
                    cUserMessage.ShowMessage(s_status);
                    return;
                }
                grid.DataSource = ds;
                // The columns are renamed after the dataset is bound. Each rename expects the
                // named column to exist in t161tilstander_verdi, and three of the headers are
                // looked up through cJTApplicationText.
                ds.Tables["t161tilstander_verdi"].Columns["AVLEST_DATO"].ColumnName = cJTApplicationText.GetUserMessage("DATO");
                ds.Tables["t161tilstander_verdi"].Columns["X_VERDI"].ColumnName = "X(m)";
                ds.Tables["t161tilstander_verdi"].Columns["Y_VERDI"].ColumnName = "Y(m)";
                ds.Tables["t161tilstander_verdi"].Columns["Z_VERDI"].ColumnName = "Z(m)";
                ds.Tables["t161tilstander_verdi"].Columns["DELTAX"].ColumnName = cJTApplicationText.GetUserMessage("RADIAL") + "(m)";
                ds.Tables["t161tilstander_verdi"].Columns["DELTAY"].ColumnName = cJTApplicationText.GetUserMessage("TANGENTIAL") + "(m)";
                ds.Tables["t161tilstander_verdi"].Columns["SETNING"].ColumnName = cJTApplicationText.GetUserMessage("SETLEMENT") + "(m)";
                grid.DataMember = "t161tilstander_verdi";

                grid.Dock = DockStyle.Fill;
                // The grid is placed in an XtraForm that this method never displays.
                DevExpress.XtraEditors.XtraForm xf = new DevExpress.XtraEditors.XtraForm();
                xf.Controls.Add(grid);

                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                if (cStartData.ExcelExtension == "XLS")
                {
                    saveFileDialog1.Filter = "excel files (*.xls)|*.xls|All files (*.*)|*.*";
                }
                else if (cStartData.ExcelExtension == "XLSX")
                {
                    saveFileDialog1.Filter = "excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
                }
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.RestoreDirectory = true;
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    string filename = saveFileDialog1.FileName;

                    PrintingSystem ps = new PrintingSystem();
                    // The grid link is wrapped in a CompositeLink. The document is created through
                    // the composite, and the export goes through the grid link's printing system.
                    DevExpress.XtraPrintingLinks.CompositeLink compositeLink = new DevExpress.XtraPrintingLinks.CompositeLink();
                    compositeLink.PrintingSystem = ps;
                    PrintableComponentLink pl = new PrintableComponentLink();
                    pl.Component = grid;
                    compositeLink.Links.Add(pl);
                    pl.CreateReportHeaderArea += new CreateAreaEventHandler(printableComponentLink1_CreateReportHeaderArea2);

                    compositeLink.CreateDocument();


                    // The export runs only when the target file is not open and not read-only.
                    // Otherwise a message naming the form title is shown, and no file is written.
                    if (!cFunctions.ReturnIsFileOpen(filename))
                    {
                        if (!cFunctions.ReturnIsFileReadOnly(filename))
                        {
                            if (cStartData.ExcelExtension == "XLS")
                            {
                                pl.PrintingSystem.ExportToXls(filename);
                            }
                            else if (cStartData.ExcelExtension == "XLSX")
                            {
                                pl.PrintingSystem.ExportToXlsx(filename);
                            }
                        }
                        else
                        {
                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("FILEISREADONLY"), cStartData.JTFormTitle);
                        }
                    }
                    else
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("FILEISOPEN"), cStartData.JTFormTitle);
                    }
                }
                // The dialog is disposed on every path that gets this far, whether or not a file
                // was written.
                saveFileDialog1.Dispose();
                saveFileDialog1 = null;
            }
        }

        /// <summary>
        /// Draws the deformation report header as three rows, each 20 units high. A bold label sits
        /// in a 220-wide column and an italic value fills the rest of the page width. On a 700-wide
        /// page each value rectangle starts at x 220 and is 480 wide. All six strings are centred
        /// in their rectangles.
        /// </summary>
        void printableComponentLink1_CreateReportHeaderArea2(object sender, CreateAreaEventArgs e)
        {
            try
            {
                string sBolt_tilstander = string.Empty;
                // Reads the parent of FormParent from utstyr. nvl turns a missing parent into 0,
                // and that id names the first value.
                string s_status = formactiveconn.GetText("select nvl(parent_objid,0) from utstyr where objid = " + FormParent.ToString(), ref sBolt_tilstander);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                // These labels are fixed text and are not looked up through cJTApplicationText.
                string s2="Deformasjonsmålinger for dam: ";
                string s3 = cCommonSQL.EquipmentName(formactiveconn, sBolt_tilstander,false,true);

                string s4="Damdel : ";
                string s5 = cCondition.GetLocation(formactiveconn,FormObjectID);

                string s6="Boltnummer : ";
                string s7=cCondition.GetCondName(formactiveconn,FormObjectID,false,null);

                int iWidth1=220;

                e.Graph.StringFormat = new BrickStringFormat(StringAlignment.Center);

                e.Graph.Font = new Font("Tahoma", 10, FontStyle.Bold);
                RectangleF r2 = new RectangleF(0, 0, iWidth1, 20);
                e.Graph.DrawString(s2, Color.Black, r2, BorderSide.None);

                e.Graph.Font = new Font("Tahoma", 10, FontStyle.Italic);
                RectangleF r3 = new RectangleF(iWidth1, 0, e.Graph.ClientPageSize.Width-iWidth1, 20);
                e.Graph.DrawString(s3, Color.Black, r3, BorderSide.None);

                e.Graph.Font = new Font("Tahoma", 10, FontStyle.Bold);
                RectangleF r4 = new RectangleF(0, 20, iWidth1, 20);
                e.Graph.DrawString(s4, Color.Black, r4, BorderSide.None);

                e.Graph.Font = new Font("Tahoma", 10, FontStyle.Italic);
                RectangleF r5 = new RectangleF(iWidth1, 20, e.Graph.ClientPageSize.Width-iWidth1, 20);
                e.Graph.DrawString(s5, Color.Black, r5, BorderSide.None);

                e.Graph.Font = new Font("Tahoma", 10, FontStyle.Bold);
                RectangleF r6 = new RectangleF(0, 40, iWidth1, 20);
                e.Graph.DrawString(s6, Color.Black, r6, BorderSide.None);

                e.Graph.Font = new Font("Tahoma", 10, FontStyle.Italic);
                RectangleF r7 = new RectangleF(iWidth1, 40, e.Graph.ClientPageSize.Width-iWidth1, 20);
                e.Graph.DrawString(s7, Color.Black, r7, BorderSide.None);
            }
            catch (cDBException ex)
            {
                // An error is shown inside the header event. Rows drawn before the failure stay in
                // the document.
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        

        

        /// <summary>
        /// Exports the grid field built by the last ExportDefToExcel action in the configured Excel
        /// format. Until that action has run, grid is null.
        /// </summary>
        private void btn_xls_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            if (cStartData.ExcelExtension == "XLS")
            {
                saveFileDialog1.Filter = "excel files (*.xls)|*.xls|All files (*.*)|*.*";
            }
            else if (cStartData.ExcelExtension == "XLSX")
            {
                saveFileDialog1.Filter = "excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
            }
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string sFileName = saveFileDialog1.FileName;

                if (cStartData.ExcelExtension == "XLS")
                {
                    grid.ExportToXls(sFileName);
                }
                else if (cStartData.ExcelExtension == "XLSX")
                {
                    grid.ExportToXlsx(sFileName);
                }
            }
            saveFileDialog1.Dispose();
            saveFileDialog1 = null;
        }

        /// <summary>
        /// Report header for the readings export: the object's location and name on two lines, bold
        /// 14 pt, centred in a full-width area 70 units high.
        /// </summary>
        void printableComponentLink1_CreateReportHeaderArea(object sender, CreateAreaEventArgs e)
        {
            string header = cCondition.GetLocation(formactiveconn,FormObjectID) + "\r\n" + cCondition.GetCondName(formactiveconn,FormObjectID,false,null);
            e.Graph.StringFormat = new BrickStringFormat(StringAlignment.Center);
            e.Graph.Font = new System.Drawing.Font("Tahoma", 14, FontStyle.Bold);
            RectangleF r2 = new RectangleF(0, 0, e.Graph.ClientPageSize.Width, 70);
            e.Graph.DrawString(header, Color.Black, r2, BorderSide.None);
        }

        /// <summary>
        /// Runs the base load, then sets FormObjectVariant from the condition type. "D" with type
        /// -3 becomes SJEKK, any other "D" becomes EGEND, "C" becomes TEKST and "N" becomes NUMBER,
        /// and any other code is used as it is. Then it updates the combo boxes and refreshes the
        /// trend chart. It returns the base status even when the base load failed.
        /// </summary>
        public override bool GetData(string s_nodecode)
        {
            bool b_status = base.GetData(s_nodecode);

            int tilstandstype = 0;
            string s_tilstandstype = cCondition.GetCondType(formactiveconn, FormObjectID, ref tilstandstype);

            if (s_tilstandstype == "D")
            {
                if (tilstandstype == -3)
                {
                    FormObjectVariant = "SJEKK";
                }
                else
                {
                    FormObjectVariant = "EGEND";
                }
            }
            else if (s_tilstandstype == "C")
            {
                FormObjectVariant = "TEKST";
            }
            else if (s_tilstandstype == "N")
            {
                FormObjectVariant = "NUMBER";
            }
            else
            {
                FormObjectVariant = s_tilstandstype;
            }

            // During the constructor's first load the panel may not exist yet, so the combo boxes
            // are updated here only when pan_detpanel is set. SetDetPanel sets them later.
            if (pan_detpanel != null)
            {
                for (int i = 0; i < pan_detpanel.SpecialComboBoxes.Count; i++)
                {
                    ((cJTPopupContainerEdit)pan_detpanel.SpecialComboBoxes[i]).SetObjId(FormObjectID);
                }
            }

            if (trend != null)
            {
                trend.RefreshData();
            }
            
            return b_status;
        }

        /// <summary>
        /// Saves the form and checks the limits inside one database transaction. Either update
        /// privilege (jobordre or utstyr) is enough. A "Refresh" from CheckLimits reloads the
        /// reading list and the trend chart and counts as success. Any other status rolls
        /// everything back, and the status "Cancel" rolls back without a message. The transaction
        /// is committed only when base.Save returns true.
        /// </summary>
        public override bool Save()
        {
            bool b_status = true;
            string s_status = "OK";
            bool b_transaction = false;

            try
            {
                if (cStartData.CheckUpdatePriv("jobordre") || cStartData.CheckUpdatePriv("utstyr") ||
                    (cStartData.CheckUpdatePriv("jobordre") && cStartData.CheckUpdatePriv("utstyr")))
                {
                    formactiveconn.BeginTransaction();
                    b_transaction = true;
                    // The base save is called with false, and the commit is left to this method.
                    b_status = base.Save(false);

                    if (dbval_object.DSObject.Tables["t161tilstander_verdi"] != null)
                    {
                        DataTable dt_t161 = dbval_object.DSObject.Tables["t161tilstander_verdi"];
                        // CheckLimits may open a modal defect dialog for each over-limit reading
                        // while the transaction is still open.
                        s_status = cConditionForm.CheckLimits(formactiveconn, this.dbval_object, "t161tilstander_verdi");
                        if (s_status == "Refresh")
                        {
                            ((cCondition)dbval_object).RefreshReadingList();
                            if (trend != null)
                            {
                                trend.RefreshData();
                            }
                            s_status = "OK";
                        }
                        if (s_status != "OK")
                        {
                            throw new cDBException(s_status);
                        }
                    }

                    
                    // If the base save returned false, nothing is committed. b_transaction stays
                    // true, so the finally block rolls back.
                    if (b_status)
                    {
                        formactiveconn.Commit();
                        b_transaction = false;
                        // AcceptChanges runs only after the commit succeeds, so the dataset rows
                        // are marked unchanged only once the database has them.
                        dbval_object.DSObject.AcceptChanges();
                        if (b_status)
                        {
                            SendEventFormUpdated("Save");
                        }
                    }
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    b_status = false;
                }
            }
            catch (cDBException ex)
            {
                b_status = false;
                if (ex.JTMessage != "Cancel")
                {
                    cUserMessage.ShowMessage(ex.JTMessage);
                }
            }
            catch (Exception e)
            {
                b_status = false;
                cUserMessage.ExceptionHandling(e);
            }
            finally
            {
                // Rolls back on every path that leaves the transaction open: an exception, a
                // failed base save, or a failed limit check.
                if (b_transaction)
                {
                    formactiveconn.Rollback();
                }
            }
            return b_status;
        }

        /// <summary>
        /// Chooses the mode from the first three characters of s_objevent. Shorter strings make
        /// Substring throw, and the general catch then shows the error and disposes the form.
        /// "New_Counter" and "New_Meter" set a variant and create data with -1 and -2, and any
        /// other "New" event uses "0". "Get" needs a non-empty FormObjectID and disposes silently
        /// when the load fails. Any other prefix goes straight to SetDetPanel.
        /// </summary>
        public cConditionForm(cDBConn conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            try
            {
                if (s_objevent.Substring(0, 3) == "New")
                {
                    if (s_objevent == "New_Counter")
                    {
                        FormObjectVariant = "COUNTER";
                        NewData(FormCategory, "-1");
                    }
                    else if (s_objevent == "New_Meter")
                    {
                        FormObjectVariant = "METER";
                        NewData(FormCategory, "-2");
                    }
                    else
                    {
                        NewData(FormCategory, "0");
                    }
                }
                else if (s_objevent.Substring(0, 3) == "Get")
                {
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

                // The form is disposed when the base class cannot build the detail panel.
                if (!SetDetPanel())
                {
                    Dispose();
                }
            }
            catch (cDBException ex)
            {
                // A database error is shown, but the form is not disposed.
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception e)
            {
                // DataNotFound disposes the form without a message. NoPrivilegies also sets
                // CancelFormShow. Any other exception is reported through ExceptionHandling before
                // the form is disposed.
                if (e.Message == "DataNotFound")
                {
                    Dispose();
                }
                else if (e.Message == "NoPrivilegies")
                {
                    Dispose();
                    CancelFormShow = true;
                }
                else
                {
                    cUserMessage.ExceptionHandling(e);
                    Dispose();
                }
            }
        }


        /// <summary>
        /// Goes through every row of the given table and skips rows whose condition action is "I".
        /// A row triggers a cConditionDefectWindow when its newvalue column is not empty, its
        /// nyfeil_objectid is empty, and CheckValue returns "OVERLIMIT". The result is "Refresh"
        /// once any dialog is confirmed, even if later ones are cancelled. For example, with rows 0
        /// and 2 over limit, OK on row 0 and Cancel on row 2 give "Refresh". Otherwise it returns
        /// "OK" or the error text.
        /// </summary>
        public static string CheckLimits(cDBConn conn, cObject dbval_object, string s_tablename)
        {
            string s_status = "OK";
            try
            {
                if (dbval_object != null && dbval_object.DSObject != null &&
                  dbval_object.DSObject.Tables[s_tablename] != null && dbval_object.DSObject.Tables[s_tablename].Rows.Count > 0)
                {
                    for (int i = 0; i < dbval_object.DSObject.Tables[s_tablename].Rows.Count; i++)
                    {
                        DataRow dr_tilstverdi = dbval_object.DSObject.Tables[s_tablename].Rows[i];
                        // GetAction runs a separate database lookup for each row's tilst_objectid.
                        string handling = cCondition.GetAction(conn, dr_tilstverdi["tilst_objectid"].ToString());

                        if (handling != "I")
                        {
                            if (dr_tilstverdi["newvalue"].ToString().Length > 0 &&
                                dr_tilstverdi["nyfeil_objectid"].ToString().Length == 0 &&
                                cCondition.CheckValue(conn, cFunctions.ObjectIdToString(dr_tilstverdi["tilst_objectid"]), cFunctions.ObjectIdToString(dr_tilstverdi["verdi"])) == "OVERLIMIT")
                            {
                                // The object's category, variant and level are saved before the
                                // dialog opens and restored after it closes, so nothing the dialog
                                // does to these three properties carries over to the form.
                                string sObjectCategory = dbval_object.ObjectCategory;
                                string sObjectVariant = dbval_object.ObjectVariant;
                                int iObjectLevel = dbval_object.ObjectLevel;

                                // The dialog receives the row index i, so it works on this row of
                                // s_tablename.
                                cConditionDefectWindow cFeil = new cConditionDefectWindow(conn, dbval_object, s_tablename, i);
                                if (cFeil.ShowDialog() == DialogResult.OK)
                                {
                                    s_status = "Refresh";
                                }
                                cFeil.Dispose();
                                cFeil = null;

                                dbval_object.ObjectLevel = iObjectLevel;
                                dbval_object.ObjectVariant = sObjectVariant;
                                dbval_object.ObjectCategory = sObjectCategory;
                                
                            }
                        }
                    }
                }
            }
            catch (cDBException e)
            {
                // Errors become the returned status, and the caller treats any text other than
                // "OK" or "Refresh" as a failure.
                s_status = e.JTMessage;
            }
            catch (Exception e)
            {
                s_status = e.Message;
            }
            return s_status;
        }


    }
}
