/*
 * Shows a map beside a panel where the user picks a municipality, then fills the right-hand pane
 * with a rental search web page or a saved-objects view, or opens a contract editor as a modal
 * dialog. The layer and provider properties reach into mapControl1 by layer name, so they work
 * only after InitializeComponent has built the layers. The right pane is shared: each show method
 * clears it before adding its own control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraMap;
using RentalModule.Model.Areas;
using RentalModule.Model.Contracts;

namespace RentalModule.View
{
    public class FindRentalObjects : DevExpress.XtraEditors.XtraForm
    {
        private IContainer components;
        private SplitContainerControl MainSplitContainer;
        private SplitContainerControl LeftSplitContainer;
        private MapControl mapControl1;
        private SimpleButton simpleButton1;
        private LabelControl labelControl1;
        private LookUpEdit MunicipalityChoice;
        private SimpleButton simpleButton2;
        private SimpleButton simpleButton3;

        public MapControl MapControl
        {
            get { return mapControl1; }
        }

        private MiniMap MiniMap
        {
            get { return mapControl1.MiniMap; }
        }

        private ImageTilesLayer TilesLayer
        {
            // Looks the layer up by the name set in InitializeComponent, so renaming either side
            // breaks this cast.
            get { return (ImageTilesLayer)mapControl1.Layers["TilesLayer"]; }
        }

        private ImageTilesLayer OverlayLayer
        {
            get { return (ImageTilesLayer)mapControl1.Layers["OverlayLayer"]; }
        }
        private OpenStreetMapDataProvider BaseProvider
        {
            get { return (OpenStreetMapDataProvider)TilesLayer.DataProvider; }
        }
        private OpenStreetMapDataProvider OverlayProvider
        {
            get { return (OpenStreetMapDataProvider)OverlayLayer.DataProvider; }
        }

        public FindRentalObjects()
        {
            InitializeComponent();
            // This has to follow InitializeComponent, since BaseProvider resolves through the
            // layer created there.
            BaseProvider.Kind = OpenStreetMapKind.Basic;
            // GeoPoint takes latitude first, then longitude.
            this.mapControl1.CenterPoint = new GeoPoint(60, 10.7);
            this.mapControl1.ZoomLevel = 10;
            // The editor binds Code as value and Description as display text, so EditValue later
            // holds the chosen item's Code.
            MunicipalityChoice.Properties.DataSource =
                RentalModule.Model.LookupValues.Municipality.Municipalities;

        }

        private void ShowFinn()
        {
            // Clearing removes whatever fills the pane, including the map the first time.
            this.MainSplitContainer.Panel2.Controls.Clear();
            var WebPage = new WebBrowser();
            WebPage.Dock = DockStyle.Fill;
            // EditValue stays null until a municipality is picked, so an empty choice falls
            // through to the nationwide page.
            if (this.MunicipalityChoice.EditValue != null && this.MunicipalityChoice.EditValue.ToString() == "0628")
            {
                WebPage.Url = new Uri("http://www.finn.no/finn/b2b/commercialproperty/rent/result?areaId=20127");
            }
            else if (this.MunicipalityChoice.EditValue != null && this.MunicipalityChoice.EditValue.ToString() == "0219")
            {
                //Bærum
                WebPage.Url = new Uri("http://www.finn.no/finn/b2b/commercialproperty/rent/result?areaId=20045");
            }
            else
            {
                //All of Norway
                WebPage.Url = new Uri("http://www.finn.no/finn/b2b/commercialproperty/rent/browse1");
            }
            this.MainSplitContainer.Panel2.Controls.Add(WebPage);
        }

        private void ShowSavedObjects()
        {
            this.MainSplitContainer.Panel2.Controls.Clear();
            // The view gets an empty list, so no objects are passed in from here.
            var vacantObjects = new VacantObjects(new List<RentalObject>());
            vacantObjects.Dock = DockStyle.Fill;
            this.MainSplitContainer.Panel2.Controls.Add(vacantObjects);
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            this.ShowFinn();
        }

        private void simpleButton2_Click(object sender, EventArgs e)
        {
            ShowSavedObjects();
        }

        private void simpleButton3_Click(object sender, EventArgs e)
        {
            // The cast picks the constructor overload that takes a RentalContract.
            var kontrakt = new RentalContractView((RentalContract)null);
            kontrakt.ShowDialog();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The BeginInit/EndInit and SuspendLayout/ResumeLayout pairs bracket the setup, so layout
        /// runs once at the end instead of after each property change.
        /// </summary>
        private void InitializeComponent()
        {
            ImageTilesLayer imageTilesLayer1 = new ImageTilesLayer();
            OpenStreetMapDataProvider openStreetMapDataProvider1 = new OpenStreetMapDataProvider();
            this.MainSplitContainer = new SplitContainerControl();
            this.LeftSplitContainer = new SplitContainerControl();
            this.simpleButton2 = new SimpleButton();
            this.labelControl1 = new LabelControl();
            this.MunicipalityChoice = new LookUpEdit();
            this.simpleButton1 = new SimpleButton();
            this.mapControl1 = new MapControl();
            this.simpleButton3 = new SimpleButton();
            ((ISupportInitialize)(this.MainSplitContainer)).BeginInit();
            this.MainSplitContainer.SuspendLayout();
            ((ISupportInitialize)(this.LeftSplitContainer)).BeginInit();
            this.LeftSplitContainer.SuspendLayout();
            ((ISupportInitialize)(this.MunicipalityChoice.Properties)).BeginInit();
            ((ISupportInitialize)(this.mapControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // MainSplitContainer
            // 
            this.MainSplitContainer.Dock = DockStyle.Fill;
            this.MainSplitContainer.Location = new Point(0, 0);
            this.MainSplitContainer.Name = "MainSplitContainer";
            this.MainSplitContainer.Panel1.Controls.Add(this.LeftSplitContainer);
            this.MainSplitContainer.Panel1.Text = "Panel1";
            this.MainSplitContainer.Panel2.Controls.Add(this.mapControl1);
            this.MainSplitContainer.Panel2.Text = "Panel2";
            this.MainSplitContainer.Size = new Size(1566, 1102);
            this.MainSplitContainer.SplitterPosition = 603;
            this.MainSplitContainer.TabIndex = 0;
            this.MainSplitContainer.Text = "MainSplitContainer";
            // 
            // LeftSplitContainer
            // 
            this.LeftSplitContainer.Dock = DockStyle.Fill;
            this.LeftSplitContainer.Horizontal = false;
            this.LeftSplitContainer.Location = new Point(0, 0);
            this.LeftSplitContainer.Name = "LeftSplitContainer";
            this.LeftSplitContainer.Panel1.Controls.Add(this.simpleButton3);
            this.LeftSplitContainer.Panel1.Controls.Add(this.simpleButton2);
            this.LeftSplitContainer.Panel1.Controls.Add(this.labelControl1);
            this.LeftSplitContainer.Panel1.Controls.Add(this.MunicipalityChoice);
            this.LeftSplitContainer.Panel1.Controls.Add(this.simpleButton1);
            this.LeftSplitContainer.Panel1.Text = "Panel1";
            this.LeftSplitContainer.Panel2.Text = "Panel2";
            this.LeftSplitContainer.Size = new Size(603, 1102);
            this.LeftSplitContainer.SplitterPosition = 411;
            this.LeftSplitContainer.TabIndex = 0;
            this.LeftSplitContainer.Text = "LeftSplitContainer";
            // 
            // simpleButton2
            // 
            this.simpleButton2.Location = new Point(489, 91);
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Size = new Size(97, 24);
            this.simpleButton2.TabIndex = 3;
            this.simpleButton2.Text = "Vis ledige lokaler";
            this.simpleButton2.Click += new EventHandler(this.simpleButton2_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new Point(12, 40);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new Size(50, 13);
            this.labelControl1.TabIndex = 2;
            this.labelControl1.Text = "Kommune:";
            // 
            // MunicipalityChoice
            // 
            this.MunicipalityChoice.Location = new Point(99, 37);
            this.MunicipalityChoice.Name = "MunicipalityChoice";
            this.MunicipalityChoice.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this.MunicipalityChoice.Properties.DisplayMember = "Description";
            this.MunicipalityChoice.Properties.NullText = "";
            this.MunicipalityChoice.Properties.ValueMember = "Code";
            this.MunicipalityChoice.Size = new Size(178, 20);
            this.MunicipalityChoice.TabIndex = 1;
            // 
            // simpleButton1
            // 
            this.simpleButton1.Location = new Point(489, 35);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new Size(97, 23);
            this.simpleButton1.TabIndex = 0;
            this.simpleButton1.Text = "Søk på Finn.no";
            this.simpleButton1.Click += new EventHandler(this.simpleButton1_Click);
            // 
            // mapControl1
            // 
            this.mapControl1.Dock = DockStyle.Fill;
            imageTilesLayer1.DataProvider = openStreetMapDataProvider1;
            imageTilesLayer1.Name = "TilesLayer";
            this.mapControl1.Layers.Add(imageTilesLayer1);
            this.mapControl1.Location = new Point(0, 0);
            this.mapControl1.Name = "mapControl1";
            this.mapControl1.Size = new Size(958, 1102);
            this.mapControl1.TabIndex = 0;
            // 
            // simpleButton3
            // 
            this.simpleButton3.Location = new Point(421, 357);
            this.simpleButton3.Name = "simpleButton3";
            this.simpleButton3.Size = new Size(142, 23);
            this.simpleButton3.TabIndex = 4;
            this.simpleButton3.Text = "Opprett kontrakt";
            this.simpleButton3.Click += new EventHandler(this.simpleButton3_Click);
            // 
            // FindRentalObjects
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1566, 1102);
            this.Controls.Add(this.MainSplitContainer);
            this.Name = "FindRentalObjects";
            this.Text = "FindRentalObjects";
            ((ISupportInitialize)(this.MainSplitContainer)).EndInit();
            this.MainSplitContainer.ResumeLayout(false);
            ((ISupportInitialize)(this.LeftSplitContainer)).EndInit();
            this.LeftSplitContainer.ResumeLayout(false);
            ((ISupportInitialize)(this.MunicipalityChoice.Properties)).EndInit();
            ((ISupportInitialize)(this.mapControl1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
