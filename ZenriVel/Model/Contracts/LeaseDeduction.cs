/*
 * A lease deduction is a LeaseOtherCostItem with an added integer LeaseSubID.
 */
using ZenriVel.ExtensionMethods;
using ZenriVel.BusinessLogicHandlers;
using ZenriVel.DatabaseHandlers;
using FDVLib;
using System.ComponentModel.DataAnnotations;

namespace ZenriVel.Model.Contracts
{
    public class LeaseDeduction : LeaseOtherCostItem
    {
        public int LeaseSubID { get; set; }
    }
}
