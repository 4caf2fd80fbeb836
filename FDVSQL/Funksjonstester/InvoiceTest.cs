/*
 * Creates a complete test lease contract in the database, runs the invoicing engine over it year
 * by year and period by period, compares the invoice and forecast totals produced for each
 * customer with the amounts the test expected, and deletes what it created. Every code and
 * identifier written carries the timeStamp suffix that AddNewInvoices sets first, so the lazily
 * created reference rows, the contract rows and the clean-up patterns all depend on that one
 * value. A caller sets Lease, YearsToInvoice, FromPeriod and ToPeriod, calls AddNewInvoices, then
 * CheckInvoice (which needs the CustomerId values AddNewInvoices writes back onto each Customer),
 * then DeleteTestFromDatabase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FDVLib;
using System.Data;
using System.Threading;
using CommonLibraries.DatabaseManager;
using Invoicing;

namespace FDVSQL.Funksjonstester
{
    public class InvoiceTest
    {
        #region Instance variables
        /// <summary>
        /// Result string of the last ExecuteInsertSQL call in AddNewInvoices; "OK" means the insert
        /// succeeded, and anything else triggers a rollback.
        /// </summary>
        string errorMessage;
        /// <summary>
        /// Suffix set from the current time (format yyyyMMddhhmmss, 14 digits) at the start of
        /// AddNewInvoices; every test code is a short prefix plus this value, and
        /// DeleteTestDataForTimeStamp matches on it.
        /// </summary>
        String timeStamp;
        /// <summary>
        /// Cached leaaddtype id; 0 means none has been created yet, which is how LeaAddType decides
        /// whether to insert one.
        /// </summary>
        int leaAddType;
        string costCenterCode;
        string serviceCode;
        string accountCode;
        /// <summary>
        /// Contract id drawn from the lealease sequence in AddNewInvoices and reused as the foreign
        /// key on every child row of the test contract.
        /// </summary>
        int lealeaseId;
        /// <summary>
        /// Number of consecutive years, starting at the rent start year, that AddNewInvoices runs
        /// invoicing for; 0 runs none.
        /// </summary>
        int yearsToInvoice;
        #endregion

        #region Properties
        /// <summary>
        /// Null until AddNewInvoices has run on this instance.
        /// </summary>
        public String TimeStamp
        {
            get { return timeStamp; }
        }

        /// <summary>
        /// The first read inserts a fresh negative-id add type, and that insert reads AccountCode,
        /// so it may also insert the test account. Assigning a non-zero value beforehand skips the
        /// insert.
        /// </summary>
        public int LeaAddType
        {
            get
            {
                if (leaAddType == 0)
                    leaAddType = InsertIntoAddType();
                return leaAddType;
            }
            set { leaAddType = value; }
        }

        /// <summary>
        /// Inserts the test cost center and its person link on first read and caches the code. A
        /// value assigned beforehand is used as it is, and nothing is inserted. ServiceCode and
        /// AccountCode follow the same pattern.
        /// </summary>
        public String CostCenterCode
        {
            get
            {
                if (costCenterCode == null)
                    costCenterCode = InsertTestCostCenter();
                
                return costCenterCode;
            }
            set { costCenterCode = value; }
        }

        public String ServiceCode
        {
            get
            {
                if (serviceCode == null)
                    serviceCode = InsertTestService();

                return serviceCode;
            }
            set { serviceCode = value; }
        }

        public String AccountCode
        {
            get
            {
                if (accountCode == null)
                    accountCode = InsertTestAccount();
                
                return accountCode;
            }
            set { accountCode = value; }
        }

        /// <summary>
        /// Same id that AddNewInvoices writes to Lease.LealeaseId; 0 before that method runs.
        /// </summary>
        public int LealeaseId
        {
            get { return lealeaseId; }
        }
        public int YearsToInvoice
        {
            get { return yearsToInvoice; }
            set { yearsToInvoice = value; }
        }
        /// <summary>
        /// Inclusive range of invoicing periods run for every year. If FromPeriod exceeds ToPeriod,
        /// no period is generated, but UpdateOneContract still runs.
        /// </summary>
        public int FromPeriod { get; set; }
        public int ToPeriod { get; set; }
        public LeaseToTest Lease { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// All configuration comes through the properties; Lease must be set before any method that
        /// reads it.
        /// </summary>
        public InvoiceTest()
        {
        }
        #endregion

        /// <summary>
        /// Returns true only when, for every customer of Lease, two totals equal the customer's
        /// expected amounts. The first is the invoiced total over ten years from the rent start
        /// year. The second is the forecast total over five years from the current year. All
        /// customers are checked even after a mismatch, and an empty customer list returns true.
        /// </summary>
        public bool CheckInvoice()
        {
            // RentStartDate must be set, because reading Value on a null nullable throws
            // InvalidOperationException.
            int startYear= (int)Lease.RentStartDate.Value.Year;
            bool amountNotMatching = false;
            foreach (Customer aCustomer in Lease.Customers)
            {
                double invoiceAmount = 0;
                double invoiceSum = 0;
                double progAmount = 0;
                double progSum = 0;
                // Queries years startYear to startYear+9: with a rent start in year Y it sums Y,
                // Y+1 and so on up to Y+9. Each is a separate query over leaout detail rows for
                // this contract and customer, summing the expression isyDBC.isyNvl builds from
                // det_amount_correction and det_amount.
                for (int i = startYear; i < startYear + 10; i++)
                {
                    // CustomerId here is the ecorep id assigned in AddNewInvoices, so the Customer
                    // objects must be the ones that method updated.
                    invoiceAmount = HelpClasses.GetDBDouble
                        (string.Format
                        ("select sum({0}) from leaout inner join leaoutdet on leaout.leaout_id = leaoutdet.leaout_id where leaout.year = {1} and leaout.lealease_id = {2} and leaout.ecorep_id = {3}",
                        isyDBC.isyNvl("leaoutdet.det_amount_correction", "leaoutdet.det_amount"), i, Lease.LealeaseId, aCustomer.CustomerId));
                    invoiceSum += invoiceAmount;
                }
                // The forecast window is anchored on the current clock year, not the rent start:
                // it covers now through now+4 and reads from the _prog tables.
                for (int i = DateTime.Now.Year; i < DateTime.Now.Year + 5; i++)
                {
                    invoiceAmount = HelpClasses.GetDBDouble
                        (string.Format
                        ("select sum({0}) from leaout_prog inner join leaoutdet_prog on leaout_prog.leaout_id = leaoutdet_prog.leaout_id where leaout_prog.year = {1} and leaout_prog.lealease_id = {2} and leaout_prog.ecorep_id = {3}",
                        isyDBC.isyNvl("leaoutdet_prog.det_amount_correction", "leaoutdet_prog.det_amount"), i, Lease.LealeaseId, aCustomer.CustomerId));
                    progSum += invoiceAmount;
                }
                // Both totals are compared with ==, so the expected amounts must equal the summed
                // values exactly.
                if (invoiceSum != aCustomer.AmountToBeInvoiced || progSum != aCustomer.AmountInPrognosis)
                    amountNotMatching = true;
            }
            if(amountNotMatching)
                return false;
            return true;
            
        }
        /// <summary>
        /// Writes the whole test contract inside one database transaction, in dependency order.
        /// First come the reference rows and the lealease row, then rental objects, additional
        /// costs, deductions, single-invoice rows and customers. After that, each year gets an
        /// optional regulation approval and an invoicing run. Any insert that does not return "OK"
        /// rolls back and returns without raising anything, and any exception is caught and rolled
        /// back the same way.
        /// </summary>
        public void AddNewInvoices()
        {
            try
            {
                // Must be set before anything else, because every Insert helper and lazy property
                // below builds its codes from this value.
                timeStamp = DateTime.Now.ToString("yyyyMMddhhmmss");
                ActiveDatabase.DatabaseHandler.BeginTransaction();
                // Taken from the sequence before the insert so the same id can be written into
                // every child table.
                lealeaseId = HelpClasses.NextSequenceId("lealease__lealease_id");
                Lease.LeaseType = InsertTestType();
                Lease.LeaseStatus = InsertTestStatus();
                Lease.InvoiceType = InsertInvoiceType();
                Lease.LealeaseId = lealeaseId;
                // Stays empty unless the lease uses regulation method "I" with RegIsAuto -1 and
                // has both a base month and a rent start date. In that case a test index series is
                // created, and its type code is stored on the contract.
                string leaCpiType = "";
                // RegMonth is read with .Value in this branch, so a null RegMonth throws and ends
                // in the catch-block rollback.
                if (Lease.RegMethod == "I" && Lease.RegIsAuto == -1
                    && Lease.BaseMonth != null && Lease.RentStartDate != null)
                    leaCpiType = InsertIndexTestValues(Lease.BaseMonth.Value, Lease.RegMonth.Value, Lease.RentStartDate.Value.Year, Lease.StartIndexYear, Lease.EndIndexYear);
                //insert new lealease
                string sql = "insert into lealease (lealease_id, lease_ident, description, " +
                        "lea_type, lea_status, leainv_type, leafreq_type, rent_start_date, rent_end_date, " +
                        "sch_method, leacpi_type, sch_base_month, sch_cpi_month, sch_auto, sch_date_from, " +
                        "sch_date_to, sch_base_date, sch_cost_pct, sch_master, sch_cpi_repeat, " +
                        "sch_pct, sch_min_pct, sch_mrent_repeat, sch_max_pct, next_mrent_date, " +
                        "sch_pricelist_flag, neg_regulation_allowed, regulation_lower_original) values " +
                        "(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                // The placeholders are positional ?, so the 28 NewParameterValue calls below must
                // stay in the same order as the column list.
                ActiveDatabase.DatabaseHandler.NewInsertCommand(sql);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "lealease_id", "int", 0, lealeaseId);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "lease_ident", "varchar2", 30, "TESTLEASE-" + timeStamp);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "description", "varchar2", 255, "Automatisk test av fakturering og regulering");
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "lea_type", "varchar2", 40, Lease.LeaseType);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "lea_status", "varchar2", 40, Lease.LeaseStatus);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "leainv_type", "varchar2", 1, Lease.InvoiceType);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "leafreq_type", "varchar2", 8, Lease.FreqType);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "rent_start_date", "date", 70, Lease.RentStartDate);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "rent_end_date", "date", 70, Lease.RentEndDate);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "sch_method", "varchar2", 1, Lease.RegMethod);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "leacpi_type", "varchar2", 40, leaCpiType);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "sch_base_month", "int", 0, Lease.BaseMonth);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "sch_cpi_month", "int", 0, Lease.RegMonth);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "sch_auto", "int", 0, Lease.RegIsAuto);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "sch_date_from", "date", 70, Lease.RegulationStartsDate);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "sch_date_to", "date", 70, Lease.RegulationEndsDate);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "sch_base_date", "date", 70, Lease.IndexBasisDate);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "sch_cost_pct", "double", 0, Lease.RegulationPercentage);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "sch_master", "int", 0, Lease.RegulatetAddCosts);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "sch_cpi_repeat", "int", 0, Lease.RegulationRepetition);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "sch_pct", "double", 0, Lease.PercentageOfRegulation);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "sch_min_pct", "double", 0, Lease.MinRegulationPercentage);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "sch_mrent_repeat", "int", 0, Lease.CurrentRentRepeat);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "sch_max_pct", "double", 0, Lease.MaxRegulationPercentage);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "next_mrent_date", "date", 70, Lease.NextCurrentRateRegulationDate);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "sch_pricelist_flag", "int", 0, Lease.UsePriceList);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "neg_regulation_allowed", "int", 0, Lease.NegativeRegulationAllowed);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "regulation_lower_original", "int", 0, Lease.RegulationLowerThanOriginalAllowed);
                int numAffected = 0;
                // ExecuteInsertSQL reports success as the string "OK". On any other result the
                // transaction is rolled back and the method returns, leaving the text only in
                // errorMessage.
                errorMessage = ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref numAffected);
                if (errorMessage != "OK")
                {
                    ActiveDatabase.DatabaseHandler.Rollback();
                    return;
                }
                //insert new pro
                int la_addtype = LeaAddType;
                int rentObjectCounter = 0;
                if (Lease.RentalObjects != null)
                {
                    // One property, coded "P0"+timeStamp because the counter is still 0, is shared
                    // by every rental object, and it is inserted even when the list is empty.
                    // Creating it reads CostCenterCode and ServiceCode, which inserts those rows
                    // on first use.
                    string proCode = InsertTestPro(rentObjectCounter);
                    foreach (RentalObject ro in Lease.RentalObjects)
                    {
                        rentObjectCounter++;
                        //insert new probld
                        string probldCode = InsertTestBuilding(proCode, rentObjectCounter);
                        int leaseproId = HelpClasses.NextSequenceId("leasepro__leasepro_id");
                        sql = "insert into leasepro(lealease_id, leasepro_id, leaadd_id, pro_code, " +
                            "probld_code, cost_year, cost_month, cost_sq, date_from, date_to, pay_flag, area) values " +
                            "(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                        ActiveDatabase.DatabaseHandler.NewInsertCommand(sql);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "lealease_id", "int", 0, lealeaseId);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "leasepro_id", "int", 0, leaseproId);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "leaadd_id", "int", 0, la_addtype);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "pro_code", "varchar2", 20, proCode);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "probld_code", "varchar2", 16, probldCode);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "cost_year", "double", 0, ro.AmountForYear);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "cost_month", "double", 0, ro.AmountForMonth);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "cost_sq", "double", 0, ro.AmountForArea);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "date_from", "date", 70, ro.StartDate);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "date_to", "date", 70, ro.EndDate);
                        // Every leasepro row is written with pay_flag -1, whatever the rental
                        // object holds.
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "pay_flag", "int", 0, -1);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "area", "double", 0, ro.Area);
                        errorMessage = ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref numAffected);
                        if (errorMessage != "OK")
                        {
                            ActiveDatabase.DatabaseHandler.Rollback();
                            return;
                        }
                    }
                }
                //insert new leaaddcost
                if (Lease.AddCosts != null)
                {
                    // Each additional cost gets its own leaseadd id from the sequence and carries
                    // the AddCost's amounts, regulation percentage, units and validity dates.
                    foreach (AddCost ac in Lease.AddCosts)
                    {
                        int leaseaddId = HelpClasses.NextSequenceId("leaseadd__leaseadd_id");
                        sql = "insert into leaseadd(lealease_id, leaseadd_id, leaadd_id, " +
                            "cost_year, cost_month, cost_unit, sch_pct, num_units, unit_description, " +
                            "date_from, date_to) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                        ActiveDatabase.DatabaseHandler.NewInsertCommand(sql);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "lealease_id", "int", 0, lealeaseId);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "leaseadd_id", "int", 0, leaseaddId);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "leaadd_id", "int", 0, la_addtype);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "cost_year", "double", 0, ac.AmountForYear);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "cost_month", "double", 0, ac.AmountForMonth);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "cost_unit", "double", 0, ac.AmountForUnit);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "sch_pct", "double", 0, ac.PercentageOfRegulation);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "num_units", "double", 0, ac.NumUnits);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "unit_description", "varchar2", 40, ac.Unit);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "date_from", "date", 70, ac.StartDate);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "date_to", "date", 70, ac.EndDate);

                        errorMessage = ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref numAffected);
                        if (errorMessage != "OK")
                        {
                            ActiveDatabase.DatabaseHandler.Rollback();
                            return;
                        }
                    }
                }
                //insert new single invoice adds
                if (Lease.SingleInvoicesAdd != null)
                {
                    // Single-invoice additions share the leaseadd table with ordinary additional
                    // costs. They are marked with enkeltfaktura "E" and carry only a date and an
                    // amount.
                    foreach (SingleInvoiceAdd sia in Lease.SingleInvoicesAdd)
                    {
                        int leaseaddId = HelpClasses.NextSequenceId("leaseadd__leaseadd_id");
                        sql = "insert into leaseadd(lealease_id, leaseadd_id, leaadd_id, " +
                            "enkeltfaktura, fakturadato, enkeltbelop) values (?, ?, ?, ?, ?, ?)";
                        ActiveDatabase.DatabaseHandler.NewInsertCommand(sql);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "lealease_id", "int", 0, lealeaseId);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "leaseadd_id", "int", 0, leaseaddId);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "leaadd_id", "int", 0, la_addtype);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "enkeltfaktura", "varchar2", 10, "E");
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "fakturadato", "date", 70, sia.DueDate);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "enkeltbelop", "double", 0, sia.Amount);
                        errorMessage = ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref numAffected);
                        if (errorMessage != "OK")
                        {
                            ActiveDatabase.DatabaseHandler.Rollback();
                            return;
                        }
                    }
                }
                //insert new deductions
                if (Lease.Deductions != null)
                {
                    // Deductions mirror the additional costs but go to leasesub, without a
                    // regulation percentage.
                    foreach (Deduction ad in Lease.Deductions)
                    {
                        int leasesubId = HelpClasses.NextSequenceId("leasesub__leasesub_id");
                        sql = "insert into leasesub(lealease_id, leasesub_id, leaadd_id, " +
                            "cost_year, cost_month, cost_unit, num_units, unit_description, " +
                            "date_from, date_to) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                        ActiveDatabase.DatabaseHandler.NewInsertCommand(sql);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "lealease_id", "int", 0, lealeaseId);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "leasesub_id", "int", 0, leasesubId);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "leaadd_id", "int", 0, la_addtype);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "cost_year", "double", 0, ad.AmountForYear);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "cost_month", "double", 0, ad.AmountForMonth);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "cost_unit", "double", 0, ad.AmountForUnit);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "num_units", "double", 0, ad.NumUnits);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "unit_description", "varchar2", 40, ad.Unit);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "date_from", "date", 70, ad.StartDate);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "date_to", "date", 70, ad.EndDate);
                        errorMessage = ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref numAffected);
                        if (errorMessage != "OK")
                        {
                            ActiveDatabase.DatabaseHandler.Rollback();
                            return;
                        }
                    }
                }
                //insert new single invoice deductions
                if (Lease.SingleInvoicesDeductions != null)
                {
                    // Single-invoice deductions use leasesub with the same enkeltfaktura "E"
                    // marker as the single-invoice additions.
                    foreach (SingleInvoiceDeduction sid in Lease.SingleInvoicesDeductions)
                    {
                        int leasesubId = HelpClasses.NextSequenceId("leasesub__leasesub_id");
                        sql = "insert into leasesub(lealease_id, leasesub_id, leaadd_id, " +
                            "enkeltfaktura, fakturadato, enkeltbelop) values (?, ?, ?, ?, ?, ?)";
                        ActiveDatabase.DatabaseHandler.NewInsertCommand(sql);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "lealease_id", "int", 0, lealeaseId);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "leasesub_id", "int", 0, leasesubId);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "leaadd_id", "int", 0, la_addtype);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "enkeltfaktura", "varchar2", 10, "E");
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "fakturadato", "date", 70, sid.DueDate);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "enkeltbelop", "double", 0, sid.Amount);
                        errorMessage = ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref numAffected);
                        if (errorMessage != "OK")
                        {
                            ActiveDatabase.DatabaseHandler.Rollback();
                            return;
                        }
                    }
                }
                //insert new customers
                rentObjectCounter = 0;
                // rentObjectCounter was reset just above and is reused as a customer number, so
                // customers become "CUST1"+timeStamp, "CUST2"+timeStamp and so on.
                if (Lease.Customers != null)
                {
                    foreach (Customer c in Lease.Customers)
                    {
                        rentObjectCounter++;
                        int leaserepId = HelpClasses.NextSequenceId("leaserep__leaserep_id");
                        sql = "insert into leaserep(lealease_id, leaserep_id, ecorep_id, " +
                            "pay_flag, contract_flag, lserep_pct) values (?, ?, ?, ?, ?, ?)";
                        int ecorepId = InsertTestEcoRep(rentObjectCounter);
                        // Writes the new ecorep id back onto the caller's Customer object;
                        // CheckInvoice filters invoice rows by this id.
                        c.CustomerId = ecorepId;
                        ActiveDatabase.DatabaseHandler.NewInsertCommand(sql);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "lealease_id", "int", 0, lealeaseId);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "leaserep_id", "int", 0, leaserepId);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "ecorep_id", "int", 0, ecorepId);
                        // Booleans are stored as -1 for true and 0 for false.
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "pay_flag", "int", 0, c.Payer ? -1 : 0);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "contract_flag", "int", 0, c.ContractPart ? -1 : 0);
                        // A missing share percentage is written as DBNull, so the column is null
                        // rather than 0.
                        if (c.Percentage != null)
                            ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "lserep_pct", "double", 0, c.Percentage);
                        else
                            ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "lserep_pct", "double", 0, DBNull.Value);
                        errorMessage = ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref numAffected);
                        if (errorMessage != "OK")
                        {
                            ActiveDatabase.DatabaseHandler.Rollback();
                            return;
                        }
                    }
                }

                //work for each year
                int startYear = Lease.RentStartDate.Value.Year;
                // Runs once per year from the rent start year: with YearsToInvoice 3 and a start
                // in year Y it invoices Y, Y+1 and Y+2.
                for (int y = startYear; y < startYear + yearsToInvoice; y++)
                {
                    // For leases with RegIsAuto -1, an approved rent update dated the first of
                    // RegMonth in year y is inserted before that year is invoiced. RegMonth must
                    // then be non-null and between 1 and 12, otherwise Value or new DateTime
                    // throws.
                    if (Lease.RegIsAuto == -1)
                    {
                        //insert regulation date for each year
                        int rentUpdateApprovalId = HelpClasses.NextSequenceId("rent_update_approval_id_seq");
                        sql = "insert into rent_update_approval (rent_update_approval_id, lealease_id, rent_update_approved, " +
                            "next_rent_update_date, created_by, created_date) values (?, ?, ?, ?, user, sysdate)";
                        ActiveDatabase.DatabaseHandler.NewInsertCommand(sql);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "rent_update_approval_id", "int", 0, rentUpdateApprovalId);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "lealease_id", "int", 0, lealeaseId);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "rent_update_approved", "int", 0, 1);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "next_rent_update_date", "date", 70, new DateTime(y, Lease.RegMonth.Value, 1));
                        errorMessage = ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref numAffected);
                        if (errorMessage != "OK")
                        {
                            ActiveDatabase.DatabaseHandler.Rollback();
                            return;
                        }
                    }
                    // Runs every period from FromPeriod to ToPeriod of year y against this
                    // contract's id.
                    GenerateInvoicingData(y, FromPeriod, ToPeriod, Lease.FreqType, lealeaseId.ToString());
                    // Commits after each year, so the first iteration commits the contract and all
                    // rows inserted above along with that year's results.
                    ActiveDatabase.DatabaseHandler.Commit();
                    Thread.Sleep(1000);
                }
                // This final commit also covers YearsToInvoice 0, where the loop never runs.
                ActiveDatabase.DatabaseHandler.Commit();
            }
            catch 
            {
                // Any exception, including null reads on Lease and errors from the invoicing
                // engine, ends here. It is rolled back and not rethrown, so the caller gets no
                // exception.
                ActiveDatabase.DatabaseHandler.Rollback();
            }
        }
        /// <summary>
        /// Removes the rows created by the last AddNewInvoices run on this instance, identified by
        /// its timeStamp.
        /// </summary>
        public void DeleteTestFromDatabase()
        {
            DeleteTestDataForTimeStamp(this.TimeStamp);
        }
        /// <summary>
        /// Deletes the test rows tagged with inTimestamp, or with every timestamp found when
        /// inTimestamp is "all". In "all" mode, each lease type starting with T and longer than 12
        /// characters yields a timestamp once its leading T is dropped. "T" plus a 14-digit stamp
        /// is 15 characters, so it qualifies and gives back the stamp.
        /// </summary>
        public static void DeleteTestDataForTimeStamp(String inTimestamp)
        {
            List<String> tmpList = new List<string>();
            if (inTimestamp == "all")
            {
                DataTable deleteTestIds = HelpClasses.GetDataTable("select distinct lea_type from leatype where lea_type like 'T%'");
                foreach (DataRow dr in deleteTestIds.Rows)
                {
                    if (dr[0].ToString().Length > 12)
                        tmpList.Add(dr[0].ToString().Substring(1));
                }
            }
            else
            {
                tmpList.Add(inTimestamp);
            }
            foreach (String s in tmpList)
            {
                // Single quotes are doubled because the value is pasted into SQL literals below.
                String sqlValue = (s ?? "").Replace("'", "''");
                // Contract rows go first, because they refer to the property, buildings, customers
                // and add type deleted afterwards.
                DeleteContractTestData(HelpClasses.GetDBInt(string.Format
                    ("select lealease_id from lealease where lealease.lease_ident = 'TESTLEASE-{0}'", sqlValue)).ToString());
                // The LIKE patterns cover the numbered codes for one stamp: 'B%' removes B1 to Bn,
                // 'P%' the P0 property, and 'CUST%' every customer.
                HelpClasses.RunDeleteCommand(String.Format
                    ("delete from probld where probld.probld_code like 'B%{0}'", sqlValue));
                HelpClasses.RunDeleteCommand(String.Format
                    ("delete from pro where pro.pro_code like 'P%{0}'", sqlValue));
                HelpClasses.RunDeleteCommand(String.Format
                    ("delete from ecorep where ecorep.rep_ident like 'CUST%{0}'", sqlValue));
                // The person link goes before its cost center. Buildings go before their property,
                // and the property before the cost center and service it names.
                HelpClasses.RunDeleteCommand(String.Format
                    ("delete from person_ecoorg where person_ecoorg.ecoorg_code = 'C{0}'", sqlValue));
                HelpClasses.RunDeleteCommand(String.Format
                    ("delete from ecoorg where ecoorg.ecoorg_code = 'C{0}'", sqlValue));
                HelpClasses.RunDeleteCommand(String.Format
                    ("delete from ecoserv where ecoserv.ecoserv_code = 'S{0}'", sqlValue));
                // The add type has a negative id chosen at run time, so it is matched by the
                // description carrying the stamp. It is removed before the account it refers to.
                HelpClasses.RunDeleteCommand(String.Format
                    ("delete from leaaddtype where leaaddtype.description = 'Addtype for test-{0}'", sqlValue));
                HelpClasses.RunDeleteCommand(String.Format
                    ("delete from ecoact where ecoact.ecoact_code = 'A{0}'", sqlValue));
                HelpClasses.RunDeleteCommand(String.Format
                    ("delete from leastatus where leastatus.lea_status = 'S{0}'", sqlValue));
                HelpClasses.RunDeleteCommand(String.Format
                    ("delete from leatype where leatype.lea_type = 'T{0}'", sqlValue));
                // Index values are removed before their index type.
                HelpClasses.RunDeleteCommand(String.Format
                    ("delete from leacpi where leacpi.leacpi_type = 'TESTINDEX-{0}'", sqlValue));
                HelpClasses.RunDeleteCommand(String.Format
                    ("delete from leacpitype where leacpitype.leacpi_type = 'TESTINDEX-{0}'", sqlValue));
            }
        }
        /// <summary>
        /// Deletes every row tied to one contract id, detail rows before their headers and the
        /// lealease row last. lealeaseId is inserted into the SQL as text.
        /// </summary>
        private static void DeleteContractTestData(String lealeaseId)
        {
            // Detail rows are found through their leaout header with an EXISTS subquery, so they
            // must go before the headers themselves are removed.
            HelpClasses.RunDeleteCommand(String.Format
                ("delete from leaoutdet where exists (select 1 from leaout where leaout.leaout_id = leaoutdet.leaout_id and leaout.lealease_id = {0})", lealeaseId));
            HelpClasses.RunDeleteCommand(String.Format
                ("delete from leaout where leaout.lealease_id = {0}", lealeaseId));
            HelpClasses.RunDeleteCommand(String.Format
                ("delete from leaoutdet_prog where exists (select 1 from leaout_prog where leaout_prog.leaout_id = leaoutdet_prog.leaout_id and leaout_prog.lealease_id = {0})", lealeaseId));
            HelpClasses.RunDeleteCommand(String.Format
                ("delete from leaout_prog where leaout_prog.lealease_id = {0}", lealeaseId));
            HelpClasses.RunDeleteCommand(String.Format
                ("delete from rent_update_approval where rent_update_approval.lealease_id = {0}", lealeaseId));
            HelpClasses.RunDeleteCommand(String.Format
                ("delete from leacpipro where leacpipro.lealease_id = {0}", lealeaseId));
            HelpClasses.RunDeleteCommand(String.Format
                ("delete from leacpiadd where leacpiadd.lealease_id = {0}", lealeaseId));
            HelpClasses.RunDeleteCommand(String.Format
                ("delete from leasepro where leasepro.lealease_id = {0}", lealeaseId));
            HelpClasses.RunDeleteCommand(String.Format
                ("delete from leaseadd where leaseadd.lealease_id = {0}", lealeaseId));
            HelpClasses.RunDeleteCommand(String.Format
                ("delete from leasesub where leasesub.lealease_id = {0}", lealeaseId));
            HelpClasses.RunDeleteCommand(String.Format
                ("delete from leaserep where leaserep.lealease_id = {0}", lealeaseId));
            HelpClasses.RunDeleteCommand(String.Format
                ("delete from lealease where lealease.lealease_id = {0}", lealeaseId));
        }

        /// <summary>
        /// Creates customer number i for this run and returns its new sequence id; for example, i =
        /// 2 gives rep_ident "CUST2"+timeStamp.
        /// </summary>
        private int InsertTestEcoRep(int i)
        {
            int ecorepId = HelpClasses.NextSequenceId("ecorep__ecorep_id");
            string ecorepIdent = "CUST" + i.ToString() + this.timeStamp;
            HelpClasses.RunInsertCommand(String.Format
                ("insert into ecorep(ecorep_id, rep_ident, name, created_by, created_date) values ({0},'{1}', 'Kunde for test ({2})-{3}', user, sysdate)",
                ecorepId, ecorepIdent, i.ToString(), this.timeStamp));
            return ecorepId;
        }
        /// <summary>
        /// Inserts a property coded "P"+i+timeStamp under the test cost center and service; reading
        /// those two properties inserts them if they are not cached yet.
        /// </summary>
        private string InsertTestPro(int i)
        {
            string proCode = "P" + i.ToString() + this.timeStamp;
            HelpClasses.RunInsertCommand(String.Format
                ("insert into pro(pro_code, name, ecoorg_code, ecoserv_code, objid) values ('{0}', 'Test property ({2}) - {1}', '{3}', '{4}', 0)",
                proCode, this.timeStamp, i.ToString(), this.CostCenterCode, this.ServiceCode));
            return proCode;
        }
        private string InsertTestBuilding(string proCode, int i)
        {
            string probldCode = "B" + i.ToString() + this.timeStamp;
            HelpClasses.RunInsertCommand(String.Format
                ("insert into probld(pro_code, probld_code, name, objid) values ('{0}', '{1}', 'Test building ({3}) - {2}', 0)",
                proCode, probldCode, this.timeStamp, i.ToString()));
            return probldCode;
        }
        /// <summary>
        /// Uses a local costCenterCode rather than the field; the CostCenterCode getter stores the
        /// returned value. Also links cStartData.JTUser to the cost center with firma_k INTERN,
        /// doubling any quotes in the user name.
        /// </summary>
        private string InsertTestCostCenter()
        {
            string costCenterCode = "C" + this.timeStamp;
            HelpClasses.RunInsertCommand(String.Format
                ("insert into ecoorg(ecoorg_code, name, created_by, created_date) values ('{0}', 'Cost center for test-{1}', user, sysdate)",
                costCenterCode, this.timeStamp));
            HelpClasses.RunInsertCommand(String.Format
                ("insert into person_ecoorg(ecoorg_code, person_k, firma_k, created_by, created_date) values ('{0}', '{1}', 'INTERN', user, sysdate)",
                costCenterCode, (cStartData.JTUser ?? "").Replace("'", "''")));
            return costCenterCode;
        }
        private string InsertTestService()
        {
            string serviceCode = "S" + this.timeStamp;
            HelpClasses.RunInsertCommand(String.Format
                ("insert into ecoserv(ecoserv_code, description, created_by, created_date) values ('{0}', 'Service for test-{1}', user, sysdate)",
                serviceCode, this.timeStamp));
            return serviceCode;
        }
        private string InsertTestAccount()
        {
            string accountCode = "A" + this.timeStamp;
            HelpClasses.RunInsertCommand(String.Format
                ("insert into ecoact(ecoact_code, description, created_by, created_date) values ('{0}', 'Account for test-{1}', user, sysdate)",
                accountCode, this.timeStamp));
            return accountCode;
        }
        /// <summary>
        /// The status row is created with invoice_flag -1, and AddNewInvoices stores the returned
        /// code on Lease.LeaseStatus.
        /// </summary>
        private string InsertTestStatus()
        {
            string leaStatus = "S" + this.timeStamp;
            HelpClasses.RunInsertCommand(String.Format
                ("insert into leastatus(lea_status, description, invoice_flag) values ('{0}', 'Status test-{1}',-1)",
                leaStatus, this.timeStamp));
            return leaStatus;
        }
        /// <summary>
        /// Its code "T"+timeStamp is also what the "all" mode of DeleteTestDataForTimeStamp scans
        /// to find earlier runs.
        /// </summary>
        private string InsertTestType()
        {
            string leaType = "T" + this.timeStamp;
            HelpClasses.RunInsertCommand(String.Format
                ("insert into leatype(lea_type, description) values ('{0}', 'Type test-{1}')",
                leaType, this.timeStamp));
            return leaType;
        }
        /// <summary>
        /// Inserts the fixed invoice type "E" on each call and returns that code; unlike the other
        /// helpers, it carries no timestamp.
        /// </summary>
        private string InsertInvoiceType()
        {
            HelpClasses.RunInsertCommand
                (String.Format("insert into leainvtype(leainv_type, description) values ('E', 'Ekstern')"));
            return "E";
        }
        /// <summary>
        /// Picks an id below every existing leaaddtype id. When the smallest is negative it goes
        /// one lower (min -3 gives -4); otherwise -1 is used (min 5 gives -1). The row is linked to
        /// the test account, whose getter inserts it on first use.
        /// </summary>
        private int InsertIntoAddType()
        {
            int leaAddType = HelpClasses.GetDBInt("select min(leaadd_id) from leaaddtype");
            if (leaAddType < 0)
                leaAddType--;
            else
                leaAddType = -1;
            HelpClasses.RunInsertCommand(String.Format
                ("insert into leaaddtype(leaadd_id, description, ecoact_code) values ({0}, 'Addtype for test-{1}', '{2}')",
                leaAddType, this.timeStamp, this.AccountCode));
            if (leaAddType == 0)
                leaAddType = -1;
            return leaAddType;
        }

        /// <summary>
        /// Creates a test index type and a yearly series of index values, all in baseMonth, valued
        /// 10, 20, 30 and so on. Returns the type code for the contract's leacpi_type.
        /// </summary>
        private string InsertIndexTestValues(int baseMonth, int regMonth, int inStartyear, Nullable<int> inStartFrom, 
            Nullable<int> inEndAt)
        {
            string leaCPIType = "TESTINDEX-" + this.timeStamp;
            HelpClasses.RunInsertCommand("insert into leacpitype (leacpi_type, description) values ('" + leaCPIType + "', 'Test indeks')");
            int startyear = inStartyear - 1;
            // The count is fixed before startyear may move: with rent start year S and current
            // year N it is N-(S-1)+6. So with S = N-2 there are 9 rows, covering S-1 to N+5, or S
            // to N+6 when regMonth is after baseMonth.
            int antall = DateTime.Now.Year - startyear + 6;
            if (regMonth > baseMonth)
                startyear = inStartyear;
            // Explicit years override both values: startyear becomes inStartFrom, and if inEndAt
            // is also given the count is end minus start plus 1. For example, A to A+4 gives 5
            // rows valued 10 to 50. With only inStartFrom the earlier count is kept.
            if (inStartFrom != null)
            {
                startyear = inStartFrom.Value;
                if (inEndAt != null)
                    antall = inEndAt.Value - inStartFrom.Value + 1;
            }
            for (int colnr = 0; colnr < antall; colnr++)
            {
                HelpClasses.RunInsertCommand(String.Format(
                    "insert into leacpi (leacpi_type,cpi_year, cpi_month, cpi_value) values ('{0}', {1}, {2}, {3})",
                    leaCPIType, (colnr + startyear).ToString(), baseMonth.ToString(), (colnr * 10 + 10).ToString()));
            }
            return leaCPIType;
        }

        /// <summary>
        /// Runs the invoicing engine for one year over each period from periodFrom to periodTo,
        /// then calls UpdateOneContract once for the contract. One Fakturering instance, with
        /// FreqType set once, is reused for all periods.
        /// </summary>
        private void GenerateInvoicingData(int year, int periodFrom, int periodTo, string freqType, string in_lealeaseId)
        {
            Fakturering fakt = new Fakturering();
            fakt.FreqType = freqType;

            for (int aPeriod = periodFrom; aPeriod <= periodTo; aPeriod++)
            {
                // Resets the engine's running total so each period starts from 0.
                fakt.TotalInvoicedAmount = 0;

                bool hadProcessErrors = false;
                int leaCompareID = Convert.ToInt32(in_lealeaseId);
                bool invoicingDone = false;
                double totalInvoicedAmount = 0;
                List<InvoiceKeyData> invoiceKeyDataList = new List<InvoiceKeyData>();
                List<InvoiceKeyData> invoiceKeyDataListSingleInvoiceAdd = new List<InvoiceKeyData>();
                // Generates the period for this single contract id; the key data list it returns
                // is passed to the single-invoice step below.
                fakt.Generate(out hadProcessErrors,
                                leaCompareID,
                                year,
                                aPeriod,
                                true,
                                "P",
                                true,
                                out invoicingDone,
                                out totalInvoicedAmount,
                                out invoiceKeyDataList);

                // Behandle enkeltfaktura-tilleggsbeløp.
                if (cStartData.CheckModule("ENKELTFAKTURA"))
                {
                    bool errorsPresent = false;
                    bool somethingToInvoice = false;
                    Double amountForPeriod = 0;
                    String result = "";
                    // Runs only when the ENKELTFAKTURA module is enabled, building single invoices
                    // for the contract from the key data that Generate returned for this period.
                    result = fakt.GenererEnkeltFaktura(Convert.ToInt32(in_lealeaseId),
                                        invoiceKeyDataList,
                                        out errorsPresent,
                                        out somethingToInvoice,
                                        true,
                                        out amountForPeriod,
                                        0, 
                                        0,
                                        out invoiceKeyDataListSingleInvoiceAdd);
                }
            }
            // Called once after all periods of the year, and also when the period range is empty.
            Fakturering.UpdateOneContract(in_lealeaseId, null, false, true);
        }
    }
}
