/*
 * Shows the standard tasks defined for one object group and creates job specifications for the
 * tasks the user marks. The constructor loads std_taskproc and its std_taskproc_det rows into
 * ds_data. It fills each detail's verdi from the object row's column named in isyfieldmapping,
 * links the two tables by taskproc_code and shows them as master and detail grids. The create
 * button passes each task whose leggtil is "J", with its detail rows, to GenerateJSFromStd. That
 * method writes one t29jobb_spesifikasjon row and its t270jobb_det rows inside a transaction on
 * the shared connection.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTabbedMdi;
using DevExpress.Utils;
using FDVSQL;
using FDVLib;
using FDVUserMessage;
using SeldaNex;


namespace QuadaNix
{
    public class cStdMaintForm : cJTRibbonFormWindow
    {
        private DatabaseHandler activeconn;
        /// <summary>
        /// Stays null if the constructor fails before loading, which the create handler checks.
        /// </summary>
        private DataSet ds_data = null;
        /// <summary>
        /// objid of the object passed in. New job specifications are created under it.
        /// </summary>
        private string s_objid;
        private string s_objname;
        private string s_objcode;
        private string s_objtype;

        public cStdMaintForm(DatabaseHandler conn, DataRow drobjrow)
        {
            string ls_FetchStatus = "OK";
            try
            {
                s_objcode = drobjrow["objgrp_code"].ToString();
                s_objtype = drobjrow["objgrp_type"].ToString();
                s_objid = drobjrow["objid"].ToString();
                s_objname = drobjrow["navn"].ToString();
                this.activeconn = conn;
                string formname = "LOVSTD";
                this.InitializeRibbonForm(formname);
                this.Text = cStartData.JTFormTitle;
                this.StartPosition = FormStartPosition.CenterScreen;
                this.Font = cJTFonts.JTFont;
                // Looks up the group's description in the current language. It is used only in the
                // heading label.
                string s_grpsql = "select description_" + cStartData.LangSuffix + " from objgrptype where objgrp_code = '"+s_objcode.Replace("'", "''")+"' and objgrp_type = '"+s_objtype.Replace("'", "''")+"'";
                string s_grpdesc = "";
                this.activeconn.GetText(s_grpsql, ref s_grpdesc);

                this.ds_data = new DataSet();
                // leggtil is a computed column set to 'N' for every task. The create button only
                // uses tasks where it has become "J".
                ls_FetchStatus = this.activeconn.GetDataSet(this.ds_data, "std_taskproc", "select taskproc_code, description_"+cStartData.LangSuffix+", 'N' as leggtil, tasktype from std_taskproc where objgrp_code = '" + s_objcode.Replace("'", "''") + "' order by taskproc_code");
                if (ls_FetchStatus != "OK")
                {
                    throw new DatabaseException(ls_FetchStatus);
                }
                // verdi is selected as null only to give the table a column for the loop below to
                // fill. The subquery limits details to tasks of this object group.
                ls_FetchStatus = this.activeconn.GetDataSet(this.ds_data, "std_taskproc_det", "select taskproc_code, isyindex, description_" + cStartData.LangSuffix + ", null as verdi, fieldtype, isyfieldmapping from std_taskproc_det where taskproc_code in (select taskproc_code from std_taskproc where objgrp_code = '" + s_objcode.Replace("'", "''") + "') order by taskproc_code, isyindex");
                if (ls_FetchStatus != "OK")
                {
                    throw new DatabaseException(ls_FetchStatus);
                }
                // For example, a detail whose isyfieldmapping is x gets drobjrow["x"] when the
                // object row's table has such a column. Empty or unknown mappings set verdi to
                // DBNull.
                foreach (DataRow dr in this.ds_data.Tables["std_taskproc_det"].Rows)
                {
                    string ls_TekField = dr["isyfieldmapping"].ToString();
                    if (ls_TekField.Length > 0 && drobjrow.Table.Columns.Contains(ls_TekField))
                    {
                        dr["verdi"] = drobjrow[ls_TekField];
                    }
                    else
                    {
                        dr["verdi"] = DBNull.Value;
                    }
                }

                // The relation links each task to its details by taskproc_code. Its name,
                // STDTASKSDET, is also passed to the detail grid below.
                DataColumn[] pkcols = { this.ds_data.Tables["std_taskproc"].Columns["taskproc_code"] };
                DataColumn[] fkcols = { this.ds_data.Tables["std_taskproc_det"].Columns["taskproc_code"] };
                DataRelation ln_STDTasksforbruk;
                ln_STDTasksforbruk = new DataRelation("STDTASKSDET", pkcols, fkcols);
                this.ds_data.Relations.Add(ln_STDTasksforbruk);

                // In ADO.NET, adding the relation also adds by default a unique constraint on the
                // parent column and a foreign key on the child column. Turning EnforceConstraints
                // off stops those from being checked while the rows are edited.
                this.ds_data.EnforceConstraints = false;

                DevExpress.XtraEditors.XtraUserControl pc_grid_master = new DevExpress.XtraEditors.XtraUserControl();
                cJTDetailGridControl gridC_master = new cJTDetailGridControl(this.activeconn, ref this.ds_data, "0",
                    "STDTASKS", "", "STDTASKS", false, 815, false, ref pc_grid_master);
                pc_grid_master.Height = 250;

                DevExpress.XtraEditors.XtraUserControl pc_grid_detail = new DevExpress.XtraEditors.XtraUserControl();
                // The detail grid shares the master's binding source and gets the relation name,
                // which ties its rows to the task selected above.
                cJTDetailGridControl gridC_detail = new cJTDetailGridControl(this.activeconn, ref this.ds_data, "0",
                    "STDTASKSDET", "", "STDTASKSDET", false, 815, false, ref pc_grid_detail, gridC_master.GridBindingSource, "STDTASKSDET");
                gridC_detail.Dock = DockStyle.Fill;
                pc_grid_detail.Left = pc_grid_master.Left;
                pc_grid_detail.Top = pc_grid_master.Top + pc_grid_master.Height + 15;
                pc_grid_detail.Width = pc_grid_master.Width;
                pc_grid_detail.Height = pc_grid_master.Height;

                cJTSplitContainerControl sc = new cJTSplitContainerControl();
                sc.Panel1.BorderStyle = BorderStyles.NoBorder;
                sc.Panel2.BorderStyle = BorderStyles.NoBorder;
                // Horizontal false stacks the panels top and bottom, with the task grid in the
                // upper panel 250 pixels high.
                sc.Horizontal = false;
                sc.SplitterPosition = 250;
                sc.Dock = DockStyle.Fill;
                this.Controls.Add(sc);

                cJTPanelControl pc_topp = new cJTPanelControl();
                pc_topp.Height = 70;
                pc_topp.Dock = DockStyle.Top;
                cJTLabel lab1 = new cJTLabel();
                lab1.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 4);
                lab1.Location = new Point(10, 10);
                lab1.Width = 400;
                lab1.Text = cJTApplicationText.GetUserMessage("LABCHOOSESTDTASK", s_grpdesc);
                pc_topp.Controls.Add(lab1);
                // The top panel is added after the fill-docked split container, so it is docked
                // first and the container fills the space below it. The same order is kept inside
                // both split panels.
                this.Controls.Add(pc_topp);

                pc_grid_master.Dock = DockStyle.Fill;
                sc.Panel1.Controls.Add(pc_grid_master);

                cJTPanelControl pc_grid_master_top = new cJTPanelControl();
                pc_grid_master_top.Height = 40;
                pc_grid_master_top.Dock = DockStyle.Top;
                cJTLabel lab2 = new cJTLabel();
                lab2.Location = new Point(10,10);
                lab2.Width = 400;
                lab2.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 2);
                lab2.Text = cJTApplicationText.GetUserMessage("LABCHOOSESTDTASK1");
                pc_grid_master_top.Controls.Add(lab2);
                sc.Panel1.Controls.Add(pc_grid_master_top);

                pc_grid_detail.Dock = DockStyle.Fill;
                sc.Panel2.Controls.Add(pc_grid_detail);

                cJTPanelControl pc_grid_detail_top = new cJTPanelControl();
                pc_grid_detail_top.Height = 40;
                pc_grid_detail_top.Dock = DockStyle.Top;
                cJTLabel lab3 = new cJTLabel();
                lab3.Location = new Point(10, 10);
                lab3.Width = 400;
                lab3.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 2);
                lab3.Text = cJTApplicationText.GetUserMessage("LABCHOOSESTDTASK2");
                pc_grid_detail_top.Controls.Add(lab3);
                sc.Panel2.Controls.Add(pc_grid_detail_top);

                cJTPanelControl pc_lagre = new cJTPanelControl();
                pc_lagre.Height = 80;
                pc_lagre.Dock = DockStyle.Bottom;
                sc.Panel2.Controls.Add(pc_lagre);

                cJTButton btn_lag = new cJTButton();
                btn_lag.Size = new Size(150, 30);
                btn_lag.Location = new Point(25, 25);
                btn_lag.Text = cJTApplicationText.GetUserMessage("CREATESTDTASKS");
                btn_lag.Click += this.btn_lagre_Click;
                pc_lagre.Controls.Add(btn_lag);
                cJTButton btn_lukk = new cJTButton();
                btn_lukk.Size = new Size(150, 30);
                btn_lukk.Location = new Point(200, 25);
                btn_lukk.Text = cJTApplicationText.GetUserMessage("CLOSE");
                btn_lukk.Click += this.btn_lukk_Click;
                pc_lagre.Controls.Add(btn_lukk);

                gridC_master.ShowGridGroupPanel = false;
                gridC_detail.ShowGridGroupPanel = false;
                gridC_master.ShowGridFooter = false;
                gridC_detail.ShowGridFooter = false;

                this.ClientSize = new Size(600, 800);

                this.AddRibbon();
            }
            catch (DatabaseException e)
            {
                MessageBox.Show(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Only sets the result, which closes the form when it is shown as a dialog.
        /// </summary>
        private void btn_lukk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Runs GenerateJSFromStd once per task whose leggtil is "J". Each run has its own
        /// transaction, so a later failure does not undo tasks already committed. The result is OK
        /// even when some tasks failed or were declined.
        /// </summary>
        private void btn_lagre_Click(object sender, EventArgs e)
        {
            if (this.ds_data != null && this.ds_data.Tables["std_taskproc"].Rows.Count > 0)
            {
                foreach (DataRow dr in this.ds_data.Tables["std_taskproc"].Rows)
                {
                    if (dr["leggtil"].ToString() == "J")
                    {

                        // Details are selected by task code, with quotes doubled, and ordered by
                        // isyindex. That is the order in which the t270jobb_det rows are added.
                        DataRow[] detrows = this.ds_data.Tables["std_taskproc_det"].Select("taskproc_code='" + dr["taskproc_code"].ToString().Replace("'", "''") + "'", "isyindex");
                        cStdMaintForm.GenerateJSFromStd(
                            this.activeconn,
                            this.s_objid,
                            dr["taskproc_code"].ToString(),
                            dr["description_" + cStartData.LangSuffix].ToString(),
                            dr["tasktype"].ToString(),
                            detrows
                            );
                    }
                }
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Creates one job specification under s_parent from a standard task and returns a
        /// cNodeType for the new row. It returns null when the user declines or a step fails. The
        /// count covers the plain code and codes with a dash suffix. If any exist, the user is
        /// asked, and the new code takes the count as its suffix: with P1 and P1-1 present, the
        /// count is 2 and the code is P1-2.
        /// </summary>
        public static cNodeType GenerateJSFromStd(DatabaseHandler conn, string s_parent, string s_taskproc_code,
                                                    string s_taskname, string s_tasktype, DataRow[] detrows)
        {
            string ls_FetchStatus = "OK";
            cNodeType ln_ct = null;
            try
            {
                string s_boobject_no = s_taskproc_code;
                int tvarcount = 0;
                string syes = "Yes";
                // s_parent is inserted without quotes, so objid is compared as a number.
                ls_FetchStatus = conn.GetInteger("select count(*) from t29jobb_spesifikasjon where objid = "+s_parent+" and (jobbspes_k = '" + s_taskproc_code.Replace("'", "''") + "' or jobbspes_k like '"+s_taskproc_code.Replace("'", "''")+"-%')", ref tvarcount);
                if (ls_FetchStatus != "OK")
                {
                    throw new DatabaseException(ls_FetchStatus);
                }
                if (tvarcount > 0)
                {
                    syes = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("STDJSEXISTS"), cStartData.JTAppMainName);
                    s_boobject_no = s_taskproc_code + "-" + tvarcount.ToString();
                }
                if (syes == "Yes")
                {
                    // Everything from here to Commit is one transaction on conn, which the catch
                    // blocks roll back.
                    conn.BeginTransaction();
                    cJobSpes lobj_new = new cJobSpes(conn);

                    // The lines below treat row 0 of t29jobb_spesifikasjon as the new object and
                    // fill in its key, task code, category, type and heading.
                    lobj_new.NewObject(s_parent, "PRKSKJ");
                    lobj_new.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["jobbspes_k"] = s_boobject_no;
                    lobj_new.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["taskproc_code"] = s_taskproc_code;
                    lobj_new.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["kategori"] = "PRKSKJ";
                    lobj_new.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"] = s_tasktype;
                    lobj_new.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ovskrift"] = s_taskname;
                    lobj_new.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0].EndEdit();
                    // Each detail becomes one t270jobb_det row holding isyindex as tek_nr and the
                    // value taken from the object row.
                    for (int i = 0; i < detrows.Length; i++)
                    {
                        DataRow ln_tknjr = lobj_new.DSObject.Tables["t270jobb_det"].NewRow();
                        ln_tknjr["tek_nr"] = detrows[i]["isyindex"];
                        ln_tknjr["tekn_verdi"] = detrows[i]["verdi"];
                        lobj_new.DSObject.Tables["t270jobb_det"].Rows.Add(ln_tknjr);
                    }
                    
                    ls_FetchStatus = lobj_new.Save();
                    if (ls_FetchStatus != "OK")
                    {
                        throw new DatabaseException(ls_FetchStatus);
                    }
                    string ls_newobj = lobj_new.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objectid"].ToString();
                    conn.Commit();
                    DataRow ln_newdr = lobj_new.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0];
                    // The returned node is built from the saved row and its table name after
                    // Commit.
                    ln_ct = new cNodeType(conn, ln_newdr, ln_newdr.Table.TableName);
                }
            }
            catch (DatabaseException e)
            {
                conn.Rollback();
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                conn.Rollback();
                cUserMessage.ShowMessage(e.Message);
            }
            return ln_ct;
        }
    }
}
