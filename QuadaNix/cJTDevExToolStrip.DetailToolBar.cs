/*
 * Builds the toolbar for a detail frame: it reads the frame type string s_dettype and picks the
 * set of buttons for that type, then adds buttons that several types share, and last a Delete
 * button for most types. Every button goes through the same steps: create a BarButtonItem, set its
 * caption and either a SuperTip or a plain Hint from cJTApplicationText, set a Tag string naming
 * its action, call AddImage and choose an ImageIndex, then add a link to bar.LinksPersistInfo and
 * the item to barMan.Items. Links are added in call order, so the buttons for the frame type come
 * first and Delete, when present, comes last. Flags and checks on cStartData (NISOko,
 * NORLALIXAgresso, the arkiv privileges and the RelateOrderToInvoice parameter) add, disable or
 * leave out single buttons within a branch.
 */
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using FDVLib;
using DevExpress.XtraGrid.Columns;
using FDVSQL;
using FDVUserMessage;
using DevExpress.XtraGrid.Views.Base;
using GalbeLor;

namespace QuadaNix
{
  public partial class cJTDevExToolStrip : XtraUserControl
  {
    /// <summary>
    /// Reads only s_dettype and cStartData and only adds to bar, barMan and the image list, never
    /// removing anything, so each call adds a full new set of buttons. Only one branch of the first
    /// if/else chain runs. Of the later blocks, at most one of the KODE_TELL, KONTELEM, ARTIKLER
    /// and RCM_JS blocks can match, and the closing Delete block is checked for every type.
    /// </summary>
    private void BuildDetailToolBar()
    {
      //  Toolbar depends on which maintenance frame we're in
      if (s_dettype == "KODE_PERS")
      {
        // Create first button on toolbar
        BarButtonItem btnNew = new BarButtonItem();

        // Set Caption Text
        btnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");

        // Set SuperTip on mouse hover
        SuperToolTip t0 = new SuperToolTip();
        // The SuperTip shows a title item and then a body item, in the order they are added; the
        // title reuses the caption's text key and the body gives the longer description.
        ToolTipTitleItem s0 = new ToolTipTitleItem();
        ToolTipItem s1 = new ToolTipItem();
        s0.Text = cJTApplicationText.GetMenuText("TBMNew");
        s1.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
        t0.Items.Add(s0);
        t0.Items.Add(s1);
        btnNew.SuperTip = t0;

        // Buttons that never set PaintStyle on the item still show caption and glyph, because the
        // link added below has its own CaptionGlyph paint style, marked as user-defined for that
        // link.
        btnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
        // KODE_PERS uses the plain "New" Tag, as KODE_UTYPD and KODE_BUD do, while most other
        // frames use "NewRel" or a NewRel_ variant. These strings are the only value set here that
        // tells the actions apart, so they must not change casually.
        btnNew.Tag = "New";
        AddImage("NewSmall");
        // The fixed index 0 points at the first image in toolBarImgs; it is the NewSmall image
        // just added only if the image list was empty before this call and AddImage appends.
        btnNew.ImageIndex = 0;
        // bar.LinksPersistInfo decides which items are placed on this bar and in what order, while
        // barMan.Items holds the item itself; every button in this method is added to both.
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNew, BarItemPaintStyle.CaptionGlyph));

        // NIS-Oko
        if (cStartData.NISOko)
        {
          // Under NISOko the New button stays on the bar but cannot be clicked. For KODE_PERS with
          // NISOko the Delete button at the end of the method is left out entirely, not just
          // disabled.
          btnNew.Enabled = false;
        }

        // Add button to toolbar
        barMan.Items.Add(btnNew);

        // Create second button on toolbar
        BarButtonItem btnPrice = new BarButtonItem();
        // The Price button has no SuperTip, only the plain Hint set below, so hovering shows that
        // single string.
        btnPrice.Tag = "Price";
        AddImage("Price");
        // Fixed index 1: NewSmall then Price are the first two AddImage calls in this branch, so
        // Price is second if the list started empty.
        btnPrice.ImageIndex = 1;
        btnPrice.Caption = cJTApplicationText.GetMenuText("TBMPrice");
        btnPrice.Hint = cJTApplicationText.GetMenuText("ToolTipPrice");
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnPrice, BarItemPaintStyle.CaptionGlyph));

        // NIS-Oko
        if (cStartData.NISOko)
        {
          // Disabled under NISOko like New, so with that flag set only the fetch buttons in this
          // branch can be clicked.
          btnPrice.Enabled = false;
        }

        // Add button to toolbar
        barMan.Items.Add(btnPrice);

        // This fetch button is added only with the NORLALIXAgresso integration, and it carries its
        // own Tag so persons can be told apart from the department fetch in KODE_ANSV.
        if (cStartData.NORLALIXAgresso)
        {
          // Create third button on toolbar
          BarButtonItem btnFetchExt = new BarButtonItem();
          btnFetchExt.Tag = "Fetchexternal";
          AddImage("LinkSmall");
          // A fixed index is safe here because, with NORLALIXAgresso on, this LinkSmall is always
          // the third AddImage call of the branch, after NewSmall and Price.
          btnFetchExt.ImageIndex = 2;
          btnFetchExt.Caption = cJTApplicationText.GetMenuText("TBMExternal");
          btnFetchExt.Hint = cJTApplicationText.GetMenuText("ToolTipExternal");
          bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnFetchExt, BarItemPaintStyle.CaptionGlyph));

          // Add button to toolbar
          barMan.Items.Add(btnFetchExt);
        }

        // NIS/Oko-integrasjon
        if (cStartData.NISOko)
        {
          // Both this and the NORLALIXAgresso button can appear together. They share a caption and
          // hint and differ only in Tag, so the Tag is all that tells them apart.
          BarButtonItem btnFetchExt = new BarButtonItem();
          btnFetchExt.Tag = "Fetch_PersonsNISOko";
          // Counting from an empty list: with both flags on, the images so far are NewSmall, Price
          // and LinkSmall, so this LinkSmall lands at index 3; with only NISOko on it lands at
          // index 2.
          AddImage("LinkSmall");
          // Uses Count - 1 rather than a fixed index because the number of images added before
          // this one depends on whether NORLALIXAgresso is also on. This relies on AddImage
          // appending, so the newest image is the last one in the list.
          btnFetchExt.ImageIndex = toolBarImgs.Images.Count - 1;
          btnFetchExt.Caption = cJTApplicationText.GetMenuText("TBMExternal");
          btnFetchExt.Hint = cJTApplicationText.GetMenuText("ToolTipExternal");
          bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnFetchExt, BarItemPaintStyle.CaptionGlyph));

          // Add button to toolbar
          barMan.Items.Add(btnFetchExt);
        }

        // Create Details AddIn button
        BarButtonItem btnAddInDetails = new BarButtonItem();
        // The ShowObject Tag is also used in SKJEMA_BTN, KVITTSKJ, ARTIKLER and RCM_JS, each time
        // with a different caption, so the Tag alone does not say which frame the button came
        // from. Its ImageIndex uses Count - 1 because the number of images before it depends on
        // both flags: counting from empty, it is 3 with neither fetch button, 4 with one, and 5
        // with both.
        btnAddInDetails.Tag = "ShowObject";
        AddImage("ZoomIn");
        btnAddInDetails.ImageIndex = toolBarImgs.Images.Count - 1;
        // Caption and hint come from GetUserMessage, not GetMenuText as elsewhere, and both use
        // the same key, so the hint repeats the caption.
        btnAddInDetails.Caption = cJTApplicationText.GetUserMessage("MSearch_ShowDetails");
        btnAddInDetails.Hint = cJTApplicationText.GetUserMessage("MSearch_ShowDetails");
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnAddInDetails, BarItemPaintStyle.CaptionGlyph));

        // NIS-Oko
        if (cStartData.NISOko)
        {
          // With NISOko on, the whole KODE_PERS bar is New, Price and ShowObject disabled, plus
          // the enabled NISOko fetch button and, with NORLALIXAgresso also on, the Fetchexternal
          // button; no Delete follows.
          btnAddInDetails.Enabled = false;
        }

        // Add button to toolbar
        barMan.Items.Add(btnAddInDetails);
      }
      else if (s_dettype == "KODE_ANSV")
      {
        // Create first button on toolbar
        BarButtonItem btnNew = new BarButtonItem();

        // Set Caption Text
        btnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");

        // Set SuperTip on mouse hover
        SuperToolTip t0 = new SuperToolTip();
        ToolTipTitleItem s0 = new ToolTipTitleItem();
        ToolTipItem s1 = new ToolTipItem();
        s0.Text = cJTApplicationText.GetMenuText("TBMNew");
        s1.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
        t0.Items.Add(s0);
        t0.Items.Add(s1);
        btnNew.SuperTip = t0;

        btnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
        // Unlike KODE_PERS, the department frame uses the "NewRel" Tag for its New button.
        btnNew.Tag = "NewRel";
        AddImage("NewSmall");
        btnNew.ImageIndex = 0;
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNew, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnNew);

        // KODE_ANSV has no NISOko handling and no disabled buttons, and it is not in the Delete
        // exclusions, so its bar always ends with Delete.
        if (cStartData.NORLALIXAgresso)
        {
          // Create second button on toolbar
          BarButtonItem btnFetchExt = new BarButtonItem();
          btnFetchExt.Tag = "Fetchexternalavd";
          AddImage("LinkSmall");
          // Fixed index 1 holds because LinkSmall is the second AddImage call in this branch,
          // after NewSmall.
          btnFetchExt.ImageIndex = 1;
          btnFetchExt.Caption = cJTApplicationText.GetMenuText("TBMExternal");
          btnFetchExt.Hint = cJTApplicationText.GetMenuText("ToolTipExternal");
          bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnFetchExt, BarItemPaintStyle.CaptionGlyph));

          // Add button to toolbar
          barMan.Items.Add(btnFetchExt);
        }
      }
      else if (s_dettype == "KODE_UTYPD")
      {
        // Create first button on toolbar
        BarButtonItem btnNew = new BarButtonItem();

        // Set Caption Text
        btnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");

        // Set SuperTip on mouse hover
        SuperToolTip t0 = new SuperToolTip();
        ToolTipTitleItem s0 = new ToolTipTitleItem();
        ToolTipItem s1 = new ToolTipItem();
        s0.Text = cJTApplicationText.GetMenuText("TBMNew");
        s1.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
        t0.Items.Add(s0);
        t0.Items.Add(s1);
        btnNew.SuperTip = t0;

        btnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
        btnNew.Tag = "New";
        AddImage("NewSmall");
        btnNew.ImageIndex = 0;
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNew, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnNew);

        // Create second button on toolbar
        BarButtonItem btnCopyPrompts = new BarButtonItem();
        // The KODE_UTYPD bar is New, Copy prompts and Move up, each with its own SuperTip,
        // followed by the shared Delete button.
        btnCopyPrompts.Caption = cJTApplicationText.GetMenuText("MCopyPrompts");

        // Set SuperTip on mouse hover
        t0 = new SuperToolTip();
        s0 = new ToolTipTitleItem();
        s1 = new ToolTipItem();
        s0.Text = cJTApplicationText.GetMenuText("MCopyPrompts");
        s1.Text = cJTApplicationText.GetMenuText("ToolTipCopyPrompts");
        t0.Items.Add(s0);
        t0.Items.Add(s1);
        btnCopyPrompts.SuperTip = t0;

        btnCopyPrompts.PaintStyle = BarItemPaintStyle.CaptionGlyph;
        btnCopyPrompts.Tag = "CopyPrompts";
        AddImage("Copy");
        // Fixed index 1 because Copy is the second AddImage call in this branch.
        btnCopyPrompts.ImageIndex = 1;
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnCopyPrompts, BarItemPaintStyle.CaptionGlyph));

        // Add Button to toolbar
        barMan.Items.Add(btnCopyPrompts);

        // Create third Button on toolbar
        BarButtonItem btnMoveUP = new BarButtonItem();
        // The caption comes from TBMUP but the tooltip title from MMovePrompt, so the button text
        // and the tooltip heading can differ.
        btnMoveUP.Caption = cJTApplicationText.GetMenuText("TBMUP");

        // Set SuperTip on mouse hover
        t0 = new SuperToolTip();
        s0 = new ToolTipTitleItem();
        s1 = new ToolTipItem();
        s0.Text = cJTApplicationText.GetMenuText("MMovePrompt");
        s1.Text = cJTApplicationText.GetMenuText("ToolTipUP");
        t0.Items.Add(s0);
        t0.Items.Add(s1);
        btnMoveUP.SuperTip = t0;

        btnMoveUP.PaintStyle = BarItemPaintStyle.CaptionGlyph;
        btnMoveUP.Tag = "MoveUp";
        AddImage("MoveUp");
        // Fixed index 2 because MoveUp is the third AddImage call in this branch.
        btnMoveUP.ImageIndex = 2;
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnMoveUP, BarItemPaintStyle.CaptionGlyph));

        // Add Button to toolbar
        barMan.Items.Add(btnMoveUP);

      }
      else if (s_dettype == "PERSONELL" || s_dettype == "DIVKOST" || s_dettype == "DKOST_JS" || s_dettype == "PERS_JS" || s_dettype == "KONTELEM")
      {

        // Create first button on toolbar
        BarButtonItem btnNew = new BarButtonItem();

        // Set Caption Text
        if (s_dettype == "KONTELEM")
        {
          // Only the caption changes for KONTELEM; Tag, image and tooltip are the same as for the
          // other four types in this branch.
          btnNew.Caption = cJTApplicationText.GetMenuText("ADDKONTELEM");
        }
        else
        {
          btnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");
        }

        // Set SuperTip on mouse hover
        SuperToolTip t0 = new SuperToolTip();
        ToolTipTitleItem s0 = new ToolTipTitleItem();
        ToolTipItem s1 = new ToolTipItem();
        // The tooltip title stays on TBMNew for every type here, including KONTELEM, whose button
        // text comes from ADDKONTELEM.
        s0.Text = cJTApplicationText.GetMenuText("TBMNew");
        s1.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
        t0.Items.Add(s0);
        t0.Items.Add(s1);
        btnNew.SuperTip = t0;

        btnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
        // All five types share the NewRel Tag. KONTELEM also gets order buttons further down, and
        // every type in this branch gets Delete at the end.
        btnNew.Tag = "NewRel";
        AddImage("NewSmall");
        btnNew.ImageIndex = 0;
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNew, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnNew);

        // If PERSONELL, add a Resources button
        if (s_dettype == "PERSONELL")
        {
          // Create second button on toolbar
          BarButtonItem btnRessurser = new BarButtonItem();
          // This Resources button has no tooltip and no AddImage call of its own. ImageIndex 0
          // shows whatever image is first in toolBarImgs, which is the NewSmall just added if the
          // list started empty.
          btnRessurser.Caption = cJTApplicationText.GetMenuText("TBMShowResources");
          btnRessurser.PaintStyle = BarItemPaintStyle.CaptionGlyph;
          // PERSONELL uses ChoosePersCatResource, while the Resources button in PERSON_JOBB uses
          // NewRel_PersonResource, even though both have the same caption.
          btnRessurser.Tag = "ChoosePersCatResource";
          btnRessurser.ImageIndex = 0;
          bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnRessurser, BarItemPaintStyle.CaptionGlyph));

          // Add button to toolbar
          barMan.Items.Add(btnRessurser);

        }

      }
      else if (s_dettype == "BUDSJETT_OBJ")
      {
        // Create first button on toolbar
        BarButtonItem btnNew = new BarButtonItem();

        // Set Caption Text
        btnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");

        // Set SuperTip on mouse hover
        SuperToolTip t0 = new SuperToolTip();
        ToolTipTitleItem s0 = new ToolTipTitleItem();
        ToolTipItem s1 = new ToolTipItem();
        s0.Text = cJTApplicationText.GetMenuText("TBMNew");
        s1.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
        t0.Items.Add(s0);
        t0.Items.Add(s1);
        btnNew.SuperTip = t0;

        btnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
        btnNew.Tag = "NewRel";
        AddImage("NewSmall");
        btnNew.ImageIndex = 0;
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNew, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnNew);

        // Create second button on toolbar
        BarButtonItem btnShowOpenRevisions = new BarButtonItem();
        // BUDSJETT_OBJ and PROSJ_BUDVEAS share the ShowHideRevisions Tag. BUDSJETT_OBJ is not in
        // the Delete exclusions, so its bar is New, show revisions and Delete.
        btnShowOpenRevisions.Caption = cJTApplicationText.GetMenuText("TBMShowOpenRevisions");
        btnShowOpenRevisions.PaintStyle = BarItemPaintStyle.CaptionGlyph;
        btnShowOpenRevisions.Tag = "ShowHideRevisions";
        AddImage("ZoomIn");
        // Counting from empty, NewSmall is at 0, so this ZoomIn is at Count - 1 = 1.
        btnShowOpenRevisions.ImageIndex = toolBarImgs.Images.Count - 1;
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnShowOpenRevisions, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnShowOpenRevisions);
      }
      else if (s_dettype == "BUDSJETT_KOST")
      {
        // Create first button on toolbar
        BarButtonItem btnShowOpenRevisions = new BarButtonItem();
        // BUDSJETT_KOST gets only this one button, with no New button, and it is excluded from
        // Delete at the end.
        btnShowOpenRevisions.Caption = cJTApplicationText.GetMenuText("GetBudgetCosts");
        btnShowOpenRevisions.PaintStyle = BarItemPaintStyle.CaptionGlyph;
        btnShowOpenRevisions.Tag = "GetBudgetCosts";
        AddImage("ZoomIn");
        btnShowOpenRevisions.ImageIndex = toolBarImgs.Images.Count - 1;
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnShowOpenRevisions, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnShowOpenRevisions);
      }
      else if (s_dettype == "PROSJ_BUDVEAS")
      {
        // Create first button on toolbar
        BarButtonItem btnShowOpenRevisions = new BarButtonItem();
        // PROSJ_BUDVEAS gets only this ShowHideRevisions button, because the closing Delete block
        // also excludes this type.
        btnShowOpenRevisions.Caption = cJTApplicationText.GetMenuText("TBMShowOpenRevisions");
        btnShowOpenRevisions.PaintStyle = BarItemPaintStyle.CaptionGlyph;
        btnShowOpenRevisions.Tag = "ShowHideRevisions";
        AddImage("ZoomIn");
        btnShowOpenRevisions.ImageIndex = toolBarImgs.Images.Count - 1;
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnShowOpenRevisions, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnShowOpenRevisions);

      }
      else if (s_dettype == "PERSON_JOBB")
      {
        // Create first button on toolbar
        BarButtonItem btnNew = new BarButtonItem();

        // Set Caption Text
        btnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");

        // Set SuperTip on mouse hover
        SuperToolTip t0 = new SuperToolTip();
        ToolTipTitleItem s0 = new ToolTipTitleItem();
        ToolTipItem s1 = new ToolTipItem();
        s0.Text = cJTApplicationText.GetMenuText("TBMNew");
        s1.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
        t0.Items.Add(s0);
        t0.Items.Add(s1);
        btnNew.SuperTip = t0;

        btnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
        btnNew.Tag = "NewRel";
        AddImage("NewSmall");
        btnNew.ImageIndex = 0;
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNew, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnNew);

        // Create second button on toolbar
        BarButtonItem btnRessurser = new BarButtonItem();
        // Like the PERSONELL Resources button, this one adds no image and uses index 0, and it has
        // no tooltip.
        btnRessurser.Caption = cJTApplicationText.GetMenuText("TBMShowResources");
        btnRessurser.PaintStyle = BarItemPaintStyle.CaptionGlyph;
        // PERSON_JOBB is not excluded from Delete, so its bar is New, Resources and Delete.
        btnRessurser.Tag = "NewRel_PersonResource";
        btnRessurser.ImageIndex = 0;
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnRessurser, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnRessurser);

      }
      else if (s_dettype == "VARSEL")
      {
        // Create first button on toolbar
        BarButtonItem btnNew = new BarButtonItem();

        // Set Caption Text
        btnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");

        // Set SuperTip on mouse hover
        SuperToolTip t0 = new SuperToolTip();
        ToolTipTitleItem s0 = new ToolTipTitleItem();
        ToolTipItem s1 = new ToolTipItem();
        s0.Text = cJTApplicationText.GetMenuText("TBMNew");
        // VARSEL differs from the generic New button only in this tooltip body key.
        s1.Text = cJTApplicationText.GetMenuText("ToolTipNewPostAlert");
        t0.Items.Add(s0);
        t0.Items.Add(s1);
        btnNew.SuperTip = t0;

        btnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
        btnNew.Tag = "NewRel";
        AddImage("NewSmall");
        btnNew.ImageIndex = 0;
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNew, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnNew);

      }
      else if (s_dettype == "PRIV_O_U")
      {
        // Create first button on toolbar
        BarButtonItem btnNew = new BarButtonItem();

        // 6.4 Add userAreas to a new user
        btnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");

        // Set SuperTip on mouse hover
        SuperToolTip t0 = new SuperToolTip();
        ToolTipTitleItem s0 = new ToolTipTitleItem();
        ToolTipItem s1 = new ToolTipItem();
        s0.Text = cJTApplicationText.GetMenuText("TBMNew");
        s1.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
        t0.Items.Add(s0);
        t0.Items.Add(s1);
        btnNew.SuperTip = t0;

        btnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
        // Each of the three PRIV_O_ frames has its own NewRel_ Tag (UserAreas, UserAdmAreas,
        // UserBook), while the caption and tooltip keep the generic New texts. The Tag alone tells
        // these New actions apart, and all three frames also get Delete.
        btnNew.Tag = "NewRel_UserAreas";
        AddImage("NewSmall");
        btnNew.ImageIndex = 0;
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNew, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnNew);
      }
      else if (s_dettype == "PRIV_O_ADM")
      {
        // Create first button on toolbar
        BarButtonItem btnNew = new BarButtonItem();

        // 6.5 Add UserAdmAreas to a new user
        btnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");

        // Set SuperTip on mouse hover
        SuperToolTip t0 = new SuperToolTip();
        ToolTipTitleItem s0 = new ToolTipTitleItem();
        ToolTipItem s1 = new ToolTipItem();
        s0.Text = cJTApplicationText.GetMenuText("TBMNew");
        s1.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
        t0.Items.Add(s0);
        t0.Items.Add(s1);
        btnNew.SuperTip = t0;

        btnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
        // This frame differs from PRIV_O_U only in this Tag.
        btnNew.Tag = "NewRel_UserAdmAreas";
        AddImage("NewSmall");
        btnNew.ImageIndex = 0;
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNew, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnNew);
      }
      else if (s_dettype == "PRIV_O_BOK")
      {
        // Create first button on toolbar
        BarButtonItem btnNew = new BarButtonItem();

        // 6.6 Add UserBook to a new user
        btnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");

        // Set SuperTip on mouse hover
        SuperToolTip t0 = new SuperToolTip();
        ToolTipTitleItem s0 = new ToolTipTitleItem();
        ToolTipItem s1 = new ToolTipItem();
        s0.Text = cJTApplicationText.GetMenuText("TBMNew");
        s1.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
        t0.Items.Add(s0);
        t0.Items.Add(s1);
        btnNew.SuperTip = t0;

        btnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
        // This frame differs from PRIV_O_U only in this Tag.
        btnNew.Tag = "NewRel_UserBook";
        AddImage("NewSmall");
        btnNew.ImageIndex = 0;
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNew, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnNew);
      }
      else
      {
        // Types not matched by the chain above fall into this second chain. Its last else gives
        // any type not listed here just the generic NewRel button, and the later blocks may add
        // more buttons.
        if (s_dettype == "KODE_BUD")
        {
          // Create first button on toolbar
          BarButtonItem btnNew = new BarButtonItem();

          // Set Caption Text
          btnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");

          // Set SuperTip on mouse hover
          SuperToolTip t0 = new SuperToolTip();
          ToolTipTitleItem s0 = new ToolTipTitleItem();
          ToolTipItem s1 = new ToolTipItem();
          s0.Text = cJTApplicationText.GetMenuText("TBMNew");
          s1.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
          t0.Items.Add(s0);
          t0.Items.Add(s1);
          btnNew.SuperTip = t0;

          btnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
          btnNew.Tag = "New";
          AddImage("NewSmall");
          btnNew.ImageIndex = 0;
          bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNew, BarItemPaintStyle.CaptionGlyph));

          // Add button to toolbar
          barMan.Items.Add(btnNew);

          // Create second button on toolbar
          BarButtonItem btnLock = new BarButtonItem();
          // The caption comes from TBMLOCK while the tooltip title comes from MLockRev.
          btnLock.Caption = cJTApplicationText.GetMenuText("TBMLOCK");

          // Set SuperTip on mouse hover
          t0 = new SuperToolTip();
          s0 = new ToolTipTitleItem();
          s1 = new ToolTipItem();
          s0.Text = cJTApplicationText.GetMenuText("MLockRev");
          s1.Text = cJTApplicationText.GetMenuText("ToolTipLock");
          t0.Items.Add(s0);
          t0.Items.Add(s1);
          btnLock.SuperTip = t0;

          btnLock.PaintStyle = BarItemPaintStyle.CaptionGlyph;
          btnLock.Tag = "Lock";
          AddImage("LockSmall");
          // Fixed index 1 because LockSmall is the second AddImage call in this branch. KODE_BUD
          // is excluded from the closing Delete block, so its bar is just New and Lock.
          btnLock.ImageIndex = 1;
          bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnLock, BarItemPaintStyle.CaptionGlyph));

          // Add Button to toolbar
          barMan.Items.Add(btnLock);
        }
        else if (s_dettype == "REVISIONS")
        {
          // Create first button on toolbar
          BarButtonItem btnNew = new BarButtonItem();

          // Set Caption Text
          btnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");

          // Set SuperTip on mouse hover
          SuperToolTip t0 = new SuperToolTip();
          ToolTipTitleItem s0 = new ToolTipTitleItem();
          ToolTipItem s1 = new ToolTipItem();
          s0.Text = cJTApplicationText.GetMenuText("TBMNew");
          // Only the tooltip body differs from the generic New button. REVISIONS is not excluded
          // from Delete, so its bar is New and Delete.
          s1.Text = cJTApplicationText.GetMenuText("ToolTipNewRevision");
          t0.Items.Add(s0);
          t0.Items.Add(s1);
          btnNew.SuperTip = t0;

          btnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
          btnNew.Tag = "NewRel";
          AddImage("NewSmall");
          btnNew.ImageIndex = 0;
          bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNew, BarItemPaintStyle.CaptionGlyph));

          // Add button to toolbar
          barMan.Items.Add(btnNew);
        }
        else if (s_dettype == "SKJEMA_BTN")
        {
          // Create first button on toolbar
          BarButtonItem btnNew = new BarButtonItem();

          // Set Caption Text
          btnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");

          // Set SuperTip on mouse hover
          SuperToolTip t0 = new SuperToolTip();
          ToolTipTitleItem s0 = new ToolTipTitleItem();
          ToolTipItem s1 = new ToolTipItem();
          s0.Text = cJTApplicationText.GetMenuText("TBMNew");
          s1.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
          t0.Items.Add(s0);
          t0.Items.Add(s1);
          btnNew.SuperTip = t0;

          btnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
          btnNew.Tag = "NewRel";
          AddImage("NewSmall");
          btnNew.ImageIndex = 0;
          bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNew, BarItemPaintStyle.CaptionGlyph));

          // Add button to toolbar
          barMan.Items.Add(btnNew);

          // Create Details AddIn button
          BarButtonItem btnAddInDetails = new BarButtonItem();
          // The same ShowObject Tag as elsewhere, with captions from ADJButtons and ADJButtons2.
          // SKJEMA_BTN ends with New, this button and Delete.
          btnAddInDetails.Tag = "ShowObject";
          AddImage("ZoomIn");
          btnAddInDetails.ImageIndex = toolBarImgs.Images.Count - 1;
          btnAddInDetails.Caption = cJTApplicationText.GetMenuText("ADJButtons");
          btnAddInDetails.Hint = cJTApplicationText.GetMenuText("ADJButtons2");
          bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnAddInDetails, BarItemPaintStyle.CaptionGlyph));

          // Add button to toolbar
          barMan.Items.Add(btnAddInDetails);
        }
        else if (s_dettype == "IMP_GRID")
        {
        }
        else if (s_dettype == "KVITTSKJ")
        {
          // KVITTSKJ puts ShowObject before its New button, and that New uses its own Tag,
          // NyttKvittSkjema. The empty IMP_GRID branch above adds nothing, and IMP_GRID is also
          // excluded from Delete, so its toolbar stays empty.
          BarButtonItem btnAddInDetails = new BarButtonItem();
          btnAddInDetails.Tag = "ShowObject";
          AddImage("ZoomIn");
          btnAddInDetails.ImageIndex = toolBarImgs.Images.Count - 1;
          btnAddInDetails.Caption = cJTApplicationText.GetMenuText("ShowKvittskjema");
          bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnAddInDetails, BarItemPaintStyle.CaptionGlyph));

          // Add button to toolbar
          barMan.Items.Add(btnAddInDetails);

          BarButtonItem btnNy = new BarButtonItem();
          btnNy.Caption = cJTApplicationText.GetMenuText("TBMNew");
          btnNy.PaintStyle = BarItemPaintStyle.CaptionGlyph;
          btnNy.Tag = "NyttKvittSkjema";
          AddImage("NewSmall");
          // Both KVITTSKJ buttons use Count - 1, so each gets the image it just added: counting
          // from empty, ZoomIn is at 0 and NewSmall at 1.
          btnNy.ImageIndex = toolBarImgs.Images.Count - 1;
          bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNy, BarItemPaintStyle.CaptionGlyph));

          // Add button to toolbar
          barMan.Items.Add(btnNy);
        }
        else if (s_dettype == "RCM_VEDLTILT_LAY")
        {
          // Create first button on toolbar
          BarButtonItem btnNew = new BarButtonItem();

          // Set Caption Text
          btnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");

          // Set SuperTip on mouse hover
          SuperToolTip t0 = new SuperToolTip();
          ToolTipTitleItem s0 = new ToolTipTitleItem();
          ToolTipItem s1 = new ToolTipItem();
          s0.Text = cJTApplicationText.GetMenuText("TBMNew");
          s1.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
          t0.Items.Add(s0);
          t0.Items.Add(s1);
          btnNew.SuperTip = t0;

          btnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
          btnNew.Tag = "NewRel";
          AddImage("NewSmall");
          btnNew.ImageIndex = 0;
          bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNew, BarItemPaintStyle.CaptionGlyph));

          // Add button to toolbar
          barMan.Items.Add(btnNew);

          // Create the second button for RCM
          BarButtonItem btnPackOneJob = new BarButtonItem();
          btnPackOneJob.Caption = cJTApplicationText.GetMenuText("TBMNewJSFromRCM");
          btnPackOneJob.PaintStyle = BarItemPaintStyle.CaptionGlyph;
          // RCM_PackOneJob and the RCM_RelateToJob button below carry the two RCM actions; neither
          // has a SuperTip or Hint.
          btnPackOneJob.Tag = "RCM_PackOneJob";
          AddImage("Planlagt");
          btnPackOneJob.ImageIndex = 0;
          bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnPackOneJob, BarItemPaintStyle.CaptionGlyph));

          // Add button to toolbar
          barMan.Items.Add(btnPackOneJob);

          // Create the third button for RCM
          BarButtonItem btnRelate = new BarButtonItem();
          btnRelate.Caption = cJTApplicationText.GetMenuText("TBMRelateJSFromRCM");
          btnRelate.PaintStyle = BarItemPaintStyle.CaptionGlyph;
          btnRelate.Tag = "RCM_RelateToJob";
          AddImage("Planlagt");
          btnRelate.ImageIndex = 0;
          bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnRelate, BarItemPaintStyle.CaptionGlyph));

          // Add button to toolbar
          barMan.Items.Add(btnRelate);

        }
        else if (s_dettype == "KODE_TA")
        {
          // Create first button on toolbar
          if (cStartData.CheckUpdatePriv("arkiv"))
          {
            // New appears only with update privilege on "arkiv". Without it the branch may add
            // nothing, or only Delete.
            BarButtonItem btnNew = new BarButtonItem();

            // Set Caption Text
            btnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");

            // Set SuperTip on mouse hover
            SuperToolTip t0 = new SuperToolTip();
            ToolTipTitleItem s0 = new ToolTipTitleItem();
            ToolTipItem s1 = new ToolTipItem();
            s0.Text = cJTApplicationText.GetMenuText("TBMNew");
            s1.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
            t0.Items.Add(s0);
            t0.Items.Add(s1);
            btnNew.SuperTip = t0;

            btnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            btnNew.Tag = "NewRel";
            AddImage("NewSmall");
            btnNew.ImageIndex = 0;
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNew, BarItemPaintStyle.CaptionGlyph));

            // Add button to toolbar
            barMan.Items.Add(btnNew);
          }
          // KODE_TA is excluded from the closing Delete block, so this privilege-gated button is
          // its only Delete. For example, update privilege without delete privilege gives a bar
          // with only New, and neither privilege gives an empty bar.
          if (cStartData.CheckDeletePriv("arkiv"))
          {
            // Create Delete button
            BarButtonItem btnAddInDetails = new BarButtonItem();
            btnAddInDetails.Tag = "Delete";
            AddImage("DeleteSmall");
            // Count - 1 is needed here because NewSmall may or may not have been added, depending
            // on the update privilege.
            btnAddInDetails.ImageIndex = toolBarImgs.Images.Count - 1;
            btnAddInDetails.Caption = cJTApplicationText.GetMenuText("TBMDelete");
            btnAddInDetails.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnAddInDetails, BarItemPaintStyle.CaptionGlyph));

            // Add button to toolbar
            barMan.Items.Add(btnAddInDetails);

          }

        }
        else if (s_dettype == "KODE_PROSJ")
        {
          // Create first button on toolbar
          BarButtonItem btnNew = new BarButtonItem();

          // Set Caption Text
          btnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");

          // Set SuperTip on mouse hover
          SuperToolTip t0 = new SuperToolTip();
          ToolTipTitleItem s0 = new ToolTipTitleItem();
          ToolTipItem s1 = new ToolTipItem();
          s0.Text = cJTApplicationText.GetMenuText("TBMNew");
          s1.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
          t0.Items.Add(s0);
          t0.Items.Add(s1);
          btnNew.SuperTip = t0;

          btnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
          btnNew.Tag = "NewRel";
          AddImage("NewSmall");
          btnNew.ImageIndex = 0;
          bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNew, BarItemPaintStyle.CaptionGlyph));

          // Add button to toolbar
          barMan.Items.Add(btnNew);

          // NIS/Oko-integrasjon
          if (cStartData.NISOko)
          {
            // Under NISOko the project New button is disabled, a NISOko fetch button is added, and
            // the closing Delete block leaves out Delete for KODE_PROSJ.
            btnNew.Enabled = false;

            BarButtonItem btnFetchExt = new BarButtonItem();
            btnFetchExt.Tag = "Fetch_ProjectsNISOko";
            AddImage("LinkSmall");
            // Counting from empty, NewSmall is at 0, so this LinkSmall is at Count - 1 = 1.
            btnFetchExt.ImageIndex = toolBarImgs.Images.Count - 1;
            btnFetchExt.Caption = cJTApplicationText.GetMenuText("TBMExternal");
            btnFetchExt.Hint = cJTApplicationText.GetMenuText("ToolTipExternal");
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnFetchExt, BarItemPaintStyle.CaptionGlyph));

            // Add button to toolbar
            barMan.Items.Add(btnFetchExt);

          }
        }
        else if ((s_dettype == "FEEDBACK_JS") || (s_dettype == "JTPARAMETERS"))
        {
        }
        else
        {
          // Every type not listed in either chain gets this button, including KODE_TELL, ARTIKLER
          // and RCM_JS, whose extra buttons are added after this chain. FEEDBACK_JS and
          // JTPARAMETERS skip it through the empty branch above, but they still get Delete.
          BarButtonItem btnNew = new BarButtonItem();

          // Set Caption Text
          btnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");

          // Set SuperTip on mouse hover
          SuperToolTip t0 = new SuperToolTip();
          ToolTipTitleItem s0 = new ToolTipTitleItem();
          ToolTipItem s1 = new ToolTipItem();
          s0.Text = cJTApplicationText.GetMenuText("TBMNew");
          s1.Text = cJTApplicationText.GetMenuText("ToolTipNewPost");
          t0.Items.Add(s0);
          t0.Items.Add(s1);
          btnNew.SuperTip = t0;

          btnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
          btnNew.Tag = "NewRel";
          AddImage("NewSmall");
          btnNew.ImageIndex = 0;
          bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNew, BarItemPaintStyle.CaptionGlyph));

          // Add button to toolbar
          barMan.Items.Add(btnNew);
        }
      }


      // A button for going into lookup mode
      if (s_dettype == "KODE_TELL")
      {
        // Create LOV button
        BarButtonItem btnLOV = new BarButtonItem();
        // KODE_TELL reaches this after the default New button, so its bar is New, LOV and Delete;
        // counting from empty, LOV is at image index 1.
        btnLOV.Tag = "LOV";
        AddImage("LOV");
        btnLOV.ImageIndex = toolBarImgs.Images.Count - 1;
        btnLOV.Caption = cJTApplicationText.GetMenuText("TBMLOV");
        btnLOV.Hint = cJTApplicationText.GetMenuText("ToolTipLOV");
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnLOV, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnLOV);

      }

      // A button for relateOrderAndInvoice
      if (s_dettype == "KONTELEM" && cStartData.GetJTParameter("RelateOrderToInvoice") != "No")
      {


        // Create Details AddIn button
        BarButtonItem btnAddOrder = new BarButtonItem();
        // Shown unless the RelateOrderToInvoice parameter equals "No" exactly. The C# string
        // comparison is ordinal and case-sensitive, so "no" or an empty string still shows these
        // three buttons. They come after the ADDKONTELEM New button and before Delete.
        btnAddOrder.Tag = "AddOrderLines";
        AddImage("LOV");
        // The LOV image is added again for this button, and Count - 1 picks up that new copy.
        btnAddOrder.ImageIndex = toolBarImgs.Images.Count - 1;
        btnAddOrder.Caption = cJTApplicationText.GetMenuText("ADDORDERLINES");
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnAddOrder, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnAddOrder);

        // Create Details AddIn button
        BarButtonItem btnAddExtraLine = new BarButtonItem();
        // The AddExtraLine button gets its own NewSmall image through Count - 1 rather than
        // reusing index 0.
        btnAddExtraLine.Tag = "AddExtraLine";
        AddImage("NewSmall");
        btnAddExtraLine.ImageIndex = toolBarImgs.Images.Count - 1;
        btnAddExtraLine.Caption = cJTApplicationText.GetMenuText("ADDEXTRALINE");
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnAddExtraLine, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnAddExtraLine);

        // Create Details AddIn button
        BarButtonItem btnAddInDetails = new BarButtonItem();
        // ShowOrder is a Tag of its own, separate from the ShowObject used by other frames,
        // although the image is the same ZoomIn.
        btnAddInDetails.Tag = "ShowOrder";
        AddImage("ZoomIn");
        btnAddInDetails.ImageIndex = toolBarImgs.Images.Count - 1;
        btnAddInDetails.Caption = cJTApplicationText.GetMenuText("ShowOrder");
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnAddInDetails, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnAddInDetails);
      }

      // A button for showing the article
      if (s_dettype == "ARTIKLER")
      {
        // Create Details AddIn button
        BarButtonItem btnArticle = new BarButtonItem();
        // ARTIKLER gets the shared ShowObject Tag with an article caption and hint; its bar ends
        // up as New, this button and Delete.
        btnArticle.Tag = "ShowObject";
        AddImage("ZoomIn");
        btnArticle.ImageIndex = toolBarImgs.Images.Count - 1;
        btnArticle.Caption = cJTApplicationText.GetMenuText("TBMShowArticle");
        btnArticle.Hint = cJTApplicationText.GetMenuText("ToolTipShowArticle");
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnArticle, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnArticle);
      }

      // RCM_JS also uses ShowObject, here with an analysis caption and no hint. Because the types
      // tested in these trailing blocks are all different, at most one of them adds buttons.
      if (s_dettype == "RCM_JS")
      {
        // Create Details AddIn button
        BarButtonItem btnArticle = new BarButtonItem();
        btnArticle.Tag = "ShowObject";
        AddImage("ZoomIn");
        btnArticle.ImageIndex = toolBarImgs.Images.Count - 1;
        btnArticle.Caption = cJTApplicationText.GetMenuText("TBMShowAnalysis");
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnArticle, BarItemPaintStyle.CaptionGlyph));

        // Add button to toolbar
        barMan.Items.Add(btnArticle);
      }

      // Delete is added unless the type is one of the five listed here, or KODE_PERS or KODE_PROSJ
      // while NISOko is on. For example, KODE_PERS with NISOko passes this test, but the next
      // condition is false or false, which is false, so no Delete is added; KODE_PROSJ with NISOko
      // passes the first inner test and fails the second.
      if (s_dettype != "KODE_BUD"
        && s_dettype != "PROSJ_BUDVEAS"
        && s_dettype != "BUDSJETT_KOST"
        && s_dettype != "IMP_GRID"
        && s_dettype != "KODE_TA")
      {
        // NIS/Oko-integrasjon er ferdig med aa slette personer
        if (s_dettype != "KODE_PERS" || !cStartData.NISOko)
        {
          // NIS/Oko-integrasjon er ferdig med aa slette prosjekter
          if (s_dettype != "KODE_PROSJ" || !cStartData.NISOko)
          {
            // Create delete button on toolbar
            BarButtonItem btnDelete = new BarButtonItem();
            // The same "Delete" Tag as the privilege-gated KODE_TA button, which that type gets
            // instead of this one.
            btnDelete.Tag = "Delete";
            AddImage("DeleteSmall");
            btnDelete.ImageIndex = toolBarImgs.Images.Count - 1;
            btnDelete.Caption = cJTApplicationText.GetMenuText("TBMDelete");
            btnDelete.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnDelete, BarItemPaintStyle.CaptionGlyph));

            // -- Add button to toolbar
            barMan.Items.Add(btnDelete);
          }
        }
      }


    }
  }
}
