/*
 * Shows a dialog listing a document node's revisions in a grid and returns the revision the user
 * picks. The constructor loads the document's DataSet and gives it to a detail grid that shows the
 * revisions list. The grid's container goes into the group box. OK stores the first selected grid
 * row and Cancel closes without one. Callers read SelectedNode after the dialog has closed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using JTDBConn;
using JTLib;
using JTUserMessage;
using WELDEBEX;
using QuadaNix;


namespace SeldaNex
{
	public class cChooseDocRevision : cJTRibbonFormWindow
    {
        private cJTDetailGridControl dgw;
        private DataSet ds;
        private cDBConn activeconn;
        /// <summary>
        /// Set only by the OK handler, so it stays null until OK is pressed with a row selected.
        /// </summary>
        private cNodeType selected;
        private GroupControl groupBox1;
        private cJTButton button1;
        private cJTButton button2;

        public cNodeType SelectedNode
        {
            get
            {
                return this.selected;
            }
        }
        private System.ComponentModel.IContainer components = null;

        public cChooseDocRevision(cDBConn conn, cNodeType nodeDoc)
        {
            this.InitializeRibbonForm("LOVSTD");

            this.activeconn = conn;
            this.InitializeComponent();
            // The document is loaded first so the grid can bind to its DataSet, which includes the
            // revisions.
            cDocument dgdocument = new cDocument(conn, nodeDoc.ObjectCategory, nodeDoc.NodeLevel);
            dgdocument.GetData(nodeDoc.NodeCode);
            this.ds = dgdocument.DSObject;
            DevExpress.XtraEditors.XtraUserControl jtdummy = new DevExpress.XtraEditors.XtraUserControl();
            // The grid builds its own container and returns it through jtdummy. That container is
            // what gets placed and sized in the group box.
            this.dgw = new cJTDetailGridControl(this.activeconn, ref this.ds, nodeDoc.NodeCode, "REVISIONS_LOV", "",
                    "REVISIONS_LOV", false, 600, false, ref jtdummy);
            this.dgw.Dock = DockStyle.Fill;
            this.dgw.MainView.OptionsView.ShowGroupPanel = false;
            // These bounds keep the grid inside the 620 by 329 group box: 10 + 600 = 610 across
            // and 30 + 290 = 320 down.
            jtdummy.Left = 10;
            jtdummy.Top = 30;
            jtdummy.Height = 290;
            jtdummy.Width = 600;
            this.groupBox1.Controls.Add(jtdummy);
            this.groupBox1.Text = cJTApplicationText.GetUserMessage("AVAILABLEREVISIONS") + " \"" + nodeDoc.NodeName + "\"";
            this.Text = cJTApplicationText.GetUserMessage("STATICDOCREL");
            this.AddRibbon();
        }
        private void button2_Click(object sender, EventArgs e)
        {
            // If no row is selected, OK still closes with DialogResult.OK, and SelectedNode keeps
            // its previous value, which is null on first use.
            if (this.dgw.FirstSelectedRowNode != null)
            {
                this.selected = this.dgw.FirstSelectedRowNode;
            }
            // Assigning DialogResult closes a form shown modally, so unlike the Cancel handler
            // this one does not call Close.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Koden under her kan ikke endres <font color="red">*</font>
        /// <summary>
        /// The form title and the empty group box caption set here are overwritten by the
        /// constructor after this method runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.button2 = new SeldaNex.cJTButton();
            this.button1 = new SeldaNex.cJTButton();
            this.SuspendLayout();
            //
            // groupBox1
            //
            this.groupBox1.Location = new System.Drawing.Point(14, 59);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(620, 329);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            //
            // button2
            //
            this.button2.Location = new System.Drawing.Point(439, 409);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 4;
            this.button2.Text = cJTApplicationText.GetUserMessage("OK");
            this.button2.Click += new System.EventHandler(this.button2_Click);
            //
            // button1
            //
            this.button1.Location = new System.Drawing.Point(125, 409);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = cJTApplicationText.GetUserMessage("MCancel");
            this.button1.Click += new System.EventHandler(this.button1_Click);
            //
            // cChooseDocRevision
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(650, 465);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "cChooseDocRevision";
            this.Text = "cChooseDocRevision";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
