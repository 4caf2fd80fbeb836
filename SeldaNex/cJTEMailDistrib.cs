/*
 * Lists every person in t146person with their e-mail address and number of active work orders, and
 * sends a work-order warning e-mail to each person the user ticks. The constructor fills the tree,
 * running one count query per person. The button handler reads the ticked nodes back by column
 * position and builds a mail for each valid address.
 */
using System;
using System.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace SeldaNex
{
	public class cJTEMailDistrib : DevExpress.XtraEditors.XtraForm
	{
    	private JTDBConn.cDBConn activeconn;
		private DevExpress.XtraTreeList.TreeList treeList1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colnavn;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colepost;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colant;
		private DevExpress.XtraEditors.SimpleButton simpleButton1;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Counts the person's t24jobb_historikk rows whose status is not U, I, D or H. Any
		/// exception leaves the count at 0, so a failed query shows as zero orders.
		/// </summary>
		int NoOfActiveOrders(string s_person)
		{
			int li_val = 0;
			try
			{
				// Doubling single quotes keeps a name such as O'Neil inside the SQL string
				// literal.
				string ls_person = s_person == null ? null : s_person.Replace("'", "''");
				activeconn.GetInteger("select count(*) from t24jobb_historikk where status_k not in ('U','I','D','H') and ansv_utf = '" + ls_person + "'", ref li_val);
			}
			catch
			{
			}
			return li_val;
		}

		public cJTEMailDistrib(JTDBConn.cDBConn conn)
		{
            activeconn = conn;
            string retval = "OK";

			try
			{
				//
				// The InitializeComponent() call is required for Windows Forms designer support.
				//
				InitializeComponent();
                this.Text = JTLib.cStartData.JTAppMainName;

                DataSet ds_person = new DataSet();
                // Any result other than "OK" is raised as cDBException and shown to the user, and
                // the form still opens with an empty list.
                retval = activeconn.GetDataSet(ref ds_person, "t146person", "select person_t, epost from t146person order by person_t");
                if (retval != "OK")
                {
                    throw new cDBException(retval);
                }

				if (ds_person.Tables["t146person"] != null && ds_person.Tables["t146person"].Rows.Count > 0)
				{
					foreach (DataRow dr in ds_person.Tables["t146person"].Rows)
					{
						// The value order (name, e-mail, count) must match GetValue(0) and
						// GetValue(1) in the click handler.
						treeList1.AppendNode(new object[] {dr["person_t"].ToString(), dr["epost"].ToString(), NoOfActiveOrders(dr["person_t"].ToString())}, null);
					}
				}
			}
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
		}
		
        void simpleButton1_Click(object sender, EventArgs e)
        {
            // Only top-level nodes are visited, since the tree is filled as a flat list.
            if (treeList1.Nodes.Count > 0)
            {
                foreach (TreeListNode tn in treeList1.Nodes)
                {
                    if (tn.Checked)
                    {
						string ls_email = tn.GetValue(1).ToString();
						string ls_person = tn.GetValue(0).ToString();
						// IndexOf("@") > 0 needs at least one character before the @, so an
						// address like "@x" is skipped.
						if (ls_email != null && ls_email.Length > 0 && ls_email.IndexOf("@") > 0)
						{
							cJTMailMessage jtMail = new cJTMailMessage(ls_email, ls_person);
							jtMail.SendWorkOrderWarning(ls_person);
							// With any other sending method the mail is built but not sent or
							// reported here.
							if (cJTMailMessage.MailSendingMethod == "AUTOSEND")
							{
								cJTSmtpClient jtMailClient = new cJTSmtpClient();
								jtMailClient.SendEMail(jtMail.JTMail);
								cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("EMAILSENT") + " " + ls_person + " - " + ls_email);
							}
							
						}
                    }
                }
            }
        }
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// ShowCheckBoxes provides the check boxes that the click handler reads through tn.Checked.
        /// </summary>
        void InitializeComponent()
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
	}
}
