/*
 * Supplies SQL text and an in-memory table layout for job plan rows stored in t100jobbplan, and
 * loads single rows from that table. Static members give a plain column list, a bare select built
 * on it, and a richer view query whose week column is written for the SQL dialect named by
 * cStartData.DBProvider. JobPlanDataSet builds the typed DataTable those rows are read into. An
 * instance pairs a database handler with a DataSet, either passed in or built through
 * CreateDataSet, and GetDataForJobSpes fills that DataSet's t100jobbplan table and returns its
 * first row. GetDataForJobSpes reports errors to the user and returns null instead of throwing,
 * while the table-building code swallows its errors.
 */
using System;
using System.Data;
using System.Globalization;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    /// <summary>
    /// Row access for job plans, working through the activeconn handler and the ds_object DataSet
    /// that it inherits from cObject.
    /// </summary>
    public class cJobPlanRow:cObject
    {
        /// <summary>
        /// Columns read by JobPlanSelect and GetDataForJobSpes. The last four entries are aliases
        /// (searchdato, searchtype, searchkategori fixed to 'J') plus sikkerhet_k, so search code
        /// can treat job rows under common column names.
        /// </summary>
        private const string s_jobplanfieldlist = "k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, k1_n, k2_n, k3_n, k4_n, k5_n, k6_n, k7_n, k8_n, k9_n, k10_n, objid, utstyr_k, utstyr_n, driftsmerk, uts_kategori, objectid, jobbspes_k, jobbordre, overskrift, bestilling, ext_equip, jobb_unik_id, parent_code, extequippath, bim_id, tiltak_id, opprettet_av, opprettet_dato, endret_av, endret_dato, status_k, status_navn, styringstype, styring, tidant_forf, hvatid_forf, tidant_varsel, tidant_varsel_enh, forfdato, varighet, arb_dager, prioritet, ansvarlig, jobbkat_k, ansv_utf, utf_avd, ansv_utforelse, altjobb_k, prosjekt_k, arsak_k, omstendig_k1, systemstatus, uts_tid, epost_id, epost_dato, uts_id, jp_enabled, jobbnavn, aktivitetstype, kontoansvarlig, konto, kostnadssted, egenskap1, egenskap2, egenskap3, egenskap4, js_objectid, js_teller, kategori, forfdato_n, ferdig_dato, slutt_dato, frist_ferdig_dato, restype, labelid, statusid, resourceid, reminderinfo, allday, aktivitetstype, kontoansvarlig, konto, kostnadssted, egenskap1, egenskap2, egenskap3, egenskap4, ant_utf, ant_plan, neste_dato_spes, neste_dato_job, sist_utf_spes, sist_utf_job, forfdato as searchdato, status_k as searchtype, 'J' as searchkategori, sikkerhet_k ";
        private bool b_js = false;

        /// <summary>
        /// View query that adds display columns looked up in code tables, each text picked by
        /// cStartData.LangSuffix. Because this is a static initializer, the suffix is read once,
        /// when the type is first used. The "replacetextweek" marker is swapped by
        /// JobPlanViewFields for a week expression, and it runs straight into "from" with no space,
        /// so every replacement text must end with a space.
        /// </summary>
        private static string s_jobplan_view = "select jp.*, (select beskrivelse_" + cStartData.LangSuffix + " from jtjobbstatusnavn where kode = jp.status_k) as dsp_status, (select beskrivelse_" + cStartData.LangSuffix + " from jtjobbstatusnavn where kode = 'SYS' || jp.systemstatus) as dsp_systemstatus, (select ledetekst_" + cStartData.LangSuffix + " from jtprioritet where kategori = 'J' and kode = jp.prioritet) as dsp_prioritet, " +
            "isy_util.styring_navn(jp.js_objectid ,jp.status_k, jp.jobbspes_k, jp.styringstype, jp.tidant_forf, jp.hvatid_forf, jp.omstendig_k1, jp.objectid) as dsp_styringstype, " +
            "(select beskrivelse_" + cStartData.LangSuffix + " from t23jobb_kategori where jobbkat_k = jp.jobbkat_k) as dsp_jobbkat_k, " +
            "(select beskrivelse_" + cStartData.LangSuffix + " from t23jobb_kategori where jobbkat_k = jp.utf_avd) as dsp_utf_avd, " +
            "(select omstendig_k || ' - ' || beskrivelse_" + cStartData.LangSuffix + " from t123omstendighet where omstendig_k = jp.omstendig_k1) as dsp_omstendig_k1, " +
            "(select sum(antall) from noofhoursjob where objectid = jp.objectid) as dsp_personell, " +
            "(select sum(kostnad) from costs_job where objectid = jp.objectid) as dsp_kostnad, " +
            "(select epost_id from t24jobb_historikk where objectid = jp.objectid) as epost_id, " +
            "(select epost_dato from t24jobb_historikk where objectid = jp.objectid) as epost_dato, " +
            "(select arsak_k || ' - ' || beskrivelse_" + cStartData.LangSuffix + " from t124arsak where arsak_k = jp.arsak_k) as dsp_arsak_k, " +
            "(select prosj_navn from t112dok_prosjekt where prosj_ref = jp.prosjekt_k) as dsp_prosjekt_k, " +
            "replacetextweek" +
            "from t100jobbplan jp";

        /////////////////
        //Offentlig del//
        /////////////////

        public static string JobPlanViewFields
        {
            get
            {
                // MSAccess and SQLServer get datename with isowk and '+' to join strings. Every
                // other provider gets to_char with the ISO week format IW and '||'. Both give a
                // "year-week" text named dsp_week; to_char pads the week to two digits (week 7
                // gives "07"), while datename does not (week 7 gives "7").
                if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                    return s_jobplan_view.Replace("replacetextweek", "datename(year, jp.forfdato) + '-' + datename(isowk, jp.forfdato) as dsp_week ");
                else
                    return s_jobplan_view.Replace("replacetextweek", "to_char(jp.forfdato, 'YYYY') || '-' || to_char(jp.forfdato, 'IW') as dsp_week ");
            }
        }

        public static string JobPlanFields
        {
            get { return s_jobplanfieldlist; }
        }

        public static string JobPlanSelect
        {
            get
            {
                // No where clause, so callers append their own filter or read the whole table.
                return "select " + JobPlanFields + " from t100jobbplan";
            }
        }

        /// <summary>
        /// Adds a table named t100jobbplan to ds, with a typed column for each plain column in
        /// JobPlanFields. It has no columns for the search aliases or the view's dsp_ fields. Any
        /// exception, such as ds being null or already holding a t100jobbplan table, is caught and
        /// ignored, so the caller gets no signal that the table is missing.
        /// </summary>
        public static void JobPlanDataSet(ref DataSet ds)
        {
            try
            {
                DataTable t1 = new DataTable("t100jobbplan");

                t1.Columns.Add(new DataColumn("k1", typeof(String)));
                t1.Columns.Add(new DataColumn("k2", typeof(String)));
                t1.Columns.Add(new DataColumn("k3", typeof(String)));
                t1.Columns.Add(new DataColumn("k4", typeof(String)));
                t1.Columns.Add(new DataColumn("k5", typeof(String)));
                t1.Columns.Add(new DataColumn("k6", typeof(String)));
                t1.Columns.Add(new DataColumn("k7", typeof(String)));
                t1.Columns.Add(new DataColumn("k8", typeof(String)));
                t1.Columns.Add(new DataColumn("k9", typeof(String)));
                t1.Columns.Add(new DataColumn("k10", typeof(String)));
                t1.Columns.Add(new DataColumn("k1_n", typeof(String)));
                t1.Columns.Add(new DataColumn("k2_n", typeof(String)));
                t1.Columns.Add(new DataColumn("k3_n", typeof(String)));
                t1.Columns.Add(new DataColumn("k4_n", typeof(String)));
                t1.Columns.Add(new DataColumn("k5_n", typeof(String)));
                t1.Columns.Add(new DataColumn("k6_n", typeof(String)));
                t1.Columns.Add(new DataColumn("k7_n", typeof(String)));
                t1.Columns.Add(new DataColumn("k8_n", typeof(String)));
                t1.Columns.Add(new DataColumn("k9_n", typeof(String)));
                t1.Columns.Add(new DataColumn("k10_n", typeof(String)));

                // Key and number columns use Int32, except jobb_unik_id, which needs Int64. Date
                // columns use DateTime, so values read into them must convert to those types.
                t1.Columns.Add(new DataColumn("objid", typeof(Int32)));
                t1.Columns.Add(new DataColumn("utstyr_k", typeof(String)));
                t1.Columns.Add(new DataColumn("utstyr_n", typeof(String)));
                t1.Columns.Add(new DataColumn("driftsmerk", typeof(String)));
                t1.Columns.Add(new DataColumn("uts_kategori", typeof(String)));
                t1.Columns.Add(new DataColumn("objectid", typeof(Int32)));
                t1.Columns.Add(new DataColumn("jobbspes_k", typeof(String)));
                t1.Columns.Add(new DataColumn("jobbordre", typeof(Int32)));
                t1.Columns.Add(new DataColumn("overskrift", typeof(String)));
                t1.Columns.Add(new DataColumn("bestilling", typeof(String)));
                t1.Columns.Add(new DataColumn("ext_equip", typeof(String)));
                t1.Columns.Add(new DataColumn("jobb_unik_id", typeof(Int64)));
                t1.Columns.Add(new DataColumn("parent_code", typeof(String)));
                t1.Columns.Add(new DataColumn("extequippath", typeof(String)));
                t1.Columns.Add(new DataColumn("bim_id", typeof(String)));
                t1.Columns.Add(new DataColumn("tiltak_id", typeof(Int32)));
                t1.Columns.Add(new DataColumn("opprettet_av", typeof(String)));
                t1.Columns.Add(new DataColumn("opprettet_dato", typeof(DateTime)));
                t1.Columns.Add(new DataColumn("endret_av", typeof(String)));
                t1.Columns.Add(new DataColumn("endret_dato", typeof(DateTime)));
                t1.Columns.Add(new DataColumn("status_k", typeof(String)));
                t1.Columns.Add(new DataColumn("status_navn", typeof(String)));
                t1.Columns.Add(new DataColumn("styringstype", typeof(String)));
                t1.Columns.Add(new DataColumn("styring", typeof(String)));
                t1.Columns.Add(new DataColumn("tidant_forf", typeof(String)));
                t1.Columns.Add(new DataColumn("hvatid_forf", typeof(String)));
                
                t1.Columns.Add(new DataColumn("tidant_varsel", typeof(Int32)));
                t1.Columns.Add(new DataColumn("tidant_varsel_enh", typeof(String)));
                t1.Columns.Add(new DataColumn("forfdato", typeof(DateTime)));
                t1.Columns.Add(new DataColumn("varighet", typeof(Int32)));
                t1.Columns.Add(new DataColumn("arb_dager", typeof(Int32)));
                t1.Columns.Add(new DataColumn("prioritet", typeof(String)));
                t1.Columns.Add(new DataColumn("ansvarlig", typeof(String)));
                t1.Columns.Add(new DataColumn("jobbkat_k", typeof(String)));
                t1.Columns.Add(new DataColumn("ansv_utf", typeof(String)));
                t1.Columns.Add(new DataColumn("utf_avd", typeof(String)));
                t1.Columns.Add(new DataColumn("ansv_utforelse", typeof(String)));
                
                t1.Columns.Add(new DataColumn("altjobb_k", typeof(String)));
                t1.Columns.Add(new DataColumn("prosjekt_k", typeof(String)));
                t1.Columns.Add(new DataColumn("arsak_k", typeof(String)));
                t1.Columns.Add(new DataColumn("omstendig_k1", typeof(String)));
                t1.Columns.Add(new DataColumn("systemstatus", typeof(String)));
                t1.Columns.Add(new DataColumn("uts_id", typeof(String)));
                t1.Columns.Add(new DataColumn("uts_tid", typeof(DateTime)));
                t1.Columns.Add(new DataColumn("epost_id", typeof(String)));
                t1.Columns.Add(new DataColumn("epost_dato", typeof(DateTime)));
                t1.Columns.Add(new DataColumn("jp_enabled", typeof(String)));
                t1.Columns.Add(new DataColumn("jobbnavn", typeof(String)));
                t1.Columns.Add(new DataColumn("js_objectid", typeof(Int32)));
                t1.Columns.Add(new DataColumn("js_teller", typeof(Int32)));
                t1.Columns.Add(new DataColumn("kategori", typeof(String)));
                t1.Columns.Add(new DataColumn("forfdato_n", typeof(Int32)));
                t1.Columns.Add(new DataColumn("ferdig_dato", typeof(DateTime)));
                t1.Columns.Add(new DataColumn("slutt_dato", typeof(DateTime)));
                t1.Columns.Add(new DataColumn("frist_ferdig_dato", typeof(DateTime)));
                t1.Columns.Add(new DataColumn("restype", typeof(Int32)));
                t1.Columns.Add(new DataColumn("statusid", typeof(Int32)));
                t1.Columns.Add(new DataColumn("labelid", typeof(Int32)));
                t1.Columns.Add(new DataColumn("resourceid", typeof(Int32)));
                t1.Columns.Add(new DataColumn("reminderinfo", typeof(String)));
                t1.Columns.Add(new DataColumn("allday", typeof(String)));

                t1.Columns.Add(new DataColumn("sikkerhet_k", typeof(String)));
                t1.Columns.Add(new DataColumn("aktivitetstype", typeof(String)));
                t1.Columns.Add(new DataColumn("kontoansvarlig", typeof(String)));
                t1.Columns.Add(new DataColumn("konto", typeof(String)));
                t1.Columns.Add(new DataColumn("kostnadssted", typeof(String)));
                t1.Columns.Add(new DataColumn("egenskap1", typeof(String)));
                t1.Columns.Add(new DataColumn("egenskap2", typeof(String)));
                t1.Columns.Add(new DataColumn("egenskap3", typeof(String)));
                t1.Columns.Add(new DataColumn("egenskap4", typeof(String)));

                t1.Columns.Add(new DataColumn("ant_utf", typeof(Int32)));
                t1.Columns.Add(new DataColumn("ant_plan", typeof(Int32)));
                t1.Columns.Add(new DataColumn("neste_dato_spes", typeof(DateTime)));
                t1.Columns.Add(new DataColumn("neste_dato_job", typeof(DateTime)));
                t1.Columns.Add(new DataColumn("sist_utf_spes", typeof(DateTime)));
                t1.Columns.Add(new DataColumn("sist_utf_job", typeof(DateTime)));
                // The table is added only after all its columns are defined. A failure part way
                // through leaves ds without the table.
                ds.Tables.Add(t1);
            }
            catch (Exception)
            {
            }
        }

        /////////////////
        //Beskyttet del//
        /////////////////
        protected override void CreateDataSet()
        {
            try 
            {
                ds_object = new DataSet();
                JobPlanDataSet(ref ds_object);
            }
            catch (Exception)
            {
                // A failure here leaves ds_object null, so any later call that uses it on this
                // instance will fail.
                ds_object = null;
            }
        }

        /////////////////
        //Offentlig del//
        /////////////////

        public DataRow GetDataForJobSpes(string s_nodecode, string s_counter)
        {
            DataRow ret_data = null;
            string sok = "OK";
            
             try
            {
                // The node code is stored as given, before it is checked, so sobjectid holds it
                // even when parsing then fails.
                sobjectid = s_nodecode;
                long l_nodecode;
                long l_counter;
                // Both ids must parse as whole numbers under the invariant culture.
                // NumberStyles.Integer allows surrounding whitespace and a leading sign, so " 42 "
                // is read as 42. Any other text throws FormatException, which the general catch
                // below shows to the user.
                if (!long.TryParse(s_nodecode, NumberStyles.Integer, CultureInfo.InvariantCulture, out l_nodecode) ||
                    !long.TryParse(s_counter, NumberStyles.Integer, CultureInfo.InvariantCulture, out l_counter))
                    throw new FormatException("Invalid job specification id or counter.");
                // The SQL is built from the parsed numbers, not from the input strings, so only
                // digits and a sign reach the query. For example, "123" and "2" give "... where
                // js_objectid = 123 and js_teller = 2". The rows go into ds_object's t100jobbplan
                // table.
                sok = activeconn.GetDataSet(ds_object, "t100jobbplan", "select " + JobPlanFields + " from t100jobbplan where js_objectid = " + l_nodecode.ToString(CultureInfo.InvariantCulture) + " and js_teller = " + l_counter.ToString(CultureInfo.InvariantCulture));
                // GetDataSet reports success as the text "OK". Any other text is treated as the
                // error message and rethrown as a DatabaseException.
                if (sok != "OK")
                    throw new DatabaseException(sok);
                // Only the first matching row is returned, even if the id and counter match
                // several rows. With no match, the result stays null.
                if (ds_object.Tables["t100jobbplan"].Rows.Count > 0)
                    ret_data = ds_object.Tables["t100jobbplan"].Rows[0];

             }
             catch (DatabaseException e)
             {
                 // Database errors show DatabaseMessage rather than Message. Both catch paths fall
                 // through to return null.
                 cUserMessage.ShowMessage(e.DatabaseMessage);
             }

             catch (Exception f)
             {
                 cUserMessage.ShowMessage(f.Message);
             }

             // A null result means either no matching row or an error that has already been shown
             // to the user, and callers cannot tell the two apart.
             return ret_data;
        }

        /// <summary>
        /// Uses the caller's DataSet as it is. It should already hold a t100jobbplan table (for
        /// example, one built by JobPlanDataSet), because GetDataForJobSpes indexes that table by
        /// name.
        /// </summary>
        public cJobPlanRow(DatabaseHandler conn, DataSet ds)
        {
            activeconn = conn;
            ds_object = ds;
        }

        /// <summary>
        /// Builds a fresh DataSet with the job plan table through CreateDataSet. If that fails,
        /// ds_object is left null.
        /// </summary>
        public cJobPlanRow(DatabaseHandler conn)
        {
            activeconn = conn;
            CreateDataSet();
        }

    }
}
