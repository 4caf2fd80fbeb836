/*
 * Lays out the style editor and connects its controls to the handlers in the other part of the
 * class: a colour group, a preview panel, a hatch group and a line style group of radio
 * CheckEdits, each with a label and an image, a transparency slider and OK/Cancel buttons. Every
 * CheckedChanged, ColorChanged, ValueChanged and label or image Click is hooked up inside
 * InitializeComponent. Those handlers dereference EditStyle, so they must stay muted until
 * LoadStyle has run. Setting designer values such as the null alpha EditValue and the lineWidth of
 * 0 raises their change events while InitializeComponent is still running.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace GaldeVik
{
    partial class ISYStyleEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the components container; child controls are disposed by the base Form
            // through the Controls collection.
            if (disposing && (components != null))
            {
                // Only the components container is disposed here; InitializeComponent never
                // assigns it, so this branch runs only if something else does.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ISYStyleEditor));
            this.colorGroup = new DevExpress.XtraEditors.GroupControl();
            this.backcolorPicker = new DevExpress.XtraEditors.ColorPickEdit();
            this.forecolorPicker = new DevExpress.XtraEditors.ColorPickEdit();
            this.useBackColor = new DevExpress.XtraEditors.CheckEdit();
            this.backcolorLabel = new DevExpress.XtraEditors.LabelControl();
            this.forecolorLabel = new DevExpress.XtraEditors.LabelControl();
            this.previewPanel = new DevExpress.XtraEditors.PanelControl();
            this.hatchGroup = new DevExpress.XtraEditors.GroupControl();
            this.diagCrossLabel = new DevExpress.XtraEditors.LabelControl();
            this.crossLabel = new DevExpress.XtraEditors.LabelControl();
            this.diagonal2Label = new DevExpress.XtraEditors.LabelControl();
            this.diagonal1Label = new DevExpress.XtraEditors.LabelControl();
            this.horizontalLabel = new DevExpress.XtraEditors.LabelControl();
            this.noneLabel = new DevExpress.XtraEditors.LabelControl();
            this.verticalLabel = new DevExpress.XtraEditors.LabelControl();
            this.solidLabel = new DevExpress.XtraEditors.LabelControl();
            this.solidHatchImage = new DevExpress.XtraEditors.PictureEdit();
            this.noHatchImage = new DevExpress.XtraEditors.PictureEdit();
            this.diagCrossHatchImage = new DevExpress.XtraEditors.PictureEdit();
            this.crossHatchImage = new DevExpress.XtraEditors.PictureEdit();
            this.diagonalHatch2Image = new DevExpress.XtraEditors.PictureEdit();
            this.diagonal1HatchImage = new DevExpress.XtraEditors.PictureEdit();
            this.horizontalHatchImage = new DevExpress.XtraEditors.PictureEdit();
            this.verticalHatchImage = new DevExpress.XtraEditors.PictureEdit();
            this.diagonalCrossHatch = new DevExpress.XtraEditors.CheckEdit();
            this.crossHatch = new DevExpress.XtraEditors.CheckEdit();
            this.diagonalHatch2 = new DevExpress.XtraEditors.CheckEdit();
            this.diagonalHatch1 = new DevExpress.XtraEditors.CheckEdit();
            this.horizontalHatch = new DevExpress.XtraEditors.CheckEdit();
            this.verticalHatch = new DevExpress.XtraEditors.CheckEdit();
            this.none = new DevExpress.XtraEditors.CheckEdit();
            this.solid = new DevExpress.XtraEditors.CheckEdit();
            this.linestyleGroup = new DevExpress.XtraEditors.GroupControl();
            this.lineWidthLabel = new DevExpress.XtraEditors.LabelControl();
            this.lineWidth = new DevExpress.XtraEditors.SpinEdit();
            this.dashDotDottedLineLabel = new DevExpress.XtraEditors.LabelControl();
            this.dashDottedLineLabel = new DevExpress.XtraEditors.LabelControl();
            this.dottedLineLabel = new DevExpress.XtraEditors.LabelControl();
            this.dashedLineLabel = new DevExpress.XtraEditors.LabelControl();
            this.transparentLineLabel = new DevExpress.XtraEditors.LabelControl();
            this.solidLineLabel = new DevExpress.XtraEditors.LabelControl();
            this.dashDotDottedLineImage = new DevExpress.XtraEditors.PictureEdit();
            this.dashDottedLineImage = new DevExpress.XtraEditors.PictureEdit();
            this.dottedLineImage = new DevExpress.XtraEditors.PictureEdit();
            this.transparentLineImage = new DevExpress.XtraEditors.PictureEdit();
            this.dashedLineImage = new DevExpress.XtraEditors.PictureEdit();
            this.solidLineImage = new DevExpress.XtraEditors.PictureEdit();
            this.dashDotDotLine = new DevExpress.XtraEditors.CheckEdit();
            this.dashDotLine = new DevExpress.XtraEditors.CheckEdit();
            this.dottedLine = new DevExpress.XtraEditors.CheckEdit();
            this.dashedLine = new DevExpress.XtraEditors.CheckEdit();
            this.transparentLine = new DevExpress.XtraEditors.CheckEdit();
            this.solidLine = new DevExpress.XtraEditors.CheckEdit();
            this.alphaGroup = new DevExpress.XtraEditors.GroupControl();
            this.alpha = new DevExpress.XtraEditors.TrackBarControl();
            this.pan_main = new DevExpress.XtraEditors.PanelControl();
            this.pan_btn = new DevExpress.XtraEditors.PanelControl();
            this.btn_cancel = new DevExpress.XtraEditors.SimpleButton();
            this.btn_ok = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.colorGroup)).BeginInit();
            this.colorGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.backcolorPicker.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.forecolorPicker.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.useBackColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hatchGroup)).BeginInit();
            this.hatchGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.solidHatchImage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.noHatchImage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagCrossHatchImage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.crossHatchImage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagonalHatch2Image.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagonal1HatchImage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.horizontalHatchImage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.verticalHatchImage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagonalCrossHatch.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.crossHatch.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagonalHatch2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagonalHatch1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.horizontalHatch.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.verticalHatch.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.none.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.solid.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linestyleGroup)).BeginInit();
            this.linestyleGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lineWidth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dashDotDottedLineImage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dashDottedLineImage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dottedLineImage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.transparentLineImage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dashedLineImage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.solidLineImage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dashDotDotLine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dashDotLine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dottedLine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dashedLine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.transparentLine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.solidLine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.alphaGroup)).BeginInit();
            this.alphaGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.alpha)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.alpha.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pan_main)).BeginInit();
            this.pan_main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pan_btn)).BeginInit();
            this.pan_btn.SuspendLayout();
            this.SuspendLayout();
            // 
            // colorGroup
            // 
            this.colorGroup.Controls.Add(this.backcolorPicker);
            this.colorGroup.Controls.Add(this.forecolorPicker);
            this.colorGroup.Controls.Add(this.useBackColor);
            this.colorGroup.Controls.Add(this.backcolorLabel);
            this.colorGroup.Controls.Add(this.forecolorLabel);
            this.colorGroup.Location = new System.Drawing.Point(10, 10);
            this.colorGroup.Name = "colorGroup";
            this.colorGroup.Size = new System.Drawing.Size(170, 160);
            this.colorGroup.TabIndex = 1;
            this.colorGroup.Text = "Farger";
            // 
            // backcolorPicker
            // 
            this.backcolorPicker.EditValue = System.Drawing.SystemColors.Control;
            this.backcolorPicker.Location = new System.Drawing.Point(10, 95);
            this.backcolorPicker.Name = "backcolorPicker";
            this.backcolorPicker.Size = new System.Drawing.Size(150, 20);
            this.backcolorPicker.TabIndex = 12;
            this.backcolorPicker.ColorChanged += new System.EventHandler(this.BackColorChangedHandler);
            // 
            // forecolorPicker
            // 
            this.forecolorPicker.EditValue = System.Drawing.SystemColors.Control;
            this.forecolorPicker.Location = new System.Drawing.Point(10, 45);
            this.forecolorPicker.Name = "forecolorPicker";
            this.forecolorPicker.Size = new System.Drawing.Size(150, 20);
            this.forecolorPicker.TabIndex = 11;
            this.forecolorPicker.ColorChanged += new System.EventHandler(this.ForeColorChangedHandler);
            // 
            // useBackColor
            // 
            this.useBackColor.Location = new System.Drawing.Point(10, 125);
            this.useBackColor.Name = "useBackColor";
            this.useBackColor.Properties.Caption = "Bruk bakgrunnsfarge";
            this.useBackColor.Size = new System.Drawing.Size(150, 19);
            this.useBackColor.TabIndex = 8;
            this.useBackColor.CheckedChanged += new System.EventHandler(this.UseBackColorCheckedChangedHandler);
            this.useBackColor.Paint += new System.Windows.Forms.PaintEventHandler(this.useBackColor_Paint);
            // 
            // backcolorLabel
            // 
            this.backcolorLabel.Location = new System.Drawing.Point(10, 75);
            this.backcolorLabel.Name = "backcolorLabel";
            this.backcolorLabel.Size = new System.Drawing.Size(76, 13);
            this.backcolorLabel.TabIndex = 7;
            this.backcolorLabel.Text = "Bakgrunnsfarge";
            // 
            // forecolorLabel
            // 
            this.forecolorLabel.Location = new System.Drawing.Point(10, 25);
            this.forecolorLabel.Name = "forecolorLabel";
            this.forecolorLabel.Size = new System.Drawing.Size(75, 13);
            this.forecolorLabel.TabIndex = 6;
            this.forecolorLabel.Text = "Forgrunnsfarge";
            // 
            // previewPanel
            // 
            this.previewPanel.Location = new System.Drawing.Point(190, 10);
            this.previewPanel.Name = "previewPanel";
            this.previewPanel.Size = new System.Drawing.Size(205, 160);
            this.previewPanel.TabIndex = 2;
            // 
            // hatchGroup
            // 
            this.hatchGroup.Controls.Add(this.diagCrossLabel);
            this.hatchGroup.Controls.Add(this.crossLabel);
            this.hatchGroup.Controls.Add(this.diagonal2Label);
            this.hatchGroup.Controls.Add(this.diagonal1Label);
            this.hatchGroup.Controls.Add(this.horizontalLabel);
            this.hatchGroup.Controls.Add(this.noneLabel);
            this.hatchGroup.Controls.Add(this.verticalLabel);
            this.hatchGroup.Controls.Add(this.solidLabel);
            this.hatchGroup.Controls.Add(this.solidHatchImage);
            this.hatchGroup.Controls.Add(this.noHatchImage);
            this.hatchGroup.Controls.Add(this.diagCrossHatchImage);
            this.hatchGroup.Controls.Add(this.crossHatchImage);
            this.hatchGroup.Controls.Add(this.diagonalHatch2Image);
            this.hatchGroup.Controls.Add(this.diagonal1HatchImage);
            this.hatchGroup.Controls.Add(this.horizontalHatchImage);
            this.hatchGroup.Controls.Add(this.verticalHatchImage);
            this.hatchGroup.Controls.Add(this.diagonalCrossHatch);
            this.hatchGroup.Controls.Add(this.crossHatch);
            this.hatchGroup.Controls.Add(this.diagonalHatch2);
            this.hatchGroup.Controls.Add(this.diagonalHatch1);
            this.hatchGroup.Controls.Add(this.horizontalHatch);
            this.hatchGroup.Controls.Add(this.verticalHatch);
            this.hatchGroup.Controls.Add(this.none);
            this.hatchGroup.Controls.Add(this.solid);
            this.hatchGroup.Location = new System.Drawing.Point(10, 180);
            this.hatchGroup.Name = "hatchGroup";
            this.hatchGroup.Size = new System.Drawing.Size(170, 265);
            this.hatchGroup.TabIndex = 3;
            this.hatchGroup.Text = "Skravur";
            // 
            // diagCrossLabel
            // 
            this.diagCrossLabel.Location = new System.Drawing.Point(60, 235);
            this.diagCrossLabel.Name = "diagCrossLabel";
            this.diagCrossLabel.Size = new System.Drawing.Size(26, 13);
            this.diagCrossLabel.TabIndex = 27;
            this.diagCrossLabel.Text = "Kryss";
            this.diagCrossLabel.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // crossLabel
            // 
            this.crossLabel.Location = new System.Drawing.Point(60, 205);
            this.crossLabel.Name = "crossLabel";
            this.crossLabel.Size = new System.Drawing.Size(43, 13);
            this.crossLabel.TabIndex = 26;
            this.crossLabel.Text = "Rutenett";
            this.crossLabel.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // diagonal2Label
            // 
            this.diagonal2Label.Location = new System.Drawing.Point(60, 175);
            this.diagonal2Label.Name = "diagonal2Label";
            this.diagonal2Label.Size = new System.Drawing.Size(50, 13);
            this.diagonal2Label.TabIndex = 25;
            this.diagonal2Label.Text = "Diagonal 2";
            this.diagonal2Label.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // diagonal1Label
            // 
            this.diagonal1Label.Location = new System.Drawing.Point(60, 145);
            this.diagonal1Label.Name = "diagonal1Label";
            this.diagonal1Label.Size = new System.Drawing.Size(50, 13);
            this.diagonal1Label.TabIndex = 24;
            this.diagonal1Label.Text = "Diagonal 1";
            this.diagonal1Label.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // horizontalLabel
            // 
            this.horizontalLabel.Location = new System.Drawing.Point(60, 115);
            this.horizontalLabel.Name = "horizontalLabel";
            this.horizontalLabel.Size = new System.Drawing.Size(48, 13);
            this.horizontalLabel.TabIndex = 23;
            this.horizontalLabel.Text = "Horisontal";
            this.horizontalLabel.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // noneLabel
            // 
            this.noneLabel.Location = new System.Drawing.Point(60, 55);
            this.noneLabel.Name = "noneLabel";
            this.noneLabel.Size = new System.Drawing.Size(28, 13);
            this.noneLabel.TabIndex = 22;
            this.noneLabel.Tag = "1";
            this.noneLabel.Text = "Ingen";
            this.noneLabel.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // verticalLabel
            // 
            this.verticalLabel.Location = new System.Drawing.Point(60, 85);
            this.verticalLabel.Name = "verticalLabel";
            this.verticalLabel.Size = new System.Drawing.Size(35, 13);
            this.verticalLabel.TabIndex = 21;
            this.verticalLabel.Text = "Vertikal";
            this.verticalLabel.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // solidLabel
            // 
            this.solidLabel.Location = new System.Drawing.Point(60, 25);
            this.solidLabel.Name = "solidLabel";
            this.solidLabel.Size = new System.Drawing.Size(22, 13);
            this.solidLabel.TabIndex = 20;
            this.solidLabel.Tag = "0";
            this.solidLabel.Text = "Solid";
            this.solidLabel.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // solidHatchImage
            // 
            this.solidHatchImage.EditValue = global::GaldeVik.Properties.Resources.solid;
            this.solidHatchImage.Location = new System.Drawing.Point(30, 25);
            this.solidHatchImage.Name = "solidHatchImage";
            this.solidHatchImage.Size = new System.Drawing.Size(16, 16);
            this.solidHatchImage.TabIndex = 19;
            this.solidHatchImage.Tag = "0";
            this.solidHatchImage.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // noHatchImage
            // 
            this.noHatchImage.EditValue = global::GaldeVik.Properties.Resources.none;
            this.noHatchImage.Location = new System.Drawing.Point(30, 55);
            this.noHatchImage.Name = "noHatchImage";
            this.noHatchImage.Size = new System.Drawing.Size(16, 16);
            this.noHatchImage.TabIndex = 18;
            this.noHatchImage.Tag = "1";
            this.noHatchImage.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // diagCrossHatchImage
            // 
            this.diagCrossHatchImage.EditValue = global::GaldeVik.Properties.Resources.diagcross;
            this.diagCrossHatchImage.Location = new System.Drawing.Point(30, 235);
            this.diagCrossHatchImage.Name = "diagCrossHatchImage";
            this.diagCrossHatchImage.Size = new System.Drawing.Size(16, 16);
            this.diagCrossHatchImage.TabIndex = 17;
            this.diagCrossHatchImage.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // crossHatchImage
            // 
            this.crossHatchImage.EditValue = global::GaldeVik.Properties.Resources.cross;
            this.crossHatchImage.Location = new System.Drawing.Point(30, 205);
            this.crossHatchImage.Name = "crossHatchImage";
            this.crossHatchImage.Size = new System.Drawing.Size(16, 16);
            this.crossHatchImage.TabIndex = 16;
            this.crossHatchImage.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // diagonalHatch2Image
            // 
            this.diagonalHatch2Image.EditValue = global::GaldeVik.Properties.Resources.diagonal2;
            this.diagonalHatch2Image.Location = new System.Drawing.Point(30, 175);
            this.diagonalHatch2Image.Name = "diagonalHatch2Image";
            this.diagonalHatch2Image.Size = new System.Drawing.Size(16, 16);
            this.diagonalHatch2Image.TabIndex = 15;
            this.diagonalHatch2Image.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // diagonal1HatchImage
            // 
            this.diagonal1HatchImage.EditValue = global::GaldeVik.Properties.Resources.diagonal1;
            this.diagonal1HatchImage.Location = new System.Drawing.Point(30, 145);
            this.diagonal1HatchImage.Name = "diagonal1HatchImage";
            this.diagonal1HatchImage.Size = new System.Drawing.Size(16, 16);
            this.diagonal1HatchImage.TabIndex = 14;
            this.diagonal1HatchImage.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // horizontalHatchImage
            // 
            this.horizontalHatchImage.EditValue = global::GaldeVik.Properties.Resources.horizontal;
            this.horizontalHatchImage.Location = new System.Drawing.Point(30, 115);
            this.horizontalHatchImage.Name = "horizontalHatchImage";
            this.horizontalHatchImage.Size = new System.Drawing.Size(16, 16);
            this.horizontalHatchImage.TabIndex = 13;
            this.horizontalHatchImage.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // verticalHatchImage
            // 
            this.verticalHatchImage.EditValue = global::GaldeVik.Properties.Resources.vertical;
            this.verticalHatchImage.Location = new System.Drawing.Point(30, 85);
            this.verticalHatchImage.Name = "verticalHatchImage";
            this.verticalHatchImage.Size = new System.Drawing.Size(16, 16);
            this.verticalHatchImage.TabIndex = 12;
            this.verticalHatchImage.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // diagonalCrossHatch
            // 
            this.diagonalCrossHatch.Location = new System.Drawing.Point(10, 235);
            this.diagonalCrossHatch.Name = "diagonalCrossHatch";
            this.diagonalCrossHatch.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.diagonalCrossHatch.Properties.RadioGroupIndex = 0;
            this.diagonalCrossHatch.Size = new System.Drawing.Size(15, 19);
            this.diagonalCrossHatch.TabIndex = 11;
            this.diagonalCrossHatch.TabStop = false;
            this.diagonalCrossHatch.CheckedChanged += new System.EventHandler(this.HatchCheckedChangedHandler);
            // 
            // crossHatch
            // 
            this.crossHatch.Location = new System.Drawing.Point(10, 205);
            this.crossHatch.Name = "crossHatch";
            this.crossHatch.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.crossHatch.Properties.RadioGroupIndex = 0;
            this.crossHatch.Size = new System.Drawing.Size(15, 19);
            this.crossHatch.TabIndex = 10;
            this.crossHatch.TabStop = false;
            this.crossHatch.CheckedChanged += new System.EventHandler(this.HatchCheckedChangedHandler);
            // 
            // diagonalHatch2
            // 
            this.diagonalHatch2.Location = new System.Drawing.Point(10, 175);
            this.diagonalHatch2.Name = "diagonalHatch2";
            this.diagonalHatch2.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.diagonalHatch2.Properties.RadioGroupIndex = 0;
            this.diagonalHatch2.Size = new System.Drawing.Size(15, 19);
            this.diagonalHatch2.TabIndex = 9;
            this.diagonalHatch2.TabStop = false;
            this.diagonalHatch2.CheckedChanged += new System.EventHandler(this.HatchCheckedChangedHandler);
            // 
            // diagonalHatch1
            // 
            this.diagonalHatch1.Location = new System.Drawing.Point(10, 145);
            this.diagonalHatch1.Name = "diagonalHatch1";
            this.diagonalHatch1.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.diagonalHatch1.Properties.RadioGroupIndex = 0;
            this.diagonalHatch1.Size = new System.Drawing.Size(15, 19);
            this.diagonalHatch1.TabIndex = 8;
            this.diagonalHatch1.TabStop = false;
            this.diagonalHatch1.CheckedChanged += new System.EventHandler(this.HatchCheckedChangedHandler);
            // 
            // horizontalHatch
            // 
            this.horizontalHatch.Location = new System.Drawing.Point(10, 115);
            this.horizontalHatch.Name = "horizontalHatch";
            this.horizontalHatch.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.horizontalHatch.Properties.RadioGroupIndex = 0;
            this.horizontalHatch.Size = new System.Drawing.Size(15, 19);
            this.horizontalHatch.TabIndex = 7;
            this.horizontalHatch.TabStop = false;
            this.horizontalHatch.CheckedChanged += new System.EventHandler(this.HatchCheckedChangedHandler);
            // 
            // verticalHatch
            // 
            this.verticalHatch.Location = new System.Drawing.Point(10, 85);
            this.verticalHatch.Name = "verticalHatch";
            this.verticalHatch.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.verticalHatch.Properties.RadioGroupIndex = 0;
            this.verticalHatch.Size = new System.Drawing.Size(15, 19);
            this.verticalHatch.TabIndex = 6;
            this.verticalHatch.TabStop = false;
            this.verticalHatch.CheckedChanged += new System.EventHandler(this.HatchCheckedChangedHandler);
            // 
            // none
            // 
            this.none.Location = new System.Drawing.Point(10, 55);
            this.none.Name = "none";
            this.none.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.none.Properties.RadioGroupIndex = 0;
            this.none.Size = new System.Drawing.Size(15, 19);
            this.none.TabIndex = 5;
            this.none.TabStop = false;
            this.none.Tag = "1";
            this.none.CheckedChanged += new System.EventHandler(this.HatchCheckedChangedHandler);
            // 
            // solid
            // 
            this.solid.Location = new System.Drawing.Point(10, 25);
            this.solid.Name = "solid";
            this.solid.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.solid.Properties.RadioGroupIndex = 0;
            this.solid.Size = new System.Drawing.Size(15, 19);
            this.solid.TabIndex = 4;
            this.solid.TabStop = false;
            this.solid.Tag = "0";
            this.solid.CheckedChanged += new System.EventHandler(this.HatchCheckedChangedHandler);
            // 
            // linestyleGroup
            // 
            this.linestyleGroup.Controls.Add(this.lineWidthLabel);
            this.linestyleGroup.Controls.Add(this.lineWidth);
            this.linestyleGroup.Controls.Add(this.dashDotDottedLineLabel);
            this.linestyleGroup.Controls.Add(this.dashDottedLineLabel);
            this.linestyleGroup.Controls.Add(this.dottedLineLabel);
            this.linestyleGroup.Controls.Add(this.dashedLineLabel);
            this.linestyleGroup.Controls.Add(this.transparentLineLabel);
            this.linestyleGroup.Controls.Add(this.solidLineLabel);
            this.linestyleGroup.Controls.Add(this.dashDotDottedLineImage);
            this.linestyleGroup.Controls.Add(this.dashDottedLineImage);
            this.linestyleGroup.Controls.Add(this.dottedLineImage);
            this.linestyleGroup.Controls.Add(this.transparentLineImage);
            this.linestyleGroup.Controls.Add(this.dashedLineImage);
            this.linestyleGroup.Controls.Add(this.solidLineImage);
            this.linestyleGroup.Controls.Add(this.dashDotDotLine);
            this.linestyleGroup.Controls.Add(this.dashDotLine);
            this.linestyleGroup.Controls.Add(this.dottedLine);
            this.linestyleGroup.Controls.Add(this.dashedLine);
            this.linestyleGroup.Controls.Add(this.transparentLine);
            this.linestyleGroup.Controls.Add(this.solidLine);
            this.linestyleGroup.Location = new System.Drawing.Point(190, 180);
            this.linestyleGroup.Name = "linestyleGroup";
            this.linestyleGroup.Size = new System.Drawing.Size(205, 265);
            this.linestyleGroup.TabIndex = 4;
            this.linestyleGroup.Text = "Linjetype";
            // 
            // lineWidthLabel
            // 
            this.lineWidthLabel.Location = new System.Drawing.Point(10, 205);
            this.lineWidthLabel.Name = "lineWidthLabel";
            this.lineWidthLabel.Size = new System.Drawing.Size(65, 13);
            this.lineWidthLabel.TabIndex = 19;
            this.lineWidthLabel.Text = "Linjetykkelse:";
            // 
            // lineWidth
            // 
            this.lineWidth.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.lineWidth.Location = new System.Drawing.Point(120, 205);
            this.lineWidth.Name = "lineWidth";
            this.lineWidth.Properties.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.lineWidth.Size = new System.Drawing.Size(60, 20);
            this.lineWidth.TabIndex = 18;
            this.lineWidth.ValueChanged += new System.EventHandler(this.LineWidthValueChangedHandler);
            // 
            // dashDotDottedLineLabel
            // 
            this.dashDotDottedLineLabel.Location = new System.Drawing.Point(115, 175);
            this.dashDotDottedLineLabel.Name = "dashDotDottedLineLabel";
            this.dashDotDottedLineLabel.Size = new System.Drawing.Size(77, 13);
            this.dashDotDottedLineLabel.TabIndex = 17;
            this.dashDotDottedLineLabel.Text = "Strek-Prikk-Prikk";
            this.dashDotDottedLineLabel.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // dashDottedLineLabel
            // 
            this.dashDottedLineLabel.Location = new System.Drawing.Point(115, 145);
            this.dashDottedLineLabel.Name = "dashDottedLineLabel";
            this.dashDottedLineLabel.Size = new System.Drawing.Size(51, 13);
            this.dashDottedLineLabel.TabIndex = 16;
            this.dashDottedLineLabel.Text = "Strek-Prikk";
            this.dashDottedLineLabel.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // dottedLineLabel
            // 
            this.dottedLineLabel.Location = new System.Drawing.Point(115, 115);
            this.dottedLineLabel.Name = "dottedLineLabel";
            this.dottedLineLabel.Size = new System.Drawing.Size(22, 13);
            this.dottedLineLabel.TabIndex = 15;
            this.dottedLineLabel.Text = "Prikk";
            this.dottedLineLabel.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // dashedLineLabel
            // 
            this.dashedLineLabel.Location = new System.Drawing.Point(115, 85);
            this.dashedLineLabel.Name = "dashedLineLabel";
            this.dashedLineLabel.Size = new System.Drawing.Size(25, 13);
            this.dashedLineLabel.TabIndex = 14;
            this.dashedLineLabel.Text = "Strek";
            this.dashedLineLabel.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // transparentLineLabel
            // 
            this.transparentLineLabel.Location = new System.Drawing.Point(115, 55);
            this.transparentLineLabel.Name = "transparentLineLabel";
            this.transparentLineLabel.Size = new System.Drawing.Size(59, 13);
            this.transparentLineLabel.TabIndex = 13;
            this.transparentLineLabel.Text = "Transparent";
            this.transparentLineLabel.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // solidLineLabel
            // 
            this.solidLineLabel.Location = new System.Drawing.Point(115, 25);
            this.solidLineLabel.Name = "solidLineLabel";
            this.solidLineLabel.Size = new System.Drawing.Size(22, 13);
            this.solidLineLabel.TabIndex = 12;
            this.solidLineLabel.Text = "Solid";
            this.solidLineLabel.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // dashDotDottedLineImage
            // 
            this.dashDotDottedLineImage.EditValue = global::GaldeVik.Properties.Resources.dashdotdotline;
            this.dashDotDottedLineImage.Location = new System.Drawing.Point(30, 175);
            this.dashDotDottedLineImage.Name = "dashDotDottedLineImage";
            this.dashDotDottedLineImage.Size = new System.Drawing.Size(70, 16);
            this.dashDotDottedLineImage.TabIndex = 11;
            this.dashDotDottedLineImage.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // dashDottedLineImage
            // 
            this.dashDottedLineImage.EditValue = global::GaldeVik.Properties.Resources.dashdotline;
            this.dashDottedLineImage.Location = new System.Drawing.Point(30, 145);
            this.dashDottedLineImage.Name = "dashDottedLineImage";
            this.dashDottedLineImage.Size = new System.Drawing.Size(70, 16);
            this.dashDottedLineImage.TabIndex = 10;
            this.dashDottedLineImage.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // dottedLineImage
            // 
            this.dottedLineImage.EditValue = global::GaldeVik.Properties.Resources.dottedline;
            this.dottedLineImage.Location = new System.Drawing.Point(30, 115);
            this.dottedLineImage.Name = "dottedLineImage";
            this.dottedLineImage.Size = new System.Drawing.Size(70, 16);
            this.dottedLineImage.TabIndex = 9;
            this.dottedLineImage.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // transparentLineImage
            // 
            this.transparentLineImage.EditValue = global::GaldeVik.Properties.Resources.noline;
            this.transparentLineImage.Location = new System.Drawing.Point(30, 55);
            this.transparentLineImage.Name = "transparentLineImage";
            this.transparentLineImage.Size = new System.Drawing.Size(70, 16);
            this.transparentLineImage.TabIndex = 8;
            this.transparentLineImage.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // dashedLineImage
            // 
            this.dashedLineImage.EditValue = global::GaldeVik.Properties.Resources.dashline;
            this.dashedLineImage.Location = new System.Drawing.Point(30, 85);
            this.dashedLineImage.Name = "dashedLineImage";
            this.dashedLineImage.Size = new System.Drawing.Size(70, 16);
            this.dashedLineImage.TabIndex = 7;
            this.dashedLineImage.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // solidLineImage
            // 
            this.solidLineImage.EditValue = global::GaldeVik.Properties.Resources.solidline;
            this.solidLineImage.Location = new System.Drawing.Point(30, 25);
            this.solidLineImage.Name = "solidLineImage";
            this.solidLineImage.Size = new System.Drawing.Size(70, 16);
            this.solidLineImage.TabIndex = 6;
            this.solidLineImage.Click += new System.EventHandler(this.LabelAndImageClickHandler);
            // 
            // dashDotDotLine
            // 
            this.dashDotDotLine.Location = new System.Drawing.Point(10, 175);
            this.dashDotDotLine.Name = "dashDotDotLine";
            this.dashDotDotLine.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.dashDotDotLine.Properties.RadioGroupIndex = 1;
            this.dashDotDotLine.Size = new System.Drawing.Size(15, 19);
            this.dashDotDotLine.TabIndex = 5;
            this.dashDotDotLine.TabStop = false;
            this.dashDotDotLine.CheckedChanged += new System.EventHandler(this.LineStyleCheckedChangedHandler);
            // 
            // dashDotLine
            // 
            this.dashDotLine.Location = new System.Drawing.Point(10, 145);
            this.dashDotLine.Name = "dashDotLine";
            this.dashDotLine.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.dashDotLine.Properties.RadioGroupIndex = 1;
            this.dashDotLine.Size = new System.Drawing.Size(15, 19);
            this.dashDotLine.TabIndex = 4;
            this.dashDotLine.TabStop = false;
            this.dashDotLine.CheckedChanged += new System.EventHandler(this.LineStyleCheckedChangedHandler);
            // 
            // dottedLine
            // 
            this.dottedLine.Location = new System.Drawing.Point(10, 115);
            this.dottedLine.Name = "dottedLine";
            this.dottedLine.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.dottedLine.Properties.RadioGroupIndex = 1;
            this.dottedLine.Size = new System.Drawing.Size(15, 19);
            this.dottedLine.TabIndex = 3;
            this.dottedLine.TabStop = false;
            this.dottedLine.CheckedChanged += new System.EventHandler(this.LineStyleCheckedChangedHandler);
            // 
            // dashedLine
            // 
            this.dashedLine.Location = new System.Drawing.Point(10, 85);
            this.dashedLine.Name = "dashedLine";
            this.dashedLine.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.dashedLine.Properties.RadioGroupIndex = 1;
            this.dashedLine.Size = new System.Drawing.Size(15, 19);
            this.dashedLine.TabIndex = 2;
            this.dashedLine.TabStop = false;
            this.dashedLine.CheckedChanged += new System.EventHandler(this.LineStyleCheckedChangedHandler);
            // 
            // transparentLine
            // 
            this.transparentLine.Location = new System.Drawing.Point(10, 55);
            this.transparentLine.Name = "transparentLine";
            this.transparentLine.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.transparentLine.Properties.RadioGroupIndex = 1;
            this.transparentLine.Size = new System.Drawing.Size(15, 19);
            this.transparentLine.TabIndex = 1;
            this.transparentLine.TabStop = false;
            this.transparentLine.CheckedChanged += new System.EventHandler(this.LineStyleCheckedChangedHandler);
            // 
            // solidLine
            // 
            this.solidLine.Location = new System.Drawing.Point(10, 25);
            this.solidLine.Name = "solidLine";
            this.solidLine.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.solidLine.Properties.RadioGroupIndex = 1;
            this.solidLine.Size = new System.Drawing.Size(15, 19);
            this.solidLine.TabIndex = 0;
            this.solidLine.TabStop = false;
            this.solidLine.CheckedChanged += new System.EventHandler(this.LineStyleCheckedChangedHandler);
            // 
            // alphaGroup
            // 
            this.alphaGroup.Controls.Add(this.alpha);
            this.alphaGroup.Location = new System.Drawing.Point(10, 455);
            this.alphaGroup.Name = "alphaGroup";
            this.alphaGroup.Size = new System.Drawing.Size(385, 55);
            this.alphaGroup.TabIndex = 5;
            this.alphaGroup.Text = "Gjennomsiktighet";
            // 
            // alpha
            // 
            this.alpha.EditValue = null;
            this.alpha.Location = new System.Drawing.Point(10, 25);
            this.alpha.Name = "alpha";
            this.alpha.Properties.LargeChange = 25;
            this.alpha.Properties.Maximum = 255;
            this.alpha.Properties.TickFrequency = 10;
            this.alpha.Size = new System.Drawing.Size(365, 45);
            this.alpha.TabIndex = 0;
            this.alpha.ValueChanged += new System.EventHandler(this.AlphaValueChangedHandler);
            // 
            // pan_main
            // 
            this.pan_main.Controls.Add(this.alphaGroup);
            this.pan_main.Controls.Add(this.linestyleGroup);
            this.pan_main.Controls.Add(this.hatchGroup);
            this.pan_main.Controls.Add(this.previewPanel);
            this.pan_main.Controls.Add(this.colorGroup);
            this.pan_main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pan_main.Location = new System.Drawing.Point(0, 0);
            this.pan_main.Name = "pan_main";
            this.pan_main.Size = new System.Drawing.Size(429, 526);
            this.pan_main.TabIndex = 0;
            // 
            // pan_btn
            // 
            this.pan_btn.Controls.Add(this.btn_cancel);
            this.pan_btn.Controls.Add(this.btn_ok);
            this.pan_btn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pan_btn.Location = new System.Drawing.Point(0, 526);
            this.pan_btn.Name = "pan_btn";
            this.pan_btn.Size = new System.Drawing.Size(429, 60);
            this.pan_btn.TabIndex = 1;
            // 
            // btn_cancel
            // 
            this.btn_cancel.Location = new System.Drawing.Point(120, 10);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(100, 23);
            this.btn_cancel.TabIndex = 0;
            this.btn_cancel.Text = "Avbryt";
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new System.Drawing.Point(10, 10);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(100, 23);
            this.btn_ok.TabIndex = 1;
            this.btn_ok.Text = "OK";
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // ISYStyleEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(429, 586);
            this.Controls.Add(this.pan_main);
            this.Controls.Add(this.pan_btn);
            this.Name = "ISYStyleEditor";
            ((System.ComponentModel.ISupportInitialize)(this.colorGroup)).EndInit();
            this.colorGroup.ResumeLayout(false);
            this.colorGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.backcolorPicker.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.forecolorPicker.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.useBackColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hatchGroup)).EndInit();
            this.hatchGroup.ResumeLayout(false);
            this.hatchGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.solidHatchImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.noHatchImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagCrossHatchImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.crossHatchImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagonalHatch2Image.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagonal1HatchImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.horizontalHatchImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.verticalHatchImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagonalCrossHatch.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.crossHatch.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagonalHatch2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagonalHatch1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.horizontalHatch.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.verticalHatch.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.none.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.solid.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linestyleGroup)).EndInit();
            this.linestyleGroup.ResumeLayout(false);
            this.linestyleGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lineWidth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dashDotDottedLineImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dashDottedLineImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dottedLineImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.transparentLineImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dashedLineImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.solidLineImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dashDotDotLine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dashDotLine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dottedLine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dashedLine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.transparentLine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.solidLine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.alphaGroup)).EndInit();
            this.alphaGroup.ResumeLayout(false);
            this.alphaGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.alpha.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.alpha)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pan_main)).EndInit();
            this.pan_main.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pan_btn)).EndInit();
            this.pan_btn.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Holds forecolorPicker, backcolorPicker and useBackColor side by side with previewPanel,
        /// at the top left of pan_main.
        /// </summary>
        private DevExpress.XtraEditors.GroupControl colorGroup;
        /// <summary>
        /// Empty in the designer; the constructor docks a JTStyleView into it with DockStyle.Fill,
        /// so anything added here shares space with the preview.
        /// </summary>
        private DevExpress.XtraEditors.PanelControl previewPanel;
        private DevExpress.XtraEditors.GroupControl hatchGroup;
        private DevExpress.XtraEditors.LabelControl backcolorLabel;
        private DevExpress.XtraEditors.LabelControl forecolorLabel;
        /// <summary>
        /// Hatch options share RadioGroupIndex 0, so checking one unchecks the others in that
        /// group.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit solid;
        /// <summary>
        /// Paired with diagCrossLabel and diagCrossHatchImage by
        /// LinkRadioButtonsWithLabelsAndImages, and mapped to FSBrushHatch.DiagCross.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit diagonalCrossHatch;
        private DevExpress.XtraEditors.CheckEdit crossHatch;
        private DevExpress.XtraEditors.CheckEdit diagonalHatch2;
        /// <summary>
        /// The number in the name does not follow the enum order: diagonalHatch1 maps to
        /// BackwardDiagonal and diagonalHatch2 maps to ForwardDiagonal.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit diagonalHatch1;
        private DevExpress.XtraEditors.CheckEdit horizontalHatch;
        private DevExpress.XtraEditors.CheckEdit verticalHatch;
        /// <summary>
        /// Maps to FSBrushStyle.Hollow, so the brush style changes without touching BrushHatch.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit none;
        private DevExpress.XtraEditors.PictureEdit verticalHatchImage;
        private DevExpress.XtraEditors.PictureEdit horizontalHatchImage;
        private DevExpress.XtraEditors.PictureEdit diagonal1HatchImage;
        private DevExpress.XtraEditors.PictureEdit diagonalHatch2Image;
        private DevExpress.XtraEditors.PictureEdit crossHatchImage;
        private DevExpress.XtraEditors.PictureEdit diagCrossHatchImage;
        /// <summary>
        /// Its designer Tag "1" is replaced at construction by a reference to the none CheckEdit.
        /// </summary>
        private DevExpress.XtraEditors.PictureEdit noHatchImage;
        private DevExpress.XtraEditors.PictureEdit solidHatchImage;
        private DevExpress.XtraEditors.LabelControl diagCrossLabel;
        private DevExpress.XtraEditors.LabelControl crossLabel;
        private DevExpress.XtraEditors.LabelControl diagonal2Label;
        private DevExpress.XtraEditors.LabelControl diagonal1Label;
        private DevExpress.XtraEditors.LabelControl horizontalLabel;
        private DevExpress.XtraEditors.LabelControl noneLabel;
        private DevExpress.XtraEditors.LabelControl verticalLabel;
        private DevExpress.XtraEditors.LabelControl solidLabel;
        /// <summary>
        /// Its Paint event sets b_usebackcolorpainted, which gates its CheckedChanged handler.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit useBackColor;
        /// <summary>
        /// Holds the line style radios and the lineWidth spin editor, so pen style and pen width
        /// are edited in one group.
        /// </summary>
        private DevExpress.XtraEditors.GroupControl linestyleGroup;
        /// <summary>
        /// Line style options use RadioGroupIndex 1, keeping them independent of the hatch group.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit dashDotDotLine;
        private DevExpress.XtraEditors.CheckEdit dashDotLine;
        private DevExpress.XtraEditors.CheckEdit dottedLine;
        private DevExpress.XtraEditors.CheckEdit dashedLine;
        /// <summary>
        /// Maps to FSPenStyle.Null; the line colour and width stay stored, so picking another style
        /// brings them back.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit transparentLine;
        private DevExpress.XtraEditors.CheckEdit solidLine;
        private DevExpress.XtraEditors.LabelControl dashDotDottedLineLabel;
        private DevExpress.XtraEditors.LabelControl dashDottedLineLabel;
        private DevExpress.XtraEditors.LabelControl dottedLineLabel;
        private DevExpress.XtraEditors.LabelControl dashedLineLabel;
        private DevExpress.XtraEditors.LabelControl transparentLineLabel;
        private DevExpress.XtraEditors.LabelControl solidLineLabel;
        /// <summary>
        /// The line images are 70 pixels wide, while the hatch images are 16, which leaves the
        /// labels at x 115 instead of 60.
        /// </summary>
        private DevExpress.XtraEditors.PictureEdit dashDotDottedLineImage;
        private DevExpress.XtraEditors.PictureEdit dashDottedLineImage;
        private DevExpress.XtraEditors.PictureEdit dottedLineImage;
        private DevExpress.XtraEditors.PictureEdit transparentLineImage;
        private DevExpress.XtraEditors.PictureEdit dashedLineImage;
        private DevExpress.XtraEditors.PictureEdit solidLineImage;
        private DevExpress.XtraEditors.LabelControl lineWidthLabel;
        /// <summary>
        /// Range 0..1000 in the designer; the handler truncates the decimal value to int for
        /// PenWidth.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit lineWidth;
        private DevExpress.XtraEditors.GroupControl alphaGroup;
        /// <summary>
        /// Maximum 255 matches the byte alpha range that AlphaValueChangedHandler inverts.
        /// </summary>
        private DevExpress.XtraEditors.TrackBarControl alpha;
        /// <summary>
        /// ColorChanged here forces the opaque background mode and ticks useBackColor.
        /// </summary>
        private DevExpress.XtraEditors.ColorPickEdit backcolorPicker;
        /// <summary>
        /// ColorChanged here sets both pen and brush colour.
        /// </summary>
        private DevExpress.XtraEditors.ColorPickEdit forecolorPicker;
        /// <summary>
        /// Docked Fill, so it takes the client area left after pan_btn is docked to the bottom; the
        /// form's client height of 586 is 526 plus 60.
        /// </summary>
        private DevExpress.XtraEditors.PanelControl pan_main;
        private DevExpress.XtraEditors.PanelControl pan_btn;
        private DevExpress.XtraEditors.SimpleButton btn_cancel;
        /// <summary>
        /// Closes the dialog with OK; EditStyle has already been changed in place by then.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btn_ok;
    }
}
