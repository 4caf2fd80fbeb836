/*
 * Finds leases that have no invoicing record in each requested period and year, and loads them
 * into one table for the lease report. The constructor first fills the column header map. Then,
 * only when all four period and year bounds are non-zero, it builds one SQL query per year and
 * period pair, with PeriodTextSQL supplying the period label column, and collects the results into
 * a single DataTable placed in ds. Database errors and other errors are shown to the user and end
 * the constructor without setting ds.
 */
namespace ZenriVel.Reports
{
    using CommonLibraries.DatabaseManager;
    using FDVLib;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;

    public class LeaseNotInvoiced : LeaseSummaryReportBase
    {
        /// <summary>
        /// Maps the upper-case result column names to display headers; SetTexts fills it and
        /// ColSetup exposes it.
        /// </summary>
        private Hashtable ht_columns;
        private Dictionary<string, string> texts;

        public LeaseNotInvoiced(Dictionary<string, string> parameters) : base(parameters)
        {
            try
            {
                // Runs before any query, so ColSetup has its headers even when the query fails or
                // the bounds are zero.
                this.SetTexts();
                string periodWhere = "";
                System.Data.DataTable dataTable = null;
                // If any of the four bounds is zero, no query runs and ds is left as the base
                // class set it.
                if ((((base.FromPeriod != 0) && (base.ToPeriod != 0)) && (base.FromYear != 0)) && (base.ToYear != 0))
                {
                    // The period range is repeated inside every year rather than running on from
                    // one year into the next. For example, years 1 to 2 with periods 11 to 12
                    // query periods 11 and 12 of each year, four queries in all. A from-period
                    // above the to-period makes the inner loop empty, so no query runs.
                    for (int i = base.FromYear; i <= base.ToYear; i++)
                    {
                        for (int j = base.FromPeriod; j <= base.ToPeriod; j++)
                        {
                            // The period number is used as the month of the first day, padded to
                            // two digits: j = 3 gives to_date('01.03.' followed by the year).
                            string periodStartDate = "to_date('01." + j.ToString().PadLeft(2, '0') + "." + i.ToString() + "', 'dd.mm.yyyy')";
                            // Limits the three not-exists checks to this period and year, so a
                            // lease drops out if leaout, leaout_prog or lealog has any row for it
                            // in that period.
                            periodWhere = " and period = " + j.ToString() + " and year = " + i.ToString();
                            // Each reason ends with ", " except the last, so a row can list
                            // several reasons; the period's date is compared with the rent start
                            // and end dates. A lease is listed only for the periods its payment
                            // term has in a year, so a quarterly lease never for periods 5 to 12.
                            string command = string.Concat(new object[] { "select ", j, " period, ", this.PeriodTextSQL(j), i, " year, lease_ident, description, (select description from leatype where lea_type = lealease.lea_type) lea_type_text, (select min(ecorep.rep_ident || ' - '  || ecorep.name) from ecorep inner join leaserep on ecorep.ecorep_id = leaserep.ecorep_id where leaserep.contract_flag = -1 and leaserep.lealease_id = lealease.lealease_id) kunde, rent_start_date, rent_end_date, (select description from leafreqtype where leafreq_type = lealease.leafreq_type) leafreq_type_text, case when nvl(approved,'N') <> 'J' then 'Ikke godkjent, ' else '' end || case when nvl(nothingtopay, 0) = -1  then 'Vederlagsfri, ' else '' end || case when rent_start_date > ", periodStartDate, " then 'Ikke påbegynt, ' else '' end || case when rent_end_date < ", periodStartDate, " then 'Leie til og med er overskredet' else '' end beskrivelse from lealease where ", j, " <= case leafreq_type when 'M2' then 6 when 'M3' then 4 when 'M4' then 3 when 'M6' then 2 when 'M12' then 1 when 'S12' then 1 else 12 end and not exists (select 1 from leaout where leaout.lealease_id = lealease.lealease_id ", periodWhere, ") and not exists (select 1 from leaout_prog where leaout_prog.lealease_id = lealease.lealease_id ", periodWhere, ") and not exists (select 1 from lealog where lealog.lealease_id = lealease.lealease_id ", periodWhere, ") " });
                            // The contract filter is appended as it stands after the last
                            // not-exists clause, so it has to continue the where clause.
                            if (!string.IsNullOrEmpty(base.whereForContractTable))
                            {
                                command = command + base.whereForContractTable;
                            }
                            // The first query creates the table. Each later query gets the same
                            // table by reference, so the single table added to ds is meant to hold
                            // the rows of every period.
                            if (dataTable == null)
                            {
                                dataTable = HelpClasses.GetDataTable(command);
                            }
                            else
                            {
                                HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dataTable, command);
                            }
                        }
                    }
                    this.ds = new DataSet();
                    this.ds.Tables.Add(dataTable);
                }
            }
            catch (DatabaseException databaseException1)
            {
                // A DatabaseException shows its DatabaseMessage rather than Message. Both catches
                // show the text and return before ds is assigned.
                DatabaseException ex = databaseException1;
                FDVUserMessage.cUserMessage.ShowMessage(ex.DatabaseMessage);
                return;
            }
            catch (Exception exception)
            {
                FDVUserMessage.cUserMessage.ShowMessage(exception.Message);
                return;
            }
        }

        private string FreqTypeText()
        {
            return "case when leafreq_type = 'M1' then 'Månedlig";
        }

        /// <summary>
        /// Returns the header map that SetTexts built at the start of the constructor.
        /// </summary>
        public Hashtable ColSetup
        {
            get
            {
                return this.ht_columns;
            }
        }

        /// <summary>
        /// Returns the select-list fragment for the periodtext column; it ends with a comma because
        /// the year value follows it in the query. Only 'M1' gets a label in every period, a month
        /// name. 'M6' has labels up to period 2, 'M4' up to 3 and 'M3' up to 4. Any other case
        /// falls to '1': for example, period 4 with 'M3' gives 'Fjerde kvartal', while 'M4' in
        /// period 4 gives '1'.
        /// </summary>
        private string PeriodTextSQL(int period)
        {
            if (period == 1)
            {
                return "case when leafreq_type = 'M1' then 'Januar' when leafreq_type = 'M3' then 'Første kvartal' when leafreq_type = 'M4' then 'Første tertial' when leafreq_type = 'M6' then 'Første halvår' else '1' end periodtext, ";
            }
            if (period == 2)
            {
                return "case when leafreq_type = 'M1' then 'Februar' when leafreq_type = 'M3' then 'Andre kvartal' when leafreq_type = 'M4' then 'Andre tertial' when leafreq_type = 'M6' then 'Andre halvår' else '1' end periodtext, ";
            }
            if (period == 3)
            {
                return "case when leafreq_type = 'M1' then 'Mars' when leafreq_type = 'M3' then 'Tredje kvartal' when leafreq_type = 'M4' then 'Tredje tertial' else '1' end periodtext, ";
            }
            if (period == 4)
            {
                return "case when leafreq_type = 'M1' then 'April' when leafreq_type = 'M3' then 'Fjerde kvartal' else '1' end periodtext, ";
            }
            if (period == 5)
            {
                return "case when leafreq_type = 'M1' then 'Mai' else '1' end periodtext, ";
            }
            if (period == 6)
            {
                return "case when leafreq_type = 'M1' then 'Juni' else '1' end periodtext, ";
            }
            if (period == 7)
            {
                return "case when leafreq_type = 'M1' then 'Juli' else '1' end periodtext, ";
            }
            if (period == 8)
            {
                return "case when leafreq_type = 'M1' then 'August' else '1' end periodtext, ";
            }
            if (period == 9)
            {
                return "case when leafreq_type = 'M1' then 'September' else '1' end periodtext, ";
            }
            if (period == 10)
            {
                return "case when leafreq_type = 'M1' then 'Oktober' else '1' end periodtext, ";
            }
            if (period == 11)
            {
                return "case when leafreq_type = 'M1' then 'November' else '1' end periodtext, ";
            }
            if (period == 12)
            {
                return "case when leafreq_type = 'M1' then 'Desember' else '1' end periodtext, ";
            }
            return "null periodtext";
        }

        /// <summary>
        /// Hashtable.Add throws on a repeated key, so each column name may be added only once.
        /// DESCRIPTION and BESKRIVELSE are separate keys that share the same header text.
        /// </summary>
        private void SetTexts()
        {
            this.ht_columns = new Hashtable();
            this.ht_columns.Add("PERIODTEXT", "Periode");
            this.ht_columns.Add("YEAR", "År");
            this.ht_columns.Add("LEASE_IDENT", "Kontraktsnr.");
            this.ht_columns.Add("DESCRIPTION", "Beskrivelse");
            this.ht_columns.Add("LEA_TYPE_TEXT", "Kontraktstype");
            this.ht_columns.Add("KUNDE", "Kunde");
            this.ht_columns.Add("LEAFREQ_TYPE_TEXT", "Terminlengde");
            this.ht_columns.Add("RENT_START_DATE", "Leie fra og med");
            this.ht_columns.Add("RENT_END_DATE", "Leie til og med");
            this.ht_columns.Add("BESKRIVELSE", "Beskrivelse");
        }
    }
}
