/*
 * Serves as the base code/description lookup value: instances sort and display by their
 * description, and a static map ties property names to database column names.
 */
using System;
using System.Collections.Generic;

namespace RentalModule.Model.LookupValues
{
    [Serializable]
    public class CodeDescription : IComparable
    {
        #region Methods

        #endregion

        private string _Code = "";
        #region Properties

        public string Code
        {
            get { return _Code; }
            set { _Code = value; }
        }
        public string Description { get; set; }
        #endregion

        #region IComparable Members

        /// <summary>
        /// Compares descriptions with a culture-sensitive string comparison; a null argument, an
        /// argument that is not a CodeDescription, or a null Description on either side counts as
        /// the empty string.
        /// </summary>
        public int CompareTo(object obj)
        {
            string otherDescription = "";
            if (obj != null)
            {
                CodeDescription otherCodeDescription = obj as CodeDescription;
                otherDescription = otherCodeDescription != null && otherCodeDescription.Description != null ? otherCodeDescription.Description : "";
            }
            return (this.Description != null ? this.Description : "").CompareTo(otherDescription);
        }

        public override string ToString()
        {
            return Description;
        }
        #endregion
        #region CodeDescriptionMapping
        public static Dictionary<string, string> CodeDescriptionMapping()
        {
            var returnDict = new Dictionary<string, string>();
            returnDict.Add("Code", "code");
            // The column name carries the current language suffix, so the suffix "en" gives
            // "description_en".
            returnDict.Add("Description", "description_" + FDVLib.cStartData.LangSuffix);
            return returnDict;
        }
        #endregion
    }
}
