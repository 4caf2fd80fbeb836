/*
 * Builds and runs a DevExpress toolbar for a CAD drawing viewer and turns user actions into one
 * ItemClicked event, whose cJTEventArgs carries a command name and an optional value. The
 * constructor creates the ImageList, BarManager and top bar, then calls BuildDetailToolBar to add
 * buttons, check items, combo boxes and two drop-down popup menus. Each icon is appended to the
 * shared ImageList and the item just built takes the last index, so image additions and index
 * assignments must stay paired and in order. Clicks go through the manager-wide barMan_ItemClick,
 * keyed on the item Tag. Edit items report through their own EditValueChanged handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars;
using FDVSQL;
using FDVUserMessage;
using FDVLib;


namespace GaldeVik
{

    public class CadViewerToolbar : DevExpress.XtraEditors.XtraUserControl
    {

		#region "Locals"

		/// <summary>
		/// Holds "S" (select), "P" (pan) or "N"/other (neither). barMan_ItemClick writes the field
		/// directly and the MouseMode setter writes it through its own change check.
		/// </summary>
		private string _mousemode;
		private DatabaseHandler activeconn;
		private DevExpress.XtraBars.BarManager barMan;
		private DevExpress.XtraBars.Bar bar;
		private DevExpress.XtraBars.BarDockControl barDockTop;
		/// <summary>
		/// Shared image store for every toolbar and popup item. It is assigned to barMan.Images, so
		/// each item's ImageIndex is a position in this list.
		/// </summary>
		private System.Windows.Forms.ImageList toolBarImgs;
		private DevExpress.XtraBars.BarButtonItem btn_prev;
		private DevExpress.XtraBars.BarButtonItem btn_next;

		#region Detail types

		private FDVSQL.cNodeType objnode;
		private string s_formtype;
		private string s_dettype;

		#endregion



		private DevExpress.XtraBars.BarCheckItem select;
		private DevExpress.XtraBars.BarCheckItem pan;
		private DevExpress.XtraBars.BarButtonItem zoomIn;
		private DevExpress.XtraBars.BarButtonItem zoomOut;
		private DevExpress.XtraBars.BarButtonItem fitSelection;
		private DevExpress.XtraBars.BarButtonItem fitExtents;
		private DevExpress.XtraBars.BarButtonItem print;
		private DevExpress.XtraBars.BarButtonItem ResetButton;
		private DevExpress.XtraBars.BarEditItem layers;
		private DevExpress.XtraBars.BarEditItem layoutList;
		private DevExpress.XtraBars.BarEditItem fontComboBox;
		private DevExpress.XtraBars.BarEditItem illustrations;
		private DevExpress.XtraBars.BarEditItem backcolor;
		private DevExpress.XtraBars.BarButtonItem AddTeam;
		private DevExpress.XtraBars.BarButtonItem add_events;
		private DevExpress.XtraBars.BarButtonItem cad_util;
		private DevExpress.XtraBars.BarButtonItem add_work;

		#endregion
		
		#region events
		/// <summary>
		/// Single outward channel: every command, edit-value change and mode click is raised
		/// through this event with a cJTEventArgs naming the command.
		/// </summary>
		public event System.EventHandler ItemClicked;
		public event System.EventHandler ComboBoxEditSelectedItemChanged;
		#endregion		
		/// <summary>
		/// Exposes the manager so the host can reach items that BuildDetailToolBar did not keep in
		/// fields, such as the popup menu buttons.
		/// </summary>
		public DevExpress.XtraBars.BarManager JTBarManager
		{
			get 
			{
				return barMan;
			}
		}
		/// <summary>
		/// Hides every item registered with the manager, including the popup menu entries, because
		/// they were also added to barMan.Items.
		/// </summary>
		public void HideItems()
		{
            foreach (DevExpress.XtraBars.BarItem item in barMan.Items)
            {
                item.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }
		}

		/// <summary>
		/// Appends one image to the shared list. A supplied Image wins over the name. A missing
		/// named image is replaced by the "DeleteSmall" image, so the list still grows by one and
		/// the caller's Count - 1 index stays aligned. If both arguments are null or empty, nothing
		/// is added and Count - 1 then points at the previous image.
		/// </summary>
		public void AddImage(string simagename,Image img_in)
		{
			if(img_in != null)
			{
				toolBarImgs.Images.Add(img_in);
			}
			else
			{
				if(simagename != null && simagename.Length > 0)
				{
                    Image img = WelriLix.cFDVImageRes.GetJTImage(simagename);
                    if (img != null)
                    {
					    toolBarImgs.Images.Add(img);
				    }
				    else
				    {
					    toolBarImgs.Images.Add(WelriLix.cFDVImageRes.GetJTImage(@"DeleteSmall"));
				    }
					
				}
			}
			
		}
		/// <summary>
		/// The loop does not stop at the first hit, so every item whose Tag passes the ==
		/// comparison is hidden.
		/// </summary>
		public void HideToolbarItem(String stag)
		{
			foreach (DevExpress.XtraBars.BarItem item in barMan.Items)
			{
				if(item.Tag == stag)
				{
					item.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
				}
			}

		}
		/// <summary>
		/// Retags, renames and shows or hides every item whose Tag compares equal to soldtag.
		/// Because the tag is replaced, a second call must pass the new tag as soldtag.
		/// </summary>
		public void ChangeToolbarItem(String soldtag,string stag, string stext,string sicon,bool vis)
		{
			foreach (DevExpress.XtraBars.BarItem item in barMan.Items)
			{
				if(item.Tag == soldtag)
				{
					item.Tag = stag;
					item.Caption = stext;
					if(vis == true)
					{
						item.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
					}
					else
					{
						item.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
					}
					// A new icon is appended on each call rather than reused, so repeated changes
					// keep growing the image list.
					if(sicon != null && sicon.Length > 0)
					{
						AddImage(sicon,null);
						item.ImageIndex = toolBarImgs.Images.Count -1;
					}

				}
			}

		}

		/// <summary>
		/// Adds a captioned button at the end of the bar. Its clicks arrive in barMan_ItemClick and
		/// are forwarded with stag as the command name. The hint comes from a fixed text lookup and
		/// does not depend on stext.
		/// </summary>
		public void AddToolbarItem(String stag, string stext,string sicon)
		{
			DevExpress.XtraBars.BarButtonItem btn_new_relation = new DevExpress.XtraBars.BarButtonItem();
			btn_new_relation.Caption = stext;
			btn_new_relation.Hint = cJTApplicationText.GetMenuText(@"ToolTipNewRelation");
			btn_new_relation.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			btn_new_relation.Tag = stag;
			if(sicon != null && sicon.Length > 0)
			{
				AddImage(sicon,null);
				btn_new_relation.ImageIndex = toolBarImgs.Images.Count -1;
			}					
			// The link must be in LinksPersistInfo for the item to appear on the bar. Adding it to
			// barMan.Items is what routes its clicks to barMan_ItemClick.
			bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle,btn_new_relation, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));									
			barMan.Items.Add(btn_new_relation);	
		}

		string s_isyecat = "";
		string s_isyeconf = "EBA";
        private bool ill_changed = true;

		/// <summary>
		/// backColorInitialValue becomes the starting value of the background colour picker.
		/// </summary>
		public CadViewerToolbar(Color backColorInitialValue)
		{
            this.Font = FDVLib.cJTFonts.JTFont;        

			// Created before BuildDetailToolBar runs, because every AddImage call there writes
			// into this list.
			toolBarImgs = new ImageList();
			toolBarImgs.ColorDepth = ColorDepth.Depth32Bit;
			
			this.barDockTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockTop.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bar = new DevExpress.XtraBars.Bar();
			this.bar.DockCol = 0;
			this.bar.DockRow = 0;
			this.bar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;				
			this.bar.OptionsBar.MultiLine = true;
			this.bar.OptionsBar.UseWholeRow = true;
			this.bar.OptionsBar.DisableCustomization = true;
			this.barMan = new DevExpress.XtraBars.BarManager();
			this.barMan.Bars.Add(this.bar);
			this.barMan.DockControls.Add(this.barDockTop);
			this.barMan.Form = this;
			this.barMan.AllowCustomization = false;
			// Making the bar the main menu lets it wrap onto several rows (MultiLine) and span the
			// whole width.
			this.barMan.MainMenu = this.bar;
			this.barMan.Images = toolBarImgs;		
			// One manager-level handler receives clicks for all items, so commands are told apart
			// by Tag, not by per-item handlers.
			this.barMan.ItemClick+=new ItemClickEventHandler(barMan_ItemClick);
			((System.ComponentModel.ISupportInitialize)(this.barMan)).BeginInit();
			this.SuspendLayout();
			BuildDetailToolBar(backColorInitialValue);
			this.bar.OptionsBar.AllowQuickCustomization = false;
			this.bar.OptionsBar.DrawDragBorder = false;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.barDockTop);
			this.AutoSize = true;
			((System.ComponentModel.ISupportInitialize)(this.barMan)).EndInit();
			this.ResumeLayout(false);			
		}

		/// <summary>
		/// Replaces the layout choices, then selects s_current. If that value differs from the
		/// current selection, layoutList_EditValueChanged fires and LayoutChanged is raised to
		/// listeners during the refresh.
		/// </summary>
		public void UpdateLayoutList(System.Collections.Generic.IList<String> layoutnames, String s_current)
		{
			((RepositoryItemComboBox) this.layoutList.Edit).Items.Clear();
			foreach (String s_layoutname in layoutnames)
			{
				((RepositoryItemComboBox) this.layoutList.Edit).Items.Add(s_layoutname);
			}
			this.layoutList.EditValue = s_current;
		}

        /// <summary>
        /// Rebuilds the layer list. Each imageindex refers to the two-image list built in
        /// BuildDetailToolBar: 0 is the first bulb image and 1 is the second.
        /// </summary>
        public void UpdateLayerList(List<LayerNames> layerNames)
		{
            ((RepositoryItemComboBox)this.layers.Edit).Items.Clear();
            foreach (LayerNames layerName in layerNames)
			{
                ((RepositoryItemImageComboBox)this.layers.Edit).Items.Add(new ImageComboBoxItem(layerName.layername, layerName.imageindex));
			}
		}

        /// <summary>
        /// Fills the illustrations combo from the cadillust rows for one drawing type, sorted by
        /// description (column 2). Each item shows the description and carries cadillust_code as
        /// its value.
        /// </summary>
        public void UpdateIllustrations(string s_module)
		{
            RepositoryItemImageComboBox rep_ici = ((RepositoryItemImageComboBox) this.illustrations.Edit);
            rep_ici.Items.Clear();
			// A fresh ImageList is created on every call and attached before filling, so icon
			// positions restart at 0 for each refresh.
			ImageList imgl = new ImageList();
            rep_ici.LargeImages = imgl;
            rep_ici.SmallImages = imgl;
            rep_ici.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            rep_ici.PopupFormMinSize = new Size(100, 800);
            // Doubling single quotes keeps the value inside the SQL string literal, for example
            // A'B becomes A''B. A null module becomes an empty string.
            string s_module_sql = (s_module ?? "").Replace("'", "''");
            DataTable dt_illust = FDVLib.HelpClasses.GetDataTable(@"select cadillust_code, description, icon " + @"from cadillust where drawing_type = '" + s_module_sql + @"' " + @"order by 2");
			// i_count tracks the row position, so the image added for a row and the combo item's
			// image index stay equal: the third row gets image 2.
			int i_count = 0;
			foreach(DataRow dr_illust in dt_illust.Rows)
			{
				imgl.Images.Add(WelriLix.cFDVImageRes.GetJTImage(dr_illust[@"icon"].ToString()));
				rep_ici.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(dr_illust[@"description"].ToString(),dr_illust[@"cadillust_code"].ToString(),i_count));
				i_count++;
			}
		}

		/// <summary>
		/// Returns a fixed 200 whatever item is passed.
		/// </summary>
		private int GetWidthForImageAndText(BarItem item)
		{
			return 200;
		}

		#region "Toolbar update"

		/// <summary>
		/// Creates every item in display order. For icon items the pattern is: AddImage, then
		/// ImageIndex = Count - 1, then add the link to the bar, then register the item with the
		/// manager. Swapping the first two steps would show the wrong icon.
		/// </summary>
		private void BuildDetailToolBar(Color backColorInitialValue)
		{
			
			// 
			// select
			// 

			this.select = new DevExpress.XtraBars.BarCheckItem();
			this.select.Tag = @"Select";
			this.select.Hint = @"Velg";
            AddImage(null, GaldeVik.Properties.Resources.select);
            this.select.ImageIndex = this.toolBarImgs.Images.Count-1;
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle,this.select, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));									
			this.barMan.Items.Add(this.select);

			// pan
			// 
			this.pan = new DevExpress.XtraBars.BarCheckItem();
			this.pan.Tag = @"Pan";
			this.pan.Hint = @"Panorer";
			AddImage(@"", GaldeVik.Properties.Resources.pan);
			this.pan.ImageIndex = this.toolBarImgs.Images.Count-1;
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle,this.pan, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));									
			this.barMan.Items.Add(this.pan);
			
			// 
			// zoomIn
			// 
			this.zoomIn = new DevExpress.XtraBars.BarButtonItem();
			this.zoomIn.Tag = @"ZoomIn";
			this.zoomIn.Hint = @"Zoom inn";
			AddImage(@"", GaldeVik.Properties.Resources.zoom);
			this.zoomIn.ImageIndex = this.toolBarImgs.Images.Count-1;
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle,this.zoomIn, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));									
			this.barMan.Items.Add(this.zoomIn);
			// 
			// zoomOut
			this.zoomOut = new DevExpress.XtraBars.BarButtonItem();
			this.zoomOut.Tag = @"ZoomOut";
			this.zoomOut.Hint = @"Zoom ut";
			AddImage(@"zoomOut", GaldeVik.Properties.Resources.zoomut);
			this.zoomOut.ImageIndex = this.toolBarImgs.Images.Count-1;
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle,this.zoomOut, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));									
			this.barMan.Items.Add(this.zoomOut);
			// 
			// fitSelection
			// 
			this.fitSelection = new DevExpress.XtraBars.BarButtonItem();
			this.fitSelection.Tag = @"FitSelection";
			this.fitSelection.Hint = @"Tilpass utvalg";
			AddImage(@"", GaldeVik.Properties.Resources.fitselected);
			this.fitSelection.ImageIndex = this.toolBarImgs.Images.Count-1;
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle,this.fitSelection, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));									
			this.barMan.Items.Add(this.fitSelection);
			// 
			// fitExtents
			// 

			this.fitExtents = new DevExpress.XtraBars.BarButtonItem();
			this.fitExtents.Tag = @"FitExtents";
			this.fitExtents.Hint = @"Tilpass tegning";
			AddImage(@"", GaldeVik.Properties.Resources.fit);
			this.fitExtents.ImageIndex = this.toolBarImgs.Images.Count-1;
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle,this.fitExtents, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));									
			this.barMan.Items.Add(this.fitExtents);
			// 
			// print
			// 

			this.print = new DevExpress.XtraBars.BarButtonItem();
			this.print.Tag = @"Print";
			this.print.Hint = @"Skriv ut";
			AddImage(@"", GaldeVik.Properties.Resources.print);
			this.print.ImageIndex = this.toolBarImgs.Images.Count-1;
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle,this.print, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));									
			this.barMan.Items.Add(this.print);
            // 
            // layers
            // 
            RepositoryItemImageComboBox cmbLayers = new RepositoryItemImageComboBox();
            ImageList imgl_layer = new ImageList();
            imgl_layer.Images.Add(GaldeVik.Properties.Resources.lightbulb);
            imgl_layer.Images.Add(GaldeVik.Properties.Resources.lightbulb_on);
            cmbLayers.LargeImages = imgl_layer;
            cmbLayers.SmallImages = imgl_layer;
            cmbLayers.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbLayers.PopupFormMinSize = new Size(100, 800);
            this.layers = new DevExpress.XtraBars.BarEditItem();
            this.layers.Tag = "";
            this.layers.Hint = @"Lagstatus";
            AddImage(@"", GaldeVik.Properties.Resources.layer);
            this.layers.ImageIndex = this.toolBarImgs.Images.Count-1;
            this.layers.Edit = cmbLayers;
            this.layers.Width = 80;
            this.layers.EditValueChanged += new System.EventHandler(this.layers_EditValueChanged);

            this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle,this.layers, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(this.layers);
			//
			// layoutList
			// 
			RepositoryItemComboBox cmbLayoutList = new RepositoryItemComboBox();
			this.layoutList = new DevExpress.XtraBars.BarEditItem();
			// An empty Tag is not null, so a click on this item still reaches barMan_ItemClick and
			// is forwarded with an empty command name.
			this.layoutList.Tag = "";
			this.layoutList.Edit = cmbLayoutList;
			this.layoutList.Width = 180;
			this.layoutList.Caption = "Layout";
			this.layoutList.EditValueChanged += new System.EventHandler(this.layoutList_EditValueChanged);
			this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, layoutList, DevExpress.XtraBars.BarItemPaintStyle.Caption));
			barMan.Items.Add(layoutList);
			// 
			// fontComboBox
			// 
			RepositoryItemComboBox cmbFontSize = new RepositoryItemComboBox();

			// Sizes are stored as strings. The initial value set below is the integer 10, and
			// FontSize returns it as "10" through ToString.
			cmbFontSize.Items.Add("6");
			cmbFontSize.Items.Add("8");
			cmbFontSize.Items.Add("10");
			cmbFontSize.Items.Add("12");
			cmbFontSize.Items.Add("14");
			cmbFontSize.Items.Add("16");
			cmbFontSize.Items.Add("18");
			cmbFontSize.Items.Add("20");
			cmbFontSize.Items.Add("22");
			cmbFontSize.Items.Add("24");
			cmbFontSize.Items.Add("26");
			cmbFontSize.Items.Add("28");
			cmbFontSize.Items.Add("30");
			cmbFontSize.Items.Add("32");

			this.fontComboBox = new DevExpress.XtraBars.BarEditItem();
			this.fontComboBox.Tag = "";
			this.fontComboBox.Edit = cmbFontSize;
			this.fontComboBox.EditValue = 10;
			this.fontComboBox.Width = 140;
			this.fontComboBox.EditValueChanged += new System.EventHandler(this.fontComboBox_EditValueChanged);
			this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, fontComboBox, DevExpress.XtraBars.BarItemPaintStyle.Caption));
			barMan.Items.Add(fontComboBox);
			// 
			// backcolor
			// 

			RepositoryItemColorPickEdit cmbColorPicker = new RepositoryItemColorPickEdit();			
			this.backcolor = new DevExpress.XtraBars.BarEditItem();
			this.backcolor.Tag = "";
			this.backcolor.Edit = cmbColorPicker;
			this.backcolor.Width = 120;
			this.backcolor.Caption = "Bakgrunnsfarge";
			this.backcolor.EditValue = backColorInitialValue;
			this.backcolor.EditValueChanged += new System.EventHandler(this.backcolor_EditValueChanged);
			this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, backcolor, DevExpress.XtraBars.BarItemPaintStyle.Caption));
			barMan.Items.Add(backcolor);
			// 
			// ResetButton
			// 

			this.ResetButton = new DevExpress.XtraBars.BarButtonItem();
			this.ResetButton.Tag = "Reset";
			this.ResetButton.Caption = "Nullstill";
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle,this.ResetButton, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));									
			barMan.Items.Add(ResetButton);
			//
			// illustrations
			// 


			this.illustrations = new DevExpress.XtraBars.BarEditItem();
			this.illustrations.Tag = "";
			this.AddImage(@"isye285",null);
			this.illustrations.ImageIndex = this.toolBarImgs.Images.Count-1;
			this.illustrations.Edit = new RepositoryItemImageComboBox();
			this.illustrations.Width = 160;
			this.illustrations.CaptionAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.illustrations.Caption = "CAD illustrasjoner";
			this.illustrations.EditValueChanged += new System.EventHandler(this.illustrations_EditValueChanged);
			this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle,this.illustrations, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));									
			barMan.Items.Add(illustrations);
            //
            // AddTeam
            //

			this.AddTeam = new DevExpress.XtraBars.BarButtonItem();
            this.AddTeam.Tag = "AddTeam";
            this.AddTeam.Caption = "Knytt rom til renholdsteam";
            this.bar.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.AddTeam, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
            barMan.Items.Add(AddTeam);


			// Entries in this popup have no link on the bar. They are registered with the manager
			// so their Tags reach barMan_ItemClick when chosen from the Ny drop-down.
			PopupMenu pop_newnode = new PopupMenu();

			DevExpress.XtraBars.BarButtonItem add_work = new DevExpress.XtraBars.BarButtonItem();
			add_work.Tag = "New_WorkOrder";
			add_work.Caption = "Registrer arbeidsordre";
			pop_newnode.AddItem(add_work);
			barMan.Items.Add(add_work);

			DevExpress.XtraBars.BarButtonItem add_jobspecper = new DevExpress.XtraBars.BarButtonItem();
			add_jobspecper.Tag = "New_JobSpec_Periodic";
			add_jobspecper.Caption = "Registrer gjentagende arbeidsordre";
			pop_newnode.AddItem(add_jobspecper);
			barMan.Items.Add(add_jobspecper);

			DevExpress.XtraBars.BarButtonItem add_history = new DevExpress.XtraBars.BarButtonItem();
			add_history.Tag = "New_History";
			add_history.Caption = "Registrer utført arbeid";
			pop_newnode.AddItem(add_history);
			barMan.Items.Add(add_history);

			DevExpress.XtraBars.BarButtonItem add_defect = new DevExpress.XtraBars.BarButtonItem();
			add_defect.Tag = "New_Defect";
			add_defect.Caption = "Registrer feil";
			pop_newnode.AddItem(add_defect);
			barMan.Items.Add(add_defect);

			this.add_events = new DevExpress.XtraBars.BarButtonItem();
			this.add_events.Tag = "";
			this.AddImage(@"NewSmall",null);
			this.add_events.ImageIndex = this.toolBarImgs.Images.Count-1;
			// DropDown style opens pop_newnode. The button's own empty Tag is forwarded as an
			// empty command if it is clicked.
			this.add_events.ButtonStyle = BarButtonStyle.DropDown;
			this.add_events.DropDownControl = pop_newnode;
			this.add_events.Caption = "Ny";
			this.add_events.Width = 90;
			this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle,this.add_events, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));									
			barMan.Items.Add(add_events);

			PopupMenu pop_utilnode = new PopupMenu();


			this.cad_util = new DevExpress.XtraBars.BarButtonItem();
			this.cad_util.Tag = "";
			this.AddImage(@"AdminSmallYang",null);
			this.cad_util.ImageIndex = this.toolBarImgs.Images.Count-1;
			this.cad_util.ButtonStyle = BarButtonStyle.DropDown;
			this.cad_util.DropDownControl = pop_utilnode;
			this.cad_util.Caption = "Verktøy";
			this.cad_util.Width = 120;
			this.bar.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle,this.cad_util, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));									
			barMan.Items.Add(cad_util);


			DevExpress.XtraBars.BarButtonItem btn_referitem = new DevExpress.XtraBars.BarButtonItem();


			btn_referitem.Tag = "RelateToCADObject";
			btn_referitem.Caption = "Relater valgt CAD-objekt til ISY objekt";
			pop_utilnode.AddItem(btn_referitem);
			barMan.Items.Add(btn_referitem);

			// A check item, so barMan_ItemClick forwards it with "On" or "Off" according to its
			// new checked state.
			DevExpress.XtraBars.BarCheckItem btn_showcontent = new DevExpress.XtraBars.BarCheckItem();
			btn_showcontent.Tag = "ShowContent";
			AddImage(@"isye285",null);
			btn_showcontent.ImageIndex = this.toolBarImgs.Images.Count-1;
			btn_showcontent.Caption = "Vis innhold i tegning";
			pop_utilnode.AddItem(btn_showcontent);
			barMan.Items.Add(btn_showcontent);

			DevExpress.XtraBars.BarButtonItem btn_markconnected = new DevExpress.XtraBars.BarButtonItem();
			btn_markconnected.Tag = "MarkConnectedObjects";
			AddImage("isye285",null);
			btn_markconnected.ImageIndex = this.toolBarImgs.Images.Count-1;
			btn_markconnected.Caption = "Marker alle koblede objekter";
			pop_utilnode.AddItem(btn_markconnected);
			barMan.Items.Add(btn_markconnected);

			DevExpress.XtraBars.BarButtonItem btn_textilllayout = new DevExpress.XtraBars.BarButtonItem();
			btn_textilllayout.Tag = "EditTextIllustration";
			AddImage(@"isye242",null);
			btn_textilllayout.ImageIndex = this.toolBarImgs.Images.Count-1;
			btn_textilllayout.Caption = "Oppsett av tekstillustrasjon";
			pop_utilnode.AddItem(btn_textilllayout);
			barMan.Items.Add(btn_textilllayout);

			
			// This extra utility entry exists only when the start data debug flag equals "J".
			if(cStartData.JTDebug == @"J")
			{
				DevExpress.XtraBars.BarButtonItem btn_cad_html = new DevExpress.XtraBars.BarButtonItem();
				btn_cad_html.Tag = "MakeCADHTML";
				AddImage(@"isye242",null);
				btn_cad_html.ImageIndex = this.toolBarImgs.Images.Count-1;
				btn_cad_html.Caption = "Lag HTML-fil";
				pop_utilnode.AddItem(btn_cad_html);
				barMan.Items.Add(btn_cad_html);
			}



		}

		/// <summary>
		/// Forwards the picked Color object itself, not a string, with the extra "Color" argument.
		/// </summary>
		private void backcolor_EditValueChanged(object sender, System.EventArgs e)
		{
			if (ItemClicked != null)
			{
				ItemClicked(this, new cJTEventArgs(@"ChangeBackColor", this.backcolor.EditValue,"Color"));
			}
		}

		/// <summary>
		/// Treats the combo as a command list: it reports the chosen code, then clears the value so
		/// the same illustration can be picked again. ill_changed is set false around the clearing
		/// because setting EditValue to null fires this handler again. Without the guard, that
		/// second call would run ToString on null.
		/// </summary>
		private void illustrations_EditValueChanged(object sender, System.EventArgs e)
		{

            if (this.ill_changed == true)
            {
                if ((ItemClicked != null))
                {
                    ItemClicked(this, new cJTEventArgs(@"IllustrateDrawing", this.illustrations.EditValue.ToString()));
                }
                this.ill_changed = false;
                this.illustrations.EditValue = null;
                this.ill_changed = true;
            }

		}

		/// <summary>
		/// Raises LayersChanged with the current layer text. Unlike the handlers below, it has no
		/// null check on EditValue.
		/// </summary>
		private void layers_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (ItemClicked != null)
			{
				ItemClicked(this, new cJTEventArgs(@"LayersChanged", this.layers.EditValue.ToString()));
			}
		}

        private void combo_layers_Click(object sender, EventArgs e)
        {
            if (ItemClicked != null && this.layers.EditValue != null)
            {
                ItemClicked(this, new cJTEventArgs(@"LayersChanged", this.layers.EditValue.ToString()));
            }
        }

        /// <summary>
        /// Forwards the new layout name. It also runs when UpdateLayoutList or the LayoutName
        /// setter changes the value.
        /// </summary>
        private void layoutList_EditValueChanged(object sender, System.EventArgs e)
		{
			if (ItemClicked != null)
			{
				ItemClicked(this, new cJTEventArgs(@"LayoutChanged", this.layoutList.EditValue.ToString()));
			}
		}

		/// <summary>
		/// Runs on user selection and also when the FontSize setter assigns a different value, so
		/// hosts receive FontChanged for their own changes too.
		/// </summary>
		private void fontComboBox_EditValueChanged(object sender, System.EventArgs e)
		{
			if (ItemClicked != null)
			{
				ItemClicked(this, new cJTEventArgs(@"FontChanged", this.fontComboBox.EditValue.ToString()));
			}
		}
        
        /// <summary>
        /// Like the illustrations combo, this reports the chosen layer and then resets to null so
        /// the same layer can be chosen again. The null check stops the reset, which fires this
        /// handler again, from raising a second event.
        /// </summary>
        private void layers_EditValueChanged(object sender, System.EventArgs e)
        {
            if (ItemClicked != null && this.layers.EditValue != null)
            {
                ItemClicked(this, new cJTEventArgs(@"LayersChanged", this.layers.EditValue.ToString()));
                this.layers.EditValue = null;
            }
        }

		/// <summary>
		/// ToString returns the description, so a list control holding these objects shows the
		/// description text.
		/// </summary>
		public class EventInfo 
		{
			private string _event;
			private string _eventdesc;

			public EventInfo(string inevent,string ineventdesc) 
			{
				_event=inevent;
				_eventdesc=ineventdesc;
			}

			public override string ToString() 
			{
				return _eventdesc;
			}

		}

		/// <summary>
		/// Input for UpdateLayerList. imageindex must be 0 or 1 to match the two-image layer list.
		/// </summary>
		public struct LayerNames 
		{
			public string layername;
			public int imageindex;
		}


		#endregion
		/// <summary>
		/// Setting the mode only updates the two check items and raises no event. The equality
		/// check skips the work when the value is unchanged. Any value other than "S" or "P"
		/// unchecks both.
		/// </summary>
		public string MouseMode
		{
			get {return _mousemode;}
			set 
			{
				if (_mousemode != value)
				{
					_mousemode = value;
					if (_mousemode == "S")
					{
						this.select.Checked = true;
						this.pan.Checked = false;
					}
					else if (_mousemode == "P")
					{
						this.select.Checked = false;
						this.pan.Checked = true;
					}
					else
					{
						this.select.Checked = false;
						this.pan.Checked = false;
					}
				}
			} 
		}
		/// <summary>
		/// Handles clicks for every registered item. Items with a null Tag are ignored. Otherwise
		/// the Tag becomes the command name, and s_value is "" except for ShowLegend and
		/// ShowContent, which send "On" or "Off".
		/// </summary>
		private void barMan_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) 
		{
			if (e.Item.Tag != null) 
			{
				String tagname = e.Item.Tag.ToString();
				string s_value = "";

				// Select and Pan are kept mutually exclusive. Checking Select unchecks Pan and
				// sets "S". Unchecking Select leaves "P" if Pan is still checked, or "N" when
				// neither is.
				if (tagname == "Select")
				{
					if (this.select.Checked)
					{
						this.pan.Checked = false;
						_mousemode = "S";
					}
					else if (this.pan.Checked)
					{
						_mousemode = "P";
					}
					else
					{
						_mousemode = "N";
					}
				}
				else if (tagname == "Pan")
				{
					if (this.pan.Checked)
					{
						this.select.Checked = false;
						_mousemode = "P";
					}
					else if  (this.select.Checked)
					{
						_mousemode = "S";
					}
					else
					{
						_mousemode = "N";
					}
				}

				else if (tagname == @"ShowLegend") 
				{
					// The cast is valid only if the item with this tag is a BarCheckItem. Its
					// Checked value here is the state after the click.
					if ((e.Item as DevExpress.XtraBars.BarCheckItem).Checked) 
					{
						s_value = @"On";
					}
					else 
					{
						s_value = @"Off";
					}
				}

				else if (tagname == @"ShowContent") 
				{
					if ((e.Item as DevExpress.XtraBars.BarCheckItem).Checked) 
					{
						s_value = @"On";
					}
					else 
					{
						s_value = @"Off";
					}
				}

				if (ItemClicked != null)
				{
					// Select and Pan clicks are also forwarded, with an empty value, after
					// _mousemode has been updated.
					ItemClicked(this, new cJTEventArgs(tagname, s_value));
				}
			}
		}

		public bool SelectedChecked
		{
            get { return this.select.Checked; }
			set {this.select.Checked = value;}
		}
		public bool PanChecked
		{
			get {return this.pan.Checked;}
			set {this.pan.Checked = value;}
		}
		public string LayoutName
		{
			// ToString is called directly, so this getter needs a non-null layout value.
			get {return this.layoutList.EditValue.ToString();}
			set {this.layoutList.EditValue = value;}
		}
		public string LayersName
		{

            // Convert.ToString turns a null EditValue into an empty string. Because
            // layers_EditValueChanged clears the value after each report, this usually reads ""
            // when a handler is attached.
            get { return Convert.ToString(this.layers.EditValue); }
			// Assigning a value fires layers_EditValueChanged. With a listener attached, that
			// raises LayersChanged and resets the value to null.
			set {this.layers.EditValue = value;}
		}

		public string LayersNameImage
		{
			// Always returns an empty string. The setter writes the same layer value as
			// LayersName, with the same event side effect.
			get { return ""; }
			set { this.layers.EditValue = value;}
		}
		public string FontSize
		{
			get{return this.fontComboBox.EditValue.ToString();}
            set { this.fontComboBox.EditValue =value; }
		}
		public bool FontComboBoxEnabled
		{
			get{return this.fontComboBox.Enabled;}
			set{this.fontComboBox.Enabled = value;}
		}

		public bool ResetEnabled
		{
			get{return this.ResetButton.Enabled;}
			set{this.ResetButton.Enabled = value;}
		}

		/// <summary>
		/// Switches item visibility by host mode. "CPRO" shows all six optional items and renames
		/// the illustrations caption. "FIREDRAWING" hides all six. Any other mode shows all of them
		/// except AddTeam.
		/// </summary>
		public void UpdateToolbar(string s_mode)
		{
			if(s_mode == @"CPRO")
			{
				this.fontComboBox.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
				this.ResetButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                this.illustrations.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                this.AddTeam.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
				this.add_events.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
				this.cad_util.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
				// The caption is not set back in the other branches, so after CPRO the renamed
				// caption stays until the host changes it.
				this.illustrations.Caption = "Renholdsplaner";

			}

            else if (s_mode == "FIREDRAWING")
            {
                this.fontComboBox.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                this.ResetButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                this.illustrations.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                this.AddTeam.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                this.add_events.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                this.cad_util.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }

			else
			{
				this.fontComboBox.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
				this.ResetButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
				this.illustrations.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                this.add_events.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                this.cad_util.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                this.AddTeam.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			}
		}

	}
}
