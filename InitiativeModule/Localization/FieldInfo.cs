/*
 * Loads per-category column settings (field name, localized label, visibility, order, mandatory
 * flag, width and type) from the objektledetekster table and applies them to DevExpress grid
 * column views. Results are cached per category in a static dictionary. That dictionary is emptied
 * whenever the user, database name or language suffix in cStartData differs from the values last
 * seen, so every public entry point goes through GetFieldInfosForCategory and its
 * ShouldRefreshCache check. SetGridColumnsForCategory and SetGridColumnsForLevelName both resolve
 * a category and pass its list to SetGridColumnsForFieldInfoList, which sets captions, widths,
 * formats and visibility and then renumbers the visible columns.
 */
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using FDVLib;
using ZenriVel.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace InitiativeModule.Localization
{
    public class FieldInfo
    {
        /// <summary>
        /// Session values the cache was built for, compared with cStartData on each lookup to
        /// detect a change of user, database or language.
        /// </summary>
        private static string currentDatabase;
        private static string currentLanguageSuffix;
        private static string currentUser;
        /// <summary>
        /// Cache keyed by category with exact-case keys; when the session changes it is replaced by
        /// a new empty dictionary rather than cleared.
        /// </summary>
        private static Dictionary<string, List<FieldInfo>> fieldInfoDictionary;
        /// <summary>
        /// Maps a level name to its category; lookups are case-sensitive, so "invoices" has no
        /// entry.
        /// </summary>
        private static Dictionary<String, String> LevelNameMappings;

        public string FieldName { get; set; }
        public bool Visible { get; set; }
        public string FormDesignLabel { get; set; }
        public string Label { get; set; }
        public int PositionIndex { get; set; }
        public bool ReadOnly { get; set; }
        public bool Mandatory { get; set; }
        public int Width { get; set; }
        public string FieldType { get; set; }
        /// <summary>
        /// True when the field is hidden or its label differs from FormDesignLabel; for example,
        /// Visible true with both labels "Amount" gives false.
        /// </summary>
        public bool ChangesNeeded { get { return !Visible || FormDesignLabel != Label; } }

        static FieldInfo()
        {
            fieldInfoDictionary = new Dictionary<String, List<FieldInfo>>();
            LevelNameMappings = new Dictionary<string, string>
            {
                {"MainContracts", "CONTRACT"},
                {"SubContracts", "SUBCONTRACT"},
                {"Invoices", "INVOICE"},
                {"Procurements", "PROCUREMENT"},
                {"Initiatives", "INITIATIVE" }
            };

            // Seeds the session snapshot so that the first lookup does not empty the freshly built
            // cache.
            currentUser = cStartData.JTUser;
            currentDatabase = cStartData.JTDBName;
            currentLanguageSuffix = cStartData.LangSuffix;
        }

        public static List<FieldInfo> GetFieldInfosForCategory(string category)
        {
            // Try to fetch field infos from cache (emptied first when the session changed, so that a
            // category read now is kept as this session's)
            if (!ShouldRefreshCache() && fieldInfoDictionary.ContainsKey(category))
            {
                return fieldInfoDictionary[category];
            }

            // Otherwise create a new list for this category and store it in the dictionary
            var resultList = GetFieldInfosForCategoryFromDatabase(category);
            // A failed or empty read is stored too, so the database is not queried again for this
            // category until the session changes.
            fieldInfoDictionary[category] = resultList;
            return resultList;
        }

        private static List<FieldInfo> GetFieldInfosForCategoryFromDatabase(string category)
        {
            DataTable theResult = null;
            try
            {
                // The label column name is built from the current language suffix, matching the
                // Label entry in FieldMappings, and the category is embedded with single quotes
                // doubled; any exception is swallowed, leaving theResult null.
                theResult = HelpClasses.GetDataTable("select feltnavn, ledetekst_" + cStartData.LangSuffix + ", vis, sortering, obligatorisk, bredde, felttype from objektledetekster where kategori = '" + category.Replace("'", "''") + "' order by sortering");
            }
            catch { }

            if (theResult != null && theResult.Rows.Count > 0)
            {
                var fieldMappings = FieldMappings();
                // FieldMappings maps columns to properties; ReadOnly and FormDesignLabel have no
                // entry there.
                return theResult.ToList<FieldInfo>(fieldMappings);
            }

            return new List<FieldInfo>();
        }

        /// <summary>
        /// Returns true, and resets both the snapshot and the cache, when any of the three session
        /// values has changed; callers must treat true as meaning the cache is now empty.
        /// </summary>
        static bool ShouldRefreshCache()
        {
            if (currentUser != cStartData.JTUser ||
                currentDatabase != cStartData.JTDBName ||
                currentLanguageSuffix != cStartData.LangSuffix)
            {
                currentUser = cStartData.JTUser;
                currentDatabase = cStartData.JTDBName;
                currentLanguageSuffix = cStartData.LangSuffix;
                fieldInfoDictionary = new Dictionary<string, List<FieldInfo>>();
                return true;
            }
            return false;
        }

        public static void SetGridColumnsForFieldInfoList(ColumnView columnView, List<FieldInfo> fieldInfos)
        {
            // A null view or list leaves the grid unchanged.
            if (columnView == null || fieldInfos == null)
            {
                return;
            }

            foreach (GridColumn col in columnView.Columns)
            {
                // Field names match case-insensitively, and the first field info wins if several
                // share a name.
                var fi = fieldInfos.Where(fieldInfo => fieldInfo.FieldName.ToLower() == col.FieldName.ToLower()).FirstOrDefault();
                if (fi != null)
                {
                    col.VisibleIndex = fi.PositionIndex;
                    // An empty label keeps the existing caption, and a zero width keeps the
                    // existing width.
                    if (!string.IsNullOrEmpty(fi.Label))
                    {
                        col.Caption = fi.Label;
                    }
                    col.Visible = fi.Visible;

                    if (fi.Width != 0)
                    {
                        col.Width = fi.Width;
                    }

                    // PROPERTY_N2 columns display as numbers with two decimals, for example 1234.5
                    // as 1,234.50 under an en-US culture.
                    if (fi.FieldType == "PROPERTY_N2")
                    {
                        col.DisplayFormat.FormatType = FormatType.Numeric;
                        col.DisplayFormat.FormatString = "n2";
                    }
                }
            }

            // In the second pass, visible columns that have a field info are sorted by
            // PositionIndex, and columns without one are not touched.
            var orderedResults = (from column in columnView.Columns
                                  join fieldInfo in fieldInfos
                                      on column.FieldName.ToLower() equals fieldInfo.FieldName.ToLower()
                                  where column.Visible
                                  orderby fieldInfo.PositionIndex
                                  select new { Column = column, fieldInfo.PositionIndex });

            // Renumbering from zero closes gaps in sortering; for example, visible positions 5, 10
            // and 30 become 0, 1 and 2.
            var visiblePosition = 0;
            foreach (var result in orderedResults)
            {
                result.Column.VisibleIndex = visiblePosition;
                visiblePosition++;
            }
        }

        public static void SetGridColumnsForCategory(ColumnView columnView, string category)
        {
            var fieldInfos = FieldInfo.GetFieldInfosForCategory(category);
            SetGridColumnsForFieldInfoList(columnView, fieldInfos);
        }

        public static void SetGridColumnsForLevelName(ColumnView columnView, string levelName)
        {
            // Unknown level names leave the grid as it is.
            if (!LevelNameMappings.ContainsKey(levelName))
            {
                return;
            }

            var category = LevelNameMappings[levelName];
            var fieldInfos = FieldInfo.GetFieldInfosForCategory(category);
            SetGridColumnsForFieldInfoList(columnView, fieldInfos);
        }

        public static string GetLabelForFieldName(string fieldName)
        {
            // Only level names are resolved, and any other field name is returned unchanged.
            if (!LevelNameMappings.ContainsKey(fieldName))
            {
                return fieldName;
            }

            var label = string.Empty;
            // Searches the level's category for a field named exactly like the level; for example,
            // "Invoices" searches category INVOICE for feltnavn "Invoices". The found Label is
            // returned even if it is empty.
            var fieldInfo = GetFieldInfosForCategory(LevelNameMappings[fieldName]).FirstOrDefault(x => x.FieldName == fieldName);
            if (fieldInfo == null)
            {
                label = fieldName;
            }
            else
            {
                label = fieldInfo.Label;
            }
            return label;
        }

        private static Dictionary<string, string> FieldMappings()
        {
            // Property-to-column names for the DataTable conversion; the label column uses the
            // language suffix current at call time.
            return new Dictionary<string, string>() {
                                                    { "FieldName", "feltnavn" },
                                                    { "Visible", "vis" },
                                                    { "PositionIndex", "sortering" },
                                                    { "Label", "ledetekst_" + cStartData.LangSuffix },
                                                    { "Mandatory", "obligatorisk" },
                                                    { "Width", "bredde" },
                                                    { "FieldType", "felttype" }
                                                    };
        }
    }
}
