/*
 * Builds lease-contract change-log reports. Each public method selects lease ids from the lealease
 * table, optionally narrowed by a where clause from the caller. It then walks those ids through
 * one reused LeaseContractHistory object, whose GetContractHistory call loads each lease's changes
 * for the date range and cost category. The list variants flatten every lease's changed items into
 * one list, while the formatted variants wrap each lease in a ContractForReport and keep only
 * those with changes. The readytoShow event is raised before each report is displayed. Only
 * ShowChangeLogListReport turns errors into a returned message; the other methods let exceptions
 * reach the caller.
 */
using FDVLib;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraReports.UI;
using ZenriVel.Model.Contracts;
using ZenriVel.Model.Contracts.ChangeLogItems;
using ZenriVel.Model.Reports;
using System.Data;
using ZenriVel.Reports;
using UserMessages;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraReports.Parameters;
using System;

namespace ZenriVel.Controllers
{
    public class ReportController
    {
        /// <summary>
        /// Raised with a fresh Object as sender and empty EventArgs once all data has been
        /// gathered, before the report is shown. Listeners therefore can't identify this controller
        /// from the sender. The event is null when nobody has subscribed, hence the null checks
        /// before each raise.
        /// </summary>
        public event EventHandler readytoShow;

        /// <summary>
        /// Returns "OK" on success, otherwise the database message or exception text. The dialog is
        /// shown inside the try, so failures while building or showing the report also come back
        /// through the return value instead of being thrown.
        /// </summary>
        public string ShowChangeLogListReport(string whereClauseForContracts, string fromDate, string toDate, string costCategory)
        {
            string result = "OK";
            try
            {
                string selectStr = "";
                // A null or empty clause selects every lease. Otherwise the clause text is
                // appended verbatim after where, so it must be valid SQL against lealease.
                if (whereClauseForContracts != null && whereClauseForContracts.Length > 0)
                {
                    selectStr = "Select lealease_id from lealease where " + whereClauseForContracts;
                }
                else
                {
                    selectStr = "Select lealease_id from lealease";
                }
                DataTable allContracts = HelpClasses.GetDataTable(selectStr);
                // GetDataTable signals failure through the static ResultMessage instead of
                // throwing, so this check is what stops a failed query. The DatabaseException is
                // caught below, and its DatabaseMessage becomes the return value.
                if (!HelpClasses.ResultMessage.Equals("OK"))
                    throw new DatabaseException(HelpClasses.ResultMessage);
                List<ChangedLeaseContractItemForReport> allItemsOfAllContracts = new List<ChangedLeaseContractItemForReport>();
                // One history object serves every lease. The three false flags set it up for this
                // plain list, unlike the flag combinations the other methods pass.
                LeaseContractHistory leaseContractHistory = new LeaseContractHistory(whereClauseForContracts, fromDate, toDate, false, false, false);

                foreach (DataRow row in allContracts.Rows)
                {
                    // Convert.ToInt32 throws on a DBNull id, and here that error ends up in the
                    // returned message.
                    int leaseId = Convert.ToInt32(row[0]);
                    leaseContractHistory.GetContractHistory(leaseId, fromDate, toDate, costCategory);
                    // Sorting is per lease only, and leases keep query row order. For example,
                    // lease A with changes at 10:00 and 12:00 and lease B with one at 11:00 give A
                    // 12:00, A 10:00, B 11:00. AddRange enumerates the ordered sequence at once,
                    // before the next GetContractHistory call reloads the history.
                    allItemsOfAllContracts.AddRange(leaseContractHistory.ChangedItemsForReport.OrderByDescending(changedItem => changedItem.TimeOfChange));
                }
                // If the query returned no rows, the event still fires and the report opens with
                // an empty list.
                if (readytoShow != null)
                {
                    readytoShow(new Object(), new EventArgs());
                }
                ChangeLogListReport changeLogReport = new ChangeLogListReport(allItemsOfAllContracts);
                changeLogReport.ShowDialog();
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Unlike the plain list report, this method neither checks HelpClasses.ResultMessage nor
        /// catches exceptions, so query or history errors propagate to the caller.
        /// </summary>
        public void ShowChangeLogFormattedReport(string whereClauseForContracts, string fromDate, string toDate, string costCategory, List<ReportParameter> repparams)
        {
            //// Hämta först en lista med alla leaseId för poster som matchar urvalet. Använd sedan denna lista för att hämta
            //// ändringshistoriken (från och med en nödvändig begynnelsetidpunkt och t o m rapportens slutdatum)  för varje leaseId
            //// ompa ihop till ett ContractForReport per lease  
            //// varje ContractForReport in i en lista och ange den som datakälla för rapporten   

            string selectStr = "";
            if (whereClauseForContracts != null && whereClauseForContracts.Length > 0)
            {
                selectStr = "Select lealease_id from lealease where " + whereClauseForContracts;
            }
            else
            {
                selectStr = "Select lealease_id from lealease";
            }
            DataTable allContracts = HelpClasses.GetDataTable(selectStr);
            List<ContractForReport> allContractsForReport = new List<ContractForReport>();
            // The first flag is true here, as in the landscape variant, whereas both formatted
            // list variants pass false for it.
            LeaseContractHistory leaseContractHistory = new LeaseContractHistory(whereClauseForContracts, fromDate, toDate, true, false, false);

            foreach (DataRow row in allContracts.Rows)
            {
                int leaseId = Convert.ToInt32(row[0]);
                
                leaseContractHistory.GetContractHistory(leaseId, fromDate, toDate, costCategory);

                // Built right after GetContractHistory, so it is created from this lease's history
                // before the shared object is loaded with the next lease.
                ContractForReport contractForReport = new ContractForReport(leaseContractHistory);
                // Leases without changes are dropped, so a selection with no changes produces a
                // report over an empty list.
                if (contractForReport.HasChanges)
                {
                    allContractsForReport.Add(contractForReport);
                }
            }

            // Raised before the report object is constructed, whereas the two formatted list
            // variants construct the report first and raise the event afterwards.
            if (readytoShow != null)
            {
                readytoShow(new Object(), new EventArgs());
            }
            ChangeLogFormatted changeLogReport = new ChangeLogFormatted(allContractsForReport, repparams);
            changeLogReport.ShowPreview();  
        }

        /// <summary>
        /// Follows the same flow as ShowChangeLogFormattedReport and differs only in the report
        /// class it opens.
        /// </summary>
        public void ShowChangeLogFormattedLandscapeReport(string whereClauseForContracts, string fromDate, string toDate, string costCategory, List<ReportParameter> repparams)
        {
            //// Hämta först en lista med alla leaseId för poster som matchar urvalet. Använd sedan denna lista för att hämta
            //// ändringshistoriken (från och med en nödvändig begynnelsetidpunkt och t o m rapportens slutdatum)  för varje leaseId
            //// ompa ihop till ett ContractForReport per lease  
            //// varje ContractForReport in i en lista och ange den som datakälla för rapporten   

            string selectStr = "";
            if (whereClauseForContracts != null && whereClauseForContracts.Length > 0)
            {
                selectStr = "Select lealease_id from lealease where " + whereClauseForContracts;
            }
            else
            {
                selectStr = "Select lealease_id from lealease";
            }
            DataTable allContracts = HelpClasses.GetDataTable(selectStr);
            List<ContractForReport> allContractsForReport = new List<ContractForReport>();
            LeaseContractHistory leaseContractHistory = new LeaseContractHistory(whereClauseForContracts, fromDate, toDate, true, false, false);

            foreach (DataRow row in allContracts.Rows)
            {
                int leaseId = Convert.ToInt32(row[0]);
                
                leaseContractHistory.GetContractHistory(leaseId, fromDate, toDate, costCategory);

                // contractForReport is necessary for explicit information about changes.
                // The number of ChangedItemsForReport in the history may be zero even if there
                // are voucher or invoicegroup changes associated to it.
                ContractForReport contractForReport = new ContractForReport(leaseContractHistory);
                if (contractForReport.HasChanges)
                {
                    allContractsForReport.Add(contractForReport);
                }
            }
            if (readytoShow != null)
            {
                readytoShow(new Object(), new EventArgs());
            }
            ChangeLogFormattedLandscape changeLogReport = new ChangeLogFormattedLandscape(allContractsForReport, repparams);
            changeLogReport.ShowPreview();  
        }

        /// <summary>
        /// Gathers items the same way as ShowChangeLogListReport, but without error handling and
        /// with the second history flag set. The result is shown as a preview that receives the
        /// caller's report parameters.
        /// </summary>
        public void ShowChangeLogFormattedListReport(string whereClauseForContracts, string fromDate, string toDate, string costCategory, List<ReportParameter> repparams) 
        {
            string selectStr = "";
            if (whereClauseForContracts != null && whereClauseForContracts.Length > 0)
            {
                selectStr = "Select lealease_id from lealease where " + whereClauseForContracts;
            }
            else
            {
                selectStr = "Select lealease_id from lealease";
            }
            DataTable allContracts = HelpClasses.GetDataTable(selectStr);
            List<ChangedLeaseContractItemForReport> allItemsOfAllContracts = new List<ChangedLeaseContractItemForReport>();
            LeaseContractHistory leaseContractHistory = new LeaseContractHistory(whereClauseForContracts, fromDate, toDate, false, true, false);

            foreach (DataRow row in allContracts.Rows)
            {
                int leaseId = Convert.ToInt32(row[0]);
                leaseContractHistory.GetContractHistory(leaseId, fromDate, toDate, costCategory);
                // As in the plain list, items are newest first within each lease only, and leases
                // follow query row order.
                allItemsOfAllContracts.AddRange(leaseContractHistory.ChangedItemsForReport.OrderByDescending(changedItem => changedItem.TimeOfChange));
            }
            ChangeLogFormattedList changeLogReport = new ChangeLogFormattedList(allItemsOfAllContracts, repparams);
            if (readytoShow != null)
            {
                readytoShow(new Object(), new EventArgs());
            }
            changeLogReport.ShowPreview();
        }

        /// <summary>
        /// Differs from ShowChangeLogFormattedListReport only in also setting the third history
        /// flag and opening the compact list report.
        /// </summary>
        public void ShowChangeLogFormattedCompactListReport(string whereClauseForContracts, string fromDate, string toDate, string costCategory, List<ReportParameter> repparams) 
        {
            string selectStr = "";
            if (whereClauseForContracts != null && whereClauseForContracts.Length > 0)
            {
                selectStr = "Select lealease_id from lealease where " + whereClauseForContracts;
            }
            else
            {
                selectStr = "Select lealease_id from lealease";
            }
            DataTable allContracts = HelpClasses.GetDataTable(selectStr);
            List<ChangedLeaseContractItemForReport> allItemsOfAllContracts = new List<ChangedLeaseContractItemForReport>();
            LeaseContractHistory leaseContractHistory = new LeaseContractHistory(whereClauseForContracts, fromDate, toDate, false, true, true);

            foreach (DataRow row in allContracts.Rows)
            {
                int leaseId = Convert.ToInt32(row[0]);
                leaseContractHistory.GetContractHistory(leaseId, fromDate, toDate, costCategory);
                allItemsOfAllContracts.AddRange(leaseContractHistory.ChangedItemsForReport.OrderByDescending(changedItem => changedItem.TimeOfChange));
            }
            ChangeLogFormattedCompactList changeLogReport = new ChangeLogFormattedCompactList(allItemsOfAllContracts, repparams);
            if (readytoShow != null)
            {
                readytoShow(new Object(), new EventArgs());
            }
            // Called after the event, so listeners run before the preview is shown.
            changeLogReport.ShowPreview();
        }

    }
}
