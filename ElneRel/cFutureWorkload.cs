using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using FDVUserMessage;


namespace ElneRel
{
	/// <summary>
	/// Summary description for cFutureWorkload.
	/// </summary>
	public class cFutureWorkload : DevExpress.XtraReports.UI.XtraReport
	{
        ///<summary>
		///<para> Klassenavn........: cFutureWorkload(System Reports
        /// utveksling) </para>
        ///<para> Beskrivelse.......: Går igjennom t24jobb_historikk og t100jobbplan for ressursbruk </para>
        ///<para> Opprettet dato....: 11.02.15 </para>
        ///<para> Sist endret dato..: 11.02.15 </para>
		///<para> Versjon...........: 8.0.0.0 </para>
		///</summary>
		#region GlobalVariables

		private System.ComponentModel.IContainer components;
		private CommonLibraries.DatabaseManager.DatabaseHandler conn;
		private int i_obj;
		/// <summary>
		/// "%" is the like wildcard, so any filter that is not supplied matches every row.
		/// </summary>
		private string s_ansvavd = "%", s_utfavd = "%", s_js = "%", s_eier = "%", s_omr_fra = "%", s_omr_til = "%";
		private int i_omrlevel = 1;
		private string s_groupbyfields = "";
		private string s_utssqlgroup = "";
		private Hashtable ht_k;
		private DateTime fradato = DateTime.Now, tildato = DateTime.Now;
		private System.Data.DataSet ds_bldata;
		private DevExpress.XtraReports.UI.DetailBand Detail;
		private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
		private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;

		#endregion GlobalVariables

		public cFutureWorkload()
		{
			InitializeComponent();
		}

		private static string SqlText(string s_value)
		{
			// Doubles single quotes so a filter value can sit inside a quoted SQL literal. Null is
			// passed through unchanged.
			return s_value == null ? s_value : s_value.Replace("'", "''");
		}

		#region CreateDataSet

		/// <summary>
		/// Lager datasettet som benyttes til rapporten.
		///
		/// <para> Beskrivelse.......: Opprettet dato....: 11.02.15 </para>
		/// <para> Sist endret dato..: 11.02.15 </para>
		/// </summary>
		private void CreateDataSet()
		{
            // lage kolonner for datatabellen ressursbruk

            System.Data.DataTable ds_ressursbruk = new System.Data.DataTable("ressursbruk");
            // The column names and order must match the aliases in both selects in GetJobs,
            // because the union result is loaded into this table.
            ds_ressursbruk.Columns.Add(new DataColumn("uke", System.Type.GetType("System.String")));
            ds_ressursbruk.Columns.Add(new DataColumn("objectid", System.Type.GetType("System.Int32")));
            ds_ressursbruk.Columns.Add(new DataColumn("navn",System.Type.GetType("System.String")));
            ds_ressursbruk.Columns.Add(new DataColumn("status_k", System.Type.GetType("System.String")));
            ds_ressursbruk.Columns.Add(new DataColumn("arsak_k", System.Type.GetType("System.String")));
            ds_ressursbruk.Columns.Add(new DataColumn("perskode", System.Type.GetType("System.String")));
            ds_ressursbruk.Columns.Add(new DataColumn("antall", System.Type.GetType("System.Double")));
            ds_ressursbruk.Columns.Add(new DataColumn("timer", System.Type.GetType("System.Double")));
            ds_bldata.Tables.Add(ds_ressursbruk);
		} // CreateDataSet


        #endregion CreateDataSet
        /// <summary>
        /// Henter Databasedata for rapporten.
        ///
        /// <para> Beskrivelse.......: Leser filterverdiene for rapporten og oppretter datasettet i CreateDataSet metoden. </para>
        /// <para> Opprettet dato....: 11.02.15 </para>
        /// <para> Sist endret dato..: 11.02.15 </para>
        /// </summary>
        /// <param name="a_where">ArrayList med PanQuery struct, brukes til å ta vare på where-verdiene</param>
        /// <param name="a_sort">ArrayList med PanQuery structs, brukes til sortering</param>
        private void GetReportData(string s_header, System.Collections.ArrayList a_where, System.Collections.ArrayList a_sort)
		{
			// ----- Klone databaseobjektet slik at det er tilgjengelig for rapporten.
			conn = CommonLibraries.DatabaseManager.DatabaseHandler.CloneCurrentConnection(cStartData.IsOsUser, cStartData.JTUser, cStartData.JTDBName, cStartData.JTPwd, cStartData.DBProviderType, cStartData.DBProvider);
			// Everything below runs only when the cloned connection reports "OK"; otherwise no
			// table is created and the filters keep their "%" and today defaults.
			if (conn.DatabaseStatus() == "OK")
			{
                // The equipment level that acts as the area is chosen by code plan. For "EBL" it
                // sits five levels above the deepest one, so with 8 levels the area is k3. Any
                // other plan keeps the last value, which starts at 1.
                if (cStartData.CodePlanName == "EBL")
                {
                    i_omrlevel = cStartData.NoOfEquipLevels - 5;
                }
                else if(cStartData.CodePlanName == "EBA")
                {
                    i_omrlevel = 1;
                }
                else if (cStartData.CodePlanName == "TFM")
                {
                    i_omrlevel = 3;
                }

                // lage streng for gruppering av utstyr; avhenger av antall nivåer
                for (int i = 1; i <= i_omrlevel; i++)
                {
                    s_groupbyfields = s_groupbyfields + ", u.k" + i.ToString();
                }
                // Drops the leading ", " so the list can be used directly in a group by; with
                // level 2 it becomes "u.k1, u.k2". If the level is zero or negative nothing is
                // added and the string stays empty.
                if (s_groupbyfields.Length > 3)
                {
                    s_groupbyfields = s_groupbyfields.Substring(2);
                }

                if ((a_where != null) && (a_where.Count > 0))
                {
                    // Each hierarchy level starts as "%", which means no filter. Only the five
                    // levels directly below the area level can be set, and every one of them is
                    // checked further down.
                    ht_k = new Hashtable();
                    ht_k.Add("k1", "%");
                    ht_k.Add("k2", "%");
                    ht_k.Add("k3", "%");
                    ht_k.Add("k4", "%");
                    ht_k.Add("k5", "%");
                    ht_k.Add("k6", "%");
                    ht_k.Add("k7", "%");
                    ht_k.Add("k8", "%");
                    ht_k.Add("k9", "%");
                    ht_k.Add("k10", "%");
                    for (int i = 0; i < a_sort.Count; i++)
                    {
                        FDVSQL.cObject.PanQuery panQuery1 = (FDVSQL.cObject.PanQuery)a_sort[i];
                    }

                    // Field names are compared without regard to case. A repeated name overwrites
                    // the earlier value, so the last one wins, and names not listed here are
                    // ignored.
                    for (int i = 0; i < a_where.Count; i++)
                    {
                        FDVSQL.cObject.PanQuery panQuery = (FDVSQL.cObject.PanQuery)a_where[i];
                        if (panQuery.fieldname.ToLower() == "jobbkat_k")
                        {
                            s_ansvavd = panQuery.fieldvalue;
                        }
                        else if (panQuery.fieldname.ToLower() == "utf_avd")
                        {
                            s_utfavd = panQuery.fieldvalue;
                        }
                        else if (panQuery.fieldname.ToLower() == "jobbspes_k")
                        {
                            s_js = panQuery.fieldvalue;
                        }
                        else if (panQuery.fieldname.ToLower() == "omr_fra")
                        {
                            s_omr_fra = panQuery.fieldvalue;
                        }
                        else if (panQuery.fieldname.ToLower() == "omr_til")
                        {
                            s_omr_til = panQuery.fieldvalue;
                        }
                        else if (panQuery.fieldname.ToLower() == "eier")
                        {
                            s_eier = panQuery.fieldvalue;
                        }
                        else if (panQuery.fieldname.ToLower() == "grp")
                        {
                            // The group, unit, component, subcomponent and part filters are placed
                            // relative to the area level. With level 3, "grp" sets k4 and "del"
                            // sets k8. The table only holds k1 to k10, so a level above 5 would
                            // look up a missing key in the loop below.
                            ht_k["k" + (i_omrlevel + 1).ToString()] = panQuery.fieldvalue;
                        }
                        else if (panQuery.fieldname.ToLower() == "enh")
                        {
                            ht_k["k" + (i_omrlevel + 2).ToString()] = panQuery.fieldvalue;
                        }
                        else if (panQuery.fieldname.ToLower() == "komp")
                        {
                            ht_k["k"+(i_omrlevel + 3).ToString()] = panQuery.fieldvalue;
                        }
                        else if (panQuery.fieldname.ToLower() == "delkomp")
                        {
                            ht_k["k" + (i_omrlevel + 4).ToString()] = panQuery.fieldvalue;
                        }
                        else if (panQuery.fieldname.ToLower() == "del")
                        {
                            ht_k["k" + (i_omrlevel + 5).ToString()] = panQuery.fieldvalue;
                        }
                        else if (panQuery.fieldname.ToLower() == "dato_fra")
                        {
                            // Convert.ToDateTime follows the current culture and throws on text it
                            // cannot parse. Nothing here catches that.
                            fradato = Convert.ToDateTime(panQuery.fieldvalue);
                        }
                        else if (panQuery.fieldname.ToLower() == "dato_til")
                        {
                            tildato = Convert.ToDateTime(panQuery.fieldvalue);
                        }


                    }

                    // sjekke mot åsted fra-til før det går på enkelte hierarki-nivåer
                    if ((s_omr_fra != "%") || (s_omr_til != "%"))
                    {
                            // When only one of the two bounds is given, the other is still "%" and
                            // is left out, so only the supplied bound limits the range.
                            if (s_omr_fra != "%")
                                s_utssqlgroup = " and u.k" + i_omrlevel.ToString() + " >= '" + SqlText(s_omr_fra) + "'";
                            if (s_omr_til != "%")
                                s_utssqlgroup = s_utssqlgroup + " and u.k" + i_omrlevel.ToString() + " <= '" + SqlText(s_omr_til) + "'";
                    }

                    // Runs i from 1 to 5, matching the five keys set above. A level is filtered
                    // only when its value is no longer "%", and the value is used with like, so
                    // the user's own wildcards are kept.
                    for (int i = 1; i < 6; i++)
                    {
                        if (ht_k["k" + (i_omrlevel + i).ToString()].ToString() != "%")
                        {
                            s_utssqlgroup = s_utssqlgroup + " and u.k" + (i_omrlevel + i).ToString() +
                                " like '" + SqlText(ht_k["k" + (i_omrlevel + i).ToString()].ToString()) + "'";
                        }
                    }
                }

				// ---------------------- Hente brukersamplingene for rapporten:
				
                CreateDataSet();

			}
		} // GetReportData

		#region GetJobs

		/// <summary>
		/// Henter og setter sammen tidsforbruket på ulike nivåer i hierarkiet. 
		/// 
		/// <para> Beskrivelse.......: Den rapporten for å sammenstille alle jobber planlagt for utstyr. Henter både utførte jobber (t24jobb_historikk) og uførte og fremtidige (t100jobbplan).  </para>
		/// <para> Opprettet dato....: 11.02.15 </para>
		/// <para> Sist endret dato..: 11.02.15 </para>
		/// </summary>
		private void GetJobs()
		{
			string s_sql, s_sqlup, s_ret = "OK";

			try
            {
                // arbeid som er utført (i historikken)
                s_sql = "select " + isyDBC.isyWeekToInt("plan_dato") + " uke, j.objectid, j.navn, j.status_k, j.arsak_k, res.kode perskode, res.antall, res.timer from " +
                    "t24jobb_historikk j, utstyr u, t135ressurser res where " +
                        isyDBC.isyDateCompare("j.forf_dato", fradato, ">=") + " and " + isyDBC.isyDateCompare("j.forf_dato", tildato, "<=") + " and " +
                        isyDBC.isyNvl("j.jobbspes_k", "'.'") + " like '" + SqlText(s_js) + "' and " +
						isyDBC.isyNvl("j.jobbkat_k", "'.'") + " like '" + SqlText(s_ansvavd) + "' and " +
						isyDBC.isyNvl("j.utf_avd", "'.'") + " like '" + SqlText(s_utfavd) + "' and " +
						"j.objid = u.objid and j.objectid = res.objectid and " + 
                        isyDBC.isyNvl("u.eier", "'.'") + " like '" + SqlText(s_eier) + "' " +
                        s_utssqlgroup;

                // planlagt arbeid (i kommende planer)                
                s_sqlup = "select " + isyDBC.isyWeekToInt("forfdato") + " uke, j.objectid, j.overskrift navn, j.status_k, j.arsak_k, res.kode perskode, res.antall, res.timer" +
                    " from t100jobbplan j, utstyr u, t186ant_js_ressurser res where " + isyDBC.isyDateCompare("j.forfdato", fradato, ">=") + " and " + isyDBC.isyDateCompare("j.forfdato", tildato, "<=") +
                    " and j.status_k in ('F', 'B') and " + 
                    isyDBC.isyNvl("j.jobbspes_k", "'.'") + " like '" + SqlText(s_js) + "' and " +
						isyDBC.isyNvl("j.jobbkat_k", "'.'") + " like '" + SqlText(s_ansvavd) + "' and " +
						isyDBC.isyNvl("j.utf_avd", "'.'") + " like '" + SqlText(s_utfavd) + "' and " +
						"j.objid = u.objid and j.objectid = res.objectid and " + 
                        isyDBC.isyNvl("u.eier", "'.'") + " like '" + SqlText(s_eier) + "' " +
                        s_utssqlgroup;
                // ----- Henter databasedata til datasettet (modellen som rapporten henter data fra).
                s_ret = conn.GetDataSet(ds_bldata, "ressursbruk", s_sql + " union " + s_sqlup);
                // A result other than "OK" is raised as a DatabaseException so it reaches the same
                // message path as errors thrown by the handler itself. The report is then left
                // with whatever rows were loaded.
                if (s_ret != "OK")
                {
                    DatabaseException dbEx = new CommonLibraries.DatabaseManager.DatabaseException(s_ret);
                    throw (dbEx);
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException dbEx)
            {
                cUserMessage.ShowMessage(dbEx.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
		} // GetJobs
		#endregion GetJobs

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // TopMargin
            // 
            this.TopMargin.Height = 100;
            // 
            // BottomMargin
            // 
            this.BottomMargin.Height = 100;
            // 
            // cFutureWorkload
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin});
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        #endregion
    }
} 
