/*
 * Builds a one-table data set listing each distinct pairing of lease and credit activity code
 * found across three detail tables, with lease number, description and a "code - description"
 * label. The base class supplies the filter text and owns the ds field that receives the result.
 * Errors are shown to the user instead of propagating, so ds stays unassigned on failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using WelriLix;
using FDVLib;
using FDVUserMessage;

namespace ZenriVel.Reports
{
    public class AccountsSummaryReport : LeaseSummaryReportBase
    {
        public AccountsSummaryReport(Dictionary<string, string> parameters)
            : base(parameters)
        {
            try
            {
                // Union all keeps duplicates, so the group by collapses repeated lease and code
                // pairs into one row before the correlated subqueries look up display columns.
                var strData = "select "
                    + " (select lease_ident from lealease where lealease_id = c.lealease_id) Kontraktsnr, "
                    + " (select description from lealease where lealease_id = c.lealease_id) Beskrivelse, "
                    + "(select ecoact_code || ' - ' || description from ecoact where ecoact_code = c.credit_ecoact_code) Art from " +
                    "(select lealease_id, credit_ecoact_code from (select lealease_id, credit_ecoact_code from leasepro " +
                    "union all select lealease_id, credit_ecoact_code from leaseadd union all select lealease_id, credit_ecoact_code from leasesub) " +
                    " group by lealease_id, credit_ecoact_code) c";
                // The filter is concatenated directly after the alias c, so it must bring its own
                // leading space and keyword.
                if (!string.IsNullOrEmpty(whereForDetailTables))
                    strData += whereForDetailTables;

                var dt = HelpClasses.GetDataTable(strData);

                ds = new DataSet();
                ds.Tables.Add(dt);
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            
        }
    }
}
