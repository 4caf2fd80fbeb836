/*
 * Shows a modal dialog where the user enters a code and name for a new object in the category
 * given to the constructor, and checks the code before accepting it. GetNewObjectData builds the
 * window, finds its OK and cancel buttons and two text editors by control name, wires the buttons
 * to btn_Click and btn2_Click, then shows the window modally. btn_Click ends the dialog with OK
 * only for a non-empty code of at most 10 characters that the database does not already hold for
 * the category. Otherwise it shows a message and the dialog stays open.
 */
using DevExpress.XtraLayout.Utils;
using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using System;
using System.Windows.Forms;

namespace SeldaNex
{
	public class CreateNewObject
	{
		/// <summary>
		/// Holds the window only while GetNewObjectData runs, so the click handlers can set its
		/// DialogResult.
		/// </summary>
		private cObjectWindow obj_form;

		private string s_newcode;

		private string s_newname;

		private string s_cat;

		private cJTTextEdit newcode;

		private cJTTextEdit newname;

		private cDBConn activeconn;

		public string NewCode
		{
			get
			{
				return this.s_newcode;
			}
		}
        
		public string NewName
		{
			get
			{
				return this.s_newname;
			}
		}

		/// <summary>
		/// Returns true only after an OK close with both editors found; otherwise NewCode and
		/// NewName keep their earlier values.
		/// </summary>
		public bool GetNewObjectData()
		{
			bool result = false;
			this.obj_form = new cObjectWindow(this.activeconn, "0", "STATIC", "NYOBJEKT", "New");
			this.obj_form.Text = cJTApplicationText.GetUserMessage("NEWOBJECT" + this.s_cat);
			if (this.obj_form != null)
			{
				cJTButton okButton = (cJTButton)((cStaticForm)this.obj_form.ObjectForm).GetControl("OKBTN");
				cJTButton cancelButton = (cJTButton)((cStaticForm)this.obj_form.ObjectForm).GetControl("CANCELBTN");
				this.newcode = (cJTTextEdit)((cStaticForm)this.obj_form.ObjectForm).GetControl("NYKODE");
				this.newname = (cJTTextEdit)((cStaticForm)this.obj_form.ObjectForm).GetControl("NYNAVN");
				if (okButton != null)
				{
					okButton.Click += new EventHandler(this.btn_Click);
				}
				if (cancelButton != null)
				{
					cancelButton.Click += new EventHandler(this.btn2_Click);
				}
				if (this.obj_form.ShowDialog() == DialogResult.OK)
				{
					if (this.newcode != null && this.newname != null)
					{
						this.s_newcode = this.newcode.EditValue.ToString();
						this.s_newname = this.newname.EditValue.ToString();
						result = true;
					}
				}
				this.obj_form.Dispose();
				this.obj_form = null;
			}
			return result;
		}

		private void btn_Click(object sender, EventArgs e)
		{
			// A field that was never set is treated as having no code.
			if (this.newcode.EditValue != null && this.newcode.EditValue.ToString().Length > 0)
			{
				if (this.newcode.EditValue.ToString().Length > 10)
				{
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("TOLONGCODE"));
				}
				else
				{
					// A code reaching here has 1 to 10 characters. The lookup returns "NotFound"
					// for a free code, and any other text is appended to the CODEEXISTS message.
					string text = cObject.CheckCodeExists(this.activeconn, this.s_cat, this.newcode.EditValue.ToString());
					if (text != "NotFound")
					{
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CODEEXISTS") + " - " + text);
					}
					else
					{
						this.obj_form.DialogResult = DialogResult.OK;
					}
				}
			}
			else
			{
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTCODE"));
			}
		}
        
		private void btn2_Click(object sender, EventArgs e)
		{
			this.obj_form.DialogResult = DialogResult.Cancel;
		}
        
		public CreateNewObject(cDBConn conn, string s_c)
		{
			this.activeconn = conn;
			this.s_cat = s_c;
		}
	}
}
