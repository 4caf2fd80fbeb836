using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using FDVLib;

using CommonLibraries.DatabaseManager;
using FDVUserMessage;

namespace FDVSQL
{
    /// <summary>
    /// Klasse for tilstandsfunksjoner
    /// </summary>
	public class cCondition : cObject
	{
		/// <summary>
		/// konstruktør
		/// </summary>
		/// <param name="conn">Aktiv databaseforbindelse</param>
		public cCondition(DatabaseHandler conn)
		{
			activeconn = conn;
			i_objectlevel = 1;
			GetObjectConfig("T", 1);
			CreateDataSet();
		}
		
        /// <summary>
		/// konstruktør
		/// </summary>
		/// <param name="conn">Aktiv databaseforbindelse</param>
        /// <param name="s_cond">Objectid for tilstand som skal hentes</param>
		public cCondition(DatabaseHandler conn, string s_cond)
		{
			activeconn = conn;
            if (ds_object == null) { CreateDataSet(); }
			GetData(s_cond);			
		}

        #region ----- property setting/getting -----

        /// Verdditilordning mellom databasens tilstand og objekt egenskapen
        #region Feltdefinisjoner

        // Tilhørende paramnr for avlesninger som importeres
        private string s_paramnr = "";
        /// <summary>
        /// Parameternr for målepunktet som blir importert
        /// </summary>
        public string ParamNr
        {
            get
            {
                return s_paramnr;
            }
            set
            {
                s_paramnr = value;
            }
        }

        // Betinger om avlesninger skal være med ved henting av data
        private bool b_details = true;
        public bool DetailsUsed
        {
            get
            {
                return b_details;
            }
            set
            {
                b_details = value;
            }
        }
        #endregion

        #endregion ------------

        #region --------- measuring --------

        /// <summary>
        /// fjerner importert datasett
        /// </summary>
        /// <returns>OK eller feilmelding</returns>
        public string RemoveImportDS()
        {
            string s_Retur = "OK";
            try
            {
                // importing all data to DataTable
                ds_object.Tables.Remove(cStartData.GetJTParameter("DefaultWoorkSheet"));
            }
            catch (DatabaseException ex)
            {
                s_Retur = ex.Message;
            }
            catch (Exception ex)
            {
                s_Retur = ex.Message;
            }
            return s_Retur;
        }
        /// <summary>
        /// sjekker import file for columns
        /// </summary>
        /// <param name="s_typetoimport">tekst som beskriver data som skal importeres</param>
        /// <param name="dt_import">data table med imported data</param>
        /// <returns>OK eller feilmelding</returns>
        public string CheckForColumns(string s_typetoimport, DataTable dt_import)
        {
            string s_Retur = "OK";
            try
            {
                // vi sjekker for tag og date

                bool b_iscolTag = false;
                bool b_iscolDATE = false;
                bool b_iscolX = false;
                bool b_iscolY = false;
                bool b_iscolZ = false;
                bool b_iscolValue = false;


                // looping throw the dataset, file
                string TAG = "Tag";
                string DATE = "Date";
                string X = "X";
                string Y = "Y";
                string Z = "Z";
                string VALUE = "value";

                for (int i = 0; i < dt_import.Columns.Count; i++)
                {
                    string s_colName = dt_import.Columns[i].ColumnName;
                    if (s_colName.ToUpper() == TAG.ToUpper())
                    {
                        b_iscolTag = true;
                    }
                    if (s_colName.ToUpper() == DATE.ToUpper())
                    {
                        b_iscolDATE = true;
                    }
                    // sjekk avhenger av om verditype bolt eller ikke
                    if (s_typetoimport == "-5")
                    {
                        if (s_colName.ToUpper() == X.ToUpper())
                        {
                            b_iscolX = true;
                        }
                        if (s_colName.ToUpper() == Y.ToUpper())
                        {
                            b_iscolY = true;
                        }
                        if (s_colName.ToUpper() == Z.ToUpper())
                        {
                            b_iscolZ = true;
                        }
                    }
                    else
                    {
                        if (s_colName.ToUpper() == VALUE.ToUpper())
                        {
                            b_iscolValue = true;
                        }
                    }
                }
                if (!b_iscolTag)
                {
                    throw new Exception(cJTApplicationText.GetUserMessage("CanNotFindColInImpFile") + ": Tag");
                }
                if (!b_iscolDATE)
                {
                    throw new Exception(cJTApplicationText.GetUserMessage("CanNotFindColInImpFile") + ": Date");
                }
                if (s_typetoimport == "-5")
                {
                    if (!b_iscolX)
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("CanNotFindColInImpFile") + ": X");
                    }
                    if (!b_iscolY)
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("CanNotFindColInImpFile") + ": Y");
                    }
                    if (!b_iscolZ)
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("CanNotFindColInImpFile") + ": Z");
                    }
                }
                else
                {
                    if (!b_iscolValue)
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("CanNotFindColInImpFile") + ": Value");
                    }
                }
            }
            catch (DatabaseException ex)
            {
                s_Retur = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_Retur = ex.Message;
            }
            return s_Retur;
        }
        /// <summary>
        /// setter import data til datasett
        /// </summary>
        /// <param name="s_importfile">navn på file som skal importeres</param>
        /// <param name="s_typetoimport">tekst som beskriver data som skal importeres</param>
        /// <param name="s_insert_new_measurepoint">tekst som betrakter om data skal være med i selectio</param>
        /// <param name="s_replace_existing_value">tekst som betrakter om data skal erstatte eksisterende verdier</param>
        /// <param name="dt_excel">datatable med importerte data som returneres</param>
        /// <returns>OK eller feilmelding</returns>
        public string SetImportDS(cNodeType jtnode, string s_importfile, string s_typetoimport, string s_insert_new_measurepoint, string s_replace_existing_value, ref DataTable dt_excel)
        {
            string s_Retur = "OK";
            try
            {
                DataRow drNew;
                DataSet ds_local = new DataSet();

                // importing all data to DataTable
                ds_local = cFunctions.GetDataSetFromExcel(cStartData.GetJTParameter("DefaultWoorkSheet"), s_importfile);


                // add two columns.
                ds_local.Tables[cStartData.GetJTParameter("DefaultWoorkSheet")].Columns.Add(new DataColumn("Comment"));
                ds_local.Tables[cStartData.GetJTParameter("DefaultWoorkSheet")].Columns.Add(new DataColumn("event"));

                DataTable dt_temp = ds_local.Tables[cStartData.GetJTParameter("DefaultWoorkSheet")];

                // kontroll av kolonner
                s_Retur = CheckForColumns(s_typetoimport, dt_temp);
                if (s_Retur != "OK") { throw new Exception(s_Retur); }


                string s_varenr = string.Empty;
                string s_prevmsipoint = string.Empty;
                string s_comment = string.Empty;
                string s_thedate = string.Empty;
                object d_thedate = null;
                string s_comm = string.Empty;
                string s_event = string.Empty;

                bool b_onlyfirstrow = true;
                // rettingtranng der kolonn ikke er utfylt og denne skal arve informasjon
                for (int i = 0; i < dt_temp.Rows.Count; i++)
                {
                    drNew = dt_temp.Rows[i];


                    // logikk for rad tag!
                    s_varenr = drNew["tag"].ToString();
                    s_thedate = drNew["date"].ToString();
                    d_thedate = drNew["date"];
                    if (s_thedate.Length > 10)
                    {
                        s_thedate = s_thedate.Substring(0, s_thedate.IndexOf(" "));
                    }


                    if (s_varenr != null && s_varenr.Trim() != string.Empty)
                    {
                        // lagre i s_prevmsipoint
                        s_prevmsipoint = s_varenr;
                        // markere at er ikke første
                        b_onlyfirstrow = false;
                    }
                    else
                    {
                        // er tom, sjekk for første rad, da det skal være en !
                        if (b_onlyfirstrow)
                        {
                            s_Retur = cJTApplicationText.GetUserMessage("NoFirstTag");
                            throw new Exception(s_Retur);
                        }
                        // sett raden lik foreg
                        drNew["tag"] = s_prevmsipoint;
                        // markere at er ikke første
                        b_onlyfirstrow = false;
                    }

                    // sjekk om det bestemte målepunktet finnes !
                    int c_obj = 0;
                    s_Retur = activeconn.GetInteger("select objectid from t160tilstander where upper(beskrivelse) = upper('" + s_prevmsipoint.Replace("'", "''") + "') and uts_objectid = " + jtnode.NodeCode + " and paramnr = " + s_typetoimport, ref c_obj);
                    if (s_Retur != "OK")
                    {
                        throw new Exception(s_Retur);
                    }

                    if (c_obj != 0)
                    {
                        int i_pregMeaals = 0;
                        if (d_thedate != null && s_thedate.Length > 0)
                        {
                            s_Retur = activeconn.GetInteger("select count(*) from t161tilstander_verdi where tilst_objectid = " + c_obj.ToString()
                                + " and " + isyDBC.isyDateCompare("avlest_dato", Convert.ToDateTime(d_thedate), "="), ref i_pregMeaals);

                            if (s_Retur != "OK")
                            {
                                throw new Exception(s_Retur);
                            }
                        }

                        if (i_pregMeaals > 0)
                        {
                            // present measure exists i.e.
                            if (s_replace_existing_value == "J")
                            {
                                s_comm = cJTApplicationText.GetUserMessage("MeasPointFoundMeasExistsReplace");
                                s_event = "REPLMEASURE";
                            }
                            else
                            {
                                s_comm = cJTApplicationText.GetUserMessage("MeasPointFoundButMeasExists");
                                s_event = "IGNORE";
                            }
                        }
                        else
                        {
                            s_comm = cJTApplicationText.GetUserMessage("MeasPointFoundMeasWillBeAdded");
                            s_event = "ADDMEASURE";
                        }
                    }
                    else
                    {
                        // loggikk for riktig param running!
                        if (s_insert_new_measurepoint == "J")
                        {
                            s_comm = cJTApplicationText.GetUserMessage("MeasPointNotFoundMAndWillBeAdded");
                            s_event = "ADDMEASPOINT";
                        }
                        else
                        {
                            s_comm = cJTApplicationText.GetUserMessage("MeasPointNotFound");
                            s_event = "IGNORE";
                        }
                    }

                    drNew["Comment"] = s_comm;
                    drNew["event"] = s_event;
                }

                // wrapping all data to ds_object dataset, as one table, MemoryImportWS in this case.
                ds_object.Tables.Add(ds_local.Tables[cStartData.GetJTParameter("DefaultWoorkSheet")].Copy());
                dt_excel = ds_local.Tables[cStartData.GetJTParameter("DefaultWoorkSheet")];
            }
            catch (DatabaseException ex)
            {
                s_Retur = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_Retur = ex.Message;
            }
            return s_Retur;
        }


        /// <summary>
        /// Funksjon som legger til nytt målepunkt i datasetet
        /// </summary>
        /// <param name="s_beskrivelse">Tagnavnet som skal evt legges til</param>
        /// <returns>OK eller feilmelding</returns>
        private string InsertOneMeasurePoint(string s_utst_objectid, string s_beskrivelse, int i_paramnr)
	    {
		    string s_Retur="OK";

		    try
		    {
			    if (ds_object == null) {CreateDataSet();}
			    DataTable dt_local = ds_object.Tables["t160tilstander"];
			    DataRow dr_local = dt_local.NewRow();

			    int i_NextNr = 0;
			    s_Retur = activeconn.NextObjectId(ref i_NextNr);
			    if (s_Retur != "OK") {throw new DatabaseException(s_Retur);}

			    dr_local["objectid"] = i_NextNr;
			    dr_local["paramnr"] = i_paramnr;
			    dr_local["uts_objectid"] = s_utst_objectid;
			    dr_local["beskrivelse"] = s_beskrivelse;
			    

			    dt_local.Rows.Add(dr_local);
		    }
            catch (DatabaseException ex)
		    {
                s_Retur = ex.Message;
		    }
		    catch(Exception ex)
		    {
                s_Retur = ex.Message;
		    }
		    return s_Retur;
	    }

        /// <summary>
        /// Funksjon som endrer en avlesning i t161 datasetet
        /// </summary>
        /// <param name="s_tilst_objectid">Forklaringsparam : Id til tagnavnet</param>
        /// <param name="s_avlest_dato">Forklaringsparam : Tidspunkt som tagnavnet målt</param>
        /// <param name="s_verdi">Forklaringsparam : Målt verdi</param>
        /// <param name="s_x">Forklaringsparam : Målt verdi i x plan</param>
        /// <param name="s_y">Forklaringsparam : Målt verdi in y plan</param>
        /// <param name="s_z">Forklaringsparam : Målt verdi in z plan</param>
        /// <param name="s_paramnr">Forklaringsparam : Parameternr for målepunktet</param>
        /// <returns>OK eller feilmelding</returns>
        private string UpdateOneMeasureValue(string s_tilst_objectid, string s_avlest_dato, string s_verdi, string s_x, string s_y, string s_z, string s_paramnr)
        {
            string s_Retur = "OK";

            try
            {
                DataTable dt_local;
                DataRow dr_local;

                string s_tilst_ObjId = string.Empty;
                string s_avlest_Dato = string.Empty;
                bool b_ExitLoop = false;

                // sjekk om datasettet er laget
                if (ds_object == null) { CreateDataSet(); }

                dt_local = ds_object.Tables["t161tilstander_verdi"];

                for (int i = 0; i < dt_local.Rows.Count; i++)
                {
                    dr_local = dt_local.Rows[i];
                    s_tilst_ObjId = dr_local["tilst_objectid"].ToString();
                    s_avlest_Dato = dr_local["avlest_dato"].ToString();
                    if (s_tilst_ObjId == s_tilst_objectid && s_avlest_Dato == s_avlest_dato)
                    {
                        if (s_paramnr == "-5")
                        {
                            if (s_x != null && s_x.Trim() != string.Empty)
                            {
                                dr_local["x_verdi"] = Convert.ToDouble(s_x);
                            }
                            else
                            {
                                dr_local["x_verdi"] = 0;
                            }

                            if (s_y != null && s_y.Trim() != string.Empty)
                            {
                                dr_local["y_verdi"] = Convert.ToDouble(s_y);
                            }
                            else
                            {
                                dr_local["y_verdi"] = 0;
                            }

                            if (s_z != null && s_z.Trim() != string.Empty)
                            {
                                dr_local["z_verdi"] = Convert.ToDouble(s_z);
                            }
                            else
                            {
                                dr_local["z_verdi"] = 0;
                            }
                        }
                        else
                        {
                            // sjekker
                            if (s_verdi != null && s_verdi.Trim() != string.Empty)
                            {
                                dr_local["verdi"] = Convert.ToDouble(s_verdi);
                            }
                            else
                            {
                                dr_local["verdi"] = 0;
                            }
                        }
                        b_ExitLoop = true;
                    }
                    if (b_ExitLoop) { i = dt_local.Rows.Count; }
                }
            }
            catch (DatabaseException ex)
            {
                s_Retur = ex.Message;
            }
            catch (Exception ex)
            {
                s_Retur = ex.Message;
            }
            return s_Retur;
        }

        /// <summary>
        /// Funksjon som legger til ny avlesning i t161 datasetet
        /// </summary>
        /// <param name="s_tilst_objectid">Forklaringsparam : Id til tagnavnet</param>
        /// <param name="s_avlest_dato">Forklaringsparam : Tidspunkt som tagnavnet målt</param>
        /// <param name="s_verdi">Forklaringsparam : Målt verdi</param>
        /// <param name="s_x">Forklaringsparam : Målt verdi i x plan</param>
        /// <param name="s_y">Forklaringsparam : Målt verdi in y plan</param>
        /// <param name="s_z">Forklaringsparam : Målt verdi in z plan</param>
        /// <param name="s_paramnr">Forklaringsparam : Parameternr for målepunktet som skal legges til</param>
        /// <param name="s_verdinr">Forklaringsparam : Iterasjon av denne avlesning. Kommer fra forgående rad.</param>
        /// <returns>OK eller feilmelding</returns>
        private string InsertOneMeasureValue(string s_tilst_objectid, string s_avlest_dato, string s_verdi, string s_x, string s_y, string s_z, string s_paramnr, string s_verdinr)
	    {
		    string s_Retur="OK";

		    try
		    {
			    DataTable dt_local = ds_object.Tables["t161tilstander_verdi"];
			    DataRow dr_local = dt_local.NewRow();

			    dr_local["tilst_objectid"] = s_tilst_objectid;

			    dr_local["avlest_dato"] = s_avlest_dato;
                dr_local["avlest_av"] = cStartData.JTUser;	// brukeren som importerte

                if (s_paramnr == "-5")
                {
                    if (s_x != null && s_x.Trim() != string.Empty)
                    {
                        dr_local["x_verdi"] = Convert.ToDouble(s_x);
                    }
                    else
                    {
                        dr_local["x_verdi"] = 0;
                    }

                    if (s_y != null && s_y.Trim() != string.Empty)
                    {
                        dr_local["y_verdi"] = Convert.ToDouble(s_y);
                    }
                    else
                    {
                        dr_local["y_verdi"] = 0;
                    }

                    if (s_z != null && s_z.Trim() != string.Empty)
                    {
                        dr_local["z_verdi"] = Convert.ToDouble(s_z);
                    }
                    else
                    {
                        dr_local["z_verdi"] = 0;
                    }

                }
                else
                {
                    // sjekker
                    if (s_verdi != null && s_verdi.Trim() != string.Empty)
                    {
                        dr_local["verdi"] = Convert.ToDouble(s_verdi);
                    }
                    else
                    {
                        dr_local["verdi"] = 0;
                    }
                }

			    if (s_verdinr != null && s_verdinr.Trim() != string.Empty)
			    {
				    dr_local["verdinr"] = s_verdinr;
			    }

			    dt_local.Rows.Add(dr_local);
		    }
		    catch (DatabaseException ex)
		    {
			    s_Retur = ex.Message;
		    }
		    catch (Exception ex)
		    {
			    s_Retur = ex.Message;
		    }
		    return s_Retur;
	    }

        /// <summary>
        /// Rutine som fjerner tomme rader og gap i exceldatasetet (dt), inkl posibel
        /// retting i dw dataview
        /// </summary>
        /// <param name="dt">DataTable som skal rettes</param>
        /// <param name="dw">Data View for import dataene som skal retetes</param>
        /// <returns>OK eller feilmelding</returns>
        private string PadAndFilterMeasuringData(ref DataTable dt, ref DataView dw)
        {
            string s_Retur = "OK";
            DataRow dr_local;
            string s_varenr = string.Empty;
            string s_prevmsipoint = string.Empty;
            try
            {
                // rettingtranng der kolonn ikke er utfylt og denne skal arve informasjon
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dr_local = dt.Rows[i];
                    s_varenr = dr_local["tag"].ToString();
                    if (s_varenr != null && s_varenr.Trim() != string.Empty)
                    {
                        // lagre i s_prevmsipoint
                        s_prevmsipoint = s_varenr;
                    }
                    else
                    {
                        // sett raden lik foreg
                        dr_local["tag"] = s_prevmsipoint;
                    }
                }


                // setter sorting etter tag og date
                dt.DefaultView.Sort = "tag, date";
                dw = dt.DefaultView;
            }
            catch (DatabaseException ex)
            {
                s_Retur = ex.Message;
            }
            catch (Exception ex)
            {
                s_Retur = ex.Message;
            }
            return s_Retur;
        }

        /// <summary>
        /// Tømmer tilstand datasettene og henter data for ett målepunkt
        /// </summary>
        /// <param name="s_tilst_objectid">Objectid til målepunktet (t160tilstander)</param>
        private void ReloadMeasurePointData(string s_tilst_objectid)
        {
            // sjekk for å hindre buffer tømming av cond objekt
            if (ds_object.Tables["t161tilstander_verdi"] != null) { ds_object.Tables["t161tilstander_verdi"].Clear(); }
            if (ds_object.Tables["t160tilstander"] != null) { ds_object.Tables["t160tilstander"].Clear(); }
            if (ds_object.Tables["t246js_tilstander"] != null) { ds_object.Tables["t246js_tilstander"].Clear(); }

            GetData(s_tilst_objectid);
        }

        /// <summary>
        /// Funksjon som fører importerte data fra importdataview til buffer
        /// </summary>
        /// <param name="jtnode">Bestemt element av typen cNodeType</param>
        /// <param name="s_paramnr">Parameternr for målepunktet</param>
        /// <returns>OK el feilmelding</returns>
        public string ImportMeasuringData(cNodeType jtnode, string s_paramnr)
        {
            string s_Retur = "OK";
            string s_msipoint = string.Empty;
            string s_prevmsipoint = string.Empty;
            string s_comment = string.Empty;
            int c_NewVerdinr = 0;
            bool b_processError = false;

            try
            {
                // Getting the original DataTable
                DataTable dt_local = ds_object.Tables[cStartData.GetJTParameter("DefaultWoorkSheet")];

                // Padding the our table, if empty rows with previous values.
                // Filter only to capture only rows with accepted events.
                // Display comments after filter.
                DataView dw_filtered = null;
                s_Retur = PadAndFilterMeasuringData(ref dt_local, ref dw_filtered);
                if (s_Retur != "OK") { throw new Exception(s_Retur); }


                // OK da looper vi først og sjekker plass til alle nye målepunkt !
                foreach (DataRowView drv_filtered in dw_filtered)
                {
                    s_comment = drv_filtered["event"].ToString();
                    if (s_comment == "ADDMEASPOINT")
                    {
                        s_msipoint = drv_filtered["tag"].ToString();
                        if (s_prevmsipoint != s_msipoint)
                        {
                            s_Retur = InsertOneMeasurePoint(jtnode.NodeCode, drv_filtered["tag"].ToString(), Convert.ToInt32(s_paramnr));
                            if (s_Retur != "OK") { throw new Exception(s_Retur); }
                            b_processError = true;
                        }
                        s_prevmsipoint = s_msipoint;
                    }
                }
                if (b_processError)
                {
                    s_Retur = Save();
                    if (s_Retur != "OK") { throw new Exception(s_Retur); }
                    b_processError = false;
                }

                // og vi fortsetter med å legge der vi har funnet og behov for dette!
                s_msipoint = string.Empty;
                s_prevmsipoint = string.Empty;
                s_comment = string.Empty;
                int i_tilst_objectid = 0;
                foreach (DataRowView drv_filtered in dw_filtered)
                {
                    s_comment = drv_filtered["event"].ToString();
                    if (s_comment == "ADDMEASURE" || s_comment == "ADDMEASPOINT")
                    {
                        s_msipoint = drv_filtered["tag"].ToString();
                        if (s_msipoint != null && s_msipoint.Trim() != string.Empty)
                        {
                            // sjekk om bestemt msi punkt er funnet i forrige iterasjon.
                            if (s_prevmsipoint != s_msipoint)
                            {
                                // nye tag funnet, hent tilstand objekt
                                s_Retur = activeconn.GetInteger("select objectid from t160tilstander where upper(beskrivelse) = upper('" + s_msipoint.Replace("'", "''") + "') and uts_objectid = " + jtnode.NodeCode + " and paramnr = " + s_paramnr, ref i_tilst_objectid);
                                if (s_Retur != "OK")
                                {
                                    throw new Exception(s_Retur);
                                }
                                if (i_tilst_objectid <= 0)
                                {
                                    // ouops, burde ha funnet denne ! skal  ikke skje, men kjekt med kontroll.
                                    // sendre tilbake feilmelding til formen
                                    s_Retur = cJTApplicationText.GetUserMessage("MeasurePointNotFound");
                                    throw new Exception(s_Retur);
                                }
                                // setter verdinr
                                s_Retur = activeconn.GetInteger("select " + isyDBC.isyNvl("max(verdinr)", "0") + " from t161tilstander_verdi where tilst_objectid = " + i_tilst_objectid.ToString(), ref c_NewVerdinr);
                                if (s_Retur != "OK")
                                {
                                    throw new Exception(s_Retur);
                                }
                                c_NewVerdinr = c_NewVerdinr + 1; // inkrementere med 1, først gang i hver ny iterasjon av tag.
                            }
                            else
                            {
                                c_NewVerdinr = c_NewVerdinr + 1; // inkrementere med 1, de følgende gang i hver ny iterasjon av tag.
                            }

                            // tømmer datasettene og henter med tilstand data som skal redigeres/legges til på
                            ReloadMeasurePointData(i_tilst_objectid.ToString());

                            // setter inn nye data i objektet, dates, values
                            if (s_paramnr == "-5")
                            {
                                s_Retur = InsertOneMeasureValue(i_tilst_objectid.ToString(), drv_filtered["date"].ToString(),
                                    "", drv_filtered["x"].ToString(), drv_filtered["y"].ToString(), drv_filtered["z"].ToString(), s_paramnr, c_NewVerdinr.ToString());
                            }
                            else
                            {
                                s_Retur = InsertOneMeasureValue(i_tilst_objectid.ToString(), drv_filtered["date"].ToString(),
                                    drv_filtered["value"].ToString(), "", "", "", s_paramnr, c_NewVerdinr.ToString());
                            }
                            if (s_Retur != "OK")
                            {
                                throw new Exception(s_Retur);
                            }
                        }
                        s_prevmsipoint = s_msipoint;
                    }
                    else if (s_comment == "REPLMEASURE")
                    {
                        s_msipoint = drv_filtered["tag"].ToString();
                        if (s_msipoint != null && s_msipoint.Trim() != string.Empty)
                        {
                            if (s_prevmsipoint != s_msipoint)
                            {
                                // nye tag funnet, hent tilstand objekt
                                s_Retur = activeconn.GetInteger("select objectid from t160tilstander where upper(beskrivelse) = upper('" + s_msipoint.Replace("'", "''") + "') and uts_objectid = " + jtnode.NodeCode + " and paramnr = " + s_paramnr, ref i_tilst_objectid);
                                if (s_Retur != "OK")
                                {
                                    throw new Exception(s_Retur);
                                }
                                if (i_tilst_objectid <= 0)
                                {
                                    // ouops, burde ha funnet denne ! skal ikke skje, men kjekt med kontroll.
                                    // sendre tilbake feilmelding til formen
                                    s_Retur = cJTApplicationText.GetUserMessage("MeasurePointNotFound");
                                    throw new Exception(s_Retur);
                                }

                            }
                        }

                        if (s_msipoint != null && s_msipoint.Trim() != string.Empty)
                        {
                            // tømmer datasettene og henter med tilstand data som skal redigeres
                            ReloadMeasurePointData(i_tilst_objectid.ToString());

                            // setter inn nye data i objektet, dates, values
                            if (s_paramnr == "-5")
                            {
                                s_Retur = UpdateOneMeasureValue(i_tilst_objectid.ToString(), drv_filtered["date"].ToString(),
                                    "", drv_filtered["x"].ToString(), drv_filtered["y"].ToString(), drv_filtered["z"].ToString(), s_paramnr);
                            }
                            else
                            {
                                s_Retur = UpdateOneMeasureValue(i_tilst_objectid.ToString(), drv_filtered["date"].ToString(),
                                    drv_filtered["value"].ToString(), "", "", "", s_paramnr);
                            }
                            if (s_Retur != "OK")
                            {
                                throw new Exception(s_Retur);
                            }
                        }
                    }

                    // lagring til db
                    if (s_comment != "IGNORE")
                    {
                        s_Retur = Save();
                        if (s_Retur != "OK") { throw new Exception(s_Retur); }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                s_Retur = ex.Message;
            }
            catch (Exception ex)
            {
                s_Retur = ex.Message;
            }
            return s_Retur;
        }
        /// <summary>
        /// rutine for oppdatering av siste verdi og nr i tilstandsobjektene ved sletting av avlesninger
        /// </summary>
        public void UpdateLastValuesAfterDelete()
        {
            try
            {
                int iParam = 0;
                string s_table = "t160tilstander";
                string s_objectid = ds_object.Tables[s_table].Rows[0]["objectid"].ToString();
                string s_Retur = activeconn.GetInteger("select paramnr from t160tilstander where objectid = " + s_objectid, ref iParam);
                if (s_Retur != "OK") { throw new Exception(s_Retur); }
                int iMax = 0;

                s_Retur = activeconn.GetInteger("select verdinr from t161tilstander_verdi where tilst_objectid = " + s_objectid
                    + " and avlest_dato is not null and avlest_dato = "
                    + "(select max(avlest_dato) from t161tilstander_verdi where tilst_objectid = " + s_objectid
                    + " and avlest_dato is not null and (verdi is not null or verdi_tekst is not null"
					+" or x_verdi is not null or y_verdi is not null or z_verdi is not null)) and (verdi is not null or verdi_tekst is not null or x_verdi is not null or y_verdi is not null or z_verdi is not null) order by avlest_dato desc", ref iMax);
			    if (s_Retur != "OK")
			    {
				    throw new Exception(s_Retur);
			    }

                DataSet ds_loc = new DataSet();

                // hvis mer enn null avlesning, så skal verdiene oppdateres !
                if (iMax > 0)
                {
                    // hente aktuelle avlesning data
                    s_Retur = activeconn.GetDataSet(ds_loc, "t161tilstander_verdi", oRelTables.Select_t161tilstander_verdi
                        + " where tilst_objectid = " + s_objectid
                        + " and verdinr=" + iMax + " order by avlest_dato desc");
                    if (s_Retur != "OK")
                    {
                        throw new DatabaseException(s_Retur);
                    }
                    ds_object.Tables[s_table].Rows[0]["siste_verdinr"] = ds_loc.Tables["t161tilstander_verdi"].Rows[0]["verdinr"];
                    ds_object.Tables[s_table].Rows[0]["siste_verdi"] = ds_loc.Tables["t161tilstander_verdi"].Rows[0]["verdi"];
                    ds_object.Tables[s_table].Rows[0]["siste_x"] = ds_loc.Tables["t161tilstander_verdi"].Rows[0]["x_verdi"]; 
                    ds_object.Tables[s_table].Rows[0]["siste_y"] = ds_loc.Tables["t161tilstander_verdi"].Rows[0]["y_verdi"];
                    ds_object.Tables[s_table].Rows[0]["siste_z"] = ds_loc.Tables["t161tilstander_verdi"].Rows[0]["z_verdi"];
                    ds_object.Tables[s_table].Rows[0]["siste_dato"] = ds_loc.Tables["t161tilstander_verdi"].Rows[0]["avlest_dato"];
                }
                else
                {
                    ds_object.Tables[s_table].Rows[0]["siste_verdinr"] = System.DBNull.Value;
                    ds_object.Tables[s_table].Rows[0]["siste_verdi"] = System.DBNull.Value;
                    ds_object.Tables[s_table].Rows[0]["siste_x"] = System.DBNull.Value;
                    ds_object.Tables[s_table].Rows[0]["siste_y"] = System.DBNull.Value;
                    ds_object.Tables[s_table].Rows[0]["siste_z"] = System.DBNull.Value;
                    ds_object.Tables[s_table].Rows[0]["siste_dato"] = System.DBNull.Value;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// rutine for oppdatering av siste verdi og nr i tilstandsobjektene
        /// bruker dato og ikke verdinr som i sikensen kan være annerledes !
        /// </summary>
        /// <param name="s_obj">objectid for tilstand t/m var denne først</param>
        /// <param name="s_verdinr">verdinr som settes i tilstandsobjektene</param>
		/// <param name="s_value">numerisk verdi for denne avlesningen</param>
		/// <param name="s_Xvalue">x lok for denne avlesningen</param>
		/// <param name="s_Yvalue">y lok for denne avlesningen</param>
		/// <param name="s_Zvalue">z lok for denne avlesningen</param>
		/// <param name="d_date">dato for denne avlesningen</param>
		public void UpdateLastValues(string s_obj, string s_verdinr, string s_value, string s_Xvalue, string s_Yvalue, string s_Zvalue, DateTime d_date)
		{
			try
			{				          
				int iParam = 0;
				string s_latest = string.Empty;
				string s_table = "t160tilstander";
				DataSet ds_loc = new DataSet();
				string s_Retur = activeconn.GetInteger("select paramnr from t160tilstander where objectid = " + s_obj, ref iParam);
				if (s_Retur != "OK")
				{
					throw new Exception(s_Retur);
				}
                // Hvis bolt lokasjonsverdi
                if (iParam == -5)
				{
                    s_Retur = activeconn.GetDataSet(ds_loc, "t161tilstander_verdi", "select avlest_dato, verdinr from t161tilstander_verdi where tilst_objectid = " + s_obj + " and avlest_dato = (select max(avlest_dato) from t161tilstander_verdi where tilst_objectid = " + s_obj + ")");
					if (s_Retur != "OK")
					{
						throw new Exception(s_Retur);
					}
					if (ds_loc.Tables["t161tilstander_verdi"].Rows.Count > 0)
					{
						s_latest = ds_loc.Tables["t161tilstander_verdi"].Rows[0]["avlest_dato"].ToString();
						if (ds_loc.Tables["t161tilstander_verdi"].Rows[0]["verdinr"].ToString() != s_verdinr)
						{
							try
							{
								if (Convert.ToDateTime(s_latest) <= d_date)
								{
									ds_object.Tables[s_table].Rows[0]["siste_x"] = s_Xvalue;
                            		ds_object.Tables[s_table].Rows[0]["siste_y"] = s_Yvalue;
                            		ds_object.Tables[s_table].Rows[0]["siste_z"] = s_Zvalue;
                            		ds_object.Tables[s_table].Rows[0]["siste_dato"] = d_date;
									ds_object.Tables[s_table].Rows[0]["siste_verdinr"] = s_verdinr;
								}
							}
							catch
							{
							}
						}
						else
						{
							try
							{
								if (Convert.ToDateTime(s_latest) <= d_date)
								{
									ds_object.Tables[s_table].Rows[0]["siste_x"] = s_Xvalue;
                            		ds_object.Tables[s_table].Rows[0]["siste_y"] = s_Yvalue;
                            		ds_object.Tables[s_table].Rows[0]["siste_z"] = s_Zvalue;
                            		ds_object.Tables[s_table].Rows[0]["siste_dato"] = d_date;
								}
			    				//Siste avlesning er en avlesning som er rettet
								else
								{
									s_Retur = activeconn.GetDataSet(ds_loc, "t161", "select x_verdi, y_verdi, z_verdi, avlest_dato, verdinr from t161tilstander_verdi where tilst_objectid = " + s_obj + " and verdinr <> " + s_verdinr + " and avlest_dato = (select max(avlest_dato) from t161tilstander_verdi where tilst_objectid = " + s_obj + " and verdinr <> " + s_verdinr + ")");
									if (s_Retur != "OK")
									{
										throw new Exception(s_Retur);
									}
									if (ds_loc.Tables["t161"].Rows.Count > 0)
									{
										ds_object.Tables[s_table].Rows[0]["siste_x"] = ds_loc.Tables["t161"].Rows[0]["x_verdi"].ToString();
                            			ds_object.Tables[s_table].Rows[0]["siste_y"] = ds_loc.Tables["t161"].Rows[0]["y_verdi"].ToString();
                            			ds_object.Tables[s_table].Rows[0]["siste_z"] = ds_loc.Tables["t161"].Rows[0]["z_verdi"].ToString();
                            			ds_object.Tables[s_table].Rows[0]["siste_dato"] = ds_loc.Tables["t161"].Rows[0]["avlest_dato"].ToString();
									}
								}
							}
							catch
							{
							}
						}
					}
					else
					{
						ds_object.Tables[s_table].Rows[0]["siste_x"] = s_Xvalue;
                        ds_object.Tables[s_table].Rows[0]["siste_y"] = s_Yvalue;
                        ds_object.Tables[s_table].Rows[0]["siste_z"] = s_Zvalue;
                        ds_object.Tables[s_table].Rows[0]["siste_dato"] = d_date;
						ds_object.Tables[s_table].Rows[0]["siste_verdinr"] = s_verdinr;
					}
				}
				else
				{
					if (ds_object.Tables[s_table].Rows[0]["siste_verdinr"].ToString().Length > 0)
					{
						if (ds_object.Tables[s_table].Rows[0]["siste_verdi"].ToString().Length > 0)
						{
							if (ds_object.Tables[s_table].Rows[0]["siste_dato"].ToString().Length > 0)
							{
								if (ds_object.Tables[s_table].Rows[0]["siste_verdinr"].ToString() == s_verdinr)
								{
									ds_object.Tables[s_table].Rows[0]["siste_verdinr"] = s_verdinr;
									ds_object.Tables[s_table].Rows[0]["siste_verdi"] = s_value;
									ds_object.Tables[s_table].Rows[0]["siste_dato"] = d_date;
								}
								else if (Convert.ToDateTime(ds_object.Tables[s_table].Rows[0]["siste_dato"]) <= d_date)
								{
									ds_object.Tables[s_table].Rows[0]["siste_verdinr"] = s_verdinr;
									ds_object.Tables[s_table].Rows[0]["siste_verdi"] = s_value;
									ds_object.Tables[s_table].Rows[0]["siste_dato"] = d_date;
								}
							}
							else
							{
								ds_object.Tables[s_table].Rows[0]["siste_verdinr"] = s_verdinr;
								ds_object.Tables[s_table].Rows[0]["siste_verdi"] = s_value;
								ds_object.Tables[s_table].Rows[0]["siste_dato"] = d_date;
							}
						}
						else
						{
							ds_object.Tables[s_table].Rows[0]["siste_verdinr"] = s_verdinr;
							ds_object.Tables[s_table].Rows[0]["siste_verdi"] = s_value;
							ds_object.Tables[s_table].Rows[0]["siste_dato"] = d_date;
						}
					}
					else
					{
						ds_object.Tables[s_table].Rows[0]["siste_verdinr"] = s_verdinr;
						ds_object.Tables[s_table].Rows[0]["siste_verdi"] = s_value;
						ds_object.Tables[s_table].Rows[0]["siste_dato"] = d_date;
					}
				}
			}
			catch
			{
			}
		}

        #endregion -----------

        #region ------ data -------

        /// <summary>
		/// Oppretter nytt dataset for objektet
		/// </summary>
		protected override void CreateDataSet()
		{
			try
			{
				if (ds_object == null){ds_object = new DataSet();}
				oRelTables = new cRelTables(activeconn);
                oRelTables.t160tilstander_DataSet(ref ds_object, "t160tilstander");
                oRelTables.t161tilstander_verdi_DataSet(ref ds_object, "t161tilstander_verdi");
                oRelTables.t246js_tilstander_DataSet(ref ds_object, "t246js_tilstander");
				DataTable dt1 = ds_object.Tables["t160tilstander"];

				DataRelation rel;
                rel = new DataRelation("rel_t161tilstander_verdi", dt1.Columns["objectid"], ds_object.Tables["t161tilstander_verdi"].Columns["tilst_objectid"]);
				ds_object.Relations.Add(rel);
				rel = null;

                rel = new DataRelation("rel_t246js_tilstander", dt1.Columns["objectid"], ds_object.Tables["t246js_tilstander"].Columns["tilst_objectid"]);
				ds_object.Relations.Add(rel);
				rel = null;
			}
			catch(Exception)
			{ds_object = null;}			
		}

        /// <summary>
        /// Refresher listen med måleavlesninger i objektet
        /// </summary>
        public void RefreshReadingList()
        {
            string s_Retur = "OK";
            try
            {
                // Fjerne gammelt datasett
                ds_object.Tables["t161tilstander_verdi"].Rows.Clear();

                // Hente nye data til datasettet
                s_Retur = activeconn.GetDataSet(ds_object, "t161tilstander_verdi", oRelTables.Select_t161tilstander_verdi + " where tilst_objectid = " + sobjectid
                    + " and avlest_dato is not null and (verdi is not null or verdi_tekst is not null"
					+" or x_verdi is not null or y_verdi is not null or z_verdi is not null)");
                if (s_Retur != "OK")
                {
                    throw new DatabaseException(s_Retur);
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }

        /// <summary>
        /// Trekker data for objektet i datasettet
        /// </summary>
        /// <param name="s_nodecode">Objectid til aktuelt objekt</param>
        public override void GetData(string s_nodecode)
        {
            string sRetur = "OK";
            try
            {
                sobjectid = s_nodecode;
                if (ObjectTableName == null || ObjectTableName.Trim() == string.Empty)
                {
                    // default hvis ikke satt
                    ObjectTableName = "t160tilstander";
                }

                // trekke data til tilstander
                sRetur = activeconn.GetDataSet(ds_object, "t160tilstander", cRelTables.Select_t160tilstander + " where objectid = " + s_nodecode);
                if (sRetur != "OK")
                {
                    throw new DatabaseException(sRetur);
                }

                // trekke data til avlesninger
                sRetur = activeconn.GetDataSet(ds_object, "t161tilstander_verdi", oRelTables.Select_t161tilstander_verdi 
                    + " where tilst_objectid = " + s_nodecode
					+ " and avlest_dato is not null and (verdi is not null or verdi_tekst is not null"
					+" or x_verdi is not null or y_verdi is not null or z_verdi is not null) order by avlest_dato desc");
                if (sRetur != "OK")
                {
                    throw new DatabaseException(sRetur);
                }

                // trekke data til js avlesninger
                sRetur = activeconn.GetDataSet(ds_object, "t246js_tilstander", oRelTables.Select_t246js_tilstander 
                    + " where tilst_objectid = " + s_nodecode);
                if (sRetur != "OK")
                {
                    throw new DatabaseException(sRetur);
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }

        /// <summary>
        /// metode for å bestemme om tilstand skal slettes fra utstyr
        /// </summary>
        /// <param name="bDelFromEquip">boolean som avgjør om tilstand skal slettes fra utstyr</param>
        public void DeleteFromEquipment(bool bDelFromEquip)
        {
            oRelTables.DeleteDPFromEquipment = bDelFromEquip;
        }

        /// <summary>
        /// Lagre endringer i objektet til database
        /// </summary>
        /// <returns>OK eller feilmelding</returns>
        public override string Save()
        {
            string sRetur = "OK"; // default i boklig sammenheng
            string[] sSaveErrors = { ".", ".", ".", ".", "." };
            try
            {
                if (ObjectTableName == null || ObjectTableName.Trim() == string.Empty)
                {
                    // default hvis ikke satt
                    ObjectTableName = "t160tilstander";
                }
                DataTable dt_local = ds_object.Tables[ObjectTableName];
                DataTable dt_loc_verdi = null;
                if (b_details)
                {
                    dt_loc_verdi = ds_object.Tables["t161tilstander_verdi"];
                }

                // delte rader
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    sRetur = oRelTables.Save_t160tilstander_delete(ref ds_object, false);
                    if (sRetur != "OK")
                    {
                        throw new DatabaseException(sRetur);
                    }
                    if (b_details)
                    {
                        sRetur = oRelTables.Save_t161tilstander_verdi_delete(ref ds_object);
                        if (sRetur != "OK")
                        {
                            throw new DatabaseException(sRetur);
                        }
                    }
                    // siste verdiene må evt oppdateres! hv ikke avlesning skal slettes.
                    UpdateLastValuesAfterDelete();
                }
                // endrede rader
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    sRetur = oRelTables.Save_t160tilstander_update(ref ds_object);
                    if (sRetur != "OK")
                    {
                        throw new DatabaseException(sRetur);
                    }
                    if (b_details)
                    {
                        sRetur = oRelTables.Save_t161tilstander_verdi_update(ref ds_object, DateTime.Now);
                        if (sRetur != "OK")
                        {
                            throw new DatabaseException(sRetur);
                        }
                    }
                }
                // nye rader
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    DataRow dr_local;
                    for (int i = 0; i < dt_local.Rows.Count; i++)
                    {
                        dr_local = dt_local.Rows[i];
                        // nye rader
                        if (dr_local.RowState == DataRowState.Added)
                        {
                            if (dr_local["uts_objectid"].ToString().Length == 0) { dr_local["uts_objectid"] = 0; }
                            if (dr_local["paramnr"].ToString().Length == 0 && s_paramnr.Length > 0) { dr_local["paramnr"] = s_paramnr; }

                            // må sette objectid selv
                            if (dr_local["objectid"].ToString().Length == 0)
                            {
                                int i_objectid = 0;
                                sRetur = activeconn.NextObjectId(ref i_objectid);
                                if (sRetur != "OK")
                                {
                                    throw new DatabaseException(sRetur);
                                }
                                dr_local["objectid"] = i_objectid;
                            }
                        }
                    }
                    sRetur = oRelTables.Save_t160tilstander_insert(ref ds_object, "");
                    if (sRetur != "OK")
                    {
                        throw new DatabaseException(sRetur);
                    }
                    if (b_details)
                    {
                        sRetur = oRelTables.Save_t161tilstander_verdi_insert(ref ds_object, "", DateTime.Now);
                        if (sRetur != "OK")
                        {
                            throw new DatabaseException(sRetur);
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                sRetur = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return sRetur;
        }
		
		/// <summary>
		/// Endrer et nyopprettet objekts egenskaper, verdier satt til fornuftige verdier
		/// avhengig av koteori som objektet ligger i
		/// </summary>
		/// <param name="sParent">Paramaternr i db</param>
        /// <param name="scat">Kategori</param>
        /// <param name="call_node">Nodeobjektet mot t160tilstander objektet</param>
		public override void NewObject(string sParent, string scat, cNodeType call_node)
		{
			string s_Retur = "OK";
			try
			{
				if (ds_object == null){CreateDataSet();}
				DataTable dt_local = ds_object.Tables["t160tilstander"];
				DataRow dr_local = dt_local.NewRow();
				dr_local["paramnr"] = sParent;
				if (sParent != "0")
				{
					DataSet ds_loc = new DataSet();
					s_Retur = activeconn.GetDataSet(ds_loc, "t159tilstandsparam", "select def_verdi, nedre_verdi, ovre_verdi, aksjon from t159tilstandsparam where paramnr = " + sParent);
					if (s_Retur != "OK")
					{
						throw new DatabaseException(s_Retur);
					}
					if (ds_loc.Tables[0].Rows.Count > 0)
					{
						dr_local["def_verdi"] = ds_loc.Tables[0].Rows[0]["def_verdi"];
						dr_local["nedre_verdi"] = ds_loc.Tables[0].Rows[0]["nedre_verdi"];
						dr_local["ovre_verdi"] = ds_loc.Tables[0].Rows[0]["ovre_verdi"];
						dr_local["aksjon"] = ds_loc.Tables[0].Rows[0]["aksjon"];
					}
				}
				dt_local.Rows.Add(dr_local);
			}
			catch(DatabaseException)
			{
			}
			catch(Exception)
			{
			}
		}
        /// to delete all the measure points
        public string DeleteValues()
        {
            string Retur = "OK";
            try
            {
                foreach (DataRow dr_loc in ds_object.Tables["t161tilstander_verdi"].Rows)
                {
                    dr_loc.Delete();
                }
            }
        catch (DatabaseException ex)
            {
                Retur = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return Retur;
        }

        /// <summary>
        /// Oppretter ny rad for gitt kategori; ingen handling for tilstander
        /// </summary>
        /// <returns>OK</returns>
        public string CreateNewRow(ref DataSet ds_obj, ArrayList al_nodes, string s_obj, string s_table, string s_cat, string s_var, string s_list_type)
        {
            string s_Retur = "OK";
            return s_Retur;
        }

        #endregion ------

        #region ---- support routines ----- (mestly static)

        /// <summary>
		/// Kopierer tilstandet og alle verdier (maringer og avlesninger) og legges til på nytt utstyr nev
		/// </summary>
		/// <param name="s_newcondid">  Id til den nyopprettede tilstand</param>
		/// <param name="s_newequip">  verdi som betemmer til hvilken utstyr som skal returneres (for å endre uts objekt id). Hvis forskjellig fra ""</param>
		/// <returns>OK eller feilmelding</returns>
		public string CopyCondition(ref string s_newcondid, string s_newequip)
		{
			string s_Retur = "OK";
			try
			{
				// først: oppslag for å verifisere om tilstanden skal kopieres til nytt utstyr nev
                string s_origutst = ds_object.Tables["t160tilstander"].Rows[0]["uts_objectid"].ToString();
				bool b_usenewequip = false;
                // trenger intet endre i ds_object før insert for å utføre til nytt utstyr
                // objektet for å hente paramnr som i nytt utstyr må verifiseres
                if (s_origutst != s_newequip)
                {
                    b_usenewequip = true;
                }

				cCondition oCond = new cCondition(activeconn);

				// trenger kun å kopiere tilstand (i appen bør aldri være mer enn en tilstand (paramnr) til et utstyr
				foreach (DataTable dt_loc in ds_object.Tables)
				{
					if (dt_loc.TableName.ToLower() == "t160tilstander" & b_usenewequip)
					{
						// nytt utstyr for tilstand
						foreach (DataRow dr_loc in dt_loc.Rows)
						{
							DataRow drnew = oCond.DSObject.Tables[dt_loc.TableName].NewRow();
							foreach (DataColumn dcol in dt_loc.Columns)
							{
								if (dcol.ColumnName.ToLower() != "objectid")
								{
									if (dcol.ColumnName.ToLower() == "uts_objectid")
									{
										drnew[dcol.ColumnName] = s_newequip;
									}
									else
									{
										drnew[dcol.ColumnName] = dr_loc[dcol.ColumnName];
									}
								}
							}
							oCond.DSObject.Tables[dt_loc.TableName].Rows.Add(drnew);
						}
					}
				}
				s_Retur = oCond.Save();
				if (s_Retur != "OK")
				{
					throw new DatabaseException(s_Retur);
				}
				s_newcondid = oCond.ObjectID;
			}
            catch (DatabaseException ex)
            {
				s_Retur = ex.DatabaseMessage;
            }
			catch(Exception ex)
			{
				s_Retur = ex.Message;
			}
			return s_Retur;
		}

        /// <summary>
        /// finner utstyr objectid for tilstandsobjekt
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_tilstobj">Objectid som skal hentes informasjon for</param>
        /// <returns>Objectid til utstyr det gjelder</returns>
        public static string GetEquipId(DatabaseHandler conn, string s_tilstobj)
        {
            string sRetur = "OK";
            string sUtstObj = "0";
            try
            {
                string sTable = "t160tilstander";
                DataSet ds = new DataSet();
                sRetur = conn.GetDataSet(ds, sTable, "select uts_objectid from t160tilstander where objectid = " + s_tilstobj);
                if (sRetur != "OK")
                {
                    throw new DatabaseException(sRetur);
                }
                if (ds.Tables[0].Rows.Count == 1)
                {
                    sUtstObj = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (DatabaseException ex)
            {
                sRetur = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return sUtstObj;
        }
		/// <summary>
        /// finner tilstandens aksjon
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_tilstobj">Objectid som skal hentes informasjon for</param>
        /// <returns>Tilstandens aksjon</returns>
		public static string GetAction(DatabaseHandler conn, string s_tilstobj)
		{
			string sRetur = "OK";
            string s_Action = "0";
            try
            {
                DataSet ds = new DataSet();
                sRetur = conn.GetDataSet(ds, "t160tilstander", "select aksjon from t160tilstander where objectid = " + s_tilstobj);
                if (sRetur != "OK")
                {
                    throw new DatabaseException(sRetur);
                }
                if (ds.Tables[0].Rows.Count == 1)
                {
                    s_Action = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (DatabaseException ex)
            {
                sRetur = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
			return s_Action;
		}

        /// <summary>
        /// finner plassering (hele navnet) til objektet
        /// eller åpholdssted dersom ikke tilknyttet utstyr.
        /// Trekker tilstandet ved å bruke tilstobjectid
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_tilstobj">Objectid som skal hentes informasjon for</param>
        /// <returns>Utstyrets fullpathname. Eller åpholdssted hvis ikke utstyr satt tilknyttning til</returns>
        public static string GetLocation(DatabaseHandler conn, string s_tilstobj)
        {
            return GetLocation(conn, null, false, s_tilstobj);
        }

        /// <summary>
        /// finner plassering (hele navnet) til objektet
        /// eller åpholdssted dersom ikke tilknyttet utstyr
        /// Trekker tilstandet ved å bruke tilstobjectid dersom b_getcond = true 
        /// ellers bruke indata fra datarow som er spesifisert
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="dr">DataRow objektet som skal verifiseres</param>
        /// <param name="b_getcond">Bestemmere om tilsatnden tilknyttet dataraden skal hentes eller ikke</param>
        /// <returns>Utstyrets fullpathname. Eller åpholdssted hvis ikke utstyr knyttet til</returns>
        public static string GetLocation(DatabaseHandler conn, DataRow dr, bool b_getcond)
        {
            return GetLocation(conn, dr, b_getcond, null);
        }

		/// <summary>
        /// finner plassering (hele navnet) til objektet
        /// eller åpholdssted dersom ikke tilknyttet utstyr
        /// Trekker tilstandet ved å bruke tilstobjectid dersom b_getcond = true 
        /// ellers bruke indata fra datarow som er spesifisert
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="dr">DataRow objektet som skal verifiseres</param>
        /// <param name="b_getcond">Bestemmere om tilsatnden tilknyttet dataraden skal hentes eller ikke</param>
        /// <param name="s_tilstobj">Objectid som skal hentes informasjon for</param>
        /// <returns>Utstyrets fullpathname. Eller åpholdssted hvis ikke utstyr knyttet til</returns>
        public static string GetLocation(DatabaseHandler conn, DataRow dr, bool b_getcond, string s_tilstobj)
        {
            string sRetur = "OK";
            string sLocation = "";
            try
            {
                DataRow drUts = null;
                if (b_getcond || (s_tilstobj != null && s_tilstobj.Length > 0))
                {
                    DataSet ds = new DataSet();
                    string s_cond = "";
                    if (s_tilstobj != null && s_tilstobj.Length > 0)
                    {
                        s_cond = s_tilstobj;
                    }
                    else if (dr != null)
                    {
                        s_cond = cFunctions.ObjectIdToString(dr["tilst_objectid"]);
                    }
                    sRetur = conn.GetDataSet(ds, "t160tilstander", "select * from t160tilstander where objectid = " + s_cond);
                    if (sRetur != "OK")
                    {
                        throw new DatabaseException(sRetur);
                    }
                    if (ds.Tables[0].Rows.Count == 1) { drUts = ds.Tables[0].Rows[0]; }
                }
                else
                {
                    drUts = dr;
                }
                if (drUts != null)
                {
                    // for å forhindre endringer som slår ut feil!
                    string sUtstOb = cFunctions.ObjectIdToString(drUts["uts_objectid"]);
                    if (sUtstOb.Length > 0 && sUtstOb != "0")
                    {
                        ISYParentObject opar = new ISYParentObject(drUts, false);
                        sLocation = opar.FullPathName;
                    }
                    else
                    {
                        sLocation = drUts["plassering"].ToString();
                    }
                }
            }
            catch (DatabaseException ex)
            {
                sRetur = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return sLocation;
        }
		/// <summary>
        /// Næe på kode som beskriver om måleparameteren er en vanlig måler
        /// nei, vanligst modul perparetert til spesiell næe anvendelse
        /// </summary>
        /// <param name="conn">aktiv database tilknytning</param>
        /// <param name="s_paramnr">paramnr som skal undersøkes</param>
        /// <returns>kode som beskriver om måleparameteren er en vanlig måler</returns>
		public static string GetCondTypeName(DatabaseHandler conn, string s_paramnr)
		{
			int iParamNr;
			try
            {
                iParamNr = cFunctions.ObjectIdToInt(s_paramnr);
            }
            catch
            {
                iParamNr = 0;
            }
			if (iParamNr == -1) {return cJTApplicationText.GetUserMessage("TypeCounter");}
			if (iParamNr == -2) {return cJTApplicationText.GetUserMessage("TypeMeter");}
			if (iParamNr == -3) {return cJTApplicationText.GetUserMessage("TypeCheck");}
			if (iParamNr == -4) {return cJTApplicationText.GetUserMessage("TypeLeak");}
			if (iParamNr == -5) {return cJTApplicationText.GetUserMessage("TypeDisfigure");}
			if (iParamNr == -6) {return cJTApplicationText.GetUserMessage("TypeWater");}
            if (iParamNr == -7) { return cJTApplicationText.GetUserMessage("TypeRainfall"); }
            if (iParamNr == -8) { return cJTApplicationText.GetUserMessage("TypePore"); } 

            string sRetur = "OK";

			string sCondDesc = cJTApplicationText.GetUserMessage("TypeCondition");

            try
            {
                string sTyp = "";
                sRetur = conn.GetText("select m.verditype from t157maletype m, "
					+ "t159tilstandsparam p where p.maletype = m.maletype and p.paramnr = " + s_paramnr, ref sTyp);
				if (sRetur != "OK")
				{
					throw new DatabaseException(sRetur);
				}
				if (sTyp == "C")
				{
					sCondDesc = cJTApplicationText.GetUserMessage("TILSTAND_C");
				}
				else if (sTyp == "N")
				{
					sCondDesc = cJTApplicationText.GetUserMessage("TILSTAND_N");
				}
				else if (sTyp == "D")
				{
					sCondDesc = cJTApplicationText.GetUserMessage("TILSTAND_D");
				}
            }
            catch (DatabaseException ex)
            {
                sRetur = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return sCondDesc;
        }

        /// <summary>
        /// finner beskrivelsen til tilstanden som tilordnet tilstandsobjectid
        /// hvis denne er null eller lik '' hentes den til den gitte parameteren.
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_tilst">objectid til tilstand</param>
        /// <param name="b_update">bestemmer om meldingen som bruker har skrevet skal være den gitte tilstandsnavn(beskrivelse)</param>
        /// <param name="newvalue">som denne kan være av ulik type integer og string</param>
        /// <returns>Navnet til tilstanden som er med t/m funksjonskallet (kode - beskrivelse)</returns>
        public static string GetCondName(DatabaseHandler conn, string s_tilst, bool b_update)
        {
            return GetCondName(conn, s_tilst, b_update, null);
        }

        public static string GetCondName(DatabaseHandler conn, string s_tilst, bool b_update, object newvalue)
        {
            string sRetur = "OK";
            string sCondName = "";
            try
            {
                if (b_update)
                {
                    cCondition oCondition = new cCondition(conn, s_tilst);
                    oCondition.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = newvalue.ToString();
                    oCondition.Save();
                    oCondition.Dispose();
                }
                if (s_tilst.Length > 0)
                {
                    // kode og beskrivelse i t160 tilstander først
                    sRetur = conn.GetText("select " + isyDBC.isyNvl("kode", "''") + " || ' - ' || "
						+ isyDBC.isyNvl("beskrivelse", "''") + " from t160tilstander where objectid = " + s_tilst, ref sCondName);
                    if (sRetur != "OK") { throw new DatabaseException(sRetur); }
                    if (sCondName.Length == 0 || sCondName == "NOTVALID" || sCondName == " - ")
                    {
                        // ellers beskrivelsen i t159 paramnr
                        sRetur = conn.GetText("select p.beskrivelse_" + cStartData.LangSuffix + " from t159tilstandsparam p, " 
							+ "t160tilstander t where t.objectid = " + s_tilst + " and p.paramnr = t.paramnr and p.paramnr <> -3", ref sCondName);
                        if (sRetur != "OK") { throw new DatabaseException(sRetur); }
                        if (sCondName == "NOTVALID")
                        {
                            sCondName = "";
                        }
                    }
                    // fjerner start kun hvis den er lenger enn 3
                    if (sCondName.IndexOf(" - ") == 0 && sCondName.Length > 3)
                    {
                        sCondName = sCondName.Substring(3);
                    }
                }
            }
            catch (DatabaseException ex)
            {
                sRetur = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return sCondName;
        }
        /// <summary>
        /// finner navnet til tilstanmsparameteren som tilhører parameteren tilstandsobjectid
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_param">tilstanden parameter</param>
        /// <returns>beskrivelsen til denne</returns>
        public static string GetCondParamName(DatabaseHandler conn, string s_param)
        {
            string sRetur = "OK";
            string sCondName = "";
            try
            {
                sRetur = conn.GetText("select beskrivelse_" + cStartData.LangSuffix + " from t159tilstandsparam "
					+ " where paramnr = " + s_param, ref sCondName);
                if (sRetur != "OK") { throw new DatabaseException(sRetur); }
                if (sCondName == "NOTVALID")
                {
                    sCondName = "";
                }
            }
            catch (DatabaseException ex)
            {
                sRetur = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return sCondName;
        }

		/// <summary>
        /// finner beskrivelsen til tilstanden som tilordnet tilstandsobjectid
        /// hvis denne er null eller lik '' hentes den til den gitte parameteren.
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_tilst">objectid til tilstand</param>
        /// <param name="b_update">bestemmer om meldingen som bruker har skrevet skal være den gitte tilstandsnavn(beskrivelse)</param>
        /// <param name="newvalue">som denne kan være av ulik type integer og string</param>
		/// <param name="s_table">tabellen som skal oppdateres</param>
        /// <returns>Navnet til tilstanden som er med t/m funksjonskallet</returns>
		public static string GetCondNameDP(DatabaseHandler conn, string s_tilst, bool b_update, object newvalue, string s_table)
		{
			string sRetur = "OK";
			string sCondName = "";
			try
			{
				if (b_update)
				{
					cCondition oCondition = new cCondition(conn, s_tilst);
					oCondition.DSObject.Tables[s_table].Rows[0]["beskrivelse"] = newvalue.ToString();
					oCondition.Save();
					oCondition.Dispose();
				}
				if (s_tilst.Length > 0)
				{
					// kode og beskrivelse i t160 tilstander først
					sRetur = conn.GetText("select " + isyDBC.isyNvl("beskrivelse", "''") + " from " 
						+ "t160tilstander where objectid = " + s_tilst, ref sCondName);
					if (sRetur != "OK"){throw new DatabaseException(sRetur);}
					if (sCondName.Length == 0 || sCondName == "NOTVALID")
					{
						// ellers beskrivelsen i t159 paramnr
						sRetur = conn.GetText("select p.beskrivelse_" + cStartData.LangSuffix + " from " 
							+ "t159tilstandsparam p, t160tilstander t where t.objectid = " 
							+ s_tilst + " and p.paramnr = t.paramnr", ref sCondName);
						if (sRetur != "OK"){throw new DatabaseException(sRetur);}
						if (sCondName == "NOTVALID")
						{
							sCondName = "";
						}
					}
				}
			}
			catch(DatabaseException ex)
			{
				sRetur = ex.DatabaseMessage;
			}
			catch(Exception ex)
			{
				cUserMessage.ExceptionHandling(ex);
			}
			return sCondName;
		}

		/// <summary>
        /// finner tilstandens type oppslag i t157maletype
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_tilst">Objectid til tilstandet som oppslaget skal gjelde for</param>
        /// <returns>String M (målere), C (checking), D (med discrtete verdier)</returns>
		public static string GetCondType(DatabaseHandler conn, string s_tilst)
		{
			int iParamNr = 0;
			return GetCondType(conn, s_tilst, ref iParamNr);
		}

        /// <summary>
        /// finner tilstandens type oppslag i t157maletype
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_tilst">Objectid til tilstandet som oppslaget skal gjelde for</param>
        /// <param name="i_paramnr">Tilstand param i aktuelt tilstand</param>
        /// <returns>String M (målere), C (checking), D (med discrtete verdier</returns>
		public static string GetCondType(DatabaseHandler conn, string s_tilst, ref int i_paramnr)
		{
			string sRetur = "OK";
			string sRetVal = "";
			try
			{
				int iParamNr = 0;
				string s_table = "t160tilstander";
				string sSql = "";
				if (i_paramnr == 0)
				{
					sRetur = conn.GetInteger("select paramnr from t160tilstander where objectid = " + s_tilst, ref iParamNr);
					if (sRetur != "OK")
					{
						throw new DatabaseException(sRetur);
					}
					sSql = "select v.verditype, p.paramnr from t157maletype v, " 
						+ "t159tilstandsparam p, t160tilstander t where v.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = " + s_tilst;
				}
				else
				{
					iParamNr = i_paramnr;
					sSql = "select v.verditype, p.paramnr from t157maletype v, " 
						+ "t159tilstandsparam p where v.maletype = p.maletype and p.paramnr = " + i_paramnr.ToString();
				}
				DataSet ds_loc = new DataSet();
				sRetur = conn.GetDataSet(ds_loc, s_table, sSql);
				if (sRetur != "OK")
				{
					throw new DatabaseException(sRetur);
				}
				if (ds_loc.Tables[0].Rows.Count == 1)
				{
					i_paramnr = Convert.ToInt32(ds_loc.Tables[0].Rows[0][1]);
					if (i_paramnr == -1)
					{
						// teller
						sRetVal = "COUNTER";
					}
					else if (i_paramnr == -2)
					{
						// måler
						sRetVal = "METER";
					}
					else if (i_paramnr == -4 || i_paramnr == -6 
                            || i_paramnr == -7 || i_paramnr == -8)
					{
						// sjekk av utstyr
						sRetVal = "NOTBOLT";
					}
					else if (i_paramnr == -5)
					{
						// bolt
						sRetVal = "BOLT";
					}
					else
					{
						sRetVal = ds_loc.Tables[0].Rows[0][0].ToString();
					}
				}
			}
			catch(DatabaseException ex)
			{
				sRetur = ex.DatabaseMessage;
			}
			catch(Exception ex)
			{
				cUserMessage.ExceptionHandling(ex);
			}
			return sRetVal;
		}


        /// <summary>
        /// aktuell grid i listmodusen
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_tilst">objectid til tilstandsobjektet som er utgangspunkt for oppslaget</param>
        /// <returns>navnet på 
        ///  C = TILST_AVL3, 
        /// M = TILST_AVL2, 
        /// D =  TILST_AVL1, 
        /// M4 = bolt TILST_AVL4,
        /// N4 = notbolt TILST_AVL5</returns>
        public static string GetListGridName(DatabaseHandler conn, string s_tilst)
        {
            string sRetur = "";
            try
            {
                // hent tilstandstype først
                string s_CondType = cCondition.GetCondType(conn, s_tilst);

                if (s_CondType == "COUNTER")
                {
                    sRetur = "TILST_AVL2";
                }
                else if (s_CondType == "METER")
                {
                    sRetur = "TILST_AVL2";
                }
                else if (s_CondType == "BOLT")
                {
                    // bolt
                    sRetur = "TILST_AVL4";
                }
                else if (s_CondType == "NOTBOLT")
                {
                    // notbolt
                    sRetur = "TILST_AVL5";
                }
                else if (s_CondType == "D")
                {
                    sRetur = "TILST_AVL1";
                }
                else if (s_CondType == "N")
                {
                    sRetur = "TILST_AVL2";
                }
                else if (s_CondType == "C")
                {
                    sRetur = "TILST_AVL3";
                }
            }
            catch (DatabaseException ex)
            {
                string mymess = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }

            return sRetur;
        }
		/// <summary>
        /// finner defaultverdien til tilstanden som tilordnet tilstandsobjectid
        /// og returnerer denne.
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_tilst">objectid til tilstand</param>
        /// <returns>Defaultverdi som en double(float i sql)</returns>
        public static double GetDefaultValue(DatabaseHandler conn, string s_tilst)
        {
            string sRetur = "OK";
            // ingen feilmelding returnerers, default returnerer 0
            double dVal = 0;
            try
            {
                // selecten returnerer en rad max
                DataSet ds_loc = new DataSet();
				sRetur = conn.GetDataSet(ds_loc, "t160tilstander", "select t.def_verdi as t_def_verdi, p.def_verdi as p_def_verdi, p.paramnr from " 
					+ "t159tilstandsparam p, " 
					+ "t160tilstander t where p.paramnr = t.paramnr and t.objectid = " + s_tilst);
                if (sRetur != "OK")
                {
                    throw new DatabaseException(sRetur);
                }
                if (ds_loc.Tables[0].Rows.Count == 1)
                {
                    string sTemp = "";
                    // t160 siste
                    if (ds_loc.Tables[0].Rows[0]["t_def_verdi"].ToString().Length > 0)
                    {
                        sTemp = ds_loc.Tables[0].Rows[0]["t_def_verdi"].ToString();
                    }
                    else if (ds_loc.Tables[0].Rows[0]["p_def_verdi"].ToString().Length > 0)
                    {
                        sTemp = ds_loc.Tables[0].Rows[0]["p_def_verdi"].ToString();
                    }
                    if (sTemp.Length > 0)
                    {
                        try
                        {
                            dVal = Convert.ToDouble(sTemp);
                        }
                        catch
                        {
                            dVal = 0;
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                sRetur = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return dVal;
        }
        /// <summary>
        /// finner tilstandsparamnr til tilstanden som tilordnet tilstandsobjectid
        /// og returnerer denne.
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_tilst">objectid til tilstand</param>
        /// <returns>Tilstandsparamnr som en string</returns>
        public static string GetParamNr(DatabaseHandler conn, string s_tilst)
        {
            string sRetur = "OK";
            string sRetVal = "";
            try
            {
                DataSet ds_loc = new DataSet();
                sRetur = conn.GetDataSet(ds_loc, "t160tilstander", "select paramnr from t160tilstander where objectid = " + s_tilst);
                if (sRetur != "OK")
                {
                    throw new DatabaseException(sRetur);
                }
                if (ds_loc.Tables[0].Rows.Count == 1)
                {
                    sRetVal = ds_loc.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (DatabaseException ex)
            {
                sRetur = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return sRetVal;
        }
        /// <summary>
        /// finner tilstandsobjectid til tilstandsparamnr og utstyrsobjectid
        /// og returnerer denne.
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_uts">objectid til utstyret</param>
        /// <param name="s_param">paramnr til tilstanden</param>
        /// <returns>Tilstandsobjectid som en string</returns>
        public static string GetCondFromEqPar(DatabaseHandler conn, string s_uts, string s_param)
        {
            string sRetur = "OK";
            string sRetVal = "";
            try
            {
                DataSet ds_loc = new DataSet();
                sRetur = conn.GetDataSet(ds_loc, "t160tilstander", "select objectid from t160tilstander where uts_objectid = " + s_uts + " and paramnr = " + s_param);
                if (sRetur != "OK")
                {
                    throw new DatabaseException(sRetur);
                }
                if (ds_loc.Tables[0].Rows.Count == 1)
                {
                    sRetVal = ds_loc.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (DatabaseException ex)
            {
                sRetur = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return sRetVal;
        }
        /// <summary>
        /// finner benevning til tilstanden som tilordnet tilstandsobjectid
        /// hvis denne er null eller lik '' hentes den til den gitte parameteren.
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_tilst">objectid til tilstand</param>
        /// <returns>Benevning til tilstanden</returns>
        public static string GetUnit(DatabaseHandler conn, string s_tilst)
        {
            string sRetur = "OK";
            string sUnitName = "";
            try
            {
                sRetur = conn.GetText("select p.benevning from t159tilstandsparam p, "
					+ "t160tilstander t where p.paramnr = t.paramnr and t.objectid = " + s_tilst, ref sUnitName);
                if (sRetur != "OK")
                {
                    throw new DatabaseException(sRetur);
                }
            }
            catch (DatabaseException ex)
            {
                sRetur = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return sUnitName;
        }
		/// <summary>
        /// finner neste verdinr til tilstanden som tilordnet tilstandsobjectid
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_tilst">objectid til tilstand</param>
        /// <returns>Verdien som skal brukes i neste avlesning som en int</returns>
        public static int GetNextVerdinr(DatabaseHandler conn, string s_tilst)
        {
            string sRetur = "OK";
            int iRetVal = 0;
            try
            {
                if (s_tilst.Length > 0)
                {
                    sRetur = conn.GetInteger("select max(verdinr) from t161tilstander_verdi where tilst_objectid = " + s_tilst, ref iRetVal);
                    if (sRetur != "OK")
                    {
                        throw new DatabaseException(sRetur);
                    }
                    iRetVal = iRetVal + 1;
                }
            }
            catch (DatabaseException ex)
            {
                sRetur = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return iRetVal;
        }

        /// <summary>
        /// sjekker om input verdi er utenfor normalområdet for tilstanden som er angitt
        /// i objectid
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_tilst">objectid til tilstand</param>
        /// <param name="s_val">input tallverdi som skal verifieres</param>
        /// <returns>OVERLIMIT eller OK hvis innenfor</returns>
        public static string CheckValue(DatabaseHandler conn, string s_tilst, string s_val)
        {
            string sRetur = "OK";
            string sResult = "OK";
            try
            {
                if (s_tilst.Length > 0)
                {
                    string s_table = "t160tilstander";
                    DataSet ds_loc = new DataSet();
                    sRetur = conn.GetDataSet(ds_loc, s_table, "select paramnr, siste_verdi, ovre_verdi, nedre_verdi from t160tilstander where objectid = " + s_tilst);
                    if (sRetur != "OK")
                    {
                        throw new DatabaseException(sRetur);
                    }
                    if (ds_loc.Tables[0].Rows.Count == 1)
                    {
                        try
                        {
                            if (s_val != null && s_val.Length > 0)
                            {
                                // utanfor intervler tester

                                float sval = Convert.ToSingle(s_val);
                                if (Convert.ToInt32(ds_loc.Tables[0].Rows[0]["paramnr"]) > 0)
                                {
                                    float ovre;
                                    float nedre;
                                    if (ds_loc.Tables[0].Rows[0]["ovre_verdi"].ToString().Length > 0)
                                    {
                                        ovre = Convert.ToSingle(ds_loc.Tables[0].Rows[0]["ovre_verdi"]);
                                        if (cFunctions.CondIncludeLike == "J")
                                        {
                                            if (sval >= ovre)
                                            {
                                                sResult = "OVERLIMIT";
                                            }
                                        }
                                        else if (sval > ovre)
                                        {
                                            sResult = "OVERLIMIT";
                                        }
                                    }
                                    if (ds_loc.Tables[0].Rows[0]["nedre_verdi"].ToString().Length > 0)
                                    {
                                        nedre = Convert.ToSingle(ds_loc.Tables[0].Rows[0]["nedre_verdi"]);
                                        if (cFunctions.CondIncludeLike == "J")
                                        {
                                            if (sval <= nedre)
                                            {
                                                sResult = "OVERLIMIT";
                                            }
                                        }
                                        else if (sval < nedre)
                                        {
                                            sResult = "OVERLIMIT";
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
            catch (DatabaseException ex)
            {
                sRetur = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return sResult;
        }
		/// <summary>
        /// returnerer tilstandens unit for overføring som parameter til navn og kode parameter i func GetValueText
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_tilst">objectid som beskriver tilstandet (enten null eller verdi) med denne input</param>
        /// <returns>Enehten til denne tilstanden som string</returns>
		public static string GetValueUnit(DatabaseHandler conn, string s_tilst)
		{
			string sRet = "";
			conn.GetText("select " + isyDBC.isyNvl("t.benevning", "p.benevning") + " from " 
				+ "t159tilstandsparam p, t160tilstander t where t.objectid = " + s_tilst + " and p.paramnr = t.paramnr", ref sRet);
			return sRet;
		}

        /// <summary>
        /// returnerer tilstandens unit for overføring som parameter til navn og kode parameter i func GetValueText
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="dr">Objektet som beskriver tilstandet (enten null eller verdi) med denne input</param>
        /// <returns>Enehten til denne tilstanden som string</returns>
		public static string GetValueUnit(DatabaseHandler conn, DataRow dr)
		{
			// verdi kan inngås t160 og t161 delvis t159
			if (dr.Table.TableName.ToLower().IndexOf("t160tilstander") > -1)
			{
				string sCond = cFunctions.ObjectIdToString(dr["objectid"]);
				string sRet = "";
				conn.GetText("select p.benevning from " 
					+ "t159tilstandsparam p, t160tilstander t where t.objectid = " + sCond + " and p.paramnr = t.paramnr", ref sRet);
				return sRet;
			}
			else if (dr.Table.TableName.ToLower().IndexOf("t161tilstander_verdi") > -1)
			{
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
        /// onververteringsrutine for historiske tilstander
        /// bruker her en akse basert på o, l og n (øvre, siste (last), nedre)
        /// som bestemmer hvilken av verdiene i t165js_oparesult som skal konventeres til navn, kode og beskrivelse
        /// hvis ingen av aksene leveres, så returneres siste verdi i testverditype felt.
        /// default tilstand er C som returnerer målingeneverdi
        /// For målinger vil tilstandsobjektet i t160tilstander trekkes i databasen med improsessering av tilstand i metoden
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="dr">Objektet som beskriver tilstandet (enten null eller verdi) med denne input</param>
        /// <returns>Den konverterte som string</returns>
        public static string GetValueText(DatabaseHandler conn, DataRow dr)
        {
            return GetValueText(conn, dr, "");
        }
		/// <summary>
        /// onververteringsrutine for historiske tilstander
        /// s_limit bestemmer hvilken av verdiene som skal returneres.
        /// 
		/// Hvis ikke input limit er ''
        /// O = øvre verdi t160
        /// N = nedre verdi t160
        /// D = default verdi t160
        /// S = siste verdi t160
        /// C = siste avlesnings kommentar t161
        /// ellers verdi og verdi_tekst i raden.
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="dr">Objektet som beskriver tilstandet (enten null eller verdi) med denne input</param>
        /// <param name="s_limit">Bestemmer hvilken av verdiene som skal verifiseres, ved å sende inn en string med:
        /// O Øvre, N Nedre, D Default, S siste, C siste kommentar, '' En verdi som fins i t161 verdibuffer</param>
        /// <returns>Den konverterte som string</returns>
		public static string GetValueText(DatabaseHandler conn, DataRow dr, string s_limit)
		{
			// verdi kan inngås t160 og t161
			if (dr.Table.TableName.ToLower().IndexOf("t160tilstander") > -1)
			{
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
					// sjekk for kolonnen
					if (dr.Table.Columns.Contains("siste_verdinr"))
					{
                        // merk! siste_verdi kan være tom
                        string s_lastnr = dr["siste_verdinr"].ToString();
						if (s_lastnr != null && s_lastnr.Trim() != string.Empty)
						{
							// hente aktuell verditeksttilstand
							return GetReadingComment(conn, cFunctions.ObjectIdToInt(dr["objectid"]), Convert.ToInt16(dr["siste_verdinr"]));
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
				else
				{
					return GetValueText(conn, cFunctions.ObjectIdToString(dr["objectid"]), dr["verdi"].ToString(), dr["verdi_tekst"].ToString(), s_limit);
				}
			}
			else if (dr.Table.TableName.ToLower().IndexOf("t246js_tilstander") > -1)
			{
                // js tilstand
                // Merk returner bare JS tilstanden !
				return GetValueText(conn,cFunctions.ObjectIdToString(dr["tilst_objectid"]), "", "", s_limit);
			}
			else if (dr.Table.TableName.ToLower().IndexOf("t161tilstander_verdi") > -1 || dr.Table.TableName.ToLower().IndexOf("tils_avlesninger") > -1)
			{
                // for bestemt instans i formular var siste_avlesninger aktuelt.

				// avlesning, samme som tilstand unntatt at avlesingen vil være inneholdt som den avleste verdi
				if (dr.Table.Columns.Contains("tilst_objectid") && dr.Table.Columns.Contains("verdi") && dr.Table.Columns.Contains("verdi_tekst"))
				{
					return GetValueText(conn, cFunctions.ObjectIdToString(dr["tilst_objectid"]), dr["verdi"].ToString(), dr["verdi_tekst"].ToString(), s_limit);
				}
				else if (dr.Table.Columns.Contains("tilst_objectid"))
				{
					// JS tilstand returnerer uansett !
					return GetValueText(conn, cFunctions.ObjectIdToString(dr["tilst_objectid"]), "", "", s_limit);
				}
				else
				{
					return "";
				}
			}
			else
			{
				// JS tilstand returnerer uansett !
				if (dr.Table.Columns.Contains("tilst_objectid"))
				{
					return GetValueText(conn, cFunctions.ObjectIdToString(dr["tilst_objectid"]), "", "", s_limit);
				}
			}
			return "";
		}

        /// <summary>
        /// konverterer en verdi for tilstanden til tekst, evt med benevning
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_tilst">objectid til tilstand</param>
        /// <param name="s_verdi">numerisk verdi som tekst</param>
        /// <param name="s_verditekst">verditekst for avlesningen</param>
        /// <param name="s_limit">O Øvre, N Nedre, D Default, S siste, ellers verdien som er sendt inn</param>
        /// <returns>Den konverterte som string</returns>
        public static string GetValueText(DatabaseHandler conn, string s_tilst, string s_verdi, string s_verditekst, string s_limit)
        {
            string sRetur = "OK";
            string sRetVal = "";
            try
            {
                if (s_tilst.Length > 0)
                {
                    string sSql = "";
                    string s_CondType = GetCondType(conn, s_tilst);
                    string sUnit = "";
                    if (s_CondType == "D")
                    {
                        // diskrete verdier slås opp i t158maletype_verdi
                        string sSelect = "select mt.beskrivelse_" + cStartData.LangSuffix + ", '' enhet from t158maletype_verdi mt, t159tilstandsparam p, t160tilstander t"
                            + " where mt.maletype = p.maletype and p.paramnr = t.paramnr and t.objectid = " + s_tilst;
                        if (s_limit == "O")
                        {
                            sSql = sSelect + " and mt.rang = t.ovre_verdi ";
                        }
                        else if (s_limit == "N")
                        {
                            sSql = sSelect + " and mt.rang = t.nedre_verdi ";
                        }
                        else if (s_limit == "D")
                        {
                            sSql = sSelect + " and mt.rang = t.def_verdi ";
                        }
                        else if (s_limit == "S")
                        {
                            sSql = sSelect + " and mt.rang = t.siste_verdi ";
                        }
                        else
                        {
                            sRetVal = s_verdi;
                            if (sRetVal.Length > 0)
                            {
                                sSql = sSelect + " and mt.rang = " + sRetVal;
                            }
                        }
                    }
                    else if (s_CondType == "N" || s_CondType == "COUNTER" || s_CondType == "METER" || s_CondType == "BOLT" || s_CondType == "NOTBOLT")
                    {
                        // numeriske verdier med benevning
                        if (s_CondType == "N")
                        {
                            conn.GetText("select p.benevning from t159tilstandsparam p, t160tilstander t where p.paramnr = t.paramnr and t.objectid = " + s_tilst, ref sUnit);
                        }
                        if (s_limit == "O")
                        {
                            sSql = "select ovre_verdi, benevning from t160tilstander where objectid = " + s_tilst;
                        }
                        else if (s_limit == "N")
                        {
                            sSql = "select nedre_verdi, benevning from t160tilstander where objectid = " + s_tilst;
                        }
                        else if (s_limit == "D")
                        {
                            sSql = "select def_verdi, benevning from t160tilstander where objectid = " + s_tilst;
                        }
                        else if (s_limit == "S")
                        {
                            sSql = "select siste_verdi, benevning from t160tilstander where objectid = " + s_tilst;
                        }
                        else
                        {
                            sRetVal = s_verdi;
                        }
                    }
                    else if (s_limit == "O" || s_limit == "N" || s_limit == "S")
                    {
                        sRetVal = "";
                    }
                    else
                    {
                        // tekstverdi
                        sRetVal = s_verditekst;
                    }

                    if (sSql.Length > 0)
                    {
                        DataSet ds_loc = new DataSet();
                        sRetur = conn.GetDataSet(ds_loc, "t158maletype_verdi", sSql);
                        if (sRetur != "OK")
                        {
                            throw new DatabaseException(sRetur);
                        }
                        if (ds_loc.Tables.Count > 0 && ds_loc.Tables[0].Rows.Count > 0)
                        {
                            sRetVal = ds_loc.Tables[0].Rows[0][0].ToString();
                            if (ds_loc.Tables[0].Rows[0][1].ToString().Length > 0)
                            {
                                sUnit = ds_loc.Tables[0].Rows[0][1].ToString();
                            }
                        }
                    }
                    if (sUnit.Length > 0 && sRetVal.Length > 0)
                    {
                        sRetVal = sRetVal + " " + sUnit;
                    }
                }
            }
            catch (DatabaseException ex)
            {
                sRetur = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return sRetVal;
        }

		/// <summary>
		/// rutine som bestemmer tekst som ligger i en spesifisert måling
		/// </summary>
		/// <param name="conn">aktiv db kobling</param>
		/// <param name="i_tilst">tilstandsobject id</param>
		/// <param name="i_verdinr">verdi nr til avlesningen</param>
		/// <returns>internformatert tekst med nr og verdi streng til/ avlesning</returns>
		public static string GetReadingComment(DatabaseHandler conn, int i_tilst, int i_verdinr)
		{
			string sRetur = "OK";
			string sRetVal = "";
			try
			{
				if (i_tilst != 0)
				{
					string sTextVal = "";
					sRetur = conn.GetText("select verdi_tekst from t161tilstander_verdi where tilst_objectid = " + i_tilst + " and verdinr = " + i_verdinr, ref sTextVal);
					if (sRetur != "OK"){throw new DatabaseException(sRetur);}
					if(sTextVal != "NOTVALID"){sRetVal = sTextVal;}
				}
			}
			catch(DatabaseException ex)
			{
				sRetur = ex.DatabaseMessage;
			}
			catch(Exception ex)
			{
				cUserMessage.ExceptionHandling(ex);
			}
			return sRetVal;
		}

        #endregion -----------

        #region -------- others ---------

        /// <summary>
        /// Kopierer tilstandsobjektet inkl alle avlesninger avhengige til utstyr som angitt i oppropet
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_condobj">objectid tilstanen som skal kopieres</param>
        /// <param name="s_utsobj">Utstyret som tilhørigheten skal overføres til</param>
        /// <returns>OK eller feilmelding</returns>
		public static string CopyConditionToEquipment(DatabaseHandler conn, string s_condobj, string s_utsobj)
		{
			string s_Retur = "OK";
            try
            {
                // henter objektet som skal kopieres som cCondition
                cCondition oCond = new cCondition(conn, s_condobj);
                string s_newcond = "";
                // kopierer tilstanden
                s_Retur = oCond.CopyCondition(ref s_newcond, s_utsobj);
                if (s_Retur != "OK")
                {
                    throw new DatabaseException(s_Retur);
                }
                // lagrer objektet som danner grunnlaget for kopieringen
                s_Retur = oCond.Save();
                if (s_Retur != "OK")
                {
                    throw new DatabaseException(s_Retur);
                }
                oCond.Dispose();
            }
            catch (DatabaseException ex)
            {
                s_Retur = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_Retur = ex.Message;
            }
            return s_Retur;
		}
		/// <summary>
        /// Sletter tilstandens avlesninger
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_cond">Objectif til tilstanden</param>
        /// <returns>OK el feilmelding</returns>
		public static string DeleteCondReadings(DatabaseHandler conn, string s_cond)
		{
			string s_Retur = "OK";
			try
			{
                string s_comm = "delete from t161tilstander_verdi where tilst_objectid = " + s_cond;
				conn.NewDeleteCommand(s_comm);
				int i_rows = -1;
				s_Retur = conn.ExecuteDeleteSQL(ref i_rows);
				if (s_Retur != "OK")
				{
					throw new DatabaseException(s_Retur);
				}
                // men slett også JS avlesningene
                int iCount = 0;
                s_Retur = conn.GetInteger("select count(*) from t246js_tilstander where tilst_objectid = " + s_cond, ref iCount);
                if (s_Retur != "OK")
                {
                    throw new DatabaseException(s_Retur);
                }
                if (iCount > 0)
                {
                    s_comm = "delete from t246js_tilstander where tilst_objectid = " + s_cond;
                    conn.NewDeleteCommand(s_comm);
                    i_rows = -1;
                    s_Retur = conn.ExecuteDeleteSQL(ref i_rows);
                    if (s_Retur != "OK")
                    {
                        throw new DatabaseException(s_Retur);
                    }
                }	
			}
			catch(DatabaseException)
			{}
			catch(Exception)
			{}
			return s_Retur;
		}
		/// <summary>
        /// Sjekker om tilstandet har avlesninger og returnerer true hvis dette er tilfellet
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="s_cond">Objectid til tilstanden</param>
        /// <returns>Boelsk verdi som indikerer om tilstandeet har avlesninger som returneres</returns>
		public static bool CondReadingsExists(DatabaseHandler conn, string s_cond)
		{
			string s_Retur = "OK";
			bool b_Retur = false;
			try
			{
				string sComm = "select verdi from t161tilstander_verdi where tilst_objectid = " + s_cond;
				string s_table = "t160tilstander";
				DataSet ds_loc = new DataSet();
				s_Retur = conn.GetDataSet(ds_loc, s_table, sComm);
				if (s_Retur != "OK")
				{
					throw new DatabaseException(s_Retur);
				}
				if (ds_loc.Tables[0].Rows.Count > 0)
				{
					// temp, avlesning
					b_Retur = true;
				}
				else
				{
                    // JS-avlesningene ligger i en egen js_tilstander tabell
                    sComm = "select tilst_objectid from t246js_tilstander where tilst_objectid = " + s_cond;
                    DataSet ds_loc2 = new DataSet();
                    s_Retur = conn.GetDataSet(ds_loc2, "t246js_tilstander", sComm);
                    if (s_Retur != "OK")
                    {
                        throw new DatabaseException(s_Retur);
                    }
                    if (ds_loc2.Tables[0].Rows.Count > 0)
                    {
                        // temp, avlesning
                        b_Retur = true;
                    }
				}
			}
			catch(DatabaseException)
			{}
			catch(Exception)
			{}			
			return b_Retur;
		}

        /// <summary>
        /// Rutine for søke med bestemte parametre i sql text og omgjøre returdatasettet til verdiene som ønkes presentert
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="qry_list">Søkliste med kommandoer som benyttes i avansert søk</param>
        /// <param name="ds">Data settet som returneres som et buffer av resultatet for visning/videre behandling</param>
        /// <returns>OK eller feilmelding</returns>
        public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, ArrayList qry_list)
        {
            string sRetur = "OK"; // default i boklig sammenheng

            try
            {
                string sWhere = BuildAdvancedSearchWhere(qry_list, "T", "T");
                if (sWhere.Length > 0)
                {
                    string sSql = cJTGetDataLists.ReplaceCodeAndName(s_viewcond) + " and t.objectid in (select objectid from " 
						+ "t160tilstander where " + sWhere + ")";
                    sSql = cJTGetDataLists.ReplaceSQLText(conn, sSql, "", "", "", null);
                    sRetur = conn.GetDataSet(ds, "view_t160", sSql);
                    if (sRetur != "OK")
                    {
                        throw new DatabaseException(sRetur);
                    }
                }
            }
            catch (DatabaseException ex)
            {
                sRetur = ex.DatabaseMessage;
            }
            return sRetur;
        }

        /// <summary>
        /// Rutine for søke med enkle søkeparametre i sql text og omgjøre returdatasettet til verdiene som ønkes presentert
        /// </summary>
        /// <param name="conn">Database handler tilknyttning</param>
        /// <param name="ds">Databuffring av søkeresultat for databehandling</param>
        /// <param name="s_value">Likearameter klarert lik '' for lik, 1 for like og 2 er like</param>
        /// <param name="usr_qry">bruger query funksjonalitet</param>
        /// <param name="s_type">Typen som beskriver søke kategorien som skal inngå i where del av søkesettet</param>
        /// <returns>OK eller feilmelding</returns>
        public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, cUserQuery usr_qry, string s_type)
        {
            string sRetur = "OK";
            try
            {
                if (s_value.Length > 0)
                {
                    string sWhere = "";
					// må ha med cond! husk den!
                    sWhere = BuildSimpleSearchWhere(s_value, usr_qry, "T");
                    string s_query = s_viewcond;
                    if (sWhere.Length > 0)
                    {
                        string s_query2 = cJTGetDataLists.ReplaceCodeAndName(s_query) + " and t.objectid in (select objectid from " 
							+ "t160tilstander where " + sWhere + ")";
                        s_query2 = cJTGetDataLists.ReplaceSQLText(conn, s_query2, "", "", "", null);
                        sRetur = conn.GetDataSet(ds, "view_t160", s_query2);
                        if (sRetur != "OK")
                        {
                            throw new DatabaseException(sRetur);
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            return sRetur;
        }
		/// <summary>
        /// denne returnerer select syntax for listefunksjonaliteten ved bruk av å trekke tilstandsobjekt
        /// </summary>
		public static string  s_viewcond = "select case when t.siste_verdi is null then 'Tilstand' when p.nedre_verdi is not null and t.siste_verdi <CondIncludeLike p.nedre_verdi then 'TilstandRed' when p.ovre_verdi is not null and t.siste_verdi >CondIncludeLike p.ovre_verdi then 'TilstandRed' else 'Tilstand' end foldericon, 'T' isykategori, t.objectid isykode,"
			+ " case when t.kode is null then p.beskrivelse_lang else kode || " + isyDBC.isyNvl("beskrivelse", "''") + " end isynavn," 
			+ " case when t.uts_objectid = null then null else (select min(replacetextnavn1) from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 1 and h.k1 = uts.k1 and uts.objid = t.uts_objectid) end as k1,"
			+ " case when t.uts_objectid = null then null else (select min(replacetextnavn2) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 2 and h.k1 = uts.k1 and h.k2 = uts.k2 and uts.objid = t.uts_objectid) end as k2,"
			+ " case when t.uts_objectid = null then null else (select min(replacetextnavn3) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 3 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and uts.objid = t.uts_objectid) end as k3,"
			+ " case when t.uts_objectid = null then null else (select min(replacetextnavn4) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 4 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and uts.objid = t.uts_objectid) end as k4,"
			+ " case when t.uts_objectid = null then null else (select min(replacetextnavn5) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 5 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and uts.objid = t.uts_objectid) end as k5,"
			+ " case when t.uts_objectid = null then null else (select min(replacetextnavn6) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 6 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and uts.objid = t.uts_objectid) end as k6,"
			+ " case when t.uts_objectid = null then null else (select min(replacetextnavn7) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 7 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and uts.objid = t.uts_objectid) end as k7,"
			+ " case when t.uts_objectid = null then null else (select min(replacetextnavn8) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 8 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and uts.objid = t.uts_objectid) end as k8,"
			+ " case when t.uts_objectid = null then null else (select min(replacetextnavn9) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 9 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and uts.objid = t.uts_objectid) end as k9,"
			+ " case when t.uts_objectid = null then null else (select min(replacetextnavnA) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 10 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and h.k10 = uts.k10 and uts.objid = t.uts_objectid) end as k10,"
			+ " case when t.kode is null then p.beskrivelse_lang else kode || " + isyDBC.isyNvl("beskrivelse", "''") + " end tilstandnavn, t.siste_dato,"
			+ " case when t.siste_verdi is null then '' else case when m.verditype ='D' then (select mt.beskrivelse_lang from t158maletype_verdi mt where mt.maletype = m.maletype and mt.rang = t.siste_verdi) else " + isyDBC.isyNumberToString("t.siste_verdi") + " end end siste_tekst, case when t.siste_verdinr is null then '' else (select verdi_tekst from t161tilstander_verdi tv where tv.tilst_objectid = t.objectid and tv.verdinr = t.siste_verdinr) end siste_verditekst,"
			+ " m.beskrivelse_lang tilstandstype, case when t.nedre_verdi is null then '' else case when m.verditype ='D' then (select mt.beskrivelse_lang from t158maletype_verdi mt where mt.maletype = m.maletype and mt.rang = t.nedre_verdi) else " + isyDBC.isyNumberToString("t.nedre_verdi") + " end end nedre_tekst,"
			+ " case when t.ovre_verdi is null then '' else case when m.verditype ='D' then (select mt.beskrivelse_lang from t158maletype_verdi mt where mt.maletype = m.maletype and mt.rang = t.ovre_verdi) else " + isyDBC.isyNumberToString("t.ovre_verdi") + " end end ovre_tekst, 'T' as searchtype, null as searchdato, 'T' as searchkategori from " 
			+ "t160tilstander t left outer join t159tilstandsparam p on t.paramnr = p.paramnr left outer join t157maletype m on p.maletype = m.maletype where t.paramnr > -3 ";

       #endregion ---------
    }
}
