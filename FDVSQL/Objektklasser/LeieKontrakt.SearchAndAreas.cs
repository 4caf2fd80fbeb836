/*
 * Searches the lealease table for lease contracts and derives figures for them: the last invoiced
 * period, the cost per invoicing period and per area unit, and the area of the object a lease row
 * points at. Both search methods read the LEALEASE column catalog and build a WHERE clause through
 * shared cObject builders. They then put the lease privilege filter first and fill the caller's
 * DataSet table "lealease" from lealease_feltliste plus three constant search columns.
 * CostYearArea depends on GetObjectArea, which, like GetLeaseArea, tries the most specific
 * property code on a row first and falls back to broader ones. DeleteObject removes a contract,
 * its sub-contracts and its dependent rows inside a transaction on ActiveDatabase.DatabaseHandler.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using FDVUserMessage;
using FDVLib;
using CommonLibraries.DatabaseManager;

namespace FDVSQL.Objektklasser
{
    public partial class LeieKontrakt : cObject
    {
        /// <summary>
        /// Runs a criteria search from the PanQuery items in qry_list and, when they yield any
        /// condition, fills ds table "lealease". Database errors are shown through cUserMessage and
        /// swallowed. The returned string stays "OK" in every case because error text travels in
        /// s_gsm, not s_ret, so a caller cannot tell a failed query from the result. s_foundcat is
        /// always set to the incoming s_cat.
        /// </summary>
        public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, 
            ArrayList qry_list, string s_cat, out string s_foundcat)
        {
            string s_ret = "OK";
            string s_gsm = "OK";

            s_foundcat = s_cat;

            try
            {
                // The catalog rows for LEALEASE, in column_id order, become the field list that is
                // handed to BuildAdvancedSearchWhere.
                DataSet ds_feltkatalog = new DataSet();
                s_gsm = conn.GetDataSet(ds_feltkatalog, "lealease", 
                    "select * from isyfdvtabcolumns where table_name = 'LEALEASE' order by column_id");
                if (s_gsm != "OK")
                    throw new DatabaseException(s_gsm);

                // If the catalog query produced no table, no search is run and ds is left as it
                // was.
                if (ds_feltkatalog.Tables["lealease"] != null)
                {
                    // Maps each lower-cased column name to its catalog data type. Binary columns
                    // are left out: on SQL Server any type ending in VARBINARY, on other providers
                    // any type ending in LOB.
                    Hashtable feltliste = new Hashtable();

                    foreach (DataRow dr_feltkatalog in ds_feltkatalog.Tables["lealease"].Rows)
                    {
                        if (cStartData.DBProvider == "SQLServer")
                        {
                            if (!dr_feltkatalog["data_type"].ToString().ToUpper().EndsWith("VARBINARY"))
                                feltliste.Add(dr_feltkatalog["column_name"].ToString().ToLower(),
                                    dr_feltkatalog["data_type"].ToString());
                        }
                        else
                        {
                            // This check does not upper-case the type first, so it only matches a
                            // type written as upper-case LOB.
                            if (!dr_feltkatalog["data_type"].ToString().EndsWith("LOB"))
                                feltliste.Add(dr_feltkatalog["column_name"].ToString().ToLower(),
                                    dr_feltkatalog["data_type"].ToString());
                        }
                    }

                    // Makes sure rep_ident and rep_name have an entry in the map, typed VARCHAR2,
                    // even when the catalog does not list them.
                    if (!feltliste.ContainsKey("rep_ident"))
                        feltliste.Add("rep_ident", "VARCHAR2");
                    if (!feltliste.ContainsKey("rep_name"))
                        feltliste.Add("rep_name", "VARCHAR2");

                    string s_where = "";

                    // Collects the conditions for internal_repid criteria. These are matched
                    // through leaserep and ecorep instead of a lealease column, so they are kept
                    // apart from the criteria given to the builder.
                    string hdl_where = "";

                    // Receives every criterion except internal_repid ones, in their original
                    // order, for BuildAdvancedSearchWhere.
                    ArrayList alist = new ArrayList();

                    foreach (cObject.PanQuery qry in qry_list)
                    {
                        string s_verdi = "%P_SEARCHPARAM_P%";
                        string s_unmodifiedsearchvalue = s_verdi;

                        // The value is upper-cased before any operator parsing, so quoted operands
                        // are always compared in upper case.
                        s_verdi = qry.fieldvalue.ToUpper();
                        s_unmodifiedsearchvalue = s_verdi;

                        string s_searchresultvalue = "";
                        bool isexpression = false;

                        // A value starting with ':' is a raw SQL expression. The colon is stripped
                        // and the rest is used unquoted and not upper-cased, so ':= 42' becomes '=
                        // 42'.
                        if (qry.fieldvalue.StartsWith(":"))
                        {
                            s_searchresultvalue = qry.fieldvalue.Substring(1);
                            isexpression = true;
                        }
                        else
                        {
                            // Otherwise GetWhereOperator returns the text placed before the
                            // operand and may rewrite s_verdi through ref. The operand is quoted
                            // with single quotes doubled, so O'NEIL becomes 'O''NEIL'.
                            s_searchresultvalue = cFunctions.GetWhereOperator(ref s_verdi)
                            + " '" + s_verdi.ToUpper().Replace("'", "''") + "'";
                        }

                        // An internal_repid criterion becomes a membership test: the lease must
                        // have a leaserep row whose ecorep matches. In the plain case the column
                        // is upper-cased to match the upper-cased value. An expression that
                        // already names ecorep.internal_repid is used as written; otherwise the
                        // column name is put in front of it.
                        if (qry.fieldname.ToLower() == "internal_repid")
                        {
                            if (!isexpression)
                                s_searchresultvalue = "upper(ecorep.internal_repid) " + s_searchresultvalue;
                            else
                                if (!s_searchresultvalue.ToLower().Contains("ecorep.internal_repid"))
                                    s_searchresultvalue = "ecorep.internal_repid " + s_searchresultvalue;

                            // Several internal_repid criteria each get their own sub-query and are
                            // joined with 'and'.
                            hdl_where += (hdl_where.Length == 0 ? "" : " and ")
                            + "lealease_id in (select leaserep.lealease_id "
                                + "from leaserep inner join ecorep on ecorep.ecorep_id = leaserep.ecorep_id "
                                + "where " + s_searchresultvalue + ")";
                        }
                        else
                        {
                            alist.Add(qry);
                        }
                    }

                    // When both parts exist they are combined as '(builder and repid)'; for
                    // example, 'a' and 'b' give '(a and b)'. When only the repid part exists, it
                    // is used alone.
                    s_where = cObject.BuildAdvancedSearchWhere(alist, s_cat.ToUpper(), s_cat.ToUpper(), feltliste);
                    if (hdl_where.Length > 0)
                        s_where = (s_where.Length == 0 ? hdl_where : "(" + s_where + " and " + hdl_where + ")");

                    // With no condition at all, nothing is queried, so an empty criteria list
                    // never returns the whole table.
                    if (s_where.Length > 0)
                    {
                        // The validlease privilege filter is placed first and joined with 'and'
                        // when it is non-empty.
                        string privs = cStartData.GetObjectPrivs("validlease", true);
                        if (privs.Length > 0)
                            s_where = privs + " and " + s_where;

                        string s_sql = "select " + lealease_feltliste + " from lealease";

                        // The main-contract sub-query in lealease_feltliste itself contains 'from
                        // lealease'. It is swapped for a marker so that the next Replace only
                        // changes the outer FROM, adding constant searchtype, searchdato and
                        // searchkategori columns. The marker is put back afterwards.
                        s_sql = s_sql.Replace("(select l2.lease_ident from lealease l2 where l2.lealease_id = lealease.main_lealease_id) hovedkontrakt, ",
                            "#hovedkontrakt#");
                        s_sql = s_sql.Replace("from lealease",
                            ", 'LEALEASE' as searchtype, null as searchdato, 'LEALEASE' as searchkategori from lealease");
                        // The WHERE clause is appended only after the 'from lealease' Replace, so
                        // any text in it that reads 'from lealease' is left untouched.
                        s_sql = s_sql + " where " + s_where;

                        s_sql = s_sql.Replace("#hovedkontrakt#",
                            "(select l2.lease_ident from lealease l2 where l2.lealease_id = lealease.main_lealease_id) hovedkontrakt, ");

                        // A failed query is raised as DatabaseException and ends in the catch
                        // below; ds may already have been changed by then.
                        s_gsm = conn.GetDataSet(ds, "lealease", s_sql);
                        if (s_gsm != "OK")
                            throw new DatabaseException(s_gsm);
                    }
                }
            }
            catch (DatabaseException databaseEx)
            {
                cUserMessage.ShowMessage(databaseEx.DatabaseMessage);
            }

            return s_ret;
        }

        /// <summary>
        /// Searches lealease for one free-text value. It uses the fields that cDBSearch.AddOneTable
        /// registers for the table plus a fixed set of extra text fields, and fills ds table
        /// "lealease". Unlike AdvancedSearch, a database error message is returned to the caller
        /// after being shown. An empty s_value returns "OK" without touching the database.
        /// </summary>
        public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, 
            string s_value, bool b_shownintree)
        {
            string s_ret = "OK";

            try
            {
                if (s_value.Length > 0)
                {
                    // The catalog is read only as an existence check; its rows are not used
                    // further in this method.
                    DataSet ds_feltkatalog = new DataSet();
                    s_ret = conn.GetDataSet(ds_feltkatalog, "lealease", 
                        "select * from isyfdvtabcolumns where table_name = 'LEALEASE' order by column_id");
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    if (ds_feltkatalog.Tables["lealease"] != null)
                    {
                        // The query object is built on ActiveDatabase.DatabaseHandler, while the
                        // data query itself later runs on conn.
                        cUserQuery qryobj = new cUserQuery(ActiveDatabase.DatabaseHandler);
                        qryobj.QryList = new ArrayList();

                        // Keys are "table;field" and are filled by AddOneTable; each key keeps a
                        // field from being added twice. Only the key is read; the stored value is
                        // never used.
                        Hashtable added_fields = new Hashtable();

                        cDBSearch.AddOneTable(ActiveDatabase.DatabaseHandler, ref qryobj, "lealease", ref added_fields);

                        // Each of the following blocks adds one TEKST criterion, all with the same
                        // fieldvalue, for a field that AddOneTable did not already supply. Each
                        // block then records that field's key.
                        if (!added_fields.ContainsKey("lealease;rep_ident"))
                        {
                            PanQuery qry = new PanQuery();
                            qry.fieldname = "rep_ident";
                            qry.tablename = "lealease";
                            qry.fieldtype = "TEKST";
                            qry.fieldvalue = "p_searchparam_p";
                            qryobj.QryList.Add(qry);
                            added_fields.Add("lealease;rep_ident", "test");
                        }

                        if (!added_fields.ContainsKey("lealease;rep_name"))
                        {
                            PanQuery qry = new PanQuery();
                            qry.fieldname = "rep_name";
                            qry.tablename = "lealease";
                            qry.fieldtype = "TEKST";
                            qry.fieldvalue = "p_searchparam_p";
                            qryobj.QryList.Add(qry);
                            added_fields.Add("lealease;rep_name", "test");
                        }

                        if (!added_fields.ContainsKey("lealease;grd_munic_code"))
                        {
                            PanQuery qry = new PanQuery();
                            qry.fieldname = "grd_munic_code";
                            qry.tablename = "lealease";
                            qry.fieldtype = "TEKST";
                            qry.fieldvalue = "p_searchparam_p";
                            qryobj.QryList.Add(qry);
                            added_fields.Add("lealease;grd_munic_code", "test");
                        }

                        if (!added_fields.ContainsKey("lealease;proaddress"))
                        {
                            PanQuery qry = new PanQuery();
                            qry.fieldname = "proaddress";
                            qry.tablename = "lealease";
                            qry.fieldtype = "TEKST";
                            qry.fieldvalue = "p_searchparam_p";
                            qryobj.QryList.Add(qry);
                            added_fields.Add("lealease;proaddress", "test");
                        }

                        if (!added_fields.ContainsKey("lealease;pronote"))
                        {
                            PanQuery qry = new PanQuery();
                            qry.fieldname = "pronote";
                            qry.tablename = "lealease";
                            qry.fieldtype = "TEKST";
                            qry.fieldvalue = "p_searchparam_p";
                            qryobj.QryList.Add(qry);
                            added_fields.Add("lealease;pronote", "test");
                        }

                        if (!added_fields.ContainsKey("lealease;leasepro_name"))
                        {
                            PanQuery qry = new PanQuery();
                            qry.fieldname = "leasepro_name";
                            qry.tablename = "lealease";
                            qry.fieldtype = "TEKST";
                            qry.fieldvalue = "p_searchparam_p";
                            qryobj.QryList.Add(qry);
                            added_fields.Add("lealease;leasepro_name", "test");
                        }

                        if (!added_fields.ContainsKey("lealease;leaseadd_description"))
                        {
                            PanQuery qry = new PanQuery();
                            qry.fieldname = "leaseadd_description";
                            qry.tablename = "lealease";
                            qry.fieldtype = "TEKST";
                            qry.fieldvalue = "p_searchparam_p";
                            qryobj.QryList.Add(qry);
                            added_fields.Add("lealease;leaseadd_description", "test");
                        }

                        string s_where = "";
                        // Combines s_value with every criterion collected in qryobj, for category
                        // LEALEASE.
                        s_where = cObject.BuildSimpleSearchWhere(s_value, qryobj, "LEALEASE");

                        // For tree display, leases whose lea_type is flagged as deleted in leatype
                        // are excluded. A null delete_flag counts as 'N', so only 'J' removes a
                        // type.
                        if (b_shownintree)
                        {
                            s_where = "(lea_type in (select lea_type from leatype where " +
                                isyDBC.isyNvl("delete_flag", "'N'") + " <> 'J')) and " + s_where;
                        }

                        if (s_where.Length > 0)
                        {
                            string privs = cStartData.GetObjectPrivs("validlease", true);
                            if (privs.Length > 0)
                                s_where = privs + " and " + s_where;

                            string s_sql = "select " + lealease_feltliste + " from lealease";

                            s_sql = s_sql.Replace("(select l2.lease_ident from lealease l2 where l2.lealease_id = lealease.main_lealease_id) hovedkontrakt, ", 
                                "#hovedkontrakt#");
                            // Here searchtype and searchkategori come from qryobj.ObjectCategory
                            // instead of the fixed 'LEALEASE' used by AdvancedSearch. The same
                            // marker swap protects the main-contract sub-query.
                            s_sql = s_sql.Replace("from lealease",
                                ", '" + qryobj.ObjectCategory + "' as searchtype, " +
                                 "null as searchdato, '" + qryobj.ObjectCategory + "' as searchkategori from lealease");
                            s_sql = s_sql + " where " + s_where;

                            s_sql = s_sql.Replace("#hovedkontrakt#",
                                "(select l2.lease_ident from lealease l2 where l2.lealease_id = lealease.main_lealease_id) hovedkontrakt, ");

                            // On failure s_ret already holds the error text, which the catch shows
                            // and the method then returns.
                            s_ret = conn.GetDataSet(ds, "lealease", s_sql);
                            if (s_ret != "OK")
                                throw new DatabaseException(s_ret);
                        }
                    }
                }
            }
            catch (DatabaseException databaseEx)
            {
                cUserMessage.ShowMessage(databaseEx.DatabaseMessage);
            }

            return s_ret;
        }

        /// <summary>
        /// Returns a lease's last invoiced period as 'from - to' in short dates of the current
        /// culture, or "" when none is found. lealease_id is concatenated unquoted into SQL, so it
        /// must be a bare numeric id. The DBFakturering parameter decides which log tables are
        /// read.
        /// </summary>
        public static string SistFakturert(string lealease_id)
        {
            if (cStartData.GetJTParameterBool("DBFakturering"))
            {
                try
                {
                    // The two maxima are taken independently over all 'F' log details, so they can
                    // come from different rows. If one row ends latest and another starts latest,
                    // the result pairs the second row's start with the first row's end.
                    DataTable dt_log = HelpClasses.GetDataTable(
                        "select max(lealogdet.date_from), max(lealogdet.date_to) " +
                            "from lealog inner join lealogdet on lealog.leaout_id = lealogdet.leaout_id " +
                            "where lealog.inv_type = 'F' and lealease_id = " + lealease_id);

                    // An aggregate always returns one row. With no matching details both values
                    // are DBNull, Convert.ToDateTime throws, and the empty catch turns that into
                    // "".
                    if (dt_log.Rows.Count > 0)
                    {
                        DateTime periode_fra = Convert.ToDateTime(dt_log.Rows[0][0]);
                        DateTime periode_til = Convert.ToDateTime(dt_log.Rows[0][1]);

                        return periode_fra.ToShortDateString() + " - " + periode_til.ToShortDateString();
                    }

                    return "";
                }
                catch
                {
                }
                return "";
            }
            else
            {
                // Without DBFakturering, the newest lealog row (by inv_period_from, then
                // inv_period_to) supplies the period. This branch has no try block, so a
                // conversion error reaches the caller.
                DataTable dt_log = HelpClasses.GetDataTable(
                    "select inv_period_from, inv_period_to from lealog where inv_type = 'F' and lealease_id = " + lealease_id +
                    " order by inv_period_from desc, inv_period_to desc");

                if (dt_log.Rows.Count > 0)
                {
                    // Either period column being empty in that newest row yields "", even if older
                    // rows hold both dates.
                    if (dt_log.Rows[0]["inv_period_from"].ToString().Length > 0 &&
                        dt_log.Rows[0]["inv_period_to"].ToString().Length > 0)
                    {
                        DateTime periode_fra = Convert.ToDateTime(dt_log.Rows[0]["inv_period_from"]);
                        DateTime periode_til = Convert.ToDateTime(dt_log.Rows[0]["inv_period_to"]);

                        return periode_fra.ToShortDateString() + " - " + periode_til.ToShortDateString();
                    }
                    else
                        return "";
                }
                else
                    return "";
            }
        }

        public static void ComputeEstimatedAmounts(string lealease_id)
        {
            DataTable dt = HelpClasses.GetDataTable("select rent_start_date, rent_end_date " +
                "from lealease where lealease_id = " + lealease_id);

        }

        /// <summary>
        /// Converts the yearly cost in column pref + "cost_year" to the amount per invoicing
        /// period, using leafreq_type read from lealease by the row's lealease_id. The row must
        /// contain both columns. Returns a boxed double, or null for an empty id, an empty cost or
        /// an unlisted frequency code.
        /// </summary>
        public static Object CostYearMonth(DataRow dr, string pref)
        {
            if (dr["lealease_id"].ToString().Length > 0)
            {
                string s_leafreq_type =
                    HelpClasses.GetDBText("select leafreq_type from lealease " +
                        "where lealease_id = " + dr["lealease_id"].ToString()).ToString();
                // The frequency is looked up before the cost is checked, so an empty cost still
                // costs one database round trip.
                if (dr[pref + "cost_year"].ToString().Length > 0)
                {
                    double s_cost_year = Convert.ToDouble(dr[pref + "cost_year"]);

                    // Each code Mn divides by 12/n: M1 by 12, M3 by 4, M12 by 1. For example,
                    // 120000 with M3 gives 30000.
                    if (s_leafreq_type == "M1")
                        return s_cost_year / 12.0;
                    else if (s_leafreq_type == "M2")
                        return s_cost_year / 6.0;
                    else if (s_leafreq_type == "M3")
                        return s_cost_year / 4.0;
                    else if (s_leafreq_type == "M4")
                        return s_cost_year / 3.0;
                    else if (s_leafreq_type == "M6")
                        return s_cost_year / 2.0;
                    else if (s_leafreq_type == "M12")
                        return s_cost_year;
                    return null;
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Yearly cost per area unit: cost_year divided by GetObjectArea(dr). For example, 120000
        /// over 400 gives 300.
        /// </summary>
        public static Object CostYearArea(DataRow dr, string pref)
        {
            double s_area = LeieKontrakt.GetObjectArea(dr);

            // A zero area returns null instead of dividing; an empty cost also returns null.
            if (s_area != 0)
            {
                if (dr[pref + "cost_year"].ToString().Length > 0)
                {
                    double s_cost_year = Convert.ToDouble(dr[pref + "cost_year"]);
                    return s_cost_year / s_area;
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns the area of the object a row references. A non-empty "area" column wins.
        /// Otherwise the most specific code present is looked up: room, flat, floor, zone (each
        /// also needing probld_code), then building, land, ground and property. Null areas read as
        /// 0 through isyNvl, and the result is 0 when no code is present.
        /// </summary>
        public static double GetObjectArea(DataRow dr)
        {
            double s_area = 0;
            string s_pro_code = "";
            string s_probld_code = "";
            string s_probldfloor_code = "";
            string s_probldrom_code = "";
            string s_probldflat_code = "";
            string s_proland_code = "";
            string s_proground_code = "";
            string s_probldzone_code = "";

            // The row's own area is used as given, even when it is 0.
            if (dr.Table.Columns.Contains("area") && dr["area"].ToString().Length > 0)
                s_area = Convert.ToDouble(dr["area"]);
            else
            {
                // Missing columns leave a code empty. Single quotes are doubled because every code
                // is placed inside a quoted SQL literal.
                if (dr.Table.Columns.Contains("pro_code"))
                    s_pro_code = dr["pro_code"].ToString().Replace("'", "''");
                if (dr.Table.Columns.Contains("probld_code"))
                    s_probld_code = dr["probld_code"].ToString().Replace("'", "''");
                if (dr.Table.Columns.Contains("probldfloor_code"))
                    s_probldfloor_code = dr["probldfloor_code"].ToString().Replace("'", "''");
                if (dr.Table.Columns.Contains("probldrom_code"))
                    s_probldrom_code = dr["probldrom_code"].ToString().Replace("'", "''");
                if (dr.Table.Columns.Contains("probldflat_code"))
                    s_probldflat_code = dr["probldflat_code"].ToString().Replace("'", "''");
                if (dr.Table.Columns.Contains("proland_code"))
                    s_proland_code = dr["proland_code"].ToString().Replace("'", "''");
                if (dr.Table.Columns.Contains("proground_code"))
                    s_proground_code = dr["proground_code"].ToString().Replace("'", "''");
                if (dr.Table.Columns.Contains("probldzone_code"))
                    s_probldzone_code = dr["probldzone_code"].ToString().Replace("'", "''");

                // A room, flat, floor or zone code without a building code is skipped, and the
                // chain moves on to the broader levels.
                if (s_probldrom_code.Length > 0 && s_probld_code.Length > 0)
                {
                    s_area = HelpClasses.GetDBDouble(
                        "select " + isyDBC.isyNvl("nta", "0") + " from probldrom where probld_code = '" +
                        s_probld_code + "' and probldrom_code = '" + s_probldrom_code + "'");
                }
                else if (s_probldflat_code.Length > 0 && s_probld_code.Length > 0)
                {
                    s_area = HelpClasses.GetDBDouble(
                        "select " + isyDBC.isyNvl("nta", "0") + " from probldflat where probld_code = '" +
                        s_probld_code + "' and probldflat_code = '" + s_probldflat_code + "'");
                }
                else if (s_probldfloor_code.Length > 0 && s_probld_code.Length > 0)
                {
                    s_area = HelpClasses.GetDBDouble(
                        "select " + isyDBC.isyNvl("net_area", "0") + " from probldfloor where probld_code = '" +
                        s_probld_code + "' and probldfloor_code = '" + s_probldfloor_code + "'");
                }
                else if (s_probldzone_code.Length > 0 && s_probld_code.Length > 0)
                {
                    s_area = HelpClasses.GetDBDouble(
                        "select " + isyDBC.isyNvl("nta", "0") + " from probldzone where probld_code = '" +
                        s_probld_code + "' and probldzone_code = '" + s_probldzone_code + "'");
                }
                else if (s_probld_code.Length > 0)
                {
                    // A building with no more specific code takes the largest of its summed floor
                    // net_area, room nta and flat nta. For example, floors 500, rooms 450 and
                    // flats 0 give 500.
                    double s_hdl;
                    s_hdl = HelpClasses.GetDBDouble(
                        "select sum(" + isyDBC.isyNvl("net_area", "0") + ") from probldfloor where probld_code = '" +
                        s_probld_code + "'");
                    s_area = s_hdl;
                    s_hdl = HelpClasses.GetDBDouble(
                        "select sum(" + isyDBC.isyNvl("nta", "0") + ") from probldrom where probld_code = '" +
                        s_probld_code + "'");
                    if (s_hdl > s_area)
                        s_area = s_hdl;
                    s_hdl = HelpClasses.GetDBDouble(
                        "select sum(" + isyDBC.isyNvl("nta", "0") + ") from probldflat where probld_code = '" +
                        s_probld_code + "'");
                    if (s_hdl > s_area)
                        s_area = s_hdl;
                    // The building's own bya is used only when all three sums came out as 0.
                    if (s_area == 0)
                        s_area = HelpClasses.GetDBDouble(
                            "select " + isyDBC.isyNvl("bya", "0") + " from probld where probld_code = '" + s_probld_code + "'");
                }
                else if (s_proland_code.Length > 0)
                {
                    s_area = HelpClasses.GetDBDouble(
                        "select " + isyDBC.isyNvl("area", "0") + " from proland where proland_code = '" +
                        s_proland_code + "'");
                }
                else if (s_proground_code.Length > 0)
                {
                    s_area = HelpClasses.GetDBDouble(
                        "select " + isyDBC.isyNvl("area", "0") + " from proground where proground_code = '" +
                        s_proground_code + "'");
                }
                else if (s_pro_code.Length > 0)
                {
                    if (s_area == 0)
                        s_area = HelpClasses.GetDBDouble(
                            "select " + isyDBC.isyNvl("area", "0") + " from pro where pro_code = '" + s_pro_code + "'");
                }
            }
            return s_area;
        }

        /// <summary>
        /// Resolves the leased area of a lease object row, using the area fields set in LeaseHelper
        /// instead of fixed columns. Order: room, flat, zone, floor (each with a building code),
        /// building, land, ground, property; zone is checked before floor here, unlike in
        /// GetObjectArea. Returns 0 for a null row or when no code is present.
        /// </summary>
        public static double GetLeaseArea(DataRow leaseObjectRow)
        {
            if (leaseObjectRow == null)
                return 0;

            Dictionary<string, string> values = new Dictionary<string, string>();

            // Only codes whose column exists and is non-empty are collected, so a missing column
            // and an empty value behave alike. Quotes are doubled for the SQL literals.
            foreach (string proCodeName in ProCodes)
            {
                if (leaseObjectRow.Table.Columns.Contains(proCodeName) &&
                    leaseObjectRow[proCodeName].ToString().Length > 0)
                {
                    values.Add(proCodeName, leaseObjectRow[proCodeName].ToString().Replace("'", "''"));
                }
            }

            double area = 0;

            // Room, flat, zone, floor, building and property rows count only when delete_flag,
            // null read as 0, equals 0. Land and ground rows are not filtered this way.
            if (values.ContainsKey(ProBldRoomCode) && values.ContainsKey(ProBldCode))
            {
                area = HelpClasses.GetDBDouble(string.Format(
                    "select {0} from probldrom where {1} = 0 and probld_code = '{2}' and probldrom_code = '{3}'",
                    isyDBC.isyNvl(LeaseHelper.LeaseAreaFieldForRoom, "0"), isyDBC.isyNvl("delete_flag", "0"),
                    values[ProBldCode], values[ProBldRoomCode]));
            }
            else if (values.ContainsKey(ProBldFlatCode) && values.ContainsKey(ProBldCode))
            {
                // When the configured field is null, the result falls back to a database function.
                // The function's BTA variant is used when the configured field name is "BTA", and
                // the NTA variant for any other name.
                string defaultFunction = LeaseHelper.LeaseAreaFieldForFlat == "BTA" ? 
                    "get_acc_bta_for_flat" : "get_acc_nta_for_flat";

                        area = HelpClasses.GetDBDouble(
                            string.Format("select {0} from probldflat where probld_code = '{1}' and probldflat_code = '{2}' and {3} = 0",
                            isyDBC.isyNvl(LeaseHelper.LeaseAreaFieldForFlat, defaultFunction + "(probld_code, probldflat_code)"),
                            values[ProBldCode], values[ProBldFlatCode], isyDBC.isyNvl("delete_flag", "0")));
            }
            else if (values.ContainsKey(ProBldZoneCode) && values.ContainsKey(ProBldCode))
            {
                string defaultFunction = LeaseHelper.LeaseAreaFieldForZone == "BTA" ?
                    "get_acc_bta_for_zone" : "get_acc_nta_for_zone";

                area = HelpClasses.GetDBDouble(
                    string.Format("select {0} from probldzone where {1} = 0 and probld_code = '{2}' and probldzone_code = '{3}'",
                    isyDBC.isyNvl(LeaseHelper.LeaseAreaFieldForZone, defaultFunction + "(probld_code, probldzone_code)"),
                    isyDBC.isyNvl("delete_flag", "0"), values[ProBldCode], values[ProBldZoneCode]));
            }
            else if (values.ContainsKey(ProBldFloorCode) && values.ContainsKey(ProBldCode))
            {
                string defaultFunction = LeaseHelper.LeaseAreaFieldForFloor == "BTA" ?
                    "get_acc_bta_for_floor" : "get_acc_nta_for_floor";

                // The floor case wraps the value in sum() over the floor matching both codes.
                area = HelpClasses.GetDBDouble(
                    string.Format("select sum({0}) from probldfloor where probld_code = '{1}' and probldfloor_code = '{2}' and {3} = 0",
                    isyDBC.isyNvl(LeaseHelper.LeaseAreaFieldForFloor, defaultFunction + "(probld_code, probldfloor_code)"),
                    values[ProBldCode], values[ProBldFloorCode], isyDBC.isyNvl("delete_flag", "0")));
            }
            else if (values.ContainsKey(ProBldCode))
            {
                string defaultFunction = LeaseHelper.LeaseAreaFieldForBuilding == "BTA" ?
                    "get_acc_bta_for_building" : "get_acc_nta_for_building";
                
                // At building and property level the fallback functions take only the building or
                // property code.
                area = HelpClasses.GetDBDouble(
                    string.Format("select {0} from probld where {1} = 0 and probld_code = '{2}'",
                    isyDBC.isyNvl(LeaseHelper.LeaseAreaFieldForBuilding, defaultFunction + "(probld_code)"),
                    isyDBC.isyNvl("delete_flag", "0"), values[ProBldCode]));
            }
            else if (values.ContainsKey(ProLandCode))
            {
                // Land and ground always read their plain area column, whatever the LeaseHelper
                // settings are.
                area = HelpClasses.GetDBDouble(
                    string.Format("select {0} from proland where proland_code = '{1}'",
                    isyDBC.isyNvl("area", "0"), values[ProLandCode]));
            }
            else if (values.ContainsKey(ProGroundCode))
            {
                area = HelpClasses.GetDBDouble(
                    string.Format("select {0} from proground where proground_code = '{1}'",
                    isyDBC.isyNvl("area", "0"), values[ProGroundCode]));
            }
            else if (values.ContainsKey(ProCode))
            {
                string defaultFunction = LeaseHelper.LeaseAreaFieldForProperty == "BTA" ?
                    "get_acc_bta_for_property" : "get_acc_nta_for_property";

                area = HelpClasses.GetDBDouble(
                    string.Format("select {0} from pro where {1} = 0 and pro.pro_code = '{2}'",
                    isyDBC.isyNvl(LeaseHelper.LeaseAreaFieldForProperty, defaultFunction + "(pro_code)"),
                    isyDBC.isyNvl("delete_flag", "0"), values[ProCode]));
            }

            return area;
        }

        /// <summary>
        /// Deletes a lease contract and all rows tied to it, after checking the UTLEIE delete
        /// privilege. Sub-contracts are deleted first by recursive calls with recursive = true, so
        /// only the outermost call shows an error message. Returns "OK", or the error text after
        /// rolling back. Without the privilege, the work is rolled back and a message shown, yet
        /// the result is still "OK".
        /// </summary>
        public static string DeleteObject(string s_lealease_id, bool recursive = false)
        {
            string s_ret = "OK";
            // Every call, recursive ones included, issues its own BeginTransaction and later its
            // own Commit or Rollback on the shared handler.
            ActiveDatabase.DatabaseHandler.BeginTransaction();
            try
            {
                if (cStartData.CheckDeletePriv("UTLEIE"))
                {
                    DataTable dt_subcontracts = HelpClasses.GetDataTable(
                        string.Format("select lealease_id from lealease where main_lealease_id = {0}", s_lealease_id));

                    foreach (DataRow dr_subcontract in dt_subcontracts.Rows)
                    {
                        // A failed sub-contract delete has already rolled back and returned its
                        // message. Rethrowing that message makes this level roll back too and
                        // return the same text.
                        string s_sret = DeleteObject(
                            dr_subcontract["lealease_id"].ToString(), true);
                        if (s_sret != "OK")
                            throw new DatabaseException(s_sret);
                    }

                    // Image and document links of the contract are removed from objekt_rel by
                    // their reltype.
                    HelpClasses.RunDeleteCommand2(string.Format("delete from objekt_rel where objectid1 = {0} and reltype = 'LEALEASE_IMAGE'",
                        s_lealease_id));
                    HelpClasses.RunDeleteCommand2(string.Format("delete from objekt_rel where objectid1 = {0} and reltype = 'LEALEASE_DOC'",
                        s_lealease_id));
                    HelpClasses.RunDeleteCommand2("delete from leacpipro where lealease_id = " + s_lealease_id);
                    HelpClasses.RunDeleteCommand2("delete from leacpiadd where lealease_id = " + s_lealease_id);
                    HelpClasses.RunDeleteCommand2("delete from leasepara where lealease_id = " + s_lealease_id);
                    HelpClasses.RunDeleteCommand2("delete from leaseorg where lealease_id = " + s_lealease_id);
                    HelpClasses.RunDeleteCommand2("delete from leasesub where lealease_id = " + s_lealease_id);
                    HelpClasses.RunDeleteCommand2("delete from leaseadd where lealease_id = " + s_lealease_id);
                    HelpClasses.RunDeleteCommand2("delete from leasepro where lealease_id = " + s_lealease_id);
                    HelpClasses.RunDeleteCommand2("delete from leaserep where lealease_id = " + s_lealease_id);
                    // Detail rows are deleted before their headers because they are found through
                    // sub-queries on the header table. Once leaout or leaout_prog rows are gone,
                    // these sub-queries would match nothing.
                    HelpClasses.RunDeleteCommand2(string.Format("delete from leaoutdet where leaout_id in (select leaout_id from leaout where lealease_id = {0})",
                        s_lealease_id));
                    HelpClasses.RunDeleteCommand2("delete from leaout where lealease_id = " + s_lealease_id);
                    HelpClasses.RunDeleteCommand2(string.Format("delete from leaoutdet_prog where leaout_id in (select leaout_id from leaout_prog where lealease_id = {0})",
                        s_lealease_id));
                    HelpClasses.RunDeleteCommand2("delete from leaout_prog where lealease_id = " + s_lealease_id);
                    // remark keeps the key as text, so the id is quoted here, unlike in the other
                    // deletes.
                    HelpClasses.RunDeleteCommand2(string.Format("delete from remark where pk_1_value = '{0}' and table_name = 'LEALEASE'",
                        s_lealease_id));
                    
                    HelpClasses.RunDeleteCommand2("delete from leavarsel where lealease_id = " + s_lealease_id);
                    HelpClasses.RunDeleteCommand2("delete from leaseproreg where lealease_id = " + s_lealease_id);
                    // Warning and rent-update letters hang on the approvals, not on the lease, so
                    // they are reached through rent_update_approval before its rows and details
                    // are removed.
                    HelpClasses.RunDeleteCommand2(string.Format(
                        "delete from objekt_rel where objectid1 in (select rent_update_approval_id from rent_update_approval where lealease_id = {0}) " +
                        "and (reltype = 'WARNING_LETTER' or reltype = 'RENT_UPDATE_LETTER' )",
                            s_lealease_id));
                    HelpClasses.RunDeleteCommand2(string.Format("delete from rent_update_approval_detail where rent_update_approval_id in (select rent_update_approval_id from rent_update_approval where lealease_id = {0})",
                        s_lealease_id));
                    HelpClasses.RunDeleteCommand2("delete from rent_update_approval where lealease_id = " + s_lealease_id);
                    HelpClasses.RunDeleteCommand2("delete from rent_update_deviation where lealease_id = " + s_lealease_id);

                    HelpClasses.RunDeleteCommand2(string.Format("delete from objekt_rel where objectid1 in (select leaout_id from leaout where lealease_id = {0}) and reltype = 'INVOICE_DOC'",
                        s_lealease_id));
                    HelpClasses.RunDeleteCommand2(string.Format("delete from leaturndet where leaturn_id in (select leaturn_id from leaturn where lealease_id = {0})",
                        s_lealease_id));
                    HelpClasses.RunDeleteCommand2(string.Format("delete from leaturn where lealease_id = {0}", s_lealease_id));

                    HelpClasses.RunDeleteCommand2(
                      string.Format("delete from leaconcept where lealease_id = {0}", s_lealease_id));

                    // The contract row and then its log tables are deleted; all of this is
                    // committed together with the deletes above.
                    HelpClasses.RunDeleteCommand2("delete from lealease where lealease_id = " + s_lealease_id);
                    HelpClasses.RunDeleteCommand2("delete from lealease_log where lealease_id = " + s_lealease_id);
                    HelpClasses.RunDeleteCommand2("delete from leaseadd_log where lealease_id = " + s_lealease_id);
                    HelpClasses.RunDeleteCommand2("delete from leasepara_log where lealease_id = " + s_lealease_id);
                    HelpClasses.RunDeleteCommand2("delete from leasepro_log where lealease_id = " + s_lealease_id);
                    HelpClasses.RunDeleteCommand2("delete from leaserep_log where lealease_id = " + s_lealease_id);
                    HelpClasses.RunDeleteCommand2("delete from leasesub_log where lealease_id = " + s_lealease_id);

                    // The commit is reached only if no delete threw.
                    ActiveDatabase.DatabaseHandler.Commit();
                }
                else
                {
                    // No row has been deleted yet at this point, so the rollback only ends the
                    // transaction opened above.
                    ActiveDatabase.DatabaseHandler.Rollback();
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("LEALEASEDELETE"));
                }
            }
            catch (DatabaseException dbex)
            {
                // Both catch blocks roll back, show the error only at the top level, and return
                // the message so a parent call can rethrow it.
                ActiveDatabase.DatabaseHandler.Rollback();
                if(!recursive)
                    cUserMessage.ShowMessage(string.Format(cJTApplicationText.GetUserMessage("ErrorOccuredWhenDeleting"),dbex.DatabaseMessage));
                s_ret = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                ActiveDatabase.DatabaseHandler.Rollback();
                if(!recursive)
                    cUserMessage.ShowMessage(string.Format(cJTApplicationText.GetUserMessage("ErrorOccuredWhenDeleting"),ex.Message));
                s_ret = ex.Message;
            }
            return s_ret;
        }
    }
}
