/*
 * Shows and saves qualification codes in a detail form that holds a qualifications grid and a
 * personnel grid nested inside it. The constructor creates or loads the data, choosing by the
 * first three characters of the event string, and then builds the panel. SetDetPanel finds the
 * "QUALIFICATIONS" grid, opens its group panel, and hands the form's data object to the nested
 * "PERSONELL" grid. Save checks the "koder" update privilege, moves pending edits into the DataSet
 * with PostData, and commits or rolls back depending on the text that dbval_object.Save returns.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using JTLib;
using WELDEBEX;
using JTDBConn;
using JTUserMessage;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Columns;
using QuadaNix;

namespace SeldaNex
{
    public class cQualificationsForm : cForm
    {

        private cJTDetailGridControl grid_qual;
        private cJTDetailGridControl grid_personnell;

        public cQualificationsForm(cDBConn conn, cNodeType jtnode, string s_cat, string s_event)
            : base(conn, jtnode, s_cat, s_event)
        {

            try
            {

                this.s_db_event = s_event;

                // Unlike the project form, neither branch checks a privilege before loading or
                // creating data.
                if (s_db_event.Substring(0, 3) == "New")
                {
                        NewData(FormCategory, FormObjectID);
                }
                else if (s_db_event.Substring(0, 3) == "Get")
                {
                        if (FormObjectID != null && FormObjectID.Length > 0)
                        {
                            // The object ID only has to be non-empty; the load itself always asks
                            // for the fixed code "KODER", so every "Get" opens the same code set.
                            if (GetData("KODER") == false)
                            {
                                throw new Exception("DataNotFound");
                            }
                        }
                        else
                        {
                            throw new Exception("DataNotFound");
                        }

                }

                if (this.SetDetPanel() == false)
                {
                    this.Dispose();
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                // Other exceptions are sorted by message text; each branch disposes the form, and
                // "FileNotFound" also rolls back the connection first.
                if (e.Message == "FileNotFound")
                {
                    this.formactiveconn.Rollback();
                    this.Dispose();
                }
                else if (e.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (e.Message == "NoPrivilegies")
                {
                    this.Dispose();
                }
                else if (e.Message == "NotValidEvent")
                {
                    this.Dispose();
                }
                else
                {
                    cUserMessage.ShowMessage(e.Message);
                    this.Dispose();
                }
            }
        }
        protected override bool SetDetPanel()
        {
            bool bret = base.SetDetPanel();
            if (bret == true)
            {
                this.Controls.Add(pan_detpanel);
                if (pan_detpanel.TextControlsVal != null)
                {
                }
                if (pan_detpanel.ListGrids != null)
                {
                    for (int ictrl = 0; ictrl < pan_detpanel.ListGrids.Count; ictrl++)
                    {
                        // The grid name must match exactly, including case.
                        if (pan_detpanel.ListGrids[ictrl].Name == "QUALIFICATIONS")
                        {
                            this.grid_qual = (cJTDetailGridControl)pan_detpanel.ListGrids[ictrl];
                            ((GridView)this.grid_qual.MainView).OptionsView.ShowGroupPanel = true;
                            // The personnel grid is not on the main panel but in the detail panel
                            // that belongs to the qualifications grid, so it is looked up there.
                            QuadaNix.cDetPanel subPanel = this.grid_qual.GridControlDetPanel;
                            if (subPanel != null)
                            {
                                if (subPanel.ListGrids != null)
                                {
                                    for (int subctrl = 0; subctrl < subPanel.ListGrids.Count; subctrl++)
                                    {
                                        
                                        if (((Control)subPanel.ListGrids[subctrl]).Name == "PERSONELL")
                                        {
                                            this.grid_personnell = (cJTDetailGridControl)subPanel.ListGrids[subctrl];
                                        
                                            // Sharing the form's dbval_object means the personnel
                                            // grid's rows belong to the same data object that Save
                                            // writes.
                                            this.grid_personnell.DBValObject = this.dbval_object;
                                        }
                                    }
                                    
                                }
                            }
                        }
                    }
                }
            }


            if (s_formmode == "Get")
            {
                SetFields();
            }
            return bret;
        }

        private void SetFields()
        {

        }

        public override bool Save()
        {
            // bret starts true and s_msg starts "OK", so the result is decided by the privilege
            // check and by what dbval_object.Save returns.
            bool bret = true;
            string s_msg = "OK";
            try
            {
                if (cStartData.CheckUpdatePriv("koder"))
                {
                    this.formactiveconn.BeginTransaction();
                    this.PostData();
                    // dbval_object.Save reports success by returning exactly "OK"; any other text
                    // is treated as an error message.
                    s_msg = dbval_object.Save();
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    bret = false;
                }

                // On a non-"OK" result the transaction is rolled back and the text is shown to the
                // user.
                if (s_msg != "OK")
                {
                    this.formactiveconn.Rollback();
                    bret = false;
                    cUserMessage.ShowMessage(s_msg);
                }
                else if (bret)
                {
                    this.formactiveconn.Commit();
                }


            }

            

            catch (cDBException e)
            {
                // A database error rolls back and returns false.
                formactiveconn.Rollback();
                bret = false;
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                bret = false;
                cUserMessage.ExceptionHandling(e);
            }
            return bret;
        }        

        /// <summary>
        /// Grids post their cell edits first, then each table's binding manager ends its current
        /// edit, so everything typed reaches FormDataSet before dbval_object.Save.
        /// </summary>
        private void PostData()
        {
            string s_dstable;
            for (int icount = 0; icount < pan_detpanel.ListGrids.Count; icount++)
            {
                ((cJTDetailGridControl)pan_detpanel.ListGrids[icount]).PostDataChanges();
            }
            for (int itab = 0; itab < FormDataSet.Tables.Count; itab++)
            {
                s_dstable = FormDataSet.Tables[itab].TableName.ToString();
                this.BindingContext[FormDataSet, s_dstable].EndCurrentEdit();
            }

        }




    }
}
