/*
 * Builds a deformation report table named "deformasjoner" in the constructor and exposes it
 * through DSDef, with ColSetup mapping each column name to its display caption. Equipment rows of
 * category 'U' are read first, then each one's measure points of category 'DP'. For each point, a
 * reference position and a profile angle are found. Every reading in the date range is rotated by
 * that angle and compared with the reference, giving radial, tangential and setning values rounded
 * to three decimals. Any failure is shown to the user and stops the whole report: the table is
 * added to DSDef only when every equipment row was processed without error.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;


namespace WELDEBEX
{
    public class cDeformation
    {
        /// <summary>
        /// Null if the constructor fails before it is created. Empty if no equipment is found or an
        /// exception occurs later. Otherwise it holds exactly the "deformasjoner" table.
        /// </summary>
        private DataSet ds;
        /// <summary>
        /// Column name to caption, filled in the same order as the table's columns. It stays null
        /// when the equipment query returns no rows or fails first.
        /// </summary>
        private Hashtable ht_columns;

        public System.Collections.Hashtable ColSetup
        {
            get { return ht_columns; }
        }

        public DataSet DSDef { get { return ds; } }

        /// <summary>
        /// a_w and a_s are used only to build cReportParams, which supplies the equipment filter,
        /// the damdel and measure-point patterns, and the FraDato/TilDato range.
        /// </summary>
        public cDeformation(JTDBConn.cDBConn conn, ArrayList a_w, ArrayList a_s)
        {
            string sRes = "OK";
            try
            {
                // Each point sets this angle in the KRUM or RETTLINJET branch, and any other shape
                // throws, so no point uses a value left over from the previous one.
                double OrgVinkel = 0;
                JTLib.cCalculateValues cCV;
                
                cReportParams reportParams = new cReportParams(a_w, a_s);

                cCV = new JTLib.cCalculateValues(conn);

                ds = new DataSet();

                DataSet dsX = new DataSet();
                // dsAlle holds both the equipment table and the per-equipment "malepunkt" table.
                // dsX receives readings for one point at a time, and dsV is handed to
                // getInitKoord.
                DataSet dsAlle = new DataSet();
                DataSet dsV = new DataSet();

                string sel = "select u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, navn, objid from utstyr u where u.kategori = 'U' and u.objid in (select objid from utstyr where valid_areas) " + reportParams.UstyrsWhere;
                // The query text, including valid_areas and the appended UstyrsWhere, goes through
                // ReplaceSQLText before it is run.
                sel = cJTGetDataLists.ReplaceSQLText(conn, sel, "", "", "", null);


                sRes = conn.GetDataSet(ref dsAlle, "utstyr", sel);

                // GetDataSet reports success with the string "OK". Any other string is treated as
                // the error text and thrown, which ends the report.
                if (sRes != "OK") throw new Exception(sRes);

                if (dsAlle.Tables.Count > 0 && dsAlle.Tables["utstyr"].Rows.Count > 0)
                {
                    ht_columns = new Hashtable();
                    DataTable tbl = new DataTable("deformasjoner");

                    // Columns k1 to k5 are always created, and k6 to k10 only up to this level
                    // count. For example, with 7 levels the checks > 5 and > 6 add k6 and k7, but
                    // not k8 to k10, even though the query selects all ten.
                    int iNoEquipLvl = JTLib.cStartData.NoOfEquipLevels;

                    tbl.Columns.Add(new DataColumn("k1", typeof(string)));
                    ht_columns.Add("k1", cCommonSQL.EquipLevelPrompt(conn, "U", "1"));
                    tbl.Columns.Add(new DataColumn("k2", typeof(string)));
                    ht_columns.Add("k2", cCommonSQL.EquipLevelPrompt(conn, "U", "2"));
                    tbl.Columns.Add(new DataColumn("k3", typeof(string)));
                    ht_columns.Add("k3", cCommonSQL.EquipLevelPrompt(conn, "U", "3"));
                    tbl.Columns.Add(new DataColumn("k4", typeof(string)));
                    ht_columns.Add("k4", cCommonSQL.EquipLevelPrompt(conn, "U", "4"));
                    tbl.Columns.Add(new DataColumn("k5", typeof(string)));
                    ht_columns.Add("k5", cCommonSQL.EquipLevelPrompt(conn, "U", "5"));
                    if (iNoEquipLvl > 5)
                    {
                        tbl.Columns.Add(new DataColumn("k6", typeof(string)));
                        ht_columns.Add("k6", cCommonSQL.EquipLevelPrompt(conn, "U", "6"));
                    }
                    if (iNoEquipLvl > 6)
                    {
                        tbl.Columns.Add(new DataColumn("k7", typeof(string)));
                        ht_columns.Add("k7", cCommonSQL.EquipLevelPrompt(conn, "U", "7"));
                    }
                    if (iNoEquipLvl > 7)
                    {
                        tbl.Columns.Add(new DataColumn("k8", typeof(string)));
                        ht_columns.Add("k8", cCommonSQL.EquipLevelPrompt(conn, "U", "8"));
                    }
                    if (iNoEquipLvl > 8)
                    {
                        tbl.Columns.Add(new DataColumn("k9", typeof(string)));
                        ht_columns.Add("k9", cCommonSQL.EquipLevelPrompt(conn, "U", "9"));
                    }
                    if (iNoEquipLvl > 9)
                    {
                        tbl.Columns.Add(new DataColumn("k10", typeof(string)));
                        ht_columns.Add("k10", cCommonSQL.EquipLevelPrompt(conn, "U", "10"));
                    }
                    
                    tbl.Columns.Add(new DataColumn("navn", typeof(string)));
                    ht_columns.Add("navn", JTLib.cJTApplicationText.GetUserMessage("NAME"));
                    tbl.Columns.Add(new DataColumn("damdel", typeof(string)));
                    ht_columns.Add("damdel", JTLib.cJTApplicationText.GetUserMessage("DAMDEL"));
                    tbl.Columns.Add(new DataColumn("malepkt", typeof(string)));
                    ht_columns.Add("malepkt", JTLib.cJTApplicationText.GetUserMessage("MALEPKT"));
                    tbl.Columns.Add(new DataColumn("dato", typeof(string)));
                    ht_columns.Add("dato", JTLib.cJTApplicationText.GetUserMessage("DATO"));
                    tbl.Columns.Add(new DataColumn("x", typeof(double)));
                    // The X, Y and Z captions are fixed strings, while the other captions come
                    // from application text.
                    ht_columns.Add("x", "X(m)");
                    tbl.Columns.Add(new DataColumn("y", typeof(double)));
                    ht_columns.Add("y", "Y(m)");
                    tbl.Columns.Add(new DataColumn("z", typeof(double)));
                    ht_columns.Add("z", "Z(m)");
                    tbl.Columns.Add(new DataColumn("radiell", typeof(double)));
                    ht_columns.Add("radiell", JTLib.cJTApplicationText.GetUserMessage("RADIAL") + "(m)");
                    tbl.Columns.Add(new DataColumn("tangentiell", typeof(double)));
                    ht_columns.Add("tangentiell", JTLib.cJTApplicationText.GetUserMessage("TANGENTIAL") + "(m)");
                    tbl.Columns.Add(new DataColumn("setning", typeof(double)));
                    ht_columns.Add("setning", JTLib.cJTApplicationText.GetUserMessage("SETNING") + "(m)");
                    tbl.Columns.Add(new DataColumn("kommentar", typeof(string)));
                    ht_columns.Add("kommentar", JTLib.cJTApplicationText.GetUserMessage("COMMENT"));

                    string sUtstyrObjId;
                    string sWhereP = string.Empty;

                    string sDamdelObjId;
                    string sMpObjId;
                    string sMSetId;

                    double x0;
                    double y0;
                    double z0;
                    double z0_0;
                    double v0;
                    double x1;
                    double y1;
                    double a0;
                    double b0;
                    DateTime dtMnull;

                    double x, y, xGlobal, yGlobal, z, dz, radiell, tangentiell, setning;

                    double cx, cy, cz, ax1, ay1, ax2, ay2, az1, az2;

                    foreach (DataRow utstyrRow in dsAlle.Tables["utstyr"].Rows)
                    {
                        sUtstyrObjId = utstyrRow["objid"].ToString();

                        // The per-equipment query reuses the table name "malepunkt", so the
                        // previous equipment's points are cleared before it runs.
                        if (dsAlle.Tables["malepunkt"] != null)
                            dsAlle.Tables["malepunkt"].Clear();

                        sWhereP = string.Empty;

                        if (reportParams.Damdel != null && reportParams.Damdel.Trim() != string.Empty)
                        {
                            // Single quotes in the pattern are doubled, so O'Dam becomes 'O''Dam'.
                            // LIKE is used, so wildcards in the parameter act as patterns.
                            sWhereP = "and dp.k1 like ('" + reportParams.Damdel.Replace("'", "''") + "')";
                        }

                        if (reportParams.Malepunkt != null && reportParams.Malepunkt.Trim() != string.Empty)
                        {
                            sWhereP = sWhereP + " and t160.beskrivelse like ('" + reportParams.Malepunkt.Replace("'", "''") + "')";
                        }

                        // nvl turns missing initial x, y and z into 0, which the check below
                        // treats as "no stored start position".
                        sel = "select dp.k1 k1, dp.navn navn, dp.objid objid, dp.utstyr_k utstyr_k, nvl(t160.init_x,0) init_x, nvl(t160.init_y,0) init_y, nvl(t160.init_z,0) init_z, nvl(t160.init_date,null) init_date, t160.beskrivelse beskrivelse, t160.objectid tilst_objid from utstyr dp, t160tilstander t160 where dp.kategori = 'DP' and dp.parent_objid = " + sUtstyrObjId + " and t160.paramnr = -5 and dp.objid = t160.uts_objectid " + sWhereP;

                        sRes = conn.GetDataSet(ref dsAlle, "malepunkt", sel);

                        if (sRes != "OK") throw new Exception(sRes);

                        if (dsAlle.Tables.Count > 0 && dsAlle.Tables["malepunkt"].Rows.Count > 0)
                        {
                            foreach (DataRow damdelRow in dsAlle.Tables["malepunkt"].Rows)
                            {
                                sMSetId = damdelRow["tilst_objid"].ToString();
                                sMpObjId = damdelRow["objid"].ToString();
                                sDamdelObjId = damdelRow["utstyr_k"].ToString();

                                // Every per-point value is reset here, so a failed lookup or an
                                // untouched branch cannot carry numbers over from the previous
                                // point.
                                a0 = 0;
                                b0 = 0;
                                z0_0 = 0;
                                v0 = 0;
                                x0 = 0;
                                y0 = 0;
                                z0 = 0;
                                dtMnull = DateTime.Today;
                                cx = 0;
                                cy = 0;
                                cz = 0;
                                ax1 = 0;
                                ay1 = 0;
                                az1 = 0;
                                ax2 = 0;
                                ay2 = 0;
                                az2 = 0;

                                // The stored start position is used only when init_x or init_y is
                                // non-zero. A zero init_z alone does not trigger the lookup. When
                                // both are zero, getInitKoord supplies x0, y0, z0 and the date
                                // instead.
                                if (System.Convert.ToDouble(damdelRow["init_x"].ToString()) == 0 && System.Convert.ToDouble(damdelRow["init_y"].ToString()) == 0)
                                {
                                    sRes = cCV.getInitKoord(dsV, sMSetId, ref x0, ref y0, ref z0, ref v0, ref dtMnull);
                                    if (sRes != "OK") throw new Exception(sRes);
                                }
                                else
                                {
                                    x0 = System.Convert.ToDouble(damdelRow["init_x"].ToString());
                                    y0 = System.Convert.ToDouble(damdelRow["init_y"].ToString());
                                    z0 = System.Convert.ToDouble(damdelRow["init_z"].ToString());
                                    string s = damdelRow["init_date"].ToString();
                                    // A stored position must come with a parseable init_date.
                                    // Otherwise the report aborts with a message naming the
                                    // equipment, the damdel and the measure point.
                                    if (!DateTime.TryParse(damdelRow["init_date"].ToString(), out dtMnull))
                                    {
                                        throw new Exception(JTLib.cJTApplicationText.GetUserMessage("INVALIDINITDATE") + ": " + utstyrRow["navn"].ToString() + "/" + damdelRow["k1"] + " - " + damdelRow["navn"] + "/" + damdelRow["beskrivelse"]);
                                    }
                                }

                                // utstyr_k selects how the profile angle is found. KRUM uses the
                                // point's center and start position, and RETTLINJET uses the two
                                // end points.
                                if (sDamdelObjId == "KRUM")
                                {
                                    sRes = cCV.getCenter(sMpObjId, ref cx, ref cy, ref cz);
                                    if (sRes != "OK") throw new Exception(sRes);
                                    OrgVinkel = cCV.FinnProfilVinkel(cx, cy, x0, y0);
                                }
                                else if (sDamdelObjId == "RETTLINJET")
                                {
                                    sRes = cCV.getEnds(sMpObjId, ref ax1, ref ay1, ref az1, ref ax2, ref ay2, ref az2);
                                    if (sRes != "OK") throw new Exception(sRes);
                                    OrgVinkel = cCV.FinnProfilVinkel(ay1, ax1, ay2, ax2);
                                }
                                else
                                    throw new Exception("Ugyldig damform! Den må være enten Krum eller rettlinjet!");

                                // The start position is rotated by the same angle as each reading,
                                // so (a0, b0) is the reference subtracted from every rotated
                                // reading below.
                                cCV.ConvertCoordinates(x0, y0, ref a0, ref b0, OrgVinkel);
                                z0_0 = z0;

                                // dsX is filled with this point's readings between FraDato and
                                // TilDato. They are read from t161tilstander_verdi, and each
                                // reading becomes one output row.
                                cCV.GetValuesForOnePoint(ref dsX, sMSetId, reportParams.FraDato, reportParams.TilDato);

                                DataTable tab = dsX.Tables["t161tilstander_verdi"];

                                x = 0;
                                y = 0;
                                z = 0;
                                x1 = 0;
                                y1 = 0;
                                xGlobal = 0;
                                yGlobal = 0;
                                dz = 0;
                                radiell = 0;
                                tangentiell = 0;
                                setning = 0;

                                for (int i = 0; i < tab.Rows.Count; i++)
                                {
                                    DataRow newRow = tbl.NewRow();

                                    DataRow row = tab.Rows[i];

                                    x = System.Convert.ToDouble(row["x_verdi"].ToString());
                                    y = System.Convert.ToDouble(row["y_verdi"].ToString());
                                    z = System.Convert.ToDouble(row["z_verdi"].ToString());

                                    cCV.ConvertCoordinates(x, y, ref x1, ref y1, OrgVinkel);

                                    // Worked example: rotated reading (10.5, 20.2) with reference
                                    // (10.0, 20.0) gives xGlobal 0.5 and yGlobal 0.2. That yields
                                    // radiell 0.2 and tangentiell -0.5. With z 101.234 and z0
                                    // 101.000, setning is 0.234.
                                    xGlobal = x1 - a0;
                                    yGlobal = y1 - b0;
                                    dz = z - z0_0;

                                    radiell = Math.Round(yGlobal, 3);
                                    tangentiell = Math.Round(-xGlobal, 3);
                                    setning = Math.Round(dz, 3);

                                    // x, y and z are the raw, unrotated readings. They are written
                                    // as strings, and the double-typed columns convert them on
                                    // assignment.
                                    newRow["x"] = x.ToString();
                                    newRow["y"] = y.ToString();
                                    newRow["z"] = z.ToString();
                                    newRow["dato"] = row["avlest_dato"].ToString();
                                    newRow["radiell"] = radiell.ToString();
                                    newRow["tangentiell"] = tangentiell.ToString();
                                    newRow["setning"] = setning.ToString();
                                    newRow["k1"] = utstyrRow["k1"];
                                    newRow["k2"] = utstyrRow["k2"];
                                    newRow["k3"] = utstyrRow["k3"];
                                    newRow["k4"] = utstyrRow["k4"];
                                    newRow["k5"] = utstyrRow["k5"];
                                    // These guards match the ones that created k6 to k10, since
                                    // writing to a column that was never added would throw.
                                    if (iNoEquipLvl > 5)
                                    {
                                        newRow["k6"] = utstyrRow["k6"];
                                    }
                                    if (iNoEquipLvl > 6)
                                    {
                                        newRow["k7"] = utstyrRow["k7"];
                                    }
                                    if (iNoEquipLvl > 7)
                                    {
                                        newRow["k8"] = utstyrRow["k8"];
                                    }
                                    if (iNoEquipLvl > 8)
                                    {
                                        newRow["k9"] = utstyrRow["k9"];
                                    }
                                    if (iNoEquipLvl > 9)
                                    {
                                        newRow["k10"] = utstyrRow["k10"];
                                    }
                                    newRow["navn"] = utstyrRow["navn"];
                                    // The damdel cell combines the measure point's k1 and name,
                                    // separated by " - ".
                                    newRow["damdel"] = damdelRow["k1"] + " - " + damdelRow["navn"];
                                    newRow["malepkt"] = damdelRow["beskrivelse"];
                                    tbl.Rows.Add(newRow);
                                }
                            }
                        }
                    }
                    // The table is attached only after all equipment is processed. If an exception
                    // occurs part-way, none of its rows appear in DSDef.
                    ds.Tables.Add(tbl);
                }
            }
            catch (Exception e)
            {
                // The error is only shown, and the constructor returns normally. Callers must
                // check whether DSDef holds the table and whether ColSetup is null.
                JTUserMessage.cUserMessage.ShowMessage(e.Message, JTLib.cStartData.JTFormTitle);
            }
        }
    }
}
