/*
 * A DevExpress chart control that turns prepared measurement rows into line and spline series.
 * Most rows come from a CHARTDATA table, read through the connection given to the constructor.
 * Callers set the public axis, limit, profile and time-axis properties first. They then call
 * BuildChartFromChartdata with a chart-type code, or call NonCoordTimeAxe or CoordTimeAxe to bind
 * a DataSet. A build sets titles through GetAxeName and SetPrimaryAxesName, fits ranges with
 * SetPrimaryAxesRange, draws limit lines with createLevel and adds a movable legend picture with
 * InitAnnotation; the build methods return "OK" or an error text instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using CommonLibraries.DatabaseManager;

namespace GarnoVan
{
    /// <summary>
    /// The public properties below only store values, and changing one has no immediate effect.
    /// Their values are read while a chart is built or its ranges are set, so a change shows after
    /// the next build call. Several switches compare against the exact, case-sensitive text "J".
    /// Any other value, including an empty string, counts as off.
    /// </summary>
    public class cJTMaledataChart : DevExpress.XtraCharts.ChartControl
    {
        // ---------------------------------------------------------------------
        // -------------------     GLOBALE PARAMETRE     -----------------------
        // -------------------      GLOBAL VARIABLES      ----------------------
        // ---------------  Formaterer aksetittel/aksetekst  -------------------
        // --------------  Formats axis title/axis tag text, from  -------------
        // --------        JTMaledata_Edit / cJTMaledataForm      --------------
        private string s_x_axename = string.Empty;
        private string s_y_axename = string.Empty;
        private string s_z_axename = string.Empty;
        private string s_y_sekaxename = string.Empty;

        private string s_x_max = string.Empty; 
        private string s_y_max = string.Empty; 
        private string s_z_max = string.Empty; 
        /// <summary>
        /// The secondary-axis bounds have no data fallback, so with both blank, or both "0", the
        /// secondary axis keeps its automatic range.
        /// </summary>
        private string s_y_sekmax = string.Empty; 

        /// <summary>
        /// A min given without its max still counts, because only the pair "0"/"0" is ignored.
        /// Example: Y min "5" with Y max "" fixes the bottom at 5. The top then comes from the data
        /// maximum times the widening factor the caller passed.
        /// </summary>
        private string s_x_min = string.Empty; 
        private string s_y_min = string.Empty; 
        private string s_z_min = string.Empty;
        private string s_y_sekamin = string.Empty;

        /// <summary>
        /// Holds the colour of the last drawn "new_primary_vmol" series. It is assigned nowhere
        /// else, so it carries over between draw passes and between rebuilds of the chart.
        /// </summary>
        private System.Drawing.Color cl_marker;

        // ----------------------------------------------------------
        private string s_damprofile             = string.Empty;
        private string s_sorter                 = string.Empty;
        /// <summary>
        /// When DAMPROFILEBETWEENDATES is "J", the OPPR/PLAN/SNIT build adds one
        /// "damprofilebetween" series per distinct x_timeaxe date, filtered by the profile years.
        /// DAMPROFILE "J" adds the single DAMPROFILE curve in the same build.
        /// </summary>
        private string s_damprofilebetweendates = string.Empty;

        /// <summary>
        /// This value goes into the PLAN and SNIT axis titles through GetAxeName. Example: "25"
        /// gives a PLAN title ending in "  x 25 (m)".
        /// </summary>
        private string s_malestakk              = string.Empty;

        /// <summary>
        /// These limit texts are passed to createLevel as "upperLevel" and "lowerLevel" when
        /// VISGRENSE is "J", in the two-series, VLON and TRDF/RELS builds. A text that does not
        /// parse as a number draws no line; a readable one places the line at that value.
        /// </summary>
        private string s_upperlimit             = string.Empty; 
        private string s_lowerlimit             = string.Empty;
        private string s_visgrense              = string.Empty;

        /// <summary>
        /// These are scroll and zoom switches for the diagram axes, applied in the two-series and
        /// TRDF/RELS builds: "J" enables and anything else disables. The other builds leave the
        /// diagram's current scroll and zoom settings as they are.
        /// </summary>
        private string s_scroll_xakse           = string.Empty;
        private string s_scroll_yakse           = string.Empty;
        private string s_zoom_xakse             = string.Empty;
        private string s_zoom_yakse             = string.Empty;

        /// <summary>
        /// This is the unit code for the DateTime X axis: H, D, W, M, Q or Y select hour, day,
        /// week, month, quarter or year. Any other code leaves the unit already set on the axis.
        /// </summary>
        private string s_enhet_tidsakse         = string.Empty;
        /// <summary>
        /// This is the date format code for the X axis: LT, ST, LD, SD, GE, MD, MY or QY. Any other
        /// value, including empty, leaves the format already set on the axis.
        /// </summary>
        private string s_format_tidsxakse       = string.Empty;

        /// <summary>
        /// This connection runs every query in this class. The build and range methods turn any
        /// status other than "OK" from it into their own returned status.
        /// </summary>
        private DatabaseHandler activeconn  = null;

        /// <summary>
        /// These are year bounds for the per-date profile series, and 0 on either side leaves that
        /// side open. Example: from 2010 with to 0 keeps dates in 2010 or later, and from 0 with to
        /// 2012 keeps dates up to 2012.
        /// </summary>
        private int i_profilefromyear       = 0;
        private int i_profiletoyear         = 0;
        /// <summary>
        /// This is the year step for hiding "damprofilebetween" series. A value of 0 or below turns
        /// the thinning off, and every date series stays visible.
        /// </summary>
        private int i_interval              = 0;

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

        /// <summary>
        /// A non-blank X_AXENAME, Y_AXENAME or Y_SEKAXENAME replaces the title the builds compute
        /// for that axis in SetPrimaryAxesName. A text of only white space counts as blank.
        /// </summary>
        public string X_AXENAME
        {
            get { return s_x_axename; }
            set { s_x_axename = value; }
        }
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
        // ------------------------------------------------------------------------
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
        // ---------------------------------------------------------------------
        // -------------------   END GLOBALE PARAMETRE   -----------------------
        // -------------------    END GLOBAL VARIABLES   -----------------------
        // ---------------------------------------------------------------------

        public cJTMaledataChart(DatabaseHandler conn)
        {
            // Only the connection is kept here, and the chart holds no data until a build or bind
            // method runs.
            activeconn = conn;
            // Both draw handlers are attached once here and run on every repaint. Their effect
            // depends on the series names present at draw time, not on which build created the
            // series.
            CustomDrawSeriesPoint += new DevExpress.XtraCharts.CustomDrawSeriesPointEventHandler(cJTMaledataChart_CustomDrawSeriesPoint);
            CustomDrawSeries += new DevExpress.XtraCharts.CustomDrawSeriesEventHandler(cJTMaledataChart_CustomDrawSeries);
        }

        /// <summary>
        /// Series are drawn in collection order: each "new_primary_vmol" records its colour, and
        /// the following "primary_vmol" pieces reuse it. If that order is reordered, the colours
        /// are lost. Any series whose name contains "Level" is drawn in black.
        /// </summary>
        void cJTMaledataChart_CustomDrawSeries(object sender, DevExpress.XtraCharts.CustomDrawSeriesEventArgs e)
        {
            string s_seriename = e.Series.Name;

            // cl_marker keeps its value between draws, so a "primary_vmol" drawn before any
            // "new_primary_vmol" gets the default Color.
            if (s_seriename == "new_primary_vmol")
                cl_marker = (e.SeriesDrawOptions as DevExpress.XtraCharts.PointDrawOptions).Color;

            if (s_seriename == "primary_vmol")
                (e.SeriesDrawOptions as DevExpress.XtraCharts.PointDrawOptions).Color = cl_marker;
            
            // IndexOf here is case-sensitive, so "level" does not match. This test runs last, so
            // black overrides the marker colour for a name matching both tests.
            if (s_seriename.IndexOf("Level") > -1)
                (e.SeriesDrawOptions as DevExpress.XtraCharts.PointDrawOptions).Color = System.Drawing.Color.Black;
            

        }

        /// <summary>
        /// The test matches any name containing "_vmol", which covers "new_primary_vmol" and the
        /// "primary_vmol" pieces. It does not match "damprofile", "damprofilebetween" or "primary".
        /// </summary>
        void cJTMaledataChart_CustomDrawSeriesPoint(object sender, DevExpress.XtraCharts.CustomDrawSeriesPointEventArgs e)
        {
            // Markers of every "_vmol" series get a solid fill.
            if (e.Series.Name.IndexOf("_vmol") > -1)
                ((e.SeriesDrawOptions as DevExpress.XtraCharts.PointDrawOptions).Marker.FillStyle as DevExpress.XtraCharts.FillStyle2D).FillMode = DevExpress.XtraCharts.FillMode.Solid;
        }

        //*****************************************************************
        //                              SqlNumber                         *
        //   Returns the value as an integer literal, otherwise null      *
        //*****************************************************************
        private static string SqlNumber(string s_value)
        {
            // The text is parsed with the invariant culture and NumberStyles.Integer, which allow
            // surrounding white space and a leading sign but no decimal point or group separator.
            // Examples: " 42 " gives "42", "-7" gives "-7", and "4.2", "" or null give "null".
            long l_value;
            if (long.TryParse(s_value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out l_value))
                return l_value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // In SQL, the text null compared with = is never true, so a query using this result
            // matches no row.
            return "null";
        }// private static string SqlNumber(string s_value)

        //*****************************************************************
        //                              NonCoordTimeAxe                   *
        //   Pure time series serie                                       *
        //*****************************************************************
        public string NonCoordTimeAxe(ref System.Data.DataSet ds, string s_tablename, string s_tilst, string s_condtype)
        {
            // This method binds the caller's table directly. The template makes one line series
            // per tilst_objectid, with avlest_dato as DateTime argument and verdi as value. An
            // empty table changes nothing and returns "OK". After binding, SetPrimaryAxesRange
            // runs with only the trend flags. These set X from the computed start date to the
            // latest reading of s_tilst and fit Y to the readings in that window. Example:
            // readings from 100 to 105 give Y from 99.99 to 105.0105, using the factors 0.9999 and
            // 1.0001.
            string s_stat                       = "OK";
            int i_param_nr                      = 0;
            // This local hides the field of the same name, so Y_AXENAME is neither read nor
            // changed by this method.
            string s_y_axename                  = string.Empty;

            try
            {
                // A name that is not in ds makes the Tables indexer return null. The resulting
                // exception's message then becomes the returned status.
                if (ds.Tables[s_tablename].Rows.Count > 0)
                {
                    // ------------------------------------------------------------------------------------
                    // Test if it is a pure time axe serie and not a coordinated serie
                    // ved å se om det er en tilstandstype av rå type som pore, nedbør etc.
                    s_stat = activeconn.GetInteger("select paramnr from t160tilstander where objectid = " + SqlNumber(s_tilst), ref i_param_nr);
                    // Any status other than "OK" is raised as a DatabaseException, so the first
                    // catch turns it into the returned text and no chart settings change.
                    if (s_stat != "OK") throw new DatabaseException(s_stat);
                    
                    // Only paramnr -4, -6, -7 and -8 give a title. -5 and any other value leave
                    // the Y title empty.
                    if (i_param_nr == -4)
                        s_y_axename = "Lekkasje (l/s)";
                    else if (i_param_nr == -5)
                        s_y_axename = "";
                    else if (i_param_nr == -6)
                        s_y_axename = "Vannstand (m.o.h.)";
                    else if (i_param_nr == -7)
                        s_y_axename = "Nedbør (mm)";
                    else if (i_param_nr == -8)
                        s_y_axename = "Poretrykk (m.o.h.)";
                    // ------------------------------------------------------------------------------------
                    // -- exist atleast one tilstandsvverdi for the selected day and tilst_objectid
                    // ------------------------------------------------------------------------------------
                    // -- select the chart type for the current time series serie
                    DevExpress.XtraCharts.ViewType s_chart_view_type = DevExpress.XtraCharts.ViewType.Line;
                    this.SeriesTemplate.PointOptions.PointView = DevExpress.XtraCharts.PointView.Undefined;
     
                    // -- hvis legend should be visable = 
                    this.Legend.Visible = false;
                    
                    // -- define source - table name to datacomputing and export
                    this.DataSource = ds.Tables[s_tablename];
                    
                    // -- define serie layout
                    this.SeriesDataMember = "tilst_objectid";
                    // SeriesDataMember makes the control create one series per distinct
                    // tilst_objectid value, and these template settings apply to each of them.
                    this.SeriesTemplate.ArgumentDataMember = "avlest_dato";
                    this.SeriesTemplate.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.DateTime;
                    this.SeriesTemplate.ValueDataMembers.AddRange(new string[] { "verdi" });
                    this.SeriesTemplate.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                    // A SeriesBase of the chosen type is created only to supply a fresh view
                    // object for the template.
                    this.SeriesTemplate.View = new DevExpress.XtraCharts.SeriesBase(s_chart_view_type).View;
                    (((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisX as DevExpress.XtraCharts.Axis2D).Label.Staggered = true;
                    // --------------------------------------------------------------
                    ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Title.Text = s_y_axename;
                    // --------------------------------------------------------------
                    ((DevExpress.XtraCharts.Axis2D)((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY).Title.Visible = true;
                    ((DevExpress.XtraCharts.LineSeriesView)this.Series[0].View).LineMarkerOptions.Visible = false;
                    // Series[0] exists only if binding produced a series. Otherwise the exception
                    // is caught and its message returned.
                    this.Series[0].Label.Visible = false;

                    // --------------------------------------------------------------
                    // Set axes range
                    // --------------------------------------------------------------
                    s_stat = SetPrimaryAxesRange(false, false, false, true, true, 1.0001, 0.9999, s_tilst);
                }
            }
            catch (DatabaseException dbe)
            {
                // DatabaseException is caught before Exception, so its DatabaseMessage is returned
                // rather than the generic Message text.
                s_stat = dbe.DatabaseMessage;
            }
            catch (Exception er)
            {
                s_stat = er.Message;
            }

            return s_stat;
        }// public string NonCoordTimeAxe()

        //*****************************************************************
        //                              CoordTimeAxe                      *
        //   Always coordinate time serie                                 *
        //*****************************************************************
        public string CoordTimeAxe(ref System.Data.DataSet ds, string s_tablename, string s_tilst, string s_condtype, bool b_IsTimeSerie)
        {
            // This method reads the CHARTDATA table into the caller's DataSet and binds it, one
            // line series per CURVENAME. When b_IsTimeSerie is true, X_TIMEAXE is the argument on
            // a DateTime scale; otherwise X_AXE is the argument on a numerical scale. Unlike
            // NonCoordTimeAxe it sets no axis titles and no ranges, and it shows the control's own
            // legend. With no rows, only the DataSet changes, and "OK" is returned.
            string s_stat                      = "OK";
            string s_tablename2                = "CHARTDATA";


            try
            {
                // GetDataSet fills or adds the "CHARTDATA" table in the caller's ds, and that
                // table is then bound as DataSource.
                s_stat = activeconn.GetDataSet(ds, s_tablename2, "select curvename, x_timeaxe, x_axe, y_axe from " + s_tablename2);
                if (s_stat != "OK") throw new DatabaseException(s_stat);

                if (ds.Tables[s_tablename2].Rows.Count > 0)
                {
                    // ------------------------------------------------------------------------------------
                    // -- exist atleast one tilst for the selected day and tilst_objectid
                    // -- select the chart type for the current time series serie
                    DevExpress.XtraCharts.ViewType s_chart_view_type = DevExpress.XtraCharts.ViewType.Line;
                    this.SeriesTemplate.PointOptions.PointView = DevExpress.XtraCharts.PointView.Undefined;

                    // -- Vis legend = 
                    this.Legend.Visible = true;
                    // Centred horizontally and placed below the diagram, the legend stays outside
                    // the plotted area of the curves.
                    this.Legend.AlignmentHorizontal = DevExpress.XtraCharts.LegendAlignmentHorizontal.Center;
                    this.Legend.AlignmentVertical = DevExpress.XtraCharts.LegendAlignmentVertical.BottomOutside;

                    // -- define source - table name to datacomputing and export
                    this.DataSource = ds.Tables[s_tablename2];
                    
                    this.SeriesDataMember = "CURVENAME";
                    if (b_IsTimeSerie)
                    {
                        this.SeriesTemplate.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.DateTime;
                        this.SeriesTemplate.ArgumentDataMember = "X_TIMEAXE";
                    }
                    else
                    {
                        this.SeriesTemplate.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                        this.SeriesTemplate.ArgumentDataMember = "X_AXE";
                    }
                    this.SeriesTemplate.ValueDataMembers.AddRange(new string[] { "Y_AXE" });
                    this.SeriesTemplate.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;

                    this.SeriesTemplate.View = new DevExpress.XtraCharts.SeriesBase(s_chart_view_type).View;
                    (((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisX as DevExpress.XtraCharts.Axis2D).Label.Staggered = true;
                }
            }
            catch (DatabaseException dbe)
            {
                s_stat = dbe.DatabaseMessage;
            }
            catch (Exception er)
            {
                s_stat = er.Message;
            }

            return s_stat;

        }// public string CoordTimeAxe()

        //******************************************************************************
        //                           CreateAndAttachSecondaryAxisY                    **
        //  procedure created secondary axes                                          **
        //******************************************************************************
        static void CreateAndAttachSecondaryAxisY(DevExpress.XtraCharts.XYDiagram diagram, DevExpress.XtraCharts.Series series, string s_sec_axe_name, bool visible)
        {
            // The fixed name is only safe while each chart holds at most one secondary axis.
            DevExpress.XtraCharts.SecondaryAxisY myAxisY = new DevExpress.XtraCharts.SecondaryAxisY("axisY");
            myAxisY.Title.Text = s_sec_axe_name;
            myAxisY.Title.Visible = true;
            myAxisY.Visible = visible;
            // The axis is first added to the diagram's SecondaryAxesY, then this series' view is
            // pointed at it. The series is then scaled against the new axis, while the other
            // series stay on the primary Y axis.
            diagram.SecondaryAxesY.Add(myAxisY);
            (series.View as DevExpress.XtraCharts.XYDiagramSeriesViewBase).AxisY = myAxisY;
        }// static void CreateAndAttachSecondaryAxisY()

        //******************************************************************************
        //                           GetAxeName                                        **
        //  Format name on axe when chart is 2D and export                            **
        //******************************************************************************
        static void GetAxeName(ref string s_prim_axe_name, ref string s_prim2_axe_name, ref string s_sec_axe_name, ref string s_x_axe_name, string s_charttype, string s_malestakk)
        {
            // The four titles are filled by chart code from keyed texts supplied by
            // cJTApplicationText. The checks are separate ifs, but the codes differ, so at most
            // one block runs. An unknown code leaves all four strings as the caller passed them,
            // which is empty in BuildChartFromChartdata.
            string s_malestakk2 = s_malestakk;
            // Falls back to a scale of 10 in the PLAN and SNIT titles when MALESTAKK is null or
            // blank.
            if (s_malestakk2 == null || s_malestakk2.Trim() == string.Empty) s_malestakk2 = "10";

            if (s_charttype == "PORE")
            {
                s_prim_axe_name     = FDVLib.cJTApplicationText.GetUserMessage("POREUNIT");
                s_prim2_axe_name    = "";
                s_sec_axe_name      = "";
                s_x_axe_name        = FDVLib.cJTApplicationText.GetUserMessage("YEAR");                
            }
            if (s_charttype == "VANN")
            {
                s_prim_axe_name     = FDVLib.cJTApplicationText.GetUserMessage("VANNSTANDUNIT");
                s_prim2_axe_name    = "";
                s_sec_axe_name      = "";
                s_x_axe_name        = FDVLib.cJTApplicationText.GetUserMessage("YEAR");
            }
            if (s_charttype == "LEKK")
            {
                s_prim_axe_name     = FDVLib.cJTApplicationText.GetUserMessage("LEKKASJEUNIT");
                s_prim2_axe_name    = "";
                s_sec_axe_name      = "";
                s_x_axe_name        = FDVLib.cJTApplicationText.GetUserMessage("YEAR");
            }
            if (s_charttype == "LOGN")
            {
                s_prim_axe_name     = FDVLib.cJTApplicationText.GetUserMessage("LEKKASJEUNIT");
                s_prim2_axe_name    = "";
                s_sec_axe_name      = FDVLib.cJTApplicationText.GetUserMessage("NEDBORUNIT");
                s_x_axe_name        = FDVLib.cJTApplicationText.GetUserMessage("YEAR");
            }
            if (s_charttype == "VOGP")
            {
                // VOGP puts both unit texts on the primary title, joined by a comma, because the
                // build adds its second curve to the primary axis.
                s_prim_axe_name     = FDVLib.cJTApplicationText.GetUserMessage("POREUNIT") + ", " + FDVLib.cJTApplicationText.GetUserMessage("VANNSTANDUNIT");
                s_prim2_axe_name    = "";
                s_sec_axe_name      = "";
                s_x_axe_name        = FDVLib.cJTApplicationText.GetUserMessage("YEAR");
            }
            if (s_charttype == "VOGL")
            {
                // VOGL and LOGN name a secondary axis here. BuildChartFromChartdata creates a
                // secondary axis only for these two codes and for VLON.
                s_prim_axe_name     = FDVLib.cJTApplicationText.GetUserMessage("LEKKASJEUNIT");
                s_prim2_axe_name    = "";
                s_sec_axe_name      = FDVLib.cJTApplicationText.GetUserMessage("VANNSTANDUNIT");
                s_x_axe_name        = FDVLib.cJTApplicationText.GetUserMessage("YEAR");
            }
            // ------------------------------------------------------------------------
            if (s_charttype == "VMOL")
            {
                // For VMOL the X title comes from the LEKKASJEUNIT text instead of YEAR. This
                // matches the numeric x_axe arguments the VMOL build plots instead of dates.
                s_prim_axe_name     = FDVLib.cJTApplicationText.GetUserMessage("VANNSTANDUNIT");
                s_prim2_axe_name    = "";
                s_sec_axe_name      = "";
                s_x_axe_name        = FDVLib.cJTApplicationText.GetUserMessage("LEKKASJEUNIT");
            }
            // ------------------------------------------------------------------------
            if (s_charttype == "SMOV")
            {
                s_prim_axe_name     = FDVLib.cJTApplicationText.GetUserMessage("VANNSTANDUNIT");
                s_prim2_axe_name    = "";
                s_sec_axe_name      = "";
                s_x_axe_name        = FDVLib.cJTApplicationText.GetUserMessage("SETNING") + " (m)";
            }
            if (s_charttype == "TRDF")
            {
                s_prim_axe_name     = FDVLib.cJTApplicationText.GetUserMessage("FORSKYVNING") + " " + FDVLib.cJTApplicationText.GetUserMessage("OG") + " " + FDVLib.cJTApplicationText.GetUserMessage("SETNING") + " (m)";
                s_prim2_axe_name    = "";
                s_sec_axe_name      = "";
                s_x_axe_name        = FDVLib.cJTApplicationText.GetUserMessage("YEAR");
            }
            if (s_charttype == "RELS")
            {
                s_prim_axe_name     = FDVLib.cJTApplicationText.GetUserMessage("RELPROSUNIT");
                s_prim2_axe_name    = "";
                s_sec_axe_name      = "";
                s_x_axe_name        = FDVLib.cJTApplicationText.GetUserMessage("YEAR");
            }
            if (s_charttype == "PLAN")
            {
                // PLAN uses the same text on both axes, with the scale factor after a double
                // space. Example: with MALESTAKK blank, both titles end in "  x 10 (m)".
                s_prim_axe_name     = FDVLib.cJTApplicationText.GetUserMessage("AVSTAND") + " " + FDVLib.cJTApplicationText.GetUserMessage("OG") + " " + FDVLib.cJTApplicationText.GetUserMessage("FORSKYVNING") + "  x " + s_malestakk2 + " (m)";
                s_prim2_axe_name    = "";
                s_sec_axe_name      = "";
                s_x_axe_name        = FDVLib.cJTApplicationText.GetUserMessage("AVSTAND") + " " + FDVLib.cJTApplicationText.GetUserMessage("OG") + " " + FDVLib.cJTApplicationText.GetUserMessage("FORSKYVNING") + "  x " + s_malestakk2 + " (m)";
            }
            if (s_charttype == "SNIT")
            {
                // SNIT differs from PLAN only in its Y title, which uses the SETNING text and a
                // single space before the x. Its X title is the PLAN text.
                s_prim_axe_name     = FDVLib.cJTApplicationText.GetUserMessage("AVSTAND") + " " + FDVLib.cJTApplicationText.GetUserMessage("OG") + " " + FDVLib.cJTApplicationText.GetUserMessage("SETNING") + " x " + s_malestakk2 + " (m)";
                s_prim2_axe_name    = "";
                s_sec_axe_name      = "";
                s_x_axe_name        = FDVLib.cJTApplicationText.GetUserMessage("AVSTAND") + " " + FDVLib.cJTApplicationText.GetUserMessage("OG") + " " + FDVLib.cJTApplicationText.GetUserMessage("FORSKYVNING") + "  x " + s_malestakk2 + " (m)";
            }
            if (s_charttype == "OPPR")
            {
                // The OPPR Y title carries a literal formula text after the unit. Its X title is
                // the bare AVSTAND text, with no scale factor.
                s_prim_axe_name = FDVLib.cJTApplicationText.GetUserMessage("HOYDE") + " " + FDVLib.cJTApplicationText.GetUserMessage("OG") + " " + FDVLib.cJTApplicationText.GetUserMessage("SETNING") + " (m) = (H0-HN)/100";
                s_prim2_axe_name = "";
                s_sec_axe_name = "";
                s_x_axe_name = FDVLib.cJTApplicationText.GetUserMessage("AVSTAND");
            }
            if (s_charttype == "VLON")
            {
                // VLON puts both primary curves' unit texts on the primary title and the third
                // curve's unit on the secondary title.
                s_prim_axe_name     = FDVLib.cJTApplicationText.GetUserMessage("LEKKASJEUNIT") + ", " + FDVLib.cJTApplicationText.GetUserMessage("NEDBORUNIT");
                s_prim2_axe_name    = "";
                s_sec_axe_name      = FDVLib.cJTApplicationText.GetUserMessage("VANNSTANDUNIT");
                s_x_axe_name        = FDVLib.cJTApplicationText.GetUserMessage("YEAR");
            }            

        }// static void GetAxeName()

        //******************************************************************************
        //                           SetPrimaryAxesName                                **
        //  Format name on axe when chart is 2D and export                            **
        //******************************************************************************
        private string SetPrimaryAxesName(bool b_setvisualX, bool b_setvisualY, bool b_setvisualsekY, string s_prim_axe_name, string s_x_axe_name, string s_sek_axe_name)
        {
            // This method sets axis titles, with user text taking precedence over the computed
            // names passed in. Each flag handles one axis, so a false flag leaves that axis title
            // as it was. Errors, including a missing secondary axis, come back as the status text.
            string s_stat                 = "OK";
             
            try
            {
                if (b_setvisualY == true)
                {
                    if (Y_AXENAME != null && Y_AXENAME.Trim() != string.Empty)
                        ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Title.Text = this.Y_AXENAME;
                    else
                        ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Title.Text = s_prim_axe_name;

                    ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Title.Visible = true;
                }

                // The X title is hidden when both X_AXENAME and the passed name are blank. The
                // two-series, VLON and TRDF/RELS builds pass an empty name, so their X title shows
                // only when X_AXENAME is set.
                if (b_setvisualX == true)
                {
                    if (X_AXENAME != null && X_AXENAME.Trim() != string.Empty)
                    {
                        ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisX.Title.Text = this.X_AXENAME;
                        ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisX.Title.Visible = true;
                    }
                    else if (s_x_axe_name != null && s_x_axe_name.Trim() != string.Empty)
                    {
                        ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisX.Title.Text = s_x_axe_name;
                        ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisX.Title.Visible = true;
                    }
                    else
                        ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisX.Title.Visible = false;
                    
                    ((DevExpress.XtraCharts.Axis2D)((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisX).Label.Staggered = true;
                }

                // Needs SecondaryAxesY[0]. Without a secondary axis the index fails, and the
                // exception text is returned as the status.
                if (b_setvisualsekY == true)
                {
                    if (Y_SEKAXENAME != null && Y_SEKAXENAME.Trim() != string.Empty)
                        ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).SecondaryAxesY[0].Title.Text = this.Y_SEKAXENAME;
                    else
                        ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).SecondaryAxesY[0].Title.Text = s_sek_axe_name;
                }
            }
            catch (DatabaseException dbe)
            {
                s_stat = dbe.DatabaseMessage;
            }
            catch (Exception er)
            {
                s_stat = er.Message;
            }

            return s_stat;
            
        }// private string SetPrimaryAxesName()

        //******************************************************************************
        //                           OpenFile                                          *
        //  Open exported file in windows                                             *
        //******************************************************************************
        private static void OpenFile(string fileName)
        {
            // The dialog's reply is compared with the literal text "Yes", and any other reply
            // skips opening the file.
            if (FDVUserMessage.cUserMessage.AskMessageYesNo(FDVLib.cJTApplicationText.GetUserMessage("OPENFILE"), FDVLib.cStartData.JTFormTitle) == "Yes")
            {
                // Any exception from Start, for example when no program can open the file type,
                // shows the NOPROGRAM text instead of leaving the method.
                try 
                {
                    System.Diagnostics.Process p = new System.Diagnostics.Process();
                    p.StartInfo.FileName = fileName;
                    p.StartInfo.Verb = "Open";
                    p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
                    p.Start();
                }
                catch
                {                    
                    FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("NOPROGRAM"), FDVLib.cStartData.JTFormTitle);
                }
            }
        }// private static void OpenFile(string fileName)

        //******************************************************************************
        //                           ChangePalette                                     *
        //  Chart - Change chart palette                                              *
        //******************************************************************************
        public void ChangePalette(string s_palette)
        {
            // This literal is used only if reading PaletteName itself throws. Normally it is
            // replaced by the current palette name before the change.
            string s_oldpalette = "Nature Colors";

            try
            {
                // The current name is read before the change so a failing assignment can be
                // undone. Example: current "Office" and a requested name whose assignment throws
                // give the INVALIDPALETTE message, and "Office" is set again.
                s_oldpalette = this.PaletteName;
                this.PaletteName = s_palette;
            }
            catch
            {
                FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("INVALIDPALETTE") + ": " + s_palette, FDVLib.cStartData.JTFormTitle);
                // This restore runs outside the try, so an exception here leaves the method.
                this.PaletteName = s_oldpalette;
            }

        }// public void ChangePalette(string s_palette)
 
        //******************************************************************************
        //                           ExportTo                                          *
        //  Chart - Export to HTML, MHT, PDF, XLS, XLSX, IMAGE                        *
        //******************************************************************************
        public void ExportTo(string title, string filter, string exportFormat, System.Drawing.Imaging.ImageFormat format)
        {
            string fileName = "";

            if (this == null) return;

            // The filter only controls which file types the dialog lists. The writer is chosen by
            // exportFormat, whichever filter entry the user picks.
            System.Windows.Forms.SaveFileDialog saveDlg = new System.Windows.Forms.SaveFileDialog();
            
            saveDlg.Filter = filter;

            if (saveDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) 
            {
                fileName = saveDlg.FileNames[0];
            }

            // A cancelled dialog leaves fileName empty, so nothing is exported and OpenFile is not
            // called.
            if (fileName != "")
            {
                switch (exportFormat)
                {
                    case "HTML":
                        this.ExportToHtml(fileName);
                        break;
                    case "MHT":
                        this.ExportToMht(fileName);
                        break;
                    case "PDF":
                        // PDF is the only case that builds a printable link. The link renders the
                        // chart with the print options set below, and its printing system then
                        // writes the PDF.
                        DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink1 = new DevExpress.XtraPrinting.PrintableComponentLink(new DevExpress.XtraPrinting.PrintingSystem());
                        printableComponentLink1.Component = this;
                        // Stretch size mode and landscape paper make the chart fill a PDF page.
                        // Setting OptionsPrint before CreateDocument means it takes effect in this
                        // export.
                        this.OptionsPrint.SizeMode = DevExpress.XtraCharts.Printing.PrintSizeMode.Stretch;
                        printableComponentLink1.Landscape = true;
                        printableComponentLink1.CreateDocument();
                        printableComponentLink1.PrintingSystem.ExportToPdf(fileName);
                        break;
                    case "XLS":
                        this.ExportToXls(fileName);
                        break;
                    case "XLSX":
                        this.ExportToXlsx(fileName);
                        break;
                    case "IMAGE":
                        // Only the IMAGE case uses the format argument; the other cases write
                        // their own fixed format.
                        this.ExportToImage(fileName, format);
                        break;

                }

                // OpenFile runs after whichever case matched, and the user is asked before
                // anything is started.
                OpenFile(fileName);
            }
        }// public void ExportTo(string title, string filter, string exportFormat, System.Drawing.Imaging.ImageFormat format)

        //******************************************************************************
        //                             LabelArgumentAndValues                          *
        //  Show series Y valuse and X Datetime on the form                           *
        //******************************************************************************
        public void LabelArgumentAndValues()
        {

            // The label content is set on the series present now. Series created by a later build
            // do not get this setting.
            for (int s_serie = 0; s_serie < this.Series.Count; s_serie++)
                this.Series[s_serie].PointOptions.PointView = DevExpress.XtraCharts.PointView.ArgumentAndValues;

        }// public void LabelArgumentAndValues()

        //******************************************************************************
        //                             LabelArgument                                   *
        //  Show series X Datetime on the form                                        *
        //******************************************************************************
        public void LabelArgument()
        {
            for (int s_serie = 0; s_serie < this.Series.Count; s_serie++)
                this.Series[s_serie].PointOptions.PointView = DevExpress.XtraCharts.PointView.Argument;
        }// public void LabelArgument()

        //******************************************************************************
        //                             LabelValues                                     *
        //  Show series Y valuse on the form                                          *
        //******************************************************************************
        public void LabelValues()
        {

            for (int s_serie = 0; s_serie < this.Series.Count; s_serie++)
                this.Series[s_serie].PointOptions.PointView = DevExpress.XtraCharts.PointView.Values;

        }// public void LabelValues()

        //******************************************************************************
        //                             LabelSerieName                                  *
        //  Show series name on the form                                              *
        //******************************************************************************
        public void LabelSerieName()
        {
            for (int s_serie = 0; s_serie < this.Series.Count; s_serie++)
                this.Series[s_serie].PointOptions.PointView = DevExpress.XtraCharts.PointView.SeriesName;

        }// public void LabelSerieName()

        //******************************************************************************
        //                              MarkerLabelOnOff                               *
        //  Toggle show mouse move marker on the form "On/Off"                        *
        //******************************************************************************
        public void MarkerLabelOnOff()
        {

            // Each series is flipped on its own, so a mix of shown and hidden labels stays mixed,
            // with every series inverted.
            for (int s_serie = 0; s_serie < this.Series.Count; s_serie++)
            {
                if (this.Series[s_serie].Label.Visible == false)
                    this.Series[s_serie].Label.Visible = true;
                else if (this.Series[s_serie].Label.Visible == true)
                    this.Series[s_serie].Label.Visible = false;

            }

        }// public void MarkerLabelOnOff()

        //******************************************************************************
        //                              CopyToClipboard                                *
        //  Chart - copy bitmap to clipboard                                          *
        //******************************************************************************
        public void CopyToClipboard()
        {
            // The image is written to memory as PNG, and the position is reset to 0 so the Bitmap
            // constructor reads from the start. The finally block closes the stream whether or not
            // the copy succeeds.
            System.IO.MemoryStream fs = new System.IO.MemoryStream();

            try
            {
                this.ExportToImage(fs, System.Drawing.Imaging.ImageFormat.Png);
                fs.Seek(0, System.IO.SeekOrigin.Begin);
                System.Windows.Forms.Clipboard.SetImage(new System.Drawing.Bitmap(fs));
            }
            finally
            {
                fs.Close();
            }
        }// public void CopyToClipboard()

        //******************************************************************************
        //                          LegendOnOff                                        *
        //  Toggle Chart Annotaion Legend "On/Off"                                    *
        //******************************************************************************
        public void LegendOnOff()
        {

            // At least one entry in Annotations is needed. With none, the indexer throws, and
            // nothing here catches it.
            if (this.Annotations[0].Visible == true)
                this.Annotations[0].Visible = false;
            else
                this.Annotations[0].Visible = true;

        }// public void LegendOnOff()

        //******************************************************************************
        //                           MarkerOnOff                                       *
        //  Toggle visibility of line markers "On/Off"                                *
        //******************************************************************************
        public void MarkerOnOff()
        {

            // Each series view must be a LineSeriesView, and the builds here cast their Line and
            // Spline views the same way. Each series is flipped on its own, as in
            // MarkerLabelOnOff.
            for (int s_serie = 0; s_serie < this.Series.Count; s_serie++)
            {
                if ((this.Series[s_serie].View as DevExpress.XtraCharts.LineSeriesView).LineMarkerOptions.Visible == true)
                    (this.Series[s_serie].View as DevExpress.XtraCharts.LineSeriesView).LineMarkerOptions.Visible = false;
                else if ((this.Series[s_serie].View as DevExpress.XtraCharts.LineSeriesView).LineMarkerOptions.Visible == false)
                    (this.Series[s_serie].View as DevExpress.XtraCharts.LineSeriesView).LineMarkerOptions.Visible = true;
            }

        }// public void MarkerOnOff()

        //******************************************************************************
        //                                   SetPrimaryAxesRange                       *
        //  Sets the X- and the Y-axis data range in the diagram. If no date-time or  *
        //  logarithmic scale is used, max and min values are determined manually,    *
        //  because by default, scrolling in the diagram with the mouse wheel         *
        //  modifies the axis data range.                                             *
        //******************************************************************************
        private string SetPrimaryAxesRange(bool b_setvisualX, bool b_setvisualY, bool b_setvisualsekY, bool b_setvisualYTrend, bool b_setvisualXTrendDate, double d_paslag_max, double d_paslag_min, string s_tilst_objectid)
        {
            // This method fits axis ranges from data extremes and user bounds. For each enabled
            // axis it reads max and min from chartdata; the Y query skips curves on a secondary
            // axis. Non-blank user bounds replace those values, the widening factors are applied,
            // and Range.MinValue and MaxValue are set. Example: Y data from 10 to 50 with
            // d_paslag_max 1.01 and d_paslag_min 0.99 gives 9.9 to 50.5. Any failure, including
            // max below min, stops the method, leaves later axes untouched and is returned as
            // text.
            string s_stat                   = "OK";

            string s_serieno                = string.Empty;

            // The d_max_acctual values are read but never feed into the range.
            double d_max                    = 0, d_min = 0, d_max2 = 0, d_min2 = 0, d_max3 = 0, d_max_acctual = 0;
            double d_maxsek                 = 0, d_minsek = 0, d_max_acctualsek = 0;

            try
            {
                // ---------------------------------------------------------------------------------
                // Primary axis Y
                // ---------------------------------------------------------------------------------
                if (b_setvisualY == true)
                {
                    d_max = 0; d_min = 0; d_max_acctual = 0.0;

                    // Curves drawn on the secondary axis are left out of the primary range.
                    string s_ywhere = string.Empty;
                    // Only series already attached to a SecondaryAxisY and holding points are
                    // excluded. For this reason the builds create and attach the secondary axis
                    // before they call this method.
                    if (b_setvisualsekY == true)
                    {
                        for (int i = 0; i < this.Series.Count; i++)
                        {
                            // LegendText is used as the curve name because the two-series and VLON
                            // builds set it from the curvename column. Quotes are doubled so a
                            // name containing ' stays one SQL literal.
                            if ((this.Series[i].View as DevExpress.XtraCharts.XYDiagramSeriesViewBase).AxisY is DevExpress.XtraCharts.SecondaryAxisY && this.Series[i].Points.Count > 0)
                                s_ywhere = s_ywhere + " and curvename <> '" + this.Series[i].LegendText.Replace("'", "''") + "'";
                        }
                    }

                    // "where 1 = 1" gives a condition that the optional " and curvename <> ..."
                    // parts can follow without special handling for the first one.
                    s_stat = activeconn.GetText("select max(y_axe) from chartdata where 1 = 1" + s_ywhere, ref s_serieno);
                    if (s_stat != "OK") throw new DatabaseException(s_stat);
                    
                    if (Y_AXEMAX != null && Y_AXEMAX.Trim() != string.Empty)
                    {
                        // "0" and "0" means "no user range", and the data extreme is used.
                        if (Y_AXEMAX == "0" && Y_AXEMIN == "0")
                        {
                            // -- Do nothing
                        }
                        else
                        {
                            s_serieno   = Y_AXEMAX;
                            d_paslag_max = 1.0;
                        }
                    }
                    // With a user max, the text here is the user's bound and d_paslag_max is 1.0,
                    // so the bound is used exactly. Without one, the text is the data maximum from
                    // the query.
                    d_max = System.Convert.ToDouble(s_serieno);

                    // ------------------------------------------------------------
                    s_stat = activeconn.GetText("select min(y_axe) from chartdata where 1 = 1" + s_ywhere, ref s_serieno);
                    if (s_stat != "OK") throw new DatabaseException(s_stat);

                    if (Y_AXEMIN != null && Y_AXEMIN.Trim() != string.Empty)
                    {
                        if (Y_AXEMAX == "0" && Y_AXEMIN == "0")
                        {
                            // -- Do nothing
                        }
                        else
                        {
                            s_serieno    = Y_AXEMIN;
                            d_paslag_min = 1.0;
                        }
                    }
                    d_min = System.Convert.ToDouble(s_serieno);

                    // --------------------------------------------------------------
                    // -- Max and min is under zero - nederst i høyre hjørne (fra null)
                    // -- Vlon er tilstandstypen        (1)   (2)     (3)
                    // --                               |      \      |
                    // --                               v       v     v
                    // --                             |      |        |
                    // --                           --+------+---------+------------
                    // --                             |      |        |
                    // --                             |      |        |
                    if (d_max < 0 && d_min < 0)
                    {
                        // When both extremes are negative, the factors are swapped, so the range
                        // still widens outward. Example: max -2 and min -10 with factors 1.01 and
                        // 0.99 give max -1.98 and min -10.1.
                        d_max_acctual = System.Convert.ToDouble(((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Range.MaxValue);
                        d_max *= d_paslag_min;

                        d_max3 = System.Convert.ToDouble(((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Range.MinValue);
                        d_min *= d_paslag_max;
                    }
                    else
                    {
                        // Otherwise max is scaled by d_paslag_max and min by d_paslag_min. A bound
                        // of 0 stays 0 whatever the factor, so data starting at 0 keeps 0 as its
                        // lower edge.
                        d_max_acctual    = System.Convert.ToDouble(((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Range.MaxValue);
                        d_max *= d_paslag_max;

                        d_max3 = System.Convert.ToDouble(((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Range.MinValue);
                        d_min *= d_paslag_min;
                    }

                    // Both zero means no data and no user range, so the axis keeps automatic
                    // scaling.
                    if (d_max != 0 || d_min != 0)
                    {
                        if (d_max < d_min)
                            throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("YAXEMINCREATERTHENMAX"));

                        // Order of assignment matters. If the current MinValue is at or above the
                        // new max, min is set first so the range never inverts in between.
                        // Otherwise max goes first.
                        if (d_max3 >= d_max)
                        {
                            ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Range.MinValue = d_min;
                            ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Range.MaxValue = d_max;      
                        }
                        else
                        {
                            ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Range.MaxValue = d_max;
                            ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Range.MinValue = d_min;
                        }
                    }

                }//  if (b_setvisualY == true)


                // -------------------------------------------------------------------------
                // Primary axis X
                // -------------------------------------------------------------------------
                if (b_setvisualX == true)
                {
                    // The X section repeats the Y steps on the x_axe column, with no curve filter
                    // and no secondary-axis exclusion.
                    d_max2 = 0; d_min2 = 0; d_max_acctual = 0.0;

                    s_stat = activeconn.GetText("select max(x_axe) from chartdata", ref s_serieno);
                    if (s_stat != "OK") throw new DatabaseException(s_stat);

                    if (X_AXEMAX != null && X_AXEMAX.Trim() != string.Empty)
                    {
                        if (X_AXEMAX == "0" && X_AXEMIN == "0")
                        {
                            // -- Do nothing
                        }
                        else
                        {
                            s_serieno    = X_AXEMAX;
                            d_paslag_max = 1.0;
                        }
                    }
                    // X_AXEMAX and X_AXEMIN follow the same rules as the Y bounds: a non-blank
                    // value wins unless the pair is "0"/"0".
                    d_max2 = System.Convert.ToDouble(s_serieno);

                    // ------------------------------------------------------------
                    s_stat = activeconn.GetText("select min(x_axe) from chartdata", ref s_serieno);
                    if (s_stat != "OK") throw new DatabaseException(s_stat);

                    if (X_AXEMIN != null && X_AXEMIN.Trim() != string.Empty)
                    {
                        if (X_AXEMAX == "0" && X_AXEMIN == "0")
                        {
                            // -- Do nothing
                        }
                        else
                        {
                            s_serieno    = X_AXEMIN;
                            d_paslag_min = 1.0;
                        }
                    }
                    d_min2 = System.Convert.ToDouble(s_serieno);

                    // --------------------------------------------------------------
                    // -- Max and min is under zero - nederst i høyre hjørne (fra null)
                    // -- Sspm er tilstandstypen  (2)    (1)    (3)
                    // --                           \     |      |
                    // --                             v   v     v
                    // --                             |      |        |
                    // --                           --+------+---------+------------
                    // --                             |      |        |
                    // --                             |      |        |
                    d_max_acctual = System.Convert.ToDouble(((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisX.Range.MaxValue);
                    // Both extremes below zero swap the factors here as for Y, so the X range also
                    // widens outward.
                    if (d_max2 < 0 && d_min2 < 0)
                    {
                        d_max2 *= d_paslag_min;

                        d_max3 = System.Convert.ToDouble(((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisX.Range.MinValue);
                        d_min2 *= d_paslag_max;
                    }
                    else
                    {
                        d_max2 *= d_paslag_max;

                        d_max3 = System.Convert.ToDouble(((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisX.Range.MinValue);
                        d_min2 *= d_paslag_min;
                    }

                    if (d_max2 != 0 || d_min2 != 0)
                    {
                        if (d_max2 < d_min2)
                            throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("XAXEMINCREATERTHENMAX"));

                        // The same ordering rule as for Y applies here, with the current X
                        // MinValue held in d_max3.
                        if (d_max3 >= d_max2)
                        {
                            ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisX.Range.MinValue = d_min2;
                            ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisX.Range.MaxValue = d_max2;
                        }
                        else
                        {
                            ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisX.Range.MaxValue = d_max2;
                            ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisX.Range.MinValue = d_min2;
                        }
                    }

                }// if (b_setvisualX == true)


                // ---------------------------------------------------------------------------------
                // Secondary axis Y
                // ---------------------------------------------------------------------------------
                if (b_setvisualsekY == true)
                {
                    // -------------------------------------------------------------------------
                    // -- of type NaturalChart 
                    // -------------------------------------------------------------------------
                    d_maxsek = 0; d_minsek = 0; d_max_acctualsek = 0.0;

                    // Example: Y_SEKAXEMAX "30" with Y_SEKAXEMIN blank leaves the minimum at 0,
                    // giving a secondary range of 0 to 30.
                    if (Y_SEKAXEMAX != null && Y_SEKAXEMAX.Trim() != string.Empty)
                    {
                        if (Y_SEKAXEMAX == "0" && Y_SEKAXEMIN == "0")
                        {
                            // -- Do nothing
                        }
                        else
                        {
                            s_serieno    = Y_SEKAXEMAX;
                            // Unlike the primary axes, no widening factor is applied, so the
                            // secondary bounds are taken exactly as given.
                            d_maxsek = System.Convert.ToDouble(s_serieno);
                        }                        
                    }

                    // ----------------------------------------------------
                    if (Y_SEKAXEMIN != null && Y_SEKAXEMIN.Trim() != string.Empty) 
                    {
                        if (Y_SEKAXEMAX == "0" && Y_SEKAXEMIN == "0")
                        {
                            // -- Do nothing
                        }
                        else
                        {
                            s_serieno    = Y_SEKAXEMIN;
                            d_minsek    = System.Convert.ToDouble(s_serieno);
                        }
                    }

                    // Holds the current MinValue of the secondary axis, used like d_max3 to order
                    // the two assignments.
                    d_max_acctualsek = System.Convert.ToDouble(((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).SecondaryAxesY[0].Range.MinValue);

                    if (d_maxsek != 0 || d_minsek != 0)
                    {
                        if (d_maxsek < d_minsek)
                            throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("SEKYAXEMINCREATERTHENMAX"));

                        if (d_max_acctualsek >= d_maxsek)
                        {
                            ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).SecondaryAxesY[0].Range.MinValue = d_minsek;
                            ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).SecondaryAxesY[0].Range.MaxValue = d_maxsek;
                        }
                        else
                        {
                            ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).SecondaryAxesY[0].Range.MaxValue = d_maxsek;
                            ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).SecondaryAxesY[0].Range.MinValue = d_minsek;
                        }
                    }
                        
                }//  if (b_setvisualsekY == true)

                // -------------------------------------------------------------------------
                //  Update interval in diagram X och tilstandtstype trend
                // -------------------------------------------------------------------------
                if ((b_setvisualXTrendDate == true) || (b_setvisualYTrend == true))
                {
                    string s_result             = string.Empty;
                    // DefaultLastYears sets the span of the trend window in years. A null or blank
                    // value keeps 10, and a non-integer text makes Convert.ToInt32 throw, which
                    // ends the method with that message.
                    string s_lastYears          = FDVLib.cStartData.GetJTParameter("DefaultLastYears");
                    int i_lastyear              = 10;

                    // -------------------------------------------------------------
                    s_stat = activeconn.GetText("select " + FDVLib.isyDBC.isyDateToString("max(avlest_dato)") + " from t161tilstander_verdi where tilst_objectid = " + SqlNumber(s_tilst_objectid), ref s_result);
                    if (s_stat != "OK") throw new DatabaseException(s_stat);

                    DateTime dt_enddate;
                    // When the latest reading's date text cannot be parsed, neither trend axis
                    // changes, and the status stays the "OK" of the query.
                    if (DateTime.TryParse(s_result, out dt_enddate) == true)
                    {
                        if (s_lastYears != null && s_lastYears.Trim() != string.Empty)
                            i_lastyear = System.Convert.ToInt32(s_lastYears);

                        int i_year = dt_enddate.Year - i_lastyear;
                        // The start date takes today's month and day in the year given by the end
                        // year minus the span. Example: end 2020-06-30, span 10, today 3 March
                        // gives a start of 2010-03-03. On 29 February a non-leap start year gets
                        // 28 February.
                        DateTime dt_startdate = DateTime.Today.AddYears(i_year - DateTime.Today.Year);

                        // -- Update diagram X axe
                        if (b_setvisualXTrendDate == true)
                        {
                            ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisX.Range.MaxValue = dt_enddate;
                            ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisX.Range.MinValue = dt_startdate;
                        }

                        // -- Update diagram Y axe
                        if (b_setvisualYTrend == true)
                        {
                            // Trend Y follows the primary Y steps, but its extremes come from
                            // t161tilstander_verdi for this object and this date window, not from
                            // chartdata.
                            d_max = 0; d_min = 0; d_max_acctual = 0.0;

                            // Y extremes are limited to readings inside the shown date window, so
                            // the Y scale fits what is visible.
                            s_stat = activeconn.GetText("select max(verdi) from t161tilstander_verdi where tilst_objectid = " + SqlNumber(s_tilst_objectid) + " and "
                                                                                                                  + FDVLib.isyDBC.isyDateCompare("avlest_dato", dt_startdate, ">=") + "  and "
                                                                                                                  + FDVLib.isyDBC.isyDateCompare("avlest_dato", dt_enddate, "<=")                         , ref s_serieno);
                            if (s_stat != "OK") throw new DatabaseException(s_stat);

                            if (Y_AXEMAX != null && Y_AXEMAX.Trim() != string.Empty)
                            {
                                if (Y_AXEMAX == "0" && Y_AXEMIN == "0")
                                {
                                    // -- Do nothing
                                }
                                else
                                {
                                    s_serieno = Y_AXEMAX;
                                    d_paslag_max = 1.0;
                                }
                            }
                            // User Y bounds apply here as well, so a set Y_AXEMAX replaces the
                            // window maximum and fixes that factor at 1.0.
                            d_max = System.Convert.ToDouble(s_serieno);

                            // ------------------------------------------------------------
                            s_stat = activeconn.GetText("select min(verdi) from t161tilstander_verdi where tilst_objectid = " + SqlNumber(s_tilst_objectid) + " and "
                                                                                                                              + FDVLib.isyDBC.isyDateCompare("avlest_dato", dt_startdate, ">=") + "  and "
                                                                                                                              + FDVLib.isyDBC.isyDateCompare("avlest_dato", dt_enddate, "<=")                         , ref s_serieno);            
                            if (s_stat != "OK") throw new DatabaseException(s_stat);

                            if (Y_AXEMIN != null && Y_AXEMIN.Trim() != string.Empty)
                            {
                                if (Y_AXEMAX == "0" && Y_AXEMIN == "0")
                                {
                                    // -- Do nothing
                                }
                                else
                                {
                                    s_serieno    = Y_AXEMIN;
                                    d_paslag_min = 1.0;
                                }
                            }
                            d_min = System.Convert.ToDouble(s_serieno);

                            // --------------------------------------------------------------
                            // -- Max and min is under zero - nederst i høyre hjørne (fra null)
                            // -- Vlon er tilstandstypen        (1)   (2)     (3)
                            // --                               |      \      |
                            // --                               v       v     v
                            // --                             |      |        |
                            // --                           --+------+---------+------------
                            // --                             |      |        |
                            // --                             |      |        |
                            if (d_max < 0 && d_min < 0)
                            {
                                d_max_acctual = System.Convert.ToDouble(((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Range.MaxValue);
                                d_max *= d_paslag_min;

                                d_max3 = System.Convert.ToDouble(((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Range.MinValue);
                                d_min *= d_paslag_max;
                            }
                            else
                            {
                                d_max_acctual = System.Convert.ToDouble(((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Range.MaxValue);
                                d_max *= d_paslag_max;

                                d_max3 = System.Convert.ToDouble(((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Range.MinValue);
                                d_min *= d_paslag_min;
                            }

                            if (d_max != 0 || d_min != 0)
                            {
                                if (d_max < d_min)
                                    throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("YAXEMINCREATERTHENMAX"));

                                if (d_max3 >= d_max)
                                {
                                    ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Range.MinValue = d_min;
                                    ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Range.MaxValue = d_max;
                                }
                                else
                                {
                                    ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Range.MaxValue = d_max;
                                    ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Range.MinValue = d_min;
                                }
                            }

                        }//  if ( b_setvisualYTrend == true)

                    }// if (DateTime.TryParse())
                }// if ((b_setvisualXTrendDate == true) || (b_setvisualYTrend == true))

            }
            catch (DatabaseException dbe)
            {
                // The database status text is returned for DatabaseException and the message for
                // anything else. Axes set before the failure keep their new ranges.
                s_stat = dbe.DatabaseMessage;
            }
            catch (Exception er)
            {
                s_stat = er.Message;
            }

            return s_stat;
            
        }// private string SetPrimaryAxesRange()

        //******************************************************************************
        //                           createLevel                                       *
        //                                                                             *
        //******************************************************************************
        public void createLevel(string s_level, string s_constantname)
        {
            // This method adds a dashed red horizontal line on the primary Y axis at the value in
            // s_level. Any earlier line named s_constantname is replaced. A text that does not
            // parse as a number draws nothing, and an empty limit is one such text. A null s_level
            // throws out of the method.
            bool b_dbl = true;
            double d_verdi = 0.0;
            
            // Commas become dots for the first try. If the current culture rejects that, the
            // second try turns every dot into a comma. Example: "12,5" is tried as "12.5" and, if
            // that fails, as "12,5". AxisValue then receives the text in its last tried form, not
            // the parsed d_verdi.
            s_level = s_level.Replace(',', '.');
            if (double.TryParse(s_level, out d_verdi) == false)
            {
                s_level = s_level.Replace('.', ',');
                if (double.TryParse(s_level, out d_verdi) == false)
                {
                    b_dbl = false;
                }
            }

            if (b_dbl == true)
            {
                DevExpress.XtraCharts.XYDiagram diagram = ((DevExpress.XtraCharts.XYDiagram)(this.Diagram));

                if (diagram != null)
                {
                    // A line of the same name from an earlier build is removed first.
                    for (int i = diagram.AxisY.ConstantLines.Count - 1; i >= 0; i--)
                    {
                        if (diagram.AxisY.ConstantLines[i].Name == s_constantname)
                            diagram.AxisY.ConstantLines.RemoveAt(i);
                    }

                    // Create the constant line 'myConstantLine'
                    DevExpress.XtraCharts.ConstantLine myConstantLine = new DevExpress.XtraCharts.ConstantLine(s_constantname);

                    // Add 'myConstantLine' to 'Constant Lines Collection
                    // of the diagram Y axis.
                    diagram.AxisY.ConstantLines.Add(myConstantLine);

                    // Specify the constant line's axis value.
                    myConstantLine.AxisValue = s_level;

                    myConstantLine.Visible = true;
                    // ShowInLegend false keeps the line out of the chart legend, and its title is
                    // hidden, so only the dashed line appears.
                    myConstantLine.ShowInLegend = false;
                    myConstantLine.Title.Visible = false;
                    // ShowBehind false draws the line on top of the series instead of beneath
                    // them.
                    myConstantLine.ShowBehind = false;
                    myConstantLine.LegendText = "";
                    myConstantLine.Color = System.Drawing.Color.Red;
                    myConstantLine.LineStyle.DashStyle = DevExpress.XtraCharts.DashStyle.Dash;
                    myConstantLine.LineStyle.Thickness = 1;
                }
            }
        }// public void createLevel(string s_level, string s_constantname)

        //******************************************************************************
        //                           SetMarkersKind                                                                        *
        //                                                                             *
        //******************************************************************************
        private string SetMarkersKind(string s_charttype)
        {
            // This method sets each series' marker shape from the markerkind column of chartdata.
            // It matches series by curve name, using Name for TRDF and RELS and LegendText
            // otherwise. A failed lookup falls back to "Ci", and an unknown code leaves the shape
            // as it was. Any exception ends the loop silently, leaving the remaining series
            // unchanged. The callers here ignore the returned status.
            string s_stat = "OK";

            try
            {
                string s_seriename = string.Empty;
                string s_markerkind = string.Empty;

                for (int s_serie = 0; s_serie < this.Series.Count; s_serie++)
                {
                    if (s_charttype == "TRDF" || s_charttype == "RELS")
                        s_seriename = this.Series[s_serie].Name.ToString();
                    else
                        s_seriename = this.Series[s_serie].LegendText.ToString();

                    // Quotes are doubled so a curve name containing ' stays one SQL string
                    // literal.
                    s_stat = activeconn.GetText("select markerkind from chartdata where curvename = '" + s_seriename.Replace("'", "''") + "'", ref s_markerkind);
                    // A query error is not raised here; that series just gets the circle default.
                    // s_stat keeps the error text until the next lookup overwrites it, so only an
                    // error on the last series reaches the return value.
                    if (s_stat != "OK") s_markerkind = "Ci";

                    // The codes are case-sensitive. Example: "Sq" gives squares, while "sq" or
                    // "Sqr" match nothing and keep the previous shape.
                    if (s_markerkind == "Ci")
                        (this.Series[s_serie].View as DevExpress.XtraCharts.LineSeriesView).LineMarkerOptions.Kind = DevExpress.XtraCharts.MarkerKind.Circle;
                    else if (s_markerkind == "Cr")
                        (this.Series[s_serie].View as DevExpress.XtraCharts.LineSeriesView).LineMarkerOptions.Kind = DevExpress.XtraCharts.MarkerKind.Cross;
                    else if (s_markerkind == "Di")
                        (this.Series[s_serie].View as DevExpress.XtraCharts.LineSeriesView).LineMarkerOptions.Kind = DevExpress.XtraCharts.MarkerKind.Diamond;
                    else if (s_markerkind == "He")
                        (this.Series[s_serie].View as DevExpress.XtraCharts.LineSeriesView).LineMarkerOptions.Kind = DevExpress.XtraCharts.MarkerKind.Hexagon;
                    else if (s_markerkind == "In")
                        (this.Series[s_serie].View as DevExpress.XtraCharts.LineSeriesView).LineMarkerOptions.Kind = DevExpress.XtraCharts.MarkerKind.InvertedTriangle;
                    else if (s_markerkind == "Pe")
                        (this.Series[s_serie].View as DevExpress.XtraCharts.LineSeriesView).LineMarkerOptions.Kind = DevExpress.XtraCharts.MarkerKind.Pentagon;
                    else if (s_markerkind == "Pl")
                        (this.Series[s_serie].View as DevExpress.XtraCharts.LineSeriesView).LineMarkerOptions.Kind = DevExpress.XtraCharts.MarkerKind.Plus;
                    else if (s_markerkind == "Sq")
                        (this.Series[s_serie].View as DevExpress.XtraCharts.LineSeriesView).LineMarkerOptions.Kind = DevExpress.XtraCharts.MarkerKind.Square;
                    else if (s_markerkind == "St")
                        (this.Series[s_serie].View as DevExpress.XtraCharts.LineSeriesView).LineMarkerOptions.Kind = DevExpress.XtraCharts.MarkerKind.Star;
                    else if (s_markerkind == "Tr")
                        (this.Series[s_serie].View as DevExpress.XtraCharts.LineSeriesView).LineMarkerOptions.Kind = DevExpress.XtraCharts.MarkerKind.Triangle;
                }
            }
            catch
            {
            }

            return s_stat;

        }// private string SetMarkersKind(string s_charttype)


		//******************************************************************************
        //                       Initanootation                                         *
        //  Kalles for hver gang diagramtegnes                                         *
        //******************************************************************************
       private void InitAnnotation(string s_charttype)
       {
           // This method builds the legend as a picture. It counts the legend series and estimates
           // a size from the longest legend text. It then draws a clone of the chart, with only
           // its legend visible, into a bitmap, and adds that bitmap as a movable image annotation
           // named "Legend". It runs after each build, so the picture reflects the series and
           // their settings at that moment.
           int i_number_series    = 0;
           // This is the pixel height of one legend row: the image is i_width times the number of
           // entries tall.
           int i_width            = 17;
           // This is the estimated number of pixels per character. The image width is i_length
           // times the longest legend text, and at least 5 characters are assumed.
           int i_length           = 9;
           string s_legendname    = "";
           int i_max_length_legend= 5;
           int i_length_legend    = 0;
           
           int i_antall_serier    = 1;

           // The legend of an earlier build is removed, so only the new one stays.
           for (int i = this.AnnotationRepository.Count - 1; i >= 0; i--)
           {
               if (this.AnnotationRepository[i].Name == "Legend")
                   this.AnnotationRepository.RemoveAt(i);
           }

           for (int s_serie = 0; s_serie < this.Series.Count; s_serie++)
           {
               // For VMOL and SMOV every series is forced into the legend before measuring, and
               // the wider character estimate (10 px) is used.
               if (s_charttype == "VMOL" || s_charttype == "SMOV")
               {
                   i_length = 10;
                   // ShowInLegend is forced on the chart's own series, not on the clone, so the
                   // change stays in effect after this method returns.
                   this.Series[s_serie].ShowInLegend = true;
                   i_antall_serier     = i_antall_serier + 1;
                   i_number_series     = i_number_series + 1;
                   s_legendname        = this.Series[s_serie].LegendText.ToString();
                   i_length_legend     = s_legendname.Length;
                   if (i_length_legend > i_max_length_legend) i_max_length_legend = i_length_legend;
               }
               else
               {
                   if (this.Series[s_serie].ShowInLegend == true)
                   {
                       i_antall_serier     = i_antall_serier + 1;
                       i_number_series     = i_number_series + 1;

                       if (s_charttype == "TRDF" || s_charttype == "RELS")
                           s_legendname = this.Series[s_serie].Name.ToString();
                       else
                           s_legendname = this.Series[s_serie].LegendText.ToString();
                       
                       i_length_legend = s_legendname.Length;
                       if (i_length_legend > i_max_length_legend) i_max_length_legend = i_length_legend;
                   }
               }
           }

           // ----------------------------------------------------------
           int i_image_width        = i_length * i_max_length_legend;
           int i_image_height       = i_width;
           // Above 11 entries, the height stops at 12 rows and the width doubles. Example with 9
           // pixels per character: 3 entries with a longest text of 20 give 180 by 51 pixels. 14
           // entries with a longest text of 12 give 216 by 204.
           if (i_number_series > 11)
           {
               i_image_width    = i_image_width * 2;
               i_image_height   = i_width * 12;
           }
           else
               i_image_height   = i_width * i_number_series;


           // With no series in the legend there is nothing to draw, and no legend is added.
           if (i_number_series == 0)
               return;

           // The bitmap is created after the empty check, so no zero-height bitmap is attempted.
           // It is handed to the annotation and not disposed here.
           System.Drawing.Bitmap image = new System.Drawing.Bitmap(i_image_width, i_image_height);

           // ------------------------------------------------------------------------------
           using (DevExpress.XtraCharts.ChartControl cloneChart = (DevExpress.XtraCharts.ChartControl)this.Clone())
           {

               // -------------------------------------------------------------------------
               cloneChart.Legend.Visible                   = true;
               cloneChart.BorderOptions.Visible            = false;
               cloneChart.Padding.All                      = 0;
               // Only the width is set on the clone. The legend is pinned to the top-left outside
               // corner, titles are removed and the default pane is hidden, so the picture holds
               // the legend alone.
               cloneChart.Width                            = i_image_width;                   
               cloneChart.Legend.Border.Visible            = false;
               cloneChart.Legend.Margins.All               = 0;
               cloneChart.Legend.Padding.All               = 0;
               cloneChart.Legend.BackColor                 = System.Drawing.Color.Transparent;
               cloneChart.Legend.AlignmentHorizontal       = DevExpress.XtraCharts.LegendAlignmentHorizontal.LeftOutside;
               cloneChart.Legend.AlignmentVertical         = DevExpress.XtraCharts.LegendAlignmentVertical.TopOutside;
               cloneChart.Titles.Clear();
               (cloneChart.Diagram as  DevExpress.XtraCharts.XYDiagram2D).DefaultPane.Visible  = false;
               // DrawToBitmap renders the clone into the whole bitmap rectangle. The using block
               // disposes the clone afterwards, while the bitmap stays with this chart.
               cloneChart.DrawToBitmap(image, new System.Drawing.Rectangle(System.Drawing.Point.Empty, image.Size));

           }

           // -----------------------------------------------
           DevExpress.XtraCharts.ImageAnnotation annotation    = new DevExpress.XtraCharts.ImageAnnotation("Legend", image);
           // The starting position is fixed at 150/150. RuntimeMoving lets the user drag it off
           // the plot.
           annotation.AnchorPoint.X                            = 150;
           annotation.AnchorPoint.Y                            = 150;
           annotation.RuntimeMoving                            = true;
           annotation.Border.Thickness                         = 2;
           annotation.Border.Color                             = System.Drawing.Color.Gray;
           annotation.ConnectorStyle                           = DevExpress.XtraCharts.AnnotationConnectorStyle.StraightLine;
           // The annotation is added to AnnotationRepository, where the removal loop at the start
           // of the next call finds it again by the name "Legend".
           this.AnnotationRepository.Add(annotation);
       }// private void InitAnnotation()

        //******************************************************************************
        //                         BuildChartFromChartdata                             *
        //******************************************************************************
        public string BuildChartFromChartdata(bool b_IsTimeSerie, string s_charttype, string s_charttitle, string s_en_serie_pr_aar, int i_aar_mellom_serier)
        {
            // This method builds the chart for one chart-type code. Each recognised code reads
            // rows into a fresh DataSet, clears the series, creates series by hand or by binding,
            // and sets titles, axis names and ranges. Each then ends with the legend picture and,
            // for most codes, the marker shapes. Any other code clears the data source, titles and
            // series and hides the Y title. s_en_serie_pr_aar and i_aar_mellom_serier matter only
            // for VMOL and SMOV. An error ends the build at that step, keeps what was already set
            // and is returned as text.
            string s_stat                               = "OK";
            string s_tablename                          = "CHARTDATA";
            // This year-filter text is built only in the profile branch, and it stays empty unless
            // profile years are set.
            string s_where                              = "";


            double d_max2                               = 0, d_min2 = 0;

            try
            {
                // A new DataSet is made per call. GetDataSet fills named tables into it, and
                // within one call the profile branch fills its own tables, such as "DAMPROFILE",
                // into the same DataSet.
                System.Data.DataSet ds = new System.Data.DataSet();

                // -----------------------------------------------------------------------------------
                if (s_charttype == "LOGN" || s_charttype == "VOGL" || s_charttype == "PORE" || s_charttype == "VANN" || s_charttype == "LEKK" || s_charttype == "VOGP")
                {
                    System.Data.DataTable dt;
                    System.Data.DataRow dr;
                    string serieno                          = string.Empty;
                    
                    // This is true only for LOGN and VOGL, where it tells SetPrimaryAxesRange that
                    // a secondary axis exists. The primary Y range then leaves out the secondary
                    // curve, and the secondary bounds are applied.
                    bool b_OpenDiagram                      = false;
                    
                    string s_prim_axe_name                  = string.Empty;
                    string s_sec_axe_name                   = string.Empty;
                    string s_x_axe_name                     = string.Empty;
                    string s_prim2_axe_name                 = string.Empty;


                    // ------------------------------------------------------------------------------
                    if (this.DataSource != null) this.DataSource = null;

                    // ------------------------------------------------------------------------------
                    // -- making the reсord visable
                    // -- tilstandstypetype : "VANN", "PORE", "NEDB", "LEKK"
                    DevExpress.XtraCharts.ChartTitle cht_title              = new DevExpress.XtraCharts.ChartTitle();
                    DevExpress.XtraCharts.ChartTitle cht_subtitle           = new DevExpress.XtraCharts.ChartTitle();
                    // The blank subtitle is added before the title, which places a spacer line
                    // above it.
                    cht_subtitle.Text                                       = "  ";
                    cht_title.Text                                          = s_charttitle;

                    GetAxeName(ref s_prim_axe_name, ref s_prim2_axe_name, ref s_sec_axe_name, ref s_x_axe_name, s_charttype, this.MALESTAKK);

                    // ------------------------------------------------------------------------------
                    // -- define series
                    DevExpress.XtraCharts.Series series1                    = new DevExpress.XtraCharts.Series("primary", DevExpress.XtraCharts.ViewType.Line);
                    series1.ValueScaleType                                  = DevExpress.XtraCharts.ScaleType.Numerical;
                    series1.ArgumentScaleType                               = DevExpress.XtraCharts.ScaleType.DateTime;

                    DevExpress.XtraCharts.Series series2                    = new DevExpress.XtraCharts.Series("secondary", DevExpress.XtraCharts.ViewType.Line);
                    series2.ValueScaleType                                  = DevExpress.XtraCharts.ScaleType.Numerical;
                    series2.ArgumentScaleType                               = DevExpress.XtraCharts.ScaleType.DateTime;

                    // ------------------------------------------------------------------------------
                    // -- get data from datbase
                    s_stat = activeconn.GetDataSet(ds, s_tablename, "select serieno, curvename, x_timeaxe, x_axe, y_axe from " + s_tablename + " order by serieno");
                    if (s_stat != "OK") throw new DatabaseException(s_stat);

                    dt = ds.Tables[s_tablename];

                    // -- clear event
                    this.Series.Clear();

                    // With no rows, the series list stays empty, the chart and axis titles keep
                    // their values from the previous build, and only the legend and marker steps
                    // run.
                    if (dt.Rows.Count > 0)
                    {
                        // ------------------------------------------------------------------------------
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            dr              = dt.Rows[i];
                            // serieno is compared as text, so the column value has to print as "1"
                            // or "2" to be plotted.
                            serieno         = dr["serieno"].ToString();
                            
                            // serieno 1 goes to the primary series, 2 to the secondary. Other
                            // serieno values are ignored. The legend text ends as the curvename of
                            // the series' last row.
                            if (serieno == "1")
                            {
                                series1.Points.Add(new DevExpress.XtraCharts.SeriesPoint(dr["x_timeaxe"].ToString(), new double[] { System.Convert.ToDouble(dr["y_axe"]) }));
                                series1.LegendText      = dr["curvename"].ToString();
                            }
                            else if (serieno == "2")
                            {
                                series2.Points.Add(new DevExpress.XtraCharts.SeriesPoint(dr["x_timeaxe"].ToString(), new double[] { System.Convert.ToDouble(dr["y_axe"]) }));
                                series2.LegendText      = dr["curvename"].ToString();
                            }

                        }// for (int i = 0; i < dt.Rows.Count; i++)


                        // ------------------------------------------------------------------------------
                        // -- added series to chartcontrol
                        this.Series.Add(series1);
                        // PORE, VANN and LEKK show only series1; series2 is filled but not added.
                        if (s_charttype == "LOGN" || s_charttype == "VOGL" || s_charttype == "VOGP")
                            this.Series.Add(series2);

                        // ------------------------------------------------------------------------------
                        ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).SecondaryAxesY.Clear();

                        // VOGP adds series2 on the primary axis and has no secondary axis to title.
                        if (s_charttype == "LOGN" || s_charttype == "VOGL")
                        {
                            // The secondary axis is created right after SecondaryAxesY is cleared,
                            // so repeated builds keep exactly one secondary axis.
                            CreateAndAttachSecondaryAxisY((DevExpress.XtraCharts.XYDiagram)this.Diagram, series2, s_sec_axe_name, true);
                            b_OpenDiagram       = true;
                        }

                        if (s_charttype == "LOGN" || s_charttype == "VOGL")
                            s_stat = SetPrimaryAxesName(true, true, true, s_prim_axe_name, "", s_sec_axe_name);
                        else
                            s_stat = SetPrimaryAxesName(true, true, false, s_prim_axe_name, "", s_sec_axe_name);

                        if (s_stat != "OK") throw new DatabaseException(s_stat);

                        // ------------------------------------------------------------------------------
                        // -- Add chart title
                        this.Titles.Clear();
                        // Titles are cleared before they are added, so a rebuild does not stack
                        // them. The control's own legend is then switched off, and InitAnnotation
                        // supplies a legend picture instead.
                        this.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] { cht_subtitle, cht_title });

                        // -- Visible legend
                        this.Legend.Visible = false;

                        // ------------------------------------------------------------------------------
                        // -- set attributes on axis X
                        DevExpress.XtraCharts.XYDiagram diagram = (DevExpress.XtraCharts.XYDiagram)(this.Diagram);
                        
                        // Codes not listed leave the axis format and unit as they were.
                        if (this.FORMAT_TIDSAKSE == "LT") 
                            diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.LongTime;
                        else if (this.FORMAT_TIDSAKSE == "ST") 
                            diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.ShortTime;
                        else if (this.FORMAT_TIDSAKSE == "LD") 
                            diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.LongDate;
                        else if (this.FORMAT_TIDSAKSE == "SD") 
                            diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.ShortDate;
                        else if (this.FORMAT_TIDSAKSE == "GE") 
                            diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.General;
                        else if (this.FORMAT_TIDSAKSE == "MD") 
                            diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.MonthAndDay;
                        else if (this.FORMAT_TIDSAKSE == "MY") 
                            diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.MonthAndYear;
                        else if (this.FORMAT_TIDSAKSE == "QY") 
                            diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.QuarterAndYear;

                        if (this.ENHET_TIDSAKSE == "H") 
                            diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Hour;
                        else if (this.ENHET_TIDSAKSE == "D") 
                            diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Day;
                        else if (this.ENHET_TIDSAKSE == "W") 
                            diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Week;
                        else if (this.ENHET_TIDSAKSE == "M")
                            diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Month;
                        else if (this.ENHET_TIDSAKSE == "Q") 
                            diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Quarter;
                        else if (this.ENHET_TIDSAKSE == "Y") 
                            diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Year;

                        if (this.SCROLL_XAKSE == "J") 
                            diagram.EnableAxisXScrolling = true;
                        else 
                            diagram.EnableAxisXScrolling = false;
                          
                        if (this.SCROLL_YAKSE == "J") 
                            diagram.EnableAxisYScrolling = true;
                        else 
                            diagram.EnableAxisYScrolling = false;
                        
                        if (this.ZOOM_XAKSE == "J") 
                            diagram.EnableAxisXZooming = true;
                        else 
                            diagram.EnableAxisXZooming = false;

                        if (this.ZOOM_YAKSE == "J") 
                            diagram.EnableAxisYZooming = true;
                        else 
                            diagram.EnableAxisYZooming = false;

                        // ------------------------------------------------------------------------------
                        d_min2 = 1.0;
                        // Factors of 1.0 make the Y range the exact data extremes. Example: data
                        // from 3.2 to 7.9 gives a range of 3.2 to 7.9.
                        d_max2 = 1.0;

                        // X is not ranged here, so the time axis keeps its automatic range. The
                        // secondary flag follows b_OpenDiagram.
                        s_stat = SetPrimaryAxesRange(false, true, b_OpenDiagram, false, false, d_max2, d_min2, "");
                        if (s_stat != "OK") throw new DatabaseException(s_stat);

                        // ------------------------------------------------------------------------------
                        if (this.VISGRENSE == "J")
                        {
                            // The limit lines are added only when rows exist, after the Y range
                            // has been set.
                            createLevel(this.UPPERLIMIT, "upperLevel");
                            createLevel(this.LOWERLIMIT, "lowerLevel");
                        }

                    }// if (dt.Rows.Count > 0)

                    // InitAnnotation and SetMarkersKind run even on empty data. With no series no
                    // legend is added.
                    InitAnnotation(s_charttype);
                    SetMarkersKind(s_charttype);

                }// if (s_charttype == "LOGN" || s_charttype == "VOGL" || s_charttype == "PORE" || s_charttype == "VANN" || s_charttype == "LEKK" || s_charttype == "VOGP")
                // -----------------------------------------------------------------------------------
                else if (s_charttype == "VLON")
                {
                    // VLON follows the two-series branch but uses three series. serieno 1 and 2
                    // share the primary axis, and 3 goes on a secondary axis that is created
                    // whenever the table has rows.
                    System.Data.DataTable dt;
                    System.Data.DataRow dr;
                    string serieno                          = string.Empty;

                    string s_prim_axe_name                  = string.Empty;
                    string s_prim2_axe_name                 = string.Empty;
                    string s_sec_axe_name                   = string.Empty;
                    string s_x_axe_name                     = string.Empty;

                    // ------------------------------------------------------------------------------
                    if (this.DataSource != null) this.DataSource = null;

                    // ------------------------------------------------------------------------------
                    // -- making the reсord visable
                    DevExpress.XtraCharts.ChartTitle cht_title              = new DevExpress.XtraCharts.ChartTitle();
                    DevExpress.XtraCharts.ChartTitle cht_subtitle           = new DevExpress.XtraCharts.ChartTitle();
                    cht_subtitle.Text                                       = "  ";
                    cht_title.Text                                          = s_charttitle;

                    GetAxeName(ref s_prim_axe_name, ref s_prim2_axe_name, ref s_sec_axe_name, ref s_x_axe_name, s_charttype, this.MALESTAKK);

                    // ------------------------------------------------------------------------------
                    // -- define series
                    DevExpress.XtraCharts.Series series1                    = new DevExpress.XtraCharts.Series("primary", DevExpress.XtraCharts.ViewType.Line);
                    series1.ValueScaleType                                  = DevExpress.XtraCharts.ScaleType.Numerical;
                    series1.ArgumentScaleType                               = DevExpress.XtraCharts.ScaleType.DateTime;

                    DevExpress.XtraCharts.Series series2                    = new DevExpress.XtraCharts.Series("primary2", DevExpress.XtraCharts.ViewType.Line);
                    series2.ValueScaleType                                  = DevExpress.XtraCharts.ScaleType.Numerical;
                    series2.ArgumentScaleType                               = DevExpress.XtraCharts.ScaleType.DateTime;

                    DevExpress.XtraCharts.Series series3                    = new DevExpress.XtraCharts.Series("secondary", DevExpress.XtraCharts.ViewType.Line);
                    series3.ValueScaleType                                  = DevExpress.XtraCharts.ScaleType.Numerical;
                    series3.ArgumentScaleType                               = DevExpress.XtraCharts.ScaleType.DateTime;

                    // ------------------------------------------------------------------------------
                    // -- get data from datbase
                    s_stat = activeconn.GetDataSet(ds, s_tablename, "select serieno, curvename, x_timeaxe, x_axe, y_axe from " + s_tablename + " order by serieno");
                    if (s_stat != "OK") throw new DatabaseException(s_stat);

                    // -- clear event
                    this.Series.Clear();

                    dt = ds.Tables[s_tablename];
                    if (dt.Rows.Count > 0)
                    {
                        // ------------------------------------------------------------------------------
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            dr         = dt.Rows[i];
                            serieno    = dr["serieno"].ToString();
                            
                           // VLON uses three series: 1 and 2 on the primary axis, 3 on the
                           // secondary.
                           if (serieno == "1")
                            {
                                series1.Points.Add(new DevExpress.XtraCharts.SeriesPoint(dr["x_timeaxe"].ToString(), new double[] { System.Convert.ToDouble(dr["y_axe"]) }));
                                series1.LegendText      = dr["curvename"].ToString();
                            }
                            else if (serieno == "2")
                            {
                                series2.Points.Add(new DevExpress.XtraCharts.SeriesPoint(dr["x_timeaxe"].ToString(), new double[] { System.Convert.ToDouble(dr["y_axe"]) }));
                                series2.LegendText      = dr["curvename"].ToString();
                            }
                            else if (serieno == "3")
                            {
                                series3.Points.Add(new DevExpress.XtraCharts.SeriesPoint(dr["x_timeaxe"].ToString(), new double[] { System.Convert.ToDouble(dr["y_axe"]) }));
                                series3.LegendText      = dr["curvename"].ToString();
                            }

                        }// for (int i = 0; i < dt.Rows.Count; i++)


                        // ------------------------------------------------------------------------------
                        // -- added series to chartcontrol
                        this.Series.Add(series1);
                        // All three series are added even when a serieno had no rows, which leaves
                        // that series empty in the chart.
                        this.Series.Add(series2);
                        this.Series.Add(series3);

                        // ------------------------------------------------------------------------------
                        ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).SecondaryAxesY.Clear();

                        // NIVÅ  PRIMARY1    SECONDARY
                        // ---- 2            3
                        // ---------------------------------
                        CreateAndAttachSecondaryAxisY((DevExpress.XtraCharts.XYDiagram)this.Diagram, series3, s_sec_axe_name, true);

                        // -----------------------------------
                        // -- PRIMARY1-2       -- SECONDARY
                        // -----------------------------------
                        s_stat = SetPrimaryAxesName(true, true, true, s_prim_axe_name, "", s_sec_axe_name);

                        if (s_stat != "OK") throw new DatabaseException(s_stat);

                        // ------------------------------------------------------------------------------
                        // -- Add chart title
                        this.Titles.Clear();
                        this.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] { cht_subtitle, cht_title });

                        // -- Visible legend
                        this.Legend.Visible = false;

                        // ------------------------------------------------------------------------------
                        d_min2 = 0.99;
                        // Example: Y data from 50 to 200 with the factors 0.99 and 1.01 gives a
                        // range of 49.5 to 202.
                        d_max2 = 1.01;
                        // The secondary flag is true, so the primary Y range skips series3 when it
                        // holds points, and the secondary axis takes Y_SEKAXEMAX and Y_SEKAXEMIN
                        // when they are set.
                        s_stat = SetPrimaryAxesRange(false, true, true, false, false, d_max2, d_min2, "");

                        if (s_stat != "OK") throw new DatabaseException(s_stat);

                        // ------------------------------------------------------------------------------
                        if (this.VISGRENSE == "J")
                        {
                            createLevel(this.UPPERLIMIT, "upperLevel");
                            createLevel(this.LOWERLIMIT, "lowerLevel");
                        }

                    }// if (dt.Rows.Count > 0)

                    InitAnnotation(s_charttype);
                    SetMarkersKind(s_charttype);

                }// else if (s_charttype == "VLON")
                // --------------------------------------------------------------------------
                else if (s_charttype == "OPPR" || s_charttype == "PLAN" || s_charttype == "SNIT")
                {
                    // OPPR, PLAN and SNIT draw profile curves with numeric x_axe arguments: one
                    // chain of spline pieces per curvename. The optional DAMPROFILE and per-date
                    // series follow, then year thinning and legend membership are applied.
                    System.Data.DataTable dt, dt2;
                    System.Data.DataRow dr, dr2;
                    
                    string s_prim_axe_name                  = string.Empty;
                    string s_prim2_axe_name                 = string.Empty;
                    string s_sec_axe_name                   = string.Empty;
                    string s_x_axe_name                     = string.Empty;
                    string curvename                        = string.Empty;
                    double x_axe;
                    double y_axe;
                    // These hold the previous point, used to detect a drop in x and to start the
                    // bridge piece from it.
                    double x_axe_old1                       = 0;
                    double y_axe_old1                       = 0;
                    System.DateTime x_timeaxe;
                    bool b_FirstRow                         = true;
                    string curvename_old                    = string.Empty;
                    // This is the anchor year for thinning. It stays 0 unless INTERVAL is above 0,
                    // in which case it starts at the earliest filtered year.
                    int i_InnerLoop                         = 0;

                    // ------------------------------------------------------------------------------
                    if (this.DataSource != null) this.DataSource = null;

                    // ------------------------------------------------------------------------------
                    // -- making the reсord visable
                    DevExpress.XtraCharts.ChartTitle cht_title    = new DevExpress.XtraCharts.ChartTitle();
                    DevExpress.XtraCharts.ChartTitle cht_subtitle = new DevExpress.XtraCharts.ChartTitle();
                    cht_subtitle.Text                             = "  ";
                    cht_title.Text                                = s_charttitle;

                    GetAxeName(ref s_prim_axe_name, ref s_prim2_axe_name, ref s_sec_axe_name, ref s_x_axe_name, s_charttype, this.MALESTAKK);

                    // ------------------------------------------------------------------------------
                    // -- get data from datbase
                    s_stat = activeconn.GetDataSet(ds, s_tablename, "select serieno, curvename, x_timeaxe, " 
                                                                    + FDVLib.isyDBC.isyNvl("x_axe", "0") + " x_axe,  " 
                                                                    + FDVLib.isyDBC.isyNvl("y_axe", "0") + " y_axe from " 
                                                                    + s_tablename + " where upper(curvename) <> upper('" 
                                                                    + FDVLib.cJTApplicationText.GetUserMessage("DAMPROFILE") + "') order by serieno, x_timeaxe");

                    if (s_stat != "OK") throw new DatabaseException(s_stat);

                    dt          = ds.Tables[s_tablename];

                    // -- clear event
                    this.Series.Clear();

                    if (dt.Rows.Count > 0)
                    {
                        // ------------------------------------------------------------------------------
                        // -- definer seriesen

                        DevExpress.XtraCharts.Series series1        = new DevExpress.XtraCharts.Series("new_primary_vmol", DevExpress.XtraCharts.ViewType.Spline);
                        
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            dr                  = dt.Rows[i];
                            // Nvl in the query turns null coordinates into 0. The ToString and
                            // Convert pair then reads them with the current culture.
                            x_axe               = System.Convert.ToDouble(dr["x_axe"].ToString());
                            y_axe               = System.Convert.ToDouble(dr["y_axe"].ToString());
                            x_timeaxe           = System.Convert.ToDateTime(dr["x_timeaxe"].ToString());
                            curvename           = dr["curvename"].ToString();
                            // -------------------------------------------------------------------------

                            if (b_FirstRow == true)
                            {
                                // -- Y axe
                                series1.ValueScaleType      = DevExpress.XtraCharts.ScaleType.Numerical;
                                // -- X axe
                                series1.ArgumentScaleType   = DevExpress.XtraCharts.ScaleType.Numerical;
                                // None keeps points in row order, so the spline follows the
                                // sequence in which the rows arrive, ordered by serieno and
                                // x_timeaxe. The split logic below relies on that order.
                                series1.SeriesPointsSorting = DevExpress.XtraCharts.SortingMode.None;
                                series1.Points.Add(new DevExpress.XtraCharts.SeriesPoint(dr["x_axe"].ToString(), new double[] { y_axe }));
                                series1.LegendText      = curvename;
                                b_FirstRow              = false;
                            }
                            else if (curvename_old == curvename)
                            {
                                // While x rises or stays equal the point extends the spline. A
                                // drop in x closes the curve and adds a two-point bridge series
                                // from the previous point to this one, then a fresh "primary_vmol"
                                // series starts. This way no single spline has x turning back on
                                // itself.
                                if (x_axe >= x_axe_old1)
                                {
                                    series1.Points.Add(new DevExpress.XtraCharts.SeriesPoint(dr["x_axe"].ToString(), new double[] { y_axe }));
                                    series1.LegendText  = curvename;
                                }
                                else
                                {
                                    // Example for one curvename with x values 0, 5, 10, 7, 12: the
                                    // points 0, 5 and 10 form the current series. At 7 that series
                                    // is added, then a "primary_vmol" bridge from 10 to 7. A new
                                    // "primary_vmol" starts at 7 and later takes 12. The curve
                                    // ends as three series.
                                    this.Series.Add(series1);

                                    // Split pieces are named "primary_vmol" so that
                                    // CustomDrawSeries paints them with the colour last taken from
                                    // a "new_primary_vmol" series. The pieces keep the colour of
                                    // the curve they belong to, and the legend lists only the
                                    // "new_*" series.
                                    series1                     = new DevExpress.XtraCharts.Series("primary_vmol", DevExpress.XtraCharts.ViewType.Spline);
                                    series1.ValueScaleType      = DevExpress.XtraCharts.ScaleType.Numerical;
                                    series1.ArgumentScaleType   = DevExpress.XtraCharts.ScaleType.Numerical;
                                    series1.SeriesPointsSorting = DevExpress.XtraCharts.SortingMode.None;
                                    
                                    // ------------------------------
                                    series1.Points.Add(new DevExpress.XtraCharts.SeriesPoint(x_axe_old1.ToString(), new double[] { y_axe_old1 }));
                                    // LegendText is set twice with the same curvename. The last
                                    // assignment decides what SetMarkersKind and the legend read.
                                    series1.LegendText = dr["curvename"].ToString();
                                    
                                    series1.Points.Add(new DevExpress.XtraCharts.SeriesPoint(dr["x_axe"].ToString(), new double[] { y_axe }));
                                    series1.LegendText  = curvename;
                                    // ------------------------
                                    this.Series.Add(series1);

                                    series1                     = new DevExpress.XtraCharts.Series("primary_vmol", DevExpress.XtraCharts.ViewType.Spline);
                                    series1.ValueScaleType      = DevExpress.XtraCharts.ScaleType.Numerical;
                                    series1.ArgumentScaleType   = DevExpress.XtraCharts.ScaleType.Numerical;
                                    series1.SeriesPointsSorting = DevExpress.XtraCharts.SortingMode.None;
                                    series1.Points.Add(new DevExpress.XtraCharts.SeriesPoint(dr["x_axe"].ToString(), new double[] { y_axe }));
                                    series1.LegendText  = curvename;
                                }

                            }
                            else
                            {
                                // A new curvename closes the current chain and starts a
                                // "new_primary_vmol" series. The following split pieces reuse the
                                // drawn colour of that series.
                                this.Series.Add(series1);

                                series1                     = new DevExpress.XtraCharts.Series("new_primary_vmol", DevExpress.XtraCharts.ViewType.Spline);
                                series1.ValueScaleType      = DevExpress.XtraCharts.ScaleType.Numerical;
                                series1.ArgumentScaleType   = DevExpress.XtraCharts.ScaleType.Numerical;            
                                series1.SeriesPointsSorting = DevExpress.XtraCharts.SortingMode.None;
                                series1.Points.Add(new DevExpress.XtraCharts.SeriesPoint(dr["x_axe"].ToString(), new double[] { y_axe }));
                                series1.LegendText  = curvename;
                            }
                            
                            x_axe_old1          = x_axe;
                            y_axe_old1          = y_axe;
                            curvename_old       = curvename;
                            
                        }// for (int i = 0; i < dt.Rows.Count; i++)

                        // ------------------------------------------------------------------------------
                        // -- added series to chartcontrol
                        this.Series.Add(series1);

                        // ------------------------------------------------------------------------------
                        // -- default damniva profil
                        if (this.DAMPROFILE == "J")
                        {
                            // The dam outline is one extra series, sorted descending by value.
                            s_stat = activeconn.GetDataSet(ds, "DAMPROFILE", "select " + FDVLib.isyDBC.isyNvl("x_axe", "0") + " x_axe,  " + FDVLib.isyDBC.isyNvl("y_axe", "0") + " y_axe, curvename from " + s_tablename + " where upper(curvename) = upper('" + FDVLib.cJTApplicationText.GetUserMessage("DAMPROFILE") + "') order by 1");
                            // The query orders rows by x_axe, but the series then sorts its points
                            // descending by value. The drawn order therefore follows y_axe.
                            if (s_stat != "OK") throw new DatabaseException(s_stat);

                            dt          = ds.Tables["DAMPROFILE"];
                            if (dt.Rows.Count > 0)
                            {
                                // -- definer seriesen
                                DevExpress.XtraCharts.Series series_damprofile    = new DevExpress.XtraCharts.Series("damprofile", DevExpress.XtraCharts.ViewType.Spline);

                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    dr              = dt.Rows[i];
                                    curvename       = dr["curvename"].ToString();

                                    y_axe           = System.Convert.ToDouble(dr["y_axe"].ToString());

                                    // -- Y axe
                                    // ValueScaleType = Qualitative, Numerical
                                    series_damprofile.ValueScaleType      = DevExpress.XtraCharts.ScaleType.Numerical;

                                    // -- X axe
                                    // ArgumentScaleType = DateTime, Numerical
                                    series_damprofile.ArgumentScaleType   = DevExpress.XtraCharts.ScaleType.Numerical;
                                    // The sorting settings are reassigned on every row, which has
                                    // the same effect as setting them once.
                                    series_damprofile.SeriesPointsSorting = DevExpress.XtraCharts.SortingMode.Descending;
                                    series_damprofile.SeriesPointsSortingKey = DevExpress.XtraCharts.SeriesPointKey.Value_1;
                                    
                                    series_damprofile.Points.Add(new DevExpress.XtraCharts.SeriesPoint(dr["x_axe"].ToString(), new double[] { y_axe }));
                                    series_damprofile.LegendText = curvename;

                                }// for (int i = 0; i < dt.Rows.Count; i++)

                                // ------------------------------------------------------------------------------
                                // ---------------------  Det er en new_primary_vmol serie, en "damprofile" serie og "damprofilebetweendates" serie
                                // -- added series to chartcontrol
                                this.Series.Add(series_damprofile);

                                // ------------------------------------------------------------------------------
                            }// if (dt.Rows.Count > 0)
                        }
                

                        // ------------------------------------------------------------------------------
                        if (this.DAMPROFILEBETWEENDATES == "J")
                        {
                            // -- clear data table first
                            if (ds.Tables["DAMPROFILEBETWEENDATES"] != null) ds.Tables["DAMPROFILEBETWEENDATES"].Clear();

                            // ------------------------------------------------------------------
                            if (this.PROFILEFROMYEAR > this.PROFILETOYEAR && this.PROFILETOYEAR != 0)
                            {
                                // Example: from 2015 and to 2010 shows the message, then keeps
                                // dates from 2015 on, with no upper bound.
                                FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("FromYearGreaterThenToYear"));
                                // The years are ints, so the filter text holds only digits.
                                s_where = "and " + FDVLib.isyDBC.isyYearToInt("x_timeaxe") + " >= " + this.PROFILEFROMYEAR;
                            }
                            else if (this.PROFILEFROMYEAR == 0 && this.PROFILETOYEAR == 0) s_where = "";

                            else if (this.PROFILEFROMYEAR > 0 && this.PROFILETOYEAR == 0) s_where = "and " + FDVLib.isyDBC.isyYearToInt("x_timeaxe") + " >= " + this.PROFILEFROMYEAR;
                            else if (this.PROFILEFROMYEAR == 0 && this.PROFILETOYEAR > 0) s_where = "and " + FDVLib.isyDBC.isyYearToInt("x_timeaxe") + " <= " + this.PROFILETOYEAR;
                            else if (this.PROFILEFROMYEAR > 0 && this.PROFILETOYEAR > 0) s_where = "and " + FDVLib.isyDBC.isyYearToInt("x_timeaxe") + " >= " + this.PROFILEFROMYEAR + " and " + FDVLib.isyDBC.isyYearToInt("x_timeaxe") + " <= " + this.PROFILETOYEAR;

                            // This query returns one row per distinct date, in ascending order,
                            // and each date becomes one series below.
                            s_stat = activeconn.GetDataSet(ds, "DAMPROFILEBETWEENDATES", "select distinct x_timeaxe from " + s_tablename + " where upper(curvename) != upper('" + FDVLib.cJTApplicationText.GetUserMessage("DAMPROFILE") + "') "
                                                                                         + s_where + " order by 1");
                            if (s_stat != "OK") throw new DatabaseException(s_stat);

                            if (this.INTERVAL > 0)
                            {
                                // i_InnerLoop starts at the earliest year in the filtered data,
                                // which is the first anchor for thinning. With INTERVAL 0 no
                                // thinning happens.
                                s_stat = activeconn.GetInteger("select min(" + FDVLib.isyDBC.isyYearToInt("x_timeaxe") + ") from " + s_tablename + " where upper(curvename) != upper('" + FDVLib.cJTApplicationText.GetUserMessage("DAMPROFILE") + "') " + s_where, ref i_InnerLoop);
                                if (s_stat != "OK") throw new DatabaseException(s_stat);
                            }

                            dt          = ds.Tables["DAMPROFILEBETWEENDATES"];
                            if (dt.Rows.Count > 0)
                            {
                                // Each date runs its own PROFILESERIE query, so the number of
                                // queries equals the number of distinct dates.
                                for (int yy = 0; yy < dt.Rows.Count; yy++)
                                {
                                    // -- definer seriesen
                                    DevExpress.XtraCharts.Series series_between    = new DevExpress.XtraCharts.Series("damprofilebetween", DevExpress.XtraCharts.ViewType.Spline);

                                    dr2         = dt.Rows[yy];
                                    DateTime dt_dato = System.Convert.ToDateTime(dr2["x_timeaxe"]);

                                    // -- clear data table first
                                    if (ds.Tables["PROFILESERIE"] != null) ds.Tables["PROFILESERIE"].Clear();

                                    // This query takes the points for exactly this date, excluding
                                    // the DAMPROFILE curve. The table was cleared just before, so
                                    // rows from the previous date do not accumulate.
                                    s_stat = activeconn.GetDataSet(ds, "PROFILESERIE", "select " + FDVLib.isyDBC.isyNvl("x_axe", "0") + " x_axe,  " + FDVLib.isyDBC.isyNvl("y_axe", "0") + " y_axe from " + s_tablename + " where " + FDVLib.isyDBC.isyDateCompare("x_timeaxe", dt_dato, "=") + " and upper(curvename) != upper('" + FDVLib.cJTApplicationText.GetUserMessage("DAMPROFILE") + "')");
                                    if (s_stat != "OK") throw new DatabaseException(s_stat);

                                    dt2 = ds.Tables["PROFILESERIE"];
                                    // A date with a single point draws no line, so it is skipped.
                                    if (dt2.Rows.Count > 1)
                                    {
                                        // -- get serie list
                                        for (int i = 0; i < dt2.Rows.Count; i++)
                                        {
                                            dr                              = dt2.Rows[i];

                                            // -- Y axe
                                            y_axe                           = System.Convert.ToDouble(dr["y_axe"].ToString());

                                            // -- Y axe
                                            // ValueScaleType = Qualitative, Numerical
                                            series_between.ValueScaleType          = DevExpress.XtraCharts.ScaleType.Numerical;

                                            // -- X axe
                                            // ArgumentScaleType = DateTime, Numerical
                                            series_between.ArgumentScaleType       = DevExpress.XtraCharts.ScaleType.Numerical;
                                            // Like the DAMPROFILE series, each date series is
                                            // sorted descending by value, so every profile is
                                            // drawn from its highest to its lowest y.
                                            series_between.SeriesPointsSorting     = DevExpress.XtraCharts.SortingMode.Descending;
                                            series_between.SeriesPointsSortingKey  = DevExpress.XtraCharts.SeriesPointKey.Value_1;

                                            series_between.Points.Add(new DevExpress.XtraCharts.SeriesPoint(dr["x_axe"].ToString(), new double[] { y_axe }));
                                            series_between.LegendText              = dt_dato.ToString("dd.MM.yyyy");

                                        }// for (int i = 0; i < dt2.Rows.Count; i++)

                                        // ------------------------------------------------------------------------------
                                        // ---------------------  Det er en new_primary_vmol serie, en "damprofile" serie og "damprofilebetweendates" serie
                                        // -- added series to chartcontrol
                                        this.Series.Add(series_between);

                                    }// if (dt2.Rows.Count > 1)
                                }

                                // ------------------------------------------------------------------------------
                            }// if (dt.Rows.Count > 0)
                        }
                        

                        // ------------------------------------------------------------------------------
                        int i_OuterLoop = i_InnerLoop + this.INTERVAL;

                        // Year thinning for profile charts: a "damprofilebetween" series is hidden
                        // when its year falls after the current anchor year but before anchor +
                        // INTERVAL. When a series reaches or passes that limit, its year becomes
                        // the new anchor. Example: anchor 2000, INTERVAL 5 gives 2001–2004 hidden,
                        // 2005 shown and made the new anchor, 2006–2009 hidden. This relies on the
                        // series being in ascending date order, which the "order by 1" query
                        // provides.
                        for (int s_serie = 0; s_serie < this.Series.Count; s_serie++)
                        {
                            // Only the first piece of each curve and the added profile series
                            // enter the control legend; bridge and split pieces stay out. Markers
                            // and point labels are hidden on every series.
                            if (this.Series[s_serie].Name == "new_primary_vmol" || this.Series[s_serie].Name == "damprofile" || this.Series[s_serie].Name == "damprofilebetween")
                                this.Series[s_serie].ShowInLegend = true;
                            else
                                this.Series[s_serie].ShowInLegend = false;
                            // -- visable marker
                            (this.Series[s_serie].View as DevExpress.XtraCharts.LineSeriesView).LineMarkerOptions.Visible = false;
                            this.Series[s_serie].Label.Visible = false;

                            if (this.Series[s_serie].Name == "damprofilebetween" && this.INTERVAL > 0)
                            {
                                // The LegendText of a between-series is always a date in
                                // dd.MM.yyyy form (it is set that way when the series is built),
                                // so ToDateTime can read it back. Changing that format changes the
                                // year used here.
                                System.DateTime sr_year = System.Convert.ToDateTime(this.Series[s_serie].LegendText);
                                int sr_intyear = sr_year.Year;

                                // A series whose year equals the anchor is never hidden, so
                                // several dates in the anchor year all stay visible.
                                if (sr_intyear != i_InnerLoop)
                                {
                                    if (sr_intyear < i_OuterLoop)
                                    {
                                        // Hvis denne serien ikke skal vises på raden over vil innholdet disses bli fjernet
                                        this.Series[s_serie].Visible = false;
                                    }
                                    else if (sr_intyear == i_OuterLoop)
                                    {
                                        // The equal case and the greater case both make the
                                        // series' year the new anchor. A gap in the years
                                        // therefore restarts the step from the first year present.
                                        // Example: anchor 2000, INTERVAL 5 and a next year of 2008
                                        // leave 2008 shown and move the limit to 2013.
                                        i_InnerLoop = sr_intyear;
                                        i_OuterLoop = i_InnerLoop + this.INTERVAL;
                                    }
                                    else if (sr_intyear > i_OuterLoop)
                                    {
                                        i_InnerLoop = sr_intyear;
                                        i_OuterLoop = i_InnerLoop + this.INTERVAL ;
                                    }

                                }
                            }

                        }// for (int s_serie = 0; s_serie < this.Series.Count; s_serie++)

                        // ------------------------------------------------------------------------------
                        ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).SecondaryAxesY.Clear();

                        // Unlike the time-series builds, this build passes the computed X title,
                        // so the X axis is titled even without X_AXENAME.
                        s_stat = SetPrimaryAxesName(true, true, false, s_prim_axe_name, s_x_axe_name, "");
                        if (s_stat != "OK") throw new DatabaseException(s_stat);

                        // ------------------------------------------------------------------------------
                        // -- Add chart title
                        this.Titles.Clear();
                        this.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] { cht_subtitle, cht_title });

                        // -- Visible legend
                        this.Legend.Visible = false;

                        // --------------------------------------------------------------
                        d_min2 = 0.999;
                        d_max2 = 1.001;

                        // Both axes are ranged here. Example: x from 0 to 120 and y from 95 to 110
                        // with factors 1.001 and 0.999 give X from 0 to 120.12 and Y from 94.905
                        // to 110.11.
                        s_stat = SetPrimaryAxesRange(true, true, false, false, false, d_max2, d_min2, "");
                        if (s_stat != "OK") throw new DatabaseException(s_stat);

                    }
                    InitAnnotation(s_charttype);
                    SetMarkersKind(s_charttype);

                }// else if (s_charttype == "OPPR" || s_charttype == "PLAN" || s_charttype == "SNIT")
                // ---------------------------------------------------------------------------------
                // -- Trendflater og relative setningshastigheter
                else if (s_charttype == "TRDF" || s_charttype == "RELS") 
                {
                    // TRDF and RELS bind the table instead of building series by hand: one line
                    // series per CURVENAME, with X_TIMEAXE on a DateTime scale. There is no
                    // empty-table check, so titles, axis settings and ranges are applied even with
                    // no rows.
                    System.Data.DataTable dt;
                    string s_prim_axe_name                  = string.Empty;
                    string s_prim2_axe_name                 = string.Empty;
                    string s_sec_axe_name                   = string.Empty;
                    string s_x_axe_name                     = string.Empty;

                    // ------------------------------------------------------------------------------
                    // -- making the reсord visable
                    DevExpress.XtraCharts.ChartTitle cht_title    = new DevExpress.XtraCharts.ChartTitle();
                    DevExpress.XtraCharts.ChartTitle cht_subtitle = new DevExpress.XtraCharts.ChartTitle();
                    cht_subtitle.Text   = "  ";
                    cht_title.Text      = s_charttitle;

                    GetAxeName(ref s_prim_axe_name, ref s_prim2_axe_name, ref s_sec_axe_name, ref s_x_axe_name, s_charttype, this.MALESTAKK);

                    // ------------------------------------------------------------------------------
                    // -- get data from datbase
                    s_stat = activeconn.GetDataSet(ds, "SERIES", "select curvename, x_timeaxe, x_axe, y_axe, serieno, markerkind from " + s_tablename + " order by serieno");
                    if (s_stat != "OK") throw new DatabaseException(s_stat);

                    dt = ds.Tables["SERIES"];

                    // -- clear event
                    this.Series.Clear();
                    
                    // ------------------------------------------------------------------------------
                    DevExpress.XtraCharts.ViewType s_chart_view_type = DevExpress.XtraCharts.ViewType.Line;
                    this.SeriesTemplate.PointOptions.PointView = DevExpress.XtraCharts.PointView.Undefined;
                    
                    // -- hvis legend should be visable = 
                    this.Legend.Visible = false;
                    
                    // -- define source - table name to datacomputing and export
                    this.DataSource = dt;
                    
                    // -- define serie layout
                    this.SeriesDataMember = "CURVENAME";
                    this.SeriesTemplate.ArgumentDataMember = "X_TIMEAXE";
                    this.SeriesTemplate.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.DateTime;
                    this.SeriesTemplate.ValueDataMembers.AddRange(new string[] { "Y_AXE" });
                    this.SeriesTemplate.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
                    this.SeriesTemplate.View = new DevExpress.XtraCharts.SeriesBase(s_chart_view_type).View;

                    ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).SecondaryAxesY.Clear();

                    // ------------------------------------------------------------------------------
                    s_stat = SetPrimaryAxesName(true, true, false, s_prim_axe_name, "", "");
                    if (s_stat != "OK") throw new DatabaseException(s_stat);

                    // ------------------------------------------------------------------------------
                    // -- Add chart title
                    this.Titles.Clear();
                    this.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] { cht_subtitle, cht_title });

                    // -- Visible legend
                    this.Legend.Visible = false;

                    // ------------------------------------------------------------------------------
                    // -- set attributes on axis X
                    DevExpress.XtraCharts.XYDiagram diagram = (DevExpress.XtraCharts.XYDiagram)(this.Diagram);
                        
                    if (this.FORMAT_TIDSAKSE == "LT") 
                        diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.LongTime;
                    else if (this.FORMAT_TIDSAKSE == "ST") 
                        diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.ShortTime;
                    else if (this.FORMAT_TIDSAKSE == "LD") 
                        diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.LongDate;
                    else if (this.FORMAT_TIDSAKSE == "SD") 
                        diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.ShortDate;
                    else if (this.FORMAT_TIDSAKSE == "GE") 
                        diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.General;
                    else if (this.FORMAT_TIDSAKSE == "MD") 
                        diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.MonthAndDay;
                    else if (this.FORMAT_TIDSAKSE == "MY") 
                        diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.MonthAndYear;
                    else if (this.FORMAT_TIDSAKSE == "QY") 
                        diagram.AxisX.DateTimeOptions.Format = DevExpress.XtraCharts.DateTimeFormat.QuarterAndYear;

                    if (this.ENHET_TIDSAKSE == "H") 
                        diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Hour;
                    else if (this.ENHET_TIDSAKSE == "D") 
                        diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Day;
                    else if (this.ENHET_TIDSAKSE == "W") 
                        diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Week;
                    else if (this.ENHET_TIDSAKSE == "M")
                        diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Month;
                    else if (this.ENHET_TIDSAKSE == "Q") 
                        diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Quarter;
                    else if (this.ENHET_TIDSAKSE == "Y") 
                        diagram.AxisX.DateTimeMeasureUnit = DevExpress.XtraCharts.DateTimeMeasurementUnit.Year;

                    if (this.SCROLL_XAKSE == "J") 
                        diagram.EnableAxisXScrolling = true;
                    else 
                        diagram.EnableAxisXScrolling = false;
                          
                    if (this.SCROLL_YAKSE == "J") 
                        diagram.EnableAxisYScrolling = true;
                    else 
                        diagram.EnableAxisYScrolling = false;
                        
                    if (this.ZOOM_XAKSE == "J") 
                        diagram.EnableAxisXZooming = true;
                    else 
                        diagram.EnableAxisXZooming = false;

                    if (this.ZOOM_YAKSE == "J") 
                        diagram.EnableAxisYZooming = true;
                    else 
                        diagram.EnableAxisYZooming = false;

                    // ------------------------------------------------------------------------------
                    // -- Y axe range
                    d_min2 = 0.99;
                    // Example: Y data from 1.5 to 4.0 with the factors 0.99 and 1.01 gives a range
                    // of 1.485 to 4.04, while X keeps its automatic range.
                    d_max2 = 1.01;

                    s_stat = SetPrimaryAxesRange(false, true, false, false, false, d_max2, d_min2, "");
                    if (s_stat != "OK") throw new DatabaseException(s_stat);

                    // ------------------------------------------------------------------------------
                    if (this.VISGRENSE == "J")
                    {
                        createLevel(this.UPPERLIMIT, "upperLevel");
                        createLevel(this.LOWERLIMIT, "lowerLevel");
                    }

                    // Markers are set before the legend snapshot here, so the legend image shows
                    // the final marker kinds.
                    SetMarkersKind(s_charttype);
                    InitAnnotation(s_charttype);

                }// else if (s_charttype == "TRDF" || s_charttype == "RELS") 
                // --------------------------------------------------------------
                else if (s_charttype == "VMOL" || s_charttype == "SMOV")
                {
                    // VMOL and SMOV read all rows in x_timeaxe order and group them by year. Each
                    // row's curve name becomes the year of x_timeaxe, so the stored curvename is
                    // used only for the bridge piece's first LegendText assignment.
                    System.Data.DataTable dt;
                    System.Data.DataRow dr;
                    string s_prim_axe_name                  = string.Empty;
                    string s_prim2_axe_name                 = string.Empty;
                    string s_sec_axe_name                   = string.Empty;
                    string s_x_axe_name                     = string.Empty;
                    string curvename_prev                   = string.Empty;
                    string curvename                        = string.Empty;
                    double x_axe;
                    double y_axe;
                    System.DateTime x_timeaxe;
                    double x_axe_old1                       = 0;
                    double y_axe_old1                       = 0;
                    bool b_FirstRow                         = true;
                    int i_InnerLoop                         = 0;

                    // ------------------------------------------------------------------------------
                    if (this.DataSource != null) this.DataSource = null;

                    // ------------------------------------------------------------------------------
                    // -- making the reсord visable
                    DevExpress.XtraCharts.ChartTitle cht_title    = new DevExpress.XtraCharts.ChartTitle();
                    DevExpress.XtraCharts.ChartTitle cht_subtitle = new DevExpress.XtraCharts.ChartTitle();
                    cht_subtitle.Text                             = "  ";
                    cht_title.Text                                = s_charttitle;

                    GetAxeName(ref s_prim_axe_name, ref s_prim2_axe_name, ref s_sec_axe_name, ref s_x_axe_name, s_charttype, this.MALESTAKK);

                    // ------------------------------------------------------------------------------
                    // -- get data from datbase
                    s_stat = activeconn.GetDataSet(ds, s_tablename, "select serieno, curvename, x_timeaxe, " + FDVLib.isyDBC.isyNvl("x_axe", "0") + " x_axe,  " + FDVLib.isyDBC.isyNvl("y_axe", "0") + " y_axe from " + s_tablename + " order by x_timeaxe");
                    if (s_stat != "OK") throw new DatabaseException(s_stat);

                    dt          = ds.Tables[s_tablename];

                    // -- clear event
                    this.Series.Clear();

                    // ------------------------------------------------------------------------------
                    if (dt.Rows.Count > 0)
                    {
                        // ------------------------------------------------------------------------------
                        // -- definer seriesen

                        DevExpress.XtraCharts.Series series1        = new DevExpress.XtraCharts.Series("new_primary_vmol", DevExpress.XtraCharts.ViewType.Spline);

                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            dr                  = dt.Rows[i];
                            x_axe               = System.Convert.ToDouble(dr["x_axe"].ToString());
                            y_axe               = System.Convert.ToDouble(dr["y_axe"].ToString());
                            // x_timeaxe has to parse as a date, and a text Convert.ToDateTime
                            // cannot read ends the build with that message.
                            x_timeaxe           = System.Convert.ToDateTime(dr["x_timeaxe"].ToString());

                            // adding serie year
                            curvename           = x_timeaxe.Year.ToString();

                            if (b_FirstRow == true)
                            {
                                // -- Y axe
                                series1.ValueScaleType          = DevExpress.XtraCharts.ScaleType.Numerical;
                                series1.ArgumentScaleType       = DevExpress.XtraCharts.ScaleType.Numerical;
                                series1.SeriesPointsSorting     = DevExpress.XtraCharts.SortingMode.None;
                                series1.Points.Add(new DevExpress.XtraCharts.SeriesPoint(dr["x_axe"].ToString(), new double[] { y_axe }));
                                series1.LegendText  = curvename;
                                // The first row's year anchors the thinning loop below.
                                i_InnerLoop = System.Convert.ToInt32(x_timeaxe.Year);
                                b_FirstRow = false;
                            }
                            else if ((curvename_prev == curvename && s_en_serie_pr_aar == "J") || s_en_serie_pr_aar == "N")
                            {
                                // This point is reached when the year is unchanged with
                                // s_en_serie_pr_aar "J", or for every row with "N". With any other
                                // value no row after the first gets here, and each row starts its
                                // own one-point series. The split on a drop in x works as in the
                                // profile branch.
                                if (x_axe >= x_axe_old1)
                                {
                                    series1.Points.Add(new DevExpress.XtraCharts.SeriesPoint(dr["x_axe"].ToString(), new double[] { y_axe }));
                                    series1.LegendText = curvename;
                                }
                                else
                                {
                                    this.Series.Add(series1);

                                    series1                         = new DevExpress.XtraCharts.Series("primary_vmol", DevExpress.XtraCharts.ViewType.Spline);
                                    series1.ValueScaleType          = DevExpress.XtraCharts.ScaleType.Numerical;
                                    series1.ArgumentScaleType       = DevExpress.XtraCharts.ScaleType.Numerical;
                                    series1.SeriesPointsSorting     = DevExpress.XtraCharts.SortingMode.None;

                                    // ------------------------------
                                    series1.Points.Add(new DevExpress.XtraCharts.SeriesPoint(x_axe_old1.ToString(), new double[] { y_axe_old1 }));
                                    series1.LegendText = dr["curvename"].ToString();

                                    series1.Points.Add(new DevExpress.XtraCharts.SeriesPoint(dr["x_axe"].ToString(), new double[] { y_axe }));
                                    series1.LegendText  = curvename;
                                    // ------------------------
                                    this.Series.Add(series1);

                                    series1                         = new DevExpress.XtraCharts.Series("primary_vmol", DevExpress.XtraCharts.ViewType.Spline);
                                    series1.ValueScaleType          = DevExpress.XtraCharts.ScaleType.Numerical;
                                    series1.ArgumentScaleType       = DevExpress.XtraCharts.ScaleType.Numerical;
                                    series1.SeriesPointsSorting     = DevExpress.XtraCharts.SortingMode.None;
                                    series1.Points.Add(new DevExpress.XtraCharts.SeriesPoint(dr["x_axe"].ToString(), new double[] { y_axe }));
                                    series1.LegendText  = curvename;
                                }

                            }
                            else
                            {
                                // With "J", a new year closes the current chain and starts a
                                // "new_primary_vmol" series, which becomes the legend entry for
                                // that year.
                                this.Series.Add(series1);

                                series1                         = new DevExpress.XtraCharts.Series("new_primary_vmol", DevExpress.XtraCharts.ViewType.Spline);
                                series1.ValueScaleType          = DevExpress.XtraCharts.ScaleType.Numerical;
                                series1.ArgumentScaleType       = DevExpress.XtraCharts.ScaleType.Numerical;
                                series1.SeriesPointsSorting     = DevExpress.XtraCharts.SortingMode.None;
                                series1.Points.Add(new DevExpress.XtraCharts.SeriesPoint(dr["x_axe"].ToString(), new double[] { y_axe }));
                                series1.LegendText              = curvename;
                            }

                            x_axe_old1          = x_axe;
                            y_axe_old1          = y_axe;
                            curvename_prev      = curvename;

                        }// for (int i = 0; i < dt.Rows.Count; i++)

                        // ------------------------------------------------------------------------------
                        // -- added series to chartcontrol
                        this.Series.Add(series1);

                        // ------------------------------------------------------------------------------
                        int i_OuterLoop = i_InnerLoop + i_aar_mellom_serier;
                        // Same year thinning as the profile chart, with i_aar_mellom_serier as the
                        // step. Example: first year 2001 and step 3 show 2001 and 2004, hide 2002,
                        // 2003, 2005 and 2006, and show 2007. Rows are ordered by x_timeaxe, so
                        // the years rise through the series.
                        for (int s_serie = 0; s_serie < this.Series.Count; s_serie++)
                        {
                            // With "N", every series is left out of the control legend and no year
                            // thinning happens. InitAnnotation later sets ShowInLegend on all
                            // series for these codes.
                            if (s_en_serie_pr_aar == "J")
                            {
                                if (this.Series[s_serie].Name == "new_primary_vmol")
                                    this.Series[s_serie].ShowInLegend = true;
                                else
                                    this.Series[s_serie].ShowInLegend = false;

                                // Every series LegendText here ends as the year string set from
                                // x_timeaxe.Year, so ToInt32 holds. This includes split pieces,
                                // whose text is set to the year after curvename is read.
                                System.Int32 i_intyear = System.Convert.ToInt32(this.Series[s_serie].LegendText);
                                // If i_aar_mellom_serier is 0 or below, the limit is at or before
                                // the anchor, so no later year falls below it. Every series then
                                // stays visible, and each new year becomes the anchor.
                                if (i_intyear != i_InnerLoop)
                                {
                                    if (i_intyear < i_OuterLoop)
                                    {
                                        // Hvis denne serien ikke skal vises på raden over vil innholdet disses bli fjernet
                                        this.Series[s_serie].Visible = false;
                                    }
                                    else if (i_intyear == i_OuterLoop)
                                    {
                                        i_InnerLoop = i_intyear;
                                        i_OuterLoop = i_InnerLoop + i_aar_mellom_serier;
                                    }
                                    else if (i_intyear > i_OuterLoop)
                                    {
                                        i_InnerLoop = i_intyear;
                                        i_OuterLoop = i_InnerLoop + i_aar_mellom_serier;
                                    }
                                }

                            }
                            else
                            {
                                this.Series[s_serie].ShowInLegend = false;
                            }
                        }

                        // ------------------------------------------------------------------------------
                        ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).SecondaryAxesY.Clear();

                        s_stat = SetPrimaryAxesName(true, true, false, s_prim_axe_name, s_x_axe_name, "");
                        if (s_stat != "OK") throw new DatabaseException(s_stat);

                        // ------------------------------------------------------------------------------
                        // -- Add chart title
                        this.Titles.Clear();
                        this.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] { cht_subtitle, cht_title });

                        // -- Visible legend
                        this.Legend.Visible = false;

                        // ------------------------------------------------------------------------------
                        d_min2 = 0.999;
                        d_max2 = 1.001;


                        // The same 0.999 and 1.001 widening as in the profile branch is applied to
                        // both axes.
                        s_stat = SetPrimaryAxesRange(true, true, false, false, false, d_max2, d_min2, "");
                        if (s_stat != "OK") throw new DatabaseException(s_stat);

                    }// if (dt.Rows.Count > 0)

                    // SetMarkersKind is not called for VMOL/SMOV, so markers keep their default
                    // kind.
                    InitAnnotation(s_charttype);

                }// else if (s_charttype == "VMOL" || s_charttype == "SMOV")
                // -------------------------------------------------------
                else
                {
                    ((DevExpress.XtraCharts.XYDiagram)(this.Diagram)).AxisY.Title.Visible = false;

                    // Unknown codes end up here. The Y title is hidden, the chart is emptied, and
                    // "OK" is returned.
                    if (this.DataSource != null) this.DataSource = null;
                    this.Titles.Clear();
                    this.Series.Clear();
                }


            }
            catch (DatabaseException dbe)
            {
                // DatabaseException is caught before Exception so the database status text reaches
                // the caller. The chart keeps whatever the build had set when the error occurred.
                s_stat = dbe.DatabaseMessage;
            }
            catch (Exception er)
            {
                s_stat = er.Message;
            }

            return s_stat;

        }// public string BuildChartFromChartdata()
    }

}
