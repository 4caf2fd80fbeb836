/*
 * Holds a short name and a long name for combo boxes. The constructor takes the long name first,
 * and ToString puts the short one first: ("Norway","NO") shows "NO - Norway".
 */
using DevExpress.XtraEditors.Repository;
using JTLib;
namespace SeldaNex
{
   public class cComboValues
    {
        string sShortName;
        string sLongName;

        public cComboValues(string strLongName,string strShortName)
        {
            sShortName = strShortName;
            sLongName = strLongName;
        }

        public string ShortName
        {
            get {return sShortName ;}
        }

        public string LongName
        {
            get { return sLongName ; }
        }

        public override string  ToString()
        {
            return ShortName + " - " + LongName;
        }
    }
}
