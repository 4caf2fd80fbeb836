namespace GaldeVik.View
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    partial class CadViewerToolbar
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GaldeVik.View.CadViewerToolbar));
            this.cadViewerToolStrip1 = new System.Windows.Forms.ToolStrip();
            this.selectButton = new System.Windows.Forms.ToolStripButton();
            this.panButton = new System.Windows.Forms.ToolStripButton();
            this.zoomInButton = new System.Windows.Forms.ToolStripButton();
            this.zoomOutButton = new System.Windows.Forms.ToolStripButton();
            this.fitSelectionButton = new System.Windows.Forms.ToolStripButton();
            this.fitExtentsButton = new System.Windows.Forms.ToolStripButton();
            this.printButton = new System.Windows.Forms.ToolStripButton();
            this.layersDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.layoutLabel = new System.Windows.Forms.ToolStripLabel();
            this.layoutComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.fontSizeLabel = new System.Windows.Forms.ToolStripLabel();
            this.fontSizeComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.labelSettings = new System.Windows.Forms.ToolStripLabel();
            this.settingsComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.saveSettingsButton = new System.Windows.Forms.ToolStripButton();
            this.deleteSettingsButton = new System.Windows.Forms.ToolStripButton();
            this.backColorButton = new System.Windows.Forms.ToolStripButton();
            this.resetButton = new System.Windows.Forms.ToolStripButton();
            this.cadViewerToolStrip2 = new System.Windows.Forms.ToolStrip();
            this.illustrationsDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.addTeamButton = new System.Windows.Forms.ToolStripButton();
            this.registrationsDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.registrerArbeidsordreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newJobSpecBtn = new System.Windows.Forms.ToolStripMenuItem();
            this.newWorkBtn = new System.Windows.Forms.ToolStripMenuItem();
            this.newDefectBtn = new System.Windows.Forms.ToolStripMenuItem();
            this.utilitiesDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.relateToCadBtn = new System.Windows.Forms.ToolStripMenuItem();
            this.showContentBtn = new System.Windows.Forms.ToolStripMenuItem();
            this.markObjectsBtn = new System.Windows.Forms.ToolStripMenuItem();
            this.textIllustrationSetupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cadViewerToolStrip1.SuspendLayout();
            this.cadViewerToolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cadViewerToolStrip1
            // 
            this.cadViewerToolStrip1.BackColor = System.Drawing.Color.Transparent;
            this.cadViewerToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectButton,
            this.panButton,
            this.zoomInButton,
            this.zoomOutButton,
            this.fitSelectionButton,
            this.fitExtentsButton,
            this.printButton,
            this.layersDropDownButton,
            this.layoutLabel,
            this.layoutComboBox,
            this.fontSizeLabel,
            this.fontSizeComboBox,
            this.labelSettings,
            this.settingsComboBox,
            this.saveSettingsButton,
            this.deleteSettingsButton,
            this.backColorButton,
            this.resetButton});
            this.cadViewerToolStrip1.Location = new System.Drawing.Point(0, 0);
            this.cadViewerToolStrip1.Name = "cadViewerToolStrip1";
            this.cadViewerToolStrip1.Size = new System.Drawing.Size(1009, 25);
            this.cadViewerToolStrip1.TabIndex = 0;
            this.cadViewerToolStrip1.Text = "toolStrip1";
            // 
            // selectButton
            // 
            this.selectButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.selectButton.Image = global::GaldeVik.Properties.Resources.select;
            this.selectButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.selectButton.Name = "selectButton";
            this.selectButton.Size = new System.Drawing.Size(23, 22);
            this.selectButton.Text = "toolStripButton1";
            this.selectButton.ToolTipText = "Seleksjon";
            this.selectButton.Click += new System.EventHandler(this.SelectButton_Click);
            // 
            // panButton
            // 
            this.panButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.panButton.Image = global::GaldeVik.Properties.Resources.pan;
            this.panButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.panButton.Name = "panButton";
            this.panButton.Size = new System.Drawing.Size(23, 22);
            this.panButton.Text = "toolStripButton1";
            this.panButton.ToolTipText = "Panorer";
            this.panButton.Click += new System.EventHandler(this.PanButton_Click);
            // 
            // zoomInButton
            // 
            this.zoomInButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomInButton.Image = global::GaldeVik.Properties.Resources.zoom;
            this.zoomInButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomInButton.Name = "zoomInButton";
            this.zoomInButton.Size = new System.Drawing.Size(23, 22);
            this.zoomInButton.Text = "toolStripButton1";
            this.zoomInButton.ToolTipText = "Zoom inn";
            this.zoomInButton.Click += new System.EventHandler(this.ZoomInButton_Click);
            // 
            // zoomOutButton
            // 
            this.zoomOutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomOutButton.Image = global::GaldeVik.Properties.Resources.zoomut;
            this.zoomOutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomOutButton.Name = "zoomOutButton";
            this.zoomOutButton.Size = new System.Drawing.Size(23, 22);
            this.zoomOutButton.Text = "toolStripButton1";
            this.zoomOutButton.ToolTipText = "Zoom ut";
            this.zoomOutButton.Click += new System.EventHandler(this.ZoomOutButton_Click);
            // 
            // fitSelectionButton
            // 
            this.fitSelectionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fitSelectionButton.Image = global::GaldeVik.Properties.Resources.fitselected;
            this.fitSelectionButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.fitSelectionButton.Name = "fitSelectionButton";
            this.fitSelectionButton.Size = new System.Drawing.Size(23, 22);
            this.fitSelectionButton.Text = "toolStripButton1";
            this.fitSelectionButton.ToolTipText = "Tilpass utvalg";
            this.fitSelectionButton.Click += new System.EventHandler(this.FitSelectionButton_Click);
            // 
            // fitExtentsButton
            // 
            this.fitExtentsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fitExtentsButton.Image = global::GaldeVik.Properties.Resources.fit;
            this.fitExtentsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.fitExtentsButton.Name = "fitExtentsButton";
            this.fitExtentsButton.Size = new System.Drawing.Size(23, 22);
            this.fitExtentsButton.Text = "toolStripButton1";
            this.fitExtentsButton.ToolTipText = "Tilpass tegning";
            this.fitExtentsButton.Click += new System.EventHandler(this.FitExtentsButton_Click);
            // 
            // printButton
            // 
            this.printButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.printButton.Image = global::GaldeVik.Properties.Resources.print;
            this.printButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.printButton.Name = "printButton";
            this.printButton.Size = new System.Drawing.Size(23, 22);
            this.printButton.Text = "toolStripButton1";
            this.printButton.ToolTipText = "Skriv ut";
            this.printButton.Click += new System.EventHandler(this.PrintButton_Click);
            // 
            // layersDropDownButton
            // 
            this.layersDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.layersDropDownButton.Image = global::GaldeVik.Properties.Resources.layer;
            this.layersDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.layersDropDownButton.Name = "layersDropDownButton";
            this.layersDropDownButton.Size = new System.Drawing.Size(29, 22);
            this.layersDropDownButton.Text = "toolStripDropDownButton1";
            this.layersDropDownButton.ToolTipText = "Velg hvilke lag som skal vises";
            this.layersDropDownButton.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.LayersDropDownButton_DropDownItemClicked);
            // 
            // layoutLabel
            // 
            this.layoutLabel.Name = "layoutLabel";
            this.layoutLabel.Size = new System.Drawing.Size(46, 22);
            this.layoutLabel.Text = "Layout:";
            // 
            // layoutComboBox
            // 
            this.layoutComboBox.Name = "layoutComboBox";
            this.layoutComboBox.Size = new System.Drawing.Size(121, 25);
            this.layoutComboBox.ToolTipText = "Velg \"model space\" eller \"paper space\" layout";
            this.layoutComboBox.SelectedIndexChanged += new System.EventHandler(this.LayoutComboBox_SelectedIndexChanged);
            // 
            // fontSizeLabel
            // 
            this.fontSizeLabel.Name = "fontSizeLabel";
            this.fontSizeLabel.Size = new System.Drawing.Size(78, 22);
            this.fontSizeLabel.Text = "Fontstørrelse:";
            // 
            // fontSizeComboBox
            // 
            this.fontSizeComboBox.Enabled = false;
            this.fontSizeComboBox.Items.AddRange(new object[] {
            "6",
            "8",
            "10",
            "12",
            "14",
            "16",
            "18",
            "20",
            "22",
            "24",
            "26",
            "28",
            "30",
            "32",
            "34"});
            this.fontSizeComboBox.Name = "fontSizeComboBox";
            this.fontSizeComboBox.Size = new System.Drawing.Size(75, 25);
            this.fontSizeComboBox.ToolTipText = "Velg fontstørrelse for tekst illustrasjon";
            this.fontSizeComboBox.SelectedIndexChanged += new System.EventHandler(this.FontSizeComboBox_SelectedIndexChanged);
            // 
            // labelSettings
            // 
            this.labelSettings.Name = "labelSettings";
            this.labelSettings.Size = new System.Drawing.Size(49, 22);
            this.labelSettings.Text = "Visning:";
            // 
            // settingsComboBox
            // 
            this.settingsComboBox.Enabled = false;
            this.settingsComboBox.Name = "settingsComboBox";
            this.settingsComboBox.Size = new System.Drawing.Size(150, 25);
            this.settingsComboBox.ToolTipText = "Velg visningsoppsett";
            this.settingsComboBox.SelectedIndexChanged += new System.EventHandler(this.SettingsComboBox_SelectedIndexChanged);
            this.settingsComboBox.TextChanged += new System.EventHandler(this.settingsComboBox_TextChanged);
            // 
            // saveSettingsButton
            // 
            this.saveSettingsButton.Image = global::GaldeVik.Properties.Resources._652;
            this.saveSettingsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveSettingsButton.Name = "saveSettingsButton";
            this.saveSettingsButton.Size = new System.Drawing.Size(56, 22);
            this.saveSettingsButton.Text = "Lagre";
            this.saveSettingsButton.ToolTipText = "Lagre visningsoppsett";
            this.saveSettingsButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // deleteSettingsButton
            // 
            this.deleteSettingsButton.Image = global::GaldeVik.Properties.Resources.delete_small;
            this.deleteSettingsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteSettingsButton.Name = "deleteSettingsButton";
            this.deleteSettingsButton.Size = new System.Drawing.Size(50, 22);
            this.deleteSettingsButton.Text = "Slett";
            this.deleteSettingsButton.ToolTipText = "Slett visningsoppsett";
            this.deleteSettingsButton.Click += new System.EventHandler(this.DeleteSettingsButton_Click);
            // 
            // backColorButton
            // 
            this.backColorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.backColorButton.Image = ((System.Drawing.Image)(resources.GetObject("backColorButton.Image")));
            this.backColorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.backColorButton.Name = "backColorButton";
            this.backColorButton.Size = new System.Drawing.Size(127, 22);
            this.backColorButton.Text = "Endre bakgrunnsfarge";
            this.backColorButton.ToolTipText = "Endre bakgrunnsfarge";
            this.backColorButton.Click += new System.EventHandler(this.BackColorButton_Click);
            // 
            // resetButton
            // 
            this.resetButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.resetButton.Enabled = false;
            this.resetButton.Image = ((System.Drawing.Image)(resources.GetObject("resetButton.Image")));
            this.resetButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(51, 19);
            this.resetButton.Text = "Nullstill";
            this.resetButton.ToolTipText = "Nullstill illustrasjoner/seleksjoner";
            this.resetButton.Click += new System.EventHandler(this.ResetButton_Click);
            // 
            // cadViewerToolStrip2
            // 
            this.cadViewerToolStrip2.BackColor = System.Drawing.Color.Transparent;
            this.cadViewerToolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.illustrationsDropDownButton,
            this.addTeamButton,
            this.registrationsDropDownButton,
            this.utilitiesDropDownButton});
            this.cadViewerToolStrip2.Location = new System.Drawing.Point(0, 25);
            this.cadViewerToolStrip2.Name = "cadViewerToolStrip2";
            this.cadViewerToolStrip2.Size = new System.Drawing.Size(1009, 25);
            this.cadViewerToolStrip2.TabIndex = 1;
            this.cadViewerToolStrip2.Text = "toolStrip1";
            // 
            // illustrationsDropDownButton
            // 
            this.illustrationsDropDownButton.Image = global::GaldeVik.Properties.Resources._285;
            this.illustrationsDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.illustrationsDropDownButton.Name = "illustrationsDropDownButton";
            this.illustrationsDropDownButton.Size = new System.Drawing.Size(130, 22);
            this.illustrationsDropDownButton.Text = "CAD illustrasjoner";
            this.illustrationsDropDownButton.ToolTipText = "Velg CAD illustrasjon";
            this.illustrationsDropDownButton.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.IllustrationsDropDownButton_DropDownItemClicked);
            // 
            // addTeamButton
            // 
            this.addTeamButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.addTeamButton.Image = ((System.Drawing.Image)(resources.GetObject("addTeamButton.Image")));
            this.addTeamButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addTeamButton.Name = "addTeamButton";
            this.addTeamButton.Size = new System.Drawing.Size(153, 22);
            this.addTeamButton.Text = "Knytt rom til renholdsteam";
            this.addTeamButton.ToolTipText = "Knytt rom til renholdsteam";
            this.addTeamButton.Click += new System.EventHandler(this.addTeamBtn_Click);
            // 
            // registrationsDropDownButton
            // 
            this.registrationsDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.registrerArbeidsordreToolStripMenuItem,
            this.newJobSpecBtn,
            this.newWorkBtn,
            this.newDefectBtn});
            this.registrationsDropDownButton.Image = global::GaldeVik.Properties.Resources.NewSmall;
            this.registrationsDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.registrationsDropDownButton.Name = "registrationsDropDownButton";
            this.registrationsDropDownButton.Size = new System.Drawing.Size(99, 22);
            this.registrationsDropDownButton.Text = "Registrering";
            this.registrationsDropDownButton.ToolTipText = "Registrer arbeidsordre mm.";
            // 
            // registrerArbeidsordreToolStripMenuItem
            // 
            this.registrerArbeidsordreToolStripMenuItem.Name = "registrerArbeidsordreToolStripMenuItem";
            this.registrerArbeidsordreToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this.registrerArbeidsordreToolStripMenuItem.Text = "Registrer arbeidsordre";
            this.registrerArbeidsordreToolStripMenuItem.Click += new System.EventHandler(this.newWorkOrderBtn_Click);
            // 
            // newJobSpecBtn
            // 
            this.newJobSpecBtn.Name = "newJobSpecBtn";
            this.newJobSpecBtn.Size = new System.Drawing.Size(258, 22);
            this.newJobSpecBtn.Text = "Registrer gjentagende arbeidsordre";
            this.newJobSpecBtn.Click += new System.EventHandler(this.newJobSpecBtn_Click);
            // 
            // newWorkBtn
            // 
            this.newWorkBtn.Name = "newWorkBtn";
            this.newWorkBtn.Size = new System.Drawing.Size(258, 22);
            this.newWorkBtn.Text = "Registrer utført arbeid";
            this.newWorkBtn.Click += new System.EventHandler(this.newWorkBtn_Click);
            // 
            // newDefectBtn
            // 
            this.newDefectBtn.Name = "newDefectBtn";
            this.newDefectBtn.Size = new System.Drawing.Size(258, 22);
            this.newDefectBtn.Text = "Registrer feil";
            this.newDefectBtn.Click += new System.EventHandler(this.newDefectBtn_Click);
            // 
            // utilitiesDropDownButton
            // 
            this.utilitiesDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.relateToCadBtn,
            this.showContentBtn,
            this.markObjectsBtn,
            this.textIllustrationSetupMenuItem});
            this.utilitiesDropDownButton.Image = global::GaldeVik.Properties.Resources.Administrasjon__5____Denne_er_KJEMPEFIN;
            this.utilitiesDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.utilitiesDropDownButton.Name = "utilitiesDropDownButton";
            this.utilitiesDropDownButton.Size = new System.Drawing.Size(75, 22);
            this.utilitiesDropDownButton.Text = "Verktøy";
            this.utilitiesDropDownButton.ToolTipText = "Velg verktøy";
            // 
            // relateToCadBtn
            // 
            this.relateToCadBtn.Name = "relateToCadBtn";
            this.relateToCadBtn.Size = new System.Drawing.Size(272, 22);
            this.relateToCadBtn.Text = "Relater valgt CAD-objekt til ISY objekt";
            this.relateToCadBtn.Click += new System.EventHandler(this.relateToCadBtn_Click);
            // 
            // showContentBtn
            // 
            this.showContentBtn.Name = "showContentBtn";
            this.showContentBtn.Size = new System.Drawing.Size(272, 22);
            this.showContentBtn.Text = "Vis innhold i tegning";
            this.showContentBtn.Click += new System.EventHandler(this.showContentBtn_Click);
            // 
            // markObjectsBtn
            // 
            this.markObjectsBtn.Name = "markObjectsBtn";
            this.markObjectsBtn.Size = new System.Drawing.Size(272, 22);
            this.markObjectsBtn.Text = "Marker alle koblede objekter";
            this.markObjectsBtn.Click += new System.EventHandler(this.markObjectsBtn_Click);
            // 
            // textIllustrationSetupMenuItem
            // 
            this.textIllustrationSetupMenuItem.Name = "textIllustrationSetupMenuItem";
            this.textIllustrationSetupMenuItem.Size = new System.Drawing.Size(272, 22);
            this.textIllustrationSetupMenuItem.Text = "Oppsett av tekstillustrasjon";
            this.textIllustrationSetupMenuItem.Click += new System.EventHandler(this.TextIllustrationSetupMenuItem_Click);
            // 
            // CadViewerToolbar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.cadViewerToolStrip2);
            this.Controls.Add(this.cadViewerToolStrip1);
            this.Name = "CadViewerToolbar";
            this.Size = new System.Drawing.Size(1009, 51);
            this.cadViewerToolStrip1.ResumeLayout(false);
            this.cadViewerToolStrip1.PerformLayout();
            this.cadViewerToolStrip2.ResumeLayout(false);
            this.cadViewerToolStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
 
        #endregion

        private System.Windows.Forms.ToolStrip cadViewerToolStrip1;
        private System.Windows.Forms.ToolStripButton selectButton;
        private System.Windows.Forms.ToolStripButton panButton;
        private System.Windows.Forms.ToolStripButton zoomInButton;
        private System.Windows.Forms.ToolStripButton zoomOutButton;
        private System.Windows.Forms.ToolStripButton fitSelectionButton;
        private System.Windows.Forms.ToolStripButton fitExtentsButton;
        private System.Windows.Forms.ToolStripButton printButton;
        private System.Windows.Forms.ToolStripButton resetButton;
        private System.Windows.Forms.ToolStripDropDownButton layersDropDownButton;
        private System.Windows.Forms.ToolStripLabel layoutLabel;
        private System.Windows.Forms.ToolStripComboBox layoutComboBox;
        private System.Windows.Forms.ToolStripLabel fontSizeLabel;
        private System.Windows.Forms.ToolStripComboBox fontSizeComboBox;
        private System.Windows.Forms.ToolStripLabel labelSettings;
        private System.Windows.Forms.ToolStripComboBox settingsComboBox;
        private System.Windows.Forms.ToolStripButton saveSettingsButton;
        private System.Windows.Forms.ToolStripButton deleteSettingsButton;
        private System.Windows.Forms.ToolStrip cadViewerToolStrip2;
        private System.Windows.Forms.ToolStripDropDownButton illustrationsDropDownButton;
        private System.Windows.Forms.ToolStripButton addTeamButton;
        private System.Windows.Forms.ToolStripDropDownButton registrationsDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem registrerArbeidsordreToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newJobSpecBtn;
        private System.Windows.Forms.ToolStripMenuItem newWorkBtn;
        private System.Windows.Forms.ToolStripMenuItem newDefectBtn;
        private System.Windows.Forms.ToolStripDropDownButton utilitiesDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem relateToCadBtn;
        private System.Windows.Forms.ToolStripMenuItem showContentBtn;
        private System.Windows.Forms.ToolStripMenuItem markObjectsBtn;
        private System.Windows.Forms.ToolStripMenuItem textIllustrationSetupMenuItem;
        private System.Windows.Forms.ToolStripButton backColorButton;
    }
}
