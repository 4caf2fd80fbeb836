/*
 * Shows an invoice list grid as one home item, under a header that carries the user query's name.
 * The constructor stores the connection, panel type and query, builds the header and panel, and
 * turns the list kind into a filter string and a log flag. These two values are kept in fields so
 * that UpdatePanel can reload the grid with the same filter. A "Get" event from the grid becomes a
 * node that is passed on through cJTEvent, and a "Save" command is forwarded to the grid.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.Data;
using RentalModule.View;

using FDVSQL;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix
{
    public partial class InvoiceListHomePanel : cJTHomeItem
    {
        public event EventHandler homeitemclick;
        private RentalModule.View.InvoiceList InvoiceListGrid;
        private string whereClause;
        private bool showInvoicesInLog;

        public InvoiceListHomePanel(DatabaseHandler conn, cUserQuery qry, string s_type, string typeofList, string typeOfInvoice)
        {
            activeconn = conn;
            s_paneltype = s_type;
            usr_qry = qry;
            CreateInvoiceListPanel(typeofList, typeOfInvoice);
        }

        /// <summary>
        /// Header with the query's name over the invoice list. typeofList picks the invoices:
        /// "APPROVED" (the default of the setup) the approved ones not yet posted, "NOTAPPROVED"
        /// those still waiting, "REJECTED" the rejected ones, "LOG" the posted log; any other value
        /// lists every unposted invoice. typeOfInvoice is the setup's kind of list (INVOICELIST).
        /// </summary>
        private void CreateInvoiceListPanel(string typeofList, string typeOfInvoice)
        {
            this.homeitemheader = new cJTLabel();
            this.homeitemheader.AutoSizeMode = LabelAutoSizeMode.None;
            this.homeitemheader.Height = 40;
            this.homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
            this.homeitemheader.Text = " " + this.usr_qry.QueryName;

            this.homeitempanel = new cJTPanelControl();
            this.homeitempanel.Tag = usr_qry.ObjectID;

            // The log flag is set separately from the filter. For "LOG" the filter falls through
            // to null, so the grid gets no filter and a log flag of true.
            showInvoicesInLog = typeofList == "LOG";
            if (typeofList == "APPROVED")
                whereClause = "approved_flag <> 0";
            else if (typeofList == "NOTAPPROVED")
                whereClause = isyDBC.isyNvl("approved_flag", "0") + " = 0 and " + isyDBC.isyNvl("rejected_flag", "0") + " = 0";
            else if (typeofList == "REJECTED")
                whereClause = "rejected_flag <> 0";
            else
                whereClause = null;

            InvoiceListGrid = new RentalModule.View.InvoiceList(false);
            InvoiceListGrid.Dock = DockStyle.Fill;
            InvoiceListGrid.EventToMainWindow += new EventHandler(InvoiceListGrid_EventToMainWindow);
            this.homeitempanel.Controls.Add(InvoiceListGrid);
            // The first argument is null here and in UpdatePanel, so the first load and every
            // reload use the same three arguments.
            InvoiceListGrid.SetDataSource(null, whereClause, showInvoicesInLog);
        }

        private void InvoiceListGrid_EventToMainWindow(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException if the grid raises this event with EventArgs
            // that are not ISYEventArgs.
            ISYEventArgs isyEvent = (ISYEventArgs)e;
            if (isyEvent.EventType == "Get")
            {
                cNodeType nodeToShow = new cNodeType();
                // EventParameter becomes the node's object category and EventParameter2 its node
                // code. Event types other than "Get" are ignored.
                nodeToShow.ObjectCategory = isyEvent.EventParameter;
                nodeToShow.NodeCode = isyEvent.EventParameter2;
                cJTEvent evt = new cJTEvent();
                evt.PerformEvent("Get", nodeToShow);
            }
        }

        public override string PerformEvent(string s_event)
        {
            // Save runs only when the grid exists. "OK" is returned whether or not anything was
            // saved.
            if (s_event == "Save" && InvoiceListGrid != null)
            {
                InvoiceListGrid.Save();
            }
            return "OK";
        }

        public override void UpdatePanel(string s_event, string s_param, DatabaseHandler conn)
        {
            // Every update reloads the grid with the filter and log flag chosen at construction,
            // whatever s_event and s_param hold; conn is not used.
            InvoiceListGrid.SetDataSource(null, whereClause, showInvoicesInLog);
        }
    }
}
