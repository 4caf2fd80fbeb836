/*
 * Holds the description of one form field: its table and column, type, caption, list-of-values
 * query and type, validation query and type, display query, mandatory and update flags, default,
 * layout values and a bound flag. The full constructors fill most of these at once, and the
 * properties read and write them afterwards. Implicit conversions let a control pass between this
 * class and FDVLib.cControl by building a new object of the other type. UpdateForVariant may swap
 * the list-of-values query for one category and variant.
 */
using System;
using JTDBConn;
using LanviVan;

namespace JTLib{
public class cControl
{

string sdspsql=null;
string sdefault=null;
	string sLOVT=null;
	string sLOV=null;
string sValidate=null;
	string sValidatetype=null;

    object objLOV_btn=null;
	object detValue=null;
	bool b_bindedvalue = false;
    string tablename=null;
    string controlname=null;
    string fieldname=null;
    string fieldtype=null;
    string fieldcaption=null;
    string mandatory=null;
    string updateallowed=null;
    string seventtype=null;
    string scalculate=null;
	/// <summary>
	/// Stored as an int but exposed through the object-typed TeknVerdi property.
	/// </summary>
	int iTeknVerdi = 0;

    int iwebcol =0;
    int iwebrow=0;


	bool b_layout=false;
	int labelwidth = 0;

	public cControl()
	{
	}

	// The newer windows hold FDVLib's version of this class: each side gets a new control of its
	// own version with the same values.
	public static implicit operator cControl(FDVLib.cControl control)
	{
		// A null source gives null instead of a new control, so callers can convert optional
		// values without checking first.
		if (control == null) return null;
		cControl c = new cControl();
		cFunctions.CopyFields(control, c);
		return c;
	}

	public static implicit operator FDVLib.cControl(cControl control)
	{
		if (control == null) return null;
		FDVLib.cControl c = new FDVLib.cControl();
		cFunctions.CopyFields(control, c);
		return c;
	}
    /// <summary>
    /// Sets only the column name and type; the table, the queries and the flags stay null, and the
    /// bound flag stays false.
    /// </summary>
    public cControl(string s_fieldname, string sField)
    {
        fieldtype = sField;
        fieldname = s_fieldname;
    }

	/// <summary>
	/// Passes null for both the display query and the default, so DSPSQL falls back to the
	/// validation text.
	/// </summary>
	public cControl(string s_table,string s_fieldname,bool b_binded,string sField,
                            string sLOVType,string sLOVText, string sVALType,string sVALText, 
                            string sMandatory, string supdateallowed)
            : this(s_table, s_fieldname, b_binded, sField, sLOVType, sLOVText, sVALType, sVALText, sMandatory, supdateallowed, null, null)
    {
    }

    public cControl(string s_table, string s_fieldname, bool b_binded, string sField,
                            string sLOVType, string sLOVText, string sVALType, string sVALText,
                            string sMandatory, string supdateallowed, string s_dspsql)
            : this(s_table, s_fieldname, b_binded, sField, sLOVType, sLOVText, sVALType, sVALText, sMandatory, supdateallowed, s_dspsql, null)
    {
    }

    /// <summary>
    /// The shorter constructors all end here. It fills every field it is given and leaves caption,
    /// control name, event type, calculation and layout values at their initial values.
    /// </summary>
    public cControl(string s_table, string s_fieldname, bool b_binded, string sField,
                            string sLOVType, string sLOVText, string sVALType, string sVALText,
                            string sMandatory, string supdateallowed, string s_dspsql, string sDefaultvalue)
	{

		sLOVT = sLOVType;
		sLOV=sLOVText;
		sValidatetype=sVALType;
		sValidate=sVALText;
		mandatory=sMandatory;
		fieldtype = sField;
        tablename = s_table;
        fieldname = s_fieldname;
        // Example: with s_dspsql null or "" and sVALText "select a from b", DSPSQL returns "select
        // a from b"; any non-empty s_dspsql is kept instead.
        if (s_dspsql == null || s_dspsql.Length == 0)
        {
            sdspsql = sVALText;
        }
        else
        {
            sdspsql = s_dspsql;
        }
		updateallowed =supdateallowed;
		iTeknVerdi = 0;
		b_bindedvalue=b_binded;
        sdefault = sDefaultvalue;
	}

    /// <summary>
    /// The setter unboxes with (int), so assigning anything other than a boxed int, null included,
    /// throws InvalidCastException; the getter returns the int boxed.
    /// </summary>
    public object TeknVerdi
    {
        get { return iTeknVerdi; }
        set { iTeknVerdi = (int)value; }
    }

    public int LabelWidth
    {
        get { return labelwidth; }
        set { labelwidth = value; }
    }

	public bool LayoutView
	{
		get { return b_layout;}
		set { b_layout = value; }
	}
	public bool DataBinded
	{
		get { return b_bindedvalue;}
		set { b_bindedvalue = value;}
	}

	public string FieldCaption
	{
		get { return fieldcaption; }
		set { fieldcaption=value; }
	}
	public string FieldCalculate
	{
		get	{ return scalculate; }
		set { scalculate=value; }
	}
	public string ControlName
	{
		get	{ return controlname; }
		set { controlname=value; }
	}
	public string FieldName
	{
		get	{ return fieldname; }
		set { fieldname=value; }
	}
	public string FieldTable
	{
		get	{ return tablename; }
		set { tablename=value; }
	}
	public string FieldType
	{
		get	{ return fieldtype; }
		set { fieldtype=value; }
	}
	public object DetValue
    {
		get	{ return detValue; }
		set { detValue=value; }
	}
	public string ControlValidateType
    {
		get	{ return sValidatetype; }
		set { sValidatetype=value; }
	}
	public string ControlValidate
    {
		get	{ return sValidate; }
		set { sValidate=value; }
	}
	public string DSPSQL
    {
		get	{ return sdspsql; }
		set { sdspsql=value; }
	}
    public string DefaultValue
    {
        get
        {
            // The token "YEAR" is replaced with the current year and "PERIOD" with a fixed string. Any other value,
            // null included, is returned as stored. There is no setter, so the value is only set
            // by the constructors.
            if (sdefault == "YEAR")
            {
                return DateTime.Now.Year.ToString();
            }else if(sdefault =="PERIOD")
            {
                return "3";
            }
            return sdefault;
        }
    }
	public string ControlLOV
    {
		get	{ return sLOV; }
		set { sLOV=value; }
	}
	public string MandatoryField
	{
		get	{ return mandatory; }
		set { mandatory=value; }
	}

	public string UpdateAllowedField
	{
		get	{ return updateallowed; }
		set { updateallowed=value; }
	}
	public string ControlLOVType
	{
		get	{ return sLOVT; }
		set { sLOVT=value; }
	}
	public object LOV_btn
	{
		get	{ return objLOV_btn; }
		set { objLOV_btn=value; }
	}

	public string EventType
	{
		get	{ return seventtype; }
		set { seventtype=value; }
	}

	public int WebCol
	{
		get { return iwebcol; }
		set { iwebcol=value; }
	}
	public int WebRow
	{
		get { return iwebrow; }
		set { iwebrow=value; }
	}

	/// <summary>
	/// Sorteringslister som "varierer" må behandles.
	/// </summary>
	public void UpdateForVariant(string s_cat, string s_var)
	{
		// Only category "J" is handled; any other category leaves the control unchanged.
		if (s_cat == "J")
		{
			// Example: s_var "AU" ends with "U", so if sLOV contains t23jobb_kategori it is
			// replaced by the fixed query below; s_var "AX" keeps sLOV as it is. sLOV must be
			// non-null once this test passes, since IndexOf is called on it.
			if (s_var.EndsWith("U") || s_var.EndsWith("H") || s_var.EndsWith("D") || s_var.EndsWith("I"))
			{
				if (sLOV.IndexOf("t23jobb_kategori")> -1)
				{
					this.sLOV = "select jobbkat_k kode, beskrivelse_lang navn from t23jobb_kategori order by 2";
				}
			}
		}
	}
}
}
