/*
 * Runs lease invoicing test scenarios against two invoicing engines and compares them. One engine
 * is the older Fakturering generator, which works on DataTables; the other is the newer
 * LeaseContract object model. The batch methods read contracts from the lealease table, clear
 * their earlier invoices and regulations, and generate invoices for each month of 2015. They can
 * optionally move the results to the invoice log, and they report progress through a
 * BackgroundWorker as percentages, with the values 1000 and 2000 marking the start and end. The
 * Check methods first build one in-memory contract from this class's public properties. They then
 * total its invoices either through CreateInvoices or through Fakturering, after the contract has
 * been turned into old-style DataTables by the reflection-based AddToDataTable. The properties
 * must be set before a Check method is called, because they are only read while the contract is
 * being built.
 */
using CommonLibraries.DatabaseManager;
using FDVLib;
using RaldaFen.DatabaseHandlers;
using RaldaFen.ExtensionMethods;
using RaldaFen.LeaseInvoicing;
using RaldaFen.LeasingContract;
using RaldaFen.LeasingRegulation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace RaldaFen.TestAndDebug
{
    /// <summary>
    /// Holds the input values for one invoicing scenario, plus batch helpers that regenerate and
    /// log invoices for real contracts. All instances share the static ActiveDatabase handler, so
    /// the database-backed methods need a handler to exist, either from the logging-in constructor
    /// or from elsewhere.
    /// </summary>
    public class InvoiceTest
    {
        /// <summary>
        /// fakturerte Periodeår
        /// </summary>
        public int InvoicedYear { get; set; }
        /// <summary>
        /// fakturert Periode
        /// </summary>
        public int InvoicedPeriod { get; set; }
        /// <summary>
        /// Innendelt Års som skal faktureres
        /// </summary>
        public int YearToBeInvoiced { get; set; }
        /// <summary>
        /// Fakturert periode
        /// </summary>
        public string InvoicedPeriodType { get; set; }
        /// <summary>
        /// Inndelt periode som skal faktureres
        /// </summary>
        public int PeriodToBeInvoiced { get; set; }
        /// <summary>
        /// Fakturert beløp eiendom
        /// </summary>
        public decimal InvoicedAmountProperty { get; set; }
        /// <summary>
        /// Fakturert beløp tillegg
        /// </summary>
        public decimal InvoicedAmountAdditional { get; set; }
        /// <summary>
        /// Fakturert beløp fradrag
        /// </summary>
        public decimal InvoicedAmountDeduction { get; set; }
        /// <summary>
        /// Antall månder i fakturert periode, 
        /// For å kunne beregne datoene korrekt uten å endre på eksisterende strukturen er det gjort noen forenklinger i innput av testverdiene
        /// Derfor er det gjort en forenkling i hvordan denne parameteren kan angis
        /// Frekvens må ha format MX hvor X er antall måneder i perioden, et formatere der X er 01-12 
        /// Aktuelle verdier kan ikke være større en PeriodType parameteren.
        /// </summary>
        public int InvoicedMonthsInPeriod { get { return InvoicedPeriodType.StartsWith("M") ? Convert.ToInt32(InvoicedPeriodType.Substring(1)) : 1; } }
        /// <summary>
        /// Antall månder i fakturert periode, 
        /// For å kunne beregne datoene korrekt uten å endre på eksisterende strukturen er det gjort noen forenklinger i innput av testverdiene
        /// Derfor er det gjort en forenkling i hvordan denne parameteren kan angis
        /// Frekvens må ha format MX hvor X er antall måneder i perioden, et formatere der X er 01-12 
        /// Aktuelle verdier kan ikke være større en PeriodType parameteren.
        /// </summary>
        public int MonthsInPeriod { get { return PeriodType.StartsWith("M") ? Convert.ToInt32(PeriodType.Substring(1)) : 1; } }
        /// <summary>
        /// Index startmåned i periode som faktureres, 
        /// </summary>
        private int InvoicedPeriodStartMonth
        {
            // Walks the period end months n, 2n, 3n and so on up to 12, where n is
            // InvoicedMonthsInPeriod. It returns the first month of the first period whose end
            // month reaches InvoicedPeriod. Example: for "M3" with InvoicedPeriod 5, the end month
            // 3 is below 5, so the start becomes 4; the end month 6 is at least 5, so it returns 4
            // and the period covers months 4 to 6. It returns 1 when InvoicedPeriod is above 12 or
            // n is above 12.
            get
            {
                // Guards against n being 0, as with "M00". Without this guard, j += 0 would never
                // move j and the loop would not end.
                if (InvoicedMonthsInPeriod > 0)
                {
                    // The start month of the candidate period, kept one period ahead of j's period
                    // after each miss.
                    int startmonth = 1;
                    int i = 0;
                    // The loop counter is the end month of each period. For "M1" it takes every
                    // month from 1 to 12, and for "M12" it takes only 12.
                    for (int j = InvoicedMonthsInPeriod; j <= 12; j+=InvoicedMonthsInPeriod)
                    {
                        // Compares an end month with InvoicedPeriod, so InvoicedPeriod is treated
                        // as a month number within the year, not as a period index.
                        if (j >= InvoicedPeriod)
                        {
                            return startmonth;
                        }
                        // Advances to the next period's start, for example from 1 to 4 when n is
                        // 3.
                        startmonth+=InvoicedMonthsInPeriod;
                        if (j > 12)
                        {
                            return startmonth = 1;
                        }
                        i++;
                        if (i > 12)
                        {
                            return startmonth = 1;
                        }
                    }
                }
                // The fallback when no period end reaches InvoicedPeriod or n is not positive. The
                // invoice then starts in month 1.
                return 1;
            }
        }
        /// <summary>
        /// Periodetype i faktureringen, 
        /// For å kunne beregne datoene korrekt uten å endre på eksisterende strukturen er det gjort noen forenklinger i innput av testverdiene
        /// Derfor er det gjort en forenkling i hvordan denne parameteren kan angis
        /// Frekvens må ha format MX hvor X er antall måneder i perioden, et formatere der X er 01-12 
        /// </summary>
        public string PeriodType { get; set; }
        /// <summary>
        /// Faktureringsmetode: A-lik Belp , F-fast, I-Index, IF-Index pluss Fast, IP-Index pluss Prosentevrdi
        /// </summary>
        public string InvoiceMethod { get; set; }
        /// <summary>
        /// Aktuell årlig eiendomskostnad som benyttes i faktureringen
        /// </summary>
        public decimal PropertyCostYear { get; set; }
        /// <summary>
        /// Aktuell årlig tilleggskostnad som benyttes i faktureringen
        /// </summary>
        public decimal AddCostYear { get; set; }
        /// <summary>
        /// Aktuell årlig fradragskostnad som benyttes i faktureringen
        /// </summary>
        public decimal DeductionCostYear { get; set; }
        /// <summary>
        /// Kostnad som kolonnene i Lealea betalbart skal beregnes på, lik beløp, fast ...
        /// </summary>
        public decimal InvoiceCostToBeCalculated { get; set; }
        /// <summary>
        /// Kontraktens startdato
        /// </summary>
        public DateTime RentStartDate { get; set; }
        /// <summary>
        /// Kontraktens sluttdato
        /// </summary>
        public DateTime RentEndDate { get; set; }
        /// <summary>
        /// Kontraktens utløpsdato
        /// </summary>
        public DateTime ExpirationDate { get; set; }
        /// <summary>
        /// Kontraktens automatiske regulering 
        /// </summary>
        public bool HasAutoRegulation { get; set; }
        /// <summary>
        /// Kontraktens automatiske regulering til år
        /// </summary>
        public int ToIndexYear { get; set; }
        /// <summary>
        /// Kontraktens automatiske regulering til måned
        /// </summary>
        public int ToIndexMonth { get; set; }
        /// <summary>
        /// Kontraktens automatiske regulering fra år
        /// </summary>
        public int FromIndexYear { get; set; }
        /// <summary>
        /// Kontraktens automatiske regulering fra måned
        /// </summary>
        public int FromIndexMonth { get; set; }
        /// <summary>
        /// Kontraktenans startdato for indeksregulering (Lealease)
        /// </summary>
        public DateTime RegulationStarts { get; set; }
        /// <summary>
        /// Kontraktens opprinnelig indeksdato (Lealease) 
        /// </summary>
        public DateTime OriginalIndeks { get; set; }
        /// <summary>
        /// Regulering, denne dataen brukes til å lage en regulering for eiendomsobjektet. Denne datoen er start i reguleringsperioden 
        /// </summary>
        public DateTime RegulationPeriodStart { get; set; }
        /// <summary>
        /// Regulering, denne dataen brukes til å lage en regulering for eiendomsobjektet. Denne datoen er slutt i reguleringsperioden
        /// </summary>
        public DateTime RegulationPeriodEnd { get; set; }

        /// <summary>
        /// Konstruktør som logger inn i databasen
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="databasename"></param>
        public InvoiceTest(string username, string password, string databasename)
        {
            // Only sets up a connection when none exists. Because ActiveDatabase is static, later
            // instances created with other credentials keep the first connection.
            if (CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler == null)
            {
                // Passes the username, then the database name, then the password, followed by two
                // nulls. This order differs from the constructor's own parameter order.
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler = new CommonLibraries.DatabaseManager.DatabaseHandler(username, databasename, password, null, null);
            }
        }

        /// <summary>
        /// Does not touch the database handler. Any database work done afterwards uses whatever
        /// ActiveDatabase already holds.
        /// </summary>
        public InvoiceTest() { }

        /// <summary>
        /// Testmetoden, denne kjører fakturering med angit parameter, bruker gammel metode.
        /// </summary>
        public void TestInvoiceGenerationOldMethod(BackgroundWorker bgw, string where, bool transfertolog, bool removelog)
        {
            // Creates one generator that is reused for every contract and month, so values like
            // InvoiceID reflect the most recent Generate call.
            RaldaFen.Fakturering fakt = new RaldaFen.Fakturering();
            // "M1" is the monthly frequency, in the same "M" plus month-count form that PeriodType
            // uses.
            fakt.FreqType = "M1";

            // The result table is put in a DataSet so that InsertIntoTable can write it to the
            // invoiceresult table by name at the end.
            DataTable dtresult = FDVLib.HelpClasses.CreateDataTable("invoiceresult");
            DataSet dsresult = new DataSet();
            dsresult.Tables.Add(dtresult);

            if (bgw != null)
            {
                // 1000 lies outside the 0 to 100 percentage range and signals the listener that
                // the lease query phase is starting.
                bgw.ReportProgress(1000);
            }

            // The where text is appended directly after "lealease", so it must be empty or begin
            // with a space and the where keyword.
            DataTable dtlease = FDVLib.HelpClasses.GetDataTable("select lealease_id, lease_ident, description from lealease" + where);
            // One step per contract per month of the single year. For example, 3 contracts give 36
            // steps.
            int steps = dtlease.Rows.Count * 12;
            int current_step = 0;
            // Starts at 1 and rises by at most one per step. With 24 steps, step 1 gives 4.2
            // percent, which is above 1, so 2 is reported; step 2 gives 8.3 percent and 3 is
            // reported. The reported value therefore trails the true share whenever there are
            // fewer than 100 steps.
            int current_step_pct = 1;

            if (bgw != null)
            {
                bgw.ReportProgress(0);
            }

            foreach (DataRow dr in dtlease.Rows)
            {
                // Removes the contract's earlier invoices (removelog is passed through) and resets
                // its regulations. Every run then starts from the same state before regeneration.
                Fakturering.FjernTidligereFakturaer(dr["lealease_id"].ToString(), removelog);
                Regulering.TilbakestillRegulering(dr["lealease_id"].ToString());

                // Covers only the year 2015, with 12 monthly runs per contract.
                for (int year = 2015; year <= 2015; year++)
                {
                    for (int per = 1; per <= 12; per++)
                    {
                        bool b_ok = false;
                        double amount = 0;
                        // Runs the old engine for one contract and month with the "M" type. It
                        // returns a message, a success flag and the generated amount.
                        string sMessage = fakt.Generate(true, Convert.ToInt32(dr["lealease_id"]), year, per, true, "M", true, out b_ok, out amount);
                        // Writes one result row per contract and month, whether or not an invoice
                        // was generated.
                        InsertResultMessage(dtresult, sMessage, dr, fakt, b_ok, amount, per, year, "M");

                        if (transfertolog)
                        {
                            // Loggfører 
                            HelpClasses.RunUpdateCommand("update leaout set check_flag = -1 where lealease_id = " + dr["lealease_id"].ToString());
                            string where_statement = "select leaout.leaout_id, leaout.check_flag from leaout where check_flag = -1 and lealease_id = " + dr["lealease_id"].ToString();
                            // The next batch id is the highest batch_id plus one, with nvl turning
                            // an empty lealog into 0, so the first batch gets id 1.
                            int nextloaid = HelpClasses.GetDBInt("select " + isyDBC.isyNvl("max (batch_id)", "0") + " + 1 from lealog");
                            // Counts the distinct batches run today and adds one. With two batches
                            // already today the number is 3.
                            int nextbatchnumber = FDVLib.HelpClasses.GetDBInt("select count(distinct(batch_id)) + 1 from lealog where trunc(date_run) = trunc(sysdate)");
                            // Builds the identification as the culture-formatted short date, then
                            // "isy", then the batch number padded to three digits, so batch 3 ends
                            // in "isy003".
                            string thisbatchidentification = (DateTime.Now.ToShortDateString() + "isy" + string.Format("{0:000}", nextbatchnumber));
                            // For this customer ID the identification becomes "79", a two-digit
                            // month, a two-digit day, "ISY" and the three-digit batch number.
                            if (cStartData.CustomerID == "5337")
                            {
                                thisbatchidentification = (string.Format("79{0:00}" + "{1:00}ISY" + "{2:000}", DateTime.Now.Month, DateTime.Now.Day, nextbatchnumber));
                            }
                            // The transfer message overwrites sMessage after the result row has
                            // already been inserted, so it is not stored in invoiceresult.
                            sMessage = Fakturering.TransferToLog(nextloaid, thisbatchidentification, null, where_statement, false);
                        }

                        if (bgw != null)
                        {
                            // Reports the next whole percentage only once the real share has
                            // passed it (see the worked example at current_step_pct).
                            if (((float)current_step / (float)steps) * 100 > current_step_pct)
                            {
                                current_step_pct++;
                                bgw.ReportProgress(current_step_pct);
                            }
                            current_step++;
                        }
                    }
                }
                // Refreshes the contract once, after all 12 months have been generated for it.
                Fakturering.UpdateOneContract(dr["lealease_id"], null, false, true);
            }

            if (bgw != null)
            {
                // 2000 signals the listener that generation has finished and the results are being
                // stored.
                bgw.ReportProgress(2000);
            }
            // Replaces the stored results only when new rows exist. With no matching contracts,
            // the previous contents of invoiceresult remain.
            if (dtresult.Rows.Count > 0)
            {
                // Clears the whole invoiceresult table, not only the rows of the contracts tested
                // in this run.
                FDVLib.HelpClasses.RunDeleteCommand("delete from invoiceresult");
                FDVLib.HelpClasses.InsertIntoTable(dsresult, "invoiceresult");
            }
        }

        /// <summary>
        /// Testmetoden, denne kjører fakturering med angit parameter, bruker ny metode.
        /// Dersom bgw er angit så arbeides det i en backgroundworker og det rapporteres til den
        /// Dette kan benyttes av interface, for å kunne rapportere.
        /// </summary>
        /// <param name="bgw">Impementering av backgroundworker, dersom denne har verdi arbeides det i denne</param>
        public void TestInvoiceGenerationNewMethod(BackgroundWorker bgw, string where, bool transfertolog, bool removelog, bool usecache)
        {
            {
                // Clears earlier invoices and regulations for every selected contract before any
                // contract objects are loaded, so the loaded objects no longer carry them.
                DataTable dtlease = FDVLib.HelpClasses.GetDataTable("select lealease_id, lease_ident, description from lealease" + where);

                foreach (DataRow dr in dtlease.Rows)
                {
                    Fakturering.FjernTidligereFakturaer(dr["lealease_id"].ToString(), removelog);
                    Regulering.TilbakestillRegulering(dr["lealease_id"].ToString());
                }

                if (bgw != null)
                {
                    // Phase marker outside the percentage range, sent once all the selected
                    // contracts have been cleared.
                    bgw.ReportProgress(1000);
                }

                {
                    // Hente alle kontraktene
                    InvoiceDatabaseHandler invoicedbhandler = null;
                    // Without the cache, one InvoiceDatabaseHandler is created here and shared by
                    // every contract. With the cache, a cache table is filled instead, and this
                    // code does not set the contracts' handlers.
                    if (!usecache)
                    {
                        invoicedbhandler = new InvoiceDatabaseHandler(false);
                    }
                    else
                    {
                        LeaseContractHandler.PopulateCacheTableLeaseContract(null, null, null, false);
                    }

                    List<LeaseContract> contracts = null;

                    // With a where clause only one lease id is read, because GetDBInt returns a
                    // single integer. A clause matching several leases still processes one
                    // contract. The clause must start with the where keyword.
                    if (where != null && where.Length > 0)
                    {
                        int leaid = HelpClasses.GetDBInt("select lealease_id from lealease " + where);
                        // An id of 0 means nothing was found. contracts then stays null and the
                        // method ends without any further progress report, including 2000.
                        if (leaid != 0)
                        {
                            contracts = LeaseContractHandler.FetchLeaseContractAndDetailsAsList(leaid);
                        }
                    }
                    else
                    {
                      // Without a where clause, every contract is loaded together with its
                      // details.
                      contracts = LeaseContractHandler.FetchLeaseContractsAndDetails(null);
                    }
                    if (contracts != null)
                    {
                        // legge inn databasehandleren
                        foreach (LeaseContract contr in contracts)
                        {
                            // Only in non-cache mode does each contract get the shared database
                            // handler created above.
                            if (!usecache)
                            {
                                contr.InvoiceDbHandler = invoicedbhandler;
                            }
                        }

                        // Same progress scheme as the old method: one step per contract per month,
                        // with the reported value rising by at most one each step.
                        int current_step = 0;
                        int steps = (contracts.Count * 12);
                        int current_step_pct = 1;
                        if (bgw != null)
                        {
                            bgw.ReportProgress(0);
                        }
                        foreach (LeaseContract contr in contracts)
                        {
                            for (int year = 2015; year <= 2015; year++)
                            {
                                for (int per = 1; per <= 12; per++)
                                {
                                    // Contracts without a frequency type or a start date produce
                                    // no invoices, but their months still count as progress steps.
                                    if (contr.LeaFreqType != null && contr.RentStartDate != DateTime.MinValue)
                                    {
                                        // Run invoice generation , all perioeds
                                        contr.CreateInvoices(year, per, "M", false);
                                        // The save only runs when this month produced at least one
                                        // invoice suggestion.
                                        if (contr.NewLeaseInvoices != null && contr.NewLeaseInvoices.Count > 0)
                                        {
                                            foreach (LeaseInvoice linvoice in contr.NewLeaseInvoices)
                                            {
                                                // Only invoiceable invoices with a nonzero total get
                                                // a new ID and the optional check flag. The others
                                                // keep their existing InvoiceID.
                                                if (linvoice.TotalInvoiceAmount != 0 && linvoice.IsInvoiceAble)
                                                {
                                                    if (transfertolog)
                                                    {
                                                        // Automatisk transferering til log.
                                                        linvoice.IsChecked = true;
                                                    }
                                                    // Uses the negated next value of the leaout
                                                    // sequence, so a sequence value of 57 gives the ID
                                                    // -57.
                                                    int nextkey = (0 - FDVLib.HelpClasses.NextSequenceId("leaout__leaout_id"));
                                                    linvoice.InvoiceID = nextkey;
                                                }
                                            }
                                            // Saves the suggestions after the IDs have been
                                            // assigned, so the stored rows carry these negative
                                            // IDs.
                                            contr.SaveNewInvoiceSuggestions();
                                        }

                                        if (contr.NewLeaseRegulations != null && contr.NewLeaseRegulations.Count > 0)
                                        {
                                            foreach (LeaseRegulation reg in contr.NewLeaseRegulations)
                                            {
                                                foreach (LeaseRegulationItem regitem in reg.LeaseRegulationItems)
                                                {
                                                    // Sets each regulation item's regulation date to the
                                                    // start of its regulation period before saving.
                                                    regitem.DateOfRegulation = regitem.RegulationPeriodStart;
                                                }
                                            }
                                            contr.SaveRegulations();
                                        }
                                    }
                                    if (bgw != null)
                                    {
                                        if (((float)current_step / (float)steps * 100) > current_step_pct)
                                        {
                                            current_step_pct++;
                                            bgw.ReportProgress(current_step_pct);
                                        }
                                        current_step++;
                                    }
                                }
                            }
                            // Runs once per contract, after all its months have been processed.
                            contr.UpdateForecast();
                        }
                        // Når denne parameteren er valgt skal alle transfereres til logg
                        if (transfertolog)
                        {
                            string wherestmt = "";
                            if (cStartData.CustomerID == "5337")
                            {
                                // When where is empty, "where" alone is appended; otherwise the
                                // clause plus " and". The always-true 'validlease' comparison
                                // gives both forms a condition to attach to before more conditions
                                // follow. For this customer, only leases with no expiration date
                                // are included.
                                wherestmt = "check_flag = -1 and lealease_id in (select lealease_id from lealease " + (string.IsNullOrEmpty(where) ? "where" : where + " and") + " ('validlease' = 'validlease') and expiration_date is null)";
                            }
                            else
                            {
                                // For other customers, only leases whose status has a nonzero
                                // invoice_flag are included. nvl treats a null flag as 0, which
                                // excludes it. For example, where " where lease_ident = 'X'"
                                // produces "... where lease_ident = 'X' and ('validlease' =
                                // 'validlease') and lea_status in ...".
                                wherestmt = "check_flag = -1 and lealease_id in (select lealease_id from lealease " + (string.IsNullOrEmpty(where) ? "where" : where + " and") + " ('validlease' = 'validlease') and lea_status in (select lea_status from leastatus where " + FDVLib.isyDBC.isyNvl("invoice_flag", "0") + " <> 0))";
                            }
                            LeaseInvoice.TransferToLog(wherestmt);
                        }
                        if (bgw != null)
                        {
                            bgw.ReportProgress(2000);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Teksthåndtering
        /// </summary>
        /// <param name="dtresult"></param>
        /// <param name="sMessage"></param>
        /// <param name="dr"></param>
        /// <param name="fakt"></param>
        /// <param name="b_ok"></param>
        /// <param name="amount"></param>
        /// <param name="period"></param>
        /// <param name="year"></param>
        /// <param name="periodtype"></param>
        private void InsertResultMessage(DataTable dtresult, string sMessage, DataRow dr, Fakturering fakt, bool b_ok, double amount, int period, int year, string periodtype)
        {
            // Builds one result row from the lease row and the generator's state. The
            // invoiceresult table created by CreateDataTable must contain every column named here.
            DataRow userdr = dtresult.NewRow();
            userdr["lealease_id"] = dr["lealease_id"];
            userdr["lease_ident"] = dr["lease_ident"];
            userdr["description"] = dr["description"];
            // Reads the InvoiceID the generator holds after its most recent Generate call.
            userdr["leaout_id"] = fakt.InvoiceID;
            // The user message depends only on the success flag; the engine's own text goes into
            // the message column.
            userdr["usermessage"] = (b_ok ? "Generert" : "Ikke generert");
            userdr["message"] = sMessage;
            userdr["period"] = period;
            userdr["year"] = year;
            userdr["periodtype"] = periodtype;
            userdr["amount"] = amount;
            dtresult.Rows.Add(userdr);
        }

        /// <summary>
        /// Sammenlikning av gammel og ny fakturering for å kunne finne feil
        /// </summary>
        /// <param name="where">where</param>
        /// <returns>returverdi int</returns>
        public int CompareOldAndNewMethod(string where)
        {
            // Gathers the differences for every lease matching the clause. The clause is appended
            // after a space and must start with the where keyword or be empty.
            List<InvoiceDifference> lid = new List<InvoiceDifference>();
            foreach (DataRow dr in FDVLib.HelpClasses.GetDataTable("select lealease_id from lealease " + where).Rows)
            {
                lid.AddRange(CompareResultNewAndOldMethods.Compare(dr[0].ToString()));
            }
            // Returns the total number of differences over all leases, so 0 means the two engines
            // agreed for every matched lease.
            return lid.Count;
        }

        #region InvoicingMetoderForÅSjekke

        private RaldaFen.LeasingContract.LeaseContract DefaultTestContract()
        {
            // Builds a fixed contract with id 999 and placeholder text. Only the frequency type,
            // start date and auto-regulation flag come from the properties, and that flag drives
            // both regulation switches.
            LeaseContract contract = new LeaseContract
            {
                Lealease_id = 999,
                Description = "Dette er en testkontrakt",
                ContractType = "U",
                BillingType = "E",
                LeaFreqType = this.PeriodType,
                LeaStatus = "A",
                LeaseIdent = "XXX/0000/XXX",
                RentStartDate = this.RentStartDate,
                HasAutoRegulation = this.HasAutoRegulation,
                HasRegulationOfAdditionalCosts = this.HasAutoRegulation,
                IndexType = "KPI",
                RegulationMethod = "I",
                RegulationMonth = 1,
                BaseRegulationMonth = 12,
                CaseWorker = "CaseWorker",
                Department = "FDV",
                InvVatCode = "MVA",
                Note = "Merknad",
                OurReference = "Our reference",
                YourOrderer = "Your Orderer",
                YourReference = "Your Reference"
            };
            // DateTime.MinValue means not set. Each optional date is copied only when the caller
            // has given it, otherwise the contract's own default stays.
            if (this.RentEndDate != DateTime.MinValue)
            {
                contract.RentEndDate = this.RentEndDate;
            }
            if (this.ExpirationDate != DateTime.MinValue)
            {
                contract.ExpirationDate = this.ExpirationDate;
            }
            if (this.RegulationStarts != DateTime.MinValue)
            {
                contract.RegulationStartDate = this.RegulationStarts;
            }
            if (this.OriginalIndeks != DateTime.MinValue)
            {
                contract.OriginalIndexDate = this.OriginalIndeks;
            }
            return contract;
        }

        private RaldaFen.LeasingContract.LeasePropertyObject DefaultPropertyObject()
        {
            // A single property object whose yearly cost comes from PropertyCostYear. Its id 999
            // matches the other test objects.
            return new RaldaFen.LeasingContract.LeasePropertyObject()
            {
                Address = "Adresse",
                CostArticle = "Article",
                CostCategory = 1,
                CostPrYear = PropertyCostYear,
                IsPayable = true,
                ProGroundCode = "1/1/1",
                LeaseProID = 999,
                CostAccount = "Account",
                CostCategoryDescription = "CostCategoryDescription",
                CostCenter = "CostCenter",
                CostItemDescription = "Description",
                CostItemDetailDescription = "DetailDescription",
                CostService = "CostService",
                Note = "Merknad"
            };
        }
        private RaldaFen.LeasingContract.LeaseAdditionalCost DefaultAdditionaCostItem()
        {
            // A single additional-cost line whose yearly cost comes from AddCostYear, with invoice
            // category "F".
            return new RaldaFen.LeasingContract.LeaseAdditionalCost()
            {
                CostItemDescription = "Tilleggskostnad",
                CostArticle = "A1",
                CostCategory = 1,
                CostPrYear = AddCostYear,
                LeaseAddID = 999,
                InvoiceCategory = "F",
                CostAccount = "Account",
                CostCategoryDescription = "CostCategoryDescription",
                CostCenter = "CostCenter",
                CostItemDetailDescription = "DetailDescription",
                CostService = "CostService",
                Note = "Merknad"
            };
        }
        private RaldaFen.LeasingContract.LeaseDeduction DefaultDeductionItem()
        {
            // A single deduction line whose yearly cost comes from DeductionCostYear, with invoice
            // category "F".
            return new RaldaFen.LeasingContract.LeaseDeduction()
            {
                CostItemDescription = "Fradrag",
                CostArticle = "A1",
                CostCategory = 1,
                CostPrYear = DeductionCostYear,
                LeaseSubID = 999,
                InvoiceCategory = "F",
                CostAccount = "Account",
                CostCategoryDescription = "CostCategoryDescription",
                CostCenter = "CostCenter",
                CostItemDetailDescription = "DetailDescription",
                CostService = "CostService",
                Note = "Merknad"
            };
        }

        private RaldaFen.LeasingRegulation.LeaseRegulationItem DefaultOldRegulations()
        {
            // A previous regulation built from the regulation period and the from and to index
            // year and month properties.
            return new RaldaFen.LeasingRegulation.LeaseRegulationItem
            {
                RegulationPeriodStart = this.RegulationPeriodStart,
                RegulationPeriodEnd = this.RegulationPeriodEnd,
                ToIndexYear = this.ToIndexYear,
                ToIndexMonth = this.ToIndexMonth,
                FromIndexYear = this.FromIndexYear,
                FromIndexMonth = this.FromIndexMonth
            };
        }

        private RaldaFen.LeaseInvoicing.LeaseInvoice DefaultInvoice(RaldaFen.LeasingContract.LeaseContract contr)
        {
            // Builds the previously sent invoice that the engines compare against. It covers
            // InvoicedYear from InvoicedPeriodStartMonth onwards. InvoicedYear must be set,
            // because new DateTime throws ArgumentOutOfRangeException for year 0, its default.
            LeaseInvoice invoice = new LeaseInvoice
            {
                BatchIdentification = "1",
                BatchNumber = 1,
                BatchRunDate = DateTime.Now,
                ContractId = 999,
                CustomerId = 0,
                DueDate = DateTime.Now,
                Note = contr.Note,
                LeaseContract = contr,
                InvoicingYear = this.InvoicedYear,
                InvoicingPeriod = this.InvoicedPeriod,
                InvoiceDateFrom = new DateTime(this.InvoicedYear, InvoicedPeriodStartMonth, 1),
            };
            // The period end is the start plus the period's months minus one day. A start on the
            // first of month 4 with "M3" ends on the last day of month 6.
            invoice.InvoiceDateTo = invoice.InvoiceDateFrom.AddMonths(InvoicedMonthsInPeriod).AddDays(-1);
            invoice.InvoiceID = 999;
            invoice.InvoiceType = "F";
            invoice.IsInInvoiceLog = true;
            invoice.LeaFreqType = this.InvoicedPeriodType;
            // Reads the first customer, so the contract's Customers list must be filled and
            // non-empty before this method is called.
            invoice.InvoiceCustomer = contr.Customers[0];

            List<RaldaFen.LeaseInvoicing.InvoicePropertyCostItem> invoicepropcosts = new List<InvoicePropertyCostItem>();
            // Copies each contract property object into an invoice line. The amount for the period
            // is then overwritten with InvoicedAmountProperty, so every such line gets that same
            // amount.
            foreach (RaldaFen.LeasingContract.LeasePropertyObject lpo in contr.LeaseContractLeaseObjects)
            {
                RaldaFen.LeaseInvoicing.InvoicePropertyCostItem invoiceprop = new RaldaFen.LeaseInvoicing.InvoicePropertyCostItem();
                lpo.CopyProperties(invoiceprop);
                invoiceprop.CostForPeriod = this.InvoicedAmountProperty;
                // The detail types leasepro, leaseadd and leasesub match the table names used by
                // the old-version converters below.
                invoiceprop.LeaseDetType = "leasepro";
                invoicepropcosts.Add(invoiceprop);
            }
            invoice.InvoicePropertyCostItems = invoicepropcosts;

            List<RaldaFen.LeaseInvoicing.InvoiceAdditionalCostItem> invoiceaddtcosts = new List<InvoiceAdditionalCostItem>();
            // Same copying for the additional costs, each line taking InvoicedAmountAdditional.
            foreach (RaldaFen.LeasingContract.LeaseAdditionalCost lpa in contr.LeaseContractAdditionalCosts)
            {
                RaldaFen.LeaseInvoicing.InvoiceAdditionalCostItem invoiceprop = new RaldaFen.LeaseInvoicing.InvoiceAdditionalCostItem();
                lpa.CopyProperties(invoiceprop);
                invoiceprop.CostForPeriod = this.InvoicedAmountAdditional;
                invoiceprop.LeaseDetType = "leaseadd";
                invoiceaddtcosts.Add(invoiceprop);
            }
            invoice.InvoiceAdditionalCostItems = invoiceaddtcosts;

            List<RaldaFen.LeaseInvoicing.InvoiceDeductionItem> invoicededucttcosts = new List<InvoiceDeductionItem>();
            // Same copying for the deductions, each line taking InvoicedAmountDeduction.
            foreach (RaldaFen.LeasingContract.LeaseDeduction lpd in contr.LeaseContractDeductions)
            {
                RaldaFen.LeaseInvoicing.InvoiceDeductionItem invoiceprop = new RaldaFen.LeaseInvoicing.InvoiceDeductionItem();
                lpd.CopyProperties(invoiceprop);
                invoiceprop.CostForPeriod = this.InvoicedAmountDeduction;
                invoiceprop.LeaseDetType = "leasesub";
                invoicededucttcosts.Add(invoiceprop);
            }
            invoice.InvoiceDeductionItems = invoicededucttcosts;

            return invoice;
        }

        private RaldaFen.LeasingContract.LeaseContractCustomer DefaultCustomer()
        {
            // A single customer who is both a contract party and the payer.
            return new RaldaFen.LeasingContract.LeaseContractCustomer()
            {
                CustomerNumber = "9999",
                EcoRepID = 0,
                Name = "Kundenavn",
                AddressID = 0,
                IsContractPart = true,
                IsPayer = true
            };
        }
        /// <summary>
        /// For å teste den nye metoden for fakturering i databsen
        /// </summary>
        /// <returns></returns>
        public decimal CheckInvoicingNewVersion()
        {
            // Sums only the invoiceable invoices with a nonzero total, using the same test the
            // batch method applies before assigning IDs.
            decimal retpunkt = 0;
            LeaseContract contr = CreateDefaultContract();
            // Uses YearToBeInvoiced, PeriodToBeInvoiced and the "M" type. Note that
            // CheckInvoicingOldVersion passes InvoiceMethod instead of "M".
            contr.CreateInvoices(this.YearToBeInvoiced, this.PeriodToBeInvoiced, "M", false);
            foreach (LeaseInvoice linv in contr.NewLeaseInvoices)
            {
                if (linv.TotalInvoiceAmount != 0 && linv.IsInvoiceAble)
                {
                    retpunkt += linv.TotalInvoiceAmount;
                }
            }
            return retpunkt;
        }

        /// <summary>
        /// Fills the contract's lists before building the previous invoice. DefaultInvoice reads
        /// Customers[0] and the three cost lists, so this order must be kept.
        /// </summary>
        private LeaseContract CreateDefaultContract()
        {
            // Form default contract
            LeaseContract contr = DefaultTestContract();
            // Sette eiendomskostnader
            List<LeasePropertyObject> lpos = new List<LeasePropertyObject>();
            // Each cost list holds exactly one item made from the yearly cost properties.
            lpos.Add(DefaultPropertyObject());
            // Sette tilleggskostnader
            List<LeaseAdditionalCost> lads = new List<LeaseAdditionalCost>();
            lads.Add(DefaultAdditionaCostItem());
            // Sette fradrag
            List<LeaseDeduction> ldx = new List<LeaseDeduction>();
            ldx.Add(DefaultDeductionItem());
            // Sette kunde
            List<RaldaFen.LeasingContract.LeaseContractCustomer> laco = new List<LeaseContractCustomer>();
            laco.Add(DefaultCustomer());

            // The lists are attached to the contract here, and DefaultInvoice reads them later in
            // this method.
            contr.LeaseContractLeaseObjects = lpos;
            contr.LeaseContractAdditionalCosts = lads;
            contr.LeaseContractDeductions = ldx;
            contr.Customers = laco;

            // Sette reguleringer
            if (this.RegulationPeriodStart != DateTime.MinValue)
            {
                List<LeaseRegulationItem> lrl = new List<LeaseRegulationItem>();
                lrl.Add(DefaultOldRegulations());
                contr.PreviousLeaseRegulations = lrl;
            }

            // Sette tidligere fakturaer
            List<LeaseInvoice> lpi = new List<LeaseInvoice>();
            // Exactly one previous invoice, built from the Invoiced... properties.
            lpi.Add(DefaultInvoice(contr));
            contr.PreviousLeaseInvoices = lpi;

            return contr;
        }

        /// <summary>
        /// Builds the same contract as the new-version check, so the two totals can be compared for
        /// identical inputs.
        /// </summary>
        public decimal CheckInvoicingOldVersion()
        {
            LeaseContract contr = CreateDefaultContract();
            return GetInvoiceAmountForContractOldVersion(contr);
        }

        /// <summary>
        /// For å teste den gamle metoden i FakturaBeregning
        /// </summary>
        /// <param name="contr"></param>
        /// <returns></returns>
        private decimal GetInvoiceAmountForContractOldVersion(LeaseContract contr)
        {
            // Feeds the old generator by turning each part of the contract into the DataTable it
            // expects, instead of reading from the database.
            RaldaFen.Fakturering fakt = new RaldaFen.Fakturering();
            List<LeaseContract> conttolist = new List<LeaseContract>();
            conttolist.Add(contr);
            DataTable dtcont = OldVersionLealeaseDataTable(conttolist);
            fakt.LeaseTable = dtcont;
            // A null list leaves the matching generator table unset. The default contract always
            // has the three cost lists and previous invoices, but not always regulations.
            if (contr.LeaseContractLeaseObjects != null)
            {
                DataTable dtprop = OldVersionLeaseProDataTable(contr.LeaseContractLeaseObjects);
                fakt.LeaseProTable = dtprop;
            }
            if (contr.LeaseContractAdditionalCosts != null)
            {
                DataTable dtadd = OldVersionLeaseAddDataTable(contr.LeaseContractAdditionalCosts);
                fakt.LeaseAddTable = dtadd;
            }
            if (contr.LeaseContractDeductions != null)
            {
                DataTable dtdeduct = OldVersionLeaseSubDataTable(contr.LeaseContractDeductions);
                fakt.LeaseSubTable = dtdeduct;
            }
            if (contr.PreviousLeaseInvoices != null)
            {
                // Previous invoices become two tables: invoice headers for lealog and their cost
                // lines for lealogdet.
                DataTable dtinvoices = OldVersionLeaLogDataTable(contr.PreviousLeaseInvoices);
                DataTable dtinvoicedetails = OldVersionLeaLogDetDataTable(contr.PreviousLeaseInvoices);
                fakt.PreviousInvoiceDetails = dtinvoicedetails;
                fakt.PreviousInvoices = dtinvoices;
            }
            if (contr.PreviousLeaseRegulations != null)
            {
                DataTable dtregulations = OldVersionLeCpiProDataTable(contr.PreviousLeaseRegulations);
                fakt.PreviousRegulations = dtregulations;
            }

            bool b_ok = true;
            double amount = 0;
            // Passes lease id 0 and uses InvoiceMethod as the method argument. The returned
            // message and flags are ignored, and the total is read from GeneratedInvoices.
            fakt.Generate(true, 0, this.YearToBeInvoiced, this.PeriodToBeInvoiced, true, this.InvoiceMethod, true, out b_ok, out amount);
            DataSet dsinvoice = fakt.GeneratedInvoices;
            return GetResult(dsinvoice);
        }
        private decimal GetResult(DataSet ds_lea)
        {
            // Sums total_amount over the leaout table. An empty table gives DBNull, whose ToString
            // is empty, so the result is 0.
            object s = ds_lea.Tables["leaout"].Compute("sum(total_amount)", "");
            if (s != null && s.ToString().Length > 0)
            {
                return Convert.ToDecimal(s);
            }
            return 0;
        }
        /// <summary>
        /// Returns 0 when the leaout and leaoutdet row counts equal the expected counts and the
        /// total equals amount, and -1 otherwise.
        /// </summary>
        private decimal CheckResult(DataSet ds_lea, int invoices, int details, decimal amount)
        {
            DataTable dt = ds_lea.Tables["leaout"];
            DataTable dtdet = ds_lea.Tables["leaoutdet"];
            int invrows = dt.Rows.Count;
            int detrows = dtdet.Rows.Count;

            // A row count mismatch returns -1 before any amount is compared.
            if (invrows != invoices || detrows != details)
            {
                return -1;// Feil virker det
            }

            string totamnt = ds_lea.Tables["leaout"].Rows[0]["total_amount"].ToString();

            // As in GetResult, an empty sum yields DBNull, which falls through to -1 here.
            object s = dt.Compute("sum(total_amount)", "");
            if (s != null && s.ToString().Length > 0)
            {
                if (Convert.ToDecimal(s) == amount)
                {
                    return 0; // Alt ok
                }
                else
                {
                    return -1; // Beløpet er ikke det samme.    
                }
            }
            else
            {
                return -1;
            }
        }

        private DataTable OldVersionLealeaseDataTable(List<LeaseContract> contracts)
        {
            // Adds columns the mapping does not supply. Columns created here keep their type,
            // because AddToDataTable only adds the mapped columns that are still missing.
            DataTable dt = new DataTable("lealease"); // I gammel kallet var lealea delvis fylt ut med ved import en del data
            dt.Columns.Add("ecorep_id", typeof(int));// sette denne siden denne er del av mastertabellen og skal settes 0 for alle faktruarader kun!!
            dt.Columns.Add("repaddress_id", typeof(int));
            dt.Columns.Add("rep_name", typeof(string));
            dt.Columns.Add("fsmodule", typeof(string));
            dt.Columns.Add("lserep_pct", typeof(double));

            // Property-to-column names for the contract; the column types come from the property
            // types in AddToDataTable.
            Dictionary<string, string> mapping = RaldaFen.Mappings.LeaseContractMappings.LeaseContractMapping();
            AddToDataTable(dt, mapping, contracts);
            foreach (DataRow dr in dt.Rows)
            {
                // Runs after the rows are filled, so every row's ecorep_id ends up 0 whatever the
                // mapping wrote.
                dr["ecorep_id"] = 0;
            }
            return dt;
        }

        private DataTable OldVersionLeaseProDataTable(List<LeasePropertyObject> propobjects)
        {
            // Declares the old leasepro columns with fixed types first. Columns the mapping never
            // targets remain DBNull in every row.
            DataTable dt = new DataTable("leasepro")
            {
                Columns =
                    {
                        {"rent_object", typeof(string)},
                        {"rent_object_name", typeof(string)},
                        {"gnrbnr", typeof(string)},
                        {"ecoorg_code", typeof(string)},
                        {"credit_invvat_code", typeof(string)},
                        {"invvat_pct", typeof(string)},
                        {"ecoserv_code", typeof(string)},
                        {"kostnadssted", typeof(string)},
                        {"add_description", typeof(string)},
                        {"description", typeof(string)},
                        {"incl_article", typeof(string)},
                        {"lealease_sch_method", typeof(string)},
                        {"lealease_leacpi_type", typeof(string)},
                        {"lealease_sch_cost_pct", typeof(string)},
                        {"lealease_sch_pct", typeof(string)},
                        {"lealease_sch_min_pct", typeof(double)},
                        {"lealease_sch_max_pct", typeof(double)}
                    }
            };

            Dictionary<string, string> mapping = RaldaFen.Mappings.LeaseContractMappings.LeaseContractObjectsMapping();
            AddToDataTable(dt, mapping, propobjects);
            return dt;
        }

        private DataTable OldVersionLeaseAddDataTable(List<LeaseAdditionalCost> addcosts)
        {
            // Declares the old leaseadd columns; the mapped ones are added afterwards by
            // AddToDataTable.
            DataTable dt = new DataTable("leaseadd")
            {
                Columns =
                {
                    {"invvat_pct", typeof(string)},
                    {"ecoserv_code", typeof(string)},
                    {"ecoorg_code", typeof(string)},
                    {"kostnadssted", typeof(string)},
                    {"add_description", typeof(string)},
                    {"incl_article", typeof(string)},
                    {"lealease_sch_method", typeof(string)},
                    {"lealease_leacpi_type", typeof(string)},
                    {"lealease_sch_cost_pct", typeof(string)},
                    {"lealease_sch_pct", typeof(string)},
                    {"lealease_sch_min_pct", typeof(double)},
                    {"lealease_sch_max_pct", typeof(double)}
                }
            };

            Dictionary<string, string> mapping = RaldaFen.Mappings.LeaseContractMappings.LeaseAdditionalCostsMapping();
            AddToDataTable(dt, mapping, addcosts);
            return dt;
        }

        private DataTable OldVersionLeaseSubDataTable(List<LeaseDeduction> subcosts)
        {
            // Declares the old leasesub columns, which are fewer than for leaseadd and have no
            // scheduling columns.
            DataTable dt = new DataTable("leasesub")
            {
                Columns =
                {
                    {"invvat_pct", typeof(string)},
                    {"ecoserv_code", typeof(string)},
                    {"ecoorg_code", typeof(string)},
                    {"kostnadssted", typeof(string)},
                    {"add_description", typeof(string)},
                    {"incl_article", typeof(string)}
                }
            };

            Dictionary<string, string> mapping = RaldaFen.Mappings.LeaseContractMappings.LeaseDeductionsMapping();
            AddToDataTable(dt, mapping, subcosts);
            return dt;
        }

        private DataTable OldVersionLeaLogDataTable(List<LeaseInvoice> invoices)
        {
            // The lealog columns come entirely from the invoice mapping.
            DataTable dt = new DataTable("lealog");
            Dictionary<string, string> mapping = RaldaFen.Mappings.LeaseInvoiceMappings.LeaseInvoiceMapping();
            AddToDataTable(dt, mapping, invoices);
            return dt;
        }

        private DataTable OldVersionLeaLogDetDataTable(List<LeaseInvoice> invoices)
        {
            // One lealogdet table receives the property, additional and deduction lines of every
            // invoice. Its columns are the union of the three mappings, and each row fills only
            // its own type's columns.
            DataTable dt = new DataTable("lealogdet");
            // Added as decimal in advance, so a mapping that targets this name keeps this type.
            dt.Columns.Add("det_amount_correction", typeof(decimal));
            foreach (LeaseInvoice inv in invoices)
            {
                // The three mappings are fetched again for every invoice; each call adds rows,
                // plus any columns still missing.
                Dictionary<string, string> mappingprop = RaldaFen.Mappings.LeaseInvoiceMappings.InvoicePropertyCostItemMapping();
                AddToDataTable(dt, mappingprop, inv.InvoicePropertyCostItems);

                Dictionary<string, string> mappingadd = RaldaFen.Mappings.LeaseInvoiceMappings.InvoiceAdditionalCostItemMapping();
                AddToDataTable(dt, mappingadd, inv.InvoiceAdditionalCostItems);

                Dictionary<string, string> mappingsub = RaldaFen.Mappings.LeaseInvoiceMappings.InvoiceDeductionItemMapping();
                AddToDataTable(dt, mappingsub, inv.InvoiceDeductionItems);
            }
            return dt;
        }

        private DataTable OldVersionLeCpiProDataTable(List<LeaseRegulationItem> regulationitems)
        {
            // The leacpipro columns come entirely from the regulation mapping.
            DataTable dt = new DataTable("leacpipro");
            Dictionary<string, string> mapping = RaldaFen.Mappings.LeaseRegulationMapping.PropertyRegulationMappings();
            AddToDataTable(dt, mapping, regulationitems);
            return dt;
        }

        /// <summary>
        /// Copies a list of objects into a DataTable through reflection. The first pass adds a
        /// column for each mapped property not yet in the table. The second pass adds one row per
        /// object. An empty list still creates the columns but adds no rows.
        /// </summary>
        public static void AddToDataTable<T>(DataTable dt, Dictionary<string, string> mappings, List<T> listOfObjects)
        {
            // Reads the public properties of the declared type T, so properties that exist only on
            // subclasses of the list items are never mapped.
            IList<System.Reflection.PropertyInfo> PropertyInfos = typeof(T).GetProperties().ToList();

            foreach (System.Reflection.PropertyInfo propertyInfo in PropertyInfos)
            {
                // Only properties whose name is a key in the mapping take part, and the column
                // name is the mapped value.
                if (mappings.ContainsKey(propertyInfo.Name))
                {
                    // An existing column keeps its type, which lets callers fix column types in
                    // advance.
                    if (!dt.Columns.Contains(mappings[propertyInfo.Name]))
                    {
                        if (propertyInfo.PropertyType == typeof(int) || propertyInfo.PropertyType == typeof(int?))
                        {
                            dt.Columns.Add(mappings[propertyInfo.Name], typeof(int));
                        }
                        else if (propertyInfo.PropertyType == typeof(decimal) || propertyInfo.PropertyType == typeof(decimal?))
                        {
                            dt.Columns.Add(mappings[propertyInfo.Name], typeof(decimal));
                        }
                        else if (propertyInfo.PropertyType == typeof(DateTime) || propertyInfo.PropertyType == typeof(DateTime?))
                        {
                            dt.Columns.Add(mappings[propertyInfo.Name], typeof(DateTime));
                        }
                        else if (propertyInfo.PropertyType == typeof(bool))
                        {
                            // bool properties get an int column, not a bool one.
                            dt.Columns.Add(mappings[propertyInfo.Name], typeof(int));
                        }
                        else
                        {
                            // Every other property type, including enums and nullable bool, gets a
                            // string column.
                            dt.Columns.Add(mappings[propertyInfo.Name], typeof(string));
                        }
                    }
                }
            }

            foreach (var item in listOfObjects)
            {
                // Each object gives one row, written through the SetDataCell extension under the
                // mapped column name.
                DataRow row = dt.NewRow();
                foreach (var prop in PropertyInfos)
                {
                    if (mappings.ContainsKey(prop.Name))
                    {
                        object newvalue = prop.GetValue(item, null);
                        // && binds tighter than ||, so a nullable property with a null value fails
                        // this test. It then reaches the final branch, which passes the null
                        // unchanged.
                        if (prop.PropertyType == typeof(int) || prop.PropertyType == typeof(int?) && newvalue != null)
                        {
                            row.SetDataCell(mappings[prop.Name], Convert.ToInt32(newvalue));
                        }
                        else if (prop.PropertyType == typeof(decimal) || prop.PropertyType == typeof(decimal?) && newvalue != null)
                        {
                            row.SetDataCell(mappings[prop.Name], Convert.ToDecimal(newvalue));
                        }
                        else if (prop.PropertyType == typeof(DateTime) || prop.PropertyType == typeof(DateTime?) && newvalue != null)
                        {
                            row.SetDataCell(mappings[prop.Name], Convert.ToDateTime(newvalue));
                        }
                        else if (prop.PropertyType == typeof(bool) || prop.PropertyType == typeof(bool) && newvalue != null)
                        {
                            // Both sides of this test check the same bool type. Nullable bool is
                            // not caught here and goes to the final branch.
                            row.SetDataCell(mappings[prop.Name], Convert.ToBoolean(newvalue));
                        }
                        else
                        {
                            // Strings, nulls and all other types are passed unconverted.
                            row.SetDataCell(mappings[prop.Name], newvalue);
                        }
                    }
                }
                // The row is added only after all its mapped cells have been set.
                dt.Rows.Add(row);
            }

        }
        #endregion
    }
}
