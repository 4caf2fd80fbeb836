/*
 * Builds a configurable DevExpress wizard around one business object, chosen by the wizard type
 * string passed to the constructor. The constructor creates the object and then calls GetPages,
 * which reads page definitions from the objektledetekster configuration. WIZ_ entries are followed
 * recursively, and AddOnePage turns each remaining entry into a page, usually a cDetPanel bound to
 * the object's DataSet. AddOnePage also keeps references to specific editors found by name. The
 * page-changing handler and the finish handler read those references later, so they rely on the
 * pages that contain them having been built. The page-changing handler validates pages, steps
 * through condition rows and captures chart and import choices. The finish handler writes the
 * extra rows, saves, commits and fires follow-up events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraReports.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraWizard;

using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using JTReports;
using QuadaNix;

namespace SeldaNex
{
  /// <summary>
  /// Ribbon form hosting one WizardControl. The string given as s_t selects both the kind of object
  /// that is built and the page variant that is read from configuration.
  /// </summary>
  public class cJTDevExWizard : SeldaNex.cJTRibbonFormWindow
  {
    /// <summary>
    /// Every page built by AddOnePage is appended to this control, and both wizard events are
    /// handled on it.
    /// </summary>
    private DevExpress.XtraWizard.WizardControl wizardControl1;
    private WelcomeWizardPage welcomeWizardPage1;
    private DevExpress.XtraWizard.WizardPage wizardPage1;
    private DevExpress.XtraWizard.WizardPage wizardPage2;
    private DevExpress.XtraWizard.CompletionWizardPage completionWizardPage1;

    /// <summary>
    /// Connection used for configuration reads, object creation, the standard-text query and the
    /// Commit after a successful save.
    /// </summary>
    private JTDBConn.cDBConn activeconn;
    /// <summary>
    /// Object the wizard edits. Its DSObject is the DataSet every panel binds to. Its concrete type
    /// depends on s_wizardtype, and handlers cast it to cDefect, cJob, cMDChartProperty or
    /// cCondition on that assumption.
    /// </summary>
    private WELDEBEX.cObject dbval_object;

    /// <summary>
    /// Set from the KVITTER_SJEKK check edit. At finish, when checked and the node category is "J",
    /// the job signs its condition parameters with "DefaultForCheck".
    /// </summary>
    private cJTCheckEdit cb_kvitter_check;
    /// <summary>
    /// Set from the KVITTER_TILST check edit. At finish it drives the same signing with
    /// "DefaultForCond".
    /// </summary>
    private cJTCheckEdit cb_kvitter_tilst;
    /// <summary>
    /// The RETTET check edit. Its CheckStateChanged handler shows or hides the CB_EXECJOB box when
    /// the TEKOK module is off.
    /// </summary>
    private cJTCheckEdit cb_opprett_korrAO;
    /// <summary>
    /// The CB_EXECJOB check edit. AddOnePage hides it when the panel is built, and only the RETTET
    /// handler makes it visible again.
    /// </summary>
    private cJTCheckEdit cb_kvitter_korrAO;
    /// <summary>
    /// Label named LABEL_CB_EXECJOB. It is hidden and shown together with cb_kvitter_korrAO.
    /// </summary>
    private cJTLabel lbl_kvitter_korrAO;
    /// <summary>
    /// Mirrors the checked state of CB_EXECJOB. At finish, for a defect of category F or A, a true
    /// value fires the NewWizard_ExecuteJob event.
    /// </summary>
    private bool b_kvitter_korrAO = false;

    /// <summary>
    /// Check edits SETNING, RADIELL and TANGENTIELL from TAB2_POINTS. For a TRDF chart, each
    /// checked box adds one detail row per selected bolt, labelled Setning, Normal or Parallell.
    /// </summary>
    private cJTCheckEdit cb_setning;
    private cJTCheckEdit cb_normal;
    private cJTCheckEdit cb_parallell;
    private cJTCheckEdit cb_autogen;
    private cJTCheckEdit cb_replace;
    /// <summary>
    /// Set from the OBJID button edit of any panel that has one.
    /// </summary>
    private cJTCodeTextEdit be_equip;
    /// <summary>
    /// The VERDI text edit on TILST_AVL. NextCondParam copies its Tag, Location and Size to the
    /// typed editors it creates. ValidateForm copies the active editor's value into it before
    /// writing the row.
    /// </summary>
    private cJTTextEdit txb_condreading;
    /// <summary>
    /// KURVENAVN text edit. Its value becomes the chart name when the chart type page is left.
    /// </summary>
    private cJTTextEdit txb_chartname;
    /// <summary>
    /// OBJID button edit on TAB1_IMPORTONE. When that page is left, its value replaces
    /// wiznode.NodeCode.
    /// </summary>
    private cJTCodeTextEdit txb_objid;
    /// <summary>
    /// UTS_OBJECTID button edit on TAB1_CHARTDP. In a CHARTDPMIN wizard its value becomes the node
    /// code before NewObject is called.
    /// </summary>
    private cJTCodeTextEdit txb_u_objid;
    /// <summary>
    /// Editor for numeric condition readings. NextCondParam creates it on first use and binds it to
    /// the verdi column.
    /// </summary>
    private cJTTextEdit num_cond;
    /// <summary>
    /// Editor for text condition readings. NextCondParam creates it on first use and binds it to
    /// verdi_tekst.
    /// </summary>
    private cJTTextEdit chr_cond;
    /// <summary>
    /// AVLEST_DATO date edit on TILST_AVL. ValidateForm fills it with the current time when a
    /// reading has no date.
    /// </summary>
    private cJTDateEdit dt_cond;
    /// <summary>
    /// PABEGYNT_DATO date edit. Its value becomes startet_dato of the job history row when TAB1 is
    /// left.
    /// </summary>
    private cJTDateEdit dt_exeDate;
    /// <summary>
    /// DATO date edit of a defect. A future value blocks leaving TAB1.
    /// </summary>
    private cJTDateEdit dt_defectDate;
    /// <summary>
    /// Lookup for condition readings of type D. It is either the VERDI_STRING lookup from TILST_AVL
    /// or one that NextCondParam creates.
    /// </summary>
    private cJTLookUpEdit com_cond;
    /// <summary>
    /// Set to the TYPE lookup in AddOnePage. HideFields reassigns it to the last series lookup it
    /// keeps visible.
    /// </summary>
    private cJTLookUpEdit com_chart;
    /// <summary>
    /// Series lookups from TAB2_POINTS: NEDBOR, VANNSTAND, PORE, LEKKASJE and BOLT.
    /// InsertAllChartDetails reads their EditValue as integer ids.
    /// </summary>
    private cJTLookUpEdit com_nedbor;
    private cJTLookUpEdit com_vannst;
    private cJTLookUpEdit com_pore;
    private cJTLookUpEdit com_lekk;
    private cJTLookUpEdit com_bolt;
    /// <summary>
    /// PARAMNR lookup on the import page. Its value names what to import, both in SetImportDS and
    /// in ImportMeasuringData.
    /// </summary>
    private cJTLookUpEdit com_typetoimport;
    /// <summary>
    /// BOLTER list on TAB2_POINTS. Its SelectedItems drive the angle calculation and the per-point
    /// chart details.
    /// </summary>
    private cJTListBox lob_bolter;
    /// <summary>
    /// Set by HideFields to the BOLTER list it keeps and reloads for the node.
    /// </summary>
    private cJTListBox lob_chart;
    /// <summary>
    /// IMPORTFILE button edit. It supplies the file name passed to SetImportDS.
    /// </summary>
    private cJTCodeTextEdit txb_importfile;
    /// <summary>
    /// Index of the current row in s_condtable. The page-changing handler moves it forward and
    /// back; ValidateForm, NextCondParam and the binding Position all use it.
    /// </summary>
    private int i_cond_ind = 0;
    /// <summary>
    /// Common panel size. Both values start at 200 and only grow, to the largest hoyde and bredde
    /// read in GetPages; the PLANTCARD plant page forces 700. For example, rows with hoyde 150 and
    /// 320 give 320, and the client height becomes 420.
    /// </summary>
    private int i_height = 200;
    private int i_width = 200;
    /// <summary>
    /// TILST_FEIL panel kept off its page when the wizard type is not TILST_FEIL. It is loaded and
    /// attached to page i_conddef_page only when a reading is over its limit or a deviation is
    /// revisited.
    /// </summary>
    private cDetPanel pan_defect;
    /// <summary>
    /// Wizard type. JOBEVENT_EXECUTE is rewritten to EXECUTEJOB in the constructor, so every later
    /// check sees EXECUTEJOB.
    /// </summary>
    private string s_wizardtype;
    /// <summary>
    /// Page indexes of the TILST_AVL and TILST_FEIL pages. AddOnePage records them from the page
    /// count at the moment each page is added.
    /// </summary>
    private int i_cond_page;
    private int i_conddef_page;
    /// <summary>
    /// Node context. It is overwritten with user choices in CHARTDPMIN and import wizards, and at
    /// finish it is reused as the argument list for follow-up events.
    /// </summary>
    private WELDEBEX.cNodeType wiznode;
    /// <summary>
    /// STATIC_IMP_GRID grid that previews the imported table on the page after TAB1_IMPORTONE.
    /// </summary>
    private cJTDetailGridControl grid_excel;
    /// <summary>
    /// Form size recorded at the end of construction. The import wizard restores it whenever the
    /// target page is not TAB2_IMPORTONE.
    /// </summary>
    private int i_default_form_height = 0;
    private int i_default_form_width = 0;
    private System.DateTime d_exeDate;
    private System.DateTime d_defectDate;
    /// <summary>
    /// Name of the condition table in DSObject. It stays empty unless a job reports one through
    /// ConditionExists or the wizard is TILST_FEIL. AddOnePage uses it to decide whether condition
    /// pages are built.
    /// </summary>
    private string s_condtable = "";
    /// <summary>
    /// Stays "OK" unless configuration yields no pages, in which case it becomes "NoWizard".
    /// </summary>
    private string s_status = "OK";
    /// <summary>
    /// Values captured from first-page editors on page change and used at finish or by SetImportDS.
    /// The autogenerate and replace flags are normalised to "J" or "N".
    /// </summary>
    private string s_charttype = string.Empty;
    private string s_chartname = string.Empty;
    private string s_importfile = string.Empty;
    private string s_objid = string.Empty;
    private string s_u_objid = string.Empty;
    private string s_typetoimport = string.Empty;
    private string s_autogen = string.Empty;
    private string s_replace = string.Empty;

    /// <summary>
    /// Status for the wizard. FormOK or not
    /// </summary>
    public string WizardStatus
    {
      get { return s_status; }
    }

    /// <summary>
    /// Starts from an existing object with no node and row 0. Only the TILST_FEIL type keeps the
    /// passed object; every other type replaces dbval_object in the main constructor.
    /// </summary>
    public cJTDevExWizard(JTDBConn.cDBConn conn, string s_t, WELDEBEX.cObject dbval)
        : this(conn, s_t, null, dbval, 0)
    { }

    /// <summary>
    /// Starts from a node only. TILST_FEIL cannot be used this way, because that branch needs a
    /// passed object.
    /// </summary>
    public cJTDevExWizard(JTDBConn.cDBConn conn, string s_t, WELDEBEX.cNodeType jtnode)
      : this(conn, s_t, jtnode, null, 0)
    {
    }

    /// <summary>
    /// Adds a start row index and leaves the condition table name null, so TILST_FEIL uses
    /// t161tilstander_verdi.
    /// </summary>
    public cJTDevExWizard(JTDBConn.cDBConn conn, string s_t, WELDEBEX.cNodeType jtnode, WELDEBEX.cObject dbval, int i_dsindex)
      : this(conn, s_t, jtnode, dbval, i_dsindex, null)
    {
    }

    /// <summary>
    /// Builds the object for the type, the form, the pages and the ribbon, in that order. The order
    /// matters: GetPages must run before sizing, and NewObject for plain ISY objects runs only
    /// after the panels are bound. Any exception clears the form's controls and sets DialogResult
    /// to Cancel.
    /// </summary>
    public cJTDevExWizard(JTDBConn.cDBConn conn, string s_t, WELDEBEX.cNodeType jtnode, WELDEBEX.cObject dbval, int i_dsindex, string s_intablename)
    {
      string s_result = "OK";
      // Set only for the cISYObject fallback. It defers NewObject until after the pages and the
      // ribbon exist.
      bool b_new = false;

      activeconn = conn;
      string s_wiztype = s_t;

      s_wizardtype = s_t;

      // A passed object comes with an empty node. The type branches below may replace both.
      if (dbval != null)
      {
        dbval_object = dbval;
        wiznode = new WELDEBEX.cNodeType();
      }

      try
      {
        // DEFECT and NONCONF differ only in category, F or A. Without a node, the object is
        // created under node code "0".
        if (s_wizardtype == "DEFECT")				// Avvik
        {
          dbval_object = new cDefect(activeconn);
          dbval_object.NewObject(jtnode != null ? jtnode.NodeCode : "0", "F", jtnode);

          wiznode = new WELDEBEX.cNodeType();
          wiznode.NodeType = "DEFECT";
          wiznode.ObjectCategory = "F";

          this.Text = cJTApplicationText.GetUserMessage("REGDEFECT");
        }
        else if (s_wizardtype == "NONCONF")				// Avvik
        {
          dbval_object = new cDefect(activeconn);
          dbval_object.NewObject(jtnode != null ? jtnode.NodeCode : "0", "A", jtnode);

          wiznode = new WELDEBEX.cNodeType();
          wiznode.NodeType = "NONCONF";
          wiznode.ObjectCategory = "A";

          this.Text = cJTApplicationText.GetUserMessage("REGNONCONF");
        }
        else if (s_wizardtype == "EXECUTEJOB")
        {
          // The job is executed before any page is shown. A non-OK result jumps to the
          // cDBException handler, which cancels the wizard.
          dbval_object = new cJob(activeconn, jtnode.NodeCode, false);
          s_result = ((cJob)dbval_object).ExecuteJob();
          if (s_result != "OK")
          { throw new cDBException(s_result); }

          // A non-empty table name here makes condition pages possible, but only for the _t and _s
          // tables.
          s_condtable = ((cJob)dbval_object).ConditionExists;

          wiznode = jtnode;
          this.Text = cJTApplicationText.GetUserMessage("EXECUTEJOB");
        }
        else if (s_wizardtype == "JOBEVENT_EXECUTE")
        {
          // Same as EXECUTEJOB but without running ExecuteJob. The type is then renamed so the
          // EXECUTEJOB pages and checks apply.
          dbval_object = new cJob(activeconn, jtnode.NodeCode, false);
          s_condtable = ((cJob)dbval_object).ConditionExists;

          wiznode = jtnode;
          this.Text = cJTApplicationText.GetUserMessage("EXECUTEJOB");
          s_wizardtype = "EXECUTEJOB";
        }
        else if (s_wizardtype == "TILST_FEIL")
        {  // Avvikstilstand
          // Reads rows of the caller's object. The binding position is set now so the first bound
          // panel shows row i_dsindex.
          if (s_intablename != null)
          { s_condtable = s_intablename; }
          else
          { s_condtable = "t161tilstander_verdi"; }

          i_cond_ind = i_dsindex;

          this.BindingContext[dbval_object.DSObject, s_condtable].Position = i_cond_ind;
        }
        else if (s_wizardtype == "CHARTDP")
        {
          // CHARTDP creates the new chart under the given node at once.
          dbval_object = new WELDEBEX.cMDChartProperty(activeconn);
          dbval_object.NewObject(jtnode.NodeCode, "", jtnode);
          wiznode = jtnode;
          this.Text = cJTApplicationText.GetUserMessage("NEWCHART");
        }
        else if (s_wizardtype == "CHARTDPMIN")
        {
          // CHARTDPMIN defers NewObject until an object id has been chosen on TAB1_CHARTDP.
          dbval_object = new WELDEBEX.cMDChartProperty(activeconn);
          wiznode = jtnode;
          this.Text = cJTApplicationText.GetUserMessage("NEWCHART");
        }
        else if (s_wizardtype == "IMPORTONE")
        {
          // Both import variants use a condition object, and the node supplies the default part
          // code.
          dbval_object = new WELDEBEX.cCondition(activeconn);
          wiznode = jtnode;
          this.Text = cJTApplicationText.GetUserMessage("IMPORTONE");
        }
        else if (s_wizardtype == "PLANTCARD")
        {
          // Plant card wizards only produce reports, so the object is never saved.
          dbval_object = new WELDEBEX.cObject(activeconn);
        }
        else if (s_wizardtype == "IMPMINSIDE")
        {
          dbval_object = new WELDEBEX.cCondition(activeconn);
          wiznode = jtnode;
          this.Text = cJTApplicationText.GetUserMessage("IMPORTONE");
        }
        else if (s_wizardtype.StartsWith("ISYE"))
        {
          dbval_object = new cISYEObject(activeconn, null, null, s_wizardtype);
        }
        else
        {
          dbval_object = new cISYObject(activeconn, s_wizardtype);
          b_new = true;
        }


        // Ribbon form setup happens before the wizard control is created and added.
        InitializeRibbonForm("LOVSTD");

        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cHistoryWizard));
        this.wizardControl1 = new DevExpress.XtraWizard.WizardControl();
        this.welcomeWizardPage1 = new DevExpress.XtraWizard.WelcomeWizardPage();
        this.completionWizardPage1 = new DevExpress.XtraWizard.CompletionWizardPage();

        this.wizardControl1.HeaderImage = LanviZo.cLanviZo.GetJTImage("AppIcon1");


        this.wizardControl1.Controls.Add(this.welcomeWizardPage1);
        this.wizardControl1.Name = "wizardControl1";
        this.wizardControl1.Text = cStartData.JTAppMainName;
        // The finish handler saves or reports; the page-changing handler validates pages and steps
        // through condition rows.
        this.wizardControl1.FinishClick += new System.ComponentModel.CancelEventHandler(this.wizardControl1_FinishClick);
        this.wizardControl1.SelectedPageChanging += new DevExpress.XtraWizard.WizardPageChangingEventHandler(this.wizardControl1_SelectedPageChanging);


        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(600, 400);
        this.Controls.Add(this.wizardControl1);
        this.Name = "cJTWizard";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.ResumeLayout(false);

        // Pages must exist before sizing, because GetPages also raises i_height and i_width.
        GetPages(s_wizardtype);

        // Adds a 100-pixel margin. For example, a widest page of 320 and a height of 200 give a
        // client area of 420 by 300.
        this.ClientSize = new System.Drawing.Size(i_width + 100, i_height + 100);
        cJTPanelControl dbtckFormBuild;

        int ii;

        // Every page's first control is sized to the common panel size, so all pages share one
        // area. pan_defect gets the same size even when it is not on a page.
        for (ii = 0; ii < wizardControl1.Pages.Count; ii++)
        {
          if (wizardControl1.Pages[ii].Controls.Count > 0)
          {
            dbtckFormBuild = (cJTPanelControl)wizardControl1.Pages[ii].Controls[0];

            dbtckFormBuild.Height = i_height;
            dbtckFormBuild.Width = i_width;
          }

          if (pan_defect != null)
          {
            pan_defect.Height = i_height;
            pan_defect.Width = i_width;
          }
        }


        // With no pages the wizard reports NoWizard and closes itself.
        if (wizardControl1.Pages.Count > 0)
        {
          // Only a last page holding exactly one panel is inspected. Its cb_-named check boxes get
          // the CB_EXECJOB guard, and a TILST_FEIL wizard loads that panel for the current row.
          if (wizardControl1.Pages[wizardControl1.Pages.Count - 1].Controls.Count == 1)
          {
            cJTPanelControl pan_temp = (cJTPanelControl)wizardControl1.Pages[wizardControl1.Pages.Count - 1].Controls[0];


            if (pan_temp.Controls.Count > 0)
            {

              foreach (Control ctl in pan_temp.Controls)
              {
                // Matches by case-insensitive prefix. For example, "CB_EXECJOB" passes, while a
                // control named "cb_" alone does not, because the name must be longer than three
                // characters.
                if (ctl.Name.Length > 3 && ctl.Name.ToLower().Substring(0, 3) == "cb_")
                {
                  ((cJTCheckEdit)ctl).CheckedChanged += new System.EventHandler(this.cJTWizard_CheckedChanged);
                }
              }

              if (s_wizardtype == "TILST_FEIL")
              {
                ((cDetPanel)pan_temp).UpdatePanelData(dbval_object.DSObject.Tables[s_condtable].Rows[i_cond_ind]["tilst_objectid"].ToString(), "T", "");
              }
            }

          }

          AddRibbon();

          // New ISY objects are created only after the panels are bound, so the bindings see the
          // new row.
          if (b_new)
          { dbval_object.NewObject(null, s_wizardtype, null); }

        }
        else
        {
          s_status = "NoWizard";
          this.DialogResult = DialogResult.Cancel;
          this.Close();
        }

        // Import wizards get a fixed size. The default captured below is this size, so import
        // pages return to 400 by 550.
        if (s_wizardtype == "IMPORTONE" || s_wizardtype == "IMPMINSIDE")
        {
          this.ClientSize = new System.Drawing.Size(400, 550);
        }

      // Recorded inside the try block, so after a failure both values stay 0.
      i_default_form_height = this.Height;
      i_default_form_width = this.Width;


      }
      catch (cDBException er)
      {
        // On failure all controls are removed and DialogResult is set to Cancel, so the caller can
        // tell the wizard did not start.
        cUserMessage.ShowMessage(er.JTMessage, cStartData.JTFormTitle);
        this.Controls.Clear();
        this.DialogResult = DialogResult.Cancel;
      }
      catch (Exception e)
      {
        cUserMessage.ExceptionHandling(e);
        this.Controls.Clear();
        this.DialogResult = DialogResult.Cancel;
      }


    }


    /// <summary>
    /// Each popup container edit receives the object's DataSet when it opens, not when it is
    /// created.
    /// </summary>
    private void cDefectForm_jtpopupeditpopup(object sender, System.EventArgs e)
    {
      ((cJTPopupContainerEdit)sender).SetDataSet(dbval_object.DSObject);
    }


    /// <summary>
    /// Handles CheckedChanged for checkboxes in Wizard
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Eventargs</param>
    private void cJTWizard_CheckedChanged(object sender, System.EventArgs e)
    {
      // Allows CB_EXECJOB to be checked only when the defect row's rettet is "J". Otherwise a
      // message is shown and the box is unchecked. The second CheckedChanged this raises finds the
      // box unchecked and does nothing.
      if (((Control)sender).Name.ToLower() == "cb_execjob")
      {
        if (((cJTCheckEdit)sender).Checked)
        {
          if (((cDefect)dbval_object).DSObject.Tables["t119feil"].Rows[0]["rettet"].ToString() != "J")
          {
            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JOBNOTEXIST"), cStartData.JTFormTitle);
            ((cJTCheckEdit)sender).Checked = false;
          }
        }
      }
    }

    private void UpdateConditionData(cDetPanel pan_det)
    {

      foreach (Control c in pan_det.Controls)
      {
        if (c.Name == "DEFECTACTION")
        {
        }
      }
    }


    /// <summary>
    /// Validete the Form If validation OK, returns "OK"
    /// </summary>
    /// <returns>Result as string</returns>
    public string ValidateForm(cDetPanel pan_detpanel, string s_page)
    {
      // Returns "OK" or a message. Exceptions become strings: a form exception through
      // GetJTEventMessage("New"), and a field exception through JTMessage. On TILST_AVL the
      // CheckValue result is returned as it is, so a result such as "OVERLIMIT" reaches the
      // caller, which treats it specially.
      string s_result = "OK";

      try
      {

        // A null panel passes without checks.
        if (pan_detpanel != null)
        {
          s_result = pan_detpanel.ValidateDetPanel();
          if (s_result != "OK")
          {
            throw new cValidateFormException(s_result);
          }

          if (s_page == "TILST_AVL")
          {
            // Copies the value of whichever typed editor sits on the panel into txb_condreading,
            // checking the D, N and C editors in that order.
            if (com_cond != null && pan_detpanel.Controls.Contains(com_cond))
            {
              txb_condreading.EditValue = com_cond.EditValue;
            }
            else if (num_cond != null && pan_detpanel.Controls.Contains(num_cond))
            {
              txb_condreading.EditValue = num_cond.EditValue;
            }
            else if (chr_cond != null && pan_detpanel.Controls.Contains(chr_cond))
            {
              txb_condreading.EditValue = chr_cond.EditValue;
            }

            // A reading without a date gets the current time written through its binding, but
            // validation still fails with MISSINGDATE. The user sees the filled date and must
            // press Next again.
            if (txb_condreading.EditValue.ToString().Length > 0)
            {
              if (dt_cond.EditValue.ToString().Length == 0)
              {
                dt_cond.EditValue = DateTime.Now;
                dt_cond.DataBindings[0].WriteValue();

                throw new FDVLib.cValidateFieldException(cJTApplicationText.GetUserMessage("MISSINGDATE"));
              }

            }



            // Stores the reading in the current row, then CheckValue compares it for the row's
            // tilst_objectid. Its result is saved in limitstatus and also returned.
            dbval_object.DSObject.Tables[s_condtable].Rows[i_cond_ind]["verdi"] = txb_condreading.EditValue;
            s_result = cCondition.CheckValue(activeconn, cFunctions.ObjectIdToString(dbval_object.DSObject.Tables[s_condtable].Rows[i_cond_ind]["tilst_objectid"]), cFunctions.ObjectIdToString(dbval_object.DSObject.Tables[s_condtable].Rows[i_cond_ind]["verdi"]));

            dbval_object.DSObject.Tables[s_condtable].Rows[i_cond_ind]["limitstatus"] = s_result;

          }
          else if (s_page == "TILST_FEIL")
          {
            UpdateConditionData(pan_detpanel);

          }


        }
      }
      catch (cValidateFormException e)
      {
        s_result = e.GetJTEventMessage("New");
      }
      catch (cValidateFieldException e)
      {
        s_result = e.JTMessage;
      }
      catch (Exception e)
      {
        s_result = e.Message;
      }
      finally
      {
      }
      return s_result;
    }


    /// <summary>
    /// Context menu of the KVITTERT_TEKST memo, with one item that inserts the standard text.
    /// </summary>
    private ContextMenuStrip exe_txt_men;
    private cJTMemoEdit txb_exe_txt;

    /// <summary>
    /// Any menu item replaces the whole memo text with STDEXECUTIONTXT from jt_kunde; nvl yields ''
    /// when that column is null.
    /// </summary>
    void exe_txt_men_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      if (txb_exe_txt != null)
      {
        string s_behText = "";

        string s_result = activeconn.GetText("select nvl(STDEXECUTIONTXT,'') from jt_kunde", ref s_behText);

        txb_exe_txt.EditValue = s_behText;
      }
    }



    /// <summary>   Check if listBoxes have selected values </summary>
    /// <param name="wiz_page">Current wizard</param>
    /// <returns>bool</returns>
    private bool CheckListBox(DevExpress.XtraWizard.WizardPage wiz_page, string s_charttype)
    {
      // Returns true when a required selection is missing, which blocks leaving TAB2_POINTS for
      // TAB7. For PLAN, SNIT, OPPR, RELS and TRDF, a BOLTER list with nothing selected returns
      // true. TRDF also needs one of the three direction boxes checked. Other chart types and
      // caught exceptions return false.
      string s_temp = string.Empty;
      cDetPanel dbtckPanel = null;
      bool b_status = false;

      try
      {
        // Keeps the last control on the page and assumes it is a cDetPanel. A different control
        // type throws and is reported by the catch.
        for (int ii = 0; ii < wiz_page.Controls.Count; ii++)
        {
          dbtckPanel = (cDetPanel)wiz_page.Controls[ii];
        }

        if (dbtckPanel != null)
        {
          if (s_charttype == "PLAN" || s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "RELS" || s_charttype == "TRDF")
          {

            for (int j = 0; j < dbtckPanel.ListBoxes.Count; j++)
            {
              s_temp = ((cJTListBox)dbtckPanel.ListBoxes[j]).Name.ToString();
              if (s_temp == "BOLTER")
              {
                if (((cJTListBox)dbtckPanel.ListBoxes[j]).SelectedIndex == -1)
                {
                  b_status = true;
                  return b_status;
                }
              }

            }

              // TRDF with at least one list needs at least one direction. For example, no box
              // checked returns true, and only RADIELL checked returns false.
              if (s_charttype == "TRDF" && dbtckPanel.ListBoxes.Count > 0)
              {
                  if (cb_setning != null && cb_setning.Checked)
                  { b_status = false; return b_status; }
                  if (cb_parallell != null && cb_parallell.Checked)
                  { b_status = false; return b_status; }
                  if (cb_normal != null && cb_normal.Checked)
                  { b_status = false; return b_status; }

                  b_status = true;
                  return b_status;
              }


          }
        }

      }
      catch (Exception er)
      {
        cUserMessage.ShowMessage(er.Message, cStartData.JTFormTitle);
      }
      return b_status;
    }

    /// <summary>   Hide the specified fields  </summary>
    /// <param name="wiz_page">Current wizard</param>
    /// <returns>void</returns>
    private void HideFields(DevExpress.XtraWizard.WizardPage wiz_page, string s_charttype)
    {
      // Adapts TAB2_POINTS to the chart type. It hides the editors that type does not use,
      // together with labels named "LABEL_" plus the editor name. Kept editors are reloaded for
      // the node, coloured as mandatory and, for lookups, marked mandatory.
      cDetPanel dbtckPanel = null;
      string s_temp = string.Empty;
      string s_temp1 = string.Empty;
      System.Drawing.Color bg = cJTWinLayout.Mandatory_BackColor;

      for (int ii = 0; ii < wiz_page.Controls.Count; ii++)
      {
        dbtckPanel = (cDetPanel)wiz_page.Controls[ii];
      }

      if (dbtckPanel != null)
      {
        // The three direction boxes apply only to TRDF, so for every other type they are hidden
        // with their labels.
        for (int ii = 0; ii < dbtckPanel.CheckEdits.Count; ii++)
        {
          if (s_charttype != "TRDF")
          {
            s_temp = ((cJTCheckEdit)dbtckPanel.CheckEdits[ii]).Name.ToString();
            if (s_temp == "SETNING" || s_temp == "RADIELL" || s_temp == "TANGENTIELL")
            {
              ((cJTCheckEdit)dbtckPanel.CheckEdits[ii]).Visible = false;
              for (int j = 0; j < dbtckPanel.Labels.Count; j++)
              {
                s_temp1 = ((cJTLabel)dbtckPanel.Labels[j]).Name.ToString();
                if (s_temp1 == "LABEL_" + s_temp)
                {
                  ((cJTLabel)dbtckPanel.Labels[j]).Visible = false;
                }
              }
            }
          }
        }

        // Point-based types keep only the BOLTER list; every other type hides BOLTER.
        for (int ii = 0; ii < dbtckPanel.ListBoxes.Count; ii++)
        {
          if (s_charttype == "PLAN" || s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "RELS" || s_charttype == "TRDF")
          {
            s_temp = ((cJTListBox)dbtckPanel.ListBoxes[ii]).Name.ToString();
            if (s_temp != "BOLTER")
            {
              ((cJTListBox)dbtckPanel.ListBoxes[ii]).Visible = false;
              for (int j = 0; j < dbtckPanel.Labels.Count; j++)
              {
                s_temp1 = ((cJTLabel)dbtckPanel.Labels[j]).Name.ToString();
                if (s_temp1 == "LABEL_" + s_temp)
                {
                  ((cJTLabel)dbtckPanel.Labels[j]).Visible = false;
                }
              }
            }
            else
            {
              lob_chart = (cJTListBox)dbtckPanel.ListBoxes[ii];

              // Reloads the bolt list for the current node code, which CHARTDPMIN may already have
              // replaced.
              lob_chart.UpdateData(wiznode.NodeCode);

              lob_chart.BackColor = bg;
            }
          }
          else
          {
            s_temp = ((cJTListBox)dbtckPanel.ListBoxes[ii]).Name.ToString();
            if (s_temp == "BOLTER")
            {
              ((cJTListBox)dbtckPanel.ListBoxes[ii]).Visible = false;
              for (int j = 0; j < dbtckPanel.Labels.Count; j++)
              {
                s_temp1 = ((cJTLabel)dbtckPanel.Labels[j]).Name.ToString();
                if (s_temp1 == "LABEL_" + s_temp)
                {
                  ((cJTLabel)dbtckPanel.Labels[j]).Visible = false;
                }
              }
            }
          }
        }

        // Lookups kept per type: PORE keeps PORE; VANN keeps VANNSTAND; LEKK keeps LEKKASJE; LOGN
        // keeps LEKKASJE and NEDBOR; VOGP keeps PORE and VANNSTAND; VOGL and VMOL keep VANNSTAND
        // and LEKKASJE; SMOV keeps BOLT and VANNSTAND; VLON keeps VANNSTAND, LEKKASJE and NEDBOR.
        // Other types leave lookups unchanged.
        for (int ii = 0; ii < dbtckPanel.LookupEdits.Count; ii++)
        {
          if (s_charttype == "PORE")
          {
            s_temp = ((cJTLookUpEdit)dbtckPanel.LookupEdits[ii]).Name.ToString();
            if (s_temp != "PORE")
            {
              ((cJTLookUpEdit)dbtckPanel.LookupEdits[ii]).Visible = false;
              for (int j = 0; j < dbtckPanel.Labels.Count; j++)
              {
                s_temp1 = ((cJTLabel)dbtckPanel.Labels[j]).Name.ToString();
                if (s_temp1 == "LABEL_" + s_temp)
                {
                  ((cJTLabel)dbtckPanel.Labels[j]).Visible = false;
                }
              }
            }
            else
            {
              // Each kept lookup overwrites com_chart, so the field ends on the last kept lookup
              // in list order.
              com_chart = (cJTLookUpEdit)dbtckPanel.LookupEdits[ii];

              com_chart.UpdateData(wiznode.NodeCode);

              com_chart.BackColor = bg;
              com_chart.Mandatory = true;
            }
          }
          else if (s_charttype == "VANN")
          {
            s_temp = ((cJTLookUpEdit)dbtckPanel.LookupEdits[ii]).Name.ToString();
            if (s_temp != "VANNSTAND")
            {
              ((cJTLookUpEdit)dbtckPanel.LookupEdits[ii]).Visible = false;
              for (int j = 0; j < dbtckPanel.Labels.Count; j++)
              {
                s_temp1 = ((cJTLabel)dbtckPanel.Labels[j]).Name.ToString();
                if (s_temp1 == "LABEL_" + s_temp)
                {
                  ((cJTLabel)dbtckPanel.Labels[j]).Visible = false;
                }
              }
            }
            else
            {
              com_chart = (cJTLookUpEdit)dbtckPanel.LookupEdits[ii];

              com_chart.UpdateData(wiznode.NodeCode);

              com_chart.BackColor = bg;
              com_chart.Mandatory = true;
            }
          }
          else if (s_charttype == "LEKK")
          {
            s_temp = ((cJTLookUpEdit)dbtckPanel.LookupEdits[ii]).Name.ToString();
            if (s_temp != "LEKKASJE")
            {
              ((cJTLookUpEdit)dbtckPanel.LookupEdits[ii]).Visible = false;
              for (int j = 0; j < dbtckPanel.Labels.Count; j++)
              {
                s_temp1 = ((cJTLabel)dbtckPanel.Labels[j]).Name.ToString();
                if (s_temp1 == "LABEL_" + s_temp)
                {
                  ((cJTLabel)dbtckPanel.Labels[j]).Visible = false;
                }
              }
            }
            else
            {
              com_chart = (cJTLookUpEdit)dbtckPanel.LookupEdits[ii];

              com_chart.UpdateData(wiznode.NodeCode);

              com_chart.BackColor = bg;
              com_chart.Mandatory = true;
            }
          }
          else if (s_charttype == "LOGN")
          {
            s_temp = ((cJTLookUpEdit)dbtckPanel.LookupEdits[ii]).Name.ToString();
            if (s_temp != "LEKKASJE" && s_temp != "NEDBOR")
            {
              ((cJTLookUpEdit)dbtckPanel.LookupEdits[ii]).Visible = false;
              for (int j = 0; j < dbtckPanel.Labels.Count; j++)
              {
                s_temp1 = ((cJTLabel)dbtckPanel.Labels[j]).Name.ToString();
                if (s_temp1 == "LABEL_" + s_temp)
                {
                  ((cJTLabel)dbtckPanel.Labels[j]).Visible = false;
                }
              }
            }
            else
            {
              com_chart = (cJTLookUpEdit)dbtckPanel.LookupEdits[ii];

              com_chart.UpdateData(wiznode.NodeCode);

              com_chart.BackColor = bg;
              com_chart.Mandatory = true;
            }
          }
          else if (s_charttype == "VOGP")
          {
            s_temp = ((cJTLookUpEdit)dbtckPanel.LookupEdits[ii]).Name.ToString();
            if (s_temp != "PORE" && s_temp != "VANNSTAND")
            {
              ((cJTLookUpEdit)dbtckPanel.LookupEdits[ii]).Visible = false;
              for (int j = 0; j < dbtckPanel.Labels.Count; j++)
              {
                s_temp1 = ((cJTLabel)dbtckPanel.Labels[j]).Name.ToString();
                if (s_temp1 == "LABEL_" + s_temp)
                {
                  ((cJTLabel)dbtckPanel.Labels[j]).Visible = false;
                }
              }
            }
            else
            {
              com_chart = (cJTLookUpEdit)dbtckPanel.LookupEdits[ii];

              com_chart.UpdateData(wiznode.NodeCode);

              com_chart.BackColor = bg;
              com_chart.Mandatory = true;
            }
          }
          else if (s_charttype == "VOGL" || s_charttype == "VMOL")
          {
            s_temp = ((cJTLookUpEdit)dbtckPanel.LookupEdits[ii]).Name.ToString();
            if (s_temp != "VANNSTAND" && s_temp != "LEKKASJE")
            {
              ((cJTLookUpEdit)dbtckPanel.LookupEdits[ii]).Visible = false;
              for (int j = 0; j < dbtckPanel.Labels.Count; j++)
              {
                s_temp1 = ((cJTLabel)dbtckPanel.Labels[j]).Name.ToString();
                if (s_temp1 == "LABEL_" + s_temp)
                {
                  ((cJTLabel)dbtckPanel.Labels[j]).Visible = false;
                }
              }
            }
            else
            {
              com_chart = (cJTLookUpEdit)dbtckPanel.LookupEdits[ii];

              com_chart.UpdateData(wiznode.NodeCode);

              com_chart.BackColor = bg;
              com_chart.Mandatory = true;
            }
          }
          else if (s_charttype == "SMOV")
          {
            s_temp = ((cJTLookUpEdit)dbtckPanel.LookupEdits[ii]).Name.ToString();
            if (s_temp != "BOLT" && s_temp != "VANNSTAND")
            {
              ((cJTLookUpEdit)dbtckPanel.LookupEdits[ii]).Visible = false;
              for (int j = 0; j < dbtckPanel.Labels.Count; j++)
              {
                s_temp1 = ((cJTLabel)dbtckPanel.Labels[j]).Name.ToString();
                if (s_temp1 == "LABEL_" + s_temp)
                {
                  ((cJTLabel)dbtckPanel.Labels[j]).Visible = false;
                }
              }
            }
            else
            {
              com_chart = (cJTLookUpEdit)dbtckPanel.LookupEdits[ii];

              com_chart.UpdateData(wiznode.NodeCode);

              com_chart.BackColor = bg;
              com_chart.Mandatory = true;
            }
          }
          else if (s_charttype == "VLON")
          {
            s_temp = ((cJTLookUpEdit)dbtckPanel.LookupEdits[ii]).Name.ToString();
            if (s_temp != "VANNSTAND" && s_temp != "LEKKASJE" && s_temp != "NEDBOR")
            {
              ((cJTLookUpEdit)dbtckPanel.LookupEdits[ii]).Visible = false;
              for (int j = 0; j < dbtckPanel.Labels.Count; j++)
              {
                s_temp1 = ((cJTLabel)dbtckPanel.Labels[j]).Name.ToString();
                if (s_temp1 == "LABEL_" + s_temp)
                {
                  ((cJTLabel)dbtckPanel.Labels[j]).Visible = false;
                }
              }
            }
            else
            {
              com_chart = (cJTLookUpEdit)dbtckPanel.LookupEdits[ii];

              com_chart.UpdateData(wiznode.NodeCode);

              com_chart.BackColor = bg;
              com_chart.Mandatory = true;
            }
          }
        }
      }

    }


    /// <summary>
    /// Keeps the flag in step with CB_EXECJOB so the finish handler does not need the control.
    /// </summary>
    void cb_kvitter_korrAO_CheckStateChanged(object sender, System.EventArgs e)
    {
      if (cb_kvitter_korrAO.Checked)
      {
        b_kvitter_korrAO = true;
      }
      else
      {
        b_kvitter_korrAO = false;
      }
    }

    /// <summary>
    /// Acts only when the TEKOK module is not enabled. Checking RETTET reveals CB_EXECJOB.
    /// Unchecking RETTET clears it, which resets b_kvitter_korrAO through its own handler, and
    /// hides it again.
    /// </summary>
    void cb_opprett_korrAO_CheckStateChanged(object sender, System.EventArgs e)
    {
      if (!cStartData.CheckModule("TEKOK"))
      {
        if (cb_opprett_korrAO.Checked)
        {
          cb_kvitter_korrAO.Visible = true;
          lbl_kvitter_korrAO.Visible = true;
        }
        else
        {
          cb_kvitter_korrAO.Checked = false;
          cb_kvitter_korrAO.Visible = false;
          lbl_kvitter_korrAO.Visible = false;
        }
      }
    }

    private void GetPages(string s_var)
    {
      // Reads the TABPAGE rows for this variant: visible, category WIZARD, level 1, owned by the
      // database owner, default resolution, ordered by sortering. Rows whose module is disabled
      // are skipped. A failed read or any exception stops page building without a message, and the
      // constructor then works with the pages that were added.
      string s_result = "OK";
      int i;

      try
      {
        DataSet ds_ledetkster = new DataSet();

        string SQLFields = "select ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, feltnavn, felttype, sortering, modul, hoyde, bredde from objektledetekster";
        // Quotes are doubled so the owner and variant stay string literals.
        string SQLWhere = "  brukerid = '" + cStartData.DBOwner.ToUpper().Replace("'", "''") +
            "' and felttype = 'TABPAGE' and vis <> 'N' and kategori = 'WIZARD' and nivaa = 1 and variant = '" + s_var.Replace("'", "''") + "' and skjermopplosning = 'DEFAULT'";
        string SQLOrder = " order by sortering";

        s_result = activeconn.GetConfigDataSet(ref ds_ledetkster, "objektledetekster", "objektledetekster", SQLFields, SQLWhere, SQLOrder, cStartData.ConfigType);
        if (s_result != "OK")
        { throw new cDBException(s_result); }

        if (ds_ledetkster.Tables["objektledetekster"].Rows.Count > 0)
        {
          foreach (DataRowView drwv in ds_ledetkster.Tables["objektledetekster"].DefaultView)
          {
            DataRow dr = drwv.Row;

            if (cStartData.CheckModule(dr["modul"].ToString()))
            {

              string s_field = dr["feltnavn"].ToString();

              #region height and width
              // A larger non-empty hoyde or bredde raises the shared size. A value that fails to
              // convert ends this block, so a bad hoyde also skips bredde.
              try
              {
                if (dr["hoyde"].ToString().Length > 0)
                {
                    i = Convert.ToInt32(dr["hoyde"]);
                    if (i > i_height)
                    { i_height = i; }

                }
                if (dr["bredde"].ToString().Length > 0)
                {
                    i = Convert.ToInt32(dr["bredde"]);
                    if (i > i_width)
                    { i_width = i; }

                }
              }
              catch
              {

              }
              #endregion
              // A name such as "WIZ_TAB" inserts all pages of variant "TAB" at this point of the
              // order. The name "WIZ_" alone is added as an ordinary page.
              if (s_field.Length > 4 && s_field.Substring(0, 4) == "WIZ_")
              {
                GetPages(s_field.Substring(4));
                s_field = null;
              }

              if (s_field != null)
              {
                // Title and tooltip come from the columns named with the language suffix, for
                // example ledetekst_en and tooltip_en.
                AddOnePage(s_var, s_field, dr["ledetekst_" + cStartData.LangSuffix].ToString(), dr["tooltip_" + cStartData.LangSuffix].ToString());
              }

            }
          }
        }
      }
      catch (cDBException e)
      {
        s_result = e.JTMessage;
      }
      catch (Exception e)
      {
        s_result = e.Message;
      }
    }


    private void AddOnePage(string s_type, string s_fieldname, string s_title, string s_desc)
    {

      bool b_show = true;

      // Condition pages are left out when this wizard is not itself TILST_FEIL and the condition
      // table is not one of the _t or _s tables.
      if ((s_fieldname == "TILST_AVL" || s_fieldname == "TILST_FEIL") && s_wizardtype != "TILST_FEIL")
      {
        if (s_condtable != "t161tilstander_verdi_t" && s_condtable != "t161tilstander_verdi_s")
        {
          b_show = false;
        }
      }

      if (b_show)
      {

        // The page is added before anything else, so a recorded index equals its position among
        // all pages added so far.
        DevExpress.XtraWizard.WizardPage dbtckPage = new DevExpress.XtraWizard.WizardPage();

        wizardControl1.Pages.Add(dbtckPage);

        if (s_fieldname == "TILST_AVL")
        {
            // Tilstander OK
            i_cond_page = wizardControl1.Pages.Count - 1;
        }

        if (s_fieldname == "TILST_FEIL")
        {
            // Tilstander Avvik
            i_conddef_page = wizardControl1.Pages.Count - 1;
        }

        // The page name is the configuration field name, and the page-changing handler branches on
        // it.
        dbtckPage.DescriptionText = s_desc;
        dbtckPage.Location = new System.Drawing.Point(0, 0);
        dbtckPage.Name = s_fieldname;
        dbtckPage.Size = new System.Drawing.Size(444, 300);
        dbtckPage.Text = s_title;

        // Only the TILST_FEIL panel is built for the condition table; other panels get an empty
        // condition type.
        string s_condtype = "";
        if (s_fieldname == "TILST_FEIL")
        {
          s_condtype = s_condtable;
        }

        // The plant page holds a plant chooser filling the page instead of a panel. Choosing a row
        // moves to the next page, and the wizard area is forced to 700 by 700.
        if (s_wizardtype == "PLANTCARD" && s_fieldname == "PLANT")
        {
          cChooseOutDoorPlant anlform = new cChooseOutDoorPlant(activeconn);
          anlform.jtrowselected += new EventHandler(temp_jtrowselected);
          anlform.Dock = System.Windows.Forms.DockStyle.Fill;
          dbtckPage.Controls.Add(anlform);
          dbtckPage.Height = 700;
          dbtckPage.Width = 700;
          this.i_width = 700;
          this.i_height = 700;
          if (dbtckPage.Width > wizardControl1.Width - 50)
          {
            wizardControl1.Width = dbtckPage.Width + 50;
          }
          anlform.AdjustColumns();

        }
        else
        {

          // A panel is generated from configuration for this variant and field. The searches below
          // keep references to named editors; when several panels contain the same name, the last
          // one built wins.
          cDetPanel control = new cDetPanel(activeconn, "SeldaNex.cJTWizard", dbval_object, "WIZARD", s_type, s_fieldname, s_condtype);

          #region get controls

          for (int i = 0; i < control.TextControlsVal.Count; i++)
          {
            if (s_fieldname == "TILST_AVL" && ((Control)control.TextControlsVal[i]).Name.ToUpper() == "VERDI")
            {
              txb_condreading = (cJTTextEdit)control.TextControlsVal[i];
            }
          }

          // Each KVITTERT_TEKST memo gets a fresh context menu with one InsertSTDTxt item tagged
          // StdExeTxt.
          for (int i = 0; i < control.MemoEdits.Count; i++)
          {
              if (((Control)control.MemoEdits[i]).Name.ToUpper() == "KVITTERT_TEKST")
              {
                  txb_exe_txt = (cJTMemoEdit)control.MemoEdits[i];


                  exe_txt_men = new ContextMenuStrip();

                  txb_exe_txt.ContextMenuStrip = exe_txt_men;

                  ToolStripMenuItem menu = new System.Windows.Forms.ToolStripMenuItem(JTLib.cJTApplicationText.GetUserMessage("InsertSTDTxt"));
                  menu.Tag = "StdExeTxt";
                  exe_txt_men.Items.Add(menu);

                  menu = null;
                  exe_txt_men.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.exe_txt_men_ItemClicked);



              }

          }


          // With NISOko set, STATIC_RESS_UTF grids become read-only.
          if (cStartData.NISOko)
          {
              for (int i = 0; i < control.ListGrids.Count; i++)
              {
                  if (((Control)control.ListGrids[i]).Name.ToUpper() == "STATIC_RESS_UTF")
                  {
                      ((cJTDetailGridControl)control.ListGrids[i]).SetReadOnly();
                  }
              }
          }


          for (int i = 0; i < control.SpecialComboBoxes.Count; i++)
          {
            ((cJTPopupContainerEdit)control.SpecialComboBoxes[i]).jtpopupeditpopup += new System.EventHandler(this.cDefectForm_jtpopupeditpopup);
          }
          for (int i = 0; i < control.ButtonEdits.Count; i++)
          {
            if (((Control)(cJTCodeTextEdit)control.ButtonEdits[i]).Name.ToUpper() == "OBJID")
            {
              this.be_equip = (cJTCodeTextEdit)control.ButtonEdits[i];
            }
          }

          for (int i = 0; i < control.CheckEdits.Count; i++)
          {
            if (((Control)(cJTCheckEdit)control.CheckEdits[i]).Name.ToUpper() == "KVITTER_SJEKK")
            {
              this.cb_kvitter_check = (cJTCheckEdit)control.CheckEdits[i];
            }
            if (((Control)(cJTCheckEdit)control.CheckEdits[i]).Name.ToUpper() == "KVITTER_TILST")
            {
              this.cb_kvitter_tilst = (cJTCheckEdit)control.CheckEdits[i];
            }

            if (((Control)(cJTCheckEdit)control.CheckEdits[i]).Name.ToUpper() == "RETTET")
            {
              cb_opprett_korrAO = (cJTCheckEdit)control.CheckEdits[i];
              cb_opprett_korrAO.CheckStateChanged += new System.EventHandler(this.cb_opprett_korrAO_CheckStateChanged);
            }

            // CB_EXECJOB starts hidden. Only the RETTET handler can show it.
            if (((Control)(cJTCheckEdit)control.CheckEdits[i]).Name.ToUpper() == "CB_EXECJOB")
            {
              cb_kvitter_korrAO = (cJTCheckEdit)control.CheckEdits[i];
              cb_kvitter_korrAO.CheckStateChanged += new System.EventHandler(this.cb_kvitter_korrAO_CheckStateChanged);
              cb_kvitter_korrAO.Visible = false;
            }

          }

          for (int i = 0; i < control.Labels.Count; i++)
          {
            if ((cJTLabel)control.Labels[i] != null && ((Control)(cJTLabel)control.Labels[i]).Name.ToUpper() == "LABEL_CB_EXECJOB")
            {
              lbl_kvitter_korrAO = (cJTLabel)control.Labels[i];
              lbl_kvitter_korrAO.Visible = false;
            }
          }

          for (int i = 0; i < control.DateEdits.Count; i++)
          {
            if (((Control)control.DateEdits[i]).Name.ToUpper() == "PABEGYNT_DATO")
            {
              dt_exeDate = (cJTDateEdit)control.DateEdits[i];
            }
            if (((Control)control.DateEdits[i]).Name.ToUpper() == "DATO")
            {
              dt_defectDate = (cJTDateEdit)control.DateEdits[i];
            }
          }

          // TILST_AVL supplies the D-type lookup and the reading date that ValidateForm checks.
          if (s_fieldname == "TILST_AVL")
          {

            if (control.LookupEdits != null)
            {
              for (int i = 0; i < control.LookupEdits.Count; i++)
              {
                if (((Control)control.LookupEdits[i]).Name.ToUpper() == "VERDI_STRING")
                {
                  com_cond = (cJTLookUpEdit)control.LookupEdits[i];
                }
              }
            }

            if (control.DateEdits != null)
            {
              for (int i = 0; i < control.DateEdits.Count; i++)
              {
                if (((Control)control.DateEdits[i]).Name.ToUpper() == "AVLEST_DATO")
                {
                  dt_cond = (cJTDateEdit)control.DateEdits[i];
                }
              }
            }

          }

          // The chart type page supplies the type, name and object id captured when it is left.
          if (s_fieldname == "TAB1_CHARTDP")
          {



            if (control.LookupEdits != null)
            {
              for (int i = 0; i < control.LookupEdits.Count; i++)
              {
                if (((Control)control.LookupEdits[i]).Name.ToUpper() == "TYPE")
                {
                  com_chart = (cJTLookUpEdit)control.LookupEdits[i];
                }
              }
            }

            if (control.TextControlsVal != null)
            {
              for (int i = 0; i < control.TextControlsVal.Count; i++)
              {
                if (((Control)control.TextControlsVal[i]).Name.ToUpper() == "KURVENAVN")
                {
                  txb_chartname = (cJTTextEdit)control.TextControlsVal[i];
                }
              }
            }

            if (control.ButtonEdits != null)
            {
              for (int i = 0; i < control.ButtonEdits.Count; i++)
              {
                if (((Control)(cJTCodeTextEdit)control.ButtonEdits[i]).Name.ToUpper() == "UTS_OBJECTID")
                {
                  txb_u_objid = (cJTCodeTextEdit)control.ButtonEdits[i];
                }
              }
            }

          }

          // The points page supplies the series lookups, the bolt list and the direction boxes
          // used by HideFields, CheckListBox and InsertAllChartDetails.
          if (s_fieldname == "TAB2_POINTS")
          {

            if (control.LookupEdits != null)
            {
              for (int i = 0; i < control.LookupEdits.Count; i++)
              {
                if (((Control)control.LookupEdits[i]).Name.ToUpper() == "TYPE")
                {
                  com_chart = (cJTLookUpEdit)control.LookupEdits[i];
                }
              }
            }
            if (control.LookupEdits != null)
            {
              for (int i = 0; i < control.LookupEdits.Count; i++)
              {
                if (((Control)control.LookupEdits[i]).Name.ToUpper() == "BOLT")
                {
                  com_bolt = (cJTLookUpEdit)control.LookupEdits[i];
                }
              }
            }

            if (control.LookupEdits != null)
            {
              for (int i = 0; i < control.LookupEdits.Count; i++)
              {
                if (((Control)control.LookupEdits[i]).Name.ToUpper() == "LEKKASJE")
                {
                  com_lekk = (cJTLookUpEdit)control.LookupEdits[i];
                }
              }
            }

            if (control.LookupEdits != null)
            {
              for (int i = 0; i < control.LookupEdits.Count; i++)
              {
                if (((Control)control.LookupEdits[i]).Name.ToUpper() == "PORE")
                {
                  com_pore = (cJTLookUpEdit)control.LookupEdits[i];
                }
              }
            }

            if (control.LookupEdits != null)
            {
              for (int i = 0; i < control.LookupEdits.Count; i++)
              {
                if (((Control)control.LookupEdits[i]).Name.ToUpper() == "VANNSTAND")
                {
                  com_vannst = (cJTLookUpEdit)control.LookupEdits[i];
                }
              }
            }

            if (control.LookupEdits != null)
            {
              for (int i = 0; i < control.LookupEdits.Count; i++)
              {
                if (((Control)control.LookupEdits[i]).Name.ToUpper() == "NEDBOR")
                {
                  com_nedbor = (cJTLookUpEdit)control.LookupEdits[i];
                }
              }
            }

            if (control.ListBoxes != null)
            {
              for (int i = 0; i < control.ListBoxes.Count; i++)
              {
                if (((Control)control.ListBoxes[i]).Name.ToUpper() == "BOLTER")
                {
                  lob_bolter = (cJTListBox)control.ListBoxes[i];
                }
              }
            }


            if (control.CheckEdits != null)
            {
              for (int i = 0; i < control.CheckEdits.Count; i++)
              {
                if (((Control)control.CheckEdits[i]).Name.ToUpper() == "SETNING")
                {
                  cb_setning = (cJTCheckEdit)control.CheckEdits[i];
                }
              }
              for (int i = 0; i < control.CheckEdits.Count; i++)
              {
                if (((Control)control.CheckEdits[i]).Name.ToUpper() == "RADIELL")
                {
                  cb_normal = (cJTCheckEdit)control.CheckEdits[i];
                }
              }
              for (int i = 0; i < control.CheckEdits.Count; i++)
              {
                if (((Control)control.CheckEdits[i]).Name.ToUpper() == "TANGENTIELL")
                {
                  cb_parallell = (cJTCheckEdit)control.CheckEdits[i];
                }
              }
            }

          }

          // The import page supplies file, object, parameter and flag editors. IMPDAMPART is
          // pre-filled with the node code, so wiznode must be set for import wizards.
          if (s_fieldname == "TAB1_IMPORTONE")
          {
            if (control.ButtonEdits != null)
            {
              for (int i = 0; i < control.ButtonEdits.Count; i++)
              {
                if (((Control)control.ButtonEdits[i]).Name.ToUpper() == "IMPORTFILE")
                {
                  txb_importfile = (cJTCodeTextEdit)control.ButtonEdits[i];
                }
                if (((Control)control.ButtonEdits[i]).Name.ToUpper() == "IMPDAMPART")
                {
                  ((cJTCodeTextEdit)control.ButtonEdits[i]).EditValue = wiznode.NodeCode;
                }
              }
            }

            for (int i = 0; i < control.ButtonEdits.Count; i++)
            {
              if (((Control)(cJTCodeTextEdit)control.ButtonEdits[i]).Name.ToUpper() == "OBJID")
              {
                this.txb_objid = (cJTCodeTextEdit)control.ButtonEdits[i];
              }

            }

            if (control.LookupEdits != null)
            {
              for (int i = 0; i < control.LookupEdits.Count; i++)
              {
                if (((Control)control.LookupEdits[i]).Name.ToUpper() == "PARAMNR")
                {
                  com_typetoimport = (cJTLookUpEdit)control.LookupEdits[i];
                }
              }
            }

            if (control.CheckEdits != null)
            {
              for (int i = 0; i < control.CheckEdits.Count; i++)
              {
                if (((Control)control.CheckEdits[i]).Name.ToUpper() == "AUTOGENERATE")
                {
                  cb_autogen = (cJTCheckEdit)control.CheckEdits[i];
                }
              }

              for (int i = 0; i < control.CheckEdits.Count; i++)
              {
                if (((Control)control.CheckEdits[i]).Name.ToUpper() == "REPLACEMEASUREVALUE")
                {
                  cb_replace = (cJTCheckEdit)control.CheckEdits[i];
                }
              }
            }

          }

          #endregion

          // Controls whose names start with DYNAMIC_ or DYNAMICHEIGHT_ fill the panel. The
          // 8-character prefix check does not match DYNAMICHEIGHT_, so the second test is reached.
          foreach (Control ctrl in control.Controls)
          {
            if (ctrl.Name.Length > 8 && ctrl.Name.Substring(0, 8) == "DYNAMIC_")
            {
              ctrl.Dock = DockStyle.Fill;
            }
            else if (ctrl.Name.Length > 14 && ctrl.Name.Substring(0, 14) == "DYNAMICHEIGHT_")
            {
              ctrl.Dock = DockStyle.Fill;
            }
          }
          control.Location = new System.Drawing.Point(0, 0);
          // Sized from the panel's working area plus 10, then docked to fill its page.
          control.Size = new System.Drawing.Size(control.WorkWidth, control.WorkHeight + 10);
          control.Dock = DockStyle.Fill;

          dbtckPage.Height = control.Width;
          dbtckPage.Width = control.Height;


          // Keeps a 50-pixel margin. For example, a control width of 520 and a page width of 500
          // widen the control to 550.
          if (dbtckPage.Width > wizardControl1.Width - 50)
          {
            wizardControl1.Width = dbtckPage.Width + 50;
          }

          // Empty panels are not attached. A TILST_FEIL panel in a wizard of another type is held
          // in pan_defect instead of being placed on its page.
          if (control.Controls.Count > 0)
          {

            if (s_fieldname == "TILST_FEIL" && s_fieldname != s_wizardtype)
            {
              pan_defect = control;
            }
            else
            {
              dbtckPage.Controls.Add(control);
            }
          }

          // Binding happens even for panels kept off a page, so pan_defect is ready when attached
          // later.
          control.UpdatePanelBinding(dbval_object.DSObject);

      }


      }


    }

    void temp_jtrowselected(object sender, EventArgs e)
    {
      // Choosing a plant moves straight to the next page.
      wizardControl1.SelectedPageIndex += 1;
    }

    #region Wizard event methods

    private void wizardControl1_SelectedPageChanging(object sender, DevExpress.XtraWizard.WizardPageChangingEventArgs e)
    {
      // Runs before each page change; setting e.Cancel keeps the current page. Where an error is
      // thrown, e.Cancel is set first, so the catch only shows the message and the move stays
      // cancelled.
      string s_result = "OK";

      try
      {
        string s_fieldname = e.Page.Name;
        string s_prevname = e.PrevPage.Name;

          // In CHARTDPMIN the chosen object id becomes the node code. NewObject uses it further
          // down, after validation.
          if (s_wizardtype == "CHARTDPMIN")
          {
              if (s_prevname == "TAB1_CHARTDP")
              {
                  if (txb_u_objid != null)
                  {
                      s_u_objid = txb_u_objid.EditValue.ToString();
                      wiznode.NodeCode = s_u_objid;
                  }
              }
          }

        // Leaving the chart type page captures type and name, then adapts the target page to that
        // type.
        if (s_prevname == "TAB1_CHARTDP")
        {

          s_charttype = com_chart.EditValue.ToString();
          s_chartname = txb_chartname.EditValue.ToString();

          HideFields((DevExpress.XtraWizard.WizardPage)e.Page, s_charttype);

        }
        else if (s_prevname == "TAB2_POINTS")
        {

          // Moving from the points page to TAB7 is blocked when a bolt or a TRDF direction is
          // missing.
          if (s_fieldname == "TAB7")
          {
            if (CheckListBox((DevExpress.XtraWizard.WizardPage)e.PrevPage, s_charttype))
            {
              e.Cancel = true;

              throw new System.Exception(cJTApplicationText.GetUserMessage("NoChosenBolt"));
            }
          }


        }

        if (s_wizardtype == "DEFECT" || s_wizardtype == "NONCONF")
        {
          // A defect date that cannot be converted counts as now; a date in the future blocks the
          // move.
          if (s_prevname == "TAB1")
          {

            try
            {
              d_defectDate = Convert.ToDateTime(dt_defectDate.EditValue);
            }
            catch
            {
              d_defectDate = DateTime.Now;
            }

            if (d_defectDate > System.DateTime.Now)
            {
              e.Cancel = true;

              throw new System.Exception(cJTApplicationText.GetUserMessage("DATENOTFUT"));
            }

          }
        }

        if (s_wizardtype == "EXECUTEJOB")
        {
          // The start date goes into the first job history row, and an unreadable date becomes
          // now.
          if (s_prevname == "TAB1")
          {

            try
            {
              d_exeDate = Convert.ToDateTime(dt_exeDate.EditValue);
            }
            catch
            {
              d_exeDate = DateTime.Now;
            }

            dbval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["startet_dato"] = d_exeDate;

          }
        }

        // Any move onto the chart type page is cancelled, so it cannot be returned to.
        if (s_fieldname == "TAB1_CHARTDP")
        {
          e.Cancel = true;
        }

        bool b_avvik = false;
        // Pending edits are pushed into the DataSet before validation reads the rows.
        if (s_condtable == "t161tilstander_verdi_t")
        { this.BindingContext[dbval_object.DSObject, "t161tilstander_verdi_t"].EndCurrentEdit(); }
        if (s_condtable == "t161tilstander_verdi_s")
        { this.BindingContext[dbval_object.DSObject, "t161tilstander_verdi_s"].EndCurrentEdit(); }

        if (dbval_object.DSObject != null && dbval_object.ObjectTableName != null)
        {
          this.BindingContext[dbval_object.DSObject, dbval_object.ObjectTableName].EndCurrentEdit();
        }

        // Validation and row stepping apply only when the page being left holds a single non-empty
        // cDetPanel.
        if (e.PrevPage.Controls.Count == 1 && e.PrevPage.Controls[0].GetType() == typeof(SeldaNex.cDetPanel))
        {
          cDetPanel pandetPanel = (cDetPanel)e.PrevPage.Controls[0];
          if (pandetPanel.Controls.Count > 0)
          {

            // Only forward moves are validated; going back keeps s_result "OK".
            if (e.Direction == Direction.Forward)
            {
              s_result = ValidateForm(pandetPanel, s_prevname);
            }



            if (s_result == "OK")
            {
              if (e.Direction == Direction.Forward)
              {

                if (s_prevname == "TILST_AVL" || s_prevname == "TILST_FEIL")
                {

                  // Forward from a condition page leaves the page only after the last row. While more rows
                  // remain, the index moves to the next row and the page change is cancelled, so
                  // the same page is shown again for the next reading. On the last row the change
                  // goes ahead.
                  if (i_cond_ind < dbval_object.DSObject.Tables[s_condtable].Rows.Count - 1)
                  {
                    i_cond_ind += 1;
                    e.Cancel = true;
                  }
                  else
                  {
                    e.Cancel = false;
                  }
                }
              }
              else
              {

                // Going back from TILST_AVL, or onto TILST_FEIL, after the first row keeps the
                // page. Only leaving TILST_AVL moves the index back. A row whose limitstatus is
                // not "OK" is marked as a deviation.
                if (s_prevname == "TILST_AVL" || s_fieldname == "TILST_FEIL")
                {

                  if (i_cond_ind > 0)
                  {
                    if (s_prevname == "TILST_AVL")
                    {
                      i_cond_ind -= 1;
                    }
                    e.Cancel = true;

                    if (dbval_object.DSObject.Tables[s_condtable].Rows[i_cond_ind]["limitstatus"].ToString() != "OK")
                    {
                      b_avvik = true;
                    }
                    else
                    {

                    }

                  }
                }
              }
            }
            else
            {
              // An over-limit reading keeps the page and loads the defect panel for the current
              // row. The panel is attached to the deviation page if that page is empty. Any other
              // failure cancels the move and shows the message.
              if (s_result == "OVERLIMIT")
              {
                e.Cancel = true;

                if (pan_defect != null)
                {
                  pan_defect.UpdatePanelData(dbval_object.DSObject.Tables[s_condtable].Rows[i_cond_ind]["tilst_objectid"].ToString(), "T", "");

                  if (wizardControl1.Pages[i_conddef_page].Controls.Count == 0)
                  {
                    wizardControl1.Pages[i_conddef_page].Controls.Add(pan_defect);
                  }
                }

              }
              else
              {
                e.Cancel = true;
                throw new cDBException(s_result);
              }
            }

            // The per-row condition pages are swapped in and out only for the two
            // t161tilstander_verdi_t and _s tables, the only tables for which AddOnePage keeps
            // TILST_AVL and TILST_FEIL.
            if (s_condtable == "t161tilstander_verdi_t" || s_condtable == "t161tilstander_verdi_s")
            {
              if (s_fieldname == "TILST_AVL")
              {
                NextCondParam();
              }

              // Any target other than TILST_FEIL detaches the defect panel. TILST_FEIL shows it
              // only for a row marked as a deviation.
              if (s_fieldname != "TILST_FEIL")
              {
                if (pan_defect != null)
                {
                  this.wizardControl1.Pages[i_conddef_page].Controls.Remove(pan_defect);
                }
              }
              else
              {
                if (b_avvik)
                {
                  if (pan_defect != null)
                  {
                    pan_defect.UpdatePanelData(dbval_object.DSObject.Tables[s_condtable].Rows[i_cond_ind]["tilst_objectid"].ToString(), "T", "");

                    if (wizardControl1.Pages[i_conddef_page].Controls.Count == 0)
                    {
                      wizardControl1.Pages[i_conddef_page].Controls.Add(pan_defect);
                    }
                  }
                }
              }
            }
          }

        }

        if (s_wizardtype== "CHARTDPMIN")
        {
            if (s_prevname == "TAB1_CHARTDP")
            {
                // The chart object is created only now, under the object id taken from
                // TAB1_CHARTDP.
                dbval_object.NewObject(wiznode.NodeCode, "", wiznode);
            }
        }

        // On import wizards each control of the target page is docked to fill it; the last one is
        // kept for the grid search.
        if (s_wizardtype == "IMPORTONE" || s_wizardtype == "IMPMINSIDE")
        {
          cDetPanel pandetPanel = null;
          for (int i = 0; i < e.Page.Controls.Count; i++)
          {
            pandetPanel = (cDetPanel)e.Page.Controls[i];
            pandetPanel.Dock = DockStyle.Fill;
          }

          // Going back to the file page discards the prepared import data.
          if (s_fieldname == "TAB1_IMPORTONE" && s_prevname == "TAB2_IMPORTONE")
          {
            s_result = ((cCondition)dbval_object).RemoveImportDS();
            if (s_result != "OK")
            {
              e.Cancel = true;
              throw new cDBException(s_result);
            }
          }

          // Leaving the file page reads file, object and parameter, and normalises the flags: any
          // value other than "J", or a missing replace box, becomes "N". SetImportDS then fills
          // dt, whose "event" column is removed before the table is shown read-only in
          // STATIC_IMP_GRID.
          if (s_prevname == "TAB1_IMPORTONE")
          {
            DataTable dt = null;

            grid_excel = null;

            if (txb_importfile.EditValue != null)
            {
              s_importfile = txb_importfile.EditValue.ToString();
            }

            if (txb_objid != null)
            {
              s_objid = txb_objid.EditValue.ToString();
              wiznode.NodeCode = s_objid;
            }

            if (com_typetoimport.EditValue != null)
            {
              s_typetoimport = com_typetoimport.EditValue.ToString();
            }

            s_autogen = cb_autogen.EditValue.ToString();

            if (cb_replace != null)
            {
                s_replace = cb_replace.EditValue.ToString();
            }
            else
            {
                s_replace = "N";
            }

            if (s_autogen != "J")
            { s_autogen = "N"; }

            if (s_replace != "J")
            { s_replace = "N"; }

            s_result = ((cCondition)dbval_object).SetImportDS(wiznode, s_importfile, s_typetoimport, s_autogen,s_replace, ref dt);
            if (s_result != "OK")
            {
              e.Cancel = true;
              throw new cDBException(s_result);
            }

            dt.Columns.Remove("event");

            for (int i = 0; i < pandetPanel.ListGrids.Count; i++)
            {
              if (((Control)pandetPanel.ListGrids[i]).Name == "STATIC_IMP_GRID")
              {
                grid_excel = (cJTDetailGridControl)pandetPanel.ListGrids[i];
                grid_excel.DataSource = dt;
                grid_excel.Dock = DockStyle.Fill;
                grid_excel.SetReadOnly();
              }
            }
          }

          // bredde hoyde endring
          if (s_fieldname == "TAB2_IMPORTONE")
          {
            // The preview page is enlarged to 770 by 710, and every other import page returns to
            // the recorded default.
            this.Height = 710;
            this.Width = 770;
          }
          else
          {
            this.Width = i_default_form_width;
            this.Height = i_default_form_height;
          }

        }
      }

      catch (cDBException er)
      {
        // Errors are only shown here. Whether the page changes depends on e.Cancel as set before
        // the throw.
        cUserMessage.ShowMessage(er.JTMessage, cStartData.JTFormTitle);
      }
      catch (Exception er)
      {
        cUserMessage.ShowMessage(er.Message, cStartData.JTFormTitle);
      }



    }

    /// <summary>
    /// Rebuilds the TILST_AVL panel for row i_cond_ind and does nothing when the index is out of
    /// range. The panel is detached, every reading editor is removed, and the editor matching the
    /// condition type is added: a lookup bound to verdi for D, a text box bound to verdi for N, and
    /// a 60-pixel text box bound to verdi_tekst for C. Then the binding position is set and the
    /// panel reattached.
    /// </summary>
    private void NextCondParam()
    {
      if (i_cond_ind < dbval_object.DSObject.Tables[s_condtable].Rows.Count &&
          i_cond_ind >= 0)
      {
        // Assumes the condition page holds the panel as its first control.
        cDetPanel pan = (cDetPanel)wizardControl1.Pages[i_cond_page].Controls[0];
        wizardControl1.Pages[i_cond_page].Controls.Remove(pan);

        DataRow dr = dbval_object.DSObject.Tables[s_condtable].Rows[i_cond_ind];

        string s_type = cCondition.GetCondType(activeconn, cFunctions.ObjectIdToString(dr["tilst_objectid"]));

        // The VERDI box is taken off the panel but kept as the template and value holder that
        // ValidateForm fills.
        if (txb_condreading != null && pan.Controls.Contains(txb_condreading))
        {
          pan.Controls.Remove(txb_condreading);
        }
        if (com_cond != null && pan.Controls.Contains(com_cond))
        {
          pan.Controls.Remove(com_cond);
        }

        if (num_cond != null && pan.Controls.Contains(num_cond))
        {
          pan.Controls.Remove(num_cond);
        }

        if (chr_cond != null && pan.Controls.Contains(chr_cond))
        {
          pan.Controls.Remove(chr_cond);
        }

        if (s_type == "D")
        {
          // Typed editors are created once, at the VERDI position, and reused for later rows of
          // the same type. Creating one needs txb_condreading to be set.
          if (com_cond == null)
          {
            com_cond = new cJTLookUpEdit(activeconn, (cControl)txb_condreading.Tag, "", dbval_object.DSObject);
            com_cond.Tag = txb_condreading.Tag;
            com_cond.Location = txb_condreading.Location;
            com_cond.Size = txb_condreading.Size;
            com_cond.DataBindings.Add("EditValue", dbval_object.DSObject, s_condtable + ".verdi");

          }
          if (com_cond != null)
          {
            // The lookup reloads its choices for the current row on every visit.
            com_cond.UpdateData(dr);
            if (!pan.Controls.Contains(com_cond))
            {
              pan.Controls.Add(com_cond);
            }
          }
        }
        else if (s_type == "N")
        {
          if (num_cond == null)
          {
            num_cond = new cJTTextEdit();
            num_cond.Tag = txb_condreading.Tag;
            num_cond.Location = txb_condreading.Location;
            num_cond.Size = txb_condreading.Size;
            num_cond.DataBindings.Add("EditValue", dbval_object.DSObject, s_condtable + ".verdi");

          }
          if (num_cond != null)
          {
            if (!pan.Controls.Contains(num_cond))
            {
                pan.Controls.Add(num_cond);
            }
          }
        }
        else if (s_type == "C")
        {
          if (chr_cond == null)
          {
            chr_cond = new cJTTextEdit();
            chr_cond.Tag = txb_condreading.Tag;
            chr_cond.Location = txb_condreading.Location;
            chr_cond.Size = txb_condreading.Size;
            chr_cond.Height = 60;
            chr_cond.DataBindings.Add("EditValue", dbval_object.DSObject, s_condtable + ".verdi_tekst");

          }
          if (chr_cond != null)
          {
            if (!pan.Controls.Contains(chr_cond))
            {
                pan.Controls.Add(chr_cond);
            }
          }
        }

        // Moves every editor bound to the condition table to this row.
        this.BindingContext[dbval_object.DSObject, s_condtable].Position = i_cond_ind;

        wizardControl1.Pages[i_cond_page].Controls.Add(pan);

      }
    }

    private void InsertAllChartDetails(string s_chart_type, string s_chartname)
    {
      // Adds chart detail rows to the chart object. The type is read from the s_charttype field,
      // and the s_chartname parameter is passed to each insert.
      string s_result = "OK";
      try
      {
        double dvinkel = 0;

        // Point-based types share one angle. For each selected bolt, its initial coordinates are
        // read and cCalculateValues.vinkel adds an angle, and the sum is averaged and rounded. For
        // example, angles 10 and 13 give 11.5, which Math.Round makes 12. With no bolts selected
        // the angle stays 0.
        if (s_charttype == "PLAN" || s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "RELS" || s_charttype == "TRDF")
        {

          int m = 0;
          DataSet dsC = new DataSet();
          JTLib.cCalculateValues calc = new JTLib.cCalculateValues(activeconn);
            foreach (DataRowView drv in lob_bolter.SelectedItems)
          {
            // The second column of each selected bolt row is its object id, used as a number in
            // the query.
            s_result = activeconn.GetDataSet(ref dsC, "t160_initcoord", "select nvl(init_x,0) init_x, nvl(init_y,0) init_y, nvl(init_z,0) init_z, paramnr from t160tilstander where objectid = " + Convert.ToInt64(drv[1].ToString()));
            if (s_result != "OK")
            {
              throw new Exception(s_result);
            }

            dvinkel = dvinkel + calc.vinkel(ref dsC, Convert.ToInt32(wiznode.NodeCode), drv[1].ToString());
            m++;

          }

          // Kalkuler vinkel på linje

          if (m > 0)
            dvinkel = Math.Round(dvinkel / m, 0);

        }

        // Single-series types add one detail, series 1 on axis Y, and only when the chosen id is
        // not 0.
        if (s_charttype == "PORE" || s_charttype == "VANN" || s_charttype == "LEKK")
        {
          int i = 0;

          if (s_charttype == "PORE")
          {
            i = Convert.ToInt32(com_pore.EditValue.ToString());
          }
          else if (s_charttype == "VANN")
          {
            i = Convert.ToInt32(com_vannst.EditValue.ToString());
          }
          else if (s_charttype == "LEKK")
          {
            i = Convert.ToInt32(com_lekk.EditValue.ToString());
          }

          if (i != 0)
          {
              ((cMDChartProperty)dbval_object).InsertOneNewDetail(i, 1, "Y", 0, s_charttype, s_chartname);
          }
        }
        else if (s_charttype == "VLON")
        {
            ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(com_lekk.EditValue.ToString()), 1, "Y", 0, s_charttype, s_chartname);

            ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(com_nedbor.EditValue.ToString()), 2, "Y", 0, s_charttype, s_chartname);
            ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(com_vannst.EditValue.ToString()), 3, "Y", 0, s_charttype, s_chartname);
        }
        else if (s_charttype == "LOGN" || s_charttype == "VOGP" || s_charttype == "VOGL" || s_charttype == "VMOL" || s_charttype == "SMOV")
        {
          // Two-series types add series 1 and 2. VMOL puts its second series on X, and SMOV takes
          // its second series from the bolt lookup with type Setning.
          if (s_charttype == "LOGN")
          {
            ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(com_lekk.EditValue.ToString()), 1, "Y", 0, s_charttype, s_chartname);

            ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(com_nedbor.EditValue.ToString()), 2, "Y", 0, s_charttype, s_chartname);
          }
          else if (s_charttype == "VOGP")
          {
            ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(com_pore.EditValue.ToString()), 1, "Y", 0, s_charttype, s_chartname);

            ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(com_vannst.EditValue.ToString()), 2, "Y", 0, s_charttype, s_chartname);
          }
          else if (s_charttype == "VOGL")
          {

            ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(com_lekk.EditValue.ToString()), 1, "Y", 0, s_charttype, s_chartname);

            ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(com_vannst.EditValue.ToString()), 2, "Y", 0, s_charttype, s_chartname);
          }
          else if (s_charttype == "VMOL")
          {

            ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(com_vannst.EditValue.ToString()), 1, "Y", 0, s_charttype, s_chartname);

            ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(com_lekk.EditValue.ToString()), 2, "X", 0, s_charttype, s_chartname);
          }

          else if (s_charttype == "SMOV")
          {

            ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(com_vannst.EditValue.ToString()), 1, "Y", 0, s_charttype, s_chartname);

            ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(com_bolt.EditValue.ToString()), 2, "Setning", 0, s_charttype, s_chartname);
          }
        }
        else if (s_charttype == "PLAN" || s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "RELS")
        {
          // One detail per selected bolt, numbered from 1, typed Setning for RELS and K otherwise,
          // all with the shared angle.
          string s_points = string.Empty;
          string s_pointtype = string.Empty;
          int b = 1;

          foreach (DataRowView drv in lob_bolter.SelectedItems)
          {
            if(s_charttype =="RELS")
              s_pointtype = "Setning";
            else
             s_pointtype = "K";

            s_points = drv[1].ToString();
            ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(s_points), b, s_pointtype,  dvinkel, s_charttype, s_chartname);
            b += 1;
          }
        }
        else if (s_charttype == "TRDF")
        {
          // Each bolt adds up to three details, in the order Normal, Parallell, Setning, and the
          // number keeps counting across bolts. For example, two bolts with RADIELL and SETNING
          // checked give 1 Normal and 2 Setning for the first bolt, then 3 Normal and 4 Setning
          // for the second.
          string s_points = string.Empty;
          int b = 1;

          foreach (DataRowView drv in lob_bolter.SelectedItems)
          {
            s_points = drv[1].ToString();

            if (cb_normal != null && cb_normal.Checked)
            {
              ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(s_points), b, "Normal", dvinkel, s_charttype, s_chartname);
              b += 1;
            }
            if (cb_parallell != null && cb_parallell.Checked)
            {
              ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(s_points), b, "Parallell", dvinkel, s_charttype, s_chartname);
              b += 1;
            }
            if (cb_setning != null && cb_setning.Checked)
            {
              ((cMDChartProperty)dbval_object).InsertOneNewDetail(Convert.ToInt32(s_points), b, "Setning", dvinkel, s_charttype, s_chartname);
              b += 1;
            }

          }
        }
      }
      catch (cDBException)
      {
        // Errors are passed on so the finish handler stops before saving.
        throw;
      }
      catch (Exception)
      {
        throw;
      }
    }

    private void wizardControl1_FinishClick(object sender, System.ComponentModel.CancelEventArgs e)
    {
      string s_result = "OK";
      // After the commit, later failures no longer cancel the finish, because the data is already
      // stored.
      bool b_committed = false;

      try
      {
        // Plant card wizards save nothing. Each plant selected on the first page becomes an UTEANL
        // node that carries the report file from the list on the second page. SKJBESKR opens a
        // template preview, and any other file opens a detail report form in Preview mode.
        if (s_wizardtype == "PLANTCARD")
        {
          cChooseOutDoorPlant plant = (cChooseOutDoorPlant)wizardControl1.Pages[0].Controls[0];

          string[] s_arr_plant = plant.SelectedPlant;

          cJTListBox jt_ListBox = (cJTListBox)((cDetPanel)wizardControl1.Pages[1].Controls[0]).ListBoxes[0];

          string s_FileName = jt_ListBox.SelectedValue.ToString();
          string s_ReportName = ((cComboValues)jt_ListBox.SelectedItem).LongName;

          ArrayList al_JTNodeTypeList = new ArrayList();

          foreach (string st in s_arr_plant)
          {
            WELDEBEX.cNodeType cnt = new WELDEBEX.cNodeType();
            cnt.ObjectCategory = "UTEANL";
            cnt.NodeCode = st;
            cnt.ObjectCatType = s_FileName;
            cnt.NodeProperty1 = "SHOWREPORT";

            al_JTNodeTypeList.Add(cnt);

          }

          if (al_JTNodeTypeList.Count > 0)
          {
            if (s_FileName == "SKJBESKR")
            {
              cJTReportTemplet jr = JTReports.cJTReports.GenerateReport("SKJBESKR", s_ReportName, al_JTNodeTypeList, null);
              jr.ExportFormat = "";
              jr.ExportPath = "";
              jr.Output = "Preview";
              jr.ReportTextHeader = s_ReportName;
              jr.JTShowPreview();
            }
            else
            {
              cJTDetailReportForm temp = new cJTDetailReportForm(activeconn, al_JTNodeTypeList, "Preview", false, null, s_ReportName, null, null, null);
            }
          }
        }
        else
        {

          if (dbval_object.DSObject != null)
          {

            // Ends edits on every table so all bound values are in the DataSet before saving.
            foreach (DataTable dt in dbval_object.DSObject.Tables)
            {
              this.BindingContext[dbval_object.DSObject, dt.TableName].EndCurrentEdit();
            }

            if (cb_kvitter_check != null && cb_kvitter_check.Checked)
            {
              // Signing applies only to job nodes, category "J", where the object is a cJob.
              if (wiznode.ObjectCategory == "J")
              {
                ((cJob)dbval_object).SignCondParams("DefaultForCheck");
              }
            }
            if (cb_kvitter_tilst != null && cb_kvitter_tilst.Checked)
            {
              if (wiznode.ObjectCategory == "J")
              {
                ((cJob)dbval_object).SignCondParams("DefaultForCond");
              }
            }
            // Chart details and measurement imports are written before Save, so a failure there
            // leaves nothing committed.
            if (s_wizardtype == "CHARTDP" || s_wizardtype == "CHARTDPMIN")
            {
              InsertAllChartDetails(s_charttype, s_chartname);
            }
            if (s_wizardtype == "IMPORTONE" || s_wizardtype == "IMPMINSIDE")
            {
              s_result = ((cCondition)dbval_object).ImportMeasuringData(wiznode, com_typetoimport.EditValue.ToString());
              if (s_result != "OK")
              {
                throw new cDBException(s_result);
              }
            }

            // A failed save throws before the commit, and the finish is cancelled.
            s_result = dbval_object.Save();
            if (s_result != "OK")
            {
              throw new cDBException(s_result);
            }

            activeconn.Commit();
            b_committed = true;

            cObjectForm.CheckAutoSendEMail(dbval_object);

            #region egen ISY-markert kode -
            // On a last page holding one panel, every checked cb_ box whose Tag carries a
            // non-empty ControlLOV fires that event. The node then points to the saved object
            // through its ObjectID and ObjectCategory.
            if (wizardControl1.Pages[wizardControl1.Pages.Count -1].Controls.Count == 1)
            {
              cJTPanelControl pan_temp = (cJTPanelControl)wizardControl1.Pages[wizardControl1.Pages.Count - 1].Controls[0];


              if (pan_temp.Controls.Count > 0)
              {

                foreach (Control ctl in pan_temp.Controls)
                {
                  if (ctl.Name.Length > 3 && ctl.Name.ToLower().Substring(0, 3) == "cb_")
                  {

                    cJTCheckEdit cb_event = (cJTCheckEdit)ctl;
                    if (ctl.Tag != null)
                    {
                      JTLib.cControl jt_cb = (JTLib.cControl)ctl.Tag;

                      if (jt_cb.ControlLOV.Length > 0)
                      {

                        if (cb_event != null)
                        {
                          if (cb_event.Checked)
                          {
                            if (wiznode != null)
                            {
                              wiznode.NodeCode = dbval_object.ObjectID;
                              wiznode.ObjectCategory = dbval_object.ObjectCategory;

                              cJTEvent jt_ev = new cJTEvent(activeconn);
                              ArrayList al_temp = new ArrayList();
                              al_temp.Add(wiznode);
                              jt_ev.PerformEvent(jt_cb.ControlLOV, al_temp);

                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
              if (wiznode != null)
              {
                wiznode.ObjectCategory = dbval_object.ObjectCategory;
                // For a saved defect with CB_EXECJOB checked, NewWizard_ExecuteJob is fired. When
                // the defect has a JobID, the node is switched to that job, with category J and
                // type WORKORDER.
                if ((wiznode.ObjectCategory == "F" || wiznode.ObjectCategory == "A") && b_kvitter_korrAO)
                {
                  wiznode.NodeCode = dbval_object.ObjectID;


                    if (((cDefect)dbval_object).JobID != null && ((cDefect)dbval_object).JobID.Length > 0)
                    {
                        wiznode.ObjectCategory = "J";
                        wiznode.NodeCode = ((cDefect)dbval_object).JobID;
                        wiznode.NodeType = "WORKORDER";
                    }
                  cJTEvent jt_ev = new cJTEvent(activeconn);
                  ArrayList al_temp = new ArrayList();
                  al_temp.Add(wiznode);
                  jt_ev.PerformEvent("NewWizard_ExecuteJob", al_temp);

                }
              }
            }
            #endregion
          }
        }


      }
      catch (cDBException er)
      {
        cUserMessage.ShowMessage(er.JTMessage, cStartData.JTFormTitle);
        // The finish is cancelled only before the commit. For example, a failed Save keeps the
        // wizard open, while a failed event after the commit lets it finish.
        e.Cancel = !b_committed;
      }
      catch (Exception er)
      {
        cUserMessage.ShowMessage(er.Message, cStartData.JTFormTitle);
        e.Cancel = !b_committed;
      }
    }
    #endregion
  }
}
