using System.Data;
using DevExpress.XtraCharts;
using FDVSQL;
using FDVLib;
using MIMEZAUserMessage;

namespace GarnoVan
{
    public class cJTKPIChart : ChartControl
    {
        private DataTable chartdata;

        public void BindChart()
        {
            // Binds the current table reference; reassigning chartdata later needs another
            // BindChart call.
            this.DataSource = chartdata;
        }
    }
}
