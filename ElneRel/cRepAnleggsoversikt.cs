/*
 * Builds a quantity report from utstyr rows of kategori UTEOBJ, summed per object group and type
 * code (RAP_ANLLIST) or per task procedure code (RAP_SKJLIST). The constructor reads grouping and
 * summary choices from the sort list and filters from the where list, composes SQL, and loads the
 * result into the dataset table "uteobjekter". It then builds a page header, a detail report band
 * with a detail row, optional group header and footer pairs, and a report footer. The grouping
 * strings and the summary flags are shared state: they decide both which SQL columns exist and
 * which bands and controls bind to them, so the two must stay in step. BeforePrint handlers
 * replace bound codes with descriptions from the database as each label prints.
 */
using System;
using System.Collections;
using System.Data;
// plugins
using FDVLib;
using DevExpress.XtraReports.UI;
using MIMEZAUserMessage;
using CommonLibraries.DatabaseManager;
using static FDVSQL.cObject;
using System.Drawing;

using DevExpress.Utils;
using JTReports;

namespace ElneRel
{
    /// <summary><p> 
    /// Plant overview report
    /// </p></summary>
    public class cRepAnleggsoversikt : cJTReportTemplet
    {
        ///<summary> 
        /// The data set
        ///</summary>
		private System.Data.DataSet ds_data;
		///<summary> 
		/// The detail report holding the data
		///</summary>
        private DetailReportBand detrep;
		///<summary> 
		/// Arraylist containing the groups to group by
		///</summary>
        private System.Collections.ArrayList al_group;
		///<summary> 
		/// Arraylist containing the summary fields to group by
		///</summary>
        private System.Collections.ArrayList al_include;
		///<summary> 
		/// Variable containing the group name for object group
		///</summary>
        private string s_elemgroup = "";
		///<summary> 
		/// Variable containing the group name for object type
		///</summary>
		private string s_elemtype = "";
		///<summary> 
		/// Variable containing the group name for plant group
		///</summary>
        private string s_anlgroup = "";
		///<summary> 
		/// Variable containing the group name for town
		///</summary>
		private string s_town = "";
        ///<summary> 
        /// Variable containing the fields to use in summary for total
        ///</summary>
        private bool b_sumtot = false;
		///<summary> 
		/// Variable containing the fields to use in summary for total area
		///</summary>
        private bool b_sumareal = false;
		///<summary> 
		/// Variable containing the fields to use in summary for total length
		///</summary>
        private bool b_sumlengde = false;
		///<summary> 
		/// Variable containing the fields to use in summary for total amount
		///</summary>
        private bool b_sumantall = false;
		///<summary> 
		/// Variable containing the fields to use in summary for total lump sum
		///</summary>
        private bool b_sumrs = false;
        /// <summary> <para>Constructor</para></summary>
        /// <param name="s_repname">
        /// Report name
        /// </param>
        /// <param name="a_where">
        /// Filter array
        /// </param>
        /// <param name="a_sort">
        /// Sort array
        /// </param>
        public cRepAnleggsoversikt(string s_repname, ArrayList a_where, ArrayList a_sort)
        {
			// The status must stay exactly "OK" for the check after the queries to pass; any other
			// text from GetDataSet is treated as an error message.
			string s_err = "OK";
            try
            {
                // Initiate dataset
                ds_data = new DataSet();
                // Both filter strings start with a space and collect " and ..." clauses that are
                // appended straight after the fixed where conditions. s_wherestd serves queries
                // that join utstyr (alias u), and s_wherenowy serves the job-specification query
                // that joins only proland.
                string s_wherestd = " ";
                string s_wherenowy = " ";

                // add parameter form
                if (a_where != null && a_where.Count > 0)
                {
                    // The parameter form is added only when there is at least one filter entry.
                    this.AddParameterForm(this.Detail, a_where, a_sort);
                }

                this.al_group = new ArrayList();
                this.al_include = new ArrayList();
                // The loops below read grouping choices from al_group and summary switches from
                // al_include, as filled from a_sort by this call. Both lists are created first
                // because they are passed by ref.
                cElneRel.BuildSortOrder(a_sort, ref al_include, ref al_group);

                // fill fields to use in summary
                if (al_group.Count > 0)
                {
                    // A grouping choice is switched on by any non-empty value, and that value is
                    // kept because AddGrouping later reads it as the sort direction. Names are
                    // compared upper-cased, so "protown" also matches. A later entry with the same
                    // name overwrites an earlier one.
                    for (int i = 0; i < al_group.Count; i++)
                    {
                        PanQuery fld = (PanQuery)al_group[i];
                        if (fld.fieldname.ToUpper() == "PROLANDGROUP")
                        {
                            if (fld.fieldvalue.Length > 0)
                            {
                                s_anlgroup = fld.fieldvalue;
                            }
                        }
                        if (fld.fieldname.ToUpper() == "PROTOWN")
                        {
                            if (fld.fieldvalue.Length > 0)
                            {
                                s_town = fld.fieldvalue;
                            }
                        }
                        if (fld.fieldname.ToUpper() == "OBJGRP_CODE")
                        {
                            if (fld.fieldvalue.Length > 0)
                            {
                                s_elemgroup = fld.fieldvalue;
                            }
                        }
                        if (fld.fieldname.ToUpper() == "OBJGRP_TYPE")
                        {
                            if (fld.fieldvalue.Length > 0)
                            {
                                s_elemtype = fld.fieldvalue;
                            }
                        }
                    }
                }
                if (al_include.Count > 0)
                {
                    // A summary flag turns on only for a value of exactly "J"; "j" or "N" leave it
                    // false. A flag is never set back to false, so one "J" among duplicate entries
                    // is enough. The else chain is equivalent to separate checks, because a name
                    // can match only one branch.
                    for (int i = 0; i < al_include.Count; i++)
                    {
                        PanQuery fld = (PanQuery)al_include[i];
                        if (fld.fieldname.ToUpper() == "SUM_TOT")
                        {
                            if (fld.fieldvalue == "J")
                            {
                                this.b_sumtot = true;
                            }
                        }
                        else
                        {
                            if (fld.fieldname.ToUpper() == "SUM_AREAL")
                            {
                                if (fld.fieldvalue == "J")
                                {
                                    this.b_sumareal = true;
                                }
                            }
                            else
                            {
                                if (fld.fieldname.ToUpper() == "SUM_LENGDE")
                                {
                                    if (fld.fieldvalue == "J")
                                    {
                                        this.b_sumlengde = true;
                                    }
                                }
                                else
                                {
                                    if (fld.fieldname.ToUpper() == "SUM_STK")
                                    {
                                        if (fld.fieldvalue == "J")
                                        {
                                            this.b_sumantall = true;
                                        }
                                    }
                                    else
                                    {
                                        if (fld.fieldname.ToUpper() == "SUM_RS")
                                        {
                                            if (fld.fieldvalue == "J")
                                            {
                                                this.b_sumrs = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (a_where != null)
                {
                    // Each recognised filter adds one AND clause, with its value quoted through
                    // SqlText. For example, PROLAND_CODE with value A'B adds " and p.proland_code
                    // = 'A''B' ". Unrecognised names add nothing.
                    for (int i = 0; i < a_where.Count; i++)
                    {
                        PanQuery fld = (PanQuery)a_where[i];
                        if (fld.fieldname.ToUpper() == "PROLAND_CODE")
                        {
                            s_wherestd = s_wherestd + " and p.proland_code = '" + SqlText(fld.fieldvalue) + "' ";
                            s_wherenowy = s_wherenowy + " and p.proland_code = '" + SqlText(fld.fieldvalue) + "' ";
                        }
                        if (fld.fieldname.ToUpper() == "OBJGRP_CODE")
                        {
                            s_wherestd = s_wherestd + " and u.objgrp_code = '" + SqlText(fld.fieldvalue) + "' ";
                            // The job-specification query has no utstyr table, so an object group
                            // or type filter cannot apply there. The always-false 1 = 2 makes that
                            // query return no rows instead of unfiltered rows.
                            s_wherenowy = s_wherenowy + " and 1 = 2 ";
                        }
                        if (fld.fieldname.ToUpper() == "OBJGRP_TYPE")
                        {
                            s_wherestd = s_wherestd + " and u.objgrp_type = '" + SqlText(fld.fieldvalue) + "' ";
                            s_wherenowy = s_wherenowy + " and 1 = 2 ";
                        }
                        if (fld.fieldname.ToUpper() == "PROLANDGROUP_CODE")
                        {
                            s_wherestd = s_wherestd + " and p.prolandgroup_code = '" + SqlText(fld.fieldvalue) + "' ";
                            s_wherenowy = s_wherenowy + " and p.prolandgroup_code = '" + SqlText(fld.fieldvalue) + "' ";
                        }
                        if (fld.fieldname.ToUpper() == "PROTOWN_CODE")
                        {
                            s_wherestd = s_wherestd + " and p.protown_code = '" + SqlText(fld.fieldvalue) + "' ";
                            s_wherenowy = s_wherenowy + " and p.protown_code = '" + SqlText(fld.fieldvalue) + "' ";
                        }
                    }
                }

                string s_reportstdgrp = "";
                string s_reportstdgrpunion = "";
                // Each grouping column comes in two forms. The select form carries an alias so
                // that the dataset column has the name AddGrouping binds to. The union form is the
                // bare expression appended to the group by list. Both forms begin with a comma
                // because they follow fixed select and group by items.
                if (s_anlgroup.Length > 0)
                {
                    s_reportstdgrp = ", p.prolandgroup_code prolandgroup_code ";
                    s_reportstdgrpunion = ", p.prolandgroup_code ";
                }
                if (s_town.Length > 0)
                {
                    s_reportstdgrp = s_reportstdgrp + ", p.protown_code protown_code ";
                    s_reportstdgrpunion = s_reportstdgrpunion + ", p.protown_code ";
                }
                // The second job-specification query has no utstyr, so it keeps only the proland
                // columns and returns null for the object group and type columns.
                string s_reportnowygrp = s_reportstdgrp;
                string s_reportnowygrpunion = s_reportstdgrpunion;
                // The object columns are added after the copy above, so the job-specification
                // query gets null placeholders under the same aliases, and its group by list has
                // no object columns.
                if (s_elemgroup.Length > 0)
                {
                    s_reportstdgrp = s_reportstdgrp + ", u.objgrp_code objgrp_code ";
                    s_reportstdgrpunion = s_reportstdgrpunion + ", u.objgrp_code ";
                    s_reportnowygrp = s_reportnowygrp + ", null objgrp_code ";
                }
                if (s_elemtype.Length > 0)
                {
                    // The type column joins code and type with "->", so group V1 with type A
                    // yields V1->A; this also keeps equal type codes under different groups apart.
                    // The objgrptype lookups in the BeforePrint handlers match on the same
                    // concatenation, so the format must be changed in both places.
                    s_reportstdgrp = s_reportstdgrp + ", u.objgrp_code || '->' || u.objgrp_type objgrp_type ";
                    s_reportstdgrpunion = s_reportstdgrpunion + ", u.objgrp_code || '->' || u.objgrp_type ";
                    s_reportnowygrp = s_reportnowygrp + ", null objgrp_type ";
                }

                // mengde sums the measure that fits the unit: areal for m2, lengde for m, and
                // antall for anything else. Because rows are grouped by lower(u.enhet), each
                // result row has one unit, and 'M2' and 'm2' merge; two m2 rows with areal 4 and 6
                // give mengde 10.
                string s_summarystdgrp = "sum(case when lower(u.enhet) = 'm2' then u.areal when lower(u.enhet) = 'm' then u.lengde else u.antall end) mengde";
                // Each column added to s_summarystdgrp gets a null counterpart here, so both
                // job-specification queries produce the same summary column names.
                string s_summarynowygrp = "null mengde";
                if (this.b_sumareal)
                {
                    // Each per-unit sum adds zero for rows of other units, so a row with enhet m
                    // has mengde_areal 0, and the footer sum of mengde_areal totals only m2 rows.
                    // The column exists only while b_sumareal is true, the same condition under
                    // which AddSummaryFields binds to it.
                    s_summarystdgrp = s_summarystdgrp + ", sum(case when lower(u.enhet) = 'm2' then u.areal else 0 end) mengde_areal";
                    s_summarynowygrp = s_summarynowygrp + ", null mengde_areal";
                }
                if (this.b_sumlengde)
                {
                    s_summarystdgrp = s_summarystdgrp + ", sum(case when lower(u.enhet) = 'm' then u.lengde else 0 end) mengde_lengde";
                    s_summarynowygrp = s_summarynowygrp + ", null mengde_lengde";
                }
                if (this.b_sumantall)
                {
                    s_summarystdgrp = s_summarystdgrp + ", sum(case when lower(u.enhet) = 'stk' then u.antall else 0 end) mengde_stk";
                    s_summarynowygrp = s_summarynowygrp + ", null mengde_stk";
                }
                if (this.b_sumrs)
                {
                    // The rs sum reads antall, as the stk sum does.
                    s_summarystdgrp = s_summarystdgrp + ", sum(case when lower(u.enhet) = 'rs' then u.antall else 0 end) mengde_rs";
                    s_summarynowygrp = s_summarynowygrp + ", null mengde_rs";
                }

                string s_sql = "";
                // RAP_ANLLIST yields one row per unit and object group.type code. beskrivelse
                // joins the group and type descriptions from the language column chosen by
                // LangSuffix. The group by repeats the select expressions for kode and
                // beskrivelse, then adds the unaliased grouping columns.
                if (s_repname == "RAP_ANLLIST")
                {
                    s_sql = "select "
                        + s_summarystdgrp + ", "
                        + "lower(u.enhet) enhet, "
                        + "u.objgrp_code || '.' || u.objgrp_type kode, "
                        + "o1.description_" + cStartData.LangSuffix + " || ' - ' || o2.description_"
                        + cStartData.LangSuffix + " beskrivelse "
                        + s_reportstdgrp
                        + "from proland p, utstyr u, objgrp o1, objgrptype o2 "
                        + "where p.proland_code = u.proland_code "
                        + "and u.kategori = 'UTEOBJ' "
                        + "and u.objgrp_code = o1.objgrp_code "
                        + "and u.objgrp_code = o2.objgrp_code "
                        + "and u.objgrp_type = o2.objgrp_type "
                        + s_wherestd
                        + "group by lower(u.enhet), u.objgrp_code || '.' || u.objgrp_type, o1.description_"
                        + cStartData.LangSuffix + " || ' - ' || o2.description_"
                        + cStartData.LangSuffix + " "
                        + s_reportstdgrpunion
                        + "order by u.objgrp_code || '.' || u.objgrp_type";
                    // The rows go into the table "uteobjekter", the DataMember and binding prefix
                    // that every band and control below uses.
                    s_err = ActiveDatabase.DatabaseHandler.GetDataSet(ds_data, "uteobjekter", s_sql);
                }
                else
                {
                    // RAP_SKJLIST first sums utstyr rows through the job specifications linked by
                    // objid, per unit and task procedure. It then loads job specifications tied
                    // directly to proland rows through p.objectid, with an empty enhet and null
                    // amounts.
                    if (s_repname == "RAP_SKJLIST")
                    {
                        s_sql = "select "
                            + s_summarystdgrp + ", "
                            + "lower(u.enhet) enhet, "
                            + "t.taskproc_code kode, "
                            + "t.description_" + cStartData.LangSuffix + " beskrivelse "
                            + s_reportstdgrp
                            + "from proland p, utstyr u, t29jobb_spesifikasjon js, std_taskproc t "
                            + "where p.proland_code = u.proland_code "
                            + "and u.kategori = 'UTEOBJ' "
                            + "and u.objid = js.objid and js.taskproc_code = t.taskproc_code "
                            + s_wherestd
                            + "group by lower(u.enhet), t.taskproc_code, t.description_"
                            + cStartData.LangSuffix + " "
                            + s_reportstdgrpunion
                            + "order by t.taskproc_code";
                        s_err = ActiveDatabase.DatabaseHandler.GetDataSet(ds_data, "uteobjekter", s_sql);
                        // This query groups only by task code, task description and the proland
                        // grouping columns in s_reportnowygrpunion; its null object and amount
                        // columns need no grouping.
                        s_sql = "select "
                                + s_summarynowygrp + ", "
                                + "'' enhet, "
                                + "t.taskproc_code kode, "
                                + "t.description_" + cStartData.LangSuffix + " beskrivelse "
                                + s_reportnowygrp
                                + "from proland p, t29jobb_spesifikasjon js, std_taskproc t "
                                + "where p.objectid = js.objid "
                                + "and js.taskproc_code = t.taskproc_code "
                                + s_wherenowy
                                + "group by t.taskproc_code, t.description_"
                                + cStartData.LangSuffix + " "
                                + s_reportnowygrpunion
                                + "order by t.taskproc_code";
                        s_err = ActiveDatabase.DatabaseHandler.GetDataSet(ds_data, "uteobjekter", s_sql);
                    }
                }

                // A non-OK status is raised as a DatabaseException and caught at the end of this
                // constructor, where its message is shown. The bands below are then not added.
                if (s_err != "OK")
                {
                    throw new DatabaseException(s_err);
                }

                // bands
                Bands.Add(AddPageHeader());

                // detail report
                this.detrep = new DetailReportBand();
                // detrep must be created before AddSectionPlant runs, because AddGrouping adds its
                // bands to this.detrep directly. The grouping strings and summary flags must also
                // be set by this point, since AddSectionPlant and AddSummary read them.
                this.detrep.DataSource = ds_data;
                this.detrep.DataMember = "uteobjekter";
                this.detrep.Bands.Add( AddSectionPlant());
                this.detrep.Bands.Add(AddSummary());
                this.Bands.Add(this.detrep);
            }
            catch (DatabaseException ex_db)
            {
                cUserMessage.ShowMessage(ex_db.DatabaseMessage);
            }
            catch (Exception)
            {
            }
        }

        ///<summary>
        /// Doubles single quotes in a value placed inside an SQL string literal
        ///</summary>
        private static string SqlText(string s_value)
        {
            // null comes back unchanged; otherwise each single quote is doubled, so O'Neil becomes
            // O''Neil and stays inside the quoted SQL literal.
            return s_value == null ? s_value : s_value.Replace("'", "''");
        }

		///<summary>
		/// Method to add page header 
		///</summary>
        private PageHeaderBand AddPageHeader()
        {
            // The four title cells start at 0, 60, 450 and 525 with widths 60, 390, 75 and 75,
            // which add up to the 600-wide table. These match the detail cells in AddSectionPlant,
            // so the two layouts must be changed together.
            PageHeaderBand thisband = new PageHeaderBand();
            thisband.KeepTogether = true;

            cJTXRTableHeader tbl = new cJTXRTableHeader(600);
            tbl.Size = new Size(600, 25);
            tbl.Top = 10;
            tbl.Left = 0;
            thisband.Controls.Add(tbl);

            cJTXRTableHeaderRow row = new cJTXRTableHeaderRow();
            row.Size = new Size(600, 25);
            row.Location = new Point(0, 0);
            tbl.Rows.Add(row);

            cJTXRTableCell tblc = new cJTXRTableCell();
            tblc.Left = 0;
            tblc.Top = 0;
            tblc.Size = new Size(60, 20);
            tblc.CanGrow = true;
            tblc.CanShrink = true;
            tblc.Text = "Kode";
            row.Cells.Add(tblc);
            tblc = null;

            tblc = new cJTXRTableCell();
            tblc.Left = 60;
            tblc.Top = 0;
            tblc.Size = new Size(390, 20);
            tblc.CanGrow = true;
            tblc.CanShrink = true;
            tblc.Text = "Betegnelse";
            row.Cells.Add(tblc);
            tblc = null;

            tblc = new cJTXRTableCell();
            tblc.Left = 450;
            tblc.Top = 0;
            tblc.Size = new Size(75, 20);
            tblc.CanGrow = true;
            tblc.CanShrink = true;
            tblc.Text = "Mengde";
            row.Cells.Add(tblc);
            tblc = null;

            tblc = new cJTXRTableCell();
            tblc.Left = 525;
            tblc.Top = 0;
            tblc.Size = new Size(75, 20);
            tblc.CanGrow = true;
            tblc.CanShrink = true;
            tblc.Text = "Enhet";
            row.Cells.Add(tblc);

            thisband.Height = 60;

            return thisband;
        }

        ///<summary><para>
        /// Report header
        ///</para></summary>
        ///<return>
        /// Band containing report header
        ///</return>
        private ReportHeaderBand AddHeader()
        {

            ReportHeaderBand thisband = new ReportHeaderBand();
            thisband.KeepTogether = true;
			thisband.Height = 60;

            return thisband;
        }

		/// <summary><para>
		/// Method for adding summary fields 
		/// </para></summary>
		/// <param name="s_level">
		/// Sumlevel, default report level
		/// </param>
		/// <param name="thisband">
		/// The band to contain the fields
		/// </param>
        /// <returns>
        /// Integer
        /// </returns>
        private int AddSummaryFields(string s_level, Band thisband)
        {
    
            // i_topadjust is the vertical offset of the next summary row. It starts at 0 and grows
            // by 30 for each enabled summary, which places its label at x 10, value at x 220 and
            // unit at x 380. With the total and area sums on, the rows sit at y 30 and 60 and the
            // method returns 60; with none on it returns 0, which callers use to skip their
            // heading.
            int i_topadjust = 0;
            if (this.b_sumtot)
            {
                cJTXRLabel lbl = new cJTXRLabel();
                
                lbl.Location = new Point(10, 30 + i_topadjust);
                lbl.Width = 200;
                lbl.Text = cJTApplicationText.GetUserMessage(ActiveDatabase.DatabaseHandler, "TOTAMOUNT");
                thisband.Controls.Add(lbl);
            
				cJTXRText txb = new cJTXRText();
				txb.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
				// The value is bound to mengde and summed. Running sets where the sum resets:
				// "Report" sums over the whole detail report, and "Group" restarts for each group.
				// Any other s_level leaves Running at its default.
				txb.DataBindings.Add(new XRBinding("Text", ds_data, "uteobjekter.mengde"));
                txb.Summary = new XRSummary();
                txb.Summary.Func = SummaryFunc.Sum;
                txb.Summary.FormatString = "{0:n2}";
                if (s_level == "Report")
                { 
                    txb.Summary.Running = SummaryRunning.Report;
                }
                else 
                {
                    if (s_level == "Group")
                    { 
                        txb.Summary.Running = SummaryRunning.Group;
                    }
                }
				txb.Location = new Point(220, 30 + i_topadjust);
				txb.Width = 150;
				thisband.Controls.Add(txb);

				cJTXRLabel unit = new cJTXRLabel();
				unit.Location = new Point(380, 30 + i_topadjust);
				unit.Width = 150;
				// The total adds mengde over rows of every unit, so its unit label names all four.
				unit.Text = "m2/m/stk/rs";
				thisband.Controls.Add(unit);

                i_topadjust = i_topadjust + 30;
            }

			if (this.b_sumareal)
			{
				cJTXRLabel lbl = new cJTXRLabel();

				lbl.Location = new Point(10, 30 + i_topadjust);
				lbl.Width = 200;
				lbl.Text = cJTApplicationText.GetUserMessage(ActiveDatabase.DatabaseHandler, "TOTAREAL");
				thisband.Controls.Add(lbl);

				cJTXRText txb = new cJTXRText();
				txb.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
				// mengde_areal is only selected when b_sumareal is set, the same flag that guards
				// this block.
				txb.DataBindings.Add(new XRBinding("Text", ds_data, "uteobjekter.mengde_areal"));
				txb.Summary = new XRSummary();
				txb.Summary.Func = SummaryFunc.Sum;
				txb.Summary.FormatString = "{0:n2}";
				if (s_level == "Report")
				{ 
					txb.Summary.Running = SummaryRunning.Report;
				}
				else 
				{
					if (s_level == "Group")
					{ 
						txb.Summary.Running = SummaryRunning.Group;
					}
				}
				txb.Location = new Point(220, 30 + i_topadjust);
				txb.Width = 150;
				thisband.Controls.Add(txb);

				cJTXRLabel unit = new cJTXRLabel();
				unit.Location = new Point(380, 30 + i_topadjust);
				unit.Width = 50;
				unit.Text = "m2";
				thisband.Controls.Add(unit);

				i_topadjust = i_topadjust + 30;
			}
			if (this.b_sumlengde)
			{
				cJTXRLabel lbl = new cJTXRLabel();

				lbl.Location = new Point(10, 30 + i_topadjust);
				lbl.Width = 200;
				lbl.Text = cJTApplicationText.GetUserMessage(ActiveDatabase.DatabaseHandler, "TOTLENGDE");
				thisband.Controls.Add(lbl);

				cJTXRText txb = new cJTXRText();
				txb.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
				txb.DataBindings.Add(new XRBinding("Text", ds_data, "uteobjekter.mengde_lengde"));
				txb.Summary = new XRSummary();
				txb.Summary.Func = SummaryFunc.Sum;
				txb.Summary.FormatString = "{0:n2}";
				if (s_level == "Report")
				{ 
					txb.Summary.Running = SummaryRunning.Report;
				}
				else 
				{
					if (s_level == "Group")
					{ 
						txb.Summary.Running = SummaryRunning.Group;
					}
				}
				txb.Location = new Point(220, 30 + i_topadjust);
				txb.Width = 150;
				thisband.Controls.Add(txb);

				cJTXRLabel unit = new cJTXRLabel();
				unit.Location = new Point(380, 30 + i_topadjust);
				unit.Width = 50;
				unit.Text = "m";
				thisband.Controls.Add(unit);

				i_topadjust = i_topadjust + 30;
			}
			if (this.b_sumantall)
			{
				cJTXRLabel lbl = new cJTXRLabel();

				lbl.Location = new Point(10, 30 + i_topadjust);
				lbl.Width = 200;
				lbl.Text = cJTApplicationText.GetUserMessage(ActiveDatabase.DatabaseHandler, "TOTSTK");
				thisband.Controls.Add(lbl);

				cJTXRText txb = new cJTXRText();
				txb.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
				txb.DataBindings.Add(new XRBinding("Text", ds_data, "uteobjekter.mengde_stk"));
				txb.Summary = new XRSummary();
				txb.Summary.Func = SummaryFunc.Sum;
				txb.Summary.FormatString = "{0:n2}";
				if (s_level == "Report")
				{ 
					txb.Summary.Running = SummaryRunning.Report;
				}
				else 
				{
					if (s_level == "Group")
					{ 
						txb.Summary.Running = SummaryRunning.Group;
					}
				}
				txb.Location = new Point(220, 30 + i_topadjust);
				txb.Width = 150;
				thisband.Controls.Add(txb);

				cJTXRLabel unit = new cJTXRLabel();
				unit.Location = new Point(380, 30 + i_topadjust);
				unit.Width = 50;
				unit.Text = "stk";
				thisband.Controls.Add(unit);

				i_topadjust = i_topadjust + 30;
			}
			if (this.b_sumrs)
			{
				cJTXRLabel lbl = new cJTXRLabel();

				lbl.Location = new Point(10, 30 + i_topadjust);
				lbl.Width = 200;
				lbl.Text = cJTApplicationText.GetUserMessage(ActiveDatabase.DatabaseHandler, "TOTRS");
				thisband.Controls.Add(lbl);

				cJTXRText txb = new cJTXRText();
				txb.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
				txb.DataBindings.Add(new XRBinding("Text", ds_data, "uteobjekter.mengde_rs"));
				txb.Summary = new XRSummary();
				txb.Summary.Func = SummaryFunc.Sum;
				txb.Summary.FormatString = "{0:n2}";
				if (s_level == "Report")
				{ 
					txb.Summary.Running = SummaryRunning.Report;
				}
				else 
				{
					if (s_level == "Group")
					{ 
						txb.Summary.Running = SummaryRunning.Group;
					}
				}
				txb.Location = new Point(220, 30 + i_topadjust);
				txb.Width = 150;
				thisband.Controls.Add(txb);

				cJTXRLabel unit = new cJTXRLabel();
				unit.Location = new Point(380, 30 + i_topadjust);
				unit.Width = 50;
				unit.Text = "rs";
				thisband.Controls.Add(unit);

				i_topadjust = i_topadjust + 30;
			}
			return i_topadjust;
        }

        ///<summary> 
        /// Report footer
        ///</summary>
        ///<return>
        /// Band containing report footer
        ///</return>
        private ReportFooterBand AddSummary()
        {
            ReportFooterBand thisband = new ReportFooterBand();
            thisband.KeepTogether = true;

            // The heading is added only when at least one summary row exists; it sits at y 10,
            // above the summary rows that start at y 30.
            if (this.AddSummaryFields("Report", thisband) > 0) 
            { 
                cJTXRText txb = new cJTXRText();
                txb.Name = "txb_prolandgroup";
                txb.Text = cJTApplicationText.GetUserMessage("MSummary");
                txb.Location = new Point(10, 10);
                txb.Width = 600;
                txb.Font = new System.Drawing.Font("Tahoma", 9, System.Drawing.FontStyle.Bold);
                txb.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
                txb.BorderColor = Color.LightBlue;
                txb.BorderWidth = 1;
                txb.Height = 18;
                thisband.Controls.Add(txb);
            }
            
            return thisband;
        }

        ///<summary> 
        /// Method to add grouping
        ///</summary>
        /// <param name="s_grpfieldname">
        /// Fieldname to group by
        /// </param>
        /// <param name="i_level">
        /// Grouping level, counting integer.
        /// </param>
        private void AddGrouping(string s_grpfieldname, ref int i_level)
        {
            //Add bands
            cJTXRText txb = new cJTXRText();
            // The header text is bound to the group column, and the BeforePrint handler chosen
            // below replaces the code with its description. A field name outside the four handled
            // ones would print its raw value.
            txb.DataBindings.Add(new XRBinding("Text", ds_data, "uteobjekter." + s_grpfieldname));
            txb.Name = "txb_" + s_grpfieldname;
            if (s_grpfieldname == "prolandgroup_code")
            {
                txb.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_anl_BeforePrint);
            }
            else
            {
                if (s_grpfieldname == "protown_code")
                {
                    txb.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_town_BeforePrint);
                }
                else
                {
                    if (s_grpfieldname == "objgrp_code")
                    {
                        txb.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_objgrpcode_BeforePrint);
                    }
                    else
                    {
                        if (s_grpfieldname == "objgrp_type")
                        {
                            txb.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_objgrptype_BeforePrint);
                        }
                    }
                }
            }
            txb.Location = new Point(0, 0);
            txb.Width = 600;
            txb.Font = new System.Drawing.Font("Tahoma", 12, System.Drawing.FontStyle.Bold);

            GroupHeaderBand ghead = new GroupHeaderBand();
            ghead.Height = 0;
            ghead.Level = i_level;
            ghead.BackColor = Color.LightBlue;

            GroupField gfld = new GroupField();
            // The GroupField names the dataset column, so the aliases in the constructor's SQL
            // must equal these field names.
            gfld.FieldName = s_grpfieldname;
            // The sort direction of each group band comes from the value stored for its own
            // grouping choice. Only "ASC" gives ascending, and any other value, including an empty
            // one, gives descending.
            string s_order = s_grpfieldname == "protown_code" ? this.s_town
                : s_grpfieldname == "objgrp_code" ? this.s_elemgroup
                : s_grpfieldname == "objgrp_type" ? this.s_elemtype
                : this.s_anlgroup;
            if (s_order == "ASC")
            {
                gfld.SortOrder = XRColumnSortOrder.Ascending;
            }
            else
            {
                gfld.SortOrder = XRColumnSortOrder.Descending;
            }
            ghead.GroupFields.Add(gfld);

            ghead.Controls.Add(txb);
            
            // line in footer
            XRLine lgrp = new XRLine();
            lgrp.ForeColor = Color.LightBlue;
            lgrp.LineWidth = 3;
            lgrp.LineDirection = LineDirection.Slant;
            lgrp.Location = new Point(0, 0);
            lgrp.Width = 600;
            
            GroupFooterBand gfoot = new GroupFooterBand();
            gfoot.Level = i_level;
            // The footer sums use Group running, and the returned offset places the label, line
            // and height. Two enabled summaries give 60, so the line sits at top 70 and the footer
            // is 75 high. With none, the label is skipped, the line sits at 10 and the height is
            // 15.
            int i_grouptopadjust = this.AddSummaryFields("Group", gfoot);

            // group label
            if (i_grouptopadjust > 0)
            {
                // The footer label binds the same column as the header. Its end handler prints the
                // MSummary text followed by " for " and the description.
                txb = new cJTXRText();
                txb.DataBindings.Add( new XRBinding("Text", ds_data,  "uteobjekter." + s_grpfieldname));
                txb.Name = "txb_end_" + s_grpfieldname;
                if (s_grpfieldname == "prolandgroup_code")
                {
                    txb.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_anl_end_BeforePrint);
                }
                else
                {
                    if (s_grpfieldname == "protown_code")
                    {
                        txb.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_town_end_BeforePrint);
                    }
                    else
                    {
                        if (s_grpfieldname == "objgrp_code")
                        {
                            txb.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_objgrpcode_end_BeforePrint);
                        }
                        else
                        {
                            if (s_grpfieldname == "objgrp_type")
                            {
                                txb.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_objgrptype_end_BeforePrint);
                            }
                        }
                    }
                }
                txb.Location = new Point(10, 10);
                txb.Width = 600;
                txb.Font = new System.Drawing.Font("Tahoma", 9, System.Drawing.FontStyle.Bold);
                txb.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
                txb.BorderColor = Color.LightBlue;
                txb.BorderWidth = 1;
                txb.Height = 18;
                gfoot.Controls.Add(txb);
            }

            lgrp.Top = i_grouptopadjust + 10;
            gfoot.Controls.Add(lgrp);

            gfoot.Height = i_grouptopadjust + 15;

            // The header and footer of one grouping share i_level and are added to the detail
            // report, not to the detail band being built by the caller.
            this.detrep.Bands.Add(ghead);
            this.detrep.Bands.Add(gfoot);

            // i_level is passed by ref, so the next grouping gets the next level number.
            i_level = i_level + 1;
        }

        ///<summary> 
        /// Method for adding detail band
        ///</summary>
        ///<return>
        /// Band containing section plant elements
        ///</return>
        private DetailBand AddSectionPlant()
        {
            
            // Add tablepanels
            DetailBand thisband = new DetailBand();
            thisband.KeepTogether = true;

            cJTXRTableData tbl = new cJTXRTableData(false);
            tbl.Size = new Size(600, 25);
            tbl.Top = 10;
            tbl.Left = 0;
            thisband.Controls.Add(tbl);

            // The order of calls assigns the levels: each enabled grouping takes the next number
            // in the order plant group, town, object group, object type. With only town and object
            // type chosen, they get 0 and 1. Each grouping is added under the same non-empty test
            // that added its column to the SQL, so the bound column exists.
            int i_level = 0;
            if (this.s_anlgroup.Length > 0)
            {
                this.AddGrouping("prolandgroup_code", ref i_level);
            }
            if (this.s_town.Length > 0)
            {
                this.AddGrouping("protown_code", ref i_level);
            }
            //obj group
            if (this.s_elemgroup.Length > 0)
            {
                this.AddGrouping("objgrp_code", ref i_level);
            }

            //obj type
            if (this.s_elemtype.Length > 0)
            {
                this.AddGrouping("objgrp_type", ref i_level);
            }

            cJTXRTableRow row = new cJTXRTableRow();
            row.Size = new Size(600, 25);
            row.Location = new Point(0, 0);
            tbl.Rows.Add(row);

            cJTXRTableCell tblc = new cJTXRTableCell();
            tblc.Left = 0;
            tblc.Top = 0;
            tblc.Size = new Size(60, 20);
            tblc.CanGrow = true;
            tblc.CanShrink = true;
            // The binding path uteobjekter.kode names the table loaded in the constructor; the
            // other three cells follow the same pattern.
            tblc.DataBindings.Add(new XRBinding("Text", null, "uteobjekter.kode"));
            row.Cells.Add(tblc);
            tblc = null;

            tblc = new cJTXRTableCell();
            tblc.Left = 60;
            tblc.Top = 0;
            tblc.Size = new Size(390, 20);
            tblc.CanGrow = true;
            tblc.CanShrink = true;
            tblc.DataBindings.Add(new XRBinding("Text", null, "uteobjekter.beskrivelse"));
            row.Cells.Add(tblc);
            tblc = null;

            tblc = new cJTXRTableCell();
            tblc.Left = 450;
            tblc.Top = 0;
            tblc.Size = new Size(75, 20);
            tblc.CanGrow = true;
            tblc.CanShrink = true;
            tblc.DataBindings.Add(new XRBinding("Text", null, "uteobjekter.mengde"));
            row.Cells.Add(tblc);
            tblc = null;

            tblc = new cJTXRTableCell();
            tblc.Left = 525;
            tblc.Top = 0;
            tblc.Size = new Size(75, 20);
            tblc.CanGrow = true;
            tblc.CanShrink = true;
            tblc.DataBindings.Add(new XRBinding("Text", null, "uteobjekter.enhet"));
            row.Cells.Add(tblc);

            thisband.Height = 0;

            return thisband;
        }

        /// <summary>
        /// The bound object group code is read from the label text and looked up in objgrp using
        /// the language column from LangSuffix. When the lookup returns the text NOTVALID, the
        /// label keeps the code; otherwise it shows the MSummary text followed by " for " and the
        /// description. One query runs each time the label prints.
        /// </summary>
        private void txb_objgrpcode_end_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            DevExpress.XtraReports.UI.XRLabel tb = (DevExpress.XtraReports.UI.XRLabel)sender;
            string s_id = tb.Text;
            string s_desc = "";
            ActiveDatabase.DatabaseHandler.GetText("select description_" + cStartData.LangSuffix 
                + " from objgrp where objgrp_code = '" + SqlText(s_id) + "'", ref s_desc);
            if (s_desc != "NOTVALID")
            {
                tb.Text = cJTApplicationText.GetUserMessage("MSummary") + " for " + s_desc;
            }
        }

        /// <summary>
        /// This runs the same objgrp lookup as the footer handler, but shows the description alone.
        /// </summary>
        private void txb_objgrpcode_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            DevExpress.XtraReports.UI.XRLabel tb = (DevExpress.XtraReports.UI.XRLabel)sender;
            string s_id = tb.Text;
            string s_desc = "";
            ActiveDatabase.DatabaseHandler.GetText("select description_" + cStartData.LangSuffix 
                + " from objgrp where objgrp_code = '" + SqlText(s_id) + "'", ref s_desc);
            if (s_desc != "NOTVALID")
            {
                tb.Text = s_desc;
            }
        }

        /// <summary>
        /// The label holds the code-&gt;type value built in the SQL, so objgrptype is matched on
        /// the same concatenation.
        /// </summary>
        private void txb_objgrptype_end_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            DevExpress.XtraReports.UI.XRLabel tb = (DevExpress.XtraReports.UI.XRLabel)sender;
            string s_id = tb.Text;
            string s_desc = "";
            ActiveDatabase.DatabaseHandler.GetText("select description_" + cStartData.LangSuffix 
                + " from objgrptype where objgrp_code || '->' || objgrp_type = '" + SqlText(s_id) + "'", ref s_desc);
            if (s_desc != "NOTVALID")
            {
                tb.Text = cJTApplicationText.GetUserMessage("MSummary") + " for " + s_desc;
            }
        }

        /// <summary>
        /// This is the header variant of the type lookup and shows the description alone.
        /// </summary>
        private void txb_objgrptype_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            DevExpress.XtraReports.UI.XRLabel tb = (DevExpress.XtraReports.UI.XRLabel)sender;
            string s_id = tb.Text;
            string s_desc = "";
            ActiveDatabase.DatabaseHandler.GetText("select description_" + cStartData.LangSuffix 
                + " from objgrptype where objgrp_code || '->' || objgrp_type = '" + SqlText(s_id) + "'", ref s_desc);
            if (s_desc != "NOTVALID")
            {
                tb.Text = s_desc;
            }
        }

        /// <summary>
        /// Town names come from the name column, which has no language suffix.
        /// </summary>
        private void txb_town_end_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            DevExpress.XtraReports.UI.XRLabel tb = (DevExpress.XtraReports.UI.XRLabel)sender;
            string s_id = tb.Text;
            string s_desc = "";
            ActiveDatabase.DatabaseHandler.GetText("select name from protown where protown_code = '" 
                + SqlText(s_id) + "'", ref s_desc);
            if (s_desc != "NOTVALID")
            {
                tb.Text = cJTApplicationText.GetUserMessage("MSummary") + " for " + s_desc;
            }
        }

        /// <summary>
        /// Plant group names come from group_name_ in the current language.
        /// </summary>
        private void txb_anl_end_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            DevExpress.XtraReports.UI.XRLabel tb = (DevExpress.XtraReports.UI.XRLabel)sender;
            string s_id = tb.Text;
            string s_desc = "";
            ActiveDatabase.DatabaseHandler.GetText("select group_name_" + cStartData.LangSuffix 
                + " from prolandgroup where prolandgroup_code = '" + SqlText(s_id) + "'", ref s_desc);
            if (s_desc != "NOTVALID")
            {
                tb.Text = cJTApplicationText.GetUserMessage("MSummary") + " for " + s_desc;
            }
        }

        /// <summary>
        /// This is the header variant of the town lookup; the label keeps the code when the lookup
        /// returns NOTVALID.
        /// </summary>
        private void txb_town_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            DevExpress.XtraReports.UI.XRLabel tb = (DevExpress.XtraReports.UI.XRLabel)sender;
            string s_id = tb.Text;
            string s_desc = "";
            ActiveDatabase.DatabaseHandler.GetText("select name from protown where protown_code = '" + SqlText(s_id) + "'", ref s_desc);
            if (s_desc != "NOTVALID")
            {
                tb.Text = s_desc;
            }
        }

        /// <summary>
        /// This is the header variant of the plant group lookup and shows the group name alone.
        /// </summary>
        private void txb_anl_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            DevExpress.XtraReports.UI.XRLabel tb = (DevExpress.XtraReports.UI.XRLabel)sender;
            string s_id = tb.Text;
            string s_desc = "";
            ActiveDatabase.DatabaseHandler.GetText("select group_name_" + cStartData.LangSuffix + " from prolandgroup where prolandgroup_code = '" + SqlText(s_id) + "'", ref s_desc);
            if (s_desc != "NOTVALID")
            {
                tb.Text = s_desc;
            }
        }
        /// <summary>
        /// Skriver ut kode,beskrivelse for anlegg,objekt gruppe og type
        /// </summary>
        private void txb_obj_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            object bob = this.detrep.GetCurrentRow();
            if (bob == null)
                return;
            DataRow dr = ((System.Data.DataRowView)bob).Row;
            string s_gruppeKode = "";
            string s_typeKode = "";
            if (dr != null)
            {
                string s_gruppeDesc = "";
                string s_typeDesc = "";
                if (dr.Table.Columns.Contains("objgrp_code"))
                {
                    s_gruppeKode = dr["objgrp_code"].ToString();
                    ActiveDatabase.DatabaseHandler.GetText("select description_" + cStartData.LangSuffix + " from objgrp where objgrp_code = '" + SqlText(s_gruppeKode) + "'", ref s_gruppeDesc);
                }
                if (dr.Table.Columns.Contains("objgrp_type"))
                {
                    s_typeKode = dr["objgrp_type"].ToString();
                    ActiveDatabase.DatabaseHandler.GetText("select description_" + cStartData.LangSuffix + " from objgrptype where objgrp_code = '" + SqlText(s_gruppeKode) + "' and objgrp_type = '" + SqlText(s_typeKode) + "'", ref s_typeDesc);
                }
                ((DevExpress.XtraReports.UI.XRLabel)sender).Text = s_gruppeKode + "." + s_typeKode + "  " + s_gruppeDesc + " - " + s_typeDesc;
            }
        }
        /// <summary>
        /// Skriver ut overskrift for tiltak
        /// </summary>
        private void txb_prompt_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            object bob = this.detrep.GetCurrentRow();
            if (bob == null)
                return;
            DataRow dr = ((System.Data.DataRowView)bob).Row;
            string s_kode = "";
            if (dr != null)
            {
                if (dr.Table.Columns.Contains("taskproc_code"))
                {
                    s_kode = dr["taskproc_code"].ToString();
                }
                DevExpress.XtraReports.UI.XRLabel tb = (DevExpress.XtraReports.UI.XRLabel)sender;
                string s_buff = "";
                int i_index;
                if (tb.Text.Length > 0 && s_kode.Length > 0 && int.TryParse(tb.Text, out i_index))
                {
                    ActiveDatabase.DatabaseHandler.GetText("select description_" + cStartData.LangSuffix + " from std_taskproc_det where taskproc_code = '" + SqlText(s_kode) + "' and isyindex = " + i_index.ToString(), ref s_buff);
                    tb.Text = s_buff + ":";
                }
            }
        }
        /// <summary>
        /// Skriver ut kode og beskrivelse for tiltak
        /// </summary>
        private void txb_js_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            object bob = this.detrep.GetCurrentRow();
            if (bob == null)
                return;
            DataRow dr = ((System.Data.DataRowView)bob).Row;
            string s_kode = "";
            if (dr != null)
            {
                string s_header = "";
                string s_ovskrift = "";
                if (dr.Table.Columns.Contains("taskproc_code"))
                {
                    s_kode = dr["taskproc_code"].ToString();
                    ActiveDatabase.DatabaseHandler.GetText("select description_" + cStartData.LangSuffix + " from std_taskproc where taskproc_code = '" + SqlText(s_kode) + "'", ref s_header);
                }
                if (dr.Table.Columns.Contains("ovskrift"))
                {
                    s_ovskrift = dr["ovskrift"].ToString();
                    if (s_ovskrift.Length > 0 && s_header.Length > 0 && s_header != s_ovskrift)
                    {
                        s_header = s_header + " - " + s_ovskrift;
                    }
                }
                ((DevExpress.XtraReports.UI.XRLabel)sender).Text = s_kode + " - " + s_header;
            }
        }

    }
}
