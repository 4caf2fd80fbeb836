/*
 * Records one stock movement for a spare part: the user picks a part, a warehouse, a quantity, a
 * date and, depending on mode, a description and a total price. The constructor loads the part and
 * warehouse lists and adapts the visible fields and captions to the transaction type. Choosing a
 * part reloads the warehouse list with only the warehouses holding that part, plus their stock
 * counts. The OK button reads every editor, then either inserts a t135ressurser row or builds and
 * saves a manual receipt through cOrder, closing with OK on success and showing the error
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using FDVLib;

using FDVSQL;

using FDVUserMessage;
using CommonLibraries.DatabaseManager;

namespace QuadaNix.Dialogbilder
{
    /// <summary>Registrere uttak fra lager eller levert til lager til kontroll.
    /// </summary>
    public class LagerTransaksjon : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// dtlager starts as every warehouse and is replaced by the per-part list once a part is
        /// chosen; dtresdel holds all spare parts for the search lookup.
        /// </summary>
        private DataTable dtlager, dtresdel;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SearchLookUpEdit finnresdel;
        private DevExpress.XtraGrid.Views.Grid.GridView searchLookUpEdit1View;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LookUpEdit lager;
        private DevExpress.XtraEditors.TextEdit antall;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.DateEdit dato;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit beskrivelse;
        private DevExpress.XtraEditors.LabelControl label_beskrivelse;
        private DevExpress.XtraEditors.SimpleButton btn_ok;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.TextEdit pris;
        private DevExpress.XtraEditors.LabelControl label_pris;

        /// <summary>
        /// Delegates with "U", so a dialog created without arguments runs in the ordinary
        /// withdrawal/receipt mode.
        /// </summary>
        public LagerTransaksjon()
            : this("U")
        {

        }
        /// <summary>
        /// Read again by the OK handler to pick the save path, so it must agree with the layout
        /// chosen in the constructor.
        /// </summary>
        private string transtype = "U";
        /// <param name="s_transtype">
        ///     "U" - Vanlig uttak eller tilgang
        ///     "M" - Mottak til kontroll
        /// </param>
        public LagerTransaksjon(string s_transtype)
        {
            this.transtype = s_transtype;
            // Must run before any editor below is configured, because it creates the controls.
            InitializeComponent();

            // Indlaese resdels liste
            dtresdel = FDVLib.HelpClasses.GetDataTable("select resdel_k, navn, resdel_k || ' - ' || navn dsp, enhet from t45reserve_del order by 1");
            finnresdel.Text = "";
            lager.EditValue = "";

            // Til searchLookupEdit
            finnresdel.Properties.View.OptionsBehavior.AutoPopulateColumns = false;
            // The edit box shows the combined "code - name" DSP text while the selected value is
            // the part code, which the OK handler reads from EditValue.
            finnresdel.Properties.DataSource = dtresdel;
            finnresdel.Properties.DisplayMember = "DSP";
            finnresdel.Properties.ValueMember = "RESDEL_K";
            // Kolonner
            DevExpress.XtraGrid.Columns.GridColumn lCol1 = finnresdel.Properties.View.Columns.AddField("RESDEL_K");
            lCol1.VisibleIndex = 0;
            lCol1.Caption = "Kode";
            lCol1.Width = 100;
            DevExpress.XtraGrid.Columns.GridColumn lCol2 = finnresdel.Properties.View.Columns.AddField("NAVN");
            lCol2.VisibleIndex = 1;
            lCol2.Caption = "Navn";
            lCol2.Width = 300;
            // Matches the two column widths, 100 + 300.
            finnresdel.Properties.PopupFormWidth = 400;
            #region Lager
            // NUANT is an empty placeholder in this query, so the stock column has nothing to show
            // until a part is picked; it is hidden at the end of this region and shown in
            // finnresdel_EditValueChanged.
            dtlager = FDVLib.HelpClasses.GetDataTable("select reslager_k, navn, reslager_k || ' - ' || navn dsp, '' nuant from t90lager order by 1");
            this.lager.Properties.DataSource = this.dtlager;
            this.lager.Properties.DisplayMember = "DSP";
            this.lager.Properties.ValueMember = "RESLAGER_K";
            DevExpress.XtraEditors.Controls.LookUpColumnInfo lLagerCol1 = new DevExpress.XtraEditors.Controls.LookUpColumnInfo();
            lLagerCol1.Caption = "Kode";
            lLagerCol1.FieldName = "RESLAGER_K";
            lLagerCol1.Width = 60;
            this.lager.Properties.Columns.Add(lLagerCol1);
            DevExpress.XtraEditors.Controls.LookUpColumnInfo lLagerCol2 = new DevExpress.XtraEditors.Controls.LookUpColumnInfo();
            lLagerCol2.FieldName = "NAVN";
            lLagerCol2.Caption = "Navn";
            lLagerCol2.Width = 280;
            this.lager.Properties.Columns.Add(lLagerCol2);
            DevExpress.XtraEditors.Controls.LookUpColumnInfo lLagerCol3 = new DevExpress.XtraEditors.Controls.LookUpColumnInfo();
            lLagerCol3.FieldName = "NUANT";
            lLagerCol3.Caption = "Antall på lager";
            lLagerCol3.Width = 60;
            this.lager.Properties.Columns.Add(lLagerCol3);
            // Index 2 is the "Antall på lager" column added just above.
            this.lager.Properties.Columns[2].Visible = false;
            #endregion
            
            #region Antall
            // Numeric mask "n2" shows two decimals; null input is allowed and shown as an empty
            // box, which the OK handler turns into 0.
            this.antall.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.antall.Properties.Appearance.Options.UseTextOptions = true;
            this.antall.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.antall.Properties.NullText = "";
            this.antall.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.antall.Properties.Mask.EditMask = "n2";
            this.antall.Properties.Mask.UseMaskAsDisplayFormat = true;
            #endregion

            #region pris
            // Same setup as antall; the price is only used in "M" mode and is hidden otherwise.
            this.pris.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.pris.Properties.Appearance.Options.UseTextOptions = true;
            this.pris.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.pris.Properties.NullText = "";
            this.pris.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.pris.Properties.Mask.EditMask = "n2";
            this.pris.Properties.Mask.UseMaskAsDisplayFormat = true;
            #endregion

            if (transtype == "M")   // Mottak til kontroll
            {
                // Hiding the description here does not stop the OK handler reading it; in this
                // mode lBeskr is passed to AddReceivement either way.
                if( cStartData.GetJTParameterBool("AUT_MOTTAK")) {
                    beskrivelse.Visible = false;
                    label_beskrivelse.Visible = false;
                }
                Text = "Mottak til lager";
                btn_ok.Text = "Registrer mottak";
            }
            else // "U" - Vanlig uttak eller tilgang
            {
                // In "U" mode hiding the description also decides the saved row, because the OK
                // handler writes rekvisisjon only while beskrivelse is visible.
                if (cStartData.GetJTParameterBool("AUT_REQ")) {
                    beskrivelse.Visible = false;
                    label_beskrivelse.Visible = false;
                }
                // The insert path never uses lPris, so the price field is always hidden in this
                // mode.
                pris.Visible = false;
                label_pris.Visible = false;
            }

        }

        /// <summary>
        /// Runs whenever a part is picked. The join keeps only warehouses with a
        /// t45reserve_del_pa_lager row for that part, and single quotes in the code are doubled so
        /// a code like O'B becomes O''B inside the SQL literal.
        /// </summary>
        private void finnresdel_EditValueChanged(object sender, EventArgs e)
        {
            dtlager = FDVLib.HelpClasses.GetDataTable("select l.reslager_k, l.navn, l.reslager_k || ' - ' || l.navn dsp, " + FDVLib.isyDBC.isyNumberToString("r.nuant") + 
                " nuant from t90lager l, t45reserve_del_pa_lager r where l.reslager_k = r.reslager_k and r.resdel_k = '" +
                Convert.ToString(this.finnresdel.EditValue).Replace("'", "''") + "'");
            this.lager.Properties.DataSource = this.dtlager;
            // The new rows carry a real stock count, so the column that was hidden at start-up is
            // shown.
            this.lager.Properties.Columns[2].Visible = true;
        }

        private void simpleButton2_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it and hands Cancel to the caller.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Collects all editor values, saves according to transtype, and closes with OK only if
        /// nothing threw.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            try
            {
                string lKode = "";
                if (finnresdel.EditValue != null)
                {
                    lKode = finnresdel.EditValue.ToString();
                }
                string lLager = "";
                if (lager.EditValue != null)
                {
                    lLager = lager.EditValue.ToString();
                }
                string lBeskr = "";
                if (beskrivelse.EditValue != null)
                {
                    lBeskr = beskrivelse.EditValue.ToString();
                }
                double lAntall = 0;
                if (antall.EditValue != null)
                {
                    lAntall = Convert.ToDouble(antall.EditValue);
                }
                // Declared as object so it can hold either the chosen DateTime or the fallback 0
                // that is written to the dato column.
                object lDato = 0;
                if (dato.EditValue != null)
                {
                    lDato = dato.DateTime;
                }
                double lPris = 0;
                if (pris.EditValue != null)
                {
                    lPris = Convert.ToDouble(pris.EditValue);
                }

                if (transtype == "U") // Vanlig registreerng av tilgang / uttak
                {
                    #region Lagrer tilgang
                    // Lager datatable så den er klar til lagring.
                    DataTable dtt = FDVLib.HelpClasses.CreateDataTable("t135ressurser");
                    // The table is wrapped in a DataSet because Save_t135ressurser_insert takes a
                    // DataSet by reference.
                    DataSet ds = new DataSet();
                    ds.Tables.Add(dtt);
                    DataRow dddr = dtt.NewRow();
                    dddr["kode"] = lKode;
                    dddr["lager"] = lLager;
                    dddr["antall"] = lAntall;
                    dddr["dato"] = lDato;
                    if (beskrivelse.Visible)
                    {
                        dddr["rekvisisjon"] = lBeskr;
                    }
                    dtt.Rows.Add(dddr);

                    cRelTables lRelT = new FDVSQL.cRelTables(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler);
                    // Passes the part code again straight from the editor, with the current time
                    // in both date arguments.
                    lRelT.Save_t135ressurser_insert(ref ds, "RESDEL", "U", finnresdel.EditValue.ToString(),
                        DateTime.Now, DateTime.Now);

                    #endregion
                }
                else // "M" - mottak til kontroll
                {
                    // A receipt needs a warehouse; without one the DatabaseException carrying the
                    // NOTLAGER message is caught below, so the dialog stays open.
                    if (lLager == null || lLager.Length == 0)
                    {
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTLAGER"));
                    }
                    // A new manual order object is created first, receives one receipt line, and
                    // is then saved; lBeskr fills two of the line's arguments.
                    cOrder lRekv = new cOrder(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler);
                    lRekv.NewObject("0", "MANUAL", null);
                    lRekv.AddReceivement(lLager, lBeskr, lKode, lAntall, lPris, "", lBeskr);
                    lRekv.Save();
                }
                // Reached only when the save did not throw, so OK tells the caller the movement
                // was stored.
                DialogResult = DialogResult.OK;
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException lDBExc)
            {
                // DatabaseException is caught before the general case so its DatabaseMessage is
                // shown; in both handlers DialogResult stays unset and the form remains open for
                // correction.
                cUserMessage.ShowMessage(lDBExc.DatabaseMessage);
            }
            catch (Exception lExc)
            {
                cUserMessage.ShowMessage(lExc.Message);
            }
        }

        #region Winform Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only set when the designer adds container-owned components, so it can
            // be null here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.finnresdel = new DevExpress.XtraEditors.SearchLookUpEdit();
            this.searchLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.lager = new DevExpress.XtraEditors.LookUpEdit();
            this.antall = new DevExpress.XtraEditors.TextEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.dato = new DevExpress.XtraEditors.DateEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.beskrivelse = new DevExpress.XtraEditors.TextEdit();
            this.label_beskrivelse = new DevExpress.XtraEditors.LabelControl();
            this.btn_ok = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.pris = new DevExpress.XtraEditors.TextEdit();
            this.label_pris = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.finnresdel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.searchLookUpEdit1View)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lager.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.antall.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dato.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dato.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beskrivelse.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pris.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // finnresdel
            // 
            this.finnresdel.EditValue = "";
            this.finnresdel.Location = new System.Drawing.Point(85, 24);
            this.finnresdel.Name = "finnresdel";
            this.finnresdel.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.finnresdel.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.finnresdel.Properties.View = this.searchLookUpEdit1View;
            this.finnresdel.Size = new System.Drawing.Size(400, 22);
            this.finnresdel.TabIndex = 1;
            this.finnresdel.EditValueChanged += new System.EventHandler(this.finnresdel_EditValueChanged);
            // 
            // searchLookUpEdit1View
            // 
            this.searchLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.searchLookUpEdit1View.Name = "searchLookUpEdit1View";
            this.searchLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.searchLookUpEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(9, 27);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(47, 16);
            this.labelControl1.TabIndex = 3;
            this.labelControl1.Text = "Artikkel:";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(9, 69);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(37, 16);
            this.labelControl2.TabIndex = 4;
            this.labelControl2.Text = "Lager:";
            // 
            // lager
            // 
            this.lager.Location = new System.Drawing.Point(85, 66);
            this.lager.Name = "lager";
            this.lager.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.lager.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lager.Size = new System.Drawing.Size(400, 22);
            this.lager.TabIndex = 2;
            // 
            // antall
            // 
            this.antall.Location = new System.Drawing.Point(85, 106);
            this.antall.Name = "antall";
            this.antall.Size = new System.Drawing.Size(100, 22);
            this.antall.TabIndex = 3;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(12, 109);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(37, 16);
            this.labelControl3.TabIndex = 7;
            this.labelControl3.Text = "Antall:";
            // 
            // dato
            // 
            this.dato.EditValue = null;
            this.dato.Location = new System.Drawing.Point(85, 146);
            this.dato.Name = "dato";
            this.dato.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dato.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dato.Size = new System.Drawing.Size(100, 22);
            this.dato.TabIndex = 5;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(12, 149);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(31, 16);
            this.labelControl4.TabIndex = 9;
            this.labelControl4.Text = "Dato:";
            // 
            // beskrivelse
            // 
            this.beskrivelse.Location = new System.Drawing.Point(85, 187);
            this.beskrivelse.Name = "beskrivelse";
            this.beskrivelse.Size = new System.Drawing.Size(400, 22);
            this.beskrivelse.TabIndex = 6;
            // 
            // label_beskrivelse
            // 
            this.label_beskrivelse.Location = new System.Drawing.Point(9, 190);
            this.label_beskrivelse.Name = "label_beskrivelse";
            this.label_beskrivelse.Size = new System.Drawing.Size(68, 16);
            this.label_beskrivelse.TabIndex = 11;
            this.label_beskrivelse.Text = "Beskrivelse:";
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new System.Drawing.Point(85, 236);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(118, 34);
            this.btn_ok.TabIndex = 7;
            this.btn_ok.Text = "Registrer uttak";
            this.btn_ok.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // simpleButton2
            // 
            this.simpleButton2.Location = new System.Drawing.Point(369, 236);
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Size = new System.Drawing.Size(116, 34);
            this.simpleButton2.TabIndex = 8;
            this.simpleButton2.Text = "Avbryt";
            this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click);
            // 
            // pris
            // 
            this.pris.Location = new System.Drawing.Point(385, 106);
            this.pris.Name = "pris";
            this.pris.Size = new System.Drawing.Size(100, 22);
            this.pris.TabIndex = 4;
            // 
            // label_pris
            // 
            this.label_pris.Location = new System.Drawing.Point(272, 109);
            this.label_pris.Name = "label_pris";
            this.label_pris.Size = new System.Drawing.Size(21, 16);
            this.label_pris.TabIndex = 15;
            this.label_pris.Text = "Totalpris";
            // 
            // LagerTransaksjon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(504, 287);
            this.Controls.Add(this.label_pris);
            this.Controls.Add(this.pris);
            this.Controls.Add(this.simpleButton2);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.label_beskrivelse);
            this.Controls.Add(this.beskrivelse);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.dato);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.antall);
            this.Controls.Add(this.lager);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.finnresdel);
            this.Name = "LagerTransaksjon";
            this.Text = "Uttak fra lager";
            ((System.ComponentModel.ISupportInitialize)(this.finnresdel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.searchLookUpEdit1View)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lager.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.antall.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dato.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dato.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beskrivelse.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pris.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


    }
}
