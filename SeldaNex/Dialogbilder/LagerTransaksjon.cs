/*
 * A dialog that records one stock movement for a spare part: a withdrawal ("U", the default) or a
 * receipt ("M"). The constructor loads the part list and the warehouse list into two lookups and
 * sets up the numeric fields. It then shows or hides fields based on the mode and on application
 * parameters. Picking a part reloads the warehouse lookup with that part's stock per warehouse.
 * The OK button gathers the field values and saves them, through a resource insert for withdrawals
 * or an order receipt otherwise; Cancel just closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace SeldaNex.Dialogbilder
{
    /// <summary>
    /// Transaksjon ut til et reservedelslager.
    /// </summary>
    public class LagerTransaksjon : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Warehouse list for the lookup: every warehouse at first, then only those stocking the
        /// chosen part once an article is picked.
        /// </summary>
        private DataTable dtlager;
        /// <summary>
        /// Part list behind the article lookup, loaded once in the constructor with the columns
        /// RESDEL_K, NAVN, DSP and ENHET.
        /// </summary>
        private DataTable dtresdel;

        /// <summary>
        /// Default er uttak
        /// </summary>
        public LagerTransaksjon()
            : this("U")
        {
			
        }
		// U = uttak ut fra reservedelslager
        private string transtype = "U";

        /// <summary>
        /// Designer component container; Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Aktiverer en reservedel del til trans-dialogen. Transtype kan være "U" for uttak av rd-del 
        /// og "M" for mottak av Rd-del til lager. (Kjøp av reservedel)
        /// </summary>
        /// <param name="s_transtype"></param>
        public LagerTransaksjon(string s_transtype)
        {
            // Set before the rest of the constructor runs, since the "M"/"U" branches below read
            // it to decide title, button text and which fields show.
            transtype = s_transtype;
            // Creates every control, so it must run before any control property below is touched.
            InitializeComponent();
            // The DSP column joins code and name with " - " so the closed lookup shows e.g. "A100
            // - Filter"; column names come back in upper case, hence "DSP" and "RESDEL_K" below.
            dtresdel = JTLib.HelpClasses.GetDataTable("select resdel_k, navn, resdel_k || ' - ' || navn dsp, enhet from t45reserve_del order by 1");
            // Clears both lookups so the dialog opens with no part and no warehouse chosen.
            this.finnresdel.Text = "";
            this.lager.EditValue = "";

            // Auto-populated columns are turned off so the popup grid shows only the two columns
            // added next, not DSP or ENHET.
            finnresdel.Properties.View.OptionsBehavior.AutoPopulateColumns = false;
            // With RESDEL_K as value member, EditValue holds the part code, which the change
            // handler and the save both read.
            finnresdel.Properties.DataSource = dtresdel;
            finnresdel.Properties.DisplayMember = "DSP";
            finnresdel.Properties.ValueMember = "RESDEL_K";

            // Binds a popup column to the RESDEL_K field of dtresdel.
            DevExpress.XtraGrid.Columns.GridColumn gc0 = finnresdel.Properties.View.Columns.AddField("RESDEL_K");
            gc0.VisibleIndex = 0;
            gc0.Caption = "Kode";
            gc0.Width = 100;

            DevExpress.XtraGrid.Columns.GridColumn gc = finnresdel.Properties.View.Columns.AddField("NAVN");
            gc.VisibleIndex = 1;
            gc.Caption = "Navn";
            gc.Width = 300;

            // Wide enough for the 100 + 300 column widths set above.
            finnresdel.Properties.PopupFormWidth = 400;
            // vis lista med alle lager for rekvisisjonen..
            dtlager = JTLib.HelpClasses.GetDataTable("select reslager_k, navn, reslager_k || ' - ' || navn dsp, '' nuant from t90lager order by 1");
            // The empty NUANT column gives this table the same shape as the per-part query in
            // finnresdel_EditValueChanged, so the third lookup column binds in both cases.
            lager.Properties.DataSource = dtlager;
            lager.Properties.DisplayMember = "DSP";
            lager.Properties.ValueMember = "RESLAGER_K";
            // Columns are added in order, and that order sets the index used when NUANT is hidden
            // or shown.
            DevExpress.XtraEditors.Controls.LookUpColumnInfo co1 = new DevExpress.XtraEditors.Controls.LookUpColumnInfo();
            co1.Caption = "Kode";
            co1.FieldName = "RESLAGER_K";
            co1.Width = 60;
            lager.Properties.Columns.Add(co1);
            DevExpress.XtraEditors.Controls.LookUpColumnInfo co2 = new DevExpress.XtraEditors.Controls.LookUpColumnInfo();
            co2.FieldName = "NAVN";
            co2.Caption = "Navn";
            co2.Width = 280;
            lager.Properties.Columns.Add(co2);
            DevExpress.XtraEditors.Controls.LookUpColumnInfo co3 = new DevExpress.XtraEditors.Controls.LookUpColumnInfo();
            co3.FieldName = "NUANT";
            co3.Caption = "Antall på lager";
            co3.Width = 60;
            lager.Properties.Columns.Add(co3);
            // Index 2 is the NUANT column added as co3; it has no value until an article is
            // picked.
            lager.Properties.Columns[2].Visible = false;

            // With null input allowed and empty null text, the field can be left blank; the save
            // then sees a null EditValue and uses 0.
            antall.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            antall.Properties.Appearance.Options.UseTextOptions = true;
            antall.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            antall.Properties.NullText = "";
            // The numeric mask blocks non-numeric typing, and UseMaskAsDisplayFormat keeps the
            // same n2 formatting when the field loses focus.
            antall.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            // Two decimals, so quantities need not be whole numbers.
            antall.Properties.Mask.EditMask = "n2";
            antall.Properties.Mask.UseMaskAsDisplayFormat = true;

            // Same blank-allowed, right-aligned, two-decimal numeric setup as the quantity field.
            pris.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            pris.Properties.Appearance.Options.UseTextOptions = true;
            pris.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            pris.Properties.NullText = "";
            pris.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            pris.Properties.Mask.EditMask = "n2";
            pris.Properties.Mask.UseMaskAsDisplayFormat = true;

            // Receipt mode: the description field can be hidden by the AUT_MOTTAK parameter; price
            // stays visible because the receipt carries a total price.
            if (transtype == "M")
            {
                // Reads a named boolean application parameter; when it is true the description
                // field is hidden.
                if (JTLib.cStartData.GetJTParameterBool("AUT_MOTTAK"))
                {
                    beskrivelse.Visible = false;
                    label_beskrivelse.Visible = false;
                }
                this.Text = "Mottak til lager";
                btn_ok.Text = "Registrer mottak";
            }
            else
            {
                // Withdrawal mode: AUT_REQ can hide the description; price is never used for
                // withdrawals, so it is hidden.
                if (JTLib.cStartData.GetJTParameterBool("AUT_REQ"))
                {
                    beskrivelse.Visible = false;
                    label_beskrivelse.Visible = false;
                }
                pris.Visible = false;
                label_pris.Visible = false;
            }
		}

        /// <summary>
        /// Reloads the warehouse list to only warehouses holding the chosen part, with stock on
        /// hand shown. The inner join drops warehouses without a stock row for the part.
        /// </summary>
        private void finnresdel_EditValueChanged(object sender, EventArgs e)
        {
            // to_char turns the stock quantity into text, matching the string NUANT of the first
            // query. Apostrophes in the code are doubled, so a code like O'B is sent as O''B. When
            // nothing is chosen, Convert.ToString gives an empty code.
            dtlager = JTLib.HelpClasses.GetDataTable("select l.reslager_k, l.navn, l.reslager_k || ' - ' || l.navn dsp, to_char(r.nuant) nuant from t90lager l, t45reserve_del_pa_lager r " 
				+ "where l.reslager_k = r.reslager_k and r.resdel_k = '" + Convert.ToString(finnresdel.EditValue).Replace("'", "''") + "'");
            // Rebinding swaps the popup contents to the filtered table on each change of part.
            lager.Properties.DataSource = dtlager;
            // Stock column is shown now that NUANT holds real values.
            lager.Properties.Columns[2].Visible = true;
            
		}

        private void simpleButton2_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a modally shown form without saving anything.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Collects the field values, with empty defaults for unset fields, and records either a
        /// withdrawal ("U") or a receipt (any other type). The dialog closes with OK only if the
        /// save throws nothing; any error is shown and the dialog stays open.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            // All values are read first, and nothing is written until one branch below runs.
            try
            {
                // Unset fields become empty strings or 0 rather than null, so the save calls
                // always get a value.
                string reservedelskode = "";
                if (finnresdel.EditValue != null)
                    reservedelskode = finnresdel.EditValue.ToString();

                string lagerk = "";
                if (lager.EditValue != null)
                    lagerk = lager.EditValue.ToString();

                string rekvisisjon = "";
                if (beskrivelse.EditValue != null)
                    rekvisisjon = beskrivelse.EditValue.ToString();

                double antallbest = 0;
                if (antall.EditValue != null)
                    antallbest = Convert.ToDouble(antall.EditValue);

                // Stays the integer 0 when no date is chosen; otherwise the picked DateTime.
                object datoen = 0;
                if (dato.EditValue != null)
                    datoen = dato.DateTime;

                double totalpris = 0;
                if (pris.EditValue != null)
                    totalpris = Convert.ToDouble(pris.EditValue);
                
                // Only the exact type "U" withdraws; every other type, "M" included, goes to the
                // receipt branch.
                if (transtype == "U")
                {
					// Forbruk på en reservedel
                    DataTable dtressurs = JTLib.HelpClasses.CreateDataTable("t135ressurser");
                    // The table is wrapped in a DataSet because the insert call takes a DataSet by
                    // reference.
                    DataSet dsressurs = new DataSet();
                    dsressurs.Tables.Add(dtressurs);
                    DataRow drressurs = dtressurs.NewRow();
                    // Column names must match the table layout returned by CreateDataTable for
                    // t135ressurser.
                    drressurs["kode"] = reservedelskode;
                    drressurs["lager"] = lagerk;
                    drressurs["antall"] = antallbest;
                    drressurs["dato"] = datoen;

                    // Requisition is written only when the description field is visible, so a
                    // field hidden by AUT_REQ leaves the column unset.
                    if (beskrivelse.Visible)
                        drressurs["rekvisisjon"] = rekvisisjon;

                    // NewRow only creates a detached row; it must be added to the table to be
                    // saved.
                    dtressurs.Rows.Add(drressurs);
                    WELDEBEX.cRelTables tab = new WELDEBEX.cRelTables(JTDBConn.cActiveConn.ActiveConn);
                    // The part code is read again from the editor here; if no part is chosen,
                    // EditValue is null and ToString throws, which the general catch shows. The
                    // current time is passed for both date arguments.
                    string ss = tab.Save_t135ressurser_insert(ref dsressurs, "RESDEL", "U", finnresdel.EditValue.ToString(), DateTime.Now, DateTime.Now);
                    // Any result other than "OK" is taken as an error text and raised, so the
                    // catch shows it and the dialog stays open.
                    if (ss != "OK")
                        throw new JTDBConn.cDBException(ss);

                }

				else
				{ 
					// A receipt needs a warehouse; a withdrawal is not checked here.
					if (lagerk == null || lagerk.Length == 0)
						throw new JTDBConn.cDBException(JTLib.cJTApplicationText.GetUserMessage("NOTLAGER"));
					
                    // får pris fra UI
					WELDEBEX.cOrder order = new WELDEBEX.cOrder(JTDBConn.cActiveConn.ActiveConn);
					// Starts a new order object; the receipt line is added next and Save persists
					// both together.
					order.NewObject("0", "MANUAL", null);
					// The description text is passed in two argument positions.
					order.AddReceivement(lagerk, rekvisisjon, reservedelskode, antallbest, totalpris, "", rekvisisjon);
					// Save returns "OK" on success, otherwise a message that is raised below.
					string s_saved = order.Save();
					if (s_saved != "OK")
						throw new JTDBConn.cDBException(s_saved);
				}
				// Reached only when neither branch threw; setting OK closes the dialog and tells
				// the caller the movement was saved.
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            catch (JTDBConn.cDBException me)
            {
                // Database errors carry a prepared user text in JTMessage; other exceptions show
                // their raw message.
                JTUserMessage.cUserMessage.ShowMessage(me.JTMessage);
            }
            catch (Exception me)
            {
                // Covers non-database failures such as conversion errors or a null part code.
                JTUserMessage.cUserMessage.ShowMessage(me.Message);
            }
        }

        /// <summary>
        /// Releases the designer components before the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the controls are created, BeginInit and EndInit bracket their property
        /// setup, and layout is suspended until all are added. The title and button text set here
        /// are the withdrawal defaults that receipt mode overrides.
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

#region Designvariabler
        /// <summary>
        /// EditValue holds the chosen RESDEL_K code, and a change to it triggers the warehouse
        /// reload.
        /// </summary>
        private DevExpress.XtraEditors.SearchLookUpEdit finnresdel;
        private DevExpress.XtraGrid.Views.Grid.GridView searchLookUpEdit1View;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        /// <summary>
        /// EditValue holds the chosen RESLAGER_K; a receipt must have one, or it is refused.
        /// </summary>
        private DevExpress.XtraEditors.LookUpEdit lager;
        /// <summary>
        /// Quantity as a two-decimal number, saved as antall or passed as the receipt quantity.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit antall;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        /// <summary>
        /// Starts null; when it is left empty, the withdrawal row gets the integer 0 as its date.
        /// </summary>
        private DevExpress.XtraEditors.DateEdit dato;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit beskrivelse; // Rekvisisjonsnr !
        private DevExpress.XtraEditors.LabelControl label_beskrivelse;
        private DevExpress.XtraEditors.SimpleButton btn_ok;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        /// <summary>
        /// Total price, used only by the receipt branch and hidden in withdrawal mode.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit pris;
        private DevExpress.XtraEditors.LabelControl label_pris;
#endregion
    }
}
