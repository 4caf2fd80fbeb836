/*
 * Holds the settings of one form field. These are its table and column, field type, list-of-values
 * SQL and type, validation text and type, mandatory and update rules, caption, layout position,
 * sort order and a detail value. The nine- and ten-argument constructors forward to the
 * twelve-argument one and pass null for what they lack. The two-argument and empty constructors
 * leave most fields at their initial values. Besides the constructors, only TeknVerdi,
 * DefaultValue and UpdateForVariant do more than store and return a field.
 */
using System;
using System.Data.OleDb;
using FDVUserMessage;
using FDVDBLobs;
using WelriLix;
using System.Resources;
using CommonLibraries.ApplicationResources;
using CommonLibraries.DatabaseManager;

namespace FDVLib
{
    /// <summary>
    /// Public class for control settings
    /// </summary>
    public class cControl
    {
        /// <summary>
        /// Public class for control settings
        /// </summary>
        public cControl(string s_table, string s_fieldname, bool b_binded, string sField,
       string sLOVType, string sLOVText, string sVALType, string sVALText, string sMandatory, string supdateallowed, string s_dspsql, string sDefaultvalue)
        {
            sLOVT = sLOVType;
            sLOV = sLOVText;
            sValidatetype = sVALType;
            sValidate = sVALText;
            mandatory = sMandatory;
            fieldtype = sField;
            tablename = s_table;
            fieldname = s_fieldname;
            // A null or empty display SQL falls back to the validation text. So DSPSQL is null or
            // empty only when sVALText is too. Example: sVALText "select 1 from t" with s_dspsql
            // "" gives DSPSQL "select 1 from t".
            if (s_dspsql == null || s_dspsql.Length == 0)
            {
                sdspsql = sVALText;
            }
            else
            {
                sdspsql = s_dspsql;
            }
            updateallowed = supdateallowed;
            iTeknVerdi = 0;
            b_bindedvalue = b_binded;
            sdefault = sDefaultvalue;

        }
        /// <summary>
        /// Forwards with no display SQL and no default value. DSPSQL therefore takes sVALText, and
        /// DefaultValue returns null.
        /// </summary>
        public cControl(string s_table, string s_fieldname, bool b_binded, string sField,
        string sLOVType, string sLOVText, string sVALType, string sVALText, string sMandatory, string supdateallowed)
            : this(s_table, s_fieldname, b_binded, sField, sLOVType, sLOVText, sVALType, sVALText, sMandatory, supdateallowed, null, null)
        {
        }
        /// <summary>
        /// A control without an update rule (UpdateAllowedField null: the field may be changed),
        /// display SQL or default value.
        /// </summary>
        public cControl(string s_table, string s_fieldname, bool b_binded, string sField,
        string sLOVType, string sLOVText, string sVALType, string sVALText, string sMandatory)
            : this(s_table, s_fieldname, b_binded, sField, sLOVType, sLOVText, sVALType, sVALText, sMandatory, null, null, null)
        {
        }
        /// <summary>
        /// Sets only the field name and type. LOV, validation, mandatory, update and table fields
        /// stay null, SortIndex stays -1 and Sorting stays ASC.
        /// </summary>
        public cControl(string s_fieldname, string sField)
        {
            fieldtype = sField;
            fieldname = s_fieldname ;
        }
        /// <summary>
        /// Every field keeps its initial value: strings and objects null, numbers 0, flags false,
        /// SortIndex -1 and Sorting ASC.
        /// </summary>
        public cControl()
        {

        }

        // Fields
        private string sdspsql;
        /// <summary>
        /// Raw default as given to the constructor; there is no setter. It is read only through
        /// DefaultValue, which maps its tokens.
        /// </summary>
        private string sdefault;
        private string sLOVT;
        private string sLOV;
        private string sValidate;
        private string sValidatetype;
        private object objLOV_btn;
        private object detValue;
        private bool b_bindedvalue;
        private string tablename;
        private string controlname;
        private string fieldname;
        private string fieldtype;
        private string fieldcaption;
        private string mandatory;
        private string updateallowed;
        private string seventtype;
        private string scalculate;
        private int iTeknVerdi;
        private int iwebcol, iwebrow;
        private bool b_layout;
        /// <summary>
        /// -1 stands for no sort position until SortIndex is set. The sort direction starts as the
        /// text ASC.
        /// </summary>
        private int isortindex = -1;
        private string ssort = "ASC";
       
        public string Sorting
        {
            get { return ssort; }
            set { ssort = value; }
        }
        public int SortIndex
        {
            get { return isortindex; }
            set { isortindex = value; }
        }
        public object TeknVerdi
        {
            get
            {
                return iTeknVerdi;
            }
            set
            {
                // The property is typed object, but the value is unboxed straight to int. A boxed
                // long, a string or null therefore throws InvalidCastException or
                // NullReferenceException instead of being converted.
                iTeknVerdi = (int)value;
            }
        }
        public bool LayoutView
        {
            get
            {
                return b_layout;
            }
            set
            {
                b_layout = value; ;
            }
        }
        public bool DataBinded
        {
            get
            {
                return b_bindedvalue;
            }
            set
            {
                b_bindedvalue = value;
            }
        }
        public string FieldCaption
        {
            get
            {
                return fieldcaption;
            }
            set
            {
                fieldcaption = value;
            }
        }
        public string FieldCalculate
        {
            get { return scalculate; }
            set { scalculate = value; }
        }
        public string ControlName
        {
            get { return controlname; }
            set { controlname = value; }
        }
        public string FieldName
        {
            get
            {
                return fieldname;
            }
            set
            {
                fieldname = value;
            }
        }
        public string FieldTable
        {
            get
            {
                return tablename;
            }
            set
            {
                tablename = value;
            }
        }
        public string FieldType
        {
            get
            {
                return fieldtype;
            }
            set
            {
                fieldtype = value;
            }
        }
        public object DetValue
        {
            get { return detValue; }
            set { detValue = value; }
        }
        public string ControlValidateType
        {
            get { return sValidatetype; }
            set { sValidatetype = value; }
        }
        public string ControlValidate
        {
            get
            {
                return sValidate;
            }
            set { sValidate = value; }
        }
        public string DSPSQL
        {
            get
            {

                return sdspsql;
            }
            set { sdspsql = value; }
        }
        /// <summary>
        /// Read-only. The token YEAR is replaced by the current year and PERIOD by a fixed string; every other stored
        /// value, null included, is returned as it is.
        /// </summary>
        public string DefaultValue
        {
            get
            {
                // The comparisons are ordinal and case-sensitive, so "year" or " YEAR" is returned
                // unchanged rather than replaced.
                if (sdefault == "YEAR")
                {
                    return DateTime.Now.Year.ToString();
                }
                else if (sdefault == "PERIOD")
                {
                    return "3";

                }
                else
                {
                    return sdefault;
                }
            }
        }
        public string ControlLOV
        {
            get { return sLOV; }
            set { sLOV = value; }
        }
        public string MandatoryField
        {
            get
            {

                return mandatory;
            }
            set { mandatory = value; }
        }
        public string UpdateAllowedField
        {
            get
            {

                return updateallowed;
            }
            set { updateallowed = value; }
        }
        public string ControlLOVType
        {
            get { return sLOVT; }
            set { sLOVT = value; }
        }
        public object LOV_btn
        {
            get { return objLOV_btn; }
            set { objLOV_btn = value; }
        }
        public string EventType
        {
            get { return seventtype; }
            set { seventtype = value; }
        }
        public int WebCol
        {
            get
            {
                return iwebcol;
            }
            set
            {
                iwebcol = value;
            }
        }
        public int WebRow
        {
            get
            {
                return iwebrow;
            }
            set
            {
                iwebrow = value;
            }
        }
        /// <summary>
        /// Acts only when s_cat is exactly "J" and s_var ends in U, H, D or I. s_var must then be
        /// non-null, and sLOV must be non-null when the suffix matches. Any other category or
        /// suffix leaves sLOV untouched.
        /// </summary>
        public void UpdateForVariant(string s_cat, string s_var)
        {
            if (s_cat == "J")
            {
                if (s_var.EndsWith("U") || s_var.EndsWith("H") || s_var.EndsWith("D") || s_var.EndsWith("I"))
                {
                    // Only a list-of-values SQL that already refers to t23jobb_kategori is swapped
                    // for the fixed query, ordered by its second column. Example: s_cat "J", s_var
                    // "XU" and an sLOV naming that table get the fixed query; the same sLOV with
                    // s_var "XA" keeps its text.
                    if (sLOV.IndexOf("t23jobb_kategori") > -1)
                    {
                        sLOV = "select jobbkat_k kode, beskrivelse_lang navn from t23jobb_kategori order by 2";
                    }
                }
            }
        }
    }
}
