using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using FDVLib;
using FDVSQL;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using System.Windows.Forms;
using System.Data;
using DevExpress.XtraLayout;
using System.ComponentModel;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix
{
    public class TabPriv : cForm
	{
        private System.Data.DataSet _DataModel;
        private System.Data.DataTable isyfdvtabprivs;
        private System.Data.DataTable isy_roller_tabeller;
        private cJTDetailGridControl gridinvres;
        private bool b_revoke = false;
        private bool b_otherdb = false;
        private bool b_updateonlymissing = false;
        private BackgroundWorker bgw_konv;
        private XtraForm progrfrm;
        private MarqueeProgressBarControl progrbar;
        private LabelControl progrlabel;
        private SimpleButton cancelbtn;


        private string RoleName(string s_role)
        {
            if (s_role == "JT_TAB_KODER_IUD" || s_role == "JT_TAB_KODER_S")
            {
                return "JT_TAB_KODER";
            }
            else if (s_role.EndsWith("_IU"))
            {
                return s_role.Substring(0, s_role.Length - 3);
            }
            else if (s_role.EndsWith("_D"))
            {
                return s_role.Substring(0, s_role.Length - 2);
            }
            else if (s_role.EndsWith("_S"))
            {
                return s_role.Substring(0, s_role.Length - 2);
            }
            else
            {
                return s_role;
            }
        }

        private void SetFields(System.Data.DataRow dr, string prefix, System.Data.DataRow[] drows)
        {

            string s_role = RoleName(drows[0][1].ToString());
            string s_grant = drows[0][1].ToString();

            string s_roles = s_role;
            string s_status = "OK";
            System.Collections.Generic.List<string> l_status = new List<string>();



            // One pass past the last row (no grant) ends the last grant group, so it is checked as the others.
            for (int i = 0; i <= drows.Length; i++)
            {
                System.Data.DataRow drow = drows[Math.Min(i, drows.Length - 1)];

                string s_roleh = RoleName(drow[1].ToString());
                string s_granth = i < drows.Length ? drow[1].ToString() : null;
                string s_action = drow[2].ToString().Substring(0, 1);

                if (s_grant != s_granth)
                {
                    

                    if (s_grant.EndsWith("_IUD"))
                    {
                        // Sjekk om begge
                        if (!(l_status.Contains("I") && l_status.Contains("U") && l_status.Contains("D")))
                        {
                            if (!l_status.Contains("I"))
                            {
                                s_status = (s_status.Length > 0 ? s_status + "; " : "") + "Mangler " + s_grant + " - INSERT";
                            }
                            if (!l_status.Contains("U"))
                            {
                                s_status = (s_status.Length > 0 ? s_status + "; " : "") + "Mangler " + s_grant + " - UPDATE";
                            }
                            if (!l_status.Contains("D"))
                            {
                                s_status = (s_status.Length > 0 ? s_status + "; " : "") + "Mangler " + s_grant + " - DELETE";
                            }
                            
                        }
                    }
                    else if (s_grant.EndsWith("_IU"))
                    {
                        // Sjekk om I og U
                        if (!(l_status.Contains("I") && l_status.Contains("U")))
                        {
                            if (!l_status.Contains("I"))
                            {
                                s_status = (s_status.Length > 0 ? s_status + "; " : "") + "Mangler " + s_grant + " - INSERT";
                            }
                            if (!l_status.Contains("U"))
                            {
                                s_status = (s_status.Length > 0 ? s_status + "; " : "") + "Mangler " + s_grant + " - UPDATE";
                            }
                        }
                    }
                    else if (s_grant.EndsWith("_D"))
                    {
                        // Sjekk om D
                        if (!l_status.Contains("D"))
                        {
                            s_status = (s_status.Length > 0 ? s_status + "; " : "") + "Mangler " + s_grant + " - DELETE";
                        }
                    }
                    else if (s_grant.EndsWith("_S"))
                    {
                        // Sjekk om S
                        if (!l_status.Contains("S"))
                        {
                            s_status = (s_status.Length > 0 ? s_status + "; " : "") + "Mangler " + s_grant + " - SELECT";
                        }
                    }
                    l_status.Clear();
                }
                if (s_role != s_roleh)
                {
                   s_roles = s_roles + ";" + s_roleh;
                }
                l_status.Add(s_action);
                s_role = s_roleh;
                s_grant = s_granth;
            }
            dr[prefix +  "role"] = s_roles;
            dr[prefix + "status"] = s_status;

        }

        private void UpdateOneRow(System.Data.DataRow dr)
        {
            System.Data.DataRow[] drows = isy_roller_tabeller.Select("tabell_navn='" + dr["table_name"].ToString() + "'" , "rolle_navn, rettighet" );

            System.Data.DataRow[] drowg = isyfdvtabprivs.Select("table_name = '" + dr["table_name"].ToString() + "'", "grantee, privilege");
            if (drowg.Length > 0)
            {
                SetFields(dr, "db", drowg);
            }
            else
            {
                dr["dbstatus"] = "Mangler rettigheter i database";
            }

            if (drows.Length > 0)
            {
                SetFields(dr, "def", drows);
            }
            else
            {
                dr["defstatus"] = "Mangler definisjon av rettigheter";
            }
            if (dr["defstatus"].ToString().Length > 0 ||
                dr["dbstatus"].ToString().Length > 0 ||
                dr["defrole"].ToString().Length > 0 ||
                dr["dbrole"].ToString().Length > 0 )
            {
                if (dr["defstatus"].ToString() == "OK" &&
                    dr["dbstatus"].ToString() == "OK" &&
                    dr["defrole"].ToString() == dr["dbrole"].ToString())
                {
                    dr["status"] = "OK";
                }
                else if (dr["dbstatus"].ToString() == "Mangler noen rettigheter" && dr["defstatus"].ToString() == "OK")
                {
                    dr["status"] = "Ikke oppdaterte rettigheter";
                }
                else
                {
                    dr["status"] = "Ikke oppdaterte rettigheter";
                }
            }
        }
        public void UpdateData()
        {
            isyfdvtabprivs = FDVLib.HelpClasses.GetDataTable("select table_name, grantee, privilege from isyfdvtabprivs order by table_name, grantee, privilege");
            isy_roller_tabeller = FDVLib.HelpClasses.GetDataTable("select tabell_navn, rolle_navn, rettighet from isy_roller_tabeller where felt_navn = 'NULL' order by tabell_navn, rolle_navn, rettighet");
            DataTable dttabell = _DataModel.Tables[0];
            dttabell.Clear();
            dttabell.AcceptChanges();

            string s_select = "select table_name from isyfdvtables order by 1";
            FDVLib.HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref dttabell, s_select);
            foreach (System.Data.DataRow dr in dttabell.Rows)
            {
                UpdateOneRow(dr);
            }
            _DataModel.AcceptChanges();
        }

		/// <summary>
        /// Constructor
        /// </summary>
        public TabPriv()
		{
            Size = new System.Drawing.Size(1000, 1000);

            _DataModel = new System.Data.DataSet();
            /// <summary>
            /// Create datatable
            /// </summary>
            DataTable tabeller = new System.Data.DataTable("tabeller");
            tabeller.Columns.Add("table_name", typeof(string));
            tabeller.Columns.Add("defrole", typeof(string));
            tabeller.Columns.Add("dbrole", typeof(string));
            tabeller.Columns.Add("defstatus", typeof(string));
            tabeller.Columns.Add("dbstatus", typeof(string));
            tabeller.Columns.Add("status", typeof(string));
            tabeller.Columns.Add("defupdate", typeof(string));
            tabeller.Columns.Add("dbupdate", typeof(string));
            _DataModel.Tables.Add(tabeller);

            UpdateData();

            /// <summary>
            /// First, create a panel control and add it to the this control
            /// </summary>
            cJTPanelControl JTPanel = new cJTPanelControl();
            JTPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(JTPanel);


            /// <summary>
            /// Then create a control which the detail table can be shown in
            /// </summary>
            XtraUserControl Detailgridctl = new XtraUserControl();
            gridinvres = new cJTDetailGridControl(ref _DataModel, "TABELLER", ref Detailgridctl, null, false, true);
            gridinvres.ShowGridAutoFilterRow = true;
            gridinvres.HideToolbarItem("NewRel");
            gridinvres.HideToolbarItem("Delete");
            gridinvres.AddToolbarItem("UpdateDB", "Oppdater databaserettigheter", "Execute");
            gridinvres.AddToolbarItem("SetToYesSetup", cJTApplicationText.GetUserMessage("UPDSETUPALL"), "Execute");
            gridinvres.AddToolbarItem("SetToYesDB", cJTApplicationText.GetUserMessage("UPDDBALL"), "Execute");
            gridinvres.AddToolbarItem("CreateRevokeScript", "Lag revokeskript", "Execute");
            gridinvres.HandleToolbarEvent = false;
            gridinvres.RemoveDoubleClickEvent();
            gridinvres.DoubleClick += new System.EventHandler(gridinvres_DoubleClick);
            gridinvres.jttoolbarclicked += new System.EventHandler(gridinvres_jttoolbarclicked);
            

           
            Detailgridctl.Dock = DockStyle.Fill;

            /// <summary>
            /// Then create a group control and add the Detailgridctl there, then
            /// add this group control to the panel control
            /// </summary>
            DevExpress.XtraEditors.GroupControl gridgrp = new DevExpress.XtraEditors.GroupControl();
            gridgrp.Size = new System.Drawing.Size(600, 480);
            gridgrp.Location = new Point(10, 100);
            gridgrp.Controls.Add(Detailgridctl);
            gridgrp.Dock = DockStyle.Fill;
            JTPanel.Controls.Add(gridgrp);

            


  		}

        void gridinvres_DoubleClick(object sender, EventArgs e)
        {
            // The rows are tables (tabeller), with no invoice or contract to open.
            if (_DataModel.Tables["tabeller"].Columns.Contains("leaout_id") && !ShowInvoice())
            {
                ShowContract();
            }
        }
        private bool ShowInvoice()
        {
            System.Data.DataRow dr = ((DevExpress.XtraGrid.Views.Grid.GridView)gridinvres.MainView).GetFocusedDataRow();
            if (dr["leaout_id"].ToString() != "0")
            {
                cNodeType GetNode = new cNodeType();
                GetNode.ObjectCategory = "LEAOUT";
                GetNode.NodeCode = dr["leaout_id"].ToString();
                if (FDVLib.HelpClasses.GetDBInt("select leaout_id from leaout where leaout_id = " + GetNode.NodeCode).ToString() == GetNode.NodeCode)
                {
                    cJTEvent tempevent = new cJTEvent();
                    ArrayList arrNodeTypes = new ArrayList();
                    arrNodeTypes.Add(GetNode);
                    tempevent.PerformEvent("Get", arrNodeTypes);
                    return true;

                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        private bool ShowContract()
        {
            System.Data.DataRow dr = ((DevExpress.XtraGrid.Views.Grid.GridView)gridinvres.MainView).GetFocusedDataRow();

            cNodeType GetNode = new cNodeType();
            GetNode.ObjectCategory = "LEALEASE";
            GetNode.NodeCode = dr["lealease_id"].ToString();
            cJTEvent tempevent = new cJTEvent();
            ArrayList arrNodeTypes = new ArrayList();
            arrNodeTypes.Add(GetNode);
            tempevent.PerformEvent("Get", arrNodeTypes);
            return true;

        }


        private void gridinvres_jttoolbarclicked(object sender, EventArgs e)
        {
            FDVSQL.cJTEventArgs args = (FDVSQL.cJTEventArgs)e;
            if (args.EventType.StartsWith("UpdateDB"))
            {
                gridinvres.MainView.CloseEditor();
                gridinvres.MainView.UpdateCurrentRow();
                UpdateTablePriv();
                UpdateData();

            }
            else if (args.EventType.StartsWith("SetToYesSetup"))
            {
                foreach (System.Data.DataRow dr in _DataModel.Tables["tabeller"].Rows)
                {
                    dr["defupdate"] = "J";
                }
            }
            else if (args.EventType.StartsWith("SetToYesDB"))
            {
                foreach (System.Data.DataRow dr in _DataModel.Tables["tabeller"].Rows)
                {
                    dr["dbupdate"] = "J";
                }
            }
            else if (args.EventType.StartsWith("CreateRevokeScript"))
            {
                CreateRevokeScript();
                
            }
        }
        public void CreateRevokeScript()
        {
            isyfdvtabprivs = FDVLib.HelpClasses.GetDataTable("select table_name, grantee, privilege from isyfdvtabprivs order by table_name, grantee, privilege");
            System.IO.StreamWriter sw = new System.IO.StreamWriter(cStartData.JTTempPath + @"\revokeall.sql");
            foreach (System.Data.DataRow dr in isyfdvtabprivs.Rows)
            {
                string s_sql = "revoke " +  dr["privilege"].ToString() + " on " +  dr["table_name"].ToString()  + " from " + dr["grantee"].ToString() + ";";
                sw.WriteLine(s_sql);
            }
            sw.Close();
        }
        private string otheruser = "";
        private string otherpwd = "";
        private string otherdb = "";

		public void Dispose()
		{
            if (_DataModel.Tables.Count > 0)
            {
                _DataModel.Tables.RemoveAt(0);
            }

		}

        public override bool Save()
        {

            gridinvres.MainView.CloseEditor();
            gridinvres.MainView.UpdateCurrentRow();
            if( _DataModel.HasChanges())
            {
                MessageBox.Show("Skal lagre");
            }
            else
            {
                MessageBox.Show("Ingen endringer");
            }
            return true;
        }

        private void UpdateTablePriv()
        {
            if (cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper())
            {
                b_updateonlymissing = false;
                b_revoke = true;
                RunUpdate();
            }
        }

        private void RevokeOneTable(string s_table)
        {
            System.Data.DataRow[] drows = isyfdvtabprivs.Select("table_name = '" + s_table + "'");
            for (int i = 0; i < drows.Length; i++)
            {
                string s_grant = "revoke all on " + s_table + " from " + drows[i][1].ToString();
                string err_msg = "OK";
                try
                {
                    int aff_rows = 0;
                    CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewNonQueryCommand(s_grant);
                    err_msg = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.ExecuteNonQuerySQL(ref aff_rows);

                    if (err_msg != "OK")
                    {
                        throw new DatabaseException(err_msg);
                    }
                }
                catch (DatabaseException dberror)
                {
                    err_msg = dberror.DatabaseMessage;
                }
                catch (Exception e)
                {
                    err_msg = e.Message;
                }


            }


        }
        private System.Collections.Generic.List<string> DecodeRoles(string roles_in)
        {
            System.Collections.Generic.List<string> l_roles = new List<string>();
            bool ok = true;
            string roles = roles_in;
            try
            {
                if (roles.Length > 0)
                {
                    while (ok)
                    {
                        int sep = roles.IndexOf(";");

                        if (sep > 0)
                        {
                            l_roles.Add(roles.Substring(0, sep));
                            roles = roles.Substring(sep + 1);
                        }
                        else
                        {
                            if (roles.Length > 0)
                            {
                                l_roles.Add(roles);
                            }
                            ok = false;
                        }
                    }

                }
            }
            catch( DatabaseException dberror)
            {
            }
            catch (Exception e)
            {

            }
            return l_roles;
        }

        private void AddToSetupTable(System.Data.DataTable dtpriv, string s_table, string s_role, string s_rett)
        {
            System.Data.DataRow[] drows = dtpriv.Select("rolle_navn='" + s_role + "' and rettighet='" + s_rett + "'");
            if (drows.Length == 0)
            {
                System.Data.DataRow newdr = dtpriv.NewRow();
                newdr["tabell_navn"] = s_table;
                newdr["rolle_navn"] = s_role;
                newdr["rettighet"] = s_rett;
                newdr["standard"] = "J";
                newdr["felt_navn"] = "NULL";
                dtpriv.Rows.Add(newdr);
            }
        }
        private void RemoveFromSetupTable(System.Data.DataTable dtpriv, string s_table, string s_role, string s_rett)
        {
            System.Data.DataRow[] drows = dtpriv.Select("rolle_navn='" + s_role + "' and rettighet='" + s_rett + "'");
            if (drows.Length == 1)
            {
                drows[0].Delete();
            }
        }

        private string RunUpdate()
        {
            int done = 0;
            int tot = 0;
            int protdone = 1;
            DatabaseHandler db = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler;
            if (_DataModel.Tables["tabeller"] != null)
            {
                tot = _DataModel.Tables["tabeller"].Rows.Count;
                done = 0;
                protdone = 1;
                foreach (System.Data.DataRow dr in _DataModel.Tables["tabeller"].Rows)
                {
                    if (dr["defupdate"].ToString() == "J")
                    {
                        if (dr.RowState != System.Data.DataRowState.Deleted)
                        {
                            if (dr["defrole"].ToString() != dr["defrole", System.Data.DataRowVersion.Original].ToString())
                            {
                                System.Data.DataTable newroller = FDVLib.HelpClasses.GetDataTable("select * from isy_roller_tabeller where tabell_navn = '" + dr["table_name"].ToString().Replace("'", "''") + "' order by rolle_navn, rettighet");
                                newroller.TableName = "isy_roller_tabeller";
                                System.Data.DataSet updateset = new System.Data.DataSet();
                                updateset.Tables.Add(newroller);
                                List<string> roles = DecodeRoles(dr["defrole"].ToString());
                                List<string> oldroles = DecodeRoles(dr["defrole", System.Data.DataRowVersion.Original].ToString());
                                foreach (string role in roles)
                                {
                                    if (role == "JT_TAB_KODER")
                                    {
                                        AddToSetupTable(newroller, dr["table_name"].ToString(), "JT_TAB_KODER_IUD", "INSERT");
                                        AddToSetupTable(newroller, dr["table_name"].ToString(), "JT_TAB_KODER_IUD", "UPDATE");
                                        AddToSetupTable(newroller, dr["table_name"].ToString(), "JT_TAB_KODER_IUD", "DELETE");
                                        AddToSetupTable(newroller, dr["table_name"].ToString(), "JT_TAB_KODER_S", "SELECT");
                                    }
                                    else if (role == "JT_HJELP")
                                    {
                                        AddToSetupTable(newroller, dr["table_name"].ToString(), "JT_HJELP", "SELECT");
                                        RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_HJELP", "INSERT");
                                        RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_HJELP", "UPDATE");
                                        RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_HJELP", "DELETE");
                                    }
                                    else if (role == "JT_INNSYN")
                                    {
                                        AddToSetupTable(newroller, dr["table_name"].ToString(), "JT_INNSYN", "SELECT");
                                        RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_INNSYN", "INSERT");
                                        RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_INNSYN", "UPDATE");
                                        RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_INNSYN", "DELETE");
                                    }
                                    else if (role == "JT_SUPER_ADM")
                                    {
                                        AddToSetupTable(newroller, dr["table_name"].ToString(), "JT_SUPER_ADM", "SELECT");
                                        AddToSetupTable(newroller, dr["table_name"].ToString(), "JT_SUPER_ADM", "INSERT");
                                        AddToSetupTable(newroller, dr["table_name"].ToString(), "JT_SUPER_ADM", "UPDATE");
                                        AddToSetupTable(newroller, dr["table_name"].ToString(), "JT_SUPER_ADM", "DELETE");
                                    }
                                    else
                                    {
                                        AddToSetupTable(newroller, dr["table_name"].ToString(), role + "_IU", "INSERT");
                                        AddToSetupTable(newroller, dr["table_name"].ToString(), role + "_IU", "UPDATE");
                                        AddToSetupTable(newroller, dr["table_name"].ToString(), role + "_D", "DELETE");
                                        AddToSetupTable(newroller, dr["table_name"].ToString(), role + "_S", "SELECT");
                                    }
                                }
                                foreach (string oldrole in oldroles)
                                {
                                    if (!roles.Contains(oldrole))
                                    {
                                        if (oldrole == "JT_TAB_KODER")
                                        {
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_TAB_KODER_IUD", "INSERT");
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_TAB_KODER_IUD", "UPDATE");
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_TAB_KODER_IUD", "DELETE");
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_TAB_KODER_S", "SELECT");
                                        }
                                        else if (oldrole == "JT_HJELP")
                                        {
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_HJELP", "SELECT");
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_HJELP", "INSERT");
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_HJELP", "UPDATE");
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_HJELP", "DELETE");

                                        }
                                        else if (oldrole == "JT_INNSYN")
                                        {
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_INNSYN", "SELECT");
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_INNSYN", "INSERT");
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_INNSYN", "UPDATE");
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_INNSYN", "DELETE");
                                        }
                                        else if (oldrole == "JT_SUPER_ADM")
                                        {
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_SUPER_ADM", "SELECT");
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_SUPER_ADM", "INSERT");
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_SUPER_ADM", "UPDATE");
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), "JT_SUPER_ADM", "DELETE");
                                        }
                                        else
                                        {
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), oldrole + "_IU", "INSERT");
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), oldrole + "_IU", "UPDATE");
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), oldrole + "_D", "DELETE");
                                            RemoveFromSetupTable(newroller, dr["table_name"].ToString(), oldrole + "_S", "SELECT");
                                        }
                                    }
                                }
                                string ans = FDVLib.HelpClasses.DeleteFromTable(updateset, "isy_roller_tabeller");
                                if (ans != "OK")
                                {
                                    MessageBox.Show(ans);
                                }
                                ans = FDVLib.HelpClasses.InsertIntoTable(updateset, "isy_roller_tabeller");
                                if (ans != "OK")
                                {
                                    MessageBox.Show(ans);
                                }
                                ans = FDVLib.HelpClasses.UpdateTable(updateset, "isy_roller_tabeller");
                                if (ans != "OK")
                                {
                                    MessageBox.Show(ans);
                                }
                            }
                        }
                    }
                    if (dr["dbupdate"].ToString() == "J")
                    {
                        RevokeOneTable(dr["table_name"].ToString());
                        System.Data.DataTable priv = FDVLib.HelpClasses.GetDataTable("select * from isy_roller_tabeller where tabell_navn = '" + dr["table_name"].ToString().Replace("'", "''") + "' order by rolle_navn, rettighet");
                        foreach (System.Data.DataRow pr in priv.Rows)
                        {
                            string s_grant = "";
                            // felt_navn "NULL" is a grant on the whole table, any other a grant on that column.
                            s_grant = "GRANT " + pr["rettighet"].ToString() + (pr["felt_navn"].ToString() == "NULL" ? "" : " (" + pr["felt_navn"].ToString() + ")") + " ON " + pr["tabell_navn"].ToString() + " TO " + pr["rolle_navn"].ToString();

                            string err_msg = "OK";
                            try
                            {
                                int aff_rows = 0;
                                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewNonQueryCommand(s_grant);
                                err_msg = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.ExecuteNonQuerySQL(ref aff_rows);

                                if (err_msg != "OK")
                                {
                                    throw new CommonLibraries.DatabaseManager.DatabaseException(err_msg);
                                }
                            }
                            catch (CommonLibraries.DatabaseManager.DatabaseException dberror)
                            {
                                err_msg = dberror.DatabaseMessage;
                            }
                            catch (Exception e)
                            {
                                err_msg = e.Message;
                            }
                        }
                    }
                    if ((((float)done / (float)tot) * 100) > protdone)
                    {
                        protdone++;
                    }
                    done++;
                }
            }
            return "OK";
        }

        private void ShowProgressBar()
        {
            this.progrfrm = new XtraForm();
            this.progrfrm.ControlBox = false;
            this.progrfrm.MaximizeBox = false;
            this.progrfrm.MinimizeBox = false;
            this.progrfrm.StartPosition = FormStartPosition.CenterScreen;
            this.progrfrm.Size = new System.Drawing.Size(500, 150);

            this.progrbar = new MarqueeProgressBarControl();
            this.progrbar.Location = new System.Drawing.Point(10, 10);
            this.progrbar.Size = new System.Drawing.Size(480, 30);
            this.progrfrm.Controls.Add(progrbar);

            this.progrlabel = new LabelControl();
            this.progrlabel.Location = new System.Drawing.Point(10, 50);
            this.progrlabel.Font = cJTFonts.HeaderFont();
            this.progrlabel.Size = new System.Drawing.Size(480, 30);
            this.progrfrm.Controls.Add(progrlabel);

            this.cancelbtn = new SimpleButton();
            this.cancelbtn.Location = new System.Drawing.Point(150, 80);
            this.cancelbtn.Size = new System.Drawing.Size(200, 30);
            this.cancelbtn.Text = "Avbryt";
            this.cancelbtn.Click += new EventHandler(cancelbtn_Click);
            this.progrfrm.Controls.Add(cancelbtn);
            this.progrfrm.Show();

        }
        private void HideProgressBar()
        {
            
            this.progrfrm.Close();
            this.progrfrm.Dispose();
            

            progrfrm = null;
            progrbar = null;
            progrlabel = null;
            cancelbtn = null;

        }

        private void cancelbtn_Click(object sender, EventArgs e)
        {
            if (bgw_konv.WorkerSupportsCancellation == true)
            {
                bgw_konv.CancelAsync();
            }

        }



        private void UpdateProgress(string s_text)
        {
            this.progrlabel.Text = s_text;

        }

        private void bgw_konv_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string s_text = "";
            if (e.ProgressPercentage <= 100)
            {
                s_text = "Fjerner rettigheter for tabeller " + e.ProgressPercentage.ToString() + " % utført";
            }
            else if (e.ProgressPercentage <= 200)
            {
                s_text = "Legger til rettigheter for tabeller " + (e.ProgressPercentage-100).ToString() + " % utført";
            }
            UpdateProgress(s_text);

        }

        private void bgw_konv_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
            }
            HideProgressBar();
            isyfdvtabprivs = FDVLib.HelpClasses.GetDataTable("select table_name, grantee, privilege from isyfdvtabprivs order by table_name, grantee, privilege");
            isy_roller_tabeller = FDVLib.HelpClasses.GetDataTable("select tabell_navn, rolle_navn, rettighet from isy_roller_tabeller where felt_navn = 'NULL' order by tabell_navn, rolle_navn, rettighet");
            
        }
        private void bgw_konv_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = RunUpdate();
        }

    }
    public class ISYDravoRiaInterface
    {
        public ISYDravoRiaInterface() { }
    }
}
