/*
 * A borderless dialog, opened next to the mouse pointer, for choosing a year and a period. Its
 * fields come from the CHOOSEINVPERIOD rows of objektledetekster. The year editor is preset to the
 * current year. The period text editor is hidden and covered by a lookup whose list depends on the
 * frequency type passed to the constructor. OK and Cancel only set DialogResult, and callers then
 * read ChosenYear and ChosenPeriod, which fall back to the current year and 1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using JTLib;
using WELDEBEX;
using JTDBConn;
using QuadaNix;

namespace SeldaNex.Dialogbilder
{
    public class ChooseInvPeriod : DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraEditors.GroupControl grp_reg;
        private cJTLookUpEdit com_period;
        private cJTTextEdit txb_year;
        /// <summary>
        /// Frequency type code given by the caller; it selects the lookup list for the period
        /// editor.
        /// </summary>
        private string s_freqtype;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ChooseInvPeriod(string s_ft)
        {
            s_freqtype = s_ft;
            InitializeComponent();

            StartPosition = FormStartPosition.Manual;
            // Same placement as the other dialogs: 380 px left of and 40 px above the pointer.
            Location = new Point(Cursor.Position.X - 380, Cursor.Position.Y - 40);

            // knappe panel
            cJTPanelControl pnl_btn = new cJTPanelControl();
            pnl_btn.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Skin;
            pnl_btn.Dock = DockStyle.Bottom;
            pnl_btn.Height = 45;

            // Ok
            DevExpress.XtraEditors.SimpleButton Btn_Ok = new DevExpress.XtraEditors.SimpleButton();
            Btn_Ok.Size = new Size(60, 25);
            Btn_Ok.Location = new Point(175, 10);
            Btn_Ok.Text = cJTApplicationText.GetUserMessage("OK");
            Btn_Ok.Click += new System.EventHandler(this.btnok_Click);
            pnl_btn.Controls.Add(Btn_Ok);

            //cannel
            DevExpress.XtraEditors.SimpleButton Btn_cancel = new DevExpress.XtraEditors.SimpleButton();
            Btn_cancel.Size = new Size(60, 25);
            Btn_cancel.Location = new Point(255, 10);
            Btn_cancel.Text = cJTApplicationText.GetUserMessage("CANCEL");
            Btn_cancel.Click += new System.EventHandler(this.btncancel_Click);
            pnl_btn.Controls.Add(Btn_cancel);


            //styring av dialogboksen
            Size = new Size(400, 120);
            ClientSize = new Size(400, 120);
            ShowIcon = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ControlBox = false;
            CloseBox = false;
            FormBorderStyle = FormBorderStyle.None;

            //grp_res
            grp_reg = new DevExpress.XtraEditors.GroupControl();
            grp_reg.Dock = DockStyle.Fill;
            grp_reg.Size = new Size(400, 90);
            grp_reg.Location = new Point(0, 0);
            Controls.Add(grp_reg);

            //Lag kontrollene
            cDetPanel det = new cDetPanel(cActiveConn.ActiveConn);
            System.Data.DataSet ds_objfields = new System.Data.DataSet();
            // Loads only visible GRP_MAIN rows of the CHOOSEINVPERIOD category, in sortering
            // order, for AddFieldsForGroup to turn into editors.
            cActiveConn.ActiveConn.GetDataSet(ref ds_objfields, "objektledetekster",
                "select * from objektledetekster where vis = 'J' and kategori = 'CHOOSEINVPERIOD' and tabpage = 'GRP_MAIN' order by sortering");
            det.AddFieldsForGroup(grp_reg, ref ds_objfields);

            string lulist = "";
            for (int i = 0; i < det.TextControlsVal.Count; i++)
            {
                if (((Control)det.TextControlsVal[i]).Name.ToUpper() == "INV_YEAR")
                {
                    txb_year = (cJTTextEdit)det.TextControlsVal[i];
                    // Presets the year so that OK without typing returns the current year.
                    txb_year.EditValue = DateTime.Now.Year;
                }
                else if (((Control)det.TextControlsVal[i]).Name.ToUpper() == "INV_PERIOD")
                {
                    ((Control)det.TextControlsVal[i]).Visible = false;
                    lulist = "";
                    // Maps the frequency code to a lookup list: M1 uses RESOURCE_MND, while M2,
                    // M3, M4, M6 and M12 use RESOURCE_FREQTYPE_ with the same code appended; any
                    // other code, for example "W1", leaves lulist empty.
                    if (s_freqtype == "M1")
                    {
                        lulist = "RESOURCE_MND";
                    }
                    else if (s_freqtype == "M2")
                    {
                        lulist = "RESOURCE_FREQTYPE_M2";
                    }
                    else if (s_freqtype == "M3")
                    {
                        lulist = "RESOURCE_FREQTYPE_M3";
                    }
                    else if (s_freqtype == "M4")
                    {
                        lulist = "RESOURCE_FREQTYPE_M4";
                    }
                    else if (s_freqtype == "M6")
                    {
                        lulist = "RESOURCE_FREQTYPE_M6";
                    }
                    else if (s_freqtype == "M12")
                    {
                        lulist = "RESOURCE_FREQTYPE_M12";
                    }
                    // With no list, no lookup is created and the period stays at the ChosenPeriod
                    // default of 1.
                    if (lulist.Length > 0)
                    {
                        // The lookup takes the hidden text editor's location and size and joins
                        // the same parent, so it appears exactly where that field was laid out.
                        com_period = new cJTLookUpEdit(cActiveConn.ActiveConn, lulist);
                        ((Control)com_period).Location = ((Control)det.TextControlsVal[i]).Location;
                        ((Control)com_period).Size = ((Control)det.TextControlsVal[i]).Size;
                        ((Control)det.TextControlsVal[i]).Parent.Controls.Add((Control)com_period);
                    }
                }
            }
            // Added after the Fill-docked group so the bottom panel is docked first and the group
            // takes the rest.
            Controls.Add(pnl_btn);
        }

        #region properties
        /// <summary>
        /// Converts the lookup's EditValue to an int; when there is no lookup or no selection it
        /// returns 1.
        /// </summary>
        public int ChosenPeriod
        {
            get
            {
                if (com_period != null && com_period.EditValue != null)
                {
                    return Convert.ToInt32(com_period.EditValue);
                }
                return 1;
            }
        }
        /// <summary>
        /// Falls back to the current year when the year editor is missing or empty.
        /// </summary>
        public int ChosenYear
        {
            get
            {
                if (txb_year != null && txb_year.EditValue != null)
                {
                    return Convert.ToInt32(txb_year.EditValue);
                }
                return DateTime.Now.Year;
            }
        }
        #endregion


        private void btncancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Only closes with OK; the chosen values stay in the editors for the properties to read.
        /// </summary>
        private void btnok_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "AddSpecialArticle";
        }
        #endregion
    }
}
