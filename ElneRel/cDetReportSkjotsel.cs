/*
 * Builds a DevExpress report with one detail-report band bound to a DataSet table named "tasks",
 * which the constructor fills using one of two query paths chosen by the report type. For
 * "plantobjects", the constructor builds a proland_code condition from the nodes. It then loads
 * areas, objects, job specifications and their detail values, and AddSectionPlant lays them out as
 * nested groups. For any other type, GetCodes walks a tasktype_code tree recursively, and
 * AddSectionCodes groups the rows by type and procedure. Both layout builders add group bands
 * straight to the detrep field, so detrep must exist before they run. At print time, BeforePrint
 * handlers read detrep's current row and replace bound codes with descriptions looked up in the
 * database.
 */
using System;
using System.Linq;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;


using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid;

using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using ElneRel;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using FDVSQL;
using FDVLib;
using JTReports;



namespace ElneRel
    {
    /// <summary>
    /// Derives from cJTReportTemplet; the inherited Bands collection receives the single
    /// detail-report band built in the constructor.
    /// </summary>
    public class cDetReportSkjotsel : cJTReportTemplet
        {       
        /// <summary>
        /// Holds the "tasks" table shared by the detail-report band, every XRBinding and the
        /// BeforePrint handlers; it is created once, at the start of the constructor.
        /// </summary>
        System.Data.DataSet ds_data;
        /// <summary>
        /// The single detail-report band. AddSectionCodes and AddSectionPlant add their group bands
        /// to it, and every handler calls GetCurrentRow on it, so it must be assigned before either
        /// builder is called.
        /// </summary>
        DetailReportBand detrep;

        /// <summary>
        /// s_reptype picks the layout, and s_repname picks the element type of al_nodes. For
        /// RAP_SKJBESKR each element is cast to FDVSQL.cObject.PanQuery; in every other case
        /// elements are cast to cNodeType, so a different element type throws InvalidCastException.
        /// </summary>
        public cDetReportSkjotsel(string s_repname, string s_reptype, System.Collections.ArrayList al_nodes)
            {
            ds_data = new System.Data.DataSet();

            // Default area condition, kept when no node supplies an area code. It uses LIKE with
            // a wildcard, so every area matches.
            string s_proland_code = " like '%'";

            // In this branch a null al_nodes is allowed: the wildcard condition is kept and every
            // area is loaded.
            if(s_reptype == "plantobjects")
                {
                if (al_nodes != null)
                    {
                    // For RAP_SKJBESKR only nodes whose fieldname is PROLAND_CODE, compared
                    // case-insensitively, are used. If several match, the last one wins; for
                    // example, values A then B give " = 'B'".
                    if (s_repname == "RAP_SKJBESKR")
                        {
                        for (int i = 0; i < al_nodes.Count; i++)
                            {
                            FDVSQL.cObject.PanQuery PanNode = (FDVSQL.cObject.PanQuery)al_nodes[i];

                            if (PanNode.fieldname.ToUpper() == "PROLAND_CODE")
                                s_proland_code = " = '" + SqlText(PanNode.fieldvalue) + "'";
                            }
                        }
                    else
                        {
                        // One node gives an equality test and several give an IN list. An empty
                        // list leaves the wildcard; for example, codes 10 and 20 produce " in
                        // ('10', '20')".
                        if (al_nodes.Count == 1)
                            s_proland_code = " = '" + SqlText(((cNodeType)al_nodes[0]).NodeCode) + "'";
                        else if(al_nodes.Count > 1)
                            {
                            string s_proland_in = "";

                            for (int i = 0; i < al_nodes.Count; i++)
                                {
                                // A comma goes before every code except the first, so the list has
                                // no leading or trailing separator.
                                if(s_proland_in.Length > 0)
                                    s_proland_in = s_proland_in + ", '" + SqlText(((cNodeType)al_nodes[i]).NodeCode) + "'";
                                else
                                    s_proland_in = "'" + SqlText(((cNodeType)al_nodes[i]).NodeCode) + "'";
                                }

                            s_proland_code = " in (" + s_proland_in + ")";
                            }
                        }
                    }
                    
                
                // mengde takes areal when enhet is m2, lengde when it is m, and antall otherwise.
                // The left outer join keeps job specifications that have no t270jobb_det rows,
                // leaving tek_nr and tekn_verdi null. Sorting by proland_code, objid, objectid,
                // tek_nr keeps each group level of AddSectionPlant in contiguous rows.
                string sql = "select p.proland_code, p.description, u.objid, u.navn, u.objgrp_code, u.objgrp_type, case when u.enhet = 'm2' then areal when u.enhet = 'm' then lengde else antall end as mengde, u.enhet, js.objectid, js.ovskrift, js.taskproc_code, js.kommentar, d.tek_nr, d.tekn_verdi " +
                                "from proland p inner join utstyr u on p.proland_code = u.proland_code inner join t29jobb_spesifikasjon js on u.objid = js.objid left outer join t270jobb_det d on js.objectid = d.objid " + 
                                "where p.proland_code " + s_proland_code + " order by p.proland_code, u.objid, js.objectid, d.tek_nr";
                // Any return value other than "OK" is treated as error text.
                string s_err = ActiveDatabase.DatabaseHandler.GetDataSet(ds_data, "tasks", sql);
                if (s_err != "OK")
                    {
                    cUserMessage.ShowMessage(s_err);
                    // On failure the constructor returns before any band is added, so the report
                    // has no detail-report band.
                    return;
                    }

                // detrep is assigned here, before AddSectionPlant runs, because that method adds
                // its group bands to it.
                detrep = new DetailReportBand();
                detrep.DataSource = ds_data;
                detrep.DataMember = "tasks";
                detrep.Bands.Add(AddHeader());
                detrep.Bands.Add(AddSectionPlant());
                detrep.Bands.Add(AddSummary());
                Bands.Add(detrep);
                }
            else
                {
                // al_nodes must not be null in this branch. Each node's NodeCode is expanded,
                // together with all its descendant task types, into the "tasks" table of ds_data.
                for(int i = 0; i < al_nodes.Count; i++)
                    GetCodes(ref ds_data, ((cNodeType)al_nodes[i]).NodeCode);

                // As in the other branch, detrep is created before AddSectionCodes, which adds its
                // group bands to it.
                detrep = new DetailReportBand();
                detrep.DataSource = ds_data;
                detrep.DataMember = "tasks";

                detrep.Bands.Add(AddHeader());
                detrep.Bands.Add(AddSectionCodes());
                detrep.Bands.Add(AddSummary());
                Bands.Add(detrep);
                }
            }

        /// <summary>
        /// Makes a value fit inside a quoted SQL literal: null becomes an empty string and each
        /// single quote is doubled; for example, O'Hara becomes O''Hara.
        /// </summary>
        private static string SqlText(string s_value)
            {
            if (s_value == null)
                return "";

            return s_value.Replace("'", "''");
            }

        /// <summary>
        /// Loads the procedures and detail rows of one task type into "tasks", then queries the
        /// task types whose parent_code equals s_parent and calls itself for each one, so the
        /// subtree is visited depth first. A failure is shown to the user and ends only that call;
        /// a loop in an outer call goes on with the next sibling.
        /// </summary>
        private void GetCodes(ref System.Data.DataSet ds, string s_parent)
            {
            try
                {
                // The description columns are chosen by appending cStartData.LangSuffix to
                // description_. The || operator joins code and text into values such as
                // "code-description". Rows are ordered by type, procedure and isyindex to match
                // the groups built in AddSectionCodes.
                string sql = "select t.tasktype_code, t.tasktype_code || '-' || t.description_" + cStartData.LangSuffix + " tasktype_name, p.taskproc_code, p.taskproc_code || '-' || p.description_" + cStartData.LangSuffix + " taskproc_name, d.isyindex, d.description_" + cStartData.LangSuffix + " ledetekst, d.def_value from std_tasktype t, std_taskproc p, std_taskproc_det d where t.tasktype_code = '" + SqlText(s_parent) + "' and p.parent_code = t.tasktype_code and d.taskproc_code = p.taskproc_code order by t.tasktype_code, p.taskproc_code, d.isyindex";
                string s_err = ActiveDatabase.DatabaseHandler.GetDataSet(ds_data, "tasks", sql);

                // Throwing here jumps to the catch blocks below, so a failed query also skips the
                // child lookup.
                if(s_err != "OK")
                    throw new DatabaseException(s_err);


                // A separate DataSet is used so the list of child task types does not mix with the
                // "tasks" table.
                System.Data.DataSet ds1 = new System.Data.DataSet();
                s_err = ActiveDatabase.DatabaseHandler.GetDataSet(ds1, "std_tasktype", "select * from std_tasktype where parent_code = '" + SqlText(s_parent) + "'");

                if (s_err != "OK")
                    throw new DatabaseException(s_err);


                // Recursion stops at task types that have no children.
                if (ds1.Tables[0] != null && ds1.Tables[0].Rows.Count > 0)
                    {
                    foreach (System.Data.DataRow dr1 in ds1.Tables[0].Rows)
                        {
                        GetCodes(ref ds, dr1["tasktype_code"].ToString());
                        }
                    }

                }
            catch (DatabaseException dbe)
                {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
                }
            catch (Exception e1)
                {
                cUserMessage.ShowMessage(e1.Message);
                }
            }

        /// <summary>
        /// Empty report header, 60 units high, that reserves space at the top of the detail report.
        /// </summary>
        private ReportHeaderBand AddHeader()
            {
            ReportHeaderBand section = new ReportHeaderBand();
            section.KeepTogether = true;

            section.Height = 60;
            return section;
            }

        /// <summary>
        /// Empty report footer that closes the detail report.
        /// </summary>
        private ReportFooterBand AddSummary()
            {
            ReportFooterBand section = new ReportFooterBand();
            section.KeepTogether = true;

            return section;
            }



        /// <summary>
        /// Groups the "tasks" rows on two levels. Level 2 breaks on tasktype_code and prints
        /// tasktype_name in bold. Level 1 breaks on tasktype_code and taskproc_code and prints
        /// taskproc_name. Each group footer draws a light blue line, thicker at the outer level.
        /// The group bands go onto detrep, while the returned detail band prints ledetekst and
        /// def_value for each row.
        /// </summary>
        private DetailBand AddSectionCodes()
            {
            DetailBand section = new DetailBand();
            section.KeepTogether = true;

            //Job type

            cJTXRText content = new cJTXRText();
            content.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.tasktype_name"));
            content.Name = "txb_type";
            content.Location = new Point(10, 10);
            content.Width = 590;
            content.Font = new Font("Tahoma", 12, FontStyle.Bold);

            GroupHeaderBand grHeader = new GroupHeaderBand();
            grHeader.Height = 40;
            // In DevExpress a higher group level is printed further out, so this type group
            // encloses the level 1 procedure groups.
            grHeader.Level = 2;
            grHeader.GroupFields.Add(new GroupField("tasktype_code"));
            grHeader.Controls.Add(content);

            XRLine boxType = new XRLine();
            boxType.ForeColor = Color.LightBlue;
            boxType.LineWidth = 2;
            boxType.LineDirection = LineDirection.Vertical;
            boxType.Location = new Point(10, 20);
            boxType.Width = 580;

            GroupFooterBand grFooter = new GroupFooterBand();
            grFooter.Level = 2;
            boxType.Top = 0;
            grFooter.Controls.Add(boxType);
            grFooter.Height = 10;


            detrep.Bands.Add(grHeader);
            detrep.Bands.Add(grFooter);

            //Job procedure

            cJTXRText content2 = new cJTXRText();
            content2.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.taskproc_name"));
            content2.Name = "txb_proc";
            content2.Location = new Point(10, 10);
            content2.Width = 590;

            GroupHeaderBand grHeader2 = new GroupHeaderBand();
            grHeader2.Height = 40;
            grHeader2.Level = 1;
            // tasktype_code is repeated so that a new type always starts a new procedure group,
            // even when the procedure code stays the same.
            grHeader2.GroupFields.Add(new GroupField("tasktype_code"));
            grHeader2.GroupFields.Add(new GroupField("taskproc_code"));
            grHeader2.Controls.Add(content2);

            XRLine boxType2 = new XRLine();
            boxType2.ForeColor = Color.LightBlue;
            boxType2.LineWidth = 1;
            boxType2.LineDirection = LineDirection.Vertical;
            boxType2.Location = new Point(10, 20);
            boxType2.Width = 580;

            GroupFooterBand grFooter2 = new GroupFooterBand();
            grFooter2.Level = 1;
            boxType2.Top = 0;
            grFooter2.Controls.Add(boxType2);
            grFooter2.Height = 10;


            detrep.Bands.Add(grHeader2);
            detrep.Bands.Add(grFooter2);


            //tekninsk beskrivelse
            cJTXRText beskr = new cJTXRText();
            beskr.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.ledetekst"));
            beskr.Location = new Point(10, 10);
            beskr.Width = 80;
            
            section.Controls.Add(beskr);

            //technical value
                    
            cJTXRText value = new cJTXRText();
            value.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.def_value"));
            value.Location = new Point(100, 10);
            value.Width = 500;
            section.Controls.Add(value);
            section.Height = 0;
            return section;
            }

        /// <summary>
        /// Builds three group levels on detrep: level 2 per area (proland_code), level 1 per object
        /// within the area (objid), and level 0 per job specification within the object (objectid).
        /// The returned detail band prints one line per t270jobb_det value. Each inner level
        /// repeats the outer keys, so a change in any outer key also restarts the inner groups.
        /// </summary>
        private DetailBand AddSectionPlant()
            {
            DetailBand section = new DetailBand();
            section.KeepTogether = true;


            //Analyseområde
            cJTXRText content = new cJTXRText();
            content.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.proland_code"));
            
            content.Name = "txb_proland";
            // The bound proland_code is replaced at print time by txb_anl_BeforePrint with
            // "description (code)".
            content.BeforePrint += new PrintEventHandler(txb_anl_BeforePrint);
            content.Location = new Point(0, 0);
            content.Width = 600;
            content.Font = new Font("Tahoma", 12, FontStyle.Bold);

            GroupHeaderBand grHeader = new GroupHeaderBand();
            grHeader.Height = 0;
            grHeader.Level = 2;
            grHeader.BackColor = Color.LightBlue;
            grHeader.GroupFields.Add(new GroupField("proland_code"));
            grHeader.Controls.Add(content);

            XRLine boxType = new XRLine();
            boxType.ForeColor = Color.LightBlue;
            boxType.LineWidth = 3;
            boxType.LineDirection = LineDirection.Vertical;
            boxType.Location = new Point(0, 0);
            boxType.Width = 600;

            GroupFooterBand grFooter = new GroupFooterBand();
            grFooter.Level = 2;
            boxType.Top = 0;
            grFooter.Controls.Add(boxType);
            grFooter.Height = 5;


            detrep.Bands.Add(grHeader);
            detrep.Bands.Add(grFooter);


            //Objekt

            cJTXRText lab_obj = new cJTXRText();
            lab_obj.Name = "lab_obj";
            lab_obj.Location = new Point(0, 0);
            lab_obj.Width = 100;
            lab_obj.Text = "Objekt:";

            cJTXRText content2 = new cJTXRText();
            content2.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.objid"));

            content2.Name = "txb_obj";
            // The bound objid is replaced at print time by txb_obj_BeforePrint with group, type,
            // name and quantity text.
            content2.BeforePrint += new PrintEventHandler(txb_obj_BeforePrint);
            content2.Location = new Point(100, 0);
            content2.Width = 500;

            GroupHeaderBand grHeader2 = new GroupHeaderBand();
            grHeader2.Height = 0;
            grHeader2.Level = 1;
            grHeader2.BackColor = Color.LightSkyBlue;
            grHeader2.GroupFields.Add(new GroupField("proland_code"));
            grHeader2.GroupFields.Add(new GroupField("objid"));
            grHeader2.Controls.Add(content2);
            grHeader2.Controls.Add(lab_obj);

            XRLine boxType2 = new XRLine();
            boxType2.ForeColor = Color.LightBlue;
            boxType2.LineWidth = 2;
            boxType2.LineDirection = LineDirection.Vertical;
            boxType2.Location = new Point(0, 0);
            boxType2.Width = 600;

            GroupFooterBand grFooter2 = new GroupFooterBand();
            grFooter2.Level = 1;
            boxType2.Top = 0;
            grFooter2.Controls.Add(boxType2);
            grFooter2.Height = 5;


            detrep.Bands.Add(grHeader2);
            detrep.Bands.Add(grFooter2);


            //oppmaal jobbspesifokasjon
            GroupHeaderBand grHeader3 = new GroupHeaderBand();
            // This header holds a four-row table: task label and text, comment label and text,
            // standard text label, and standard text.
            grHeader3.Height = 20;
            grHeader3.Level = 0;
            grHeader3.GroupFields.Add(new GroupField("proland_code"));
            grHeader3.GroupFields.Add(new GroupField("objid"));
            grHeader3.GroupFields.Add(new GroupField("objectid"));



            cJTXRText lab_js = new cJTXRText();
            lab_js.Name = "lab_js";
            lab_js.Location = new Point(0, 0);
            lab_js.Size = new Size(100, 20);
            lab_js.Text = "Oppgave:";

            cJTXRText content_js = new cJTXRText();
            content_js.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.objectid"));
            content_js.Name = "txb_js";
            // The bound objectid is replaced at print time by txb_js_BeforePrint with the
            // procedure code and its descriptions.
            content_js.BeforePrint += new PrintEventHandler(txb_js_BeforePrint);
            content_js.Location = new Point(0, 0);
            content_js.Size = new Size(500, 20);


            cJTXRText lab_comment = new cJTXRText();
            lab_comment.Name = "lab_comment";
            lab_comment.Location = new Point(0, 0);
            lab_comment.Size = new Size(100, 20);
            lab_comment.Text = "Kommentar:";

            cJTXRText content_comment = new cJTXRText();
            // CanShrink and CanGrow let the comment cell fit its text, so an empty comment can
            // collapse and a long one wraps.
            content_comment.CanShrink = true;
            content_comment.CanGrow = true;
            content_comment.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.kommentar"));
            content_comment.Name = "txb_comment";
            content_comment.Location = new Point(0, 0);
            content_js.Size = new Size(500, 20);
            
            
            cJTXRText lab_stdtext = new cJTXRText();
            lab_stdtext.Name = "lab_stdtext";
            lab_stdtext.CanGrow = true;
            lab_stdtext.Location = new Point(0, 0);
            lab_stdtext.Size = new Size(600, 20);
            lab_stdtext.Text = "Standard skjøtselsbeskrivelse:";

            cJTXRText content_stdtext = new cJTXRText();
            content_stdtext.CanShrink = true;
            content_stdtext.CanGrow = true;
            // The binding is to objectid, but txb_stdtext_BeforePrint overwrites the text with the
            // standard text fetched for that objectid.
            content_stdtext.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.objectid"));
            content_stdtext.BeforePrint += new PrintEventHandler(txb_stdtext_BeforePrint);
            content_stdtext.Name = "txb_stdtext";
            content_stdtext.Location = new Point(0, 0);
            content_stdtext.Size = new Size(600, 0);


            XRTable tableJS = new XRTable();
            tableJS.KeepTogether = true;
            tableJS.Width = 600;

            
            tableJS.CanGrow = true;
            tableJS.CanShrink = true;

            cJTXRTableRow tableRow1 = new cJTXRTableRow();
            cJTXRTableCell tableCell1 = new cJTXRTableCell();
            tableCell1.Top = 0;
            tableCell1.Height = 20;
            tableCell1.Width = 100;
            tableCell1.Controls.Add(lab_js);
            cJTXRTableCell tableCell2 = new cJTXRTableCell();
            tableCell2.Top = 0;
            tableCell2.Height = 20;
            tableCell2.Controls.Add(content_js);

            tableRow1.Cells.Add(tableCell1);
            tableRow1.Cells.Add(tableCell2);
            tableJS.Rows.Add(tableRow1);

            cJTXRTableRow tableRow2 = new cJTXRTableRow();
            tableRow2.CanShrink = true;
            tableRow2.CanGrow = true;
            cJTXRTableCell tableCell3 = new cJTXRTableCell();
            tableCell3.Top = 0;
            tableCell3.Height = 20;
            tableCell3.Width = 100;
            tableCell3.Controls.Add(lab_comment);
            cJTXRTableCell tableCell4 = new cJTXRTableCell();
            tableCell4.Top = 0;
            tableCell4.Height = 20;
            tableCell4.Controls.Add(content_comment);
            
            tableRow2.Cells.Add(tableCell3);
            tableRow2.Cells.Add(tableCell4);
            tableJS.Rows.Add(tableRow2);

            cJTXRTableRow tableRow4 = new cJTXRTableRow();
            cJTXRTableCell tableCell5 = new cJTXRTableCell();
            tableCell5.Top = 0;
            tableCell5.Height = 20;
            tableCell5.Width = 600;
            tableCell5.Controls.Add(lab_stdtext);

            tableRow4.Cells.Add(tableCell5);
            tableJS.Rows.Add(tableRow4);
            
            // tableRow4 is added before tableRow3, and rows print in the order they are added, so
            // the standard text label comes above the text itself.
            cJTXRTableRow tableRow3 = new cJTXRTableRow();
            tableRow3.CanShrink = true;
            tableRow3.CanGrow = true;
            cJTXRTableCell tableCell6 = new cJTXRTableCell();
            tableCell6.Top = 0;
            // Starts at height 0 and relies on the row and label growing with the fetched standard
            // text.
            tableCell6.Height = 0;
            tableCell6.Controls.Add(content_stdtext);

            tableRow3.Cells.Add(tableCell6);
            tableJS.Rows.Add(tableRow3);
            grHeader3.Controls.Add(tableJS);

            XRLine boxType3 = new XRLine();
            boxType3.ForeColor = Color.LightBlue;
            boxType3.LineWidth = 1;
            boxType3.LineDirection = LineDirection.Vertical;
            boxType3.Location = new Point(0, 0);
            boxType3.Width = 600;

            GroupFooterBand grFooter3 = new GroupFooterBand();
            grFooter3.Level = 0;
            boxType3.Top = 0;
            grFooter3.Controls.Add(boxType3);
            grFooter3.Height = 5;


            detrep.Bands.Add(grHeader3);
            detrep.Bands.Add(grFooter3);


//teknisk prosedyre

            cJTXRText prompt = new cJTXRText();
            // tek_nr is bound here; txb_prompt_BeforePrint turns the number into its prompt text.
            prompt.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.tek_nr"));
            prompt.BeforePrint +=new PrintEventHandler(txb_prompt_BeforePrint);
            prompt.Location = new Point(0, 0);
            prompt.Width = 100;
            section.Controls.Add(prompt);

            cJTXRText value = new cJTXRText();
            // tekn_verdi is bound here; txb_value_BeforePrint replaces the value code with its
            // description.
            value.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.tekn_verdi"));
            value.BeforePrint += new PrintEventHandler(txb_value_BeforePrint);
            value.Location = new Point(100, 0);
            value.Width = 500;
            section.Controls.Add(value);
            section.Height = 0;
            return section;
            }


        /// <summary>
        /// Looks up the description of the label's bound value code in std_taskproc_det_values,
        /// using the current row's taskproc_code and tek_nr. The lookup runs only when all three
        /// are non-empty; otherwise the raw value stays. For example, P1, 3 and A query
        /// taskproc_code 'P1', isyindex 3 and value_code 'A'. The result always gets ":" appended,
        /// so a missing description prints just ":".
        /// </summary>
        private void txb_value_BeforePrint(object sender, PrintEventArgs e)
            {
            object objRow = detrep.GetCurrentRow();
            if (objRow != null)
                {
                // The cast expects the current row to be a DataRowView over the "tasks" table.
                System.Data.DataRow dr = ((DataRowView)objRow).Row;
                string s_proc = "";
                string s_tek_nr = "";

                if (dr != null)
                    {
                        if (dr.Table.Columns.Contains("taskproc_code"))
                            s_proc = dr["taskproc_code"].ToString();

                        if (dr.Table.Columns.Contains("tek_nr"))
                            s_tek_nr = dr["tek_nr"].ToString();

                        DevExpress.XtraReports.UI.XRLabel xrl = (DevExpress.XtraReports.UI.XRLabel)sender;

                        string s_value_text = "";
                        // Rows from the left join that have no detail record have an empty tek_nr,
                        // so no lookup is made for them.
                        if (xrl.Text.Length > 0 && s_proc.Length > 0 && s_tek_nr.Length > 0)
                        {
                            ActiveDatabase.DatabaseHandler.GetText("select description_" + cStartData.LangSuffix + " from std_taskproc_det_values where taskproc_code = '" + SqlText(s_proc) + "' and isyindex = " + s_tek_nr + " and value_code = '" + SqlText(xrl.Text) + "'", ref s_value_text);
                            if (s_value_text == "NOTVALID")
                            {
                                s_value_text = "";
                            }
                            xrl.Text = s_value_text + ":";
                        }
                    
                    }
                }

            }

        /// <summary>
        /// Replaces the label text with the result of cCommonSQL.GetStandardSkjotselText for the
        /// row's objectid, called with true. If the objectid column is absent, the label is set to
        /// an empty string.
        /// </summary>
        private void txb_stdtext_BeforePrint(object sender, PrintEventArgs e)
            {
            object objRow = detrep.GetCurrentRow();
            if (objRow != null)
            {
                System.Data.DataRow dr = ((DataRowView)objRow).Row;
                string s_proc = "";

                if (dr != null)
                    {
                        if (dr.Table.Columns.Contains("objectid"))
                            {
                            s_proc = cCommonSQL.GetStandardSkjotselText(ActiveDatabase.DatabaseHandler, dr["objectid"].ToString(), true);
                            }

                        DevExpress.XtraReports.UI.XRLabel xrl = (DevExpress.XtraReports.UI.XRLabel)sender;

                        xrl.Text = s_proc;
                    }
                }
            }

        /// <summary>
        /// Sets the area header to "description (code)"; for example, description North and code 12
        /// give "North (12)". If the description column is absent, only " (12)" is shown.
        /// </summary>
        private void txb_anl_BeforePrint(object sender, PrintEventArgs e)
            {
            object objRow = detrep.GetCurrentRow();
            if (objRow != null)
                {
                System.Data.DataRow dr = ((DataRowView)objRow).Row;
                string s_anl_desc = "";

                if (dr != null)
                    {
                    if (dr.Table.Columns.Contains("description"))
                        s_anl_desc = dr["description"].ToString();

                    if (dr.Table.Columns.Contains("proland_code"))
                        s_anl_desc = s_anl_desc + " (" + dr["proland_code"].ToString() + ")";

                    ((XRLabel)sender).Text = s_anl_desc;
                    }

                }
            }



        /// <summary>
        /// Builds "group.type  group description - type description - name quantity unit". The name
        /// from navn is dropped when it equals the group description, the type description, or both
        /// joined with " - ". For example, codes 1 and 2, descriptions Trees and Oak, navn Oak,
        /// mengde 5 and enhet pcs give "1.2  Trees - Oak 5 pcs".
        /// </summary>
        private void txb_obj_BeforePrint(object sender, PrintEventArgs e)
            {
            object objRow = detrep.GetCurrentRow();
            if (objRow != null)
                {
                System.Data.DataRow dr = ((DataRowView)objRow).Row;

                string s_objgrptype = "";
                string s_objgrp = "";
                string s_objts_desc = "";
                    

                if (dr != null)
                {
                    string s_objgrp_desc = "";
                    string s_objgrptype_desc = "";
                    // navn, mengde and enhet are read without a column check, unlike the other
                    // columns.
                    s_objts_desc = dr["navn"].ToString();
                    
                    
                        if (dr.Table.Columns.Contains("objgrp_code"))
                        {
                            s_objgrp = dr["objgrp_code"].ToString();
                            ActiveDatabase.DatabaseHandler.GetText("select description_" + cStartData.LangSuffix + " from objgrp where objgrp_code = '" + SqlText(s_objgrp) + "'", ref s_objgrp_desc);
                            // A NOTVALID result from GetText is treated as no description.
                            if (s_objgrp_desc == "NOTVALID")
                                s_objgrp_desc = "";
                            if (s_objts_desc == s_objgrp_desc)
                                s_objts_desc = "";
                        }

                        if (dr.Table.Columns.Contains("objgrp_type"))
                        {
                            s_objgrptype = dr["objgrp_type"].ToString();
                            // The type lookup also filters on s_objgrp, which stays empty if the
                            // objgrp_code column is absent.
                            ActiveDatabase.DatabaseHandler.GetText("select description_" + cStartData.LangSuffix + " from objgrptype where objgrp_code = '" + SqlText(s_objgrp) + "' and objgrp_type = '" + SqlText(s_objgrptype) + "'", ref s_objgrptype_desc);
                            if (s_objgrptype_desc == "NOTVALID")
                                s_objgrptype_desc = "";
                            if (s_objts_desc == s_objgrptype_desc)
                                s_objts_desc = "";
                        }

                        if (s_objts_desc == s_objgrp_desc + " - " + s_objgrptype_desc)
                            s_objts_desc = "";

                        if (s_objts_desc.Length > 0)
                            s_objts_desc = " - " + s_objts_desc;

                        ((XRLabel)sender).Text = s_objgrp + "." + s_objgrptype + "  " + s_objgrp_desc + " - " + s_objgrptype_desc + s_objts_desc + " " + dr["mengde"].ToString() + " " + dr["enhet"].ToString();
                    }
                }
            }


        /// <summary>
        /// Replaces the bound tek_nr with its prompt from std_taskproc_det for the row's
        /// taskproc_code, followed by ":". Empty tek_nr or taskproc_code leaves the text unchanged;
        /// a missing prompt prints just ":".
        /// </summary>
        private void txb_prompt_BeforePrint(object sender, PrintEventArgs e)
            {
            object objRow = detrep.GetCurrentRow();
            if (objRow != null)
                {
                System.Data.DataRow dr = ((DataRowView)objRow).Row;
                string s_proc = "";

                if (dr != null)
                    {
                    if (dr.Table.Columns.Contains("taskproc_code"))
                        s_proc = dr["taskproc_code"].ToString();

                    DevExpress.XtraReports.UI.XRLabel xrl = (DevExpress.XtraReports.UI.XRLabel)sender;

                    string s_prompt_text = "";
                    if (xrl.Text.Length > 0 && s_proc.Length > 0)
                        {
                        ActiveDatabase.DatabaseHandler.GetText("select description_" + cStartData.LangSuffix + " from std_taskproc_det where taskproc_code = '" + SqlText(s_proc) + "' and isyindex = " + xrl.Text, ref s_prompt_text);
                        if (s_prompt_text == "NOTVALID")
                            {
                            s_prompt_text = "";
                            }
                        xrl.Text = s_prompt_text + ":";
                        }
                    }
                }

            }

        /// <summary>
        /// Sets the task text to "code - description". ovskrift is appended only when it and the
        /// description are both non-empty and differ; for example, P1, Mowing and Spring give "P1 -
        /// Mowing - Spring". When no description is found, the text is "P1 - " and ovskrift is left
        /// out.
        /// </summary>
        private void txb_js_BeforePrint(object sender, PrintEventArgs e)
            {
            object objRow = detrep.GetCurrentRow();
            if (objRow != null)
                {
                System.Data.DataRow dr = ((DataRowView)objRow).Row;
                string s_proc = "";

                if (dr != null)
                    {
                    string s_proc_desc = "";
                    string s_ovskr = "";

                    if (dr.Table.Columns.Contains("taskproc_code"))
                        {
                        s_proc = dr["taskproc_code"].ToString();
                        ActiveDatabase.DatabaseHandler.GetText("select description_" + cStartData.LangSuffix + " from std_taskproc where taskproc_code = '" + SqlText(s_proc) + "'", ref s_proc_desc);
                        if (s_proc_desc == "NOTVALID")
                            {
                            s_proc_desc = "";
                            }
                        }

                    if (dr.Table.Columns.Contains("ovskrift"))
                        {
                        s_ovskr = dr["ovskrift"].ToString();
                        if (s_ovskr.Length > 0 && s_proc_desc.Length > 0 && s_proc_desc != s_ovskr)
                            s_proc_desc = s_proc_desc + " - " + s_ovskr;

                        }
                    ((XRLabel)sender).Text = s_proc + " - " + s_proc_desc;
                    }
                }
            }
        

        }



    }
