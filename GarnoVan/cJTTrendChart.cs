using System.Data;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;

namespace GarnoVan
{
    /// <summary>
    /// Trend of one condition (tilstand) in the condition form: its read values in the form's
    /// table, as a time series of the measurement chart, with the condition's limits as constant
    /// lines. A failure to build the series is shown to the user; the chart then stays empty.
    /// </summary>
    public class cJTTrendChart : cJTMaledataChart
    {
        public cJTTrendChart(DatabaseHandler conn, ref DataSet ds, string s_tablename, string s_tilst, string s_condtype)
            : base(conn)
        {
            string s_stat = this.NonCoordTimeAxe(ref ds, s_tablename, s_tilst, s_condtype);
            if (s_stat != "OK")
            {
                cUserMessage.ShowMessage(s_stat);
            }
        }

        /// <summary>
        /// Draws the limit s_level (the condition's upper or lower value, as text) as the constant
        /// line s_name; an empty or non-numeric limit draws none.
        /// </summary>
        public void setLimitseries(string s_level, string s_name)
        {
            this.createLevel(s_level, s_name);
        }
    }
}
