/*
 * Computes displacement and settlement values for dam measurement points from their stored
 * readings. It either returns them as a computed DataTable or writes them as rows of a chartdata
 * table. The constructor stores one DatabaseHandler that every query uses. The entry methods load
 * a point's initial coordinates from t160tilstander; when these are zero they fall back to the
 * earliest t161tilstander_verdi reading through getInitKoord. They then obtain a profile angle
 * from vinkel, which reads the dam shape and feeds centre or end coordinates to FinnProfilVinkel,
 * and rotate each reading's x/y by that angle through ConvertCoordinates before subtracting the
 * initial position. CalculateAndInsertValues keeps the rotated initial position in the InitNew*
 * properties, which act as state shared across calls on one instance, and results are reported as
 * strings in which "OK" means success.
 */
using System;
using System.Data;
using System.Globalization;
using CommonLibraries.DatabaseManager;
using CommonLibraries.ApplicationResources;

namespace FDVLib
{
  /// <summary>
  /// Overview of stuff
  /// </summary>
  public class cCalculateValues
  {
    #region Utvalgte Variabler

    /// <summary>
    /// Database handler used by every query and insert in this class; it is assigned only by the
    /// constructor, and every method dereferences it without a null check.
    /// </summary>
    private DatabaseHandler activeconn;
    #endregion

    #region NewInitialKoord
    /// <summary>
    /// Initial position of the point after rotation by the profile angle, with Z copied unrotated.
    /// CalculateAndInsertValues writes it only when paramnr is "-5"; otherwise later calls on this
    /// instance read whatever an earlier call left, or 0 on a new instance.
    /// </summary>
    private double dbl_initnewX;
    private double dbl_initnewY;
    private double dbl_initnewZ;
    /// <summary>
    /// Date of the initial position, set together with the three coordinates; it falls back to
    /// today's date when init_date does not parse and no earliest reading supplies one.
    /// </summary>
    private DateTime dt_initDate;

    // we create a getter and setter method.
    public double InitNewX
    {
      get { return dbl_initnewX; }

      set { dbl_initnewX = value; }
    }

    // we create a getter and setter method.
    public double InitNewY
    {
      get { return dbl_initnewY; }

      set { dbl_initnewY = value; }
    }
    // we create a getter and setter method.
    public double InitNewZ
    {
      get { return dbl_initnewZ; }

      set { dbl_initnewZ = value; }
    }
    // we create a getter and setter method.
    public DateTime InitDate
    {
      get { return dt_initDate; }

      set { dt_initDate = value; }
    }
    #endregion

    #region Constructors

    /// <summary>
    /// cCalculateValues - Used for calculations.
    /// </summary>
    /// <param name="conn">DatabaseHandler</param>
    public cCalculateValues(DatabaseHandler conn)
    {
      // The handler is kept for the life of the object, so all queries of this instance go through
      // this one connection.
      activeconn = conn;
    }

    #endregion

    #region LoadValues
    // Load the values for the chosen bolt
    public void GetValuesForOnePoint(ref DataSet ds, string s_tilst_objectid, DateTime d_fradato, DateTime d_tildato)
    {
      // Fills the table t161tilstander_verdi of the caller's DataSet with one point's readings
      // between the two dates, both bounds inclusive. Failures are shown to the user and not
      // returned, so callers must check the table themselves.
      string s_databaseResult = "OK";
      string s_query = "";

      try
      {
        // Emptying an existing table first means that after the fill it holds only this point's
        // readings, not rows left from an earlier call with the same DataSet.
        if (ds.Tables["t161tilstander_verdi"] != null)
        {
          ds.Tables["t161tilstander_verdi"].Clear();
        }

        s_query = "select " + isyDBC.isyNvl("avlest_dato", "sysdate") + " avlest_dato, " + 
          isyDBC.isyNvl("x_verdi", "0") + " x_verdi, " + 
          isyDBC.isyNvl("y_verdi", "0") + " y_verdi, " + 
          isyDBC.isyNvl("z_verdi", "0") + " z_verdi from t161tilstander_verdi where tilst_objectid = " +
          SqlId(s_tilst_objectid) + 
          " and " + isyDBC.isyDateCompare("avlest_dato",d_fradato, ">=") + "  and " + isyDBC.isyDateCompare("avlest_dato",  d_tildato, "<=") + 
          " order by avlest_dato";

        // Any result other than "OK" is the handler's error text; it is rethrown as a
        // DatabaseException so that it reaches the message box below.
        s_databaseResult = activeconn.GetDataSet(ds, "t161tilstander_verdi", s_query);
        if (s_databaseResult != "OK")
        {
          throw new DatabaseException(s_databaseResult);
        }

      }
      catch (DatabaseException dbe)
      {
        // Errors end here: the user sees the message, but the method returns normally and the
        // table may be absent or empty.
        FDVUserMessage.cUserMessage.ShowMessage(dbe.DatabaseMessage);
      }
      catch (Exception err)
      {
        // Non-database failures, such as the exception SqlId throws for a bad objectid, are shown
        // the same way.
        FDVUserMessage.cUserMessage.ShowMessage(err.Message);
      }
    }

    /// <summary>
    /// Deformasjonsrapport for boltemålepunkt
    /// </summary>
    /// <param name="s_tilst_objectid"></param>
    /// <param name="s_uts_objectid"></param>
    /// <param name="test"></param>
    /// <returns></returns>
    public string DeformationReportForOneBolt(string s_tilst_objectid, string s_uts_objectid, ref DataSet test)
    {
      // Takes the report period from the point's own readings, earliest to latest, and hands it to
      // the five-argument overload. The returned string is "OK" or the error text that was also
      // shown to the user.
      string fromdate = string.Empty;
      string todate = string.Empty;
      DateTime dt_fromdate, dt_todate;
      string s_isyResult = "OK";

      try
      {
        // Minimum and maximum over all readings for the point; when either text comes back null or
        // blank, the checks below supply defaults.
        s_isyResult = activeconn.GetText("select min(avlest_dato) from t161tilstander_verdi where tilst_objectid = " + SqlId(s_tilst_objectid), ref fromdate);
        if (s_isyResult != "OK")
        {
          throw new DatabaseException(s_isyResult);
        }
        s_isyResult = activeconn.GetText("select max(avlest_dato) maks_dato from t161tilstander_verdi where tilst_objectid = " + SqlId(s_tilst_objectid), ref todate);
        if (s_isyResult != "OK")
        {
          throw new DatabaseException(s_isyResult);
        }

        // A missing earliest date falls back to a fixed early date so that the range includes
        // every reading; the literal is parsed below with the current culture, like the database
        // text.
        if ((fromdate == null) || ((fromdate != null) && (fromdate.Trim() == string.Empty)))
        {
          fromdate = "01.01.1950";
        }

        if ((todate == null) || ((todate != null) && (todate.Trim() == string.Empty)))
        {
          // A missing latest date becomes today; formatting it with the current culture lets
          // Convert.ToDateTime read it back under the same culture.
          todate = System.DateTime.Today.ToString();
        }

        // Both texts are parsed with the current culture; text that fails throws a
        // FormatException, which the general catch turns into the return value.
        dt_fromdate = Convert.ToDateTime(fromdate);
        dt_todate = Convert.ToDateTime(todate);

        // A non-OK result from the overload is rethrown so that the user sees it, because the
        // overload itself shows nothing.
        s_isyResult = DeformationReportForOneBolt(s_tilst_objectid, s_uts_objectid, dt_fromdate, dt_todate, ref test);
        if (s_isyResult != "OK")
        {
          throw new Exception(s_isyResult);
        }
      }
      catch (DatabaseException dbe)
      {
        // s_isyResult already holds the failing database text set before the throw, so that text
        // is also what the method returns.
        FDVUserMessage.cUserMessage.ShowMessage(dbe.DatabaseMessage, cStartData.JTFormTitle);
      }
      catch (Exception e)
      {
        s_isyResult = e.Message;
        FDVUserMessage.cUserMessage.ShowMessage(e.Message, cStartData.JTFormTitle);
      }
      return s_isyResult;
    }

    /// <summary>
    /// Deformasjonsrapport for boltemålepunkt med fradato og tildato
    /// </summary>
    /// <param name="s_tilst_objectid"></param>
    /// <param name="s_uts_objectid"></param>
    /// <param name="test"></param>
    /// <returns></returns>
    public string DeformationReportForOneBolt(string s_tilst_objectid, string s_uts_objectid, DateTime dt_fromdate, DateTime dt_todate, ref DataSet test)
    {
      // Builds a copy of the point's readings with three added columns, DELTAX, DELTAY and
      // SETNING, each relative to the initial position in the frame rotated by the profile angle,
      // and adds that copy to test. Returns "OK" or the exception message without showing it.
      string s_databaseResult = "OK";

      try
      {
        // d_initDate and d_original together tell whether getInitKoord supplied a date after
        // init_date failed to parse.
        DateTime d_initDate = System.DateTime.Today;
        DateTime d_original = System.DateTime.Today;
        DataSet ds = new DataSet();

        double dbl_vinkelfrakart = 0;
        double dbl_init_old_X = 0;
        double dbl_init_old_Y = 0;
        double dbl_init_old_Z = 0;
        double dbl_oldverdi = 0;

        double dbl_oldx = 0;
        double dbl_oldy = 0;
        double dbl_nyX = 0;
        double dbl_nyY = 0;
        double dbl_x_ny;
        double dbl_y_ny;
        double dbl_z_ny;
        double dbl_setning;
        double dbl_deltaX;
        double dbl_deltaY;
        double dbl_newsetning;
        double dbl_sats_høyde = 0;

        // Loads one row per point from t160tilstander, with nulls turned into 0. The table name
        // t160_initcoord matters because vinkel reads that table by name, so this load must come
        // before the vinkel call.
        s_databaseResult = activeconn.GetDataSet(ds, "t160_initcoord", 
          "select " + 
          isyDBC.isyNvl("init_x","0") + 
          " init_x, " + 
          isyDBC.isyNvl("init_y", "0") + 
          " init_y, " + 
          isyDBC.isyNvl("init_z", "0") + 
          " init_z, " + 
          isyDBC.isyNvl("init_date", "null") + 
          " init_date, paramnr, " + 
          isyDBC.isyNvl("bolt_damhoyde", "0") + 
          " bolt_damhoyde from t160tilstander where objectid = " +
          SqlId(s_tilst_objectid));

        if (s_databaseResult != "OK")
        {
          throw new Exception(s_databaseResult);
        }

        // With no t160tilstander row, nothing is added to test and "OK" is returned, giving an
        // empty report rather than an error.
        if (ds.Tables["t160_initcoord"].Rows.Count > 0)
        {
          // s_uts_objectid must be integer text, or Convert.ToInt32 throws and its message becomes
          // the return value. vinkel reports its own failures in a message box and then returns 0,
          // which leaves the coordinates unrotated.
          dbl_vinkelfrakart = this.vinkel(ref ds, Convert.ToInt32(s_uts_objectid), s_tilst_objectid);
          // Tables[0] is t160_initcoord because it was the first table added to this new DataSet.
          dbl_init_old_X = Convert.ToDouble(ds.Tables[0].Rows[0]["init_x"].ToString());
          dbl_init_old_Y = Convert.ToDouble(ds.Tables[0].Rows[0]["init_y"].ToString());
          dbl_init_old_Z = Convert.ToDouble(ds.Tables[0].Rows[0]["init_z"].ToString());
          // On a failed parse, TryParse sets d_initDate to DateTime.MinValue, and d_original keeps
          // that value for the check further down.
          bool isdate = DateTime.TryParse(ds.Tables[0].Rows[0]["init_date"].ToString(), out d_initDate);
          d_original = d_initDate;
          // All three coordinates being zero means no stored initial position, so the earliest
          // reading is used instead; if the point has no readings, getInitKoord returns zeros and
          // today.
          if ((dbl_init_old_X == 0) && (dbl_init_old_Y == 0) && (dbl_init_old_Z == 0))
          {
            s_databaseResult = this.getInitKoord(ds, s_tilst_objectid, ref dbl_init_old_X, ref dbl_init_old_Y, ref dbl_init_old_Z, ref dbl_oldverdi, ref d_initDate);
            if (s_databaseResult != "OK")
            {
              throw new Exception(s_databaseResult);
            }

          }
          // Today is used only when init_date did not parse and getInitKoord left the date
          // unchanged.
          if (!isdate && d_original == d_initDate)
          {
            d_initDate = System.DateTime.Today;
          }
          // The initial x/y is rotated once with the same angle used for every reading below, so
          // each difference is measured in the rotated frame. Z is never rotated, so settlement
          // compares raw heights.
          ConvertCoordinates(dbl_init_old_X, dbl_init_old_Y, ref dbl_oldx, ref dbl_oldy, dbl_vinkelfrakart);
          dbl_sats_høyde = dbl_init_old_Z; ;



          // Loads the readings into the same DataSet; if that load fails the table may be missing,
          // and the Copy below then throws into the catch, whose message is returned.
          GetValuesForOnePoint(ref ds, s_tilst_objectid, dt_fromdate, dt_todate);
          DataTable dt_values = ds.Tables["t161tilstander_verdi"];
          DataTable dt_newvalues = new DataTable();
          // Working on a copy keeps the extra columns out of the loaded table; the copy keeps the
          // name t161tilstander_verdi.
          dt_newvalues = dt_values.Copy();
          dt_newvalues.Columns.Add("DELTAX", System.Type.GetType("System.Decimal"));
          dt_newvalues.Columns.Add("DELTAY", System.Type.GetType("System.Decimal"));
          dt_newvalues.Columns.Add("SETNING", System.Type.GetType("System.Decimal"));
          for (int j = 0; j < dt_newvalues.Rows.Count; j++)
          {
            DataRow dr_values = dt_newvalues.Rows[j];
            dbl_x_ny = Convert.ToDouble(dr_values["x_verdi"].ToString());
            dbl_y_ny = Convert.ToDouble(dr_values["y_verdi"].ToString());
            dbl_z_ny = Convert.ToDouble(dr_values["z_verdi"].ToString());
            this.ConvertCoordinates(dbl_x_ny, dbl_y_ny, ref dbl_nyX, ref dbl_nyY, dbl_vinkelfrakart);
            // Each change is the rotated reading minus the rotated initial position. Because
            // rotation about the origin is linear, this equals the raw x/y change rotated by the
            // angle, so the large map coordinates cancel.
            double dbl_endringX = dbl_nyX - dbl_oldx;
            double dbl_endringY = dbl_nyY - dbl_oldy;
            // Settlement is the raw height minus the initial height, with no rotation or scaling.
            dbl_setning = dbl_z_ny - dbl_sats_høyde;

            // The axes are swapped on output: DELTAX takes the Y change and DELTAY the negated X
            // change, each rounded to 3 decimals. For example, endringX 0.0123 and endringY
            // -0.0047 give DELTAX -0.005 and DELTAY -0.012.
            dbl_deltaX = Math.Round(dbl_endringY, 3);
            dbl_deltaY = Math.Round(-dbl_endringX, 3);
            dbl_newsetning = Math.Round(dbl_setning, 3);
            dr_values.BeginEdit();
            // The rounded doubles are written as text and converted to the decimal column type on
            // assignment.
            dr_values["DELTAX"] = dbl_deltaX.ToString();
            dr_values["DELTAY"] = dbl_deltaY.ToString();
            dr_values["SETNING"] = dbl_newsetning.ToString();
            dr_values.EndEdit();
          }
          // The copy is handed to the caller's DataSet; if test already holds a table of the same
          // name, Add throws and that message is returned.
          test.Tables.Add(dt_newvalues);
        }
      }
      catch (Exception ex1)
      {
        // Every failure, including non-OK database results, ends up as the returned text; nothing
        // is shown to the user from here.
        s_databaseResult = ex1.Message;
      }
      return s_databaseResult;
    }

    /// <summary>
    /// Insert values into chartdata-table
    /// </summary>
    /// <param name="s_malepkt_navn"></param>
    /// <param name="s_serieno"></param>
    /// <param name="s_markerkind"></param>
    /// <param name="dt_values"></param>
    /// <returns></returns>
    public string InsertValues(string s_malepkt_navn, string s_serieno, string s_markerkind, ref DataTable dt_values)
    {
      // Writes one chartdata row per row of dt_values. The reading date goes to x_timeaxe, the
      // verdi column to y_axe, and x_axe receives dbl_Yvalue, which stays 0 throughout.
      string s_databaseResult = "OK";
      DataSet ds = new DataSet();

      double dbl_Xvalue;
      double dbl_Yvalue = 0;
      string s_curvename = s_malepkt_navn;
      string s_xvalue_timeaxe = string.Empty;

      // An empty table inserts nothing and returns "OK". There is no try block, so a parse error
      // or a non-OK insert escapes to the caller after earlier rows were already sent.
      for (int i = 0; i < dt_values.Rows.Count; i++)
      {
        DataRow dr_werdi = dt_values.Rows[i];
        // The date is passed as its current-culture text to a parameter declared as date with size
        // 70.
        s_xvalue_timeaxe = dr_werdi["avlest_dato"].ToString();
        dbl_Xvalue = Convert.ToDouble(dr_werdi["verdi"].ToString());

        // A fresh command is prepared for each row, and the six parameters are added in the order
        // of the ? placeholders, so that order must be kept.
        activeconn.NewInsertCommand("insert into chartdata (x_axe, x_timeaxe, y_axe, curvename, serieno, markerkind) values (?, ?, ?, ?, ?, ?)");
        activeconn.NewParameterValue("Insert", "x_axe", "double", 0, dbl_Yvalue);
        activeconn.NewParameterValue("Insert", "x_timeaxe", "date", 70, s_xvalue_timeaxe);
        activeconn.NewParameterValue("Insert", "y_axe", "double", 0, dbl_Xvalue);
        activeconn.NewParameterValue("Insert", "curvename", "varchar2", 255, s_curvename);
        activeconn.NewParameterValue("Insert", "serieno", "int", 0, s_serieno);
        activeconn.NewParameterValue("Insert", "markerkind", "varchar2", 2, s_markerkind);
        int ant = -1;
        // ant is only a by-ref slot for the handler and is not read afterwards; any result other
        // than "OK" stops the loop.
        s_databaseResult = activeconn.ExecuteInsertSQL(ref ant);
        if (s_databaseResult != "OK")
        {
          throw new Exception(s_databaseResult);
        }
      }
      return s_databaseResult;
    }

    /// <summary>
    /// Get values for both x,y and X-Y graphs
    /// </summary>
    /// <param name="s_malepkt_navn"></param>
    /// <param name="s_serieno"></param>
    /// <param name="s_charttype"></param>
    /// <param name="s_tilst_objectid"></param>
    /// <param name="s_uts_objectid"></param>
    /// <param name="s_akse"></param>
    /// <param name="s_vinkelfrakartX"></param>
    /// <param name="s_malestakk"></param>
    /// <param name="s_nullpunktX"></param>
    /// <param name="s_nullpunktY"></param>
    /// <param name="s_nullpunktZ"></param>
    /// <param name="dt_values"></param>
    /// <param name="dt_values_sec"></param>
    /// <returns></returns>
    public string CalculateAndInsertValues(string s_malepkt_navn, string s_serieno, string s_charttype, string s_tilst_objectid, string s_uts_objectid, string s_akse, string s_vinkelfrakartX, string s_malestakk,
      string s_nullpunktX, string s_nullpunktY, string s_nullpunktZ, string s_enmalingprmnd, string s_profilkurvetype, string s_markerkind, ref DataTable dt_values, ref DataTable dt_values_sec)
    {
      // Turns the caller's readings into chartdata rows for one curve, with s_charttype selecting
      // the computation. Returns "OK" or the error text and shows nothing.
      string s_databaseResult = "OK";
      // b_execute marks that the current row has a value ready to insert. b_included marks that,
      // in one-point-per-month mode, the current month has already produced a point.
      bool b_execute = false;
      bool b_included = false;
      double init_old_X = 0;
      double init_old_Y = 0;
      double init_old_Z = 0;
      double oldverdi = 0;
      DateTime d_initDate = System.DateTime.Today;
      DateTime d_original = System.DateTime.Today;
      DateTime d_weerdi;
      d_weerdi = new DateTime();
      double d_ny_setning = 0;
      double d_ny_setning_sec = 0;
      double d_ny_x = 0;
      double d_ny_y = 0;
      double d_ny_x_sec = 0;
      double dbl_z_ny;
      double d_vinkelfrakart = 0;
      // These four numbers are parsed before the try block with the current culture, so
      // non-numeric text throws to the caller instead of being returned as text.
      double d_malestakk = Convert.ToDouble(s_malestakk);
      double d_x_nullpunkt = Convert.ToDouble(s_nullpunktX);
      double d_y_nullpunkt = Convert.ToDouble(s_nullpunktY);
      double d_z_nullpunkt = Convert.ToDouble(s_nullpunktZ);
      string s_curvename = s_malepkt_navn;
      // Year and month of the current reading and of the previous one are kept as strings so that
      // a month change can be detected in the VMOL/SMOV loop.
      string s_xyear = string.Empty;
      string s_xyear_sec = string.Empty;
      string s_xmonth = string.Empty;
      string s_xmonth_sec = string.Empty;
      DataSet ds = new DataSet();
      double d_bolt_damhoyde;
      

      try
      {
        // Same t160tilstander load as in DeformationReportForOneBolt, and again the table name
        // t160_initcoord is what vinkel expects.
        s_databaseResult = activeconn.GetDataSet(ds, "t160_initcoord", "select " + 
          isyDBC.isyNvl("init_x", "0") + " init_x, " + 
          isyDBC.isyNvl("init_y", "0") + " init_y, " + 
          isyDBC.isyNvl("init_z", "0") + " init_z, " + 
          isyDBC.isyNvl("init_date", "null") + " init_date, "+
          "paramnr, " + isyDBC.isyNvl("bolt_damhoyde", "0") + 
          " bolt_damhoyde from t160tilstander where objectid = " + SqlId(s_tilst_objectid));

        if (s_databaseResult != "OK")
        {
          throw new Exception(s_databaseResult);
        }

        if (ds.Tables["t160_initcoord"].Rows.Count > 0)
        {
          // Braces are absent, so the first else belongs to the inner if and the second to the
          // outer one. Chart type TRDF with axis Normal takes the angle from dam geometry, TRDF
          // with axis X uses s_vinkelfrakartX, and PLAN, SNIT or OPPR always use s_vinkelfrakartX.
          if (((s_charttype != "PLAN") && (s_charttype != "SNIT") && (s_charttype != "OPPR")))
            if ((s_akse == "Setning") || (s_akse == "Normal") || (s_akse == "Parallell"))
            {
              d_vinkelfrakart = vinkel(ref ds, Convert.ToInt32(s_uts_objectid), s_tilst_objectid);
            }
            else
            d_vinkelfrakart = Convert.ToDouble(s_vinkelfrakartX);
          else
            d_vinkelfrakart = Convert.ToDouble(s_vinkelfrakartX);
          // bolt_damhoyde is used only by the RELS computation below.
          d_bolt_damhoyde = Convert.ToDouble(ds.Tables[0].Rows[0]["bolt_damhoyde"].ToString());
          string dbl_paramnr = ds.Tables[0].Rows[0]["paramnr"].ToString();
          // The initial position is recomputed only when paramnr is exactly the text "-5"; for any
          // other value, the loop below reads the InitNew* values left by an earlier call on this
          // instance.
          if (ds.Tables[0].Rows[0]["paramnr"].ToString() == "-5")
          {
            init_old_X = Convert.ToDouble(ds.Tables[0].Rows[0]["init_x"].ToString());
            init_old_Y = Convert.ToDouble(ds.Tables[0].Rows[0]["init_y"].ToString());
            init_old_Z = Convert.ToDouble(ds.Tables[0].Rows[0]["init_z"].ToString());
            bool isdate = DateTime.TryParse(ds.Tables[0].Rows[0]["init_date"].ToString(), out d_initDate);
            d_original = d_initDate;
            if ((init_old_X == 0) && (init_old_Y == 0) && (init_old_Z == 0))
            {
              s_databaseResult = this.getInitKoord(ds, s_tilst_objectid, ref init_old_X, ref init_old_Y, ref init_old_Z, ref oldverdi, ref d_initDate);
              if (s_databaseResult != "OK")
              {
                throw new Exception(s_databaseResult);
              }

            }
            if (!isdate && d_original == d_initDate)
            {
              d_initDate = System.DateTime.Today;
            }

            // The rotated initial x/y and the unrotated Z are stored in properties so that the
            // loop below and later calls can read them.
            this.ConvertCoordinates(init_old_X, init_old_Y, ref d_ny_x, ref d_ny_y, d_vinkelfrakart);
            double init_new_Z = init_old_Z;
            InitNewX = d_ny_x;
            InitNewY = d_ny_y;
            InitNewZ = init_new_Z;
            InitDate = d_initDate;
          }

          // Columns needed depend on the chart type: avlest_dato always, verdi for VMOL/SMOV with
          // axis X, z_verdi for axis Setning, and x_verdi, y_verdi and z_verdi for SNIT, OPPR,
          // PLAN, TRDF and RELS.
          for (int i = 0; i < dt_values.Rows.Count; i++)
          {
            DataRow dr_werdi = dt_values.Rows[i];
            // The date goes through text and back with the current culture. It is compared for
            // exact equality with secondary dates, time of day included.
            d_weerdi = Convert.ToDateTime(dr_werdi["avlest_dato"].ToString());
            s_xyear = d_weerdi.Year.ToString();
            s_xmonth = d_weerdi.Month.ToString();
            // VMOL and SMOV pair each reading with a secondary reading of the same date: the
            // primary value goes to x_axe and the secondary value to y_axe.
            if (s_charttype == "VMOL" || s_charttype == "SMOV")
            {
              // For an axis other than X or Setning, d_ny_setning keeps the value from the
              // previous row, starting at 0.
              if (s_akse == "X")
              {
                d_ny_setning = Convert.ToDouble(dr_werdi["verdi"].ToString());
              }
              else if (s_akse == "Setning")
              {
                dbl_z_ny = Convert.ToDouble(dr_werdi["z_verdi"].ToString());
                // Setning here is the height minus InitNewZ, which is only refreshed for paramnr
                // "-5".
                d_ny_setning = dbl_z_ny - InitNewZ;
              }

              // Every secondary row is scanned for each primary row, and no ordering of
              // dt_values_sec is assumed.
              for (int j = 0; j < dt_values_sec.Rows.Count; j++)
              {
                //One point per month
                DataRow dr_werdisec = dt_values_sec.Rows[j];
                // In "J" mode, the stored month is set to the current reading's month inside every
                // inner iteration, so only the first secondary row can see a change and reset
                // b_included. With matches on 3 Jan, 17 Jan and 2 Feb, 3 Jan is inserted, 17 Jan
                // is skipped because January is already included, and 2 Feb is inserted. If 3 Jan
                // had no match, 17 Jan would become January's point, and the first matching
                // secondary row wins.
                if (s_enmalingprmnd == "J")
                {
                  if ((s_xyear != s_xyear_sec) || (s_xmonth != s_xmonth_sec))
                  {
                    b_included = false;
                  }

                  if ((!b_included))
                  {
                    if (d_weerdi == Convert.ToDateTime(dr_werdisec["avlest_dato"].ToString()))
                    {
                      d_ny_setning_sec = Convert.ToDouble(dr_werdisec["verdi"].ToString());
                      b_included = true;
                      b_execute = true;
                    }
                  }

                  s_xyear_sec = s_xyear;
                  s_xmonth_sec = s_xmonth;
                }
                else
                {
                  //Plot all points
                  if (d_weerdi == Convert.ToDateTime(dr_werdisec["avlest_dato"].ToString()))
                  {
                    // Without the monthly filter every secondary row is checked, so when several
                    // share the date the last one found supplies the value.
                    d_ny_setning_sec = Convert.ToDouble(dr_werdisec["verdi"].ToString());
                    b_execute = true;
                  }
                }
              }
              // The VMOL/SMOV row is inserted here and b_execute is cleared, so the shared insert
              // at the end of the loop body does not write it a second time. Without a match,
              // nothing is inserted for this reading.
              if (b_execute)
              {
                //Parameters here
                activeconn.NewInsertCommand("insert into chartdata (x_axe, x_timeaxe, y_axe, curvename, serieno, markerkind) values (?, ?, ?, ?, ?, ?)");
                activeconn.NewParameterValue("Insert", "x_axe", "double", 0, d_ny_setning);
                activeconn.NewParameterValue("Insert", "x_timeaxe", "date", 0, d_weerdi);
                activeconn.NewParameterValue("Insert", "y_axe", "double", 0, d_ny_setning_sec);
                activeconn.NewParameterValue("Insert", "curvename", "varchar2", 255, s_curvename);
                activeconn.NewParameterValue("Insert", "serieno", "int", 0, s_serieno);
                activeconn.NewParameterValue("Insert", "markerkind", "varchar2", 2, s_markerkind);
                int ant = -1;
                s_databaseResult = activeconn.ExecuteInsertSQL(ref ant);
                if (s_databaseResult != "OK")
                {
                  throw new Exception(s_databaseResult);
                }
                b_execute = false;
              }
            }

            else if ((s_charttype == "SNIT") || (s_charttype == "OPPR") || (s_charttype == "PLAN"))
            {
              // For SNIT, OPPR and PLAN, each rotated coordinate's change from the initial
              // position is scaled by d_malestakk, placed back at the initial position, and then
              // shifted by subtracting the nullpunkt offset. For example, rotated x 105.02,
              // InitNewX 105.00, malestakk 100 and nullpunkt 100 give 0.02 × 100 + 105 − 100 = 7.
              b_execute = true;
              double dbl_x_ny = Convert.ToDouble(dr_werdi["x_verdi"].ToString());
              double dbl_y_ny = Convert.ToDouble(dr_werdi["y_verdi"].ToString());
              dbl_z_ny = Convert.ToDouble(dr_werdi["z_verdi"].ToString());
              this.ConvertCoordinates(dbl_x_ny, dbl_y_ny, ref d_ny_x, ref d_ny_y, d_vinkelfrakart);
              d_ny_x = (d_ny_x - InitNewX) * d_malestakk + InitNewX - d_x_nullpunkt;
              d_ny_y = (d_ny_y - InitNewY) * d_malestakk + InitNewY - d_y_nullpunkt;
              dbl_z_ny = (dbl_z_ny - InitNewZ) * d_malestakk + InitNewZ - d_z_nullpunkt;
              // SNIT plots x against height, OPPR plots y against height, and PLAN plots x against
              // y.
              if (s_charttype == "SNIT")
              {
                d_ny_x_sec = d_ny_x;
                d_ny_setning = dbl_z_ny;
              }
              else if (s_charttype == "OPPR")
              {
                d_ny_x_sec = d_ny_y;
                d_ny_setning = dbl_z_ny;
              }
              else if (s_charttype == "PLAN")
              {
                d_ny_x_sec = d_ny_x;
                d_ny_setning = d_ny_y;
              }
            }
            else if ((s_charttype == "TRDF") || (s_charttype == "RELS"))
            {
              // TRDF and RELS use unscaled changes from the initial position. d_ny_x_sec is not
              // set on this path, so x_axe receives 0 and the date in x_timeaxe carries the time
              // axis.
              b_execute = true;
              double dbl_x_ny = Convert.ToDouble(dr_werdi["x_verdi"].ToString());
              double dbl_y_ny = Convert.ToDouble(dr_werdi["y_verdi"].ToString());
              dbl_z_ny = Convert.ToDouble(dr_werdi["z_verdi"].ToString());
              this.ConvertCoordinates(dbl_x_ny, dbl_y_ny, ref d_ny_x, ref d_ny_y, d_vinkelfrakart);
              if (s_charttype == "TRDF")
              {
                // TRDF subtracts the initial position on all three axes; RELS subtracts it only on
                // Z, leaving x and y as absolute rotated coordinates.
                d_ny_x = d_ny_x - InitNewX;
                d_ny_y = d_ny_y - InitNewY;
                dbl_z_ny = dbl_z_ny - InitNewZ;
              }
              else if (s_charttype == "RELS")
              {
                dbl_z_ny = (dbl_z_ny - InitNewZ);
              }
              else
              {
                d_ny_x = (d_ny_x - InitNewX) * d_malestakk + InitNewX - d_x_nullpunkt;
                d_ny_y = (d_ny_y - InitNewY) * d_malestakk + InitNewY - d_y_nullpunkt;
                dbl_z_ny = (dbl_z_ny - InitNewZ) * d_malestakk + InitNewZ - d_z_nullpunkt;
              }
              // The axis chooses the plotted value and prefixes the curve name. Setning takes the
              // height change, Parallell the negated x, Normal the y, and any other axis the
              // height change with the name unchanged.
              if (s_akse == "Setning")
              {
                d_ny_setning = dbl_z_ny;
                s_curvename = "Setning:" + s_malepkt_navn;
              }
              else if (s_akse == "Parallell")
              {
                d_ny_setning = -d_ny_x;
                s_curvename = "Forskyvning tangentiellt:" + s_malepkt_navn;
              }
              else if (s_akse == "Normal")
              {
                d_ny_setning = d_ny_y;
                s_curvename = "Forskyvning radiellt:" + s_malepkt_navn;
              }
              else
              {
                d_ny_setning = dbl_z_ny;
              }
              // RELS replaces the axis value with the height change as a percentage of
              // bolt_damhoyde, with the sign reversed; a height of 0 gives 0 instead of a
              // division. For example, a height change of −0.012 with bolt_damhoyde 24 gives
              // (−0.012 / 24) × 100 × −1 = 0.05.
              if (s_charttype == "RELS")
              {
                if (d_bolt_damhoyde == 0)
                {
                  d_ny_setning = 0;
                }
                else
                {
                  d_ny_setning = (dbl_z_ny / d_bolt_damhoyde) * 100 * -1;
                }
              }
              // Rounded to 4 decimals before the insert, so 0.012345 is stored as 0.0123.
              d_ny_setning = Math.Round(d_ny_setning, 4);
            }

            // Shared insert for SNIT, OPPR, PLAN, TRDF and RELS, where b_execute stays true once
            // set, so every row is written. A chart type that matches no branch leaves it false,
            // inserts nothing and returns "OK".
            if (b_execute)
            {
              activeconn.NewInsertCommand("insert into chartdata (x_axe, x_timeaxe, y_axe, curvename, serieno, markerkind) values (?, ?, ?, ?, ?, ?)");
              activeconn.NewParameterValue("Insert", "x_axe", "double", 0, d_ny_x_sec);
              activeconn.NewParameterValue("Insert", "x_timeaxe", "date", 0, d_weerdi);
              activeconn.NewParameterValue("Insert", "y_axe", "double", 0, d_ny_setning);
              activeconn.NewParameterValue("Insert", "curvename", "varchar2", 255, s_curvename);
              activeconn.NewParameterValue("Insert", "serieno", "int", 0, s_serieno);
              activeconn.NewParameterValue("Insert", "markerkind", "varchar2", 2, s_markerkind);
              int ant = -1;
              s_databaseResult = activeconn.ExecuteInsertSQL(ref ant);
              if (s_databaseResult != "OK")
              {
                throw new Exception(s_databaseResult);
              }
            }
          }
        }
        else
        {
          // A point missing from t160tilstander is reported as this error text rather than as an
          // empty result.
          throw new Exception("Fant ikke målepunkt i database!");
        }
      }
      catch (DatabaseException dbe)
      {
        s_databaseResult = dbe.DatabaseMessage;
      }
      catch (Exception ex)
      {
        s_databaseResult = ex.Message;
      }
      return s_databaseResult;
    }
    #endregion


    #region Help methods
    /// <summary>
    /// Kontrollerer at objectid er et heltall før den brukes i SQL
    /// </summary>
    /// <param name="s_id">Objectid</param>
    /// <returns></returns>
    private static string SqlId(string s_id)
    {
      // Normalises an objectid to plain integer digits before it is concatenated into SQL, using
      // the invariant culture and allowing surrounding white space and a leading sign. " 0042 "
      // becomes "42" and "-7" stays "-7", while null or text such as "12a" throws; every method
      // here catches that and reports it.
      long l_id;
      if (s_id == null || !long.TryParse(s_id.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out l_id))
      {
        throw new Exception("Ugyldig objectid: " + s_id);
      }
      return l_id.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Regner ut profilvinkel i gradtall
    /// </summary>
    /// <param name="ds">Dataset</param>
    /// <param name="damdelid">Utstyrsobjectid til damdel</param>
    /// <param name="s_maleid">Målepunktets objectid</param>
    /// <returns></returns>
    public double vinkel(ref System.Data.DataSet ds, int damdelid, string s_maleid)
    {
      // Returns the profile angle in degrees from the dam section's shape: for KRUM, the direction
      // from the section's centre to the point; for RETTLINJET, the direction of the line between
      // its two ends. Requires ds to hold t160_initcoord with at least one row; any failure is
      // shown to the user and 0 is returned, which ConvertCoordinates treats as no rotation.
      double vinkel = 0;
      string s_databaseResult = "OK";
      string s_damform = string.Empty;
      try
      {
        double initoldx = 0;
        double initoldy = 0;
        double initoldz = 0;
        double initoldverdi = 0;
        System.DateTime initolddate = System.DateTime.Today;

        double dbl_xsenter = 0;
        double dbl_ysenter = 0;
        double dbl_zsenter = 0;
        double dbl_xstart = 0;
        double dbl_ystart = 0;
        double dbl_zstart = 0;
        double dbl_xslutt = 0;
        double dbl_yslutt = 0;
        double dbl_zslutt = 0;

        // Only init_x is tested here, so a point with init_x 0 takes its position from its
        // earliest reading even when init_y or init_z are set.
        if (Convert.ToDouble(ds.Tables["t160_initcoord"].Rows[0]["init_x"].ToString()) == 0)
        {
             s_databaseResult = this.getInitKoord(ds, s_maleid, ref initoldx, ref initoldy, ref initoldz, ref initoldverdi, ref initolddate);
        }
        else
        {
          initoldx = Convert.ToDouble(ds.Tables["t160_initcoord"].Rows[0]["init_x"].ToString());
          initoldy = Convert.ToDouble(ds.Tables["t160_initcoord"].Rows[0]["init_y"].ToString());
          initoldz = Convert.ToDouble(ds.Tables["t160_initcoord"].Rows[0]["init_z"].ToString());
        }

        // damdelid is an int, so it is concatenated without SqlId; the utstyr_k text must equal
        // KRUM or RETTLINJET exactly.
        s_databaseResult = activeconn.GetText("select utstyr_k from utstyr where objid = " + damdelid, ref s_damform);
        if (s_databaseResult != "OK")
        {
          throw new Exception(s_databaseResult);
        }

        // Find profile angle if the dam section is arched
        if (s_damform == "KRUM")
        {
          // Find the center coordinates
          s_databaseResult = getCenter(Convert.ToString(damdelid), ref dbl_xsenter, ref dbl_ysenter, ref dbl_zsenter);
          // For KRUM the point's own initial position matters: FinnProfilVinkel gets the centre as
          // the start and the point as the end.
          if (s_databaseResult != "OK")
          {
            throw new Exception(s_databaseResult);
          }

          //Find profile angle
          vinkel = FinnProfilVinkel(dbl_xsenter, dbl_ysenter, initoldx, initoldy);

        }
        else if (s_damform == "RETTLINJET")
        {
          // Find the start and end coordinates
          s_databaseResult = getEnds(Convert.ToString(damdelid), ref dbl_xstart, ref dbl_ystart, ref dbl_zstart, ref dbl_xslutt, ref dbl_yslutt, ref dbl_zslutt);
          // For RETTLINJET the point's position is not used. x and y are passed in swapped
          // positions, so the angle is measured with the roles of the two axes exchanged compared
          // with the KRUM case.
          if (s_databaseResult != "OK")
          {
            throw new Exception(s_databaseResult);
          }

          // Find profile angle
          vinkel = FinnProfilVinkel(dbl_ystart, dbl_xstart, dbl_yslutt, dbl_xslutt);
        }
        else
        {
          // Any other shape text, including an empty one, is reported as invalid, and the angle
          // stays 0.
          throw new Exception("Ugyldig damform! Den må være enten Krum eller rettlinjet!");
        }
      }
      catch (DatabaseException dbe)
      {
        FDVUserMessage.cUserMessage.ShowMessage(dbe.DatabaseMessage);
      }
      catch (Exception err)
      {
        FDVUserMessage.cUserMessage.ShowMessage(err.Message);
      }
      return vinkel;
    }

    /// <summary>
    /// Henter ut initiell måling
    /// </summary>
    /// <param name="ds">Aktivt datasett</param>
    /// <param name="s_maleid">Målepunktets tilst_objectid</param>
    /// <param name="initoldx">Parameterliste</param>
    /// <param name="initoldy">Parameterliste</param>
    /// <param name="initoldz">Parameterliste</param>
    /// <param name="initoldverdi">Parameterliste</param>
    /// <param name="initolddate">Parameterliste</param>
    /// <returns></returns>
    public string getInitKoord(DataSet ds, string s_maleid, ref double initoldx, ref double initoldy, ref double initoldz, ref double initoldverdi, ref DateTime initolddate)
    {
      // Reads the point's earliest reading as its initial position; if several rows share the
      // earliest date, the first returned row is used. With no readings, all outputs become 0 and
      // today, and "OK" is still returned.
      string s_databaseResult = "OK";

      try
      {
        // vinkel and its callers can both run this on the same DataSet, so the table is emptied
        // before each refill.
        if (ds.Tables["t161_initcoord"] != null)
        {
          ds.Tables["t161_initcoord"].Clear();
        }

        s_databaseResult = activeconn.GetDataSet(ds, "t161_initcoord",
          "select " +
          isyDBC.isyNvl("t1.x_verdi", "0") +
          " x_verdi, " +
          isyDBC.isyNvl("t1.y_verdi", "0") +
          " y_verdi, " +
          isyDBC.isyNvl("t1.z_verdi", "0") +
          " z_verdi, " +
          isyDBC.isyNvl("t1.verdi", "0") +
          " verdi, " +
          isyDBC.isyNvl("avlest_dato", "sysdate") +
          " avlest_dato from t161tilstander_verdi t1 where t1.avlest_dato=(select min(t2.avlest_dato) from t161tilstander_verdi t2 where t2.tilst_objectid=" + SqlId(s_maleid) + ") and t1.tilst_objectid=" + SqlId(s_maleid));

        if (s_databaseResult != "OK")
        {
          throw new Exception(s_databaseResult);
        }

        if (ds.Tables["t161_initcoord"].Rows.Count > 0)
        {
          initoldx = Convert.ToDouble(ds.Tables["t161_initcoord"].Rows[0]["x_verdi"].ToString());
          initoldy = Convert.ToDouble(ds.Tables["t161_initcoord"].Rows[0]["y_verdi"].ToString());
          initoldz = Convert.ToDouble(ds.Tables["t161_initcoord"].Rows[0]["z_verdi"].ToString());
          initoldverdi = Convert.ToDouble(ds.Tables["t161_initcoord"].Rows[0]["verdi"].ToString());
          initolddate = Convert.ToDateTime(ds.Tables["t161_initcoord"].Rows[0]["avlest_dato"].ToString());
        }
        else
        {
          initoldx = 0;
          initoldy = 0;
          initoldz = 0;
          initoldverdi = 0;
          initolddate = System.DateTime.Today;
        }
      }
      catch (DatabaseException dbe)
      {
        s_databaseResult = dbe.DatabaseMessage;
      }
      catch (Exception e)
      {
        s_databaseResult = e.Message;
      }
      return s_databaseResult;
    }

    /// <summary>
    /// Henter ut senterkoordinater
    /// </summary>
    /// <param name="s_damdelid">damdelens damdel_objectid</param>
    /// <param name="dbl_x_pos_center">X-center</param>
    /// <param name="dbl_y_pos_center">Y-center</param>
    /// <param name="dbl_z_pos_center">Z-center</param>
    /// <returns></returns>
    public string getCenter(string s_damdelid, 
      ref double dbl_x_pos_center, ref double dbl_y_pos_center, ref double dbl_z_pos_center)
    {
      // Reads the section's centre from three t137uts_tekn values chosen by tek_nr. Each lookup
      // failure ends the method, and the outputs after the failing one keep the caller's values.
      string s_databaseResult = "OK";
      string s_xsenter = string.Empty;
      string s_ysenter = string.Empty;
      string s_zsenter = string.Empty;
      try
      {
        // X-value may look strange, but change dec-separator for chosen language
        s_databaseResult = activeconn.GetText("select " + 
          isyDBC.isyNvl("tekn_verdi","0") + 
          "  tekn_verdi from t137uts_tekn where tek_nr = 7 and objid = " + SqlId(s_damdelid), ref s_xsenter);

        if (s_databaseResult != "OK")
        {
          throw new Exception(s_databaseResult);
        }

        // The stored text may use either decimal separator. Commas are turned into dots and the
        // text is parsed with the current culture; if that fails, the dots are turned back into
        // commas for a second try. Text that fails both tries, such as an empty string, becomes a
        // DatabaseException whose message is returned.
        s_xsenter = s_xsenter.Replace(',', '.');
        if (!Double.TryParse(s_xsenter, out dbl_x_pos_center))
        {
          s_xsenter = s_xsenter.Replace('.', ',');
          if (!Double.TryParse(s_xsenter, out dbl_x_pos_center))
          {
            throw new DatabaseException("Invalid center x-value");
          }
        }
        // Y-value
        s_databaseResult = activeconn.GetText("select " + 
          isyDBC.isyNvl("tekn_verdi","0") + 
          " tekn_verdi from t137uts_tekn where tek_nr = 8 and objid = " + SqlId(s_damdelid), ref s_ysenter);

        if (s_databaseResult != "OK")
        {
          throw new Exception(s_databaseResult);
        }

        s_ysenter = s_ysenter.Replace(',', '.');
        if (!Double.TryParse(s_ysenter, out dbl_y_pos_center))
        {
          s_ysenter = s_ysenter.Replace('.', ',');
          if (!Double.TryParse(s_ysenter, out dbl_y_pos_center))
          {
            throw new DatabaseException("Invalid center y-value");
          }
        }
        // Z-value
        s_databaseResult = activeconn.GetText("select " + 
          isyDBC.isyNvl("tekn_verdi","0") + 
          " tekn_verdi from t137uts_tekn where tek_nr = 9 and objid = " + SqlId(s_damdelid), ref s_zsenter);
        if (s_databaseResult != "OK")
        {
          throw new Exception(s_databaseResult);
        }

        s_zsenter = s_zsenter.Replace(',', '.');
        if (!Double.TryParse(s_zsenter, out dbl_z_pos_center))
        {
          s_zsenter = s_zsenter.Replace('.', ',');
          if (!Double.TryParse(s_zsenter, out dbl_z_pos_center))
          {
            throw new DatabaseException("Invalid center z-value");
          }
        }
      }
      catch (DatabaseException dbe)
      {
        s_databaseResult = dbe.DatabaseMessage;
      }
      catch (Exception e)
      {
        s_databaseResult = e.Message;
      }
      return s_databaseResult;
    }

    /// <summary>
    /// Henter ut endere av rettlinjet damdel
    /// </summary>
    /// <param name="s_damdelid"></param>
    /// <param name="dbl_x_pos_1"></param>
    /// <param name="dbl_y_pos_1"></param>
    /// <param name="dbl_z_pos_1"></param>
    /// <param name="dbl_x_pos_2"></param>
    /// <param name="dbl_y_pos_2"></param>
    /// <param name="dbl_z_pos_2"></param>
    /// <returns></returns>
    public string getEnds(string s_damdelid,
      ref double dbl_x_pos_1, ref double dbl_y_pos_1, ref double dbl_z_pos_1,
      ref double dbl_x_pos_2, ref double dbl_y_pos_2, ref double dbl_z_pos_2)
    {
      // Reads both ends of a straight section from six t137uts_tekn values in this order: start x,
      // y, z, then end x, y, z. The first failure stops the rest, and the outputs after it keep
      // the caller's values.
      string s_databaseResult = "OK";
      string s_xstart = string.Empty;
      string s_ystart = string.Empty;
      string s_zstart = string.Empty;
      string s_xslutt = string.Empty;
      string s_yslutt = string.Empty;
      string s_zslutt = string.Empty;

      try
      {
        // X1-value, may look strange; but is used to change dec-separator if necessary
        s_databaseResult = activeconn.GetText("select " + 
          isyDBC.isyNvl("tekn_verdi", "0") + 
          " tekn_verdi from t137uts_tekn where tek_nr = 6 and objid = " + SqlId(s_damdelid), ref s_xstart);
        if (s_databaseResult != "OK")
        {
          throw new Exception(s_databaseResult);
        }

        // Same separator handling as in getCenter: dots on the first try, commas on the second.
        s_xstart = s_xstart.Replace(',', '.');
        if (!Double.TryParse(s_xstart, out dbl_x_pos_1))
        {
          s_xstart = s_xstart.Replace('.', ',');
          if (!Double.TryParse(s_xstart, out dbl_x_pos_1))
          {
            throw new DatabaseException("Invalid x-value 1");
          }
        }

        // Y1-value
        s_databaseResult = activeconn.GetText("select " + 
          isyDBC.isyNvl("tekn_verdi", "0") + 
          " tekn_verdi from t137uts_tekn where tek_nr = 7 and objid = " + SqlId(s_damdelid), ref s_ystart);
        if (s_databaseResult != "OK")
        {
          throw new Exception(s_databaseResult);
        }

        s_ystart = s_ystart.Replace(',', '.');
        if (!Double.TryParse(s_ystart, out dbl_y_pos_1))
        {
          s_ystart = s_ystart.Replace('.', ',');
          if (!Double.TryParse(s_ystart, out dbl_y_pos_1))
          {
            throw new DatabaseException("Invalid y-value 1");
          }
        }

        // Z1-value
        s_databaseResult = activeconn.GetText("select " + 
          isyDBC.isyNvl("tekn_verdi", "0") + 
          " tekn_verdi from t137uts_tekn where tek_nr = 8 and objid = " + SqlId(s_damdelid), ref s_zstart);
        if (s_databaseResult != "OK")
        {
          throw new Exception(s_databaseResult);
        }

        s_zstart = s_zstart.Replace(',', '.');
        if (!Double.TryParse(s_zstart, out dbl_z_pos_1))
        {
          s_zstart = s_zstart.Replace('.', ',');
          if (!Double.TryParse(s_zstart, out dbl_z_pos_1))
          {
            throw new DatabaseException("Invalid z-value 1");
          }
        }

        // X2-value
        s_databaseResult = activeconn.GetText("select " + 
          isyDBC.isyNvl("tekn_verdi", "0") + 
          " tekn_verdi from t137uts_tekn where tek_nr = 9 and objid = " + SqlId(s_damdelid), ref s_xslutt);
        if (s_databaseResult != "OK")
        {
          throw new Exception(s_databaseResult);
        }

        s_xslutt = s_xslutt.Replace(',', '.');
        if (!Double.TryParse(s_xslutt, out dbl_x_pos_2))
        {
          s_xslutt = s_xslutt.Replace('.', ',');
          if (!Double.TryParse(s_xslutt, out dbl_x_pos_2))
          {
            throw new DatabaseException("Invalid x-value 2");
          }
        }

        // Y2-value
        s_databaseResult = activeconn.GetText("select " + 
          isyDBC.isyNvl("tekn_verdi", "0") + 
          " tekn_verdi from t137uts_tekn where tek_nr = 10 and objid = " + SqlId(s_damdelid), ref s_yslutt);
        if (s_databaseResult != "OK")
        {
          throw new Exception(s_databaseResult);
        }

        s_yslutt = s_yslutt.Replace(',', '.');
        if (!Double.TryParse(s_yslutt, out dbl_y_pos_2))
        {
          s_yslutt = s_yslutt.Replace('.', ',');
          if (!Double.TryParse(s_yslutt, out dbl_y_pos_2))
          {
            throw new DatabaseException("Invalid y-value 2");
          }
        }

        // Z2-value
        s_databaseResult = activeconn.GetText("select " + 
          isyDBC.isyNvl("tekn_verdi", "0") + 
          " tekn_verdi from t137uts_tekn where tek_nr = 11 and objid = " + SqlId(s_damdelid), ref s_zslutt);
        if (s_databaseResult != "OK")
        {
          throw new Exception(s_databaseResult);
        }

        s_zslutt = s_zslutt.Replace(',', '.');
        if (!Double.TryParse(s_zslutt, out dbl_z_pos_2))
        {
          s_zslutt = s_zslutt.Replace('.', ',');
          if (!Double.TryParse(s_zslutt, out dbl_z_pos_2))
          {
            throw new DatabaseException("Invalid z-value 2");
          }
        }
      }
      catch (DatabaseException dbe)
      {
        s_databaseResult = dbe.DatabaseMessage;
      }
      catch (Exception err)
      {
        s_databaseResult = err.Message;
      }
      return s_databaseResult;
    }

    /// <summary>
    /// Utregning av profilvinkel
    /// </summary>
    /// <param name="x0"></param>
    /// <param name="y0"></param>
    /// <param name="x1"></param>
    /// <param name="y1"></param>
    /// <returns></returns>
    public double FinnProfilVinkel(double x0, double y0, double x1, double y1)
    {
      // Returns the direction from (x0, y0) to (x1, y1) in degrees, measured from the positive y
      // axis toward the positive x axis, in the range 0 up to but not including 360.
      double vinkel = 0;
      try
      {
        double endring_y;
        double endring_x;

        endring_y = y1 - y0;
        endring_x = x1 - x0;
        if (endring_y != 0)
        {
          // atan(dx/dy) gives −90 to 90 degrees after the radian conversion, and the branches move
          // it into the right quadrant. For example, dx 1, dy 1 stays 45; dx 1, dy −1 gives −45 +
          // 180 = 135; dx −1, dy −1 gives 45 + 180 = 225; and dx −1, dy 1 gives −45 + 360 = 315.
          vinkel = Math.Atan(endring_x / endring_y) * 360 / (2 * Math.PI);
          if ((endring_y > 0) && (endring_x > 0))
          {

          }
          else if ((endring_y < 0) && (endring_x > 0))
          {
            vinkel = vinkel + 180;
          }
          else if ((endring_y < 0) && (endring_x < 0))
          {
            vinkel = vinkel + 180;
          }
          else if ((endring_y > 0) && (endring_x < 0))
          {
            vinkel = vinkel + 360;
          }
          else if ((endring_y > 0) && (endring_x == 0))
          {
            vinkel = 0;
          }
          else if ((endring_y < 0) && (endring_x == 0))
          {
            vinkel = 180;
          }
        }
        else if ((endring_x == 0) && (endring_y == 0))
        {
          // Identical points give 0.
          vinkel = 0;
        }
        else
        {
          // A purely sideways change gives 90 for positive x and 270 for negative x.
          if (endring_x > 0)
            vinkel = 90;
          else if (endring_x < 0)
            vinkel = 270;
          else
            vinkel = 0;
        }
      }
      catch (DatabaseException dbe)
      {
        FDVUserMessage.cUserMessage.ShowMessage(dbe.DatabaseMessage);
      }
      catch (Exception err)
      {
        FDVUserMessage.cUserMessage.ShowMessage(err.Message);
      }
      return vinkel;
    }

    /// <summary>
    /// Rutine for omregning av koordinater
    /// </summary>
    /// <param name="dbl_oldx">Gammel X-posisjon</param>
    /// <param name="dbl_oldy">Gammel Y-posisjon</param>
    /// <param name="dbl_newx">Ny X-posisjon</param>
    /// <param name="dbl_newy">Ny Y-posisjon</param>
    /// <param name="dbl_Vinkelx">Vinkel fra kart til dammen</param>
    public void ConvertCoordinates(double dbl_oldx, double dbl_oldy, ref double dbl_newx, ref double dbl_newy, double dbl_Vinkelx)
    {
      // Rotates the point (x, y) about the map origin so that the direction dbl_Vinkelx degrees
      // becomes the new y axis. The point's bearing is found as in FinnProfilVinkel, the angle is
      // subtracted, and the point is rebuilt from that bearing and its distance from the origin.
      try
      {
        double e1 = 0;
        double e2 = 0;
        double a1 = 0;
        double a1new = 0;
        double a2 = 0;
        double b2 = 0;
        double a0 = 0;
        double b0 = 0;

        e1 = dbl_oldy;
        e2 = dbl_oldx;
        // An angle of 0 copies the coordinates exactly, avoiding rounding from the trigonometry.
        if (dbl_Vinkelx == 0)
        {
          a2 = e2;
          b2 = e1;
        }
        else
        {
          if (e1 != 0)
          {
            // Same quadrant handling as FinnProfilVinkel, here for the vector from the origin to
            // the point.
            a0 = Math.Atan(e2 / e1) * 360 / (2 * Math.PI);
            if ((e1 > 0) && (e2 > 0))
            {
            }
            else if ((e1 < 0) && (e2 > 0))
            {
              a0 = 180 + a0;
            }
            else if ((e1 < 0) && (e2 < 0))
            {
              a0 = 180 + a0;
            }
            else if ((e1 > 0) && (e2 < 0))
            {
              a0 = 360 + a0;
            }
            else if ((e1 > 0) && (e2 == 0))
            {
              a0 = 0;
            }
            else if ((e1 < 0) && (e2 == 0))
            {
              a0 = 180;
            }
          }
          else
          {
            if (e2 > 0)
              a0 = 90;
            else if (e2 < 0)
              a0 = 270;
            else
              a0 = 0;
          }
          // Subtracting the profile angle and adding 360 to negative results keeps the new bearing
          // between 0 and 360.
          a1 = dbl_Vinkelx;
          a1new = a0 - a1;
          if (a1new < 0)
          {
            a1new = a1new + 360;
          }
          // The distance from the origin is unchanged by the rotation. For example, x 0, y 10 and
          // angle 90 give bearing 0, new bearing 270 and radius 10, so the new x is sin 270° × 10
          // = −10 and the new y is 0 up to rounding.
          b0 = Math.Sqrt(Math.Pow(e1, 2) + Math.Pow(e2, 2));
          a2 = Math.Sin(a1new * 2 * Math.PI / 360) * b0;
          b2 = Math.Cos(a1new * 2 * Math.PI / 360) * b0;
        }

        dbl_newy = b2;
        dbl_newx = a2;
      }
      catch (DatabaseException dbe)
      {
        FDVUserMessage.cUserMessage.ShowMessage(dbe.DatabaseMessage);
      }
      catch (Exception err)
      {
        FDVUserMessage.cUserMessage.ShowMessage(err.Message);
      }
    }
    #endregion

  }
}
