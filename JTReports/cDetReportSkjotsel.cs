/*
 * Builds a DevExpress detail report over a single "tasks" table in ds_data, choosing one of two
 * layouts from the report type. For "plantobjects" it runs one joined query over plants,
 * equipment, job specifications and job details, filtered by a code condition built from the
 * passed nodes. It then nests group bands by plant, object and job, with detail rows of technical
 * values. For any other type it walks each node's task type and all descendant types, loading
 * procedures and their detail prompts, and groups them by type and procedure. BeforePrint handlers
 * replace several bound labels with text built from the current row and extra single-value
 * lookups.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Linq;
using DevExpress.XtraReports.UI;
using JTReports;
using JTLib;
using JTDBConn;
using JTUserMessage;
using WELDEBEX;

namespace JTReports
{
    public class cDetReportSkjotsel : cJTReportTemplet
    {
        /// <summary>
        /// Holds every query result under the table name "tasks"; the band's DataSource and every
        /// XRBinding point at this same object, so all loads must target it.
        /// </summary>
        private DataSet ds_data;
        /// <summary>
        /// Owns every header, group, detail and footer band. It must be assigned before
        /// AddSectionCodes or AddSectionPlant run, because they add their group bands straight into
        /// it, and the BeforePrint handlers read the current row from it.
        /// </summary>
        private DetailReportBand detrep;

        /// <summary>
        /// al_nodes holds cObject.PanQuery items when s_repname is "RAP_SKJBESKR" and cNodeType
        /// items otherwise; the casts are unchecked, so a wrong item type throws
        /// InvalidCastException. The non-plant branch reads al_nodes.Count with no null check, so a
        /// list must be passed there.
        /// </summary>
        public cDetReportSkjotsel(string s_repname, string s_reptype, ArrayList al_nodes)
        {
            ds_data = new DataSet();
            // The default condition matches every plant code; it stays in effect when al_nodes is
            // null or empty, or when no PROLAND_CODE query field is found.
            string s_codes = " like '%'";
            int i;
            if (s_reptype == "plantobjects")
            {
                if (al_nodes != null)
                {
                    if (s_repname == "RAP_SKJBESKR")
                    {
                        // Every entry is scanned, so if several PROLAND_CODE fields are present
                        // the last one wins; ToUpper makes the field name match case-insensitive.
                        for (i = 0; i < al_nodes.Count; i++)
                        {
                            cObject.PanQuery pq = (cObject.PanQuery)al_nodes[i];
                            if (pq.fieldname.ToUpper() == "PROLAND_CODE")
                            {
                                s_codes = " = '" + SqlText(pq.fieldvalue) + "'";
                            }
                        }
                    }
                    else
                    {
                        // One node gives an equality test, several give an IN list; for codes A, B
                        // and O'K the condition becomes " in ('A', 'B', 'O''K')". An empty list
                        // leaves the like '%' default.
                        if (al_nodes.Count == 1)
                        {
                            s_codes = " = '" + SqlText(((cNodeType)al_nodes[0]).NodeCode) + "'";
                        }
                        else if (al_nodes.Count > 1)
                        {
                            string s_type = "";
                            for (i = 0; i < al_nodes.Count; i++)
                            {
                                if (s_type.Length > 0)
                                {
                                    s_type += ", '" + SqlText(((cNodeType)al_nodes[i]).NodeCode) + "'";
                                }
                                else
                                {
                                    s_type = "'" + SqlText(((cNodeType)al_nodes[i]).NodeCode) + "'";
                                }
                            }
                            s_codes = " in (" + s_type + ")";
                        }
                    }
                }
                // decode returns areal when the unit is m2, lengde when it is m, and antall
                // otherwise, as mengde. The (+) outer join keeps job specifications that have no
                // detail rows, with null tek_nr and tekn_verdi. The other joins are inner, so
                // plants without equipment and equipment without jobs drop out. The ORDER BY
                // matches the group nesting built in AddSectionPlant, which needs rows sorted that
                // way for its group breaks.
                string s_selmain = "select p.proland_code, p.description, u.objid, u.navn, u.objgrp_code, u.objgrp_type, "
                                 + "decode(u.enhet,'m2',areal,'m',lengde,antall) as mengde, u.enhet, "
                                 + "js.objectid, js.ovskrift, js.taskproc_code, js.kommentar, "
                                 + "d.tek_nr, d.tekn_verdi "
                                 + "from proland p, utstyr u, t29jobb_spesifikasjon js, t270jobb_det d "
                                 + "where p.proland_code " + s_codes + " "
                                 + "and p.proland_code = u.proland_code "
                                 + "and u.objid = js.objid "
                                 + "and js.objectid = d.objid(+) "
                                 + "order by p.proland_code, u.objid, js.objectid, d.tek_nr";
                // GetDataSet returns "OK" on success and otherwise an error text; on failure the
                // message is shown and no band is added, so the report prints empty.
                string s_melding = cActiveConn.ActiveConn.GetDataSet(ref ds_data, "tasks", s_selmain);
                if (s_melding != "OK")
                {
                    cUserMessage.ShowMessage(s_melding);
                }
                else
                {
                    detrep = new DetailReportBand();
                    detrep.DataSource = ds_data;
                    detrep.DataMember = "tasks";
                    // AddSectionPlant adds its group bands into detrep as a side effect before
                    // returning the detail band.
                    this.detrep.Bands.Add(AddHeader());
                    this.detrep.Bands.Add(AddSectionPlant());
                    this.detrep.Bands.Add(AddSummary());

                    this.Bands.Add(this.detrep);
                }

            }
            else
            {
                // Every node code is loaded under the same "tasks" table name; GetCodes reports
                // its own errors, so the band is built here even when a load failed.
                for (i = 0; i < al_nodes.Count; i++)
                {
                    GetCodes(ref ds_data, ((cNodeType)al_nodes[i]).NodeCode);
                }
                detrep = new DetailReportBand();
                detrep.DataSource = ds_data;
                detrep.DataMember = "tasks";
                this.detrep.Bands.Add(AddHeader());
                this.detrep.Bands.Add(AddSectionCodes());
                this.detrep.Bands.Add(AddSummary());

                this.Bands.Add(this.detrep);

            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, for example O'Neil
        /// becomes O''Neil; null becomes an empty string.
        /// </summary>
        private static string SqlText(string s_value)
        {
            return s_value == null ? "" : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Loads the rows for one task type, then queries the types whose parent_code is that type
        /// and recurses into each one, giving depth-first order. A failure at any level shows a
        /// message and stops that branch; no exception reaches the caller.
        /// </summary>
        private void GetCodes(ref DataSet ds, string s_parent)
        {
            try
            {
                // LangSuffix selects the language-specific description columns. tasktype_name and
                // taskproc_name join the code and description with a dash, so type T1 described as
                // Mowing shows as "T1-Mowing". With the inner joins, a type without procedures, or
                // a procedure without detail rows, yields no rows.
                string s_msel = "select t.tasktype_code, "
                              + "t.tasktype_code || '-' || t.description_" + cStartData.LangSuffix + " tasktype_name, "
                              + "p.taskproc_code, "
                              + "p.taskproc_code || '-' || p.description_" + cStartData.LangSuffix + " taskproc_name, "
                              + "d.isyindex, d.description_" + cStartData.LangSuffix + " ledetekst, d.def_value "
                              + "from std_tasktype t, std_taskproc p, std_taskproc_det d "
                              + "where t.tasktype_code = '" + SqlText(s_parent) + "' "
                              + "and p.parent_code = t.tasktype_code "
                              + "and d.taskproc_code = p.taskproc_code "
                              + "order by t.tasktype_code, p.taskproc_code, d.isyindex";
                string s_melding = cActiveConn.ActiveConn.GetDataSet(ref ds_data, "tasks", s_msel);
                if (s_melding != "OK")
                {
                    throw new cDBException(s_melding);
                }
                DataSet ds_child = new DataSet();
                // Only the direct children are read here; deeper levels come from the recursive
                // calls in the loop below.
                s_melding = cActiveConn.ActiveConn.GetDataSet(ref ds_child, "std_tasktype", "select * from std_tasktype where parent_code = '" + SqlText(s_parent) + "'");
                if (s_melding != "OK")
                {
                    throw new cDBException(s_melding);
                }
                if ((ds_child.Tables[0] != null) && (ds_child.Tables[0].Rows.Count > 0))
                {
                    foreach (DataRow row in ds_child.Tables[0].Rows)
                    {
                        GetCodes(ref ds, row["tasktype_code"].ToString());
                    }
                }
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception a)
            {
                cUserMessage.ShowMessage(a.Message);
            }
        }

        /// <summary>
        /// An empty header band 60 units high that reserves space at the top of the detail report.
        /// </summary>
        private ReportHeaderBand AddHeader()
        {
            DevExpress.XtraReports.UI.ReportHeaderBand ch = new ReportHeaderBand();
            ch.KeepTogether = true;
            ch.Height = 60;
            return ch;
        }

        /// <summary>
        /// An empty footer band closing the detail report.
        /// </summary>
        private ReportFooterBand AddSummary()
        {
            DevExpress.XtraReports.UI.ReportFooterBand cr = new ReportFooterBand();
            cr.KeepTogether = true;
            return cr;
        }

        /// <summary>
        /// Builds two group levels. Level 2 groups by task type, and Level 1 groups by type plus
        /// procedure. Detail rows show each prompt text and its default value. The group bands are
        /// added to detrep here and only the detail band is returned.
        /// </summary>
        private DetailBand AddSectionCodes()
        {
            DetailBand cd = new DetailBand();
            cd.KeepTogether = true;

            cJTXRText cjTxbCud = new cJTXRText();
            cjTxbCud.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.tasktype_name"));
            cjTxbCud.Name = "txb_type";
            cjTxbCud.Location = new Point(10, 10);
            cjTxbCud.Width = 590;
            cjTxbCud.Font = new Font("Tahoma", 12, FontStyle.Bold);

            DevExpress.XtraReports.UI.GroupHeaderBand detrep_typehead = new GroupHeaderBand();
            detrep_typehead.Height = 40;
            // In DevExpress a higher Level is the outer group, so Level 2 encloses the procedure
            // groups at Level 1.
            detrep_typehead.Level = 2;
            DevExpress.XtraReports.UI.GroupField detrep_typeheadGroupField = new GroupField();
            detrep_typeheadGroupField.FieldName = "tasktype_code";
            detrep_typehead.GroupFields.Add(detrep_typeheadGroupField);

            detrep_typehead.Controls.Add(cjTxbCud);

            XRLine typelin = new XRLine();
            typelin.ForeColor = Color.LightBlue;
            typelin.LineWidth = 2;
            typelin.LineDirection = LineDirection.Slant;
            typelin.Location = new Point(10, 20);
            typelin.Width = 580;

            GroupFooterBand detrep_typelin = new GroupFooterBand();
            detrep_typelin.Level = 2;
            // Setting Top to 0 overrides the Y of 20 given by Location, so the line sits at the
            // top of the 10-unit footer.
            typelin.Top = 0;
            detrep_typelin.Controls.Add(typelin);
            detrep_typelin.Height = 10;

            this.detrep.Bands.Add(detrep_typehead);
            this.detrep.Bands.Add(detrep_typelin);

            cJTXRText cjTxbProcd = new cJTXRText();
            cjTxbProcd.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.taskproc_name"));
            cjTxbProcd.Name = "txb_proc";
            cjTxbProcd.Location = new Point(10, 10);
            cjTxbProcd.Width = 590;

            DevExpress.XtraReports.UI.GroupHeaderBand detrep_prochead = new GroupHeaderBand();
            detrep_prochead.Height = 40;
            detrep_prochead.Level = 1;
            // Grouping on the type as well as the procedure makes the procedure group restart
            // whenever the type changes, even if the same procedure code appears under another
            // type.
            DevExpress.XtraReports.UI.GroupField detrep_prochead_typeGroupField = new GroupField();
            detrep_prochead_typeGroupField.FieldName = "tasktype_code";
            detrep_prochead.GroupFields.Add(detrep_prochead_typeGroupField);
            DevExpress.XtraReports.UI.GroupField detrep_prochead_procGroupField = new GroupField();
            detrep_prochead_procGroupField.FieldName = "taskproc_code";
            detrep_prochead.GroupFields.Add(detrep_prochead_procGroupField);

            detrep_prochead.Controls.Add(cjTxbProcd);

            XRLine proclin = new XRLine();
            proclin.ForeColor = Color.LightBlue;
            proclin.LineWidth = 1;
            proclin.LineDirection = LineDirection.Slant;
            proclin.Location = new Point(10, 20);
            proclin.Width = 580;

            GroupFooterBand detrep_proclin = new GroupFooterBand();
            detrep_proclin.Level = 1;
            proclin.Top = 0;
            detrep_proclin.Controls.Add(proclin);
            detrep_proclin.Height = 10;

            this.detrep.Bands.Add(detrep_prochead);
            this.detrep.Bands.Add(detrep_proclin);


            cJTXRText cjTxbLtxt = new cJTXRText();
            cjTxbLtxt.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.ledetekst"));
            cjTxbLtxt.Location = new Point(10, 10);
            cjTxbLtxt.Width = 80;
            cd.Controls.Add(cjTxbLtxt);

            cJTXRText cjTxbDval = new cJTXRText();
            cjTxbDval.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.def_value"));
            cjTxbDval.Location = new Point(100, 10);
            cjTxbDval.Width = 500;
            cd.Controls.Add(cjTxbDval);

            cd.Height = 0;

            return cd;
        }

        /// <summary>
        /// Builds three nested group levels: Level 2 by plant, Level 1 by plant and object, Level 0
        /// by plant, object and job specification. Detail rows show a relabelled technical number
        /// and its value. The group bands go into detrep here and only the detail band is returned,
        /// and the query's ORDER BY supplies the matching sort order.
        /// </summary>
        private DetailBand AddSectionPlant()
        {
            DetailBand cd = new DetailBand();
            cd.KeepTogether = true;

            cJTXRText cjTxbAnl = new cJTXRText();
            cjTxbAnl.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.proland_code"));
            cjTxbAnl.Name = "txb_proland";
            // The bound plant code is replaced at print time by txb_anl_BeforePrint with the
            // description and code.
            cjTxbAnl.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_anl_BeforePrint);
            cjTxbAnl.Location = new Point(0, 0);
            cjTxbAnl.Width = 600;
            cjTxbAnl.Font = new Font("Tahoma", 12, FontStyle.Bold);

            DevExpress.XtraReports.UI.GroupHeaderBand detrep_anlhead = new GroupHeaderBand();
            detrep_anlhead.Height = 0;
            detrep_anlhead.Level = 2;
            detrep_anlhead.BackColor = Color.LightBlue;
            DevExpress.XtraReports.UI.GroupField detrep_anlheadGroupField = new GroupField();
            detrep_anlheadGroupField.FieldName = "proland_code";
            detrep_anlhead.GroupFields.Add(detrep_anlheadGroupField);

            detrep_anlhead.Controls.Add(cjTxbAnl);

            XRLine anlcodelin = new XRLine();
            anlcodelin.ForeColor = Color.LightBlue;
            anlcodelin.LineWidth = 3;
            anlcodelin.LineDirection = LineDirection.Slant;
            anlcodelin.Location = new Point(0, 0);
            anlcodelin.Width = 600;

            GroupFooterBand detrep_anlcodelin = new GroupFooterBand();
            detrep_anlcodelin.Level = 2;
            anlcodelin.Top = 0;
            detrep_anlcodelin.Controls.Add(anlcodelin);
            detrep_anlcodelin.Height = 5;

            this.detrep.Bands.Add(detrep_anlhead);
            this.detrep.Bands.Add(detrep_anlcodelin);

            cJTXRText cjTxblObj = new cJTXRText();
            cjTxblObj.Name = "lab_obj";
            cjTxblObj.Location = new Point(0, 0);
            cjTxblObj.Width = 100;
            cjTxblObj.Text = "Objekt:";
            
            cJTXRText cjTxbObj = new cJTXRText();
            cjTxbObj.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.objid"));
            cjTxbObj.Name = "txb_obj";
            // The bound objid is only a placeholder; txb_obj_BeforePrint composes the printed text
            // from the group, type, name and quantity.
            cjTxbObj.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_obj_BeforePrint);
            cjTxbObj.Location = new Point(100, 0);
            cjTxbObj.Width = 500;

            DevExpress.XtraReports.UI.GroupHeaderBand detrep_objhead = new GroupHeaderBand();
            detrep_objhead.Height = 0;
            detrep_objhead.Level = 1;
            detrep_objhead.BackColor = Color.LightSkyBlue;
            // Each inner level repeats the outer group fields, so a new object always starts a new
            // group under each plant even when object ids repeat.
            DevExpress.XtraReports.UI.GroupField detrep_objhead_anlGroupField = new GroupField();
            detrep_objhead_anlGroupField.FieldName = "proland_code";
            detrep_objhead.GroupFields.Add(detrep_objhead_anlGroupField);
            DevExpress.XtraReports.UI.GroupField detrep_objhead_objGroupField = new GroupField();
            detrep_objhead_objGroupField.FieldName = "objid";
            detrep_objhead.GroupFields.Add(detrep_objhead_objGroupField);

            detrep_objhead.Controls.Add(cjTxbObj);
            detrep_objhead.Controls.Add(cjTxblObj);

            XRLine objlin = new XRLine();
            objlin.ForeColor = Color.LightBlue;
            objlin.LineWidth = 2;
            objlin.LineDirection = LineDirection.Slant;
            objlin.Location = new Point(0, 0);
            objlin.Width = 600;

            GroupFooterBand detrep_objlin = new GroupFooterBand();
            detrep_objlin.Level = 1;
            objlin.Top = 0;
            detrep_objlin.Controls.Add(objlin);
            detrep_objlin.Height = 5;

            this.detrep.Bands.Add(detrep_objhead);
            this.detrep.Bands.Add(detrep_objlin);


            DevExpress.XtraReports.UI.GroupHeaderBand detrep_jshead = new GroupHeaderBand();
            detrep_jshead.Level = 0;
            DevExpress.XtraReports.UI.GroupField detrep_jshead_anlGroupField = new GroupField();
            detrep_jshead_anlGroupField.FieldName = "proland_code";
            detrep_jshead.GroupFields.Add(detrep_jshead_anlGroupField);
            DevExpress.XtraReports.UI.GroupField detrep_jshead_objGroupField = new GroupField();
            detrep_jshead_objGroupField.FieldName = "objid";
            detrep_jshead.GroupFields.Add(detrep_jshead_objGroupField);
            DevExpress.XtraReports.UI.GroupField detrep_jshead_jsGroupField = new GroupField();
            detrep_jshead_jsGroupField.FieldName = "objectid";
            detrep_jshead.GroupFields.Add(detrep_jshead_jsGroupField);

            cJTXRText cjTxblJS = new cJTXRText();
            cjTxblJS.Name = "lab_js";
            cjTxblJS.Location = new Point(0, 0);
            cjTxblJS.Width = 100;
            cjTxblJS.Text = "Oppgave:";
            
            cJTXRText cjTxbJS = new cJTXRText();
            cjTxbJS.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.objectid"));
            cjTxbJS.Name = "txb_js";
            // The bound objectid is replaced by txb_js_BeforePrint with the procedure code,
            // description and heading.
            cjTxbJS.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_js_BeforePrint);
            cjTxbJS.Location = new Point(100, 0);
            cjTxbJS.Width = 500;

            cJTXRText cjTxbKLab = new cJTXRText();
            cjTxbKLab.Name = "lab_comment";
            cjTxbKLab.Location = new Point(0, 20);
            cjTxbKLab.Width = 100;
            cjTxbKLab.Text = "Kommentar:";
            
            cJTXRText cjTxbK = new cJTXRText();
            // CanShrink lets the comment box collapse when a job has no comment.
            cjTxbK.CanShrink = true;
            cjTxbK.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.kommentar"));
            cjTxbK.Name = "txb_comment";
            cjTxbK.Location = new Point(0, 40);
            cjTxbK.Width = 600;

            detrep_jshead.Controls.Add(cjTxblJS);
            detrep_jshead.Controls.Add(cjTxbJS);
            detrep_jshead.Controls.Add(cjTxbKLab);
            detrep_jshead.Controls.Add(cjTxbK);

            XRLine linjs = new XRLine();
            linjs.ForeColor = Color.LightBlue;
            linjs.LineWidth = 1;
            linjs.LineDirection = LineDirection.Slant;
            linjs.Location = new Point(0, 0);
            linjs.Width = 600;

            GroupFooterBand detrep_jslin = new GroupFooterBand();
            detrep_jslin.Level = 0;
            linjs.Top = 0;
            detrep_jslin.Controls.Add(linjs);
            detrep_jslin.Height = 5;

            this.detrep.Bands.Add(detrep_jshead);
            this.detrep.Bands.Add(detrep_jslin);
            
            

            cJTXRText cjTxbT = new cJTXRText();
            cjTxbT.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.tek_nr"));
            // The bound tek_nr is the numeric index that txb_prompt_BeforePrint parses and
            // replaces with the prompt description.
            cjTxbT.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.txb_prompt_BeforePrint);
            cjTxbT.Location = new Point(0, 0);
            cjTxbT.Width = 100;
            cd.Controls.Add(cjTxbT);

            cJTXRText cjTxbdval = new cJTXRText();
            cjTxbdval.DataBindings.Add(new XRBinding("Text", ds_data, "tasks.tekn_verdi"));
            cjTxbdval.Location = new Point(100, 0);
            cjTxbdval.Width = 500;
            cd.Controls.Add(cjTxbdval);

            cd.Height = 0;

            return cd;
        }


        /// <summary>
        /// Builds "description (code)" from the current row, so a plant described as North field
        /// with code P1 prints "North field (P1)". If the description column is absent, only "
        /// (P1)" is printed.
        /// </summary>
        private void txb_anl_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            object current = detrep.GetCurrentRow();
            if (current != null)
            {
                DataRow row = ((DataRowView)current).Row;
                string s_prot = "";
                if (row != null)
                {
                    if (row.Table.Columns.Contains("description"))
                    {
                        s_prot = row["description"].ToString();
                    }
                    if (row.Table.Columns.Contains("proland_code"))
                    {
                        s_prot += " (" + row["proland_code"].ToString() + ")";
                    }

                    DevExpress.XtraReports.UI.XRLabel cjTxb = (DevExpress.XtraReports.UI.XRLabel)sender;
                    cjTxb.Text = s_prot;
                }
            }
        }

        /// <summary>
        /// Prints "group.type  groupdesc - typedesc" followed by the object name, quantity and
        /// unit. The name is dropped when it equals either description or the combined "groupdesc -
        /// typedesc" text. Each object header runs two lookups against the database.
        /// </summary>
        private void txb_obj_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            object current = detrep.GetCurrentRow();
            if (current != null)
            {
                DataRow row = ((DataRowView)current).Row;
                string s_objgrp = "";
                string s_objtype = "";
                if (row != null)
                {
                    string s_objgrprole = "";
                    string s_objtyperole = "";

                    // navn is read without a column check, unlike the other fields here; the
                    // "plantobjects" query always supplies it.
                    string s_obj = row["navn"].ToString();

                    if (row.Table.Columns.Contains("objgrp_code"))
                    {
                        s_objgrp = row["objgrp_code"].ToString();
                        cActiveConn.ActiveConn.GetText("select description_" + cStartData.LangSuffix + " from objgrp where objgrp_code = '" + SqlText(s_objgrp) + "'", ref s_objgrprole);
                        // The lookup result "NOTVALID" is treated as no text, so the description
                        // prints as empty.
                        if (s_objgrprole == "NOTVALID")
                            s_objgrprole = "";
                        if (s_obj == s_objgrprole)
                            s_obj = "";
                    }
                    if (row.Table.Columns.Contains("objgrp_type"))
                    {
                        s_objtype = row["objgrp_type"].ToString();
                        // The type lookup reuses s_objgrp, which stays empty if the objgrp_code
                        // column is missing.
                        cActiveConn.ActiveConn.GetText("select description_" + cStartData.LangSuffix + " from objgrptype where objgrp_code = '" + SqlText(s_objgrp) + "' and objgrp_type = '" + SqlText(s_objtype) + "'", ref s_objtyperole);
                        if (s_objtyperole == "NOTVALID")
                            s_objtyperole = "";
                        if (s_obj == s_objtyperole)
                            s_obj = "";
                    }
                    // Example: group G described as Lawn, type T described as Grass, navn "Lawn -
                    // Grass", mengde 120, unit m2. The name matches neither description alone but
                    // equals "Lawn - Grass", so it is cleared, and the label reads "G.T  Lawn -
                    // Grass 120 m2".
                    if (s_obj == s_objgrprole + " - " + s_objtyperole)
                        s_obj = "";
                    if (s_obj.Length > 0)
                        s_obj = " - " + s_obj;

                    DevExpress.XtraReports.UI.XRLabel cjTxb = (DevExpress.XtraReports.UI.XRLabel)sender;
                    cjTxb.Text = s_objgrp + "." + s_objtype + "  " + s_objgrprole + " - " + s_objtyperole + s_obj + " " + row["mengde"].ToString() + " " + row["enhet"].ToString();
                }
            }
        }
        
        /// <summary>
        /// Turns the numeric tek_nr into its prompt text by looking up std_taskproc_det for the
        /// row's procedure at that isyindex, then appends a colon.
        /// </summary>
        private void txb_prompt_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            object current = detrep.GetCurrentRow();
            if (current != null)
            {
                DataRow row = ((DataRowView)current).Row;
                string s_proc = "";
                if (row != null)
                {
                    if (row.Table.Columns.Contains("taskproc_code"))
                    {
                        s_proc = row["taskproc_code"].ToString();
                    }
                    DevExpress.XtraReports.UI.XRLabel cjTxb = (DevExpress.XtraReports.UI.XRLabel)sender;
                    string s_text = "";
                    // This relies on the label already holding the bound tek_nr at BeforePrint. An
                    // empty tek_nr (a job with no detail rows, from the outer join) or a missing
                    // procedure leaves the label unchanged.
                    if (cjTxb.Text.Length > 0 && s_proc.Length > 0)
                    {
                        long l_index;
                        // Only a value that parses as a long is used, and that number is written
                        // into the SQL. A non-numeric tek_nr skips the lookup, so the label
                        // becomes just ":"; for example, index 3 whose prompt is Height prints
                        // "Height:".
                        if (long.TryParse(cjTxb.Text, out l_index))
                            cActiveConn.ActiveConn.GetText("select description_" + cStartData.LangSuffix + " from std_taskproc_det where taskproc_code = '" + SqlText(s_proc) + "' and isyindex = " + l_index, ref s_text);
                        if (s_text == "NOTVALID")
                            s_text = "";
                        
                        cjTxb.Text = s_text + ":";
                    }
                }
            }
        }

        /// <summary>
        /// Prints "code - description", followed by " - heading" only when both the description and
        /// ovskrift are non-empty and differ. Procedure P7 described as Cutting with heading Spring
        /// prints "P7 - Cutting - Spring". When the description lookup finds nothing, the heading
        /// is not shown and the label reads "P7 - ".
        /// </summary>
        private void txb_js_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            object current = detrep.GetCurrentRow();
            if (current != null)
            {
                DataRow row = ((DataRowView)current).Row;
                string s_proc = "";
                if (row != null)
                {
                    string s_proctxt = "";
                    string s_ovtxt = "";
                    if (row.Table.Columns.Contains("taskproc_code"))
                    {
                        s_proc = row["taskproc_code"].ToString();
                        cActiveConn.ActiveConn.GetText("select description_" + cStartData.LangSuffix + " from std_taskproc where taskproc_code = '" + SqlText(s_proc) + "'", ref s_proctxt);
                        if (s_proctxt == "NOTVALID")
                            s_proctxt = "";
                    }
                    if (row.Table.Columns.Contains("ovskrift"))
                    {
                        s_ovtxt = row["ovskrift"].ToString();
                        if (s_ovtxt.Length > 0)
                        {
                            if (s_proctxt.Length > 0 && s_proctxt != s_ovtxt)
                                s_proctxt += " - " + s_ovtxt;
                        }
                    }

                    
                    DevExpress.XtraReports.UI.XRLabel cjTxb = (DevExpress.XtraReports.UI.XRLabel)sender;
                    cjTxb.Text = s_proc + " - " + s_proctxt;
                }
            }
        }


    }
}
