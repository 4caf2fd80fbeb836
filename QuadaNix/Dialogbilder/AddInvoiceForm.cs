/*
 * Builds a dialog at run time that records one cost row in t135ressurser against a work order. The
 * wording of the labels depends on s_event: "RegInvoice" gives invoice wording, and any other
 * value gives description or planned-cost wording. When the node is of category "TILTAK", a job
 * lookup is added at the top and every row below it moves down 30 px. On OK, btn_ok_Click checks
 * the required fields and finds the work order id, either from a "J" node or from that lookup. It
 * computes the next ressnr and inserts the row with five bound parameters, and the dialog closes
 * with OK only when the insert returns "OK".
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
    public class AddInvoiceForm : XtraForm
    {
        /// <summary>
        /// Created only for "TILTAK" nodes and null otherwise, so btn_ok_Click checks it for null
        /// before reading it.
        /// </summary>
        cJTLookUpEdit arbordr;
        cJTLookUpEdit invtype;
        cJTTextEdit invnr;
        cJTDateEdit invdate;
        cJTTextEdit invamount;
        cJTMemoEdit invdesc;
        /// <summary>
        /// The node the dialog was opened for; it may be null. Its ObjectCategory decides whether
        /// the work order comes from the node itself ("J") or from the job lookup ("TILTAK").
        /// </summary>
        cNodeType jtnode;
        /// <summary>
        /// "RegInvoice" selects the invoice labels and "RegPlannedCost" selects the plain pris
        /// column. Any other value gets the non-invoice labels but still writes to basval_pris.
        /// </summary>
        string s_event;
        private System.ComponentModel.IContainer components;

        public AddInvoiceForm(cNodeType in_jtnode, string in_s_event)
        {
            s_event = in_s_event;
            jtnode = in_jtnode;

            InitializeComponent();
            this.Text = cStartData.JTAppMainName;
            this.Icon = cJTIconLists.getFormIcon();

            // Running top offset: 10, or 40 once the job lookup row is added. The rows below are
            // placed at fixed steps of 30 from it.
            int ntop = 10;

            if(jtnode != null && jtnode.ObjectCategory == "TILTAK")
            {

                cJTLabel label0 = new cJTLabel();
                label0.Location = new Point(10, ntop);
                label0.Width = 130;
                label0.Text = cJTApplicationText.GetUserMessage("MJob") + ":";
                this.Controls.Add(label0);

                // The node's NodeCode is placed straight into the filter. The selected value later
                // becomes the work order id used in the insert.
                arbordr = new cJTLookUpEdit(ActiveDatabase.DatabaseHandler,
                    "select objectid, navn from t24jobb_historikk where tiltak_id = " + jtnode.NodeCode + " order by 2");
                arbordr.Location = new Point(140, ntop);
                arbordr.Width = 200;
                this.Controls.Add(arbordr);
                ntop += 30;
            }

            cJTLabel label1 = new cJTLabel();
            label1.Location = new Point(10, ntop);
            label1.Width = 130;
            // The same four inputs serve both modes; only the label texts change. In the other
            // mode, for example, the number field is labelled as a description.
            if (s_event == "RegInvoice")
            {
                label1.Text = cJTApplicationText.GetUserMessage("INVNR") + ":";
            }
            else
            {
                label1.Text = cJTApplicationText.GetUserMessage("DESC") + ":";
            }
            this.Controls.Add(label1);
            invnr = new cJTTextEdit();
            invnr.Location = new Point(140, ntop);
            invnr.Width = 200;
            this.Controls.Add(invnr);

            cJTLabel label2 = new cJTLabel();
            label2.Location = new Point(10, ntop + 30);
            label2.Width = 130;
            if (s_event == "RegInvoice")
            {
                label2.Text = cJTApplicationText.GetUserMessage("INVDATE") + ":";
            }
            else
            {
                label2.Text = cJTApplicationText.GetUserMessage("DATO") + ":";
            }
            this.Controls.Add(label2);
            invdate = new cJTDateEdit();
            invdate.Location = new Point(140, ntop + 30);
            invdate.Width = 200;
            this.Controls.Add(invdate);

            cJTLabel label3 = new cJTLabel();
            label3.Location = new Point(10, ntop + 60);
            label3.Width = 130;

            if (s_event == "RegInvoice")
            {
                label3.Text = cJTApplicationText.GetUserMessage("INVAMOUNT") + ":";
            }
            else
            {
                label3.Text = cJTApplicationText.GetUserMessage("ESTCOST") + ":";
            }
            this.Controls.Add(label3);
            invamount = new cJTTextEdit();
            invamount.Location = new Point(140, ntop + 60);
            invamount.Width = 200;
            this.Controls.Add(invamount);

            cJTLabel label4 = new cJTLabel();
            label4.Location = new Point(10, ntop + 90);
            label4.Width = 130;
            label4.Text = cJTApplicationText.GetUserMessage("INVTYPE") + ":";
            this.Controls.Add(label4);
            invtype = new cJTLookUpEdit(ActiveDatabase.DatabaseHandler,
                "RESOURCE_TILTAKCOSTREGAS");
            invtype.Location = new Point(140, ntop + 90);
            invtype.Width = 200;
            this.Controls.Add(invtype);

            cJTLabel label5 = new cJTLabel();
            label5.Location = new Point(10, ntop + 120);
            label5.Width = 130;
            if (s_event == "RegInvoice")
            {
                label5.Text = cJTApplicationText.GetUserMessage("INVDESC") + ":";
            }
            else
            {
                label5.Text = cJTApplicationText.GetUserMessage("REPCOMMENT") + ":";
            }
            this.Controls.Add(label5);
            invdesc = new cJTMemoEdit();
            // The memo sits 20 px below its label (ntop + 140 against ntop + 120), unlike the
            // other rows, which share their label's top.
            invdesc.Location = new Point(140, ntop + 140);
            invdesc.Width = 340;
            invdesc.Height = 60;
            this.Controls.Add(invdesc);

            SimpleButton ok = new SimpleButton();
            // With the job row present, ntop is 40 and the buttons sit at y = 260, inside the 390
            // px form height.
            ok.Location = new Point(100, ntop + 220);
            ok.Text = cJTApplicationText.GetUserMessage("BtnOK");
            ok.Size = new Size(60, 30);
            ok.Parent = this;
            // OK has no DialogResult of its own, so the form stays open until the handler sets one
            // after a successful insert.
            ok.Click += new EventHandler(btn_ok_Click);
            this.Controls.Add(ok);

            SimpleButton cancel = new SimpleButton();
            cancel.Location = new Point(380, ntop + 220);
            cancel.Text = cJTApplicationText.GetUserMessage("BTNCancel");
            cancel.Size = new Size(60, 30);
            cancel.Parent = this;
            // Cancel closes the dialog through its DialogResult alone; no handler runs.
            cancel.DialogResult = DialogResult.Cancel;
            this.Controls.Add(cancel);

            this.Size = new Size(540, 390);
            this.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Validates the input, finds the work order, inserts the cost row, and closes with OK. On
        /// a validation failure or an insert failure it shows a message and leaves the form open.
        /// </summary>
        private void btn_ok_Click(object sender, EventArgs e)
        {
            // Only non-empty text is required, for the number, date and amount. The amount is not
            // parsed here, and the type and the note may be left empty.
            if (invnr.EditValue != null && invnr.EditValue.ToString().Length > 0

                && invdate.EditValue != null && invdate.EditValue.ToString().Length > 0

                && invamount.EditValue != null && invamount.EditValue.ToString().Length > 0
                )
            {
                string arborder = "";
                // A node of category "J" takes precedence over the lookup. If neither one gives an
                // id, arborder stays "" and the work order message is shown.
                if (jtnode != null && jtnode.ObjectCategory == "J")
                {
                    arborder = jtnode.NodeCode;
                }
                else if (arbordr != null && arbordr.EditValue != null && arbordr.EditValue.ToString().Length > 0)
                {
                    arborder = arbordr.EditValue.ToString();
                }

                if (arborder.Length > 0)
                {
                    // The cost column is "basval_pris" by default and plain "pris" for
                    // "RegPlannedCost".
                    string datafield = "basval_";

                    if (s_event == "RegPlannedCost")
                    { 
                        datafield = "";
                    }

                    int inext = HelpClasses.GetDBInt("select max(ressnr) from t135ressurser where objectid = " + arborder) + 1;

                    // Only the order id, the line number and the user name are written inline, and
                    // quotes in the user name are doubled. restype 'D' and status 'U' are fixed.
                    // The five ? marks are filled by the next five parameter calls.
                    string sqlstatement = "insert into t135ressurser (objectid, ressnr, restype, kost_type, kode, dato, " + datafield + "pris, merknad, reg_av, status) values (" + arborder + ", " + inext.ToString() + ", 'D', ?, ?, ?, ?, ?, '" + (cStartData.JTUser ?? "").Replace("'", "''") + "', 'U')";

                    ActiveDatabase.DatabaseHandler.NewInsertCommand(sqlstatement);
                    // The parameters are added in the same order as the ? marks: kost_type, kode,
                    // dato, pris, merknad.
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "kost_type", "varchar2", 10, invtype.EditValue);
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "kode", "varchar2", 255, invnr.EditValue);
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "dato", "date", 70, invdate.EditValue);
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "basval_pris", "double", 0, invamount.EditValue);
                    // An empty note is stored as DBNull rather than as an empty string.
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "merknad", "varchar2", 2000, invdesc.EditValue != null && invdesc.EditValue.ToString().Length > 0 ? 
                        invdesc.EditValue : DBNull.Value);

                    // Receives the affected row count by reference; it is not read afterwards.
                    int numrows = -1;
                    string retval = ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref numrows);
                    // Any return text other than "OK" is shown to the user as is, and the dialog
                    // stays open so the input can be corrected.
                    if(retval != "OK")
                    {
                        MessageBox.Show(retval);
                        return;
                    }

                    DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show(cJTApplicationText.GetUserMessage("WORKORDERFORINVOICE"));
                }
            }
            else
            {
                MessageBox.Show(cJTApplicationText.GetUserMessage("MISSINGDATA"));
            }
        }


        /// <summary>
        /// Disposes the container created in InitializeComponent and then the form itself.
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
        /// Sets a placeholder Text, which the constructor overwrites with the application name
        /// right after this call.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "AddArticleForm";
        }
    }
}
