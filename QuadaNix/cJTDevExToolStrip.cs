/*
 * Builds a DevExpress toolbar inside a user control, taking its buttons either from menu rows read
 * from the database or from fixed builder methods chosen by the form type and detail type given to
 * the constructor. The constructor creates the image list, bar, dock control and bar manager, then
 * runs one build path between BeginInit and EndInit. ISYE nodes and unknown form types load rows
 * through ItemsFromDB, which calls GetToolbarFromDB to query and fall back; DETAIL and READONLY
 * try the database first and use a hard-coded builder only when no rows come back. The builders
 * follow one pattern: add an image with AddImage, set the item's ImageIndex into the shared list,
 * link the item to the bar and register it with the bar manager. After construction, callers find
 * items by their Tag string to show, hide, enable, rename or re-icon them, or append new ones.
 */
namespace QuadaNix
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using FDVLib;
    using FDVSQL;
    using FDVUserMessage;
    using DevExpress.XtraEditors;
    using DevExpress.XtraBars;
    using CommonLibraries.DatabaseManager;

    public partial class cJTDevExToolStrip : XtraUserControl
    {
        /// <summary>
        /// Connection kept for the database loads and passed unchanged to ItemsFromDB; the shorter
        /// constructors leave it null.
        /// </summary>
        private CommonLibraries.DatabaseManager.DatabaseHandler activeconn;

        /// <summary>
        /// Owns every toolbar item; the Tag-based methods below walk its Items collection, which
        /// also holds drop-down children that are not linked on the bar.
        /// </summary>
        private BarManager barMan;
        private Bar bar;
        private BarDockControl barDockTop;
        /// <summary>
        /// Shared image list for all items. Images are only ever appended, so right after AddImage
        /// a new item's index is Count - 1. The fixed indices in the builders depend on how many
        /// images were added before them.
        /// </summary>
        private ImageList toolBarImgs;

        private BarButtonItem btn_prev;
        private BarButtonItem btn_next;

        /// <summary>
        /// Optional tree node; its NodeType and ObjectCategory select the ISYE path, and for FORM
        /// bars it supplies the category of the extra buttons.
        /// </summary>
        cNodeType objnode;
        private string s_formtype;
        /// <summary>
        /// Detail type from the constructor; may be null, which GetToolbarType turns into an empty
        /// string.
        /// </summary>
        private string s_dettype;

        public event EventHandler ItemClicked;
        public event EventHandler ComboBoxEditSelectedItemChanged;

        /// <summary>
        /// Exposes the manager so a host can reach its items or events directly.
        /// </summary>
        public BarManager JTBarManager
        {
            get
            {
                return barMan;
            }
        }

        /// <summary>
        /// Hides every item the manager holds, drop-down children included, and leaves Enabled
        /// unchanged; ShowToolbarItem brings single items back by tag.
        /// </summary>
        public void HideItems()
        {
            foreach (BarItem jTBarMenuItem in barMan.Items)
            {
                jTBarMenuItem.Visibility = BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Appends the named image from cFDVImageRes.GetJTImage to the shared list; callers read
        /// Images.Count - 1 afterwards to get its index.
        /// </summary>
        public void AddImage(string simagename)
        {
            toolBarImgs.Images.Add(WelriLix.cFDVImageRes.GetJTImage(simagename));
        }
        //-------------------------------------------------------------------------------------
        public string GetToolbarType()
        {
            if (s_dettype != null) return s_dettype;
            else return "";
        }
        //-------------------------------------------------------------------------------------
        public void ShowToolbarItem(string stag)
        {
            // Compares each item's Tag through ToString. String tags set by the builders match
            // directly, while items loaded from the database carry a cJTMenuEvent and match only
            // through its ToString. The loop does not stop at the first hit, so every item with
            // the same tag is shown.
            foreach (BarItem jTBarMenuItem in barMan.Items)
            {
                if (jTBarMenuItem.Tag.ToString() == stag)
                {
                    jTBarMenuItem.Visibility = BarItemVisibility.Always;
                }
            }
        }

        public void HideToolbarItem(string stag)
        {
            // Same matching as ShowToolbarItem; every item with the tag is hidden.
            foreach (BarItem jTBarMenuItem in barMan.Items)
            {
                if (jTBarMenuItem.Tag.ToString() == stag)
                {
                    jTBarMenuItem.Visibility = BarItemVisibility.Never;
                }
            }
        }

        public void DisableToolbar()
        {
            // Disables every registered item, drop-down children included; EnableToolbarItem turns
            // them back on one tag at a time.
            foreach (BarItem jTBarMenuItem in barMan.Items)
            {
                jTBarMenuItem.Enabled = false;
            }
        }
        //-------------------------------------------------------------------------------------
        public void EnableToolbarItem(string tag, bool shouldEnable)
        {
            // Sets Enabled on every item whose tag matches, so passing false disables them.
            foreach (BarItem jTBarMenuItem in barMan.Items)
            {
                if (jTBarMenuItem.Tag.ToString() == tag)
                {
                    jTBarMenuItem.Enabled = shouldEnable;
                }
            }
        }
        //-------------------------------------------------------------------------------------
        public void ChangeToolbarItem(string soldtag, string stag, string stext, string sicon, bool vis)
        {

            // Finds items by the old tag and replaces it, so later calls must use stag. A new icon
            // is appended while the old image stays in the list, so each icon change grows the
            // list by one. Example: with 5 images, a change adds the sixth and sets ImageIndex to
            // 5.
            foreach (BarItem jTBarMenuItem in barMan.Items)
            {
                if (jTBarMenuItem.Tag.ToString() == soldtag)
                {
                    jTBarMenuItem.Tag = stag;
                    jTBarMenuItem.Caption = stext;
                    jTBarMenuItem.Visibility = (vis ? BarItemVisibility.Always : BarItemVisibility.Never);
                    // A null or empty icon name keeps the item's current image.
                    if (sicon != null && sicon.Length > 0)
                    {
                        AddImage(sicon);
                        jTBarMenuItem.ImageIndex = toolBarImgs.Images.Count - 1;
                    }
                }
            }
        }
        //-------------------------------------------------------------------------------------
        public void AddToolbarItem(string stag, string stext, string sicon)
        {
            // Appends a button after those already on the bar, since links are added in call
            // order; its tag is a plain string, so the Tag-based methods match it directly.
            BarButtonItem jTBarMenuItem =new BarButtonItem();
            jTBarMenuItem.Caption = stext;
            jTBarMenuItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            jTBarMenuItem.Tag = stag;
            if (sicon != null && sicon.Length > 0)
            {
                AddImage(sicon);
                jTBarMenuItem.ImageIndex = toolBarImgs.Images.Count - 1;
            }
            // The link places the item on the bar; adding it to the manager's Items below
            // registers it for the Tag lookups and for the manager's ItemClick.
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, jTBarMenuItem, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(jTBarMenuItem);

        }

        /// <summary>
        /// Same as the three-argument overload but also sets a tooltip hint; here the paint style
        /// is set after the image.
        /// </summary>
        public void AddToolbarItem(string buttonTag, string buttonCaption, string buttonHint, string buttonIcon)
        {
            BarButtonItem jTBarMenuItem = new BarButtonItem();
            jTBarMenuItem.Tag = buttonTag;
            jTBarMenuItem.Caption = buttonCaption;
            jTBarMenuItem.Hint = buttonHint;
            if (buttonIcon != null && buttonIcon.Length > 0)
            {
                AddImage(buttonIcon);
                jTBarMenuItem.ImageIndex = toolBarImgs.Images.Count - 1;
            }
            jTBarMenuItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, jTBarMenuItem, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(jTBarMenuItem);
        }

        /// <summary>
        /// Non-empty only on the ISYE path; the constructor then uses the database-only build, and
        /// GetToolbarFromDB also calls GetToolsISYE.
        /// </summary>
        private string s_isyecat = "";
        /// <summary>
        /// Default configuration passed to GetToolsISYE; replaced by the text after "ISYE_" when
        /// the node type has that prefix.
        /// </summary>
        private string s_isyeconf = "EBA";
        /// <summary>
        /// Each constructor ends in the four-argument one, with null for every argument not given.
        /// </summary>
        public cJTDevExToolStrip()
            : this(null, null)
        {
        }

        public cJTDevExToolStrip(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_formType)
            : this(conn, s_formType, null, null)
        {
        }

        public cJTDevExToolStrip(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_formType, string s_detType)
            : this(conn, s_formType, s_detType, null)
        {
        }

        public cJTDevExToolStrip(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_formType, string s_detType, cNodeType objNode)
        {
            // These fields must be set before the build below, because ItemsFromDB and
            // GetToolbarFromDB read s_isyecat and the dispatch reads s_dettype.
            activeconn = conn;
            s_formtype = s_formType;
            s_dettype = s_detType;
            objnode = objNode;
            // Example: NodeType "ISYE_ABC" sets s_isyecat to the node's ObjectCategory and
            // s_isyeconf to "ABC"; NodeType "ISYEX" sets only the category and keeps the default
            // configuration. Without such a node, a detail type starting with "ISYE" becomes the
            // category itself.
            if (objnode != null && objnode.NodeType.StartsWith("ISYE"))
            {
                s_isyecat = objnode.ObjectCategory;
                if (objnode.NodeType.StartsWith("ISYE_"))
                {
                    s_isyeconf = objnode.NodeType.Substring(5);
                }
            }
            else if (s_dettype != null && s_dettype.StartsWith("ISYE"))
            {
                s_isyecat = s_dettype;
            }
           
            this.Font = FDVLib.cJTFonts.JTFont;
            // The image list starts empty here, which the fixed ImageIndex values in the builders
            // rely on.
            this.toolBarImgs = new System.Windows.Forms.ImageList();
            this.toolBarImgs.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            barDockTop = new BarDockControl();
            barDockTop.Dock = DockStyle.Fill;
            bar = new Bar();
            bar.DockCol = 0;
            bar.DockRow = 0;
            bar.DockStyle = BarDockStyle.Top;
            // MultiLine and UseWholeRow let the buttons wrap onto more rows across the full width.
            bar.OptionsBar.MultiLine = true;
            bar.OptionsBar.UseWholeRow = true;
            bar.OptionsBar.DisableCustomization = true;
            // The bar and dock control are registered with the manager, the manager is bound to
            // this control as its form, and the image list is assigned so ImageIndex values
            // resolve against toolBarImgs.
            barMan = new BarManager();
            barMan.Bars.Add(bar);
            barMan.DockControls.Add(barDockTop);
            barMan.Form = this;
            barMan.AllowCustomization = false;
            barMan.MainMenu = bar;
            barMan.Images = toolBarImgs;

            // Clicks on any item the manager holds, including items added later, arrive through
            // this one ItemClick handler.
            barMan.ItemClick += barMan_ItemClick;

            ((System.ComponentModel.ISupportInitialize)(barMan)).BeginInit();
            // The manager stays in initialization and layout stays suspended while items are
            // added; the matching EndInit and ResumeLayout close the constructor, so every build
            // path must finish before them.
            this.SuspendLayout();

            // On the ISYE path the form type, not the detail type, is the category, and there is
            // no hard-coded fallback, so the bar stays empty if no rows are left.
            if (s_isyecat.Length > 0)
            {
                ItemsFromDB(activeconn, objnode, s_formtype, "STD", 1);
            }
            else
            {
                if (s_formtype == "DETAIL")
                {
                    // Rows for the detail type win; the dispatch below runs only when ItemsFromDB
                    // returns false, which includes a failed query.
                    if (!ItemsFromDB(activeconn, objnode, s_detType, "STD", 1))
                    {
                        // A null or empty detail type skips the dispatch and gets the generic
                        // detail toolbar.
                        if (s_dettype !=null && s_dettype.Length>0)
                        {
                            try
                            {
                                // The tests run top to bottom and the first match wins, so the
                                // longer "REL" prefixes must stay above the three-letter "IMG" and
                                // "DOC" tests. The length checks reject a bare prefix: "EQUREL"
                                // alone has length 6, fails "> 7", matches nothing further down
                                // and ends in BuildDetailToolBar.
                                if (s_dettype.Length > 7 && s_dettype.Substring(0, 6) == "IMGREL")
                                {
                                    BuildImageToolBar();
                                }
                                else if (s_dettype.Length > 7 && s_dettype.Substring(0, 6) == "DOCREL")
                                {
                                    BuildDocToolBar(s_dettype);
                                }
                                else if (s_dettype.Length > 7 && s_dettype.Substring(0, 6) == "EQUREL")
                                {
                                    BuildEquipRelToolBar(s_dettype);
                                }
                                else if (s_dettype.Length > 7 && s_dettype.Substring(0, 6) == "JOBREL")
                                {
                                    BuildJobRelToolBar(s_dettype);
                                }
                                else if (s_dettype.Length > 5 && s_dettype.Substring(0, 4) == "TILS")
                                {
                                    // "TILSTAND_DP" anywhere in the type chooses the damage-part
                                    // bar; any other "TILS" type of length 6 or more gets the
                                    // condition bar.
                                    if (s_dettype.IndexOf("TILSTAND_DP") > -1)
                                    {
                                        BuildDamPartToolBar();
                                    }
                                    else
                                    {
                                        BuildCondRelToolBar();
                                    }
                                }
                                else if (s_dettype.Length > 5 && s_dettype.Substring(0, 4) == "KONS")
                                {
                                    BuildConseptRelToolBar();
                                }
                                else if (s_dettype == "BILDESERIE")
                                {
                                    BuildImageSerieToolBar();
                                }
                                else if (s_dettype == "ANMODNREL")
                                {
                                    // Four cases share BuildBestRelToolBar and pass it the detail
                                    // type; "ANMODNLINJER" matches anywhere in the text, the other
                                    // three only as the whole type.
                                    BuildBestRelToolBar(s_dettype);
                                }
                                else if (s_dettype == "ART_ART")
                                {
                                    BuildArtEquipRelToolBar();
                                }
                                else if (s_dettype == "ART_U")
                                {
                                    BuildEquipmentArticleRelationToolBar();
                                }
                                else if (s_dettype == "BESTORDERREL")
                                {
                                    BuildBestRelToolBar(s_dettype);
                                }
                                else if (s_dettype.IndexOf("ANMODNLINJER") > -1)
                                {
                                    BuildBestRelToolBar(s_dettype);
                                }
                                else if (s_dettype == "BESTORDERLINJER_LAY")
                                {
                                    BuildBestRelToolBar(s_dettype);
                                }
                                else if (s_dettype == "SJA_J" || s_dettype == "SJA_JS")
                                {
                                    BuildSJAToolBar(s_dettype);
                                }
                                else if (s_dettype.IndexOf("IMG_VAR") > -1)
                                {
                                    // Tested before the plain "IMG" prefix, so a type such as
                                    // "IMG_VAR_X" gets the variant bar, not the image bar.
                                    BuildImageVarToolBar();
                                }
                                else if (s_dettype == "DOK_MOTTAKER")
                                {
                                    BuildDokMottakerToolBar();
                                }
                                else if (s_dettype.Substring(0, 3) == "IMG")
                                {
                                    BuildImageToolBar();
                                }
                                else if (s_dettype.Substring(0, 3) == "DOC")
                                {
                                    BuildDocToolBar(s_dettype);
                                }
                                else if (s_dettype == "EIE_REL")
                                {
                                    BuildEiendomToolBar();
                                }
                                else if (s_dettype == "UTS_REL")
                                {
                                    BuildUtsRelToolBar();
                                }
                                else if (s_dettype == "EIENDOMMER")
                                {
                                    BuildEiendommerToolBar();
                                }
                                else if (s_dettype == "BRUKSRETT")
                                {
                                    BuildBruksrettToolBar();
                                }
                                else if (s_dettype == "HISTORY_U")
                                {
                                }
                                else if (s_dettype == "ISYKODE_LEACPI")
                                {
                                    BuildKpiToolbar();
                                }
                                else
                                {
                                    // Reached by any type not matched above; "HISTORY_U" is
                                    // matched above with an empty body, so it gets no built-in
                                    // buttons at all.
                                    BuildDetailToolBar();
                                }

                                // Runs after whichever branch built the bar. Any type containing
                                // "_LAY", except those starting with "IMG" or "DOC", gets an extra
                                // "ShowDataInList" button appended without an image. Example:
                                // "BESTORDERLINJER_LAY" gets the BuildBestRelToolBar buttons plus
                                // this one.
                                if (s_detType.IndexOf("_LAY") > -1 && s_dettype.Substring(0, 3) != "IMG" && s_dettype.Substring(0, 3) != "DOC")
                                {
                                    //Vi må legge til egen knapp her. Går bare automatisk på BarDropDown.
                                    BarButtonItem jTBarMenuItem = null;
                                    jTBarMenuItem = new BarButtonItem();
                                    jTBarMenuItem.Tag = "ShowDataInList";
                                    jTBarMenuItem.Caption = cJTApplicationText.GetUserMessage("TBMShowInList");
                                    bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, jTBarMenuItem, BarItemPaintStyle.CaptionGlyph));
                                    barMan.Items.Add(jTBarMenuItem);
                                }
                            }
                            catch
                            {
                                // Any exception from the dispatch or a builder lands here. Buttons
                                // the failed builder had already added stay on the bar, and the
                                // generic detail buttons are appended after them. A detail type
                                // shorter than three characters that reaches a Substring(0, 3)
                                // test also ends here.
                                BuildDetailToolBar();
                            }
                        }
                        else
                        {
                            BuildDetailToolBar();
                        }
                    }
                }
                else if (s_formtype == "DEF_JOBB")
                {
                    // DEF_JOBB and NC_JOBB share one builder and differ only in the flag passed.
                    BuildDefectToolBar(true);
                }
                else if (s_formtype == "REL_JOBB")
                {
                    BuildRelJobToolBar();
                }
                else if (s_formtype == "NC_JOBB")
                {
                    BuildDefectToolBar(false);
                }

                else if (s_formtype == "RTF")
                {
                    BuildRTFToolBar();
                }
                else if (s_formtype == "FORM")
                {
                    BuildFormToolBar();
                }
                else if (s_formtype == "PRINTFORM")
                {
                  BuildPrintFormToolBar();
                }
                else if (s_formtype == "FORMCLOSE")
                {
                    BuildFormCloseToolBar();
                }
                else if (s_formtype == "JOBPLAN")
                {
                    BuildJobPlanToolBar();
                }
                else if (s_formtype == "MDBLOV")
                {
                   BuildMDBLOVToolBar();
                }
                else if (s_formtype == "KONFIG")
                {
                    BuildConfigToolBar();
                }
                else if (s_formtype == "READONLY")
                {
                    // Like DETAIL: database rows for the detail type first, the fixed read-only
                    // bar only when none are found.
                    if (!ItemsFromDB(activeconn, objnode, s_detType, "STD", 1))
                    {
                        BuildReadOnlyToolBar();
                    }
                }
                else if (s_formtype == "ShowPicture")
                {
                    BuildShowPictureToolBar();
                }
                else
                {
                    // Any other form type, including null, is used directly as the menu category,
                    // with no hard-coded fallback.
                    ItemsFromDB(activeconn, objnode, s_formtype, "STD", 1);
                }

                if (s_formtype == "FORM" && objnode != null)
                {
                    // Extra rows are appended after the form buttons, using the category
                    // "ObjectCategory-ObjectCatType" and the variant "EXTRABTN", which in
                    // GetToolbarFromDB also admits rows of menu type TOOLBAR. This sits inside the
                    // non-ISYE branch, so ISYE nodes never get these extras.
                    ItemsFromDB(activeconn, objnode, objnode.ObjectCategory + "-" + objnode.ObjectCatType, "EXTRABTN", 1);
                }
            }
            // Set after all items exist, so the user cannot open quick customization or drag the
            // bar.
            bar.OptionsBar.AllowQuickCustomization = false;
            bar.OptionsBar.DrawDragBorder = false;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            // The dock control fills this control, and AutoSize lets the control grow with the
            // bar's rows.
            this.Controls.Add(barDockTop);
            this.AutoSize = true;

            ((System.ComponentModel.ISupportInitialize)(barMan)).EndInit();
            // False resumes layout without forcing an immediate layout pass.
            this.ResumeLayout(false);
        }


        //------------------------ Toolbar image ----------------------

        private void BuildShowPictureToolBar()
        {
            // Icon-only buttons: only Hint is set, no Caption. The fixed indices 0 to 6 line up
            // with the AddImage calls only because this is the sole builder on the ShowPicture
            // path and the list starts empty.
            BarButtonItem jTBarMenuItemPrev = new BarButtonItem();
            jTBarMenuItemPrev.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            jTBarMenuItemPrev.Hint = cJTApplicationText.GetMenuText("ToolTipPrev");
            AddImage("Previous");
            jTBarMenuItemPrev.ImageIndex = 0;
            jTBarMenuItemPrev.Tag = "Previous";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, jTBarMenuItemPrev, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(jTBarMenuItemPrev);

            BarButtonItem jTBarMenuItemNext = new BarButtonItem();
            jTBarMenuItemNext.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            jTBarMenuItemNext.Hint = cJTApplicationText.GetMenuText("ToolTipNext");
            AddImage("Next");
            jTBarMenuItemNext.ImageIndex = 1;
            jTBarMenuItemNext.Tag = "Next";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, jTBarMenuItemNext, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(jTBarMenuItemNext);

            BarButtonItem jTBarMenuItemZoomIn = new BarButtonItem();
            jTBarMenuItemZoomIn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            jTBarMenuItemZoomIn.Hint = cJTApplicationText.GetMenuText("ToolTipZoomIn");
            AddImage("ZoomIn");
            jTBarMenuItemZoomIn.ImageIndex = 2;
            jTBarMenuItemZoomIn.Tag = "ZoomIn";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, jTBarMenuItemZoomIn, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(jTBarMenuItemZoomIn);

            BarButtonItem jTBarMenuItemZoomOut = new BarButtonItem();
            jTBarMenuItemZoomOut.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            jTBarMenuItemZoomOut.Hint = cJTApplicationText.GetMenuText("ToolTipZoomOut");
            AddImage("ZoomOut");
            jTBarMenuItemZoomOut.ImageIndex = 3;
            jTBarMenuItemZoomOut.Tag = "ZoomOut";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, jTBarMenuItemZoomOut, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(jTBarMenuItemZoomOut);

            BarButtonItem jTBarMenuItemRotateRight = new BarButtonItem();
            jTBarMenuItemRotateRight.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            jTBarMenuItemRotateRight.Hint = cJTApplicationText.GetMenuText("ToolTipRotateR");
            AddImage("RotateLeft");
            jTBarMenuItemRotateRight.ImageIndex = 4;
            jTBarMenuItemRotateRight.Tag = "RotateRight";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, jTBarMenuItemRotateRight, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(jTBarMenuItemRotateRight);

            BarButtonItem jTBarMenuItemRotateLeft = new BarButtonItem();
            jTBarMenuItemRotateLeft.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            jTBarMenuItemRotateLeft.Hint = cJTApplicationText.GetMenuText("ToolTipRotateL");
            AddImage("RotateRight");
            jTBarMenuItemRotateLeft.ImageIndex = 5;
            jTBarMenuItemRotateLeft.Tag = "RotateLeft";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, jTBarMenuItemRotateLeft, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(jTBarMenuItemRotateLeft);
            //----------------------------
            BarButtonItem jTBarMenuItemCopyIMG = new BarButtonItem();
            jTBarMenuItemCopyIMG.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            jTBarMenuItemCopyIMG.Hint = cJTApplicationText.GetMenuText("ToolTipCopyIMG");
            AddImage("Copy");
            jTBarMenuItemCopyIMG.ImageIndex = 6;
            jTBarMenuItemCopyIMG.Tag = "Copy";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, jTBarMenuItemCopyIMG, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(jTBarMenuItemCopyIMG);
        }

        //------------------------End Toolbar image ----------------------

        //------------------------Toolbar-form-----------------------
        private void BuildMDBLOVToolBar()
        {
            // Two buttons with fixed indices 0 and 1, matching the two images added here to an
            // empty list; the "Cancel" button uses the "Previous" image.
            BarButtonItem jTBarMenuItemCancel = new BarButtonItem();
            jTBarMenuItemCancel.Caption = cJTApplicationText.GetMenuText("MCancel");
            jTBarMenuItemCancel.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            AddImage("Previous");
            jTBarMenuItemCancel.ImageIndex = 0;
            jTBarMenuItemCancel.Tag = "Cancel";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, jTBarMenuItemCancel, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(jTBarMenuItemCancel);

            BarButtonItem jTBarMenuItemReturn = new BarButtonItem();
            jTBarMenuItemReturn.Caption = cJTApplicationText.GetMenuText("MExitReturn");
            jTBarMenuItemReturn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            AddImage("LinkSmall");
            jTBarMenuItemReturn.ImageIndex = 1;
            jTBarMenuItemReturn.Tag = "RegisterRel";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, jTBarMenuItemReturn, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(jTBarMenuItemReturn);
        }

        private void BuildJobPlanToolBar()
        {
            // "SearchEdit" below adds no image of its own and reuses index 0, so the
            // "GenJobPlanSmall" image added later lands at index 1.
            BarButtonItem jTBarMenuItemSearch = new BarButtonItem();
            jTBarMenuItemSearch.Caption = cJTApplicationText.GetMenuText("TBMSearchJP");
            jTBarMenuItemSearch.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            AddImage("SearchSmall");
            jTBarMenuItemSearch.ImageIndex = 0;
            jTBarMenuItemSearch.Tag = "Search";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, jTBarMenuItemSearch, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(jTBarMenuItemSearch);


            BarButtonItem jTBarMenuItemSearchEdit = new BarButtonItem();
            jTBarMenuItemSearchEdit.Caption = cJTApplicationText.GetMenuText("TBMSearchEdit");
            jTBarMenuItemSearchEdit.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            jTBarMenuItemSearchEdit.ImageIndex = 0;
            jTBarMenuItemSearchEdit.Tag = "SearchEdit";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, jTBarMenuItemSearchEdit, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(jTBarMenuItemSearchEdit);

            // The generate button appears only for an admin or a user whose name equals the
            // database owner ignoring case, and only when the "GenerateJobPlan" parameter is "yes"
            // in any case; a null parameter leaves it out.
            string sgen = cStartData.GetJTParameter("GenerateJobPlan");
            if (cStartData.CheckIfAdmin() || cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper())
            {
                if (sgen != null && sgen.ToString().ToLower() == "yes")
                {
                    BarButtonItem jTBarMenuItemGenJP = new BarButtonItem();
                    jTBarMenuItemGenJP.Caption = cJTApplicationText.GetMenuText("TBMGenJobPlan");
                    jTBarMenuItemGenJP.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                    AddImage("GenJobPlanSmall");
                    jTBarMenuItemGenJP.ImageIndex = 1;
                    jTBarMenuItemGenJP.Tag = "GenJobPlan";
                    bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, jTBarMenuItemGenJP, BarItemPaintStyle.CaptionGlyph));
                    barMan.Items.Add(jTBarMenuItemGenJP);
                }
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, and turns
        /// null into an empty string. Example: it's becomes it''s.
        /// </summary>
        private static string QuoteSql(string value)
        {
            if (value == null) return "";
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Fills ds with menu rows for category s_cat, variant s_var and level i_lev, then retries
        /// with broader keys while no rows come back. Errors are shown to the user and not
        /// rethrown, so callers see a failure only in what ds holds afterwards.
        /// </summary>
        private void GetToolbarFromDB(CommonLibraries.DatabaseManager.DatabaseHandler conn, ref DataSet ds, string s_cat, string s_var, int i_lev)
        {
            string userMsg = "OK";
            try
            {
                string svar = s_var;
                // A null or empty variant is queried as "STD", but the EXTRABTN test in the query
                // still uses the raw s_var.
                if (s_var == null || s_var.Length == 0)
                {
                    svar = "STD";
                }
                // A row matches when its brukerid is the literal '%' or the current user, its menu
                // type is one of those listed, and either kategori-variant equals s_cat or
                // kategori equals s_cat with variant svar. Rows come back in sortering order,
                // which ItemsFromDB relies on for drop-down grouping. The caption column is picked
                // by LangSuffix, and ItemsFromDB reads the same column name.
                userMsg = conn.GetDataSet(ds, "jtmenyelementer",
                    "select kategori, variant, nivaa, ledetekst_" + cStartData.LangSuffix +
                    ", hendelse, ikon, navn, tilhorer, type, startgruppe, modul, kommando from jtmenyelementer where " +
                    "(menytype = 'NULL' or menytype = 'DETTOOLBAR' or menytype = 'POPUPANDTOOLBAR' or (menytype = 'TOOLBAR' and '" + QuoteSql(s_var) + "' = 'EXTRABTN')) and " +
                    "brukerid in ('%','" + QuoteSql(cStartData.JTUser) + "') and ((kategori ||'-'|| variant = '" + QuoteSql(s_cat) + "') or (kategori = '" + QuoteSql(s_cat) + "' and variant = '" + QuoteSql(svar) + "')) and nivaa = " + i_lev.ToString() + " order by sortering");
                // A result other than "OK" from GetDataSet becomes a DatabaseException, so the
                // catch below shows its message.
                if (userMsg != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(userMsg);
                }

                // On the ISYE path the same DataSet goes to GetToolsISYE before the row count
                // check, so whatever that call leaves in the first table counts toward the
                // fallback decision.
                if (s_isyecat.Length > 0)
                {
                    cISYEReadConfig.GetToolsISYE(conn, ref ds, s_isyecat, false, s_isyeconf);
                }

                // A non-STD variant is retried as STD at the same level; only an STD query steps
                // down a level. Example: ("C-T", "EXTRABTN", 1) with no rows re-queries ("C-T",
                // "STD", 1), where menu type TOOLBAR is no longer admitted; at level 1 nothing
                // further happens. The recursion ends because each call either switches to STD or
                // lowers the level.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    if (svar != "STD")
                    {
                        GetToolbarFromDB(conn, ref ds, s_cat, "STD", i_lev);
                    }
                    else if (i_lev > 1)
                    {
                        GetToolbarFromDB(conn, ref ds, s_cat, svar, i_lev - 1);
                    }
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex)
            {
                // Both handlers only show the message; ds keeps whatever it held, and ItemsFromDB
                // goes on to read its first table.
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }
        /// <summary>
        /// Turns the rows from GetToolbarFromDB into bar buttons. It returns true when the first
        /// table has any rows, even if every row is then skipped for its module or type; the
        /// constructor uses a false result to fall back to a hard-coded builder.
        /// </summary>
        private bool ItemsFromDB(CommonLibraries.DatabaseManager.DatabaseHandler conn, cNodeType popupnode, string s_cat_in, string s_var, int i_lev)
        {
            bool b_found = false;
            string s_cat = s_cat_in;
            // "ADM" is looked up under the category "U".
            if (s_cat == "ADM") s_cat = "U";
            try
            {
                DataSet ds = new DataSet();
                GetToolbarFromDB(conn, ref ds, s_cat, s_var, i_lev);
                // If the DataSet holds no table, this indexing throws, the catch below shows the
                // message and the method returns false.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    b_found = true;

                    // Name and popup of the most recent drop-down; a later row whose "tilhorer"
                    // equals that name goes into the popup. Only the latest drop-down is tracked,
                    // so child rows must follow their parent. Example: A (BARDROPDOWN, navn X)
                    // then B (tilhorer X) puts B in A's popup; if C (BARDROPDOWN, navn Y) comes
                    // next, a later row D with tilhorer X lands on the bar.
                    string s_active = "";
                    PopupMenu m_active = null;
                    foreach (DataRow drv in ds.Tables[0].Rows)
                    {

                        BarButtonItem jTBarMenuItem;
                        bool b_modulenabled = true;
                        // Rows naming a module are skipped when cStartData.CheckModule rejects it;
                        // rows with an empty modul always pass.
                        if (drv["modul"].ToString().Length > 0)
                        {
                            if (!cStartData.CheckModule(drv["modul"].ToString()))
                            {
                                b_modulenabled = false;
                            }
                        }

                        if (b_modulenabled)
                        {
                            // Only these three row types make buttons; rows of any other type are
                            // ignored.
                            if (drv["type"].ToString() == "BARITEM" || drv["type"].ToString() == "BARITEMFRM" || drv["type"].ToString() == "BARDROPDOWN")
                            {
                                jTBarMenuItem = new BarButtonItem();
                                jTBarMenuItem.Caption = drv["ledetekst_" + cStartData.LangSuffix].ToString();
                                jTBarMenuItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                                // The Tag holds a cJTMenuEvent built from "hendelse" and
                                // "kommando" rather than a plain string, so the Tag-based methods
                                // match it only through its ToString.
                                cJTMenuEvent obj_jtmenu = new cJTMenuEvent(drv["hendelse"].ToString(), drv["kommando"].ToString());
                                jTBarMenuItem.Tag = obj_jtmenu;
                                if (drv["ikon"].ToString().Length > 0)
                                {
                                    AddImage(drv["ikon"].ToString());
                                    jTBarMenuItem.ImageIndex = toolBarImgs.Images.Count - 1;
                                }
                                if (drv["type"].ToString() == "BARDROPDOWN")
                                {
                                    // A drop-down gets a fresh popup and becomes the active
                                    // parent; it is then placed by the tilhorer test below like
                                    // any other row.
                                    jTBarMenuItem.ButtonStyle = BarButtonStyle.DropDown;
                                    m_active = new PopupMenu();
                                    jTBarMenuItem.DropDownControl = m_active;
                                    s_active = drv["navn"].ToString();
                                }
                                // s_active starts empty and a non-empty tilhorer cannot equal it,
                                // so until the first drop-down appears every row goes onto the
                                // bar.
                                if (drv["tilhorer"].ToString().Length > 0 && drv["tilhorer"].ToString() == s_active)
                                {
                                    if (m_active != null)
                                    {
                                        // Children are registered with the manager but not linked
                                        // on the bar, so they show only inside the popup.
                                        barMan.Items.Add(jTBarMenuItem);
                                        m_active.AddItem(jTBarMenuItem);
                                    }
                                }
                                else
                                {
                                    bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, jTBarMenuItem, BarItemPaintStyle.CaptionGlyph));
                                    barMan.Items.Add(jTBarMenuItem);
                                }
                            }
                        }
                    }
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }

            // False both when no rows were found and when loading failed; the caller treats the
            // two alike.
            return b_found;
        }
        //---------------------------------------
    }

}
