/*
 * Shows every person in t146person with their e-mail address and a count of their active work
 * orders, and lets the user tick people to mail. The constructor fills the tree list once, running
 * one count query per person, and reports database or other failures as user messages instead of
 * throwing. The button handler walks the ticked root nodes and builds a work-order warning mail
 * for each usable address. Only when the mail sending method is AUTOSEND does it send that mail
 * through the SMTP client and confirm to the user.
 */
using System;
using System.Data;

using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

using CommonLibraries.DatabaseManager;
using FDVLib;

using FDVUserMessage;

namespace QuadaNix
{
    public class cJTEMailDistrib : DevExpress.XtraEditors.XtraForm
    {
        private CommonLibraries.DatabaseManager.DatabaseHandler activeconn;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private TreeListColumn colnavn;
        private TreeListColumn colepost;
        private TreeListColumn colant;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        /// <summary>
        /// Counts job history rows owned by the person whose status is not U, I, D or H; any
        /// failure in the query leaves the result at 0.
        /// </summary>
        private int NoOfActiveOrders(string s_person)
        {
            int res = 0;
            try
            {
                // Single quotes are doubled so a name like O'Neil becomes O''Neil inside the SQL
                // literal; a null name becomes an empty string.
                this.activeconn.GetInteger("select count(*) from t24jobb_historikk where status_k not in ('U','I','D','H') and ansv_utf = '" + (s_person ?? "").Replace("'", "''") + "'", ref res);
            }
            catch
            {
            }
            return res;
        }
        public cJTEMailDistrib(CommonLibraries.DatabaseManager.DatabaseHandler conn)
        {
            this.activeconn = conn;
            string rtn = "OK";
            try
            {
                InitializeComponent();

                this.Text = cStartData.JTAppMainName;
                DataSet dbdata22 = new DataSet();
                // GetDataSet returns "OK" on success; any other text is raised as a
                // DatabaseException and shown by the catch below.
                rtn = activeconn.GetDataSet(dbdata22, "t146person", "select person_t, epost from t146person order by person_t");
                if (rtn != "OK")
                {
                    throw new DatabaseException(rtn);
                }
                if (dbdata22.Tables["t146person"] != null && dbdata22.Tables["t146person"].Rows.Count > 0)
                {
                    foreach (DataRow r in dbdata22.Tables["t146person"].Rows)
                    {
                        // Values are given in column order (name, e-mail, count) with no parent,
                        // so every person becomes a root node; the button handler reads them back
                        // by index 0 and 1.
                        treeList1.AppendNode(new object[] { r["person_t"].ToString(), r["epost"].ToString(),NoOfActiveOrders(r["person_t"].ToString()) }, null);
                    }
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (System.Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            if (treeList1.Nodes.Count > 0)
            {
                // Only root nodes are visited, which covers every person because the constructor
                // adds them all without a parent.
                foreach (TreeListNode n in treeList1.Nodes)
                {
                    if (n.Checked)
                    {
                        string s_email = n.GetValue(1).ToString();
                        string s_person = n.GetValue(0).ToString();
                        // IndexOf greater than 0 needs an @ after at least one character, so "a@b"
                        // passes while "@b" and "ab" are skipped.
                        if (s_email != null && s_email.Length > 0 && s_email.IndexOf("@") > 0)
                        {
                            cJTMailMessage mailToSend = new cJTMailMessage(s_email, s_person );
                            mailToSend.SendWorkOrderWarning(s_person);
                            // With any other sending method, no SMTP send or confirmation message
                            // happens here for that person.
                            if (cJTMailMessage.MailSendingMethod == "AUTOSEND")
                            {
                                cJTSmtpClient mailClient = new cJTSmtpClient();
                                mailClient.SendEMail(mailToSend.JTMail);
                                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("EMAILSENT") + " " + s_person + " - " + s_email);
                            }
                        }
                    }
                }
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Disposes the designer components only when disposing is true, then lets the base form
        /// dispose itself.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.colnavn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colepost = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colant = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            this.SuspendLayout();
            // 
            // treeList1
            // 
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colnavn,
            this.colepost,
            this.colant});
            this.treeList1.Location = new System.Drawing.Point(10, 20);
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsView.ShowCheckBoxes = true;
            this.treeList1.Size = new System.Drawing.Size(600, 500);
            this.treeList1.TabIndex = 1;
            // 
            // colnavn
            // 
            this.colnavn.Caption = "Navn";
            this.colnavn.FieldName = "navn";
            this.colnavn.Name = "colnavn";
            this.colnavn.Visible = true;
            this.colnavn.VisibleIndex = 0;
            this.colnavn.Width = 150;
            // 
            // colepost
            // 
            this.colepost.Caption = "E-post";
            this.colepost.FieldName = "epost";
            this.colepost.Name = "colepost";
            this.colepost.Visible = true;
            this.colepost.VisibleIndex = 1;
            this.colepost.Width = 100;
            // 
            // colant
            // 
            this.colant.Caption = "Antall aktive arbeidsordrer";
            this.colant.FieldName = "ant";
            this.colant.Name = "colant";
            this.colant.Visible = true;
            this.colant.VisibleIndex = 2;
            this.colant.Width = 50;
            // 
            // simpleButton1
            // 
            this.simpleButton1.Location = new System.Drawing.Point(50, 540);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(250, 30);
            this.simpleButton1.TabIndex = 2;
            this.simpleButton1.Text = "Send e-post med link til arbeidsordrer";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // cJTEMailDistrib
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(664, 604);
            this.Controls.Add(this.simpleButton1);
            this.Controls.Add(this.treeList1);
            this.Name = "cJTEMailDistrib";
            this.Text = "cJTEMailDistrib";
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
