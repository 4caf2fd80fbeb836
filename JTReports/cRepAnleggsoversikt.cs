/*
 * Builds a grouped quantity report with DevExpress XtraReports from SQL chosen by report name and
 * loaded into a DataSet table named "uteobjekter". The constructor reads grouping and sum options
 * from the sort list and filters from the where list into fields. It turns them into SQL
 * fragments, runs the query or queries, and then assembles the bands: a page header, plus a detail
 * report band holding the detail row, nested group headers and footers, and a report footer of
 * totals. The grouping and sum fields set in the constructor are read again by AddSectionPlant,
 * AddGrouping and AddSummaryFields, so they must be filled before any band is built. At print time
 * the BeforePrint handlers replace bound codes in group captions with descriptions read through
 * the active connection.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;

using JTDBConn;
using JTUserMessage;
using JTLib;
using WELDEBEX;

namespace JTReports
{
    /// <summary>
    /// Derives from cJTReportTemplet, whose Bands collection, Detail band and AddParameterForm this
    /// class uses; all configuration happens once in the constructor.
    /// </summary>
    public class cRepAnleggsoversikt : cJTReportTemplet
    {
        /// <summary>
        /// Filled by the constructor's queries; every binding in the report reads from its
        /// "uteobjekter" table.
        /// </summary>
        private DataSet ds_data;
        /// <summary>
        /// Owns the data source for the body of the report. AddSectionPlant and AddGrouping add
        /// their bands to it, so it must be created before they are called, as the constructor
        /// does.
        /// </summary>
        private DetailReportBand detrep;
        /// <summary>
        /// Grouping entries produced by BuildSortOrder, each read as a cObject.PanQuery with
        /// fieldname and fieldvalue.
        /// </summary>
        private ArrayList al_group;
        /// <summary>
        /// Include entries produced by BuildSortOrder; only the five sum switches are read from
        /// them.
        /// </summary>
        private ArrayList al_include;

        /// <summary>
        /// Grouping values. An empty value means the grouping is off. A non-empty value turns the
        /// grouping on and also gives the group's sort direction.
        /// </summary>
        private string s_elemgroup = "";
        private string s_elemtype = "";
        private string s_anlgroup = "";
        private string s_town = "";
        /// <summary>
        /// Sum switches. Each one adds a total row to the report footer and to every group footer.
        /// The last four also add a column to the SQL select list.
        /// </summary>
        private Boolean b_sumtot = false;
        private Boolean b_sumareal = false;
        private Boolean b_sumlengde = false;
        private Boolean b_sumantall = false;
        private Boolean b_sumrs = false;

        /// <summary>
        /// s_repname picks the query: "RAP_ANLLIST" runs one query and "RAP_SKJLIST" runs two. For
        /// any other name no query runs and the bands are built over an empty DataSet. a_where may
        /// be null.
        /// </summary>
        public cRepAnleggsoversikt(
            string s_repname, 
            ArrayList a_where,
            ArrayList a_sort
            )
        {
            string s_SQL;
            // Starts as "OK" so that a report name which runs no query still passes the status
            // check below.
            string s_rc = "OK";
            string s_sortrc;

            try
            {
                //Create a data set.
                ds_data = new DataSet();

                // Both fragments start with a space, and every condition adds " and ...", so each
                // can be appended directly after a fixed where clause. s_proljtwhere filters the
                // equipment queries; s_natwhere filters the query that reads proland alone.
                string s_proljtwhere = " ";
                string s_natwhere = " ";

                if ((a_where != null) && (a_where.Count > 0))
                {
                    // The parameter form is added only when at least one filter was given.
                    AddParameterForm(this.Detail, a_where, a_sort);
                }

                //Get sort and grouping
                al_group = new ArrayList();
                al_include = new ArrayList();

                // BuildSortOrder fills both lists through ref before they are read below.
                s_sortrc = cJTReports.BuildSortOrder(a_sort, ref al_include, ref al_group);

                if (al_group.Count > 0)
                {
                    // Field names are compared case-insensitively; an entry with an empty value
                    // leaves its grouping off.
                    for (int i = 0; i < al_group.Count; i++)
                    {
                        cObject.PanQuery pq_temp;
                        pq_temp = (cObject.PanQuery)al_group[i];
                        // A grouping takes effect only when its value is non-empty. That value
                        // is also read as the group's sort direction in
                        // AddGrouping.
                        if (pq_temp.fieldname.ToUpper() == "PROLANDGROUP")
                        {
                            if (pq_temp.fieldvalue.Length > 0)
                            {
                                s_anlgroup = pq_temp.fieldvalue;
                            }
                        }
                        else if (pq_temp.fieldname.ToUpper() == "PROTOWN")
                        {
                            if (pq_temp.fieldvalue.Length > 0)
                            {
                                s_town = pq_temp.fieldvalue;
                            }
                        }
                        else if (pq_temp.fieldname.ToUpper() == "OBJGRP_CODE")
                        {
                            if (pq_temp.fieldvalue.Length > 0)
                            {
                                s_elemgroup = pq_temp.fieldvalue;
                            }
                        }
                        else if (pq_temp.fieldname.ToUpper() == "OBJGRP_TYPE")
                        {
                            if (pq_temp.fieldvalue.Length > 0)
                            {
                                s_elemtype = pq_temp.fieldvalue;
                            }
                        }
                    }
                }
                if (al_include.Count > 0)
                {
                    for (int i = 0; i < al_include.Count; i++)
                    {
                        cObject.PanQuery pq_temp;
                        pq_temp = (cObject.PanQuery)al_include[i];
                        // The name match ignores case, but the value must be exactly "J", so "j"
                        // or "Y" leaves that sum off.
                        if (pq_temp.fieldname.ToUpper() == "SUM_TOT")
                        {
                            if (pq_temp.fieldvalue == "J")
                            {
                                b_sumtot = true;
                            }
                        }
                        else if (pq_temp.fieldname.ToUpper() == "SUM_AREAL")
                        {
                            if (pq_temp.fieldvalue == "J")
                            {
                                b_sumareal = true;
                            }
                        }
                        else  if (pq_temp.fieldname.ToUpper() == "SUM_LENGDE")
                        {
                            if (pq_temp.fieldvalue == "J")
                            {
                                b_sumlengde = true;
                            }
                        }
                        else if (pq_temp.fieldname.ToUpper() == "SUM_STK")
                        {
                            if (pq_temp.fieldvalue == "J")
                            {
                                b_sumantall = true;
                            }
                        }
                        else if (pq_temp.fieldname.ToUpper() == "SUM_RS")
                        {
                            if (pq_temp.fieldvalue == "J")
                            {
                                b_sumrs = true;
                            }
                        }
                    }
                }
                // Only five filter names are recognised and any other entry is ignored. Every
                // value goes through SqlQuote before it is placed inside a quoted SQL literal.
                if (a_where != null)
                {
                    for (int i = 0; i < a_where.Count; i++)
                    {
                        cObject.PanQuery pq_temp;
                        pq_temp = (cObject.PanQuery)a_where[i];
                        if (pq_temp.fieldname.ToUpper() == "PROLAND_CODE")
                        {
                            s_proljtwhere = s_proljtwhere + " and p.proland_code = '" + SqlQuote(pq_temp.fieldvalue) + "' ";
                            s_natwhere = s_natwhere + " and p.proland_code = '" + SqlQuote(pq_temp.fieldvalue) + "' ";
                            continue;
                        }
                        else if (pq_temp.fieldname.ToUpper() == "OBJGRP_CODE")
                        {
                            s_proljtwhere = s_proljtwhere + " and u.objgrp_code = '" + SqlQuote(pq_temp.fieldvalue) + "' ";
                            // The second RAP_SKJLIST query has no utstyr table to filter on
                            // element group. "1 = 2" makes it return no rows when this filter is
                            // set, rather than rows for every element group.
                            s_natwhere = s_natwhere + " and 1 = 2 ";
                            continue;
                        }
                        else if (pq_temp.fieldname.ToUpper() == "OBJGRP_TYPE")
                        {
                            s_proljtwhere = s_proljtwhere + " and u.objgrp_type = '" + SqlQuote(pq_temp.fieldvalue) + "' ";
                            s_natwhere = s_natwhere + " and 1 = 2 ";
                            continue;
                        }
                        else if (pq_temp.fieldname.ToUpper() == "PROLANDGROUP_CODE")
                        {
                            s_proljtwhere = s_proljtwhere + " and p.prolandgroup_code = '" + SqlQuote(pq_temp.fieldvalue) + "' ";
                            s_natwhere = s_natwhere + " and p.prolandgroup_code = '" + SqlQuote(pq_temp.fieldvalue) + "' ";
                            continue;
                        }
                        else if (pq_temp.fieldname.ToUpper() == "PROTOWN_CODE")
                        {
                            s_proljtwhere = s_proljtwhere + " and p.protown_code = '" + SqlQuote(pq_temp.fieldvalue) + "' ";
                            s_natwhere = s_natwhere + " and p.protown_code = '" + SqlQuote(pq_temp.fieldvalue) + "' ";
                            continue;
                        }
                    }
                }
                // These are select-list and group-by additions, one pair for the equipment queries
                // and one pair for the second query. They are always appended in the order
                // prolandgroup, town, element group, element type.
                string s_strgrpfields = "";
                string s_gropfieldstring= "";
                string s_natgrpfields = "";
                string s_natgropstring = "";
                string s_firstpart;
                string str_realonly;

                if (s_anlgroup.Length > 0)
                {
                    s_strgrpfields = ", p.prolandgroup_code prolandgroup_code ";
                    s_gropfieldstring = ", p.prolandgroup_code ";
                    s_natgrpfields = ", p.prolandgroup_code prolandgroup_code ";
                    s_natgropstring = ", p.prolandgroup_code ";
                }
                if (s_town.Length > 0)
                {
                    s_strgrpfields = s_strgrpfields + ", p.protown_code protown_code ";
                    s_gropfieldstring = s_gropfieldstring + ", p.protown_code ";
                    s_natgrpfields = s_natgrpfields + ", p.protown_code protown_code ";
                    s_natgropstring = s_natgropstring + ", p.protown_code ";
                }
                if (s_elemgroup.Length > 0)
                {
                    s_strgrpfields = s_strgrpfields + ", u.objgrp_code objgrp_code ";
                    s_gropfieldstring = s_gropfieldstring + ", u.objgrp_code ";
                    // The second query selects null under the same column name, so both result
                    // sets have the same columns. It adds nothing to its group by, because a
                    // constant needs no grouping.
                    s_natgrpfields = s_natgrpfields + ", null objgrp_code ";
                }
                if (s_elemtype.Length > 0)
                {
                    // Element type is grouped on a composite value. For example, code "A" and type
                    // "1" give "A->1". The objgrptype lookups in the BeforePrint handlers match
                    // exactly this form.
                    s_strgrpfields = s_strgrpfields + ", u.objgrp_code || '->' || u.objgrp_type objgrp_type ";
                    s_gropfieldstring = s_gropfieldstring + ", u.objgrp_code || '->' || u.objgrp_type ";
                    s_natgrpfields = s_natgrpfields + ", null objgrp_type ";
                }

                // mengde sums areal for unit 'm2', lengde for 'm' and antall for any other unit,
                // keyed on the lower-cased enhet. Because lower(enhet) is also grouped on, each
                // row holds one unit. For example, rows with enhet 'M2' and areal 10, 12.5 and 2.5
                // give one row with mengde 25 and enhet 'm2'.
                s_firstpart = "sum(decode(lower(u.enhet),'m2',u.areal,'m',u.lengde,u.antall)) mengde";
                str_realonly = "null mengde";
                if (b_sumareal)
                {
                    // Each split column sums only rows of its own unit and adds 0 for the others.
                    // The 'm2' row above gets mengde_areal 25 and, if enabled, mengde_lengde 0.
                    // str_realonly gives the second query a null column of each name.
                    s_firstpart = s_firstpart + ", sum(decode(lower(u.enhet),'m2',u.areal,0)) mengde_areal";
                    str_realonly = str_realonly + ", null mengde_areal";
                }
                if (b_sumlengde)
                {
                    s_firstpart = s_firstpart + ", sum(decode(lower(u.enhet),'m',u.lengde,0)) mengde_lengde";
                    str_realonly = str_realonly + ", null mengde_lengde";
                }
                if (b_sumantall)
                {
                    s_firstpart = s_firstpart + ", sum(decode(lower(u.enhet),'stk',u.antall,0)) mengde_stk";
                    str_realonly = str_realonly + ", null mengde_stk";
                }
                if (b_sumrs)
                {
                    s_firstpart = s_firstpart + ", sum(decode(lower(u.enhet),'rs',u.antall,0)) mengde_rs";
                    str_realonly = str_realonly + ", null mengde_rs";
                }
                // RAP_ANLLIST gives one row per unit and element code/type for UTEOBJ equipment.
                // kode is "code.type" and beskrivelse joins both descriptions in the language
                // column picked by LangSuffix. Rows are ordered by kode.
                if (s_repname == "RAP_ANLLIST")
                {
                    // utendørs elementer
                    s_SQL =
                        "select " + s_firstpart + ", lower(u.enhet) enhet, u.objgrp_code || '.' || u.objgrp_type kode, o1.description_" + cStartData.LangSuffix +
                            " || ' - ' || o2.description_" + cStartData.LangSuffix + " beskrivelse " + s_strgrpfields +
                        "from proland p, utstyr u, objgrp o1, objgrptype o2 where p.proland_code = u.proland_code and u.kategori = 'UTEOBJ' " +
                            "and u.objgrp_code = o1.objgrp_code and u.objgrp_code = o2.objgrp_code and u.objgrp_type = o2.objgrp_type " + 
                            s_proljtwhere + "group by lower(u.enhet), u.objgrp_code || '.' || u.objgrp_type, o1.description_" + 
                            cStartData.LangSuffix + " || ' - ' || o2.description_" + cStartData.LangSuffix + " " + s_gropfieldstring + 
                            "order by u.objgrp_code || '.' || u.objgrp_type";
                    // GetDataSet returns a status string; anything other than "OK" is thrown as
                    // cDBException below.
                    s_rc = cActiveConn.ActiveConn.GetDataSet(ref ds_data, "uteobjekter", s_SQL);
                }
                else if (s_repname == "RAP_SKJLIST")
                {
                    // utendørs elementer
                    s_SQL =
                        "select " + s_firstpart + ", lower(u.enhet) enhet," +
                            " t.taskproc_code kode, t.description_" + cStartData.LangSuffix + " beskrivelse " + s_strgrpfields +
                        "from proland p, utstyr u, t29jobb_spesifikasjon js, std_taskproc t where p.proland_code = u.proland_code and u.kategori = 'UTEOBJ' " +
                            "and u.objid = js.objid and js.taskproc_code = t.taskproc_code " + 
                            s_proljtwhere + "group by lower(u.enhet), t.taskproc_code, t.description_" +
                            cStartData.LangSuffix + " " + s_gropfieldstring +
                            "order by t.taskproc_code";
                    // First RAP_SKJLIST query: UTEOBJ equipment is linked through its objid to job
                    // specifications and summed per unit and task code.
                    s_rc = cActiveConn.ActiveConn.GetDataSet(ref ds_data, "uteobjekter", s_SQL);

                    
                    // naturskog
                    s_SQL =
                        "select " + str_realonly + ", '' enhet," +
                            " t.taskproc_code kode, t.description_" + cStartData.LangSuffix + " beskrivelse " + s_natgrpfields +
                        "from proland p, t29jobb_spesifikasjon js, std_taskproc t where p.objectid = js.objid and js.taskproc_code = t.taskproc_code " + s_natwhere +
                            "group by t.taskproc_code, t.description_" +
                            cStartData.LangSuffix + " " + s_natgropstring +
                            "order by t.taskproc_code";
                    // The second query links job specifications to proland rows through
                    // p.objectid. It loads into the same table name with null quantities and an
                    // empty enhet, and no element grouping values.
                    s_rc = cActiveConn.ActiveConn.GetDataSet(ref ds_data, "uteobjekter", s_SQL);
                }

                // A failed query throws before any band is added, so the user sees the message and
                // the report is left without bands.
                if (s_rc != "OK")
                {
                    throw new cDBException(s_rc);
                }

                // add REPORT header
                base.Bands.Add(AddPageHeader());

                // create a detail report band object that will be used as an anchor for the second report.
                detrep = new DetailReportBand();
                // All band bindings below use paths of the form "uteobjekter.column", which match
                // this member and the table name used by GetDataSet.
                detrep.DataSource = ds_data;
                detrep.DataMember = "uteobjekter";

                // add detail section
                detrep.Bands.Add(AddSectionPlant());

                // add summary
                detrep.Bands.Add(AddSummary());

                // add detailreport
                base.Bands.Add(detrep);
            }
            catch ( cDBException cdbe )
            {
                // JTMessage carries the status text returned by the failed GetDataSet call.
                cUserMessage.ShowMessage( cdbe.JTMessage );
            }
            catch ( Exception )
            {

            }
        }

        /// <summary>
        /// Builds one table row of four captions. Their x positions and widths (0/60, 60/390,
        /// 450/75, 525/75, together 600) match the cells in AddSectionPlant, so header and data
        /// columns line up.
        /// </summary>
        private PageHeaderBand AddPageHeader()
        {
            PageHeaderBand headerBand = new PageHeaderBand();
            headerBand.KeepTogether = true;

            // feltnavn
            cJTXRTableHeader header = new cJTXRTableHeader(600);
            header.Size = new Size(600, 25);
            header.Top = 10;
            header.Left = 0;
            headerBand.Controls.Add(header);

            cJTXRTableHeaderRow rowheader;

            cJTXRTableCell cell_header;

            rowheader = new cJTXRTableHeaderRow();
            rowheader.Size = new Size(600, 25);
            rowheader.Location = new Point(0, 0);

            header.Rows.Add(rowheader);

            // cell 1 , Code
            cell_header = new cJTXRTableCell();

            cell_header.Left = 0;
            cell_header.Top = 0;
            cell_header.Size = new Size(60, 20);
            cell_header.CanGrow = true;
            cell_header.CanShrink = true;
            // Column captions are literal strings; unlike the summary labels, they are not read
            // through cJTApplicationText.
            cell_header.Text = "Kode";

            rowheader.Cells.Add(cell_header);
            // The cell is already in the row, so dropping this reference before creating the next
            // cell leaves it in place.
            cell_header = null;
            cell_header = new cJTXRTableCell();

            cell_header.Left = 60;
            cell_header.Top = 0;
            cell_header.Size = new Size(390, 20);
            cell_header.CanGrow = true;
            cell_header.CanShrink = true;

            cell_header.Text = "Betegnelse";

            rowheader.Cells.Add(cell_header);
            cell_header = null;
            cell_header = new cJTXRTableCell();

            cell_header.Left = 450;
            cell_header.Top = 0;
            cell_header.Size = new Size(75, 20);
            cell_header.CanGrow = true;
            cell_header.CanShrink = true;

            cell_header.Text = "Mengde";

            rowheader.Cells.Add(cell_header);
            cell_header = null;
            cell_header = new cJTXRTableCell();

            cell_header.Left = 525;
            cell_header.Top = 0;
            cell_header.Size = new Size(75, 20);
            cell_header.CanGrow = true;
            cell_header.CanShrink = true;

            cell_header.Text = "Enhet";

            rowheader.Cells.Add(cell_header);

            headerBand.Height = 60;
            return headerBand;
        }

        /// <summary>
        /// Returns an empty report header band 60 high with no controls.
        /// </summary>
        private ReportHeaderBand AddHeader()
        {
            ReportHeaderBand headerBand = new ReportHeaderBand();
            headerBand.KeepTogether = true;
            headerBand.Height = 60;
            return headerBand;
        }

        /// <summary>
        /// Adds one total row to thisband for each enabled sum and returns the height used. Rows
        /// sit 30 apart starting at y 30, so the caller can place its own caption at y 10 above
        /// them.
        /// </summary>
        private Int32 AddSummaryFields(
            string s_level,
            Band thisband
        )
        {
            Int32 i_ypos;
            cJTXRLabel lbl;
            cJTXRText txb;
            cJTXRLabel lbl2;

            i_ypos = 0;

            // The total row label comes from user message "TOTAMOUNT"; the others use "TOTAREAL",
            // "TOTLENGDE", "TOTSTK" and "TOTRS".
            if (b_sumtot)
            {
                //kodetekst
                lbl = new cJTXRLabel();
                lbl.Location = new Point(10, 30 + i_ypos);
                lbl.Width = 200;
                lbl.Text = cJTApplicationText.GetUserMessage(cActiveConn.ActiveConn, "TOTAMOUNT");
                thisband.Controls.Add(lbl);

                //mengde 10 chars bred
                txb = new cJTXRText();
                txb.TextAlignment = TextAlignment.TopRight;
                // Bound through ds_data with the full table path. Sum adds the column over the
                // rows in scope, and "{0:n2}" shows two decimals with group separators.
                txb.DataBindings.Add(new XRBinding("Text", ds_data, "uteobjekter.mengde"));
                txb.Summary = new XRSummary();
                txb.Summary.Func = SummaryFunc.Sum;
                txb.Summary.FormatString = "{0:n2}";

                // "Report" sums over the whole report and "Group" restarts the sum for each group.
                // Any other s_level leaves Running at its default.
                if (s_level == "Report")
                {
                    txb.Summary.Running = SummaryRunning.Report;
                }
                else if (s_level == "Group")
                {
                    txb.Summary.Running = SummaryRunning.Group;
                }
                txb.Location = new Point(220, 30 + i_ypos);
                txb.Width = 150;
                thisband.Controls.Add(txb);

                lbl2 = new cJTXRLabel();
                lbl2.Location = new Point(380, 30 + i_ypos);
                lbl2.Width = 150;
                // mengde mixes units across rows, so the grand total is labelled with all four
                // units.
                lbl2.Text = "m2/m/stk/rs";
                thisband.Controls.Add(lbl2);
                // Moves down one row so the next enabled sum does not overlap this one.
                i_ypos = i_ypos + 30;
            }
            if (b_sumareal)
            {
                //kodetekst
                lbl = new cJTXRLabel();
                lbl.Location = new Point(10, 30 + i_ypos);
                lbl.Width = 200;
                lbl.Text = cJTApplicationText.GetUserMessage(cActiveConn.ActiveConn, "TOTAREAL");

                thisband.Controls.Add(lbl);

                //mengde 10 chars bred
                txb = new cJTXRText();
                txb.TextAlignment = TextAlignment.TopRight;
                txb.DataBindings.Add(new XRBinding("Text", ds_data, "uteobjekter.mengde_areal"));
                txb.Summary = new XRSummary();
                txb.Summary.Func = SummaryFunc.Sum;
                txb.Summary.FormatString = "{0:n2}";

                if (s_level == "Report")
                {
                    txb.Summary.Running = SummaryRunning.Report;
                }
                else if (s_level == "Group")
                {
                    txb.Summary.Running = SummaryRunning.Group;
                }
                txb.Location = new Point(220, 30 + i_ypos);
                txb.Width = 150;
                thisband.Controls.Add(txb);

                lbl2 = new cJTXRLabel();
                lbl2.Location = new Point(380, 30 + i_ypos);
                lbl2.Width = 50;
                lbl2.Text = "m2";
                thisband.Controls.Add(lbl2);

                i_ypos = i_ypos + 30;
            }
            if (b_sumlengde)
            {
                //kodetekst
                lbl = new cJTXRLabel();
                lbl.Location = new Point(10, 30 + i_ypos);
                lbl.Width = 200;
                lbl.Text = cJTApplicationText.GetUserMessage(cActiveConn.ActiveConn, "TOTLENGDE");

                thisband.Controls.Add(lbl);

                //mengde 10 chars bred
                txb = new cJTXRText();
                txb.TextAlignment = TextAlignment.TopRight;
                txb.DataBindings.Add(new XRBinding("Text", ds_data, "uteobjekter.mengde_lengde"));
                txb.Summary = new XRSummary();
                txb.Summary.Func = SummaryFunc.Sum;
                txb.Summary.FormatString = "{0:n2}";

                if (s_level == "Report")
                {
                    txb.Summary.Running = SummaryRunning.Report;
                }
                else if (s_level == "Group")
                {
                    txb.Summary.Running = SummaryRunning.Group;
                }

                txb.Location = new Point(220, 30 + i_ypos);
                txb.Width = 150;
                thisband.Controls.Add(txb);

                lbl2 = new cJTXRLabel();
                lbl2.Location = new Point(380, 30 + i_ypos);
                lbl2.Width = 50;
                lbl2.Text = "m";
                thisband.Controls.Add(lbl2);

                i_ypos = i_ypos + 30;
            }
            if (b_sumantall)
            {
                //kodetekst
                lbl = new cJTXRLabel();
                lbl.Location = new Point(10, 30 + i_ypos);
                lbl.Width = 200;
                lbl.Text = cJTApplicationText.GetUserMessage(cActiveConn.ActiveConn, "TOTSTK");

                thisband.Controls.Add(lbl);

                //mengde 10 chars bred
                txb = new cJTXRText();
                txb.TextAlignment = TextAlignment.TopRight;
                txb.DataBindings.Add(new XRBinding("Text", ds_data, "uteobjekter.mengde_stk"));
                txb.Summary = new XRSummary();
                txb.Summary.Func = SummaryFunc.Sum;
                txb.Summary.FormatString = "{0:n2}";

                if (s_level == "Report")
                {
                    txb.Summary.Running = SummaryRunning.Report;
                }
                else if (s_level == "Group")
                {
                    txb.Summary.Running = SummaryRunning.Group;
                }
                txb.Location = new Point(220, 30 + i_ypos);
                txb.Width = 150;
                thisband.Controls.Add(txb);

                lbl2 = new cJTXRLabel();
                lbl2.Location = new Point(380, 30 + i_ypos);
                lbl2.Width = 50;
                lbl2.Text = "stk";
                thisband.Controls.Add(lbl2);

                i_ypos = i_ypos + 30;
            }
            if (b_sumrs)
            {
                //kodetekst
                lbl = new cJTXRLabel();
                lbl.Location = new Point(10, 30 + i_ypos);
                lbl.Width = 200;
                lbl.Text = cJTApplicationText.GetUserMessage(cActiveConn.ActiveConn, "TOTRS");

                thisband.Controls.Add(lbl);

                //mengde 10 chars bred
                txb = new cJTXRText();
                txb.TextAlignment = TextAlignment.TopRight;
                txb.DataBindings.Add(new XRBinding("Text", ds_data, "uteobjekter.mengde_rs"));
                txb.Summary = new XRSummary();
                txb.Summary.Func = SummaryFunc.Sum;
                txb.Summary.FormatString = "{0:n2}";

                if (s_level == "Report")
                {
                    txb.Summary.Running = SummaryRunning.Report;
                }
                else if (s_level == "Group")
                {
                    txb.Summary.Running = SummaryRunning.Group;
                }

                txb.Location = new Point(220, 30 + i_ypos);
                txb.Width = 150;
                thisband.Controls.Add(txb);

                lbl2 = new cJTXRLabel();
                lbl2.Location = new Point(380, 30 + i_ypos);
                lbl2.Width = 50;
                lbl2.Text = "rs";
                thisband.Controls.Add(lbl2);

                i_ypos = i_ypos + 30;
            }
            // For example, with b_sumtot and b_sumlengde on, the rows go at y 30 and 60 and the
            // method returns 60. With no sum on, it returns 0 and adds nothing.
            return i_ypos;
        }

        /// <summary>
        /// Report footer inside detrep showing report-wide totals. The heading is added only when
        /// at least one sum row exists, so with no sums the footer stays empty.
        /// </summary>
        private ReportFooterBand AddSummary()
        {
            ReportFooterBand summaryband = new ReportFooterBand();
            summaryband.KeepTogether = true;

            //summarytekst
            Int32 i_summaryheight = AddSummaryFields("Report", summaryband);
            if (i_summaryheight > 0)
            {
                cJTXRText txb_total = new cJTXRText();
                txb_total.Name = "txb_prolandgroup";
                txb_total.Text = cJTApplicationText.GetUserMessage("MSummary");
                // The heading at y 10 sits above the first sum row, which AddSummaryFields places
                // at y 30.
                txb_total.Location = new Point(10, 10);
                txb_total.Width = 600;
                txb_total.Font = new Font("Tahoma", 9, FontStyle.Bold);
                txb_total.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
                txb_total.BorderColor = System.Drawing.Color.LightBlue;
                txb_total.BorderWidth = 1;
                txb_total.Height = 18;
                summaryband.Controls.Add(txb_total);
            }
            return summaryband;
        }

        /// <summary>
        /// Builds one group header and footer pair for a column of "uteobjekter" and adds both to
        /// detrep. It then increments i_level, so the next call gets the next level.
        /// </summary>
        private void AddGrouping(
            string s_grpfieldname,
            ref Int32 i_level
        )
        {
            cJTXRText lbl_header = new cJTXRText();
            // The header text is bound to the grouping column. Its BeforePrint handler, chosen by
            // field name, swaps the code for a description at print time.
            lbl_header.DataBindings.Add(new XRBinding("Text", ds_data, "uteobjekter." + s_grpfieldname));

            lbl_header.Name = "txb_" + s_grpfieldname;
            if (s_grpfieldname == "prolandgroup_code")
            {
                lbl_header.BeforePrint += new PrintEventHandler(this.txb_anl_BeforePrint);
            }
            else if (s_grpfieldname == "protown_code")
            {
                lbl_header.BeforePrint += new PrintEventHandler(this.txb_town_BeforePrint);
            }
            else if (s_grpfieldname == "objgrp_code")
            {
                lbl_header.BeforePrint += new PrintEventHandler(this.txb_objgrpcode_BeforePrint);
            }
            else if (s_grpfieldname == "objgrp_type")
            {
                lbl_header.BeforePrint += new PrintEventHandler(this.txb_objgrptype_BeforePrint);
            }
            lbl_header.Location = new Point(0, 0);
            lbl_header.Width = 600;
            lbl_header.Font = new Font("Tahoma", 12, FontStyle.Bold);

            //add the detail band
            GroupHeaderBand grpheader = new GroupHeaderBand();
            grpheader.Height = 0;
            // The caller's counter sets the level: the first enabled grouping gets 0, the next 1,
            // and so on.
            grpheader.Level = i_level;
            grpheader.BackColor = System.Drawing.Color.LightBlue;
            GroupField grp1 = new GroupField();
            grp1.FieldName = s_grpfieldname;
            // The direction comes from the grouping value of this level's own field; only
            // "ASC" gives ascending.
            string s_order = s_grpfieldname == "protown_code" ? s_town
                : s_grpfieldname == "objgrp_code" ? s_elemgroup
                : s_grpfieldname == "objgrp_type" ? s_elemtype
                : s_anlgroup;
            // The check is case-sensitive. For example, s_town "ASC" sorts towns ascending, while
            // "DESC" or "asc" sorts them descending.
            if (s_order == "ASC")
            {
                grp1.SortOrder = XRColumnSortOrder.Ascending;
            }
            else
            {
                grp1.SortOrder = XRColumnSortOrder.Descending;
            }
            grpheader.GroupFields.Add(grp1);

            grpheader.Controls.Add(lbl_header);

            //add the summary band
            XRLine lb_seperator = new XRLine();
            lb_seperator.ForeColor = System.Drawing.Color.LightBlue;
            lb_seperator.LineWidth = 3;
            lb_seperator.LineDirection = LineDirection.Slant;

            lb_seperator.Location = new Point(0, 0);
            lb_seperator.Width = 600;

            GroupFooterBand grpfooter = new GroupFooterBand();
            grpfooter.Level = i_level;

            // The footer totals restart for each group of this field.
            Int32 i_summaryheight = AddSummaryFields("Group", grpfooter);
            if (i_summaryheight > 0)
            {
                cJTXRText txb_total = new cJTXRText();
                // The footer caption is bound to the same column, and its "_end" handler rewrites
                // it to the "MSummary" text plus " for " plus the description.
                txb_total.DataBindings.Add(new XRBinding("Text", ds_data,
                    "uteobjekter." + s_grpfieldname));
                txb_total.Name = "txb_end_" + s_grpfieldname;
                if (s_grpfieldname == "prolandgroup_code")
                {
                    txb_total.BeforePrint += new PrintEventHandler(this.txb_anl_end_BeforePrint);
                }
                else if (s_grpfieldname == "protown_code")
                {
                    txb_total.BeforePrint += new PrintEventHandler(this.txb_town_end_BeforePrint);
                }
                else if (s_grpfieldname == "objgrp_code")
                {
                    txb_total.BeforePrint += new PrintEventHandler(this.txb_objgrpcode_end_BeforePrint);
                }
                else if (s_grpfieldname == "objgrp_type")
                {
                    txb_total.BeforePrint += new PrintEventHandler(this.txb_objgrptype_end_BeforePrint);
                }
                txb_total.Location = new Point(10, 10);
                txb_total.Width = 600;
                txb_total.Font = new Font("Tahoma", 9, FontStyle.Bold);
                txb_total.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
                txb_total.BorderColor = System.Drawing.Color.LightBlue;
                txb_total.BorderWidth = 1;
                txb_total.Height = 18;
                grpfooter.Controls.Add(txb_total);
            }

            // The line is placed below the sum rows. For example, two sums return 60, giving the
            // line at 70 and a footer 75 high. With no sums the line is at 10 and the footer is 15
            // high with no caption.
            lb_seperator.Top = i_summaryheight + 10;
            grpfooter.Controls.Add(lb_seperator);
            grpfooter.Height = i_summaryheight + 15;
            //Add report and header footer band with grouping
            detrep.Bands.Add(grpheader);
            detrep.Bands.Add(grpfooter);
            i_level = i_level + 1;
        }

        /// <summary>
        /// Returns a detail band with one table row of four bound cells. As a side effect it adds
        /// the group bands to detrep through AddGrouping, so detrep must already exist.
        /// </summary>
        private DetailBand AddSectionPlant()
        {
            DetailBand dtlband = new DetailBand();
            dtlband.KeepTogether = true;

            // forsteltabellen
            cJTXRTableData body = new cJTXRTableData(false);
            body.Size = new Size(600, 25);
            body.Top = 10;
            body.Left = 0;
            dtlband.Controls.Add(body);

            // Groupings are added in the fixed order prolandgroup, town, element group, element
            // type, whatever their order in the sort list. That order sets their levels.
            Int32 i_level = 0;
            //group code
            if (s_anlgroup.Length > 0)
            {
                AddGrouping("prolandgroup_code", ref i_level);
            }
            if (s_town.Length > 0)
            {
                AddGrouping("protown_code", ref i_level);
            }
            if (s_elemgroup.Length > 0)
            {
                AddGrouping("objgrp_code", ref i_level);
            }
            if (s_elemtype.Length > 0)
            {
                AddGrouping("objgrp_type", ref i_level);
            }

            cJTXRTableRow rowbody;

            cJTXRTableCell cell_body;

            rowbody = new cJTXRTableRow();
            rowbody.Size = new Size(600, 25);
            rowbody.Location = new Point(0, 0);

            body.Rows.Add(rowbody);

            // cell 1
            cell_body = new cJTXRTableCell();

            cell_body.Left = 0;
            cell_body.Top = 0;
            cell_body.Size = new Size(60, 20);
            cell_body.CanGrow = true;
            cell_body.CanShrink = true;
            // Detail cells bind by path with a null data source, whereas the summary fields name
            // ds_data explicitly.
            cell_body.DataBindings.Add(new XRBinding("Text", null, "uteobjekter.kode"));

            rowbody.Cells.Add(cell_body);
            cell_body = null;
            cell_body = new cJTXRTableCell();

            cell_body.Left = 60;
            cell_body.Top = 0;
            cell_body.Size = new Size(390, 20);
            cell_body.CanGrow = true;
            cell_body.CanShrink = true;
            cell_body.DataBindings.Add(new XRBinding("Text", null, "uteobjekter.beskrivelse"));
            rowbody.Cells.Add(cell_body);
            cell_body = null;
            cell_body = new cJTXRTableCell();

            cell_body.Left = 450;
            cell_body.Top = 0;
            cell_body.Size = new Size(75, 20);
            cell_body.CanGrow = true;
            cell_body.CanShrink = true;
            // mengde appears here without a format string, unlike the "{0:n2}" totals.
            cell_body.DataBindings.Add(new XRBinding("Text", null, "uteobjekter.mengde"));

            rowbody.Cells.Add(cell_body);
            cell_body = null;
            cell_body = new cJTXRTableCell();

            cell_body.Left = 525;
            cell_body.Top = 0;
            cell_body.Size = new Size(75, 20);
            cell_body.CanGrow = true;
            cell_body.CanShrink = true;
            cell_body.DataBindings.Add(new XRBinding("Text", null, "uteobjekter.enhet"));
            rowbody.Cells.Add(cell_body);

            // Height 0 is set after the table, which is 25 high at top 10, has been added.
            dtlband.Height = 0;
            return dtlband;
        }

        /// <summary>
        /// Treats the bound text as an objgrp_code and reads its description in the LangSuffix
        /// language. If GetText leaves "NOTVALID" in s_desc, the footer keeps showing the raw code.
        /// </summary>
        private void txb_objgrpcode_end_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRLabel txt = ((XRLabel)sender);

            string s_code = txt.Text;
            string s_desc = "";
            cActiveConn.ActiveConn.GetText("select description_" + cStartData.LangSuffix + 
                " from objgrp where objgrp_code = '" + SqlQuote(s_code) + "'", ref s_desc);
            if (s_desc != "NOTVALID")
            {
                txt.Text = cJTApplicationText.GetUserMessage("MSummary") + " for " + s_desc;
            }
        }

        /// <summary>
        /// Group header version of the lookup above: the text becomes just the description, or
        /// stays the code if the lookup returns "NOTVALID".
        /// </summary>
        private void txb_objgrpcode_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRLabel txt = ((XRLabel)sender);

            string s_code = txt.Text;
            string s_desc = "";
            cActiveConn.ActiveConn.GetText("select description_" + cStartData.LangSuffix +
                " from objgrp where objgrp_code = '" + SqlQuote(s_code) + "'", ref s_desc);
            if (s_desc != "NOTVALID")
            {
                txt.Text = s_desc;
            }
        }

        /// <summary>
        /// Matches the composite "code-&gt;type" value built in the SQL, for example "A-&gt;1",
        /// against the same expression over objgrptype.
        /// </summary>
        private void txb_objgrptype_end_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRLabel txt = ((XRLabel)sender);

            string s_code = txt.Text;
            string s_desc = "";
            cActiveConn.ActiveConn.GetText("select description_" + cStartData.LangSuffix +
                " from objgrptype where objgrp_code || '->' || objgrp_type = '" + SqlQuote(s_code) + "'", ref s_desc);
            if (s_desc != "NOTVALID")
            {
                txt.Text = cJTApplicationText.GetUserMessage("MSummary") + " for " + s_desc;
            }
        }

        /// <summary>
        /// Header version of the objgrptype lookup. Rows from the second RAP_SKJLIST query carry a
        /// null objgrp_type, so the lookup runs on an empty value.
        /// </summary>
        private void txb_objgrptype_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRLabel txt = ((XRLabel)sender);

            string s_code = txt.Text;
            string s_desc = "";
            cActiveConn.ActiveConn.GetText("select description_" + cStartData.LangSuffix + 
                " from objgrptype where objgrp_code || '->' || objgrp_type = '" + SqlQuote(s_code) + "'", ref s_desc);
            if (s_desc != "NOTVALID")
            {
                txt.Text = s_desc;
            }
        }

        /// <summary>
        /// Town names come from protown.name, which has no language suffix.
        /// </summary>
        private void txb_town_end_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRLabel txt = ((XRLabel)sender);

            string s_code = txt.Text;
            string s_desc = "";
            cActiveConn.ActiveConn.GetText("select name from protown where protown_code = '" + SqlQuote(s_code) + "'", ref s_desc);
            if (s_desc != "NOTVALID")
            {
                txt.Text = cJTApplicationText.GetUserMessage("MSummary") + " for " + s_desc;
            }
        }

        /// <summary>
        /// Group names come from prolandgroup.group_name_ plus the language suffix, and are used in
        /// the footer caption after "MSummary for".
        /// </summary>
        private void txb_anl_end_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRLabel txt = ((XRLabel)sender);

            string s_code = txt.Text;
            string s_desc = "";
            cActiveConn.ActiveConn.GetText("select group_name_" + cStartData.LangSuffix + 
                " from prolandgroup where prolandgroup_code = '" + SqlQuote(s_code) + "'", ref s_desc);
            if (s_desc != "NOTVALID")
            {
                txt.Text = cJTApplicationText.GetUserMessage("MSummary") + " for " + s_desc;
            }
        }

        /// <summary>
        /// Header version of the town lookup; a "NOTVALID" result keeps the code.
        /// </summary>
        private void txb_town_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRLabel txt = ((XRLabel)sender);

            string s_code = txt.Text;
            string s_desc = "";
            cActiveConn.ActiveConn.GetText("select name from protown where protown_code = '" + SqlQuote(s_code) + "'", ref s_desc);
            if (s_desc != "NOTVALID")
            {
                txt.Text = s_desc;
            }
        }

        /// <summary>
        /// Header version of the prolandgroup lookup; a "NOTVALID" result keeps the code.
        /// </summary>
        private void txb_anl_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            XRLabel txt = ((XRLabel)sender);

            string s_code = txt.Text;
            string s_desc = "";
            cActiveConn.ActiveConn.GetText("select group_name_" + cStartData.LangSuffix + 
                " from prolandgroup where prolandgroup_code = '" + SqlQuote(s_code) + "'", ref s_desc);
            if (s_desc != "NOTVALID")
            {
                txt.Text = s_desc;
            }
        }

        /// <summary>
        /// Reads the current row of detrep and writes "code.type", two spaces, the group
        /// description, " - " and the type description into the sender. Each part is empty when its
        /// column is missing from the row.
        /// </summary>
        private void txb_obj_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // Get the Report's current row. 
            object currentRow = detrep.GetCurrentRow();

            if (currentRow != null)
                if (((DataRowView)currentRow).Row != null)
                {
                    DataRow al = ((DataRowView)currentRow).Row;

                    string s_objgrp_code = "";
                    string s_objgrp_type = "";
                    if (al != null)
                    {
                        string s_obj_objgrp = "";
                        string s_obj_type = "";

                        if (al.Table.Columns.Contains("objgrp_code"))
                        {
                            s_objgrp_code = al["objgrp_code"].ToString();
                            cActiveConn.ActiveConn.GetText(
                                "select description_" + cStartData.LangSuffix +
                                " from objgrp where objgrp_code = '" +
                                SqlQuote(s_objgrp_code) + "'", ref s_obj_objgrp);
                        }
                        if (al.Table.Columns.Contains("objgrp_type"))
                        {
                            s_objgrp_type = al["objgrp_type"].ToString();
                            // The type lookup uses the objgrp_code read just above; if that column
                            // is missing, the code part of the query is empty.
                            cActiveConn.ActiveConn.GetText(
                                "select description_" + cStartData.LangSuffix +
                                " from objgrptype where objgrp_code = '" +
                                SqlQuote(s_objgrp_code) + "' and objgrp_type = '" +
                                SqlQuote(s_objgrp_type) + "'", ref s_obj_type);
                        }

                        XRLabel txb_heading = ((XRLabel)sender);
                        txb_heading.Text = s_objgrp_code + "." + s_objgrp_type + 
                            "  " + s_obj_objgrp + " - " + s_obj_type;
                    }
                }
        }

        /// <summary>
        /// Uses the label's own text as the isyindex key and looks up a task step description for
        /// the current row's taskproc_code.
        /// </summary>
        private void txb_prompt_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // Get the Report's current row. 
            object currentRow = detrep.GetCurrentRow();

            if (currentRow != null)
                if (((DataRowView)currentRow).Row != null)
                {
                    DataRow al = ((DataRowView)currentRow).Row;

                    string s_taskproc = "";
                    if (al != null)
                    {
                        if (al.Table.Columns.Contains("taskproc_code"))
                        {
                            s_taskproc = al["taskproc_code"].ToString();
                        }
                        XRLabel txb_prompt = ((XRLabel)sender);

                        string s_prompt = "";
                        // Nothing is looked up, and the text stays as it is, when either the label
                        // text or the task code is empty.
                        if (txb_prompt.Text.Length > 0 && s_taskproc.Length > 0)
                        {
                            cActiveConn.ActiveConn.GetText(
                                "select description_" + cStartData.LangSuffix +
                                " from std_taskproc_det where taskproc_code = '" +
                                SqlQuote(s_taskproc) + "' and isyindex = '" + SqlQuote(txb_prompt.Text) + "'", ref s_prompt);

                            // The colon is always added, so an empty lookup result leaves the
                            // label showing ":" alone.
                            txb_prompt.Text = s_prompt + ":";
                        }
                    }
                }
        }

        /// <summary>
        /// Writes "task code - task name" for the current row of detrep, with the task name in the
        /// LangSuffix language.
        /// </summary>
        private void txb_js_BeforePrint(Object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // Get the Report's current row. 
            object currentRow = detrep.GetCurrentRow();

            if (currentRow != null)
                if (((DataRowView)currentRow).Row != null)
                {
                    DataRow al = ((DataRowView)currentRow).Row;

                    string s_taskproc = "";
                    if (al != null)
                    {
                        string s_std_navn = "";
                        string s_ovskrift = "";

                        if (al.Table.Columns.Contains("taskproc_code"))
                        {
                            s_taskproc = al["taskproc_code"].ToString();
                            cActiveConn.ActiveConn.GetText(
                                "select description_" + cStartData.LangSuffix +
                                " from std_taskproc where taskproc_code = '" +
                                SqlQuote(s_taskproc) + "'", ref s_std_navn);
                        }
                        if (al.Table.Columns.Contains("ovskrift"))
                        {
                            s_ovskrift = al["ovskrift"].ToString();
                            if (s_ovskrift.Length > 0)
                            {
                                // ovskrift is appended only when both it and the name are
                                // non-empty and they differ. For example, name "X" and ovskrift
                                // "Y" give "T1 - X - Y", while ovskrift "X" leaves "T1 - X".
                                if ((s_std_navn.Length > 0)
                                    && (s_std_navn != s_ovskrift))
                                {
                                    s_std_navn = s_std_navn + " - " + s_ovskrift;
                                }
                            }
                        }
                        XRLabel txb_js = ((XRLabel)sender);

                        // If the row has no taskproc_code column, both parts stay empty and the
                        // label reads " - ".
                        txb_js.Text = s_taskproc + " - " + s_std_navn;
                    }
                }
        }

        /// <summary>
        /// Every value placed in a quoted literal in this class passes through here. For example,
        /// a'b becomes a''b, and null becomes an empty literal.
        /// </summary>
        private static string SqlQuote(string s_value)
        {
            // double single quotes so the value stays inside its SQL literal
            if (s_value == null)
            {
                return "";
            }
            return s_value.Replace("'", "''");
        }
    }
}
