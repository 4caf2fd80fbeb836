/*
 * A DevExpress CheckEdit whose checked and unchecked edit values can be configured. They are
 * either a pair of one-character codes taken from a constructor string (defaulting to J and N),
 * or, with "NUMBER", -1 for checked and DBNull for unchecked. The string constructor chains to the
 * parameterless one, which sets the J/N defaults and wires a tooltip controller and the
 * EditValueChanged handler. That handler re-derives CheckState from EditValue whenever the value
 * changes. Tooltips are hidden when cStartData.ShowToolTip is false.
 */
using System;
using System.Windows.Forms;
using JTLib;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace SeldaNex
{
	/// <summary>
	/// MELNOTIX udvidelse af CheckEdit - afventer validering
	/// </summary>
	public class cJTCheckEdit : DevExpress.XtraEditors.CheckEdit 
	{
		string checkedvalue;
		string uncheckedvalue;
		bool b_numbervalues = false;

		/// <summary>
		/// s_values is "NUMBER", or a string whose first character is the checked code and second
		/// the unchecked code, as in "JN"; a ';' means the character at index 3 sets the initial
		/// state, so "JN;J" starts checked.
		/// </summary>
		public cJTCheckEdit(string s_values)
			: this()
		{
			this.Properties.AutoHeight = true;
			this.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;

			if (s_values == "NUMBER")
			{
				b_numbervalues = true;
			}
			else
			{
                // A string of one character or fewer keeps J and N as the codes.
                if (s_values.Length > 1)
				{
					checkedvalue = s_values.Substring(0,1);
					uncheckedvalue = s_values.Substring(1,1);
				}
				else
				{ 
					// Default
					checkedvalue = "J";		// checkedvalue/checked should always be capital J
					uncheckedvalue = "N";	// uncheckedvalue should always be capital N
				}
			}
			
			// Traced example: "AB;A" gives checkedvalue A, and index 3 holds A, so the editor
			// starts Checked.
			if (s_values.IndexOf(";") > -1)
			{ // Har yderligere initial initialisering...
				if (s_values.Substring(3, 1) == checkedvalue)
				{ // Checked
					CheckState = CheckState.Checked;
				}
			}
		
			if (!b_numbervalues)
			{
				this.Properties.ValueChecked = checkedvalue;
				this.Properties.ValueUnchecked = uncheckedvalue;			
			}
			else
			{
				// Number mode stores -1 for checked and DBNull for unchecked, which matches the
				// "-1" test in the change handler.
				this.Properties.ValueChecked = -1;
				this.Properties.ValueUnchecked = DBNull.Value;
			}

			this.Properties.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Inactive;
		}

		public cJTCheckEdit() : base()
		{
			this.checkedvalue = "J";
			this.uncheckedvalue = "N";
			this.ToolTipController = new DevExpress.Utils.ToolTipController();
			this.ToolTipController.BeforeShow += new DevExpress.Utils.ToolTipControllerBeforeShowEventHandler(ToolTipController_BeforeShow);
			this.EditValueChanged += new System.EventHandler(this.cJTCheckEdit_EditValueChanged);
	}

		/// <summary>
		/// Any value other than the checked code (or -1 in number mode) or a case-insensitive
		/// "true" counts as unchecked.
		/// </summary>
		private void cJTCheckEdit_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!b_numbervalues)
			{
				if ((this.EditValue.ToString() == checkedvalue)||(this.EditValue.ToString().ToLower()=="true"))
				{
					this.CheckState = CheckState.Checked;
				}
				else
				{
					this.CheckState = CheckState.Unchecked;
				}
			}
			else
			{
				if ((this.EditValue.ToString() == "-1")||(this.EditValue.ToString().ToLower()=="true"))
				{
					this.CheckState = CheckState.Checked;
				}
				else
				{
					this.CheckState = CheckState.Unchecked;
				}
			}
		}
		
		private void ToolTipController_BeforeShow(object sender, ToolTipControllerShowEventArgs e)
		{
			if (!cStartData.ShowToolTip)
			{
				e.Show = false;
			}
		}

		/// <summary>
		/// With b_DB true, TipText is used as given; otherwise it is a key looked up through
		/// GetUserMessage.
		/// </summary>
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
