using DevExpress.Utils;
using DevExpress.XtraBars;
using FDVLib;
using QuadaNix;
using System.Windows.Forms;

namespace QuadaNix
{
    public partial class cJTDevExToolStrip
    {
        void BuildBestRelToolBar(string s_cat)
        {
            if (s_cat == "ANMODNREL" || s_cat == "BESTORDERREL" || s_cat == "BESTORDERLINJER_LAY" || s_cat == "ANMODNLINJER_LAY")
                {
                
                BarButtonItem barBtnNew = new BarButtonItem();
                barBtnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");
                barBtnNew.Hint = cJTApplicationText.GetMenuText("ToolTipNew");
                barBtnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                barBtnNew.Tag = "NewRel";
                this.AddImage("NewSmall");
                barBtnNew.ImageIndex = 0;
                this.bar.LinksPersistInfo.Add(
                    new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnNew, BarItemPaintStyle.CaptionGlyph));

                this.barMan.Items.Add(barBtnNew);

                BarButtonItem barBtnDelete = new BarButtonItem();
                barBtnDelete.Tag = "Delete";
                this.AddImage("DeleteSmall");
                barBtnDelete.ImageIndex = this.toolBarImgs.Images.Count - 1;
                barBtnDelete.Caption = cJTApplicationText.GetMenuText("TBMDelete");
                barBtnDelete.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
                this.bar.LinksPersistInfo.Add(
                    new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnDelete, BarItemPaintStyle.CaptionGlyph));

                this.barMan.Items.Add(barBtnDelete);

            }

            if (s_cat == "ANMODNREL")
            {
                BarButtonItem barBtnGenBestOrder = new BarButtonItem();
                barBtnGenBestOrder.Caption = cJTApplicationText.GetMenuText("TBMGenBestOrder");
                barBtnGenBestOrder.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                barBtnGenBestOrder.Tag = "GenBestOrder";
                this.AddImage("NewSmall");
                barBtnGenBestOrder.ImageIndex = 0;
                this.bar.LinksPersistInfo.Add(
                    new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnGenBestOrder, BarItemPaintStyle.CaptionGlyph));

                this.barMan.Items.Add(barBtnGenBestOrder);
            }
            else if (s_cat == "ANMODNLINJER2_LAY")
                {
                BarButtonItem barBtnMoveToBOrg = new BarButtonItem();
                barBtnMoveToBOrg.Tag = "MoveToBestOrder";
                barBtnMoveToBOrg.Caption = cJTApplicationText.GetMenuText("TBMMoveToBOrder");
                this.bar.LinksPersistInfo.Add(
                   new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnMoveToBOrg, BarItemPaintStyle.CaptionGlyph));

                this.barMan.Items.Add(barBtnMoveToBOrg);
            }
            else if (s_cat == "BESTORDERLINJER_LAY")
            {

                cStartData.CheckModule("ANMODNING");
            }
            if (s_cat == "BESTORDERLINJER_LAY" || s_cat == "ANMODNLINJER_LAY")
            {
                BarButtonItem barBtnAddArticle = new BarButtonItem();
                barBtnAddArticle.Caption = cJTApplicationText.GetMenuText("AddArticle");
                barBtnAddArticle.Hint = cJTApplicationText.GetMenuText("ToolTipNew");
                barBtnAddArticle.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                barBtnAddArticle.Tag = "AddArticle";
                barBtnAddArticle.ImageIndex = 0;
                this.bar.LinksPersistInfo.Add(
                    new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnAddArticle, BarItemPaintStyle.CaptionGlyph));

                this.barMan.Items.Add(barBtnAddArticle);
            }


        }
        void BuildSJAToolBar(string s_cat)
        {
            if (s_cat == "SJA_J" || s_cat == "SJA_JS")
            {
                BarButtonItem barBtnExeSJA = new BarButtonItem();
                barBtnExeSJA.Caption = cJTApplicationText.GetMenuText("TBMSetToNo");
                barBtnExeSJA.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                barBtnExeSJA.Tag = "SetToNo";
                this.AddImage("Execute");
                barBtnExeSJA.ImageIndex = this.toolBarImgs.Images.Count - 1;
                this.bar.LinksPersistInfo.Add(
                    new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnExeSJA, BarItemPaintStyle.CaptionGlyph));

                this.barMan.Items.Add(barBtnExeSJA);
            }

            if (s_cat == "SJA_J" || s_cat == "SJA_JS")
            {
                BarButtonItem barBtnFetchSJADefaultValue = new BarButtonItem();
                barBtnFetchSJADefaultValue.Tag = "FetchSJAConf";
                barBtnFetchSJADefaultValue.Caption = cJTApplicationText.GetMenuText("TBMFetchSJA");
                this.AddImage("NewSmall");
                barBtnFetchSJADefaultValue.ImageIndex = this.toolBarImgs.Images.Count - 1;
                this.bar.LinksPersistInfo.Add(
                   new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnFetchSJADefaultValue, BarItemPaintStyle.CaptionGlyph));

                this.barMan.Items.Add(barBtnFetchSJADefaultValue);
            }


        }
        void BuildRelJobToolBar()
        {

            BarButtonItem barBtnNew = new BarButtonItem();
            barBtnNew.Caption = cJTApplicationText.GetMenuText("MCreateJobRelation");
            barBtnNew.Hint = cJTApplicationText.GetMenuText("ToolTipNewRelJob");
            barBtnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            barBtnNew.Tag = "NewRel_RelJob";
            this.AddImage("NewSmall");
            barBtnNew.ImageIndex = 0;
            this.bar.LinksPersistInfo.Add(
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnNew, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(barBtnNew);

            BarButtonItem barBtnDelete = new BarButtonItem();
            barBtnDelete.Tag = "DeleteLink";
            this.AddImage("DeleteSmall");
            barBtnDelete.ImageIndex = this.toolBarImgs.Images.Count - 1;
            barBtnDelete.Caption = cJTApplicationText.GetMenuText("MRemoveRelation");
            barBtnDelete.Hint = cJTApplicationText.GetMenuText("ToolTipRemoveRelation");
            this.bar.LinksPersistInfo.Add(
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnDelete, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(barBtnDelete);
        }
        void BuildReadOnlyToolBar()
        {

            BarButtonItem barBtnGetReadOnly = new BarButtonItem();
            barBtnGetReadOnly.Tag = "Get";
            this.AddImage("ZoomIn");
            barBtnGetReadOnly.ImageIndex = this.toolBarImgs.Images.Count - 1;
            barBtnGetReadOnly.Caption = cJTApplicationText.GetMenuText("MSearch_ShowDetails");
            this.bar.LinksPersistInfo.Add(
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnGetReadOnly, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(barBtnGetReadOnly);
        }
        void BuildEiendommerToolBar()
        {
            BarButtonItem barBtnNew = new BarButtonItem();
            barBtnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");
            barBtnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            barBtnNew.Tag = "NewRel";
            this.AddImage("NewSmall");
            barBtnNew.Hint = cJTApplicationText.GetMenuText("ToolTipNewRelation");
            barBtnNew.ImageIndex = 0;
            this.bar.LinksPersistInfo.Add(
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnNew, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(barBtnNew);

            BarButtonItem barBtnDelete = new BarButtonItem();
            barBtnDelete.Tag = "Delete";
            this.AddImage("DeleteSmall");
            barBtnDelete.ImageIndex = this.toolBarImgs.Images.Count - 1;
            barBtnDelete.Caption = cJTApplicationText.GetMenuText("MRemoveRelation");
            barBtnDelete.Hint = cJTApplicationText.GetMenuText("ToolTipRemoveRelGenerell");
            this.bar.LinksPersistInfo.Add(
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnDelete, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(barBtnDelete);

            BarButtonItem barBtnGetEiendom = new BarButtonItem();
            barBtnGetEiendom.Tag = "GetRelEiendom";
            this.AddImage("ZoomIn");
            barBtnGetEiendom.ImageIndex = this.toolBarImgs.Images.Count - 1;
            barBtnGetEiendom.Caption = cJTApplicationText.GetMenuText("MSearch_ShowDetails");
            barBtnGetEiendom.Hint = cJTApplicationText.GetMenuText("ToolTipShowRelation");
            this.bar.LinksPersistInfo.Add(
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnGetEiendom, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(barBtnGetEiendom);
        }
        void BuildKpiToolbar()
        {
            BarButtonItem barBtnNew = new BarButtonItem();
            barBtnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");
            barBtnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            barBtnNew.Tag = "New";
            this.AddImage("NewSmall");
            barBtnNew.Hint = cJTApplicationText.GetMenuText("ToolTipNewPost");
            barBtnNew.ImageIndex = 0;
            this.bar.LinksPersistInfo.Add(
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnNew, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(barBtnNew);

            BarButtonItem barBtnDelete = new BarButtonItem();
            barBtnDelete.Tag = "Delete";
            this.AddImage("DeleteSmall");
            barBtnDelete.ImageIndex = this.toolBarImgs.Images.Count - 1;
            barBtnDelete.Caption = cJTApplicationText.GetMenuText("TBMDelete");
            barBtnDelete.Hint = cJTApplicationText.GetMenuText("ToolTipDeletePost");
            this.bar.LinksPersistInfo.Add(
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnDelete, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(barBtnDelete);

            BarButtonItem barBtnGetKpiSSB = new BarButtonItem();
            barBtnGetKpiSSB.Caption = cJTApplicationText.GetMenuText("TBMGetKpiSsb");
            barBtnGetKpiSSB.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            barBtnGetKpiSSB.Tag = "GetKpiFromSsb";
            this.AddImage("RefreshSmall");
            barBtnGetKpiSSB.ImageIndex = this.toolBarImgs.Images.Count - 1;
            barBtnGetKpiSSB.Hint = cJTApplicationText.GetMenuText("ToolTipGetKpiSsb");

            this.bar.LinksPersistInfo.Add(
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnGetKpiSSB, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(barBtnGetKpiSSB);
        }

        void BuildBruksrettToolBar()
        {

            BarButtonItem barBtnGetBruk = new BarButtonItem();
            barBtnGetBruk.Tag = "GetBruksrett";
            this.AddImage("ZoomIn");
            barBtnGetBruk.ImageIndex = this.toolBarImgs.Images.Count - 1;
            barBtnGetBruk.Caption = cJTApplicationText.GetMenuText("MSearch_ShowDetails");
            barBtnGetBruk.Hint = cJTApplicationText.GetMenuText("ToolTipShowRelation");
            this.bar.LinksPersistInfo.Add(
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnGetBruk, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(barBtnGetBruk);

        }
        void BuildUtsRelToolBar()
        {
            BarButtonItem barBtnNew = new BarButtonItem();
            barBtnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");
            barBtnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            barBtnNew.Tag = "NewRel_UtsRel";
            this.AddImage("NewSmall");
            barBtnNew.Hint = cJTApplicationText.GetMenuText("ToolTipNewRelation");
            barBtnNew.ImageIndex = 0;
            this.bar.LinksPersistInfo.Add(
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnNew, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(barBtnNew);

            BarButtonItem barBtnDelete = new BarButtonItem();
            barBtnDelete.Tag = "Delete";
            this.AddImage("DeleteSmall");
            barBtnDelete.ImageIndex = this.toolBarImgs.Images.Count - 1;
            barBtnDelete.Caption = cJTApplicationText.GetMenuText("MRemoveRelation");
            barBtnDelete.Hint = cJTApplicationText.GetMenuText("ToolTipRemoveRelGenerell");
            this.bar.LinksPersistInfo.Add(
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnDelete, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(barBtnDelete);

            BarButtonItem barBtnGet = new BarButtonItem();
            barBtnGet.Tag = "Get";
            this.AddImage("ZoomIn");
            barBtnGet.ImageIndex = this.toolBarImgs.Images.Count - 1;
            barBtnGet.Caption = cJTApplicationText.GetMenuText("MSearch_ShowDetails");
            barBtnGet.Hint = cJTApplicationText.GetMenuText("ToolTipShowRelation");
            this.bar.LinksPersistInfo.Add(
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnGet, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(barBtnGet);
        }
        void BuildEiendomToolBar()
        {
            BarButtonItem barBtnNew = new BarButtonItem();
            barBtnNew.Caption = cJTApplicationText.GetMenuText("TBMNew");
            barBtnNew.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            barBtnNew.Tag = "NewRel_Eie";
            this.AddImage("NewSmall");
            barBtnNew.Hint = cJTApplicationText.GetMenuText("ToolTipNewRelation");
            barBtnNew.ImageIndex = 0;
            this.bar.LinksPersistInfo.Add(
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnNew, BarItemPaintStyle.CaptionGlyph));
            this.barMan.Items.Add(barBtnNew);

            BarButtonItem barBtnDelete = new BarButtonItem();
            barBtnDelete.Tag = "Delete";
            this.AddImage("DeleteSmall");
            barBtnDelete.ImageIndex = this.toolBarImgs.Images.Count - 1;
            barBtnDelete.Caption = cJTApplicationText.GetMenuText("MRemoveRelation");
            barBtnDelete.Hint = cJTApplicationText.GetMenuText("ToolTipRemoveRelGenerell");
            this.bar.LinksPersistInfo.Add(
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnDelete, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(barBtnDelete);

            BarButtonItem barBtnGetEie = new BarButtonItem();
            barBtnGetEie.Tag = "GetRelEie";
            this.AddImage("ZoomIn");
            barBtnGetEie.ImageIndex = this.toolBarImgs.Images.Count - 1;
            barBtnGetEie.Caption = cJTApplicationText.GetMenuText("MSearch_ShowDetails");
            barBtnGetEie.Hint = cJTApplicationText.GetMenuText("ToolTipShowRelation");
            this.bar.LinksPersistInfo.Add(
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barBtnGetEie, BarItemPaintStyle.CaptionGlyph));

            this.barMan.Items.Add(barBtnGetEie);
        }
    }
}
