/*
 * Shows the utstyr rows at one level with utstyr_k 'AREA' in an editable grid. Edited rcmstatus,
 * diskont and anl_levetid values are written back to utstyr by objid. The constructor picks the
 * level from the code plan, loads the rows into ds_object and hands that DataSet to both the grid
 * and a cObject. Save then walks ds_object's modified rows inside one transaction on the form's
 * connection.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Data;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using FDVLib;

using DevExpress.XtraBars;
using DevExpress.XtraLayout;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors;




namespace QuadaNix
{
    public class cRCMAreasForm: cForm
    {
        #region objects
        private cJTDetailGridControl gridC_master;
        cJTGroupControl grp;
        private DataSet ds_object;
        /// <summary>
        /// Level used in the load query; code plans other than EBL and TFM keep "1".
        /// </summary>
        private string s_omrlevel = "1";
        ArrayList a_detgrids = new ArrayList();
        #endregion

        #region overrides
        /// <summary>
        /// Adds the panel to the form only when the base call succeeds.
        /// </summary>
        protected override bool SetDetPanel()
        {
            bool b_rtn = base.SetDetPanel();
            if (b_rtn)
            {
                this.Controls.Add(pan_detpanel);
            }
            return b_rtn;
        }

        /// <summary>
        /// Returns true when nothing was modified.
        /// </summary>
        public override Boolean Save()
        {
            bool b_rtn = true;
            string s_status = "OK";

            try
            {
                // Pushes a pending editor value into its row first, so the row being edited counts
                // as Modified.
                gridC_master.MainView.CloseEditor();
                gridC_master.MainView.UpdateCurrentRow();

                // When nothing is modified, no transaction is begun: one left open on the shared
                // connection would hold the writes of other windows (an absence) uncommitted.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    // Only Modified rows of the first table, "utstyr", are sent; added or deleted
                    // grid rows are skipped.
                    formactiveconn.BeginTransaction();
                    foreach (DataRow dr_modified in ds_object.Tables[0].Rows)
                    {
                        if (dr_modified.RowState == DataRowState.Modified)
                        {
                            string s_rcmstatuscode = dr_modified["rcmstatus"].ToString();
                            // An empty or DBNull status is written as "N".
                            if (s_rcmstatuscode.Length == 0)
                            {
                                s_rcmstatuscode = "N";
                            }

                            double f_diskont = 0;
                            try
                            {
                                // A DBNull cell makes Convert throw, and the catch turns it, or
                                // any text that isn't a number, into 0. anl_levetid and objid
                                // below use the same fallback.
                                f_diskont = Convert.ToDouble(dr_modified["diskont"]);
                            }
                            catch
                            {
                                f_diskont = 0;
                            }

                            double f_analevetid = 0;
                            try
                            {
                                f_analevetid = Convert.ToDouble(dr_modified["anl_levetid"]);
                            }
                            catch
                            {
                                f_analevetid = 0;
                            }

                            int i_objid = 0;
                            try
                            {
                                i_objid = Convert.ToInt32(dr_modified["objid"]);
                            }
                            catch
                            {
                                i_objid = 0;
                            }

                            // The ? placeholders are positional, so the NewParameterValue calls
                            // below must follow the same order.
                            string s_sqlupd1 = "update utstyr set " +
                                "rcmstatus = ?, " +
                                "diskont = ?, " +
                                "anl_levetid = ? " +
                                "where objid = ?";

                            formactiveconn.NewUpdateCommand(s_sqlupd1);
                            formactiveconn.NewParameterValue("Update", "rcmstatus", "varchar2", 10, s_rcmstatuscode);
                            formactiveconn.NewParameterValue("Update", "diskont", "double", 0, f_diskont);
                            formactiveconn.NewParameterValue("Update", "anl_levetid", "double", 0, f_analevetid);
                            formactiveconn.NewParameterValue("Update", "objid", "int", 0, i_objid);

                            int i_reccnt = 0;
                            // The first non-OK status throws, and the catch rolls back every
                            // update made earlier in this loop.
                            s_status = formactiveconn.ExecuteUpdateSQL(ref i_reccnt);
                            if (s_status != "OK")
                            {
                                throw new DatabaseException(s_status);
                            }
                        }
                    }
                    formactiveconn.Commit();
                }
            }
            catch (DatabaseException db)
            {
                formactiveconn.Rollback();
                b_rtn = false;
                cUserMessage.ShowMessage(db.DatabaseMessage);
            }

            catch (Exception ex)
            {
                formactiveconn.Rollback();
                b_rtn = false;
                cUserMessage.ExceptionHandling(ex);
            }

            // Returns false after a rollback, so callers can tell a failed save from a successful one.
            return b_rtn;
        }
        #endregion




        



        /// <summary>
        /// Level choice: EBL uses NoOfEquipLevels - 5, so 8 levels gives "3"; EBA gives "1"; TFM
        /// gives "3".
        /// </summary>
        public cRCMAreasForm(DatabaseHandler conn)
        {
            string s_status = "OK";

            try
            {
                formactiveconn = conn;

                ds_object = new DataSet();

                if (cStartData.CodePlanName == "EBL")
                {
                    s_omrlevel = (cStartData.NoOfEquipLevels - 5).ToString();
                }
                else if (cStartData.CodePlanName == "EBA")
                {
                    s_omrlevel = "1";
                }
                else if (cStartData.CodePlanName == "TFM")
                {
                    s_omrlevel = "3";
                }

                // The level is numeric text built above, placed directly into the query; the rows
                // go into table "utstyr", sorted by k1 to k10.
                s_status = formactiveconn.GetDataSet(ds_object, "utstyr",
                    "select objid, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, rcmstatus, diskont, anl_levetid " +
                    "from utstyr where nivaa = " + s_omrlevel + " and utstyr_k = 'AREA' " +
                    "order by k1, k2, k3, k4, k5, k6, k7, k8, k9, k10");

                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }

                grp = new cJTGroupControl();
                grp.Left = 0;
                grp.Top = 0;
                grp.Width = 1000;
                grp.Height = 800;
                grp.Text = cJTApplicationText.GetUserMessage("AREASFORRCM");

                DevExpress.XtraEditors.XtraUserControl gridusercontrol = new DevExpress.XtraEditors.XtraUserControl();
                // ds_object is handed to the grid and set as dbval_object.DSObject; Save reads
                // RowState from this same DataSet.
                gridC_master = new cJTDetailGridControl(formactiveconn, ref ds_object, null, "RCMAREAS", "", "RCMAREAS", false, 815, false, ref gridusercontrol);
                gridC_master.Dock = DockStyle.Fill;
                dbval_object = new FDVSQL.cObject(formactiveconn);
                dbval_object.DSObject = ds_object;
                gridC_master.DBValObject = dbval_object;

                gridusercontrol.Left = 10;
                gridusercontrol.Top = 10;
                gridusercontrol.Width = 980;
                gridusercontrol.Height = 780;
                gridusercontrol.Dock = DockStyle.Fill;


                grp.Controls.Add(gridusercontrol);

                // Form size matches the 1000 x 800 group control.
                iformheight = 800;
                iformwidth = 1000;

                a_detgrids.Add(gridC_master);
                this.Controls.Add(grp);

            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                if (ex.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (ex.Message == "NoPrivilegies")
                {
                    this.Dispose();
                }
                else
                {
                    cUserMessage.ExceptionHandling(ex);
                    this.Dispose();
                }
            }
        }
    }
}
