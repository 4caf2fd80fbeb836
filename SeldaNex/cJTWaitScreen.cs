using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SeldaNex
{
    /// <summary>
    /// The older windows' wait screen: a small window without a frame, in the middle of the
    /// screen, that shows a text while a long job runs (saving documents, a search in the
    /// background). ShowCancelButton adds a button that raises jtcancel; the caller then stops
    /// its job and closes the screen (a modal screen through its DialogResult).
    /// </summary>
    public class cJTWaitScreen : XtraForm
    {
        public event EventHandler jtcancel;

        private LabelControl lbl_text;
        private SimpleButton btn_cancel;

        public cJTWaitScreen(string s_text)
        {
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(360, 80);

            this.lbl_text = new LabelControl();
            this.lbl_text.Name = "lbl_text";
            this.lbl_text.AutoSize = false;
            this.lbl_text.Location = new Point(10, 10);
            this.lbl_text.Size = new Size(340, 30);
            this.lbl_text.Text = s_text;
            this.Controls.Add(this.lbl_text);

            this.btn_cancel = new SimpleButton();
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Location = new Point(270, 46);
            this.btn_cancel.Size = new Size(80, 24);
            this.btn_cancel.Visible = false;
            this.btn_cancel.Click += new EventHandler(btn_cancel_Click);
            this.Controls.Add(this.btn_cancel);
        }

        /// <summary>Shows the cancel button with the given caption.</summary>
        public void ShowCancelButton(string s_caption)
        {
            this.btn_cancel.Text = s_caption;
            this.btn_cancel.Visible = true;
        }

        /// <summary>Paints the text now, while the job keeps the window thread busy.</summary>
        public void RefreshText()
        {
            this.lbl_text.Refresh();
            this.Refresh();
        }

        public void RefreshText(string s_text)
        {
            this.lbl_text.Text = s_text;
            RefreshText();
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            if (jtcancel != null)
            {
                jtcancel(this, e);
            }
        }
    }
}
