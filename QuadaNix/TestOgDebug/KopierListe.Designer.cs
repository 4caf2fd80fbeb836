namespace QuadaNix.TestOgDebug
{
    partial class KopierListe
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.listtype_gml = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.Gammel = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.listtype_ny = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.listnavn_gml = new DevExpress.XtraEditors.TextEdit();
            this.listnavn_ny = new DevExpress.XtraEditors.TextEdit();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.variant_ny = new DevExpress.XtraEditors.TextEdit();
            this.variant_gml = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.kategori_ny = new DevExpress.XtraEditors.TextEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.kategori_gml = new DevExpress.XtraEditors.TextEdit();
            this.simpleButton3 = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.nytt_sokebilde_kategori = new DevExpress.XtraEditors.TextEdit();
            this.simpleButton4 = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.listtype_gml.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listtype_ny.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listnavn_gml.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listnavn_ny.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.variant_ny.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.variant_gml.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kategori_ny.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kategori_gml.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nytt_sokebilde_kategori.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // listtype_gml
            // 
            this.listtype_gml.Location = new System.Drawing.Point(92, 33);
            this.listtype_gml.Name = "listtype_gml";
            this.listtype_gml.Size = new System.Drawing.Size(135, 20);
            this.listtype_gml.TabIndex = 0;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(12, 36);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(38, 13);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "Listtype";
            // 
            // Gammel
            // 
            this.Gammel.Location = new System.Drawing.Point(92, 12);
            this.Gammel.Name = "Gammel";
            this.Gammel.Size = new System.Drawing.Size(37, 13);
            this.Gammel.TabIndex = 2;
            this.Gammel.Text = "Gammel";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(233, 12);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(13, 13);
            this.labelControl3.TabIndex = 3;
            this.labelControl3.Text = "Ny";
            // 
            // listtype_ny
            // 
            this.listtype_ny.Location = new System.Drawing.Point(233, 33);
            this.listtype_ny.Name = "listtype_ny";
            this.listtype_ny.Size = new System.Drawing.Size(133, 20);
            this.listtype_ny.TabIndex = 4;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(12, 67);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(40, 13);
            this.labelControl4.TabIndex = 5;
            this.labelControl4.Text = "Listnavn";
            // 
            // listnavn_gml
            // 
            this.listnavn_gml.Location = new System.Drawing.Point(92, 59);
            this.listnavn_gml.Name = "listnavn_gml";
            this.listnavn_gml.Size = new System.Drawing.Size(135, 20);
            this.listnavn_gml.TabIndex = 6;
            // 
            // listnavn_ny
            // 
            this.listnavn_ny.Location = new System.Drawing.Point(233, 59);
            this.listnavn_ny.Name = "listnavn_ny";
            this.listnavn_ny.Size = new System.Drawing.Size(133, 20);
            this.listnavn_ny.TabIndex = 7;
            // 
            // simpleButton1
            // 
            this.simpleButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButton1.Location = new System.Drawing.Point(92, 85);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(144, 23);
            this.simpleButton1.TabIndex = 8;
            this.simpleButton1.Text = "Kopier liste";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // simpleButton2
            // 
            this.simpleButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButton2.Location = new System.Drawing.Point(371, 474);
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Size = new System.Drawing.Size(75, 23);
            this.simpleButton2.TabIndex = 9;
            this.simpleButton2.Text = "Avbryt";
            // 
            // variant_ny
            // 
            this.variant_ny.Location = new System.Drawing.Point(233, 181);
            this.variant_ny.Name = "variant_ny";
            this.variant_ny.Size = new System.Drawing.Size(133, 20);
            this.variant_ny.TabIndex = 17;
            // 
            // variant_gml
            // 
            this.variant_gml.Location = new System.Drawing.Point(92, 181);
            this.variant_gml.Name = "variant_gml";
            this.variant_gml.Size = new System.Drawing.Size(135, 20);
            this.variant_gml.TabIndex = 16;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(12, 188);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(34, 13);
            this.labelControl2.TabIndex = 15;
            this.labelControl2.Text = "Variant";
            // 
            // kategori_ny
            // 
            this.kategori_ny.Location = new System.Drawing.Point(233, 155);
            this.kategori_ny.Name = "kategori_ny";
            this.kategori_ny.Size = new System.Drawing.Size(133, 20);
            this.kategori_ny.TabIndex = 14;
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(12, 158);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(40, 13);
            this.labelControl7.TabIndex = 11;
            this.labelControl7.Text = "Kategori";
            // 
            // kategori_gml
            // 
            this.kategori_gml.Location = new System.Drawing.Point(92, 155);
            this.kategori_gml.Name = "kategori_gml";
            this.kategori_gml.Size = new System.Drawing.Size(135, 20);
            this.kategori_gml.TabIndex = 10;
            // 
            // simpleButton3
            // 
            this.simpleButton3.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButton3.Location = new System.Drawing.Point(92, 223);
            this.simpleButton3.Name = "simpleButton3";
            this.simpleButton3.Size = new System.Drawing.Size(144, 23);
            this.simpleButton3.TabIndex = 18;
            this.simpleButton3.Text = "Kopier skjermbilde";
            this.simpleButton3.Click += new System.EventHandler(this.simpleButton3_Click);
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(12, 285);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(40, 13);
            this.labelControl5.TabIndex = 20;
            this.labelControl5.Text = "Kategori";
            // 
            // nytt_sokebilde_kategori
            // 
            this.nytt_sokebilde_kategori.Location = new System.Drawing.Point(92, 282);
            this.nytt_sokebilde_kategori.Name = "nytt_sokebilde_kategori";
            this.nytt_sokebilde_kategori.Size = new System.Drawing.Size(135, 20);
            this.nytt_sokebilde_kategori.TabIndex = 19;
            // 
            // simpleButton4
            // 
            this.simpleButton4.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButton4.Location = new System.Drawing.Point(92, 308);
            this.simpleButton4.Name = "simpleButton4";
            this.simpleButton4.Size = new System.Drawing.Size(144, 23);
            this.simpleButton4.TabIndex = 21;
            this.simpleButton4.Text = "Lag nytt søkebilde";
            this.simpleButton4.Click += new System.EventHandler(this.simpleButton4_Click);
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(92, 337);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(226, 13);
            this.labelControl6.TabIndex = 22;
            this.labelControl6.Text = "Lager nytt søkebilde, kopierer gammelt til _OLD";
            // 
            // KopierListe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(458, 509);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.simpleButton4);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.nytt_sokebilde_kategori);
            this.Controls.Add(this.simpleButton3);
            this.Controls.Add(this.variant_ny);
            this.Controls.Add(this.variant_gml);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.kategori_ny);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.kategori_gml);
            this.Controls.Add(this.simpleButton2);
            this.Controls.Add(this.simpleButton1);
            this.Controls.Add(this.listnavn_ny);
            this.Controls.Add(this.listnavn_gml);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.listtype_ny);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.Gammel);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.listtype_gml);
            this.Name = "KopierListe";
            this.Text = "KopierListe";
            ((System.ComponentModel.ISupportInitialize)(this.listtype_gml.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listtype_ny.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listnavn_gml.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listnavn_ny.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.variant_ny.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.variant_gml.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kategori_ny.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kategori_gml.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nytt_sokebilde_kategori.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.TextEdit listtype_gml;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl Gammel;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit listtype_ny;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit listnavn_gml;
        private DevExpress.XtraEditors.TextEdit listnavn_ny;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.TextEdit variant_ny;
        private DevExpress.XtraEditors.TextEdit variant_gml;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit kategori_ny;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.TextEdit kategori_gml;
        private DevExpress.XtraEditors.SimpleButton simpleButton3;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.TextEdit nytt_sokebilde_kategori;
        private DevExpress.XtraEditors.SimpleButton simpleButton4;
        private DevExpress.XtraEditors.LabelControl labelControl6;
    }
}
