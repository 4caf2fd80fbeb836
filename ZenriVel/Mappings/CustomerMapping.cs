/*
 * Supplies a new dictionary on each call that pairs each lease-contract customer property name
 * with a database column name. It has the same property-to-column shape as the mappings the lookup
 * classes pass to ToList.
 */
using System.Collections.Generic;
using ZenriVel.BusinessLogicHandlers;
using ZenriVel.DatabaseHandlers;
using System.ComponentModel.DataAnnotations;
using ZenriVel.Mappings;
using ZenriVel.ExtensionMethods;

namespace ZenriVel.Mappings
{
    public class CustomerMapping
    {
        
        public static Dictionary<string, string> LeaseContractCustomersMapping()
        {
            return new Dictionary<string, string>()
            {
                {"EcoRepID", "ecorep_id"},
                {"AddressID", "repaddress_id"},
                {"IsContractPart","contract_flag"},
                {"IsPayer","pay_flag"},
                {"PercentagePayment","lserep_pct"}
            };
        }
    }
}
