namespace GaldeVik
{
  partial class CadDrawingDialog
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
      if (disposing && (components != null))
      {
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
      this.groupControlSetting = new DevExpress.XtraEditors.GroupControl();
      this.listBoxControlSettingNames = new DevExpress.XtraEditors.ListBoxControl();
      this.labelControlSetting = new DevExpress.XtraEditors.LabelControl();
      this.textEditSettingName = new DevExpress.XtraEditors.TextEdit();
      this.simpleButtonOK = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
      ((System.ComponentModel.ISupportInitialize)(this.groupControlSetting)).BeginInit();
      this.groupControlSetting.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.listBoxControlSettingNames)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditSettingName.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // groupControlSetting
      // 
      this.groupControlSetting.Controls.Add(this.listBoxControlSettingNames);
      this.groupControlSetting.Controls.Add(this.labelControlSetting);
      this.groupControlSetting.Controls.Add(this.textEditSettingName);
      this.groupControlSetting.Location = new System.Drawing.Point(10, 10);
      this.groupControlSetting.Name = "groupControlSetting";
      this.groupControlSetting.Size = new System.Drawing.Size(420, 340);
      this.groupControlSetting.TabIndex = 0;
      this.groupControlSetting.Text = "Visningsoppsett";
      // 
      // listBoxControlSettingNames
      // 
      this.listBoxControlSettingNames.Location = new System.Drawing.Point(10, 80);
      this.listBoxControlSettingNames.Name = "listBoxControlSettingNames";
      this.listBoxControlSettingNames.Size = new System.Drawing.Size(400, 250);
      this.listBoxControlSettingNames.SortOrder = System.Windows.Forms.SortOrder.Ascending;
      this.listBoxControlSettingNames.TabIndex = 2;
      this.listBoxControlSettingNames.Click += new System.EventHandler(this.listBoxControlSettingNames_Click);
      // 
      // labelControlSetting
      // 
      this.labelControlSetting.Location = new System.Drawing.Point(10, 30);
      this.labelControlSetting.Name = "labelControlSetting";
      this.labelControlSetting.Size = new System.Drawing.Size(380, 13);
      this.labelControlSetting.TabIndex = 1;
      this.labelControlSetting.Text = "Gi et nytt navn til oppsettet eller velg et eksisterende oppsett i listen nedenfo" +
          "r:";
      // 
      // textEditSettingName
      // 
      this.textEditSettingName.Location = new System.Drawing.Point(10, 55);
      this.textEditSettingName.Name = "textEditSettingName";
      this.textEditSettingName.Size = new System.Drawing.Size(400, 20);
      this.textEditSettingName.TabIndex = 1;
      this.textEditSettingName.EditValueChanged += new System.EventHandler(this.textEditName_EditValueChanged);
      // 
      // simpleButtonOK
      // 
      this.simpleButtonOK.Enabled = false;
      this.simpleButtonOK.Location = new System.Drawing.Point(210, 365);
      this.simpleButtonOK.Name = "simpleButtonOK";
      this.simpleButtonOK.Size = new System.Drawing.Size(100, 23);
      this.simpleButtonOK.TabIndex = 4;
      this.simpleButtonOK.Text = "OK";
      this.simpleButtonOK.ToolTip = "Lagre endringer.";
      this.simpleButtonOK.Click += new System.EventHandler(this.simpleButtonOK_Click);
      // 
      // simpleButtonCancel
      // 
      this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.simpleButtonCancel.Location = new System.Drawing.Point(330, 365);
      this.simpleButtonCancel.Name = "simpleButtonCancel";
      this.simpleButtonCancel.Size = new System.Drawing.Size(100, 23);
      this.simpleButtonCancel.TabIndex = 0;
      this.simpleButtonCancel.Text = "Avbryt";
      this.simpleButtonCancel.ToolTip = "Avbryt og lukk dialogvinduet.";
      // 
      // CadDrawingDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(440, 402);
      this.Controls.Add(this.simpleButtonCancel);
      this.Controls.Add(this.simpleButtonOK);
      this.Controls.Add(this.groupControlSetting);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CadDrawingDialog";
      this.Text = "Lagre visningsoppsett";
      ((System.ComponentModel.ISupportInitialize)(this.groupControlSetting)).EndInit();
      this.groupControlSetting.ResumeLayout(false);
      this.groupControlSetting.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.listBoxControlSettingNames)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditSettingName.Properties)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private DevExpress.XtraEditors.GroupControl groupControlSetting;
    private DevExpress.XtraEditors.TextEdit textEditSettingName;
    private DevExpress.XtraEditors.LabelControl labelControlSetting;
    private DevExpress.XtraEditors.ListBoxControl listBoxControlSettingNames;
    private DevExpress.XtraEditors.SimpleButton simpleButtonOK;
    private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;

  }
}
