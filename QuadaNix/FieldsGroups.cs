/*
 * Builds DevExpress panels of labelled text boxes for the location and equipment hierarchy. A
 * chain of classes, from AreaFieldsGroup down to PartFieldsGroup, adds one label and text-box pair
 * per class. Each pair sits 30 pixels below the previous one, its prompt is read for a level
 * counted back from cStartData.NoOfEquipLevels, and the resulting height is stored in GroupHeight.
 * PropertyFieldsGroup works differently: from one data row it decides which codes are filled,
 * looks up names and technical data in the database, and sizes a column grid from how many fields
 * it will show. It then adds read-only fields in a fixed order through AddField, which fills one
 * column and wraps to the next.
 */
using System;
using CommonLibraries;
using FDVLib;
using FDVSQL;

using System.Windows.Forms;
using System.Drawing;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System.Collections;
using System.Data;
using SeldaNex;

namespace QuadaNix
{
	public class EquipmentFieldsGroup : cJTGroupControl
	{
		/// <summary>
		/// Height a caller can use to size the group; stays 30 because this group adds no fields of
		/// its own.
		/// </summary>
		public int GroupHeight;

		public EquipmentFieldsGroup()
		{
			GroupHeight = 30;
		}

        public void UpdateContent(cObject dbval_object)
        {
            // Acts only when the category is exactly "F"; string equality here is case-sensitive.
            if (dbval_object.ObjectCategory == "F")
            {
                ArrayList controllist = new ArrayList();
                foreach (Control c in this.Controls)
                {
                    controllist.Add(c);
                }
            }
        }
	}

	/// <summary>
	/// Base of the level chain: each derived constructor runs after its base, so fields stack top
	/// to bottom and the most derived class's GroupHeight is the one left set.
	/// </summary>
	public class AreaFieldsGroup : cJTPanelControl
	{
		public int GroupHeight;

		protected cJTLabel arealabel;
		protected cJTTextEdit areafield;

		public AreaFieldsGroup()
		{
			arealabel = new cJTLabel();
			arealabel.Location = new Point(10,25);
			this.Controls.Add(arealabel);
			// Level numbers count back from the deepest level: with 6 levels this asks for the
			// prompt of level "1", and PartFieldsGroup asks for level "6".
			arealabel.Text = cCommonSQL.EquipLevelPrompt(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "U", (cStartData.NoOfEquipLevels - 5).ToString());

			areafield = new cJTTextEdit();
			areafield.Location = new Point(140,25);
			this.Controls.Add(areafield);

			// Each class in the chain adds 30 to this, matching the 30-pixel row pitch of its
			// fields.
			GroupHeight = 60;
		}
	}

	public class GroupFieldsGroup : AreaFieldsGroup
	{
		protected cJTLabel  grouplabel;
		protected cJTTextEdit  groupfield;

		public GroupFieldsGroup()
		{
			grouplabel = new cJTLabel();
			grouplabel.Location = new Point(10,55);
			this.Controls.Add(grouplabel);
			// One level deeper than the area prompt; the row sits at y 55, 30 below the area row.
			grouplabel.Text = cCommonSQL.EquipLevelPrompt(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "U", (cStartData.NoOfEquipLevels - 4).ToString());

			groupfield = new cJTTextEdit();
			groupfield.Location = new Point(140,55);
			this.Controls.Add(groupfield);

			GroupHeight = 90;
		}
	}

	public class UnitFieldsGroup : GroupFieldsGroup
	{
		protected cJTLabel  unitlabel;
		protected cJTTextEdit  unitfield;

		public UnitFieldsGroup()
		{
			unitlabel = new cJTLabel();
			unitlabel.Location = new Point(10,85);
			this.Controls.Add(unitlabel);
			unitlabel.Text = cCommonSQL.EquipLevelPrompt(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "U", (cStartData.NoOfEquipLevels - 3).ToString());

			unitfield = new cJTTextEdit();
			unitfield.Location = new Point(140,85);
			this.Controls.Add(unitfield);

			GroupHeight = 120;
		}
	}

	public class ComponentFieldsGroup : UnitFieldsGroup
	{
		protected cJTLabel  componentlabel;
		protected cJTTextEdit  componentfield;

		public ComponentFieldsGroup()
		{
			componentlabel = new cJTLabel();
			componentlabel.Location = new Point(10,115);
			this.Controls.Add(componentlabel);
			componentlabel.Text = cCommonSQL.EquipLevelPrompt(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "U", (cStartData.NoOfEquipLevels - 2).ToString());

			componentfield = new cJTTextEdit();
			componentfield.Location = new Point(140,115);
			this.Controls.Add(componentfield);

			GroupHeight = 150;
		}
	}

	public class CompPartFieldsGroup : ComponentFieldsGroup
	{
		protected cJTLabel  comppartlabel;
		protected cJTTextEdit  comppartfield;

		public CompPartFieldsGroup()
		{
			comppartlabel = new cJTLabel();
			comppartlabel.Location = new Point(10,145);
			this.Controls.Add(comppartlabel);
			comppartlabel.Text = cCommonSQL.EquipLevelPrompt(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "U", (cStartData.NoOfEquipLevels - 1).ToString());

			comppartfield = new cJTTextEdit();
			comppartfield.Location = new Point(140,145);
			this.Controls.Add(comppartfield);

			GroupHeight = 180;
		}
	}

	public class PartFieldsGroup : CompPartFieldsGroup
	{
		protected cJTLabel  partlabel;
		protected cJTTextEdit  partfield;

		public PartFieldsGroup()
		{
			partlabel = new cJTLabel();
			partlabel.Location = new Point(10,175);
			this.Controls.Add(partlabel);
			partlabel.Text = cCommonSQL.EquipLevelPrompt(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "U", (cStartData.NoOfEquipLevels - 0).ToString());

			partfield = new cJTTextEdit();
			partfield.Location = new Point(140,175);
			this.Controls.Add(partfield);

			GroupHeight = 210;
		}
	}

    public class PropertyFieldsGroup : cJTPanelControl
    {
        /// <summary>
        /// Flags recording which parts of the row have a value and so get a field; they also feed
        /// the field count that sizes the grid.
        /// </summary>
        bool b_pro, b_probld, b_eq, b_group, b_unit, b_probldflat, b_probldfloor, b_probldrom, b_probldzone, b_techdata;
        /// <summary>
        /// iwidth is the text-box width recomputed by the constructor; i_rows sets where AddField
        /// wraps to a new column.
        /// </summary>
        int iwidth = 460, i_rows = 1, i_cols = 1;

        string s_pro_name, s_probld_name, s_group_name, s_unit_name, s_probldflat_name, s_probldfloor_name, s_probldrom_name, s_probldzone_name, s_fab_name, s_type_name, s_serie_name;

        /// <summary>
        /// Position of the next label, advanced by AddField after each field.
        /// </summary>
        int xpos = 10, ypos = 25;

        /// <summary>
        /// Places a 130-wide label at the cursor and a read-only box 130 to its right, then moves
        /// down 30. Wrapping happens only when ypos passes i_rows*30+25, so a column holds i_rows+1
        /// fields: with i_rows 1, fields go at y 25 and 55, then 85 &gt; 55 wraps.
        /// </summary>
        private void AddField(string fieldname, string label, string value)
        {
            cJTLabel uigroup_label = new cJTLabel();
            uigroup_label.Name = fieldname + "_label";
            uigroup_label.Text = label;
            uigroup_label.Location = new Point(xpos, ypos);
            uigroup_label.Width = 130;

            this.Controls.Add(uigroup_label);

            cJTTextEdit uigroup = new cJTTextEdit();
            uigroup.Name = fieldname;
            uigroup.Properties.ReadOnly = true;
            uigroup.Location = new Point(xpos + 130, ypos);
            uigroup.Width = iwidth;
            uigroup.EditValue = value;

            this.Controls.Add(uigroup);
            ypos = ypos + 30;

            if (ypos > ((this.i_rows * 30) + 25))
            {
                ypos = 25;
                // Next column starts after this box plus 140: the 130 label width and a 10-pixel
                // gap.
                xpos = xpos + iwidth + 140;
            }
        }

        private static string SqlText(object value)
        {
            // Doubles single quotes so the value can sit inside a quoted SQL literal.
            return value.ToString().Replace("'", "''");
        }

        private static string SqlNumber(object value)
        {
            decimal number;
            // Parses with the current culture and writes with the invariant one, so "12,5" under a
            // comma-decimal culture becomes "12.5"; text that is not a number becomes the SQL
            // literal null.
            if (decimal.TryParse(value.ToString(), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture, out number))
            {
                return number.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            return "null";
        }

		public PropertyFieldsGroup(int i_w, int i_h, System.Data.DataRow objectrow)
        {
            int paretalGroupsCount = 0;
			
            // A flag is true only if the column exists and its text is non-empty; a DBNull value
            // gives empty text and so counts as absent.
            b_pro = ( objectrow.Table.Columns.Contains("pro_code") && (objectrow["pro_code"].ToString().Length > 0));
			b_probld = ( objectrow.Table.Columns.Contains("probld_code") && (objectrow["probld_code"].ToString().Length > 0));
			b_probldflat = ( objectrow.Table.Columns.Contains("probldflat_code") && (objectrow["probldflat_code"].ToString().Length > 0));
			b_probldfloor = ( objectrow.Table.Columns.Contains("probldfloor_code") && (objectrow["probldfloor_code"].ToString().Length > 0));
			b_probldrom = ( objectrow.Table.Columns.Contains("probldrom_code") && (objectrow["probldrom_code"].ToString().Length > 0));
			b_probldzone = ( objectrow.Table.Columns.Contains("probldzone_code") && (objectrow["probldzone_code"].ToString().Length > 0));
			b_eq = ( objectrow.Table.Columns.Contains("objid") && (objectrow["objid"].ToString().Length > 0));

			if (b_eq)
			{
				// Level columns are named "k" plus the level number; if the row has no "k1"
				// column, the levels are read from the equipment table instead.
				if (objectrow.Table.Columns.Contains("k1"))
				{
                    b_group = (objectrow.Table.Columns.Contains("k" + (cStartData.NoOfEquipLevels - 4).ToString()) && (objectrow["k" + (cStartData.NoOfEquipLevels - 4).ToString()].ToString().Length > 0));
                    b_unit = (objectrow.Table.Columns.Contains("k" + (cStartData.NoOfEquipLevels - 3).ToString()) && (objectrow["k" + (cStartData.NoOfEquipLevels - 3).ToString()].ToString().Length > 0));
				}
				else
				{
					DataTable dt;
                    dt = FDVLib.HelpClasses.GetDataTable("select * from utstyr where objid = " + SqlNumber(objectrow["objid"]));
					// With no matching equipment row, the group and unit flags stay false.
					if (dt != null && dt.Rows.Count > 0)
					{        
                        b_group = dt.Rows[0]["k" + (cStartData.NoOfEquipLevels - 4).ToString()].ToString().Length > 0;
                        b_unit = dt.Rows[0]["k" + (cStartData.NoOfEquipLevels - 3).ToString()].ToString().Length > 0;
					}
				}
			}

            // Technical data is looked up only when the unit level is filled.
            if (b_unit && objectrow.Table.Columns.Contains("objid") && objectrow["objid"].ToString().Length > 0)
			{
                DataSet ds3 = new DataSet();
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds3, "t243individ", "select fabrikat, type_bet, serienr from t243individ where funksjon_objectid = " + SqlNumber(objectrow["objid"]));

				if (ds3.Tables["t243individ"].Rows.Count > 0)
				{
					b_techdata = true;
					// Columns are read by position, in the order of the select list.
					s_fab_name = ds3.Tables[0].Rows[0][0].ToString();
					s_type_name = ds3.Tables[0].Rows[0][1].ToString();
                    s_serie_name = ds3.Tables[0].Rows[0][2].ToString();
				}
			}

            // Technical data counts as three because it adds three fields.
            paretalGroupsCount = (b_pro ? 1 : 0) + (b_probld ? 1 : 0) + (b_probldflat ? 1 : 0) + (b_probldfloor ? 1 : 0) + (b_probldrom ? 1 : 0) + (b_probldzone ? 1 : 0) + (b_group ? 1 : 0) + (b_unit ? 1 : 0) + (b_techdata ? 3 : 0);

            this.i_rows = paretalGroupsCount;
            // Up to 3 fields give one column with that many rows; 4 to 6 give 2 columns and 3
            // rows; 7 or 8 give 2 columns and 4 rows; 9 or more give 3 columns and 4 rows.
            if (paretalGroupsCount > 3)
            {
                this.i_cols = 2;
                this.i_rows = 3;

                if (paretalGroupsCount > 6)
                {
                    this.i_rows = 4;

                    if (paretalGroupsCount > 8)
                    {
                        this.i_cols = 3;
                    }
                }
            }

            // Each column keeps 140 for its label and gap: with i_w 1000 and 2 columns, each box
            // is (1000 - 280) / 2 = 360 wide.
            iwidth = (i_w - (140 * this.i_cols)) / this.i_cols;


            // The order of these blocks fixes the on-screen order: property, building, group,
            // unit, flat, floor, room, zone, then the three technical fields.
            if (b_pro)
            {
                // The database joins code and name with the SQL || operator into one "code - name"
                // text.
                s_pro_name = FDVLib.HelpClasses.GetDBText("select pro_code || ' - ' || name from pro where pro_code = '" + SqlText(objectrow["pro_code"]) + "'").ToString();
                AddField("pro", "Eiendom", s_pro_name);
            }

            if (b_probld)
            {
                s_probld_name = FDVLib.HelpClasses.GetDBText("select probld_code || ' - ' || name from probld where probld_code = '" + SqlText(objectrow["probld_code"]) + "'").ToString();
                AddField("probld", "Bygning", s_probld_name);
            }

            if (b_group)
            {
                s_group_name = cCommonSQL.EquipmentLevelNameFromCode(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, objectrow, null, (cStartData.NoOfEquipLevels - 4).ToString());
                AddField("gruppe", cCommonSQL.EquipLevelPrompt(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "U", (cStartData.NoOfEquipLevels - 4).ToString()), s_group_name);
            }

            if (b_unit)
            {
                s_unit_name = cCommonSQL.EquipmentLevelNameFromCode(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, objectrow, null, (cStartData.NoOfEquipLevels - 3).ToString());
                // The unit label comes from the application texts, not from the level prompt used
                // for the group.
                AddField("utstyr", cJTApplicationText.GetUserMessage("GetUTSTYR") , s_unit_name);
            }

            // The names of the flat, floor, room and zone are read as the location's parent codes.
            ParentCodes parentcodes = null;
            DataRow norow = null;
            // Fills parentcodes by reference; the name lookups below index it by column name.
            cCommonSQL.SetParentCodes(objectrow, ref norow, ref parentcodes);

            if (b_probldflat)
            {
                // Shown as "code - name", matching the text built in SQL for property and
                // building.
                s_probldflat_name = objectrow["probldflat_code"] + " - " + parentcodes["probldflat_name"];
                AddField("probldflat", "Leilighet", s_probldflat_name);
            }

            if (b_probldfloor)
            {
                s_probldfloor_name = objectrow["probldfloor_code"] + " - " + parentcodes["probldfloor_name"];
                AddField("probldfloor", "Etasje", s_probldfloor_name);
            }

            if (b_probldrom)
            {
                s_probldrom_name = objectrow["probldrom_code"] + " - " + parentcodes["probldrom_name"];
                AddField("probldrom", "Rom", s_probldrom_name);
            }

            if (b_probldzone)
            {
                s_probldzone_name = objectrow["probldzone_code"] + " - " + parentcodes["probldzone_name"];
                AddField("probldzone", "Sone", s_probldzone_name);
            }

            if (b_techdata)
            {
                // Adds three fields in a row, so they may be split across columns when the current
                // one wraps.
                AddField("fabrikat", cJTApplicationText.GetUserMessage("REPMANUFACTURE"), s_fab_name);
                AddField("typebet", cJTApplicationText.GetUserMessage("REPTYPE"), s_type_name);
                AddField("serienr", cJTApplicationText.GetUserMessage("REPSERIALNO"), s_serie_name);
            }
		}
	}
}
