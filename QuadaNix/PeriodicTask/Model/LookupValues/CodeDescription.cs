/*
 * Pairs a code with a description and orders instances by description text, so sorted lookup lists
 * read alphabetically. A null description on either side, a null argument, or an argument that is
 * not a CodeDescription all compare as an empty string. The static mapping ties both properties to
 * column names, and the description column carries the current language suffix.
 */
using System;
using System.Collections.Generic;
using FDVLib;

namespace QuadaNix.PeriodicTask.Model.LookupValues
{
    [Serializable]
    public class CodeDescription : IComparable
    {
        private string _Code = "";

        public string Code 
        {
            get
            {
                return _Code; 
            
            }
            set
            {
                _Code = value;
            }
        }
        public string Description { get; set; }

        public int CompareTo(object obj)
        {
            string otherDescr = "";

            if (obj != null)
            {
                CodeDescription otherCD = obj as CodeDescription;

                otherDescr = (otherCD == null || otherCD.Description == null) ? "" : otherCD.Description;

            }

            // Example: description "Bergen" against a null description compares "Bergen" with "",
            // which gives a positive result.
            return (Description == null ? "" : Description).CompareTo(otherDescr);

        }
        public override string ToString()
        {
            // Returns null when no description was set.
            return Description;
        }


        public static Dictionary<string, string> CodeDescriptionMapping()
        {
            return new Dictionary<string, string>()
            {
                {"Code", "code"},

                {"Description", "description_" + cStartData.LangSuffix}
            };
        }
    }
}
