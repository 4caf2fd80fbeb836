/*
 * Turns measurement rows into DevExpress charts: BuildChartFromChartdata reads a CHARTDATA table
 * through the cDBConn login, picks a branch by chart type code, and builds series, titles, axis
 * names, axis ranges, limit lines and a draggable image legend. The string and int properties are
 * shared settings that callers set before a build, and the branches and their helper methods read
 * them. Two draw handlers recolour and solid-fill points on each redraw, relying on the series
 * names the profile branches give. Build methods report errors as returned text, with "OK" meaning
 * success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Printing;
using JTDBConn;
using JTLib;

namespace JTCharts
{
    /// <summary>
    /// Keeps its settings in plain fields behind pass-through properties, and no setter checks its
    /// value. A numeric setting holding text the current culture cannot parse is only noticed when
    /// a build converts it, and then it comes back as the build's error message instead of an
    /// exception.
    /// </summary>
    public class cJTMaledataChart : ChartControl
    {
        /// <summary>
        /// Colour handed from one draw event to the next. It is set while a "new_primary_vmol" head
        /// series draws and copied onto each "primary_vmol" piece drawn after it, so it only has
        /// meaning during a redraw that has already passed a head. Until a head has drawn, it holds
        /// the empty Color value it was created with.
        /// </summary>
        private Color cl_marker = new Color();
        string s_x_axename = string.Empty;
        string s_y_axename = string.Empty;
        string s_z_axename = string.Empty;
        string s_y_sekaxename = string.Empty;
        string s_x_max = string.Empty;
        string s_y_max = string.Empty;
        string s_z_max = string.Empty;
        string s_y_sekmax = string.Empty;
        string s_x_min = string.Empty;
        string s_y_min = string.Empty;
        string s_z_min = string.Empty;
        string s_y_sekamin = string.Empty;
        /// <summary>
        /// Switches compared with "J" in the OPPR, PLAN and SNIT branch. One adds the dam outline
        /// series, and the other adds one profile series per distinct reading date. Any other
        /// value, including the empty default, leaves that part out.
        /// </summary>
        string s_damprofile = string.Empty;
        string s_sorter = string.Empty;
        string s_damprofilebetweendates = string.Empty;
        /// <summary>
        /// Passed to GetAxeName, where it is only written into the PLAN and SNIT title text; no
        /// code in this class scales any data by it.
        /// </summary>
        string s_malestakk = string.Empty;
        /// <summary>
        /// Limit texts for createLevel, drawn only when VISGRENSE is exactly "J". Each may use a
        /// comma or a dot as decimal separator, and the empty default draws no line because it
        /// fails to parse.
        /// </summary>
        string s_upperlimit = string.Empty;
        string s_lowerlimit = string.Empty;
        string s_visgrense = string.Empty;
        /// <summary>
        /// Year bounds and thinning step for the dated profiles. A year bound of 0 leaves that side
        /// of the date filter open, and an INTERVAL of 0 or less turns thinning off, so every dated
        /// profile stays visible.
        /// </summary>
        int i_profilefromyear = 0;
        int i_profiletoyear = 0;
        int i_interval = 0;
        /// <summary>
        /// Scroll and zoom switches for the X and Y axes. Each turns its feature on only when it is
        /// exactly "J". Any other value, the empty default included, switches the feature off each
        /// time a time-series or TRDF/RELS build runs.
        /// </summary>
        string s_scroll_xakse = string.Empty;
        string s_scroll_yakse = string.Empty;
        string s_zoom_xakse = string.Empty;
        string s_zoom_yakse = string.Empty;
        /// <summary>
        /// Codes for the X axis measure unit (H, D, W, M, Q, Y) and date format (LT, ST, LD, SD,
        /// GE, MD, MY, QY). An unknown or empty code leaves the diagram's current unit or format
        /// untouched.
        /// </summary>
        string s_enhet_tidsakse = string.Empty;
        string s_format_tidsxakse = string.Empty;
        /// <summary>
        /// The login that every query goes through. Only the constructor assigns it, so a null
        /// login makes the first query of a build throw inside that method's try block, and the
        /// error comes back as the returned message.
        /// </summary>
        private JTDBConn.cDBConn activeconn;

        public string FORMAT_TIDSAKSE
        {
            get { return s_format_tidsxakse; }
            set { s_format_tidsxakse = value; }
        }

        public string SCROLL_XAKSE
        {
            get { return s_scroll_xakse; }
            set { s_scroll_xakse = value; }
        }

        public string SCROLL_YAKSE
        {
            get { return s_scroll_yakse; }
            set { s_scroll_yakse = value; }
        }

        public string ZOOM_XAKSE
        {
            get { return s_zoom_xakse; }
            set { s_zoom_xakse = value; }
        }

        public string ZOOM_YAKSE
        {
            get { return s_zoom_yakse; }
            set { s_zoom_yakse = value; }
        }

        public string ENHET_TIDSAKSE
        {
            get { return s_enhet_tidsakse; }
            set { s_enhet_tidsakse = value; }
        }

        public string VISGRENSE
        {
            get { return s_visgrense; }
            set { s_visgrense = value; }
        }

        public string UPPERLIMIT
        {
            get { return s_upperlimit; }
            set { s_upperlimit = value; }
        }

        public string LOWERLIMIT
        {
            get { return s_lowerlimit; }
            set { s_lowerlimit = value; }
        }

        public string MALESTAKK
        {
            get { return s_malestakk; }
            set { s_malestakk = value; }
        }

        public string DAMPROFILE
        {
            get { return s_damprofile; }
            set { s_damprofile = value; }
        }

        /// <summary>
        /// If the from-year is above a non-zero to-year, the build shows a warning and then filters
        /// by the from-year alone.
        /// </summary>
        public int PROFILEFROMYEAR
        {
            get { return i_profilefromyear; }
            set { i_profilefromyear = value; }
        }

        public int PROFILETOYEAR
        {
            get { return i_profiletoyear; }
            set { i_profiletoyear = value; }
        }

        /// <summary>
        /// Also the step of the thinning window. A value of 0 or less skips both the firstYear
        /// query and the thinning.
        /// </summary>
        public int INTERVAL
        {
            get { return i_interval; }
            set { i_interval = value; }
        }

        public string DAMPROFILEBETWEENDATES
        {
            get { return s_damprofilebetweendates; }
            set { s_damprofilebetweendates = value; }
        }

        public string ORDERPROFILEBY
        {
            get { return s_sorter; }
            set { s_sorter = value; }
        }

        public string X_AXENAME
        {
            get { return s_x_axename; }
            set { s_x_axename = value; }
        }

        /// <summary>
        /// The min and max texts are compared with "0" as exact strings, so "0.0" or " 0" counts as
        /// a real limit of zero, while "0" paired with a "0" partner means no limit.
        /// </summary>
        public string X_AXEMIN
        {
            get { return s_x_min; }
            set { s_x_min = value; }
        }

        public string X_AXEMAX
        {
            get { return s_x_max; }
            set { s_x_max = value; }
        }

        public string Y_SEKAXENAME
        {
            get { return s_y_sekaxename; }
            set { s_y_sekaxename = value; }
        }

        public string Y_SEKAXEMIN
        {
            get { return s_y_sekamin; }
            set { s_y_sekamin = value; }
        }

        public string Y_SEKAXEMAX
        {
            get { return s_y_sekmax; }
            set { s_y_sekmax = value; }
        }

        public string Y_AXENAME
        {
            get { return s_y_axename; }
            set { s_y_axename = value; }
        }

        public string Y_AXEMIN
        {
            get { return s_y_min; }
            set { s_y_min = value; }
        }

        public string Y_AXEMAX
        {
            get { return s_y_max; }
            set { s_y_max = value; }
        }

        public string Z_AXENAME
        {
            get { return s_z_axename; }
            set { s_z_axename = value; }
        }

        public string Z_AXEMIN
        {
            get { return s_z_min; }
            set { s_z_min = value; }
        }

        public string Z_AXEMAX
        {
            get { return s_z_max; }
            set { s_z_max = value; }
        }

        /// <summary>
        /// Attaches both draw handlers once for the life of the control and stores the login. No
        /// query runs until a build method is called, so a newly made chart is empty.
        /// </summary>
        public cJTMaledataChart(JTDBConn.cDBConn conn)
            : base()
        {
            activeconn = conn;
            CustomDrawSeriesPoint += new CustomDrawSeriesPointEventHandler(cJTMaledataChart_CustomDrawSeriesPoint);
            CustomDrawSeries += new CustomDrawSeriesEventHandler(cJTMaledataChart_CustomDrawSeries);
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal; null becomes
        /// empty.
        /// </summary>
        private static string SqlText(string s_value)
        {
            if (s_value == null)
                return string.Empty;

            // Example: a'b becomes a''b, which an SQL string literal reads back as a'b. Every
            // query here that embeds a curve name, state id or localized text passes it through
            // this method.
            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Split profile segments keep one colour. Each "new_primary_vmol" series records its
        /// palette colour, and the "primary_vmol" pieces split from it are given that colour. This
        /// depends on the pieces being added right after their head series, so they draw after it.
        /// Series whose name contains "Level" are drawn black.
        /// </summary>
        void cJTMaledataChart_CustomDrawSeries(object sender, CustomDrawSeriesEventArgs e)
        {
            string s_series_name = e.Series.Name;

            // Names are compared exactly and case-sensitively. The dated profiles
            // ("damprofilebetween") and the time series ("primary", "primary2", "secondary") match
            // none of the three cases and keep their palette colours.
            if (s_series_name == "new_primary_vmol")
            {
                cl_marker = ((PointDrawOptions)e.SeriesDrawOptions).Color;
            }
            else if (s_series_name == "primary_vmol")
            {
                ((PointDrawOptions)e.SeriesDrawOptions).Color = cl_marker;
            }
            else if (s_series_name.IndexOf("Level") > -1)
            {
                ((PointDrawOptions)e.SeriesDrawOptions).Color = Color.Black;
            }
        }

        /// <summary>
        /// Makes point markers of every profile series (all names containing "_vmol") solid-filled.
        /// </summary>
        void cJTMaledataChart_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {
            string s_series_name = e.Series.Name;

            // IndexOf with a string is case-sensitive, so both "new_primary_vmol" and
            // "primary_vmol" match, while "damprofile" and "damprofilebetween" keep their default
            // marker fill.
            if (s_series_name.IndexOf("_vmol") > -1)
            {
                ((FillStyle2D)((PointDrawOptions)((CustomDrawSeriesEventArgs)e).SeriesDrawOptions).Marker.FillStyle).FillMode = DevExpress.XtraCharts.FillMode.Solid;
            }
        }

        /// <summary>
        /// Plots the readings of one state object from an already-loaded table as a line per
        /// tilst_objectid. It reads paramnr for the Y title and fits the axes to the last years of
        /// data. An empty table leaves the chart unchanged and returns "OK".
        /// </summary>
        public string NonCoordTimeAxe(ref DataSet ds, string s_tablename, string s_tilst, string s_condtype)
        {
            // Starts as "OK" and stays so when the table has no rows. Otherwise it ends as the
            // reply of the last step or as the first error text.
            string s_message = "OK";
            int i_paramnf = 0;
            string s_yaxe_title = string.Empty;

            try
            {
                // The table must already be in ds under s_tablename, because this method does not
                // load it. A missing name makes the table lookup return null, the row count then
                // throws, and the general catch turns that into text.
                if (ds.Tables[s_tablename].Rows.Count > 0)
                {
                    // A reply other than "OK" is rethrown as cDBException, so it leaves through
                    // the first catch with its JTMessage text, and the chart is not touched when
                    // the lookup fails.
                    s_message = activeconn.GetInteger("select paramnr from t160tilstander where objectid = '" + SqlText(s_tilst) + "'", ref i_paramnf);
                    if (s_message != "OK")
                    {
                        throw new JTDBConn.cDBException(s_message);
                    }

                    // Known paramnr codes -4 to -8 choose the Y title. Any other code, and -5,
                    // give an empty title.
                    if (i_paramnf == -4)
                    {
                        s_yaxe_title = "Lekkasje (l/s)";
                    }
                    else if (i_paramnf == -5)
                    {
                        s_yaxe_title = "";
                    }
                    else if (i_paramnf == -6)//Vannstand
                    {
                        s_yaxe_title = "Vannstand (m.o.h.)";
                    }
                    else if (i_paramnf == -7)//Nedbør
                    {
                        s_yaxe_title = "Nedbør (mm)";
                    }
                    else if (i_paramnf == -8)//Porepressure
                    {
                        s_yaxe_title = "Poretrykk (m.o.h.)";
                    }

                    // Binding with SeriesDataMember makes DevExpress create one series per
                    // distinct tilst_objectid from the template. avlest_dato is the DateTime
                    // argument and verdi is the value, and the Line view is taken from a new
                    // SeriesBase of that type.
                    ViewType viewType = ViewType.Line;
                    SeriesTemplate.PointOptions.PointView = DevExpress.XtraCharts.PointView.Undefined;
                    Legend.Visible = false;
                    DataSource = ds.Tables[s_tablename];
                    SeriesDataMember = "tilst_objectid";
                    SeriesTemplate.ArgumentDataMember = "avlest_dato";
                    SeriesTemplate.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.DateTime;
                    SeriesTemplate.ValueDataMembers.AddRange(new string[] { "verdi" });
                    SeriesTemplate.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                    SeriesTemplate.View = new SeriesBase(viewType).View;
                    ((XYDiagram)Diagram).AxisX.Label.Staggered = true;

                    ((XYDiagram)Diagram).AxisY.Title.Text = s_yaxe_title;
                    ((XYDiagram)Diagram).AxisY.Title.Visible = true;

                    ((DevExpress.XtraCharts.LineSeriesView)this.Series[0].View).LineMarkerOptions.Visible = false;
                    // Only Series[0] has its markers and label turned off, here and on the line
                    // above. Any further bound series keep the template's marker and label
                    // settings.
                    this.Series[0].Label.Visible = false;
                    // Trend mode sets X to the recent-years window and Y to the values in it, with
                    // a margin of 0.01% at each end.
                    s_message = SetPrimaryAxesRange(false, false, false, true, true, 1.0001, 0.9999, s_tilst);

                }
            }
            catch (JTDBConn.cDBException jtException)
            {
                // JTMessage carries the database text of a cDBException. Any other exception, such
                // as a failed cast or a bad conversion, returns its Message.
                s_message = jtException.JTMessage;
            }
            catch (System.Exception ex)
            {
                s_message = ex.Message;
            }

            return s_message;
        }

        /// <summary>
        /// Binds chartdata to one line per CURVENAME, using either the time column or the numeric x
        /// column as the argument. It returns "OK" even when chartdata is empty.
        /// </summary>
        public string CoordTimeAxe(ref DataSet ds, string s_tablename, string s_tilst, string s_condtype, bool b_IsTimeSerie)
        {
            string s_message = "OK";
            // The query reads CHARTDATA and stores the result in ds under the same name, which is
            // also the table bound below.
            string s_tablename1 = "CHARTDATA";

            try
            {
                s_message = activeconn.GetDataSet(ref ds, s_tablename1, "select curvename, x_timeaxe, x_axe, y_axe from " + s_tablename1);

                if (s_message != "OK")
                {
                    throw new JTDBConn.cDBException(s_message);
                }
                // Only a non-empty result rebinds the chart. An empty CHARTDATA leaves whatever
                // series, binding and axes the chart already had, and the method still returns
                // "OK".
                if (ds.Tables[s_tablename1].Rows.Count > 0)
                {

                    ViewType viewType = ViewType.Line;
                    SeriesTemplate.PointOptions.PointView = DevExpress.XtraCharts.PointView.Undefined;
                    // Here the built-in legend is shown centred below the plot, unlike
                    // BuildChartFromChartdata, which hides it and draws an image legend instead.
                    Legend.Visible = true;

                    Legend.AlignmentHorizontal = LegendAlignmentHorizontal.Center;
                    Legend.AlignmentVertical = LegendAlignmentVertical.BottomOutside;

                    DataSource = ds.Tables[s_tablename1];
                    SeriesDataMember = "CURVENAME";

                    // b_IsTimeSerie picks the argument column and its scale: X_TIMEAXE on a
                    // DateTime scale, or X_AXE on a Numerical scale. Y_AXE is the value in both
                    // cases, and CURVENAME splits the rows into one series per curve.
                    if (b_IsTimeSerie)
                    {
                        SeriesTemplate.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.DateTime;
                        SeriesTemplate.ArgumentDataMember = "X_TIMEAXE";

                    }
                    else
                    {
                        SeriesTemplate.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                        SeriesTemplate.ArgumentDataMember = "X_AXE";
                    }

                    SeriesTemplate.ValueDataMembers.AddRange(new string[] { "Y_AXE" });
                    SeriesTemplate.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                    SeriesTemplate.View = new SeriesBase(viewType).View;

                    ((XYDiagram)Diagram).AxisX.Label.Staggered = true;
                }
            }
            catch (JTDBConn.cDBException jtException)
            {
                s_message = jtException.JTMessage;
            }
            catch (System.Exception ex)
            {
                s_message = ex.Message;
            }

            return s_message;
        }

        /// <summary>
        /// Adds a visible or hidden secondary Y axis and moves the series onto it. Callers clear
        /// SecondaryAxesY first, so index 0 is this axis.
        /// </summary>
        static void CreateAndAttachSecondaryAxisY(XYDiagram diagram, Series series, string s_sec_axe_name, bool visible)
        {
            // Each call makes a new axis named "axisY". Both callers in BuildChartFromChartdata
            // clear SecondaryAxesY just before, so afterwards the list holds this one axis, which
            // SetPrimaryAxesName and SetPrimaryAxesRange reach as SecondaryAxesY[0].
            SecondaryAxisY secondaryAxisY = new SecondaryAxisY("axisY");

            secondaryAxisY.Title.Text = s_sec_axe_name;
            secondaryAxisY.Title.Visible = true;
            secondaryAxisY.Visible = visible;

            // Once the series view points at this axis, SetPrimaryAxesRange sees it as
            // SecondaryAxisY and leaves that series out of the primary Y range queries.
            diagram.SecondaryAxesY.Add(secondaryAxisY);

            ((XYDiagramSeriesViewBase)series.View).AxisY = secondaryAxisY;
        }

        /// <summary>
        /// Fills the axis titles for a chart type from the localized texts. An unknown type leaves
        /// the ref arguments unchanged.
        /// </summary>
        static void GetAxeName(ref string s_prim_axe_name, ref string s_prim2_axe_name, ref string s_sec_axe_name, ref string s_x_axe_name, string s_charttype, string s_malestakk)
        {
            string s_denom = s_malestakk;

            // A blank MALESTAKK defaults to scale 10, which is shown in the PLAN and SNIT titles
            // as " x 10".
            if ((s_denom == null) || (!(s_denom.Trim() != string.Empty)))
            {
                s_denom = "10";
            }

            // Each known type sets all four outputs. s_prim2_axe_name is always empty, and types
            // without a secondary scale get an empty secondary title. A type not listed here, such
            // as an empty code, leaves all four as they were passed in.
            if (s_charttype == "PORE")//pore
            {
                s_prim_axe_name = JTLib.cJTApplicationText.GetUserMessage("POREUNIT");
                s_prim2_axe_name = "";
                s_sec_axe_name = "";
                s_x_axe_name = JTLib.cJTApplicationText.GetUserMessage("YEAR");
            }
            else if (s_charttype == "VANN")//Vannstand
            {
                s_prim_axe_name = JTLib.cJTApplicationText.GetUserMessage("VANNSTANDUNIT");
                s_prim2_axe_name = "";
                s_sec_axe_name = "";
                s_x_axe_name = JTLib.cJTApplicationText.GetUserMessage("YEAR");
            }
            else if (s_charttype == "LEKK")//Lekkasje
            {
                s_prim_axe_name = JTLib.cJTApplicationText.GetUserMessage("LEKKASJEUNIT");
                s_prim2_axe_name = "";
                s_sec_axe_name = "";
                s_x_axe_name = JTLib.cJTApplicationText.GetUserMessage("YEAR");
            }
            else if (s_charttype == "LOGN")//Lekkasje og nedbør
            {
                // LOGN and VOGL, like VLON below, fill the secondary title, and
                // BuildChartFromChartdata shows it on the axis it creates for those types.
                s_prim_axe_name = JTLib.cJTApplicationText.GetUserMessage("LEKKASJEUNIT");
                s_prim2_axe_name = "";
                s_sec_axe_name = JTLib.cJTApplicationText.GetUserMessage("NEDBORUNIT");
                s_x_axe_name = JTLib.cJTApplicationText.GetUserMessage("YEAR");
            }
            else if (s_charttype == "VOGP")//Poretrykk og vannstand
            {
                s_prim_axe_name = JTLib.cJTApplicationText.GetUserMessage("POREUNIT") + ", " + JTLib.cJTApplicationText.GetUserMessage("VANNSTANDUNIT");
                s_prim2_axe_name = "";
                s_sec_axe_name = "";
                s_x_axe_name = JTLib.cJTApplicationText.GetUserMessage("YEAR");
            }
            else if (s_charttype == "VOGL")//Lekkasje og vannstand
            {
                s_prim_axe_name = JTLib.cJTApplicationText.GetUserMessage("LEKKASJEUNIT");
                s_prim2_axe_name = "";
                s_sec_axe_name = JTLib.cJTApplicationText.GetUserMessage("VANNSTANDUNIT");
                s_x_axe_name = JTLib.cJTApplicationText.GetUserMessage("YEAR");
            }
            else if (s_charttype == "VMOL")//vann-stand-målloggere
            {
                // For VMOL the X title is the LEKKASJEUNIT text and the Y title is VANNSTANDUNIT,
                // because that branch plots x_axe against y_axe instead of against time.
                s_prim_axe_name = JTLib.cJTApplicationText.GetUserMessage("VANNSTANDUNIT");
                s_prim2_axe_name = "";
                s_sec_axe_name = "";
                s_x_axe_name = JTLib.cJTApplicationText.GetUserMessage("LEKKASJEUNIT");
            }
            else if (s_charttype == "SMOV")
            {
                s_prim_axe_name = JTLib.cJTApplicationText.GetUserMessage("VANNSTANDUNIT");
                s_prim2_axe_name = "";
                s_sec_axe_name = "";
                s_x_axe_name = JTLib.cJTApplicationText.GetUserMessage("SETNING") + " (m)";
            }
            else if (s_charttype == "TRDF")//trådføykte målere
            {
                s_prim_axe_name = JTLib.cJTApplicationText.GetUserMessage("FORSKYVNING") + " " + JTLib.cJTApplicationText.GetUserMessage("OG") + " " + JTLib.cJTApplicationText.GetUserMessage("SETNING") + " (m)";
                s_prim2_axe_name = "";
                s_sec_axe_name = "";
                s_x_axe_name = JTLib.cJTApplicationText.GetUserMessage("YEAR");
            }
            else if (s_charttype == "RELS")
            {
                s_prim_axe_name = JTLib.cJTApplicationText.GetUserMessage("RELPROSUNIT");
                s_prim2_axe_name = "";
                s_sec_axe_name = "";
                s_x_axe_name = JTLib.cJTApplicationText.GetUserMessage("YEAR");
            }
            else if (s_charttype == "PLAN")//kryssnivellement
            {
                // Example: MALESTAKK "20" ends both PLAN titles in "  x 20 (m)", and a blank
                // MALESTAKK ends them in "  x 10 (m)". PLAN has two spaces before "x" in both
                // titles, while SNIT has two only in its X title.
                s_prim_axe_name = JTLib.cJTApplicationText.GetUserMessage("AVSTAND") + " " + JTLib.cJTApplicationText.GetUserMessage("OG") + " " + JTLib.cJTApplicationText.GetUserMessage("FORSKYVNING") + "  x " + s_denom + " (m)";
                s_prim2_axe_name = "";
                s_sec_axe_name = "";
                s_x_axe_name = JTLib.cJTApplicationText.GetUserMessage("AVSTAND") + " " + JTLib.cJTApplicationText.GetUserMessage("OG") + " " + JTLib.cJTApplicationText.GetUserMessage("FORSKYVNING") + "  x " + s_denom + " (m)";
            }
            else if (s_charttype == "SNIT")//kryssnivellement
            {
                s_prim_axe_name = JTLib.cJTApplicationText.GetUserMessage("AVSTAND") + " " + JTLib.cJTApplicationText.GetUserMessage("OG") + " " + JTLib.cJTApplicationText.GetUserMessage("SETNING") + " x " + s_denom + " (m)";
                s_prim2_axe_name = "";
                s_sec_axe_name = "";
                s_x_axe_name = JTLib.cJTApplicationText.GetUserMessage("AVSTAND") + " " + JTLib.cJTApplicationText.GetUserMessage("OG") + " " + JTLib.cJTApplicationText.GetUserMessage("FORSKYVNING") + "  x " + s_denom + " (m)";
            }
            else if (s_charttype == "OPPR")//kryssnivellement
            {
                // The formula in the OPPR Y title is fixed text, and no value is divided by 100
                // here. OPPR gets no scale, and its X title is the bare AVSTAND text.
                s_prim_axe_name = JTLib.cJTApplicationText.GetUserMessage("HOYDE") + " " + JTLib.cJTApplicationText.GetUserMessage("OG") + " " + JTLib.cJTApplicationText.GetUserMessage("SETNING") + " (m) = (H0-HN)/100";
                s_prim2_axe_name = "";
                s_sec_axe_name = "";
                s_x_axe_name = JTLib.cJTApplicationText.GetUserMessage("AVSTAND");
            }
            else if (s_charttype == "VLON")
            {
                // VLON joins the LEKKASJEUNIT and NEDBORUNIT texts on the primary title, used for
                // serieno 1 and 2, and puts VANNSTANDUNIT on the secondary title, used for serieno
                // 3. This matches how the VLON branch places its series.
                s_prim_axe_name = JTLib.cJTApplicationText.GetUserMessage("LEKKASJEUNIT") + ", " + JTLib.cJTApplicationText.GetUserMessage("NEDBORUNIT");
                s_prim2_axe_name = "";
                s_sec_axe_name = JTLib.cJTApplicationText.GetUserMessage("VANNSTANDUNIT");
                s_x_axe_name = JTLib.cJTApplicationText.GetUserMessage("YEAR");
            }
        }

        /// <summary>
        /// A title set on the control (X_AXENAME and the like) wins over the type default. A blank
        /// X title hides the X axis title. The secondary branch needs SecondaryAxesY[0] to exist.
        /// </summary>
        private string SetPrimaryAxesName(bool b_setvisualX, bool b_setvisualY, bool b_setvisualsekY, string s_prim_axe_name, string s_x_axe_name, string s_sek_axe_name)
        {
            // Returns "OK" or the message of whatever failed. All three parts share one try block,
            // so a failure in the Y part skips the X and secondary parts.
            string s_message = "OK";

            try
            {
                if (b_setvisualY)
                {


                    // A blank override means null, empty or all spaces. The Y title is made
                    // visible either way, so an empty default with no override still gives a
                    // visible title with no text.
                    if ((Y_AXENAME != null) && (Y_AXENAME.Trim() != string.Empty))
                    {
                        ((XYDiagram)Diagram).AxisY.Title.Text = Y_AXENAME;
                    }
                    else
                    {
                        ((XYDiagram)Diagram).AxisY.Title.Text = s_prim_axe_name;
                    }
                    ((XYDiagram)Diagram).AxisY.Title.Visible = true;
                }

                // Unlike Y, the X title is hidden when no text is available. Time-series, VLON and
                // TRDF/RELS builds pass an empty s_x_axe_name, so their X title comes only from
                // X_AXENAME. The OPPR/PLAN/SNIT and VMOL/SMOV builds pass the GetAxeName default.
                if (b_setvisualX)
                {

                    if ((X_AXENAME != null) && (X_AXENAME.Trim() != string.Empty))
                    {
                        ((XYDiagram)Diagram).AxisX.Title.Text = X_AXENAME;
                        ((XYDiagram)Diagram).AxisX.Title.Visible = true;
                    }
                    else
                    {
                        if ((s_x_axe_name != null) && (s_x_axe_name.Trim() != string.Empty))
                        {
                            ((XYDiagram)Diagram).AxisX.Title.Text = s_x_axe_name;
                            ((XYDiagram)Diagram).AxisX.Title.Visible = true;
                        }
                        else
                        {
                            ((XYDiagram)Diagram).AxisX.Title.Visible = false;
                        }
                    }

                    ((XYDiagram)Diagram).AxisX.Label.Staggered = true;
                }

                // Only the text of the secondary title is set here; CreateAndAttachSecondaryAxisY
                // set its visibility. Callers pass true only after creating that axis.
                if (b_setvisualsekY)
                {


                    if ((Y_SEKAXENAME != null) && (Y_SEKAXENAME.Trim() != string.Empty))
                    {
                        ((XYDiagram)Diagram).SecondaryAxesY[0].Title.Text = Y_SEKAXENAME;
                    }
                    else
                    {
                        ((XYDiagram)Diagram).SecondaryAxesY[0].Title.Text = s_sek_axe_name;
                    }
                }
            }
            catch (JTDBConn.cDBException jtException)
            {
                s_message = jtException.JTMessage;
            }
            catch (System.Exception ex)
            {
                // A failed cast of Diagram to XYDiagram, or a missing SecondaryAxesY[0], ends up
                // here and becomes the returned text.
                s_message = ex.Message;
            }

            return s_message;
        }

        /// <summary>
        /// Opens the file with its associated program after asking. A missing association is
        /// reported instead of thrown.
        /// </summary>
        private static void OpenFile(string fileName)
        {
            // The answer comes back as text, and only the exact "Yes" opens the file. Any other
            // answer returns without doing anything.
            string s_message = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("OPENFILE"), JTLib.cStartData.JTFormTitle);

            if (s_message == "Yes")
            {
                try
                {
                    System.Diagnostics.Process process = new System.Diagnostics.Process();
                    process.StartInfo.FileName = fileName;
                    // The Open verb asks the system to start the program associated with the
                    // file's extension.
                    process.StartInfo.Verb = "Open";
                    process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
                    process.Start();
                }
                catch
                {
                    // The bare catch shows NOPROGRAM for any failure to start, not only a missing
                    // association, and nothing is thrown to the caller.
                    JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOPROGRAM"), JTLib.cStartData.JTFormTitle);
                }
            }
        }

        /// <summary>
        /// Restores the previous palette if the name is rejected.
        /// </summary>
        public void ChangePalette(string s_palette)
        {
            // The fallback name matters only if reading PaletteName throws. Otherwise it is
            // replaced by the current palette before the new name is tried.
            string s_master_palette = "Nature Colors";

            try
            {
                s_master_palette = this.PaletteName;
                this.PaletteName = s_palette;
            }
            catch
            {
                JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("INVALIDPALETTE") + ": " + s_palette, JTLib.cStartData.JTFormTitle);
                // Restoring has no guard of its own, so if setting the old name also throws, that
                // exception leaves this method.
                this.PaletteName = s_master_palette;
            }
        }

        /// <summary>
        /// Shows a save dialog and exports in the chosen format. A cancelled dialog leaves the
        /// filename empty and nothing is written. After any export the user is offered to open the
        /// file.
        /// </summary>
        public void ExportTo(string title, string filter, string exportFormat, System.Drawing.Imaging.ImageFormat format)
        {
            string filename = "";

            if (this == null) return;

            SaveFileDialog fdlg = new SaveFileDialog();
            // The filter string comes from the caller, and the chosen name is used as given,
            // extension included.
            fdlg.Filter = filter;
            if (fdlg.ShowDialog() == DialogResult.OK)
            {
                filename = fdlg.FileNames[0];
            }

            if (filename != "")
            {
                // exportFormat is compared exactly, so the codes must be upper case. A code not
                // listed here writes nothing, but the open prompt below is still shown for the
                // chosen name.
                switch (exportFormat)
                {
                    case "HTML":
                        this.ExportToHtml(filename);
                        break;
                    case "MHT":
                        this.ExportToMht(filename);
                        break;
                    case "PDF":

                        // PDF is printed through a PrintableComponentLink on its own new
                        // PrintingSystem, with this control as the component. This lets the page
                        // be set to landscape before the document is made.
                        DevExpress.XtraPrinting.PrintableComponentLink PrintableComponentLink = new DevExpress.XtraPrinting.PrintableComponentLink(new DevExpress.XtraPrinting.PrintingSystem());
                        
                        PrintableComponentLink.Component = this;
                        // PDF output stretches the chart to a landscape page. OptionsPrint is
                        // changed on this control, so later prints also stretch.
                        base.OptionsPrint.SizeMode = DevExpress.XtraCharts.Printing.PrintSizeMode.Stretch;
                        PrintableComponentLink.Landscape = true;
                        
                        // CreateDocument builds the pages from the current settings, so it must
                        // come after the landscape and size-mode lines. ExportToPdf then writes
                        // those pages.
                        PrintableComponentLink.CreateDocument();
                        PrintableComponentLink.PrintingSystem.ExportToPdf(filename);

                        break;
                    case "XLS":
                        this.ExportToXls(filename);
                        break;
                    case "XLSX":
                        this.ExportToXlsx(filename);
                        break;
                    case "IMAGE":
                        // format is used only for IMAGE; for the other codes the export method
                        // called decides the file type.
                        this.ExportToImage(filename, format);
                        break;
                }

                OpenFile(filename);
            }
        }

        /// <summary>
        /// Changes what each label shows, not whether it is shown. Labels turned off earlier, as
        /// the profile branch does for every series, stay hidden until MarkerLabelOnOff turns them
        /// on.
        /// </summary>
        public void LabelArgumentAndValues()
        {
            for (int i = 0; i < this.Series.Count; i++)
            {
                this.Series[i].PointOptions.PointView = PointView.ArgumentAndValues;
            }
        }
        public void LabelArgument()
        {
            for (int i = 0; i < this.Series.Count; i++)
            {
                this.Series[i].PointOptions.PointView = PointView.Argument;
            }
        }
        public void LabelValues()
        {
            for (int i = 0; i < this.Series.Count; i++)
            {
                this.Series[i].PointOptions.PointView = PointView.Values;
            }
        }
        public void LabelSerieName()
        {
            for (int i = 0; i < this.Series.Count; i++)
            {
                this.Series[i].PointOptions.PointView = PointView.SeriesName;
            }
        }
        
        /// <summary>
        /// Flips every series' label visibility independently.
        /// </summary>
        public void MarkerLabelOnOff()
        {
            for (int i = 0; i < this.Series.Count; i++)
            {
                if (!this.Series[i].Label.Visible)
                    this.Series[i].Label.Visible = true;
                else
                    if (this.Series[i].Label.Visible)
                    this.Series[i].Label.Visible = false;
            }
        }

        public void CopyToClipboard()
        {
            // Exports a PNG of the chart as it is now into memory and puts it on the clipboard as
            // a Bitmap. Clipboard access needs the calling thread to be a single-threaded
            // apartment, as a WinForms UI thread is.
            using (MemoryStream stream = new MemoryStream())
            {
                // Export a chart to a memory stream. 
                this.ExportToImage(stream, ImageFormat.Png);
                // The stream is rewound because the export leaves the position at the end, and
                // Bitmap reads from the current position.
                stream.Seek(0, SeekOrigin.Begin);
                // Create a Bitmap object from the memory stream.
                Bitmap bitmap = new Bitmap(stream);
                // Copy this Bitmap to the Clipboard.
                Clipboard.SetImage(bitmap);
            }
        }

        public void LegendOnOff()
        {
            // Annotations[0] is the chart's first annotation. With no annotation at all the index
            // throws, and this method does not catch it.
            if (this.Annotations[0].Visible)
                this.Annotations[0].Visible = false;
            else
                this.Annotations[0].Visible = true;
        }
        
        /// <summary>
        /// Every series is cast to LineSeriesView, so all series views must derive from it.
        /// </summary>
        public void MarkerOnOff()
        {
            for (int i = 0; i < this.Series.Count; i++)
            {
                if (((DevExpress.XtraCharts.LineSeriesView)this.Series[i].View).LineMarkerOptions.Visible)
                    ((DevExpress.XtraCharts.LineSeriesView)this.Series[i].View).LineMarkerOptions.Visible = false;
                else
                    if (!((DevExpress.XtraCharts.LineSeriesView)this.Series[i].View).LineMarkerOptions.Visible)
                        ((DevExpress.XtraCharts.LineSeriesView)this.Series[i].View).LineMarkerOptions.Visible = true;
            }
        }

        /// <summary>
        /// Widens or pins each axis range to the data in chartdata and the user limits, then writes
        /// it to the diagram. d_paslag_max and d_paslag_min are multiplied onto the data max and
        /// min to leave a margin. A user limit resets its factor to 1, so a typed value is used
        /// exactly. Returns "OK" or the first error text; it never throws.
        /// </summary>
        private string SetPrimaryAxesRange(bool b_setvisualX, bool b_setvisualY, bool b_setvisualsekY, bool b_setvisualYTrend, bool b_setvisualXTrendDate, double d_paslag_max, double d_paslag_min, string s_tilst_objectid)
        {
            // Holds "OK" or the first failure text. Every failure jumps to one of the catch
            // blocks, so once one axis fails, the axes handled later in the method keep their
            // ranges.
            string s_message = "OK";
            // s_max is one text buffer reused for every max and min query and user limit. Each
            // conversion reads it right after its own query or override.
            string s_max = string.Empty;
            double d_max = 0;
            double d_min = 0;
            double d_seckmax = 0;
            double d_seckmin = 0;
            double d_axeMax = 0;
            double d_axeMin = 0;
            double d_seckaxeMax = 0;

            try
            {
                if (b_setvisualY)
                {
                    d_max = 0;
                    d_min = 0;
                    d_axeMax = 0;
                    d_axeMin = 0;

                    string s_ywhere = string.Empty;

                    // With a secondary axis, series plotted on it are left out of the primary Y
                    // range by their LegendText, which BuildChartFromChartdata set to their
                    // curvename. Example: a secondary series with LegendText "R1" turns the query
                    // into "... where 1 = 1 and curvename <> 'R1'". Series with no points add no
                    // condition.
                    if (b_setvisualsekY)
                    {
                        for (int i = 0; i < this.Series.Count; i++)
                        {
                            if ((((XYDiagramSeriesViewBase)this.Series[i].View).AxisY is SecondaryAxisY) && (this.Series[i].Points.Count > 0))
                                s_ywhere = s_ywhere + " and curvename <> '" + SqlText(this.Series[i].LegendText) + "'";
                        }
                    }

                    // The maximum is read as text and converted only after the user-limit check,
                    // so a typed Y_AXEMAX replaces the database value before any parsing.
                    s_message = activeconn.GetText("select max(y_axe) from chartdata where 1 = 1" + s_ywhere, ref s_max);

                    if (s_message != "OK")
                    {
                        throw new JTDBConn.cDBException(s_message);
                    }

                    // Example: Y_AXEMAX "25" with Y_AXEMIN "0" uses 25 with a factor of 1. Only
                    // both being exactly "0" keeps the database value. A Y_AXEMIN set while
                    // Y_AXEMAX is blank still applies on its own.
                    if ((Y_AXEMAX != null) && (Y_AXEMAX.Trim() != string.Empty))
                    {
                        // A limit pair of "0" and "0" means "no user limit", so the value from the
                        // database is kept.
                        if ((Y_AXEMAX == "0") && (Y_AXEMIN == "0"))
                        {

                        }
                        else
                        {
                            s_max = Y_AXEMAX;
                            d_paslag_max = 1;
                        }
                    }

                    d_max = Convert.ToDouble(s_max);

                    s_message = activeconn.GetText("select min(y_axe) from chartdata where 1 = 1" + s_ywhere, ref s_max);

                    if (s_message != "OK")
                    {
                        throw new JTDBConn.cDBException(s_message);

                    }

                    if ((Y_AXEMIN != null) && (Y_AXEMIN.Trim() != string.Empty))
                    {
                        if ((Y_AXEMAX == "0") && (Y_AXEMIN == "0"))
                        {

                        }
                        else
                        {
                            s_max = Y_AXEMIN;
                            d_paslag_min = 1;
                        }
                    }

                    d_min = Convert.ToDouble(s_max);

                    // When both ends are negative the factors swap ends, so the range still grows
                    // outward. With factors 1.01 (max) and 0.99 (min), data -50..-10 gives
                    // -50.5..-9.9, while data 10..50 gives 9.9..50.5.
                    if ((d_max < 0) && (d_min < 0))
                    {
                        // The current axis range is read before any write. Only its minimum,
                        // d_axeMin, takes part in choosing the write order below.
                        d_axeMax = Convert.ToDouble(((XYDiagram)this.Diagram).AxisY.Range.MaxValue);
                        d_max = d_max * d_paslag_min;
                        d_axeMin = Convert.ToDouble(((XYDiagram)this.Diagram).AxisY.Range.MinValue);
                        d_min = d_min * d_paslag_max;
                    }
                    else
                    {
                        d_axeMax = Convert.ToDouble(((XYDiagram)this.Diagram).AxisY.Range.MaxValue);
                        d_max = d_max * d_paslag_max;
                        d_axeMin = Convert.ToDouble(((XYDiagram)this.Diagram).AxisY.Range.MinValue);
                        d_min = d_min * d_paslag_min;
                    }

                    // A computed 0..0 range leaves the axis as it is, since setting Min equal to
                    // Max would give an empty range.
                    if ((d_max == 0) && (d_min == 0))
                    {
                    }
                    else
                    {
                        // After padding, a user max below the data min, or a user min above the
                        // data max, gives max < min. The localized YAXEMINCREATERTHENMAX text is
                        // then thrown and the axis keeps its range. Example: Y_AXEMAX "5", with
                        // data from 10 and a min factor of 0.99, gives 5 < 9.9.
                        if (d_max < d_min)
                        {
                            throw new System.Exception(JTLib.cJTApplicationText.GetUserMessage("YAXEMINCREATERTHENMAX"));
                        }

                        // The order of assignment keeps Min below Max at every step. If the new
                        // max is at or below the current min, setting Max first would cross them,
                        // so Min is lowered first. Otherwise Max is raised first, so the new Min
                        // never passes the old Max.
                        if (d_axeMin >= d_max)
                        {
                            ((XYDiagram)this.Diagram).AxisY.Range.MinValue = d_min;
                            ((XYDiagram)this.Diagram).AxisY.Range.MaxValue = d_max;
                        }
                        else
                        {
                            ((XYDiagram)this.Diagram).AxisY.Range.MaxValue = d_max;
                            ((XYDiagram)this.Diagram).AxisY.Range.MinValue = d_min;
                        }
                    }
                }

                // The X branch reads x_axe over all of chartdata, with no secondary filter. Only
                // the OPPR/PLAN/SNIT and VMOL/SMOV builds ask for it, and there x_axe holds
                // numbers rather than times.
                if (b_setvisualX)
                {
                    d_max = 0;
                    d_min = 0;
                    d_axeMax = 0;
                    d_axeMin = 0;

                    s_message = activeconn.GetText("select max(x_axe) from chartdata", ref s_max);

                    if (s_message != "OK")
                    {
                        throw new JTDBConn.cDBException(s_message);
                    }

                    if ((X_AXEMAX != null) && (X_AXEMAX.Trim() != string.Empty))
                    {
                        if ((X_AXEMAX == "0") && (X_AXEMIN == "0"))
                        {
                        }
                        else
                        {
                            s_max = X_AXEMAX;
                            d_paslag_max = 1;
                        }
                    }

                    // Example: x_axe from 0 to 120 with the profile factors 1.001 and 0.999 gives
                    // an X range of 0 to 120.12. The 0 end stays 0 because the margin is a
                    // product.
                    d_max = Convert.ToDouble(s_max);

                    s_message = activeconn.GetText("select min(x_axe) from chartdata", ref s_max);

                    if (s_message != "OK")
                    {
                        throw new JTDBConn.cDBException(s_message);
                    }

                    if ((X_AXEMIN != null) && (X_AXEMIN.Trim() != string.Empty))
                    {
                        if ((X_AXEMAX == "0") && (X_AXEMIN == "0"))
                        {
                        }
                        else
                        {
                            s_max = X_AXEMIN;
                            d_paslag_min = 1;
                        }
                    }

                    d_min = Convert.ToDouble(s_max);
                    d_axeMax = Convert.ToDouble(((XYDiagram)this.Diagram).AxisX.Range.MaxValue);

                    // Only the X axis current max is read before the sign branch; both branches
                    // then read the current min the same way.
                    if ((d_max < 0) && (d_min < 0))
                    {
                        d_max = d_max * d_paslag_min;
                        d_axeMin = Convert.ToDouble(((XYDiagram)this.Diagram).AxisX.Range.MinValue);
                        d_min = d_min * d_paslag_max;
                    }
                    else
                    {
                        d_max = d_max * d_paslag_max;
                        d_axeMin = Convert.ToDouble(((XYDiagram)this.Diagram).AxisX.Range.MinValue);
                        d_min = d_min * d_paslag_min;
                    }

                    if ((d_max == 0) && (d_min == 0))
                    {
                    }
                    else
                    {
                        // This is the same check as for Y, with its own localized text,
                        // XAXEMINCREATERTHENMAX.
                        if (d_max < d_min)
                        {
                            throw new System.Exception(JTLib.cJTApplicationText.GetUserMessage("XAXEMINCREATERTHENMAX"));
                        }

                        // Same ordering rule as for the Y axis: Min and Max are never allowed to
                        // cross between the two assignments.
                        if (d_axeMin >= d_max)
                        {
                            ((XYDiagram)this.Diagram).AxisX.Range.MinValue = d_min;
                            ((XYDiagram)this.Diagram).AxisX.Range.MaxValue = d_max;
                        }
                        else
                        {
                            ((XYDiagram)this.Diagram).AxisX.Range.MaxValue = d_max;
                            ((XYDiagram)this.Diagram).AxisX.Range.MinValue = d_min;
                        }
                    }
                }

                if (b_setvisualsekY)
                {
                    d_seckmax = 0;
                    d_seckmin = 0;
                    d_seckaxeMax = 0;

                    // With no user limits, both ends stay 0 and the secondary axis range is left
                    // untouched.
                    if ((Y_SEKAXEMAX != null) && (Y_SEKAXEMAX.Trim() != string.Empty))
                    {
                        if ((Y_SEKAXEMAX == "0") && (Y_SEKAXEMIN == "0"))
                        {
                        }
                        else
                        {
                            s_max = Y_SEKAXEMAX;
                            // Example: Y_SEKAXEMAX "100" with Y_SEKAXEMIN blank gives a range of 0
                            // to 100, since the unset end stays 0. Y_SEKAXEMIN "-5" on its own
                            // gives -5 to 0.
                            d_seckmax = Convert.ToDouble(s_max);
                        }
                    }

                    if ((Y_SEKAXEMIN != null) && (Y_SEKAXEMIN.Trim() != string.Empty))
                    {
                        if ((Y_SEKAXEMAX == "0") && (Y_SEKAXEMIN == "0"))
                        {
                        }
                        else
                        {
                            s_max = Y_SEKAXEMIN;
                            d_seckmin = Convert.ToDouble(s_max);
                        }
                    }

                    // The secondary axis compares its current range Min against the new max to
                    // choose the assignment order. Unlike the primary axes it has no database
                    // fallback, so it only changes when the user has set limits.
                    d_seckaxeMax = Convert.ToDouble(((XYDiagram)this.Diagram).SecondaryAxesY[0].Range.MinValue);

                    if ((d_seckmax == 0) && (d_seckmin == 0))
                    {

                    }
                    else
                    {
                        // The secondary limits are applied exactly as typed, with no padding
                        // factor and no database values.
                        if (d_seckmax < d_seckmin)
                        {
                            throw new System.Exception(JTLib.cJTApplicationText.GetUserMessage("SEKYAXEMINCREATERTHENMAX"));
                        }

                        if (d_seckaxeMax >= d_seckmax)
                        {
                            ((XYDiagram)this.Diagram).SecondaryAxesY[0].Range.MinValue = d_seckmin;
                            ((XYDiagram)this.Diagram).SecondaryAxesY[0].Range.MaxValue = d_seckmax;
                        }
                        else
                        {
                            ((XYDiagram)this.Diagram).SecondaryAxesY[0].Range.MaxValue = d_seckmax;
                            ((XYDiagram)this.Diagram).SecondaryAxesY[0].Range.MinValue = d_seckmin;
                        }
                    }
                }

                // Trend mode limits the time axis to a window ending at the last reading of
                // s_tilst_objectid. With b_setvisualYTrend it also fits Y to the values inside
                // that window.
                if (b_setvisualXTrendDate || b_setvisualYTrend)
                {
                    string s_smax = string.Empty;
                    // DefaultLastYears is a count of years; when it is blank, 10 is used.
                    string s_datedaymax = JTLib.cStartData.GetJTParameter("DefaultLastYears");
                    // A non-numeric DefaultLastYears makes Convert.ToInt32 throw below. That ends
                    // the method with that message, after any axis work done before the trend
                    // part.
                    int i_daysmax = 10;

                    // The last reading date comes back as DD.MM.YYYY text, and DateTime.TryParse
                    // reads it in the current culture. A culture that expects the month first
                    // would misread or reject it.
                    s_message = activeconn.GetText("select to_char(max(avlest_dato),'DD.MM.YYYY') from t161tilstander_verdi where tilst_objectid = '" + SqlText(s_tilst_objectid) + "'", ref s_smax);

                    if (s_message != "OK")
                    {
                        throw new JTDBConn.cDBException(s_message);
                    }

                    DateTime dtmax_avlest_dato = new DateTime();

                    // If the object has no readings, the date does not parse and the trend range
                    // is skipped, leaving the axes as they were.
                    if (DateTime.TryParse(s_smax, out dtmax_avlest_dato))
                    {
                        if ((s_datedaymax != null) && (s_datedaymax.Trim() != string.Empty))
                        {
                            i_daysmax = Convert.ToInt32(s_datedaymax);
                        }

                        int maxyear = dtmax_avlest_dato.Year;
                        int fromyear = maxyear - i_daysmax;
                        // The window start takes its year from the last reading but its month and
                        // day from today. Example: last reading 14.03.2020, DefaultLastYears 5,
                        // today 02.06 gives a window of 02.06.2015 to 14.03.2020. On 29 February
                        // a non-leap start year gets 28 February.
                        DateTime fromDate = DateTime.Today.AddYears(fromyear - DateTime.Today.Year);

                        // In date mode the X range holds DateTime values, which suits the DateTime
                        // argument scale that NonCoordTimeAxe sets up before calling this.
                        if (b_setvisualXTrendDate)
                        {
                            ((XYDiagram)this.Diagram).AxisX.Range.MaxValue = dtmax_avlest_dato;
                            ((XYDiagram)this.Diagram).AxisX.Range.MinValue = fromDate;
                        }

                        if (b_setvisualYTrend)
                        {
                            // The Y trend starts from zeroed locals, so no earlier Y result
                            // carries over. The padding factors are shared, though, and may
                            // already be 1 if a user limit was applied earlier in this call.
                            d_max = 0;
                            d_min = 0;
                            d_axeMax = 0;
                            d_axeMin = 0;

                            // Dates are compared as Julian day numbers ('J'), so the time of day
                            // is ignored and both window ends are inclusive.
                            s_message = activeconn.GetText("select max(verdi) from t161tilstander_verdi where tilst_objectid = '" + SqlText(s_tilst_objectid) + "' and to_number(to_char(avlest_dato,'J')) >= to_number(to_char(to_date('" + fromDate.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J'))  and to_number(to_char(avlest_dato,'J')) <= to_number(to_char(to_date('" + dtmax_avlest_dato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J'))", ref s_max);

                            if (s_message != "OK")
                            {
                                throw new JTDBConn.cDBException(s_message);
                            }

                            // A user Y limit overrides the windowed max exactly as in the
                            // non-trend branch above.
                            if ((Y_AXEMAX != null) && (Y_AXEMAX.Trim() != string.Empty))
                            {
                                if ((Y_AXEMAX == "0") && (Y_AXEMIN == "0"))
                                {
                                }
                                else
                                {
                                    s_max = Y_AXEMAX;
                                    d_paslag_max = 1;
                                }
                            }

                            d_max = Convert.ToDouble(s_max);

                            s_message = activeconn.GetText("select min(verdi) from t161tilstander_verdi where tilst_objectid = '" + SqlText(s_tilst_objectid) + "' and to_number(to_char(avlest_dato,'J')) >= to_number(to_char(to_date('" + fromDate.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J'))  and to_number(to_char(avlest_dato,'J')) <= to_number(to_char(to_date('" + dtmax_avlest_dato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J'))", ref s_max);

                            if (s_message != "OK")
                            {
                                throw new JTDBConn.cDBException(s_message);
                            }

                            if ((Y_AXEMIN != null) && (Y_AXEMIN.Trim() != string.Empty))
                            {
                                if ((Y_AXEMAX == "0") && (Y_AXEMIN == "0"))
                                {
                                }
                                else
                                {
                                    s_max = Y_AXEMIN;
                                    d_paslag_min = 1;
                                }
                            }

                            // Example: values 2.0 to 4.0 in the window, with the factors 1.0001
                            // and 0.9999 from NonCoordTimeAxe, give a Y range of 1.9998 to 4.0004.
                            d_min = Convert.ToDouble(s_max);

                            // Same sign-dependent padding as the primary Y branch, applied here to
                            // the windowed values.
                            if ((d_max < 0) && (d_min < 0))
                            {
                                d_axeMax = Convert.ToDouble(((XYDiagram)this.Diagram).AxisY.Range.MaxValue);
                                d_max = d_max * d_paslag_min;
                                d_axeMin = Convert.ToDouble(((XYDiagram)this.Diagram).AxisY.Range.MinValue);
                                d_min = d_min * d_paslag_max;
                            }
                            else
                            {
                                d_axeMax = Convert.ToDouble(((XYDiagram)this.Diagram).AxisY.Range.MaxValue);
                                d_max = d_max * d_paslag_max;
                                d_axeMin = Convert.ToDouble(((XYDiagram)this.Diagram).AxisY.Range.MinValue);
                                d_min = d_min * d_paslag_min;
                            }

                            if ((d_max == 0) && (d_min == 0))
                            {
                            }
                            else
                            {
                                if (d_max < d_min)
                                {
                                    throw new System.Exception(JTLib.cJTApplicationText.GetUserMessage("YAXEMINCREATERTHENMAX"));
                                }

                                if (d_axeMin >= d_max)
                                {
                                    ((XYDiagram)this.Diagram).AxisY.Range.MinValue = d_min;
                                    ((XYDiagram)this.Diagram).AxisY.Range.MaxValue = d_max;
                                }
                                else
                                {
                                    ((XYDiagram)this.Diagram).AxisY.Range.MaxValue = d_max;
                                    ((XYDiagram)this.Diagram).AxisY.Range.MinValue = d_min;
                                }
                            }
                        }
                    }
                }
            }
            catch (JTDBConn.cDBException jtException)
            {
                s_message = jtException.JTMessage;
            }
            catch (System.Exception ex)
            {
                s_message = ex.Message;
            }

            return s_message;
        }

        /// <summary>
        /// Adds a dashed red horizontal line at s_level on the Y axis. Either ',' or '.' is
        /// accepted as the decimal separator: the dot form is tried first, then the comma form, so
        /// the one the current culture accepts is used.
        /// </summary>
        public void createLevel(string s_level, string s_constantname)
        {
            bool parsed = true;
            double dval = 0;

            // Example: "12,5" becomes "12.5" and is parsed. If the current culture rejects that,
            // it becomes "12,5" again and is parsed once more. A null s_level throws at this
            // Replace. The empty default fails both parses, so nothing is drawn and existing lines
            // stay.
            s_level = s_level.Replace(',', '.');

            if (!double.TryParse(s_level, out dval))
            {
                s_level = s_level.Replace('.', ',');
               if( !double.TryParse(s_level, out dval))
               {
                   parsed = false;
               }
            }

            if (parsed)
            {
                DevExpress.XtraCharts.XYDiagram diagram = (DevExpress.XtraCharts.XYDiagram)this.Diagram;

                if (diagram != null)
                {
                    // Lines with the same name are removed first, so calling again for
                    // "upperLevel" replaces that line instead of stacking a second one. Walking
                    // backward keeps the remaining indexes valid while removing.
                    for (int i = diagram.AxisY.ConstantLines.Count - 1; i >= 0; i--)
                    {
                        if (diagram.AxisY.ConstantLines[i].Name == s_constantname)
                            diagram.AxisY.ConstantLines.RemoveAt(i);
                    }

                    DevExpress.XtraCharts.ConstantLine myConstantLine = new DevExpress.XtraCharts.ConstantLine(s_constantname);
                    diagram.AxisY.ConstantLines.Add(myConstantLine);
                    // The line value is the normalized text that parsed, not dval.
                    myConstantLine.AxisValue = s_level;
                    myConstantLine.Visible = true;
                    // The line is kept out of the legend and has no title, so the legend bitmap
                    // made by InitAnnotation does not list limit lines.
                    myConstantLine.ShowInLegend = false;
                    myConstantLine.Title.Visible = false;
                    myConstantLine.ShowBehind = false;
                    myConstantLine.LegendText = "";
                    myConstantLine.Color = Color.Red;
                    myConstantLine.LineStyle.DashStyle = DashStyle.Dash;
                    myConstantLine.LineStyle.Thickness = 1;
                }
            }
        }

        /// <summary>
        /// Sets each series' marker shape from chartdata.markerkind, matched by curve name. TRDF
        /// and RELS series are bound from data, so their Name is the curve name; the others carry
        /// it in LegendText.
        /// </summary>
        private string SetMarkersKind(string s_charttype)
        {
            // Holds the reply of each lookup in turn, so the returned text is that of the last
            // series. An earlier failure is not reported once a later lookup succeeds.
            string s_message = "OK";

            try
            {
                string s_serien;
                string s_color = String.Empty;
                for (int i = 0; i < this.Series.Count; i++)
                {
                    if ((s_charttype == "TRDF") || (s_charttype == "RELS"))
                        s_serien = this.Series[i].Name.ToString();
                    else
                        s_serien = this.Series[i].LegendText.ToString();

                    s_message = activeconn.GetText("select markerkind from chartdata where curvename = '" + SqlText(s_serien) + "'", ref s_color);

                    // A failed lookup falls back to a circle. An unknown code leaves the marker
                    // shape unchanged. Any exception is swallowed, so marker shapes never stop a
                    // chart from building.
                    if (s_message != "OK")
                    {
                        s_color = "Ci";
                    }

                    // Codes are the first two letters of the MarkerKind names, compared exactly:
                    // "Di" gives Diamond, "In" gives InvertedTriangle and "Tr" gives Triangle.
                    if (s_color == "Ci")
                        ((DevExpress.XtraCharts.LineSeriesView)this.Series[i].View).LineMarkerOptions.Kind = MarkerKind.Circle;
                    else if (s_color == "Cr")
                        ((DevExpress.XtraCharts.LineSeriesView)this.Series[i].View).LineMarkerOptions.Kind = MarkerKind.Cross;
                    else if (s_color == "Di")
                        ((DevExpress.XtraCharts.LineSeriesView)this.Series[i].View).LineMarkerOptions.Kind = MarkerKind.Diamond;
                    else if (s_color == "He")
                        ((DevExpress.XtraCharts.LineSeriesView)this.Series[i].View).LineMarkerOptions.Kind = MarkerKind.Hexagon;
                    else if (s_color == "In")
                        ((DevExpress.XtraCharts.LineSeriesView)this.Series[i].View).LineMarkerOptions.Kind = MarkerKind.InvertedTriangle;
                    else if (s_color == "Pe")
                        ((DevExpress.XtraCharts.LineSeriesView)this.Series[i].View).LineMarkerOptions.Kind = MarkerKind.Pentagon;
                    else if (s_color == "Pl")
                        ((DevExpress.XtraCharts.LineSeriesView)this.Series[i].View).LineMarkerOptions.Kind = MarkerKind.Plus;
                    else if (s_color == "Sq")
                        ((DevExpress.XtraCharts.LineSeriesView)this.Series[i].View).LineMarkerOptions.Kind = MarkerKind.Square;
                    else if (s_color == "St")
                        ((DevExpress.XtraCharts.LineSeriesView)this.Series[i].View).LineMarkerOptions.Kind = MarkerKind.Star;
                    else if (s_color == "Tr")
                        ((DevExpress.XtraCharts.LineSeriesView)this.Series[i].View).LineMarkerOptions.Kind = MarkerKind.Triangle;
                }
            }
            catch
            {
            }
            return s_message;
        }

        /// <summary>
        /// Draws a legend-only copy of the chart into a bitmap and adds it as a movable image
        /// annotation, so the user can drag the legend over the plot. LegendOnOff uses
        /// Annotations[0], so it expects this to have run.
        /// </summary>
        private void InitAnnotation(string s_charttype)
        {
            // c_width is used as the pixel height of one legend row and c_sizario as the pixels
            // per character. c_maxYearStringSize starts at 5, so the bitmap is at least five
            // characters wide.
            int c_cnt = 0;
            int c_width = 17;
            int c_sizario = 9;
            string legendText = "";
            int c_maxYearStringSize = 5;
            int l_stringsize = 0;
            int sub = 1;

            // Any "Legend" annotation from an earlier build is removed first, so rebuilding
            // replaces the image instead of adding another. Walking backward keeps indexes valid
            // while removing.
            for (int i = this.AnnotationRepository.Count - 1; i >= 0; i--)
            {
                if (this.AnnotationRepository[i].Name == "Legend")
                    this.AnnotationRepository.RemoveAt(i);
            }

            for (int i = 0; i < this.Series.Count; i++)
            {
                // For VMOL and SMOV, every series is forced into the legend before measuring. The
                // caller then resets ShowInLegend after this has run.
                if ((s_charttype == "VMOL") || (s_charttype == "SMOV"))
                {
                    c_sizario = 10;
                    this.Series[i].ShowInLegend = true;
                    sub++;
                    c_cnt++;
                    legendText = this.Series[i].LegendText.ToString();
                    l_stringsize = legendText.Length;
                    if (l_stringsize > c_maxYearStringSize)
                        c_maxYearStringSize = l_stringsize;
                }
                else
                {
                    // Series hidden from the legend, such as split pieces and bridges, are not
                    // counted, so the size follows the entries the clone's legend will draw.
                    if (this.Series[i].ShowInLegend)
                    {
                        sub++;
                        c_cnt++;
                        if ((s_charttype == "TRDF") || (s_charttype == "RELS"))
                            legendText = this.Series[i].Name.ToString();
                        else
                            legendText = this.Series[i].LegendText.ToString();

                        l_stringsize = legendText.Length;
                        if (l_stringsize > c_maxYearStringSize)
                            c_maxYearStringSize = l_stringsize;
                    }
                }
            }
            // The size is a rough estimate from text length. There are 9 px per character (10 for
            // VMOL and SMOV), at least 5 characters, and 17 px per row. Example: 4 entries,
            // longest 8 characters gives 72 x 68. Above 11 entries, the height is capped at 12
            // rows and the width doubled to make room for a second column.
            if (c_cnt == 0)
                return;

            int width = c_sizario * c_maxYearStringSize;
            int height = c_width;
            // Example: 15 entries with a longest text of 6 characters give a width of 9 x 6 x 2 =
            // 108 and a height of 17 x 12 = 204 pixels.
            if (c_cnt > 11)
            {
                width = width * 2;
                height = c_width * 12;
            }
            else
                height = c_width * c_cnt;

            Bitmap bmp = new Bitmap(width, height);

            // The clone is drawn instead of this control, so hiding the pane and titles does not
            // alter the visible chart. It is always disposed in finally.
            ChartControl chart = (ChartControl)(this.Clone());

            try
            {
                chart.Legend.Visible = true;
                chart.BorderOptions.Visible = false;
                chart.Padding.All = 0;
                chart.Width = width;
                chart.Legend.Border.Visible = false;
                chart.Legend.Margins.All = 0;
                chart.Legend.Padding.All = 0;
                chart.Legend.BackColor = Color.Transparent;
                chart.Legend.AlignmentHorizontal = LegendAlignmentHorizontal.LeftOutside;
                chart.Legend.AlignmentVertical = LegendAlignmentVertical.TopOutside;

                // With the titles cleared, the pane hidden and the legend aligned outside the top
                // left, the drawn bitmap holds only the legend entries.
                chart.Titles.Clear();
                ((XYDiagram2D)chart.Diagram).DefaultPane.Visible = false; 
                chart.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
            }
            finally
            {
                if (chart != null)
                    chart.Dispose();
            }

            // Named "Legend" so the next call can find and remove it. It starts at chart point
            // (150, 150), can be dragged at run time, and has a gray 2-pixel border with no
            // connector line.
            ImageAnnotation annotation = new ImageAnnotation("Legend", bmp);
            annotation.AnchorPoint.X = 150;
            annotation.AnchorPoint.Y = 150;
            annotation.RuntimeMoving = true;
            annotation.Border.Thickness = 2;
            annotation.Border.Color = Color.Gray;
            annotation.ConnectorStyle = AnnotationConnectorStyle.None;

            this.AnnotationRepository.Add(annotation);
        }

        /// <summary>
        /// Builds the whole chart for one chart type from the chartdata table and returns "OK" or
        /// an error text. Each branch reloads the data, replaces series and titles, sets axis names
        /// and ranges, and adds the legend annotation.
        /// </summary>
        public string BuildChartFromChartdata(bool b_IsTimeSerie, string s_charttype, string s_charttitle, string s_en_serie_pr_aar, int i_aar_mellom_serier)
        {
            // Stays "OK" for an unknown type or an empty CHARTDATA. A failed step becomes a thrown
            // cDBException that is caught at the end, so the first error text is returned and the
            // rest of the branch is skipped.
            string s_message = "OK";
            string s_tablename = "CHARTDATA";
            string s_paramtyp = string.Empty;
            // Padding factors handed to SetPrimaryAxesRange. Each branch sets them just before its
            // call and decides whether they are passed in order or swapped.
            double d_paslag_max = 0;
            double d_paslag_min = 0;

            try
            {
                // A new DataSet for each build, so tables start empty. The Clear calls before the
                // per-date loads below matter because those tables are filled many times within
                // one build.
                DataSet ds = new DataSet();

                // Time-series types. Rows with serieno 1 go to the primary series and rows with
                // serieno 2 go to the secondary series. Other serieno values are ignored. The
                // legend text is the curvename of the last row read.
                if ((s_charttype == "LOGN") || (s_charttype == "VOGL") || (s_charttype == "PORE") || (s_charttype == "VANN") || (s_charttype == "LEKK") || (s_charttype == "VOGP"))
                {
                    bool b_setvisualsekY = false;
                    string s_prim_axe_name = string.Empty;
                    string s_sec_axe_name = string.Empty;
                    string s_prim2_axe_name = string.Empty;
                    string s_x_axe_name = string.Empty;

                    // Drops any binding left by CoordTimeAxe, NonCoordTimeAxe or a TRDF/RELS
                    // build, so the series built by hand below are the only ones on the chart.
                    if (this.DataSource != null)
                        this.DataSource = null;

                    ChartTitle titles = new ChartTitle();
                    ChartTitle titles2 = new ChartTitle();
                    titles2.Text = "  ";
                    titles.Text = s_charttitle;
                    GetAxeName(ref s_prim_axe_name, ref s_prim2_axe_name, ref s_sec_axe_name, ref s_x_axe_name, s_charttype, MALESTAKK);

                    // Both series are created before the query. The primary series is added even
                    // if no row has serieno 1, and for LOGN, VOGL and VOGP the secondary is added
                    // even if it is empty.
                    Series series = new Series("primary", ViewType.Line);
                    series.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                    series.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.DateTime;

                    Series secondary = new Series("secondary", ViewType.Line);
                    secondary.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                    secondary.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.DateTime;

                    // Ordered by serieno only, so points join each series in the order the
                    // database returns them within that number. The DateTime argument scale then
                    // places them on the time axis.
                    s_message = activeconn.GetDataSet(ref ds, s_tablename, "select serieno, curvename, x_timeaxe, x_axe, y_axe from " + s_tablename + " order by serieno");

                    if (s_message != "OK")
                    {
                        throw new JTDBConn.cDBException(s_message);
                    }

                    DataTable dt = ds.Tables[s_tablename];
                    // Series are cleared only after the query has succeeded, so a failed query
                    // leaves the previous chart in place.
                    this.Series.Clear();

                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; ++i)
                        {
                            DataRow dr = dt.Rows[i];
                            string s_serieno = dr["serieno"].ToString();

                            if (s_serieno == "1")
                            {
                                series.Points.Add(new SeriesPoint(dr["x_timeaxe"].ToString(), Convert.ToDouble(dr["y_axe"])));
                                series.LegendText = dr["curvename"].ToString();
                            }
                            else if (s_serieno == "2")
                            {
                                secondary.Points.Add(new SeriesPoint(dr["x_timeaxe"].ToString(), Convert.ToDouble(dr["y_axe"])));
                                secondary.LegendText = dr["curvename"].ToString();
                            }
                        }

                        this.Series.Add(series);

                        // VOGP draws its second series on the primary axis; only LOGN and VOGL get
                        // a secondary Y axis.
                        if ((s_charttype == "LOGN") || (s_charttype == "VOGL") || (s_charttype == "VOGP"))
                        {
                            this.Series.Add(secondary);
                        }

                        ((XYDiagram)this.Diagram).SecondaryAxesY.Clear();
                        // The clear just above runs for every type of this branch, so PORE, VANN,
                        // LEKK and VOGP never keep a secondary axis from an earlier LOGN or VOGL
                        // build.
                        if ((s_charttype == "LOGN") || (s_charttype == "VOGL"))
                        {
                            CreateAndAttachSecondaryAxisY((XYDiagram)this.Diagram, secondary, s_sec_axe_name, true);
                            b_setvisualsekY = true;
                        }

                        if ((s_charttype == "LOGN") || (s_charttype == "VOGL"))
                        {
                            s_message = SetPrimaryAxesName(true, true, true, s_prim_axe_name, "", s_sec_axe_name);
                        }
                        else
                        {
                            s_message = SetPrimaryAxesName(true, true, false, s_prim_axe_name, "", s_sec_axe_name);
                        }

                        if (s_message != "OK")
                        {
                            throw new JTDBConn.cDBException(s_message);
                        }

                        this.Titles.Clear();
                        // The blank title above the real title adds spacing at the top of the
                        // chart.
                        this.Titles.AddRange(new ChartTitle[] { titles2, titles });
                        // The built-in legend stays off because InitAnnotation supplies a movable
                        // image legend instead.
                        this.Legend.Visible = false;

                        XYDiagram diagram = (XYDiagram)this.Diagram;

                        // An empty or unknown FORMAT_TIDSAKSE code leaves the axis format as the
                        // previous build or the default left it. The same holds for ENHET_TIDSAKSE
                        // below.
                        if (FORMAT_TIDSAKSE == "LT")
                            diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.LongTime;
                        else if (FORMAT_TIDSAKSE == "ST")
                            diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.ShortTime;
                        else if (FORMAT_TIDSAKSE == "LD")
                            diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.LongDate;
                        else if (FORMAT_TIDSAKSE == "SD")
                            diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.ShortDate;
                        else if (FORMAT_TIDSAKSE == "GE")
                            diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.General;
                        else if (FORMAT_TIDSAKSE == "MD")
                            diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.MonthAndDay;
                        else if (FORMAT_TIDSAKSE == "MY")
                            diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.MonthAndYear;
                        else if (FORMAT_TIDSAKSE == "QY")
                            diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.QuarterAndYear;

                        if (ENHET_TIDSAKSE == "H")
                            diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Hour;
                        else if (ENHET_TIDSAKSE == "D")
                            diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Day;
                        else if (ENHET_TIDSAKSE == "W")
                            diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Week;
                        else if (ENHET_TIDSAKSE == "M")
                            diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Month;
                        else if (ENHET_TIDSAKSE == "Q")
                            diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Quarter;
                        else if (ENHET_TIDSAKSE == "Y")
                            diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Year;

                        if (SCROLL_XAKSE == "J")
                            diagram.EnableAxisXScrolling = true;
                        else
                            diagram.EnableAxisXScrolling = false;

                        if (SCROLL_YAKSE == "J")
                            diagram.EnableAxisYScrolling = true;
                        else
                            diagram.EnableAxisYScrolling = false;

                        if (ZOOM_XAKSE == "J")
                            diagram.EnableAxisXZooming = true;
                        else
                            diagram.EnableAxisXZooming = false;

                        if (ZOOM_YAKSE == "J")
                            diagram.EnableAxisYZooming = true;
                        else
                            diagram.EnableAxisYZooming = false;
                    

                        // Both factors are 1 here, so a time-series Y range is fitted to the data
                        // without margin.
                        d_paslag_max = 1;
                        d_paslag_min = 1;

                        // Passing b_setvisualsekY keeps the secondary range call for charts that
                        // really have a secondary axis; for other types SecondaryAxesY[0] would
                        // not exist.
                        s_message = SetPrimaryAxesRange(false, true, b_setvisualsekY, false, false, d_paslag_max, d_paslag_min, "");

                        if (s_message != "OK")
                        {
                            throw new JTDBConn.cDBException(s_message);
                        }

                        // Limit lines are drawn only when VISGRENSE is "J". An unparsable limit
                        // text draws nothing.
                        if (VISGRENSE == "J")
                        {
                            createLevel(UPPERLIMIT, "upperLevel");
                            createLevel(LOWERLIMIT, "lowerLevel");
                        }
                    }
                    // Runs even with no rows: the old legend image is removed, no series is
                    // counted, and no new image is added. SetMarkersKind then runs after the
                    // bitmap is drawn, the reverse of the TRDF/RELS order.
                    InitAnnotation(s_charttype);
                    SetMarkersKind(s_charttype);
                }
                else if (s_charttype == "VLON")
                {
                    string s_prim_axe_name = string.Empty;
                    string s_sec_axe_name = string.Empty;
                    string s_prim2_axe_name = string.Empty;
                    string s_x_axe_name = string.Empty;

                    if (this.DataSource != null)
                        this.DataSource = null;

                    ChartTitle titles = new ChartTitle();
                    ChartTitle titles2 = new ChartTitle();
                    titles2.Text = "  ";
                    titles.Text = s_charttitle;
                    GetAxeName(ref s_prim_axe_name, ref s_prim2_axe_name, ref s_sec_axe_name, ref s_x_axe_name, s_charttype, MALESTAKK);

                    // VLON maps serieno 1 and 2 to two series on the primary axis and serieno 3 to
                    // the secondary axis.
                    Series series = new Series("primary", ViewType.Line);
                    series.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                    series.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.DateTime;

                    Series series2 = new Series("primary2", ViewType.Line);
                    series2.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                    series2.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.DateTime;

                    Series secondary = new Series("secondary", ViewType.Line);
                    secondary.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                    secondary.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.DateTime;

                    s_message = activeconn.GetDataSet(ref ds, s_tablename, "select serieno, curvename, x_timeaxe, x_axe, y_axe from " + s_tablename + " order by serieno");

                    if (s_message != "OK")
                    {
                        throw new JTDBConn.cDBException(s_message);
                    }

                    this.Series.Clear();
                    DataTable dt = ds.Tables[s_tablename];

                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; ++i)
                        {
                            DataRow dr = dt.Rows[i];
                            string s_serieno = dr["serieno"].ToString();

                            if (s_serieno == "1")
                            {
                                series.Points.Add(new SeriesPoint(dr["x_timeaxe"].ToString(), Convert.ToDouble(dr["y_axe"])));
                                series.LegendText = dr["curvename"].ToString();
                            }
                            else if (s_serieno == "2")
                            {
                                series2.Points.Add(new SeriesPoint(dr["x_timeaxe"].ToString(), Convert.ToDouble(dr["y_axe"])));
                                series2.LegendText = dr["curvename"].ToString();
                            }
                            else if (s_serieno == "3")
                            {
                                secondary.Points.Add(new SeriesPoint(dr["x_timeaxe"].ToString(), Convert.ToDouble(dr["y_axe"])));
                                secondary.LegendText = dr["curvename"].ToString();
                            }
                        }

                        // All three series are added whether or not their serieno occurred, so an
                        // empty series can sit on either axis, and the secondary axis is always
                        // created for VLON.
                        this.Series.Add(series);

                        this.Series.Add(series2);

                        this.Series.Add(secondary);

                        ((XYDiagram)this.Diagram).SecondaryAxesY.Clear();
                        CreateAndAttachSecondaryAxisY((XYDiagram)this.Diagram, secondary, s_sec_axe_name, true);

                        s_message = SetPrimaryAxesName(true, true, true, s_prim_axe_name, "", s_sec_axe_name);

                        if (s_message != "OK")
                        {
                            throw new JTDBConn.cDBException(s_message);
                        }

                        this.Titles.Clear();
                        this.Titles.AddRange(new ChartTitle[] { titles2, titles });
                        this.Legend.Visible = false;

                        // Example: primary values from 10 to 50 give an axis of 9.9 to 50.5. The
                        // secondary axis only changes if Y_SEKAXEMAX or Y_SEKAXEMIN is set.
                        d_paslag_max = 0.99;
                        d_paslag_min = 1.01;
                        // The factors are swapped here as well: the max is multiplied by 1.01 and
                        // the min by 0.99.
                        s_message = SetPrimaryAxesRange(false, true, true, false, false, d_paslag_min, d_paslag_max, "");

                        if (s_message != "OK")
                        {
                            throw new JTDBConn.cDBException(s_message);
                        }

                        if (VISGRENSE == "J")
                        {
                            createLevel(UPPERLIMIT, "upperLevel");
                            createLevel(LOWERLIMIT, "lowerLevel");
                        }
                    }

                    InitAnnotation(s_charttype);
                    SetMarkersKind(s_charttype);

                }
                else if ((s_charttype == "OPPR") || (s_charttype == "PLAN") || (s_charttype == "SNIT"))
                {
                    string s_prim_axe_name = string.Empty;
                    string s_sec_axe_name = string.Empty;
                    string s_prim2_axe_name = string.Empty;
                    string s_x_axe_name = string.Empty;
                    string s_curvename = string.Empty;
                    // previousX, previousY and previousCurve carry the last row into the next pass
                    // of the loop, so a step back in x can be bridged from the point before it.
                    string previousCurve = string.Empty;
                    double previousX = 0;
                    double previousY = 0;
                    // firstSerie makes the first row start the head series created before the
                    // loop. firstYear is read from the database only when INTERVAL is above 0 and
                    // otherwise stays 0.
                    bool firstSerie = true;
                    int firstYear = 0;

                    if (this.DataSource != null)
                        this.DataSource = null;

                    ChartTitle titles = new ChartTitle();
                    ChartTitle titles2 = new ChartTitle();
                    titles2.Text = "  ";
                    titles.Text = s_charttitle;
                    GetAxeName(ref s_prim_axe_name, ref s_prim2_axe_name, ref s_sec_axe_name, ref s_x_axe_name, s_charttype, MALESTAKK);

                    // Rows are ordered by serieno then time, so the points of each curve arrive
                    // together and in time order. The dam profile rows are excluded here and
                    // loaded separately below.
                    s_message = activeconn.GetDataSet(ref ds, s_tablename, "select serieno, curvename, x_timeaxe, nvl(x_axe,0) x_axe,  nvl(y_axe,0) y_axe from " + s_tablename + " where upper(curvename) <> upper('" + SqlText(JTLib.cJTApplicationText.GetUserMessage("DAMPROFILE")) + "') order by serieno, x_timeaxe");

                    if (s_message != "OK")
                    {
                        throw new JTDBConn.cDBException(s_message);
                    }

                    DataTable dt = ds.Tables[s_tablename];
                    this.Series.Clear();

                    if (dt.Rows.Count > 0)
                    {
                        // A profile curve is one series per curvename for as long as x does not
                        // decrease. When x steps back, the series is closed and a two-point bridge
                        // series (previous point to current point) is added. A new continuation
                        // series then starts at the current point. Continuations are named
                        // "primary_vmol", so they are hidden from the legend and take the head's
                        // colour.
                        Series seriesPoints = new Series("new_primary_vmol", ViewType.ScatterLine);

                        for (int i = 0; i < dt.Rows.Count; ++i)
                        {
                            DataRow dr = dt.Rows[i];
                            // nvl in the query turns null coordinates into 0, so these conversions
                            // see numbers. Each value goes through its text form before it is
                            // converted.
                            double xaxe = Convert.ToDouble(dr["x_axe"].ToString());
                            double yaxe = Convert.ToDouble(dr["y_axe"].ToString());
                            DateTime dt_Xtimeaxe = Convert.ToDateTime(dr["x_timeaxe"].ToString());
                            s_curvename = dr["curvename"].ToString();

                            if (firstSerie)
                            {
                                seriesPoints.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                seriesPoints.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                // Sorting is off so points are drawn in row order. Sorting by
                                // argument would join a curve that turns back on itself in the
                                // wrong order.
                                seriesPoints.SeriesPointsSorting = DevExpress.XtraCharts.SortingMode.None;
                                seriesPoints.Points.Add(new SeriesPoint(dr["x_axe"].ToString(), yaxe));
                                seriesPoints.LegendText = s_curvename;
                                firstSerie = false;
                            }
                            else
                            {
                                // Any change of curvename starts a new legend-visible head series.
                                if (s_curvename == previousCurve)
                                {
                                    if (xaxe >= previousX)
                                    {
                                        seriesPoints.Points.Add(new SeriesPoint(dr["x_axe"].ToString(), yaxe));
                                        seriesPoints.LegendText = s_curvename;
                                    }
                                    else//back
                                    {
                                        // Example: a curve with x 0, 5, 10 and then 3. At x 3 the
                                        // head holding 0, 5 and 10 is added, followed by a bridge
                                        // from (10, y at 10) to (3, y at 3). A new continuation
                                        // then starts at 3 and takes the following points while x
                                        // keeps growing.
                                        this.Series.Add(seriesPoints);

                                        seriesPoints = new Series("primary_vmol", ViewType.ScatterLine);
                                        seriesPoints.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                        seriesPoints.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                        seriesPoints.SeriesPointsSorting = DevExpress.XtraCharts.SortingMode.None;
                                        seriesPoints.Points.Add(new SeriesPoint(previousX.ToString(), previousY));
                                        seriesPoints.LegendText = dr["curvename"].ToString();

                                        seriesPoints.Points.Add(new SeriesPoint(dr["x_axe"].ToString(), yaxe));
                                        seriesPoints.LegendText = s_curvename;

                                        this.Series.Add(seriesPoints);

                                        seriesPoints = new Series("primary_vmol", ViewType.ScatterLine);
                                        seriesPoints.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                        seriesPoints.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                        seriesPoints.SeriesPointsSorting = DevExpress.XtraCharts.SortingMode.None;

                                        seriesPoints.Points.Add(new SeriesPoint(dr["x_axe"].ToString(), yaxe));
                                        seriesPoints.LegendText = s_curvename;
                                    }
                                }
                                else
                                {
                                    // A new curvename closes the open series and starts a head. No
                                    // bridge joins two different curves.
                                    this.Series.Add(seriesPoints);

                                    seriesPoints = new Series("new_primary_vmol", ViewType.ScatterLine);
                                    seriesPoints.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                    seriesPoints.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                    seriesPoints.SeriesPointsSorting = DevExpress.XtraCharts.SortingMode.None;
                                    seriesPoints.Points.Add(new SeriesPoint(dr["x_axe"].ToString(), yaxe));
                                    seriesPoints.LegendText = s_curvename;
                                }
                            }

                            previousX = xaxe;
                            previousY = yaxe;

                            previousCurve = s_curvename;
                        }

                        // The loop adds a series only when a later row closes it, so the last open
                        // series is added here.
                        this.Series.Add(seriesPoints);

                        if (DAMPROFILE == "J")
                        {
                            // order by 1 sorts the outline rows by x_axe, and the points are then
                            // re-sorted by value as described below.
                            s_message = activeconn.GetDataSet(ref ds, "DAMPROFILE", "select nvl(x_axe,0) x_axe,  nvl(y_axe,0) y_axe, curvename from " + s_tablename + " where upper(curvename) = upper('" + SqlText(JTLib.cJTApplicationText.GetUserMessage("DAMPROFILE")) + "') order by 1");

                            if (s_message != "OK")
                            {
                                throw new JTDBConn.cDBException(s_message);
                            }

                            DataTable dt1 = ds.Tables["DAMPROFILE"];
                            if (dt1.Rows.Count > 0)
                            {
                                Series damprofileserie = new Series("damprofile", ViewType.ScatterLine);

                                for (int i = 0; i < dt1.Rows.Count; ++i)
                                {
                                    DataRow dr = dt1.Rows[i];
                                    s_curvename = dr["curvename"].ToString();
                                    double yaxe = Convert.ToDouble(dr["y_axe"].ToString());

                                    damprofileserie.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                    damprofileserie.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                    // The dam profile points are sorted by descending value so the
                                    // outline is drawn top to bottom, whatever the row order.
                                    damprofileserie.SeriesPointsSorting = DevExpress.XtraCharts.SortingMode.Descending;
                                    damprofileserie.SeriesPointsSortingKey = DevExpress.XtraCharts.SeriesPointKey.Value_1;
                                    damprofileserie.Points.Add(new SeriesPoint(dr["x_axe"].ToString(), yaxe));
                                    damprofileserie.LegendText = s_curvename;

                                }


                                this.Series.Add(damprofileserie);
                            }

                        }

                        if (DAMPROFILEBETWEENDATES == "J")
                        {
                            // These tables stay in ds between loads, so each one is emptied before
                            // GetDataSet fills it again.
                            if (ds.Tables["DAMPROFILEBETWEENDATES"] != null)
                            {
                                ds.Tables["DAMPROFILEBETWEENDATES"].Clear();
                            }

                            // If the from-year is after a non-zero to-year, the user is warned and
                            // only the from-year bound is applied. A zero on either side means
                            // that side is open.
                            if ((PROFILEFROMYEAR > PROFILETOYEAR) && (PROFILETOYEAR != 0))
                            {
                                JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("FromYearGreaterThenToYear"));
                                // Example: from 2015 and to 2010 warns and keeps years from 2015
                                // on. From 0 and to 2010 keeps years up to 2010, and both 0 adds
                                // no year filter.
                                s_paramtyp = "and to_number(to_char(x_timeaxe,'YYYY')) >= " + PROFILEFROMYEAR;
                            }
                            else if ((PROFILEFROMYEAR == 0) && (PROFILETOYEAR == 0))
                            {
                                s_paramtyp = "";
                            }
                            else if ((PROFILEFROMYEAR > 0) && (PROFILETOYEAR == 0))
                            {
                                s_paramtyp = "and to_number(to_char(x_timeaxe,'YYYY')) >= " + PROFILEFROMYEAR;
                            }
                            else if ((PROFILEFROMYEAR == 0) && (PROFILETOYEAR > 0))
                            {
                                s_paramtyp = "and to_number(to_char(x_timeaxe,'YYYY')) <= " + PROFILETOYEAR;
                            }
                            else if ((PROFILEFROMYEAR > 0) && (PROFILETOYEAR > 0))
                            {
                                s_paramtyp = "and to_number(to_char(x_timeaxe,'YYYY')) >= " + PROFILEFROMYEAR + " and to_number(to_char(x_timeaxe,'YYYY')) <= " + PROFILETOYEAR;
                            }

                            // Distinct timestamps in ascending order, so the dated profile series
                            // are added oldest first. The thinning loop below relies on this order
                            // when it moves its base year forward.
                            s_message = activeconn.GetDataSet(ref ds, "DAMPROFILEBETWEENDATES", "select distinct x_timeaxe from " + s_tablename + " where upper(curvename) != upper('" + SqlText(JTLib.cJTApplicationText.GetUserMessage("DAMPROFILE")) + "') " + s_paramtyp + " order by 1");
                            if (s_message != "OK")
                            {
                                throw new JTDBConn.cDBException(s_message);
                            }

                            // firstYear is the base year for thinning by INTERVAL. It is read with
                            // the same year filter as the date list.
                            if (INTERVAL > 0)
                            {
                                // With INTERVAL 0 or less, no query runs, firstYear stays 0 and no
                                // series is thinned.
                                s_message = activeconn.GetInteger("select min(to_number(to_char(x_timeaxe,'YYYY'))) from " + s_tablename + " where upper(curvename) != upper('" + SqlText(JTLib.cJTApplicationText.GetUserMessage("DAMPROFILE")) + "') " + s_paramtyp, ref firstYear);

                                if (s_message != "OK")
                                {
                                    throw new JTDBConn.cDBException(s_message);
                                }
                            }

                            DataTable dt1 = ds.Tables["DAMPROFILEBETWEENDATES"];
                            if (dt1.Rows.Count > 0)
                            {
                                for (int i = 0; i < dt1.Rows.Count; ++i)
                                {
                                    DataRow dr = dt1.Rows[i];

                                    DateTime curentDateFromN = Convert.ToDateTime(dr["x_timeaxe"]);

                                    if (ds.Tables["PROFILESERIE"] != null)
                                    {
                                        ds.Tables["PROFILESERIE"].Clear();
                                    }

                                    // Each distinct date becomes its own profile series. Dates are
                                    // matched by Julian day, so readings at different times on the
                                    // same day merge into one series.
                                    s_message = activeconn.GetDataSet(ref ds, "PROFILESERIE", "select nvl(x_axe,0) x_axe,  nvl(y_axe,0) y_axe from " + s_tablename + " where to_number(to_char(x_timeaxe,'J')) = to_number(to_char(to_date('" + curentDateFromN.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) and upper(curvename) != upper('" + SqlText(JTLib.cJTApplicationText.GetUserMessage("DAMPROFILE")) + "')");
                                    if (s_message != "OK")
                                    {
                                        throw new JTDBConn.cDBException(s_message);
                                    }

                                    DataTable dt2 = ds.Tables["PROFILESERIE"];
                                    // Dates with a single point are skipped, since one point draws
                                    // no profile line.
                                    if (dt2.Rows.Count > 1)
                                    {
                                        // Every dated profile is named "damprofilebetween", so
                                        // neither draw handler matches it and each keeps its own
                                        // palette colour. Its legend entry is the date.
                                        Series damprofileserie = new Series("damprofilebetween", ViewType.ScatterLine);

                                        for (int i2 = 0; i2 < dt2.Rows.Count; ++i2)
                                        {
                                            DataRow dr2 = dt2.Rows[i2];
                                            double yaxe = Convert.ToDouble(dr2["y_axe"].ToString());

                                            damprofileserie.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                            damprofileserie.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                            damprofileserie.SeriesPointsSorting = DevExpress.XtraCharts.SortingMode.Descending;
                                            damprofileserie.SeriesPointsSortingKey = DevExpress.XtraCharts.SeriesPointKey.Value_1;
                                            damprofileserie.Points.Add(new SeriesPoint(dr2["x_axe"].ToString(), yaxe));
                                            // The legend text holds the date. The thinning loop
                                            // below parses it back with Convert.ToDateTime, so the
                                            // two formats have to stay readable by the current
                                            // culture.
                                            damprofileserie.LegendText = curentDateFromN.ToString("dd.MM.yyyy"); ;
                                        }
                                        this.Series.Add(damprofileserie);
                                    }
                                }
                            }
                        }

                        // The thinning window starts at firstYear and ends at firstYear +
                        // INTERVAL, so 2000 and 5 give an end of 2005. With INTERVAL 0 both are
                        // equal and no series is tested.
                        int s_fromyear = firstYear;
                        int s_toyear = s_fromyear + INTERVAL;

                        // Every series passes through this loop, curve pieces included, but only
                        // "damprofilebetween" series are thinned, in the order they were added.
                        for (int i = 0; i < this.Series.Count; i++)
                        {
                            string serie = this.Series[i].Name;
                            // Only curve heads, the dam profile and dated profiles go into the
                            // legend; bridge and continuation pieces do not.
                            if ((this.Series[i].Name == "new_primary_vmol") || (this.Series[i].Name == "damprofile") || (this.Series[i].Name == "damprofilebetween"))
                                this.Series[i].ShowInLegend = true;
                            else
                            {
                                this.Series[i].ShowInLegend = false;
                            }

                            ((DevExpress.XtraCharts.LineSeriesView)this.Series[i].View).LineMarkerOptions.Visible = false;
                            // Markers and labels are off for every profile series. SetMarkersKind,
                            // called later, changes only marker shapes, so markers stay hidden
                            // until MarkerOnOff turns them on.
                            this.Series[i].Label.Visible = false;

                            // This thins the per-date profiles to about one per INTERVAL years.
                            // Example: firstYear 2000 and INTERVAL 5. Years 2000 to 2004 after the
                            // first are hidden, and 2005 stays shown and moves the base to 2010.
                            // Later, 2012 stays shown and moves the base to 2017. Series of the
                            // base year itself always stay visible.
                            if ((this.Series[i].Name == "damprofilebetween") && (INTERVAL > 0))
                            {
                                DateTime legendDate = Convert.ToDateTime(this.Series[i].LegendText);
                                int year = legendDate.Year;

                                if (year == firstYear)
                                { }
                                else if (year < s_toyear)
                                {
                                    this.Series[i].Visible = false;
                                }
                                else if (year == s_toyear)
                                {
                                    firstYear = year;
                                    s_toyear = firstYear + INTERVAL;
                                }
                                else if (year > s_toyear)
                                {
                                    firstYear = year;
                                    s_toyear = firstYear + INTERVAL;
                                }
                            }
                        }

                        ((XYDiagram)this.Diagram).SecondaryAxesY.Clear();

                        // Profile charts have no secondary axis after the clear above, so the
                        // secondary title is not touched. The X title is the GetAxeName default
                        // unless X_AXENAME is set.
                        s_message = SetPrimaryAxesName(true, true, false, s_prim_axe_name, s_x_axe_name, "");

                        if (s_message != "OK")
                        {
                            throw new JTDBConn.cDBException(s_message);
                        }

                        this.Titles.Clear();
                        this.Titles.AddRange(new ChartTitle[] { titles2, titles });
                        this.Legend.Visible = false;

                        // Example: with y from 10 to 200 the axis becomes 9.99 to 200.2. A data
                        // minimum of exactly 0 stays 0 because the margin is a product.
                        d_paslag_max = 0.999;
                        d_paslag_min = 1.001;

                        // The factors are passed swapped on purpose: the method's max slot gets
                        // 1.001 and its min slot 0.999, so the range grows by 0.1% at each end.
                        s_message = SetPrimaryAxesRange(true, true, false, false, false, d_paslag_min, d_paslag_max, "");

                        if (s_message != "OK")
                        {
                            throw new JTDBConn.cDBException(s_message);
                        }


                    }
                    // Runs even when CHARTDATA is empty, which leaves no legend image.
                    InitAnnotation(s_charttype);
                    SetMarkersKind(s_charttype);
                }
                else if ((s_charttype == "TRDF") || (s_charttype == "RELS"))//trådføykte målere
                {
                    string s_prim_axe_name = string.Empty;
                    string s_sec_axe_name = string.Empty;
                    string s_prim2_axe_name = string.Empty;
                    string s_x_axe_name = string.Empty;

                    ChartTitle titles = new ChartTitle();
                    ChartTitle titles2 = new ChartTitle();
                    titles2.Text = "  ";
                    titles.Text = s_charttitle;
                    GetAxeName(ref s_prim_axe_name, ref s_prim2_axe_name, ref s_sec_axe_name, ref s_x_axe_name, s_charttype, MALESTAKK);

                    // Loaded as a table named SERIES, and that table is what the chart is bound to
                    // below.
                    s_message = activeconn.GetDataSet(ref ds, "SERIES", "select curvename, x_timeaxe, x_axe, y_axe, serieno, markerkind from " + s_tablename + " order by serieno");

                    if (s_message != "OK")
                    {
                        throw new JTDBConn.cDBException(s_message);
                    }

                    DataTable dt = ds.Tables["SERIES"];
                    // Clears the hand-built series of any earlier build. The series shown here
                    // come from the binding below, not from Series.Add.
                    this.Series.Clear();

                    // TRDF and RELS bind the table directly, so DevExpress makes one series per
                    // CURVENAME. The series names then come from the data.
                    ViewType viewType = ViewType.Line;
                    SeriesTemplate.PointOptions.PointView = DevExpress.XtraCharts.PointView.Undefined;
                    Legend.Visible = false;

                    // DataSource is replaced directly, so this branch needs no separate reset step
                    // as the other branches have.
                    DataSource = dt;
                    SeriesDataMember = "CURVENAME";
                    SeriesTemplate.ArgumentDataMember = "X_TIMEAXE";
                    SeriesTemplate.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.DateTime;
                    SeriesTemplate.ValueDataMembers.AddRange(new string[] { "Y_AXE" });
                    SeriesTemplate.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                    SeriesTemplate.View = new SeriesBase(viewType).View;

                    ((XYDiagram)this.Diagram).SecondaryAxesY.Clear();
                    s_message = SetPrimaryAxesName(true, true, false, s_prim_axe_name, "", "");

                    if (s_message != "OK")
                    {
                        throw new JTDBConn.cDBException(s_message);
                    }

                    this.Titles.Clear();
                    this.Titles.AddRange(new ChartTitle[] { titles2, titles });
                    this.Legend.Visible = false;

                    XYDiagram diagram = (XYDiagram)this.Diagram;

                    if (FORMAT_TIDSAKSE == "LT")
                        diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.LongTime;
                    else if (FORMAT_TIDSAKSE == "ST")
                        diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.ShortTime;
                    else if (FORMAT_TIDSAKSE == "LD")
                        diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.LongDate;
                    else if (FORMAT_TIDSAKSE == "SD")
                        diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.ShortDate;
                    else if (FORMAT_TIDSAKSE == "GE")
                        diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.General;
                    else if (FORMAT_TIDSAKSE == "MD")
                        diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.MonthAndDay;
                    else if (FORMAT_TIDSAKSE == "MY")
                        diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.MonthAndYear;
                    else if (FORMAT_TIDSAKSE == "QY")
                        diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.QuarterAndYear;

                    if (ENHET_TIDSAKSE == "H")
                        diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Hour;
                    else if (ENHET_TIDSAKSE == "D")
                        diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Day;
                    else if (ENHET_TIDSAKSE == "W")
                        diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Week;
                    else if (ENHET_TIDSAKSE == "M")
                        diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Month;
                    else if (ENHET_TIDSAKSE == "Q")
                        diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Quarter;
                    else if (ENHET_TIDSAKSE == "Y")
                        diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Year;

                    if (SCROLL_XAKSE == "J")
                        diagram.EnableAxisXScrolling = true;
                    else
                        diagram.EnableAxisXScrolling = false;

                    if (SCROLL_YAKSE == "J")
                        diagram.EnableAxisYScrolling = true;
                    else
                        diagram.EnableAxisYScrolling = false;

                    if (ZOOM_XAKSE == "J")
                        diagram.EnableAxisXZooming = true;
                    else
                        diagram.EnableAxisXZooming = false;

                    if (ZOOM_YAKSE == "J")
                        diagram.EnableAxisYZooming = true;
                    else
                        diagram.EnableAxisYZooming = false;
                    
                    // Example: y from 2 to 8 gives 1.98 to 8.08. All-negative data from -8 to -2
                    // gives -8.08 to -1.98 through the swap inside SetPrimaryAxesRange.
                    d_paslag_max = 0.99;
                    d_paslag_min = 1.01;
                    s_message = SetPrimaryAxesRange(false, true, false, false, false, d_paslag_min, d_paslag_max, "");

                    if (s_message != "OK")
                    {
                        throw new JTDBConn.cDBException(s_message);
                    }

                    if (VISGRENSE == "J")
                    {
                        createLevel(UPPERLIMIT, "upperLevel");
                        createLevel(LOWERLIMIT, "lowerLevel");
                    }

                    // Marker kinds are set before the legend bitmap is drawn, so the legend shows
                    // the final marker shapes.
                    SetMarkersKind(s_charttype);

                    InitAnnotation(s_charttype);
                }
                else if ((s_charttype == "VMOL") || (s_charttype == "SMOV"))//vann-stand-målloggere
                {
                    string s_prim_axe_name = string.Empty;
                    string s_sec_axe_name = string.Empty;
                    string s_prim2_axe_name = string.Empty;
                    string s_x_axe_name = string.Empty;
                    // s_year and previousCurve hold the row's year as text; here the year plays
                    // the part that the curvename plays in the profile branch.
                    string s_year = string.Empty;
                    string previousCurve = string.Empty;
                    double previousY = 0;
                    double previousX = 0;
                    bool firstSerie = true;
                    // The year of the first row, which becomes the base year for thinning by
                    // i_aar_mellom_serier.
                    int fromyear = 0;

                    if (this.DataSource != null)
                        this.DataSource = null;

                    ChartTitle titles = new ChartTitle();
                    ChartTitle titles2 = new ChartTitle();
                    titles2.Text = "  ";
                    titles.Text = s_charttitle;
                    GetAxeName(ref s_prim_axe_name, ref s_prim2_axe_name, ref s_sec_axe_name, ref s_x_axe_name, s_charttype, MALESTAKK);

                    // Rows come ordered by time only, so one year's readings form one curve and
                    // split only when x steps back.
                    s_message = activeconn.GetDataSet(ref ds, s_tablename, "select serieno, curvename, x_timeaxe, nvl(x_axe,0) x_axe,  nvl(y_axe,0) y_axe from " + s_tablename + " order by x_timeaxe");

                    if (s_message != "OK")
                    {
                        throw new JTDBConn.cDBException(s_message);
                    }

                    DataTable dt = ds.Tables[s_tablename];
                    this.Series.Clear();

                    if (dt.Rows.Count > 0)
                    {
                        Series seriesPoints = new Series("new_primary_vmol", ViewType.ScatterLine);

                        for (int i = 0; i < dt.Rows.Count; ++i)
                        {
                            DataRow dr = dt.Rows[i];
                            double xaxe = Convert.ToDouble(dr["x_axe"].ToString());
                            double yaxe = Convert.ToDouble(dr["y_axe"].ToString());
                            DateTime x_timeaxe = Convert.ToDateTime(dr["x_timeaxe"].ToString());
                            s_year = x_timeaxe.Year.ToString();

                            if (firstSerie)
                            {
                                seriesPoints.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                seriesPoints.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                seriesPoints.SeriesPointsSorting = DevExpress.XtraCharts.SortingMode.None;
                                seriesPoints.Points.Add(new SeriesPoint(dr["x_axe"].ToString(), yaxe));
                                // The legend text here is the year. The thinning loop below parses
                                // it with Convert.ToInt32.
                                seriesPoints.LegendText = s_year;

                                fromyear = Convert.ToInt32(x_timeaxe.Year);
                                firstSerie = false;
                            }
                            else
                            {
                                // && binds before ||, so with "N" every row continues the current
                                // series and only an x step-back splits it. With "J", a change of
                                // year also starts a new legend-visible series.
                                if ((s_year == previousCurve) && (s_en_serie_pr_aar == "J") || (s_en_serie_pr_aar == "N"))
                                {
                                    if (xaxe >= previousX)
                                    {
                                        seriesPoints.Points.Add(new SeriesPoint(dr["x_axe"].ToString(), yaxe));
                                        seriesPoints.LegendText = s_year;
                                    }
                                    else//back
                                    {
                                        this.Series.Add(seriesPoints);

                                        seriesPoints = new Series("primary_vmol", ViewType.ScatterLine);
                                        seriesPoints.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                        seriesPoints.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                        seriesPoints.SeriesPointsSorting = DevExpress.XtraCharts.SortingMode.None;
                                        seriesPoints.Points.Add(new SeriesPoint(previousX.ToString(), previousY));
                                        // This legend text is overwritten with the year two lines
                                        // down. The parse in the thinning loop needs the year
                                        // form.
                                        seriesPoints.LegendText = dr["curvename"].ToString();

                                        seriesPoints.Points.Add(new SeriesPoint(dr["x_axe"].ToString(), yaxe));
                                        seriesPoints.LegendText = s_year;

                                        this.Series.Add(seriesPoints);

                                        seriesPoints = new Series("primary_vmol", ViewType.ScatterLine);
                                        seriesPoints.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                        seriesPoints.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                        seriesPoints.SeriesPointsSorting = DevExpress.XtraCharts.SortingMode.None;

                                        seriesPoints.Points.Add(new SeriesPoint(dr["x_axe"].ToString(), yaxe));
                                        seriesPoints.LegendText = s_year;
                                    }
                                }
                                else
                                {
                                    // With "J", a change of year closes the open series and starts
                                    // a new head labelled with the new year. No bridge joins two
                                    // years.
                                    this.Series.Add(seriesPoints);

                                    seriesPoints = new Series("new_primary_vmol", ViewType.ScatterLine);
                                    seriesPoints.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                    seriesPoints.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                                    seriesPoints.SeriesPointsSorting = DevExpress.XtraCharts.SortingMode.None;
                                    seriesPoints.Points.Add(new SeriesPoint(dr["x_axe"].ToString(), yaxe));
                                    seriesPoints.LegendText = s_year;
                                }
                            }

                            previousX = xaxe;
                            previousY = yaxe;

                            previousCurve = s_year;
                        }

                        // The last open series is added after the loop, as in the profile branch.
                        this.Series.Add(seriesPoints);

                        // Thinning works the same way as for dated profiles: a year inside the gap
                        // i_aar_mellom_serier after the current base year is hidden, and a later
                        // year is shown and becomes the new base. Example: base 2010 and gap 3:
                        // 2011 and 2012 are hidden, and 2013 is shown with a new base of 2016.
                        int s_tofromyear = fromyear + i_aar_mellom_serier;

                        for (int j = 0; j < this.Series.Count; j++)
                        {
                            // With any value other than "J", every series leaves the legend and
                            // none is thinned. InitAnnotation, at the end of this branch, then
                            // sets ShowInLegend to true on every VMOL and SMOV series again.
                            if (s_en_serie_pr_aar == "J")
                            {
                                if (this.Series[j].Name == "new_primary_vmol")
                                {
                                    this.Series[j].ShowInLegend = true;
                                }
                                else
                                {
                                    this.Series[j].ShowInLegend = false;
                                }
                                // Bridge and continuation pieces also carry the year here, so they
                                // are shown or hidden together with their head.
                                int year = Convert.ToInt32(this.Series[j].LegendText);

                                if (year == fromyear)
                                { }
                                else if (year < s_tofromyear)
                                {
                                    this.Series[j].Visible = false;
                                }
                                else if (year == s_tofromyear)
                                {
                                    fromyear = year;
                                    s_tofromyear = fromyear + i_aar_mellom_serier;
                                }
                                else if (year > s_tofromyear)
                                {
                                    fromyear = year;
                                    s_tofromyear = fromyear + i_aar_mellom_serier;
                                }
                            }
                            else
                            {
                                this.Series[j].ShowInLegend = false;
                            }
                        }

                        ((XYDiagram)this.Diagram).SecondaryAxesY.Clear();

                        // The X title is the GetAxeName default unless X_AXENAME is set: the
                        // LEKKASJEUNIT text for VMOL, and the SETNING text with " (m)" for SMOV.
                        s_message = SetPrimaryAxesName(true, true, false, s_prim_axe_name, s_x_axe_name, "");

                        if (s_message != "OK")
                        {
                            throw new JTDBConn.cDBException(s_message);
                        }

                        this.Titles.Clear();
                        this.Titles.AddRange(new ChartTitle[] { titles2, titles });
                        this.Legend.Visible = false;

                        // Example: x from 0 to 50 and y from 100 to 120 give ranges of 0 to 50.05
                        // and 99.9 to 120.12.
                        d_paslag_max = 0.999;
                        d_paslag_min = 1.001;

                        // The factors are swapped as in the profile branch: max times 1.001, min
                        // times 0.999.
                        s_message = SetPrimaryAxesRange(true, true, false, false, false, d_paslag_min, d_paslag_max, "");

                        if (s_message != "OK")
                        {
                            throw new JTDBConn.cDBException(s_message);
                        }
                    }

                    // This branch has no SetMarkersKind call, so VMOL and SMOV series keep their
                    // default marker shape, and InitAnnotation is the last step.
                    InitAnnotation(s_charttype);
                }
                else
                {
                    ((XYDiagram)this.Diagram).AxisY.Title.Visible = false;

                    // An unrecognised chart type hides the Y title, drops any binding, clears
                    // titles and series, and returns "OK".
                    if (this.DataSource != null)
                        this.DataSource = null;

                    this.Titles.Clear();
                    this.Series.Clear();
                }
            }
            catch (JTDBConn.cDBException jtException)
            {
                // Every failure inside the branches arrives here, either as a cDBException with
                // its text in JTMessage or as another exception with its Message, so the method
                // itself does not throw.
                s_message = jtException.JTMessage;
            }
            catch (System.Exception ex)
            {
                s_message = ex.Message;
            }

            return s_message;
        }
    }
}
