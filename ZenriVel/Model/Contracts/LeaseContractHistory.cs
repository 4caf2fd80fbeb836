/*
 * Builds a change history for lease contracts by replaying logged snapshots of a contract, its
 * rental objects, additional costs and deductions. It emits one ChangedLeaseContractItem for each
 * field that differs between neighbouring snapshots, plus rows for first entries, deletions and,
 * optionally, credit notes. Each entry point first starts ChangedItems afresh and fetches the
 * contract through LeaseContractHandler. It then runs the contract, rental-object, additional-cost
 * and deduction passes in that order, and the report variants pass the collected rows through
 * CheckChangedItemsAgainstCriterias into ChangedItemsForReport. Every pass only appends to the
 * shared ChangedItems list, so the list must exist before the passes run. The flags set by the
 * filtering constructor decide whether first-entry rows appear, which account form is shown and
 * whether credit notes are added.
 */
using ZenriVel.DatabaseHandlers;
using ZenriVel.ExtensionMethods;
using ZenriVel.Mappings;
using RaldaFen.Mappings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenriVel.Model.Contracts
{
    /// <summary>
    /// Holds the flags, the working list of changes and the report rows for one history run; an
    /// instance can be reused because each history entry point starts ChangedItems afresh before
    /// filling it.
    /// </summary>
    public class LeaseContractHistory
    {
        /// <summary>
        /// When true, the first snapshot in each log produces no 'created' or 'added' row, so only
        /// field differences and deletions appear. Only the filtering constructor sets it; other
        /// instances keep false.
        /// </summary>
        private bool UseFormattedReport;
        /// <summary>
        /// Chooses what goes into CurrentAccount: CostAccount when true, CostAccountText when
        /// false. The filtering constructor sets it to the same value as the static
        /// ChangedLeaseContractItemForReport.CompactReport.
        /// </summary>
        private bool CompactReport;
        /// <summary>
        /// Read only by the single-contract GetContractHistory overload, which then appends credit
        /// notes before the date filter; the all-contracts overload and GetAllContractHistory do
        /// not look at it.
        /// </summary>
        private bool AddCredit;
        /// <summary>
        /// Either null or a non-empty filter string; an empty string is turned into null before the
        /// cache loads, so both loads see one form for 'no filter'.
        /// </summary>
        private string whereClauseForContracts;
        /// <summary>
        /// Set by the single-contract GetContractHistory and by GetAllContractHistory.
        /// AddCreditChanges reads its Lealease_id, so it must be set before that call.
        /// GetHistoryForContract and the all-contracts GetContractHistory leave it as it was.
        /// </summary>
        public LeaseContract CurrentContract { get; set; }
        /// <summary>
        /// Shared output of every pass, LogDeleted* call and AddCreditChanges, all of which only
        /// append. The entry points create or clear it first, and calling those helpers while it is
        /// null would throw.
        /// </summary>
        public List<ChangedLeaseContractItem> ChangedItems { get; set; }
        /// <summary>
        /// Filled only by CheckChangedItemsAgainstCriterias, with one converted row per change
        /// whose date falls inside the requested range. The GetContractHistory and
        /// GetAllContractHistory methods empty it at the start; GetHistoryForContract leaves it
        /// untouched.
        /// </summary>
        public List<ChangedLeaseContractItemForReport> ChangedItemsForReport { get; set; }
        public List<ChangedLeaseContractItemForReport> CreditInvoicesForReport { get; set; }

        /// <summary>
        /// Leaves every flag false, so 'created'/'added' rows are included and CostAccountText is
        /// shown. Both lists stay null until a history method allocates them, and no cache tables
        /// are loaded.
        /// </summary>
        public LeaseContractHistory()
        { }

        /// <summary>
        /// Prepares a filtered report run: it stores the three flags, then loads contract and
        /// contract-log data into the handler's cache tables. fromDate and toDate narrow only the
        /// log load; the contract load gets null for both dates.
        /// </summary>
        public LeaseContractHistory(string where, string fromDate, string toDate, bool useFormattedReport, bool addCredit, bool compactReport)
        {
            this.AddCredit = addCredit;
            this.UseFormattedReport = useFormattedReport;
            // CompactReport is assigned through the type name, so it is static: the setting
            // applies to every report row in the process, not just the rows this instance creates.
            // The instance field below keeps the same value for the account choice made in this
            // class.
            ChangedLeaseContractItemForReport.CompactReport = compactReport;
            CompactReport = compactReport;

            // Populate the cache tables with data
            this.whereClauseForContracts = where;
            // Only an empty string is normalised; null passes through as is. A where of ""
            // therefore reaches both cache loads as null, exactly like a null where.
            if(where != null && where.Length == 0)
            {
                this.whereClauseForContracts = null;
            }
            // Both cache loads receive the same normalised filter; only the log load is narrowed
            // by the date range. ClearCache drops what is loaded here.
            LeaseContractHandler.PopulateCacheTableLeaseContract(whereClauseForContracts, null, null, true);
            LeaseContractHandler.PopulateCacheTableLeaseContractLog(whereClauseForContracts, fromDate, toDate);
        }

        /// <summary>
        /// Delegates to LeaseContractHandler.ClearCache. It touches none of this instance's lists
        /// or flags, so ChangedItems and the report rows survive the call.
        /// </summary>
        public void ClearCache()
        {
            LeaseContractHandler.ClearCache();
        }

        /// <summary>
        /// Builds the history at construction with default flags. Only ChangedItems is filled;
        /// ChangedItemsForReport stays null.
        /// </summary>
        public LeaseContractHistory(int leaseId)
        {
            GetHistoryForContract(leaseId);
        }

        /// <summary>
        /// Collects the raw, unfiltered change rows for one contract into a new ChangedItems list.
        /// There is no date or cost-category filter and no report conversion, and CurrentContract
        /// is not set. If the contract fetch returns null, the list stays empty.
        /// </summary>
        public void GetHistoryForContract(int leaseId)
        {
            ChangedItems = new List<ChangedLeaseContractItem>();
            // The false argument differs from the true used by the report overload. The contract
            // fetched here is handed to each pass, which takes its fallback dates and live items
            // from it.
            var currentContract = LeaseContractHandler.FetchLeaseContractAndDetailsForChangeLog(leaseId, false);
            // The contract pass runs first, then rental objects, additional costs and deductions.
            // ChangedItems is therefore grouped in that order rather than sorted by time across
            // all rows.
            if (currentContract != null)
            {
                // Log changes on the contract
                GetLeaseChanges(leaseId);
                // Log changes on the properties belonging to the contract
                GetLeasePropertyChanges(leaseId, currentContract);
                // Log changes on additional costs belonging to the contract
                GetLeaseAddChanges(leaseId, currentContract);
                // Log changes on deductions belonging to the contract
                GetLeaseDeductionChanges(leaseId, currentContract);
            }
        }

        /// <summary>
        /// Note that there are a lot of checks, that could throw exceptions.
        /// Remember to check for nulls and whether array are empty.
        /// </summary>
        /// <param name="currentContract">There is a lot of contractinformation on this contract. Might be usefull for further checks</param>
        private void CheckChangedItemsAgainstCriterias(LeaseContract currentContract, string fromDate, string toDate)
        {
            // Add the changes within the date interval to the report
            foreach (var item in ChangedItems)
            {
                // Rows with no TimeOfChange never reach the report; these include deletions whose
                // null logged date MakeNewChangedLeaseContractItem left unset. fromDate and toDate
                // are parsed with Convert.ToDateTime in the current culture on every iteration. A
                // null string parses to DateTime.MinValue, so a null fromDate sets no lower bound,
                // while a null toDate admits only that minimum date; an empty string throws.
                if (item.TimeOfChange != null)
                {
                    // Both bounds compare dates only and are inclusive. A change at 23:59 on the
                    // toDate day passes, and so does one at 00:00 on the fromDate day.
                    if (item.TimeOfChange.Value.Date >= Convert.ToDateTime(fromDate).Date)
                    {
                        if (item.TimeOfChange.Value.Date <= Convert.ToDateTime(toDate).Date)
                        {
                            // Each row takes its contract fields from currentContract, so
                            // ChangedItems must hold only this contract's changes.
                            ChangedItemsForReport.Add(ConvertChangedItemToReportItem(item, currentContract));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Note that there are a lot of checks, that could throw exceptions.
        /// Remember to check for nulls and whether array are empty.
        /// </summary>
        /// <param name="currentContract">There is a lot of contractinformation on this contract. Might be usefull for further checks</param>
        private bool IsContractContainingItemsWithCostCategory(LeaseContract currentContract, string costCategory)
        {
            // There are no cost categories to check, return false
            if (string.IsNullOrEmpty(costCategory))
                return false;

            // Go through each propertyobject and check if cost category is the same
            if (currentContract.LeaseContractLeaseObjects != null)
            {
                // The three collections are checked in order (rental objects, additional costs,
                // deductions), and the first item whose CostCategory text equals costCategory
                // returns true. A null collection is skipped rather than counted as a miss.
                // currentContract itself must not be null.
                foreach (var propertyObject in currentContract.LeaseContractLeaseObjects)
                {
                    // The comparison uses ToString() text with ordinal, case-sensitive string
                    // equality. A costCategory with extra spaces, or written differently from the
                    // item's text form, never matches.
                    if (propertyObject.CostCategory.ToString() == costCategory) { return true; }
                }
            }

            // Go through each additional costs and check if cost category is the same
            if (currentContract.LeaseContractAdditionalCosts != null)
            {
                // Example: for costCategory "7" with no matching rental object, an additional cost
                // whose CostCategory prints as "7" returns true here, and the deductions are never
                // examined.
                foreach (var additionalCost in currentContract.LeaseContractAdditionalCosts)
                {
                    if (additionalCost.CostCategory.ToString() == costCategory) { return true; }
                }
            }

            // Go through each deductions and check if cost category is the same
            if (currentContract.LeaseContractDeductions != null)
            {
                foreach (var deductions in currentContract.LeaseContractDeductions)
                {
                    if (deductions.CostCategory.ToString() == costCategory) { return true; }
                }
            }

            // The cost category is not present. Return false
            return false;
        }

        /// <summary>
        /// Copies the per-change fields from changedItem and the contract-level fields (ident, case
        /// worker, case number, VAT text) from currentContract. The contract passed in must
        /// therefore be the one the change belongs to.
        /// </summary>
        private ChangedLeaseContractItemForReport ConvertChangedItemToReportItem(ChangedLeaseContractItem changedItem, LeaseContract currentContract)
        {
            // Convert the item to a item, which will be used for the report
            ChangedLeaseContractItemForReport newItem = new ChangedLeaseContractItemForReport();

            // The dates, amounts, article and note are copied as the change row holds them,
            // including any contract dates the calling pass substituted for minimum values.
            newItem.ExpirationDate = changedItem.ExpirationDate;
            newItem.RentEndDate = changedItem.RentEndDate;
            newItem.RentStartDate = changedItem.RentStartDate;

            newItem.CostPrYear = changedItem.CostPrYear;
            newItem.InvoiceAmount = changedItem.InvoiceAmount;
            newItem.Article = changedItem.Article;
            newItem.Note = changedItem.Note;

            newItem.ChangesPerformedBy = changedItem.ChangesPerformedBy;
            newItem.Description = changedItem.Description;
            newItem.FieldContainingChanges = changedItem.FieldContainingChanges;
            newItem.NewValue = changedItem.NewValue;
            newItem.OldValue = changedItem.OldValue;
            newItem.TimeOfChange = changedItem.TimeOfChange;
            newItem.CostCategoryDescription = changedItem.CostCategoryDescription;
            newItem.TableContainingChanges = changedItem.TableContainingChanges;

            // These four values come from the contract, not the change row, so every report row
            // for a contract carries the contract's present values, even for older changes.
            newItem.ContractId = currentContract.LeaseIdent;
            newItem.CaseWorker = currentContract.CaseWorker;
            newItem.CaseNumber = currentContract.CaseNumber;
            newItem.VatCode = currentContract.InvVatText;

            newItem.ChangedObjectType = changedItem.ChangedObjectType;
            newItem.CreatedBy = changedItem.CreatedBy;
            newItem.CreatedDate = changedItem.CreatedDate;
            newItem.DetailId = changedItem.DetailId;

            newItem.CurrentPeriodAmount = changedItem.CurrentPeriodAmount;
            newItem.CurrentDescription = changedItem.CurrentDescription;
            newItem.CostType = changedItem.CostType;
            newItem.AmountType = changedItem.AmountType;
            newItem.CurrentAccount = changedItem.CurrentAccount;
            // Both flags carry over unchanged; the diff rows built in this class set neither of
            // them.
            newItem.IsDeletedRow = changedItem.IsDeletedRow;
            newItem.IsNewRow = changedItem.IsNewRow;

            // The customer is the first entry in Customers with IsContractPart set, and later
            // parties are ignored. With no such customer or a null list, CustomerName and
            // CustomerId stay at their defaults.
            if (currentContract.Customers != null)
            {
                foreach (var customer in currentContract.Customers)
                {
                    if (customer.IsContractPart)
                    {
                        newItem.CustomerName = customer.Name;
                        newItem.CustomerId = customer.CustomerNumber;
                        break;
                    }
                }
            }

            return newItem;
        }

        /// <summary>
        /// Report run over every contract returned by FetchAllLeaseContractAndDetailsForChangeLog.
        /// Contracts that fail the cost-category test are skipped; the rest are diffed one at a
        /// time, and their in-range rows are appended to ChangedItemsForReport. Credit notes are
        /// not added here even when AddCredit is set, and CurrentContract is not changed.
        /// </summary>
        public void GetContractHistory(string fromDate, string toDate, string costCategory)
        {
            // Clearing in place means a caller that holds the old list reference sees it emptied
            // and then refilled, rather than keeping a stale list.
            if (ChangedItems != null)
            {
                ChangedItems.Clear();
            }
            else
            {
                ChangedItems = new List<ChangedLeaseContractItem>();
            }

            if(ChangedItemsForReport != null)
            {
                ChangedItemsForReport.Clear();
            }
            else
            {
                ChangedItemsForReport = new List<ChangedLeaseContractItemForReport>();
            }
            
            var contractList = LeaseContractHandler.FetchAllLeaseContractAndDetailsForChangeLog();
            if (contractList != null)
            {
                foreach (var currentContract in contractList)
                {
                    // A null or empty costCategory disables the test, so every contract in the
                    // list is examined.
                    var checkContract = true;

                    // Check that cost Category is in the contract. If not, don't check changes for the contract
                    if (!string.IsNullOrEmpty(costCategory))
                        if (!IsContractContainingItemsWithCostCategory(currentContract, costCategory))
                        {
                            checkContract = false;
                        }

                    if (checkContract)
                    {
                        // previousItems holds the rows of all contracts processed so far.
                        // ChangedItems is swapped for an empty list so that the four passes and
                        // CheckChangedItemsAgainstCriterias see only this contract's rows. Without
                        // the swap, earlier contracts' changes would be converted again with this
                        // contract's ident and customer.
                        var previousItems = ChangedItems;
                        ChangedItems = new List<ChangedLeaseContractItem>();
                        // Log changes on the contract
                        GetLeaseChanges(currentContract.Lealease_id);
                        // Log changes on the properties belonging to the contract
                        GetLeasePropertyChanges(currentContract.Lealease_id, currentContract);
                        // Log changes on additional costs belonging to the contract
                        GetLeaseAddChanges(currentContract.Lealease_id, currentContract);
                        // Log changes on deductions belonging to the contract
                        GetLeaseDeductionChanges(currentContract.Lealease_id, currentContract);

                        // Check changed items against the criterias
                        CheckChangedItemsAgainstCriterias(currentContract, fromDate, toDate);
                        // After filtering, this contract's rows are appended to the running list,
                        // which becomes ChangedItems again. At the end, ChangedItems holds every
                        // examined contract's unfiltered rows in contract order.
                        previousItems.AddRange(ChangedItems);
                        ChangedItems = previousItems;
                    }
                }
            }
        }

        /// <summary>
        /// Report run for one contract. It loads the contract into CurrentContract, applies the
        /// cost-category test, runs the four passes, optionally appends credit notes, then filters
        /// by date into ChangedItemsForReport. A null contract or a failed category test leaves
        /// both lists empty.
        /// </summary>
        public void GetContractHistory(int leaseId, string fromDate, string toDate, string costCategory)
        {
            if (ChangedItems != null)
            {
                ChangedItems.Clear();
            }
            else
            {
                ChangedItems = new List<ChangedLeaseContractItem>();
            }

            if (ChangedItemsForReport != null)
            {
                ChangedItemsForReport.Clear();
            }
            else
            {
                ChangedItemsForReport = new List<ChangedLeaseContractItemForReport>();
            }

            // CurrentContract is overwritten here even when the fetch returns null; the null check
            // below then skips all work.
            CurrentContract = LeaseContractHandler.FetchLeaseContractAndDetailsForChangeLog(leaseId, true);
            if (CurrentContract != null)
            {
                var checkContract = true;

                // Check that cost Category is in the contract. If not, don't check changes for the contract
                if (!string.IsNullOrEmpty(costCategory))
                    if (!IsContractContainingItemsWithCostCategory(CurrentContract, costCategory))
                    {
                        checkContract = false;
                    }

                if (checkContract)
                {
                    // Log changes on the contract
                    GetLeaseChanges(leaseId);
                    // Log changes on the properties belonging to the contract
                    GetLeasePropertyChanges(leaseId, CurrentContract);
                    // Log changes on additional costs belonging to the contract
                    GetLeaseAddChanges(leaseId, CurrentContract);
                    // Log changes on deductions belonging to the contract
                    GetLeaseDeductionChanges(leaseId, CurrentContract);

                    // Credit notes are added after the four passes and before the date filter.
                    // They are filtered on their DueDate like any other change and appear last in
                    // ChangedItems.
                    if (AddCredit)
                    {
                        AddCreditChanges();
                    }

                    // Check changed items against the criterias
                    CheckChangedItemsAgainstCriterias(CurrentContract, fromDate, toDate);
                }
            }
        }

        /// <summary>
        /// Turns each credit note of CurrentContract into a change row. The fetch is keyed by
        /// invoice type "K" and the contract id as text. Results are ordered by DueDate, which
        /// becomes each row's TimeOfChange and so the date the report filter tests.
        /// </summary>
        private void AddCreditChanges()
        {
            var invoiceType = "K";
            var contractId = CurrentContract.Lealease_id;

            // The result feeds the query directly, so the fetch must return a list, even an empty
            // one; a null result would make the LINQ ordering throw.
            var creditInvoices = InvoiceDatabaseHandler.FetchLeaseInvoices(invoiceType, contractId.ToString(), null, "lealog");
            var sortedCreditInvoices = (from contr in creditInvoices
                                 orderby contr.DueDate
                                 select contr).ToList();
            foreach (var leaseInvoice in sortedCreditInvoices)
            {
                // The total amount goes in as the new value with no old value, so the row records
                // a credit note created with that amount. CheckedBy serves as the person making
                // the change. If the amount is a decimal, CheckForDateTime renders it without
                // decimal places.
                ChangedLeaseContractItem changedItem = MakeNewChangedLeaseContractItem("Kreditnota opprettet", leaseInvoice.Description, null,
                                    leaseInvoice.TotalInvoiceAmount, "Kreditnota", leaseInvoice.DueDate,
                                    leaseInvoice.CheckedBy, null, null, leaseInvoice.Note, null, null, null, null, null);

                // CreditInvoiceID becomes DetailId, and CheckedBy/CheckedDate also fill the
                // creation fields, so the same person appears as both creator and changer.
                changedItem.ChangedObjectType = "CreditInvoice";
                changedItem.DetailId = leaseInvoice.CreditInvoiceID;
                changedItem.CreatedBy = leaseInvoice.CheckedBy;
                changedItem.CreatedDate = leaseInvoice.CheckedDate;
                                    
                ChangedItems.Add(changedItem);
            }
        }

        /// <summary>
        /// Report run over the single LeaseContract returned by
        /// FetchAllCachedLeaseContractAndDetailsForChangeLog, which is stored in CurrentContract.
        /// Every pass receives 0 as the lease id, so the log and expired-item fetches run with that
        /// id. All rows are checked and converted against this one contract object, including its
        /// ident and customer.
        /// </summary>
        public void GetAllContractHistory(string fromDate, string toDate, string costCategory)
        {
            if (ChangedItems != null)
            {
                ChangedItems.Clear();
            }
            else
            {
                ChangedItems = new List<ChangedLeaseContractItem>();
            }

            if (ChangedItemsForReport != null)
            {
                ChangedItemsForReport.Clear();
            }
            else
            {
                ChangedItemsForReport = new List<ChangedLeaseContractItemForReport>();
            }

            // Unlike the all-contracts GetContractHistory, this fetch yields one contract object,
            // so the cost-category test is made once against its collections rather than once per
            // contract.
            CurrentContract = LeaseContractHandler.FetchAllCachedLeaseContractAndDetailsForChangeLog(true);
            if (CurrentContract != null)
            {
                var checkContract = true;

                // Check that cost Category is in the contract. If not, don't check changes for the contract
                if (!string.IsNullOrEmpty(costCategory))
                    if (!IsContractContainingItemsWithCostCategory(CurrentContract, costCategory))
                    {
                        checkContract = false;
                    }

                if (checkContract)
                {
                    // Log changes on the contract
                    GetLeaseChanges(0);
                    // Log changes on the properties belonging to the contract
                    GetLeasePropertyChanges(0, CurrentContract);
                    // Log changes on additional costs belonging to the contract
                    GetLeaseAddChanges(0, CurrentContract);
                    // Log changes on deductions belonging to the contract
                    GetLeaseDeductionChanges(0, CurrentContract);

                    // Check changed items against the criterias
                    CheckChangedItemsAgainstCriterias(CurrentContract, fromDate, toDate);
                }
            }
        }

        /// <summary>
        /// Produces contract-level rows from the contract log fetched for leaseId. Snapshots are
        /// sorted by ModifiedDate, and each is compared with the one before it. The first snapshot
        /// has nothing to compare with and yields a single 'Kontrakt opprettet' row unless
        /// UseFormattedReport is set. A null log adds nothing.
        /// </summary>
        private void GetLeaseChanges(int leaseId)
        {
            var changedLeaseContractItems = LeaseContractHandler.FetchContractLog(leaseId);

            // If any changes were found
            if (changedLeaseContractItems != null)
            {

                // The same collection is passed to CompareContractProperties and indexed by
                // variance.Prop to get the label written into FieldContainingChanges.
                var relevantProperties = LeaseContractMappings.IncludeInContractHistory();

                LeaseContract preContract = null;
                // Sort by timestamp
                var sortedChangedLeaseContractItems = (from contr in changedLeaseContractItems
                                                      orderby contr.ModifiedDate
                                                      select contr).ToList();
                // Example: snapshots A, B and C in ModifiedDate order give a 'created' row for A,
                // then the differences of B against A, then those of C against B. Each difference
                // row is stamped with the later snapshot's ModifiedDate and ModifiedBy.
                foreach (var change in sortedChangedLeaseContractItems)
                {
                    if (preContract != null)
                    {
                        // Compare the two contracts to find out which properties have been modified
                        foreach (var variance in change.CompareContractProperties(preContract, relevantProperties))
                        {
                            // The code treats valB as the old value and valA as the new one. Both
                            // pass through CheckForDateTime, which turns dates into dd.MM.yyyy
                            // text and decimals into whole numbers.
                            ChangedLeaseContractItem item = MakeNewChangedLeaseContractItem(relevantProperties[variance.Prop], change.Description, variance.valB, variance.valA,
                                                                    "Hoveddata", change.ModifiedDate, change.ModifiedBy, "", "", "",
                                                                    change.ExpirationDate, change.RentEndDate, change.RentStartDate,
                                                                    null, null);

                            item.ChangedObjectType = "Contract";
                            item.DetailId = change.Lealease_id;
                            item.CreatedBy = change.CreatedBy;
                            item.CreatedDate = change.CreatedDate;

                            ChangedItems.Add(item);
                        }
                    }
                    else
                    {
                        // With UseFormattedReport set, the first snapshot yields no row but still
                        // becomes preContract below, so the diffs still start from it.
                        if (!UseFormattedReport)
                        {
                            // When CreatedDate equals DateTime.MinValue, the snapshot's
                            // ModifiedDate stands in as the creation time.
                            DateTime loggedDate = change.CreatedDate != DateTime.MinValue ? change.CreatedDate : change.ModifiedDate;
                            // The description is the contract's LeaseIdent, and empty strings
                            // stand in for article, cost category and note, which a contract row
                            // does not supply.
                            ChangedLeaseContractItem item = MakeNewChangedLeaseContractItem("Kontrakt opprettet", change.LeaseIdent, null, null, "Hoveddata",
                                                                            loggedDate, change.CreatedBy,
                                                                            "", "", "",
                                                                            change.ExpirationDate, change.RentEndDate, change.RentStartDate,
                                                                            null, null);
                            item.ChangedObjectType = "Contract";
                            // IsNewRow marks only this creation row; the difference rows above
                            // leave it unset.
                            item.IsNewRow = true;
                            item.DetailId = change.Lealease_id;
                            item.CreatedBy = change.CreatedBy;
                            item.CreatedDate = change.CreatedDate;

                            ChangedItems.Add(item);
                        }
                    }

                    // preContract advances on every snapshot, including the first, so each
                    // comparison is strictly between neighbours in time.
                    preContract = change;
                }
            }
        }

        /// <summary>
        /// Produces rows for rental objects in two groups. Live objects have their log extended
        /// with the live object as a further state. Expired objects from the handler have their log
        /// diffed alone and then get a deletion row. leaseId goes to the handler calls, while
        /// currentContract supplies the live objects and the fallback dates.
        /// </summary>
        private void GetLeasePropertyChanges(int leaseId, LeaseContract currentContract)
        {
            // Get changes on all properties. Also fetch the current entry
            if(currentContract.LeaseContractLeaseObjects != null)
            {
                foreach (LeasePropertyObject propertyObject in currentContract.LeaseContractLeaseObjects)
                {
                    // The contract's LeaFreqType is copied onto the live object before it joins
                    // the log list. This changes the object held in
                    // currentContract.LeaseContractLeaseObjects itself.
                    propertyObject.LeaFreqType = currentContract.LeaFreqType;
                    // The log fetch uses the leaseId argument, not currentContract.Lealease_id;
                    // GetAllContractHistory passes 0 here.
                    var changedContractPropertyItems = LeasePropertyObjectHandler.FetchContractPropertyLog(leaseId, propertyObject.LeaseProID);
                    if (changedContractPropertyItems != null)
                    {
                        // Midnight timestamps are adjusted before the live object is added, so the
                        // live object's own dates are neither changed nor used as reference times.
                        CheckModifiedDateForChangedPropertyItems(changedContractPropertyItems);
                        // Add the current entry
                        changedContractPropertyItems.Add(propertyObject);
                        // The live object is sorted by LoggedDate together with the log rows, so
                        // it is the last state only if its LoggedDate is the latest. When the log
                        // fetch returns null, the live object produces no row at all, not even an
                        // 'added' row.
                        GetAllChangesForPropertyObjects(changedContractPropertyItems, propertyObject, currentContract);
                    }

                }
            }

            // Get changes on all properties, which have expired -> Don't fetch current active
            var expiredProperties = LeasePropertyObjectHandler.FetchAllDistinctExpiredPropertyObjects(leaseId, currentContract);
            if (expiredProperties != null)
            {
                // Each expired object gets its deletion row whether or not its log fetch returned
                // anything, and that row follows its diff rows in ChangedItems.
                foreach (LeasePropertyObject propertyObject in expiredProperties)
                {
                    // Expired objects skip the midnight-timestamp adjustment and are diffed with
                    // no live object, so their rows carry no Current* values.
                    var changedContractPropertyItems = LeasePropertyObjectHandler.FetchContractPropertyLog(leaseId, propertyObject.LeaseProID);
                    if (changedContractPropertyItems != null)
                    {
                        GetAllChangesForPropertyObjects(changedContractPropertyItems, null, currentContract);
                    }

                    // Log that the object has been deleted
                    LogDeletedProperty(propertyObject, currentContract);
                }
            }
        }

        /// <summary>
        /// If no timestamp was saved -> set timestamp in the middle of other timestamps or near.
        /// Also make sure that the timestamp isn't on the same item times two or more.
        /// </summary>
        /// <param name="changedContractPropertyItems"></param>
        private void CheckModifiedDateForChangedPropertyItems(List<LeasePropertyObject> changedContractPropertyItems)
        {
            // Gives rows saved at exactly midnight a time later than every other time recorded on
            // that day. Only rows with LoggedBy set and a non-null ModifiedDate are touched. The
            // inner loop always finds at least the row itself, so each such row is re-stamped, in
            // list order, and each new time counts for the next row. Example: one row at 10:15 and
            // two at 00:00 on that day become 10:15, 10:16 and 10:17. If no row that day has a
            // time, they all stay at midnight.
            foreach (var item in changedContractPropertyItems)
            {
                var modifiedDateTime = item.ModifiedDate;
                if (item.LoggedBy != null)
                    if (modifiedDateTime != null)
                        if (modifiedDateTime.Value.TimeOfDay == new TimeSpan(0, 0, 0))
                        {
                            // Found entry without it being logged at a certain time
                            // Find other entries on that day
                            foreach (var changedItem in changedContractPropertyItems)
                            {
                                if (changedItem.ModifiedDate != null)
                                    if (modifiedDateTime.Value.Date == changedItem.ModifiedDate.Value.Date)
                                    {
                                        // Find the timestamp on this entry, which is latest in time
                                        var latestTime = GetLatestTime(modifiedDateTime, changedContractPropertyItems);
                                        // The date stays the row's own date, and parts finer than
                                        // seconds are dropped. This ModifiedDate later becomes
                                        // TimeOfChange in GetAllChangesForPropertyObjects.
                                        // Ordering there uses LoggedDate, so the adjustment
                                        // changes reported times but not diff order.
                                        item.ModifiedDate = new DateTime(modifiedDateTime.Value.Date.Year,
                                                                            modifiedDateTime.Value.Date.Month,
                                                                            modifiedDateTime.Value.Date.Day,
                                                                            latestTime.Hours, latestTime.Minutes, latestTime.Seconds);
                                        break;
                                    }
                            }
                        }
            }
        }

        /// <summary>
        /// Returns the latest non-midnight time of day among rows whose ModifiedDate falls on
        /// modifiedDate, plus one minute, or zero if there is none. modifiedDate must carry no time
        /// of day for the equality to match, and the only caller guarantees that. Example: times of
        /// 09:30 and 14:05 on that day give 14:06.
        /// </summary>
        private TimeSpan GetLatestTime(DateTime? modifiedDate, List<LeasePropertyObject> changedContractPropertyItems)
        {
            var timeOfDay = new TimeSpan(0, 0, 0);

            // The ordering does not affect the result, since the loop only keeps a running
            // maximum.
            foreach (var change in (from change in changedContractPropertyItems
                                    orderby change.ModifiedDate
                                    select change))
            {
                if (change.ModifiedDate != null)
                    if (change.ModifiedDate.Value.Date == modifiedDate)
                        if (change.ModifiedDate.Value.TimeOfDay > timeOfDay)
                        {
                            timeOfDay = change.ModifiedDate.Value.TimeOfDay;
                        }
            }

            // Place the entry one minute after the latest timestamp on that day
            if(timeOfDay != new TimeSpan(0, 0, 0))
            {
                timeOfDay = timeOfDay.Add(new TimeSpan(0, 1, 0));
            }

            return timeOfDay;
        }

        /// <summary>
        /// Adds one row recording that an expired rental object was deleted, stamped with its
        /// LoggedDate and LoggedBy. The period amount and account come from the expired object
        /// itself, because no live object exists to take them from.
        /// </summary>
        private void LogDeletedProperty(LeasePropertyObject expiredProperty, LeaseContract currentContract)
        {
            DateTime? loggedDate = null;
            // The literal is DateTime.MinValue as it prints with a day.month.year pattern. When
            // LoggedDate prints as that text, the time stays null and the date filter drops the
            // row.
            if (expiredProperty.LoggedDate.ToString() != "01.01.0001 00:00:00")
            {
                loggedDate = expiredProperty.LoggedDate;
            }          
            // Log that the object has been deleted
            ChangedLeaseContractItem changedItem = MakeNewChangedLeaseContractItem("Leieobjekt slettet", expiredProperty.RentObjectName, null, null,
                                                            "Leieobjekt", loggedDate,
                                                            expiredProperty.LoggedBy, expiredProperty.CostAccount,
                                                            expiredProperty.CostCategoryDescription, expiredProperty.Note,
                                                            currentContract.ExpirationDate, expiredProperty.ToDate != DateTime.MinValue ? expiredProperty.ToDate : currentContract.RentEndDate,
                                                            expiredProperty.FromDate != DateTime.MinValue ? expiredProperty.FromDate : currentContract.RentStartDate,
                                                            expiredProperty.CostPrYear, null);

            changedItem.ChangedObjectType = "RentalObject";
            changedItem.IsDeletedRow = true;
            changedItem.DetailId = expiredProperty.LeaseProID;
            changedItem.CreatedBy = expiredProperty.CreatedBy;
            changedItem.CreatedDate = expiredProperty.CreatedDate;
            changedItem.CurrentDescription = expiredProperty.RentObjectName;
            changedItem.CurrentAccount = CompactReport ? expiredProperty.CostAccount : expiredProperty.CostAccountText;
            if (expiredProperty.CostPrPeriod != null)
            {
                changedItem.CurrentPeriodAmount = expiredProperty.CostPrPeriod.Value;
            }

            ChangedItems.Add(changedItem);
        }

        /// <summary>
        /// Diffs one cost item's snapshots in LoggedDate order, as GetLeaseChanges does for
        /// contracts, but with the cost-item property map. currentpropertyObject is the live
        /// object, or null for expired objects. Only when it is present are CurrentDescription,
        /// CurrentAccount and CurrentPeriodAmount filled, and they are always taken from the live
        /// object rather than the snapshot.
        /// </summary>
        private void GetAllChangesForPropertyObjects(List<LeasePropertyObject> changedContractPropertyItems, LeasePropertyObject currentpropertyObject, LeaseContract currentContract)
        {
            var relevantProperties = LeaseContractMappings.IncludeInContractCostItemHistory();

            LeasePropertyObject preChange = null;

            // Sort by timestamp
            var sortedChangedContractPropertyItems = (from contr in changedContractPropertyItems
                                                      orderby contr.LoggedDate
                                                      select contr).ToList();
            foreach (var change in sortedChangedContractPropertyItems)
            {
                if (preChange != null)
                {
                    // Compare the two contracts to find out which properties have been modified
                    foreach (var variance in change.CompareCostItemProperties(preChange, relevantProperties))
                    {
                        // A snapshot ToDate or FromDate equal to DateTime.MinValue is replaced by
                        // the contract's RentEndDate or RentStartDate, and ExpirationDate always
                        // comes from the contract. Rental objects pass no invoice amount.
                        var item = MakeNewChangedLeaseContractItem(relevantProperties[variance.Prop], change.RentObjectName, variance.valB, variance.valA,
                                                    "Leieobjekt", change.ModifiedDate,
                                                    change.ModifiedBy, change.CostAccount,
                                                    change.CostCategoryDescription, change.Note,
                                                    currentContract.ExpirationDate, change.ToDate != DateTime.MinValue ? change.ToDate : currentContract.RentEndDate,
                                                    change.FromDate != DateTime.MinValue ? change.FromDate : currentContract.RentStartDate,
                                                    change.CostPrYear, null);
                        item.ChangedObjectType = "RentalObject";
                        item.DetailId = change.LeaseProID;
                        item.CreatedBy = change.CreatedBy;
                        item.CreatedDate = change.CreatedDate;
                        if (currentpropertyObject != null)
                        {
                            item.CurrentDescription = currentpropertyObject.RentObjectName;
                            item.CurrentAccount = CompactReport ? currentpropertyObject.CostAccount : currentpropertyObject.CostAccountText;
                            if (currentpropertyObject.CostPrPeriod != null)
                            {
                                item.CurrentPeriodAmount = currentpropertyObject.CostPrPeriod.Value;                               
                            }
                        }

                        ChangedItems.Add(item);
                    }
                }
                else
                {
                    if (!UseFormattedReport)
                    {
                        // CreatedDate is nullable here, so ?? falls back to ModifiedDate only when
                        // it is null; a CreatedDate that holds the minimum date is used as it is.
                        DateTime? loggedDate = change.CreatedDate ?? change.ModifiedDate;
                        // Add the new record as a change
                        ChangedLeaseContractItem changedItem = MakeNewChangedLeaseContractItem("Leieobjekt lagt til", change.RentObjectName, null, null, "Leieobjekt",
                                                                        loggedDate, change.CreatedBy,
                                                                        change.CostAccount, change.CostCategoryDescription, change.Note,
                                                                        currentContract.ExpirationDate, change.ToDate != DateTime.MinValue ? change.ToDate : currentContract.RentEndDate,
                                                                        change.FromDate != DateTime.MinValue ? change.FromDate : currentContract.RentStartDate,
                                                                        change.CostPrYear, null);

                        changedItem.ChangedObjectType = "RentalObject";
                        changedItem.IsNewRow = true;
                        changedItem.DetailId = change.LeaseProID;
                        changedItem.CreatedBy = change.CreatedBy;
                        changedItem.CreatedDate = change.CreatedDate;
                        if (currentpropertyObject != null)
                        {
                            changedItem.CurrentDescription = currentpropertyObject.RentObjectName;
                            changedItem.CurrentAccount = CompactReport ? currentpropertyObject.CostAccount : currentpropertyObject.CostAccountText;
                            if(currentpropertyObject.CostPrPeriod != null)
                            {
                                changedItem.CurrentPeriodAmount = currentpropertyObject.CostPrPeriod.Value;
                            }
                        }

                        ChangedItems.Add(changedItem);
                    }
                }

                // As in GetLeaseChanges, the reference advances every time, so with
                // UseFormattedReport set the first snapshot is still the base for the second even
                // though it produces no row.
                preChange = change;
            }
        }

        /// <summary>
        /// Same two-group pass as GetLeasePropertyChanges, but for additional costs. Midnight
        /// timestamps are not adjusted here, and deletion rows come from the LeaseAdditionalCost
        /// overload of LogDeletedCost with the label 'Tilleggskostnad'.
        /// </summary>
        private void GetLeaseAddChanges(int leaseId, LeaseContract currentContract)
        {
            // Get changes on all additional costs. Also fetch the current entry
            if(currentContract.LeaseContractAdditionalCosts != null)
            {
                // Each live cost takes the contract's LeaFreqType and then joins its own log as a
                // further state; a null log means the live cost yields no rows.
                foreach (var addCost in currentContract.LeaseContractAdditionalCosts)
                {
                    // Set Freqtype correct for invoice
                    addCost.LeaFreqType = currentContract.LeaFreqType;

                    var changedContractAddItems = LeaseAdditionalCostHandler.FetchContractAdditionalCostsLog(leaseId, addCost.LeaseAddID);
                    if (changedContractAddItems != null)
                    { 
                        changedContractAddItems.Add(addCost);
                        GetAllChangesForAdditionalCosts(changedContractAddItems, addCost, currentContract);
                    }
                }
            }

            // Get changes on all costs, which have expired -> Where expired is true
            var expiredCosts = LeaseAdditionalCostHandler.FetchAllDistinctExpiredCosts(leaseId, currentContract);
            if (expiredCosts != null)
            {
                foreach (var addCost in expiredCosts)
                {
                    var changedContractAddItems = LeaseAdditionalCostHandler.FetchContractAdditionalCostsLog(leaseId, addCost.LeaseAddID);
                    if (changedContractAddItems != null)
                    {
                        GetAllChangesForAdditionalCosts(changedContractAddItems, null, currentContract);
                    }

                    // Log that the cost has been deleted
                    LogDeletedCost(addCost, "Tilleggskostnad", currentContract);
                }
            }
        }

        /// <summary>
        /// Diffs additional-cost snapshots like GetAllChangesForPropertyObjects, but with the
        /// other-cost property map and the table label 'Tilleggskostnader', and with both
        /// CostPrYear and InvoiceAmount carried on each row.
        /// </summary>
        private void GetAllChangesForAdditionalCosts(List<LeaseAdditionalCost> changedContractAddItems, LeaseAdditionalCost currentCost, LeaseContract currentContract)
        {
            var relevantProperties = LeaseContractMappings.IncludeInContractOtherCostItemHistory();

            LeaseAdditionalCost preChange = null;

            // Sort by timestamp
            var sortedChangedContractAddItems = (from contr in changedContractAddItems
                                                  orderby contr.LoggedDate
                                                  select contr).ToList();
            foreach (var change in sortedChangedContractAddItems)
            {
                if (preChange != null)
                {
                    // Compare the two contracts to find out which properties have been modified
                    foreach (var variance in change.CompareCostItemProperties(preChange, relevantProperties))
                    {
                        var item = MakeNewChangedLeaseContractItem(relevantProperties[variance.Prop], change.CostItemDescription, variance.valB, variance.valA, 
                            "Tilleggskostnader", change.ModifiedDate, change.ModifiedBy, change.CostAccount,
                            change.CostCategoryDescription, change.Note,
                            currentContract.ExpirationDate,
                            change.ToDate != DateTime.MinValue ? change.ToDate : currentContract.RentEndDate,
                            change.FromDate != DateTime.MinValue ? change.FromDate : currentContract.RentStartDate,
                            change.CostPrYear, change.InvoiceAmount);

                        item.ChangedObjectType = "AddCosts";
                        item.DetailId = change.LeaseAddID;
                        item.CreatedBy = change.CreatedBy;
                        item.CreatedDate = change.CreatedDate;
                        if(currentCost != null)
                        {
                            item.CurrentDescription = currentCost.CostItemDescription;
                            item.CurrentAccount = CompactReport ? currentCost.CostAccount : currentCost.CostAccountText;
                            // The wording follows the snapshot's InvoiceCategory: "E" selects
                            // single-invoice wording and the live cost's InvoiceAmount, and
                            // anything else selects running wording and its CostPrPeriod. The
                            // amount comes from the live cost, not the snapshot, so it shows the
                            // present figure. A null amount leaves CurrentPeriodAmount unset.
                            if (change.InvoiceCategory == "E")
                            {
                                item.CostType = "Enkeltfaktura:";
                                item.AmountType = "Enkeltbeløp:";
                                if(currentCost.InvoiceAmount != null)
                                {
                                    item.CurrentPeriodAmount = currentCost.InvoiceAmount.Value;
                                }
                            }
                            else
                            {
                                item.CostType = "Løpende tillegg:";
                                item.AmountType = "Terminbeløp:";
                                if (currentCost.CostPrPeriod != null)
                                {
                                    item.CurrentPeriodAmount = currentCost.CostPrPeriod.Value;
                                }
                            }
                        }

                        ChangedItems.Add(item);
                    }
                }
                else
                {
                    if (!UseFormattedReport)
                    {
                        DateTime? loggedDate = change.CreatedDate ?? change.ModifiedDate;
                        // Add the new record as a change
                        ChangedLeaseContractItem changedItem = MakeNewChangedLeaseContractItem("Tilleggskostnad lagt til", change.CostItemDescription, null, null, "Tilleggskostnader",
                                                                        loggedDate, change.CreatedBy, change.CostAccount,
                                                                        change.CostCategoryDescription, change.Note,                                                                        
                                                                        currentContract.ExpirationDate,
                                                                        change.ToDate != DateTime.MinValue ? change.ToDate : currentContract.RentEndDate,
                                                                        change.FromDate != DateTime.MinValue ? change.FromDate : currentContract.RentStartDate,
                                                                        change.CostPrYear, change.InvoiceAmount);

                        changedItem.ChangedObjectType = "AddCosts";
                        changedItem.IsNewRow = true;
                        changedItem.DetailId = change.LeaseAddID;
                        changedItem.CreatedBy = change.CreatedBy;
                        changedItem.CreatedDate = change.CreatedDate;
                        if (currentCost != null)
                        {
                            changedItem.CurrentDescription = currentCost.CostItemDescription;
                            changedItem.CurrentAccount = CompactReport ? currentCost.CostAccount : currentCost.CostAccountText;
                            // Here too the wording follows the first snapshot's InvoiceCategory,
                            // while the amount follows the live cost.
                            if (change.InvoiceCategory == "E")
                            {
                                changedItem.CostType = "Enkeltfaktura:";
                                changedItem.AmountType = "Enkeltbeløp:";
                                if (currentCost.InvoiceAmount != null)
                                {
                                    changedItem.CurrentPeriodAmount = currentCost.InvoiceAmount.Value;
                                    
                                }
                            }
                            else
                            {
                                changedItem.CostType = "Løpende tillegg:";
                                changedItem.AmountType = "Terminbeløp:";
                                if (currentCost.CostPrPeriod != null)
                                {
                                    changedItem.CurrentPeriodAmount = currentCost.CostPrPeriod.Value;
                                }
                            }
                        }

                        ChangedItems.Add(changedItem);
                    }
                }

                preChange = change;
            }
        }

        /// <summary>
        /// Deletion row for an expired additional cost. typeOfObject supplies both the field label,
        /// with ' slettet' appended, and the table label, while ChangedObjectType is fixed to
        /// "AddCosts". Unlike the rental-object version, the wording and CurrentPeriodAmount come
        /// from the expired cost's own InvoiceCategory and amounts.
        /// </summary>
        private void LogDeletedCost(LeaseAdditionalCost expiredCost, string typeOfObject, LeaseContract currentContract)
        {
            DateTime? loggedDate = null;
            // Same minimum-date text test as in LogDeletedProperty: a LoggedDate that prints as
            // that literal leaves the row without a time, so the date filter excludes it.
            if (expiredCost.LoggedDate.ToString() != "01.01.0001 00:00:00")
            {
                loggedDate = expiredCost.LoggedDate;
            }
            // Log that the cost has been deleted
            ChangedLeaseContractItem changedItem = MakeNewChangedLeaseContractItem(typeOfObject + " slettet", expiredCost.CostItemDescription, null, null, typeOfObject,
                                                        loggedDate, expiredCost.LoggedBy, expiredCost.CostAccount,
                                                        expiredCost.CostCategoryDescription, expiredCost.Note,                                                        
                                                        currentContract.ExpirationDate,
                                                        expiredCost.ToDate != DateTime.MinValue ? expiredCost.ToDate : currentContract.RentEndDate,
                                                        expiredCost.FromDate != DateTime.MinValue ? expiredCost.FromDate : currentContract.RentStartDate,
                                                        expiredCost.CostPrYear, expiredCost.InvoiceAmount);

            changedItem.ChangedObjectType = "AddCosts";
            changedItem.IsDeletedRow = true;
            changedItem.DetailId = expiredCost.LeaseAddID;
            changedItem.CreatedBy = expiredCost.CreatedBy;
            changedItem.CreatedDate = expiredCost.CreatedDate;
            changedItem.CurrentDescription = expiredCost.CostItemDescription;
            changedItem.CurrentAccount = CompactReport ? expiredCost.CostAccount : expiredCost.CostAccountText;
            if (expiredCost.InvoiceCategory == "E")
            {
                changedItem.CostType = "Enkeltfaktura:";
                changedItem.AmountType = "Enkeltbeløp:";
                if (expiredCost.InvoiceAmount != null)
                {
                    changedItem.CurrentPeriodAmount = expiredCost.InvoiceAmount.Value;
                }
            }
            else
            {
                changedItem.CostType = "Løpende tillegg:";
                changedItem.AmountType = "Terminbeløp:";
                if (expiredCost.CostPrPeriod != null)
                {
                    changedItem.CurrentPeriodAmount = expiredCost.CostPrPeriod.Value;
                }
            }

            ChangedItems.Add(changedItem);
        }

        /// <summary>
        /// Same two-group pass for deductions, keyed by LeaseSubID. Deletion rows come from the
        /// LeaseDeduction overload of LogDeletedCost with the label 'Fradrag'.
        /// </summary>
        private void GetLeaseDeductionChanges(int leaseId, LeaseContract currentContract)
        {
            // Get changes on all deductions. Also fetch the current entry
            if(currentContract.LeaseContractDeductions != null)
            {
                foreach (var deduction in currentContract.LeaseContractDeductions)
                {
                    // Set Freqtype correct for invoice
                    deduction.LeaFreqType = currentContract.LeaFreqType;

                    var changedContractDeductionItems = LeaseDeductionHandler.FetchContractDeductionsLog(leaseId, deduction.LeaseSubID);
                    if (changedContractDeductionItems != null)
                    {
                        changedContractDeductionItems.Add(deduction);
                        GetAllChangesForDeductions(changedContractDeductionItems, deduction, currentContract);
                    }
                }
            }

            // Get changes on all deductions, which have expired -> Where expired is true
            var expiredDeductions = LeaseDeductionHandler.FetchAllDistinctExpiredDeductions(leaseId, currentContract);
            if(expiredDeductions != null)
            {
                // propertyObject here is a LeaseDeduction, so overload resolution picks the
                // deduction version of LogDeletedCost, which negates its amounts.
                foreach (var propertyObject in expiredDeductions)
                {
                    var changedContractDeductionItems = LeaseDeductionHandler.FetchContractDeductionsLog(leaseId, propertyObject.LeaseSubID);
                    if (changedContractDeductionItems != null)
                    {
                        GetAllChangesForDeductions(changedContractDeductionItems, null, currentContract);
                    }

                    // Log that the deduction has been deleted
                    LogDeletedCost(propertyObject, "Fradrag", currentContract);
                }
            }
        }

        /// <summary>
        /// Returns the negative of the absolute value, so the sign of the stored figure does not
        /// matter, and turns null into 0 rather than null. Example: 250 and -250 both become -250.
        /// Because null becomes 0, a deduction row gets InvoiceAmount 0 where an additional-cost
        /// row would carry null.
        /// </summary>
        private decimal SetNegativeNumber(decimal? amount)
        {
            decimal newAmount = 0;
            if (amount != null)
            {
                newAmount = 0 - Math.Abs(amount.Value);
            }
            return newAmount;
        }

        /// <summary>
        /// Diffs deduction snapshots with the same property map as additional costs. It differs
        /// from GetAllChangesForAdditionalCosts in the 'Fradrag' table label, the 'Løpende
        /// fradrag:' wording for running items, and the negation of CostPrYear, InvoiceAmount and
        /// CurrentPeriodAmount through SetNegativeNumber. OldValue and NewValue are not negated.
        /// </summary>
        private void GetAllChangesForDeductions(List<LeaseDeduction> changedContractDeductionItems, LeaseDeduction currentdeduction, LeaseContract currentContract)
        {
            var relevantProperties = LeaseContractMappings.IncludeInContractOtherCostItemHistory();
            LeaseDeduction preChange = null;

            // Sort by timestamp
            var sortedChangedContractDeductionItems = (from contr in changedContractDeductionItems
                                                       orderby contr.LoggedDate
                                                       select contr).ToList();
            foreach (var change in sortedChangedContractDeductionItems)
            {
                if (preChange != null)
                {
                    // Compare the two deductions to find out which properties have been modified
                    foreach (var variance in change.CompareCostItemProperties(preChange, relevantProperties))
                    {
                        // SetNegativeNumber maps a null CostPrYear or InvoiceAmount to 0, so these
                        // deduction rows never carry null amounts.
                        var item = MakeNewChangedLeaseContractItem(relevantProperties[variance.Prop], change.CostItemDescription, variance.valB, variance.valA, "Fradrag",
                            change.ModifiedDate, change.ModifiedBy, change.CostAccount,
                            change.CostCategoryDescription, change.Note, 
                            currentContract.ExpirationDate,
                            change.ToDate != DateTime.MinValue ? change.ToDate : currentContract.RentEndDate,
                            change.FromDate != DateTime.MinValue ? change.FromDate : currentContract.RentStartDate,
                            SetNegativeNumber(change.CostPrYear), SetNegativeNumber(change.InvoiceAmount));

                        item.ChangedObjectType = "Deductions";
                        item.DetailId = change.LeaseSubID;
                        item.CreatedBy = change.CreatedBy;
                        item.CreatedDate = change.CreatedDate;
                        if (currentdeduction != null)
                        {
                            item.CurrentDescription = currentdeduction.CostItemDescription;
                            item.CurrentAccount = CompactReport ? currentdeduction.CostAccount : currentdeduction.CostAccountText;
                            if(change.InvoiceCategory == "E")
                            {
                                item.CostType = "Enkeltfaktura:";
                                item.AmountType = "Enkeltbeløp:";
                                if (currentdeduction.InvoiceAmount != null)
                                {
                                    // The amount was checked for null just above, so only the sign
                                    // change applies here.
                                    item.CurrentPeriodAmount = SetNegativeNumber(currentdeduction.InvoiceAmount.Value);
                                }
                            }
                            else
                            {
                                item.CostType = "Løpende fradrag:";
                                item.AmountType = "Terminbeløp:";
                                if (currentdeduction.CostPrPeriod != null)
                                {
                                    item.CurrentPeriodAmount = SetNegativeNumber(currentdeduction.CostPrPeriod.Value);
                                }
                            }
                        }

                        ChangedItems.Add(item);
                    }
                }
                else
                {
                    if (!UseFormattedReport)
                    {
                        DateTime? loggedDate = change.CreatedDate ?? change.ModifiedDate;
                        // Add the new record as a change
                        ChangedLeaseContractItem changedItem = MakeNewChangedLeaseContractItem("Fradrag lagt til", change.CostItemDescription, null, null, "Fradrag",
                                                                        loggedDate, change.CreatedBy,
                                                                        change.CostAccount, change.CostCategoryDescription, change.Note, 
                                                                        currentContract.ExpirationDate,
                                                                        change.ToDate != DateTime.MinValue ? change.ToDate : currentContract.RentEndDate,
                                                                        change.FromDate != DateTime.MinValue ? change.FromDate : currentContract.RentStartDate,
                                                                        SetNegativeNumber(change.CostPrYear), SetNegativeNumber(change.InvoiceAmount));

                        changedItem.ChangedObjectType = "Deductions";
                        changedItem.IsNewRow = true;
                        changedItem.DetailId = change.LeaseSubID;
                        changedItem.CreatedBy = change.CreatedBy;
                        changedItem.CreatedDate = change.CreatedDate;
                        if (currentdeduction != null)
                        {
                            changedItem.CurrentDescription = currentdeduction.CostItemDescription;
                            changedItem.CurrentAccount = CompactReport ? currentdeduction.CostAccount : currentdeduction.CostAccountText;
                            if (change.InvoiceCategory == "E")
                            {
                                changedItem.CostType = "Enkeltfaktura:";
                                changedItem.AmountType = "Enkeltbeløp:";
                                if (currentdeduction.InvoiceAmount != null)
                                {
                                    changedItem.CurrentPeriodAmount = SetNegativeNumber(currentdeduction.InvoiceAmount.Value);
                                }
                            }
                            else
                            {
                                changedItem.CostType = "Løpende fradrag:";
                                changedItem.AmountType = "Terminbeløp:";
                                if (currentdeduction.CostPrPeriod != null)
                                {
                                    changedItem.CurrentPeriodAmount = SetNegativeNumber(currentdeduction.CostPrPeriod.Value);
                                }
                            }
                        }

                        ChangedItems.Add(changedItem);
                    }
                }

                preChange = change;
            }
        }
    
        /// <summary>
        /// Deletion row for an expired deduction, shaped like the additional-cost overload.
        /// ChangedObjectType is "Deductions", running items use 'Løpende fradrag:' wording, and
        /// every amount is negated.
        /// </summary>
        private void LogDeletedCost(LeaseDeduction deduction, string typeOfObject, LeaseContract currentContract)
        {
            DateTime? loggedDate = null;
            if (deduction.LoggedDate.ToString() != "01.01.0001 00:00:00")
            {
                loggedDate = deduction.LoggedDate;
            }
            // Log that the cost has been deleted
            ChangedLeaseContractItem changedItem = MakeNewChangedLeaseContractItem(typeOfObject + " slettet", deduction.CostItemDescription, null, null, typeOfObject,
                                                            loggedDate, deduction.LoggedBy, deduction.CostAccount,
                                                            deduction.CostCategoryDescription, deduction.Note,                                                            
                                                            currentContract.ExpirationDate,
                                                            deduction.ToDate != DateTime.MinValue ? deduction.ToDate : currentContract.RentEndDate,
                                                            deduction.FromDate != DateTime.MinValue ? deduction.FromDate : currentContract.RentStartDate,
                                                            SetNegativeNumber(deduction.CostPrYear), SetNegativeNumber(deduction.InvoiceAmount));

            changedItem.ChangedObjectType = "Deductions";
            changedItem.IsDeletedRow = true;
            changedItem.DetailId = deduction.LeaseSubID;
            changedItem.CreatedBy = deduction.CreatedBy;
            changedItem.CreatedDate = deduction.CreatedDate;
            changedItem.CurrentDescription = deduction.CostItemDescription;
            changedItem.CurrentAccount = CompactReport ? deduction.CostAccount : deduction.CostAccountText;
            if (deduction.InvoiceCategory == "E")
            {
                changedItem.CostType = "Enkeltfaktura:";
                changedItem.AmountType = "Enkeltbeløp:";
                if (deduction.InvoiceAmount != null)
                {
                    changedItem.CurrentPeriodAmount = SetNegativeNumber(deduction.InvoiceAmount.Value);
                }
            }
            else
            {
                changedItem.CostType = "Løpende fradrag:";
                changedItem.AmountType = "Terminbeløp:";
                if (deduction.CostPrPeriod != null)
                {
                    changedItem.CurrentPeriodAmount = SetNegativeNumber(deduction.CostPrPeriod.Value);
                }
            }

            ChangedItems.Add(changedItem);
        }       

        /// <summary>
        /// Builds a change row from raw values. Old and new values pass through CheckForDateTime
        /// and then ToString, and a null stays null. Dates equal to DateTime.MinValue are left
        /// unset. A null timeOfChange also leaves TimeOfChange unset; if that leaves it null, the
        /// date filter drops the row.
        /// </summary>
        private ChangedLeaseContractItem MakeNewChangedLeaseContractItem(string fieldContainingChanges, string description, object oldValue, object newValue,
            string tableName, DateTime? timeOfChange, string changedBy,
            string costArticle, string costCategoryDescription, string costNote,
            DateTime? expirationdate, DateTime? rentenddate, DateTime? rentstartdate,
            decimal? costpryear, decimal? invoiceamount)
        {
            ChangedLeaseContractItem changedItem = new ChangedLeaseContractItem();
            changedItem.FieldContainingChanges = fieldContainingChanges;
            changedItem.Description = description;
            changedItem.OldValue = CheckForDateTime(oldValue)?.ToString();
            changedItem.NewValue = CheckForDateTime(newValue)?.ToString();
            changedItem.TableContainingChanges = tableName;
            if (timeOfChange != null)
            {
                changedItem.TimeOfChange = timeOfChange.Value;
            }
            changedItem.ChangesPerformedBy = changedBy;
            changedItem.Article = costArticle;
            changedItem.Note = costNote;
            changedItem.CostCategoryDescription = costCategoryDescription;
            changedItem.CostPrYear = costpryear;
            // A null date does not equal DateTime.MinValue, so it is assigned as null; only the
            // minimum value itself is kept out.
            if (expirationdate != DateTime.MinValue)
            {
                changedItem.ExpirationDate = expirationdate;
            }
            if (rentenddate != DateTime.MinValue)
            {
                changedItem.RentEndDate = rentenddate;
            }
            if (rentstartdate != DateTime.MinValue)
            {
                changedItem.RentStartDate = rentstartdate;
            }
            changedItem.InvoiceAmount = invoiceamount;

            return changedItem;
        }

        /// <summary>
        /// Turns a value into display form. A DateTime becomes dd.MM.yyyy with the time dropped, or
        /// null for DateTime.MinValue. A decimal is formatted with no decimal places. Anything else
        /// is returned unchanged. A boxed nullable date or decimal that has a value tests as its
        /// underlying type, so nullable fields are handled too.
        /// </summary>
        private object CheckForDateTime(object value)
        {
            // Check if the value is a datetime
            if (value is DateTime)
            {
                var dateTimeValue = (DateTime)value;

                // Handle date format for database
                if (dateTimeValue != DateTime.MinValue)
                {
                    // In this custom format the dots are literal separators, so the text has the
                    // same shape under any culture; a date with a time of 14:30 prints as the date
                    // alone.
                    return dateTimeValue.Date.ToString("dd.MM.yyyy");
                }
                else
                {
                    return null;
                }
            }
            // Check if the value is a decimal
            else if (value is Decimal)
            {
                var decimalValue = (Decimal)value;

                // Handle decimal format
                if (decimalValue != 0)
                {
                    // The "0" format rounds to a whole number. Example: 1234.6 gives "1235" and
                    // 12.4 gives "12". The zero branch below yields the same "0" that the format
                    // would.
                    return decimalValue.ToString("0");
                }
                else
                {
                    return "0";
                }
            }
            else
            {
                // Happens when value is a "normal" text
                return value;
            }
        }
    }
}
