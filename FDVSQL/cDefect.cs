/*
 * Loads, creates, changes and saves one defect or non-conformity row of t119feil, along with its
 * job relations, downtime rows and object relations, all held in the DataSet ds_object. A
 * constructor builds the tables through CreateDataSet. With an objectid it then fills them through
 * GetData; otherwise NewObject adds a fresh row. Callers change the row, add jobs through the
 * AddJob overloads or add relations, and then call Save. Save creates pending jobs and defects,
 * recalculates the status in SetStatus, and then runs update, insert and delete steps, building
 * each SQL command just before it is used. The fields s_type and s_fromcaseid carry state from
 * loading or creation into Save, and static members handle searches, equipment moves and
 * whole-defect deletion.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

using JobPlanGeneration.Controller;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;
using FDVSQL.BIM;


namespace FDVSQL
{
	/// <summary>
	/// Class for defect object manipulation
	/// </summary>
	public class cDefect : cObject
	{
		/// <summary>
		/// Row for a new defect
		/// </summary>
		private DataRow defectrow;

		/// <summary>
		/// Defect table in the object dataset
		/// </summary>
		private DataTable defecttable;

		/// <summary>
		/// Objectid of the last saved job
		/// </summary>
		private string s_jobid;

		/// <summary>
		/// User has confirmed that the corrected flag is reset
		/// </summary>
		private bool b_defcorrupdated;

		/// <summary>
		/// Job for corrected defect should be signed directly
		/// </summary>
		private bool b_signcorrjob;

		/// <summary>
		/// Status before recalculation
		/// </summary>
		private string s_oldstatus;

		/// <summary>
		/// Status after recalculation
		/// </summary>
		private string s_newstatus;

		/// <summary>
		/// Sql for select of closed defects in history lists
		/// </summary>
		public const string s_defhist = "select 'DefectSmall' foldericon, 'replacetexttype' isykategori, r.objectid isykode, r.navn isynavn, dato, (select beskrivelse_lang from jtfeilstatusnavn where kode = r.status) as dsp_status, 'L' dsp_systemstatus, null dsp_prioritet, " + 
			"case when r.objid = null then null else (select min(replacetextnavn1) from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 1 and h.k1 = uts.k1 and uts.objid = r.objid) " + 
			"end as k1, " + 
			"case when r.objid = null then null else (select min(replacetextnavn2) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 2 and h.k1 = uts.k1 and h.k2 = uts.k2 and uts.objid = r.objid) " + 
			"end as k2, " + 
			"case when r.objid = null then null else (select min(replacetextnavn3) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 3 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and uts.objid = r.objid) " + 
			"end as k3, " + 
			"case when r.objid = null then null else (select min(replacetextnavn4) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 4 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and uts.objid = r.objid) " + 
			"end as k4, " + 
			"case when r.objid = null then null else (select min(replacetextnavn5) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 5 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and uts.objid = r.objid) " + 
			"end as k5, " + 
			"case when r.objid = null then null else (select min(replacetextnavn6) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 6 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and uts.objid = r.objid) " + 
			"end as k6, " + 
			"case when r.objid = null then null else (select min(replacetextnavn7) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 7 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and uts.objid = r.objid) " + 
			"end as k7, " + 
			"case when r.objid = null then null else (select min(replacetextnavn8) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 8 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and uts.objid = r.objid) " + 
			"end as k8, " + 
			"case when r.objid = null then null else (select min(replacetextnavn9) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 9 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and uts.objid = r.objid) " + 
			"end as k9, " + 
			"case when r.objid = null then null else (select min(replacetextnavnA) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 10 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and h.k10 = uts.k10 and uts.objid = r.objid) " + 
			"end as k10, null jobbspes_k, r.navn, null jobbordre, null dsp_styringstype, null dsp_arsak_k, null dsp_jobbkat_k, null ansvarlig, null dsp_utf_avd, null ansv_utf, null utfor_id, null altjobb_k, null dsp_personell_est, null dsp_personell, null dsp_omstendig_k1, null dsp_prosjekt_k, null kvittert_tekst, " + 
			"r.komp_fabrikat, r.komp_type_bet, r.komp_serienr, replacetext1 from t119feil r where r.type = 'replacetexttype' and r.status = 'L' ";

		/// <summary>
		/// Collection of columns in defect table
		/// </summary>
		public static string DefectFields
		{
			get
			{
				// The list comes from the static field s_defectfieldlist, which ends with the
				// configured timestamp column name from cStartData. It has the same columns in the
				// same order as DefectDataSet and the insert and update commands. GetData and
				// ChangeEquipmentCode build their SQL from it, so a column added to the table has
				// to be added in all of these places together.
				return s_defectfieldlist;
			}
		}

        public static string DefectSelect
        {
            get
            {
                // The select has no where clause and returns every row. A caller that wants one
                // defect has to append its own filter, as GetData does with "where objectid = ".
                return "select " + DefectFields + " from t119feil";
            }
        }

		/// <summary>
		/// Defect job objectid, set after job have been saved
		/// </summary>
		public string JobID
		{
			get
			{
				// s_jobid is set by AddJob right after a new job has been saved, so it holds the
				// objectid of the last job created through this instance. It stays null until
				// then. A call that only relates an existing job (node event RelateJobToDefect)
				// does not change it.
				return s_jobid;
			}
			set
			{
				s_jobid = value;
			}
		}

		/// <summary>
		/// What type of object is this, defect or non-conformity
		/// </summary>
		public string DefType
		{
			// DefType reads and writes s_type, which defaults to "F". The value "A" switches
			// SetStatus to the "§?" job kind, makes CheckAddJob create an NCCA job instead of
			// DefectJob, enables CheckAddDefect and makes Save assign avviknr on insert.
			get{return s_type;}
			set{s_type = value;}
		}

		/// <summary>
		/// Job for corrected non-conformity or defect, should be signed directly
		/// </summary>
		public bool SignCorrJob
		{
			get{return b_signcorrjob;}
			// When this is true, every job that AddJob creates without a node is executed through
			// ExecuteJob and gets its start date and kvittert_tekst, even when the caller passed
			// b_executejob as false.
			set{b_signcorrjob = value;}
		}

		/// <summary>
		/// Create a delete command when there is no corresponding procedure defined
		/// </summary>
		private void SetDefect_DeleteCommand()
		{
			try
			{
				// The delete matches on objectid only. Any exception while building the command is
				// swallowed, so a problem shows only later, when DeleteFromTable runs in Save.
				string sqlstr = "Delete from t119feil where objectid = ?";
				
				activeconn.NewDeleteCommand(sqlstr);
				// The statement uses a positional ? placeholder, so the value is bound by the
				// order in which parameters are added, not by their names.
				activeconn.NewParameter("Delete","objectid","int",0);
			}
			catch(Exception){}
		}

		/// <summary>
		/// Create a insert command when there is no corresponding procedure defined
		/// </summary>
		private void SetDefect_InsertCommand()
		{
			try
			{
				// The 59 columns here are in the same order as the NewParameter calls below.
				// Because the ? placeholders are positional, moving one column without moving its
				// parameter would put values into the wrong columns. The timestamp column name
				// comes from configuration, so it is joined in as text rather than written as a
				// literal.
				string sqlstr = "insert into t119feil (objid, objectid, lopenr, dato, sign, navn, feilmodus, feilaarsak, deteksjon, utrykning, feiltekst, tid, tidspunkt, status, ansvarlig, avd, arbeidsgruppe, rettet, feiljobb, nedetid, ned_enh, korrtilt, type, statusdato, lukket, avvist_av, avvist, avvikstype, konsekvens, komraade, prosedyre, avviksoppr, rel_uts_avvik, rel_avvik_feil, avvik_feil, avvik_feiljobb, palref, komp_fabrikat, komp_type_bet, komp_serienr, komp_navn, prioritet, egenskap1, egenskap2, egenskap3, egenskap4, parent_code, extequippath, bim_id, avviknr, lev_k, endret_av, endret_dato, opprettet_av, opprettet_dato, mobile_id, latitude, longitude, " + cStartData.timestampfieldname + ") " + 
					"values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";


				// The parameters added below refer to the "Insert" command, so this call has to
				// come before them.
				activeconn.NewInsertCommand(sqlstr);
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
				activeconn.NewParameter("Insert","nedetid","double",0);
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
				activeconn.NewParameter("Insert","komp_fabrikat","varchar2",255);
				activeconn.NewParameter("Insert","komp_type_bet","varchar2",255);
				activeconn.NewParameter("Insert","komp_serienr","varchar2",255);
				activeconn.NewParameter("Insert","komp_navn","varchar2",255);
				activeconn.NewParameter("Insert","prioritet","varchar2",2);
				activeconn.NewParameter("Insert","egenskap1","varchar2",255);
				activeconn.NewParameter("Insert","egenskap2","varchar2",255);
				activeconn.NewParameter("Insert","egenskap3","varchar2",255);
				activeconn.NewParameter("Insert","egenskap4","varchar2",255);
				activeconn.NewParameter("Insert","parent_code","varchar2",4000);
				activeconn.NewParameter("Insert","extequippath","varchar2",2000);
				activeconn.NewParameter("Insert","bim_id","varchar2",60);
				activeconn.NewParameter("Insert","avviknr","varchar2",30);
				activeconn.NewParameter("Insert","lev_k","varchar2",10);
				activeconn.NewParameter("Insert","endret_av","varchar2",10);
				activeconn.NewParameter("Insert","endret_dato","date",0);
				activeconn.NewParameter("Insert","opprettet_av","varchar2",10);
				activeconn.NewParameter("Insert","opprettet_dato","date",0);
				activeconn.NewParameter("Insert","mobile_id","varchar2",60);
				activeconn.NewParameter("Insert","latitude","double",0);
				activeconn.NewParameter("Insert","longitude","double",0);
				// The timestamp parameter is last, matching its last position in the column list.
				// Its value is the ticks string that Save writes into each row before
				// InsertIntoTable when b_updtimestamp is true.
				activeconn.NewParameter("Insert", cStartData.timestampfieldname, "varchar2", 30);	

			}
			catch(Exception){}
		}

		/// <summary>
		/// Create a update command when there is no corresponding procedure defined
		/// </summary>
		private void SetDefect_UpdateCommand()
		{
			try
			{
				// Every column is set, objectid included. The where clause needs both the stored
				// objectid and the stored timestamp to match. If another save has changed the
				// timestamp since this row was read, the statement matches no row.
				string sqlstr = "Update t119feil set objid = ?, objectid = ?, lopenr = ?, dato = ?, sign = ?, navn = ?, feilmodus = ?, feilaarsak = ?, deteksjon = ?, utrykning = ?, feiltekst = ?, tid = ?, tidspunkt = ?, status = ?, ansvarlig = ?, avd = ?, arbeidsgruppe = ?, rettet = ?, feiljobb = ?, nedetid = ?, ned_enh = ?, korrtilt = ?, type = ?, statusdato = ?, lukket = ?, avvist_av = ?, avvist = ?, avvikstype = ?, konsekvens = ?, komraade = ?, prosedyre = ?, avviksoppr = ?, rel_uts_avvik = ?, rel_avvik_feil = ?, avvik_feil = ?, avvik_feiljobb = ?, palref = ?, komp_fabrikat = ?, komp_type_bet = ?, komp_serienr = ?, komp_navn = ?, prioritet = ?, egenskap1 = ?, egenskap2 = ?, egenskap3 = ?, egenskap4 = ?, parent_code = ?, extequippath = ?, bim_id = ?, avviknr = ?, lev_k = ?, endret_av = ?, endret_dato = ?, opprettet_av = ?, opprettet_dato = ?, mobile_id = ?, latitude = ?, longitude = ?, " + cStartData.timestampfieldname + " = ? where objectid = ? and " + cStartData.timestampfieldname + " = ?";
				
				// The parameters below are added in the order of the placeholders: first the 59
				// set values, then the two where values.
				activeconn.NewUpdateCommand(sqlstr);

				activeconn.NewParameter("Update","objid","int",0);
				// objectid is added here through NewParameterNew for the set list, and again at
				// the end through NewParameterOld for the where clause. The two calls fill two
				// different placeholders.
				activeconn.NewParameterNew("Update","objectid","int",0);
				activeconn.NewParameter("Update","lopenr","int",0);
				activeconn.NewParameter("Update","dato","date",0);
				activeconn.NewParameter("Update","sign","varchar2",255);
				activeconn.NewParameter("Update","navn","varchar2",255);
				activeconn.NewParameter("Update","feilmodus","varchar2",10);
				activeconn.NewParameter("Update","feilaarsak","varchar2",10);
				activeconn.NewParameter("Update","deteksjon","varchar2",10);
				activeconn.NewParameter("Update","utrykning","varchar2",10);
				activeconn.NewParameter("Update","feiltekst","varchar2",1900);
				activeconn.NewParameter("Update","tid","varchar2",10);
				activeconn.NewParameter("Update","tidspunkt","date",0);
				activeconn.NewParameter("Update","status","varchar2",30);
				activeconn.NewParameter("Update","ansvarlig","varchar2",255);
				activeconn.NewParameter("Update","avd","varchar2",10);
				activeconn.NewParameter("Update","arbeidsgruppe","varchar2",10);
				activeconn.NewParameter("Update","rettet","varchar2",1);
				activeconn.NewParameter("Update","feiljobb","varchar2",1);
				activeconn.NewParameter("Update","nedetid","double",0);
				activeconn.NewParameter("Update","ned_enh","varchar2",2);
				activeconn.NewParameter("Update","korrtilt","varchar2",1);
				activeconn.NewParameter("Update","type","varchar2",1);
				activeconn.NewParameter("Update","statusdato","date",0);
				activeconn.NewParameter("Update","lukket","varchar2",1);
				activeconn.NewParameter("Update","avvist_av","varchar2",255);
				activeconn.NewParameter("Update","avvist","varchar2",1);
				activeconn.NewParameter("Update","avvikstype","varchar2",10);
				activeconn.NewParameter("Update","konsekvens","varchar2",10);
				activeconn.NewParameter("Update","komraade","varchar2",10);
				activeconn.NewParameter("Update","prosedyre","varchar2",10);
				activeconn.NewParameter("Update","avviksoppr","varchar2",10);
				activeconn.NewParameter("Update","rel_uts_avvik","int",0);
				activeconn.NewParameter("Update","rel_avvik_feil","int",0);
				activeconn.NewParameter("Update","avvik_feil","varchar2",1);
				activeconn.NewParameter("Update","avvik_feiljobb","varchar2",1);
				activeconn.NewParameter("Update","palref","varchar2",255);
				activeconn.NewParameter("Update","komp_fabrikat","varchar2",255);
				activeconn.NewParameter("Update","komp_type_bet","varchar2",255);
				activeconn.NewParameter("Update","komp_serienr","varchar2",255);
				activeconn.NewParameter("Update","komp_navn","varchar2",255);
				activeconn.NewParameter("Update","prioritet","varchar2",2);
				activeconn.NewParameter("Update","egenskap1","varchar2",255);
				activeconn.NewParameter("Update","egenskap2","varchar2",255);
				activeconn.NewParameter("Update","egenskap3","varchar2",255);
				activeconn.NewParameter("Update","egenskap4","varchar2",255);
				activeconn.NewParameter("Update","parent_code","varchar2",4000);
				activeconn.NewParameter("Update","extequippath","varchar2",2000);
				activeconn.NewParameter("Update","bim_id","varchar2",60);
				activeconn.NewParameter("Update","avviknr","varchar2",30);
				activeconn.NewParameter("Update","lev_k","varchar2",10);
				activeconn.NewParameter("Update","endret_av","varchar2",10);
				activeconn.NewParameter("Update","endret_dato","date",0);
				activeconn.NewParameter("Update","opprettet_av","varchar2",10);
				activeconn.NewParameter("Update","opprettet_dato","date",0);
				activeconn.NewParameter("Update","mobile_id","varchar2",60);
				activeconn.NewParameter("Update","latitude","double",0);
				activeconn.NewParameter("Update","longitude","double",0);
				// The new timestamp fills the set list. Save writes a fresh ticks value into
				// modified rows before UpdateTable when b_updtimestamp is true, so this value
				// differs from the one matched in the where clause.
				activeconn.NewParameterNew("Update", cStartData.timestampfieldname, "varchar2", 30);	
				// These two parameters fill the where clause in the order "objectid = ? and
				// timestamp = ?". Swapping them would compare each value against the wrong column.
				activeconn.NewParameterOld("Update","objectid","int",0);
				activeconn.NewParameterOld("Update", cStartData.timestampfieldname, "varchar2", 30);	
			}
			catch(Exception){}
		}


		/// <summary>
		/// Create a dataset for defect object
		/// </summary>
		/// <returns>Defect dataset</returns>
		public DataSet DefectDataSet()
		{
			DataSet Result;

			try
			{
				// The DataSet is built in memory with no database call. Its single table mirrors
				// the t119feil column list: Int32 for ids, DateTime for dates, Double for nedetid,
				// latitude and longitude, and String for everything else.
				Result = new DataSet();

				// Every other method looks this table up by the name "t119feil". CreateDataSet
				// also relies on it being the first table, at index 0.
				DataTable t119table = new DataTable("t119feil");
				t119table.Columns.Add(new DataColumn("objid",System.Type.GetType("System.Int32")));
				t119table.Columns.Add(new DataColumn("objectid",System.Type.GetType("System.Int32")));
				t119table.Columns.Add(new DataColumn("lopenr",System.Type.GetType("System.Int32")));
				t119table.Columns.Add(new DataColumn("dato",System.Type.GetType("System.DateTime")));
				t119table.Columns.Add(new DataColumn("sign",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("navn",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("feilmodus",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("feilaarsak",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("deteksjon",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("utrykning",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("feiltekst",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("tid",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("tidspunkt",System.Type.GetType("System.DateTime")));
				t119table.Columns.Add(new DataColumn("status",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("ansvarlig",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("avd",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("arbeidsgruppe",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("rettet",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("feiljobb",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("nedetid",System.Type.GetType("System.Double")));
				t119table.Columns.Add(new DataColumn("ned_enh",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("korrtilt",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("type",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("statusdato",System.Type.GetType("System.DateTime")));
				t119table.Columns.Add(new DataColumn("lukket",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("avvist_av",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("avvist",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("avvikstype",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("konsekvens",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("komraade",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("prosedyre",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("avviksoppr",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("rel_uts_avvik",System.Type.GetType("System.Int32")));
				t119table.Columns.Add(new DataColumn("rel_avvik_feil",System.Type.GetType("System.Int32")));
				t119table.Columns.Add(new DataColumn("avvik_feil",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("avvik_feiljobb",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("palref",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("komp_fabrikat",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("komp_type_bet",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("komp_serienr",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("komp_navn",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("prioritet",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("egenskap1",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("egenskap2",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("egenskap3",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("egenskap4",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("parent_code",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("extequippath",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("bim_id",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("avviknr",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("lev_k",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("endret_av",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("endret_dato",System.Type.GetType("System.DateTime")));
				t119table.Columns.Add(new DataColumn("opprettet_av",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("opprettet_dato",System.Type.GetType("System.DateTime")));
				t119table.Columns.Add(new DataColumn("mobile_id",System.Type.GetType("System.String")));
				t119table.Columns.Add(new DataColumn("latitude",System.Type.GetType("System.Double")));
				t119table.Columns.Add(new DataColumn("longitude",System.Type.GetType("System.Double")));
				// The timestamp column is a string, which matches the varchar2 parameter and the
				// ticks text Save writes into it.
				t119table.Columns.Add(new DataColumn(cStartData.timestampfieldname,System.Type.GetType("System.String")));	
				Result.Tables.Add(t119table);
			}
			catch(Exception)
			{
				// On any exception the method returns null. CreateDataSet then fails on Tables[0]
				// and sets ds_object to null as well.
				Result = null;
			}

			return Result;
		}


		///<summary>
		/// Creates the neccessary dataset
		/// <list type="number">
		///		<listheader>
		///			<term>Table name</term>
		///			<description>Description</description>
		///		</listheader>
		///		<item>
		///			<term>t119feil</term>
		///			<description>Defect object data</description>
		///		</item>
		///		<item>
		///			<term>t121feiljob</term>
		///			<description>Related jobs</description>
		///		</item>
		///		<item>
		///			<term>t237nedetid_aggregat</term>
		///			<description>Downtime data if used</description>
		///		</item>
		///		<item>
		///			<term>objekt_rel_i</term>
		///			<description>Image relation</description>
		///		</item>
		///		<item>
		///			<term>objekt_rel_d</term>
		///			<description>Document relation</description>
		///		</item>
		///		<item>
		///			<term>objekt_rel_t</term>
		///			<description>Conditional parameters relation</description>
		///		</item>
		///</list>
		/// </summary>
		protected override void CreateDataSet()
		{

			try
			{
				// The defect table has to exist before the related tables are added. defecttable
				// keeps a direct reference to it, and NewObject uses that reference to create
				// rows.
				ds_object = DefectDataSet();
				defecttable = ds_object.Tables[0];
				// oRelTables is bound to the same connection and is used later by AddJobRel,
				// DeleteJob, GetData and Save. Every constructor therefore runs CreateDataSet
				// before any of those methods can be called.
				oRelTables = new cRelTables(activeconn);
				// The job relation, downtime and three object relation tables are added under the
				// names the rest of the class uses. objekt_rel_i, objekt_rel_d and objekt_rel_t
				// are built by the same method and differ only in name; GetData fills them by
				// reltype DEF_IMAGE, DEF_DOC and DEF_COND.
				oRelTables.t121feiljob_DataSet(ref ds_object,"t121feiljob");
				oRelTables.t237nedetid_aggregat_DataSet(ref ds_object, "t237nedetid_aggregat");
				oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_i");
				oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_d");
				oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_t");
			}
			catch(Exception)
			{
				// On failure ds_object becomes null, and any later method that touches it raises
				// an exception.
				ds_object = null;
			}
		}


		/// <summary>
		/// A new object is initiated with default values. Data are used from the node that has initiated
		/// the event, if any.
		/// </summary>
		/// <param name="sParent">Job from where the object is created, objectcode</param>
		/// <param name="scat">Object category code</param>
		/// <param name="call_node">Active node, if any</param>
		public override void NewObject(string sParent, string scat, cNodeType call_node)
		{
			try
			{
				// The new row is prefilled and completed before it is added to the table, so it
				// enters the DataSet in the Added state that Save's insert branch looks for.
				defectrow = defecttable.NewRow();
				// SetInitData copies fields from a source defect or an incoming message when the
				// node is of that kind. In every path shown it returns true, so the checks below
				// decide whether sParent becomes objid.
				bool valid_parent = SetInitData(call_node, defectrow);
				string useractivenode = null;
				if (call_node != null)
				{
					// A node of category "UTEANL" never lets sParent be used as objid, whatever
					// sParent holds.
					if (call_node.ObjectCategory == "UTEANL")
					{
						valid_parent = false;
					}
						
					useractivenode = call_node.ObjectCategory;
				}
				// sParent must be non-null here. A value that is not an integer, is empty or is
				// "0" is rejected as parent. For example, sParent "0" leaves objid as SetInitData
				// or the parent-category branches set it.
				if (!cFunctions.IsIntegerNumber(sParent))
				{
					valid_parent = false;
				}
				if (sParent.Length == 0 || sParent == "0")
				{
					valid_parent = false;
				}

				// Every new row starts with status "R". s_type mirrors scat because Save writes
				// s_type back into the type column on insert.
				defectrow["type"] = scat;
				defectrow["status"] = "R";
				s_type = scat;

				DataRow rw_object = null;

                // GetObjectData returns the category of the object behind sParent and fills
                // rw_object with its row, which the branches below read.
                string s_parentcategory = cObject.GetObjectData(activeconn, sParent, ref rw_object, true, null, useractivenode);
            
                // Only a parent of category "utstyr", compared exactly, can stay valid. Taken with
                // the checks above, objid becomes sParent only when sParent is a non-zero integer,
                // the node is not UTEANL and the parent is equipment.
                if (s_parentcategory != "utstyr")
                {
                    valid_parent = false;
                }

                // This comparison ignores case, unlike the "utstyr" test above. A "proland" parent
                // gives objid from the parent's objectid and a name of "Feil for " plus its
                // description. Any other category starting with "pro" gives objid from the
                // parent's own objid. Both branches need rw_object to be present.
                if (s_parentcategory.ToLower() == "proland" && rw_object != null)
                {
                    defectrow["objid"] = rw_object["objectid"];
                    defectrow["navn"] = "Feil for " + rw_object["description"].ToString();
                }
                else if (s_parentcategory.ToLower().StartsWith("pro") && rw_object != null)
                {
                    defectrow["objid"] = rw_object["objid"];
                }

				// The code table is created on first use, because SetBIMRelation receives it by
				// ref together with the row and fills both from the BIM node.
				if (call_node != null && call_node.ObjectCategory.StartsWith("BIM"))
				{
					if (ht_parentcodes == null)
					{
						ht_parentcodes = new ParentCodes();
					}
					BIMHelpClass.SetBIMRelation(call_node, ref defectrow, ref ht_parentcodes); 

				}

				// This runs last, so a valid parent overrides any objid already set by
				// SetInitData, the "pro" branches or the BIM relation.
				if (valid_parent)
				{
					defectrow["objid"] = sParent;
				}

				// sobjcategory follows the category the caller asked for, which can differ from
				// the "F" the constructor set.
				ds_object.Tables["t119feil"].Rows.Add(defectrow);
				sobjcategory = scat;

			}
			catch(DatabaseException dex)
			{
				// Only DatabaseException is caught and shown to the user. Any other exception goes
				// back to the caller, and the row may not have been added yet.
				cUserMessage.ShowMessage(dex.DatabaseMessage);
			}
		}


		/// <summary>
		/// Creates a nonconformity number, count existing non-conformities for that year and equipment
		/// </summary>
		/// <param name="s_utsobjid">Objectid for equipment</param>
		/// <returns>OK or error message</returns>
		private string NonConfnumber(string s_utsobjid)
		{
			string sResult = "OK";
			string s_eqid = "";
			string s_year = "";
			string s_prefix = "";
			int i_noofchars = 0;
			int i_nextvalue = 0;
			
			try
			{
				// The number takes the form k1-NNN-year, where k1 comes from the equipment row. If
				// that lookup fails, the method skips to the catch and returns with i_nextvalue
				// still 0.
				sResult = activeconn.GetText("select k1 from utstyr where objid = " + IdValue(s_utsobjid), ref s_eqid);

				if(sResult != "OK")
				{
					throw new DatabaseException(sResult);
				}

				s_year = System.DateTime.Now.Year.ToString();
				i_noofchars = 3;

				s_prefix = "";

				// Three underscores are built, one LIKE single-character wildcard per digit
				// position. The database query therefore only returns numbers with exactly three
				// characters between the two dashes.
				for(int i = 0; i < i_noofchars; i++)
				{
					s_prefix = s_prefix + "_";
				}
				
				DataSet dsDef = new DataSet();

				// Quotes in k1 are doubled before the value is placed in the literal. With k1 "P1"
				// the pattern is "P1-___-" followed by the current year.
				string sqlstr = "select avviknr from t119feil where avviknr like '" + (s_eqid ?? "").Replace("'", "''") + "-" + s_prefix + "-" + s_year + "'";

				sResult = activeconn.GetDataSet(dsDef, "t119feil", sqlstr);

				if(sResult != "OK")
				{
					throw new DatabaseException(sResult);
				}

				// Compute takes a string maximum over the fetched numbers. The "*" filter is
				// DataTable expression syntax and repeats the year restriction. Because the middle
				// part is zero-padded to three digits, the string maximum equals the numeric one:
				// "P1-010-…" sorts above "P1-009-…".
				object maxnumber = dsDef.Tables[0].Compute("max(avviknr)", "avviknr LIKE '*" + System.DateTime.Now.Year.ToString() + "'");

				// No matching row gives DBNull, whose ToString is empty, so the first
				// non-conformity of the year for that equipment gets number 1.
				if(maxnumber.ToString() == "")
				{
					i_nextvalue = 1;
				}
				else
				{
					// The digits start right after "k1-". With k1 "P1" and maximum "P1-007-…",
					// Substring(3, 3) gives "007", which is parsed as 7, so the next value is 8.
					i_nextvalue = System.Convert.ToInt32(maxnumber.ToString().Substring(s_eqid.Length + 1, i_noofchars)) + 1;
				}
			}
			catch(DatabaseException dex)
			{
				// On failure the message is kept in sResult, but the method still returns the
				// composed number string below, built from whatever s_eqid and i_nextvalue hold at
				// that point.
				sResult = dex.DatabaseMessage;
			}
			catch(Exception ex)
			{
				sResult = ex.Message;
			}
			// PadLeft only adds zeros and never cuts: 8 becomes "008", while 1000 would stay
			// "1000" and no longer fit the three-underscore search pattern.
			return s_eqid + "-" + i_nextvalue.ToString().PadLeft(i_noofchars, '0') + "-" + s_year;
		}

		/// <summary>
		/// Adds a relation to an image
		/// </summary>
		/// <param name="i_docid">Image documentid</param>
		/// <returns>OK or error message</returns>
		public string AddImageRelation(int i_docid)
		{
			string sResult = "OK";

			try
			{
				// The relation row points from this defect (objectid1) to the image document
				// (objectid2) with reltype DEF_IMAGE, the same reltype GetData filters on. The row
				// is written to the database later by Save, through Save_objekt_rel_insert for
				// objekt_rel_i.
				DataTable t = ds_object.Tables["objekt_rel_i"];
				DataRow r = t.NewRow();
				r["objectid1"] = ObjectID;
				r["objectid2"] = i_docid;
				r["reltype"] = "DEF_IMAGE";

				t.Rows.Add(r);
			}
			catch(DatabaseException dex)
			{
				sResult = dex.DatabaseMessage;
			}
			catch(Exception ex)
			{
				sResult = ex.Message;
			}
			return sResult;
		}

		/// <summary>
		/// Check if a defect is closed
		/// </summary>
		/// <param name="conn">Database connection</param>
		/// <param name="objectid">Defect to check</param>
		/// <returns></returns>
		public static bool IsDefectClosed(DatabaseHandler conn, string objectid)
		{
			string s_status = "L";
			// s_status starts as "L", so whatever GetText leaves in it decides the result. If
			// GetText does not overwrite it, the defect counts as closed. A lookup error is thrown
			// to the caller as DatabaseException.
			string sResult = conn.GetText("select status from t119feil where objectid = " + IdValue(objectid), ref s_status);

			if(sResult != "OK")
			{
				throw new DatabaseException(sResult);
			}

            return s_status == "L";
		}

		/// <summary>
		/// Checks if any activity has changed the status
		/// </summary>
		/// <returns></returns>
		public string SetStatus()
		{
			string sResult = "OK";

			try
			{
				// For each row that is not deleted, the status is worked out again from scratch.
				// The sources are the related jobs' systemstatus and jobbspes_k, then the lukket
				// and avvist columns. The row is written only when the result differs from the
				// stored status.
				if(ds_object.Tables["t119feil"].Rows.Count > 0)
				{
					for (int t1 = 0; t1 < ds_object.Tables["t119feil"].Rows.Count; t1++)
					{
						if(ds_object.Tables["t119feil"].Rows[t1].RowState != DataRowState.Deleted)
						{
							s_oldstatus = ds_object.Tables["t119feil"].Rows[t1]["status"].ToString();
							// "R" is the result when no related job sets a flag below.
							s_newstatus = "R";

							string corrjob = ds_object.Tables["t119feil"].Rows[t1]["feiljobb"].ToString();
							string corrca = ds_object.Tables["t119feil"].Rows[t1]["korrtilt"].ToString();
							string s_objectid = cFunctions.ObjectIdToString(ds_object.Tables["t119feil"].Rows[t1]["objectid"]);
							bool b_opencorrdone = false;
							bool b_clocorrdone = false;
							bool b_opencajobdone = false;
							bool b_closedcajobdone = false;
							bool b_closedcorrjobdone = false;
							bool b_closedjobdone = false;

							// For every relation row of this defect, the job's status_k,
							// systemstatus and jobbspes_k are read from t24jobb_historikk into
							// dscorrdone under one table name. The Select calls below then test
							// the six flags against that table.
							if(ds_object.Tables["t121feiljob"].Rows.Count > 0)
							{
								DataSet dscorrdone = new DataSet();
								foreach(DataRow jobrw in ds_object.Tables["t121feiljob"].Rows)
								{
									if(jobrw.RowState != DataRowState.Deleted)
									{
										if(cFunctions.ObjectIdToString(jobrw["f_objectid"]) == s_objectid)
										{
											string s_sql = "select status_k, systemstatus, jobbspes_k from t24jobb_historikk where objectid = " + cFunctions.ObjectIdToString(jobrw["j_objectid"]);
											sResult = activeconn.GetDataSet(dscorrdone, "t24jobb_historikk", s_sql);
											if(sResult != "OK")
											{
												throw new DatabaseException(sResult);
											}
										}
									}
								}
						
								if(dscorrdone.Tables["t24jobb_historikk"] != null && dscorrdone.Tables["t24jobb_historikk"].Rows.Count > 0)
								{
									// The flags split the jobs two ways: those whose jobbspes_k
									// equals the code ("§*" for defects, "§?" when s_type is "A")
									// and all others. Each group is then tested for systemstatus
									// O, P and L, which gives six flags in total.
									string defjobspes = "jobbspes_k <> '§*'";
									string ncjobspes = "jobbspes_k = '§*'";
									if(s_type == "A")
									{
										defjobspes = "jobbspes_k <> '§?'";
										ncjobspes = "jobbspes_k = '§?'";
									}
									if(dscorrdone.Tables["t24jobb_historikk"].Select(defjobspes + " and (systemstatus = 'O')").Length > 0)
									{
										b_opencajobdone = true;
									}
									if(dscorrdone.Tables["t24jobb_historikk"].Select(ncjobspes + " and (systemstatus = 'O')").Length > 0)
									{
										b_opencorrdone = true;
									}
									if(dscorrdone.Tables["t24jobb_historikk"].Select(defjobspes + " and (systemstatus = 'P')").Length > 0)
									{
										b_closedcajobdone = true;
									}
									if(dscorrdone.Tables["t24jobb_historikk"].Select(ncjobspes + " and (systemstatus = 'P')").Length > 0)
									{
										b_clocorrdone = true;
									}
									if(dscorrdone.Tables["t24jobb_historikk"].Select(defjobspes + " and (systemstatus = 'L')").Length > 0)
									{
										b_closedjobdone = true;
									}
									if(dscorrdone.Tables["t24jobb_historikk"].Select(ncjobspes + " and (systemstatus = 'L')").Length > 0)
									{
										b_closedcorrjobdone = true;
									}
								}
							}
							// Each test below overwrites the previous one, so the order sets
							// precedence: K over B over PK over PB over KR over FR over R. For
							// example, an open other-kind job together with a closed code-kind job
							// first gives FR and then K.
							if(b_opencajobdone)
							{
								s_newstatus = "FR";
							}
							if(b_opencorrdone)
							{
								s_newstatus = "KR";
							}
							if(b_closedcajobdone)
							{
								s_newstatus = "PB";
							}
							if(b_clocorrdone)
							{
								s_newstatus = "PK";
							}
							if(b_closedjobdone)
							{
								s_newstatus = "B";
							}
							if(b_closedcorrjobdone)
							{
								s_newstatus = "K";
							}
							// When the only jobs are in systemstatus L, feiljobb and korrtilt
							// decide. If neither is "J", the result is "L". feiljobb "J" needs a
							// closed other-kind job to reach "L", and otherwise gives "K".
							// korrtilt "J" needs a closed code-kind job, otherwise "B", and since
							// it is checked second it wins. With both "J" and only an other-kind
							// job closed, the result is "B".
							if(!b_opencajobdone & !b_opencorrdone & !b_closedcajobdone & !b_clocorrdone & (b_closedjobdone | b_closedcorrjobdone))
							{
								if(corrjob != "J" & corrca != "J")
								{
									s_newstatus = "L";
								}
								else
								{
									if(corrjob == "J")
									{
										if(b_closedjobdone)
										{
											s_newstatus = "L";
										}
										else
										{
											s_newstatus = "K";
										}
									}
									if(corrca == "J")
									{
										if(b_closedcorrjobdone)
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

						
							// lukket "J" forces "L" over any status derived from jobs. For an
							// existing row whose lukket changed in this session, the current user
							// goes into avvist_av, and clearing lukket clears avvist_av. Added
							// rows are skipped because they have no Original version to compare
							// against.
							if(ds_object.Tables["t119feil"].Rows[t1]["lukket"].ToString() == "J")
							{
								s_newstatus = "L";
								if(ds_object.Tables["t119feil"].Rows[t1].RowState != DataRowState.Added)
								{
									if(ds_object.Tables["t119feil"].Rows[t1]["lukket",DataRowVersion.Original].ToString() != ds_object.Tables["t119feil"].Rows[t1]["lukket",DataRowVersion.Current].ToString())
									{
										ds_object.Tables["t119feil"].Rows[t1]["avvist_av"] = cStartData.JTUser;
									}
								}
							}
							else
							{
								if(ds_object.Tables["t119feil"].Rows[t1].RowState != DataRowState.Added)
								{
									if(ds_object.Tables["t119feil"].Rows[t1]["lukket",DataRowVersion.Original].ToString() != ds_object.Tables["t119feil"].Rows[t1]["lukket",DataRowVersion.Current].ToString())
									{
										ds_object.Tables["t119feil"].Rows[t1]["avvist_av"] = "";
									}
								}
							}
							// Sets the current non-conformity to rejected
							if(ds_object.Tables["t119feil"].Rows[t1]["avvist"].ToString() == "J")
							{
								s_newstatus = "A";
								if(ds_object.Tables["t119feil"].Rows[t1].RowState != DataRowState.Added)
								{
									if(ds_object.Tables["t119feil"].Rows[t1]["avvist",DataRowVersion.Original].ToString() != ds_object.Tables["t119feil"].Rows[t1]["avvist",DataRowVersion.Current].ToString())
									{
										ds_object.Tables["t119feil"].Rows[t1]["avvist_av"] = cStartData.JTUser;
									}
								}
							}
							else
							{
								if(ds_object.Tables["t119feil"].Rows[t1].RowState != DataRowState.Added)
								{
									if(ds_object.Tables["t119feil"].Rows[t1]["avvist",DataRowVersion.Original].ToString() != ds_object.Tables["t119feil"].Rows[t1]["avvist",DataRowVersion.Current].ToString())
									{
										ds_object.Tables["t119feil"].Rows[t1]["avvist_av"] = "";
									}
								}
							}
							// Only a real change writes status and statusdato. sResult becomes
							// "Changed" and stays that way for the rest of the loop, so the caller
							// sees "Changed" if at least one row changed.
							if(s_newstatus != s_oldstatus)
							{
								ds_object.Tables["t119feil"].Rows[t1]["status"] = s_newstatus;
								ds_object.Tables["t119feil"].Rows[t1]["statusdato"] = System.DateTime.Now;
								sResult = "Changed";
                                // When the row falls back to "R" while rettet is still "J", the
                                // user is asked. A "Yes" resets rettet to "N" and sets
                                // b_defcorrupdated, which tells DefectCorrectedChanged to accept
                                // the change instead of restoring "J".
                                if (s_newstatus == "R" && s_oldstatus != "R" && ds_object.Tables["t119feil"].Rows[t1]["rettet"].ToString() == "J")
                                {
                                    string s_mess = "DEFECTRETTET";
                                    if (s_type == "A")
                                    {
                                        s_mess = "NONCONFRETTET";
                                    }

                                    if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage(s_mess), cStartData.JTAppMainName) == "Yes")
                                    {
                                        b_defcorrupdated = true;
                                        ds_object.Tables["t119feil"].Rows[t1]["rettet"] = "N";
                                    }

                                }
								// EndEdit closes any edit on the row that the assignments above
								// opened.
								ds_object.Tables["t119feil"].Rows[t1].EndEdit();
							}
						}
					}	
				}
			}
			catch(DatabaseException dex)
			{
				sResult = dex.DatabaseMessage;
			}
			catch(Exception ex)
			{
				sResult = ex.Message;
			}
			return sResult;
		}

		/// <summary>
		/// Sets the primary data to the object
		/// </summary>
		/// <param name="jtnode">Active node, if any</param>
		/// <param name="drow">Object</param>
		/// <returns></returns>
		public bool SetInitData(cNodeType jtnode, DataRow drow)
		{
			// valid_parent is never changed below, so the method returns true on every path,
			// including after a swallowed error.
			bool valid_parent = true;
			string sResult = "OK";

			try
			{
				// Defect created from defect
				if(jtnode != null && jtnode.ObjectCategory == "F")
				{
					// A defect created from a defect node copies objid and the mode, cause,
					// detection, turnout, text and name fields from the defect the node names. No
					// other columns are copied.
					string sql = "select objid, feilmodus, feilaarsak, deteksjon, utrykning, feiltekst, navn from t119feil where objectid = " + IdValue(jtnode.NodeCode);
					DataSet ds = new DataSet();

					sResult = activeconn.GetDataSet(ds, "t119feil", sql);

					if(sResult != "OK")
					{
						throw new DatabaseException(sResult);
					}
    
					// If no source row is found, drow stays unchanged.
					if(ds.Tables["t119feil"].Rows.Count > 0)
					{
						drow["objid"] = ds.Tables["t119feil"].Rows[0]["objid"];
						drow["feilmodus"] = ds.Tables["t119feil"].Rows[0]["feilmodus"];
						drow["feilaarsak"] = ds.Tables["t119feil"].Rows[0]["feilaarsak"];
						drow["deteksjon"] = ds.Tables["t119feil"].Rows[0]["deteksjon"];
						drow["utrykning"] = ds.Tables["t119feil"].Rows[0]["utrykning"];
						drow["feiltekst"] = ds.Tables["t119feil"].Rows[0]["feiltekst"];
						drow["navn"] = ds.Tables["t119feil"].Rows[0]["navn"];
					}
				}
				else if (jtnode != null && jtnode.NodeType == "MOTTAK")
				{
					// An incoming-message node fills objid, name and text from the t142mottak row.
					// It also records the message id in s_fromcaseid, which later makes Save write
					// this defect's status and objectid back to that message.
					DataTable dt = FDVLib.HelpClasses.GetDataTable("select * from t142mottak where melding_id = " + IdValue(jtnode.NodeCode));
					if(dt.Rows.Count > 0)
					{
						drow["objid"] = dt.Rows[0]["objid"];
						drow["navn"] = dt.Rows[0]["overskrift"];
						drow["feiltekst"] = dt.Rows[0]["bruker_txt"];
					}

					// s_fromcaseid is set even when no message row was found, so Save will still
					// try to update t142mottak for that id.
					s_fromcaseid = jtnode.NodeCode;
				}
			}
			catch(DatabaseException)
			{}
			catch(Exception)
			{}
	
			return valid_parent;
		}

		/// <summary>
		/// Check if defect closed status has it value changed
		/// </summary>
		/// <returns>OK or error messages</returns>
		public string DefectClosedChanged()
		{
			// Only the first row is checked, and only when it is in the Modified state; every
			// other case returns "OK". The database call has no try block here, so a failing count
			// is thrown to the caller as DatabaseException.
			if(ds_object.Tables["t119feil"].Rows.Count > 0 && ds_object.Tables["t119feil"].Rows[0].RowState == DataRowState.Modified)
			{
				string s_origvalue = ds_object.Tables["t119feil"].Rows[0]["lukket",DataRowVersion.Original].ToString();
				string s_newvalue = ds_object.Tables["t119feil"].Rows[0]["lukket",DataRowVersion.Current].ToString();
				string s_type = ds_object.Tables["t119feil"].Rows[0]["type"].ToString();
				string s_objectid = ds_object.Tables["t119feil"].Rows[0]["objectid"].ToString();
				if(s_origvalue != s_newvalue)
				{
					if(s_newvalue == "J")
					{
						if(s_type == "F")
						{
							// The count comes from the database, so job relations added in the
							// DataSet but not yet saved are not included. Closing a type "F"
							// defect that already has saved jobs returns the DEFCLOSEDCHG message.
							string s_sql = "select count(*) from t121feiljob where f_objectid = " + s_objectid;
							int i_count = 0;
							string s_res = activeconn.GetInteger(s_sql, ref i_count);

							if(s_res != "OK")
							{
								throw new DatabaseException(s_res);
							}
							else
							{
								if(i_count > 0)
								{
									return cJTApplicationText.GetUserMessage("DEFCLOSEDCHG");
								}
								else
                                {
                                    return "OK";
                                }
								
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
		/// Checks if the corrected activity had changes
		/// </summary>
		/// <returns>OK or error message</returns>
		public string DefectCorrectedChanged()
		{
			// Only the first, Modified row is checked. Moving rettet from "J" to anything else is
			// undone and reported as DEFCORRCHG, unless SetStatus already got the user's consent
			// through b_defcorrupdated. Setting rettet to "J" returns DEFCORRCHG2 for type "F" and
			// DEFCORRCHG3 otherwise. Every other case returns "OK".
			if(ds_object.Tables["t119feil"].Rows.Count > 0 && ds_object.Tables["t119feil"].Rows[0].RowState == DataRowState.Modified)
			{
				string s_origvalue = ds_object.Tables["t119feil"].Rows[0]["rettet",DataRowVersion.Original].ToString();
				string s_newvalue = ds_object.Tables["t119feil"].Rows[0]["rettet",DataRowVersion.Current].ToString();
				string s_type = ds_object.Tables["t119feil"].Rows[0]["type"].ToString();

				if(s_origvalue != s_newvalue)
				{
					if(s_origvalue == "J")
					{
						if(!b_defcorrupdated)
						{
							// The row is put back to "J" before the message is returned, so the
							// caller sees the restored value together with the warning.
							ds_object.Tables["t119feil"].Rows[0]["rettet"] = "J";

							if(s_type == "F")
							{
								return cJTApplicationText.GetUserMessage("DEFCORRCHG");
							}
							else
                            {
                                return cJTApplicationText.GetUserMessage("DEFCORRCHG");
                            }
						}
						else
                        {
                            return "OK";
                        }
					}
					else
					{
						if(s_newvalue == "J")
						{
							if(s_type == "F")
							{
								return cJTApplicationText.GetUserMessage("DEFCORRCHG2");
							}
							else
                            {
                                return cJTApplicationText.GetUserMessage("DEFCORRCHG3");
                            }
						}
						else
                        {
                            return "OK";
                        }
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
		/// Create a work order from a defect, no presetting using node is used
		/// </summary>
		/// <param name="s_event">Type of work order JobSpes 
		/// <list type="number">
		///		<item>
		///			<description>**</description>
		///		</item>
		///		<item>
		///			<description>§*</description>
		///		</item>
		///		<item>
		///			<description>??</description>
		///		</item>
		///		<item>
		///			<description>§?</description>
		///		</item>
		///</list></param>
		/// <returns>OK or error message</returns>
		public string AddJob(string s_event)
		{
			// The overloads fill in defaults step by step: no node, then row 0 and no correction,
			// then condition "0", no execution and an empty condition value.
			return this.AddJob(s_event,  null);
		}

		/// <summary>
		/// Create a work order from a defect, presetting using node is used
		/// </summary>
		/// <param name="s_event">Type of work order JobSpes 
		/// <list type="number">
		///		<item>
		///			<description>**</description>
		///		</item>
		///		<item>
		///			<description>§*</description>
		///		</item>
		///		<item>
		///			<description>??</description>
		///		</item>
		///		<item>
		///			<description>§?</description>
		///		</item>
		///</list></param>
		/// <param name="jtnode">Active node</param>
		/// <returns>OK or error message</returns>
		public string AddJob(string s_event, cNodeType jtnode)
		{
			return this.AddJob(s_event,  jtnode, 0, false);
		}
		
		/// <summary>
		/// Create a work order from a defect, if a work order orders already exist it signs the work order instead
		/// </summary>
		/// <param name="s_event">Type of work order JobSpes 
		/// <list type="number">
		///		<item>
		///			<description>**</description>
		///		</item>
		///		<item>
		///			<description>§*</description>
		///		</item>
		///		<item>
		///			<description>??</description>
		///		</item>
		///		<item>
		///			<description>§?</description>
		///		</item>
		///</list></param>
		/// <param name="jtnode">Active node</param>
		/// <param name="i_ds"> Row with the defect, always zero if it is only one defect</param>
		/// <param name="b_defcorr">True if a corrected non-conformity or defect</param>
		/// <returns>OK or error message</returns>
		public string AddJob(string s_event, cNodeType jtnode, int i_ds, bool b_defcorr)
		{
            // "0" as s_newcond means that no condition parameter is added to the new job.
            return this.AddJob(s_event, jtnode, i_ds, "0", b_defcorr, false, "");
		}
		/// <summary>
		/// Create a work order from a defect, if a work order orders already exist it signs the work order instead, adds a new type of condition parameter
		/// </summary>
		/// <param name="s_event">EventText from navigating tree</param>
		/// <param name="jtnode">Event information</param>
		/// <param name="i_ds">Row in t119feil</param>
		/// <param name="b_defcorr">Activity is a defect or non-conformity correction</param>
		/// <param name="s_newcond">Objectid for condition parameter</param>
		/// <param name="s_newcondvalue">New value for condition parameter</param>
		/// <returns>OK or error message</returns>
		public string AddJob(string s_event, cNodeType jtnode, int i_ds, string s_newcond, bool b_defcorr, bool b_executejob, string s_newcondvalue)
		{
			string sResult = "OK";

			try
			{
				if(ds_object.Tables["t119feil"].Rows.Count > 0)
				{
					// i_ds has to be a valid row index. The status is read before this call
					// changes any flags on the row.
					string s_defstatus = ds_object.Tables["t119feil"].Rows[i_ds]["status"].ToString();

					// A corrected row (rettet "J") with no dato cannot get a job. Events starting
					// with "Def" report DEFDATEMISSING, and all other events report NCDATEMISSING.
					if(ds_object.Tables["t119feil"].Rows[i_ds]["rettet"].ToString() == "J" && ds_object.Tables["t119feil"].Rows[i_ds]["dato"].ToString().Length == 0)
					{
						if(s_event.StartsWith("Def"))
						{
							throw new DatabaseException(cJTApplicationText.GetUserMessage("DEFDATEMISSING"));
						}
						else
						{
							throw new DatabaseException(cJTApplicationText.GetUserMessage("NCDATEMISSING"));
						}
					}
					// Set correction job flag and create a default objectid if not set
					string s_defobjid = cFunctions.ObjectIdToString(ds_object.Tables["t119feil"].Rows[i_ds]["objectid"]);

					// A new defect gets its objectid here, before it is saved, because the job
					// relation created below needs the defect's id. Save later keeps any objectid
					// that is not 0.
					if(s_defobjid == "0")
					{
						int i_defobjid = 0;

						sResult = activeconn.NextObjectId(ref i_defobjid);

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}
						
						ds_object.Tables["t119feil"].Rows[i_ds]["objectid"] = i_defobjid;
						s_defobjid = cFunctions.ObjectIdToString(ds_object.Tables["t119feil"].Rows[i_ds]["objectid"]);
					
					}

					// Job events set feiljobb to "J" and corrective-action events set korrtilt to
					// "J". SetStatus reads these flags when it decides whether closed jobs close
					// the defect. Other event names set neither flag.
					if(s_event == "DefectJobOrder" || s_event == "DefectJob" || s_event == "NCJob")
					{
						ds_object.Tables["t119feil"].Rows[i_ds]["feiljobb"] = "J";
					}
					else if(s_event == "DefectCAOrder" || s_event == "DefectCA" || s_event == "NCCA")
					{
						ds_object.Tables["t119feil"].Rows[i_ds]["korrtilt"] = "J";
					}

					//Not allowed to generate orders if closed
					if(s_defstatus == "L")
					{
						// Status "L" stops job creation. The status compared here is the one read
						// at the start of this call.
						throw new DatabaseException(cJTApplicationText.GetUserMessage("DEFECTCLOSED"));
					}
					// With a node, the job either exists already (a RelateJobToDefect event, where
					// the node code is the job id) or is created through cJob.CreateJob from the
					// node. A transaction is opened before the creation.
					if(jtnode != null)
					{
						string s_newjobid = "0";
						if(jtnode.NodeEvent == "RelateJobToDefect")
						{
							s_newjobid = jtnode.NodeCode;
						}
						else
						{
							DataSet jobds = null;
                            cJob ajob = new cJob(activeconn);
							activeconn.BeginTransaction();
							sResult = ajob.CreateJob(jtnode, null, ref jobds, false, "New_WorkOrderFromJobSpes");

							// The new job takes the defect's downtime and the current user's
							// person as responsible. Its plan, due and finish dates come from the
							// defect's dato, or from the current time when dato is empty.
							if(ajob.ObjectFound)
							{
								DataRow drow = ajob.DSObject.Tables["t24jobb_historikk"].Rows[0];
								drow["nedetid"] = ds_object.Tables["t119feil"].Rows[i_ds]["nedetid"];
								drow["ned_enh"] = ds_object.Tables["t119feil"].Rows[i_ds]["ned_enh"];
								drow["ansvarlig"] = cCommonSQL.GetPersonNameFromUserID(activeconn);
								drow["ansvarlig"] = cCommonSQL.GetPersonNameFromUserID(activeconn);
								
								if(ds_object.Tables["t119feil"].Rows[i_ds]["dato"].ToString().Length > 0)
								{
									drow["plan_dato"] = ds_object.Tables["t119feil"].Rows[i_ds]["dato"];
									drow["forf_dato"] = ds_object.Tables["t119feil"].Rows[i_ds]["dato"];
									drow["ferdig_dato"] = ds_object.Tables["t119feil"].Rows[i_ds]["dato"];
								}
								else
								{
									drow["plan_dato"] = System.DateTime.Now;
									drow["forf_dato"] = System.DateTime.Now;
									drow["ferdig_dato"] = System.DateTime.Now;
								}
								// For a corrected defect, the job goes straight to systemstatus
								// "P". status_k becomes "J" when the UseInProgressStatus parameter
								// is "J", and "A" otherwise.
								if(b_defcorr)
								{
									ajob.FromDefectCorrected = true;
									if(cStartData.GetJTParameter("UseInProgressStatus") == "J")
									{
										drow["status_k"] = "J";
									}
									else
									{
										drow["status_k"] = "A";
									}
									drow["systemstatus"] = "P";
									drow["systemstatusdato"] = System.DateTime.Now;
								}

								SetJobPriotity(drow, i_ds);

							}
							// The result of CreateJob is checked only after the row has been
							// preset. An error message from it is thrown as a plain Exception.
							if(sResult != "OK")
							{
								throw new Exception(sResult);
							}

							jobds = null;
							sResult = ajob.Save();
							// s_jobid is set before the save result is checked, so it can hold an
							// id even when the save failed.
							s_jobid = ajob.ObjectID;

							if(sResult != "OK")
							{
								throw new DatabaseException(sResult);
							}
							// Update new job id
							s_newjobid = ajob.ObjectID;
						}
						// A relation is added only when a job id exists and the
						// ShowFormForDefectJob parameter is not "J".
						if(s_newjobid != "0")
						{
							if(cStartData.GetJTParameter("ShowFormForDefectJob") != "J")
							{
								// Create new relation
								sResult = AddJobRel(s_defobjid, s_newjobid);

								if(sResult != "OK")
								{
									throw new DatabaseException(sResult);
								}
							}
						}
					}
					else
					{
                        cJob newjob = new cJob(activeconn);
        
                        // Without a node, the job is created under the defect's equipment (objid)
                        // as category "J" and then filled from the defect row.
                        newjob.NewObject(ds_object.Tables["t119feil"].Rows[i_ds]["objid"].ToString(), "J", null);

						DataRow drow = newjob.DSObject.Tables["t24jobb_historikk"].Rows[0];
						drow["nedetid"] = ds_object.Tables["t119feil"].Rows[i_ds]["nedetid"];
						drow["ned_enh"] = ds_object.Tables["t119feil"].Rows[i_ds]["ned_enh"];
						drow["forf_dato"] = ds_object.Tables["t119feil"].Rows[i_ds]["dato"];
						drow["ansvarlig"] = cCommonSQL.GetPersonNameFromUserID(activeconn);

						string deptname = cCommonSQL.GetDepartmentFromUserID(activeconn).ToString();

						// An empty department name leaves jobbkat_k as NewObject set it.
						if(deptname.Length > 0)
						{
							drow["jobbkat_k"] = deptname;
						}
				
						drow["ordre_id"] = cStartData.JTUser;
						drow["ordre_dato"] = System.DateTime.Now;
		
						SetJobPriotity(drow, i_ds);

						// Order events set a deadline from the defect date, status_k "C" and
						// bestilling "B". Every other event gets plan and finish dates from the
						// defect and status_k "A".
						if(s_event == "DefectJobOrder" || s_event == "DefectCAOrder")
						{
							drow["frist_ferdig_dato"] = ds_object.Tables["t119feil"].Rows[i_ds]["dato"];
							drow["status_k"] = "C";
							drow["bestilling"] = "B";
						}
						else
						{
							drow["plan_dato"] = ds_object.Tables["t119feil"].Rows[i_ds]["dato"];
							drow["ferdig_dato"] = ds_object.Tables["t119feil"].Rows[i_ds]["dato"];
							drow["status_k"] = "A";
						}
	
						drow["navn"] = ds_object.Tables["t119feil"].Rows[i_ds]["navn"].ToString();

						// The event decides jobbspes_k and kategori: DefectJobOrder and DefectJob
						// give "**"/FJ, DefectCAOrder and DefectCA give "§*"/KF, NCJob gives
						// "??"/AJ, and NCCA gives "§?"/KA. SetStatus and Save's equipment update
						// match jobs by these same jobbspes_k codes. Any other event leaves both
						// columns as NewObject set them.
						if(s_event == "DefectJobOrder" || s_event == "DefectJob")
						{
							drow["jobbspes_k"] = "**";
							drow["kategori"] = "FJ";
						}
						else if(s_event == "DefectCAOrder" || s_event == "DefectCA")
						{
							drow["jobbspes_k"] = "§*";
							drow["kategori"] = "KF";
						}
						else if(s_event == "NCJob")
						{
							drow["jobbspes_k"] = "??";
							drow["kategori"] = "AJ";
						}
						else if(s_event == "NCCA")
						{
							drow["jobbspes_k"] = "§?";
							drow["kategori"] = "KA";
						}
						// This runs after the status_k chosen by event type, so a correction job
						// always ends as "J" or "A" with systemstatus "P".
						if(b_defcorr)
						{
							newjob.FromDefectCorrected = true;
							if(cStartData.GetJTParameter("UseInProgressStatus") == "J")
							{
								drow["status_k"] = "J";
							}
							else
							{
								drow["status_k"] = "A";
							}
							drow["systemstatus"] = "P";
							drow["systemstatusdato"] = System.DateTime.Now;
						}
			
						// The condition parameter is stamped with the defect date, and tilstkontr
						// marks that the job carries one.
						if(s_newcond != "0")
						{
							newjob.AddCondParam(s_newcond, s_newcondvalue, ds_object.Tables["t119feil"].Rows[i_ds]["dato"]);
							drow["tilstkontr"] = "J";
						}

						// Execution takes its start date from the defect's date and writes "OK" as
						// kvittert_tekst before the job is saved.
						if(b_executejob || b_signcorrjob)
						{
							newjob.ExecuteJob();
							drow["pabegynt_dato"] = ds_object.Tables["t119feil"].Rows[i_ds]["dato"];
							drow["kvittert_tekst"] = "OK";
						}

						sResult = newjob.Save();
						s_jobid = newjob.ObjectID;

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}

						// The defect text goes in after the save because the job needs its
						// objectid first.
						sResult = newjob.InsertJobText(ds_object.Tables["t119feil"].Rows[i_ds]["feiltekst"].ToString(), "tekst");

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}
						// Check if to show form for new job
						if(b_defcorr || cStartData.GetJTParameter("ShowFormForDefectJob") != "J")
						{
							// Create new relation
							sResult = AddJobRel(s_defobjid, newjob.ObjectID);

							if(sResult != "OK")
							{
								throw new DatabaseException(sResult);
							}
						}
					}
					// Update status
					SetStatus();
				}
			}
			catch(DatabaseException dex)
			{
				sResult = dex.DatabaseMessage;
			}
			catch(Exception ex)
			{
				sResult = ex.Message;
			}
 
			return sResult;
		}

		/// <summary>
		/// Set job priority
		/// </summary>
		/// <param name="jobRow">Current row</param>
		/// <param name="defectRowIndex">Index for current row</param>
		private void SetJobPriotity(DataRow jobRow, int defectRowIndex)
		{
			// Set prior of defect to work order
			string s_defprior = ds_object.Tables["t119feil"].Rows[defectRowIndex]["prioritet"].ToString();
			// Only whole numbers from 1 to 3 are copied to the job. For example, "2" is copied,
			// while "5", "" and "A" parse to 5, 0 and 0 and leave the job's prioritet unchanged.
			int i_defprior = 0;
			Int32.TryParse(s_defprior, out i_defprior);
			if( i_defprior < 1 || i_defprior > 3)
			{
				return;
			}
			jobRow["prioritet"] = s_defprior;
		}

		/// <summary>
		/// Formats an object id for use in an sql statement
		/// </summary>
		/// <param name="s_id">Object id</param>
		/// <returns>Integer value, or a quoted text literal if the value is not an integer</returns>
		private static string IdValue(string s_id)
		{
			long l_id;
			// An integer id is written as plain invariant digits: " 42" gives "42"
			// (NumberStyles.Integer allows surrounding white space), "007" gives "7" and "-3"
			// gives "-3". Any other value becomes a quoted literal with quotes doubled, for
			// example ab'c gives 'ab''c', and null gives ''.
			if(Int64.TryParse(s_id, NumberStyles.Integer, CultureInfo.InvariantCulture, out l_id))
			{
				return l_id.ToString(CultureInfo.InvariantCulture);
			}
			return "'" + (s_id ?? "").Replace("'", "''") + "'";
		}

		/// <summary>
		/// Create a relationship between a job and a defect
		/// </summary>
		/// <param name="s_defid">Defect objectid</param>
		/// <param name="s_jobid">Job objectid</param>
		/// <returns>OK or error message</returns>
		public string AddJobRel(string s_defid, string s_jobid)
		{
			string sResult = "OK";

			try
			{
				// The relation row is only added to t121feiljob in the DataSet. Save writes it
				// through Save_t121feiljob_insert in its insert branch.
				sResult = oRelTables.InsertNewRow_t121feiljob(ref ds_object, s_defid, s_jobid, "t121feiljob");

				if(sResult != "OK")
				{
					throw new DatabaseException(sResult);
				}
			}
			catch(DatabaseException dex)
			{
				sResult = dex.DatabaseMessage;
			}
			catch(Exception ex)
			{
				sResult = ex.Message;
			}

			return sResult; 
		}

		/// <summary>
		/// Delete job relations
		/// </summary>
		/// <param name="jtnode">Job node</param>
		/// <returns>OK or error message</returns>
		public string DeleteJob(cNodeType jtnode)
		{
			string sResult = "OK";

			try
			{
				// Pending changes are saved first. The relation table is then emptied and the job
				// is deleted through cJob; a "CANCEL" result is accepted as well. Afterwards the
				// relations are read back from the database. Clearing before the reload keeps the
				// old rows from being duplicated, and SetStatus then works on the remaining jobs.
				Save();
				ds_object.Tables["t121feiljob"].Clear();
				sResult = cJob.DeleteJob(activeconn, ref jtnode);

				if(sResult != "OK" && sResult != "CANCEL")
				{
					throw new DatabaseException(sResult);
				}

				sResult = activeconn.GetDataSet(ds_object, "t121feiljob", oRelTables.Select_t121feiljob + " where f_objectid = " + IdValue(sobjectid));

				if(sResult != "OK")
				{
					throw new DatabaseException(sResult);
				}

				SetStatus();

			}
			catch(DatabaseException dex)
			{
				sResult = dex.DatabaseMessage;
			}
			catch(Exception ex)
			{
				sResult = ex.Message;
			}

			return sResult;
		}

		/// <summary>
		/// Add a new image or condition parameter relation
		/// </summary>
		/// <param name="s_relobj">Objectid for object</param>
		/// <param name="s_reltype">Type of object</param>
		/// <returns>OK or error message</returns>
		public string AddRelation(string s_relobj, string s_reltype)
		{
			// DEF_COND relations go to objekt_rel_t and every other reltype goes to objekt_rel_i.
			// Unlike AddImageRelation, objectid1 is not set here. The method always returns "OK",
			// and a missing table raises an exception to the caller.
			string s_table = "objekt_rel_i";
			if(s_reltype == "DEF_COND")
			{
				s_table = "objekt_rel_t";
			}

			DataRow dr = ds_object.Tables[s_table].NewRow();
			dr["objectid2"] = s_relobj;
			dr["reltype"] = s_reltype;
			ds_object.Tables[s_table].Rows.Add(dr);

			return "OK";
		}

		/// <summary>
		/// Get proper new defect number
		/// </summary>
		/// <param name="s_parent">Parent equipment for defect</param>
		/// <returns>Next defectnumber for equipment</returns>
		public int GetNextDefectNumber(string s_parent)
		{
			string sResult = "OK";
			int i_nextstep = 0;

			try
			{
				// The next number is the highest lopenr on the equipment plus one; for example, a
				// highest value of 4 gives 5. The increment sits in finally, so it also runs after
				// a caught error, when i_nextstep is still 0 and the result is 1.
				sResult = activeconn.GetInteger("select max(lopenr) from t119feil where objid = " + IdValue(s_parent), ref i_nextstep);

				if(sResult != "OK")
				{
					throw new DatabaseException(sResult);
				}
			}
			catch(DatabaseException dex)
			{
				cUserMessage.ShowMessage(dex.DatabaseMessage);
			}
			catch(Exception){}
			finally
			{
				i_nextstep += 1;
			}
			return i_nextstep;
		}

		/// <summary>
		/// Create work order when defect have a correction, or create new Defect if specified, for non-conformities. 
		/// If user have not provided a date and the parameter 'Defect correction must have date' then an error will occur
		/// </summary>
		/// <returns>OK or error message</returns>
		private string CheckAddJob()
		{
			string sResult = "OK";

			try
			{
				if(ds_object.Tables["t119feil"].Rows.Count > 0)
				{
					// This runs from Save before SetStatus, so jobs created here count in the
					// status that SetStatus works out.
					for (int t1 = 0; t1 < ds_object.Tables["t119feil"].Rows.Count; t1++)
					{
						if(ds_object.Tables["t119feil"].Rows[t1].RowState != DataRowState.Deleted)
						{
							string s_defstatus = ds_object.Tables["t119feil"].Rows[t1]["status"].ToString();

							// An empty status is treated as "R".
							if(s_defstatus == null || s_defstatus.Length == 0)
							{
								s_defstatus = "R";
							}

							// Any row in t121feiljob, for whichever defect, counts as existing
							// jobs. In that case no correction job is created for the row.
							if(s_defstatus == "R" && ds_object.Tables["t121feiljob"].Rows.Count > 0)
							{
								s_defstatus = "JobsExist";
							}

							string s_defcorr = ds_object.Tables["t119feil"].Rows[t1]["rettet"].ToString();
								
							// A row still in "R" with rettet "J" gets a correction job. Which kind
							// is chosen by the object's s_type, not by the row's own type column:
							// DefectJob for "F" and NCCA otherwise.
							if(s_defstatus == "R" && s_defcorr == "J")
							{
								if(s_type == "F")
								{
									sResult = AddJob("DefectJob", null, t1, true);
									if(sResult != "OK")
									{
										throw new DatabaseException(sResult);
									}
								}
								else
								{
									sResult = AddJob("NCCA", null, t1, true);
									if(sResult != "OK")
									{
										throw new DatabaseException(sResult);
									}
								}
							}
						}
					}
				}
			}
			catch(DatabaseException dex)
			{
				sResult = dex.DatabaseMessage;
			}
			catch(Exception ex)
			{
				sResult = ex.Message;
			}
			return sResult;
		}

		
		///<summary>
		/// Create a new defect from non-conformity if a work order is set to create a new defect when finished
		/// </summary>
		/// <returns>OK or error message</returns>
		private string CheckAddDefect()
		{
			string sResult = "OK";

			try
			{
				// This only runs for non-conformities (s_type "A"). A row takes part when
				// avvik_feil is "J" and rel_uts_avvik names the equipment.
				if(s_type == "A" && ds_object.Tables["t119feil"].Rows.Count > 0)
				{
					for (int t1 = 0; t1 < ds_object.Tables["t119feil"].Rows.Count; t1++)
					{
						if(ds_object.Tables["t119feil"].Rows[t1].RowState != DataRowState.Deleted)
						{
							string s_avvfeil = ds_object.Tables["t119feil"].Rows[t1]["avvik_feil"].ToString();
							string s_avvfeiljob = ds_object.Tables["t119feil"].Rows[t1]["avvik_feiljobb"].ToString();
							string s_utsobjid = ds_object.Tables["t119feil"].Rows[t1]["rel_uts_avvik"].ToString();
							string s_defectobjid = ds_object.Tables["t119feil"].Rows[t1]["rel_avvik_feil"].ToString();
                            
							// Non-conformity creates a defect
							if(s_avvfeil == "J" && s_utsobjid.Length > 0)
							{
								// Update exising defect
								if(s_defectobjid.Length > 0)
								{
									// The defect already linked in rel_avvik_feil is loaded into
									// its own instance. It gets a DefectJob only when
									// avvik_feiljobb is "J" and that defect is still in status
									// "R".
									if(s_avvfeiljob == "J")
									{
										// Create a new job from defect non-conformity related which have not been executed
                                        cDefect defect = new cDefect(activeconn, s_defectobjid);

                                        if(defect.DSObject.Tables["t119feil"].Rows[0]["status"].ToString() == "R")
										{
											defect.AddJob("DefectJob");
											defect.DSObject.Tables["t119feil"].Rows[0]["feiljobb"] = "J";
											sResult = defect.Save();
                            
											if(sResult != "OK")
											{
												throw new DatabaseException(sResult);
											}
											defect.Dispose();
											defect = null;
										}
									}
								}
								else // new defect
								{
                                    // A new defect is created on the equipment in rel_uts_avvik,
                                    // taking name, text and date from the non-conformity. When
                                    // avvik_feiljobb is "J" it also gets a DefectJob.
                                    cDefect newdefect = new cDefect(activeconn);
									newdefect.NewObject(s_utsobjid, "F", null);
									newdefect.DSObject.Tables["t119feil"].Rows[0]["feiltekst"] = ds_object.Tables["t119feil"].Rows[t1]["feiltekst"].ToString();
									newdefect.DSObject.Tables["t119feil"].Rows[0]["navn"] = ds_object.Tables["t119feil"].Rows[t1]["navn"].ToString();
									newdefect.DSObject.Tables["t119feil"].Rows[0]["dato"] = ds_object.Tables["t119feil"].Rows[t1]["dato"];
									if(s_avvfeiljob == "J")
									{
										// Create a new job indicate that non-conformity created a defect
										newdefect.AddJob("DefectJob");
										newdefect.DSObject.Tables["t119feil"].Rows[0]["feiljobb"] = "J";
									}
        
									sResult = newdefect.Save();
									if(sResult != "OK")
									{
										throw new DatabaseException(sResult);
									}
									// The new defect's objectid is stored back in rel_avvik_feil,
									// so the next save takes the existing-defect branch instead of
									// creating another defect.
									ds_object.Tables["t119feil"].Rows[t1]["rel_avvik_feil"] = newdefect.DSObject.Tables["t119feil"].Rows[0]["objectid"];
									newdefect.Dispose();
									newdefect = null;
	
								}
							}            	
						}
					}
				}
			}
			catch(DatabaseException dex)
			{
				sResult = dex.DatabaseMessage;
			}
			catch(Exception ex)
			{
				sResult = ex.Message;
			}
			return sResult;
		}

		/// <summary>
		/// Save data
		/// </summary>
		/// <returns>OK or error message</returns>
		public override string Save()
		{
			string sResult = "OK";

			try
			{
				// Nothing is written unless the privilege check for t119feil passes; otherwise
				// NOTPRIV is returned.
				if(WELDEBEX.cEquipment.CheckPriv(activeconn, ds_object ,"t119feil"))
				{
					bool b_updatejobspes = false;
					string s_newobjid = "";
					string s_oldobjid = "";
					string s_objectid = "";
					// Pending jobs and defects are created first, and SetStatus runs after both,
					// so the saved status includes them. The three change branches below then run
					// in the order modified, added, deleted.
					sResult = CheckAddJob();
					if(sResult != "OK")
					{
						throw new DatabaseException(sResult);
					}
					sResult = CheckAddDefect();
					if(sResult != "OK")
					{
						throw new DatabaseException(sResult);
					}
					DataTable dttable = ds_object.Tables["t119feil"];
					SetStatus();
        
					// HasChanges is asked of the whole DataSet, so a change in any related table
					// also starts this branch. The loop itself only touches t119feil rows that are
					// Modified.
					if(ds_object.HasChanges(DataRowState.Modified))
					{
						for(int t1 = 0; t1 < dttable.Rows.Count; t1++)
						{
							DataRow dtrow = dttable.Rows[t1];
                
							if(dtrow.RowState == DataRowState.Modified)
							{
								dtrow["endret_av"] = cStartData.JTUser;
								dtrow["endret_dato"] = System.DateTime.Now;
                                // b_updtimestamp is true for the one-argument constructor and
                                // false for the two-argument one, unless the three-argument
                                // constructor sets it.
                                if (b_updtimestamp)
                                {
                                    dtrow[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
                                }
								// When objid differs from its original value, the old and new
								// values are remembered so that related jobs can be moved at the
								// end of Save. The component fields are refreshed from the first
								// row's objid.
								if(dtrow["objid", DataRowVersion.Original].ToString() != dtrow["objid"].ToString())
								{
									// Update job if equipment has been changed 
									
									b_updatejobspes = true;
									s_newobjid = dtrow["objid"].ToString();
									s_oldobjid = dtrow["objid", DataRowVersion.Original].ToString();
									s_objectid = dtrow["objectid"].ToString();

									if(ds_object.Tables["t119feil"].Rows[0]["objid"].ToString().Length > 0)
									{
										dtrow["komp_fabrikat"] = cCommonSQL.GetComponentManufacturer(activeconn, ds_object.Tables["t119feil"].Rows[0]["objid"].ToString());
										dtrow["komp_type_bet"] = cCommonSQL.GetComponentTypeDescription(activeconn, ds_object.Tables["t119feil"].Rows[0]["objid"].ToString());
										dtrow["komp_serienr"] = cCommonSQL.GetComponentSerialNo(activeconn, ds_object.Tables["t119feil"].Rows[0]["objid"].ToString());
										dtrow["komp_navn"] = cCommonSQL.GetComponentDescription(activeconn, ds_object.Tables["t119feil"].Rows[0]["objid"].ToString());
									}
								}
								dtrow.EndEdit();
							}
						}

						// The update command is built right before use, because other code may
						// have set different commands on the shared connection in between.
						SetDefect_UpdateCommand();

						sResult = activeconn.UpdateTable(dttable);

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}
						// Save downtime
						sResult = oRelTables.Save_t237nedetid_aggregat_update(ref ds_object);

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}
					}
					// This branch also runs when only related tables have added rows, for example
					// a new image relation on a saved defect. In that case the loop changes
					// nothing in t119feil and the relation inserts below still run.
					if(ds_object.HasChanges(DataRowState.Added))
					{
						for(int t1 = 0; t1 < dttable.Rows.Count; t1++)
						{
							DataRow dtrow = dttable.Rows[t1];
                
							if(dtrow.RowState == DataRowState.Added)
							{
								int s_obji = cFunctions.ObjectIdToInt(dtrow["objectid"]);

								// An objectid already set, for example by AddJob, is kept. Only 0
								// gets a new id here.
								if(s_obji == 0)
								{
									sResult = activeconn.NextObjectId(ref s_obji);

									if(sResult != "OK")
									{
										throw new DatabaseException(sResult);
									}

									dtrow["objectid"] = s_obji;

								}
								string s_objid = cFunctions.ObjectIdToString(dtrow["objid"]);
                                if (b_updtimestamp)
                                {
                                    dtrow[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
                                }
								dtrow["type"] = s_type;
								// lopenr is the stored maximum for the equipment plus one. Rows
								// added in the same save are not yet in the database when this is
								// read.
								dtrow["lopenr"] = GetNextDefectNumber(s_objid);
								dtrow["statusdato"] = System.DateTime.Now;
								dtrow["opprettet_av"] = cStartData.JTUser;
								dtrow["opprettet_dato"] = System.DateTime.Now;
								if(ds_object.Tables["t119feil"].Rows[0]["objid"].ToString().Length > 0)
								{
									dtrow["komp_fabrikat"] = cCommonSQL.GetComponentManufacturer(activeconn, ds_object.Tables["t119feil"].Rows[0]["objid"].ToString());
									dtrow["komp_type_bet"] = cCommonSQL.GetComponentTypeDescription(activeconn, ds_object.Tables["t119feil"].Rows[0]["objid"].ToString());
									dtrow["komp_serienr"] = cCommonSQL.GetComponentSerialNo(activeconn, ds_object.Tables["t119feil"].Rows[0]["objid"].ToString());
									dtrow["komp_navn"] = cCommonSQL.GetComponentDescription(activeconn, ds_object.Tables["t119feil"].Rows[0]["objid"].ToString());
								}
								if(s_type == "A")
								{
									// Only non-conformities get an avviknr, in the form
									// k1-NNN-year from NonConfnumber.
									dtrow["avviknr"] = NonConfnumber(dtrow["objid"].ToString());
								}
								// Names longer than 240 characters are cut; for example, a
								// 300-character name keeps its first 240 characters.
								if(dtrow["navn"].ToString().Length > 240)
								{
									dtrow["navn"] = dtrow["navn"].ToString().Substring(0, 240);
								}
								dtrow.EndEdit();
							}
						}
						SetDefect_InsertCommand();

						sResult = activeconn.InsertIntoTable(dttable);

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}
						// sobjectid is taken from the first row after the insert and passed as the
						// owner id to every relation insert below.
						sobjectid = cFunctions.ObjectIdToString(ds_object.Tables["t119feil"].Rows[0]["objectid"]);

						// Save objectrelations
						sResult = oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel_i", sobjectid);

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}
						sResult = oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel_d", sobjectid);

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}
						sResult = oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel_t", sobjectid);

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}
						sResult = oRelTables.Save_t121feiljob_insert(ref ds_object, false, null, sobjectid);

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}
						// Save downtime
						sResult = oRelTables.Save_t237nedetid_aggregat_insert(ref ds_object);

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}

					}
					if(ds_object.HasChanges(DataRowState.Deleted))
					{
						// Related rows are deleted first (documents, images, conditions, downtime,
						// job relations), and t119feil last.
						sResult = oRelTables.Save_objekt_rel_delete(ref ds_object, "objekt_rel_d");

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}
						sResult = oRelTables.Save_objekt_rel_delete(ref ds_object, "objekt_rel_i");

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}
						sResult = oRelTables.Save_objekt_rel_delete(ref ds_object, "objekt_rel_t");

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}
						// Save downtime
						sResult = oRelTables.Save_t237nedetid_aggregat_delete(ref ds_object);

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}
						sResult = oRelTables.Save_t121feiljob_delete(ref ds_object);

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}
						DataTable dttable1 = ds_object.Tables["t119feil"];
						SetDefect_DeleteCommand();
						sResult = activeconn.DeleteFromTable(dttable1);

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}
					}
					
					if(b_updatejobspes)
					{
						// When the equipment changed, jobs of the four defect and non-conformity
						// kinds that are related to this defect and still sit on the old objid are
						// moved to the new one, or to null when the new objid is empty. Each
						// related job then has its job plan generated again.
						string s_updatejobspessql = "update t24jobb_historikk set objid = " + (s_newobjid.Length > 0 ? s_newobjid : "null") + " where (jobbspes_k = '**' or jobbspes_k = '§*' or jobbspes_k = '??' or jobbspes_k = '§?') and objid = " + s_oldobjid + " and objectid in (select j_objectid from t121feiljob where f_objectid = " + s_objectid + ")";
						int irowsaffected = 0;

						activeconn.NewUpdateCommand(s_updatejobspessql);
						sResult = activeconn.ExecuteUpdateSQL(ref irowsaffected);

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}

                        foreach (DataRow dr in ds_object.Tables["t121feiljob"].Rows)
                        {
                            JobPlanGenerationController.GenerateJobPlanJob(activeconn, dr["j_objectid"].ToString());
                        }
					}
                    // The message update runs only when this defect came from an incoming message
                    // and the row is either gone or has an objectid.
                    if (s_fromcaseid != null && s_fromcaseid.Length > 0 && (ds_object.Tables["t119feil"].Rows.Count == 0 || ds_object.Tables["t119feil"].Rows[0].RowState == DataRowState.Deleted || ds_object.Tables["t119feil"].Rows[0]["objectid"].ToString().Length > 0))
					{
						DataRow drDefect = ds_object.Tables["t119feil"].Rows.Count > 0 ? ds_object.Tables["t119feil"].Rows[0] : null;
						string s_mststatus = "";
						string s_def_objectid = "";
						// A deleted or missing defect puts the message back to "R" with no defect
						// id. A defect in status "L" gives the message status "L", and any other
						// status gives "F".
						if(drDefect == null || drDefect.RowState == DataRowState.Deleted)
						{
							s_mststatus = "R";
							s_def_objectid = "null";
						}
						else
						{
							if(drDefect["status"].ToString() == "L")
							{
								s_mststatus = "L";
							}
							else
							{
								s_mststatus = "F";
							}
							s_def_objectid = drDefect["objectid"].ToString();
						}
						string s_sql = "update t142mottak set status = '" + s_mststatus + "', feil_objectid = " + s_def_objectid + " where melding_id = " + IdValue(s_fromcaseid);
						int irowsaffected = 0;

						activeconn.NewUpdateCommand(s_sql);
						sResult = activeconn.ExecuteUpdateSQL(ref irowsaffected);

						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}
						
					}
				}
				else
				{
					throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTPRIV"));
				}



			}
			catch(DatabaseException dex)
			{
				sResult = dex.DatabaseMessage;
			}
			catch(Exception ex)
			{
				sResult = ex.Message;
			}

			return sResult;
		}

        /// <summary>
        /// Send email
        /// </summary>
        private void SendEmail()
        {
            // All work is done by the base class.
            base.SendEmail();
        }

		/// <summary>
		/// Reads all needed data from the database to the dataset
		/// </summary>
		/// <param name="s_nodecode">Objectid</param>
		public override void GetData(string s_nodecode)
		{
			string sResult = "OK";

			try
			{
				// The main row is read first, and the related tables are loaded only when it
				// exists. Each lookup uses the same formatted id, and a failed step stops the rest
				// and is shown to the user.
				sobjectid = s_nodecode;
				ObjectTableName = "t119feil";
				string s_id = IdValue(s_nodecode);
				sResult = activeconn.GetDataSet(ds_object, "t119feil", "select " + DefectFields + " from t119feil where objectid = " + s_id);
                
				if(sResult != "OK")
				{
					throw new DatabaseException(sResult);
				}
				if(ds_object.Tables["t119feil"].Rows.Count > 0)
				{
					// The parent-code table is reused between loads but cleared first, so codes
					// from an earlier defect do not remain.
					if(ht_parentcodes == null)
					{
						ht_parentcodes = new ParentCodes();
					}
					else
					{
						ht_parentcodes.Clear();
					}
					// Get equipment id's
					cCommonSQL.SetParentCodes(ds_object.Tables["t119feil"].Rows[0],ds_object.Tables["t119feil"].Rows[0]["parent_code"].ToString(), ref ht_parentcodes);
					// The type is taken from the loaded row, so a non-conformity loaded through
					// the constructor (which sets "F") takes the "A" branches everywhere.
					s_type = ds_object.Tables["t119feil"].Rows[0]["type"].ToString();
					sobjvariant = s_type;
					sobjcategory = s_type;
					sobjectid = s_nodecode;
					i_objectlevel = 1;
                    sResult = activeconn.GetDataSet(ds_object, "objekt_rel_i", oRelTables.Select_objekt_rel + " where objectid1 = " + s_id + " and reltype = 'DEF_IMAGE'");
                    
					if(sResult != "OK")
					{
						throw new DatabaseException(sResult);
					}
                    sResult = activeconn.GetDataSet(ds_object, "objekt_rel_d", oRelTables.Select_objekt_rel + " where objectid1 = " + s_id + " and reltype = 'DEF_DOC'");

					if(sResult != "OK")
					{
						throw new DatabaseException(sResult);
					}
					sResult = activeconn.GetDataSet(ds_object, "objekt_rel_t", oRelTables.Select_objekt_rel + " where objectid1 = " + s_id + " and reltype = 'DEF_COND'");

					if(sResult != "OK")
					{
						throw new DatabaseException(sResult);
					}
					sResult = activeconn.GetDataSet(ds_object, "t121feiljob", oRelTables.Select_t121feiljob + " where f_objectid = " + s_id);

					if(sResult != "OK")
					{
						throw new DatabaseException(sResult);
					}
					sResult = activeconn.GetDataSet(ds_object, "t237nedetid_aggregat", oRelTables.Select_t237nedetid_aggregat + " where def_objectid = " + s_id);

					if(sResult != "OK")
					{
						throw new DatabaseException(sResult);
					}

					// The message id is read into s_fromcaseid. The value "NOTVALID" is treated as
					// no message, so Save will not update t142mottak.
					sResult = activeconn.GetText("select melding_id from t142mottak where feil_objectid = " + s_id, ref s_fromcaseid);

					if(sResult != "OK")
					{
						throw new DatabaseException(sResult);
					}

					if(s_fromcaseid == "NOTVALID")
					{
						s_fromcaseid = "";
					}
				}
			}
			catch(DatabaseException dex)
			{
				cUserMessage.ShowMessage(dex.DatabaseMessage);
			}
			catch(Exception ex)
			{
				cUserMessage.ShowMessage(ex.Message);
			}
		}

		/// <summary>
		/// Deletes a defect its jobs, conditional parameters and object relations
		/// </summary>
		/// <returns>OK or error message</returns>
		public override string DeleteData()
		{
			string sResult = "OK";

			try
			{
				string sYes = "Yes";
				string sCorrected = "Null";
				if(ds_object.Tables["t119feil"].Rows.Count > 0)
				{
					// Without force, a defect in status "L" cannot be deleted. The result is set
					// to "CANCEL" before the exception, so the catch shows the message and returns
					// "CANCEL".
					if(!b_forcedelete)
					{
						if(ds_object.Tables["t119feil"].Rows[0]["status"].ToString() == "L")
						{
							string s_mess = "DELETECLOSEDDEF";
							if(ds_object.Tables["t119feil"].Rows[0]["type"].ToString() == "A")
							{
								s_mess = "DELETECLOSEDNONCONF";
							}
							sResult = "CANCEL";
							throw new DatabaseException(cJTApplicationText.GetUserMessage(s_mess));
                
						}
					}
					// The deletion runs inside a transaction opened on the shared connection. This
					// method neither commits nor rolls it back, so the caller owns that step, as
					// DeleteDefect does.
					activeconn.BeginTransaction();
					for (int t1 = 0; t1 < ds_object.Tables["t119feil"].Rows.Count; t1++)
					{
						string s_objectid = cFunctions.ObjectIdToString(ds_object.Tables["t119feil"].Rows[t1]["objectid"]);
       
						if(ds_object.Tables["t121feiljob"].Rows.Count > 0)
						{
							foreach(DataRow relrw in ds_object.Tables["t121feiljob"].Rows)
							{
								if(!b_forcedelete)
								{
									// "Null" marks a question not yet asked. The user is asked
									// once, and that answer applies to every relation row; a
									// forced delete skips the question and counts as "yes".
									if(sCorrected == "Null")
									{
										sCorrected = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("DELDEFJOBS"), cStartData.JTAppMainName);
									}
								}
								else
								{
									sCorrected = "yes";
								}
								if(sCorrected.ToLower() == "yes")
								{
									// Only jobs related to this row are deleted. Messages are
									// suppressed while each job is handled. Without force, an
									// executed job stops the whole deletion with "CANCEL".
									if(cFunctions.ObjectIdToString(relrw["f_objectid"]) == s_objectid)
									{
										// Removes job boxes when deleting defect
										cUserMessage.SuppressMessages = true;
										cJob newjob = new cJob(activeconn, relrw["j_objectid"].ToString());
										
										newjob.ForceDelete = b_forcedelete;
										if(!b_forcedelete)
										{
											if(newjob.IsExecuted())
											{
												sResult = "CANCEL";
												throw new DatabaseException(cJTApplicationText.GetUserMessage("DELETECLOSEDDEF"));
											}
										}
										sResult = newjob.DeleteDataFromDefect(false);
										if(sResult != "OK" && sResult != "Null")
										{
											throw new Exception(sResult);
										}
										sResult = newjob.Save();
										if(sResult != "OK")
										{
											throw new DatabaseException(sResult);
										}
										cUserMessage.SuppressMessages = false;
									}
								}
								else
								{
									sYes = "No";
								}
                  
							}
						}
						// If the user declined for any relation, nothing is marked and the method
						// returns "Null". Otherwise the job relation table is emptied and
						// accepted, so Save issues no deletes for it, and every row of the other
						// tables is marked Deleted for Save to remove.
						if(sYes == "Yes")
						{
							foreach(DataTable sdtable in ds_object.Tables)
							{
								if(sdtable.TableName.ToLower() == "t121feiljob")
								{
									sdtable.Clear();
									sdtable.AcceptChanges();
								}
								else
								{
									foreach(DataRow sdrow in sdtable.Rows)
									{
										sdrow.Delete();
									}
								}
							}
						}
						else
						{
							sResult = "Null";
						}
					
					}
				}
			}
			catch(DatabaseException dex)
			{
				cUserMessage.SuppressMessages = false;
				cUserMessage.ShowMessage(dex.DatabaseMessage);
			}
			catch(Exception ex)
			{
				cUserMessage.SuppressMessages = false;
				cUserMessage.ShowMessage(ex.Message);
			}
			return sResult;
		}

		/// <summary>
		/// Advanced search for defects, set where clause
		/// </summary>
		/// <param name="conn">Database connection</param>
		/// <param name="ds">Result dataset</param>
		/// <param name="qry_list">Collection of field names and values</param>
		/// <param name="s_type">Defect or non-conformity</param>
		/// <returns>OK or error message</returns>
		public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, System.Collections.ArrayList qry_list, string s_type)
		{
			string sResult = "OK";

			try
			{
				string s_sql = "";
				string s_where = "";

				// The where clause is built by the base search builder under key NONCONF or
				// DEFECT, and a filter on type is always placed in front of it.
				if(s_type == "A")
				{
					s_where = BuildAdvancedSearchWhere(qry_list, s_type, "NONCONF");

				}
				else
				{
					s_where = BuildAdvancedSearchWhere(qry_list, s_type, "DEFECT");
				}
				
				if(s_where.Length > 0)
				{
					s_where = "type = '" + s_type + "' and " + s_where;
				}
				else
				{
					s_where = "type = '" + s_type + "'";
				}
				// s_defsearch ends with a where on r.type, so more conditions can follow " and ".
				// replacetexttype becomes the type and replacetext1 becomes three extra search
				// columns. The remaining placeholders are replaced by the two cJTGetDataLists
				// calls.
				s_sql = cJTGetDataLists.ReplaceCodeAndName(s_defsearch).Replace("replacetexttype", s_type).Replace("replacetext1", "'FEIL' as searchtype, dato as searchdato, '" + s_type + "' as searchkategori") + " and " + s_where;
				s_sql = cJTGetDataLists.ReplaceSQLText(conn, s_sql, "", "", "", null); 

				sResult = conn.GetDataSet(ds, "view_defects", s_sql);

				if(sResult != "OK")
				{
					throw new DatabaseException(sResult);
				}
			}
			catch(DatabaseException dex)
			{
				// Only DatabaseException is turned into a returned message. Other exceptions reach
				// the caller.
				sResult = dex.DatabaseMessage;
			}

			return sResult;

		}

		/// <summary>
		/// Simple search for defects
		/// </summary>
		/// <param name="conn">Database connection</param>
		/// <param name="ds">Result dataset</param>
		/// <param name="s_value">Search string</param>
		/// <param name="usr_qry">User query object</param>
		/// <param name="s_type">Defect or non-conformity</param>
		/// <returns>OK or error message</returns>
		public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, cUserQuery usr_qry, string s_type)
		{
			string sResult = "OK";

			try
			{
				// An empty search value, or one that gives no where clause, runs no query; the
				// method returns "OK" and leaves ds unchanged.
				if(s_value.Length > 0)
				{
					string s_where = "";
					
					if(s_type == "A")
					{
						s_where = BuildSimpleSearchWhere(s_value, usr_qry, "NONCONF");

					}
					else
					{
						s_where = BuildSimpleSearchWhere(s_value, usr_qry, "DEFECT");
					}
					if(s_where.Length > 0)
					{
						s_where = "type = '" + s_type + "' and " + s_where;
						string s_sql = cJTGetDataLists.ReplaceCodeAndName(s_defsearch).Replace("replacetexttype", s_type).Replace("replacetext1", "'FEIL' as searchtype, dato as searchdato, '" + s_type + "' as searchkategori") + " and " + s_where;
						s_sql = cJTGetDataLists.ReplaceSQLText(conn, s_sql, "", "", "", null);

						sResult = conn.GetDataSet(ds, "view_defects", s_sql);
				
						if(sResult != "OK")
						{
							throw new DatabaseException(sResult);
						}
					}
				}
			}
			catch(DatabaseException dex)
			{
				cUserMessage.ShowMessage(dex.DatabaseMessage);
			}

			return sResult;

		}

		/// <summary>
		/// Moves a defect from an equipment to another
		/// </summary>
		/// <param name="conn">Database connection</param>
		/// <param name="s_newvaluelist">Columns to receive new values</param>
		/// <param name="s_updatesql_in">Update clause</param>
		/// <param name="s_where_in">Select clause</param>
		/// <param name="i_level">Level in the equipment hierarchy to change</param>
		/// <returns>OK or error message</returns>
		public static string ChangeEquipmentCode(DatabaseHandler conn, string s_newvaluelist, string s_updatesql_in, string s_where_in, int i_level)
		{
			string sResult = "OK";
			string s_sql1 = s_where_in;
			string s_sql2 = s_where_in;
			string s_updatesql = s_updatesql_in;

			try
			{
				// The defect rows matched by s_where_in are copied with an insert-select. The
				// DefectFields text "omrade_k, gruppe_k, enhet_k, komp_k, del_k, objid" is swapped
				// for s_newvaluelist in the select list, and all fragments are placed into the SQL
				// exactly as given.
				string s_sql =  "insert into t119feil (" + DefectFields + ")" +
					"(select " + DefectFields.Replace("omrade_k, gruppe_k, enhet_k, komp_k, del_k, objid", s_newvaluelist) + 
					"from t119feil where " + s_sql1 + ")";
				conn.NewInsertCommand(s_sql);

				int insrows = 0;

				sResult = conn.ExecuteInsertSQL(ref insrows);

				if(sResult != "OK")
				{
					throw new DatabaseException(sResult);
				}
				// In the job relation table these columns are named with an f_ prefix, so each
				// level up to i_level is renamed in both fragments. For example, with i_level 2,
				// "omrade_k = 'X', gruppe_k = 'Y'" becomes "f_omrade_k = 'X', f_gruppe_k = 'Y'".
				if(i_level > 0)
				{
					s_updatesql = s_updatesql.Replace("omrade_k", "f_omrade_k");
					s_sql2 = s_sql2.Replace("omrade_k", "f_omrade_k");
				}
				if(i_level > 1)
				{
					s_updatesql = s_updatesql.Replace("gruppe_k", "f_gruppe_k");
					s_sql2 = s_sql2.Replace("gruppe_k", "f_gruppe_k");
				}
				if(i_level > 2)
				{
					s_updatesql = s_updatesql.Replace("enhet_k", "f_enhet_k");
					s_sql2 = s_sql2.Replace("enhet_k", "f_enhet_k");
				}
				if(i_level > 3)
				{
					s_updatesql = s_updatesql.Replace("komp_k", "f_komp_k");
					s_sql2 = s_sql2.Replace("komp_k", "f_komp_k");
				}
				if(i_level > 4)
				{
					s_updatesql = s_updatesql.Replace("del_k", "f_del_k");
					s_sql2 = s_sql2.Replace("del_k", "f_del_k");
				}
				s_sql = "update t121feiljob set " + s_updatesql + " where " + s_sql2;

				conn.NewUpdateCommand(s_sql);
				insrows = 0;

				sResult = conn.ExecuteUpdateSQL(ref insrows);

				if(sResult != "OK")
				{
					throw new DatabaseException(sResult);
				}
			}
			catch(DatabaseException dex)
			{
				sResult = dex.DatabaseMessage;
			}
			catch(Exception ex)
			{
				sResult = ex.Message;
			}
			return sResult;
		}

		/// <summary>
		/// Delete a defect object
		/// </summary>
		/// <param name="conn">Database connection</param>
		/// <param name="s_where_in">Select clause</param>
		/// <returns>OK or error message</returns>
		public static string DeleteOldEquipmentCode(DatabaseHandler conn, string s_where_in)
		{
			string sResult = "OK";
			string s_sql1 = s_where_in;
			try
			{
				// Every defect whose objid belongs to an equipment row matched by the fragment is
				// deleted in one statement. Job relations and other related rows are not touched
				// here.
				string s_sql =  "delete from t119feil where objid in (select objid from utstyr where " + s_sql1 + ")";
				conn.NewDeleteCommand(s_sql);

				int insrows = 0;

				sResult = conn.ExecuteDeleteSQL(ref insrows);

				if(sResult != "OK")
				{
					throw new DatabaseException(sResult);
				}

			}
			catch(DatabaseException dex)
			{
				sResult = dex.DatabaseMessage;
			}
			catch(Exception ex)
			{
				sResult = ex.Message;
			}
			return sResult;
		}

		/// <summary>
		/// In mobile solution checks if the defect is created and can be saved as new, or is already created and hence only updated
		/// </summary>
		/// <param name="conn">Database connection</param>
		/// <param name="s_mobile_id">Defect mobileid</param>
		/// <returns></returns>
		public static bool CheckMobileId(DatabaseHandler conn, string s_mobile_id)
		{
			string sResult = "OK";
            bool b_result = false;

			try
			{
				// An empty mobile id returns false with no query. Otherwise the result is true
				// when any t119feil row has that mobile_id. A database error is shown and returns
				// false, and any other error returns false silently.
				if(s_mobile_id.Length > 0)
				{
					DataSet ds = new DataSet();

					sResult = conn.GetDataSet(ds, "t119feil", "select 1 from t119feil where mobile_id = '" + s_mobile_id.Replace("'", "''") + "'");

					if(sResult != "OK")
					{
						throw new DatabaseException(sResult);
					}

					if(ds.Tables[0].Rows.Count > 0)
					{
						b_result = true;
					}		
				}
			}
			catch(DatabaseException dex)
			{
				cUserMessage.ShowMessage(dex.DatabaseMessage);
			}
			catch(Exception){}

			return b_result;

		}

		/// <summary>
		/// Keeps web service data is temporary order created
		/// </summary>
		/// <param name="s_defectname">Name</param>
		/// <param name="s_equipid">Equipment id</param>
		/// <param name="s_date">Date</param>
		/// <param name="s_time">Time</param>
		/// <param name="s_defectmode">Defect mode</param>
		/// <param name="s_defectcause">Defect cause</param>
		/// <param name="s_detection">Detection</param>
		/// <param name="s_defectturnout">Defect turnout</param>
		/// <param name="s_downtime">Downtime</param>
		/// <param name="s_downtimeunit">Downtime unit</param>
		/// <param name="s_defectdescription">Defect description</param>
		/// <returns>OK or error message</returns>
		public string AddWSData(string s_defectname, string s_equipid, string s_date, string s_time, string s_defectmode, string s_defectcause, string s_detection, string s_defectturnout, string s_downtime, string s_downtimeunit, string s_defectdescription)
		{
			string sResult = "OK";
			try
			{
				// The same values are written into every row that is not deleted. Strings assigned
				// to the DateTime and Double columns (dato, tidspunkt, nedetid) are converted by
				// the DataColumn. A conversion error stops the loop, is returned as the message,
				// and leaves earlier rows already changed.
				DataTable dttable = ds_object.Tables["t119feil"];
				for(int t1 = 0; t1 < dttable.Rows.Count; t1++)
				{
					DataRow dtrow = dttable.Rows[t1];
															 
					if(dtrow.RowState != DataRowState.Deleted)
					{
						dtrow["navn"] = s_defectname;
						dtrow["objid"] = s_equipid;
						dtrow["dato"] = s_date;
						dtrow["tidspunkt"] = s_time;
						dtrow["feilmodus"] = s_defectmode;
						dtrow["feilaarsak"] = s_defectcause;
						dtrow["deteksjon"] = s_detection;
						dtrow["utrykning"] = s_defectturnout;
						dtrow["nedetid"] = s_downtime;
						dtrow["ned_enh"] = s_downtimeunit;
						dtrow["feiltekst"] = s_defectdescription;
						dtrow.EndEdit();
					}
				}	
			}
			catch(DatabaseException dex)
			{
				sResult = dex.DatabaseMessage;
			}
			catch(Exception ex)
			{
				sResult = ex.Message;
			}
			return sResult;

		}

		/// <summary>
		/// Checks if an email should have a manually generated email
		/// </summary>
		/// <param name="s_status">Critical, one of</param>
		/// <param name="s_objecttype">Defect is 'DEFECT' others is 'NONCONF'</param>
		/// <returns>True is email should be created</returns>
		public static bool ManualEmailIsDefined(string s_status, string s_objecttype)
		{
			string sResult = "OK";
			bool b_result = false;

			try
			{
				// "DEFECT" maps to category "DE" and every other object type to "NC". The count
				// only includes notifications whose auto flag is null or not "J".
				string s_category = "NC";

				if(s_objecttype == "DEFECT")
				{
					s_category = "DE";
				}

				string s_sql = "select count(*) from emailnotifications where category = '" + s_category + "' and (auto is null or auto <> 'J') and status = '" + s_status.Replace("'", "''") + "'";
				int irowsaffected = 0;
				// The query runs on the application's active database handler, not on a connection
				// passed in. Every error, including a failed count, is swallowed and gives false.
				sResult = ActiveDatabase.DatabaseHandler.GetInteger(s_sql, ref irowsaffected);
				
				if(sResult != "OK")
				{
					throw new DatabaseException(sResult);
				}
				else if(irowsaffected > 0)
				{
					b_result = true;
				}
    
			}
			catch
			{
			}

			return b_result;
		}


		/// <summary>
		/// Sql for select of defect or non-conformity
		/// </summary>
		public static string s_defsearch = "select " + 
			(!cStartData.UseImagesInList ? " case when type = 'A' then 'AvvikSmall' else 'DefectSmall' end foldericon, " : 
			"case when exists (select 1 from objekt_rel where objekt_rel.objectid1 = r.objectid and reltype = 'DEF_IMAGE') then (select data from image_thb where image = (select min(d.image_id) from objekt_rel j inner join t110dok_dokument d on j.objectid2 = d.objectid where d.image_id is not null and j.reltype = 'DEF_IMAGE' and r.objectid = j.objectid1)) else (select data from image_thb where image = 5274) end feilbilde_image, ") + 
			"'replacetexttype' isykategori, r.objectid isykode, " + 
			"r.navn isynavn, r.dato, (select beskrivelse_lang from jtfeilstatusnavn where kode = r.status) as status_dsp, r.navn, " + 
			"case when r.objid = null then null else (select min(replacetextnavn1) from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 1 and h.k1 = uts.k1 and uts.objid = r.objid) " + 
			"end as k1, " + 
			"case when r.objid = null then null else (select min(replacetextnavn2) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 2 and h.k1 = uts.k1 and h.k2 = uts.k2 and uts.objid = r.objid) " + 
			"end as k2, " + 
			"case when r.objid = null then null else (select min(replacetextnavn3) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 3 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and uts.objid = r.objid) " + 
			"end as k3, " + 
			"case when r.objid = null then null else (select min(replacetextnavn4) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 4 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and uts.objid = r.objid) " + 
			"end as k4, " + 
			"case when r.objid = null then null else (select min(replacetextnavn5) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 5 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and uts.objid = r.objid) " + 
			"end as k5, " + 
			"case when r.objid = null then null else (select min(replacetextnavn6) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 6 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and uts.objid = r.objid) " + 
			"end as k6, " + 
			"case when r.objid = null then null else (select min(replacetextnavn7) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 7 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and uts.objid = r.objid) " + 
			"end as k7, " + 
			"case when r.objid = null then null else (select min(replacetextnavn8) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 8 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and uts.objid = r.objid) " + 
			"end as k8, " + 
			"case when r.objid = null then null else (select min(replacetextnavn9) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 9 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and uts.objid = r.objid) " + 
			"end as k9, " + 
			"case when r.objid = null then null else (select min(replacetextnavnA) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 10 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and h.k10 = uts.k10 and uts.objid = r.objid) " + 
			"end as k10, (select ledetekst_lang from jtprioritet where kategori = 'replacetexttype' and kode = r.prioritet) as prioritet, " + 
			"r.sign, (select beskrivelse_lang from t116feilmode where kode = r.feilmodus) as feilmodus, (select beskrivelse_lang from t117feilaarsak where kode = r.feilaarsak) as feilaarsak, " + 
			"(select beskrivelse_lang from t118feildeteksjon where kode = r.deteksjon) as feildeteksjon, (select beskrivelse_lang from t187feilutrykning where kode = r.utrykning) as utrykning, " + 
			"r.statusdato, r.opprettet_dato, r.komp_fabrikat, r.komp_type_bet, r.komp_serienr, r.ansvarlig, r.avviknr, " + 
			"(select beskrivelse_lang from t138avvikstype where kode = r.avvikstype) as avvikstype, (select beskrivelse_lang from t139av_konsekvens where kode = r.konsekvens) as konsekvens, (select beskrivelse_lang from t141av_prosedyre where kode = r.prosedyre) as prosedyre, " +
			"replacetext1 " +
			"from t119feil r where r.type = 'replacetexttype' ";

        /// <summary>
        /// Defect fields
        /// </summary>
		private static string s_defectfieldlist = "objid,objectid, lopenr, dato, sign, navn,feilmodus, feilaarsak, deteksjon, utrykning, feiltekst,tid, tidspunkt, status, ansvarlig, avd, arbeidsgruppe, rettet, feiljobb, nedetid, ned_enh,korrtilt, type, statusdato, lukket, avvist_av, avvist, avvikstype, konsekvens, komraade, prosedyre, avviksoppr, rel_uts_avvik, rel_avvik_feil, avvik_feil, avvik_feiljobb, palref, komp_fabrikat, komp_type_bet, komp_serienr, komp_navn, prioritet, egenskap1, egenskap2, egenskap3, egenskap4, parent_code, extequippath, bim_id, avviknr, lev_k, endret_av, endret_dato, opprettet_av, opprettet_dato, mobile_id, latitude, longitude, " + cStartData.timestampfieldname + " ";

        /// <summary>
        /// Incoming message the defect was created from
        /// </summary>
        private string s_fromcaseid = "";

        /// <summary>
        /// Defect or non-conformity
        /// </summary>
        private string s_type = "F";

        /// <summary>
        /// Updates the timestamp
        /// </summary>
        private bool b_updtimestamp = true;

        /// <summary>
        /// Initializes an empty object
        /// </summary>
        /// <param name="conn">Database connection</param>
        public cDefect(DatabaseHandler conn)
        {
            // This constructor loads the object configuration before creating the DataSet, and no
            // row exists until NewObject is called.
            activeconn = conn;
            sobjcategory = "F";
            s_objecttablename = "t119feil";
            i_objectlevel = 1;

            // Get view settings
            GetObjectConfig("F",1);

            // Creates empty objectclass
            CreateDataSet();
        }

        /// <summary>
        /// Initializes with data from a defect
        /// </summary>
        /// <param name="conn">Database connection</param>
        /// <param name="s_objectid">Defect objectid</param>
        public cDefect(DatabaseHandler conn, string s_objectid) : this(conn, s_objectid, false)
        {
        }

		public cDefect(DatabaseHandler conn, string s_objectid, bool b_updts)
		{
            // The flag is set first so it holds even if loading fails. The two-argument
            // constructor passes false, so defects it loads keep their stored timestamp when
            // saved.
            b_updtimestamp = b_updts;
			
			try
			{
				s_objecttablename = "t119feil";
				sobjcategory = "F";
				i_objectlevel = 1;
				activeconn = conn;
				// Creates empty objectclass
				CreateDataSet();

				// Get view settings
				GetObjectConfig(sobjcategory, i_objectlevel);

				GetData(s_objectid);
			}
			catch(Exception ex)
			{
				// The instance is disposed in both cases. A "NotValidEvent" message is not shown,
				// while any other error is shown first. The caller still receives the disposed
				// instance.
				if(ex.Message == "NotValidEvent")
				{
					Dispose();
				}
				else
				{
					cUserMessage.ShowMessage(ex.Message);
					Dispose();
				}
			}
		}

		/// <summary>
		/// Deletes all data related to a defect
		/// </summary>
		/// <param name="conn">Database connection</param>
		/// <param name="jtnode">Active node</param>
		/// <returns>OK, CANCEL or error message</returns>
		public static string DeleteDefect(DatabaseHandler conn, cNodeType jtnode)
		{
			string sResult = "OK";

			try
			{
				// The constructor loads the defect named by the node. DeleteData then marks its
				// rows and Save writes the deletions, both inside one transaction on conn.
				cDefect newdefect = new cDefect(conn, jtnode.NodeCode);

				if(newdefect != null)
				{
					conn.BeginTransaction();
						
					sResult = newdefect.DeleteData();

					// "Null" from DeleteData means the user declined to delete the jobs. Save
					// still runs and the transaction is committed with nothing marked.
					if(sResult != "OK" && sResult != "Null")
					{
						throw new Exception(sResult);
					}

					sResult = newdefect.Save();

					if(sResult != "OK")
					{
						throw new DatabaseException(sResult);
					}

					conn.Commit();
					newdefect.Dispose();
				}
				else
				{
					sResult = "CANCEL";
				}

			}
			catch(DatabaseException dex)
			{
				// Any failure in loading, marking or saving rolls back the transaction opened here
				// and returns the message.
				conn.Rollback();
				sResult = dex.DatabaseMessage;
			}
			catch(Exception ex)
			{
				conn.Rollback();
				sResult = ex.Message;
			}

			return sResult;
		}
    }
}
