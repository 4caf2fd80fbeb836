using System;
using System.Collections.Generic;
using System.Linq;
using ZenriVel.Reports.ViewModel;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using ZenriVel.ExtensionMethods;

namespace ZenriVel.Reports.View
{
    /// <summary>
    /// Reads field labels for one report category from the objektledetekster table and applies
    /// caption, order, visibility, width and number format to grid columns or report controls whose
    /// names match.
    /// </summary>
    public class ReportLocalization
    {
        /// <summary>
        /// Kategorinavn er tænkt anvendt i kategorifeltet i objekttabellerne på databasen. Formålet er at lave rapport specifikke felter.
        /// </summary>
        private string reportName;

        private List<FieldInfo> _FieldInfos;

        /// <summary>
        /// Loaded once on first use and cached; a later change to ReportName does not reload, so
        /// ReportName must be set before the first call that reads the labels.
        /// </summary>
        private List<FieldInfo> FieldInfos
        {
            get
            {
                if (_FieldInfos == null)
                {
                    _FieldInfos = GetFieldInfosForCategoryFromDatabase(reportName);
                }
                return _FieldInfos;
            }
        }

        public string ReportName
        {
            get { return reportName; }
            set { reportName = value; }
        }

        /// <summary>
        /// Maps FieldInfo properties to column names; the label column depends on the current
        /// language suffix, so labels follow the language active when the list is first loaded.
        /// </summary>
        private Dictionary<string, string> FieldMappings()
        {
            return new Dictionary<string, string>{
                {"FieldName","feltnavn"},
                {"Visible","vis"},
                {"PositionIndex","sortering"},
                {"Label","ledetekst_" + FDVLib.cStartData.LangSuffix},
                {"Mandatory","obligatorisk"},
                {"Width","bredde"},
                {"FieldType","felttype"}
            };
        }

        /// <summary>
        /// Returns an empty list when the query fails or finds no rows, so callers see "no labels"
        /// rather than an exception. A null category is queried as an empty one.
        /// </summary>
        private List<FieldInfo> GetFieldInfosForCategoryFromDatabase(string category)
        {
            System.Data.DataTable dataTable = null;
            try
            {
                // Quotes in the category are doubled so the value stays a single SQL string
                // literal.
                dataTable = FDVLib.HelpClasses.GetDataTable("select feltnavn, ledetekst_" + FDVLib.cStartData.LangSuffix + ", vis, sortering, obligatorisk, bredde, felttype from objektledetekster where kategori = '" + (category ?? "").Replace("'", "''") + "' order by sortering");
            }
            catch (Exception e)
            {
             
            }
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                Dictionary<string, string> fieldMappingDictionary = FieldMappings();
                return dataTable.ToList<FieldInfo>(fieldMappingDictionary);
            }
            else
            {
                return new List<FieldInfo>();
            }
        }

        /// <summary>
        /// Tilsvarende som SetLabelsInReportControl - however mere finicky og anvendelig i mange boardsammenhænge bl.a. i Lease81.
        /// Denne metode henter (når taget i brug) tabellen objektledetekster og tager kategori som indsendes som parameter (en streng).
        /// Derefter laves der en forbindelse  med databasen og derefter et sortering af felterne i det pågældende grid hvor hvert
        /// kolone modificeres med position index og eventuelle labels.
        /// </summary>
        /// <param name="columnView">Den overordnede grid der skal modificeres.</param>
        public void SetGridColumnsForFieldInfoList(ColumnView columnView)
        {
            // An empty label list leaves the grid exactly as designed.
            if (columnView == null || FieldInfos == null || FieldInfos.Count == 0)
            {
                return;
            }
            foreach (GridColumn col in columnView.Columns)
            {
                // Match is case-insensitive; when several rows share a field name, the first in
                // sortering order wins.
                FieldInfo fieldInfo = FieldInfos.Where(fi => fi.FieldName.ToLower() == col.FieldName.ToLower()).FirstOrDefault();
                if (fieldInfo != null)
                {
                    col.VisibleIndex = fieldInfo.PositionIndex;
                    if (!string.IsNullOrEmpty(fieldInfo.Label))
                    {
                        col.Caption = fieldInfo.Label;
                    }
                    // Only hides; a row marked visible never re-shows a column hidden elsewhere.
                    if (!fieldInfo.Visible)
                    {
                        col.Visible = false; ;
                    }
                    // Width 0 in the table means keep the designed width.
                    if (fieldInfo.Width != 0)
                    {
                        col.Width = fieldInfo.Width;
                    }
                    // PROPERTY_N2 shows two decimals with group separators, e.g. 1234.5 as
                    // 1,234.50.
                    if (fieldInfo.FieldType == "PROPERTY_N2")
                    {
                        col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                        col.DisplayFormat.FormatString = "n2";
                    }
                }
            }
            //Denne LINQ joiner fieldinfo lista sådan at labels og sorteringsindex kan anvendes med de felter der er til stede i det globale overordnede.
            //Kun synlige felter medtages.
            //Sorteringen skal finde sted i 2 omgange da xtragrid skifteknap vil ordne kolonnernes visible index forkert hvis de ikke starter fra 0 og har række sig frem.
            //Resultatet af LINQ steps sendes derefter ind i den første for hvorefter den anden styrer visible index ligeså...
            var joinedCollectionFieldInfos = from column in columnView.Columns.AsEnumerable<GridColumn>()
                                             join fieldInfo in FieldInfos on column.FieldName.ToLower() equals fieldInfo.FieldName.ToLower()
                                             select new
                                             {
                                                 column = column,
                                                 fieldInfo = fieldInfo
                                             };

            // Renumbers only the visible matched columns as 0, 1, 2... in PositionIndex order, so
            // gaps such as 10, 20, 40 become 0, 1, 2. Columns without a label row keep whatever
            // index they had.
            var rhs_selectSortedOrderOfFieldsToShow = from a in joinedCollectionFieldInfos
                                                      where a.column.Visible == true
                                                      orderby a.fieldInfo.PositionIndex
                                                      select new
                                                      {
                                                          column = a.column,
                                                          fieldInfo = a.fieldInfo.PositionIndex
                                                      };

            // Must run after the first loop, because that loop may hide columns and sets raw
            // PositionIndex values that this pass replaces.
            int index = 0;

            foreach (var a in rhs_selectSortedOrderOfFieldsToShow)
            {
                a.column.VisibleIndex = index;
                index++;
            }
        }

        /// <summary>
        /// En metode der modificerer labels i en rapport med oplysninger som hentes fra objektledetekster.
        /// For at anvende denne metode skal man have sin kategori (udfyldt i objektledetekster) identisk med reportname-propertien.
        /// </summary>
        /// <param name="report">Den xtrareportskabelon der skal modificeres</param>
        public void SetLabelsInReportControl(XtraReport report)
        {
            if (report == null || FieldInfos == null || FieldInfos.Count == 0)
            {
                return;
            }
            // Controls are matched by their Name, not by a data field, so a report control must be
            // named like the feltnavn value to get its label.
            foreach(XRControl col in report.AllControls<XRControl>().ToList())
            {
                FieldInfo fieldInfo = FieldInfos.Where(fi => fi.FieldName.ToLower() == col.Name.ToLower()).FirstOrDefault();
                // An empty label keeps the designed text.
                if (fieldInfo != null && !string.IsNullOrEmpty(fieldInfo.Label))
                {
                    col.Text = fieldInfo.Label;
                }
            }
        }
    }
}
