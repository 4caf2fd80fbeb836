/*
 * Keeps one equipment individual (table t243individ) together with its history, technical data and
 * document rows in a single DataSet, and loads, creates, moves, copies, deletes and saves it
 * through a shared database connection. The constructors build the DataSet schema first. GetData
 * or NewObject then fills row 0 of t243individ, and Move, NewProperties and the copy methods edit
 * that row and its child tables in memory. Nothing reaches the database until Save, which runs
 * deletes, updates and inserts in a fixed table order, using command text it sets up just before
 * each write. Static helpers run searches, collect job history along an individual's moves, and
 * describe a history row's location as text.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{

	/// <summary>
	/// Theese include properties that identify a specified item 
	/// of equipment/subequipment.
	/// This can be done by setting data with one of the fields in t50funksjon 
	/// or by setting an existing individ-row (select from t243individ)
	/// </summary>

	public class cIndividual : cObject
	{
		/// <summary>
		/// Holds the same 40 columns, in the same order, as IndividSelect, the insert and update
		/// commands and IndividTable. Keep all of them aligned when a column is added.
		/// </summary>
		const string s_individualfieldlist = "objectid, funksjon_objectid, reslager_k, status, status_k, kategori, kode,utstyr_k, tekn_text, fabrikat, type_bet, serienr,inst_aar, anskaff_aar, fabr_aar, lev_k, pris, valuta_k,image_id, url, merk, avskrivning, anskaff_date, levetid, opprettet_av, opprettet_dato,reol, seksjon, hylle, skuff, garanti_start, garanti_slutt,endret_av, endret_dato, parent_objectid, navn, timestamp, modell_nr, fabrikat_nr, altlev ";

		/// <summary>
		/// Set by CreateDataSet to the same DataTable object that is added to ds_object as
		/// "t243individ". Rows created from it in NewObject therefore belong to the table that Save
		/// writes.
		/// </summary>
		DataTable equipmenttable;
		/// <summary>
		/// The row most recently built by NewObject. It is only put into the table once every
		/// lookup for it has succeeded.
		/// </summary>
		DataRow equipmentrow;

		/// <summary>
		/// Function object the individual is attached to, formatted by cFunctions.ObjectIdToString.
		/// It is "0" unless exactly one individual row is loaded, so both an empty table and a
		/// table with several rows give "0".
		/// </summary>
		public string FunctionObject
		{
			get
			{
				if (ds_object.Tables["t243individ"].Rows.Count == 1)
				{
					return cFunctions.ObjectIdToString(ds_object.Tables["t243individ"].Rows[0]["funksjon_objectid"]);
				}
				else
				{
					return "0";
				}
			}
		}

		/// <summary>
		/// Store code (reslager_k) of the loaded row, as text. Like FunctionObject, it falls back
		/// to "0" unless exactly one row is loaded.
		/// </summary>
		public string StoreObject
		{
			get
			{
				if (ds_object.Tables["t243individ"].Rows.Count == 1)
				{
					return ds_object.Tables["t243individ"].Rows[0]["reslager_k"].ToString();
				}
				else
				{
					return "0";
				}
			}
		}

        /// <summary>
        /// Status text of the loaded row. It falls back to an empty string, not "0", when the row
        /// count is not exactly one.
        /// </summary>
        public string Status
        {
            get
            {
                if (ds_object.Tables["t243individ"].Rows.Count == 1)
                {
                    return ds_object.Tables["t243individ"].Rows[0]["status"].ToString();
                }
                else
                {
                    return "";
                }
            }
        }

		/// <summary>
		/// AdvancedSearch and SimpleSearch splice extra columns in by replacing the literal text
		/// "from t243individ". That text must therefore appear exactly once here and be spelled
		/// exactly as written.
		/// </summary>
		public static string IndividSelect
		{
			get
			{
				return "select objectid, funksjon_objectid, reslager_k, status, status_k, kategori, kode,utstyr_k, tekn_text, fabrikat, type_bet, serienr,inst_aar, anskaff_aar, fabr_aar, lev_k, pris, valuta_k,image_id, url, merk, avskrivning, anskaff_date, levetid, opprettet_av, opprettet_dato,reol, seksjon, hylle, skuff, garanti_start, garanti_slutt,endret_av, endret_dato, parent_objectid, navn, timestamp, modell_nr, fabrikat_nr, altlev  from t243individ";
			}
		}

		/// <summary>
		/// Registers a delete command whose single positional parameter is bound to each deleted
		/// row's objectid. Any error while building the command is swallowed, so Save then goes on
		/// with whatever command the connection holds.
		/// </summary>
		private void SetIndivid_DeleteCommand()
		{
			try
			{
				string s_delcmd = "Delete from t243individ where objectid = ?";
				activeconn.NewDeleteCommand(s_delcmd);
				activeconn.NewParameter("Delete", "objectid", "int", 0);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Builds the insert command. Parameters are positional "?" markers, so the order of the
		/// NewParameter calls must match the column list one for one. The sizes match the column
		/// widths, for example 2000 for tekn_text and 3 for valuta_k.
		/// </summary>
		private void SetIndivid_InsertCommand()
		{
			try
			{
				string s_inscmd = "Insert into t243individ (objectid, funksjon_objectid, reslager_k, status, status_k, kategori, kode,utstyr_k, tekn_text, fabrikat, type_bet, serienr,inst_aar, anskaff_aar, fabr_aar, lev_k, pris, valuta_k,image_id, url, merk, avskrivning, anskaff_date, levetid, opprettet_av, opprettet_dato,reol, seksjon, hylle, skuff, garanti_start, garanti_slutt,endret_av, endret_dato, parent_objectid, navn, timestamp, modell_nr, fabrikat_nr, altlev) values (?, ?, ?, ?, ?, ?, ?,?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand(s_inscmd);
				activeconn.NewParameter("Insert", "objectid", "int", 0);
				activeconn.NewParameter("Insert", "funksjon_objectid", "int", 0);
				activeconn.NewParameter("Insert", "reslager_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "status", "varchar2", 255);
				activeconn.NewParameter("Insert", "status_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
				activeconn.NewParameter("Insert", "kode", "varchar2", 10);
				activeconn.NewParameter("Insert", "utstyr_k", "varchar2", 30);
				activeconn.NewParameter("Insert", "tekn_text", "varchar2", 2000);
				activeconn.NewParameter("Insert", "fabrikat", "varchar2", 60);
				activeconn.NewParameter("Insert", "type_bet", "varchar2", 40);
				activeconn.NewParameter("Insert", "serienr", "varchar2", 40);
				activeconn.NewParameter("Insert", "inst_aar", "int", 0);
				activeconn.NewParameter("Insert", "anskaff_aar", "int", 0);
				activeconn.NewParameter("Insert", "fabr_aar", "int", 0);
				activeconn.NewParameter("Insert", "lev_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "pris", "double", 0);
				activeconn.NewParameter("Insert", "valuta_k", "varchar2", 3);
				activeconn.NewParameter("Insert", "image_id", "int", 0);
				activeconn.NewParameter("Insert", "url", "varchar2", 255);
				activeconn.NewParameter("Insert", "merk", "varchar2", 1900);
				activeconn.NewParameter("Insert", "avskrivning", "varchar2", 10);
				activeconn.NewParameter("Insert", "anskaff_date", "date", 0);
				activeconn.NewParameter("Insert", "levetid", "double", 0);
				activeconn.NewParameter("Insert", "opprettet_av", "varchar2", 350);
				activeconn.NewParameter("Insert", "opprettet_dato", "date", 0);
				activeconn.NewParameter("Insert", "reol", "varchar2", 10);
				activeconn.NewParameter("Insert", "seksjon", "varchar2", 10);
				activeconn.NewParameter("Insert", "hylle", "varchar2", 10);
				activeconn.NewParameter("Insert", "skuff", "varchar2", 10);
				activeconn.NewParameter("Insert", "garanti_start", "date", 0);
				activeconn.NewParameter("Insert", "garanti_slutt", "date", 0);
				activeconn.NewParameter("Insert", "endret_av", "varchar2", 350);
				activeconn.NewParameter("Insert", "endret_dato", "date", 0);
				activeconn.NewParameter("Insert", "parent_objectid", "int", 0);
				activeconn.NewParameter("Insert", "navn", "varchar2", 255);
				activeconn.NewParameter("Insert", "timestamp", "varchar2", 30);
				activeconn.NewParameter("Insert", "modell_nr", "varchar2", 40);
				activeconn.NewParameter("Insert", "fabrikat_nr", "varchar2", 40);
				activeconn.NewParameter("Insert", "altlev", "varchar2", 500);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Builds the update command. Its set list uses the rows' current values, and the where
		/// clause matches the objectid and timestamp the row had when it was read. Because Save
		/// writes a fresh timestamp before updating, a row that someone else has saved in the
		/// meantime no longer matches, and the update finds no row.
		/// </summary>
		private void SetIndivid_UpdateCommand()
		{
			try
			{
				string s_upcmd = "Update t243individ set objectid = ?, funksjon_objectid = ?, reslager_k = ?, status = ?, status_k = ?, kategori = ?, kode = ?, utstyr_k = ?, tekn_text = ?, fabrikat = ?, type_bet = ?, serienr = ?, inst_aar = ?, anskaff_aar = ?, fabr_aar = ?, lev_k = ?, pris = ?, valuta_k = ?, image_id = ?, url = ?, merk = ?, avskrivning = ?, anskaff_date = ?, levetid = ?, opprettet_av = ?, opprettet_dato = ?, reol = ?, seksjon = ?, hylle = ?, skuff = ?, garanti_start = ?, garanti_slutt = ?, endret_av = ?, endret_dato = ?, parent_objectid = ?, navn = ?, timestamp = ?, modell_nr = ?, fabrikat_nr = ?, altlev = ? where objectid = ? and timestamp = ?";
				activeconn.NewUpdateCommand(s_upcmd);
				activeconn.NewParameterNew("Update", "objectid", "int", 0);
				activeconn.NewParameter("Update", "funksjon_objectid", "int", 0);
				activeconn.NewParameter("Update", "reslager_k", "varchar2", 10);
				activeconn.NewParameter("Update", "status", "varchar2", 255);
				activeconn.NewParameter("Update", "status_k", "varchar2", 10);
				activeconn.NewParameter("Update", "kategori", "varchar2", 10);
				activeconn.NewParameter("Update", "kode", "varchar2", 10);
				activeconn.NewParameter("Update", "utstyr_k", "varchar2", 30);
				activeconn.NewParameter("Update", "tekn_text", "varchar2", 2000);
				activeconn.NewParameter("Update", "fabrikat", "varchar2", 60);
				activeconn.NewParameter("Update", "type_bet", "varchar2", 40);
				activeconn.NewParameter("Update", "serienr", "varchar2", 40);
				activeconn.NewParameter("Update", "inst_aar", "int", 0);
				activeconn.NewParameter("Update", "anskaff_aar", "int", 0);
				activeconn.NewParameter("Update", "fabr_aar", "int", 0);
				activeconn.NewParameter("Update", "lev_k", "varchar2", 10);
				activeconn.NewParameter("Update", "pris", "double", 0);
				activeconn.NewParameter("Update", "valuta_k", "varchar2", 3);
				activeconn.NewParameter("Update", "image_id", "int", 0);
				activeconn.NewParameter("Update", "url", "varchar2", 255);
				activeconn.NewParameter("Update", "merk", "varchar2", 1900);
				activeconn.NewParameter("Update", "avskrivning", "varchar2", 10);
				activeconn.NewParameter("Update", "anskaff_date", "date", 0);
				activeconn.NewParameter("Update", "levetid", "double", 0);
				activeconn.NewParameter("Update", "opprettet_av", "varchar2", 350);
				activeconn.NewParameter("Update", "opprettet_dato", "date", 0);
				activeconn.NewParameter("Update", "reol", "varchar2", 10);
				activeconn.NewParameter("Update", "seksjon", "varchar2", 10);
				activeconn.NewParameter("Update", "hylle", "varchar2", 10);
				activeconn.NewParameter("Update", "skuff", "varchar2", 10);
				activeconn.NewParameter("Update", "garanti_start", "date", 0);
				activeconn.NewParameter("Update", "garanti_slutt", "date", 0);
				activeconn.NewParameter("Update", "endret_av", "varchar2", 350);
				activeconn.NewParameter("Update", "endret_dato", "date", 0);
				activeconn.NewParameter("Update", "parent_objectid", "int", 0);
				activeconn.NewParameter("Update", "navn", "varchar2", 255);
				activeconn.NewParameterNew("Update", "timestamp", "varchar2", 30);
				activeconn.NewParameter("Update", "modell_nr", "varchar2", 40);
				activeconn.NewParameter("Update", "fabrikat_nr", "varchar2", 40);
				activeconn.NewParameterNew("Update", "altlev", "varchar2", 500);

				// These last two parameters fill the two markers in the where clause, so they must
				// stay after all 40 set-list parameters.
				activeconn.NewParameterOld("Update", "objectid", "int", 0);
				activeconn.NewParameterOld("Update", "timestamp", "varchar2", 30);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Builds an empty t243individ table whose column names and types match the select list. It
		/// is used as the schema for new individuals before anything is loaded. If the table cannot
		/// be built, it returns null instead of throwing.
		/// </summary>
		public static DataTable IndividTable()
		{
			DataTable dt;
			try
			{
				dt = new DataTable("t243individ");
				dt.Columns.Add(new DataColumn("objectid", typeof(System.Int32)));
				dt.Columns.Add(new DataColumn("funksjon_objectid", typeof(System.Int32)));
				dt.Columns.Add(new DataColumn("reslager_k", typeof(System.String)));
				dt.Columns.Add(new DataColumn("status", typeof(System.String)));
				dt.Columns.Add(new DataColumn("status_k", typeof(System.String)));
				dt.Columns.Add(new DataColumn("kategori", typeof(System.String)));
				dt.Columns.Add(new DataColumn("kode", typeof(System.String)));
				dt.Columns.Add(new DataColumn("utstyr_k", typeof(System.String)));
				dt.Columns.Add(new DataColumn("tekn_text", typeof(System.String)));
				dt.Columns.Add(new DataColumn("fabrikat", typeof(System.String)));
				dt.Columns.Add(new DataColumn("type_bet", typeof(System.String)));
				dt.Columns.Add(new DataColumn("serienr", typeof(System.String)));
				dt.Columns.Add(new DataColumn("inst_aar", typeof(System.Int32)));
				dt.Columns.Add(new DataColumn("anskaff_aar", typeof(System.Int32)));
				dt.Columns.Add(new DataColumn("fabr_aar", typeof(System.Int32)));
				dt.Columns.Add(new DataColumn("lev_k", typeof(System.String)));
				dt.Columns.Add(new DataColumn("pris", typeof(System.Single)));
				dt.Columns.Add(new DataColumn("valuta_k", typeof(System.String)));
				dt.Columns.Add(new DataColumn("image_id", typeof(System.Int32)));
				dt.Columns.Add(new DataColumn("url", typeof(System.String)));
				dt.Columns.Add(new DataColumn("merk", typeof(System.String)));
				dt.Columns.Add(new DataColumn("avskrivning", typeof(System.String)));
				dt.Columns.Add(new DataColumn("anskaff_date", typeof(System.DateTime)));
				dt.Columns.Add(new DataColumn("levetid", typeof(System.Single)));
				dt.Columns.Add(new DataColumn("opprettet_av", typeof(System.String)));
				dt.Columns.Add(new DataColumn("opprettet_dato", typeof(System.DateTime)));
				dt.Columns.Add(new DataColumn("reol", typeof(System.String)));
				dt.Columns.Add(new DataColumn("seksjon", typeof(System.String)));
				dt.Columns.Add(new DataColumn("hylle", typeof(System.String)));
				dt.Columns.Add(new DataColumn("skuff", typeof(System.String)));
				dt.Columns.Add(new DataColumn("garanti_start", typeof(System.DateTime)));
				dt.Columns.Add(new DataColumn("garanti_slutt", typeof(System.DateTime)));
				dt.Columns.Add(new DataColumn("endret_av", typeof(System.String)));
				dt.Columns.Add(new DataColumn("endret_dato", typeof(System.DateTime)));
				dt.Columns.Add(new DataColumn("parent_objectid", typeof(System.Int32)));
				dt.Columns.Add(new DataColumn("navn", typeof(System.String)));
				dt.Columns.Add(new DataColumn("timestamp", typeof(System.String)));
				dt.Columns.Add(new DataColumn("modell_nr", typeof(System.String)));
				dt.Columns.Add(new DataColumn("fabrikat_nr", typeof(System.String)));
				dt.Columns.Add(new DataColumn("altlev", typeof(System.String)));
			}
			catch (Exception)
			{
				dt = null;
			}
			return dt;
		}

		/// <summary>
		/// Fills the t243individ table with the new DataTable
		/// </summary>
		protected override void CreateDataSet()
		{
		    // Must run before GetData or NewObject, because those write into the t243individ table
		    // and the related tables created here.
		    try
		    {
		        if (ds_object == null)
		        {
		            ds_object = new DataSet();
		        }
		        equipmenttable = IndividTable();
		        // The table is added as the same object kept in equipmenttable, so edits through
		        // either reference affect the same rows.
		        ds_object.Tables.Add(equipmenttable);
		        oRelTables = new cRelTables(activeconn);
		        oRelTables.t244individ_historikk_DataSet(ref ds_object);
		        oRelTables.t137uts_tekn_DataSet(ref ds_object);
		        // The same document table layout is added twice under two names. GetData fills the
		        // "_i" table with image entries and the "_d" table with document entries, and Save
		        // writes each one separately.
		        oRelTables.t114dok_utstyr_DataSet(ref ds_object, "t114dok_utstyr_i");
		        oRelTables.t114dok_utstyr_DataSet(ref ds_object, "t114dok_utstyr_d");
			}
			catch (Exception)
			{
				// On failure the whole DataSet is dropped. Later calls that index its tables will
				// then fail.
				ds_object = null;
			}
		}

		/// <summary>
		/// Needs a loaded or newly created row 0. It first makes utstyr_k equal to the requested
		/// property type, then adds the detail rows for that type under the current ObjectID, ready
		/// to be written by Save.
		/// </summary>
		public override void NewProperties(string s_proptype)
		{
			string s_protp = DSObject.Tables["t243individ"].Rows[0]["utstyr_k"].ToString();
			if (s_protp == null || s_protp.Length == 0 || s_protp != s_proptype)
			{
				DSObject.Tables["t243individ"].Rows[0]["utstyr_k"] = s_proptype;
			}
			oRelTables.InsertNewDetData(ref ds_object, s_proptype, Convert.ToInt32(ObjectID));
		}
		
		/// <summary>
		/// Move from one place to another, and creates a history 
		/// </summary>
		/// <param name="s_event">MoveToStore, MoveToPlant, MoveToDump</param>
		/// <param name="s_equip"></param>
		/// <param name="s_store"></param>
		/// <param name="dmoveddate"></param>
		/// <returns>Standardreturn, OK=Ok, or Error message</returns>
		public string Move(string s_event, string s_equip, string s_store, System.DateTime dmoveddate)
		{
			// The result is the text returned by the history insert, so callers see "OK" or that
			// error message. An event name outside the three handled ones leaves everything
			// unchanged and returns "OK".
			string s_ret = "OK";
			try
			{
				if (s_event == "MoveToStore")
				{
					// A history row is queued first, recording the move from the current function
					// object into store s_store. The row's location fields below change only if
					// that insert reports "OK", because the throw skips them.
					s_ret = oRelTables.InsertNewRow_t244individ_historikk(ref ds_object, sobjectid, cFunctions.ObjectIdToString(ds_object.Tables["t243individ"].Rows[0]["funksjon_objectid"]), "0", "0", s_store, dmoveddate);
					if (s_ret != "OK")
					{
						throw new cDBException(s_ret);
					}
					// The status text is built from the PALAGER message and the store name, and
					// status_k "L" marks the row as in store. funksjon_objectid is reset to "0"
					// because an individual in store is not attached to a function object.
					ds_object.Tables["t243individ"].Rows[0]["status"] = cJTApplicationText.GetUserMessage("PALAGER") + " - " + cCommonSQL.GetStoreName(activeconn, s_store);
					ds_object.Tables["t243individ"].Rows[0]["status_k"] = "L";
					ds_object.Tables["t243individ"].Rows[0]["funksjon_objectid"] = "0";
					ds_object.Tables["t243individ"].Rows[0]["reslager_k"] = s_store;
				}
				else if (s_event == "MoveToPlant")
				{
					// The "from" plant is the row's current funksjon_objectid, read here before
					// it is set to s_equip below.
					s_ret = oRelTables.InsertNewRow_t244individ_historikk(ref ds_object, sobjectid, cFunctions.ObjectIdToString(ds_object.Tables["t243individ"].Rows[0]["funksjon_objectid"]), s_equip, "0", "0", dmoveddate);
					if (s_ret != "OK")
					{
						throw new cDBException(s_ret);
					}
						
					// The status is the INUSEINPLANT message plus the full equipment name. It is
					// cut to 235 characters when longer, for example a 300-character text keeps
					// its first 235.
					string s_status = cJTApplicationText.GetUserMessage("INUSEINPLANT") + " - " + cCommonSQL.EquipmentNameFull(activeconn, s_equip);
					if (s_status.Length > 235)
					{
						s_status = s_status.Substring(0, 235);
					}
					ds_object.Tables["t243individ"].Rows[0]["status"] = s_status;
					// status_k "A" and reslager_k "0" mark the individual as attached to s_equip
					// and no longer in a store.
					ds_object.Tables["t243individ"].Rows[0]["status_k"] = "A";
					ds_object.Tables["t243individ"].Rows[0]["funksjon_objectid"] = s_equip;
					ds_object.Tables["t243individ"].Rows[0]["reslager_k"] = "0";
				}
				else if (s_event == "MoveToDump")
				{
					// "-1" is passed in the store position. GetToIndivid reads a reslager value of
					// "-1" as discarded, so later history displays show this move as a discard.
					s_ret = oRelTables.InsertNewRow_t244individ_historikk(ref ds_object, sobjectid, cFunctions.ObjectIdToString(ds_object.Tables["t243individ"].Rows[0]["funksjon_objectid"]), "0", "0", "-1", dmoveddate);
					if (s_ret != "OK")
					{
						throw new cDBException(s_ret);
					}
					ds_object.Tables["t243individ"].Rows[0]["status"] = cJTApplicationText.GetUserMessage("MDiscarded");
					ds_object.Tables["t243individ"].Rows[0]["status_k"] = "K";
					ds_object.Tables["t243individ"].Rows[0]["funksjon_objectid"] = "0";
					ds_object.Tables["t243individ"].Rows[0]["reslager_k"] = "NULL";
				}
			}
			catch (cDBException)
			{
			}
			catch (Exception)
			{
			}
			return s_ret;
		}

		/// <summary>
		/// If scat is longer than one character, its first character is the category and the rest
		/// is a store code. For example, "X17" gives category "X", store "17" and b_inuse true,
		/// which creates the individual directly in that store. Otherwise sParent decides the link:
		/// it is either a parent individual or an equipment object.
		/// </summary>
		public override void NewObject(string sParent, string scat, cNodeType call_node)
		{
			int newitemid = 0;
			string s_ret = "OK";
			try
			{
			    bool b_inuse = false;
			    string s_store = "";
                if (scat.Length > 1)
                {
                    b_inuse = true;
                    s_store = scat.Substring(1);
                    scat = scat.Substring(0, 1);                    
                }
				sobjcategory = scat;
				// The new objectid is drawn from the connection's id sequence before any row
				// exists. A failure here stops creation, and no row is added.
				s_ret = activeconn.NextObjectId(ref newitemid);
				if (s_ret != "OK")
				{
					throw new cDBException(s_ret);
				}
				string s_functiondescr = cCommonSQL.EquipmentNameFull(activeconn, sParent);
				equipmentrow = equipmenttable.NewRow();
				equipmentrow["objectid"] = newitemid;
                equipmentrow["kategori"] = scat;
			    int newparentutstyr = 0;
			    DataSet ds = new DataSet();
			    // Without a store, sParent is first looked up as an individual. If it is one, the
			    // new row becomes its sub-individual, and the status is the query's concatenated
			    // "Tilhører ..." description of that parent.
			    if (!b_inuse)
			    {
                    s_ret = activeconn.GetDataSet(ref ds, "t243individ", "select 'Tilhører ' || navn || ' - ' || fabrikat || ' - ' || type_bet || ' - ' || serienr from t243individ where objectid = " + SqlObjectId(sParent));
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        equipmentrow["parent_objectid"] = sParent;
                        equipmentrow["status"] = ds.Tables[0].Rows[0][0].ToString();
			        }
			        else
			        {
                        // If sParent is not an individual, it is checked against the utstyr table.
                        // When no match is found, newparentutstyr stays 0, and the row is created
                        // with no function object and no status.
                        s_ret = activeconn.GetInteger("select objid from utstyr where objid = " + SqlObjectId(sParent), ref newparentutstyr);
                        if (s_ret != "OK")
                        {
                            throw new cDBException(s_ret);
                        }
                        if (newparentutstyr != 0)
                        {
                            equipmentrow["funksjon_objectid"] = newparentutstyr;
                            string s_status = cJTApplicationText.GetUserMessage("INUSEINPLANT") + " - " + cCommonSQL.EquipmentNameFull(activeconn, newparentutstyr.ToString());
                            // Cut to 255 characters, the size of the status column.
                            if (s_status.Length > 255)
                            {
                                s_status = s_status.Substring(0, 255);
                            }
                            equipmentrow["status"] = s_status;                            
                        }
			        }
			    }
			    else
			    {
                    equipmentrow["status"] = cJTApplicationText.GetUserMessage("PALAGER") + " - " + cCommonSQL.GetStoreName(activeconn, s_store);
                    equipmentrow["status_k"] = "L";
                    equipmentrow["funksjon_objectid"] = "0";
                    equipmentrow["reslager_k"] = s_store;                    
			    }
			    // The row is added and sobjectid is set only when every lookup above succeeded. A
			    // cDBException is shown to the user and leaves the table without a new row. Other
			    // exception types are not caught here.
			    ds_object.Tables["t243individ"].Rows.Add(equipmentrow);
				sobjectid = newitemid.ToString();
			}
			catch (cDBException ex)
			{
                cUserMessage.ShowMessage( ex.JTMessage);
			}
		}

		/// <summary>
		/// Writes all pending changes in a fixed order. Deletes go child tables first and
		/// t243individ last, so the foreign keys hold. Updates go after that, and inserts go parent
		/// first, then children. The parent's objectid must exist before child rows can point to
		/// it. Returns "OK" or the database error text. A non-database exception is shown to the
		/// user, and its message is returned.
		/// </summary>
		public override string Save()
		{
			string returnstring = "OK";
			try
			{
				try
				{
					DataTable ind2derTable = ds_object.Tables["t243individ"];
					DataTable inderHistTable = ds_object.Tables["t244individ_historikk"];
					DataTable indTeknTable = ds_object.Tables["t137uts_tekn"];
					DataTable indDokDTable = ds_object.Tables["t114dok_utstyr_d"];
					DataTable indDokITable = ds_object.Tables["t114dok_utstyr_i"];
					#region DeletedRows
					if (ds_object.HasChanges(DataRowState.Deleted))	// NB! Her kan det være andre tabeller som er slettet 
					{												// som  må slettes først pga. referanser. (FKconstr)
						oRelTables.Set_t244individ_historikk_DeleteCommand();
						returnstring = activeconn.DeleteFromTable(ref inderHistTable);
						if (returnstring != "OK")
						{
						}
						oRelTables.Set_t137uts_tekn_DeleteCommand();
						returnstring = activeconn.DeleteFromTable(ref indTeknTable);
						if (returnstring != "OK")
						{
							throw new cDBException(returnstring);
						}
						oRelTables.Set_t114dok_utstyr_DeleteCommand();
						returnstring = activeconn.DeleteFromTable(ref indDokDTable);
						if (returnstring != "OK")
						{
							throw new cDBException(returnstring);
						}
						oRelTables.Set_t114dok_utstyr_DeleteCommand();
						returnstring = activeconn.DeleteFromTable(ref indDokITable);
						if (returnstring != "OK")
						{
							throw new cDBException(returnstring);
						}
						SetIndivid_DeleteCommand();
						returnstring = activeconn.DeleteFromTable(ref ind2derTable);
						if (returnstring != "OK")
						{
							throw new cDBException(returnstring);
						}
					}
					#endregion DeletedRows
					DataRow dr;
					if (ds_object.HasChanges(DataRowState.Modified))
					{
						// Every modified individual row gets the current time, the current user
						// and a new tick-based timestamp. The update's where clause still compares
						// against the timestamp the row was read with.
						for (int i = 0; i < ind2derTable.Rows.Count; i++)
						{
							dr = ind2derTable.Rows[i];
							if (dr.RowState == DataRowState.Modified)
							{
								dr["endret_dato"] = DateTime.Now;
								dr["endret_av"] = cStartData.JTUser;
								dr["timestamp"] = cFunctions.JTTicks().ToString();
								dr.EndEdit();
							}
						}
						SetIndivid_UpdateCommand();
						returnstring = activeconn.UpdateTable(ref ind2derTable);
						if (returnstring != "OK")
						{
							throw new cDBException(returnstring);
						}
						// Technical data updates are written in the same pass as the individual
						// update, and only when the DataSet reports modified rows.
						oRelTables.Set_t137uts_tekn_UpdateCommand();
						returnstring = activeconn.UpdateTable(ref indTeknTable);
						if (returnstring != "OK")
						{
							throw new cDBException(returnstring);
						}
					}
					if (ds_object.HasChanges(DataRowState.Added))
					{
						for (int i = 0; i < ind2derTable.Rows.Count; i++)
						{
							dr = ind2derTable.Rows[i];
							if (dr.RowState == DataRowState.Added)
							{
								// An added row with no objectid, such as one built by
								// CopyIndividual, gets a fresh id here. NewObject rows already
								// carry one and keep it.
								if (dr["objectid"].ToString().Length == 0)
								{
									int nextav = 0;
									returnstring = activeconn.NextObjectId(ref nextav);
									if (returnstring != "OK")
									{
										throw new cDBException(returnstring);
									}
									dr["objectid"] = nextav;
								}
								dr["opprettet_dato"] = DateTime.Now;
								dr["opprettet_av"] = cStartData.JTUser;
								dr["timestamp"] = cFunctions.JTTicks().ToString();
								dr.EndEdit();
							}
						}
						SetIndivid_InsertCommand();
						returnstring = activeconn.InsertIntoTable(ref ind2derTable);
						if (returnstring != "OK")
						{
							throw new cDBException(returnstring);
						}
						// Child rows that have no id yet are tied to the first row's objectid. This assumes the table
						// holds only the newly added individual. With several added rows, every
						// child row would point to row 0.
						string newInd = ind2derTable.Rows[0]["objectid"].ToString();
						oRelTables.Set_t244individ_historikk_InsertCommand();
						returnstring = activeconn.InsertIntoTable(ref inderHistTable);
						if (returnstring != "OK")
						{
							throw new cDBException(returnstring);
						}
						// Technical data rows keep any objid they already have, and only empty
						// ones are tied to newInd. Rows copied by CopyInidividual already hold the
						// copy's id.
						for (int i = 0; i < indTeknTable.Rows.Count; i++)
						{
							dr = indTeknTable.Rows[i];
							if (dr.RowState == DataRowState.Added && dr["objid"].ToString().Length == 0)
							{
								dr["objid"] = newInd;
							}
						}
						oRelTables.Set_t137uts_tekn_InsertCommand();
						returnstring = activeconn.InsertIntoTable(ref indTeknTable);
						if (returnstring != "OK")
						{
							throw new cDBException(returnstring);
						}
						// Unlike the technical data, every added document row is given newInd,
						// whatever objid it held before.
						for (int i = 0; i < indDokDTable.Rows.Count; i++)
						{
							dr = indDokDTable.Rows[i];
							if (dr.RowState == DataRowState.Added)
							{
								dr["objid"] = newInd;
							}
						}
						oRelTables.Set_t114dok_utstyr_InsertCommand();
						returnstring = activeconn.InsertIntoTable(ref indDokDTable);
						if (returnstring != "OK")
						{
							throw new cDBException(returnstring);
						}
						for (int i = 0; i < indDokITable.Rows.Count; i++)
						{
							dr = indDokITable.Rows[i];
							if (dr.RowState == DataRowState.Added)
							{
								dr["objid"] = newInd;
							}
						}
						oRelTables.Set_t114dok_utstyr_InsertCommand();
						returnstring = activeconn.InsertIntoTable(ref indDokITable);
						if (returnstring != "OK")
						{
							throw new cDBException(returnstring);
						}
					}
				}
				catch (cDBException ex)
				{
					// Database failures come back as their message text without being shown. The
					// caller decides what to display.
					returnstring = ex.JTMessage;
				}
				catch (Exception e)
				{
                    cUserMessage.ExceptionHandling(e);
                    returnstring = e.Message;
				}
			}
			finally
			{
			}
			return returnstring;
		}

		/// <summary>
		/// Loads by individual id, except when ObjectVariant is "SUBFORM", where the code is
		/// treated as a function object id.
		/// </summary>
		public override void GetData(string s_nodecode)
		{
			GetData(s_nodecode, false);
		}

		/// <summary>
		/// Get the data specified in the item identified with the s_nodecode.
		/// Fills the t243individ table and its related history, technical data and document tables.
		/// </summary>
		/// <param name="s_nodecode">UniqueNodeKey</param>
		public void GetData(string s_nodecode, bool b_eq)
		{
			string returnstring = "OK";
			try
			{
				try
				{
					// In subform mode, or when b_eq is true, s_nodecode is a function object id,
					// and the individual attached to it is looked up. If none is found, indid
					// stays 0, sobjectid becomes "0", and the selects below return no individual
					// row.
					if (ObjectVariant == "SUBFORM" || b_eq)
					{
						int indid = 0;
						returnstring = activeconn.GetInteger("select objectid from t243individ where funksjon_objectid = " + SqlObjectId(s_nodecode), ref indid);
						sobjectid = indid.ToString();
					}
					else
					{
						sobjectid = s_nodecode;
					}
					ObjectTableName = "t243individ";
					// The id is normalised once by SqlObjectId and reused in every select below. A
					// non-numeric id becomes NULL, and "= NULL" matches no rows.
					string s_objid = SqlObjectId(sobjectid);
					returnstring = activeconn.GetDataSet(ref ds_object, "t243individ", "select objectid, funksjon_objectid, reslager_k, status, status_k, kategori, kode,utstyr_k, tekn_text, fabrikat, type_bet, serienr,inst_aar, anskaff_aar, fabr_aar, lev_k, pris, valuta_k,image_id, url, merk, avskrivning, anskaff_date, levetid, opprettet_av, opprettet_dato,reol, seksjon, hylle, skuff, garanti_start, garanti_slutt,endret_av, endret_dato, parent_objectid, navn, timestamp, modell_nr, fabrikat_nr, altlev  from t243individ where objectid = " + s_objid);
					if (returnstring != "OK")
					{
						throw new cDBException(returnstring);
					}
					// History rows come back ordered by date, so the last row is the latest move.
					returnstring = activeconn.GetDataSet(ref ds_object, "t244individ_historikk", oRelTables.Select_t244individ_historikk + " where objectid = " + s_objid + " order by dato");
					if (returnstring != "OK")
					{
						throw new cDBException(returnstring);
					}
					returnstring = activeconn.GetDataSet(ref ds_object, "t137uts_tekn", oRelTables.Select_t137uts_tekn + " where objid = " + s_objid);
					if (returnstring != "OK")
					{
						throw new cDBException(returnstring);
					}
					// Image documents are loaded only if the user may select media. Without that
					// right, the "_i" table stays empty and Save has nothing of it to write.
					if (cStartData.CheckSelectPriv("media"))
					{
						returnstring = activeconn.GetDataSet(ref ds_object, "t114dok_utstyr_i", oRelTables.Select_t114dok_utstyr + " where objid = " + s_objid + " and dok_ref in (select dok_ref from t110dok_dokument where nvl(image_id,0) <> 0 or nvl(reg_som,'DOKUMENT') = 'BILDESERIE')");
						if (returnstring != "OK")
						{
							throw new cDBException(returnstring);
						}
                    }
					if (cStartData.CheckSelectPriv("dokument"))
					{
                        // For customer "2001" with department limits, ValidDepartments is inserted
                        // into the SQL as it stands, as a condition. This branch filters on
                        // the resolved individual id.
                        if (cStartData.CustomerID == "2001" && cStartData.ValidDepartments.Length > 0)
                        {
                            returnstring = activeconn.GetDataSet(ref ds_object, "t114dok_utstyr_d", oRelTables.Select_t114dok_utstyr + " where objid = " + s_objid + " and (dok_ref) in (select dok_ref from t110dok_dokument where (nvl(image_id,0) = 0 and nvl(reg_som,'DOKUMENT') not in ('BILDE', 'BILDESERIE')) and (" + cStartData.ValidDepartments + " or (jobbkat_k is null)))");
                            if (returnstring != "OK")
                            {
                                throw new cDBException(returnstring);
                            }
                        }
                        else
                        {
                            returnstring = activeconn.GetDataSet(ref ds_object, "t114dok_utstyr_d", oRelTables.Select_t114dok_utstyr + " where objid = " + s_objid + " and dok_ref in (select dok_ref from t110dok_dokument where nvl(image_id,0) = 0 and nvl(reg_som,'DOKUMENT') not in ('BILDE', 'BILDESERIE'))");
                            if (returnstring != "OK")
                            {
                                throw new cDBException(returnstring);
                            }
                        }
					}

					// A loaded row sets the object level to 1 and takes the category and property
					// type from the row. A non-empty parent_objectid other than "0" marks the
					// object as a sub-individual through ObjectVariant "SUBIND".
					if (ds_object.Tables["t243individ"].Rows.Count > 0)
					{
						i_objectlevel = 1;
						sobjcategory = ds_object.Tables["t243individ"].Rows[0]["kategori"].ToString();
						sobjproptype = ds_object.Tables["t243individ"].Rows[0]["utstyr_k"].ToString();
						if(ds_object.Tables["t243individ"].Rows[0]["parent_objectid"].ToString().Length > 0 && ds_object.Tables["t243individ"].Rows[0]["parent_objectid"].ToString() != "0")
						{
							ObjectVariant = "SUBIND";
						}
					}
					else
					{
						// "-1" marks that no individual row was found for the requested id.
						sobjectid = "-1";
					}
				}
				catch (cDBException ex)
				{
                    cUserMessage.ShowMessage( ex.JTMessage);
				}
				catch (Exception e)
				{
                    cUserMessage.ExceptionHandling(e);
				}

			}
			finally
			{
			}
		}

		/// <summary>
		/// Builds a new cIndividual, whose constructor creates empty tables with the same names. It
		/// copies every row of every table except the history, skipping objectid, objid and
		/// computed columns. Save then draws the new objectid, ties the child rows to it, and
		/// writes everything. The new id comes back through s_newindid, and the result is "OK" or
		/// the error text.
		/// </summary>
		public string CopyIndividual(ref string s_newindid, string s_newobjid)
		{
			string returnstring = "OK";
			try
			{
				try
				{
					cIndividual ind = new cIndividual(activeconn);
					foreach (DataTable inddt in ds_object.Tables)
					{
						foreach (DataRow dr in inddt.Rows)
						{
							if (inddt.TableName.ToLower() != "t244individ_historikk")
							{
								DataRow indminderdr = ind.DSObject.Tables[inddt.TableName].NewRow();
								foreach (DataColumn indminderdc in inddt.Columns)
								{
									if (indminderdc.ColumnName.ToLower() == "objectid")
									{
									}
									else if (indminderdc.ColumnName.ToLower() == "funksjon_objectid")
									{
										// The copy is attached to s_newobjid instead of the
										// original's function object.
										indminderdr[indminderdc.ColumnName] = s_newobjid;
									}
									else if (indminderdc.ColumnName.ToLower() == "objid")
									{
									}
									else if (indminderdc.ColumnName.Length > 7 && indminderdc.ColumnName.ToLower().Substring(0, 7) == "compute")
									{
									}
									else
									{
										indminderdr[indminderdc.ColumnName] = dr[indminderdc.ColumnName];
									}
								}
								ind.DSObject.Tables[inddt.TableName].Rows.Add(indminderdr);
							}						
						}
					}
					returnstring = ind.Save();
					if (returnstring != "OK")
					{
						throw new cDBException(returnstring);
					}
					// Row 0 is the copied individual, since it was the first row added to the new
					// instance's t243individ table.
					s_newindid = ind.DSObject.Tables["t243individ"].Rows[0]["objectid"].ToString();
				}
				catch (cDBException ex)
				{
					returnstring = ex.JTMessage;
				}
				catch (Exception ex)
				{
					returnstring = ex.Message;
				}
			}
			finally
			{
			}
			return returnstring;
		}

		/// <summary>
		/// Runs the whole delete inside one transaction: load the individual, mark it and its
		/// sub-individuals deleted, save, then commit. Any exception rolls back everything and
		/// returns its message.
		/// </summary>
		public static string DeleteIndividual(cDBConn activeconn, string s_objectid)
		{
			string returnstring = "OK";
			try
			{
				activeconn.BeginTransaction();
				cIndividual ind = new cIndividual(activeconn, s_objectid);
				if (ind != null)
				{
					returnstring = ind.DeleteData();
					if (returnstring != "OK")
						throw new Exception(returnstring);
					returnstring = ind.Save();
					if (returnstring != "OK")
						throw new Exception(returnstring);
					activeconn.Commit();
					ind.Dispose();
				}
			}
			catch (cDBException ex)
			{
				activeconn.Rollback();
				returnstring = ex.JTMessage;
			}
			catch (Exception ex)
			{
				activeconn.Rollback();
				returnstring = ex.Message;
			}
			return returnstring;
		}

		/// <summary>
		/// Deletes sub-individuals first and recursively. Each child whose parent_objectid is this
		/// individual is loaded, marked deleted and saved before this object's own rows are marked.
		/// Grandchildren are therefore removed before their parents. This object's rows are only
		/// marked deleted here and are removed from the database by the caller's Save.
		/// </summary>
		public override string DeleteData()
		{
			string returnstring = "OK";
			try
			{
				DataSet tempds = new DataSet();
                returnstring = activeconn.GetDataSet(ref tempds, "t243individ", "select objectid from t243individ where parent_objectid = " + SqlObjectId(cFunctions.ObjectIdToString(ds_object.Tables["t243individ"].Rows[0]["objectid"])));
				if (returnstring != "OK")
				{
					throw new cDBException(returnstring);
				}
				if (tempds.Tables[0].Rows.Count > 0)
				{
					cIndividual ind;
					foreach (DataRow tdr in tempds.Tables[0].Rows)
					{
						ind = new cIndividual(activeconn, cFunctions.ObjectIdToString(tdr["objectid"]));
						returnstring = ind.DeleteData();
						if (returnstring != "OK")
							throw new Exception(returnstring);
						returnstring = ind.Save();
						if (returnstring != "OK")
							throw new Exception(returnstring);
					}
				}
				tempds.Dispose();
				foreach (DataTable dt in ds_object.Tables)
				{
					foreach (DataRow dr in dt.Rows)
					{
						dr.Delete();
					}
				}
			}
			catch (cDBException ex)
			{
				returnstring = ex.JTMessage;
			}
			catch (Exception ex)
			{
				returnstring = ex.Message;
			}
			return returnstring;
		}

		/// <summary>
		/// Turns an id into a plain integer literal for SQL text. Surrounding spaces and a leading
		/// sign are allowed, so " 42 " gives "42" and "-5" gives "-5". Null or non-numeric input
		/// such as "12a" gives "NULL", so a comparison with it matches no rows.
		/// </summary>
		private static string SqlObjectId(string s_id)
		{
			long l_id;
			if (s_id != null && long.TryParse(s_id.Trim(), System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out l_id))
			{
				return l_id.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
			return "NULL";
		}

		/// <summary>
		/// Creates the empty DataSet and related tables only. Nothing is loaded.
		/// </summary>
		public cIndividual(cDBConn conn)
		{
			activeconn = conn;
			CreateDataSet();
		}

		/// <summary>
		/// Prepares an empty object for a new individual of category scat at level ilevel.
		/// NewObject is then expected to add its row.
		/// </summary>
		public cIndividual(cDBConn conn, string scat, int ilevel):this(conn)
		{                    
			sobjcategory = scat;
			i_objectlevel = ilevel;
			GetObjectConfig(scat, ilevel);
		}

		/// <summary>
		/// Loads an existing individual. Its configuration is read with the category and level that
		/// GetData took from the loaded row.
		/// </summary>
		public cIndividual(cDBConn conn, string s_obj):this(conn)
		{
			GetData(s_obj);
			GetObjectConfig(sobjcategory, i_objectlevel);
		}

        /// <summary>
        /// Describes one side of a history row as text. b_from picks the "fra_" columns, otherwise
        /// the "til_" columns; for example b_from true reads fra_reslager_k and
        /// fra_funksjon_objectid.
        /// </summary>
        public static string GetToIndivid(cDBConn conn, DataRow dr, bool b_from)
        {
            string s_ret;
            string s_prefix = "til";
            if (b_from)
            {
                s_prefix = "fra";
            }            
            string s_reslager = dr[s_prefix + "_reslager_k"].ToString();
            string s_indobj = cFunctions.ObjectIdToString(dr[s_prefix + "_funksjon_objectid"]);
            // Without a function object, the location is a store. A store value of "-1", written
            // by MoveToDump, is shown as discarded. When GetStoreName returns "NOTVALID", only the
            // store label is shown, without a name.
            if (s_indobj.Length == 0 || s_indobj == "0")
            {                                       
                if (s_reslager == "-1")
                {                        
                    s_ret = cJTApplicationText.GetUserMessage("MDiscarded");
                }
                else
                { 
                    string s_store = cCommonSQL.GetStoreName(conn, s_reslager);
                    if (s_store == "NOTVALID")
                    {
                        s_ret = cJTApplicationText.GetUserMessage("MStore");
                    }
                    else
                    {
                        s_ret = cJTApplicationText.GetUserMessage("MStore") + ": " + s_store;
                    }
                }
            }
            else
            {
                s_ret = cCommonSQL.EquipmentNameFull(conn, s_indobj);
                // A name lookup that returns exactly ". - " is replaced by the NOEQUIP message.
                if (s_ret == ". - ")
                {
                    s_ret = cJTApplicationText.GetUserMessage("NOEQUIP");
                }
            }
            return s_ret;
        }

		#region Static Select Methods

        /// <summary>
        /// Returns a cond to select correct class from install
		/// </summary>
		/// <param name="qry_list">an arraylist with arrays of length 3, text="WHERE", value="=", column="OBJID", typ="STR", text="Skade");</param>
		/// <returns>string</returns>
		public static string AdvancedSearch(cDBConn conn, ref DataSet ds, ArrayList qry_list, string scat)
		{
			// Returns "OK" or the database error text. Only cDBException is caught.
			string s_ret = "OK";
			try
			{
				string s_query = cObject.BuildAdvancedSearchWhere(qry_list, scat, "IND");
				// Single quotes in the category are doubled before it goes into the SQL literal,
				// so "A'B" becomes 'A''B'.
				string s_catvalue = (scat ?? "").Replace("'", "''");
                if (s_query.Length > 0)
			    {
                    // Matches individuals with no function object, or attached to an utstyr row
                    // whose individoppf is 'J', and of the given category. Any built search
                    // conditions are then joined with "and".
                    s_query = "((funksjon_objectid = 0 or funksjon_objectid is null) or funksjon_objectid in (select objid from utstyr where individoppf = 'J')) and kategori = '" + s_catvalue + "' and " + s_query;
			    }
                else
			    {
                    s_query = "((funksjon_objectid = 0 or funksjon_objectid is null) or funksjon_objectid in (select objid from utstyr where individoppf = 'J')) and kategori = '" + s_catvalue + "'";
			    }
				string s_selqry = cIndividual.IndividSelect;
				// Adds objectid, utstyr_k, endret_dato and the category under the fixed aliases
				// searchtype, searchdato and searchkategori after the normal column list.
				string s_select = s_selqry.Replace("from t243individ", ", objectid as objectid, utstyr_k as searchtype, endret_dato as searchdato, '" + s_catvalue + "' as searchkategori from t243individ");
				s_select = cFunctions.AddWhereAnd(s_select, s_query);
				s_ret = conn.GetDataSet(ref ds, "t243individ", s_select);
				if (s_ret != "OK")
				{
					throw new cDBException(s_ret);
				}
			}
			catch (cDBException ex)
			{
				s_ret = ex.JTMessage;
			}
			return s_ret;
		}

		/// <summary>
		/// Empty search text, or search text that yields no condition, returns "OK" without running
		/// a query or touching ds. Database errors are shown to the user and also returned.
		/// </summary>
		public static string SimpleSearch(cDBConn conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
		{
			string s_ret = "OK";
			try
			{
				string s_scat = usr_qry.ObjectCategory;
				if (s_value.Length > 0)
				{
					string s_query = BuildSimpleSearchWhere(s_value, usr_qry, "IND");
					if (s_query.Length > 0)
					{
						string s_catvalue = (s_scat ?? "").Replace("'", "''");
                        s_query = "((funksjon_objectid = 0 or funksjon_objectid is null) or funksjon_objectid in (select objid from utstyr where individoppf = 'J')) and kategori = '" + s_catvalue + "' and " + s_query;

						string s_qry = IndividSelect;
						string s_select = s_qry.Replace("from t243individ", ", objectid as objectid, utstyr_k as searchtype, endret_dato as searchdato, '" + s_catvalue + "' as searchkategori from t243individ");
						s_select = cFunctions.AddWhereAnd(s_select, s_query);
						s_ret = conn.GetDataSet(ref ds, "t243individ", s_select);
						if (s_ret != "OK")
						{
							throw new cDBException(s_ret);
						}
					}
				}
			}
			catch (cDBException ex)
			{
                cUserMessage.ShowMessage( ex.JTMessage);
			}
			return s_ret;
		}

		/// <summary>
		/// Returns the full ds for an specified individ
		/// </summary>
		/// <param name="ds"></param>
		/// <param name="s_objectid"></param>
		/// <returns></returns>
		public static string GetIndividHistory(cDBConn conn, ref DataSet ds, string s_objectid)
		{
            string s_ret = "OK";
            try
            {
			    // The first time window starts a hundred years back, so it covers all jobs before
			    // the first recorded move.
			    System.DateTime dtstart = DateTime.Now.AddYears(-100);
			    string sqlcmd = "select dato, fra_funksjon_objectid, til_funksjon_objectid from t244individ_historikk where objectid = " + SqlObjectId(s_objectid) + " order by dato";
			    DataSet myds = new DataSet();
			    s_ret = conn.GetDataSet(ref myds, "t244individ_historikk", sqlcmd);
			    if (s_ret != "OK")
			    {
				    throw new cDBException(s_ret);
			    }
			    if (myds.Tables.Count > 0 && myds.Tables[0].Rows.Count > 0)
			    {
                    string s_lastplant = "0"; // "0" representerer lager som fra-B-plant i historikk
				    Hashtable checkdates = new Hashtable();

				    // Walks the moves in date order. For each move, jobs at the plant the
				    // individual came from are loaded for the window between the previous move and
				    // this one. For example, with moves on D1 from 0 to 55 and on D2 from 55 to 0,
				    // it queries plant 0 up to D1, then plant 55 from D1 to D2.
				    for (int i = 0; i < myds.Tables[0].Rows.Count; i++)
				    {
					    DataRow dr = myds.Tables[0].Rows[i];
					    DateTime cd = Convert.ToDateTime(dr["dato"]);
					    s_lastplant = cFunctions.ObjectIdToString(dr["fra_funksjon_objectid"]);
					    // Plant, window start and window end form a key. A repeated key skips the
					    // query, so an identical window is not loaded twice.
					    if (checkdates.ContainsKey(s_lastplant + "#" + dtstart.ToString("dd.MM.yyyy") + "#" + cd.ToString("dd.MM.yyyy")))
					    {
					    }
					    else
					    {
						    // Dates are compared as Julian day numbers, so only the calendar day
						    // counts and the time of day is ignored, at both window ends
						    // inclusive.
						    string s_select = "select " + cJob.JobFields + " from t24jobb_historikk where objid = " + SqlObjectId(s_lastplant) + " and systemstatus = 'L' and to_number(to_char(pabegynt_dato,'J')) >= to_number(to_char(to_date('" + dtstart.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) and to_number(to_char(pabegynt_dato,'J')) <= to_number(to_char(to_date('" + cd.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J'))";
						    s_ret = conn.GetDataSet(ref ds, "t24jobb_historikk", s_select);
						    if (s_ret != "OK")
						    {
							    throw new cDBException(s_ret);
						    }
						    checkdates.Add(s_lastplant + "#" + dtstart.ToString("dd.MM.yyyy") + "#" + cd.ToString("dd.MM.yyyy"), null);
					    }
					    dtstart = cd;
					    // After the last move, s_lastplant switches to the move's destination so
					    // that the open-ended query below covers the current location.
					    if (i == myds.Tables[0].Rows.Count - 1)
					    {
						    s_lastplant = cFunctions.ObjectIdToString(dr["til_funksjon_objectid"]);
					    }
				    }
				    // Loads jobs at the current plant from the last move date onward, with no
				    // upper bound.
				    string s_lastdate = "select " + cJob.JobFields + " from t24jobb_historikk where objid = " + SqlObjectId(s_lastplant) + " and systemstatus = 'L' and to_number(to_char(pabegynt_dato,'J')) >= to_number(to_char(to_date('" + dtstart.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J'))";
				    s_ret = conn.GetDataSet(ref ds, "t24jobb_historikk", s_lastdate);
				    if (s_ret != "OK")
				    {
					    throw new cDBException(s_ret);
				    }
			    }
			    else
			    {
				    // With no recorded moves, only jobs at the individual's current function
				    // object are loaded. The nvl check skips this when the individual is not
				    // attached.
				    string s_jhist = "select " + cJob.JobFields + " from t24jobb_historikk where systemstatus = 'L' and objid in (select funksjon_objectid from t243individ where objectid = " + SqlObjectId(s_objectid) + " and nvl(funksjon_objectid,0) <> 0)";
				    s_ret = conn.GetDataSet(ref ds, "t24jobb_historikk", s_jhist);
				    if (s_ret != "OK")
				    {
					    throw new cDBException(s_ret);
				    }
			    }
                // Jobs registered directly on the individual are loaded as well, under the same
                // table name as the plant jobs.
                string s_status = "select " + cJob.JobFields + " from t24jobb_historikk where objid = " + SqlObjectId(s_objectid) + " and systemstatus = 'L'";
                s_ret = conn.GetDataSet(ref ds, "t24jobb_historikk", s_status);
			    if (s_ret != "OK")
			    {
				    throw new cDBException(s_ret);
                }
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage( ex.JTMessage);
            }
            return s_ret;
		}

        /// <summary>
        /// Copies an individual as a new individual.
        ///      - gets a new objectid for the copy.
        ///      - sets function object, store and parent individual when given.
        ///      - inherits all other values except the change user and date.
        ///      - copies the technical data and all child individuals.
        /// </summary>
        /// <param name="s_funksjonObjid">function object of the copy, or null to leave it empty</param>
        /// <param name="s_lagerId">store of the copy, or null to leave it empty</param>
        /// <param name="s_parentIndividId">parent individual of the copy, or null to leave it empty</param>
        /// <returns>int: objectid of the new individual</returns>
        internal int CopyInidividual(string s_funksjonObjid, string s_lagerId, string s_parentIndividId)
        {
            // The new id is returned even on failure. It stays 0 if the failure comes before an id
            // is drawn.
            string s_ret = "OK";
            int newindid = 0;
            try
            {
                // The transaction is committed at the end and rolled back on an error.
                activeconn.BeginTransaction();
                // Pending added rows are saved first, so the original has its objectid in the
                // database before children are looked up and the copy refers to it.
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    Save();
                }
                // Copy data in main object
                DataRow newdr = ds_object.Tables["t243individ"].NewRow();
                // Each column of row 0 is copied into the new row, with these exceptions: a new
                // objectid is drawn, the change user and date stay empty, and funksjon_objectid,
                // reslager_k and parent_objectid take the given values. For the last three, a null
                // argument leaves the column empty instead of copying the original's value.
                foreach (DataColumn dc in ds_object.Tables["t243individ"].Columns)
                {
                    if (dc.ColumnName.ToLower() == "objectid")
                    {
                        // find next autonumber number for insertion
                        s_ret = activeconn.NextObjectId(ref newindid);
                        if (s_ret != "OK")
                        {
                            throw new cDBException(s_ret);
                        }
                        newdr[dc.ColumnName] = newindid;
                    }
                    else if (dc.ColumnName.ToLower() == "endret_av")
                    { }
                    else if (dc.ColumnName.ToLower() == "endret_dato")
                    { }
                    else if (dc.ColumnName.ToLower() == "funksjon_objectid")
                    {
                        if (s_funksjonObjid != null)
                        {
                            newdr[dc.ColumnName] = s_funksjonObjid;
                        }
                    }
                    else if (dc.ColumnName.ToLower() == "reslager_k")
                    {
                        if (s_lagerId != null)
                        {
                            newdr[dc.ColumnName] = s_lagerId;
                        }
                    }
                    else if (dc.ColumnName.ToLower() == "parent_objectid")
                    {
                        if (s_parentIndividId != null)
                        {
                            newdr[dc.ColumnName] = s_parentIndividId;
                        }
                    }
                    else
                    {
                        newdr[dc.ColumnName] = ds_object.Tables["t243individ"].Rows[0][dc.ColumnName];
                    }
                }
                // The copy is appended after the original, so Rows[0] still refers to the original
                // in the child lookup below.
                ds_object.Tables["t243individ"].Rows.Add(newdr);

                // Copy tech data for the main object
                foreach (DataTable dt in ds_object.Tables)
                {
                    // NOTE: Requirements spec not available. As a result, only tech data is copied from the subobjects
                    if (dt.TableName.ToLower() != "t243individ" && dt.TableName.ToLower() != "t243individ_historikk")
                    {
                        if (dt.TableName.ToLower() == "t137uts_tekn")   //objectdocument is not copied!
                        {
                            // The row count is taken before the loop, so rows copied during the
                            // loop are not copied again. For example, 3 rows become 6, not an
                            // endless loop.
                            int tekncnt = dt.Rows.Count;
                            for (int i = 0; i < tekncnt; i++)
                            {
                                DataRow newtekndr = dt.NewRow();
                                foreach (DataColumn dc in dt.Columns)
                                {
                                    string s_value = dc.ColumnName;
                                    if (s_value.ToLower() == "objid")
                                    {
                                        newtekndr[s_value] = newindid;
                                    }
                                    else
                                    {
                                        newtekndr[s_value] = dt.Rows[i][s_value];
                                    }
                                }
                                dt.Rows.Add(newtekndr);
                            }
                        }
                    }
                }

                DataTable dtChildIndivids = new DataTable();
                // Children are found by the original's objectid. Each one is copied recursively
                // with the new individual as its parent, and then saved.
                string selChildIndivid = "select objectid from t243individ where parent_objectid = " + SqlObjectId(cFunctions.ObjectIdToString(ds_object.Tables["t243individ"].Rows[0]["objectid"]));
                s_ret = activeconn.GetDataTable(ref dtChildIndivids, selChildIndivid);
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }
                string s_childIndObjId = "";
                foreach (DataRow child in dtChildIndivids.Rows)
                {
                    s_childIndObjId = child[0].ToString();
                    cIndividual childIndivid = new cIndividual(activeconn, s_childIndObjId);
                    childIndivid.CopyInidividual(null, null, newindid.ToString());
                    childIndivid.Save();
                    childIndivid.Dispose();
                }

                // The new top-level rows are only added to ds_object here. Writing them uses Save,
                // as is done for each child above.
                activeconn.Commit();
            }
            catch (cDBException ex)
            {
                activeconn.Rollback();
                cUserMessage.ShowMessage( ex.JTMessage);
            }
            catch (Exception ex)
            {
                activeconn.Rollback();
                cUserMessage.ShowMessage( ex.Message);
            }
            return newindid;
        }

		#endregion Static Select Methods
	}
}
