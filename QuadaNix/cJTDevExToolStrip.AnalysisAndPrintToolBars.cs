/*
 * Builds the command buttons of the control's DevExpress bar and passes its events outward.
 * BuildAnalyseToolBar picks an RCM or a ROS button set from s_dettype and, when s_dettype is
 * "Get", from the node's ObjectCatType. BuildPrintFormToolBar adds print, export and detail
 * buttons, plus chart buttons for one form type. Each button follows one pattern: a caption from
 * cJTApplicationText, an image appended through AddImage, a Tag string naming the command, a link
 * in bar.LinksPersistInfo and the item in barMan.Items. Clicks and font combo changes leave the
 * control as its ItemClicked and ComboBoxEditSelectedItemChanged events.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FDVLib;
using FDVSQL;
using DevExpress.XtraBars;

namespace QuadaNix
{
    public partial class cJTDevExToolStrip : DevExpress.XtraEditors.XtraUserControl
    {
        #region Methods


        #region BuildAnalyseToolBar
        /// <summary>
        /// Appends analysis buttons to the bar and only ever adds, so a second call adds a second
        /// set. objnode is read only when s_dettype is exactly "Get", and must then be non-null.
        /// When neither the RCM test nor the ROS test matches, nothing is added.
        /// </summary>
        private void BuildAnalyseToolBar(FDVSQL.cNodeType objnode)
        {
            // && binds tighter than ||, so this reads: s_dettype contains "RCM" anywhere, or
            // s_dettype equals "Get" and the category equals "RCM" exactly. Example: "RCMAnalyse"
            // enters here without reading objnode, while "Get" with category "RCM2" fails both
            // this test and the ROS test. This branch is tested first, so it wins when s_dettype
            // contains both "RCM" and "ROS".
            if (s_dettype.IndexOf("RCM") > -1 || s_dettype == "Get" && objnode.ObjectCatType == "RCM")
            {
                DevExpress.XtraBars.BarButtonItem _analys3 = null;
                // The cost analysis button appears only when the RCMKOSTNADER module check passes.
                // The rest of this branch is added regardless.
                if (FDVLib.cStartData.CheckModule("RCMKOSTNADER"))
                {
                    _analys3 = new DevExpress.XtraBars.BarButtonItem();
                    _analys3.Caption = FDVLib.cJTApplicationText.GetUserMessage("CostAnalysis");
                    _analys3.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
                    AddImage("VoucherSmall");
                    // The index is the last slot of toolBarImgs right after AddImage, so it points
                    // at whatever image now ends that list. AddImage must run first, or the button
                    // takes the previous image.
                    _analys3.ImageIndex = this.toolBarImgs.Images.Count - 1;
                    // The Tag is the command key. ItemClicked subscribers receive the same
                    // ItemClickEventArgs, whose Item carries this string.
                    _analys3.Tag = "RCM_CostAnalysis";
                    // The link places the item on this bar with its paint style overridden to
                    // CaptionInMenu, and the next line registers the item with barMan. Buttons
                    // appear in the order of these Add calls.
                    this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _analys3, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
                    this.barMan.Items.Add(_analys3);
                }
                // Clearing the local only drops this reference. The item stays held by
                // barMan.Items and by the bar's link list.
                _analys3 = null;
                DevExpress.XtraBars.BarButtonItem _analys1 = new DevExpress.XtraBars.BarButtonItem();
                _analys1.Caption = FDVLib.cJTApplicationText.GetUserMessage("SHOWLIFETIME");
                _analys1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
                AddImage("RCMSmall");
                _analys1.ImageIndex = this.toolBarImgs.Images.Count - 1;
                _analys1.Tag = "RCM_ShowLifetime";
                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _analys1, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
                this.barMan.Items.Add(_analys1);
                _analys1 = null;

                //Ny revisjon
                _analys1 = new DevExpress.XtraBars.BarButtonItem();
                // No AddImage call comes before this button, so Count - 1 still points at the
                // RCMSmall image added for the lifetime button, and both buttons share it.
                _analys1.Caption = FDVLib.cJTApplicationText.GetUserMessage("NEWRCMREV");
                _analys1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
                _analys1.ImageIndex = this.toolBarImgs.Images.Count - 1;
                _analys1.Tag = "RCM_NewRevision";
                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _analys1, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
                this.barMan.Items.Add(_analys1);

                _analys1 = null;

                //Ny likestilling for utstyr
                _analys1 = new DevExpress.XtraBars.BarButtonItem();
                // As with the revision button, no image is added, so this button also reuses the
                // image that is last in toolBarImgs.
                _analys1.Caption = FDVLib.cJTApplicationText.GetUserMessage("RCMADDEQUIPREL");
                _analys1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
                _analys1.ImageIndex = this.toolBarImgs.Images.Count - 1;
                _analys1.Tag = "RCM_NewEquipRel";
                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _analys1, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
                this.barMan.Items.Add(_analys1);

                _analys1 = null;


                _analys1 = new DevExpress.XtraBars.BarButtonItem();
                _analys1.Caption = FDVLib.cJTApplicationText.GetUserMessage("SHOWDEFECTSEQ");
                _analys1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
                AddImage("DefectSmall");
                _analys1.ImageIndex = this.toolBarImgs.Images.Count - 1;
                // The three ShowList_ tags share a prefix followed by a list key. These three list
                // buttons are identical in the RCM and ROS branches.
                _analys1.Tag = "ShowList_DEFECTSACC";
                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _analys1, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
                this.barMan.Items.Add(_analys1);

                _analys1 = null;

                _analys1 = new DevExpress.XtraBars.BarButtonItem();
                _analys1.Caption = FDVLib.cJTApplicationText.GetUserMessage("SHOWNONCONFEQ");
                _analys1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
                AddImage("AvvikSmall");
                _analys1.ImageIndex = this.toolBarImgs.Images.Count - 1;
                _analys1.Tag = "ShowList_NONCONFACC";
                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _analys1, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
                this.barMan.Items.Add(_analys1);

                _analys1 = new DevExpress.XtraBars.BarButtonItem();
                _analys1.Caption = FDVLib.cJTApplicationText.GetUserMessage("SHOWWOEQ");
                _analys1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
                AddImage("Planlagt");
                _analys1.ImageIndex = this.toolBarImgs.Images.Count - 1;
                _analys1.Tag = "ShowList_JOBPLAN";
                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _analys1, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
                this.barMan.Items.Add(_analys1);
            }
            else if (s_dettype.IndexOf("ROS") > -1 || s_dettype == "Get" && objnode.ObjectCatType.StartsWith("ROS"))
            {
                // Reached only when the RCM test failed: s_dettype contains "ROS", or it is "Get"
                // with a category that starts with "ROS". That is a prefix match, unlike the exact
                // "RCM" match, so "ROS1" and "ROSX" both qualify. The branch keeps the revision
                // and list buttons. In place of RCM_ShowLifetime, RCM_NewEquipRel and
                // RCM_CostAnalysis it adds the two Analysis_ work-order buttons.
                DevExpress.XtraBars.BarButtonItem _analys1 = null;
                _analys1 = null;

                //Ny revisjon
                _analys1 = new DevExpress.XtraBars.BarButtonItem();
                // This is the first button in the branch, and no image is added before it. Its
                // index is therefore the last image already in toolBarImgs from earlier building.
                _analys1.Caption = FDVLib.cJTApplicationText.GetUserMessage("NEWRCMREV");
                _analys1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
                _analys1.ImageIndex = this.toolBarImgs.Images.Count - 1;
                _analys1.Tag = "RCM_NewRevision";
                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _analys1, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
                this.barMan.Items.Add(_analys1);

                _analys1 = null;
                {
                    // The surrounding braces only open a scope. Both work-order buttons are added
                    // unconditionally whenever this branch runs.
                    _analys1 = new DevExpress.XtraBars.BarButtonItem();
                    _analys1.Caption = FDVLib.cJTApplicationText.GetUserMessage("TBMCreateWO");
                    _analys1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
                    AddImage("Planlagt");
                    _analys1.ImageIndex = this.toolBarImgs.Images.Count - 1;
                    _analys1.Tag = "Analysis_CreateWorkOrder";
                    this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _analys1, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
                    this.barMan.Items.Add(_analys1);
                    _analys1 = null;
                    _analys1 = new DevExpress.XtraBars.BarButtonItem();
                    _analys1.Caption = FDVLib.cJTApplicationText.GetUserMessage("TBMCreateWOS");
                    _analys1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
                    AddImage("Planlagt");
                    _analys1.ImageIndex = this.toolBarImgs.Images.Count - 1;
                    // Each work-order button makes its own AddImage("Planlagt") call and takes the
                    // last index after that call.
                    _analys1.Tag = "Analysis_CreateWorkOrderSpec";
                    this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _analys1, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
                    this.barMan.Items.Add(_analys1);
                    _analys1 = null;
                }


                _analys1 = new DevExpress.XtraBars.BarButtonItem();
                _analys1.Caption = FDVLib.cJTApplicationText.GetUserMessage("SHOWDEFECTSEQ");
                _analys1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
                AddImage("DefectSmall");
                _analys1.ImageIndex = this.toolBarImgs.Images.Count - 1;
                _analys1.Tag = "ShowList_DEFECTSACC";
                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _analys1, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
                this.barMan.Items.Add(_analys1);

                _analys1 = null;

                _analys1 = new DevExpress.XtraBars.BarButtonItem();
                _analys1.Caption = FDVLib.cJTApplicationText.GetUserMessage("SHOWNONCONFEQ");
                _analys1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
                AddImage("AvvikSmall");
                _analys1.ImageIndex = this.toolBarImgs.Images.Count - 1;
                _analys1.Tag = "ShowList_NONCONFACC";
                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _analys1, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
                this.barMan.Items.Add(_analys1);

                _analys1 = new DevExpress.XtraBars.BarButtonItem();
                _analys1.Caption = FDVLib.cJTApplicationText.GetUserMessage("SHOWWOEQ");
                _analys1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
                AddImage("Planlagt");
                _analys1.ImageIndex = this.toolBarImgs.Images.Count - 1;
                _analys1.Tag = "ShowList_JOBPLAN";
                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _analys1, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
                this.barMan.Items.Add(_analys1);
            }


            
        }

        private void BuildFormToolBarPrintScreen()
        {
        }


        #endregion

        #region BuildPrintFormToolBar
        /// <summary>
        /// Appends the print, export and show-details buttons in that order. Three chart buttons go
        /// between print and export, but only for one exact s_dettype value. Like
        /// BuildAnalyseToolBar this method only adds, so a second call duplicates the buttons.
        /// </summary>
        private void BuildPrintFormToolBar()
        {
            DevExpress.XtraBars.BarButtonItem _print1 = new DevExpress.XtraBars.BarButtonItem();
            _print1.Caption = FDVLib.cJTApplicationText.GetUserMessage("PrtScr");
            _print1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            AddImage("PrintSmall");
            _print1.ImageIndex = this.toolBarImgs.Images.Count - 1;
            _print1.Tag = "Print";
            this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _print1,
                DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
            this.barMan.Items.Add(_print1);
            _print1 = null;

            // This is exact, case-sensitive equality. Any other s_dettype, including one that
            // merely contains this text, skips the chart buttons.
            if (s_dettype =="LRAP_FUTRE_OLD")
            {
                // The chart buttons set neither an item PaintStyle nor an ImageIndex and request
                // no image. Only the link's CaptionInMenu style applies to them.
                _print1 = new DevExpress.XtraBars.BarButtonItem();
                _print1.Caption = FDVLib.cJTApplicationText.GetUserMessage("MSHOWCHARTCOL");
                _print1.Tag = "ShowChartCol";

                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _print1,
                    DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
                this.barMan.Items.Add(_print1);
                _print1 = null;

                _print1 = new DevExpress.XtraBars.BarButtonItem();
                _print1.Caption = FDVLib.cJTApplicationText.GetUserMessage("MSHOWCHARTROW");
                _print1.Tag = "ShowChartRow";
                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _print1,
                    DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
                this.barMan.Items.Add(_print1);
                _print1 = null;

                _print1 = new DevExpress.XtraBars.BarButtonItem();
                _print1.Caption = FDVLib.cJTApplicationText.GetUserMessage("MHIDECHART");
                _print1.Tag = "HideChart";
                this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _print1,
                    DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
                this.barMan.Items.Add(_print1);
                _print1 = null;

            }



            _print1 = new DevExpress.XtraBars.BarButtonItem();
            _print1.Caption = FDVLib.cJTApplicationText.GetUserMessage("ExportToExcel");
            _print1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            AddImage("ExportSmall");
            _print1.ImageIndex = this.toolBarImgs.Images.Count - 1;
            _print1.Tag = "ExportToExcel";
            this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _print1,
                DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
            this.barMan.Items.Add(_print1);
            _print1 = null;
            _print1 = new DevExpress.XtraBars.BarButtonItem();
            // This caption comes from GetMenuText, not GetUserMessage, so its key is looked up as
            // menu text.
            _print1.Caption = FDVLib.cJTApplicationText.GetMenuText("MSearch_ShowDetails");
            _print1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            AddImage("ZoomIn");
            _print1.ImageIndex = this.toolBarImgs.Images.Count - 1;
            // The Tag "Get" is the same string BuildAnalyseToolBar compares s_dettype against
            // before it reads the node's category.
            _print1.Tag = "Get";
            this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, _print1,
                DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
            this.barMan.Items.Add(_print1);
        }





        #endregion


        #region Font Methods

        /// <summary>
        /// Eventmetode som kalles når comboboksevents i fontlisten kalles
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fontname_SelectedValueChanged(object sender, System.EventArgs e)
        {
            // Null means no handler is attached. In that case nothing is raised, since invoking a
            // null delegate would throw.
            if (ComboBoxEditSelectedItemChanged != null)
            {
                // The combo box is passed on as sender and the incoming EventArgs is dropped. The
                // cJTEventArgs text "fontname" lets a shared handler tell this list from the size
                // list.
                ComboBoxEditSelectedItemChanged(sender, new cJTEventArgs("fontname"));

            }

        }
        /// <summary>
        /// Eventmetode som kalles når comboboksevents i fontstørrelseslisten kalles
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fontsize_SelectedValueChanged(object sender, System.EventArgs e)
        {
            if (ComboBoxEditSelectedItemChanged != null)
            {
                // Mirrors the font name handler with "fontsize". Both combos reach subscribers
                // through one event, told apart only by that text.
                ComboBoxEditSelectedItemChanged(sender, new cJTEventArgs("fontsize"));

            }
        }

        #endregion

        
        /// <summary>
        /// Raises the ItemClicked event.
        /// </summary>
        /// <param name="sender">The data source for the event.</param>
        /// <param name="e">A ItemClickEventArgs that contains the event data.</param>
        private void barMan_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ItemClicked != null)
            {
                // The sender becomes this control rather than the bar manager, and e is passed on
                // unchanged. Handlers read the clicked item, and its Tag, from e.Item.
                ItemClicked(this, e);
            }
        }
        #endregion

    }
}
