using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using JTDBConn;
using JTLib;

namespace SeldaNex
{
	/// <summary>
	/// Dialog to record a comment and a done mark on one workflow step, identified by workflow_id
	/// and nr.
	/// </summary>
	public class cJTAddWorkFlowComment:cJTRibbonFormWindow
	{
		private cDBConn activeconn;

		private cJTPanelControl pan_names;
		string s_instatus="";
		string s_endret_av = "";
		string s_endret_dato = "";
		string s_merk = "";

		bool b_datachanged = false;

		string s_workflow_id;
		string s_boxid;

		DevExpress.XtraEditors.CheckEdit utf;
		DevExpress.XtraEditors.MemoEdit memo;

		/// <summary>
		/// The caller's button is moved into this dialog, and every other control is placed below
		/// it using i_top. An exception here is shown, and the form can open partly built or
		/// with empty fields.
		/// </summary>
		public cJTAddWorkFlowComment(cDBConn conn, string s_wfid, string s_bid, string s_boxtext,DevExpress.XtraEditors.SimpleButton btn)
		{
			string s_retval = "OK";
			try
			{
				s_workflow_id = s_wfid;
				s_boxid = s_bid;
				this.activeconn = conn;

				this.InitializeRibbonForm("LOVSTD");

				pan_names = new cJTPanelControl();
				pan_names.Dock = DockStyle.Fill;
				this.Controls.Add(pan_names);

				btn.Location = new System.Drawing.Point(10, 10);
				pan_names.Controls.Add(btn);
				int i_top = btn.Height + 10;

				cJTLabel lbl_performed1 = new cJTLabel();
				lbl_performed1.Location = new System.Drawing.Point(10, 30 + i_top);
				lbl_performed1.Width = 120;
                lbl_performed1.Text = cJTApplicationText.GetUserMessage("WORKFLOWPERFORMED") + ":";
				pan_names.Controls.Add(lbl_performed1);

				cJTLabel lbl_performed2 = new cJTLabel();
				lbl_performed2.Location = new System.Drawing.Point(10, 60 + i_top);
				lbl_performed2.Width = 120;
                lbl_performed2.Text = cJTApplicationText.GetUserMessage("CHANGED")+":" ;
				pan_names.Controls.Add(lbl_performed2);

				cJTTextEdit txb_performed2name = new cJTTextEdit();
				txb_performed2name.Location = new System.Drawing.Point(140, 60 + i_top);
				txb_performed2name.Width = 80;
				txb_performed2name.Properties.ReadOnly = true;
				pan_names.Controls.Add(txb_performed2name);

				cJTTextEdit txb_performed2date = new cJTTextEdit();
				txb_performed2date.Location = new System.Drawing.Point(220, 60 + i_top);
				txb_performed2date.Width = 80;
				txb_performed2date.Properties.ReadOnly = true;
				pan_names.Controls.Add(txb_performed2date);

				utf = new DevExpress.XtraEditors.CheckEdit();
				utf.Text = "";
				utf.Location = new System.Drawing.Point(140, 30 + i_top);
				utf.CheckedChanged += new EventHandler(utf_CheckedChanged);
				pan_names.Controls.Add(utf);

				cJTLabel lbl_memo = new cJTLabel();
				lbl_memo.Location = new System.Drawing.Point(10, 90 + i_top);
				lbl_memo.Width = 330;
                lbl_memo.Text = cJTApplicationText.GetUserMessage("REPCOMMENT");
				pan_names.Controls.Add(lbl_memo);


				memo = new DevExpress.XtraEditors.MemoEdit();
				memo.Location = new System.Drawing.Point(10,110+i_top);
				memo.Size = new System.Drawing.Size(400, 200);
				pan_names.Controls.Add(memo);


				DataSet ds_wf = new DataSet();
				// Both ids go through NumericId before they are put into the SQL. A value that is
				// not a number throws, and that exception is caught and shown below.
				s_retval = activeconn.GetDataSet(ref ds_wf, "t272workflow_data", "select status, merknad, endret_av, endret_dato from t272workflow_data where workflow_id = " + NumericId(s_workflow_id) + " and nr = " + NumericId(s_boxid));

				if (s_retval != "OK")
				{
					throw new cDBException(s_retval);
				}

				if (ds_wf.Tables[0].Rows.Count > 0)
				{
					s_instatus = ds_wf.Tables[0].Rows[0]["status"].ToString();
					// Status "O" means the step is already marked done. The box is locked as
					// checked so the mark cannot be removed here.
					if (s_instatus == "O")
					{
						utf.Properties.ReadOnly = true;
						// Setting Checked raises CheckedChanged, so b_datachanged is set during
						// loading. It is cleared again afterwards so that OK does not rewrite the
						// comment when nothing was edited.
						utf.Checked = true;
						b_datachanged = false;
					}
					memo.EditValue = ds_wf.Tables[0].Rows[0]["merknad"].ToString();
					txb_performed2name.EditValue= ds_wf.Tables[0].Rows[0]["endret_av"].ToString();
					// The date is only parsed when the column has text, so a null endret_dato
					// leaves the field empty.
					if (ds_wf.Tables[0].Rows[0]["endret_dato"].ToString().Length>0)
					{
						txb_performed2date.EditValue = Convert.ToDateTime(ds_wf.Tables[0].Rows[0]["endret_dato"]).ToShortDateString();
					}
				}

				cJTButton btn_ok = new cJTButton();
                btn_ok.Text = cJTApplicationText.GetUserMessage("OK");
				btn_ok.Size = new System.Drawing.Size(80, 25);
				btn_ok.Location = new System.Drawing.Point(100, 330 + i_top);
				btn_ok.Click += new EventHandler(btn_ok_Click);

				cJTButton btn_cancel = new cJTButton();
                btn_cancel.Text = cJTApplicationText.GetUserMessage("CANCEL");
				btn_cancel.Size = new System.Drawing.Size(80, 25);
				btn_cancel.Location = new System.Drawing.Point(300, 330 + i_top);
				btn_cancel.Click += new EventHandler(btn_cancel_Click);
				pan_names.Controls.Add(btn_cancel);
				
				pan_names.Controls.Add(btn_ok);

				// This handler is attached after the comment is loaded, so loading the text does
				// not mark the form as changed.
				memo.EditValueChanged += new EventHandler(memo_EditValueChanged);

				this.Size = new System.Drawing.Size(600, 450 + i_top);
				this.StartPosition = FormStartPosition.CenterParent;

				this.AddRibbon();
			}
			catch (cDBException ex)
			{
				JTUserMessage.cUserMessage.ShowMessage(ex.JTMessage);
			}
			catch (Exception ex)
			{
				JTUserMessage.cUserMessage.ExceptionHandling(ex);
			}
		}

		void utf_CheckedChanged(object sender, EventArgs e)
		{
			b_datachanged = true;
		}

		private void btn_cancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void btn_ok_Click(object sender, EventArgs e)
		{
			string s_retval = "OK";
			try
			{
				// The database is only written when something changed; either way, OK still closes
				// the dialog.
				if (b_datachanged)
				{
					string s_SQL = "";
					// Single quotes are doubled so the text stays inside the SQL string literal.
					// If memo.EditValue is null this line throws, the exception is shown, and the
					// dialog stays open.
					string s_memo = memo.EditValue.ToString().Replace("'", "''");
					string s_user = ("" + cStartData.JTUser).Replace("'", "''");
					string s_wfid = NumericId(s_workflow_id);
					string s_nr = NumericId(s_boxid);
					// Status is set to 'O' only when the step is not already done and the done box
					// is checked. Otherwise only the comment, user and date are updated.
					if (s_instatus != "O" && utf.Checked)
					{
						s_SQL = "update t272workflow_data set status = 'O', merknad = '" + s_memo + "', endret_av = '" + s_user + "', endret_dato = sysdate where workflow_id = " + s_wfid + " and nr = " + s_nr ;
					}
					else
					{
						s_SQL = "update t272workflow_data set merknad = '" + s_memo + "', endret_av = '" + s_user + "', endret_dato = sysdate where workflow_id = " + s_wfid + " and nr = " + s_nr;
					}

					activeconn.NewNonQueryCommand(s_SQL);

					int i = -1;

					s_retval = activeconn.ExecuteNonQuerySQL(ref i);

					if (s_retval != "OK")
					{
						throw new cDBException(s_retval);
					}

				}
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (cDBException ex)
			{
				JTUserMessage.cUserMessage.ShowMessage(ex.JTMessage);
			}
			catch (Exception ex)
			{
				JTUserMessage.cUserMessage.ExceptionHandling(ex);
			}
		}

		private void memo_EditValueChanged(object sender, EventArgs e)
		{
			b_datachanged = true;
		}

		/// <summary>
		/// This returns the id as plain invariant digits after parsing it as a long. For example, "
		/// 42" becomes "42", while "4a" throws ArgumentException.
		/// </summary>
		private static string NumericId(string s_id)
		{
			long l_id;
			if (!long.TryParse(s_id, NumberStyles.Integer, CultureInfo.InvariantCulture, out l_id))
			{
				throw new ArgumentException("Not a numeric id: " + s_id);
			}
			return l_id.ToString(CultureInfo.InvariantCulture);
		}
	}
}
