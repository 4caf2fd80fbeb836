/*
 * Hosts a cJTIniConfig control built from the passed DataSet in a ribbon window, closes with OK
 * when that control raises its close event, and then exposes the control's chosen database to the
 * caller.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace QuadaNix
{
    public class cJTIniConfigForm : cJTRibbonFormWindow
    {
        cJTIniConfig uc = null;


        public cJTIniConfigForm(DataSet ds)
        {
            this.InitializeRibbonForm("LOVSTD");

            this.uc = new cJTIniConfig(ds);
            this.uc.Dock = DockStyle.Fill;
            // The control's close event is the only path that sets DialogResult.OK, so a
            // ShowDialog caller can read ChosenDB afterwards.
            this.uc.jtiniconfigclose += new EventHandler(uc_jtiniconfigclose);
            this.Controls.Add(this.uc);

            this.ClientSize = new System.Drawing.Size(470, 550);

            this.AddRibbon();
        }

        public String ChosenDB
        {
            get
            {
                if (this.uc != null)
                {
                    return this.uc.ChosenDB;
                }
                // Returns an empty string, not null, when no control is present.
                return "";
            }
        }

        void uc_jtiniconfigclose(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
