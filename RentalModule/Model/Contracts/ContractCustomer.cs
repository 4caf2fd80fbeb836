/*
 * Represents a customer as linked to one rental contract. It adds an address id, two lease link
 * ids, flags for contract party and payer, and a percentage share of payment. Display attributes
 * give each property an order and a Norwegian label.
 */
using System.ComponentModel.DataAnnotations;

namespace RentalModule.Model.Contracts
{
    public class ContractCustomer : Customer
    {
        private int? _AddressID;
       [Display(Order = -1)]
        public int? AddressID
        {
            get { return _AddressID; }
            set { _AddressID = value; }
        }

       [Display(Order = -1)]
       public int LeaseRepId { get; set; }
       [Display(Order = -1)]
        public int LealeaseId { get; set; }
       [Display(Order = 6, Name = "Kontraktspart")]
        public bool IsContractPart { get; set; }
        [Display(Order = 6, Name = "Betaler")]
        public bool IsPayer { get; set; }
        /// <summary>
        /// Stored as a plain decimal. The code shown does not check its range, or that the shares
        /// on a contract add up to any total.
        /// </summary>
        [Display(Order = 8, Name = "Prosentvis fordeling")]
        public decimal PercentagePayment { get; set; }
    }
}
