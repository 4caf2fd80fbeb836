/*
 * Lists each distinct pair of lease and project found in leasepro, leaseadd and leasesub, with the
 * lease's number, its description and a project label, as the single table of ds. Errors are shown
 * to the user and leave ds unset.
 */
namespace ZenriVel.Reports
{
    using CommonLibraries.DatabaseManager;
    using FDVLib;
    using FDVUserMessage;
    using System;
    using System.Collections.Generic;
    using System.Data;

    public class ProjectsSummaryReport : LeaseSummaryReportBase
    {
        public ProjectsSummaryReport(Dictionary<string, string> parameters) : base(parameters)
        {
            try
            {
                // union all keeps duplicate pairs and the group by then collapses them, so a lease
                // linked to one project in two of the tables yields one row. The detail filter is
                // appended right after the alias c and has to fit there.
                string command = ("select (select lease_ident from lealease where lealease_id = c.lealease_id) Kontraktsnr, (select description from lealease where lealease_id = c.lealease_id) Beskrivelse, (select prosj_ref || ' - ' || prosj_navn from t112dok_prosjekt where prosj_ref = c.prosj_ref) Prosjekt from (select lealease_id, prosj_ref from (select lealease_id, prosj_ref from leasepro union all select lealease_id, prosj_ref from leaseadd union all select lealease_id, prosj_ref from leasesub) group by lealease_id, prosj_ref) c") + base.whereForDetailTables;
                DataTable dataTable = HelpClasses.GetDataTable(command);
                this.ds = new DataSet();
                this.ds.Tables.Add(dataTable);
            }
            catch (DatabaseException databaseException1)
            {
                DatabaseException ex = databaseException1;
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception exception)
            {
                cUserMessage.ShowMessage(exception.Message);
            }
        }
    }
}
