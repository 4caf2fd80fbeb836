/*
 * Registers one tree as a child of the parent object whose id is passed to the constructor. The
 * user picks a tree type and a species, and enters a count and a note. On OK, the handler takes a
 * new id from a sequence and reads the parent's proland_code. It then inserts an utstyr row with
 * fixed category values. Only after that insert succeeds does it copy the attribute rows defined
 * for UTEOBJ/TRE onto the new id and write the species code into attribute 1. The copy has to run
 * before that update, or there is no row for the update to change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Odbc;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using FDVSQL;
using FDVLib;
using FDVDBLobs;
using CommonLibraries.DatabaseManager;
using ElneRel;
using GarnoVan;
using CommonLibraries.NorbeVo;
using Invoicing;
using DevExpress.XtraMap;
using FDVUserMessage;
using System.Data.OleDb;
using ZenriVel;
using DevExpress.XtraGrid.Views.Grid;
using EphorteClient;
using DevExpress.XtraGrid;
using DevExpress.XtraBars;
using RentalModule;
using JobPlanGeneration;
using DevExpress.XtraLayout.Helpers;
using InitiativeModule.DomainHandlerLib;
using DevExpress.XtraEditors.Repository;
using SeldaNex;

namespace QuadaNix.Dialogbilder
{
    public class AddNewTree : XtraForm
    {
        cJTLookUpEdit tretype;
        cJTLookUpEdit art;
        cJTDateEdit tredate;
        cJTTextEdit antall;
        cJTMemoEdit tredesc;        
        /// <summary>
        /// The parent objectid as text; it is placed directly into SQL. When it is empty, OK does
        /// nothing and shows no message.
        /// </summary>
        string uteanlid;

        private System.ComponentModel.IContainer components = null;


        public AddNewTree(string snodecode)
        {
            uteanlid = snodecode;
            InitializeComponent();
            this.Text = cStartData.JTAppMainName;
            this.Icon = cJTIconLists.getFormIcon();

            int ntop = 10;

            cJTLabel label1 = new cJTLabel();
            label1.Location = new Point(10, ntop);
            label1.Width = 130;
            label1.Text = "Type tre:";
            this.Controls.Add(label1);            
            // The description column is chosen by the language suffix. The list is limited to
            // objgrp_code '270', the same code the insert writes.
            tretype = new cJTLookUpEdit(ActiveDatabase.DatabaseHandler,
                "select objgrp_type, description_" + cStartData.LangSuffix + " from objgrptype where objgrp_code = '270' order by 2");
            tretype.Location = new Point(140, ntop);
            tretype.Width = 200;
            this.Controls.Add(tretype);


            ntop += 30;
            cJTLabel label2 = new cJTLabel();
            label2.Location = new Point(10, ntop);
            label2.Width = 130;
            label2.Text = "Art:";
            this.Controls.Add(label2);
            // The display text joins the local name with the Latin name in parentheses. The
            // species code is what is stored later as attribute 1.
            art = new cJTLookUpEdit(ActiveDatabase.DatabaseHandler,
                "select species_code, description_" + cStartData.LangSuffix + " || ' (' || description_latin || ')' " +
                "from species order by 2");
            art.Location = new Point(140, ntop);
            art.Width = 200;
            this.Controls.Add(art);

            ntop += 30;
            cJTLabel label3 = new cJTLabel();
            label3.Location = new Point(10, ntop);
            label3.Width = 130;
            label3.Text = "Antall:";
            this.Controls.Add(label3);
            antall = new cJTTextEdit();
            antall.Location = new Point(140, ntop);
            antall.Width = 200;
            this.Controls.Add(antall);

            ntop += 30;
            cJTLabel label5 = new cJTLabel();
            label5.Location = new Point(10, ntop);
            label5.Width = 130;
            label5.Text = "Merknad";
            this.Controls.Add(label5);
            tredesc = new cJTMemoEdit();
            tredesc.Location = new Point(140, ntop);
            tredesc.Width = 340;
            tredesc.Height = 60;
            this.Controls.Add(tredesc);

            // The step is 90 rather than 30 because the note box above is 60 px tall.
            ntop += 90;
            SimpleButton btn_ok = new SimpleButton();
            btn_ok.Location = new Point(100, ntop);
            btn_ok.Text = cJTApplicationText.GetUserMessage("BtnOK");
            btn_ok.Size = new Size(60, 30);
            btn_ok.Parent = this;
            // The click handler closes the dialog with OK only when validation and the insert
            // succeeded.
            btn_ok.DialogResult = DialogResult.None;
            btn_ok.Click += new EventHandler(btn_ok_Click);
            this.Controls.Add(btn_ok);

            SimpleButton btn_cancel = new SimpleButton();
            btn_cancel.Location = new Point(380, ntop);
            btn_cancel.Text = cJTApplicationText.GetUserMessage("BTNCancel");
            btn_cancel.Size = new Size(60, 30);
            btn_cancel.Parent = this;
            btn_cancel.DialogResult = DialogResult.Cancel;
            this.Controls.Add(btn_cancel);
            
            this.Size = new Size(540, 360);
            this.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Checks the species and the count, creates the tree row, and then its attribute rows. The
        /// dialog closes with OK only after all of these steps have run.
        /// </summary>
        private void btn_ok_Click(object sender, EventArgs e)
        {
            // The tree type and the note are optional; an empty type is passed to the insert as
            // whatever EditValue holds.
            if (art.EditValue != null && art.EditValue.ToString().Length > 0 &&
                antall.EditValue != null && antall.EditValue.ToString().Length > 0)
            {
                if (uteanlid.Length > 0)
                {
                    // The id is taken before the insert so that the same value ties together the
                    // utstyr row and its attribute rows.
                    int newid = HelpClasses.NextSequenceId("objid_seq");
                    // Reads the parent's proland_code; quotes are doubled before it is placed in
                    // the insert.
                    string proland_code = HelpClasses.GetDBText("select proland_code from proland where objectid = " + uteanlid).ToString();

                    // Category values 'TRE', 'UTEOBJ' and '270' are fixed, and sysdate stamps the
                    // creation date. The three ? marks take the type, the count and the note, in
                    // that order.
                    string s_stat =
                        @"insert into utstyr (proland_code, parent_objid, objid, utstyr_k, kategori, objgrp_code, 
                        objgrp_type, antall, merk, opprettet_av, opprettet_dato) 
                        values ('" + proland_code.Replace("'", "''") + "', " + uteanlid + ", " + newid.ToString() + @", 'TRE', 'UTEOBJ', '270', 
                        ?, ?, ?, '" + (cStartData.JTUser ?? "").Replace("'", "''") + "', sysdate)";
                    ActiveDatabase.DatabaseHandler.NewInsertCommand(s_stat);
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "objgrp_type", "varchar2", 30, tretype.EditValue);
                    // The count is sent as a double without being parsed first.
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "antall", "double", 0, antall.EditValue);
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "merk", "varchar2", 4000, 
                        tredesc.EditValue != null && tredesc.EditValue.ToString().Length > 0 ? tredesc.EditValue : DBNull.Value);

                    // Receives the affected row count by reference; it is not read afterwards.
                    int retval = -1;
                    string retur = ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref retval);
                    // The attribute steps are skipped after a failed insert, as the objid was
                    // not stored.
                    if (retur != "OK")
                    {
                        MessageBox.Show(retur);
                        return;
                    }
                    
                    // Copies one row for each attribute defined for UTEOBJ/TRE, keeping tek_nr and
                    // sortering, all keyed to the new id.
                    HelpClasses.RunInsertCommand(@"insert into t137uts_tekn (objid, tek_nr, sortering) (select " + newid.ToString() +
                        @", tek_nr, sortering from t136tekn_type where kategori = 'UTEOBJ' and utstyr_k = 'TRE')");
                    // Writes the species code into attribute 1, with quotes doubled. If no row
                    // with tek_nr 1 was copied, the update changes nothing.
                    HelpClasses.RunUpdateCommand("update t137uts_tekn set tekn_verdi = '" + art.EditValue.ToString().Replace("'", "''") +
                        "' where objid = " + newid.ToString() + " and tek_nr = 1");
                    this.DialogResult = DialogResult.OK;
                }
            }
            else
            {
                MessageBox.Show(cJTApplicationText.GetUserMessage("MISSINGDATA"));
            }
        }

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
            this.components = new System.ComponentModel.Container();
            // 
            // AddNewTree
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "AddNewTree";
        }
        #endregion
    }
}
