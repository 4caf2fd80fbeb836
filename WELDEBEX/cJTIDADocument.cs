/*
 * Holds one IDA search result built by CreateJTIDAList; each value is fixed in the constructor and
 * exposed through read-only properties.
 */
using System;

namespace WELDEBEX
{
    public class cJTIDADocument
    {
        private string s_doctitle;
        private string s_docsubtitle;
        private string s_doctype;
        private DateTime d_docdate;
        private string s_docowner;
        private int i_docid;

        /// <summary>
        /// Arguments arrive as id, title, type, date, owner and subtitle, matching the call in
        /// CreateJTIDAList. Type and owner are already looked-up texts, and are empty when the id
        /// was unknown.
        /// </summary>
        public cJTIDADocument(int i_di, string s_dti, string s_dty, DateTime d_dda, string s_do, string s_dsti)
        {
            s_doctitle = s_dti;
            s_doctype = s_dty;
            d_docdate = d_dda;
            s_docowner = s_do;
            i_docid = i_di;
            s_docsubtitle = s_dsti;
        }

        public string DocTitle
        {
            get
            {
                return s_doctitle;
            }
        }

        public string DocSubTitle
        {
            get
            {
                return s_docsubtitle;
            }
        }


        public string DocType
        {
            get
            {
                return s_doctype;
            }
        }

        public DateTime DocDate
        {
            get
            {
                return d_docdate;
            }
        }

        public string DocOwner
        {
            get
            {
                return s_docowner;
            }
        }

        /// <summary>
        /// The IDA document number, which CreateOneJTDocObject stores as text in ekstern_ref and in
        /// dok_ref after the IDA- prefix.
        /// </summary>
        public int IDADocID
        {
            get
            {
                return i_docid;
            }
        }
    }
}
