using System;

using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FDVLib;


namespace FDVSQL

{
    [Serializable]
    public class ParentCodes : List<NameValuePair>
    {
        public bool ProCodesExists;
        public bool ExternalCode;
        /// <summary>
        /// The lookup returns the first pair whose name matches, or null when none does. Setting a
        /// key that does not exist is silently ignored and does not add an entry.
        /// </summary>
        public string this[string key]
        {
            get
            {
                string result = null;

                // Try to get a NVP from the base collection
                NameValuePair nvp = Find(item => item.Name == key);

                // If we found one, assign the return result
                if (nvp != null)
                    result = nvp.Value;

                // But if we found nothing, return null
                return result;
            }
            set
            {
                // set the value for the specified key
                NameValuePair nvp = Find(item => item.Name == key);
                if (nvp != null)
                    nvp.Value = value;
            }
        }

        // Custom Add method allows caller to simply pass name and value
        public void Add(string name, string value)
        {
            // Add a new item using name and value variables
            Add(new NameValuePair(name, value));
        }

        // Custom ContainsKey lets us check to
        // see if a name is in the collection
        public bool ContainsKey(string name)
        {
            if (Find(item => item.Name == name) != null)
                return true;
            return false; // otherwise return false
        }
        public ParentCodes()
        {
            ProCodesExists = false;
            ExternalCode = false;
        }
    }
}
