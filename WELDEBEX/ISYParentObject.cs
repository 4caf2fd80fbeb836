/*
 * Describes where one data row sits in the property hierarchy, in a ten-slot equipment code
 * hierarchy and under an optional parent object. The constructor does all of the work, in this
 * order: it reads the pro codes from the row, loads the equipment codes and names by objid, and
 * loads the parent object. From these it derives the deepest equipment level and a parent-type
 * tag. It then builds a display path and a dotted code path and, when a form is requested, an
 * ordered FieldList of FormValues. The level properties compare that level with the shared
 * cStartData.NoOfEquipLevels setting, so their meaning moves with that setting.
 */
using System;
using System.Data;
using System.Globalization;
using JTLib;
using JTDBConn;
using System.Collections;

namespace WELDEBEX
{
	/// <summary>
	/// Only the constructor writes the private state, so a row that changes after construction
	/// needs a new instance to be described again.
	/// </summary>
	public class ISYParentObject
	{
		/// <summary>
		/// Running counter. It is incremented before each field is added, so FormValues IDs run 1,
		/// 2, 3 in the order the fields appear in FieldList.
		/// </summary>
		private int i_frmcodes = 0;

		/// <summary>
		/// Names per equipment level, where index = level - 1. The form loop reads up to index
		/// NoOfEquipLevels - 1, so that setting must not exceed the ten slots here.
		/// </summary>
		private string[] uts_navn = {"","","","","","","","","",""};
		private string s_objgrp_code = "";
		private string s_objgrp_name = "";
		private string s_objgrptype_code = "";
		private string s_objgrptype_name = "";
		private string s_parent_code = "";
		private string s_parent_name = "";
		/// <summary>
		/// Codes k1 to k10 per level. An empty code or "." counts as an unused level when the
		/// deepest level is chosen.
		/// </summary>
		private string[] uts_kode = {"","","","","","","","","",""};
		private string s_areaname = "";
		private string s_areaprompt = "";
		private string s_groupname = "";
		private string s_groupprompt = "";
		private string s_fab_name = "";
		private string s_type_name = "";
		private string s_serie_name = "";
		/// <summary>
		/// Stays -1 when no usable code is found; otherwise it holds the 1-based level of the
		/// deepest filled code slot.
		/// </summary>
		private int i_eqlevel = -1;
		/// <summary>
		/// Holds boxed FormValues structs in display order; filled only when the constructor runs
		/// with forform.
		/// </summary>
		private ArrayList ht_formvalues = new ArrayList();
		/// <summary>
		/// Holds a tag such as "PROBLDFLOOR_U4": the winning pro or parent kind, then "_U" and the
		/// equipment level.
		/// </summary>
		private string s_parenttype = "";

		private bool b_isparent = false;
		private bool b_ispro = false;
		private bool b_iseq = false;
		private bool b_isorglevel = false;
		private bool b_isarea = false;
		private bool b_isgroup = false;
		private bool b_showtechdata = false;

		private string s_parentkategori = "";
		/// <summary>
		/// Set only when the equipment row was found; the tech-data lookup requires it to be
		/// non-empty.
		/// </summary>
		private string s_utsobjid = "";

		private string s_pathname = "";
		private string s_propathname = "";
		private string s_areapathname = "";
		private string s_equipmentpathname = "";
		private string codepath = "";

		/// <summary>
		/// Copied from the equipment row's kategori column; tech data is read only when this is
		/// "U".
		/// </summary>
		public string UtstyrKategori = "";
		/// <summary>
		/// Read only in onlycode mode, because the column is taken from the utstyr table.
		/// </summary>
		public string Driftsmerk = "";

		/// <summary>
		/// With ebafields these become null when the row lacks the column and the equipment row did
		/// not fill them. Without ebafields they stay "".
		/// </summary>
		public string ProCode = "";
		public string ProBldCode = "";
		public string ProBldFlatCode = "";
		public string ProBldFloorCode = "";
		public string ProBldRomCode = "";
		public string ProBldZoneCode = "";
		public string ProGroundCode = "";
		public string ProLandCode = "";

		/// <summary>
		/// A name is looked up only for a non-empty code. Flat, floor, room and zone names also
		/// need ProBldCode, because their lookups match on the building code as well.
		/// </summary>
		public string ProName = "";
		public string ProBldName = "";
		public string ProBldFlatName = "";
		public string ProBldFloorName = "";
		public string ProBldRomName = "";
		public string ProBldZoneName = "";
		public string ProGroundName = "";
		public string ProLandName = "";


		/// <summary>
		/// Returns -1 when the row produced no usable equipment code.
		/// </summary>
		public int EquipmentLevel { get { return i_eqlevel; } }
		/// <summary>
		/// With NoOfEquipLevels = 10, this is true for levels 0 to 4. The constructor never sets 0,
		/// so in practice it covers 1 to 4.
		/// </summary>
		public bool OrgLevel { get { return cStartData.NoOfEquipLevels - 5 > i_eqlevel && i_eqlevel > -1; } }
		/// <summary>
		/// Levels count back from the deepest. With NoOfEquipLevels = 10: Area 5, Group 6, Unit 7,
		/// Comp 8, PartComp 9, Part 10.
		/// </summary>
		public bool Area { get { return cStartData.NoOfEquipLevels - 5 == i_eqlevel; } }
		public bool Group { get { return cStartData.NoOfEquipLevels - 4 == i_eqlevel; } }
		public bool Unit { get { return cStartData.NoOfEquipLevels - 3 == i_eqlevel; } }
		public bool Comp { get { return cStartData.NoOfEquipLevels - 2 == i_eqlevel; } }
		public bool PartComp { get { return cStartData.NoOfEquipLevels - 1 == i_eqlevel; } }
		public bool Part { get { return cStartData.NoOfEquipLevels == i_eqlevel; } }

		/// <summary>
		/// Returns the array this object holds, so a caller writing into it changes this object's
		/// codes.
		/// </summary>
		public string[] Utstyrskoder
		{
			get
			{
				return uts_kode;
			}
		}

		public string[] Utstyrsnavn
		{
			get
			{
				return uts_navn;
			}
		}

		/// <summary>
		/// The items are boxed structs. To change one, a caller must cast it, modify the copy and
		/// store the copy back at the same index.
		/// </summary>
		public ArrayList FieldList
		{
			get
			{
				return ht_formvalues;
			}
		}

		/// <summary>
		/// Dotted code path built at the end of the constructor, for example "A.B.C.D.E.G.H".
		/// </summary>
		public string UtsKodePath
		{
			get
			{
				return codepath;
			}
		}

		/// <summary>
		/// Display path: area or property path, then group name, then equipment path, joined with "
		/// - ".
		/// </summary>
		public string FullPathName
		{
			get
			{
				return s_pathname;
			}
		}

		public string ParentType
		{
			get
			{
				return s_parenttype;
			}
		}

		/// <summary>
		/// True when ebafields found any property code, even if a parent object later replaced the
		/// tag with "OBJEKT".
		/// </summary>
		public bool IsProRelated
		{
			get
			{
				return b_ispro;
			}
		}

		/// <summary>
		/// Same test as Unit-or-deeper. With NoOfEquipLevels = 10 it is true for levels 7 to 10;
		/// level -1 gives false.
		/// </summary>
		public bool IsEquipmentRelated
		{
			get
			{
				return i_eqlevel > (cStartData.NoOfEquipLevels-4);
			}
		}

		/// <summary>
		/// Same comparisons as the Area and Group properties above.
		/// </summary>
		public bool IsAreaLevel
		{
			get
			{
				return i_eqlevel == (cStartData.NoOfEquipLevels-5);
			}
		}

		public bool IsGroupLevel
		{
			get
			{
				return i_eqlevel == (cStartData.NoOfEquipLevels-4);
			}
		}

		/// <summary>
		/// Same test as OrgLevel.
		/// </summary>
		public bool IsOrgLevel
		{
			get
			{
				return i_eqlevel < (cStartData.NoOfEquipLevels-5) && i_eqlevel > -1;
			}
		}

		public bool ProCodeExists
		{
			get
			{
				// Null and empty both count as absent, because with ebafields the constructor may
				// leave these codes null.
				return ProCode != null && ProCode.Length > 0;
			}
		}

		public bool ProBldCodeExists
		{
			get
			{
				return ProBldCode != null && ProBldCode.Length > 0;
			}
		}

		public bool ProBldFlatCodeExists
		{
			get
			{
				return ProBldFlatCode != null && ProBldFlatCode.Length > 0;
			}
		}

		public bool ProBldFloorCodeExists
		{
			get
			{
				return ProBldFloorCode != null && ProBldFloorCode.Length > 0;
			}
		}

		public bool ProBldZoneCodeExists
		{
			get
			{
				return ProBldZoneCode != null && ProBldZoneCode.Length > 0;
			}
		}

		public bool ProBldRomCodeExists
		{
			get
			{
				return ProBldRomCode != null && ProBldRomCode.Length > 0;
			}
		}

		public bool ProGroundCodeExists
		{
			get
			{
				return ProGroundCode != null && ProGroundCode.Length > 0;
			}
		}

		public bool ProLandCodeExists
		{
			get
			{
				return ProLandCode != null && ProLandCode.Length > 0;
			}
		}

		/// <summary>
		/// A value type, so every copy is independent. FieldLevel is set only on area, group and
		/// equipment-level fields, and Tooltip only on the area field.
		/// </summary>
		public struct FormValues
		{
			public int ID;
			public string FieldName;
			public int FieldLevel;
			public string Label;
			public string Value;
			public string Tooltip;
			public bool ShowLOV;
		}

		private static string SqlText(string value)
		{
			// Doubles single quotes for a quoted SQL literal, for example a'b gives a''b. Null
			// gives "".
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// Accepts only an integer after trimming, for example " 42 " gives "42" and "4x" gives
		/// "NULL". "objid = NULL" matches no row under SQL comparison rules, so bad input finds
		/// nothing.
		/// </summary>
		private static string SqlNumber(string value)
		{
			long number;
			if(value != null && long.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
				return number.ToString(CultureInfo.InvariantCulture);
			return "NULL";
		}

		/// <summary>
		/// Default mode: build the form field list, read property fields and use names rather than
		/// codes.
		/// </summary>
		public ISYParentObject(DataRow objectrow) : this(objectrow, true, true, false)
		{
		}

		/// <summary>
		/// forform adds prompts, tech data and FieldList. ebafields adds property codes. onlycode
		/// reads the utstyr table, where names equal codes. A null row or a row without a table
		/// leaves all defaults, including level -1.
		/// </summary>
		public ISYParentObject(DataRow objectrow, bool forform, bool ebafields, bool onlycode)
		{
			string n_tab = "";
			bool iseqoper = false;

			if(objectrow!=null && objectrow.Table != null)
			{
				// A row from the utstyr table that is still in the Added state makes iseqoper
				// true. That switches the code source to parent_objid and changes the level range
				// of the form fields.
				if(objectrow.Table.TableName.ToLower()=="utstyr")
				{
					n_tab = "U";
					if(objectrow.RowState == DataRowState.Added)
					{
						iseqoper = true;
					}
				}

				if(ebafields)
				{
					// A missing column gives null. A DBNull cell gives "" through ToString, which
					// matters for the null-only fallback below.
					ProCode = objectrow.Table.Columns.Contains("pro_code")?objectrow["pro_code"].ToString():null;
					// Each property name is fetched by its own query, keyed by the code just read.
					if(ProCode != null && ProCode.Length > 0)
						ProName = HelpClasses.GetDBText("select name from pro where pro_code = '" + SqlText(ProCode) + "'").ToString();

					ProBldCode = objectrow.Table.Columns.Contains("probld_code")?objectrow["probld_code"].ToString():null;
					if(ProBldCode != null && ProBldCode.Length > 0)
						ProBldName = HelpClasses.GetDBText("select name from probld where probld_code = '" + SqlText(ProBldCode) + "'").ToString();

					ProBldFlatCode = objectrow.Table.Columns.Contains("probldflat_code")?objectrow["probldflat_code"].ToString():null;
					if(ProBldCode != null && ProBldCode.Length > 0 && ProBldFlatCode != null && ProBldFlatCode.Length > 0)
						ProBldFlatName = HelpClasses.GetDBText("select name from probldflat where probld_code = '" + SqlText(ProBldCode) + "' and probldflat_code = '" + SqlText(ProBldFlatCode) + "'").ToString();

					ProBldFloorCode = objectrow.Table.Columns.Contains("probldfloor_code")?objectrow["probldfloor_code"].ToString():null;
					if(ProBldCode != null && ProBldCode.Length > 0 && ProBldFloorCode != null && ProBldFloorCode.Length > 0)
						ProBldFloorName = HelpClasses.GetDBText("select description from probldfloor where probld_code = '" + SqlText(ProBldCode) + "' and probldfloor_code = '" + SqlText(ProBldFloorCode) + "'").ToString();

					ProBldRomCode = objectrow.Table.Columns.Contains("probldrom_code")?objectrow["probldrom_code"].ToString():null;
					if(ProBldCode != null && ProBldCode.Length > 0 && ProBldRomCode != null && ProBldRomCode.Length > 0)
						ProBldRomName = HelpClasses.GetDBText("select description from probldrom where probld_code = '" + SqlText(ProBldCode) + "' and probldrom_code = '" + SqlText(ProBldRomCode) + "'").ToString();

					ProBldZoneCode = objectrow.Table.Columns.Contains("probldzone_code")?objectrow["probldzone_code"].ToString():null;
					if(ProBldCode != null && ProBldCode.Length > 0 && ProBldZoneCode != null && ProBldZoneCode.Length > 0)
						ProBldZoneName = HelpClasses.GetDBText("select description from probldzone where probld_code = '" + SqlText(ProBldCode) + "' and probldzone_code = '" + SqlText(ProBldZoneCode) + "'").ToString();

					ProGroundCode = objectrow.Table.Columns.Contains("proground_code")?objectrow["proground_code"].ToString():null;
					if(ProGroundCode != null && ProGroundCode.Length > 0)
						ProGroundName = HelpClasses.GetDBText("select name from proground where proground_code = '" + SqlText(ProGroundCode) + "'").ToString();

					ProLandCode = objectrow.Table.Columns.Contains("proland_code")?objectrow["proland_code"].ToString():null;
					if(ProLandCode != null && ProLandCode.Length > 0)
						ProLandName = HelpClasses.GetDBText("select description from proland where proland_code = '" + SqlText(ProLandCode) + "'").ToString();

					// Runs only when the pro_code column is absent, since an empty cell yields ""
					// and not null. It then takes the project from the building's row.
					if(ProCode == null && ProBldCode != null)
					{
						DataTable projecttable = HelpClasses.GetDataTable("select p.pro_code, p.name from pro p, probld b where p.pro_code = b.pro_code and b.probld_code = '" + SqlText(ProBldCode) + "'");
						if(projecttable.Rows.Count > 0)
						{
							ProCode = projecttable.Rows[0][0].ToString();
							ProName = projecttable.Rows[0][1].ToString();
						}
					}
				}

				string s_utskode = null;
				// Uses objid when the row has a non-empty one. Otherwise, for an added utstyr row,
				// it uses parent_objid, so the level found below is the parent's.
				if(objectrow.Table.Columns.Contains("objid") && objectrow["objid"].ToString().Length > 0)
				{
					s_utskode = objectrow["objid"].ToString();
				}
				else if(iseqoper)
				{
					s_utskode = objectrow["parent_objid"].ToString();
				}
				if(s_utskode != null && s_utskode.Length > 0)
				{
					// The view supplies k1..k10 with matching _name columns and property codes. In
					// onlycode mode the plain table is read and the k columns serve as names too.
					string n_sql = "select * from v_anlegg_navn_k1_10 where objid = " + SqlNumber(s_utskode);
					if(onlycode)
					{
						n_sql = "select * from utstyr where objid = " + SqlNumber(s_utskode);
					}
					DataTable equipmenttable = HelpClasses.GetDataTable(n_sql);
					if(equipmenttable!=null && equipmenttable.Rows.Count > 0)
					{
						// Only the first matching row is used.
						uts_kode[0] = equipmenttable.Rows[0]["k1"].ToString();
						uts_kode[1] = equipmenttable.Rows[0]["k2"].ToString();
						uts_kode[2] = equipmenttable.Rows[0]["k3"].ToString();
						uts_kode[3] = equipmenttable.Rows[0]["k4"].ToString();
						uts_kode[4] = equipmenttable.Rows[0]["k5"].ToString();
						uts_kode[5] = equipmenttable.Rows[0]["k6"].ToString();
						uts_kode[6] = equipmenttable.Rows[0]["k7"].ToString();
						uts_kode[7] = equipmenttable.Rows[0]["k8"].ToString();
						uts_kode[8] = equipmenttable.Rows[0]["k9"].ToString();
						uts_kode[9] = equipmenttable.Rows[0]["k10"].ToString();

						string namecol = "_name";
						if(onlycode)
						{
							namecol = "";
						}
						uts_navn[0] = equipmenttable.Rows[0]["k1" + namecol].ToString();
						uts_navn[1] = equipmenttable.Rows[0]["k2" + namecol].ToString();
						uts_navn[2] = equipmenttable.Rows[0]["k3" + namecol].ToString();
						uts_navn[3] = equipmenttable.Rows[0]["k4" + namecol].ToString();
						uts_navn[4] = equipmenttable.Rows[0]["k5" + namecol].ToString();
						uts_navn[5] = equipmenttable.Rows[0]["k6" + namecol].ToString();
						uts_navn[6] = equipmenttable.Rows[0]["k7" + namecol].ToString();
						uts_navn[7] = equipmenttable.Rows[0]["k8" + namecol].ToString();
						uts_navn[8] = equipmenttable.Rows[0]["k9" + namecol].ToString();
						uts_navn[9] = equipmenttable.Rows[0]["k10" + namecol].ToString();

						// Fills only property codes that are still empty, so values on the row
						// itself take precedence over the equipment row.
						if(ebafields)
						{
							if(ProCode == null || ProCode.Length == 0)
							{
								ProCode = equipmenttable.Rows[0]["pro_code"].ToString();
								ProName = equipmenttable.Rows[0]["pro_name"].ToString();
							}
							if(ProBldCode == null || ProBldCode.Length == 0)
							{
								ProBldCode = equipmenttable.Rows[0]["probld_code"].ToString();
								ProBldName = equipmenttable.Rows[0]["probld_name"].ToString();
							}
							if(ProBldFlatCode == null || ProBldFlatCode.Length == 0)
							{
								ProBldFlatCode = equipmenttable.Rows[0]["probldflat_code"].ToString();
								ProBldFlatName = equipmenttable.Rows[0]["probldflat_name"].ToString();
							}
							if(ProBldFloorCode == null || ProBldFloorCode.Length == 0)
							{
								ProBldFloorCode = equipmenttable.Rows[0]["probldfloor_code"].ToString();
								ProBldFloorName = equipmenttable.Rows[0]["probldfloor_name"].ToString();
							}
							if(ProBldRomCode == null || ProBldRomCode.Length == 0)
							{
								ProBldRomCode = equipmenttable.Rows[0]["probldrom_code"].ToString();
								ProBldRomName = equipmenttable.Rows[0]["probldrom_name"].ToString();
							}
							if(ProBldZoneCode == null || ProBldZoneCode.Length == 0)
							{
								ProBldZoneCode = equipmenttable.Rows[0]["probldzone_code"].ToString();
								ProBldZoneName = equipmenttable.Rows[0]["probldzone_name"].ToString();
							}
							if(ProGroundCode == null || ProGroundCode.Length == 0)
							{
								ProGroundCode = equipmenttable.Rows[0]["proground_code"].ToString();
								ProGroundName = equipmenttable.Rows[0]["proground_name"].ToString();
							}
							if(ProLandCode == null || ProLandCode.Length == 0)
							{
								ProLandCode = equipmenttable.Rows[0]["proland_code"].ToString();
								ProLandName = equipmenttable.Rows[0]["proland_name"].ToString();
							}
						}

						// The group type is read only under a non-empty group code, because its
						// lookup matches on both codes.
						if(equipmenttable.Rows[0]["objgrp_code"].ToString().Length > 0)
						{
							s_objgrp_code = equipmenttable.Rows[0]["objgrp_code"].ToString();
							s_objgrp_name = HelpClasses.GetDBText("select description_" + cStartData.LangSuffix + " from objgrp where objgrp_code = '" + SqlText(s_objgrp_code) + "'").ToString();

							if(equipmenttable.Rows[0]["objgrp_type"].ToString().Length > 0)
							{
								s_objgrptype_code = equipmenttable.Rows[0]["objgrp_type"].ToString();
								s_objgrptype_name = HelpClasses.GetDBText("select description_" + cStartData.LangSuffix + " from objgrptype where objgrp_code = '" + SqlText(s_objgrp_code) + "' and objgrp_type = '" + SqlText(s_objgrptype_code) + "'").ToString();
							}
						}

						UtstyrKategori = equipmenttable.Rows[0]["kategori"].ToString();
						if(onlycode) Driftsmerk = equipmenttable.Rows[0]["driftsmerk"].ToString();

						// Recorded only on success; the tech-data branch checks it.
						s_utsobjid = s_utskode;
					}
					else
					{
						// All slots already start empty, so clearing slot 0 leaves no usable code
						// and the level stays -1.
						uts_kode[0] = "";
						uts_navn[0] = "";
					}
				}

				if(objectrow.Table.Columns.Contains("parent_objectid") && objectrow["parent_objectid"].ToString().Length > 0)
				{
					// Loads the parent object; its code, name and kategori feed the "OBJEKT" tag
					// and the parent form field.
					DataTable objecttable = HelpClasses.GetDataTable("select * from objekter where objectid = " + SqlNumber(objectrow["parent_objectid"].ToString()));
					if(objecttable != null && objecttable.Rows.Count > 0)
					{
						s_parentkategori = objecttable.Rows[0]["kategori"].ToString();
						s_parent_code = objecttable.Rows[0]["kode"].ToString();
						// Uses the language-specific name when non-empty and falls back to navn
						// otherwise.
						s_parent_name = objecttable.Rows[0]["navn_" + cStartData.LangSuffix].ToString().Length > 0 ? objecttable.Rows[0]["navn_" + cStartData.LangSuffix].ToString() : objecttable.Rows[0]["navn"].ToString();
					}
				}

				// Later assignments win, giving this priority: PROLAND over the building kinds
				// over PRO over PROGROUND. Within a building: room over flat over zone over floor
				// over PROBLD. For example, building plus floor plus room gives "PROBLDROM".
				s_parenttype = "";
				if(ebafields)
				{
					if(ProGroundCode != null && ProGroundCode.Length > 0)
						s_parenttype = "PROGROUND";

					if(ProCode != null && ProCode.Length > 0)
						s_parenttype = "PRO";

					if(ProBldCode != null && ProBldCode.Length > 0)
					{
						s_parenttype = "PROBLD";
						if(ProBldFloorCode != null && ProBldFloorCode.Length > 0)
							s_parenttype = "PROBLDFLOOR";
						if(ProBldZoneCode != null && ProBldZoneCode.Length > 0)
							s_parenttype = "PROBLDZONE";
						if(ProBldFlatCode != null && ProBldFlatCode.Length > 0)
							s_parenttype = "PROBLDFLAT";
						if(ProBldRomCode != null && ProBldRomCode.Length > 0)
							s_parenttype = "PROBLDROM";
					}

					if(ProLandCode != null && ProLandCode.Length > 0)
						s_parenttype = "PROLAND";

					// b_ispro reflects the property tag before a parent object can replace it.
					if(s_parenttype.Length > 0)
						b_ispro = true;
				}
				// A parent object overrides any property tag, but b_ispro stays as set.
				if(s_parent_code != null && s_parent_code.Length > 0)
				{
					s_parenttype = "OBJEKT";
					b_isparent = true;
				}

				// Scans from the deepest slot upward and stops at the first filled slot that is
				// not ".". For example, codes A, B, C, "." and the rest empty give level 3; a
				// parent object present gives "OBJEKT_U3". Gaps above do not matter.
				if(uts_kode[9].Length > 0 && uts_kode[9] != ".")
				{
					s_parenttype =  (s_parenttype.Length > 0 ? s_parenttype + "_" : "") + "U10";
					b_iseq = true;
					i_eqlevel = 10;
				}
				else if(uts_kode[8].Length > 0 && uts_kode[8] != ".")
				{
					s_parenttype =  (s_parenttype.Length > 0 ? s_parenttype + "_" : "") + "U9";
					b_iseq = true;
					i_eqlevel = 9;
				}
				else if(uts_kode[7].Length > 0 && uts_kode[7] != ".")
				{
					s_parenttype =  (s_parenttype.Length > 0 ? s_parenttype + "_" : "") + "U8";
					b_iseq = true;
					i_eqlevel = 8;
				}
				else if(uts_kode[6].Length > 0 && uts_kode[6] != ".")
				{
					s_parenttype =  (s_parenttype.Length > 0 ? s_parenttype + "_" : "") + "U7";
					b_iseq = true;
					i_eqlevel = 7;
				}
				else if(uts_kode[5].Length > 0 && uts_kode[5] != ".")
				{
					s_parenttype =  (s_parenttype.Length > 0 ? s_parenttype + "_" : "") + "U6";
					b_iseq = true;
					i_eqlevel = 6;
				}
				else if(uts_kode[4].Length > 0 && uts_kode[4] != ".")
				{
					s_parenttype =  (s_parenttype.Length > 0 ? s_parenttype + "_" : "") + "U5";
					b_iseq = true;
					i_eqlevel = 5;
				}
				else if(uts_kode[3].Length > 0 && uts_kode[3] != ".")
				{
					s_parenttype =  (s_parenttype.Length > 0 ? s_parenttype + "_" : "") + "U4";
					b_iseq = true;
					i_eqlevel = 4;
				}
				else if(uts_kode[2].Length > 0 && uts_kode[2] != ".")
				{
					s_parenttype =  (s_parenttype.Length > 0 ? s_parenttype + "_" : "") + "U3";
					b_iseq = true;
					i_eqlevel = 3;
				}
				else if(uts_kode[1].Length > 0 && uts_kode[1] != ".")
				{
					s_parenttype =  (s_parenttype.Length > 0 ? s_parenttype + "_" : "") + "U2";
					b_iseq = true;
					i_eqlevel = 2;
				}
				else if(uts_kode[0].Length > 0 && uts_kode[0] != ".")
				{
					s_parenttype =  (s_parenttype.Length > 0 ? s_parenttype + "_" : "") + "U1";
					b_iseq = true;
					i_eqlevel = 1;
				}

				if(forform)
				{
					// Tech data is read only for category "U" equipment below group level, i.e.
					// IsEquipmentRelated.
					if(s_utsobjid.Length > 0 && UtstyrKategori == "U" && i_eqlevel > ((cStartData.NoOfEquipLevels-4)))
					{
						DataTable inddata = null;

						if(objectrow.Table.TableName.ToLower() == "t24jobb_historikk")
						{
							string strstatus = objectrow["status_k"].ToString();
							if(strstatus == "U" || strstatus == "I" || strstatus == "D")
							{
								string strobjekt = objectrow["objectid"].ToString();
								if(strobjekt != null && strobjekt.Length > 0)
								{
									inddata = HelpClasses.GetDataTable("select komp_fabrikat fabrikat, komp_type_bet type_bet, komp_serienr serienr from t24jobb_historikk where objectid = " + SqlNumber(strobjekt));
								}
							}
						}
						else if(objectrow.Table.TableName.ToLower() == "t119feil")
						{
							string strobjekt = objectrow["objectid"].ToString();
							if(strobjekt != null && strobjekt.Length > 0)
							{
								inddata = HelpClasses.GetDataTable("select komp_fabrikat fabrikat, komp_type_bet type_bet, komp_serienr serienr from t119feil where objectid = " + SqlNumber(strobjekt));
							}
						}

						// The individual table is consulted only when no query ran. An empty
						// result from the history or fault table does not fall back, and utstyr
						// rows skip this lookup.
						if(inddata == null && objectrow.Table.TableName.ToLower() != "utstyr")
						{
							inddata = HelpClasses.GetDataTable("select fabrikat, type_bet, serienr from t243individ where funksjon_objectid = " + SqlNumber(s_utsobjid));
						}

						if(inddata != null && inddata.Rows.Count > 0)
						{
							// Takes the first row only; columns are read by position:
							// manufacturer, type, serial number.
							b_showtechdata = true;
							s_fab_name = inddata.Rows[0][0].ToString();
							s_type_name = inddata.Rows[0][1].ToString();
							s_serie_name = inddata.Rows[0][2].ToString();
						}
					}
				}

				if(ebafields)
				{
					// Order here is ground, pro, land, building, flat, floor, zone, room, which
					// differs from the tag priority above. The same codes also start codepath.
					if(ProGroundCode != null && ProGroundCode.Length > 0)
					{
						s_propathname += (s_propathname.Length > 0 ? " - " : "") + ProGroundCode + (ProGroundName != null ? " - " + ProGroundName : "");
						codepath += (codepath.Length > 0 ? "." : "") + ProGroundCode.ToString();
					}
					if(ProCode != null && ProCode.Length > 0)
					{
						s_propathname += (s_propathname.Length > 0 ? " - " : "") + ProCode + (ProName != null ? " - " + ProName : "");
						codepath += (codepath.Length > 0 ? "." : "") + ProCode.ToString();
					}
					if(ProLandCode != null && ProLandCode.Length > 0)
					{
						s_propathname += (s_propathname.Length > 0 ? " - " : "") + ProLandCode + (ProLandName != null ? " - " + ProLandName : "");
						codepath += (codepath.Length > 0 ? "." : "") + ProLandCode.ToString();
					}
					if(ProBldCode != null && ProBldCode.Length > 0)
					{
						s_propathname += (s_propathname.Length > 0 ? " - " : "") + ProBldCode + (ProBldName != null ? " - " + ProBldName : "");
						codepath += (codepath.Length > 0 ? "." : "") + ProBldCode.ToString();
					}
					if(ProBldFlatCode != null && ProBldFlatCode.Length > 0)
					{
						s_propathname += (s_propathname.Length > 0 ? " - " : "") + ProBldFlatCode + (ProBldFlatName != null ? " - " + ProBldFlatName : "");
						codepath += (codepath.Length > 0 ? "." : "") + ProBldFlatCode.ToString();
					}
					if(ProBldFloorCode != null && ProBldFloorCode.Length > 0)
					{
						s_propathname += (s_propathname.Length > 0 ? " - " : "") + ProBldFloorCode + (ProBldFloorName != null ? " - " + ProBldFloorName : "");
						codepath += (codepath.Length > 0 ? "." : "") + ProBldFloorCode.ToString();
					}
					if(ProBldZoneCode != null && ProBldZoneCode.Length > 0)
					{
						s_propathname += (s_propathname.Length > 0 ? " - " : "") + ProBldZoneCode + (ProBldZoneName != null ? " - " + ProBldZoneName : "");
						codepath += (codepath.Length > 0 ? "." : "") + ProBldZoneCode.ToString();
					}
					if(ProBldRomCode != null && ProBldRomCode.Length > 0)
					{
						s_propathname += (s_propathname.Length > 0 ? " - " : "") + ProBldRomCode + (ProBldRomName != null ? " - " + ProBldRomName : "");
						codepath += (codepath.Length > 0 ? "." : "") + ProBldRomCode.ToString();
					}
				}

				// With NoOfEquipLevels = 10 the area level is 5 and the group level is 6; levels
				// are 1-based and index = level - 1.
				int n_arealevel = cStartData.NoOfEquipLevels-5;
				int n_grouplevel = cStartData.NoOfEquipLevels-4;

				// These become the FieldLevel of the area and group form fields; the shallow
				// branch below moves them.
				int n_uslevel = n_arealevel;
				int n_usgrouplevel = n_grouplevel;

				string strusstedskode = "";
				// Deep case, for example level 8 of 10: area is slot 4 (level 5), group is slot 5
				// (level 6), and the area path covers levels 1 to 5.
				if(i_eqlevel >= n_grouplevel)
				{
					s_areaname = uts_kode[n_arealevel-1] + " - " + uts_navn[n_arealevel-1];
					s_groupname = uts_kode[n_grouplevel-1] + " - " + uts_navn[n_grouplevel-1];
					if(forform)
					{
						s_areaprompt = HelpClasses.GetDBText("select ledetekst_" + cStartData.LangSuffix + " from t200obj_hier where kategori = 'U' and nivaa = " + n_arealevel.ToString()).ToString();
						s_groupprompt = HelpClasses.GetDBText("select ledetekst_" + cStartData.LangSuffix + " from t200obj_hier where kategori = 'U' and nivaa = " + n_grouplevel.ToString()).ToString();
					}

					for(int i=0; i<n_arealevel; i++)
					{
						s_areapathname += (s_areapathname.Length > 0 ? " - " : "") + uts_kode[i] + (uts_navn[i] != null ? " - " + uts_navn[i] : "");
						strusstedskode += (strusstedskode.Length > 0 ? "." : "") + uts_kode[i];
					}
				}
				else
				{
					// Shallow case, for example level 3: area is level 2 and group is level 3, and
					// the form fields take levels 2 and 3.
					if(i_eqlevel > 1)
					{
						s_areaname = uts_kode[i_eqlevel-2] + " - " + uts_navn[i_eqlevel-2];
						s_groupname = uts_kode[i_eqlevel-1] + " - " + uts_navn[i_eqlevel-1];
						if(forform)
						{
							s_areaprompt = HelpClasses.GetDBText("select ledetekst_" + cStartData.LangSuffix + " from t200obj_hier where kategori = 'U' and nivaa = " + (i_eqlevel-1).ToString()).ToString();
							s_groupprompt = HelpClasses.GetDBText("select ledetekst_" + cStartData.LangSuffix + " from t200obj_hier where kategori = 'U' and nivaa = " + i_eqlevel.ToString()).ToString();
						}
						n_uslevel = i_eqlevel-1;
						n_usgrouplevel = i_eqlevel;
					}
					else
					{
						// Level 1 or -1: area comes from slot 0. With no codes this yields " - ",
						// which is cleared further down for parent-object rows.
						s_areaname = uts_kode[0] + " - " + uts_navn[0];
						s_groupname = "";

						if(forform)
						{
							s_areaprompt = HelpClasses.GetDBText("select ledetekst_" + cStartData.LangSuffix + " from t200obj_hier where kategori = 'U' and nivaa = " + (1).ToString()).ToString();
							s_groupprompt = "";
						}

						n_uslevel = 1;
						n_usgrouplevel = 0;
					}

					// The loop covers levels 1 to area level - 1 regardless of i_eqlevel. With
					// NoOfEquipLevels = 10 that is slots 0 to 3.
					if(n_arealevel > 1)
					{
						for(int i=0; i<n_arealevel-1; i++)
						{
							s_areapathname += (s_areapathname.Length > 0 ? " - " : "") + uts_kode[i] + (uts_navn[i] != null ? " - " + uts_navn[i] : "");
							strusstedskode += (strusstedskode.Length > 0 ? "." : "") + uts_kode[i];
						}
					}
					else
					{
						s_areapathname = s_areaname;
						strusstedskode = uts_kode[0];
					}
				}

				string restkode = "";
				// Equipment path starts after the group. Level 8 of 10 reads slots 6 and 7, so
				// codes G, H give restkode "G.H".
				if(i_eqlevel > n_grouplevel)
				{
					for(int i=n_grouplevel; i<i_eqlevel; i++)
					{
						s_equipmentpathname += (s_equipmentpathname.Length > 0 ? " - " : "") + uts_kode[i] + (uts_navn[i] != null ? " - " + uts_navn[i] : "");
						restkode += (restkode.Length > 0 ? "." : "") + uts_kode[i];
					}
				}

				// Property rows use the property path as area path and append restkode to the
				// property codes. Other rows join the area codes and restkode. Codes A..H at level
				// 8 give "A.B.C.D.E" + "." + "G.H", so the group code F is not part of it.
				if(b_ispro)
				{
					s_areapathname = s_propathname;
					codepath += (codepath.Length > 0 ? "." : "") + restkode;
				}
				else
				{
					codepath = (strusstedskode.Length > 0 ? strusstedskode + "." : "") + restkode;
				}

				if(s_areapathname.Length > 0)
				{
					s_pathname = s_areapathname;
				}
				if(s_groupname.Length > 0)
				{
					s_pathname += (s_pathname.Length > 0 ? " - " : "") + s_groupname;
				}
				if(s_equipmentpathname.Length > 0)
				{
					s_pathname += (s_pathname.Length > 0 ? " - " : "") + s_equipmentpathname;
				}

				// Clears area names built from empty slots: " - " only when a parent object
				// exists, and ". - " in every case.
				if((b_isparent && s_areaname == " - ") || s_areaname == ". - ")
				{
					s_areaname = "";
				}

				if(forform)
				{
					// Property fields come first, with fixed labels; each one increments the ID
					// counter.
					if(ProCode != null && ProCode.Length > 0)
					{
						FormValues formValues = new FormValues();
						i_frmcodes += 1;
						formValues.ID = i_frmcodes;
						formValues.FieldName = "pro_code";
						formValues.Label = "Eiendom";
						formValues.Value = ProCode + " - " + ProName;
						ht_formvalues.Add(formValues);
					}
					if(ProBldCode != null && ProBldCode.Length > 0)
					{
						FormValues formValues = new FormValues();
						i_frmcodes += 1;
						formValues.ID = i_frmcodes;
						formValues.FieldName = "probld_code";
						formValues.Label = "Bygning";
						formValues.Value = ProBldCode + " - " + ProBldName;
						ht_formvalues.Add(formValues);
					}
					if(ProBldFlatCode != null && ProBldFlatCode.Length > 0)
					{
						FormValues formValues = new FormValues();
						i_frmcodes += 1;
						formValues.ID = i_frmcodes;
						formValues.FieldName = "probldflat_code";
						formValues.Label = "Leilighet";
						formValues.Value = ProBldFlatCode + " - " + ProBldFlatName;
						ht_formvalues.Add(formValues);
					}
					if(ProBldFloorCode != null && ProBldFloorCode.Length > 0)
					{
						FormValues formValues = new FormValues();
						i_frmcodes += 1;
						formValues.ID = i_frmcodes;
						formValues.FieldName = "probldfloor_code";
						formValues.Label = "Etasje";
						formValues.Value = ProBldFloorCode + " - " + ProBldFloorName;
						ht_formvalues.Add(formValues);
					}
					if(ProBldZoneCode != null && ProBldZoneCode.Length > 0)
					{
						FormValues formValues = new FormValues();
						i_frmcodes += 1;
						formValues.ID = i_frmcodes;
						formValues.FieldName = "probldzone_code";
						formValues.Label = "Sone";
						formValues.Value = ProBldZoneCode + " - " + ProBldZoneName;
						ht_formvalues.Add(formValues);
					}
					if(ProBldRomCode != null && ProBldRomCode.Length > 0)
					{
						FormValues formValues = new FormValues();
						i_frmcodes += 1;
						formValues.ID = i_frmcodes;
						formValues.FieldName = "probldrom_code";
						formValues.Label = "Rom";
						formValues.Value = ProBldRomCode + " - " + ProBldRomName;
						ht_formvalues.Add(formValues);
					}
					if(ProLandCode != null && ProLandCode.Length > 0)
					{
						FormValues formValues = new FormValues();
						i_frmcodes += 1;
						formValues.ID = i_frmcodes;
						formValues.FieldName = "proland_code";
						formValues.Label = "Uteareal";
						formValues.Value = ProLandCode + " - " + ProLandName;
						ht_formvalues.Add(formValues);
					}

					// One field for the object group, with the type appended after "/" when
					// present.
					if(s_objgrp_code.Length > 0)
					{
						if(s_objgrptype_code.Length > 0)
						{
							FormValues formValues = new FormValues();
							i_frmcodes += 1;
							formValues.ID = i_frmcodes;
							formValues.FieldName = "uteobj";
							formValues.Label = "Uteobjekt";
							formValues.Value = s_objgrp_code + " - " + s_objgrp_name + "/" + s_objgrptype_code + " - " + s_objgrptype_name;
							ht_formvalues.Add(formValues);
						}
						else
						{
							FormValues formValues = new FormValues();
							i_frmcodes += 1;
							formValues.ID = i_frmcodes;
							formValues.FieldName = "uteobj";
							formValues.Label = "Uteobjekt";
							formValues.Value = s_objgrp_code + " - " + s_objgrp_name;
							ht_formvalues.Add(formValues);
						}
					}

					// Rows from any table except utstyr get area, group and equipment-level
					// fields.
					if(n_tab != "U")
					{
						// Picks the deepest shown part: 1 area, 2 group, 3 equipment. The value 3
						// matches neither the area nor the group field, so the equipment field at
						// i_eqlevel carries ShowLOV instead.
						int showlastlov = 0;
						if(s_equipmentpathname.Length > 0)
						{
							showlastlov = 3;
						}
						else if(s_groupname.Length > 0)
						{
							showlastlov = 2;
						}
						else if(s_areaname.Length > 0)
						{
							showlastlov = 1;
						}

						if(s_areaname.Length > 0)
						{
							FormValues formValues = new FormValues();
							i_frmcodes += 1;
							formValues.ID = i_frmcodes;
							formValues.FieldName = "area";
							formValues.Label = s_areaprompt + ":";
							formValues.Value = s_areaname;
							// Only the area field carries a tooltip: the full area or property
							// path.
							formValues.Tooltip = s_areapathname;
							formValues.ShowLOV = (showlastlov == 1);
							formValues.FieldLevel = n_uslevel; 
							ht_formvalues.Add(formValues);
						}

						if(s_groupname.Length > 0)
						{
							FormValues formValues = new FormValues();
							i_frmcodes += 1;
							formValues.ID = i_frmcodes;
							formValues.FieldName = "group";
							formValues.Label = s_groupprompt + ":";
							formValues.Value = s_groupname;
							formValues.ShowLOV = (showlastlov == 2);
							formValues.FieldLevel = n_usgrouplevel;
							ht_formvalues.Add(formValues);
						}

						// Reads slots NoOfEquipLevels - 4 to - 1. With 10 these are slots 6 to 9,
						// giving fields k7 to k10; a field is added only when its name is
						// non-empty.
						for(int i=(cStartData.NoOfEquipLevels-4); i<cStartData.NoOfEquipLevels ; i++)
						{
							if(uts_navn[i].Length > 0)
							{
								FormValues formValues = new FormValues();
								i_frmcodes += 1;
								formValues.ID = i_frmcodes;
								formValues.FieldName = "k" + (i+1).ToString();
								// The label prompt is read from the database for each field, using
								// the 1-based level.
								formValues.Label = HelpClasses.GetDBText("select ledetekst_" + cStartData.LangSuffix + " from t200obj_hier where kategori = 'U' and nivaa = " + (i+1).ToString()).ToString() + ":";
								formValues.Value = uts_kode[i] + " - " + uts_navn[i];
								formValues.ShowLOV = (i_eqlevel == (i+1));
								formValues.FieldLevel = i+1; 
								ht_formvalues.Add(formValues);
							}
						}
					
						// Three tech fields whose labels come from application texts; shown only
						// when the lookup above returned a row.
						if(b_showtechdata)
						{
							FormValues formValues = new FormValues();
							i_frmcodes += 1;
							formValues.ID = i_frmcodes;
							formValues.FieldName = "fabrikat";
							formValues.Label = cJTApplicationText.GetUserMessage("REPMANUFACTURE") + ":";
							formValues.Value = s_fab_name;
							ht_formvalues.Add(formValues);

							FormValues formValues1 = new FormValues();
							i_frmcodes += 1;
							formValues1.ID = i_frmcodes;
							formValues1.FieldName = "typebet";
							formValues1.Label = cJTApplicationText.GetUserMessage("REPTYPE") + ":";
							formValues1.Value = s_type_name;
							ht_formvalues.Add(formValues1);

							FormValues formValues2 = new FormValues();
							i_frmcodes += 1;
							formValues2.ID = i_frmcodes;
							formValues2.FieldName = "serienr";
							formValues2.Label = cJTApplicationText.GetUserMessage("REPSERIALNO") + ":";
							formValues2.Value = s_serie_name;
							ht_formvalues.Add(formValues2);
						}
					}
					else
					{
						// For utstyr rows: a chain of ancestor levels. lastlevel excludes the
						// row's own level unless it is a new row, whose codes are the parent's.
						if(i_eqlevel > 1)
						{
							int firstlevel = 0;
							int lastlevel = i_eqlevel-1;
							if(iseqoper)
							{
								lastlevel = i_eqlevel;
							}
							// Deep levels start at slot NoOfEquipLevels - 6. For example, an
							// existing row at level 7 of 10 gives slots 4 and 5.
							if(i_eqlevel > (cStartData.NoOfEquipLevels-5))
							{
								firstlevel = cStartData.NoOfEquipLevels - 6;
							}

							FormValues formValues2 = new FormValues();
							for(int i=firstlevel; i<lastlevel; i++)
							{
								FormValues formValues = new FormValues();
								i_frmcodes += 1;
								formValues.ID = i_frmcodes;
								// The name and FieldLevel use the 0-based slot while the prompt
								// uses slot + 1. For example, slot 4 gives "k4" with the level-5
								// prompt.
								formValues.FieldName = "k" + i.ToString();
								formValues.FieldLevel = i;
								formValues.Label = cCommonSQL.EquipLevelPrompt(cActiveConn.ActiveConn, "U", (i+1).ToString()) + ":";
								formValues.Value = uts_kode[i] + " - " + uts_navn[i];
								ht_formvalues.Add(formValues);
								formValues2 = formValues;
							}
							// The list holds a boxed copy, so setting ShowLOV on the local struct
							// changes nothing until it is stored back. The check ensures the loop
							// ran and formValues2 is the last field.
							formValues2.ShowLOV = true;
							if(lastlevel > firstlevel && ht_formvalues.Count > 0)
							{
								ht_formvalues[ht_formvalues.Count - 1] = formValues2;
							}
						}

					}
					// The parent object field is added last, with ShowLOV set.
					if(s_parent_code != null && s_parent_code.Length > 0)
					{
						FormValues formValues = new FormValues();
						i_frmcodes += 1;
						formValues.ID = i_frmcodes;
						formValues.FieldName = "parent_code";
						formValues.Label = "Analyseobjekt";
						formValues.Value = s_parent_code + " - " + s_parent_name;
						formValues.ShowLOV = true;
						ht_formvalues.Add(formValues);
					}
				}
			}
		}
	}
}
