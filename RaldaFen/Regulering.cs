/*
 * Adjusts the cost rows of one lease, in leasepro and leaseadd, by a fixed percentage or by the
 * relative change between two leacpi index values. It records each change as a row in leacpipro or
 * leacpiadd and then stamps lealease with the last and next regulation dates.
 * RegulateContractCosts sets the order: CheckRegulationStartValid, then FindRegulationPeriod,
 * which fills the index period fields, then RegulateCostRows per table, then SaveContractFields.
 * All of these share the lease row, the in-memory DataSet and the period fields. With SaveData
 * false, results stay in RegData as a trial run. TilbakestillRegulering is the static reverse: it
 * puts old costs back and deletes the log rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CommonLibraries.DatabaseManager;
using System.Collections;
using System.Linq;
using System.Globalization;
using FDVLib;

namespace RaldaFen
{
    /// <summary>
    /// One instance serves one lease and one run period. Every constructor builds the DataSet, so
    /// ds is never null after construction, but the lease row may be.
    /// </summary>
    public class Regulering
    {

        /// <summary>
        /// The run year and month; compared with contract dates and written as fray and fram in the
        /// summary rows.
        /// </summary>
        public int v_year;
        public int v_month;
        /// <summary>
        /// Month of the year when a regulation takes effect. Defaults to 1 and is overwritten from
        /// sch_cpi_month by both checks; it drives old_to_date and the lealease dates.
        /// </summary>
        int v_reg_month = 1;

        /// <summary>
        /// The lealease row. It must be set before any check or regulation runs; the year/month
        /// constructor leaves it null until RegulateContractCosts(DataRow) or SetTestData supplies
        /// it.
        /// </summary>
        DataRow rec_lealease = null;
        /// <summary>
        /// Index month used at both ends of an index period, read from sch_base_month when present.
        /// </summary>
        int baseRegulationMonth = 12;

        /// <summary>
        /// Years between regulations. Most calculations treat 0 as 1, but the already-regulated
        /// test in FindRegulationPeriod uses the raw value.
        /// </summary>
        public int v_sch_cpi_repeat = 1;
        /// <summary>
        /// When true, results are written to the database and errors in the index lookup propagate.
        /// When false, the run only fills ds, a missing target index falls back to the latest one,
        /// and SaveContractFields does nothing.
        /// </summary>
        bool b_save = true;
        /// <summary>
        /// Reset to false by RegulateContractCosts; while false, FindRegulationPeriod moves the
        /// index target year back and realigns the start year.
        /// </summary>
        bool b_estimated = false;

        /// <summary>
        /// Index period fields, filled by FindRegulationPeriod and read by GetIndexPercentageValue
        /// and by each index-method log row.
        /// </summary>
        public int v_index_month_to = 0;

        public int v_index_year_from = 0;
        public int v_index_year_to = 0;
        public int v_index_month_from = 0;

        /// <summary>
        /// Lease id in string form, concatenated into the queries that select and count rows for
        /// this lease.
        /// </summary>
        string v_lealease_id = null;

        /// <summary>
        /// Working set built by CreateRegDataSet: cost tables, log tables, leacpi change tables and
        /// the regcosts summary tables.
        /// </summary>
        DataSet ds = null;

        /// <summary>
        /// End of the previous regulation, or the start date used for a first regulation; the
        /// non-index branch of FindRegulationPeriod compares the run year against it.
        /// </summary>
        DateTime lastreg_todate;

        /// <summary>
        /// Set true only after a saving run has written a table.
        /// </summary>
        bool regulated = false;
        /// <summary>
        /// Set true as soon as any new cost value is computed, even for a row that is later not
        /// written back.
        /// </summary>
        bool toberegulated = false;

        DataTable dtpreviousRegulations = null;
        DataTable regulateddata = null;
        public DataTable RegulatedData { get { return regulateddata; } }


        public DataTable PreviousRegulations { get { return dtpreviousRegulations; } set { dtpreviousRegulations = value; } }
        /// <summary>
        /// Lets a caller read the computed rows after a trial run; a saving run clears every table
        /// once it has written it.
        /// </summary>
        public DataSet RegData { get { return ds; } }

        public bool SaveData
        {
            get { return b_save; }
            set { b_save = value; }
        }

        public bool Regulated
        {
            get { return regulated; }
            set { regulated = value; }
        }

        public bool ToBeRegulated
        {
            get { return toberegulated; }
            set { toberegulated = value; }
        }

        /// <summary>
        /// Loads cost rows from caller-supplied tables instead of the database. Only columns the ds
        /// tables already have are copied. Each row then gets the lease's method, index type, cost
        /// percentage and share in the lealease_ columns, which the join query in RegulateCostRows
        /// would otherwise supply; the min and max lease columns are left empty.
        /// </summary>
        public void SetTestData(DataRow drlease, DataTable leasepro, DataTable leaseadd)
        {
            //enables the lease record to be used before regulating 
            rec_lealease = drlease;
            // DBNull prints as an empty string, so a non-zero length means the column holds a
            // value; the same test is used throughout the class.
            if (rec_lealease["sch_cpi_repeat"].ToString().Length > 0)
            {
                v_sch_cpi_repeat = Convert.ToInt32(rec_lealease["sch_cpi_repeat"]);
            }
            foreach (DataRow dr in leasepro.Rows)
            {
                DataRow drnew = ds.Tables["leasepro"].NewRow();
                foreach (DataColumn dc in leasepro.Columns)
                {
                    // Columns of the source table that ds does not know are dropped silently.
                    if (ds.Tables["leasepro"].Columns.Contains(dc.ColumnName))
                    {
                        drnew[dc.ColumnName] = dr[dc.ColumnName];
                    }
                }
                drnew["lealease_sch_method"] = drlease["sch_method"];
                drnew["lealease_leacpi_type"] = drlease["leacpi_type"];
                drnew["lealease_sch_cost_pct"] = drlease["sch_cost_pct"];
                drnew["lealease_sch_pct"] = drlease["sch_pct"];
                ds.Tables["leasepro"].Rows.Add(drnew);
            }
            //
            foreach (DataRow dr in leaseadd.Rows)
            {
                DataRow drnew = ds.Tables["leaseadd"].NewRow();
                foreach (DataColumn dc in leaseadd.Columns)
                {
                    if (ds.Tables["leaseadd"].Columns.Contains(dc.ColumnName))
                    {
                        drnew[dc.ColumnName] = dr[dc.ColumnName];
                    }
                }
                drnew["lealease_sch_method"] = drlease["sch_method"];
                drnew["lealease_leacpi_type"] = drlease["leacpi_type"];
                drnew["lealease_sch_cost_pct"] = drlease["sch_cost_pct"];
                drnew["lealease_sch_pct"] = drlease["sch_pct"];

                ds.Tables["leaseadd"].Rows.Add(drnew);
            }
            // Each call replaces the table with a new empty one with these six columns.
            regulateddata = new DataTable("regulateddata");
            regulateddata.Columns.Add( new DataColumn("cost_unit", typeof(decimal)));
            regulateddata.Columns.Add(new DataColumn("cost_sq", typeof(decimal)));
            regulateddata.Columns.Add(new DataColumn("cost_month", typeof(decimal)));
            regulateddata.Columns.Add(new DataColumn("cost_year", typeof(decimal)));
            regulateddata.Columns.Add(new DataColumn("leasedet_id", typeof(int)));
            regulateddata.Columns.Add(new DataColumn("leasedet_type", typeof(string)));
           
        }

        /// <summary>
        /// Returns the percentage change of the given index type from (year_from, month_from) to
        /// (year_to, month_to). For example, 100 then 103.5 gives 3.5. A result of 0 means no
        /// regulation to the caller, so a missing value at either end makes the row skip.
        /// </summary>
        double GetIndexPercentageValue(string v_leacpi_type)
        {

            try
            {
                double indexvaluefrom;
                double indexvalueto;

                // Single quotes are doubled so the type can sit inside the SQL string literal.
                string safe_leacpi_type = (v_leacpi_type ?? "").Replace("'", "''");
                string sql_leacpi_from = "select cpi_value from leacpi where leacpi_type = '" + safe_leacpi_type + "' and cpi_year = " + v_index_year_from.ToString() + " and cpi_month = " + v_index_month_from.ToString();
                string sql_leacpi_to = "select cpi_value from leacpi where leacpi_type = '" + safe_leacpi_type + "' and cpi_year = " + v_index_year_to.ToString() + " and cpi_month = " + v_index_month_to.ToString();
                indexvaluefrom = HelpClasses.GetDBDouble(sql_leacpi_from);
                indexvalueto = HelpClasses.GetDBDouble(sql_leacpi_to);
                // Trial runs only: when the target index is 0, the latest month of the latest year
                // in leacpi across all types is used for this type. If this type has no value
                // there, the result is still 0.
                if (!b_save && indexvalueto == 0)
                {
                    //estimate verdi frem i tid 

               
                    // så bruker vi bare siste verdi hvis den ikke finnes
                    
                         string sql_max_year = "select max(cpi_year) from leacpi";
                        string temp_estimate_year = HelpClasses.GetDBInt(sql_max_year).ToString();

                        string sql_max_month = "select max(cpi_month) from leacpi where cpi_year = " + temp_estimate_year;
                        string temp_estimate_month = HelpClasses.GetDBInt(sql_max_month).ToString();

                        string sql_leacpi_estimate_to = "select cpi_value from leacpi where leacpi_type = '" + safe_leacpi_type + "' and cpi_year = " + temp_estimate_year + " and cpi_month = " + temp_estimate_month;
                        indexvalueto = HelpClasses.GetDBDouble(sql_leacpi_estimate_to);
                   
               

                }
                // The code treats 0 as a missing value; this also keeps the division below from
                // dividing by zero.
                if (indexvalueto == 0 || indexvaluefrom == 0)
                    return 0;

                // Relative change in percent: from 120 to 126 gives (6 / 120) × 100 = 5.
                return ((indexvalueto - indexvaluefrom) / indexvaluefrom) * 100;
            }
            catch
            {
                // In a saving run a database or conversion failure is raised as an error; in a
                // trial run it counts as no change.
                if (b_save)
                {
                    throw;
                }
                return 0;
            }
            
          
        }

        /// <summary>
        /// Fills a new leacpipro or leacpiadd row with the lease id, cost row key, old costs and
        /// the period covered. Any tablename other than "leasepro" takes the leaseadd columns. The
        /// period starts the day after the latest old_to_date already logged for this cost row, or
        /// at the lease's rent_start_date, or stays empty. It ends on the last day before
        /// v_reg_month in v_year.
        /// </summary>
        public void SetStandardFields(DataRow drnew, DataRow dr, string s_pkfieldname, string tablename, string cpitablename)
        {
            drnew["lealease_id"] = v_lealease_id;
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
            // The maximum over all earlier log rows of this cost row gives the end of the previous
            // period.
            DataTable dtdate = HelpClasses.GetDataTable("select max(old_to_date) from " + cpitablename + " where lealease_id = " + v_lealease_id + " and " + s_pkfieldname + " = " + dr[s_pkfieldname].ToString());
            // No earlier rows, or only null dates, makes the single aggregate cell empty and sends
            // control to the contract start.
            if (dtdate.Rows.Count > 0 && dtdate.Rows[0][0].ToString().Length>0)
            {
                    // Example: previous old_to_date 2023-12-31 gives old_from 2024-01-01, year
                    // 2024, month 1.
                    DateTime oldstart = Convert.ToDateTime(dtdate.Rows[0][0]).AddDays(1);
                    drnew["old_from_year"] = oldstart.Year;
                    drnew["old_from_month"] = oldstart.Month;
                    drnew["old_from_date"] = oldstart;
            }
            else
            {
                //oldstart fra kontraktdata 
                if (rec_lealease["rent_start_date"].ToString().Length > 0)
                {
                    DateTime rent_start_reg = Convert.ToDateTime(rec_lealease["rent_start_date"]);
                    drnew["old_from_year"] = rent_start_reg.Year;
                    drnew["old_from_month"] = rent_start_reg.Month;
                    drnew["old_from_date"] = rent_start_reg;
                }
            }
            drnew["old_to_year"] = v_year;
            drnew["old_to_month"] = v_reg_month;
            // Example: v_year 2024 and v_reg_month 1 give 2024-01-01 minus one day, which is
            // 2023-12-31. A v_reg_month outside 1 to 12 makes the DateTime constructor throw.
            drnew["old_to_date"] = new DateTime(v_year, v_reg_month, 1).AddDays(-1);
            drnew["date_run"] = DateTime.Now;
            drnew["user_run"] = cStartData.JTUser;
        }

        /// <summary>
        /// Copies one summary row for regcostspro or regcostsadd, pairing old and new costs taken
        /// from the log row drnew with ids taken from the cost row dr. Costs come from drnew, so it
        /// does not matter that dr may already hold the new values. Any other tablename leaves the
        /// row empty, and the object column is never set.
        /// </summary>
        public void SetStandardFieldsMan(DataRow drnewman, DataRow drnew, DataRow dr, string tablename)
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
                drnewman["fram"] = v_month;
                drnewman["fray"] = v_year;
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
                drnewman["fram"] = v_month;
                drnewman["fray"] = v_year;
            }
        }

        /// <summary>
        /// Loads the lease's cost rows for one table, joined with the lease's schedule fields, and
        /// works out a percentage for each row. Rows with a non-zero percentage get new rounded
        /// costs, a log row, a summary row and, when still current, their costs overwritten. A
        /// saving run then writes and clears everything.
        /// </summary>
        void RegulateCostRows(string tablename)
        {
            double indexpercentage;

            string key_value_name = "";
            string cost_type = "";
            string string_cpitablename ="";
            string sql_tablename = "";
            // Only leasepro rows whose pay_flag, with "0" as the isyNvl default, is not 0 take
            // part.
            if (tablename == "leasepro")
            {
                string_cpitablename = "leacpipro";
                key_value_name = "leasepro_id";
                cost_type = "cost_sq";
               sql_tablename = "select leasepro.*, lealease.sch_method lealease_sch_method, lealease.leacpi_type lealease_leacpi_type, lealease.sch_cost_pct lealease_sch_cost_pct, lealease.sch_min_pct lealease_sch_min_pct, lealease.sch_max_pct lealease_sch_max_pct, lealease.sch_pct lealease_sch_pct from leasepro, lealease where leasepro.lealease_id = lealease.lealease_id and " + isyDBC.isyNvl("leasepro.pay_flag", "0") + " <> 0 and leasepro.lealease_id = " + v_lealease_id;
            }
            else if (tablename == "leaseadd")
            {
                string_cpitablename = "leacpiadd";
                key_value_name = "leaseadd_id";
                cost_type = "cost_unit";
                // leaseadd rows whose enkeltfaktura, with 'F' as the isyNvl default, equals 'E'
                // are excluded.
                sql_tablename = "select leaseadd.*, lealease.sch_method lealease_sch_method, lealease.leacpi_type lealease_leacpi_type, lealease.sch_cost_pct lealease_sch_cost_pct, lealease.sch_min_pct lealease_sch_min_pct, lealease.sch_max_pct lealease_sch_max_pct, lealease.sch_pct lealease_sch_pct from leaseadd, lealease where " + isyDBC.isyNvl("leaseadd.enkeltfaktura", "'F'") + " <> 'E' and leaseadd.lealease_id = lealease.lealease_id and leaseadd.lealease_id = " + v_lealease_id;
            }

           
            ActiveDatabase.DatabaseHandler.GetDataSet(ds, tablename,sql_tablename);
            
            DataTable dtcpix = ds.Tables[string_cpitablename];


            DataTable dtcostspro = ds.Tables["regcostspro"];
            DataTable dtcostsadd = ds.Tables["regcostsadd"];

            foreach (DataRow dr in ds.Tables[tablename].Rows)
            {
                // A value on the cost row wins over the lease value. Without either, the defaults
                // are cost percentage 0, minimum 0, maximum 100 and share 100.
                double schedule_cost_pct = Convert.ToDouble(dr["sch_cost_pct"].ToString().Length > 0 ? dr["sch_cost_pct"] : dr["lealease_sch_cost_pct"].ToString().Length > 0 ? dr["lealease_sch_cost_pct"] : "0");
                double schedule_min_pct = Convert.ToDouble(dr["sch_min_pct"].ToString().Length > 0 ? dr["sch_min_pct"] : dr["lealease_sch_min_pct"].ToString().Length > 0 ? dr["lealease_sch_min_pct"] : "0");
                double schedule_max_pct = Convert.ToDouble(dr["sch_max_pct"].ToString().Length > 0 ? dr["sch_max_pct"] : dr["lealease_sch_max_pct"].ToString().Length > 0 ? dr["lealease_sch_max_pct"] : "100");
                double schedule_pct = Convert.ToDouble(dr["sch_pct"].ToString().Length > 0 ? dr["sch_pct"] : dr["lealease_sch_pct"].ToString().Length > 0 ? dr["lealease_sch_pct"] : "100");

                // Index type and method use the same row-then-lease precedence.
                string schedule_leacpi_type = (dr["leacpi_type"].ToString().Length > 0 ? dr["leacpi_type"].ToString() : dr["lealease_leacpi_type"]).ToString();
                string schedule_method = (dr["sch_method"].ToString().Length > 0 ? dr["sch_method"].ToString() : dr["lealease_sch_method"]).ToString();
                // Method "P" takes the fixed percentage when it is non-zero, method "I" takes the
                // index change, and any other method gives 0.
                if (schedule_method == "P" && schedule_cost_pct.ToString().Length > 0 && schedule_cost_pct != 0)
                {
                    indexpercentage = schedule_cost_pct;
                }
                else if (schedule_method == "I" && schedule_leacpi_type.Length > 0)
                {
                    indexpercentage = GetIndexPercentageValue(schedule_leacpi_type);
                }
                else
                {
                    indexpercentage = 0;
                }
                // At zero percent the row gets no log row, no summary row and no cost change, and
                // this includes an index that did not move.
                if (indexpercentage != 0)
                {
                    
                    //*cost_pct andel
                    indexpercentage = indexpercentage * (schedule_pct / 100);
                    //reguler vha min- og max-verdi 
                    if (indexpercentage < schedule_min_pct)
                    {
                        indexpercentage = schedule_min_pct;
                    }
                    if (indexpercentage > schedule_max_pct)
                    {
                        // Example: 3.0 with max 2.5 gives 2.5.
                        indexpercentage = schedule_max_pct;
                    }
                    DataRow drnew = dtcpix.NewRow();
                    SetStandardFields(drnew, dr, key_value_name, tablename, string_cpitablename);
                    drnew["sch_method"] = schedule_method;
                    drnew["sch_pct"] = schedule_pct;
                    // Only the index method records which index period was used.
                    if (schedule_method == "I")
                    {
                        drnew["leacpi_type"] = schedule_leacpi_type;
                        drnew["cpi_year_from"] = v_index_year_from;
                        drnew["cpi_month_from"] = v_index_month_from;
                        drnew["cpi_year_to"] = v_index_year_to;
                        drnew["cpi_month_to"] = v_index_month_to;
                    }
                    drnew["cpi_pct_used"] = indexpercentage;
                    if (dr[cost_type].ToString().Length > 0)
                    {
                        // Each cost grows by the percentage and is rounded to a whole number with
                        // Math.Round's default round-half-to-even. For example, 10050 at 3% gives
                        // 10351.5, which rounds to 10352.
                        drnew["new_" + cost_type] = Math.Round(Convert.ToDouble(dr[cost_type]) + Convert.ToDouble(dr[cost_type]) * indexpercentage / 100,0);
                        toberegulated = true;
                    }
                    else
                    {
                        drnew["new_" + cost_type] = System.DBNull.Value;
                    }
                    if (dr["cost_month"].ToString().Length > 0)
                    {
                        drnew["new_cost_month"] = Math.Round(Convert.ToDouble(dr["cost_month"]) + Convert.ToDouble(dr["cost_month"]) * indexpercentage / 100, 0);
                        toberegulated = true;
                    }
                    else
                    {
                        drnew["new_cost_month"] = System.DBNull.Value;
                    }
                    if (dr["cost_year"].ToString().Length > 0)
                    {
                        drnew["new_cost_year"] = Math.Round(Convert.ToDouble(dr["cost_year"]) + Convert.ToDouble(dr["cost_year"]) * indexpercentage / 100, 0);
                        toberegulated = true;
                    }
                    else
                    {
                        drnew["new_cost_year"] = System.DBNull.Value;
                    }
                    // A row whose date_to falls in an earlier calendar year than today is computed
                    // but neither logged nor updated. The comparison uses the clock, not v_year.
                    bool validcostrow = true; //finnes kun man skal kun regulerte kost-raden - siden til dato ikke overstiger dagens dato 
                    if (dr["date_to"].ToString().Length > 0)
                    {
                        try 
                        {
                           DateTime leadetdate = Convert.ToDateTime(dr["date_to"]);
                            if (leadetdate.Year < DateTime.Now.Year)
                                validcostrow = false;
                        }
                        catch 
                        {
                            // A date_to that cannot be converted counts as a current row.
                            validcostrow = true;
                        }
                    }
                    if (validcostrow)
                    {
                        //validcostrow betyr da at det er aktuelt å regulere kost-raden 
                        dtcpix.Rows.Add(drnew);
                        // Overwriting the row's costs marks it modified, so UpdateTable and
                        // LogChanges in Save pick it up.
                        dr[cost_type] = drnew["new_" + cost_type];
                        dr["cost_month"] = drnew["new_cost_month"];
                        dr["cost_year"] = drnew["new_cost_year"];
                        dr.EndEdit();
                    }
                    // The summary row is added whether or not the row was current, so a trial run
                    // also shows rows that will not be changed.
                    if (tablename == "leasepro")
                    {
                        DataRow drnewman = dtcostspro.NewRow();
                        SetStandardFieldsMan(drnewman, drnew, dr, tablename);
                        dtcostspro.Rows.Add(drnewman);
                    }
                    else if (tablename == "leaseadd")
                    {
                        DataRow drnewman = dtcostsadd.NewRow();
                        SetStandardFieldsMan(drnewman, drnew, dr, tablename);
                        dtcostsadd.Rows.Add(drnewman);
                    }
                }
            }
            // Saving writes this table and its change log immediately. ds.Clear then empties every
            // table, summary tables included, so after a saving run RegData holds no rows.
            if (b_save)
            {
                Save(tablename, string_cpitablename);
                ds.Clear();
                ds.AcceptChanges();
                regulated = true;
            }

        }
       
        /// <summary>
        /// Logs the changes to tablename_log, updates the cost table and inserts the new log rows.
        /// The skip list names the lealease_ columns that CreateRegDataSet adds on top of the
        /// table's own columns; Columns.Add would throw if they already existed. Without the skip
        /// list, the update would try to write them.
        /// </summary>
        public void Save(string tablename, string cpitablename)
        {


            Hashtable htTableNames = new Hashtable();
            htTableNames.Add(tablename, tablename + "_log");
            HelpClasses.LogChanges(ref ds, htTableNames);
            List<string> skipColumns = new List<string>();
            skipColumns.Add("lealease_sch_method");
            skipColumns.Add("lealease_leacpi_type");
            skipColumns.Add("lealease_sch_cost_pct");
            skipColumns.Add("lealease_sch_min_pct");
            skipColumns.Add("lealease_sch_max_pct");
            skipColumns.Add("lealease_sch_pct");
            HelpClasses.UpdateTable(ds, tablename, tablename, null, skipColumns);
            HelpClasses.InsertIntoTable(ds, cpitablename);


        }
        /// <summary>
        /// Writes both tables and the contract dates from the current ds. The table writes do not
        /// check SaveData; only the contract dates do.
        /// </summary>
        public void Save()
        {
            Save("leasepro", "leacpipro");
            Save("leaseadd", "leacpiadd");
            SaveContractFields();
        }
        /// <summary>
        /// Sets siste_regulering to the first of v_reg_month in v_year and neste_regulering to the
        /// same month sch_cpi_repeat years later. For example, 2024, month 3 and repeat 2 give
        /// 2024-03-01 and 2026-03-01.
        /// </summary>
        public void SaveContractFields()
        {
            if (b_save)
            {
                int sch_cpi_repeat_temp = 1;
                if (rec_lealease["sch_cpi_repeat"].ToString().Length > 0)
                {
                    sch_cpi_repeat_temp = Convert.ToInt32(rec_lealease["sch_cpi_repeat"]);
                }
                // The two "?" placeholders are positional, so the parameters must be added in this
                // order.
                string updSQL = "update lealease set siste_regulering = ?, neste_regulering = ? where lealease_id = " + rec_lealease["lealease_id"].ToString();
                ActiveDatabase.DatabaseHandler.NewUpdateCommand(updSQL);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "siste_regulering", "date", 70, new DateTime(v_year, v_reg_month, 1));
                ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "neste_regulering", "date", 70, new DateTime(v_year + sch_cpi_repeat_temp, v_reg_month, 1));
                int rowsaffected = -1;
                ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref rowsaffected);


            }
        }

        /// <summary>
        /// Returns "OK" or a message. The start is sch_date_from moved to the first of its month.
        /// Without it, the start is the month of rent_start_date plus the repeat years, moved to
        /// v_reg_month of the next year when it lands after that month. Without either there is an
        /// error. The run fails when the start lies after the run month or the contract's
        /// sch_date_to month has been reached.
        /// </summary>
        public string CheckRegulationStartValid()
        {
            //finn årlege/månadlige kostnadar som skal regulerast
            string returnmsg = "OK";
            try
            {
                // Also fixes v_reg_month for the later steps of the same run.
                if (rec_lealease["sch_cpi_month"].ToString().Length > 0)
                {
                    v_reg_month = Convert.ToInt32(rec_lealease["sch_cpi_month"]);
                }

                DateTime contract_start_date = DateTime.Now;
                if (rec_lealease["sch_date_from"].ToString().Length > 0)
                {
                    contract_start_date = Convert.ToDateTime(rec_lealease["sch_date_from"]);
                    if (contract_start_date.Day > 1)
                    {
                        contract_start_date = new DateTime(contract_start_date.Year, contract_start_date.Month, 1);
                    }
                }
                else if (rec_lealease["rent_start_date"].ToString().Length > 0)
                {
                    //Hvis det ikke er satt fom-dato for regulering så settes neste regulering til  index-aret pluss v_schCpidrepeat regulert ihht regulerings - måneden
                    DateTime tfrom = Convert.ToDateTime(rec_lealease["rent_start_date"]);
                    // Example: rent_start 2021-05-10, repeat 1 and reg month 1 give 2022-05-01;
                    // month 5 is after 1, so the start becomes 2023-01-01. A run for 2022/12 then
                    // fails, and one for 2023/1 passes.
                    contract_start_date = new DateTime(tfrom.Year, tfrom.Month, 1).AddYears(v_sch_cpi_repeat == 0 ? 1 : v_sch_cpi_repeat);
                    if (contract_start_date.Month > v_reg_month)
                    {
                        contract_start_date = new DateTime(contract_start_date.Year + 1, v_reg_month, 1);
                    }
                }
                else
                {
                    throw new DatabaseException("Start dato for neste regulering er ikke angitt");

                }
                if (contract_start_date.Date > new DateTime(v_year, v_month, 1).Date)
                {
                    throw new DatabaseException("Start dato for neste regulering er ikke nådd");
                }

                if (rec_lealease["sch_date_to"].ToString().Length > 0)
                {
                    //så langt som kontrakten rekker 
                    DateTime lease_sch_date_to = Convert.ToDateTime(rec_lealease["sch_date_to"]);
                    DateTime contrac_end_date = new DateTime(lease_sch_date_to.Year, lease_sch_date_to.Month, 1);
                    // Example: sch_date_to 2024-06-15 counts from 2024-06-01, so runs from 2024/6
                    // onwards are refused.
                    if (contrac_end_date.Date <= new DateTime(v_year, v_month, 1).Date)
                    {
                        throw new DatabaseException("Regulering er avsluttet for denne kontrakten");
                    }
                }

            }
            catch (DatabaseException dbEx)
            {
                returnmsg = dbEx.DatabaseMessage;
            }
            catch (Exception ex)
            {
                returnmsg = ex.Message;
            }
            return returnmsg;
        }
        /// <summary>
        /// Works out the index period and lastreg_todate. When leacpipro already has rows for the
        /// lease, the newest one by date_run decides: the run is refused if it is too early,
        /// otherwise the new period starts at that run's index end. Without earlier rows, the start
        /// year comes from the contract dates, and sch_base_date can override it. For the index
        /// method the end of the period is then derived. Only leacpipro is consulted here, not
        /// leacpiadd.
        /// </summary>
        public string FindRegulationPeriod()
        {

            string returnmsg = "OK";
            //finn til-dato for forrige reguleringsperiode
            //regulerte til dato ble satt første gang til denne verdien
            //index-året skal være index for året før regulerte til dato


            try
            {

                bool bv_indexset = false;

                lastreg_todate = new DateTime(1900, 1, 1);
                DataTable dtlastreg = null;
                string sql_dtlastreg = "select * from leacpipro where lealease_id = " + v_lealease_id + " order by date_run desc";
                dtlastreg = new DataTable();
                ActiveDatabase.DatabaseHandler.GetDataTable(dtlastreg, sql_dtlastreg);

                //Finne regulerings måned

                if (rec_lealease["sch_base_month"].ToString().Length > 0)
                {
                    baseRegulationMonth = Convert.ToInt32(rec_lealease["sch_base_month"]);
                }

                //Finne regulerings måned
                if (rec_lealease["sch_cpi_month"].ToString().Length > 0)
                {
                    v_reg_month = Convert.ToInt32(rec_lealease["sch_cpi_month"]);
                }

                // If the newest row has no old_to_date, the index start fields keep their current
                // values.
                if (dtlastreg != null && dtlastreg.Rows.Count > 0)
                {
                    if (dtlastreg.Rows[0]["old_to_date"].ToString().Length > 0)
                    {
                        DateTime last_todate = Convert.ToDateTime(dtlastreg.Rows[0]["old_to_date"]);
                        lastreg_todate = last_todate;
                        // Example: last old_to_date 2023-12-31 and repeat 1 give 2024 + 1 = 2025.
                        // A run year of 2024 is refused; 2025 proceeds.
                        if (last_todate.AddDays(1).Year + v_sch_cpi_repeat > v_year)
                        {
                            throw new DatabaseException("Allerede regulert for denne perioden (År: " + last_todate.Year.ToString() + ")");
                        }
                        // Without a stored index end, the start falls back to two years before the
                        // run year and the base month.
                        v_index_year_from = dtlastreg.Rows[0]["cpi_year_to"].ToString().Length > 0 ? Convert.ToInt32(dtlastreg.Rows[0]["cpi_year_to"]) : v_year - 2;
                        v_index_month_from = dtlastreg.Rows[0]["cpi_month_to"].ToString().Length > 0 ? Convert.ToInt32(dtlastreg.Rows[0]["cpi_month_to"]) : baseRegulationMonth;

                    }
                }
                else
                {
                    //ingen tidlegare regulering:
                    //dersom sch_date_from er satt sjekkes det at tidsrommet frå fom til til-dato for regulering er mindre enn eller lik sch_cpi_repeat
                    //Finne regulerings måned
                    //sch_base_month kan auto-settes i builder ihht måned i rent_start_date dersom ikke satt
                    //base_year kan settes auto og er rent_start_date.year - sch_cpi_repeat - dersom ikke denne er satt
                    //base_month må settes ihht guiden
                    DateTime rent_start_reg = rec_lealease["rent_start_date"].ToString().Length > 0 ? Convert.ToDateTime(rec_lealease["rent_start_date"]) : DateTime.MinValue;
                    if (rec_lealease["sch_date_from"].ToString().Length > 0)
                    {
                        DateTime fromdate = Convert.ToDateTime(rec_lealease["sch_date_from"]);
                        if (fromdate.Day > 1)
                        {
                            fromdate = new DateTime(fromdate.Year, fromdate.Month, 1);
                        }
                        // The later of rent_start_date and sch_date_from wins; an empty
                        // rent_start_date counts as DateTime.MinValue.
                        if (fromdate.Date > rent_start_reg.Date)
                        {
                            rent_start_reg = fromdate;
                        }
                    }
                    else
                    {
                        //hvis det ikke er satt fom-dato for regulering så settes starten til den regulerings-måneden som var gjeldane index-året
                        rent_start_reg = new DateTime(v_year, v_reg_month, 1);
                    }


                    lastreg_todate = rent_start_reg;

                    // Example: start 2024-01-01, repeat 1 and base month 12 with run month 1 give
                    // 2023, then 2022 because 12 ≥ 1. The index therefore starts in December 2022.
                    v_index_year_from = rent_start_reg.Year - (v_sch_cpi_repeat == 0 ? 1 : v_sch_cpi_repeat);
                    if (baseRegulationMonth >= v_month)
                    {
                        v_index_year_from -= 1;
                    }
                    v_index_month_from = baseRegulationMonth;


                //og index året skal være referanse til året som var gjeldane i regulerings-månedenår

                if (rec_lealease.Table.Columns.Contains("sch_base_date") && rec_lealease["sch_base_date"].ToString().Length>0 )
                {
                    object basedateobj = null;
                    try
                    {
                        basedateobj = Convert.ToDateTime(rec_lealease["sch_base_date"]);
                    }
                    catch
                    {
                        basedateobj = null;
                    }
                    if (basedateobj != null)
                    {
                        bv_indexset = true;
                        DateTime basedate = Convert.ToDateTime(basedateobj);
                        v_index_year_from = basedate.Year;
                        v_index_month_from = basedate.Month;
                    }

                }
            }

                // Index method: the end year is start plus repeat but at least the run year, and
                // the end month is the base month. Continuing the example: 2022 + 1 = 2023, raised
                // to 2024, then back to 2023 because 12 ≥ 1. The period runs from December 2022 to
                // December 2023.
                if (rec_lealease["sch_method"].ToString() == "I")
                {
                    //ivd indeksregulering bysles til-året av valgt repetisjon og kan kun være det "aktuelle året"
                    v_index_year_to = v_index_year_from + (v_sch_cpi_repeat == 0 ? 1 : v_sch_cpi_repeat);

                    //så bør ikke index-året til vere forut for regulerings-året
                    if(v_index_year_to < v_year)
                        v_index_year_to = v_year;

                    v_index_month_to = baseRegulationMonth;
                    if (!b_estimated)
                    {
                        if (v_index_month_to >= v_month)
                        {
                            v_index_year_to = v_index_year_to - 1;
                        }
                        if (!bv_indexset)
                        {
                            // Without a base date the start is moved so the period spans exactly
                            // the repeat years.
                            if (v_index_year_to - v_index_year_from != (v_sch_cpi_repeat == 0 ? 1 : v_sch_cpi_repeat))
                            {
                                v_index_year_from = v_index_year_to - (v_sch_cpi_repeat == 0 ? 1 : v_sch_cpi_repeat);
                            }

                        }

                    }
                    // This is reached only when start plus repeat lies beyond the run year and was
                    // not moved back.
                    if (v_index_year_to > v_year)
                    {
                        throw new DatabaseException("Start dato for neste regulering er fram i tid");
                    }

                }
                else
                {

                    // For other methods the index years stay unused. The run is refused before
                    // lastreg_todate's year or before the regulation month of the run year.
                    if (v_year < lastreg_todate.Year || v_month < v_reg_month)
                    {
                        throw new DatabaseException("Start dato for neste regulering er fram i tid");
                    }

                    
                }
                if (!bv_indexset)
                {
                    // With a repeat below 2, a gap of more than one year is shortened to one year
                    // ending at the target.
                    if ((v_sch_cpi_repeat == 0 ? 1 : v_sch_cpi_repeat) < 2 && v_index_year_to - v_index_year_from > 1)
                    {
                        v_index_year_from = v_index_year_to - 1;
                    }
                }
            }
            catch (DatabaseException dbEx)
            {
                returnmsg = dbEx.DatabaseMessage;
            }
            catch (Exception ex)
            {
                returnmsg = ex.Message;
            }
            return returnmsg;
        }

        /// <summary>
        /// Runs the whole regulation for the lease row already set and returns "OK" or a message.
        /// If a log row for this lease already has the target index year in either change table, it
        /// returns "OK" without changing anything. leaseadd is regulated only when sch_master is
        /// "-1". In a saving run each table is written inside its own RegulateCostRows call, so a
        /// failure in the second leaves the first written.
        /// </summary>
        public string RegulateContractCosts()
        {
            string returnmsg = "OK";
            try
            {
                returnmsg = CheckRegulationStartValid();
                if (returnmsg!="OK")
                {
                    // A failed check becomes a DatabaseException so it leaves through the same
                    // catch blocks as every other failure.
                    throw new DatabaseException(returnmsg);
                }
                // Must be reset before FindRegulationPeriod, which reads it.
                b_estimated = false;
                returnmsg = FindRegulationPeriod();
                if (returnmsg != "OK")
                {
                    throw new DatabaseException(returnmsg);
                }
                int indexvalue = 0;

                indexvalue = HelpClasses.GetDBInt("select count(*) from leacpipro where lealease_id = " + v_lealease_id + " and cpi_year_to = " + v_index_year_to.ToString());
                if (indexvalue == 0)
                {
                    indexvalue = HelpClasses.GetDBInt("select count(*) from leacpiadd where lealease_id = " + v_lealease_id + " and cpi_year_to = " + v_index_year_to.ToString());
                }

                if (indexvalue == 0)
                {
                    RegulateCostRows("leasepro");
                    if (rec_lealease["sch_master"].ToString() == "-1")
                    {
                        RegulateCostRows("leaseadd");
                    }
                    SaveContractFields();
                }
              
            }
            catch (DatabaseException dbEx)
            {
                returnmsg = dbEx.DatabaseMessage;
            }
            catch (Exception ex)
            {
                returnmsg = ex.Message;
            }
            return returnmsg;
        }
        /// <summary>
        /// Binds a lease row to an instance made with the year/month constructor and runs it. If
        /// sch_cpi_repeat is empty, the previous repeat value stays.
        /// </summary>
        public string RegulateContractCosts(DataRow dr)
        {
            rec_lealease = dr;
            if (rec_lealease["sch_cpi_repeat"].ToString().Length > 0)
            {
                v_sch_cpi_repeat = Convert.ToInt32(rec_lealease["sch_cpi_repeat"]);
            }
            v_lealease_id = rec_lealease["lealease_id"].ToString();
            return RegulateContractCosts();
        }
        /// <summary>
        /// Builds the working set: leasepro and leaseadd with the extra lealease_ columns the join
        /// fills, their log tables, the leacpipro and leacpiadd tables, and the two summary tables.
        /// SetTestData and RegulateCostRows look all of these up by name.
        /// </summary>
        void CreateRegDataSet()
        {

            ds = new DataSet();
            DataTable dtnewpro = HelpClasses.CreateDataTable("leasepro");
            dtnewpro.Columns.Add(new DataColumn("lealease_sch_method", typeof(string)));
            dtnewpro.Columns.Add(new DataColumn("lealease_leacpi_type", typeof(string)));
            dtnewpro.Columns.Add(new DataColumn("lealease_sch_cost_pct", typeof(double)));
            dtnewpro.Columns.Add(new DataColumn("lealease_sch_pct", typeof(double)));
            dtnewpro.Columns.Add(new DataColumn("lealease_sch_min_pct", typeof(double)));
            dtnewpro.Columns.Add(new DataColumn("lealease_sch_max_pct", typeof(double)));
            ds.Tables.Add(dtnewpro);
            DataTable dtnewadd = HelpClasses.CreateDataTable("leaseadd");
            dtnewadd.Columns.Add(new DataColumn("lealease_sch_method", typeof(string)));
            dtnewadd.Columns.Add(new DataColumn("lealease_leacpi_type", typeof(string)));
            dtnewadd.Columns.Add(new DataColumn("lealease_sch_cost_pct", typeof(double)));
            dtnewadd.Columns.Add(new DataColumn("lealease_sch_pct", typeof(double)));
            dtnewadd.Columns.Add(new DataColumn("lealease_sch_min_pct", typeof(double)));
            dtnewadd.Columns.Add(new DataColumn("lealease_sch_max_pct", typeof(double)));
            ds.Tables.Add(dtnewadd);
            DataTable dtlproglog = HelpClasses.CreateDataTable("leasepro_log");
            DataTable dtladdlog = HelpClasses.CreateDataTable("leaseadd_log");
            ds.Tables.Add(dtlproglog);
            ds.Tables.Add(dtladdlog);
            DataTable dtcpiprox = HelpClasses.CreateDataTable("leacpipro");
            DataTable dtcpiaddx = HelpClasses.CreateDataTable("leacpiadd");
            ds.Tables.Add(dtcpiprox);
            ds.Tables.Add(dtcpiaddx);

            DataTable regmanpro = new DataTable("regcostspro");
            regmanpro.Columns.Add("lealease_id", typeof(int));
            regmanpro.Columns.Add("leasepro_id", typeof(int));
            regmanpro.Columns.Add("object", typeof(string));
            regmanpro.Columns.Add("pro_code", typeof(string));
            regmanpro.Columns.Add("proground_code", typeof(string));
            regmanpro.Columns.Add("probld_code", typeof(string));
            regmanpro.Columns.Add("probldfloor_code", typeof(string));
            regmanpro.Columns.Add("probldflat_code", typeof(string));
            regmanpro.Columns.Add("probldrom_code", typeof(string));
            regmanpro.Columns.Add("probldzone_code", typeof(string));
            regmanpro.Columns.Add("proland_code", typeof(string));
            regmanpro.Columns.Add("newyearcost", typeof(double));
            regmanpro.Columns.Add("oldyearcost", typeof(double));
            regmanpro.Columns.Add("newmonthcost", typeof(double));
            regmanpro.Columns.Add("oldmonthcost", typeof(double));
            regmanpro.Columns.Add("newsqcost", typeof(double));
            regmanpro.Columns.Add("oldsqcost", typeof(double));
            regmanpro.Columns.Add("fram", typeof(int));
            regmanpro.Columns.Add("fray", typeof(int));
            ds.Tables.Add(regmanpro);

            DataTable regmanadd = new DataTable("regcostsadd");
            regmanadd.Columns.Add("lealease_id", typeof(int));
            regmanadd.Columns.Add("leaseadd_id", typeof(int));
            regmanadd.Columns.Add("leaadd_id", typeof(int));
            regmanadd.Columns.Add("description", typeof(string));
            regmanadd.Columns.Add("newyearcost", typeof(double));
            regmanadd.Columns.Add("oldyearcost", typeof(double));
            regmanadd.Columns.Add("newmonthcost", typeof(double));
            regmanadd.Columns.Add("oldmonthcost", typeof(double));
            regmanadd.Columns.Add("newunitcost", typeof(double));
            regmanadd.Columns.Add("oldunitcost", typeof(double));
            regmanadd.Columns.Add("fram", typeof(int));
            regmanadd.Columns.Add("fray", typeof(int));
            ds.Tables.Add(regmanadd);
        }
        /// <summary>
        /// No lease row is loaded; one has to come from RegulateContractCosts(DataRow) or
        /// SetTestData before anything runs.
        /// </summary>
        public Regulering(int in_v_year, int in_v_month)
        {
            v_year = in_v_year;
            v_month = in_v_month;
            CreateRegDataSet();
        }
        /// <summary>
        /// Parses the id as a plain integer using invariant culture and formats it back, so only
        /// digits with an optional sign reach the SQL. Null, empty or non-numeric input throws
        /// FormatException, and an out-of-range value throws OverflowException.
        /// </summary>
        private static string LeaseIdLiteral(string lealeaseId)
        {
            long id = long.Parse((lealeaseId ?? "").Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
            return id.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Loads the lease by id and uses the current year and month as the run period. If no row
        /// is found, the lease row stays null, and later checks return the resulting error text as
        /// their message.
        /// </summary>
        public Regulering(string in_lealease_id)
        {
            DataTable dt_lealease = HelpClasses.GetDataTable("select * from lealease where lealease_id = " + LeaseIdLiteral(in_lealease_id));
            if (dt_lealease.Rows.Count > 0)
            {
                rec_lealease = dt_lealease.Rows[0];
                v_year = DateTime.Now.Year;
                v_month = DateTime.Now.Month;
                v_lealease_id = rec_lealease["lealease_id"].ToString();
                if (rec_lealease["sch_cpi_repeat"].ToString().Length > 0)
                {
                    v_sch_cpi_repeat = Convert.ToInt32(rec_lealease["sch_cpi_repeat"]);
                }

            }
            CreateRegDataSet();
        }
        /// <summary>
        /// Uses a lease row the caller has already read, with an explicit run period.
        /// </summary>
        public Regulering(DataRow in_rec_lealease, int in_v_year, int in_v_month)
        {
            rec_lealease = in_rec_lealease;
            if (rec_lealease["sch_cpi_repeat"].ToString().Length > 0)
            {
                v_sch_cpi_repeat = Convert.ToInt32(rec_lealease["sch_cpi_repeat"]);
            }
            v_year = in_v_year;
            v_month = in_v_month;
            v_lealease_id = rec_lealease["lealease_id"].ToString();
            CreateRegDataSet();
        }
        /// <summary>
        /// Undoes regulation for a lease. Each cost of each row is set to the first non-null old
        /// value stored for it, in ascending order, which is the smallest, and both cost tables are
        /// saved. Then every log row with this lease id or its negative is deleted. For example,
        /// logged old_cost_year values of 10000 and 10300 restore 10000. Costs with no logged value
        /// keep their current amount, and lealease's regulation dates are not touched.
        /// </summary>
        public static void TilbakestillRegulering(string lealeaseId)
        {
            lealeaseId = LeaseIdLiteral(lealeaseId);
            DataTable dtpro = HelpClasses.CreateDataTable("leasepro");
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtpro, "select * from leasepro where lealease_id =" + lealeaseId);

            foreach (DataRow dr in dtpro.Rows)
            {
                DataTable dtlast = HelpClasses.GetDataTable("select old_cost_year from leacpipro where old_cost_year is not null and lealease_id =" + lealeaseId + " and leasepro_id = " + dr["leasepro_id"].ToString() + " order by 1");
                if (dtlast.Rows.Count > 0)
                {
                    dr["cost_year"] = dtlast.Rows[0][0];
                }
                DataTable dtlastmnd = HelpClasses.GetDataTable("select old_cost_month from leacpipro where old_cost_month is not null and lealease_id =" + lealeaseId + " and leasepro_id = " + dr["leasepro_id"].ToString() + " order by 1");
                if (dtlastmnd.Rows.Count > 0)
                {
                    dr["cost_month"] = dtlastmnd.Rows[0][0];
                }
                DataTable dtlastsq = HelpClasses.GetDataTable("select old_cost_sq from leacpipro where old_cost_sq is not null and lealease_id =" + lealeaseId + " and leasepro_id = " + dr["leasepro_id"].ToString() + " order by 1");
                if (dtlastsq.Rows.Count > 0)
                {
                    dr["cost_sq"] = dtlastsq.Rows[0][0];
                }
            }
            DataSet ds = new DataSet();
            ds.Tables.Add(dtpro);
            // The leasepro changes are written before leaseadd is read, and both are written
            // before the log rows that supplied the old values are deleted.
            HelpClasses.UpdateTable(ds, "leasepro");

            DataTable dtadd = HelpClasses.CreateDataTable("leaseadd");
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtadd, "select * from leaseadd where lealease_id =" + lealeaseId);

            foreach (DataRow dr in dtadd.Rows)
            {
                DataTable dtlast = HelpClasses.GetDataTable("select old_cost_year from leacpiadd where old_cost_year is not null and lealease_id =" + lealeaseId + " and leaseadd_id = " + dr["leaseadd_id"].ToString() + " order by 1");
                if (dtlast.Rows.Count > 0)
                {
                    dr["cost_year"] = dtlast.Rows[0][0];
                }
                DataTable dtlastmnd = HelpClasses.GetDataTable("select old_cost_month from leacpiadd where old_cost_month is not null and lealease_id =" + lealeaseId + " and leaseadd_id = " + dr["leaseadd_id"].ToString() + " order by 1");
                if (dtlastmnd.Rows.Count > 0)
                {
                    dr["cost_month"] = dtlastmnd.Rows[0][0];
                }
                DataTable dtlastunit = HelpClasses.GetDataTable("select old_cost_unit from leacpiadd where old_cost_unit is not null and lealease_id =" + lealeaseId + " and leaseadd_id = " + dr["leaseadd_id"].ToString() + " order by 1");
                if (dtlastunit.Rows.Count > 0)
                {
                    dr["cost_unit"] = dtlastunit.Rows[0][0];
                }
            }

            ds.Tables.Add(dtadd);
            HelpClasses.UpdateTable(ds, "leaseadd");

            // Rows stored under the negative lease id are removed as well.
            HelpClasses.RunDeleteCommand("delete from leacpipro where lealease_id = " + lealeaseId + " or lealease_id = -" + lealeaseId);
            HelpClasses.RunDeleteCommand("delete from leacpiadd where lealease_id = " + lealeaseId + " or lealease_id = -" + lealeaseId);

        }

    }

}
