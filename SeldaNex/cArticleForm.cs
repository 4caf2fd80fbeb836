/*
 * Edits one article through a detail panel that the base form builds. The constructor checks
 * privileges, then creates a new article (linked to the store given by the node code) or loads an
 * existing one, and finally calls SetDetPanel. SetDetPanel finds panel controls by name and wires
 * handlers for the article code, equipment type, status date, receipts, manual withdrawals, linked
 * equipment, job resources and the image menu. Every edit goes into the DataSet tables of
 * dbval_object and reaches the database only through Save. AddReception and AddManual share
 * obj_form, and btn_Click and btn2_Click set its DialogResult, so the buttons always act on
 * whichever of the two dialogs is open.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using System.Data;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using JTWin32;
using JTReports;
using JTCharts;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraRichEdit;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using Isy.Nis.WinMapLink;
using LanviZo;
using QuadaNix;

namespace SeldaNex
{
  /// <summary>
  /// Form for kompnent objects.
  /// </summary>
  public class cArticleForm : cForm
  {
    /// <summary>
    /// Set in SetDetPanel from the lookup named UTSTYR_K; if the panel has no such field it stays
    /// null and the equipment-type handlers are never attached.
    /// </summary>
    private cJTLookUpEdit txb_equiptype;
    private cJTTextEdit txb_resdel;
    private bool b_corr_chg = false;
    private cJTLookUpEdit com_status;
    /// <summary>
    /// Must be found as STATUSDATO in SetDetPanel before a status change is handled, because
    /// com_status_jtcombochanged writes to it without a null check.
    /// </summary>
    private cJTDateEdit date_status;
    private cJTDetailGridControl det_mott;
    /// <summary>
    /// Holds the currently open add dialog so that btn_Click and btn2_Click can set its
    /// DialogResult; AddReception and AddManual each overwrite it with a new window.
    /// </summary>
    private cObjectWindow obj_form;
    /// <summary>
    /// Controls and grids are scanned only when the base call succeeds. Names are compared in upper
    /// case, so the panel definition may use any casing.
    /// </summary>
    protected override bool SetDetPanel()
    {
      bool b_result = base.SetDetPanel();
      if (b_result)
      {
        pan_detpanel.jtdetpaneldataupdated += new EventHandler(pan_detpanel_jtdetpaneldataupdated);
        this.Controls.Add(pan_detpanel);

        // search for controls
        for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
        {
          // Controls are found by name, so renaming a field in the panel definition silently
          // disables the handler wired here.
          if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "RESDEL_K")
          {
            txb_resdel = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            ((Control)txb_resdel).KeyUp += new KeyEventHandler(txb_resdel_KeyUp);
          }
        }
        // Two lookups get handlers here: UTSTYR_K gets a Paint flag plus a change validator, and
        // STATUS gets the status-date reset.
        for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
        {
          if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "UTSTYR_K")
          {
            txb_equiptype = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
            ((Control)txb_equiptype).Paint += new PaintEventHandler(txb_equiptype_Paint);
            txb_equiptype.jtcombochanged += new EventHandler(txb_equiptype_jtvalidate);
          }
          else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "STATUS")
          {
            com_status = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
            com_status.jtcombochanged += new EventHandler(com_status_jtcombochanged);
          }
        }
        // A status change can only set the date if a date edit named STATUSDATO is found in this
        // loop.
        for (int i = 0; i < pan_detpanel.DateEdits.Count; i++)
        {
          if (((Control)pan_detpanel.DateEdits[i]).Name.ToUpper() == "STATUSDATO")
          {
            date_status = (cJTDateEdit)pan_detpanel.DateEdits[i];
          }
        }
        // Each grid is checked by name twice. The first test shows the grouping panel for five
        // grids, and the second attaches grid-specific handlers, so MAN_RES and ART_EQUIP get
        // both.
        for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
        {
          string s_name = ((Control)pan_detpanel.ListGrids[i]).Name.ToUpper();
          if (s_name == "RES_STORE" || s_name == "USED_RES" || s_name == "PLANNED_RES" || s_name == "MAN_RES" || s_name == "ART_EQUIP")
            ((cJTDetailGridControl)pan_detpanel.ListGrids[i]).ShowGridGroupPanel = true;
          // Receipts rows get a pre-delete guard and a custom add dialog instead of the grid's
          // default row creation.
          if (s_name == "MOTTAK_ART")
          {
            det_mott = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
            det_mott.jtgridpredelete += new EventHandler(det_mott_jtgridpredelete);
            det_mott.jtcreaterowevent += new EventHandler(det_mott_jtcreaterowevent);
          }
          else if (s_name == "MAN_RES")
          {
            ((cJTDetailGridControl)pan_detpanel.ListGrids[i]).jtcreaterowevent += new EventHandler(cArticleForm_jtcreaterowevent);
          }
          else if (s_name == "ART_EQUIP")
          {
            cJTDetailGridControl det_equip = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
            det_equip.jttoolbarclicked += new EventHandler(artequip_jttoolbarclicked);
          }
          else if (s_name == "ART_JS")
          {
            cJTDetailGridControl det_js = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
            det_js.jttoolbarclicked += new EventHandler(artjs_jttoolbarclicked);
          }
        }

        // create context menu
        if (pan_detpanel.THB != null)
        {
          // The menu attached to THB has two entries. The first picks an image via mnu_image_Click
          // and the second clears it via mnu_imagedel_Click.
          ContextMenu cont = new ContextMenu();
          MenuItem item = new MenuItem();
          item.Text = cJTApplicationText.GetUserMessage("CONNIMAGE");
          item.Click += new EventHandler(mnu_image_Click);
          item.Index = 0;
          cont.MenuItems.Add(0, item);
          MenuItem item1 = new MenuItem();
          item1.Text = cJTApplicationText.GetUserMessage("DELETEIMAGE");
          item1.Click += new EventHandler(mnu_imagedel_Click);
          // Both items set Index 0 before insertion; the explicit Add positions decide the final
          // order.
          item1.Index = 0;
          cont.MenuItems.Add(1, item1);
          pan_detpanel.THB.ContextMenu = cont;
        }
      }
      return b_result;
    }

    /// <summary>
    /// Acts only when the form object table exists and holds exactly one row; otherwise the click
    /// does nothing.
    /// </summary>
    private void mnu_imagedel_Click(object sender, EventArgs e)
    {
      if (dbval_object.DSObject.Tables[FormObjectTableName] != null &&
        dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count == 1)
      {
        int i_imageid = 0;
        // An image id of 0 clears the picture; the change is only stored when the form is saved.
        dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["image_id"] = i_imageid;
        pan_detpanel.UpdatePicture(i_imageid.ToString());
      }
    }

    /// <summary>
    /// Shows a JTMediaS list of values and resolves the chosen node's code, read as a numeric
    /// object id, to its image_id in the document table. The id is written into the single article
    /// row and the picture is refreshed. For example, a NodeCode of "abc" fails TryParse and
    /// nothing changes. Database and other errors are shown as messages instead of being thrown.
    /// </summary>
    private void mnu_image_Click(object sender, EventArgs e)
    {
      string s_error = "OK";
      try
      {
        ArrayList a_nodes = cWinFunctions.ShowLOV(formactiveconn, "", "JTMediaS");
        // Only a single selected media node is accepted; zero or several selections do nothing.
        if (a_nodes != null && a_nodes.Count == 1)
        {
          cNodeType node = (cNodeType)a_nodes[0];
          long l_objectid = 0;
          if (node != null && long.TryParse(node.NodeCode, out l_objectid))
          {
            // Keeps 0 if the query returns no value, which would clear the picture just as the
            // delete entry does.
            int i_imageid = 0;
            // The object id is parsed as a long before being concatenated, so only digits reach
            // the SQL.
            s_error = formactiveconn.GetInteger("select image_id from t110dok_dokument where objectid = "+l_objectid.ToString(), ref i_imageid);
            // GetInteger reports failure through its returned text, so anything other than "OK" is
            // rethrown to reach the cDBException handler below.
            if (s_error != "OK")
              throw new cDBException(s_error);
            if (dbval_object.DSObject.Tables[FormObjectTableName] != null &&
              dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count == 1)
            {
              dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["image_id"] = i_imageid;
              pan_detpanel.UpdatePicture(i_imageid.ToString());
            }
          }
        }
      }
      catch (cDBException utbex)
      {
        cUserMessage.ShowMessage(utbex.JTMessage);
      }
      catch (Exception ex)
      {
        cUserMessage.ShowMessage(ex.Message);
      }
    }

    /// <summary>
    /// Reacts only to the RelArtJS toolbar event. It opens object list 138 and adds one row per
    /// selected node to the job-resource table in memory. The list is disposed whether or not the
    /// user confirmed.
    /// </summary>
    private void artjs_jttoolbarclicked(object sender, EventArgs e)
    {
      FDVSQL.cJTEventArgs ex = (FDVSQL.cJTEventArgs)e;
      if (ex.EventType == "RelArtJS")
      {
        cJTObjectLOV lov = new cJTObjectLOV(formactiveconn, "138");
        lov.ShowDialog();
        if (lov.DialogResult == DialogResult.OK)
        {
          if (lov.SelectedNodes != null && lov.SelectedNodes.Count > 0)
          {
            // If the job-resource table is not loaded, the selection is silently dropped.
            DataTable dt = dbval_object.DSObject.Tables["t186ant_js_ressurser_r"];
            if (dt != null)
            {
              for (int i = 0; i < lov.SelectedNodes.Count; i++)
              {
                DataRow dr = dt.NewRow();
                // Reads t45reserve_del row 0 directly, so at least one article row must be loaded
                // when this runs.
                dr["objectid"] = ((cNodeType)lov.SelectedNodes[i]).NodeCode;
                dr["restype"] = "R";
                // Each linked job resource is tagged as type "R" and keyed to the article code of
                // the single loaded article row.
                dr["kode"] = this.FormDataSet.Tables["t45reserve_del"].Rows[0]["resdel_k"];

                dt.Rows.Add(dr);
              }
            }
          }
        }
        lov.Dispose();
        lov = null;
      }
    }

    /// <summary>
    /// Adding a row to the MAN_RES grid opens the manual-withdrawal dialog instead of inserting a
    /// blank row.
    /// </summary>
    private void cArticleForm_jtcreaterowevent(object sender, EventArgs e)
    {
      AddManual();
    }

    /// <summary>
    /// Reacts only to the RelArtEquip toolbar event. It opens object list 131 and appends one
    /// replacement-part row per selected node, filling only objid.
    /// </summary>
    private void artequip_jttoolbarclicked(object sender, EventArgs e)
    {
      FDVSQL.cJTEventArgs ex = (FDVSQL.cJTEventArgs)e;
      if (ex.EventType == "RelArtEquip")
      {
        cJTObjectLOV lov = new cJTObjectLOV(formactiveconn, "131");
        lov.ShowDialog();
        if (lov.DialogResult == DialogResult.OK)
        {
          if (lov.SelectedNodes != null && lov.SelectedNodes.Count > 0)
          {
            DataTable dt = dbval_object.DSObject.Tables["t15erstatnings_del"];
            if (dt != null)
            {
              for (int i = 0; i < lov.SelectedNodes.Count; i++)
              {
                DataRow dr = dt.NewRow();
                dr["objid"] = ((cNodeType)lov.SelectedNodes[i]).NodeCode;

                dt.Rows.Add(dr);
              }
            }
          }
        }
        lov.Dispose();
        lov = null;
      }
    }

    /// <summary>
    /// The check runs on every key release against the whole value. Typing a single 1 into an empty
    /// field is therefore replaced immediately, while a value such as 12 that is pasted in is left
    /// alone.
    /// </summary>
    private void txb_resdel_KeyUp(object sender, KeyEventArgs e)
    {
      // Typing exactly "1" or "3" in the article code field replaces it with the next free code in
      // that series.
      if (Convert.ToString(txb_resdel.EditValue) == "1")
      {
        txb_resdel.EditValue = cArticle.GetNextArticleCode(formactiveconn, "1");
      }
      else if (Convert.ToString(txb_resdel.EditValue) == "3")
      {
        txb_resdel.EditValue = cArticle.GetNextArticleCode(formactiveconn, "3");
      }
    }

    /// <summary>
    /// Adding a row to the receipts grid opens the new-receipt dialog instead of inserting a blank
    /// row.
    /// </summary>
    private void det_mott_jtcreaterowevent(object sender, EventArgs e)
    {
      AddReception();
    }

    /// <summary>
    /// The row being deleted comes from the event node. The laget_fra test runs before the user
    /// test, so a non-manual receipt is refused even for the owner account. The confirmation
    /// message appears only when both tests pass.
    /// </summary>
    private void det_mott_jtgridpredelete(object sender, EventArgs e)
    {
      DataRow dr = ((FDVSQL.cJTEventArgs)e).EventNode.NodeRow;
      // Throwing here cancels the delete: only manually created receipts may be removed, and only
      // by the database owner account.
      if (dr["laget_fra"].ToString() != "MANUAL")
      {
        throw new cDBException(cJTApplicationText.GetUserMessage("CANNOTDELEMOTT"));
      }
      if (cStartData.JTUser.ToLower() != cStartData.DBOwner.ToLower())
      {
        throw new cDBException(cJTApplicationText.GetUserMessage("ONLYUSERJTDELETE"));
      }
      cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DELETEMANMOTTAK"));
    }


    /// <summary>
    /// Opens the static NYMOTART dialog and looks up its controls by name; any of them may be null.
    /// On OK the typed values are read, with an empty field giving "" or 0, and passed to
    /// AddReceivement on the article object. The dialog is disposed once it closes.
    /// </summary>
    public void AddReception()
    {
      obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYMOTART", "New");
      if (obj_form != null)
      {
        cJTButton okbtn = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
        cJTButton cancelbtn = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
        cJTTextEdit txt_nybest = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYBEST");
        cJTLookUpEdit com_nylager = (cJTLookUpEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYLAGER");
        cJTTextEdit txt_nyant = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYANT");
        cJTTextEdit txt_nybesk = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYBESK");
        // With automatic receipt numbering on, the order-number field is hidden; its value is then
        // whatever the dialog left in it.
        string s_autnybest = cStartData.GetJTParameter("AUT_MOTTAK");
        // Compares case-sensitively, so only the exact text "true" hides the field.
        if (s_autnybest == "true")
        {
          cJTLabel label_nybest = (cJTLabel)((cStaticForm)obj_form.ObjectForm).GetControl("LABEL_NYBEST");
          txt_nybest.Visible = false;
          label_nybest.Visible = false;
        }

        if (txt_nyant != null)
        {
          txt_nyant.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        }
        cJTTextEdit txt_nypris = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYPRIS");
        if (txt_nypris != null)
        {
          txt_nypris.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        }
        if (com_nylager != null)
        {
          // Store choices are limited to the stores holding this article.
          com_nylager.UpdateData(this.dbval_object.DSObject.Tables["t45reserve_del"].Rows[0]["resdel_k"].ToString(), null, true);
        }
        if (okbtn != null)
        {
          okbtn.Click += new EventHandler(btn_Click);
        }
        if (cancelbtn != null)
        {
          cancelbtn.Click += new EventHandler(btn2_Click);
        }
        // ShowDialog blocks until btn_Click or btn2_Click sets the DialogResult.
        if (obj_form.ShowDialog() == DialogResult.OK)
        {
          if (txt_nybest != null)
          {
            string s_nybest = "";
            string s_nybesk = "";
            string s_nylager = "";
            double dbl_nyant = 0;
            double dbl_nypris = 0;
            if (txt_nybest.EditValue != null)
            { s_nybest = txt_nybest.EditValue.ToString(); }
            if (com_nylager.EditValue != null)
            { s_nylager = com_nylager.EditValue.ToString(); }
            if (txt_nybesk.EditValue != null)
            { s_nybesk = txt_nybesk.EditValue.ToString(); }
            // TryParse leaves 0 on failure, so a quantity such as "abc" is recorded as 0 instead
            // of raising an error.
            if (txt_nyant.EditValue != null)
            { double.TryParse(txt_nyant.EditValue.ToString(), out dbl_nyant); }
            if (txt_nypris.EditValue != null)
            { dbl_nypris = Convert.ToDouble(txt_nypris.EditValue); }
            ((cArticle)(dbval_object)).AddReceivement(s_nybest, s_nylager, dbl_nyant, dbl_nypris, "", s_nybesk);
          }
        }
        obj_form.Dispose();
        obj_form = null;
      }
    }

    /// <summary>
    /// Opens the static NYUTRES dialog for a manual withdrawal. On OK it reads requisition, store,
    /// quantity, date and description and passes them to AddManual on the article object. It reads
    /// com_nylager, txt_nybesk, txt_nyant and txt_nydato without null checks once txt_nyreq is
    /// found.
    /// </summary>
    public void AddManual()
    {
      obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYUTRES", "New");
      if (obj_form != null)
      {
        cJTButton okbtn = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
        cJTButton cancelbtn = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
        cJTTextEdit txt_nyreq = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYREQ");
        cJTLookUpEdit com_nylager = (cJTLookUpEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYLAGER");
        cJTTextEdit txt_nyant = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYANT");
        cJTDateEdit txt_nydato = (cJTDateEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYDATO");
        cJTTextEdit txt_nybesk = (cJTTextEdit)((cStaticForm)obj_form.ObjectForm).GetControl("NYBESK");
        if (com_nylager != null)
        {
          // Single quotes are doubled because the article id is embedded in the SQL literal.
          string s_objectid = (this.FormObjectID ?? "").Replace("'", "''");
          // Each store is listed as its code plus a "code - name" display text. Only stores with a
          // row for this article in the article-per-store table appear, ordered by code.
          com_nylager.UpdateDataFromSQL("select reslager_k kode, reslager_k|| ' - ' ||navn from t90lager where reslager_k in (select reslager_k from t45reserve_del_pa_lager where resdel_k = '" + s_objectid + "') order by 1, 2");
        }
        // Behaves like AUT_MOTTAK in AddReception: with the exact value "true", the requisition
        // field and its label are hidden.
        string s_autnybest = cStartData.GetJTParameter("AUT_REQ");
        if (s_autnybest == "true")
        {
          cJTLabel label_nyreq = (cJTLabel)((cStaticForm)obj_form.ObjectForm).GetControl("LABEL_NYREQ");
          txt_nyreq.Visible = false;
          label_nyreq.Visible = false;
        }
        
        if (txt_nyant != null)
        {
          txt_nyant.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        }
        if (okbtn != null)
        {
          okbtn.Click += new EventHandler(btn_Click);
        }
        if (cancelbtn != null)
        {
          cancelbtn.Click += new EventHandler(btn2_Click);
        }
        if (obj_form.ShowDialog() == DialogResult.OK)
        {
          if (txt_nyreq != null)
          {
            string s_nyreq = "";
            string s_nyreqsk = "";
            string s_nylager = "";
            double dbl_nyant = 0;
            // The date defaults to now when the dialog leaves it empty.
            DateTime dt_nydato = DateTime.Now;
            if (txt_nyreq.EditValue != null)
            { s_nyreq = txt_nyreq.EditValue.ToString(); }
            if (com_nylager.EditValue != null)
            { s_nylager = com_nylager.EditValue.ToString(); }
            if (txt_nybesk.EditValue != null)
            { s_nyreqsk = txt_nybesk.EditValue.ToString(); }
            if (txt_nyant.EditValue != null)
            { double.TryParse(txt_nyant.EditValue.ToString(), out dbl_nyant); }
            // Any non-null value replaces the default with the editor's DateTime.
            if (txt_nydato.EditValue != null)
            { dt_nydato = txt_nydato.DateTime; }
            // A withdrawal without a chosen store is rejected with a message rather than recorded.
            if (s_nylager.Length > 0)
            {
              ((cArticle)(dbval_object)).AddManual(s_nyreq, s_nylager, dbl_nyant, dt_nydato, s_nyreqsk);
            }
            else
            {
              cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTLAGERUTTAK"));
            }
          }
        }
      }
    }

    /// <summary>
    /// Setting DialogResult on a modal WinForms form closes it and makes ShowDialog return that
    /// value.
    /// </summary>
    private void btn_Click(object sender, EventArgs e)
    {
      this.obj_form.DialogResult = DialogResult.OK;
    }

    private void btn2_Click(object sender, EventArgs e)
    {
      this.obj_form.DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// Runs on every status change, so the date is overwritten with the current time even when the
    /// user set it by hand.
    /// </summary>
    private void com_status_jtcombochanged(object sender, EventArgs e)
    {
      // The status date is reset to now only when exactly one article row is loaded.
      if (this.dbval_object.DSObject.Tables["t45reserve_del"].Rows.Count == 1)
      {
        date_status.EditValue = DateTime.Now;
      }
    }

    /// <summary>
    /// Set once the equipment-type editor first paints and never reset, so combo changes raised
    /// before the first paint are ignored.
    /// </summary>
    private bool b_equiptypepainted = false;
    private void txb_equiptype_Paint(object sender, PaintEventArgs e)
    {
      b_equiptypepainted = true;
    }

    /// <summary>
    /// Compares the stored utstyr_k of row 0 with the editor value, after normalising blanks.
    /// Example: stored "" and new "PUMP" become "NULL" and "PUMP"; they differ, the old value is
    /// "NULL", so the change is applied without asking.
    /// </summary>
    private void txb_equiptype_jtvalidate(object sender, EventArgs e)
    {
      if (b_equiptypepainted && dbval_object.DSObject.Tables[this.FormObjectTableName].Rows.Count > 0)
      {
        string s_currequip = dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["utstyr_k"].ToString();
        string s_newequip = "";
        if (txb_equiptype.EditValue != null)
          s_newequip = txb_equiptype.EditValue.ToString();
        // Empty codes are normalised to the marker "NULL" so that blank old and new values compare
        // equal.
        if (s_newequip == null || s_newequip.Length == 0)
          s_newequip = "NULL";
        if (s_currequip == null || s_currequip.Length == 0)
          s_currequip = "NULL";
        // Stays "No" when old and new codes match, so an unchanged value skips all deletion and
        // reloading.
        string s_resp = "No";
        if (s_newequip != s_currequip)
        {
          // Setting a type on an article that had none needs no confirmation.
          if (s_currequip == "NULL")
          { s_resp = "Yes"; }
          else
          { s_resp = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKCHANGEEQUIPTYPE"), cStartData.JTFormTitle); }
          if (s_resp == "Yes")
          {
            // delete all in teknisk relation
            for (int t = dbval_object.DSObject.Tables["t234resdel_tekn"].Rows.Count - 1; t > -1; t--)
            {
              DataRow dr = dbval_object.DSObject.Tables["t234resdel_tekn"].Rows[t];
              dr.Delete();

            }
            // Clearing the type deletes the technical rows but leaves the stored type unchanged.
            if (s_newequip != "NULL")
            {
              dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["utstyr_k"] = s_newequip;
              // Reloads the property set for the new type and then redraws the panel for it, so
              // the technical fields match the new equipment type.
              dbval_object.NewProperties(s_newequip);
              pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, s_newequip);
            }
          }
          else
          {
            // Declining restores the previous type in the editor.
            txb_equiptype.Text = s_currequip;
          }
        }
        // Afterwards FormObjectPropType mirrors whatever value the editor now holds, or "" when it
        // holds none.
        if (txb_equiptype.EditValue != null)
          this.FormObjectPropType = txb_equiptype.EditValue.ToString();
        else
          this.FormObjectPropType = "";
      }
    }

    /// <summary>
    /// After a successful base load, reads row 0 of the form object table. The variant becomes the
    /// equipment type only for t45reserve_del with a non-empty type; the image id is cached and the
    /// picture is refreshed if the panel already exists.
    /// </summary>
    public override bool GetData(string s_nodecode)
    {
      bool b_result = false;
      b_result = base.GetData(s_nodecode);
      if (b_result)
      {
        string s_type = this.FormDataSet.Tables[this.FormObjectTableName].Rows[0]["utstyr_k"].ToString();
        // The table name is compared in lower case, so other object tables keep their existing
        // variant.
        if (this.FormObjectTableName.ToLower() == "t45reserve_del" && s_type.Length > 0)
        { this.FormObjectVariant = s_type; }
        this.s_image_id = this.FormDataSet.Tables[this.FormObjectTableName].Rows[0]["image_id"].ToString();
        if (pan_detpanel != null)
        {
          pan_detpanel.UpdatePicture(dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["image_id"].ToString());
        }
      }
      return b_result;
    }

    /// <summary>
    /// Without update privilege on "lager", shows NOTPRIV and returns false before any transaction
    /// is opened.
    /// </summary>
    public override bool Save()
    {
      if (cStartData.CheckUpdatePriv("lager"))
      {
        // The transaction is opened here and left to the base save to finish.
        this.formactiveconn.BeginTransaction();
        bool b_save = base.Save();
        if (b_save && b_corr_chg)
        {
          // Redraws the panel with the current property type only after a successful save with
          // b_corr_chg set.
          pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, FormObjectPropType);
        }
        // The correction flag is cleared whether or not the save succeeded.
        b_corr_chg = false;
        return b_save;
      }
      else
      {
        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
        return false;
      }
    }

    private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
    {
    }

    public override void NewData(string scat, string scode)
    {
      // A new article is always created with id "0"; the node code passed in is used as the store
      // the new article is linked to.
      base.NewData(scat, "0");
      if (scode != null && scode.Length > 0)
      {
        ((cArticle)(dbval_object)).AddStoreRelation(scode);
      }
    }

    /// <summary>
    /// Dispatches on the first three characters of s_objevent: "New" creates data and "Get" loads
    /// FormObjectID, each after its own privilege check. Failures are signalled as exception
    /// messages handled by the catch blocks below, and the detail panel is built only when no
    /// exception occurred.
    /// </summary>
    public cArticleForm(cDBConn conn, cNodeType jtnode, string s_category, string s_objevent) : base(conn, jtnode, s_category, s_objevent)
    {
      try
      {
        string nodecode = "";
        if (jtnode != null)
          nodecode = jtnode.NodeCode;
        // The event string must be at least three characters long, otherwise Substring throws and
        // the form is disposed.
        if (s_objevent.Substring(0, 3) == "New")
        {
          // New
          if (cStartData.CheckUpdatePriv("lager"))
            this.NewData(this.FormCategory, nodecode);
          else
            throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
        }
        else if (s_objevent.Substring(0, 3) == "Get")
        {
          if (cStartData.CheckSelectPriv("lager"))
          {
            // An empty or missing object id is treated the same as a failed load.
            if (this.FormObjectID != null && this.FormObjectID.Length > 0)
            {
              if (!this.GetData(FormObjectID))
              {
                throw new Exception("DataNotFound");
              }
            }
            else
              throw new Exception("DataNotFound");
          }
          else
            throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
        }

        // Create detail panel
        if (!SetDetPanel())
        {
          // If the panel cannot be built, the form disposes itself, although the constructor still
          // completes.
          this.Dispose();
        }
      }
      catch (cDBException ex)
      {
        // A database error is only shown; unlike the other failures, the form is not disposed.
        cUserMessage.ShowMessage(ex.JTMessage);
      }
      catch (Exception ex)
      {
        // Recognised messages are matched by exact text. DataNotFound disposes the form without a
        // message, NoPrivilegies also cancels showing it, and anything else is reported before
        // disposing.
        if (ex.Message == "DataNotFound")
        {this.Dispose();}
        else if (ex.Message == "NoPrivilegies")
        { this.Dispose(); this.CancelFormShow = true; }
        else
        {
          cUserMessage.ExceptionHandling(ex);
          this.Dispose();
        }
      }
    }
  }
}
