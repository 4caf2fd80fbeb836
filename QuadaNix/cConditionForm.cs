/*
 * Shows one measuring point in a detail form derived from cForm. The constructor creates or loads
 * the record, then SetDetPanel fills named panel groups with a trend chart or one of two
 * cJTMaledataChart variants and hooks the readings grid. Every click on the trend chart's context
 * menu goes to a handler that acts on the shared trend field and then sends Escape. GetData maps
 * the condition type to FormObjectVariant and refreshes the trend. Save runs the base save and
 * CheckLimits inside one transaction. Grid exports go through DevExpress printing links whose
 * report-header handlers query the connection for the header text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CommonLibraries;
using WelriLix;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Printing;
using GarnoVan;

using System.Drawing.Design;

namespace QuadaNix
{
    using DatabaseManager = CommonLibraries.DatabaseManager;
	/// <summary>
	/// Summary description for cConditionForm.
	/// </summary>
	public class cConditionForm : QuadaNix.cForm
	{
		/// <summary>
		/// Trend chart for the GRP_TREND group. It is created in SetDetPanel and stays null when
		/// that group is absent, which is why GetData, Save and every menu handler test it before
		/// use.
		/// </summary>
		cJTTrendChart trend;
        /// <summary>
        /// Chart placed in GRP_TREND_NONCOORD or GRP_TREND_COORD. It is reassigned each time one of
        /// those groups is met, so after SetDetPanel it holds the last chart built.
        /// </summary>
        cJTMaledataChart maledatachart;
		/// <summary>
		/// Readings grid whose Name matches AVLESNINGER in upper case, taken from the panel's list
		/// grids. The ExportToExcel toolbar branch prints this control as its component.
		/// </summary>
		private cJTDetailGridControl det_readings;
		/// <summary>
		/// Grid built off screen by the ExportDefToExcel branch and kept here so btn_xls_Click can
		/// export it. It is null until that branch has run once.
		/// </summary>
		private DevExpress.XtraGrid.GridControl grid;

		/// <summary>
        /// Henter måleserie for et MALEPUNKT i en gitt tidsperiode
        /// </summary>
        /// <param name="conn">Aktiv tilkobling til databasen</param>
        /// <param name="ds">Datasettet måleserien legges i</param>
		/// <param name="s_tilst_objectid">Aktuelt MALEPUNKT</param>
        /// <param name="d_fradato">Fra-dato for perioden det skal hentes måleserie for</param>
        /// <param name="d_tildato">Til-dato for perioden det skal hentes måleserie for</param>
        private void GetMeasurePointDataForChart(DatabaseManager.DatabaseHandler conn, ref DataSet ds, string s_tilst_objectid, DateTime d_fradato, DateTime d_tildato)
        {
            // Errors are shown to the user here and are not rethrown. The caller therefore carries
            // on with whatever t161tilstander_verdi_chart then holds, which may be an empty table
            // or no table at all.
            string s_ret = "OK";

            try
            { 
                cRelTables dbtab = new cRelTables(conn);

                // Only the rows of an existing chart table are cleared and the table object stays
                // in the DataSet. This keeps readings from an earlier period out of the new
                // series.
                if (ds.Tables["t161tilstander_verdi_chart"] != null)
                {
                    ds.Tables["t161tilstander_verdi_chart"].Clear();
                }
                // Keeps this point's readings whose avlest_dato lies between d_fradato and
                // d_tildato, both ends included through >= and <=, sorted oldest first. The date
                // comparisons come from isyDBC.isyDateCompare and the object id is inserted as
                // plain text.
                s_ret = conn.GetDataSet(ds, "t161tilstander_verdi_chart", dbtab.Select_t161tilstander_verdi_male + " where tilst_objectid = " + s_tilst_objectid + " and " + isyDBC.isyDateCompare("avlest_dato", d_fradato, ">=") + " and " + isyDBC.isyDateCompare("avlest_dato", d_tildato, "<=") + " order by avlest_dato");
                // GetDataSet reports failure through its returned string rather than by throwing.
                // Any result other than OK becomes a DatabaseException so that the first catch
                // shows its DatabaseMessage.
                if (s_ret != "OK")
                {
                    throw new DatabaseManager.DatabaseException(s_ret);
                }              
            }
            catch (DatabaseManager.DatabaseException exc)
            {
                cUserMessage.ShowMessage(exc.DatabaseMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
        }

        /// <summary>
        /// Setting up a physical presentation of this group of information
        /// </summary>
        protected override bool SetDetPanel()
        {
            // s_ret carries status strings from the chart calls. b_ret is the only value returned,
            // so a failure caught after base.SetDetPanel succeeded still returns true once its
            // message has been shown.
            string s_ret = "OK";
            bool b_ret = true;

            try
            {
                // The base builds pan_detpanel. Nothing below runs when it reports false, and the
                // constructor then disposes the form.
                b_ret = base.SetDetPanel();

                if (b_ret == true)
                {
                    // Make detpanel visible. 
                    base.Controls.Add(pan_detpanel);

                    // Initialize comboboxes
                    for (int i = 0; i < pan_detpanel.SpecialComboBoxes.Count; i++)
                    {
                        ((cJTPopupContainerEdit)pan_detpanel.SpecialComboBoxes[i]).SetObjId(FormObjectID);
                    }

                    // Add user controls to tabpage
                    if (pan_detpanel.Groups != null)
                    {
                        // Each group is matched by its control Name. Only GRP_TREND,
                        // GRP_TREND_NONCOORD and GRP_TREND_COORD receive content; any other group
                        // is left as the base created it.
                        for (int i = 0; i < pan_detpanel.Groups.Count; i++)
                        {
                            if (((Control)pan_detpanel.Groups[i]).Name == "GRP_TREND")
                            {
                                // This ContextMenuStrip belongs to the group box itself and is
                                // separate from the chart's own ContextMenu assigned further down.
                                // Its single item opens the zoomed print preview in it_Click.
                                System.Windows.Forms.ContextMenuStrip jtcontextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip();
                                ToolStripMenuItem printMenuItem = new ToolStripMenuItem();
                                // The caption comes from the application text table under the
                                // MPrint key. The icon is looked up from the image resources under
                                // PrintSmall.
                                printMenuItem.Text = FDVLib.cJTApplicationText.GetUserMessage("MPrint");
                                printMenuItem.Click += new System.EventHandler(it_Click);
                                printMenuItem.Image = cFDVImageRes.GetJTImage("PrintSmall");
                                jtcontextMenuStrip1.Items.Add(printMenuItem);
                                ((cJTGroupControl)pan_detpanel.Groups[i]).ContextMenuStrip = jtcontextMenuStrip1;

                                // The chart is constructed over the form's DataSet, the table name
                                // t161tilstander_verdi, the current object id and the current
                                // variant. GetData later calls RefreshData on the same instance.
                                DataSet ds = FormDataSet;
                                trend = new cJTTrendChart(formactiveconn, ref ds, "t161tilstander_verdi", FormObjectID, FormObjectVariant);

                                string s_upper = "";
                                string s_lower = "";

                                // The limit lines come from the first row of t160tilstander in the
                                // loaded object. ToString turns a DBNull limit into an empty
                                // string, and that empty string is what setLimitseries then
                                // receives.
                                s_upper = dbval_object.DSObject.Tables["t160tilstander"].Rows[0]["ovre_verdi"].ToString();
                                trend.setLimitseries(s_upper, "upperLevel");

                                // The lower limit is handled the same way as the upper one but
                                // goes to the lowerLevel series. Both reads assume t160tilstander
                                // has at least one row; otherwise Rows[0] throws and the general
                                // catch shows the message.
                                s_lower = dbval_object.DSObject.Tables["t160tilstander"].Rows[0]["nedre_verdi"].ToString();
                                trend.setLimitseries(s_lower, "lowerLevel");

                                // The chart gets a classic ContextMenu with nested submenus for
                                // markers, labels, label view, export formats and palettes, plus a
                                // clipboard item. Captions for the top-level and document items
                                // come from GetUserMessage keys.
                                System.Windows.Forms.ContextMenu ctxmnu = new System.Windows.Forms.ContextMenu();
                                System.Windows.Forms.MenuItem mnui_marker = new System.Windows.Forms.MenuItem(FDVLib.cJTApplicationText.GetUserMessage("MNUMARKERONOFF"));
                                System.Windows.Forms.MenuItem mnui_label = new System.Windows.Forms.MenuItem(FDVLib.cJTApplicationText.GetUserMessage("MNULABELONOFF"));
                                System.Windows.Forms.MenuItem mnui_labelview = new System.Windows.Forms.MenuItem(FDVLib.cJTApplicationText.GetUserMessage("MNULABELVIEW"));
                                System.Windows.Forms.MenuItem mnui_clipboard = new System.Windows.Forms.MenuItem(FDVLib.cJTApplicationText.GetUserMessage("MNUCOPYTOCLIPBOARD"));
                                System.Windows.Forms.MenuItem mnui_exporttofile = new System.Windows.Forms.MenuItem(FDVLib.cJTApplicationText.GetUserMessage("MNUEXPTOFILE"));
                                System.Windows.Forms.MenuItem mnui_colorpalette = new System.Windows.Forms.MenuItem(FDVLib.cJTApplicationText.GetUserMessage("MNUCOLORPALETTE"));

                                System.Windows.Forms.MenuItem mnui_labelviewboth = new System.Windows.Forms.MenuItem(FDVLib.cJTApplicationText.GetUserMessage("MNUARGANDVAL"));
                                System.Windows.Forms.MenuItem mnui_labelargument = new System.Windows.Forms.MenuItem(FDVLib.cJTApplicationText.GetUserMessage("MNUARG"));
                                System.Windows.Forms.MenuItem mnui_labelvalue = new System.Windows.Forms.MenuItem(FDVLib.cJTApplicationText.GetUserMessage("MNUVALUE"));

                                // The document export items are grouped under mnui_exporttofile,
                                // and the image formats form a further submenu beneath
                                // mnui_exporttofile_img.
                                System.Windows.Forms.MenuItem mnui_exporttofile_pdf = new System.Windows.Forms.MenuItem(FDVLib.cJTApplicationText.GetUserMessage("MNUEXPPDF"));
                                System.Windows.Forms.MenuItem mnui_exporttofile_excel = new System.Windows.Forms.MenuItem(FDVLib.cJTApplicationText.GetUserMessage("MNUEXPEXCEL"));
                                System.Windows.Forms.MenuItem mnui_exporttofile_html = new System.Windows.Forms.MenuItem(FDVLib.cJTApplicationText.GetUserMessage("MNUEXPHTML"));
                                System.Windows.Forms.MenuItem mnui_exporttofile_mht = new System.Windows.Forms.MenuItem(FDVLib.cJTApplicationText.GetUserMessage("MNUEXPMHT"));

                                System.Windows.Forms.MenuItem mnui_exporttofile_img = new System.Windows.Forms.MenuItem(FDVLib.cJTApplicationText.GetUserMessage("MNUEXPIMG"));
                                // The image format captions are fixed text and are not looked up
                                // through GetUserMessage like the other captions.
                                System.Windows.Forms.MenuItem mnui_exporttofile_img_bmp = new System.Windows.Forms.MenuItem("BMP");
                                System.Windows.Forms.MenuItem mnui_exporttofile_img_gif = new System.Windows.Forms.MenuItem("GIF");
                                System.Windows.Forms.MenuItem mnui_exporttofile_img_jpeg = new System.Windows.Forms.MenuItem("JPEG");
                                System.Windows.Forms.MenuItem mnui_exporttofile_img_png = new System.Windows.Forms.MenuItem("PNG");
                                System.Windows.Forms.MenuItem mnui_exporttofile_img_tiff = new System.Windows.Forms.MenuItem("TIFF");


                                // Each palette caption matches the string its handler passes to
                                // ChangePalette. When adding a palette, the caption, the handler
                                // and the menu entry must be kept in step.
                                System.Windows.Forms.MenuItem mnui_colorpalette_apex = new System.Windows.Forms.MenuItem("Apex");
                                System.Windows.Forms.MenuItem mnui_colorpalette_aspect = new System.Windows.Forms.MenuItem("Aspect");
                                System.Windows.Forms.MenuItem mnui_colorpalette_bandw = new System.Windows.Forms.MenuItem("Black and White");
                                System.Windows.Forms.MenuItem mnui_colorpalette_cham = new System.Windows.Forms.MenuItem("Chameleon");
                                System.Windows.Forms.MenuItem mnui_colorpalette_civic = new System.Windows.Forms.MenuItem("Civic");
                                System.Windows.Forms.MenuItem mnui_colorpalette_conc = new System.Windows.Forms.MenuItem("Concourse");
                                System.Windows.Forms.MenuItem mnui_colorpalette_equity = new System.Windows.Forms.MenuItem("Equity");
                                System.Windows.Forms.MenuItem mnui_colorpalette_flow = new System.Windows.Forms.MenuItem("Flow");
                                System.Windows.Forms.MenuItem mnui_colorpalette_foundry = new System.Windows.Forms.MenuItem("Foundry");
                                System.Windows.Forms.MenuItem mnui_colorpalette_grayscale = new System.Windows.Forms.MenuItem("Grayscale");
                                System.Windows.Forms.MenuItem mnui_colorpalette_inafog = new System.Windows.Forms.MenuItem("In A Fog");
                                System.Windows.Forms.MenuItem mnui_colorpalette_median = new System.Windows.Forms.MenuItem("Median");
                                System.Windows.Forms.MenuItem mnui_colorpalette_metro = new System.Windows.Forms.MenuItem("Metro");
                                System.Windows.Forms.MenuItem mnui_colorpalette_mixed = new System.Windows.Forms.MenuItem("Mixed");
                                System.Windows.Forms.MenuItem mnui_colorpalette_module = new System.Windows.Forms.MenuItem("Module");
                                System.Windows.Forms.MenuItem mnui_colorpalette_nature = new System.Windows.Forms.MenuItem("Nature Colors");
                                System.Windows.Forms.MenuItem mnui_colorpalette_north = new System.Windows.Forms.MenuItem("Northern Lights");
                                System.Windows.Forms.MenuItem mnui_colorpalette_office = new System.Windows.Forms.MenuItem("Office");
                                System.Windows.Forms.MenuItem mnui_colorpalette_opulent = new System.Windows.Forms.MenuItem("Opulent");
                                System.Windows.Forms.MenuItem mnui_colorpalette_oriel = new System.Windows.Forms.MenuItem("Oriel");
                                System.Windows.Forms.MenuItem mnui_colorpalette_origin = new System.Windows.Forms.MenuItem("Origin");
                                System.Windows.Forms.MenuItem mnui_colorpalette_paper = new System.Windows.Forms.MenuItem("Paper");
                                System.Windows.Forms.MenuItem mnui_colorpalette_pastel = new System.Windows.Forms.MenuItem("Pastel Kit");
                                System.Windows.Forms.MenuItem mnui_colorpalette_solstice = new System.Windows.Forms.MenuItem("Solstice");
                                System.Windows.Forms.MenuItem mnui_colorpalette_technic = new System.Windows.Forms.MenuItem("Technic");
                                System.Windows.Forms.MenuItem mnui_colorpalette_terra = new System.Windows.Forms.MenuItem("Terracotta Pie");
                                System.Windows.Forms.MenuItem mnui_colorpalette_trees = new System.Windows.Forms.MenuItem("The Trees");
                                System.Windows.Forms.MenuItem mnui_colorpalette_trek = new System.Windows.Forms.MenuItem("Trek");
                                System.Windows.Forms.MenuItem mnui_colorpalette_urban = new System.Windows.Forms.MenuItem("Urban");
                                System.Windows.Forms.MenuItem mnui_colorpalette_verve = new System.Windows.Forms.MenuItem("Verve");


                                // Each leaf item is wired to exactly one handler. The parent items
                                // mnui_labelview, mnui_exporttofile, mnui_exporttofile_img and
                                // mnui_colorpalette get no Click handler because they only open
                                // their submenus.
                                mnui_label.Click += new System.EventHandler(this.mnui_label_Click);
                                mnui_marker.Click += new System.EventHandler(this.mnui_marker_Click);

                                mnui_clipboard.Click += new System.EventHandler(this.mnui_clipboard_Click);

                                // The four document formats each have their own handler. All of
                                // them call trend.ExportTo with a different dialog title, filter
                                // and format kind.
                                mnui_exporttofile_pdf.Click += new System.EventHandler(this.mnui_pdf_Click);
                                mnui_exporttofile_excel.Click += new System.EventHandler(this.mnui_excel_Click);
                                mnui_exporttofile_html.Click += new System.EventHandler(this.mnui_html_Click);
                                mnui_exporttofile_mht.Click += new System.EventHandler(this.mnui_mht_Click);

                                // The image handlers pass an ImageFormat along with the IMAGE
                                // kind. The document handlers pass null for that argument.
                                mnui_exporttofile_img_bmp.Click += new System.EventHandler(this.mnui_img_bmp_Click);
                                mnui_exporttofile_img_gif.Click += new System.EventHandler(this.mnui_img_gif_Click);
                                mnui_exporttofile_img_jpeg.Click += new System.EventHandler(this.mnui_img_jpeg_Click);
                                mnui_exporttofile_img_png.Click += new System.EventHandler(this.mnui_img_png_Click);
                                mnui_exporttofile_img_tiff.Click += new System.EventHandler(this.mnui_img_tiff_Click);

                                // These three items select what the point labels show: arguments
                                // and values together, arguments only, or values only.
                                mnui_labelviewboth.Click += new System.EventHandler(this.mnui_labelviewboth_Click);
                                mnui_labelargument.Click += new System.EventHandler(this.mnui_labelargument_Click);
                                mnui_labelvalue.Click += new System.EventHandler(this.mnui_labelvalue_Click);

                                mnui_colorpalette_cham.Click += new System.EventHandler(this.mnui_colp_cham_Click);
                                mnui_colorpalette_inafog.Click += new System.EventHandler(this.mnui_colp_inafog_Click);
                                mnui_colorpalette_nature.Click += new System.EventHandler(this.mnui_colp_nature_Click);
                                mnui_colorpalette_north.Click += new System.EventHandler(this.mnui_colp_north_Click);
                                mnui_colorpalette_pastel.Click += new System.EventHandler(this.mnui_colp_pastel_Click);
                                mnui_colorpalette_terra.Click += new System.EventHandler(this.mnui_colp_terra_Click);
                                mnui_colorpalette_trees.Click += new System.EventHandler(this.mnui_colp_trees_Click);

                                mnui_colorpalette_apex.Click += new System.EventHandler(this.mnui_colp_apex_Click);
                                mnui_colorpalette_aspect.Click += new System.EventHandler(this.mnui_colp_aspect_Click);
                                mnui_colorpalette_bandw.Click += new System.EventHandler(this.mnui_colp_bandw_Click);
                                mnui_colorpalette_civic.Click += new System.EventHandler(this.mnui_colp_civic_Click);
                                mnui_colorpalette_conc.Click += new System.EventHandler(this.mnui_colp_conc_Click);
                                mnui_colorpalette_equity.Click += new System.EventHandler(this.mnui_colp_equity_Click);
                                mnui_colorpalette_flow.Click += new System.EventHandler(this.mnui_colp_flow_Click);
                                mnui_colorpalette_foundry.Click += new System.EventHandler(this.mnui_colp_foundry_Click);
                                mnui_colorpalette_grayscale.Click += new System.EventHandler(this.mnui_colp_grayscale_Click);
                                mnui_colorpalette_median.Click += new System.EventHandler(this.mnui_colp_median_Click);
                                mnui_colorpalette_metro.Click += new System.EventHandler(this.mnui_colp_metro_Click);
                                mnui_colorpalette_mixed.Click += new System.EventHandler(this.mnui_colp_mixed_Click);
                                mnui_colorpalette_module.Click += new System.EventHandler(this.mnui_colp_module_Click);
                                mnui_colorpalette_office.Click += new System.EventHandler(this.mnui_colp_office_Click);
                                mnui_colorpalette_opulent.Click += new System.EventHandler(this.mnui_colp_opulent_Click);
                                mnui_colorpalette_origin.Click += new System.EventHandler(this.mnui_colp_origin_Click);
                                mnui_colorpalette_oriel.Click += new System.EventHandler(this.mnui_colp_oriel_Click);
                                mnui_colorpalette_paper.Click += new System.EventHandler(this.mnui_colp_paper_Click);
                                mnui_colorpalette_solstice.Click += new System.EventHandler(this.mnui_colp_solstice_Click);
                                mnui_colorpalette_technic.Click += new System.EventHandler(this.mnui_colp_technic_Click);
                                mnui_colorpalette_trek.Click += new System.EventHandler(this.mnui_colp_trek_Click);
                                mnui_colorpalette_urban.Click += new System.EventHandler(this.mnui_colp_urban_Click);
                                mnui_colorpalette_verve.Click += new System.EventHandler(this.mnui_colp_verve_Click);


                                // The top-level items appear in the order they are added: marker,
                                // label, label view, export, palette, clipboard.
                                ctxmnu.MenuItems.Clear();
                                // Add the MenuItems to the ContextMenu.
                                ctxmnu.MenuItems.Add(mnui_marker);
                                ctxmnu.MenuItems.Add(mnui_label);
                                ctxmnu.MenuItems.Add(mnui_labelview);
                                ctxmnu.MenuItems.Add(mnui_exporttofile);
                                ctxmnu.MenuItems.Add(mnui_colorpalette);
                                ctxmnu.MenuItems.Add(mnui_clipboard);

                                //mnui_labelview
                                mnui_labelview.MenuItems.Add(mnui_labelviewboth);
                                // The label view submenu lists both, argument, value, which is the
                                // same order as the handlers wired above.
                                mnui_labelview.MenuItems.Add(mnui_labelargument);
                                mnui_labelview.MenuItems.Add(mnui_labelvalue);

                                //mnui_exporttofile
                                mnui_exporttofile.MenuItems.Add(mnui_exporttofile_pdf);
                                mnui_exporttofile.MenuItems.Add(mnui_exporttofile_excel);
                                mnui_exporttofile.MenuItems.Add(mnui_exporttofile_html);
                                mnui_exporttofile.MenuItems.Add(mnui_exporttofile_mht);
                                mnui_exporttofile.MenuItems.Add(mnui_exporttofile_img);
                                // The image formats form a third menu level, under export and then
                                // image.
                                mnui_exporttofile_img.MenuItems.Add(mnui_exporttofile_img_bmp);
                                mnui_exporttofile_img.MenuItems.Add(mnui_exporttofile_img_gif);
                                mnui_exporttofile_img.MenuItems.Add(mnui_exporttofile_img_jpeg);
                                mnui_exporttofile_img.MenuItems.Add(mnui_exporttofile_img_png);
                                mnui_exporttofile_img.MenuItems.Add(mnui_exporttofile_img_tiff);

                                //mnui_colorpalette
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_cham);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_inafog);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_nature);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_north);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_pastel);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_terra);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_trees);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_apex);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_aspect);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_bandw);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_cham);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_civic);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_conc);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_equity);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_flow);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_foundry);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_grayscale);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_inafog);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_median);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_metro);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_mixed);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_module);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_nature);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_north);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_office);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_opulent);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_oriel);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_origin);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_paper);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_pastel);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_solstice);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_technic);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_terra);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_trees);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_trek);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_urban);
                                mnui_colorpalette.MenuItems.Add(mnui_colorpalette_verve);

                                // The classic ContextMenu property is set on the chart control.
                                // This is separate from the ContextMenuStrip placed on the
                                // surrounding group box.
                                trend.ContextMenu = ctxmnu;

                                // DockStyle.Fill makes the chart take up the whole client area of
                                // the group box it is added to on the next line.
                                trend.Dock = DockStyle.Fill;

                                ((Control)pan_detpanel.Groups[i]).Controls.Add(trend);

                            }
                            else if (((Control)pan_detpanel.Groups[i]).Name == "GRP_TREND_NONCOORD")
                            {
                                // NonCoordTimeAxe fills the chart from the form DataSet's
                                // t161tilstander_verdi table for this object and variant.
                                DataSet ds = FormDataSet;
                                maledatachart = new cJTMaledataChart(formactiveconn);
                                s_ret = maledatachart.NonCoordTimeAxe(ref ds, "t161tilstander_verdi", FormObjectID, FormObjectVariant);
                                // A non-OK status becomes a DatabaseException. That leaves the
                                // group loop at once, so later groups and the AVLESNINGER grid
                                // hook below are skipped for this form.
                                if (s_ret != "OK")
                                {
                                    throw new DatabaseManager.DatabaseException(s_ret);
                                }

                                maledatachart.Dock = DockStyle.Fill;
                                ((Control)pan_detpanel.Groups[i]).Controls.Add(maledatachart);
                            }
                            else if (((Control)pan_detpanel.Groups[i]).Name == "GRP_TREND_COORD")
                            {
                                // Recomputes the deformation series into the shared chartdata
                                // table, then builds the chart from that table. s_date receives
                                // the newest reading date as text.
                                string s_date = String.Empty;

                                // Settes standard til å vise alle verdier det siste ti året
                                string s_years = cStartData.GetJTParameter("DefaultLastYears");
                                // i_years keeps 10 when DefaultLastYears is null or blank. A
                                // non-numeric parameter makes Convert.ToInt32 throw, which ends
                                // SetDetPanel through the general catch.
                                int i_years = 10;

                                // Maksimum dato.
                                DateTime dt_max;

                                // Initialisering av datasetet som inneholder utsnitt fra spesifikke måledata.
                                DataSet ds = new DataSet();

                                // The window ends at the newest reading, not today. If there are
                                // no readings, s_date does not parse, no deformation series are
                                // calculated, and the chart is built below from the emptied
                                // chartdata.
                                s_ret = formactiveconn.GetText("select " + isyDBC.isyDateToString("max(avlest_dato)") + 
                                    " from t161tilstander_verdi where tilst_objectid = " + FormObjectID, ref s_date);
                                    // A failed date lookup is thrown as a plain Exception, so its
                                    // text is shown through exc.Message rather than
                                    // DatabaseMessage.
                                    if (s_ret != "OK")
                                    {
                                        throw new Exception(s_ret);
                                    }

                                    // Tidsserien slettes først hvis trendkurven skal rekalkuleres.
                                    string s_sql = "delete from chartdata";
                                    // The delete has no object filter, so every row of chartdata
                                    // is removed before the series for this point are
                                    // recalculated.
                                    formactiveconn.NewDeleteCommand(s_sql);
                                    int i_recseff = 0;
                                    s_ret = formactiveconn.ExecuteDeleteSQL(ref i_recseff);

                                    // If the delete fails, SetDetPanel stops before any
                                    // calculation and before the chart for this group is built.
                                    if (s_ret != "OK")
                                    {
                                        throw new DatabaseManager.DatabaseException(s_ret);
                                    }

                                    // dt_max, the newest reading date, becomes the end of the
                                    // window. An empty or unparsable s_date skips the whole
                                    // calculation block.
                                    if (DateTime.TryParse(s_date, out dt_max))
                                    {
                                        if ( (s_years != null) && (s_years.Trim() != String.Empty) )
                                        {
                                            i_years = Convert.ToInt32(s_years);
                                        }
 
                                        // Minumum dato.
                                        int i_miny = dt_max.Year - i_years;

                                        // Eksakt dato.
                                        DateTime dt_min = new DateTime(i_miny, DateTime.Today.Month, Math.Min(DateTime.Today.Day, DateTime.DaysInMonth(i_miny, DateTime.Today.Month)));

                                        DataTable mtable = new DataTable();
                                        DataTable dtable = new DataTable();
                                        string s_utsobjid = String.Empty;

                                        // The uts_objectid of this point's t160tilstander row is
                                        // read as text. It is then passed to each of the three
                                        // calculations.
                                        s_ret = formactiveconn.GetText("select " + isyDBC.isyNumberToString("uts_objectid") +
                                            " from t160tilstander where objectid = " + FormObjectID, ref s_utsobjid);
                                        if (s_ret != "OK")
                                        {
                                            throw new DatabaseManager.DatabaseException(s_ret);
                                        }

                                        // Loads the raw readings for the window into the local ds.
                                        // If loading fails, the helper has already shown a
                                        // message, and ds may then lack the chart table.
                                        GetMeasurePointDataForChart(formactiveconn, ref ds, FormObjectID, dt_min, dt_max);

                                        // mtable is the chart table just loaded and dtable starts
                                        // empty. Both are passed by reference to every
                                        // calculation, so each call works on what the previous
                                        // call left there.
                                        mtable = ds.Tables["t161tilstander_verdi_chart"];

                                        //Beregner måleserier for deformasjoner (normal, parallell og setning).
                                        cCalculateValues calculateValues = new FDVLib.cCalculateValues(formactiveconn);
                                        // The three calls differ only in the second argument and
                                        // in the series caption: Normal, Parallell or Setning. All
                                        // other arguments are passed as they stand.
                                        s_ret = calculateValues.CalculateAndInsertValues("", "1", "TRDF", FormObjectID, s_utsobjid, "Normal", "0", "0", "0", "0", "0", "N", "", "Ci", ref mtable, ref dtable);
                                        s_ret = calculateValues.CalculateAndInsertValues("", "2", "TRDF", FormObjectID, s_utsobjid, "Parallell", "0", "0", "0", "0", "0", "N", "", "Ci", ref mtable, ref dtable);
                                        s_ret = calculateValues.CalculateAndInsertValues("", "3", "TRDF", FormObjectID, s_utsobjid, "Setning", "0", "0", "0", "0", "0", "N", "", "Ci", ref mtable, ref dtable);
                                        if (s_ret != "OK")
                                        {
                                            throw new Exception(s_ret);
                                        }
                                    }

                                // A new chart is built whether or not series were calculated. It
                                // shows whatever chartdata holds after the delete and the
                                // calculations above.
                                maledatachart = new cJTMaledataChart(formactiveconn);

                                // The arguments are passed as they stand: true, the TRDF code also
                                // used in the calculations, an empty string, N and 1.
                                s_ret = maledatachart.BuildChartFromChartdata(true, "TRDF", "", "N", 1);
                                if (s_ret != "OK")
                                {
                                    throw new Exception(s_ret);
                                }


                                maledatachart.Dock = DockStyle.Fill;
                                ((Control)pan_detpanel.Groups[i]).Controls.Add(maledatachart);
                            }
                        }
                    }

                    // This loop runs even when the panel has no groups. Only a grid whose Name in
                    // upper case is AVLESNINGER gets the toolbar hook; if several match,
                    // det_readings ends on the last one and each gets the handler.
                    for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                    {
                        if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "AVLESNINGER")
                        {
                            det_readings = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                            det_readings.jttoolbarclicked += new System.EventHandler(det_js_jttoolbarclicked);
                        }
                    }
                }
            }
            catch (DatabaseManager.DatabaseException exc)
            {
                cUserMessage.ShowMessage(exc.DatabaseMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }

            // The catches above leave b_ret unchanged, so the returned value reflects only
            // base.SetDetPanel.
            return b_ret;
        }

        /// <summary>
        /// Copies the trend chart to the clipboard. Like every chart menu handler, it sends an
        /// Escape keystroke to the active window after the action, even when trend is null.
        /// </summary>
        private void mnui_clipboard_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.CopyToClipboard();
            }
            SendKeys.Send("{ESC}");
        }

        /// <summary>
        /// Switches the point markers of the trend series on or off.
        /// </summary>
        private void mnui_marker_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.MarkerOnOff();
            }
            SendKeys.Send("{ESC}");
        }

        /// <summary>
        /// Switches the point labels on the trend on or off.
        /// </summary>
        private void mnui_label_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.MarkerLabelOnOff();
            }
            SendKeys.Send("{ESC}");
        }

        /// <summary>
        /// Each palette handler passes its menu caption to ChangePalette, and the same null check
        /// and Escape pattern repeats for every palette below.
        /// </summary>
        private void mnui_colp_verve_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Verve");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_urban_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Urban");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_trek_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Trek");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_technic_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Technic");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_solstice_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Solstice");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_paper_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Paper");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_origin_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Origin");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_oriel_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Oriel");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_opulent_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Opulent");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_office_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Office");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_module_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Module");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_mixed_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Mixed");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_metro_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Metro");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_median_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Median");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_grayscale_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Grayscale");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_foundry_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Foundry");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_flow_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Flow");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_equity_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Equity");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_conc_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Concourse");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_civic_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Civic");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_bandw_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                // The argument here contains spaces, exactly like its menu caption. The same holds
                // for Northern Lights, The Trees, Terracotta Pie, Pastel Kit, Nature Colors and In
                // A Fog.
                trend.ChangePalette("Black and White");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_aspect_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Aspect");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_apex_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Apex");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_north_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Northern Lights");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_trees_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("The Trees");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_terra_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Terracotta Pie");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_pastel_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Pastel Kit");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_nature_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Nature Colors");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_inafog_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("In A Fog");
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_colp_cham_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ChangePalette("Chameleon");
            }
            SendKeys.Send("{ESC}");
        }


        /// <summary>
        /// Point labels show values only. The next two handlers select arguments only, or both
        /// arguments and values.
        /// </summary>
        private void mnui_labelvalue_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.LabelValues();
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_labelargument_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.LabelArgument();
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_labelviewboth_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.LabelArgumentAndValues();
            }
            SendKeys.Send("{ESC}");
        }

        /// <summary>
        /// ExportTo receives a dialog title, a file filter in the SaveFileDialog
        /// description|pattern form, a format kind, and for the IMAGE kind an ImageFormat. The
        /// other kinds pass null for the format.
        /// </summary>
        private void mnui_img_tiff_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ExportTo("Tag Image File",
                    "Tag Image File (*.tif;*.tiff)|*.tif;*.tiff",
                    "IMAGE", System.Drawing.Imaging.ImageFormat.Tiff);
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_img_png_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ExportTo("Portable Network Graphics", 
                    "Portable Network Graphics (*.png)|*.png",
                    "IMAGE", System.Drawing.Imaging.ImageFormat.Png);
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_img_jpeg_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ExportTo("JPEG-format", 
                    "JPEG-format (*.jpg;*.jpeg;*.jfif;*.jpe)|*.jpg;*.jpeg;*.jfif;*.jpe",
                    "IMAGE", System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_img_gif_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ExportTo("Graphics Interchange Format", 
                    "Graphics Interchange Format (*.gif)|*.gif",
                    "IMAGE", System.Drawing.Imaging.ImageFormat.Gif);
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_img_bmp_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ExportTo("Windows Bitmap", 
                    "Tag Image File (*.bmp;*.dib)|*.bmp;*.dib",
                    "IMAGE", System.Drawing.Imaging.ImageFormat.Bmp);
            }
            SendKeys.Send("{ESC}");
        }
        /// <summary>
        /// Document exports use the kinds MHT, HTML, XLS, XLSX and PDF with no image format.
        /// </summary>
        private void mnui_mht_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ExportTo("MHT Document", 
                    "MHT Documents (*.mht)|*.mht",
                    "MHT", null);
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_html_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ExportTo("HTML Document", 
                    "HTML Documents (*.htm; *.html)|*.htm; *.html",
                    "HTML", null);
            }
            SendKeys.Send("{ESC}");
        }
        /// <summary>
        /// Only the XLS and XLSX settings of ExcelExtension are handled. With any other value
        /// nothing is exported, yet Escape is still sent.
        /// </summary>
        private void mnui_excel_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                if (FDVLib.cStartData.ExcelExtension == "XLS")
                {
                    trend.ExportTo("XLS Document", 
                        "XLS Documents (*.xls)|*.xls",
                        "XLS", null);
                }
                else if (FDVLib.cStartData.ExcelExtension == "XLSX")
                {
                    trend.ExportTo("XLSX Document", 
                        "XLSX Documents (*.xlsx)|*.xlsx",
                        "XLSX", null);
                }
            }
            SendKeys.Send("{ESC}");
        }
        private void mnui_pdf_Click(object sender, System.EventArgs e)
        {
            if (trend != null)
            {
                trend.ExportTo("PDF Document", 
                    "PDF Documents (*.pdf)|*.pdf",
                    "PDF", null);
            }
            SendKeys.Send("{ESC}");
        }
        /// <summary>
        /// Print handler for the group box menu. Zoom size mode scales the chart to the page before
        /// the preview opens. Unlike the chart menu handlers, no Escape is sent here.
        /// </summary>
        private void it_Click(object sender, EventArgs e)
        {
            if (trend != null)
            {
                trend.OptionsPrint.SizeMode = PrintSizeMode.Zoom;
                trend.ShowPrintPreview();
            }
        }

        /// <summary>
        /// Event handler. Called by the toolbar of the readings grid.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void det_js_jttoolbarclicked(object sender, System.EventArgs e)
        {
            // cJTEventArgs carries the toolbar action name. Only ExportToExcel and
            // ExportDefToExcel are handled, and other events do nothing; an EventArgs of any other
            // type makes the cast throw.
            if (((cJTEventArgs)e).EventType == "ExportToExcel")
            {
                System.Windows.Forms.SaveFileDialog SaveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
                // The filter follows ExcelExtension. With any other setting the dialog gets no
                // filter, and FilterIndex 1 refers to the first pair when a filter exists.
                if (FDVLib.cStartData.ExcelExtension == "XLS")
                {
                    SaveFileDialog1.Filter = "excel files (*.xls)|*.xls|All files (*.*)|*.*";
                }
                else if (FDVLib.cStartData.ExcelExtension == "XLSX")
                {
                    SaveFileDialog1.Filter = "excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
                }
                SaveFileDialog1.FilterIndex = 1;
                SaveFileDialog1.RestoreDirectory = true;
                // Nothing is exported when the user cancels, but the dialog is still disposed
                // below.
                if (SaveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    string connectionPath = SaveFileDialog1.FileName;
                    // Uses a new PrintingSystem per export. The link prints det_readings with the
                    // header produced by printableComponentLink1_CreateReportHeaderArea; that
                    // handler must be attached before CreateDocument, which raises the header
                    // event.
                    PrintableComponentLink printableComponentLink1 = new PrintableComponentLink(new PrintingSystem());
                    printableComponentLink1.Component = det_readings;

                    printableComponentLink1.CreateReportHeaderArea += new
                        CreateAreaEventHandler(this.printableComponentLink1_CreateReportHeaderArea);

                    printableComponentLink1.CreateDocument();
                    // The export format is chosen from the ExcelExtension setting again, not from
                    // the name the user typed. A file named with an .xlsx extension still gets XLS
                    // content when the setting is XLS.
                    if (FDVLib.cStartData.ExcelExtension == "XLS")
                    {
                        printableComponentLink1.PrintingSystem.ExportToXls(connectionPath);
                    }
                    else if (FDVLib.cStartData.ExcelExtension == "XLSX")
                    {
                        printableComponentLink1.PrintingSystem.ExportToXlsx(connectionPath);
                    }
                }
                SaveFileDialog1.Dispose();
                SaveFileDialog1 = null;
            }
            else if (((cJTEventArgs)e).EventType == "ExportDefToExcel")
            {
                // Builds a grid inside an XtraForm that is not shown here and serves only as the
                // printable source for the calculated report. The grid is kept in the field so
                // btn_xls_Click can reach it.
                grid = new GridControl();
                GridView view = new GridView();
                // With ColumnAutoWidth off, the columns keep their own widths in the export
                // instead of being squeezed to the view width.
                view.OptionsView.ColumnAutoWidth = false;
                grid.MainView = view;

                DataSet dsToClientCalcced = new DataSet();
                cCalculateValues calculateValues = new FDVLib.cCalculateValues(formactiveconn);
                // DeformationReportForOneBolt fills dsToClientCalcced for this object and its
                // parent. A non-OK status is shown and the export stops before any file dialog
                // opens.
                string s_reportstatus = calculateValues.DeformationReportForOneBolt(FormObjectID, FormParent.ToString(), ref dsToClientCalcced);
                if (s_reportstatus != "OK")
                {
                    cUserMessage.ShowMessage(s_reportstatus);
                    return;
                }

                grid.DataSource = dsToClientCalcced;

                // Columns are renamed to their display headings before the DataMember is set, so
                // the view builds its columns from these names. A missing source column makes the
                // indexer return null and the rename throw out of this handler.
                dsToClientCalcced.Tables["t161tilstander_verdi"].Columns["AVLEST_DATO"].ColumnName
                        = FDVLib.cJTApplicationText.GetUserMessage("DATO");
                // The coordinate and delta columns get (m) appended. The RADIAL, TANGENTIAL and
                // SETLEMENT headings come from the application text table.
                dsToClientCalcced.Tables["t161tilstander_verdi"].Columns["X_VERDI"].ColumnName = "X(m)";
                dsToClientCalcced.Tables["t161tilstander_verdi"].Columns["Y_VERDI"].ColumnName = "Y(m)";
                dsToClientCalcced.Tables["t161tilstander_verdi"].Columns["Z_VERDI"].ColumnName = "Z(m)";
                dsToClientCalcced.Tables["t161tilstander_verdi"].Columns["DELTAX"].ColumnName
                    = FDVLib.cJTApplicationText.GetUserMessage("RADIAL") + "(m)";
                dsToClientCalcced.Tables["t161tilstander_verdi"].Columns["DELTAY"].ColumnName
                    = FDVLib.cJTApplicationText.GetUserMessage("TANGENTIAL") + "(m)";
                dsToClientCalcced.Tables["t161tilstander_verdi"].Columns["SETNING"].ColumnName
                    = FDVLib.cJTApplicationText.GetUserMessage("SETLEMENT") + "(m)";

                grid.DataMember = "t161tilstander_verdi";
                // The grid is docked into a fresh XtraForm so it has a parent container when the
                // printing link renders it.
                grid.Dock = DockStyle.Fill;
                XtraForm FormToWriteTo = new XtraForm();
                FormToWriteTo.Controls.Add(grid);

                System.Windows.Forms.SaveFileDialog SaveFileDialog1 = new System.Windows.Forms.SaveFileDialog();

                if (FDVLib.cStartData.ExcelExtension == "XLS")
                {
                    SaveFileDialog1.Filter = "excel files (*.xls)|*.xls|All files (*.*)|*.*";
                }
                else if (FDVLib.cStartData.ExcelExtension == "XLSX")
                {
                    SaveFileDialog1.Filter = "excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
                }
                SaveFileDialog1.FilterIndex = 1;
                SaveFileDialog1.RestoreDirectory = true;
                if (SaveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    string sFileName = SaveFileDialog1.FileName;

                    // A CompositeLink holds the grid's link. CreateDocument renders the document
                    // once, and the header area of pcLink1 is drawn by
                    // printableComponentLink1_CreateReportHeaderArea2.
                    PrintingSystem ps = new PrintingSystem();
                    CompositeLink link = new CompositeLink(ps);

                    PrintableComponentLink pcLink1 = new PrintableComponentLink();
                    pcLink1.Component = grid;

                    link.Links.Add(pcLink1);

                    pcLink1.CreateReportHeaderArea += new
                        CreateAreaEventHandler(this.printableComponentLink1_CreateReportHeaderArea2);

                    link.CreateDocument();

                    // The file is written only when it is neither open elsewhere nor read-only.
                    // Each refusal shows its own message under the form title.
                    if (!cFunctions.ReturnIsFileOpen(sFileName))
                    {
                        if (!cFunctions.ReturnIsFileReadOnly(sFileName))
                        {
                            if (FDVLib.cStartData.ExcelExtension == "XLS")
                            {
                                // The export goes through pcLink1.PrintingSystem after the
                                // composite document has been created, and the format again
                                // follows the ExcelExtension setting.
                                pcLink1.PrintingSystem.ExportToXls(sFileName);
                            }
                            else if (FDVLib.cStartData.ExcelExtension == "XLSX")
                            {
                                pcLink1.PrintingSystem.ExportToXlsx(sFileName);
                            }
                        }
                        else
                        {
                            cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("FILEISREADONLY"), cStartData.JTFormTitle);
                        }
                    }
                    else
                    {
                        cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("FILEISOPEN"), cStartData.JTFormTitle);
                    }

                }
                // The dialog is disposed on every path through this branch, whether the user
                // confirmed or cancelled.
                SaveFileDialog1.Dispose();
                SaveFileDialog1 = null;
            }
        }

        /// <summary>
        /// Draws a three-line header with the dam, the dam part and the bolt number. Each line has
        /// a bold caption in a 220-unit left column and an italic value filling the rest of the
        /// page width; the lines start at y 0, 20 and 40.
        /// </summary>
        void printableComponentLink1_CreateReportHeaderArea2(object sender, CreateAreaEventArgs e)
        {
            try
            {
                string s_parent = String.Empty;
                // The dam is the parent of FormParent in utstyr. isyNvl turns a null parent_objid
                // into 0 before EquipmentName looks it up.
                string s_ret = formactiveconn.GetText("select " + isyDBC.isyNvl("parent_objid", "0") + " from utstyr where objid = " + FormParent.ToString(), ref s_parent);
                if (s_ret != "OK")
                {
                    throw new DatabaseManager.DatabaseException(s_ret);
                }

                // Create header
                string s_txt1 = "Deformasjonsmålinger for dam: ";
                string s_txt2 = cCommonSQL.EquipmentName(formactiveconn, s_parent, false, true);
                string s_txt5 = "Damdel : ";
                // The location and the condition name come from cCondition helpers, which query
                // the same connection for FormObjectID.
                string s_txt6 = cCondition.GetLocation(formactiveconn, FormObjectID);
                string s_txt3 = "Boltnummer : ";
                string s_txt4 = cCondition.GetCondName(formactiveconn, FormObjectID, false);

                // i_jumppos is both the width of the caption column and the x position where the
                // value column begins.
                int i_jumppos = 220;

                // Centre alignment applies to every string drawn below, so captions and values are
                // centred within their own rectangles.
                e.Graph.StringFormat = new BrickStringFormat(StringAlignment.Center);
                e.Graph.Font = new Font("Tahoma", 10, FontStyle.Bold);
                RectangleF rect = new RectangleF(0, 0, i_jumppos, 20);
                e.Graph.DrawString(s_txt1, Color.Black, rect, DevExpress.XtraPrinting.BorderSide.None);

                e.Graph.Font = new Font("Tahoma", 10, FontStyle.Italic);
                // The value rectangle spans from i_jumppos to the right edge, so its width is
                // ClientPageSize.Width minus 220.
                RectangleF rect2 = new RectangleF(i_jumppos, 0, e.Graph.ClientPageSize.Width - i_jumppos, 20);
                e.Graph.DrawString(s_txt2, Color.Black, rect2, DevExpress.XtraPrinting.BorderSide.None);

                e.Graph.Font = new Font("Tahoma", 10, FontStyle.Bold);
                RectangleF rect3 = new RectangleF(0, 20, i_jumppos, 20);
                e.Graph.DrawString(s_txt5, Color.Black, rect3, DevExpress.XtraPrinting.BorderSide.None);

                e.Graph.Font = new Font("Tahoma", 10, FontStyle.Italic);
                RectangleF rect4 = new RectangleF(i_jumppos, 20, e.Graph.ClientPageSize.Width - i_jumppos, 20);
                e.Graph.DrawString(s_txt6, Color.Black, rect4, DevExpress.XtraPrinting.BorderSide.None);

                e.Graph.Font = new Font("Tahoma", 10, FontStyle.Bold);
                RectangleF rect5 = new RectangleF(0, 40, i_jumppos, 20);
                e.Graph.DrawString(s_txt3, Color.Black, rect5, DevExpress.XtraPrinting.BorderSide.None);

                e.Graph.Font = new Font("Tahoma", 10, FontStyle.Italic);
                RectangleF rect6 = new RectangleF(i_jumppos, 40, e.Graph.ClientPageSize.Width - i_jumppos, 20);
                e.Graph.DrawString(s_txt4, Color.Black, rect6, DevExpress.XtraPrinting.BorderSide.None);
            }
            catch (DatabaseManager.DatabaseException exc)
            {
                // Errors here only show a message. The export carries on with whatever part of the
                // header was drawn before the failure.
                cUserMessage.ShowMessage(exc.DatabaseMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
        }

        /// <summary>
        /// Exports the grid field that the ExportDefToExcel branch builds. It writes straight from
        /// the grid rather than through a printing link, so no report header is added.
        /// </summary>
        private void btn_xls_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.SaveFileDialog SaveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            if (FDVLib.cStartData.ExcelExtension == "XLS")
            {
                SaveFileDialog1.Filter = "excel files (*.xls)|*.xls|All files (*.*)|*.*";
            }
            else if (FDVLib.cStartData.ExcelExtension == "XLSX")
            {
                SaveFileDialog1.Filter = "excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
            }
            SaveFileDialog1.FilterIndex = 1;
            SaveFileDialog1.RestoreDirectory = true;
            if (SaveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string connectionPath = SaveFileDialog1.FileName;
                if (FDVLib.cStartData.ExcelExtension == "XLS")
                {
                    grid.ExportToXls(connectionPath);
                }
                else if (FDVLib.cStartData.ExcelExtension == "XLSX")
                {
                    grid.ExportToXlsx(connectionPath);
                }
            }
            SaveFileDialog1.Dispose();
            SaveFileDialog1 = null;
        }

		/// <summary>
		/// Header for the readings-grid export: the location and the condition name on two lines,
		/// centred in bold 14-point Tahoma across the full page width in a box 70 units high.
		/// </summary>
		void printableComponentLink1_CreateReportHeaderArea(object sender, DevExpress.XtraPrinting.CreateAreaEventArgs e)
		{
            string s_text = cCondition.GetLocation(formactiveconn, FormObjectID) + "\r\n" + cCondition.GetCondName(formactiveconn, FormObjectID, false);

            e.Graph.StringFormat = new BrickStringFormat(StringAlignment.Center);
			e.Graph.Font = new Font("Tahoma", 14, FontStyle.Bold);
			RectangleF rect = new RectangleF(0, 0, e.Graph.ClientPageSize.Width, 70);
            e.Graph.DrawString(s_text, Color.Black, rect, DevExpress.XtraPrinting.BorderSide.None);
		}

        /// <summary>
        /// Gets data for one specified object
        /// </summary>
        public override bool GetData(string s_nodecode)
        {
            // Loads through the base first. The variant below is then set from the condition type
            // whether or not base.GetData succeeded.
            bool b_ret = base.GetData(s_nodecode);

            int i_level = 0;

            // GetCondType returns a type code and sets i_level. Code D splits on level -3 into
            // SJEKK or EGEND, C maps to TEKST, N maps to NUMBER, and any other code is used
            // unchanged as the variant.
            string s_condtype = cCondition.GetCondType(formactiveconn, FormObjectID, ref i_level);
            if (s_condtype == "D")
            {
                if (i_level == -3)
                {
                    FormObjectVariant = "SJEKK";
                }
                else
                {
                    FormObjectVariant = "EGEND";
                }
            }
            else if (s_condtype == "C")
            {
                FormObjectVariant = "TEKST";
            }
            else if (s_condtype == "N")
            {
                FormObjectVariant = "NUMBER";
            }
            else
            {
                FormObjectVariant = s_condtype;
            }

            // When the panel exists, its special combo boxes are pointed at the newly loaded
            // object id.
            if ((pan_detpanel != null))
            {
                for (int i = 0; i < pan_detpanel.SpecialComboBoxes.Count; i++)
                {
                    ((cJTPopupContainerEdit)pan_detpanel.SpecialComboBoxes[i]).SetObjId(FormObjectID);
                }
            }

            // Only the trend chart refreshes here. A cJTMaledataChart built in SetDetPanel is not
            // rebuilt by GetData.
            if (trend != null)
            {
                trend.RefreshData();
            }

            return b_ret;
        }

        /// <summary>
        /// Execute saving either new or existing row.
        /// Some fields are validated, others are only formated if needed.
        /// Possible calculated fields are calculated if defined to be calculated 
        /// by this saving event. The default value for calculation is to do so.
        /// Some relation is updated if content has changed.
        /// Problems are handled by cUserMessages.
        /// </summary>
        /// <returns>
        /// True if OK
        /// False if not OK
        /// </returns>
        public override bool Save()
        {
            bool b_return = true;
            string s_return = "OK";
            // b_transaction records whether a transaction is open, so the finally block knows
            // whether to roll back.
            bool b_transaction = false;

            try
            {
                // Saving is allowed when the user holds update privilege on jobordre or on utstyr.
                if (cStartData.CheckUpdatePriv("jobordre") || cStartData.CheckUpdatePriv("utstyr") || cStartData.CheckUpdatePriv("jobordre") && cStartData.CheckUpdatePriv("utstyr"))
                {
                    // Open transaction
                    formactiveconn.BeginTransaction();
                    b_transaction = true;
                    // base.Save runs inside the open transaction, and its result later decides
                    // whether to commit.
                    b_return = base.Save(false);
                    if ( dbval_object.DSObject.Tables["t161tilstander_verdi"] != null )
                    {
                        // CheckLimits may open the defect dialog for readings above their limits.
                        // Refresh means the user handled at least one, so the reading list and
                        // trend are reloaded and the status is set back to OK before the error
                        // check.
                        s_return = CheckLimits(formactiveconn, dbval_object, "t161tilstander_verdi");
                        if (s_return == "Refresh")
                        {
                           ((FDVSQL.cCondition)dbval_object).RefreshReadingList();
                            if (trend != null)
                            {
                                trend.RefreshData();
                            }
                            s_return = "OK";
                        }
                        if (s_return != "OK")
                        {
                            // Any other text from CheckLimits aborts the save. The catch shows it
                            // unless the message is Cancel, which fails silently.
                            throw new DatabaseManager.DatabaseException(s_return);
                        }
                    }

                    // Commit and AcceptChanges happen only when base.Save reported success. When
                    // it fails, the transaction opened above is rolled back below.
                    if (b_return)
                    {                        
                        formactiveconn.Commit();
                        b_transaction = false;
                        // AcceptChanges after the commit marks the in-memory rows as unchanged, so
                        // a later Save does not send them again.
                        dbval_object.DSObject.AcceptChanges();                                                
						if ( b_return )
						{
							// Listeners are told about the save only after the commit has
							// succeeded.
							SendEventFormUpdated("Save");
						}
                    }
                }
                else
                {
                    // Without either privilege nothing is written, no transaction is opened, and
                    // Save returns false.
                    cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
                    b_return = false;
                }
            }
            catch (DatabaseManager.DatabaseException exc)
            {
                b_return = false;
                // A Cancel DatabaseException makes Save return false without showing any message.
                if (exc.DatabaseMessage != "Cancel")
                {
                    cUserMessage.ShowMessage(exc.DatabaseMessage);
                }
            }
            catch (Exception exc)
            {
                b_return = false;
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
                // b_transaction is true only between BeginTransaction and a successful Commit.
                // This rolls back after any exception or a false base.Save, and never after a
                // commit.
                if (b_transaction)
                {
                    formactiveconn.Rollback();
                }
            }

            return b_return;
        }

        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="conn">aktiv databasetilkobling</param>
        /// <param name="jtnode">Objektnode</param>
        /// <param name="s_category">Aktiv kategori (Mandatory)</param>
        /// <param name="s_objevent">Hendelse som skal utføres (New, Get, Show, default is Get)</param>
        public cConditionForm(DatabaseManager.DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent) 
            : base(conn, jtnode, s_category, s_objevent)
        {
            try
            {
                // The first three characters choose the path. New_Counter and New_Meter set a
                // variant and pass -1 or -2 to NewData, other New events pass 0, Get events load
                // FormObjectID, and any other event goes straight to SetDetPanel.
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
                    // A missing id and an unsuccessful load both raise DataNotFound, which the
                    // catch turns into a Dispose without any message.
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

                // SetDetPanel returns false only when the base panel setup failed, and the form is
                // then disposed.
                if (!SetDetPanel())
                {
                    Dispose();
                }
            }
            catch (DatabaseManager.DatabaseException exc)
            {
                cUserMessage.ShowMessage(exc.DatabaseMessage);
            }
            catch (Exception exc)
            {
                // Messages are matched as text. DataNotFound disposes silently, NoPrivilegies
                // disposes and sets CancelFormShow, and anything else is reported before
                // disposing; a DatabaseException is shown and the form is kept.
                if (exc.Message == "DataNotFound")
                {
                    Dispose();
                }
                else if (exc.Message == "NoPrivilegies")
                {
                    Dispose();
                    CancelFormShow = true;
                }
                else
                {
                    cUserMessage.ExceptionHandling(exc);
                    Dispose();
                }
            }
        }

        /// <summary>
        /// Sjekker om en målevariabel er over varslingsgrenser og håndterer brukerkommunikasjon og ev iverksetting av
        /// feilrapport og jobordre basert på brukervalg/brukerinput.
        /// </summary>
        /// <param name="conn">Database åpen tilkobling</param>
        /// <param name="dbval_object">Datasettet som holder informasjonen vi ønsker å inspisere og ev oppdatere</param>
        /// <param name="s_tablename">Tabellnavn i datasettet som det skal jobbes med</param>
        /// <returns>
        /// "OK" når ingenting er endret
        /// "Refresh" når en overskridelse er behandlet av bruker
        /// Ellers feilmelding
        /// </returns>
        public static string CheckLimits(DatabaseManager.DatabaseHandler conn, cObject dbval_object, string s_tablename)
        {
            // Returns OK when no dialog was confirmed, Refresh when at least one was, or the error
            // text otherwise. Once a dialog is confirmed, the result stays Refresh for the rest of
            // the loop, even if a later dialog is cancelled.
            string s_return = "OK";

            try
            {
                // Her sjekker vi ut om måledata ligger inne med verdi over grensene som er satt
                if (dbval_object != null && dbval_object.DSObject != null &&
                     dbval_object.DSObject.Tables[s_tablename] != null && dbval_object.DSObject.Tables[s_tablename].Rows.Count > 0)
                {
                    // Every row of the table is checked in order, so several defect dialogs can
                    // open one after another during one save.
                    for (int i = 0; i < dbval_object.DSObject.Tables[s_tablename].Rows.Count; i++)
                    {
                        // A row opens the dialog only when four tests hold: the point's action is
                        // not I, newvalue is not empty, no nyfeil_objectid is linked yet, and
                        // CheckValue reports OVERLIMIT for verdi. The && chain stops at the first
                        // failing test.
                        DataRow dr = dbval_object.DSObject.Tables[s_tablename].Rows[i];

                        // Sjekk at tilstanden om feil er behandlet
                        if (cCondition.GetAction(conn, dr["tilst_objectid"].ToString()) != "I" &&
                            dr["newvalue"].ToString().Length > 0 && dr["nyfeil_objectid"].ToString().Length == 0 &&
                            cCondition.CheckValue(conn, cFunctions.ObjectIdToString(dr["tilst_objectid"]),cFunctions.ObjectIdToString(dr["verdi"])) == "OVERLIMIT")
                        {
                            // Lagre posisjon i kategori for dette kallet slik at den kan benyttes til retur.
                            string s_xcat = dbval_object.ObjectCategory;

                            // Lagre posisjon i variant for dette kallet slik at den kan benyttes til retur.
                            string s_xvar = dbval_object.ObjectVariant;

                            // Lagre posisjon i nivå for dette kallet slik at den kan benyttes til retur.
                            int x_level = dbval_object.ObjectLevel;

                            // The dialog receives the row index and may change the category,
                            // variant and level of dbval_object. The values saved just above are
                            // restored after it closes, whatever the dialog result was.
                            cConditionDefectWindow dlgdefect = new cConditionDefectWindow(conn, dbval_object, s_tablename, i);
                            if (dlgdefect.ShowDialog() == DialogResult.OK)
                            {
                                // Melder skjermvinduet som inneholder målepunktoversikten at innholdet må oppdateres
                                // fordi et målepunkt har endret status.
                                s_return = "Refresh";
                            }

                            // Disposed explicitly because a form shown with ShowDialog is not
                            // disposed when it closes.
                            dlgdefect.Dispose();

                            // Reposisjonere posisjon i nivå for dette kallet slik at den kan benyttes til retur.
                            dbval_object.ObjectLevel = x_level;

                            // Reposisjonere posisjon i variant for dette kallet slik at den kan benyttes til retur.
                            dbval_object.ObjectVariant = s_xvar;
                            
                            // Reposisjonere posisjon i kategori for dette kallet slik at den kan benyttes til retur.
                            dbval_object.ObjectCategory = s_xcat;
                        }
                    }
                }
            }
            catch (DatabaseManager.DatabaseException exc)
            {
                // Errors become the returned text instead of an exception. Save turns any text
                // other than OK or Refresh into a DatabaseException.
                s_return = exc.DatabaseMessage;
            }
            catch (Exception exc)
            {
                s_return = exc.Message;
            }
            return s_return;
        }
    }
}
