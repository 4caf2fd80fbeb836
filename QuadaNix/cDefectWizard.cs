/*
 * Registers a fault record against an equipment item or other object through a three-page wizard:
 * header, description, then finish. The picker (the button, or F9 in the equipment box) sets
 * s_objectid and the shown name. BeforeSwitchPages checks the header fields when moving forward.
 * Leaving the description page forward builds or updates an FDVSQL.cDefect and saves it, keeping
 * its ObjectID in s_newdefobjectid. Finish reads that id and, if the details box is checked,
 * passes a DEFECT node to the "Get" event, so the fault must be saved on an earlier page change
 * first.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using LanmeVia.Controls;
using CommonLibraries.DatabaseManager;
using System.Globalization;
using SeldaNex;

namespace QuadaNix
{
  public class cDefectWizard : cJTRibbonFormWindow
  {
    DatabaseHandler conn;
    string s_name;
    DateTime d_reg_date;
    string s_reg_by;
    string s_def_text;
    string s_type;
    DataRow parentrow;
    /// <summary>
    /// NodeCode of the last accepted pick. tb_Eq is read-only and is filled only together with this
    /// field, so the header check on tb_Eq means a pick exists before any save.
    /// </summary>
    string s_objectid = "0";
    /// <summary>
    /// ObjectID of the saved fault, read by historyWizard_Finish; it stays "0" until the first
    /// save.
    /// </summary>
    string s_newdefobjectid = "0";
    /// <summary>
    /// Null until the description page is first left forward; kept afterwards so that later passes
    /// update this record instead of creating another.
    /// </summary>
    FDVSQL.cDefect defnew;
    /// <summary>
    /// The s_objectid the fault was last saved under, compared on each later save to notice a new
    /// pick.
    /// </summary>
    string s_defparent;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private LanmeVia.Controls.Wizard historyWizard;
    private LanmeVia.Controls.WizardPage pageAddHeaderInfo;
    private cJTLabel label4;
    private cJTTextEdit tb_WOname;
    private cJTLabel label5;
    private cJTLabel label1;
    private cJTDateEdit dtp_ExeDate;
    private cJTLabel label3;
    private cJTTextEdit tb_Eq;
    private cJTButton button3;
    private LanmeVia.Controls.WizardPage pageAddDesc;
    private LanmeVia.Controls.WizardPage pageComplete;
    private DevExpress.XtraEditors.CheckEdit cb_details;
    private cJTMemoEdit tb_kvittertTekst;
    private cJTMRUEdit mru_utfort;


    /// <summary>
    /// Defaults the fault type to "F".
    /// </summary>
    public cDefectWizard(DatabaseHandler activeconn)
      : this(activeconn, "F")
    {
    }

    /// <summary>
    /// s_t is used as DefType, as the category passed to NewObject, and as the ObjectCategory of
    /// the node opened on finish.
    /// </summary>
    public cDefectWizard(DatabaseHandler activeconn, string s_t)
    {
      //
      // Required for Windows Form Designer support
      //
      this.InitializeRibbonForm("LOVSTD");
      s_type = s_t;
      conn = activeconn;
      // conn must already be set here, because the reporter list is built with conn and its own
      // user query.
      InitializeComponent();
      this.Text = FDVLib.cJTApplicationText.GetUserMessage("REGDEFECT");
      this.AddRibbon();
    }

    /// <summary>
    /// Header fields are captured only when moving forward off the header page, so going back never
    /// saves. Leaving the description page forward saves the fault, made on the first pass and
    /// updated on each later one.
    /// </summary>
    private void historyWizard_BeforeSwitchPages(object sender,  LanmeVia.Controls.Wizard.BeforeSwitchPagesEventArgs e)
    {
      LanmeVia.Controls.WizardPage oldpage;

      oldpage = historyWizard.Pages[e.OldIndex];
      if (oldpage == pageAddHeaderInfo && e.NewIndex > e.OldIndex)       
      {
        if (tb_Eq.Text == string.Empty)
        {
          FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("WIZHISTCHOOSEEQ"));
          e.Cancel = true;
          return;
        }

        if (tb_WOname.Text == string.Empty)
        {
          FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("WIZHISTJOBTITLE"));
          e.Cancel = true;
          return;
        }
        s_name = tb_WOname.Text;
        // A null EditValue converts to DateTime.MinValue instead of throwing.
        d_reg_date = Convert.ToDateTime(dtp_ExeDate.EditValue);
        // Gives an empty string if the reporter field has no value, because EditValue is null
        // then.
        s_reg_by = Convert.ToString(mru_utfort.EditValue);
      }
      else if (oldpage == pageAddDesc && e.NewIndex > e.OldIndex)
      {            
        // Blank or whitespace-only text leaves s_def_text as it was, so clearing the box after
        // going back keeps the earlier text, or null on the first pass.
        if (tb_kvittertTekst.Text.Trim().Length > 0)
        {
          s_def_text = tb_kvittertTekst.Text;
        }
        if (defnew == null)
        {
          defnew = new FDVSQL.cDefect(conn);
          defnew.DefType = s_type;
          // Created for the currently chosen object and the wizard's type.
          defnew.NewObject(s_objectid, s_type, null);
        }
        else if (s_defparent != s_objectid && defnew.DSObject.Tables["t119feil"].Rows[0]["objid"].ToString() == s_defparent)
        {
          // The equipment was chosen again after the fault was saved, so the fault follows it.
          defnew.DSObject.Tables["t119feil"].Rows[0]["objid"] = s_objectid;
        }
        // Records the object now used, so the next pass can detect a new pick.
        s_defparent = s_objectid;
        // All header values are written on every save, so edits made after going back reach the
        // update.
        defnew.DSObject.Tables["t119feil"].Rows[0]["navn"] = s_name;
        defnew.DSObject.Tables["t119feil"].Rows[0]["dato"] = d_reg_date;
        defnew.DSObject.Tables["t119feil"].Rows[0]["feiltekst"] = s_def_text;
        defnew.DSObject.Tables["t119feil"].Rows[0]["sign"] = s_reg_by;
        
        defnew.Save();
        s_newdefobjectid = defnew.ObjectID;
      }
    }

    private void historyWizard_Cancel(object sender, CancelEventArgs e)
    {
      // Only sets the result; a fault saved on an earlier page change is not removed here.
      DialogResult = DialogResult.Cancel;
    }

    private void tb_Eq_KeyDown(object sender, KeyEventArgs e)
    {
      // Gives keyboard access to the picker, since tb_Eq itself cannot be typed into.
      if(e.KeyCode == Keys.F9)
        button3_Click(sender, e);
    }

    private void button3_Click(object sender, System.EventArgs e)
    {

      string eqtype;
      ArrayList nodeArray = null;
      // The ExternalEquip parameter chooses the picker. Closing the external dialog without OK
      // leaves nodeArray null, so nothing changes.
      if(FDVLib.cStartData.GetJTParameter("ExternalEquip") == "TekOk")
      {
        TekOkLOV tekoklov = new TekOkLOV(conn);
        if(tekoklov.ShowDialog() == DialogResult.OK)
          nodeArray = tekoklov.ChosenNodes;
      }
      else
      {
        nodeArray = cWinFunctions.ShowLOV(conn, "", "FOLDER_U");
      }
      if (nodeArray != null)
      {
        // Only the first chosen node is used.
        FDVSQL.cNodeType nt = (FDVSQL.cNodeType) nodeArray[0];
        if (nt.ObjectCategory == "U")
        {
          eqtype = "";
          long eqobjid;
          // A NodeCode that does not parse skips the lookup and leaves eqtype empty, so the
          // refusal below cannot apply to it.
          if (long.TryParse(nt.NodeCode, NumberStyles.Integer, CultureInfo.InvariantCulture, out eqobjid))
            conn.GetText("select utstyr_k from utstyr where objid = " + eqobjid.ToString(CultureInfo.InvariantCulture), ref eqtype);
          // Areas and equipment groups are refused under these two setups. s_objectid is set only
          // after this check, so a refused pick keeps the earlier choice.
          if(eqtype == "AREA" || eqtype == "EQUIPGROUP")
          {
            if(FDVLib.cStartData.NORLALIXAgresso || FDVLib.cStartData.GetJTParameter("Bilagsoppsett") == "SK")
            {
              FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("CANNOTMOVEOBJECT"), FDVLib.cStartData.JTFormTitle);
              return;
            }
          }
          tb_Eq.Text = FDVSQL.cCommonSQL.EquipmentName(conn, nt.NodeCode, false);
        }
        else
        {
          string parentnostr = nt.NodeCode;
          string parentobjectcat = nt.ObjectCategory;
          // For other categories, the object's row is loaded into parentrow and its full path is
          // shown.
          FDVSQL.cObject.GetObjectData(conn, parentnostr, ref parentrow, true, null, parentobjectcat);
          FDVSQL.ISYParentObject iso = new FDVSQL.ISYParentObject(parentrow, false);
          tb_Eq.Text = iso.FullPathName;
        }
        s_objectid = nt.NodeCode;
      }
    }

    private void historyWizard_Finish(object sender, System.EventArgs e)
    {
      // With the box unchecked, the wizard just closes.
      if (cb_details.Checked == false)
        return;
      FDVSQL.cNodeType nod = new FDVSQL.cNodeType();
      nod.NodeCode = s_newdefobjectid;
      nod.ObjectCategory = s_type;
      nod.NodeType = "DEFECT";

      cJTEvent jeve = new cJTEvent(conn);
      ArrayList arr = new ArrayList();
      arr.Add(nod);
      // The one-node list carries the saved fault's id, the wizard type and the DEFECT node type.
      jeve.PerformEvent("Get", arr);
    }

    /// <summary>
    /// Clean up any resources being used.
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

    #region Windows Form Designer generated code
    /// <summary>
    /// Method should set up controls.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuadaNix.cHistoryWizard));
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
      this.mru_utfort = new cJTMRUEdit(conn, "select navn from t11bruker order by 1");
      this.historyWizard.SuspendLayout();
      this.pageAddDesc.SuspendLayout();
      this.pageAddHeaderInfo.SuspendLayout();
      this.pageComplete.SuspendLayout();
      this.SuspendLayout();
      // 
      // historyWizard
      // 
      this.historyWizard.Controls.Add(this.pageAddDesc);
      this.historyWizard.Controls.Add(this.pageComplete);
      this.historyWizard.Controls.Add(this.pageAddHeaderInfo);
      this.historyWizard.HeaderImage = ((System.Drawing.Image)(WelriLix.cFDVImageRes.GetJTImage("isyJTSmall")));
      this.historyWizard.Location = new System.Drawing.Point(0, 0);
      this.historyWizard.Name = "historyWizard";
      this.historyWizard.Pages.AddRange(new WizardPage[] {
                                                           this.pageAddHeaderInfo,
                                                           this.pageAddDesc,
                                                           this.pageComplete});
      this.historyWizard.Size = new System.Drawing.Size(444, 300);
      this.historyWizard.TabIndex = 0;
      this.historyWizard.Finish += new System.EventHandler(this.historyWizard_Finish);
      this.historyWizard.BeforeSwitchPages += new LanmeVia.Controls.Wizard.BeforeSwitchPagesEventHandler(this.historyWizard_BeforeSwitchPages);
      this.historyWizard.Cancel += new CancelEventHandler(this.historyWizard_Cancel);
      // 
      // pageAddDesc
      // 
      this.pageAddDesc.Controls.Add(this.tb_kvittertTekst);
      this.pageAddDesc.Description = FDVLib.cJTApplicationText.GetUserMessage("DESCDEF");
      this.pageAddDesc.Location = new System.Drawing.Point(0, 0);
      this.pageAddDesc.Name = "pageAddDesc";
      this.pageAddDesc.Size = new System.Drawing.Size(444, 252);
      this.pageAddDesc.TabIndex = 11;
      this.pageAddDesc.Title = "Feilbeskrivelse";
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
      this.pageAddHeaderInfo.Description = FDVLib.cJTApplicationText.GetUserMessage("DETDEF");
      this.pageAddHeaderInfo.Location = new System.Drawing.Point(0, 0);
      this.pageAddHeaderInfo.Name = "pageAddHeaderInfo";
      this.pageAddHeaderInfo.Size = new System.Drawing.Size(444, 252);
      this.pageAddHeaderInfo.TabIndex = 10;
      this.pageAddHeaderInfo.Title = FDVLib.cJTApplicationText.GetUserMessage("DEFREG");
      // 
      // button3
      // 
      this.button3.Location = new System.Drawing.Point(402, 201);
      this.button3.Name = "button3";
      this.button3.Size = new System.Drawing.Size(16, 20);
      this.button3.TabIndex = 18;
      this.button3.Image = ((System.Drawing.Image)(WelriLix.cFDVImageRes.GetJTImage("LOV")));
      this.button3.ToolTipTxt("ToolTipLOV");      
      this.button3.Click += new System.EventHandler(this.button3_Click);
      // 
      // tb_Eq
      // 
      this.tb_Eq.Location = new System.Drawing.Point(32, 202);
      this.tb_Eq.Name = "tb_Eq";
      this.tb_Eq.KeyDown += new KeyEventHandler(this.tb_Eq_KeyDown);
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
      this.label3.Text = FDVLib.cJTApplicationText.GetUserMessage("EQFORDEF");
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
      // mru_utfort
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
      this.pageComplete.Title = FDVLib.cJTApplicationText.GetUserMessage("DEFCREATED");
      // 
      // cb_details
      // 
      this.cb_details.AutoSize = true;
      this.cb_details.Location = new System.Drawing.Point(201, 208);
      this.cb_details.Name = "cb_details";
      this.cb_details.TabIndex = 1;
      this.cb_details.Text = FDVLib.cJTApplicationText.GetUserMessage("SHOWDEFDEF");
      // 
      // cHistoryWizard
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(444, 400);
      this.Controls.Add(this.historyWizard);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "cHistoryWizard";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = FDVLib.cJTApplicationText.GetUserMessage("REGDEFECT");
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
