/*
 * Loads, edits, validates and saves an accounting voucher. The voucher is one header row in
 * t155konteringsbilag, its lines are in t156konteringselement and its copy recipients are in
 * t183bilag_kopi, all held in the inherited ds_object. A constructor builds the data set, loads
 * the current user's rights into static fields that every instance shares, and can read one
 * voucher through GetData, which also derives edit flags for that voucher. Save writes history,
 * validates lines and header, moves status between REG, FOR and BEH, and runs separate delete,
 * update and insert passes that also touch related order lines and an optional external transfer.
 * Static helpers build privilege filters and search SQL, and look up vouchers for order lines.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Globalization;
using JTDBConn;
using JTUserMessage;
using JTLib;
using NordeNia;

namespace WELDEBEX {
	/// <summary>
	/// Works on the inherited ds_object and activeconn. Row 0 of the header table is treated as the
	/// single voucher throughout, so every method that reads Rows[0] expects exactly one header row
	/// to be loaded or added.
	/// </summary>
	public class cInvoice:cObject {
		/// <summary>
		/// The read-only flags start true, so the voucher, its Går til field and its saksbehandler
		/// field stay locked until SetInvoicePrivilegies clears them.
		/// </summary>
		private bool b_bilag_ro = true;
		private bool b_ga_til_ro = true;
		private bool b_saksbeh_ro = true;
		/// <summary>
		/// Edit level handed to the line editing; SetInvoicePrivilegies sets it to ReadOnly,
		/// AvgiftAllowed, Allowed or Approved.
		/// </summary>
		private string s_priv_kontelem = "ReadOnly";
		/// <summary>
		/// Column list for reads and searches. It matches the columns InvoiceDataSet builds, but
		/// the insert and update commands leave out the attestert and godkjent columns, so this
		/// class reads those four and never writes them.
		/// </summary>
		private const string s_invoicefieldlist = "objectid, bilagsnummer, bilagsdato, bilaglopenr, fakturabelop," +
			"forfallsdato, person_k_ga_til, person_k_saksbeh, betalt_dato, firma_k_ga_til," +
			"filnavn, firma_k_saksbeh, lev_k, avtale_objectid, status, dato_for_status," +
			"merknad, historikk, saksbeh_oko, kategori, attestert_av, attestert_dato, godkjent_av, godkjent_dato, timestamp ";
		/// <summary>
		/// Header and line rows come from NewObject or GetData; the two table references are set in
		/// CreateDataSet.
		/// </summary>
		private DataRow invoicerow;
		private DataRow invoiceelementrow;
		private DataTable invoicetable;
		private DataTable invoiceelementtable;
		/// <summary>
		/// These static fields cache the logged-in user's J/N rights, initials, firm, attest code,
		/// privilege level and row filter. GetUserPrivilegies fills them once and every instance
		/// shares them.
		/// </summary>
		private static string s_ga_til;	
		private static string s_saksbeh;
		private static string s_kopi_til;
		private static string s_godkjenn;
		private static string s_initialer;
		private static string s_firm;
		private static string s_att_kode;
		private static string s_priv_user;
		private static string s_userwhere;
		/// <summary>
		/// Category starts as B. UpdateInvoicePrivilegies replaces it with the loaded kategori, and
		/// NewObject sets KOSTNAD. Save skips line and header validation for KOSTNAD and KOSTNAD_V.
		/// </summary>
		private string s_invoice_category = "B";
		private string s_priv_bilag;
		/// <summary>
		/// Snapshot of status, Går til and saksbehandler, taken by UpdateInvoicePrivilegies at load
		/// and after an update. SetInvoiceHistory compares the edited row against these values to
		/// detect changes.
		/// </summary>
		private string s_status_dette_bilag;
		private string s_ga_til_dette_bilag;
		private string s_saksbeh_dette_bilag;
		/// <summary>
		/// Set by callers before Save; every KOSTNAD save clears it again after use.
		/// </summary>
		private bool b_transferCostsOnSave = false;
		/// <summary>
		/// Write-only through InvoiceApproved and reset by GetData. When true, an update of a
		/// non-KOSTNAD voucher runs the contract maximum check and the transfer step.
		/// </summary>
		private bool b_invoiceApproved = false;
		private bool b_isgatil = false;
		/// <summary>
		/// Order line references from deleted voucher lines. They are gathered in the delete pass
		/// so the order lines can be marked after the rows are gone.
		/// </summary>
		private ArrayList al_deletednodes;

		/// <summary>
		/// Becomes true once SetInvoicePrivilegies finds that the user is this voucher's Går til
		/// person; that method never sets it back to false.
		/// </summary>
		public bool IsGaTil {
			get { return b_isgatil; }
			set { b_isgatil = value; }
		}

		public bool TranserCostsOnSave {
			get { return b_transferCostsOnSave; }
			set { b_transferCostsOnSave = value; }
		}

		public bool InvoiceApproved {
			set { b_invoiceApproved = value; }
		}

		public static string InvoiceFields {
			get { return s_invoicefieldlist; }
		}

		public static string InvoiceSelect
		{
			get { return "select " + InvoiceFields + " from t155konteringsbilag"; }
		}

		/// <summary>
		/// Raw J/N approve flag of the current user, null until GetUserPrivilegies has run.
		/// </summary>
		public static string Godkjenner {
			get { return s_godkjenn; }
		}

		public bool Bilag_ro {
			get { return b_bilag_ro; }
		}

		public bool GaTil_ro {
			get { return b_ga_til_ro; }
		}

		public bool SaksBeh_ro {
			get { return b_saksbeh_ro; }
		}   

		public string PrivKontelem {
			get { return s_priv_kontelem; }
		}

		public string AttCode {
			get { return s_att_kode; }
		}

		/// <summary>
		/// These four properties compare the cached static flags with J. They are therefore false
		/// before GetUserPrivilegies has run, or when the user was not found.
		/// </summary>
		public bool UserGaTil {
			get { return s_ga_til == "J"; }
		}

		public bool UserSaksbeh {
			get { return s_saksbeh == "J"; }
		}

		public bool UserGodkjenn {
			get { return s_godkjenn == "J"; }
		}

		public bool UserKopiTil {
			get { return s_kopi_til == "J"; }
		}

		public string InvoiceCategory {
			get { return s_invoice_category; }
		}

		public static string PersonInitialer {
			get { return s_initialer; }
		}

		/// <summary>
		/// Registers a delete by objectid on the connection. Save calls it right before
		/// DeleteFromTable so that the header delete uses this command.
		/// </summary>
		private void SetInvoice_DeleteCommand()
		{
			try {
				string s_cmd = "Delete from t155konteringsbilag where objectid = ?";
				activeconn.NewDeleteCommand(s_cmd);
				activeconn.NewParameter("Delete", "objectid", "int", 0);
			}
			catch (Exception e) {
				e.ToString();
			}	
		}

		/// <summary>
		/// Parameters are registered in the same order as the 21 placeholders. Adding a column
		/// means adding it at the matching position in both the SQL text and this list.
		/// </summary>
		private void SetInvoice_InsertCommand()
		{
			try {
				string s_cmd = "insert into t155konteringsbilag (objectid, bilagsnummer, bilagsdato, bilaglopenr, fakturabelop," +
					"forfallsdato, person_k_ga_til, person_k_saksbeh, betalt_dato, firma_k_ga_til," +
					"filnavn, firma_k_saksbeh, lev_k, avtale_objectid, status, dato_for_status," +
					"merknad, historikk, saksbeh_oko, kategori, timestamp) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand(s_cmd);
				activeconn.NewParameter("Insert", "objectid", "int", 0);
				activeconn.NewParameter("Insert", "bilagsnummer", "varchar2", 15);
				activeconn.NewParameter("Insert", "bilagsdato", "date", 0);
				activeconn.NewParameter("Insert", "bilaglopenr", "varchar2", 15);
				activeconn.NewParameter("Insert", "fakturabelop", "double", 0);
				activeconn.NewParameter("Insert", "forfallsdato", "date", 0);
				activeconn.NewParameter("Insert", "person_k_ga_til", "varchar2", 10);
				activeconn.NewParameter("Insert", "person_k_saksbeh", "varchar2", 10);
				activeconn.NewParameter("Insert", "betalt_dato", "date", 0);
				activeconn.NewParameter("Insert", "firma_k_ga_til", "varchar2", 30);
				activeconn.NewParameter("Insert", "filnavn", "varchar2", 256);
				activeconn.NewParameter("Insert", "firma_k_saksbeh", "varchar2", 30);
				activeconn.NewParameter("Insert", "lev_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "avtale_objectid", "int", 0);
				activeconn.NewParameter("Insert", "status", "varchar2", 3);
				activeconn.NewParameter("Insert", "dato_for_status", "date", 0);
				activeconn.NewParameter("Insert", "merknad", "varchar2", 1900);
				activeconn.NewParameter("Insert", "historikk", "varchar2", 1900);
				activeconn.NewParameter("Insert", "saksbeh_oko", "varchar2", 10);
				activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
				activeconn.NewParameter("Insert", "timestamp", "varchar2", 30);
			}
			catch (Exception e) {
				e.ToString();
			}	
		}

		/// <summary>
		/// Optimistic update: the set list takes new values, while the where clause binds the
		/// original objectid and timestamp through NewParameterOld. Save writes a fresh timestamp
		/// before updating, so a row changed elsewhere since loading no longer matches the old
		/// timestamp in the where clause.
		/// </summary>
		private void SetInvoice_UpdateCommand()
		{
			try {
				string s_cmd = "Update t155konteringsbilag set objectid = ?, bilagsnummer = ?, bilagsdato = ?, bilaglopenr = ?, fakturabelop = ?, " +
				"forfallsdato = ?, person_k_ga_til = ?, person_k_saksbeh = ?, betalt_dato = ?, firma_k_ga_til = ?, filnavn = ?, firma_k_saksbeh = ?, " +
				"lev_k = ?, avtale_objectid = ?, status = ?, dato_for_status = ?, merknad = ?, historikk = ?, saksbeh_oko = ?, " +
				"kategori = ?, timestamp = ? where objectid = ? and timestamp = ?" ;

				activeconn.NewUpdateCommand(s_cmd);
				activeconn.NewParameterNew("Update", "objectid", "int", 0);
				activeconn.NewParameter("Update", "bilagsnummer", "varchar2", 15);
				activeconn.NewParameter("Update", "bilagsdato", "date", 0);
				activeconn.NewParameter("Update", "bilaglopenr", "varchar2", 15);
				activeconn.NewParameter("Update", "fakturabelop", "double", 0);
				activeconn.NewParameter("Update", "forfallsdato", "date", 0);
				activeconn.NewParameter("Update", "person_k_ga_til", "varchar2", 10);
				activeconn.NewParameter("Update", "person_k_saksbeh", "varchar2", 10);
				activeconn.NewParameter("Update", "betalt_dato", "date", 0);
				activeconn.NewParameter("Update", "firma_k_ga_til", "varchar2", 30);
				activeconn.NewParameter("Update", "filnavn", "varchar2", 256);
				activeconn.NewParameter("Update", "firma_k_saksbeh", "varchar2", 30);
				activeconn.NewParameter("Update", "lev_k", "varchar2", 10);
				activeconn.NewParameter("Update", "avtale_objectid", "int", 0);
				activeconn.NewParameter("Update", "status", "varchar2", 3);
				activeconn.NewParameter("Update", "dato_for_status", "date", 0);
				activeconn.NewParameter("Update", "merknad", "varchar2", 1900);
				activeconn.NewParameter("Update", "historikk", "varchar2", 1900);
				activeconn.NewParameter("Update", "saksbeh_oko", "varchar2", 10);
				activeconn.NewParameter("Update", "kategori", "varchar2", 10);
				activeconn.NewParameterNew("Update", "timestamp", "varchar2", 30);
				activeconn.NewParameterOld("Update", "objectid", "int", 0);
				activeconn.NewParameterOld("Update", "timestamp", "varchar2", 30);
			}
			catch (Exception e) {
				e.ToString();
			}	
		}

		/// <summary>
		/// Builds an empty header table with the same columns, in the same order, as InvoiceFields;
		/// attestert_dato and godkjent_dato are typed as string here. Returns null if building
		/// fails.
		/// </summary>
		public DataSet InvoiceDataSet()

		{
			DataSet ds;
			try {
				ds = new DataSet();
				DataTable dt_tab= new DataTable("t155konteringsbilag");
				
				dt_tab.Columns.Add(new DataColumn("objectid", typeof(Int32)));
				dt_tab.Columns.Add(new DataColumn("bilagsnummer", typeof(string)));
				dt_tab.Columns.Add(new DataColumn("bilagsdato", typeof(DateTime)));
				dt_tab.Columns.Add(new DataColumn("bilaglopenr", typeof(string)));
				dt_tab.Columns.Add(new DataColumn("fakturabelop", typeof(Double)));
				dt_tab.Columns.Add(new DataColumn("forfallsdato", typeof(DateTime)));
				dt_tab.Columns.Add(new DataColumn("person_k_ga_til", typeof(string)));
				dt_tab.Columns.Add(new DataColumn("person_k_saksbeh", typeof(string)));
				dt_tab.Columns.Add(new DataColumn("betalt_dato", typeof(DateTime)));
				dt_tab.Columns.Add(new DataColumn("firma_k_ga_til", typeof(string)));
				dt_tab.Columns.Add(new DataColumn("filnavn", typeof(string)));
				dt_tab.Columns.Add(new DataColumn("firma_k_saksbeh", typeof(string)));
				dt_tab.Columns.Add(new DataColumn("lev_k", typeof(string)));
				dt_tab.Columns.Add(new DataColumn("avtale_objectid", typeof(Int32)));
				dt_tab.Columns.Add(new DataColumn("status", typeof(string)));
				dt_tab.Columns.Add(new DataColumn("dato_for_status", typeof(DateTime)));
				dt_tab.Columns.Add(new DataColumn("merknad", typeof(string)));
				dt_tab.Columns.Add(new DataColumn("historikk", typeof(string)));
				dt_tab.Columns.Add(new DataColumn("saksbeh_oko", typeof(string)));
				dt_tab.Columns.Add(new DataColumn("kategori", typeof(string)));
				dt_tab.Columns.Add(new DataColumn("attestert_av", typeof(string)));
				dt_tab.Columns.Add(new DataColumn("attestert_dato", typeof(string)));
				dt_tab.Columns.Add(new DataColumn("godkjent_av", typeof(string)));
				dt_tab.Columns.Add(new DataColumn("godkjent_dato", typeof(string)));
				dt_tab.Columns.Add(new DataColumn("timestamp", typeof(string)));
				ds.Tables.Add(dt_tab);
			}
			catch (Exception) {
				ds = null;
			}
			return ds;
		}

		/// <summary>
		/// Creates the header table, then lets cRelTables add the line and copy tables to the same
		/// data set. The line table reference is taken afterwards because that table exists only
		/// after the call. GetData and NewObject depend on these references.
		/// </summary>
		protected override void CreateDataSet() {
			try {
				ds_object = InvoiceDataSet();
				invoicetable = ds_object.Tables[TableNames.t155konteringsbilag];
				oRelTables = new cRelTables(activeconn);
				oRelTables.t156konteringselement_DataSet(ref ds_object);

				// Invoice copys
				oRelTables.t183bilag_kopi_DataSet(ref ds_object);

				invoiceelementtable = ds_object.Tables[TableNames.t156konteringselement];
			}
			catch (Exception) {
				ds_object = null;
			}
		}

		/// <summary>
		/// Adds a blank header row. Status is written to Rows[0], so this expects the header table
		/// to be empty beforehand. For call category KOST it also adds a blank line row, sets
		/// status REG and category KOSTNAD, and unlocks the Går til field.
		/// </summary>
		public override void NewObject(string sParent, string scat, cNodeType call_node)
		{
			try {
				invoicerow = invoicetable.NewRow();
				ds_object.Tables[TableNames.t155konteringsbilag].Rows.Add(invoicerow);

				if (scat == "KOST") {
					invoiceelementrow = invoiceelementtable.NewRow();
					ds_object.Tables[TableNames.t156konteringselement].Rows.Add(invoiceelementrow);
					ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["status"] = "REG";
					s_invoice_category = "KOSTNAD";
					b_ga_til_ro = false;
				}
			}
			catch (cDBException e1) {
				cUserMessage.ShowMessage(e1.JTMessage);
			}
			finally {
			}
		}
		
		/// <summary>
		/// Returns OK, or the user message of the first failed check. The checks run in order:
		/// jobt_objectid must be set and not 0, then activity code, type code, tax code (only at
		/// status GOD), then an amount in belop or netto_belop. Under setup SK the method also
		/// fills fields on dr, so it changes the row as well as checking it.
		/// </summary>
		private string CheckValidInvoiceElementData(DataRow dr, string s_status)
		{
			string s_res = "OK";

			if (dr["jobt_objectid"].ToString().Length == 0 || dr["jobt_objectid"].ToString() == "0") {
				s_res = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM"); 
			}
			else if (dr["aktivitets_kode"].ToString().Length == 0) {
				s_res = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOACC"); 
			}
			else if (dr["arts_kode"].ToString().Length == 0) {
				s_res = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOINVOICETYPE"); 
			}
			else if (dr["avgifts_kode"].ToString().Length == 0 && s_status == "GOD") {
				s_res = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOMVAAPP");
			}
			else if (dr["belop"].ToString().Length == 0 && dr["netto_belop"].ToString().Length == 0) {
				s_res = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOAMOUNT1"); 
			}
			else {
				// Outside setup SK a person and an order reference are required; under SK a text
				// is required instead.
				if (JTLib.cStartData.GetJTParameter("Bilagsoppsett") != "SK") {
					if (dr["person_k"].ToString().Length == 0) {
						s_res = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOPERSON"); 
					}
					else if (dr["bestref_k"].ToString().Length == 0) {
						s_res = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOBESTREF");
					}
					else if (dr["person_k"].ToString().Length == 0) {
						s_res = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOPERSON"); 
					}
				} 
				else {
					if (dr["tekst"].ToString().Length == 0) {
						s_res = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOTEXT");
					}
					else if (dr["person_k_ga_til"].ToString().Length == 0) {
						string s_res1 = "OK";
						try {
							DataSet ds = new DataSet();
							s_res1 = activeconn.GetDataSet(ref ds, TableNames.t146person, "select " + Field.ansv_kode + ", " + Field.person_k + ", " + Field.firma_k + " from " + TableNames.t146person + " where upper(" + Field.brukerid + ") = '" + SqlText(cStartData.JTUser.ToUpper()) + "' and " + Field.firma_k + " = 'INTERN' and " + Field.ansv_kode + " is not null");
							if (s_res1 != "OK") {
								throw new cDBException(s_res1);
							}
							else {
								if (ds.Tables[TableNames.t146person] != null && ds.Tables[TableNames.t146person].Rows.Count > 0) {
									dr[Field.person_k_ga_til] = ds.Tables[TableNames.t146person].Rows[0][Field.person_k];
									dr[Field.firma_k_ga_til] = ds.Tables[TableNames.t146person].Rows[0][Field.firma_k];
								}
								else {
									s_res = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOPERSONGATIL");
								}
							}
						}
						catch (cDBException) {
						}
						catch (Exception) {
						}
					}

					// The first check already made jobt_objectid non-empty, so this block runs for
					// every SK line that reaches here.
					if (dr["jobt_objectid"].ToString().Length > 0) {
						string s_res1 = "OK";
						try {
							string s_prosj_id = "";
							// The project reference is searched in three steps, skipping projects
							// with status S: by objid, then through the job history's prosjekt_k,
							// then through the job history's objid. An empty or NOTVALID result
							// falls back to the fixed reference 5000.
							s_prosj_id = HelpClasses.GetDBText("select prosj_ref from " + TableNames.t112dok_prosjekt + " where " + Field.status + " <> 'S' and " + Field.objid + " = " + SqlNumber(dr["jobt_objectid"].ToString())).ToString();
							if (s_prosj_id.Length == 0) {
								s_prosj_id = HelpClasses.GetDBText("select j.prosjekt_k from " + TableNames.t24jobb_historikk + " j, " + TableNames.t112dok_prosjekt + " p where p." + Field.status + " <> 'S' and j.prosjekt_k = p.prosj_ref and j.objectid = " + SqlNumber(dr["jobt_objectid"].ToString())).ToString();
								if(s_prosj_id.Length == 0) {
									s_prosj_id = HelpClasses.GetDBText("select " + Field.prosj_ref + " from " + TableNames.t112dok_prosjekt + " where " + Field.status + " <> 'S' and objid in (select objid from "+ TableNames.t24jobb_historikk + " where " + Field.objectid + " = " + SqlNumber(dr["jobt_objectid"].ToString()) + ")").ToString();
								}
							}
							if (s_prosj_id.Length > 0 && s_prosj_id != "NOTVALID") {
								dr["prosj_ref"] = s_prosj_id;
							}
							else {
								dr["prosj_ref"] = "5000";
							}							

							// The code from FindObjectCode overwrites the line's objekt_kode when
							// the two differ. If no code can be derived, the check fails with
							// OBJECTCODENOTEXITSTS.
							string s_obj_k = FindObjectCode(dr["jobt_objectid"].ToString());
							if (s_obj_k.Length > 0 && s_obj_k != "NOTVALID") {
								if (dr["objekt_kode"].ToString() != s_obj_k) {
									dr["objekt_kode"] = s_obj_k;
								}
							}							
							else {
								s_res = cJTApplicationText.GetUserMessage("OBJECTCODENOTEXITSTS");
							}
						}
						catch (cDBException) {
						}
						catch (Exception) {
						}
					}
				}
			}
			return s_res;
		}

		/// <summary>
		/// Requires a Går til person on dr. Under SK at status ATT or GOD, the voucher amount must
		/// equal the sum of line belop once both are rounded to two decimals. Status and amount are
		/// read from header row 0, not from dr.
		/// </summary>
		private string CheckValidInvoiceData(DataRow dr)
		{
			string s_res = "OK";

			if (dr[Field.person_k_ga_til].ToString().Length == 0) {
				s_res = cJTApplicationText.GetUserMessage("INVALIDDATAINV") + " " + cJTApplicationText.GetUserMessage("NOPERSONGATIL");
			}

			if (JTLib.cStartData.GetJTParameter("Bilagsoppsett") == "SK") {
				if (ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["status"].ToString() == "ATT" || ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["status"].ToString() == "GOD") {
					// -10 stands for any failed conversion, such as a missing amount, so the
					// comparison below reports a mismatch.
					double d_bel = -10;
					try {
						d_bel = System.Convert.ToDouble(ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["fakturabelop"]) - System.Convert.ToDouble(ds_object.Tables[TableNames.t156konteringselement].Compute("sum(belop)", ""));
					}
					catch {
						d_bel = -10;
					}

					if (d_bel.ToString("0.00",CultureInfo.InvariantCulture) != (0).ToString("0.00",CultureInfo.InvariantCulture)) {
						s_res = cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("CHANGEDAMOUNT1");
					}
				}
			}
			
			return s_res;
		}

		/// <summary>
		/// Moves the header between REG, FOR and BEH. Deleted rows and KOSTNAD or KOSTNAD_V
		/// vouchers are left alone, and ATT and GOD are never changed here. A saksbehandler moves
		/// REG to FOR, and a balanced voucher moves FOR to BEH. An unbalanced BEH falls back to FOR
		/// with a saksbehandler or to REG without one. An unbalanced FOR without a saksbehandler
		/// falls back to REG.
		/// </summary>
		private void SetInvoiceStatus()
		{
			if (ds_object.Tables[TableNames.t155konteringsbilag].Rows[0].RowState == DataRowState.Deleted || ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["kategori"].ToString() == "KOSTNAD" || ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["kategori"].ToString() == "KOSTNAD_V") {
			}
			else {
				if (ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["status"].ToString() == "REG") {
					if (ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["person_k_saksbeh"].ToString().Length > 0) {
						ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["status"] = "FOR";
					}
				}
				
				if (ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["status"].ToString() == "FOR" || ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["status"].ToString() == "BEH") {
					double d_bel = -10;
					try {
						d_bel = System.Convert.ToDouble(ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["fakturabelop"]) - System.Convert.ToDouble(ds_object.Tables[TableNames.t156konteringselement].Compute("sum(belop)", ""));
					}
					catch {
						d_bel = -10;
					}

					// Balance is judged on the two-decimal text. A voucher of 1000.00 against
					// lines summing to 999.996 leaves 0.004, which formats as 0.00, so the voucher
					// counts as balanced.
					if (d_bel.ToString("0.00",CultureInfo.InvariantCulture) == (0).ToString("0.00",CultureInfo.InvariantCulture)) {
						if (ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["status"].ToString() == "FOR" || ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["status"].ToString() == "REG") {
							ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["status"] = "BEH";
						}
					}
					else {
						if (ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["status"].ToString() == "BEH") {
							if (ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["person_k_saksbeh"].ToString().Length > 0) {
								ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["status"] = "FOR";
							}
							else {
								ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["status"] = "REG";
							}
						}
						else if (ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["status"].ToString() == "FOR") {
							if (ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["person_k_saksbeh"].ToString().Length == 0) {
								ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["status"] = "REG";
							}
						}
					}
				}
			}
		}

		public void InvoiceDataChanged() {
		}

		/// <summary>
		/// Builds the history from four segments: Går til changes, saksbehandler changes, added
		/// copy recipients and removed copy recipients. Each segment already in the old history is
		/// kept and extended. The field is rewritten only when something changed, and it then holds
		/// only these segments joined by CRLF. Errors are caught and are not passed to the caller.
		/// </summary>
		private void SetInvoiceHistory()
		{
			string s_res = "OK";
			// These locals shadow the static user fields of the same names.
			string s_ga_til = "";
			string s_saksbeh = "";
			string s_copy_to = "";
			string s_copy_add = "";
			string s_newhist = "";
			bool b_osave = false;
			
			try {
				string s_hist = ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["historikk"].ToString();
				string s_new_ga_til = ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["person_k_ga_til"].ToString();
				string s_new_saksbeh = ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["person_k_saksbeh"].ToString();

				// Går til
				int iPos1 = s_hist.IndexOf("Går til endret: ");
				int iPos2 = -1;
				// Example: the history holds 'Går til endret: AB - CD (fra - til).' and Går til
				// moves from CD to EF, so the segment becomes 'Går til endret: AB - CD, CD - EF
				// (fra - til).'. The end marker must follow the start text, otherwise Substring
				// throws and the history is left as it was.
				if (iPos1 > -1) {
					iPos2 = s_hist.IndexOf(" (fra - til).", iPos1);
					if (s_ga_til_dette_bilag != s_new_ga_til) {
						s_ga_til = s_hist.Substring(iPos1, iPos2 - iPos1) + ", " + s_ga_til_dette_bilag + " - " + s_new_ga_til + " (fra - til).";
						b_osave = true;
					}
					else {
						s_ga_til = s_hist.Substring(iPos1, iPos2 - iPos1) + " (fra - til).";
					}
				}
				else {
					if (s_ga_til_dette_bilag != s_new_ga_til) {
						s_ga_til = "Går til endret: " + s_ga_til_dette_bilag + " - " + s_new_ga_til + " (fra - til).";
						b_osave = true;
					}
				}

				// Saksbehandler
				iPos1 = s_hist.IndexOf("Saksbehandler endret: ");
				if (iPos1 > -1) {
					iPos2 = s_hist.IndexOf(" (fra - til).", iPos1);
					if (s_saksbeh_dette_bilag != s_new_saksbeh) {
						s_saksbeh = s_hist.Substring(iPos1, iPos2 - iPos1) + ", " + s_saksbeh_dette_bilag + " - " + s_new_saksbeh + " (fra - til).";
						b_osave = true;
					}
					else {
						s_saksbeh = s_hist.Substring(iPos1, iPos2 - iPos1) + " (fra - til).";
					}
				}
				else {
					if (s_saksbeh_dette_bilag != s_new_saksbeh) {
						s_saksbeh = "Saksbehandler endret: " + s_saksbeh_dette_bilag + " - " + s_new_saksbeh + " (fra - til).";
						b_osave = true;
					}
				}

				// Kopi til
				string s_res1 = "";
				string s_res2 = "";
				DataSet ds = new DataSet();
				
				// The copy recipients stored in the database are read fresh and compared by person
				// and firm with the edited copy table. sobjectid must already hold this voucher's
				// id.
				s_res = activeconn.GetDataSet(ref ds, TableNames.t183bilag_kopi, oRelTables.Select_t183bilag_kopi + " where " + Field.objectid + " = " + SqlNumber(sobjectid));
				
				DataTable oldtable = ds.Tables[0];
				DataTable newtable = ds_object.Tables[TableNames.t183bilag_kopi];

				//find fjernet/lagt til kopi_til
				if (oldtable.Rows.Count > 0) {
					// Old recipients with no matching live row in the edited table are collected
					// as removed, joined by semicolons. The later loop collects live edited rows
					// with no match among the old rows as added.
					for (int i = oldtable.Rows.Count - 1; i > -1; i--) {
						bool b_funnet = false;
						foreach (DataRow row in newtable.Rows) {
							if (row.RowState != DataRowState.Deleted) {
								if (row[Field.person_k].ToString() == oldtable.Rows[i][Field.person_k].ToString()
									&& row[Field.firma_k].ToString() == oldtable.Rows[i][Field.firma_k].ToString()) {
									b_funnet = true;
								}
							}
						}

						if (b_funnet == false) {
							if (s_res1.Length == 0) {
								s_res1 = oldtable.Rows[i][Field.person_k].ToString();
							}
							else {
								s_res1 = s_res1 + ";" + oldtable.Rows[i][Field.person_k].ToString();
							}
						}
					}
				}
				
				// The removed and added segments each end at the first full stop after their start
				// text.
				iPos1 = s_hist.IndexOf("Fjernet kopi til: ");
				if (iPos1 > -1) {
					iPos2 = s_hist.IndexOf(".",iPos1); 
					if (s_res1.Length > 0) {
						s_copy_to = s_hist.Substring(iPos1, iPos2 - iPos1) + ", " + s_res1 + ".";
						b_osave = true;
					}
					else {
						s_copy_to = s_hist.Substring(iPos1, iPos2 - iPos1) + ".";
					}
				}
				else {
					if (s_res1.Length > 0) {
						s_copy_to = "Fjernet kopi til: " + s_res1 + ".";
						b_osave = true;
					}
				}

				//find added to 
				if (newtable.Rows.Count > 0) {
					for (int i = newtable.Rows.Count - 1; i > -1; i--) {
						DataRow ndr = newtable.Rows[i];
						if (ndr.RowState != DataRowState.Deleted) {
							bool b_funnet = false;
							foreach (DataRow or in oldtable.Rows){
								if (or.RowState != DataRowState.Deleted) {
									if (or[Field.person_k].ToString() == ndr[Field.person_k].ToString()
									    && or[Field.firma_k].ToString() == ndr[Field.firma_k].ToString()) {
										b_funnet = true;
									}
								}
							}

							if (b_funnet == false) {
								if (s_res2.Length == 0) {
									s_res2 = newtable.Rows[i][Field.person_k].ToString();
								}
								else {
									s_res2 = s_res2 + ";" + newtable.Rows[i][Field.person_k].ToString();
								}
							}
						}
					}
				}

				iPos1 = s_hist.IndexOf("Lagt til kopi til: ");
				if (iPos1 > -1) {
					iPos2 = s_hist.IndexOf(".",iPos1);
					if (s_res2.Length > 0) {
						s_copy_add = s_hist.Substring(iPos1, iPos2 - iPos1) + ", " + s_res2 + ".";
						b_osave = true;
					}
					else {
						s_copy_add = s_hist.Substring(iPos1, iPos2 - iPos1) + ".";
					}
				}
				else {
					if (s_res2.Length > 0) {
						s_copy_add = "Lagt til kopi til: " + s_res2 + ".";
						b_osave = true;
					}
				}
		
				// Segments are joined in the order Går til, saksbehandler, added copies, removed
				// copies, with empty ones skipped, and the result replaces historikk.
				if (b_osave) {
					s_newhist = s_ga_til;
					if (s_newhist.Length > 0) {
						if (s_saksbeh.Length > 0) {
							s_newhist = s_newhist + "\r\n" + s_saksbeh;
						}
					}
					else {
						s_newhist = s_saksbeh;
					}

					if (s_newhist.Length > 0) {
						if (s_copy_add.Length > 0) {
							s_newhist = s_newhist + "\r\n" + s_copy_add;
						}
					}
					else {
						s_newhist = s_copy_add;
					}

					if (s_newhist.Length > 0) {
						if (s_copy_to.Length > 0) {
							s_newhist = s_newhist + "\r\n" + s_copy_to;
						}
					}
					else {
						s_newhist = s_copy_to;
					}
					
					// Skriv til t155konteringsbilag
					ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["historikk"] = s_newhist;
				}
			}
			catch (cDBException e) {
				s_res = e.JTMessage;
			}
			catch (Exception e) {
				s_res = e.Message;
			}
		}

		/// <summary>
		/// Derives an object code for a job or other object id. Job history and job specification
		/// ids are first mapped to their objid. The equipment code chain is then read, and the area
		/// code and object code are taken at positions counted back from NoOfEquipLevels. The
		/// result is the t153objektkode kode for that area followed by the first two characters of
		/// the object code.
		/// </summary>
		private string FindObjectCode(string s_obj)
		{
			string s_res = "OK";
			string s_object_knr = "";	
			string s_obj_2 = s_obj;
			string s_table = "";

			try{				
				s_table = GetObjectTable(activeconn, s_obj_2);
							
				if (s_table.ToLower() == TableNames.t24jobb_historikk) {
					cJob oJob = new cJob(activeconn, s_obj);
					if (oJob.ObjectFound == true) {
						s_obj_2 = oJob.DSObject.Tables[TableNames.t24jobb_historikk].Rows[0][Field.objid].ToString();	
					}
				}
				else if (s_table.ToLower() == TableNames.t29jobb_spesifikasjon) {
					cJobSpes oJobSpec = new cJobSpes(activeconn, s_obj);
					if (oJobSpec.ObjectFound == true) {
						s_obj_2 = oJobSpec.DSObject.Tables[TableNames.t29jobb_spesifikasjon].Rows[0][Field.objid].ToString();
					}
				}

				string[] arr_res = cCommonSQL.EquipmentCode(activeconn, s_obj_2);
				
				string s_omr_kode = arr_res[cStartData.NoOfEquipLevels - 6];
				string s_obj_kode = arr_res[cStartData.NoOfEquipLevels - 5];

				s_res = activeconn.GetText("select " + Field.kode + " from " + TableNames.t153objektkode + " where " + Field.omrade_k + " = '" + SqlText(s_omr_kode) + "' and nvl(" + Field.aar + ",2003) > 2001", ref s_object_knr);
				if (s_res != "OK") {
					throw new cDBException(s_res);
				}

				// Example: kode 12 and object code 3456 give 1234. An object code shorter than two
				// characters, or a NOTVALID lookup, gives NOTVALID. An exception returns whatever
				// had been built so far, which is empty if it happened before the lookup.
				if (s_obj_kode.Length > 1 && s_object_knr != "NOTVALID") {
					s_object_knr = s_object_knr + s_obj_kode.Substring(0, 2);
				}
				else {
					s_object_knr = "NOTVALID";
				}
			}
			catch{
			}
				return s_object_knr;
		}

		/// <summary>
		/// Returns OK, or the message of the first failure. It writes history, validates and
		/// resolves lines, then runs up to three passes chosen by what the data set holds: deleted
		/// rows, modified rows, then added rows. An exception thrown in any pass ends the method
		/// with its message.
		/// </summary>
		public override string Save()
		{
			string s_res = "OK";
			
			try {
				SetInvoiceHistory();
				DataTable dt = ds_object.Tables[TableNames.t155konteringsbilag];
				DataTable dt2 = ds_object.Tables[TableNames.t156konteringselement];
				DataRow dr;

				// Kontroller
				for (int j = 0; j < dt2.Rows.Count; j++) {
					dr = dt2.Rows[j];
					if (dr.RowState != DataRowState.Deleted) {
												
						// KOSTNAD and KOSTNAD_V vouchers skip line validation; all other vouchers
						// must pass CheckValidInvoiceElementData for the current header status.
						if (s_invoice_category == "KOSTNAD_V" || s_invoice_category == "KOSTNAD") {
						}
						else {
							s_res = CheckValidInvoiceElementData(dr, dt.Rows[0]["status"].ToString());
							if (s_res != "OK") {
								throw new Exception(s_res);
							}
						}

						// A job code typed without an id, or changed since loading, is resolved to
						// an objectid; an unknown code aborts the save.
						if (dr[Field.jobt_objectid].ToString().Length == 0 && dr[Field.jobt_kode].ToString().Length > 0 || (dr.RowState == DataRowState.Modified && dr["jobt_kode"].ToString() != dr["jobt_kode", DataRowVersion.Original].ToString())) {
							string s_jt_obj = cCommonSQL.GetDravoRiaObjidFromText(activeconn, dr[Field.jobt_kode].ToString(), true);
							if (s_jt_obj.Length > 0) {
								dr[Field.jobt_objectid] = s_jt_obj;
							}
							else {
								throw new cDBException(cJTApplicationText.GetUserMessage("JTCODENOTEXISTS"));
							}
						}						
					}
				}

				// Deleted objects:
				if (ds_object.HasChanges(DataRowState.Deleted)) {
					// Delete pass: copy rows go first, then voucher lines, then the header, so
					// child rows are removed before the header they belong to.
					s_res = oRelTables.Save_t183bilag_kopi_delete(ref ds_object);
					if (s_res != "OK") {
						throw new cDBException(s_res);
					}

					//Store nodes which to update status on in related orders					
					if (al_deletednodes == null) {
						al_deletednodes = new ArrayList();
					}
					else {
						al_deletednodes.Clear();
					}
					// Order references are read from the Original version, the only version a
					// deleted row still exposes. Only lines with both a reference and an index are
					// kept.
					foreach (DataRow row in dt2.Rows) {
						if (row.RowState == DataRowState.Deleted) {
							if (row["bestref_k", DataRowVersion.Original].ToString().Length > 0 && row["bestref_k_indeks", DataRowVersion.Original].ToString().Length > 0) {
								deletedlines obj = new deletedlines();
								obj.bestref_k = row[Field.bestref_k, DataRowVersion.Original].ToString();
								obj.indeks = row[Field.bestref_k_indeks, DataRowVersion.Original].ToString();
								al_deletednodes.Add(obj);
							}
						}
					}

					oRelTables.Set_t156konteringselement_DeleteCommand();
					s_res = activeconn.DeleteFromTable(ref dt2);
					if (s_res != "OK") {
						throw new cDBException(s_res);
					}
					
					// For a deleted header, SetInvoiceStatus does nothing and the status stamp is
					// skipped; otherwise a changed status gets a new dato_for_status.
					SetInvoiceStatus();						
					if (ds_object.Tables[TableNames.t155konteringsbilag].Rows[0].RowState != DataRowState.Deleted && ds_object.Tables[TableNames.t155konteringsbilag].Rows[0][Field.status].ToString() != ds_object.Tables[TableNames.t155konteringsbilag].Rows[0][Field.status, DataRowVersion.Original].ToString()) {
						ds_object.Tables[TableNames.t155konteringsbilag].Rows[0][Field.dato_for_status] = DateTime.Now;
						ds_object.Tables[TableNames.t155konteringsbilag].Rows[0].EndEdit();
					}	
					
					SetInvoice_DeleteCommand();
					s_res = activeconn.DeleteFromTable(ref dt);
					if (s_res != "OK") {
						throw new cDBException(s_res);
					}

					UpdateDeletedRelatedOrders();
				}

				// Modified df
				if (ds_object.HasChanges(DataRowState.Modified)) {
					// Modified pass. A KOSTNAD voucher at GOD must have a complete first line,
					// otherwise TransferredCostPlaced throws and the save stops with that message.
					if (dt.Rows[0][Field.status].ToString() == "GOD" && (s_invoice_category == "KOSTNAD" || s_invoice_category == "KOSTNAD_V")) {
						TransferredCostPlaced("Save");
					}

					for (int j = 0; j < dt2.Rows.Count; j++) {
						dr = dt2.Rows[j];
						if (dr.RowState == DataRowState.Modified) {

							if (s_invoice_category == "KOSTNAD_V" || s_invoice_category == "KOSTNAD") {
							}
							else {
								s_res = CheckValidInvoiceElementData(dr, dt.Rows[0][Field.status].ToString());
								if (s_res != "OK") {
									throw new Exception(s_res);
								}
							}

							// Under SK, a line with a Går til person belongs to firm INTERN, and
							// its objekt_kode is always derived again from the job.
							if (JTLib.cStartData.GetJTParameter("Bilagsoppsett") == "SK") {
								if (dr["person_k_ga_til"].ToString().Length > 0) {
									dr["firma_k_ga_til"] = "INTERN";
								}
								if (dr["jobt_objectid"].ToString().Length > 0) {
									string s_obj_k = FindObjectCode(dr["jobt_objectid"].ToString());
									if (s_obj_k.Length > 0 && s_obj_k != "NOTVALID") {
										dr["objekt_kode"] = s_obj_k;
									}
									else {
										throw new cDBException("OBJECTCODENOTEXITSTS"); 
									}
								}
							}
							dr.EndEdit();
						}
					}

					// Header rows get validation unless they are KOSTNAD, the internal firm on
					// both person fields, and a new timestamp from JTTicks. The update command
					// writes this timestamp while matching on the old one.
					for (int i = 0; i < dt.Rows.Count; i++) {
						dr = dt.Rows[i];
						if (dr.RowState == DataRowState.Modified) {
							if (s_invoice_category == "KOSTNAD" || s_invoice_category == "KOSTNAD_V") {
							}
							else {
								s_res = CheckValidInvoiceData(dr);		
								if (s_res != "OK") {
									throw new Exception(s_res);
								}
							}
							
							if (dr["person_k_ga_til"].ToString().Length > 0) {
								dr["firma_k_ga_til"] = "INTERN";
							}
							if (dr["person_k_saksbeh"].ToString().Length > 0) {
								dr["firma_k_saksbeh"] = "INTERN";
							}
							dr["timestamp"] = cFunctions.JTTicks().ToString();
							dr.EndEdit();
						}
					}
					
					// After the lines are updated in memory, the status is recalculated and the
					// privilege snapshot refreshed. Later saves therefore compare history against
					// these new values.
					oRelTables.UpdateRows_t156konteringselement(ref ds_object, s_invoice_category);
					SetInvoiceStatus();
					UpdateInvoicePrivilegies();

					// For KOSTNAD categories, a requested cost transfer dates the status to today
					// and, for KOSTNAD only, fills an empty paid date. The request flag is cleared
					// either way.
					if (s_invoice_category.IndexOf("KOSTNAD") > -1) {
						if (b_transferCostsOnSave) {
							dt.Rows[0]["DATO_FOR_STATUS"] = DateTime.Today;
							
							if (s_invoice_category == "KOSTNAD") {
								string s_det_chk = dt.Rows[0]["BETALT_DATO"].ToString();
								if (s_det_chk.Length == 0) {
									dt.Rows[0]["BETALT_DATO"] = DateTime.Today;
								}							
							}
						}
						b_transferCostsOnSave = false;
					}
					else {
						// For other categories, an approval set through InvoiceApproved triggers
						// the contract maximum check. The transfer runs only while filnavn is
						// empty, so a voucher that already has a file name is not sent again.
						if (b_invoiceApproved) {
							s_res = CheckForContractBreech(dt);
							if (s_res != "OK") {
								throw new cDBException(s_res);
							}
							if (dt.Rows[0]["filnavn"].ToString().Length == 0) {
								s_res = TransferInvoiceElements(dt, dt2);
								if (s_res != "OK") {
									throw new cDBException(s_res);
								}
							}
						}
					}
					
					// dato_for_status is stamped whenever the status differs from the value loaded
					// from the database.
					if (ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["status"].ToString() != ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["status", DataRowVersion.Original].ToString()) {
						ds_object.Tables[TableNames.t155konteringsbilag].Rows[0][Field.dato_for_status] = DateTime.Now;
						ds_object.Tables[TableNames.t155konteringsbilag].Rows[0].EndEdit();
					}
										
					// The header is written before lines and copies.
					SetInvoice_UpdateCommand();
					s_res = activeconn.UpdateTable(ref dt);
					if (s_res != "OK") {
						throw new cDBException(s_res);
					}

					s_res = oRelTables.Save_t156konteringselement_update(ref ds_object, s_invoice_category);
					if (s_res != "OK") {
						throw new cDBException(s_res);
					}

					s_res = oRelTables.Save_t183bilag_kopi_update(ref ds_object);
					if (s_res != "OK") {
						throw new cDBException(s_res);
					}					
				}

				if (ds_object.HasChanges(DataRowState.Added)) { 
					// Added pass. A new KOSTNAD voucher already at BEH must have a complete first
					// line.
					if (dt.Rows[0][Field.status].ToString() == "BEH" && (s_invoice_category == "KOSTNAD" || s_invoice_category == "KOSTNAD_V")) {
						TransferredCostPlaced("Save");
					}

					for (int i = 0; i < dt.Rows.Count; i++) {
						dr = dt.Rows[i];
						if (dr.RowState == DataRowState.Added) {
							if (s_invoice_category == "KOSTNAD_V" || s_invoice_category == "KOSTNAD") {
							}
							else {
								s_res = CheckValidInvoiceData(dr);		
								if (s_res != "OK") {
									throw new Exception(s_res);
								}
							}

							// A missing objectid is drawn from the connection's sequence. KOSTNAD
							// vouchers get a generated number: objectid 12345 gives bilagsnummer
							// JT-12345, with running number 1 and today's date.
							int i_objid = cFunctions.ObjectIdToInt(dr[Field.objectid]);
							if (i_objid == 0) {
								s_res = activeconn.NextObjectId(ref i_objid);
								if (s_res != "OK") {
									throw new cDBException(s_res);
								}
							}

							dr["timestamp"] = cFunctions.JTTicks().ToString();
							dr[Field.objectid] = i_objid;

							if (s_invoice_category == "KOSTNAD") {
								int i_objid1 = i_objid * -1;
								dr[Field.bilagsnummer] = "JT" + i_objid1.ToString();
								dr[Field.bilaglopenr] = "1";
								dr[Field.bilagsdato] = DateTime.Today;
								dr[Field.kategori] = "KOSTNAD";
							}
							
							dr[Field.dato_for_status] = DateTime.Now;
							dr.EndEdit();
						}
					}

					// New lines take the header objectid. KOSTNAD lines are numbered by their row
					// index, so the first row gets seq_nr 0.
					for (int j = 0; j < dt2.Rows.Count; j++) {
						dr = dt2.Rows[j];
						if (dr.RowState == DataRowState.Added) {
							if (dr[Field.objectid].ToString().Length == 0) {
								dr[Field.objectid] = dt.Rows[0][Field.objectid];
							}

							if (s_invoice_category == "KOSTNAD" || s_invoice_category == "KOSTNAD_V") {
								dr["seq_nr"] = j;
							}
							else {
								s_res = CheckValidInvoiceElementData(dr, dt.Rows[0][Field.status].ToString());
								if (s_res != "OK") {
									throw new Exception(s_res);
								}
							}
							
							if (JTLib.cStartData.GetJTParameter("Bilagsoppsett") == "SK") {
								if (dr["person_k_ga_til"].ToString().Length > 0) {
									dr["firma_k_ga_til"] = "INTERN";
								}
								// Unlike the modified pass, an existing objekt_kode on a new SK
								// line is kept.
								if (dr["jobt_objectid"].ToString().Length > 0 && dr["objekt_kode"].ToString().Length == 0) {
									string s_obj_k = FindObjectCode(dr["jobt_objectid"].ToString());
									if (s_obj_k.Length > 0 && s_obj_k != "NOTVALID") {
										dr["objekt_kode"] = s_obj_k;
									}
									else {
										throw new cDBException("OBJECTCODENOTEXITSTS"); 
									}
								}
							}
							dr.EndEdit();
						}
					}

					if (s_invoice_category.IndexOf("KOSTNAD") > -1) {
						if (b_transferCostsOnSave) {
							dt.Rows[0]["DATO_FOR_STATUS"] = DateTime.Today;
						}
						b_transferCostsOnSave = false;
					}
					
					oRelTables.UpdateRows_t156konteringselement(ref ds_object, s_invoice_category);
					SetInvoiceStatus();
					SetInvoice_InsertCommand();
					s_res = activeconn.InsertIntoTable(ref dt);
					if (s_res != "OK") {
						throw new cDBException(s_res);
					}
					s_res = oRelTables.Save_t156konteringselement_insert(ref ds_object, s_invoice_category);
					if (s_res != "OK") {
						throw new cDBException(s_res);
					}
					s_res = oRelTables.Save_t183bilag_kopi_insert(ref ds_object);
					if (s_res != "OK") {
						throw new cDBException(s_res);
					}

					// After the inserts, Save runs again so that any changes the data set still
					// reports go through the delete and modify passes; the outer call returns its
					// own result.
					Save();
				}
			}
			catch (cDBException cDBe) {
				s_res = cDBe.JTMessage;
			}
			catch (Exception e) {
				s_res = e.Message;
			}
			finally {
			}		
			return s_res;
		}

		/// <summary>
		/// Derives this voucher's edit level from the cached user level, the user's role on the
		/// voucher and its status, then maps that level to the three read-only flags and
		/// s_priv_kontelem. Example outside SK: user AB is Går til on a REG voucher and has Går til
		/// rights, so the level is Mottaker, all fields are editable and lines get Allowed.
		/// </summary>
		private void SetInvoicePrivilegies() 
		{
			s_priv_bilag = "ReadOnly";
			
			if(s_priv_user != "ReadOnly") {
				if (s_ga_til_dette_bilag == s_initialer) {
					s_priv_bilag = "Mottaker";
					b_isgatil = true;	
				}				
				else if (s_saksbeh_dette_bilag == s_initialer) {
					s_priv_bilag = "Saksbehandler";
				}
				else {
					if (s_godkjenn == "J") {
						s_priv_bilag = "Godkjenner";
					}
				}

				// Status overrides role. GOD gives Approved. ATT gives Allowed for an SK approver,
				// ReadOnly for a user with neither Går til nor approve rights, and AvgiftAllowed
				// otherwise. At other statuses, an approver not tied to the voucher gets
				// AvgiftAllowed.
				if (s_status_dette_bilag == "GOD") {
					s_priv_bilag = "Approved";
				}
				else if (s_status_dette_bilag == "ATT") {
					if (JTLib.cStartData.GetJTParameter("Bilagsoppsett") == "SK" && s_godkjenn == "J") {
						s_priv_bilag = "Allowed";
					}
					else if (s_ga_til == "N" && s_godkjenn == "N") {
						s_priv_bilag = "ReadOnly";
					}
					else {
						s_priv_bilag = "AvgiftAllowed";
					}
				}
				else {
					if (s_priv_bilag == "Godkjenner") {
						s_priv_bilag = "AvgiftAllowed";
					}
				}
			}

			// An approved voucher stays Approved only for customer ID 2001, when the user can
			// approve and is its Går til or saksbehandler; even then all three fields are locked.
			// Every other user drops to ReadOnly.
			if (s_priv_bilag == "Approved") {
				if (JTLib.cStartData.CustomerID == "2001" && s_godkjenn == "J" && (s_ga_til_dette_bilag == s_initialer || s_saksbeh_dette_bilag == s_initialer)) {
					b_bilag_ro = true;
					b_ga_til_ro = true;
					b_saksbeh_ro = true;

					s_priv_kontelem = "Approved";
				}
				else {
					s_priv_bilag = "ReadOnly";
				}
			}
			
			// ReadOnly:			
			if (s_priv_bilag == "ReadOnly") {
				b_bilag_ro = true;
				b_ga_til_ro = true;
				b_saksbeh_ro = true;

				s_priv_kontelem = "ReadOnly";
			}
			//Avgiftsrettigheter:		
			else if (s_priv_bilag == "AvgiftAllowed") {
				b_bilag_ro = false;
				b_ga_til_ro = true;
				b_saksbeh_ro = true;

				s_priv_kontelem = "AvgiftAllowed";
			}
			//Primær mottaker av bilag:
			else if (s_priv_bilag == "Mottaker") {
				b_bilag_ro = false;
				b_ga_til_ro = false;
				b_saksbeh_ro = false;

				s_priv_kontelem = "Allowed";
			}
			//Sekundær mottaker som saksbehandler
			else if (s_priv_bilag == "Saksbehandler") {
				b_bilag_ro = false;
				b_ga_til_ro = true;
				b_saksbeh_ro = false;

				s_priv_kontelem = "Allowed";
			}
			else if (s_priv_bilag == "Allowed") {
				b_bilag_ro = false;
				b_ga_til_ro = true;
				b_saksbeh_ro = true;

				s_priv_kontelem = "Allowed";
			}

			// Status finally adjusts the Går til and saksbehandler flags. Outside SK they lock at
			// GOD and ATT, and at REG a user with Går til rights may change Går til. Under SK, at
			// statuses other than GOD and ATT, Går til opens for users with Går til or approve
			// rights.
			if (JTLib.cStartData.GetJTParameter("Bilagsoppsett") != "SK") {
				if (s_status_dette_bilag == "GOD") {
					b_ga_til_ro = true;
					b_saksbeh_ro = true;
				}			
				else if (s_status_dette_bilag == "ATT") {
					b_ga_til_ro = true;
					b_saksbeh_ro = true;
				}
				else if (s_status_dette_bilag == "BEH") {
				}
				else if (s_status_dette_bilag == "FOR") {
				}
				else if (s_status_dette_bilag == "REG") {
					if (s_ga_til == "J") {
						b_ga_til_ro = false;
					}
				}
			}
			else {
				if (s_status_dette_bilag == "GOD") {					
				}
				else if (s_status_dette_bilag == "ATT") {
				}
				else {
					if (s_ga_til == "J" || s_godkjenn == "J") {
						b_ga_til_ro = false;
					}
				}
			}
		}

		/// <summary>
		/// Loads the header by objectid, then its lines and copies, then refreshes privileges.
		/// Users with neither Går til nor approve rights do not get lines whose arts_kode is marked
		/// hidden by skjult_kode J. A KOSTNAD voucher without lines gets one blank line, so later
		/// code that reads line row 0 finds one. Errors are shown to the user, not returned.
		/// </summary>
		public override void GetData(string s_nodecode)
		{
			string s_res = "OK";

			try {
				sobjectid = s_nodecode;

				// Approval has to be set again for each loaded voucher.
				b_invoiceApproved = false;

				string s_sql = InvoiceSelect + " where " + Field.objectid + " = " + SqlNumber(s_nodecode);
				s_res = activeconn.GetDataSet(ref ds_object, TableNames.t155konteringsbilag, s_sql); 
				if (s_res != "OK") {
					throw new cDBException(s_res);
				}

				int i_tabrows = ds_object.Tables[TableNames.t155konteringsbilag].Rows.Count;
				if (i_tabrows > 0) {
					sobjvariant = cObjectCategory.STD;

					s_sql = oRelTables.Select_t156konteringselement + " where " + Field.objectid + " = " + SqlNumber(s_nodecode);
					if (s_ga_til == "N" && s_godkjenn == "N") {
						s_sql = s_sql + " and arts_kode not in (select " + Field.kode + " from " + TableNames.t151artskode + " where " + Field.skjult_kode + " = 'J')";
					}
					s_res = activeconn.GetDataSet(ref ds_object, TableNames.t156konteringselement, s_sql);
					if (s_res != "OK") {
						throw new cDBException(s_res);
					}

					s_res = activeconn.GetDataSet(ref ds_object, TableNames.t183bilag_kopi, oRelTables.Select_t183bilag_kopi + " where " + Field.objectid + " = " + SqlNumber(s_nodecode));
					if (s_res != "OK") {
						throw new cDBException(s_res);
					}					

					UpdateInvoicePrivilegies();

					if (ds_object.Tables[TableNames.t155konteringsbilag].Rows[0][Field.kategori].ToString().IndexOf("KOSTNAD") > -1) {
						if (ds_object.Tables[TableNames.t156konteringselement].Rows.Count == 0) {
							invoiceelementrow = invoiceelementtable.NewRow();
							ds_object.Tables[TableNames.t156konteringselement].Rows.Add(invoiceelementrow);
						}
					}
				}

				s_objecttablename = TableNames.t155konteringsbilag;
			}
			catch (cDBException cDBe) {
				cUserMessage.ShowMessage(cDBe.JTMessage);
			}
			catch (Exception e) {
				cUserMessage.ShowMessage(e.Message);
			}
		}

		/// <summary>
		/// Copies Går til, saksbehandler, category and status from header row 0 into the snapshot
		/// fields before SetInvoicePrivilegies reads them; a header row must be loaded.
		/// </summary>
		private void UpdateInvoicePrivilegies()
		{
			s_ga_til_dette_bilag = ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["person_k_ga_til"].ToString();
			s_saksbeh_dette_bilag = ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["person_k_saksbeh"].ToString();
			s_invoice_category = ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["kategori"].ToString();
			s_status_dette_bilag = ds_object.Tables[TableNames.t155konteringsbilag].Rows[0]["status"].ToString();
			SetInvoicePrivilegies();
		}

		/// <summary>
		/// Marks every row in every table of the data set as deleted without touching the database;
		/// Save then runs its delete pass. Rows are walked from the end because deleting an added
		/// row removes it from the collection.
		/// </summary>
		public override string DeleteData()
		{
			string s_res = "OK";

			try {
				string s_yesno = "Yes";

				if (s_yesno == "Yes") {
					foreach (DataTable dt in ds_object.Tables) {
						for (int i = dt.Rows.Count - 1; i >= 0; i--) {
							dt.Rows[i].Delete();
						}
					}
				}
				else {
					s_res = "Null";
				}
			}
			catch (cDBException cDBe) {
				cUserMessage.ShowMessage(cDBe.JTMessage);
			}
			catch (Exception e) {
				cUserMessage.ShowMessage(e.Message);
			}				
			return s_res;
		}

		/// <summary>
		/// Returns the bilagsnummer for an objectid. It returns empty when the id is unknown
		/// (NOTVALID), or on an error after showing it.
		/// </summary>
		public static string GetInvoiceID(cDBConn conn, string s_invobj)
		{
			string s_res = "OK";
			string s_invid = "";
			
			try {
				s_res = conn.GetText("select " + Field.bilagsnummer + " from " + TableNames.t155konteringsbilag + " where " + Field.objectid + " = " + SqlNumber(s_invobj), ref s_invid);
				if (s_res != "OK") {
					throw new cDBException(s_res);
				}
				if (s_invid == "NOTVALID") {
					s_invid = "";
				}
			}
			catch (cDBException cDBe) {
				s_invid = "";
				cUserMessage.ShowMessage(cDBe.JTMessage);
			}
			catch (Exception e) {
				s_invid = "";
				cUserMessage.ShowMessage(e.Message);
			}
			return s_invid;
		}

		/// <summary>
		/// Loads the current user's rights only while s_ga_til is null or empty, so the result is
		/// cached for all instances. An unknown user gets N flags, ReadOnly and the filter 1 = 2,
		/// which also stops later reloads, and is shown the NOTREGPERSON message.
		/// </summary>
		public static void GetUserPrivilegies(cDBConn conn) {
			string s_res = "OK";
			
			try {
				if (s_ga_til == null || (s_ga_til != null && s_ga_til.Length == 0)) {
					DataSet ds_user = new DataSet();
					s_res = conn.GetDataSet(ref ds_user, TableNames.t146person, "select nvl(" + Field.mottaker + ",'N'), nvl(" + Field.saksbeh + ",'N'), nvl(" + Field.kopi_til + ",'N'), nvl(" + Field.godkjenn + ",'N'), " + Field.person_k + ", " + Field.firma_k + ", " + Field.att_kode + " from " + TableNames.t146person + " where " + Field.brukerid + " = '" + SqlText(cStartData.JTUser) + "'");
					if (s_res != "OK") {
						throw new cDBException(s_res);
					}

					if (ds_user.Tables[TableNames.t146person].Rows.Count == 0) {
						s_ga_til = "N";
						s_saksbeh = "N";
						s_kopi_til = "N";
						s_godkjenn = "N";
						s_initialer = "";
						s_firm = "";
						s_att_kode = "";
						s_priv_user = "ReadOnly";
						s_userwhere = " 1 = 2";
						throw new cDBException(cJTApplicationText.GetUserMessage("NOTREGPERSON"));
					}

					s_ga_til = ds_user.Tables[TableNames.t146person].Rows[0][0].ToString();
					s_saksbeh = ds_user.Tables[TableNames.t146person].Rows[0][1].ToString();
					s_kopi_til = ds_user.Tables[TableNames.t146person].Rows[0][2].ToString();
					s_godkjenn = ds_user.Tables[TableNames.t146person].Rows[0][3].ToString();
					s_initialer = ds_user.Tables[TableNames.t146person].Rows[0][4].ToString();
					s_firm = ds_user.Tables[TableNames.t146person].Rows[0][5].ToString();
					s_att_kode = ds_user.Tables[TableNames.t146person].Rows[0][6].ToString();

					// Levels are tried in order: no rights is ReadOnly, copy only is Kopi,
					// saksbehandler without Går til or approve is Saksbehandler, Går til without
					// approve is Mottaker, and any approve right is Godkjenner. Flags other than J
					// or N can match none of these and leave the level as it was.
					if (s_ga_til == "N" && s_saksbeh == "N" && s_kopi_til == "N" && s_godkjenn == "N") {
						s_priv_user = "ReadOnly";
					}
					else if (s_ga_til == "N" && s_saksbeh == "N" && s_kopi_til == "J" && s_godkjenn == "N") {
						s_priv_user = "Kopi";
					}
					else if (s_ga_til == "N" && s_saksbeh == "J" && s_godkjenn == "N") {
						s_priv_user = "Saksbehandler";
					}
					else if (s_ga_til == "J" && s_godkjenn == "N") {
						s_priv_user = "Mottaker";
					}
					else if (s_godkjenn == "J") {
						s_priv_user = "Godkjenner";
					}

					// The filter matches vouchers where the user, with the same firm, is Går til
					// or saksbehandler, or is listed as a copy recipient.
					s_userwhere = " ((" + Field.person_k_ga_til + " = '" + SqlText(s_initialer) + "' AND " + Field.firma_k_ga_til + " = '" + SqlText(s_firm) + "') OR (" + Field.person_k_saksbeh + " = '" + SqlText(s_initialer) + "' AND " + Field.firma_k_saksbeh + " = '" + SqlText(s_firm) + "') OR (" + Field.objectid + " in (select " + Field.objectid + " from " + TableNames.t183bilag_kopi +" where " + Field.person_k + " = '" + SqlText(s_initialer) + "' and " + Field.firma_k + " = '" + SqlText(s_firm) + "')))";
				}
			}
			catch (cDBException cDBe) {
				cUserMessage.ShowMessage(cDBe.JTMessage);
			}
			catch (Exception e) {
				cUserMessage.ShowMessage(e.Message);
			}				
		}

		/// <summary>
		/// Where clause for searches. Under SK, non-approvers are limited to their own vouchers;
		/// otherwise only users with neither Går til nor approve rights are limited. 1 = 1 leaves
		/// the search open.
		/// </summary>
		public static string MyInvoicesPrivWhere(cDBConn conn) {
			GetUserPrivilegies(conn);
			
			string s_where = "";

			if (JTLib.cStartData.GetJTParameter("Bilagsoppsett") == "SK") {
				if (s_godkjenn == "N") {
					s_where = s_userwhere;
				}
				else {
					s_where = "1 = 1";
				}
			}
			else {
				if (s_ga_til == "N" && s_godkjenn == "N") {
					s_where = s_userwhere;
				}
				else {
					s_where = "1 = 1";
				}			
			}
			return s_where;			
		}
		
		/// <summary>
		/// Where clause for the user's own list. Under SK, a user with no Går til, saksbehandler or
		/// copy right matches nothing; otherwise such a user sees only own vouchers at BEH or ATT.
		/// </summary>
		public static string MyInvoicesWhere(cDBConn conn) {
			GetUserPrivilegies(conn);
			
			string s_where = "";
			if (JTLib.cStartData.GetJTParameter("Bilagsoppsett") == "SK") {
				s_where = s_userwhere;
				if (s_ga_til == "N" && s_saksbeh == "N" && s_kopi_til == "N") {
					s_where = "1 = 2";					
				}
			} else {
				s_where = s_userwhere;
				if (s_ga_til == "N" && s_saksbeh == "N" && s_kopi_til == "N") {
					s_where = " " + Field.status + " in ('BEH','ATT') and " + s_where;					
				}
			}			
			return s_where;			
		}

		/// <summary>
		/// Finds the voucher holding a line with this order reference and index; b_obj returns
		/// objectid instead of bilagsnummer. Only the first match is returned, and empty input
		/// returns empty.
		/// </summary>
		public static string GetInvoiceForOrder(cDBConn conn, string s_bestref_k, string s_indeks, bool b_obj) {
			string s_res = "OK";
			string s_invobj = "";
			
			try {
				if (s_bestref_k.Length > 0 && s_indeks.Length > 0) {
					DataSet ds = new DataSet();
					s_res = conn.GetDataSet(ref ds, TableNames.t156konteringselement, "select b." + Field.objectid + ", b." + Field.bilagsnummer + " from " + TableNames.t155konteringsbilag + " b, " + TableNames.t156konteringselement + " bl where b." + Field.objectid + " = bl." + Field.objectid + " and bl." + Field.bestref_k + " = '" + SqlText(s_bestref_k) + "' and bl." + Field.bestref_k_indeks + " = " + SqlNumber(s_indeks));
					if (s_res != "OK") {
						throw new cDBException(s_res);
					}
					if (ds.Tables[0].Rows.Count > 0) {
						if (b_obj) {
							s_invobj = ds.Tables[0].Rows[0][0].ToString();
						}
						else {
							s_invobj = ds.Tables[0].Rows[0][1].ToString();
						}
					}
				}
			}
			catch (cDBException cDBe) {
				cUserMessage.ShowMessage(cDBe.JTMessage);
			}
			catch (Exception e) {
				cUserMessage.ShowMessage(e.Message);
			}
			return s_invobj;
		}
		
		/// <summary>
		/// Maps a status code to display text from the INVSTATUS message. After its first seven
		/// characters, the part before the first comma lists codes and the part after lists texts,
		/// both separated by semicolons, and a code's position picks its text. Example: for the
		/// remainder REG;GOD;,Reg;Ok; and code GOD, the second pass matches and returns Ok. Without
		/// a match, a leftover last segment is returned; any parsing error returns the code itself.
		/// </summary>
		static private string GetStatusText(string s_status) {
			string s_res = "";
			
			try {
				string s_val = cJTApplicationText.GetUserMessage("INVSTATUS");
				bool b_found = false;
				string s_statuslist = s_val.Substring(7);
				string s_alast = s_val.Substring(7);
				int iPos1 = s_statuslist.IndexOf(",");
				if (iPos1 > -1) {
					s_alast = s_statuslist.Substring(iPos1 + 1);
					s_statuslist = s_statuslist.Substring(0, iPos1);
				}

				int iPos2 = s_statuslist.IndexOf(";");
				int iPos3 = s_alast.IndexOf(";");
				while (iPos2 > -1 && b_found == false) {
					string s_tmp = s_statuslist.Substring(0, iPos2);
					if (s_tmp == s_status) {
						b_found = true;
						s_res = s_alast.Substring(0, iPos3);
					}

					s_statuslist = s_statuslist.Substring(iPos2 + 1);
					s_alast = s_alast.Substring(iPos3 + 1);

					iPos2 = s_statuslist.IndexOf(";");
					iPos3 = s_alast.IndexOf(";");
				}
				
				if (b_found == false) {					
					if (s_statuslist.Length > 0) {					
						if (s_alast.Length > 0) {
							s_res = s_alast;
						}
						else {
							s_res = s_statuslist;
						}
					}
				}
			}
			catch {
				s_res = s_status;
			}
			return s_res;
		}

		/// <summary>
		/// Doubles single quotes for SQL string literals; null becomes empty.
		/// </summary>
		static private string SqlText(string s_value) {
			return s_value == null ? "" : s_value.Replace("'", "''");
		}

		/// <summary>
		/// Accepts only an integer that fits in a long, written back in invariant form. Anything
		/// else, including null or empty text, throws FormatException before any SQL is built.
		/// </summary>
		static private string SqlNumber(string s_value) {
			long l_value;
			if (s_value == null || !long.TryParse(s_value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l_value)) {
				throw new FormatException("Invalid numeric value: " + s_value);
			}
			return l_value.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Lists a voucher's copy recipients as initials, or as person names for any other return
		/// type, joined by comma and space. Rows AB and CD build ', AB, CD', and cutting the first
		/// two characters gives 'AB, CD'.
		/// </summary>
		public static string BilagKopiTil(cDBConn conn, string s_objid, string s_returntype) {
			string s_res = "OK";
			string s_kopi = "";
			
			try {
				DataSet ds = new DataSet();
				string s_sql = "";
				if( s_returntype == "INITIALS") {
					s_sql = "select p." + Field.person_k + " from " + TableNames.t146person + " p, " + TableNames.t183bilag_kopi + " k where p." + Field.person_k + " = k." + Field.person_k + " and p." + Field.firma_k + " = k." + Field.firma_k + " and k." + Field.objectid + " = " + SqlNumber(s_objid);
				}
				else {
					s_sql = "select p." + Field.person_t + " from " + TableNames.t146person + " p, " + TableNames.t183bilag_kopi + " k where p." + Field.person_k + " = k." + Field.person_k + " and p." + Field.firma_k + " = k." + Field.firma_k + " and k." + Field.objectid + " = " + SqlNumber(s_objid);
				}

				s_res = conn.GetDataSet(ref ds, TableNames.t183bilag_kopi, s_sql);
				if (s_res != "OK") {
					throw new cDBException(s_res);
				}

				if (ds.Tables[TableNames.t183bilag_kopi] != null && ds.Tables[TableNames.t183bilag_kopi].Rows.Count > 0) {
					foreach (DataRow dr in ds.Tables[TableNames.t183bilag_kopi].Rows) {
						s_kopi = s_kopi + ", " + dr[0].ToString();
					}
					if (s_kopi.Length > 0) {
						s_kopi = s_kopi.Substring(2);
					}
				}
			}
			catch (cDBException cDBe) {
				cUserMessage.ShowMessage(cDBe.JTMessage);
			}
			catch (Exception e) {
				cUserMessage.ShowMessage(e.Message);
			}
			return s_kopi;
		}

		/// <summary>
		/// Same lookup as GetInvoiceForOrder, but returns the status text of the first match
		/// through GetStatusText.
		/// </summary>
		public static string GetInvoiceStatusForOrder(cDBConn conn, string s_bestref_k, string s_indeks)
		{
			string s_res = "OK";
			string s_val = "";
			
			try {
				if (s_bestref_k.Length > 0 && s_indeks.Length > 0) {
					DataSet ds = new DataSet();
					s_res = conn.GetDataSet(ref ds, TableNames.t156konteringselement, "select b." + Field.status + " from " + TableNames.t155konteringsbilag + " b, " + TableNames.t156konteringselement + " bl where b." + Field.objectid + " = bl." + Field.objectid + " and bl." + Field.bestref_k + " = '" + SqlText(s_bestref_k) + "' and bl." + Field.bestref_k_indeks + " = " + SqlNumber(s_indeks));
					if (s_res != "OK") {
						throw new cDBException(s_res);
					}
					if (ds.Tables[0].Rows.Count > 0) {
						s_val = GetStatusText(ds.Tables[0].Rows[0][0].ToString());
					}
				}
			}
			catch (cDBException cDBe) {
				cUserMessage.ShowMessage(cDBe.JTMessage);
			}
			catch (Exception e) {
				cUserMessage.ShowMessage(e.Message);
			}
			return s_val;
		}

		//Constructor...
		public cInvoice(cDBConn conn)
		{
			// Blank instance: config, data set and user rights are prepared but no voucher is
			// loaded; NewObject or GetData comes next.
			activeconn = conn;
			sobjcategory = "BILAG";
			i_objectlevel = 1;

			GetObjectConfig(cObjectCategory.BILAG, 1);
			CreateDataSet();
			GetUserPrivilegies(activeconn);
		}

		public cInvoice(cDBConn conn, string s_objectid)
		{
			// CreateDataSet must run before GetData, which fills its tables and uses oRelTables.
			// GetUserPrivilegies must also run first, because GetData reads the user's rights for
			// the hidden-code filter and for privileges. Any exception disposes the instance.
			try {
				b_invoiceApproved = false;
				
				sobjcategory = "BILAG";	
				i_objectlevel = 1;
				activeconn = conn;

				this.CreateDataSet();
				this.GetObjectConfig(sobjcategory, i_objectlevel);
				GetUserPrivilegies(activeconn);
				GetData(s_objectid);
			}
			catch(Exception e) {
				if (e.Message == "NotValidEvent") {
					Dispose();
				}
				else {
					cUserMessage.ShowMessage(e.Message);
					Dispose();
				}
			}
		}

		#region Search
		/// <summary>
		/// Builds the search select by inserting the constant columns searchtype, searchdato (taken
		/// from bilagsdato) and searchkategori just before FROM, then ANDs the search condition and
		/// the user's privilege filter. Only cDBException becomes a returned message; other
		/// exceptions reach the caller.
		/// </summary>
		public static string AdvancedSearch(cDBConn conn, ref DataSet ds, ArrayList qry_list, string s_type) {
			string s_res = "OK";

			try {
				string s_where = BuildAdvancedSearchWhere(qry_list, s_type, cObjectCategory.BILAG);

				string s_sql = "select " + InvoiceFields + " from " + TableNames.t155konteringsbilag;			

				//Add search type
				string s_search = s_sql.Replace("from " + TableNames.t155konteringsbilag, ", '" + cObjectCategory.BILAG + "' as " + Field.searchtype + ", " + Field.bilagsdato + " as " + Field.searchdato + ", '" + cObjectCategory.BILAG + "' as " + Field.searchkategori + " from " + TableNames.t155konteringsbilag);			
				s_search = cFunctions.AddWhereAnd(s_search, s_where);
				s_search = cFunctions.AddWhereAnd(s_search, cInvoice.MyInvoicesPrivWhere(conn));
				s_res = conn.GetDataSet(ref ds, TableNames.t155konteringsbilag, s_search);
				if (s_res != "OK") {
					throw new cDBException(s_res);
				}
			}
			catch(cDBException cDBe) {
				s_res = cDBe.JTMessage;
			}

			return s_res;
		}

		public static string SimpleSearch(cDBConn conn, ref DataSet ds, string s_value, cUserQuery usr_qry, string s_type) {
			string s_res = "OK";

			try {
				// Runs only when the value is non-empty and yields a condition; otherwise ds is
				// left as it was and OK is returned. A database error is shown and its text is
				// returned.
				if(s_value.Length > 0) {
					string s_where = BuildSimpleSearchWhere(s_value, usr_qry, cObjectCategory.BILAG);

					if (s_where.Length > 0) {
						string s_sql = "select " + InvoiceFields + " from " + TableNames.t155konteringsbilag;			

						//Add search type
						string s_search = s_sql.Replace("from " + TableNames.t155konteringsbilag, ", '" + cObjectCategory.BILAG + "' as " + Field.searchtype + ", " + Field.bilagsdato + " as " + Field.searchdato + ", '" + cObjectCategory.BILAG + "' as " + Field.searchkategori + " from " + TableNames.t155konteringsbilag);

						s_search = cFunctions.AddWhereAnd(s_search, s_where);
						s_search = cFunctions.AddWhereAnd(s_search, cInvoice.MyInvoicesPrivWhere(conn));
						s_res = conn.GetDataSet(ref ds, TableNames.t155konteringsbilag, s_search);
						if (s_res != "OK") {
							throw new cDBException(s_res);
						}
					}
				}
			}
			catch(cDBException cDBe) {
				cUserMessage.ShowMessage(cDBe.JTMessage);
			}
			return s_res;
		}
		#endregion

		/// <summary>
		/// Status-change variant of the check below.
		/// </summary>
		public bool TransferredCostPlaced()
		{
			return TransferredCostPlaced("StatusChange");
		}
		/// <summary>
		/// Checks the first line of a cost voucher for amount, job, activity, object code, person,
		/// budget year and period, in that order. At the first gap it throws a message prefixed by
		/// the save or status-change text; otherwise it returns true. At least one line row must
		/// exist.
		/// </summary>
		public bool TransferredCostPlaced(string s_mode)
		{
            string s_text = "";
			if (s_mode == "Save") {
                s_text = cJTApplicationText.GetUserMessage("CANNOTSAVEINV");
			}
			else {
                s_text = cJTApplicationText.GetUserMessage("CANNOTCHGSTATUS");
			}
			bool b_res = true;
				
			DataRow dr_elem = ds_object.Tables[TableNames.t156konteringselement].Rows[0];
			DataRow dr_det = ds_object.Tables[TableNames.t155konteringsbilag].Rows[0];
			
			if (dr_elem["netto_belop"].ToString().Length == 0) {
                throw new Exception(s_text + " " + cJTApplicationText.GetUserMessage("NOAMOUNT2"));
			}
			else if (dr_elem["jobt_objectid"].ToString().Length == 0) {
                throw new Exception(s_text + " " + cJTApplicationText.GetUserMessage("NOJOBTOBJ") + " " + s_text);
			}
			else if (dr_elem["aktivitets_kode"].ToString().Length == 0) {
                throw new Exception(s_text + " " + cJTApplicationText.GetUserMessage("NOACC") + " " + s_text);
			}
			else if (dr_elem["objekt_kode"].ToString().Length == 0) {
                throw new Exception(s_text + " " + cJTApplicationText.GetUserMessage("NOCOSTPL") + " " + s_text);
			}
			else if (dr_elem[Field.person_k].ToString().Length == 0) {
                throw new Exception(s_text + " " + cJTApplicationText.GetUserMessage("NOPERSON") + " " + s_text);
			}
			else if (dr_elem["oko_aar"].ToString().Length == 0) {
                throw new Exception(s_text + " Budsjett år ikke angitt! " + s_text);
			}
			else if (dr_elem["oko_periode"].ToString().Length == 0) {
                throw new Exception(s_text + " Budsjettperiode ikke angitt! " + s_text);
			}
			
					
			return b_res;
		}
		
		/// <summary>
		/// At GOD under the MIBEDEX setup, sends the invoice to Visma and stores the returned file
		/// name, which stops a second transfer. Order lines are marked "FAKT" in every case, but
		/// that result is not checked.
		/// </summary>
		private string TransferInvoiceElements(DataTable dt_det, DataTable dt_elem)
		{
			string s_res = "OK";
			try {
				int i_objectid = cFunctions.ObjectIdToInt(dt_det.Rows[0]["objectid"]);
				string s_billed = dt_det.Rows[0]["bilagsnummer"].ToString();
				string s_inv_status = dt_det.Rows[0]["status"].ToString();
				// Voucher and due dates are parsed from text before the status test, so an empty
				// date throws and returns its message even when nothing would be sent.
				DateTime dt_billeddate = System.Convert.ToDateTime(dt_det.Rows[0]["bilagsdato"].ToString()); 
				DateTime dt_paydate = System.Convert.ToDateTime(dt_det.Rows[0]["forfallsdato"].ToString()); 
				string s_supp = dt_det.Rows[0]["lev_k"].ToString();

				if (s_inv_status == "GOD") {
					if (JTLib.cStartData.GetJTParameter("Bilagsoppsett") == "MIBEDEX") {
						string s_filename = "";

						s_res = cIntegrationVisma.sendInnvoice(i_objectid, s_billed, dt_billeddate, dt_paydate, s_supp, activeconn, out s_filename);
						if (s_res != "OK") {
							throw new Exception(s_res);
						}

						if (s_filename.Length > 0) {
							dt_det.Rows[0]["filnavn"] = s_filename;
							dt_det.Rows[0].EndEdit();
						}						
					}
				}
				
				//Update status on related order lines
				UpdateRelatedOrders(dt_elem, "FAKT");
			}
			catch (cDBException cDBe) {
				s_res = cDBe.JTMessage;
			}
			catch (Exception e) {
				s_res = e.Message;
			}
			
			return s_res;
		}

		/// <summary>
		/// For each line, sends the order reference, index, amount (0 when empty) and currency NOK
		/// to cOrder.UpdateOrderLineStatus. Lines without both reference and index are skipped, and
		/// the first failure stops the loop with its message.
		/// </summary>
		private string UpdateRelatedOrders(DataTable dt_elem, string s_status) 
		{
			string s_res = "OK";
			try {
				string s_oref;
				string s_oindeks;
				string s_bel;
				double d_bel;

				foreach (DataRow dr in dt_elem.Rows) {
					s_oref = dr["bestref_k"].ToString();
					s_oindeks = dr["bestref_k_indeks"].ToString();
					s_bel = "NOK";
					d_bel = 0;
					if (dr["belop"].ToString().Length > 0) {
						d_bel = System.Convert.ToDouble(dr["belop"]);
					}

					if (s_oref.Length > 0 && s_oindeks.Length > 0) {
						s_res = cOrder.UpdateOrderLineStatus(this.activeconn, s_oref, s_oindeks, d_bel, s_bel, s_status);
						if (s_res != "OK") { 
							throw new cDBException(s_res);
						}
					}
				}
			}
			catch (cDBException cDBe) {
				s_res = cDBe.JTMessage;
			}
			catch (Exception e) {
				s_res = e.Message;
			}
			
			return s_res;
		}

		/// <summary>
		/// Marks each remembered order line as DELETE with amount 0; it runs after the delete pass
		/// has removed the voucher lines.
		/// </summary>
		private string UpdateDeletedRelatedOrders()
		{
			string s_res = "OK";
			try {
				if (al_deletednodes != null && al_deletednodes.Count > 0) {
					for (int i = 0; i < al_deletednodes.Count; i++) {
						deletedlines obj = (deletedlines)al_deletednodes[i];
						s_res = cOrder.UpdateOrderLineStatus(this.activeconn, obj.bestref_k, obj.indeks, 0, "", "DELETE");
						if (s_res != "OK") { 
							throw new cDBException(s_res);
						}
					}
				}
			}
			catch (cDBException cDBe) {
				s_res = cDBe.JTMessage;
			}
			catch (Exception e) {
				s_res = e.Message;
			}
			return s_res;
		}

		/// <summary>
		/// Compares the contract maximum with invoiced totals. The kontref_k of the equipment in
		/// avtale_objectid is read as an integer maximum, all other vouchers on the same contract
		/// are summed, and this voucher's amount is added. Example: a maximum of 100000, others at
		/// 80000 and this voucher at 25000 give 105000, which reaches the maximum, so the user is
		/// asked. Yes stores a warning record for the equipment; No returns a message that stops
		/// Save.
		/// </summary>
		private string CheckForContractBreech(DataTable dt_det)
		{
			string s_res = "OK";
			try {
				string s_equipobj = cFunctions.ObjectIdToString(dt_det.Rows[0][Field.avtale_objectid]);
				if (s_equipobj.Length > 0 && s_equipobj != "0") {
					string s_contrmax = "";
					s_res = activeconn.GetText("select " + Field.kontref_k + " from " + TableNames.utstyr + " where " + Field.objid + " = " + SqlNumber(s_equipobj), ref s_contrmax);
					if (s_res != "OK") {
						throw new cDBException(s_res);
					}
					if (s_contrmax.Length > 0) {
						int i_contrmax = 0;
						try {
							// A non-integer maximum, or a voucher id that SqlNumber rejects,
							// throws FormatException and skips the check with OK.
							i_contrmax = System.Convert.ToInt32(s_contrmax);
							string s_sql = "select nvl(sum(nvl(" + Field.fakturabelop + ",0)),0) from " + TableNames.t155konteringsbilag + " where " + Field.avtale_objectid + " = " + SqlNumber(s_equipobj) + " and " + Field.objectid + " <> " + SqlNumber(cFunctions.ObjectIdToString(dt_det.Rows[0][Field.objectid]));
							int i_sum = 0;
							// The sum read from the database excludes this invoice, whose current
							// amount is added separately below.
							s_res = activeconn.GetInteger(s_sql, ref i_sum);
							if (s_res != "OK") {
								throw new cDBException(s_res);
							}

							// An empty amount string throws FormatException, and that catch skips
							// the whole check.
							double i_actual = System.Convert.ToDouble(dt_det.Rows[0][Field.fakturabelop].ToString());
	
							if (i_actual + i_sum >= i_contrmax) {
								string s_reply = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("MAXEXCEEDEDSTILLSAVEINVOICE"), cStartData.JTAppMainName);
								if (s_reply.ToLower() == "yes") {
									DataSet ds = new DataSet();
									cRelTables oRel = new cRelTables(activeconn);
									oRel.t247varsel_DataSet(ref ds);

									DataTable dt = ds.Tables[0];
									// The warning row is tied to the equipment through
									// parent_objectid, with type E and status D.
									DataRow dr = dt.NewRow();
									dr["parent_objectid"] = s_equipobj;
									dr[Field.type] = "E";
									dr[Field.status] = "D";
									dr[Field.navn] = "Maksbeløp overskredet!";
									dr[Field.tekst] = "Summen av kjøp på denne kontrakten har oversteget antydet maksbeløp. Krever oppfølging!";
									dt.Rows.Add(dr);
									
									s_res = oRel.Save_t247varsel_insert(ref ds);
									if (s_res != "OK") {
										throw new cDBException(s_res);
									}
								}
								else {
									throw new Exception("Lagring avbrutt!");
								}
							}
						}
						catch (FormatException) {
							//Error in converting. Contr has no max-value.
						}
						catch (OverflowException) {
							//Error in converting. Contr has no max-value.
						}
					}
				}
			}
			catch (cDBException cDBe) {
				s_res = cDBe.JTMessage;
			}
			catch (Exception e) {
				s_res = e.Message;
			}
			return s_res;
		}

		/// <summary>
		/// Outside SK, the due date is required, and every line must carry the economy period and
		/// year derived from that date plus an objekt_kode. Under SK it returns true without
		/// checks. Failures are shown and give false.
		/// </summary>
		public bool CheckReadyForAttest()
		{
			bool b_ok = false;
			try {
				if (JTLib.cStartData.GetJTParameter("Bilagsoppsett") != "SK") {
					DataTable dt_det = ds_object.Tables[TableNames.t155konteringsbilag];
					string d_inv = dt_det.Rows[0][Field.forfallsdato].ToString();
					if (d_inv.Length == 0) {
						throw new Exception(cJTApplicationText.GetUserMessage("CANNOTAPPROVEINV_INVDATE"));
					}
					DateTime dt_inv = System.Convert.ToDateTime(dt_det.Rows[0][Field.forfallsdato]);					
					int i_per  = cFunctions.FindOkoPeriod(dt_inv);
					int i_aar = dt_inv.Year;

					foreach ( DataRow dr in ds_object.Tables[TableNames.t156konteringselement].Rows) {
						if (dr["oko_periode"].ToString() != i_per.ToString()) {
							throw new Exception(cJTApplicationText.GetUserMessage("NOTVALIDCURRDATE"));
						}								
						if (dr["oko_aar"].ToString() != i_aar.ToString()) {
							throw new Exception(cJTApplicationText.GetUserMessage("NOTVALIDCURRDATE"));
						}								
						if (dr[Field.objekt_kode].ToString().Length == 0) {
							throw new Exception(cJTApplicationText.GetUserMessage("INVALIDDATAINVELEM") + " " + cJTApplicationText.GetUserMessage("NOCOSTPL"));
						}
					}
				}
				b_ok = true;
			}
			catch(Exception e1) {
				cUserMessage.ShowMessage(e1.Message);
			}
			return b_ok;
		}
		
		/// <summary>
		/// Requires both the voucher date and the due date; when one is empty it shows the message
		/// and returns false.
		/// </summary>
		public bool CheckReadyForApprove()
		{
			bool b_ok = false;
			try {
				DataTable dt_det = ds_object.Tables[TableNames.t155konteringsbilag];
				string d_inv = dt_det.Rows[0][Field.bilagsdato].ToString();
				if (d_inv.Length == 0) {
					throw new Exception(cJTApplicationText.GetUserMessage("CANNOTAPPROVEINV_INVDATE"));
				}
				string d_due = dt_det.Rows[0][Field.forfallsdato].ToString();
				if (d_due.Length == 0) {
					throw new Exception(cJTApplicationText.GetUserMessage("CANNOTAPPROVEINV_DUEDATE"));
				}
				b_ok = true;
			}
			catch(Exception e1) {
				cUserMessage.ShowMessage(e1.Message);
			}
			return b_ok;
		}
		
		/// <summary>
		/// Order reference and index copied from a deleted voucher line.
		/// </summary>
		private struct deletedlines
		{ 
			public string bestref_k;
			public string indeks;
		}
	}
}
