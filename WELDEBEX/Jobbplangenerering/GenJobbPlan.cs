/*
 * Builds the plan table t100jobbplan for an area, a specification, one history job or one object,
 * from open rows of t24jobb_historikk and from t29jobb_spesifikasjon. Each public Generer method
 * deletes the scope's plan rows, then runs a history phase and, except for a single job, a
 * specification phase that steps due dates forward by the spec's interval up to a horizon. With
 * useonlydates, rows go to the scratch table jobbplandatoer, and SaveDates then fills t100jobbplan
 * from two views and empties it; otherwise InsertOneRow fills jobplan and Save writes it. Per-row
 * values pass between methods through instance fields, so assignment order matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using JTDBConn;
using JTLib;

namespace WELDEBEX.Jobbplangenerering
{
    public class GenJobbPlan : IDisposable
    {
        #region "Variable"

        /// <summary>
        /// Optional worker for progress reports; it stays null with the parameterless constructor,
        /// and every ReportProgress call below is guarded by a null check. A worker passed in must
        /// allow progress reporting, since BackgroundWorker.ReportProgress throws otherwise and the
        /// surrounding catch then ends the phase early.
        /// </summary>
        private BackgroundWorker bgw_rep_progress = null;
        /// <summary>
        /// When true, InsertOneRow fills a DataRow of jobplan for Save to write; the text-building
        /// branches in InsertOneRow run only when it is false.
        /// </summary>
        private bool usedsinsert = true;
        /// <summary>
        /// Selects the path taken by the public Generer methods: true writes through jobbplandatoer
        /// and SaveDates, false builds full rows through GenPlanned, GenForJobSpes and Save.
        /// </summary>
        private bool useonlydates = true;
        /// <summary>
        /// Names one column as it is called in the plan table, in the job specification and in the
        /// job history. An empty spesfieldname or histfieldname means that source has no such
        /// column, and InsertOneRow then leaves the plan column unset for rows from that source.
        /// </summary>
        private struct JPFieldMapping
        {
            public string jpfieldname;
            public string spesfieldname;
            public string histfieldname;
        };
        /// <summary>
        /// Planning horizon set in the constructor; the due-date loops stop as soon as the next
        /// date would pass it.
        /// </summary>
        private DateTime maxdate;
        /// <summary>
        /// Holds jobplan so that cGenerateCommands can derive the insert field list and parameters
        /// from its schema in Save.
        /// </summary>
        private DataSet ds_object;
        private DataTable jobplan;
        /// <summary>
        /// Insert statement for t100jobbplan, built on the first Save that has rows and reused by
        /// later Save calls on the same instance.
        /// </summary>
        private string jpinsertsql = null;
        private string jpinsertfields_p = "";
        private string jpinsertvalues_p = "";
        private string jpinsertfields_s = "";
        private string jpinsertvalues_s = "";
        /// <summary>
        /// JOBRESOURCETYPE parameter read once per instance; "AVD" makes calendar resources come
        /// from job categories, and any other value makes them come from persons.
        /// </summary>
        private string jobrestype;
        /// <summary>
        /// Equipment hierarchy of the current row's object. InsertOneRow reads its codes, names and
        /// paths, so SetParent must have filled it before any full row is inserted.
        /// </summary>
        private ISYParentObject parentcodes;
        /// <summary>
        /// Counts of finished and open history rows for the current specification, copied onto plan
        /// rows by InsertOneRow.
        /// </summary>
        private int ant_utf = 0;
        private int ant_plan = 0;
        /// <summary>
        /// Running number of the occurrence within one specification: set to 1 before the first due
        /// date and raised after each insert; history rows keep 0.
        /// </summary>
        private int js_teller = 0;
        private int intervall = 0;
        private int parentid = 0;
        /// <summary>
        /// Holds the positive history objectid for history rows and minus the specification
        /// objectid times 10000 for specification rows, so the two kinds get opposite signs; e.g.
        /// spec 12 gives -120000.
        /// </summary>
        private int jobb_unik_id = 0;
        private int forfdato_n = 0;
        /// <summary>
        /// Calendar length of the current occurrence in days; on the specification paths it already
        /// includes the weekend days found by BeregnFridager.
        /// </summary>
        private int varighet = 0;
        /// <summary>
        /// labelid, resourceid and statusid are filled by SettKalenderFelter; restype is only reset
        /// here and in the constructor state, then written as is.
        /// </summary>
        private int labelid = 0;
        private int resourceid = 0;
        private int restype = 0;
        private int statusid = 0;

        /// <summary>
        /// Date fields are typed object so they can hold null, DBNull taken from a DataRow, or a
        /// DateTime; the inserts turn only a null reference into DBNull.Value.
        /// </summary>
        private object frist_ferdig_dato;
        private object ferdig_dato;
        private string jobbnavn;
        private string jp_enabled;
        /// <summary>
        /// The spes pair holds dates as stored on the specification row, the job pair dates derived
        /// from history; GetFirstDate fills neste_dato_job and sist_utf_job.
        /// </summary>
        private object neste_dato_spes;
        private object neste_dato_job;
        private object sist_utf_spes;
        private object sist_utf_job;
        private string styring;
        private string styringstype;
        private string intervall_enh;
        /// <summary>
        /// Latest due date found in history for the current specification, replaced by the latest
        /// performed date when the spec has flytt_jn = "J".
        /// </summary>
        private object siste_forfdato_brukt;
        /// <summary>
        /// Read from utstyr for the current object by SetParent and cleared together with
        /// parentcodes.
        /// </summary>
        private string driftsmerk;

        private object forfdato;       
        private string status_k;
        private string status_navn;
        private string systemstatus;
        private string allday;
        private string reminderinfo;

        /// <summary>
        /// Weekend days added to the current occurrence by BeregnFridager; InsertOneRow adds it to
        /// varighet when it writes the varighet column.
        /// </summary>
        private int sumfridager = 0;
        /// <summary>
        /// Shared by all instances and filled once per process by AddFieldMappings, keyed by the
        /// plan-table column name with a boxed JPFieldMapping as value.
        /// </summary>
        private static Hashtable fieldmapping;
        #endregion

        #region "Constructors"
        public GenJobbPlan()
        {
            // Empties the whole scratch table, not only one scope, so each run starts with no rows
            // in jobbplandatoer before InsertOneHelpRow adds any.
            HelpClasses.RunDeleteCommand("delete from jobbplandatoer");
            ds_object = new DataSet();
            // t100jobbplan
            jobplan = HelpClasses.CreateDataTable("t100jobbplan");
            ds_object.Tables.Add(jobplan);

            jobrestype = cStartData.GetJTParameter("JOBRESOURCETYPE");

            // For a current year Y this is the last day of year Y+1, so a run plans at most
            // roughly two calendar years ahead.
            maxdate = new DateTime(DateTime.Now.Year + 1, 12, 31); 
            AddFieldMappings();
        }

        public GenJobbPlan(BackgroundWorker bgw): this()
        {
            // Runs the whole parameterless constructor first, then keeps the worker for progress
            // reports.
            bgw_rep_progress = bgw;
        }
        #endregion

        #region Private methods

        private static string SqlText(string value)
        {
            // Doubles single quotes so the value can sit inside a quoted SQL literal; e.g. a'b
            // becomes a''b. A null comes back as null, and concatenating it into SQL text yields
            // an empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        private static string SqlId(string value)
        {
            long number;
            // Returns the value unchanged when it is null or its trimmed text parses as a long,
            // and the text null otherwise. So "42" stays "42", while "4x" turns a filter like
            // js_objectid = 4x into js_objectid = null, which SQL treats as unknown and which
            // matches no row.
            if (value == null || long.TryParse(value.Trim(), out number))
                return value;
            return "null";
        }

        private void NullStillVariable(int newparent)
        {
            // Resets the per-row fields before a history or specification row is processed.
            // parentcodes and driftsmerk survive only when newparent equals parentid; otherwise
            // they are cleared, and the caller's parentcodes == null check then reloads them
            // through SetParent.
            ant_utf = 0;
            ant_plan = 0;

            // samme utstyr? da trenger vi ikke lese nivåparameterne på nytt
            if (newparent != parentid)
            {
                parentcodes = null;
                parentid = 0;
                driftsmerk = null;
            }

            frist_ferdig_dato = null;
            ferdig_dato = null;
            jobbnavn = null;
            jp_enabled = null;
            js_teller = 0;
            neste_dato_spes = null;
            neste_dato_job = null;
            sist_utf_spes = null;
            sist_utf_job = null;
            styring = null;
            styringstype = null;
            intervall_enh = null;
            intervall = 0;
            siste_forfdato_brukt = null;
            jobb_unik_id = 0;
       
            forfdato = null;
            forfdato_n = 0;
            varighet = 0;
  
            status_k = null;
            status_navn = null;
            systemstatus = null;
            allday = null;
            labelid=0;
            reminderinfo = null;
            resourceid=0;
            restype=0;
            statusid=0;
            sumfridager = 0;
        }

        private void CreateOmradeWhere()
        { 
            
        }

        private string StatusTekst(string kode)
        {
            // Maps a one-letter status code to its display text; e.g. "F" gives "FORFALT". Any
            // other code, including null or empty, gives the literal text "NULL", not a null
            // reference.
            if (kode == "B")
                return "BEREGNET";
            else if (kode == "F")
                return "FORFALT";
            else if (kode == "A")
                return "PLANLAGT";
            else if (kode == "S")
                return "UND PLAN";
            else if (kode == "V")
                return "VARSLING";
            else if (kode == "R")
                return "REST";
            else if (kode == "C")
                return "BESTILT";
            return "NULL";
        }

        private int GetLabelID(string status) 
        {
            // Looks up the sort value of the RES label matching the given text. SettKalenderFelter
            // passes status_k, so the status code must be set before that call; a null status is
            // looked up as the empty label ''.
            return HelpClasses.GetDBInt("select sortering from reslabels where kategori = 'RES' and label = '" + SqlText(status) + "'");
        }

        private int GetResourceID(string s_avd, string s_pers)
        {
            // Only the argument for the active mode is read, and callers pass null for the other:
            // with "AVD" the job category index matching s_avd, otherwise the person objectid
            // whose person_t matches s_pers.
            if (jobrestype == "AVD")
            {
                return HelpClasses.GetDBInt("select indeks from t23jobb_kategori where jobbkat_k = '" + SqlText(s_avd) + "'");
            }
            else
            {
                return HelpClasses.GetDBInt("select objectid from t146person where person_t = '" + SqlText(s_pers) + "'");
            }
        }

        private void SettKalenderFelter(DataRow drjob, string jobcat)
        {
            // Fills labelid, statusid and resourceid for the current row. statusid records which
            // column supplied the resource: 1 for the primary one, 2 for the fallback, 0 when both
            // are empty, and resourceid is then 0. The row must contain jobbkat_k and utf_avd, or
            // ansvarlig (ansvarlig_person for "JS") and ansv_utf, depending on jobrestype; a
            // missing column throws.
            labelid = GetLabelID(status_k);

            if (jobrestype == "AVD")
            {
                if (drjob["jobbkat_k"].ToString().Length > 0)
                {
                    statusid = 1;
                    resourceid = GetResourceID(drjob["jobbkat_k"].ToString(), null);
                }
                else if (drjob["utf_avd"].ToString().Length > 0)
                {
                    statusid = 2;
                    resourceid = GetResourceID(drjob["utf_avd"].ToString(), null);
                }
                else
                {
                    statusid = 0;
                    resourceid = 0;
                }
            }
            else
            {
                // Specification rows keep the responsible person in ansvarlig_person and history
                // rows in ansvarlig; the same expression chooses the column for both the test and
                // the lookup.
                if (drjob["ansvarlig"+ (jobcat=="JS" ? "_person" : "")].ToString().Length > 0)
                {
                    statusid = 1;
                    resourceid = GetResourceID(null, drjob["ansvarlig" + (jobcat == "JS" ? "_person" : "")].ToString());
                }
                else if (drjob["ansv_utf"].ToString().Length > 0)
                {
                    statusid = 2;
                    resourceid = GetResourceID(null, drjob["ansv_utf"].ToString());
                }
                else
                {
                    statusid = 0;
                    resourceid = 0;
                }
            }
        }

        private int BeregnFridager(DateTime dato, int antalldager)
        {
            // Counts the weekend days inside a span of antalldager days from dato, stretching the
            // span by each weekend it meets, so dato plus antalldager plus the result lands after
            // that many weekdays. temp jumps from Saturday to Saturday: a Saturday adds 2 days, a
            // Sunday start adds 1. Example: a Friday with 3 days gives limit Monday; the coming
            // Saturday adds 2 and moves limit to Wednesday; the next Saturday is past it, so 2 is
            // returned. A count of 0 or less returns 0.
            int fridager = 0;
            bool funnet=false;
            DateTime limit = dato.AddDays(antalldager);
            DateTime temp = dato;
            while (funnet == false)
            {
                if (temp.Date >= limit.Date)
                {
                    funnet = true;
                }
                else
                {
                    if (temp.DayOfWeek == DayOfWeek.Saturday)
                    {
                        fridager += 2;
                        limit = limit.AddDays(2);
                        temp=temp.AddDays(7);
                    }
                    else if (temp.DayOfWeek == DayOfWeek.Sunday)
                    {
                        fridager += 1;
                        limit = limit.AddDays(1);
                        // From a Sunday start only that Sunday counts as free; six days on is the
                        // next Saturday, where the regular weekly jump takes over.
                        temp=temp.AddDays(6);
                    }
                    else
                        temp = temp.AddDays(6 - ((int)(temp.DayOfWeek)));
                }
            }
            return fridager;
        }

        private void SetParent(DataRow dr)
        {
            // Loads the hierarchy that InsertOneRow copies into full rows and reads driftsmerk for
            // the row's objid. objid is concatenated unquoted, so the row must hold numeric text
            // in it.
            parentcodes = new ISYParentObject(dr);
            driftsmerk = HelpClasses.GetDBText("select driftsmerk from utstyr where objid = " + dr["objid"].ToString()).ToString();
        }

        private static void AddOneFieldMapping(string jpfield, string jsfield, string histfield)
        {
            // Registers one mapping under its plan-table name. Hashtable.Add throws on a key
            // already present, so each plan column may be registered only once per process.
            JPFieldMapping fldm = new JPFieldMapping();
            fldm.jpfieldname = jpfield;
            fldm.histfieldname = histfield;
            fldm.spesfieldname = jsfield;
            fieldmapping.Add(jpfield, fldm);
        }

        private void AddFieldMappings()
        {
            // Builds the shared mapping the first time any instance is created; later instances
            // find fieldmapping set and skip the whole block, including the instance insert-list
            // strings.
            if (fieldmapping == null)
            {
                fieldmapping = new Hashtable();

                // Self-joins the column catalogue on column_name to find names that exist in all
                // three tables; each becomes an identity mapping, and the calls that follow add
                // columns whose names differ between tables or that exist in only some of them.
                string sql = "select tab1.* from isyfdvtabcolumns tab1 inner join isyfdvtabcolumns tab2 on tab1.column_name = tab2.column_name inner join isyfdvtabcolumns tab3 on tab2.column_name = tab3.column_name " +
                "where tab1.table_name = 'T100JOBBPLAN' " +
                "and tab2.table_name = 'T29JOBB_SPESIFIKASJON' " +
                "and tab3.table_name = 'T24JOBB_HISTORIKK'";

                DataTable dt = HelpClasses.GetDataTable(sql);
                string field;
                foreach (DataRow dr in dt.Rows)
                {
                    field = dr["column_name"].ToString();
                    AddOneFieldMapping(field, field, field);
                    jpinsertfields_p += field.ToLower() + ", ";
                }
                jpinsertvalues_p = jpinsertfields_p;
                jpinsertvalues_s = jpinsertfields_s;

                // Ansvarlig
                AddOneFieldMapping("ANSVARLIG", "ANSVARLIG_PERSON", "ANSVARLIG");
                // The plan column ANSVARLIG takes its value from ANSVARLIG_PERSON on specification
                // rows and from ANSVARLIG on history rows; OVERSKRIFT and JS_OBJECTID below are
                // renamed the same way.
                jpinsertfields_p += "ansvarlig, ";
                jpinsertvalues_p += "ansvarlig, ";
                jpinsertvalues_s += "ansvarlig_person, ";

                // Omstendighet
                AddOneFieldMapping("OMSTENDIG_K1", "OMSTENDIG_K1", "OMSTENDIG_K");
                jpinsertfields_p += "omstendig_k1, ";
                jpinsertvalues_p += "omstendig_k, ";
                jpinsertvalues_s += "omstendig_k1, ";

                // Overskrift/navn
                AddOneFieldMapping("OVERSKRIFT", "OVSKRIFT", "NAVN");
                jpinsertfields_p += "overskrift, ";
                jpinsertvalues_p += "navn, ";
                jpinsertvalues_s += "ovskrift, ";

                // js_objectid
                AddOneFieldMapping("JS_OBJECTID", "OBJECTID", "JS_OBJECTID");
                jpinsertfields_p += "js_objectid, ";
                jpinsertvalues_p += "js_objectid, ";
                jpinsertvalues_s += "objectid, ";


                // Opnt felter som ikke er i jobbspesifikasjon eller historikk
                // leder_sikk
                AddOneFieldMapping("LEDER_SIKK", "", "LEDER_SIKK");
                // An empty specification name marks columns that only history rows can supply;
                // InsertOneRow skips such mappings for "JS" rows, and the specification values
                // text gets null in their place.
                jpinsertfields_p += "leder_sikk, ";
                jpinsertvalues_p += "leder_sikk, ";
                jpinsertvalues_s += "null, ";
                // bestilling
                AddOneFieldMapping("BESTILLING", "", "BESTILLING");
                jpinsertfields_p += "bestilling, ";
                jpinsertvalues_p += "bestilling, ";
                jpinsertvalues_s += "null, ";
                // ferdig_dato
                AddOneFieldMapping("FERDIG_DATO", "", "FERDIG_DATO");
                jpinsertfields_p += "ferdig_dato, ";
                jpinsertvalues_p += "ferdig_dato, ";
                jpinsertvalues_s += "null, ";
                // uts_id
                AddOneFieldMapping("UTS_ID", "", "UTS_ID");
                jpinsertfields_p += "uts_id, ";
                jpinsertvalues_p += "uts_id, ";
                jpinsertvalues_s += "null, ";
                // uts_tid
                AddOneFieldMapping("UTS_TID", "", "UTS_TID");
                jpinsertfields_p += "uts_tid, ";
                jpinsertvalues_p += "uts_tid, ";
                jpinsertvalues_s += "null, ";
                // slutt_dato
                AddOneFieldMapping("SLUTT_DATO", "", "SLUTT_DATO");
                jpinsertfields_p += "slutt_dato, ";
                jpinsertvalues_p += "slutt_dato, ";
                jpinsertvalues_s += "null, ";
                // jobbordre
                AddOneFieldMapping("JOBBORDRE", "", "JOBBORDRE");
                jpinsertfields_p += "jobbordre, ";
                jpinsertvalues_p += "jobbordre, ";
                jpinsertvalues_s += "null, ";

                // T29 felter som ikke er i T100 eller T24
                AddOneFieldMapping("HVATID_FORF", "HVATID_FORF", "");
                // Here the history name is empty: these columns come only from specifications, and
                // history rows leave them empty in the plan.
                jpinsertfields_p += "hvatid_forf, ";
                jpinsertvalues_p += "null, ";
                jpinsertvalues_s += "hvatid_forf, ";
                AddOneFieldMapping("TIDANT_FORF", "TIDANT_FORF", "");
                jpinsertfields_p += "tidant_forf, ";
                jpinsertvalues_p += "null, ";
                jpinsertvalues_s += "tidant_forf, ";
                AddOneFieldMapping("TIDANT_VARSEL", "TIDANT", "");
                jpinsertfields_p += "tidant_varsel, ";
                jpinsertvalues_p += "null, ";
                jpinsertvalues_s += "tidant, ";
                AddOneFieldMapping("TIDANT_VARSEL_ENH", "TIDANT_ENH", "");
                jpinsertfields_p += "tidant_varsel_enh, ";
                jpinsertvalues_p += "null, ";
                jpinsertvalues_s += "tidant_enh, ";

                jpinsertfields_s = jpinsertfields_p;
            }
        }


        private int CountUtfort(string jsobjectid)
        {
            int count = 0;
            try
            {
                // Counts the specification's history rows with systemstatus 'L'; a failing query
                // is swallowed and yields 0.
                count = HelpClasses.GetDBInt("select count(*) from t24jobb_historikk where systemstatus = 'L' and js_objectid = " + jsobjectid);
            }
            catch (cDBException e)
            {
            }
            catch (Exception e)
            {
            }
            return count;
        }

        private int CountPlanlagt(string jsobjectid)
        {
            int count = 0;
            try
            {
                // Counts the specification's history rows whose systemstatus differs from 'L'.
                // Rows with a NULL systemstatus fall in neither this count nor CountUtfort, since
                // SQL comparisons with NULL are never true. An error yields 0, which callers read
                // as no open job.
                count = HelpClasses.GetDBInt("select count(*) from t24jobb_historikk where systemstatus <> 'L' and js_objectid = " + jsobjectid);
            }
            catch (cDBException e)
            {
            }
            catch (Exception e)
            {
            }
            return count;
        }

        public object GetLastExecutedDate(string jsobjectid)
        {
            object maxdato = null;
            try
            {
                // Latest start date among finished rows (systemstatus 'L') whose status_k is not
                // 'I'. With no such rows max() still returns one row holding NULL, whose text is
                // empty, so the method returns null; errors also give null.
                DataTable dt = HelpClasses.GetDataTable("select max(pabegynt_dato) from t24jobb_historikk where systemstatus = 'L' and status_k <> 'I' and js_objectid = " + jsobjectid);
                if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString().Length > 0)
                {
                    maxdato = Convert.ToDateTime(dt.Rows[0][0]);
                }
            }
            catch (cDBException e)
            {
            }
            catch (Exception e)
            {
            }
            return maxdato;
        }

        public object GetLastPlannedDate(string jsobjectid)
        {
            object maxdato = null;
            try
            {
                // Latest plan_dato among the specification's history rows not marked 'L'; null
                // when there is none or the query fails.
                DataTable dt = HelpClasses.GetDataTable("select max(plan_dato) from t24jobb_historikk where systemstatus <> 'L' and js_objectid = " + jsobjectid);
                if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString().Length > 0)
                {
                    maxdato = Convert.ToDateTime(dt.Rows[0][0]);
                }
            }
            catch (cDBException e)
            {
            }
            catch (Exception e)
            {
            }
            return maxdato;
        }

        public object GetLastNotExecutedDate(string jsobjectid)
        {
            object maxdato = null;
            try
            {
                // Latest due date among finished rows with status_k 'I', the rows
                // GetLastExecutedDate leaves out; null when there is none.
                DataTable dt = HelpClasses.GetDataTable("select max(forf_dato) from t24jobb_historikk where systemstatus = 'L' and status_k = 'I' and js_objectid = " + jsobjectid);
                if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString().Length > 0)
                {
                    maxdato = Convert.ToDateTime(dt.Rows[0][0]);
                }
            }
            catch (cDBException e)
            {
            }
            catch (Exception e)
            {
            }
            return maxdato;
        }

        public object GetLastDueDateUsed(string jsobjectid)
        {
            object maxdato = null;
            try
            {
                // Latest due date over all history rows of the specification, whatever their
                // status; GetFirstDate uses it as the default base for the next due date.
                DataTable dt = HelpClasses.GetDataTable("select max(forf_dato) from t24jobb_historikk where js_objectid = " + jsobjectid);
                if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString().Length > 0)
                {
                    maxdato = Convert.ToDateTime(dt.Rows[0][0]);
                }
            }
            catch (cDBException e)
            {
            }
            catch (Exception e)
            {
            }
            return maxdato;
        }

        public DateTime GetNextDate(DateTime d_date, int i_int, string s_int)
        {
            // Steps a date forward by i_int units: AAR years, MND months, UKE weeks of 7 days, DAG
            // days. Any other unit, and a count of 0, returns the date unchanged, which the
            // due-date loops treat as the end of the series. AddMonths keeps the day but clamps it
            // to the last day of a shorter month.
            if (s_int == "AAR")
            {
                return d_date.AddYears(i_int);
            }
            else if (s_int == "MND")
            {
                return d_date.AddMonths(i_int);
            }
            else if (s_int == "UKE")
            {
                return d_date.AddDays(7 * i_int);
            }
            else if (s_int == "DAG")
            {
                return d_date.AddDays(i_int);
            }
            return d_date;
        }

      
        private Object GetLastPerformed(string jsobjectid)
        {
            // Returns the latest of three history dates: the last start of finished work, the last
            // planned date of open work and the last due date of finished rows with status 'I'.
            // Null values are ignored; if all three are null the result is null.
            object d1 = GetLastExecutedDate(jsobjectid);
            object d2 = GetLastPlannedDate(jsobjectid);
            object d3 = GetLastNotExecutedDate(jsobjectid);

            object max = null;
            if (d1 != null)
                max = d1;
            if (d2 != null)
            {
                if (max == null || Convert.ToDateTime(max) < Convert.ToDateTime(d2))
                    max = d2;
            }
            if (d3 != null)
            {
                if (max == null || Convert.ToDateTime(max) < Convert.ToDateTime(d3))
                    max = d3;
            }
            return max;
        }


        public object GetFirstDate(DataRow drjs)
        {
            object aktuellforfdato = null;

            // Finds the first due date to generate for a specification and records
            // siste_forfdato_brukt, sist_utf_job and neste_dato_job on the way. The base is the
            // latest history due date, or with flytt_jn "J" the latest performed date when one
            // exists; the first date is the base plus one interval. Example: base D with
            // hvatid_forf "MND" and tidant_forf 3 gives D plus three months.
            siste_forfdato_brukt = GetLastDueDateUsed(drjs["objectid"].ToString());
            sist_utf_job = GetLastPerformed(drjs["objectid"].ToString());
            if (drjs["flytt_jn"].ToString() == "J")
            {
                if (sist_utf_job != null)
                {
                    siste_forfdato_brukt = sist_utf_job;
                }
            }

            if (siste_forfdato_brukt != null)
            {
                string hvatid_forf = drjs["hvatid_forf"].ToString();
                int tidant_forf = cFunctions.ObjectIdToInt(drjs["tidant_forf"]);
                aktuellforfdato = GetNextDate(Convert.ToDateTime(siste_forfdato_brukt), tidant_forf, hvatid_forf);
            }
            // hvis vi ikke har noen beregnet dato - ta dato fra t29
            if (aktuellforfdato == null)
            {
                // Without any history base the specification's own forfdato is the first date, and
                // when that is empty too the result stays null.
                if (drjs["forfdato"].ToString().Length > 0)
                {
                    aktuellforfdato = drjs["forfdato"];
                }
            }
            // neste_dato_job keeps the computed date; the manual override below changes only the
            // returned value.
            neste_dato_job = aktuellforfdato;

            // neste_forf_endret "M" makes the specification's stored forfdato win even when
            // history gave a base.
            if (drjs["neste_forf_endret"].ToString() == "M")
            {
                if (drjs["forfdato"].ToString().Length > 0)
                {
                    aktuellforfdato = drjs["forfdato"];
                }
            }
            return aktuellforfdato;
        }

        private void InsertOneRow(DataRow drjob, string jobcat)
        {
            // Builds one plan row in jobplan from drjob and the per-row fields; nothing reaches
            // the database until Save. drjob must contain every source column fieldmapping names
            // for its jobcat, plus varighet.
            DataRow insert_dr = null;
            if (usedsinsert)
                insert_dr = jobplan.NewRow();

            string insertfields = "";
            string insertvalues = "";
            string updatevalues = "";
            List<string> tdate = new List<string>();

            foreach (JPFieldMapping fldm in fieldmapping.Values)
            {
                // jobcat "J" copies each mapped column from its history name and "JS" from its
                // specification name; mappings with no name for that source are left unset.
                if (jobcat == "J")
                {
                    // jobb - ta felt fra t24
                    if (fldm.histfieldname.Length > 0)
                    {
                        if (usedsinsert)
                            insert_dr[fldm.jpfieldname] = drjob[fldm.histfieldname];
                        else
                        {
                            insertvalues = insertvalues + fldm.histfieldname + ", ";
                        }                        
                    }
                }
                else if (jobcat == "JS")
                {
                    // jobbspes - ta felt fra t29
                    if (fldm.spesfieldname.Length > 0)
                    {
                        if (usedsinsert)
                            insert_dr[fldm.jpfieldname] = drjob[fldm.spesfieldname];
                        else
                        {
                            insertvalues = insertvalues + fldm.spesfieldname + ", ";
                        }
                    }

                } 
                
                if (!usedsinsert)
                    insertfields = insertfields + fldm.jpfieldname + ", ";
            }

            // Copies ten hierarchy levels into k1..k10 and their names into k1_n..k10_n; e.g. i =
            // 0 fills k1 and k1_n. Utstyrskoder and Utstyrsnavn must each hold at least ten
            // entries.
            for (int i = 0; i < 10; i++)
            {
                if (usedsinsert)
                {
                    insert_dr["k" + (i + 1).ToString()] = parentcodes.Utstyrskoder[i];
                    insert_dr["k" + (i + 1).ToString() + "_n"] = parentcodes.Utstyrsnavn[i];
                }
                else
                {
                    updatevalues = updatevalues + "k" + (i + 1).ToString() + " = '" + parentcodes.Utstyrskoder[i] + "', ";
                    updatevalues = updatevalues + "k" + (i + 1).ToString() + "_n = '" + parentcodes.Utstyrsnavn[i] + "', ";
                }       
            }

            if (usedsinsert)
            {
                // Object-level codes, names and driftsmerk come from the state SetParent loaded;
                // ext_equip is set to null on every full row.
                insert_dr["uts_kategori"] = parentcodes.UtstyrKategori;
                insert_dr["utstyr_k"] = parentcodes.UtsKodePath;
                insert_dr["utstyr_n"] = parentcodes.FullPathName;
                insert_dr["driftsmerk"] = driftsmerk;
                insert_dr["ext_equip"] = null;
            }
            else
            {
                updatevalues = updatevalues + "uts_kategori = '" + parentcodes.UtstyrKategori + "', ";
                updatevalues = updatevalues + "utstyr_k = '" + parentcodes.UtsKodePath + "', ";
                updatevalues = updatevalues + "utstyr_n = '" + parentcodes.FullPathName + "', ";
                updatevalues = updatevalues + "driftsmerk = '" + driftsmerk + "', ";
            }

            // pro_kode.. osv
            if (usedsinsert)
            {
                insert_dr["pro_code"] = parentcodes.ProCode;
                insert_dr["pro_name"] = parentcodes.ProName;
                insert_dr["probld_code"] = parentcodes.ProBldCode;
                insert_dr["probld_name"] = parentcodes.ProBldName;
                insert_dr["probldflat_code"] = parentcodes.ProBldFlatCode;
                insert_dr["probldflat_name"] = parentcodes.ProBldFlatName;
                insert_dr["probldfloor_code"] = parentcodes.ProBldFloorCode;
                insert_dr["probldfloor_name"] = parentcodes.ProBldFloorName;
                insert_dr["probldrom_code"] = parentcodes.ProBldRomCode;
                insert_dr["probldrom_name"] = parentcodes.ProBldRomName;
                insert_dr["probldzone_code"] = parentcodes.ProBldZoneCode;
                insert_dr["probldzone_name"] = parentcodes.ProBldZoneName;
                insert_dr["proground_code"] = parentcodes.ProGroundCode;
                insert_dr["proground_name"] = parentcodes.ProGroundName;
                insert_dr["proland_code"] = parentcodes.ProLandCode;
                insert_dr["proland_name"] = parentcodes.ProLandName;
            }
            else
            {
                updatevalues = updatevalues + "pro_code = '" + parentcodes.ProCode + "', ";
                updatevalues = updatevalues + "pro_name = '" + parentcodes.ProName + "', ";
                updatevalues = updatevalues + "probld_code = '" + parentcodes.ProBldCode + "', ";
                updatevalues = updatevalues + "probld_name = '" + parentcodes.ProBldName + "', ";
                updatevalues = updatevalues + "probldflat_code = '" + parentcodes.ProBldFlatCode + "', ";
                updatevalues = updatevalues + "probldflat_name = '" + parentcodes.ProBldFlatName + "', ";
                updatevalues = updatevalues + "probldfloor_code = '" + parentcodes.ProBldFloorCode + "', ";
                updatevalues = updatevalues + "probldfloor_name = '" + parentcodes.ProBldFloorName + "', ";
                updatevalues = updatevalues + "probldrom_code = '" + parentcodes.ProBldRomCode + "', ";
                updatevalues = updatevalues + "probldrom_name = '" + parentcodes.ProBldRomName + "', ";
                updatevalues = updatevalues + "probldzone_code = '" + parentcodes.ProBldZoneCode + "', ";
                updatevalues = updatevalues + "probldzone_name = '" + parentcodes.ProBldZoneName + "', ";
                updatevalues = updatevalues + "proground_code = '" + parentcodes.ProGroundCode + "', ";
                updatevalues = updatevalues + "proground_name = '" + parentcodes.ProGroundName + "', ";
                updatevalues = updatevalues + "proland_code = '" + parentcodes.ProLandCode + "', ";
                updatevalues = updatevalues + "proland_name = '" + parentcodes.ProLandName + "', ";
            }


            if (usedsinsert)
            {
                insert_dr["styring"] = styring;
                insert_dr["styringstype"] = styringstype;
                // forfdato may already hold DBNull taken from a row, or a DateTime; only a null
                // reference is turned into DBNull.Value here.
                insert_dr["forfdato"] = forfdato == null ? DBNull.Value : forfdato;
                insert_dr["forfdato_n"] = forfdato_n;
                insert_dr["frist_ferdig_dato"] = frist_ferdig_dato == null ? DBNull.Value : frist_ferdig_dato;

            }
            else
            {
                updatevalues = updatevalues + "styring = '" + styring + "', ";
                updatevalues = updatevalues + "styringstype = '" + styringstype + "', ";
                if (forfdato != null)
                {
                    updatevalues += "forfdato = ?, ";
                    tdate.Add("forfdato");
                    updatevalues += "forfdato_n = ?, ";
                    tdate.Add("forfdato_n");
                }
                if (frist_ferdig_dato != null)
                {
                    updatevalues += "frist_ferdig_dato = ?, ";
                    tdate.Add("frist_ferdig_dato");
                }
            }

            if (usedsinsert)
            {
                // The counts and the spes/job date pairs are written on every full row;
                // GenPlanned(DataRow) does not set them, so history rows carry the reset values.
                insert_dr["ant_plan"] = ant_plan;
                insert_dr["ant_utf"] = ant_utf;
                insert_dr["sist_utf_job"] = sist_utf_job == null ? DBNull.Value : sist_utf_job;
                insert_dr["sist_utf_spes"] = sist_utf_spes == null ? DBNull.Value : sist_utf_spes;
                insert_dr["neste_dato_job"] = neste_dato_job == null ? DBNull.Value : neste_dato_job;
                insert_dr["neste_dato_spes"] = neste_dato_spes == null ? DBNull.Value : neste_dato_spes;
               
            }

            if (usedsinsert)
            {
                insert_dr["status_k"] = status_k;
                insert_dr["status_navn"] = status_navn;
                insert_dr["systemstatus"] = systemstatus;
            }

            if (usedsinsert)
            {
                // varighet is written as the calendar span including weekend days, while arb_dager
                // keeps the source row's working days; e.g. 3 days starting on a Friday give
                // varighet 5 and arb_dager 3.
                insert_dr["varighet"] = varighet + sumfridager;
                insert_dr["arb_dager"] = drjob["varighet"];
                // ferdig_dato is written only when set, so history rows, for which
                // GenPlanned(DataRow) sets none, keep the column's default.
                if (ferdig_dato != null)
                {
                    insert_dr["ferdig_dato"] = ferdig_dato == null ? DBNull.Value : ferdig_dato;
                }

            }

            if (usedsinsert)
            {
                // jp_enabled tells the first occurrence of a series ("Y") from later ones;
                // jobbnavn already carries the object's code path.
                insert_dr["jp_enabled"] = jp_enabled;
                insert_dr["js_teller"] = js_teller;
                insert_dr["jobbnavn"] = jobbnavn;
                insert_dr["jobb_unik_id"] = jobb_unik_id;
            }

            if (usedsinsert)
            {
                insert_dr["allday"] = allday;
                insert_dr["labelid"] = labelid;
                insert_dr["reminderinfo"] = reminderinfo;
                insert_dr["resourceid"] = resourceid;
                insert_dr["restype"] = restype;
                insert_dr["statusid"] = statusid;
            }

            // The row is only added to jobplan; Save writes the collected rows and clears the
            // table.
            jobplan.Rows.Add(insert_dr);
       }



        private void InsertOneHelpRow(DataRow drjs)
        {
            // Writes one compact row straight to jobbplandatoer for the dates-only path, using the
            // per-row fields the caller set. lopenr is js_teller, and jobbtype is the literal 'JS'
            // for every row written here, including the history rows GenPlannedDates sends. Any
            // error is swallowed, so a failed insert just leaves that date out.
            try
            {
                // The three ? markers stand for forfdato, ferdig_dato and frist_ferdig_dato,
                // listed in the same order as the three NewParameterValue calls below; null fields
                // are sent as DBNull.
                string insertfields = "objectid, lopenr, jobbtype, forfdato, varighet, styring, ferdig_dato, allday, restype, labelid, statusid, resourceid, reminderinfo, frist_ferdig_dato";
                string insertvalues =
                    drjs["objectid"].ToString() + ", " +
                    js_teller.ToString() + ", 'JS', " +
                    "?, " +
                    varighet.ToString() + ", " +
                    "'" + styring + "', ?, " +
                    "'" + allday + "', " +
                    restype.ToString() + ", " +
                    labelid.ToString() + ", " +
                    statusid.ToString() + ", " +
                    resourceid.ToString() + ", " +
                    "'" + reminderinfo + "', " +
                    "?";


                JTDBConn.cDBConn conn = JTDBConn.cActiveConn.ActiveConn; 
                conn.NewInsertCommand("insert into jobbplandatoer (" + insertfields + ") values (" + insertvalues + ")");

                // tidspunkter
                JTDBConn.cActiveConn.ActiveConn.NewParameterValue("Insert", "forfdato", "date", 70, forfdato == null ? DBNull.Value : forfdato);
                JTDBConn.cActiveConn.ActiveConn.NewParameterValue("Insert", "ferdig_dato", "date", 70, ferdig_dato == null ? DBNull.Value : ferdig_dato);
                JTDBConn.cActiveConn.ActiveConn.NewParameterValue("Insert", "frist_ferdig_dato", "date", 70, frist_ferdig_dato == null ? DBNull.Value : frist_ferdig_dato);
                // ut_int only receives the out value of ExecuteInsertSQL and is not read
                // afterwards.
                int ut_int = -1;
                JTDBConn.cActiveConn.ActiveConn.ExecuteInsertSQL( ref ut_int);
            }
            catch (cDBException e)
            {
            }
            catch (Exception e)
            {
            }
        }
     

        /// <summary>
        /// Genererer for historikker som ikke er utført
        /// </summary>
        /// <param name="omrade">Bare for historikker i dette området. Denne parametereren må gis som string = null om vi skal passe på jsobjectid</param>
        /// <param name="jsobjectid">Bare for historikker i denne jobbspes'en. Denne parametereren må gis som string = null om vi skal passe på omrade</param>
        private int GenPlannedDates(string omrade, string jsobjectid, string objectid, string objid)
        {
            // The first non-null of omrade, jsobjectid, objectid and objid decides which open
            // history rows (systemstatus other than 'L') are read; with all four null sql stays
            // empty and the query fails into the catch.
            int beregnetcount = 0;
            try
            {
                string where = "";
                string sql = "";
                if (omrade != null)
                {
                    where = " exists (select 1 from utstyr u where u.objid = j.objid and u.k" + cFunctions.GetAreaCodeLevel().ToString() + "='" + omrade + "' and u.kategori = 'U')";
                }
                else if (jsobjectid != null)
                {
                    where = " j.js_objectid = " + jsobjectid;
                }
                else if (objectid != null)
                {
                    where = " objectid = " + objectid;
                }
                else if (objid != null)
                {
                    where = " j.objid = " + objid;
                }

                if (omrade != null)
                {
                    // Area rows are matched through utstyr on the hierarchy column k<n> named by
                    // GetAreaCodeLevel, counting only objects of kategori 'U'; e.g. level 2
                    // compares u.k2 with the area code.
                    sql = "select * from t24jobb_historikk j where systemstatus <> 'L' and exists (select 1 from utstyr u where u.objid = j.objid and u.k" + cFunctions.GetAreaCodeLevel().ToString() + "='" + omrade + "' and u.kategori = 'U') order by j.objid";
                }
                else if (jsobjectid != null)
                {
                    sql = "select * from t24jobb_historikk where systemstatus <> 'L' and js_objectid = " + jsobjectid;
                }
                else if (objectid != null)
                {
                    sql = "select * from t24jobb_historikk where systemstatus <> 'L' and objectid = " + objectid;
                }
                else if (objid != null)
                {
                    sql = "select * from t24jobb_historikk where systemstatus <> 'L' and objid = " + objid;
                }


                if (bgw_rep_progress != null)
                    bgw_rep_progress.ReportProgress(0);


                DataTable dtjob = HelpClasses.GetDataTable(sql);
                int final = dtjob.Rows.Count;
                int counter = 0;
                int stage = 1;
                if (bgw_rep_progress != null)
                    bgw_rep_progress.ReportProgress(0);
                foreach (DataRow dr in dtjob.Rows)
                {
                    // When the history row has a plan date, the weekend days from that date over
                    // varighet are counted and added to varighet.
                    if (dr["plan_dato"].ToString().ToString().Length > 0)
                    {
                        DateTime planlagt_dato = Convert.ToDateTime(dr["plan_dato"]);
                        sumfridager = BeregnFridager(planlagt_dato, varighet);
                        varighet += sumfridager;
                    }

                    SettKalenderFelter(dr, "J");

                    // Rows without a specification count as type "5"; with one, the type is read
                    // by a parameterized select, and a failed or empty lookup leaves "", which
                    // StyringTekst turns into "***INGEN!***".
                    styringstype = "5";
                    if (dr["js_objectid"].ToString().Length > 0)
                    {
                        DataSet ds_styring = new DataSet();
                        JTDBConn.cActiveConn.ActiveConn.NewSelectCommand("select styringstype from t29jobb_spesifikasjon where objectid = ?");
                        JTDBConn.cActiveConn.ActiveConn.NewParameterValue("Select", "objectid", "int", 0, cFunctions.ObjectIdToInt(dr["js_objectid"]));
                        styringstype = JTDBConn.cActiveConn.ActiveConn.GetDataSetForSelectCommand(ref ds_styring, "t29jobb_spesifikasjon") == "OK" && ds_styring.Tables[0].Rows.Count > 0 ? ds_styring.Tables[0].Rows[0][0].ToString() : "";
                    }
                    // styring
                    styring = StyringTekst(dr["jobbspes_k"].ToString());
                    // Writes one scratch row per open history job, with the history row's own
                    // objectid in the objectid column.
                    InsertOneHelpRow(dr);

                    if (bgw_rep_progress != null)
                    {
                        // Sends whole percentages, each at most once: stage sits one above the
                        // last value sent, and a new value goes out only when the exact ratio
                        // passes it. Example with 200 rows: row 3 gives 1.5 and sends 1, row 4
                        // gives 2.0 and sends nothing, row 5 gives 2.5 and sends 2. counter rises
                        // after the check, so the first row computes 0, and an empty table skips
                        // the division entirely.
                        float siste = ((float)counter / (float)final) * 100;
                        if (siste > stage)
                        {
                            stage = (int)siste + 1;
                            bgw_rep_progress.ReportProgress(stage - 1);
                        }
                        counter++;
                    }

                }
                // 400 ends the history phase; the value lies outside 0 to 100 and is passed to the
                // worker unchanged.
                if (bgw_rep_progress != null)
                    bgw_rep_progress.ReportProgress(400);
            }
            catch (cDBException e)
            {
            }
            catch (Exception e)
            {
            }
            return beregnetcount;
        }

        
        /// <summary>
        /// Genererer for historikker som ikke er utført
        /// </summary>
        /// <param name="omrade">Bare for historikker i dette området. Denne parametereren må gis som string = null om vi skal passe på jsobjectid</param>
        /// <param name="jsobjectid">Bare for historikker i denne jobbspes'en. Denne parametereren må gis som string = null om vi skal passe på omrade</param>
        private int GenPlanned(string omrade, string jsobjectid, string objectid, string objid)
        {
            int beregnetcount = 0;
            try
            {
                // Full-row counterpart of GenPlannedDates with the same selection rules; each
                // history row becomes a jobplan row through GenPlanned(DataRow), and the result
                // counts the rows that succeeded.
                string sql = "";
                if (omrade != null)
                {
                    sql = "select * from t24jobb_historikk j where systemstatus <> 'L' and exists (select 1 from utstyr u where u.objid = j.objid and u.k" + cFunctions.GetAreaCodeLevel().ToString() + "='" + omrade + "' and u.kategori = 'U') order by j.objid";
                }
                else if (jsobjectid != null)
                {
                    sql = "select * from t24jobb_historikk where systemstatus <> 'L' and js_objectid = " + jsobjectid;
                }
                else if (objectid != null)
                {
                    sql = "select * from t24jobb_historikk where systemstatus <> 'L' and objectid = " + objectid;
                }
                else if (objid != null)
                {
                    sql = "select * from t24jobb_historikk where systemstatus <> 'L' and objid = " + objid;
                }

                DataTable dtjob = HelpClasses.GetDataTable(sql);
                int final = dtjob.Rows.Count;
                int counter = 0;
                int stage = 1;
                if (bgw_rep_progress != null)
                    bgw_rep_progress.ReportProgress(0);

                foreach (DataRow dr in dtjob.Rows)
                {
                    beregnetcount += GenPlanned(dr);

                    if (bgw_rep_progress != null)
                    {
                        float siste = ((float)counter / (float)final) * 100;
                        if (siste > stage)
                        {
                            stage = (int)siste + 1;
                            bgw_rep_progress.ReportProgress(stage - 1);
                        }
                        counter++;
                    }
                }
                // Save runs once after the loop, so every history row of the scope is written in
                // one batch; its result string is not checked here.
                Save();
            }
            catch (cDBException e)
            {
            }
            catch (Exception e)
            {
            }
            return beregnetcount;
        }

        
        private int GenPlanned(DataRow dr)
        {
            // Turns one open history row into a full plan row. Fields are set in the order later
            // calls need: status_k before SettKalenderFelter, which looks up labelid from it, and
            // styringstype before StyringTekst. Returns 1 when the row was added and 0 when any
            // step threw, in which case nothing was added.
            int antall = 0;
            try
            {
                NullStillVariable(cFunctions.ObjectIdToInt(dr["objid"]));

                if (parentcodes == null)
                {
                    // setter for objektet og sjekker at den finnes i utstyr
                    SetParent(dr);
                }

                // plan_dato is copied as is and may be DBNull; the check further down tests its
                // text before converting it.
                forfdato = dr["plan_dato"];
                frist_ferdig_dato = dr["frist_ferdig_dato"];
                systemstatus = dr["systemstatus"].ToString();
                status_k = dr["status_k"].ToString(); 
                status_navn = StatusTekst(status_k);
                // The job name carries the object's code path; e.g. a history row named Service on
                // path P becomes "Service (P)".
                jobbnavn = dr["navn"].ToString() + " (" + parentcodes.UtsKodePath + ")";
                jp_enabled = "Y";
                js_teller = 0;
                if (dr["js_objectid"].ToString().Length > 0)
                {
                    // History rows without a specification count as type "5", which StyringTekst
                    // splits further by the specification code.
                    styringstype = HelpClasses.GetDBText("select styringstype from t29jobb_spesifikasjon where objectid = " + dr["js_objectid"].ToString()).ToString();
                }
                else
                {
                    styringstype = "5";
                }

                SettKalenderFelter(dr, "J");

                varighet = cFunctions.ObjectIdToInt(dr["varighet"]);
                if (forfdato != null && forfdato.ToString().Length > 0)
                {
                    DateTime planlagt_dato = Convert.ToDateTime(forfdato);
                    // Weekend days are counted from the planned date over the history row's own
                    // duration; with no planned date sumfridager stays 0 from the reset.
                    sumfridager = BeregnFridager(planlagt_dato, varighet);
                }

                // styring
                styring = StyringTekst(dr["jobbspes_k"].ToString());

                // har ikke disse feltene:
                intervall_enh = null;
                intervall = 0;

                // History rows are identified in the plan by their positive history objectid.
                jobb_unik_id = cFunctions.ObjectIdToInt(dr["objectid"]);

                InsertOneRow(dr, "J");
                
                antall = 1;

            }
            catch (cDBException e)
            {
            }
            catch (Exception e)
            {
            }
            return antall;
        }

        /// <summary>
        /// Konvertere en intervalltype AAR / MND / UKE / DAG til antall dager
        /// </summary>
        private int AntallDagerIntervall(string enh, int intervall)
        {
            // Months count as 31 days and years as 365, so the result is an approximation; e.g.
            // MND with 2 gives 62. An unknown unit gives 0.
            if (enh == "DAG")
            {
                return intervall;
            }
            else if (enh == "UKE")
            {
                return intervall * 7;
            }
            else if (enh == "MND")
            {
                return intervall * 31;
            }
            else if (enh == "AAR")
            {
                return intervall * 365;
            }
            return 0;
        }

        private string StyringTekst(string jobbspes_k)
        {
            // Reads the styringstype field, so the caller must set it first. Types 1, 4 and 6 map
            // directly; type 5 is split by the specification code, where "**", "??", "§*" and "§?"
            // name special jobs and any other code gives ENGANGSJOBB. Types 2, 3, 7 and any other
            // unlisted value give "", while an empty or null type gives "***INGEN!***".
            string styring = "";
            if (styringstype == "1")
            {
                styring = "KALENDER";
            }
            else if (styringstype == "4")
            {
                styring = "OMSTENDIGHET";
            }
            else if (styringstype == "5")
            {
                if (jobbspes_k == "**")
                {
                    styring = "FEILJOBB";
                }
                else if (jobbspes_k == "??")
                {
                    styring = "AVVIKSJOBB";
                }
                else if (jobbspes_k == "§*")
                {
                    styring = "KORREKSJON";
                }
                else if (jobbspes_k == "§?")
                {
                    styring = "KORREKSJON";
                }
                else
                {
                    styring = "ENGANGSJOBB";
                }
            }
            else if (styringstype == "6")
            {
                styring = "MULTI";
            }
            else if (styringstype == null || styringstype.Length == 0)
            {
                styring = "***INGEN!***";
            }
            return styring;
        }

        /// <summary>
        /// Genererer neste jobb etter tilstandsverdi
        /// </summary>
        /// <returns>1 om en jobb ble generert, ellers 0</returns>
        private int GenererTilstandsstyrteJobber(DataRow drjs, int frist_ferdig, bool b_insert)
        { 

            // hent siste tilstandsverdi for t29
            string sql =
                "select t.siste_dato, t.beskrivelse from t246js_tilstander js, t160tilstander t where t.objectid = js.tilst_objectid and js.styring = 'J' and t.paramnr = -1 and js.js_objectid = " 
                + drjs["objectid"].ToString() + " and t.siste_verdi >= js.settpkt order by t.siste_dato";
            // hent siste tilstandsverdi for t29
            string sql2 =
                "select t.siste_dato, t.beskrivelse from t246js_tilstander js, t160tilstander t where t.objectid = js.tilst_objectid and js.styring = 'J' and t.paramnr <> -1 and js.js_objectid = " 
                + drjs["objectid"].ToString() + " and (t.siste_verdi >= js.ovre_verdi or t.siste_verdi <= js.nedre_verdi) order by t.siste_dato";
            
            // Both queries are read through dt: the first finds linked condition states with
            // paramnr -1 whose last value reached the set point, the second other states whose
            // last value lies outside the lower and upper limits. The loop then keeps the earliest
            // non-empty siste_dato and its description.
            DataTable dt = new DataTable();
            HelpClasses.GetDataForTable(JTDBConn.cActiveConn.ActiveConn, ref dt, sql);
            HelpClasses.GetDataForTable(JTDBConn.cActiveConn.ActiveConn, ref dt, sql2);
            object d = null;
            string beskr = "";
            foreach (DataRow odr in dt.Rows)
            {
                if (d == null)
                {
                    if (odr[0].ToString().Length > 0)
                    {
                        d = odr[0];
                        beskr = odr[1].ToString();
                    }
                }
                else
                {
                    if (odr[0].ToString().Length > 0)
                    {
                        // Only a candidate on an earlier day replaces the kept date, because the
                        // kept date is cut to midnight before comparing with the candidate's full
                        // timestamp; same-day candidates are ignored.
                        if (Convert.ToDateTime(d).Date > Convert.ToDateTime(odr[0]))
                        {
                            d = odr[0];
                            beskr = odr[1].ToString();
                        }
                    }
                }
            }

            DateTime ferdigdato;
            // With a trigger date found, forfdato is overwritten with it, so for type 6 the
            // caller's calendar loop starts from this date. A date already present as a history
            // due date produces nothing and returns 0.
            if (d != null)
            {
                forfdato = d;
                ferdigdato = Convert.ToDateTime(d);
                if (!FinnesSomPlanlagt(ferdigdato, drjs["objectid"].ToString()))
                {
                    // Status is F for dates up to today and B for later ones; frist_ferdig_dato
                    // becomes the date plus frist_ferdig days only when that is positive.
                    if (ferdigdato.Date <= DateTime.Now.Date)
                        status_k = "F";
                    else
                        status_k = "B";
                    status_navn = StatusTekst(status_k);
                    if (frist_ferdig > 0)
                    {
                        frist_ferdig_dato = ferdigdato.AddDays(frist_ferdig);
                    }
                    
                    // b_insert chooses between the full-row path (InsertOneRow) and the
                    // scratch-table path (InsertOneHelpRow).
                    if (b_insert)
                        InsertOneRow(drjs, "JS");
                    else
                        InsertOneHelpRow(drjs);
                    return 1;
                }
                else
                    return 0;
            }
            else
                return 0;
        }


        private bool FinnesSomPlanlagt(DateTime dato, string s_jsobj)
        {
            // Tells whether any history row of the specification, whatever its status, already has
            // this due date; both sides pass through isyDBC.isyDateToInt, so the comparison uses
            // that converted form rather than raw timestamps. The series loops rely on it to avoid
            // planning a date history already covers; s_jsobj is concatenated unquoted and must be
            // numeric text.
            if (HelpClasses.GetDBInt("select count(*) from t24jobb_historikk where js_objectid = " + s_jsobj + " and " + isyDBC.isyDateToInt("forf_dato") + " = " + isyDBC.isyDateToInt(dato)) > 0)
                return true;
            else
                return false;
        }


        /// <summary>
        /// Sjekker om dato er innenfor sesongen
        /// </summary>
        private bool SjekkOmISesong(DataRow drjs, DateTime dato)
        {
            // Builds the season window in the year of dato from the month and day fields, both
            // ends inclusive. A window whose start falls after its end within the year holds no
            // date, so every date is then rejected. Values that form no valid date in that year,
            // such as day 30 in month 2, make the DateTime constructor throw, and nothing here
            // catches it.
            DateTime sesong_start = new DateTime(dato.Year, Convert.ToInt32(drjs["sesong_start_mnd"]), Convert.ToInt32(drjs["sesong_start_dag"]));
            DateTime sesong_slutt = new DateTime(dato.Year, Convert.ToInt32(drjs["sesong_slutt_mnd"]), Convert.ToInt32(drjs["sesong_slutt_dag"]));

            if (dato.Date >= sesong_start.Date && dato.Date <= sesong_slutt.Date)
                return true;
            else
                return false;
        }


        /// <summary>
        /// Sjekker at sesong er satt i t29 og at vi har gyldig data i feltene
        /// </summary>
        private bool SjekkSesong(DataRow drjs)
        {
            // A season applies only when all four fields are filled; with any of them empty the
            // date loops skip the season test entirely.
            if (drjs["sesong_start_dag"].ToString().Length > 0 && drjs["sesong_start_mnd"].ToString().Length > 0 && drjs["sesong_slutt_dag"].ToString().Length > 0 && drjs["sesong_slutt_mnd"].ToString().Length > 0)
                return true;  
            else
                return false;
        }

        /// <summary>
        /// Genererer nye artifakter fra jobbspesifikasjonen. Ikke avhengig av om brukeren har valgt å se på planlagte jobber
        /// </summary>
        /// <param name="omrade">Bare for historikker i dette området. Denne parametereren må gis som string = null om vi skal passe på jsobjectid</param>
        /// <param name="jsobjectid">Bare for historikker i denne jobbspes'en. Denne parametereren må gis som string = null om vi skal passe på omrade</param>
        private int GenForJobSpesDates(string omrade, string jsobjectid, string objid)
        {
            // The first non-null of omrade, jsobjectid and objid builds two filters: where for the
            // specification query, which uses alias j, and whereuts for refilling
            // t_anlegg_navn_k1_10 from v_anlegg_navn_k1_10. Example for objid 7: where is "j.objid
            // = 7" and whereuts "where objid = 7", since Substring(2) drops the "j." prefix the
            // unaliased view lacks.
            int beregnetcount = 0;
            try
            {
                string where = "";
                string sql = "";
                string whereuts = "";
                if (omrade != null)
                {
                    where = "exists (select 1 from utstyr u where u.objid = j.objid and u.k" + cFunctions.GetAreaCodeLevel().ToString() + " ='" + omrade + "' and u.kategori = 'U')";
                    whereuts = "where k" + cFunctions.GetAreaCodeLevel().ToString() + " ='" + omrade + "' and kategori = 'U'";
                }
                else if (jsobjectid != null)
                {
                    where = "j.objectid = " + jsobjectid;
                    // For one specification the view is joined to t29jobb_spesifikasjon as j, so
                    // the same where text filters both.
                    whereuts = "v inner join t29jobb_spesifikasjon j on v.objid = j.objid where " + where;
                }
                else if (objid != null)
                {
                    where = "j.objid = " + objid;
                    whereuts = "where " + where.Substring(2);
                }

                // The name table is cleared completely and then refilled for this scope only.
                HelpClasses.RunDeleteCommand("delete from t_anlegg_navn_k1_10");
                HelpClasses.RunInsertCommand("insert into t_anlegg_navn_k1_10 (select * from v_anlegg_navn_k1_10 " + whereuts + ")");

                // The column list must include every column that GenForJobSpesDates(DataRow),
                // GetFirstDate and SettKalenderFelter read from the row; reading one not listed
                // throws and, through the catch below, ends the loop for all remaining
                // specifications.
                sql =
                "select objectid, styringstype, parkert, ikke_gen_jobber, neste_forf_endret, flytt_jn, forfdato, hvatid_forf, tidant_forf, sesong_start_dag, " +
                "sesong_start_mnd, sesong_slutt_dag, sesong_slutt_mnd, jobbspes_k, frist_ferdig, varighet, ansvarlig_person, jobbkat_k, ansv_utf, utf_avd " +
                "from t29jobb_spesifikasjon j where " + where + " order by j.objid";

                DataTable dtjob = HelpClasses.GetDataTable(sql);

                int final = dtjob.Rows.Count;
                int counter = 0;
                int stage = 1;
                // This phase reports 200 at the start, then 200 plus the percentage, then 500 at
                // the end, keeping its values apart from the history phase's 0 to 99 and 400.
                if (bgw_rep_progress != null)
                    bgw_rep_progress.ReportProgress(200);
                foreach (DataRow dr in dtjob.Rows)
                {
                    GenForJobSpesDates(dr);    

                    if (bgw_rep_progress != null)
                    {
                        float siste = ((float)counter / (float)final) * 100;
                        if (siste > stage)
                        {
                            stage = (int)siste + 1;
                            bgw_rep_progress.ReportProgress(200 + stage - 1);
                        }
                        counter++;
                    }
                }
                if (bgw_rep_progress != null)
                    bgw_rep_progress.ReportProgress(500);
            }
            catch (cDBException e)
            {
            }
            catch (Exception e)
            {
            }
            return beregnetcount;
        }

        /// <summary>
        /// Oppretter jobb i jobbplanleggingstabellen for oppgitt forfallsdato.
        /// </summary>
        private void GenForJobSpesDates(DataRow drjs)
        {
            // Parked specifications and those marked not to generate jobs produce no rows.
            if (drjs["parkert"].ToString() == "J" || drjs["ikke_gen_jobber"].ToString() == "J")
            {
                return;
            }

            // Per-row fields are assigned directly on this path; NullStillVariable is not called
            // here.
            js_teller = 1;
            styringstype = drjs["styringstype"].ToString();

            // styring
            styring = StyringTekst(drjs["jobbspes_k"].ToString());

            intervall_enh = drjs["hvatid_forf"].ToString();
            intervall = cFunctions.ObjectIdToInt(drjs["tidant_forf"]);

            // A duration of 0 is treated as one day, so every occurrence spans at least one day.
            int varighetobj = cFunctions.ObjectIdToInt(drjs["varighet"]);

            if (varighetobj == 0)
            {
                varighetobj = 1;
            }

            // sjekke for styringatype
            // sjekk gyldig tidspunkt

            object aktuellforfdato = GetFirstDate(drjs);

            // Guards in order: calendar specs (type 1) need a first date plus a non-zero interval
            // with a unit, and condition types 2, 3 and 7 are skipped while an open history job
            // exists for the specification.
            if (styringstype == "1" && aktuellforfdato == null)
            {
                return;
            }
            else if (styringstype == "1" && (intervall == 0 || intervall_enh.Length == 0))
            {
                return;
            }
            else if ((styringstype == "2" || styringstype == "3" || styringstype == "7") && CountPlanlagt(drjs["objectid"].ToString()) > 0)
            {
                return;
            }

            SettKalenderFelter(drjs, "JS");

            forfdato = aktuellforfdato;
            // An empty frist_ferdig defaults to 1 day; a value of 0 or less leaves
            // frist_ferdig_dato as it was in the loop below.
            int frist_ferdig = drjs["frist_ferdig"].ToString().Length > 0 ? Convert.ToInt32(drjs["frist_ferdig"]) : 1;

            // Types 4 and 5 get one scratch row carrying the first date as computed; no series is
            // generated for them.
            if (styringstype == "4" || styringstype == "5")
            {
                // Tilstand eller omstendight vil naturligvis ikke gi noe dato...
                InsertOneHelpRow(drjs);
            }
            else 
            {
                int tilstandfunnet;
                // Condition types write at most one row through GenererTilstandsstyrteJobber and
                // stop; type 6 continues into the calendar series, starting from the trigger date
                // when one was found, because that call overwrites forfdato.
                if (styringstype == "2" || styringstype == "3" || styringstype == "6" || styringstype == "7")
                {
                    tilstandfunnet = GenererTilstandsstyrteJobber(drjs, frist_ferdig, false);
                    if (styringstype == "6")
                    {
                        // og sent videre til vanlig kalender-plan

                    }
                    else
                        return;
                }

                bool sesong = SjekkSesong(drjs);

                // Walks the series from forfdato: a date is skipped when history already has it or
                // when it lies outside a configured season, otherwise a row is written. Example:
                // monthly steps from the third month of the current year reach the last month of
                // next year after 22 dates if none are skipped.
                while (forfdato != null)
                {
                    DateTime dato = Convert.ToDateTime(forfdato);

                    bool insert = true;

                    if (FinnesSomPlanlagt(dato, drjs["objectid"].ToString()))
                    {
                        insert = false;
                    }

                    if (sesong)
                    {
                        // sjekk om dato er innenfor sesong
                        if (!SjekkOmISesong(drjs, dato))
                            insert = false;
                    }

                    if (insert)
                    {
                        status_navn = StatusTekst(status_k);
                        if (frist_ferdig > 0)
                        {
                            frist_ferdig_dato = dato.AddDays(frist_ferdig);
                        }
                        sumfridager = BeregnFridager(dato, varighetobj);
                        // The end date adds the working days and the weekend days; e.g. a Friday
                        // with 3 days gives 2 weekend days and an end on the following Wednesday.
                        ferdig_dato = dato.AddDays(varighetobj + sumfridager);
                        varighet = varighetobj + sumfridager;
                        
                        InsertOneHelpRow(drjs);
                        // js_teller rises only for written rows, so skipped dates leave no gap in
                        // lopenr.
                        js_teller++;
                    }

                    DateTime nyforfdato = GetNextDate(dato, intervall, intervall_enh);
                    // The series stops past maxdate or when the next date does not move forward,
                    // which happens with interval 0 or an unknown unit, so the loop cannot spin on
                    // one date.
                    if (nyforfdato.Date > maxdate.Date || nyforfdato.Date <= dato.Date)
                        forfdato = null;
                    else
                        forfdato = nyforfdato;

                }

            }
        }

        /// <summary>
        /// Registrerer inn hele jobbspes-tabellen som vi sender videre til generering av harde forekomster
        /// </summary>
        /// <param name="omrade">Bare for historikker i dette området. Denne parametereren må gis som string = null om vi skal passe på jsobjectid</param>
        /// <param name="jsobjectid">Bare for historikker i denne jobbspes'en. Denne parametereren må gis som string = null om vi skal passe på omrade</param>
        private int GenForJobSpes(string omrade, string jsobjectid, string objid)
        {
            int beregnetcount = 0;
            try
            {
                // Full-row path for specifications: reads every column of the selected specs and
                // runs GenForJobSpes(DataRow) on each; an exception from one spec ends the loop
                // for the rest.
                string sql = "";
                if (omrade != null)
                {
                    sql = "select * from t29jobb_spesifikasjon j where exists (select 1 from utstyr u where u.objid = j.objid and u.k" + cFunctions.GetAreaCodeLevel().ToString() + "='" + omrade + "' and u.kategori = 'U') order by j.objid";
                }
                else if (jsobjectid != null)
                {
                    sql = "select * from t29jobb_spesifikasjon where objectid = " + jsobjectid;
                }
                else if (objid != null)
                {
                    sql = "select * from t29jobb_spesifikasjon where objid = " + objid;
                }

                DataTable dtjob = HelpClasses.GetDataTable(sql);
                int final = dtjob.Rows.Count;
                int counter = 0;
                int stage = 1;
                if (bgw_rep_progress != null)
                    bgw_rep_progress.ReportProgress(200);
                foreach (DataRow dr in dtjob.Rows)
                {
                    beregnetcount += GenForJobSpes(dr);

                    // Saving after each specification keeps at most one spec's rows in jobplan at
                    // a time.
                    Save();

                    if (bgw_rep_progress != null)
                    {
                        float siste = ((float)counter / (float)final) * 100;
                        if (siste > stage)
                        {
                            stage = (int)siste + 1;
                            bgw_rep_progress.ReportProgress(200 + stage - 1);
                        }
                        counter++;
                    }
                }
            }
            catch (cDBException e)
            {
            }
            catch (Exception e)
            {
            }
            return beregnetcount;
        }
       
        /// <summary>
        /// Oppretter jobb i jobbplanleggingstabellen for oppgitt forfallsdato. 
        /// </summary>
        private int GenForJobSpes(DataRow drjs)
        {
            // Resets the shared state and loads the object's hierarchy first, since jobbnavn below
            // needs the code path even for specs that are then skipped.
            NullStillVariable(cFunctions.ObjectIdToInt(drjs["objid"]));
            if (parentcodes == null)
            {
                SetParent(drjs);
            }
            jobbnavn = drjs["ovskrift"].ToString() + " (" + parentcodes.UtsKodePath + ")";
            int beregnetcount = 0;

            if (drjs["parkert"].ToString() == "J" || drjs["ikke_gen_jobber"].ToString() == "J")
            {
                return 0;
            }

            jp_enabled = "Y";
            js_teller = 1;

            // Every row of this specification gets the same negative id; e.g. objectid 12 gives
            // -120000, and js_teller tells the occurrences apart.
            jobb_unik_id = -cFunctions.ObjectIdToInt(drjs["objectid"])*10000;

            styringstype = drjs["styringstype"].ToString();
            // styring
            styring = StyringTekst(drjs["jobbspes_k"].ToString());

            intervall_enh = drjs["hvatid_forf"].ToString();
            intervall = cFunctions.ObjectIdToInt(drjs["tidant_forf"]);

            // ant_plan is also the test that skips condition types 2, 3 and 7 below while an open
            // job exists.
            ant_plan = CountPlanlagt(drjs["objectid"].ToString());
            ant_utf = CountUtfort(drjs["objectid"].ToString());


            // The specification's stored forfdato and s_forfdato go on every row beside the
            // history-based dates GetFirstDate sets.
            neste_dato_spes = drjs["forfdato"];
            sist_utf_spes = drjs["s_forfdato"];

            int varighetobj = cFunctions.ObjectIdToInt(drjs["varighet"]);

            if (varighetobj == 0)
            {
                varighetobj = 1;
            }

            // Every row generated from a specification is marked with systemstatus "B".
            systemstatus = "B";

            // sjekke for styringatype
            // sjekk gyldig tidspunkt

            object aktuellforfdato = GetFirstDate(drjs);

            if (styringstype == "1" && aktuellforfdato == null)
            {
                return 0;
            }
            else if (styringstype == "1" && (intervall == 0 || intervall_enh.Length == 0))
            {
                return 0;
            }
            else if ((styringstype == "2" || styringstype == "3" || styringstype == "7") && ant_plan > 0)
            {
                return 0;
            }

            // labelid is looked up from status_k as it stands at this call; the status set per
            // occurrence in the loop below does not change it.
            SettKalenderFelter(drjs, "JS");

            forfdato = aktuellforfdato;
            int frist_ferdig = drjs["frist_ferdig"].ToString().Length > 0 ? Convert.ToInt32(drjs["frist_ferdig"]) : 1;

            // Types 4 and 5 get one row with no due date and no status, since nothing here
            // computes a date for them.
            if (styringstype == "4" || styringstype == "5")
            {
                // Tilstand eller omstendight vil naturligvis ikke gi noe dato...
                forfdato = null;
                status_k = null;
                status_navn = null;
                InsertOneRow(drjs, "JS");
                return 1;
            }
            else
            {
                int tilstandfunnet;
                if (styringstype == "2" || styringstype == "3" || styringstype == "6" || styringstype == "7")
                {
                    // For type 6 the condition row, if any, is counted first, and the calendar
                    // series adds to that count.
                    tilstandfunnet = GenererTilstandsstyrteJobber(drjs, frist_ferdig, true);
                    if (styringstype == "6")
                    {
                        // og sent videre til vanlig kalender-plan
                        beregnetcount = tilstandfunnet;
                    }
                    else
                        return tilstandfunnet;
                }

                bool sesong = SjekkSesong(drjs);
                while (forfdato != null)
                {
                    DateTime dato = Convert.ToDateTime(forfdato);

                    bool insert = true;

                    if (FinnesSomPlanlagt(dato, drjs["objectid"].ToString()))
                    {
                        insert = false;
                    }

                    if (sesong)
                    {
                        // sjekk om dato er innenfor sesong
                        if (!SjekkOmISesong(drjs, dato))
                            insert = false;
                    }

                    // Each occurrence gets F for dates up to today and B after; jp_enabled is "Y"
                    // only on the first written occurrence and "JOBPLANNOTFIRST" on all later
                    // ones.
                    if (insert)
                    {
                        if (dato.Date <= DateTime.Now.Date)
                        {
                            status_k = "F";
                        }
                        else
                        {
                            status_k = "B";
                        }
                        status_navn = StatusTekst(status_k);
                        if (frist_ferdig > 0)
                        {
                            frist_ferdig_dato = dato.AddDays(frist_ferdig);
                        }
                        sumfridager = BeregnFridager(dato, varighetobj);

                        // varighet is reset to the working days for each occurrence; InsertOneRow
                        // adds sumfridager when it writes the varighet column.
                        varighet = varighetobj;

                        ferdig_dato = dato.AddDays(varighet + sumfridager);
                        
                        InsertOneRow(drjs, "JS");
                        beregnetcount++;
                        jp_enabled = "JOBPLANNOTFIRST";
                        js_teller++;
                    }

                    // Same stop rule as the dates path: past maxdate, or a next date that does not
                    // move forward, ends the series.
                    DateTime nyforfdato = GetNextDate(dato, intervall, intervall_enh);
                    if (nyforfdato.Date > maxdate.Date || nyforfdato.Date <= dato.Date)
                        forfdato = null;
                    else
                        forfdato = nyforfdato;
                }

                return beregnetcount;

            }
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Slette jobber og generere på nytt for øverste nivå i utstyrsstrukturen
        /// </summary>
        public string GenererForOmrade(string s_omr)
        {
            // Returns "OK" or the message of an exception that reached this level. On the dates
            // path the result is what SaveDates reports; the full-row path returns "OK" unless an
            // exception escapes.
            string retstring = "OK";
           
            try
            {
                s_omr = SqlText(s_omr);
                // The area code is escaped once and used inside quotes here and again in every
                // phase's SQL, with the k<n> column chosen by GetAreaCodeLevel.
                HelpClasses.RunDeleteCommand("delete from t100jobbplan where k" + cFunctions.GetAreaCodeLevel().ToString() + " = '" + s_omr + "'");
                if (useonlydates)
                {
                    GenPlannedDates(s_omr, null, null, null);
                    GenForJobSpesDates(s_omr, null, null);
                    retstring = SaveDates();
                }
                else
                {
                    GenPlanned(s_omr, null, null, null);
                    GenForJobSpes(s_omr, null, null);
                }
            }
            catch (cDBException e)
            {
                retstring = e.JTMessage;
            }
            catch (Exception e)
            {
                retstring = e.Message;
            }
            return retstring;
        }

        /// <summary>
        /// Genererer jobber i jobbplanleggingstabellen basert på jobbspes og eksisterende historikker
        /// </summary>
        public string GenererForJobbspes(string s_js)
        {
            string retstring = "OK";
            
            try
            {
                // SqlId turns non-numeric text into null, so the delete and queries match nothing;
                // a null id leaves the filter without a value, the delete fails, and its message
                // is returned.
                s_js = SqlId(s_js);
                HelpClasses.RunDeleteCommand("delete from t100jobbplan where js_objectid = " + s_js);
                if (useonlydates)
                {
                    GenPlannedDates(null, s_js, null, null);
                    GenForJobSpesDates(null, s_js, null);
                    retstring = SaveDates();
                }
                else
                {
                    GenPlanned(null, s_js, null, null);
                    GenForJobSpes(null, s_js, null);
                }
            }
            catch (cDBException e)
            {
                retstring = e.JTMessage;
            }
            catch (Exception e)
            {
                retstring = e.Message;
            }
            return retstring;
        }


        /// <summary>
        /// Genererer jobber i jobbplanleggingstabellen basert på eksisterende historikker
        /// </summary>
        public string GenererForJobb(string s_job)
        {
            string retstring = "OK";

            try
            {
                // Only the history phase runs for a single job; the specification phase is not
                // part of this scope.
                s_job = SqlId(s_job);
                HelpClasses.RunDeleteCommand("delete from t100jobbplan where objectid = " + s_job);
                if (useonlydates)
                {
                    GenPlannedDates(null, null, s_job, null);
                    retstring = SaveDates();
                }
                else
                {
                    GenPlanned(null, null, s_job, null);
                }
            }
            catch (cDBException e)
            {
                retstring = e.JTMessage;
            }
            catch (Exception e)
            {
                retstring = e.Message;
            }
            return retstring;
        }


        /// <summary>
        /// Same sequence for one equipment object: its plan rows are deleted by objid, then its
        /// history rows and its specifications are regenerated.
        /// </summary>
        public string GenererForUtstyr(string s_uts)
        {
            string retstring = "OK";

            try
            {
                s_uts = SqlId(s_uts);
                HelpClasses.RunDeleteCommand("delete from t100jobbplan where objid = " + s_uts);
                if (useonlydates)
                {
                    GenPlannedDates(null, null, null, s_uts);
                    GenForJobSpesDates(null, null, s_uts);
                    retstring = SaveDates();
                }
                else
                {
                    GenPlanned(null, null, null, s_uts);
                    GenForJobSpes(null, null, s_uts);
                }
            }
            catch (cDBException e)
            {
                retstring = e.JTMessage;
            }
            catch (Exception e)
            {
                retstring = e.Message;
            }
            return retstring;
        }

        public string Save()
        {
            // Writes all rows collected in jobplan to t100jobbplan in one InsertIntoTable call;
            // with no rows, or with usedsinsert false, it returns "OK" without touching the
            // database.
            string retstring = "OK";

            try
            {
                // Hvis vi har noe å lagre:
                if (jobplan.Rows.Count > 0 && usedsinsert)
                {
                    string tablename = "t100jobbplan";
                    if (jpinsertsql == null)
                    {
                        jpinsertsql = "Insert into " + tablename + " ("
                            + cGenerateCommands.GenerateFieldList(ds_object, tablename) + ") values ("
                            + cGenerateCommands.GenerateInsertParamsList(ds_object, tablename) + ")";
                    }

                    // The insert text is cached per instance, but the command and its parameters
                    // are rebuilt on every call.
                    JTDBConn.cActiveConn.ActiveConn.NewInsertCommand(jpinsertsql);
                    cGenerateCommands.GenerateParameters(JTDBConn.cActiveConn.ActiveConn, ds_object, tablename, "Insert", null);

                    retstring = JTDBConn.cActiveConn.ActiveConn.InsertIntoTable(ref jobplan);
                    if (retstring != "OK")
                    {
                        // A result other than "OK" is rethrown so the catch returns it; jobplan is
                        // then not cleared, and those rows go out again with the next Save.
                        throw new cDBException(retstring);
                    }

                    // Clearing and AcceptChanges after a successful insert leave the table empty
                    // for the next batch.
                    jobplan.Clear();
                    ds_object.AcceptChanges();
                }

            }
            catch (cDBException e)
            {
                retstring = e.JTMessage;
            }
            catch (Exception e)
            {
                retstring = e.Message;
            }

            return retstring;
        }

        /// <summary>
        /// Static, so the two copy commands are built once per process from the column lists found
        /// then; later schema changes to the views or to t100jobbplan are not seen until the
        /// process restarts.
        /// </summary>
        private static string insertdatescmd = null;
        private static string insertdatescmd_j = null;
        public string SaveDates()
        {
            // Copies into t100jobbplan what jobbplan_view_t and jobbplan_view_jt return, limited
            // to the columns each view shares with t100jobbplan, then empties jobbplandatoer.
            string retstring = "OK";

            try
            {
                // For ytelsesskyld: prebuild komandoer
                if (insertdatescmd == null)
                {
                    // The where 1 = 2 queries return no rows but carry each source's column
                    // schema.
                    DataTable dt = HelpClasses.GetDataTable("select * from jobbplan_view_t where 1 = 2");
                    DataTable dt2 = HelpClasses.GetDataTable("select * from jobbplan_view_jt where 1 = 2");
                    DataTable dt3 = HelpClasses.GetDataTable("select * from t100jobbplan where 1 = 2");
                    string fieldstr = "";
                    foreach (DataColumn dc in dt.Columns)
                    {
                        // Example: view columns A, B and C with t100jobbplan holding A and C give
                        // "insert into t100jobbplan (A,C) (select A,C from jobbplan_view_t)".
                        if (dt3.Columns.Contains(dc.ColumnName))
                        {
                            fieldstr += dc.ColumnName + ",";
                        }
                    }
                    if (fieldstr.Length > 1)
                    {
                        // Removes the trailing comma left by the loop.
                        fieldstr = fieldstr.Substring(0, fieldstr.Length - 1);
                        insertdatescmd = "insert into t100jobbplan (" + fieldstr + ") (select " + fieldstr + " from jobbplan_view_t)";
                    }
                    fieldstr = "";
                    foreach (DataColumn dc in dt2.Columns)
                    {
                        if (dt3.Columns.Contains(dc.ColumnName))
                        {
                            fieldstr += dc.ColumnName + ",";
                        }
                    }
                    if (fieldstr.Length > 1)
                    {
                        fieldstr = fieldstr.Substring(0, fieldstr.Length - 1);
                        insertdatescmd_j = "insert into t100jobbplan (" + fieldstr + ") (select " + fieldstr + " from jobbplan_view_jt)";
                    }
                }
                // Both copies and the cleanup run only when the first command could be built; with
                // no shared columns nothing is copied and jobbplandatoer keeps its rows.
                if (insertdatescmd != null && insertdatescmd.Length > 0)
                {
                    HelpClasses.RunInsertCommand(insertdatescmd);
                    HelpClasses.RunInsertCommand(insertdatescmd_j);
                    HelpClasses.RunDeleteCommand("delete from jobbplandatoer");
                }
            }
            catch (cDBException e)
            {
                retstring = e.JTMessage;
            }
            catch (Exception e)
            {
                retstring = e.Message;
            }

            return retstring;
        }

        public void Dispose()
        {
            // Only drops the worker reference; neither the worker nor the DataSet is disposed
            // here.
            bgw_rep_progress = null;
        }
        #endregion
    }
}
