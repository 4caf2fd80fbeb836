/*
 * Records the outcome of invoice generation for one lease contract and year as rows in the
 * invoiceresult table, one row per period message. InvoiceMessageForPeriod carries a period's
 * generation result: status text, amounts and the ids of saved invoices.
 * InsertResultMessagesForContract loads the contract's existing invoiceresult rows. It overwrites
 * the row that matches each message's first month and lease status, or adds a row when none
 * matches. It then hands the whole table to the HelpClasses update and insert helpers in one pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using FDVLib;

namespace Invoicing
{
    public class InvoiceKeyData
    {
        public int InvoiceId { get; set; }
        public int LealeaseId { get; set; }
        public int CustomerId { get; set; }
        public DateTime? DueDate { get; set; }
    }

    public class InvoiceDetailKeyData
    {
        public string InvoiceId { get; set; }
        public string InvoiceDetailId { get; set; }
        public string DetId { get; set; }
        public string DetType { get; set; }
        public DateTime? DueDate { get; set; }
    }


    public class InvoiceMessageForPeriod
    {
        public int LealeaseId { get; set; }
        public string LeaseIdent { get; set; }
        public string LeaseDescription { get; set; }
        public string LeaseStatus { get; set; }
        public string EcoOrgCode { get; set; }
        public int Period { get; set; }
        public int Year{ get; set; }
        public string Message { get; set; }
        public string ExtraMessage { get; set; }
        public bool SuppressMessage { get; set; }
        public List<InvoiceKeyData> SavedInvoiceIds { get; set; }
        public bool Generated { get; set; }
        public bool ExtraGenerated { get; set; }
        public double Amount { get; set; }
        public double ExtraAmount { get; set; }
        public DateTime PeriodFromDate { get; set; }
        public DateTime PeriodToDate { get; set; }
        public string PeriodType { get; set; }
        
        public string TimeStamp { get; set; }


        /// <summary>
        /// Read once through cStartData.GetJTParameter when the type is first initialised, not on
        /// each access.
        /// </summary>
        public static string ClosedContractStatus = cStartData.GetJTParameter("ClosedContractStatus");

        /// <summary>
        /// Joins the invoice ids with ", " by prefixing every id with the separator and then
        /// cutting the first two characters. For ids 12 and 7 it builds ", 12, 7" and returns "12,
        /// 7". An empty list returns "". The only caller here checks for null before calling.
        /// </summary>
        private static string ListToString(List<InvoiceKeyData> listOfStrings)
        {
            string retVal = "";
            foreach (InvoiceKeyData s in listOfStrings)
            {
                retVal = retVal + ", " + s.InvoiceId.ToString();
            }
            if (retVal.Length > 2)
            {
                return retVal.Substring(2);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Upserts one invoiceresult row per message for the given contract and year, using an
        /// in-memory DataTable loaded by a single query. Rows are matched on the period's start
        /// month and lease status, not on the full date. Two messages with the same month and
        /// status therefore end up in one row, and the later message's values win. starttime is the
        /// moment the run began and feeds the timeused column.
        /// </summary>
        public static void InsertResultMessagesForContract(int lealeaseId, int year, List<InvoiceMessageForPeriod> messages, DateTime starttime)
        {
            DataTable dt = HelpClasses.GetDataTable("select * from invoiceresult where lealease_id = " + lealeaseId.ToString() +
                " and year = " + year.ToString() + " order by period_from_date");
            // Names the table the same as the table name passed to UpdateTable and InsertIntoTable
            // below.
            dt.TableName = "invoiceresult";
            foreach (InvoiceMessageForPeriod m in messages)
            {
                // Select also sees rows added earlier in this loop, so a new row created for one
                // message can be reused by a later message with the same month and status.
                DataRow[] rows = dt.Select("first_month_in_period=" + m.PeriodFromDate.Month.ToString() + " and lea_status = '" + m.LeaseStatus + "'");
                DataRow row = null;
                
                if (rows.Length != 0)
                {
                    row = rows[0];
                }

                if (row == null)
                {
                    row = dt.NewRow();
                    dt.Rows.Add(row); 
                }
            
                row["lealease_id"] = m.LealeaseId;
                row["lease_ident"] = m.LeaseIdent;
                row["lea_status"] = m.LeaseStatus;
                row["ecoorg_code"] = m.EcoOrgCode;
                row["description"] = m.LeaseDescription;
                // When no ids were saved, invoice_ids is left alone: a reused row keeps its old
                // value, and a new row keeps the column's default.
                if (m.SavedInvoiceIds != null)
                {
                    row["invoice_ids"] = InvoiceMessageForPeriod.ListToString(m.SavedInvoiceIds);
                }
                row["usermessage"] = m.Generated ? "Generert" : "Ikke generert"; ;
                row["message"] = m.Message;
                row["amount"] = m.Amount;

                row["extrausermessage"] = m.ExtraGenerated ? "Generert" : "Ikke generert"; ;
                row["extraamount"] = m.ExtraAmount;
                row["extramessage"] = m.ExtraMessage;


                row["period_from_date"] = m.PeriodFromDate;
                row["period_to_date"] = m.PeriodToDate;
                row["first_month_in_period"] = m.PeriodFromDate.Month;
                row["year"] = year;
                
                row["timestamp"] = m.TimeStamp;

                // Generated periods are "OK". Failed periods are a "Warning" when the message is
                // suppressed and an "Error" otherwise.
                if (!m.Generated)
                {
                    if (m.SuppressMessage)
                    {
                        row["message_category"] = "Warning";
                    }
                    else
                    {
                        row["message_category"] = "Error";
                    }
                }
                else
                {
                    row["message_category"] = "OK";
                }

                // Milliseconds elapsed since starttime at the moment this row is filled. The value
                // grows across the loop, so each row records the time used up to that point, not
                // just for its own period.
                row["timeused"] = (int)(DateTime.Now - starttime).TotalMilliseconds;


                // Written for reused rows as well, so created_by and created_date reflect the
                // latest run rather than the first insert.
                row["created_by"] = cStartData.JTUser;
                row["created_date"] = DateTime.Now;
            }

            // Wraps the table in a DataSet because both HelpClasses helpers take a DataSet and a
            // table name.
            DataSet ds = new DataSet { Tables = { dt } };

            HelpClasses.UpdateTable(ds, "invoiceresult");
            HelpClasses.InsertIntoTable(ds, "invoiceresult");
        }
    }
}
