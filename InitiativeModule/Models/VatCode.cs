/*
 * VatCode fills a static cache from CodeDescriptionDatabaseHandler on the first read of VatCodes
 * and resolves codes against it. It builds its display text from whichever of code and description
 * are present.
 */
using InitiativeModule.Database;
using System.Collections.Generic;
using System.Linq;

namespace InitiativeModule.Models
{

    [System.SerializableAttribute()]
    public class VatCode : CodeDescription
    {
        private static List<VatCode> vatCodes;

        public static List<VatCode> VatCodes
        {
            get
            {
                if (vatCodes == null)
                {
                    vatCodes = CodeDescriptionDatabaseHandler.Instance.GetAllVatCodes();
                }

                return vatCodes;
            }
        }

        /// <summary>
        /// An unknown code gives a new, uncached entry holding just that code.
        /// </summary>
        internal static VatCode GetVatCode(string code)
        {
            var foundVatCode = VatCodes.FirstOrDefault(x => x.Code == code);
            if (foundVatCode == null)
            {
                foundVatCode = new VatCode();
                foundVatCode.Code = code;
            }
            return foundVatCode;
        }
        /// <summary>
        /// With both parts non-blank, the text is "code - description". Otherwise a non-empty code
        /// shows alone, so Code "25" without a description gives "25", and an empty code gives the
        /// empty string.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrWhiteSpace(Code) && !string.IsNullOrWhiteSpace(Description))
            {
                if (!string.IsNullOrEmpty(Code))
                {
                    return string.Format("{0} - {1}", Code, Description);
                }
            }
            else
            { 
                if (!string.IsNullOrEmpty(Code))
                {
                    return string.Format("{0}", Code);
                }
            }

            return string.Empty;

        }


    }
}
