/*
 * Builds ten fixed invoicing scenarios as in-memory object graphs. Each TestCaseN method creates
 * an InvoiceTest holding a LeaseToTest with rental objects, customers and, in some cases, add
 * costs, deductions and one-off additions or deductions. It also sets the years to invoice and a
 * period range. AllTestCasesTable and AllTestCases call all ten builders, keyed by case number or
 * in case order. Most dates are computed from the current clock year, so every scenario moves
 * forward a year at each new year, while a few dates are fixed. The classes at the end are plain
 * property bags: whatever a case does not set stays null, or false for the two bools on Customer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace FDVSQL.Funksjonstester
{
    public class InvoiceTestCases
    {
        #region Metoder for å returnere testcases i en Hashtable

        /// <summary>
        /// Keys are boxed ints 1 through 10, so a lookup must use an int key; a long or string key
        /// such as "1" finds nothing. Every call builds new objects, so a caller can change one
        /// case without affecting another call's result.
        /// </summary>
        public static Hashtable AllTestCasesTable()
        {
            return new Hashtable() {
                { 1, TestCase1() },
                { 2, TestCase2() },
                { 3, TestCase3() },
                { 4, TestCase4() },
                { 5, TestCase5() },
                { 6, TestCase6() },
                { 7, TestCase7() },
                { 8, TestCase8() },
                { 9, TestCase9() },
                { 10, TestCase10() }
            };
        }

        /// <summary>
        /// Holds the same ten cases in case order, with index 0 holding TestCase1. The list is
        /// built fresh on every call and shares no instances with the Hashtable version.
        /// </summary>
        public static List<InvoiceTest> AllTestCases()
        {
            return new List<InvoiceTest>() {
                { TestCase1() },
                { TestCase2() },
                { TestCase3() },
                { TestCase4() },
                { TestCase5() },
                { TestCase6() },
                { TestCase7() },
                { TestCase8() },
                { TestCase9() },
                { TestCase10() }
            };
        }


        #endregion

        #region Funksjoner for testcases

        /// <summary>
        /// Baseline case. It has one rental object with an annual amount of 12000 over an area of
        /// 200, and one customer who is both contract part and payer, with Percentage left null.
        /// The lease uses frequency M1 and sets the regulation fields BaseMonth, RegIsAuto,
        /// RegMethod, RegMonth and PercentageOfRegulation. Later cases mostly vary these values
        /// against this one.
        /// </summary>
        public static InvoiceTest TestCase1()
        {
            InvoiceTest test1 = new InvoiceTest();
            LeaseToTest lease1 = new LeaseToTest();
            RentalObject robject1 = new RentalObject();
            robject1.AmountForYear = 12000.0;
            robject1.Area = 200.0;

            Customer customer1 = new Customer();
            customer1.ContractPart = true;
            customer1.Payer = true;
            customer1.AmountInPrognosis = 420000.0;
            customer1.AmountToBeInvoiced = 120000.0;
            List<Customer> customers = new List<Customer>();
            customers.Add(customer1);

            lease1.Customers = customers;
            List<RentalObject> robjects = new List<RentalObject>();
            robjects.Add(robject1);

            lease1.RentalObjects = robjects;

            // In every case, ToPeriod equals 12 divided by the number after M in FreqType: M1 goes
            // with 12, M3 with 4 and M12 with 1. Keep these two values in step when adding a case.
            lease1.BaseMonth = 11;
            lease1.FreqType = "M1";
            lease1.RegIsAuto = -1;
            lease1.RegMethod = "I";
            lease1.RegMonth = 1;
            lease1.PercentageOfRegulation = 100.0;
            // Computed from DateTime.Now. If the current year is Y, the rent starts on 1 January
            // of Y-4, which is four years back, the same count as YearsToInvoice.
            lease1.RentStartDate = new DateTime(DateTime.Now.Year - 4, 1, 1);

            test1.Lease = lease1;
            test1.YearsToInvoice = 4;
            test1.FromPeriod = 1;
            test1.ToPeriod = 12;
            return test1;

        }

        /// <summary>
        /// Same rental object and customer as case 1, except for frequency M3 over 4 periods and
        /// AmountToBeInvoiced 84000 instead of 120000. It is one of two cases that set
        /// RegulationStartsDate, and the only one that sets IndexBasisDate.
        /// </summary>
        public static InvoiceTest TestCase2()
        {
            InvoiceTest test2 = new InvoiceTest();
            LeaseToTest lease2 = new LeaseToTest();
            RentalObject robject2 = new RentalObject();
            robject2.AmountForYear = 12000.0;
            robject2.Area = 200.0;

            Customer customer1 = new Customer();
            customer1.ContractPart = true;
            customer1.Payer = true;
            customer1.AmountInPrognosis = 420000.0;
            customer1.AmountToBeInvoiced = 84000.0;
            List<Customer> customers = new List<Customer>();
            customers.Add(customer1);
            lease2.Customers = customers;
            List<RentalObject> robjects = new List<RentalObject>();
            robjects.Add(robject2);

            lease2.RentalObjects = robjects;

            lease2.BaseMonth = 11;
            lease2.FreqType = "M3";
            lease2.RegIsAuto = -1;
            lease2.RegMethod = "I";
            lease2.RegMonth = 1;
            // Both of these dates are fixed calendar dates. Unlike RentStartDate below, they do
            // not move with the current year, so the gap between them and the rent start grows
            // over time.
            lease2.RegulationStartsDate = new DateTime(2017, 1, 1);
            lease2.IndexBasisDate = new DateTime(2013, 11, 1);
            lease2.PercentageOfRegulation = 100.0;
            lease2.RentStartDate = new DateTime(DateTime.Now.Year - 4, 1, 1);

            test2.Lease = lease2;
            test2.YearsToInvoice = 4;
            test2.FromPeriod = 1;
            test2.ToPeriod = 4;
            return test2;
        }

        /// <summary>
        /// Splits the case 1 amounts between two customers by percentage, 75 and 25. The prognosis
        /// of 420000 gives 420000 × 0.75 = 315000 and 420000 × 0.25 = 105000. The invoiced amount
        /// of 120000 gives 90000 and 30000. Frequency is M12, with a single period.
        /// </summary>
        public static InvoiceTest TestCase3()
        {
            InvoiceTest test3 = new InvoiceTest();
            LeaseToTest lease3 = new LeaseToTest();
            RentalObject robject3 = new RentalObject();
            robject3.AmountForYear = 12000.0;
            robject3.Area = 200.0;

            Customer customer1 = new Customer();
            customer1.ContractPart = true;
            customer1.Payer = true;
            // This is the only case that sets Percentage. The two customers' values add up to 100.
            customer1.Percentage = 75.0;
            customer1.AmountInPrognosis = 315000.0;
            customer1.AmountToBeInvoiced = 90000.0;

            Customer customer2 = new Customer();
            customer2.ContractPart = true;
            customer2.Payer = true;
            customer2.Percentage = 25.0;
            customer2.AmountInPrognosis = 105000.0;
            customer2.AmountToBeInvoiced = 30000.0;

            List<Customer> customers = new List<Customer>();
            customers.Add(customer1);
            customers.Add(customer2);

            lease3.Customers = customers;
            List<RentalObject> robjects = new List<RentalObject>();
            robjects.Add(robject3);

            lease3.RentalObjects = robjects;

            lease3.BaseMonth = 11;
            lease3.FreqType = "M12";
            lease3.RegIsAuto = -1;
            lease3.RegMethod = "I";
            lease3.RegMonth = 1;
            lease3.PercentageOfRegulation = 100.0;
            lease3.RentStartDate = new DateTime(DateTime.Now.Year - 4, 1, 1);

            test3.Lease = lease3;
            test3.YearsToInvoice = 4;
            test3.FromPeriod = 1;
            test3.ToPeriod = 1;
            return test3;
        }

        /// <summary>
        /// Same single object and yearly M12 frequency as case 3, but with one customer whose
        /// prognosis (30000) is set below AmountToBeInvoiced (120000). It is the only case that
        /// sets RentEndDate.
        /// </summary>
        public static InvoiceTest TestCase4()
        {
            InvoiceTest test4 = new InvoiceTest();
            LeaseToTest lease4 = new LeaseToTest();
            RentalObject robject4 = new RentalObject();
            robject4.AmountForYear = 12000.0;
            robject4.Area = 200.0;

            Customer customer1 = new Customer();
            customer1.ContractPart = true;
            customer1.Payer = true;
            customer1.AmountInPrognosis = 30000.0;
            customer1.AmountToBeInvoiced = 120000.0;
            List<Customer> customers = new List<Customer>();
            customers.Add(customer1);

            lease4.Customers = customers;
            List<RentalObject> robjects = new List<RentalObject>();
            robjects.Add(robject4);

            lease4.RentalObjects = robjects;

            lease4.BaseMonth = 11;
            lease4.FreqType = "M12";
            lease4.RegIsAuto = -1;
            lease4.RegMethod = "I";
            lease4.RegMonth = 1;
            lease4.PercentageOfRegulation = 100.0;
            lease4.RentStartDate = new DateTime(DateTime.Now.Year - 4, 1, 1);
            // The lease ends on 30 June of the current year, so the rent stops in the middle of
            // the last invoiced year. Being computed from DateTime.Now, this date is always 30
            // June of whatever year the case is built.
            lease4.RentEndDate = new DateTime(DateTime.Now.Year, 6, 30);

            test4.Lease = lease4;
            test4.YearsToInvoice = 4;
            test4.FromPeriod = 1;
            test4.ToPeriod = 1;
            return test4;
        }

        /// <summary>
        /// The only case with several rental objects, a recurring deduction and one-off additions
        /// and deductions. On the lease it sets only FreqType, RentStartDate and the lists.
        /// BaseMonth, RegMonth, RegMethod, RegIsAuto and PercentageOfRegulation stay null.
        /// </summary>
        public static InvoiceTest TestCase5()
        {
            InvoiceTest test5 = new InvoiceTest();
            LeaseToTest lease5 = new LeaseToTest();
            List<RentalObject> robjects = new List<RentalObject>();
            RentalObject robject1 = new RentalObject();
            robject1.AmountForYear = 12000.0;
            robject1.Area = 200.0;
            robjects.Add(robject1);
            RentalObject robject2 = new RentalObject();
            // The second object uses a monthly amount instead of an annual one. Its fixed
            // StartDate and EndDate cover one calendar year. The third object has a monthly amount
            // and no dates.
            robject2.AmountForMonth = 2000.0;
            robject2.Area = 100.0;
            robject2.StartDate = new DateTime(2016, 1, 1);
            robject2.EndDate = new DateTime(2016, 12, 31);
            robjects.Add(robject2);
            RentalObject robject3 = new RentalObject();
            robject3.AmountForMonth = 500.0;
            robject3.Area = 100.0;
            robjects.Add(robject3);
            lease5.RentalObjects = robjects;

            List<AddCost> addCosts = new List<AddCost>();
            AddCost addcost1 = new AddCost();
            addcost1.AmountForUnit = 120.0;
            addcost1.NumUnits = 100.0;
            addcost1.Unit = "STK";
            lease5.AddCosts = addCosts;

            // One-off addition of 10000 with a fixed due date.
            List<SingleInvoiceAdd> singleAdds = new List<SingleInvoiceAdd>();
            SingleInvoiceAdd add1 = new SingleInvoiceAdd();
            add1.Amount = 10000.0;
            add1.DueDate = new DateTime(2015, 2, 15);
            singleAdds.Add(add1);
            lease5.SingleInvoicesAdd = singleAdds;

            // Recurring deduction given only as a monthly amount of 100, with no unit or dates.
            List<Deduction> deductions = new List<Deduction>();
            Deduction deduction1 = new Deduction();
            deduction1.AmountForMonth = 100.0;
            deductions.Add(deduction1);
            lease5.Deductions = deductions;
            List<SingleInvoiceDeduction> singleDeductions = new List<SingleInvoiceDeduction>();
            // One-off deduction of 5000 with a fixed due date.
            SingleInvoiceDeduction deduction2 = new SingleInvoiceDeduction();
            deduction2.Amount = 5000.0;
            deduction2.DueDate = new DateTime(2015, 3, 15);
            singleDeductions.Add(deduction2);
            lease5.SingleInvoicesDeductions = singleDeductions;


            Customer customer1 = new Customer();
            customer1.ContractPart = true;
            customer1.Payer = true;
            customer1.AmountInPrognosis = 84000.0;
            customer1.AmountToBeInvoiced = 91200.0;
            List<Customer> customers = new List<Customer>();
            customers.Add(customer1);

            lease5.Customers = customers;


            lease5.FreqType = "M1";
            lease5.RentStartDate = new DateTime(DateTime.Now.Year - 4, 1, 1);

            test5.Lease = lease5;
            test5.YearsToInvoice = 4;
            test5.FromPeriod = 1;
            test5.ToPeriod = 12;
            return test5;
        }

        /// <summary>
        /// Same setup as case 1 with monthly frequency, except BaseMonth is 5 and RegMonth is 7
        /// instead of 11 and 1. The customer amounts change to 390000 and 102000.
        /// </summary>
        public static InvoiceTest TestCase6()
        {
            InvoiceTest test6 = new InvoiceTest();
            LeaseToTest lease6 = new LeaseToTest();
            RentalObject robject1 = new RentalObject();
            robject1.AmountForYear = 12000.0;
            robject1.Area = 200.0;
            Customer customer1 = new Customer();
            customer1.ContractPart = true;
            customer1.Payer = true;
            customer1.AmountInPrognosis = 390000.0;
            customer1.AmountToBeInvoiced = 102000.0;
            List<Customer> customers = new List<Customer>();
            customers.Add(customer1);
            lease6.Customers = customers;
            List<RentalObject> robjects = new List<RentalObject>();
            robjects.Add(robject1);
            lease6.RentalObjects = robjects;
            lease6.BaseMonth = 5;
            lease6.FreqType = "M1";
            lease6.RegIsAuto = -1;
            lease6.RegMethod = "I";
            lease6.RegMonth = 7;
            lease6.PercentageOfRegulation = 100.0;
            lease6.RentStartDate = new DateTime(DateTime.Now.Year - 4, 1, 1);
            test6.Lease = lease6;
            test6.YearsToInvoice = 4;
            test6.FromPeriod = 1;
            test6.ToPeriod = 12;
            return test6;

        }

        /// <summary>
        /// Uses BaseMonth 4 and RegMonth 7. This is the only case that sets RegulationStartsDate
        /// relative to the clock, and the only one that sets StartIndexYear and EndIndexYear.
        /// Customer amounts are 450000 and 144000.
        /// </summary>
        public static InvoiceTest TestCase7()
        {
            InvoiceTest test7 = new InvoiceTest();
            LeaseToTest lease7 = new LeaseToTest();
            RentalObject robject1 = new RentalObject();
            robject1.AmountForYear = 12000.0;
            robject1.Area = 200.0;
            Customer customer1 = new Customer();
            customer1.ContractPart = true;
            customer1.Payer = true;
            customer1.AmountInPrognosis = 450000.0;
            customer1.AmountToBeInvoiced = 144000.0;
            List<Customer> customers = new List<Customer>();
            customers.Add(customer1);
            lease7.Customers = customers;
            List<RentalObject> robjects = new List<RentalObject>();
            robjects.Add(robject1);
            lease7.RentalObjects = robjects;
            lease7.BaseMonth = 4;
            lease7.FreqType = "M1";
            lease7.RegIsAuto = -1;
            lease7.RegMethod = "I";
            lease7.RegMonth = 7;
            lease7.PercentageOfRegulation = 100.0;
            lease7.RentStartDate = new DateTime(DateTime.Now.Year - 4, 1, 1);
            // RentStartDate and RegulationStartsDate come from the same year, 1 January and 1
            // July, so the regulation always starts six months after the rent, whenever the case
            // is built.
            lease7.RegulationStartsDate = new DateTime(DateTime.Now.Year - 4, 7, 1);
            lease7.StartIndexYear = 2013;
            lease7.EndIndexYear = 2022;

            test7.Lease = lease7;
            test7.YearsToInvoice = 4;
            test7.FromPeriod = 1;
            test7.ToPeriod = 12;
            return test7;

        }

        /// <summary>
        /// Quarterly frequency M3 over 4 periods, with RegMonth 2. Otherwise the same as case 1,
        /// with customer amounts of 405000 and 111000.
        /// </summary>
        public static InvoiceTest TestCase8()
        {
            InvoiceTest test8 = new InvoiceTest();
            LeaseToTest lease8 = new LeaseToTest();
            RentalObject robject1 = new RentalObject();
            robject1.AmountForYear = 12000.0;
            robject1.Area = 200.0;
            Customer customer1 = new Customer();
            customer1.ContractPart = true;
            customer1.Payer = true;
            customer1.AmountInPrognosis = 405000.0;
            customer1.AmountToBeInvoiced = 111000.0;
            List<Customer> customers = new List<Customer>();
            customers.Add(customer1);
            lease8.Customers = customers;
            List<RentalObject> robjects = new List<RentalObject>();
            robjects.Add(robject1);
            lease8.RentalObjects = robjects;
            lease8.BaseMonth = 11;
            lease8.FreqType = "M3";
            lease8.RegIsAuto = -1;
            lease8.RegMethod = "I";
            lease8.RegMonth = 2;
            lease8.PercentageOfRegulation = 100.0;
            lease8.RentStartDate = new DateTime(DateTime.Now.Year - 4, 1, 1);
            test8.Lease = lease8;
            test8.YearsToInvoice = 4;
            test8.FromPeriod = 1;
            test8.ToPeriod = 4;
            return test8;
        }

        /// <summary>
        /// Lowers PercentageOfRegulation to 80, uses RegMonth 3 and sets RegulationEndsDate to 1
        /// January two years after the current year. That end date always lies in the future when
        /// the case is built.
        /// </summary>
        public static InvoiceTest TestCase9()
        {
            InvoiceTest test9 = new InvoiceTest();
            LeaseToTest lease9 = new LeaseToTest();
            RentalObject robject1 = new RentalObject();
            robject1.AmountForYear = 12000.0;
            robject1.Area = 200.0;
            Customer customer1 = new Customer();
            customer1.ContractPart = true;
            customer1.Payer = true;
            customer1.AmountInPrognosis = 256722.0;
            customer1.AmountToBeInvoiced = 97760.0;
            List<Customer> customers = new List<Customer>();
            customers.Add(customer1);
            lease9.Customers = customers;
            List<RentalObject> robjects = new List<RentalObject>();
            robjects.Add(robject1);
            lease9.RentalObjects = robjects;
            lease9.BaseMonth = 11;
            lease9.FreqType = "M1";
            lease9.RegIsAuto = -1;
            lease9.RegMethod = "I";
            lease9.RegMonth = 3;
            lease9.PercentageOfRegulation = 80.0;
            lease9.RegulationEndsDate = new DateTime(DateTime.Now.Year + 2, 1, 1);
            lease9.RentStartDate = new DateTime(DateTime.Now.Year - 4, 1, 1);
            test9.Lease = lease9;
            test9.YearsToInvoice = 4;
            test9.FromPeriod = 1;
            test9.ToPeriod = 12;
            return test9;
        }

        /// <summary>
        /// The rent starts on 1 July instead of 1 January, four years back. Besides the one rental
        /// object, there are two annual add costs. The lease sets PercentageOfRegulation to 80 and
        /// RegulationEndsDate to 1 May two years ahead, with quarterly frequency M3.
        /// </summary>
        public static InvoiceTest TestCase10()
        {
            InvoiceTest test10 = new InvoiceTest();
            LeaseToTest lease10 = new LeaseToTest();

            List<RentalObject> robjects = new List<RentalObject>();
            RentalObject robject1 = new RentalObject();
            robject1.AmountForYear = 12000.0;
            robject1.Area = 200.0;
            robjects.Add(robject1);
            lease10.RentalObjects = robjects;

            List<AddCost> addcosts = new List<AddCost>();
            AddCost addcost1 = new AddCost();
            addcost1.AmountForYear = 12000.0;
            // PercentageOfRegulation on an add cost is separate from the lease value. Here the
            // first add cost uses 50 and the second 0, while the lease uses 80.
            addcost1.PercentageOfRegulation = 50;
            addcosts.Add(addcost1);
            AddCost addcost2 = new AddCost();
            addcost2.AmountForYear = 24000.0;
            addcost2.PercentageOfRegulation = 0;
            addcosts.Add(addcost2);
            lease10.AddCosts = addcosts;

            Customer customer1 = new Customer();
            customer1.ContractPart = true;
            customer1.Payer = true;
            customer1.AmountInPrognosis = 387612.0;
            customer1.AmountToBeInvoiced = 190580.0;
            List<Customer> customers = new List<Customer>();
            customers.Add(customer1);
            lease10.Customers = customers;
            lease10.BaseMonth = 11;
            lease10.FreqType = "M3";
            lease10.RegIsAuto = -1;
            lease10.RegMethod = "I";
            lease10.RegMonth = 1;
            lease10.PercentageOfRegulation = 80.0;
            lease10.RegulationEndsDate = new DateTime(DateTime.Now.Year + 2, 5, 1);
            lease10.RentStartDate = new DateTime(DateTime.Now.Year - 4, 7, 1);

            test10.Lease = lease10;
            test10.YearsToInvoice = 4;
            test10.FromPeriod = 1;
            test10.ToPeriod = 4;
            return test10;
        }

        #endregion
    }

    /// <summary>
    /// A party on a lease. Payer and ContractPart are plain bools that default to false; every
    /// other property is nullable and null until set. CustomerId is not set by any case.
    /// </summary>
    public class Customer
    {
        public bool Payer { get; set; }
        public bool ContractPart { get; set; }
        public double? Percentage { get; set; }
        public int? CustomerId { get; set; }
        public double? AmountToBeInvoiced { get; set; }
        public double? AmountInPrognosis { get; set; }
    }

    /// <summary>
    /// A single extra charge, made of an amount and a due date. Both are nullable.
    /// </summary>
    public class SingleInvoiceAdd
    {
        public double? Amount { get; set; }
        public DateTime? DueDate { get; set; }
    }

    /// <summary>
    /// Same shape as SingleInvoiceAdd but stored in the lease's separate deduction list.
    /// </summary>
    public class SingleInvoiceDeduction
    {
        public double? Amount { get; set; }
        public DateTime? DueDate { get; set; }
    }

    /// <summary>
    /// Holds yearly, monthly or per-unit pricing fields side by side, each nullable. The cases fill
    /// only the fields for one pricing form and leave the others null. Unlike Deduction, it carries
    /// its own PercentageOfRegulation.
    /// </summary>
    public class AddCost
    {
        public double? AmountForYear { get; set; }
        public double? AmountForMonth { get; set; }
        public double? AmountForUnit { get; set; }
        public string Unit { get; set; }
        public double? NumUnits { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public double? PercentageOfRegulation { get; set; }
    }

    /// <summary>
    /// Has the same fields as AddCost apart from PercentageOfRegulation.
    /// </summary>
    public class Deduction
    {
        public double? AmountForYear { get; set; }
        public double? AmountForMonth { get; set; }
        public double? AmountForUnit { get; set; }
        public string Unit { get; set; }
        public double? NumUnits { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }

    /// <summary>
    /// A let unit with alternative amount forms and optional dates. AmountForArea is not set by any
    /// case.
    /// </summary>
    public class RentalObject
    {
        public double? AmountForYear { get; set; }
        public double? AmountForMonth { get; set; }
        public double? AmountForArea { get; set; }
        public double? Area { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }

    /// <summary>
    /// All lease settings used by the cases. Many properties, such as ExpirationDate, InvoiceType,
    /// MinRegulationPercentage and RegulationPercentage, are not set by any case and stay null. The
    /// four list properties for add costs, deductions and one-off items are null unless a case
    /// assigns them, which only cases 5 and 10 do.
    /// </summary>
    public class LeaseToTest
    {
        public DateTime? RentStartDate { get; set; }
        public DateTime? RentEndDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public int? BaseMonth { get; set; }
        public int? RegMonth { get; set; }
        public int? StartIndexYear { get; set; }
        public int? EndIndexYear { get; set; }
        public int? RegRepetion { get; set; }
        public string InvoiceType { get; set; }
        public string LeaseType { get; set; }
        public string LeaseStatus { get; set; }
        public string RegMethod { get; set; }
        public string IndexType { get; set; }
        public string FreqType { get; set; }
        /// <summary>
        /// Every case that sets this uses -1. Case 5 leaves it null.
        /// </summary>
        public int? RegIsAuto { get; set; }
        public int? LealeaseId { get; set; }
        public DateTime? RegulationStartsDate { get; set; }
        public DateTime? RegulationEndsDate { get; set; }
        public DateTime? IndexBasisDate { get; set; }
        public double? RegulationPercentage { get; set; }
        public int? RegulatetAddCosts { get; set; }
        public int? RegulationRepetition { get; set; }
        /// <summary>
        /// This is a separate property from RegulationPercentage above. The cases set only this
        /// one, to 100 or 80.
        /// </summary>
        public double? PercentageOfRegulation { get; set; }
        public double? MinRegulationPercentage { get; set; }
        public int? CurrentRentRepeat { get; set; }
        public double? MaxRegulationPercentage { get; set; }
        public DateTime? NextCurrentRateRegulationDate { get; set; }
        public int? UsePriceList { get; set; }
        public int? NegativeRegulationAllowed { get; set; }
        public int? RegulationLowerThanOriginalAllowed { get; set; }
        public List<SingleInvoiceAdd> SingleInvoicesAdd { get; set; }
        public List<SingleInvoiceDeduction> SingleInvoicesDeductions { get; set; }
        public List<AddCost> AddCosts { get; set; }
        public List<Deduction> Deductions { get; set; }
        public List<RentalObject> RentalObjects { get; set; }
        public List<Customer> Customers { get; set; }
    }


}
