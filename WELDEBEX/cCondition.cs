using System;
using System.Collections;
using System.Data;
using System.Security;
using System.Windows.Forms;

using JTLib;
using JTDBConn;
using JTUserMessage;

namespace WELDEBEX
{
    /// <summary>
    /// Class for condition.
    /// </summary>
    public class cCondition : cObject
    {
        //17.04.2016 - Added paramnr.
        /// <summary>
        /// Paramnr -- 17.04.2016
        /// </summary>
        public string ParamNr
        {
            get { return s_paramnr; }
            set { s_paramnr = value; }
        }
        private string s_paramnr = "";

        //28.08.2019 - Get values according to set details attribute.
        /// <summary>
        /// Set true to return data set with details (Default).
        /// </summary>
        public bool DetailsUsed
        {
            get { return b_details; }
            set { b_details = value; }
        }
        private bool b_details = true;

        //12.01.2018 - Added method to remove DataSet with setted import data.
        /// <summary>
        /// Remove the DataSet holding the imported data.
        /// </summary>
        /// <returns>OK if successful, else an error message.</returns>
        public string RemoveImportDS()
        {
            string s_return = "OK";
            try
            {
                ds_object.Tables.Remove(cStartData.GetJTParameter("DefaultWoorkSheet"));
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.Message;
            }
            catch (Exception exc)
            {
                s_return = exc.Message;
            }

            return s_return;
        }

        //24.11.2017 - Check that import file contains the needed columns.
        /// <summary>
        /// Check that import file contains the needed columns.
        /// </summary>
        /// <param name="s_typetoimport">Type to import, Measuring point (-5) or measure values (x).</param>
        /// <param name="dt_import">DataTable connected to the import file.</param>
        /// <returns>OK if successful, else an error message.</returns>
        public string CheckForColumns(string s_typetoimport, DataTable dt_import)
        {
            string s_return = "OK";
            bool b_tag = false;
            bool b_date = false;
            bool b_X = false;
            bool b_Y = false;
            bool b_Z = false;
            bool b_value = false;
            string s_tag = "Tag";
            string s_datetime = "Date";
            string s_X = "X";
            string s_Y = "Y";
            string s_Z = "Z";
            string s_value = "value";

            try
            {
                //Check columns.
                for (int i = 0; i < dt_import.Columns.Count; i++)
                {
                    string s_col = dt_import.Columns[i].ColumnName;
                    if (s_col.ToUpper() == s_tag.ToUpper())
                    {
                        b_tag = true;
                    }
                    if (s_col.ToUpper() == s_datetime.ToUpper())
                    {
                        b_date = true;
                    }
                    if (s_typetoimport == "-5")
                    {
                        if (s_col.ToUpper() == s_X.ToUpper())
                        {
                            b_X = true;
                        }
                        if (s_col.ToUpper() == s_Y.ToUpper())
                        {
                            b_Y = true;
                        }
                        if (s_col.ToUpper() == s_Z.ToUpper())
                        {
                            b_Z = true;
                        }
                    }
                    else
                    {
                        if (s_col.ToUpper() == s_value.ToUpper())
                        {
                            b_value = true;
                        }
                    }

                }

                if (!b_tag)
                {
                    throw new Exception(cJTApplicationText.GetUserMessage("CanNotFindColInImpFile") + ": Tag");
                }
                if (!b_date)
                {
                    throw new Exception(cJTApplicationText.GetUserMessage("CanNotFindColInImpFile") + ": Date");
                }
                if (s_typetoimport == "-5")
                {
                    if (!b_X)
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("CanNotFindColInImpFile") + ": X");
                    }
                    if (!b_Y)
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("CanNotFindColInImpFile") + ": Y");
                    }
                    if (!b_Z)
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("CanNotFindColInImpFile") + ": Z");
                    }
                }
                else
                {
                    if (!b_value)
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("CanNotFindColInImpFile") + ": Value");
                    }
                }
                                
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                s_return = exc.Message;
            }
            return s_return;
        }

        //22.11.2017 - Imports measuring data from excel file to condition(s)
        //    when we have an exact measuring point match.
        /// <summary>
        /// Imports measuring data from excel file to condition(s)
        /// when we have an exact measuring point match.
        /// </summary>
        /// <param name="jtnode">Actual choosen equipment</param>
        /// <param name="s_importfile">Complete path of import file</param>
        /// <param name="s_typetoimport">Type to import, Measuring point (-5) or measure values (x).</param>
        /// <param name="s_insert_new_measurepoint">Insert new measurepoint if not found/missing (J if
        /// Measurepoint should be added).</param>
        /// <param name="s_replace_existing_value">Update existing value if found (J if current value
        /// should be replaced).</param>
        /// <param name="dt_excel">Holds the excel data.</param>
        /// <returns>OK if successful, else an error message.</returns>
        public string SetImportDS(cNodeType jtnode, string s_importfile, string s_typetoimport,
            string s_insert_new_measurepoint, string s_replace_existing_value, ref DataTable dt_excel)
        {
            string s_return = "OK";
            try
            {
                bool b_first = true;
                DataRow dr_event;
                //Get DataSet with import data.
                DataSet ds_import = cFunctions.GetDataSetFromExcel(cStartData.GetJTParameter("DefaultWoorkSheet"),
                    s_importfile);
                //Add needed columns.
                ds_import.Tables[cStartData.GetJTParameter("DefaultWoorkSheet")].Columns.Add(
                    new System.Data.DataColumn("Comment", typeof(String)));
                ds_import.Tables[cStartData.GetJTParameter("DefaultWoorkSheet")].Columns.Add(
                    new System.Data.DataColumn("event", typeof(String)));
                //Get import data DataTable.
                DataTable dt_col = ds_import.Tables[cStartData.GetJTParameter("DefaultWoorkSheet")];
                //11.05.2018 - Check needed columns.
                s_return = CheckForColumns(s_typetoimport, dt_col);
                if (s_return != "OK")
                {
                    throw new Exception(s_return);
                }
                string s_tag = string.Empty;
                string s_tag_last = string.Empty;
                string s_date = string.Empty;
                string s_comment = string.Empty;
                string s_event = string.Empty;
                for (int i = 0; i < dt_col.Rows.Count; i++)
                {
                    dr_event = dt_col.Rows[i];
                    //Get values
                    s_tag = dr_event["tag"].ToString();
                    s_date = dr_event["date"].ToString();
                    if (s_date.Length > 10)
                    {
                        s_date = s_date.Substring(0, s_date.IndexOf(" "));
                    }
                    if (s_tag != null && s_tag.Trim() != string.Empty)
                    {
                        s_tag_last = s_tag;
                        b_first = false;
                    }
                    else
                    {
                        if ((b_first))
                        {
                            throw new Exception(cJTApplicationText.GetUserMessage("NoFirstTag"));
                        }
                        dr_event["tag"] = s_tag_last;
                        b_first = false;
                    }
                    int i_tilst_objid = 0;
                    s_return = activeconn.GetInteger("select objectid from t160tilstander where " +
                        "upper(beskrivelse) = upper('" + s_tag_last.Replace("'", "''")
                        + "') and uts_objectid = " + jtnode.NodeCode + " and paramnr = " + s_typetoimport, ref i_tilst_objid);
                    if (s_return != "OK")
                    {
                        throw new Exception(s_return);
                    }
                    if (i_tilst_objid != 0)
                    {
                        //Get measure value.
                        int i_tilst_val = 0;
                        s_return = activeconn.GetInteger("select count(*) from t161tilstander_verdi where " +
                            "tilst_objectid = " + i_tilst_objid
                            + " and to_number(to_char(avlest_dato,'J')) = " +
                            "to_number(to_char(to_date('" + s_date.Replace("'", "''") + "','dd.mm.yyyy'),'J'))", ref i_tilst_val);
                        if (s_return != "OK")
                        {
                            throw new Exception(s_return);
                        }
                        if (i_tilst_val > 0)
                        {
                            //Measurepoint found, measure exists.
                            if (s_replace_existing_value == "J")
                            {
                                //Replace existing value.
                                s_comment = cJTApplicationText.GetUserMessage("MeasPointFoundMeasExistsReplace");
                                s_event = "REPLMEASURE";
                            }
                            else
                            {
                                s_comment = cJTApplicationText.GetUserMessage("MeasPointFoundButMeasExists");
                                s_event = "IGNORE";
                            }
                        }
                        else
                        {
                            //Measurepoint found, measure do not exists => will be added.
                            s_comment = cJTApplicationText.GetUserMessage("MeasPointFoundMeasWillBeAdded");
                            s_event = "ADDMEASURE";
                        }
                    }
                    else
                    {
                        //Check if measurepoint should be added.
                        if (s_insert_new_measurepoint == "J")
                        {
                            //Measurepoint missing/not found => will be added.
                            s_comment = cJTApplicationText.GetUserMessage("MeasPointNotFoundMAndWillBeAdded");
                            s_event = "ADDMEASPOINT";
                        }
                        else
                        {
                            //Measurepoint missing/not found => do not be added.
                            s_comment = cJTApplicationText.GetUserMessage("MeasPointNotFound");
                            s_event = "IGNORE";
                        }
                    }
                    dr_event["Comment"] = s_comment;
                    dr_event["event"] = s_event;
                }
                ds_object.Tables.Add(ds_import.Tables[cStartData.GetJTParameter("DefaultWoorkSheet")].Copy());
                dt_excel = ds_import.Tables[cStartData.GetJTParameter("DefaultWoorkSheet")];
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                s_return = exc.Message;
            }
            return s_return;
        }

        //22.11.2017 - Insert one new Measuring point.
        /// <summary>
        /// Insert one new Measuring point.
        /// </summary>
        /// <param name="s_utst_objectid">Equipment id</param>
        /// <param name="s_beskrivelse">Tag</param>
        /// <param name="i_paramnr">Paramnr for Measuring point.</param>
        /// <returns>OK if successful, else an error message.</returns>
        private string InsertOneMeasurePoint(string s_utst_objectid, string s_beskrivelse, int i_paramnr)
        {
            string s_return = "OK";
            try
            {
                if (ds_object == null)
                {
                    CreateDataSet();
                }
                DataTable dt = ds_object.Tables["t160tilstander"];
                DataRow dr = dt.NewRow();
                int i_new_objid = 0;
                s_return = activeconn.NextObjectId(ref i_new_objid);
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
                dr["objectid"] = i_new_objid;
                dr["paramnr"] = i_paramnr;
                dr["uts_objectid"] = s_utst_objectid;
                dr["beskrivelse"] = s_beskrivelse;
                dt.Rows.Add(dr);
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.Message;
            }
            catch (Exception exc)
            {
                s_return = exc.Message;
            }

            return s_return;
        }

        //29.11.2017 - Update one old measure value.
        /// <summary>
        /// Update one old measure value.
        /// </summary>
        /// <param name="s_tilst_objectid">Condition Object id.</param>
        /// <param name="s_avlest_dato">String for checking for an existing value.</param>
        /// <param name="s_verdi">Value (for paramnr lower than -5 - otherwise empty).</param>
        /// <param name="s_x">X Value (for paramnr equal to -5 - otherwise empty).</param>
        /// <param name="s_y">Y Value (for paramnr equal to -5 - otherwise empty).</param>
        /// <param name="s_z">Z Value (for paramnr equal to -5 - otherwise empty).</param>
        /// <param name="s_paramnr">Paramnr (for spesific measuring point).</param>
        /// <returns>OK if successful, else an error message.</returns>
        private string UpdateOneMeasureValue(string s_tilst_objectid, string s_avlest_dato,
            string s_verdi, string s_x, string s_y, string s_z, string s_paramnr)
        {
            string s_return = "OK";
            try
            {
                if (ds_object == null)
                {
                    CreateDataSet();
                }
                DataTable dt_newval = ds_object.Tables["t161tilstander_verdi"];
                DataRow dr;
                string s_objectid = string.Empty;
                string s_tilst_avldato = string.Empty;
                for (int i = 0; i < dt_newval.Rows.Count; i++)
                {
                    dr = dt_newval.Rows[i];
                    s_objectid = dr["tilst_objectid"].ToString();
                    s_tilst_avldato = dr["avlest_dato"].ToString();
                    if (s_objectid == s_tilst_objectid && s_tilst_avldato == s_avlest_dato)
                    {
                        if (s_paramnr == "-5")
                        {
                            if (s_x != null && s_x.Trim() != string.Empty)
                            {
                                dr["x_verdi"] = Convert.ToDouble(s_x);
                            }
                            else
                            {
                                dr["x_verdi"] = 0;
                            }
                            if (s_y != null && s_y.Trim() != string.Empty)
                            {
                                dr["y_verdi"] = Convert.ToDouble(s_y);
                            }
                            else
                            {
                                dr["y_verdi"] = 0;
                            }
                            if (s_z != null && s_z.Trim() != string.Empty)
                            {
                                dr["z_verdi"] = Convert.ToDouble(s_z);
                            }
                            else
                            {
                                dr["z_verdi"] = 0;
                            }
                        }
                        else
                        {
                            if (s_verdi != null && s_verdi.Trim() != string.Empty)
                            {
                                dr["verdi"] = Convert.ToDouble(s_verdi);
                            }
                            else
                            {
                                dr["verdi"] = 0;
                            }
                        }
                        i = dt_newval.Rows.Count;
                    }
                }
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.Message;
            }
            catch (Exception exc)
            {
                s_return = exc.Message;
            }
            return s_return;
        }

        //22.11.2017 - Insert one measure value.
        /// <summary>
        /// Insert one measure value.
        /// </summary>
        /// <param name="s_tilst_objectid">Condition Object id.</param>
        /// <param name="s_avlest_dato">Reading date.</param>
        /// <param name="s_verdi">Value (for paramnr lower than -5 - otherwise empty).</param>
        /// <param name="s_x">X Value (for paramnr equal to -5 - otherwise empty).</param>
        /// <param name="s_y">Y Value (for paramnr equal to -5 - otherwise empty).</param>
        /// <param name="s_z">Z Value (for paramnr equal to -5 - otherwise empty).</param>
        /// <param name="s_paramnr">Paramnr (for spesific measuring point).</param>
        /// <param name="s_verdinr">Verdinr (readingnr, should be set - otherwise
        /// retrigger will be activated).</param>
        /// <returns>OK if successful, else an error message.</returns>
        private string InsertOneMeasureValue(string s_tilst_objectid, string s_avlest_dato, string s_verdi,
            string s_x, string s_y, string s_z, string s_paramnr, string s_verdinr)
        {
            string s_return = "OK";
            try
            {
                DataTable dt = ds_object.Tables["t161tilstander_verdi"];
                DataRow dr = dt.NewRow();
                dr["tilst_objectid"] = s_tilst_objectid;
                dr["avlest_dato"] = s_avlest_dato;
                dr["avlest_av"] = cStartData.JTUser;
                if (s_paramnr == "-5")
                {
                    if (s_x != null && s_x.Trim() != string.Empty)
                    {
                        dr["x_verdi"] = Convert.ToDouble(s_x);
                    }
                    else
                    {
                        dr["x_verdi"] = 0;
                    }
                    if (s_y != null && s_y.Trim() != string.Empty)
                    {
                        dr["y_verdi"] = Convert.ToDouble(s_y);
                    }
                    else
                    {
                        dr["y_verdi"] = 0;
                    }
                    if (s_z != null && s_z.Trim() != string.Empty)
                    {
                        dr["z_verdi"] = Convert.ToDouble(s_z);
                    }
                    else
                    {
                        dr["z_verdi"] = 0;
                    }
                }
                else
                {
                    if (s_verdi != null && s_verdi.Trim() != string.Empty)
                    {
                        dr["verdi"] = Convert.ToDouble(s_verdi);
                    }
                    else
                    {
                        dr["verdi"] = 0;
                    }
                }
                if (s_verdinr != null && s_verdinr.Trim() != string.Empty)
                {
                    dr["verdinr"] = s_verdinr;
                }

                dt.Rows.Add(dr);
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.Message;
            }
            catch (Exception exc)
            {
                s_return = exc.Message;
            }

            return s_return;
        }
        

        //22.11.2017 - Filter and Pad the measuring data.
        /// <summary>
        /// Filter and Pad the measuring data
        /// </summary>
        /// <param name="dt">Copied from imported data.</param>
        /// <param name="dw">Return a DataView</param>
        /// <returns>OK if successful, else an error message.</returns>
        private string PadAndFilterMeasuringData(ref DataTable dt, ref DataView dw)
        {
            string s_return = "OK";
            DataRow dr;
            string s_tag = string.Empty;
            string s_tag_last = string.Empty;
            try
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dr = dt.Rows[i];
                    //Get values
                    s_tag = dr["tag"].ToString();
                    if (s_tag != null && s_tag.Trim() != string.Empty)
                    {
                        s_tag_last = s_tag;
                    }
                    else
                    {
                        dr["tag"] = s_tag_last;
                    }
                }
                //Sort data.
                dt.DefaultView.Sort = "tag, date";
                dw = dt.DefaultView;
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.Message;
            }
            catch (Exception exc)
            {
                s_return = exc.Message;
            }

            return s_return;
        }

        /// <summary>
        /// Clear the condition datasets and get the data for one measuring point.
        /// </summary>
        /// <param name="s_tilst_objectid">T160tilstander.objectid for the measuring point</param>
        private void ReloadMeasurePointData(string s_tilst_objectid)
        {
            if (ds_object.Tables["t161tilstander_verdi"] != null)
            {
                ds_object.Tables["t161tilstander_verdi"].Clear();
            }
            if (ds_object.Tables["t160tilstander"] != null)
            {
                ds_object.Tables["t160tilstander"].Clear();
            }
            if (ds_object.Tables["t246js_tilstander"] != null)
            {
                ds_object.Tables["t246js_tilstander"].Clear();
            }
            GetData(s_tilst_objectid);
        }

        //24.11.2017 - Import Measuring data (readings).
        /// <summary>
        /// Import Measuring data (readings).
        /// </summary>
        /// <param name="jtnode">Actual node (do equal equipment id).</param>
        /// <param name="s_paramnr">Paramnr is automatically set according to the kind of measuring data
        /// (-1, -5 or any other number).</param>
        /// <returns>OK if successful, else an error message.</returns>
        public string ImportMeasuringData(cNodeType jtnode, string s_paramnr)
        {
            string s_return = "OK";
            string s_tag = string.Empty;
            string s_tag_last = string.Empty;
            string s_event = string.Empty;
            int i_tilstobjectid = 0;
            bool b_commit = false;
            try
            {
                //Get the import data from the ImportDS.
                DataTable dt_import = ds_object.Tables[cStartData.GetJTParameter("DefaultWoorkSheet")];
                //Filter and pad the measuring data (DataTable) to DataView.
                DataView dw_sort = null;
                s_return = PadAndFilterMeasuringData(ref dt_import, ref dw_sort);
                if (s_return != "OK")
                {
                    throw new Exception(s_return);
                }
                #region Add Measuring points
                //Go through the DataView for adding Measuring points (if any).
                DataRowView dr;
                for (int i = 0; i < dw_sort.Count; i++)
                {
                    dr = dw_sort[i];
                    #region Go through to catch events ADDMEASPOINT.
                    s_event = dr["event"].ToString();
                    if (s_event == "ADDMEASPOINT")
                    {
                        s_tag = dr["tag"].ToString();
                        if (s_tag_last != s_tag)
                        {
                            s_return = InsertOneMeasurePoint(jtnode.NodeCode, dr["tag"].ToString(), Convert.ToInt32(s_paramnr));
                            if (s_return != "OK")
                            {
                                throw new Exception(s_return);
                            }
                            b_commit = true;
                        }
                        s_tag_last = s_tag;
                    }
                    #endregion Go through to catch events ADDMEASPOINT.
                }
                //Save (commit) added measuring points (row states becomes unchanged)
                if (b_commit)
                {
                    s_return = Save();
                    if (s_return != "OK")
                    {
                        throw new Exception(s_return);
                    }
                    b_commit = false;
                }
                #endregion Add Measuring points
                #region Add measure values
                //Add measure values (for old or added measuring points).
                s_tag = string.Empty;
                s_tag_last = string.Empty;
                s_event = string.Empty;
                int i_verdinr = 0;
                for (int i = 0; i < dw_sort.Count; i++)
                {
                    dr = dw_sort[i];
                    #region Add
                    s_event = dr["event"].ToString();
                    if (s_event == "ADDMEASURE" || s_event == "ADDMEASPOINT")
                    {
                        //Add measure value for a new or old measuring point.
                        s_tag = dr["tag"].ToString();
                        if (s_tag != null && s_tag.Trim() != string.Empty)
                        {
                            if (s_tag_last != s_tag)
                            {
                                //Get objectid for measuring point (tilstand paramnr matching tilst (tag)).
                                s_return = activeconn.GetInteger("select objectid from t160tilstander where " +
                                    "upper(beskrivelse) = upper('" + s_tag.Replace("'", "''") + "') and uts_objectid = "
                                    + jtnode.NodeCode + " and paramnr = " + s_paramnr, ref i_tilstobjectid);
                                if (s_return != "OK")
                                {
                                    throw new Exception(s_return);
                                }
                                //MeasurePoint (tag) should not be missing.
                                if (i_tilstobjectid < 1)
                                {
                                    throw new Exception(cJTApplicationText.GetUserMessage("MeasurePointNotFound"));
                                }
                                //Get verdinr
                                s_return = activeconn.GetInteger("select nvl(max(verdinr),0) from t161tilstander_verdi "
                                    + "where tilst_objectid = " + i_tilstobjectid, ref i_verdinr);
                                if (s_return != "OK")
                                {
                                    throw new Exception(s_return);
                                }
                                i_verdinr = i_verdinr + 1;
                            }
                            else
                            {
                                i_verdinr = i_verdinr + 1;
                            }
                            //Clear datasets and get the data for the measuring point.
                            ReloadMeasurePointData(i_tilstobjectid.ToString());
                            //Insert row into t161.
                            if (s_paramnr == "-5")
                            {
                                s_return = InsertOneMeasureValue(i_tilstobjectid.ToString(), dr["date"].ToString(), "",
                                    dr["x"].ToString(), dr["y"].ToString(), dr["z"].ToString(), s_paramnr,
                                    i_verdinr.ToString());
                            }
                            else
                            {
                                s_return = InsertOneMeasureValue(i_tilstobjectid.ToString(), dr["date"].ToString(),
                                    dr["value"].ToString(), "", "", "", s_paramnr, i_verdinr.ToString());
                            }
                            if (s_return != "OK")
                            {
                                throw new Exception(s_return);
                            }
                        }
                        s_tag_last = s_tag;
                    }
                    #endregion Add
                    #region Replace
                    else if (s_event == "REPLMEASURE")
                    {
                        s_tag = dr["tag"].ToString();
                        if (s_tag != null && s_tag.Trim() != string.Empty)
                        {
                            if (s_tag_last != s_tag)
                            {
                                //Get objectid for measuring point (tilstand paramnr matching tilst (tag)).
                                s_return = activeconn.GetInteger("select objectid from t160tilstander where " +
                                    "upper(beskrivelse) = upper('" + s_tag.Replace("'", "''") + "') and uts_objectid = "
                                    + jtnode.NodeCode + " and paramnr = " + s_paramnr, ref i_tilstobjectid);
                                if (s_return != "OK")
                                {
                                    throw new Exception(s_return);
                                }
                                //MeasurePoint (tag) can not be missing.
                                if (i_tilstobjectid < 1)
                                {
                                    throw new Exception(cJTApplicationText.GetUserMessage("MeasurePointNotFound"));
                                }
                            }
                        }
                        if (s_tag != null && s_tag.Trim() != string.Empty)
                        {
                            //Clear datasets and get the data for the measuring point.
                            ReloadMeasurePointData(i_tilstobjectid.ToString());
                            //Update row into t161.
                            if (s_paramnr == "-5")
                            {
                                s_return = UpdateOneMeasureValue(i_tilstobjectid.ToString(), dr["date"].ToString(),
                                    "", dr["x"].ToString(), dr["y"].ToString(), dr["z"].ToString(), s_paramnr);
                            }
                            else
                            {
                                s_return = UpdateOneMeasureValue(i_tilstobjectid.ToString(), dr["date"].ToString(),
                                    dr["value"].ToString(), "", "", "", s_paramnr);
                            }
                            if (s_return != "OK")
                            {
                                throw new Exception(s_return);
                            }
                        }
                        
                    }
                    #endregion Replace
                    //Save measuring value (by condition).
                    if (s_event != "IGNORE")
                    {
                        s_return = Save();
                        if (s_return != "OK")
                        {
                            throw new Exception(s_return);
                        }
                    }
                }
                #endregion Add measure values
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.Message;
            }
            catch (Exception exc)
            {
                s_return = exc.Message;
            }
            return s_return;
        }

        //14.12.2016 - Changed to but it to use Paramnr instead off not easyly translated
        //    measured values.
        /// <summary>
        /// Get the last valued (by the paramnr, number or text, or the -5 xyz coordinates) - after a
        /// value has been deleted.
        /// </summary>
        public void UpdateLastValuesAfterDelete()
        {
            try
            {
                int i_paramnr = 0;
                string s_table = "t160tilstander";
                string s_objectid = ds_object.Tables[s_table].Rows[0]["objectid"].ToString();
                //ParamNr will give the reason to the kind of comparison that should be tested.
                string s_return = activeconn.GetInteger("select paramnr from t160tilstander where objectid = " + s_objectid, ref i_paramnr);
                if (s_return != "OK")
                {
                    throw new Exception(s_return);
                }

                #region The One way tests
                int i_verdinr = 0;
                s_return = activeconn.GetInteger("select verdinr from t161tilstander_verdi where " +
                    "tilst_objectid = " + s_objectid + " and avlest_dato is not null and " +
                    "avlest_dato = (select max(avlest_dato) from t161tilstander_verdi where " +
                    "tilst_objectid = " + s_objectid + " and avlest_dato is not null and " +
                    "(verdi is not null or verdi_tekst is not null or x_verdi is not null or " +
                    "y_verdi is not null or z_verdi is not null)) and (verdi is not null or " +
                    "verdi_tekst is not null or x_verdi is not null or y_verdi is not null or " +
                    "z_verdi is not null) order by avlest_dato desc", ref i_verdinr);
                if (s_return != "OK")
                {
                    throw new Exception(s_return);
                }
                DataSet ds_lastdet = new DataSet();
                if (i_verdinr > 0)
                {
                    s_return = activeconn.GetDataSet(ref ds_lastdet, "t161tilstander_verdi",
                    oRelTables.Select_t161tilstander_verdi + " where tilst_objectid = "
                    + s_objectid + " and verdinr=" + i_verdinr + " order by avlest_dato desc");
                    if (s_return != "OK")
                    {
                        throw new cDBException(s_return);
                    }
                    if (ds_lastdet.Tables["t161tilstander_verdi"].Rows.Count > 0)
                    {
                        ds_object.Tables[s_table].Rows[0]["siste_verdinr"] = ds_lastdet.Tables["t161tilstander_verdi"].Rows[0]["verdinr"];
                        ds_object.Tables[s_table].Rows[0]["siste_verdi"] = ds_lastdet.Tables["t161tilstander_verdi"].Rows[0]["verdi"];
                        ds_object.Tables[s_table].Rows[0]["siste_x"] = ds_lastdet.Tables["t161tilstander_verdi"].Rows[0]["x_verdi"];
                        ds_object.Tables[s_table].Rows[0]["siste_y"] = ds_lastdet.Tables["t161tilstander_verdi"].Rows[0]["y_verdi"];
                        ds_object.Tables[s_table].Rows[0]["siste_z"] = ds_lastdet.Tables["t161tilstander_verdi"].Rows[0]["z_verdi"];
                        ds_object.Tables[s_table].Rows[0]["siste_dato"] = ds_lastdet.Tables["t161tilstander_verdi"].Rows[0]["avlest_dato"];
                    }
                }
                else
                {
                    ds_object.Tables[s_table].Rows[0]["siste_verdinr"] = DBNull.Value;
                    ds_object.Tables[s_table].Rows[0]["siste_verdi"] = DBNull.Value;
                    ds_object.Tables[s_table].Rows[0]["siste_x"] = DBNull.Value;
                    ds_object.Tables[s_table].Rows[0]["siste_y"] = DBNull.Value;
                    ds_object.Tables[s_table].Rows[0]["siste_z"] = DBNull.Value;
                    ds_object.Tables[s_table].Rows[0]["siste_dato"] = DBNull.Value;
                }
                #endregion
            }
            catch { }
        }

        //14.12.2016 - Changed to but it to use Paramnr instead off not easyly translated
        //    measured values.
        /// <summary>
        /// Updates the datarow values for last validated measure.
        /// Should be used when actual measure value is added or updated to a condition.
        /// - Add
        /// </summary>
        /// <param name="s_obj">Condition Object id.</param>
        /// <param name="s_verdinr">Verdinr based on the actual added/changed measure values.</param>
        /// <param name="s_value">Numeric value (text value not supported).</param>
        /// <param name="s_Xvalue">X numeric value.</param>
        /// <param name="s_Yvalue">Y numeric value.</param>
        /// <param name="s_Zvalue">Z numeric value.</param>
        /// <param name="d_date">Actual added/changed date/datetime of measure value.</param>
        public void UpdateLastValues(string s_obj, string s_verdinr, string s_value,
            string s_Xvalue, string s_Yvalue, string s_Zvalue, DateTime d_date)
        {
            //24.09.2015 - Changed to only be used for Add.
            //If siste_verdinr is missing => Use the incomming data.
            try
            {
                int i_paramnr = 0;
                string s_return = string.Empty;
                string s_date = string.Empty;
                string s_lastverdinr = string.Empty;
                string s_tablename = "t160tilstander";
                DataSet dslast = new DataSet();
                //ParamNr will give the reason to the kind of comparison that should be tested.
                s_return = activeconn.GetInteger("select paramnr from t160tilstander where objectid = " + s_obj, ref i_paramnr);
                if (s_return != "OK")
                {
                    throw new Exception(s_return);
                }
                #region The One way tests
                if (i_paramnr == -5)
                {
                    //Check for Last readings: count those without an equal verdinr and
                    //those readings with prior dates.

                    //Get the point without the actual actual updated.
                    s_return = activeconn.GetDataSet(ref dslast, "t161tilstander_verdi", "select avlest_dato, verdinr from t161tilstander_verdi where tilst_objectid = " + s_obj +
                        " and avlest_dato = (select max(avlest_dato) from t161tilstander_verdi where tilst_objectid = " + s_obj + ")");
                    if (s_return != "OK")
                    {
                        throw new Exception(s_return);
                    }
                    if (dslast.Tables["t161tilstander_verdi"].Rows.Count > 0)
                    {
                        s_date = dslast.Tables["t161tilstander_verdi"].Rows[0]["avlest_dato"].ToString();
                        s_lastverdinr = dslast.Tables["t161tilstander_verdi"].Rows[0]["verdinr"].ToString();
                        //Updated wiht an older verdinr?
                        if (s_lastverdinr != s_verdinr)
                        {
                            //To concider date before updating the Point last numeric parameter values.
                            try
                            {
                                DateTime d1 = Convert.ToDateTime(s_date);
                                if (d1 <= d_date)
                                {
                                    #region Updated/concider date
                                    ds_object.Tables[s_tablename].Rows[0]["siste_x"] = s_Xvalue;
                                    ds_object.Tables[s_tablename].Rows[0]["siste_y"] = s_Yvalue;
                                    ds_object.Tables[s_tablename].Rows[0]["siste_z"] = s_Zvalue;
                                    ds_object.Tables[s_tablename].Rows[0]["siste_dato"] = d_date;
                                    ds_object.Tables[s_tablename].Rows[0]["siste_verdinr"] = s_verdinr;
                                    #endregion Updated/concider date
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            //No duplicate verdinr, but updated with *newest(?) date.

                            //To concider date before updating the Point last numeric parameter values.
                            try
                            {
                                DateTime d1 = Convert.ToDateTime(s_date);
                                if (d1 <= d_date)
                                {
                                    #region Updated/concider date
                                    ds_object.Tables[s_tablename].Rows[0]["siste_x"] = s_Xvalue;
                                    ds_object.Tables[s_tablename].Rows[0]["siste_y"] = s_Yvalue;
                                    ds_object.Tables[s_tablename].Rows[0]["siste_z"] = s_Zvalue;
                                    ds_object.Tables[s_tablename].Rows[0]["siste_dato"] = d_date;
                                    #endregion Updated/concider date
                                }
                                else
                                {
                                    #region Updated not concidering date, but there are more readings
                                    //It will be a rare situation that this is needed.
                                    //Find what is now the last based on date according to the point
                                    //Comparison of paramnr is to be safe.
                                    s_return = activeconn.GetDataSet(ref dslast, "t161", "select x_verdi, y_verdi, z_verdi, " +
                                        "avlest_dato, verdinr from t161tilstander_verdi where tilst_objectid = " +
                                        s_obj + " and verdinr <> " + s_verdinr +
                                        " and avlest_dato = (select max(avlest_dato) from t161tilstander_verdi " +
                                        "where tilst_objectid = " + s_obj + " and verdinr <> " + s_verdinr + ")");
                                    if (s_return != "OK")
                                    {
                                        throw new Exception(s_return);
                                    }
                                    if (dslast.Tables["t161"].Rows.Count > 0)
                                    {
                                        ds_object.Tables[s_tablename].Rows[0]["siste_x"] = dslast.Tables["t161"].Rows[0]["x_verdi"].ToString();
                                        ds_object.Tables[s_tablename].Rows[0]["siste_y"] = dslast.Tables["t161"].Rows[0]["y_verdi"].ToString();
                                        ds_object.Tables[s_tablename].Rows[0]["siste_z"] = dslast.Tables["t161"].Rows[0]["z_verdi"].ToString();
                                        ds_object.Tables[s_tablename].Rows[0]["siste_dato"] = dslast.Tables["t161"].Rows[0]["avlest_dato"].ToString();
                                    }
                                    #endregion Updated not concidering date, but there are more readings
                                }
                            }
                            catch { }
                        }
                    }
                    else
                    {
                        ds_object.Tables[s_tablename].Rows[0]["siste_x"] = s_Xvalue;
                        ds_object.Tables[s_tablename].Rows[0]["siste_y"] = s_Yvalue;
                        ds_object.Tables[s_tablename].Rows[0]["siste_z"] = s_Zvalue;
                        ds_object.Tables[s_tablename].Rows[0]["siste_dato"] = d_date;
                        ds_object.Tables[s_tablename].Rows[0]["siste_verdinr"] = s_verdinr;
                    }
                }
                #endregion
                else
                {
                    //Preparing the datatime
                    DateTime d_date_sistevdato;
                    #region The One way tests
                    //If svdi is missing.
                    if (ds_object.Tables[s_tablename].Rows[0]["siste_verdinr"].ToString().Length > 0)
                    {
                        //Check for proceed.
                        if (ds_object.Tables[s_tablename].Rows[0]["siste_verdi"].ToString().Length > 0)
                        {
                            //Check for proceed.
                            if (ds_object.Tables[s_tablename].Rows[0]["siste_dato"].ToString().Length > 0)
                            {
                                //Check for presed verdinr.
                                if (ds_object.Tables[s_tablename].Rows[0]["siste_verdinr"].ToString() == s_verdinr)
                                {
                                    #region PROCEED UPDATE the Point last values
                                    ds_object.Tables[s_tablename].Rows[0]["siste_verdinr"] = s_verdinr;
                                    ds_object.Tables[s_tablename].Rows[0]["siste_verdi"] = s_value;
                                    ds_object.Tables[s_tablename].Rows[0]["siste_dato"] = d_date;
                                    #endregion PROCEED UPDATE the Point last values
                                }
                                else
                                {
                                    d_date_sistevdato = Convert.ToDateTime(ds_object.Tables[s_tablename].Rows[0]["siste_dato"]);
                                    if (d_date_sistevdato <= d_date)
                                    {
                                        #region PROCEED UPDATE the Point last values
                                        ds_object.Tables[s_tablename].Rows[0]["siste_verdinr"] = s_verdinr;
                                        ds_object.Tables[s_tablename].Rows[0]["siste_verdi"] = s_value;
                                        ds_object.Tables[s_tablename].Rows[0]["siste_dato"] = d_date;
                                        #endregion PROCEED UPDATE the Point last values
                                    }
                                }
                            }
                            else
                            {
                                #region PROCEED UPDATE the Point last value
                                ds_object.Tables[s_tablename].Rows[0]["siste_verdinr"] = s_verdinr;
                                ds_object.Tables[s_tablename].Rows[0]["siste_verdi"] = s_value;
                                ds_object.Tables[s_tablename].Rows[0]["siste_dato"] = d_date;
                                #endregion PROCEED UPDATE the Point last value
                            }
                        }
                        else
                        {
                            #region PROCEED UPDATE the Point last value
                            ds_object.Tables[s_tablename].Rows[0]["siste_verdinr"] = s_verdinr;
                            ds_object.Tables[s_tablename].Rows[0]["siste_verdi"] = s_value;
                            ds_object.Tables[s_tablename].Rows[0]["siste_dato"] = d_date;
                            #endregion PROCEED UPDATE the Point last value
                        }
                    }
                    else
                    {
                        #region UPDATE the Point last value
                        ds_object.Tables[s_tablename].Rows[0]["siste_verdinr"] = s_verdinr;
                        ds_object.Tables[s_tablename].Rows[0]["siste_verdi"] = s_value;
                        ds_object.Tables[s_tablename].Rows[0]["siste_dato"] = d_date;
                        #endregion UPDATE the Point last value
                    }
                    #endregion
                }
            }
            catch { }
        }

        /// <summary>
        /// Create empty DataSet with tables and relations for condition.
        /// </summary>
        protected override void CreateDataSet()
        {
            try
            {
                if (ds_object == null)
                {
                    ds_object = new DataSet();
                }
                oRelTables = new cRelTables(activeconn);
                oRelTables.t160tilstander_DataSet(ref ds_object, "t160tilstander");
                oRelTables.t161tilstander_verdi_DataSet(ref ds_object, "t161tilstander_verdi");
                oRelTables.t246js_tilstander_DataSet(ref ds_object, "t246js_tilstander");

                //Relations
                DataTable parent = ds_object.Tables["t160tilstander"];
                DataRelation rel = new DataRelation("rel_t161tilstander_verdi", parent.Columns["objectid"],
                                        ds_object.Tables["t161tilstander_verdi"].Columns["tilst_objectid"]);
                ds_object.Relations.Add(rel);
                rel = null;
                rel = new DataRelation("rel_t246js_tilstander", parent.Columns["objectid"],
                                        ds_object.Tables["t246js_tilstander"].Columns["tilst_objectid"]);
                ds_object.Relations.Add(rel);
                rel = null;
            }
            catch (Exception)
            {
                ds_object = null;
            }
        }

        /// <summary>
        /// Refreshes the details DataTable with current date.
        /// Use when called by detailsform.
        /// </summary>
        public void RefreshReadingList()
        {
            string s_return = "OK";
            try
            {
                ds_object.Tables["t161tilstander_verdi"].Rows.Clear();
                s_return = activeconn.GetDataSet(ref ds_object, "t161tilstander_verdi", oRelTables.Select_t161tilstander_verdi +
                " where tilst_objectid = " + sobjectid + " and avlest_dato is not null and (verdi is not null " +
                "or verdi_tekst is not null or x_verdi is not null or y_verdi is not null or z_verdi is not null)");
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
            }
            catch (cDBException jtdb)
            {
                cUserMessage.ShowMessage(jtdb.JTMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
        }

        //30.07.2018 - Use oRelTables and changed to methods only for the condition.
        /// <summary>
        /// Get data for condition.
        /// </summary>
        /// <param name="s_nodecode">T160tilstander.objectid for the condition</param>
        public override void GetData(string s_nodecode)
        {
            string s_return = "OK";
            try
            {
                sobjectid = s_nodecode;
                if (ObjectTableName == null || ObjectTableName.Trim() == string.Empty)
                {
                    ObjectTableName = "t160tilstander";
                }
                s_return = activeconn.GetDataSet(ref ds_object, "t160tilstander",
                    cRelTables.Select_t160tilstander + " where objectid = " + s_nodecode);
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
                s_return = activeconn.GetDataSet(ref ds_object, "t161tilstander_verdi",
                    oRelTables.Select_t161tilstander_verdi +
                    " where tilst_objectid = " + s_nodecode + " and avlest_dato is not null and " +
                    "(verdi is not null or verdi_tekst is not null or x_verdi is not null or " +
                    "y_verdi is not null or z_verdi is not null) order by avlest_dato desc");
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
                s_return = activeconn.GetDataSet(ref ds_object, "t246js_tilstander",
                    oRelTables.Select_t246js_tilstander + " where tilst_objectid = " + s_nodecode);
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
            }
            catch (cDBException jtdb)
            {
                cUserMessage.ShowMessage(jtdb.JTMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
        }

        //11.03.2019 - Added method to handle delete readings (delete or not)
        //    when tehre is an delete action, for an spesific condition.
        /// <summary>
        /// Set the bool for delete condition readings -
        /// to be used for deleting the condition.
        /// </summary>
        /// <param name="bDelFromEquip">If true, then deletes readings for condition.</param>
        public void DeleteFromEquipment(bool bDelFromEquip)
        {
            oRelTables.DeleteDPFromEquipment = bDelFromEquip;
        }

        //24.11.2017 - Changed for saving the added value in part 1 and part 2.
        //Change to use oRelTables.
        /// <summary>
        /// Save a condition.
        /// </summary>
        /// <returns>Return OK if succesful, otherwise an errort message.</returns>
        public override string Save()
        {
            string s_result = "OK";
            string[] s_dates = new string[] { ".", ".", ".", ".", "." };
            try
            {
                if (ObjectTableName == null || ObjectTableName.Trim() == string.Empty)
                {
                    ObjectTableName = "t160tilstander";
                }
                DataTable dt = ds_object.Tables[ObjectTableName];
                DataTable dt_verdi = null;
                if (b_details)
                {
                    dt_verdi = ds_object.Tables["t161tilstander_verdi"];
                }
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    s_result = oRelTables.Save_t160tilstander_delete(ref ds_object, false);
                    if (s_result != "OK")
                    {
                        throw new cDBException(s_result);
                    }
                    if (b_details)
                    {
                        s_result = oRelTables.Save_t161tilstander_verdi_delete(ref ds_object);
                        if (s_result != "OK")
                        {
                            throw new cDBException(s_result);
                        }
                    }
                    //Remove last values from condition if no more exists
                    UpdateLastValuesAfterDelete();
                }
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    s_result = oRelTables.Save_t160tilstander_update(ref ds_object);
                    if (s_result != "OK")
                    {
                        throw new cDBException(s_result);
                    }
                    if (b_details)
                    {
                        s_result = oRelTables.Save_t161tilstander_verdi_update(ref ds_object, DateTime.Now);
                        if (s_result != "OK")
                        {
                            throw new cDBException(s_result);
                        }
                    }
                }
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    //Fix for changed variables from changing to optimize plassering numbers
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr.RowState == DataRowState.Added)
                        {
                            if (dr["uts_objectid"].ToString().Length == 0)
                            {
                                dr["uts_objectid"] = 0;
                            }
                            if (dr["paramnr"].ToString().Length == 0)
                            {
                                if (s_paramnr.Length > 0)
                                {
                                    dr["paramnr"] = s_paramnr;
                                }
                            }
                            if (dr["objectid"].ToString().Length == 0)
                            {
                                int i_objectid = 0;
                                s_result = activeconn.NextObjectId(ref i_objectid);
                                if (s_result != "OK")
                                {
                                    throw new cDBException(s_result);
                                }
                                dr["objectid"] = i_objectid;
                            }
                        }
                    }
                    s_result = oRelTables.Save_t160tilstander_insert(ref ds_object, "");
                    if (s_result != "OK")
                    {
                        throw new cDBException(s_result);
                    }
                    if (b_details)
                    {
                        s_result = oRelTables.Save_t161tilstander_verdi_insert(ref ds_object, "", DateTime.Now);
                        if (s_result != "OK")
                        {
                            throw new cDBException(s_result);
                        }
                    }
                }
            }
            catch (cDBException jtdb)
            {
                s_result = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return s_result;
        }

        /// <summary>
        /// Make a new datarow in a condition (that is also equipment dependant).
        /// </summary>
        /// <param name="sParent">Condition Type (paramtype)</param>
        /// <param name="scat">N/A</param>
        /// <param name="call_node">N/A</param>
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            string s_return = "OK";
            try
            {
                if (ds_object == null)
                {
                    CreateDataSet();
                }
                DataTable dt = ds_object.Tables["t160tilstander"];
                DataRow dr = dt.NewRow();
                dr["paramnr"] = sParent;
                if (sParent != "0")
                {
                    DataSet dstilparam = new DataSet();
                    s_return = activeconn.GetDataSet(ref dstilparam, "t159tilstandsparam",
                        "select def_verdi, nedre_verdi, ovre_verdi, aksjon from t159tilstandsparam where paramnr = " + sParent);
                    if (s_return != "OK")
                    {
                        throw new cDBException(s_return);
                    }
                    if (dstilparam.Tables[0].Rows.Count > 0)
                    {
                        dr["def_verdi"] = dstilparam.Tables[0].Rows[0]["def_verdi"];
                        dr["nedre_verdi"] = dstilparam.Tables[0].Rows[0]["nedre_verdi"];
                        dr["ovre_verdi"] = dstilparam.Tables[0].Rows[0]["ovre_verdi"];
                        dr["aksjon"] = dstilparam.Tables[0].Rows[0]["aksjon"];
                    }
                }
                dt.Rows.Add(dr);
            }
            catch (cDBException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Delete values for condition.
        /// </summary>
        /// <returns>Return OK if succesful, otherwise an errort message.</returns>
        public string DeleteValues()
        {
            string s_result = "OK";
            try
            {
                foreach (DataRow dr in ds_object.Tables["t161tilstander_verdi"].Rows)
                {
                    dr.Delete();
                }
            }
            catch (cDBException jtdb)
            {
                s_result = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return s_result;
        }
        #region Static

        /// <summary>
        /// Constructs a creat new object of the cCondition class
        /// </summary>
        /// <param name="conn">Valid connection string.</param>
        public cCondition(cDBConn conn)
        {
            activeconn = conn;
            i_objectlevel = 1;
            GetObjectConfig("T", 1);
            CreateDataSet();
        }

        /// <summary>
        /// Constructs an object of the cCondition class and loads the condition.
        /// </summary>
        /// <param name="conn">Valid connection string.</param>
        /// <param name="s_cond">T160tilstander.objectid for the condition to load.</param>
        public cCondition(cDBConn conn, string s_cond)
        {
            activeconn = conn;
            if (ds_object == null)
            {
                CreateDataSet();
            }
            GetData(s_cond);
        }

        /// <summary>
        /// Create a new row - no rows are created for conditions.
        /// </summary>
        /// <returns>Always "OK".</returns>
        public string CreateNewRow(ref DataSet ds_obj, ArrayList al_nodes, string s_obj, string s_table,
            string s_cat, string s_var, string s_list_type)
        {
            string s_return = "OK";
            return s_return;
        }

        /// <summary>
        /// Copy the loaded condition to another equipment.
        /// </summary>
        /// <param name="s_newcondid">Objectid of the new condition.</param>
        /// <param name="s_newequip">Equipment id to copy to.</param>
        /// <returns>"OK" if not errors occured, otherwise the errormessage.</returns>
        public string CopyCondition(ref string s_newcondid, string s_newequip)
        {
            string s_return = "OK";
            try
            {
                string s_oldequip = ds_object.Tables["t160tilstander"].Rows[0]["uts_objectid"].ToString();
                bool b_newequip = false;
                if (s_oldequip != s_newequip)
                {
                    b_newequip = true;
                }
                cCondition newcond = new cCondition(activeconn);
                DataRow dr_new;
                foreach (DataTable dt in ds_object.Tables)
                {
                    if (dt.TableName.ToLower() == "t160tilstander" && b_newequip)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            dr_new = newcond.DSObject.Tables[dt.TableName].NewRow();
                            foreach (DataColumn col in dt.Columns)
                            {
                                //The objectid is set when saving.
                                if (col.ColumnName.ToLower() != "objectid")
                                {
                                    if (col.ColumnName.ToLower() == "uts_objectid")
                                    {
                                        dr_new[col.ColumnName] = s_newequip;
                                    }
                                    else
                                    {
                                        dr_new[col.ColumnName] = dr[col.ColumnName];
                                    }
                                }
                            }
                            newcond.DSObject.Tables[dt.TableName].Rows.Add(dr_new);
                        }
                    }
                }
                s_return = newcond.Save();
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
                s_newcondid = newcond.ObjectID;
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                s_return = exc.Message;
            }
            finally
            {
            }
            return s_return;
        }

        // 01.11.2010 - Changed to use view based on CODE_USE (1-code, 2-check(name) 3-both as in old setup)
        private static bool showutsname = (cStartData.UseCodeAndName != "1");

        //26+7.06.2018 - Consider the user language!
        /// <summary>
        /// SQL-SELECT statement for a simple search in the conditions
        /// </summary>
        public static string s_viewcond =
            "select " +
            "case when t.siste_verdi is null then 'Tilstand' " +
            "when p.nedre_verdi is not null and t.siste_verdi <CondIncludeLike p.nedre_verdi then 'TilstandRed' " +
            "when p.ovre_verdi is not null and t.siste_verdi >CondIncludeLike p.ovre_verdi then " +
            "'TilstandRed' else 'Tilstand' end foldericon, 'T' isykategori, t.objectid isykode, " +
            "decode(t.kode,null, p.beskrivelse_lang, t.kode || nvl(t.beskrivelse,'')) isynavn, " +
            (showutsname ? "case when t.pro_code = null then null else (select name " +
            "from pro where pro_code = t.pro_code) end as pro_code, case when t.probld_code = null then null " +
            "else (select name from probld where probld_code = t.probld_code) end as probld_code, " +
            "case when t.probldfloor_code = null then null else (select description from probldfloor " +
            "where probld_code = t.probld_code and probldfloor_code = t.probldfloor_code) end as probldfloor_code, " +
            "case when t.probldrom_code = null then null else (select description from probldrom " +
            "where probld_code = t.probld_code and probldrom_code = t.probldrom_code) end as probldrom_code, " +
            "case when t.probldflat_code = null then null else (select name from probldflat " +
            "where probld_code = t.probld_code and probldflat_code = t.probldflat_code) end as probldflat_code, " +
            "case when t.probldzone_code = null then null else (select description from probldzone " +
            "where probld_code = t.probld_code and probldzone_code = t.probldzone_code) end as probldzone_code, " +
            "case when t.proground_code = null then null else (select name from proground " +
            "where proground_code = t.proground_code) end as proground_code, case when t.proland_code = null then null " +
            "else (select description from proland where proland_code = t.proland_code) end as proland_code, " +
            "case when t.uts_objectid = null then null " +
            "else (select replacetextnavn1 from utstyr h, utstyr uts where h.kategori = uts.kategori and " +
            "h.nivaa = 1 and h.k1 = uts.k1 and uts.objid = t.uts_objectid) end as k1, " +
            "case when t.uts_objectid = null then null else (select replacetextnavn2 from utstyr h, utstyr uts " +
            "where h.kategori =  uts.kategori and h.nivaa = 2 and h.k1 = uts.k1 and h.k2 = uts.k2 and " +
            "uts.objid = t.uts_objectid) end as k2, case when t.uts_objectid = null then null else (select replacetextnavn3 " +
            "from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 3 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and uts.objid = t.uts_objectid) end as k3, case when t.uts_objectid = null then null else (select replacetextnavn4 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 4 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and uts.objid = t.uts_objectid) end as k4, case when t.uts_objectid = null then null else (select replacetextnavn5 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 5 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and uts.objid = t.uts_objectid) end as k5, case when t.uts_objectid = null then null else (select replacetextnavn6 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 6 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and uts.objid = t.uts_objectid) end as k6, case when t.uts_objectid = null then null else (select replacetextnavn7 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 7 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and uts.objid = t.uts_objectid) end as k7, case when t.uts_objectid = null then null else (select replacetextnavn8 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 8 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and uts.objid = t.uts_objectid) end as k8, case when t.uts_objectid = null then null else (select replacetextnavn9 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 9 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and uts.objid = t.uts_objectid) end as k9, case when t.uts_objectid = null then null else (select replacetextnavnA from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 10 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and h.k10 = uts.k10 and uts.objid = t.uts_objectid) end as k10, " : "u.pro_code, u.probld_code, u.probldfloor_code, u.probldrom_code, u.probldflat_code, u.probldzone_code, u.proground_code, u.proland_code,u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, u.navn utstyrnavn, u.objid uts_objectid, (SELECT regexp_replace(trim(both '.' from ut.k1||'.'||ut.k2||'.'||ut.k3||'.'||ut.k4||'.'||ut.k5||'.'||ut.k6||'.'||ut.k7||'.'||ut.k8||'.'||ut.k9||'.'||ut.k10) || ' - ' || ut.navn,'\\.{2,}','.') from utstyr ut where ut.objid = u.parent_objid) tilhorer,") +
            "decode(t.kode,null, p.beskrivelse_lang, t.kode || nvl(t.beskrivelse,'')) tilstandnavn, t.beskrivelse malepunkt," +
            "(SELECT ledetekst_lang from jtprioritet where kode = t.paramnr and kategori = 'MALED') maletype," +
            "t.siste_dato,t.siste_x,t.siste_y,t.siste_z, " +
            "decode(t.siste_verdi,null,'',decode(m.verditype,'D',(select mt.beskrivelse_lang from t158maletype_verdi mt " +
            "where mt.maletype = m.maletype and mt.rang = t.siste_verdi),t.siste_verdi)) siste_tekst, " +
            "decode(t.siste_verdinr,null,'',(select verdi_tekst from t161tilstander_verdi tv where tv.tilst_objectid = t.objectid " +
            "and tv.verdinr = t.siste_verdinr)) siste_verditekst, m.beskrivelse_lang tilstandstype, " +
            "decode(t.nedre_verdi,null,'',decode(m.verditype,'D',(select mt.beskrivelse_lang from t158maletype_verdi mt " +
            "where mt.maletype = m.maletype and mt.rang = t.nedre_verdi),t.nedre_verdi)) nedre_tekst, " +
            "decode(t.ovre_verdi,null,'',decode(m.verditype,'D',(select mt.beskrivelse_lang from t158maletype_verdi mt " +
            "where mt.maletype = m.maletype and mt.rang = t.ovre_verdi),t.ovre_verdi)) ovre_tekst, " +
            "'T' as searchtype, null as searchdato, 'T' as searchkategori " +
            "from t160tilstander t, " + (showutsname ? "" : " utstyr u,") + " t159tilstandsparam p, t157maletype m where " +
            (showutsname ? "" : "t.uts_objectid = u.objid and ") + "t.paramnr = p.paramnr(+) and p.maletype = m.maletype(+) " +
            "and t.paramnr > -3 ";

        #region static methods

        /// <summary>
        /// Advanced search for conditions.
        /// </summary>
        /// <param name="conn">Any valid DBconnection strin</param>
        /// <param name="ds">Empty Dataset to hold the return DataTable - am empty if not results</param>
        /// <param name="qry_list">ArrayList holding the query(ies) to test within t160tilstander.</param>
        /// <returns>"OK" if not errors occured, otherwise the errormessage.</returns>
        public static string AdvancedSearch(cDBConn conn, ref DataSet ds, ArrayList qry_list)
        {
            string s_return = "OK";
            try
            {
                string s_where = BuildAdvancedSearchWhere(qry_list, "T", "T", "t.");
                if (s_where.Length > 0)
                {
                    string s_sql = cJTGetDataLists.ReplaceCodeAndName(s_viewcond) +
                        " and t.objectid in (select objectid from t160tilstander where " + s_where + ")";
                    s_sql = cJTGetDataLists.ReplaceSQLText(conn, s_sql, "", "", "", null); // Hack - ok if not used.
                    s_return = conn.GetDataSet(ref ds, "view_t160", s_sql);
                    if (s_return != "OK")
                    {
                        throw new cDBException(s_return);
                    }
                }
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            return s_return;
        }

        /// <summary>
        /// Condition search based on simple search words.
        /// </summary>
        /// <param name="conn">Valid connection string.</param>
        /// <param name="ds">DataSet containing all conditions matching the search words.</param>
        /// <param name="s_value">Search words entered by the user.</param>
        /// <param name="usr_qry">The query calling - needed if seaching compressed code.</param>
        /// <param name="s_type">A string "TEXTATVIEW" or something else.</param>
        /// <returns>"OK" if not errors occured, otherwise the errormessage.</returns>
        public static string SimpleSearch(cDBConn conn, ref DataSet ds, string s_value, cUserQuery usr_qry, string s_type)
        {
            string s_return = "OK";
            try
            {
                if (s_value.Length > 0)
                {
                    string s_extraviews = "";
                    string s_where = "";
                    s_where = BuildSimpleSearchWhere(s_value, usr_qry, "T", "t.");

                    //Changed so that it also searches distriution points where building is valid area
                    string s_sql = s_viewcond;
                    if (s_type == "MALEPKT")
                    {
                        s_sql = s_sql.Replace("and t.paramnr > -3", "and t.paramnr < -3");
                        s_extraviews = " or t.uts_objectid in (select u2.objid from utstyr u2 where u2.objid = uts_objectid and (u2.parent_objid > 0 or u2.parent_objid in (select objid from utstyr where valid_areas)))";
                        s_where = s_where.Replace("or 'malepkt' = 'malepkt2'", s_extraviews);
                    }

                    if (s_where.Length > 0)
                    {
                        s_sql = cJTGetDataLists.ReplaceCodeAndName(s_sql) +
                            " and t.objectid in (select objectid from t160tilstander where " + s_where + ")";
                        s_sql = cJTGetDataLists.ReplaceSQLText(conn, s_sql, "", "", "", null); // Hack - ok if not used.
                        s_return = conn.GetDataSet(ref ds, "view_t160", s_sql);
                        if (s_return != "OK")
                        {
                            throw new cDBException(s_return);
                        }
                    }
                }
            }
            catch (cDBException jtdb)
            {
                cUserMessage.ShowMessage(jtdb.JTMessage);
            }
            return s_return;
        }

        /// <summary>
        /// Copy a condition to an equipment.
        /// </summary>
        /// <param name="conn">Valid connection string.</param>
        /// <param name="s_condobj">T160tilstander.objectid for condition to copy to another equipment.</param>
        /// <param name="s_utsobj">Equipment id to copy to</param>
        /// <returns>"OK" if not errors occured, otherwise the errormessage.</returns>
        public static string CopyConditionToEquipment(cDBConn conn, string s_condobj, string s_utsobj)
        {
            string s_return = "OK";
            try
            {
                cCondition tilst = new cCondition(conn, s_condobj);
                string s_newcondid = "";
                s_return = tilst.CopyCondition(ref s_newcondid, s_utsobj);
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
                s_return = tilst.Save();
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
                tilst.Dispose();
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                s_return = exc.Message;
            }
            finally
            {
            }
            return s_return;
        }

        //15.01.2019 - SX-17235 - Added to delete readings connected
        //    to the condition.
        /// <summary>
        /// Delete condition readings from t246js_tilstander and t161tilstander_verdi.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_cond">T160tilstander.objectid for the condition to delete readings for.</param>
        /// <returns>"OK" if not errors occured, otherwise the errormessage.</returns>
        public static string DeleteCondReadings(cDBConn conn, string s_cond)
        {
            string s_return = "OK";

            try
            {
                //Delete readings - Delete variable values - avlesninger på variable.
                string s_sql = "delete from t161tilstander_verdi where tilst_objectid = " + s_cond;
                conn.NewDeleteCommand(s_sql);
                int i_num = -1;
                s_return = conn.ExecuteDeleteSQL(ref i_num);
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }

                //Do a count check before deletes internal load alarms (t246_js_tilstander)
                //    - this table only holds the last Load Allarm - Not worth running an sql
                //    without a pre-count.
                int i_countjs = 0;
                s_return = conn.GetInteger("select count(*) from t246js_tilstander where tilst_objectid = " + s_cond, ref
                    i_countjs);
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
                //Internal load allarms - interne lastalarmer.
                if (i_countjs > 0)
                {
                    s_sql = "delete from t246js_tilstander where tilst_objectid = " + s_cond;
                    conn.NewDeleteCommand(s_sql);
                    i_num = -1;
                    s_return = conn.ExecuteDeleteSQL(ref i_num);
                    if (s_return != "OK")
                    {
                        throw new cDBException(s_return);
                    }
                }
            }
            catch (cDBException) { /*called from many places, any errors will just crach Doksys*/ }
            catch (Exception) { /*called from many places, any errors will just crach Doksys*/ }
            
            return s_return;
        }

        //15.01.2019 - SX-17235 - Added to test a condition's validation to readings.
        /// <summary>
        /// Check if a condition has readings in t246js_tilstander and t161tilstander_verdi.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_cond">T160tilstander.objectid for the condition to check readings for.</param>
        /// <returns>True if readings exist, otherwise false.</returns>
        public static bool CondReadingsExists(cDBConn conn, string s_cond)
        {
            string s_return = "OK";
            bool b_return = false;

            try
            {
                string s_sql = "select verdi from t161tilstander_verdi where tilst_objectid = " + s_cond;
                DataSet ds_val = new DataSet();
                s_return = conn.GetDataSet(ref ds_val, "t160tilstander", s_sql);
                if (s_return != "OK") { throw new cDBException(s_return); }
                if (ds_val.Tables[0].Rows.Count > 0) { b_return = true; }
                else
                {
                    s_sql = "select tilst_objectid from t246js_tilstander where tilst_objectid = " + s_cond;
                    DataSet ds_js = new DataSet();
                    s_return = conn.GetDataSet(ref ds_js, "t246js_tilstander", s_sql);
                    if (s_return != "OK") { throw new cDBException(s_return); }
                    if (ds_js.Tables[0].Rows.Count > 0) { b_return = true; }
                }
            }
            catch (cDBException) { /*called from many places, any errors will just crach Doksys*/ }
            catch (Exception) { /*called from many places, any errors will just crach Doksys*/ }

            return b_return;
        }

        #endregion

        #region Get Text values
        //15.01.2019 - Major change for SX-18607 - > The [siste verdi] = Numeric
        //    instead of text!<--
        /// <summary>
        /// Get the textual representation of the value from the database.
        /// Used for TilstText columns, etc.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="dr">DataRow to match for the value, can be a t160 or t161 row</param>
        /// <returns>The valid numeric value or text value for the field and value,
        /// can equal ''.</returns>
        public static string GetValueText(cDBConn conn, DataRow dr)
        {
            return GetValueText(conn, dr, "");
        }
        #endregion

        /// <summary>
        /// Get the textual representation of the value from the database. Used for TilstText columns,
        /// etc. comparing and getting value for a datarow from t160tilstander.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="dr">DataRow (alias columns from different tables) to check for the value.</param>
        /// <param name="s_limit">
        /// Value "O", "N", "D", "S", "C" or "V". Leave empty for value of verdi field.
        /// </param>
        /// <returns>The numeric representation of the value from the database or the text. "" if not valid.</returns>
        public static string GetValueText(cDBConn conn, DataRow dr, string s_limit)
        {
            if (dr.Table.TableName.ToLower().IndexOf("t160tilstander") > -1)
            {
                //All t160.
                if (s_limit == "O")
                {
                    return GetValueText(conn, cFunctions.ObjectIdToString(dr["objectid"]), dr["ovre_verdi"].ToString(), "", s_limit);
                }
                else if (s_limit == "N")
                {
                    return GetValueText(conn, cFunctions.ObjectIdToString(dr["objectid"]), dr["nedre_verdi"].ToString(), "", s_limit);
                }
                else if (s_limit == "D")
                {
                    return GetValueText(conn, cFunctions.ObjectIdToString(dr["objectid"]), dr["def_verdi"].ToString(), "", s_limit);
                }
                else if (s_limit == "S")
                {
                    return GetValueText(conn, cFunctions.ObjectIdToString(dr["objectid"]), dr["siste_verdi"].ToString(), "", s_limit);
                }
                else if (s_limit == "C")
                {
                    //15.02.2016 Added comment for latest verdinr
                    if (dr.Table.Columns.Contains("siste_verdinr"))
                    {
                        string temp = dr["siste_verdinr"].ToString();
                        if (temp != null && temp.Trim() != string.Empty)
                            return GetReadingComment(conn, cFunctions.ObjectIdToInt(dr["objectid"]), Convert.ToInt16(dr["siste_verdinr"]));
                        else
                            return "";
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    //t160 Need a full check - value will be put in the numerc or text column and sef against enhet.
                    return GetValueText(conn, cFunctions.ObjectIdToString(dr["objectid"]), dr["verdi"].ToString(), dr["verdi_tekst"].ToString(), s_limit);
                }
            }
            else if (dr.Table.TableName.ToLower().IndexOf("t246js_tilstander") > -1)
            {
                //Get unit for internal load alarms.
                return GetValueText(conn, cFunctions.ObjectIdToString(dr["tilst_objectid"]), "", "", s_limit);
            }
            //t161tilstander_verdi or tilst_avlesninger
            else if (dr.Table.TableName.ToLower().IndexOf("t161tilstander_verdi") > -1
            || dr.Table.TableName.ToLower().IndexOf("tils_avlesninger") > -1)
            {
                //11.02.2016 - Changed to check for existing before fetching data.
                if (dr.Table.Columns.Contains("tilst_objectid") && dr.Table.Columns.Contains("verdi") &&
                dr.Table.Columns.Contains("verdi_tekst"))
                {
                    //The table holds only a few columns ,so we need the full check in GetValueText().
                    return GetValueText(conn, cFunctions.ObjectIdToString(dr["tilst_objectid"]), dr["verdi"].ToString(),
                        dr["verdi_tekst"].ToString(), s_limit);
                }
                else if (dr.Table.Columns.Contains("tilst_objectid"))
                {
                    //Just fetch unit
                    return GetValueText(conn, cFunctions.ObjectIdToString(dr["tilst_objectid"]), "", "", s_limit);
                }
                else
                {
                    return "";
                }
            }
            else
            {
                if (dr.Table.Columns.Contains("tilst_objectid"))
                {
                    //18.01.2017 - Changed to just fetch unit.
                    return GetValueText(conn, cFunctions.ObjectIdToString(dr["tilst_objectid"]), "", "", s_limit);
                }
                else
                {
                    return "";
                }
            }
        }

        #region Get Reading Comment
        /// <summary>
        /// Get the textual representation of measure reading comment from the database.
        /// Used for Condition Measuring comnmentand other.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="i_tilst">t160tilstander.objectid for the condition to get reading from</param>
        /// <param name="i_verdinr">Reading number</param>
        /// <returns>p. The comment for the reading (will return null or empty if an error occured).</returns>
        public static string GetReadingComment(cDBConn conn, int i_tilst, int i_verdinr)
        {
            string s_return = "OK";
            string p = "";
            try
            {
                if (i_tilst != 0)
                {
                    string s = "";
                    s_return = conn.GetText("select verdi_tekst from t161tilstander_verdi where tilst_objectid = " + i_tilst +
                        " and verdinr = " + i_verdinr, ref s);
                    if (s_return != "OK")
                    {
                        throw new cDBException(s_return);
                    }
                    if (s != "NOTVALID")
                    {
                        p = s;
                    }
                }
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return p;
        }
        #endregion

        #region GetCondName
        /// <summary>
        /// Return the Condition name for the object id.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_tilst">t160tilstander.objectid for the condition to match</param>
        /// <param name="b_update">Update condition if true (must be in edit mode in list)</param>
        /// <param name="newvalue">Value to update - nullable</param>
        /// <returns>The condition name, empty if not found.</returns>
        public static string GetCondName(cDBConn conn, string s_tilst, bool b_update)
        {
            return GetCondName(conn, s_tilst, b_update, null);
        }

        public static string GetCondName(cDBConn conn, string s_tilst, bool b_update, object newvalue)
        {
            string s_return = "OK";
            string p = "";
            try
            {
                if (b_update)
                {
                    cCondition tilst = new cCondition(conn, s_tilst);
                    tilst.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = newvalue.ToString();
                    tilst.Save();
                    tilst.Dispose();
                    tilst = null;
                }
                if (s_tilst.Length > 0)
                {
                    //19.06.2018 - Changed condition conditions name from isNull kode to isNull beskrivelse
                    s_return = conn.GetText("select nvl(kode, '') || ' - ' || nvl(beskrivelse,'') from t160tilstander where objectid = "
                        + s_tilst, ref p);
                    if (s_return != "OK")
                    {
                        throw new cDBException(s_return);
                    }
                    if (p.Length == 0 || p == "NOTVALID" || p == " - ")
                    {
                        s_return = conn.GetText("select p.beskrivelse_" + cStartData.LangSuffix +
                            " from t159tilstandsparam p, t160tilstander t where t.objectid = " + s_tilst +
                            " and p.paramnr = t.paramnr and p.paramnr <> -3", ref p);
                        if (s_return != "OK")
                        {
                            throw new cDBException(s_return);
                        }
                        if (p == "NOTVALID")
                        {
                            p = "";
                        }
                    }
                    if (p.IndexOf(" - ") == 0 && p.Length > 3)
                    {
                        p = p.Substring(3);
                    }
                }
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return p;
        }

        /// <summary>
        /// Cond Param name return - empty if not found.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_param">T159tilstandsparam.paramnr for the parameter to match</param>
        /// <returns>T159tilstandsparam.beskrivelse in the user language, else "".</returns>
        public static string GetCondParamName(cDBConn conn, string s_param)
        {
            string s_return = "OK";
            string p = "";
            try
            {
                s_return = conn.GetText("select beskrivelse_" + cStartData.LangSuffix + " from t159tilstandsparam " +
                    " where paramnr = " + s_param, ref p);
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
                if (p == "NOTVALID")
                {
                    p = "";
                }
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return p;
        }

        /// <summary>
        /// Return the Condition name for the object id.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_tilst">t160tilstander.objectid for the condition to match</param>
        /// <param name="b_update">Update condition if true (must be in edit mode in list)</param>
        /// <param name="newvalue">Value to update - nullable</param>
        /// <param name="s_table">Table to update the value on (t160tilstander for equipment (must be the default),
        /// t246tilstander for procedure, t185skjema_tilstander for form)</param>
        /// <returns>
        /// T160tilstander.beskrivelse if filled,
        /// otherwise T159tilstandsparam.beskrivelse_" + JTLib.cStartData.LangSuffix.
        /// </returns>
        public static string GetCondNameDP(cDBConn conn, string s_tilst, bool b_update, object newvalue, string s_table)
        {
            string s_return = "OK";
            string p = "";
            try
            {
                if (b_update)
                {
                    cCondition tilst = new cCondition(conn, s_tilst);
                    tilst.DSObject.Tables[s_table].Rows[0]["beskrivelse"] = newvalue.ToString();
                    tilst.Save();
                    tilst.Dispose();
                    tilst = null;
                }
                if (s_tilst.Length > 0)
                {
                    s_return = conn.GetText("select nvl(beskrivelse,'') from t160tilstander where objectid = " + s_tilst, ref p);
                    if (s_return != "OK")
                    {
                        throw new cDBException(s_return);
                    }
                    if (p.Length == 0 || p == "NOTVALID")
                    {
                        string s = "";
                        s_return = conn.GetText("select p.beskrivelse_" + cStartData.LangSuffix
                            + " from t159tilstandsparam p, t160tilstander t where t.objectid = " + s_tilst + " and p.paramnr = t.paramnr", ref s);
                        if (s_return != "OK")
                        {
                            throw new cDBException(s_return);
                        }
                        if (s == "NOTVALID")
                        {
                            s = "";
                        }
                        p = s;
                    }
                }
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return p;
        }
        #endregion GetCondName

        #region GetCondType
        /// <summary>
        /// Returns the condition type, based on the PARAMNR. Below -5 is special from CR910;
        /// the rest will return C, N or D.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_tilst">t160tilstander.objectid for the condition to match</param>
        /// <returns>Condition value type: COUNTER, METER, BOLT, NOTBOLT or
        /// C, N or D otherwise (numeric, text or depricated).</returns>
        public static string GetCondType(cDBConn conn, string s_tilst)
        {
            int i_paramnr = 0;
            return GetCondType(conn, s_tilst, ref i_paramnr);
        }

        /// <summary>
        /// Returns the condition type, based on the PARAMNR. Below -5 is special from CR910;
        /// the rest will return C, N or D.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_tilst">T160tilstander.objectid for the condition to match</param>
        /// <param name="i_paramnr">T160tilstander.paramnr can be forwarded as a value to resolve to.
        /// This value is not allways availabe to where this method is called from. Will be set to
        /// zero if empty.</param>
        /// <returns>Condition value type: COUNTER, METER, BOLT, NOTBOLT or
        /// C, N or D otherwise (numeric, text or value not supported).</returns>
        public static string GetCondType(cDBConn conn, string s_tilst, ref int i_paramnr)
        {
            string s_return = "OK";
            string p = "";
            try
            {
                int i_paramn = 0;
                string s_from = "t160tilstander";
                string s_where = "";
                if (i_paramnr == 0)
                {
                    //Not known - fetch from the database.
                    s_return = conn.GetInteger("select paramnr from t160tilstander where objectid = " + s_tilst, ref i_paramn);
                    if (s_return != "OK")
                    {
                        throw new cDBException(s_return);
                    }
                    s_where = "select v.verditype, p.paramnr from t157maletype v, t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = " + s_tilst;
                }
                else
                {
                    i_paramn = i_paramnr;
                    //Paramnr known - use it !
                    s_where = "select v.verditype, p.paramnr from t157maletype v, t159tilstandsparam p where v.maletype = p.maletype and p.paramnr = " + i_paramnr.ToString();
                }
                DataSet ds = new DataSet();
                s_return = conn.GetDataSet(ref ds, s_from, s_where);
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
                if (ds.Tables[0].Rows.Count == 1)
                {
                    i_paramnr = Convert.ToInt32(ds.Tables[0].Rows[0][1]);
                    if (i_paramnr == -1)
                    {
                        p = "COUNTER";
                    }
                    else if (i_paramnr == -2)
                    {
                        p = "METER";
                    }
                    else if (i_paramnr == -4 || i_paramnr == -6 || i_paramnr == -7 || i_paramnr == -8) { p = "NOTBOLT"; }
                    else if (i_paramnr == -5) { p = "BOLT"; }
                    else
                    {
                        p = ds.Tables[0].Rows[0][0].ToString();
                    }
                }
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return p;
        }

        /// <summary>
        /// Returns the display name of the condition type for a paramnr.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_paramnr">T159tilstandsparam.paramnr for the type.</param>
        /// <returns>The user text for the condition type.</returns>
        public static string GetCondTypeName(cDBConn conn, string s_paramnr)
        {
            int i_paramnr = 0;
            try
            {
                i_paramnr = cFunctions.ObjectIdToInt(s_paramnr);
            }
            catch
            {
                i_paramnr = 0;
            }
            if (i_paramnr == -1)
            {
                return cJTApplicationText.GetUserMessage("TypeCounter");
            }
            else if (i_paramnr == -2)
            {
                return cJTApplicationText.GetUserMessage("TypeMeter");
            }
            else if (i_paramnr == -3)
            {
                return cJTApplicationText.GetUserMessage("TypeCheck");
            }
            else if (i_paramnr == -4)
            {
                return cJTApplicationText.GetUserMessage("TypeLeak");
            }
            else if (i_paramnr == -5)
            {
                return cJTApplicationText.GetUserMessage("TypeDisfigure");
            }
            else if (i_paramnr == -6)
            {
                return cJTApplicationText.GetUserMessage("TypeWater");
            }
            else if (i_paramnr == -7)
            {
                return cJTApplicationText.GetUserMessage("TypeRainfall");
            }
            else if (i_paramnr == -8)
            {
                return cJTApplicationText.GetUserMessage("TypePore");
            }
            else
            {
                string p = cJTApplicationText.GetUserMessage("TypeCondition");
                string s_return = "OK";
                try
                {
                    string s_verditype = "";
                    s_return = conn.GetText("select m.verditype from t157maletype m, t159tilstandsparam p where " +
                        "p.maletype = m.maletype and p.paramnr = " + s_paramnr, ref s_verditype);
                    if (s_return != "OK")
                    {
                        throw new cDBException(s_return);
                    }
                    if (s_verditype == "C")
                    {
                        p = cJTApplicationText.GetUserMessage("TILSTAND_C");
                    }
                    else if (s_verditype == "N")
                    {
                        p = cJTApplicationText.GetUserMessage("TILSTAND_N");
                    }
                    else if (s_verditype == "D")
                    {
                        p = cJTApplicationText.GetUserMessage("TILSTAND_D");
                    }
                }
                catch (cDBException jtdb)
                {
                    s_return = jtdb.JTMessage;
                }
                catch (Exception exc)
                {
                    cUserMessage.ExceptionHandling(exc);
                }
                return p;
            }
        }
        #endregion GetCondType

        #region GetListGridName - DataView
        /// <summary>
        /// Get the name of the GridView for the type of measuruent/condition
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_tilst">T160tilstander.objectid for the condition to match</param>
        /// <returns>The name of the GridView</returns>
        public static string GetListGridName(cDBConn conn, string s_tilst)
        {
            string s_return = "OK";
            string p = "";
            try
            {
                string s_type = GetCondType(conn, s_tilst);
                if (s_type == "COUNTER")
                {
                    p = "TILST_AVL2";
                }
                else if (s_type == "METER")
                {
                    p = "TILST_AVL2";
                }
                else if (s_type == "BOLT")
                {
                    p = "TILST_AVL4";
                }
                else if (s_type == "NOTBOLT")
                {
                    p = "TILST_AVL5";
                }
                else if (s_type == "D")
                {
                    p = "TILST_AVL1";
                }
                else if (s_type == "N")
                {
                    p = "TILST_AVL2";
                }
                else if (s_type == "C")
                {
                    p = "TILST_AVL3";
                }
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return p;
        }
        #endregion GetListGridName

        #region GetDefaultValue
        /// <summary>
        /// Transform a default value to double
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_tilst">t160tilstander.objectid for the condition to match</param>
        /// <returns>The double repstiatiin of the text or number, (0 - zero) if invalid.</returns>
        public static double GetDefaultValue(cDBConn conn, string s_tilst)
        {
            string s_return = "OK";
            double p = 0.0;
            try
            {
                DataSet ds = new DataSet();
                s_return = conn.GetDataSet(ref ds, "t160tilstander", "select t.def_verdi as t_def_verdi, p.def_verdi as p_def_verdi, p.paramnr from t159tilstandsparam p, t160tilstander t where p.paramnr = t.paramnr and t.objectid = " + s_tilst);
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
                if (ds.Tables[0].Rows.Count == 1)
                {
                    string s = "";
                    if (ds.Tables[0].Rows[0]["t_def_verdi"].ToString().Length > 0)
                    {
                        s = ds.Tables[0].Rows[0]["t_def_verdi"].ToString();
                    }
                    else if (ds.Tables[0].Rows[0]["p_def_verdi"].ToString().Length > 0)
                    {
                        s = ds.Tables[0].Rows[0]["p_def_verdi"].ToString();
                    }
                    if (s.Length > 0)
                    {
                        try
                        {
                            p = Convert.ToDouble(s);
                        }
                        catch
                        {
                            p = 0.0;
                        }
                    }
                }
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return p;
        }

        //10.02.2016 - Will be used when procedure record should use selected
        //    calibration procedures.
        /// <summary>
        /// Get the conditions paramnr
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_tilst">t160tilstander.objectid for the condition to match</param>
        /// <returns>Number of 'text' (string) representation of paramnr</returns>
        public static string GetParamNr(cDBConn conn, string s_tilst)
        {
            string s_return = "OK";
            string p = "";
            try
            {
                DataSet ds = new DataSet();
                s_return = conn.GetDataSet(ref ds, "t160tilstander", "select paramnr from t160tilstander where objectid = " + s_tilst);
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
                if (ds.Tables[0].Rows.Count == 1)
                {
                    p = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return p;
        }
        #endregion GetDefaultValue

        #region GetCondFromEqPar
        /// <summary>
        /// Returns the condition objectid for the equipment and typeparameter
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_uts">Equipment id for the condition to match</param>
        /// <param name="s_param">Paramnr for the condition to match</param>
        /// <returns>T160tilstander.objectid for one condition with the equipment and paramnr - nullable.</returns>
        public static string GetCondFromEqPar(cDBConn conn, string s_uts, string s_param)
        {
            string s_return = "OK";
            string p = "";
            try
            {
                DataSet ds = new DataSet();
                s_return = conn.GetDataSet(ref ds, "t160tilstander", "select objectid from t160tilstander where uts_objectid = " + s_uts + " and paramnr = " + s_param);
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
                if (ds.Tables[0].Rows.Count == 1)
                {
                    p = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return p;
        }
        #endregion GetCondFromEqPar

        #region GetUnit
        /// <summary>
        /// Returns the unit for the condition.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_tilst">T160tilstander.objectid for the condition to match</param>
        /// <returns>T159tilstanparams.benevning - unit name - nullable.</returns>
        public static string GetUnit(cDBConn conn, string s_tilst)
        {
            string s_return = "OK";
            string p = "";
            try
            {
                s_return = conn.GetText("select p.benevning from t159tilstandsparam p, t160tilstander t where p.paramnr = t.paramnr and t.objectid = " + s_tilst, ref p);
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return p;
        }
        #endregion Getunit

        #region GetEquipId
        /// <summary>
        /// Returns the equipment id the condition is connected to.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_tilstobj">t160tilstander.objectid for the condition to match</param>
        /// <returns>T160tilstander.uts_objectid, else "0".</returns>
        public static string GetEquipId(cDBConn conn, string s_tilstobj)
        {
            string s_return = "OK";
            string p = "0";
            try
            {
                string s_from = "t160tilstander";
                DataSet ds = new DataSet();
                s_return = conn.GetDataSet(ref ds, s_from, "select uts_objectid from t160tilstander where objectid = " +
                    s_tilstobj);
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
                if (ds.Tables[0].Rows.Count == 1)
                {
                    p = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return p;
        }
        #endregion GetEquipId

        #region GetAction
        /// <summary>
        /// Returns the condition holding an action (above the extation trigger)
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_tilstobj">t160tilstander.objectid for the condition to match</param>
        /// <returns>"1" if there is an action, else "0" (numeric).</returns>
        public static string GetAction(cDBConn conn, string s_tilstobj)
        {
            string s_return = "OK";
            string p = "0";
            try
            {
                DataSet ds = new DataSet();
                s_return = conn.GetDataSet(ref ds, "t160tilstander", "select aksjon from t160tilstander where objectid = " +
                    s_tilstobj);
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
                if (ds.Tables[0].Rows.Count == 1)
                {
                    p = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return p;
        }
        #endregion Getaction

        #region GetLocation
        /// <summary>
        /// Get the equipment name for the condition based on the equipment id.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_tilstobj">t160tilstander.objectid for the condition to match</param>
        /// <returns>
        /// The name of the equipmen the condition is connected to, else condition/measure name - nullable.
        /// </returns>
        public static string GetLocation(cDBConn conn, string s_tilstobj)
        {
            return GetLocation(conn, null, false, s_tilstobj);
        }

        /// <summary>
        /// Get the equipment name for the condition based on a DataRow connected to the t161 / t160 row.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="dr">A t161tilstand_verdi DataRow used to search ts_objectid, if empty t160tilstander will be used.</param>
        /// <param name="b_getcond">
        /// Set true to use t160, false to fetch data from t161 - if not dr and s_tilstobj is empty.</param>
        /// <returns>Uts_objectid, or if empty - plassering.</returns>
        public static string GetLocation(cDBConn conn, DataRow dr, bool b_getcond)
        {
            return GetLocation(conn, dr, b_getcond, null);
        }

        /// <summary>
        /// Get the equipment name for the condition based on a DataRow connected to the t161 / t160 row.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="dr">
        /// A t161tilstand_verdi DataRow used to search ts_objectid,
        /// if null t160tilstander will be used if no text is found in <paramref name="s_tilstobj"/>.
        /// </param>
        /// <param name="b_getcond">
        /// Set true to use t160, false to fetch data from t161 - if not dr and s_tilstobj is empty.</param>
        /// <param name="s_tilstobj">Use the t160tilstander.objectid for the condition to match - leave null if not used (is null will override dr - is not null will disregard <paramref name="b_getcond"/>)</param>
        /// <returns>Uts_objectid, or if empty - plassering.</returns>
        public static string GetLocation(cDBConn conn, DataRow dr, bool b_getcond, string s_tilstobj)
        {
            string s_result = "OK";
            string p = "";
            try
            {
                DataRow newdr = null;
                if (b_getcond || (s_tilstobj != null && s_tilstobj.Length > 0))
                {
                    DataSet ds = new DataSet();
                    string s_tilst = "";
                    if (s_tilstobj != null && s_tilstobj.Length > 0) { s_tilst = s_tilstobj; }
                    else if (dr != null) { s_tilst = cFunctions.ObjectIdToString(dr["tilst_objectid"]); }
                    s_result = conn.GetDataSet(ref ds, "t160tilstander", "select uts_objectid, plassering from t160tilstander where objectid = " + s_tilst);
                    if (s_result != "OK")
                    {
                        throw new cDBException(s_result);
                    }
                    if (ds.Tables[0].Rows.Count == 1)
                    {
                        newdr = ds.Tables[0].Rows[0];
                    }
                }
                else
                {
                    newdr = dr;
                }
                if (newdr != null)
                {
                    string s_id = cFunctions.ObjectIdToString(newdr["uts_objectid"]);
                    if (s_id.Length > 0 && s_id != "0")
                    {
                        p = cCommonSQL.EquipmentName(conn, s_id, false);
                    }
                    else
                    {
                        p = newdr["plassering"].ToString();
                    }
                }
            }
            catch (cDBException jtdb)
            {
                s_result = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return p;
        }
        #endregion GetLocation

        #region GetNextVerdinr
        /// <summary>
        /// Returns the next verdinr for a measurement object.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_tilst">t160tilstander.objectid for the condition forwarded to the method</param>
        /// <returns>Numeric next verdinr for the condition.</returns>
        public static int GetNextVerdinr(cDBConn conn, string s_tilst)
        {
            string s_return = "OK";
            int p = 0;
            try
            {
                if (s_tilst.Length > 0)
                {
                    s_return = conn.GetInteger("select max(verdinr) from t161tilstander_verdi where tilst_objectid = " + s_tilst, ref p);
                    if (s_return != "OK")
                    {
                        throw new cDBException(s_return);
                    }
                    p++;
                }
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {

            }
            return p;
        }
        #endregion GetNextVerdinr

        #region CheckValue
        /// <summary>
        /// Check a value if it is above or below any limits.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_tilst">t160tilstander.objectid for the condition to test</param>
        /// <param name="s_val">Value to check for</param>
        /// <returns>"OK" if check is ok, else "OVERLIMIT"</returns>
        public static string CheckValue(cDBConn conn, string s_tilst, string s_val)
        {
            string s_result = "OK";
            string p = "OK";
            try
            {
                if (s_tilst.Length > 0)
                {
                    string s_from = "t160tilstander";
                    DataSet ds = new DataSet();
                    s_result = conn.GetDataSet(ref ds, s_from, "select paramnr, siste_verdi, ovre_verdi, nedre_verdi from t160tilstander where objectid = " + s_tilst);
                    if (s_result != "OK")
                    {
                        throw new cDBException(s_result);
                    }
                    if (ds.Tables[0].Rows.Count == 1)
                    {
                        try
                        {
                            if (s_val != null && s_val.Length > 0)
                            {
                                float f2;
                                float f3;
                                float f1 = Convert.ToSingle(s_val);
                                if (Convert.ToInt32(ds.Tables[0].Rows[0]["paramnr"]) > 0)
                                {
                                    if (ds.Tables[0].Rows[0]["ovre_verdi"].ToString().Length > 0)
                                    {
                                        f2 = Convert.ToSingle(ds.Tables[0].Rows[0]["ovre_verdi"]);
                                        if (cFunctions.CondIncludeLike == "J")
                                        {
                                            if (f1 >= f2)
                                            {
                                                p = "OVERLIMIT";
                                            }
                                        }
                                        else
                                        {
                                            if (f1 > f2)
                                            {
                                                p = "OVERLIMIT";
                                            }
                                        }
                                    }
                                    if (ds.Tables[0].Rows[0]["nedre_verdi"].ToString().Length > 0)
                                    {
                                        f3 = Convert.ToSingle(ds.Tables[0].Rows[0]["nedre_verdi"]);
                                        if (cFunctions.CondIncludeLike == "J")
                                        {
                                            if (f1 <= f3)
                                            {
                                                p = "OVERLIMIT";
                                            }
                                        }
                                        else
                                        {
                                            if (f1 < f3)
                                            {
                                                p = "OVERLIMIT";
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (cDBException jtdb)
            {
                s_result = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return p;
        }
        #endregion CheckValue

        #region GetValueText

        //16.12.2016 - Added for t161 values.
        /// <summary>
        /// Get the unit for the condition from the database.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_tilst">T160tilstander.objectid to match</param>
        /// <returns>The unit of the condition, else the unit of the parameter.</returns>
        public static string GetValueUnit(cDBConn conn, string s_tilst)
        {
            string enhet = "";
            string s = conn.GetText("select nvl(t.benevning, p.benevning) from " +
            "t159tilstandsparam p, t160tilstander t where t.objectid = " + s_tilst + " and " +
            "p.paramnr = t.paramnr", ref enhet);
            return enhet;
        }

        /// <summary>
        /// Get the unit value from the database.
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="dr">DataRow to match for the value, can be a t160 or t161 row.</param>
        /// <returns>The unit for the condition as a string or emty if no unit is available.</returns>
        public static string GetValueUnit(cDBConn conn, DataRow dr)
        {
            //16.12.2016 - Added for t161 values.
            if (dr.Table.TableName.ToLower().IndexOf("t160tilstander") > -1)
            {
                //t160
                string s_tilst = cFunctions.ObjectIdToString(dr["objectid"]);
                string enhet = "";
                string s = conn.GetText("select p.benevning from t159tilstandsparam p, t160tilstander t where t.objectid = "
                + s_tilst + " and p.paramnr = t.paramnr", ref enhet);
                return enhet;
            }
            else if (dr.Table.TableName.ToLower().IndexOf("t161tilstander_verdi") > -1)
            {
                //t161
                if (dr.Table.Columns.Contains("tilst_objectid"))
                {
                    return GetValueUnit(conn, cFunctions.ObjectIdToString(dr["tilst_objectid"]));
                }
                else
                {
                    return "";
                }
            }
            else if (dr.Table.TableName.ToLower().IndexOf("t246js_tilstander") > -1)
            {
                //t246
                if (dr.Table.Columns.Contains("tilst_objectid"))
                {
                    return GetValueUnit(conn, cFunctions.ObjectIdToString(dr["tilst_objectid"]));
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }

        }

        /// <summary>
        /// Get the textual representation of the value from the database, used for TilstText columns,
        /// etc. comparing and getting value for a datarow from t160tilstander..
        /// </summary>
        /// <param name="conn">Valid DBconnection</param>
        /// <param name="s_tilst">T160tilstander.objectid to match</param>
        /// <param name="s_verdi">T160tilstander.verdi - numeric value to check for</param>
        /// <param name="s_verditekst">T160tilstander.verdi_tekst - text value to check for</param>
        /// <param name="s_limit">
        /// Value "O", "N", "D", "S" or "V". Leave empty for value of verdi field.
        /// </param>
        /// <returns>The numeric representation of the value from the database or the text. "" if not valid.</returns>
        public static string GetValueText(cDBConn conn, string s_tilst, string s_verdi, string s_verditekst, string s_limit)
        {
            string s_return = "OK";
            string p = "";
            try
            {
                if (s_tilst.Length > 0)
                {
                    //15.01.2019 - Major change for SX-18607 - t160tilstander.siste_verdi
                    //  is now in numeric format ONLY!
                    string s_where = "";
                    string s_typecond = cCondition.GetCondType(conn, s_tilst);
                    string s_unit = "";
                    if (s_typecond == "D")
                    {
                        //Forwarded test value is = Earlier text value.
                        if (s_limit == "O")
                        {
                            s_where = "select mt.beskrivelse_" + cStartData.LangSuffix +
                                ", '' enhet from t158maletype_verdi mt, " +
                                "t159tilstandsparam p, t160tilstander t where mt.maletype = p.maletype " +
                                "and p.paramnr = t.paramnr and t.objectid = " + s_tilst +
                                " and mt.rang = t.ovre_verdi ";
                        }
                        else if (s_limit == "N")
                        {
                            s_where = "select mt.beskrivelse_" + cStartData.LangSuffix +
                                ", '' enhet from t158maletype_verdi mt, " +
                                "t159tilstandsparam p, t160tilstander t where mt.maletype = p.maletype and " +
                                "p.paramnr = t.paramnr and t.objectid = " + s_tilst +
                                " and mt.rang = t.nedre_verdi ";
                        }
                        else if (s_limit == "D")
                        {
                            s_where = "select mt.beskrivelse_" + cStartData.LangSuffix +
                                ", '' enhet from t158maletype_verdi mt, t159tilstandsparam p, t160tilstander t " +
                                "where mt.maletype = p.maletype and p.paramnr = t.paramnr " +
                                "and t.objectid = " + s_tilst + " and mt.rang = t.def_verdi ";
                        }
                        else if (s_limit == "S")
                        {
                            s_where = "select mt.beskrivelse_" + cStartData.LangSuffix +
                                ", '' enhet from t158maletype_verdi mt, " +
                                "t159tilstandsparam p, t160tilstander t where mt.maletype = p.maletype " +
                                "and p.paramnr = t.paramnr and t.objectid = " + s_tilst +
                                " and mt.rang = t.siste_verdi ";
                        }
                        else
                        {
                            p = s_verdi;
                            if (p.Length > 0)
                            {
                                s_where = "select mt.beskrivelse_" + cStartData.LangSuffix +
                                    ", '' enhet from t158maletype_verdi mt, t159tilstandsparam p, " +
                                    "t160tilstander t where mt.maletype = p.maletype and p.paramnr = t.paramnr " +
                                    "and t.objectid = " + s_tilst + " and mt.rang = " + p;
                            }
                        }
                    }
                    else if (s_typecond == "N" || s_typecond == "COUNTER" ||
                    s_typecond == "METER" || s_typecond == "BOLT" ||
                    s_typecond == "NOTBOLT")
                    {
                        if (s_typecond == "N")
                        {
                            conn.GetText("select p.benevning from t159tilstandsparam p, t160tilstander t " +
                                "where p.paramnr = t.paramnr and t.objectid = " + s_tilst, ref s_unit);
                        }
                        if (s_limit == "O")
                        {
                            s_where = "select ovre_verdi, benevning from t160tilstander where objectid = " + s_tilst;
                        }
                        else if (s_limit == "N")
                        {
                            s_where = "select nedre_verdi, benevning from t160tilstander where objectid = " + s_tilst;
                        }
                        else if (s_limit == "D")
                        {
                            s_where = "select def_verdi, benevning from t160tilstander where objectid = " + s_tilst;
                        }
                        else if (s_limit == "S")
                        {
                            s_where = "select siste_verdi, benevning from t160tilstander where objectid = " + s_tilst;
                        }
                        else
                        {
                            p = s_verdi;
                        }
                    }
                    else
                    {
                        if (s_limit == "O") { p = ""; }
                        else if (s_limit == "N") { p = ""; }
                        else if (s_limit == "S") { p = ""; }
                        else { p = s_verditekst; }
                    }

                    if (s_where.Length > 0)
                    {
                        DataSet ds = new DataSet();
                        s_return = conn.GetDataSet(ref ds, "t158maletype_verdi", s_where);
                        if (s_return != "OK")
                        {
                            throw new cDBException(s_return);
                        }
                        if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            p = ds.Tables[0].Rows[0][0].ToString();
                            if (ds.Tables[0].Rows[0][1].ToString().Length > 0)
                            {
                                s_unit = ds.Tables[0].Rows[0][1].ToString();
                            }
                        }
                    }

                    if (s_unit.Length > 0 && p.Length > 0)
                    {
                        p = p + " " + s_unit;
                    }
                }
            }
            catch (cDBException jtdb)
            {
                s_return = jtdb.JTMessage;
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            finally
            {
            }
            return p;
        }
        #endregion GetValueText

        #endregion static
    }
}
