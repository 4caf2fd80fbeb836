/*
 * Extends the DevExpress date editor with a mandatory flag, rule-based date validation and a
 * switch that can hide its tooltips. The constructor connects Validating to Validate, which sets
 * ErrorText and returns either "OK" or that message. The validation rule comes from a cControl
 * stored in Tag. For ASKDATEFUT, the user's yes/no answer is cached per date in two fields so that
 * the question is not repeated on every validation.
 */
using System;
using JTUserMessage;
using JTLib;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace SeldaNex
{
	/// <summary>
	/// MELNOTIX udvidelse af DateEdit
	/// </summary>
	public class cJTDateEdit : DevExpress.XtraEditors.DateEdit
	{
		bool b_mand = false;
		/// <summary>
		/// Last answer to the future-date question. "Null" means it has not been asked yet, and
		/// d_ask holds the date the answer was given for.
		/// </summary>
		string s_ask = "Null";
		DateTime d_ask = DateTime.MinValue;

		public bool Mandatory
		{
			get
			{
				return b_mand;
			}
			set
			{
				b_mand = value;
			}
		}

		/// <summary>
		/// The mandatory-empty check wins. Tag rules run only when it did not fire and a value
		/// exists.
		/// </summary>
		public string Validate()
		{
			string s_ret = "OK";

			if (b_mand && ((this.EditValue == null) || (((this.EditValue).ToString()).Length == 0)))
			{ // Mandatory..
				this.ErrorText = cJTApplicationText.GetUserMessage("MISSINGDATE2");
				s_ret = this.ErrorText;
			}
			else if (this.Tag != null)
			{
				cControl jtCtl = (cControl)this.Tag;
				if ((jtCtl.ControlValidateType != null) && (jtCtl.ControlValidateType.Length > 0))
				{
					if (this.EditValue != null)
					{ // Only validate if a date is entered
						if (jtCtl.ControlValidateType == "DATENOTFUT")
						{
							if (this.DateTime.Date > DateTime.Now.Date)
							{
								this.ErrorText = cJTApplicationText.GetUserMessage("DATENOTFUT");
								s_ret = this.ErrorText;
							}
						}
						else if (jtCtl.ControlValidateType == "ASKDATEFUT")
						{
							if (this.DateTime.Date > DateTime.Now.Date)
							{
								// Asks again only when no answer is cached or the date has
								// changed. For example, answering Yes for a date keeps that date
								// accepted on later validations until another date is entered.
								if ((s_ask == "Null") || (d_ask != this.DateTime.Date))
								{
									s_ask = JTUserMessage.cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKDATEFUT"), cStartData.JTAppMainName);
									d_ask = this.DateTime.Date;
								}
								if (s_ask == "Yes")
								{ // Ok, men kun denne gang...
								}
								else
								{
									this.ErrorText = cJTApplicationText.GetUserMessage("DATENOTFUT");
									s_ret = this.ErrorText;
								}
							}
						}
					}
				}
			}
			return s_ret;
		}

		public cJTDateEdit() : base()
		{
			this.ToolTipController = new DevExpress.Utils.ToolTipController();
			this.ToolTipController.BeforeShow += new DevExpress.Utils.ToolTipControllerBeforeShowEventHandler(ToolTipController_BeforeShow);
			this.Validating += new System.ComponentModel.CancelEventHandler(this.cJTDateEdit_Validating);
		}

		/// <summary>
		/// Only sets ErrorText through Validate. The returned text is not used to set e.Cancel.
		/// </summary>
		private void cJTDateEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Validate();
		}
		
		private void ToolTipController_BeforeShow(object sender, ToolTipControllerShowEventArgs e)
		{
			if (!cStartData.ShowToolTip)
			{
				e.Show = false;
			}
		}

		public void ToolTipTxt(string TipText, bool b_DB)
		{
			if (b_DB)
			{
				this.ToolTip = TipText;
			}
			else
			{
				this.ToolTip = cJTApplicationText.GetUserMessage(TipText);
			}
		}

	}
}
