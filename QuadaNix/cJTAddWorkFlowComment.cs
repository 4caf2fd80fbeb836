/*
 * Shows a dialog where the user can mark one workflow box as done and edit its comment, for the
 * t272workflow_data row keyed by workflow id and box number. The constructor lays out the controls
 * below a button the caller passes in and loads the stored status, comment, changer and change
 * date. It hooks the comment's change handler only after that load. Both change handlers set
 * b_datachanged, which btn_ok_Click reads to decide whether to write anything. On OK it runs one
 * update, which sets status to 'O' only when the row was not already at that status, and the
 * dialog closes with OK unless an exception is raised.
 */
using System;
using System.Windows;
using System.Resources;
using System.Linq;
using System.Web;
using System.Xml.Serialization;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using FDVLib;
using DevExpress.XtraNavBar;
using DevExpress.Utils.Menu;

using DevExpress.XtraBars;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
    public class cJTAddWorkFlowComment : cJTRibbonFormWindow
    {
        /// <summary>
        /// Connection handed in by the caller, kept so btn_ok_Click runs its update on the same
        /// handler the data was read from.
        /// </summary>
        private CommonLibraries.DatabaseManager.DatabaseHandler activeconn;

        private string s_workflow_id;
        private string s_boxid;

        /// <summary>
        /// Status read from the stored row; it stays empty when no row matches, and it decides in
        /// btn_ok_Click whether the update also sets status.
        /// </summary>
        private string s_instatus = "";
        private string s_endret_av = "";
        private string s_endret_dato = "";
        private string s_merk = "";
        /// <summary>
        /// Set by either change handler; when it is false at OK, no update is run and the dialog
        /// still closes with OK.
        /// </summary>
        private bool b_datachanged;

        cJTPanelControl pan_names;

        private DevExpress.XtraEditors.CheckEdit utf;
        private DevExpress.XtraEditors.MemoEdit memo;


        /// <summary>
        /// The caller's button is moved into this form's panel at the top, and every other control
        /// is placed relative to i_ypos. If loading throws, the message is shown and the
        /// constructor returns with the layout only partly built.
        /// </summary>
        public cJTAddWorkFlowComment(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_wfid, string s_bid, string s_boxtext, DevExpress.XtraEditors.SimpleButton btn)
        {
            cJTLabel lbl_workflow;

            cJTTextEdit de_dato;
            cJTTextEdit de_tid;

            cJTLabel lbl_tid;

            cJTLabel lbl_memo;
            cJTButton btn_ok;
            cJTButton btn_cancel;
            string s_result = "OK";

            try
            {
                s_workflow_id = s_wfid;
                s_boxid = s_bid;
                this.activeconn = conn;

                InitializeRibbonForm("LOVSTD");

                pan_names = new cJTPanelControl();
                pan_names.Dock = DockStyle.Fill;
                this.Controls.Add(pan_names);

                btn.Location = new System.Drawing.Point(10, 10);
                pan_names.Controls.Add(btn);
                // Vertical offset for everything below the button; a 23-pixel-high button gives
                // 33, so the first label lands at y 63.
                int i_ypos = btn.Height + 10;

                lbl_workflow = new cJTLabel();
                lbl_workflow.Location = new System.Drawing.Point(10, 30+i_ypos);
                lbl_workflow.Width = 120;
                lbl_workflow.Text = cJTApplicationText.GetUserMessage("WORKFLOWPERFORMED") + ":";
                pan_names.Controls.Add(lbl_workflow);

                lbl_tid = new cJTLabel();
                lbl_tid.Location = new System.Drawing.Point(10, 60 + i_ypos);
                lbl_tid.Width = 120;
                lbl_tid.Text = cJTApplicationText.GetUserMessage("CHANGED") + ":";
                pan_names.Controls.Add(lbl_tid);

                de_dato = new cJTTextEdit();
                de_dato.Location = new System.Drawing.Point(140, 60 + i_ypos);
                de_dato.Width = 80;
                de_dato.Properties.ReadOnly = true;
                pan_names.Controls.Add(de_dato);

                de_tid = new cJTTextEdit();
                de_tid.Location = new System.Drawing.Point(220, 60 + i_ypos);
                de_tid.Width = 80;
                de_tid.Properties.ReadOnly = true;
                pan_names.Controls.Add(de_tid);

                utf = new DevExpress.XtraEditors.CheckEdit();
                utf.Text = "";
                utf.Location = new System.Drawing.Point(140, 30 + i_ypos);
                utf.CheckedChanged += new System.EventHandler(this.utf_CheckedChanged);
                pan_names.Controls.Add(utf);


                lbl_memo = new cJTLabel();
                lbl_memo.Location = new System.Drawing.Point(10, 90 + i_ypos);
                lbl_memo.Width = 330;
                lbl_memo.Text = cJTApplicationText.GetUserMessage("REPCOMMENT");
                pan_names.Controls.Add(lbl_memo);

                memo = new DevExpress.XtraEditors.MemoEdit();
                memo.Location = new System.Drawing.Point(10, 110 + i_ypos);
                memo.Size = new System.Drawing.Size(400, 200);
                pan_names.Controls.Add(memo);

                DataSet dsdata = new System.Data.DataSet();
                // Single quotes are doubled so each id stays inside its SQL string literal, and a
                // null id is read as an empty string.
                s_result = conn.GetDataSet(dsdata, "t272workflow_data", "select status, merknad, endret_av, endret_dato from t272workflow_data where workflow_id = '" + (s_wfid ?? "").Replace("'", "''") + "' and nr = '" + (s_bid ?? "").Replace("'", "''") + "'");
                if (s_result != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_result);
                }

                // With no matching row the fields stay empty and the status stays blank, so OK
                // with the done box checked will run the update that sets status to "O".
                if (dsdata.Tables[0].Rows.Count > 0)
                {
                    s_instatus = dsdata.Tables[0].Rows[0]["status"].ToString();
                    if (s_instatus == "O")
                    {
                        // A box already at status 'O' cannot be unchecked, so OK can only rewrite
                        // its comment.
                        utf.Properties.ReadOnly = true;
                        utf.Checked = true;
                        // Setting Checked just above raised CheckedChanged, which set the flag;
                        // clearing it here keeps a stored 'O' status from counting as a change.
                        b_datachanged = false;
                    }

                    memo.EditValue = dsdata.Tables[0].Rows[0]["merknad"].ToString();
                    // The first read-only box gets the changer's name and the second the change
                    // date, which is formatted as a short date only when the column is not empty.
                    de_dato.EditValue = dsdata.Tables[0].Rows[0]["endret_av"].ToString();

                    if (dsdata.Tables[0].Rows[0]["endret_dato"].ToString().Length > 0)
                    {
                        de_tid.EditValue = Convert.ToDateTime(dsdata.Tables[0].Rows[0]["endret_dato"]).ToShortDateString();

                    }

                }

                btn_ok = new cJTButton();
                btn_ok.Text = cJTApplicationText.GetUserMessage("OK");
                btn_ok.Size = new System.Drawing.Size(80, 25);
                btn_ok.Location = new System.Drawing.Point(100, 330 + i_ypos);
                btn_ok.Click += new System.EventHandler(this.btn_ok_Click);

                btn_cancel = new cJTButton();
                btn_cancel.Text = cJTApplicationText.GetUserMessage("CANCEL");
                btn_cancel.Size = new System.Drawing.Size(80, 25);
                btn_cancel.Location = new System.Drawing.Point(300, 330 + i_ypos);
                btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
                pan_names.Controls.Add(btn_cancel);
                pan_names.Controls.Add(btn_ok);

                // The change handler is attached after the stored comment is loaded, so filling
                // the memo does not count as a user change.
                memo.EditValueChanged += new EventHandler(memo_EditValueChanged);

                // The form height grows with the caller's button so the OK and Cancel row, placed
                // at 330 plus the offset, stays inside.
                this.Size = new System.Drawing.Size(600, 450 + i_ypos);
                this.StartPosition = FormStartPosition.CenterParent;

                this.AddRibbon();

            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }

        /// <summary>
        /// Any toggle counts as a change, even one that returns the box to its loaded state.
        /// </summary>
        private void utf_CheckedChanged(object sender, EventArgs e)
        {
            b_datachanged = true;
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Builds one update keyed by workflow id and box number that stamps the current user and
        /// the database sysdate. A failed update shows the database message and leaves the dialog
        /// open, so the user can retry or cancel.
        /// </summary>
        private void btn_ok_Click(object sender, EventArgs e)
        {
            string s_result = "OK";

            try
            {
                if (b_datachanged)
                {
                    string s_sql = "";
                    // EditValue is null when the memo was never filled and not edited, which makes
                    // ToString throw; that exception is shown and the dialog stays open.
                    string s_memo = memo.EditValue.ToString().Replace("'", "''");
                    // cStartData.JTUser is the value recorded as endret_av.
                    string s_user = Convert.ToString(cStartData.JTUser).Replace("'", "''");
                    string s_wfid = (s_workflow_id ?? "").Replace("'", "''");
                    string s_bid = (s_boxid ?? "").Replace("'", "''");

                    // Status becomes 'O' only when the stored status is not 'O' and the box is
                    // checked; unchecking never writes a status back.
                    if (s_instatus != "O" && utf.Checked)
                    {
                        s_sql = "update t272workflow_data set status = 'O', merknad = '" + s_memo + "', endret_av = '" + s_user +
                                "', endret_dato = sysdate where workflow_id = '" + s_wfid + "' and nr = '" + s_bid + "'";

                    }
                    else
                    {
                        s_sql = "update t272workflow_data set merknad = '" + s_memo + "', endret_av = '" + s_user +
                                "', endret_dato = sysdate where workflow_id = '" + s_wfid + "' and nr = '" + s_bid + "'";
                    }

                    activeconn.NewNonQueryCommand(s_sql);

                    // Receives the affected row count, which is not checked, so an update that
                    // matches no row still ends with OK.
                    int i_rows = -1;

                    s_result = activeconn.ExecuteNonQuerySQL(ref i_rows);
                    if (s_result != "OK")
                    {
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_result);
                    }
                }

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }

        }

        void memo_EditValueChanged(object sender, EventArgs e)
        {
            b_datachanged = true;
        }
    }
}
