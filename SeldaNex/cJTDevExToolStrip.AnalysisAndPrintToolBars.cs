/*
 * Fills a DevExpress toolbar with buttons chosen by the detail type in s_dettype. It builds an
 * analysis set for RCM or ROS views and a print/export set for form views. It also forwards font
 * combo and item-click events to the control's own events. Most buttons are built the same way: a
 * localized caption, an image appended to toolBarImgs and indexed as the last one, a string Tag, a
 * link in bar.LinksPersistInfo and registration in barMan.Items. Buttons appear on the bar in the
 * order they are added, and listeners of ItemClicked receive the Tag strings to tell buttons
 * apart.
 */
#region Using directives

using System;
using DevExpress.XtraBars;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using JTLib;
using QuadaNix;

#endregion


namespace SeldaNex
{
	/// <summary>
	/// Summary description for cJTDevExToolStrip.
	/// </summary>
	public partial class cJTDevExToolStrip : DevExpress.XtraEditors.XtraUserControl
    {
        #region D E V E L O P E R      D E F I N E D programcode
        //************************* Utvecklarens egna kommentarer *******************

        /// <summary>
        /// Bygger verktygsfältet för RCM- respektive ROS-analyser.
        /// </summary>
        /// <param name="objnode"></param>
        private void BuildAnalyseToolBar(WELDEBEX.cNodeType objnode)
        {            

            // The RCM test runs first, so a detail type that contains both "RCM" and "ROS" gets
            // the RCM set. The code reads objnode only when s_dettype is exactly "Get", and a null
            // objnode would throw there. If neither branch matches, this method adds no buttons.
            DevExpress.XtraBars.BarButtonItem button = null;
            // RCM Analys Toolbar

            if (s_dettype.IndexOf("RCM") > -1 || (s_dettype == "Get" && objnode.ObjectCatType == "RCM"))
            {
                // Only the cost analysis button depends on the RCMKOSTNADER module check; the rest
                // of the RCM set is added regardless.
                if (cStartData.CheckModule("RCMKOSTNADER"))
                {
                    button = new BarButtonItem();
                    button.Caption = cJTApplicationText.GetUserMessage("CostAnalysis");
                    button.PaintStyle = BarItemPaintStyle.CaptionInMenu;
                    // AddImage must run before ImageIndex is set, because the index is taken as
                    // Images.Count-1, the image just appended. Example: with 5 images before the
                    // call, the new image sits at index 5, and Count-1 gives 5.
                    this.AddImage("VoucherSmall");
                    button.ImageIndex = this.toolBarImgs.Images.Count-1;
                    button.Tag = "RCM_CostAnalysis";
                    // The LinksPersistInfo entry places the button on the bar in CaptionInMenu
                    // style. Adding it to barMan.Items registers it with the manager whose
                    // ItemClick handler raises ItemClicked.
                    bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
                    barMan.Items.Add(button);
                }
                // Setting button to null before assigning a new item does not touch items already
                // added, since the bar and manager keep their own references to them.
                button = null;
                button = new BarButtonItem();
                button.Caption = cJTApplicationText.GetUserMessage("SHOWLIFETIME");
                button.PaintStyle = BarItemPaintStyle.CaptionInMenu;
                this.AddImage("RCMSmall");
                button.ImageIndex = this.toolBarImgs.Images.Count-1;
                button.Tag = "RCM_ShowLifetime";
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
                barMan.Items.Add(button);

                button = null;
                button = new BarButtonItem();
                button.Caption = cJTApplicationText.GetUserMessage("NEWRCMREV");
                button.PaintStyle = BarItemPaintStyle.CaptionInMenu;
                this.AddImage("NewSmall");
                button.ImageIndex = this.toolBarImgs.Images.Count-1;
                button.Tag = "RCM_NewRevision";
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
                barMan.Items.Add(button);

                button = null;
                button = new BarButtonItem();
                button.Caption = cJTApplicationText.GetUserMessage("RCMADDEQUIPREL");
                button.PaintStyle = BarItemPaintStyle.CaptionInMenu;
                // No AddImage call comes before this line, so Count-1 still points at the NewSmall
                // image added for the revision button, and both buttons show that icon.
                button.ImageIndex = this.toolBarImgs.Images.Count-1;
                button.Tag = "RCM_NewEquipRel";
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
                barMan.Items.Add(button);

                button = null;
                button = new BarButtonItem();
                button.Caption = cJTApplicationText.GetUserMessage("SHOWDEFECTSEQ");
                button.PaintStyle = BarItemPaintStyle.CaptionInMenu;
                this.AddImage("DefectSmall");
                button.ImageIndex = this.toolBarImgs.Images.Count-1;
                // The ShowList_ tags here and in the next two buttons are the same ones the ROS
                // branch uses, so a listener handles both analysis types with one case per tag.
                button.Tag = "ShowList_DEFECTSACC";
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
                barMan.Items.Add(button);

                button = null;
                button = new BarButtonItem();
                button.Caption = cJTApplicationText.GetUserMessage("SHOWNONCONFEQ");
                button.PaintStyle = BarItemPaintStyle.CaptionInMenu;
                this.AddImage("AvvikSmall");
                button.ImageIndex = this.toolBarImgs.Images.Count-1;
                button.Tag = "ShowList_NONCONFACC";
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
                barMan.Items.Add(button);

                button = new BarButtonItem();
                button.Caption = cJTApplicationText.GetUserMessage("SHOWWOEQ");
                button.PaintStyle = BarItemPaintStyle.CaptionInMenu;
                this.AddImage("Planlagt");
                button.ImageIndex = this.toolBarImgs.Images.Count-1;
                button.Tag = "ShowList_JOBPLAN";
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
                barMan.Items.Add(button);
            }
            else if (s_dettype.IndexOf("ROS") > -1 || (s_dettype == "Get" && objnode.ObjectCatType.StartsWith("ROS")))
            {
                // The ROS set matches when "ROS" appears anywhere in s_dettype, or, for "Get",
                // when the node category starts with "ROS". Any ROS-prefixed category qualifies,
                // while RCM needs the category to equal "RCM" exactly. This button reuses the
                // RCM_NewRevision tag, so listeners handle a new ROS revision through the same
                // tag.
                button = null;
                button = new BarButtonItem();
                button.Caption = JTLib.cJTApplicationText.GetUserMessage("NEWRCMREV");
                button.PaintStyle = BarItemPaintStyle.CaptionInMenu;
                this.AddImage("NewSmall");
                button.ImageIndex = this.toolBarImgs.Images.Count-1;
                button.Tag = "RCM_NewRevision";
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
                barMan.Items.Add(button);

                button = null;
                button = new BarButtonItem();
                button.Caption = JTLib.cJTApplicationText.GetUserMessage("TBMCreateWO");
                button.PaintStyle = BarItemPaintStyle.CaptionInMenu;
                // Count-1 still refers to the NewSmall image from the revision button, and the
                // next work-order button also uses that image.
                button.ImageIndex = this.toolBarImgs.Images.Count-1;
                button.Tag = "Analysis_CreateWorkOrder";
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
                barMan.Items.Add(button);

                button = null;
                button = new BarButtonItem();
                button.Caption = JTLib.cJTApplicationText.GetUserMessage("TBMCreateWOS");
                button.PaintStyle = BarItemPaintStyle.CaptionInMenu;
                button.ImageIndex = this.toolBarImgs.Images.Count-1;
                button.Tag = "Analysis_CreateWorkOrderSpec";
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
                barMan.Items.Add(button);

                button = null;
                button = new BarButtonItem();
                button.Caption = JTLib.cJTApplicationText.GetUserMessage("SHOWDEFECTSEQ");
                button.PaintStyle = BarItemPaintStyle.CaptionInMenu;
                this.AddImage("DefectSmall");
                button.ImageIndex = this.toolBarImgs.Images.Count-1;
                button.Tag = "ShowList_DEFECTSACC";
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
                barMan.Items.Add(button);

                button = null;
                button = new BarButtonItem();
                button.Caption = JTLib.cJTApplicationText.GetUserMessage("SHOWNONCONFEQ");
                button.PaintStyle = BarItemPaintStyle.CaptionInMenu;
                this.AddImage("AvvikSmall");
                button.ImageIndex = this.toolBarImgs.Images.Count-1;
                button.Tag = "ShowList_NONCONFACC";
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
                barMan.Items.Add(button);

                button = new BarButtonItem();
                button.Caption = JTLib.cJTApplicationText.GetUserMessage("SHOWWOEQ");
                button.PaintStyle = BarItemPaintStyle.CaptionInMenu;
                this.AddImage("Planlagt");
                button.ImageIndex = this.toolBarImgs.Images.Count-1;
                button.Tag = "ShowList_JOBPLAN";
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
                barMan.Items.Add(button);    
            }

        }

        private void BuildFormToolBarPrintScreen()
        {
        }

        /// <summary>
        /// Builds the print/export toolbar in bar order: Print, then three chart buttons for one
        /// detail type only, then Excel export and a details button.
        /// </summary>
        private void BuildPrintFormToolBar()
        {
            DevExpress.XtraBars.BarButtonItem button = new BarButtonItem();
            button.Caption = cJTApplicationText.GetUserMessage("PrtScr");
            button.PaintStyle = BarItemPaintStyle.CaptionInMenu;
            this.AddImage("PrintSmall");
            button.ImageIndex = this.toolBarImgs.Images.Count-1;
            button.Tag = "Print";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
            barMan.Items.Add(button);

            button = null;

            // This is an exact, case-sensitive match on s_dettype. The three chart buttons set no
            // PaintStyle on the item and no ImageIndex, so they take no icon from toolBarImgs.
            if (s_dettype == "LRAP_FUTRE_OLD")
            {
                button = new BarButtonItem();
                button.Caption = cJTApplicationText.GetUserMessage("MSHOWCHARTCOL");
                button.Tag = "ShowChartCol";
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
                barMan.Items.Add(button);

                button = null;
                button = new BarButtonItem();
                button.Caption = cJTApplicationText.GetUserMessage("MSHOWCHARTROW");
                button.Tag = "ShowChartRow";
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
                barMan.Items.Add(button);

                button = null;
                button = new BarButtonItem();
                button.Caption = cJTApplicationText.GetUserMessage("MHIDECHART");
                button.Tag = "HideChart";
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
                barMan.Items.Add(button);


                button = null;
            }

            button = new BarButtonItem();
            button.Caption = cJTApplicationText.GetUserMessage("ExportToExcel");
            button.PaintStyle = BarItemPaintStyle.CaptionInMenu;
            // AddImage appends ExportSmall first so that Count-1 on the next line indexes it.
            this.AddImage("ExportSmall");
            button.ImageIndex = this.toolBarImgs.Images.Count-1;
            button.Tag = "ExportToExcel";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
            barMan.Items.Add(button);

            button = null;
            button = new BarButtonItem();
            // This caption is read through GetMenuText from the menu texts, while the other
            // buttons take theirs from GetUserMessage.
            button.Caption = cJTApplicationText.GetMenuText("MSearch_ShowDetails");
            button.PaintStyle = BarItemPaintStyle.CaptionInMenu;
            this.AddImage("ZoomIn");
            button.ImageIndex = this.toolBarImgs.Images.Count-1;
            // Listeners tell this button apart by its "Get" tag.
            button.Tag = "Get";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle,button,BarItemPaintStyle.CaptionInMenu));
            barMan.Items.Add(button);


        }


        #endregion


        #region Functions

        /// <summary>
        /// Passes the font name change on to ComboBoxEditSelectedItemChanged listeners with the "fontname" key; with no listener
        /// the change is dropped.
        /// </summary>
        private void fontname_SelectedValueChanged(object sender, System.EventArgs e)
        {
            if(ComboBoxEditSelectedItemChanged!=null)
            {
                ComboBoxEditSelectedItemChanged(sender, new WELDEBEX.cJTEventArgs("fontname"));
            }
        }

        /// <summary>
        /// Works like the font name handler but passes the "fontsize" key, so one
        /// ComboBoxEditSelectedItemChanged listener can tell the two combos apart by the event-args
        /// key. With no listener, the size change is dropped.
        /// </summary>
        private void fontsize_SelectedValueChanged(object sender, System.EventArgs e)
        {
            if(ComboBoxEditSelectedItemChanged!=null)
            {
                ComboBoxEditSelectedItemChanged(sender, new WELDEBEX.cJTEventArgs("fontsize"));
            }
        }

        /// <summary>
        /// Every bar item click goes to ItemClicked listeners with this control as sender; the item's Tag in
        /// e tells them which button was clicked.
        /// </summary>
        private void barMan_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Checking for subscribers first avoids invoking a null event delegate, which would
            // throw a NullReferenceException.
            if(ItemClicked!=null)
            {
                ItemClicked(this, e);
            }
        }

        #endregion
    }
}
