/*
 * Builds the detail toolbar's buttons, choosing them by the string s_dettype. One if/else-if chain
 * picks the main buttons for each known value, and its final else gives any other value, null
 * included, a single New button with Tag "NewRel". Four later independent checks add extra buttons
 * for KODE_TELL, KONTELEM, ARTIKLER and RCM_JS, and a last check adds Delete for every type it
 * does not exclude. Each button goes through the same steps: create a BarButtonItem, set its
 * caption, tooltip and Tag, call AddImage and set ImageIndex, append a link to
 * bar.LinksPersistInfo, then add the item to barMan.Items. Flags and parameters on cStartData
 * disable buttons or add more, and the order of the calls sets the order of the buttons on the
 * bar.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using JTLib;

namespace SeldaNex
{
    public partial class cJTDevExToolStrip : XtraUserControl
    {
        /// <summary>
        /// Appends buttons to the shared fields bar, barMan and toolBarImgs and returns nothing;
        /// the shown code clears none of them, so a second call adds a second set of links and
        /// images. The comparisons are exact, case-sensitive string equality, so a value such as
        /// "kode_pers" matches no branch and gets the default New button. A null s_dettype also
        /// falls through to the default and then passes every != test in the Delete check, so it
        /// ends up with New and Delete.
        /// </summary>
        private void BuildDetailToolBar()
        {
            // KODE_PERS builds New, Price, optional fetch buttons and ShowObject. For example,
            // with NISOko false and NORLALIXAgresso false the bar gets New, Price, ShowObject and,
            // from the last check, Delete. With NISOko true and NORLALIXAgresso false it gets New,
            // Price and ShowObject all disabled, plus an enabled Fetch_PersonsNISOko button, and
            // no Delete because the last check excludes that combination.
            if (s_dettype == "KODE_PERS")
            {
                // The New button gets a SuperTip instead of a plain Hint, so hovering shows a bold
                // title line above a longer body text, both looked up by key through
                // cJTApplicationText.
                BarButtonItem newBtn = new BarButtonItem();
                newBtn.Caption = cJTApplicationText.GetMenuText("TBMNew");
                // The SuperToolTip holds two parts added in order: the title item first, then the
                // body item, and the tip shows them in that order.
                DevExpress.Utils.SuperToolTip sTTNew = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemNew = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemNew = new DevExpress.Utils.ToolTipItem();
                toolTipTitleItemNew.Text = cJTApplicationText.GetMenuText("TBMNew");
                toolTipItemNew.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
                sTTNew.Items.Add(toolTipTitleItemNew);
                sTTNew.Items.Add(toolTipItemNew);
                newBtn.SuperTip = sTTNew;
                // The paint style is set on the item and again on its link below, so the caption
                // and the image both show whichever setting the bar honours.
                newBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                // Tag is the only value here that tells this button apart from the New buttons of
                // other branches. KODE_PERS, KODE_UTYPD and KODE_BUD use "New", while most other
                // branches use "NewRel" or a "NewRel_"-prefixed variant.
                newBtn.Tag = "New";
                AddImage("NewSmall");
                // A fixed index of 0 points at the NewSmall image only if toolBarImgs holds no
                // images when this method starts, so that this first AddImage call fills slot 0.
                newBtn.ImageIndex = 0;
                // The BarLinkUserDefines.PaintStyle flag tells the link to use its own paint
                // style, CaptionGlyph, instead of the item's. This is how buttons such as Price,
                // which never set PaintStyle on the item, still show both caption and image.
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, newBtn, BarItemPaintStyle.CaptionGlyph));
                // Under NISOko the button is added but greyed out, not left off, so the bar keeps
                // the same layout while the action cannot be used.
                if (cStartData.NISOko)
                    newBtn.Enabled = false;
                // The item must also be registered with barMan; the link added to bar only refers
                // to it.
                barMan.Items.Add(newBtn);
                // Price uses a plain Hint string, not a SuperTip, so its tooltip has no separate
                // title line.
                BarButtonItem priceBtn = new BarButtonItem();
                priceBtn.Tag = "Price";
                AddImage("Price");
                // Index 1 depends on NewSmall sitting in slot 0 and the Price image just added
                // sitting in slot 1, which holds when the image list starts empty.
                priceBtn.ImageIndex = 1;
                priceBtn.Caption = cJTApplicationText.GetMenuText("TBMPrice");
                priceBtn.Hint = cJTApplicationText.GetMenuText("ToolTipPrice");
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, priceBtn, BarItemPaintStyle.CaptionGlyph));
                // Same NISOko rule as New: shown but disabled.
                if (cStartData.NISOko)
                    priceBtn.Enabled = false;
                barMan.Items.Add(priceBtn);
                // Adds a fetch button only when NORLALIXAgresso is set. Its Tag "Fetchexternal"
                // differs from the KODE_ANSV branch's "Fetchexternalavd", although both use the
                // same caption and hint keys.
                if (cStartData.NORLALIXAgresso)
                {
                    BarButtonItem fetchextBtn = new BarButtonItem();
                    fetchextBtn.Tag = "Fetchexternal";
                    AddImage("LinkSmall");
                    // Slot 2 follows the two images added for New and Price in this branch.
                    fetchextBtn.ImageIndex = 2;
                    fetchextBtn.Caption = cJTApplicationText.GetMenuText("TBMExternal");
                    fetchextBtn.Hint = cJTApplicationText.GetMenuText("ToolTipExternal");
                    bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, fetchextBtn, BarItemPaintStyle.CaptionGlyph));
                    barMan.Items.Add(fetchextBtn);
                }

                // This runs independently of the NORLALIXAgresso check above, so both fetch buttons
                // can appear together. Each has its own Tag, which tells the two sources apart.
                if (cStartData.NISOko)
                {
                    // The Fetch_PersonsNISOko button is never disabled, so under NISOko it is the
                    // one active action in this group besides any NORLALIXAgresso fetch button.
                    BarButtonItem fetchpersBtn = new BarButtonItem();
                    fetchpersBtn.Tag = "Fetch_PersonsNISOko";
                    AddImage("LinkSmall");
                    // Count - 1 points at the image AddImage has just added, as long as AddImage
                    // appends to toolBarImgs. This stays right whether or not the NORLALIXAgresso
                    // button added an image before it, which a fixed index would not.
                    fetchpersBtn.ImageIndex = toolBarImgs.Images.Count - 1;
                    // The caption and hint keys are the same as the NORLALIXAgresso fetch
                    // button's, so when both appear they look alike on the bar and only their Tags
                    // differ.
                    fetchpersBtn.Caption = cJTApplicationText.GetMenuText("TBMExternal");
                    fetchpersBtn.Hint = cJTApplicationText.GetMenuText("ToolTipExternal");
                    bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, fetchpersBtn, BarItemPaintStyle.CaptionGlyph));
                    barMan.Items.Add(fetchpersBtn);

                }

                // ShowObject takes its caption and hint from GetUserMessage, not GetMenuText, so
                // its text comes from a different lookup than the other buttons in this branch.
                BarButtonItem personITParams = new BarButtonItem();
                personITParams.Tag = "ShowObject";
                AddImage("ZoomIn");
                // The image slot comes from the count because one or two fetch images may already
                // sit before it. For example, with both flags set the images so far are NewSmall,
                // Price, LinkSmall, LinkSmall and ZoomIn, so Count - 1 = 4.
                personITParams.ImageIndex = toolBarImgs.Images.Count - 1;
                personITParams.Caption = cJTApplicationText.GetUserMessage("MSearch_ShowDetails");
                personITParams.Hint = cJTApplicationText.GetUserMessage("MSearch_ShowDetails");
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, personITParams, BarItemPaintStyle.CaptionGlyph));
                // ShowObject is disabled under NISOko like New and Price, leaving the fetch button
                // and any NORLALIXAgresso button enabled.
                if (cStartData.NISOko)
                    personITParams.Enabled = false;
                barMan.Items.Add(personITParams);
            }
            else if (s_dettype == "KODE_ANSV")
            {
                // KODE_ANSV gets New with Tag "NewRel", an optional external fetch button, and
                // Delete from the last check.
                BarButtonItem newBtn = new BarButtonItem();
                newBtn.Caption = cJTApplicationText.GetMenuText("TBMNew");
                DevExpress.Utils.SuperToolTip sTTNew = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemNew = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemNew = new DevExpress.Utils.ToolTipItem();
                toolTipTitleItemNew.Text = cJTApplicationText.GetMenuText("TBMNew");
                toolTipItemNew.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
                sTTNew.Items.Add(toolTipTitleItemNew);
                sTTNew.Items.Add(toolTipItemNew);
                newBtn.SuperTip = sTTNew;
                newBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                newBtn.Tag = "NewRel";
                AddImage("NewSmall");
                newBtn.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, newBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(newBtn);
                // Same NORLALIXAgresso gate as in KODE_PERS, but there is no NISOko handling in
                // this branch, so none of its buttons is ever disabled.
                if (cStartData.NORLALIXAgresso)
                {
                    BarButtonItem fetchextBtn = new BarButtonItem();
                    // "Fetchexternalavd" keeps this fetch apart from the KODE_PERS fetch, which
                    // uses "Fetchexternal".
                    fetchextBtn.Tag = "Fetchexternalavd";
                    AddImage("LinkSmall");
                    // Slot 1 is right here because only the NewSmall image was added before
                    // LinkSmall in this branch.
                    fetchextBtn.ImageIndex = 1;
                    fetchextBtn.Caption = cJTApplicationText.GetMenuText("TBMExternal");
                    fetchextBtn.Hint = cJTApplicationText.GetMenuText("ToolTipExternal");
                    bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, fetchextBtn, BarItemPaintStyle.CaptionGlyph));
                    barMan.Items.Add(fetchextBtn);
                }
            }
            else if (s_dettype == "KODE_UTYPD")
            {
                // KODE_UTYPD builds New, CopyPrompts and MoveUp in that order, each with a
                // SuperTip, then gets Delete from the last check.
                BarButtonItem newBtn = new BarButtonItem();
                newBtn.Caption = cJTApplicationText.GetMenuText("TBMNew");
                DevExpress.Utils.SuperToolTip sTTNew = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemNew = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemNew = new DevExpress.Utils.ToolTipItem();
                toolTipTitleItemNew.Text = cJTApplicationText.GetMenuText("TBMNew");
                toolTipItemNew.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
                sTTNew.Items.Add(toolTipTitleItemNew);
                sTTNew.Items.Add(toolTipItemNew);
                newBtn.SuperTip = sTTNew;
                newBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                newBtn.Tag = "New";
                AddImage("NewSmall");
                newBtn.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, newBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(newBtn);

                // The copy button uses the same key, MCopyPrompts, for its caption and its tooltip
                // title.
                BarButtonItem copyBtn = new BarButtonItem();
                copyBtn.Caption = cJTApplicationText.GetMenuText("MCopyPrompts");
                DevExpress.Utils.SuperToolTip sTTCopyPrompts = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemCopyPrompts = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemCopyPrompts = new DevExpress.Utils.ToolTipItem();
                toolTipTitleItemCopyPrompts.Text = cJTApplicationText.GetMenuText("MCopyPrompts");
                toolTipItemCopyPrompts.Text = cJTApplicationText.GetMenuText("ToolTipCopyPrompts");
                sTTCopyPrompts.Items.Add(toolTipTitleItemCopyPrompts);
                sTTCopyPrompts.Items.Add(toolTipItemCopyPrompts);
                copyBtn.SuperTip = sTTCopyPrompts;
                copyBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                copyBtn.Tag = "CopyPrompts";
                AddImage("Copy");
                // The fixed index 1 matches the Copy image, the second one added in this branch.
                copyBtn.ImageIndex = 1;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, copyBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(copyBtn);

                // The caption uses key TBMUP while the tooltip title below uses MMovePrompt, so
                // the button text and the title of its tip can differ.
                BarButtonItem upBtn = new BarButtonItem();
                upBtn.Caption = cJTApplicationText.GetMenuText("TBMUP");
                DevExpress.Utils.SuperToolTip sTTUP = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemUP = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemUP = new DevExpress.Utils.ToolTipItem();
                toolTipTitleItemUP.Text = cJTApplicationText.GetMenuText("MMovePrompt"); 
                toolTipItemUP.Text = cJTApplicationText.GetMenuText("ToolTipUP");
                sTTUP.Items.Add(toolTipTitleItemUP);
                sTTUP.Items.Add(toolTipItemUP);
                upBtn.SuperTip = sTTUP;
                upBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                upBtn.Tag = "MoveUp";
                AddImage("MoveUp");
                // Slot 2 is the MoveUp image, the third one added after NewSmall and Copy.
                upBtn.ImageIndex = 2;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, upBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(upBtn);
            }
            else if (s_dettype == "PERSONELL" || s_dettype == "DIVKOST" || s_dettype == "DKOST_JS" || s_dettype == "PERS_JS" ||
                s_dettype == "KONTELEM")
            {
                // Shared branch for PERSONELL, DIVKOST, DKOST_JS, PERS_JS and KONTELEM: one New
                // button with Tag "NewRel". Delete comes from the last check, and KONTELEM can
                // also get three order buttons from the later KONTELEM check.
                BarButtonItem newBtn = new BarButtonItem();
                // Only KONTELEM gets its own caption key; the other four values share the standard
                // New caption.
                if (s_dettype == "KONTELEM")
                    newBtn.Caption = cJTApplicationText.GetMenuText("ADDKONTELEM");
                else
                    newBtn.Caption = cJTApplicationText.GetMenuText("TBMNew");
                DevExpress.Utils.SuperToolTip sTTNew = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemNew = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemNew = new DevExpress.Utils.ToolTipItem();
                // The tooltip title stays TBMNew even for KONTELEM, so for that type the tip title
                // and the caption come from different keys.
                toolTipTitleItemNew.Text = cJTApplicationText.GetMenuText("TBMNew");
                toolTipItemNew.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
                sTTNew.Items.Add(toolTipTitleItemNew);
                sTTNew.Items.Add(toolTipItemNew);
                newBtn.SuperTip = sTTNew;
                newBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                newBtn.Tag = "NewRel";
                AddImage("NewSmall");
                newBtn.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, newBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(newBtn);

                if (s_dettype == "PERSONELL")
                {
                }
            }
            else if (s_dettype == "BUDSJETT_OBJ")
            {
                // BUDSJETT_OBJ gets New with Tag "NewRel" and a revisions toggle, then Delete from
                // the last check, because this value is not excluded there.
                BarButtonItem newBtn = new BarButtonItem();
                newBtn.Caption = cJTApplicationText.GetMenuText("TBMNew");
                DevExpress.Utils.SuperToolTip sTTNew = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemNew = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemNew = new DevExpress.Utils.ToolTipItem();
                toolTipTitleItemNew.Text = cJTApplicationText.GetMenuText("TBMNew");
                toolTipItemNew.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
                sTTNew.Items.Add(toolTipTitleItemNew);
                sTTNew.Items.Add(toolTipItemNew);
                newBtn.SuperTip = sTTNew;
                newBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                newBtn.Tag = "NewRel";
                AddImage("NewSmall");
                newBtn.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, newBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(newBtn);

                // Tag "ShowHideRevisions" is shared with the PROSJ_BUDVEAS branch, and both use
                // the caption key TBMShowOpenRevisions.
                BarButtonItem objITParams = new BarButtonItem();
                objITParams.Caption = cJTApplicationText.GetMenuText("TBMShowOpenRevisions");
                objITParams.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                objITParams.Tag = "ShowHideRevisions";
                AddImage("ZoomIn");
                // ZoomIn is the second image added in this branch, so Count - 1 lands on it, slot
                // 1 when the list started empty.
                objITParams.ImageIndex = toolBarImgs.Images.Count - 1;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, objITParams, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(objITParams);
            }
            else if (s_dettype == "BUDSJETT_KOST")
            {

                // BUDSJETT_KOST gets only this one button: there is no New here, and the last
                // check excludes it from Delete.
                BarButtonItem objITParams = new BarButtonItem();
                objITParams.Caption = cJTApplicationText.GetMenuText("GetBudgetCosts");
                objITParams.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                objITParams.Tag = "GetBudgetCosts";
                AddImage("ZoomIn");
                // The ZoomIn image is the only image added in this branch, so Count - 1 is 0 when
                // the list started empty.
                objITParams.ImageIndex = toolBarImgs.Images.Count - 1;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, objITParams, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(objITParams);
            }
            else if (s_dettype == "PROSJ_BUDVEAS")
            {
                // PROSJ_BUDVEAS gets only the revisions toggle: there is no New, and the last
                // check excludes it from Delete.
                BarButtonItem objITParams = new BarButtonItem();
                objITParams.Caption = cJTApplicationText.GetMenuText("TBMShowOpenRevisions");
                objITParams.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                objITParams.Tag = "ShowHideRevisions";
                AddImage("ZoomIn");
                objITParams.ImageIndex = toolBarImgs.Images.Count - 1;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, objITParams, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(objITParams);
            }
            else if (s_dettype == "PERSON_JOBB")
            {
                // PERSON_JOBB gets New, a resources button, and Delete from the last check.
                BarButtonItem newBtn = new BarButtonItem();
                newBtn.Caption = cJTApplicationText.GetMenuText("TBMNew");
                DevExpress.Utils.SuperToolTip sTTNew = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemNew = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemNew = new DevExpress.Utils.ToolTipItem();
                toolTipTitleItemNew.Text = cJTApplicationText.GetMenuText("TBMNew");
                toolTipItemNew.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
                sTTNew.Items.Add(toolTipTitleItemNew);
                sTTNew.Items.Add(toolTipItemNew);
                newBtn.SuperTip = sTTNew;
                newBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                newBtn.Tag = "NewRel";
                AddImage("NewSmall");
                newBtn.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, newBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(newBtn);

                // The resources button's Tag "NewRel_PersonResource" starts with "NewRel" like the
                // New button's.
                BarButtonItem objITParams = new BarButtonItem();
                objITParams.Caption = cJTApplicationText.GetMenuText("TBMShowResources");
                objITParams.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                objITParams.Tag = "NewRel_PersonResource";
                // No AddImage call is made for this button; it reuses slot 0, the NewSmall image
                // added just above when the list started empty.
                objITParams.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, objITParams, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(objITParams);
            }
            else if (s_dettype == "VARSEL")
            {
                // VARSEL differs from the default branch only in the tooltip body key
                // ToolTipNewPostAlert; it also gets Delete from the last check.
                BarButtonItem newBtn = new BarButtonItem();
                newBtn.Caption = cJTApplicationText.GetMenuText("TBMNew");
                DevExpress.Utils.SuperToolTip sTTNew = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemNew = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemNew = new DevExpress.Utils.ToolTipItem();
                toolTipTitleItemNew.Text = cJTApplicationText.GetMenuText("TBMNew");
                toolTipItemNew.Text = cJTApplicationText.GetMenuText("ToolTipNewPostAlert");
                sTTNew.Items.Add(toolTipTitleItemNew);
                sTTNew.Items.Add(toolTipItemNew);
                newBtn.SuperTip = sTTNew;
                newBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                newBtn.Tag = "NewRel";
                AddImage("NewSmall");
                newBtn.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, newBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(newBtn);
            }
            else if (s_dettype == "PRIV_O_U")
            {
                // PRIV_O_U, PRIV_O_ADM and PRIV_O_BOK each build the same New button and differ
                // only in its Tag. Each also gets Delete from the last check.
                BarButtonItem newBtn = new BarButtonItem();
                newBtn.Caption = cJTApplicationText.GetMenuText("TBMNew");
                DevExpress.Utils.SuperToolTip sTTNew = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemNew = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemNew = new DevExpress.Utils.ToolTipItem();
                toolTipTitleItemNew.Text = cJTApplicationText.GetMenuText("TBMNew");
                toolTipItemNew.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
                sTTNew.Items.Add(toolTipTitleItemNew);
                sTTNew.Items.Add(toolTipItemNew);
                newBtn.SuperTip = sTTNew;
                newBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                // The "NewRel_UserAreas" Tag sets this New apart from the plain "NewRel" used by
                // most types.
                newBtn.Tag = "NewRel_UserAreas";
                AddImage("NewSmall");
                newBtn.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, newBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(newBtn);
            }
            else if (s_dettype == "PRIV_O_ADM")
            {
                BarButtonItem newBtn = new BarButtonItem();
                newBtn.Caption = cJTApplicationText.GetMenuText("TBMNew");
                DevExpress.Utils.SuperToolTip sTTNew = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemNew = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemNew = new DevExpress.Utils.ToolTipItem();
                toolTipTitleItemNew.Text = cJTApplicationText.GetMenuText("TBMNew");
                toolTipItemNew.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
                sTTNew.Items.Add(toolTipTitleItemNew);
                sTTNew.Items.Add(toolTipItemNew);
                newBtn.SuperTip = sTTNew;
                newBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                // "NewRel_UserAdmAreas" is the one difference from the PRIV_O_U branch above.
                newBtn.Tag = "NewRel_UserAdmAreas";
                AddImage("NewSmall");
                newBtn.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, newBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(newBtn);
            }
            else if (s_dettype == "PRIV_O_BOK")
            {
                BarButtonItem newBtn = new BarButtonItem();
                newBtn.Caption = cJTApplicationText.GetMenuText("TBMNew");
                DevExpress.Utils.SuperToolTip sTTNew = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemNew = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemNew = new DevExpress.Utils.ToolTipItem();
                toolTipTitleItemNew.Text = cJTApplicationText.GetMenuText("TBMNew");
                toolTipItemNew.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
                sTTNew.Items.Add(toolTipTitleItemNew);
                sTTNew.Items.Add(toolTipItemNew);
                newBtn.SuperTip = sTTNew;
                newBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                // "NewRel_UserBook" is the one difference from the two PRIV_O branches above.
                newBtn.Tag = "NewRel_UserBook";
                AddImage("NewSmall");
                newBtn.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, newBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(newBtn);
            }
            else if (s_dettype == "KODE_BUD")
            {
                // KODE_BUD gets New, with Tag "New", and Lock. The last check excludes this type,
                // so it never gets a Delete button.
                BarButtonItem newBtn = new BarButtonItem();
                newBtn.Caption = cJTApplicationText.GetMenuText("TBMNew");
                DevExpress.Utils.SuperToolTip sTTNew = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemNew = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemNew = new DevExpress.Utils.ToolTipItem();
                toolTipTitleItemNew.Text = cJTApplicationText.GetMenuText("TBMNew");
                toolTipItemNew.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
                sTTNew.Items.Add(toolTipTitleItemNew);
                sTTNew.Items.Add(toolTipItemNew);
                newBtn.SuperTip = sTTNew;
                newBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                newBtn.Tag = "New";
                AddImage("NewSmall");
                newBtn.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, newBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(newBtn);

                BarButtonItem lockItem = new BarButtonItem();
                lockItem.Caption = cJTApplicationText.GetMenuText("TBMLOCK");
                DevExpress.Utils.SuperToolTip sTTLock = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemLock = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemLock = new DevExpress.Utils.ToolTipItem();
                // As with MoveUp, the tooltip title key MLockRev differs from the caption key
                // TBMLOCK.
                toolTipTitleItemLock.Text = cJTApplicationText.GetMenuText("MLockRev");
                toolTipItemLock.Text = cJTApplicationText.GetMenuText("ToolTipLock");
                sTTLock.Items.Add(toolTipTitleItemLock);
                sTTLock.Items.Add(toolTipItemLock);
                lockItem.SuperTip = sTTLock;
                lockItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                lockItem.Tag = "Lock";
                AddImage("LockSmall");
                // Slot 1 is the LockSmall image, the second one added in this branch.
                lockItem.ImageIndex = 1;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, lockItem, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(lockItem);
            }
            else if (s_dettype == "REVISIONS")
            {
                // REVISIONS uses the tooltip body key ToolTipNewRevision instead of
                // ToolTipNewPost; it also gets Delete from the last check.
                BarButtonItem newBtn = new BarButtonItem();
                newBtn.Caption = cJTApplicationText.GetMenuText("TBMNew");
                DevExpress.Utils.SuperToolTip sTTNew = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemNew = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemNew = new DevExpress.Utils.ToolTipItem();
                toolTipTitleItemNew.Text = cJTApplicationText.GetMenuText("TBMNew");
                toolTipItemNew.Text = cJTApplicationText.GetMenuText("ToolTipNewRevision");
                sTTNew.Items.Add(toolTipTitleItemNew);
                sTTNew.Items.Add(toolTipItemNew);
                newBtn.SuperTip = sTTNew;
                newBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                newBtn.Tag = "NewRel";
                AddImage("NewSmall");
                newBtn.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, newBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(newBtn);
            }
            else if (s_dettype == "SKJEMA_BTN")
            {
                // SKJEMA_BTN gets New, a ShowObject button with its own caption, and Delete from
                // the last check.
                BarButtonItem newBtn = new BarButtonItem();
                newBtn.Caption = cJTApplicationText.GetMenuText("TBMNew");
                DevExpress.Utils.SuperToolTip sTTNew = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemNew = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemNew = new DevExpress.Utils.ToolTipItem();
                toolTipTitleItemNew.Text = cJTApplicationText.GetMenuText("TBMNew");
                toolTipItemNew.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
                sTTNew.Items.Add(toolTipTitleItemNew);
                sTTNew.Items.Add(toolTipItemNew);
                newBtn.SuperTip = sTTNew;
                newBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                newBtn.Tag = "NewRel";
                AddImage("NewSmall");
                newBtn.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, newBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(newBtn);

                BarButtonItem sjekkItem = new BarButtonItem();
                // "ShowObject" is also the Tag in KODE_PERS, KVITTSKJ, ARTIKLER and RCM_JS, so
                // only s_dettype tells these buttons apart; their captions differ.
                sjekkItem.Tag = "ShowObject";
                AddImage("ZoomIn");
                // ZoomIn is the second image added in this branch, so Count - 1 is 1 when the list
                // started empty.
                sjekkItem.ImageIndex = toolBarImgs.Images.Count - 1;
                sjekkItem.Caption = cJTApplicationText.GetMenuText("ADJButtons");
                sjekkItem.Hint = cJTApplicationText.GetMenuText("ADJButtons2");
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, sjekkItem, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(sjekkItem);
            }
            else if (s_dettype == "IMP_GRID")
            {
            }
            else if (s_dettype == "KVITTSKJ")
            {

                // KVITTSKJ puts ShowObject before its New button and gives New its own Tag,
                // "NyttKvittSkjema". Delete follows from the last check.
                BarButtonItem showkvittskjItem = new BarButtonItem();
                showkvittskjItem.Tag = "ShowObject";
                AddImage("ZoomIn");
                // ZoomIn is the first image in this branch, so Count - 1 is 0 on an empty list.
                showkvittskjItem.ImageIndex = toolBarImgs.Images.Count - 1;
                showkvittskjItem.Caption = cJTApplicationText.GetMenuText("ShowKvittskjema");
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, showkvittskjItem, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(showkvittskjItem);

                BarButtonItem newKvittskjItem = new BarButtonItem();
                newKvittskjItem.Caption = cJTApplicationText.GetMenuText("TBMNew");
                newKvittskjItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                newKvittskjItem.Tag = "NyttKvittSkjema";
                AddImage("NewSmall");
                // Because NewSmall comes second here, the fixed index 0 used by the other New
                // buttons would point at ZoomIn; Count - 1 picks slot 1 instead.
                newKvittskjItem.ImageIndex = toolBarImgs.Images.Count - 1;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, newKvittskjItem, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(newKvittskjItem);
            }
            else if (s_dettype == "RCM_VEDLTILT_LAY")
            {
                // RCM_VEDLTILT_LAY gets New, two job buttons and Delete from the last check.
                BarButtonItem newBtn = new BarButtonItem();
                newBtn.Caption = cJTApplicationText.GetMenuText("TBMNew");
                DevExpress.Utils.SuperToolTip sTTNew = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemNew = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemNew = new DevExpress.Utils.ToolTipItem();
                toolTipTitleItemNew.Text = cJTApplicationText.GetMenuText("TBMNew");
                toolTipItemNew.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
                sTTNew.Items.Add(toolTipTitleItemNew);
                sTTNew.Items.Add(toolTipItemNew);
                newBtn.SuperTip = sTTNew;
                newBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                newBtn.Tag = "NewRel";
                AddImage("NewSmall");
                newBtn.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, newBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(newBtn);

                // Tag "RCM_PackOneJob" and the next button's "RCM_RelateToJob" both request the
                // Planlagt image and show as caption plus image.
                BarButtonItem packOneJobItem = new BarButtonItem();
                packOneJobItem.Caption = cJTApplicationText.GetMenuText("TBMNewJSFromRCM");
                packOneJobItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                packOneJobItem.Tag = "RCM_PackOneJob";
                AddImage("Planlagt");
                packOneJobItem.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, packOneJobItem, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(packOneJobItem);

                BarButtonItem relateressItem = new BarButtonItem();
                relateressItem.Caption = cJTApplicationText.GetMenuText("TBMRelateJSFromRCM");
                relateressItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                relateressItem.Tag = "RCM_RelateToJob";
                AddImage("Planlagt");
                relateressItem.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, relateressItem, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(relateressItem);
            }
            else if (s_dettype == "KODE_TA")
            {
                // KODE_TA adds New and Delete only if the user holds the matching update and
                // delete privileges for "arkiv". If both checks fail, this type gets no buttons at
                // all.
                if (cStartData.CheckUpdatePriv("arkiv"))
                {
                    BarButtonItem newBtn = new BarButtonItem();
                    newBtn.Caption = cJTApplicationText.GetMenuText("TBMNew");
                    DevExpress.Utils.SuperToolTip sTTNew = new DevExpress.Utils.SuperToolTip();
                    DevExpress.Utils.ToolTipTitleItem toolTipTitleItemNew = new DevExpress.Utils.ToolTipTitleItem();
                    DevExpress.Utils.ToolTipItem toolTipItemNew = new DevExpress.Utils.ToolTipItem();
                    toolTipTitleItemNew.Text = cJTApplicationText.GetMenuText("TBMNew");
                    toolTipItemNew.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
                    sTTNew.Items.Add(toolTipTitleItemNew);
                    sTTNew.Items.Add(toolTipItemNew);
                    newBtn.SuperTip = sTTNew;
                    newBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                    newBtn.Tag = "NewRel";
                    AddImage("NewSmall");
                    newBtn.ImageIndex = 0;
                    bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, newBtn, BarItemPaintStyle.CaptionGlyph));
                    barMan.Items.Add(newBtn);
                }
                // This is KODE_TA's only Delete; the last check excludes KODE_TA, so no second
                // Delete is added without the privilege check.
                if (cStartData.CheckDeletePriv("arkiv"))
                {
                    BarButtonItem deleteBtn = new BarButtonItem();
                    deleteBtn.Tag = "Delete";
                    AddImage("DeleteSmall");
                    // The image slot comes from the count because New and its image may or may not
                    // have been added above.
                    deleteBtn.ImageIndex = toolBarImgs.Images.Count - 1;
                    deleteBtn.Caption = cJTApplicationText.GetMenuText("TBMDelete");
                    deleteBtn.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
                    bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, deleteBtn, BarItemPaintStyle.CaptionGlyph));
                    barMan.Items.Add(deleteBtn);
                }
            }
            else if (s_dettype == "KODE_PROSJ")
            {
                // KODE_PROSJ gets New with Tag "NewRel" and, under NISOko, a project fetch button,
                // with Delete left out.
                BarButtonItem newBtn = new BarButtonItem();
                newBtn.Caption = cJTApplicationText.GetMenuText("TBMNew");
                DevExpress.Utils.SuperToolTip sTTNew = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemNew = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemNew = new DevExpress.Utils.ToolTipItem();
                toolTipTitleItemNew.Text = cJTApplicationText.GetMenuText("TBMNew");
                toolTipItemNew.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
                sTTNew.Items.Add(toolTipTitleItemNew);
                sTTNew.Items.Add(toolTipItemNew);
                newBtn.SuperTip = sTTNew;
                newBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                newBtn.Tag = "NewRel";
                AddImage("NewSmall");
                newBtn.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, newBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(newBtn);
                // Under NISOko, New stays on the bar but is disabled and Fetch_ProjectsNISOko is
                // added. The last check then leaves out Delete for this combination, so the fetch
                // button is the only enabled action.
                if (cStartData.NISOko)
                {
                    newBtn.Enabled = false;
                    BarButtonItem fetchprojBtn = new BarButtonItem();
                    fetchprojBtn.Tag = "Fetch_ProjectsNISOko";
                    AddImage("LinkSmall");
                    // The fetch image is added after NewSmall, so Count - 1 is 1 on a list that
                    // started empty.
                    fetchprojBtn.ImageIndex = toolBarImgs.Images.Count - 1;
                    fetchprojBtn.Caption = cJTApplicationText.GetMenuText("TBMExternal");
                    fetchprojBtn.Hint = cJTApplicationText.GetMenuText("ToolTipExternal");
                    bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, fetchprojBtn, BarItemPaintStyle.CaptionGlyph));
                    barMan.Items.Add(fetchprojBtn);

                }
            }
            else if (s_dettype == "FEEDBACK_JS")
            {
            }
            else
            {
                // Default for every other value, including KODE_TELL, ARTIKLER and RCM_JS, which
                // get their extras below. For example, s_dettype "ARTIKLER" ends with New,
                // ShowObject and Delete.
                BarButtonItem newBtn = new BarButtonItem();
                newBtn.Caption = cJTApplicationText.GetMenuText("TBMNew");
                DevExpress.Utils.SuperToolTip sTTNew = new DevExpress.Utils.SuperToolTip();
                DevExpress.Utils.ToolTipTitleItem toolTipTitleItemNew = new DevExpress.Utils.ToolTipTitleItem();
                DevExpress.Utils.ToolTipItem toolTipItemNew = new DevExpress.Utils.ToolTipItem();
                toolTipTitleItemNew.Text = cJTApplicationText.GetMenuText("TBMNew");
                toolTipItemNew.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
                sTTNew.Items.Add(toolTipTitleItemNew);
                sTTNew.Items.Add(toolTipItemNew);
                newBtn.SuperTip = sTTNew;
                newBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                newBtn.Tag = "NewRel";
                AddImage("NewSmall");
                newBtn.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, newBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(newBtn);
            }
            // KODE_TELL matches no branch of the chain above, so it gets the default New, then
            // this LOV button, then Delete: three buttons in that order.
            if (s_dettype == "KODE_TELL")
            {
                BarButtonItem lovBtn = new BarButtonItem();
                lovBtn.Tag = "LOV";
                AddImage("LOV");
                // The LOV image is added after NewSmall from the default branch, so Count - 1 is 1
                // on a list that started empty.
                lovBtn.ImageIndex = toolBarImgs.Images.Count - 1;
                lovBtn.Caption = cJTApplicationText.GetMenuText("TBMLOV");
                lovBtn.Hint = cJTApplicationText.GetMenuText("ToolTipLOV");
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, lovBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(lovBtn);
            }
            // The three order buttons are added unless the RelateOrderToInvoice parameter is
            // exactly "No". The test is case-sensitive, so "no", an empty string and a null result
            // all enable them. KONTELEM then ends with New, AddOrderLines, AddExtraLine, ShowOrder
            // and Delete.
            if (s_dettype == "KONTELEM" && cStartData.GetJTParameter("RelateOrderToInvoice") != "No")
            {

                BarButtonItem addorderlineBtn = new BarButtonItem();
                addorderlineBtn.Tag = "AddOrderLines";
                AddImage("LOV");
                // After NewSmall from the KONTELEM branch, the LOV image takes slot 1 on a list
                // that started empty.
                addorderlineBtn.ImageIndex = toolBarImgs.Images.Count - 1;
                addorderlineBtn.Caption = cJTApplicationText.GetMenuText("ADDORDERLINES");
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, addorderlineBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(addorderlineBtn);

                BarButtonItem addextralineBtn = new BarButtonItem();
                addextralineBtn.Tag = "AddExtraLine";
                AddImage("NewSmall");
                // NewSmall is added a second time for this button, and Count - 1 points at that
                // new copy, not at slot 0.
                addextralineBtn.ImageIndex = toolBarImgs.Images.Count - 1;
                addextralineBtn.Caption = cJTApplicationText.GetMenuText("ADDEXTRALINE");
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, addextralineBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(addextralineBtn);

                BarButtonItem showorderlinBtn = new BarButtonItem();
                showorderlinBtn.Tag = "ShowOrder";
                AddImage("ZoomIn");
                // With the two images above, ZoomIn takes slot 3 on a list that started empty.
                showorderlinBtn.ImageIndex = toolBarImgs.Images.Count - 1;
                showorderlinBtn.Caption = cJTApplicationText.GetMenuText("ShowOrder");
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, showorderlinBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(showorderlinBtn);
            }
            // ARTIKLER reaches this point after the default New, so its ShowObject button comes
            // second and Delete third.
            if (s_dettype == "ARTIKLER")
            {
                BarButtonItem showpriceBtn = new BarButtonItem();
                showpriceBtn.Tag = "ShowObject";
                AddImage("ZoomIn");
                // ZoomIn follows NewSmall, so Count - 1 is 1 on a list that started empty.
                showpriceBtn.ImageIndex = toolBarImgs.Images.Count - 1;
                showpriceBtn.Caption = cJTApplicationText.GetMenuText("TBMShowArticle");
                showpriceBtn.Hint = cJTApplicationText.GetMenuText("ToolTipShowArticle");
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, showpriceBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(showpriceBtn);
            }
            // RCM_JS also comes through the default branch, giving New, this ShowObject with the
            // TBMShowAnalysis caption, and Delete.
            if (s_dettype == "RCM_JS")
            {
                BarButtonItem viewjsBtn = new BarButtonItem();
                viewjsBtn.Tag = "ShowObject";
                AddImage("ZoomIn");
                viewjsBtn.ImageIndex = toolBarImgs.Images.Count - 1;
                viewjsBtn.Caption = cJTApplicationText.GetMenuText("TBMShowAnalysis");
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, viewjsBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(viewjsBtn);
            }
            // Delete is added for every type except KODE_BUD, PROSJ_BUDVEAS, BUDSJETT_KOST,
            // IMP_GRID and KODE_TA, and except KODE_PERS or KODE_PROSJ while NISOko is set. For
            // example, FEEDBACK_JS, whose branch above is empty, still gets Delete as its only
            // button, while IMP_GRID gets none at all. This test runs last, so Delete always sits
            // at the end of the bar.
            if (s_dettype != "KODE_BUD" && s_dettype != "PROSJ_BUDVEAS" && s_dettype != "BUDSJETT_KOST" && s_dettype != "IMP_GRID" &&
                s_dettype != "KODE_TA" && !(s_dettype == "KODE_PERS" && cStartData.NISOko) &&
                !(s_dettype == "KODE_PROSJ" && cStartData.NISOko) )
            {
                // This Delete button uses the same Tag, "Delete", as the privilege-gated one in
                // KODE_TA, and the exclusion above keeps the two from both appearing.
                BarButtonItem deleteBtn = new BarButtonItem();
                deleteBtn.Tag = "Delete";
                AddImage("DeleteSmall");
                // Count - 1 finds the DeleteSmall image however many images the branches above
                // added. For example, after KODE_UTYPD's three images it is 3 on a list that
                // started empty.
                deleteBtn.ImageIndex = toolBarImgs.Images.Count - 1;
                deleteBtn.Caption = cJTApplicationText.GetMenuText("TBMDelete");
                deleteBtn.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
                bar.LinksPersistInfo.Add(new global::DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, deleteBtn, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(deleteBtn);
            }
        }
    }
}
