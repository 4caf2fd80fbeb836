/*
 * Builds an always-on-top wait dialog, centered on screen with no title text or window buttons,
 * that shows a message beside an image. The constructor chains pick one of three layouts (small,
 * big, or big with a cancel button) and size the panel, label and form from the two flags. A click
 * on the optional button is passed on to subscribers of jtcancelevent; nothing here closes the
 * form, so callers show and close it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using FDVLib;

namespace ElneRel
{
    public class JTWaitForm : XtraForm
    {
        /// <summary>
        /// Raised with the button as sender, and only when the form was built with b_cancelbtn
        /// true, because no other control is wired to the handler.
        /// </summary>
        public event EventHandler jtcancelevent;

        /// <summary>
        /// Gives the small 256x46 layout with no cancel button.
        /// </summary>
        public JTWaitForm(string s_text)
            : this(s_text, false) { }

        public JTWaitForm(string s_text, bool b_big)
            : this(s_text, b_big, false) { }

        /// <summary>
        /// b_cancelbtn forces the big layout even when b_big is false, because every size check
        /// tests b_big | b_cancelbtn.
        /// </summary>
        public JTWaitForm(string s_text, bool b_big, bool b_cancelbtn)
            : base()
        {
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ControlBox = false;
            this.Icon = WelriLix.cFDVImageRes.GetJTIcon(cStartData.JTFormIcon);
            this.Text = null;
            this.TopMost = true;

            PanelControl pc = new PanelControl();

            pc.Location = new Point(3, 3);

            // Each panel size is 6 pixels smaller than the matching client size, so the panel at
            // (3,3) leaves a 3-pixel margin: for example, a 450x100 panel in a 456x106 client.
            if (b_big | b_cancelbtn)
            {
                if (b_cancelbtn)
                {
                    pc.Size = new Size(450, 0x64);
                }
                else
                {
                    pc.Size = new Size(450, 60);
                }
            }
            else
            {
                pc.Size = new Size(250, 40);
            }

            pc.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;

            LabelControl lb = new LabelControl();

            if (b_big | b_cancelbtn)
            {
                lb.Size = new Size(440, 35);
                lb.Font = new Font("Tahoma", 12f, FontStyle.Bold, GraphicsUnit.Point);
                lb.Location = new Point(10, 12);
            }
            else
            {
                lb.Size = new Size(240, 25);
                lb.Font = new Font("Tahoma", 8f, FontStyle.Bold, GraphicsUnit.Point);
                lb.Location = new Point(10, 2);
            }

            lb.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            lb.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            lb.Appearance.Image = WelriLix.cFDVImageRes.GetJTImage("AppIcon1");
            lb.Text = s_text;

            if (b_cancelbtn)
            {
                DevExpress.XtraEditors.SimpleButton b_cancel = new DevExpress.XtraEditors.SimpleButton();
                b_cancel.Size = new Size(100, 25);
                // The x value 175 centers the 100-wide button in the 450-wide panel, since
                // (450-100)/2 = 175. The y value 55 puts it below the label, which ends at 47.
                b_cancel.Location = new Point(175, 55);
                b_cancel.Text = cJTApplicationText.GetUserMessage("MCancel");
                b_cancel.Click += new EventHandler(cancel_btn_Click);
                pc.Controls.Add(b_cancel);
            }

            pc.Controls.Add(lb);
            this.Controls.Add(pc);

            if (b_big | b_cancelbtn)
            {
                if (b_cancelbtn)
                {
                    this.ClientSize = new Size(456, 106);
                }
                else
                {
                    this.ClientSize = new Size(456, 66);
                }

            }
            else
            {
                this.ClientSize = new Size(256, 46);
            }
        }

        /// <summary>
        /// With no subscriber the click does nothing and the form stays open.
        /// </summary>
        void cancel_btn_Click(object sender, EventArgs e)
        {
            if (jtcancelevent != null)
            {
                jtcancelevent(sender, e);
            }
        }
    }
}
