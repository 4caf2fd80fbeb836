/*
 * Ribbon dialog with a "Utfør" button that picks a month and year: the month list is filled with
 * twelve Norwegian month names, and the year box is set to the current year after designer setup
 * sets it to 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;

namespace QuadaNix
{
    public class cGenerateInvoice : RibbonForm
    {
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        private DevExpress.XtraBars.BarButtonItem executeButton;
        private DevExpress.XtraEditors.SpinEdit yearSpinEdit;
        private DevExpress.XtraEditors.ComboBoxEdit monthComboBox;
        private DevExpress.XtraEditors.LabelControl yearLabel;
        private DevExpress.XtraEditors.LabelControl monthLabel;
        private DevExpress.XtraEditors.GroupControl groupControl1;

        #region Constructor
        public cGenerateInvoice()
        {
            InitializeComponent();

            
            defaultLookAndFeel1.LookAndFeel.SkinName = "Office 2010 Black";
            // Listed in calendar order, so list index 0 is January and index 11 is December.
            string[] months = new string[]{"Januar", "Februar", "Mars", "April", "Mai", "Juni",
                                     "Juli", "August", "September", "Oktober", "November", "Desember"};
            monthComboBox.Properties.Items.AddRange(months);
            // Replaces the 0 set in InitializeComponent; the "####" mask allows up to four digits.
            yearSpinEdit.EditValue = DateTime.Now.Year;

            monthComboBox.Focus();

        }
        #endregion Constructor

        #region Dispose
        /// <summary>
        /// Disposes the designer container, which holds the look-and-feel component, then lets the
        /// base form dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region InitializeComponent
        /// <summary>
        /// Designer layout: the month box sits at y 25 and the year box at y 55 inside the "Dato"
        /// group, under the ribbon.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.executeButton = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.yearSpinEdit = new DevExpress.XtraEditors.SpinEdit();
            this.monthComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.yearLabel = new DevExpress.XtraEditors.LabelControl();
            this.monthLabel = new DevExpress.XtraEditors.LabelControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.yearSpinEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.monthComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbon
            // 
            this.ribbon.ExpandCollapseItem.Id = 0;
            this.ribbon.ExpandCollapseItem.Name = "";
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbon.ExpandCollapseItem,
            this.executeButton});
            this.ribbon.Location = new System.Drawing.Point(0, 0);
            this.ribbon.MaxItemId = 2;
            this.ribbon.Name = "ribbon";
            this.ribbon.ShowToolbarCustomizeItem = false;
            this.ribbon.Size = new System.Drawing.Size(323, 49);
            this.ribbon.StatusBar = this.ribbonStatusBar;
            this.ribbon.Toolbar.ItemLinks.Add(this.executeButton);
            this.ribbon.Toolbar.ShowCustomizeItem = false;
            // 
            // executeButton
            // 
            this.executeButton.Caption = "Utfør";
            this.executeButton.Id = 1;
            this.executeButton.Name = "executeButton";
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.Location = new System.Drawing.Point(0, 322);
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbon;
            this.ribbonStatusBar.Size = new System.Drawing.Size(323, 31);
            // 
            // yearSpinEdit
            // 
            this.yearSpinEdit.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.yearSpinEdit.Location = new System.Drawing.Point(140, 55);
            this.yearSpinEdit.MenuManager = this.ribbon;
            this.yearSpinEdit.Name = "yearSpinEdit";
            this.yearSpinEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.yearSpinEdit.Properties.IsFloatValue = false;
            this.yearSpinEdit.Properties.Mask.EditMask = "####";
            this.yearSpinEdit.Size = new System.Drawing.Size(100, 20);
            this.yearSpinEdit.TabIndex = 1;
            // 
            // monthComboBox
            // 
            this.monthComboBox.Location = new System.Drawing.Point(140, 25);
            this.monthComboBox.MenuManager = this.ribbon;
            this.monthComboBox.Name = "monthComboBox";
            this.monthComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.monthComboBox.Size = new System.Drawing.Size(100, 20);
            this.monthComboBox.TabIndex = 0;
            // 
            // yearLabel
            // 
            this.yearLabel.Location = new System.Drawing.Point(10, 55);
            this.yearLabel.Name = "yearLabel";
            this.yearLabel.Size = new System.Drawing.Size(15, 13);
            this.yearLabel.TabIndex = 4;
            this.yearLabel.Text = "År:";
            // 
            // monthLabel
            // 
            this.monthLabel.Location = new System.Drawing.Point(10, 25);
            this.monthLabel.Name = "monthLabel";
            this.monthLabel.Size = new System.Drawing.Size(36, 13);
            this.monthLabel.TabIndex = 5;
            this.monthLabel.Text = "Måned:";
            // 
            // groupControl1
            // 
            this.groupControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl1.Controls.Add(this.yearLabel);
            this.groupControl1.Controls.Add(this.monthLabel);
            this.groupControl1.Controls.Add(this.yearSpinEdit);
            this.groupControl1.Controls.Add(this.monthComboBox);
            this.groupControl1.Location = new System.Drawing.Point(13, 56);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(298, 123);
            this.groupControl1.TabIndex = 8;
            this.groupControl1.Text = "Dato";
            // 
            // cGenerateInvoice
            // 
            this.AllowFormGlass = DevExpress.Utils.DefaultBoolean.False;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(323, 353);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbon);
            this.Controls.Add(this.groupControl1);
            this.Name = "cGenerateInvoice";
            this.Ribbon = this.ribbon;
            this.StatusBar = this.ribbonStatusBar;
            this.Text = "Generer fakturaunderlag";
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.yearSpinEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.monthComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion InitializeComponent
    }
}
