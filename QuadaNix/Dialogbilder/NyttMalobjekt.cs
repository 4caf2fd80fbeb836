/*
 * Builds a dialog at runtime for MASTERB template objects in the utstyr table. The string
 * constructor sets it up to add a child under a parent objid, and the cNodeType constructor sets
 * it up to change the code and name of an existing object. BuildForm reads the parent's level and
 * compares it with the deepest level defined in t200obj_hier. Below that level it draws one
 * read-only row per ancestor, an entry row and OK/Avbryt buttons; at that level it shows a message
 * and disposes the form. btn_ok_Click then inserts a new row, or updates the edited row and writes
 * the changed code into every descendant.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using DevExpress.XtraEditors;
using FDVLib;
using FDVSQL;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix.Dialogbilder
{
    /// <summary>
    /// Oppretter nye malobjekt eller undernivåer til malobjekt
    /// </summary>
    public class NyttMalObjekt : XtraForm
    {
        /// <summary>
        /// Created only when the parent is below the maximum level. btn_ok_Click reads both boxes.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit txtnewkode;
        private DevExpress.XtraEditors.TextEdit txtnewnavn;
        /// <summary>
        /// objid of the object a child is added under. It is set only by the string constructor,
        /// and a non-null value selects insert mode in both BuildForm and btn_ok_Click.
        /// </summary>
        private string parentobject;
        /// <summary>
        /// The edited object, whose NodeCode is used as its objid. It is set only by the cNodeType
        /// constructor, and a non-null value selects the update path when saving.
        /// </summary>
        private cNodeType showednode;
        private System.ComponentModel.IContainer components;

        public NyttMalObjekt(cNodeType jtnode)
        {
            this.showednode = jtnode;
            BuildForm();
        }

        public NyttMalObjekt(string in_parentobject)
        {
            this.parentobject = in_parentobject;
            BuildForm();
        }

        private void BuildForm()
        {
            this.InitializeComponent();
            this.Icon = cJTIconLists.getFormIcon();
            int inivaa = 0;
            string parentstr = "";
            if (parentobject != null)
            {
                parentstr = parentobject;
            }
            else
            {
                // In edit mode the header rows describe the ancestors of the edited object, so the
                // walk starts from its parent_objid.
                parentstr = HelpClasses.GetDBInt("select parent_objid from utstyr where objid = " + showednode.NodeCode).ToString();
            }

            DataTable parentdt = HelpClasses.GetDataTable("select * from utstyr where objid = " + parentstr);
            if (parentdt.Rows.Count > 0)
            {
                // inivaa stays 0 when parentstr matches no row. In that case no ancestor rows are
                // drawn and the entry row is for level 1.
                inivaa = Convert.ToInt32(parentdt.Rows[0]["nivaa"]);
            }
            // The deepest level defined for MASTERB. A parent already at this level cannot get
            // children.
            int maxnivaa = HelpClasses.GetDBInt("select max(nivaa) from t200obj_hier where kategori = 'MASTERB'");

            if (inivaa < maxnivaa)
            {
                // Rows are 30 pixels apart and drawn bottom-up, with the direct parent at y = 30 *
                // inivaa. For example, inivaa 3 puts levels 3, 2 and 1 at y 90, 60 and 30.
                int y = 30 * inivaa;
                for (int i = inivaa; i > 0; i--)
                {

                    DevExpress.XtraEditors.LabelControl lbl1 = new DevExpress.XtraEditors.LabelControl();
                    lbl1.Text = cCommonSQL.EquipLevelPrompt(ActiveDatabase.DatabaseHandler,"MASTERB", i.ToString());
                    lbl1.Location = new System.Drawing.Point(10, y);
                    lbl1.Width = 90;
                    this.Controls.Add(lbl1);

                    DevExpress.XtraEditors.TextEdit txt1 = new DevExpress.XtraEditors.TextEdit();
                    // The current ancestor is re-read on each pass, so k{i} is that ancestor's
                    // code at its own level, shown beside its name. parentstr then climbs to its
                    // parent for the next pass.
                    DataTable parentdt1 = HelpClasses.GetDataTable("select * from utstyr where objid = " + parentstr);
                    if (parentdt1.Rows.Count > 0)
                    {
                        txt1.EditValue = parentdt1.Rows[0]["k" + i.ToString()].ToString() + " - " + parentdt1.Rows[0]["navn"].ToString();
                    }
                    parentstr = parentdt1.Rows[0]["parent_objid"].ToString();
                    txt1.Location = new System.Drawing.Point(110, y);
                    txt1.Width = 300;
                    txt1.Properties.ReadOnly = true;
                    txt1.TabStop = false;
                    this.Controls.Add(txt1);
                    y = y - 30;
                }
                // The entry row sits one row below the deepest ancestor, at y = 30 * (inivaa + 1),
                // and is labelled with the prompt for the next level.
                DevExpress.XtraEditors.LabelControl lbl2 = new DevExpress.XtraEditors.LabelControl();
                lbl2.Text = cCommonSQL.EquipLevelPrompt(ActiveDatabase.DatabaseHandler,"MASTERB", (inivaa + 1).ToString());
                lbl2.Location = new System.Drawing.Point(10, 30 * inivaa + 30);
                lbl2.Width = 90;
                this.Controls.Add(lbl2);

                this.txtnewkode = new DevExpress.XtraEditors.TextEdit();
                this.txtnewkode.Location = new System.Drawing.Point(110, 30 * inivaa + 30);
                this.txtnewkode.Width = 100;
                this.Controls.Add(this.txtnewkode);

                this.txtnewnavn = new DevExpress.XtraEditors.TextEdit();
                this.txtnewnavn.Location = new System.Drawing.Point(210, 30 * inivaa + 30);
                this.txtnewnavn.Width = 200;
                this.Controls.Add(this.txtnewnavn);

                // In edit mode the boxes are prefilled with the object's current code at its own
                // level and its name. inivaa is overwritten with the object's own level, which
                // moves the buttons. Example: parent at level 2 puts the entry row at y 90, and
                // the edited object at level 3 puts the buttons at y 150.
                if (showednode != null)
                {
                    DataTable dt = HelpClasses.GetDataTable("select * from utstyr where objid = " + showednode.NodeCode);
                    if (dt.Rows.Count > 0)
                    {
                        inivaa = Convert.ToInt32(dt.Rows[0]["nivaa"]);
                        this.txtnewkode.EditValue = dt.Rows[0]["k" + inivaa.ToString()].ToString();
                        this.txtnewnavn.EditValue = dt.Rows[0]["navn"].ToString();
                    }
                }

                DevExpress.XtraEditors.SimpleButton btnok = new DevExpress.XtraEditors.SimpleButton();
                btnok.Text = "OK";
                btnok.Location = new System.Drawing.Point(110, 30 * inivaa + 60);
                btnok.Size = new Size(100, 25);
                // Because DialogResult is OK, the caller of ShowDialog gets OK once the click has
                // been handled.
                btnok.DialogResult = System.Windows.Forms.DialogResult.OK;
                btnok.Click += new EventHandler(btn_ok_Click);
                this.Controls.Add(btnok);

                DevExpress.XtraEditors.SimpleButton btncancel = new DevExpress.XtraEditors.SimpleButton();
                btncancel.Text = "Avbryt";
                btncancel.Location = new System.Drawing.Point(250, 30 * inivaa + 60);
                btncancel.Size = new Size(100, 25);
                btncancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Controls.Add(btncancel);
            }
            else
            {
                // At the maximum level nothing more may be added. The form is disposed while still
                // inside its constructor, and DialogResult is Cancel for the caller.
                XtraMessageBox.Show(cJTApplicationText.GetUserMessage("MAXLEVELENTERED"));
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Dispose();
            }
        }

        /// <summary>
        /// Collects the data in a DataTable named after utstyr and writes it through cEquipment and
        /// the active connection. With parentobject set, it copies the parent row into a new child
        /// row for insertion. Otherwise it edits the object's own row and builds an update
        /// statement that carries the new code to all descendants.
        /// </summary>
        private void btn_ok_Click(object sender, EventArgs e)
        {
            DataTable dt = null;
            string s_sql = "";

            WELDEBEX.cEquipment equip;
            if (parentobject != null)
            {
                // The parent row is loaded so the new row can inherit its column values, including
                // the ancestor codes and the category.
                dt = HelpClasses.GetDataTable("select * from utstyr where objid = " + parentobject);
                dt.TableName = "utstyr";
                if (dt.Rows.Count > 0)
                {
                    int inivaa = Convert.ToInt32(dt.Rows[0]["nivaa"]);
                    DataRow rdr = dt.Rows[0];

                    // Every column is copied first, then identity, parent link, new-level code and
                    // name, level and timestamp are overridden. Example: a level-2 parent keeps k1
                    // and k2, gets k3 and k3_n from the boxes, and nivaa 3.
                    DataRow rdrnew = dt.NewRow();
                    foreach (DataColumn dtc in dt.Columns)
                    {
                        rdrnew[dtc.ColumnName] = rdr[dtc.ColumnName];
                    }
                    rdrnew["parent_objid"] = rdr["objid"];
                    rdrnew["objid"] = HelpClasses.NextSequenceId("OBJID_SEQ");
                    rdrnew["k" + (inivaa + 1).ToString()] = Convert.ToString(txtnewkode.EditValue);
                    rdrnew["navn"] = Convert.ToString(txtnewnavn.EditValue);
                    rdrnew["k" + (inivaa + 1).ToString() + "_n"] = Convert.ToString(txtnewnavn.EditValue);
                    rdrnew["nivaa"] = (inivaa + 1);
                    rdrnew[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
                    dt.Rows.Add(rdrnew);
                }
                else if (parentobject == "57")
                {
                    DataRow rdrnew = dt.NewRow();
                    rdrnew["parent_objid"] = "57";
                    rdrnew["objid"] = HelpClasses.NextSequenceId("OBJID_SEQ");
                    rdrnew["k1"] = Convert.ToString(txtnewkode.EditValue);
                    rdrnew["navn"] = Convert.ToString(txtnewnavn.EditValue);
                    rdrnew["k1_n"] = Convert.ToString(txtnewnavn.EditValue);
                    rdrnew["nivaa"] = 1;
                    rdrnew["kategori"] = "MASTERB";
                    rdrnew["opprettet_av"] = cStartData.JTUser;
                    rdrnew["opprettet_dato"] = DateTime.Now.Date;
                    rdrnew[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
                    dt.Rows.Add(rdrnew);
                }
            }
            else
            {
                dt = HelpClasses.GetDataTable("select * from utstyr where objid = " + showednode.NodeCode);
                DataRow rdr = dt.Rows[0];
                int inivaa = Convert.ToInt32(dt.Rows[0]["nivaa"]);
                // The filter uses the old code, taken before the row is overwritten, so it matches
                // descendants that still carry it.
                string sWhere = "k" + inivaa.ToString() + " = '" + rdr["k" + inivaa.ToString()].ToString().Replace("'", "''") + "'";

                rdr["k" + inivaa.ToString()] = txtnewkode.EditValue.ToString(); ;
                rdr["navn"] = txtnewnavn.EditValue.ToString();
                rdr["k" + inivaa.ToString() + "_n"] = txtnewnavn.EditValue.ToString();
                // The unchanged ancestor codes k1 to k(n-1) are added so only this branch matches.
                // Example: editing level 2 with k1 'A' and old k2 'B' gives nivaa > 2 and k2 = 'B'
                // and k1 = 'A'.
                for (int i = 1; i < inivaa; i++)
                {
                    sWhere = sWhere + " and k" + i.ToString() + " = '" + rdr["k" + i.ToString()].ToString().Replace("'", "''") + "'";
                }
                sWhere = " where kategori = 'MASTERB' and nivaa > " + inivaa + " and " + sWhere;
                // Descendant rows repeat every ancestor's code and name, so k{n} and k{n}_n are
                // rewritten in them too. Single quotes are doubled inside the literals.
                s_sql = "update utstyr set k" + inivaa.ToString() + " = '" + rdr["k" + inivaa.ToString()].ToString().Replace("'", "''") + "', k" + inivaa.ToString()
                    + "_n = '" + rdr["k" + inivaa.ToString() + "_n"].ToString().Replace("'", "''") + "' " + sWhere;
  
            }
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);
            JTDBConn.cDBConn conn = ActiveDatabase.DatabaseHandler;
            equip = new WELDEBEX.cEquipment(conn);
            // The descendant update runs only after the edited row is saved. Any result other than
            // "OK" from either step throws a DatabaseException, so a failed row save leaves the
            // descendants unchanged.
            if (showednode != null)
            {
                equip.SetEquip_UpdateCommand();
                string updtable = conn.UpdateTable(ref dt);
                if (updtable != "OK")
                {
                    throw new DatabaseException(updtable);
                }

                updtable = HelpClasses.RunUpdateCommand(s_sql);
                if (updtable != "OK")
                {
                    throw new DatabaseException(updtable);
                }
            }
            else
            {
                equip.SetEquip_InsertCommand();
                string instable = conn.InsertIntoTable(ref dt);
                if (instable != "OK")
                {
                    throw new DatabaseException(instable);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.SuspendLayout();
            // 
            // NyttMalObjekt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(599, 322);
            this.Name = "NyttMalObjekt";
            this.Text = "Malobjekt";
            this.ResumeLayout(false);

        }
        #endregion

    }
}
