/*
 * Holds four values behind get/set properties that store and return them unchanged, with no checks
 * or other logic.
 */
using System.Data;

namespace QuadaNix
{
    public class LastPopulate
    {

        #region Attributes

        /// <summary>
        /// Starts as null until S_type is assigned, and the getter returns it as is.
        /// </summary>
        private string s_type;

        /// <summary>
        /// DataSet is a reference type, so Ds hands out the same object that was set, and changes
        /// made through it are seen by every holder.
        /// </summary>
        private DataSet ds;

        private string s_listtable;

        /// <summary>
        /// Defaults to false until B_edit is set.
        /// </summary>
        private bool b_edit;

        #endregion


        #region Properties

        public string S_type
        {
            get
            {
                return s_type;
            }
            set
            {
                this.s_type = value;   
            }
        }

        public DataSet Ds
        {
            get
            {
                return ds;
            }
            set
            {
                this.ds = value;
            }
        }

        public string S_listtable
        {
            get
            {
                return s_listtable;
            }
            set
            {
                this.s_listtable = value;
            }
        }

        public bool B_edit
        {
            get
            {
                return b_edit;
            }
            set
            {
                this.b_edit = value;
            }
        }

        #endregion

    }

}
