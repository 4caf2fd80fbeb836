using System;
using System.Data;
using DevExpress.XtraCharts;
using CommonLibraries.DatabaseManager;
using FDVSQL;
using FDVLib;
using MIMEZAUserMessage;

namespace GarnoVan
{
    /// <summary>
    /// The chart of one key-figure type (jtmaltallstyper): the type's stored values (jtmaltall),
    /// in their sort order. The type's argumentfield, valuefield and seriesfield name the columns
    /// shown when the values hold them; otherwise the value text in the user's language is the
    /// argument and verdi_tall the value. A type that is not defined gives no chart: the control
    /// disposes itself, and the callers leave it out.
    /// </summary>
    public class cJTKPIChart : ChartControl
    {
        private DataTable chartdata;

        public cJTKPIChart(DatabaseHandler conn, string s_type, string s_view, string s_header)
        {
            cMaltall maltall = new cMaltall(conn);
            maltall.GetData(s_type);
            DataTable dt_types = maltall.DSObject.Tables["jtmaltallstyper"];
            DataRow[] dr_type = dt_types.Select("mttype = '" + (s_type ?? "").Replace("'", "''") + "'");
            if (dr_type.Length == 0)
            {
                this.Dispose();
                return;
            }
            maltall.GetMaltall(s_type);
            chartdata = maltall.DSObject.Tables["jtmaltall"];
            this.SeriesTemplate.ArgumentDataMember = ChartField(dr_type[0]["argumentfield"], "verdi_tekst_" + cStartData.LangSuffix);
            this.SeriesTemplate.ValueDataMembers.Add(ChartField(dr_type[0]["valuefield"], "verdi_tall"));
            this.SeriesDataMember = ChartField(dr_type[0]["seriesfield"], null);
            this.SeriesTemplate.View = SeriesBase.CreateView(ChartViewType(s_view, dr_type[0]["defaultview"].ToString()));
            ChartTitle title = new ChartTitle();
            title.Text = s_header;
            this.Titles.Add(title);
        }

        /// <summary>The column a type names for the chart when the values hold it, else the default.</summary>
        private string ChartField(object o_field, string s_default)
        {
            string s_field = o_field == null ? "" : o_field.ToString();
            return s_field.Length > 0 && chartdata.Columns.Contains(s_field) ? s_field : s_default;
        }

        /// <summary>
        /// The view asked for when it names a kind of chart (Bar, Line, Spline, ScatterLine, in any
        /// case); otherwise (a KPI name, "kpichart") the type's default view, and bars when that
        /// names none either.
        /// </summary>
        public static ViewType ChartViewType(string s_view, string s_defaultview)
        {
            foreach (string s_name in new string[] { s_view, s_defaultview })
            {
                foreach (ViewType vt in Enum.GetValues(typeof(ViewType)))
                {
                    if (string.Equals(vt.ToString(), s_name, StringComparison.OrdinalIgnoreCase))
                    {
                        return vt;
                    }
                }
            }
            return ViewType.Bar;
        }

        public void BindChart()
        {
            // Binds the current table reference; reassigning chartdata later needs another
            // BindChart call.
            this.DataSource = chartdata;
        }
    }
}
