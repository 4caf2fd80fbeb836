/*
 * Base for the lookup entries: a code and a description, ordering by description, and a mapping
 * from property names to stored field names.
 */
using System.Collections.Generic;

namespace InitiativeModule.Models {
    [System.SerializableAttribute()]
    public class CodeDescription : System.IComparable
    {
        private string _Code = "";
        public string Code
        {
            get { return _Code; }
            set { _Code = value; }
        }
        public string Description { get; set; }

        /// <summary>
        /// Sorts by Description and treats a null description, a null argument or a
        /// non-CodeDescription argument as the empty string, so "B" compared with null gives a
        /// positive result.
        /// </summary>
        public int CompareTo(object obj)
        {
            var comparer = "";

            if (obj != null)
            {
                var other = obj as CodeDescription;

                comparer = other != null && other.Description != null ? other.Description : "";
            }

            return (Description != null ? Description : "").CompareTo((comparer != null ? comparer : ""));
        }

        public override string ToString()
        {
            return Description;
        }

        /// <summary>
        /// The description's field name is "description_" followed by the current language suffix.
        /// </summary>
        public static Dictionary<string, string> CodeDescriptionMapping()
        {
            return new Dictionary<string, string>
            {
                { "Code","code"},
                { "Description","description_" + FDVLib.cStartData.LangSuffix}
            };
        }
    }
}
