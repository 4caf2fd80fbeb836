/*
 * Builds a DevExpress toolbar inside a user control. Its buttons come either from menu rows in the
 * jtmenyelementer table or from fixed builder methods, chosen by form type and detail type
 * strings. The constructor sets up one Bar, its BarManager, a dock control and a shared ImageList,
 * then picks the source. ISYE nodes and unknown form types read the database, DETAIL forms try the
 * database and fall back to prefix-matched builders, and known form types use fixed builders. Each
 * button is registered both as a bar link and as a manager item, and its ImageIndex points into
 * the shared image list; the public methods later hide, retag or append buttons by their Tag.
 */
using DevExpress.XtraBars;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace SeldaNex
{
    public partial class cJTDevExToolStrip : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Connection handed to ItemsFromDB and on to GetToolbarFromDB for the menu query; the
        /// parameterless constructor leaves it null.
        /// </summary>
        private JTDBConn.cDBConn activeconn;
        /// <summary>
        /// Holds every button created here, including drop-down children. HideItems,
        /// HideToolbarItem and ChangeToolbarItem walk its Items collection, so a button must be
        /// added here to be reachable by them.
        /// </summary>
        private BarManager barMan;
        private Bar bar;
        BarDockControl barDockTop;
        /// <summary>
        /// Shared image list assigned to barMan.Images. Images are only ever appended, so a
        /// button's ImageIndex is the position its image had when added, usually Images.Count - 1
        /// right after AddImage.
        /// </summary>
        private ImageList toolBarImgs;
        private BarButtonItem btn_prev;
        private BarButtonItem btn_next;
        /// <summary>
        /// Node from the four-argument constructor. Its NodeType and ObjectCategory select the ISYE
        /// path, and for FORM toolbars its ObjectCategory and ObjectCatType form the extra-button
        /// category.
        /// </summary>
        private WELDEBEX.cNodeType objnode;
        /// <summary>
        /// Compared against fixed names such as DETAIL, FORM or RTF to choose a builder, and used
        /// as the menu category when no fixed name matches.
        /// </summary>
        private string s_formtype;
        /// <summary>
        /// Used only for DETAIL forms: it is the menu category first, and when the database has no
        /// rows for it, its prefix or exact value picks a fallback builder.
        /// </summary>
        private string s_dettype;

        public event System.EventHandler ItemClicked;
        public event System.EventHandler ComboBoxEditSelectedItemChanged;

        /// <summary>
        /// Get bar manager for the toolbar
        /// </summary>
        public BarManager JTBarManager { get { return barMan; } }

        /// <summary>
        /// Hide all toolbar items
        /// </summary>
        public void HideItems()
        {
            // Items placed only inside drop-down popups are hidden too, since ItemsFromDB also
            // adds them to barMan.Items.
            foreach (BarItem itm in barMan.Items)
            {
                itm.Visibility = BarItemVisibility.Never;
            }
        }
        /// <summary>
        /// Add toolbar image
        /// </summary>		
        public void AddImage(string simagename)
        {
            // Appends the image looked up by name to the end of the list. Callers read its index
            // as Images.Count - 1 right after this call, so no other image may be added in
            // between.
            toolBarImgs.Images.Add(LanviZo.cLanviZo.GetJTImage(simagename));
        }

        /// <summary>
        /// Hide toolbarbutton with tag
        /// </summary>		
        public void HideToolbarItem(string stag)
        {
            // Does not stop at the first match, so every item carrying the tag is hidden.
            foreach (BarItem itm in barMan.Items)
            {
                // The as-string cast turns non-string tags into null, so buttons built by
                // ItemsFromDB, which carry a cJTMenuEvent tag, never match a non-null stag.
                // Passing null instead hides every item whose Tag is not a string.
                if (itm.Tag as string == stag)
                {
                    itm.Visibility = BarItemVisibility.Never;
                }
            }
        }

        /// <summary>
        /// Change toolbarbutton tag and icon
        /// </summary>		
        public void ChangeToolbarItem(string soldtag, string stag, string stext, string sicon, bool vis)
        {
            foreach (BarItem itm in barMan.Items)
            {
                // Uses the same string comparison as HideToolbarItem, so only string-tagged
                // buttons can change, and every match is changed, not just the first.
                if (itm.Tag as string == soldtag)
                {
                    itm.Tag = stag;
                    itm.Caption = stext;
                    itm.Visibility = vis ? BarItemVisibility.Always : BarItemVisibility.Never;
                    // A null or empty icon name keeps the current image. Otherwise a new image is
                    // appended even if that name was added before, once per matching item.
                    if (sicon != null && sicon.Length > 0)
                    {
                        AddImage(sicon);
                        itm.ImageIndex = toolBarImgs.Images.Count - 1;
                    }
                }
            }
        }

        /// <summary>
        /// Add toolbarbutton
        /// </summary>		
        public void AddToolbarItem(string stag, string stext, string sicon)
        {
            // Buttons added here come after all buttons built in the constructor, at the end of
            // the bar.
            BarButtonItem toolBtn = new BarButtonItem();
            toolBtn.Caption = stext;
            // The hint uses the same text key for every button added here, whatever stag and stext
            // are.
            toolBtn.Hint = JTLib.cJTApplicationText.GetMenuText("ToolTipNewRelation");
            toolBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            toolBtn.Tag = stag;
            if (sicon != null && sicon.Length > 0)
            {
                AddImage(sicon);
                toolBtn.ImageIndex = toolBarImgs.Images.Count - 1;
            }
            // Both steps are needed: the link makes the button show on the bar, and the manager
            // item makes it reachable by the hide and change methods.
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, toolBtn, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(toolBtn);

        }
        /// <summary>
        /// Constructs a toolbar with menus defined in the database
        /// </summary>				
        public cJTDevExToolStrip()
            : this(null, null)
        { }

        /// <summary>
        /// The shorter constructors fill missing arguments with null. The parameterless one ends
        /// with a null form type, which matches no fixed name and reaches ItemsFromDB with a null
        /// connection and category.
        /// </summary>
        public cJTDevExToolStrip(JTDBConn.cDBConn conn, string s_formType)
            : this(conn, s_formType, null, null)
        { }

        public cJTDevExToolStrip(JTDBConn.cDBConn conn, string s_formType, string s_detType)
            : this(conn, s_formType, s_detType, null)
        { }

        /// <summary>
        /// Stays empty unless the node or detail type starts with ISYE. While it is empty,
        /// GetToolbarFromDB skips the ISYE tool lookup, and the constructor takes the form-type
        /// branches instead of the ISYE path.
        /// </summary>
        private string s_isyecat = "";
        /// <summary>
        /// Configuration name passed to GetToolsISYE; it keeps this default unless the node type
        /// has the ISYE_ prefix.
        /// </summary>
        private string s_isyeconf = "EBA";
        public cJTDevExToolStrip(JTDBConn.cDBConn conn, string s_formType, string s_detType, WELDEBEX.cNodeType objNode)
        {
            activeconn = conn;
            s_formtype = s_formType;
            s_dettype = s_detType;
            objnode = objNode;
            // The node wins over the detail type. With node type ISYE_ABC, the category is the
            // node's ObjectCategory and the configuration becomes ABC, the text after the
            // five-character prefix; a plain ISYE node type keeps EBA. Only when there is no such
            // node is a detail type starting with ISYE used as the category itself.
            if (objnode != null && objnode.NodeType.StartsWith("ISYE"))
            {
                s_isyecat = objnode.ObjectCategory;
                if (objnode.NodeType.StartsWith("ISYE_"))
                {
                    s_isyeconf = objnode.NodeType.Substring(5);
                }
            }
            else if (s_dettype != null && s_dettype.StartsWith("ISYE"))
                s_isyecat = s_dettype;

            this.Font = FDVLib.cJTFonts.JTFont;
            toolBarImgs = new ImageList();
            toolBarImgs.ColorDepth = ColorDepth.Depth32Bit;

            barDockTop = new BarDockControl();
            barDockTop.Dock = DockStyle.Fill;

            bar = new Bar();
            bar.DockCol = 0;
            bar.DockRow = 0;
            bar.DockStyle = BarDockStyle.Top;
            // MultiLine with UseWholeRow lets buttons wrap onto further rows instead of being cut
            // off at the edge.
            bar.OptionsBar.MultiLine = true;
            bar.OptionsBar.UseWholeRow = true;
            bar.OptionsBar.DisableCustomization = true;

            barMan = new BarManager();
            barMan.Bars.Add(bar);
            barMan.DockControls.Add(barDockTop);
            // The manager attaches to this user control rather than a parent form, so the bar
            // lives inside the control.
            barMan.Form = this;
            barMan.AllowCustomization = false;
            barMan.MainMenu = bar;
            // Every ImageIndex set on a button refers to toolBarImgs through this assignment.
            barMan.Images = toolBarImgs;
            // Clicks from bar buttons and from popup children all route to the same manager
            // handler.
            barMan.ItemClick += new ItemClickEventHandler(barMan_ItemClick);

            ((System.ComponentModel.ISupportInitialize)(barMan)).BeginInit();

            // Layout stays suspended while buttons are added and resumes at the end of the
            // constructor.
            this.SuspendLayout();

            // Build toolbar from the database entries
            if (s_isyecat.Length > 0)
            {
                // On the ISYE path the form type is the category, and GetToolbarFromDB also merges
                // in the ISYE tools. No fixed builder is tried even if nothing comes back, and the
                // FORM extra-button step below is skipped.
                ItemsFromDB(activeconn, objnode, s_formtype, "STD", 1);
            }

            else
            {
                if (s_formtype == "DETAIL")
                {     // Add toolbar for the detail tabs
                    // False means the query returned no rows after its own STD and level retries,
                    // or an exception hit before the rows were read. Only then are the fixed
                    // builders below tried.
                    if (!ItemsFromDB(activeconn, objnode, s_detType, "STD", 1))    // read from database               
                    {
                        // A null or empty detail type goes straight to BuildDetailToolBar.
                        if (s_dettype != null && s_dettype.Length > 0)      // if no valid record in the database  use standard defined
                        {
                            // The try covers the prefix tests as well as the builders. A one- or
                            // two-character detail type such as AB that matches no earlier test
                            // throws in Substring(0, 3) further down, and the catch builds the
                            // detail toolbar instead.
                            try
                            {
                                // Six-character prefixes are tested only on strings longer than
                                // seven characters. So IMGREL itself, or a seven-character
                                // DOCREL_, skips these tests and reaches the three-character IMG
                                // and DOC tests further down, which pick the same builders.
                                if (s_dettype.Length > 7 && (s_dettype.Substring(0, 6) == "IMGREL"))
                                { BuildImageToolBar(); }
                                else
                                    if (s_dettype.Length > 7 && (s_dettype.Substring(0, 6) == "DOCREL"))
                                    { BuildDocToolBar(s_dettype); }
                                    else
                                        if (s_dettype.Length > 7 && (s_dettype.Substring(0, 6) == "EQUREL"))
                                        { BuildEquipRelToolBar(); }
                                        else
                                            if (s_dettype.Length > 7 && (s_dettype.Substring(0, 6) == "JOBREL"))
                                            { BuildJobRelToolBar(); }
                                            else
                                                if (s_dettype.Length > 5 && (s_dettype.Substring(0, 4) == "TILS"))

                                                    if (s_dettype.IndexOf("TILSTAND_DP") > -1)
                                                    { BuildDamPartToolBar(); }
                                                    else
                                                    { BuildCondRelToolBar(); }

                                                else
                                                    if (s_dettype.Length > 5 && (s_dettype.Substring(0, 4) == "KONS"))
                                                    { BuildConseptRelToolBar(); }
                                                    else
                                                        if (s_dettype == "BILDESERIE")
                                                        { BuildImageSerieToolBar(); }

                                                        else
                                                            if (s_dettype == "ANMODNREL")
                                                            { BuildBestRelToolBar(s_dettype); }

                                                            else
                                                                if (s_dettype == "ART_ART")
                                                                { BuildArtEquipRelToolBar(); }
                                                                else
                                                                    if (s_dettype == "ART_U")
                                                                    { BuildEquipmentArticleRelationToolBar(); }
                                                                    else
                                                                        if (s_dettype == "BESTORDERREL")
                                                                        { BuildBestRelToolBar(s_dettype); }
                                                                        else
                                                                            if (s_dettype.IndexOf("ANMODNLINJER") > -1)
                                                                            { BuildBestRelToolBar(s_dettype); }
                                                                            else
                                                                                if (s_dettype == "BESTORDERLINJER_LAY")
                                                                                { BuildBestRelToolBar(s_dettype); }
                                                                                else
                                                                                    if (s_dettype == "SJA_J_LAY" || s_dettype == "SJA_JS_LAY")
                                                                                    { BuildSJAToolBar(s_dettype); }

                                                                                    else
                                                                                        if (s_dettype.IndexOf("IMG_VAR") > -1)   // IMG_VAR detailform
                                                                                        { BuildImageVarToolBar(); }

                                                                                        else
                                                                                            if (s_dettype == "DOK_MOTTAKER")   // DOK_MOTTAKER detailform
                                                                                            { BuildDokMottakerToolBar(); }

                                                                                        // IMAGE BANK BUTTONS
                                                                                            else
                                                                                                if (s_dettype.Substring(0, 3) == "IMG")
                                                                                                { BuildImageToolBar(); }
                                                                                                else
                                                                                                    if (s_dettype.Substring(0, 3) == "DOC")
                                                                                                    { BuildDocToolBar(s_dettype); }
                                                                                                    else
                                                                                                        if (s_dettype == "EIE_REL")
                                                                                                        { BuildEiendomToolBar(); }
                                                                                                        else
                                                                                                            if (s_dettype == "HISTORY_U")
                                                                                                            { }
                                                                                                            else
                                                                                                            { BuildDetailToolBar(); }

                                // Runs after whichever builder was chosen. A layout type such as
                                // BESTORDERLINJER_LAY gets its builder's buttons plus a
                                // ShowDataInList button at the end, while IMG and DOC prefixes are
                                // excluded. The _LAY test runs first, so Substring(0, 3) only sees
                                // strings of at least four characters.
                                if (s_detType.IndexOf("_LAY") > -1
                                    && s_dettype.Substring(0, 3) != "IMG" && s_dettype.Substring(0, 3) != "DOC")
                                {    // Add button  Show data in table list 
                                    BarButtonItem btnTab = null;
                                    btnTab = new BarButtonItem();
                                    // A plain string tag, so HideToolbarItem and ChangeToolbarItem
                                    // can find this button by ShowDataInList.
                                    btnTab.Tag = "ShowDataInList";
                                    btnTab.Caption = JTLib.cJTApplicationText.GetUserMessage("TBMShowInList");
                                    bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnTab, BarItemPaintStyle.CaptionGlyph));
                                    barMan.Items.Add(btnTab);
                                }
                            }
                            catch
                            {
                                // Any exception in the prefix chain or a builder lands here.
                                // Buttons already added before the exception are not removed, and
                                // the detail toolbar is added alongside them.
                                BuildDetailToolBar();
                            }
                        }
                        else
                        {
                            BuildDetailToolBar();
                        }
                    }
                }
                else
                    if (s_formtype == "DEF_JOBB")     // jobb defect    
                    {
                        // DEF_JOBB and NC_JOBB share BuildDefectToolBar and differ only in the
                        // flag passed: true here, false for NC_JOBB.
                        BuildDefectToolBar(true);
                    }
                    else
                        if (s_formtype == "REL_JOBB")     // rel_jobb *   
                        {
                            BuildRelJobToolBar();
                        }
                        else
                            if (s_formtype == "NC_JOBB")     // jobb nc    
                            {
                                BuildDefectToolBar(false);
                            }
                            else
                                if (s_formtype == "RTF")
                                {
                                    BuildRTFToolBar();
                                }
                                else
                                    if (s_formtype == "FORM")
                                    {
                                        BuildFormToolBar();
                                    }
                                    else
                                        if (s_formtype == "PRINTFORM")
                                        {
                                            BuildPrintFormToolBar();
                                        }
                                        else
                                            if (s_formtype == "FORMCLOSE")
                                            {
                                                BuildFormCloseToolBar();
                                            }
                                            else
                                                if (s_formtype == "JOBPLAN")
                                                {
                                                    BuildJobPlanToolBar();
                                                }
                                                else
                                                    if (s_formtype == "MDBLOV")       // Module database list of values
                                                    {
                                                        BuildMDBLOVToolBar();
                                                    }
                                                    else
                                                        if (s_formtype == "KONFIG")
                                                        {
                                                            BuildConfigToolBar();
                                                        }
                                                        else
                                                            if (s_formtype == "READONLY")
                                                            {
                                                                BuildReadOnlyToolBar();
                                                            }
                                                            else
                                                                if (s_formtype == "ShowPicture")
                                                                {
                                                                    BuildShowPictureToolBar();
                                                                }
                                                                else
                                                                {
                                                                    // Any other form type is read from the menu table
                                                                    // with itself as the category. The return value is
                                                                    // ignored, so there is no fixed fallback on this
                                                                    // branch.
                                                                    ItemsFromDB(activeconn, objnode, s_formtype, "STD", 1);
                                                                }

                // Runs only for FORM with a node, after the FORM buttons. The category joins
                // ObjectCategory and ObjectCatType with a dash, e.g. A-B, and the variant is
                // EXTRABTN. That variant is the only one that also admits TOOLBAR-type menu rows
                // in the query.
                if (s_formtype == "FORM" && objnode!=null)
                { ItemsFromDB(activeconn, objnode, objnode.ObjectCategory + "-" + objnode.ObjectCatType, "EXTRABTN", 1); }
            }

            // Together with the earlier customization settings, this keeps users from rearranging
            // or dragging the bar.
            bar.OptionsBar.AllowQuickCustomization = false;
            bar.OptionsBar.DrawDragBorder = false;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            // The dock control is the only child control; the bar and all its buttons draw inside
            // it.
            this.Controls.Add(barDockTop);
            this.AutoSize = true;
            ((System.ComponentModel.ISupportInitialize)(barMan)).EndInit();
            // Resumes layout without forcing an immediate layout pass.
            this.ResumeLayout(false);
        }


        /// <summary>
        /// Fixed image-viewer buttons with hints and icons but no captions. The literal ImageIndex
        /// values 0 to 7 assume the image list was empty before the first AddImage here. That holds
        /// because the constructor runs this builder first on a fresh list; adding images earlier
        /// would shift every icon.
        /// </summary>
        private void BuildShowPictureToolBar()
        {
            BarButtonItem btnPrev = null;
            BarButtonItem btnNext = null;
            BarButtonItem btnFull = null;
            BarButtonItem btnZoomIn = null;
            BarButtonItem btnZoomOut = null;
            BarButtonItem btnRotateL = null;
            BarButtonItem btnRotateR = null;
            BarButtonItem btnCopy = null;

            btnPrev = new BarButtonItem();
            btnPrev.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            btnPrev.Hint = JTLib.cJTApplicationText.GetMenuText("ToolTipPrev");
            AddImage("Previous");
            btnPrev.ImageIndex = 0;
            btnPrev.Tag = "Previous";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnPrev, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(btnPrev);

            btnNext = new BarButtonItem();
            btnNext.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            btnNext.Hint = JTLib.cJTApplicationText.GetMenuText("ToolTipNext");
            AddImage("Next");
            btnNext.ImageIndex = 1;
            btnNext.Tag = "Next";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnNext, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(btnNext);

            btnFull = new BarButtonItem();
            btnFull.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            btnFull.Hint = JTLib.cJTApplicationText.GetMenuText("ToolTipFullScreen");
            AddImage("FullScreen");
            btnFull.ImageIndex = 2;
            btnFull.Tag = "FullScreen";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnFull, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(btnFull);

            btnZoomIn = new BarButtonItem();
            btnZoomIn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            btnZoomIn.Hint = JTLib.cJTApplicationText.GetMenuText("ToolTipZoomIn");
            AddImage("ZoomIn");
            btnZoomIn.ImageIndex = 3;
            btnZoomIn.Tag = "ZoomIn";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnZoomIn, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(btnZoomIn);

            btnZoomOut = new BarButtonItem();
            btnZoomOut.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            btnZoomOut.Hint = JTLib.cJTApplicationText.GetMenuText("ToolTipZoomOut");
            AddImage("ZoomOut");
            btnZoomOut.ImageIndex = 4;
            btnZoomOut.Tag = "ZoomOut";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnZoomOut, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(btnZoomOut);

            btnRotateL = new BarButtonItem();
            btnRotateL.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            btnRotateL.Hint = JTLib.cJTApplicationText.GetMenuText("ToolTipRotateR");
            AddImage("RotateLeft");
            btnRotateL.ImageIndex = 5;
            btnRotateL.Tag = "RotateRight";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnRotateL, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(btnRotateL);

            btnRotateR = new BarButtonItem();
            btnRotateR.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            btnRotateR.Hint = JTLib.cJTApplicationText.GetMenuText("ToolTipRotateL");
            AddImage("RotateRight");
            btnRotateR.ImageIndex = 6;
            btnRotateR.Tag = "RotateLeft";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnRotateR, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(btnRotateR);

            btnCopy = new BarButtonItem();
            btnCopy.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            btnCopy.Hint = JTLib.cJTApplicationText.GetMenuText("ToolTipCopyIMG");
            AddImage("Copy");
            btnCopy.ImageIndex = 7;
            btnCopy.Tag = "Copy";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnCopy, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(btnCopy);
        }

        /// <summary>
        /// List-of-values toolbar with two captioned buttons, Cancel and one tagged RegisterRel.
        /// Their fixed indexes 0 and 1 follow the order of the two AddImage calls on an empty list.
        /// </summary>
        private void BuildMDBLOVToolBar()
        {
            BarButtonItem btnCancel = null;
            BarButtonItem btnReturn = null;

            btnCancel = new BarButtonItem();
            btnCancel.Caption = JTLib.cJTApplicationText.GetMenuText("MCancel");
            btnCancel.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            AddImage("Previous");
            btnCancel.ImageIndex = 0;
            btnCancel.Tag = "Cancel";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnCancel, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(btnCancel);

            btnReturn = new BarButtonItem();
            btnReturn.Caption = JTLib.cJTApplicationText.GetMenuText("MExitReturn");
            btnReturn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            AddImage("LinkSmall");
            btnReturn.ImageIndex = 1;
            btnReturn.Tag = "RegisterRel";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnReturn, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(btnReturn);
        }

        /// <summary>
        /// The search and edit-search buttons are always added. A third button is added only when
        /// the GenerateJobPlan parameter reads yes in any letter case and the user is an
        /// administrator or the database owner.
        /// </summary>
        private void BuildJobPlanToolBar()
        {
            BarButtonItem btnSearch = null;
            BarButtonItem btnSearchEdit = null;
            BarButtonItem btnGen = null;

            btnSearch = new BarButtonItem();
            btnSearch.Caption = JTLib.cJTApplicationText.GetMenuText("TBMSearchJP");
            btnSearch.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            AddImage("SearchSmall");
            btnSearch.ImageIndex = 0;
            btnSearch.Tag = "Search";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnSearch, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(btnSearch);

            btnSearchEdit = new BarButtonItem();
            btnSearchEdit.Caption = JTLib.cJTApplicationText.GetMenuText("TBMSearchEdit");
            btnSearchEdit.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            // No image is added for this button; it reuses index 0, the SearchSmall image added
            // just above.
            btnSearchEdit.ImageIndex = 0;
            btnSearchEdit.Tag = "SearchEdit";
            bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnSearchEdit, BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(btnSearchEdit);

            // A missing parameter returns null and leaves out the button. The user and owner names
            // are compared without case, so jt matches JT.
            object genObj = JTLib.cStartData.GetJTParameter("GenerateJobPlan");
            if (
                (JTLib.cStartData.CheckIfAdmin() || JTLib.cStartData.JTUser.ToUpper() == JTLib.cStartData.DBOwner.ToUpper()) &&
                genObj != null && genObj.ToString().ToLower() == "yes")
            {
                btnGen = new BarButtonItem();
                btnGen.Caption = JTLib.cJTApplicationText.GetMenuText("TBMGenJobPlan");
                btnGen.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                AddImage("GenJobPlanSmall");
                // Index 1, because SearchSmall took index 0 and the edit-search button added no
                // image.
                btnGen.ImageIndex = 1;
                btnGen.Tag = "GenJobPlan";
                bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, btnGen, BarItemPaintStyle.CaptionGlyph));
                barMan.Items.Add(btnGen);
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit between quotes in the SQL text, e.g. O'Hara
        /// becomes O''Hara. Null becomes an empty string.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Fills ds with menu rows for one category, variant and level, then retries with wider
        /// arguments when nothing comes back. Errors are shown to the user and swallowed, so the
        /// caller only sees what ds holds afterwards.
        /// </summary>
        private void GetToolbarFromDB(JTDBConn.cDBConn conn, ref DataSet ds, string s_cat, string s_var, int i_lev)
        {
            string s_merr = "OK";
            try
            {
                // A null or empty variant is queried as STD, but the raw s_var is still used in
                // the EXTRABTN test inside the SQL.
                string s_variant = s_var;
                if (s_var == null || s_var.Length == 0)
                    s_variant = "STD";
                // The caption column is chosen by the current language suffix. Rows qualify if
                // their brukerid is the current user or the literal '%' (an IN list, not a
                // pattern). By category, either the combined kategori-variant text equals s_cat,
                // or kategori equals s_cat with the requested variant. Rows come back in sortering
                // order, which ItemsFromDB relies on for drop-down grouping.
                s_merr = conn.GetDataSet(ref ds, "jtmenyelementer", "select kategori, variant, nivaa, ledetekst_" + JTLib.cStartData.LangSuffix +
                    ", hendelse, ikon, navn, tilhorer, type, startgruppe, modul, kommando from jtmenyelementer " +
                    "where (menytype = 'NULL' or menytype = 'DETTOOLBAR' or menytype = 'POPUPANDTOOLBAR' " +
                    "or (menytype = 'TOOLBAR' and '" + SqlQuote(s_var) + "' = 'EXTRABTN')) and " +
                    "brukerid in ('%','" + SqlQuote(JTLib.cStartData.JTUser) +
                    "') and ((kategori ||'-'|| variant = '" + SqlQuote(s_cat) +
                    "') or (kategori = '" + SqlQuote(s_cat) +
                    "' and variant = '" + SqlQuote(s_variant) + "')) and nivaa = " + i_lev.ToString() +
                    " order by sortering");

                // GetDataSet returns a status text. Anything other than OK becomes a cDBException
                // so that it reaches the message catch below.
                if (s_merr != "OK")
                {
                    throw new JTDBConn.cDBException(s_merr);
                }
                // ISYE tools are merged into ds before the empty check, so whatever GetToolsISYE
                // adds counts as a result and prevents the retries.
                if (s_isyecat.Length > 0)
                {
                    WELDEBEX.cISYEReadConfig.GetToolsISYE(conn, ref ds, s_isyecat, false, s_isyeconf);
                }

                // A non-STD variant retries as STD at the same level, which also drops the TOOLBAR
                // rows that only EXTRABTN admits; an STD query retries one level lower until level
                // 1. For example, variant X at level 2 tries X/2, STD/2, then STD/1. The
                // constructor always asks for level 1, so from there only the STD retry applies.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    if (s_variant != "STD")
                    {
                        GetToolbarFromDB(conn, ref ds, s_cat, "STD", i_lev);
                    }
                    else
                    {
                        if (i_lev > 1)
                        { GetToolbarFromDB(conn, ref ds, s_cat, s_variant, i_lev - 1); }

                    }
                }
            }

            catch (JTDBConn.cDBException cdbe)
            {
                // Failures are shown, not rethrown, so ItemsFromDB goes on with whatever ds
                // contains.
                JTUserMessage.cUserMessage.ShowMessage(cdbe.JTMessage);
            }
            catch (System.Exception ex)
            {
                JTUserMessage.cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Turns the rows from GetToolbarFromDB into buttons and returns true when any row came
        /// back, even if every row is then skipped. False means no rows, or an exception before the
        /// row count was read. The constructor uses false to pick a fixed builder for DETAIL forms.
        /// </summary>
        private bool ItemsFromDB(JTDBConn.cDBConn conn, WELDEBEX.cNodeType popupnode, string s_cat_in, string s_var, int i_lev)
        {
            bool b_retvalue = false;
            string s_cat = s_cat_in;
            // The ADM category is read from the menu table as U.
            if (s_cat == "ADM") s_cat = "U";
            try
            {
                DataSet ds = new DataSet();
                GetToolbarFromDB(conn, ref ds, s_cat, s_var, i_lev);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    b_retvalue = true;

                    // These hold the name and popup of the latest BARDROPDOWN row. They are never
                    // reset, so they apply to all following rows until the next drop-down.
                    string s_navn = "";
                    PopupMenu selectedPopupMenu = null;
                    bool b_isModule;
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        b_isModule = false;
                        // A row with a modul value is skipped when CheckModule returns false for
                        // it, and b_isModule set to true here means skip. Rows without a modul are
                        // always kept.
                        if (row["modul"].ToString().Length > 0)
                        {
                            if (!JTLib.cStartData.CheckModule(row["modul"].ToString()))
                            {
                                b_isModule = true;
                            }
                        }
                        if (!b_isModule)
                        {
                            // Only these three row types make buttons; rows of any other type are
                            // ignored.
                            if (row["type"].ToString() == "BARITEM" || row["type"].ToString() == "BARITEMFRM" || row["type"].ToString() == "BARDROPDOWN")
                            {
                                BarButtonItem toolBtn = new BarButtonItem();
                                toolBtn.Caption = row["ledetekst_" + JTLib.cStartData.LangSuffix].ToString();
                                toolBtn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                                // The tag is a cJTMenuEvent built from the hendelse and kommando
                                // values, not a string, so the string-tag methods above cannot
                                // find these buttons.
                                cJTMenuEvent jtmenuEvent = new cJTMenuEvent(row["hendelse"].ToString(), row["kommando"].ToString());
                                toolBtn.Tag = jtmenuEvent;
                                if (row["ikon"].ToString().Length > 0)
                                {
                                    AddImage(row["ikon"].ToString());
                                    toolBtn.ImageIndex = toolBarImgs.Images.Count - 1;
                                }
                                // A drop-down button gets a new popup and becomes the parent for
                                // later rows whose tilhorer equals its navn. Since s_navn now
                                // holds its own name, the drop-down itself goes on the bar through
                                // the else below, unless its tilhorer equals that same name.
                                if (row["type"].ToString() == "BARDROPDOWN")
                                {
                                    toolBtn.ButtonStyle = BarButtonStyle.DropDown;

                                    selectedPopupMenu = new PopupMenu();
                                    toolBtn.DropDownControl = selectedPopupMenu;
                                    s_navn = row["navn"].ToString();
                                }

                                // Because sortering sets the row order, a child row must come
                                // after its drop-down. A child whose parent is not the latest
                                // drop-down, or that comes before any drop-down (s_navn is still
                                // empty), is placed on the bar as an ordinary button.
                                if (row["tilhorer"].ToString().Length > 0 &&
                                    row["tilhorer"].ToString() == s_navn)
                                {
                                    if (selectedPopupMenu != null)
                                    {
                                        // Children are registered with the manager but not linked
                                        // to the bar, so they appear only inside the popup.
                                        barMan.Items.Add(toolBtn);
                                        selectedPopupMenu.AddItem(toolBtn);
                                    }
                                }
                                else
                                {
                                    bar.LinksPersistInfo.Add(new LinkPersistInfo(BarLinkUserDefines.PaintStyle, toolBtn, BarItemPaintStyle.CaptionGlyph));
                                    barMan.Items.Add(toolBtn);
                                }
                            }
                        }
                    }
                }
            }
            catch (JTDBConn.cDBException cdbe)
            {
                JTUserMessage.cUserMessage.ShowMessage(cdbe.JTMessage);
            }
            catch (System.Exception ex)
            {
                JTUserMessage.cUserMessage.ShowMessage(ex.Message);
            }
            // An exception after the row count check still returns true, because the flag is set
            // before the rows are read.
            return b_retvalue;
        }
    }
}
