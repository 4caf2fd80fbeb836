/*
 * Keeps t119feil records in the DataSet ds_object, together with related tables for job links,
 * downtime aggregates, three objekt_rel tables and t264kvittskjema, and writes changes back
 * through positional SQL commands. CreateDataSet builds the empty schema; NewObject then adds a
 * new row, or GetData loads one record and its related rows by objectid. AddJob saves new jobs at
 * once, while AddJobRel, AddRelation and AddImageRelation only add in-memory rows. Save runs
 * CheckAddJob, CheckAddDefect and SetStatus, then writes modified, added and deleted rows in that
 * order, and calls no commit itself. Whether s_type is "A" picks job codes, messages and
 * numbering.
 */
using System;
using System.Data;
using System.Windows.Forms;
using JTLib;
using JTDBConn;
using JTUserMessage;
using System.Collections;

namespace WELDEBEX
{
	/// <summary>
	/// This class handles all the SQL related with the t119 Defect table.
	/// It derives from cObject.
	/// </summary>
	public class cDefect : cObject
	{
		/// <summary>
		/// Column order of every select built from this list. The insert command lists the same
		/// columns in the same order, but the update command places timestamp after prodafter, so
		/// each positional parameter list must follow its own command text rather than this string.
		/// The trailing space matters because ChangeEquipmentCode appends "from" directly after a
		/// modified copy of this list.
		/// </summary>
		private const string s_defectfieldlist = "objid,objectid, lopenr, dato, sign, navn,feilmodus, feilaarsak, deteksjon, utrykning, feiltekst,tid, tidspunkt, status, ansvarlig, avd, arbeidsgruppe, rettet, feiljobb, nedetid, ned_enh,korrtilt, type, statusdato, lukket, avvist_av, avvist, avvikstype, konsekvens, komraade, prosedyre, avviksoppr, rel_uts_avvik, rel_avvik_feil, avvik_feil, avvik_feiljobb, palref, komp_fabrikat, komp_type_bet, komp_serienr, komp_navn, prioritet, egenskap1, egenskap2, egenskap3, egenskap4, parent_code, extequippath, bim_id, pro_code, proground_code, probld_code, probldfloor_code, probldzone_code, probldrom_code, proland_code, probldflat_code, avviknr, lev_k, endret_av, endret_dato, opprettet_av, opprettet_dato, mobile_id, latitude, longitude, timestamp, prodbefore, prodafter ";
		/// <summary>
		/// Row created by NewObject, filled there and added to the t119feil table at the end of
		/// that method; no other member of the class assigns it.
		/// </summary>
		private DataRow defectrow;
        /// <summary>
        /// First table of the DataSet built by CreateDataSet, that is the t119feil schema from
        /// DefectDataSet. NewObject takes its new rows from here, so CreateDataSet must have run
        /// first, which each constructor does.
        /// </summary>
        private DataTable defecttable;
        /// <summary>
        /// Objectid of the last job saved by AddJob, exposed through JobID. It is written right
        /// after each c_job.Save and before that result is checked, so it changes even when the job
        /// save returns an error.
        /// </summary>
        private string s_jobid;

        /// <summary>
        /// Status read from the row SetStatus is processing; it is compared with s_newstatus to
        /// decide whether status and statusdato are rewritten. Because it is a field, it holds the
        /// last processed row's value after the loop.
        /// </summary>
        private string s_oldstatus;
        /// <summary>
        /// Status SetStatus computes for the current row: it starts at "R" and is overwritten by
        /// the job-history flags and then by the lukket and avvist columns.
        /// </summary>
        private string s_newstatus;

        /// <summary>
        /// Id of the t142mottak case this record belongs to. SetInitData sets it when the object is
        /// opened from a MOTTAK node, GetData reads it from t142mottak, and when it is non-empty
        /// Save updates that case's status and feil_objectid.
        /// </summary>
        private string s_fromcaseid="";
        /// <summary>
        /// Record type written to the type column of every added row on Save. NewObject sets it
        /// from its category argument and GetData from the loaded row. The value "A" switches
        /// SetStatus, CheckAddJob, CheckAddDefect, NonConfnumber and the messages to their "A"
        /// variants; any other value takes the "F" path.
        /// </summary>
        private string s_type = "F";
        /// <summary>
        /// When true, Save stamps a new JTTicks value into timestamp for each modified or added
        /// row. The loading constructors take this flag from their argument, and the two-argument
        /// one passes false, so such loads keep the loaded timestamp; the update command then
        /// writes that unchanged value back.
        /// </summary>
        private bool b_updtimestamp = true;
        /// <summary>
        /// Set by SetStatus when the user confirms resetting rettet to "N" after the status fell
        /// back to "R". DefectCorrectedChanged reads it and then accepts a change of rettet away
        /// from "J" instead of restoring it.
        /// </summary>
        private bool b_defcorrupdated = false;
        /// <summary>
        /// Read by the template branch of AddJob: when true, the new job is executed and
        /// pabegynt_dato is set from the record's dato, just as when b_executejob is passed.
        /// </summary>
        private bool b_signcorrjob = false;

        /// <summary>
        /// History select template built in the static constructor. It lists only rows with status
        /// 'L' and still contains placeholder tokens such as replacetexttype and replacetext1,
        /// which must be replaced before it can run.
        /// </summary>
        public static string s_defhist;
        /// <summary>
        /// Search select template built in the static constructor. AdvancedSearch and SimpleSearch
        /// replace replacetexttype with the requested type and replacetext1 with the searchtype,
        /// searchdato and searchkategori columns, then append their own conditions after " and ".
        /// </summary>
        public static string s_defsearch;

        /// <summary>
        /// Exposes the shared column list, so callers can build selects whose columns match the
        /// schema of DefectDataSet.
        /// </summary>
        public static string DefectFields
        {
            get 
            { 
                return s_defectfieldlist; 
            }
        }
        /// <summary>
        /// Select of every listed column with no where clause; callers must append their own filter
        /// to limit the rows.
        /// </summary>
        public static string DefectSelect
        {
            get
            {
                return "select " + DefectFields + " from t119feil";
            }
        }

        /// <summary>
        /// Objectid of the job last saved by AddJob; the setter lets callers overwrite it directly.
        /// </summary>
        public string JobID
        {
            get
            {
                return s_jobid;
            }
            set
            {
                s_jobid = value;
            }
        }

        /// <summary>
        /// Reads and writes s_type; setting it before Save decides the type column written for new
        /// rows and which branches the checks in Save take.
        /// </summary>
        public string DefType
        {
            get
            {
                return s_type;
            }
            set
            {
                s_type = value;
            }
        }
        /// <summary>
        /// When set, jobs that AddJob builds from a template are executed at once, with their start
        /// date taken from the record.
        /// </summary>
        public bool SignCorrJob
        {
            get
            {
                return b_signcorrjob;
            }
            set
            {
                b_signcorrjob = value;
            }
        }

       /// <summary>
       /// Registers the delete command on the connection, with one positional parameter bound to
       /// each row's objectid. Save calls it right before DeleteFromTable, so the registered
       /// command matches the table being written. Any exception during setup is caught and
       /// discarded here.
       /// </summary>
       private void SetDefect_DeleteCommand()
		{
			try
			{
				string s_delcommand = "Delete from t119feil where objectid = ?";
				activeconn.NewDeleteCommand(s_delcommand);
				activeconn.NewParameter("Delete","objectid","int",0);
			}
			catch (Exception)
			{
			}
		}
		
		
		/// <summary>
		/// Registers the insert for new t119feil rows. The ? markers are positional, so the
		/// NewParameter calls must come in the same order as the column list; adding a column means
		/// changing the column list, the value list and these calls together, as well as
		/// DefectFields and DefectDataSet. Sizes such as 1900 for feiltekst and 4000 for
		/// parent_code describe the parameters sent. Exceptions during setup are discarded.
		/// </summary>
		private void SetDefect_InsertCommand()
		{
			try
			{
				string s_inscommand = "insert into t119feil (objid, objectid, lopenr, dato, sign, navn, feilmodus, feilaarsak, deteksjon, utrykning, feiltekst, tid, tidspunkt, status, ansvarlig, avd, arbeidsgruppe, rettet, feiljobb, nedetid, ned_enh, korrtilt, type, statusdato, lukket, avvist_av, avvist, avvikstype, konsekvens, komraade, prosedyre, avviksoppr, rel_uts_avvik, rel_avvik_feil, avvik_feil, avvik_feiljobb, palref, komp_fabrikat, komp_type_bet, komp_serienr, komp_navn, prioritet, egenskap1, egenskap2, egenskap3, egenskap4, parent_code, extequippath, bim_id, pro_code, proground_code, probld_code, probldfloor_code, probldzone_code, probldrom_code, proland_code, probldflat_code, avviknr, lev_k, endret_av, endret_dato, opprettet_av, opprettet_dato, mobile_id, latitude, longitude, timestamp, prodbefore, prodafter) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

				activeconn.NewInsertCommand(s_inscommand);
				activeconn.NewParameter("Insert","objid","int",0);
				activeconn.NewParameter("Insert","objectid","int",0);
				activeconn.NewParameter("Insert","lopenr","int",0);
				activeconn.NewParameter("Insert","dato","date",0);
				activeconn.NewParameter("Insert","sign","varchar2",255);
				activeconn.NewParameter("Insert","navn","varchar2",255);
				activeconn.NewParameter("Insert","feilmodus","varchar2",10);
				activeconn.NewParameter("Insert","feilaarsak","varchar2",10);
				activeconn.NewParameter("Insert","deteksjon","varchar2",10);
				activeconn.NewParameter("Insert","utrykning","varchar2",10);
				activeconn.NewParameter("Insert","feiltekst","varchar2",1900);
				activeconn.NewParameter("Insert","tid","varchar2",10);
				activeconn.NewParameter("Insert","tidspunkt","date",0);
				activeconn.NewParameter("Insert","status","varchar2",30);
				activeconn.NewParameter("Insert","ansvarlig","varchar2",255);
				activeconn.NewParameter("Insert","avd","varchar2",10);
				activeconn.NewParameter("Insert","arbeidsgruppe","varchar2",10);
				activeconn.NewParameter("Insert","rettet","varchar2",1);
				activeconn.NewParameter("Insert","feiljobb","varchar2",1);
                activeconn.NewParameter("Insert", "nedetid", "double", 0);
				activeconn.NewParameter("Insert","ned_enh","varchar2",2);
				activeconn.NewParameter("Insert","korrtilt","varchar2",1);
				activeconn.NewParameter("Insert","type","varchar2",1);
				activeconn.NewParameter("Insert","statusdato","date",0);
				activeconn.NewParameter("Insert","lukket","varchar2",1);
				activeconn.NewParameter("Insert","avvist_av","varchar2",255);
				activeconn.NewParameter("Insert","avvist","varchar2",1);
				activeconn.NewParameter("Insert","avvikstype","varchar2",10);
				activeconn.NewParameter("Insert","konsekvens","varchar2",10);
				activeconn.NewParameter("Insert","komraade","varchar2",10);
				activeconn.NewParameter("Insert","prosedyre","varchar2",10);
				activeconn.NewParameter("Insert","avviksoppr","varchar2",10);
				activeconn.NewParameter("Insert","rel_uts_avvik","int",0);
				activeconn.NewParameter("Insert","rel_avvik_feil","int",0);
				activeconn.NewParameter("Insert","avvik_feil","varchar2",1);
				activeconn.NewParameter("Insert","avvik_feiljobb","varchar2",1);
                activeconn.NewParameter("Insert","palref","varchar2",255);
                activeconn.NewParameter("Insert", "komp_fabrikat", "varchar2", 255);
                activeconn.NewParameter("Insert", "komp_type_bet", "varchar2", 255);
                activeconn.NewParameter("Insert", "komp_serienr", "varchar2", 255);
                activeconn.NewParameter("Insert", "komp_navn", "varchar2", 255);
				activeconn.NewParameter("Insert","prioritet","varchar2",2);
				activeconn.NewParameter("Insert","egenskap1","varchar2",255);
				activeconn.NewParameter("Insert","egenskap2","varchar2",255);
				activeconn.NewParameter("Insert","egenskap3","varchar2",255);
				activeconn.NewParameter("Insert","egenskap4","varchar2",255);
			    activeconn.NewParameter("Insert", "parent_code", "varchar2", 4000);
                activeconn.NewParameter("Insert", "extequippath", "varchar2", 2000);
                activeconn.NewParameter("Insert", "bim_id", "varchar2", 60);
				activeconn.NewParameter("Insert","pro_code","varchar2",60);
				activeconn.NewParameter("Insert","proground_code","varchar2",60);
				activeconn.NewParameter("Insert","probld_code","varchar2",60);
				activeconn.NewParameter("Insert","probldfloor_code","varchar2",60);
				activeconn.NewParameter("Insert","probldzone_code","varchar2",60);
				activeconn.NewParameter("Insert","probldrom_code","varchar2",60);
				activeconn.NewParameter("Insert","proland_code","varchar2",60);
				activeconn.NewParameter("Insert","probldflat_code","varchar2",60);
				activeconn.NewParameter("Insert","avviknr","varchar2",30);
				activeconn.NewParameter("Insert","lev_k","varchar2",10);
				activeconn.NewParameter("Insert","endret_av","varchar2",10);
				activeconn.NewParameter("Insert","endret_dato","date",0);
				activeconn.NewParameter("Insert","opprettet_av","varchar2",10);
				activeconn.NewParameter("Insert","opprettet_dato","date",0);
                activeconn.NewParameter("Insert", "mobile_id", "varchar2", 60);
                activeconn.NewParameter("Insert", "latitude", "double", 0);
                activeconn.NewParameter("Insert", "longitude", "double", 0);
                activeconn.NewParameter("Insert", "timestamp", "varchar2", 30);
				activeconn.NewParameter("Insert","prodbefore","double",0);
				activeconn.NewParameter("Insert","prodafter","double",0);
		

			}
			catch (Exception )
			{
			}		
		}

        /// <summary>
        /// Registers the update for modified rows. The where clause binds the original objectid and
        /// the original timestamp, so a row is updated only while the stored timestamp still equals
        /// the one read at load time. Save writes a fresh JTTicks value into timestamp before
        /// updating when b_updtimestamp is set, so a second writer still holding the older value
        /// matches no row.
        /// </summary>
        private void SetDefect_UpdateCommand()
        {
            try
            {
                string s_updcommand = "Update t119feil set objid = ?, objectid = ?, lopenr = ?, dato = ?, sign = ?, navn = ?, feilmodus = ?, feilaarsak = ?, deteksjon = ?, utrykning = ?, feiltekst = ?, tid = ?, tidspunkt = ?, status = ?, ansvarlig = ?, avd = ?, arbeidsgruppe = ?, rettet = ?, feiljobb = ?, nedetid = ?, ned_enh = ?, korrtilt = ?, type = ?, statusdato = ?, lukket = ?, avvist_av = ?, avvist = ?, avvikstype = ?, konsekvens = ?, komraade = ?, prosedyre = ?, avviksoppr = ?, rel_uts_avvik = ?, rel_avvik_feil = ?, avvik_feil = ?, avvik_feiljobb = ?, palref = ?, komp_fabrikat = ?, komp_type_bet = ?, komp_serienr = ?, komp_navn = ?, prioritet = ?, egenskap1 = ?, egenskap2 = ?, egenskap3 = ?, egenskap4 = ?, parent_code = ?, extequippath = ?, bim_id = ?, pro_code = ?, proground_code = ?, probld_code = ?, probldfloor_code = ?, probldzone_code = ?, probldrom_code = ?, proland_code = ?, probldflat_code = ?, avviknr = ?, lev_k = ?, endret_av = ?, endret_dato = ?, opprettet_av = ?, opprettet_dato = ?, mobile_id = ?, latitude = ?, longitude = ?, prodbefore = ?, prodafter = ?, timestamp = ? where objectid = ? and timestamp = ?";

                activeconn.NewUpdateCommand(s_updcommand);
                activeconn.NewParameter("Update", "objid", "int", 0);
                // objectid is bound with NewParameterNew in the set list and with NewParameterOld
                // in the where clause, so a changed objectid is written while the row is still
                // found by its old key.
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameter("Update", "lopenr", "int", 0);
                activeconn.NewParameter("Update", "dato", "date", 0);
                activeconn.NewParameter("Update", "sign", "varchar2", 255);
                activeconn.NewParameter("Update", "navn", "varchar2", 255);                
                activeconn.NewParameter("Update", "feilmodus", "varchar2", 10);
                activeconn.NewParameter("Update", "feilaarsak", "varchar2", 10);
                activeconn.NewParameter("Update", "deteksjon", "varchar2", 10);
                activeconn.NewParameter("Update", "utrykning", "varchar2", 10);
                activeconn.NewParameter("Update", "feiltekst", "varchar2", 1900);
                activeconn.NewParameter("Update", "tid", "varchar2", 10);
                activeconn.NewParameter("Update", "tidspunkt", "date", 0);
                activeconn.NewParameter("Update", "status", "varchar2", 30);
                activeconn.NewParameter("Update", "ansvarlig", "varchar2", 255);
                activeconn.NewParameter("Update", "avd", "varchar2", 10);
                activeconn.NewParameter("Update", "arbeidsgruppe", "varchar2", 10);
                activeconn.NewParameter("Update", "rettet", "varchar2", 1);
                activeconn.NewParameter("Update", "feiljobb", "varchar2", 1);
                activeconn.NewParameter("Update", "nedetid", "double", 0);
                activeconn.NewParameter("Update", "ned_enh", "varchar2", 2);
                activeconn.NewParameter("Update", "korrtilt", "varchar2", 1);
                activeconn.NewParameter("Update", "type", "varchar2", 1);
                activeconn.NewParameter("Update", "statusdato", "date", 0);
                activeconn.NewParameter("Update", "lukket", "varchar2", 1);
                activeconn.NewParameter("Update", "avvist_av", "varchar2", 255);
                activeconn.NewParameter("Update", "avvist", "varchar2", 1);
                activeconn.NewParameter("Update", "avvikstype", "varchar2", 10);
                activeconn.NewParameter("Update", "konsekvens", "varchar2", 10);
                activeconn.NewParameter("Update", "komraade", "varchar2", 10);
                activeconn.NewParameter("Update", "prosedyre", "varchar2", 10);
                activeconn.NewParameter("Update", "avviksoppr", "varchar2", 10);
                activeconn.NewParameter("Update", "rel_uts_avvik", "int", 0);
                activeconn.NewParameter("Update", "rel_avvik_feil", "int", 0);
                activeconn.NewParameter("Update", "avvik_feil", "varchar2", 1);
                activeconn.NewParameter("Update", "avvik_feiljobb", "varchar2", 1);
                activeconn.NewParameter("Update", "palref", "varchar2", 255);
                activeconn.NewParameter("Update", "komp_fabrikat", "varchar2", 255);
                activeconn.NewParameter("Update", "komp_type_bet", "varchar2", 255);
                activeconn.NewParameter("Update", "komp_serienr", "varchar2", 255);
                activeconn.NewParameter("Update", "komp_navn", "varchar2", 255);
                activeconn.NewParameter("Update", "prioritet", "varchar2", 2);
                activeconn.NewParameter("Update", "egenskap1", "varchar2", 255);
                activeconn.NewParameter("Update", "egenskap2", "varchar2", 255);
                activeconn.NewParameter("Update", "egenskap3", "varchar2", 255);
                activeconn.NewParameter("Update", "egenskap4", "varchar2", 255);
                activeconn.NewParameter("Update", "parent_code", "varchar2", 4000);
                activeconn.NewParameter("Update", "extequippath", "varchar2", 2000);
                activeconn.NewParameter("Update", "bim_id", "varchar2", 60);
                activeconn.NewParameter("Update", "pro_code", "varchar2", 60);
                activeconn.NewParameter("Update", "proground_code", "varchar2", 60);
                activeconn.NewParameter("Update", "probld_code", "varchar2", 60);
                activeconn.NewParameter("Update", "probldfloor_code", "varchar2", 60);
                activeconn.NewParameter("Update", "probldzone_code", "varchar2", 60);
                activeconn.NewParameter("Update", "probldrom_code", "varchar2", 60);
                activeconn.NewParameter("Update", "proland_code", "varchar2", 60);
                activeconn.NewParameter("Update", "probldflat_code", "varchar2", 60);
                activeconn.NewParameter("Update", "avviknr", "varchar2", 30);
                activeconn.NewParameter("Update", "lev_k", "varchar2", 10);
                activeconn.NewParameter("Update", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Update", "endret_dato", "date", 0);
                activeconn.NewParameter("Update", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Update", "opprettet_dato", "date", 0);
                activeconn.NewParameter("Update", "mobile_id", "varchar2", 60);
                activeconn.NewParameter("Update", "latitude", "double", 0);
                activeconn.NewParameter("Update", "longitude", "double", 0);
                activeconn.NewParameter("Update", "prodbefore", "double", 0);
                activeconn.NewParameter("Update", "prodafter", "double", 0);
                // timestamp is the last column of the set list here, unlike in the insert where it
                // precedes prodbefore, so its parameter sits after prodafter to keep the positions
                // aligned with the text.
                activeconn.NewParameterNew("Update", "timestamp", "varchar2", 30);
                // These two old-value parameters fill the two ? markers of the where clause,
                // objectid first and then timestamp, matching their order in the statement.
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
                activeconn.NewParameterOld("Update", "timestamp", "varchar2", 30);
            }
            catch (Exception)
            {
            }		

        }

 
        /// <summary>
        /// Builds an empty DataSet holding a t119feil table whose typed columns mirror
        /// DefectFields. The table name must stay t119feil, because every other member looks the
        /// table up by that name. Keys and counters are int, dates DateTime, downtime, coordinates
        /// and the prod columns double, and everything else string. On any exception null is
        /// returned instead of a DataSet.
        /// </summary>
        public DataSet DefectDataSet()
		{
			DataSet DS1;

			try
			{
				DS1 = new DataSet();
				DataTable T1 = new DataTable("t119feil");
                T1.Columns.Add(new DataColumn("objid", typeof(int)));
				T1.Columns.Add(new DataColumn("objectid",typeof(int)));
				T1.Columns.Add(new DataColumn("lopenr",typeof(int)));
				T1.Columns.Add(new DataColumn("dato",typeof(DateTime)));
				T1.Columns.Add(new DataColumn("sign",typeof(string)));
				T1.Columns.Add(new DataColumn("navn",typeof(string)));
				T1.Columns.Add(new DataColumn("feilmodus",typeof(string)));
				T1.Columns.Add(new DataColumn("feilaarsak",typeof(string)));
				T1.Columns.Add(new DataColumn("deteksjon",typeof(string)));
				T1.Columns.Add(new DataColumn("utrykning",typeof(string)));
				T1.Columns.Add(new DataColumn("feiltekst",typeof(string)));
				T1.Columns.Add(new DataColumn("tid",typeof(string)));
				T1.Columns.Add(new DataColumn("tidspunkt",typeof(DateTime)));
				T1.Columns.Add(new DataColumn("status",typeof(string)));
				T1.Columns.Add(new DataColumn("ansvarlig",typeof(string)));
				T1.Columns.Add(new DataColumn("avd",typeof(string)));
				T1.Columns.Add(new DataColumn("arbeidsgruppe",typeof(string)));
				T1.Columns.Add(new DataColumn("rettet",typeof(string)));
				T1.Columns.Add(new DataColumn("feiljobb",typeof(string)));
                T1.Columns.Add(new DataColumn("nedetid", typeof(double)));
				T1.Columns.Add(new DataColumn("ned_enh",typeof(string)));
				T1.Columns.Add(new DataColumn("korrtilt",typeof(string)));
				T1.Columns.Add(new DataColumn("type",typeof(string)));
				T1.Columns.Add(new DataColumn("statusdato",typeof(DateTime)));
				T1.Columns.Add(new DataColumn("lukket",typeof(string)));
				T1.Columns.Add(new DataColumn("avvist_av",typeof(string)));
				T1.Columns.Add(new DataColumn("avvist",typeof(string)));
				T1.Columns.Add(new DataColumn("avvikstype",typeof(string)));
				T1.Columns.Add(new DataColumn("konsekvens",typeof(string)));
				T1.Columns.Add(new DataColumn("komraade",typeof(string)));
				T1.Columns.Add(new DataColumn("prosedyre",typeof(string)));
				T1.Columns.Add(new DataColumn("avviksoppr",typeof(string)));
				T1.Columns.Add(new DataColumn("rel_uts_avvik",typeof(int)));
				T1.Columns.Add(new DataColumn("rel_avvik_feil",typeof(int)));
				T1.Columns.Add(new DataColumn("avvik_feil",typeof(string)));
				T1.Columns.Add(new DataColumn("avvik_feiljobb",typeof(string)));
				T1.Columns.Add(new DataColumn("palref",typeof(string)));
                T1.Columns.Add(new DataColumn("komp_fabrikat", typeof(string)));
                T1.Columns.Add(new DataColumn("komp_type_bet", typeof(string)));
                T1.Columns.Add(new DataColumn("komp_serienr", typeof(string)));
                T1.Columns.Add(new DataColumn("komp_navn", typeof(string)));
				T1.Columns.Add(new DataColumn("prioritet",typeof(string)));				
				T1.Columns.Add(new DataColumn("egenskap1",typeof(string)));
				T1.Columns.Add(new DataColumn("egenskap2",typeof(string)));
				T1.Columns.Add(new DataColumn("egenskap3",typeof(string)));			
				T1.Columns.Add(new DataColumn("egenskap4",typeof(string)));
                T1.Columns.Add(new DataColumn("parent_code", typeof(string)));
                T1.Columns.Add(new DataColumn("extequippath", typeof(string)));
                T1.Columns.Add(new DataColumn("bim_id", typeof(string)));
				T1.Columns.Add(new DataColumn("pro_code",typeof(string)));
				T1.Columns.Add(new DataColumn("proground_code",typeof(string)));
				T1.Columns.Add(new DataColumn("probld_code",typeof(string)));
				T1.Columns.Add(new DataColumn("probldfloor_code",typeof(string)));
				T1.Columns.Add(new DataColumn("probldzone_code",typeof(string)));
				T1.Columns.Add(new DataColumn("probldrom_code",typeof(string)));
				T1.Columns.Add(new DataColumn("proland_code",typeof(string)));
				T1.Columns.Add(new DataColumn("probldflat_code",typeof(string)));
				T1.Columns.Add(new DataColumn("avviknr",typeof(string)));
				T1.Columns.Add(new DataColumn("lev_k",typeof(string)));
				T1.Columns.Add(new DataColumn("endret_av",typeof(string)));
				T1.Columns.Add(new DataColumn("endret_dato",typeof(DateTime)));
				T1.Columns.Add(new DataColumn("opprettet_av",typeof(string)));
				T1.Columns.Add(new DataColumn("opprettet_dato",typeof(DateTime)));
                T1.Columns.Add(new DataColumn("mobile_id", typeof(string)));
                T1.Columns.Add(new DataColumn("latitude", typeof(double)));
                T1.Columns.Add(new DataColumn("longitude", typeof(double)));
                T1.Columns.Add(new DataColumn("prodbefore", typeof(double)));
                T1.Columns.Add(new DataColumn("prodafter", typeof(double)));
                // timestamp is kept as a string column, matching the varchar2 parameter used for
                // it in both the insert and the update command.
                T1.Columns.Add(new DataColumn("timestamp", typeof(string)));

				DS1.Tables.Add(T1);	
			}
			catch (Exception)
			{
				DS1 = null;
			}
			return DS1;
		}

		
		/// <summary>
		/// Creates the working DataSet: the t119feil schema first, so that Tables[0] is the record
		/// table kept in defecttable, and then the related tables added by cRelTables under the
		/// names the rest of the class uses. On an exception ds_object is set to null.
		/// </summary>
		protected override void CreateDataSet()
		{						
			try
			{
				ds_object = this.DefectDataSet();
                defecttable = ds_object.Tables[0];
                oRelTables = new cRelTables(activeconn);

                // The names passed here, t121feiljob, t237nedetid_aggregat, objekt_rel_i,
                // objekt_rel_d and objekt_rel_t, are the keys that SetStatus, Save, GetData and
                // DeleteData later use to find these tables.
                oRelTables.t121feiljob_DataSet(ref ds_object, "t121feiljob");
                oRelTables.t237nedetid_aggregat_DataSet(ref ds_object, "t237nedetid_aggregat");
                oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_i");
                oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_d");
                oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_t");
                oRelTables.t264kvittskjema_DataSet(ref ds_object);
			}
			catch(Exception)
			{
				ds_object = null;
			}
		}


		/// <summary>
		/// Adds one new t119feil row under parent sParent with category scat. b_setinit starts from
		/// SetInitData and is cleared when the calling node's category is "UTEANL", when sParent is
		/// not an integer, is empty or is "0", or when the parent's object type is not "utstyr".
		/// Only if it survives are objid set to sParent and arbeidsgruppe looked up from it. For
		/// example sParent "125" of type utstyr gives objid "125", while sParent "0" leaves objid
		/// as SetInitData set it.
		/// </summary>
		public override void NewObject(string sParent, string scat, cNodeType call_node)
		{
			try
			{
				defectrow = defecttable.NewRow();
				// SetInitData may copy fields from an existing record or clear objid on the new
				// row before the checks below run.
				bool b_setinit = this.SetInitData(call_node, defectrow);                			
				string sParentCategory = null;
				if (call_node != null)
				{
					if(call_node.ObjectCategory == "UTEANL")
					{
						b_setinit = false;
					}
					sParentCategory = call_node.ObjectCategory;
				}
				
				// A non-integer parent id cannot serve as an equipment objid, so it blocks the
				// objid and work group defaults set at the end.
				if (!JTLib.cFunctions.IsIntegerNumber(sParent))
				{
					b_setinit = false;
				}

				if (sParent.Length == 0 || sParent == "0")
				{
					b_setinit = false;
				}                           
                
                // Each new row starts with the requested type and with status "R", the status
                // SetStatus also falls back to when no job history applies.
                defectrow["type"] = scat;
                defectrow["status"] = "R";
                                
                s_type = scat;

                DataRow objRow = null;
                // Looks up the parent by id and category and fills objRow with its data row. The
                // returned type name decides the branches below: it is compared exactly with
                // "utstyr" but in lower case with "proland".
                string sobjecttype = cObject.GetObjectData(activeconn, sParent, ref objRow, true, null, sParentCategory);

                if (sobjecttype != "utstyr")
                {
                    b_setinit = false;
                }               
                
                // For a proland parent, the new record points at that object's objectid and gets a
                // name built from the EXECWORKIN message text followed by the parent's
                // description.
                if (sobjecttype.ToLower() == "proland" && objRow != null)
                {                                       
                    defectrow["objid"] = objRow["objectid"];
                    defectrow["navn"] = cJTApplicationText.GetUserMessage("EXECWORKIN") + " " + objRow["description"].ToString();
                }

                // Parent codes are copied only when the parent's data row carries pro_code or
                // probld_code columns; ht_parentcodes is created on first use and reused
                // afterwards.
                if (objRow != null && (objRow.Table.Columns.Contains("pro_code") || objRow.Table.Columns.Contains("probld_code")))
                {
                    if (ht_parentcodes == null)
                    {
                        ht_parentcodes = new WELDEBEX.ParentCodes();
                    }
                    cCommonSQL.SetParentCodes(objRow, ref defectrow, ref ht_parentcodes);
                }

				if (b_setinit)
				{
                    defectrow["objid"] = sParent;
                    // The work group is derived from the same equipment id through
                    // cJob.FindWorkResourceGroup.
                    defectrow["arbeidsgruppe"] = cJob.FindWorkResourceGroup(sParent);
				}
				
				// Adding the row puts it in the Added state, which is what makes Save insert it
				// and give it objectid, lopenr and creation data.
				ds_object.Tables["t119feil"].Rows.Add(defectrow);

                // Keeps the base object's category in step with the type just passed in.
                sobjcategory = scat;
				
			}
			catch (cDBException exc)
			{
				cUserMessage.ShowMessage(exc.JTMessage);
			}
			finally
			{				
			}
		}
		
		/// <summary>
		/// Builds the next avviknr for new type "A" records in the form k1-NNN-year, where k1 comes
		/// from the equipment row and NNN has three digits. Existing numbers with the same k1 and
		/// year are read, the highest is found and increased by one. With k1 "AB" and a highest
		/// number "AB-041-YYYY", the substring from index 3 with length 3 is "041", giving
		/// "AB-042-YYYY". When no number exists yet for that year, the counter starts at 1, giving
		/// "AB-001-YYYY".
		/// </summary>
		private string NonConfnumber(string s_utsobjid)
		{
			string s_retval ="OK";
			string s_k1 = "";
			string s_year = "";
			int i_maxnumber = 0;
			int i_nextnumber = 0;
			string s_zeros = "";
			DataSet ds_autonum = null;
			
			
			try
			{
				s_k1 = "";
				// ToSqlId turns the equipment id into plain digits before it is concatenated into
				// the SQL; a non-numeric id throws and lands in the generic catch.
				s_retval = activeconn.GetText("select k1 from utstyr where objid = " + ToSqlId(s_utsobjid), ref s_k1);
				if (s_retval != "OK")
				{
					throw new cDBException(s_retval);
				}
				
				s_year = DateTime.Now.Year.ToString();
				// Width of the running number; it sets both the number of "_" wildcards in the
				// pattern and the left padding of the result.
				i_maxnumber = 3;
				s_zeros = "";				
				for (int i = 0; i< i_maxnumber;i++)
				{
					s_zeros += "_";
				}

				ds_autonum = new DataSet();
				// Each "_" in the LIKE pattern matches exactly one character, so only numbers with
				// a three-character middle part for this k1 and year are fetched. Single quotes in
				// k1 are doubled so they stay inside the literal.
				string s_selecttext = "select avviknr from t119feil where avviknr like '" + (s_k1 ?? "").Replace("'", "''") + "-" + s_zeros + "-" + s_year + "'";
						
				s_retval = activeconn.GetDataSet(ref ds_autonum, "t119feil",s_selecttext);
				if (s_retval != "OK")
				{
					throw new cDBException(s_retval);
				}
				
								
				// Compute runs in memory on the fetched rows, and * is the wildcard of DataTable
				// expressions. max on a string column compares text, which orders correctly here
				// because every middle part has the same width, so "AB-010-YYYY" sorts after
				// "AB-009-YYYY".
				System.Object max = ds_autonum.Tables[0].Compute("max(avviknr)","avviknr LIKE '*" + DateTime.Now.Year.ToString() +"'");			
				// An empty result from Compute means no row matched, so numbering starts at 1.
				if (max.ToString() == "")
				{
					i_nextnumber = 1;
				}
				else
				{
					// The offset skips k1 and its hyphen to reach the three digits, which are
					// parsed and increased by one.
					i_nextnumber = System.Convert.ToInt32((max.ToString()).Substring(s_k1.Length + 1,i_maxnumber)) + 1;
				}						

			}
			catch (cDBException exc)
			{
				s_retval = exc.JTMessage;
			}
			catch (Exception exc)
			{
				s_retval = exc.Message;
			}			
			
			// PadLeft fills the number to three digits with zeros, so 7 becomes "007".
			return s_k1 + "-" + i_nextnumber.ToString().PadLeft(i_maxnumber,'0') + "-" + s_year;
		}

        /// <summary>
        /// Adds an in-memory objekt_rel_i row with reltype DEF_IMAGE that links this record's
        /// objectid to document i_docid. Nothing is written here: Save stores the row when
        /// ds_object has added rows, and DataSet.HasChanges looks at every table, so this relation
        /// row alone is enough to enter that branch. Returns "OK" or the error message.
        /// </summary>
        public string AddImageRelation(int i_docid)
        {
            string s_retval = "OK";
           

            try
            {
                DataTable t_objimage = ds_object.Tables["objekt_rel_i"];
                DataRow r_objimage = t_objimage.NewRow();
                r_objimage["objectid1"] = this.ObjectID;
                r_objimage["objectid2"] = i_docid;
                r_objimage["reltype"] = "DEF_IMAGE";
                t_objimage.Rows.Add(r_objimage);
                
            }
            catch (cDBException exc)
            {
                s_retval = exc.JTMessage;
            }
            catch (Exception exc)
            {
                s_retval = exc.Message;
            }

            
 
            return s_retval;
        }

		/// <summary>
		/// Derives each non-deleted row's status from the job histories of its linked jobs and from
		/// its lukket and avvist columns. The histories of every linked job are read into one
		/// DataSet, and six flags record whether a corrective or non-corrective job has
		/// systemstatus 'O', 'P' or 'L'. The flags are applied in a fixed order so that later ones
		/// override earlier ones. Returns "Changed" when any row got a new status, "OK" when none
		/// did, or an error text.
		/// </summary>
		public string SetStatus()
		{
			string s_retval = "OK";
			try
			{
				if (ds_object.Tables["t119feil"].Rows.Count > 0)
				{
                    for (int i = 0; i < ds_object.Tables["t119feil"].Rows.Count; i++)
					{
                        if (ds_object.Tables["t119feil"].Rows[i].RowState != DataRowState.Deleted)
                        {
                            this.s_oldstatus = ds_object.Tables["t119feil"].Rows[i]["status"].ToString();
                            this.s_newstatus = "R"; // Reported
                            string s_joboppr = ds_object.Tables["t119feil"].Rows[i]["feiljobb"].ToString();
                            string s_corrjob = ds_object.Tables["t119feil"].Rows[i]["korrtilt"].ToString();

                            string s_defectid = cFunctions.ObjectIdToString(ds_object.Tables["t119feil"].Rows[i]["objectid"]);
                            bool b_corrstarted = false;
                            bool b_candefectbereopened = false;
                            bool b_jobstarted = false;
                            bool b_jobfinished = false;
                            bool b_recordsexisted = false;
                            bool b_recordsnotexisted = false;

                            DataRow[] arr_rows = null;

                            // With no link rows at all, the flags stay false and the status falls
                            // back to "R" unless lukket or avvist apply further down.
                            if (ds_object.Tables["t121feiljob"].Rows.Count > 0)
                            {
                                DataSet ds_histstatus = new DataSet();
                                foreach(DataRow r_row in ds_object.Tables["t121feiljob"].Rows)
                                {
                                    if (r_row.RowState != DataRowState.Deleted)
                                    {
                                        // Only links whose f_objectid equals this row's objectid
                                        // contribute; each matching link runs one history query
                                        // into ds_histstatus.
                                        if (cFunctions.ObjectIdToString(r_row["f_objectid"]) == s_defectid)
                                        {                                            
                                            string s_sqltext1 = "select status_k, systemstatus, jobbspes_k from t24jobb_historikk where objectid = " + cFunctions.ObjectIdToString(r_row["j_objectid"]);
                                            s_retval = activeconn.GetDataSet(ref ds_histstatus, "t24jobb_historikk", s_sqltext1);
                                            if (s_retval != "OK")
                                            {
                                                throw new cDBException(s_retval);
                                            }

                                        }
                                    }
                                }
                                if (ds_histstatus.Tables["t24jobb_historikk"] != null && ds_histstatus.Tables["t24jobb_historikk"].Rows.Count > 0)
                                {
                                    // jobbspes_k '§*' is the value AddJob gives jobs for the
                                    // DefectCA and DefectCAOrder events, and '§?' the value for
                                    // NCCA. For type "A" the '§?' value splits corrective jobs
                                    // from the rest; for other types '§*' does.
                                    string s_sqlextralist1 = "jobbspes_k <> '§*'";
                                    string s_sqlextralist2 = "jobbspes_k = '§*'";
                                    if(this.s_type == "A")
                                    {
                                        s_sqlextralist1 = "jobbspes_k <> '§?'";
                                        s_sqlextralist2 = "jobbspes_k = '§?'";
                                    }

                                    // A non-corrective job with systemstatus 'O' sets
                                    // b_candefectbereopened, which later yields "FR" unless a
                                    // stronger flag follows.
                                    arr_rows = ds_histstatus.Tables["t24jobb_historikk"].Select(s_sqlextralist1 + " and (systemstatus = 'O')");

                                    if (arr_rows.Length > 0)
                                    {
                                        b_candefectbereopened = true;
                                    }
                                    arr_rows = null;

                                    arr_rows =  ds_histstatus.Tables["t24jobb_historikk"].Select(s_sqlextralist2 + " and (systemstatus = 'O')");
                                    if (arr_rows.Length > 0)
                                    {
                                        b_recordsnotexisted = true;
                                    }
                                    arr_rows = null;

                                    arr_rows =  ds_histstatus.Tables["t24jobb_historikk"].Select(s_sqlextralist1 + " and (systemstatus = 'P')");
                                    if (arr_rows.Length > 0)
                                    {
                                        b_jobstarted = true;
                                    }
                                    arr_rows = null;

                                    arr_rows = ds_histstatus.Tables["t24jobb_historikk"].Select(s_sqlextralist2 + " and (systemstatus = 'P')");
                                    if (arr_rows.Length > 0)
                                    {
                                        b_corrstarted = true;
                                    }
                                    arr_rows = null;


                                    arr_rows = ds_histstatus.Tables["t24jobb_historikk"].Select(s_sqlextralist1 + " and (systemstatus = 'L')");
                                    if (arr_rows.Length > 0)
                                    {
                                        b_jobfinished = true;
                                    }
                                    arr_rows = null;

                                    arr_rows = ds_histstatus.Tables["t24jobb_historikk"].Select(s_sqlextralist2 + " and (systemstatus = 'L')");
                                    if (arr_rows.Length > 0)
                                    {
                                        b_recordsexisted = true;
                                    }
                                    
                                }
                            }


                            // Later assignments override earlier ones, so the precedence from
                            // lowest to highest is FR, KR, PB, PK, B, K. For example a
                            // non-corrective job with 'O' plus a corrective job with 'L' yields
                            // "K".
                            if (b_candefectbereopened)
                            {
                                s_newstatus = "FR";
                            }

                            if (b_recordsnotexisted)
                            {
                                s_newstatus = "KR";
                            }

                            if (b_jobstarted)
                            {
                                s_newstatus = "PB";
                            }

                            if (b_corrstarted)
                            {
                                s_newstatus = "PK";
                            } 


                            if (b_jobfinished)
                            {
                                s_newstatus = "B";
                            }

                            if (b_recordsexisted)
                            {
                                s_newstatus = "K";
                            }


                            // Applies only when no 'O' or 'P' flag is set and at least one 'L'
                            // flag is. With neither feiljobb nor korrtilt "J" the status is "L".
                            // Otherwise each requested kind must have an 'L' job: feiljobb "J"
                            // gives "L" only with a finished non-corrective job, and korrtilt "J"
                            // gives "L" only with a finished corrective one. When both are "J",
                            // the korrtilt check runs last and decides; with only a non-corrective
                            // job at 'L' the result is "B".
                            if (!b_candefectbereopened && !b_recordsnotexisted && !b_jobstarted && !b_corrstarted && (b_jobfinished || b_recordsexisted))
                            {
                                if (s_joboppr != "J" && s_corrjob != "J")
                                {
                                    s_newstatus = "L";
                                }
                                else
                                {
                                    if (s_joboppr == "J")
                                    {
                                        if (b_jobfinished)
                                        {
                                            s_newstatus = "L";
                                        }
                                        else
                                        {
                                            s_newstatus = "K";
                                        }
                                    }

                                    if (s_corrjob == "J")
                                    {
                                        if (b_recordsexisted)
                                        {
                                            s_newstatus = "L";
                                        }
                                        else
                                        {
                                            s_newstatus = "B";
                                        }
                                    }
                                }
                            }


                            // A row in the Added state has no original version, so the change test
                            // reads DataRowVersion.Original only for loaded rows. When lukket has
                            // just changed to "J", the current user is stored in avvist_av.
                            if (ds_object.Tables["t119feil"].Rows[i]["lukket"].ToString() == "J")
                            {
                                s_newstatus = "L";
                                if (ds_object.Tables["t119feil"].Rows[i].RowState != DataRowState.Added)
                                {
                                    if (ds_object.Tables["t119feil"].Rows[i]["lukket", DataRowVersion.Original].ToString() != ds_object.Tables["t119feil"].Rows[i]["lukket", DataRowVersion.Current].ToString())
                                    {
                                        ds_object.Tables["t119feil"].Rows[i]["avvist_av"] = JTLib.cStartData.JTUser;
                                    }
                                }
                            }
                            else
                            {
                                // When lukket changed away from "J" on a loaded row, avvist_av is
                                // cleared.
                                if (ds_object.Tables["t119feil"].Rows[i].RowState != DataRowState.Added)
                                {
                                    if (ds_object.Tables["t119feil"].Rows[i]["lukket", DataRowVersion.Original].ToString() != ds_object.Tables["t119feil"].Rows[i]["lukket", DataRowVersion.Current].ToString())
                                    {
                                        ds_object.Tables["t119feil"].Rows[i]["avvist_av"] = "";
                                    }
                                }
                            }

                            // avvist is checked after lukket, so a row flagged both ways ends with
                            // status "A". avvist_av is set or cleared on a change of avvist in the
                            // same way as for lukket.
                            if (ds_object.Tables["t119feil"].Rows[i]["avvist"].ToString() == "J")
                            {
                                s_newstatus = "A";
                                if (ds_object.Tables["t119feil"].Rows[i].RowState != DataRowState.Added)
                                {
                                    if (ds_object.Tables["t119feil"].Rows[i]["avvist", DataRowVersion.Original].ToString() != ds_object.Tables["t119feil"].Rows[i]["avvist", DataRowVersion.Current].ToString())
                                    {
                                        ds_object.Tables["t119feil"].Rows[i]["avvist_av"] = JTLib.cStartData.JTUser;
                                    }
                                }
                            }
                            else
                            {
                                if (ds_object.Tables["t119feil"].Rows[i].RowState != DataRowState.Added)
                                {
                                    if (ds_object.Tables["t119feil"].Rows[i]["avvist", DataRowVersion.Original].ToString() != ds_object.Tables["t119feil"].Rows[i]["avvist", DataRowVersion.Current].ToString())
                                    {
                                        ds_object.Tables["t119feil"].Rows[i]["avvist_av"] = "";
                                    }
                                }
                            }

                            // Only a real change rewrites status and statusdato, so saving an
                            // unchanged record keeps its status date.
                            if (s_newstatus != s_oldstatus)
                            {
                                ds_object.Tables["t119feil"].Rows[i]["status"] = this.s_newstatus;
                                ds_object.Tables["t119feil"].Rows[i]["statusdato"] = DateTime.Now;
                                s_retval = "Changed";

                                // Falling back to "R" from another status while rettet is "J" asks
                                // the user, with a message chosen by type. Answering Yes sets
                                // rettet to "N" and records that in b_defcorrupdated for
                                // DefectCorrectedChanged.
                                if (s_newstatus == "R" && s_oldstatus != "R")
                                {
                                    if (ds_object.Tables["t119feil"].Rows[i]["rettet"].ToString() == "J")
                                    {
                                        string s_resmessage = "DEFECTRETTET";

                                        if (this.s_type == "A")
                                        {
                                            s_resmessage = "NONCONFRETTET";
                                        }

                                        string s_res = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage(s_resmessage), JTLib.cStartData.JTAppMainName);
                                        if (s_res == "Yes")
                                        {
                                            this.b_defcorrupdated = true;
                                            ds_object.Tables["t119feil"].Rows[i]["rettet"] = "N";
                                        }
                                    }
                                }
                   
                                // Ends any pending edit on the row so the new status and date are
                                // its current values.
                                ds_object.Tables["t119feil"].Rows[i].EndEdit();
                            }
						}
					}
				}
			}
			catch (cDBException exc)
			{
				s_retval = exc.JTMessage;
			}
			catch (Exception exc)
			{
				s_retval = exc.Message;
			}			
			return s_retval;
		}

	
		/// <summary>
		/// Prepares a new row from the calling node. For a node of category "F" it copies objid,
		/// feilmodus, feilaarsak, deteksjon, utrykning, feiltekst and navn from the first record
		/// whose objectid is the node code. For a node of type "MOTTAK" it keeps the node code as
		/// the case id and clears objid. Other nodes leave the row untouched. Errors are caught
		/// here, and b_retval is not changed in the body, so NewObject receives true.
		/// </summary>
		public bool SetInitData(cNodeType jtnode, DataRow drow)
		{
			bool b_retval = true;
			string s_retval = "OK";

			
			try
			{

				if (jtnode != null && jtnode.ObjectCategory == "F")
				{
					// ToSqlId reduces the node code to a plain number before it is concatenated
					// into the select.
					string s_sqltext = "select objid, feilmodus, feilaarsak, deteksjon, utrykning, feiltekst, navn from t119feil where objectid = " + ToSqlId(jtnode.NodeCode);
					DataSet ds_initdata = new DataSet();
					s_retval = activeconn.GetDataSet(ref ds_initdata, "t119feil", s_sqltext);
					if (s_retval != "OK")
					{
						throw new cDBException(s_retval);
					}					
					if (ds_initdata.Tables["t119feil"].Rows.Count > 0)
					{						
						drow["objid"] =  ds_initdata.Tables["t119feil"].Rows[0]["objid"];	
						drow["feilmodus"] = ds_initdata.Tables["t119feil"].Rows[0]["feilmodus"];	
						drow["feilaarsak"] = ds_initdata.Tables["t119feil"].Rows[0]["feilaarsak"];	
						drow["deteksjon"] = ds_initdata.Tables["t119feil"].Rows[0]["deteksjon"];	
						drow["utrykning"] = ds_initdata.Tables["t119feil"].Rows[0]["utrykning"];	
						drow["feiltekst"] = ds_initdata.Tables["t119feil"].Rows[0]["feiltekst"];	
						drow["navn"] = ds_initdata.Tables["t119feil"].Rows[0]["navn"];	
					}
				}
                
                else if (jtnode != null && jtnode.NodeType == "MOTTAK")
                {
                    // The Defect is opened from a case.
                    // The case status will be updated when the defect object is saved.

                    this.s_fromcaseid = jtnode.NodeCode;
                    drow["objid"] = System.DBNull.Value;   
                    
                }


			}
			catch (cDBException )
			{
			}
			catch (Exception )
			{	
			}

			return b_retval;	
		
		}

        /// <summary>
        /// Checks only the first t119feil row, and only when it is Modified. When lukket has just
        /// changed to "J" on a type "F" record, it counts the stored t121feiljob links and returns
        /// the DEFCLOSEDCHG message if any exist; every other case returns "OK". A failed count
        /// throws cDBException to the caller, since nothing in this method catches it.
        /// </summary>
        public string DefectClosedChanged()
        {
            if (ds_object.Tables["t119feil"].Rows.Count > 0 && ds_object.Tables["t119feil"].Rows[0].RowState == DataRowState.Modified)
            {
                 string s_closed_before = ds_object.Tables["t119feil"].Rows[0]["lukket", DataRowVersion.Original].ToString();
                string s_closed_after = ds_object.Tables["t119feil"].Rows[0]["lukket", DataRowVersion.Current].ToString();

                string s_currenttype = ds_object.Tables["t119feil"].Rows[0]["type"].ToString();
                string s_objectid = ds_object.Tables["t119feil"].Rows[0]["objectid"].ToString();

                if (s_closed_before != s_closed_after)
                {
                    if (s_closed_after == "J")
                    {
                        if (s_currenttype == "F")
                        {
                            // Check if any corrective jobs exist. Do not allow user to overwrite automatically job.
                            string s_sqltext = "select count(*) from t121feiljob where f_objectid = " + s_objectid;
                            int i_count = 0;
                            string s_result = activeconn.GetInteger(s_sqltext, ref i_count);
                            if (s_result != "OK")
                            {
                                throw new cDBException(s_result);
                            }

                            if (i_count > 0)
                            {
                                return cJTApplicationText.GetUserMessage("DEFCLOSEDCHG");
                            }
                            return "OK";

                        }
                        return "OK";
         
                    }
                    return "OK";
         
                }
                return "OK";
                                    
            }
            return "OK";
        }
        /// <summary>
        /// Guards changes of rettet on the first row when that row is Modified. A change away from
        /// "J" is undone by writing "J" back and reported with DEFCORRCHG, unless SetStatus set
        /// b_defcorrupdated after the user confirmed. A change to "J" returns DEFCORRCHG2 for type
        /// "F" and DEFCORRCHG3 otherwise. Added, unchanged or missing rows give "OK".
        /// </summary>
        public string DefectCorrectedChanged()
        {
            

            if (ds_object.Tables["t119feil"].Rows.Count > 0 && ds_object.Tables["t119feil"].Rows[0].RowState == DataRowState.Modified)
            {
                string s_rettet_before = ds_object.Tables["t119feil"].Rows[0]["rettet", DataRowVersion.Original].ToString();
                string s_rettet_after = ds_object.Tables["t119feil"].Rows[0]["rettet", DataRowVersion.Current].ToString();

                string s_currenttype = ds_object.Tables["t119feil"].Rows[0]["type"].ToString();

                if (s_rettet_before != s_rettet_after)
                {
                    if (s_rettet_before == "J")
                    {
                        if(!this.b_defcorrupdated)
                        {
                            // Restore setting
                            ds_object.Tables["t119feil"].Rows[0]["rettet"] = "J"; 
                            if (s_currenttype == "F")
                            {
                                return cJTApplicationText.GetUserMessage("DEFCORRCHG");
                            }
                            return cJTApplicationText.GetUserMessage("DEFCORRCHG");
                        }
                        return "OK";
                    }
                    else if (s_rettet_after == "J")
                    {
                        if (s_currenttype == "F")
                        {
                            return cJTApplicationText.GetUserMessage("DEFCORRCHG2");
                        }
                        return cJTApplicationText.GetUserMessage("DEFCORRCHG3");
                    }
                    else
                    {
                        return "OK";
                    }
                }
                else
                {
                    return "OK";
                }
            }
            else
            {
                return "OK";
            }

        }

        /// <summary>
        /// Shortest overload: no node, the first row, and no correction flag.
        /// </summary>
        public string AddJob(string s_event)
        {
            return AddJob(s_event, null);
        }
        /// <summary>
        /// Uses row 0 with b_defcorr false.
        /// </summary>
        public string AddJob(string s_event, cNodeType jtnode)
        {
            return AddJob(s_event, jtnode, 0, false);
        }

        /// <summary>
        /// Passes "0" as the condition code, which tells the full overload to add no condition
        /// parameter, and false for b_executejob.
        /// </summary>
        public string AddJob(string s_event, cNodeType jtnode, int i_ds, bool b_defcorr)
        {
            return AddJob(s_event, jtnode, i_ds, "0", b_defcorr, false, "");
        }

        /// <summary>
        /// Creates or links a job for row i_ds of t119feil. It first ensures the row has an
        /// objectid, so the t121feiljob link can point at it before Save, and flags feiljobb or
        /// korrtilt from the event name. With a node, the job is an existing one named by the node
        /// or one built by cJob.CreateJob. Without a node, a job is built on the record's objid
        /// with event-specific jobbspes_k and kategori, which SetStatus and Save later filter on.
        /// SetStatus then recomputes the status.
        /// </summary>
        public string AddJob(string s_event, cNodeType jtnode, int i_ds, string s_newcond, bool b_defcorr, bool b_executejob, string s_newcondvalue)
		{		
			string s_retval = "OK";
			try
			{
				if (ds_object.Tables["t119feil"].Rows.Count > 0)
				{
					// The status is read before this method changes the row, so the closed check
					// below uses the state the row had on entry.
					string s_defstatus = ds_object.Tables["t119feil"].Rows[i_ds]["status"].ToString();

                    // A record with rettet "J" needs a date, because the job's dates are copied
                    // from it. Events starting with "Def" get the DEFDATEMISSING message and all
                    // others NCDATEMISSING.
                    if (ds_object.Tables["t119feil"].Rows[i_ds]["rettet"].ToString() == "J")
                    {
                        if (ds_object.Tables["t119feil"].Rows[i_ds]["dato"].ToString().Length == 0)
                        {
                            if (s_event.StartsWith("Def"))
                            {
                                throw new cDBException(cJTApplicationText.GetUserMessage("DEFDATEMISSING"));
                            }
                            else
                            {
                                throw new cDBException(cJTApplicationText.GetUserMessage("NCDATEMISSING"));
                            }
                        }
                    }

					string s_defid = cFunctions.ObjectIdToString(ds_object.Tables["t119feil"].Rows[i_ds]["objectid"]);                 
					
                    // An objectid that reads "0" means the row has none yet. Save keeps the id
                    // drawn here, because it only draws a new id for added rows whose objectid is
                    // still 0.
                    if (s_defid == "0")
					{
						// Feilen er ny og har da ikke fått sin objektid enda
						int i_defobjid = 0;
						s_retval = this.activeconn.NextObjectId(ref i_defobjid);
						if (s_retval != "OK")
						{
							throw new cDBException(s_retval);
						}
						ds_object.Tables["t119feil"].Rows[i_ds]["objectid"] = i_defobjid;
						s_defid = cFunctions.ObjectIdToString(ds_object.Tables["t119feil"].Rows[i_ds]["objectid"]);				
					}


					// The flags are written before the closed check below, so they are already on
					// the row when that check throws.
					if(s_event == "DefectJobOrder" || s_event == "DefectJob" || s_event == "NCJob")
					{
						ds_object.Tables["t119feil"].Rows[i_ds]["feiljobb"] = "J";
					}
					else if(s_event == "DefectCAOrder" || s_event == "DefectCA" || s_event == "NCCA")
					{
						ds_object.Tables["t119feil"].Rows[i_ds]["korrtilt"] = "J";
					}

                    // A record with status "L" accepts no new jobs; this message text is fixed
                    // here rather than taken from cJTApplicationText.
                    if (s_defstatus == "L")
                    {
                        throw new cDBException("Denne feilen er lukket, nye jobber kan ikke opprettes");
                    }


                   if (jtnode != null)
					{
						string s_newjobid = "0";
						// RelateJobToDefect links the job whose id is the node code, and no job is
						// created.
						if (jtnode.NodeEvent == "RelateJobToDefect")
						{
							s_newjobid = jtnode.NodeCode;
						}

						else
						{
							DataSet ds_norwaycalendar = null;
													
							cJob c_job = new cJob(this.activeconn);
                            // A transaction is opened on the shared connection before CreateJob
                            // runs.
                            activeconn.BeginTransaction();
							s_retval = c_job.CreateJob(jtnode, null, ref ds_norwaycalendar, false, "New_WorkOrderFromJobSpes");
										
							// ObjectFound reports that CreateJob produced a job; its first
							// t24jobb_historikk row receives downtime, responsible person, dates
							// and priority from this record.
							if (c_job.ObjectFound)
							{	
								DataRow newjobsRow = c_job.DSObject.Tables["t24jobb_historikk"].Rows[0];
                                newjobsRow["nedetid"] = ds_object.Tables["t119feil"].Rows[i_ds]["nedetid"];
								newjobsRow["ned_enh"] = ds_object.Tables["t119feil"].Rows[i_ds]["ned_enh"];
                                newjobsRow["ansvarlig"] = cCommonSQL.GetPersonNameFromUserID(this.activeconn);
                                newjobsRow["ansvarlig"] = cCommonSQL.GetPersonNameFromUserID(this.activeconn);
                                
								// Plan, due and finish dates take the record's dato when it has
								// one, otherwise the current time.
								if(ds_object.Tables["t119feil"].Rows[i_ds]["dato"].ToString().Length >0)
								{
									newjobsRow["plan_dato"] = ds_object.Tables["t119feil"].Rows[i_ds]["dato"];
									newjobsRow["forf_dato"] = ds_object.Tables["t119feil"].Rows[i_ds]["dato"];
									newjobsRow["ferdig_dato"] = ds_object.Tables["t119feil"].Rows[i_ds]["dato"];									
								}
								else
								{
									newjobsRow["plan_dato"] = DateTime.Now;
									newjobsRow["forf_dato"] = DateTime.Now;
									newjobsRow["ferdig_dato"] = DateTime.Now;						
								}

								// When b_defcorr is set, the job gets systemstatus 'P' and its
								// date, and status_k is chosen by the UseInProgressStatus
								// parameter.
								if (b_defcorr)
								{
									c_job.FromDefectCorrected = true;
									if (cStartData.GetJTParameter("UseInProgressStatus") == "J")
									{
										newjobsRow["status_k"] = "J"; // In progress 
									}
									else
									{
										newjobsRow["status_k"] = "A"; // Completed
									}
										
									newjobsRow["systemstatus"] = "P";
									newjobsRow["systemstatusdato"] = DateTime.Now;
								}

                                this.SetJobPriotity(newjobsRow, i_ds);

							}

							// The result of CreateJob is checked only after the row has been
							// filled, and a failure throws before the job is saved.
							if (s_retval != "OK")
							{
								throw new Exception(s_retval);
							}

							s_retval = c_job.Save();
                            s_jobid = c_job.ObjectID;
							if (s_retval != "OK")
							{
                  
								throw new cDBException(s_retval);
							}
							
							s_newjobid = c_job.ObjectID;
						}	
						
						// In this branch the link is added only when the ShowFormForDefectJob
						// parameter is not "J", regardless of b_defcorr, unlike the template
						// branch below.
						if (s_newjobid != "0")
						{
						   	// If it is user generated (from corrective), no screen will appear asking to relate the job with the defect. 
							// This the link has to be created
							if (cStartData.GetJTParameter("ShowFormForDefectJob") != "J")
							{
								s_retval = AddJobRel(s_defid, s_newjobid);
								if (s_retval != "OK")
								{
									throw new cDBException(s_retval);
								}

							}
						}
					}
					else
					{
                        // The job is created automatically or based on a template

                        
                        cJob c_job = new cJob(this.activeconn);
						// NewObject with the record's objid and category "J" builds an empty job
						// row under the same equipment, read back below as the first
						// t24jobb_historikk row.
						c_job.NewObject(ds_object.Tables["t119feil"].Rows[i_ds]["objid"].ToString(), "J", null);

						DataRow newjobsRow = c_job.DSObject.Tables["t24jobb_historikk"].Rows[0];

						
                        // Location codes, downtime and due date come from the record, while the
                        // responsible person, department and ordering user come from the logged-in
                        // user.
                        newjobsRow["pro_code"] = ds_object.Tables["t119feil"].Rows[i_ds]["pro_code"];
                        newjobsRow["probld_code"] = ds_object.Tables["t119feil"].Rows[i_ds]["probld_code"];
                        newjobsRow["probldfloor_code"] = ds_object.Tables["t119feil"].Rows[i_ds]["probldfloor_code"];
                        newjobsRow["probldflat_code"] = ds_object.Tables["t119feil"].Rows[i_ds]["probldflat_code"];
                        newjobsRow["probldzone_code"] = ds_object.Tables["t119feil"].Rows[i_ds]["probldzone_code"];
                        newjobsRow["probldrom_code"] = ds_object.Tables["t119feil"].Rows[i_ds]["probldrom_code"];
                        newjobsRow["proland_code"] = ds_object.Tables["t119feil"].Rows[i_ds]["proland_code"];
                        newjobsRow["proground_code"] = ds_object.Tables["t119feil"].Rows[i_ds]["proground_code"];
						newjobsRow["nedetid"] = ds_object.Tables["t119feil"].Rows[i_ds]["nedetid"];
						newjobsRow["ned_enh"] = ds_object.Tables["t119feil"].Rows[i_ds]["ned_enh"];
						newjobsRow["forf_dato"] = ds_object.Tables["t119feil"].Rows[i_ds]["dato"];
						newjobsRow["ansvarlig"] = cCommonSQL.GetPersonNameFromUserID(this.activeconn); 
						newjobsRow["jobbkat_k"] =  cCommonSQL.GetDepartmentFromUserID(this.activeconn);
						newjobsRow["ordre_id"] = JTLib.cStartData.JTUser;  
						newjobsRow["ordre_dato"] = DateTime.Now;
                        this.SetJobPriotity(newjobsRow, i_ds);

						// The two order events create a job with status_k "C", a finish deadline
						// and bestilling "B"; the other events create a job planned and finished
						// on the record's date.
						if (s_event == "DefectJobOrder" || s_event == "DefectCAOrder")
						{
							newjobsRow["frist_ferdig_dato"] = ds_object.Tables["t119feil"].Rows[i_ds]["dato"];  
							newjobsRow["status_k"] = "C"; // Ongoing
							newjobsRow["bestilling"] = "B";
						} 
						else
						{
							newjobsRow["plan_dato"] = ds_object.Tables["t119feil"].Rows[i_ds]["dato"];
							newjobsRow["ferdig_dato"] = ds_object.Tables["t119feil"].Rows[i_ds]["dato"]; 
							newjobsRow["status_k"] = "A"; // Completed
						}
						

						newjobsRow["navn"] = ds_object.Tables["t119feil"].Rows[i_ds]["navn"].ToString();

						// Each event gets its own jobbspes_k and kategori pair. SetStatus tells
						// corrective jobs apart by the '§*' and '§?' values, and Save moves jobs
						// with any of the four values when the record's objid changes. An event
						// not listed here keeps the values NewObject set.
						if (s_event == "DefectJobOrder" || s_event == "DefectJob")
						{
							newjobsRow["jobbspes_k"] = "**";													
							newjobsRow["kategori"] = "FJ";
						} 
						else if (s_event == "DefectCAOrder" || s_event == "DefectCA")
						{
							newjobsRow["jobbspes_k"] = "§*";												
							newjobsRow["kategori"] = "KF";

						} 
						else if (s_event == "NCJob")
						{
							newjobsRow["jobbspes_k"] = "??";						
							newjobsRow["kategori"] = "AJ";

						} 
						else if (s_event == "NCCA")
						{
							newjobsRow["jobbspes_k"] = "§?";						
							newjobsRow["kategori"] = "KA";

						}
						
						// Overrides the status chosen above when b_defcorr is set, giving the job
						// systemstatus 'P'.
						if (b_defcorr)
						{
							c_job.FromDefectCorrected = true;
							if (cStartData.GetJTParameter("UseInProgressStatus") == "J")
							{
								newjobsRow["status_k"] = "J"; // In progress 
							}
							else
							{
								newjobsRow["status_k"] = "A"; // Completed
							}
								
							newjobsRow["systemstatus"] = "P";
							newjobsRow["systemstatusdato"] = DateTime.Now;
						}
						// A condition code other than "0" is stored on the job with its value and
						// the record's date, and tilstkontr is set to "J".
						if (s_newcond != "0")
						{
							c_job.AddCondParam(s_newcond, s_newcondvalue,ds_object.Tables["t119feil"].Rows[i_ds]["dato"]);			
							newjobsRow["tilstkontr"] = "J";
						}

						// Executing sets the job's start date from the record's dato; either the
						// argument or the SignCorrJob property triggers it.
						if (b_executejob || this.b_signcorrjob)
						{							
							c_job.ExecuteJob();
							newjobsRow["pabegynt_dato"] = ds_object.Tables["t119feil"].Rows[i_ds]["dato"];
						}



						// The job is saved first; the record's feiltekst is then inserted as the
						// job's text, and c_job.ObjectID is used for the link.
						s_retval = c_job.Save();
                        s_jobid = c_job.ObjectID;
						 if (s_retval != "OK")
						{                    
                            
							throw new cDBException(s_retval);
						}

						s_retval = c_job.InsertJobText(ds_object.Tables["t119feil"].Rows[i_ds]["feiltekst"].ToString(), "tekst");
						if (s_retval != "OK")
						{                
							throw new cDBException(s_retval);
						}
				
						// If it is user generated (from corrective), no screen will appear asking to relate the job with the defect. 
						// This the link has to be created
						if (b_defcorr || cStartData.GetJTParameter("ShowFormForDefectJob") != "J")
						{					  
							// Here the link is added when b_defcorr is set or the
							// ShowFormForDefectJob parameter is not "J".
							s_retval = AddJobRel(s_defid, c_job.ObjectID);					
							if (s_retval != "OK")
							{         
								throw new cDBException(s_retval);
							}
						}
					}

                    // Update status
                    this.SetStatus();

				}
                
			}
			catch (cDBException exc)
			{
				s_retval = exc.JTMessage;
			}
			catch (Exception exc)
			{
				s_retval = exc.Message;
			}			
			return s_retval;
		}

        /// <summary>
        /// Copies the record's prioritet to the job only when it parses to 1, 2 or 3; TryParse
        /// leaves 0 for empty or non-numeric text. "2" is copied, while "5", "" or "x" leave the
        /// job's priority as NewObject or CreateJob set it.
        /// </summary>
        private void SetJobPriotity(DataRow jobRow, int defectRowIndex)
        {
            string s_prioritet = ds_object.Tables["t119feil"].Rows[defectRowIndex]["prioritet"].ToString();
            int i_prioritet = 0;
            Int32.TryParse(s_prioritet, out i_prioritet);
            if (i_prioritet < 1 || i_prioritet > 3)
            {
                return;
            }

            jobRow["prioritet"] = s_prioritet;
        }

		/// <summary>
		/// Adds an in-memory t121feiljob row linking record s_defid and job s_jobid through
		/// cRelTables; Save inserts it in its added-rows branch. Returns "OK" or the error message.
		/// </summary>
		public string AddJobRel(string s_defid, string s_jobid)
		{
			string s_retval = "OK";

			try
			{
                s_retval = oRelTables.InsertNewRow_t121feiljob(ref ds_object, s_defid, s_jobid, "t121feiljob");
                if (s_retval != "OK")
				{
					throw new cDBException(s_retval);
				}
			}
			catch (cDBException exc)
			{
				s_retval = exc.JTMessage;
			}
			catch (Exception exc)
			{
				s_retval = exc.Message;
			}			
			return s_retval;
		}


        /// <summary>
        /// Removes the job named by jtnode and refreshes the links. Pending record changes are
        /// saved first, the in-memory link rows are cleared, cJob.DeleteJob removes the job, the
        /// links for this objectid are read again, and SetStatus recomputes the status. A "CANCEL"
        /// result from DeleteJob is not treated as an error. Clear removes rows without marking
        /// them Deleted, so a later Save does not try to delete those links.
        /// </summary>
        public string DeleteJob(cNodeType jtnode)
        {
            string s_retval = "OK";
    
            try
            {
                // Save to make other databases updated
                Save();
 
                ds_object.Tables["t121feiljob"].Clear();               
                s_retval = cJob.DeleteJob(activeconn, ref jtnode);
                if (s_retval != "OK" && s_retval != "CANCEL")
                {
                    throw new cDBException(s_retval);
                }

                s_retval = activeconn.GetDataSet(ref ds_object, "t121feiljob", oRelTables.Select_t121feiljob + " where f_objectid = " + ToSqlId(sobjectid));
                if (s_retval != "OK")
                {
                    throw new cDBException(s_retval);
                }

                this.SetStatus();
            }
            catch (cDBException exc)
            {
                s_retval = exc.JTMessage;
            }
            catch (Exception exc)
            {
                s_retval = exc.Message;
            }
            return s_retval;
        }
        /// <summary>
        /// Adds an in-memory relation row of type s_reltype to object s_relobj: DEF_COND goes to
        /// objekt_rel_t and every other type to objekt_rel_i. objectid1 is not filled here; Save
        /// hands the record's objectid to Save_objekt_rel_insert for these tables.
        /// </summary>
        public string AddRelation(string s_relobj, string s_reltype)
        {
            string s_retval = "OK";
            string s_reltable = "objekt_rel_i";

            if (s_reltype == "DEF_COND")
            {
                s_reltable = "objekt_rel_t";
            }

            DataRow t_objrel = ds_object.Tables[s_reltable].NewRow();
            t_objrel["objectid2"] = s_relobj;
            t_objrel["reltype"] = s_reltype;
            ds_object.Tables[s_reltable].Rows.Add(t_objrel);


            return s_retval;
        }


        /// <summary>
        /// Parses the id as a 64-bit integer with invariant culture and prints it back, so only a
        /// plain number reaches the concatenated SQL: " 42" and "0042" both become "42".
        /// Non-numeric text throws FormatException, null throws ArgumentNullException and values
        /// outside Int64 throw OverflowException; callers rely on their catch blocks for these.
        /// </summary>
        private static string ToSqlId(string s_id)
        {
            return Int64.Parse(s_id, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the next lopenr for records under equipment s_parent as the stored maximum plus
        /// one, counted per objid; with 1, 2 and 5 already used it returns 6. The increment sits in
        /// finally, so when the query fails or s_parent is not numeric and i_retval is still 0, the
        /// result is 1. A database error is also shown to the user.
        /// </summary>
        public int GetNextDefectNumber(string s_parent)
        {
            string s_retval = "OK";
            int i_retval = 0;
            string s_sqltext;

            try
            {
                    s_sqltext = "select max(lopenr) from t119feil where objid = " + ToSqlId(s_parent);
                    s_retval = activeconn.GetInteger(s_sqltext, ref i_retval);
                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);
                    }


            }
            catch (cDBException exc)
            {
                cUserMessage.ShowMessage(exc.JTMessage);
            }
            catch (Exception )
            {

            }
            finally
            {
                i_retval++;
            }
            return i_retval;

        }
 
        /// <summary>
        ///  Check the conditions for automatic jobs creations when saving defects.
        ///  The assumption is that the defect is for single creation/modification
        /// </summary>
        /// <returns></returns>
        private string CheckAddJob()
        {
            // Each non-deleted row whose status is "R" or empty is treated as new or reopened; if
            // t121feiljob holds any row, it is treated as already having jobs. Otherwise a row
            // with rettet "J" gets a job at once through AddJob with b_defcorr true: "DefectJob"
            // when s_type is "F", "NCCA" for any other type. Save calls this before anything else,
            // so the job is saved before the record is written.
            string s_retval = "OK";
            try
            {
                if (ds_object.Tables["t119feil"].Rows.Count > 0)
                {
                    for (int i = 0; i < ds_object.Tables["t119feil"].Rows.Count; i++)
                    {
                        if (ds_object.Tables["t119feil"].Rows[i].RowState != DataRowState.Deleted)
                        {
                            string s_status = ds_object.Tables["t119feil"].Rows[i]["status"].ToString();

                            // If new
                            if (s_status == null || s_status.Length == 0)
                            {
                                s_status = "R";
                            }

 
                            // If new or modified
                            if (s_status == "R")
                            {
                                // The test counts every link row in the table, not only those of
                                // row i.
                                if (ds_object.Tables["t121feiljob"].Rows.Count > 0)
                                {
                                    s_status = "JobsExist";
                                }
                            }

                            string s_corrected = ds_object.Tables["t119feil"].Rows[i]["rettet"].ToString();

                            // If new or modified and defect is corrected.
                            if (s_status == "R" && s_corrected == "J")
                            {
                                if (this.s_type == "F")
                                {
                                    // Create job automatically
                                    s_retval = this.AddJob("DefectJob", null, i, true);

                                    if (s_retval != "OK")
                                    {
                                        throw new cDBException(s_retval);
                                    }
                                }
                                else
                                {
                                    // Create job automatically
                                    s_retval = this.AddJob("NCCA", null, i, true);

                                    if (s_retval != "OK")
                                    {
                                        throw new cDBException(s_retval);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (cDBException exc)
            {
                s_retval = exc.JTMessage;
            }
            catch (Exception exc)
            {
                s_retval = exc.Message;
            }
            return s_retval;
        }



        /// <summary>
        /// A defect can also be created of a noncompliance.
        /// An avvik must be flagged as relevant and related to an equipment, then a defect
        /// will be created. The action is to be triggered when saving the avvik. The setup will also include
        /// pulling down a description from the avvik to the defect. The structure of the defect is basically
        /// empty and has to be filled.
        /// </summary>
        /// <returns></returns>
        private string CheckAddDefect()
        {
            // Only type "A" rows are examined. For a row with avvik_feil "J" and an equipment id
            // in rel_uts_avvik: if rel_avvik_feil already names a record and avvik_feiljobb is
            // "J", that record is loaded and, while its status is "R", given a "DefectJob" job and
            // saved. Without rel_avvik_feil, a new type "F" record is created under that equipment
            // with feiltekst, navn and dato copied, optionally given a job, saved, and its
            // objectid stored in rel_avvik_feil.
            string s_retval = "OK";

            try
            {
                if (this.s_type == "A")
                {

                    if (ds_object.Tables["t119feil"].Rows.Count > 0)
                    {
                        for (int i = 0; i < ds_object.Tables["t119feil"].Rows.Count; i++)
                        {
                            if (ds_object.Tables["t119feil"].Rows[i].RowState != DataRowState.Deleted)
                            {
                                string s_avvik_feil = ds_object.Tables["t119feil"].Rows[i]["avvik_feil"].ToString();
                                string s_avvik_feiljobb = ds_object.Tables["t119feil"].Rows[i]["avvik_feiljobb"].ToString();
                                string s_rel_uts_avvik = ds_object.Tables["t119feil"].Rows[i]["rel_uts_avvik"].ToString();
                                string s_rel_avvik_feil = ds_object.Tables["t119feil"].Rows[i]["rel_avvik_feil"].ToString();

                                if (s_avvik_feil == "J" && s_rel_uts_avvik.Length > 0)
                                {
                                    // A defect should be created

                                    if (s_rel_avvik_feil.Length > 0)
                                    {
                                        // The Defect has already been created.

                                        if (s_avvik_feiljobb == "J")
                                        {
                                            // Job should be created on first save
                                            // Feilrettingsjobb skal opprettes automatisk
                                            cDefect c_defect = new cDefect(activeconn, s_rel_avvik_feil);
                                            // Status "R" on the loaded record is the condition for
                                            // adding the job and saving it.
                                            string s_defectstatus = c_defect.DSObject.Tables["t119feil"].Rows[0]["status"].ToString();
                                            if (s_defectstatus == "R")
                                            {
                                                c_defect.AddJob("DefectJob");
                                                c_defect.DSObject.Tables["t119feil"].Rows[0]["feiljobb"] = "J";
                                                s_retval = c_defect.Save();
                                                if (s_retval != "OK")
                                                {
                                                    throw new cDBException(s_retval);
                                                }
                                                c_defect.Dispose();
                                                c_defect = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Create Defect
                                        cDefect c_defect = new cDefect(activeconn);
                                        c_defect.NewObject(s_rel_uts_avvik, "F", null);
                                        c_defect.DSObject.Tables["t119feil"].Rows[0]["feiltekst"] = ds_object.Tables["t119feil"].Rows[i]["feiltekst"].ToString();
                                        c_defect.DSObject.Tables["t119feil"].Rows[0]["navn"] = ds_object.Tables["t119feil"].Rows[i]["navn"].ToString();
                                        c_defect.DSObject.Tables["t119feil"].Rows[0]["dato"] = ds_object.Tables["t119feil"].Rows[i]["dato"];
                                        if (s_avvik_feiljobb == "J")
                                        {
                                            // Job should be created on first save
                                            // Feilrettingsjobb skal opprettes automatisk
                                            c_defect.AddJob("DefectJob");
                                            c_defect.DSObject.Tables["t119feil"].Rows[0]["feiljobb"] = "J";
                                        }

                                        s_retval = c_defect.Save();
                                        if (s_retval != "OK")
                                        {
                                            throw new cDBException(s_retval);
                                        }
                                        // Storing the new objectid in rel_avvik_feil before this
                                        // row is written puts the link into the same Save, and the
                                        // next save of this row takes the branch for an existing
                                        // record.
                                        ds_object.Tables["t119feil"].Rows[i]["rel_avvik_feil"] = c_defect.DSObject.Tables["t119feil"].Rows[0]["objectid"];
                                        c_defect.Dispose();
                                        c_defect = null;

                                    }

                                }
                            }

                        }
                    }

                }

   
            }
            catch (cDBException exc)
            {
                s_retval = exc.JTMessage;
            }
            catch (Exception exc)
            {
                s_retval = exc.Message;
            }
            return s_retval;

        }
        /// <summary>
        /// This function applies changes in the Dataset and save the changes to the database as a transaction
        /// </summary>
        /// <returns></returns>
        public override string Save()
		{
			// Writes all pending changes of ds_object. After the privilege check it runs
			// CheckAddJob and CheckAddDefect and calls SetStatus, then handles modified, added and
			// deleted rows in that order, followed by moving linked jobs when objid changed and
			// updating the case in t142mottak. Save itself calls no commit; DeleteDefect, for
			// example, commits after it returns "OK". Any failure stops at that step and its
			// message is returned.
			string s_retval = "OK";
			try
			{
				// Check Priviledges
				if (WELDEBEX.cEquipment.CheckPriv(activeconn,ds_object,"t119feil"))
				{

					bool b_changed_objid = false;
					bool b_inserted = false;
					string s_curr_objid = "";
					string s_prev_objid = "";
                    string s_defobjectid = "";


                    s_retval = CheckAddJob();
                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);
                    }

                    s_retval = CheckAddDefect();
                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);
                    }

					DataTable t_def = ds_object.Tables["t119feil"];
				

                    // SetStatus runs after the automatic jobs above, so their histories count
                    // toward the new status.
                    SetStatus();

					// HasChanges looks at every table in the DataSet, so a modified related row
					// also enters this block; t119feil rows themselves are written only when
					// Modified.
					if(ds_object.HasChanges(DataRowState.Modified))
					{
						// Modified rows
						for (int i = 0; i < t_def.Rows.Count; i++)
						{
							DataRow r_def = t_def.Rows[i];
							if(r_def.RowState == DataRowState.Modified)
							{   
								// Modified rows get the current user and time, and a fresh
								// timestamp when b_updtimestamp is set; that new value goes to the
								// set list while the where clause still uses the loaded one.
								r_def["endret_av"] = JTLib.cStartData.JTUser;
								r_def["endret_dato"] = DateTime.Now;
                                if (b_updtimestamp)
                                {
                                    r_def["timestamp"] = cFunctions.JTTicks().ToString();
                                }


								// A changed objid is remembered so the linked jobs can be moved
								// afterwards, and the component columns are refreshed from the
								// equipment objid of the first t119feil row.
								if (r_def["objid", DataRowVersion.Original].ToString() != r_def["objid"].ToString())
								{
									// Equipment has been changed. Update the jobs of the defect later.
									b_changed_objid = true;
									s_curr_objid = r_def["objid"].ToString();
									s_prev_objid = r_def["objid", DataRowVersion.Original].ToString();
                                    s_defobjectid = r_def["objectid"].ToString();

                                    if (ds_object.Tables["t119feil"].Rows[0]["objid"].ToString().Length > 0)
                                    {
                                        r_def["komp_fabrikat"] = cCommonSQL.GetComponentManufacturer(activeconn, ds_object.Tables["t119feil"].Rows[0]["objid"].ToString());
                                        r_def["komp_type_bet"] = cCommonSQL.GetComponentTypeDescription(activeconn, ds_object.Tables["t119feil"].Rows[0]["objid"].ToString());
                                        r_def["komp_serienr"] = cCommonSQL.GetComponentSerialNo(activeconn, ds_object.Tables["t119feil"].Rows[0]["objid"].ToString());
                                        r_def["komp_navn"] = cCommonSQL.GetComponentDescription(activeconn, ds_object.Tables["t119feil"].Rows[0]["objid"].ToString());
                                    }
								}

								r_def.EndEdit();
							}
						}

                        // Update changes in Db
						SetDefect_UpdateCommand();
						// UpdateTable runs the command registered just before it; the downtime
						// aggregate rows are written after the record rows.
						s_retval = activeconn.UpdateTable(ref t_def);
                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);

                        }	
                        
                        s_retval = oRelTables.Save_t237nedetid_aggregat_update(ref ds_object);
                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);
                        }
					}

					// The same all-tables check applies here: an added relation, link or downtime
					// row enters this block even when no record row is new.
					if (ds_object.HasChanges(DataRowState.Added))
					{
						for (int i = 0; i < t_def.Rows.Count; i++)
						{
							DataRow r_def = t_def.Rows[i];
							if(r_def.RowState == DataRowState.Added)
							{			
								// Ensure that the object has an objectid
								int i_objectid = cFunctions.ObjectIdToInt(r_def["objectid"]);
								if (i_objectid == 0)
								{
									// get a new objectid
									s_retval = activeconn.NextObjectId(ref i_objectid);
									if (s_retval != "OK")
									{
										throw new cDBException(s_retval);
									}
									r_def["objectid"] = i_objectid;
								}			

								string s_objid = cFunctions.ObjectIdToString(r_def["objid"]);
								if (this.b_updtimestamp)
								{
									r_def["timestamp"] = cFunctions.JTTicks().ToString();							
								}
                                
                                // Set objekttype
                                r_def["type"] = this.s_type;

                                // Generate running number
								r_def["lopenr"] = this.GetNextDefectNumber(s_objid);
								r_def["statusdato"] = DateTime.Now;
								r_def["opprettet_av"] = JTLib.cStartData.JTUser;
								r_def["opprettet_dato"] = DateTime.Now;

							    b_inserted = true;
                                // Component columns are read for the first row's objid; an empty
                                // objid leaves them as they are.
                                if (ds_object.Tables["t119feil"].Rows[0]["objid"].ToString().Length > 0)
                                {
                                    r_def["komp_fabrikat"] = cCommonSQL.GetComponentManufacturer(activeconn, ds_object.Tables["t119feil"].Rows[0]["objid"].ToString());
                                    r_def["komp_type_bet"] = cCommonSQL.GetComponentTypeDescription(activeconn, ds_object.Tables["t119feil"].Rows[0]["objid"].ToString());
                                    r_def["komp_serienr"] = cCommonSQL.GetComponentSerialNo(activeconn, ds_object.Tables["t119feil"].Rows[0]["objid"].ToString());
                                    r_def["komp_navn"] = cCommonSQL.GetComponentDescription(activeconn, ds_object.Tables["t119feil"].Rows[0]["objid"].ToString());
                                }

								// For avvik
                                if (this.s_type == "A")
                                {
                                    // Type "A" records get their avviknr from NonConfnumber at
                                    // insert time only.
                                    r_def["avviknr"] = NonConfnumber(r_def["objid"].ToString());                                   
                                }
                                // navn is cut to its first 240 characters, so a 300-character name
                                // keeps characters 0 to 239.
                                if (r_def["navn"].ToString().Length > 240)
                                {
                                    r_def["navn"] = r_def["navn"].ToString().Substring(0, 240);
                                }
                                r_def.EndEdit();
							}
						}

                        // Insert the new records into database
 
						SetDefect_InsertCommand();
						// InsertIntoTable writes the added t119feil rows with the insert command
						// registered just before it.
						s_retval = activeconn.InsertIntoTable(ref t_def);
                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);
                        }

                        // Etablere objekt-relasjoner som legges til tidligere
                        sobjectid = JTLib.cFunctions.ObjectIdToString(ds_object.Tables["t119feil"].Rows[0]["objectid"]);   

                        // Relation, link and downtime rows are inserted after the record, using
                        // sobjectid taken from the first row, so they refer to an objectid that
                        // has just been written to t119feil.
                        s_retval = oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel_i", sobjectid, true, false);
                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);
                        }

                        s_retval = oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel_d", sobjectid, true, false);
                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);
                        }

                        s_retval = oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel_t", sobjectid, true, false);
                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);
                        }

                        s_retval = oRelTables.Save_t121feiljob_insert(ref ds_object, false, null, sobjectid);
                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);
                        }

                        s_retval = oRelTables.Save_t237nedetid_aggregat_insert(ref ds_object);
                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);
                        }
					}

					// When added or modified objects are saved,
					// objects are deleted if there are any
					if (ds_object.HasChanges(DataRowState.Deleted))
					{
						
                        // Delete all object relations
						s_retval = oRelTables.Save_objekt_rel_delete(ref ds_object, "objekt_rel_d");
                        // Related rows are deleted before the t119feil rows: the three relation
                        // tables, the downtime aggregates and the job links, then the records
                        // themselves.
                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);
                        }

                        s_retval = oRelTables.Save_objekt_rel_delete(ref ds_object, "objekt_rel_i");
                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);
                        }

                        s_retval = oRelTables.Save_objekt_rel_delete(ref ds_object, "objekt_rel_t");
                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);
                        }

                        // Delete all downtime accumulated records
                        s_retval = oRelTables.Save_t237nedetid_aggregat_delete(ref ds_object);
                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);
                        }

                        
                        // Delete all Jobs relations
                        s_retval = oRelTables.Save_t121feiljob_delete(ref ds_object);
                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);
                        }   
                        
                        // Delete the records from the database
						
                        DataTable t_deleted = ds_object.Tables["t119feil"];
                        // The delete command is registered right before DeleteFromTable so the
                        // record delete uses it.
                        SetDefect_DeleteCommand();
						s_retval = activeconn.DeleteFromTable(ref t_deleted);
						if (s_retval != "OK")
						{
							throw new cDBException(s_retval);
						}


					}					
					// When the equipment changed on a modified row, jobs linked to this record
					// that still point at the old objid and carry one of the four jobbspes_k
					// values from AddJob are moved to the new objid in t24jobb_historikk and
					// t100jobbplan. An empty new objid writes null.
					if (b_changed_objid)
					{
                        string s_sqltext1 = "update t24jobb_historikk set objid = " + (s_curr_objid.Length > 0 ? ToSqlId(s_curr_objid) : "null") + " where (jobbspes_k = '**' or jobbspes_k = '§*' or jobbspes_k = '??' or jobbspes_k = '§?') and objid = " + ToSqlId(s_prev_objid) + " and objectid in (select j_objectid from t121feiljob where f_objectid = " + ToSqlId(s_defobjectid) + ")";
                        int i_rowid1 = 0;                      

                        // Endrer lenke til utstyr for CA
                        activeconn.NewUpdateCommand(s_sqltext1);                        
                        s_retval = activeconn.ExecuteUpdateSQL(ref i_rowid1);
                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);
                        }


                        s_sqltext1 = "update t100jobbplan set objid = " + (s_curr_objid.Length > 0 ? ToSqlId(s_curr_objid) : "null") + " where (jobbspes_k = '**' or jobbspes_k = '§*' or jobbspes_k = '??' or jobbspes_k = '§?') and objid = " + ToSqlId(s_prev_objid) + " and objectid in (select j_objectid from t121feiljob where f_objectid = " + ToSqlId(s_defobjectid) + ")";
                        i_rowid1 = 0;

                        // Endrer lenke til utstyr for CA
                        activeconn.NewUpdateCommand(s_sqltext1);
                        s_retval = activeconn.ExecuteUpdateSQL(ref i_rowid1);
                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);
                        }

					}
                    // When the record came from a case, the case is updated: status "L" if the
                    // record is "L", "F" for any other record status, or "R" with feil_objectid
                    // null when the record was deleted or no row remains.
                    if (this.s_fromcaseid !=null && this.s_fromcaseid.Length > 0)
                    {
                        // Set the Case with new status.
                        // There should only be one row.
                        if (ds_object.Tables["t119feil"].Rows.Count == 0 || ds_object.Tables["t119feil"].Rows[0].RowState == System.Data.DataRowState.Deleted || ds_object.Tables["t119feil"].Rows[0]["objectid"].ToString().Length > 0)
                        {
                            DataRow r_list = ds_object.Tables["t119feil"].Rows.Count > 0 ? ds_object.Tables["t119feil"].Rows[0] : null;
                            string s_status = "";
                            string s_objectid = "";
                            if (r_list == null || r_list.RowState == System.Data.DataRowState.Deleted)
                            {
                                s_status = "R";
                                s_objectid = "null";
                            }
                            else
                            {
                                if (r_list["status"].ToString() == "L")
                                {
                                    s_status = "L";
                                }
                                else
                                {
                                    s_status = "F";
                                }
                                s_objectid = ToSqlId(r_list["objectid"].ToString());
                            }
                            // The status letter comes from the fixed set above and the ids pass
                            // through ToSqlId, so only those values are concatenated into the
                            // statement.
                            string s_sqltext2 = "update t142mottak set status = '" + s_status + "', feil_objectid = " + s_objectid + " where melding_id = " + ToSqlId(this.s_fromcaseid);
                            int i_rowid2 = 0;
                            activeconn.NewUpdateCommand(s_sqltext2);                         
                            s_retval = activeconn.ExecuteUpdateSQL(ref i_rowid2);
                            if (s_retval != "OK")
                            {
                                throw new cDBException(s_retval);
                            }
                        }
                    
                        
                    }
				}
				else
				{
                    // Without the privilege nothing is written and the NOTPRIV message is
                    // returned.
                    throw new cDBException(cJTApplicationText.GetUserMessage("NOTPRIV"));
				}			
			}
			catch (cDBException exc)
			{
				s_retval = exc.JTMessage;
			}
			catch (Exception exc)
			{
				s_retval = exc.Message;
			}
			finally
			{
			}
			return s_retval;
		}
		
        /// <summary>
        /// Private pass-through to the base class's SendEmail.
        /// </summary>
        private void SendEmail()
        {
            base.SendEmail();
        }



		/// <summary>
		/// Loads the record with objectid s_nodecode into ds_object. If it exists, its parent codes
		/// and type are set and its image, document and condition relations, job links, downtime
		/// aggregates, t264kvittskjema rows and linked case id are loaded, all selected by the same
		/// id. When no row exists, related tables are not loaded and s_type keeps its previous
		/// value. Errors are shown to the user instead of being returned.
		/// </summary>
		public override void GetData(string s_nodecode)
		{
			string s_retval = "OK";
			try
			{
				
				sobjectid = s_nodecode;
				this.ObjectTableName = "t119feil";
                // ToSqlId throws before any query when s_nodecode is not numeric, and the generic
                // catch shows that as a message.
                string s_id = ToSqlId(s_nodecode);
                s_retval = activeconn.GetDataSet(ref ds_object, "t119feil", "select " + DefectFields + " from t119feil where objectid = " + s_id);
                if (s_retval != "OK")
                {
                    throw new cDBException(s_retval);
                }

                int i_rows = this.ds_object.Tables["t119feil"].Rows.Count;

                if (i_rows > 0)
                {
                    // The parent code table is created on the first load and emptied on a reload,
                    // so codes from an earlier record do not remain.
                    if (ht_parentcodes == null)
                    {
                        ht_parentcodes = new WELDEBEX.ParentCodes();
                    }
                    else
                    {
                        ht_parentcodes.Clear();
                    }
                    cCommonSQL.SetParentCodes(ds_object.Tables["t119feil"].Rows[0], ds_object.Tables["t119feil"].Rows[0]["parent_code"].ToString(), ref ht_parentcodes);

                    // s_type, sobjvariant and sobjcategory all take the stored type, so later
                    // saves and branches follow the loaded record.
                    this.s_type = ds_object.Tables["t119feil"].Rows[0]["type"].ToString();
                    sobjvariant = this.s_type;
                    sobjcategory= this.s_type;
					sobjectid = s_nodecode;
					i_objectlevel = 1;

                    // Each relation table is filtered by its reltype, DEF_IMAGE, DEF_DOC or
                    // DEF_COND, for this record as objectid1.
                    s_retval = activeconn.GetDataSet(ref ds_object, "objekt_rel_i", oRelTables.Select_objekt_rel + " where objectid1 = " + s_id + " and reltype = 'DEF_IMAGE'");
                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);
                    }

                    s_retval = activeconn.GetDataSet(ref ds_object, "objekt_rel_d", oRelTables.Select_objekt_rel + " where objectid1 = " + s_id + " and reltype = 'DEF_DOC'");
                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);
                    }

                    s_retval = activeconn.GetDataSet(ref ds_object, "objekt_rel_t", oRelTables.Select_objekt_rel + " where objectid1 = " + s_id + " and reltype = 'DEF_COND'");
                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);
                    }

                    s_retval = activeconn.GetDataSet(ref ds_object, "t121feiljob", oRelTables.Select_t121feiljob + " where f_objectid = " + s_id);
                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);
                    }

                    s_retval = activeconn.GetDataSet(ref ds_object, "t237nedetid_aggregat", oRelTables.Select_t237nedetid_aggregat + " where def_objectid = " + s_id);
                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);
                    }

                    s_retval = activeconn.GetDataSet(ref ds_object, "t264kvittskjema", oRelTables.Select_t264kvittskjema + " where objectid = " + s_id);
                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);
                    }                   
                    
                    // GetText fills s_fromcaseid; the text "NOTVALID" is treated as no case and
                    // cleared, so Save leaves t142mottak alone.
                    s_retval = activeconn.GetText("select melding_id from t142mottak where feil_objectid = " + s_id, ref s_fromcaseid);
                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);
                    }
                    if (s_fromcaseid == "NOTVALID")
                    {
                        s_fromcaseid = "";
                    }
 
                }
			}
			catch (cDBException exc)
			{
				cUserMessage.ShowMessage(exc.JTMessage);
			}
			catch (Exception exc)
			{
				cUserMessage.ShowMessage(exc.Message);
			}
		}

        /// <summary>
        /// Marks the loaded records and their related rows as deleted in memory and deletes their
        /// linked jobs; the record rows are removed from the database by the following Save, as
        /// DeleteDefect does. Without b_forcedelete, a record with status "L" or a linked job
        /// reported by IsExecuted stops the deletion, the message is shown and "CANCEL" is
        /// returned. On other failures the message is shown and the returned text is whatever the
        /// last step left in s_retval.
        /// </summary>
        public override string DeleteData()
        {
            string s_retval = "OK";
            
            try
            {
                // s_delcomq stays "Yes" in this method, so the rows below are marked for deletion
                // whatever the user answers about the jobs.
                string s_delcomq = "Yes";
                // s_delcomj holds "Null" until the user has answered the DELDEFJOBS question, so
                // it is asked once for all links; with b_forcedelete it becomes "yes" without
                // asking.
                string s_delcomj = "Null";
                if (ds_object.Tables["t119feil"].Rows.Count > 0)
                {   
                    
                    if(!this.b_forcedelete)
                    {
                        if (ds_object.Tables["t119feil"].Rows[0]["status"].ToString() == "L")
                        {
                            string s_varmess = "DELETECLOSEDDEF";
                            if (ds_object.Tables["t119feil"].Rows[0]["type"].ToString() == "A")
                            {
                                s_varmess = "DELETECLOSEDNONCONF";
                            }
                            s_retval = "CANCEL";
                            // s_retval is set to "CANCEL" before throwing, and the catch does not
                            // overwrite it, so the caller receives "CANCEL".
                            throw new cDBException(cJTApplicationText.GetUserMessage(s_varmess));
                        }
  
                    }
                 

                    // Save for å synkronisere med andre dbsystemer
                    activeconn.BeginTransaction();
                   
                    // Each record row is matched against every link row by f_objectid; only
                    // matching links have their job deleted.
                    for (int k = 0; k < ds_object.Tables["t119feil"].Rows.Count; k++)
                    {
                        string s_objectid = cFunctions.ObjectIdToString(ds_object.Tables["t119feil"].Rows[k]["objectid"]);

                        if (ds_object.Tables["t121feiljob"].Rows.Count > 0)
                        {
                            foreach (DataRow r_row in ds_object.Tables["t121feiljob"].Rows)
                            {
                                if (!this.b_forcedelete)
                                {
                                    // Show question
                                    if (s_delcomj == "Null")
                                    {
                                        s_delcomj = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("DELDEFJOBS"), JTLib.cStartData.JTAppMainName);
                                    }
                                }
                                else
                                {
                                    s_delcomj = "yes";
                                }

                                if (s_delcomj.ToLower() == "yes")
                                {
                                    if (cFunctions.ObjectIdToString(r_row["f_objectid"]) == s_objectid)
                                    {
                                        // Slett jobber fra t24jobb_historikk og t121feiljob
                                        cUserMessage.SuppressMessages = true;
                                        // Messages from the job are suppressed while it is deleted
                                        // and saved, and both catch blocks turn suppression off
                                        // again.
                                        cJob c_job = new cJob(activeconn, r_row["j_objectid"].ToString());
                                        c_job.ForceDelete = this.b_forcedelete;

                                        if (!this.b_forcedelete)
                                        {
                                            // An executed job blocks the deletion unless
                                            // b_forcedelete is set, reported with the
                                            // DELETECLOSEDDEF message.
                                            if (c_job.IsExecuted())
                                            {
                                                s_retval = "CANCEL";
                                                throw new cDBException(cJTApplicationText.GetUserMessage("DELETECLOSEDDEF"));
                                            }
                                        }


                                        s_retval = c_job.DeleteDataFromDefect(false);
                                        // DeleteDataFromDefect may return "Null", which is
                                        // accepted here like "OK".
                                        if (s_retval != "OK" && s_retval != "Null")
                                        {
                                            throw new Exception(s_retval);
                                        }
                                        s_retval = c_job.Save();
                                        if (s_retval != "OK")
                                        {
                                            throw new cDBException(s_retval);
                                        }
                                        cUserMessage.SuppressMessages = false;
                                    
                                    }
                                }
                            }
                        }

                        if (s_delcomq == "Yes")
                        {
                            foreach (DataTable dtable in ds_object.Tables)
                            {
                                // Link rows are removed and the removal accepted, so Save finds no
                                // deleted t121feiljob rows to write; rows of the other tables are
                                // marked Deleted so Save deletes them.
                                if (dtable.TableName.ToLower() == "t121feiljob")
                                {
                                    // Rows are deleted when Defect is deleted
                                    dtable.Clear();
                                    dtable.AcceptChanges();
                                }
                                else
                                {
                                    foreach (DataRow dtablerow in dtable.Rows)
                                    {
                                        dtablerow.Delete();
                                    }
                                }
                            }
                        }
                        else
                        {
                            s_retval = "Null";
                        }      

                    }
                 }                   
               


            }
            catch (cDBException exc)
            {
                cUserMessage.SuppressMessages = false;
                cUserMessage.ShowMessage(exc.JTMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.SuppressMessages = false;
                cUserMessage.ShowMessage(exc.Message);
            }
 
            return s_retval;
        }

        /// <summary>
        /// Creates an empty record object of category "F" at level 1; NewObject is then needed to
        /// add a row. GetObjectConfig runs before CreateDataSet here, while the loading constructor
        /// runs them the other way round.
        /// </summary>
        public cDefect(cDBConn conn)
        {
            activeconn = conn;
            this.sobjcategory = "F";
            this.s_objecttablename = "t119feil";
            this.i_objectlevel = 1;
            GetObjectConfig("F", 1);
            CreateDataSet();
        }

        /// <summary>
        /// Loads the record without refreshing its timestamp on Save.
        /// </summary>
        public cDefect(cDBConn conn, string s_objectid)
            :this(conn, s_objectid, false)
        {            
        }

        /// <summary>
        /// Loads record s_objectid. The schema is created before GetData so the tables GetData
        /// fills already exist, and b_updts decides whether Save stamps a new timestamp. An
        /// exception with message "NotValidEvent" disposes the object silently; any other is shown
        /// first and then the object is disposed.
        /// </summary>
        public cDefect(cDBConn conn, string s_objectid, bool b_updts)
        {
            this.b_updtimestamp = b_updts;
            try
            {
                this.s_objecttablename = "t119feil";
                this.sobjcategory = "F";
                this.i_objectlevel = 1;

                activeconn = conn;
  
                CreateDataSet();        
                GetObjectConfig(sobjcategory,i_objectlevel);
                GetData(s_objectid);

            }
            catch (System.Exception exc)
            {
                if (exc.Message == "NotValidEvent")
                {
                    this.Dispose();
                }
                else
                {
                    cUserMessage.ShowMessage(exc.Message);
                    this.Dispose();
                }

            }
        }

        /// <summary>
        /// Deletes a record and its jobs as one transaction: the record is loaded from the node
        /// code, DeleteData marks it, Save writes the deletes, and the connection commits. "OK" and
        /// "Null" from DeleteData continue; anything else, including "CANCEL", throws, rolls back
        /// and is returned as the message.
        /// </summary>
        public static string DeleteDefect(cDBConn conn, cNodeType jtnode)
        {
            string s_retval = "OK";
            try
            {
                cDefect c_defect = new cDefect(conn, jtnode.NodeCode);
                if (c_defect != null)
                {
                    conn.BeginTransaction();
                    s_retval = c_defect.DeleteData();   
                    if (s_retval != "OK" && s_retval != "Null")
                    {
                        throw new Exception(s_retval);
                    }
                    s_retval = c_defect.Save();
                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);

                    }
                    conn.Commit();
                    c_defect.Dispose();
                }
                else
                {
                    s_retval = "CANCEL";
                }

            }
            catch (cDBException exc)
            {
                conn.Rollback();
                s_retval = exc.JTMessage;
            }
            catch (Exception exc)
            {
                conn.Rollback();
                s_retval = exc.Message;
            }
            return s_retval;
        }

        /// <summary>
        /// Runs the search for type s_type with the conditions in qry_list.
        /// BuildAdvancedSearchWhere builds the filter with the "NONCONF" settings for "A" and
        /// "DEFECT" otherwise, and the type filter is put in front; with no conditions and type "A"
        /// the filter is just r.type = 'A'. The s_defsearch template then gets its placeholders
        /// replaced and the filter appended, and the rows go into ds as view_defects.
        /// </summary>
        public static string AdvancedSearch(cDBConn conn, ref DataSet ds, ArrayList qry_list, string s_type)
        {

            string s_retval = "OK";
            try
            {

                string s_sqlextra = "";
                // Single quotes are doubled because the type is placed inside SQL literals below.
                string s_typesql = (s_type ?? "").Replace("'", "''");

                if (s_type == "A")
                {
                    s_sqlextra = cObject.BuildAdvancedSearchWhere(qry_list, s_type, "NONCONF", "r.");
                }
                else
                {
                    s_sqlextra = cObject.BuildAdvancedSearchWhere(qry_list, s_type, "DEFECT", "r.");
                }

                if (s_sqlextra.Length > 0)
                {
                    s_sqlextra = "r.type = '" + s_typesql + "' and " + s_sqlextra;
                }
                else
                {
                    s_sqlextra = "r.type = '" + s_typesql + "'";
                }

                // replacetexttype and replacetext1 are replaced after ReplaceCodeAndName, and the
                // filter follows " and " because the template already ends in a where clause.
                string s_selecttext = cJTGetDataLists.ReplaceCodeAndName(s_defsearch).Replace("replacetexttype",s_typesql).Replace("replacetext1", "'FEIL' as searchtype, dato as searchdato, '" + s_typesql + "' as searchkategori")  + " and " +  s_sqlextra;
                s_selecttext = cJTGetDataLists.ReplaceSQLText(conn, s_selecttext, "", "", "", null);


                s_retval = conn.GetDataSet(ref ds, "view_defects", s_selecttext);
                if (s_retval != "OK")
                {
                    throw new cDBException(s_retval);
                }
            }
            catch (cDBException exc)
            {
                // Only cDBException is caught here; other exceptions reach the caller.
                s_retval = exc.JTMessage;
            }
            return s_retval;
        }

        /// <summary>
        /// Searches records of type s_type for s_value using BuildSimpleSearchWhere. An empty
        /// s_value or an empty built filter runs no query and returns "OK" with ds unchanged.
        /// Otherwise it builds the same statement as AdvancedSearch, except that the type filter is
        /// written without the r. prefix.
        /// </summary>
        public static string SimpleSearch(cDBConn conn, ref DataSet ds, string s_value, cUserQuery usr_qry, string s_type)
        {

            string s_retval = "OK";
            try
            {

                if (s_value.Length > 0)
                {
                    string s_sqlextra = "";
                    string s_typesql = (s_type ?? "").Replace("'", "''");

                    if (s_type == "A")
                    {
                        s_sqlextra = cObject.BuildSimpleSearchWhere(s_value, usr_qry, "NONCONF", "r.");
                    }
                    else
                    {
                        s_sqlextra = cObject.BuildSimpleSearchWhere(s_value, usr_qry, "DEFECT", "r.");
                    }

  
                    if (s_sqlextra.Length > 0)
                    {
                        s_sqlextra = "type = '" + s_typesql + "' and " + s_sqlextra;

                        string s_selecttext = cJTGetDataLists.ReplaceCodeAndName(s_defsearch).Replace("replacetexttype", s_typesql).Replace("replacetext1", "'FEIL' as searchtype, dato as searchdato, '" + s_typesql + "' as searchkategori") + " and " + s_sqlextra;
                        s_selecttext = cJTGetDataLists.ReplaceSQLText(conn, s_selecttext, "", "", "", null);

                        s_retval = conn.GetDataSet(ref ds, "view_defects", s_selecttext);
                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);
                        }
                    }

                }
            }
            catch (cDBException exc)
            {
                // A database error is shown, and its text is still returned because s_retval was
                // set before the throw.
                cUserMessage.ShowMessage(exc.JTMessage);
            }
            return s_retval;
        }

        /// <summary>
        /// Copies matching defects with new equipment code values in place of the listed columns,
        /// then rewrites the job links. Each code column up to i_level gets the f_ prefix, for
        /// example at level 2 omrade_k and gruppe_k become f_omrade_k and f_gruppe_k.
        /// </summary>
        public static string ChangeEquipmentCode(cDBConn conn, string s_newvaluelist, string s_updatesql_in, string s_where_in, int i_level)
        {
            string s_retval = "OK";
            string s_sqlext = s_where_in;
            string s_updtsql = s_updatesql_in;

            try
            {
                // The insert copies every matching row, with s_newvaluelist taking the place of
                // that column sequence in the select list while the insert column list stays
                // DefectFields, so the new list must give the same number of values in the same
                // order.
                string s_insertsql = "insert into t119feil (" + DefectFields + ")(select " + DefectFields.Replace("omrade_k, gruppe_k, enhet_k, komp_k, del_k, objid", s_newvaluelist) + "from t119feil where " + s_sqlext + ")";

                conn.NewInsertCommand(s_insertsql);
                int i_ins = 0;
                s_retval = conn.ExecuteInsertSQL(ref i_ins);
                if (s_retval != "OK")
                {
                    throw new cDBException(s_retval);
                }

                // The checks are cumulative, so level 3 also renames omrade_k and gruppe_k, and
                // level 0 leaves both texts unchanged. Replace works on plain substrings of the
                // caller's SQL text.
                if (i_level > 0)
                {                    
                    s_updtsql = s_updtsql.Replace("omrade_k", "f_omrade_k");
                    s_sqlext = s_sqlext.Replace("omrade_k", "f_omrade_k");
                }
                if (i_level > 1)
                {
                    s_updtsql = s_updtsql.Replace("gruppe_k", "f_gruppe_k");
                    s_sqlext = s_sqlext.Replace("gruppe_k", "f_gruppe_k");

                }
                if (i_level > 2)
                {
                    s_updtsql = s_updtsql.Replace("enhet_k", "f_enhet_k");
                    s_sqlext = s_sqlext.Replace("enhet_k", "f_enhet_k");

                }
                if (i_level > 3)
                {
                    s_updtsql = s_updtsql.Replace("komp_k", "f_komp_k");
                    s_sqlext = s_sqlext.Replace("komp_k", "f_komp_k");

                }
                if (i_level > 4)
                {
                    s_updtsql = s_updtsql.Replace("del_k", "f_del_k");
                    s_sqlext = s_sqlext.Replace("del_k", "f_del_k");
                }
   



                // The link table is then updated with the renamed set and where texts, after the
                // copy above has succeeded.
                s_insertsql = "update t121feiljob set " + s_updtsql + " where " + s_sqlext;

                conn.NewUpdateCommand(s_insertsql);
                i_ins = 0;
                s_retval = conn.ExecuteUpdateSQL(ref i_ins);
                if (s_retval != "OK")
                {
                    throw new cDBException(s_retval);
                }


            }
            catch (cDBException exc)
            {
                s_retval = exc.JTMessage;
            }
            catch (Exception exc)
            {
                s_retval = exc.Message;
            }
            finally
            {
            }

            return s_retval;
        }

        public static string DeleteOldEquipmentCode(cDBConn conn, string s_where_in)
        {
            // Deletes every record whose objid belongs to an utstyr row matched by the caller's
            // where text, which is placed into the statement as given. Returns "OK" or the error
            // message.
            string s_retval = "OK";

            string s_sqlext = s_where_in;

            try
            {

                string s_sqlext2 = "delete from t119feil where objid in (select objid from utstyr where " + s_sqlext + ")";
                conn.NewDeleteCommand(s_sqlext2);
                int i_del = 0;
                s_retval = conn.ExecuteDeleteSQL(ref i_del);
                if (s_retval != "OK")
                {
                    throw new cDBException(s_retval);
                }
            }
            catch (cDBException exc)
            {
                s_retval = exc.JTMessage;
            }
            catch (Exception exc)
            {
                s_retval = exc.Message;
            }
            finally
            {
            }

            return s_retval;
        }

        public static bool CheckMobileId(cDBConn conn, string s_mobile_id)
        {
            // Returns true when a record with this mobile_id exists. An empty id returns false
            // without a query, and quotes are doubled before the id goes into the literal.
            // Database errors are shown and other exceptions ignored; both give false.
            string s_retval = "OK";
            bool b_retval = false;           

            try
            {
                if (s_mobile_id.Length > 0)
                {
                    DataSet ds_ext = new DataSet();
                    s_retval = conn.GetDataSet(ref ds_ext, "t119feil", "select 1 from t119feil where mobile_id = '" + s_mobile_id.Replace("'", "''") + "'");

                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);
                    }

                    if (ds_ext.Tables[0].Rows.Count > 0)
                    {
                        b_retval = true;
                    }
                }


            }
            catch (cDBException exc)
            {
                cUserMessage.ShowMessage(exc.JTMessage);
            }
            catch (Exception)
            {
            }


            return b_retval;
        }

        // Webservices specific

        public string AddWSData(string s_defectname, string s_equipid, string s_date, string s_time, string s_defectmode, string s_defectcause, string s_detection, string s_defectturnout, string s_downtime, string s_downtimeunit, string s_defectdescription)
        {
            // Copies web service input into every non-deleted t119feil row. The values arrive as
            // strings and are stored in typed columns, so dato, tidspunkt and nedetid must be
            // convertible to DateTime and double; a failed conversion throws, and its message is
            // returned while rows already written keep their new values.
            string s_retval = "OK";
            try
            {
                DataTable t_def = ds_object.Tables["t119feil"];
                for(int i = 0; i < t_def.Rows.Count; i++)
                {
                    
						DataRow r_def = t_def.Rows[i];
						// Every row not deleted receives the incoming values.
						if(r_def.RowState != DataRowState.Deleted)
						{
                            r_def["navn"] = s_defectname;
                            r_def["objid"] = s_equipid;
                            r_def["dato"] = s_date;
                            r_def["tidspunkt"] = s_time;
                            r_def["feilmodus"] = s_defectmode;
                            r_def["feilaarsak"] = s_defectcause;                            
                            r_def["deteksjon"] = s_detection;
                            r_def["utrykning"] = s_defectturnout;                            
                            r_def["nedetid"] = s_downtime;
                            r_def["ned_enh"] = s_downtimeunit;
                            r_def["feiltekst"] = s_defectdescription;               
                            r_def.EndEdit();
                        }
                    
                }
            }
            catch (cDBException exc)
            {
                s_retval = exc.JTMessage;
            }
            catch (Exception exc)
            {
                s_retval = exc.Message;
            }
            finally
            {
            }
            return s_retval;

        }

        public static bool ManualEmailIsDefined(string s_status, string s_objecttype)
        {
            // Reports whether emailnotifications has a manual entry for this status: category "DE"
            // for object type "DEFECT" and "NC" for any other, counting rows whose auto is null or
            // not 'J'. It uses the global active connection, and any failure yields false.
            string s_retval = "OK";
            bool b_retval = false;

            try
            {
                // Check if any manual notifications are defined
                string s_category = "NC";
                if (s_objecttype == "DEFECT")
                {
                    s_category = "DE";
                }
                string s_sqltext = "select count(*) from emailnotifications where category = '" + s_category + "' and (auto is null or auto <> 'J') and status = '" + (s_status ?? "").Replace("'", "''") + "'";
                
                int i_count = 0;
                s_retval = JTDBConn.cActiveConn.ActiveConn.GetInteger(s_sqltext, ref i_count);
                if (s_retval != "OK")
                {
                    throw new cDBException(s_retval);
                }
                if (i_count > 0)
                {
                    b_retval = true;
                }
            }
            catch
            {
            }

            return b_retval;
        }


        /// <summary>
        /// Chosen once in the static constructor; when UseCodeAndName is not "1", the templates
        /// look up names with subselects, otherwise they join utstyr and take its code columns.
        /// </summary>
        static bool showutsname = false;
        /// <summary>
        /// Builds s_defhist and s_defsearch when the type is first used, so later changes to those
        /// cStartData settings do not rebuild them. Both are templates whose tokens, such as
        /// replacetexttype, replacetext1 and replacetextnavn1 to replacetextnavnA, must be replaced
        /// before running. With UseImagesInList true, s_defsearch selects an image per row instead
        /// of a folder icon name. Its behandltid counts whole days with floor, from dato (or
        /// opprettet_dato when dato is null) to statusdato for status 'A' or 'L', otherwise to
        /// sysdate; 3.7 days gives 3.
        /// </summary>
        static cDefect()
        {
            // Any UseCodeAndName value other than "1", including an empty one, selects the
            // subselect form.
            showutsname = cStartData.UseCodeAndName != "1";
 
            // Select to define the fields used for defect History
            s_defhist = "select case when r.status = 'L' then 'DefectClosedSmall' else 'DefectSmall' end foldericon, 'replacetexttype' isykategori, r.objectid isykode, r.navn isynavn, dato, (select beskrivelse_lang from jtfeilstatusnavn where kode = r.status) as dsp_status, 'L' dsp_systemstatus, null dsp_prioritet, " +

            (showutsname ?
            "case when r.pro_code = null then null else (select name from pro where pro_code = r.pro_code) end as pro_code, " +
            "case when r.probld_code = null then null else (select name from probld where probld_code = r.probld_code) end as probld_code, " +
            "case when r.probldfloor_code = null then null else (select description from probldfloor where probld_code = r.probld_code and probldfloor_code = r.probldfloor_code) end as probldfloor_code, " +
            "case when r.probldrom_code = null then null else (select description from probldrom where probld_code = r.probld_code and probldrom_code = r.probldrom_code) end as probldrom_code, " +
            "case when r.probldflat_code = null then null else (select name from probldflat where probld_code = r.probld_code and probldflat_code = r.probldflat_code) end as probldflat_code, " +
            "case when r.probldzone_code = null then null else (select description from probldzone where probld_code = r.probld_code and probldzone_code = r.probldzone_code) end as probldzone_code, " +
            "case when r.proground_code = null then null else (select name from proground where proground_code = r.proground_code) end as proground_code, " +
            "case when r.proland_code = null then null else (select description from proland where proland_code = r.proland_code) end as proland_code, " +
            "case when r.objid = null then null else (select replacetextnavn1 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 1 and h.k1 = uts.k1 and uts.objid = r.objid) end as k1, " +
            "case when r.objid = null then null else (select replacetextnavn2 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 2 and h.k1 = uts.k1 and h.k2 = uts.k2 and uts.objid = r.objid) end as k2, " +
            "case when r.objid = null then null else (select replacetextnavn3 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 3 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and uts.objid = r.objid) end as k3, " +
            "case when r.objid = null then null else (select replacetextnavn4 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 4 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and uts.objid = r.objid) end as k4, " +
            "case when r.objid = null then null else (select replacetextnavn5 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 5 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and uts.objid = r.objid) end as k5, " +
            "case when r.objid = null then null else (select replacetextnavn6 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 6 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and uts.objid = r.objid) end as k6, " +
            "case when r.objid = null then null else (select replacetextnavn7 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 7 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and uts.objid = r.objid) end as k7, " +
            "case when r.objid = null then null else (select replacetextnavn8 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 8 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and uts.objid = r.objid) end as k8, " +
            "case when r.objid = null then null else (select replacetextnavn9 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 9 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and uts.objid = r.objid) end as k9, " +
            "case when r.objid = null then null else (select replacetextnavnA from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 10 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and h.k10 = uts.k10 and uts.objid = r.objid) end as k10, "
	        :
             "u.pro_code, u.probld_code, u.probldfloor_code, u.probldrom_code, u.probldflat_code, u.probldzone_code, u.proground_code, u.proland_code,"
            + "u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, "
            + "u.navn utstyrnavn, "
           )

            
            + "null jobbspes_k, r.navn, null jobbordre, null dsp_styringstype, null dsp_arsak_k, null dsp_jobbkat_k, null ansvarlig, null dsp_utf_avd, null ansv_utf, null utfor_id, null altjobb_k, null dsp_personell_est, null dsp_personell, null dsp_omstendig_k1, null dsp_prosjekt_k, null kvittert_tekst, " +
            "r.komp_fabrikat, r.komp_type_bet, r.komp_serienr, r.prodbefore, r.prodafter, "+ 

            "replacetext1 from t119feil r " + (showutsname ? "" : " inner join utstyr u on r.objid = u.objid ") +  "where r.type = 'replacetexttype' and r.status = 'L' "
            
            ;


            // Select to define the fields used for defect Search
            s_defsearch = "select " + (cStartData.UseImagesInList == false ?
                "case when r.status = 'L' and type='A' then 'AvvikClosedSmall' when r.status = 'L' and type='F' then 'DefectClosedSmall' when r.status = 'A' and type='A' then 'AvvikRejectedSmall' when type='A' then 'AvvikSmall' else 'DefectSmall' end foldericon, "
                : "case when exists (select 1 from objekt_rel j inner join t110dok_dokument d on j.objectid2 = d.objectid where d.image_id > 0 and d.reg_som = 'BILDE' and reltype = 'DEF_IMAGE' and j.objectid1 = r.objectid) then " +
               "(select data from image_thb where image = (select min(d.image_id) from objekt_rel j inner join t110dok_dokument d on j.objectid2 = d.objectid where d.image_id is not null and j.reltype = 'DEF_IMAGE' and j.objectid1 = r.objectid)) when exists (select 1 from objekt_rel j inner join t110dok_dokument d on j.objectid2 = d.objectid where d.image_id = 0 and d.reg_som = 'BILDESERIE' and reltype = 'DEF_IMAGE' and j.objectid1 = r.objectid) then " +
               "(select data_thb from def_images where im_id = 3) else (select data_thb from def_images where im_id = 2) end feilbilde_image, ")
            + "'replacetexttype' isykategori, r.objectid isykode, r.navn isynavn, r.dato, (select beskrivelse_lang from jtfeilstatusnavn where kode = r.status) as status_dsp, (select ledetekst_lang from jtprioritet where kategori = 'replacetexttype' and kode = r.prioritet) as prioritet, "
            + "r.navn, "

        + (showutsname ?
            "case when r.pro_code = null then null else (select name from pro where pro_code = r.pro_code) end as pro_code, " +
            "case when r.probld_code = null then null else (select name from probld where probld_code = r.probld_code) end as probld_code, " +
            "case when r.probldfloor_code = null then null else (select description from probldfloor where probld_code = r.probld_code and probldfloor_code = r.probldfloor_code) end as probldfloor_code, " +
            "case when r.probldrom_code = null then null else (select description from probldrom where probld_code = r.probld_code and probldrom_code = r.probldrom_code) end as probldrom_code, " +
            "case when r.probldflat_code = null then null else (select name from probldflat where probld_code = r.probld_code and probldflat_code = r.probldflat_code) end as probldflat_code, " +
            "case when r.probldzone_code = null then null else (select description from probldzone where probld_code = r.probld_code and probldzone_code = r.probldzone_code) end as probldzone_code, " +
            "case when r.proground_code = null then null else (select name from proground where proground_code = r.proground_code) end as proground_code, " +
            "case when r.proland_code = null then null else (select description from proland where proland_code = r.proland_code) end as proland_code, " +
            "case when r.objid = null then null else (select replacetextnavn1 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 1 and h.k1 = uts.k1 and uts.objid = r.objid) end as k1, " +
            "case when r.objid = null then null else (select replacetextnavn2 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 2 and h.k1 = uts.k1 and h.k2 = uts.k2 and uts.objid = r.objid) end as k2, " +
            "case when r.objid = null then null else (select replacetextnavn3 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 3 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and uts.objid = r.objid) end as k3, " +
            "case when r.objid = null then null else (select replacetextnavn4 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 4 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and uts.objid = r.objid) end as k4, " +
            "case when r.objid = null then null else (select replacetextnavn5 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 5 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and uts.objid = r.objid) end as k5, " +
            "case when r.objid = null then null else (select replacetextnavn6 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 6 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and uts.objid = r.objid) end as k6, " +
            "case when r.objid = null then null else (select replacetextnavn7 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 7 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and uts.objid = r.objid) end as k7, " +
            "case when r.objid = null then null else (select replacetextnavn8 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 8 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and uts.objid = r.objid) end as k8, " +
            "case when r.objid = null then null else (select replacetextnavn9 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 9 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and uts.objid = r.objid) end as k9, " +
            "case when r.objid = null then null else (select replacetextnavnA from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 10 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and h.k10 = uts.k10 and uts.objid = r.objid) end as k10, "
	    :
             "u.pro_code, u.probld_code, u.probldfloor_code, u.probldrom_code, u.probldflat_code, u.probldzone_code, u.proground_code, u.proland_code,"
            + "u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, "
            + "u.navn utstyrnavn, "
           )
  

              + "r.sign, r.nedetid, (select beskrivelse_lang from tidsenheter where kode = r.ned_enh) as ned_enh, case when r.status = 'A' or r.status = 'L' then nvl(floor(r.statusdato - r.dato), floor(r.statusdato - r.opprettet_dato)) else nvl(floor(sysdate - r.dato),floor(sysdate - r.opprettet_dato)) end behandltid, r.ansvarlig, (select beskrivelse_lang from t23jobb_kategori where jobbkat_k = r.avd) as avdeling, (select beskrivelse_lang from arbeidsgruppe where kode = r.arbeidsgruppe) as arbgruppe, (select beskrivelse_lang from t116feilmode where kode = r.feilmodus) as feilmodus, (select beskrivelse_lang from t117feilaarsak where kode = r.feilaarsak) as feilaarsak, (select beskrivelse_lang from t118feildeteksjon where kode = r.deteksjon) as feildeteksjon, " 
              + "(select beskrivelse_lang from t187feilutrykning where kode = r.utrykning) as utrykning, " + "r.statusdato, r.opprettet_dato, "
              + "r.komp_fabrikat, r.komp_type_bet, r.komp_serienr, r.prodbefore, r.prodafter, " 
              + "replacetext1 from t119feil r " + (showutsname ? "" : " inner join utstyr u on r.objid = u.objid ") + "where r.type = 'replacetexttype' "
              ;

        }

	}
}
