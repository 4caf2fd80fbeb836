/*
 * Builds the data for a future workload report on a DevExpress report whose layout has only empty
 * detail and margin bands. GetReportData clones the current database connection and works out how
 * many leading equipment key levels form the area. It then turns the PanQuery filter list into
 * fields and an SQL fragment, and adds the "ressursbruk" table. GetJobs reads that shared state to
 * build two Oracle queries, one over job history and one over planned jobs, each joined to
 * equipment and resources. It unions them into that table, so GetReportData must run first.
 */
using System;
using System.Collections;
using System.Data;
using DevExpress.XtraReports.UI;

namespace JTReports
{
	public class cFutureWorkload : DevExpress.XtraReports.UI.XtraReport
	{
		/// <summary>
		/// Set by GetReportData and used by GetJobs to run the union query.
		/// </summary>
		private JTDBConn.cDBConn conn;
		private int i_obj; //objectid
		/// <summary>
		/// Maps the equipment key columns k1 to k10 to LIKE patterns for the job hierarchy filters.
		/// It is created only when filters are given.
		/// </summary>
		private Hashtable ht_k;
		private DataSet ds_bldata;

		/// <summary>
		/// Each string filter defaults to "%", which matches any value in the LIKE clauses.
		/// </summary>
		private string s_ansvavd;
		private string s_utfavd;
		private string s_js;
		private string s_eier;
		private string s_omr_fra;
		private string s_omr_til;
		private int	i_omrlevel;
		private string s_groupbyfields;
        /// <summary>
        /// Extra SQL conditions, each starting with " and ", appended after both WHERE clauses.
        /// </summary>
        private string s_utssqlgroup;

        private DateTime fradato;
        private DateTime tildato;

		private DevExpress.XtraReports.UI.DetailBand Detail;
		private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
		private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
		private System.ComponentModel.IContainer components = null;
		
		public cFutureWorkload() {
			InitializeComponent();

			s_ansvavd = "%";
			s_utfavd = "%";
			s_js = "%";
			s_eier = "%";
			s_omr_fra= "%";
			s_omr_til = "%";
			i_omrlevel = 1;
			s_groupbyfields = "";
		    s_utssqlgroup = "";
            // With no dato_fra or dato_til filter, both bounds are today, so only jobs due today
            // are selected.
            fradato = DateTime.Now;
            tildato = DateTime.Now;
		}

		/// <summary>
		/// Doubles single quotes so a value can sit inside a quoted SQL literal, for example O'Neil
		/// becomes O''Neil. Null gives null.
		/// </summary>
		private static string SqlText(object value) {
			if (value == null) {
				return null;
			}
			return value.ToString().Replace("'", "''");
		}
		
		private void CreateDataSet() {
			DataTable tab_bearbparam = new DataTable("ressursbruk");
			tab_bearbparam.Columns.Add(new DataColumn("uke", typeof(string)));
			tab_bearbparam.Columns.Add(new DataColumn("objectid", typeof(int)));
			tab_bearbparam.Columns.Add(new DataColumn("navn", typeof(string)));
			tab_bearbparam.Columns.Add(new DataColumn("status_k", typeof(string)));
			tab_bearbparam.Columns.Add(new DataColumn("arsak_k", typeof(string)));
			tab_bearbparam.Columns.Add(new DataColumn("perskode", typeof(string)));
			tab_bearbparam.Columns.Add(new DataColumn("antall", typeof(double)));
			tab_bearbparam.Columns.Add(new DataColumn("timer", typeof(double)));
			ds_bldata.Tables.Add(tab_bearbparam);
		}
		
		private void GetReportData(string s_header, ArrayList a_where, ArrayList a_sort) {
			conn = JTDBConn.cDBConn.CloneCurrentConnection(JTLib.cStartData.IsOsUser,
				JTLib.cStartData.JTUser, JTLib.cStartData.JTDBName, JTLib.cStartData.JTPwd, JTLib.cStartData.DBProviderType, JTLib.cStartData.DBProvider);
			if (conn.DBStatus() == "OK") {

				// With the EBL code plan, the area spans all equipment levels except the last
				// five. For example, 8 levels gives i_omrlevel 3, leaving k4 to k8 for grp to del.
				if(JTLib.cStartData.CodePlanName == "EBL") {
					i_omrlevel = JTLib.cStartData.NoOfEquipLevels - 5;
				}

				int i;
				// Builds ", u.k1, u.k2, ..." and then drops the leading ", ". A single level gives
				// "u.k1".
				for (i = 1; i <= i_omrlevel; i++) {
					s_groupbyfields += ", u.k" + i;
				}
				if (s_groupbyfields.Length > 3) {
					s_groupbyfields = s_groupbyfields.Substring(2);
				}

				//Lager hashtable med alle nøkler fra verdi for filter
				if ((a_where!= null) && (a_where.Count > 0)) {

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

					for (i=0; i<a_sort.Count; i++) {
						WELDEBEX.cObject.PanQuery pq = (WELDEBEX.cObject.PanQuery)a_sort[i];
					}

					for (i=0; i<a_where.Count; i++) {
						WELDEBEX.cObject.PanQuery pq = (WELDEBEX.cObject.PanQuery)a_where[i];
						if (pq.fieldname.ToLower() == "jobbkat_k") {
							s_ansvavd = pq.fieldvalue;
						}
						else if (pq.fieldname.ToLower() == "utf_avd") {
							s_utfavd = pq.fieldvalue;
						}
						else if (pq.fieldname.ToLower() == "jobbspes_k") {
							s_js = pq.fieldvalue;
						}
						else if (pq.fieldname.ToLower() == "omr_fra") {
							s_omr_fra = pq.fieldvalue;
						}
						else if (pq.fieldname.ToLower() == "omr_til") {
							s_omr_til = pq.fieldvalue;
						}
						else if (pq.fieldname.ToLower() == "jobbspes_k") {
							s_js = pq.fieldvalue;
						}
						else if (pq.fieldname.ToLower() == "eier") {
							s_eier = pq.fieldvalue;
						}
						else if (pq.fieldname.ToLower() == "grp") {
							// The hierarchy filters map to the five key columns after the area
							// levels. With i_omrlevel 1, grp is k2 and del is k6.
							ht_k["k" + (i_omrlevel + 1).ToString()] = pq.fieldvalue;
						}
						else if (pq.fieldname.ToLower() == "enh") {
							ht_k["k" + (i_omrlevel + 2).ToString()] = pq.fieldvalue;
						}
						else if (pq.fieldname.ToLower() == "komp") {
							ht_k["k" + (i_omrlevel + 3).ToString()] = pq.fieldvalue;
						}
						else if (pq.fieldname.ToLower() == "delkomp") {
							ht_k["k" + (i_omrlevel + 4).ToString()] = pq.fieldvalue;
						}
						else if (pq.fieldname.ToLower() == "del") {
							ht_k["k" + (i_omrlevel + 5).ToString()] = pq.fieldvalue;
                        }
                        else if (pq.fieldname.ToLower() == "dato_fra") {
                            fradato = Convert.ToDateTime(pq.fieldvalue);
                        }
                        else if (pq.fieldname.ToLower() == "dato_til") {
                            tildato = Convert.ToDateTime(pq.fieldvalue);
                        }
					}
					//Lager sqlen som skal settes på slutten av komment
					if (s_omr_fra != "%" || s_omr_til != "%") {
						// The area range compares the last area level column. For example, omr_fra
						// "A" at level 1 gives " and u.k1 >= 'A'".
						s_utssqlgroup = (s_omr_fra != "%" ? " and u.k" + i_omrlevel + " >= '" + SqlText(s_omr_fra) + "'" : "") + (s_omr_til != "%" ? " and u.k" + i_omrlevel + " <= '" + SqlText(s_omr_til) + "'" : "");
					}
					// Adds a LIKE condition only for hierarchy levels whose pattern is not the
					// default "%".
					for (i=1; i<6; i++) {
						if (ht_k["k" + (i_omrlevel + i)].ToString() != "%") {
							s_utssqlgroup += " and u.k" + (i_omrlevel + i) + " like '" + SqlText(ht_k["k" + (i_omrlevel + i)]) + "'";
						}
					}
				}
				CreateDataSet();
			}
		}
		
		private void GetJobs() {
			//Henter jobbplan
			string s_ret = "OK";
			try {
				// to_char with 'WW' gives the week of the year used as the report column "uke".
				// The 'J' Julian day numbers compare whole days, so the time of day is ignored.
				// nvl maps null columns to '.', so a "%" filter still matches those rows.
				string s_utsq1 = "select to_char(plan_dato,'WW') uke, j.objectid, j.navn, j.status_k, j.arsak_k, res.kode perskode, res.antall, res.timer from t24jobb_historikk j, utstyr u, t135ressurser res "
					+ "where to_number(to_char(j.forf_dato,'J')) >= to_number(to_char(to_date('" + fradato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) "
                    + "and to_number(to_char(j.forf_dato,'J')) <= to_number(to_char(to_date('" + tildato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) "
                    + "and nvl(j.jobbspes_k,'.') like '" + SqlText(s_js) + "' and nvl(j.jobbkat_k,'.') like '" + SqlText(s_ansvavd) + "' and nvl(j.utf_avd,'.') like '" + SqlText(s_utfavd) + "' "
					+ "and j.objid = u.objid and j.objectid = res.objectid and nvl(u.eier,'.') like '" + SqlText(s_eier) + "' "
					+ s_utssqlgroup;

				// Planned jobs are limited to status F or B, and their overskrift column is
				// aliased as navn so both selects line up for the union.
				string s_utsq2 = "select to_char(forfdato,'WW') uke, j.objectid, j.overskrift navn, j.status_k, j.arsak_k, res.kode perskode, res.antall, res.timer from t100jobbplan j, utstyr u, t186ant_js_ressurser res "
					+ "where to_number(to_char(j.forfdato,'J')) >= to_number(to_char(to_date('" + fradato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) "
                    + "and to_number(to_char(j.forfdato,'J')) <= to_number(to_char(to_date('" + tildato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) " 
                    + "and j.status_k in ('F', 'B') "
					+ "and nvl(j.jobbspes_k,'.') like '" + SqlText(s_js) + "' and nvl(j.jobbkat_k,'.') like '" + SqlText(s_ansvavd) + "' and nvl(j.utf_avd,'.') like '" + SqlText(s_utfavd) + "' "
					+ "and j.objid = u.objid and j.objectid = res.objectid and nvl(u.eier,'.') like '" + SqlText(s_eier) + "' "
					+ s_utssqlgroup;

				// UNION also removes rows that are identical in both selects.
				s_ret = conn.GetDataSet(ref ds_bldata, "ressursbruk", s_utsq1 + " union " + s_utsq2);

				if (s_ret != "OK") {
					// A status string other than "OK" is turned into cDBException so it reaches
					// the user message handler below. No exception leaves this method.
					throw new JTDBConn.cDBException(s_ret);
				}

			}
			catch (JTDBConn.cDBException e) {
				JTUserMessage.cUserMessage.ShowMessage(e.JTMessage);
			}
			catch (Exception e) {
				JTUserMessage.cUserMessage.ExceptionHandling(e);
			}
		}


		#region XRreport Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Releases designer components only on explicit disposal, then lets the base report
			// free its own resources.
			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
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
		#endregion
	}
}
