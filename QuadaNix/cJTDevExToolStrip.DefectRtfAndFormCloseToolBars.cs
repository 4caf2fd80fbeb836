/*
 * Adds buttons and editors to the control's DevExpress bar for three toolbar variants: creating
 * defects or corrective actions with a delete action, rich-text formatting, and a close button. A
 * public method shows or hides the record navigation buttons. Each builder follows the same
 * pattern: create an item, set its caption, tooltip, paint style, image index and a Tag string,
 * then register a link in bar.LinksPersistInfo and the item in barMan.Items. The builders share
 * the bar, barMan and toolBarImgs fields and the AddImage helper, and several image indices are
 * read from toolBarImgs, so the images already in that list decide which glyph a button gets.
 * Which buttons appear depends on the arguments, the customer ID, licensed modules, delete
 * privileges and the node held in objnode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;

namespace QuadaNix
{
    public partial class cJTDevExToolStrip : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Builds the creation toolbar, in its defect variant when b_def is true and its
        /// corrective-action variant when false. Buttons are appended in a fixed order, which is
        /// the order they show on the bar: new defect job, new corrective action, relate existing
        /// job, the two order buttons, then Delete. For example, with b_def false and customer ID
        /// "1083", only the Delete button is added.
        /// </summary>
        private void BuildDefectToolBar(bool b_def)
        {
            DevExpress.XtraBars.BarButtonItem barbut;
            DevExpress.Utils.SuperToolTip superToolTip1;
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1;
            DevExpress.Utils.ToolTipItem toolTipItem1;

            // Only the defect variant gets the new-job button.
            if (b_def == true)
            {
                barbut = new DevExpress.XtraBars.BarButtonItem();
                barbut.Caption = FDVLib.cJTApplicationText.GetMenuText("MCreateDefJob");
                superToolTip1 = new DevExpress.Utils.SuperToolTip();
                toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
                toolTipItem1 = new DevExpress.Utils.ToolTipItem();
                // superToolTip1
                toolTipTitleItem1.Text = FDVLib.cJTApplicationText.GetMenuText("TBMNew");
                toolTipItem1.Text = FDVLib.cJTApplicationText.GetMenuText("ToolTipNewDefJob");
                superToolTip1.Items.Add(toolTipTitleItem1);
                superToolTip1.Items.Add(toolTipItem1);
                // The tooltip pairs a shared title text with a description for this button, and
                // each button gets its own SuperToolTip instance.
                barbut.SuperTip = superToolTip1;
                barbut.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                // The Tag string is what tells this button apart from the others, which share the
                // same image, title and paint style.
                barbut.Tag = "NewRel_DefectJob";
                this.AddImage("NewSmall");
                // The index is fixed at 0, the first entry in toolBarImgs, whereas the Delete
                // button below takes the last entry.
                barbut.ImageIndex = 0;
                // The link in LinksPersistInfo places the button on the bar with the
                // caption-plus-glyph style, while the next line registers the item with the bar
                // manager. Every button here goes through both steps.
                this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbut, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                this.barMan.Items.Add(barbut);
                barbut = null;
            }
            // The corrective-action button is left out entirely for customer ID "1083", in both
            // variants.
            if (FDVLib.cStartData.CustomerID != "1083")
            {
                barbut = new DevExpress.XtraBars.BarButtonItem();
                barbut.Caption = FDVLib.cJTApplicationText.GetMenuText("MCreateCA");
                superToolTip1 = new DevExpress.Utils.SuperToolTip();
                toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
                toolTipItem1 = new DevExpress.Utils.ToolTipItem();
                // superToolTip1
                toolTipTitleItem1.Text = FDVLib.cJTApplicationText.GetMenuText("TBMNew");
                toolTipItem1.Text = FDVLib.cJTApplicationText.GetMenuText("ToolTipNewCA");
                superToolTip1.Items.Add(toolTipTitleItem1);
                superToolTip1.Items.Add(toolTipItem1);
                barbut.SuperTip = superToolTip1;
                barbut.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                // Caption and tooltip are the same in both variants; only the Tag separates the
                // defect and NC corrective actions.
                if (b_def)
                {
                    barbut.Tag = "NewRel_DefectCA";
                }
                else
                {
                    barbut.Tag = "NewRel_NCCA";
                }
                this.AddImage("NewSmall");
                barbut.ImageIndex = 0;
                this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbut, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                this.barMan.Items.Add(barbut);
            }
            // The relate and order buttons belong to the defect variant only.
            if (b_def == true)
            {
                barbut = new DevExpress.XtraBars.BarButtonItem();
                barbut.Caption = FDVLib.cJTApplicationText.GetMenuText("MCreateDefJobRel");
                barbut.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                superToolTip1 = new DevExpress.Utils.SuperToolTip();
                toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
                toolTipItem1 = new DevExpress.Utils.ToolTipItem();
                // superToolTip1
                toolTipTitleItem1.Text = FDVLib.cJTApplicationText.GetMenuText("TBMNew");
                toolTipItem1.Text = FDVLib.cJTApplicationText.GetMenuText("ToolTipNewRelExistingJob");
                superToolTip1.Items.Add(toolTipTitleItem1);
                superToolTip1.Items.Add(toolTipItem1);
                barbut.SuperTip = superToolTip1;
                barbut.Tag = "NewRel_RelateJobToDefect";
                this.AddImage("NewSmall");
                barbut.ImageIndex = 0;
                this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbut, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                this.barMan.Items.Add(barbut);
                barbut = null;
                // The two order buttons appear only when the JOBBESTILLING module check passes,
                // and only inside the defect variant.
                if (FDVLib.cStartData.CheckModule("JOBBESTILLING"))
                {
                    barbut = new DevExpress.XtraBars.BarButtonItem();
                    barbut.Caption = FDVLib.cJTApplicationText.GetMenuText("MCreateDefJobOrder");
                    barbut.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                    superToolTip1 = new DevExpress.Utils.SuperToolTip();
                    toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
                    toolTipItem1 = new DevExpress.Utils.ToolTipItem();
                    // superToolTip1
                    toolTipTitleItem1.Text = FDVLib.cJTApplicationText.GetMenuText("TBMNew");
                    toolTipItem1.Text = FDVLib.cJTApplicationText.GetMenuText("ToolTipNewOrderDefectjob");
                    superToolTip1.Items.Add(toolTipTitleItem1);
                    superToolTip1.Items.Add(toolTipItem1);
                    barbut.SuperTip = superToolTip1;
                    barbut.Tag = "NewRel_DefectJobOrder";
                    this.AddImage("NewSmall");
                    barbut.ImageIndex = 0;
                    this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbut, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                    this.barMan.Items.Add(barbut);
                    barbut = null;
                    barbut = new DevExpress.XtraBars.BarButtonItem();
                    barbut.Caption = FDVLib.cJTApplicationText.GetMenuText("MCreateDefCorrAction");
                    barbut.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                    superToolTip1 = new DevExpress.Utils.SuperToolTip();
                    toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
                    toolTipItem1 = new DevExpress.Utils.ToolTipItem();
                    // superToolTip1
                    toolTipTitleItem1.Text = FDVLib.cJTApplicationText.GetMenuText("TBMNew");
                    toolTipItem1.Text = FDVLib.cJTApplicationText.GetMenuText("ToolTipNewOrderCorraction");
                    superToolTip1.Items.Add(toolTipTitleItem1);
                    superToolTip1.Items.Add(toolTipItem1);
                    barbut.SuperTip = superToolTip1;
                    barbut.Tag = "NewRel_DefectCAOrder";
                    this.AddImage("NewSmall");
                    barbut.ImageIndex = 0;
                    this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbut, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                    this.barMan.Items.Add(barbut);
                    barbut = null;
                }
            }
            // The Delete button is added in every case, and it uses a plain Hint rather than a
            // SuperToolTip.
            barbut = new DevExpress.XtraBars.BarButtonItem();
            barbut.Tag = "Delete";
            this.AddImage("DeleteSmall");
            // Count - 1 picks the last image in toolBarImgs after the AddImage call; with an empty
            // list this would be -1.
            barbut.ImageIndex = toolBarImgs.Images.Count - 1;
            barbut.Caption = FDVLib.cJTApplicationText.GetMenuText("TBMDelete");
            barbut.Hint = FDVLib.cJTApplicationText.GetMenuText("ToolTipDeletePost");
            this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, barbut, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            // Without the delete privilege for JOBORDRE the button is still added but disabled, so
            // the bar layout is the same for all users.
            if (FDVLib.cStartData.CheckDeletePriv("JOBORDRE") == false)
            {
                barbut.Enabled = false;
            }
            this.barMan.Items.Add(barbut);
        }

        /// <summary>
        /// Builds the rich-text formatting toolbar with bold, italic and text colour buttons, font
        /// name and font size combo boxes, a LOV button and a spell-check button, in that order.
        /// Apart from the spell-check button, captions are empty, so the buttons show only their
        /// glyphs.
        /// </summary>
        private void BuildRTFToolBar()
        {
            DevExpress.XtraBars.BarButtonItem btnbold;
            DevExpress.XtraBars.BarButtonItem btnitalic;
            DevExpress.XtraBars.BarButtonItem btntextcolor;

            DevExpress.XtraBars.BarButtonItem btnlov;
            DevExpress.XtraBars.BarButtonItem btnspell;
            DevExpress.XtraEditors.Repository.RepositoryItemComboBox fontnamerepositoryItemComboBox;
            DevExpress.XtraBars.BarEditItem barfontname;
            DevExpress.XtraEditors.Repository.RepositoryItemComboBox fontsizerepositoryItemComboBox;
            DevExpress.XtraBars.BarEditItem barfontsize;

            btnbold = new DevExpress.XtraBars.BarButtonItem();
            btnbold.Caption = string.Empty;
            btnbold.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.AddImage("Bold");
            // The fixed indices 0, 1 and 2 for bold, italic and colour match the three AddImage
            // calls only when toolBarImgs holds no image before them. The LOV and spell buttons
            // instead take the last index.
            btnbold.ImageIndex = 0;
            btnbold.Tag = "Bold";
            this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btnbold, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
            this.barMan.Items.Add(btnbold);
            btnitalic = new DevExpress.XtraBars.BarButtonItem();
            btnitalic.Caption = string.Empty;
            // Italic uses CaptionGlyph while bold and colour use CaptionInMenu; with an empty
            // caption, both styles show just the glyph on the bar.
            btnitalic.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.AddImage("Italic");
            btnitalic.ImageIndex = 1;
            btnitalic.Tag = "Italic";
            this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btnitalic, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            this.barMan.Items.Add(btnitalic);
            btntextcolor = new DevExpress.XtraBars.BarButtonItem();
            btntextcolor.Caption = string.Empty;
            btntextcolor.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.AddImage("TextColor");
            btntextcolor.ImageIndex = 2;
            btntextcolor.Tag = "TextColor";
            this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btntextcolor, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu));
            this.barMan.Items.Add(btntextcolor);
            fontnamerepositoryItemComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            fontnamerepositoryItemComboBox.AutoHeight = false;
            // Font name changes are handled through this event on the repository item rather than
            // through a button Tag.
            fontnamerepositoryItemComboBox.SelectedValueChanged += new System.EventHandler(fontname_SelectedValueChanged);
            // The font names are strings, while the size list below holds boxed integers, so a
            // handler reading the selected value gets an int there.
            fontnamerepositoryItemComboBox.Items.AddRange(new object[] {
                "Arial",
                "Times New Roman",
                "Tahoma",
                "Courier",
                "Comic Sans MS"
                });
            barfontname = new DevExpress.XtraBars.BarEditItem();
            barfontname.Caption = "";
            barfontname.Edit = fontnamerepositoryItemComboBox;
            // The Width user define with the last argument 100 sets the width of the font name
            // box; the size box below gets 50.
            this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, barfontname, "", false, true, true, 100));
            this.barMan.Items.Add(barfontname);
            fontsizerepositoryItemComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            fontsizerepositoryItemComboBox.AutoHeight = false;
            fontsizerepositoryItemComboBox.SelectedValueChanged += new System.EventHandler(fontsize_SelectedValueChanged);
            fontsizerepositoryItemComboBox.Items.AddRange(new object[] {
                8,
                9,
                10,
                12,
                14,
                16,
                18,
                20,
                22,
                24,
                26,
                28,
                36,
                48,
                72});
            barfontsize = new DevExpress.XtraBars.BarEditItem();
            barfontsize.Caption = "";
            barfontsize.Edit = fontsizerepositoryItemComboBox;
            // Unlike the font name item, the size item has both a Name and a Tag, so only it can
            // be looked up by either.
            barfontsize.Name = "fontsize";
            barfontsize.Tag = "fontsize";
            this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, barfontsize, "", false, true, true, 50));
            this.barMan.Items.Add(barfontsize);
            btnlov = new DevExpress.XtraBars.BarButtonItem();
            btnlov.Caption = string.Empty;
            btnlov.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.AddImage("LOV");
            btnlov.ImageIndex = toolBarImgs.Images.Count - 1;
            btnlov.Tag = "LOV";
            this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btnlov, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            this.barMan.Items.Add(btnlov);
            btnspell = new DevExpress.XtraBars.BarButtonItem();
            btnspell.Caption = string.Empty;
            btnspell.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // This second caption assignment replaces the empty one, so the spell-check button is
            // the only one here with visible text.
            btnspell.Caption = FDVLib.cJTApplicationText.GetMenuText("SpellCheck");
            this.AddImage("Execute");
            btnspell.ImageIndex = toolBarImgs.Images.Count - 1;
            btnspell.Tag = "SpellCheck";
            this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btnspell, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            this.barMan.Items.Add(btnspell);
        }

        /// <summary>
        /// Adds a Close button unless the node in the objnode field has type STATIC. A null node
        /// also gets the button, because the null check comes first and short-circuits the type
        /// test.
        /// </summary>
        private void BuildFormCloseToolBar()
        {
            DevExpress.XtraBars.BarButtonItem btnclose;
            
            if (objnode == null || objnode.NodeType != "STATIC")
            {
                btnclose = new DevExpress.XtraBars.BarButtonItem();
                btnclose.Caption = FDVLib.cJTApplicationText.GetMenuText("TBMClose");
                btnclose.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                // No AddImage call comes before this, so the button reuses whatever image is
                // currently last in toolBarImgs, or gets -1 if the list is empty.
                btnclose.ImageIndex = toolBarImgs.Images.Count - 1;
                btnclose.Tag = "Close";
                this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, btnclose, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                this.barMan.Items.Add(btnclose);
            }
        }

        /// <summary>
        /// Shows the previous and next buttons only for nodes opened from a list grid or flagged to
        /// show navigation, and hides them in every other case. The parameter shadows the objnode
        /// field, so only the node passed in is checked. For example, NodeProperty1 "ShowNavigate"
        /// with category "D" hides both buttons, and so does a null node.
        /// </summary>
        public void SetNavigateButtons(FDVSQL.cNodeType objnode)
        {
            if (objnode != null)
            {
                if (objnode.NodeProperty1 == "FromListGrid" || objnode.NodeProperty1 == "ShowNavigate")
                {
                    // Categories in this list never get navigation, even when NodeProperty1 allows
                    // it.
                    if (objnode.ObjectCategory != "D" && objnode.ObjectCategory != "B" && objnode.ObjectCategory != "I"
                        && objnode.ObjectCategory != "LEALEASE" && objnode.ObjectCategory != "PROBLDZONE" && objnode.ObjectCategory != "PROBLDROM" && objnode.ObjectCategory != "PROBLDFLOOR" && objnode.ObjectCategory != "PROBLDFLAT"
                        && objnode.ObjectCategory != "UTEANL")
                    {
                        btn_prev.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                        btn_next.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                        // Returning here skips the hiding below; every other path, including null
                        // input, ends with both buttons hidden.
                        return;
                    }
                }
            }
            btn_prev.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            btn_next.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
        }
    }
}
