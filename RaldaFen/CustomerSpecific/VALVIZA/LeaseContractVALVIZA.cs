/*
 * Treats a VALVIZA lease contract as valid only when its contract type, billing type, lease
 * frequency type and rent start date are all set.
 */
using RaldaFen.LeasingContract;
using System;

namespace RaldaFen.CustomerSpecific.VALVIZA
{
    public class LeaseContractVALVIZA: LeaseContract
    {
        public override bool IsValidContract { get
            {
                if (String.IsNullOrEmpty(ContractType)) return false;
                if (String.IsNullOrEmpty(BillingType)) return false;
                if (String.IsNullOrEmpty(LeaFreqType)) return false;
                if (RentStartDate == null) return false;

                return true;
            }
        }

    }
}
