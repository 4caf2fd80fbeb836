/*
 * A Windows Forms wizard that registers a non-conformity against an object the user picks from a
 * lookup, then can open it. The header page collects a name, date, registering user and target
 * object. BeforeSwitchPages checks and caches these values when moving forward. Leaving the
 * description page creates one cDefect, or reuses it, and fills and saves it. The finish handler
 * can then dispatch a "Get" event with the saved ID. The steps depend on shared private fields, so
 * the header page must be passed before the description page saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// Three-page wizard: header info and target object, description text, then a finish page that
    /// can open the saved non-conformity.
    /// </summary>
    public class cNonConfWizard : cJTRibbonFormWindow
    {

        private DatabaseHandler conn;
        /// <summary>
        /// Sent as the NodeCode when the finish page opens the defect.
        /// </summary>
        private string s_newdefobjectid = "0";
        private IContainer components;
        private LanmeVia.Controls.Wizard historyWizard;
        private LanmeVia.Controls.WizardPage pageAddHeaderInfo;
        private LanmeVia.Controls.WizardPage pageAddDesc;
        private LanmeVia.Controls.WizardPage pageComplete;
        private cJTMemoEdit tb_kvittertTekst;
        private cJTTextEdit tb_WOname;
        private cJTDateEdit dtp_ExeDate;
        private cJTTextEdit tb_Eq;
        private cJTButton button3;
        private cJTLabel label1;
        private cJTLabel label3;
        private cJTLabel label4;
        private cJTLabel label5;
        private DevExpress.XtraEditors.CheckEdit cb_details;
        /// <summary>
        /// Set only by the lookup in button3_Click; passed to NewObject as the object the defect
        /// belongs to.
        /// </summary>
        private string s_objectid;
        private string s_name;
        private DateTime d_reg_date;
        private string s_reg_by;
        private string s_def_text;
        private cJTMRUEdit mru_utfort;
        /// <summary>
        /// Set by the constructor and used three ways: as DefType, as the NewObject type, and as
        /// ObjectCategory when the defect is opened.
        /// </summary>
        private string s_type;
        /// <summary>
        /// Stays null until the description page is first left going forward.
        /// </summary>
        private cDefect jtdefect;
        /// <summary>
        /// Filled by reference in GetObjectData for non-equipment objects, then wrapped to build a
        /// path name.
        /// </summary>
        private DataRow parentrow;

        /// <summary>
        /// Defaults the defect type to "A".
        /// </summary>
        public cNonConfWizard(DatabaseHandler activeconn) : this(activeconn, "A")
        {
        }

        public cNonConfWizard(DatabaseHandler activeconn, string s_t)
        {
            // The ribbon form is initialized before InitializeComponent, and conn is assigned
            // before it because the MRU edit is built with conn.
            InitializeRibbonForm("LOVSTD");
            s_type = s_t;
            conn = activeconn;
            InitializeComponent();
            this.Text = cJTApplicationText.GetUserMessage("NEWNC");
            AddRibbon();
        }

        // Validate input before switching page
        private void historyWizard_BeforeSwitchPages(object sender, LanmeVia.Controls.Wizard.BeforeSwitchPagesEventArgs e)
        {
            // The page being left is looked up by OldIndex, so checks apply to where the user came
            // from.
            LanmeVia.Controls.WizardPage wpage = historyWizard.Pages[e.OldIndex];


            // Validation runs only when moving forward from the header page; going back skips it.
            if (wpage == pageAddHeaderInfo && e.NewIndex > e.OldIndex)
            {
                if (this.tb_Eq.Text == string.Empty)
                {
                    FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("WIZHISTCHOOSEEQ"));
                    // Cancelling keeps the wizard on the header page until both fields are filled.
                    e.Cancel = true;
                }
                else if (this.tb_WOname.Text == string.Empty)
                {
                    FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("WIZHISTJOBTITLE"));
                    e.Cancel = true;
                }
                else
                {
                    
                    // Header values are copied into fields here because the save happens later, on
                    // leaving the description page.
                    s_name = this.tb_WOname.Text;
                    // Convert.ToDateTime gives DateTime.MinValue for a null EditValue, and
                    // Convert.ToString gives an empty string for a null one.
                    d_reg_date = Convert.ToDateTime(dtp_ExeDate.EditValue);
                    s_reg_by = Convert.ToString(mru_utfort.EditValue);
                }
            }
            else if (wpage == pageAddDesc && e.NewIndex > e.OldIndex)
            {
                if (this.tb_kvittertTekst.Text.Trim().Length > 0)
                {
                    // Whitespace-only text is not stored; s_def_text keeps whatever it held
                    // before, which is null on the first pass.
                    s_def_text = this.tb_kvittertTekst.Text;
                }
                // One defect is created and saved again on later passes, so no duplicate is made.
                if (jtdefect == null)
                {
                    jtdefect = new cDefect(conn);
                    jtdefect.DefType = s_type;
                    jtdefect.NewObject(s_objectid, s_type, null);
                }
                cDefect def = jtdefect;
                // All four columns of the first t119feil row are rewritten on every forward pass,
                // so edits made after going back reach the saved defect.
                def.DSObject.Tables["t119feil"].Rows[0]["navn"] = s_name;
                def.DSObject.Tables["t119feil"].Rows[0]["dato"] = d_reg_date;
                def.DSObject.Tables["t119feil"].Rows[0]["feiltekst"] = s_def_text;
                def.DSObject.Tables["t119feil"].Rows[0]["sign"] = s_reg_by;
                def.Save();
                // Kept so the finish page can open the saved defect; it remains "0" if the
                // description page never saved.
                s_newdefobjectid = def.ObjectID;
            }
        }

        // Cancel wizard
        private void historyWizard_Cancel(object sender, CancelEventArgs e)
        {
            // Setting DialogResult closes a modally shown form with Cancel as its result.
            this.DialogResult = DialogResult.Cancel;
        }

        private void tb_Eq_KeyDown(object sender, KeyEventArgs e)
        {
            // tb_Eq is read-only, so F9 and the button are the only ways to fill it.
            if (e.KeyCode == Keys.F9)
            {
                button3_Click(sender, e);
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // A null result leaves both tb_Eq and s_objectid unchanged.
            ArrayList nodes = cWinFunctions.ShowLOV(conn, "", "FOLDER_U");

            if (nodes != null)
            {
                // Only the first selected node is used.
                cNodeType node = (cNodeType)nodes[0];
                if (node.ObjectCategory == "U")
                {
                    string s_equipmenttype = "";
                    // Reads the equipment type of the chosen equipment row into s_equipmenttype by
                    // reference.
                    conn.GetText("select utstyr_k from utstyr where objid = " + node.NodeCode, ref s_equipmenttype);
                    // Areas and equipment groups are rejected only under the listed voucher
                    // setups; in that case s_objectid keeps its earlier value.
                    if (s_equipmenttype == "AREA" || s_equipmenttype == "EQUIPGROUP")
                    {
                        if (cStartData.NORLALIXAgresso || cStartData.GetJTParameter("Bilagsoppsett") == "SK")
                        {
                            // A non-conformity cannot be added on an area or equipment group with this voucher setup
                            FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("CANNOTMOVEOBJECT"), FDVLib.cStartData.JTFormTitle);
                            return;
                        }
                    }
                    // Equipment nodes show the equipment name, not a path.
                    tb_Eq.Text = cCommonSQL.EquipmentName(conn, node.NodeCode, false);
                }
                else
                {
                    string s_objid = node.NodeCode;
                    string s_cat = node.ObjectCategory;
                    // Non-equipment objects get their display text from the full path of the
                    // parent object loaded into parentrow.
                    cObject.GetObjectData(conn, s_objid, ref parentrow, true, null, s_cat);
                    ISYParentObject parent = new ISYParentObject(parentrow, false);
                    tb_Eq.Text = parent.FullPathName;
                }
                // Reached for both categories, but only after the area and group check has passed.
                s_objectid = node.NodeCode;
            }
        }

        private void historyWizard_Finish(object sender, EventArgs e)
        {
            // The defect is opened through the event dispatcher with the "Get" action, using the
            // saved ID and the wizard's defect type as category.
            if (cb_details.Checked)
            {
                // Open a defect for editing
                cNodeType nt = new cNodeType();
                nt.NodeCode = s_newdefobjectid;
                nt.ObjectCategory = s_type;
                nt.NodeType = "DEFECT";
                cJTEvent jteve = new cJTEvent(this.conn);
                ArrayList obj = new ArrayList();
                obj.Add(nt);
                jteve.PerformEvent("Get", obj);
            }
        }

        #region Vanlig oppsett (skjemabyggeren)
        /// <summary>
        /// Disposes the designer container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls. The AddRange order fixes the page sequence as header,
        /// description, finish. mru_utfort lists user names from conn, and the wizard's
        /// page-switch, finish and cancel events are wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cHistoryWizard));
            this.historyWizard = new LanmeVia.Controls.Wizard();
            this.pageAddDesc = new LanmeVia.Controls.WizardPage();
            this.tb_kvittertTekst = new cJTMemoEdit();
            this.pageAddHeaderInfo = new LanmeVia.Controls.WizardPage();
            this.button3 = new cJTButton();
            this.tb_Eq = new cJTTextEdit();
            this.label3 = new cJTLabel();
            this.dtp_ExeDate = new cJTDateEdit();
            this.label1 = new cJTLabel();
            this.label5 = new cJTLabel();
            this.tb_WOname = new cJTTextEdit();
            this.label4 = new cJTLabel();
            this.pageComplete = new LanmeVia.Controls.WizardPage();
            this.cb_details = new DevExpress.XtraEditors.CheckEdit();
            this.mru_utfort = new cJTMRUEdit(this.conn, "select navn from t11bruker order by 1");
            this.historyWizard.SuspendLayout();
            this.pageAddDesc.SuspendLayout();
            this.pageAddHeaderInfo.SuspendLayout();
            this.pageComplete.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizard
            // 
            this.historyWizard.Controls.Add(this.pageAddDesc);
            this.historyWizard.Controls.Add(this.pageComplete);
            this.historyWizard.Controls.Add(this.pageAddHeaderInfo);
            this.historyWizard.HeaderImage = WelriLix.cFDVImageRes.GetJTImage("isyJTSmall");
            this.historyWizard.Location = new System.Drawing.Point(0, 0);
            this.historyWizard.Name = "historyWizard";
            this.historyWizard.Pages.AddRange(new LanmeVia.Controls.WizardPage[] {
            this.pageAddHeaderInfo,
            this.pageAddDesc,
            this.pageComplete});
            this.historyWizard.Size = new System.Drawing.Size(444, 300);
            this.historyWizard.TabIndex = 0;
            this.historyWizard.Finish += new System.EventHandler(this.historyWizard_Finish);
            this.historyWizard.BeforeSwitchPages += new LanmeVia.Controls.Wizard.BeforeSwitchPagesEventHandler(this.historyWizard_BeforeSwitchPages);
            this.historyWizard.Cancel += new System.ComponentModel.CancelEventHandler(this.historyWizard_Cancel);
            // 
            // pageAddDesc
            // 
            this.pageAddDesc.Controls.Add(this.tb_kvittertTekst);
            this.pageAddDesc.Description = FDVLib.cJTApplicationText.GetUserMessage("LabelNCWizard");
            this.pageAddDesc.Location = new System.Drawing.Point(0, 0);
            this.pageAddDesc.Name = "pageAddDesc";
            this.pageAddDesc.Size = new System.Drawing.Size(444, 252);
            this.pageAddDesc.TabIndex = 11;
            this.pageAddDesc.Title = FDVLib.cJTApplicationText.GetUserMessage("LabelNCDesc");
            // 
            // tb_kvittertTekst
            // 
            this.tb_kvittertTekst.Location = new System.Drawing.Point(13, 71);
            this.tb_kvittertTekst.Name = "tb_kvittertTekst";
            this.tb_kvittertTekst.Size = new System.Drawing.Size(421, 169);
            this.tb_kvittertTekst.TabIndex = 0;
            // 
            // pageAddHeaderInfo
            // 
            this.pageAddHeaderInfo.Controls.Add(this.button3);
            this.pageAddHeaderInfo.Controls.Add(this.tb_Eq);
            this.pageAddHeaderInfo.Controls.Add(this.label3);
            this.pageAddHeaderInfo.Controls.Add(this.dtp_ExeDate);
            this.pageAddHeaderInfo.Controls.Add(this.label1);
            this.pageAddHeaderInfo.Controls.Add(this.mru_utfort);
            this.pageAddHeaderInfo.Controls.Add(this.label5);
            this.pageAddHeaderInfo.Controls.Add(this.tb_WOname);
            this.pageAddHeaderInfo.Controls.Add(this.label4);
            this.pageAddHeaderInfo.Description = FDVLib.cJTApplicationText.GetUserMessage("LabelNCCreate");
            this.pageAddHeaderInfo.Location = new System.Drawing.Point(0, 0);
            this.pageAddHeaderInfo.Name = "pageAddHeaderInfo";
            this.pageAddHeaderInfo.Size = new System.Drawing.Size(444, 252);
            this.pageAddHeaderInfo.TabIndex = 10;
            this.pageAddHeaderInfo.Title = FDVLib.cJTApplicationText.GetUserMessage("LabelNCNew");
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(402, 201);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(16, 20);
            this.button3.TabIndex = 18;
            this.button3.Image = WelriLix.cFDVImageRes.GetJTImage("LOV");
            this.button3.ToolTipTxt("ToolTipLOV");
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // tb_Eq
            // 
            this.tb_Eq.Location = new System.Drawing.Point(32, 202);
            this.tb_Eq.Name = "tb_Eq";
            this.tb_Eq.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_Eq_KeyDown);
            this.tb_Eq.Properties.ReadOnly = true;
            this.tb_Eq.ToolTipTxt(FDVLib.cJTApplicationText.GetUserMessage("LOVDEF"), true);
            this.tb_Eq.Size = new System.Drawing.Size(368, 20);
            this.tb_Eq.TabIndex = 17;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(30, 186);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(168, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = FDVLib.cJTApplicationText.GetUserMessage("CHOOSEEQUIPNC");
            // 
            // dtp_ExeDate
            // 
            this.dtp_ExeDate.Location = new System.Drawing.Point(284, 149);
            this.dtp_ExeDate.Name = "dtp_ExeDate";
            this.dtp_ExeDate.Size = new System.Drawing.Size(133, 20);
            this.dtp_ExeDate.TabIndex = 15;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(281, 132);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = FDVLib.cJTApplicationText.GetUserMessage("REGDATEFDEF");
            // 
            // tb_name
            // 
            this.mru_utfort.Location = new System.Drawing.Point(32, 149);
            this.mru_utfort.Name = "tb_name";
            this.mru_utfort.Size = new System.Drawing.Size(245, 20);
            this.mru_utfort.TabIndex = 13;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(30, 132);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(51, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = FDVLib.cJTApplicationText.GetUserMessage("REGBYDEF");
            // 
            // tb_WOname
            // 
            this.tb_WOname.Location = new System.Drawing.Point(32, 98);
            this.tb_WOname.Name = "tb_WOname";
            this.tb_WOname.Size = new System.Drawing.Size(384, 20);
            this.tb_WOname.TabIndex = 11;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(29, 81);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = FDVLib.cJTApplicationText.GetUserMessage("DESC") + ":";
            // 
            // pageComplete
            // 
            this.pageComplete.Controls.Add(this.cb_details);
            this.pageComplete.Location = new System.Drawing.Point(0, 0);
            this.pageComplete.Name = "pageComplete";
            this.pageComplete.Size = new System.Drawing.Size(444, 252);
            this.pageComplete.Style = LanmeVia.Controls.WizardPageStyle.Finish;
            this.pageComplete.TabIndex = 12;
            this.pageComplete.Title = FDVLib.cJTApplicationText.GetUserMessage("NCCREATED");
            // 
            // cb_details
            // 
            this.cb_details.AutoSize = true;
            this.cb_details.Location = new System.Drawing.Point(201, 208);
            this.cb_details.Name = "cb_details";
            this.cb_details.TabIndex = 1;
            this.cb_details.Text = FDVLib.cJTApplicationText.GetUserMessage("SHOWDETNC");
            // 
            // cHistoryWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 300);
            this.Controls.Add(this.historyWizard);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "cHistoryWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = FDVLib.cJTApplicationText.GetUserMessage("NEWNC");
            this.historyWizard.ResumeLayout(false);
            this.pageAddDesc.ResumeLayout(false);
            this.pageAddDesc.PerformLayout();
            this.pageAddHeaderInfo.ResumeLayout(false);
            this.pageAddHeaderInfo.PerformLayout();
            this.pageComplete.ResumeLayout(false);
            this.pageComplete.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
