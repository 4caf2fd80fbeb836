/*
 * Fills a form's DevExpress toolbar with buttons chosen from the current node (objnode), the
 * detail type string s_dettype and the flags and modules reported by cStartData. Every button
 * follows one pattern: create a BarButtonItem, take its caption and hint from
 * cJTApplicationText.GetMenuText, pick an image with AddImage and the last index in toolBarImgs,
 * set a Tag string, link it into bar and register it with barMan. The methods share the fields
 * bar, barMan, toolBarImgs, objnode, s_dettype, btn_prev and btn_next. Buttons are linked in code
 * order, so moving a block changes where its buttons sit on the bar. BuildFormToolBar creates the
 * navigation buttons before it calls SetNavigateButtons to decide whether they show.
 */
using System;
using System.Windows.Forms;


using DevExpress;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraCharts;

using JTLib;
using WELDEBEX;
using JTDBConn;

namespace SeldaNex
{
    public partial class cJTDevExToolStrip : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Adds a Close button to the bar for every node except STATIC ones; a null objnode still
        /// gets the button.
        /// </summary>
        void BuildFormCloseToolBar()
        {
            // The null check comes first, so NodeType is never read on a null node.
            if (objnode == null || objnode.NodeType != "STATIC")
            {
                DevExpress.XtraBars.BarButtonItem barbtn;

                barbtn = new DevExpress.XtraBars.BarButtonItem();
                barbtn.Caption = cJTApplicationText.GetMenuText("TBMClose");
                barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                // No AddImage call comes before this line, so the button takes whatever image is
                // last in toolBarImgs when this method runs. Calling it at another point in the
                // build can change its icon.
                barbtn.ImageIndex = toolBarImgs.Images.Count - 1;
                barbtn.Tag = "Close";

                // The link carries its own PaintStyle (BarLinkUserDefines.PaintStyle), so this
                // link on the bar is drawn with caption and glyph whatever the item's own setting.
                bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));

                // The item is both linked into bar and added to barMan.Items; each button in this
                // file repeats this pair of steps.
                barMan.Items.Add(barbtn);
            }
        }
        /// <summary>
        /// Shows or hides the Previous and Next buttons for the node passed in, which here hides
        /// the objnode field. It reads btn_prev and btn_next, so those buttons must already exist,
        /// as BuildFormToolBar ensures before calling it.
        /// </summary>
        public void SetNavigateButtons(cNodeType objnode)
        {
            // Navigation shows only when NodeProperty1 is exactly "FromListGrid" or
            // "ShowNavigate". A null node, or any other value such as an empty string, hides both
            // buttons.
            if (objnode != null && (objnode.NodeProperty1 == "FromListGrid" || objnode.NodeProperty1 == "ShowNavigate"))
            {
                btn_prev.Visibility = BarItemVisibility.Always;
                btn_next.Visibility = BarItemVisibility.Always;
            }
            else
            {
                btn_prev.Visibility = BarItemVisibility.Never;
                btn_next.Visibility = BarItemVisibility.Never;
            }

        }
        /// <summary>
        /// Builds the main form toolbar in a fixed sequence of blocks: navigation, then Save, then
        /// work-order, request and workflow actions, then the document, invoice, request, main-data
        /// and order-specific buttons, then analysis, and finally either Search or a generic Print.
        /// Each block tests objnode for null itself, so a null node gets only the buttons whose
        /// conditions allow it.
        /// </summary>
        void BuildFormToolBar()
        {
            btn_prev = new DevExpress.XtraBars.BarButtonItem();
            btn_prev.Caption = cJTApplicationText.GetMenuText("MPrev");
            btn_prev.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            btn_prev.Tag = "Previous";
            // AddImage runs before ImageIndex is read, so the count already includes whatever
            // AddImage did. Swapping the two lines would point the button at the image that was
            // last before.
            AddImage("Previous");
            btn_prev.ImageIndex = toolBarImgs.Images.Count - 1;

            // The item's PaintStyle is Caption but the link overrides it with CaptionGlyph, so on
            // this bar the button shows its image as well.
            bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_prev, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            // Starts hidden; SetNavigateButtons below decides the final visibility from the node.
            btn_prev.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            barMan.Items.Add(btn_prev);

            btn_next = new DevExpress.XtraBars.BarButtonItem();
            btn_next.Caption = cJTApplicationText.GetMenuText("MNext");
            btn_next.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            btn_next.Tag = "Next";
            AddImage("Next");
            btn_next.ImageIndex = toolBarImgs.Images.Count - 1;

            bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_next, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            btn_next.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            barMan.Items.Add(btn_next);

            // Runs only after both btn_prev and btn_next are assigned, because SetNavigateButtons
            // sets properties on both.
            SetNavigateButtons(objnode);

            BarButtonItem barbtn;

            // && binds tighter than ||, so this reads as (MDGRAPHIC) or (KUREVMALER whose
            // ObjectCatType is not PROPERTYVIEW), each with its own null check. For example, a
            // KUREVMALER node with ObjectCatType PROPERTYVIEW fails here and falls to the else
            // branch.
            if (objnode != null && objnode.NodeType == "MDGRAPHIC" || objnode != null && objnode.NodeType == "KUREVMALER" && objnode.ObjectCatType != "PROPERTYVIEW")
            {
                // Graphic nodes get a Save button only in design mode. Any other ObjectCatType2
                // leaves them with no Save button at all, because the else branch below is
                // skipped.
                if (objnode.ObjectCatType2 == "MDGRAPHIC_DESIGN")
                {
                    barbtn = new DevExpress.XtraBars.BarButtonItem();
                    barbtn.Caption = cJTApplicationText.GetMenuText("TBMSave");
                    barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                    barbtn.Hint = cJTApplicationText.GetMenuText("ToolTipSaveForm");
                    AddImage("SaveSmall");
                    barbtn.ImageIndex = toolBarImgs.Images.Count - 1;
                    // The tag "SaveFormGraphics" separates this graphic save from the plain "Save"
                    // tag used for other forms.
                    barbtn.Tag = "SaveFormGraphics";

                    bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                    // In read-only mode the Save button still appears but is disabled.
                    if (cStartData.JTReadOnly)
                    {
                        barbtn.Enabled = false;
                    }
                    barMan.Items.Add(barbtn);
                }
            }
            else
            {
                // Every other node gets a plain Save button unless its NodeType is STATIC or
                // MDSKJEMA. A null objnode also gets one.
                if (objnode == null || (objnode != null && objnode.NodeType != "STATIC" && objnode.NodeType != "MDSKJEMA"))
                {
                    barbtn = new DevExpress.XtraBars.BarButtonItem();
                    barbtn.Caption = cJTApplicationText.GetMenuText("TBMSave");
                    barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                    barbtn.Hint = cJTApplicationText.GetMenuText("ToolTipSaveForm");
                    AddImage("SaveSmall");
                    barbtn.ImageIndex = toolBarImgs.Images.Count - 1;
                    barbtn.Tag = "Save";

                    bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                    if (cStartData.JTReadOnly)
                    {
                        barbtn.Enabled = false;
                    }
                    barMan.Items.Add(barbtn);
                }
            }
            // Create wo for jnode
            if (objnode != null && objnode.ObjectCategory == "J")
            {
                if (s_dettype.IndexOf("Execute") > -1 || (objnode.ObjectCatType2 == "U" || objnode.ObjectCatType2 == "D" || objnode.ObjectCatType2 == "I" || objnode.ObjectCatType2 == "H"))
                {
                    barbtn = new DevExpress.XtraBars.BarButtonItem();
                    barbtn.Caption = cJTApplicationText.GetMenuText("LabelCreateWO");
                    barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                    AddImage("NewSmall");
                    barbtn.ImageIndex = toolBarImgs.Images.Count - 1;
                    barbtn.Tag = "New_WorkOrderFromExec";
                    barbtn.Hint = cJTApplicationText.GetMenuText("ToolTipCreateWO"); ;

                    bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                    barMan.Items.Add(barbtn);

                    // Feedback on suggested task
                    if (objnode.JSCode != "0")
                    {
                        barbtn = new DevExpress.XtraBars.BarButtonItem();
                        barbtn.Caption = cJTApplicationText.GetMenuText("LabelAOSFeedback");
                        barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                        AddImage("lightbulb_on");
                        barbtn.ImageIndex = toolBarImgs.Images.Count - 1;
                        barbtn.Tag = "RegAOSFeedback";
                        barbtn.Hint = cJTApplicationText.GetMenuText("ToolTipFeedback"); ;

                        bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                        barMan.Items.Add(barbtn);
                    }

                }

                // The map button depends only on the WinMapLink flag and the J category, not on
                // the Execute or ObjectCatType2 test above.
                if (cStartData.WinMapLink)
                {
                    barbtn = new DevExpress.XtraBars.BarButtonItem();
                    barbtn.Caption = cJTApplicationText.GetMenuText("MShowMap");
                    barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                    barbtn.Hint = cJTApplicationText.GetMenuText("ToolTipWorkOrderShowWinMap");
                    AddImage("PropSmall");
                    barbtn.ImageIndex = toolBarImgs.Images.Count - 1;
                    barbtn.Tag = "ISYWinMap_CenterObject";

                    bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                    barMan.Items.Add(barbtn);
                }
            }

            // New Anmodn for objnode
            if (objnode != null && (objnode.ObjectCategory == "J" || s_dettype == "New_WorkOrder"))
            {
                // A new request (tag "New_Anmodn") is offered only when s_dettype contains no
                // "Execute" and the ANMODNING module is enabled.
                if (s_dettype.IndexOf("Execute") == -1 && cStartData.CheckModule("ANMODNING"))
                {
                    barbtn = new DevExpress.XtraBars.BarButtonItem();
                    barbtn.Caption = cJTApplicationText.GetMenuText("TBMNewBest");
                    barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                    barbtn.Hint = cJTApplicationText.GetMenuText("ToolTipNewBest");
                    AddImage("NewSmall");
                    barbtn.ImageIndex = toolBarImgs.Images.Count - 1;
                    barbtn.Tag = "New_Anmodn";

                    bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                    barMan.Items.Add(barbtn);
                }
                // The workflow button depends only on the WORKFLOW module. Its caption is a fixed
                // string rather than a GetMenuText lookup, so it is not translated with the rest
                // of the bar.
                if (cStartData.CheckModule("WORKFLOW"))
                {
                    barbtn = new DevExpress.XtraBars.BarButtonItem();
                    barbtn.Caption = "Vis arbeidsflyt";
                    barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                    barbtn.Hint = cJTApplicationText.GetMenuText("ToolTipNewBest");
                    AddImage("Planlagt");
                    barbtn.ImageIndex = toolBarImgs.Images.Count - 1;
                    barbtn.Tag = "ShowWorkFlow_VEDLHOLD";

                    bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                    barMan.Items.Add(barbtn);
                }
            }
            // A second route to the "New_Anmodn" button: J nodes with SystemStatus "B" when
            // s_dettype is exactly "New_WorkOrderFromJobSpes" and the ANMODNING module is enabled.
            if (objnode != null && objnode.ObjectCategory == "J" && (objnode.SystemStatus == "B"))
            {
                if (s_dettype == "New_WorkOrderFromJobSpes")
                {
                    if (cStartData.CheckModule("ANMODNING"))
                    {
                        barbtn = new DevExpress.XtraBars.BarButtonItem();
                        barbtn.Caption = cJTApplicationText.GetMenuText("TBMNewBest");
                        barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                        barbtn.Hint = cJTApplicationText.GetMenuText("ToolTipNewBest");
                        AddImage("NewSmall");
                        barbtn.ImageIndex = toolBarImgs.Images.Count - 1;
                        barbtn.Tag = "New_Anmodn";

                        bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                        barMan.Items.Add(barbtn);
                    }
                }
            }

            // Document spesific
            if (objnode != null && (objnode.ObjectCategory == "D" || objnode.ObjectCategory == "DOKMAL"))
            {
                barbtn = new DevExpress.XtraBars.BarButtonItem();
                barbtn.Caption = cJTApplicationText.GetMenuText("TBMShowDoc");
                barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                barbtn.Tag = "ShowObject";

                bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.Caption));
                barMan.Items.Add(barbtn);

                // The check-out, check-in and undo-check-out buttons appear together, and only
                // when the DOKUMENT_AVANSERT module is enabled.
                if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
                {
                    barbtn = null;
                    barbtn = new DevExpress.XtraBars.BarButtonItem();
                    barbtn.Caption = cJTApplicationText.GetMenuText("DOKCHECKOUT");
                    barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                    barbtn.Tag = "CheckOut";

                    bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.Caption));
                    barMan.Items.Add(barbtn);

                    barbtn = null;
                    barbtn = new DevExpress.XtraBars.BarButtonItem();
                    barbtn.Caption = cJTApplicationText.GetMenuText("DOKCHECKIN");
                    barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                    barbtn.Tag = "CheckIn";

                    bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.Caption));
                    barMan.Items.Add(barbtn);

                    barbtn = null;
                    barbtn = new DevExpress.XtraBars.BarButtonItem();
                    barbtn.Caption = cJTApplicationText.GetMenuText("DOKUNDOCHECKOUT");
                    barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                    barbtn.Tag = "UndoCheckOut";

                    bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.Caption));
                    barMan.Items.Add(barbtn);
                }
            }
            //Invoice
            if (objnode != null && objnode.ObjectCategory == "BILAG" && cStartData.GetJTParameter("RelateOrderToInvoice") != "Yes")
            {
                barbtn = new DevExpress.XtraBars.BarButtonItem();
                barbtn.Caption = cJTApplicationText.GetMenuText("SHOWBilag");
                barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                barbtn.Tag = "ShowBilag";
                AddImage("PhotoSmall");
                barbtn.ImageIndex = toolBarImgs.Images.Count - 1;

                bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(barbtn);

                // A separate variable keeps the invoice print button apart from barbtn. Its tag
                // "PrintBilag" keeps it distinct from the generic "Print" tag used further down.
                DevExpress.XtraBars.BarButtonItem barbtnPrint = new DevExpress.XtraBars.BarButtonItem();
                barbtnPrint.Caption = cJTApplicationText.GetMenuText("MPrint");
                barbtnPrint.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                barbtnPrint.Tag = "PrintBilag";
                AddImage("Print");
                barbtnPrint.ImageIndex = toolBarImgs.Images.Count - 1;

                bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtnPrint, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(barbtnPrint);

            }
            //Bestilling
            // Anmodn specific
            if (objnode != null && objnode.ObjectCategory == "ANMODN")
            {
                // Request nodes (ANMODN) get a single button that generates an order, tagged
                // "GenBestOrder".
                barbtn = new DevExpress.XtraBars.BarButtonItem();
                barbtn.Caption = cJTApplicationText.GetMenuText("TBMGenBestOrder");
                barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                barbtn.Tag = "GenBestOrder";

                bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.Caption));
                barMan.Items.Add(barbtn);
            }
            //Main data information
            if (objnode != null && objnode.ObjectCategory == "B")
            {
                // Category B nodes get a Change Password button.
                barbtn = new DevExpress.XtraBars.BarButtonItem();
                barbtn.Caption = cJTApplicationText.GetMenuText("TBMChangePWD");
                barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                barbtn.Tag = "ChangePWD";

                bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.Caption));
                barMan.Items.Add(barbtn);
            }
            // Print order for order line items
            if (cStartData.CustomerID != "2001" && (objnode != null && objnode.ObjectCategory == "BESTORDER" || s_dettype == "New_BestOrder"))
            {
                barbtn = new DevExpress.XtraBars.BarButtonItem();
                barbtn.Caption = cJTApplicationText.GetMenuText("BtnPrintRequest");
                barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                // Both print buttons in this block call AddImage("PrintSmall") separately, and
                // each reads the last index right after its own call.
                AddImage("PrintSmall");
                barbtn.ImageIndex = toolBarImgs.Images.Count - 1;
                barbtn.Tag = "Print_Request";

                bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(barbtn);

                barbtn = null;
                barbtn = new DevExpress.XtraBars.BarButtonItem();
                barbtn.Caption = cJTApplicationText.GetMenuText("BtnPrintOrder");
                barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                AddImage("PrintSmall");
                barbtn.ImageIndex = toolBarImgs.Images.Count - 1;
                barbtn.Tag = "Print_Bestorder";

                bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(barbtn);
            }
            // Order nodes get an e-mail button whatever the CustomerID. Its link uses Caption
            // paint style, so this link is not set to draw the image assigned to the item.
            if (objnode != null && objnode.ObjectCategory == "BESTORDER")
            {
                barbtn = new DevExpress.XtraBars.BarButtonItem();
                barbtn.Caption = cJTApplicationText.GetMenuText("EMailToOrderer");
                barbtn.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                AddImage("EMail");
                barbtn.ImageIndex = toolBarImgs.Images.Count - 1;
                barbtn.Tag = "EMailToOrderer";

                bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtn, DevExpress.XtraBars.BarItemPaintStyle.Caption));
                barMan.Items.Add(barbtn);
            }

            // Add analysis and rcm operations
            if ((objnode != null && (objnode.ObjectCategory == "ANALYSE" || objnode.ObjectCategory == "RCM")) || (s_dettype != null && (s_dettype == "New_Analysis_ROSNEW")))
            {
                // Analysis and RCM nodes, and the "New_Analysis_ROSNEW" detail type, hand off to
                // BuildAnalyseToolBar. Its buttons are linked here, after the category buttons and
                // before Search or Print.
                BuildAnalyseToolBar(objnode);
            }

            // Search
            // Prints
            if (s_dettype != null && s_dettype.Length > 5 && s_dettype.Substring(0, 6).ToLower() == "search")
            {
                DevExpress.XtraBars.BarButtonItem barbtnSearch;
                barbtnSearch = new DevExpress.XtraBars.BarButtonItem();
                barbtnSearch.Caption = cJTApplicationText.GetMenuText("TBMSearch");
                barbtnSearch.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                AddImage("SearchSmall");
                barbtnSearch.ImageIndex = toolBarImgs.Images.Count - 1;
                barbtnSearch.Tag = "Search";

                bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtnSearch, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(barbtnSearch);
            }
            else if (objnode == null || (objnode != null && objnode.ObjectCategory != "BESTORDER" && objnode.ObjectCategory != "BILAG"))
            {
                DevExpress.XtraBars.BarButtonItem barbtnPrint;
                barbtnPrint = new DevExpress.XtraBars.BarButtonItem();
                barbtnPrint.Caption = cJTApplicationText.GetMenuText("MPrint");
                barbtnPrint.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                barbtnPrint.Hint = cJTApplicationText.GetMenuText("ToolTipPrint");
                AddImage("PrintSmall");
                barbtnPrint.ImageIndex = toolBarImgs.Images.Count - 1;
                // The tag "Print" marks the generic print button, separate from "PrintBilag",
                // "Print_Request" and "Print_Bestorder" above.
                barbtnPrint.Tag = "Print";

                bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbtnPrint, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(barbtnPrint);
            }

        }
    }
}
