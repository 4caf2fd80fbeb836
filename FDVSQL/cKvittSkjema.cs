/*
 * Loads, builds and saves one checklist form of a category, and checks whether a form is complete
 * enough to proceed. CreateSkjema (new form) or HentSkjema (stored form) first calls
 * CreateSkjemaDataSet. That method fills ds_object with the header table t264kvittskjema, the
 * value table t262kvittskjema_verdi and a flat single-row table "kvittskjema", whose per-point
 * columns are generated from the category's t263kvittpunkter rows. The caller edits the flat row;
 * LagreSkjema (also reached through Save) copies those edits back into header and value rows,
 * checks sign permissions, may create a linked defect through AddDefect, writes to the database
 * and refreshes the flat row. The instance methods share s_cat, the two object ids, s_relobjcat
 * and ds_object, so s_cat must be set before the dataset is built.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVLib;


	// --------------------------------------------------------
	// K264TC_kvittskjema
	// --------------------------------------------------------
	namespace FDVSQL {

		public class cKvittSkjema : cObject {

 			/// <summary>
 			/// Set only by HentSkjema, when the linked job history row's systemstatus or the linked
 			/// defect's status is "L"; PopulateKvittSkjema turns it into feil_rettet "J".
 			/// </summary>
 			private bool b_relobjclosed = false;
			public bool RelObjectClosed {
				get { return b_relobjclosed; }
			}

 			public string RelatedObjectCategory {
				get { return s_relobjcat; }
			}

			public string SkjemaKategori {
				get { return s_cat; }
			}

			/// <summary>
			/// Category code, and also the prefix of every generated point column: category "ABC"
			/// with point index 3 gives column "ABC3", or "ABCSIGN3", "ABCSIGNAV3" and
			/// "ABCSIGNDATO3" for a sign point.
			/// </summary>
			private string s_cat = "";
			private string s_skjemaid = "";
			private string s_skjemaobjectid = "";
			/// <summary>
			/// Equipment id, which AddDefect converts to an integer; s_skjemaobjectid above holds
			/// the linked object's id, which ends up in the header's objectid.
			/// </summary>
			private string s_skjemaobjid = "";
			/// <summary>
			/// AddDefect creates a defect only while this is null, empty or "U".
			/// </summary>
			private string s_callingcat = "";
			private string s_skjemanavn = "";
			private string s_catname = "";
			/// <summary>
			/// "F" when the form is linked to a defect, "J" when linked to a job history row, empty
			/// when unlinked; LagreSkjema only asks for a new defect while it is empty.
			/// </summary>
			private string s_relobjcat = "";
			

			public cKvittSkjema(DatabaseHandler conn) {
				activeconn = conn;
			}

			/// <summary>
			/// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. a'b
			/// becomes a''b; null becomes the empty string.
			/// </summary>
			private static string SqlString(string s_value) {
				return s_value == null ? "" : s_value.Replace("'", "''");
			}

			/// <summary>
			/// Only text that parses as Int32 passes through, rewritten in invariant digits;
			/// anything else, such as null or "12.5", becomes the literal NULL, and "skjemaid =
			/// NULL" then matches no row.
			/// </summary>
			private static string SqlNumber(string s_value) {
				int n_value;
				if (int.TryParse(s_value, out n_value)) {
					return n_value.ToString(System.Globalization.CultureInfo.InvariantCulture);
				}
				return "NULL";
			}

			/// <summary>
			/// Keeps letters, digits and underscores only, because the result is spliced into a
			/// column name; e.g. "lukk;x" becomes "lukkx".
			/// </summary>
			private static string SqlName(string s_value) {
				StringBuilder sb = new StringBuilder();
				if (s_value != null) {
					foreach (char c in s_value) {
						if (char.IsLetterOrDigit(c) || c == '_') {
							sb.Append(c);
						}
					}
				}
				return sb.ToString();
			}

			/// <summary>
			/// Returns "OK" or an error text and never throws. When s_callingcat holds any other
			/// value it does nothing and still returns "OK".
			/// </summary>
			private string AddDefect(bool b_corr) {
				string s_ret = "OK";
				try {
					if (s_callingcat == null || s_callingcat == "" || s_callingcat == "U") {
						cDefect oDefect = new cDefect(activeconn);
						int n_eqid = 0;
						try {
							// A non-numeric id falls back to 0, which sends it to the
							// NOTVALIDEQUIP branch below.
							n_eqid = Convert.ToInt32(s_skjemaobjid);
						} catch {
							n_eqid = 0;
						}
						if (n_eqid != 0) {
							// The new defect row is named after the form's category title and
							// stamped with the user's department and the current time.
							oDefect.NewObject(n_eqid.ToString(), "F", null);
							oDefect.DSObject.Tables["t119feil"].Rows[0]["navn"] = KvittSkjemaNavn(activeconn, s_cat);
							oDefect.DSObject.Tables["t119feil"].Rows[0]["avd"] = cStartData.UserDepartment;
							oDefect.DSObject.Tables["t119feil"].Rows[0]["dato"] = DateTime.Now;
							// When the form says the fault is already corrected, a job is added to
							// the defect and feiljobb is set to "J".
							if(b_corr) {
								oDefect.AddJob("DefectJob", null, 0, "0", true, true, null);
								oDefect.DSObject.Tables["t119feil"].Rows[0]["feiljobb"] = "J";
							}
							s_ret = oDefect.Save();
							if (s_ret != "OK") {
								// Thrown so the failure text is returned through the catch below.
								throw new DatabaseException(s_ret);
							}
							// The caller copies this id into the header's objectid. Setting
							// s_relobjcat to "F" keeps a later save from creating a second defect.
							s_skjemaobjectid = oDefect.DSObject.Tables["t119feil"].Rows[0]["objectid"].ToString();
							s_relobjcat = "F";
							int n_noof = oDefect.DSObject.Tables["t121feiljob"].Rows.Count;
							oDefect.Dispose();
							oDefect = null;
						}
						else {
							throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTVALIDEQUIP"));
						}
					}
				}
				catch (DatabaseException odbe) {
					s_ret = odbe.DatabaseMessage;
				}
				catch (System.Exception exc) {
					s_ret = exc.Message;
				}
				return s_ret;
			}

			/// <summary>
			/// Both new rows are in the Added state, which is what sends LagreSkjema down its
			/// insert path. Ids that are empty strings are not assigned, so they stay DBNull in
			/// both rows.
			/// </summary>
			private void AddSkjemaRow() {
				DataRow dr = ds_object.Tables["t264kvittskjema"].NewRow();
				dr["kategori"] = s_cat;
				if (s_skjemaobjid.Length > 0) {
					dr["objid"] = s_skjemaobjid;
				}
				if (s_skjemaobjectid.Length > 0) {
					dr["objectid"] = s_skjemaobjectid;
				}
				ds_object.Tables["t264kvittskjema"].Rows.Add(dr);
				DataRow dr1 = ds_object.Tables["kvittskjema"].NewRow();
				dr1["objid"] = dr["objid"];
				dr1["objectid"] = dr["objectid"];
				dr1["kategori"] = dr["kategori"];
				ds_object.Tables["kvittskjema"].Rows.Add(dr1);
			}

			/// <summary>
			/// Reuses an existing ds_object and builds one only when there is none. Errors are
			/// shown to the user, not returned, and AddSkjemaRow still runs when the category has
			/// no t265kvittskjemaer row.
			/// </summary>
			public void CreateSkjema(string s_c, string s_objid, string s_objectid, string s_ccat) {
				s_cat = s_c;
				s_callingcat = s_ccat;
				s_skjemaobjid = s_objid;
				s_skjemaobjectid = s_objectid;
				if (ds_object == null) {
					CreateSkjemaDataSet();
				}
				string s_ret = "OK";
				try {
					DataSet tmpDS = new DataSet();
					s_ret = activeconn.GetDataSet(tmpDS, "t265kvittskjemaer", "select kategori, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, def_objectid, opprett_feil from t265kvittskjemaer where kategori = '" + SqlString(s_cat) + "'");
					if (s_ret != "OK") {
						throw new DatabaseException(s_ret);
					}
					if (tmpDS.Tables["t265kvittskjemaer"].Rows.Count > 0) {
						// A passed equipment id of "0" is replaced by the category's def_objectid.
						if (s_skjemaobjid == "0" || s_skjemaid == "-1") {
							s_skjemaobjid = tmpDS.Tables["t265kvittskjemaer"].Rows[0]["def_objectid"].ToString();
						}
						bool b_opfeil = tmpDS.Tables["t265kvittskjemaer"].Rows[0]["opprett_feil"].ToString() == "J";
						// The title column is picked by the language suffix, e.g. suffix "en"
						// reads ledetekst_en.
						s_skjemanavn = tmpDS.Tables["t265kvittskjemaer"].Rows[0]["ledetekst_" + FDVLib.cStartData.LangSuffix].ToString();
					}
					AddSkjemaRow();
				}
				catch (DatabaseException odbe) {
					FDVUserMessage.cUserMessage.ShowMessage(odbe.DatabaseMessage);
				}
				catch (System.Exception exc) {
					FDVUserMessage.cUserMessage.ShowMessage(exc.Message);
				}
			}

			/// <summary>
			/// Always rebuilds the dataset and then loads the header and value rows for this
			/// skjemaid. The link to the related object is looked up first in job history and then
			/// among defects; errors in those lookups are swallowed and leave s_relobjcat empty.
			/// </summary>
			public void HentSkjema(string s_skj, string s_c) {
				string s_ret = "OK";
				try {
					s_skjemaid = s_skj;
					s_cat = s_c;
					CreateSkjemaDataSet();
					s_ret = activeconn.GetDataSet(ds_object, "t264kvittskjema", oRelTables.Select_t264kvittskjema + " where skjemaid = " + SqlNumber(s_skjemaid));
					if (s_ret != "OK") {
						throw new DatabaseException(s_ret);
					}
					s_ret = activeconn.GetDataSet(ds_object, "t262kvittskjema_verdi", oRelTables.Select_t262kvittskjema_verdi + " where skjemaid = " + SqlNumber(s_skjemaid));
					if (s_ret != "OK") {
						throw new DatabaseException(s_ret);
					}
					if (ds_object.Tables["t264kvittskjema"].Rows.Count > 0) {
						// The first header row's objectid is the key for both link lookups.
						string s_objectid = ds_object.Tables["t264kvittskjema"].Rows[0]["objectid"].ToString();
						string s_qry = "select status_k, systemstatus from t24jobb_historikk where objectid = " + s_objectid;
						try {
							DataSet tmpDSSkjema = new DataSet();
							activeconn.GetDataSet(tmpDSSkjema, "t24jobb_historikk", s_qry);
							if (s_ret != "OK") {
								throw new System.Exception();
							}
							if (tmpDSSkjema.Tables.Count > 0 && tmpDSSkjema.Tables[0].Rows.Count > 0) {
								s_relobjcat = "J";
								if (tmpDSSkjema.Tables[0].Rows[0]["systemstatus"].ToString() == "L") {
									b_relobjclosed = true;
								}
							}
						}
						catch {
						}
						// The defect table is only read when no job history row matched.
						if (s_relobjcat.Length == 0) {
							s_qry = "select status from t119feil where objectid = " + s_objectid;
							try {
								DataSet tmpDSSkjema = new DataSet();
								activeconn.GetDataSet(tmpDSSkjema, "t119feil", s_qry);
								if (s_ret != "OK") {
									throw new System.Exception();
								}
								if (tmpDSSkjema.Tables.Count > 0 && tmpDSSkjema.Tables[0].Rows.Count > 0) {
									s_relobjcat = "F";
									if (tmpDSSkjema.Tables[0].Rows[0]["status"].ToString() == "L") {
										b_relobjclosed = true;
									}
								}
							}
							catch {
							}
						}
					}
					// Expects at least one header row, since PopulateKvittSkjema reads Rows[0]; an
					// error there is shown to the user.
					PopulateKvittSkjema();
				}
				catch (DatabaseException odbe) {
					FDVUserMessage.cUserMessage.ShowMessage(odbe.DatabaseMessage);
				}
				catch (System.Exception exc) {
					FDVUserMessage.cUserMessage.ShowMessage(exc.Message);
				}
			}

			/// <summary>
			/// Fills the one flat row, adding it when absent, from the first header row and from
			/// every value row. It ends with AcceptChanges so the row is Unchanged, which lets
			/// LagreSkjema tell whether the user edited it.
			/// </summary>
			private void PopulateKvittSkjema() {
				try {
					DataTable dtSingle = ds_object.Tables["kvittskjema"];
					if (dtSingle.Rows.Count == 0) {
						dtSingle.Rows.Add(dtSingle.NewRow());
					}
					DataRow drSingle = ds_object.Tables["kvittskjema"].Rows[0];
					DataRow dr = ds_object.Tables["t264kvittskjema"].Rows[0];
					// The shared ids are refreshed from the stored row so a later save compares
					// against stored values.
					s_skjemaobjid = dr["objid"].ToString();
					s_skjemaobjectid = dr["objectid"].ToString();
					drSingle["objectid"] = dr["objectid"];
					drSingle["objid"] = dr["objid"];
					drSingle["skjemaid"] = dr["skjemaid"];
					drSingle["kategori"] = dr["kategori"];
					drSingle["kvittert_av"] = dr["kvittert_av"];
					drSingle["kvittert_dato"] = dr["kvittert_dato"];
					drSingle["opprettet_av"] = dr["opprettet_av"];
					drSingle["opprettet_dato"] = dr["opprettet_dato"];
					drSingle["endret_av"] = dr["endret_av"];
					drSingle["endret_dato"] = dr["endret_dato"];
					drSingle["kommentar"] = dr["kommentar"];
					// opprett_feil and feil_rettet are not header columns; they are derived from
					// the link. A linked defect sets opprett_feil "J", and a closed one also sets
					// feil_rettet "J".
					if (s_relobjcat == "F") {
						drSingle["opprett_feil"] = "J";
						if (b_relobjclosed) {
							drSingle["feil_rettet"] = "J";
						}
						else {
							drSingle["feil_rettet"] = DBNull.Value;
						}
					}
					else {
						drSingle["opprett_feil"] = DBNull.Value;
						drSingle["feil_rettet"] = DBNull.Value;
					}
					drSingle["godkjent"] = dr["godkjent"];
					drSingle["godkjent_av"] = dr["godkjent_av"];
					drSingle["godkjent_dato"] = dr["godkjent_dato"];
					drSingle["ansvarlig"] = dr["ansvarlig"];
						drSingle["historikk"] = dr["historikk"];
					// For category "ABC" and indeks 4, verdi goes to ABC4 when that column exists;
					// otherwise a sign point fills ABCSIGN4, ABCSIGNAV4 from reg_av and
					// ABCSIGNDATO4 from reg_dato. The remark column ABC4_rem is filled on its own.
					// Value rows with no matching column are skipped.
					foreach (DataRow dr1 in ds_object.Tables["t262kvittskjema_verdi"].Rows) {
						if (dtSingle.Columns.Contains(s_cat + dr1["indeks"].ToString())) {
							drSingle[s_cat + dr1["indeks"].ToString()] = dr1["verdi"];
						}
						else if (dtSingle.Columns.Contains(s_cat + "SIGN" + dr1["indeks"].ToString())) {
							drSingle[s_cat + "SIGN" + dr1["indeks"].ToString()] = dr1["verdi"];
							drSingle[s_cat + "SIGNAV" + dr1["indeks"].ToString()] = dr1["reg_av"];
							drSingle[s_cat + "SIGNDATO" + dr1["indeks"].ToString()] = dr1["reg_dato"];
						}
						if (dtSingle.Columns.Contains(s_cat + dr1["indeks"].ToString() + "_rem")) {
							drSingle[s_cat + dr1["indeks"].ToString() + "_rem"] = dr1["kommentar"];
						}
					}
					dtSingle.AcceptChanges();
				}
				catch (DatabaseException odbe) {
					FDVUserMessage.cUserMessage.ShowMessage(odbe.DatabaseMessage);
				}
				catch (System.Exception exc) {
					FDVUserMessage.cUserMessage.ShowMessage(exc.Message);
				}
			}

			/// <summary>
			/// Needs s_cat already set, since the point columns are named from it. The header and
			/// value table schemas come from cRelTables, which is kept in oRelTables for the select
			/// and update commands used later. If the point query fails, the flat table is not
			/// added.
			/// </summary>
			private void CreateSkjemaDataSet() {
				string s_ret = "OK";
				try {
					ds_object = new DataSet();
					oRelTables = new cRelTables(activeconn);
					oRelTables.t264kvittskjema_DataSet(ref ds_object);
					oRelTables.t262kvittskjema_verdi_DataSet(ref ds_object);
					DataSet tmpDS = new DataSet();
					s_ret = activeconn.GetDataSet(tmpDS, "t263kvittpunkter", "select indeks, kvittype from t263kvittpunkter where kategori = '" + SqlString(s_cat) + "'");
					if (s_ret != "OK") {
						throw new DatabaseException(s_ret);
					}
					DataTable dt = new DataTable("kvittskjema");
					Type t_string = typeof(string);
					dt.Columns.Add(new DataColumn("skjemaid", typeof(int)));
					dt.Columns.Add(new DataColumn("kategori", typeof(string)));
					dt.Columns.Add(new DataColumn("objid", typeof(int)));
					dt.Columns.Add(new DataColumn("objectid", typeof(int)));
					dt.Columns.Add(new DataColumn("kvittert_av", typeof(string)));
					dt.Columns.Add(new DataColumn("kvittert_dato", typeof(DateTime)));
					dt.Columns.Add(new DataColumn("opprettet_av", typeof(string)));
					dt.Columns.Add(new DataColumn("opprettet_dato", typeof(DateTime)));
					dt.Columns.Add(new DataColumn("endret_av", typeof(string)));
					dt.Columns.Add(new DataColumn("endret_dato", typeof(DateTime)));
					dt.Columns.Add(new DataColumn("kommentar", typeof(string)));
					dt.Columns.Add(new DataColumn("opprett_feil", typeof(string)));
					dt.Columns.Add(new DataColumn("feil_rettet", typeof(string)));
					dt.Columns.Add(new DataColumn("godkjent", typeof(string)));
					dt.Columns.Add(new DataColumn("godkjent_av", typeof(string)));
					dt.Columns.Add(new DataColumn("godkjent_dato", typeof(DateTime)));
					dt.Columns.Add(new DataColumn("ansvarlig", typeof(string)));
					dt.Columns.Add(new DataColumn("historikk", typeof(string)));
					// A kvittype containing "Sign" gives the three sign columns. Otherwise "Dato"
					// maps to DateTime, "Integer" to int, "Desimal" to double, and "Tekst" or any
					// other type to string.
					foreach (DataRow dr in tmpDS.Tables["t263kvittpunkter"].Rows) {
						if (dr["kvittype"].ToString().Contains("Sign")) {
							dt.Columns.Add(new DataColumn(s_cat + "SIGN" + dr["indeks"].ToString(), typeof(string)));
							dt.Columns.Add(new DataColumn(s_cat + "SIGNAV" + dr["indeks"].ToString(), typeof(string)));
							dt.Columns.Add(new DataColumn(s_cat + "SIGNDATO" + dr["indeks"].ToString(), typeof(DateTime)));
						}
						else {
							Type t_col = t_string;
							if (dr["kvittype"].ToString() == "Tekst") {
								t_col = t_string;
							}
							else if (dr["kvittype"].ToString() == "Dato") {
								t_col = typeof(DateTime);
							}
							else if (dr["kvittype"].ToString() == "Integer") {
								t_col = typeof(int);
							}
							else if (dr["kvittype"].ToString() == "Desimal") {
								t_col = typeof(double);
							}
							dt.Columns.Add(new DataColumn(s_cat + dr["indeks"].ToString(), t_col));
							// Remark columns exist only for categories starting with "RISK"; the
							// load and save code check for them by name, so other categories carry
							// no remarks.
							if (s_cat.StartsWith("RISK")) {
								dt.Columns.Add(new DataColumn(s_cat + dr["indeks"].ToString() + "_rem", typeof(string)));
							}
						}
					}
					ds_object.Tables.Add(dt);
				}
				catch (DatabaseException odbe) {
					FDVUserMessage.cUserMessage.ShowMessage(odbe.DatabaseMessage);
				}
				catch (System.Exception exc) {
					FDVUserMessage.cUserMessage.ShowMessage(exc.Message);
				}
			}

			/// <summary>
			/// Returns max(skjemaid) + 1, e.g. 41 gives 42. The increment sits in finally, so if
			/// n_ret is still 0 after an error the result is 1.
			/// </summary>
			public int GetNextSkjemaNumber() {
				string s_ret = "OK";
				int n_ret = 0;
				try {
					s_ret = activeconn.GetInteger("select max(skjemaid) from t264kvittskjema", ref n_ret);
					if (s_ret != "OK") {
						throw new DatabaseException(s_ret);
					}
				}
				catch (DatabaseException odbe) {
					FDVUserMessage.cUserMessage.ShowMessage(odbe.DatabaseMessage);
				}
				catch (System.Exception) {
				}
				finally {
					n_ret++;
				}
				return n_ret;
			}

			public override string Save() {
				return LagreSkjema();
			}

			/// <summary>
			/// Only Sign_PSTR and Sign_PEND are gated, by the user's start and end permissions; a
			/// denial shows NOTPRIV and returns false, and every other sign type passes.
			/// </summary>
			private bool CheckSignType(string s_signtype) {
				bool b_ret = true;
				if (s_signtype == "Sign_PSTR") {
					if (!FDVLib.cStartData.UserPermitStart) {
						FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
						b_ret = false;
					}
				}
				else if (s_signtype == "Sign_PEND") {
					if (!FDVLib.cStartData.UserPermitEnd) {
						FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
						b_ret = false;
					}
				}
				return b_ret;
			}

			/// <summary>
			/// Returns "OK" or an error text. It needs a header row at Rows[0] and works in this
			/// order: sync the edited flat row into value rows, copy header fields, stamp approval,
			/// then run the Modified, Added and Deleted write passes, and finally reload the flat
			/// row.
			/// </summary>
			public string LagreSkjema() {
				string s_ret = "OK";
				try {
					bool b_opfeil = false;
					bool b_feilrettet = false;
					string s_godkjent = "";
					bool b_godkjent = false;
					DataTable dt = ds_object.Tables["t264kvittskjema"];
					DataTable dt_sign = ds_object.Tables["t262kvittskjema_verdi"];
					DataRow dr = dt.Rows[0];
					if (ds_object.Tables["kvittskjema"].Rows.Count > 0) {
						DataTable dtSingle = ds_object.Tables["kvittskjema"];
						DataRow drSingle = ds_object.Tables["kvittskjema"].Rows[0];
						DataSet tmpDS = new DataSet();
						// Labels are read as well, so new value rows carry the point's texts in
						// every language.
						s_ret = activeconn.GetDataSet(tmpDS, "t263kvittpunkter", "select indeks, kvittype, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr from t263kvittpunkter where kategori = '" + SqlString(s_cat) + "'");
						if (s_ret != "OK") {
							throw new DatabaseException(s_ret);
						}
						// An Unchanged flat row skips all point syncing, leaving b_opfeil,
						// b_feilrettet and b_godkjent false.
						if (drSingle.RowState != DataRowState.Unchanged) {
							foreach (DataRow dr1 in tmpDS.Tables["t263kvittpunkter"].Rows) {
								string s_colname = s_cat + dr1["indeks"].ToString();
								bool b_sign = false;
								string s_signtype = "";
								if (dr1["kvittype"].ToString().Contains("Sign")) {
									s_colname = s_cat + "SIGN" + dr1["indeks"].ToString();
									b_sign = true;
									s_signtype = dr1["kvittype"].ToString();
								}
								// Points whose column does not exist in the flat table are
								// skipped.
								if (dtSingle.Columns.Contains(s_colname)) {
									// Value rows are matched by indeks, and the first match is
									// used.
									DataRow[] drFindArr = ds_object.Tables["t262kvittskjema_verdi"].Select("indeks=" + dr1["indeks"].ToString());
									DataRow dsr = null;
									if (drFindArr.Length > 0) {
										dsr = drFindArr[0];
										if (dtSingle.Columns.Contains(s_colname + "_rem")) {
											if (dsr["kommentar"].ToString() != drSingle[s_colname + "_rem"].ToString()) {
												if (drSingle[s_colname + "_rem"].ToString().Length == 0) {
													dsr["kommentar"] = DBNull.Value;
												}
												else {
													dsr["kommentar"] = drSingle[s_colname + "_rem"].ToString();
												}
												dsr.EndEdit();
											}
										}
										// Values are compared and stored as strings; an empty
										// value becomes DBNull and clears verdi_dato. Non-sign
										// points are stamped here with the current user and time,
										// while sign points are stamped below.
										if (dsr["verdi"].ToString() != drSingle[s_colname].ToString()) {
											if (drSingle[s_colname].ToString().Length == 0) {
												dsr["verdi"] = DBNull.Value;
												dsr["verdi_dato"] = DBNull.Value;
											}
											else {
												dsr["verdi"] = drSingle[s_colname].ToString();
												dsr["verdi_dato"] = DateTime.Now;
											}
											if (!b_sign) {
												dsr["reg_av"] = FDVLib.cStartData.JTUser;
												dsr["reg_dato"] = DateTime.Now;
											}
											dsr.EndEdit();
										}
									}
									else {
										// A value row is created even for an empty value, with the
										// point's labels. Being Added, it later gets the header's
										// skjemaid in the insert pass.
										DataRow kvdr = ds_object.Tables["t262kvittskjema_verdi"].NewRow();
										if (drSingle[s_colname].ToString().Length > 0) {
											kvdr["verdi"] = drSingle[s_colname].ToString();
											kvdr["verdi_dato"] = DateTime.Now;
											if (!b_sign) {
												kvdr["reg_av"] = FDVLib.cStartData.JTUser;
												kvdr["reg_dato"] = DateTime.Now;
											}
										}
										else {
											kvdr["verdi"] = DBNull.Value;
											kvdr["verdi_dato"] = DBNull.Value;
											if (!b_sign) {
												kvdr["reg_av"] = DBNull.Value;
												kvdr["reg_dato"] = DBNull.Value;
											}
										}
										if (dtSingle.Columns.Contains(s_colname + "_rem")) {
											if (drSingle[s_colname + "_rem"].ToString().Length > 0) {
												kvdr["kommentar"] = drSingle[s_colname + "_rem"].ToString();
											}
											else {
												kvdr["kommentar"] = DBNull.Value;
											}
										}
										kvdr["indeks"] = dr1["indeks"];
										kvdr["ledetekst_no"] = dr1["ledetekst_no"];
										kvdr["ledetekst_en"] = dr1["ledetekst_en"];
										kvdr["ledetekst_se"] = dr1["ledetekst_se"];
										kvdr["ledetekst_de"] = dr1["ledetekst_de"];
										kvdr["ledetekst_es"] = dr1["ledetekst_es"];
										kvdr["ledetekst_fr"] = dr1["ledetekst_fr"];
										kvdr.EndEdit();
										ds_object.Tables["t262kvittskjema_verdi"].Rows.Add(kvdr);
										dsr = kvdr;
									}
									// Runs only for sign values that are new or really changed.
									// "J" means signed: a denied permission clears the value and
									// signer in both the value row and the flat row, while an
									// allowed one stamps the user and time in both. Any other
									// value clears the signer.
									if (b_sign && dsr != null) {
										if (dsr.RowState == DataRowState.Added || (dsr.RowState == DataRowState.Modified && dsr["verdi", DataRowVersion.Original].ToString() != dsr["verdi"].ToString())) {
											if (dsr["verdi"].ToString() == "J") {
												if (!CheckSignType(s_signtype)) {
													dsr["verdi"] = DBNull.Value;
													dsr["reg_av"] = DBNull.Value;
													dsr["reg_dato"] = DBNull.Value;
													drSingle[s_colname] = DBNull.Value;
													drSingle[s_colname.Replace("SIGN", "SIGNAV")] = DBNull.Value;
													drSingle[s_colname.Replace("SIGN", "SIGNDATO")] = DBNull.Value;
												}
												else {
													dsr["reg_av"] = FDVLib.cStartData.JTUser;
													dsr["reg_dato"] = DateTime.Now;
													drSingle[s_colname.Replace("SIGN", "SIGNAV")] = FDVLib.cStartData.JTUser;
													drSingle[s_colname.Replace("SIGN", "SIGNDATO")] = DateTime.Now;
												}
											}
											else {
												dsr["reg_av"] = DBNull.Value;
												dsr["reg_dato"] = DBNull.Value;
												drSingle[s_colname.Replace("SIGN", "SIGNAV")] = DBNull.Value;
												drSingle[s_colname.Replace("SIGN", "SIGNDATO")] = DBNull.Value;
											}
										}
									}
									// Point index 0 is the approval point: "JA" maps to "J", "NEI"
									// to "N", anything else to empty. b_godkjent then makes this
									// override the header's godkjent below.
									if (dr1["indeks"].ToString() == "0") {
										b_godkjent = true;
										if (dsr != null) {
											if (dsr["verdi"].ToString() == "JA") {
												s_godkjent = "J";
											}
											else if (dsr["verdi"].ToString() == "NEI") {
												s_godkjent = "N";
											}
										}
									}
								}
							}
							// The defect flags only count when newly ticked: for a new flat row
							// any "J" counts, for an edited one only a change from the original. A
							// form loaded with a linked defect keeps "J" unchanged and so asks for
							// no new defect.
							if (drSingle.RowState == DataRowState.Added) {
								if (drSingle["opprett_feil"].ToString() == "J") {
									b_opfeil = true;
								}
								if (drSingle["feil_rettet"].ToString() == "J") {
									b_feilrettet = true;
								}
							}
							else {
								if (drSingle["opprett_feil"].ToString() == "J" && drSingle["opprett_feil"].ToString() != drSingle["opprett_feil", DataRowVersion.Original].ToString()) {
									b_opfeil = true;
								}
								if (drSingle["feil_rettet"].ToString() == "J" && drSingle["feil_rettet"].ToString() != drSingle["feil_rettet", DataRowVersion.Original].ToString()) {
									b_feilrettet = true;
								}
							}

						}
						// Header fields are written only when their string forms differ, so
						// untouched fields do not mark the header Modified.
						if (ds_object.Tables["t264kvittskjema"].Rows.Count > 0) {
							if (drSingle["objectid"].ToString() != dr["objectid"].ToString()) {
								dr["objectid"] = drSingle["objectid"];
								s_skjemaobjectid = drSingle["objectid"].ToString();
							}
							if (drSingle["objid"].ToString() != dr["objid"].ToString()) {
								dr["objid"] = drSingle["objid"];
								s_skjemaobjid = drSingle["objid"].ToString();
							}
							if (drSingle["kommentar"].ToString() != dr["kommentar"].ToString()) {
								dr["kommentar"] = drSingle["kommentar"];
							}
							if (drSingle["kvittert_av"].ToString() != dr["kvittert_av"].ToString()) {
								dr["kvittert_av"] = drSingle["kvittert_av"];
							}
							if (drSingle["kvittert_dato"].ToString() != dr["kvittert_dato"].ToString()) {
								dr["kvittert_dato"] = drSingle["kvittert_dato"];
							}
							if (drSingle["godkjent"].ToString() != dr["godkjent"].ToString()) {
								dr["godkjent"] = drSingle["godkjent"];
							}
							if (b_godkjent) {
								if (dr["godkjent"].ToString() != s_godkjent) {
									dr["godkjent"] = s_godkjent;
								}
							}
							if(drSingle["ansvarlig"].ToString() != dr["ansvarlig"].ToString()) {
								// A change of ansvarlig prepends a line such as "date - time old
								// -> new" plus CRLF to the history; the next block copies the
								// history to the header.
								drSingle["historikk"] = DateTime.Now.ToShortDateString()
														+ " - " + DateTime.Now.ToShortTimeString()
														+ " " + dr["ansvarlig"].ToString()
														+ " -> " + drSingle["ansvarlig"].ToString()
														+ "\r\n" +
														drSingle["historikk"].ToString();
								dr["ansvarlig"] = drSingle["ansvarlig"];
							}
							if(drSingle["historikk"].ToString() != dr["historikk"].ToString()) {
								dr["historikk"] = drSingle["historikk"];
							}
							dr.EndEdit();
						}
					}
					if (dr != null) {
						// Approval is stamped when the header is new or godkjent changed: "J"
						// records the current user and time, any other value clears them.
						if (dr.RowState == DataRowState.Added || (dr.RowState == DataRowState.Modified && dr["godkjent", DataRowVersion.Original].ToString() != dr["godkjent"].ToString())) {
							if (dr["godkjent"].ToString() == "J") {
								dr["godkjent_av"] = FDVLib.cStartData.JTUser;
								dr["godkjent_dato"] = DateTime.Now;
							}
							else {
								dr["godkjent_av"] = DBNull.Value;
								dr["godkjent_dato"] = DBNull.Value;
							}
						}
					}
					// HasChanges looks at the whole dataset, so an edited value row alone triggers
					// this pass. The defect is created before the update so its objectid can go
					// into the header; header rows are written before value rows.
					if (ds_object.HasChanges(DataRowState.Modified)) {
						if (b_opfeil && s_relobjcat == "") {
							s_ret = AddDefect(b_feilrettet);
							if (s_ret != "OK") {
								throw new DatabaseException(s_ret);
							}
							if (s_skjemaobjectid.Length > 0 && dr["objectid"].ToString() != s_skjemaobjectid) {
								dr["objectid"] = s_skjemaobjectid;
							}
						}
						if (dr.RowState == DataRowState.Modified) {
							if (s_skjemaobjid.Length > 0 && dr["objid"].ToString() != s_skjemaobjid) {
								dr["objid"] = s_skjemaobjid;
							}
							if (s_skjemaobjectid.Length > 0 && dr["objectid"].ToString() != s_skjemaobjectid) {
								dr["objectid"] = s_skjemaobjectid;
							}
							dr["endret_av"] = FDVLib.cStartData.JTUser;
							dr["endret_dato"] = DateTime.Now;
							dr.EndEdit();
						}
						oRelTables.Set_t264kvittskjema_UpdateCommand();
						s_ret = activeconn.UpdateTable(dt);
						if (s_ret != "OK") {
							throw new DatabaseException(s_ret);
						}
						oRelTables.Set_t262kvittskjema_verdi_UpdateCommand();
						s_ret = activeconn.UpdateTable(dt_sign);
						if (s_ret != "OK") {
							throw new DatabaseException(s_ret);
						}
					}
					// A loaded form that gained new value rows passes through both blocks; a
					// defect created in the previous pass has set s_relobjcat to "F", so no second
					// one is made here.
					if (ds_object.HasChanges(DataRowState.Added)) {
						if (b_opfeil && s_relobjcat == "") {
							s_ret = AddDefect(b_feilrettet);
							if (s_ret != "OK") {
								throw new DatabaseException(s_ret);
							}
							if (s_skjemaobjectid.Length > 0 && dr["objectid"].ToString() != s_skjemaobjectid) {
								dr["objectid"] = s_skjemaobjectid;
							}
						}
						// A new form gets its id from GetNextSkjemaNumber, while an existing form
						// keeps its own; either id is then given to the new value rows.
						string s_skjid = dr["skjemaid"].ToString();
						if (dr.RowState == DataRowState.Added) {
							if (s_skjemaobjid.Length > 0) {
								dr["objid"] = s_skjemaobjid;
							}
							if (s_skjemaobjectid.Length > 0) {
								dr["objectid"] = s_skjemaobjectid;
							}
							s_skjid = GetNextSkjemaNumber().ToString();
							dr["skjemaid"] = s_skjid;
							dr["opprettet_av"] = FDVLib.cStartData.JTUser;
							dr["opprettet_dato"] = DateTime.Now;
							dr.EndEdit();
						}
						else if (dr.RowState == DataRowState.Modified) {
							if (s_skjemaobjid.Length > 0 && dr["objid"].ToString() != s_skjemaobjid) {
								dr["objid"] = s_skjemaobjid;
							}
							if (s_skjemaobjectid.Length > 0 && dr["objectid"].ToString() != s_skjemaobjectid) {
								dr["objectid"] = s_skjemaobjectid;
							}
							dr.EndEdit();
						}
						oRelTables.Set_t264kvittskjema_InsertCommand();
						s_ret = activeconn.InsertIntoTable(dt);
						if (s_ret != "OK") {
							throw new DatabaseException(s_ret);
						}
						// dr is reused as the loop row; only Added value rows receive the id.
						for (int i = 0; i < dt_sign.Rows.Count; i++) {
							dr = dt_sign.Rows[i];
							if (dr.RowState == DataRowState.Added) {
								dr["skjemaid"] = s_skjid;
								dr.EndEdit();
							}
						}
						oRelTables.Set_t262kvittskjema_verdi_InsertCommand();
						s_ret = activeconn.InsertIntoTable(dt_sign);
						if (s_ret != "OK") {
							throw new DatabaseException(s_ret);
						}
					}
					// Value rows are deleted before their header row.
					if (ds_object.HasChanges(DataRowState.Deleted)) {
						oRelTables.Set_t262kvittskjema_verdi_DeleteCommand();
						s_ret = activeconn.DeleteFromTable(dt_sign);
						if (s_ret != "OK") {
							throw new DatabaseException(s_ret);
						}
						oRelTables.Set_t264kvittskjema_DeleteCommand();
						s_ret = activeconn.DeleteFromTable(dt);
						if (s_ret != "OK") {
							throw new DatabaseException(s_ret);
						}
					}
					// Reloads the flat row from the saved data and marks it Unchanged again; the
					// opprett_feil shown now depends on s_relobjcat, which AddDefect may have set.
					PopulateKvittSkjema();
				}
				catch (DatabaseException odbe) {
					s_ret = odbe.DatabaseMessage;
				}
				catch (System.Exception exc) {
					s_ret = exc.Message;
				}
				return s_ret;
			}

			/// <summary>
			/// Returns the category's title in the user's language, or an empty string when no row
			/// exists or the query fails; failures are also shown to the user.
			/// </summary>
			public static string KvittSkjemaNavn(DatabaseHandler conn, string s_skjcat) {
				string s_ret = "OK";
				string s_skjnavn = "";
				try {
					DataSet tmpDS = new DataSet();
					s_ret = conn.GetDataSet(tmpDS, 
						"t265kvittskjemaer", 
						"select ledetekst_" + FDVLib.cStartData.LangSuffix + " from t265kvittskjemaer where kategori = '" + SqlString(s_skjcat) + "'");
					if (s_ret != "OK") {
						throw new DatabaseException(s_ret);
					}
					if (tmpDS.Tables["t265kvittskjemaer"].Rows.Count > 0) {
						s_skjnavn = tmpDS.Tables["t265kvittskjemaer"].Rows[0][0].ToString();
					}
				}
				catch (DatabaseException odbe) {
					FDVUserMessage.cUserMessage.ShowMessage(odbe.DatabaseMessage);
				}
				catch (System.Exception exc) {
					FDVUserMessage.cUserMessage.ShowMessage(exc.Message);
				}
				return s_skjnavn;
			}

			/// <summary>
			/// Returns "OK" when the form may go ahead, or else a message. The first stage lists
			/// required sign points that are unsigned. If there are none, the second stage reports
			/// a form that is not approved when its category demands approval for this check. The
			/// third stage checks RISK values. "lukk" checks end signs and any other type checks
			/// start signs, and the type also names the kp.godkjenn_ column that is read.
			/// </summary>
			public static string CheckKvittFormStatus(DatabaseHandler conn, string s_skjid, string s_checktype) {
				string s_ret = "OK";
					try {
						string s_signtype = "Sign_PSTR";
						if (s_checktype == "lukk") {
							s_signtype = "Sign_PEND";
						}
						DataSet ds = new DataSet();
						string s_qry = 
							"select k.ledetekst_" + cStartData.LangSuffix + 
							", kp.ledetekst_" + cStartData.LangSuffix + 
							", kvittype from t262kvittskjema_verdi kv, t264kvittskjema ks, t263kvittpunkter kp, t265kvittskjemaer k where ks.skjemaid = kv.skjemaid and ks.kategori = k.kategori and kp.kategori = k.kategori and kv.indeks = kp.indeks and ks.skjemaid = " + SqlNumber(s_skjid) + " and kp.kvittype = '" + s_signtype + "' and kp.godkjenn_" + SqlName(s_checktype) + " = 'J'" +
							"and " + FDVLib.isyDBC.isyNvl("kv.verdi", "'N'") + " <> 'J'";
						s_ret = conn.GetDataSet(ds, "check", s_qry);
						if (s_ret != "OK") {
							throw new DatabaseException(s_ret);
						}
						if (ds.Tables["check"].Rows.Count > 0) {
							string s_skjtext = "";
							// s_ret serves both as the first-row flag and as the list: the first
							// row sets the form title and first label, and later labels are
							// appended, e.g. "A,B,C".
							foreach (DataRow dr in ds.Tables["check"].Rows) {
							if (s_ret == "OK") {
								s_skjtext = dr[0].ToString();
								s_ret = dr[1].ToString();
							}
							else {
								s_ret += "," + dr[1].ToString();
							}
						}
						if (s_checktype == "utf") {
							s_ret = cJTApplicationText.GetUserMessage("KVSKJNOTREADYUTF", s_skjtext, s_ret);
						}
						else {
							s_ret = cJTApplicationText.GetUserMessage("KVSKJNOTREADYLUKK", s_skjtext, s_ret);
						}
						}
						else {
							// Cleared so the later "t265kvittskjemaer" and "check" tables start
							// empty.
							ds.Tables.Clear();
							s_qry = 
								"select ks.ledetekst_" + cStartData.LangSuffix +
								", ks.godkjenn_utf, ks.godkjenn_lukk from t265kvittskjemaer ks, t264kvittskjema k where k.kategori = ks.kategori and k.skjemaid = " + SqlNumber(s_skjid) + " and "
								+ FDVLib.isyDBC.isyNvl("k.godkjent", "'N'") + " <> 'J'";
							// Returns a row only while the header's godkjent is not "J", with null
							// treated as "N".
							s_ret = conn.GetDataSet(ds, "t265kvittskjemaer", s_qry);
							if (s_ret != "OK") {
								throw new DatabaseException(s_ret);
							}
							if (ds.Tables["t265kvittskjemaer"].Rows.Count > 0) {
								string s_skjtext = ds.Tables["t265kvittskjemaer"].Rows[0][0].ToString();
								string s_godkj_utf = ds.Tables["t265kvittskjemaer"].Rows[0][1].ToString();
								string s_godkj_lukk = ds.Tables["t265kvittskjemaer"].Rows[0][2].ToString();
								if (s_checktype == "utf" && s_godkj_utf == "J") {
									s_ret = cJTApplicationText.GetUserMessage("KVSKJNOTREADYGODKJUTF", s_skjtext);
								}
								else if (s_checktype == "lukk" && s_godkj_lukk == "J") {
									s_ret = cJTApplicationText.GetUserMessage("KVSKJNOTREADYGODKJLUKK", s_skjtext);
								}
							}
							// The risk check only runs when the approval check did not already
							// fail.
							if (s_ret == "OK") {
								s_qry = "select k.ledetekst_" + cStartData.LangSuffix + ", kp.ledetekst_" + cStartData.LangSuffix + ", kv.verdi from t262kvittskjema_verdi kv, t264kvittskjema ks, t263kvittpunkter kp, t265kvittskjemaer k where ks.skjemaid = kv.skjemaid and ks.kategori = k.kategori and kp.kategori = k.kategori and kv.indeks = kp.indeks and ks.skjemaid = " + SqlNumber(s_skjid) + " and k.kategori like 'RISK%'";
								s_ret = conn.GetDataSet(ds, "check", s_qry);
								if (s_ret != "OK") {
									throw new DatabaseException(s_ret);
								}
								if (ds.Tables["check"].Rows.Count > 0) {
									string s_skjtext = ds.Tables["check"].Rows[0][0].ToString();
									bool b_missing = false;
									bool b_missingrisk = false;
									// A value ending in "N" flags high risk and an empty value
									// flags an incomplete form; high risk is reported first, and
									// only for "utf", so "lukk" ignores both flags.
									foreach (DataRow dr in ds.Tables["check"].Rows) {
										if (dr[2].ToString().Length > 0) {
											if (dr[2].ToString().EndsWith("N")) {
												b_missing = true;
											}
										}
										else {
											b_missingrisk = true;
										}
									}
									if (s_checktype == "utf") {
										if (b_missing) {
											s_ret = cJTApplicationText.GetUserMessage("KVSKJNOTREADYHIGHRISK", s_skjtext);
										}
										else if (b_missingrisk) {
											s_ret = cJTApplicationText.GetUserMessage("KVSKJNOTREADYNOTCOMPL", s_skjtext);
										}
									}
								}
							}
						}
					}	
					catch (DatabaseException odbe) {
						s_ret = odbe.DatabaseMessage;
					}
					catch (System.Exception exc) {
						s_ret = exc.Message;
				}
				return s_ret;
			}
		}
	}
