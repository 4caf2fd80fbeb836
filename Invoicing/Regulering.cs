/*
 * Regulates the cost amounts of one lease contract: its leasepro and leaseadd rows are raised by
 * an index change, a fixed percentage or a looked-up price, and each change is logged to leacpipro
 * or leacpiadd. A saving run writes the rows, logs and contract dates to the database, while a
 * forecast run (SaveData false) only fills in-memory tables and the shared RegulationValues.
 * RegulateContractCosts drives the sequence: CheckRegulationStartValid and FindRegulationPeriod
 * set the regulation month and index period in fields, RegulateCostRows reads those fields for
 * each row, and SaveContractFields and UpdateApprovedRegulationItem finish. The static
 * TilbakestillRegulering resets regulated amounts.
 */
using System;
using System.Collections;
using System.Data;
using CommonLibraries.DatabaseManager;
using System.Collections.Generic;
using System.Globalization;

namespace Invoicing
{
    public class Regulering
    {
        /// <summary>
        /// The lealease row that every method reads its contract settings from. It stays null when
        /// the id-based constructor finds no matching row; RegulateContractCosts(DataRow) can
        /// replace it later.
        /// </summary>
        private DataRow contractDataRow;
        /// <summary>
        /// The year and month being regulated. The id-based constructor sets them to the current
        /// month, and the other constructor takes them from the caller. Most checks compare dates
        /// against the first day of this month.
        /// </summary>
        public int timeOfRegulationYear;
        public int timeOfRegulationMonth;
        /// <summary>
        /// The month in which a regulation takes effect. It is 1 until CheckRegulationStartValid or
        /// FindRegulationPeriod copies sch_cpi_month into it, so one of them must run before
        /// RegulateCostRows, SetFieldsInRegLogTable and SaveContractFields use it to build dates.
        /// </summary>
        private int regulationMonthFromContract = 1;
        /// <summary>
        /// The index month compared by an index regulation. It defaults to December and is replaced
        /// by sch_base_month in FindRegulationPeriod.
        /// </summary>
        private int baseRegulationMonth = 12;
        /// <summary>
        /// The four index-period fields are set by FindRegulationPeriod. The from pair selects the
        /// old index value and the to pair the new one in GetIndexPercentageValue, and
        /// RegulateCostRows also logs them into cpi_year_from and the related columns.
        /// </summary>
        public int baseIndexMonthTo;
        public int indexYearFrom;
        public int indexYearTo;
        public int baseIndexMonthFrom;
        /// <summary>
        /// Years between regulations, read from sch_cpi_repeat. Most calculations treat 0 as 1, and
        /// it stays 1 when the contract leaves the column empty.
        /// </summary>
        public int regulationInterval = 1;

        /// <summary>
        /// Set to false by RegulateContractCosts. While it is false, FindRegulationPeriod shifts
        /// the to-year back when the base month is not before the regulation month, and it realigns
        /// the from-year.
        /// </summary>
        private bool prognosCalculation = false;
        /// <summary>
        /// True for a saving run and false for a forecast run. It decides whether RegulateCostRows
        /// saves, whether GetIndexPercentageValue falls back to the latest index or rethrows
        /// failures, and whether the contract and approval updates run at all.
        /// </summary>
        private bool dataShouldBeSaved = true;
        /// <summary>
        /// Result of CheckApprovedRegulation, exposed through RegulationApproved. The regulation
        /// methods do not read it themselves.
        /// </summary>
        private bool regulationApproved = true;

        /// <summary>
        /// The contract id as text. It is concatenated directly into most of the SQL in this class.
        /// </summary>
        private string contractId;
        /// <summary>
        /// Holds the in-memory tables built by CreateRegDataSet. RegulateCostRows fills them, and
        /// they are read by name throughout, so table names here must match those used there.
        /// </summary>
        private DataSet regulationTablesDataSet;
        private DateTime lastRegulationToDate;
        /// <summary>
        /// Set to true by RegulateCostRows as soon as any cost row has a non-empty amount column.
        /// This class never sets it back to false.
        /// </summary>
        private bool regulationShouldBePerformed;

        /// <summary>
        /// Forecast state shared with the caller across periods. It supplies old amounts in the
        /// GetOldValue methods and receives the last regulation date and index period at the end of
        /// a forecast RegulateCostRows.
        /// </summary>
        private RegulationValues prognosisPrevPeriodAmounts;

        public Regulering(string in_lealease_id)
        {
            // ToNumericId makes a non-numeric id throw before the query runs; the normalized
            // digits are what reach the SQL.
            DataTable tempContractDataTable = FDVLib.HelpClasses.GetDataTable("select * from lealease where lealease_id = " + ToNumericId(in_lealease_id));
            if (tempContractDataTable.Rows.Count > 0)
            {
                contractDataRow = tempContractDataTable.Rows[0];

                timeOfRegulationYear = DateTime.Now.Year;
                timeOfRegulationMonth = DateTime.Now.Month;
                contractId = contractDataRow["lealease_id"].ToString();

                // An empty sch_cpi_repeat keeps the default interval of 1. Any other value must
                // convert to an integer, or the constructor throws.
                if (contractDataRow["sch_cpi_repeat"].ToString().Length > 0)
                {
                    this.regulationInterval = Convert.ToInt32(contractDataRow["sch_cpi_repeat"]);
                }
            }

            // The data set must exist before any regulation runs. CheckApprovedRegulation comes
            // last because it uses contractId and timeOfRegulationYear, which are set above.
            CreateRegDataSet();
            CheckApprovedRegulation();
        }

        public Regulering(DataRow in_rec_lealease, int in_v_year, int in_v_month, RegulationValues previousAmounts)
        {
            // No database read happens here. The caller's row is used as it is, together with the
            // given period, so a forecast can step the same contract through several future
            // months.
            contractDataRow = in_rec_lealease;

            if (contractDataRow["sch_cpi_repeat"].ToString().Length > 0)
            {
                this.regulationInterval = Convert.ToInt32(contractDataRow["sch_cpi_repeat"]);
            }

            this.timeOfRegulationYear = in_v_year;
            this.timeOfRegulationMonth = in_v_month;
            contractId = contractDataRow["lealease_id"].ToString();

            // The same RegulationValues object is kept, not copied. Updates made by
            // RegulateCostRows are visible to the caller, who can hand it to the instance for the
            // next period.
            this.prognosisPrevPeriodAmounts = previousAmounts;
            CreateRegDataSet();
            CheckApprovedRegulation();
        }

        public DataSet RegData
        {
            // Exposes the in-memory tables. After a saving run, RegulateCostRows clears every
            // table, so the forecast tables regcostspro and regcostsadd only hold rows after a
            // forecast run.
            get { return regulationTablesDataSet; }
        }

        /// <summary>
        /// Trims the id, parses it as a long that may have a leading sign, and formats it back in
        /// invariant culture, so " +0042 " becomes "42". A value with other characters throws
        /// FormatException, and a null id throws on Trim.
        /// </summary>
        private static string ToNumericId(string id)
        {
            return long.Parse(id.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Doubles each embedded single quote and wraps the text in single quotes, so it's becomes
        /// 'it''s'. A null value is treated as empty text.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Must be set before RegulateContractCosts is called. Setting it to false turns the whole
        /// run into a forecast.
        /// </summary>
        public bool SaveData
        {
            get { return dataShouldBeSaved; }
            set { dataShouldBeSaved = value; }
        }

        public bool ToBeRegulated
        {
            get { return regulationShouldBePerformed; }
            set { regulationShouldBePerformed = value; }
        }

        /// <summary>
        /// Reports whether the approval row for this contract and regulation year is marked
        /// approved. A caller may overwrite the value.
        /// </summary>
        public bool RegulationApproved
        {
            get { return regulationApproved; }
            set { regulationApproved = value; }
        }

        /// <summary>
        /// Finds the price for one leasepro row under method G and returns false only when the row
        /// is not found (pay_flag zero, sch_method 'N', or no match), leaving all three outputs at
        /// 0. With a found row, each output is the first non-empty value in priority order: month
        /// takes leaseproreg, then proleaadd, then leasepro; year and square price take proleaadd,
        /// then leasepro. An output stays 0 when all its sources are empty.
        /// </summary>
        private bool GjengsLeie(string lealeaseId, string leaseProId, out double costMonth, out double costYear, out double costSquare)
        {
            costMonth = 0;
            costYear = 0;
            costSquare = 0;

            // Nullable values keep an empty column apart from a stored 0, so a 0 in a
            // higher-priority source still beats a value in a lower one.
            double? priceForYear = null;
            double? priceForMonth = null;
            double? priceForSq = null;

            double? priceForYearProAdd = null;
            double? priceForMonthProAdd = null;
            double? priceForSqProAdd = null;

            double? priceForMonthRegulation = null;

            // leaseproreg is left-joined on contract, building and flat, so r_cost_month is empty
            // when no such row exists. Only the first returned row is read.
            DataTable leaseProTable = FDVLib.HelpClasses.GetDataTable("select nvl(lealease.sch_pricelist_flag,0) as sch_pricelist_flag, leasepro.pro_code, leasepro.probld_code, leasepro.proland_code, leasepro.proground_code, leasepro.probldfloor_code, leasepro.probldflat_code, leasepro.probldzone_code, leasepro.probldrom_code, leasepro.leaadd_id, leasepro.area, leasepro.cost_sq, leasepro.cost_month, leasepro.cost_year, " +
                                                                      "leaseproreg.cost_month r_cost_month from leasepro inner join lealease on leasepro.lealease_id = lealease.lealease_id " +
                                                                      "left outer join leaseproreg on leasepro.lealease_id = leaseproreg.lealease_id and leasepro.probld_code = leaseproreg.probld_code and leasepro.probldflat_code = leaseproreg.probldflat_code " +
                                                                      "where " + FDVLib.isyDBC.isyNvl("leasepro.pay_flag", "0") + " <> 0 " +
                                                                      "and " + FDVLib.isyDBC.isyNvl("leasepro.sch_method", "'I'") + " <> 'N' " +
                                                                      "and leasepro.lealease_id = " + lealeaseId + " and leasepro.leasepro_id = " + leaseProId);

            if (leaseProTable.Rows.Count > 0)
            {
                if (leaseProTable.Rows[0]["cost_sq"].ToString().Length > 0) { priceForSq = Convert.ToDouble(leaseProTable.Rows[0]["cost_sq"]); }
                if (leaseProTable.Rows[0]["r_cost_month"].ToString().Length > 0) { priceForMonthRegulation = Convert.ToDouble(leaseProTable.Rows[0]["r_cost_month"]); }
                if (leaseProTable.Rows[0]["cost_month"].ToString().Length > 0) { priceForMonth = Convert.ToDouble(leaseProTable.Rows[0]["cost_month"]); }
                if (leaseProTable.Rows[0]["cost_year"].ToString().Length > 0) { priceForYear = Convert.ToDouble(leaseProTable.Rows[0]["cost_year"]); }

                // The proleaadd price list is consulted only when the contract's
                // sch_pricelist_flag is -1 (null counts as 0) and the row names a leaaddid.
                if (leaseProTable.Rows[0]["sch_pricelist_flag"].ToString() == "-1")
                {
                    string proleaaddWhereString = "";
                    if (leaseProTable.Rows[0]["leaadd_id"].ToString().Length > 0)
                    {
                        // The where clause adds a condition only for each location code that is
                        // filled in, so an empty code matches any value. For example, pro_code A
                        // and probld_code B with the other codes empty gives leaaddid = n and
                        // pro_code = 'A' and probld_code = 'B'.
                        proleaaddWhereString = " where proleaadd.leaadd_id = " + leaseProTable.Rows[0]["leaadd_id"].ToString();

                        if (leaseProTable.Rows[0]["pro_code"].ToString().Length > 0) { proleaaddWhereString += " and proleaadd.pro_code = " + QuoteLiteral(leaseProTable.Rows[0]["pro_code"].ToString()); }
                        if (leaseProTable.Rows[0]["probld_code"].ToString().Length > 0) { proleaaddWhereString += " and proleaadd.probld_code = " + QuoteLiteral(leaseProTable.Rows[0]["probld_code"].ToString()); }
                        if (leaseProTable.Rows[0]["probldfloor_code"].ToString().Length > 0) { proleaaddWhereString += " and proleaadd.probldfloor_code = " + QuoteLiteral(leaseProTable.Rows[0]["probldfloor_code"].ToString()); }
                        if (leaseProTable.Rows[0]["probldflat_code"].ToString().Length > 0) { proleaaddWhereString += " and proleaadd.probldflat_code = " + QuoteLiteral(leaseProTable.Rows[0]["probldflat_code"].ToString()); }
                        if (leaseProTable.Rows[0]["probldrom_code"].ToString().Length > 0) { proleaaddWhereString += " and proleaadd.probldrom_code = " + QuoteLiteral(leaseProTable.Rows[0]["probldrom_code"].ToString()); }
                        if (leaseProTable.Rows[0]["probldzone_code"].ToString().Length > 0) { proleaaddWhereString += " and proleaadd.probldzone_code = " + QuoteLiteral(leaseProTable.Rows[0]["probldzone_code"].ToString()); }
                        if (leaseProTable.Rows[0]["proground_code"].ToString().Length > 0) { proleaaddWhereString += " and proleaadd.proground_code = " + QuoteLiteral(leaseProTable.Rows[0]["proground_code"].ToString()); }
                        if (leaseProTable.Rows[0]["proland_code"].ToString().Length > 0) { proleaaddWhereString += " and proleaadd.proland_code = " + QuoteLiteral(leaseProTable.Rows[0]["proland_code"].ToString()); }

                        DataTable proLeaaddTable = FDVLib.HelpClasses.GetDataTable("select proleaadd.cost_year, proleaadd.cost_sq, proleaadd.cost_unit, proleaadd.cost_month, proleaadd.cost_pct, proleaadd.act_cost_year, proleaadd.budget_year, proleaadd.unit_description from proleaadd " + proleaaddWhereString);
                        // Only the first returned proleaadd row supplies prices. Its cost_unit,
                        // cost_pct and the other selected columns are not read.
                        if (proLeaaddTable.Rows.Count > 0)
                        {
                            if (proLeaaddTable.Rows[0]["cost_sq"].ToString().Length > 0) { priceForSqProAdd = Convert.ToDouble(proLeaaddTable.Rows[0]["cost_sq"]); }
                            if (proLeaaddTable.Rows[0]["cost_month"].ToString().Length > 0) { priceForMonthProAdd = Convert.ToDouble(proLeaaddTable.Rows[0]["cost_month"]); }
                            if (proLeaaddTable.Rows[0]["cost_year"].ToString().Length > 0) { priceForYearProAdd = Convert.ToDouble(proLeaaddTable.Rows[0]["cost_year"]); }
                        }
                    }
                }

                // Example: r_cost_month empty, a proleaadd cost_month of 1200 and a leasepro
                // cost_month of 1000 give costMonth 1200. A leaseproreg value of 1100 would win
                // over both.
                if (priceForMonthRegulation.HasValue)
                {
                    costMonth = priceForMonthRegulation.Value;
                }
                else if (priceForMonthProAdd.HasValue)
                {
                    costMonth = priceForMonthProAdd.Value;
                }
                else if (priceForMonth.HasValue)
                {
                    costMonth = priceForMonth.Value;
                }

                if (priceForYearProAdd.HasValue)
                {
                    costYear = priceForYearProAdd.Value;
                }
                else if (priceForYear.HasValue)
                {
                    costYear = priceForYear.Value;
                }

                if (priceForSqProAdd.HasValue)
                {
                    costSquare = priceForSqProAdd.Value;
                }
                else if (priceForSq.HasValue)
                {
                    costSquare = priceForSq.Value;
                }

                // Returns true even when every price column was empty, so the caller may then
                // regulate against lookup prices of 0.
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Returns the percentage change of the index type between the from period and the to
        /// period, as ((new - old) / old) * 100. For example, old 110 and new 115.5 give 5.0. When
        /// either value is 0, it returns 0 instead of dividing, so a missing index month means no
        /// change.
        /// </summary>
        private double GetIndexPercentageValue(string v_leacpi_type)
        {
            try
            {
                double oldindex;
                double newindex;
                string ssql_oldindex;
                string ssql_newindex;

                ssql_oldindex =
                "select cpi_value from leacpi where leacpi_type = " + QuoteLiteral(v_leacpi_type) + " and cpi_year = " + this.indexYearFrom.ToString() +
                " and cpi_month = " + this.baseIndexMonthFrom.ToString();
                ssql_newindex =
                "select cpi_value from leacpi where leacpi_type = " + QuoteLiteral(v_leacpi_type) + " and cpi_year = " + this.indexYearTo.ToString() +
                " and cpi_month = " + this.baseIndexMonthTo.ToString();

                oldindex = FDVLib.HelpClasses.GetDBDouble(ssql_oldindex);
                newindex = FDVLib.HelpClasses.GetDBDouble(ssql_newindex);
                //Hvis ny indeksmåned ligger i fremtiden, skal beregningen gjøres på bakgrunn av forrige måneds indeksverdi
                if (!dataShouldBeSaved)
                {
                    if (newindex == 0)
                    {
                        // The fallback takes the highest cpi_year of any index type, then the
                        // highest month in that year, and then reads this type's value there. The
                        // result can still be 0 if this type has no value for that month.
                        string newIndexYear = FDVLib.HelpClasses.GetDBInt("select max(cpi_year) from leacpi").ToString();
                        string newIndexMonth = FDVLib.HelpClasses.GetDBInt("select max(cpi_month) from leacpi where cpi_year = " + newIndexYear).ToString();
                        newindex = FDVLib.HelpClasses.GetDBDouble("select cpi_value from leacpi where leacpi_type = " + QuoteLiteral(v_leacpi_type) + " and cpi_year = " + newIndexYear + " and cpi_month = " + newIndexMonth);
                    }
                }

                if (newindex == 0.0 || oldindex == 0.0)
                {
                    return 0.0;
                }
                else
                {
                    return ((newindex - oldindex) / oldindex) * 100.0;
                }
            }
            catch
            {
                // In a saving run a database or conversion failure is raised as an error. In a
                // forecast run it counts as no change (0 %).
                if (dataShouldBeSaved)
                {
                    throw;
                }
                return 0.0;
            }
        }

        /// <summary>
        /// Fills a new leacpipro or leacpiadd row with the row key, the location codes or add-cost
        /// details, and the amounts before regulation. Any table name other than "leasepro" is
        /// handled as leaseadd. The row's period runs from the day after the latest logged
        /// old_to_date for this cost row, or else from rent_start_date, and ends the day before the
        /// regulation month. The from fields stay unset when neither date exists.
        /// </summary>
        public void SetFieldsInRegLogTable(DataRow drnew, DataRow dr, string s_pkfieldname, string tablename, string cpitablename)
        {
            drnew["lealease_id"] = this.contractId;
            drnew[s_pkfieldname] = dr[s_pkfieldname];
            if (tablename == "leasepro")
            {
                drnew["pro_code"] = dr["pro_code"];
                drnew["probld_code"] = dr["probld_code"];
                drnew["proland_code"] = dr["proland_code"];
                drnew["proground_code"] = dr["proground_code"];
                drnew["probldfloor_code"] = dr["probldfloor_code"];
                drnew["probldflat_code"] = dr["probldflat_code"];
                drnew["probldzone_code"] = dr["probldzone_code"];
                drnew["probldrom_code"] = dr["probldrom_code"];
                drnew["old_cost_sq"] = dr["cost_sq"];
            }
            else
            {
                drnew["old_cost_unit"] = dr["cost_unit"];
                drnew["leaadd_id"] = dr["leaadd_id"];
                drnew["add_description"] = dr["description"];
            }
            drnew["old_cost_month"] = dr["cost_month"];
            drnew["old_cost_year"] = dr["cost_year"];

            // Example: a latest logged old_to_date of 2023-03-31 makes the new period start on
            // 2023-04-01.
            DataTable drslastregtodate = FDVLib.HelpClasses.GetDataTable("select max(old_to_date) from " + cpitablename + " where lealease_id = " + this.contractId + " and " + s_pkfieldname + " = " + dr[s_pkfieldname].ToString());
            if (drslastregtodate.Rows.Count > 0 && drslastregtodate.Rows[0][0].ToString().Length > 0)
            {
                DateTime lastregtodate = Convert.ToDateTime(drslastregtodate.Rows[0][0]).AddDays(1);
                drnew["old_from_year"] = lastregtodate.Year;
                drnew["old_from_month"] = lastregtodate.Month;
                drnew["old_from_date"] = lastregtodate;
            }
            else if (contractDataRow["rent_start_date"].ToString().Length > 0)
            {
                DateTime contractStartDate = Convert.ToDateTime(contractDataRow["rent_start_date"]);
                drnew["old_from_year"] = contractStartDate.Year;
                drnew["old_from_month"] = contractStartDate.Month;
                drnew["old_from_date"] = contractStartDate;
            }

            // old_to_month holds the regulation month while old_to_date is the day before it. For
            // regulation year 2024 and month 4, they become 4 and 2024-03-31; January gives the
            // last day of the previous year.
            drnew["old_to_year"] = this.timeOfRegulationYear;
            drnew["old_to_month"] = this.regulationMonthFromContract;
            drnew["old_to_date"] = new DateTime(timeOfRegulationYear, regulationMonthFromContract, 1).AddDays(-1);

            drnew["date_run"] = DateTime.Now;
            drnew["user_run"] = FDVLib.cStartData.JTUser;
        }

        /// <summary>
        /// Copies a cost row's identity and its old and new amounts from the log row into a
        /// forecast row, tagged with the regulation month (fram) and year (fray). Any table name
        /// other than "leasepro" or "leaseadd" leaves the forecast row empty.
        /// </summary>
        public void SetFieldsInPrognosisRegTable(DataRow drnewman, DataRow drnew, DataRow dr, string tablename)
        {
            if (tablename == "leasepro")
            {
                drnewman["pro_code"] = dr["pro_code"];
                drnewman["proland_code"] = dr["proland_code"];
                drnewman["proground_code"] = dr["proground_code"];
                drnewman["probld_code"] = dr["probld_code"];
                drnewman["probldrom_code"] = dr["probldrom_code"];
                drnewman["probldflat_code"] = dr["probldflat_code"];
                drnewman["probldfloor_code"] = dr["probldfloor_code"];
                drnewman["probldzone_code"] = dr["probldzone_code"];

                drnewman["newyearcost"] = drnew["new_cost_year"];
                drnewman["oldyearcost"] = drnew["old_cost_year"];
                drnewman["newmonthcost"] = drnew["new_cost_month"];
                drnewman["oldmonthcost"] = drnew["old_cost_month"];
                drnewman["newsqcost"] = drnew["new_cost_sq"];
                drnewman["oldsqcost"] = drnew["old_cost_sq"];

                drnewman["lealease_id"] = dr["lealease_id"];
                drnewman["leasepro_id"] = dr["leasepro_id"];
                drnewman["fram"] = timeOfRegulationMonth;
                drnewman["fray"] = timeOfRegulationYear;
            }
            else if (tablename == "leaseadd")
            {
                drnewman["leaadd_id"] = dr["leaadd_id"];
                drnewman["description"] = dr["description"];

                drnewman["newyearcost"] = drnew["new_cost_year"];
                drnewman["oldyearcost"] = drnew["old_cost_year"];
                drnewman["newmonthcost"] = drnew["new_cost_month"];
                drnewman["oldmonthcost"] = drnew["old_cost_month"];
                drnewman["newunitcost"] = drnew["new_cost_unit"];
                drnewman["oldunitcost"] = drnew["old_cost_unit"];

                drnewman["lealease_id"] = dr["lealease_id"];
                drnewman["leaseadd_id"] = dr["leaseadd_id"];
                drnewman["fram"] = timeOfRegulationMonth;
                drnewman["fray"] = timeOfRegulationYear;
            }
        }

        /// <summary>
        /// Returns the old_ value of the given field from the first logged regulation of a cost
        /// row, ordered by old_from_year, old_to_year and date_run. It falls back to oldValue when
        /// nothing is logged or the column is empty, and returns 0 for an unknown table name.
        /// </summary>
        private double FindOriginalAmount(string tableName, string fieldName, int key, double oldValue)
        {
            double retVal = 0;
            string tempTableName = "";
            string pkFieldName = "";

            if (tableName == "leasepro")
            {
                tempTableName = "leacpipro";
                pkFieldName = "leasepro_id";
            }
            else if (tableName == "leaseadd")
            {
                tempTableName = "leacpiadd";
                pkFieldName = "leaseadd_id";
            }

            if (tempTableName.Length > 0)
            {
                DataTable foundTable = FDVLib.HelpClasses.GetDataTable("select * from " + tempTableName + " where " + pkFieldName + " = " + key.ToString() + " order by old_from_year, old_to_year, date_run");
                if (foundTable.Rows.Count > 0 && foundTable.Rows[0]["old_" + fieldName].ToString().Length > 0)
                {
                    retVal = Convert.ToDouble(foundTable.Rows[0]["old_" + fieldName]);
                }
                else
                {
                    retVal = oldValue;
                }
            }
            return retVal;
        }

        /// <summary>
        /// With a looked-up price (gjengsLeie), the new amount is that price. Otherwise it is the
        /// old amount raised by cpiPct and rounded to a whole number with Math.Round's default
        /// midpoint-to-even rule, so 100 at 2.5 % gives 102.5 and then 102, while 1000 at 2.5 %
        /// gives 1025. The decrease rule below applies to both paths.
        /// </summary>
        private double CalculateNewAmount(double oldValue, double newValue, double cpiPct, string tableName, string fieldName, int key, bool gjengsLeie)
        {
            double retVal = 0;
            // Both contract flags count as set only when the value is exactly "-1"; an empty
            // column counts as not set.
            bool kanBliNegativ = contractDataRow["neg_regulation_allowed"].ToString() == "-1";
            bool skalRegulertesIkkeSenkes = contractDataRow["regulation_lower_original"].ToString() == "-1";

            if (gjengsLeie)
            {
                retVal = newValue;
            }
            else
            {
                retVal = Math.Round(oldValue + (oldValue * cpiPct / 100.0), 0);
            }

            // Only a decrease is limited here. Unless neg_regulation_allowed is -1, a drop is
            // replaced by the unchanged old value. Otherwise, when regulation_lower_original is
            // -1, the amount may fall but never below the earliest logged amount. With only
            // neg_regulation_allowed set, the decrease stands.
            if (retVal < oldValue)
            {
                if (!kanBliNegativ)
                {
                    retVal = oldValue;
                }
                else if (skalRegulertesIkkeSenkes)
                {
                    // Example: old 1000 at -3 % gives 970. Without neg_regulation_allowed the
                    // result is 1000. With both flags set and an earliest logged amount of 980,
                    // the result is 980; with an earliest amount of 950, 970 stands.
                    double originalValue = FindOriginalAmount(tableName, fieldName, key, oldValue);

                    if (retVal < originalValue)
                    {
                        retVal = originalValue;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Regulates every cost row of the contract in one table. It loads the rows with the
        /// contract defaults, resolves each row's settings, chooses and limits a percentage, logs
        /// old and new amounts, and writes the new amounts into the row. A forecast row is always
        /// added. The period fields and regulationMonthFromContract must already be set by
        /// FindRegulationPeriod. The run ends by saving, or by storing forecast state.
        /// </summary>
        private void RegulateCostRows(string tablename)
        {
            double cpiPct;
            string strselect = "";
            string pk_fieldname = "";
            string tempTableName = "";
            string unitCostFieldName = "";
            bool gjengsLeieRegulated = false;

            if (tablename == "leasepro")
            {
                tempTableName = "leacpipro";
                pk_fieldname = "leasepro_id";
                unitCostFieldName = "cost_sq";

                // leasepro rows take part only when pay_flag is non-zero (null counts as 0). The
                // lealease_ aliases fill the extra columns that CreateRegDataSet added to the
                // in-memory table.
                strselect = "select leasepro.*, "
                          + "lealease.sch_method lealease_sch_method, "
                          + "lealease.leacpi_type lealease_leacpi_type, "
                          + "lealease.sch_cost_pct lealease_sch_cost_pct, "
                          + "lealease.sch_min_pct lealease_sch_min_pct, "
                          + "lealease.sch_max_pct lealease_sch_max_pct, "
                          + "lealease.sch_pct lealease_sch_pct, "
                          + "lealease.next_mrent_date "
                          + "from leasepro, lealease "
                          + "where leasepro.lealease_id = lealease.lealease_id and " + FDVLib.isyDBC.isyNvl("leasepro.pay_flag", "0") + " <> 0 and leasepro.lealease_id = " + contractId;
            }
            else if (tablename == "leaseadd")
            {
                tempTableName = "leacpiadd";
                pk_fieldname = "leaseadd_id";
                unitCostFieldName = "cost_unit";

                // leaseadd rows are skipped when enkeltfaktura is 'E' (null counts as 'F').
                strselect = "select leaseadd.*, "
                          + "lealease.sch_method lealease_sch_method, "
                          + "lealease.leacpi_type lealease_leacpi_type, "
                          + "lealease.sch_cost_pct lealease_sch_cost_pct, "
                          + "lealease.sch_min_pct lealease_sch_min_pct, "
                          + "lealease.sch_max_pct lealease_sch_max_pct, "
                          + "lealease.sch_pct lealease_sch_pct, "
                          + "lealease.next_mrent_date "
                          + "from leaseadd, lealease "
                          + "where " + FDVLib.isyDBC.isyNvl("leaseadd.enkeltfaktura", "'F'") + " <> 'E' "
                          + "and leaseadd.lealease_id = lealease.lealease_id and "
                          + "leaseadd.lealease_id = " + contractId;
            }

            // The query fills the data set table named after the source table, so the loop below
            // reads the same rows that Save later writes back.
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(regulationTablesDataSet, tablename, strselect);
            DataTable regTable = regulationTablesDataSet.Tables[tempTableName];
            DataTable regCostsPro = regulationTablesDataSet.Tables["regcostspro"];
            DataTable regCostsAdd = regulationTablesDataSet.Tables["regcostsadd"];

            foreach (DataRow dr in regulationTablesDataSet.Tables[tablename].Rows)
            {
                //Get regulation parameters from leaseadd or lealease
                double sch_cost_pct = Convert.ToDouble(dr["sch_cost_pct"].ToString().Length > 0 ? dr["sch_cost_pct"] : dr["lealease_sch_cost_pct"].ToString().Length > 0 ? dr["lealease_sch_cost_pct"] : "0");

                object sch_min_pct = dr["sch_min_pct"].ToString().Length > 0 ? dr["sch_min_pct"] : dr["lealease_sch_min_pct"].ToString().Length > 0 ? dr["lealease_sch_min_pct"] : null;
                object sch_max_pct = dr["sch_max_pct"].ToString().Length > 0 ? dr["sch_max_pct"] : dr["lealease_sch_max_pct"].ToString().Length > 0 ? dr["lealease_sch_max_pct"] : null;

                double sch_pct = Convert.ToDouble(dr["sch_pct"].ToString().Length > 0 ? dr["sch_pct"] : dr["lealease_sch_pct"].ToString().Length > 0 ? dr["lealease_sch_pct"] : "100");

                string leacpitype = (dr["leacpi_type"].ToString().Length > 0 ? dr["leacpi_type"].ToString() : dr["lealease_leacpi_type"]).ToString();
                string schmethod = (dr["sch_method"].ToString().Length > 0 ? dr["sch_method"].ToString() : dr["lealease_sch_method"]).ToString();

                double priceForYear = 0, priceForMonth = 0, priceForUnit = 0;
                bool foundGjengsLeie = false;
                // The price lookup applies only to leasepro rows with method G whose
                // next_mrent_date is on or before the first day of the regulation month. A saving
                // run accepts any such date, but a forecast only accepts one in the regulation
                // year. When GjengsLeie finds no row, the row goes through the index path below.
                if (tablename == "leasepro" && schmethod == "G" && dr["next_mrent_date"].ToString().Length > 0)
                {
                    DateTime gjengsleieDato = Convert.ToDateTime(dr["next_mrent_date"]).Date;
                    if (gjengsleieDato <= new DateTime(this.timeOfRegulationYear, this.timeOfRegulationMonth, 1).Date)
                    {
                        bool gjengsLeieOK = false;
                        if (this.SaveData)
                        {
                            gjengsLeieOK = true;
                        }
                        else
                        {
                            if (Convert.ToDateTime(dr["next_mrent_date"]).Date.Year == this.timeOfRegulationYear)
                            {
                                gjengsLeieOK = true;
                            }
                        }
                        
                        if (gjengsLeieOK && GjengsLeie(contractId, dr["leasepro_id"].ToString(), out priceForMonth, out priceForYear, out priceForUnit))
                        {
                            foundGjengsLeie = true;
                        }
                    }
                }

                if (foundGjengsLeie)
                {
                    cpiPct = 0;
                    gjengsLeieRegulated = true;
                }
                else if (schmethod == "P" && sch_cost_pct.ToString().Length > 0 && sch_cost_pct != 0)
                {
                    cpiPct = sch_cost_pct;
                }
                else
                {
                    if ((schmethod == "I" || schmethod == "G") && leacpitype.Length > 0)
                    {
                        cpiPct = this.GetIndexPercentageValue(leacpitype);
                    }
                    else
                    {
                        cpiPct = 0;
                    }
                }
                // The percentage is scaled by sch_pct and then limited. For example, a 4 % index
                // change with sch_pct 75 gives 3 %, a minimum of 3.5 raises it to 3.5, and a
                // maximum of 2 lowers it to 2. The maximum is checked last, so it wins when the
                // minimum is larger.
                cpiPct = cpiPct * (sch_pct / 100.0);

                if (sch_min_pct != null && sch_min_pct.ToString().Length > 0 && cpiPct < Convert.ToDouble(sch_min_pct))
                {
                    cpiPct = Convert.ToDouble(sch_min_pct);
                }
                if (sch_max_pct != null && sch_max_pct.ToString().Length > 0 && cpiPct > Convert.ToDouble(sch_max_pct))
                {
                    cpiPct = Convert.ToDouble(sch_max_pct);
                }

                // The log row is filled before the amounts are calculated, so it records the
                // amounts as they stood before this regulation.
                DataRow drnew = regTable.NewRow();
                SetFieldsInRegLogTable(drnew, dr, pk_fieldname, tablename, tempTableName);

                drnew["sch_method"] = schmethod;
                drnew["sch_pct"] = sch_pct;
                if (schmethod == "I" || schmethod == "G")
                {
                    drnew["leacpi_type"] = leacpitype;
                    if (!foundGjengsLeie)
                    {
                        drnew["cpi_year_from"] = this.indexYearFrom;
                        drnew["cpi_month_from"] = this.baseIndexMonthFrom;
                        drnew["cpi_year_to"] = this.indexYearTo;
                        drnew["cpi_month_to"] = this.baseIndexMonthTo;
                    }
                }
                if (!foundGjengsLeie)
                {
                    drnew["cpi_pct_used"] = cpiPct;
                }

                // This id is the key for the forecast dictionaries and for FindOriginalAmount's
                // log lookup.
                int pkFieldCompareValue = 0;
                if (tablename == "leasepro")
                {
                    pkFieldCompareValue = Convert.ToInt32(dr["leasepro_id"]);
                }
                else if (tablename == "leaseadd")
                {
                    pkFieldCompareValue = Convert.ToInt32(dr["leaseadd_id"]);
                }

                // Each of the three amounts follows the same pattern. An empty column gives a null
                // new value. Otherwise the old value comes from forecast state or the row, and
                // CalculateNewAmount produces the new one. The unit column is cost_sq for leasepro
                // and cost_unit for leaseadd.
                if (dr[unitCostFieldName].ToString().Length > 0)
                {
                    double oldUnitCost = 0;
                    double unitCostGjengsLeie = 0;
                    oldUnitCost = this.GetOldValueForUnitCost(tablename, unitCostFieldName, dr, pkFieldCompareValue, oldUnitCost);

                    if (foundGjengsLeie)
                    {
                        // A looked-up price is rounded to a whole number. If the lookup had no
                        // price, this stays 0, and the decrease rule keeps the old amount unless
                        // negative regulation is allowed.
                        unitCostGjengsLeie = Math.Round(priceForUnit);
                    }

                    drnew["new_" + unitCostFieldName] = CalculateNewAmount(oldUnitCost, unitCostGjengsLeie, cpiPct, tablename, unitCostFieldName, pkFieldCompareValue, foundGjengsLeie);
                    regulationShouldBePerformed = true;
                }
                else
                {
                    drnew["new_" + unitCostFieldName] = DBNull.Value;
                }

                if (dr["cost_month"].ToString().Length > 0)
                {
                    double oldMonthCost = 0;
                    double monthCostGjengsLeie = 0;
                    oldMonthCost = this.GetOldValueForMonthCost(tablename, dr, pkFieldCompareValue, oldMonthCost);

                    if (foundGjengsLeie)
                    {
                        monthCostGjengsLeie = Math.Round(priceForMonth);
                    }

                    drnew["new_cost_month"] = CalculateNewAmount(oldMonthCost, monthCostGjengsLeie, cpiPct, tablename, "cost_month", pkFieldCompareValue, foundGjengsLeie);
                    regulationShouldBePerformed = true;
                }
                else
                {
                    drnew["new_cost_month"] = DBNull.Value;
                }

                if (dr["cost_year"].ToString().Length > 0)
                {
                    double oldYearCost = 0;
                    double yearCostGjengsLeie = 0;
                    oldYearCost = this.GetOldValueForYearCost(tablename, dr, pkFieldCompareValue, oldYearCost);

                    if (foundGjengsLeie)
                    {
                        yearCostGjengsLeie = Math.Round(priceForYear);
                    }

                    drnew["new_cost_year"] = CalculateNewAmount(oldYearCost, yearCostGjengsLeie, cpiPct, tablename, "cost_year", pkFieldCompareValue, foundGjengsLeie);
                    regulationShouldBePerformed = true;
                }
                else
                {
                    drnew["new_cost_year"] = DBNull.Value;
                }

                // Rows whose date_to lies in a calendar year before today's get no log row and
                // keep their amounts, but still get a forecast row. A date_to that cannot be
                // converted keeps the row. The year compared is today's year, not the regulation
                // year.
                bool addRow = true;
                if (dr["date_to"].ToString().Length > 0)
                {
                    try
                    {
                        DateTime dateTo = Convert.ToDateTime(dr["date_to"]);
                        int dateYear = dateTo.Year;
                        if (dateYear < DateTime.Now.Year) addRow = false;
                    }
                    catch
                    {
                        addRow = true;
                    }
                }

                if (addRow)
                {
                    regTable.Rows.Add(drnew);
                    // Writing the new amounts back into the loaded row lets Save's UpdateTable
                    // send them to the database. In a forecast, the row only changes in memory.
                    dr[unitCostFieldName] = drnew["new_" + unitCostFieldName];
                    dr["cost_month"] = drnew["new_cost_month"];
                    dr["cost_year"] = drnew["new_cost_year"];
                    dr.EndEdit();
                }
                
                if (tablename == "leasepro")
                {
                    DataRow drnewman = regCostsPro.NewRow();
                    SetFieldsInPrognosisRegTable(drnewman, drnew, dr, tablename);
                    regCostsPro.Rows.Add(drnewman);
                }
                else if (tablename == "leaseadd")
                {
                    DataRow drnewman = regCostsAdd.NewRow();
                    SetFieldsInPrognosisRegTable(drnewman, drnew, dr, tablename);
                    regCostsAdd.Rows.Add(drnewman);
                }
            }

            if (this.dataShouldBeSaved)
            {
                // Clear empties every table of the data set, including the forecast tables, so a
                // following call for leaseadd starts with no leftover rows.
                this.Save(tablename, tempTableName, gjengsLeieRegulated);
                regulationTablesDataSet.Clear();
                regulationTablesDataSet.AcceptChanges();
            }
            else
            {
                // regDate is the day before the regulation month in the regulation year, for
                // example 2025-03-31 for year 2025 and month 4. It replaces the stored date when
                // none is stored, or when it differs and the regulation month itself is being
                // forecast. The index period is stored every time, for FindRegulationPeriod in the
                // next period.
                DateTime regDate = new DateTime(timeOfRegulationYear, regulationMonthFromContract, 1).AddDays(-1);
                if (prognosisPrevPeriodAmounts.LastProgRegulationDate == null || (prognosisPrevPeriodAmounts.LastProgRegulationDate.Value.Date != regDate.Date && this.timeOfRegulationMonth == regulationMonthFromContract))
                {
                    prognosisPrevPeriodAmounts.LastProgRegulationDate = regDate;
                }
                prognosisPrevPeriodAmounts.LastProgIndexMonthTo = this.baseIndexMonthTo;
                prognosisPrevPeriodAmounts.LastProgIndexYearTo = this.indexYearTo;
            }
        }

        /// <summary>
        /// Returns the old yearly amount. Without forecast state, it is the row's cost_year. With
        /// state, the CurrentInLoop value for the key comes first. After that comes the Year1 value
        /// when regulating next year, or two years ahead before the regulation month; Year2 is used
        /// two years ahead from the regulation month on. For a key present in Year1 but outside
        /// those years, the oldValue argument (0 from the caller) is returned.
        /// </summary>
        private double GetOldValueForYearCost(string tablename, DataRow dr, int key, double oldValue)
        {
            if (prognosisPrevPeriodAmounts != null)
            {
                if (tablename == "leasepro" && prognosisPrevPeriodAmounts.ProCostYearCUrrentInLoop.ContainsKey(Convert.ToInt32(dr["leasepro_id"])))
                {
                    oldValue = prognosisPrevPeriodAmounts.ProCostYearCUrrentInLoop[key].Value;
                }
                else if (tablename == "leasepro" && prognosisPrevPeriodAmounts.ProCostYear1.ContainsKey(Convert.ToInt32(dr["leasepro_id"])))
                {
                    // Example: with today in 2024 and regulation month 4, regulating 2025 or
                    // 2026-03 uses Year1, and 2026-04 or later in 2026 uses Year2.
                    if (((this.timeOfRegulationYear == DateTime.Today.Year + 1) ||
                        (this.timeOfRegulationYear == DateTime.Today.Year + 2 && this.timeOfRegulationMonth < this.regulationMonthFromContract)))
                    {
                        oldValue = prognosisPrevPeriodAmounts.ProCostYear1[key].Value;
                    }
                    else if ((this.timeOfRegulationYear == DateTime.Today.Year + 2 && this.timeOfRegulationMonth >= this.regulationMonthFromContract))
                    {
                        oldValue = prognosisPrevPeriodAmounts.ProCostYear2[key].Value;
                    }   
                }
                else if (tablename == "leaseadd" && prognosisPrevPeriodAmounts.AddCostYearCurrentInLoop.ContainsKey(Convert.ToInt32(dr["leaseadd_id"])))
                {
                    oldValue = prognosisPrevPeriodAmounts.AddCostYearCurrentInLoop[key].Value;
                }
                else if (tablename == "leaseadd" && prognosisPrevPeriodAmounts.AddCostYear1.ContainsKey(Convert.ToInt32(dr["leaseadd_id"])))
                {
                    if (((this.timeOfRegulationYear == DateTime.Today.Year + 1) ||
                        (this.timeOfRegulationYear == DateTime.Today.Year + 2 && this.timeOfRegulationMonth < this.regulationMonthFromContract)))
                    {
                        oldValue = prognosisPrevPeriodAmounts.AddCostYear1[key].Value;
                    }
                    else if ((this.timeOfRegulationYear == DateTime.Today.Year + 2 && this.timeOfRegulationMonth >= this.regulationMonthFromContract))
                    {
                        oldValue = prognosisPrevPeriodAmounts.AddCostYear2[key].Value;
                    }
                }
                else
                {
                    oldValue = Convert.ToDouble(dr["cost_year"]);
                }
            }
            else
            {
                oldValue = Convert.ToDouble(dr["cost_year"]);
            }
            
            return oldValue;
        }

        /// <summary>
        /// Chooses the old monthly amount by the same rules as GetOldValueForYearCost, using the
        /// month dictionaries and cost_month.
        /// </summary>
        private double GetOldValueForMonthCost(string tablename, DataRow dr, int key, double oldValue)
        {
            if (prognosisPrevPeriodAmounts != null)
            {
                if (tablename == "leasepro" && prognosisPrevPeriodAmounts.ProCostMonthCurrentInLoop.ContainsKey(Convert.ToInt32(dr["leasepro_id"])))
                {
                    oldValue = prognosisPrevPeriodAmounts.ProCostMonthCurrentInLoop[key].Value;
                }
                else if (tablename == "leasepro" && prognosisPrevPeriodAmounts.ProCostMonth1.ContainsKey(Convert.ToInt32(dr["leasepro_id"])))
                {
                    if (((this.timeOfRegulationYear == DateTime.Today.Year + 1) ||
                        (this.timeOfRegulationYear == DateTime.Today.Year + 2 && this.timeOfRegulationMonth < this.regulationMonthFromContract)))
                    {
                        oldValue = prognosisPrevPeriodAmounts.ProCostMonth1[key].Value;
                    }
                    else if ((this.timeOfRegulationYear == DateTime.Today.Year + 2 && this.timeOfRegulationMonth >= this.regulationMonthFromContract))
                    {
                        oldValue = prognosisPrevPeriodAmounts.ProCostMonth2[key].Value;
                    }
                }
                else if (tablename == "leaseadd" && prognosisPrevPeriodAmounts.AddCostMonthCurrentInLoop.ContainsKey(Convert.ToInt32(dr["leaseadd_id"])))
                {
                    oldValue = prognosisPrevPeriodAmounts.AddCostMonthCurrentInLoop[key].Value;
                }
                else if (tablename == "leaseadd" && prognosisPrevPeriodAmounts.AddCostMonth1.ContainsKey(Convert.ToInt32(dr["leaseadd_id"])))
                {
                    if (((this.timeOfRegulationYear == DateTime.Today.Year + 1) ||
                        (this.timeOfRegulationYear == DateTime.Today.Year + 2 && this.timeOfRegulationMonth < this.regulationMonthFromContract)))
                    {
                        oldValue = prognosisPrevPeriodAmounts.AddCostMonth1[key].Value;
                    }
                    else if ((this.timeOfRegulationYear == DateTime.Today.Year + 2 && this.timeOfRegulationMonth >= this.regulationMonthFromContract))
                    {
                        oldValue = prognosisPrevPeriodAmounts.AddCostMonth2[key].Value;
                    }
                }
                else
                {
                    oldValue = Convert.ToDouble(dr["cost_month"]);
                }
            }
            else
            {
                oldValue = Convert.ToDouble(dr["cost_month"]);
            }
            
            return oldValue;
        }

        /// <summary>
        /// Chooses the old unit amount by the same rules as GetOldValueForYearCost, using the
        /// square-price dictionaries for leasepro and the unit dictionaries for leaseadd. The
        /// fallback column name is passed in.
        /// </summary>
        private double GetOldValueForUnitCost(string tablename, string s_unitcostfieldname, DataRow dr, int key, double oldValue)
        {
            if (prognosisPrevPeriodAmounts != null)
            {
                if (tablename == "leasepro" && prognosisPrevPeriodAmounts.ProCostSqCurrentInLoop.ContainsKey(Convert.ToInt32(dr["leasepro_id"])))
                {
                    oldValue = prognosisPrevPeriodAmounts.ProCostSqCurrentInLoop[key].Value;
                }
                else if (tablename == "leasepro" && prognosisPrevPeriodAmounts.ProCostSq1.ContainsKey(Convert.ToInt32(dr["leasepro_id"])))
                {
                    if (((this.timeOfRegulationYear == DateTime.Today.Year + 1) ||
                        (this.timeOfRegulationYear == DateTime.Today.Year + 2 && this.timeOfRegulationMonth < this.regulationMonthFromContract)))
                    {
                        oldValue = prognosisPrevPeriodAmounts.ProCostSq1[key].Value;
                    }
                    else if ((this.timeOfRegulationYear == DateTime.Today.Year + 2 && this.timeOfRegulationMonth >= this.regulationMonthFromContract))
                    {
                        oldValue = prognosisPrevPeriodAmounts.ProCostSq2[key].Value;
                    }
                }
                else if (tablename == "leaseadd" && prognosisPrevPeriodAmounts.AddCostUnitCurrentInLoop.ContainsKey(Convert.ToInt32(dr["leaseadd_id"])))
                {
                    oldValue = prognosisPrevPeriodAmounts.AddCostUnitCurrentInLoop[key].Value;
                }
                else if (tablename == "leaseadd" && prognosisPrevPeriodAmounts.AddCostUnit1.ContainsKey(Convert.ToInt32(dr["leaseadd_id"])))
                {
                    if (((this.timeOfRegulationYear == DateTime.Today.Year + 1) ||
                        (this.timeOfRegulationYear == DateTime.Today.Year + 2 && this.timeOfRegulationMonth < this.regulationMonthFromContract)))
                    {
                        oldValue = prognosisPrevPeriodAmounts.AddCostUnit1[key].Value;
                    }
                    else if ((this.timeOfRegulationYear == DateTime.Today.Year + 2 && this.timeOfRegulationMonth >= this.regulationMonthFromContract))
                    {
                        oldValue = prognosisPrevPeriodAmounts.AddCostUnit2[key].Value;
                    }
                }
                else
                {
                    oldValue = Convert.ToDouble(dr[s_unitcostfieldname]);
                }
            }
            else
            {
                oldValue = Convert.ToDouble(dr[s_unitcostfieldname]);
            }
            
            return oldValue;
        }

        /// <summary>
        /// Writes one regulated table. Changes are logged to its _log table first. The cost rows
        /// are then updated without the lealease_ alias columns and next_mrent_date, which exist
        /// only in memory, and the log rows are inserted into the leacpi table. This method does
        /// not check SaveData itself.
        /// </summary>
        public void Save(string tablename, string cpitablename, bool gjengsleieRegulert)
        {
            Hashtable logtables = new Hashtable();
            logtables.Add(tablename, tablename + "_log");
            FDVLib.HelpClasses.LogChanges(ref regulationTablesDataSet, logtables);

            List<string> excludeFromUpdatelist = new List<string>(new string[]{"lealease_sch_method",
                                                                               "lealease_leacpi_type",
                                                                               "lealease_sch_cost_pct",
                                                                               "lealease_sch_min_pct",
                                                                               "lealease_sch_max_pct",
                                                                               "lealease_sch_pct",
                                                                               "next_mrent_date"});
            FDVLib.HelpClasses.UpdateTable(regulationTablesDataSet, tablename, tablename, (List<string>)null, excludeFromUpdatelist);
            FDVLib.HelpClasses.InsertIntoTable(regulationTablesDataSet, cpitablename);

            if (gjengsleieRegulert)
            {
                //Måtte legge inn måten å oppdatere dette feltet på, siden gjengsleieobjektene ikke er i en egen hierarkisk struktur med lealease som mor. Derfor trengs ikke det vanlige update-kallet.
                if (contractDataRow["next_mrent_date"].ToString().Length > 0 && contractDataRow["sch_mrent_repeat"].ToString().Length > 0)
                {
                    // next_mrent_date advances by sch_mrent_repeat years from the date held in the
                    // loaded contract row. For example, 2024-05-01 with a repeat of 3 becomes
                    // 2027-05-01. The contract's leaseproreg rows then lose their monthly price
                    // and are marked deleted, so the next lookup falls back to the price list or
                    // leasepro.
                    int years = Convert.ToInt32(contractDataRow["sch_mrent_repeat"]);
                    DateTime nextMrentDate = Convert.ToDateTime(contractDataRow["next_mrent_date"]);
                    string sql = "update lealease set next_mrent_date = ? where lealease_id = " + contractDataRow["lealease_id"].ToString();
                    ActiveDatabase.DatabaseHandler.NewUpdateCommand(sql);
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "next_mrent_date", "date", 70, nextMrentDate.AddYears(years));
                    
                    int rowCounter = -1;
                    ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref rowCounter);

                    FDVLib.HelpClasses.RunUpdateCommand("update leaseproreg set cost_month = null, date_modified = sysdate, user_modified = user, osuser_modified = " + QuoteLiteral(FDVLib.cStartData.JTOSUser) + ", date_deleted = sysdate, user_deleted = user, osuser_deleted = " + QuoteLiteral(FDVLib.cStartData.JTOSUser) + " where lealease_id = " + contractDataRow["lealease_id"].ToString());
                }
            }
        }

        /// <summary>
        /// Saves both tables, then the contract dates and the approval flag. The price-lookup
        /// update of next_mrent_date is not done here, because false is passed for both tables.
        /// </summary>
        public void Save()
        {
            Save("leasepro", "leacpipro", false);
            Save("leaseadd", "leacpiadd", false);
            SaveContractFields();
            UpdateApprovedRegulationItem();
        }

        /// <summary>
        /// Stores the first day of the regulation month as siste_regulering and the same month one
        /// interval later as neste_regulering. For example, year 2024, month 4 and interval 3 give
        /// 2024-04-01 and 2027-04-01. Does nothing in a forecast run.
        /// </summary>
        public void SaveContractFields()
        {
            if (this.dataShouldBeSaved)
            {
                //Hvis reguleringsintervallet ikke er fastsatt, settes dette til ett år.
                int interval = 1;
                if (contractDataRow["sch_cpi_repeat"].ToString().Length > 0)
                {
                    interval = Convert.ToInt32(contractDataRow["sch_cpi_repeat"]);
                }

                string ssql =
                 "update lealease set siste_regulering = ?, neste_regulering = ? where lealease_id = " + contractDataRow["lealease_id"].ToString();
                ActiveDatabase.DatabaseHandler.NewUpdateCommand(ssql);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "siste_regulering", "date", 70, new DateTime(timeOfRegulationYear, regulationMonthFromContract, 1));
                ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "neste_regulering", "date", 70, new DateTime(timeOfRegulationYear + interval, regulationMonthFromContract, 1));

                int rowCounter = -1;
                ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref rowCounter);
            }
        }

        /// <summary>
        /// Returns "OK" or a user message, and never throws. As a side effect it loads
        /// regulationMonthFromContract, which later steps depend on. It fails when there is no
        /// start date, when the next regulation date lies after the first day of the regulation
        /// month, or when sch_date_to's month has been reached.
        /// </summary>
        public string CheckRegulationStartValid()
        {
            string retVal = "OK";
            try
            {
                if (this.contractDataRow["sch_cpi_month"].ToString().Length > 0)
                {
                    regulationMonthFromContract = Convert.ToInt32(this.contractDataRow["sch_cpi_month"]);
                }

                DateTime nextRegDate = DateTime.Now;
                //Neste dato for regulering finnes ved å hente fra monnit sch_date_from
                if (this.contractDataRow["sch_date_from"].ToString().Length > 0)
                {
                    nextRegDate = Convert.ToDateTime(this.contractDataRow["sch_date_from"]);
                    if (nextRegDate.Day > 1) nextRegDate = new DateTime(nextRegDate.Year, nextRegDate.Month, 1);
                }
                else if (this.contractDataRow["rent_start_date"].ToString().Length > 0)
                {
                    //Hvis monn ikke har den, så tas reguleringstidsintervallet med til første revisjonsdato
                    DateTime startDate = Convert.ToDateTime(this.contractDataRow["rent_start_date"]);
                    // Without sch_date_from, the first regulation is one interval after the first
                    // of the rent start month, with 0 treated as 1. If that falls after the
                    // contract's regulation month, it moves to that month of the next year.
                    nextRegDate = new DateTime(startDate.Year, startDate.Month, 1).AddYears((regulationInterval == 0 ? 1 : regulationInterval));

                    // Example: rent start 2021-08-15, interval 1 and regulation month 4 give
                    // 2022-08-01. Since 8 is after 4, this becomes 2023-04-01, so regulating April
                    // 2023 passes and March 2023 does not.
                    if (nextRegDate.Month > this.regulationMonthFromContract)
                    {
                        nextRegDate = new DateTime(nextRegDate.Year + 1, regulationMonthFromContract, 1);
                    }
                }
                else
                {
                    throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("NEXTREGDATESTARTMISSING"));
                }

                if (nextRegDate.Date > new DateTime(this.timeOfRegulationYear, this.timeOfRegulationMonth, 1).Date)
                {
                    throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("NEXTREGDATEFUTURE"));
                }

                if (this.contractDataRow["sch_date_to"].ToString().Length > 0)
                {
                    DateTime dateTo = Convert.ToDateTime(this.contractDataRow["sch_date_to"]);
                    dateTo = new DateTime(dateTo.Year, dateTo.Month, 1);

                    // Example: sch_date_to 2024-06-20 becomes 2024-06-01, so regulating June 2024
                    // or later returns the finished message.
                    if (dateTo.Date <= new DateTime(this.timeOfRegulationYear, this.timeOfRegulationMonth, 1).Date)
                    {
                        throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("REGFINISHED"));
                    }
                }
            }
            catch (DatabaseException dbExp)
            {
                retVal = dbExp.DatabaseMessage;
            }
            catch (Exception exp)
            {
                retVal = exp.Message;
            }

            return retVal;
        }

        /// <summary>
        /// Returns "OK" or a user message, and sets the index period fields and
        /// lastRegulationToDate. The starting point is taken from the newest leacpipro log row by
        /// date_run, else the newest leacpiadd row, else forecast state, else the contract dates.
        /// The period is then derived from the base month and the interval. A period already
        /// covered, or one not yet due, returns a message.
        /// </summary>
        public string FindRegulationPeriod()
        {
            string retVal = "OK";
            try
            {
                bool useBaseDate = false;

                lastRegulationToDate = new DateTime(1900, 1, 1);
                DataTable prorecordset = null;

                //Choosing regulation values
                string projectionSql =
                    "select leacpipro.old_to_date, leacpipro.cpi_year_to, leacpipro.cpi_month_to " +
                    "from leacpipro " +
                    "where leacpipro.lealease_id = " + contractId +
                    " order by leacpipro.date_run desc";
                prorecordset = new DataTable();
                ActiveDatabase.DatabaseHandler.GetDataTable(prorecordset, projectionSql);
                
                if (prorecordset == null || prorecordset.Rows.Count == 0)
                {
                    string projectionSql2 =
                    "select leacpiadd.old_to_date, leacpiadd.cpi_year_to, leacpiadd.cpi_month_to " +
                    "from leacpiadd " +
                    "where leacpiadd.lealease_id = " + contractId +
                    " order by leacpiadd.date_run desc";
                    prorecordset = new DataTable();
                    ActiveDatabase.DatabaseHandler.GetDataTable(prorecordset, projectionSql2);
                }

                if (contractDataRow["sch_base_month"].ToString().Length > 0)
                {
                    baseRegulationMonth = Convert.ToInt32(contractDataRow["sch_base_month"]);
                }

                if (contractDataRow["sch_cpi_month"].ToString().Length > 0)
                {
                    regulationMonthFromContract = Convert.ToInt32(contractDataRow["sch_cpi_month"]);
                }

                if (prorecordset != null && prorecordset.Rows.Count > 0)
                {
                    if (prorecordset.Rows[0]["old_to_date"].ToString().Length > 0)
                    {
                        DateTime lastToDate = Convert.ToDateTime(prorecordset.Rows[0]["old_to_date"]);
                        lastRegulationToDate = lastToDate;
                        // Example: a last old_to_date of 2023-03-31 gives 2023-04-01. With
                        // interval 1 that is 2024, so regulating 2023 returns the
                        // already-regulated message and 2024 passes. The new period starts at the
                        // index period the last regulation ended with.
                        if (lastToDate.AddDays(1).Year + regulationInterval > timeOfRegulationYear)
                        {
                            throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("ALREADYREG", lastToDate.Year.ToString()));
                        }

                        indexYearFrom = prorecordset.Rows[0]["cpi_year_to"].ToString().Length > 0 ? Convert.ToInt32(prorecordset.Rows[0]["cpi_year_to"]) : 0;
                        baseIndexMonthFrom = prorecordset.Rows[0]["cpi_month_to"].ToString().Length > 0 ? Convert.ToInt32(prorecordset.Rows[0]["cpi_month_to"]) : 0;
                    }
                }
                else
                {
                    if (!dataShouldBeSaved && prognosisPrevPeriodAmounts.LastProgRegulationDate != null)
                    {
                        DateTime lastToDate = prognosisPrevPeriodAmounts.LastProgRegulationDate.Value;
                        lastRegulationToDate = lastToDate;
                        // The same check runs against the date a previous forecast period stored,
                        // so a forecast does not regulate twice within one interval.
                        if (lastToDate.AddDays(1).Year + regulationInterval > timeOfRegulationYear)
                        {
                            throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("ALREADYREG", lastToDate.Year.ToString()));
                        }

                        indexYearFrom = prognosisPrevPeriodAmounts.LastProgIndexYearTo;
                        baseIndexMonthFrom = prognosisPrevPeriodAmounts.LastProgIndexMonthTo;
                    }
                    else
                    {
                        // A first regulation derives its start from rent_start_date, moved forward
                        // to sch_date_from (first of month) when that is later. Without
                        // sch_date_from it uses the regulation month itself.
                        DateTime contractStartDate = this.contractDataRow["rent_start_date"].ToString().Length > 0 ? Convert.ToDateTime(this.contractDataRow["rent_start_date"]) : DateTime.MinValue;
                        if (this.contractDataRow["sch_date_from"].ToString().Length > 0)
                        {
                            DateTime nextRegDate = Convert.ToDateTime(this.contractDataRow["sch_date_from"]);
                            if (nextRegDate.Day > 1) nextRegDate = new DateTime(nextRegDate.Year, nextRegDate.Month, 1);

                            if (nextRegDate.Date > contractStartDate.Date)
                            {
                                contractStartDate = nextRegDate;
                            }
                        }
                        else
                        {
                            contractStartDate = new DateTime(timeOfRegulationYear, regulationMonthFromContract, 1);
                        }

                        lastRegulationToDate = contractStartDate;
                        // Example: a resolved start of 2022-04-01 with interval 1 gives a
                        // from-year of 2021, and a base month of 12 that is not before a
                        // regulation month of 4 moves it to 2020 with from-month 12.
                        indexYearFrom = contractStartDate.Year - (regulationInterval == 0 ? 1 : regulationInterval);

                        if (baseRegulationMonth >= timeOfRegulationMonth)
                        {
                            indexYearFrom--;
                        }

                        baseIndexMonthFrom = baseRegulationMonth;

                        // sch_base_date is optional in the contract row. When it converts to a
                        // date, it fixes the from period directly and sets useBaseDate, which
                        // stops the later from-year realignments. It is read only for a first
                        // regulation.
                        if (contractDataRow.Table.Columns.Contains("sch_base_date") && contractDataRow["sch_base_date"].ToString().Length > 0)
                        {
                            object regDate = null;
                            try
                            {
                                regDate = Convert.ToDateTime(contractDataRow["sch_base_date"]);
                            }
                            catch
                            {
                                regDate = null;
                            }

                            if (regDate != null)
                            {
                                useBaseDate = true;
                                DateTime baseDate = Convert.ToDateTime(regDate);
                                indexYearFrom = baseDate.Year;
                                baseIndexMonthFrom = baseDate.Month;
                            }
                        }
                    }
                }

                if (this.contractDataRow["sch_method"].ToString() == "I" || this.contractDataRow["sch_method"].ToString() == "G")
                {
                    // Example continuing a first regulation (from 2020, interval 1, base month 12,
                    // regulating April 2023): the to-year 2021 is raised to 2023, then moved back
                    // to 2022 because 12 is not before 4, and the from-year is realigned to 2021.
                    // The result compares December 2021 with December 2022.
                    indexYearTo = indexYearFrom + (regulationInterval == 0 ? 1 : regulationInterval);

                    if (indexYearTo < timeOfRegulationYear)
                    {
                        indexYearTo = timeOfRegulationYear;
                    }

                    baseIndexMonthTo = baseRegulationMonth;

                    if (!prognosCalculation)
                    {
                        if (baseIndexMonthTo >= timeOfRegulationMonth)
                        {
                            indexYearTo -= 1;
                        }

                        if (!useBaseDate)
                        {
                            if (indexYearTo - indexYearFrom != (regulationInterval == 0 ? 1 : regulationInterval))
                            {
                                indexYearFrom = indexYearTo - (regulationInterval == 0 ? 1 : regulationInterval);
                            }
                        }
                    }

                    // A to-year after the regulation year means the index period has not ended
                    // yet, so the regulation is not due.
                    if (indexYearTo > timeOfRegulationYear)
                    {
                        throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("NEXTREGDATEFUTURE"));
                    }
                }
                else
                {
                    if (timeOfRegulationYear < lastRegulationToDate.Year || timeOfRegulationMonth < regulationMonthFromContract)
                    {
                        throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("NEXTREGDATEFUTURE"));
                    }
                }

                if (!useBaseDate)
                {
                    // With an interval of 1 (or 0), the index span is limited to one year, so from
                    // 2020 to 2022 becomes 2021 to 2022.
                    if ((regulationInterval == 0 ? 1 : regulationInterval) < 2 && indexYearTo - indexYearFrom > 1)
                    {
                        indexYearFrom = indexYearTo - 1;
                    }
                }
            }
            catch (DatabaseException dbExp)
            {
                retVal = dbExp.DatabaseMessage;
            }
            catch (Exception exp)
            {
                retVal = exp.Message;
            }

            return retVal;
        }

        /// <summary>
        /// Returns "OK" or the first message met, and catches every exception. The start check and
        /// the period lookup must both succeed before any row is regulated. In a saving run the
        /// leasepro pass is already saved before the leaseadd pass starts, so a later failure
        /// leaves it in place.
        /// </summary>
        public string RegulateContractCosts()
        {
            string retVal = "OK";
            try
            {
                retVal = this.CheckRegulationStartValid();

                if (retVal != "OK")
                {
                    throw new DatabaseException(retVal);
                }

                prognosCalculation = false;
                retVal = FindRegulationPeriod();

                if (retVal != "OK")
                {
                    throw new DatabaseException(retVal);
                }

                int approved = 0;
                // When either log table already has a row for this contract ending at the computed
                // index year, nothing is regulated and the result stays "OK".
                approved = FDVLib.HelpClasses.GetDBInt("select count(*) from leacpipro where lealease_id = " + contractId + " and cpi_year_to = " + this.indexYearTo.ToString());
                if (approved == 0)
                {
                    approved = FDVLib.HelpClasses.GetDBInt("select count(*) from leacpiadd where lealease_id = " + contractId + " and cpi_year_to = " + this.indexYearTo.ToString());
                }

                if (approved == 0)
                {
                    this.RegulateCostRows("leasepro");
                    // leaseadd rows are regulated only when sch_master is -1 or the
                    // UseIndividualRegulationForAddCosts parameter is on. SaveContractFields and
                    // UpdateApprovedRegulationItem check SaveData themselves.
                    if (contractDataRow["sch_master"].ToString() == "-1" || FDVLib.cStartData.GetJTParameterBool("UseIndividualRegulationForAddCosts"))
                    {
                        this.RegulateCostRows("leaseadd");
                    }
                    this.SaveContractFields();
                    this.UpdateApprovedRegulationItem();
                }
            }
            catch (DatabaseException dbExp)
            {
                retVal = dbExp.DatabaseMessage;
            }
            catch (Exception exp)
            {
                retVal = exp.Message;
            }

            return retVal;
        }

        public string RegulateContractCosts(DataRow dr)
        {
            // Only the contract row, interval and id are replaced. The regulation period, forecast
            // state, approval flag and index fields from earlier calls stay as they are.
            contractDataRow = dr;
            if (contractDataRow["sch_cpi_repeat"].ToString().Length > 0)
            {
                this.regulationInterval = Convert.ToInt32(contractDataRow["sch_cpi_repeat"]);
            }

            contractId = contractDataRow["lealease_id"].ToString();

            return this.RegulateContractCosts();
        }

        /// <summary>
        /// Lager en DataSet som skal benyttes av regulerings koden. Her finnes alle tabellene  lealease, leasepro, leasepro_log, leaseadd, leaseadd_log
        /// leacpipro, leacpiadd, regcostspro, regcostsadd som skal benyttes i regulering.
        /// </summary>
        private void CreateRegDataSet()
        {
            regulationTablesDataSet = new DataSet();

            DataTable tempLeaseProTable = FDVLib.HelpClasses.CreateDataTable("leasepro");
            // These extra columns hold the contract defaults read through the lealease_ aliases in
            // RegulateCostRows. Save excludes the same names, so they are never written to the
            // database.
            tempLeaseProTable.Columns.Add(new DataColumn("lealease_sch_method", typeof(string)));
            tempLeaseProTable.Columns.Add(new DataColumn("lealease_leacpi_type", typeof(string)));
            tempLeaseProTable.Columns.Add(new DataColumn("lealease_sch_cost_pct", typeof(double)));
            tempLeaseProTable.Columns.Add(new DataColumn("lealease_sch_pct", typeof(double)));
            tempLeaseProTable.Columns.Add(new DataColumn("lealease_sch_min_pct", typeof(double)));
            tempLeaseProTable.Columns.Add(new DataColumn("lealease_sch_max_pct", typeof(double)));
            tempLeaseProTable.Columns.Add(new DataColumn("next_mrent_date", typeof(DateTime)));
            regulationTablesDataSet.Tables.Add(tempLeaseProTable);

            DataTable tempLeaseAddTable = FDVLib.HelpClasses.CreateDataTable("leaseadd");
            tempLeaseAddTable.Columns.Add(new DataColumn("lealease_sch_method", typeof(string)));
            tempLeaseAddTable.Columns.Add(new DataColumn("lealease_leacpi_type", typeof(string)));
            tempLeaseAddTable.Columns.Add(new DataColumn("lealease_sch_cost_pct", typeof(double)));
            tempLeaseAddTable.Columns.Add(new DataColumn("lealease_sch_pct", typeof(double)));
            tempLeaseAddTable.Columns.Add(new DataColumn("lealease_sch_min_pct", typeof(double)));
            tempLeaseAddTable.Columns.Add(new DataColumn("lealease_sch_max_pct", typeof(double)));
            tempLeaseAddTable.Columns.Add(new DataColumn("next_mrent_date", typeof(DateTime)));
            regulationTablesDataSet.Tables.Add(tempLeaseAddTable);

            DataTable tempLeaseProLog = FDVLib.HelpClasses.CreateDataTable("leasepro_log");
            regulationTablesDataSet.Tables.Add(tempLeaseProLog);

            DataTable tempLeaseAddLog = FDVLib.HelpClasses.CreateDataTable("leaseadd_log");
            regulationTablesDataSet.Tables.Add(tempLeaseAddLog);

            DataTable tempLeaCpiPro = FDVLib.HelpClasses.CreateDataTable("leacpipro");
            regulationTablesDataSet.Tables.Add(tempLeaCpiPro);

            DataTable tempLeaCpiAdd = FDVLib.HelpClasses.CreateDataTable("leacpiadd");
            regulationTablesDataSet.Tables.Add(tempLeaCpiAdd);

            // The regcostspro and regcostsadd tables exist only in memory and hold one forecast
            // row per regulated cost row, filled by SetFieldsInPrognosisRegTable.
            DataTable regCostsPro = new DataTable("regcostspro");
            //Fra lealease
            regCostsPro.Columns.Add("lealease_id", typeof(int));
            //Fra leasepro
            regCostsPro.Columns.Add("leasepro_id", typeof(int));
            regCostsPro.Columns.Add("object", typeof(string));
            regCostsPro.Columns.Add("pro_code", typeof(string));
            regCostsPro.Columns.Add("proground_code", typeof(string));
            regCostsPro.Columns.Add("probld_code", typeof(string));
            regCostsPro.Columns.Add("probldfloor_code", typeof(string));
            regCostsPro.Columns.Add("probldflat_code", typeof(string));
            regCostsPro.Columns.Add("probldrom_code", typeof(string));
            regCostsPro.Columns.Add("probldzone_code", typeof(string));
            regCostsPro.Columns.Add("proland_code", typeof(string));
            //Fra leacpi
            regCostsPro.Columns.Add("newyearcost", typeof(double));
            regCostsPro.Columns.Add("oldyearcost", typeof(double));
            regCostsPro.Columns.Add("newmonthcost", typeof(double));
            regCostsPro.Columns.Add("oldmonthcost", typeof(double));
            regCostsPro.Columns.Add("newsqcost", typeof(double));
            regCostsPro.Columns.Add("oldsqcost", typeof(double));
            regCostsPro.Columns.Add("fram", typeof(int));
            regCostsPro.Columns.Add("fray", typeof(int));
            regulationTablesDataSet.Tables.Add(regCostsPro);

            DataTable regCostsAdd = new DataTable("regcostsadd");
            //Fra lealease
            regCostsAdd.Columns.Add("lealease_id", typeof(int));
            regCostsAdd.Columns.Add("leaseadd_id", typeof(int));
            regCostsAdd.Columns.Add("leaadd_id", typeof(int));
            regCostsAdd.Columns.Add("description", typeof(string));
            //Fra leacpi
            regCostsAdd.Columns.Add("newyearcost", typeof(double));
            regCostsAdd.Columns.Add("oldyearcost", typeof(double));
            regCostsAdd.Columns.Add("newmonthcost", typeof(double));
            regCostsAdd.Columns.Add("oldmonthcost", typeof(double));
            regCostsAdd.Columns.Add("newunitcost", typeof(double));
            regCostsAdd.Columns.Add("oldunitcost", typeof(double));
            regCostsAdd.Columns.Add("fram", typeof(int));
            regCostsAdd.Columns.Add("fray", typeof(int));
            regulationTablesDataSet.Tables.Add(regCostsAdd);
        }

        /// <summary>
        /// Marks the approval row for this contract and regulation year as updated by the current
        /// user. It runs only in a saving run with the REGULERING module. A non-OK result from the
        /// update is shown to the user and returned, and exceptions are returned as messages.
        /// </summary>
        private string UpdateApprovedRegulationItem()
        {
            string retVal = "OK";
            try
            {
                if (dataShouldBeSaved && FDVLib.cStartData.CheckModule("REGULERING"))
                {
                    string ssql = "update rent_update_approval set rent_updated = 1, rent_updated_date = ?, rent_updated_by = ? where lealease_id = " + contractId + " and " + FDVLib.isyDBC.isyYearToInt("next_rent_update_date") + " = " + timeOfRegulationYear.ToString();
                    ActiveDatabase.DatabaseHandler.NewUpdateCommand(ssql);
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "rent_updated_date", "date", 70, DateTime.Now);
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "rent_updated_by", "string", 10, FDVLib.cStartData.JTUser);
                    int rowCounter = 0;
                    retVal = ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref rowCounter);

                    if (retVal != "OK")
                    {
                        FDVUserMessage.cUserMessage.ShowMessage(retVal);
                    }
                }
            }
            catch (DatabaseException dbExp)
            {
                retVal = dbExp.DatabaseMessage;
            }
            catch (Exception exp)
            {
                retVal = exp.Message;
            }

            return retVal;
        }

        private void CheckApprovedRegulation()
        {
            if (FDVLib.cStartData.CheckModule("REGULERING"))
            {
                // Approval holds only when rent_update_approved is 1 for the row whose
                // next_rent_update_date year equals the regulation year. Without the module, every
                // regulation counts as approved.
                int reg = FDVLib.HelpClasses.GetDBInt("select rent_update_approved from rent_update_approval where lealease_id = " + contractId + " and " + FDVLib.isyDBC.isyYearToInt("next_rent_update_date") + " = " + timeOfRegulationYear.ToString());
                regulationApproved = reg == 1;
            }
            else
            {
                regulationApproved = true;
            }
        }

        /// <summary>
        /// Resets the regulated amounts of the contract to the values logged before regulation and deletes the regulation log.
        /// </summary>
        /// <param name="lealeaseId"></param>
        public static void TilbakestillRegulering(string lealeaseId)
        {
            // Normalizing the id makes a non-numeric value throw before anything is read or
            // changed.
            lealeaseId = ToNumericId(lealeaseId);
            DataTable leaseProDataTable = FDVLib.HelpClasses.CreateDataTable("leasepro");
            FDVLib.HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref leaseProDataTable, "select * from leasepro where lealease_id =" + lealeaseId);

            foreach (DataRow dr in leaseProDataTable.Rows)
            {
                // order by 1 sorts the logged values ascending, so each amount is reset to the
                // smallest value ever logged for that cost row, not the most recent one. An amount
                // with no logged value keeps its current value.
                DataTable maxYearCostDataTable = FDVLib.HelpClasses.GetDataTable("select old_cost_year from leacpipro where old_cost_year is not null and lealease_id =" + lealeaseId + " and leasepro_id = " + dr["leasepro_id"].ToString() + " order by 1");
                if (maxYearCostDataTable.Rows.Count > 0) dr["cost_year"] = maxYearCostDataTable.Rows[0][0];

                DataTable maxMonthCostDataTable = FDVLib.HelpClasses.GetDataTable("select old_cost_month from leacpipro where old_cost_month is not null and lealease_id =" + lealeaseId + " and leasepro_id = " + dr["leasepro_id"].ToString() + " order by 1");
                if (maxMonthCostDataTable.Rows.Count > 0) dr["cost_month"] = maxMonthCostDataTable.Rows[0][0];

                DataTable maxSqCostDataTable = FDVLib.HelpClasses.GetDataTable("select old_cost_sq from leacpipro where old_cost_sq is not null and lealease_id =" + lealeaseId + " and leasepro_id = " + dr["leasepro_id"].ToString() + " order by 1");
                if (maxSqCostDataTable.Rows.Count > 0) dr["cost_sq"] = maxSqCostDataTable.Rows[0][0];
            }

            DataSet leaseProResetDataSet = new DataSet();
            leaseProResetDataSet.Tables.Add(leaseProDataTable);
            // The leasepro changes are written before leaseadd is read; the same data set is then
            // reused for the leaseadd update by table name.
            FDVLib.HelpClasses.UpdateTable(leaseProResetDataSet, "leasepro");

            DataTable leaseAddDataTable = FDVLib.HelpClasses.CreateDataTable("leaseadd");
            FDVLib.HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref leaseAddDataTable, "select * from leaseadd where lealease_id =" + lealeaseId);

            foreach (DataRow dr in leaseAddDataTable.Rows)
            {
                DataTable maxYearCostDataTable = FDVLib.HelpClasses.GetDataTable("select old_cost_year from leacpiadd where old_cost_year is not null and lealease_id =" + lealeaseId + " and leaseadd_id = " + dr["leaseadd_id"].ToString() + " order by 1");
                if (maxYearCostDataTable.Rows.Count > 0) dr["cost_year"] = maxYearCostDataTable.Rows[0][0];

                DataTable maxMonthCostDataTable = FDVLib.HelpClasses.GetDataTable("select old_cost_month from leacpiadd where old_cost_month is not null and lealease_id =" + lealeaseId + " and leaseadd_id = " + dr["leaseadd_id"].ToString() + " order by 1");
                if (maxMonthCostDataTable.Rows.Count > 0) dr["cost_month"] = maxMonthCostDataTable.Rows[0][0];

                DataTable maxUnitCostDataTable = FDVLib.HelpClasses.GetDataTable("select old_cost_unit from leacpiadd where old_cost_unit is not null and lealease_id =" + lealeaseId + " and leaseadd_id = " + dr["leaseadd_id"].ToString() + " order by 1");
                if (maxUnitCostDataTable.Rows.Count > 0) dr["cost_unit"] = maxUnitCostDataTable.Rows[0][0];
            }

            leaseProResetDataSet.Tables.Add(leaseAddDataTable);
            FDVLib.HelpClasses.UpdateTable(leaseProResetDataSet, "leaseadd");

            // Log rows are deleted for the id and for its negated value, so both sets are removed
            // together after the amounts are reset.
            FDVLib.HelpClasses.RunDeleteCommand("delete from leacpipro where lealease_id = " + lealeaseId + " or lealease_id = -" + lealeaseId);
            FDVLib.HelpClasses.RunDeleteCommand("delete from leacpiadd where lealease_id = " + lealeaseId + " or lealease_id = -" + lealeaseId);
        }
    }
}
