/*
 * Works out one regulation run of a lease contract for an invoicing month. The constructor stores
 * the invoice month and year, then derives the regulation period and index years, then picks the
 * percentage. The period comes from the latest previous regulation if the contract has one,
 * otherwise from the contract's own dates. The percentage depends on the contract's regulation
 * method. PerformRegulation then wraps each cost item in a LeaseRegulationItem that copies this
 * period and percentage. The item is kept only when its amounts changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FDVLib;
using CommonLibraries.DatabaseManager;

namespace RaldaFen.LeasingRegulation
{
    /// <summary>
    /// This class represents the regulation of a lease.
    /// </summary>
    public class LeaseRegulation
    {
        #region Properties
        public LeasingContract.LeaseContract LeaseContractForRegulation { get; set; }
        public List<LeaseRegulationItem> LeaseRegulationItems { get; set; }
        public DateTime RegulationPeriodStart { get; set; }
        public DateTime RegulationPeriodEnd { get; set; }
        public int FromIndexMonth { get; set; }
        public int FromIndexYear { get; set; }
        public int ToIndexMonth { get; set; }
        public int ToIndexYear { get; set; }
        public decimal RegulationPercentage { get; set; }
        public bool IsRegulationDue { get; set; }
        #endregion

        #region Methods
        void CalculateIndexPercentage()
        {
            decimal fromValue = decimal.Zero;
            decimal toValue = decimal.Zero;

            // The guard keeps the division from running on a zero base value and leaves the
            // percentage at zero instead.
            if (fromValue != decimal.Zero && toValue != decimal.Zero)
            {
                RegulationPercentage = (toValue - fromValue) / fromValue * 100;
            }
            else
            {
                RegulationPercentage = 0m;
            }
        }

        void CalculateRegulationPercentage()
        {
            // The match is case-sensitive; any code other than "I" or "P" gives zero, which later
            // makes UpdateAmount change nothing.
            switch (LeaseContractForRegulation.RegulationMethod)
            {
                case "I":
                    CalculateIndexPercentage();
                    break;
                case "P":
                    RegulationPercentage = LeaseContractForRegulation.RegulationPercentage;
                    break;
                default:
                    RegulationPercentage = decimal.Zero;
                    break;
            }
        }

        #endregion


        #region Constructors
        public LeaseRegulation()
        { }

        /// <summary>
        /// This method creates a LeaseRegulation object from a lease contract for a given invoicing month and year,
        /// sets the regulation period and calculates the regulation percentage.
        /// </summary>
        /// <param name="contractToBeRegulated"></param>
        /// <param name="invoicingMonth"></param>
        /// <param name="invoicingYear"></param>
        public LeaseRegulation(LeasingContract.LeaseContract contractToBeRegulated, int invoicingMonth, int invoicingYear)
        {
            // The invoice month and year must be stored before SetRegulationPeriod runs, because
            // it reads them to build dates and decide whether regulation is due.
            invoiceMonth = invoicingMonth;
            invoiceYear = invoicingYear;

            LeaseContractForRegulation = contractToBeRegulated;
            LeaseRegulationItems = new List<LeaseRegulationItem>();
            SetRegulationPeriod();
            CalculateRegulationPercentage();
            
        }
        #endregion

        int invoiceMonth, invoiceYear;

        public void PerformRegulation(RaldaFen.LeasingContract.CostItem costItemForRegulation)
        {
            // The item snapshots this regulation's period and percentage; UpdateAmount writes new
            // amounts into the cost item, and only a changed item is recorded.
            var leaseRegItem = new LeaseRegulationItem(costItemForRegulation,this);
            if (leaseRegItem.UpdateAmount())
            {
                this.LeaseRegulationItems.Add(leaseRegItem);
            }
        }

        /// <summary>
        /// Recomputed on each access, so every read in SetRegulationPeriod sorts the previous
        /// regulations again.
        /// </summary>
        LeaseRegulationItem LastRegulation
        {
            get
            {
                return FindLastRegulation();
            }
        }

        LeaseRegulationItem FindLastRegulation()
        {
            if (LeaseContractForRegulation.PreviousLeaseRegulations != null && LeaseContractForRegulation.PreviousLeaseRegulations.Count > 0)
            {
                // Picks the previous regulation with the latest period end; with equal ends, the
                // one later in the list wins, since OrderBy is stable.
                return LeaseContractForRegulation.PreviousLeaseRegulations.OrderBy(t => t.RegulationPeriodEnd).Last();
            }
            else
            {
                return null;
            }
        }

        public void SetRegulationPeriod()
        {
            FromIndexMonth = LeaseContractForRegulation.BaseRegulationMonth;
            ToIndexMonth = LeaseContractForRegulation.BaseRegulationMonth;

            // A zero interval is replaced by one year on the contract object itself, so the change
            // persists beyond this call.
            if (LeaseContractForRegulation.RegulationInterval == 0)
                LeaseContractForRegulation.RegulationInterval = 1;

            // A new run continues where the last one stopped: index month and year from its end,
            // period start the day after its period end.
            if (LastRegulation != null)
            {
                if (LastRegulation.ToIndexMonth > 0)
                {
                    FromIndexMonth = LastRegulation.ToIndexMonth;
                }
                else
                {
                    FromIndexMonth = LeaseContractForRegulation.BaseRegulationMonth;
                }
                if (LastRegulation.ToIndexYear > 0)
                {
                    FromIndexYear = LastRegulation.ToIndexYear;
                }
                else
                {
                    // Without a stored end year, the start index year falls back to two years
                    // before the invoice year.
                    FromIndexYear = invoiceYear - 2;
                }
                if (LastRegulation.RegulationPeriodEnd != DateTime.MinValue)
                {
                    RegulationPeriodStart = LastRegulation.RegulationPeriodEnd.AddDays(1);
                }
                else
                {
                    RegulationPeriodStart = LeaseContractForRegulation.RentStartDate;
                }
            }
            else
            {
                if (LeaseContractForRegulation.RegulationStartDate != DateTime.MinValue)
                {
                    // The start is set one interval before the regulation start date, e.g.
                    // 2021-05-01 with interval 2 gives 2019-05-01.
                    RegulationPeriodStart = LeaseContractForRegulation.RegulationStartDate.AddYears(-LeaseContractForRegulation.RegulationInterval);
                }
                else
                {
                    RegulationPeriodStart = LeaseContractForRegulation.RentStartDate;
                }

                FromIndexYear = RegulationPeriodStart.Year;

                // When the base month is not before the regulation month, the base index belongs
                // to the year before the period start.
                if (LeaseContractForRegulation.BaseRegulationMonth >= LeaseContractForRegulation.RegulationMonth)
                    FromIndexYear--;

                // An original index date, when set, overrides both the month and the year just
                // derived.
                if (LeaseContractForRegulation.OriginalIndexDate != DateTime.MinValue)
                {
                    FromIndexMonth = LeaseContractForRegulation.OriginalIndexDate.Month;
                    FromIndexYear = LeaseContractForRegulation.OriginalIndexDate.Year;
                }
            }

            if (LeaseContractForRegulation.RegulationMethod == "I")
            {
                // Without both months the end stays DateTime.MinValue, which later marks the
                // regulation as not due.
                if (LeaseContractForRegulation.BaseRegulationMonth != 0 && LeaseContractForRegulation.RegulationMonth != 0)
                {
                    int interval = LeaseContractForRegulation.RegulationInterval;

                    // Example: a start year of 2019 with interval 1 and invoice year 2022 gives
                    // 2022 > 2020, so the interval becomes 3.
                    if (invoiceYear > RegulationPeriodStart.Year + LeaseContractForRegulation.RegulationInterval)
                    {
                        //Allow for catchup if the invoice date is later than the regulation date, and you want to run rullering for a later year
                        interval = invoiceYear - RegulationPeriodStart.Year;
                    }

                    ToIndexYear = FromIndexYear + interval;

                    if (LeaseContractForRegulation.BaseRegulationMonth >= LeaseContractForRegulation.RegulationMonth)
                    {
                        // The end is the last day before the regulation month; e.g. ToIndexYear
                        // 2022 with base month 10 and regulation month 1 gives 2022-12-31.
                        RegulationPeriodEnd = new DateTime(ToIndexYear + 1, LeaseContractForRegulation.RegulationMonth, 1).AddDays(-1);
                    }
                    else
                    {
                        RegulationPeriodEnd = new DateTime(ToIndexYear, LeaseContractForRegulation.RegulationMonth, 1).AddDays(-1);
                    }
                }
            }
            else
            {
                // Other methods end the period on the last day of the month before invoicing, e.g.
                // an invoice in March 2024 gives 2024-02-29.
                RegulationPeriodEnd = new DateTime(invoiceYear, invoiceMonth, 1).AddDays(-1);
            }

            // Regulation is due only when an end exists and does not fall after the first day of
            // the invoice month; for methods other than "I" this is always true.
            if (RegulationPeriodEnd == DateTime.MinValue || RegulationPeriodEnd.Date > new DateTime(invoiceYear, invoiceMonth, 1))
            {
                IsRegulationDue = false;
            }
            else
            {
                IsRegulationDue = true;
            }
        }
    }
}
