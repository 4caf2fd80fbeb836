/*
 * Builds the DevExpress toolbar for a form view, choosing its buttons from the current node
 * (objnode), the detail-type string s_dettype, settings in FDVLib.cStartData and the licensed
 * modules reported by CheckModule. Each button is made the same way: a caption from the menu-text
 * lookup, an optional image loaded by AddImage and picked as the last entry of toolBarImgs, a Tag
 * string, a link appended to bar.LinksPersistInfo, and the item registered in barMan.Items. The
 * blocks run top to bottom, so the order of the code is the order of the buttons on the bar.
 * Previous and Next are kept in the btn_prev and btn_next fields, and every other button lives
 * only in the bar's collections. Search detail types end the build early with a Search button, and
 * the general Print button is added last for the remaining cases.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;
using FDVLib;
using FDVDBLobs;
using FDVSQL;

namespace QuadaNix
{
    /// <summary>
    /// Summary description for cJTDevExToolStrip.
    /// </summary>
    public partial class cJTDevExToolStrip : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Appends buttons to bar and barMan and keeps nothing else, so calling it twice would add
        /// every button a second time. Several blocks read objnode or s_dettype only after a null
        /// check, while others use them directly.
        /// </summary>
        private void BuildFormToolBar()
        {
            // Previous and Next are the only buttons stored in fields, so SetNavigateButtons and
            // other members can reach them after this method returns.
            this.btn_prev = new DevExpress.XtraBars.BarButtonItem();
            this.btn_prev.Caption = FDVLib.cJTApplicationText.GetMenuText("MPrev");
            this.btn_prev.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            // The Tag string is what tells the buttons apart. The two save buttons below share a
            // caption and an image, and differ only in Tag.
            this.btn_prev.Tag = "Previous";

            // AddImage runs first, and Images.Count - 1 on the next line then takes whatever image
            // is last in toolBarImgs. Any image added between these two lines would give the
            // button the wrong glyph.
            this.AddImage("Previous");
            this.btn_prev.ImageIndex = this.toolBarImgs.Images.Count - 1;

            // LinkPersistInfo marks PaintStyle as user-defined for this link. The link therefore
            // shows CaptionGlyph even though the item's own PaintStyle is Caption.
            this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_prev, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            // The button is created hidden. It still gets a link and a place in barMan.Items, so
            // it keeps its position on the bar.
            btn_prev.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barMan.Items.Add(btn_prev);

            // Built in the same steps as Previous, so Next sits directly to its right.
            this.btn_next = new DevExpress.XtraBars.BarButtonItem();
            this.btn_next.Caption = FDVLib.cJTApplicationText.GetMenuText("MNext");
            this.btn_next.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            this.btn_next.Tag = "Next";

            this.AddImage("Next");
            this.btn_next.ImageIndex = this.toolBarImgs.Images.Count - 1;

            this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_next, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            btn_next.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barMan.Items.Add(btn_next);

            // Called only after both navigation fields are assigned, and it is passed the same
            // node that decides the rest of the toolbar.
            this.SetNavigateButtons(this.objnode);
            // A MDGRAPHIC node, or a KUREVMALER node that is not a PROPERTYVIEW, enters this
            // branch and skips the ordinary save. A KUREVMALER node whose ObjectCatType is
            // PROPERTYVIEW fails this test and none of the named types match, so it reaches the
            // final else and gets the ordinary "Save" button.
            if ((objnode != null && objnode.NodeType == "MDGRAPHIC") || (objnode != null && objnode.NodeType == "KUREVMALER" && objnode.ObjectCatType != "PROPERTYVIEW"))
            {
                // Inside the graphic branch a save button is added only in design mode. Any other
                // ObjectCatType2 leaves the graphic view with no save button at all.
                if (this.objnode.ObjectCatType2 == "MDGRAPHIC_DESIGN")
                {
                    DevExpress.XtraBars.BarButtonItem btn_save = new DevExpress.XtraBars.BarButtonItem();
                    btn_save.Caption = FDVLib.cJTApplicationText.GetMenuText("TBMSave");
                    btn_save.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                    btn_save.Hint = FDVLib.cJTApplicationText.GetMenuText("ToolTipSaveForm");

                    this.AddImage("SaveSmall");
                    btn_save.ImageIndex = this.toolBarImgs.Images.Count - 1;
                    // The graphic save uses the Tag "SaveFormGraphics" instead of "Save", so a
                    // click can be told apart from the ordinary form save.
                    btn_save.Tag = "SaveFormGraphics";

                    this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_save, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                    // In read-only start mode the button is still added but disabled, so the
                    // layout of the bar stays the same.
                    if (FDVLib.cStartData.JTReadOnly) { btn_save.Enabled = false; }
                    this.barMan.Items.Add(btn_save);
                }
            }
            else if (objnode != null && objnode.NodeType == "STATIC")
            {
            }
            else if (objnode != null && objnode.NodeType == "MDSKJEMA")
            {
            }
            else if (objnode != null && objnode.NodeType == "FAKTLOGG")
            {
            }
            else
            {
                DevExpress.XtraBars.BarButtonItem btn_save = new DevExpress.XtraBars.BarButtonItem();
                btn_save.Caption = FDVLib.cJTApplicationText.GetMenuText("TBMSave");
                btn_save.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                btn_save.Hint = FDVLib.cJTApplicationText.GetMenuText("ToolTipSaveForm");

                this.AddImage("SaveSmall");
                btn_save.ImageIndex = this.toolBarImgs.Images.Count - 1;
                btn_save.Tag = "Save";

                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_save, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                if (FDVLib.cStartData.JTReadOnly) { btn_save.Enabled = false; }
                this.barMan.Items.Add(btn_save);
            }

            // A node with ObjectCategory "JS" gets a button with the Tag "ShowList_JS".
            if (objnode != null && objnode.ObjectCategory == "JS")
            {
                DevExpress.XtraBars.BarButtonItem btn_jplan = new DevExpress.XtraBars.BarButtonItem();
                btn_jplan.Caption = FDVLib.cJTApplicationText.GetMenuText("JPLAN");
                btn_jplan.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;

                this.AddImage("ZoomIn");
                btn_jplan.ImageIndex = this.toolBarImgs.Images.Count - 1;
                btn_jplan.Tag = "ShowList_JS";

                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_jplan, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                this.barMan.Items.Add(btn_jplan);
            }

            // A node with ObjectCategory "J" always gets two creation buttons. Both show the
            // tooltip text "ToolTipCreateWO" and differ in caption and Tag.
            if (objnode != null && objnode.ObjectCategory == "J")
            {
                DevExpress.XtraBars.BarButtonItem btn_new_ordre_tillegg = new DevExpress.XtraBars.BarButtonItem();
                btn_new_ordre_tillegg.Caption = FDVLib.cJTApplicationText.GetMenuText("LabelCreateO");
                btn_new_ordre_tillegg.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;

                this.AddImage("NewSmall");
                btn_new_ordre_tillegg.ImageIndex = this.toolBarImgs.Images.Count - 1;
                btn_new_ordre_tillegg.Tag = "New_OrderFromWO_Tillegg";
                btn_new_ordre_tillegg.Hint = FDVLib.cJTApplicationText.GetMenuText("ToolTipCreateWO");
                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_new_ordre_tillegg, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                this.barMan.Items.Add(btn_new_ordre_tillegg);

                DevExpress.XtraBars.BarButtonItem btn_new_arbeidsordre = new DevExpress.XtraBars.BarButtonItem();
                btn_new_arbeidsordre.Caption = FDVLib.cJTApplicationText.GetMenuText("LabelCreateWO");
                btn_new_arbeidsordre.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;

                this.AddImage("NewSmall");
                btn_new_arbeidsordre.ImageIndex = this.toolBarImgs.Images.Count - 1;
                btn_new_arbeidsordre.Tag = "New_WorkOrderFromWO";
                btn_new_arbeidsordre.Hint = FDVLib.cJTApplicationText.GetMenuText("ToolTipCreateWO");
                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_new_arbeidsordre, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                this.barMan.Items.Add(btn_new_arbeidsordre);

                if (s_dettype.IndexOf("Execute") > -1 || objnode.ObjectCatType2 == "U" || objnode.ObjectCatType2 == "D" || objnode.ObjectCatType2 == "I" || objnode.ObjectCatType2 == "H")
                {
                    if (objnode.JSCode != "0")
                    {
                        DevExpress.XtraBars.BarButtonItem btn_aos_feedback = new DevExpress.XtraBars.BarButtonItem();
                        btn_aos_feedback.Caption = FDVLib.cJTApplicationText.GetMenuText("LabelAOSFeedback");
                        btn_aos_feedback.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;

                        this.AddImage("lightbulb_on");
                        btn_aos_feedback.ImageIndex = this.toolBarImgs.Images.Count - 1;
                        btn_aos_feedback.Tag = "RegAOSFeedback";
                        btn_aos_feedback.Hint = FDVLib.cJTApplicationText.GetMenuText("ToolTipFeedback");
                        this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_aos_feedback, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                        this.barMan.Items.Add(btn_aos_feedback);
                    }
                }

                // The map button is added for a "J" node only when the WinMapLink start flag is
                // set. It uses the Tag "ISYWinMap_CenterObject".
                if (FDVLib.cStartData.WinMapLink)
                {
                    DevExpress.XtraBars.BarButtonItem btn_execJobPlanWin = new DevExpress.XtraBars.BarButtonItem();
                    btn_execJobPlanWin.Caption = FDVLib.cJTApplicationText.GetMenuText("MShowMap");
                    btn_execJobPlanWin.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                    btn_execJobPlanWin.Hint = FDVLib.cJTApplicationText.GetMenuText("ToolTipWorkOrderShowWinMap");

                    this.AddImage("PropSmall");
                    btn_execJobPlanWin.ImageIndex = this.toolBarImgs.Images.Count - 1;
                    btn_execJobPlanWin.Tag = "ISYWinMap_CenterObject";

                    this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_execJobPlanWin, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                    this.barMan.Items.Add(btn_execJobPlanWin);
                }

            }
            if (objnode != null)
            {
                // Even when s_dettype is "New_WorkOrder", these buttons appear only if objnode is
                // not null, because of the outer check.
                if (objnode.ObjectCategory == "J" || s_dettype == "New_WorkOrder")
                {
                    // The request button needs the ANMODNING module and an s_dettype that does not
                    // contain "Execute". A "J" node shown with an "Execute..." detail type gets no
                    // request button here.
                    if (s_dettype.IndexOf("Execute") == -1 && FDVLib.cStartData.CheckModule("ANMODNING"))
                    {
                        DevExpress.XtraBars.BarButtonItem btn_new_best = new DevExpress.XtraBars.BarButtonItem();
                        btn_new_best.Caption = FDVLib.cJTApplicationText.GetMenuText("TBMNewBest");
                        btn_new_best.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                        btn_new_best.Hint = FDVLib.cJTApplicationText.GetMenuText("ToolTipNewBest");

                        this.AddImage("NewSmall");
                        btn_new_best.ImageIndex = this.toolBarImgs.Images.Count - 1;
                        btn_new_best.Tag = "New_Anmodn";
                        this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_new_best, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                        this.barMan.Items.Add(btn_new_best);
                    }

                    // The workflow button depends only on the WORKFLOW module. Its caption is a
                    // fixed string rather than a menu-text lookup, and it uses the same tooltip
                    // key as the request button.
                    if (FDVLib.cStartData.CheckModule("WORKFLOW"))
                    {
                        DevExpress.XtraBars.BarButtonItem btn_new_best = new DevExpress.XtraBars.BarButtonItem();
                        btn_new_best.Caption = "Vis arbeidsflyt";
                        btn_new_best.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                        btn_new_best.Hint = FDVLib.cJTApplicationText.GetMenuText("ToolTipNewBest");

                        this.AddImage("Planlagt");
                        btn_new_best.ImageIndex = this.toolBarImgs.Images.Count - 1;
                        btn_new_best.Tag = "ShowWorkFlow_VEDLHOLD";
                        this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_new_best, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                        this.barMan.Items.Add(btn_new_best);
                    }
                }
            }

            // This request button needs all of these: category "J", SystemStatus "B", s_dettype
            // exactly "New_WorkOrderFromJobSpes", and the ANMODNING module.
            if (objnode != null && objnode.ObjectCategory == "J" && objnode.SystemStatus == "B" && s_dettype == "New_WorkOrderFromJobSpes")
            {
                if (FDVLib.cStartData.CheckModule("ANMODNING"))
                {
                    DevExpress.XtraBars.BarButtonItem btn_new_best = new DevExpress.XtraBars.BarButtonItem();
                    btn_new_best.Caption = FDVLib.cJTApplicationText.GetMenuText("TBMNewBest");
                    btn_new_best.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                    btn_new_best.Hint = FDVLib.cJTApplicationText.GetMenuText("ToolTipNewBest");

                    this.AddImage("NewSmall");
                    btn_new_best.ImageIndex = this.toolBarImgs.Images.Count - 1;
                    btn_new_best.Tag = "New_Anmodn";
                    this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_new_best, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                    this.barMan.Items.Add(btn_new_best);
                }
            }
            if (objnode != null)
            {
                // Document nodes, with ObjectCategory "D" or "DOKMAL", always get a caption-only
                // "ShowObject" button. No image is loaded for it, so it does not take a slot in
                // toolBarImgs.
                if (objnode.ObjectCategory == "D" || objnode.ObjectCategory == "DOKMAL")
                {
                    DevExpress.XtraBars.BarButtonItem btn_show_document = new DevExpress.XtraBars.BarButtonItem();
                    btn_show_document.Caption = FDVLib.cJTApplicationText.GetMenuText("TBMShowDoc");
                    btn_show_document.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                    btn_show_document.Tag = "ShowObject";

                    this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_show_document, DevExpress.XtraBars.BarItemPaintStyle.Caption));
                    this.barMan.Items.Add(btn_show_document);

                    // With the DOKUMENT_AVANSERT module, three more caption-only buttons follow in
                    // this order: CheckOut, CheckIn, UndoCheckOut.
                    if (FDVLib.cStartData.CheckModule("DOKUMENT_AVANSERT"))
                    {
                        // Setting the local variable to null and reusing it does not remove the
                        // earlier button. That button is still held by bar.LinksPersistInfo and
                        // barMan.Items.
                        btn_show_document = null;
                        btn_show_document = new DevExpress.XtraBars.BarButtonItem();
                        btn_show_document.Caption = FDVLib.cJTApplicationText.GetMenuText("DOKCHECKOUT");
                        btn_show_document.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                        btn_show_document.Tag = "CheckOut";

                        this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_show_document, DevExpress.XtraBars.BarItemPaintStyle.Caption));
                        this.barMan.Items.Add(btn_show_document);

                        btn_show_document = null;
                        btn_show_document = new DevExpress.XtraBars.BarButtonItem();
                        btn_show_document.Caption = FDVLib.cJTApplicationText.GetMenuText("DOKCHECKIN");
                        btn_show_document.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                        btn_show_document.Tag = "CheckIn";

                        this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_show_document, DevExpress.XtraBars.BarItemPaintStyle.Caption));
                        this.barMan.Items.Add(btn_show_document);

                        btn_show_document = null;
                        btn_show_document = new DevExpress.XtraBars.BarButtonItem();
                        btn_show_document.Caption = FDVLib.cJTApplicationText.GetMenuText("DOKUNDOCHECKOUT");
                        btn_show_document.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                        btn_show_document.Tag = "UndoCheckOut";

                        this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_show_document, DevExpress.XtraBars.BarItemPaintStyle.Caption));
                        this.barMan.Items.Add(btn_show_document);
                    }

                    // The e-mail button for documents needs the OUTLOOK module. It is the only
                    // document button with an image, shown through a CaptionGlyph link.
                    if (FDVLib.cStartData.CheckModule("OUTLOOK"))
                    {
                        DevExpress.XtraBars.BarButtonItem btn_send_document = new DevExpress.XtraBars.BarButtonItem();
                        btn_send_document.Caption = FDVLib.cJTApplicationText.GetMenuText("SendAsEMail");
                        btn_send_document.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                        btn_send_document.Tag = "SendDocumentAsEMail";
                        this.AddImage("EMail");
                        btn_send_document.ImageIndex = this.toolBarImgs.Images.Count - 1;

                        this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_send_document, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                        this.barMan.Items.Add(btn_send_document);
                    }
                }
            }

            // Voucher nodes ("BILAG") get Show and Print buttons unless the JT parameter
            // "RelateOrderToInvoice" is exactly "Yes". The comparison is case-sensitive, so "yes"
            // still adds them.
            if (objnode != null && objnode.ObjectCategory == "BILAG" && FDVLib.cStartData.GetJTParameter("RelateOrderToInvoice") != "Yes")
            {
                DevExpress.XtraBars.BarButtonItem btn_show_document = new DevExpress.XtraBars.BarButtonItem();
                btn_show_document.Caption = FDVLib.cJTApplicationText.GetMenuText("SHOWBilag");
                btn_show_document.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                btn_show_document.Tag = "ShowBilag";
                this.AddImage("PhotoSmall");
                btn_show_document.ImageIndex = this.toolBarImgs.Images.Count - 1;

                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_show_document, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                this.barMan.Items.Add(btn_show_document);


                // This print button uses the Tag "PrintBilag". "BILAG" is also on the exclusion
                // list of the general Print button at the end, so voucher nodes do not get a
                // second print button from there.
                DevExpress.XtraBars.BarButtonItem btn_print_document = new DevExpress.XtraBars.BarButtonItem();
                btn_print_document.Caption = FDVLib.cJTApplicationText.GetMenuText("MPrint");
                btn_print_document.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                btn_print_document.Tag = "PrintBilag";
                this.AddImage("Print");
                btn_print_document.ImageIndex = this.toolBarImgs.Images.Count - 1;

                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_print_document, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                this.barMan.Items.Add(btn_print_document);

            }

            // A node with ObjectCategory "ANMODN" gets one caption-only button with the Tag
            // "GenBestOrder".
            if (objnode != null && objnode.ObjectCategory == "ANMODN")
            {
                DevExpress.XtraBars.BarButtonItem btn_best_order = new DevExpress.XtraBars.BarButtonItem();
                btn_best_order.Caption = FDVLib.cJTApplicationText.GetMenuText("TBMGenBestOrder");
                btn_best_order.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                btn_best_order.Tag = "GenBestOrder";

                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_best_order, DevExpress.XtraBars.BarItemPaintStyle.Caption));
                this.barMan.Items.Add(btn_best_order);
            }

            // A node with ObjectCategory "B" gets a caption-only button with the Tag "ChangePWD".
            if (objnode != null && objnode.ObjectCategory == "B")
            {
                DevExpress.XtraBars.BarButtonItem btn_change_pwd = new DevExpress.XtraBars.BarButtonItem();
                btn_change_pwd.Caption = FDVLib.cJTApplicationText.GetMenuText("TBMChangePWD");
                btn_change_pwd.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
                btn_change_pwd.Tag = "ChangePWD";

                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_change_pwd, DevExpress.XtraBars.BarItemPaintStyle.Caption));
                this.barMan.Items.Add(btn_change_pwd);
            }

            // For the customer ID "2001" none of the request or order print buttons below are
            // added. Every other customer ID gets them.
            if (FDVLib.cStartData.CustomerID != "2001")
            {
                // A new order can be identified by s_dettype alone, so this check works even when
                // objnode is null.
                if ((objnode != null && objnode.ObjectCategory == "BESTORDER") || s_dettype == "New_BestOrder")
                {
                    DevExpress.XtraBars.BarButtonItem btn_print_request = new DevExpress.XtraBars.BarButtonItem();
                    btn_print_request.Caption = FDVLib.cJTApplicationText.GetMenuText("BtnPrintRequest");
                    btn_print_request.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;

                    this.AddImage("PrintSmall");
                    btn_print_request.ImageIndex = this.toolBarImgs.Images.Count - 1;
                    btn_print_request.Tag = "Print_Request";
                    this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_print_request, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                    this.barMan.Items.Add(btn_print_request);

                    // The variable is reused for the second print button. The first one is already
                    // held by the bar collections, so both stay on the toolbar.
                    btn_print_request = null;
                    btn_print_request = new DevExpress.XtraBars.BarButtonItem();
                    btn_print_request.Caption = FDVLib.cJTApplicationText.GetMenuText("BtnPrintOrder");
                    btn_print_request.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;

                    this.AddImage("PrintSmall");
                    btn_print_request.ImageIndex = this.toolBarImgs.Images.Count - 1;
                    btn_print_request.Tag = "Print_Bestorder";
                    this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_print_request, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                    this.barMan.Items.Add(btn_print_request);
                }
            }

            // The e-mail button needs an existing BESTORDER node, so s_dettype "New_BestOrder"
            // alone does not add it. Its link is set to Caption, so the loaded EMail image is not
            // drawn.
            if ((objnode != null && objnode.ObjectCategory == "BESTORDER"))
            {
                DevExpress.XtraBars.BarButtonItem btn_email_request = new DevExpress.XtraBars.BarButtonItem();
                btn_email_request.Caption = FDVLib.cJTApplicationText.GetMenuText("EMailToOrderer");
                btn_email_request.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;

                this.AddImage("EMail");
                btn_email_request.ImageIndex = this.toolBarImgs.Images.Count - 1;
                btn_email_request.Tag = "EMailToOrderer";
                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_email_request, DevExpress.XtraBars.BarItemPaintStyle.Caption));
                this.barMan.Items.Add(btn_email_request);
            }


            if (objnode != null)
            {
                // ANALYSE and RCM nodes hand over to BuildAnalyseToolBar. Whatever that method
                // adds comes after the buttons above and before the Search or Print button.
                if (objnode.ObjectCategory == "ANALYSE" || objnode.ObjectCategory == "RCM")
                {
                    BuildAnalyseToolBar(objnode);

                }
            }

            // The Length > 5 guard keeps Substring(0, 6) from throwing. "SearchObject" becomes
            // "search" and matches, while "Sear" is skipped by the guard. Because of ToLower,
            // "SEARCHX" matches as well.
            if (s_dettype != null && s_dettype.Length > 5 && s_dettype.Substring(0, 6).ToLower() == "search")
            {
                DevExpress.XtraBars.BarButtonItem btn_search = new DevExpress.XtraBars.BarButtonItem();
                btn_search.Caption = FDVLib.cJTApplicationText.GetMenuText("TBMSearch");
                btn_search.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;

                this.AddImage("SearchSmall");
                btn_search.ImageIndex = this.toolBarImgs.Images.Count - 1;
                btn_search.Tag = "Search";
                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_search, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                this.barMan.Items.Add(btn_search);

                // This early return means a search view never receives the general Print button
                // below.
                return;
            }
            else if (objnode == null || objnode.ObjectCategory != "BESTORDER" && objnode.ObjectCategory != "BILAG" && objnode.ObjectCategory != "FAKTGRUNNLAG"
                 && objnode.ObjectCategory != "FAKTLOGG" && objnode.ObjectCategory != "D" && objnode.ObjectCategory != "B" && objnode.ObjectCategory != "I" && objnode.ObjectCategory != "LEALEASE"
                && objnode.ObjectCategory != "PROBLDZONE" && objnode.ObjectCategory != "PROBLDROM" && objnode.ObjectCategory != "PROBLDFLOOR" && objnode.ObjectCategory != "PROBLDFLAT" && objnode.ObjectCategory != "UTEANL"
                && objnode.ObjectCategory != "PROBLD" && objnode.ObjectCategory != "CADRULE" && objnode.ObjectCategory != "CADIMPRULE")
            {
                // The general Print button uses the Tag "Print" and is always the last button this
                // method adds.
                DevExpress.XtraBars.BarButtonItem btn_print = new DevExpress.XtraBars.BarButtonItem();
                btn_print.Caption = FDVLib.cJTApplicationText.GetMenuText("MPrint");
                btn_print.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                btn_print.Hint = FDVLib.cJTApplicationText.GetMenuText("ToolTipPrint");

                this.AddImage("PrintSmall");
                btn_print.ImageIndex = this.toolBarImgs.Images.Count - 1;
                btn_print.Tag = "Print";

                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btn_print, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                this.barMan.Items.Add(btn_print);
            }

        }
    }
}
