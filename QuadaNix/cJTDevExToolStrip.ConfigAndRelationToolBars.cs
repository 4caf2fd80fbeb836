/*
 * Builds the DevExpress toolbars for a configuration view and for several relation views, one
 * builder method per view. Each builder creates BarButtonItem objects, takes their captions and
 * hints from cJTApplicationText lookups, gives each a Tag string and an icon registered through
 * AddImage, then attaches the button both as a link on the shared bar and as an item of barMan.
 * bar, barMan, toolBarImgs and, for the damage-part toolbar, s_dettype are class fields shared by
 * all the builders, so they must already exist when a builder runs. Some builders take a detail
 * type string and leave out the New and Delete buttons for read-only variants, keeping only the
 * Show button. A few buttons are added only when a module check, a user check or a marker in
 * s_dettype allows it.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.Utils;

using FDVLib;


namespace QuadaNix
{
    public partial class cJTDevExToolStrip : XtraUserControl
    {
        // CONFIG
        private void BuildConfigToolBar()
        {
            // SAVE
            DevExpress.XtraBars.BarButtonItem m_it0 = new DevExpress.XtraBars.BarButtonItem();
            // The Save caption comes from the user-message lookup, while the Delete caption beside
            // it uses the menu-text lookup.
            m_it0.Caption = cJTApplicationText.GetUserMessage("MSave");

            m_it0.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            // The Tag string is what tells this button apart from the others built here; Save and
            // DeleteConfig are the config-specific values.
            m_it0.Tag = "Save";
            AddImage("Save");
            m_it0.ImageIndex = 0;

            // Each button needs two registrations: the link puts it on the bar, and Items.Add puts
            // it in barMan. Links appear on the bar in the order they are added, so moving these
            // blocks reorders the buttons.
            bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it0, BarItemPaintStyle.CaptionGlyph));
            this.barMan.Items.Add(m_it0);

            // DELETE
            DevExpress.XtraBars.BarButtonItem m_it1 = new DevExpress.XtraBars.BarButtonItem();
            m_it1.Tag = "DeleteConfig";
            AddImage("DeleteSmall");
            // Uses the last entry of toolBarImgs, reading the count after AddImage has been
            // called, so these two lines must stay in this order.
            m_it1.ImageIndex = toolBarImgs.Images.Count - 1;
            m_it1.Caption = cJTApplicationText.GetMenuText("TBMDelete");
            // The Hint is shown as the tooltip; this text is the same one the relation toolbars
            // use for their Delete buttons.
            m_it1.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");

            bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it1, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(m_it1);


            // Kopier kofigurasjon
            if ((System.Security.Principal.WindowsIdentity.GetCurrent().Name.ToLower().Contains("fendarenad")) && (cStartData.JTOSUser.ToUpper() == "USR"))
            {

                // COPY
                DevExpress.XtraBars.BarButtonItem button = new DevExpress.XtraBars.BarButtonItem();

                // Added only when two conditions both hold: the lowercased Windows account name
                // contains a fixed fragment, and the uppercased cStartData.JTOSUser equals USR.
                // Unlike the other captions in this file, this one is a literal string and does
                // not go through cJTApplicationText.
                button.Caption = "Kopier definisjon";

                button.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                // CopyDef is the Tag for the extra copy button, which sits after Save and Delete.
                button.Tag = "CopyDef";
                AddImage("NewSmall");
                button.ImageIndex = 0;

                bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, button, BarItemPaintStyle.CaptionGlyph));
                this.barMan.Items.Add(button);
            }


        }




        // JOBREL
        private void BuildJobRelToolBar(string detailType)
        {
            // Read-only job relation variants skip New and Delete. For example, detailType
            // JOBREL_D or JOBREL_I yields only the Show button, while any other value, such as
            // JOBREL, also gets Delete and possibly New. The comparison is exact and
            // case-sensitive.
            if ((detailType != "JOBREL_D")
                  &&
                  (detailType != "JOBREL_I"))
           {
                // The New button is left out whenever CheckModule reports the TEKOK module, so
                // with that module the editable toolbar holds only Delete and Show.
                if (!cStartData.CheckModule("TEKOK"))
                {

                    // NEW
                    DevExpress.XtraBars.BarButtonItem m_it0 = new DevExpress.XtraBars.BarButtonItem();
                    m_it0.Caption = cJTApplicationText.GetMenuText("TBMNew");
                    m_it0.Hint = cJTApplicationText.GetMenuText("ToolTipNewRelation");

                    m_it0.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                    m_it0.Tag = "NewRel_Job";
                    AddImage("NewSmall");
                    m_it0.ImageIndex = 0;

                    bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it0, BarItemPaintStyle.CaptionGlyph));
                    this.barMan.Items.Add(m_it0);
                }

                // DELETE
                DevExpress.XtraBars.BarButtonItem m_it1 = new DevExpress.XtraBars.BarButtonItem();
                // Relation toolbars share the Tag Delete, whereas the config toolbar uses
                // DeleteConfig.
                m_it1.Tag = "Delete";
                AddImage("DeleteSmall");
                m_it1.ImageIndex = toolBarImgs.Images.Count - 1;
                m_it1.Caption = cJTApplicationText.GetMenuText("TBMDelete");
                m_it1.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");

                bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it1, BarItemPaintStyle.CaptionGlyph));

                this.barMan.Items.Add(m_it1);
            }

            // SHOW
            DevExpress.XtraBars.BarButtonItem m_it2 = new DevExpress.XtraBars.BarButtonItem();
            // Show sits outside the detailType test, so every job relation variant gets it. It is
            // tagged Get, as on the other relation toolbars.
            m_it2.Tag = "Get";
            AddImage("ZoomIn");
            m_it2.ImageIndex = toolBarImgs.Images.Count - 1;
            // The caption key here is TBMShowWO, which differs from the Show captions on the
            // equipment toolbars.
            m_it2.Caption = cJTApplicationText.GetMenuText("TBMShowWO");

            bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it2, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(m_it2);
        }



        // EQUIPREL
        private void BuildEquipRelToolBar(string detailType)
        {
            // Same rule as the job toolbar: EQUREL_D and EQUREL_I get only Show. Other values get
            // two New buttons, Delete and Show, with no module check.
            if ((detailType != "EQUREL_D")
                && (detailType != "EQUREL_I"))
            {
                // NEW
                DevExpress.XtraBars.BarButtonItem m_it0 = new DevExpress.XtraBars.BarButtonItem();
                m_it0.Caption = cJTApplicationText.GetMenuText("TBMNew");
                m_it0.Hint = cJTApplicationText.GetMenuText("ToolTipNewRelation");

                m_it0.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                m_it0.Tag = "NewRel_Equip";
                AddImage("NewSmall");
                m_it0.ImageIndex = 0;

                bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it0, BarItemPaintStyle.CaptionGlyph));
                this.barMan.Items.Add(m_it0);

                // NEW
                DevExpress.XtraBars.BarButtonItem m_it0a = new DevExpress.XtraBars.BarButtonItem();
                // A second add button with its own caption keys and Tag NewRel_EquipLOV, placed
                // right after the plain New button so the two add actions sit side by side.
                m_it0a.Caption = cJTApplicationText.GetMenuText("ADDEQUIPLOV");
                m_it0a.Hint = cJTApplicationText.GetMenuText("ADDEQUIPLOVTOOLTIP");

                m_it0a.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                m_it0a.Tag = "NewRel_EquipLOV";
                AddImage("NewSmall");
                m_it0a.ImageIndex = 0;

                bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it0a, BarItemPaintStyle.CaptionGlyph));
                this.barMan.Items.Add(m_it0a);


                // DELETE
                DevExpress.XtraBars.BarButtonItem m_it1 = new DevExpress.XtraBars.BarButtonItem();
                m_it1.Tag = "Delete";
                AddImage("DeleteSmall");
                m_it1.ImageIndex = toolBarImgs.Images.Count - 1;
                m_it1.Caption = cJTApplicationText.GetMenuText("TBMDelete");
                m_it1.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");

                bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it1, BarItemPaintStyle.CaptionGlyph));

                this.barMan.Items.Add(m_it1);

            }

            // SHOW
            DevExpress.XtraBars.BarButtonItem m_it2 = new DevExpress.XtraBars.BarButtonItem();
            m_it2.Tag = "Get";
            AddImage("ZoomIn");
            m_it2.ImageIndex = toolBarImgs.Images.Count - 1;
            // The Show caption for equipment relations uses the SHOWUTS key in the menu-text
            // table.
            m_it2.Caption = cJTApplicationText.GetMenuText("SHOWUTS");

            bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it2, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(m_it2);
        }


        // ARTEQUIPREL
        private void BuildArtEquipRelToolBar()
        {
            // NEW
            DevExpress.XtraBars.BarButtonItem m_it0 = new DevExpress.XtraBars.BarButtonItem();
            // Takes no detail type, so the article–equipment toolbar always has exactly three
            // buttons: New, Delete and Show.
            m_it0.Caption = cJTApplicationText.GetMenuText("TBMNew");
            m_it0.Hint = cJTApplicationText.GetMenuText("ToolTipNewRelation");

            m_it0.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            // RelArtEquip is the New Tag for this view; it differs from the NewRel_ prefix used by
            // the other relation builders.
            m_it0.Tag = "RelArtEquip";
            AddImage("NewSmall");
            m_it0.ImageIndex = 0;

            bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it0, BarItemPaintStyle.CaptionGlyph));
            this.barMan.Items.Add(m_it0);

           
            // DELETE
            DevExpress.XtraBars.BarButtonItem m_it1 = new DevExpress.XtraBars.BarButtonItem();
            m_it1.Tag = "Delete";
            AddImage("DeleteSmall");
            m_it1.ImageIndex = toolBarImgs.Images.Count - 1;
            m_it1.Caption = cJTApplicationText.GetMenuText("TBMDelete");
            m_it1.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");

            bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it1, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(m_it1);


            // SHOW
            DevExpress.XtraBars.BarButtonItem m_it2 = new DevExpress.XtraBars.BarButtonItem();
            // The Tag Get is shared with the other Show buttons; only the caption source differs.
            m_it2.Tag = "Get";
            AddImage("ZoomIn");
            m_it2.ImageIndex = toolBarImgs.Images.Count - 1;
            m_it2.Caption = cJTApplicationText.GetUserMessage("SHOWUTS");

            bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it2, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(m_it2);
        }


        // EQUIPMENT ARTICLE RELATION
        private void BuildEquipmentArticleRelationToolBar()
        {
            // NEW
            DevExpress.XtraBars.BarButtonItem m_it0 = new DevExpress.XtraBars.BarButtonItem();
            m_it0.Caption = cJTApplicationText.GetMenuText("TBMNew");
            // This hint key is ToolTipNewPost, whereas the job and equipment New buttons use
            // ToolTipNewRelation.
            m_it0.Hint = cJTApplicationText.GetMenuText("ToolTipNewPost");

            m_it0.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            // Plain NewRel Tag for the equipment–article view, with Delete and Show following in
            // the same layout as the article–equipment toolbar.
            m_it0.Tag = "NewRel";
            AddImage("NewSmall");
            m_it0.ImageIndex = 0;

            bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it0, BarItemPaintStyle.CaptionGlyph));
            this.barMan.Items.Add(m_it0);


            // DELETE
            DevExpress.XtraBars.BarButtonItem m_it1 = new DevExpress.XtraBars.BarButtonItem();
            m_it1.Tag = "Delete";
            AddImage("DeleteSmall");
            m_it1.ImageIndex = toolBarImgs.Images.Count - 1;
            m_it1.Caption = cJTApplicationText.GetMenuText("TBMDelete");
            m_it1.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");

            bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it1, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(m_it1);


            // SHOW
            DevExpress.XtraBars.BarButtonItem m_it2 = new DevExpress.XtraBars.BarButtonItem();
            m_it2.Tag = "Get";
            AddImage("ZoomIn");
            m_it2.ImageIndex = toolBarImgs.Images.Count - 1;
            // Show caption for this view comes from the user-message lookup with key
            // TBMShowArticle.
            m_it2.Caption = cJTApplicationText.GetUserMessage("TBMShowArticle");

            bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it2, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(m_it2);
        }



        // DAMPART
        private void BuildDamPartToolBar()
        {
            // NEW
            DevExpress.XtraBars.BarButtonItem m_it0 = new DevExpress.XtraBars.BarButtonItem();
           
            // The New button's Tag, Caption and Hint depend on which marker the field s_dettype
            // contains. IndexOf matches anywhere in the string, and the first matching branch
            // wins. For example, s_dettype TILSTAND_DPN selects NewRel_NedborToDP.
            m_it0.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            if (s_dettype.IndexOf("TILSTAND_DPD") > -1)
            {
                // Only the bolt variant has its own prompt text; the other four variants share
                // PromptNewMeasurePoint and differ only in their Tag.
                m_it0.Tag = "NewRel_BoltToDP";
                m_it0.Caption = cJTApplicationText.GetMenuText("PromptNewBolt");
                m_it0.Hint = cJTApplicationText.GetMenuText("PromptNewBolt");
            
            }
            else if (s_dettype.IndexOf("TILSTAND_DPN") > -1)
            {
                m_it0.Tag = "NewRel_NedborToDP";
                m_it0.Caption = cJTApplicationText.GetMenuText("PromptNewMeasurePoint");
                m_it0.Hint = cJTApplicationText.GetMenuText("PromptNewMeasurePoint");
            }
            else if (s_dettype.IndexOf("TILSTAND_DPP") > -1)
            {
                m_it0.Tag = "NewRel_PoreToDP";
                m_it0.Caption = cJTApplicationText.GetMenuText("PromptNewMeasurePoint");
                m_it0.Hint = cJTApplicationText.GetMenuText("PromptNewMeasurePoint");
            }
            else if (s_dettype.IndexOf("TILSTAND_DPV") > -1)
            {
                m_it0.Tag = "NewRel_VannstandToDP";
                m_it0.Caption = cJTApplicationText.GetMenuText("PromptNewMeasurePoint");
                m_it0.Hint = cJTApplicationText.GetMenuText("PromptNewMeasurePoint");
            }
            else if (s_dettype.IndexOf("TILSTAND_DPL") > -1)
            {
                m_it0.Tag = "NewRel_LekkasjeToDP";
                m_it0.Caption = cJTApplicationText.GetMenuText("PromptNewMeasurePoint");
                m_it0.Hint = cJTApplicationText.GetMenuText("PromptNewMeasurePoint");
            }


            // The icon and the bar link are added after the branch chain and whatever branch ran,
            // so the New button is always placed on the bar.
            AddImage("NewSmall");
            m_it0.ImageIndex = 0;
         

            bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it0, BarItemPaintStyle.CaptionGlyph));
            this.barMan.Items.Add(m_it0);


            // DELETE
            DevExpress.XtraBars.BarButtonItem m_it1 = new DevExpress.XtraBars.BarButtonItem();
            // The damage-part toolbar ends with Delete and has no Show button.
            m_it1.Tag = "Delete";
            AddImage("DeleteSmall");
            m_it1.ImageIndex = toolBarImgs.Images.Count - 1;
            m_it1.Caption = cJTApplicationText.GetMenuText("TBMDelete");
            m_it1.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");

            bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it1, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(m_it1);

          

        }



        // CONSEPT
        private void BuildConseptRelToolBar()
        {
            // NEW
            DevExpress.XtraBars.BarButtonItem m_it0 = new DevExpress.XtraBars.BarButtonItem();
            // The Caption set here is replaced a few lines below by the AddConsept text. The hint
            // keeps the ToolTipNewPost text.
            m_it0.Caption = cJTApplicationText.GetMenuText("TBMNew");
            m_it0.Hint = cJTApplicationText.GetMenuText("ToolTipNewPost");

            m_it0.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            // NewRel_ConseptToJ is the Tag for adding a concept relation.
            m_it0.Tag = "NewRel_ConseptToJ";
            m_it0.Caption = cJTApplicationText.GetMenuText("AddConsept");

            bool s_Consept24Seven = false;

            

            AddImage("NewSmall");
            m_it0.ImageIndex = 0;

            bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it0, BarItemPaintStyle.CaptionGlyph));
            this.barMan.Items.Add(m_it0);


            // DELETE
            DevExpress.XtraBars.BarButtonItem m_it3 = new DevExpress.XtraBars.BarButtonItem();
            // The Delete button follows the same pattern as the other relation toolbars, with the
            // shared Delete Tag.
            m_it3.Tag = "Delete";
            AddImage("DeleteSmall");
            m_it3.ImageIndex = toolBarImgs.Images.Count - 1;
            m_it3.Caption = cJTApplicationText.GetMenuText("TBMDelete");
            m_it3.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");

            bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it3, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(m_it3);


            // UP
            if (!s_Consept24Seven)
            {
                DevExpress.XtraBars.BarButtonItem m_it4 = new DevExpress.XtraBars.BarButtonItem();
                m_it4.Caption = cJTApplicationText.GetMenuText("TBMUP");
                // Instead of a plain Hint, this button gets a SuperToolTip with a title item from
                // MMovePrompt followed by a body item from ToolTipUP. Items appear in the order
                // they are added.
                SuperToolTip itemToolTip = new SuperToolTip();
                ToolTipTitleItem titleToolTipItem = new ToolTipTitleItem();
                ToolTipItem toolTipItem = new ToolTipItem();
                titleToolTipItem.Text = cJTApplicationText.GetMenuText("MMovePrompt");
                toolTipItem.Text = cJTApplicationText.GetMenuText("ToolTipUP");
                itemToolTip.Items.Add(titleToolTipItem);
                itemToolTip.Items.Add(toolTipItem);
                m_it4.SuperTip = itemToolTip;

                m_it4.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                // The MoveUp Tag marks the button that moves the selected entry up, placed after
                // New and Delete.
                m_it4.Tag = "MoveUp";
                AddImage("MoveUp");
                // The image index here is a fixed value, not derived from toolBarImgs.Images.Count
                // as the Delete buttons do.
                m_it4.ImageIndex = 2;

                bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_it4, BarItemPaintStyle.CaptionGlyph));
                this.barMan.Items.Add(m_it4);
            }


        }
    }
}
