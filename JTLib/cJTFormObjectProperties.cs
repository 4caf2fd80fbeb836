/*
 * Turns one layout row from a DataRow into position, size, text and behaviour settings for a form
 * control. The main constructor reads each column as a string and remaps CODEGIVEN field types. It
 * can swap the prompt for a hierarchy-level caption from EquipLevelPrompt and strips a MIRR prefix
 * from the field name. Numeric strings are then parsed to ints, with defaults for empty values,
 * and label geometry is derived from data geometry when it is not given. Results come out through
 * mostly read-only properties, and a few setters let callers change name, type, mandatory flag and
 * vertical positions afterwards.
 */
using System;
using System.Data;
using JTDBConn;
using JTLib;

namespace JTLib
{
    public class cJTFormObjectProperties
    {
        #region variables

        /// <summary>
        /// The row_ fields hold the raw column text as read; the i_ fields hold the parsed or
        /// derived numbers.
        /// </summary>
        private string row_fieldname;
        private string row_controlname;
        private string row_fieldtype;
        private string row_xpos;
        private string row_ypos;
        private string row_width;         //Width of group area
        private string row_height;        //Height of group area

        /// <summary>
        /// Set to -1 by the row constructor when the length column is empty.
        /// </summary>
        private int i_fieldlength = 0;

        private string row_xpos_l;        //Text symbol
        private string row_ypos_l;        //Text symbol
        private string row_width_l;       //Width of label aree
        private string row_height_l;      //Height of label aree

        private int i_xposlab = 0;
        private int i_yposlab = 0;
        private int i_xposdata = 0;
        private int i_yposdata = 0;
        /// <summary>
        /// The defaults 27 and 22 only last with the parameterless constructor; the row constructor
        /// always overwrites both heights.
        /// </summary>
        private int i_heightlab = 27;
        private int i_widthdata = 0;
        private int i_widthdatacode = 0;  //Width of code on data-field
        private int i_widthdatadate = 0;  //Width of date on data-field
        private int i_heightdata = 22;
        /// <summary>
        /// Cell values are the parsed data position and size; the cell height becomes 30 when the
        /// height column is empty or zero.
        /// </summary>
        private int i_cell_x = 0;
        private int i_cell_y = 0;
        private int i_cell_h = 0;
        private int i_cell_w = 0;
        private int i_widthlab = 0;

        private string row_webcol;
        private string row_webrow;
        private string row_tablename;
        private string row_text;
        private string row_listtype;
        private string row_lovtype;
        private string row_lovsql;
        private string row_validatetype;
        private string row_validatesql;
        private string row_mandatory;
        private string row_updateallowed;
        private string row_font;
        private string row_tooltip;
        private string row_fieldlength;
        private string row_category;
        private string row_level;
        private string row_variant;
        private string row_screenres;
        private string row_user;
        private string row_default;
        
        
        /// <summary>
        /// Both default to 1 when their column is empty.
        /// </summary>
        private int i_webcol;
        private int i_webrow;

        /// <summary>
        /// True only when a data height above 22 was given; an empty height column leaves it false.
        /// </summary>
        private bool b_multiline;
        private string row_show;   
        #endregion

        #region properties

        public int CellX
        {
            get { return i_cell_x; }
        }
        public int CellY
        {
            get { return i_cell_y; }
        }
        public int CellHeight
        {
            get { return i_cell_h; }
        }
        public int CellWidth
        {
            get { return i_cell_w; }
        }

        /// <summary>
        /// Equals CellX after construction, because data x is copied from the cell x.
        /// </summary>
        public int XPosData
        {
            get { return i_xposdata; }
        }
        /// <summary>
        /// Setting this does not move YPosLabel, even when the label y was defaulted from the data
        /// y.
        /// </summary>
        public int YPosData
        {
            get { return i_yposdata; }
            set { i_yposdata = value; }
        }
        public int XPosLabel
        {
            get { return i_xposlab; }
        }
        public int YPosLabel
        {
            get { return i_yposlab; }
            set { i_yposlab = value; }
        }
        public int WidthData
        {
            get { return i_widthdata; }
        }
        public int WidthLabel
        {
            get { return i_widthlab; }
        }
        public int WidthDateField
        {
            get { return i_widthdatadate; }
        }
        public int WidthCodeField
        {
            get { return i_widthdatacode; }
        }
        public int HeightData
        {
            get { return i_heightdata; }
        }
        public int HeightLabel
        {
            get { return i_heightlab; }
        }
        
        public int WebColNo
        {
            get { return i_webcol; }
        }
        public int WebRowNo
        {
            get { return i_webrow; }
        }

        public string FieldText
        {
            get { return row_text; }
        }
        /// <summary>
        /// After construction this can differ from ControlName, because a MIRR prefix is stripped
        /// here only.
        /// </summary>
        public string FieldName      //Fieldname or group title
        {
            get { return row_fieldname; }
            set { row_fieldname = value; }
        }
        /// <summary>
        /// Keeps the name exactly as read, including any MIRR prefix.
        /// </summary>
        public string ControlName      //Fieldname or group title
        {
            get { return row_controlname; }
            set { row_controlname = value; }
        }
        public string FieldType      //Fieldtype has 'Panel' for group
        {
            get
            { return row_fieldtype; }
            set
            { row_fieldtype = value; }
        }
        public string FieldFont      //Font-name and size
        {
            get { return row_font; }
        }
        public string TableName
        {
            get { return row_tablename; }
        }
        public string ValidateType
        {
            get { return row_validatetype; }
        }
        public string ValidateSQL
        {
            get { return row_validatesql; }
        }

        public string LOVSQL
        {
            get { return row_lovsql; }
        }
        public string LOVType
        {
            get
            {
                return row_lovtype;
            }
        }

        public string ListType
        {
            get { return row_listtype; }
        }

        public string MandatoryField
        {
            get { return row_mandatory; }
            set { row_mandatory = value; }
        }

        public string UpdateAllowedField
        {
            get { return row_updateallowed; }
        }
        public string ShowType
        {
            get { return row_show; }
        }

        public bool MultiLine
        {
            get { return b_multiline; }
        }

        public string ToolTip
        {
            get { return row_tooltip; }
        }

        /// <summary>
        /// -1 means the row gave no length.
        /// </summary>
        public int FieldLength
        {
            get { return i_fieldlength; }
        }

        public string PanelCategory
        {
            get { return row_category; }
        }

        public string PanelLevel
        {
            get { return row_level; }
        }

        public string PanelVariant
        {
            get { return row_variant; }
        }

        public string PanelScreenRes
        {
            get { return row_screenres; }
        }

        public string PanelUser
        {
            get { return row_user; }
        }

        public string DefaultValue
        {
            get { return row_default; }
        }
        #endregion

        /// <summary>
        /// Looks up the prompt for a hierarchy level in t200obj_hier for the given category and
        /// level, reading the column for the current language. It returns an empty string when the
        /// level is not an integer, the query reports an error, no row matches, or any exception
        /// occurs, because every exception is caught.
        /// </summary>
        private string EquipLevelPrompt(cDBConn conn, string s_cat, string s_level)
        {
            string result = "OK";
            string level = "";
            try
            {
                int i_level;
                // Only text that parses as an int reaches the query, and the parsed value is what
                // gets embedded.
                if (!int.TryParse(s_level, out i_level))
                {
                    return level;
                }
                // Doubling single quotes keeps the category inside its SQL literal; null becomes
                // empty.
                string s_safecat = (s_cat ?? "").Replace("'", "''");

                DataSet ds1 = new DataSet();
                result = conn.GetDataSet(ref ds1
                                       , "t200obj_hier"
                                       , "select ledetekst_" + cStartData.LangSuffix + " from t200obj_hier where kategori = '" + s_safecat + "' and nivaa = " + i_level.ToString());

                // GetDataSet returns "OK" on success; any other text is raised as cDBException and
                // then caught below, giving an empty result.
                if (result != "OK")
                {
                    throw new cDBException(result);
                }
                // Only the first column of the first row is used.
                if (ds1.Tables[0] != null && ds1.Tables[0].Rows.Count > 0)
                {
                    level = ds1.Tables[0].Rows[0][0].ToString();
                }


            }
            catch (cDBException) { }
            catch (Exception) { }

            return level;
        }
        
        #region constructors

        public cJTFormObjectProperties()
        {
        }
 
        /// <summary>
        /// Builds the settings from one layout row. Every column name is fixed, so a row without
        /// one of them fails in the DataRow indexer. Numeric columns go through Convert.ToInt32, so
        /// only an empty string gets a default, while non-numeric text throws.
        /// </summary>
        public cJTFormObjectProperties(cDBConn conn, DataRow row, bool bgroup, string s_parent)
        {
            row_category = row["kategori"].ToString();
            row_level = row["nivaa"].ToString();
            row_variant = row["variant"].ToString();
            row_screenres = row["skjermopplosning"].ToString();
            row_user = row["brukerid"].ToString();

            row_fieldname = row["feltnavn"].ToString();
            // The control name is captured before the MIRR stripping below changes the field name.
            row_controlname = row_fieldname;

            row_fieldtype = row["felttype"].ToString();
            // CODEGIVEN becomes a combo box for FEILMODE and FEILAARSAK, the special tree variant
            // when cStartData.UseTreeForCodes is set, and plain "Tekst" for every other field.
            if (row_fieldtype == "CODEGIVEN")
            {
                if (row_fieldname == "FEILMODE" || row_fieldname == "FEILAARSAK")
                {
                    if(cStartData.UseTreeForCodes)
                    { row_fieldtype = "SPECIALCOMBOBOX"; }
                    else
                    { row_fieldtype = "COMBOBOX"; }
                }
                else
                { row_fieldtype = "Tekst"; }
            }            

            row_xpos = row["xpos"].ToString();
            row_ypos = row["ypos"].ToString();
            row_height = row["hoyde"].ToString();
            row_width = row["bredde"].ToString();

            row_xpos_l = row["xpos_l"].ToString();
            row_ypos_l = row["ypos_l"].ToString();
            row_height_l = row["hoyde_l"].ToString();
            row_width_l = row["bredde_l"].ToString();

            row_webcol = row["webcol"].ToString();          //Where this data should be put in web
            row_webrow = row["webrow"].ToString();          //Where this data should be put in web
            row_text = row["ledetekst_" + cStartData.LangSuffix].ToString();
            // When the Norwegian prompt contains "LevelName", the characters after its first nine
            // are passed as the level, e.g. "LevelName3" gives level "3" in category "U". A failed
            // lookup leaves the prompt empty.
            if (row["ledetekst_no"].ToString().IndexOf("LevelName") > -1)
            { row_text = EquipLevelPrompt(conn, "U", row["ledetekst_no"].ToString().Substring(9)); }
            row_tablename = row["tabellnavn"].ToString();
            row_validatetype = row["validatetype"].ToString();
            row_validatesql = row["validatesql"].ToString();

            row_listtype = row["listtype"].ToString();

            row_lovtype = row["lovtype"].ToString();
            row_lovsql = row["lovsql"].ToString();
            row_mandatory = row["obligatorisk"].ToString();
            row_updateallowed = row["oppdaterbart"].ToString();
            row_font = row["font"].ToString();                   //Font-name and size
            row_show = row["vis"].ToString();                    //'Y' or 'N'
            row_tooltip = row["tooltip_" + cStartData.LangSuffix].ToString();
            row_fieldlength = row["feltlengde"].ToString();       //Length of data in field if available
            row_default = row["defaultverdi"].ToString();

            // Removes everything up to and including the first underscore, e.g. "MIRR_ABC" becomes
            // "ABC". Without an underscore, IndexOf gives -1, the start index becomes 0, and the
            // name stays unchanged. The length check guarantees four characters for
            // Substring(0,4).
            if (row_fieldname.Length > 3 && row_fieldname.Substring(0,4) == "MIRR")
            { row_fieldname = row_fieldname.Substring(row_fieldname.IndexOf("_") + 1); }

           

            //Calculate x,y,width,height in cell
            if (row_xpos.Length > 0)
            {
                i_cell_x = Convert.ToInt32(row_xpos);
            }
            else
            {
                i_cell_x = 0;
            }
            // Data x and y start out equal to the cell position.
            i_xposdata = i_cell_x;
           
            if (row_ypos.Length > 0)
            {
                i_cell_y = Convert.ToInt32(row_ypos);
            }
            else
            {
                i_cell_y = 0;
            }
            i_yposdata = i_cell_y;

            if (row_width.Length > 0)
            {
                i_cell_w = Convert.ToInt32(row_width);
            }
            else
            {
                i_cell_w = 0;
            }
            i_widthdata = i_cell_w;

            // A zero or missing height gives a data height of 22 and a cell height of 30, leaving
            // room around a single-line field. Any other value is used for both.
            if (row_height.Length > 0)
            {
                i_cell_h = Convert.ToInt32(row_height);
                if (i_cell_h == 0)
                {
                    i_heightdata = 22;
                    i_cell_h = 30;
                }
                else
                { i_heightdata = i_cell_h; }
                // E.g. height 40 makes the field multiline, while 22 or less does not.
                if (i_heightdata > 22)
                { b_multiline = true; }
                else
                { b_multiline = false; }
            }
            else
            {
                i_heightdata = 22;
                i_cell_h = 30;
            }


           
            //Check if the position of label is given, if not do self-contributed
            if (row_xpos_l.Length > 0)
            {
                i_xposlab = Convert.ToInt32(row_xpos_l);
            }
            else
            {
                i_xposlab = 0;
            }

            if (row_ypos_l.Length > 0)
            {
                i_yposlab = Convert.ToInt32(row_ypos_l);
            }
            else
            {
                // Without its own y, the label lines up with the data field on the same row.
                i_yposlab = i_yposdata;
            }
          
            //------------------------------- width of label ---------------------
            if (row_width_l.Length > 0)
            {
                i_widthlab = Convert.ToInt32(row_width_l);
            }
            else
            {
                // The label fills the gap from its x to the data x, less 5, e.g. data x 120 and
                // label x 0 give width 115.
                i_widthlab = i_xposdata - i_xposlab - 5;
            } 
            
           //----------------------- height of label -----------------------------
            if (row_height_l.Length > 0)
            {
                // A zero label height also falls back to the data height.
                i_heightlab = Convert.ToInt32(row_height_l);
                if (i_heightlab == 0)
                { i_heightlab = i_heightdata; }
            }
            else
            {
                i_heightlab = i_heightdata;
            }

          
            //----------------------- Field length ------------------   
            if (row_fieldlength.Length > 0)
            {
                i_fieldlength = Convert.ToInt32(row_fieldlength);
            }
            else
            {
                i_fieldlength = -1;
            }
            //----------------------- Place for web object  ------------------               
            if (row_webcol.Length > 0)
            {
                i_webcol = Convert.ToInt32(row_webcol);
            }
            else
            {
                // Web column and row are 1-based, defaulting to the first position.
                i_webcol = 1;
            }

             //----------------------- Place for web object  ------------------               
            if (row_webrow.Length > 0)
            {
                i_webrow = Convert.ToInt32(row_webrow);
            }
            else
            {
                i_webrow = 1;
            }
        }

        #endregion
    }

}
