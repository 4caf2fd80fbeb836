/*
 * Builds the specialised toolbars for the tool strip control: request and order relations, SJA,
 * job relations, read-only forms, equipment relations, defect or nonconformance relations and a
 * rich-text editor. Each builder creates DevExpress bar items, takes captions and hints from
 * cJTApplicationText.GetMenuText, stores a fixed action string in Tag, and may call AddImage to
 * register a glyph before setting ImageIndex. Every item is linked into the shared bar through
 * LinksPersistInfo and registered in the shared barMan.Items, so the order of the Add calls sets
 * the order of the buttons. No builder clears the bar first, so calling one twice adds a second
 * set of items.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraCharts;


using JTLib;


namespace SeldaNex
{
	public partial class cJTDevExToolStrip : DevExpress.XtraEditors.XtraUserControl
	{

		// internal method that are called from the parent form
		#region Internal methods
		
	private void BuildBestRelToolBar(string s_cat)
	//Denne metode kaldes fra den overliggende formular for at opbygge en specialiseret værktøjslinie til relationsoversigten i afsnittet Værkstedsbestilling på generelle beslutning.
	{
		//Toolbar buttons for job-relations
		//Ny---------

		//ny - i forhold til Anmodning

		if (s_cat == "ANMODNREL" || s_cat == "BESTORDERREL" || s_cat == "BESTORDERLINJER_LAY" || s_cat == "ANMODNLINJER_LAY")
		{
			// The New button and the Delete button below are added for four categories: ANMODNREL,
			// BESTORDERREL, BESTORDERLINJER_LAY and ANMODNLINJER_LAY. ANMODNLINJER2_LAY is not
			// among them, so that category gets only the MoveToBestOrder button.
			BarButtonItem btItemNew = new BarButtonItem();
			btItemNew.Caption = cJTApplicationText.GetMenuText("TBMNew");
            btItemNew.Hint = cJTApplicationText.GetMenuText("ToolTipNew");
			btItemNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            btItemNew.Tag = "NewRel";
			AddImage("NewSmall");
			// ImageIndex is the fixed value 0 rather than the index of the NewSmall image just
			// added, so the glyph shown is whatever image is first in toolBarImgs.
			btItemNew.ImageIndex = 0;
			// The item goes into both bar.LinksPersistInfo and barMan.Items; the bar link places
			// it on the toolbar, and the manager entry registers the item with the bar manager.
			bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemNew, BarItemPaintStyle.CaptionGlyph));
			barMan.Items.Add(btItemNew);
            //Delete
            BarButtonItem btItemDelete = new BarButtonItem();
            btItemDelete.Tag = "Delete";
            AddImage("DeleteSmall");
            // Read as Count - 1 straight after AddImage("DeleteSmall"), so the index points at the
            // last image in toolBarImgs at this moment; moving this line before AddImage would
            // point at the previous image.
            btItemDelete.ImageIndex = toolBarImgs.Images.Count - 1;
            btItemDelete.Caption = cJTApplicationText.GetMenuText("TBMDelete");
            btItemDelete.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost"); //"Slet valgt post";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemDelete, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(btItemDelete);
        }

		//Her kommer "GenBestOrder" - og den skal kun komme på ved "ANMODNLINJER"
		if (s_cat == "ANMODNREL")
		{
			// Only ANMODNREL reaches this branch, so that category ends with three buttons in the
			// order New, Delete, GenBestOrder.
			BarButtonItem btItemGenBestOrder = new BarButtonItem();
			btItemGenBestOrder.Caption = cJTApplicationText.GetMenuText("TBMGenBestOrder");
			btItemGenBestOrder.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			btItemGenBestOrder.Tag = "GenBestOrder";
			AddImage("NewSmall");
			btItemGenBestOrder.ImageIndex = 0;
			bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemGenBestOrder, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(btItemGenBestOrder);
		}
		else if (s_cat == "BESTORDERREL")
		{
		}
		else if (s_cat == "ANMODNLINJER2_LAY")
		{
			// This button gets only a Tag, a caption and a bar link; no image or item paint style
			// is set, so it appears with the PaintStyle value passed in the LinkPersistInfo.
			BarButtonItem btItemGenBO = new BarButtonItem();
			btItemGenBO.Tag = "MoveToBestOrder";
            btItemGenBO.Caption = cJTApplicationText.GetMenuText("TBMMoveToBOrder");
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemGenBO, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(btItemGenBO);
        }
		else if (s_cat == "BESTORDERLINJER_LAY")
		{
            if (cStartData.CheckModule("ANMODNING"))
            {
            }
        }

        
		// This check is separate from the else-if chain above, so BESTORDERLINJER_LAY and
		// ANMODNLINJER_LAY each end with New, Delete and AddArticle. Any category not named in
		// this method produces no buttons.
		if (s_cat == "BESTORDERLINJER_LAY" || s_cat == "ANMODNLINJER_LAY") 
		{
			BarButtonItem btItemAddArticle = new BarButtonItem();
			btItemAddArticle.Caption = cJTApplicationText.GetMenuText("AddArticle");
			btItemAddArticle.Hint = cJTApplicationText.GetMenuText("ToolTipNew");
			btItemAddArticle.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			btItemAddArticle.Tag = "AddArticle";
			// No AddImage call comes before this line; ImageIndex 0 reuses the first image in
			// toolBarImgs.
			btItemAddArticle.ImageIndex = 0;
			bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemAddArticle, BarItemPaintStyle.CaptionGlyph));
			barMan.Items.Add(btItemAddArticle);
		}
	}

	/// <summary>
	/// Adds two buttons, SetToNo then FetchSJAConf, only when s_cat is SJA_J_LAY or SJA_JS_LAY; for
	/// any other value, including null, the bar is left unchanged.
	/// </summary>
	private void BuildSJAToolBar(string s_cat)
	//Denne metode kaldes fra den overliggende formular for at opbygge en specialiseret værktøjslinie til SJA
	{
		if (s_cat == "SJA_J_LAY" || s_cat == "SJA_JS_LAY")
		{
			 BarButtonItem btItemSetToNo = new BarButtonItem();
				btItemSetToNo.Caption = cJTApplicationText.GetMenuText("TBMSetToNo");
				btItemSetToNo.PaintStyle = BarItemPaintStyle.CaptionGlyph;
				btItemSetToNo.Tag = "SetToNo";
				AddImage("Execute");
				// Count - 1 picks the Execute image that AddImage just registered.
				btItemSetToNo.ImageIndex = toolBarImgs.Images.Count - 1;
				bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemSetToNo, BarItemPaintStyle.CaptionGlyph));
				barMan.Items.Add(btItemSetToNo);
		}
		// Same condition as the block above, so both buttons always appear together and in this
		// order.
		if (s_cat == "SJA_J_LAY" || s_cat == "SJA_JS_LAY")
		{
			BarButtonItem btItemHentSJAAnbef = new BarButtonItem();
			btItemHentSJAAnbef.Tag = "FetchSJAConf";
			btItemHentSJAAnbef.Caption = cJTApplicationText.GetMenuText("TBMFetchSJA");
			AddImage("NewSmall");
			btItemHentSJAAnbef.ImageIndex = toolBarImgs.Images.Count - 1;
			bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemHentSJAAnbef, BarItemPaintStyle.CaptionGlyph));
			barMan.Items.Add(btItemHentSJAAnbef);
		}
	}

	/// <summary>
	/// Builds a fixed three-button bar for job relations: NewRel_RelJob, DeleteLink and
	/// CreateNewJobAndRelation, in that order.
	/// </summary>
	private void BuildRelJobToolBar()
	//Denne metode kaldes fra den overliggende formular for at opbygge en specialiseret værktøjslinie til RelJob funktionen.
	{
		BarButtonItem btItemNew = new BarButtonItem();
		btItemNew.Caption = cJTApplicationText.GetMenuText("MCreateJobRelation");
		btItemNew.Hint = cJTApplicationText.GetMenuText("ToolTipNewRelJob");
		btItemNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
		btItemNew.Tag = "NewRel_RelJob";
		AddImage("NewSmall");
		btItemNew.ImageIndex = 0;
		bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemNew, BarItemPaintStyle.CaptionGlyph));
		barMan.Items.Add(btItemNew);
        
        //Delete
		BarButtonItem btItemDelete = new BarButtonItem();
		// The Tag here is DeleteLink, not the Delete value used by the other builders, so the two
		// delete actions carry different identifiers.
		btItemDelete.Tag = "DeleteLink";
		AddImage("DeleteSmall");
		btItemDelete.ImageIndex = toolBarImgs.Images.Count - 1;
        btItemDelete.Caption = cJTApplicationText.GetMenuText("MRemoveRelation");
        btItemDelete.Hint = cJTApplicationText.GetMenuText("ToolTipRemoveRelation");
		bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemDelete, BarItemPaintStyle.CaptionGlyph));
		barMan.Items.Add(btItemDelete);

		BarButtonItem btItemCreateJobAndRelation = new BarButtonItem();
		btItemCreateJobAndRelation.Tag = "CreateNewJobAndRelation";
        // No AddImage precedes this button, so index 0 gives it the same first image in
        // toolBarImgs as the New button.
        btItemCreateJobAndRelation.ImageIndex = 0;
        btItemCreateJobAndRelation.Caption = cJTApplicationText.GetMenuText("CreateNewJobAndRelation");
        btItemCreateJobAndRelation.Hint = cJTApplicationText.GetMenuText("CreateNewJobAndRelation");
        bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemCreateJobAndRelation, BarItemPaintStyle.CaptionGlyph));
        barMan.Items.Add(btItemCreateJobAndRelation);
	}
	
	/// <summary>
	/// Adds a single Get button for details, and nothing for creating, undoing or saving.
	/// </summary>
	private void BuildReadOnlyToolBar()
	//Denne metode kaldes fra den overliggende formular for at opbygge en specialiseret værktøjslinie til formularer med NEW-Undo-Save 
	//knappkombinationen fjernet.
	{
		BarButtonItem btItemGet = new BarButtonItem();
		btItemGet.Tag = "Get";
		AddImage("ZoomIn");
		// Count - 1 selects the ZoomIn image registered just before.
		btItemGet.ImageIndex = toolBarImgs.Images.Count - 1;
		btItemGet.Caption = cJTApplicationText.GetMenuText("MSearch_ShowDetails"); //"Vis detailoplysninger";
		bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemGet, BarItemPaintStyle.CaptionGlyph));
		barMan.Items.Add(btItemGet);
    }

	/// <summary>
	/// Builds three buttons for equipment relations: NewRel_Eie, Delete and GetRelEie.
	/// </summary>
	private void BuildEiendomToolBar()
	//Denne metode kaldes fra den overliggende formular for at opbygge en specialiseret værktøjslinie til funktionen "Equipment-Generell relation".
	{
		BarButtonItem btItemNew = new BarButtonItem();
			btItemNew.Caption = cJTApplicationText.GetMenuText("TBMNew"); //"Opret ny"
			btItemNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			btItemNew.Tag = "NewRel_Eie";
			AddImage("NewSmall");
			btItemNew.Hint = cJTApplicationText.GetMenuText("ToolTipNewRelation"); //"Opret ny relation"
			// ImageIndex 0 is used rather than the index of the NewSmall image just added.
			btItemNew.ImageIndex = 0;
			bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemNew, BarItemPaintStyle.CaptionGlyph));
			barMan.Items.Add(btItemNew);

        //Delete
		BarButtonItem btItemDelete = new BarButtonItem();
		btItemDelete.Tag = "Delete";
		AddImage("DeleteSmall");
		btItemDelete.ImageIndex = toolBarImgs.Images.Count - 1;
        btItemDelete.Caption = cJTApplicationText.GetMenuText("MRemoveRelation");
        btItemDelete.Hint = cJTApplicationText.GetMenuText("ToolTipRemoveRelGenerell");
		bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemDelete, BarItemPaintStyle.CaptionGlyph));
		barMan.Items.Add(btItemDelete);

		BarButtonItem btItemGet = new BarButtonItem();
		// GetRelEie differs from the Get tag used in BuildReadOnlyToolBar, so the two detail
		// buttons carry separate action strings.
		btItemGet.Tag = "GetRelEie";
		AddImage("ZoomIn");
		btItemGet.ImageIndex = toolBarImgs.Images.Count - 1;
		btItemGet.Caption = cJTApplicationText.GetMenuText("MSearch_ShowDetails"); //"Vis detailoplysninger";
		btItemGet.Hint = cJTApplicationText.GetMenuText("ToolTipShowRelation"); //"Vis Relation";
		bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemGet, BarItemPaintStyle.CaptionGlyph));
		barMan.Items.Add(btItemGet);
	}

	/// <summary>
	/// b_def chooses between the defect set and a reduced set; the NewRel_DefectCA or NewRel_NCCA
	/// Tag also depends on it. Traced example: with b_def true, CustomerID not "1083" and module
	/// JOBBESTILLING active, six buttons are added: NewRel_DefectJob, NewRel_DefectCA,
	/// NewRel_RelateJobToDefect, NewRel_DefectJobOrder, NewRel_DefectCAOrder, Delete. With b_def
	/// false and CustomerID "1083", only Delete is added.
	/// </summary>
	private void BuildDefectToolBar(bool b_def)
	//Denne metode kaldes fra den overliggende formular for at opbygge en specialiseret værktøjslinie til relationsoversigten i afsnittet Jobanmeldelse i Produktionsjournalen.
	{
		if (b_def)
		{
			BarButtonItem btItemNewDefectJob = new BarButtonItem();
			btItemNewDefectJob.Caption = cJTApplicationText.GetMenuText("MCreateDefJob");
            // The SuperToolTip holds two parts: a title item with the TBMNew text and a body item
            // with the button-specific text.
            SuperToolTip sGenerateOrderTip = new SuperToolTip();
            ToolTipTitleItem tiGenerate = new ToolTipTitleItem();
            ToolTipItem tipGenerate = new ToolTipItem();
            tiGenerate.Text = cJTApplicationText.GetMenuText("TBMNew");
            tipGenerate.Text = cJTApplicationText.GetMenuText("ToolTipNewDefJob");
            sGenerateOrderTip.Items.Add(tiGenerate);
            sGenerateOrderTip.Items.Add(tipGenerate);
            btItemNewDefectJob.SuperTip = sGenerateOrderTip;
            btItemNewDefectJob.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			btItemNewDefectJob.Tag = "NewRel_DefectJob";
			AddImage("NewSmall");
			btItemNewDefectJob.ImageIndex = 0;
			bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemNewDefectJob, BarItemPaintStyle.CaptionGlyph));
			barMan.Items.Add(btItemNewDefectJob);
            // Setting the local to null does not take the item off the bar; bar and barMan still
            // reference it.
            btItemNewDefectJob = null;
		}
	    // The comparison is against the literal string "1083"; for that CustomerID no
	    // corrective-action button is added, whatever b_def is.
	    if (cStartData.CustomerID != "1083")
        {
            BarButtonItem btItemNewCA = new BarButtonItem();
            btItemNewCA.Caption = cJTApplicationText.GetMenuText("MCreateCA");
            SuperToolTip sGenerateTip = new SuperToolTip();
            ToolTipTitleItem tiGenerate = new ToolTipTitleItem();
            ToolTipItem tipGenerate = new ToolTipItem();
            tiGenerate.Text = cJTApplicationText.GetMenuText("TBMNew");
            tipGenerate.Text = cJTApplicationText.GetMenuText("ToolTipNewCA");
            sGenerateTip.Items.Add(tiGenerate);
            sGenerateTip.Items.Add(tipGenerate);
            btItemNewCA.SuperTip = sGenerateTip;
            btItemNewCA.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            // The same button carries different Tags: NewRel_DefectCA when b_def is true,
            // NewRel_NCCA otherwise.
            if (b_def)
            {
                btItemNewCA.Tag = "NewRel_DefectCA";
            }
            else
            {
                btItemNewCA.Tag = "NewRel_NCCA";
            }
            AddImage("NewSmall");
            btItemNewCA.ImageIndex = 0;
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemNewCA, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(btItemNewCA);
        }

        // This second b_def check comes after the corrective-action button, so when b_def is true
        // that button sits between the DefectJob button and this one.
        if (b_def)
		{
            // New Job
			BarButtonItem btItemNewCopyDefJob = new BarButtonItem();
			btItemNewCopyDefJob.Caption = cJTApplicationText.GetMenuText("MCreateDefJobRel");
			btItemNewCopyDefJob.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            SuperToolTip sGenerateTip = new SuperToolTip();
            ToolTipTitleItem tiGenerate = new ToolTipTitleItem();
            ToolTipItem tipGenerate = new ToolTipItem();
            tiGenerate.Text = cJTApplicationText.GetMenuText("TBMNew");
            tipGenerate.Text = cJTApplicationText.GetMenuText("ToolTipNewRelExistingJob");
            sGenerateTip.Items.Add(tiGenerate);
            sGenerateTip.Items.Add(tipGenerate);
            btItemNewCopyDefJob.SuperTip = sGenerateTip;
            btItemNewCopyDefJob.Tag = "NewRel_RelateJobToDefect";
			AddImage("NewSmall");
			btItemNewCopyDefJob.ImageIndex = 0;
			bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemNewCopyDefJob, BarItemPaintStyle.CaptionGlyph));
			barMan.Items.Add(btItemNewCopyDefJob);
            btItemNewCopyDefJob = null;
            // The two order buttons are added only when both b_def is true and
            // CheckModule("JOBBESTILLING") returns true.
            if (cStartData.CheckModule("JOBBESTILLING"))
            {
                BarButtonItem btItemNewDefectJobOrder = new BarButtonItem();
                btItemNewDefectJobOrder.Caption = cJTApplicationText.GetMenuText("MCreateDefJobOrder");
                btItemNewDefectJobOrder.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                // The tooltip variables are reused, but a new SuperToolTip and new items are
                // created each time, so no two buttons share a tooltip object.
                sGenerateTip = new SuperToolTip();
                tiGenerate = new ToolTipTitleItem();
                tipGenerate = new ToolTipItem();
                tiGenerate.Text = cJTApplicationText.GetMenuText("TBMNew");
                tipGenerate.Text = cJTApplicationText.GetMenuText("ToolTipNewOrderDefectjob");
                sGenerateTip.Items.Add(tiGenerate);
                sGenerateTip.Items.Add(tipGenerate);
                btItemNewDefectJobOrder.SuperTip = sGenerateTip;
                btItemNewDefectJobOrder.Tag = "NewRel_DefectJobOrder";
                AddImage("NewSmall");
                btItemNewDefectJobOrder.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemNewDefectJobOrder, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(btItemNewDefectJobOrder);
                btItemNewDefectJobOrder = null;

                // This is the last button inside the module check; without the module the sequence
                // goes straight from RelateJobToDefect to Delete.
                BarButtonItem btItemNewDefectCAOrder = new BarButtonItem();
                btItemNewDefectCAOrder.Caption = cJTApplicationText.GetMenuText("MCreateDefCorrAction");
                btItemNewDefectCAOrder.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                sGenerateTip = new SuperToolTip();
                tiGenerate = new ToolTipTitleItem();
                tipGenerate = new ToolTipItem();
                tiGenerate.Text = cJTApplicationText.GetMenuText("TBMNew");
                tipGenerate.Text = cJTApplicationText.GetMenuText("ToolTipNewOrderCorraction");
                sGenerateTip.Items.Add(tiGenerate);
                sGenerateTip.Items.Add(tipGenerate);
                btItemNewDefectCAOrder.SuperTip = sGenerateTip;
                btItemNewDefectCAOrder.Tag = "NewRel_DefectCAOrder";
                AddImage("NewSmall");
                btItemNewDefectCAOrder.ImageIndex = 0;
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemNewDefectCAOrder, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(btItemNewDefectCAOrder);
                btItemNewDefectCAOrder = null;
            }
        }

        //Delete
		BarButtonItem btItemDelete = new BarButtonItem();
		// Delete is added in every case, for either b_def value.
		btItemDelete.Tag = "Delete";
		AddImage("DeleteSmall");
		btItemDelete.ImageIndex = toolBarImgs.Images.Count - 1;
        btItemDelete.Caption = cJTApplicationText.GetMenuText("TBMDelete");
        btItemDelete.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost"); //"Slet valgt post";
		bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemDelete, BarItemPaintStyle.CaptionGlyph));
        // The permission check only disables the button; it is still linked and registered, so it
        // stays visible.
        if (!cStartData.CheckDeletePriv("JOBORDRE"))
        {
            btItemDelete.Enabled = false;
        }
        barMan.Items.Add(btItemDelete);

	}

	/// <summary>
	/// Builds the rich-text formatting bar in this order: Bold, Italic, TextColor, the font name
	/// combo, the font size combo, LOV and SpellCheck.
	/// </summary>
	private void BuildRTFToolBar()
	//Denne metode kaldes fra den overliggende formular for at opbygge en specialiseret værktøjslinie til RichTextfunktionen i højersiden på formularen "Eiendom" 
	//(Udstyrskartotek-Udstyr-Opret-Eiendom-Generelt) samt på formularen "Notat"
	//(i menupunktet Værkstedsbestilling-Opret-Anmodning-Anmodning i menuen Note - og Værkstedsbestilling-Opret-Præventiv-Opret værkstedsbestilling på præventiv job i menuen Note)
	{
		BarButtonItem btItemBold = new BarButtonItem ();
		btItemBold.Caption = string.Empty;
		// With CaptionInMenu and an empty caption, the bar link shows the image and no text.
		btItemBold.PaintStyle = BarItemPaintStyle.CaptionInMenu;
		AddImage ("Bold");
		// The fixed indices 0, 1 and 2 used for Bold, Italic and TextColor match those images only
		// if these three AddImage calls fill the first three slots of toolBarImgs.
		btItemBold.ImageIndex = 0;
		btItemBold.Tag = "Bold";
		bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemBold, BarItemPaintStyle.CaptionInMenu));
		barMan.Items.Add(btItemBold);

		BarButtonItem btItemItalic = new BarButtonItem();
		btItemItalic.Caption = string.Empty;
		btItemItalic.PaintStyle = BarItemPaintStyle.CaptionGlyph;
		AddImage ("Italic");
		btItemItalic.ImageIndex = 1;
		btItemItalic.Tag = "Italic";
		bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemItalic, BarItemPaintStyle.CaptionGlyph));
		barMan.Items.Add(btItemItalic);

		BarButtonItem btItemTextcolor = new BarButtonItem();
		btItemTextcolor.Caption = string.Empty;
		btItemTextcolor.PaintStyle = BarItemPaintStyle.CaptionInMenu;
		AddImage ("TextColor");
		btItemTextcolor.ImageIndex = 2;
		btItemTextcolor.Tag = "TextColor";
		bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemTextcolor, BarItemPaintStyle.CaptionInMenu));
		barMan.Items.Add(btItemTextcolor);

		RepositoryItemComboBox cboFontName = new RepositoryItemComboBox();
		cboFontName.AutoHeight = false;
		// Selections in this combo go to fontname_SelectedValueChanged; this item gets no Name or
		// Tag, unlike the font size item.
		cboFontName.SelectedValueChanged += new EventHandler(fontname_SelectedValueChanged);
		cboFontName.Items.AddRange(new object[] {
			"Arial",
			"Times New Roman",
			"Tahoma",
			"Courier",
			"Comic Sans MS"});
		BarEditItem btItemFontname = new BarEditItem();
		btItemFontname.Caption = "";
		btItemFontname.Edit = cboFontName;
		// This LinkPersistInfo overload uses BarLinkUserDefines.Width, and its last argument sets
		// the editor width: 100 here, 50 for the size combo.
		bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.Width, btItemFontname, "", false, true, true, 100));
		barMan.Items.Add(btItemFontname);

		RepositoryItemComboBox cboFontSize = new RepositoryItemComboBox();
		cboFontSize.AutoHeight = false;
		cboFontSize.SelectedValueChanged += new EventHandler(fontsize_SelectedValueChanged);
		// The sizes are boxed ints, so fontsize_SelectedValueChanged receives int values from the
		// combo and not strings.
		cboFontSize.Items.AddRange(new object[] {(int)8,(int)9,(int)10,(int)12,(int)14,(int)16,(int)18,(int)20,(int)22,(int)24,(int)26,(int)28,(int)36,(int)48,(int)72});
		BarEditItem btItemFontsize = new BarEditItem();
		btItemFontsize.Caption = "";
		btItemFontsize.Edit = cboFontSize;
		// Name and Tag are both "fontsize", so this editor item can be found by either value.
		btItemFontsize.Name = "fontsize";
		btItemFontsize.Tag = "fontsize";
		bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.Width, btItemFontsize, "", false, true, true, 50));
		barMan.Items.Add(btItemFontsize);

		BarButtonItem btItemLOV = new BarButtonItem();
		btItemLOV.Caption = string.Empty;
		btItemLOV.PaintStyle = BarItemPaintStyle.CaptionGlyph;
		AddImage ("LOV");
		// LOV and SpellCheck use Count - 1 rather than fixed indices, so they follow whatever
		// images were added before them.
		btItemLOV.ImageIndex = toolBarImgs.Images.Count - 1;
		btItemLOV.Tag = "LOV";
		bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemLOV, BarItemPaintStyle.CaptionGlyph));
		barMan.Items.Add(btItemLOV);

		BarButtonItem btItemSpellCheck = new BarButtonItem();
		btItemSpellCheck.Caption = string.Empty;
		btItemSpellCheck.PaintStyle = BarItemPaintStyle.CaptionGlyph;
		// This assignment replaces the empty caption set two lines earlier, so SpellCheck is the
		// only button in this bar with visible text.
		btItemSpellCheck.Caption = cJTApplicationText.GetMenuText("SpellCheck"); //"Stavekontrol";
		AddImage("Execute");
		btItemSpellCheck.ImageIndex = toolBarImgs.Images.Count - 1;
		btItemSpellCheck.Tag = "SpellCheck";
		bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btItemSpellCheck, BarItemPaintStyle.CaptionGlyph));
		barMan.Items.Add(btItemSpellCheck);
	}
		#endregion //Internal methods

	}// End of class
}// End of namespace
