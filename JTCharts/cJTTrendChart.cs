using System.Data;
using JTDBConn;

namespace JTCharts
{
    /// <summary>
    /// Trend of one condition (tilstand) in the older condition form: GarnoVan's trend chart on
    /// the cDBConn login.
    /// </summary>
    public class cJTTrendChart : GarnoVan.cJTTrendChart
    {
        public cJTTrendChart(cDBConn conn, ref DataSet ds, string s_tablename, string s_tilst, string s_condtype)
            : base(conn, ref ds, s_tablename, s_tilst, s_condtype)
        {
        }
    }
}
