/*
 * Generates the job plan in t100jobbplan from open jobs in the history table and from recurring
 * job specifications, for an area, a specification, a job or an equipment item. Each public
 * Generer method deletes the matching plan rows, then runs a history pass and, except for single
 * jobs, a specification pass. The passes keep the row being built in instance fields. They either
 * buffer full rows that Save inserts or, when UseOnlyDatesJPGen is on, write rows into
 * jobbplandatoer that SaveDates copies in through two views. The column mapping and the date
 * insert commands are static and built once per process. Progress and errors go to an optional
 * BackgroundWorker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.ComponentModel;
using System.Globalization;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using FDVLib;
namespace FDVSQL.Jobbplangenerering
{
    /// <summary>
    /// Every method reads and writes the same instance fields for the row being built. Two
    /// generation calls running on one instance at the same time would therefore mix their values.
    /// Dispose only drops the worker reference.
    /// </summary>
    public class GenJobbPlan : IDisposable
    {
        /// <summary>
        /// Links one plan column to its source column in the specification table and in the history
        /// table. InsertOneRow copies from the source that matches the job kind and skips a source
        /// whose name is empty.
        /// </summary>
        private struct JPFieldMapping
        {
            public string jpfieldname;
            public string spesfieldname;
            public string histfieldname;            
        }
        /// <summary>
        /// Read once in the constructor. When true, the passes write rows through InsertOneHelpRow
        /// and SaveDates. When false, they build rows with InsertOneRow and write them with Save.
        /// </summary>
        private bool useonlydates;
        /// <summary>
        /// Null when the parameterless constructor is used. ReportProgress then does nothing, and
        /// the scoped passes show errors with cUserMessage instead of reporting -999.
        /// </summary>
        private BackgroundWorker bgw_rep_progress = null;
        /// <summary>
        /// Upper bound for the interval loops in both specification passes. Once the next computed
        /// date falls after it, the loop ends for that specification.
        /// </summary>
        private DateTime maxdate;
        /// <summary>
        /// Holds jobplan so that the cGenerateCommands helpers in Save can take the t100jobbplan
        /// column list and parameters from it. AcceptChanges runs after each successful insert.
        /// </summary>
        DataSet ds_object;
        /// <summary>
        /// In-memory buffer with the shape of t100jobbplan. InsertOneRow adds to it, and nothing
        /// reaches the database until Save inserts the rows and clears the table.
        /// </summary>
        DataTable jobplan;
        /// <summary>
        /// Built on the first Save that has rows and reused by every later Save on this instance,
        /// because the column layout does not change.
        /// </summary>
        string jpinsertsql;
        /// <summary>
        /// Value of the JOBRESOURCETYPE parameter. AVD makes GetResourceID and SettKalenderFelter
        /// use job category and department codes; any other value, including null, uses person
        /// names.
        /// </summary>
        string jobrestype;

        /// <summary>
        /// Lookup caches, each loaded by a single query the first time it is needed and kept for
        /// the life of the instance. Hashtable.Add throws on a repeated key, so a label or name
        /// that occurs twice in its source table makes loading fail.
        /// </summary>
        Hashtable labels = null;
        Hashtable resources_pers = null;
        Hashtable resources_avd = null;
        /// <summary>
        /// Keys of the form short date, "#-#", spec id for every open history job seen by
        /// GenPlannedDates. It stays null until that method runs. While it is non-null,
        /// FinnesSomPlanlagt answers from this list and never queries the database.
        /// </summary>
        private List<string> plannedjobs;

        /// <summary>
        /// Counts of history rows for the current specification, with systemstatus L and with any
        /// other systemstatus. They are copied into the plan row as ant_utf and ant_plan.
        /// </summary>
        int ant_utf;
        int ant_plan;

        /// <summary>
        /// Equipment codes and names for the objid in parentid. InsertOneRow reads its arrays and
        /// paths, so it must be set before any row is inserted.
        /// </summary>
        ISYParentObject parentcodes;
        /// <summary>
        /// The fields from here to sumfridager hold the values of the row being built. InsertOneRow
        /// and InsertOneHelpRow read them directly instead of taking parameters, so each caller has
        /// to set them before it inserts.
        /// </summary>
        object frist_ferdig_dato;
        object ferdig_dato;
        string jobbnavn;
        string jp_enabled;
        int js_teller;
        object neste_dato_spes;
        object neste_dato_job;
        object sist_utf_spes;
        object sist_utf_job;
        string styring;
        string styringstype;
        string intervall_enh;
        int intervall;
        object siste_forfdato_brukt;
        /// <summary>
        /// For history rows this is the job objectid. For specification rows it is a negative
        /// number derived from the spec objectid.
        /// </summary>
        int jobb_unik_id;
        object forfdato;
        int forfdato_n;
        int varighet;
        string status_k;
        string status_navn;
        string systemstatus;
        string allday;
        int labelid;
        string reminderinfo;
        int resourceid;
        int restype;
        int statusid;
        /// <summary>
        /// Weekend days that BeregnFridager found for the current occurrence. It is added on top of
        /// the working-day duration when the end date and the stored varighet are computed.
        /// </summary>
        int sumfridager;

        /// <summary>
        /// Resets the per-row state before each job or spec is processed. The cached parent codes
        /// are kept when the next row belongs to the same equipment, which avoids building
        /// ISYParentObject again.
        /// </summary>
        private void NullStillVariable(string newparent)
        {
            ant_utf = 0;
            ant_plan = 0;
            // Rows are read ordered by objid, so consecutive rows for the same equipment reuse the
            // cached parent.
            if (newparent != parentid)
            {
                parentcodes = null;
                parentid = "";
            }
            // Every other per-row value is cleared on each call, so nothing from the previous job
            // or specification reaches the next plan row.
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
            labelid = 0;
            reminderinfo = null;
            resourceid = 0;
            restype = 0;
            statusid = 0;
            sumfridager = 0;
        }
        /// <summary>
        /// Static and shared by all instances, keyed by plan column name. Once AddFieldMappings has
        /// filled it, later instances skip building it.
        /// </summary>
        private  static Hashtable fieldmapping;

        /// <summary>
        /// Insert-select commands from jobbplan_view and jobbplan_view_j into t100jobbplan.
        /// SaveDates builds them on first use and all instances share them.
        /// </summary>
        private static string insertdatescmd;
        private static string insertdatescmd_j;

        /// <summary>
        /// Comma-separated lists that AddFieldMappings builds in step with the mapping. The two
        /// field lists both end up holding the plan columns. The _p values list holds the history
        /// source columns and the _s values list the spec source columns, or null where there is no
        /// source. Each entry ends with a comma and a space.
        /// </summary>
        string jpinsertfields_p = "";
        string jpinsertvalues_p = "";
        string jpinsertfields_s = "";
        string jpinsertvalues_s = "";

        /// <summary>
        /// Static, so it is shared across instances. The scoped passes set it when a worker is
        /// attached, next to the -999 progress report that tells the listener to read it.
        /// </summary>
        public static String ErrorMessage = "";

        /// <summary>
        /// The objid string whose equipment codes are cached in parentcodes. An empty string means
        /// no equipment is cached.
        /// </summary>
        string parentid = "";

        private void CreateOmradeWhere()
        {

        }

        /// <summary>
        /// Parses the text as a long with invariant culture and writes it back.
        /// NumberStyles.Integer allows surrounding spaces and a leading sign, so " 042 " becomes
        /// "42" and "-5" stays "-5". Text that is not an integer throws FormatException, and a
        /// value beyond the long range throws OverflowException.
        /// </summary>
        private static string NumericId(string id)
        {
            return long.Parse(id, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Turns the one-letter status code into the name stored in status_navn. An unknown, empty
        /// or null code returns the text "NULL", not a null reference.
        /// </summary>
        private string StatusTekst(string kode)
        {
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
            else
                return "NULL";
        }

        /// <summary>
        /// Returns the sortering value of the reslabels row in category RES whose label equals the
        /// status code. The status letters therefore have to exist as labels in that table.
        /// </summary>
        private Int32 GetLabelID(String status)
        {
            // Sjekker at alle labelene er inne i hashtable
            if (labels == null)
            {
                labels = new Hashtable();
                DataTable dt = HelpClasses.GetDataTable("select sortering, label from reslabels where kategori = 'RES' order by label");
                foreach (DataRow dr in dt.Rows)
                {
                    labels.Add(dr["label"], Convert.ToInt32(dr["sortering"]));
                }
            }
            // Throws when the status has no label in reslabels, because unboxing null to Int32
            // fails.
            return (Int32)labels[status];
        }

        /// <summary>
        /// Only one argument is read, chosen by jobrestype, so callers pass null for the other one.
        /// AVD returns indeks from t23jobb_kategori for the category code. Otherwise it returns the
        /// objectid from t146person for the person name.
        /// </summary>
        private Int32 GetResourceID(String s_avd, String s_pers)
        {
            if (jobrestype == "AVD")
            {
                if (resources_avd == null)
                {
                    resources_avd = new Hashtable();
                    DataTable dt = HelpClasses.GetDataTable("select indeks, jobbkat_k from t23jobb_kategori order by jobbkat_k");
                    foreach (DataRow dr in dt.Rows)
                    {
                        resources_avd.Add(dr["jobbkat_k"], Convert.ToInt32(dr["indeks"]));
                    }
                }
                // A department or person with no entry throws in the same way, because of the
                // Int32 unbox.
                return (Int32)resources_avd[s_avd];
            }
            else
            {
                if (resources_pers == null)
                {
                    resources_pers = new Hashtable();
                    DataTable dt = HelpClasses.GetDataTable("select objectid, person_t from t146person order by person_t");
                    foreach (DataRow dr in dt.Rows)
                    {
                        resources_pers.Add(dr["person_t"], Convert.ToInt32(dr["objectid"]));
                    }
                }
                return (Int32)resources_pers[s_pers];
            }
        }

        /// <summary>
        /// Sets labelid, statusid and resourceid for the current row. jobcat is J for history rows
        /// and JS for specification rows. status_k must be set first, because a null or empty
        /// status gives labelid 0. In the spec pass it is still null at this point, so the label is
        /// set again per occurrence.
        /// </summary>
        private void SettKalenderFelter(DataRow drjob, string jobcat)
        {
            
            if (!String.IsNullOrEmpty(status_k))
                labelid = GetLabelID(status_k);
            else
                labelid = 0;
           
            // The resource is taken from the job category or the person in charge first (statusid
            // 1), then from the performing department or person (statusid 2). It is 0 when neither
            // is set.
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
                // Spec rows name the person column ansvarlig_person; history rows use ansvarlig.
                if (drjob["ansvarlig" + (jobcat == "JS" ? "_person" : "")].ToString().Length > 0)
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

        /// <summary>
        /// Counts Saturday and Sunday days that fall between dato and dato + antalldager, pushing
        /// the end date out by each day found so the span still covers antalldager working days.
        /// Example: Friday with 3 days gives an end on Monday at first; Saturday is then hit, 2
        /// days are added, the end moves to Wednesday and the result is 2.
        /// </summary>
        private int BeregnFridager(DateTime dato, int antalldager)
        {
            int fridager = 0;
            bool ferdig = false;
            // This local end date is separate from the forfdato field; only the count of weekend
            // days leaves the method.
            DateTime forfdato = dato.AddDays(antalldager);
            DateTime startdato = dato;
            // The loop jumps from weekend to weekend instead of stepping day by day, so the cost
            // grows with the number of weeks, not the number of days. Zero or a negative
            // antalldager returns 0 at once.
            while (!ferdig)
            {
                // Only the date parts are compared, so a time of day on the start date does not
                // change the result.
                if (startdato.Date >= forfdato.Date)
                {
                    ferdig = true;
                }
                else
                {
                    if (startdato.DayOfWeek == DayOfWeek.Saturday)
                    {
                        fridager = fridager + 2;
                        forfdato = forfdato.AddDays(2);
                        // From Saturday both weekend days are counted together, and the next check
                        // lands on the following Saturday.
                        startdato = startdato.AddDays(7);
                    }
                    else if (startdato.DayOfWeek == DayOfWeek.Sunday)
                    {
                        fridager = fridager + 1;
                        forfdato = forfdato.AddDays(1);
                        // A start on Sunday counts only that one day, and the next check lands on
                        // the following Saturday.
                        startdato = startdato.AddDays(6);
                    }
                    else
                    {
                        // From a weekday this jumps to the coming Saturday, since DayOfWeek
                        // numbers Sunday as 0 and Saturday as 6. Example: Wednesday (3) moves
                        // ahead 3 days.
                        startdato = startdato.AddDays(6 - Convert.ToInt32(startdato.DayOfWeek));
                    }
                }
            }
            return fridager;
        }

        /// <summary>
        /// Returns the objid text, or "0" when it is empty. The result is compared with parentid to
        /// decide whether the cached equipment codes can be reused.
        /// </summary>
        private string SetParentUniqueID(System.Data.DataRow dr)
        {
            string ui = "";
            if (dr["objid"].ToString().Length > 0)
                ui = dr["objid"].ToString();
            else
                ui = "0";

            return ui;
        }

        /// <summary>
        /// Builds the equipment code object from the current row. InsertOneRow later reads its ten
        /// code and name entries, its category, its paths and driftsmerk.
        /// </summary>
        private void SetParent(System.Data.DataRow dr)
        {
            parentcodes = new ISYParentObject(dr, false);
        }

        /// <summary>
        /// The values passed are not only percentages. The history pass reports 0 to 100 and then
        /// 400, the spec pass reports 200 to 299 and then 500, and -999 marks an error.
        /// </summary>
        private void ReportProgress(int progr)
        {
            if (this.bgw_rep_progress != null)
                this.bgw_rep_progress.ReportProgress(progr);
        }

        /// <summary>
        /// Hashtable.Add throws when the plan column is already a key. A column added here by hand
        /// must therefore not also be one that all three tables share, or building the mapping
        /// fails.
        /// </summary>
        private void AddOneFieldMapping(string jpfield, string jsfield, string histfield)
        {
            JPFieldMapping map = new JPFieldMapping();
            map.jpfieldname = jpfield;
            map.histfieldname = histfield;
            map.spesfieldname = jsfield;

            fieldmapping.Add(jpfield, map);
        }

        /// <summary>
        /// The mapping is built once per process. Columns shared by the plan, spec and history
        /// tables map to themselves. The extra pairs map plan columns to differently named spec or
        /// history columns; an empty name means no source for that job kind.
        /// </summary>
        private void AddFieldMappings()
        {
            if (fieldmapping == null)
            {
                fieldmapping = new Hashtable();

                // Lists the column names found in the plan, spec and history tables all at once,
                // using three joins of isyfdvtabcolumns on column_name.
                DataTable tab = HelpClasses.GetDataTable("select tab1.* " + 
                                                            "from isyfdvtabcolumns tab1 " + 
                                                                "inner join isyfdvtabcolumns tab2 on tab1.column_name = tab2.column_name " + 
                                                                "inner join isyfdvtabcolumns tab3 on tab2.column_name = tab3.column_name " +
                                                            "where tab1.table_name = 'T100JOBBPLAN' " + 
                                                                "and tab2.table_name = 'T29JOBB_SPESIFIKASJON' " + 
                                                                "and tab3.table_name = 'T24JOBB_HISTORIKK'");

                foreach (DataRow dr in tab.Rows)
                {
                    string field = dr["column_name"].ToString();
                    AddOneFieldMapping(field, field, field);
                    // Each shared column is added in lower case with a trailing comma and a space,
                    // in the order the query returns the rows.
                    jpinsertfields_p = jpinsertfields_p + field.ToLower() + ", ";
                }

                // jpinsertfields_s is still empty here, so the _s value list starts empty. All the
                // _p and _s strings are instance fields, yet they are filled only by the first
                // instance, because fieldmapping is static.
                jpinsertvalues_p = jpinsertfields_p;
                jpinsertvalues_s = jpinsertfields_s;

                // Each hand-made pair below adds one mapping and extends the field list and both
                // value lists by one entry, so the lists stay the same length. The value null
                // stands in where a job kind has no source column.
                AddOneFieldMapping("ANSVARLIG", "ANSVARLIG_PERSON", "ANSVARLIG");
                jpinsertfields_p = jpinsertfields_p + "ansvarlig, ";
                jpinsertvalues_p = jpinsertvalues_p + "ansvarlig, ";
                jpinsertvalues_s = jpinsertvalues_s + "ansvarlig_person, ";
                AddOneFieldMapping("OMSTENDIG_K1", "OMSTENDIG_K1", "OMSTENDIG_K");
                jpinsertfields_p = jpinsertfields_p + "omstendig_k1, ";
                jpinsertvalues_p = jpinsertvalues_p + "omstendig_k, ";
                jpinsertvalues_s = jpinsertvalues_s + "omstendig_k1, ";
                AddOneFieldMapping("OVERSKRIFT", "OVSKRIFT", "NAVN");
                jpinsertfields_p = jpinsertfields_p + "overskrift, ";
                jpinsertvalues_p = jpinsertvalues_p + "navn, ";
                jpinsertvalues_s = jpinsertvalues_s + "ovskrift, ";


                AddOneFieldMapping("JS_OBJECTID", "OBJECTID", "JS_OBJECTID");
                jpinsertfields_p = jpinsertfields_p + "js_objectid, ";
                jpinsertvalues_p = jpinsertvalues_p + "js_objectid, ";
                jpinsertvalues_s = jpinsertvalues_s + "objectid, ";
                AddOneFieldMapping("LEDER_SIKK", "", "LEDER_SIKK");
                jpinsertfields_p = jpinsertfields_p + "leder_sikk, ";
                jpinsertvalues_p = jpinsertvalues_p + "leder_sikk, ";
                jpinsertvalues_s = jpinsertvalues_s + "null, ";
                AddOneFieldMapping("BESTILLING", "", "BESTILLING");
                jpinsertfields_p = jpinsertfields_p + "bestilling, ";
                jpinsertvalues_p = jpinsertvalues_p + "bestilling, ";
                jpinsertvalues_s = jpinsertvalues_s + "null, ";
                AddOneFieldMapping("FERDIG_DATO", "", "FERDIG_DATO");
                jpinsertfields_p = jpinsertfields_p + "ferdig_dato, ";
                jpinsertvalues_p = jpinsertvalues_p + "ferdig_dato, ";
                jpinsertvalues_s = jpinsertvalues_s + "null, ";
                AddOneFieldMapping("UTS_ID", "", "UTS_ID");
                jpinsertfields_p = jpinsertfields_p + "uts_id, ";
                jpinsertvalues_p = jpinsertvalues_p + "uts_id, ";
                jpinsertvalues_s = jpinsertvalues_s + "null, ";
                AddOneFieldMapping("UTS_TID", "", "UTS_TID");
                jpinsertfields_p = jpinsertfields_p + "uts_tid, ";
                jpinsertvalues_p = jpinsertvalues_p + "uts_tid, ";
                jpinsertvalues_s = jpinsertvalues_s + "null, ";
                AddOneFieldMapping("EPOST_ID", "", "EPOST_ID");
                jpinsertfields_p = jpinsertfields_p + "epost_id, ";
                jpinsertvalues_p = jpinsertvalues_p + "epost_id, ";
                jpinsertvalues_s = jpinsertvalues_s + "null, ";
                AddOneFieldMapping("EPOST_DATO", "", "EPOST_DATO");
                jpinsertfields_p = jpinsertfields_p + "epost_dato, ";
                jpinsertvalues_p = jpinsertvalues_p + "epost_dato, ";
                jpinsertvalues_s = jpinsertvalues_s + "null, ";
                AddOneFieldMapping("SLUTT_DATO", "", "SLUTT_DATO");
                jpinsertfields_p = jpinsertfields_p + "slutt_dato, ";
                jpinsertvalues_p = jpinsertvalues_p + "slutt_dato, ";
                jpinsertvalues_s = jpinsertvalues_s + "null, ";
                AddOneFieldMapping("JOBBORDRE", "", "JOBBORDRE");
                jpinsertfields_p = jpinsertfields_p + "jobbordre, ";
                jpinsertvalues_p = jpinsertvalues_p + "jobbordre, ";
                jpinsertvalues_s = jpinsertvalues_s + "null, ";

                // The four warning and interval columns are filled only from the specification.
                // History rows keep the column default for them.
                AddOneFieldMapping("HVATID_FORF", "HVATID_FORF", "");
                jpinsertfields_p = jpinsertfields_p + "hvatid_forf, ";
                jpinsertvalues_p = jpinsertvalues_p + "null, ";
                jpinsertvalues_s = jpinsertvalues_s + "hvatid_forf, ";

                AddOneFieldMapping("TIDANT_FORF", "TIDANT_FORF", "");
                jpinsertfields_p = jpinsertfields_p + "tidant_forf, ";
                jpinsertvalues_p = jpinsertvalues_p + "null, ";
                jpinsertvalues_s = jpinsertvalues_s + "tidant_forf, ";

                AddOneFieldMapping("TIDANT_VARSEL", "TIDANT", "");
                jpinsertfields_p = jpinsertfields_p + "tidant_varsel, ";
                jpinsertvalues_p = jpinsertvalues_p + "null, ";
                jpinsertvalues_s = jpinsertvalues_s + "tidant, ";

                AddOneFieldMapping("TIDANT_VARSEL_ENH", "TIDANT_ENH", "");
                jpinsertfields_p = jpinsertfields_p + "tidant_varsel_enh, ";
                jpinsertvalues_p = jpinsertvalues_p + "null, ";
                jpinsertvalues_s = jpinsertvalues_s + "tidant_enh, ";

                AddOneFieldMapping("LEV_K", "", "LEV_K");
                jpinsertfields_p = jpinsertfields_p + "lev_k, ";
                jpinsertvalues_p = jpinsertvalues_p + "lev_k, ";
                jpinsertvalues_s = jpinsertvalues_s + "null, ";
                AddOneFieldMapping("KONTR_DATO", "", "KONTR_DATO");
                jpinsertfields_p = jpinsertfields_p + "kontr_dato, ";
                jpinsertvalues_p = jpinsertvalues_p + "kontr_dato, ";
                jpinsertvalues_s = jpinsertvalues_s + "null, ";
                AddOneFieldMapping("MVNDCON_CODE", "", "MVNDCON_CODE");
                jpinsertfields_p = jpinsertfields_p + "mvndcon_code, ";
                jpinsertvalues_p = jpinsertvalues_p + "lev_k, ";
                jpinsertvalues_s = jpinsertvalues_s + "null, ";

                // The spec field list is copied from the plan field list only after every entry
                // has been added, so both field lists end up the same.
                jpinsertfields_s = jpinsertfields_p;
            }
        }



        /// <summary>
        /// Counts history rows for the spec whose systemstatus is L. Any failure is caught and
        /// returns 0, which looks the same as having no such jobs.
        /// </summary>
        private int CountUtfort(string jsobjectid)
        {
            int retval = 0;
            try
            {
                retval = HelpClasses.GetDBInt("select count(*) from t24jobb_historikk where systemstatus = 'L' and js_objectid = " + jsobjectid);
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException)
            {
            }
            catch (Exception)
            {
            }
            return retval;
        }

        /// <summary>
        /// Counts history rows for the spec whose systemstatus is anything but L. In GenForJobSpes
        /// and GenForJobSpesDates a count above 0 stops types 2, 3 and 7. A failed query returns 0
        /// and so lets generation go on.
        /// </summary>
        private int CountPlanlagt(string jsobjectid)
        {
            int retval = 0;
            try
            {
                retval = HelpClasses.GetDBInt("select count(*) from t24jobb_historikk where systemstatus <> 'L' and js_objectid = " + jsobjectid);
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException)
            {
            }
            catch (Exception)
            {
            }
            return retval;
        }

        /// <summary>
        /// Latest pabegynt_dato among L rows whose status_k is not I. It returns null when there is
        /// no such row or the value is empty. An id that is not an integer makes NumericId throw
        /// inside the try, so the result is null and no exception is raised.
        /// </summary>
        public object GetLastExecutedDate(string jsobjectid)
        {
            object dato = null;
            try
            {
                DataTable dt = HelpClasses.GetDataTable("select max(pabegynt_dato) from t24jobb_historikk where systemstatus = 'L' and status_k <> 'I' and js_objectid = " + NumericId(jsobjectid));
                if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString().Length > 0)
                    dato = Convert.ToDateTime(dt.Rows[0][0]);
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException)
            {
            }
            catch (Exception)
            {
            }
            return dato;
        }

        /// <summary>
        /// Latest plan_dato among history rows of the spec whose systemstatus is not L. It returns
        /// null when none is set or the query fails.
        /// </summary>
        public object GetLastPlannedDate(string jsobjectid)
        {
            object dato = null;
            try
            {
                DataTable dt = HelpClasses.GetDataTable("select max(plan_dato) from t24jobb_historikk where systemstatus <> 'L' and js_objectid = " + NumericId(jsobjectid));
                if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString().Length > 0)
                    dato = Convert.ToDateTime(dt.Rows[0][0]);
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException)
            {
            }
            catch (Exception)
            {
            }
            return dato;
        }

        /// <summary>
        /// Latest forf_dato among L rows whose status_k is I. It returns null when there are none
        /// or the query fails.
        /// </summary>
        public object GetLastNotExecutedDate(string jsobjectid)
        {
            object dato = null;
            try
            {
                DataTable dt = HelpClasses.GetDataTable("select max(forf_dato) from t24jobb_historikk where systemstatus = 'L' and status_k = 'I' and js_objectid = " + NumericId(jsobjectid));
                if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString().Length > 0)
                    dato = Convert.ToDateTime(dt.Rows[0][0]);
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException)
            {
            }
            catch (Exception)
            {
            }
            return dato;
        }

        /// <summary>
        /// Latest forf_dato over every history row of the spec, whatever its status. GetFirstDate
        /// steps forward from it unless flytt_jn is J.
        /// </summary>
        public object GetLastDueDateUsed(string jsobjectid)
        {
            object dato = null;
            try
            {
                DataTable dt = HelpClasses.GetDataTable("select max(forf_dato) from t24jobb_historikk where js_objectid = " + NumericId(jsobjectid));
                if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString().Length > 0)
                    dato = Convert.ToDateTime(dt.Rows[0][0]);
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException)
            {
            }
            catch (Exception)
            {
            }
            return dato;
        }

        /// <summary>
        /// Adds the interval in the given unit; the units are compared case-sensitively. AddMonths
        /// and AddYears clamp the day, so the 31st plus 1 MND lands on the last day of a shorter
        /// month. A negative interval moves the date backwards.
        /// </summary>
        public DateTime GetNextDate(DateTime d_date, int i_int, string s_int)
        {
            if (s_int == "AAR") return d_date.AddYears(i_int);
            if (s_int == "MND") return d_date.AddMonths(i_int);
            if (s_int == "UKE") return d_date.AddDays(7 * i_int);
            if (s_int == "DAG") return d_date.AddDays(i_int);
            // An unknown unit returns the date unchanged. Callers that loop on this date have to
            // stop on their own.
            return d_date;
        }

        /// <summary>
        /// Returns the latest of three dates: the last executed start date, the last planned date
        /// and the last due date that was not executed. It returns null when all three are missing.
        /// </summary>
        private object GetLastPerformed(string jsobjectid)
        {
            object uf_d = GetLastExecutedDate(jsobjectid);
            object pl_d = GetLastPlannedDate(jsobjectid);
            object ikke_uf_d = GetLastNotExecutedDate(jsobjectid);
            object ret = null;

            // Only a strictly later date replaces the current pick, so on equal dates the earlier
            // candidate is kept.
            if (uf_d != null)
                ret = uf_d;

            if (pl_d != null)
            {
                if (ret == null || Convert.ToDateTime(ret) < Convert.ToDateTime(pl_d))
                    ret = pl_d;
            }

            if (ikke_uf_d != null)
            {
                if (ret == null || Convert.ToDateTime(ret) < Convert.ToDateTime(ikke_uf_d))
                    ret = ikke_uf_d;
            }

            return ret;
        }

        /// <summary>
        /// Works out the first due date to generate for a spec. Along the way it sets
        /// siste_forfdato_brukt, sist_utf_job and neste_dato_job, which InsertOneRow later writes.
        /// Example: the last due date used plus tidant_forf 3 with hvatid_forf MND gives a date
        /// three months later.
        /// </summary>
        public object GetFirstDate(DataRow drjs)
        {
            object retdate = null;
            siste_forfdato_brukt = GetLastDueDateUsed(drjs["objectid"].ToString());
            sist_utf_job = GetLastPerformed(drjs["objectid"].ToString());

            // When flytt_jn is J, the next due date counts from the latest executed, planned or
            // not-executed date rather than the latest due date on record.
            if (drjs["flytt_jn"].ToString() == "J" && sist_utf_job != null)
                siste_forfdato_brukt = sist_utf_job;

            if (siste_forfdato_brukt != null)
            {
                string enhet = drjs["hvatid_forf"].ToString();
                // An empty or missing unit leaves the last date unchanged through GetNextDate, so
                // the first date equals the last due date already used.
                int intervallet = cFunctions.ObjectIdToInt(drjs["tidant_forf"]);

                retdate = GetNextDate(Convert.ToDateTime(siste_forfdato_brukt), intervallet, enhet);
            }

            // If there is no history, the spec's own forfdato is used as the first due date.
            if (retdate == null && drjs["forfdato"].ToString().Length > 0)
                retdate = drjs["forfdato"];

            neste_dato_job = retdate;

            // neste_dato_job keeps the computed date, but when neste_forf_endret is M the date
            // returned is the forfdato set by hand on the spec.
            if (drjs["neste_forf_endret"].ToString() == "M" && drjs["forfdato"].ToString().Length > 0)
                retdate = drjs["forfdato"];
            
            return retdate;
        }

        /// <summary>
        /// Adds one plan row to the in-memory jobplan table; nothing is written to the database
        /// here. jobcat J copies mapped values from a history row and JS from a spec row. Every
        /// column named below must exist in jobplan, because the DataRow indexer throws on an
        /// unknown column.
        /// </summary>
        private void InsertOneRow(System.Data.DataRow drjob, string jobcat)
        {
            System.Data.DataRow newrow = null;

            newrow = jobplan.NewRow();

            List<string> parameters = new List<string>();

            // Copies each mapped field from the history row for J or from the spec row for JS.
            // Fields with an empty source name keep the column default.
            foreach (JPFieldMapping map in fieldmapping.Values)
            {
                if (jobcat == "J" && map.histfieldname.Length > 0)
                    newrow[map.jpfieldname] = drjob[map.histfieldname];
                else if (jobcat == "JS" && map.spesfieldname.Length > 0)
                    newrow[map.jpfieldname] = drjob[map.spesfieldname];
            }

            // Copies the ten equipment level codes and names into columns k1..k10 and k1_n..k10_n.
            // This requires at least ten entries in the parent's arrays.
            for (int i = 0; i < 10; i++)
            {
                newrow["k" + (i + 1).ToString()] = parentcodes.Utstyrskoder[i];
                newrow["k" + (i + 1).ToString() + "_n"] = parentcodes.Utstyrsnavn[i];
            }
            
            newrow["uts_kategori"] = parentcodes.UtstyrKategori;
            newrow["utstyr_k"] = parentcodes.UtsKodePath;
            newrow["utstyr_n"] = parentcodes.FullPathName;
            newrow["driftsmerk"] = parentcodes.Driftsmerk;
            newrow["ext_equip"] = null;


            // From here on the per-row fields are written, and they override any value the mapping
            // loop copied for the same column. Null object fields become DBNull.
            newrow["styring"] = styring;
            newrow["styringstype"] = styringstype;
            newrow["forfdato"] = forfdato == null ? System.DBNull.Value : forfdato;
            newrow["forfdato_n"] = forfdato_n;
            newrow["frist_ferdig_dato"] = frist_ferdig_dato == null ? System.DBNull.Value : frist_ferdig_dato;
            newrow["ant_plan"] = ant_plan;
            newrow["ant_utf"] = ant_utf;
            newrow["sist_utf_job"] = sist_utf_job == null ? System.DBNull.Value : sist_utf_job;
            newrow["sist_utf_spes"] = sist_utf_spes == null ? System.DBNull.Value : sist_utf_spes;
            newrow["neste_dato_job"] = neste_dato_job == null ? System.DBNull.Value : neste_dato_job;
            newrow["neste_dato_spes"] = neste_dato_spes == null ? System.DBNull.Value : neste_dato_spes;
            newrow["status_k"] = status_k;
            newrow["status_navn"] = status_navn;
            newrow["systemstatus"] = systemstatus;
            // varighet stored in the plan includes the weekend days. The working-day count from
            // the source row goes in arb_dager.
            newrow["varighet"] = varighet + sumfridager;            
            // For spec rows this is the raw spec duration, so a duration of 0 stays 0 here even
            // though the loop counts it as one day.
            newrow["arb_dager"] = drjob["varighet"];
            // When ferdig_dato is not set, the column keeps what the mapping copied: the history
            // value for J rows, or the column default for JS rows.
            if (ferdig_dato != null)
                newrow["ferdig_dato"] = ferdig_dato == null ? System.DBNull.Value : ferdig_dato;

            newrow["jp_enabled"] = jp_enabled;
            newrow["js_teller"] = js_teller;
            newrow["jobbnavn"] = jobbnavn;
            newrow["jobb_unik_id"] = jobb_unik_id;

            newrow["allday"] = allday;
            newrow["labelid"] = labelid;
            newrow["reminderinfo"] = reminderinfo;
            newrow["resourceid"] = resourceid;
            newrow["restype"] = restype;
            newrow["statusid"] = statusid;


            jobplan.Rows.Add(newrow);
        }

        /// <summary>
        /// Writes one date row into jobbplandatoer. The three dates are passed as parameters; the
        /// other values are built into the SQL text. Database errors are caught and dropped, so a
        /// failed insert is skipped without notice.
        /// </summary>
        private void InsertOneHelpRow(System.Data.DataRow drjs)
        {
            try
            {
                string fieldsql = "objectid, lopenr, jobbtype, forfdato, varighet, styring, ferdig_dato, allday, restype, labelid, statusid, resourceid, reminderinfo, frist_ferdig_dato";
                // lopenr takes js_teller, and jobbtype is always 'JS', including rows written by
                // the history pass. Text values are placed between quotes, and the three ? markers
                // are matched by the three parameter calls below in the same order.
                string valuesql = drjs["objectid"].ToString() + ", " + js_teller.ToString() + ", 'JS', ?, " + varighet.ToString() + ", '" + styring + "', ?, '" + allday + "', " + restype.ToString() + ", " + labelid.ToString() + ", " + statusid.ToString() + ", " + resourceid.ToString() + ", '" + reminderinfo + "', ?";

                ActiveDatabase.DatabaseHandler.NewInsertCommand("insert into jobbplandatoer (" + fieldsql + ") values (" + valuesql + ")");
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "forfdato", "date", 70, forfdato == null ? System.DBNull.Value : forfdato);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "ferdig_dato", "date", 70, ferdig_dato == null ? System.DBNull.Value : ferdig_dato);
                ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "frist_ferdig_dato", "date", 70, frist_ferdig_dato == null ? System.DBNull.Value : frist_ferdig_dato);

                int rowsaffected = -1;
                ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref rowsaffected);
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException dbex)
            {
                string s_mess = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                string s_mess = ex.Message;
            }
        }


        /// <summary>
        /// History pass in dates mode. It selects open history rows for the first non-null scope
        /// argument, area first, and for each row records its key for FinnesSomPlanlagt, looks up
        /// the steering type and writes a date row.
        /// </summary>
        private int GenPlannedDates(string omrade, string jsobjectid, string objectid, string objid)
        {
            int retval = 0;
            try
            {
                // The list is emptied on each call so keys from an earlier run do not remain. Once
                // created it is never set back to null, so from then on FinnesSomPlanlagt on this
                // instance only checks memory.
                if (plannedjobs != null)
                    plannedjobs.Clear();
                else
                    plannedjobs = new List<string>();
                string sql = "";
                if (omrade != null)
                {
                    // NOTPLANT is a special area value. It selects history rows with no U-category
                    // equipment row whose code at the area level differs from '.'.
                    if (omrade == "NOTPLANT")
                    {
                        sql = "select * from t24jobb_historikk j where systemstatus <> 'L' and not exists (select 1 from utstyr u where u.objid = j.objid and u.k" + cFunctions.GetAreaCodeLevel().ToString() + "<>'.' and u.kategori = 'U') order by j.objid";
                    }
                    else
                    {
                        sql = "select * from t24jobb_historikk j where systemstatus <> 'L' and exists (select 1 from utstyr u where u.objid = j.objid and u.k" + cFunctions.GetAreaCodeLevel().ToString() + "='" + omrade.Replace("'", "''") + "' and u.kategori = 'U') order by j.objid";
                    }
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
                ReportProgress(0);
                DataTable dt = HelpClasses.GetDataTable(sql);
                int maximum = dt.Rows.Count;
                int counter = 0;
                int markernextone = 1;
                ReportProgress(0);
                DateTime dt_forf;
                foreach (DataRow dr in dt.Rows)
                {
                    // Rows without plan_dato skip the weekend count, and sumfridager keeps the
                    // value from the row before.
                    if (dr["plan_dato"].ToString().ToString().Length > 0)
                    {
                        dt_forf = Convert.ToDateTime(dr["plan_dato"]);
                        // varighet is never reset between rows here, so each row's weekend days
                        // are added to the total left by the rows before it.
                        sumfridager = BeregnFridager(dt_forf, varighet);
                        varighet = varighet + sumfridager;
                    }
                    // Records each open job's due date in the same key format FinnesSomPlanlagt
                    // uses, so the spec pass that follows skips those dates.
                    if (dr["forf_dato"].ToString().ToString().Length > 0 && dr["js_objectid"].ToString().Length > 0)
                        plannedjobs.Add(Convert.ToDateTime(dr["forf_dato"]).ToShortDateString() + "#-#" + dr["js_objectid"].ToString());

                    // The steering type is read with a bound parameter. A failed query or a
                    // missing spec gives an empty string, which StyringTekst turns into
                    // ***INGEN!***. Rows without a spec count as type 5.
                    if (dr["js_objectid"].ToString().Length > 0)
                    {
                        DataSet ds_styring = new DataSet();
                        ActiveDatabase.DatabaseHandler.NewSelectCommand("select styringstype from t29jobb_spesifikasjon where objectid = ?");
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Select", "objectid", "int", 0, cFunctions.ObjectIdToInt(dr["js_objectid"]));
                        styringstype = ActiveDatabase.DatabaseHandler.GetDataSetForSelectCommand(ds_styring, "t29jobb_spesifikasjon") == "OK" && ds_styring.Tables[0].Rows.Count > 0 ? ds_styring.Tables[0].Rows[0][0].ToString() : "";
                    }
                    else
                        styringstype = "5";
                    styring = StyringTekst(dr["jobbspes_k"].ToString());
                    InsertOneHelpRow(dr);
                    if (this.bgw_rep_progress != null)
                    {
                        // Example: row 5 of 200 gives 2.5, which is above the marker 1, so 2 is
                        // reported and the next marker becomes 3. The first row gives 0 and
                        // reports nothing. An empty result never enters the loop, so no division
                        // by zero happens.
                        float proc = ((float)counter / (float)maximum) * 100;
                        if (proc > markernextone)
                        {
                            markernextone = ((int)proc) + 1;
                            ReportProgress(markernextone - 1);
                        }
                        counter++;
                    }
                }
                // 400 is a phase marker for the progress listener, not a percentage. The spec
                // phase reports 200 to 299 and then 500.
                ReportProgress(400);
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException)
            {
            }
            catch (Exception)
            {
            }
            return retval;
        }

        /// <summary>
        /// History pass in row mode. It uses the same scope rules as GenPlannedDates, builds one
        /// plan row per open job through GenPlanned(DataRow), and returns how many rows were built.
        /// </summary>
        private int GenPlanned(string omrade, string jsobjectid, string objectid, string objid)
        {
            int retval = 0;
            try
            {
                string sql = "";
                if (omrade != null)
                {
                    if (omrade == "NOTPLANT")
                    {
                        sql = "select * from t24jobb_historikk j where systemstatus <> 'L' and not exists (select 1 from utstyr u where u.objid = j.objid and u.k" + cFunctions.GetAreaCodeLevel().ToString() + "<>'.' and u.kategori = 'U') order by j.objid";
                    }
                    else
                    {
                        sql = "select * from t24jobb_historikk j where systemstatus <> 'L' and exists (select 1 from utstyr u where u.objid = j.objid and u.k" + cFunctions.GetAreaCodeLevel().ToString() + "='" + omrade.Replace("'", "''") + "' and u.kategori = 'U') order by j.objid";
                    }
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
                DataTable dt = HelpClasses.GetDataTable(sql);
                int maximum = dt.Rows.Count;
                int counter = 0;
                int markernextone = 1;
                ReportProgress(0);
                foreach (DataRow dr in dt.Rows)
                {
                    retval = retval + GenPlanned(dr);

                    if (this.bgw_rep_progress != null)
                    {
                        float proc = ((float)counter / (float)maximum) * 100;
                        if (proc > markernextone)
                        {
                            markernextone = ((int)proc) + 1;
                            ReportProgress(markernextone - 1);
                        }
                        counter++;
                    }
                }
                // All history rows are buffered and written by a single Save at the end, unlike
                // the spec pass, which saves after each specification. A failed save is turned
                // into an exception so that it reaches the error handling below.
                string save = Save();
                if (save != "OK")
                    throw new CommonLibraries.DatabaseManager.DatabaseException(save);
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException dbex)
            {
                if (this.bgw_rep_progress != null)
                {
                    GenJobbPlan.ErrorMessage = dbex.DatabaseMessage;
                    // -999 tells the progress listener that ErrorMessage holds the failure text.
                    this.ReportProgress(-999);
                }
                else
                    cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                if (this.bgw_rep_progress != null)
                {
                    this.ReportProgress(-999);
                    GenJobbPlan.ErrorMessage = ex.Message;
                }
                else
                    cUserMessage.ShowMessage(ex.Message);
            }
            return retval;
        }

        /// <summary>
        /// Builds one plan row from an open history job and returns 1. Any exception, such as a
        /// status or resource with no lookup entry, is caught and returns 0, and that job is left
        /// out of the plan without notice.
        /// </summary>
        private int GenPlanned(System.Data.DataRow dr)
        {
            int retval = 0;
            try
            {
                string ui = SetParentUniqueID(dr);
                NullStillVariable(ui);
                if (parentcodes == null)
                {
                    SetParent(dr);
                    parentid = ui;
                }
                forfdato = dr["plan_dato"];
                frist_ferdig_dato = dr["frist_ferdig_dato"];
                systemstatus = dr["systemstatus"].ToString();
                status_k = dr["status_k"].ToString();
                status_navn = this.StatusTekst(status_k);
                // Example: navn Service with equipment path A.B gives jobbnavn "Service (A.B)".
                jobbnavn = dr["navn"].ToString() + " (" + parentcodes.UtsKodePath + ")";
                jp_enabled = "Y";

                js_teller = 0;

                if (dr["js_objectid"].ToString().Length > 0)
                    styringstype = HelpClasses.GetDBText("select styringstype from t29jobb_spesifikasjon where objectid = " + dr["js_objectid"].ToString()).ToString();
                else
                    styringstype = "5";


                // Runs after status_k is set, so labelid reflects the job's own status.
                SettKalenderFelter(dr, "J");

                // varighet keeps the working-day count here. InsertOneRow adds sumfridager when it
                // stores the plan value.
                varighet = cFunctions.ObjectIdToInt(dr["varighet"]);
                if (forfdato != null && forfdato.ToString().Length > 0)
                {
                    // finn antall fridager
                    DateTime utforesdato = Convert.ToDateTime(forfdato);
                    sumfridager = BeregnFridager(utforesdato, varighet);
                }

                styring = StyringTekst(dr["jobbspes_k"].ToString());
                intervall_enh = null;
                intervall = 0;
                jobb_unik_id = cFunctions.ObjectIdToInt(dr["objectid"]);

                InsertOneRow(dr, "J");
                retval = 1;
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException)
            {
            }
            catch (Exception)
            {
            }
            return retval;
        }

        /// <summary>
        /// Converts an interval to an approximate number of days. Example: 2 UKE gives 14 and 3 MND
        /// gives 93. An unknown unit gives 0.
        /// </summary>
        private int AntallDagerIntervall(string enh, int intervall)
        {
            if (enh == "DAG") return intervall;
            if (enh == "UKE") return intervall * 7;
            // A month counts as 31 days and a year as 365 for this day estimate.
            if (enh == "MND") return intervall * 31;
            if (enh == "AAR") return intervall * 365;
            return 0;
        }

        /// <summary>
        /// Reads the styringstype field, not a parameter, so callers set styringstype first. Types
        /// 2, 3 and 7 have no case and return an empty string, while an empty or null type returns
        /// ***INGEN!***. Example: type 5 with jobbspes_k ?? gives AVVIKSJOBB.
        /// </summary>
        private string StyringTekst(string jobbspes_k)
        {
            string styret = "";

            switch (styringstype)
            {
                case "1": //KALENDER
                    styret = "KALENDER";
                    break;
                case "4": //OMSTENDIGHET
                    styret = "OMSTENDIGHET";
                    break;
                case "5": //ENGANGSJOBB
                    if (jobbspes_k == "**")
                        styret = "FEILJOBB";
                    else if (jobbspes_k == "??")
                        styret = "AVVIKSJOBB";
                    else if (jobbspes_k == "§*")
                        styret = "KORREKSJON";
                    else if (jobbspes_k == "§?")
                        styret = "KORREKSJON";
                    else
                        styret = "ENGANGSJOBB";
                    break;
                case "6": //TILSTANDSSTYRT
                    styret = "MULTI";
                    break;
                default:
                    if (styringstype == null || styringstype.Length == 0)
                        styret = "***INGEN!***";
                    break;
            }
            return styret;
        }

        /// <summary>
        /// Returns 1 when a condition-driven occurrence was added and 0 when nothing triggered or
        /// the date is already planned.
        /// </summary>
        private int GenererTilstandsstyrteJobber(System.Data.DataRow drjs, int frist_ferdig)
        {
            // The first query takes limit-type conditions (paramnr -1) whose last value has
            // reached the set point. The second takes measured conditions outside their lower or
            // upper bound. Both load into the same table.
            string sql = "select t.siste_dato, t.beskrivelse from t246js_tilstander js, t160tilstander t where t.objectid = js.tilst_objectid and js.styring = 'J' and t.paramnr = -1 and js.js_objectid = " + drjs["objectid"].ToString() + " and t.siste_verdi >= js.settpkt order by t.siste_dato";
            string sql2 = "select t.siste_dato, t.beskrivelse from t246js_tilstander js, t160tilstander t where t.objectid = js.tilst_objectid and js.styring = 'J' and t.paramnr <> -1 and js.js_objectid = " + drjs["objectid"].ToString() + " and (t.siste_verdi >= js.ovre_verdi or t.siste_verdi <= js.nedre_verdi) order by t.siste_dato";
            DataTable dt = new DataTable();
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dt, sql);
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dt, sql2);
            object neste_dato = null;
            // Picks the earliest non-empty siste_dato among the triggered conditions. The text
            // read alongside it is not used.
            foreach (DataRow dr in dt.Rows)
            {
                if (neste_dato == null)
                {
                    if (dr[0].ToString().Length > 0)
                    {
                        neste_dato = dr[0];
                        String s_txt = dr[1].ToString();
                    }
                }
                else if (dr[0].ToString().Length > 0 && Convert.ToDateTime(neste_dato).Date > Convert.ToDateTime(dr[0]))
                {
                    neste_dato = dr[0];
                    String s_txt = dr[1].ToString();
                }
            }
            if (neste_dato != null)
            {
                // forfdato is set even when the date turns out to be planned already. For type 6
                // the interval loop that follows then starts from this triggered date instead of
                // the date from GetFirstDate.
                forfdato = neste_dato;
                DateTime dummydate = Convert.ToDateTime(neste_dato);
                if (!this.FinnesSomPlanlagt(dummydate, drjs["objectid"].ToString()))
                {
                    // A date on or before today is marked F (due); a later date is marked B
                    // (calculated).
                    if (dummydate.Date <= DateTime.Now.Date)
                        status_k = "F";
                    else
                        status_k = "B";
                    status_navn = StatusTekst(status_k);
                    // A frist_ferdig of 0 or less leaves frist_ferdig_dato unchanged.
                    if (frist_ferdig > 0)
                        frist_ferdig_dato = dummydate.AddDays(frist_ferdig);
                    if (!useonlydates)
                        InsertOneRow(drjs, "JS");
                    else
                        InsertOneHelpRow(drjs);
                        
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Existing jobs are matched on due date plus spec id. When GenPlannedDates has filled the
        /// in-memory list, only that list is checked; otherwise the database is queried. The key
        /// uses ToShortDateString, so it depends on the current culture.
        /// </summary>
        private bool FinnesSomPlanlagt(DateTime dato, String s_jsobj)
        {
            if (this.plannedjobs != null)
                // i minnet
                return this.plannedjobs.Contains(dato.ToShortDateString() + "#-#" + s_jsobj);
            else
                // i databasen
                return HelpClasses.GetDBInt("select count(*) from t24jobb_historikk where js_objectid = " + s_jsobj + " and " + isyDBC.isyDateToInt("forf_dato") + " = " + isyDBC.isyDateToInt(dato)) > 0;
        }

        /// <summary>
        /// When the season end comes before its start, the season wraps across New Year. The season
        /// is then moved a year back or forward to surround the date. Example: Nov 1 to Mar 31
        /// tested on Feb 10 gives a season from Nov 1 of last year to Mar 31.
        /// </summary>
        private bool SjekkOmISesong(System.Data.DataRow drjs, DateTime dato)
        {
            // The season day and month are built into a date in the tested year, so a Feb 29 bound
            // throws an exception outside leap years.
            DateTime sesongstart = new DateTime(dato.Year, Convert.ToInt32(drjs["sesong_start_mnd"]), Convert.ToInt32(drjs["sesong_start_dag"]));
            DateTime sesongslutt = new DateTime(dato.Year, Convert.ToInt32(drjs["sesong_slutt_mnd"]), Convert.ToInt32(drjs["sesong_slutt_dag"]));

            if (sesongslutt.Date < sesongstart.Date)
            {
                // A date before the end in its own year belongs to the season that started the
                // year before. Any other date is tested against the season that ends next year.
                // Example: Nov 1 to Mar 31 tested on Jun 1 gives Nov 1 to Mar 31 of next year, and
                // Jun 1 lies before the start, so it is out of season.
                if (dato.Date < sesongslutt.Date)
                    sesongstart = sesongstart.AddYears(-1);
                else
                    sesongslutt = sesongslutt.AddYears(1);
            }
            // Both season bounds count as inside the season.
            if (dato.Date >= sesongstart.Date && dato.Date <= sesongslutt.Date)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The season applies only when all four day and month fields are filled in.
        /// </summary>
        private bool SjekkSesong(System.Data.DataRow drjs)
        {
            if (drjs["sesong_start_dag"].ToString().Length > 0 &&
                drjs["sesong_start_mnd"].ToString().Length > 0 &&
                drjs["sesong_slutt_dag"].ToString().Length > 0 &&
                drjs["sesong_slutt_mnd"].ToString().Length > 0)
                return true;
            else
                return false;

        }

        /// <summary>
        /// Spec pass in dates mode. It builds only the filter on parked and excluded specs plus the
        /// scope, then loads a fixed column list and hands each row to GenForJobSpesDates(DataRow).
        /// Progress runs from 200 to 299 and ends with 500. Errors are caught and dropped.
        /// </summary>
        private int GenForJobSpesDates(string omrade, string jsobjectid, string objid)
        {
            int retval = 0;
            try
            {
                string sql = "";
                if (omrade != null)
                {
                    if (omrade == "NOTPLANT")
                    {
                        sql =
                            isyDBC.isyNvl("parkert", "'N'") + " = 'N' and " +
                            isyDBC.isyNvl("ikke_gen_jobber", "'N'") + " = 'N' and " +
                            "not exists (select 1 from utstyr u where u.objid = j.objid and u.k" + cFunctions.GetAreaCodeLevel().ToString() + "<> '.' and u.kategori = 'U')";
                    }
                    else
                    {
                        sql =
                            isyDBC.isyNvl("parkert", "'N'") + " = 'N' and " +
                            isyDBC.isyNvl("ikke_gen_jobber", "'N'") + " = 'N' and " +
                            "exists (select 1 from utstyr u where u.objid = j.objid and u.k" + cFunctions.GetAreaCodeLevel().ToString() + " = '" + omrade.Replace("'", "''") + "' and u.kategori = 'U')";
                    }
                }
                else if (jsobjectid != null)
                {
                    sql =
                            isyDBC.isyNvl("parkert", "'N'") + " = 'N' and " +
                            isyDBC.isyNvl("ikke_gen_jobber", "'N'") + " = 'N' and " +
                            "j.objectid = " + jsobjectid;
                }
                else if (objid != null)
                {
                    sql =
                            isyDBC.isyNvl("parkert", "'N'") + " = 'N' and " +
                            isyDBC.isyNvl("ikke_gen_jobber", "'N'") + " = 'N' and " +
                            "j.objid = " + objid;
                }

                // Only these columns are loaded. Any column that the per-spec code, GetFirstDate
                // or SjekkOmISesong reads has to be listed here, or the DataRow indexer throws for
                // every spec.
                DataTable dt = HelpClasses.GetDataTable("select objectid, styringstype, parkert, ikke_gen_jobber, neste_forf_endret, flytt_jn, forfdato, hvatid_forf, tidant_forf, sesong_start_dag, sesong_start_mnd, sesong_slutt_dag, sesong_slutt_mnd, jobbspes_k, frist_ferdig, varighet, ansvarlig_person, jobbkat_k, ansv_utf, utf_avd from t29jobb_spesifikasjon j where " + sql + " order by j.objid");
                int maximum = dt.Rows.Count;
                int counter = 0;
                int markernextone = 1;
                ReportProgress(200);
                foreach (DataRow dr in dt.Rows)
                {
                    GenForJobSpesDates(dr);

                    if (this.bgw_rep_progress != null)
                    {
                        float proc = ((float)counter / (float)maximum) * 100;
                        if (proc > markernextone)
                        {
                            markernextone = ((int)proc) + 1;
                            // The percentage is shifted by 199 into the spec phase range. Example:
                            // 2.5 percent reports 201.
                            ReportProgress(markernextone + 199);
                        }
                        counter++;
                    }
                }
                ReportProgress(500);
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException)
            {
            }
            catch (Exception)
            {
            }
            return retval;
        }

        /// <summary>
        /// Writes date rows for one spec. Unlike GenForJobSpes, it does not reset the per-row
        /// fields or call SettKalenderFelter. InsertOneHelpRow therefore writes whatever labelid,
        /// statusid, resourceid, allday and reminderinfo hold at that point.
        /// </summary>
        private void GenForJobSpesDates(DataRow drjs)
        {
            // The query already leaves these specs out; the check repeats the rule at row level.
            if (drjs["parkert"].ToString() == "J" || drjs["ikke_gen_jobber"].ToString() == "J")
                return;

            // js_teller starts at 1 for each spec and goes up after each row written. It becomes
            // lopenr in jobbplandatoer.
            js_teller = 1;
            styringstype = drjs["styringstype"].ToString();
            styring = StyringTekst(drjs["jobbspes_k"].ToString());
            intervall_enh = drjs["hvatid_forf"].ToString();
            intervall = cFunctions.ObjectIdToInt(drjs["tidant_forf"]);

            // A duration of 0 is treated as one day.
            int dager = cFunctions.ObjectIdToInt(drjs["varighet"]);
            if (dager == 0)
                dager = 1;

            object new_forfdato = null;

            new_forfdato = this.GetFirstDate(drjs);

            // Calendar-driven specs need both a first date and a usable interval. Without either,
            // nothing is generated for them.
            if (styringstype == "1" && new_forfdato == null)
                return;

            if (styringstype == "1")
            {
                if (intervall == 0 || intervall_enh.Length == 0)
                    return;
            }

            // Types 2, 3 and 7 produce nothing more while open jobs exist for the spec.
            if (styringstype == "2" || styringstype == "3" || styringstype == "7")
            {
                ant_plan = CountPlanlagt(drjs["objectid"].ToString());
                if (ant_plan > 0)
                    return;
            }

            forfdato = new_forfdato;
            // When frist_ferdig is empty, the completion deadline falls one day after the due
            // date.
            int fri_ferdig = drjs["frist_ferdig"].ToString().Length > 0 ? Convert.ToInt32(drjs["frist_ferdig"]) : 1;

            // engangsjobb o.l.
            if (styringstype == "4" || styringstype == "5")
            {
                // Types 4 and 5 write one date row with the first date, which may be null and is
                // then stored as DBNull, and no interval loop runs.
                InsertOneHelpRow(drjs);
                return;
            }

            if (styringstype == "2" || styringstype == "3" || styringstype == "6" || styringstype == "7")
            {
                GenererTilstandsstyrteJobber(drjs, fri_ferdig);
                // Type 6 continues into the interval loop after its condition step. Types 2, 3 and
                // 7 stop here.
                if (styringstype == "6")
                {

                }
                else
                    return;
            }

            bool sesong = SjekkSesong(drjs);

            // Each pass handles one occurrence and then steps by the interval. Example: a first
            // date with an interval of 2 UKE gives one occurrence every fortnight until the next
            // step passes maxdate. Dates that are already planned or out of season are skipped but
            // still stepped past.
            while (forfdato != null)
            {

                DateTime dt = Convert.ToDateTime(forfdato);

                bool maylegg = true;

                if (FinnesSomPlanlagt(dt, drjs["objectid"].ToString()))
                    maylegg = false;

                if (sesong && !SjekkOmISesong(drjs, dt))
                    maylegg = false;

                if (maylegg)
                {
                    status_navn = StatusTekst(status_k);
                    if (fri_ferdig > 0)
                        frist_ferdig_dato = dt.AddDays(fri_ferdig);

                    // The weekend count comes from the spec duration in dager.
                    sumfridager = BeregnFridager(dt, dager);
                    // Example: a Friday with 3 days gives 2 weekend days, so ferdig_dato is the
                    // Friday plus 5 days, the following Wednesday.
                    ferdig_dato = dt.AddDays(dager + sumfridager);
                    // Here varighet holds the duration including the weekend days.
                    varighet = dager + sumfridager;
                    InsertOneHelpRow(drjs);
                    js_teller = js_teller + 1;
                }

                if (intervall == 0 || intervall_enh.Length == 0)
                {
                    forfdato = null;
                }
                else
                {
                    DateTime forfdatoponter = GetNextDate(dt, intervall, intervall_enh);
                    // Stops once the next date passes maxdate, or when the next date does not
                    // move forward from the current one.
                    if (forfdatoponter.Date > maxdate.Date || forfdatoponter.Date <= dt.Date)
                        forfdato = null;
                    else
                        forfdato = forfdatoponter;
                }
            }
        }

        /// <summary>
        /// Spec pass in row mode. It loads full spec rows for the scope, builds the plan rows of
        /// each spec with GenForJobSpes(DataRow), and returns the total number of rows built.
        /// Errors go to the worker as -999 or are shown to the user.
        /// </summary>
        private int GenForJobSpes(string omrade, string jsobjectid, string objid)
        {
            int retval = 0;
            try
            {
                string sql = "";
                if (omrade != null)
                {
                    if (omrade == "NOTPLANT")
                    {
                        sql = "select * from t29jobb_spesifikasjon j where " + 
                            isyDBC.isyNvl("parkert", "'N'") + " = 'N' and " +
                            isyDBC.isyNvl("ikke_gen_jobber", "'N'") + " = 'N' and " +
                            "not exists (select 1 from utstyr u where u.objid = j.objid and u.k" + cFunctions.GetAreaCodeLevel().ToString() + "<>'.' and u.kategori = 'U') order by j.objid";
                    }
                    else
                    {
                        sql = "select * from t29jobb_spesifikasjon j where " + 
                            isyDBC.isyNvl("parkert", "'N'") + " = 'N' and " +
                            isyDBC.isyNvl("ikke_gen_jobber", "'N'") + " = 'N' and " +
                            "exists (select 1 from utstyr u where u.objid = j.objid and u.k" + cFunctions.GetAreaCodeLevel().ToString() + "='" + omrade.Replace("'", "''") + "' and u.kategori = 'U') order by j.objid";
                    }
                }
                else if (jsobjectid != null)
                {
                    sql = "select * from t29jobb_spesifikasjon where " + 
                            isyDBC.isyNvl("parkert", "'N'") + " = 'N' and " +
                            isyDBC.isyNvl("ikke_gen_jobber", "'N'") + " = 'N' and " +
                            "objectid = " + jsobjectid;
                }
                else if (objid != null)
                {
                    sql = "select * from t29jobb_spesifikasjon where " + 
                            isyDBC.isyNvl("parkert", "'N'") + " = 'N' and " +
                            isyDBC.isyNvl("ikke_gen_jobber", "'N'") + " = 'N' and " +
                            "objid = " + objid;
                }
                DataTable dt = HelpClasses.GetDataTable(sql);
                int maximum = dt.Rows.Count;
                int counter = 0;
                int markernextone = 1;
                ReportProgress(200);
                foreach (DataRow dr in dt.Rows)
                {
                    retval = retval + GenForJobSpes(dr);
                    // Saves after every spec so the jobplan table only ever holds one spec's rows.
                    // Any failure aborts the remaining specs.
                    string save = Save();
                    if (save != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(save);

                    if (this.bgw_rep_progress != null)
                    {
                        float proc = ((float)counter / (float)maximum) * 100;
                        if (proc > markernextone)
                        {
                            markernextone = ((int)proc) + 1;
                            ReportProgress(markernextone + 199);
                        }
                        counter++;
                    }
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException dbex)
            {
                if (this.bgw_rep_progress != null)
                {
                    GenJobbPlan.ErrorMessage = dbex.DatabaseMessage;
                    this.ReportProgress(-999);
                }
                else
                    cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                if (this.bgw_rep_progress != null)
                {
                    this.ReportProgress(-999);
                    GenJobbPlan.ErrorMessage = ex.Message;
                }
                else
                    cUserMessage.ShowMessage(ex.Message);
            }
            return retval;
        }

        /// <summary>
        /// Builds the plan rows for one spec and returns how many it added. The steps run in a
        /// fixed order: reset the fields, set the equipment, check for parking, set ids and counts,
        /// get the first date, apply the type guards and calendar fields, handle the steering type,
        /// then run the interval loop.
        /// </summary>
        private int GenForJobSpes(System.Data.DataRow drjs)
        {
            string ui = SetParentUniqueID(drjs);
            NullStillVariable(ui);
            if (parentcodes == null)
            {
                SetParent(drjs);
                parentid = ui;
            }
            jobbnavn = drjs["ovskrift"].ToString() + " (" + parentcodes.UtsKodePath + ")";
            int antall_tilst_jobber = 0;

            if (drjs["parkert"].ToString() == "J" || drjs["ikke_gen_jobber"].ToString() == "J")
                return 0;

            jp_enabled = "Y";
            js_teller = 1;
            // Rows built from a specification get a negative id, the spec objectid times -10000,
            // so they cannot clash with the positive job objectid that history rows use. Example:
            // spec 12 gives -120000.
            jobb_unik_id = (0 - cFunctions.ObjectIdToInt(drjs["objectid"])) * 10000;
            styringstype = drjs["styringstype"].ToString();
            styring = StyringTekst(drjs["jobbspes_k"].ToString());
            intervall_enh = drjs["hvatid_forf"].ToString();
            intervall = cFunctions.ObjectIdToInt(drjs["tidant_forf"]);
            ant_plan = CountPlanlagt(drjs["objectid"].ToString());
            ant_utf = CountUtfort(drjs["objectid"].ToString());
            // The spec's own next and last due dates are stored next to the computed ones so the
            // plan shows both.
            neste_dato_spes = drjs["forfdato"];
            sist_utf_spes = drjs["s_forfdato"];


            int dager = cFunctions.ObjectIdToInt(drjs["varighet"]);
            if (dager == 0)
                dager = 1;

            object new_forfdato = null;

            // Every row generated from a specification gets systemstatus B.
            systemstatus = "B";
            new_forfdato = this.GetFirstDate(drjs);

            if (styringstype == "1" && new_forfdato == null)
                return 0;

            if (styringstype == "1")
            {
                if (intervall == 0 || intervall_enh.Length == 0)
                    return 0;
            }

            // Uses the open-job count read above: types 2, 3 and 7 add nothing while open jobs
            // exist.
            if (styringstype == "2" || styringstype == "3" || styringstype == "7")
            {
                if (ant_plan > 0)
                    return 0;
            }

            this.SettKalenderFelter(drjs, "JS");

            forfdato = new_forfdato;
            int fri_ferdig = drjs["frist_ferdig"].ToString().Length > 0 ? Convert.ToInt32(drjs["frist_ferdig"]) : 1;

            // engangsjobb o.l.
            if (styringstype == "4" || styringstype == "5")
            {
                // Clearing the date and status makes the placeholder row carry no due date.
                forfdato = null;
                status_k = null;
                status_navn = null;
                InsertOneRow(drjs, "JS");
                return 1;
            }

            if (styringstype == "2" || styringstype == "3" || styringstype == "6" || styringstype == "7")
            {
                int antall = GenererTilstandsstyrteJobber(drjs, fri_ferdig);
                if (styringstype == "6")
                {
                    antall_tilst_jobber = antall;
                }
                else
                    return antall;
            }

            bool sesong = SjekkSesong(drjs);
            // A type 6 spec with no first date and no triggered condition skips the loop and
            // returns only the condition count.
            if (forfdato != null)
            {
                // The first date is kept so the loop can stop if stepping ever lands on it again.
                DateTime forste_forfdato = Convert.ToDateTime(forfdato);
                while (forfdato != null)
                {
                    DateTime dt = Convert.ToDateTime(forfdato);

                    bool maylegg = true;

                    if (FinnesSomPlanlagt(dt, drjs["objectid"].ToString()))
                        maylegg = false;

                    if (sesong && !SjekkOmISesong(drjs, dt))
                        maylegg = false;

                    if (maylegg)
                    {
                        // Each occurrence gets its own status: due today or earlier gives F, and
                        // later gives B.
                        if (dt.Date <= DateTime.Now.Date)
                            status_k = "F";
                        else
                            status_k = "B";

                        // SettKalenderFelter ran before status_k was known, so the label is set
                        // again here for each occurrence.
                        labelid = GetLabelID(status_k);
                        status_navn = StatusTekst(status_k);
                        if (fri_ferdig > 0)
                            frist_ferdig_dato = dt.AddDays(fri_ferdig);

                        sumfridager = BeregnFridager(dt, dager);
                        // Resets varighet to the spec duration on every pass, so the weekend days
                        // from the last occurrence do not pile up. BeregnFridager just above runs
                        // on the spec duration.
                        varighet = dager;
                        ferdig_dato = dt.AddDays(varighet + sumfridager);

                        InsertOneRow(drjs, "JS");
                        antall_tilst_jobber = antall_tilst_jobber + 1;
                        // Only the first generated occurrence keeps jp_enabled as Y; later ones
                        // are marked JOBPLANNOTFIRST.
                        jp_enabled = "JOBPLANNOTFIRST";
                        js_teller = js_teller + 1;
                    }

                    if (intervall == 0 || intervall_enh.Length == 0)
                    {
                        forfdato = null;
                    }
                    else
                    {
                        DateTime forfdatoponter = GetNextDate(dt, intervall, intervall_enh);
                        // Stops once the next date passes maxdate, which is the end of next year.
                        // It also stops when an interval arrives back at the first date, which
                        // keeps the loop from running forever.
                        if (forfdatoponter.Date > maxdate.Date || forfdatoponter.Date == forste_forfdato.Date)
                            forfdato = null;
                        else
                            forfdato = forfdatoponter;
                    }
                }
            }
            // For type 6 the total includes the condition-driven occurrence added before the loop.
            return antall_tilst_jobber;
        }

        /// <summary>
        /// Removes the area's existing plan rows first and then rebuilds them. In dates mode, rows
        /// go through jobbplandatoer and are copied by SaveDates. Otherwise, history jobs are saved
        /// first and then the spec occurrences.
        /// </summary>
        public string GenererForOmrade(string s_omr)
        {
            string retval = "OK";
            try
            {
                // NOTPLANT removes plan rows with no U-category equipment row whose code at the
                // area level differs from '.'. Any other value removes rows whose area-level code
                // equals it, with quotes doubled; a null area becomes an empty string.
                if (s_omr == "NOTPLANT")
                    HelpClasses.RunDeleteCommand("delete from t100jobbplan j where not exists (select 1 from utstyr u where u.objid = j.objid and u.k" + cFunctions.GetAreaCodeLevel().ToString() + "<>'.' and u.kategori = 'U')");
                else
                    HelpClasses.RunDeleteCommand("delete from t100jobbplan where k" + cFunctions.GetAreaCodeLevel().ToString() + " = '" + (s_omr ?? "").Replace("'", "''") + "'");
                if (useonlydates)
                {
                    // The helper table is emptied before each run, so SaveDates copies only the
                    // rows from this run.
                    HelpClasses.RunDeleteCommand("delete from jobbplandatoer");
                    GenPlannedDates(s_omr, null, null, null);
                    GenForJobSpesDates(s_omr, null, null);
                    // In dates mode the result comes from SaveDates. In row mode the passes catch
                    // and report their own errors, so this method still returns OK when a pass
                    // failed.
                    retval = SaveDates();
                }
                else
                {
                    GenPlanned(s_omr, null, null, null);
                    GenForJobSpes(s_omr, null, null);
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException dbex)
            {
                retval = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retval = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// Deletes and rebuilds the plan rows of one specification, both its open history jobs and
        /// its generated occurrences.
        /// </summary>
        public string GenererForJobbspes(string s_js)
        {
            string retval = "OK";
            try
            {
                // NumericId parses the id as an integer and throws on anything else, which keeps
                // the value that is built into the SQL numeric.
                s_js = NumericId(s_js);
                HelpClasses.RunDeleteCommand("delete from t100jobbplan where js_objectid = " + s_js);
                if (useonlydates)
                {
                    HelpClasses.RunDeleteCommand("delete from jobbplandatoer");
                    GenPlannedDates(null, s_js, null, null);
                    GenForJobSpesDates(null, s_js, null);
                    retval = SaveDates();
                }
                else
                {
                    GenPlanned(null, s_js, null, null);
                    GenForJobSpes(null, s_js, null);
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException dbex)
            {
                retval = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retval = ex.Message;
            }
            return retval;
        }

        public string GenererForJobb(string s_job)
        {
            string retval = "OK";
            try
            {
                s_job = NumericId(s_job);
                HelpClasses.RunDeleteCommand("delete from t100jobbplan where objectid = " + s_job);
                // Only existing jobs are rebuilt here; no spec dates are generated for a single
                // job.
                if (useonlydates)
                {
                    HelpClasses.RunDeleteCommand("delete from jobbplandatoer");
                    GenPlannedDates(null, null, s_job, null);
                    retval = SaveDates();
                }
                else
                {
                    GenPlanned(null, null, s_job, null);
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException dbex)
            {
                retval = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retval = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// Deletes and rebuilds the plan rows of one equipment item, identified by objid, covering
        /// its open jobs and all of its specifications.
        /// </summary>
        public string GenererForUtstyr(string s_uts)
        {
            string retval = "OK";
            try
            {
                s_uts = NumericId(s_uts);
                HelpClasses.RunDeleteCommand("delete from t100jobbplan where objid = " + s_uts);
                if (useonlydates)
                {
                    HelpClasses.RunDeleteCommand("delete from jobbplandatoer");
                    GenPlannedDates(null, null, null, s_uts);
                    GenForJobSpesDates(null, null, s_uts);
                    retval = SaveDates();
                }
                else
                {
                    GenPlanned(null, null, null, s_uts);
                    GenForJobSpes(null, null, s_uts);
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException dbex)
            {
                retval = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retval = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// Inserts all rows buffered in jobplan through one parameterised command, then clears the
        /// buffer. It returns OK, or the error text.
        /// </summary>
        public string Save()
        {
            string retval = "OK";
            try
            {
                if (jobplan.Rows.Count > 0)
                {
                    string tabnavn = "t100jobbplan";

                    // The insert text is cached on the instance, but the parameters are generated
                    // again on each call because NewInsertCommand starts a new command.
                    if (this.jpinsertsql == null)
                    {
                        this.jpinsertsql = "Insert into " +
                                    tabnavn + " (" +
                                    cGenerateCommands.GenerateFieldList(ds_object, "t100jobbplan") + ") values (" +
                                    cGenerateCommands.GenerateInsertParamsList(ds_object, "t100jobbplan") + ")";
                    }
                    ActiveDatabase.DatabaseHandler.NewInsertCommand(jpinsertsql);
                    cGenerateCommands.GenerateParameters(ActiveDatabase.DatabaseHandler, ds_object, "t100jobbplan", "Insert", null);
                    
                    retval = ActiveDatabase.DatabaseHandler.InsertIntoTable(jobplan);
                    if (retval != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(retval);
                    // The buffer is cleared only after a successful insert. On failure the throw
                    // skips Clear, so the rows stay in jobplan.
                    jobplan.Clear();
                    ds_object.AcceptChanges();
                }
                
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException dbex)
            {
                retval = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retval = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// The insert-select commands are built once per process. Each view column that also exists
        /// in t100jobbplan is copied across, then the helper table is emptied and past B rows are
        /// changed to F.
        /// </summary>
        public string SaveDates()
        {
            string retval = "OK";
            try
            {
                if (insertdatescmd == null)
                {
                    // The where 1 = 2 condition returns only the column layout, with no rows.
                    DataTable planview = HelpClasses.GetDataTable("select * from jobbplan_view where 1 = 2");
                    DataTable planview_j = HelpClasses.GetDataTable("select * from jobbplan_view_j where 1 = 2");
                    DataTable jpdb = HelpClasses.GetDataTable("select * from t100jobbplan where 1 = 2");
                    string felter = "";
                    foreach (DataColumn dc in planview.Columns)
                    {
                        if (jpdb.Columns.Contains(dc.ColumnName))
                            felter = felter + dc.ColumnName + ",";
                    }
                    // When a view shares no column with t100jobbplan, its command stays null. A
                    // null main command makes this build run again on the next call, and no rows
                    // are copied.
                    if (felter.Length > 1)
                    {
                        felter = felter.Substring(0, felter.Length - 1);
                        insertdatescmd = "insert into t100jobbplan (" + felter + ") (select " + felter + " from jobbplan_view)";
                    }

                    felter = "";
                    foreach (DataColumn dc in planview_j.Columns)
                    {
                        if (jpdb.Columns.Contains(dc.ColumnName))
                            felter = felter + dc.ColumnName + ",";
                    }
                    if (felter.Length > 1)
                    {
                        felter = felter.Substring(0, felter.Length - 1);
                        insertdatescmd_j = "insert into t100jobbplan (" + felter + ") (select " + felter + " from jobbplan_view_j)";
                    }
                }
                if (insertdatescmd != null && insertdatescmd.Length > 0)
                {
                    HelpClasses.RunInsertCommand(insertdatescmd);
                    HelpClasses.RunInsertCommand(insertdatescmd_j);
                    HelpClasses.RunDeleteCommand("delete from jobbplandatoer");
                    // sysdate is Oracle syntax, so this step assumes an Oracle database.
                    HelpClasses.RunUpdateCommand("update t100jobbplan set status_k = 'F', status_navn = 'FORFALT' where status_k = 'B' and forfdato < sysdate");
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException dbex)
            {
                retval = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retval = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// Only the worker reference is released. The cached tables stay until the object is
        /// collected.
        /// </summary>
        public void Dispose()
        {
            bgw_rep_progress = null;
        }
        /// <summary>
        /// Empties the shared jobbplandatoer table when constructed. maxdate limits generation to
        /// 31 December of next year.
        /// </summary>
        public GenJobbPlan()
        {
            useonlydates = FDVLib.cStartData.GetJTParameterBool("UseOnlyDatesJPGen");
            HelpClasses.RunDeleteCommand("delete from jobbplandatoer");
            ds_object = new DataSet();

            jobplan = HelpClasses.CreateDataTable("t100jobbplan");
            ds_object.Tables.Add(jobplan);
            // Read after jobplan is created and before AddFieldMappings, and used later by
            // GetResourceID and SettKalenderFelter.
            jobrestype = cStartData.GetJTParameter("JOBRESOURCETYPE");
            maxdate = new DateTime(DateTime.Now.Year + 1, 12, 31);
            AddFieldMappings();
        }

        /// <summary>
        /// Progress and errors go to the given worker. It must have WorkerReportsProgress set,
        /// since BackgroundWorker.ReportProgress throws InvalidOperationException otherwise.
        /// </summary>
        public GenJobbPlan(BackgroundWorker bgw)
            : this()
        {
            bgw_rep_progress = bgw;
        }
    }
}
