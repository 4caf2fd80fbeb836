/*
 * A DevExpress date editor that checks its own value when it is validated. It first checks the
 * Mandatory flag, then runs a rule named by the ControlValidateType of the cControl held in Tag. A
 * failure sets ErrorText and returns that message, and success returns "OK". Tooltips follow the
 * global ShowToolTip switch.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using FDVLib;
using FDVUserMessage;
using FDVSQL;
using System.ComponentModel.DataAnnotations;

namespace QuadaNix
{
    public class cJTDateEdit : DateEdit
    {
        private bool b_mand;
        public bool Mandatory
        {
            get { return b_mand; }
            set { b_mand = value; }
        }
        /// <summary>
        /// Returns at the first failing rule. The Tag rules run only when EditValue is not null, so
        /// an empty value passes when Mandatory is off.
        /// </summary>
        public string Validate()
        {
            string s_validate = "OK";
            if (this.b_mand)
            {
                if (this.EditValue == null ||
                        this.EditValue.ToString().Length == 0)
                {
                    this.ErrorText = cJTApplicationText.GetUserMessage("MISSINGDATE2"); //Obligatorisk dato - skal være korrekt udfyldt
                    s_validate = this.ErrorText;
                    return s_validate;
                }
            }
            if (this.Tag != null)
            {
                // The direct cast throws if Tag holds anything other than a cControl.
                cControl jt_ctl = (cControl)(this.Tag);
                if (jt_ctl.ControlValidateType != null && jt_ctl.ControlValidateType.Length > 0 && this.EditValue != null)
                {
                    if (jt_ctl.ControlValidateType == "DATENOTFUT")
                    {
                        if (this.DateTime.Date > DateTime.Now.Date)
                        {
                            this.ErrorText = cJTApplicationText.GetUserMessage("DATENOTFUT"); //Dato må ikke ligge i fremtiden!
                            s_validate = this.ErrorText;
                            return s_validate;
                        }
                    }
                    else if (jt_ctl.ControlValidateType == "ASKDATEFUT")
                    {
                        if (this.DateTime.Date > DateTime.Now.Date)
                        {
                            // The yes/no question is asked once for each future date. The answer
                            // is stored with that date, so validating the same date again reuses
                            // it, and a new date asks again. If the user answers No, later checks
                            // of that date fail without asking until the date changes.
                            if ((s_ask == "Null") || (d_ask != this.DateTime.Date))
                            {
                                s_ask = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKDATEFUT"), cStartData.JTAppMainName);
                                d_ask = this.DateTime.Date;
                            }
                            if (s_ask != "Yes")
                            {
                                this.ErrorText = cJTApplicationText.GetUserMessage("DATENOTFUT"); //Dato må ikke ligge i fremtiden!
                                s_validate = this.ErrorText;
                                return s_validate;

                            }
                        }
                    }
                }
            }
            return s_validate;
        }
        /// <summary>
        /// The stored answer and the date it was given for. "Null" means no question has been asked
        /// yet.
        /// </summary>
        string s_ask = "Null";
        DateTime d_ask = DateTime.MinValue;
        public cJTDateEdit()
        {
		    this.ToolTipController = new ToolTipController();
            this.ToolTipController.BeforeShow += new ToolTipControllerBeforeShowEventHandler(ToolTipController_BeforeShow);
			this.Validating += new System.ComponentModel.CancelEventHandler(cJTDateEdit_Validating);
        }

		/// <summary>
		/// The returned message is dropped and e.Cancel is not set, so focus can still leave, and
		/// the failure shows only through ErrorText.
		/// </summary>
		private void cJTDateEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.Validate();
		}
        private void ToolTipController_BeforeShow(object sender, ToolTipControllerShowEventArgs e)
        {            
            if (!cStartData.ShowToolTip)
                e.Show = false;
        }
        /// <summary>
        /// When b_DB is true, TipText becomes the tooltip as it is. When it is false, TipText is
        /// looked up as a message key.
        /// </summary>
        public void ToolTipTxt(string TipText,bool b_DB)
        {
            if (b_DB)
                /*Teksten er registreret i Databasen og skal opfattes som en pegepind til en userMessage.*/
                this.ToolTip = TipText;
            else
                this.ToolTip = cJTApplicationText.GetUserMessage(TipText);
        }
    }
}
