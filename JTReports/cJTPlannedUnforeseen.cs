/*
 * Builds a report that, for each area row, counts history jobs of two kinds within a date range
 * and prints both counts and their ratio. The constructor clones the current connection. Only when
 * its status is OK does it parse the filters into reppar, set up the shared DataSet schema, load
 * the area rows and the two job counts, and attach a detail band with a header, a per-area section
 * and a footer. A DataRelation from the area key columns to the count table lets expression
 * columns on the area table total each kind of count per area. BeforePrint handlers then reformat
 * bound values by looking rows up in the same DataSet.
 */
using System;
using System.Data;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using WELDEBEX;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace JTReports {

   public class cJTPlannedUnforeseen : JTReports.cJTReportTemplet {

      /// <summary>
      /// Connection cloned from the start-up credentials; used for every query and for the
      /// localized label texts.
      /// </summary>
      private cDBConn conn;
      /// <summary>
      /// Shared by every step: CreateDataSet defines its tables, GetAreaData and JobData fill them,
      /// and the bands and BeforePrint handlers read from it.
      /// </summary>
      private DataSet ds_bldata;
		private DetailReportBand detrep;
		/// <summary>
		/// Parsed filters; OmradeNivaa decides how many k columns link areas to counts and how many
		/// appear in the area text.
		/// </summary>
		private cReportParams reppar;

      /// <summary>
      /// Defines the area table with objid to identify a row, k1 to k10 for the levels used as
      /// relation keys and in the area text, and navn for the name; the names match what
      /// GetAreaData selects.
      /// </summary>
      private void AddUtstyr(string s_table) {
         DataTable dt = new System.Data.DataTable(s_table);
         dt.Columns.Add(new System.Data.DataColumn("objid", typeof(System.Int32)));
         dt.Columns.Add(new System.Data.DataColumn("k1", typeof(System.String)));
         dt.Columns.Add(new System.Data.DataColumn("k2", typeof(System.String)));
         dt.Columns.Add(new System.Data.DataColumn("k3", typeof(System.String)));
         dt.Columns.Add(new System.Data.DataColumn("k4",  typeof(System.String)));
         dt.Columns.Add(new System.Data.DataColumn("k5", typeof(System.String)));
         dt.Columns.Add(new System.Data.DataColumn("k6", typeof(System.String)));
         dt.Columns.Add(new System.Data.DataColumn("k7", typeof(System.String)));
         dt.Columns.Add(new System.Data.DataColumn("k8",  typeof(System.String)));
         dt.Columns.Add(new System.Data.DataColumn("k9", typeof(System.String)));
         dt.Columns.Add(new System.Data.DataColumn("k10", typeof(System.String)));
         dt.Columns.Add(new System.Data.DataColumn("navn", typeof(System.String)));
         ds_bldata.Tables.Add(dt);
      }

      private void AddDepartment(string s_table) {
         DataTable dt = new System.Data.DataTable(s_table);
         dt.Columns.Add(new System.Data.DataColumn("jobbkat_k", typeof(System.String)));
         dt.Columns.Add(new System.Data.DataColumn("navn", typeof(System.String)));
         ds_bldata.Tables.Add(dt);
      }

      /// <summary>
      /// Defines the count table and relates it to dt_backlog as parent, with key columns chosen by
      /// the table name and reppar.OmradeNivaa. A name starting with "antall" keys on k1 up to the
      /// level, so level 3 relates parent k1, k2, k3 to child k1, k2, k3; pcols and ccols must pair
      /// column for column in the same order.
      /// </summary>
      private void AddDetail(string s_dettable, System.Data.DataTable dt_backlog) {
         DataTable dt = new System.Data.DataTable(s_dettable);
         DataColumn[] pcols = null;
         DataColumn[] ccols = null;
			if (s_dettable.IndexOf("antall") == 0) {  // Area detail
				if (reppar.OmradeNivaa == 1) {
					pcols = new DataColumn[]{dt_backlog.Columns["k1"]};
					dt.Columns.Add(new System.Data.DataColumn("antall", typeof(System.Int32)));
					dt.Columns.Add(new System.Data.DataColumn("k1", typeof(System.String)));
					dt.Columns.Add(new System.Data.DataColumn("anttype", typeof(System.String)));
					ccols = new DataColumn[]{dt.Columns["k1"]};
			   }
			   else if (reppar.OmradeNivaa == 2) {
					pcols = new DataColumn[]{dt_backlog.Columns["k1"], dt_backlog.Columns["k2"]};
					dt.Columns.Add(new System.Data.DataColumn("antall", typeof(System.Int32)));
					dt.Columns.Add(new System.Data.DataColumn("k1", typeof(System.String)));
					dt.Columns.Add(new System.Data.DataColumn("k2", typeof(System.String)));
					dt.Columns.Add(new System.Data.DataColumn("anttype", typeof(System.String)));
					ccols = new DataColumn[]{dt.Columns["k1"], dt.Columns["k2"]};
			   }
			   else if (reppar.OmradeNivaa == 3) {
					pcols = new DataColumn[]{dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"]};
					dt.Columns.Add(new System.Data.DataColumn("antall", typeof(System.Int32)));
					dt.Columns.Add(new System.Data.DataColumn("k1", typeof(System.String)));
					dt.Columns.Add(new System.Data.DataColumn("k2", typeof(System.String)));
					dt.Columns.Add(new System.Data.DataColumn("k3", typeof(System.String)));
					dt.Columns.Add(new System.Data.DataColumn("anttype", typeof(System.String)));
					ccols = new DataColumn[]{dt.Columns["k1"], dt.Columns["k2"], dt.Columns["k3"]};
			   }
			   else if (reppar.OmradeNivaa == 4) {
					pcols = new DataColumn[]{dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"], dt_backlog.Columns["k4"]};
					dt.Columns.Add(new System.Data.DataColumn("antall", typeof(System.Int32)));
					dt.Columns.Add(new System.Data.DataColumn("k1", typeof(System.String)));
					dt.Columns.Add(new System.Data.DataColumn("k2", typeof(System.String)));
					dt.Columns.Add(new System.Data.DataColumn("k3", typeof(System.String)));
					dt.Columns.Add(new System.Data.DataColumn("k4", typeof(System.String)));
					dt.Columns.Add(new System.Data.DataColumn("anttype", typeof(System.String)));
					ccols = new DataColumn[]{dt.Columns["k1"], dt.Columns["k2"], dt.Columns["k3"], dt.Columns["k4"]};
			   }
			   else if (reppar.OmradeNivaa == 5) {
					pcols = new DataColumn[]{dt_backlog.Columns["k1"], dt_backlog.Columns["k2"], dt_backlog.Columns["k3"], dt_backlog.Columns["k4"], dt_backlog.Columns["k5"]};
					dt.Columns.Add(new System.Data.DataColumn("antall", typeof(System.Int32)));
					dt.Columns.Add(new System.Data.DataColumn("k1", typeof(System.String)));
					dt.Columns.Add(new System.Data.DataColumn("k2", typeof(System.String)));
					dt.Columns.Add(new System.Data.DataColumn("k3", typeof(System.String)));
					dt.Columns.Add(new System.Data.DataColumn("k4", typeof(System.String)));
					dt.Columns.Add(new System.Data.DataColumn("k5", typeof(System.String)));
					dt.Columns.Add(new System.Data.DataColumn("anttype", typeof(System.String)));
					ccols = new DataColumn[]{dt.Columns["k1"], dt.Columns["k2"], dt.Columns["k3"], dt.Columns["k4"], dt.Columns["k5"]};
				}
			}
			else {  // Department detail
				// Any other name keys the parent on jobbkat_k; the child column is utf_avd when
				// the name starts with "exec", otherwise jobbkat_k.
				string s_deptcol = "jobbkat_k";
				if (s_dettable.IndexOf("exec") == 0) s_deptcol = "utf_avd";
				pcols = new DataColumn[]{dt_backlog.Columns["jobbkat_k"]};
				dt.Columns.Add(new System.Data.DataColumn("antall", typeof(System.Int32)));
				dt.Columns.Add(new System.Data.DataColumn(s_deptcol, typeof(System.String)));
				dt.Columns.Add(new System.Data.DataColumn("anttype", typeof(System.String)));
				ccols = new DataColumn[]{dt.Columns[s_deptcol]};
			}
			// For a level outside 1 to 5 both arrays stay null, so no table, relation or computed
			// column is added.
			if (pcols != null && ccols != null) {
				// Splits each count row by its tag: a UFOR row with antall 4 gives ant_ufor 4 and
				// ant_utf 0, so one table can hold both kinds.
				dt.Columns.Add("ant_ufor", typeof(System.Double), "iif(anttype='UFOR',antall,0)");
				dt.Columns.Add("ant_utf", typeof(System.Double), "iif(anttype='UTF',antall,0)");
				ds_bldata.Tables.Add(dt);
				// With this single relation on the table, Child in the parent expressions below
				// refers to it.
				DataRelation detrel = new System.Data.DataRelation("det" + s_dettable, pcols, ccols);
				ds_bldata.Relations.Add(detrel);
				// Turned off so rows loaded later that break the relation's unique key on the
				// parent or its foreign key on the child do not throw.
				ds_bldata.EnforceConstraints = false;
				// Per-area totals over the related count rows; ISNULL turns the null sum of an
				// area with no counts into 0.
				dt_backlog.Columns.Add("ant_ufor", typeof(System.Double), "ISNULL(Sum(Child.ant_ufor),0)");
				dt_backlog.Columns.Add("ant_utf", typeof(System.Double), "ISNULL(Sum(Child.ant_utf),0)");
				// Ratio of the two totals, with -99 marking a zero UTF total. For example, 3 and
				// 12 give 0.25, while 5 and 0 give -99, which txb_omr_BeforePrint prints as "??".
				dt_backlog.Columns.Add("forhold", typeof(System.Double), "iif(ant_utf=0,-99,ISNULL(ant_ufor,0)/ISNULL(ant_utf,1))");
			}
		}

		/// <summary>
		/// The area table is created first because AddDetail takes its parent key columns from it.
		/// </summary>
		private void CreateDataSet() {
         ds_bldata = new System.Data.DataSet();
			AddUtstyr("utstyr");
			DataTable dt_utstyr = ds_bldata.Tables["utstyr"];
         AddDetail("antall", dt_utstyr);
      }

		public cJTPlannedUnforeseen(string s_header, ArrayList a_where, ArrayList a_sort) : base(s_header) {
         conn = cDBConn.CloneCurrentConnection(cStartData.IsOsUser, cStartData.JTUser, 
            cStartData.JTDBName, cStartData.JTPwd, cStartData.DBProviderType,cStartData.DBProvider);
			// On any other status nothing is built, so the report has no data band and reppar
			// stays null.
			if (conn.DBStatus() == "OK") {
				reppar = new cReportParams(a_where, a_sort);
				if (a_where != null && a_where.Count > 0) {
					this.AddParameterForm(this.Detail, a_where, a_sort);
				}
				// Schema and computed columns are set up before rows are loaded, and bands bind
				// only after that.
				this.CreateDataSet();
				this.GetAreaData();
				detrep = new DetailReportBand();
				detrep.DataSource = ds_bldata;
				detrep.DataMember = "utstyr";
				detrep.Bands.Add(this.AddHeader());
				detrep.Bands.Add(this.AddSection());
				detrep.Bands.Add(this.AddSummary());
				this.Bands.Add(detrep);
			}
		}

		/// <summary>
		/// A title line and the period from FraDato to TilDato in short date form.
		/// </summary>
		private ReportHeaderBand AddHeader() {
			ReportHeaderBand rhb = new ReportHeaderBand();
			rhb.KeepTogether = true;
			string s_hdr1 = "";
			string s_hdr2 = "";
			s_hdr1 = cJTApplicationText.GetUserMessage(conn, "NOOFPLU");
			s_hdr2 = cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.FraDato.ToShortDateString() + " - " + reppar.TilDato.ToShortDateString() ;
			cJTXRLine line1 = new cJTXRLine();
			line1.Location = new Point(10, 10);
			line1.Width = 580;
			line1.TextAlignment = TextAlignment.MiddleCenter;
			line1.Text = s_hdr1;
			rhb.Controls.Add(line1);
			XRLabel line2 = new XRLabel();
			line2.Location = new Point(10, 40);
			line2.Width = 580;
			line2.TextAlignment = TextAlignment.MiddleCenter;
			line2.Text = s_hdr2;
			rhb.Controls.Add(line2);
			rhb.Height = 60;
			return rhb;
		}

		/// <summary>
		/// Report-wide sums of both counts, plus a ratio line that has no binding;
		/// txb_total_backlog_BeforePrint fills in its text.
		/// </summary>
		private ReportFooterBand AddSummary() {
			ReportFooterBand rfb = new ReportFooterBand();
			rfb.KeepTogether = true;
			string s_hdr1 = "";
			string s_hdr2 = "";
			s_hdr2 = cJTApplicationText.GetUserMessage(conn, "Mperiode") + ": " + reppar.FraDato.ToShortDateString() + " - " + reppar.TilDato.ToShortDateString();
			s_hdr1 = cJTApplicationText.GetUserMessage(conn, "NOOFPLUTot");
			cJTXRLine line1 = new cJTXRLine();
			line1.Location = new Point(10, 10);
			line1.Width = 580;
			line1.TextAlignment = TextAlignment.MiddleCenter;
			line1.Text = s_hdr1;
			rfb.Controls.Add(line1);
			XRLabel line2 = new XRLabel();
			line2.Location = new Point(10, 40);
			line2.Width = 580;
			line2.TextAlignment = TextAlignment.MiddleCenter;
			line2.Text = s_hdr2;
			rfb.Controls.Add(line2);
			cJTXRLabel line10 = new cJTXRLabel();
			line10.Location = new Point(10, 70);
			line10.Width = 200;
			line10.Text = cJTApplicationText.GetUserMessage(conn, "NoofUfor");
			rfb.Controls.Add(line10);
			cJTXRText line11 = new cJTXRText();
			line11.DataBindings.Add(new XRBinding("Text", ds_bldata, "utstyr.ant_ufor"));
			line11.Summary = new XRSummary();
			line11.Summary.Func = SummaryFunc.Sum;
			// Running over the whole report, so the footer shows the grand total of ant_ufor
			// across all area rows.
			line11.Summary.Running = SummaryRunning.Report;
			line11.Location = new Point(220, 70);
			line11.Width = 370;
			rfb.Controls.Add(line11);
			cJTXRLabel line20 = new cJTXRLabel();
			line20.Location = new Point(10, 100);
			line20.Width = 200;
			line20.Text = cJTApplicationText.GetUserMessage(conn, "NoofUtf");
			rfb.Controls.Add(line20);
			cJTXRText line21 = new cJTXRText();
			line21.DataBindings.Add(new XRBinding("Text", ds_bldata, "utstyr.ant_utf"));
			line21.Summary = new XRSummary();
			line21.Summary.Func = SummaryFunc.Sum;
			line21.Summary.Running = SummaryRunning.Report;
			line21.Location = new Point(220, 100);
			line21.Width = 370;
			rfb.Controls.Add(line21);
			cJTXRLabel line30 = new cJTXRLabel();
			line30.Location = new Point(10, 130);
			line30.Width = 200;
			line30.Text = cJTApplicationText.GetUserMessage(conn, "Mforhold");
			rfb.Controls.Add(line30);
			cJTXRText line31 = new cJTXRText();
			line31.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_total_backlog_BeforePrint);
			line31.Location = new Point(220, 130);
			line31.Width = 370;
			rfb.Controls.Add(line31);
			return rfb;
		}

		/// <summary>
		/// Works out the grand ratio directly from the area table rather than from the report
		/// summaries.
		/// </summary>
		private void txb_total_backlog_BeforePrint(object sender, PrintEventArgs e) {
			XRLabel txb_omr = (XRLabel)sender;
			object o_ant1 = ds_bldata.Tables["utstyr"].Compute("Sum(ant_ufor)", "");
			object o_ant2 = ds_bldata.Tables["utstyr"].Compute("Sum(ant_utf)", "");
			double d_ant1 = 0;
			// A sum over no rows gives DBNull, whose text is empty, so the value stays 0. A zero
			// UTF total leaves the ratio at 0; 6 and 24 print "6 / 24 = 0.25".
			if (o_ant1.ToString().Length > 0) d_ant1 = System.Convert.ToDouble(o_ant1);
			double d_ant2 = 0;
			if (o_ant2.ToString().Length > 0) d_ant2 = System.Convert.ToDouble(o_ant2);
			double d_forh = 0;
			if (d_ant2 != 0) {
				d_forh = d_ant1 / d_ant2;
			}
			txb_omr.Text = o_ant1.ToString() + " / " + o_ant2.ToString() + " = " + d_forh.ToString("0.00");
		}

		/// <summary>
		/// One block per area holding the area text, both counts and the ratio line, followed by a
		/// thin separator.
		/// </summary>
		private DetailBand AddSection() {
			DetailBand det = new DetailBand();
         det.KeepTogether = true;
			cJTXRLabel txl_omraade = new cJTXRLabel();
			txl_omraade.Location = new Point(10, 10);
			txl_omraade.Width = 300;
			txl_omraade.Text = cJTApplicationText.GetUserMessage(conn, "MArea");
			cJTXRText txb_omr = new cJTXRText();
			// Bound to objid only so the BeforePrint handler can find the row and replace the
			// text; txb_forh below does the same and is told apart by Name.
			txb_omr.DataBindings.Add(new XRBinding("Text", ds_bldata, "utstyr.objid"));
			txb_omr.Name = "txb_omr";
			txb_omr.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_omr_BeforePrint);
			txb_omr.Location = new Point(320, 10);
			txb_omr.Width = 270;
			det.Controls.AddRange(new XRControl[] {txl_omraade, txb_omr	});
			cJTXRLabel txl_ufor = new cJTXRLabel();
			txl_ufor.Location = new Point(10, 40);
			txl_ufor.Width = 300;
			txl_ufor.Text = cJTApplicationText.GetUserMessage(conn, "NoofUfor");;
			cJTXRText txb_ufor = new cJTXRText();
			txb_ufor.DataBindings.Add(new XRBinding("Text", ds_bldata, "utstyr.ant_ufor"));
			txb_ufor.Location = new Point(310, 40);
			txb_ufor.Width = 270;
			det.Controls.AddRange(new XRControl[] {txl_ufor, txb_ufor});
			cJTXRLabel txl_utf = new cJTXRLabel();
			txl_utf.Location = new Point(10, 70);
			txl_utf.Width = 300;
			txl_utf.Text = cJTApplicationText.GetUserMessage(conn, "NoofUtf");;
			cJTXRText txb_utf = new cJTXRText();
			txb_utf.DataBindings.Add(new XRBinding("Text", ds_bldata, "utstyr.ant_utf"));
			txb_utf.Location = new Point(310, 70);
			txb_utf.Width = 270;
			det.Controls.AddRange(new XRControl[] { txl_utf, txb_utf});
			cJTXRLabel txl_forhold = new cJTXRLabel();
			txl_forhold.Location = new Point(10, 100);
			txl_forhold.Width = 300;
			txl_forhold.Text = cJTApplicationText.GetUserMessage(conn, "Mforhold");;
			cJTXRText txb_forh = new cJTXRText();
			txb_forh.DataBindings.Add(new XRBinding("Text", ds_bldata, "utstyr.objid"));
			txb_forh.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_omr_BeforePrint);
			txb_forh.Name = "txb_forh";
			txb_forh.Location = new Point(310, 100);
			txb_forh.Width = 270;
			det.Controls.AddRange(new XRControl[] { txl_forhold, txb_forh});
			XRLine line1 = new XRLine();
			line1.ForeColor = Color.LightBlue;
			line1.LineWidth = 1;
			line1.LineDirection = LineDirection.Slant;
			line1.Location = new Point(10, 130);
			line1.Width = 580;
			det.Controls.AddRange(new  XRControl[] {line1});
			det.Height = 140;
			return det;
		}

		/// <summary>
		/// Serves both objid-bound fields: it selects the area row by the objid text, then formats
		/// it by control name. If no row matches, the bare objid stays.
		/// </summary>
		private void txb_omr_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e) {
			XRLabel txb_omr = (XRLabel)sender;
			DataRow[] orows = ds_bldata.Tables["utstyr"].Select("objid=" + txb_omr.Text);
			if (orows.Length > 0) {
				DataRow orow = orows[0];
				if (txb_omr.Name == "txb_forh") {
					string s_forh = System.Convert.ToDouble(orow["forhold"]).ToString("0.00");
					// The -99 marker formats as "-99.00", so the prefix test catches it and shows
					// "??" instead of a ratio.
					if (s_forh.IndexOf("-99") == 0 || s_forh.Length == 0) s_forh = "??";
					txb_omr.Text = orow["ant_ufor"].ToString() +  " / " +  orow["ant_utf"].ToString() + " = " + s_forh;
				}
				else if (txb_omr.Name == "txb_omr") {
					string s_area = "";
					// Joins k1 up to the level with dots and drops the leading one; level 2 with
					// k1 "A" and k2 "10" gives "A.10 - " followed by navn.
					for (int i = 1; i <= reppar.OmradeNivaa; i++) {
						s_area = s_area + "." + orow["k" + i.ToString()].ToString();
					}
					if (s_area.Length > 2) {
						s_area = s_area.Substring(1);
					}
					s_area = s_area + " - " + orow["navn"].ToString();
					txb_omr.Text = s_area;
				}
				else {
					// Any other control name gets navn appended to its current text.
					txb_omr.Text = txb_omr.Text + " - " + orow["navn"].ToString();
				}
			}
		}

      /// <summary>
      /// A failed area load throws before either JobData call runs; every error is shown to the
      /// user rather than passed on.
      /// </summary>
      private void GetAreaData() {
         string s_messg = "OK";
         try {
				string s_sql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, objid, navn from utstyr where valid_areas and utstyr_k = 'AREA'";
				if (reppar.OmradeWhere.Length > 0) s_sql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, objid, navn from utstyr where valid_areas and utstyr_k = 'AREA' " + reppar.OmradeWhere;
				s_sql = cJTGetDataLists.ReplaceSQLText(conn, s_sql, "", "", "", null);
				// Orders by the first five selected columns, k1 to k5.
				s_messg = conn.GetDataSet(ref ds_bldata, "utstyr", s_sql + " order by 1, 2, 3, 4, 5");
				if (s_messg != "OK") {
					throw new cDBException(s_messg);
				}
				JobData("UFOR");
				JobData("UTF");
         }
         catch (cDBException e) {
            cUserMessage.ShowMessage(e.JTMessage);
         }
         catch (Exception e) {
            cUserMessage.ExceptionHandling(e);
         }
      }

		/// <summary>
		/// Doubles single quotes so a value stays inside its SQL literal; null returns null, which
		/// concatenates as empty text.
		/// </summary>
		private static string SqlText(string s_value) {
			if (s_value == null) return s_value;
			return s_value.Replace("'", "''");
		}

		/// <summary>
		/// Adds count rows grouped by area for one job kind, tagged in anttype so the computed
		/// columns can tell UFOR from UTF.
		/// </summary>
		private void JobData(string s_jobtype) {
			string s_messg = "OK";
			try {
				// Compares Julian day numbers, so the range includes both end days whatever the
				// time of day.
				string s_date = " and to_number(to_char(j.pabegynt_dato,'J')) >= to_number(to_char(to_date('" + reppar.FraDato.ToString("dd.MM.yyyy") +  "','dd.mm.yyyy'),'J')) and to_number(to_char(j.pabegynt_dato,'J')) <= to_number(to_char(to_date('" + reppar.TilDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) ";
				// Only UFOR counts are limited to these job spec codes; UTF counts take every
				// code.
				string s_where = " and jobbspes_k in ('**','§*')";
				if (s_jobtype == "UTF") s_where = "";
				// GroupByOmrade is both the select list and the GROUP BY list, so it must give the
				// child key columns AddDetail defined for the rows to relate. nvl turns null
				// columns into '.' before the LIKE filters.
				string s_sql = "select count(*) antall, '" + s_jobtype + "' anttype, " + reppar.GroupByOmrade +" from t24jobb_historikk j, utstyr u where j.systemstatus = 'L' " + s_date + " and nvl(j.jobbspes_k,'.') like '" + SqlText(reppar.JobbspesKode) + "' and nvl(j.jobbkat_k,'.') like '" + SqlText(reppar.AnsvAvd) + "' and nvl(j.utf_avd,'.') like '" + SqlText(reppar.UtfAvd) + "' and j.status_k <> 'I' and j.objid = u.objid and nvl(u.eier,'.') like '" + SqlText(reppar.Utstyrseier) + "' " + reppar.UstyrsWhere + " " + s_where + " group by " +  reppar.GroupByOmrade;
				s_messg = conn.GetDataSet(ref ds_bldata, "antall", s_sql);
				if (s_messg != "OK") {
					throw new cDBException(s_messg);
				}
			}
			catch (cDBException e) {
				cUserMessage.ShowMessage(e.JTMessage);
			}
			catch (Exception e) {
				cUserMessage.ExceptionHandling(e);
			}
		}

		protected override void Dispose( bool disposing ) {
			base.Dispose(disposing);
		}
	}
}
