/*
 * A dialog that lets the user pick objects belonging to the same building as one utstyr row. The
 * constructor reads k1, k2 and k3 of that row, keeps k3 as the building code, and loads that
 * building's floors and flats into a hidden lookup. Picking a type in the combo box refills the
 * list from the matching table. For "Rom" the lookup is shown, and choosing a floor or flat
 * narrows the list to rooms under it. Callers read the selection through ChosenObject or
 * ChosenNodes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FDVLib;
using FDVSQL;
using CommonLibraries;
using DevExpress.XtraEditors.Controls;
using SeldaNex;


namespace QuadaNix.Dialogbilder
{
    using DatabaseManager = CommonLibraries.DatabaseManager;
    public class ChooseProObject : DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraEditors.ComboBoxEdit objekttype;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ListBoxControl objektliste;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.LookUpEdit et_le;
        private DevExpress.XtraEditors.LabelControl label2;

        /// <summary>
        /// Builds one cNodeType for each selected index by looking up the item's OBJID in utstyr.
        /// Ids with no utstyr row are skipped, so the result can be shorter than the selection, or
        /// empty.
        /// </summary>
        public ArrayList ChosenNodes
        {
            get
            {
                if (objektliste.SelectedIndices != null)
                {
                    ArrayList chosentypes = new ArrayList();
                    string qry;

                    foreach (int i in objektliste.SelectedIndices)
                    {
                        string objid = this.objektliste.GetItemValue(i).ToString();
                        // SqlNumber turns a non-integer id into the SQL keyword null. "objid =
                        // null" matches no row, so such an item is dropped and the query does not
                        // fail.
                        qry = "select * from utstyr where objid = " + SqlNumber(objid);
                        DataTable tblUtstyr = HelpClasses.GetDataTable(qry);
                        if (tblUtstyr.Rows.Count > 0)
                        {
                            // Only the first matching row is used.
                            DataRow eqdr = tblUtstyr.Rows[0];
                            cNodeType eq = new cNodeType(DatabaseManager.ActiveDatabase.DatabaseHandler, eqdr, "utstyr");
                            chosentypes.Add(eq);
                        }
                    }
                    
                    return chosentypes;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the value member (OBJID) of the selected item as text, or an empty string when
        /// nothing is selected. This is a single value; ChosenNodes covers several selections.
        /// </summary>
        public string ChosenObject
        {
            get
            {
                if (objektliste.SelectedValue != null)
                    return objektliste.SelectedValue.ToString();
                else
                    return "";
            }
        }

        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The building code, taken from k3 of the starting utstyr row; every type query filters on
        /// it. It stays null when that row is missing, and SqlText then makes the filter
        /// probld_code = ''.
        /// </summary>
        private string probld_code;

        private bool eq_multiselect;

        /// <summary>
        /// utsobjid is the OBJID of an utstyr row. When in_multiselect is true, the list uses
        /// MultiSimple mode, where each click toggles an item.
        /// </summary>
        public ChooseProObject(string utsobjid, bool in_multiselect)
        {
            eq_multiselect = in_multiselect;
            this.InitializeComponent();
            this.StartPosition = FormStartPosition.CenterParent;

            if (eq_multiselect)
            {
                this.objektliste.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            }

            // The floor/flat lookup and its label stay hidden until "Rom" is chosen.
            this.label2.Visible = false;
            this.et_le.Visible = false;

            this.Icon = cJTIconLists.getFormIcon();

            // When no row matches, the lookup gets no data source and no columns.
            DataTable utstyr = HelpClasses.GetDataTable("select k1, k2, k3 from utstyr where objid = " + SqlNumber(utsobjid));
            if (utstyr.Rows.Count > 0)
            {
                string k1 = utstyr.Rows[0]["k1"].ToString();
                string k2 = utstyr.Rows[0]["k2"].ToString();
                probld_code = utstyr.Rows[0]["k3"].ToString();

                // Selects the floors and flats sharing k1, k2 and k3, and labels each with its
                // type. "order by 3, 2" sorts by that label and then by the "k4 - navn" text, so
                // every Etasje row comes before every Leilighet row.
                string qry = "select objid, k4 || ' - ' || navn navn, " +
                    "case when utstyr_k = 'PROBLDFLOOR' then 'Etasje' " +
                    "when utstyr_k = 'PROBLDFLAT' then 'Leilighet' end objtype " +
                    "from utstyr where k1 = '" + SqlText(k1) + "' and k2 = '" + SqlText(k2) +
                    "' and k3 = '" + SqlText(probld_code) +
                    "' and (utstyr_k = 'PROBLDFLOOR' or utstyr_k = 'PROBLDFLAT') order by 3, 2";
                DataTable oid = HelpClasses.GetDataTable(qry);

                this.et_le.Properties.DataSource = oid;
                this.et_le.Properties.ValueMember = "OBJID";
                this.et_le.Properties.DisplayMember = "NAVN";

                // The OBJID column has width 0 and is hidden. The dropdown then shows only name
                // and type, while still returning the id as its value.
                LookUpColumnInfo lookupColmn1 = new LookUpColumnInfo("OBJID", 0, "");
                LookUpColumnInfo lookupColmn2 = new LookUpColumnInfo("NAVN", 100, "Navn");
                LookUpColumnInfo lookupColmn3 = new LookUpColumnInfo("OBJTYPE", 100, "Type");

                lookupColmn1.Visible = false;

                et_le.Properties.Columns.Add(lookupColmn1);
                et_le.Properties.Columns.Add(lookupColmn2);
                et_le.Properties.Columns.Add(lookupColmn3);
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' literal; for example, a'b
        /// becomes a''b. null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Parses the value as a 64-bit integer in invariant culture and writes it back, so "0042"
        /// becomes "42". Null, non-numeric or out-of-range input becomes the keyword null.
        /// </summary>
        private static string SqlNumber(string value)
        {
            long number;
            return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)
                ? number.ToString(CultureInfo.InvariantCulture)
                : "null";
        }

        /// <summary>
        /// Hides the lookup first, so only the "Rom" branch shows it again. Each branch rebinds the
        /// list to DESCRIPTION/OBJID from its own table. A null or unknown value leaves the list as
        /// it was.
        /// </summary>
        private void objekttype_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.label2.Visible = false;
            this.et_le.Visible = false;

            if (objekttype.EditValue != null && objekttype.EditValue.ToString() == "Etasje")
            {
                string floor_qry = "select OBJID, probldfloor_code || ' - ' || description DESCRIPTION from probldfloor where probld_code = '" +
                    SqlText(probld_code) + "' order by probldfloor_code, description";
                DataTable floors = HelpClasses.GetDataTable(floor_qry);

                this.objektliste.DataSource = floors;
                this.objektliste.DisplayMember = "DESCRIPTION";
                this.objektliste.ValueMember = "OBJID";
            }
            else if (objekttype.EditValue != null && objekttype.EditValue.ToString() == "Leilighet")
            {
                string flat_qry = "select OBJID, probldflat_code || ' - ' || name DESCRIPTION from probldflat where probld_code = '" +
                    SqlText(probld_code) + "' order by probldflat_code, description";
                DataTable flats = HelpClasses.GetDataTable(flat_qry);

                this.objektliste.DataSource = flats;
                this.objektliste.DisplayMember = "DESCRIPTION";
                this.objektliste.ValueMember = "OBJID";
            }
            else if (objekttype.EditValue != null && objekttype.EditValue.ToString() == "Rom")
            {
                // At first, every room of the building is listed. Choosing a floor or flat in the
                // lookup narrows the list to that parent.
                string room_qry = "select OBJID, probldrom_code || ' - ' || description DESCRIPTION from probldrom where probld_code = '" +
                    SqlText(probld_code) + "' order by probldrom_code, description";
                DataTable rooms = HelpClasses.GetDataTable(room_qry);

                this.objektliste.DataSource = rooms;
                this.objektliste.DisplayMember = "DESCRIPTION";
                this.objektliste.ValueMember = "OBJID";

                this.label2.Visible = true;
                this.et_le.Visible = true;
            }
            else if (objekttype.EditValue != null && objekttype.EditValue.ToString() == "Sone")
            {
                string zone_qry = "select OBJID, probldzone_code || ' - ' || description DESCRIPTION from probldzone where probld_code = '" +
                    SqlText(probld_code) + "' order by probldzone_code, description";
                DataTable zones = HelpClasses.GetDataTable(zone_qry);

                this.objektliste.DataSource = zones;
                this.objektliste.DisplayMember = "DESCRIPTION";
                this.objektliste.ValueMember = "OBJID";
            }
        }

        /// <summary>
        /// Acts only while "Rom" is the chosen type and the lookup holds a non-empty value. It then
        /// lists utstyr rows of kind PROBLDROM whose parent_objid is the chosen floor or flat,
        /// sorted by k5 and name. Here the OBJIDs come from utstyr, not from probldrom.
        /// </summary>
        private void et_le_EditValueChanged(object sender, EventArgs e)
        {
            if (objekttype.EditValue != null && objekttype.EditValue.ToString() == "Rom")
            {
                if (et_le.EditValue != null && et_le.EditValue.ToString().Length > 0)
                {
                    // The lookup value is the OBJID column of the constructor's query, so it
                    // passes through SqlNumber as a number.
                    string qry = "select OBJID, k5 || ' - ' || navn DESCRIPTION from utstyr where utstyr_k = 'PROBLDROM' and parent_objid = " +
                        SqlNumber(et_le.EditValue.ToString()) + " order by k5, navn";

                    DataTable rooms = HelpClasses.GetDataTable(qry);

                    this.objektliste.DataSource = rooms;
                    this.objektliste.DisplayMember = "DESCRIPTION";
                    this.objektliste.ValueMember = "OBJID";
                }
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.objekttype = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.objektliste = new DevExpress.XtraEditors.ListBoxControl();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.et_le = new DevExpress.XtraEditors.LookUpEdit();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.objekttype.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.objektliste)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.et_le.Properties)).BeginInit();
            this.SuspendLayout();
            //
            // objekttype
            //
            this.objekttype.Location = new System.Drawing.Point(127, 55);
            this.objekttype.Name = "objekttype";
            this.objekttype.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.objekttype.Properties.Items.AddRange(new object[] {
            "Etasje",
            "Leilighet",
            "Rom",
            "Sone"});
            this.objekttype.Size = new System.Drawing.Size(306, 20);
            this.objekttype.TabIndex = 0;
            this.objekttype.SelectedIndexChanged += new System.EventHandler(this.objekttype_SelectedIndexChanged);
            //
            // labelControl1
            //
            this.labelControl1.Location = new System.Drawing.Point(13, 58);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(61, 13);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "Type objekt:";
            //
            // objektliste
            //
            this.objektliste.Location = new System.Drawing.Point(127, 125);
            this.objektliste.MultiColumn = true;
            this.objektliste.Name = "objektliste";
            this.objektliste.Size = new System.Drawing.Size(306, 274);
            this.objektliste.TabIndex = 2;
            //
            // simpleButton1
            //
            this.simpleButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButton1.Location = new System.Drawing.Point(127, 428);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(75, 23);
            this.simpleButton1.TabIndex = 3;
            this.simpleButton1.Text = "OK";
            //
            // simpleButton2
            //
            this.simpleButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButton2.Location = new System.Drawing.Point(358, 428);
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Size = new System.Drawing.Size(75, 23);
            this.simpleButton2.TabIndex = 4;
            this.simpleButton2.Text = "Avbryt";
            //
            // et_le
            //
            this.et_le.Location = new System.Drawing.Point(127, 91);
            this.et_le.Name = "et_le";
            this.et_le.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.et_le.Properties.NullText = "";
            this.et_le.Size = new System.Drawing.Size(306, 20);
            this.et_le.TabIndex = 5;
            this.et_le.EditValueChanged += new System.EventHandler(this.et_le_EditValueChanged);
            //
            // label2
            //
            this.label2.Location = new System.Drawing.Point(13, 94);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Etasje/Leilighet:";
            //
            // ChooseProObject
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 513);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.et_le);
            this.Controls.Add(this.simpleButton2);
            this.Controls.Add(this.simpleButton1);
            this.Controls.Add(this.objektliste);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.objekttype);
            this.Name = "ChooseProObject";
            this.Text = "Velg eiendomsobjekt";
            ((System.ComponentModel.ISupportInitialize)(this.objekttype.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.objektliste)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.et_le.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

}
