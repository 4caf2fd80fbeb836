/*
 * Reads cleaning tasks from ccromservice into an in-memory DataSet, optionally narrowed to one
 * building, room or floor. The constructor takes those filters from a list of query objects and
 * immediately calls HentRenholdsoppgaver. That method builds a task table and a cleaner table
 * linked by mworkshop_code through the relation RENHOLDERE, fills both, and records display
 * captions in two Hashtables. DSData, ColSetup and ColSetupDetail expose the results. A query that
 * does not return "OK" raises a DatabaseException carrying the handler's message.
 */
using System;
using System.Collections;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;

namespace FDVSQL.Renhold
{
    public class Renholdsliste
    {
        /// <summary>
        /// Set from the filter in the constructor; each one given limits the rows read from
        /// ccromservice to that building, room or floor.
        /// </summary>
        private string probld_code;
        private string probldrom_code;
        private string probldfloor_code;

        /// <summary>
        /// Replaced by a new DataSet on every call to HentRenholdsoppgaver, so a reference taken
        /// from DSData before a reload keeps the old data.
        /// </summary>
        private DataSet ds;
        public DataSet DSData
        {
            get { return ds; }
        }
        /// <summary>
        /// Maps each task-table column name to its Norwegian display caption. mworkshop_code is the
        /// one task column with no entry here.
        /// </summary>
        private Hashtable ht_columns;
        public Hashtable ColSetup
        {
            get { return ht_columns; }
        }
        /// <summary>
        /// Caption map for the cleaner table. Only navn has an entry; its mworkshop_code key column
        /// has none.
        /// </summary>
        private Hashtable ht_columns_detail;
        public Hashtable ColSetupDetail
        {
            get { return ht_columns_detail; }
        }

        /// <summary>
        /// Builds the SQL, the two tables and their relation, then runs two queries into them. The
        /// aliases in the select are the same names as the columns defined below.
        /// </summary>
        public void HentRenholdsoppgaver()
        {
            // Each named value is found by a correlated subquery on the row's own codes, so the
            // result has one row per ccromservice row. Room function, function type, floor
            // covering and area factor all come from the matching probldrom row. Figures are
            // rounded to two decimals, and manual_edit_flag -1 shows as 'Ja' while any other value
            // shows as 'Nei'.
            string s_sql = "select (select name from probld where probld_code = cc.probld_code) as probld_name, " +
                "(select probldrom_code || ' - ' || description from probldrom where probld_code = cc.probld_code and probldrom_code = cc.probldrom_code) as probldrom_name, " +
                "case when cc.pro_code = null then null else (select name from pro where pro_code = cc.pro_code) end as pro_name, " +
                "case when cc.probldfloor_code = null then null else " +
                "(select description from probldfloor where probld_code = cc.probld_code and probldfloor_code = cc.probldfloor_code) end as probldfloor_name, " +
                "(select description from mwotask where mwotask_code = cc.mwotask_code) as mwotask_name, " +
                "case when cc.mworkshop_code = null then null else " +
                "(select description from mworkshop where mworkshop_code = cc.mworkshop_code) end as mworkshop_name, " +
                "(select description from astcls where astcls_code in " +
                "(select r.astcls_code from probldrom r where r.probld_code = cc.probld_code and r.probldrom_code = cc.probldrom_code)) as astcls_name, " +
                "(select at.description from astclstype at join probldrom r on at.astcls_code = r.astcls_code and at.astclstype_code = r.astclstype_code " +
                "where r.probld_code = cc.probld_code and r.probldrom_code = cc.probldrom_code) as astclstype_name, " +
                "(select fc.description from probldromfctype fc, probldrom r " +
                "where fc.probldromfc_type = r.probldromfc_type and r.probld_code = cc.probld_code and r.probldrom_code = cc.probldrom_code) as probldromfc_name, " +
                "(select r.ccmod_factor_pct from probldrom r where r.probld_code = cc.probld_code and r.probldrom_code = cc.probldrom_code) as ccmod_factor_pct, " +
                "mworkshop_code, " +
                "round(area, 2) area, round(cleaning_time_min, 2) cleaning_time_min, round(avg_week_frequency, 2) avg_week_frequency, round(avg_week_cls_time_hrs, 2) avg_week_cls_time_hrs, round(avg_year_cls_time_hrs, 2) avg_year_cls_time_hrs, " +
                "case when cc.ccqaprofile_code = null then null else " +
                "(select description from ccqaprofile where ccqaprofile_code = cc.ccqaprofile_code) end as ccqaprofile_name, " +
                "case when cc.mwoprocplan_code = null then null else " +
                "(select description_no from mwoprocplan where mwoprocplan_code = cc.mwoprocplan_code) end as mwoprocplan_name, " +
                "case when cc.mwoweekplan_code = null then null else " +
                "(select description_no from mwoweekplan where mwoweekplan_code = cc.mwoweekplan_code) end as mwoweekplan_name, " +
                "case when manual_edit_flag = -1 then 'Ja' else 'Nei' end overstyrt " +
                "from ccromservice cc";
            // The conditions are added in the same order as the parameter values further down,
            // each guarded by the same IsNullOrEmpty test. A placeholder and its value therefore
            // always appear or vanish together.
            string s_where = "";
            if (!string.IsNullOrEmpty(probld_code)) s_where += " and cc.probld_code = ?";
            if (!string.IsNullOrEmpty(probldrom_code)) s_where += " and cc.probldrom_code = ?";
            if (!string.IsNullOrEmpty(probldfloor_code)) s_where += " and cc.probldfloor_code = ?";
            // Every condition starts with " and", and Substring(4) drops the first one. With
            // building and floor set this gives " where cc.probld_code = ? and cc.probldfloor_code
            // = ?". With no filter, no where clause is added and every row is read.
            if (s_where.Length > 0) s_sql += " where" + s_where.Substring(4);

            // Created before the tables so the relation and both queries work on the same set.
            ds = new DataSet();

            ht_columns = new Hashtable();
            // Numeric columns are typed double and the rest string; each column's caption is added
            // next to it.
            DataTable dtOppgaver = new DataTable("renholdsoppgaver");
            dtOppgaver.Columns.Add(new DataColumn("probld_name", typeof(string)));
            ht_columns.Add("probld_name", "Bygning");
            dtOppgaver.Columns.Add(new DataColumn("probldrom_name", typeof(string)));
            ht_columns.Add("probldrom_name", "Rom");
            dtOppgaver.Columns.Add(new DataColumn("pro_name", typeof(string)));
            ht_columns.Add("pro_name", "Eiendom");
            dtOppgaver.Columns.Add(new DataColumn("probldfloor_name", typeof(string)));
            ht_columns.Add("probldfloor_name", "Etasje");
            dtOppgaver.Columns.Add(new DataColumn("mwotask_name", typeof(string)));
            ht_columns.Add("mwotask_name", "Oppgave");
            dtOppgaver.Columns.Add(new DataColumn("mworkshop_name", typeof(string)));
            ht_columns.Add("mworkshop_name", "Renholdsteam");
            dtOppgaver.Columns.Add(new DataColumn("astcls_name", typeof(string)));
            ht_columns.Add("astcls_name", "Romfunksjon");
            dtOppgaver.Columns.Add(new DataColumn("astclstype_name", typeof(string)));
            ht_columns.Add("astclstype_name", "Romfunksjonstype");
            dtOppgaver.Columns.Add(new DataColumn("probldromfc_name", typeof(string)));
            ht_columns.Add("probldromfc_name", "Gulvbelegg");
            dtOppgaver.Columns.Add(new DataColumn("ccmod_factor_pct", typeof(double)));
            ht_columns.Add("ccmod_factor_pct", "Arealfaktor [%]");
            // Parent key of the RENHOLDERE relation below; it has no caption entry.
            dtOppgaver.Columns.Add(new DataColumn("mworkshop_code", typeof(string)));
            dtOppgaver.Columns.Add(new DataColumn("area", typeof(double)));
            ht_columns.Add("area", "Areal");
            dtOppgaver.Columns.Add(new DataColumn("cleaning_time_min", typeof(double)));
            ht_columns.Add("cleaning_time_min", "Rengjøringstid [min]");
            dtOppgaver.Columns.Add(new DataColumn("avg_week_frequency", typeof(double)));
            ht_columns.Add("avg_week_frequency", "Gjen.snitt ukefrekvens");
            dtOppgaver.Columns.Add(new DataColumn("avg_week_cls_time_hrs", typeof(double)));
            ht_columns.Add("avg_week_cls_time_hrs", "Tid per uke [timer]");
            dtOppgaver.Columns.Add(new DataColumn("avg_year_cls_time_hrs", typeof(double)));
            ht_columns.Add("avg_year_cls_time_hrs", "Tid per år [timer]");
            dtOppgaver.Columns.Add(new DataColumn("ccqaprofile_name", typeof(string)));
            ht_columns.Add("ccqaprofile_name", "Kvalitetskode");
            dtOppgaver.Columns.Add(new DataColumn("mwoprocplan_name", typeof(string)));
            ht_columns.Add("mwoprocplan_name", "Frekvensplan");
            dtOppgaver.Columns.Add(new DataColumn("mwoweekplan_name", typeof(string)));
            ht_columns.Add("mwoweekplan_name", "Ukeplankode");
            dtOppgaver.Columns.Add(new DataColumn("overstyrt", typeof(string)));
            ht_columns.Add("overstyrt", "Overstyrt");

            ds.Tables.Add(dtOppgaver);

            ht_columns_detail = new Hashtable();
            // Holds one row per fsempshop entry: the team code and the person's name.
            DataTable dtRenholdere = new DataTable("renholdere");
            dtRenholdere.Columns.Add(new DataColumn("mworkshop_code", typeof(string)));
            dtRenholdere.Columns.Add(new DataColumn("navn", typeof(string)));
            ht_columns_detail.Add("navn", "Navn");

            ds.Tables.Add(dtRenholdere);

            DataColumn[] dcFather;
            DataColumn[] dcChild;

            dcFather = new DataColumn[] { dtOppgaver.Columns["mworkshop_code"] };
            dcChild = new DataColumn[] { dtRenholdere.Columns["mworkshop_code"] };

            DataRelation dr;

            // Links each task to the cleaners of its team by mworkshop_code, so a task row's child
            // rows are the people in that task's team.
            dr = new DataRelation("RENHOLDERE", dcFather, dcChild);
            ds.Relations.Add(dr);
            // With constraints off, the relation does not require mworkshop_code to be unique
            // among tasks. Nor does it require every cleaner's team code to appear among them.
            // Many tasks may share one team, and a task may have none.
            ds.EnforceConstraints = false;

            // Sequence matters here: the command is created first, then the optional parameter
            // values are attached in placeholder order, and only then is it run into
            // renholdsoppgaver.
            ActiveDatabase.DatabaseHandler.NewSelectCommand(s_sql);
            // Each filter value is passed as a varchar2 of length 40.
            if (!string.IsNullOrEmpty(probld_code)) ActiveDatabase.DatabaseHandler.NewParameterValue("Select", "probld_code", "varchar2", 40, probld_code);
            if (!string.IsNullOrEmpty(probldrom_code)) ActiveDatabase.DatabaseHandler.NewParameterValue("Select", "probldrom_code", "varchar2", 40, probldrom_code);
            if (!string.IsNullOrEmpty(probldfloor_code)) ActiveDatabase.DatabaseHandler.NewParameterValue("Select", "probldfloor_code", "varchar2", 40, probldfloor_code);
            string s_ret = ActiveDatabase.DatabaseHandler.GetDataSetForSelectCommand(ds, "renholdsoppgaver");
            // Any return other than "OK" is the handler's error text and becomes a
            // DatabaseException. The cleaner table is then left unfilled.
            if (s_ret != "OK")  //  SQL går ikke bra
            {
                throw new DatabaseException(s_ret);
            }

            // Cleaners are read for every team, not just the teams in the filtered tasks. The name
            // comes from t146person, matched on both person_k and firma_k.
            s_ret = ActiveDatabase.DatabaseHandler.GetDataSet(ds, "renholdere", "select mworkshop_code, (select person_t from t146person where person_k = fsempshop.person_k and firma_k = fsempshop.firma_k) as navn from fsempshop");
            if (s_ret != "OK")  //  SQL går ikke bra
            {
                throw new DatabaseException(s_ret);
            }
        }

        /// <summary>
        /// Uses only PanQuery entries whose lower-cased fieldname is probld_code, probldrom_code or
        /// probldfloor_code, and ignores the others. A later entry for the same field overwrites an
        /// earlier one. A null or empty list means no filter. Data is loaded before the constructor
        /// returns, so a failed query makes construction throw.
        /// </summary>
        public Renholdsliste(ArrayList a_where, ArrayList a_s)
        {
            if (a_where != null && a_where.Count > 0)
            {
                for (int i = 0; i < a_where.Count; i++)
                {
                    cObject.PanQuery pq = (cObject.PanQuery)a_where[i];
                    if (pq.fieldname.ToLower() == "probld_code")
                    {
                        probld_code = pq.fieldvalue;
                    }
                    else if (pq.fieldname.ToLower() == "probldrom_code")
                    {
                        probldrom_code = pq.fieldvalue;
                    }
                    else if (pq.fieldname.ToLower() == "probldfloor_code")
                    {
                        probldfloor_code = pq.fieldvalue;
                    }
                }
            }
            HentRenholdsoppgaver();
        }
    }
}
