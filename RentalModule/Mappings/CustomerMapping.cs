/*
 * Builds a new dictionary on each call that pairs five customer property names with lower-case
 * field names.
 */
using System.Collections.Generic;

namespace RentalModule.Mappings
{
    public class CustomerMapping
    {
		public static Dictionary<string, string> CustomerTableMapping()
		{
           return new Dictionary<string, string>
           {
               {"EcoRepID", "ecorep_id"},
               {"CustomerName", "name"},
               {"CustomerType", "ecorep_type"},
               {"ImageId", "old_id"},
               {"CustomerNumber", "rep_ident"}
           };
		}
    }
}
