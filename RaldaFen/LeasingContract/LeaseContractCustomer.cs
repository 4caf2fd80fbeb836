/*
 * A contract customer with contract-part and payer flags and a payment percentage. AddressID
 * reports DefaultAddressID() while no address is set, since 0 means unset, and assigning 0 brings
 * that fallback back.
 */
using FDVLib.DataBaseHandling;

namespace RaldaFen.LeasingContract
{
    public class LeaseContractCustomer : Customer
    {
        #region Properties
        private int _AddressID = 0;
        public int AddressID
        {
            get
            {
                if (_AddressID == 0)
                {
                    return DefaultAddressID();
                }
                else
                {
                    return _AddressID;
                }
            }
            set
            {
                _AddressID = value;
            }
        }

        public bool IsContractPart { get; set; }

        public bool IsPayer { get; set; }

        public decimal PercentagePayment { get; set; }
        #endregion
    }
}
