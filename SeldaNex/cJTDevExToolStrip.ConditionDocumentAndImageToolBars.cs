/*
 * Builds the button sets of the control's DevExpress bar for condition and checklist relations,
 * documents, document receivers and images. Each method creates BarButtonItem objects and takes
 * their captions and hints from cJTApplicationText lookups. It puts an action key string in each
 * Tag and registers every button twice: as a link in bar.LinksPersistInfo and as an item in
 * barMan. The condition builder reads the s_dettype member and picks buttons by substring tests,
 * while the document builder takes the detail type as a parameter and compares whole strings.
 * Images are added through AddImage before buttons point into toolBarImgs by index. None of these
 * methods clears the bar, so each one appends to whatever links and items are already there.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using JTLib;
using System;
using System.Windows.Forms;
namespace SeldaNex
{
    public partial class cJTDevExToolStrip :  DevExpress.XtraEditors.XtraUserControl 
    {
        /// <summary>
        /// Appends a New button whose Tag and caption depend on which detail-type substring
        /// s_dettype contains, then up to three extra New-style buttons, then Delete, then an
        /// optional Move up and an optional default button, in that order. For a type containing
        /// TILS_S_JU, for example, the result is New (NewRel_CheckListItemJ), checklist item for
        /// other equipment, Delete, Move up and DefaultForCheck.
        /// </summary>
        private void BuildCondRelToolBar()
        {
            //'=== Deklarerer variabler ===
            DevExpress.XtraBars.BarButtonItem oBtnNew;
            DevExpress.Utils.SuperToolTip oToolTip;
            DevExpress.Utils.ToolTipTitleItem oToolTipTitleItem1;
            DevExpress.Utils.ToolTipItem oToolTipItem1;
            // Set only by the TILS_T_* and TILS_S_* branches below; when true, one extra New
            // button for other equipment follows the main New button.
            bool bNewOtherEquipment = false;
            // Set in exactly the same branches as bNewOtherEquipment, so the two flags are always
            // equal here; when true, a Move up button follows Delete.
            bool bMove = false;

            //' === Legger til menyvalget Ny ===
            oBtnNew = new DevExpress.XtraBars.BarButtonItem();
            // Default caption; the TILS_T_* branches replace it with AddCondThisEquip, and the
            // TILSTAND_U case replaces it again after the button has been added.
            oBtnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");
            oBtnNew.Hint = cJTApplicationText.GetMenuText("ToolTipNewPost");
            oBtnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            // The tests are substring matches tried in order, so each longer key must come before
            // its shorter prefix: a type containing TILS_T_JS also contains TILS_T_J, and swapping
            // the two tests would send it to the NewRel_CondToJ branch. If s_dettype is null, this
            // first IndexOf call throws a NullReferenceException.
            if ((s_dettype.IndexOf("TILS_T_JS") > -1))
            {
                // Condition relations get a caption naming this equipment, because a second button
                // for other equipment is added below.
                oBtnNew.Tag = "NewRel_CondToJS";
                oBtnNew.Caption = cJTApplicationText.GetMenuText("AddCondThisEquip");
                bNewOtherEquipment = true;
                bMove = true;
            }
            else if ((s_dettype.IndexOf("TILS_S_JS") > -1))
            {
                // Checklist items get a second button for a checklist item of other equipment,
                // and Move up.
                oBtnNew.Tag = "NewRel_CheckListItemJS";
                bNewOtherEquipment = true;
                bMove = true;
            }
            else if ((s_dettype.IndexOf("TILS_M_JS") > -1))
            {
                // Meter relations get only New and Delete; neither flag is set.
                oBtnNew.Tag = "NewRel_MeterJS";
            }
            else if ((s_dettype.IndexOf("TILS_E_JS") > -1))
            {
                // Counter relations, like meters, get only New and Delete.
                oBtnNew.Tag = "NewRel_CounterJS";
            }
            else if ((s_dettype.IndexOf("TILS_T_J") > -1))
            {
                // Reached for any type that contains TILS_T_J but not TILS_T_JS, which includes
                // TILS_T_JU; that type later also gets the DefaultForCond button.
                oBtnNew.Tag = "NewRel_CondToJ";
                oBtnNew.Caption = cJTApplicationText.GetMenuText("AddCondThisEquip");
                bNewOtherEquipment = true;
                bMove = true;
            }
            else if ((s_dettype.IndexOf("TILS_S_J") > -1))
            {
                // Reached for TILS_S_J and also for TILS_S_JU, which has no branch of its own;
                // TILS_S_JU later also gets the DefaultForCheck button.
                oBtnNew.Tag = "NewRel_CheckListItemJ";
                bNewOtherEquipment = true;
                bMove = true;
            }
            else if ((s_dettype.IndexOf("TILSTAND_U") > -1))
            {
                // Only the Tag is set here; the caption is overwritten below, and three more
                // buttons are added for this type.
                oBtnNew.Tag = "NewRel_CondToU";
            }
            else
            {
                // Fallback for any type that matches none of the substrings; such a type ends up
                // with just this generic New button and Delete.
                oBtnNew.Tag = "NewRel";
            }
            // The index is a fixed 0 rather than one computed from the image list, so it depends
            // on what toolBarImgs holds at position 0.
            AddImage("NewSmall");
            oBtnNew.ImageIndex = 0;
            // The order of these Add calls sets the order of the links in LinksPersistInfo; every
            // button in this file is also added to barMan.Items right after.
            this.bar.LinksPersistInfo.Add(
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
            oBtnNew, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(oBtnNew);

            //"TILSTAND_U" edit a new condition, add conditions for toolbar for l
            // update conditions from counter and Meter
            if ((s_dettype.IndexOf("TILSTAND_U") > -1))
            {
                // The button was already added above, but both collections hold a reference to
                // this same object, so the new caption applies to it. This caption comes from
                // GetUserMessage, not GetMenuText, and the Hint stays ToolTipNewPost.
                oBtnNew.Caption = cJTApplicationText.GetUserMessage("PromptNewCond");

                //' Sammendato Conditions for counter og condition fra meter
                //counter
                oBtnNew = null;
                // The variable is reused for a new object; the condition button added above stays
                // in the collections unaffected.
                oBtnNew = new DevExpress.XtraBars.BarButtonItem();
                oBtnNew.Tag = "NewRel_CounterToU";
                oBtnNew.Caption = cJTApplicationText.GetUserMessage("PromptNewCounter");
                oBtnNew.Hint = cJTApplicationText.GetUserMessage("PromptNewCounter");
                oBtnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                // The counter, meter and check buttons reuse image index 0 without calling
                // AddImage themselves.
                oBtnNew.ImageIndex = 0;
                this.bar.LinksPersistInfo.Add(
                new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
                oBtnNew, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(oBtnNew);

                //meterstand
                oBtnNew = null;
                oBtnNew = new DevExpress.XtraBars.BarButtonItem();
                // Meter-reading button for the same TILSTAND_U toolbar; it follows the counter
                // button.
                oBtnNew.Tag = "NewRel_MeterToU";
                oBtnNew.Caption = cJTApplicationText.GetUserMessage("PromptNewMeter");
                oBtnNew.Hint = cJTApplicationText.GetUserMessage("PromptNewMeter");
                oBtnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                oBtnNew.ImageIndex = 0;
                this.bar.LinksPersistInfo.Add(
                new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
                oBtnNew, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(oBtnNew);

                //Update check condition
                oBtnNew = null;
                oBtnNew = new DevExpress.XtraBars.BarButtonItem();
                // Check-condition button, the last of the three extra TILSTAND_U buttons.
                oBtnNew.Tag = "NewRel_CheckToU";
                oBtnNew.Caption = cJTApplicationText.GetUserMessage("PromptNewCheck");
                oBtnNew.Hint = cJTApplicationText.GetUserMessage("PromptNewCheck");
                oBtnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                oBtnNew.ImageIndex = 0;
                this.bar.LinksPersistInfo.Add(
                new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
                oBtnNew, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(oBtnNew);
            }

            //IDA2000-395, add condition og checklist item for other equipment
            if (bNewOtherEquipment)
            {
                // A single extra button, placed right after the main New button or after the
                // TILSTAND_U extras if both blocks run.
                oBtnNew = null;
                oBtnNew = new DevExpress.XtraBars.BarButtonItem();
                //new checklist item for other equipment
                if ((s_dettype.IndexOf("_S_") > -1))
                {
                    // The _S_ substring matches the TILS_S_JS and TILS_S_J branches, including
                    // TILS_S_JU. The TILS_T_* types that set the flag have no _S_ and take the
                    // else branch, getting the condition variant.
                    oBtnNew.Tag = "NewRel_CheckListOtherEquip";
                    oBtnNew.Caption = cJTApplicationText.GetUserMessage("AddCheckListOtherEquip");
                    oBtnNew.Hint = cJTApplicationText.GetUserMessage("AddCheckListOtherEquip");
                }
                //new condition for other equipment
                else
                {
                    // Reached by the TILS_T_JS and TILS_T_J types, including TILS_T_JU.
                    oBtnNew.Tag = "NewRel_CondOtherEquip";
                    oBtnNew.Caption = cJTApplicationText.GetUserMessage("AddCondOtherEquip");
                    oBtnNew.Hint = cJTApplicationText.GetUserMessage("AddCondOtherEquip");

                }
                oBtnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                oBtnNew.ImageIndex = 0;
                this.bar.LinksPersistInfo.Add(
                new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
                oBtnNew, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(oBtnNew);
                oBtnNew = null;
            }

            //' === Legger til menyvalget Slett ===
            DevExpress.XtraBars.BarButtonItem oBtnDelete = new DevExpress.XtraBars.BarButtonItem();
            // Delete is added for every detail type, after all New-style buttons.
            oBtnDelete.Tag = "Delete";
            AddImage("DeleteSmall");
            // Read immediately after AddImage("DeleteSmall"), so it is the last position in
            // toolBarImgs at that moment, whatever the list held before.
            oBtnDelete.ImageIndex = this.toolBarImgs.Images.Count - 1;
            oBtnDelete.Caption = cJTApplicationText.GetMenuText("TBMDelete");
            oBtnDelete.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
            this.bar.LinksPersistInfo.Add(
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
            oBtnDelete, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(oBtnDelete);

            //' === Legger til menyvalget Flytt opp ===
            if (bMove)
            {
                // Added only for the TILS_T_* and TILS_S_* types. It carries a SuperToolTip with a
                // title and a body line instead of a plain Hint.
                DevExpress.XtraBars.BarButtonItem oBtnMoveUp = new DevExpress.XtraBars.BarButtonItem();
                oBtnMoveUp.Caption = cJTApplicationText.GetMenuText("TBMUP");
                oToolTip = new DevExpress.Utils.SuperToolTip();
                oToolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
                oToolTipItem1 = new DevExpress.Utils.ToolTipItem();
                oToolTipTitleItem1.Text = cJTApplicationText.GetMenuText("MMovePrompt");
                oToolTipItem1.Text = cJTApplicationText.GetMenuText("ToolTipUP");
                oToolTip.Items.Add(oToolTipTitleItem1);
                oToolTip.Items.Add(oToolTipItem1);
                oBtnMoveUp.SuperTip = oToolTip;
                oBtnMoveUp.PaintStyle =DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                oBtnMoveUp.Tag = "MoveUp";
                AddImage("MoveUp");
                // A fixed position in toolBarImgs, unlike Delete's computed index; adding or
                // removing AddImage calls earlier in this method changes which image this points
                // to.
                oBtnMoveUp.ImageIndex = 2;
                this.bar.LinksPersistInfo.Add(
                new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
                oBtnMoveUp, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(oBtnMoveUp);
            }

            //'=== Add default button === 
            if ((s_dettype.IndexOf("TILS_S_JU") > -1))
            {
                // TILS_S_JU is tested first and the tests are exclusive, so a type containing both
                // keys gets only DefaultForCheck. For a plain TILS_S_JU or TILS_T_JU type, the
                // earlier S_J or T_J branch sets bMove, so the Move up image is added before this
                // one.
                DevExpress.XtraBars.BarButtonItem oBtnDef = new DevExpress.XtraBars.BarButtonItem();
                oBtnDef.Caption = cJTApplicationText.GetMenuText("TBMDefaultCond");
                oBtnDef.Tag = "DefaultForCheck";
                AddImage("Execute");
                // Also a fixed index; the Execute image is added just before, but the position
                // assumes the earlier New, Delete and MoveUp calls.
                oBtnDef.ImageIndex = 3;
                this.bar.LinksPersistInfo.Add(
                new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
                oBtnDef, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(oBtnDef);
            }
            else if ((s_dettype.IndexOf("TILS_T_JU") > -1))
            {
                // Condition counterpart of the button above, with its own caption key and Tag.
                DevExpress.XtraBars.BarButtonItem oBtnDef = new DevExpress.XtraBars.BarButtonItem();
                oBtnDef.Caption = cJTApplicationText.GetMenuText("TBMDefaultCond2");
                oBtnDef.Tag = "DefaultForCond";
                AddImage("Execute");
                oBtnDef.ImageIndex = 3;
                this.bar.LinksPersistInfo.Add(
                new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
                oBtnDef, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(oBtnDef);
            }
        }

        /// <summary>
        /// The s_dettype parameter hides the member of the same name. Unlike the condition builder,
        /// this method uses exact, case-sensitive comparisons. DOCREL_D adds nothing at all. A null
        /// argument is not equal to either constant, so it takes the non-location path.
        /// </summary>
        private void BuildDocToolBar(string s_dettype)
        {
            if ((s_dettype != "DOCREL_D"))
            {
                DevExpress.XtraBars.BarButtonItem oBtnNew;
                DevExpress.XtraBars.BarButtonItem oBtnNew2;
                DevExpress.XtraBars.BarButtonItem oBtnNew3;
                DevExpress.XtraBars.BarButtonItem oBtnNew4;
                // Document locations get only a generic New (Tag NewRel) plus the Delete added at
                // the end.
                if ((s_dettype == "DOCLOCATION"))
                {
                    oBtnNew = new DevExpress.XtraBars.BarButtonItem();
                    oBtnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");
                    oBtnNew.Hint = cJTApplicationText.GetMenuText("ToolTipNewRel");
                    oBtnNew.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                    oBtnNew.Tag = "NewRel";
                    AddImage("NewSmall");
                    oBtnNew.ImageIndex = 0;
                    this.bar.LinksPersistInfo.Add(
                    new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
                    oBtnNew, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                    barMan.Items.Add(oBtnNew);
                }
                else
                {
                    //modularisation IDAINT, add document from document reposistory
                    if (cStartData.CheckModule("IDAINT"))
                    {
                        // With the IDAINT module on, the repository button always comes first.
                        // Only IDAINTAdvanced adds the other three, so without it the toolbar has
                        // just this button and Delete.
                        oBtnNew2 = new DevExpress.XtraBars.BarButtonItem();
                        oBtnNew2.Caption = cJTApplicationText.GetMenuText("TBMNewDocIDA");
                        oBtnNew2.Hint = cJTApplicationText.GetMenuText("ToolTipNewDocIDA");
                        oBtnNew2.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                        oBtnNew2.Tag = "NewRel_DocFromIDA";
                        AddImage("NewSmall");
                        oBtnNew2.ImageIndex = 0;
                        this.bar.LinksPersistInfo.Add(
                        new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
                        oBtnNew2, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                        barMan.Items.Add(oBtnNew2);

                        //show advanced button
                        if (cStartData.IDAINTAdvanced)
                        {
                            // The advanced set is the same three buttons as the module-off path,
                            // so advanced users get the module-off toolbar with the repository
                            // button in front.
                            oBtnNew = new DevExpress.XtraBars.BarButtonItem();
                            oBtnNew.Caption = cJTApplicationText.GetMenuText("TBMNewDoc");
                            oBtnNew.Hint = cJTApplicationText.GetMenuText("ToolTipNewDoc");
                            oBtnNew.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                            oBtnNew.Tag = "NewRel_Doc";
                            AddImage("NewSmall");
                            oBtnNew.ImageIndex = 0;
                            this.bar.LinksPersistInfo.Add(
                            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
                            oBtnNew, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                            barMan.Items.Add(oBtnNew);

                            // This button and the link button below set image index 0 without
                            // their own AddImage call.
                            oBtnNew3 = new DevExpress.XtraBars.BarButtonItem();
                            oBtnNew3.Caption = cJTApplicationText.GetMenuText("TBMNewDocRel");
                            oBtnNew3.Hint = cJTApplicationText.GetMenuText("ToolTipNewDocRel");
                            oBtnNew3.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                            oBtnNew3.Tag = "NewRel_DocFromDB";
                            oBtnNew3.ImageIndex = 0;
                            this.bar.LinksPersistInfo.Add(
                            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
                            oBtnNew3, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                            barMan.Items.Add(oBtnNew3);

                            oBtnNew3 = null;
                            oBtnNew4 = new DevExpress.XtraBars.BarButtonItem();
                            // Document-link button; its caption key is in the M menu namespace,
                            // unlike the TBM keys used for the other captions.
                            oBtnNew4.Caption = cJTApplicationText.GetMenuText("MNewDokLink");
                            oBtnNew4.Hint = cJTApplicationText.GetMenuText("ToolTipNewDocLink");
                            oBtnNew4.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                            oBtnNew4.Tag = "NewRel_DocLink";
                            oBtnNew4.ImageIndex = 0;
                            this.bar.LinksPersistInfo.Add(
                            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
                            oBtnNew4, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                            barMan.Items.Add(oBtnNew4);
                        }
                    }
                    else
                    {
                        //document modularisation off
                        oBtnNew = new DevExpress.XtraBars.BarButtonItem();
                        oBtnNew.Caption = cJTApplicationText.GetMenuText("TBMNewDoc");
                        oBtnNew.Hint = cJTApplicationText.GetMenuText("ToolTipNewDoc");
                        oBtnNew.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                        // Same Tag as the advanced New button, so both paths give the same action
                        // key for a plain new document.
                        oBtnNew.Tag = "NewRel_Doc";
                        AddImage("NewSmall");
                        oBtnNew.ImageIndex = 0;
                        this.bar.LinksPersistInfo.Add(
                        new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
                        oBtnNew, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                        barMan.Items.Add(oBtnNew);

                        // Same relation-from-database button as in the advanced path, with
                        // identical caption, hint and Tag.
                        oBtnNew3 = new DevExpress.XtraBars.BarButtonItem();
                        oBtnNew3.Caption = cJTApplicationText.GetMenuText("TBMNewDocRel");
                        oBtnNew3.Hint = cJTApplicationText.GetMenuText("ToolTipNewDocRel");
                        oBtnNew3.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                        oBtnNew3.Tag = "NewRel_DocFromDB";
                        oBtnNew3.ImageIndex = 0;
                        this.bar.LinksPersistInfo.Add(
                        new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
                        oBtnNew3, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                        barMan.Items.Add(oBtnNew3);

                        oBtnNew3 = null;
                        oBtnNew4 = new DevExpress.XtraBars.BarButtonItem();
                        oBtnNew4.Caption = cJTApplicationText.GetMenuText("MNewDokLink");
                        oBtnNew4.Hint = cJTApplicationText.GetMenuText("ToolTipNewDocLink");
                        oBtnNew4.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                        oBtnNew4.Tag = "NewRel_DocLink";
                        oBtnNew4.ImageIndex = 0;
                        this.bar.LinksPersistInfo.Add(
                        new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
                        oBtnNew4, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                        barMan.Items.Add(oBtnNew4);
                    }
                }

                // Runs for every type except DOCREL_D, including DOCLOCATION and both IDAINT
                // paths, so Delete is always the last button.
                DevExpress.XtraBars.BarButtonItem oBtnDelete = new DevExpress.XtraBars.BarButtonItem();
                oBtnDelete.Tag = "Delete";
                AddImage("DeleteSmall");
                // Like the other Delete buttons, this takes the last image position right after
                // adding DeleteSmall.
                oBtnDelete.ImageIndex = this.toolBarImgs.Images.Count - 1;
                oBtnDelete.Caption = cJTApplicationText.GetMenuText("TBMDelete");
                oBtnDelete.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
                this.bar.LinksPersistInfo.Add(
                new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
                oBtnDelete, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(oBtnDelete);
            }
        }

        /// <summary>
        /// Receiver toolbar with no branching: a New button tagged AddNewReceiver followed by
        /// Delete.
        /// </summary>
        private void BuildDokMottakerToolBar()
        {
            var oBtnNew = new DevExpress.XtraBars.BarButtonItem();
            oBtnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");
            oBtnNew.Hint = cJTApplicationText.GetMenuText("ToolTipNewRelation");
            oBtnNew.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            oBtnNew.Tag = "AddNewReceiver";
            AddImage("NewSmall");
            oBtnNew.ImageIndex = 0;
            this.bar.LinksPersistInfo.Add(
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
            oBtnNew, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(oBtnNew);

            //' === Legger til menyvalget Slett ===
            var oBtnDelete = new DevExpress.XtraBars.BarButtonItem();
            oBtnDelete.Tag = "Delete";
            AddImage("DeleteSmall");
            // Computed from the list size right after AddImage, so it does not depend on how many
            // images were added before.
            oBtnDelete.ImageIndex = this.toolBarImgs.Images.Count - 1;
            oBtnDelete.Caption = cJTApplicationText.GetMenuText("TBMDelete");
            oBtnDelete.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
            this.bar.LinksPersistInfo.Add(
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
            oBtnDelete, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(oBtnDelete);
        }

        /// <summary>
        /// Image-variant toolbar: New tagged AddNewImageVar and a Delete button whose Tag differs
        /// from the other toolbars.
        /// </summary>
        private void BuildImageVarToolBar()
        {
            var oBtnNew = new DevExpress.XtraBars.BarButtonItem();
            oBtnNew.Caption = cJTApplicationText.GetMenuText("TBMNewImage");
            oBtnNew.Hint = cJTApplicationText.GetMenuText("ToolTipNewImage");
            oBtnNew.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            oBtnNew.Tag = "AddNewImageVar";
            AddImage("NewSmall");
            oBtnNew.ImageIndex = 0;
            this.bar.LinksPersistInfo.Add(
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
            oBtnNew, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(oBtnNew);

            //' === Legger til menyvalget Slett ===
            var oBtnDelete = new DevExpress.XtraBars.BarButtonItem();
            // Tagged DeleteLink here, while every other Delete button in these methods uses
            // Delete, even though caption and hint are the same.
            oBtnDelete.Tag = "DeleteLink";
            AddImage("DeleteSmall");
            oBtnDelete.ImageIndex = this.toolBarImgs.Images.Count - 1;
            oBtnDelete.Caption = cJTApplicationText.GetMenuText("TBMDelete");
            oBtnDelete.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
            this.bar.LinksPersistInfo.Add(
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
            oBtnDelete, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(oBtnDelete);
        }

        /// <summary>
        /// Image toolbar with three buttons: a new image, an image relation taken from the
        /// database, and Delete.
        /// </summary>
        private void BuildImageToolBar()
        {
            var oBtnNew = new DevExpress.XtraBars.BarButtonItem();
            oBtnNew.Caption = cJTApplicationText.GetMenuText("TBMNewImage");
            oBtnNew.Hint = cJTApplicationText.GetMenuText("ToolTipNewImage");
            oBtnNew.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            oBtnNew.Tag = "NewRel_Image";
            AddImage("NewSmall");
            oBtnNew.ImageIndex = 0;
            this.bar.LinksPersistInfo.Add(
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
            oBtnNew, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(oBtnNew);

            var oBtnNew2 = new DevExpress.XtraBars.BarButtonItem();
            oBtnNew2.Caption = cJTApplicationText.GetMenuText("TBMNewImageRel");
            oBtnNew2.Hint = cJTApplicationText.GetMenuText("ToolTipNewImageRel");
            oBtnNew2.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // Uses image index 0 without its own AddImage call, sharing the position set up for
            // the New button above.
            oBtnNew2.Tag = "NewRel_ImageFromDB";
            oBtnNew2.ImageIndex = 0;
            this.bar.LinksPersistInfo.Add(
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
            oBtnNew2, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(oBtnNew2);

            var oBtnDelete = new DevExpress.XtraBars.BarButtonItem();
            oBtnDelete.Tag = "Delete";
            AddImage("DeleteSmall");
            oBtnDelete.ImageIndex = this.toolBarImgs.Images.Count - 1;
            oBtnDelete.Caption = cJTApplicationText.GetMenuText("TBMDelete");
            oBtnDelete.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
            this.bar.LinksPersistInfo.Add(
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
            oBtnDelete, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(oBtnDelete);
        }

        /// <summary>
        /// Image-series toolbar: the same NewRel_Image Tag as BuildImageToolBar, but with the
        /// generic TBMNew caption and no from-database button.
        /// </summary>
        private void BuildImageSerieToolBar()
        {
            var oBtnNew = new DevExpress.XtraBars.BarButtonItem();
            oBtnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");
            oBtnNew.Hint = cJTApplicationText.GetMenuText("ToolTipNewImage");
            oBtnNew.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            oBtnNew.Tag = "NewRel_Image";
            AddImage("NewSmall");
            oBtnNew.ImageIndex = 0;
            this.bar.LinksPersistInfo.Add(
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
            oBtnNew, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(oBtnNew);

            var oBtnDelete = new DevExpress.XtraBars.BarButtonItem();
            // Uses the ordinary Delete Tag, unlike the image-variant toolbar's DeleteLink.
            oBtnDelete.Tag = "Delete";
            AddImage("DeleteSmall");
            oBtnDelete.ImageIndex = this.toolBarImgs.Images.Count - 1;
            oBtnDelete.Caption = cJTApplicationText.GetMenuText("TBMDelete");
            oBtnDelete.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
            this.bar.LinksPersistInfo.Add(
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, 
            oBtnDelete, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(oBtnDelete);
        }
    }
}
