/*
 * Opens and saves a project record in a detail form, choosing between a new or an existing record
 * from the first three characters of the event string. The constructor checks the "prosjekt"
 * privilege, loads or creates the data, then builds the detail panel. SetDetPanel finds the
 * project reference box and two budget grids by name and sets up the equipment fields. When an
 * existing record is shown, SetFields locks the reference and adds a "bsum" group total to each
 * budget grid. Save opens a transaction, moves pending grid and binding edits into the DataSet
 * through PostData, then hands over to the base save.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using JTLib;
using WELDEBEX;
using JTDBConn;
using JTUserMessage;

using System.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using QuadaNix;

namespace SeldaNex
{
    public class cProjectForm : cForm
    {

        private cJTTextEdit txt_projectRef;
        private cJTDetailGridControl budget;
        private cJTDetailGridControl budgetMIBEDEX;

        public cProjectForm(cDBConn conn, cNodeType jtnode, string s_cat, string s_event)
            : base(conn, jtnode, s_cat, s_event)
	    {

            try
            {
               
                // Kept in s_db_event because SetDetPanel and GetData later pass it to
                // SetEquipmentFields.
                this.s_db_event = s_event;

                // An event string shorter than three characters makes Substring throw, which the
                // general catch below reports before disposing the form.
                if (s_db_event.Substring(0, 3) == "New")
                {
                    if (cStartData.CheckUpdatePriv("prosjekt"))
                    {
                        NewData(FormCategory, FormObjectID);
                    }
                    else
                    {
                        // The thrown message is the looked-up NOTPRIV text, so unless it equals
                        // one of the literals tested below it lands in the last branch: shown to
                        // the user, then the form is disposed.
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                }
                else if (s_db_event.Substring(0, 3) == "Get")
                {
                    if (cStartData.CheckSelectPriv("prosjekt"))
                    {
                        // A null or empty object ID is handled the same way as a record the
                        // database did not return.
                        if (FormObjectID != null && FormObjectID.Length > 0)
                        {
                            if (GetData(FormObjectID) == false)
                            {
                                throw new Exception("DataNotFound");
                            }
                        }
                        else
                        {
                            throw new Exception("DataNotFound");
                        }
                    }
                    else
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }

                }

                // The panel is built only after the data is loaded, because SetDetPanel reads
                // dbval_object.ObjectFound and the form mode.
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
                // Other exceptions are told apart by their message text; of the branches, only
                // "NoPrivilegies" also sets CancelFormShow.
                if (e.Message == "FileNotFound")
                {
                    // "FileNotFound" rolls back the form's active connection before disposing, so
                    // no open transaction is left behind.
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
                    CancelFormShow = true;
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

        /// <summary>
        /// Adds the base-built panel to the form and keeps references to the controls this form
        /// changes later; the equipment and field setup below runs whether or not the base call
        /// succeeded.
        /// </summary>
        protected override bool SetDetPanel()
        {
            bool bret = base.SetDetPanel();
            if (bret == true)
            {
                this.Controls.Add(pan_detpanel);
                if (pan_detpanel.TextControlsVal != null)
                {
                    for (int ictrl = 0; ictrl < pan_detpanel.TextControlsVal.Count; ictrl++)
                    {
                        // The text box name must match exactly, while the grid names below are
                        // upper-cased first; if several controls match, the last one wins.
                        if (pan_detpanel.TextControlsVal[ictrl].Name == "PROSJ_REF")
                        {
                            txt_projectRef = (cJTTextEdit)pan_detpanel.TextControlsVal[ictrl];
                        }
                    }
                }
                if (pan_detpanel.ListGrids != null)
                {
                    for (int ictrl = 0; ictrl < pan_detpanel.ListGrids.Count; ictrl++)
                    {
                        if (pan_detpanel.ListGrids[ictrl].Name.ToUpper() == "PROSJ_BUD")
                        {
                            budget = (cJTDetailGridControl)pan_detpanel.ListGrids[ictrl];
                        }
                        else if (pan_detpanel.ListGrids[ictrl].Name.ToUpper() == "PROSJ_BUDVEAS")
                        {
                            budgetMIBEDEX = (cJTDetailGridControl)pan_detpanel.ListGrids[ictrl];
                        }
                    }
                }
                if (pan_detpanel.PanTabControl != null)
                {
                }
            }

            // Equipment fields are always initialised, but they are only filled from the loaded
            // object when one was found.
            this.InitEquipmentFields();
            if (dbval_object.ObjectFound == true)
            {
                SetEquipmentFields(s_db_event);
            }

            // Only existing records get SetFields, so on a new record the project reference stays
            // editable.
            if (s_formmode == "Get")
            {
                SetFields();
            }
            return bret;
        }

        private void SetFields()
        {
            // Once a record exists its project reference can no longer be edited.
            txt_projectRef.Properties.ReadOnly = true;

            if (this.budget != null && this.budget.MainView != null)
            {
                ((GridView)this.budget.MainView).OptionsView.ShowGroupPanel = true;
                ((GridView)this.budget.MainView).GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleIfExpanded;

                // Sums "bsum" per group in the group footer; for a group with rows 100 and 250.5
                // it shows "Totalt" followed by 350.50 in the current culture's currency format.
                GridGroupSummaryItem itm = new GridGroupSummaryItem();
                itm.FieldName = "bsum";
                itm.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                itm.DisplayFormat = "Totalt {0:c2}";
                itm.ShowInGroupColumnFooter = ((GridView)this.budget.MainView).Columns["bsum"];
                // The guard keeps the item from being added twice when SetFields runs again after
                // a save.
                if (!QuadaNix.cProjectForm.HasBsumSummary((GridView)this.budget.MainView)) ((GridView)this.budget.MainView).GroupSummary.Add(itm);
            }

            // The MIBEDEX budget is display-only: editing is turned off and columns keep their own
            // widths.
            if (this.budgetMIBEDEX != null && this.budgetMIBEDEX.MainView != null)
            {
                ((GridView)this.budgetMIBEDEX.MainView).OptionsView.ColumnAutoWidth = false;
                ((GridView)this.budgetMIBEDEX.MainView).OptionsView.ShowGroupPanel = true;
                ((GridView)this.budgetMIBEDEX.MainView).GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleIfExpanded;
                ((GridView)this.budgetMIBEDEX.MainView).OptionsBehavior.Editable = false;
                
                GridGroupSummaryItem itm = new GridGroupSummaryItem();
                itm.FieldName = "bsum";
                itm.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                itm.DisplayFormat = "Totalt {0:c2}";
                itm.ShowInGroupColumnFooter = ((GridView)this.budgetMIBEDEX.MainView).Columns["bsum"];
                if (!QuadaNix.cProjectForm.HasBsumSummary((GridView)this.budgetMIBEDEX.MainView)) ((GridView)this.budgetMIBEDEX.MainView).GroupSummary.Add(itm);
            }

        }


        /// <summary>
        /// Each successful save calls SetFields again, which adds the group summary item to each
        /// budget grid only if it is not already there.
        /// </summary>
        public override bool Save()
        {
            bool bret;
            string s_msg = "OK";
            try
            {
                if (cStartData.CheckUpdatePriv("prosjekt"))
                {
                    // The transaction is opened before PostData so the flushed edits and base.Save
                    // run inside the same transaction.
                    this.formactiveconn.BeginTransaction();
                    this.PostData();
                    bret = base.Save();
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    bret = false;
                }

                if (bret == true)
                {
                    this.SetFields();
                }
                else
                {
                    // A failed base save, or a missing update privilege, ends in a rollback.
                    this.formactiveconn.Rollback();
                }

            }
            catch (JTDBConn.cDBException e)
            {
                // Any exception rolls back and returns false, so the caller never sees a
                // half-saved project.
                formactiveconn.Rollback();
                bret = false;
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                formactiveconn.Rollback();
                bret = false;
                cUserMessage.ExceptionHandling(e);
            }
            return bret;
        }

        public override bool GetData(string s_nodecode)
        {

            // Layout is suspended while the base reloads and the equipment fields are refilled, so
            // the controls redraw once at the end.
            this.SuspendLayout();
            bool bret = base.GetData( s_nodecode);
            if (dbval_object.ObjectFound == true)
            {
                SetEquipmentFields(s_db_event);
            }

            this.ResumeLayout();
            return bret;
        }




        /// <summary>
        /// Grids post their pending cell edits first, then each table's binding manager ends its
        /// current edit, so values still being typed reach FormDataSet before the save.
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
