/*
 * Text editor whose Validate first enforces the mandatory flag. Then, if its Tag holds a cControl
 * with a validate type, it hands the value to cObject.ValidateField and shows the returned message
 * as ErrorText. It also routes function keys, honours the global tooltip switch, and has a
 * jtvalidate event raised by ValidateTextBoxValue.
 */
using System;

using DevExpress.Utils;

using JTLib;
using WELDEBEX;

using JTDBConn;

using System.Windows.Forms;
using QuadaNix;

namespace SeldaNex
{
    /// <summary>
    /// Summary description for cJTTextEdit.
    /// </summary>
    public class cJTTextEdit : DevExpress.XtraEditors.TextEdit , iJTTextEdits
    {

        #region property Mandatory
        bool b_mand = false;

        public bool Mandatory
        {
            get { return b_mand; }
            set { b_mand = value; }
        }

        #endregion
        /// <summary>
        /// Hidden fields skip the mandatory check. A missing value returns MISSINGVALUE before any
        /// field validation. A null EditValue that is not mandatory returns "OK" without calling
        /// ValidateField.
        /// </summary>
        public string Validate(cDBConn conn, string s_event, string s_objid)
        {
            if (this.Visible  && b_mand)
                if (this.EditValue == null)
                {
                    this.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE"); ;
                    return this.ErrorText;
                }
                else
                    if (this.EditValue.ToString().Length == 0)
                    {
                        this.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE"); ;
                        return this.ErrorText;
                    }
            string s_displ_value = "";
            string validatemsg = "OK";
            // Without a Tag, only the mandatory check applies.
            if (this.Tag != null)
            {
                // Tag must be a cControl of either version (QuadaNix's panels give FDVLib's),
                // otherwise this cast throws.
                JTLib.cControl jt_ctl = this.Tag as JTLib.cControl ?? (FDVLib.cControl)this.Tag;
                if (jt_ctl.ControlValidateType != null)
                    if (jt_ctl.ControlValidateType.Length > 0)
                    {
                        if (this.EditValue != null)
                        {
                            string val = this.EditValue.ToString();
                            // For "DSP" with an object id, the id is validated instead of the
                            // typed text. The display value that ValidateField fills in then
                            // becomes the new EditValue.
                            if (jt_ctl.ControlValidateType == "DSP")
                                // Oppbygging av dspfield skal ikke benyttes
                                if (s_objid != null)
                                    val = s_objid;

                            cObject jtobj = new cObject(conn);
                            validatemsg = jtobj.ValidateField(s_objid, jt_ctl.ControlValidateType, jt_ctl.ControlValidate,
                                val , jt_ctl.MandatoryField, ref s_displ_value , s_event);

                            if (jt_ctl.ControlValidateType == "DSP")
                                if (s_objid != null)
                                    this.EditValue = s_displ_value;
                            // Example: an "INTEGER" field holding "" is validated with "" and is
                            // then set to DBNull.
                            if (jt_ctl.ControlValidateType == "INTEGER" || jt_ctl.ControlValidateType == "DOUBLE")
                                // empty string is not a valid number
                                if (val == "")
                                    this.EditValue = System.DBNull.Value;
                        }
                    }

            }
            // Any result other than exactly "OK" is treated as an error message.
            if (validatemsg == "OK")
                this.ErrorText = "";
            else
                this.ErrorText = validatemsg;
            return validatemsg;
        }




        #region code that belongs in all CJT controls.
        public cJTTextEdit()
        {


            KeyDown += new KeyEventHandler(cJTTextBox_KeyDown);
            ToolTipController = new ToolTipController();
            ToolTipController.BeforeShow += new DevExpress.Utils.ToolTipControllerBeforeShowEventHandler(ToolTipController_BeforeShow);


        }

        /// <summary>
        /// Hides every tooltip of this control while the global ShowToolTip setting is off.
        /// </summary>
        private void ToolTipController_BeforeShow(object sender, DevExpress.Utils.ToolTipControllerShowEventArgs e)
        {
            if (!cStartData.ShowToolTip)
                e.Show = false;
        }
        /// <summary>
        /// When b_DB is true, TipText is set as given; when false, it is looked up as a message
        /// key.
        /// </summary>
        public void ToolTipTxt(string TipText, bool b_DB)
        {
            if (b_DB)
                ToolTip = TipText;
            else
                ToolTip = cJTApplicationText.GetUserMessage(TipText);
        }

        EventHandler m_jtvalidate;
        /// <summary>
        /// Raises jtvalidate with a cJTEventArgs holding s_event; it does nothing when there are no
        /// subscribers.
        /// </summary>
        public void ValidateTextBoxValue(string s_event)
        {
            if (m_jtvalidate != null)
                m_jtvalidate(this, new cJTEventArgs(s_event));
        }

        public event EventHandler jtvalidate
        {
            // Each accessor loops until Interlocked.CompareExchange succeeds, so concurrent add
            // and remove calls cannot lose a handler.
            add
            {
                EventHandler handler = m_jtvalidate;
                EventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    EventHandler handler2 = (EventHandler)System.Delegate.Combine(eventHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref m_jtvalidate, handler2, eventHandler);
                }
                while ((object)handler != (object)eventHandler);
            }
            remove
            {
                EventHandler handler = m_jtvalidate;
                EventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    EventHandler handler2 = (EventHandler)System.Delegate.Remove(eventHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref m_jtvalidate, handler2, eventHandler);
                }
                while ((object)handler != (object)eventHandler);
            }
        }



        /// <summary>
        /// Function keys go to cFunctionKeys.JTControlKeys together with this control. A true
        /// result marks the key handled, so the editor does not process it further.
        /// </summary>
        private void cJTTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (cFunctionKeys.IsFunctionKey(e.KeyCode))
            {
                if (cFunctionKeys.JTControlKeys(e.KeyCode, (Control)sender))
                    e.Handled = true;
            }
        }
        #endregion     

    }
}
