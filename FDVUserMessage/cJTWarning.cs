using System;
using System.Drawing;
using System.Windows.Forms;

namespace FDVUserMessage
{
    /// <summary>
    /// A warning put as a question, with the picture and the texts of the two buttons given by the
    /// caller. ShowDialog gives OK for the first button (yes) and Cancel for the second (no).
    /// </summary>
    public class cJTWarning : Form
    {
        public cJTWarning(string s_message, string s_yestext, string s_notext, Image image)
        {
            Text = "";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 150);

            PictureBox picture = new PictureBox();
            picture.Image = image;
            picture.SizeMode = PictureBoxSizeMode.Zoom;
            picture.SetBounds(12, 12, 48, 48);

            Label label = new Label();
            label.Text = s_message;
            label.SetBounds(72, 12, 336, 88);

            Button yes = new Button();
            yes.Text = s_yestext;
            yes.DialogResult = DialogResult.OK;
            yes.SetBounds(232, 112, 84, 26);

            Button no = new Button();
            no.Text = s_notext;
            no.DialogResult = DialogResult.Cancel;
            no.SetBounds(324, 112, 84, 26);

            Controls.AddRange(new Control[] { picture, label, yes, no });
            AcceptButton = yes;
            CancelButton = no;
        }
    }
}
