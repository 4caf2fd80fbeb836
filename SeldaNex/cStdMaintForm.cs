/*
 * Lets the user pick standard tasks for one object and turns each picked task into a job
 * specification under that object. The constructor loads the tasks of the object's group and their
 * detail lines into ds_data and prefills each detail's verdi from the object row. It then relates
 * details to tasks and shows them as two linked grids in a split container. The save button walks
 * the tasks whose leggtil is J and calls the static GenerateJSFromStd for each. That method writes
 * one job specification with its detail rows inside a transaction.
 */
using System;
using System.Data;
using System.Windows.Forms;
using JTDBConn;
using JTLib;
using WELDEBEX;

using JTUserMessage;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;


namespace SeldaNex
{
	
    public class cStdMaintForm : cJTRibbonFormWindow
	{

        #region private variables
        private cDBConn activeconn;
        /// <summary>
        /// Holds std_taskproc and std_taskproc_det, linked by the STDTASKSDET relation; both grids
        /// and the save handler read it.
        /// </summary>
        private DataSet ds_data;
        /// <summary>
        /// objid of the object row, used as the parent of every job specification created.
        /// </summary>
        private string s_objid;
        private string s_objname;
        private string s_objcode;
        private string s_objtype;
        #endregion


#region Constructor, destructor and initialization

        /// <summary>
        /// The row must have objgrp_code, objgrp_type, objid and navn columns. A failure while
        /// loading or building the layout is shown in a message box, and the constructor then
        /// returns normally.
        /// </summary>
        public cStdMaintForm(cDBConn conn, DataRow drobjrow)
		{
            string s_Message = "OK";
            try
            {

                this.s_objcode = drobjrow["objgrp_code"].ToString();
                this.s_objtype = drobjrow["objgrp_type"].ToString();
                this.s_objid = drobjrow["objid"].ToString();
                this.s_objname = drobjrow["navn"].ToString();
                this.activeconn = conn;

                string s_ntlang = "LOVSTD";

                // Set toolbar and menu
                InitializeRibbonForm(s_ntlang);


                this.Text = cStartData.JTFormTitle;
                this.StartPosition = FormStartPosition.CenterScreen;
                this.Font = cJTFonts.JTFont;
                // Fetches the group type description in the current language for the heading
                // label. Quotes in the codes are doubled so they stay inside the SQL literals.
                string sql_bottom = "select description_" + JTLib.cStartData.LangSuffix + " from objgrptype where objgrp_code = '" + this.s_objcode.Replace("'", "''") + "' and objgrp_type = '"
                        + this.s_objtype.Replace("'", "''") + "'";
                string s_bottom = "";
                activeconn.GetText(sql_bottom, ref s_bottom);
                ds_data = new DataSet();
                // leggtil is loaded as a constant 'N' for every task, so each task starts
                // unselected. It is the flag the save handler checks for 'J'.
                s_Message = activeconn.GetDataSet(ref ds_data
                    , "std_taskproc"
                    , "select taskproc_code, description_" + JTLib.cStartData.LangSuffix + ", 'N' as leggtil, tasktype from std_taskproc where objgrp_code = '"
                        + this.s_objcode.Replace("'", "''") + "' order by taskproc_code");
                if (s_Message != "OK")
                {
                    throw new cDBException(s_Message);
                }
                // Detail lines come from all tasks of the same object group. verdi is loaded as
                // null and filled by the loop below.
                s_Message = activeconn.GetDataSet(ref ds_data
                    , "std_taskproc_det"
                    , "select taskproc_code, isyindex, description_" + JTLib.cStartData.LangSuffix + ", null as verdi, fieldtype, isyfieldmapping from std_taskproc_det where taskproc_code in (select taskproc_code from std_taskproc where objgrp_code = '"
                        + this.s_objcode.Replace("'", "''") + "') order by taskproc_code, isyindex");
                if (s_Message != "OK")
                {
                    throw new cDBException(s_Message);
                }
                // Each detail's isyfieldmapping names a column of the object row; when that column
                // exists, its value becomes the default verdi. A blank mapping, or one naming a
                // column the object row lacks, gives DBNull.
                foreach (DataRow dr in ds_data.Tables["std_taskproc_det"].Rows)
                {
                    string s_field = dr["isyfieldmapping"].ToString();
                    if (s_field.Length > 0 && drobjrow.Table.Columns.Contains(s_field))
                    {
                        dr["verdi"] = drobjrow[s_field];
                    }
                    else
                    {
                        dr["verdi"] = System.DBNull.Value;
                    }
                }
                DataColumn[] columns = new DataColumn[1];
                DataColumn[] columns2 = new DataColumn[1];
                columns[0] = ds_data.Tables["std_taskproc"].Columns["taskproc_code"];
               
                columns2[0] = ds_data.Tables["std_taskproc_det"].Columns["taskproc_code"];
               


                // Ties each detail line to its task through taskproc_code; the relation name is
                // passed to the second grid below.
                DataRelation myRelation = new DataRelation("STDTASKSDET", columns, columns2);

                ds_data.Relations.Add(myRelation);
                // With constraint checking off, the relation's key rules are not enforced while
                // the grids edit the data.
                ds_data.EnforceConstraints = false;
                DevExpress.XtraEditors.XtraUserControl oControl1 = new DevExpress.XtraEditors.XtraUserControl();
                cJTDetailGridControl diag_grid1 = new cJTDetailGridControl(activeconn
                            , ref ds_data
                            , "0"
                            , "STDTASKS"
                            , ""
                            , "STDTASKS"
                            , false
                            , 815
                            , false
                            , ref oControl1
                            , null
                            , null
                            , false);
                oControl1.Height = 250;
                

                DevExpress.XtraEditors.XtraUserControl oControl = new DevExpress.XtraEditors.XtraUserControl();
                
                // The detail grid gets the task grid's GridBindingSource and the relation name
                // STDTASKSDET, which links it to the task rows of the first grid.
                cJTDetailGridControl diag_grid = new cJTDetailGridControl(activeconn
                            , ref ds_data
                            , "0"
                            , "STDTASKSDET"
                            , ""
                            , "STDTASKSDET"
                            , false
                            , 815
                            , false
                            , ref oControl
                            , diag_grid1.GridBindingSource
                            , "STDTASKSDET"
                            , false);
                diag_grid.Dock = DockStyle.Fill;
                oControl.Left = oControl1.Left;
                oControl.Top = oControl1.Top + oControl1.Height + 15;
                oControl.Width = oControl1.Width;
                oControl.Height = oControl1.Height;

                cJTSplitContainerControl splitContainerControl1 = new cJTSplitContainerControl();
                splitContainerControl1.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                splitContainerControl1.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                splitContainerControl1.Horizontal = false;
                // Horizontal set to false stacks the two panels vertically, giving the task grid
                // the top 250 pixels.
                splitContainerControl1.SplitterPosition = 250;
                splitContainerControl1.Dock = DockStyle.Fill;
                this.Controls.Add(splitContainerControl1);
                cJTPanelControl oPanel1h = new cJTPanelControl();
                oPanel1h.Height = 70;
                oPanel1h.Dock = DockStyle.Top;
                cJTLabel lbl_1h = new cJTLabel();
                lbl_1h.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 4);
                lbl_1h.Location = new System.Drawing.Point(10, 10);
                lbl_1h.Width = 400;
                lbl_1h.Text = JTLib.cJTApplicationText.GetUserMessage("LABCHOOSESTDTASK", s_bottom);
                oPanel1h.Controls.Add(lbl_1h);
                // The heading panel is added after the filling split container. WinForms docks the
                // last added control first, so the panel takes the top 70 pixels and the container
                // fills the rest. The same order is used inside both split panels.
                this.Controls.Add(oPanel1h);
                oControl1.Dock = DockStyle.Fill;
                splitContainerControl1.Panel1.Controls.Add(oControl1);
                cJTPanelControl oPanel1a = new cJTPanelControl();
                oPanel1a.Height = 40;
                oPanel1a.Dock = DockStyle.Top;
                cJTLabel lbl_1a = new cJTLabel();
                lbl_1a.Location = new System.Drawing.Point(10, 10);
                lbl_1a.Width = 400;
                lbl_1a.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 2);
                lbl_1a.Text = JTLib.cJTApplicationText.GetUserMessage("LABCHOOSESTDTASK1");
                oPanel1a.Controls.Add(lbl_1a);
                splitContainerControl1.Panel1.Controls.Add(oPanel1a);
                oControl.Dock = DockStyle.Fill;
                splitContainerControl1.Panel2.Controls.Add(oControl);
                cJTPanelControl oPanel2a = new cJTPanelControl();
                oPanel2a.Height = 40;
                oPanel2a.Dock = DockStyle.Top;
                cJTLabel lbl_2a = new cJTLabel();
                lbl_2a.Location = new System.Drawing.Point(10, 10);
                lbl_2a.Width = 400;
                lbl_2a.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 2);
                lbl_2a.Text = JTLib.cJTApplicationText.GetUserMessage("LABCHOOSESTDTASK2");
                oPanel2a.Controls.Add(lbl_2a);
                splitContainerControl1.Panel2.Controls.Add(oPanel2a);
                

                cJTPanelControl oPanel2 = new cJTPanelControl();
                oPanel2.Height = 80;
                oPanel2.Dock = DockStyle.Bottom;
                splitContainerControl1.Panel2.Controls.Add(oPanel2);


                cJTButton btn_lagre = new cJTButton();
                btn_lagre.Size = new System.Drawing.Size(150, 30);
                btn_lagre.Location = new System.Drawing.Point(25, 25);
                btn_lagre.Text = JTLib.cJTApplicationText.GetUserMessage("CREATESTDTASKS");
                btn_lagre.Click += new EventHandler(btn_lagre_Click);
                oPanel2.Controls.Add(btn_lagre);
                cJTButton btn_lukk = new cJTButton();
                btn_lukk.Size = new System.Drawing.Size(150, 30);
                btn_lukk.Location = new System.Drawing.Point(200, 25);
                btn_lukk.Text = JTLib.cJTApplicationText.GetUserMessage("CLOSE");
                btn_lukk.Click += new EventHandler(btn_lukk_Click);
                oPanel2.Controls.Add(btn_lukk);
                diag_grid1.ShowGridGroupPanel = false;
               diag_grid.ShowGridGroupPanel = false;
                diag_grid1.ShowGridFooter = false;
               diag_grid.ShowGridFooter = false;
                this.ClientSize = new System.Drawing.Size(600, 800);
                this.AddRibbon();
            }
            catch (cDBException e)
			{
				MessageBox.Show(e.JTMessage);
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}

		}
#endregion Constructor, destructor and initialization
#region Public methods
        #endregion Public methods

#region Public events

        private void btn_lukk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        
        /// <summary>
        /// Creates one job specification for each task whose leggtil is J, passing its detail rows
        /// sorted by isyindex. DialogResult is then set to OK whether or not any task was chosen or
        /// created.
        /// </summary>
        private void btn_lagre_Click(object sender, EventArgs e)
        {
            // lag jobspes og rader

            DataRow[] detrows;
            if (ds_data != null && ds_data.Tables["std_taskproc"].Rows.Count > 0)
            {
                
                foreach (DataRow dr in ds_data.Tables["std_taskproc"].Rows)
                {
                    if (dr["leggtil"].ToString() == "J")
                    {
                        // The filter takes only the detail rows of this task. Their verdi values,
                        // as edited in the detail grid, become the job detail values.
                        detrows = ds_data.Tables["std_taskproc_det"].Select("taskproc_code='" + dr["taskproc_code"].ToString() + "'", "isyindex");
                        GenerateJSFromStd(this.activeconn, this.s_objid, dr["taskproc_code"].ToString(), dr["description_" + JTLib.cStartData.LangSuffix].ToString(), dr["tasktype"].ToString(), detrows);
                    }
                }
                
            }
            this.DialogResult = DialogResult.OK;
            
           
        }

        /// <summary>
        /// Creates a job specification under s_parent from one standard task and returns a
        /// cNodeType for the new header row. It returns null when the user declines or any step
        /// fails. Errors are rolled back and shown here, so callers see only the null.
        /// </summary>
        public static cNodeType GenerateJSFromStd(cDBConn conn, string s_parent, string s_taskproc_code, string s_taskname,
            string s_tasktype, DataRow[] detrows)
        {
            string s_Message = "OK";
            cNodeType retnoderad = null;
            try
            {

                    string s_ut_k = s_taskproc_code ;
                    int cntisy = 0;
                    // Counts existing specifications under the parent whose code is the task code
                    // itself or the task code followed by a dash. s_parent is placed without
                    // quotes, so it must be numeric text.
                    string s_sql = "select count(*) from t29jobb_spesifikasjon where objid = " + s_parent
                        + " and (jobbspes_k = '" + s_taskproc_code.Replace("'", "''") + "' or jobbspes_k like '" + s_taskproc_code.Replace("'", "''") + "-%')";
                    string s_createJS = "Yes";
                    s_Message = conn.GetInteger(s_sql, ref cntisy);
                    if (s_Message != "OK")
                    {
                        throw new cDBException(s_Message);
                    }
                    // When copies exist, the user is asked, and the count becomes a suffix. With
                    // ABC and ABC-1 already present the count is 2, so the new code is ABC-2.
                    if (cntisy > 0)
                    {
                        s_createJS = cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("STDJSEXISTS"), cStartData.JTAppMainName); 
                        s_ut_k = s_taskproc_code + "-" + cntisy.ToString();
                    }
                    if (s_createJS == "Yes")
                    {
                        // Everything from NewObject to Save runs in one transaction, which is
                        // committed only after Save returns OK.
                        conn.BeginTransaction();
                        cJobSpes objjs = new cJobSpes(conn);
                        

                        
                        // NewObject prepares a fresh specification under the parent with category
                        // PRKSKJ. Its first header row then receives the key, task code, control
                        // type and title.
                        objjs.NewObject(s_parent, "PRKSKJ", null);
                        objjs.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["jobbspes_k"] = s_ut_k;
                        objjs.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["taskproc_code"] = s_taskproc_code;
                        objjs.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["kategori"] = "PRKSKJ";
                        objjs.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"] = s_tasktype;
                        objjs.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ovskrift"] = s_taskname;
                        objjs.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0].EndEdit();
                        // ta med detalj innhold
                        for (int i = 0; i < detrows.Length; i++)
                        {
                            // Each detail line becomes one t270jobb_det row, with its isyindex
                            // stored as tek_nr and its verdi as tekn_verdi.
                            DataRow newrow = objjs.DSObject.Tables["t270jobb_det"].NewRow();
                            newrow["tek_nr"] = detrows[i]["isyindex"];
                            newrow["tekn_verdi"] = detrows[i]["verdi"];
                            objjs.DSObject.Tables["t270jobb_det"].Rows.Add(newrow);

                        }
                        s_Message = objjs.Save();
                        if (s_Message != "OK")
                        {
                            throw new cDBException(s_Message);
                        }
                        string childid = objjs.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objectid"].ToString();
                            
                        conn.Commit();
                        DataRow dr_js = objjs.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0];
                        // The node is built from the saved header row after the commit, and is the
                        // method's only non-null result.
                        retnoderad = new cNodeType(conn, dr_js, dr_js.Table.TableName);
                      
                     
                    }
                
            }
            catch (cDBException e)
            {
                // Both handlers roll back, undoing any part of the specification already written
                // within the transaction.
                conn.Rollback();
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
              conn.Rollback();
              cUserMessage.ShowMessage(e.Message);
            }
            return retnoderad;
        }
#endregion Public events
	
	}

}
