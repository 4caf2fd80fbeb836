using System;
using System.Collections.Generic;
using System.Linq;
using InitiativeModule.Database;

namespace InitiativeModule.Models
{
    /// <summary>
    ///     Supplier Model
    /// </summary>
    [Serializable]
    public class Supplier : CodeDescription
    {
        /// <summary>
        /// Loaded once on first access and kept for the life of the process, without refresh.
        /// </summary>
        private static List<Supplier> suppliers;

        /// <summary>
        /// Gets all suppliers in database
        /// </summary>
        public static List<Supplier> Suppliers
        {
            get
            {
                if (suppliers == null)
                {
                    // The mapping tells the loader which columns fill Code and Description.
                    suppliers = CodeDescriptionDatabaseHandler.Instance.GetAllSuppliers(CodeDescriptionMapping());
                }
                return suppliers;
            }
        }

        /// <summary>
        /// Gets a specific supplier from supplier code
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        internal static Supplier GetSupplierForCode(string code)
        {
            // Matching is exact and case-sensitive; with duplicate codes the first in list order
            // wins.
            Supplier supplier = Suppliers.FirstOrDefault(x => x.Code == code);
            if (supplier == null)
            {
                // An unknown code gives a placeholder holding just the code, never null.
                supplier = new Supplier { Code = code };
            }
            return supplier;
        }

        /// <summary>
        /// Mapping to Database columns
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> CodeDescriptionMapping()
        {

            // Keys are the property names on the base class and values the supplier table columns.
            return new Dictionary<string, string> { { "Code", "lev_k" }, { "Description", "levnavn" } };
        }
    }
}
