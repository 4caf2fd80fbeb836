/*
 * Three-page wizard that records a history job: header details, then a description, then a
 * completion page. Entries gather in the one-row table dtJob. Moving forward off the description
 * page builds a cJob from that row with "H", and dtJob then points at the job's
 * "t24jobb_historikk" table. Finish saves the job, commits, runs the auto e-mail check and can
 * open the job's dialog. It relies on newJob having been created during that earlier page switch.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using FDVLib;
using FDVSQL;
using ElneRel;
using FDVUserMessage;

using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix
{
    public partial class cHistoryWizard : QuadaNix.cJTRibbonFormWindow
    {
        
        /// <summary>
        /// Filled as the out argument of the cJob constructor; Finish reads its first table's first
        /// row.
        /// </summary>
        DataSet dsSavedJob ;
        DataTable dtJob;
        DatabaseHandler conn;
        /// <summary>
        /// Stays null until the description page is left forward; the null check there keeps a
        /// return visit from building a second job.
        /// </summary>
        cJob newJob;

        public cHistoryWizard(DatabaseHandler activeconn)
        {
            InitializeRibbonForm("LOVSTD");
            this.conn = activeconn;

            // The designer builds chkcombo_utfort with conn, so conn must be assigned before this
            // call.
            InitializeComponent();
            dtJob = new DataTable();
            dtJob.Columns.Add("objid");
            dtJob.Columns.Add("navn");
            dtJob.Columns.Add("pabegynt_dato");
            dtJob.Columns.Add("utfor_id");
            dtJob.Columns.Add("kvittert_tekst");
            // One empty row so every later write can target Rows[0].
            dtJob.Rows.Add(dtJob.NewRow());
            this.Text = cJTApplicationText.GetUserMessage("WizardHistory");
            this.AddRibbon();

        }

        private void historyWizard_AfterSwitchPages(object sender, LanmeVia.Controls.Wizard.AfterSwitchPagesEventArgs e)
        {
            if (this.historyWizard.Pages[e.NewIndex] == pageComplete)
            {
                // Once the completion page is shown, the user can't go back.
                historyWizard.BackEnabled = false;
            }
        }

       
        private void historyWizard_BeforeSwitchPages(object sender, LanmeVia.Controls.Wizard.BeforeSwitchPagesEventArgs e)
        {
            LanmeVia.Controls.WizardPage currentPage = this.historyWizard.Pages[e.OldIndex];

            // Checks and copies run only on forward moves; going back skips both.
            if((currentPage == pageAddHeaderInfo) && (e.NewIndex > e.OldIndex))
            {
                // tb_Eq is read-only, so it can only be filled through button3_Click.
                if (this.tb_Eq.Text == string.Empty)
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("WIZHISTCHOOSEEQ"));
                    e.Cancel = true;
                    return;
                };
                if (this.tb_WOname.Text == string.Empty)
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("WIZHISTJOBTITLE"));
                    e.Cancel = true;
                    return;
                };
                this.dtJob.Rows[0]["navn"] = this.tb_WOname.Text;
                this.dtJob.Rows[0]["pabegynt_dato"] = this.dtp_ExeDate.EditValue;
                this.dtJob.Rows[0]["utfor_id"] = this.chkcombo_utfort.EditValue;
                return;
            };
            if (currentPage == pageAddDesc && e.NewIndex > e.OldIndex)
            {
                // Whitespace-only text is not stored, so kvittert_tekst keeps its earlier value,
                // which is null at first.
                if (this.tb_kvittertTekst.Text.Trim().Length > 0)
                {
                    this.dtJob.Rows[0]["kvittert_tekst"] = this.tb_kvittertTekst.Text;
                }

                if (this.newJob == null)
                {
                    this.newJob = new cJob(conn, this.dtJob.Rows[0], out dsSavedJob, "H","");
                    this.dtJob = null;
                    // From here on, writes to dtJob.Rows[0] go into the job's own table.
                    this.dtJob = this.newJob.DSObject.Tables["t24jobb_historikk"];
                }

                return;
            }
        }

      
        private void historyWizard_Cancel(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void tb_Eq_KeyDown(object sender, KeyEventArgs e)
        {
            // F9 opens the same picker as the button.
            if (e.KeyCode == Keys.F9)
            {
                this.button3_Click(sender, e);
            }

        }

        private void button3_Click(object sender, EventArgs e)
        {
            ArrayList ls_chosen = null;
            // The picker is a TekOkLOV dialog when the ExternalEquip parameter is "TekOk",
            // otherwise the standard LOV for "FOLDER_U". Only the first chosen node is used.
            if (cStartData.GetJTParameter("ExternalEquip") == "TekOk")
            {
                TekOkLOV frmTekOkLOV = new TekOkLOV(this.conn);

                if (frmTekOkLOV.ShowDialog() == DialogResult.OK)
                {
                    ls_chosen = frmTekOkLOV.ChosenNodes;
                }
            }
            else
            {
                ls_chosen = cWinFunctions.ShowLOV(this.conn, "", "FOLDER_U");
            }
            if (ls_chosen != null)
            {
                cNodeType nt = (cNodeType)ls_chosen[0];

                if (nt.ObjectCategory == "U")
                {
                    string s_type = "";
                    this.conn.GetText("select utstyr_k from utstyr where objid = " + nt.NodeCode, ref s_type);
                    // AREA and EQUIPGROUP units are refused when the NORLALIXAgresso setting or the
                    // "SK" voucher setup is active.
                    if ((s_type == "AREA") || (s_type == "EQUIPGROUP"))
                    {
                        if (cStartData.NORLALIXAgresso || cStartData.GetJTParameter("Bilagsoppsett") == "SK")
                        {
                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CANNOTMOVEOBJECT"), cStartData.JTFormTitle);
                            return;
                        }
                    }
                    // Only this branch stores objid directly.
                    dtJob.Rows[0]["objid"] = nt.NodeCode;
                    this.tb_Eq.Text = cCommonSQL.EquipmentName(this.conn, nt.NodeCode, false);
                }
                else
                {
                    DataRow objRow = null;
                    cObject.GetObjectData(this.conn, nt.NodeCode, ref objRow, true, null, nt.ObjectCategory);
                    DataRow tgtRow = dtJob.Rows[0];
                    ParentCodes pc = new ParentCodes();
                    // For other categories, the parent codes of the picked object are copied into
                    // the job row, and the field shows the object's full path.
                    cCommonSQL.SetParentCodes(objRow, ref tgtRow, ref pc);



                    ISYParentObject dsParent = new ISYParentObject(objRow, false);



                    this.tb_Eq.Text = dsParent.FullPathName;


                }
            }
        }

        private void historyWizard_Finish(object sender, EventArgs e)
        {

            if (this.newJob != null)
            {
                // Save comes before Commit on the same connection, and the e-mail check runs only
                // after the commit.
                this.newJob.Save();
                this.conn.Commit();
                cObjectForm.CheckAutoSendEMail(this.newJob);

            }

            if (cb_details.Checked)
            {

                // Raises "Get_Dialog" with one node built from the saved job's first row.
                cNodeType node = new cNodeType(this.conn, dsSavedJob.Tables[0].Rows[0], dsSavedJob.Tables[0].TableName);

                cJTEvent Event = new cJTEvent(this.conn);
                ArrayList ls = new ArrayList();

                ls.Add(node);
                Event.PerformEvent("Get_Dialog", ls);

            }
        }
    }
}
