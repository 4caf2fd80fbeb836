/*
 * Holds one contract's identity, description, rent period, expiration date, FreqType and MVACode
 * as plain settable properties; its non-nullable DateTime fields hold DateTime.MinValue until set.
 */
using System;
using ZenriVel.ExtensionMethods;
using ZenriVel.BusinessLogicHandlers;
using ZenriVel.DatabaseHandlers;
using FDVLib;
using System.ComponentModel.DataAnnotations;

namespace ZenriVel.Model.Contracts.ChangeLogItems
{
    public class ChangeLogContractItem
    {
        public string LeaseIdent { get; set; }
        public string Description { get; set; }
        public DateTime RentFromDate { get; set; }
        public DateTime RentToDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public string FreqType { get; set; }
        public string MVACode { get; set; }

    }
}
