/*
 * Keeps one purchase head row, either a request (kategori ANMODN) or an order, in a single DataSet
 * together with its lines, supplier rows and link rows, and moves it between the database and the
 * user. The constructor builds the tables through cRelTables, GetData fills them for one key, and
 * callers then edit the rows in place. Save runs SetCostFields and then SetStatus. These fill line
 * defaults, derive line and head statuses and book received quantities into stock, and only then
 * are updates, inserts and deletes written. Static helpers run searches and single-line lookups
 * and updates, quoting keys through SqlText and SqlNumber.
 */
using System;
using System.Collections;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;
using System.Windows.Forms;
using System.Globalization;

namespace FDVSQL
{
	/// <summary>
	/// The head row is always read as Rows[0] of t09bestilling, so an instance holds one request or
	/// order at a time, and every instance method works on the same ds_object.
	/// </summary>
	public class cOrder: cObject
	{
		/// <summary>
		/// Builds the empty tables before anything else, so GetData, NewObject and DeleteOrder have
		/// tables to fill. If building fails, ds_object is null and the first later access to its
		/// tables throws.
		/// </summary>
		public cOrder(DatabaseHandler conn)
		{
			activeconn = conn;
			CreateDataSet();
			ObjectTableName = "t09bestilling";
		}

		/// <summary>
		/// Loads one request or order by bestref_k as soon as the tables exist. Load errors are
		/// shown to the user by GetData and are not thrown, so a failed load leaves the object with
		/// empty or partly filled tables.
		/// </summary>
		public cOrder(DatabaseHandler conn, string s_bestref): this(conn)
		{
			GetData(s_bestref);
		}

		/// <summary>
		/// Order matters here: the relation needs both t09bestilling and t10bestillings_linje, and
		/// the computed column needs the relation, so these steps must stay in this sequence.
		/// </summary>
		protected override void CreateDataSet()
		{
			try
			{
				ds_object = new DataSet();
				oRelTables = new cRelTables(activeconn);
				oRelTables.t09bestilling_DataSet(ref ds_object, "t09bestilling");
				oRelTables.t10bestillings_linje_DataSet(ref ds_object, "t10bestillings_linje");

                DataRelation myRelation = new DataRelation("rel_t10bestillings_linje", ds_object.Tables["t09bestilling"].Columns["bestref_k"], ds_object.Tables["t10bestillings_linje"].Columns["bestref_k"]);
                ds_object.Relations.Add(myRelation);
                myRelation = null;
				// The head gets a running total of antatt_pris over its child lines through the
				// relation. For example, two lines priced 100 and 250 give total_antatt_pris 350,
				// and the total follows in-memory edits to the lines.
				ds_object.Tables["t09bestilling"].Columns.Add("total_antatt_pris", typeof(Double), "Sum(Child.antatt_pris)");
				
				// A second table with the line schema holds request lines that an order may take
				// over. It has no relation to the head, so its rows do not count toward
				// total_antatt_pris.
				oRelTables.t10bestillings_linje_DataSet(ref ds_object, "t10bestillings_linje_anm");
				oRelTables.t10bestilling_supp_DataSet(ref ds_object);
				// Three link tables share one schema. GetData fills them with request-to-order
				// links (ANM_ORDER), image links and document links respectively.
				oRelTables.ObjRelTekstDataSet(ref ds_object, "objekt_rel_tekst_a_o");
				oRelTables.ObjRelTekstDataSet(ref ds_object, "objekt_rel_tekst_i");
				oRelTables.ObjRelTekstDataSet(ref ds_object, "objekt_rel_tekst_d");
			}

			catch (Exception)
			{
				// A failure leaves no DataSet at all rather than a half-built one, and it only
				// shows up as a null reference on first use.
				ds_object = null;
			}
		}

		/// <summary>
		/// Reloads the order's own lines and the request lines it may still take over. It returns
		/// OK or the error text and never throws, so GetData and Save each decide what a failure
		/// means.
		/// </summary>
		private string GetRelAnmodnLinjer(string s_nodecode)	
		{
			string s_message = "OK";
			try
			{
				// Both tables are emptied first, so rows from an earlier load, for example before
				// the reload that Save triggers, are not kept beside the fresh ones.
				ds_object.Tables["t10bestillings_linje"].Rows.Clear();
				ds_object.Tables["t10bestillings_linje_anm"].Rows.Clear();
				s_message = activeconn.GetDataSet(ds_object, "t10bestillings_linje", cRelTables.Select_t10bestillings_linje + " where bestref_k = '" + SqlText(s_nodecode) + "'");
				if (s_message != "OK")
				{
					throw new DatabaseException(s_message);
				}
						
				// Request lines that are approved, not yet moved to an order and linked to this
				// order by ANM_ORDER.
				s_message = activeconn.GetDataSet(ds_object, "t10bestillings_linje_anm", cRelTables.Select_t10bestillings_linje + " where status in ('GOD','DELVIS') and rel_bestref_k is null and (rel_indeks is null or rel_indeks = 0) and bestref_k in (select kode_1 from objekt_rel_tekst where kode_2 = '" + SqlText(s_nodecode) + "' and reltype = 'ANM_ORDER')");
				if (s_message != "OK")
				{
					throw new DatabaseException(s_message);
				}
				return "OK";
			}
			catch (DatabaseException e)
			{
				return e.DatabaseMessage;
			}
			catch (Exception e)
			{
				return e.Message;
			}
		}

		/// <summary>
		/// A null or empty key loads nothing and shows nothing. The head's kategori picks the
		/// variant: ANMODN stays ANMODN and any other value becomes BESTILL. The variant then
		/// decides which line, link, image and document queries follow. The first error stops the
		/// remaining queries and is shown to the user rather than returned.
		/// </summary>
		public override void GetData(string s_nodecode)
		{
			string s_message = "OK";
			try
			{
				if (s_nodecode != null && s_nodecode.Length > 0)
				{
					s_message = activeconn.GetDataSet(ds_object, "t09bestilling", cRelTables.Select_t09bestilling + " where bestref_k = '" + SqlText(s_nodecode) + "'");
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
					// If the key matches no head row, Rows[0] throws and the generic catch shows
					// that error. ObjectID is taken from the loaded row, not from the argument.
					ObjectID = ds_object.Tables["t09bestilling"].Rows[0]["bestref_k"].ToString();
					sobjcategory = ds_object.Tables["t09bestilling"].Rows[0]["kategori"].ToString();
					if (sobjcategory == "ANMODN")
						sobjvariant = "ANMODN";
					else
						sobjvariant = "BESTILL";

					// A request reads only its own lines. An order reads its own lines and,
					// through GetRelAnmodnLinjer, the approved request lines linked to it that are
					// not yet taken.
					if (sobjvariant == "ANMODN")
					{
						s_message = activeconn.GetDataSet(ds_object, "t10bestillings_linje", cRelTables.Select_t10bestillings_linje + " where bestref_k = '" + SqlText(s_nodecode) + "'");
						if (s_message != "OK")
						{
							throw new DatabaseException(s_message);
						}	
					}
					else
					{
						s_message = GetRelAnmodnLinjer(s_nodecode);
						if (s_message != "OK")
						{
							throw new DatabaseException(s_message);
						}				
					}

					// Supplier rows are loaded the same way for both variants.
					s_message = activeconn.GetDataSet(ds_object, "t10bestilling_supp", cRelTables.Select_t10bestilling_supp + " where bestref_k = '" + SqlText(s_nodecode) + "'");
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}	
			
					// An ANM_ORDER link stores the request in kode_1 and the order in kode_2, as
					// the subquery in GetRelAnmodnLinjer also shows. A request therefore searches
					// by kode_1 and an order by kode_2, and both land in objekt_rel_tekst_a_o.
					if (sobjvariant == "ANMODN")
					{
						s_message = activeconn.GetDataSet(ds_object, "objekt_rel_tekst_a_o", "select kode_1, kode_2, reltype from objekt_rel_tekst where kode_1 = '" + SqlText(s_nodecode) + "' and reltype = 'ANM_ORDER'");
						if (s_message != "OK")
						{
							throw new DatabaseException(s_message);
						}	
					}
					else
					{
						s_message = activeconn.GetDataSet(ds_object, "objekt_rel_tekst_a_o", "select kode_1, kode_2, reltype from objekt_rel_tekst where kode_2 = '" + SqlText(s_nodecode) + "' and reltype = 'ANM_ORDER'");
						if (s_message != "OK")
						{
							throw new DatabaseException(s_message);
						}	
					}
					if (sobjvariant == "ANMODN")
					{
						// Image and document links are always keyed by this object in kode_1.
						// Requests use the ANM_ reltypes and orders use the BO_ ones.
						s_message = activeconn.GetDataSet(ds_object, "objekt_rel_tekst_i", "select kode_1, kode_2, reltype from objekt_rel_tekst where kode_1 = '" + SqlText(s_nodecode) + "' and reltype = 'ANM_IMAGE'");
						if (s_message != "OK")
						{
							throw new DatabaseException(s_message);
						}	
						// With this customer ID and a non-empty department filter, document links
						// are limited to t110dok_dokument rows whose image_id, passed through
						// isyNvl with 0, equals 0, and whose reg_som, passed through isyNvl with
						// DOKUMENT, is neither BILDE nor BILDESERIE. The row must also match the
						// department condition or have no jobbkat_k. ValidDepartments is inserted
						// as a ready-made SQL condition.
						if (cStartData.CustomerID == "2001" && cStartData.ValidDepartments.Length > 0)
						{
							s_message = activeconn.GetDataSet(ds_object, "objekt_rel_tekst_d", "select kode_1, kode_2, reltype from objekt_rel_tekst where kode_1 = '" + SqlText(s_nodecode) + "' and reltype = 'ANM_DOC' and (kode_2) in (select objectid from t110dok_dokument where " + isyDBC.isyNvl("image_id", "0") + " = 0 and " + isyDBC.isyNvl("reg_som", "'DOKUMENT'") + " not in ('BILDE', 'BILDESERIE') and (" + cStartData.ValidDepartments + " or (jobbkat_k is null)))");
						}
						else
						{
							s_message = activeconn.GetDataSet(ds_object, "objekt_rel_tekst_d", "select kode_1, kode_2, reltype from objekt_rel_tekst where kode_1 = '" + SqlText(s_nodecode) + "' and reltype = 'ANM_DOC'");
						}
						if (s_message != "OK")
						{
							throw new DatabaseException(s_message);
						}	
					}
					else
					{
						s_message = activeconn.GetDataSet(ds_object, "objekt_rel_tekst_i", "select kode_1, kode_2, reltype from objekt_rel_tekst where kode_1 = '" + SqlText(s_nodecode) + "' and reltype = 'BO_IMAGE'");
						if (s_message != "OK")
						{
							throw new DatabaseException(s_message);
						}	
						if (cStartData.CustomerID == "2001" && cStartData.ValidDepartments.Length > 0)
						{
							s_message = activeconn.GetDataSet(ds_object, "objekt_rel_tekst_d", "select kode_1, kode_2, reltype from objekt_rel_tekst where kode_1 = '" + SqlText(s_nodecode) + "' and reltype = 'BO_DOC' and (kode_2) in (select objectid from t110dok_dokument where " + isyDBC.isyNvl("image_id", "0") + " = 0 and " + isyDBC.isyNvl("reg_som", "'DOKUMENT'") + " not in ('BILDE', 'BILDESERIE') and (" + cStartData.ValidDepartments + " or (jobbkat_k is null)))");
						}
						else
						{
							s_message = activeconn.GetDataSet(ds_object, "objekt_rel_tekst_d", "select kode_1, kode_2, reltype from objekt_rel_tekst where kode_1 = '" + SqlText(s_nodecode) + "' and reltype = 'BO_DOC'");
						}
						if (s_message != "OK")
						{
							throw new DatabaseException(s_message);
						}	
					}
				}
			}

			catch (DatabaseException e)
			{
				// Errors are only shown, so the caller can tell a failed load from a good one only
				// by looking at the tables.
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}

			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}

		/// <summary>
		/// Reloads request-to-order links where ObjectID is kode_1, which is the request side.
		/// ObjectID must already be set by GetData or Save. The table is cleared first, and that
		/// includes link rows added but not yet saved.
		/// </summary>
		public void RefreshRelBest()
		{
			string s_message = "OK";
			try
			{
				ds_object.Tables["objekt_rel_tekst_a_o"].Rows.Clear();
				s_message = activeconn.GetDataSet(ds_object, "objekt_rel_tekst_a_o", "select kode_1, kode_2, reltype from objekt_rel_tekst where kode_1 = '" + SqlText(ObjectID) + "' and reltype = 'ANM_ORDER'");
				if (s_message != "OK")
				{
					throw new DatabaseException(s_message);
				}	
			}

			catch (DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}

			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}

		/// <summary>
		/// Marks every row in every table for deletion, in memory only. Nothing reaches the
		/// database until Save, whose delete step removes links, suppliers, lines and the head.
		/// Returns OK or the message from the status check or from any other error.
		/// </summary>
		public override string DeleteData()
		{
			string s_message = "OK";
			try
			{
				// Only a request in status A or an order in status O may be deleted; other
				// categories are not checked.
				string s_cat = ds_object.Tables["t09bestilling"].Rows[0]["kategori"].ToString();
				string s_status = ds_object.Tables["t09bestilling"].Rows[0]["status"].ToString();
				// For example, a request already in status GOD is refused with CANNOTDELANMODN and
				// no row is touched.
				if (s_cat == "ANMODN")
				{
					if (s_status != "A")
					{
						throw new DatabaseException(cJTApplicationText.GetUserMessage("CANNOTDELANMODN"));
					}
				}
				else if (s_cat == "BESTORDER")
				{
					if (s_status != "O")
					{
						throw new DatabaseException(cJTApplicationText.GetUserMessage("CANNOTDELBESTORDER"));
					}
				}
				// Rows loaded from the database stay in their tables in Deleted state, which is
				// what HasChanges(DataRowState.Deleted) in Save picks up.
				foreach (DataTable dtable in ds_object.Tables)
				{
					foreach (DataRow rowdelete in dtable.Rows)
					{
						rowdelete.Delete();
					}
				}
			}
			catch (DatabaseException de)
			{
				s_message = de.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_message = e.Message;
			}
			return s_message;
		}

		/// <summary>
		/// Adds an ANM_ORDER link row unless a live row already holds the given key. For category
		/// BESTORDER the key goes in kode_2, and for any other category in kode_1; the other side
		/// is not set here. Rows marked deleted are not counted, so linking again after removing a
		/// link adds a fresh row.
		/// </summary>
		public void SetRelBest(string s_relbest, string s_cat)
		{
			bool b_found = false;
			string s_fld = "kode_1";
			if (s_cat == "BESTORDER")
			{
				s_fld = "kode_2";
			}
			foreach (DataRow rw in ds_object.Tables["objekt_rel_tekst_a_o"].Rows)
			{
				if (rw.RowState != DataRowState.Deleted && rw[s_fld].ToString() == s_relbest)
				{
					b_found = true;
				}
			}
			if (!b_found)
			{
				DataRow myRow;
				myRow = ds_object.Tables["objekt_rel_tekst_a_o"].NewRow();
				myRow[s_fld] = s_relbest;
				myRow["reltype"] = "ANM_ORDER";
				ds_object.Tables["objekt_rel_tekst_a_o"].Rows.Add(myRow);
				// The row just added is the last one in the table, so this EndEdit applies to it.
				ds_object.Tables["objekt_rel_tekst_a_o"].Rows[ds_object.Tables["objekt_rel_tekst_a_o"].Rows.Count - 1].EndEdit();
			}
		}

		/// <summary>
		/// Adds a head row in Added state with status and kategori set by category: A for ANMODN, O
		/// for BESTORDER, and M already approved with J for MANUAL. Any other category gets neither
		/// field, though sobjcategory still takes the value. A parent of "0" means no rel_objectid.
		/// The row is inserted only by a later Save.
		/// </summary>
		public override void NewObject(string sParent, string scat, cNodeType call_node)
		{
			try
			{
				sobjcategory = scat;
				DataRow newRow;
				newRow = ds_object.Tables["t09bestilling"].NewRow();
				if (scat == "ANMODN")
				{
					newRow["status"] = "A";
					newRow["kategori"] = "ANMODN";
					newRow["statusdato"] = DateTime.Now;
				}
				else if (scat == "BESTORDER")
				{
					newRow["status"] = "O";
					newRow["kategori"] = "BESTORDER";
					newRow["statusdato"] = DateTime.Now;
				}
				else if (scat == "MANUAL")
				{
					newRow["status"] = "M";
					newRow["kategori"] = "MANUAL";
					newRow["bestilling_godkjent"] = "J";
					newRow["statusdato"] = DateTime.Now;
				}
				if (sParent != "0")
				{
					newRow["rel_objectid"] = sParent;
				}
				ds_object.Tables["t09bestilling"].Rows.Add(newRow);
			}

			catch (DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}
		}

		public void SetNewBudgetDates(string s_relobj, DateTime dt_olddate, DateTime dt_newdate)
		{
			foreach (DataRow dr in ds_object.Tables["t10bestillings_linje"].Rows)
			{
				if (dr["rel_objectid"].ToString() == s_relobj && dr["status"].ToString() != "FAKT") 
				{
					dr["oko_aar"] = dt_newdate.Year;
					// Year and period are both taken from the new date, and FindOkoPeriod supplies
					// the period, so the two describe the same date. The changes stay in memory
					// until Save.
					dr["oko_periode"] = cFunctions.FindOkoPeriod(dt_newdate);
					dr["oko_dato1"] = dt_newdate;
					dr.EndEdit();
				}
			}
		}

		/// <summary>
		/// Fills empty cost fields on each line from the head, and sets an empty budget year and
		/// period from the job date, order date or request date, in that order.
		/// </summary>
		private string SetCostFields()
		{
			string s_message = "OK";
			try
			{
				// Does nothing and returns OK when there is no head or the head is marked deleted.
				// Only a DatabaseException becomes the returned message; any other error goes on
				// to the generic catch in Save.
				if (ds_object.Tables["t09bestilling"].Rows.Count > 0)
				{
					DataRow rw = ds_object.Tables["t09bestilling"].Rows[0];
					if (rw.RowState != DataRowState.Deleted)
					{
						foreach (DataRow dr in ds_object.Tables["t10bestillings_linje"].Rows)
						{
							if (dr.RowState != DataRowState.Deleted)
							{					
								if (dr["rel_objectid"].ToString().Length == 0 && rw["rel_objectid"].ToString().Length > 0)
								{
									dr["rel_objectid"] = rw["rel_objectid"];
								}
								if (dr["prosj_ref"].ToString().Length == 0 && rw["prosj_ref"].ToString().Length > 0)
								{
									dr["prosj_ref"] = rw["prosj_ref"];
								}

								if (dr["konto"].ToString().Length == 0 && rw["konto"].ToString().Length > 0)
								{
									dr["konto"] = rw["konto"];
								}

								if (dr["kostnadssted"].ToString().Length == 0 && rw["kostnadssted"].ToString().Length > 0)
								{
									dr["kostnadssted"] = rw["kostnadssted"];
								}

								// Person and firm are copied together from the head's cost owner
								// pair, so firma_k is overwritten whenever person_k was empty.
								if (dr["person_k"].ToString().Length == 0 && rw["kost_ansvarlig"].ToString().Length > 0)
								{
									dr["person_k"] = rw["kost_ansvarlig"];
									dr["firma_k"] = rw["kost_ansvarlig_firma"];
								}

								// The job date wins only for a job that is not executed; a line
								// with no date source keeps its empty fields.
								if (dr["oko_aar"].ToString().Length == 0 || dr["oko_periode"].ToString().Length == 0 || dr["oko_dato1"].ToString().Length == 0)
								{
									// dt starts as now only so that it has a value; it is written
									// to the line only after a source has set setdata.
									DateTime dt = DateTime.Now;
									bool setdata = false;
									if (dr["rel_objectid"].ToString().Length > 0)
									{
										// A job is loaded from the database for each line that
										// lacks a budget field and names a related object.
										cJob job_dt = new cJob(activeconn, dr["rel_objectid"].ToString());
										if (job_dt.ObjectFound && !cJob.IsExecutedStatus(job_dt.JobStatus))	
										{
											dt = job_dt.JobDate();
											setdata = true;
										}
									}
									if (!setdata)
									{
										// This is the fallback when no open job gave a date: an
										// order uses bestdato and a request uses anmodet_dato. A
										// MANUAL head has no fallback, so its line fields stay
										// empty.
										if (rw["kategori"].ToString() == "BESTORDER")
										{
											if (rw["bestdato"].ToString().Length > 0)
											{
												dt = Convert.ToDateTime(rw["bestdato"]);
												setdata = true;
											}
										}
										else if (rw["kategori"].ToString() == "ANMODN")
										{
											if (rw["anmodet_dato"].ToString().Length > 0)
											{
												dt = Convert.ToDateTime(rw["anmodet_dato"]);
												setdata = true;
											}
										}
									}
									if (setdata)
									{
										if (dr["oko_aar"].ToString().Length == 0)
										{
											dr["oko_aar"] = dt.Year;
										}
										if (dr["oko_periode"].ToString().Length == 0)
										{
											dr["oko_periode"] = cFunctions.FindOkoPeriod(dt);
										}
										// oko_dato1 is overwritten with the found date even if it
										// held a value, while year and period are filled only when
										// empty. For example, a line with a year but no period
										// keeps its year and gets the period of the found date.
										dr["oko_dato1"] = dt;
									}
								}

								// When either budget field is set, GetValidBudgetRevision is asked
								// for a revision. With the PARAM_KONTOOPPFOLGING module on, a
								// result of -1 refuses the whole save with NOTVALIDBUDGETYEAR.
								if (dr["oko_aar"].ToString().Length > 0 || dr["oko_periode"].ToString().Length > 0)
								{
									int revision = cFunctions.GetValidBudgetRevision(activeconn, dr["oko_aar"].ToString(), dr["oko_periode"].ToString());
									if (cStartData.CheckModule("PARAM_KONTOOPPFOLGING") && revision == -1 && revision == -1)
									{
										throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTVALIDBUDGETYEAR"));
									}
								}
								dr.EndEdit();
							}
							else
							{
								// Deleted request lines that were already moved to an order are
								// restored and the save is refused.
								if (rw["kategori"].ToString() == "BESTORDER")
								{
								}
								else if (rw["kategori"].ToString() == "ANMODN")
								{
									// A deleted row keeps only its Original version, so
									// rel_bestref_k is read from there. Reading the current value
									// of a deleted row would throw.
									if (dr["rel_bestref_k", DataRowVersion.Original].ToString().Length > 0)
									{
										// RejectChanges brings the row back into the table before
										// the save is refused, so the user sees the line again.
										dr.RejectChanges();
										throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTDELETEORDERLINE"));
									}
								}
							}

						}
					}
				}
			}

			catch (DatabaseException e)
			{
				s_message = e.DatabaseMessage;
			}
			return s_message;
		}

		/// <summary>
		/// Works out, in memory, the approval stamps, line statuses, stock bookings, tender fields
		/// and head status, and returns OK or the message of a refused rule. For orders it also
		/// saves store locations and articles straight away through their own Save calls, before
		/// the head and lines are written. A head already at FAKT skips the category rules but
		/// still gets the line pass for status, project and budget defaults further down.
		/// </summary>
		public string SetStatus()
		{
			string s_message = "OK";
			try
			{
				if (ds_object.Tables["t09bestilling"].Rows.Count > 0)
				{
					bool bSetRec = false;
					bool bSetPlan = false;
					bool bSetAccepted = false;
					DataRow rw = ds_object.Tables["t09bestilling"].Rows[0];
					if (rw.RowState != DataRowState.Deleted)
					{
						// This is the head status as it stands on entry, not the database
						// original. It is compared at the end to decide whether statusdato,
						// historikk and the ordered-by stamps change.
						string s_oldhead = rw["status"].ToString();
						if (s_oldhead != "FAKT")
						{
							if (rw["kategori"].ToString() == "BESTORDER" || rw["kategori"].ToString() == "MANUAL")
							{
								// Only a newly added row or a change of the approval flag since
								// load restamps approver and date; saving an unchanged flag keeps
								// the first approver.
								if (rw.RowState == DataRowState.Added || (rw.RowState == DataRowState.Modified && rw["bestilling_godkjent", DataRowVersion.Original].ToString() != rw["bestilling_godkjent"].ToString()))
								{
									if (rw["bestilling_godkjent"].ToString() == "J")
									{
										rw["bestilling_godkjent_av"] = cStartData.JTUser;
										rw["bestilling_godkjent_dato"] = DateTime.Now;
									}
									else
									{
										rw["bestilling_godkjent_av"] = System.DBNull.Value;
										rw["bestilling_godkjent_dato"] = System.DBNull.Value;
									}
								}
								if (rw["bestilling_godkjent"].ToString() == "J")
								{
									bSetAccepted = true;
								}
								bool bPlan = false;
								bool bOrder = false;
								bool bRec = false;
								bool bTot = false;
								bool bChanged = false;
								bool bInvoiced = false;
								foreach (DataRow dr in ds_object.Tables["t10bestillings_linje"].Rows)
								{
									if (dr.RowState != DataRowState.Deleted)
									{
										string s_old = "";
										// Originals are read only for Modified rows. An Added row
										// keeps 0 for the old delivered and returned amounts, so
										// any delivered quantity on a new line counts as a change
										// and gets booked.
										double d_retold = 0, d_levold = 0, d_levlagerold = 0, d_levant = 0, d_diffant = 0, d_levlager = 0, d_retant = 0, d_antall = 0;
										if (dr.RowState == DataRowState.Modified)
										{
											s_old = dr["status", DataRowVersion.Original].ToString();
											if (dr["returant", DataRowVersion.Original].ToString().Length > 0)
											{
												try
												{
													d_retold = System.Convert.ToDouble(dr["returant", DataRowVersion.Original]);
												}
												catch
												{
													d_retold = 0;
												}
											}
											if (dr["levant", DataRowVersion.Original].ToString().Length > 0)
											{
												try
												{
													d_levold = System.Convert.ToDouble(dr["levant", DataRowVersion.Original]);
												}
												catch
												{
													d_levold = 0;
												}
											}
										}
										string sCol = dr["status"].ToString();
										// Setting a line to M by hand means fully received: the
										// delivered quantity becomes the ordered quantity and any
										// return is cleared.
										if (sCol == "M" && s_old != "M")
										{
											if (dr["levant"].ToString() != dr["antall"].ToString())
											{
												dr["levant"] = dr["antall"];
												d_levlager = d_antall;
											}
											if (dr["returant"].ToString().Length > 0 && dr["returant"].ToString() != "0")
											{
												dr["returant"] = System.DBNull.Value;
												d_retant = 0;
											}
										}
										// Setting a line to R by hand returns everything
										// delivered. The delivered quantity is filled from the
										// ordered quantity when it is empty or 0, and returant is
										// then made equal to it.
										if (sCol == "R" && s_old != "R")
										{
											if (dr["levant"].ToString().Length == 0 || dr["levant"].ToString() == "0")
											{
												dr["levant"] = dr["antall"];
												d_levlager = d_antall;
											}
											else
											{
												try
												{
													d_levlager = System.Convert.ToDouble(dr["levant"]);
												}
												catch
												{
													d_levlager = 0;
												}
											}
											if (dr["returant"].ToString() != dr["levant"].ToString())
											{
												dr["returant"] = dr["levant"];
												d_retant = d_levlager;
											}
										}
										// Each quantity is parsed on its own, and an empty or
										// unparsable value counts as 0.
										if (dr["mottatt_lager_ant"].ToString().Length > 0)
										{
											try
											{
												d_levlagerold = System.Convert.ToDouble(dr["mottatt_lager_ant"]);
											}
											catch
											{
												d_levlagerold = 0;
											}
										}
										if (dr["levant"].ToString().Length > 0)
										{
											try
											{
												d_levlager = System.Convert.ToDouble(dr["levant"]);
											}
											catch
											{
												d_levlager = 0;
											}
										}
										if (dr["returant"].ToString().Length > 0)
										{
											try
											{
												d_retant = System.Convert.ToDouble(dr["returant"]);
											}
											catch
											{
												d_retant = 0;
											}
										}
										if (dr["antall"].ToString().Length > 0)
										{
											try
											{
												d_antall = System.Convert.ToDouble(dr["antall"]);
											}
											catch
											{
												d_antall = 0;
											}
										}

										// A line with nothing delivered and nothing returned
										// follows the head status, so it stays in step with the
										// order while it is still open.
										if (d_levlager == 0 && d_retant == 0)
										{
											if (dr["status"].ToString() != rw["status"].ToString())
											{
												dr["status"] = rw["status"];
												sCol = dr["status"].ToString();
											}
										}

										// Derived line status from quantities: e.g. antall 10,
										// levant 10, returant 0 gives M; levant 4, returant 4
										// gives R; levant 4, returant 0 gives D.
										if (d_levlager > 0)
										{
											if (d_levlager == d_antall && d_retant == 0)
											{
												if (sCol != "M")
												{
													dr["status"] = "M";
													sCol = "M";
												}
											}
											else if (d_retant == d_levlager)
											{
												if (sCol != "R")
												{
													dr["status"] = "R";
													sCol = "R";
												}
											}
											else if (sCol != "D")
											{
												dr["status"] = "D";
												sCol = "D";
											}
										}
										// A line may only be received, returned or part-received
										// once the head has left O or F and the order is approved;
										// otherwise the whole save is refused.
										if (sCol == "M" || sCol == "R" || sCol == "D")
										{
											if (s_oldhead == "O" || s_oldhead == "F")
											{
												throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTORDERED"));
											}

											if (!bSetAccepted)
											{
												throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTAPPROVEDBEST"));
											}
										}
										// Stock is moved only when delivered or returned
										// quantities changed since load. The booked amount is the
										// change in net received against what was already booked,
										// e.g. levant 8, returant 2, mottatt_lager_ant 5 books 8 -
										// 2 - 5 = 1 more unit.
										if (d_levold != d_levlager || d_retold != d_retant)
										{
											d_diffant = d_levlager - d_retant;
											if (d_diffant != d_levlagerold)
											{
												// Returns give a negative amount. For example, with
												// levant 8 and returant raised from 2 to 4 against
												// mottatt_lager_ant 6, the booking is 4 - 6 = -2, so
												// 2 units leave stock.
												d_levant = d_diffant - d_levlagerold;
											}
											else
											{
												d_levant = 0;
											}
											if (d_levant != 0)
											{
												// levdato and pris are filled only when empty, and
												// pris takes the estimated price.
												if (dr["levdato"].ToString().Length == 0)
												{
													dr["levdato"] = DateTime.Now;
												}
												if (dr["pris"].ToString().Length == 0)
												{
													dr["pris"] = dr["antatt_pris"];
												}
												// Stock is only touched for lines that name both an
												// article and a store; a missing store location is
												// created first so the row read below exists.
												if (dr["resdel_k"].ToString().Length > 0 && dr["reslager_k"].ToString().Length > 0)
												{
													cStoreLocation loc = new cStoreLocation(activeconn);
													loc.GetLocationData(dr["resdel_k"].ToString(), dr["reslager_k"].ToString());
													if (!loc.ObjectFound)
													{
														loc.NewStoreLocation(dr["resdel_k"].ToString(), dr["reslager_k"].ToString());
													}
													// After NewStoreLocation the new location is the
													// first row; in either case the first row is the one
													// updated and saved.
													DataRow rowloc = loc.DSObject.Tables["t45reserve_del_pa_lager"].Rows[0];
													double d_newamount = 0;
													try
													{
														d_newamount = System.Convert.ToDouble(rowloc["nuant"]);
													}
													catch
													{
														d_newamount = 0;
													}
													// nuant moves by the signed booked amount. For
													// example, nuant 10 with d_levant -2 gives 8, and
													// siste_innkjop takes the line's delivery date.
													d_newamount = d_newamount + d_levant;
													rowloc["nuant"] = d_newamount;
													rowloc["siste_innkjop"] = dr["levdato"];
													// No FIFO start is set on the location yet: take it
													// from the oldest open receipt, or, if there is
													// none, from this line itself.
													if (rowloc["fifo_bestref_k"].ToString().Length == 0)
													{
														string sfifo_bestref = "", sfifo_indeks = "", sfifo_valuta = "";
														double dfifo_pris = 0, dfifo_rest = 0;
														// The ref arguments return a key, index, price,
														// currency and remaining amount. An empty key sends
														// the code to the branch that starts FIFO from this
														// line.
														cArticle.GetFIFOStartInfo(activeconn, dr["resdel_k"].ToString(), dr["reslager_k"].ToString(), ref sfifo_bestref, ref sfifo_indeks, ref dfifo_pris, ref sfifo_valuta, ref dfifo_rest);
														if (sfifo_bestref.Length > 0)
														{
															// When the reported start is this very line, the
															// line's own price and currency are used and the
															// booked amount is added to the remainder. Otherwise
															// the reported values are copied as they are.
															if (dr["bestref_k"].ToString() == sfifo_bestref && dr["indeks"].ToString() == sfifo_indeks)
															{
																rowloc["fifo_bestref_k"] = dr["bestref_k"];
																rowloc["fifo_bestref_indeks"] = dr["indeks"];
																rowloc["fifo_valuta"] = dr["valuta_k"];
																if (dr["pris"].ToString().Length > 0 && Convert.ToDouble(dr["levant"]) != 0)
																{
																	// FIFO unit price is the line price divided by
																	// delivered quantity, rounded to two decimals, e.g.
																	// pris 250, levant 4 gives 62.5.
																	rowloc["fifo_pris"] = Math.Round(System.Convert.ToDouble(dr["pris"]) / Convert.ToDouble(dr["levant"]), 2);
																}
																// fifo_rest is converted as a number here. An empty
																// value throws, and that ends the save through the
																// generic catch in Save.
																rowloc["fifo_rest"] = Convert.ToDouble(rowloc["fifo_rest"]) + d_levant;
															}
															else
															{
																rowloc["fifo_bestref_k"] = sfifo_bestref;
																if (sfifo_indeks.Length > 0)
																{
																	rowloc["fifo_bestref_indeks"] = sfifo_indeks;
																}
																else
																{
																	rowloc["fifo_bestref_indeks"] = System.DBNull.Value;
																}
																rowloc["fifo_pris"] = Math.Round(dfifo_pris, 2);
																rowloc["fifo_valuta"] = sfifo_valuta;
																rowloc["fifo_rest"] = dfifo_rest;
															}
														}
														else
														{
															rowloc["fifo_bestref_k"] = dr["bestref_k"];
															rowloc["fifo_bestref_indeks"] = dr["indeks"];
															if (dr["pris"].ToString().Length > 0 && Convert.ToDouble(dr["levant"]) != 0)
															{
																rowloc["fifo_pris"] = Math.Round(System.Convert.ToDouble(dr["pris"]) / Convert.ToDouble(dr["levant"]), 2);
															}
															rowloc["fifo_valuta"] = dr["valuta_k"];
															// Starting FIFO from this line sets the remainder to
															// the full delivered quantity, not to the booked
															// difference.
															rowloc["fifo_rest"] = Convert.ToDouble(dr["levant"]);
														}
													}
													else if (dr["bestref_k"].ToString() == rowloc["fifo_bestref_k"].ToString() && dr["indeks"].ToString() == rowloc["fifo_bestref_indeks"].ToString())
													{
														// When this line already is the FIFO start, its unit
														// price is refreshed and the remainder moves by the
														// booked amount.
														if (dr["pris"].ToString().Length > 0 && Convert.ToDouble(dr["levant"]) != 0)
														{
															rowloc["fifo_pris"] = Math.Round(System.Convert.ToDouble(dr["pris"]) / Convert.ToDouble(dr["levant"]), 2);
														}
														rowloc["fifo_valuta"] = dr["valuta_k"];
														double ndub = Convert.ToDouble(rowloc["fifo_rest"]) + d_levant;
														// A remainder that would drop below zero needs the
														// user's consent. No cancels the whole save with the
														// message Cancel, and Yes sets it to 0. For example,
														// fifo_rest 3 with d_levant -5 gives -2, the user is
														// asked, and the result is 0.
														if (ndub < 0)
														{
															if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("WARNINGUPDATEREC2"), cStartData.JTAppMainName) == "No")
															{
																throw new DatabaseException("Cancel");
															}
															ndub = 0;
														}
														rowloc["fifo_rest"] = ndub;
													}
													else if (dr["bestref_k"].ToString().Length > 0 && dr["indeks"].ToString().Length > 0)
													{
														// For any other line with a key and index, the user
														// must confirm when resources in t135ressurser point
														// to this line; No cancels the whole save.
														string sSQL = "select count(*) from t135ressurser where rel_bestref_k = '" + SqlText(dr["bestref_k"].ToString()) + "' and rel_bestindeks = " + SqlNumber(dr["indeks"].ToString());
														int i_antress = 0;
														s_message = activeconn.GetInteger(sSQL, ref i_antress);
														if (s_message != "OK")
														{
															throw new DatabaseException(s_message);
														}
														if (i_antress > 0)
														{
															if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("WARNINGUPDATEREC"), cStartData.JTAppMainName) == "No")
															{
																throw new DatabaseException("Cancel");
															}
														}
													}
													// The location and article are saved right away,
													// inside whatever transaction the caller holds, so a
													// failure resets the line status and stops the save.
													rowloc.EndEdit();
													s_message = loc.Save();
													if (s_message != "OK")
													{
														// The line status goes back to its value on entry
														// before the save is refused.
														dr["status"] = s_old;
														throw new DatabaseException(cJTApplicationText.GetUserMessage("COULDNOTUPDATEAMOUNT"));
													}	
													cArticle art = new cArticle(activeconn);
													art.GetData(dr["resdel_k"].ToString());
													string svaluta = dr["valuta_k"].ToString();
													string s_levant = dr["levant"].ToString();
													string s_levdato = dr["levdato"].ToString();
													if (s_levant.Length == 0)
													{
														s_levant = "0";
													}
													string s_pris = dr["pris"].ToString();
													if (s_pris.Length == 0)
													{
														s_pris = "0";
													}
													if (s_levant != "0")
													{
														// The article price becomes price per delivered
														// unit, for example pris 300 for levant 3 gives 100.
														// With no delivered quantity the price is left
														// alone, but the article is still saved.
														art.UpdatePrice(Convert.ToDouble(Convert.ToDouble(s_pris) / Convert.ToDouble(s_levant)), svaluta, s_levdato);
													}
													s_message = art.Save();
													if (s_message != "OK")
													{
														dr["status"] = s_old;
														throw new DatabaseException(cJTApplicationText.GetUserMessage("COULDNOTUPDATEAMOUNT"));
													}
													// Record what is now booked into stock so the next
													// save only books the difference.
													dr["mottatt_lager_ant"] = d_diffant;
													dr["mottatt_lager_av"] = cStartData.JTUser;
													dr["mottatt_lager_dato"] = DateTime.Now;
													dr["mottatt_lager_nyant"] = d_newamount;
												}
											}
										}
										// Line flags feed the head status below: any open line
										// sets bOrder, any line still in play sets bPlan, so the
										// head only becomes M, R or FAKT when every line agrees.
										if (sCol == "M")
										{
											bChanged = true;
											bRec = true;
											bPlan = true;
										}
										else if (sCol == "FAKT")
										{
											bChanged = true;
											bInvoiced = true;
										}
										else if (sCol == "R")
										{
											bTot = true;
											bOrder = true;
											bPlan = true;
										}
										else if (sCol == "D")
										{
											bRec = true;
											bOrder = true;
											bChanged = true;
											bPlan = true;
										}
										else
										{								
											bOrder = true;
											bChanged = true;
											bPlan = true;
										}
										dr.EndEdit();
									}
								}
								// Tender rules by estimated total: above 100000 needs a needs
								// test; above 500000 tender type S, else M; 100000 or less gives
								// L. Deleted rows are not counted by Compute.
								if (ds_object.Tables["t10bestillings_linje"].Rows.Count > 0)
								{
									object sumtot;
									sumtot = ds_object.Tables["t10bestillings_linje"].Compute("sum(antatt_pris)", "");
									if (sumtot != null && sumtot.ToString().Length > 0)
									{
										double d_sumtot = Convert.ToDouble(sumtot);
										if (d_sumtot > 100000)
										{
											rw["behovsproves"] = "J";
											if (d_sumtot > 500000)
											{
												rw["anbudstype"] = "S";
											}
											else
											{
												rw["anbudstype"] = "M";
											}
										}
										else
										{
											rw["behovsproves"] = System.DBNull.Value;
											rw["anbudstype"] = "L";
										}
									}
								}
								// Order of tests matters: invoiced wins only when no line is still
								// in play, then all received, then all returned, then part
								// received.
								if (bInvoiced && !bPlan)
								{
									rw["status"] = "FAKT";
								}
								else if (bRec && !bOrder)
								{
									rw["status"] = "M";
								}
								else if (bTot && !bChanged)
								{
									rw["status"] = "R";
								}
								else if (bRec)
								{
									rw["status"] = "D";
								}
								else
								{
									bool b_acc = false;
									bool b_order = false;
									string s_lev_k = null;
									int i_antord = 0;
									// With the request module the supplier rows decide: one BES
									// supplier makes the order B and sets its supplier, more than
									// one is refused, FOR alone gives F.
									if (cStartData.CheckModule("ANMODNING"))
									{
										// Deleted supplier rows are skipped. Only FOR and BES rows
										// matter, and each BES row adds to i_antord and sets
										// s_lev_k.
										foreach (DataRow dr in ds_object.Tables["t10bestilling_supp"].Rows)
										{
											if (dr.RowState != DataRowState.Deleted)
											{
												if (dr["status"].ToString() == "FOR")
												{
													b_acc = true;
												}
												if (dr["status"].ToString() == "BES")
												{
													b_order = true;
													i_antord = i_antord + 1;
													s_lev_k = dr["lev_k"].ToString();
												}
											}
										}
									}
									else
									{
										// Without the request module an approved order with a
										// supplier counts as ordered.
										if (rw["lev_k"].ToString().Length > 0 & bSetAccepted == true)
										{						
											b_order = true;
											s_lev_k = rw["lev_k"].ToString();
										}
									}
									if (b_order) 
									{
										// More than one ordered supplier refuses the save with
										// MORETHANONESUPP. With exactly one, the head takes that
										// supplier's lev_k and status B.
										if (i_antord > 1)
										{
											throw new DatabaseException(cJTApplicationText.GetUserMessage("MORETHANONESUPP"));
										}
										if (rw["lev_k"].ToString() != s_lev_k)
										{
											rw["lev_k"] = s_lev_k;
										}
										rw["status"] = "B";
									}
									else if (b_acc)
									{
										// b_acc is set only inside the module branch above, so
										// this case is reached only with the request module on.
										// The head supplier is then cleared and the status becomes
										// F.
										if (rw["lev_k"].ToString().Length > 0 && cStartData.CheckModule("ANMODNING"))
										{
											rw["lev_k"] = System.DBNull.Value;
										}
										if (cStartData.CheckModule("ANMODNING"))
										{
											rw["status"] = "F";
										}
									}
									else
									{
										// Reaching here with no received line and no ordered or
										// asked supplier puts the head back to O, whatever its
										// status was before.
										rw["status"] = "O";
									}
								}
							}
							else if (rw["kategori"].ToString() == "ANMODN")
							{
								// Signatures and approvals on a request are stamped only when the
								// flag is new or changed, like the order approval above.
								if (rw.RowState == DataRowState.Added || (rw.RowState == DataRowState.Modified && rw["leder_sign", DataRowVersion.Original].ToString() != rw["leder_sign"].ToString()))
								{
									if (rw["leder_sign"].ToString() == "J")
									{
										rw["leder_sign_av"] = cStartData.JTUser;
										rw["leder_sign_dato"] = DateTime.Now;
									}
									else
									{
										rw["leder_sign_av"] = System.DBNull.Value;
										rw["leder_sign_dato"] = System.DBNull.Value;
									}
								}
								// Extra funding approval is stamped and cleared the same way as
								// the manager signature above.
								if (rw.RowState == DataRowState.Added || (rw.RowState == DataRowState.Modified && rw["ekstra_midler_godkjent", DataRowVersion.Original].ToString() != rw["ekstra_midler_godkjent"].ToString()))
								{
									if (rw["ekstra_midler_godkjent"].ToString() == "J")
									{
										rw["ekstra_midler_godkjent_av"] = cStartData.JTUser;
										rw["ekstra_midler_godkjent_dato"] = DateTime.Now;
									}
									else
									{
										rw["ekstra_midler_godkjent_av"] = System.DBNull.Value;
										rw["ekstra_midler_godkjent_dato"] = System.DBNull.Value;
									}
								}
								if (rw.RowState == DataRowState.Added || (rw.RowState == DataRowState.Modified && rw["anmodn_godkjent", DataRowVersion.Original].ToString() != rw["anmodn_godkjent"].ToString()))
								{
									if (rw["anmodn_godkjent"].ToString() == "J")
									{
										// A request cannot be approved without lines; the approval
										// is cleared and the user told, and the status stays A.
										if (ds_object.Tables["t10bestillings_linje"].Rows.Count == 0)
										{
											cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ANMMANGLERBESTLINJER"));
											rw["anmodn_godkjent"] = System.DBNull.Value;
											rw["anmodn_godkjent_av"] = System.DBNull.Value;
											rw["anmodn_godkjent_dato"] = System.DBNull.Value;
											rw["status"] = "A";
										}
										else
										{
											rw["anmodn_godkjent_av"] = cStartData.JTUser;
											rw["anmodn_godkjent_dato"] = DateTime.Now;
											rw["status"] = "GOD";
										}
									}
									else
									{
										rw["anmodn_godkjent_av"] = System.DBNull.Value;
										rw["anmodn_godkjent_dato"] = System.DBNull.Value;
										rw["status"] = "A";
									}
								}
								// Rejection clears any approval; bSetRec carries the rejection on
								// to the line step below.
								if (rw.RowState == DataRowState.Added || (rw.RowState == DataRowState.Modified && rw["anmodn_avvist", DataRowVersion.Original].ToString() != rw["anmodn_avvist"].ToString()))
								{
									if (rw["anmodn_avvist"].ToString() == "J")
									{
										rw["anmodn_avvist_av"] = cStartData.JTUser;
										rw["anmodn_avvist_dato"] = DateTime.Now;
										rw["anmodn_godkjent_av"] = System.DBNull.Value;
										rw["anmodn_godkjent_dato"] = System.DBNull.Value;
										rw["anmodn_godkjent"] = System.DBNull.Value;
										bSetRec = true;
										rw["status"] = "AVVIST";
									}
									else
									{
										rw["anmodn_avvist_av"] = System.DBNull.Value;
										rw["anmodn_avvist_dato"] = System.DBNull.Value;
										bSetRec = false;
										rw["status"] = "A";
									}
								}
								// Same tender rules by estimated total as for orders.
								if (ds_object.Tables["t10bestillings_linje"].Rows.Count > 0)
								{
									object sumtot;
									sumtot = ds_object.Tables["t10bestillings_linje"].Compute("sum(antatt_pris)", "");
									if (sumtot != null && sumtot.ToString().Length > 0)
									{
										double d_sumtot = Convert.ToDouble(sumtot);
										if (d_sumtot > 100000)
										{
											rw["behovsproves"] = "J";
											if (d_sumtot > 500000)
											{
												rw["anbudstype"] = "S";
											}
											else
											{
												rw["anbudstype"] = "M";
											}
										}
										else
										{
											rw["behovsproves"] = System.DBNull.Value;
											rw["anbudstype"] = "L";
										}
									}
								}
								// Lines already moved to an order (rel_bestref_k set) are closed;
								// when all lines are moved the request is closed, when some are it
								// is partly closed.
								int i_antback = 0;
								foreach (DataRow dr in ds_object.Tables["t10bestillings_linje"].Rows)
								{
									if (dr.RowState != DataRowState.Deleted)
									{
										if (dr["rel_bestref_k"].ToString().Length > 0)
										{
											i_antback++;
											if (dr["status"].ToString() != "LUKKET")
											{
												dr["status"] = "LUKKET";
											}
											if (dr["koststatus"].ToString() != "LUKKET")
											{
												dr["koststatus"] = "LUKKET";
											}
										}
										else
										{
											// Lines not yet moved follow the head. Once the head
											// is GOD, DELVIS or LUKKET they become GOD with cost
											// status PLAN; otherwise they become A with cost
											// status ANMODN.
											if (rw["status"].ToString() == "GOD" || rw["status"].ToString() == "DELVIS" || rw["status"].ToString() == "LUKKET")
											{
												dr["koststatus"] = "PLAN";
												dr["status"] = "GOD";
											}
											else
											{
												dr["koststatus"] = "ANMODN";
												dr["status"] = "A";
											}
										}
									}
								}
								// For example, three lines with two moved gives DELVIS, and three
								// moved out of three gives LUKKET.
								if (ds_object.Tables["t10bestillings_linje"].Rows.Count > 0 && i_antback == ds_object.Tables["t10bestillings_linje"].Rows.Count)
								{
									rw["status"] = "LUKKET";
								}
								else if (ds_object.Tables["t10bestillings_linje"].Rows.Count > 0 && i_antback > 0)
								{
									rw["status"] = "DELVIS";
								}
							}
						}
						if (rw["status"].ToString() != s_oldhead)
						{
							rw["statusdato"] = DateTime.Now;
							// historikk grows by one entry per status change, such as "Status
							// changed from O to B on " followed by the current time.
							rw["historikk"] = rw["historikk"].ToString() + "Status changed from " + s_oldhead + " to " + rw["status"].ToString() + " on " + DateTime.Now.ToString() + " ";

							// Leaving O or F means the order was placed, so who ordered and when
							// are stamped once.
							if (s_oldhead == "O" || s_oldhead == "F")
							{
								if (rw["status"].ToString() != "O" && rw["status"].ToString() != "F")
								{
									rw["best_id"] = cStartData.JTUser;
									rw["bestdato"] = DateTime.Now;
								}
							}
						}
						// A second pass over the lines, after the head status is final, pushes
						// head status, project and budget defaults down to each line.
						foreach (DataRow dr in ds_object.Tables["t10bestillings_linje"].Rows)
						{
							if (dr.RowState != DataRowState.Deleted)
							{
								string s_old = "";
								if (dr.RowState == DataRowState.Modified)
								{
									s_old = dr["status", DataRowVersion.Original].ToString();
								}
								string s_new = dr["status"].ToString();
								// For orders, head status O or F is forced on every line; a line
								// in any other state keeps its own status unless it is blank or
								// still O or F.
								if (rw["kategori"].ToString() != "ANMODN")
								{	
									string s_new1 = rw["status"].ToString();
									if (s_new1 == "F" || s_new1 == "O")
									{
										dr["status"] = s_new1;
									}
									else
									{
										if (s_new.Length == 0 && s_old.Length == 0 && rw["status"].ToString().Length > 0)
										{
											dr["status"] = rw["status"].ToString();
										}
										if (dr["status"].ToString() == "O" || dr["status"].ToString() == "F")
										{
											if (dr["status"].ToString() != rw["status"].ToString())
											{
												dr["status"] = rw["status"];
											}
										}
									}
								}
								// bSetPlan records that at least one live line has been moved to
								// an order; the rejection check below uses it.
								if (dr["rel_bestref_k"].ToString().Length > 0)
								{
									bSetPlan = true;
								}
								if (dr["prosj_ref"].ToString().Length == 0)
								{
									dr["prosj_ref"] = rw["prosj_ref"];
								}
								// Budget year and period left empty fall back to the approval date
								// of the head.
								if (dr["oko_aar"].ToString().Length == 0)
								{
									if (rw["kategori"].ToString() == "ANMODN")
									{
										if (rw["anmodn_godkjent_dato"].ToString().Length > 0)
										{
											dr["oko_aar"] = Convert.ToDateTime(rw["anmodn_godkjent_dato"]).Year;
										}
									}
									else
									{
										if (rw["bestilling_godkjent_dato"].ToString().Length > 0)
										{
											dr["oko_aar"] = Convert.ToDateTime(rw["bestilling_godkjent_dato"]).Year;
										}
									}
								}
								if (dr["oko_periode"].ToString().Length == 0)
								{
									if (rw["kategori"].ToString() == "ANMODN")
									{
										if (rw["anmodn_godkjent_dato"].ToString().Length > 0)
										{
											dr["oko_periode"] = cFunctions.FindOkoPeriod(Convert.ToDateTime(rw["anmodn_godkjent_dato"]));
										}
									}
									else
									{
										if (rw["bestilling_godkjent_dato"].ToString().Length > 0)
										{
											dr["oko_periode"] = cFunctions.FindOkoPeriod(Convert.ToDateTime(rw["bestilling_godkjent_dato"]));
										}
									}
								}
								dr.EndEdit();
							}
						}
						// Anmodning
						if (rw["kategori"].ToString() == "ANMODN")
						{
							// A request whose lines have already been moved to orders cannot be
							// rejected, so the rejection is undone.
							if (bSetRec && bSetPlan)
							{
								cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CANNOTREJECT"));
								rw["anmodn_avvist"] = System.DBNull.Value;
								rw["anmodn_avvist_av"] = System.DBNull.Value;
								rw["anmodn_avvist_dato"] = System.DBNull.Value;
								rw["status"] = "A";
								bSetRec = false;
							}
							if (bSetRec)
							{
								foreach (DataRow dr in ds_object.Tables["t10bestillings_linje"].Rows)
								{
									if (dr.RowState == DataRowState.Deleted)
										continue;
									dr["status"] = "AVVIST";
								}
							}
						}

						rw.EndEdit();
					}
				}
			}

			catch (DatabaseException e)
			{
				// Only a DatabaseException becomes the returned message. Other errors, such as a
				// failed number conversion, go on to the generic catch in Save.
				s_message = e.DatabaseMessage;
			}
			return s_message;
		}

		/// <summary>
		/// Manual step of an approved order through request, ordered, received and return. Only one
		/// supplier row is allowed before asking or ordering; invoiced lines are never changed.
		/// </summary>
		public void SetReceivedStatus(string s_param)
		{
			// Changes only the DataSet. On the next Save, SetStatus recomputes statuses and books
			// stock from the quantities set here.
			string s_status = ds_object.Tables["t09bestilling"].Rows[0]["status"].ToString();
			if (ds_object.Tables["t09bestilling"].Rows[0]["bestilling_godkjent"].ToString() == "J")
			{
				if (s_status == "O")
				{
					// A missing supplier table skips straight to the MORETHANONESUPP message. The
					// count includes rows in any state, so a supplier row marked deleted still
					// counts.
					if (ds_object.Tables["t10bestilling_supp"] != null && ds_object.Tables["t10bestilling_supp"].Rows.Count < 2)
					{
						// Requested moves the head and open lines to F and marks every supplier
						// row FOR. Ordered goes straight to B and marks them BES. Invoiced lines
						// keep FAKT.
						if (s_param == "Requested")
						{
							ds_object.Tables["t09bestilling"].Rows[0]["status"] = "F";
							foreach (DataRow dr in ds_object.Tables["t10bestillings_linje"].Rows)
							{
								if (dr.RowState == DataRowState.Deleted)
									continue;
								string s_old;
								s_old = dr["status"].ToString();
								if (s_old != "FAKT" && s_old != "F")
								{
									dr["status"] = "F";
								}
							}
							foreach(DataRow dlev in ds_object.Tables["t10bestilling_supp"].Rows)
							{
								dlev["status"] = "FOR";
							}
						}
						else if (s_param == "Ordered")
						{
							ds_object.Tables["t09bestilling"].Rows[0]["status"] = "B";
							foreach (DataRow dr in ds_object.Tables["t10bestillings_linje"].Rows)
							{
								if (dr.RowState == DataRowState.Deleted)
									continue;
								string s_old;
								s_old = dr["status"].ToString();
								if (s_old != "FAKT" && s_old != "B")
								{
									dr["status"] = "B";
								}
							}
							foreach(DataRow dlev in ds_object.Tables["t10bestilling_supp"].Rows)
							{
								dlev["status"] = "BES";
							}
						}
						else
						{
							cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTORDERED"));
							return;
						}
					}
					else
					{
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MORETHANONESUPP"));
						return;
					}
				}
				else if (s_status == "F")
				{
					if (s_param == "Ordered")
					{
						ds_object.Tables["t09bestilling"].Rows[0]["status"] = "B";
						foreach (DataRow dr in ds_object.Tables["t10bestillings_linje"].Rows)
						{
							if (dr.RowState == DataRowState.Deleted)
								continue;
							string s_old;
							s_old = dr["status"].ToString();
							if (s_old != "FAKT" && s_old != "B")
							{
								dr["status"] = "B";
							}
						}
						foreach(DataRow dlev in ds_object.Tables["t10bestilling_supp"].Rows)
						{
							// From F, only suppliers already asked become ordered; the other
							// supplier rows keep their status.
							if (dlev["status"].ToString() == "FOR")
							{
								dlev["status"] = "BES";
							}
						}
					}
					else
					{
						if (s_param == "Requested")
						{
							cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ALREADYREQ"));
							return;
						}
						else
						{
							cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTORDERED"));
							return;
						}
					}
				}
				else if (s_status == "B" || s_status == "D")
				{
					// Received from B or D fills each open line as fully delivered at its
					// estimated price, and Save then books only the difference. For example,
					// antall 5 with 2 already booked books 3 more. Any other action from B or D
					// changes nothing and shows no message.
					if (s_param == "Received")
					{
						ds_object.Tables["t09bestilling"].Rows[0]["status"] = "M";
						foreach (DataRow dr in ds_object.Tables["t10bestillings_linje"].Rows)
						{
							if (dr.RowState == DataRowState.Deleted)
								continue;
							string s_old;
							s_old = dr["status"].ToString();
							if (s_old != "FAKT" && s_old != "M")
							{
								dr["status"] = "M";
								dr["levant"] = dr["antall"];
								dr["pris"] = dr["antatt_pris"];
								dr["levdato"] = DateTime.Now;
							}
						}
					}
				}
				else if (s_status == "M")
				{
					// Return from M clears quantity, price and date on received or part-received
					// lines. SetStatus then refills the delivered quantity from the ordered
					// quantity and marks all of it returned. For example, antall 5 that was fully
					// booked books -5.
					if (s_param == "Return")
					{
						ds_object.Tables["t09bestilling"].Rows[0]["status"] = "R";
						foreach (DataRow dr in ds_object.Tables["t10bestillings_linje"].Rows)
						{
							if (dr.RowState == DataRowState.Deleted)
								continue;
							string s_old;
							s_old = dr["status"].ToString();
							if (s_old != "FAKT")
							{
								if (s_old == "M" || s_old == "D")
								{
									dr["status"] = "R";
									dr["levant"] = System.DBNull.Value;
									dr["pris"] = System.DBNull.Value;
									dr["levdato"] = System.DBNull.Value;
								}
							}
						}
					}
					else
					{
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ALREADYREC"));
						return;
					}
				}
				else
				{
					// Any other head status, including FAKT and R, only reports why nothing
					// changed.
					if (s_status == "FAKT")
					{
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ALREADYFAKT"));
						return;
					}
					else if (s_status == "R")
					{
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ALREADYRET"));
						return;
					}
					else
					{
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTORDERED"));
						return;
					}
				}	
			}				
			else
			{
				// An order that is not approved with J is never stepped, whatever its status.
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTAPPROVEDBEST"));
			}
		}

		/// <summary>
		/// SetCostFields must run before SetStatus so lines carry accounts and budget periods
		/// before status and stock are worked out; both may throw the whole save back.
		/// </summary>
		public override string Save()
		{
			string s_message = "OK";
			bool b_changed = false;
			try
			{
				s_message = SetCostFields();
				if (s_message != "OK")
				{
					throw new DatabaseException(s_message);
				}
				s_message = SetStatus();
				if (s_message != "OK")
				{
					throw new DatabaseException(s_message);
				}
				// Updates run before inserts so the head key is known to new lines, and deletes
				// run child tables first, head last.
				if (ds_object.HasChanges(DataRowState.Modified))
				{
					s_message = oRelTables.Save_t09bestilling_update(ref ds_object, "t09bestilling");
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
					// ObjectID is reread from the head after the update, and again after the
					// insert, so later steps and the reload below use the stored key.
					ObjectID = ds_object.Tables["t09bestilling"].Rows[0]["bestref_k"].ToString();
					s_message = oRelTables.Save_t10bestillings_linje_update(ref ds_object, "t10bestillings_linje");
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
					s_message = oRelTables.Save_t10bestilling_supp_update(ref ds_object);
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
				}

				if (ds_object.HasChanges(DataRowState.Added))
				{
					s_message = oRelTables.Save_t09bestilling_insert(ref ds_object, "t09bestilling");
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
					// New lines, supplier rows and links all get ObjectID as their head key, and
					// the lines also receive the category.
					ObjectID = ds_object.Tables["t09bestilling"].Rows[0]["bestref_k"].ToString();

					// Insert Order Line Table
					s_message = oRelTables.Save_t10bestillings_linje_insert(ref ds_object, "t10bestillings_linje", ObjectID, sobjcategory);
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
					
					s_message = oRelTables.Save_t10bestilling_supp_insert(ref ds_object, ObjectID);
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}	
					
					// Only the request-to-order link steps report back through b_changed; the
					// image and document steps write to a throwaway flag.
					s_message = oRelTables.Save_objekt_rel_tekst_insert(ref ds_object, "objekt_rel_tekst_a_o", ObjectID, ref b_changed);
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
					bool bDontCare = false;
					s_message = oRelTables.Save_objekt_rel_tekst_insert(ref ds_object, "objekt_rel_tekst_i", ObjectID, ref bDontCare);
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
					s_message = oRelTables.Save_objekt_rel_tekst_insert(ref ds_object, "objekt_rel_tekst_d", ObjectID, ref bDontCare);
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
				}

				if (ds_object.HasChanges(DataRowState.Deleted))
				{
					bool bDontCare = false;
					s_message = oRelTables.Save_objekt_rel_tekst_delete(ref ds_object, "objekt_rel_tekst_i", ref bDontCare);
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
					s_message = oRelTables.Save_objekt_rel_tekst_delete(ref ds_object, "objekt_rel_tekst_d", ref bDontCare);
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
					s_message = oRelTables.Save_objekt_rel_tekst_delete(ref ds_object, "objekt_rel_tekst_a_o", ref b_changed);
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
					s_message = oRelTables.Save_t10bestilling_supp_delete(ref ds_object);
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}	
					s_message = oRelTables.Save_t10bestillings_linje_delete(ref ds_object, "t10bestillings_linje");
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
					s_message = oRelTables.Save_t09bestilling_delete(ref ds_object, "t09bestilling");
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
				}
				// A new or removed link between request and order changes which request lines can
				// be taken, so they are reloaded.
				if (b_changed)
				{
					GetRelAnmodnLinjer(ObjectID);
				}
			}
			catch (DatabaseException e)
			{
				// The first failing step stops the rest, and its message is returned. This method
				// begins and ends no transaction itself.
				s_message = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_message = e.Message;
			}
			return s_message;
		}

		/// <summary>
		/// Maps a user action to the link table and reltype to add to. Doc and Image give the event
		/// New, while the other document and image sources give NewRel_Doc or NewRel_Image. Any
		/// other action leaves every out value and the DataSet null. The method always returns OK,
		/// and errors are only shown.
		/// </summary>
		public override string FindRelationInfo(string sparam, ref DataSet dsvar_object, out string svar_obj, out string s_reltablename, out string svar_cat, out string svar_var, out string s_reltype, out string s_relevent)
		{
			string s_message = "OK";
			s_reltablename = null;
			s_reltype = null;
			s_relevent =  null;
			dsvar_object = null;
			svar_obj = null;
			svar_cat = null;
			svar_var = null;
			try
			{
				if (sparam == "Doc" || sparam == "DocFromDB" || sparam == "DocLink" || sparam == "DocFromSharePoint" || sparam == "DocFromIDA")
				{
					s_reltablename = "objekt_rel_tekst_d";
					s_reltype = "DOC";
					if (sparam == "Doc")
					{
						s_relevent = "New";
					}
					else
					{
						s_relevent = "NewRel_Doc";
					}
				}
				else if (sparam == "Image" || sparam == "ImageFromDB")
				{
					s_reltablename = "objekt_rel_tekst_i";
					s_reltype = "IMG";
					if (sparam == "Image")
					{
						s_relevent = "New";
					}
					else
					{
						s_relevent = "NewRel_Image";
					}
				}
				if (s_reltablename != null)
				{
					dsvar_object = ds_object;
					svar_obj = sobjectid;
					svar_cat = sobjcategory;
					svar_var = sobjvariant;
				}
			}
			catch (DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
			return s_message;
		}

		/// <summary>
		/// Saves first so the source request lines and this order are in the database before copies
		/// are added, then saves again to store the new lines.
		/// </summary>
		public void MoveBestLine(string s_event, int[] i_selrows)
		{
			string s_message = "OK";
			try
			{
				string s_bestref = ObjectID;
				activeconn.BeginTransaction();
				s_message = Save();
				if (s_message != "OK")
				{
					throw new DatabaseException(s_message);
				}
				// Each index is a row position in t10bestillings_linje_anm. Positions past its
				// end, and any event other than MoveToBestOrder, copy nothing, but both saves
				// still run.
				for (int i = 0; i < i_selrows.Length; i++)
				{
					int curindx = i_selrows[i];
					//move selected record
					if (s_event == "MoveToBestOrder" && ds_object.Tables["t10bestillings_linje_anm"] != null && ds_object.Tables["t10bestillings_linje_anm"].Rows.Count > curindx)
					{
						DataRow newrow = ds_object.Tables["t10bestillings_linje"].NewRow();
						foreach (DataColumn dc in ds_object.Tables["t10bestillings_linje_anm"].Columns)
						{
							// Key and index are left for the insert to assign; the source key and
							// index are kept in rel_bestref_k and rel_indeks, which closes the
							// request line on its next save.
							if (dc.ColumnName.ToLower() != "bestref_k" && dc.ColumnName.ToLower() != "indeks")
							{
								newrow[dc.ColumnName] = ds_object.Tables["t10bestillings_linje_anm"].Rows[curindx][dc.ColumnName];
							}
						}
						newrow["rel_bestref_k"] = ds_object.Tables["t10bestillings_linje_anm"].Rows[curindx]["bestref_k"].ToString();
						newrow["rel_indeks"] = ds_object.Tables["t10bestillings_linje_anm"].Rows[curindx]["indeks"].ToString();
						// The copy starts as an open line in status O, and the second Save inserts
						// it under this order's key.
						newrow["status"] = "O";
						ds_object.Tables["t10bestillings_linje"].Rows.Add(newrow);
					}
				}
				s_message = Save();
				if (s_message != "OK")
				{
					throw new DatabaseException(s_message);
				}
			}
			catch (DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}

		public void CopyFromAnm()
		{
			try
			{
				// Takes the first request linked to this order, loads it as a separate object, and
				// copies its related object, tender type, account, cost centre, cost owner and
				// project into this head, overwriting what was there. Nothing is saved.
				if (ds_object.Tables["t09bestilling"].Rows.Count > 0 && ds_object.Tables["objekt_rel_tekst_a_o"] != null && ds_object.Tables["objekt_rel_tekst_a_o"].Rows.Count > 0)
				{
					string s_relanm = ds_object.Tables["objekt_rel_tekst_a_o"].Rows[0]["kode_1"].ToString();
					cOrder ord = new cOrder(activeconn, s_relanm);
					// If the linked request cannot be loaded, its head table is empty, so Rows[0]
					// throws and the error is only shown.
					ds_object.Tables["t09bestilling"].Rows[0]["rel_objectid"] = ord.DSObject.Tables["t09bestilling"].Rows[0]["rel_objectid"];
					ds_object.Tables["t09bestilling"].Rows[0]["anbudstype"] = ord.DSObject.Tables["t09bestilling"].Rows[0]["anbudstype"];
					ds_object.Tables["t09bestilling"].Rows[0]["konto"] = ord.DSObject.Tables["t09bestilling"].Rows[0]["konto"];
					ds_object.Tables["t09bestilling"].Rows[0]["kostnadssted"] = ord.DSObject.Tables["t09bestilling"].Rows[0]["kostnadssted"];
					ds_object.Tables["t09bestilling"].Rows[0]["kost_ansvarlig"] = ord.DSObject.Tables["t09bestilling"].Rows[0]["kost_ansvarlig"];
					ds_object.Tables["t09bestilling"].Rows[0]["prosj_ref"] = ord.DSObject.Tables["t09bestilling"].Rows[0]["prosj_ref"];
				}
			}
			catch (DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}

		/// <summary>
		/// Adds a line already received in full at the given price; it is booked into stock by
		/// SetStatus on the next save since levant differs from the empty original.
		/// </summary>
		public void AddReceivement(string s_reslager, string s_best, string s_art, double d_ant, double d_pris, string s_valuta, string s_besk)
		{
			DataRow newlinje = ds_object.Tables["t10bestillings_linje"].NewRow();
			// A given key also overwrites the head key so that line and head share it. With an
			// empty key both stay as they are.
			if (s_best.Length > 0)
			{
				ds_object.Tables["t09bestilling"].Rows[0]["bestref_k"] = s_best;
				newlinje["bestref_k"] = s_best;
			}
			newlinje["reslager_k"] = s_reslager;
			newlinje["resdel_k"] = s_art;
			newlinje["antall"] = d_ant;
			newlinje["levant"] = d_ant;
			newlinje["levdato"] = DateTime.Now;
			newlinje["antatt_pris"] = d_pris;
			newlinje["pris"] = d_pris;
			newlinje["valuta_k"] = s_valuta;
			newlinje["status"] = "M";
			newlinje["koststatus"] = "PALOPT";
			newlinje["laget_fra"] = "MANUAL";
			newlinje["beskrivelse"] = s_besk;
			ds_object.Tables["t10bestillings_linje"].Rows.Add(newlinje);
		}
		/// <summary>
		/// Searches heads of one category. Conditions from BuildAdvancedSearchWhere are ANDed after
		/// the category filter. The select gains constant columns searchtype, searchdato and
		/// searchkategori by inserting them just before the text "from t09bestilling", so the base
		/// select must contain that exact text. Results go into the t09bestilling table of ds.
		/// </summary>
		public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, ArrayList qry_list, string s_cat)
		{
			string s_message = "OK";
			try
			{
				string s_sql;
				string s_where = cObject.BuildAdvancedSearchWhere(qry_list, s_cat, s_cat);
				if (s_where.Length > 0)
				{
					s_where = "kategori = '" + SqlText(s_cat) + "' and " + s_where;
				}
				else
				{
					s_where = "kategori = '" + SqlText(s_cat) + "'";
				}
				// s_where always holds at least the category filter by this point, so the query
				// always runs.
				if (s_where.Length > 0)
				{
					s_sql = cFunctions.AddWhereAnd(cRelTables.Select_t09bestilling.Replace("from t09bestilling", ", '" + SqlText(s_cat) + "' as searchtype, null as searchdato, '" + SqlText(s_cat) + "' as searchkategori from t09bestilling"), s_where);
					s_message = conn.GetDataSet(ds, "t09bestilling", s_sql);
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
				}
			}
			catch (DatabaseException de)
			{
				s_message = de.DatabaseMessage;
			}
			return s_message;
		}

		/// <summary>
		/// An empty search value runs nothing and returns OK. Errors are shown to the user and also
		/// returned, since s_message already holds them. A null value or query object throws past
		/// this method.
		/// </summary>
		public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
		{
			string s_message = "OK";
			try
			{
				if (s_value.Length > 0)
				{
					string s_where = "";
					s_where = cObject.BuildSimpleSearchWhere(s_value, usr_qry, usr_qry.ObjectCategory);
					if (s_where.Length > 0)
					{
						s_where = "kategori = '" + SqlText(usr_qry.ObjectCategory) + "' and " + s_where;
						string sSQL = cFunctions.AddWhereAnd(cRelTables.Select_t09bestilling.Replace("from t09bestilling", ", '" + SqlText(usr_qry.ObjectCategory) + "' as searchtype, null as searchdato, '" + SqlText(usr_qry.ObjectCategory) + "' as searchkategori from t09bestilling"), s_where);
						s_message = conn.GetDataSet(ds, "t09bestilling", sSQL);
						if (s_message != "OK")
						{
							throw new DatabaseException(s_message);
						}
					}
				}
			}
			catch (DatabaseException de)
			{
				cUserMessage.ShowMessage(de.DatabaseMessage);
			}
			return s_message;
		}

		/// <summary>
		/// Fills dt with the cost fields of one line found by key and index. An index that is not a
		/// number becomes null in the SQL, matches no row, and returns the not-found text.
		/// </summary>
		public static string GetRelatedCostLineInfo(DatabaseHandler conn, string s_bestref, string s_bestref_indeks, ref DataTable dt)
		{
			string s_message = "OK";
			try
			{
				string s_sql = "select konto, kostnadssted, rel_objectid, person_k, firma_k, prosj_ref, oko_aar, oko_periode from t10bestillings_linje where bestref_k = '" + SqlText(s_bestref)  + "' and indeks = " + SqlNumber(s_bestref_indeks);
				s_message = conn.GetDataTable(dt, s_sql);
				if (s_message != "OK")
				{
					throw new DatabaseException(s_message);
				}
				if (dt.Rows.Count == 0)
				{
					throw new Exception("Not able to find related cost line data!");
				}
			}
			catch (DatabaseException de)
			{
				s_message = de.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_message = e.Message;
			}
			return s_message;		
		}

		/// <summary>
		/// Returns ARTLAGER for a line with article and store, ART for article only, else the given
		/// type, or ANNET when input is missing; lookup errors are ignored.
		/// </summary>
		public static string GetCostLineType(DatabaseHandler conn, string s_bestref, string s_bestref_indeks, string s_costtype)
		{
			// For example, a line with an article and no store gives ART whatever type was passed,
			// and a line with neither keeps the passed type, or ANNET if that was empty.
			string s_ret = s_costtype;
			if (s_ret.Length == 0 || s_bestref.Length == 0 || s_bestref_indeks.Length == 0)
			{
				s_ret = "ANNET";
			}
			try
			{
				if (s_bestref.Length > 0 && s_bestref_indeks.Length > 0)
				{
					DataTable dt = new DataTable();
					string s_sql = "select resdel_k, reslager_k from t10bestillings_linje where bestref_k = '" + SqlText(s_bestref)  + "' and indeks = " + SqlNumber(s_bestref_indeks);
					string s_message = conn.GetDataTable(dt, s_sql);
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
					if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString().Length > 0)
					{
						if (dt.Rows[0][1].ToString().Length > 0)
						{
							s_ret = "ARTLAGER";
						}
						else
						{
							s_ret = "ART";
						}
					}
				}
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}
			return s_ret;
		}

		public static string GetRelAnm(DatabaseHandler conn, string s_rel_bestref_k, string s_rel_indeks)
		{
			return "";
		}
		/// <summary>
		/// Returns the description of the head's status from jtbeststatusnavn for type s_cat, in
		/// the column chosen by LangSuffix. An empty key, a null connection or a database error
		/// gives an empty string.
		/// </summary>
		public static string GetOrderStatus(DatabaseHandler conn, string s_bestref, string s_cat)
		{
			string s_message = "OK", s_descr = "";
			try
			{
				if (s_bestref.Length > 0 && conn != null)
				{
					string s_sql = "select beskrivelse_" + cStartData.LangSuffix +  " from jtbeststatusnavn where type = '" + SqlText(s_cat) + "' and kode in (select status from t09bestilling where bestref_k in ('" + SqlText(s_bestref) + "'))";
					s_message = conn.GetText(s_sql, ref s_descr);
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
				}
			}
			catch (DatabaseException)
			{
				s_descr = "";
			}
			return s_descr;
		}

		/// <summary>
		/// Runs load, mark-for-deletion and Save inside one transaction on conn. A refused delete,
		/// a missing head or a failed save rolls everything back and returns the message; success
		/// commits and returns OK.
		/// </summary>
		public static string DeleteOrder(DatabaseHandler conn, string s_object)
		{
			string s_message = "OK";
			try
			{
				conn.BeginTransaction();
				cOrder newobject = new cOrder(conn);
				if (newobject != null)
				{
					newobject.GetData(s_object);
					s_message = newobject.DeleteData();
					if (s_message != "OK")
					{
						throw new Exception(s_message);
					}
					s_message = newobject.Save();
					if (s_message != "OK")
					{
						throw new Exception(s_message);
					}
					conn.Commit();
					newobject.Dispose();
				}
			}
			catch (DatabaseException de)
			{
				conn.Rollback();
				s_message = de.DatabaseMessage;
			}
			catch (Exception e)
			{
				conn.Rollback();
				s_message = e.Message;
			}				
			return s_message;
		}

		/// <summary>
		/// Any status other than FAKT becomes PALOPT when the order is received or part received,
		/// else PLAN. On FAKT the article price is set to price per delivered unit.
		/// </summary>
		internal static string UpdateOrderLineStatus(DatabaseHandler activeconn, string s_bestref, string s_indeks, double d_price, string s_valuta, string s_innewstatus)
		{
			string s_message = "OK";
			try
			{
				// For example, a non-FAKT request for a line on an order in status D gives PALOPT,
				// and on an order in status B gives PLAN.
				string s_bestkost = s_innewstatus;
				if (s_bestkost != "FAKT")
				{
					string s_bestorderstatus = "";
					s_message = activeconn.GetText("select status from t09bestilling where bestref_k = '" + SqlText(s_bestref) + "'", ref s_bestorderstatus);
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
					if (s_bestorderstatus == "M" || s_bestorderstatus == "D")
					{
						s_bestkost = "PALOPT";
					}
					else
					{
						s_bestkost = "PLAN";
					}
				}
				string s_update;
				int i_recupd = -1;
				s_update = "update t10bestillings_linje set koststatus = '" + SqlText(s_bestkost) + "' where bestref_k = '" + SqlText(s_bestref) + "' and indeks = " + SqlNumber(s_indeks);
				// The update runs as a direct command, not through a DataSet, so a cOrder already
				// holding the same line keeps its old koststatus in memory.
				activeconn.NewUpdateCommand(s_update);
				s_message = activeconn.ExecuteUpdateSQL(ref i_recupd);
				if (s_message != "OK")
				{
					throw new DatabaseException(s_message);
				}
				if (s_bestkost == "FAKT")
				{
					DataSet ds = new DataSet();
					s_message = activeconn.GetDataSet(ds, "t10bestillings_linje", "select resdel_k, levant from t10bestillings_linje where  bestref_k = '" + SqlText(s_bestref) + "' and indeks = " + SqlNumber(s_indeks));
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
					if (ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0][0].ToString().Length > 0)
					{
						double d_antlev = 0;
						try
						{
							d_antlev = System.Convert.ToDouble(ds.Tables[0].Rows[0][1]);
						}
						catch
						{
							d_antlev = 0;
						}
						cArticle art = new cArticle(activeconn);
						art.GetData(ds.Tables[0].Rows[0][0].ToString());
						// The price is per delivered unit, for example d_price 1200 over levant 4
						// gives 300. A missing article or no delivered quantity leaves prices
						// alone.
						if (art.ObjectFound && d_antlev != 0)
						{
							art.UpdatePrice(d_price / d_antlev, s_valuta, "");
							art.Save();
						}
					}
				}
			}
			catch (DatabaseException de)
			{
				s_message = de.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_message = e.Message;
			}
			return s_message;
		}

		/// <summary>
		/// Doubles quotes for SQL text literals; null passes through unchanged.
		/// </summary>
		private static string SqlText(string s_value)
		{
			if (s_value == null)
			{
				return s_value;
			}
			// For example, it's becomes it''s, which SQL reads back as a single quote inside the
			// literal.
			return s_value.Replace("'", "''");
		}

		/// <summary>
		/// Returns the text only if it parses as an invariant-culture number, otherwise the literal
		/// null, so a bad index matches no row.
		/// </summary>
		private static string SqlNumber(string s_value)
		{
			decimal d_value;
			// NumberStyles.Float also accepts a sign, a decimal point, an exponent and surrounding
			// spaces, such as " 2 " or 1e2, and the text goes into SQL unchanged. By contrast, 2;x
			// gives null.
			if (s_value != null && decimal.TryParse(s_value, NumberStyles.Float, CultureInfo.InvariantCulture, out d_value))
			{
				return s_value;
			}
			return "null";
		}
	}
}
