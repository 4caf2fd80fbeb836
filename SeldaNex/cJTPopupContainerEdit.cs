/*
 * Wraps a DevExpress popup container editor whose dropdown is built and filled by a
 * cJTRepositoryItemPopupContainerEdit created with this editor's Properties, so the popup control
 * is installed on this editor rather than on the repository item. Popup events come back through
 * the item's jtpopupreturn event. A "ClosePopup" event stores the chosen code in EditValue. The
 * stored value is then checked and turned into display text by cObject.ValidateValue using the
 * object id from SetObjId. The item's ListUpdating flag blocks jtcombochanged while the list is
 * being reset or reloaded.
 */
using System;

using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTab;

using Microsoft.CSharp;
using System.Data;

using DevExpress.XtraNavBar;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

using JTDBConn;
using WELDEBEX;
using JTLib;
using JTReports;
using JTUserMessage;

namespace SeldaNex
{
    public class cJTPopupContainerEdit : DevExpress.XtraEditors.PopupContainerEdit
    {
        private string s_listsql;
        private JTDBConn.cDBConn activeconn;
        private JTLib.cControl fieldtag;
        private string s_ctlobjid = "";
        private cJTRepositoryItemPopupContainerEdit thisrepository;
        public event EventHandler jtpopupeditpopup;
        
        private bool b_mand = false;
        public bool Mandatory
        {
            set { b_mand = value; }
            get { return b_mand; }
        }


        public string Validate()
        {
            if (b_mand)
            {
                // A mandatory field counts as empty when the value is null or its string form has
                // length zero; the localized MISSINGVALUE text is returned instead of "OK", so
                // callers compare the result with "OK".
                if(EditValue == null || EditValue.ToString().Length == 0)
                {
                    ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
                    return ErrorText;
                }
            }

            // Clearing ErrorText here removes the error marker left by an earlier failed check.
            ErrorText = "";
            return "OK";
        }

        public cJTPopupContainerEdit(JTDBConn.cDBConn conn, JTLib.cControl jt_ctl)
        {
            fieldtag = jt_ctl;
            activeconn = conn;
            s_listsql = fieldtag.ControlLOV;

            // Each editor gets its own tooltip controller so BeforeShow can suppress tips through
            // the global cStartData.ShowToolTip switch.
            this.ToolTipController = new DevExpress.Utils.ToolTipController();
            ToolTipController.BeforeShow += new DevExpress.Utils.ToolTipControllerBeforeShowEventHandler(ToolTipController_BeforeShow);

            Properties.NullText = string.Empty;

            // Passing this.Properties makes the item put its popup control on this editor and skip
            // attaching its own display-text handler; this editor's QueryDisplayText handler does
            // that work instead.
            thisrepository = new cJTRepositoryItemPopupContainerEdit(conn, fieldtag, this.Properties);
            thisrepository.jtpopupreturn += new EventHandler(thisrepository_jtpopupreturn);

            this.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(cJTPopupContainerEdit_QueryDisplayText);
            this.QueryPopUp += new System.ComponentModel.CancelEventHandler(cJTPopupContainerEdit_QueryPopUp);

            this.KeyDown += new KeyEventHandler(cJTLookUpEdit_KeyDown);
            this.EditValueChanged += new EventHandler(cJTLookUpEdit_EditValueChanged);

        }

        private void thisrepository_jtpopupreturn(object sender, System.EventArgs e)
        {
            // The item always raises cJTEventArgs, and EventType chooses the action: "ClosePopup"
            // takes EventParameter as the new value, and "QueryPopup" and "EditValueChanged" are
            // passed on to this editor's own subscribers.
            WELDEBEX.cJTEventArgs args = (WELDEBEX.cJTEventArgs)e;

            if (args.EventType == "ClosePopup")
            {
                this.EditValue = args.EventParameter;
                this.ClosePopup();
            }
            else if (args.EventType == "QueryPopup")
            {
                if (jtpopupeditpopup != null)
                    jtpopupeditpopup(this, e);
            }
            else if (args.EventType == "EditValueChanged")
            {
                if (jtcombochanged != null)
                    jtcombochanged(this, e);
            }
        }

        private void cJTPopupContainerEdit_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // ResetPopup runs first, raising "QueryPopup" to jtpopupeditpopup subscribers while
            // ListUpdating is true; only then is the current value selected in the list.
            thisrepository.ResetPopup();
            if (this.EditValue != null)
                thisrepository.SetActiveValue(this.EditValue.ToString());
        }

        void cJTPopupContainerEdit_QueryDisplayText(object sender, DevExpress.XtraEditors.Controls.QueryDisplayTextEventArgs e)
        {
            if (e.EditValue != null)
            {
                string s_disp = "";
                // The "Get" lookup fills s_disp with the display text for the stored code; any
                // result other than "OK" is an error text.
                string s_res = cObject.ValidateValue(activeconn, s_ctlobjid, fieldtag.ControlValidateType, fieldtag.ControlValidate, e.EditValue.ToString(), fieldtag.MandatoryField, ref s_disp, "Get");
                if (s_res != "OK")
                {
                    cUserMessage.ShowMessage(s_res);
                    // On a failed lookup the message is shown and both value and text are cleared,
                    // so an invalid code is not kept in the field.
                    this.EditValue = null;
                    e.DisplayText = null;
                }
                else
                {
                    e.DisplayText = s_disp;
                }
            }
        }
             
        public void SetDisplayValue()
        {
        }
  
        private void cJTLookUpEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Value changes made while the item is rebuilding or resetting its list are not
            // reported to jtcombochanged.
            if (jtcombochanged != null && !thisrepository.ListUpdating)
            {
                jtcombochanged(this, e);
            }
        }

        private void cJTLookUpEdit_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete or Backspace clears the whole value, not one character, because the field
            // only holds a code picked from the list.
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                EditValue = null;

            if (cFunctionKeys.IsFunctionKey(e.KeyCode))
            {
                // Function keys go to the shared cFunctionKeys handler, and the key counts as
                // handled only when that handler reports it acted.
                if (cFunctionKeys.JTControlKeys(e.KeyCode, (System.Windows.Forms.Control)sender))
                    e.Handled = true;
            }
        }

        private void ToolTipController_BeforeShow(object sender, DevExpress.Utils.ToolTipControllerShowEventArgs e)
        {
            if (!cStartData.ShowToolTip)  e.Show = false;
        }

        public void ToolTipTxt(string TipText, bool b_DB)
        {
            // With b_DB true the text is used as given; otherwise it is treated as a message key
            // and looked up in the application texts.
            if (b_DB)
            {
                ToolTip = TipText;
            }
            else
            {
                ToolTip = cJTApplicationText.GetUserMessage(TipText);
            }
        }

        public void SetObjId(string s_objid)
        {
            // The id is kept here for display-text checks and also passed to the item, which
            // reloads its list when the id changes.
            s_ctlobjid = s_objid;
            thisrepository.SetObjId(s_objid);
        }

        public void SetDataSet(System.Data.DataSet ds)
        {
            thisrepository.SetDataSet(ds);
        }

        public void UpdateData(string s_newobj)
        {
            thisrepository.UpdateData(s_newobj);
        }
        public event EventHandler jtcombochanged;
    }
}
