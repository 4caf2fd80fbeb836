/*
 * Loads one analysis and its detail tables into the shared DataSet ds_object, and adds computed
 * cost columns and relations over those tables. It also answers questions about the loaded data:
 * highest risk, equipment links and job type. GetData passes through to GetDataAndDetail, which
 * fills t163rcm_analyse first and then, when detail is wanted, each related table by the same
 * analyse_id. AddCostRel, RCMHighestRisk, UpdateJSRel, AddEquipRel and OtherEquipRel read those
 * tables afterwards, so they need a loaded ds_object. Database helpers return "OK" on success; any
 * other text is raised as a DatabaseException and shown through cUserMessage rather than passed to
 * the caller.
 */
using System;
using CommonLibraries.DatabaseManager;
using System.Data;
using FDVLib;
using FDVUserMessage;
using System.Collections;

namespace FDVSQL
{
	/// <summary>
	// cAnalysis
	/// </summary>  
	public partial class cAnalysis : cObject
	{
		/// <summary>
		/// When true, GetDataAndDetail swaps the requested id for the rev_analyse_id of the highest
		/// revision before loading, so this must be set before GetData is called.
		/// </summary>
		public bool GetLastRevision
		{
			get { return b_getlastrev; }
			set { b_getlastrev = value; }
		}

		/// <summary>
		/// Sletter data i db SQL Server
		/// </summary>
		public override string DeleteData()
		{
			// The return value is never reassigned below, so callers receive "OK" and learn of
			// errors only through the message shown.
			string s_retval = "OK";
			try
			{
				// With no analysis row loaded nothing is marked, and no transaction is started.
				if (ds_object.Tables["t163rcm_analyse"].Rows.Count > 0)
				{

					this.activeconn.BeginTransaction();
					foreach (DataTable dt in ds_object.Tables)
					{
						// Select() returns an array copy of the rows, so calling Delete inside the
						// loop does not change the collection being enumerated; added rows are
						// removed outright and loaded rows become Deleted until the DataSet is
						// written back.
						foreach (DataRow ar in dt.Select())
						{
							ar.Delete();
						}
					}
				}
			}
			catch (DatabaseException exc)
			{
				// Messages are switched back on before showing so the error is not hidden by an
				// earlier suppression.
				cUserMessage.SuppressMessages = false;
				FDVUserMessage.cUserMessage.ShowMessage(exc.DatabaseMessage);
			}
			catch (Exception exc)
			{
				cUserMessage.SuppressMessages = false;
				FDVUserMessage.cUserMessage.ShowMessage(exc.Message);
			}
			return s_retval;
		}

		/// <summary>
		/// Makes sure t164rcm_kostnader holds one cost row for each vedltype KV, PV and TK for this
		/// analysis. The first time it is called it also adds expression columns and relations that
		/// total t165rcm_kost_rader prices per type, roll them up into t164, and then roll those
		/// into t163.
		/// </summary>
		public void AddCostRel()
		{
			bool b_kv = false;
			bool b_pv = false;
			bool b_tk = false;
			if (ds_object.Tables["t164rcm_kostnader"].Rows.Count > 0)
			{
				// Only records which of the three types already exist; rows with other vedltype
				// values are left alone.
				foreach (System.Data.DataRow dr in ds_object.Tables["t164rcm_kostnader"].Rows)
				{
					if (dr["vedltype"].ToString() == "KV")
					{
						b_kv = true;
					}
					if (dr["vedltype"].ToString() == "PV")
					{
						b_pv = true;
					}
					if (dr["vedltype"].ToString() == "TK")
					{
						b_tk = true;
					}
				}
			}
			// Only missing types are added: if KV and TK rows were loaded, just a PV row is
			// created, keyed to ObjectID so the relations below can match it.
			if (!b_kv) 
			{
				System.Data.DataRow newRow = ds_object.Tables["t164rcm_kostnader"].NewRow();
				newRow["analyse_id"] = this.ObjectID;
				newRow["vedltype"] = "KV";
				ds_object.Tables["t164rcm_kostnader"].Rows.Add(newRow);
			}
			if (!b_pv) 
			{
				System.Data.DataRow newRow1 = ds_object.Tables["t164rcm_kostnader"].NewRow();
				newRow1["analyse_id"] = this.ObjectID;
				newRow1["vedltype"] = "PV";
				ds_object.Tables["t164rcm_kostnader"].Rows.Add(newRow1);
			}
			if (!b_tk) 
			{
				System.Data.DataRow newRow2 = ds_object.Tables["t164rcm_kostnader"].NewRow();
				newRow2["analyse_id"] = this.ObjectID;
				newRow2["vedltype"] = "TK";
				ds_object.Tables["t164rcm_kostnader"].Rows.Add(newRow2);
			}
			// The check on the first computed column makes the column and relation setup run once
			// per DataSet, because adding a column or relation name a second time would throw.
			if (!ds_object.Tables["t165rcm_kost_rader"].Columns.Contains("compute_kv_costs_p")) 
			{
				// Each of these row-level columns yields pris only when both vedltype and kosttype
				// match, otherwise 0: a line with vedltype PV, kosttype RT and pris 250 gives
				// compute_pv_costs_rt = 250 and 0 in the other P/RT/N/U/D columns.
				ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_kv_costs_p",typeof(double),@"iif(vedltype='KV' and kosttype='P',pris,0)");
				ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_pv_costs_p",typeof(double),@"iif(vedltype='PV' and kosttype='P',pris,0)");
				ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_tk_costs_p",typeof(double),@"iif(vedltype='TK' and kosttype='P',pris,0)");
				ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_kv_costs_rt",typeof(double),@"iif(vedltype='KV' and kosttype='RT',pris,0)");
				ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_pv_costs_rt",typeof(double),@"iif(vedltype='PV' and kosttype='RT',pris,0)");
				ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_tk_costs_rt",typeof(double),@"iif(vedltype='TK' and kosttype='RT',pris,0)");
				ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_kv_costs_n",typeof(double),@"iif(vedltype='KV' and kosttype='N',pris,0)");
				ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_pv_costs_n",typeof(double),@"iif(vedltype='PV' and kosttype='N',pris,0)");
				ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_tk_costs_n",typeof(double),@"iif(vedltype='TK' and kosttype='N',pris,0)");
				ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_kv_costs_u",typeof(double),@"iif(vedltype='KV' and kosttype='U',pris,0)");
				ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_pv_costs_u",typeof(double),@"iif(vedltype='PV' and kosttype='U',pris,0)");
				ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_tk_costs_u",typeof(double),@"iif(vedltype='TK' and kosttype='U',pris,0)");
				ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_kv_costs_d",typeof(double),@"iif(vedltype='KV' and kosttype='D',pris,0)");
				ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_pv_costs_d",typeof(double),@"iif(vedltype='PV' and kosttype='D',pris,0)");
				ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_tk_costs_d",typeof(double),@"iif(vedltype='TK' and kosttype='D',pris,0)");

				// The tot columns test vedltype only, so they also include lines whose kosttype is
				// none of P, RT, N, U or D; for the PV/RT/250 line compute_pv_costs_tot is 250.
				ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_kv_costs_tot",typeof(double),@"iif(vedltype='KV',pris,0)");
				ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_pv_costs_tot",typeof(double),@"iif(vedltype='PV',pris,0)");
				ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_tk_costs_tot",typeof(double),@"iif(vedltype='TK',pris,0)");


				// Parent relation from the analysis row to its cost rows, needed for the
				// Sum(Child...) columns on t163rcm_analyse.
				DataRelation diRel2 = new DataRelation("RCM_KOST",
					ds_object.Tables["t163rcm_analyse"].Columns["analyse_id"],
					ds_object.Tables["t164rcm_kostnader"].Columns["analyse_id"]);
				// Constraint checking on the DataSet is turned off before the relations are added.
				ds_object.EnforceConstraints = false;
				ds_object.Relations.Add(diRel2);
				

				// Cost lines link to cost rows on analyse_id plus vedltype together, so each t165
				// line belongs to the single t164 row of its own type.
				DataColumn [] parentcolumns = new DataColumn[2]{
					ds_object.Tables["t164rcm_kostnader"].Columns["analyse_id"],
					ds_object.Tables["t164rcm_kostnader"].Columns["vedltype"]};

				DataColumn [] childcolumns = new DataColumn[2]{
					ds_object.Tables["t165rcm_kost_rader"].Columns["analyse_id"],
					ds_object.Tables["t165rcm_kost_rader"].Columns["vedltype"]};

				DataRelation diRel1 = new DataRelation("RCM_KOSTRAD",parentcolumns,childcolumns);
				ds_object.Relations.Add(diRel1);

				ds_object.EnforceConstraints = false;

				// Child without a relation name works only while the table has exactly one child
				// relation, which is why RCM_KOSTRAD is added before these columns; another child
				// relation on t164 or t163 would make these expressions fail. The t165 columns
				// must also exist first, because an expression naming an unknown column is
				// rejected when it is added. Example: KV lines P 100, P 50 and RT 30 give the KV
				// cost row compute_kv_costs_p = 150, compute_kv_costs_rt = 30 and
				// compute_kv_costs_tot = 180.
				ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_kv_costs_p",typeof(double),"Sum(Child.compute_kv_costs_p)");
				ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_pv_costs_p",typeof(double),"Sum(Child.compute_pv_costs_p)");
				ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_tk_costs_p",typeof(double),"Sum(Child.compute_tk_costs_p)");
				ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_kv_costs_rt",typeof(double),"Sum(Child.compute_kv_costs_rt)");
				ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_pv_costs_rt",typeof(double),"Sum(Child.compute_pv_costs_rt)");
				ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_tk_costs_rt",typeof(double),"Sum(Child.compute_tk_costs_rt)");
				ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_kv_costs_n",typeof(double),"Sum(Child.compute_kv_costs_n)");
				ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_pv_costs_n",typeof(double),"Sum(Child.compute_pv_costs_n)");
				ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_tk_costs_n",typeof(double),"Sum(Child.compute_tk_costs_n)");
				ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_kv_costs_u",typeof(double),"Sum(Child.compute_kv_costs_u)");
				ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_pv_costs_u",typeof(double),"Sum(Child.compute_pv_costs_u)");
				ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_tk_costs_u",typeof(double),"Sum(Child.compute_tk_costs_u)");
				ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_kv_costs_d",typeof(double),"Sum(Child.compute_kv_costs_d)");
				ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_pv_costs_d",typeof(double),"Sum(Child.compute_pv_costs_d)");
				ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_tk_costs_d",typeof(double),"Sum(Child.compute_tk_costs_d)");

				ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_kv_costs_tot",typeof(double),"Sum(Child.compute_kv_costs_tot)");
				ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_pv_costs_tot",typeof(double),"Sum(Child.compute_pv_costs_tot)");
				ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_tk_costs_tot",typeof(double),"Sum(Child.compute_tk_costs_tot)");

				// Analysis totals add up the t164 sums through RCM_KOST. Only the KV row carries
				// non-zero KV values, so compute_kv_costs_p on the analysis row equals 150 in the
				// example above.
				ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_kv_costs_p",typeof(double),"Sum(Child.compute_kv_costs_p)");
				ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_pv_costs_p",typeof(double),"Sum(Child.compute_pv_costs_p)");
				ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_tk_costs_p",typeof(double),"Sum(Child.compute_tk_costs_p)");
				ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_kv_costs_rt",typeof(double),"Sum(Child.compute_kv_costs_rt)");
				ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_pv_costs_rt",typeof(double),"Sum(Child.compute_pv_costs_rt)");
				ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_tk_costs_rt",typeof(double),"Sum(Child.compute_tk_costs_rt)");
				ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_kv_costs_n",typeof(double),"Sum(Child.compute_kv_costs_n)");
				ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_pv_costs_n",typeof(double),"Sum(Child.compute_pv_costs_n)");
				ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_tk_costs_n",typeof(double),"Sum(Child.compute_tk_costs_n)");
				ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_kv_costs_u",typeof(double),"Sum(Child.compute_kv_costs_u)");
				ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_pv_costs_u",typeof(double),"Sum(Child.compute_pv_costs_u)");
				ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_tk_costs_u",typeof(double),"Sum(Child.compute_tk_costs_u)");
				ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_kv_costs_d",typeof(double),"Sum(Child.compute_kv_costs_d)");
				ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_pv_costs_d",typeof(double),"Sum(Child.compute_pv_costs_d)");
				ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_tk_costs_d",typeof(double),"Sum(Child.compute_tk_costs_d)");

				ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_kv_costs_tot",typeof(double),"Sum(Child.compute_kv_costs_tot)");
				ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_pv_costs_tot",typeof(double),"Sum(Child.compute_pv_costs_tot)");
				ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_tk_costs_tot",typeof(double),"Sum(Child.compute_tk_costs_tot)");
			}
		}

		/// <summary>
		/// Henter neste ledige analyse_id
		/// </summary>
		public int GetNextAnalysisId()
		{
			// Returns one more than the current maximum analyse_id, for example 42 when the
			// maximum is 41.
			string ret = "OK";
			int i_id = 0;

			try
			{
				ret = activeconn.GetInteger(@"select max(analyse_id) from t163rcm_analyse", ref i_id);
				if (ret != "OK")
				{
					throw new DatabaseException(ret);
				}
			}
			catch (DatabaseException dex)
			{
				cUserMessage.ShowMessage(dex.DatabaseMessage);
			}
			catch (Exception)
			{
			}
			finally
			{
				// The increment in finally runs on every path, so a query that leaves i_id at 0
				// gives 1, even after an error. Exceptions other than DatabaseException are
				// dropped without a message.
				i_id++;
			}

			return i_id;
		}

		#region Risiko

		/// <summary>
		/// Beregner høyeste risikoverdi på analysen
		/// </summary>
		public string RCMHighestRisk(ref string s_color)
		{
			// Builds "risk - text" entries for every risk parameter that shares the highest risk
			// value, and sets s_color from thresholds that depend on the analysis category. When
			// nothing is found, the result is "" and s_color keeps the caller's value.
			string ret = "";
			if (this.ObjectFound)
			{
				// The category of the first analysis row decides which accepted and unaccepted
				// limits apply.
				string s_risktype = ds_object.Tables["t163rcm_analyse"].Rows[0]["kategori"].ToString();
				int i_acceptedrisk = cFunctions.ObjectIdToInt(AcceptedRisk(this.activeconn, s_risktype));
				int i_unacceptrisk = cFunctions.ObjectIdToInt(UnAcceptedRisk(this.activeconn, s_risktype));
				string s_text = "";
				if (ds_object.Tables["t166rcm_risiko"].Rows.Count > 0)
				{
					// Starting at -1 lets any risk of 0 or more become the first maximum; param
					// keeps the risikopar of the first row that reaches it, in the risikopar order
					// used when loading.
					int s_highrisk = -1;
					string param = "";
					foreach (System.Data.DataRow dr in ds_object.Tables["t166rcm_risiko"].Rows)
					{
						int s_risk = cFunctions.ObjectIdToInt(dr["risiko"]);
						if (s_risk > s_highrisk)
						{
							param = dr["risikopar"].ToString();
							s_highrisk = s_risk;
						}
					}
					ArrayList params_ = new ArrayList();
					// An empty risikopar on that first top row skips the collection below, so the
					// method returns "" even if other rows tie.
					if (param.Length > 0)
					{
						// Gathers every parameter that ties on the top value: risks A=3, B=6 and
						// C=6 give high 6 with the parameters B and C.
						foreach (System.Data.DataRow dr in ds_object.Tables["t166rcm_risiko"].Rows)
						{
							if (cFunctions.ObjectIdToInt(dr["risiko"]) == s_highrisk)
							{
								params_.Add(dr["risikopar"].ToString());
							}
						}
					}
					if (params_.Count > 0)
					{
						try
						{
							for (int p = 0; p < params_.Count; p++)
							{
								// Reads the prompt text in the current language column; single
								// quotes in the parameter are doubled before it is put into the
								// SQL literal.
								activeconn.GetText(@"select ledetekst_" + cStartData.LangSuffix + @" from t178rcm_risikokonf where par_nr = '" + params_[p].ToString().Replace("'", "''") + "'", ref s_text);
								if (s_text.Length > 0)
								{
									// Entries are joined with ", ", for example "6 - textB, 6 -
									// textC"; a parameter with no text adds nothing.
									if (ret.Length > 0)
									{
										ret = ret + ", " + s_highrisk.ToString() + @" - " + s_text;
									}
									else
									{
										ret = s_highrisk.ToString() + @" - " + s_text;
									}
								}
								// The colour depends only on the highest value, so every pass of
								// the loop sets the same colour. With accepted 4 and unaccepted 8:
								// 4 or less gives Green, 6 gives Yellow, 8 or more gives Red.
								if (s_highrisk > i_acceptedrisk)
								{
									if (s_highrisk >= i_unacceptrisk)
									{
										s_color = "Red";
									}
									else
									{
										s_color = "Yellow";
									}
								}
								else
								{
									s_color = "Green";
								}
							}
						}
						catch
						{
						}
					}
				}

			}
			return ret;

		}
		#endregion


		/// <summary>
		/// Henter data fra databasen og legger inn i dataset
		/// </summary>
		/// <param name="s_nodecode"></param>
		public override void GetData(string s_nodecode)
		{
			// Always loads the full detail set.
			GetDataAndDetail(s_nodecode, true);
		}

		/// <summary>
		/// Accepts "id" or "id-rev": "125-3" loads analysis 125 joined with rcm_vedltilt row 3,
		/// while "125" loads analysis 125 alone. With b_detail false only t163rcm_analyse is
		/// filled.
		/// </summary>
		public void GetDataAndDetail(string s_nodecode, bool b_detail)
		{
			s_objecttablename = "t163rcm_analyse";
			string ret = "OK";
			cAnalysisGraphics ca = new cAnalysisGraphics(this.activeconn);
			try
			{
				if (s_nodecode != null && s_nodecode.Length > 0)
				{
					string s_analyseid = s_nodecode;
					string s_analyseid_rev = null;
					int i_newid = s_nodecode.IndexOf("-");
					// A dash at position 0 is not taken as a separator, so the whole string stays
					// the id and fails the numeric check below.
					if (i_newid > 0)
					{
						s_analyseid = s_nodecode.Substring(0, i_newid);
						s_analyseid_rev = s_nodecode.Substring(i_newid + 1);
					}
					else
					{
						s_analyseid = s_nodecode;
					}
					string s_revnr = "";

					//Henter siste revisjon
					if (b_getlastrev)
					{
						System.Data.DataSet ds_lastrev = new DataSet();
						ret = activeconn.GetDataSet(ds_lastrev, "rcm_revisjoner", Select_rcm_revisjoner + " where analyse_id = '" + s_analyseid.Replace("'", "''") + "' order by revisjon desc");
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						if (ds_lastrev.Tables["rcm_revisjoner"] != null && ds_lastrev.Tables["rcm_revisjoner"].Rows.Count > 0)
						{
							// The newest revision comes first because of the descending order; its
							// rev_analyse_id replaces the id, and any "-rev" part is kept.
							s_analyseid = ds_lastrev.Tables["rcm_revisjoner"].Rows[0]["rev_analyse_id"].ToString();
						}
					}
					long l_check;
					// Both parts must parse as long numbers, because from here on they are
					// appended to SQL text unquoted; a non-numeric id raises "Invalid analysis
					// id", which is then shown to the user.
					if (!long.TryParse(s_analyseid, out l_check) ||
						(s_analyseid_rev != null && s_analyseid_rev.Length > 0 && !long.TryParse(s_analyseid_rev, out l_check)))
					{
						throw new DatabaseException("Invalid analysis id");
					}
					if (s_analyseid_rev != null && s_analyseid_rev.Length > 0)
					{
						// Rewrites the base select by plain text replacement to join rcm_vedltilt
						// as v and take the maintenance fields from v. Each Replace depends on the
						// exact spelling and spacing in Select_t163rcm_analyse (for example "
						// vedltype" with a leading space), so editing that select can stop a
						// replacement from matching without any error.
						string s_command = Select_t163rcm_analyse;
						s_command = s_command.Replace("analyse_id", "a.analyse_id");
						s_command = s_command.Replace("from t163rcm_analyse", @", v.vedltilt_id as vedltilt_id from t163rcm_analyse a, rcm_vedltilt v where
							a.analyse_id = v.analyse_id");
						s_command = s_command.Replace(" vedltype", " v.vedltype");
						s_command = s_command.Replace("interv,", "v.interv,");
						s_command = s_command.Replace("interv_enh", "v.interv_enh");
						s_command = s_command.Replace("nedetid,", "v.nedetid,");
						s_command = s_command.Replace("nedetid_enh", "v.nedetid_enh");
						s_command = s_command.Replace(" avd", " v.avd");
						s_command = s_command.Replace(" omstendighet", " v.omstendighet");
						s_command = s_command.Replace("kommentar", "a.kommentar");

						// The rewritten text already carries a where clause with the join
						// condition, so the filters are added with "and".
						ret = activeconn.GetDataSet(ds_object, "t163rcm_analyse", s_command + " and v.analyse_id = " +
							s_analyseid + " and v.vedltilt_id = " + s_analyseid_rev);
					}
					else
					{
						ret = activeconn.GetDataSet(ds_object, "t163rcm_analyse", Select_t163rcm_analyse +
							" where analyse_id = " + s_analyseid);
					}
					if (ret != "OK")
					{
						throw new DatabaseException(ret);
					}
					if (b_detail)
					{
						if (ds_object.Tables["t163rcm_analyse"].Rows.Count > 0)
						{
							// Values from the first analysis row: the category becomes
							// ObjectVariant, and the interval and downtime are converted with
							// their unit fields through FindHours. An empty value gives 0.
							this.ObjectVariant = ds_object.Tables["t163rcm_analyse"].Rows[0]["kategori"].ToString();
							s_revnr = ds_object.Tables["t163rcm_analyse"].Rows[0]["revisjon"].ToString();
							string s_val = ds_object.Tables["t163rcm_analyse"].Rows[0]["interv"].ToString();
							if (s_val.Length > 0)
							{
								this.i_rcminterval = System.Convert.ToInt32(FindHours("N", System.Convert.ToDouble(s_val),
									ds_object.Tables["t163rcm_analyse"].Rows[0]["interv_enh"].ToString()));
							}
							else
							{
								this.i_rcminterval = 0;
							}
							s_val = ds_object.Tables["t163rcm_analyse"].Rows[0]["nedetid"].ToString();
							if (s_val.Length > 0)
							{
								this.i_rcmnedetid = System.Convert.ToInt32(FindHours("N", System.Convert.ToDouble(s_val),
									ds_object.Tables["t163rcm_analyse"].Rows[0]["nedetid_enh"].ToString()));
							}
							else
							{
								this.i_rcmnedetid = 0;
							}
						}
						// Every detail table is filtered by the base analysis id, even when a
						// vedltilt revision was requested. The first failure throws, so the tables
						// after it stay unloaded while the earlier ones remain filled.
						ret = activeconn.GetDataSet(ds_object, "t164rcm_kostnader", Select_t164rcm_kostnader + @" where analyse_id = " + s_analyseid);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						ret = activeconn.GetDataSet(ds_object, "t165rcm_kost_rader", Select_t165rcm_kost_rader + @" where analyse_id = " + s_analyseid);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						// Ordering by risikopar sets which parameter RCMHighestRisk takes first
						// among equal risks.
						ret = activeconn.GetDataSet(ds_object, "t166rcm_risiko", Select_t166rcm_risiko + @" where analyse_id = " + s_analyseid + " order by risikopar");
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						ret = activeconn.GetDataSet(ds_object, "t167rcm_beslutn", Select_t167rcm_beslutn + @" where analyse_id = " + s_analyseid + " order by analyse_id, nr");
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						ret = activeconn.GetDataSet(ds_object, "t168rcm_jobb", oRelTables.Select_t168rcm_jobb_job(" and r.analyse_id = " + s_analyseid));
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						ret = activeconn.GetDataSet(ds_object, "rcm_vedltilt", Select_rcm_vedltilt + " where analyse_id = " + s_analyseid);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						ret = activeconn.GetDataSet(ds_object, "rel_rcm_objekt", oRelTables.Select_rel_rcm_objekt + " where analyse_id = " + s_analyseid);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						ret = activeconn.GetDataSet(ds_object, "t185rcm_resdeler", Select_t185rcm_resdeler + @" where analyse_id = " + s_analyseid);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						ret = activeconn.GetDataSet(ds_object, "analysehistorikk", Select_analysehistorikk + @" where analyse_id = " + s_analyseid);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						// Images and documents come from the same relation select and are told
						// apart only by reltype, landing in two separate tables.
						ret = activeconn.GetDataSet(ds_object, "objekt_rel_i", oRelTables.Select_objekt_rel + @"
							where objectid1 = " + s_analyseid + " and reltype = 'ANA_IMAGE'");
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						ret = activeconn.GetDataSet(ds_object, "objekt_rel_d", oRelTables.Select_objekt_rel + @"
							where objectid1 = " + s_analyseid + " and reltype = 'ANA_DOC'");
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						// Revision "0" lists the revisions recorded under this analysis itself.
						// Any other revision lists the revisions of the analysis that names this
						// id as its rev_analyse_id, so a revision shows its sibling revisions.
						if (s_revnr == "0")
						{
							ret = activeconn.GetDataSet(ds_object, "rcm_revisjoner", Select_rcm_revisjoner + " where analyse_id = " + s_analyseid);
							if (ret != "OK")
							{
								throw new DatabaseException(ret);
							}
						}
						else
						{
							ret = activeconn.GetDataSet(ds_object, "rcm_revisjoner", Select_rcm_revisjoner + " where analyse_id in " +
								"(select analyse_id from rcm_revisjoner where rev_analyse_id = " + s_analyseid + ")");
							if (ret != "OK")
							{
								throw new DatabaseException(ret);
							}
						}
					}
				}
			}
			catch (DatabaseException exc)
			{
				// Errors are shown and not rethrown, so the caller may get a partly filled
				// ds_object.
				FDVUserMessage.cUserMessage.ShowMessage(exc.DatabaseMessage);
			}
			catch (Exception exc)
			{
				FDVUserMessage.cUserMessage.ShowMessage(exc.Message);
			}
			finally
			{
				// The graphics object is disposed on every path, including after errors.
				ca.Dispose();
			}
		}

		/// <summary>
		/// Reloads the job rows for the analysis in the first t163 row. With no analysis row
		/// loaded, the index error is caught and shown.
		/// </summary>
		public void UpdateJSRel()
		{
			string ret = "OK";
			try
			{
				string s_analyseid = this.ds_object.Tables["t163rcm_analyse"].Rows[0]["analyse_id"].ToString();
				// The old rows are cleared first so only the rows just read remain.
				ds_object.Tables["t168rcm_jobb"].Rows.Clear();
				ret = activeconn.GetDataSet(ds_object, "t168rcm_jobb", oRelTables.Select_t168rcm_jobb_job(" and r.analyse_id = " + s_analyseid));
				if (ret != "OK")
				{
					throw new DatabaseException(ret);
				}
			}
			catch (DatabaseException exc)
			{
				FDVUserMessage.cUserMessage.ShowMessage(exc.DatabaseMessage);
			}
			catch (Exception exc)
			{
				FDVUserMessage.cUserMessage.ShowMessage(exc.Message);
			}
		}

		/// <summary>
		/// Links the loaded analysis to a node by adding a rel_rcm_objekt row. This needs an
		/// analysis row at index 0 and does not catch errors, so calling it on an empty table
		/// throws to the caller.
		/// </summary>
		public void AddEquipRel(cNodeType jtnode)
		{
			DataRow newRow = ds_object.Tables["rel_rcm_objekt"].NewRow();
			newRow["analyse_id"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["analyse_id"];
			newRow["objectid"] = jtnode.NodeCode;
			newRow["obj_kategori"] = jtnode.ObjectCategory;
			ds_object.Tables["rel_rcm_objekt"].Rows.Add(newRow);
		}

		/// <summary>
		/// Returns the full equipment codes of linked objects whose obj_kategori is "U", joined
		/// with ";" (for example "A;B"), or "" when there are none; each code is looked up through
		/// the connection.
		/// </summary>
		public string OtherEquipRel()
		{
			string s_retval = "";
			if (ds_object.Tables["rel_rcm_objekt"].Rows.Count > 0)
			{
				foreach (DataRow dr in ds_object.Tables["rel_rcm_objekt"].Rows)
				{
					if (dr["obj_kategori"].ToString() == "U")
					{
						if (s_retval.Length > 0)
						{
							s_retval = s_retval + ";";
						}
						s_retval = s_retval + cCommonSQL.CreateFullEquipmentcode(cCommonSQL.EquipmentCode(activeconn, dr["objectid"].ToString()));
					}
				}
			}
			return s_retval;
		}

		/// <summary>
		/// Read once into the static defaultRCMType and then shared by all instances; if the
		/// parameter lookup returns null, it is read again on the next call.
		/// </summary>
		public static string DefaultRCMType
		{
			get
			{
				if (defaultRCMType == null)
				{
					defaultRCMType = cStartData.GetJTParameter("DefaultRCMType");
				}
				return defaultRCMType;
			}
		}

		/// <summary>
		/// Adds a blank analysis row with its category; the parent id goes to parent_objectid for
		/// OBJEKTER or objid for UTSTYR, and other types or a parent of 0 leave both unset.
		/// </summary>
		public void NewAnalysisObject(int nParent, string scat, string sfromcat, string s_objtype)
		{
			try
			{
				DataRow newrow = ds_object.Tables["t163rcm_analyse"].NewRow();
				if (nParent != 0)
				{
					if (s_objtype == "OBJEKTER")
					{
						newrow["parent_objectid"] = nParent;
					}
					else if (s_objtype == "UTSTYR")
					{
						newrow["objid"] = nParent;
					}
				}
				newrow["kategori"] = scat;
				// Only RCM analyses get the configured default analysis type, and only when one is
				// set.
				if (scat == "RCM" && cAnalysis.DefaultRCMType.Length > 0) 
				{
					newrow["analysetype"] = cAnalysis.DefaultRCMType;
				}
				ds_object.Tables["t163rcm_analyse"].Rows.Add(newrow);
			}
			catch (DatabaseException dex)
			{
				cUserMessage.ShowMessage(dex.DatabaseMessage);
			}
		}

		/// <summary>
		/// Henter jobbtype basert på vedlikeholdstype
		/// </summary>
		public string JobType(string s_vedltype)
		{
			// Looks up the type of a maintenance code (kodetype 'B'). It returns "" when no
			// analysis is loaded or the query fails, and a null code is searched as "".
			string ret = "OK";
			string s_retval = "";
			try
			{
				if (ds_object.Tables["t163rcm_analyse"].Rows.Count > 0)
				{
					ret = activeconn.GetText("select type from t174rcm_koder where kodetype = 'B' and kode = '" + (s_vedltype ?? "").Replace("'", "''") + @"'", ref s_retval);
					if (ret != "OK")
					{
						throw new DatabaseException(ret);
					}
				}
			}
			catch (DatabaseException exc)
			{
				cUserMessage.ShowMessage(exc.DatabaseMessage);
			}
			catch (Exception exc)
			{
				cUserMessage.ShowMessage(exc.Message);
			}
			return s_retval;
		}

		/// <summary>
		/// Appends one line "column changed from X to Y" to historikk for each column whose current
		/// value differs from its original version, skipping the listed free-text columns. A newly
		/// added row has no original version, so the read throws and the error is dropped, leaving
		/// the history unchanged.
		/// </summary>
		private void SetAnalysisHistory()
		{
			try
			{
				string s_history = ds_object.Tables["t163rcm_analyse"].Rows[0]["historikk"].ToString();
				foreach (DataColumn dc in ds_object.Tables["t163rcm_analyse"].Columns)
				{
					if (dc.ColumnName.ToLower() != "kommentar" && dc.ColumnName.ToLower() != "vedltekst" && dc.ColumnName.ToLower() != "rcm_erfaring" &&
						dc.ColumnName.ToLower() != "rcm_anb" && dc.ColumnName.ToLower() != "rcm_innf" && dc.ColumnName.ToLower() != "rcm_spm" &&
						ds_object.Tables["t163rcm_analyse"].Rows[0][dc.ColumnName, DataRowVersion.Original].ToString() !=
						ds_object.Tables["t163rcm_analyse"].Rows[0][dc.ColumnName].ToString())
					{
						s_history = s_history + "\r\n" + dc.ColumnName + " changed from " +
							ds_object.Tables["t163rcm_analyse"].Rows[0][dc.ColumnName, DataRowVersion.Original].ToString() + " to " +
							ds_object.Tables["t163rcm_analyse"].Rows[0][dc.ColumnName].ToString();
					}
				}
				ds_object.Tables["t163rcm_analyse"].Rows[0]["historikk"] = s_history;
				// Ends the edit so the historikk change is committed to the row's current version.
				ds_object.Tables["t163rcm_analyse"].Rows[0].EndEdit();
			}
			catch (DatabaseException) { }
			catch (Exception) { }
		}


		/// <summary>
		/// Videreføring av eksisterende analyse
		/// </summary>
		/// <param name="s_newequipid"></param>
		/// <param name="s_newparent"></param>
		public string CopyAnalysis(string s_newequipid, string s_newparent)
		{
			// Short form of CopyAnalysis: it passes a new row list, a string it ignores, "0" and
			// all four flags set to true to the full overload, and returns that overload's result.
			ArrayList newrows = new ArrayList();
			string s_ignore = "";
			return CopyAnalysis(ref newrows, ref s_ignore, "0", s_newequipid, s_newparent, true, true, true, true);
		}
	}
}
