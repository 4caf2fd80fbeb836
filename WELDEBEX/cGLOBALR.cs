/*
 * ParentCodes is a list of NameValuePair used like a string dictionary: each lookup scans the list
 * and acts on the first pair whose Name matches.
 */
namespace WELDEBEX
{
	using System;
	using System.Windows.Forms;

	using JTDBConn;
	using JTUserMessage;
	using JTLib;

    [Serializable]
    public class ParentCodes : System.Collections.Generic.List<NameValuePair>
    {
        /// <summary>
        /// A missing key reads as null, and assigning to a missing key does nothing instead of
        /// adding a pair.
        /// </summary>
        public string this[string key]
        {
            get
            {
                string val = null;
                NameValuePair nvp = this.Find(item => item.Name == key);

                if (nvp != null)
                {
                    val = nvp.Value;
                }
                return val;
            }
            set
            {
                NameValuePair nvp = this.Find(item => item.Name == key);

                if (nvp != null)
                {
                    nvp.Value = value;
                }
            }
        }

        /// <summary>
        /// There is no duplicate check, so a repeated name stays hidden behind the first pair with
        /// that name.
        /// </summary>
        public void Add(string name, string value)
        {
            Add(new NameValuePair(name, value));
        }

        public bool ContainsKey(string name)
        {
            NameValuePair nvp = this.Find(item => item.Name == name);
            if (nvp != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


    }

    public class NameValuePair
    {
        public string Name;
        public string Value;

        public NameValuePair(string name, string value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Leaves Name and Value null.
        /// </summary>
        public NameValuePair()
        {
        }

    }
}
