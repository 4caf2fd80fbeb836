/*
 * Turns one row of form-layout data into a set of typed properties used to place a label and a
 * data control on a form. The row constructor reads each needed column as text, remaps some field
 * types, looks up level prompts in the database, and converts positions and sizes to integers,
 * with fallbacks when a column is empty. After construction the values are mostly read-only. Only
 * the field name, control name, field type, mandatory flag and the two y positions have setters
 * for later adjustment.
 */
using System;
using System.Data;

using CommonLibraries.DatabaseManager;

namespace FDVLib
{
    /// <summary>
    /// This class takes one of the rows returned from t495app qbe_data qbe_block qbe_item queries and implements a dictionary
    /// to aid loading of a form which contains QBE controls.
    ///
    ///
    /// </summary>
    public class cJTFormObjectProperties
    {
        // internal variables contain the data stored in the t495app tables, converted to normal value types
        // The variables are then published as data members that are directly accessible.

        private string row_fieldname;
        private string row_controlname;
        private string row_fieldtype;
        private string row_xpos;
        private string row_ypos;
        private string row_width;
        private string row_height;
        private string row_xpos_l;
        private string row_ypos_l;
        private string row_width_l;
        private string row_height_l;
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
        /// These two defaults apply only to objects made with the parameterless constructor,
        /// because the row constructor always overwrites both heights.
        /// </summary>
        private int i_heightlab = 27;
        private int i_heightdata = 22;

        private int i_fieldlength;

        private int i_xposlab;
        private int i_yposlab;
        private int i_xposdata;
        private int i_yposdata;
        private int i_widthdata;
        private int i_widthdatacode;
        private int i_widthdatadate;

        public int CellX { get { return i_cell_x; } }
        public int CellY { get { return i_cell_y; } }
        public int CellHeight { get { return i_cell_h; } }
        public int CellWidth { get { return i_cell_w; } }

        /// <summary>
        /// The cell values hold the data control's geometry as read from the row. Only the cell
        /// height differs from the data height: it becomes 30 when the stored height is empty or
        /// zero.
        /// </summary>
        private int i_cell_x;
        private int i_cell_y;
        private int i_cell_h;
        private int i_cell_w;

        public int XPosData { get { return i_xposdata; } }

        public int YPosData { get { return i_yposdata; } set { i_yposdata = value; } }

        public int XPosLabel { get { return i_xposlab; } }

        public int YPosLabel { get { return i_yposlab; } set { i_yposlab = value; } }

        public int WidthData { get { return i_widthdata; } }

        public int WidthLabel { get { return i_widthlab; } }

        public int WidthDateField { get { return i_widthdatadate; } }

        public int WidthCodeField { get { return i_widthdatacode; } }

        public int HeightData { get { return i_heightdata; } }

        public int HeightLabel { get { return i_heightlab; } }

        private int i_widthlab;

        private int i_webcol;

        private int i_webrow;

        private bool b_multiline;

        public int WebColNo { get { return i_webcol; } }
        public int WebRowNo { get { return i_webrow; } }

        private string row_show;

        /// <summary>
        /// Reads no row data. Every string stays null and every number stays zero, except the label
        /// and data heights, which keep 27 and 22.
        /// </summary>
        public cJTFormObjectProperties()
        { }

        // Return Equipmentlevels from EquipHierarchy
        private string EquipLevelPrompt(DatabaseHandler conn, string s_cat, string s_level)
        {
            // Returns the first column of the first row found for the category and level. It
            // returns an empty string when the level is not a whole number, when the query finds
            // nothing, or when any exception is raised, because both catch blocks discard the
            // error.
            string s_sql;
            DataSet jtlevel = new DataSet();
            string s_res = "OK";
            string s_return = "";

            try
            {
                int i_level;
                if (!int.TryParse(s_level, out i_level))
                {
                    return s_return;
                }

                // The column name takes the current language suffix. Single quotes in the category
                // are doubled so it stays within its string literal, and the level is appended as
                // the parsed integer.
                s_sql = "select ledetekst_" + cStartData.LangSuffix + " from t200obj_hier where kategori = '" + s_cat.Replace("'", "''")
                         + "' and nivaa = " + i_level;

                s_res = conn.GetDataSet(jtlevel, "t200obj_hier", s_sql);

                // GetDataSet reports success as the text OK. Anything else is rethrown as a
                // DatabaseException, which the catch below swallows, so the method returns an
                // empty string.
                if (s_res != "OK")
                {
                    throw new DatabaseException(s_res);
                }

                if (jtlevel.Tables[0] != null && jtlevel.Tables[0].Rows.Count > 0)
                {
                    s_return = jtlevel.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (DatabaseException dbex)
            {

            }
            catch (Exception ex)
            { }

            return s_return;

        }

        /// <summary>
        /// Reads every listed column from the row as text, so the row's table must contain all of
        /// them, including the language-specific prompt and tooltip columns; a missing column makes
        /// the DataRow indexer throw.
        /// </summary>
        public cJTFormObjectProperties(DatabaseHandler conn, DataRow row, bool bgroup, string s_parent)
        {

            row_category = row["kategori"].ToString();
            row_level = row["nivaa"].ToString();
            row_variant = row["variant"].ToString();
            row_screenres = row["skjermopplosning"].ToString();
            row_user = row["brukerid"].ToString();

            row_fieldname = row["feltnavn"].ToString();
            // The control name is copied before any MIRR prefix is stripped from the field name,
            // so it keeps the full stored name.
            row_controlname = row_fieldname;
            row_fieldtype = row["felttype"].ToString();

            // For the two named fields, CODEGIVEN becomes SPECIALCOMBOBOX when
            // cStartData.UseTreeForCodes is set, or COMBOBOX otherwise; for any other field it
            // becomes Tekst.
            if (row_fieldtype == "CODEGIVEN")
            {
                if (row_fieldname == "FEILMODE" || row_fieldname == "FEILAARSAK")
                {
                    if (cStartData.UseTreeForCodes)
                        row_fieldtype = "SPECIALCOMBOBOX";
                    else
                        row_fieldtype = "COMBOBOX";
                }
                else
                {
                    row_fieldtype = "Tekst";

                }
            }

            row_xpos = row["xpos"].ToString();
            row_ypos = row["ypos"].ToString();
            row_height = row["hoyde"].ToString();
            row_width = row["bredde"].ToString();

            row_xpos_l = row["xpos_l"].ToString();
            row_ypos_l = row["ypos_l"].ToString();
            row_height_l = row["hoyde_l"].ToString();
            row_width_l = row["bredde_l"].ToString();

            row_webcol = row["webcol"].ToString();
            row_webrow = row["webrow"].ToString();

            // Prompt text comes from the column matching the current language suffix, but the
            // level check below always reads the ledetekst_no column.
            row_text = row["ledetekst_" + cStartData.LangSuffix].ToString();
           // Equipment Levelprompt
            if (row["ledetekst_no"].ToString().IndexOf("LevelName") > -1)
            {
                // Substring(9) drops the nine characters of LevelName, so a value of LevelName3
                // looks up level 3 in category U; this relies on the marker starting the text. An
                // empty lookup result is replaced by a single space.
                row_text = EquipLevelPrompt(conn, "U", row["ledetekst_no"].ToString().Substring(9));

                if (row_text.Length == 0)
                    row_text = " ";
            }

            row_tablename = row["tabellnavn"].ToString();
            row_validatetype = row["validatetype"].ToString();
            row_validatesql = row["validatesql"].ToString();
            row_listtype = row["listtype"].ToString();
            row_lovtype = row["lovtype"].ToString();
            row_lovsql = row["lovsql"].ToString();
            row_mandatory = row["obligatorisk"].ToString();
            row_updateallowed = row["oppdaterbart"].ToString();
            row_font = row["font"].ToString();
            row_show = row["vis"].ToString();
            row_tooltip = (row["tooltip_" + cStartData.LangSuffix]).ToString();
            row_fieldlength = (row["feltlengde"]).ToString();
            row_default = row["defaultverdi"].ToString();


            // For names starting with MIRR, everything up to and including the first underscore is
            // removed, so MIRR_XYZ becomes XYZ. With no underscore, IndexOf returns -1, the
            // substring starts at 0 and the whole name is kept.
            if (row_fieldname.Length > 3 && row_fieldname.Substring(0, 4) == "MIRR")
            {
                row_fieldname = row_fieldname.Substring(row_fieldname.IndexOf("_") + 1);
            }

            // Empty position and size texts fall back to zero. Non-empty text that is not a valid
            // integer makes Convert.ToInt32 throw out of the constructor.
            if (row_xpos.Length > 0)
            {
                i_cell_x = (System.Convert.ToInt32(row_xpos));
            }
            else
            {
                i_cell_x = 0;
            }
            i_xposdata = i_cell_x;

            if (row_ypos.Length > 0)
            {
                i_cell_y = System.Convert.ToInt32(row_ypos);
            }
            else
            {
                i_cell_y = 0;
            }
            i_yposdata = i_cell_y;

            if (row_width.Length > 0)
            {
                i_cell_w = System.Convert.ToInt32(row_width);
            }
            else
            {
                i_cell_w = 0;
            }

            i_widthdata = i_cell_w;

            // An empty or zero height gives a data height of 22 in a cell 30 high; otherwise both
            // take the stored value. Only a non-empty height can set MultiLine, which is true
            // above 22, so 40 gives a multiline field and 20 does not.
            if (row_height.Length > 0)
            {
                i_cell_h = System.Convert.ToInt32(row_height);
                if (i_cell_h == 0)
                {
                    i_heightdata = 22;
                    i_cell_h = 30;
                }
                else
                {
                    i_heightdata = i_cell_h;
                }
                if (i_heightdata > 22)
                {
                    b_multiline = true;
                }
                else
                {
                    b_multiline = false;
                }
            }
            else
            {
                i_heightdata = 22;
                i_cell_h = 30;
            }

            if (row_xpos_l.Length > 0)
            {
                i_xposlab = System.Convert.ToInt32(row_xpos_l);
            }
            else
            {
                i_xposlab = 0;
            }
            if (row_ypos_l.Length > 0)
            {
                i_yposlab = System.Convert.ToInt32(row_ypos_l);
            }
            else
            {
                // With no stored label y, the label lines up with the data control's y.
                i_yposlab = i_yposdata;
            }

            if (row_width_l.Length > 0)
            {
                i_widthlab = System.Convert.ToInt32(row_width_l);
            }
            else
            {
                // With no stored label width, the label fills the gap up to the data control minus
                // 5. Label x 10 and data x 150 give 135, and the result is negative if the label x
                // is within 5 of the data x or beyond it.
                i_widthlab = i_xposdata - i_xposlab - 5;
            }

            if (row_height_l.Length > 0)
            {
                i_heightlab = System.Convert.ToInt32(row_height_l);
                if (i_heightlab == 0)
                {
                    // A zero or missing label height follows the data height chosen above.
                    i_heightlab = i_heightdata;
                }
            }
            else
            {
                i_heightlab = i_heightdata;
            }

            if (row_fieldlength.Length > 0)
            {
                i_fieldlength = System.Convert.ToInt32(row_fieldlength);
            }
            else
            {
                // -1 marks that no field length was stored.
                i_fieldlength = -1;
            }

            if (row_webcol.Length > 0)
            {
                i_webcol = System.Convert.ToInt32(row_webcol);
            }
            else
            {
                // Web column and web row both default to 1 when empty.
                i_webcol = 1;
            }

            if (row_webrow.Length > 0)
            {
                i_webrow = System.Convert.ToInt32(row_webrow);
            }
            else
            {
                i_webrow = 1;
            }
        }
        /// <summary>
        /// The setters below change only their own field; derived values such as the default label
        /// width or label y are not recomputed.
        /// </summary>
        public string FieldText { get { return row_text; } }

        public string FieldName { get { return row_fieldname; } set { row_fieldname = value; } }

        public string ControlName { get { return row_controlname; } set { row_controlname = value; } }

        public string FieldType { get { return row_fieldtype; } set { row_fieldtype = value; } }

        public string FieldFont { get { return row_font; } }

        public string TableName { get { return row_tablename; } }

        public string ValidateType { get { return row_validatetype; } }

        public string ValidateSQL { get { return row_validatesql; } }

        public string LOVSQL { get { return row_lovsql; } }

        public string LOVType { get { return row_lovtype; } }

        public string ListType { get { return row_listtype; } }

        public string MandatoryField { get { return row_mandatory; } set { row_mandatory = value; } }

        public string UpdateAllowedField { get { return row_updateallowed; } }

        public string ShowType { get { return row_show; } }

        public bool MultiLine { get { return b_multiline; } }

        public string ToolTip { get { return row_tooltip; } }

        public int FieldLength { get { return i_fieldlength; } }

        public string PanelCategory { get { return row_category; } }

        public string PanelLevel { get { return row_level; } }

        public string PanelVariant { get { return row_variant; } }

        public string PanelScreenRes { get { return row_screenres; } }

        public string PanelUser { get { return row_user; } }

        public string DefaultValue { get { return row_default; } }

    }
}
