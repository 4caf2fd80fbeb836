/*
 * Loads one article row from t45reserve_del, keyed on resdel_k, together with its related tables
 * into ds_object. It lets callers change those rows in memory and writes the changes back through
 * Save. The constructor sets activeconn and then calls CreateDataSet, which builds every table
 * schema through oRelTables. GetData fills those tables with queries on the same code. NewObject,
 * UpdatePrice, AddManual, AddStoreRelation, NewProperties and DeleteData only change rows in
 * memory; Save then writes deletions (children before the parent), then updates, then inserts
 * (parent first). The static members run single lookups, searches and FIFO calculations, or drive
 * instances the way DeleteArticle and SaveArticleList do, and they report results as "OK" or as
 * message text.
 */
using System;
using System.Data;
using System.Collections;

using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using FDVLib;

namespace FDVSQL {
	/// <summary>
	/// Data access for an article (spare part).
	/// </summary>
	public class cArticle : cObject  {

		#region Protected Methods
		/***********************************************************************
		 * Creates the ds_object for the specific object. Overwrite in subclass.  
		/**********************************************************************/		
		protected override void CreateDataSet() {
			// If any schema loader or the relation throws, ds_object is set to null. Later methods
			// dereference it, so GetData would then report that exception through its own catch.
			try { 
				ds_object = new DataSet();
				// oRelTables shares activeconn and is kept for GetData and Save, which use its
				// select strings and save methods, so CreateDataSet must run before either of
				// them.
				oRelTables = new cRelTables(activeconn);			
				oRelTables.t45reserve_del_DataSet(ref ds_object);
				// The literal table name "t234resdel_tekn" must match the literals used in
				// GetData, NewProperties and Save, because all of them look the table up by name.
				oRelTables.t234resdel_tekn_DataSet(ref ds_object, "t234resdel_tekn");
				oRelTables.t10bestillings_linje_DataSet(ref ds_object, cRelTables.Table_t10bestillings_linje);				
				// The same loader is called twice with different names, giving two tables of the
				// same shape: one for planned use and one for actual use.
				oRelTables.resdelbruk_DataSet(ref ds_object, cRelTables.Table_resdelbruk_planlagt);				
				oRelTables.resdelbruk_DataSet(ref ds_object, cRelTables.Table_resdelbruk_brukt);
				// Document links and image links share one loader and differ only by the dataset
				// table name; GetData fills them by reltype.
				oRelTables.ObjRelTekstDataSet(ref ds_object, cRelTables.Table_objekt_rel_tekst_i);
				oRelTables.ObjRelTekstDataSet(ref ds_object, cRelTables.Table_objekt_rel_tekst_d);
				oRelTables.t135ressurser_DataSet(ref ds_object, cRelTables.Table_t135ressurser_used_resdel);
				oRelTables.t45reserve_del_pa_lager_DataSet(ref ds_object);
				// The literal "t15erstatnings_del" must match the name used in GetData and Save.
				oRelTables.t15erstatnings_del_DataSet(ref ds_object, "t15erstatnings_del");
				oRelTables.t186ant_js_ressurser_DataSet(ref ds_object, cRelTables.Table_t186ant_js_ressurser_r);

				// Add Relations
				DataRelation relStore = new DataRelation("RES_STORE", ds_object.Tables[cRelTables.Table_t45reserve_del].Columns["resdel_k"],
					ds_object.Tables[cRelTables.Table_t45reserve_del_pa_lager].Columns["resdel_k"]);

				// A DataRelation created this way also adds a unique constraint on the parent
				// resdel_k and a foreign key on the child. A t45reserve_del_pa_lager row therefore
				// needs a resdel_k present in the parent table, or a null one.
				ds_object.Relations.Add(relStore);
			}
			catch (Exception)  {
				// Error when trying to create Dataset
				ds_object = null;
			}
		}

		/***********************************************************************
		 * Escapes a text value to be placed between quotes in a SQL statement
		/***********************************************************************/
		private static string SqlValue(string s_value) {
			// Null comes back unchanged, and concatenating it into a query yields empty quotes.
			// Otherwise each single quote is doubled, so "O'Ring" becomes "O''Ring".
			if (s_value == null)
				return s_value;
			return s_value.Replace("'", "''");
		}

		/***********************************************************************
		 * Reads all relevant data for the specific object
		/***********************************************************************/
		public override void GetData(string s_nodecode) {
			string res = "OK";
			// Reset at the start so that DeleteArticle and SaveArticleList, which read this field
			// after the call, see only this call's outcome.
			s_getdata_error = "OK";
			try {
				// Records the main table name in the base-class field before any query runs.
				s_objecttablename = cRelTables.Table_t45reserve_del;
				// The code is escaped once and then reused in every query below.
				string s_code = SqlValue(s_nodecode);

                // Each query fills one named table of ds_object. Any result other than "OK" is
                // thrown as a DatabaseException, which skips the remaining queries; tables filled
                // before that point keep their rows.
                res = activeconn.GetDataSet(ds_object, cRelTables.Table_t45reserve_del, cRelTables.Select_t45reserve_del + " where resdel_k = '" + s_code + "'");
				if (res != "OK")
					throw new DatabaseException(res);

				// Used rows come newest first and are then ordered by store.
				res = activeconn.GetDataSet(ds_object, cRelTables.Table_resdelbruk_brukt, "select objectid, kategori, status_k, dato, antall, resdel_k, reslager_k from resdelbruk_brukt where resdel_k = '" + s_code + "' order by dato desc, reslager_k");
				if (res != "OK")
					throw new DatabaseException(res);

				res = activeconn.GetDataSet(ds_object, cRelTables.Table_resdelbruk_planlagt, "select objectid, kategori, status_k, dato, antall, resdel_k, reslager_k from resdelbruk_planlagt where resdel_k = '" + s_code + "'  order by dato desc, reslager_k");
				if (res != "OK")
					throw new DatabaseException(res);

				// Only resource rows with restype 'R', this code and objectid 0 are loaded. This
				// is the table that AddManual adds to and DeleteData checks.
				res = activeconn.GetDataSet(ds_object, cRelTables.Table_t135ressurser_used_resdel, oRelTables.Select_t135ressurser + " where restype = 'R' and kode = '" + s_code + "' and objectid = 0 order by dato desc, rel_bestref_k desc, kode");
				if (res != "OK")
					throw new DatabaseException(res);

				res = activeconn.GetDataSet(ds_object, cRelTables.Table_t45reserve_del_pa_lager, cRelTables.Select_t45reserve_pa_lager_del + " where resdel_k = '" + s_code + "' order by reslager_k");
				if (res != "OK")
					throw new DatabaseException(res);

                res = activeconn.GetDataSet(ds_object, "t15erstatnings_del", oRelTables.Select_t15erstatnings_del + " where resdel_k = '" + s_code + "'");
				if (res != "OK")
					throw new DatabaseException(res);

                res = activeconn.GetDataSet(ds_object, cRelTables.Table_t186ant_js_ressurser_r, oRelTables.Select_t186ant_js_ressurser + " where kode = '" + s_code + "' and restype = 'R'");
				if (res != "OK")
					throw new DatabaseException(res);

                // Order lines are limited to the three listed status values and are sorted newest
                // delivery first, then by order and index.
                res = activeconn.GetDataSet(ds_object, cRelTables.Table_t10bestillings_linje, cRelTables.Select_t10bestillings_linje + " where resdel_k = '" + s_code + "' and status in ('M','D','R') order by levdato desc, bestref_k desc, indeks");
				if (res != "OK")
					throw new DatabaseException(res);
					
                res = activeconn.GetDataSet(ds_object, "t234resdel_tekn", oRelTables.Select_t234resdel_tekn + " where resdel_k = '" + s_code + "' order by tek_nr");
				if (res != "OK")
					throw new DatabaseException(res);

                // Both link tables are read from objekt_rel_tekst and split by reltype: RESDEL_DOC
                // rows go to the _d table and RESDEL_IMG rows to the _i table.
                res = activeconn.GetDataSet(ds_object, cRelTables.Table_objekt_rel_tekst_d, "select kode_1, kode_2, reltype from objekt_rel_tekst where kode_1 = '" + s_code + "' and reltype = 'RESDEL_DOC'");
				if (res != "OK")
					throw new DatabaseException(res);

                res = activeconn.GetDataSet(ds_object, cRelTables.Table_objekt_rel_tekst_i, "select kode_1, kode_2, reltype from objekt_rel_tekst where kode_1 = '" + s_code + "' and reltype = 'RESDEL_IMG'");
				if (res != "OK")
					throw new DatabaseException(res);
                    
				// When the base class reports the object as found, the first row of t45reserve_del
				// supplies the property type and object id, and the category is fixed to "RESDEL".
				if (ObjectFound) {					
					sobjproptype = ds_object.Tables[cRelTables.Table_t45reserve_del].Rows[0]["utstyr_k"].ToString();
					sobjectid = ds_object.Tables[cRelTables.Table_t45reserve_del].Rows[0]["resdel_k"].ToString();
					sobjcategory = "RESDEL";
				}
			}
			catch (DatabaseException e)  {
				// GetData never throws; it stores the message and also shows it, so callers must
				// check s_getdata_error.
				s_getdata_error = e.DatabaseMessage;
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}
			catch (Exception e)  {
				s_getdata_error = e.Message;
                cUserMessage.ShowMessage(e.Message);
			}
		}

		// Message from the last GetData failure, or "OK" when every query succeeded.
		private string s_getdata_error = "OK";

		/***********************************************************************
		 * Deletes data on client when it should be deleted
		/***********************************************************************/
		public override string DeleteData() {
			// Returns "OK" once every row is marked, or else the message that stopped the
			// deletion.
			string res = "OK";

			try {
				// Deletion must be cancelled if data is relevant
				// Check other tables before starting to delete
				DataTable dt_from_t45resdel_pa_lag = ds_object.Tables[cRelTables.Table_t45reserve_del_pa_lager];
				// The DataTableCollection indexer returns null for a name that is not in
				// ds_object, and the null checks below treat such a table as empty.
				DataTable dt_from_t135res_plan = ds_object.Tables[cRelTables.Table_t135ressurser_planned];
				DataTable dt_from_t135res_used = ds_object.Tables[cRelTables.Table_t135ressurser_used];
				DataTable dt_from_t135res_usedres = ds_object.Tables[cRelTables.Table_t135ressurser_used_resdel];
				// Deletion is refused when the article has any store rows or any resource rows.
				// The application text becomes the return value and no row is marked.
				if ((dt_from_t45resdel_pa_lag != null && dt_from_t45resdel_pa_lag.Rows.Count > 0) ||
					(dt_from_t135res_plan != null && dt_from_t135res_plan.Rows.Count > 0) ||
					(dt_from_t135res_used != null && dt_from_t135res_used.Rows.Count > 0) ||
					(dt_from_t135res_usedres != null && dt_from_t135res_usedres.Rows.Count > 0))
					throw new Exception(cJTApplicationText.GetUserMessage("CANNOTDELRESDELWITHDATA"));

				// Mark all rows in all datatables as deleted
				foreach (DataTable dt in ds_object.Tables) { 
					// Loaded rows become Deleted and stay in the tables, which is what Save's
					// deletion pass looks for.
					foreach (DataRow r in dt.Rows) {
						r.Delete();
					}
				}
			}
			catch (DatabaseException e)  {
				res = e.DatabaseMessage;
			}
			catch (Exception e)  {
				res = e.Message;
			}
			return res;
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Static method for deleting a specific article
		/// </summary>
		/// <param name="conn">The databsae connection</param>
		/// <param name="s_object">The object id to be deleted</param>
		/// <returns>OK if nothing gone wrong, error otherwise</returns>
		public static string DeleteArticle(DatabaseHandler conn, string s_object) {

			// The transaction is begun before the instance is created so that the Save below runs
			// inside it; any failure rolls it back and returns the message.
			string res = "OK";
			try {
				conn.BeginTransaction();

				cArticle ar = new cArticle(conn);
				if (ar != null) {

					// Get data based on sObject id
					ar.GetData(s_object);
					// GetData swallows its errors, so the stored error text is turned into an
					// exception here to reach the rollback.
					if (ar.s_getdata_error != "OK")
						throw new Exception(ar.s_getdata_error);
						
					// DeleteData refuses articles that still have store or resource rows, and its
					// message aborts the whole deletion.
					res = ar.DeleteData();
					if (res != "OK")
						throw new Exception(res);

					// Save changes
					res = ar.Save();
					if (res != "OK")
						throw new Exception(res);

					// Commit transaction
					conn.Commit();
					ar.Dispose();
				}
			}
			catch(DatabaseException e) {
				// RollBack, some error occured
				conn.Rollback();
				res = e.DatabaseMessage;
			}
			catch(Exception e) {
				conn.Rollback();
				res = e.Message;
			}

			return res;
		}

		/// <summary>
		/// Only the first t45reserve_del row changes, and prisdato is overwritten only for a
		/// non-blank date. For example, UpdatePrice(12.5, "EUR", "") sets pris and valuta_k but
		/// keeps prisdato. The change reaches the database only through a later Save.
		/// </summary>
		public void UpdatePrice(double d_price, string s_valuta, string s_lev_dato) {
			if (ObjectFound) {
				ds_object.Tables[cRelTables.Table_t45reserve_del].Rows[0]["pris"] = d_price;
				ds_object.Tables[cRelTables.Table_t45reserve_del].Rows[0]["valuta_k"] = s_valuta;
				if (s_lev_dato != null && s_lev_dato.Trim() != string.Empty)
					ds_object.Tables[cRelTables.Table_t45reserve_del].Rows[0]["prisdato"] = s_lev_dato;
				ds_object.Tables[cRelTables.Table_t45reserve_del].Rows[0].EndEdit();
			}
		}

		/***********************************************************************
		 * Calls a method that adds a new blank row 
		 * to the object table. Use this method to add a new object, not
		 * the dataset method.
		/**********************************************************************/		
		public override void NewObject(string sParent, string scat, cNodeType call_node) {
			// The new row starts with status "T" and the current time as statusdato, which Save's
			// insert pass keeps because statusdato is already filled.
			try {
				DataRow dr = ds_object.Tables[cRelTables.Table_t45reserve_del].NewRow();
				dr["status"] = "T";
				dr["statusdato"] = System.DateTime.Now;

				// Check if autolabel is used
				if (cStartData.GetJTParameter("AUT_ARTICLE") == "true") {
					string s_firstpart = cStartData.GetJTParameter("ARTICLE_PREFIX");
					string s_basisid = cStartData.GetJTParameter("ARTICLE_SIFFER");
					string s_lastpart = cStartData.GetJTParameter("ARTICLE_SUFFIX");

					// YEARTWO is tested first because it contains YEAR, and replacing YEAR first
					// would leave "TWO" behind. Substring(2) keeps the last two digits of the
					// four-digit year. When YEARTWO is present, a separate plain YEAR in the same
					// text is left as is.
					if (s_lastpart.IndexOf("YEAR") > -1) {
						if (s_lastpart.IndexOf("YEARTWO") > -1)
							s_lastpart = s_lastpart.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
						else
							s_lastpart = s_lastpart.Replace("YEAR", DateTime.Now.Year.ToString());
					}

					if (s_firstpart.IndexOf("YEAR") > -1) {
						if (s_firstpart.IndexOf("YEARTWO") > -1)
							s_firstpart = s_firstpart.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
						else
							s_firstpart = s_firstpart.Replace("YEAR", DateTime.Now.Year.ToString());
					}

					// The number series, the prefix and the suffix from the parameters go to
					// GetAutoNumber together with the table and key column, and its result becomes
					// resdel_k.
					string s_id = HelpClasses.GetAutoNumber(cRelTables.Table_t45reserve_del, "resdel_k", s_basisid, s_firstpart, s_lastpart);
					dr["resdel_k"] = s_id;
				}
				// The row is added in the Added state, so Save picks it up in its insert pass.
				ds_object.Tables[cRelTables.Table_t45reserve_del].Rows.Add(dr);
			}
			catch (DatabaseException e)  {
				// Only DatabaseException is caught here; other exceptions reach the caller.
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}
		}

		public override void NewProperties(string s_proptype) {

			// Needs a t45reserve_del row to be present, from GetData or NewObject; with an empty
			// table, Rows[0] throws.
			string s_from_proptype = DSObject.Tables[cRelTables.Table_t45reserve_del].Rows[0]["utstyr_k"].ToString();
			if (s_from_proptype == null || s_from_proptype.Length == 0 || s_from_proptype != s_proptype) {
				// Send object to oRelTables for insertion to table
				DSObject.Tables[cRelTables.Table_t45reserve_del].Rows[0]["utstyr_k"] = s_proptype;
			}

			// Send object to oRelTables for insertion to table
			oRelTables.InsertNewResdelDetData(ref ds_object, "t234resdel_tekn", s_proptype, ObjectID);
		}

		/// <summary>
		/// Adds a new receivelments
		/// </summary>
		/// <param name="s_best">Supplier offer ans record_key</param>
		/// <param name="s_store">Store for receivement</param>
		/// <param name="d_ant">Amount to be received</param>
		/// <param name="d_pris">Price of the article in receivenments</param>
		/// <param name="s_valuta">Pricecurrency of the article</param>
		public void AddReceivement(string s_best, string s_store, double d_ant, double d_pris,
			string s_valuta, string s_besk) {
			
			// The article is saved before the order is built, so the order line refers to an
			// article already written; if that fails, the message is shown and no order is
			// created.
			string s_err = Save();
			if (s_err != "OK") {
				cUserMessage.ShowMessage(s_err);
				return;
			}

			cOrder co = new cOrder(this.activeconn);
			// A separate cOrder on the same connection receives the receipt, keyed by this
			// article's resdel_k.
			co.NewObject("0", "MANUAL", null);
			string s_resdelid = ds_object.Tables[cRelTables.Table_t45reserve_del].Rows[0]["resdel_k"].ToString();
			co.AddReceivement(s_store, s_best, s_resdelid,
				d_ant, d_pris, s_valuta, s_besk);

			s_err = co.Save();
			if (s_err != "OK") {
				cUserMessage.ShowMessage(s_err);
				return;
			}
			// Rows.Clear removes the lines without marking them Deleted, so a later Save does not
			// delete them. The reload keeps only status 'M' lines, which is narrower than the
			// filter GetData uses.
			ds_object.Tables[cRelTables.Table_t10bestillings_linje].Rows.Clear();
			// Read new added data
			s_err = activeconn.GetDataSet(ds_object, cRelTables.Table_t10bestillings_linje, cRelTables.Select_t10bestillings_linje +
				" where resdel_k = '" + SqlValue(s_resdelid) + "' and status = 'M'");
			if (s_err != "OK")
				cUserMessage.ShowMessage(s_err);

		}

		/******************************************************************/
		// Add data for manual addings of used articles
		// Not related to other ressources
		/******************************************************************/
		public void AddManual(string s_req, string s_lager, double d_ant, 
			System.DateTime d_dato, string s_besk) {
			
			// The row goes into the objectid 0 resource table loaded by GetData. Only the five
			// given columns are set, and Save's insert pass supplies the article code.
			DataTable dt = ds_object.Tables[cRelTables.Table_t135ressurser_used_resdel];
			DataRow dr = dt.NewRow();

			dr["rekvisisjon"] = s_req;			
			dr["lager"] = s_lager;
			dr["antall"] = d_ant;			
			dr["dato"]= d_dato;
			dr["merknad"] = s_besk;
			
			dt.Rows.Add(dr);
		}


		/***********************************************************************
		 * Method for saving data
		/**********************************************************************/		
		public override string Save() {
			// Runs three passes in a fixed order: deletions, then updates, then inserts. Each step
			// throws on a result other than "OK", so later steps are skipped, and the message is
			// returned. No transaction is opened here; DeleteArticle wraps its call in one.
			string res = "OK";

			try {
				DataTable dt_tekn = ds_object.Tables["t234resdel_tekn"];
				DataTable dt_object = ds_object.Tables[cRelTables.Table_t45reserve_del];

				DataTable dt_t15res = ds_object.Tables["t15erstatnings_del"];

				// Handle deleted rows first
				if (ds_object.HasChanges(DataRowState.Deleted)) {

					// The same b_chk is passed by reference to both link-table deletions, so the
					// second call sees whatever the first one left in it.
					bool b_chk = false;
					res = oRelTables.Save_objekt_rel_tekst_delete(ref ds_object, cRelTables.Table_objekt_rel_tekst_i, ref b_chk);
					if (res != "OK")
						throw new DatabaseException(res);
					res = oRelTables.Save_objekt_rel_tekst_delete(ref ds_object, cRelTables.Table_objekt_rel_tekst_d, ref b_chk);
					if (res != "OK")
						throw new DatabaseException(res);
					res = oRelTables.Save_t186ant_js_ressurser_delete(ref ds_object);
					if (res != "OK")
						throw new DatabaseException(res);

                    // Each Set_..._Command call on oRelTables comes directly before the matching
                    // DeleteFromTable, UpdateTable or InsertIntoTable on the same table, and Save
                    // keeps that pairing for t15 and t234 in every pass.
                    oRelTables.Set_t15erstatnings_del_DeleteCommand();
					res = activeconn.DeleteFromTable(dt_t15res);
					if (res != "OK")
						throw new DatabaseException(res);

					oRelTables.Set_t234resdel_tekn_DeleteCommand();					
					res = activeconn.DeleteFromTable(dt_tekn);
					if (res != "OK")
						throw new DatabaseException(res);

					res = oRelTables.Save_t135ressurser_delete(ref ds_object);
					if (res != "OK")
						throw new DatabaseException(res);
					res = oRelTables.Save_t10bestillings_linje_delete(ref ds_object, cRelTables.Table_t10bestillings_linje);
					if (res != "OK")
						throw new DatabaseException(res);
					res = oRelTables.Save_t45reserve_del_pa_lager_delete(ref ds_object);
					if (res != "OK")
						throw new DatabaseException(res);

					// At last delete in parent table
					res = oRelTables.Save_t45reserve_del_delete(ref ds_object);
					if (res != "OK")
						throw new DatabaseException(res);
				}

				if (ds_object.HasChanges(DataRowState.Modified)) {

					// Before updating, any modified article row with a status but an empty
					// statusdato gets the current time. For example, status "T" with a blank date
					// is stamped now.
					for (int i = 0; i < dt_object.Rows.Count; i++) {
						DataRow row = dt_object.Rows[i];
						if (row.RowState == DataRowState.Modified) {
							if (row["status"].ToString().Length > 0 && row["statusdato"].ToString().Length == 0)
								row["statusdato"] = System.DateTime.Now;
							row.EndEdit();
						}	
					}


					res = oRelTables.Save_t45reserve_del_update(ref ds_object);
					if (res != "OK")
						throw new DatabaseException(res);

					res = oRelTables.Save_t45reserve_del_pa_lager_update(ref ds_object);
					if (res != "OK")
						throw new DatabaseException(res);

					res = oRelTables.Save_t10bestillings_linje_update(ref ds_object, cRelTables.Table_t10bestillings_linje);
					if (res != "OK")
						throw new DatabaseException(res);

					// Resource rows are updated with fixed arguments, and the current time is
					// given for both date parameters.
					res = oRelTables.Save_t135ressurser_update(ref ds_object, "U", "U", "0", System.DateTime.Now, System.DateTime.Now);
					if (res != "OK")
						throw new DatabaseException(res);

					oRelTables.Set_t234resdel_tekn_UpdateCommand();
					res = activeconn.UpdateTable(dt_tekn);
					if (res != "OK")
						throw new DatabaseException(res);

					oRelTables.Set_t15erstatnings_del_UpdateCommand();
					res = activeconn.UpdateTable(dt_t15res);
					if (res != "OK")
						throw new DatabaseException(res);

					// Do always check for related rows since some related rows
					// are findable if mapped to no 0 object
					res = oRelTables.Save_t186ant_js_ressurser_update(ref ds_object);
					if (res != "OK")
						throw new DatabaseException(res);
				}

				if (ds_object.HasChanges(DataRowState.Added)) {

					// Added article rows get the same statusdato stamp as in the update pass
					// before they are inserted.
					for (int i = 0; i < dt_object.Rows.Count; i++) {
						DataRow row = dt_object.Rows[i];
						if (row.RowState == DataRowState.Added) {
							if (row["status"].ToString().Length > 0 && row["statusdato"].ToString().Length == 0)
								row["statusdato"] = System.DateTime.Now;
							row.EndEdit();
						}	
					}


					// The parent is inserted first. Its code is read only after that call and is
					// then passed to every child insert so that the children carry the article's
					// key.
					res = oRelTables.Save_t45reserve_del_insert(ref ds_object);
					if (res != "OK")
						throw new DatabaseException(res);
					// i_datasetindex is a base-class field that picks which t45reserve_del row
					// supplies the key.
					string resdelid = ds_object.Tables[cRelTables.Table_t45reserve_del].Rows[i_datasetindex]["resdel_k"].ToString();

					res = oRelTables.Save_t45reserve_del_pa_lager_insert(ref ds_object, null, resdelid);
					if (res != "OK")
						throw new DatabaseException(res);

					res = oRelTables.Save_t10bestillings_linje_insert(ref ds_object, cRelTables.Table_t10bestillings_linje, 
						resdelid, null);
					if (res != "OK")
						throw new DatabaseException(res);

					res = oRelTables.Save_t135ressurser_insert(ref ds_object, "RESDEL", "U", 
						resdelid, System.DateTime.Now, System.DateTime.Now);
					if (res != "OK")
						throw new DatabaseException(res);

					oRelTables.Set_t234resdel_tekn_InsertCommand();
					res = activeconn.InsertIntoTable(dt_tekn);
					if (res != "OK")
						throw new DatabaseException(res);

					// A fresh b_chk is shared by the two link-table inserts, as in the deletion
					// pass.
					bool b_chk = false;
					res = oRelTables.Save_objekt_rel_tekst_insert(ref ds_object, cRelTables.Table_objekt_rel_tekst_i, resdelid, ref b_chk);
					if (res != "OK")
						throw new DatabaseException(res);
					res = oRelTables.Save_objekt_rel_tekst_insert(ref ds_object, cRelTables.Table_objekt_rel_tekst_d, resdelid, ref b_chk);
					if (res != "OK")
						throw new DatabaseException(res);
					res = oRelTables.Save_t15erstatnings_del_insert(ref ds_object, null, resdelid);
					if (res != "OK")
						throw new DatabaseException(res);
					res = oRelTables.Save_t186ant_js_ressurser_insert(ref ds_object, null);
					if (res != "OK")
						throw new DatabaseException(res);
				}
			}
			catch (DatabaseException e)  {
				res = e.DatabaseMessage;
			}
			catch (Exception e)  {
				res = e.Message;
			}
			
			return res;
		}

		/// <summary>
		/// Add a new store relation to the dataset
		/// </summary>
		/// <param name="s_store"></param>
		public void AddStoreRelation(string s_store) {

			// resdel_k is left empty here, which the RES_STORE foreign key allows. Save's insert
			// pass passes the article code to the store insert.
			DataRow rel = ds_object.Tables[cRelTables.Table_t45reserve_del_pa_lager].NewRow();

			rel["reslager_k"] = s_store;
			ds_object.Tables[cRelTables.Table_t45reserve_del_pa_lager].Rows.Add(rel);
		}

		/***********************************************************************
		 * Public Constructor basically setting the databaseconnection. 
		/**********************************************************************/		
		public cArticle(DatabaseHandler conn) {
			// activeconn must be set first, because CreateDataSet builds cRelTables from it.
			activeconn = conn;
			CreateDataSet();
		}

		#endregion

		#region Static Methods

		/*************************************************************
		 *  DATA ACCESS TO OTHER OBJECTS
		 *  These methods a generic data accsess methods not connected
		 *	to any objekt. Mainly used in search methods and code to 
		 *	name methods.
		 * ************************************************************/

		/// <summary>
		/// Static method that returns datarows from table t45reserve_del (Article)
		/// for an advanced search
		/// </summary>
		/// <param name="conn">The databaseconnection</param>
		/// <param name="ds">The dataset that receives the rows</param>
		/// <param name="qry_list">List of query parameters to build select string</param>
		/// <returns>OK if all is ok, error message otherwise</returns>
		public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, 
			ArrayList qry_list) {
			string res = "OK"; 
			
			try {
				// The where clause comes from the base-class helper using the query list, with
				// "RESDEL" for both type arguments.
				string s_where = BuildAdvancedSearchWhere(qry_list, "RESDEL", "RESDEL");
				// Three constant columns are spliced in before the text "from t45reserve_del".
				// This works only if the select string contains that exact lower-case text;
				// otherwise the SQL is left unchanged.
				string s_sql = cRelTables.Select_t45reserve_del.Replace(
					"from t45reserve_del", ", 'RESDEL' as searchtype, null as searchdato, 'RESDEL' as searchkategori" +
					" from t45reserve_del");
				s_sql = cFunctions.AddWhereAnd(s_sql, s_where);

				// Only DatabaseException is caught, and the error text is returned; other
				// exceptions reach the caller.
				res = conn.GetDataSet(ds, cRelTables.Table_t45reserve_del, s_sql);
				if (res != "OK")
					throw new DatabaseException(res);
			}
			catch (DatabaseException e) {
				res = e.DatabaseMessage;
			}
			return res;
		}

		/// <summary>
		/// Static method that returns data for a simple search in table t45_reserve_del (Article)
		/// </summary>
		/// <param name="conn">The databaseconnection</param>
		/// <param name="ds">The dataset that receives the rows</param>
		/// <param name="s_value">Search argument</param>
		/// <returns>OK if all is ok, error message otherwise</returns>
		public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, cUserQuery usr_qry) {
			string res = "OK";
		
			try {

				// An empty search value, or an empty where clause from the helper, runs no query
				// and returns "OK" with ds unchanged.
				if (s_value.Length > 0){

					string s_select = "";
					s_select = BuildSimpleSearchWhere(s_value, usr_qry, "RESDEL");
                    
					if (s_select.Length > 0) {
						string s_sql = cRelTables.Select_t45reserve_del.Replace(
							"from t45reserve_del",", 'RESDEL' as searchtype, null as searchdato, 'RESDEL' as searchkategori" +
							" from t45reserve_del");
						s_sql = cFunctions.AddWhereAnd(s_sql, s_select);
						// On failure res already holds the error text before the throw, so the
						// method both shows the message and returns it.
						res = conn.GetDataSet(ds, cRelTables.Table_t45reserve_del, s_sql);
						if (res != "OK")
							throw new DatabaseException(res);
					}
				}
			}
			catch (DatabaseException e)  {
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}

			return res;
		}

        /// <summary>
        /// Static method that returns the article code and name
        /// </summary>
        public static string ArticleInOrderName(
            DatabaseHandler conn, string s_text) {

            string res = "OK";

            try {
                DataSet ds = new DataSet();

                // The || operator joins code and name in SQL, so code "A1" with name "Bolt" yields
                // "A1 - Bolt".
                if (conn.GetDataSet(ds, cRelTables.Table_t45reserve_del, "select resdel_k || ' - ' || navn from t45reserve_del where resdel_k = '" + SqlValue(s_text) + "'") != "OK")
                    res = "Not defined";

                // When no row comes back, the input code is returned as is, and this also replaces
                // the "Not defined" set on a failed query. Exceptions are swallowed and leave res
                // at its last value.
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                    res = ds.Tables[0].Rows[0][0].ToString();
                }
                else
                    res = s_text;
            }
            catch (DatabaseException) { }
            catch (Exception) { }

            return res;
        }

        /// <summary>
        /// Static method that returns manufacturer
        /// </summary>
        public static string ArticleManufacturer(
            DatabaseHandler conn, string s_text) {

            string res = "OK";

            try {
                DataSet ds = new DataSet();

                // Follows the same pattern as ArticleInOrderName, but returns the fabrikat column,
                // or the input code when no row is found.
                if (conn.GetDataSet(ds, cRelTables.Table_t45reserve_del, "select fabrikat from t45reserve_del where resdel_k = '" + SqlValue(s_text) + "'") != "OK")
                    res = "Not defined";

                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                    res = ds.Tables[0].Rows[0][0].ToString();
                }
                else
                    res = s_text;
            }
            catch (DatabaseException) { }
            catch (Exception) { }

            return res;
        }

        /// <summary>
        /// Static method that returns the article type
        /// </summary>
        public static string ArticleType(
            DatabaseHandler conn, string s_text) {

            string res = "OK";

            try {
                DataSet ds = new DataSet();

                // Follows the same pattern, returning type_bet, or the input code when no row is
                // found.
                if (conn.GetDataSet(ds, cRelTables.Table_t45reserve_del, "select type_bet from t45reserve_del where resdel_k = '" + SqlValue(s_text) + "'") != "OK")
                    res = "Not defined";

                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                    res = ds.Tables[0].Rows[0][0].ToString();
                }
                else
                    res = s_text;
            }
            catch (DatabaseException) { }
            catch (Exception) { }

            return res;
        }

        /// <summary>
        /// Static method that returns the article model number
        /// </summary>
        public static string ArticleModel(
            DatabaseHandler conn, string s_text) {

            string res = "OK";

            try {
                DataSet ds = new DataSet();

                // Follows the same pattern, returning modell_nr, or the input code when no row is
                // found.
                if (conn.GetDataSet(ds, cRelTables.Table_t45reserve_del, "select modell_nr from t45reserve_del where resdel_k = '" + SqlValue(s_text) + "'") != "OK")
                    res = "Not defined";

                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                    res = ds.Tables[0].Rows[0][0].ToString();
                }
                else
                    res = s_text;
            }
            catch (DatabaseException) { }
            catch (Exception) { }

            return res;
        }

        /// <summary>
        /// Static method that returns the supplier type of the article
        /// </summary>
        public static string ArticleSupplierType(DatabaseHandler conn, string s_text) {

            string res = "OK";

            try {
                DataSet ds = new DataSet();

                // Follows the same pattern, returning alt_k, or the input code when no row is
                // found.
                if (conn.GetDataSet(ds, cRelTables.Table_t45reserve_del, "select alt_k from t45reserve_del where resdel_k = '" + SqlValue(s_text) + "'") != "OK")
                    res = "Not defined";

                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                    res = ds.Tables[0].Rows[0][0].ToString();
                }
                else
                    res = s_text;
            }
            catch (DatabaseException) { }
            catch (Exception) { }

            return res;
        }

        /// <summary>
        /// Static method that returns the first store of the article
        /// </summary>
        public static string GetArticleStore(DatabaseHandler conn, string s_resdel) {

            string res = "";

            try {
                DataSet ds = new DataSet();

                // Returns the lowest reslager_k for the article in sort order, or an empty string
                // when there is no row or the query fails.
                if (conn.GetDataSet(ds, cRelTables.Table_t45reserve_del_pa_lager, "select reslager_k from t45reserve_del_pa_lager where resdel_k = '" + SqlValue(s_resdel) + "' order by reslager_k") != "OK")
                    res = "";

                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                    res = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (DatabaseException) { }
            catch (Exception) { }

            return res;
        }
        #endregion

		/***********************************************************************
		 * Static method that get needed info for last reservation
		/**********************************************************************/
		public static void GetFIFOStartInfo(DatabaseHandler conn, string s_resdel_k, string s_reslager_k, 
			ref string s_nextbestref, ref string s_nextindeks, ref double d_pris, ref string s_valuta, ref double d_rest) {
			// Adds up the quantity taken out (restype 'R', status 'U') for the article in the
			// store. It then walks the delivered order lines oldest first, adding delivered minus
			// returned. The first line whose running total exceeds the amount taken out is where
			// the next withdrawal starts. Example: 7 taken out and lines delivering 5 and 4; after
			// the first line the total is 5 and not above 7, so that line is marked; after the
			// second it is 9, so the rest is 2 and the price is that line's pris divided by 4.
			string res = "OK";

			try {
				double d_antlagerbeh = 0;
                string s_sql = "select sum(antall) from t135ressurser where restype = 'R' and status = 'U' and kode = '" + SqlValue(s_resdel_k) +
					"' and lager = '" + SqlValue(s_reslager_k) + "'";

				string s_ant = "";
				res = conn.GetText(s_sql, ref s_ant);
				if (res != "OK")
					throw new DatabaseException(res);
				// When GetText yields empty text, for example when no rows match, the amount taken
				// out stays 0, and the first line with a positive quantity becomes the start.
				if (s_ant.Length > 0)
					d_antlagerbeh = System.Convert.ToDouble(s_ant);

				DataSet ds = new DataSet();
                res = conn.GetDataSet(ds, cRelTables.Table_t10bestillings_linje, cRelTables.Select_t10bestillings_linje +
                    " where status in ('M','FAKT','D') and resdel_k = '" + SqlValue(s_resdel_k) +
					"' and reslager_k = '" + SqlValue(s_reslager_k) + "' order by levdato");
				if (res != "OK")
					throw new DatabaseException(res);

				double d_anttmp = 0;
				bool b_ready = false;
				string s_bestref = "";
				string s_thisindeks = "";
				double d_prislev = 0;
				string s_valutakod = "";
				bool bNeedToSave = false;
				foreach (DataRow dr in ds.Tables[cRelTables.Table_t10bestillings_linje].Rows) {

					if (!b_ready) {

						double d_antlev = 0;

						if (dr["levant"].ToString().Length > 0)
							d_antlev = System.Convert.ToDouble(dr["levant"]);
					
						if (dr["returant"].ToString().Length > 0)
							d_antlev -= System.Convert.ToDouble(dr["returant"]);

						d_anttmp += d_antlev;

						// Lines before the starting line count as fully used; lines after it are
						// skipped, because b_ready stops further work.
						if (d_anttmp > d_antlagerbeh) {
							b_ready = true;
							s_bestref = dr["bestref_k"].ToString();
							s_thisindeks = dr["indeks"].ToString();
							s_valutakod = dr["valuta_k"].ToString();
							try {								
								// pris is divided by the line's net quantity to get a unit price;
								// a pris that cannot be converted gives 0.
								d_prislev = System.Convert.ToDouble(dr["pris"])/ d_antlev;
							}
							catch {
								d_prislev = 0;
							}
						}
						else {
							// Only lines with an empty or "N" flag are changed to "J" with the
							// current time; lines already flagged are left alone and cause no
							// save.
							if (dr["uttatt_lager"].ToString().Length == 0 ||
								dr["uttatt_lager"].ToString() == "N") {
								dr["uttatt_lager"] = "J";
								dr["uttatt_lager_dato"] = System.DateTime.Now;
								dr.EndEdit();
								bNeedToSave = true;
							}
						}
					}
				}

				// When no line exceeds the amount taken out, every ref output keeps the value the
				// caller passed in.
				if (b_ready) {

					s_nextbestref = s_bestref;
					s_nextindeks = s_thisindeks;
					d_rest = d_anttmp - d_antlagerbeh;
					d_pris = d_prislev;
					s_valuta = s_valutakod;
				}
				// Save changes related to used_at_store in datatable if needed
				if (bNeedToSave) {
					// The flag changes are written through a new cRelTables on the same
					// connection. Errors are shown to the user and not returned.
					cRelTables oRelTab = new cRelTables(conn);
					res = oRelTab.Save_t10bestillings_linje_update(ref ds, cRelTables.Table_t10bestillings_linje);
					if (res != "OK")
						throw new DatabaseException(res);
				}
			}
			catch (DatabaseException e)  {
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}
			catch (Exception e)  {
				cUserMessage.ShowMessage(e.Message);
			}			
		}

		/// <summary>
		/// Save data from dialog list
		/// </summary>
		/// <param name="ds">The dataset with the changed list</param>
		/// <returns>Database result</returns>
		public static string SaveArticleList(DatabaseHandler activeconn, ref DataSet ds) {

            string res = "OK";
			try {
				if (ds.HasChanges(DataRowState.Modified) || ds.HasChanges(DataRowState.Added) ||
					ds.HasChanges(DataRowState.Deleted)) {

					// GetChanges returns a copy holding only the changed rows. Deleted rows in it
					// keep only their Original version, which is why resdel_k is read with
					// DataRowVersion.Original below.
					DataTable dt = ds.Tables[cRelTables.Table_t45reserve_del].GetChanges();
					for (int i = 0; i < dt.Rows.Count; i++) {
						DataRow row = dt.Rows[i];
						if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified ||
							row.RowState == DataRowState.Deleted) {

							cArticle oArt = null;
							string s_mode = "";
							string s_id = "0";
							// Each changed list row is handled through its own cArticle: added
							// rows through NewObject, modified rows through GetData, deleted rows
							// through GetData followed by DeleteData.
							if (row.RowState == DataRowState.Added) {
								oArt = new cArticle(activeconn);
								oArt.NewObject("0", "", null);
								s_id = "0";
								if (oArt.DSObject.Tables[cRelTables.Table_t45reserve_del].Rows.Count > 0)
									s_mode = "I";
							}
							else if (row.RowState == DataRowState.Modified) {
								s_id = row["resdel_k"].ToString();
								oArt = new cArticle(activeconn);
								oArt.GetData(s_id);
								// s_mode is set only when the article row exists. Without it no
								// columns are copied, but Save still runs.
								if (oArt.DSObject.Tables[cRelTables.Table_t45reserve_del].Rows.Count > 0)
									s_mode = "U";
							}
							else if (row.RowState == DataRowState.Deleted) {
								s_id = row["resdel_k", DataRowVersion.Original].ToString();
								oArt = new cArticle(activeconn);
								oArt.GetData(s_id);
								if (oArt.s_getdata_error != "OK")
									throw new DatabaseException(oArt.s_getdata_error);
								if (oArt.DSObject.Tables[cRelTables.Table_t45reserve_del].Rows.Count > 0)
									s_mode = "D";

								res = oArt.DeleteData();
								if (res != "OK")
									throw new DatabaseException(res);
							}

							// (Modified Object, not deleted) for changing value in datatable
							if (oArt != null && s_mode.Length > 0) {
								
								DataTable dtx = oArt.DSObject.Tables[cRelTables.Table_t45reserve_del];
								if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified) {
									// For added or modified rows, only the columns that
									// ListColumnEditUpdate allows are copied from the list row
									// onto the article's first row.
									for (int j = 0; j < dt.Columns.Count; j++) {
										string s_col = dt.Columns[j].ColumnName;
										if (cFunctions.ListColumnEditUpdate(cRelTables.Table_t45reserve_del, s_col, true))
											dtx.Rows[0][s_col] = row[s_col];
									}
								}
							}

							oArt.ObjectMode = "List";
							res = oArt.Save();
							if (res != "OK")
								throw new DatabaseException(res);

							if (s_mode == "I")
								s_id = oArt.ObjectID;																		
						}
					}	
				}
			}
			catch (DatabaseException e)  {
				// Any failure calls Rollback on the connection and returns the message; this
				// method does not call BeginTransaction itself.
				activeconn.Rollback();
				res = e.DatabaseMessage;
			}
			catch (Exception e)  {
				activeconn.Rollback();
				res = e.Message;
			}

			return res;
		}

		/// <summary>
		/// Static method that gets the next article code based on code series
		/// from application text. The series is entered before
		/// the independent baseline.
		/// </summary>
        /// <param name="activeconn">The connection</param>
        /// <param name="s_series">The seriecode to be included</param>
		/// <returns>Next free article</returns>
		public static string GetNextArticleCode(DatabaseHandler activeconn, string s_series) {
			string res = "";

			try {

				int i_length = 6;
				// The automatic number uses the series "6" with an empty prefix and suffix and
				// must convert to an int. A non-numeric result throws, which is swallowed, so the
				// method returns an empty string.
				int i_index = System.Convert.ToInt32(HelpClasses.GetAutoNumber(cRelTables.Table_t45reserve_del, "resdel_k", "6", "", ""));

				// Only values strictly between 100000 and 200000, or between 300000 and 400000,
				// are accepted, and these are already six digits. For example, 150123 gives
				// "150123", while 250000 with series "7" falls through to "700001".
				if (i_index > 100000 && i_index < 200000)
					res = i_index.ToString().PadLeft(i_length,'0');
				else if (i_index > 300000 && i_index < 400000)
					res = i_index.ToString().PadLeft(i_length,'0');
				else
					res = s_series + "00001";
			}
			catch (DatabaseException e)  {
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}
			catch {}

			return res;
		}		
	}
}
