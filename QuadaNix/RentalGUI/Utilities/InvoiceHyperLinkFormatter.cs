/*
 * Formats a value as a fixed invoice-link caption when the format string is "InvoiceLink" and the
 * value is neither null nor prints as "0". Every other case yields an empty string, and the
 * caption's language follows cStartData.LangSuffix.
 */
using System;

namespace QuadaNix.RentalGUI.Utilities
{
    public class InvoiceHyperLinkFormatter: IFormatProvider, ICustomFormatter
    {
        #region Constructors

        public InvoiceHyperLinkFormatter()
        {
        }

        public InvoiceHyperLinkFormatter(int objectId)
        {
        }

        #endregion

        #region ICustomFormatter Members

        /// <summary>
        /// Returning itself only for ICustomFormatter lets String.Format route to Format below.
        /// </summary>
        public object GetFormat(Type format)
        {
            if (format == typeof(ICustomFormatter))
            {
                return this;
            }

            return null;
        }

        public virtual string Format(string format, object arg, IFormatProvider provider)
        {
            string text = "";
            try
            {
                // A null argument or "0" falls through to the final return and gives "".
                if (format == "InvoiceLink")
                {
                    if (arg != null && arg.ToString() != "0")
                    {
                        // Only the suffix "en" gets the English caption; any other suffix gets the
                        // other one.
                        if (FDVLib.cStartData.LangSuffix == "en")
                        {
                            return "Invoice image from OeBS";
                        }
                        else
                        {
                            return "Fakturabilde fra OeBS";
                        }
                    }
                }
                else
                {
                    return "";
                }
            }
            catch (Exception)
            {
                // An exception from ToString or the language lookup yields "" rather than
                // propagating.
                text = "";
            }

            return text;
        }
        #endregion
    }
}
