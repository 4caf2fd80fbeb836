namespace GaldeVik.Import
{
    partial class DeleteCad
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.TextEdit skannet_av;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit sist_skannet;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl lab_name;
        private DevExpress.XtraEditors.TextEdit drawing_name;
        private DevExpress.XtraEditors.LabelControl labelobjname;
        private DevExpress.XtraEditors.TextEdit objectName;
        private DevExpress.XtraEditors.TextEdit antscan;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit antimp;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.TextEdit countObject1;
        private DevExpress.XtraEditors.LabelControl labelObj1;
        private DevExpress.XtraEditors.CheckEdit slettscan;
        private DevExpress.XtraEditors.CheckEdit slettimp;
        private DevExpress.XtraEditors.CheckEdit deleteObject1;
        private DevExpress.XtraEditors.SimpleButton btndelete;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.CheckEdit deleteBuilding;
        private DevExpress.XtraEditors.TextEdit countBuilding;
        private DevExpress.XtraEditors.LabelControl labelObj2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.skannet_av = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.sist_skannet = new DevExpress.XtraEditors.TextEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.lab_name = new DevExpress.XtraEditors.LabelControl();
            this.drawing_name = new DevExpress.XtraEditors.TextEdit();
            this.labelobjname = new DevExpress.XtraEditors.LabelControl();
            this.objectName = new DevExpress.XtraEditors.TextEdit();
            this.antscan = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.antimp = new DevExpress.XtraEditors.TextEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.countObject1 = new DevExpress.XtraEditors.TextEdit();
            this.labelObj1 = new DevExpress.XtraEditors.LabelControl();
            this.slettscan = new DevExpress.XtraEditors.CheckEdit();
            this.slettimp = new DevExpress.XtraEditors.CheckEdit();
            this.deleteObject1 = new DevExpress.XtraEditors.CheckEdit();
            this.btndelete = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.deleteBuilding = new DevExpress.XtraEditors.CheckEdit();
            this.countBuilding = new DevExpress.XtraEditors.TextEdit();
            this.labelObj2 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.skannet_av.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sist_skannet.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.drawing_name.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.objectName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.antscan.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.antimp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.countObject1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.slettscan.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.slettimp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deleteObject1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deleteBuilding.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.countBuilding.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // skannet_av
            // 
            this.skannet_av.Location = new System.Drawing.Point(510, 44);
            this.skannet_av.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.skannet_av.Name = "skannet_av";
            this.skannet_av.Properties.ReadOnly = true;
            this.skannet_av.Size = new System.Drawing.Size(129, 20);
            this.skannet_av.TabIndex = 11;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(383, 45);
            this.labelControl4.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(58, 13);
            this.labelControl4.TabIndex = 10;
            this.labelControl4.Text = "Skannet av:";
            // 
            // sist_skannet
            // 
            this.sist_skannet.Location = new System.Drawing.Point(210, 44);
            this.sist_skannet.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.sist_skannet.Name = "sist_skannet";
            this.sist_skannet.Properties.ReadOnly = true;
            this.sist_skannet.Size = new System.Drawing.Size(129, 20);
            this.sist_skannet.TabIndex = 9;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(21, 45);
            this.labelControl3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(62, 13);
            this.labelControl3.TabIndex = 8;
            this.labelControl3.Text = "Sist skannet:";
            // 
            // lab_name
            // 
            this.lab_name.Location = new System.Drawing.Point(21, 22);
            this.lab_name.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.lab_name.Name = "lab_name";
            this.lab_name.Size = new System.Drawing.Size(83, 13);
            this.lab_name.TabIndex = 7;
            this.lab_name.Text = "Navn på tegning:";
            // 
            // drawing_name
            // 
            this.drawing_name.Location = new System.Drawing.Point(210, 20);
            this.drawing_name.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.drawing_name.Name = "drawing_name";
            this.drawing_name.Properties.ReadOnly = true;
            this.drawing_name.Size = new System.Drawing.Size(429, 20);
            this.drawing_name.TabIndex = 6;
            // 
            // labelobjname
            // 
            this.labelobjname.Location = new System.Drawing.Point(21, 69);
            this.labelobjname.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelobjname.Name = "labelobjname";
            this.labelobjname.Size = new System.Drawing.Size(90, 13);
            this.labelobjname.TabIndex = 15;
            this.labelobjname.Text = "Bygning og etasje:";
            // 
            // objectName
            // 
            this.objectName.Location = new System.Drawing.Point(210, 67);
            this.objectName.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.objectName.Name = "objectName";
            this.objectName.Properties.ReadOnly = true;
            this.objectName.Size = new System.Drawing.Size(429, 20);
            this.objectName.TabIndex = 17;
            // 
            // antscan
            // 
            this.antscan.Location = new System.Drawing.Point(210, 89);
            this.antscan.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.antscan.Name = "antscan";
            this.antscan.Properties.ReadOnly = true;
            this.antscan.Size = new System.Drawing.Size(129, 20);
            this.antscan.TabIndex = 19;
            // 
            // labelControl2
            // 
            this.labelControl2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl2.Location = new System.Drawing.Point(21, 92);
            this.labelControl2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(183, 13);
            this.labelControl2.TabIndex = 18;
            this.labelControl2.Text = "Antall skannede tegningselementer:";
            // 
            // antimp
            // 
            this.antimp.Location = new System.Drawing.Point(210, 112);
            this.antimp.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.antimp.Name = "antimp";
            this.antimp.Properties.ReadOnly = true;
            this.antimp.Size = new System.Drawing.Size(129, 20);
            this.antimp.TabIndex = 21;
            // 
            // labelControl5
            // 
            this.labelControl5.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl5.Location = new System.Drawing.Point(21, 115);
            this.labelControl5.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(214, 13);
            this.labelControl5.TabIndex = 20;
            this.labelControl5.Text = "Antall importerte tegningselementer:";
            // 
            // countObject1
            // 
            this.countObject1.Location = new System.Drawing.Point(210, 135);
            this.countObject1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.countObject1.Name = "countObject1";
            this.countObject1.Properties.ReadOnly = true;
            this.countObject1.Size = new System.Drawing.Size(129, 20);
            this.countObject1.TabIndex = 23;
            // 
            // labelObj1
            // 
            this.labelObj1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelObj1.Location = new System.Drawing.Point(21, 137);
            this.labelObj1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelObj1.Name = "labelObj1";
            this.labelObj1.Size = new System.Drawing.Size(183, 13);
            this.labelObj1.TabIndex = 22;
            this.labelObj1.Text = "Antall rom:";
            // 
            // slettscan
            // 
            this.slettscan.Location = new System.Drawing.Point(358, 90);
            this.slettscan.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.slettscan.Name = "slettscan";
            this.slettscan.Properties.Caption = "Slett";
            this.slettscan.Size = new System.Drawing.Size(64, 19);
            this.slettscan.TabIndex = 24;
            // 
            // slettimp
            // 
            this.slettimp.Location = new System.Drawing.Point(358, 113);
            this.slettimp.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.slettimp.Name = "slettimp";
            this.slettimp.Properties.Caption = "Slett";
            this.slettimp.Size = new System.Drawing.Size(64, 19);
            this.slettimp.TabIndex = 25;
            // 
            // deleteObject1
            // 
            this.deleteObject1.Location = new System.Drawing.Point(358, 136);
            this.deleteObject1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.deleteObject1.Name = "deleteObject1";
            this.deleteObject1.Properties.Caption = "Slett";
            this.deleteObject1.Size = new System.Drawing.Size(64, 19);
            this.deleteObject1.TabIndex = 26;
            // 
            // btndelete
            // 
            this.btndelete.Location = new System.Drawing.Point(210, 191);
            this.btndelete.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btndelete.Name = "btndelete";
            this.btndelete.Size = new System.Drawing.Size(129, 30);
            this.btndelete.TabIndex = 27;
            this.btndelete.Text = "Slett tegning";
            this.btndelete.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // simpleButton1
            // 
            this.simpleButton1.Location = new System.Drawing.Point(360, 191);
            this.simpleButton1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(129, 30);
            this.simpleButton1.TabIndex = 28;
            this.simpleButton1.Text = "Avbryt";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click_1);
            // 
            // deleteBuilding
            // 
            this.deleteBuilding.Location = new System.Drawing.Point(358, 160);
            this.deleteBuilding.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.deleteBuilding.Name = "deleteBuilding";
            this.deleteBuilding.Properties.Caption = "Slett";
            this.deleteBuilding.Size = new System.Drawing.Size(64, 19);
            this.deleteBuilding.TabIndex = 31;
            // 
            // countBuilding
            // 
            this.countBuilding.Location = new System.Drawing.Point(210, 159);
            this.countBuilding.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.countBuilding.Name = "countBuilding";
            this.countBuilding.Properties.ReadOnly = true;
            this.countBuilding.Size = new System.Drawing.Size(129, 20);
            this.countBuilding.TabIndex = 30;
            // 
            // labelObj2
            // 
            this.labelObj2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelObj2.Location = new System.Drawing.Point(21, 161);
            this.labelObj2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelObj2.Name = "labelObj2";
            this.labelObj2.Size = new System.Drawing.Size(183, 13);
            this.labelObj2.TabIndex = 29;
            this.labelObj2.Text = "Antall bygninger:";
            // 
            // DeleteCad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(651, 241);
            this.Controls.Add(this.deleteBuilding);
            this.Controls.Add(this.countBuilding);
            this.Controls.Add(this.labelObj2);
            this.Controls.Add(this.simpleButton1);
            this.Controls.Add(this.btndelete);
            this.Controls.Add(this.deleteObject1);
            this.Controls.Add(this.slettimp);
            this.Controls.Add(this.slettscan);
            this.Controls.Add(this.countObject1);
            this.Controls.Add(this.labelObj1);
            this.Controls.Add(this.antimp);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.antscan);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.objectName);
            this.Controls.Add(this.labelobjname);
            this.Controls.Add(this.skannet_av);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.sist_skannet);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.lab_name);
            this.Controls.Add(this.drawing_name);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "DeleteCad";
            this.Text = "DeleteCad";
            ((System.ComponentModel.ISupportInitialize)(this.skannet_av.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sist_skannet.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.drawing_name.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.objectName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.antscan.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.antimp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.countObject1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.slettscan.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.slettimp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deleteObject1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deleteBuilding.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.countBuilding.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
