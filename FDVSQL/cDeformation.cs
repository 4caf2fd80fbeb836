/*
 * Builds a deformation report for dam equipment: every selected equipment item, its measurement
 * points and each reading in a date range become one row in a "deformasjoner" table. The
 * constructor does all the work. It loads the equipment, sets up the table columns and their
 * display texts, then for each point finds a reference angle from the dam's shape. It rotates the
 * point's initial position and each reading by that angle, so that their differences give radial,
 * tangential and settlement values. Results are read afterwards through DSDef and ColSetup, and
 * any failure is shown to the user rather than thrown.
 */
using System;
using System.Data;
using System.Collections;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{
    /// <summary>
    /// Holds the output of one report run; nothing can be recomputed after construction, so a new
    /// instance is needed for each report.
    /// </summary>
    public class cDeformation
    {
        /// <summary>
        /// Result set; it gains the "deformasjoner" table only if the whole run completes.
        /// </summary>
        private DataSet ds;
        /// <summary>
        /// Maps each column name of the result table to the heading shown for it; set only when at
        /// least one equipment item is found.
        /// </summary>
        private Hashtable ht_columns;

        /// <summary>
        /// Runs the whole report at once; a_w and a_s go to cReportParams, which supplies the
        /// equipment filter, the part and point filters and the date range used below.
        /// </summary>
        public cDeformation(DatabaseHandler conn, ArrayList a_w, ArrayList a_s)
        {
            // Each database and calculation call returns "OK" or an error text; any other value is
            // turned into an exception so the catch block at the end reports it.
            string s_status = "OK";
            try
            {
                // Reused for every measurement point; it is assigned for each point before use,
                // because an unknown dam shape throws before any rotation happens.
                double f_angle = 0.0;
                cReportParams c_Report = new cReportParams(a_w, a_s);
                cCalculateValues c_Calc = new cCalculateValues(conn);
                ds = new DataSet();
                DataSet ds_yesNo = new DataSet();
                DataSet ds_coordInit = new DataSet();
                DataSet ds_Equip = new DataSet();
                // Selects equipment of category 'U'; "(valid_objects)" is left in the text for
                // ReplaceSQLText to rewrite, and the report's own equipment condition is appended
                // after it.
                string s_sql = "select u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, navn, objid from utstyr u where u.kategori = 'U' and (valid_objects) " + c_Report.UstyrsWhere;
                s_sql = cJTGetDataLists.ReplaceSQLText(conn, s_sql, "", "", "", null);
                s_status = conn.GetDataSet(ds_Equip, "utstyr", s_sql);
                if (s_status != "OK")
                    throw new Exception(s_status);
                // With no matching equipment the result set stays empty and ht_columns stays null,
                // so callers must check both.
                if (ds_Equip.Tables.Count > 0 && ds_Equip.Tables["utstyr"].Rows.Count > 0)
                {
                    // set up parameter columns and texts
                    ht_columns = new Hashtable();
                    DataTable dt_deformasjoner = new DataTable("deformasjoner");
                    // Levels k1 to k5 are always present; k6 to k10 are added one by one while the
                    // configured level count exceeds 5 through 9, e.g. a count of 7 gives k1 to
                    // k7.
                    int equipLevels = cStartData.NoOfEquipLevels;
                    dt_deformasjoner.Columns.Add(new DataColumn("k1", typeof(string)));
                    ht_columns.Add("k1", cCommonSQL.EquipLevelPrompt(conn, "U", "1"));
                    dt_deformasjoner.Columns.Add(new DataColumn("k2", typeof(string)));
                    ht_columns.Add("k2", cCommonSQL.EquipLevelPrompt(conn, "U", "2"));
                    dt_deformasjoner.Columns.Add(new DataColumn("k3", typeof(string)));
                    ht_columns.Add("k3", cCommonSQL.EquipLevelPrompt(conn, "U", "3"));
                    dt_deformasjoner.Columns.Add(new DataColumn("k4", typeof(string)));
                    ht_columns.Add("k4", cCommonSQL.EquipLevelPrompt(conn, "U", "4"));
                    dt_deformasjoner.Columns.Add(new DataColumn("k5", typeof(string)));
                    ht_columns.Add("k5", cCommonSQL.EquipLevelPrompt(conn, "U", "5"));
                    if (equipLevels > 5)
                    {
                        dt_deformasjoner.Columns.Add(new DataColumn("k6", typeof(string)));
                        ht_columns.Add("k6", cCommonSQL.EquipLevelPrompt(conn, "U", "6"));
                    }
                    if (equipLevels > 6)
                    {
                        dt_deformasjoner.Columns.Add(new DataColumn("k7", typeof(string)));
                        ht_columns.Add("k7", cCommonSQL.EquipLevelPrompt(conn, "U", "7"));
                    }
                    if (equipLevels > 7)
                    {
                        dt_deformasjoner.Columns.Add(new DataColumn("k8", typeof(string)));
                        ht_columns.Add("k8", cCommonSQL.EquipLevelPrompt(conn, "U", "8"));
                    }
                    if (equipLevels > 8)
                    {
                        dt_deformasjoner.Columns.Add(new DataColumn("k9", typeof(string)));
                        ht_columns.Add("k9", cCommonSQL.EquipLevelPrompt(conn, "U", "9"));
                    }
                    if (equipLevels > 9)
                    {
                        dt_deformasjoner.Columns.Add(new DataColumn("k10", typeof(string)));
                        ht_columns.Add("k10", cCommonSQL.EquipLevelPrompt(conn, "U", "10"));
                    }
                    dt_deformasjoner.Columns.Add(new DataColumn("navn", typeof(string)));
                    ht_columns.Add("navn", cJTApplicationText.GetUserMessage("NAME"));
                    dt_deformasjoner.Columns.Add(new DataColumn("damdel", typeof(string)));
                    ht_columns.Add("damdel", cJTApplicationText.GetUserMessage("DAMDEL"));
                    dt_deformasjoner.Columns.Add(new DataColumn("malepkt", typeof(string)));
                    ht_columns.Add("malepkt", cJTApplicationText.GetUserMessage("MALEPKT"));
                    dt_deformasjoner.Columns.Add(new DataColumn("dato", typeof(string)));
                    ht_columns.Add("dato", cJTApplicationText.GetUserMessage("DATO"));
                    // Coordinate and deformation columns are numeric; the values assigned to them
                    // below are strings and are converted by the DataTable when stored.
                    dt_deformasjoner.Columns.Add(new DataColumn("x", typeof(double)));
                    ht_columns.Add("x", "X(m)");
                    dt_deformasjoner.Columns.Add(new DataColumn("y", typeof(double)));
                    ht_columns.Add("y", "Y(m)");
                    dt_deformasjoner.Columns.Add(new DataColumn("z", typeof(double)));
                    ht_columns.Add("z", "Z(m)");
                    dt_deformasjoner.Columns.Add(new DataColumn("radiell", typeof(double)));
                    ht_columns.Add("radiell", cJTApplicationText.GetUserMessage("RADIAL") + "(m)");
                    dt_deformasjoner.Columns.Add(new DataColumn("tangentiell", typeof(double)));
                    ht_columns.Add("tangentiell", cJTApplicationText.GetUserMessage("TANGENTIAL") + "(m)");
                    dt_deformasjoner.Columns.Add(new DataColumn("setning", typeof(double)));
                    ht_columns.Add("setning", cJTApplicationText.GetUserMessage("SETNING") + "(m)");
                    dt_deformasjoner.Columns.Add(new DataColumn("kommentar", typeof(string)));
                    ht_columns.Add("kommentar", cJTApplicationText.GetUserMessage("COMMENT"));

                    // Per equipment item the sequence is: fetch its measurement points, then for
                    // each point resolve the reference position and angle, then emit one row per
                    // reading.
                    foreach (DataRow r_Equip in ds_Equip.Tables["utstyr"].Rows)
                    {
                        string s_objid = r_Equip["objid"].ToString();

                        //Finner alle dp under utstyret
                        if (ds_Equip.Tables["malepunkt"] != null)
                        {
                            // The same "malepunkt" table is filled again for each equipment item,
                            // so rows left from the previous item are removed first.
                            ds_Equip.Tables["malepunkt"].Clear();
                        }                        
                        string m_where = String.Empty;
                        // Optional filters on the dam part (dp.k1) and the point description;
                        // single quotes are doubled so the user text stays inside its SQL string
                        // literal, and the text is matched with LIKE.
                        if (c_Report.Damdel != null && c_Report.Damdel.Trim() != String.Empty)
                        {
                            m_where = "and dp.k1 like ('" + c_Report.Damdel.Replace("'", "''") + "')";
                        }
                        if (c_Report.Malepunkt != null && c_Report.Malepunkt.Trim() != String.Empty)
                        {
                            m_where = m_where + " and t160.beskrivelse like ('" + c_Report.Malepunkt.Replace("'", "''") + "')";
                        }
                         
                        // Joins each child point (category 'DP') of this equipment to its state
                        // row with paramnr -5; missing initial coordinates come back as 0 and a
                        // missing initial date as null, which the branch below relies on.
                        string sqlmalepkt = "select dp.k1" + 
                            " k1, dp.navn navn, dp.objid objid, dp.utstyr_k utstyr_k, " + 
                            isyDBC.isyNvl("t160.init_x", "0") + 
                            " init_x, " + isyDBC.isyNvl("t160.init_y", "0") +
                            " init_y, " + isyDBC.isyNvl("t160.init_z", "0") + 
                            " init_z, " + isyDBC.isyNvl("t160.init_date", "null") +
                            " init_date, t160.beskrivelse beskrivelse, t160.objectid tilst_objid" +
                            " from utstyr dp, t160tilstander t160" +
                            " where dp.kategori = 'DP'" +
                            " and dp.parent_objid = " + s_objid + 
                            " and t160.paramnr = -5" +
                            " and dp.objid = t160.uts_objectid " + m_where;

                        s_status = conn.GetDataSet(ds_Equip, "malepunkt", sqlmalepkt);
                        if (s_status != "OK")
                            throw new Exception(s_status);
                        if (ds_Equip.Tables.Count > 0 && ds_Equip.Tables["malepunkt"].Rows.Count > 0)
                        {
                            foreach (DataRow r_malepkt in ds_Equip.Tables["malepunkt"].Rows)
                            {
                                string tilst_objid = r_malepkt["tilst_objid"].ToString();
                                string s_dpObjid = r_malepkt["objid"].ToString();
                                string s_dpType = r_malepkt["utstyr_k"].ToString();
                                double UVal = 0.0;  // Uinitialiserte verdier
                                double VVal = 0.0;
                                double ZVal = 0.0;
                                double XInit = 0.0, YInit = 0.0, ZInit = 0.0;
                                double zValue = 0.0;
                                DateTime dateValue = DateTime.Today;
                                double cX = 0.0;
                                double cY = 0.0;
                                double cZ = 0.0;
                                double EndX1 = 0.0;
                                double EndY1 = 0.0;
                                double EndZ1 = 0.0;
                                double EndX2 = 0.0;
                                double EndY2 = 0.0;
                                double EndZ2 = 0.0;
                                // Both initial X and Y equal to 0 means no stored coordinates, so
                                // they are fetched through getInitKoord instead; a point actually
                                // placed at X 0, Y 0 would take this path too.
                                if (Convert.ToDouble(r_malepkt["init_x"].ToString()) == 0.0 && Convert.ToDouble(r_malepkt["init_y"].ToString()) == 0.0)
                                {
                                    // koordinater ikke oppgitt, må hentes fra målepunktobjektet
                                    s_status = c_Calc.getInitKoord(ds_yesNo, tilst_objid, ref XInit, ref YInit, ref ZInit, ref zValue, ref dateValue);
                                    if (s_status != "OK")
                                        throw new Exception(s_status);
                                }
                                else
                                {
                                    // Koordinater er allerede not'a't (punkt)
                                    XInit = Convert.ToDouble(r_malepkt["init_x"].ToString());
                                    YInit = Convert.ToDouble(r_malepkt["init_y"].ToString());
                                    ZInit = Convert.ToDouble(r_malepkt["init_z"].ToString());
                                    r_malepkt["init_date"].ToString();
                                    // Stored coordinates must come with a parseable initial date;
                                    // otherwise the run stops with a message naming equipment,
                                    // part, point name and description.
                                    if (!DateTime.TryParse(r_malepkt["init_date"].ToString(), out dateValue))
                                    {
                                        throw new Exception(cJTApplicationText.GetUserMessage("INVALIDINITDATE") + ": " + r_Equip["navn"].ToString() + "/"
                                            + r_malepkt["k1"] + " - " + r_malepkt["navn"] + "/" + r_malepkt["beskrivelse"]);
                                    }
                                }
                                // finne senterlinje til dammen:
                                if (s_dpType == "KRUM")
                                {
                                    // Curved dam: the angle is derived from the dam's centre and
                                    // the point's own initial position, so each point on the arc
                                    // gets its own direction.
                                    s_status = c_Calc.getCenter(s_dpObjid, ref cX, ref cY, ref cZ);
                                    if (s_status != "OK")
                                        throw new Exception(s_status);
                                    f_angle = c_Calc.FinnProfilVinkel(cX, cY, XInit, YInit);
                                }
                                else if (s_dpType == "RETTLINJET")
                                {
                                    // Straight dam: the angle comes from the two end points of the
                                    // dam, so every point on it shares one direction.
                                    s_status = c_Calc.getEnds(s_dpObjid, ref EndX1, ref EndY1, ref EndZ1, ref EndX2, ref EndY2, ref EndZ2);
                                    if (s_status != "OK")
                                        throw new Exception(s_status);
                                    f_angle = c_Calc.FinnProfilVinkel(EndY1, EndX1, EndY2, EndX2);
                                }
                                else
                                {
                                    throw new Exception("Ugyldig damform! Den må være enten Krum eller rettlinjet!");
                                }
                                // The initial position is rotated by the same angle as every
                                // reading, so the differences taken below are measured along the
                                // dam's own axes.
                                c_Calc.ConvertCoordinates(XInit, YInit, ref UVal, ref VVal, f_angle);
                                // Settlement is measured against the untransformed initial height.
                                ZVal = ZInit;
                                // Hente alle målinger for dette målepunktet
                                c_Calc.GetValuesForOnePoint(ref ds_coordInit, tilst_objid, c_Report.FraDato, c_Report.TilDato);
                                DataTable dt_verdi = ds_coordInit.Tables["t161tilstander_verdi"];
                                DataRow r_verdi;
                                double XCalc = 0.0;
                                double YCalc = 0.0;
                                double ZCalc = 0.0;
                                double DefVal = 0.0;
                                double TanVal = 0.0;
                                double RadVal = 0.0;
                                double ZDefVal = 0.0;
                                // Each reading becomes one report row; a point with no readings in
                                // the range adds nothing.
                                for (int ii = 0; ii < dt_verdi.Rows.Count; ii++)
                                {
                                    DataRow r_def = dt_deformasjoner.NewRow();
                                    r_verdi = dt_verdi.Rows[ii];  // current measurement
                                    XCalc = Convert.ToDouble(r_verdi["x_verdi"].ToString());
                                    YCalc = Convert.ToDouble(r_verdi["y_verdi"].ToString());
                                    ZCalc = Convert.ToDouble(r_verdi["z_verdi"].ToString());
                                    // DefVal and TanVal are overwritten here with the rotated
                                    // reading; TanVal is then reused below for the final
                                    // tangential value.
                                    c_Calc.ConvertCoordinates(XCalc, YCalc, ref DefVal, ref TanVal, f_angle);
                                    // The second rotated component gives the radial value and the
                                    // first, with its sign reversed, the tangential one. Example:
                                    // initial U 100.000, V 50.000 and a reading rotated to
                                    // 100.0124, 49.9954 give DeltaX 0.0124 and DeltaY -0.0046, so
                                    // radial -0.005 and tangential -0.012.
                                    double DeltaX = DefVal - UVal;
                                    double DeltaY = TanVal - VVal;
                                    // Example: initial Z 12.300 and reading Z 12.2876 give a
                                    // settlement of -0.0124, rounded to -0.012.
                                    ZDefVal = ZCalc - ZVal;
                                    RadVal = Math.Round(DeltaY, 3);
                                    TanVal = Math.Round(-DeltaX, 3); // Snur fortegn
                                    ZDefVal = Math.Round(ZDefVal, 3);


                                    // The raw measured coordinates are stored, not the rotated
                                    // ones.
                                    r_def["x"] = XCalc.ToString();
                                    r_def["y"] = YCalc.ToString();
                                    r_def["z"] = ZCalc.ToString();
                                    r_def["dato"] = r_verdi["avlest_dato"].ToString();
                                    r_def["radiell"] = RadVal.ToString();
                                    r_def["tangentiell"] = TanVal.ToString();
                                    r_def["setning"] = ZDefVal.ToString();
                                    // Level keys and name come from the parent equipment row; the
                                    // k6 to k10 checks match the column setup above, since writing
                                    // a column that was not added would throw.
                                    r_def["k1"] = r_Equip["k1"]; // Alle nivaa lagt til i tilfelle vi trenger alle.
                                    r_def["k2"] = r_Equip["k2"];
                                    r_def["k3"] = r_Equip["k3"];
                                    r_def["k4"] = r_Equip["k4"];
                                    r_def["k5"] = r_Equip["k5"];
                                    if (equipLevels > 5)
                                    {
                                        r_def["k6"] = r_Equip["k6"];
                                    }
                                    if (equipLevels > 6)
                                    {
                                        r_def["k7"] = r_Equip["k7"];
                                    }
                                    if (equipLevels > 7)
                                    {
                                        r_def["k8"] = r_Equip["k8"];
                                    }
                                    if (equipLevels > 8)
                                    {
                                        r_def["k9"] = r_Equip["k9"];
                                    }
                                    if (equipLevels > 9)
                                    {
                                        r_def["k10"] = r_Equip["k10"];
                                    }
                                    r_def["navn"] = r_Equip["navn"];
                                    // The damdel column combines the point's k1 and name, e.g. "A
                                    // - P3".
                                    r_def["damdel"] = r_malepkt["k1"] + " - " + r_malepkt["navn"];
                                    r_def["malepkt"] = r_malepkt["beskrivelse"];
                                    dt_deformasjoner.Rows.Add(r_def);
                                }
                            }
                        }
                    }  // End of equipment loop
                    // The table is attached only after all equipment is processed, so an exception
                    // part way leaves DSDef without it.
                    ds.Tables.Add(dt_deformasjoner);
                }  // end if utstyr
            }
            catch (Exception ee)
            {
                // All failures end here: the message is shown and the constructor returns
                // normally, leaving whatever state was reached.
                cUserMessage.ShowMessage(ee.Message, cStartData.JTFormTitle);
            }
        } // end cDeformation()
        /// <summary>
        /// Null if the run failed before the DataSet was created; otherwise check for the
        /// "deformasjoner" table before use.
        /// </summary>
        public DataSet DSDef
        {
            get { return ds; }
        }

        /// <summary>
        /// Keys are the result column names; null when no equipment was found or the run failed
        /// before the column setup.
        /// </summary>
        public Hashtable ColSetup
        {
            get { return ht_columns; }
        }
    }
}
