/*
 * Holds one lease contract as an in-memory DataSet. CreateDataSet builds the schema: a main
 * "lealease" table, child tables tied to it by relations on lealease_id, companion log tables
 * registered in a name map, and two free-standing tables for history and current rent prices. The
 * contract properties read the first lealease row, so the set must be loaded with that row before
 * they are used. CustomerInfoAsHTML builds the parties section from database lookups and, as a
 * side effect, fills the footer that ReportFooterAsHTML returns, so the footer must be read after
 * it. SetLeaAddInfo copies price defaults from leaaddtype into a caller's row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using CommonLibraries.DatabaseManager;
using FDVLib;
using HyperDocIntegration;
using Invoicing;
using System.Collections;

namespace FDVSQL.Objektklasser
{
    public partial class LeieKontrakt : cObject
    {
        #region constants

        /// <summary>
        /// Column-name constants for property object codes. They match, in upper case, the code
        /// columns that CreateDataSet adds to the currentrentprices table.
        /// </summary>
        private const string ProCode = "PRO_CODE";
        private const string ProBldCode = "PROBLD_CODE";
        private const string ProBldFloorCode = "PROBLDFLOOR_CODE";
        private const string ProBldRoomCode = "PROBLDROM_CODE";
        private const string ProBldFlatCode = "PROBLDFLAT_CODE";
        private const string ProLandCode = "PROLAND_CODE";
        private const string ProGroundCode = "PROGROUND_CODE";
        private const string ProBldZoneCode = "PROBLDZONE_CODE";

        #endregion


        #region variabler

        private object date_from;
        private object date_to;

        /// <summary>
        /// Maps a data table name to the name of its log table. CreateDataSet rebuilds it. Both
        /// leaseadd and leaseadd_enk point to leaseadd_log, and the leasesub pair shares
        /// leasesub_log in the same way, so one log table can serve several sources.
        /// </summary>
        private Hashtable ht_logtables;
        /// <summary>
        /// Lazy cache for ContractEcoOrgCodeForProperty. Null means the value has not been looked
        /// up yet. Once set, it is kept for the life of the object, even if the loaded contract row
        /// changes.
        /// </summary>
        private string contractEcoOrgCodeForProperty;

        #endregion


        #region properties
        /// <summary>
        /// Set only by the CustomerInfoAsHTML getter. It stays null until that getter has run at
        /// least once.
        /// </summary>
        private string _reportfooter;

        public static string LeaseProSQL
        {
            get { return s_leaseprosql; }
        }

        public static List<string> LeaseProDisplayFields
        {
            get { return leasepro_nodbfields; }
        }

        public static string LeaLeaseFeltliste
        {
            get { return lealease_feltliste; }
        }


        /// <summary>
        /// Exposes the table-to-log-table map filled in CreateDataSet. It is null before
        /// CreateDataSet has run.
        /// </summary>
        public Hashtable LogTables
        {
            get
            {
                return ht_logtables;
            }
        }

        /// <summary>
        /// This and the following contract properties read Rows[0] of lealease. They throw if the
        /// table has no rows. A DBNull field comes back as an empty string.
        /// </summary>
        public string LeaFreqType
        {
            get { return ds_object.Tables["lealease"].Rows[0]["leafreq_type"].ToString(); }
        }

        public string Lealease_ID
        {
            get { return ds_object.Tables["lealease"].Rows[0]["lealease_id"].ToString(); }
        }

        public string ContractID
        {
            get { return ds_object.Tables["lealease"].Rows[0]["lease_ident"].ToString(); }
        }

        public string ContractName
        {
            get { return ds_object.Tables["lealease"].Rows[0]["description"].ToString(); }
        }

        public string ContractStatus
        {
            get { return ds_object.Tables["lealease"].Rows[0]["lea_status"].ToString(); }
        }

        public string ContractEcoOrgCodeForProperty
        {
            get {
                // Queries only on first access. Later reads return the cached string without
                // touching the database.
                if (contractEcoOrgCodeForProperty == null)
                {
                    // min() collapses all matching pro rows into one value, so a property with
                    // several ecoorg codes yields the lowest one. The contract id is formatted
                    // straight into the SQL text.
                    contractEcoOrgCodeForProperty =
                        HelpClasses.GetDBText(String.Format(@"select min(ecoorg_code) from pro where pro_code = get_property_for_contract({0})", ds_object.Tables["lealease"].Rows[0]["lealease_id"])).ToString();
                }

                return contractEcoOrgCodeForProperty;
            }
        }

        public string ContractType
        {
            get
            {
                // Runs a fresh query on every access, with nothing cached. Single quotes in
                // lea_type are doubled so they survive inside the SQL string literal.
                return HelpClasses.GetDBText("select description from leatype where lea_type = '" + ds_object.Tables["lealease"].Rows[0]["lea_type"].ToString().Replace("'", "''") + "'").ToString();
            }
        }

        public bool IsDummy { get; set; }

        #endregion

        #region public functions

        /// <summary>
        /// Fills price fields of the given row from the first matching leaaddtype. The row's
        /// leaadd_id value is used as a description prefix, not as a numeric id. An empty value, or
        /// no match, leaves the row unchanged.
        /// </summary>
        public void SetLeaAddInfo(DataRow dr)
        {
            string s_leaaddname = dr["leaadd_id"].ToString();
            if (s_leaaddname.Length > 0)
            {
                DataTable dt = new DataTable();
                // The LIKE 'text%' match can hit several types. Ordering by leaadd_id makes the
                // one with the lowest id win. For example, with "Park" and the types "Parking" (id
                // 7) and "Park fee" (id 3), id 3 is used.
                ActiveDatabase.DatabaseHandler.GetDataTable(dt, "select * from leaaddtype where description like '" + s_leaaddname.Replace("'", "''") + "%' order by leaadd_id");
                if (dt.Rows.Count > 0)
                {
                    dr["article"] = dt.Rows[0]["article"];
                    // cost_sq is copied only when both tables have the column. cost_unit and
                    // unit_description are checked only on the target row.
                    if (dr.Table.Columns.Contains("cost_sq") && dt.Columns.Contains("cost_sq"))
                    {
                        dr["cost_sq"] = dt.Rows[0]["cost_sq"];
                    }
                    if (dr.Table.Columns.Contains("cost_unit"))
                    {
                        dr["cost_unit"] = dt.Rows[0]["cost_unit"];
                    }
                    if (dr.Table.Columns.Contains("unit_description"))
                    {
                        dr["unit_description"] = dt.Rows[0]["unit_description"];
                    }
                    // article, cost_month and cost_year are copied without a column check, so the
                    // target row must have these columns.
                    dr["cost_month"] = dt.Rows[0]["cost_month"];
                    dr["cost_year"] = dt.Rows[0]["cost_year"];
                }
            }
        }

        #endregion

        #region private functions

        /// <summary>
        /// Sums the lealog total_amount for this contract in one year. A row counts if its year
        /// column equals s_year, or if year is null and the year of date_due equals s_year. s_year
        /// is inserted into the SQL as-is, so it must be a plain numeric year.
        /// </summary>
        private double ContractSumYear(string s_year)
        {
            return HelpClasses.GetDBDouble("select sum(total_amount) from lealog where lealease_id = " + Lealease_ID + " and (year = " + s_year + " or (year is null and " + isyDBC.isyYearToInt("date_due") + " = " + s_year + "))");
        }

        /// <summary>
        /// Returns the HTML "PARTENE" block: one landlord table followed by one tenant table for
        /// each flagged lease representative. It also rebuilds _reportfooter. If nothing is found,
        /// it returns an empty string and leaves the footer empty.
        /// </summary>
        public string CustomerInfoAsHTML
        {
            get
            {
                // Falls back to company code "0" when the contract's ecocompany_code is empty, so
                // the lookup still runs with a defined key.
                string ecoCompanyCode = "0";
                string customerInfo = "";

                // Cleared on every call, so repeated reads of this property do not append
                // duplicate signature blocks.
                _reportfooter = "";

                if (ds_object.Tables["lealease"].Rows[0]["ecocompany_code"].ToString().Length > 0)
                {
                    ecoCompanyCode = ds_object.Tables["lealease"].Rows[0]["ecocompany_code"].ToString();
                }

                DataTable tEcoCompany = new DataTable("ecocompany");

                // The subquery adds the township name for the company's zip code as a zip_township
                // column.
                ActiveDatabase.DatabaseHandler.GetDataTable(tEcoCompany, @"select ecocompany.*, (Select zip_township from prozip where prozip.prozip_code = ecocompany.prozip_code) zip_township from ecocompany where ecocompany_code = '" + ecoCompanyCode.Replace("'", "''") + "'");

                // The landlord table is emitted only when exactly one company row is found. Zero
                // rows, or more than one, leave it out.
                if (tEcoCompany.Rows.Count == 1)
                {
                    // Every database value is HTML-encoded before it is placed in the markup.
                    customerInfo = @"<h5>PARTENE</h5><br><table style=""width:100%""><tr><td style=""width:15%"";""text-align:left;"">Utleier:</td><td style=""width:85%"";""text-align:left;"">" + WebUtility.HtmlEncode(tEcoCompany.Rows[0]["company_name"].ToString()) + @"</td></tr><tr><td style=""width:20%"";""text-align:left;"">Org.nr.:</td><td style=""width:80%"";""text-align:left;"">" + WebUtility.HtmlEncode(tEcoCompany.Rows[0]["org_ident"].ToString()) + @"</td></tr><tr><td style=""width:20%"";""text-align:left;"">Adresse:</td><td style=""width:80%"";""text-align:left;"">" + WebUtility.HtmlEncode(tEcoCompany.Rows[0]["address_1"].ToString() + ", " + tEcoCompany.Rows[0]["prozip_code"].ToString() + " " + tEcoCompany.Rows[0]["zip_township"].ToString()) + @"</td></tr><tr><td style=""width:20%"";""text-align:left;"">E-post:</td><td style=""width:80%"";""text-align:left;"">" + WebUtility.HtmlEncode(tEcoCompany.Rows[0]["email"].ToString()) + @"</td></tr></table>";
                }

                if (ds_object.Tables["leaserep"].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds_object.Tables["leaserep"].Rows)
                    {
                        // Only representatives whose contract_flag is "-1" count as contract
                        // parties. Each flagged row adds its own tenant table and its own footer
                        // block.
                        if (dr["contract_flag"].ToString() == "-1")
                        {
                            DataTable tEcoRep = new DataTable("ecorep");
                            ActiveDatabase.DatabaseHandler.GetDataTable(tEcoRep, "select ecorep.*, prozip.zip_township from ecorep LEFT JOIN prozip ON ecorep.prozip_code = prozip.prozip_code where ecorep.ecorep_id = " + dr["ecorep_id"]);

                            if (tEcoRep.Rows.Count == 1)
                            {
                                // The Org.nr. cell falls back to pers_ident when org_ident is
                                // empty. The address comes from GetCustomerAddress rather than
                                // from ecorep's own columns.
                                customerInfo = customerInfo + @"<br><table style=""width:100%""><tr><td style=""width:15%"";""text-align:left;"">Leietaker:</td><td style=""width:85%"";""text-align:left;"">" + WebUtility.HtmlEncode(tEcoRep.Rows[0]["name"].ToString()) + @"</td></tr><tr><td style=""width:20%"";""text-align:left;"">Org.nr.:</td><td style=""width:80%"";""text-align:left;"">" + WebUtility.HtmlEncode(tEcoRep.Rows[0]["org_ident"].ToString().Length > 0 ? tEcoRep.Rows[0]["org_ident"].ToString() : tEcoRep.Rows[0]["pers_ident"].ToString()) + @"</td></tr><tr><td style=""width:20%"";""text-align:left;"">Adresse:</td><td style=""width:80%"";""text-align:left;"">" + WebUtility.HtmlEncode(GetCustomerAddress(dr["ecorep_id"].ToString())) + @"</td></tr><tr><td style=""width:20%"";""text-align:left;"">E-post:</td><td style=""width:80%"";""text-align:left;"">" + WebUtility.HtmlEncode(tEcoRep.Rows[0]["email"].ToString()) + @"</td></tr></table>";
                            }

                            // The footer block depends only on the company lookup. If the
                            // representative lookup found nothing, the block is still written,
                            // with an empty tenant name.
                            if (tEcoCompany.Rows.Count == 1)
                            {
                                _reportfooter = _reportfooter + @"<table style=""width:100%""><tr><td style=""width:100%"";""text-align:left;"">" + WebUtility.HtmlEncode(tEcoCompany.Rows[0]["zip_township"].ToString()) + @", den</td></tr></table><br><table style=""width:100%""><tr><td style=""width:65%"";""text-align:left;"">Leier:</td><td style=""width:45%"";""text-align:left;""></td>Utleier:</tr></table><br><br><table style=""width:100%""><tr><td style=""width:65%"";""text-align:left;"">" + (tEcoRep.Rows.Count > 0 ? WebUtility.HtmlEncode(tEcoRep.Rows[0]["name"].ToString()) : string.Empty) + @"</td><td style=""width:45%"";""text-align:left;""></td>" + WebUtility.HtmlEncode(tEcoCompany.Rows[0]["company_name"].ToString()) + "</tr></table>";
                            }
                        }
                    }
                }
                return customerInfo;
            }
        }

        /// <summary>
        /// Returns "address_1, zip township" for a representative. It prefers the address of type
        /// "Fakturaadresse"; otherwise it uses the last row the query returned. With no rows, it
        /// returns an empty string.
        /// </summary>
        private string GetCustomerAddress(string ecorepId)
        {
            string retval = string.Empty;
            DataTable tRepAddress = new DataTable("repaddress");
            ActiveDatabase.DatabaseHandler.GetDataTable(tRepAddress, "select repaddress.*, prozip.zip_township from repaddress LEFT JOIN prozip ON repaddress.prozip_code = prozip.prozip_code where repaddress.ecorep_id = " + ecorepId);

            // Each pass overwrites retval. The loop stops as soon as a "Fakturaadresse" row has
            // been formatted. For rows [visit, Fakturaadresse, postal], the second one is
            // returned. With no such row, the last row wins, and the query sets no order.
            foreach (DataRow dr in tRepAddress.Rows)
            {
                retval = dr["address_1"].ToString() + ", " + dr["prozip_code"].ToString() + " " + dr["zip_township"].ToString();
                if (dr["repaddress_type"].ToString() == "Fakturaadresse")
                {
                    break;
                }
            }
            return retval;
        }

        /// <summary>
        /// Valid only after CustomerInfoAsHTML has been read; before that it returns null.
        /// </summary>
        public string ReportFooterAsHTML
        {
            get { return _reportfooter; }
        }

        #endregion

        #region overridde-functions

        /// <summary>
        /// Replaces both the dataset and the log-table map, so any data loaded before this call is
        /// discarded. Tables must be added before the relations that refer to them, which is why
        /// lealease comes first.
        /// </summary>
        protected override void CreateDataSet()
        {
            ht_logtables = new Hashtable();
            ds_object = new DataSet();

            ds_object.Tables.Add(HelpClasses.CreateDataTable("lealease"));
            // These extra columns are added on top of those that HelpClasses.CreateDataTable
            // supplies for lealease.
            ds_object.Tables["lealease"].Columns.Add(new DataColumn("signeddoc", typeof(byte[])));
            ds_object.Tables["lealease"].Columns.Add(new DataColumn("fakt_forrigeaar", typeof(double)));
            ds_object.Tables["lealease"].Columns.Add(new DataColumn("fakt_iaar", typeof(double)));
            // lealease_id is the key that every child relation refers to. New rows default to -1,
            // so under the primary key only one such unsaved row can exist at a time.
            ds_object.Tables["lealease"].PrimaryKey = new DataColumn[] { ds_object.Tables["lealease"].Columns["lealease_id"] };
            ds_object.Tables["lealease"].Columns["lealease_id"].DefaultValue = -1;

            ds_object.Tables.Add(HelpClasses.CreateDataTable("lealease_log"));
            ht_logtables.Add("lealease", "lealease_log");

            ds_object.Tables.Add(HelpClasses.CreateDataTable("leaserep"));
            ds_object.Tables["leaserep"].Columns.Add(new DataColumn("ecoreptypename", typeof(string)));

            // A DataRelation built with this constructor also creates constraints. A leaserep row
            // must therefore carry a lealease_id that exists in lealease, or be null.
            ds_object.Relations.Add(new DataRelation("lealease_leaserep", ds_object.Tables["lealease"].Columns["lealease_id"], ds_object.Tables["leaserep"].Columns["lealease_id"]));
            ds_object.Tables["leaserep"].PrimaryKey = new DataColumn[] { ds_object.Tables["leaserep"].Columns["leaserep_id"] };
            // As with lealease, only one leaserep row at a time can hold the default id -1 without
            // breaking the primary key.
            ds_object.Tables["leaserep"].Columns["leaserep_id"].DefaultValue = -1;

            ds_object.Tables.Add(HelpClasses.CreateDataTable("leaserep_log"));
            ht_logtables.Add("leaserep", "leaserep_log");

            // Must run after lealease exists, because it adds a relation to lealease.
            CreateLeaseProTable();

            ds_object.Tables.Add(HelpClasses.CreateDataTable("leasepro_log"));
            // leasepro_log gets the same kind of display columns as its source table. The map
            // entry follows on the next lines.
            ds_object.Tables["leasepro_log"].Columns.Add(new DataColumn("costsforunit", typeof(double)));
            ds_object.Tables["leasepro_log"].Columns.Add(new DataColumn("costunit", typeof(string)));
            ds_object.Tables["leasepro_log"].Columns.Add(new DataColumn("rent_object", typeof(string)));

            ht_logtables.Add("leasepro", "leasepro_log");

            // remark is added with no relation and no key.
            ds_object.Tables.Add(HelpClasses.CreateDataTable("remark"));

            ds_object.Tables.Add(HelpClasses.CreateDataTable("leaseadd"));
            // Extra display columns for the names of related cost, organisation and project codes,
            // added on top of leaseadd's own columns.
            ds_object.Tables["leaseadd"].Columns.Add(new DataColumn("cost_cat", typeof(string)));
            ds_object.Tables["leaseadd"].Columns.Add(new DataColumn("cost_type", typeof(string)));
            ds_object.Tables["leaseadd"].Columns.Add(new DataColumn("cost_flag", typeof(string)));
            ds_object.Tables["leaseadd"].Columns.Add(new DataColumn("costsforunit", typeof(double)));
            ds_object.Tables["leaseadd"].Columns.Add(new DataColumn("costunit", typeof(string)));
            ds_object.Tables["leaseadd"].Columns.Add(new DataColumn("costunittype", typeof(string)));
            ds_object.Tables["leaseadd"].Columns.Add(new DataColumn("property_name", typeof(string)));
            ds_object.Tables["leaseadd"].Columns.Add(new DataColumn("ecoorg_name", typeof(string)));
            ds_object.Tables["leaseadd"].Columns.Add(new DataColumn("ecoact_name", typeof(string)));
            ds_object.Tables["leaseadd"].Columns.Add(new DataColumn("ecocost_name", typeof(string)));
            ds_object.Tables["leaseadd"].Columns.Add(new DataColumn("ecoserv_name", typeof(string)));
            ds_object.Tables["leaseadd"].Columns.Add(new DataColumn("project_name", typeof(string)));

            ds_object.Relations.Add(new DataRelation("lealease_leaseadd", ds_object.Tables["lealease"].Columns["lealease_id"], ds_object.Tables["leaseadd"].Columns["lealease_id"]));

            // lealease_sup gets all its columns explicitly here. It has no relation, no key and no
            // log table.
            ds_object.Tables.Add(HelpClasses.CreateDataTable("lealease_sup"));
            ds_object.Tables["lealease_sup"].Columns.Add(new DataColumn("lealease_id", typeof(int)));
            ds_object.Tables["lealease_sup"].Columns.Add(new DataColumn("lease_ident", typeof(string)));
            ds_object.Tables["lealease_sup"].Columns.Add(new DataColumn("kundenavn", typeof(string)));
            ds_object.Tables["lealease_sup"].Columns.Add(new DataColumn("dsp_type", typeof(string)));
            ds_object.Tables["lealease_sup"].Columns.Add(new DataColumn("description", typeof(string)));
            ds_object.Tables["lealease_sup"].Columns.Add(new DataColumn("dsp_status", typeof(string)));
            ds_object.Tables["lealease_sup"].Columns.Add(new DataColumn("expiration_date", typeof(DateTime)));

            // Created with leaseadd as the second argument. It gets the same extra columns and its
            // own relation to lealease.
            ds_object.Tables.Add(HelpClasses.CreateDataTable("leaseadd_enk", "leaseadd"));
            ds_object.Tables["leaseadd_enk"].Columns.Add(new DataColumn("cost_cat", typeof(string)));
            ds_object.Tables["leaseadd_enk"].Columns.Add(new DataColumn("cost_type", typeof(string)));
            ds_object.Tables["leaseadd_enk"].Columns.Add(new DataColumn("cost_flag", typeof(string)));
            ds_object.Tables["leaseadd_enk"].Columns.Add(new DataColumn("costsforunit", typeof(double)));
            ds_object.Tables["leaseadd_enk"].Columns.Add(new DataColumn("costunit", typeof(string)));
            ds_object.Tables["leaseadd_enk"].Columns.Add(new DataColumn("costunittype", typeof(string)));
            ds_object.Tables["leaseadd_enk"].Columns.Add(new DataColumn("property_name", typeof(string)));
            ds_object.Tables["leaseadd_enk"].Columns.Add(new DataColumn("ecoorg_name", typeof(string)));
            ds_object.Tables["leaseadd_enk"].Columns.Add(new DataColumn("ecoact_name", typeof(string)));
            ds_object.Tables["leaseadd_enk"].Columns.Add(new DataColumn("ecocost_name", typeof(string)));
            ds_object.Tables["leaseadd_enk"].Columns.Add(new DataColumn("ecoserv_name", typeof(string)));
            ds_object.Tables["leaseadd_enk"].Columns.Add(new DataColumn("project_name", typeof(string)));

            ds_object.Relations.Add(new DataRelation("lealease_leaseadd_enk", ds_object.Tables["lealease"].Columns["lealease_id"], ds_object.Tables["leaseadd_enk"].Columns["lealease_id"]));


            ds_object.Tables.Add(HelpClasses.CreateDataTable("leaseadd_log"));
            // Hashtable keys must be unique. Each source table is registered once, while the log
            // table name may repeat.
            ht_logtables.Add("leaseadd", "leaseadd_log");
            ht_logtables.Add("leaseadd_enk", "leaseadd_log");


            ds_object.Tables.Add(HelpClasses.CreateDataTable("leasesub"));
            ds_object.Tables["leasesub"].Columns.Add(new DataColumn("cost_cat", typeof(string)));
            ds_object.Tables["leasesub"].Columns.Add(new DataColumn("cost_type", typeof(string)));
            ds_object.Tables["leasesub"].Columns.Add(new DataColumn("cost_flag", typeof(string)));
            ds_object.Tables["leasesub"].Columns.Add(new DataColumn("costsforunit", typeof(double)));
            ds_object.Tables["leasesub"].Columns.Add(new DataColumn("costunit", typeof(string)));
            ds_object.Tables["leasesub"].Columns.Add(new DataColumn("costunittype", typeof(string)));
            ds_object.Tables["leasesub"].Columns.Add(new DataColumn("property_name", typeof(string)));
            ds_object.Tables["leasesub"].Columns.Add(new DataColumn("ecoorg_name", typeof(string)));
            ds_object.Tables["leasesub"].Columns.Add(new DataColumn("ecoact_name", typeof(string)));
            ds_object.Tables["leasesub"].Columns.Add(new DataColumn("ecocost_name", typeof(string)));
            ds_object.Tables["leasesub"].Columns.Add(new DataColumn("ecoserv_name", typeof(string)));
            ds_object.Tables["leasesub"].Columns.Add(new DataColumn("project_name", typeof(string)));

            ds_object.Relations.Add(new DataRelation("lealease_leasesub", ds_object.Tables["lealease"].Columns["lealease_id"],
                                                     ds_object.Tables["leasesub"].Columns["lealease_id"]));



            // Built the same way as leaseadd_enk, using leasesub as the second argument.
            ds_object.Tables.Add(HelpClasses.CreateDataTable("leasesub_enk", "leasesub"));
            ds_object.Tables["leasesub_enk"].Columns.Add(new DataColumn("cost_cat", typeof(string)));
            ds_object.Tables["leasesub_enk"].Columns.Add(new DataColumn("cost_type", typeof(string)));
            ds_object.Tables["leasesub_enk"].Columns.Add(new DataColumn("cost_flag", typeof(string)));
            ds_object.Tables["leasesub_enk"].Columns.Add(new DataColumn("costsforunit", typeof(double)));
            ds_object.Tables["leasesub_enk"].Columns.Add(new DataColumn("costunit", typeof(string)));
            ds_object.Tables["leasesub_enk"].Columns.Add(new DataColumn("costunittype", typeof(string)));
            ds_object.Tables["leasesub_enk"].Columns.Add(new DataColumn("property_name", typeof(string)));
            ds_object.Tables["leasesub_enk"].Columns.Add(new DataColumn("ecoorg_name", typeof(string)));
            ds_object.Tables["leasesub_enk"].Columns.Add(new DataColumn("ecoact_name", typeof(string)));
            ds_object.Tables["leasesub_enk"].Columns.Add(new DataColumn("ecocost_name", typeof(string)));
            ds_object.Tables["leasesub_enk"].Columns.Add(new DataColumn("ecoserv_name", typeof(string)));
            ds_object.Tables["leasesub_enk"].Columns.Add(new DataColumn("project_name", typeof(string)));

            ds_object.Relations.Add(new DataRelation("lealease_leasesub_enk", ds_object.Tables["lealease"].Columns["lealease_id"],
                                                     ds_object.Tables["leasesub_enk"].Columns["lealease_id"]));


            ds_object.Tables.Add(HelpClasses.CreateDataTable("leasesub_log"));
            ht_logtables.Add("leasesub", "leasesub_log");
            ht_logtables.Add("leasesub_enk", "leasesub_log");



            // leaseorg follows the lealease/leaserep pattern: a relation to lealease, a primary
            // key on its own id and a default of -1.
            ds_object.Tables.Add(HelpClasses.CreateDataTable("leaseorg"));

            ds_object.Relations.Add(new DataRelation("lealease_leaseorg", ds_object.Tables["lealease"].Columns["lealease_id"],
                                                                        ds_object.Tables["leaseorg"].Columns["lealease_id"]));
            ds_object.Tables["leaseorg"].PrimaryKey = new DataColumn[] { ds_object.Tables["leaseorg"].Columns["leaseorg_id"] };
            ds_object.Tables["leaseorg"].Columns["leaseorg_id"].DefaultValue = -1;

            ds_object.Tables.Add(HelpClasses.CreateDataTable("leaseorg_log"));
            ht_logtables.Add("leaseorg", "leaseorg_log");

            // leavarsel is related to lealease but has no key and no log table.
            ds_object.Tables.Add(HelpClasses.CreateDataTable("leavarsel"));
            ds_object.Relations.Add(new DataRelation("lealease_leavarsel", ds_object.Tables["lealease"].Columns["lealease_id"],
                                                                        ds_object.Tables["leavarsel"].Columns["lealease_id"]));

            ds_object.Tables.Add(HelpClasses.CreateDataTable("leasepara"));
            ds_object.Tables["leasepara"].Columns.Add(new DataColumn("paragraph_ident", typeof(string)));
            ds_object.Tables["leasepara"].Columns.Add(new DataColumn("lea_type", typeof(string)));
            ds_object.Tables["leasepara"].Columns.Add(new DataColumn("edit_flag", typeof(int)));
            ds_object.Tables["leasepara"].Columns.Add(new DataColumn("copy_flag", typeof(int)));
            ds_object.Tables["leasepara"].Columns.Add(new DataColumn("paragraph_text", typeof(byte[])));

            ds_object.Relations.Add(new DataRelation("lealease_leasepara", ds_object.Tables["lealease"].Columns["lealease_id"],
                                                                        ds_object.Tables["leasepara"].Columns["lealease_id"]));
            // The key combines the paragraph id and the contract id, so the same paragraph id may
            // appear once per contract.
            ds_object.Tables["leasepara"].PrimaryKey = new DataColumn[] { ds_object.Tables["leasepara"].Columns["leaparagraph_id"], ds_object.Tables["leasepara"].Columns["lealease_id"] };
            // Locally added paragraphs get ids -1, -2, -3 and so on. Each new row is distinct
            // without a database round trip.
            ds_object.Tables["leasepara"].Columns["leaparagraph_id"].AutoIncrement = true;
            ds_object.Tables["leasepara"].Columns["leaparagraph_id"].AutoIncrementSeed = -1;
            ds_object.Tables["leasepara"].Columns["leaparagraph_id"].AutoIncrementStep = -1;

            ds_object.Tables.Add(HelpClasses.CreateDataTable("leasepara_log"));
            ht_logtables.Add("leasepara", "leasepara_log");

            // Links are keyed on the pair objectid1/objectid2, so each pair can appear only once.
            // objectid1 must match a lealease_id under the relation.
            ds_object.Tables.Add(HelpClasses.CreateDataTable("objekt_rel_i", "objekt_rel"));
            ds_object.Tables["objekt_rel_i"].Columns.Add(new DataColumn("dok_tittel", typeof(string)));
            ds_object.Tables["objekt_rel_i"].Columns.Add(new DataColumn("image_id", typeof(string)));
            ds_object.Tables["objekt_rel_i"].Columns.Add(new DataColumn("image", typeof(Byte[])));

            ds_object.Relations.Add(new DataRelation("lealease_objekt_rel_i", ds_object.Tables["lealease"].Columns["lealease_id"],
                                                                        ds_object.Tables["objekt_rel_i"].Columns["objectid1"]));
            ds_object.Tables["objekt_rel_i"].PrimaryKey = new DataColumn[] { ds_object.Tables["objekt_rel_i"].Columns["objectid1"], ds_object.Tables["objekt_rel_i"].Columns["objectid2"] };

            // Same link layout as objekt_rel_i, with document columns. Its relation is named
            // pro_objekt_rel_d, yet it ties objectid1 to lealease.
            ds_object.Tables.Add(HelpClasses.CreateDataTable("objekt_rel_d", "objekt_rel"));
            ds_object.Tables["objekt_rel_d"].Columns.Add(new DataColumn("dok_ref", typeof(string)));
            ds_object.Tables["objekt_rel_d"].Columns.Add(new DataColumn("dok_tittel", typeof(string)));
            ds_object.Tables["objekt_rel_d"].Columns.Add(new DataColumn("dok_type", typeof(string)));
            ds_object.Tables["objekt_rel_d"].Columns.Add(new DataColumn("dok_filnavn", typeof(string)));
            ds_object.Tables["objekt_rel_d"].Columns.Add(new DataColumn("doc_id", typeof(string)));
            ds_object.Tables["objekt_rel_d"].Columns.Add(new DataColumn("icon", typeof(Byte[])));
            ds_object.Tables["objekt_rel_d"].Columns.Add(new DataColumn("external_url", typeof(string)));
            ds_object.Tables["objekt_rel_d"].Columns.Add(new DataColumn("period_number", typeof(int)));
            ds_object.Tables["objekt_rel_d"].Columns.Add(new DataColumn("period_year", typeof(int)));

            ds_object.Relations.Add(new DataRelation("pro_objekt_rel_d", ds_object.Tables["lealease"].Columns["lealease_id"],
                                                                        ds_object.Tables["objekt_rel_d"].Columns["objectid1"]));
            ds_object.Tables["objekt_rel_d"].PrimaryKey = new DataColumn[] { ds_object.Tables["objekt_rel_d"].Columns["objectid1"], ds_object.Tables["objekt_rel_d"].Columns["objectid2"] };



            // Built locally instead of through HelpClasses. It records field changes as date,
            // table, field, description, old value and new value. modifiedDateTime is kept as a
            // string.
            DataTable tHistory = new DataTable("Historikk");
            tHistory.Columns.Add("dato", typeof(DateTime));
            tHistory.Columns.Add("tabellnavn", typeof(string));
            tHistory.Columns.Add("feltnavn", typeof(string));
            tHistory.Columns.Add("beskrivelse", typeof(string));
            tHistory.Columns.Add("gammelverdi", typeof(string));
            tHistory.Columns.Add("nyverdi", typeof(string));
            tHistory.Columns.Add("modifiedBy", typeof(string));
            tHistory.Columns.Add("modifiedDateTime", typeof(string));
            ds_object.Tables.Add(tHistory);



            // A local table with no relation or log entry. It holds code and name columns for each
            // property level next to list, contract and next-regulation price fields.
            DataTable tCurrentRentPrices = new DataTable("currentrentprices");
            tCurrentRentPrices.Columns.Add("sch_pricelist_flag", typeof(Int32));
            tCurrentRentPrices.Columns.Add("pro_code", typeof(string));
            tCurrentRentPrices.Columns.Add("probld_code", typeof(string));
            tCurrentRentPrices.Columns.Add("proland_code", typeof(string));
            tCurrentRentPrices.Columns.Add("proground_code", typeof(string));
            tCurrentRentPrices.Columns.Add("probldfloor_code", typeof(string));
            tCurrentRentPrices.Columns.Add("probldflat_code", typeof(string));
            tCurrentRentPrices.Columns.Add("probldzone_code", typeof(string));
            tCurrentRentPrices.Columns.Add("probldrom_code", typeof(string));
            tCurrentRentPrices.Columns.Add("pro_name", typeof(string));
            tCurrentRentPrices.Columns.Add("probld_name", typeof(string));
            tCurrentRentPrices.Columns.Add("proland_name", typeof(string));
            tCurrentRentPrices.Columns.Add("proground_name", typeof(string));
            tCurrentRentPrices.Columns.Add("probldfloor_name", typeof(string));
            tCurrentRentPrices.Columns.Add("probldflat_name", typeof(string));
            tCurrentRentPrices.Columns.Add("probldzone_name", typeof(string));
            tCurrentRentPrices.Columns.Add("probldrom_name", typeof(string));
            tCurrentRentPrices.Columns.Add("leaadd_name", typeof(string));
            tCurrentRentPrices.Columns.Add("leaadd_id", typeof(int));
            tCurrentRentPrices.Columns.Add("area", typeof(double));
            tCurrentRentPrices.Columns.Add("cost_sq", typeof(double));
            tCurrentRentPrices.Columns.Add("cost_month", typeof(double));
            tCurrentRentPrices.Columns.Add("cost_year", typeof(double));
            tCurrentRentPrices.Columns.Add("p_cost_year", typeof(double));
            tCurrentRentPrices.Columns.Add("p_cost_month", typeof(double));
            tCurrentRentPrices.Columns.Add("p_cost_sq", typeof(double));
            tCurrentRentPrices.Columns.Add("r_cost_month", typeof(double));
            tCurrentRentPrices.Columns.Add("existsinpricelist", typeof(string));
            tCurrentRentPrices.Columns.Add("existsincontractpricelist", typeof(string));
            tCurrentRentPrices.Columns.Add("nextregprice", typeof(string));

            ds_object.Tables.Add(tCurrentRentPrices);
        }


        /// <summary>
        /// Adds the leasepro table with display columns and two computed columns, then relates it
        /// to lealease. It expects lealease to exist already.
        /// </summary>
        private void CreateLeaseProTable()
        {
            ds_object.Tables.Add(HelpClasses.CreateDataTable("leasepro"));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("komm", typeof(string)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("gnr", typeof(string)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("bnr", typeof(string)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("fnr", typeof(string)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("snr", typeof(string)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("proobject_area", typeof(double)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("cost_period", typeof(double)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("calculated_cost_year", typeof(double)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("rent_object", typeof(string)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("rent_object_name", typeof(string)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("gateadresse", typeof(string)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("rent_address_1", typeof(string)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("rent_address_2", typeof(string)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("prozip_code", typeof(string)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("zip_township", typeof(string)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("ecoorg_name", typeof(string)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("ecoact_name", typeof(string)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("ecocost_name", typeof(string)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("ecoserv_name", typeof(string)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("project_name", typeof(string)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("leafreqtype_name", typeof(string)));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("estimated_common_pct", typeof(double)));
            // Expression columns are read-only and recompute when their inputs change. Area falls
            // back from area to proobject_area to 0, and the percentage from common_pct to
            // estimated_common_pct to 0. For example, area null, proobject_area 100 and
            // estimated_common_pct 12 give 100 × 1.12 = 112.
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("estimated_area", typeof(double), @"iif(area is not null, area, iif(proobject_area is not null, proobject_area, 0)) * (1 + (iif(common_pct is not null, common_pct, iif(estimated_common_pct is not null, estimated_common_pct, 0))/100))"));

            // Yearly cost per unit of object area, for example 240000 / 120 = 2000. When
            // proobject_area is null or 0, or the cost is null, it yields 0 instead of dividing by
            // zero.
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("cost_year_area", typeof(double), "iif(proobject_area is not null and proobject_area <> 0 and calculated_cost_year is not null, calculated_cost_year/proobject_area, 0)"));

            // Links each leasepro row to its contract through lealease_id, with the same
            // constraints as the other child relations.
            ds_object.Relations.Add(new DataRelation("lealease_leasepro", ds_object.Tables["lealease"].Columns["lealease_id"],
                                                        ds_object.Tables["leasepro"].Columns["lealease_id"]));
        }

        #endregion
    }
}
