/*
 * Edits and displays the cost part of an analysis held in a shared DataSet
 * (dbval_object.DSObject). The constructor runs SetDetPanel, which picks named editors out of the
 * generated detail panel, formats them and hooks the cost-detail buttons. The caller must then
 * call SetData with the analysis object; it builds the left info column and does the first load
 * with SetData(true), which attaches change handlers and data bindings once. Each change handler
 * writes the edited value straight into rows of t165rcm_kost_rader or t164rcm_kostnader. Save, or
 * a save from the cost-detail dialog, reloads the editors and reruns Beregn through
 * SetData(false), while summed costs come from bound computed columns of t163rcm_analyse.
 */
#region BDS Using Statements

using System;
using DevExpress.XtraEditors.Controls;
using JTDBConn;
using QuadaNix;

#endregion

namespace SeldaNex {

  /// <summary>Form for the cost part of an analysis.</summary>
  public class cCostAnalysis : cForm {
    #region Class variables

    /// <summary>
    /// Analysis category given to SetData(ref, string); it is passed on to the info form built in
    /// that method.
    /// </summary>
    private string s_analysetype;
    /// <summary>
    /// Editors for the three vedltype values: the suffixes _kv, _pv and _tk match the KV, PV and TK
    /// values in the cost tables. Every editor field is filled by SetDetPanel by matching the
    /// control name in the detail panel, and stays null if no control has that name.
    /// </summary>
    private cJTTextEdit nedetid_kv;
    private cJTTextEdit nedetid_pv;
    private cJTTextEdit nedetid_tk;
    /// <summary>
    /// Unit lookups paired with the amount editors of the same prefix; a change in either the
    /// amount or its unit runs the same handler.
    /// </summary>
    private cJTLookUpEdit nedetid_enh_kv;
    private cJTLookUpEdit nedetid_enh_pv;
    private cJTLookUpEdit nedetid_enh_tk;
    /// <summary>
    /// Button editors showing person-hours per vedltype; their button opens the cost details dialog
    /// for cost type P.
    /// </summary>
    private cJTCodeTextEdit perstid_kv;
    private cJTCodeTextEdit perstid_pv;
    private cJTCodeTextEdit perstid_tk;
    private cJTTextEdit reisetid_kv;
    private cJTTextEdit reisetid_pv;
    private cJTTextEdit reisetid_tk;
    private cJTLookUpEdit reisetid_enh_kv;
    private cJTLookUpEdit reisetid_enh_pv;
    private cJTLookUpEdit reisetid_enh_tk;
    /// <summary>
    /// The nedekost, perskost, reisekost, utskost, divkost and sumkost editors get their values
    /// from data bindings to computed columns of t163rcm_analyse; utskost and divkost also open the
    /// details dialog, for types U and D.
    /// </summary>
    private cJTCodeTextEdit nedekost_kv;
    private cJTCodeTextEdit nedekost_pv;
    private cJTCodeTextEdit nedekost_tk;
    private cJTCodeTextEdit perskost_kv;
    private cJTCodeTextEdit perskost_pv;
    private cJTCodeTextEdit perskost_tk;
    private cJTCodeTextEdit reisekost_kv;
    private cJTCodeTextEdit reisekost_pv;
    private cJTCodeTextEdit reisekost_tk;
    private cJTCodeTextEdit utskost_kv;
    private cJTCodeTextEdit utskost_pv;
    private cJTCodeTextEdit utskost_tk;
    private cJTCodeTextEdit divkost_kv;
    private cJTCodeTextEdit divkost_pv;
    private cJTCodeTextEdit divkost_tk;
    private cJTCodeTextEdit sumkost_kv;
    private cJTCodeTextEdit sumkost_pv;
    private cJTCodeTextEdit sumkost_tk;
    /// <summary>
    /// Interval editors and their units mirror the interv and interv_enh columns of the PV or TK
    /// row in t164rcm_kostnader.
    /// </summary>
    private cJTTextEdit interv_pv;
    private cJTTextEdit interv_tk;
    private cJTLookUpEdit interv_enh_pv;
    private cJTLookUpEdit interv_enh_tk;
    /// <summary>
    /// Filled only from the cAnalysis object after Beregn; no handler writes this editor back.
    /// </summary>
    private cJTTextEdit sanns_ukv_pv;
    /// <summary>
    /// invest_tk maps to param1 and godhet_tk to param2 of the TK row in t164rcm_kostnader.
    /// </summary>
    private cJTTextEdit invest_tk;
    private cJTTextEdit godhet_tk;
    /// <summary>
    /// Action counts and planned costs below are copied from cAnalysis properties after each
    /// calculation and are never written back.
    /// </summary>
    private cJTTextEdit antallaksjoner_pv;
    private cJTTextEdit antallaksjoner_tk;
    private cJTTextEdit plan_kost_kv;
    private cJTTextEdit plan_kost_pv;
    private cJTTextEdit plan_kost_tk;
    private cJTTextEdit plan_kost_aar_kv;
    private cJTTextEdit plan_kost_aar_pv;
    private cJTTextEdit plan_kost_aar_tk;
    /// <summary>
    /// Status label created in SetData(ref, string), not found in the detail panel, so it is null
    /// until that call; it shows a non-OK result of Beregn.
    /// </summary>
    private cJTLabel lab_status;


    #endregion Class variables


    #region Class methods

    #region Validation && handling methods

    /// <summary>
    /// Retrieves a control by recursive search through the sub controls of the form
    /// </summary>
    /// <param name="ctl">The parent control to iterate from </param>
    /// <param name="s_ctlname">The name of the control to find (name attribute) </param>
    /// <returns>The control object if found, else null </returns>
    private System.Windows.Forms.Control GetControlReturn(System.Windows.Forms.Control ctl, string s_ctlname) {
      // Depth-first search: each child, in order, is compared by name without regard to case, and
      // if it does not match, that child's own subtree is searched before the next sibling. The
      // first hit ends the loop, so a match deep under an earlier child wins over a direct child
      // that comes later.
      int i = 0;
      bool found = false;
      System.Windows.Forms.Control foundctl = null;

      // Loop through controls nad check Name
      while (!found) {
        // The bounds check covers a control with no children: i moves past zero, the else-if below
        // ends the loop and null is returned.
        if (i < ctl.Controls.Count) {
          if (ctl.Controls[i].Name.ToUpper() == s_ctlname.ToUpper()) {
            foundctl = ctl.Controls[i];
          } else
            foundctl = GetControlReturn(ctl.Controls[i], s_ctlname);
        }
        i++;
        // Stop on a hit or once every child has been tried; reaching the end without a hit leaves
        // foundctl null.
        if (foundctl != null)
          found = true;
        else if (i >= ctl.Controls.Count)
          found = true;
      }
      return foundctl;
    }


    //-------------------------------------------------------------------------------//


    private void SetFormatMask(DevExpress.XtraEditors.TextEdit ctl) {
      // The one-argument form always applies the numeric mask.
      SetFormatMask(ctl, true);
    }


    /// <summary>
    /// Right-aligns the editor text for every caller; b_des set to false stops there, which the
    /// time, interval, count and godhet editors use.
    /// </summary>
    private void SetFormatMask(DevExpress.XtraEditors.TextEdit ctl, bool b_des) {
      ctl.Properties.Appearance.Options.UseTextOptions = true;
      ctl.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      if (b_des) {
        // With b_des true the editor gets the standard numeric format "n" both as input mask and
        // as display format, so input is limited to numbers and shown with group separators.
        ctl.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        ctl.Properties.Mask.EditMask = "n";
        ctl.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
        ctl.Properties.Mask.UseMaskAsDisplayFormat = true;
      }
    }


    //-------------------------------------------------------------------------------//


    protected override bool SetDetPanel() {
      // Call base method
      bool b_ok = base.SetDetPanel();

      // If ok - initialize specific controls
      if (b_ok) {
        // Add panel
        Controls.Add(pan_detpanel);

        // Iterate through text controls (column input)
        for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++) {
          // Each text editor is matched by its upper-cased name. The cast throws if a control with
          // a matching name is not a cJTTextEdit, and when called from the constructor that
          // exception lands in its catch. Time, interval, count and godhet editors get alignment
          // only, while planned costs and invest_tk get the numeric mask.
          if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "NEDETID_KV") {
            nedetid_kv = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(nedetid_kv, false);
          } else if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "NEDETID_PV") {
            nedetid_pv = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(nedetid_pv, false);
          } else if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "NEDETID_TK") {
            nedetid_tk = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(nedetid_tk, false);
          } else if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "REISETID_KV") {
            reisetid_kv = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(reisetid_kv, false);
          } else if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "REISETID_PV") {
            reisetid_pv = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(reisetid_pv, false);
          } else if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "REISETID_TK") {
            reisetid_tk = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(reisetid_tk, false);
          } else if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "PLAN_KOST_KV") {
            plan_kost_kv = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(plan_kost_kv);
          } else if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "PLAN_KOST_PV") {
            plan_kost_pv = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(plan_kost_pv);
          } else if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "PLAN_KOST_TK") {
            plan_kost_tk = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(plan_kost_tk);
          } else if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "PLAN_KOST_AAR_KV") {
            plan_kost_aar_kv = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(plan_kost_aar_kv);
          } else if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "PLAN_KOST_AAR_PV") {
            plan_kost_aar_pv = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(plan_kost_aar_pv);
          } else if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "PLAN_KOST_AAR_TK") {
            plan_kost_aar_tk = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(plan_kost_aar_tk);
          } else if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "INTERV_PV") {
            interv_pv = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(interv_pv, false);
          } else if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "INTERV_TK") {
            interv_tk = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(interv_tk, false);
          } else if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "SANNS_UKV_PV") {
            sanns_ukv_pv = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(sanns_ukv_pv, false);
          } else if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "ANTALLAKSJONER_PV") {
            antallaksjoner_pv = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(antallaksjoner_pv, false);
          } else if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "ANTALLAKSJONER_TK") {
            antallaksjoner_tk = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(antallaksjoner_tk, false);
          } else if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "INVEST_TK") {
            invest_tk = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(invest_tk);
          } else if (((System.Windows.Forms.Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "GODHET_TK") {
            godhet_tk = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            SetFormatMask(godhet_tk, false);
          }
        } // End text controls


        // Iterate through button edit controls
        for (int i = 0; i < pan_detpanel.ButtonEdits.Count; i++) {
          // Button editors are matched the same way. For perstid, utskost and divkost the first
          // button, if there is one, is moved to the left side, and its click runs EditCosts,
          // which derives the vedltype and cost type from this control's name.
          if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "PERSTID_KV") {
            perstid_kv = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            if (perstid_kv.Properties.Buttons.Count > 0)
              perstid_kv.Properties.Buttons[0].IsLeft = true;
            SetFormatMask(perstid_kv);
            // The click handler is attached only here, at panel setup; SetData never adds it
            // again, so each click opens one dialog.
            perstid_kv.jtbuttoneditclick += new EventHandler(EditCosts);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "PERSTID_PV") {
            perstid_pv = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            if (perstid_pv.Properties.Buttons.Count > 0)
              perstid_pv.Properties.Buttons[0].IsLeft = true;
            SetFormatMask(perstid_pv);
            perstid_pv.jtbuttoneditclick += new EventHandler(EditCosts);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "PERSTID_TK") {
            perstid_tk = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            if (perstid_tk.Properties.Buttons.Count > 0)
              perstid_tk.Properties.Buttons[0].IsLeft = true;
            SetFormatMask(perstid_tk);
            perstid_tk.jtbuttoneditclick += new EventHandler(EditCosts);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "NEDEKOST_KV") {
            // nedekost, perskost, reisekost and sumkost get only the numeric mask; their values
            // arrive through the bindings added in SetData(true).
            nedekost_kv = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            SetFormatMask(nedekost_kv);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "NEDEKOST_PV") {
            nedekost_pv = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            SetFormatMask(nedekost_pv);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "NEDEKOST_TK") {
            nedekost_tk = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            SetFormatMask(nedekost_tk);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "PERSKOST_KV") {
            perskost_kv = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            SetFormatMask(perskost_kv);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "PERSKOST_PV") {
            perskost_pv = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            SetFormatMask(perskost_pv);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "PERSKOST_TK") {
            perskost_tk = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            SetFormatMask(perskost_tk);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "REISEKOST_KV") {
            reisekost_kv = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            SetFormatMask(reisekost_kv);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "REISEKOST_PV") {
            reisekost_pv = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            SetFormatMask(reisekost_pv);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "REISEKOST_TK") {
            reisekost_tk = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            SetFormatMask(reisekost_tk);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "UTSKOST_KV") {
            utskost_kv = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            if (utskost_kv.Properties.Buttons.Count > 0)
              utskost_kv.Properties.Buttons[0].IsLeft = true;
            SetFormatMask(perstid_kv);
            utskost_kv.jtbuttoneditclick += new EventHandler(EditCosts);
            SetFormatMask(utskost_kv);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "UTSKOST_PV") {
            utskost_pv = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            if (utskost_pv.Properties.Buttons.Count > 0)
              utskost_pv.Properties.Buttons[0].IsLeft = true;
            SetFormatMask(perstid_kv);
            utskost_pv.jtbuttoneditclick += new EventHandler(EditCosts);
            SetFormatMask(utskost_pv);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "UTSKOST_TK") {
            utskost_tk = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            if (utskost_tk.Properties.Buttons.Count > 0)
              utskost_tk.Properties.Buttons[0].IsLeft = true;
            SetFormatMask(perstid_kv);
            utskost_tk.jtbuttoneditclick += new EventHandler(EditCosts);
            SetFormatMask(utskost_tk);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "DIVKOST_KV") {
            divkost_kv = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            if (divkost_kv.Properties.Buttons.Count > 0)
              divkost_kv.Properties.Buttons[0].IsLeft = true;
            SetFormatMask(perstid_kv);
            divkost_kv.jtbuttoneditclick += new EventHandler(EditCosts);
            SetFormatMask(divkost_kv);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "DIVKOST_PV") {
            divkost_pv = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            if (divkost_pv.Properties.Buttons.Count > 0)
              divkost_pv.Properties.Buttons[0].IsLeft = true;
            SetFormatMask(perstid_kv);
            divkost_pv.jtbuttoneditclick += new EventHandler(EditCosts);
            SetFormatMask(divkost_pv);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "DIVKOST_TK") {
            divkost_tk = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            if (divkost_tk.Properties.Buttons.Count > 0)
              divkost_tk.Properties.Buttons[0].IsLeft = true;
            SetFormatMask(perstid_kv);
            divkost_tk.jtbuttoneditclick += new EventHandler(EditCosts);
            SetFormatMask(divkost_tk);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "SUMKOST_KV") {
            sumkost_kv = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            SetFormatMask(sumkost_kv);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "SUMKOST_PV") {
            sumkost_pv = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            SetFormatMask(sumkost_pv);
          } else if (((System.Windows.Forms.Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "SUMKOST_TK") {
            sumkost_tk = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            SetFormatMask(sumkost_tk);
          }
        } // End button edit controls




        // Iterate through lookupfields
        for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++) if (((System.Windows.Forms.Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "INTERV_ENH_PV") {
            interv_enh_pv = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
          } else if (((System.Windows.Forms.Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "INTERV_ENH_TK") {
            interv_enh_tk = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
          } else if (((System.Windows.Forms.Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "NEDETID_ENH_KV") {
            nedetid_enh_kv = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
          } else if (((System.Windows.Forms.Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "NEDETID_ENH_PV") {
            nedetid_enh_pv = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
          } else if (((System.Windows.Forms.Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "NEDETID_ENH_TK") {
            nedetid_enh_tk = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
          } else if (((System.Windows.Forms.Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "REISETID_ENH_KV") {
            reisetid_enh_kv = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
          } else if (((System.Windows.Forms.Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "REISETID_ENH_PV") {
            reisetid_enh_pv = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
          } else if (((System.Windows.Forms.Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "REISETID_ENH_TK") {
            reisetid_enh_tk = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
          }
      }

      // When the base class returns false none of the above runs and the constructor disposes the
      // form.
      return b_ok;
    }

    #endregion Validation && handling methods

    /// <summary>
    /// Opens the cost details dialog for the editor whose button was clicked. The last two
    /// characters of the name give the vedltype and the prefix gives the cost type: perstid_pv
    /// gives PV and P, divkost_tk gives TK and D, utskost_kv gives KV and U. A name matching none
    /// of the prefixes leaves the type empty.
    /// </summary>
    private void EditCosts(object sender, EventArgs e) {
      string s_ctl = ((DevExpress.XtraEditors.BaseEdit)sender).Name;
      string s_name = s_ctl.Substring(s_ctl.Length - 2).ToUpper();
      string s_type = "";
      // Substring(0, 4) needs a name of at least four characters; every editor wired to this
      // handler has a longer name.
      if (s_ctl.ToLower().Substring(0, 4) == "pers")
        s_type = "P";
      else if (s_ctl.ToLower().Substring(0, 3) == "div")
        s_type = "D";
      else if (s_ctl.ToLower().Substring(0, 3) == "uts")
        s_type = "U";

      // Open details form
      System.Data.DataSet ds = dbval_object.DSObject;
      // The dialog works on the form's own DataSet, passed by reference, and its jtsavecosts event
      // saves this form and reloads the editors.
      cCostDetailsForm detform = new cCostDetailsForm(formactiveconn, ref ds, s_name, s_type);
      detform.jtsavecosts += new EventHandler(detform_jtsavecosts);
      // The dialog result is not used; saving happens only through the jtsavecosts event.
      if (detform.ShowDialog() == System.Windows.Forms.DialogResult.OK) {

      }
      // A form shown with ShowDialog is not disposed when it closes, so the dialog is disposed
      // here.
      detform.Dispose();
      detform = null;
    }


    //-----------------------------------------------------------------//


    private void detform_jtsavecosts(object sender, EventArgs e) {
      // Persists the analysis, then reloads the editors from the DataSet and reruns Beregn;
      // SetData(false) does not attach handlers or bindings again.
      Save();
      SetData(false);
    }


    //------------------------------------------------------------//


    /// <summary>
    /// Computes the cost of travel time
    /// </summary>
    /// <param name="conn">The database connection </param>
    /// <param name="s_vedltype">The type of analysis - KV, PV or TK</param>
    /// <param name="d_amount">The amount of time to travel</param>
    /// <param name="s_amount_unit">The unit of the travel time</param>
    /// <returns>The price of the travel time</returns>
    public static double FindTravelTimeCosts(JTDBConn.cDBConn conn, string s_vedltype, double d_amount, string s_amount_unit) {
      // The price is hours times the ReiseTidPris parameter: if FindHours returns 3 for the amount
      // and unit and the parameter is 400, the price is 1200. An amount of zero or less gives 0
      // without any lookup.
      double d_price = 0;
      // Any failure, including a parameter that cannot be converted to a number, yields 0 instead
      // of an exception, so the calling handler stores a price of 0 and carries on.
      try {
        if (d_amount > 0) {
          double d_hours = WELDEBEX.cAnalysis.FindHours("P", d_amount, s_amount_unit);
          double d_hour_price = Convert.ToDouble(JTLib.cStartData.GetJTParameter("ReiseTidPris"));
          d_price = d_hours * d_hour_price;
        }
      } catch (JTDBConn.cDBException) {
        d_price = 0;
      } catch (Exception) {
        d_price = 0;
      }
      return d_price;
    }


    #endregion Class methods


    #region Class overrides

    /// <summary>
    /// Returns the same string whatever event is passed in.
    /// </summary>
    public override string CloseForm(string s_event) {
      return "StaticFormClosed";
    }


    //-----------------------------------------------------------//


    public void SetData(ref WELDEBEX.cObject dbval, string s_analysekategori) {
      // Retrieve active object
      dbval_object = dbval;
      // Check form category
      s_analysetype = s_analysekategori;

      // Split form in two panels - left and right
      // First the left one
      cJTPanelControl pan_left = new cJTPanelControl();
      // Left column of fixed width 295 holding the status panel on top and the analysis info form
      // below it.
      pan_left.Width = 295;
      pan_left.Dock = System.Windows.Forms.DockStyle.Left;

      // Add temporary panel
      cJTPanelControl pan_temp = new cJTPanelControl();
      pan_temp.BorderStyle = BorderStyles.Flat;
      pan_temp.Width = 295;
      pan_temp.Height = 100;
      pan_temp.Dock = System.Windows.Forms.DockStyle.Top;
      // lab_status is created here, so before this call it is null and SetData(bool) checks it
      // before writing.
      lab_status = new cJTLabel();
      lab_status.Location = new System.Drawing.Point(10, 10);
      lab_status.Size = new System.Drawing.Size(275, 80);
      // Red text is used for the message Beregn returns when it does not return OK.
      lab_status.Appearance.ForeColor = System.Drawing.Color.Red;
      pan_temp.Controls.Add(lab_status);

      // Create form for displaying static information about analysis
      System.Windows.Forms.Control infoform = new cAnalsyisInfoForm(formactiveconn, dbval_object, "t163rcm_analyse", s_analysetype, "COSTRCM");
      infoform.Width = 295;
      infoform.Dock = System.Windows.Forms.DockStyle.Fill;
      // WinForms docks controls in reverse order of addition, so pan_temp, added after infoform,
      // takes its top strip first and infoform fills what is left; swapping these two Add calls
      // would break that layout.
      pan_left.Controls.Add(infoform);
      pan_left.Controls.Add(pan_temp);
      // The column is added to the form and the form then widens by the same 295 that the column
      // takes.
      Controls.Add(pan_left);
      // Increment form width
      Width = Width + 295;

      // First load: this is the only call passing true, so handlers and bindings are attached
      // once. Calling this method a second time would add another column and a second binding on
      // the same EditValue property, which WinForms rejects with an exception.
      SetData(true);
    }


    //-----------------------------------------------------------//

    public void SetData(bool b_first) {
      // Show wait form
      JTWaitForm waitform = new JTWaitForm(JTLib.cJTApplicationText.GetUserMessage("CALCCOST"));
      // Any exception in the refresh is reported to the user, and the wait form is always closed.
      // A failure can still leave fields partly updated.
      try {
        // Refresh paints the wait form at once; the work below runs on the UI thread and would
        // otherwise keep it from drawing.
        waitform.Show();
        waitform.Refresh();
        // The DSObject null check only guards AddCostRel. The code after it still uses DSObject
        // and will throw into the catch if it is null.
        if (dbval_object != null) {
          if (dbval_object.DSObject != null) {
            // 20150223 - Add cost relations if needed
            ((WELDEBEX.cAnalysis)dbval_object).AddCostRel();

          }
          // Get cost rows
          System.Data.DataRow[] foundrows = dbval_object.DSObject.Tables["t165rcm_kost_rader"].Select("kosttype='N'");
          // Downtime rows (kosttype N) fill the amount and unit editors per vedltype; if a
          // vedltype has more than one row, the last one read wins. On the first pass this runs
          // before the handlers are attached, so loading does not write back into the rows.
          for (int i = 0; i < foundrows.Length; i++) {
            if (foundrows[i]["vedltype"].ToString() == "KV") {
              if (nedetid_kv != null) nedetid_kv.EditValue = foundrows[i]["antall"];
              if (nedetid_enh_kv != null) nedetid_enh_kv.EditValue = foundrows[i]["antall_enh"];
            } else if (foundrows[i]["vedltype"].ToString() == "PV") {
              if (nedetid_pv != null) nedetid_pv.EditValue = foundrows[i]["antall"];
              if (nedetid_enh_pv != null) nedetid_enh_pv.EditValue = foundrows[i]["antall_enh"];
            } else if (foundrows[i]["vedltype"].ToString() == "TK") {
              if (nedetid_tk != null) nedetid_tk.EditValue = foundrows[i]["antall"];
              if (nedetid_enh_tk != null) nedetid_enh_tk.EditValue = foundrows[i]["antall_enh"];
            }
          }
          // There is no handler for KV downtime: its cost row takes mdt and mdt_enh from the
          // analysis when the analysis is saved (cAnalysis.SaveDownTimeCosts).
          if (b_first) {
            // Add event handlers for bindings
            if (nedetid_pv != null) nedetid_pv.EditValueChanged += new EventHandler(nedetid_pv_EditValueChanged);
            // Amount and unit share one handler, so changing either one recomputes the row's
            // price.
            if (nedetid_enh_pv != null) nedetid_enh_pv.EditValueChanged += new EventHandler(nedetid_pv_EditValueChanged);
            if (nedetid_tk != null) nedetid_tk.EditValueChanged += new EventHandler(nedetid_tk_EditValueChanged);
            if (nedetid_enh_tk != null) nedetid_enh_tk.EditValueChanged += new EventHandler(nedetid_tk_EditValueChanged);

            // Add data bindings
            if (sumkost_kv != null) sumkost_kv.DataBindings.Add("EditValue", dbval_object.DSObject, "t163rcm_analyse.compute_kv_costs_tot");
            // Each cost editor is bound to a computed column of t163rcm_analyse named
            // compute_<vedltype>_costs_<code>, where the code is tot, p, n, rt, u or d, so it
            // always shows the table's current value.
            if (sumkost_pv != null) sumkost_pv.DataBindings.Add("EditValue", dbval_object.DSObject, "t163rcm_analyse.compute_pv_costs_tot");
            if (sumkost_tk != null) sumkost_tk.DataBindings.Add("EditValue", dbval_object.DSObject, "t163rcm_analyse.compute_tk_costs_tot");
            if (perskost_kv != null) perskost_kv.DataBindings.Add("EditValue", dbval_object.DSObject, "t163rcm_analyse.compute_kv_costs_p");
            if (perskost_pv != null) perskost_pv.DataBindings.Add("EditValue", dbval_object.DSObject, "t163rcm_analyse.compute_pv_costs_p");
            if (perskost_tk != null) perskost_tk.DataBindings.Add("EditValue", dbval_object.DSObject, "t163rcm_analyse.compute_tk_costs_p");
            if (nedekost_kv != null) nedekost_kv.DataBindings.Add("EditValue", dbval_object.DSObject, "t163rcm_analyse.compute_kv_costs_n");
            if (nedekost_pv != null) nedekost_pv.DataBindings.Add("EditValue", dbval_object.DSObject, "t163rcm_analyse.compute_pv_costs_n");
            if (nedekost_tk != null) nedekost_tk.DataBindings.Add("EditValue", dbval_object.DSObject, "t163rcm_analyse.compute_tk_costs_n");
            if (reisekost_kv != null) reisekost_kv.DataBindings.Add("EditValue", dbval_object.DSObject, "t163rcm_analyse.compute_kv_costs_rt");
            if (reisekost_pv != null) reisekost_pv.DataBindings.Add("EditValue", dbval_object.DSObject, "t163rcm_analyse.compute_pv_costs_rt");
            if (reisekost_tk != null) reisekost_tk.DataBindings.Add("EditValue", dbval_object.DSObject, "t163rcm_analyse.compute_tk_costs_rt");
            if (utskost_kv != null) utskost_kv.DataBindings.Add("EditValue", dbval_object.DSObject, "t163rcm_analyse.compute_kv_costs_u");
            if (utskost_pv != null) utskost_pv.DataBindings.Add("EditValue", dbval_object.DSObject, "t163rcm_analyse.compute_pv_costs_u");
            if (utskost_tk != null) utskost_tk.DataBindings.Add("EditValue", dbval_object.DSObject, "t163rcm_analyse.compute_tk_costs_u");
            if (divkost_kv != null) divkost_kv.DataBindings.Add("EditValue", dbval_object.DSObject, "t163rcm_analyse.compute_kv_costs_d");
            if (divkost_pv != null) divkost_pv.DataBindings.Add("EditValue", dbval_object.DSObject, "t163rcm_analyse.compute_pv_costs_d");
            if (divkost_tk != null) divkost_tk.DataBindings.Add("EditValue", dbval_object.DSObject, "t163rcm_analyse.compute_tk_costs_d");

          }


          ///////////////////////////////////////////////////////////////////////////
          // Get travel time rows
          foundrows = dbval_object.DSObject.Tables["t165rcm_kost_rader"].Select("kosttype='RT'");
          // Travel-time rows (kosttype RT) load the same way as the downtime rows, and here KV
          // also gets a handler.
          for (int i = 0; i < foundrows.Length; i++) {
            if (foundrows[i]["vedltype"].ToString() == "KV") {
              if (reisetid_kv != null) reisetid_kv.EditValue = foundrows[i]["antall"];
              if (reisetid_enh_kv != null) reisetid_enh_kv.EditValue = foundrows[i]["antall_enh"];
            } else if (foundrows[i]["vedltype"].ToString() == "PV") {
              if (reisetid_pv != null) reisetid_pv.EditValue = foundrows[i]["antall"];
              if (reisetid_enh_pv != null) reisetid_enh_pv.EditValue = foundrows[i]["antall_enh"];
            } else if (foundrows[i]["vedltype"].ToString() == "TK") {
              if (reisetid_tk != null) reisetid_tk.EditValue = foundrows[i]["antall"];
              if (reisetid_enh_tk != null) reisetid_enh_tk.EditValue = foundrows[i]["antall_enh"];
            }
          }
          if (b_first) {
            // Add event handlers for bindings
            if (reisetid_kv != null) reisetid_kv.EditValueChanged += new EventHandler(reisetid_kv_EditValueChanged);
            if (reisetid_enh_kv != null) reisetid_enh_kv.EditValueChanged += new EventHandler(reisetid_kv_EditValueChanged);
            if (reisetid_pv != null) reisetid_pv.EditValueChanged += new EventHandler(reisetid_pv_EditValueChanged);
            if (reisetid_enh_pv != null) reisetid_enh_pv.EditValueChanged += new EventHandler(reisetid_pv_EditValueChanged);
            if (reisetid_tk != null) reisetid_tk.EditValueChanged += new EventHandler(reisetid_tk_EditValueChanged);
            if (reisetid_enh_tk != null) reisetid_enh_tk.EditValueChanged += new EventHandler(reisetid_tk_EditValueChanged);
          }
          // Hours
          double d_personnel_cost_kv = 0;
          double d_personnel_cost_pv = 0;
          double d_personnel_cost_tk = 0;
          foundrows = dbval_object.DSObject.Tables["t165rcm_kost_rader"].Select("kosttype='P'");
          for (int i = 0; i < foundrows.Length; i++) {
            if (foundrows[i]["vedltype"].ToString() == "KV") {
              d_personnel_cost_kv += Convert.ToDouble(foundrows[i]["ant_pers"]) * WELDEBEX.cAnalysis.FindHours("P", Convert.ToDouble(foundrows[i]["antall"]), foundrows[i]["antall_enh"].ToString());
            } else if (foundrows[i]["vedltype"].ToString() == "PV") {
              d_personnel_cost_pv += Convert.ToDouble(foundrows[i]["ant_pers"]) * WELDEBEX.cAnalysis.FindHours("P", Convert.ToDouble(foundrows[i]["antall"]), foundrows[i]["antall_enh"].ToString());
            } else if (foundrows[i]["vedltype"].ToString() == "TK") {
              d_personnel_cost_tk += Convert.ToDouble(foundrows[i]["ant_pers"]) * WELDEBEX.cAnalysis.FindHours("P", Convert.ToDouble(foundrows[i]["antall"]), foundrows[i]["antall_enh"].ToString());
            }
          }
          // The perstid editors are used without a null check, so the panel must contain all
          // three; a missing one throws into the catch below.
          perstid_kv.EditValue = d_personnel_cost_kv;
          perstid_pv.EditValue = d_personnel_cost_pv;
          perstid_tk.EditValue = d_personnel_cost_tk;

          /////////////////////////////////////////////////////////////////////////

          // Get cost base adapted data
          foreach (System.Data.DataRow tabrow in dbval_object.DSObject.Tables["t164rcm_kostnader"].Rows) {
            // Cost base rows: PV fills the interval, TK fills the interval, invest_tk from param1
            // and godhet_tk from param2; a KV row is not read here.
            if (tabrow["vedltype"].ToString() == "PV") {
              if (interv_pv != null) interv_pv.EditValue = tabrow["interv"];
              if (interv_enh_pv != null) interv_enh_pv.EditValue = tabrow["interv_enh"];
            } else if (tabrow["vedltype"].ToString() == "TK") {
              if (interv_tk != null) interv_tk.EditValue = tabrow["interv"];
              if (interv_enh_tk != null) interv_enh_tk.EditValue = tabrow["interv_enh"];
              if (invest_tk != null) invest_tk.EditValue = tabrow["param1"];
              if (godhet_tk != null) godhet_tk.EditValue = tabrow["param2"];
            }
          }
          // The handlers added here write only when exactly one row of their vedltype exists in
          // t164rcm_kostnader.
          if (b_first) {
            // Add event handlers for bindings
            if (interv_pv != null) interv_pv.EditValueChanged += new EventHandler(interv_pv_EditValueChanged);
            if (interv_enh_pv != null) interv_enh_pv.EditValueChanged += new EventHandler(interv_pv_EditValueChanged);
            if (interv_tk != null) interv_tk.EditValueChanged += new EventHandler(interv_tk_EditValueChanged);
            if (interv_enh_tk != null) interv_enh_tk.EditValueChanged += new EventHandler(interv_tk_EditValueChanged);
            if (invest_tk != null) invest_tk.EditValueChanged += new EventHandler(invest_tk_EditValueChanged);
            if (godhet_tk != null) godhet_tk.EditValueChanged += new EventHandler(godhet_tk_EditValueChanged);
          }

          // Compute all values
          string s_ret = ((WELDEBEX.cAnalysis)dbval_object).Beregn();
          // Beregn recalculates the analysis; any result other than "OK" is taken as a message for
          // the user and shown in red, and an OK clears an earlier message.
          if (s_ret != "OK") {
            if (lab_status != null) lab_status.Text = s_ret;
          } else {
            if (lab_status != null) lab_status.Text = "";
          }
          // Planned totals, yearly totals, action counts and sanns_ukv_pv are copied from the
          // cAnalysis properties after the calculation; the PV editors take the properties named
          // OH, and none of these editors is null-checked.
          plan_kost_kv.EditValue = ((WELDEBEX.cAnalysis)dbval_object).KVCostTotal;
          plan_kost_pv.EditValue = ((WELDEBEX.cAnalysis)dbval_object).OHCostTotal;
          plan_kost_tk.EditValue = ((WELDEBEX.cAnalysis)dbval_object).TKCostTotal;
          plan_kost_aar_kv.EditValue = ((WELDEBEX.cAnalysis)dbval_object).KVCostTotalAar;
          plan_kost_aar_pv.EditValue = ((WELDEBEX.cAnalysis)dbval_object).OHCostTotalAar;
          plan_kost_aar_tk.EditValue = ((WELDEBEX.cAnalysis)dbval_object).TKCostTotalAar;
          antallaksjoner_pv.EditValue = ((WELDEBEX.cAnalysis)dbval_object).AntOH;
          antallaksjoner_tk.EditValue = ((WELDEBEX.cAnalysis)dbval_object).AntTK;
          sanns_ukv_pv.EditValue = ((WELDEBEX.cAnalysis)dbval_object).UKVSanns;

        }

      } catch (Exception ex) {
        JTUserMessage.cUserMessage.ExceptionHandling(ex);
      } finally {
        waitform.Close();
      }
    }



    /// <summary>
    /// Writes godhet_tk into param2 of the single TK row of t164rcm_kostnader; with zero or several
    /// TK rows the edit is not stored. An empty editor stores DBNull through GetEditValue.
    /// </summary>
    private void godhet_tk_EditValueChanged(object sender, EventArgs e) {
      System.Data.DataRow[] foundrows = dbval_object.DSObject.Tables["t164rcm_kostnader"].Select("vedltype='TK'");
      if (foundrows.Length == 1) {
        foundrows[0]["param2"] = GetEditValue(godhet_tk.EditValue);
        foundrows[0].EndEdit();
      }
    }


    //------------------------------------------------------------------//


    private void invest_tk_EditValueChanged(object sender, EventArgs e) {
      // Same rule as the godhet handler, for invest_tk and param1.
      System.Data.DataRow[] foundrows = dbval_object.DSObject.Tables["t164rcm_kostnader"].Select("vedltype='TK'");
      if (foundrows.Length == 1) {
        foundrows[0]["param1"] = GetEditValue(invest_tk.EditValue);
        foundrows[0].EndEdit();
      }
    }


    //------------------------------------------------------------------//


    private object GetEditValue(object val) {
      // Null, or a value whose text is empty, becomes DBNull so the column is cleared rather than
      // given an empty string; any other value is passed on unchanged, so 12.5 stays 12.5.
      if (val != null && val.ToString().Length > 0) {
        return val;
      } else
        return DBNull.Value;
    }


    //------------------------------------------------------------------//


    private void nedetid_pv_EditValueChanged(object sender, EventArgs e) {
      // Kode
      string s_ekode = "E";
      // The code defaults to "E" and is taken from gjelder_for of the analysis when the object
      // exists; it is written only when a new row is created, so an existing row keeps its code.
      if (dbval_object.ObjectFound)
        s_ekode = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["gjelder_for"].ToString();

      // Create or update cost rows
      System.Data.DataRow[] foundrows = dbval_object.DSObject.Tables["t165rcm_kost_rader"].Select("vedltype='PV' and kosttype='N'");
      System.Data.DataRow tabrow = null;
      // With no PV downtime row, one is created for this analysis and added before the values are
      // set; with several, only the first is updated.
      if (foundrows.Length == 0) {
        tabrow = dbval_object.DSObject.Tables["t165rcm_kost_rader"].NewRow();
        tabrow["analyse_id"] = FormObjectID;
        tabrow["vedltype"] = "PV";
        tabrow["kosttype"] = "N";
        tabrow["kode"] = s_ekode;
        dbval_object.DSObject.Tables["t165rcm_kost_rader"].Rows.Add(tabrow);
      } else {
        tabrow = foundrows[0];
      }
      // Amount and unit are stored even when one is empty, but a price is looked up only when both
      // are filled; otherwise pris is cleared to DBNull.
      tabrow["antall"] = GetEditValue(nedetid_pv.EditValue);
      tabrow["antall_enh"] = GetEditValue(nedetid_enh_pv.EditValue);
      if (nedetid_pv.EditValue != null && nedetid_pv.EditValue.ToString().Length > 0
        && nedetid_enh_pv.EditValue != null && nedetid_enh_pv.EditValue.ToString().Length > 0) {
        // The analysis object id goes to FindDownTimeCosts with the vedltype, code, amount and
        // unit, and its result becomes the row's pris.
        string s_objid = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();
        tabrow["pris"] = WELDEBEX.cAnalysis.FindDownTimeCosts(formactiveconn, "PV", s_ekode, Convert.ToDouble(nedetid_pv.EditValue),
          nedetid_enh_pv.EditValue.ToString(), s_objid);
      } else {
        tabrow["pris"] = DBNull.Value;
      }

      // EndEdit ends any open edit on the row so the new values are the current ones when the
      // table is next read.
      tabrow.EndEdit();
    }


    //-----------------------------------------------------------------------//


    private void nedetid_tk_EditValueChanged(object sender, EventArgs e) {
      // Kode
      string s_ekode = "E";
      // Same steps as the PV downtime handler, applied to the TK downtime row.
      if (dbval_object.ObjectFound)
        s_ekode = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["gjelder_for"].ToString();
      // Create or update cost rows
      System.Data.DataRow[] foundrows = dbval_object.DSObject.Tables["t165rcm_kost_rader"].Select("vedltype='TK' and kosttype='N'");
      System.Data.DataRow tabrow = null;
      if (foundrows.Length == 0) {
        tabrow = dbval_object.DSObject.Tables["t165rcm_kost_rader"].NewRow();
        tabrow["analyse_id"] = FormObjectID;
        tabrow["vedltype"] = "TK";
        tabrow["kosttype"] = "N";
        tabrow["kode"] = s_ekode;
        dbval_object.DSObject.Tables["t165rcm_kost_rader"].Rows.Add(tabrow);
      } else {
        tabrow = foundrows[0];
      }
      tabrow["antall"] = GetEditValue(nedetid_tk.EditValue);
      tabrow["antall_enh"] = GetEditValue(nedetid_enh_tk.EditValue);
      if (nedetid_tk.EditValue != null && nedetid_tk.EditValue.ToString().Length > 0
        && nedetid_enh_tk.EditValue != null && nedetid_enh_tk.EditValue.ToString().Length > 0) {
        string s_objid = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();
        tabrow["pris"] = WELDEBEX.cAnalysis.FindDownTimeCosts(formactiveconn, "TK", s_ekode, Convert.ToDouble(nedetid_tk.EditValue),
          nedetid_enh_tk.EditValue.ToString(), s_objid);
      } else {
        tabrow["pris"] = DBNull.Value;
      }

      tabrow.EndEdit();
    }


    //-----------------------------------------------------------------------//



    private void reisetid_kv_EditValueChanged(object sender, EventArgs e) {
      // Create or update cost rows
      System.Data.DataRow[] foundrows = dbval_object.DSObject.Tables["t165rcm_kost_rader"].Select("vedltype='KV' and kosttype='RT'");
      // Travel-time row for KV: created with kode "RT" when missing, and only the first one is
      // updated when several exist.
      System.Data.DataRow tabrow = null;
      if (foundrows.Length == 0) {
        tabrow = dbval_object.DSObject.Tables["t165rcm_kost_rader"].NewRow();
        tabrow["analyse_id"] = FormObjectID;
        tabrow["vedltype"] = "KV";
        tabrow["kosttype"] = "RT";
        tabrow["kode"] = "RT";
        dbval_object.DSObject.Tables["t165rcm_kost_rader"].Rows.Add(tabrow);
      } else {
        tabrow = foundrows[0];
      }
      tabrow["antall"] = GetEditValue(reisetid_kv.EditValue);
      tabrow["antall_enh"] = GetEditValue(reisetid_enh_kv.EditValue);
      // The price comes from FindTravelTimeCosts only when amount and unit are both set; that
      // method returns 0 rather than failing when the hour price cannot be read.
      if (reisetid_kv.EditValue != null && reisetid_kv.EditValue.ToString().Length > 0
        && reisetid_enh_kv.EditValue != null && reisetid_enh_kv.EditValue.ToString().Length > 0) {
        tabrow["pris"] = FindTravelTimeCosts(formactiveconn, "KV", Convert.ToDouble(reisetid_kv.EditValue),
          reisetid_enh_kv.EditValue.ToString());
      } else {
        tabrow["pris"] = DBNull.Value;
      }

      tabrow.EndEdit();
    }


    //-----------------------------------------------------------------------//



    private void reisetid_pv_EditValueChanged(object sender, EventArgs e) {
      // Create or update cost rows
      System.Data.DataRow[] foundrows = dbval_object.DSObject.Tables["t165rcm_kost_rader"].Select("vedltype='PV' and kosttype='RT'");
      // Same steps as the KV travel-time handler, applied to the PV travel-time row.
      System.Data.DataRow tabrow = null;
      if (foundrows.Length == 0) {
        tabrow = dbval_object.DSObject.Tables["t165rcm_kost_rader"].NewRow();
        tabrow["analyse_id"] = FormObjectID;
        tabrow["vedltype"] = "PV";
        tabrow["kosttype"] = "RT";
        tabrow["kode"] = "RT";
        dbval_object.DSObject.Tables["t165rcm_kost_rader"].Rows.Add(tabrow);
      } else {
        tabrow = foundrows[0];
      }
      tabrow["antall"] = GetEditValue(reisetid_pv.EditValue);
      tabrow["antall_enh"] = GetEditValue(reisetid_enh_pv.EditValue);
      if (reisetid_pv.EditValue != null && reisetid_pv.EditValue.ToString().Length > 0
        && reisetid_enh_pv.EditValue != null && reisetid_enh_pv.EditValue.ToString().Length > 0) {
        tabrow["pris"] = FindTravelTimeCosts(formactiveconn, "PV", Convert.ToDouble(reisetid_pv.EditValue),
          reisetid_enh_pv.EditValue.ToString());
      } else {
        tabrow["pris"] = DBNull.Value;
      }

      tabrow.EndEdit();

    }


    //-----------------------------------------------------------------------//



    private void reisetid_tk_EditValueChanged(object sender, EventArgs e) {
      // Create or update cost rows
      System.Data.DataRow[] foundrows = dbval_object.DSObject.Tables["t165rcm_kost_rader"].Select("vedltype='TK' and kosttype='RT'");
      // Same steps as the KV travel-time handler, applied to the TK travel-time row.
      System.Data.DataRow tabrow = null;
      if (foundrows.Length == 0) {
        tabrow = dbval_object.DSObject.Tables["t165rcm_kost_rader"].NewRow();
        tabrow["analyse_id"] = FormObjectID;
        tabrow["vedltype"] = "TK";
        tabrow["kosttype"] = "RT";
        tabrow["kode"] = "RT";
        dbval_object.DSObject.Tables["t165rcm_kost_rader"].Rows.Add(tabrow);
      } else {
        tabrow = foundrows[0];
      }
      tabrow["antall"] = GetEditValue(reisetid_tk.EditValue);
      tabrow["antall_enh"] = GetEditValue(reisetid_enh_tk.EditValue);
      if (reisetid_tk.EditValue != null && reisetid_tk.EditValue.ToString().Length > 0
        && reisetid_enh_tk.EditValue != null && reisetid_enh_tk.EditValue.ToString().Length > 0) {
        tabrow["pris"] = FindTravelTimeCosts(formactiveconn, "TK", Convert.ToDouble(reisetid_tk.EditValue),
          reisetid_enh_tk.EditValue.ToString());
      } else {
        tabrow["pris"] = DBNull.Value;
      }

      tabrow.EndEdit();

    }


    //------------------------------------------------------------------//


    private void interv_pv_EditValueChanged(object sender, EventArgs e) {
      // Interval and unit are written together to the single PV row of t164rcm_kostnader, so a
      // change in either editor stores both; zero or several PV rows drop the edit.
      System.Data.DataRow[] foundrows = dbval_object.DSObject.Tables["t164rcm_kostnader"].Select("vedltype='PV'");
      if (foundrows.Length == 1) {
        foundrows[0]["interv"] = GetEditValue(interv_pv.EditValue);
        foundrows[0]["interv_enh"] = GetEditValue(interv_enh_pv.EditValue);
        foundrows[0].EndEdit();
      }
    }


    //------------------------------------------------------------------//


    private void interv_tk_EditValueChanged(object sender, EventArgs e) {
      // Same rule as the PV interval handler, for the single TK row.
      System.Data.DataRow[] foundrows = dbval_object.DSObject.Tables["t164rcm_kostnader"].Select("vedltype='TK'");
      if (foundrows.Length == 1) {
        foundrows[0]["interv"] = GetEditValue(interv_tk.EditValue);
        foundrows[0]["interv_enh"] = GetEditValue(interv_enh_tk.EditValue);
        foundrows[0].EndEdit();
      }
    }


    //-----------------------------------------------------------------//


    public override bool Save() {
      // base.Save runs first, then SetData(false) reloads the editors and reruns Beregn, so every
      // call to Save also refreshes the form.
      bool b_ok = base.Save();
      SetData(false);
      return b_ok;
    }


    //-----------------------------------------------------------//

    public cCostAnalysis(JTDBConn.cDBConn conn, WELDEBEX.cNodeType jtnode, string s_category, string s_objevent)
      : base(conn, jtnode, s_category, s_objevent) {
      // A cDBException is only shown to the user, "DataNotFound" and "NoPrivilegies" dispose the
      // form without a message, and any other exception is reported and then disposes the form.
      try {
        // Initialize variables and objects
        FormCategory = jtnode.ObjectCategory;
        FormObjectVariant = jtnode.ObjectCatType;

        // s_objevent must have at least three characters; a shorter one throws into the generic
        // catch and the form is disposed.
        if (s_objevent.Substring(0, 3) == "New") {
        } else if (s_objevent.Substring(0, 3) == "Get") {
        }
        // SetDetPanel finds and formats the editors; if it fails the form is disposed. SetData
        // with the analysis object must still be called afterwards to load any data.
        if (!SetDetPanel()) Dispose();
      }
      catch (JTDBConn.cDBException e) {
        // A database error here leaves the form undisposed.
        JTUserMessage.cUserMessage.ShowMessage(e.JTMessage);
      }
      catch (Exception e) {
        if (e.Message == "DataNotFound") {
          Dispose();
        } else if (e.Message == "NoPrivilegies") {
          Dispose();
        } else {
          // Handle any other exception as unknown and let base class method handle
          JTUserMessage.cUserMessage.ExceptionHandling(e);
          Dispose();
        }
      }
    }

    //-----------------------------------------------------------//
    protected override void Dispose(bool disposing) {
      // Clean up your resources here
      this.dbval_object = null;
      // The analysis reference is dropped before the base class disposes the controls; the object
      // itself is not disposed here.
      base.Dispose(disposing);

    }

    #endregion Class overrides

  }
}
