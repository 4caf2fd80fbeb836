/*
 * Shows a small always-on-top wait dialog, centered on screen, with a bold label and image inside
 * a 3D-bordered panel. The two shorter constructors pass false for the missing flags to the full
 * one. That one picks one of three fixed layouts (small, big, or with a cancel button) and sizes
 * the panel, label and form to match. WaitText changes the message while the form is open.
 * SetNewSize can override the layout afterwards. Clicking the cancel button is passed on through
 * jtcancelevent.
 */
using System;
using FDVLib;
using DevExpress.XtraEditors;
using System.Drawing;

namespace QuadaNix
{
    public class JTWaitForm : XtraForm
    {
        LabelControl lab;
        /// <summary>
        /// Raised only when the form was built with b_cancelbtn true; the sender is the cancel
        /// button, not the form.
        /// </summary>
        public event EventHandler jtcancelevent;

        public string WaitText
        {
            get { return lab.Text; }
            set { lab.Text=value;}
        }

        /// <summary>
        /// Sets the outer Size (border included), not ClientSize, then resizes each PanelControl
        /// placed directly on the form and each label inside it. For 500x120 the panel becomes
        /// 500x120 and the label 490x105; the cancel button keeps its position.
        /// </summary>
        public void SetNewSize(int width,int height)
        {
            this.Size = new Size(width,height);
            foreach (object o in this.Controls)
            {
                if (o is DevExpress.XtraEditors.PanelControl)
                {
                    (o as PanelControl).Size = new Size(width, height);
                    foreach (object l in (o as PanelControl).Controls)
                    {
                        if (l is DevExpress.XtraEditors.LabelControl)
                        {
                            (l as LabelControl).Size = new Size(width-10, height-15);
                        }
                    }
                }

            }
        
        }
        public JTWaitForm(string s_text)
            : this(s_text, false)
        {

        }
        public JTWaitForm(string s_text, bool b_big)
            : this(s_text, b_big, false)
        {
        }
        /// <summary>
        /// The cancel option wins over b_big: panel 450x100 and client 456x106. Big alone gives
        /// 450x60 and 456x66; neither gives 250x40 and 256x46. The panel sits at (3,3), so the
        /// client area leaves a 3 px margin on every side.
        /// </summary>
        public JTWaitForm(string s_text, bool b_big,bool b_cancelbtn)
            : base()
        {
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            // With no control box and a null caption, the title bar has no buttons to close the
            // form.
            this.ControlBox = false;
            this.Icon = WelriLix.cFDVImageRes.GetJTIcon(cStartData.JTFormIcon);
            this.Text = null;
            TopMost = true;

            DevExpress.XtraEditors.PanelControl pan = new PanelControl();
            pan.Location = new System.Drawing.Point(3, 3);
            if (b_big || b_cancelbtn)
            {
                if (b_cancelbtn)
                {
                    pan.Size = new System.Drawing.Size(450, 100);
                }
                else
                {
                    pan.Size = new System.Drawing.Size(450, 60);
                }
            }
            else
            {
                pan.Size = new System.Drawing.Size(250, 40);
            }
            pan.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;

            lab = new LabelControl();
            if (b_big || b_cancelbtn)
            {
                lab.Size = new System.Drawing.Size(440, 35);
                lab.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
                lab.Location = new System.Drawing.Point(10, 12);
            }
            else
            {
                lab.Size = new System.Drawing.Size(240, 25);
                lab.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
                lab.Location = new System.Drawing.Point(10, 2);
 
            }
            lab.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;                
            lab.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            lab.Appearance.Image = WelriLix.cFDVImageRes.GetJTImage("AppIcon1");
            
            lab.Text = s_text;
            if (b_cancelbtn)
            {
                DevExpress.XtraEditors.SimpleButton btnDelete = new DevExpress.XtraEditors.SimpleButton();
                btnDelete.Size = new System.Drawing.Size(100, 25);
                // X = 175 centers the 100-wide button in the 450-wide panel: 175 + 50 = 225.
                btnDelete.Location = new System.Drawing.Point(175, 55);
                btnDelete.Text = FDVLib.cJTApplicationText.GetUserMessage("MCancel");
                btnDelete.Click += new EventHandler(cancel_btn_Click);
                pan.Controls.Add(btnDelete);

            }
            pan.Controls.Add(lab);
            this.Controls.Add(pan);
            if (b_big || b_cancelbtn)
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
        /// The null check skips the call when nothing has subscribed to jtcancelevent.
        /// </summary>
        private void cancel_btn_Click(object sender, EventArgs e)
        {
            if (jtcancelevent != null)
            {
                jtcancelevent(sender, e);
            }
        }

   } 
}
