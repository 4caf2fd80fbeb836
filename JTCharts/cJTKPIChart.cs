using JTDBConn;

namespace JTCharts
{
    /// <summary>
    /// The key-figure chart of the older windows: the same chart as GarnoVan's on the cDBConn
    /// login, bound to its values as soon as it is built (the older windows call no BindChart).
    /// </summary>
    public class cJTKPIChart : GarnoVan.cJTKPIChart
    {
        public cJTKPIChart(cDBConn conn, string s_type, string s_view, string s_header)
            : base(conn, s_type, s_view, s_header)
        {
            if (!this.IsDisposed)
            {
                this.BindChart();
            }
        }
    }

    /// <summary>
    /// The key-figure type shown as a Gantt panel of the home page: the same chart, whatever the
    /// panel type, in the type's own default view.
    /// </summary>
    public class cJTGanttChart : cJTKPIChart
    {
        public cJTGanttChart(cDBConn conn, string s_type, string s_view, string s_header)
            : base(conn, s_type, s_view, s_header)
        {
        }
    }

    /// <summary>Fakturahistorikk of the older windows: GarnoVan's chart.</summary>
    public class FaktHistChart : GarnoVan.FaktHistChart
    {
    }
}
