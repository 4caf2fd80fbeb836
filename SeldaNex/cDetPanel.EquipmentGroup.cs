/*
 * Adds read-only hierarchy fields to an equipment group box on the detail panel, and handles
 * double-clicks on some of them. AdjustEquipmentGroup takes one of two layouts, and each applies
 * only when cStartData.CodePlanName is "EBL". When s_pancategory is not "U", it hides the
 * object-id controls, moves the other controls down 60 pixels, and adds OMR, GRP and UTS rows. It
 * can also add a code edit and a FABRIKAT/TYPE_BET/SERIENR column. When the category is "U", it
 * resizes the box by level and variant and adds up to three rows. Every added text edit goes into
 * a_txb_tags with a cControl Tag. The caller's running height comes back through i_heighttab. In
 * the first layout, the double-click handler raises a "Get" event for the panel's current object.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using WELDEBEX;
using JTLib;
using JTDBConn;
using QuadaNix;

namespace SeldaNex
{
    public partial class cDetPanel : cJTPanelControl
    {
        /// <summary>
        /// Changes grp_box in place by adding controls to it. The vertical space the box gains is
        /// added to the caller's i_heighttab, which is passed by ref so later tabs or groups can be
        /// placed below it.
        /// </summary>
        private void AdjustEquipmentGroup(cJTGroupControl grp_box, ref int i_heighttab)
        {
            // Set before any branch, so the flag is true even when neither layout applies and no
            // control is added.
            b_equipgroupexists = true;
            if (s_pancategory != "U")
            {
                if (cStartData.CodePlanName == "EBL")
                {
                    int i_descriptionheight = 60;
                    // The right-hand column is dropped for "PROSJ". The input width then grows
                    // from 240 to 445, so the left inputs end at 140 + 445 = 585, the same right
                    // edge the column would have had.
                    bool b_showbtnr = true;
                    if (s_pancategory == "PROSJ")
                    {
                        b_showbtnr = false;
                    }
                    int i_inputwidth = 240;
                    if (!b_showbtnr)
                    {
                        i_inputwidth = 445;
                    }

                    // The box always grows by 60 here, but the running tab height grows only when
                    // the category is not "ANALYSE".
                    grp_box.Height = grp_box.Height + 60;
                    if (s_pancategory != "ANALYSE")
                    {
                        i_heighttab = i_heighttab + i_descriptionheight;
                    }

                    // s_level takes the hidden label's text for the UTS prompt. b_readonlyexists
                    // and txb_controlprop record an editable OBJID/DSP_OBJ code edit, whose Tag
                    // the code edit added below reuses.
                    string s_level = "";
                    bool b_readonlyexists = false;
                    cControl txb_controlprop = null;
                    foreach (Control ctl_control in grp_box.Controls)
                    {
                        cControl ctl_controlprop = null;
                        if (ctl_control.Tag != null)
                        {
                            ctl_controlprop = (cControl)ctl_control.Tag;
                        }
                        // Controls whose name contains "MIRR" are neither hidden nor moved down,
                        // so they keep their original position.
                        if (ctl_control.Name.Contains("MIRR"))
                        {
                            continue;
                        }
                        if (ctl_control.Name == "OBJID" || ctl_control.Name == "DSP_OBJ")
                        {
                            ctl_control.Visible = false;
                            // This is an exact type match, so a subclass of cJTCodeTextEdit is
                            // hidden but keeps its display format.
                            if (ctl_control.GetType() == typeof(cJTCodeTextEdit))
                            {
                                ((cJTCodeTextEdit)ctl_control).Properties.DisplayFormat.FormatType = FormatType.None;
                                ((cJTCodeTextEdit)ctl_control).Properties.DisplayFormat.Format = null;
                                ((cJTCodeTextEdit)ctl_control).Properties.DisplayFormat.FormatString = "";
                                // If more than one matching control is editable, the Tag of the
                                // last one in the Controls order is kept. If that Tag is null, the
                                // flag is still set and txb_controlprop keeps its earlier value,
                                // which may be null.
                                if (!((cJTCodeTextEdit)ctl_control).Properties.ReadOnly)
                                {
                                    b_readonlyexists = true;
                                    if (ctl_control.Tag  != null)
                                    {
                                        txb_controlprop = (cControl)ctl_control.Tag;
                                    }
                                }
                            }
                        }
                        else if (ctl_control.Name == "LABEL_OBJID" || ctl_control.Name == "LABEL_DSP_OBJ")
                        {
                            ctl_control.Visible = false;
                            s_level = ctl_control.Text;
                            // A trailing colon is stripped only when the text is longer than one
                            // character. For example, "Level:" becomes "Level", while a lone ":"
                            // is kept. If both labels exist, the one visited last wins.
                            if (s_level.Length > 1)
                            {
                                if (s_level.Substring(s_level.Length - 1) == ":")
                                {
                                    s_level = s_level.Substring(0, s_level.Length - 1);
                                }
                            }
                        }
                        else
                        {
                            // Each remaining control moves down by 60 pixels. This frees the band
                            // at tops 25, 55 and 85 for the three new rows added after the loop.
                            ctl_control.Top = ctl_control.Top + i_descriptionheight;
                        }
                    }

                    DevExpress.XtraEditors.BaseEdit control = null;
                    cJTLabel cjt_label = null;
                    cControl ctlp_controlprop = null;
                    cjt_label = new cJTLabel();
                    cjt_label.Name = "LABEL_OMR";
                    cjt_label.Left = 10;
                    cjt_label.Top = 25;
                    cjt_label.Width = 120;
                    cjt_label.Height = 30;
                    // The level passed to the prompt lookup counts back from the configured number
                    // of levels. With NoOfEquipLevels = 8, OMR, GRP and UTS use levels "3", "4"
                    // and "5".
                    cjt_label.PromptText = cCommonSQL.EquipLevelPrompt(activeconn, "U", (cStartData.NoOfEquipLevels - 5).ToString());
                    grp_box.Controls.Add(cjt_label);
                    cjt_label = null;
                    control = new cJTTextEdit();
                    control.Left = 140;
                    control.Top = 25;
                    control.Width = i_inputwidth;
                    control.Name = "OMR";
                    control.Properties.ReadOnly = true;
                    control.TabStop = false;
                    control.DoubleClick += new EventHandler(txb_detfield_DoubleClick);
                    // Registered in a_txb_tags along with every other added text edit.
                    a_txb_tags.Add(control);
                    // The seventh argument is "LEVELNAVN_K" followed by the same level number used
                    // for the prompt, so with 8 levels this is "LEVELNAVN_K3".
                    ctlp_controlprop = new cControl("", "OMR", false, "TEKST_NODB_RO", "", "", "LEVELNAVN_K" + (cStartData.NoOfEquipLevels - 5).ToString(), "", "N", "N", null, "");
                    control.Tag = ctlp_controlprop;
                    grp_box.Controls.Add(control);
                    control = null;

                    // Added only when an editable OBJID/DSP_OBJ code edit was found. The new edit
                    // shares that control's cControl Tag and has its button click handler removed.
                    if (b_readonlyexists)
                    {
                        cJTCodeTextEdit cOMRCode = null;
                        cOMRCode = new cJTCodeTextEdit(activeconn, txb_controlprop, true);
                        cOMRCode.RemoveButtonClickEventHandler();
                        cOMRCode.Tag = txb_controlprop;
                        cOMRCode.Name = "LOV_UTS";
                        // Placed at i_inputwidth + 100 with width 40, so it covers the last 40
                        // pixels of the OMR field. With width 240 it spans 340–380, and with 445
                        // it spans 545–585.
                        cOMRCode.Left = i_inputwidth + 100;
                        cOMRCode.Top = 25;
                        cOMRCode.Width = 40;
                        // Tracked in a_buttonedits, not a_txb_tags.
                        a_buttonedits.Add(cOMRCode);
                        grp_box.Controls.Add(cOMRCode);
                    }

                    cjt_label = new cJTLabel();
                    cjt_label.Name = "LABEL_GRP";
                    cjt_label.Left = 10;
                    cjt_label.Top = 55;
                    cjt_label.Width = 120;
                    cjt_label.Height = 30;
                    cjt_label.PromptText = cCommonSQL.EquipLevelPrompt(activeconn, "U", (cStartData.NoOfEquipLevels - 4).ToString());
                    grp_box.Controls.Add(cjt_label);
                    cjt_label = null;
                    control = new cJTTextEdit();
                    control.Left = 140;
                    control.Top = 55;
                    control.Width = i_inputwidth;
                    control.Name = "GRP";
                    control.Properties.ReadOnly = true;
                    control.TabStop = false;
                    control.DoubleClick += new EventHandler(txb_detfield_DoubleClick);
                    a_txb_tags.Add(control);
                    ctlp_controlprop = new cControl("", "GRP", false, "TEKST_NODB_RO", "", "", "LEVELNAVN_K" + (cStartData.NoOfEquipLevels - 4).ToString(), "", "N", "N", null, "");
                    control.Tag = ctlp_controlprop;
                    grp_box.Controls.Add(control);
                    control = null;

                    cjt_label = new cJTLabel();
                    cjt_label.Name = "LABEL_UTS";
                    cjt_label.Left = 10;
                    cjt_label.Top = 85;
                    cjt_label.Width = 120;
                    cjt_label.Height = 30;
                    // The hidden object-id label's text is used when one was found. Otherwise the
                    // prompt is looked up for level NoOfEquipLevels - 3.
                    if (s_level.Length > 0)
                    {
                        cjt_label.PromptText = s_level;
                    }
                    else
                    {
                        cjt_label.PromptText = cCommonSQL.EquipLevelPrompt(activeconn, "U", (cStartData.NoOfEquipLevels - 3).ToString());
                    }
                    grp_box.Controls.Add(cjt_label);
                    cjt_label = null;
                    control = new cJTTextEdit();
                    // Here the Tag and read-only settings come before the position and name. The
                    // order of these assignments does not change the result.
                    ctlp_controlprop = new cControl("", "UTS", false, "TEKST_NODB_RO", "", "", "LEVELNAVN_K" + (cStartData.NoOfEquipLevels - 3).ToString(), "", "N", "N", null, "");
                    control.Tag = ctlp_controlprop;
                    control.Properties.ReadOnly = true;
                    control.TabStop = false;
                    control.DoubleClick += new EventHandler(txb_detfield_DoubleClick);
                    a_txb_tags.Add(control);
                    control.Left = 140;
                    control.Top = 85;
                    control.Width = i_inputwidth;
                    control.Name = "UTS";
                    grp_box.Controls.Add(control);
                    control = null;

                    // The right column sits at i_inputwidth + 150 for labels and i_inputwidth +
                    // 230 for inputs. With width 240 that is 390 and 470.
                    if (b_showbtnr)
                    {
                        cjt_label = new cJTLabel();
                        cjt_label.Name = "LABEL_FABRIKAT";
                        cjt_label.Left = i_inputwidth + 150;
                        cjt_label.Top = 25;
                        cjt_label.Width = 70;
                        cjt_label.Height = 30;
                        // The prompts come from application text keys, not from the level lookup
                        // used for the left rows.
                        cjt_label.PromptText = cJTApplicationText.GetUserMessage("REPMANUFACTURE");
                        grp_box.Controls.Add(cjt_label);
                        cjt_label = null;
                        control = new cJTTextEdit();
                        control.Left = i_inputwidth + 230;
                        control.Top = 25;
                        // The width is derived from Left so the right edge lands at 585. With Left
                        // 470 the width is 115.
                        control.Width = 585 - control.Left;
                        control.Name = "FABRIKAT";
                        control.Properties.ReadOnly = true;
                        control.TabStop = false;
                        control.DoubleClick += new EventHandler(txb_detfield_DoubleClick);
                        a_txb_tags.Add(control);
                        ctlp_controlprop = new cControl("", "FABRIKAT", false, "TEKST_NODB_RO", "", "", "", "", "N", "N", null, "");
                        control.Tag = ctlp_controlprop;
                        grp_box.Controls.Add(control);
                        control = null;
                    
                        cjt_label = new cJTLabel();
                        cjt_label.Name = "LABEL_TYPE_BET";
                        cjt_label.Left = i_inputwidth + 150;
                        cjt_label.Top = 55;
                        cjt_label.Width = 70;
                        cjt_label.Height = 30;
                        cjt_label.PromptText = cJTApplicationText.GetUserMessage("REPTYPE");
                        grp_box.Controls.Add(cjt_label);
                        cjt_label = null;
                        control = new cJTTextEdit();
                        control.Left = i_inputwidth + 230;
                        control.Top = 55;
                        control.Width = 585 - control.Left;
                        control.Name = "TYPE_BET";
                        control.Properties.ReadOnly = true;
                        control.TabStop = false;
                        control.DoubleClick += new EventHandler(txb_detfield_DoubleClick);
                        a_txb_tags.Add(control);
                        ctlp_controlprop = new cControl("", "TYPE_BET", false, "TEKST_NODB_RO", "", "", "", "", "N", "N", null, "");
                        control.Tag = ctlp_controlprop;
                        grp_box.Controls.Add(control);
                        control = null;
                    
                        cjt_label = new cJTLabel();
                        cjt_label.Name = "LABEL_SERIENR";
                        cjt_label.Left = i_inputwidth + 150;
                        cjt_label.Top = 85;
                        cjt_label.Width = 70;
                        cjt_label.Height = 30;
                        cjt_label.PromptText = cJTApplicationText.GetUserMessage("REPSERIALNO");
                        grp_box.Controls.Add(cjt_label);
                        cjt_label = null;
                        control = new cJTTextEdit();
                        control.Left = i_inputwidth + 230;
                        control.Top = 85;
                        control.Width = 585 - control.Left;
                        control.Name = "SERIENR";
                        control.Properties.ReadOnly = true;
                        control.TabStop = false;
                        control.DoubleClick += new EventHandler(txb_detfield_DoubleClick);
                        a_txb_tags.Add(control);
                        ctlp_controlprop = new cControl("", "SERIENR", false, "TEKST_NODB_RO", "", "", "", "", "N", "N", null, "");
                        control.Tag = ctlp_controlprop;
                        grp_box.Controls.Add(control);
                        control = null;
                    }
                }
            }
            else if (s_panvariant != "AREA" 
                    && s_panvariant != "EQUIPGROUP")
            {
                // With NoOfEquipLevels = 8, a "GROUP" panel gets 105, a level of 5 or less gets
                // 120, and a level above 5 gets 150. s_panlevel must parse as an integer, or
                // Convert.ToInt32 throws.
                int i_height = 150;
                if (s_panvariant == "GROUP")
                {
                    i_height = 105;
                }
                else if (!(Convert.ToInt32(s_panlevel) > cStartData.NoOfEquipLevels - 3))
                {
                    i_height = 120;
                }
                if (cStartData.CodePlanName == "EBL")
                {
                    // The shift is the new height minus the old one. Going from 60 to 150 moves
                    // controls down by 90. If the box was taller than the target, the shift is
                    // negative, so controls move up and i_heighttab shrinks.
                    int i_temp = grp_box.Height;

                    grp_box.Height = i_height;

                    int i_descriptionheight = i_height - i_temp;
                    i_heighttab = i_heighttab + i_descriptionheight;

                    string s_level = "";
                    foreach (Control ctl_control in grp_box.Controls)
                    {
                        if (ctl_control.Name == "PARENT_OBJID")
                        {
                            // The direct cast assumes PARENT_OBJID is a cJTCodeTextEdit. Any other
                            // type throws an InvalidCastException.
                            ctl_control.Visible = false;
                            ((cJTCodeTextEdit)ctl_control).Properties.DisplayFormat.FormatType = FormatType.None;
                            ((cJTCodeTextEdit)ctl_control).Properties.DisplayFormat.Format = null;
                            ((cJTCodeTextEdit)ctl_control).Properties.DisplayFormat.FormatString = "";
                        }
                        else if (ctl_control.Name == "LABEL_PARENT_OBJID")
                        {
                            ctl_control.Visible = false;
                            // Unlike the first layout, a trailing colon is not removed from this
                            // label text.
                            s_level = ctl_control.Text;
                        }
                        else if (ctl_control.Name == "IMAGE_ID")
                        {
                        }
                        else
                        {
                            ctl_control.Top = ctl_control.Top + i_descriptionheight;
                        }
                    }

                    DevExpress.XtraEditors.BaseEdit control = null;
                    cJTLabel cjt_label = null;    
                    cjt_label = new cJTLabel();
                    cjt_label.Name = "LABEL_OMR";
                    cjt_label.Left = 10;
                    cjt_label.Top = 25;
                    cjt_label.Width = 120;
                    cjt_label.Height = 30;
                    cjt_label.PromptText = cCommonSQL.EquipLevelPrompt(activeconn, "U", (cStartData.NoOfEquipLevels - 5).ToString());
                    grp_box.Controls.Add(cjt_label);
                    cjt_label = null;
                    control = new cJTTextEdit();
                    control.Left = 140;
                    control.Top = 25;
                    // These rows use a fixed width of 335 and height of 30. Unlike the first
                    // layout, they get no DoubleClick handler.
                    control.Width = 335;
                    control.Height = 30;
                    control.Name = "OMR";
                    control.Properties.ReadOnly = true;
                    control.TabStop = false;
                    a_txb_tags.Add(control);
                    cControl ctlp_controlprop =
                        new cControl("", "OMR", false, "TEKST_NODB_RO", "", "", "LEVELNAVN_K" + (cStartData.NoOfEquipLevels - 5).ToString(), "", "N", "N", null, "");
                    control.Tag = ctlp_controlprop;
                    grp_box.Controls.Add(control);
                    control = null;

                    // The GRP row is skipped for "GROUP" panels, which matches the shorter
                    // 105-pixel box chosen above.
                    if (s_panvariant != "GROUP")
                    { 
                        cjt_label = new cJTLabel();
                        cjt_label.Name = "LABEL_GRP";
                        cjt_label.Left = 10;
                        cjt_label.Top = 55;
                        cjt_label.Width = 120;
                        cjt_label.Height = 30;
                        cjt_label.PromptText = cCommonSQL.EquipLevelPrompt(activeconn, "U", (cStartData.NoOfEquipLevels - 4).ToString());
                        grp_box.Controls.Add(cjt_label);
                        cjt_label = null;
                        control = new cJTTextEdit();
                        control.Left = 140;
                        control.Top = 55;
                        control.Width = 335;
                        control.Height = 30;
                        control.Name = "GRP";
                        control.Properties.ReadOnly = true;
                        control.TabStop = false;
                        a_txb_tags.Add(control);
                        ctlp_controlprop = new cControl("", "GRP", false, "TEKST_NODB_RO", "", "", "LEVELNAVN_K" + (cStartData.NoOfEquipLevels - 4).ToString(), "", "N", "N", null, "");
                        control.Tag = ctlp_controlprop;
                        grp_box.Controls.Add(control);
                        control = null;
                    }

                    // This uses the same condition that selected the 150-pixel height, so the
                    // third row appears only in the tallest box.
                    if (Convert.ToInt32(s_panlevel) > cStartData.NoOfEquipLevels - 3)
                    {
                        cjt_label = new cJTLabel();
                        cjt_label.Name = "LABEL_UTS";
                        cjt_label.Left = 10;
                        cjt_label.Top = 85;
                        cjt_label.Width = 120;
                        cjt_label.Height = 30;
                        if (s_level.Length > 0)
                        {
                            cjt_label.PromptText = s_level;
                        }
                        else
                        {
                            cjt_label.PromptText = cCommonSQL.EquipLevelPrompt(activeconn, "U", (cStartData.NoOfEquipLevels - 3).ToString());
                        }
                        grp_box.Controls.Add(cjt_label);
                        cjt_label = null;
                        control = new cJTTextEdit();
                        control.Left = 140;
                        control.Top = 85;
                        control.Width = 335;
                        control.Height = 30;
                        control.Name = "UTS";
                        control.Properties.ReadOnly = true;
                        control.TabStop = false;
                        a_txb_tags.Add(control);
                        ctlp_controlprop =
                            new cControl("", "UTS", false, "TEKST_NODB_RO", "", "", "LEVELNAVN_K" + (Convert.ToInt32(s_panlevel) - 1).ToString(), "", "N", "N", null, "");
                        control.Tag = ctlp_controlprop;
                        grp_box.Controls.Add(control);
                        control = null;
                    }
                }
            }
        }

        /// <summary>
        /// sender is not used, so double-clicking any field wired to this handler opens the same
        /// object.
        /// </summary>
        private void txb_detfield_DoubleClick(object sender, EventArgs e)
        {
            if (pan_dataobject.ObjectFound)
            {
                // The id is read from the first row of the object table, so the table is assumed
                // to hold at least one row whenever it has an "objid" column.
                if (pan_dataobject.DSObject.Tables[pan_dataobject.ObjectTableName].Columns.Contains("objid"))
                {
                    string s_object = pan_dataobject.DSObject.Tables[pan_dataobject.ObjectTableName].Rows[0]["objid"].ToString();
                    if (s_object.Length > 0)
                    {
                        // An event is raised only when the table name resolved for the id contains
                        // "utstyr". Other object kinds do nothing.
                        if (cObject.GetObjectTable(activeconn, s_object).IndexOf("utstyr") > -1)
                        {
                            // The node is described with category "U", type "UTSTYR" and the
                            // object id, then passed in an ArrayList to the "Get" event.
                            cJTEvent cjt_event = new cJTEvent(activeconn);
                            ArrayList al_params = new ArrayList();
                            cNodeType nodetype = new cNodeType();
                            nodetype.ObjectCategory = "U";
                            nodetype.NodeCode = s_object;
                            nodetype.NodeType = "UTSTYR";
                            al_params.Add(nodetype);
                            cjt_event.PerformEvent("Get", al_params);
                        }
                    }
                }
            }
        }
    }
}
