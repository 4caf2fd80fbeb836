/*
 * Builds the button sets for one configuration toolbar and several relation toolbars on a
 * DevExpress bar. Each Build method creates BarButtonItem objects with captions and hints looked
 * up through cJTApplicationText, registers a glyph by name with AddImage and sets ImageIndex. It
 * then appends a caption-plus-glyph link to the shared bar and registers the item with barMan. The
 * shared fields are bar, barMan, toolBarImgs and, for the dam-part toolbar, s_dettype. Every
 * button carries a Tag string that names its action, and several toolbars reuse the same keys,
 * such as "Delete" and "Get".
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using JTLib;

namespace SeldaNex
{
    public partial class cJTDevExToolStrip : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Appends Save, then DeleteConfig, and then CopyDef only for a specific account. The links
        /// land on the bar in the order they are added here.
        /// </summary>
        private void BuildConfigToolBar()
        {
            #region Save
            BarButtonItem butSave = new BarButtonItem();
            butSave.Caption = cJTApplicationText.GetUserMessage("MSave");
            butSave.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            // The Tag string is the action key stored on the button; "Save" occurs only in this
            // method among those shown.
            butSave.Tag = "Save";
            this.AddImage("Save");
            butSave.ImageIndex = 0;
            // Each button gets two calls: a link in bar.LinksPersistInfo that forces CaptionGlyph
            // painting, and an entry in barMan.Items. Every button in these methods is set up
            // through this same pair of calls.
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butSave, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butSave);
            #endregion
            #region DeleteConfig
            BarButtonItem butDel = new BarButtonItem();
            butDel.Tag = "DeleteConfig";
            this.AddImage("DeleteSmall");
            // Reads the image count right after AddImage and uses the last index. For example, if
            // toolBarImgs holds 4 images after the call, the button uses index 3.
            butDel.ImageIndex = toolBarImgs.Images.Count - 1;
            // The key "TBMDelete" is shared by the delete buttons of every toolbar here. Only the
            // Tag ("DeleteConfig" here, "Delete" elsewhere) tells this one apart.
            butDel.Caption = cJTApplicationText.GetMenuText("TBMDelete"); //"Slett definisjon";
            butDel.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butDel, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butDel);
            #endregion

            #region CopyDef
            string username = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            // Both tests must pass. The account name is lowercased before the substring search, so
            // the domain text matches in any case. cStartData.JTOSUser is uppercased and compared
            // exactly with a fixed code. If either test fails, the toolbar ends with DeleteConfig.
            if ((username.ToLower().Contains("corp.example")) && (cStartData.JTOSUser.ToUpper() == "USR"))
            {
                BarButtonItem copyDef = new BarButtonItem();            
                // This caption is a fixed literal and is not looked up through cJTApplicationText
                // like the other captions. It shows in the same wording whatever language the
                // texts are set to.
                copyDef.Caption = "Kopier definisjon";
                copyDef.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                copyDef.Tag = "CopyDef";
                this.AddImage("NewSmall");
                copyDef.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, copyDef, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(copyDef);
            }
            #endregion
        }

        /// <summary>
        /// Builds New, Delete and Get buttons for the job relation view. The "NewRel_Job" tag
        /// distinguishes this New action from the other relation toolbars.
        /// </summary>
        private void BuildJobRelToolBar()
        {
            #region Ny_kobl 
            BarButtonItem butNewKobl = new BarButtonItem();
            butNewKobl.Caption = cJTApplicationText.GetMenuText("TBMNew"); //"Ny kobling";
            butNewKobl.Hint = cJTApplicationText.GetMenuText("ToolTipNewRelation");
            butNewKobl.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            butNewKobl.Tag = "NewRel_Job";
            this.AddImage("NewSmall");
            butNewKobl.ImageIndex = 0;
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butNewKobl, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butNewKobl);
            #endregion
            #region Delete
            BarButtonItem butDel = new BarButtonItem();
            butDel.Tag = "Delete";
            this.AddImage("DeleteSmall");
            butDel.ImageIndex = toolBarImgs.Images.Count - 1;
            butDel.Caption = cJTApplicationText.GetMenuText("TBMDelete"); //"Slett kobling";
            butDel.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butDel, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butDel);
            #endregion             
            #region Get
            // The Get button here gets a caption but no Hint, unlike the New and Delete buttons
            // above it.
            BarButtonItem butGetWO = new BarButtonItem();
            butGetWO.Tag = "Get";
            this.AddImage("ZoomIn");
            butGetWO.ImageIndex = toolBarImgs.Images.Count - 1;
            butGetWO.Caption = cJTApplicationText.GetMenuText("TBMShowWO"); //"Hent ordre";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butGetWO, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butGetWO);
            #endregion
        }

        /// <summary>
        /// Builds four buttons for the equipment relation view. It has two New-style buttons, then
        /// Delete, then Get.
        /// </summary>
        private void BuildEquipRelToolBar()
        {            
            #region Ny_kobl
            BarButtonItem butNewKobl = new BarButtonItem();
            butNewKobl.Caption = cJTApplicationText.GetMenuText("TBMNew"); //"Ny kobling";
            butNewKobl.Hint = cJTApplicationText.GetMenuText("ToolTipNewRelation");
            butNewKobl.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            butNewKobl.Tag = "NewRel_Equip";
            this.AddImage("NewSmall");
            butNewKobl.ImageIndex = 0;
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butNewKobl, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butNewKobl);
            #endregion
            #region AddEquipLOV
            // This is a second add button next to the plain New button. Its tag "NewRel_EquipLOV"
            // keeps its action separate from "NewRel_Equip", and its caption and hint come from
            // their own text keys.
            BarButtonItem butNewUP = new BarButtonItem();
            butNewUP.Caption = cJTApplicationText.GetMenuText("ADDEQUIPLOV"); //"Velg utstyr fra Utstyrsliste";
            butNewUP.Hint = cJTApplicationText.GetMenuText("ADDEQUIPLOVTOOLTIP"); //Velg utstyr fra Utstyrsliste";
            butNewUP.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            butNewUP.Tag = "NewRel_EquipLOV";
            this.AddImage("NewSmall");
            butNewUP.ImageIndex = 0;
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butNewUP, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butNewUP);
            #endregion
            #region Delete
            BarButtonItem butDel = new BarButtonItem();
            butDel.Tag = "Delete";
            this.AddImage("DeleteSmall");
            butDel.ImageIndex = toolBarImgs.Images.Count - 1;
            butDel.Caption = cJTApplicationText.GetMenuText("TBMDelete"); //"Slett kobling";
            butDel.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butDel, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butDel);
            #endregion
            #region Get
            BarButtonItem butGetEquip = new BarButtonItem();
            butGetEquip.Tag = "Get";
            this.AddImage("ZoomIn");
            butGetEquip.ImageIndex = toolBarImgs.Images.Count - 1;
            // The caption key "SHOWUTS" is read through GetMenuText here.
            butGetEquip.Caption = cJTApplicationText.GetMenuText("SHOWUTS");
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butGetEquip, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butGetEquip);
            #endregion
        }

        /// <summary>
        /// Builds New, Delete and Get for the article-equipment relation view. Its New button uses
        /// the tag "RelArtEquip", while the Delete and Get tags match the other relation toolbars.
        /// </summary>
        private void BuildArtEquipRelToolBar()
        {
            #region Ny_kobl
            BarButtonItem butNewKobl = new BarButtonItem();
            butNewKobl.Caption = cJTApplicationText.GetMenuText("TBMNew"); //"Ny kobling";
            butNewKobl.Hint = cJTApplicationText.GetMenuText("ToolTipNewRelation");
            butNewKobl.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            butNewKobl.Tag = "RelArtEquip";
            this.AddImage("NewSmall");
            butNewKobl.ImageIndex = 0;
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butNewKobl, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butNewKobl);
            #endregion
            #region Delete
            BarButtonItem butDel = new BarButtonItem();
            butDel.Tag = "Delete";
            this.AddImage("DeleteSmall");
            butDel.ImageIndex = toolBarImgs.Images.Count - 1;
            butDel.Caption = cJTApplicationText.GetMenuText("TBMDelete"); //"Slett kobling";
            butDel.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butDel, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butDel);
            #endregion
            #region Get
            BarButtonItem butGetEquip = new BarButtonItem();
            butGetEquip.Tag = "Get";
            this.AddImage("ZoomIn");
            butGetEquip.ImageIndex = toolBarImgs.Images.Count - 1;
            butGetEquip.Caption = cJTApplicationText.GetUserMessage("SHOWUTS");
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butGetEquip, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butGetEquip);
            #endregion
        }

        /// <summary>
        /// Builds New, Delete and Get for the equipment-article relation view. Its New button uses
        /// the plain "NewRel" tag and the "ToolTipNewPost" hint instead of "ToolTipNewRelation".
        /// </summary>
        private void BuildEquipmentArticleRelationToolBar()
        {
            #region Ny_bkl
            BarButtonItem butNewBKL = new BarButtonItem();
            butNewBKL.Caption = cJTApplicationText.GetMenuText("TBMNew"); //"Ny post";
            butNewBKL.Hint = cJTApplicationText.GetMenuText("ToolTipNewPost");
            butNewBKL.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            butNewBKL.Tag = "NewRel";
            this.AddImage("NewSmall");
            butNewBKL.ImageIndex = 0;
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butNewBKL, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butNewBKL);
            #endregion
            #region Delete
            BarButtonItem butDel = new BarButtonItem();
            butDel.Tag = "Delete";
            this.AddImage("DeleteSmall");
            butDel.ImageIndex = toolBarImgs.Images.Count - 1;
            butDel.Caption = cJTApplicationText.GetMenuText("TBMDelete"); //"Slett post"
            butDel.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butDel, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butDel);
            #endregion
            #region Get
            BarButtonItem butGetBKL = new BarButtonItem();
            butGetBKL.Tag = "Get";
            this.AddImage("ZoomIn");
            butGetBKL.ImageIndex = toolBarImgs.Images.Count - 1;
            butGetBKL.Caption = cJTApplicationText.GetUserMessage("TBMShowArticle");
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butGetBKL, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butGetBKL);
            #endregion
        }

        /// <summary>
        /// Builds a New button whose action depends on s_dettype, followed by a Delete button. No
        /// Get button is added for this view.
        /// </summary>
        private void BuildDamPartToolBar()
        {
            #region Ny 
            BarButtonItem butNew = new BarButtonItem();

            butNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            // Each branch is a substring test with IndexOf, checked top to bottom, so the first
            // marker found decides the Tag. For example, an s_dettype that contains "TILSTAND_DPP"
            // gets "NewRel_PoreToDP". A value containing both the DPD and DPN markers would get
            // the DPD branch. If no marker is present, the button keeps no Tag, caption or hint
            // but is still added below.
            if (s_dettype.IndexOf("TILSTAND_DPD") > -1)
            {
                butNew.Tag = "NewRel_BoltToDP";
                // The bolt branch has its own prompt text. The four remaining branches share the
                // "PromptNewMeasurePoint" text and differ only in their Tag.
                butNew.Caption = cJTApplicationText.GetMenuText("PromptNewBolt");
                butNew.Hint = cJTApplicationText.GetMenuText("PromptNewBolt");
            }
            else if (s_dettype.IndexOf("TILSTAND_DPN") > -1)
            {
                butNew.Tag = "NewRel_NedborToDP";
                butNew.Caption = cJTApplicationText.GetMenuText("PromptNewMeasurePoint");
                butNew.Hint = cJTApplicationText.GetMenuText("PromptNewMeasurePoint");
            }
            else if (s_dettype.IndexOf("TILSTAND_DPP") > -1)
            {
                butNew.Tag = "NewRel_PoreToDP";
                butNew.Caption = cJTApplicationText.GetMenuText("PromptNewMeasurePoint");
                butNew.Hint = cJTApplicationText.GetMenuText("PromptNewMeasurePoint");
            }
            else if (s_dettype.IndexOf("TILSTAND_DPV") > -1)
            {
                butNew.Tag = "NewRel_VannstandToDP";
                butNew.Caption = cJTApplicationText.GetMenuText("PromptNewMeasurePoint");
                butNew.Hint = cJTApplicationText.GetMenuText("PromptNewMeasurePoint");
            }
            else if (s_dettype.IndexOf("TILSTAND_DPL") > -1)
            {
                butNew.Tag = "NewRel_LekkasjeToDP";
                butNew.Caption = cJTApplicationText.GetMenuText("PromptNewMeasurePoint");
                butNew.Hint = cJTApplicationText.GetMenuText("PromptNewMeasurePoint");
            }
            // This runs after the if-chain whatever branch was taken, so the New button is added
            // to the bar in every case.
            this.AddImage("NewSmall");
			butNew.ImageIndex = 0;
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butNew, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butNew);
            #endregion
            #region Delete
            BarButtonItem butDel = new BarButtonItem();
            butDel.Tag = "Delete";
            this.AddImage("DeleteSmall");
            butDel.ImageIndex = toolBarImgs.Images.Count - 1;
            butDel.Caption = cJTApplicationText.GetMenuText("TBMDelete"); //"Slett post";
            butDel.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butDel, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butDel);
            #endregion
        }

        /// <summary>
        /// Builds New, Delete and a move-up button for the concept relation view. The move-up
        /// button uses a two-part SuperToolTip instead of a plain Hint.
        /// </summary>
        private void BuildConseptRelToolBar()
        {
            // These tooltip objects are declared at method scope. They are created and filled only
            // inside the Opp block.
            DevExpress.Utils.SuperToolTip supertooltipUP;
            DevExpress.Utils.ToolTipTitleItem tooltiptitleitem1;
            DevExpress.Utils.ToolTipItem tooltipitem1;

            #region Flagg
            // This flag gates the move-up button in the Opp block. It starts false, and the
            // Ny_kobl block sets it to true.
            bool bC_UtstyrsOperation = false; //Viser opp-knapp
            #endregion

            #region Ny_kobl
            BarButtonItem butNewKobl = new BarButtonItem();
            butNewKobl.Caption = cJTApplicationText.GetMenuText("TBMNew"); //"Ny kobling";
            butNewKobl.Hint = cJTApplicationText.GetMenuText("ToolTipNewPost");
            butNewKobl.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            butNewKobl.Tag = "NewRel_ConseptToJ";
            // This second assignment replaces the "TBMNew" caption set a few lines earlier. The
            // button therefore shows the "AddConsept" text.
            butNewKobl.Caption = cJTApplicationText.GetMenuText("AddConsept");
            // This is set with no condition, so the Opp block below always runs and the move-up
            // button is always added.
            bC_UtstyrsOperation = true;
            this.AddImage("NewSmall");
            butNewKobl.ImageIndex = 0;
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butNewKobl, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butNewKobl);
            #endregion
            #region Delete knapp
            BarButtonItem butDel = new BarButtonItem();
            butDel.Tag = "Delete";
            this.AddImage("DeleteSmall");
            butDel.ImageIndex = toolBarImgs.Images.Count - 1;
            butDel.Caption = cJTApplicationText.GetMenuText("TBMDelete"); //"Slett kobling";
            butDel.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butDel, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(butDel);
            #endregion
            #region Opp
            // Since the flag is always true by this point, the move-up button is always the third
            // link on this toolbar.
            if (bC_UtstyrsOperation == true)
            {
                BarButtonItem butUP = new BarButtonItem();
                butUP.Caption = cJTApplicationText.GetMenuText("TBMUP"); //"Legg til";
                // A SuperToolTip lists its items in the order they are added. Adding the title
                // item first puts the "MMovePrompt" text above the "ToolTipUP" body text.
                supertooltipUP = new DevExpress.Utils.SuperToolTip();
                tooltiptitleitem1 = new DevExpress.Utils.ToolTipTitleItem();
                tooltipitem1 = new DevExpress.Utils.ToolTipItem();
                tooltiptitleitem1.Text = cJTApplicationText.GetMenuText("MMovePrompt");
                tooltipitem1.Text = cJTApplicationText.GetMenuText("ToolTipUP");
                supertooltipUP.Items.Add(tooltiptitleitem1);
                supertooltipUP.Items.Add(tooltipitem1);
                // SuperTip is used here instead of Hint, so this button's tooltip has a title line
                // and a body line.
                butUP.SuperTip = supertooltipUP;
                butUP.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                // The "MoveUp" tag is distinct from the New and Delete keys on this toolbar.
                butUP.Tag = "MoveUp";
                this.AddImage("MoveUp");
                butUP.ImageIndex = 2;
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, butUP, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(butUP);
            }
            #endregion
        }
    }
}
