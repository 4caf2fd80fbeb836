/*
 * Builds the data set for a report listing each lease with every cost code used on its lines, in
 * Kontraktsnr, Beskrivelse and Anlegg columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommonLibraries.DatabaseManager;using FDVLib;
using FDVUserMessage;

namespace ZenriVel.Reports
{
    public class CostCenterSummaryReport : LeaseSummaryReportBase
    {
        public CostCenterSummaryReport(Dictionary<string, string> parameters)
            : base(parameters)
        {
            try
            {
                // Lease and cost code pairs from leasepro, leaseadd and leasesub are merged and
                // grouped so each pair appears once; subqueries then fetch the lease number,
                // description and code with description.
                string sql = "select (select lease_ident from lealease where lealease_id = c.lealease_id) Kontraktsnr, (select description from lealease where lealease_id = c.lealease_id) Beskrivelse, (select ecocost_code || ' - ' || description from ecocost where ecocost_code = c.ecocost_code) Anlegg from (select lealease_id, ecocost_code from (select lealease_id, ecocost_code from leasepro union all select lealease_id, ecocost_code from leaseadd union all select lealease_id, ecocost_code from leasesub) group by lealease_id, ecocost_code) c";

                // The base class's detail filter is appended after alias c, so it applies to the
                // grouped pairs.
                if (!String.IsNullOrEmpty(whereForDetailTables))
                {
                    sql += whereForDetailTables;
                }

                DataTable mainTable = HelpClasses.GetDataTable(sql);

                this.ds = new DataSet();
                this.ds.Tables.Add(mainTable);
            }
            catch (DatabaseException dbException)
            {
                cUserMessage.ShowMessage(dbException.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }
    }
}
