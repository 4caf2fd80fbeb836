/*
 * Builds and shows an invoice overview report. Initialize shows a wait form while GetData runs,
 * then passes the resulting rows to a modal InvoiceOverviewForm. GetData turns the report criteria
 * into a SQL where clause for year, then period, then an optional batch id. It fetches lease
 * invoices with that clause and then filters them in memory, first by contract fields and then by
 * cost-item fields. Each invoice that passes becomes one report row per property, additional and
 * deduction cost item, and every row repeats the invoice's batch, contract, customer and period
 * data. Each step reads the criteria again through a new cReportParams.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CommonLibraries.DatabaseManager;
using FDVLib;
using ZenriVel.DatabaseHandlers;
using ZenriVel.Model.Contracts;
using ZenriVel.Model.Invoices;
using FDVSQL;
using RaldaFen;

namespace ElneRel
{
    public class InvoiceOverviewController
    {
        /// <summary>
        /// The wait form is shown and refreshed before the blocking query so that it paints at
        /// once. It is closed on both the failure path and the success path. On failure the
        /// exception is rethrown, so no list is shown.
        /// </summary>
        public void Initialize(DatabaseHandler activeConn, ArrayList criterias, string reportWorkName, string reportHeader)
        {
            JTWaitForm jTWaitForm = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGREPORT"));
            List<InvoiceItemForReport> invoiceItems = new List<InvoiceItemForReport>();
            jTWaitForm.Show();
            jTWaitForm.Refresh();
            try
            {
                invoiceItems = GetData(criterias, activeConn);
            }
            catch (Exception ex)
            {                 
                jTWaitForm.Close();
                throw ex;
            }
            jTWaitForm.Close();
            ShowList(invoiceItems);
        }

        /// <summary>
        /// The clause starts empty and always gets the year filter first. By the time the batch id
        /// is checked the clause is therefore never empty, and the batch test is joined with "and".
        /// For example, batch id A'1 becomes batch_id = 'A''1' at the end of the clause.
        /// </summary>
        string GetWhereClauseForInvoices(ArrayList criterias)
        {
            string whereClause = string.Empty;
            cReportParams reppar = new cReportParams(criterias, null);

            string batchId = reppar.BatchId;

            whereClause = CheckYearParameter(whereClause, reppar);

            whereClause = CheckPeriodParameter(whereClause, reppar);                   

            if(!string.IsNullOrEmpty(batchId))
            {
                // Single quotes are doubled so that the batch id stays inside its SQL string
                // literal.
                string escapedBatchId = batchId.Replace("'", "''");
                if(string.IsNullOrEmpty(whereClause))
                {
                    whereClause = "where batch_id = '" + escapedBatchId + "'";
                }
                else
                {
                    whereClause = whereClause + " and batch_id = '" + escapedBatchId + "'";
                }
            }

            return whereClause;
        }

        /// <summary>
        /// Type F invoices are bounded by their year column, and types E and K by the expression
        /// that isyDBC.isyYearToInt builds from date_due. Both bounds are inclusive: with AarFra
        /// 2020 and AarTil 2021, an F invoice of year 2021 and a K invoice due in 2020 are both
        /// kept. AarFra and AarTil are concatenated as they are, so they must render as numbers.
        /// </summary>
        private string CheckYearParameter(string whereClause, cReportParams reppar)
        {
            string yearFilter = " ((inv_type = 'F' and  year >= " + reppar.AarFra + ") or ((inv_type = 'E' " + " or inv_type='K') " + "and " + FDVLib.isyDBC.isyYearToInt("date_due") + " >= " + reppar.AarFra + ")) " +
                                "and ((inv_type = 'F' and  year <= " + reppar.AarTil + ") or ((inv_type = 'E' or inv_type='K') and " + FDVLib.isyDBC.isyYearToInt("date_due") + " <= " + reppar.AarTil + "))";

            if (string.IsNullOrEmpty(whereClause))
            {
                whereClause = "where " + yearFilter;
            }
            else
            {
                whereClause = whereClause + " and " + yearFilter;
            }

            return whereClause;
        }

        /// <summary>
        /// Has the same shape as the year filter, comparing period or the month expression of
        /// date_due against MndFra and MndTil. The month bounds apply separately from the year
        /// bounds. With years 2020 to 2021 and months 3 to 5, only months 3 to 5 of each year
        /// match.
        /// </summary>
        private string CheckPeriodParameter(string whereClause, cReportParams reppar)
        {
                string periodFilter = " ((inv_type = 'F' and  period >= " + reppar.MndFra + ") or ((inv_type = 'E' or inv_type='K') and " + FDVLib.isyDBC.isyMonthToInt("date_due") + " >= " + reppar.MndFra + ")) " +
                                      "and ((inv_type = 'F' and  period <= " + reppar.MndTil + ") or ((inv_type = 'E' or inv_type='K') and " + FDVLib.isyDBC.isyMonthToInt("date_due") + " <= " + reppar.MndTil + "))";

            if (string.IsNullOrEmpty(whereClause))
                {
                    whereClause = "where " + periodFilter;
                }
                else
                {
                    whereClause = whereClause + " and " + periodFilter;
                }

            return whereClause;
        }

        /// <summary>
        /// The database query narrows only by year, period and batch. The contract and cost
        /// criteria are applied afterwards to the loaded objects.
        /// </summary>
        public List<InvoiceItemForReport> GetData(ArrayList criterias, DatabaseHandler activeConn)
        {
            List<LeaseInvoice> leaseInvoices = InvoiceDatabaseHandler.FetchAllLeaseLogInvoices(GetWhereClauseForInvoices(criterias));
            return FilterInvoiceItemForReport(leaseInvoices, criterias);
        }

        /// <summary>
        /// Invoices keep the order in which they were fetched. Each invoice that passes the
        /// contract filter contributes either all of its cost rows or none of them.
        /// </summary>
        private List<InvoiceItemForReport> FilterInvoiceItemForReport(List<LeaseInvoice> invoiceItems, ArrayList criterias)
        {
            List<InvoiceItemForReport> newInvoiceObjects = new List<InvoiceItemForReport>();
            cReportParams reppar = new cReportParams(criterias, null);

            foreach (LeaseInvoice invoiceItem in invoiceItems)
            {                                                
                if (IsInvoiceMeetingContractFilterConditions(criterias, invoiceItem))
                {
                    AddCostItemsMeetingFilterConditions(invoiceItem, criterias, newInvoiceObjects);
                }
            }
            return newInvoiceObjects;
        }

        private void HandleInvoiceCostItemsWithoutYearAndPeriodSet(List<LeaseInvoice> invoiceItems)
        {
            foreach (LeaseInvoice invoiceItem in invoiceItems)
            {
                if (invoiceItem.InvoicingYear == 0)
                {
                    invoiceItem.InvoicingYear = invoiceItem.DueDate.Year;
                }
                if (invoiceItem.InvoicingPeriod == 0)
                {
                    invoiceItem.InvoicingPeriod = invoiceItem.DueDate.Month;
                }
            }
        }

        /// <summary>
        /// Contract type, case worker and billing type each restrict the result only when that
        /// criterion is non-empty, and the value must then match exactly with case-sensitive string
        /// equality. An invoice with no LeaseContract passes whatever these criteria are. All three
        /// checks run even after one has failed, and the result is false if any of them fails.
        /// </summary>
        private bool IsInvoiceMeetingContractFilterConditions(ArrayList criterias, LeaseInvoice invoiceItem)
        {
            bool isMeetingFilterConditions = true;
            cReportParams reppar = new cReportParams(criterias, null);
            string billingType = reppar.BillingType;
            string caseWorker = reppar.CaseWorker;
            string contractType = reppar.ContractType;
            if (invoiceItem.LeaseContract != null)
            {
                if (!String.IsNullOrEmpty(contractType))
                {
                    if (invoiceItem.LeaseContract.ContractType != contractType)
                    {
                        isMeetingFilterConditions = false;
                    }
                }

                if (!String.IsNullOrEmpty(caseWorker))
                {
                    if (invoiceItem.LeaseContract.CaseWorker != caseWorker)
                    {
                        isMeetingFilterConditions = false;
                    }
                }
                if (!String.IsNullOrEmpty(billingType))
                {
                    if (invoiceItem.LeaseContract.BillingType != billingType)
                    {
                        isMeetingFilterConditions = false;
                    }
                }
            }
            return isMeetingFilterConditions;
        }


        /// <summary>
        /// A row is built for every cost item of the invoice. The rows are added to
        /// newInvoiceObjects only if at least one item meets the cost criteria, and once one item
        /// has matched, later items are not tested. For example, two property items and one
        /// deduction where only the deduction matches give all three rows. An invoice with no cost
        /// items adds nothing. Rows are ordered as property, then additional, then deduction items.
        /// </summary>
        private void AddCostItemsMeetingFilterConditions(LeaseInvoice invoiceItem, ArrayList criterias, List<InvoiceItemForReport> newInvoiceObjects)
        {
            List<InvoiceItemForReport> newCostObjects = new List<InvoiceItemForReport>();
            cReportParams reppar = new cReportParams(criterias, null);
            bool isMeeting = false;
            string costCategory = reppar.CostCategory;
            string costArticle = reppar.CostArticle;
            string projectCode = reppar.ProjectCode;
            string costAccount = reppar.CostAccount;
            string costCenter = reppar.CostCenter;
            string organisation = reppar.CostOrg;
            string costService = reppar.CostService;
            if (invoiceItem.InvoicePropertyCostItems != null)
            {
                foreach (InvoicePropertyCostItem propertyItem in invoiceItem.InvoicePropertyCostItems)
                {
                    if(!isMeeting)
                    {
                        isMeeting = propertyItem.IsCostItemMeetingFilterConditions(costArticle, costCategory, projectCode, costAccount, costCenter, costService, organisation);
                    }
                    newCostObjects.Add(AddPropertyObjectForInvoice(invoiceItem, propertyItem));
                }
            }
            if (invoiceItem.InvoiceAdditionalCostItems != null)
            {
                foreach (InvoiceAdditionalCostItem costItem in invoiceItem.InvoiceAdditionalCostItems)
                {
                    if (!isMeeting)
                    {
                        isMeeting = costItem.IsCostItemMeetingFilterConditions(costArticle, costCategory, projectCode, costAccount, costCenter, costService, organisation);
                    }
                    newCostObjects.Add(AddAddItionalCostsForInvoice(invoiceItem, costItem));
                }
            }
            if (invoiceItem.InvoiceDeductionItems != null)
            {
                foreach (InvoiceDeductionItem costItem in invoiceItem.InvoiceDeductionItems)
                {
                    if (!isMeeting)
                    {
                        isMeeting = costItem.IsCostItemMeetingFilterConditions(costArticle, costCategory, projectCode, costAccount, costCenter, costService, organisation);
                    }
                    newCostObjects.Add(AddDeductionCostsForInvoice(invoiceItem, costItem));
                }
            }
            if(isMeeting)
            {
                newInvoiceObjects.AddRange(newCostObjects);
            }
        }

        /// <summary>
        /// Property rows carry the rent object code and the address but no Text.
        /// </summary>
        private InvoiceItemForReport AddPropertyObjectForInvoice(LeaseInvoice leaseInvoice, InvoicePropertyCostItem propertyItem)
        {
            InvoiceItemForReport invoiceItemForReport = new InvoiceItemForReport();
            SetGeneralInformationOfInvoice(invoiceItemForReport, leaseInvoice);
            invoiceItemForReport.CostObjectType = "Leieobjekt";
            invoiceItemForReport.ObjectDescription = propertyItem.RentObjectCode;
            invoiceItemForReport.ObjectCost = propertyItem.CostForPeriod;
            invoiceItemForReport.Address = propertyItem.Address;
            return invoiceItemForReport;
        }

        /// <summary>
        /// Additional-cost rows carry both descriptions but no address. The deduction builder below
        /// follows the same pattern with its own type label.
        /// </summary>
        private InvoiceItemForReport AddAddItionalCostsForInvoice(LeaseInvoice leaseInvoice, InvoiceAdditionalCostItem costItem)
        {
            InvoiceItemForReport invoiceItemForReport = new InvoiceItemForReport();
            SetGeneralInformationOfInvoice(invoiceItemForReport, leaseInvoice);
            invoiceItemForReport.CostObjectType = "Tillegg";
            invoiceItemForReport.Text = costItem.CostItemDescription;
            invoiceItemForReport.ObjectDescription = costItem.CostItemDetailDescription;
            invoiceItemForReport.ObjectCost = costItem.CostForPeriod;
            return invoiceItemForReport;
        }

        private InvoiceItemForReport AddDeductionCostsForInvoice(LeaseInvoice leaseInvoice, InvoiceDeductionItem costItem)
        {
            InvoiceItemForReport invoiceItemForReport = new InvoiceItemForReport();
            SetGeneralInformationOfInvoice(invoiceItemForReport, leaseInvoice);
            invoiceItemForReport.CostObjectType = "Fradrag";
            invoiceItemForReport.Text = costItem.CostItemDescription;
            invoiceItemForReport.ObjectDescription = costItem.CostItemDetailDescription;
            invoiceItemForReport.ObjectCost = costItem.CostForPeriod;
            return invoiceItemForReport;
        }

        /// <summary>
        /// Sets the fields shared by every row of one invoice. ContractId is null when the invoice
        /// has no contract.
        /// </summary>
        private void SetGeneralInformationOfInvoice(InvoiceItemForReport invoiceItemForReport, LeaseInvoice leaseInvoice)
        {
            invoiceItemForReport.BatchId = leaseInvoice.BatchNumber.ToString();
            invoiceItemForReport.ContractId = leaseInvoice.LeaseContract?.LeaseIdent;
            invoiceItemForReport.CustomerNumber = GetCustomerNumberFromCustomerId(leaseInvoice);
            invoiceItemForReport.CustomerName = GetCustomerNameFromCustomerId(leaseInvoice);
            invoiceItemForReport.InvoicePeriod = GetInvoicePeriod(leaseInvoice);
            invoiceItemForReport.BatchRunDate = leaseInvoice.BatchRunDate;
            invoiceItemForReport.InvoiceID = leaseInvoice.InvoiceID.ToString();
            invoiceItemForReport.InvoiceType = leaseInvoice.InvoiceType;
        }

        /// <summary>
        /// Returns an empty string unless both dates are set, meaning neither is DateTime.MinValue.
        /// When both are set, each is formatted with the current culture's short date pattern and
        /// they are joined as "from - to".
        /// </summary>
        private static string GetInvoicePeriod(LeaseInvoice invoice)
        {
            string invoicePeriod = string.Empty;
            if (invoice.InvoiceDateFrom != DateTime.MinValue)
            {
                if (invoice.InvoiceDateTo != DateTime.MinValue)
                {
                    invoicePeriod = invoice.InvoiceDateFrom.ToString("d") + " - " + invoice.InvoiceDateTo.ToString("d");
                }
            }
            return invoicePeriod;
        }

        /// <summary>
        /// Returns the name only when the invoice has both a contract and a customer; otherwise it
        /// returns an empty string.
        /// </summary>
        private string GetCustomerNameFromCustomerId(LeaseInvoice leaseInvoice)
        {
            if (leaseInvoice.LeaseContract != null)
            {
                if (leaseInvoice.InvoiceCustomer != null)
                {
                    return leaseInvoice.InvoiceCustomer.Name;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Follows the same rule as the name: the customer number is returned only when both a
        /// contract and a customer are present.
        /// </summary>
        private string GetCustomerNumberFromCustomerId(LeaseInvoice leaseInvoice)
        {
            if (leaseInvoice.LeaseContract != null)
            {
                if (leaseInvoice.InvoiceCustomer != null)
                {
                    return leaseInvoice.InvoiceCustomer.CustomerNumber;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// ShowDialog is modal, so this call blocks the caller until the user closes the form. The
        /// rows are bound before the form appears.
        /// </summary>
        public void ShowList(List<InvoiceItemForReport> invoiceItems)
        {
            InvoiceOverviewForm invoiceOverviewForm = new InvoiceOverviewForm();
            invoiceOverviewForm.Initialize(invoiceItems);
            invoiceOverviewForm.Name = "Faktura kvitteringsrapport";
            invoiceOverviewForm.ShowDialog();
        }
    }
}
