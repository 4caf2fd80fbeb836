/*
 * Holds one record of a copy operation: the source and target object, their category, and the
 * source and target equipment. All values are set once at construction and exposed read-only.
 */
namespace FDVSQL
{
    public class CopiedObjects
    {	
        private string s_from;
        private string s_to;
        private string s_fromequip;
        private string s_toequip;
        private string s_cat;
        
        public string FromEquip
        {
            get { return s_fromequip; }
        }

        public string ToEquip
        {
            get { return s_toequip; }
        }

        public string FromObject
        {
            get { return s_from; }
        }

        public string ToObject
        {
            get { return s_to; }
        }

        public string ObjectCat
        {
            get { return s_cat; }
        }

        /// <summary>
        /// Argument order differs from field order: the category comes third, between the objects
        /// and the equipment, so positional callers must match that order.
        /// </summary>
        public CopiedObjects(string s_fromobj, string s_toobj, string s_objcat, string s_fromeq, string s_toeq)
        {
            s_from = s_fromobj;
            s_to = s_toobj;
            s_fromequip = s_fromeq;
            s_toequip = s_toeq;
            s_cat = s_objcat;
        }
    }
}
