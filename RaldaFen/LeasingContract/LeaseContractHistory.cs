/*
 * Builds a change history for lease contracts by replaying logged snapshots in time order and
 * recording one ChangedLeaseContractItem for each created, changed or deleted entry. For each
 * contract, the main data, the lease objects, the additional costs and the deductions are walked
 * separately, and every finding goes through MakeNewChangedLeaseContractItem into the shared
 * ChangedItems list. The report path then filters that list by date range and, optionally, by cost
 * category, and copies the surviving items, with contract and customer details, into
 * ChangedItemsForReport. ChangedItems must exist before any collector runs, which the public
 * history methods ensure; the string-filter constructor only fills the handler's caches.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using RaldaFen.DatabaseHandlers;
using RaldaFen.Mappings;
using RaldaFen.ExtensionMethods;

namespace RaldaFen.LeasingContract
{
    public class LeaseContractHistory : LeaseContract
    {
        /// <summary>
        /// Scratch list of findings for the contract being processed.
        /// MakeNewChangedLeaseContractItem appends to it, so it must be non-null before any
        /// collector is called.
        /// </summary>
        public List<ChangedLeaseContractItem> ChangedItems { get; set; }
        /// <summary>
        /// Accumulates filtered report rows across every contract processed in one
        /// GetContractHistory call; it is cleared only at the start of such a call.
        /// </summary>
        public List<ChangedLeaseContractItemForReport> ChangedItemsForReport { get; set; }
        /// <summary>
        /// Filter text handed to the handler's cache loaders; an empty string is stored as null.
        /// </summary>
        string whereClauseForContracts;
        public LeaseContractHistory()
        {
        }

        /// <summary>
        /// Preloads the handler's contract and contract-log caches for the given filter and date
        /// range. It builds no history itself and leaves both lists null.
        /// </summary>
        public LeaseContractHistory(string where, string fromDate, string toDate)
        {
            whereClauseForContracts = where;
            // An empty filter becomes null so the cache loaders see the same value as when no
            // filter is given.
            if (where != null && where.Length == 0)
            {
                whereClauseForContracts = null;
            }
            LeaseContractHandler.PopulateCacheTableLeaseContract(whereClauseForContracts, null, null, true);
            LeaseContractHandler.PopulateCacheTableLeaseContractLog(whereClauseForContracts, fromDate, toDate);
        }

        public void ClearCache()
        {
            LeaseContractHandler.ClearCache();
        }

        /// <summary>
        /// Builds the unfiltered change list for one contract straight away; ChangedItemsForReport
        /// stays unset.
        /// </summary>
        public LeaseContractHistory(int leaseId)
        {
            GetHistoryForContract(leaseId);
        }

        /// <summary>
        /// Runs the four collectors in a fixed order (main data, lease objects, additional costs,
        /// deductions), so ChangedItems is grouped by that order rather than sorted by time. If the
        /// contract can't be fetched, the list stays empty.
        /// </summary>
        public void GetHistoryForContract(int leaseId)
        {
            ChangedItems = new List<ChangedLeaseContractItem>();
            var currentContract = LeaseContractHandler.FetchLeaseContractAndDetailsForChangeLog(leaseId);
            if(currentContract != null)
            { 
                GetLeaseChanges(leaseId);
                GetLeasePropertyChanges(leaseId, currentContract);
                GetLeaseAddChanges(leaseId, currentContract);
                GetLeaseDeductionChanges(leaseId, currentContract);
            }
        }

        /// <summary>
        /// Copies items from ChangedItems into ChangedItemsForReport when their change date,
        /// compared by date only, lies between fromDate and toDate inclusive. A non-empty
        /// costCategory that none of the contract's cost items carries skips the whole contract.
        /// For example, a fromDate and toDate on the same day keep every change made at any hour of
        /// that day.
        /// </summary>
        private void CheckChangedItemsAgainstCriterias(LeaseContract currentContract, string fromDate, string toDate, string costCategory)
        {
            if(!string.IsNullOrEmpty(costCategory))
            {
                if(!IsContractContainingItemsWithCostCategory(currentContract, costCategory))
                {
                    return;
                }
            }
            foreach (ChangedLeaseContractItem item in ChangedItems)
            {
                // Items without a TimeOfChange, such as deletions with no logged date, are never
                // reported.
                if (item.TimeOfChange.HasValue)
                {
                    // Both bounds are parsed with Convert.ToDateTime for each item, so they must
                    // be text the current culture reads as dates.
                    if(item.TimeOfChange.Value.Date >= Convert.ToDateTime(fromDate).Date)
                    {
                        if(item.TimeOfChange.Value.Date <= Convert.ToDateTime(toDate).Date)
                        {
                            ChangedItemsForReport.Add(ConvertChangedItemToReportItem(item, currentContract));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks lease objects, additional costs and deductions in turn and returns true on the
        /// first item whose CostCategory, as text, equals costCategory. A null collection is
        /// skipped, and an empty category gives false.
        /// </summary>
        private bool IsContractContainingItemsWithCostCategory(LeaseContract currentContract, string costCategory)
        {
            if (string.IsNullOrEmpty(costCategory))
            {
                return false;
            }
            if(currentContract.LeaseContractLeaseObjects != null)
            {
                foreach (var item in currentContract.LeaseContractLeaseObjects)
                {
                    if(item.CostCategory.ToString() == costCategory)
                    {
                        return true;
                    }
                }
            }
            if (currentContract.LeaseContractAdditionalCosts != null)
            {
                foreach (var item in currentContract.LeaseContractAdditionalCosts)
                {
                    if (item.CostCategory.ToString() == costCategory)
                    {
                        return true;
                    }
                }
            }
            if (currentContract.LeaseContractDeductions != null)
            {
                foreach (var item in currentContract.LeaseContractDeductions)
                {
                    if (item.CostCategory.ToString() == costCategory)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the change fields and adds the contract id, the case number, the case worker's
        /// name looked up from its code, and the first customer flagged IsContractPart. With no
        /// such customer, the name and id stay unset.
        /// </summary>
        private ChangedLeaseContractItemForReport ConvertChangedItemToReportItem(ChangedLeaseContractItem changedItem, LeaseContract currentContract)
        {
            var itemToAdd = new ChangedLeaseContractItemForReport();
            itemToAdd.ExpirationDate = changedItem.ExpirationDate;
            itemToAdd.RentEndDate = changedItem.RentEndDate;
            itemToAdd.RentStartDate = changedItem.RentStartDate;
            itemToAdd.CostPrYear = changedItem.CostPrYear;
            itemToAdd.InvoiceAmount = changedItem.InvoiceAmount;
            itemToAdd.Article = changedItem.Article;
            itemToAdd.Note = changedItem.Note;
            itemToAdd.ChangesPerformedBy = changedItem.ChangesPerformedBy;
            itemToAdd.Description = changedItem.Description;
            itemToAdd.FieldContainingChanges = changedItem.FieldContainingChanges;
            itemToAdd.NewValue = changedItem.NewValue;
            itemToAdd.OldValue = changedItem.OldValue;
            itemToAdd.TimeOfChange = changedItem.TimeOfChange;
            itemToAdd.CostCategoryDescription = changedItem.CostCategoryDescription;
            itemToAdd.TableContainingChanges = changedItem.TableContainingChanges;
            itemToAdd.ContractId = currentContract.LeaseIdent;
            itemToAdd.CaseWorker = LeaseContractHandler.GetNameForCaseWorkerCode(currentContract.CaseWorker);
            itemToAdd.CaseNumber = currentContract.CaseNumber;
            if(currentContract.Customers != null)
            {
                foreach (var customer in currentContract.Customers)
                {
                    if (customer.IsContractPart)
                    {
                        itemToAdd.CustomerName = customer.Name;
                        itemToAdd.CustomerId = customer.CustomerNumber;
                        break;
                    }
                }
			}
            return itemToAdd;
        }
        /// <summary>
        /// Report path over every contract the handler returns: both lists are reset, then each
        /// contract is collected and filtered on its own.
        /// </summary>
        public void GetContractHistory(string fromDate, string toDate, string costCategory)
        {
            if(ChangedItems != null)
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
            var all = LeaseContractHandler.FetchAllLeaseContractAndDetailsForChangeLog();
            if (all != null)
            {
                foreach (var item in all)
                {
                    // ChangedItems is emptied for each contract because each report row takes the
                    // current contract's id and customer. Without the clear, earlier contracts'
                    // items would be copied again under later contracts.
                    ChangedItems.Clear();
                    GetLeaseChanges(item.Lealease_id);
                    GetLeasePropertyChanges(item.Lealease_id, item);
                    GetLeaseAddChanges(item.Lealease_id, item);
                    GetLeaseDeductionChanges(item.Lealease_id, item);
                    CheckChangedItemsAgainstCriterias(item, fromDate, toDate, costCategory);
                }
            }
        }

        /// <summary>
        /// Same as the all-contract version but for one contract; if it can't be fetched, both
        /// lists end up empty.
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

            var currentContract = LeaseContractHandler.FetchLeaseContractAndDetailsForChangeLog(leaseId);
            if (currentContract != null)
            {
                GetLeaseChanges(leaseId);
                GetLeasePropertyChanges(leaseId, currentContract);
                GetLeaseAddChanges(leaseId, currentContract);
                GetLeaseDeductionChanges(leaseId, currentContract);
                CheckChangedItemsAgainstCriterias(currentContract, fromDate, toDate, costCategory);
			}
        }
        /// <summary>
        /// Orders the contract log by ModifiedDate. The earliest entry becomes a creation entry,
        /// and each later entry is compared with the one before it, with each differing property
        /// giving one change entry. For example, three log rows yield a creation entry plus the
        /// differences between rows one and two and between rows two and three.
        /// </summary>
        void GetLeaseChanges(int leaseId)
        {
            var contractLogs = LeaseContractHandler.FetchContractLog(leaseId);
            if (contractLogs != null)
            {
                var includeInHistory = LeaseContractMappings.IncludeInContractHistory();
                LeaseContract previousLog = null;
                foreach (var item in contractLogs.OrderBy(m => m.ModifiedDate))
                {
                    if (previousLog != null)
                    {
                        // The mapping decides which properties are compared and, indexed by the
                        // property, supplies the label stored as the changed field. valB is passed
                        // as the old value and valA as the new one.
                        var variances = item.CompareContractProperties(previousLog, includeInHistory);
                        foreach (var variance in variances)
                        {
                            MakeNewChangedLeaseContractItem(includeInHistory[variance.Prop],
                                        item.Description, variance.valB, variance.valA, "Hoveddata", item.ModifiedDate, item.ModifiedBy, "", "", "", item.ExpirationDate, item.RentEndDate, item.RentStartDate, null, null);

                        }
                    }
                    else
                    {
                        // A CreatedDate of DateTime.MinValue counts as unset, so the modification
                        // time stands in.
                        var timeOfChange = item.CreatedDate == DateTime.MinValue ? item.ModifiedDate : item.CreatedDate;
                        MakeNewChangedLeaseContractItem("Kontrakt opprettet",
                                    item.LeaseIdent, null, null, "Hoveddata", timeOfChange, item.CreatedBy, "", "", "", item.ExpirationDate, item.RentEndDate, item.RentStartDate, null, null);
                    }

                    previousLog = item;
                }
            }
        }

        /// <summary>
        /// Works in two passes. Items still on the contract have their log rows plus their current
        /// state compared in order. Items found only in the log have their rows compared, and then
        /// a deletion entry is added.
        /// </summary>
        void GetLeasePropertyChanges(int leaseId, LeaseContract currentContract)
        {
            //Fetch all items currently present in dbo.leaselease
            if (currentContract.LeaseContractLeaseObjects != null)
            {
                foreach (var currentItem in currentContract.LeaseContractLeaseObjects)
                {
                    //Get changes for currentItems in dbo.leaselease
                    var changedContractPropertyItems = LeasePropertyObjectHandler.FetchContractPropertyLog(leaseId, currentItem.LeaseProID);
                    if (changedContractPropertyItems != null)
                    {
                        // Timestamps are adjusted before the current item is appended, so only
                        // logged rows can be moved.
                        CheckModifiedDateForChangedPropertyItems(changedContractPropertyItems);
                        //IMPORTANT: Add currentItem so that objects from dbo.leasepropertyobject has a base to compare against
                        changedContractPropertyItems.Add(currentItem);
                        // The appended current item is sorted by ModifiedDate together with the
                        // log rows, so it is compared wherever its date places it.
                        GetAllChangesForPropertyObjects(changedContractPropertyItems);
                    }
                }
            }

            //Fetch all items from the log that are not in dbo.leaselease and haven't wrongly already been processed.
            var expiredContractPropertyItems = LeasePropertyObjectHandler.FetchAllDistinctExpiredPropertyObjects(leaseId, currentContract);
            if (expiredContractPropertyItems != null)
            {
                foreach (var currentItem in expiredContractPropertyItems)
                {
                    var changedContractPropertyItems = LeasePropertyObjectHandler.FetchContractPropertyLog(leaseId, currentItem.LeaseProID);
                    if (changedContractPropertyItems != null)
                    {
                        GetAllChangesForPropertyObjects(changedContractPropertyItems);
                    }
                    // The deletion entry is added after that item's changes, so it comes last for
                    // it.
                    LogDeletedProperty(currentItem);
                }
            }
        }

        /// <summary>
        /// For each logged row (LoggedBy set) whose ModifiedDate is exactly midnight, moves its
        /// time to one minute after the latest time of day among rows of that date, so it sorts
        /// after same-day rows that carry real times. Example: a midnight row on a day with rows at
        /// 09:15 and 14:30 becomes 14:31; if every row that day is at midnight, the time stays
        /// midnight.
        /// </summary>
        void CheckModifiedDateForChangedPropertyItems(List<LeasePropertyObject> changedContractPropertyItems)
        {
            foreach (var item in changedContractPropertyItems)
            {
                var modifiedDate = item.ModifiedDate;
                if (item.LoggedBy != null && modifiedDate != null)
                {
                    var modDate = modifiedDate.Value;
                    if (modDate.TimeOfDay == new TimeSpan(0, 0, 0))
                    {
                        // The row itself is in the list, so this search always finds a same-date
                        // match, and the adjustment runs for every qualifying row.
                        foreach (var matchingModDate in changedContractPropertyItems)
                        {
                            if (matchingModDate.ModifiedDate != null)
                            {
                                modDate = modifiedDate.Value;
                                if (modDate.Date == matchingModDate.ModifiedDate.Value.Date)
                                {
                                    // Rows adjusted earlier in this pass count too, so two
                                    // midnight rows on a day whose latest time is 14:30 become
                                    // 14:31 and 14:32.
                                    var latestTime = GetLatestTime(modifiedDate, changedContractPropertyItems);
                                    item.ModifiedDate = new DateTime(modDate.Date.Year, modDate.Date.Month, modDate.Date.Day, latestTime.Hours, latestTime.Minutes, latestTime.Seconds);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the latest time of day among rows whose date equals modifiedDate, plus one
        /// minute, or zero when no row that day is later than midnight. The comparison is against
        /// the whole value passed in, so it matches by date only because the caller passes a
        /// midnight time.
        /// </summary>
        TimeSpan GetLatestTime(DateTime? modifiedDate, List<LeasePropertyObject> changedContractPropertyItems)
        {
            var latestTime = new TimeSpan(0, 0, 0);
            foreach (var changedModDate in changedContractPropertyItems.OrderBy(change => change.ModifiedDate))
            {
                if (changedModDate.ModifiedDate != null)
                {
                    if (changedModDate.ModifiedDate.Value.Date == modifiedDate)
                    {
                        if (changedModDate.ModifiedDate.Value.TimeOfDay > latestTime)
                        {
                            latestTime = changedModDate.ModifiedDate.Value.TimeOfDay;
                        }
                    }
                }
            }
            if(latestTime != new TimeSpan(0, 0, 0))
            {
                latestTime = latestTime.Add(new TimeSpan(0, 1, 0));
            }
            return latestTime;
        }

        /// <summary>
        /// Records a lease-object deletion. The logged time is left unset when LoggedDate prints as
        /// the text shown, which is how DateTime.MinValue prints in day.month.year format; such an
        /// entry is then left out by the report's date filter.
        /// </summary>
        void LogDeletedProperty(LeasePropertyObject expiredProperty)
        {
            DateTime? theLoggedDate = null;
            if (expiredProperty.LoggedDate.ToString() != "01.01.0001 00:00:00")
            {
                theLoggedDate = expiredProperty.LoggedDate;
            }
            MakeNewChangedLeaseContractItem("Leieobjekt slettet", expiredProperty.RentObjectCode, null, null, "Leieobjekt", theLoggedDate, expiredProperty.LoggedBy, expiredProperty.CostAccount, expiredProperty.CostCategoryDescription, expiredProperty.Note, null, null, null, expiredProperty.CostPrYear, null);
        }

        /// <summary>
        /// Replays one lease object's rows the same way as the contract log: the earliest row is an
        /// addition, and each later row is compared with the one before it under the cost-item
        /// mapping.
        /// </summary>
        void GetAllChangesForPropertyObjects(List<LeasePropertyObject> changedContractPropertyItems)
        {
            var includeInHistory = LeaseContractMappings.IncludeInContractCostItemHistory();
            LeasePropertyObject previousLog = null;
            foreach (var item in changedContractPropertyItems.OrderBy(contr => contr.ModifiedDate))
            {
                if (previousLog != null)
                {
                    var variances = item.CompareCostItemProperties(previousLog, includeInHistory);
                    foreach (var variance in variances)
                    {
                        MakeNewChangedLeaseContractItem(includeInHistory[variance.Prop],
                                        item.RentObjectCode, variance.valB, variance.valA, "Leieobjekt", item.ModifiedDate, item.ModifiedBy, item.CostAccount, item.CostCategoryDescription, item.Note, null, null, null, item.CostPrYear, null);
                    }
                }
                else
                {
                    // A missing CreatedDate falls back to ModifiedDate.
                    var timeOfChange = item.CreatedDate;
                    if (timeOfChange == null)
                    {
                        timeOfChange = item.ModifiedDate;
                    }
                    MakeNewChangedLeaseContractItem("Leieobjekt lagt til",
                                item.RentObjectCode, null, null, "Leieobjekt", timeOfChange, item.CreatedBy, item.CostAccount, item.CostCategoryDescription, item.Note, null, null, null, item.CostPrYear, null);
                }

                previousLog = item;
            }
        }

        /// <summary>
        /// Mirrors GetLeasePropertyChanges for additional costs, but without the midnight-time
        /// adjustment.
        /// </summary>
        void GetLeaseAddChanges(int leaseId, LeaseContract currentContract)
        {
            //Fetch all items currently present in dbo.leaseadd
            if (currentContract.LeaseContractAdditionalCosts != null)
            {
                foreach (var currentItem in currentContract.LeaseContractAdditionalCosts)
                {
                    //Get changes for currentItems in dbo.leaseadd
                    var changedContractAddItems = LeaseAdditionalCostHandler.FetchContractAdditionalCostsLog(leaseId, currentItem.LeaseAddID);
                    if (changedContractAddItems != null)
                    {
                        //IMPORTANT: Add currentItem so that objects from dbo.leaseaddlog has a base to compare against
                        changedContractAddItems.Add(currentItem);
                        GetAllChangesForAdditionalCosts(changedContractAddItems);
                    }
                }
            }

            //Fetch all items from the log that are not in dbo.leaseadd and haven't wrongly already been processed.
            var expiredContractAddItems = LeaseAdditionalCostHandler.FetchAllDistinctExpiredCosts(leaseId, currentContract);
            if (expiredContractAddItems != null)
            {
                foreach (var currentItem in expiredContractAddItems)
                {
                    var changedContractAddItems = LeaseAdditionalCostHandler.FetchContractAdditionalCostsLog(leaseId, currentItem.LeaseAddID);
                    if (changedContractAddItems != null)
                    {
                        GetAllChangesForAdditionalCosts(changedContractAddItems);
                    }
                    // The label passed here becomes both the table name and, with " slettet"
                    // appended, the field text.
                    LogDeletedCost(currentItem, "Tilleggskostnad");
                }
            }
        }

        /// <summary>
        /// Replays one additional cost's rows under the other-cost mapping. Unlike lease-object
        /// entries, these entries also carry InvoiceAmount.
        /// </summary>
        void GetAllChangesForAdditionalCosts(List<LeaseAdditionalCost> changedContractAddItems)
        {
            var includeInHistory = LeaseContractMappings.IncludeInContractOtherCostItemHistory();
            LeaseAdditionalCost previousLog = null;
            foreach (var item in changedContractAddItems.OrderBy(contr => contr.ModifiedDate))
            {
                if (previousLog != null)
                {
                    var variances = item.CompareCostItemProperties(previousLog, includeInHistory);
                    foreach (var variance in variances)
                    {
                        MakeNewChangedLeaseContractItem(includeInHistory[variance.Prop],
                                        item.CostItemDescription, variance.valB, variance.valA, "Tilleggskostnader", item.ModifiedDate, item.ModifiedBy, item.CostAccount, item.CostCategoryDescription, item.Note, null, null, null, item.CostPrYear, item.InvoiceAmount);
                    }
                }
                else
                {
                    var timeOfChange = item.CreatedDate;
                    if(timeOfChange == null)
                    {
                        timeOfChange = item.ModifiedDate;
                    }
                    MakeNewChangedLeaseContractItem("Tilleggskostnad lagt til",
                                item.CostItemDescription, null, null, "Tilleggskostnader", timeOfChange, item.CreatedBy, item.CostAccount, item.CostCategoryDescription, item.Note, null, null, null, item.CostPrYear, item.InvoiceAmount);
                }

                previousLog = item;
            }
        }

        /// <summary>
        /// Builds the field label as typeOfObject followed by " slettet" and also uses typeOfObject
        /// as the table name. A LoggedDate that prints as the shown text leaves the time unset.
        /// </summary>
        void LogDeletedCost(LeaseAdditionalCost expiredCost, string typeOfObject)
        {
            DateTime? theLoggedDate = null;
            if (expiredCost.LoggedDate.ToString() != "01.01.0001 00:00:00")
            {
                theLoggedDate = expiredCost.LoggedDate;
            }
            MakeNewChangedLeaseContractItem(typeOfObject + " slettet", expiredCost.CostItemDescription, null, null, typeOfObject, theLoggedDate, expiredCost.LoggedBy, expiredCost.CostAccount, expiredCost.CostCategoryDescription, expiredCost.Note, null, null, null, expiredCost.CostPrYear, expiredCost.InvoiceAmount);
        }

        /// <summary>
        /// Deduction counterpart of GetLeaseAddChanges, matching current rows by LeaseSubID.
        /// </summary>
        void GetLeaseDeductionChanges(int leaseId, LeaseContract currentContract)
        {
            //Fetch all items currently present in dbo.leasesubsidy
            if (currentContract.LeaseContractDeductions != null)
            {
                foreach (var currentItem in currentContract.LeaseContractDeductions)
                {
                    //Get changes for currentItems in dbo.leasesubsidy
                    var changedContractDeductionItems = LeaseDeductionHandler.FetchContractDeductionsLog(leaseId, currentItem.LeaseSubID);
                    if (changedContractDeductionItems != null)
                    {
                        //IMPORTANT: Add currentItem so that objects from dbo.leasesubsidylog has a base to compare against
                        changedContractDeductionItems.Add(currentItem);
                        GetAllChangesForDeductions(changedContractDeductionItems);
                    }
                }
            }

            //Fetch all items from the log that are not in dbo.leasesubsidy and haven't wrongly already been processed.
            var expiredContractDeductionItems = LeaseDeductionHandler.FetchAllDistinctExpiredDeductions(leaseId, currentContract);
            if (expiredContractDeductionItems != null)
            {
                foreach (var currentItem in expiredContractDeductionItems)
                {
                    var changedContractDeductionItems = LeaseDeductionHandler.FetchContractDeductionLog(leaseId, currentItem.LeaseSubID);
                    if (changedContractDeductionItems != null)
                    {
                        GetAllChangesForDeductions(changedContractDeductionItems);
                    }
                    // Goes to the LeaseDeduction overload of LogDeletedCost with the label
                    // Fradrag.
                    LogDeletedCost(currentItem, "Fradrag");
                }
            }
        }

        /// <summary>
        /// Uses the same other-cost mapping as additional costs and labels entries Fradrag.
        /// </summary>
        void GetAllChangesForDeductions(List<LeaseDeduction> changedContractDeductionItems)
        {
            var includeInHistory = LeaseContractMappings.IncludeInContractOtherCostItemHistory();
            LeaseDeduction previousLog = null;
            foreach (var item in changedContractDeductionItems.OrderBy(contr => contr.ModifiedDate))
            {
                if (previousLog != null)
                {
                    var variances = item.CompareCostItemProperties(previousLog, includeInHistory);
                    foreach (var variance in variances)
                    {
                        MakeNewChangedLeaseContractItem(includeInHistory[variance.Prop],
                                        item.CostItemDescription, variance.valB, variance.valA, "Fradrag", item.ModifiedDate, item.ModifiedBy, item.CostAccount, item.CostCategoryDescription, item.Note, null, null, null, item.CostPrYear, item.InvoiceAmount);
                    }
                }
                else
                {
                    var timeOfChange = item.CreatedDate;
                    if (timeOfChange == null)
                    {
                        timeOfChange = item.ModifiedDate;
                    }
                    MakeNewChangedLeaseContractItem("Fradrag lagt til",
                                item.CostItemDescription, null, null, "Fradrag", timeOfChange, item.CreatedBy, item.CostAccount, item.CostCategoryDescription, item.Note, null, null, null, item.CostPrYear, item.InvoiceAmount);
                }

                previousLog = item;
            }
        }

        /// <summary>
        /// Overload for deductions; it builds the same entry as the additional-cost version.
        /// </summary>
        void LogDeletedCost(LeaseDeduction deduction, string typeOfObject)
        {
            DateTime? theLoggedDate = null;
            if (deduction.LoggedDate.ToString() != "01.01.0001 00:00:00")
            {
                theLoggedDate = deduction.LoggedDate;
            }
            MakeNewChangedLeaseContractItem(typeOfObject + " slettet", deduction.CostItemDescription, null, null, typeOfObject, theLoggedDate, deduction.LoggedBy, deduction.CostAccount, deduction.CostCategoryDescription, deduction.Note, null, null, null, deduction.CostPrYear, deduction.InvoiceAmount);
        }

        /// <summary>
        /// Every collector ends here, and the new item is appended to ChangedItems. Old and new
        /// values pass through CheckForDateTime before becoming text. A null timeOfChange, and any
        /// of the three contract dates that is null or DateTime.MinValue, leave the matching
        /// property unset.
        /// </summary>
        void MakeNewChangedLeaseContractItem(string fieldContainingChanges, string description, object oldValue, object newValue, string tableName, DateTime? timeOfChange, string changedBy, 
            string costArticle, string costCategoryDescription, string costNote, DateTime? expirationdate, DateTime? rentenddate, DateTime? rentstartdate, decimal? costpryear, decimal? invoiceamount)
        {
            var anItem = new ChangedLeaseContractItem();
            anItem.FieldContainingChanges = fieldContainingChanges;
            anItem.Description = description;
            // The ?. keeps null as null instead of making text, as in the creation and deletion
            // entries that pass no values.
            anItem.OldValue = CheckForDateTime(oldValue)?.ToString();
            anItem.NewValue = CheckForDateTime(newValue)?.ToString();
            anItem.TableContainingChanges = tableName;
            if (timeOfChange != null)
            {
                anItem.TimeOfChange = timeOfChange.Value;
            }
            anItem.ChangesPerformedBy = changedBy;
            anItem.Article = costArticle;
            anItem.Note = costNote;
            anItem.CostCategoryDescription = costCategoryDescription;
            anItem.CostPrYear = costpryear;
            if (expirationdate != null && expirationdate != DateTime.MinValue)
            {
                anItem.ExpirationDate = expirationdate;
            }
            if (rentenddate != null && rentenddate != DateTime.MinValue)
            {
                anItem.RentEndDate = rentenddate;
            }
            if (rentstartdate != null && rentstartdate != DateTime.MinValue)
            {
                anItem.RentStartDate = rentstartdate;
            }
            anItem.InvoiceAmount = invoiceamount;
            ChangedItems.Add(anItem);
        }

        /// <summary>
        /// A DateTime becomes the current culture's short date string with the time dropped, and
        /// DateTime.MinValue becomes null. Any other value is returned unchanged.
        /// </summary>
        private object CheckForDateTime(object value)
        {
            if (value is DateTime)
            {
                var old = (DateTime)value;
                if (old != DateTime.MinValue)
                {
                    return old.Date.ToString("d");
                }
                return null;
            }
            else
            {
                return value;
            }
        }
    }
}
