/*
 * Builds the DevExpress toolbar buttons for condition relations, documents, notification receivers
 * and image links on this control. Each builder creates BarButtonItem objects and sets each one's
 * caption and hint from cJTApplicationText keys, a Tag string and an index into toolBarImgs. It
 * then registers the button both as a link on bar, through LinksPersistInfo, and as an item in
 * barMan. Which buttons appear depends on a detail-type string and on module checks in cStartData.
 * The condition builder reads the s_dettype field, while the document builder takes a parameter of
 * the same name. Delete buttons use the image added just before them, while other buttons use the
 * fixed indices 0, 2 or 3.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using FDVLib;

namespace QuadaNix
{
	public partial class cJTDevExToolStrip : DevExpress.XtraEditors.XtraUserControl {

		#region Build Toolstrip

		/// <summary>
		/// Build toolbar for conditions
		/// and relations between conditions and other tables
		/// </summary>
		private void BuildCondRelToolBar() {
			DevExpress.XtraBars.BarButtonItem TBItem;
			DevExpress.Utils.SuperToolTip sTool;
			DevExpress.Utils.ToolTipTitleItem tTITool;
			DevExpress.Utils.ToolTipItem tTool;
				
			// bConnectAnotherEquipment adds a second "other equipment" New button, and
			// bCheckBothVisible adds the Move up button. The TILS_T_J, TILS_T_JS, TILS_S_J and
			// TILS_S_JS branches set both flags together.
			bool bConnectAnotherEquipment = false;
			bool bCheckBothVisible = false;

			//--- New ---------------
			TBItem		= new BarButtonItem();
			TBItem.Caption = cJTApplicationText.GetMenuText("TBMNew");
			TBItem.Hint = cJTApplicationText.GetMenuText("ToolTipNewPost");
			TBItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			// The branches match substrings with IndexOf, and the first match wins, so the order
			// is significant. The JS variants must be tested before the J ones because "TILS_T_J"
			// is contained in "TILS_T_JS". s_dettype must not be null here, or the first IndexOf
			// call throws.
			if (s_dettype.IndexOf("TILS_T_JS")>-1) {
				TBItem.Tag = "NewRel_CondToJS";
				// Only the condition (T) variants replace the caption. The check-list (S) variants
				// keep the generic TBMNew caption.
				TBItem.Caption = cJTApplicationText.GetMenuText("AddCondThisEquip");
				bConnectAnotherEquipment = true;
				bCheckBothVisible = true;
			}
			else if (s_dettype.IndexOf("TILS_S_JS")>-1) {
				TBItem.Tag = "NewRel_CheckListItemJS";
				bConnectAnotherEquipment = true;
				bCheckBothVisible = true;
			}
			else if (s_dettype.IndexOf("TILS_M_JS")>-1) {
				TBItem.Tag = "NewRel_MeterJS";
			}
			else if (s_dettype.IndexOf("TILS_E_JS")>-1) {
				TBItem.Tag = "NewRel_CounterJS";
			}
			else if (s_dettype.IndexOf("TILS_T_J")>-1) {
				TBItem.Tag = "NewRel_CondToJ";
				TBItem.Caption = cJTApplicationText.GetMenuText("AddCondThisEquip");
				bConnectAnotherEquipment = true;
				bCheckBothVisible = true;
			}
			else if (s_dettype.IndexOf("TILS_S_J")>-1) {
				TBItem.Tag = "NewRel_CheckListItemJ";
				bConnectAnotherEquipment = true;
				bCheckBothVisible = true;
			}
			else if (s_dettype.IndexOf("TILSTAND_U")>-1) {
				TBItem.Tag = "NewRel_CondToU";
			}
			else if (s_dettype.IndexOf("TILSTAND_S_U")>-1) {
				TBItem.Tag = "NewRel_CheckToU";
			}
			else {
				TBItem.Tag = "NewRel";
			}
			
			// The New button always uses the fixed index 0 rather than the position returned for
			// this image.
			AddImage("NewSmall");
			TBItem.ImageIndex = 0;
			// The link carries the CaptionGlyph paint style to bar, and the item must also be in
			// barMan.Items. Every button in this file repeats this pair of calls.
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
			this.barMan.Items.Add(TBItem);
			// The first button is already registered, so changing its caption and visibility here
			// still affects the visible button. Only this first button is hidden when the
			// TILSTANDSDATA module is absent, while the counter and meter buttons below always
			// show.
			if (s_dettype.IndexOf("TILSTAND_U")>-1) {
				TBItem.Caption = cJTApplicationText.GetUserMessage("PromptNewCond");
				if (!cStartData.CheckModule("TILSTANDSDATA")){
					TBItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
				}

				//--- New ---------------
				TBItem				= new BarButtonItem();
				TBItem.Tag			= "NewRel_CounterToU";
				TBItem.Caption		= cJTApplicationText.GetUserMessage("PromptNewCounter");
				TBItem.Hint			= cJTApplicationText.GetUserMessage("PromptNewCounter");
				TBItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
				TBItem.ImageIndex = 0;
				this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
				this.barMan.Items.Add(TBItem);

				//--- New ---------------
				TBItem				= new BarButtonItem();
				TBItem.Tag			= "NewRel_MeterToU";
				TBItem.Caption		= cJTApplicationText.GetUserMessage("PromptNewMeter");
				TBItem.Hint			= cJTApplicationText.GetUserMessage("PromptNewMeter");
				TBItem.PaintStyle	= BarItemPaintStyle.CaptionGlyph;
				TBItem.ImageIndex	= 0;
				this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
				this.barMan.Items.Add(TBItem);
			}
			else if (s_dettype.IndexOf("TILSTAND_S_U")>-1) {
				TBItem.Caption = cJTApplicationText.GetUserMessage("PromptNewCheck");
				TBItem.Hint = cJTApplicationText.GetUserMessage("PromptNewCheck");
			}

			// Set by the TILS_T_J and TILS_S_J branches. This button is the counterpart of the
			// first one for another equipment.
			if (bConnectAnotherEquipment) {
				//--- New ---------------
				TBItem				= new BarButtonItem();
				// For example, "TILS_S_JS" contains "_S_" and gets the check-list button, while
				// "TILS_T_J" does not and gets the condition button.
				if (s_dettype.IndexOf("_S_")>-1) {
					TBItem.Tag			= "NewRel_CheckListOtherEquip";
					TBItem.Caption		= cJTApplicationText.GetUserMessage("AddCheckListOtherEquip");
					TBItem.Hint			= cJTApplicationText.GetUserMessage("AddCheckListOtherEquip");
				}
				else {
					TBItem.Tag			= "NewRel_CondOtherEquip";
					TBItem.Caption		= cJTApplicationText.GetUserMessage("AddCondOtherEquip");
					TBItem.Hint			= cJTApplicationText.GetUserMessage("AddCondOtherEquip");
				}
				TBItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
				TBItem.ImageIndex = 0;
				this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
				this.barMan.Items.Add(TBItem);
				// Clearing the variable does not remove the button, which is already held by bar
				// and barMan.
				TBItem = null;
			}

			//--- Delete ---------------
			DevExpress.XtraBars.BarButtonItem TBItem1 = new BarButtonItem();
			TBItem1.Tag = "Delete";
			AddImage("DeleteSmall");
			// Count-1 picks the image just added. For example, with NewSmall and DeleteSmall in
			// toolBarImgs, Count is 2 and the index is 1.
			TBItem1.ImageIndex = toolBarImgs.Images.Count-1;
			TBItem1.Caption = cJTApplicationText.GetMenuText("TBMDelete");
			TBItem1.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem1, BarItemPaintStyle.CaptionGlyph));
			this.barMan.Items.Add(TBItem1);
				

			// Move up exists only for the T and S variants with J, JS or JU, the same set that
			// adds the other-equipment button.
			if (bCheckBothVisible) {
				
				//--- Move up one level ---------------
				DevExpress.XtraBars.BarButtonItem TBItem2 = new BarButtonItem();
				TBItem2.Caption	= cJTApplicationText.GetMenuText("TBMUP");

				//--- Lag tooltip -----
				sTool			= new SuperToolTip();
				tTITool			= new DevExpress.Utils.ToolTipTitleItem();
				tTool			= new ToolTipItem();

				tTITool.Text = cJTApplicationText.GetMenuText("MMovePrompt");
				tTool.Text		= cJTApplicationText.GetMenuText("ToolTipUP");

				sTool.Items.Add(tTITool);
				sTool.Items.Add(tTool);
				
				TBItem2.SuperTip = sTool;
				
				//-----------------
				TBItem2.PaintStyle		= BarItemPaintStyle.CaptionGlyph;
				TBItem2.Tag				= "MoveUp";
				AddImage("MoveUp");
				// The fixed index 2 selects the third entry of toolBarImgs, so it depends on how
				// many images were added before MoveUp.
				TBItem2.ImageIndex = 2;
				this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem2, BarItemPaintStyle.CaptionGlyph));
				this.barMan.Items.Add(TBItem2);
			}


			// The JU types pass through the J branches above, so by this point their flags are set
			// and Move up has been added. The Execute image then uses fixed index 3, the fourth
			// entry.
			if (s_dettype.IndexOf("TILS_S_JU")>-1) {

				//--- New ---------------
				TBItem				= new BarButtonItem();
				TBItem.Caption		= cJTApplicationText.GetMenuText("TBMDefaultCond");
				TBItem.Tag			= "DefaultForCheck";
				AddImage("Execute");
				TBItem.ImageIndex	= 3;
				this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
				this.barMan.Items.Add(TBItem);

			}
			else if (s_dettype.IndexOf("TILS_T_JU")>-1) {

				//--- New ---------------
				TBItem				= new BarButtonItem();
				TBItem.Caption		= cJTApplicationText.GetMenuText("TBMDefaultCond2");
				TBItem.Tag			= "DefaultForCond";
				AddImage("Execute");
				TBItem.ImageIndex	= 3;
				this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
				this.barMan.Items.Add(TBItem);
			}
		}
		
		/// <summary>
		/// Build toolbar for Documents
		/// </summary>
		private void BuildDocToolBar(string s_dettype) {

			//--- New ---------------
			if (s_dettype!="DOCREL_D") {
				// The parameter hides the s_dettype field. For DOCREL_D this whole block is
				// skipped, so that toolbar gets neither New nor Delete buttons.
				DevExpress.XtraBars.BarButtonItem TBItem;
				// A document location gets just one generic NewRel button with a relation hint.
				if (s_dettype=="DOCLOCATION") {
					TBItem				= new BarButtonItem();
					TBItem.Caption		= cJTApplicationText.GetMenuText("TBMNew");
					TBItem.Hint			= cJTApplicationText.GetMenuText("ToolTipNewRel");
					TBItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
					TBItem.Tag			= "NewRel";
					AddImage("NewSmall");
					TBItem.ImageIndex	= 0;
					this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
					this.barMan.Items.Add(TBItem);
				}
				else {
					// With the IDAINT module, the IDA import button always comes first. The plain
					// document, from-database and link buttons are added only when IDAINTAdvanced
					// is also true. Without IDAINT, those three buttons are added without the IDA
					// button.
					if (cStartData.CheckModule("IDAINT")) {
						TBItem				= new BarButtonItem();
						TBItem.Caption		= cJTApplicationText.GetMenuText("TBMNewDocIDA");
						TBItem.Hint			= cJTApplicationText.GetMenuText("ToolTipNewDocIDA");
						TBItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
						TBItem.Tag			= "NewRel_DocFromIDA";
						AddImage("NewSmall");
						TBItem.ImageIndex	= 0;
						this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
						this.barMan.Items.Add(TBItem);
						if (cStartData.IDAINTAdvanced) {
							TBItem					= new BarButtonItem();
							TBItem.Caption			= cJTApplicationText.GetMenuText("TBMNewDoc");
							TBItem.Hint				= cJTApplicationText.GetMenuText("ToolTipNewDoc");
							TBItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
							TBItem.Tag				= "NewRel_Doc";
							AddImage("NewSmall");
							TBItem.ImageIndex		= 0;
							this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
							this.barMan.Items.Add(TBItem);
						
							TBItem					= new BarButtonItem();
							TBItem.Caption			= cJTApplicationText.GetMenuText("TBMNewDocRel");
							TBItem.Hint				= cJTApplicationText.GetMenuText("ToolTipNewDocRel");
							TBItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
							// The from-database and link buttons call no AddImage and share index
							// 0 with the first New button.
							TBItem.Tag				= "NewRel_DocFromDB";
							TBItem.ImageIndex		= 0;
							this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
							this.barMan.Items.Add(TBItem);
							TBItem =null;

							TBItem					= new BarButtonItem();
							TBItem.Caption			= cJTApplicationText.GetMenuText("MNewDokLink");
							TBItem.Hint				= cJTApplicationText.GetMenuText("ToolTipNewDocLink");
							TBItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
							TBItem.Tag				= "NewRel_DocLink";
							TBItem.ImageIndex		= 0;
							this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
							this.barMan.Items.Add(TBItem);
						}
					}
					else {
						// This is the same trio of buttons as the advanced IDA path, with the same
						// Tags, captions and hints.
						TBItem					= new BarButtonItem();
						TBItem.Caption			= cJTApplicationText.GetMenuText("TBMNewDoc");
						TBItem.Hint				= cJTApplicationText.GetMenuText("ToolTipNewDoc");
						TBItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
						TBItem.Tag				= "NewRel_Doc";
						AddImage("NewSmall");
						TBItem.ImageIndex		= 0;
						this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
						this.barMan.Items.Add(TBItem);
					
						TBItem					= new BarButtonItem();
						TBItem.Caption			= cJTApplicationText.GetMenuText("TBMNewDocRel");
						TBItem.Hint				= cJTApplicationText.GetMenuText("ToolTipNewDocRel");
						TBItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
						TBItem.Tag				= "NewRel_DocFromDB";
						TBItem.ImageIndex		= 0;
						this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
						this.barMan.Items.Add(TBItem);
						TBItem =null;

						TBItem					= new BarButtonItem();
						TBItem.Caption			= cJTApplicationText.GetMenuText("MNewDokLink");
						TBItem.Hint				= cJTApplicationText.GetMenuText("ToolTipNewDocLink");
						TBItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
						TBItem.Tag				= "NewRel_DocLink";
						TBItem.ImageIndex		= 0;
						this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
						this.barMan.Items.Add(TBItem);
					}
				}
				
				//--- Delete ---------------
				DevExpress.XtraBars.BarButtonItem TBItem1 = new BarButtonItem();
				TBItem1.Tag = "Delete";
				AddImage("DeleteSmall");
				// As in the other builders, the Delete button takes the image added on the
				// previous line.
				TBItem1.ImageIndex = toolBarImgs.Images.Count-1;
				TBItem1.Caption = cJTApplicationText.GetMenuText("TBMDelete");
				TBItem1.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
				this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem1, BarItemPaintStyle.CaptionGlyph));
				this.barMan.Items.Add(TBItem1);
			}
		}

		/// <summary>
		/// For mottakere av varslingsbrev i filarkiv
		/// </summary>
		private void BuildDokMottakerToolBar() {
			DevExpress.XtraBars.BarButtonItem TBItem;

			//--- New ---------------
			TBItem				= new BarButtonItem();
			TBItem.Caption		= cJTApplicationText.GetMenuText("TBMNew");
			TBItem.Hint			= cJTApplicationText.GetMenuText("ToolTipNewRelation");
			TBItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			// Unlike the relation builders, this New button uses the AddNewReceiver Tag and the
			// ToolTipNewRelation hint.
			TBItem.Tag			= "AddNewReceiver";
			AddImage("NewSmall");
			TBItem.ImageIndex	= 0;
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
			this.barMan.Items.Add(TBItem);

			//--- Delete ---------------
			DevExpress.XtraBars.BarButtonItem TBItem1 = new BarButtonItem();
			TBItem1.Tag = "Delete";
			AddImage("DeleteSmall");
			TBItem1.ImageIndex = toolBarImgs.Images.Count-1;
			TBItem1.Caption = cJTApplicationText.GetMenuText("TBMDelete");
			TBItem1.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem1, BarItemPaintStyle.CaptionGlyph));
			this.barMan.Items.Add(TBItem1);

		}

		/// <summary>
		/// Builds one New button with Tag AddNewImageVar and one delete button.
		/// </summary>
		private void BuildImageVarToolBar() {
			DevExpress.XtraBars.BarButtonItem TBItem;

			//--- New ---------------
			TBItem				= new BarButtonItem();
			TBItem.Caption		= cJTApplicationText.GetMenuText("TBMNewImage");
			TBItem.Hint			= cJTApplicationText.GetMenuText("ToolTipNewImage");
			TBItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			TBItem.Tag			= "AddNewImageVar";
			AddImage("NewSmall");
			TBItem.ImageIndex	= 0;
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
			this.barMan.Items.Add(TBItem);

			//--- Delete Link ---------------
			DevExpress.XtraBars.BarButtonItem TBItem1 = new BarButtonItem();
			// This delete button carries the Tag DeleteLink, not Delete as in the other builders,
			// while its caption and hint keys are the same.
			TBItem1.Tag = "DeleteLink";
			AddImage("DeleteSmall");
			TBItem1.ImageIndex = toolBarImgs.Images.Count-1;
			TBItem1.Caption = cJTApplicationText.GetMenuText("TBMDelete");
			TBItem1.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem1, BarItemPaintStyle.CaptionGlyph));
			this.barMan.Items.Add(TBItem1);
		}

		/// <summary>
		/// Knytte sammen arkivpost og bilder for behandlingsforslag o.l.
		/// </summary>
		private void BuildImageToolBar() {
			DevExpress.XtraBars.BarButtonItem TBItem;

			//--- New ---------------
			TBItem				= new BarButtonItem();
			TBItem.Caption		= cJTApplicationText.GetMenuText("TBMNewImage");
			TBItem.Hint			= cJTApplicationText.GetMenuText("ToolTipNewImage");
			TBItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			// The first button creates a new image relation. The second, with Tag
			// NewRel_ImageFromDB, shares index 0 and the same image.
			TBItem.Tag			= "NewRel_Image";
			AddImage("NewSmall");
			TBItem.ImageIndex	= 0;
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
			this.barMan.Items.Add(TBItem);

			//--- New ---------------
			TBItem				= new BarButtonItem();
			TBItem.Caption		= cJTApplicationText.GetMenuText("TBMNewImageRel");
			TBItem.Hint			= cJTApplicationText.GetMenuText("ToolTipNewImageRel");
			TBItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			// No AddImage call comes before this button, so the image list at this point holds
			// only NewSmall from above.
			TBItem.Tag			= "NewRel_ImageFromDB";
			TBItem.ImageIndex	= 0;
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
			this.barMan.Items.Add(TBItem);

			//--- Delete ---------------
			DevExpress.XtraBars.BarButtonItem TBItem1 = new BarButtonItem();
			TBItem1.Tag = "Delete";
			AddImage("DeleteSmall");
			TBItem1.ImageIndex = toolBarImgs.Images.Count-1;
			TBItem1.Caption = cJTApplicationText.GetMenuText("TBMDelete");
			TBItem1.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem1, BarItemPaintStyle.CaptionGlyph));
			this.barMan.Items.Add(TBItem1);

		}

		/// <summary>
		/// Knytte sammen bilde- og bildeserier for behandlingsforslag o.l.
		/// </summary>
		private void BuildImageSerieToolBar() {
			DevExpress.XtraBars.BarButtonItem TBItem;

			//--- New ---------------
			TBItem				= new BarButtonItem();
			TBItem.Caption		= cJTApplicationText.GetMenuText("TBMNew");
			TBItem.Hint			= cJTApplicationText.GetMenuText("ToolTipNewImage");
			TBItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			// This uses the same Tag as the image builder, NewRel_Image, but with the generic
			// TBMNew caption and no from-database button.
			TBItem.Tag			= "NewRel_Image";
			AddImage("NewSmall");
			TBItem.ImageIndex	= 0;
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem, BarItemPaintStyle.CaptionGlyph));
			this.barMan.Items.Add(TBItem);

			//--- Delete ---------------
			DevExpress.XtraBars.BarButtonItem TBItem1 = new BarButtonItem();
			TBItem1.Tag = "Delete";
			AddImage("DeleteSmall");
			// Count-1 again points at DeleteSmall, added on the previous line.
			TBItem1.ImageIndex = toolBarImgs.Images.Count-1;
			TBItem1.Caption = cJTApplicationText.GetMenuText("TBMDelete");
			TBItem1.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, TBItem1, BarItemPaintStyle.CaptionGlyph));
			this.barMan.Items.Add(TBItem1);
		}
		#endregion

	}
}
