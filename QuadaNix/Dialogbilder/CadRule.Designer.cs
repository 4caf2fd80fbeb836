using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuadaNix.Dialogbilder
{
    public class CadRule : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private cForm newdetform;
        public string CadRuleId
        {
            get
            {
                return newdetform.DataValObject.DSObject.Tables["cadrule"].Rows[0]["cadrule_id"].ToString();
            }
        }
        public CadRule(string drawingid)
        {
            InitializeComponent();
            FDVSQL.cNodeType eventni = new FDVSQL.cNodeType();
            eventni.ParentNodeCode = drawingid;
            eventni.NodeEvent = "New";
            eventni.ObjectCategory = "CADRULE";
            newdetform = new cObjectForm(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, eventni, "CADRULE", "New");
            newdetform.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(newdetform);
            FDVSQL.cObject ono = newdetform.DataValObject;
            ono.Save();
            string cadruleid = ono.DSObject.Tables["cadrule"].Rows[0]["cadrule_id"].ToString();
            //Lag regler for blokkdef, lag som er i bruk, og attributter som er i bruk
            FDVSQL.cCadObject.GenerateFromScan(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler,
                ref ono, drawingid, cadruleid, "GenerateFromScan_Blocks");
            FDVSQL.cCadObject.GenerateFromScan(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler,
                ref ono, drawingid, cadruleid, "GenerateFromScan_Layers");
            FDVSQL.cCadObject.GenerateFromScan(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler,
                ref ono, drawingid, cadruleid, "GenerateFromScan_BlockAttrib");
            ono.Save();
            cJTPanelControl panel = new cJTPanelControl();
            panel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            panel.Dock = DockStyle.Bottom;
            panel.Height = 45;
            DevExpress.XtraEditors.SimpleButton btnok = new DevExpress.XtraEditors.SimpleButton();
            btnok.Size = new Size(60, 25);
            btnok.Location = new System.Drawing.Point(325, 10);
            btnok.Text = FDVLib.cJTApplicationText.GetUserMessage("OK");
            btnok.Click += new System.EventHandler(this.btnok_Click);
            panel.Controls.Add(btnok);
            DevExpress.XtraEditors.SimpleButton btncan = new DevExpress.XtraEditors.SimpleButton();
            btncan.Size = new Size(60, 25);
            btncan.Location = new System.Drawing.Point(505, 10);
            btncan.Text = FDVLib.cJTApplicationText.GetUserMessage("CANCEL");
            btncan.Click += new System.EventHandler(this.btncancel_Click);
            panel.Controls.Add(btncan);
            this.Controls.Add(panel);
        }

        private void btncancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void btnok_Click(object sender, EventArgs e)
        {
            this.newdetform.Save();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // CadRule
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 618);
            this.Name = "CadRule";
            this.Text = "CadRule";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
