using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using JTLib;

namespace SeldaNex
{
    /// <summary>
    /// Dialog that lets the user pick the control type of a job specification (1-8), or "A" to
    /// make it an advanced specification. It opens on the spec's current choice: "A" when the
    /// category is ADVANCED, otherwise the current type.
    /// </summary>
    public class ChooseControlType : DevExpress.XtraEditors.XtraForm
    {
        private RadioGroup rgr_type;

        public ChooseControlType(string s_type, string s_category)
        {
            StartPosition = FormStartPosition.Manual;
            // Same placement as the other dialogs: offset from the mouse pointer.
            Location = new Point(Cursor.Position.X - 100, Cursor.Position.Y - 40);
            ClientSize = new Size(260, 300);
            ShowIcon = false;
            MinimizeBox = false;
            MaximizeBox = false;
            Text = cJTApplicationText.GetUserMessage("CONTRTYPE");

            rgr_type = new RadioGroup();
            for (int i = 1; i <= 8; i++)
            {
                rgr_type.Properties.Items.Add(new RadioGroupItem(i.ToString(), JTLib.cFunctions.JobControlType(i.ToString())));
            }
            string s_adv = cJTApplicationText.GetUserMessage("ADVANCED");
            rgr_type.Properties.Items.Add(new RadioGroupItem("A", s_adv.Length > 0 ? s_adv : "ADVANCED"));
            rgr_type.Dock = DockStyle.Fill;
            rgr_type.EditValue = s_category == "ADVANCED" ? "A" : s_type;
            Controls.Add(rgr_type);

            PanelControl pnl_btn = new PanelControl();
            pnl_btn.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Skin;
            pnl_btn.Dock = DockStyle.Bottom;
            pnl_btn.Height = 45;
            SimpleButton Btn_Ok = new SimpleButton();
            Btn_Ok.Size = new Size(60, 25);
            Btn_Ok.Location = new Point(55, 10);
            Btn_Ok.Text = cJTApplicationText.GetUserMessage("OK");
            Btn_Ok.DialogResult = DialogResult.OK;
            pnl_btn.Controls.Add(Btn_Ok);
            SimpleButton Btn_cancel = new SimpleButton();
            Btn_cancel.Size = new Size(60, 25);
            Btn_cancel.Location = new Point(135, 10);
            Btn_cancel.Text = cJTApplicationText.GetUserMessage("CANCEL");
            Btn_cancel.DialogResult = DialogResult.Cancel;
            pnl_btn.Controls.Add(Btn_cancel);
            Controls.Add(pnl_btn);
            AcceptButton = Btn_Ok;
            CancelButton = Btn_cancel;
        }

        /// <summary>
        /// The chosen type, "1" to "8" or "A"; empty when nothing is chosen.
        /// </summary>
        public string ControlType
        {
            get { return rgr_type.EditValue == null ? "" : rgr_type.EditValue.ToString(); }
        }
    }
}
