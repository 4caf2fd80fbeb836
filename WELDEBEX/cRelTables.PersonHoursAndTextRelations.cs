/*
 * Builds in-memory DataTables for the t219person_timer, objekt_rel_tekst and rel_rcm_objekt
 * relation tables, adds new rows to them, and sends added, modified or deleted rows to the
 * database through the shared activeconn connection. For each table, a DataSet method defines the
 * columns, an InsertNewRow method creates that table on first use and appends a row, and
 * Set_..._Command methods register SQL text and ? parameters on activeconn.
 * Save_..._insert/update/delete methods then fill in missing values on rows selected by RowState,
 * register the matching command and pass the whole table to activeconn. The Set call has to come
 * right before the InsertIntoTable, UpdateTable or DeleteFromTable call that uses it. Results come
 * back as a string, "OK" on success or an error text, rather than as exceptions. A static method
 * rebuilds objekt_rel links when an object is copied, linked, moved or deleted.
 */
using System;
using System.Data;
using JTDBConn;
using System.Windows.Forms;
using JTLib;



namespace WELDEBEX
{
	/// <summary>
	///0516  08.08.2005
	///21.08.2008 Changed parameters in relation to dataset for dynamic relations to Areas 
	///SQL-methods for writing/reading to relation tables
	///</summary>
	public partial class cRelTables:IDisposable
	{
		#region t219person_timer

		/// <summary>
		/// 06.02.2006
		/// Metode som skal opprette datasett
		/// </summary>
		/// <param name="ds_object">Peker til datasett som skal brukes</param>
		/// <param name="s_tablename">Navn på tabellen som skal være med i datasettet</param>
		public void t219person_timer_DataSet(ref DataSet ds_object, string s_tablename)
		{
			// Create a DataTable objects 
			System.Data.DataTable dtTable1 = new System.Data.DataTable(s_tablename);
		
			// Create columns
			dtTable1.Columns.Add(new DataColumn("fratype", 	   typeof(System.String)));
			// The save methods below read and write these columns by name (resid, objectid,
			// person_k, firma_k, startdate, enddate, resourceid and others), so a renamed or
			// missing column makes DataRow indexing throw, and that exception's message becomes
			// their returned string.
			dtTable1.Columns.Add(new DataColumn("resid", 	   typeof(System.Int32)));
			dtTable1.Columns.Add(new DataColumn("firma_k", 	   typeof(System.String)));
			dtTable1.Columns.Add(new DataColumn("person_k", 	   typeof(System.String)));
			// startdate and enddate are typed DateTime, so the save methods' test
			// ToString().Length == 0 detects a DBNull value, which prints as an empty string.
			dtTable1.Columns.Add(new DataColumn("startdate", 	   typeof(System.DateTime)));
			dtTable1.Columns.Add(new DataColumn("enddate",  	   typeof(System.DateTime)));
			dtTable1.Columns.Add(new DataColumn("remdate",  	   typeof(System.DateTime)));
			dtTable1.Columns.Add(new DataColumn("allday",  	   typeof(System.String)));
			dtTable1.Columns.Add(new DataColumn("status",  	   typeof(System.String)));
			dtTable1.Columns.Add(new DataColumn("cost_type",  	   typeof(System.String)));
			dtTable1.Columns.Add(new DataColumn("objectid",  	   typeof(System.Int32)));
			dtTable1.Columns.Add(new DataColumn("teller",  	   typeof(System.Int32)));
			dtTable1.Columns.Add(new DataColumn("objid",  	   typeof(System.Int32)));
			dtTable1.Columns.Add(new DataColumn("subject",  	   typeof(System.String)));
			dtTable1.Columns.Add(new DataColumn("description",   typeof(System.String)));
			dtTable1.Columns.Add(new DataColumn("private",  	   typeof(System.String)));
			dtTable1.Columns.Add(new DataColumn("reg_av",  	   typeof(System.String)));
			dtTable1.Columns.Add(new DataColumn("reg_dato",  	   typeof(System.DateTime)));
			// timer_est and timer are Double columns that none of the save methods here assign, so
			// they reach the database exactly as the caller left them in the row.
			dtTable1.Columns.Add(new DataColumn("timer_est",     typeof(System.Double)));
			dtTable1.Columns.Add(new DataColumn("timer",    	   typeof(System.Double)));
			dtTable1.Columns.Add(new DataColumn("type",  	   typeof(System.Int32)));
			dtTable1.Columns.Add(new DataColumn("statusid",    typeof(System.Int32)));
			dtTable1.Columns.Add(new DataColumn("labelid",     typeof(System.Int32)));
			dtTable1.Columns.Add(new DataColumn("resourceid",  typeof(System.Int32)));
			dtTable1.Columns.Add(new DataColumn("resourceids", typeof(System.String)));
			
			dtTable1.Columns.Add(new DataColumn("recurrenceinfo",  typeof(System.String)));
			dtTable1.Columns.Add(new DataColumn("reminderinfo",    typeof(System.String)));
			dtTable1.Columns.Add(new DataColumn("outlookentryid",  typeof(System.String)));
			// Add DataTable to Dataset
			ds_object.Tables.Add(dtTable1);
		}

		// Metoder for å gå inn i tabellen på samme måten som for svakhetskort
		//Av tiltakskort
		public string InsertNewRow_t219person_timer(ref DataSet ds, string s_obj, string s_table, int i_insind)
		{
			// s_ret stays "OK" unless an exception is caught, and then that exception's message is
			// returned instead, so callers have to compare the string rather than catch anything.
			string s_ret = "OK";
			try
			{
				// The DataTableCollection string indexer returns null for an unknown name, so a
				// missing table is detected here instead of causing an exception.
				if (ds.Tables[s_table] == null)
				{
					// Creating the table only when it is absent avoids the DuplicateNameException
					// that adding a second table with the same name would raise.
					t219person_timer_DataSet(ref ds, s_table);
				}
				DataRow drow = ds.Tables[s_table].NewRow();
				if (s_obj != null && s_obj.Length > 0)
				{
					// The text is stored in the Int32 objectid column, so ADO.NET converts it and
					// a non-numeric s_obj throws, returning the message with no row added. When
					// s_obj is null or empty the column stays DBNull, and
					// Save_t219person_timer_insert later fills it from its own s_objid.
					drow["objectid"] = s_obj;
				}
				// An i_insind of -1 or lower appends the row; 0 or higher inserts it at that
				// position, e.g. 0 puts it first. DataRowCollection.InsertAt appends when the
				// index is past the last row.
				if (i_insind > -1)
				{
					ds.Tables[s_table].Rows.InsertAt(drow, i_insind);
				}
				else
				{
					ds.Tables[s_table].Rows.Add(drow);
				}
			}
			catch (cDBException db1)
			{
				s_ret = db1.JTMessage;
			}
			catch (Exception e)
			{
				s_ret = e.Message;
			}
			return s_ret;
		}	

		/// <summary>
		/// 06.02.2006
		/// Metode for å lagre/endre en rad
		/// </summary>
		/// <param name="ds_object">Datasett</param>
		/// <returns>Returverdi</returns>
		public string Save_t219person_timer_insert(ref DataSet ds_object, string s_objid, string s_firma, string s_person, string s_cost_type, DateTime d_jobdate)
		{
			// r holds "OK" or the first error text met; non-OK replies from activeconn are
			// rethrown as cDBException so that a single catch turns them into the return value.
			string r;
			r="OK";
			try
			{
				try
				{
					System.Data.DataTable linkedTable;
		
					// The table name is fixed here, whatever name was given to
					// InsertNewRow_t219person_timer; with no t219person_timer table in the dataset
					// nothing is saved and "OK" is returned.
					linkedTable=ds_object.Tables["t219person_timer"];
					if (linkedTable!=null)
					{
						DataRow rad;
						for (int i=0;i<linkedTable.Rows.Count;i++)
						{
							rad=linkedTable.Rows[i];
							// Only rows in Added state are filled in; unchanged and modified rows
							// are skipped here and left for Save_t219person_timer_update.
							if (rad.RowState==DataRowState.Added)
							{
								rad["cost_type"] = s_cost_type;
								int i_resid = 0;
								// Each added row first gets a new resid from the RESOURCE
								// sequence. A non-OK reply is thrown before InsertIntoTable is
								// reached, so no row of the table is written, not even rows
								// already filled in.
								r = activeconn.NextSequenceId(ref i_resid, "RESOURCE");
								if (r != "OK")
								{
									throw new cDBException(r); 
								}
								rad["resid"] = i_resid;
								// Both an empty value and "0" count as missing, so a row created
								// without an objectid takes s_objid from the caller; a row that
								// already has one keeps it.
								if (rad["objectid"].ToString().Length == 0 || rad["objectid"].ToString() == "0")
								{
									rad["objectid"] = s_objid;
								}
								if (rad["person_k"].ToString().Length == 0)
								{
									rad["person_k"] = s_person;
								}
								// firma_k falls back to the caller's s_firma, and to "INTERN" when
								// s_firma is null or empty too; an existing firma_k is never
								// replaced.
								if(rad["firma_k"].ToString().Length == 0)
								{
									if (s_firma == null || s_firma.Length == 0)
									{
										rad["firma_k"] = "INTERN";
									}
									else
									{
										rad["firma_k"] = s_firma;
                                    }
									
								}
								// A missing start date becomes d_jobdate. A start before year 1901
								// is replaced as well, e.g. a start of DateTime.MinValue (year 1)
								// becomes d_jobdate, and sd follows it.
								if (rad["startdate"].ToString().Length == 0)
									rad["startdate"] = d_jobdate;
								DateTime sd = Convert.ToDateTime(rad["startdate"]);
								if (sd.Year < 1901)
								{
									rad["startdate"] = d_jobdate;
									sd = d_jobdate;
								}
								// ed starts equal to sd, so when enddate turns out to be empty
								// below, the later sd > ed test compares equal values and leaves
								// the row alone.
								DateTime ed = sd;
								//Her skal det sjekkes om timeinfo er aktet superdetailed. I såfall skal enddate være dagens dato
								//Ellers skal enddate mappes til jobbet.forventet_dato
								if (cStartData.GetJTParameter("PersResourceDetailHours") == "No")
								{
									// When the PersResourceDetailHours parameter is "No", the end
									// date is copied from ferdig_dato of the first
									// t24jobb_historikk row, but only if that table exists, has
									// rows and the value is not empty; otherwise enddate keeps
									// what the row had.
									System.Data.DataTable tbl1 = ds_object.Tables["t24jobb_historikk"];
									if (tbl1 != null && tbl1.Rows.Count > 0 && tbl1.Rows[0]["ferdig_dato"].ToString().Length > 0)
									{
										DataRow rad1;
										rad1 = tbl1.Rows[0];
										DateTime jdt = Convert.ToDateTime(rad1["ferdig_dato"]);
										rad["enddate"] = jdt;
									}
								}
								// An end date that is still empty becomes the start date and the
								// entry is marked allday "True", so a row that has only a start
								// date becomes a single-day entry.
								if (rad["enddate"].ToString().Length > 0) 
									ed = Convert.ToDateTime(rad["enddate"]);
								else
								{
									rad["enddate"] = rad["startdate"];
									rad["allday"] = "True";
								}
								// An end earlier than the start is replaced by the start, e.g. an
								// end two hours before the start ends up equal to the start.
								if (sd > ed) 
									rad["enddate"] = rad["startdate"];

								// resourceid is looked up from person_k and firma_k only when it
								// is missing or 0, which is why those two columns are filled in
								// before this step.
								if (rad["resourceid"].ToString().Length == 0 || rad["resourceid"].ToString() == "0")
								{
									rad["resourceid"] = cCommonSQL.GetPersonResourceId(activeconn, rad["person_k"].ToString(), rad["firma_k"].ToString());
								}
								// reg_av and reg_dato are overwritten on every added row with the
								// current user and the local time, whatever the caller set.
								rad["reg_av"] = cStartData.JTUser;
								rad["reg_dato"] = DateTime.Now;
								if (rad["objectid"].ToString().Length > 0)
								{
									//0100 New - set dnr from storedobject
									string sDnr = cFunctions.ObjectIdToInt(rad["objectid"]).ToString();
									// A job number of "0" from cFunctions.ObjectIdToInt skips the
									// job lookup, and subject, description, labelid and statusid
									// then keep whatever the caller set.
									if (sDnr != "0")
									{
										// When the job is found, subject and description come from
										// its name and summary, and labelid from its JobStatus.
										// statusid follows the first check that matches: an
										// executed job gives code "U", a planned one "A", and any
										// other "B".
										cJob job = new cJob(activeconn, sDnr);
										if (job.ObjectFound)
										{
											string sSubject = "";
											string sDesc = "";
											int intlabelid = 0;
											int intstatusid = 0;
											sSubject = job.ObjectName;
											sDesc = job.ObjectSummary;
											intlabelid = cCommonSQL.LabelID(activeconn, "RES", job.JobStatus);
											if (job.IsExecuted())
											{
												intstatusid = cCommonSQL.StatusID(activeconn, "RES", "U");
											}
											else if (job.IsPlanned())
											{
												intstatusid = cCommonSQL.StatusID(activeconn, "RES", "A");
											}
											else
											{
												intstatusid = cCommonSQL.StatusID(activeconn, "RES", "B");
											}
											rad["labelid"] = intlabelid;
											rad["statusid"] = intstatusid;
											rad["subject"] = sSubject;
											rad["description"] = sDesc;
                                            int intObj;
                                            // TryParse leaves intObj at 0 when EquipmentObjid is
                                            // null or not numeric, so the subject is replaced by
                                            // CallingNode, " - " and the external equipment path
                                            // only for a positive equipment id.
                                            Int32.TryParse(job.EquipmentObjid, out intObj);
                                            if (intObj > 0)
                                            {
                                                //Get objectpath as JTOutlook does
                                                string sObjid = job.EquipmentObjid;
                                                string sObjPath = cExternalData.GetExternalEquipmentPath(sObjid);
                                                string sTemp = job.CallingNode + " - " + sObjPath;
                                                // The combined subject keeps its first 4000
                                                // characters, e.g. a 4100-character text loses its
                                                // last 100.
                                                if (sTemp.Length > 4000)
                                                {
                                                    sTemp = sTemp.Substring(0, 4000);
                                                }
                                                rad["subject"] = sTemp;
                                            }
										}
									}
								}
								//0100 end
								rad.EndEdit();
							}
						}
						// The insert command is registered on activeconn right before
						// InsertIntoTable, because the Set methods place their command on that
						// shared connection.
						this.Set_t219person_timer_InsertCommand();
						// The whole table is passed, not just the rows filled in above; which rows
						// get written is decided inside activeconn.InsertIntoTable.
						r = activeconn.InsertIntoTable(ref linkedTable);	
						if (r != "OK")
						{
							throw new cDBException(r); 
						}
					}
				}
				catch(cDBException db1)
				{
					r = db1.JTMessage;
				}
				catch(Exception e)
				{
					r = e.Message;
				}
			}
			finally
			{
			}
			return r;
		}

		/// <summary>
		/// 06.02.2006
		/// Metode for å lagre/endre en rad
		/// </summary>
		/// <param name="ds_object">Datasett</param>
		/// <returns>Returverdi</returns>
		public string Save_t219person_timer_update(ref DataSet ds_object)
		{
			string r;
			r="OK";
			try
			{
				try
				{
					System.Data.DataTable linkedTable;
		
					linkedTable=ds_object.Tables["t219person_timer"];
					if (linkedTable!=null)
					{
						DataRow rad;
						for (int i=0;i<linkedTable.Rows.Count;i++)
						{
							rad=linkedTable.Rows[i];
							// Only Modified rows are adjusted here. Unlike the insert path, resid,
							// objectid, person_k, firma_k, reg_av and reg_dato are left untouched.
							if (rad.RowState==DataRowState.Modified)
							{
								// Convert.ToDateTime throws on a DBNull startdate, which stops the
								// loop and returns the exception message, so every modified row
								// must have a start date.
								DateTime sd = Convert.ToDateTime(rad["startdate"]);
								DateTime ed = sd;
								if (rad["enddate"].ToString().Length > 0) 
									ed = Convert.ToDateTime(rad["enddate"]);
								else
								{
									rad["enddate"] = rad["startdate"];
									rad["allday"] = "True";
								}
								if (sd > ed) 
									rad["enddate"] = rad["startdate"];
								if (rad["resourceid"].ToString().Length == 0 || rad["resourceid"].ToString() == "0")
								{
									rad["resourceid"] = cCommonSQL.GetPersonResourceId(activeconn, rad["person_k"].ToString(), rad["firma_k"].ToString());
								}
								// The job lookup repeats the insert path, so subject, description,
								// labelid and statusid are refreshed from the job each time a row
								// is updated.
								if (rad["objectid"].ToString().Length > 0)
								{
									//0100 New - set dnr from storedobject
									string sDnr = cFunctions.ObjectIdToInt(rad["objectid"]).ToString();
									if (sDnr != "0")
									{
										cJob job = new cJob(activeconn, sDnr);
										if (job.ObjectFound)
										{
											string sSubject = "";
											string sDesc = "";
											int intlabelid = 0;
											int intstatusid = 0;
											sSubject = job.ObjectName;
											sDesc = job.ObjectSummary;
											intlabelid = cCommonSQL.LabelID(activeconn, "RES", job.JobStatus);
											if (job.IsExecuted())
											{
												intstatusid = cCommonSQL.StatusID(activeconn, "RES", "U");
											}
											else if (job.IsPlanned())
											{
												intstatusid = cCommonSQL.StatusID(activeconn, "RES", "A");
											}
											else
											{
												intstatusid = cCommonSQL.StatusID(activeconn, "RES", "B");
											}
											rad["labelid"] = intlabelid;
											rad["statusid"] = intstatusid;
											rad["subject"] = sSubject;
											rad["description"] = sDesc;
                                            int intObj;
                                            Int32.TryParse(job.EquipmentObjid, out intObj);
                                            if (intObj > 0)
                                            {
                                                //Get objectpath as JTOutlook does
                                                string sObjid = job.EquipmentObjid;
                                                string sObjPath = cExternalData.GetExternalEquipmentPath(sObjid);
                                                string sTemp = job.CallingNode + " - " + sObjPath;
                                                if (sTemp.Length > 4000)
                                                {
                                                    sTemp = sTemp.Substring(0, 4000);
                                                }
                                                rad["subject"] = sTemp;
                                            }
										}
									}
								}
								//0100 end
								rad.EndEdit();
							}
						}
						// As with the insert command, the update command is registered on
						// activeconn right before UpdateTable uses it.
						this.Set_t219person_timer_UpdateCommand();
						r = activeconn.UpdateTable(ref linkedTable);	
						if (r != "OK")
						{
							throw new cDBException(r); 
						}
					}
				}
				catch(cDBException db1)
				{
					r = db1.JTMessage;
				}
				catch(Exception e)
				{
					r = e.Message;
				}
			}
			finally
			{
			}
			return r;
		}

		/// <summary>
		/// 06.02.2006
		/// Metode for å lagre/endre en rad
		/// </summary>
		/// <param name="ds_object">Datasett</param>
		/// <returns>Returverdi</returns>
		public string Save_t219person_timer_delete(ref DataSet ds_object)
		{
			string r;
			r="OK";
			try
			{
				try
				{
					System.Data.DataTable linkedTable;
		
					// No per-row work happens here: rows the caller marked with Delete() are left
					// for activeconn.DeleteFromTable, and when the table is absent "OK" is
					// returned.
					linkedTable=ds_object.Tables["t219person_timer"];
					if (linkedTable!=null)
					{
						this.Set_t219person_timer_DeleteCommand();
						r=activeconn.DeleteFromTable(ref linkedTable);	
						if (r != "OK")
						{
							throw new cDBException(r); 
						}
					}
				}
				catch(cDBException db1)
				{
					r = db1.JTMessage;
				}
				catch(Exception e)
				{
					r = e.Message;
				}
			}
			finally
			{
			}
			return r;
		}

		#endregion

        #region SQL_SELECT

        // properties
        public string Select_objekt_rel_tekst
        {
            get
            {
                return sel_objekt_rel_tekst;
            }
        }
        #endregion

        #region SQL_DELETE

        public void SetObjRelTekst_DeleteCommand()
        {
            // Any exception while building the command is caught and dropped, and the method
            // returns nothing, so a caller sees no error at this point.
            try
            {
                string DELETE_SQL = "Delete from  objekt_rel_tekst where kode_1 = ? and kode_2 = ?";

                activeconn.NewDeleteCommand(DELETE_SQL);
                // Both key parameters follow the order of the ? placeholders in the WHERE clause
                // and are varchar2 of size 30, the same as in the insert and update commands.
                activeconn.NewParameter("Delete", "kode_1", "varchar2", 30);
                activeconn.NewParameter("Delete", "kode_2", "varchar2", 30);
            }
            catch (Exception ) { }

        }

        #endregion

        #region SQL_INSERT

        public void SetObjRelTekst_InsertCommand()
        {
            try
            {
                // The four parameters follow the column order of the INSERT; dyn_knytning has size
                // 1, while the other three have size 30.
                string INSERT_SQL = "Insert into objekt_rel_tekst (kode_1, kode_2, reltype, dyn_knytning ) values (?, ?, ?, ?)";

                activeconn.NewInsertCommand(INSERT_SQL);

                activeconn.NewParameter("Insert", "kode_1", "varchar2", 30);
                activeconn.NewParameter("Insert", "kode_2", "varchar2", 30);
                activeconn.NewParameter("Insert", "reltype", "varchar2", 30);
                activeconn.NewParameter("Insert", "dyn_knytning", "varchar2", 1);
            }
            catch (Exception ) { }
        }
        #endregion

        #region SQL_UPDATE

        public void SetObjRelTekst_UpdateCommand()
        {
            try
            {
                // kode_1 and kode_2 are both set and filtered on. The four NewParameterNew calls
                // fill the SET placeholders and the two NewParameterOld calls fill the WHERE
                // placeholders, in the order the ? marks appear.
                string UPDATE_SQL1 = "Update objekt_rel_tekst set kode_1 = ?, kode_2 = ?, reltype = ?, dyn_knytning = ? where kode_1 = ? and kode_2 = ?";

                activeconn.NewUpdateCommand(UPDATE_SQL1);

                activeconn.NewParameterNew("Update", "kode_1", "varchar2", 30);
                activeconn.NewParameterNew("Update", "kode_2", "varchar2", 30);
                activeconn.NewParameterNew("Update", "reltype", "varchar2", 30);
                activeconn.NewParameterNew("Update", "dyn_knytning", "varchar2", 1);
                activeconn.NewParameterOld("Update", "kode_1", "varchar2", 30);
                activeconn.NewParameterOld("Update", "kode_2", "varchar2", 30);
            }
            catch (Exception ) { }
        }
        #endregion

        #region SPESIAL_METHODS

        /// <summary>
        /// 10.10.2004
        /// Metode for å lagre/endre en relasjon
        /// </summary>
        /// <param name="ds_object">Datasett</param>
        /// <param name="s_table">Navn på tabellen</param>
        /// <param name="s_objid">Objektid som settes inn der koden mangler</param>
        /// <param name="b_inserted">Settes når nye rader finnes</param>
        /// <returns>Returverdi</returns>
        public string Save_objekt_rel_tekst_insert(ref DataSet ds_object, string s_table, string s_objid, ref bool b_inserted)
        {
            string r;
            r = "OK";
            try
            {
                DataRow row;
                // If ds_object has no table named s_table, dTable is null and reading Rows throws,
                // so the exception message is returned and nothing is written.
                DataTable dTable = ds_object.Tables[s_table];
                for (int index = 0; index < dTable.Rows.Count; index++)//Foreach
                {
                    row = dTable.Rows[index];
                    if (row.RowState == DataRowState.Added)
                    {
                        // b_inserted is only ever set to true, never reset, so the caller has to
                        // initialise it; it reports whether at least one Added row was found.
                        b_inserted = true;
                        // s_objid fills the first missing key, where empty or "0" counts as
                        // missing: kode_1 if missing, otherwise kode_2 if missing. A row with both
                        // keys set keeps them, e.g. kode_1 "0" with kode_2 "55" gets kode_1 =
                        // s_objid.
                        if (row["kode_1"].ToString().Length == 0 || row["kode_1"].ToString() == "0")
                        {
                            row["kode_1"] = s_objid;
                        }
                        else
                        {
                            if (row["kode_2"].ToString().Length == 0 || row["kode_2"].ToString() == "0")
                            {
                                row["kode_2"] = s_objid;
                            }
                        }
                        row.EndEdit();
                    }
                }
                // The insert command is registered and InsertIntoTable is called even when the
                // loop found no Added rows.
                this.SetObjRelTekst_InsertCommand();
                r = activeconn.InsertIntoTable(ref dTable);

                if (r != "OK")
                {
                    throw new cDBException(r);
                }
            }
            catch (cDBException db1)
            {
                r = db1.JTMessage;
            }
            catch (Exception e)
            {
                r = e.Message;
            }
            finally
            {
            }
            return r;
        }

        /// <summary>
        /// 10.10.2004
        /// Metode for å lagre/endre en relasjon
        /// </summary>
        /// <param name="ds_object">Datasett</param>
        /// <returns>Returverdi</returns>
        public string Save_objekt_rel_tekst_update(ref DataSet ds_object, string s_table)
        {
            string r;
            r="OK";
            try
            {
                try
                {
                    System.Data.DataTable linkedTable;

                    linkedTable = ds_object.Tables[s_table];
                    if (linkedTable!=null)
                    {
                        DataRow rad;
                        for (int i=0;i<linkedTable.Rows.Count;i++)
                        {
                            rad=linkedTable.Rows[i];
                            // EndEdit only commits an edit still pending on a modified row; no
                            // values are changed before UpdateTable runs.
                            if (rad.RowState==DataRowState.Modified)
                            {
                                rad.EndEdit();
                            }
                        }

                        this.SetObjRelTekst_UpdateCommand();
                        r = activeconn.UpdateTable(ref linkedTable);
                        if (r != "OK")
                        {
                            throw new cDBException(r);
                        }
                    }
                }
                catch(cDBException db1)
                {
                    r = db1.JTMessage;
                }
                catch(Exception e)
                {
                    r = e.Message;
                }
            }
            finally
            {
            }
            return r;
        }

        //0247 --start
        internal string Save_objekt_rel_tekst_delete(ref DataSet ds, string s_table, ref bool b_deleted)
        {

            string r = "OK";
            try
            {
                DataTable dTable = ds.Tables[s_table];
                if (dTable != null)
                {
                    for (int index = 0; index < dTable.Rows.Count; index++)
                    {
                        DataRow row = dTable.Rows[index];
                        // RowState can still be read on a deleted row, and the loop reads nothing
                        // else, since reading a deleted row's current values throws. b_deleted is
                        // never reset here.
                        if (row.RowState == DataRowState.Deleted)
                        {
                            b_deleted = true;
                        }
                    }
                    this.SetObjRelTekst_DeleteCommand();

                    // DeleteFromTable is called even when no row is in Deleted state.
                    r = activeconn.DeleteFromTable(ref dTable);
                    if (r != "OK")
                    {
                        throw new cDBException(r);
                    }
                    // Only the local reference is cleared; the table itself stays in ds.
                    dTable = null;
                }
            }
            catch (cDBException db1)
            {
                r = db1.JTMessage;
            }
            catch (Exception e)
            {
                r = e.Message;
            }
            finally
            {
            }
            return r;
        }
        //0247 --end

        #endregion

        #region DATASET_METHODS

        /// <summary>
        /// 06.02.2006
        /// Default DataSet med tabellnavn objekt_rel_tekst
        /// </summary>
        /// <param name="ds_object"></param>
        public void ObjRelTekstDataSet(ref DataSet ds_object)
        {
            // Delegates with the fixed name objekt_rel_tekst. InsertNewRow_objekt_rel_tekst uses
            // the overload with other names such as objekt_rel_tekst_d or objekt_rel_tekst_i.
            ObjRelTekstDataSet(ref ds_object, "objekt_rel_tekst");
        }


        /// <summary>
        /// 10.10.2004
        /// Metode som skal opprette datasett
        /// </summary>
        /// <param name="ds_object">Peker til datasett som skal brukes</param>
        /// <param name="s_tabname">Navn på tabellen som skal være med i datasettet</param>
        public void ObjRelTekstDataSet(ref DataSet ds_object, string s_tabname)
        {
            // Any exception, such as a DuplicateNameException when a table of that name already
            // exists, is swallowed, and the dataset is left as it was.
            try
            {
                // Create a DataTable objects 
                DataTable dtTable1 = new DataTable(s_tabname);

                // Create columns
                dtTable1.Columns.Add(new DataColumn("kode_1", typeof(System.String)));
                // Column order matters: InsertNewRow_objekt_rel_tekst adds rows as three-value
                // arrays, which fill kode_1, kode_2 and reltype in that order and leave
                // dyn_knytning null.
                dtTable1.Columns.Add(new DataColumn("kode_2", typeof(System.String)));
                dtTable1.Columns.Add(new DataColumn("reltype", typeof(System.String)));
                dtTable1.Columns.Add(new DataColumn("dyn_knytning", typeof(System.String)));

                // Add DataTable to Dataset
                ds_object.Tables.Add(dtTable1);
            }
            catch (Exception )
            {
            }
        }
        
        
        ///Insert new row
        /// <summary>
        ///0247 08.04.2008
        ///0256 10.04.2008 Change switchcase to string table. Cat=PROBLD-FLOOR added. 
        ///To Insert a new row based on some criteria 
        ///</summary>
        /// <param name="ds"></param>
        /// <param name="s_obj1"></param>
        /// <param name="s_obj2"></param>
        /// <param name="s_cat"></param>
        /// <param name="insertnode"></param>
        /// <param name="s_tablename"></param>
        /// <returns></returns>
        public string InsertNewRow_objekt_rel_tekst(ref System.Data.DataSet ds, string s_obj1, string s_obj2, string s_cat, string s_var, cNodeType insertnode, string s_tablename)
        {
            // Appends one row in which kode_2 is the node code, kode_1 depends on the category,
            // and reltype is built from s_cat and, for most categories, the table name. The
            // returned string is "OK" or an exception message.
            string sret = "OK";
            try
            {
                string sobj2 = "0";
                // When insertnode is given, its NodeCode is used for kode_2 and s_obj2 is ignored.
                if (insertnode != null)
                {
                    sobj2 = insertnode.NodeCode;
                }
                else
                {
                    sobj2 = s_obj2;
                }

                //Create table if not exist
                if (ds.Tables[s_tablename] == null)
                {
                    ObjRelTekstDataSet(ref ds, s_tablename);
                }

                // Insert objekt_rel_tekst
                if (s_cat == "D")
                {
                    object[] arr = new object[3] { s_obj1, sobj2, "DOC" + s_cat };
                    ds.Tables[s_tablename].Rows.Add(arr);
                }
                else if (s_cat == "I")
                {
                    object[] arr = new object[3] { s_obj1, sobj2, "IMG" + s_cat };
                    ds.Tables[s_tablename].Rows.Add(arr);
                }
                //0239 Start
                else if (s_cat == "LEV")
                {
                    object[] arr = new object[3] { s_obj1, sobj2, "LEV" + s_cat };
                    ds.Tables[s_tablename].Rows.Add(arr);
                }
                //0239 End
                //0298 Start
                else if (s_cat == "AVT")
                {
                    object[] arr = new object[3] { s_obj1, sobj2, "AVT" + s_cat };
                    ds.Tables[s_tablename].Rows.Add(arr);
                }
                //0298 End
                else if (s_cat.StartsWith("PARK"))
                {
                    // Any category starting with PARK gets an empty kode_1, and its reltype is
                    // s_cat plus _DOC or _IMAGE depending on the table; for any other table name
                    // the reltype stays the empty string.
                    string s_type = "";
                    if (s_tablename == "objekt_rel_tekst_d")
                    {
                        s_type = s_cat + "_DOC";
                    }
                    else if (s_tablename == "objekt_rel_tekst_i")
                    {
                        s_type = s_cat + "_IMAGE";
                    }
                    object[] arr = new object[3] { "", sobj2, s_type };
                    ds.Tables[s_tablename].Rows.Add(arr);
                }
                //0204 Start
                else if (s_cat == "RESDEL")
                {
                    // RESDEL, TOOL and LAGER keep s_cat itself as the reltype for other table
                    // names, and use an _IMG suffix rather than _IMAGE for objekt_rel_tekst_i.
                    string s_type = s_cat;
                    if (s_tablename == "objekt_rel_tekst_d")
                    {
                        s_type = "RESDEL_DOC";
                    }
                    else if(s_tablename == "objekt_rel_tekst_i")
                    {
                        s_type = "RESDEL_IMG";
                    }
                    object[] arr = new object[3] { s_obj1, sobj2, s_type };
                    ds.Tables[s_tablename].Rows.Add(arr);
                }
                else if (s_cat=="TOOL")
                {
                    string s_type = s_cat;
                    if (s_tablename == "objekt_rel_tekst_d")
                    {
                       s_type = "TOOL_DOC";
                    }
                    else if(s_tablename == "objekt_rel_tekst_i")
                    {
                       s_type = "TOOL_IMG";
                    }
                    object[] arr = new object[3] { s_obj1, sobj2, s_type };
                    ds.Tables[s_tablename].Rows.Add(arr);
                }
                else if (s_cat == "LAGER")
                {
                    string s_type = s_cat;
                    if (s_tablename == "objekt_rel_tekst_d")
                    {
                        s_type = "LAGER_DOC";
                    }
                    else if(s_tablename == "objekt_rel_tekst_i")
                    {
                        s_type = "LAGER_IMG";
                    }
                    object[] arr = new object[3] { s_obj1, sobj2, s_type };
                    ds.Tables[s_tablename].Rows.Add(arr);
                }
                else if (s_cat == "ANMODN" || s_cat == "BESTORDER")
                {
                    // BESTORDER becomes BO and ANMODN becomes ANM before the suffix is added. For
                    // objekt_rel_tekst_a_o both categories give ANM_ORDER, e.g. BESTORDER there
                    // yields ANM_ORDER, not BO.
                    string s_type = s_cat;
                    if (s_cat == "BESTORDER")
                    {
                        s_type = "BO";
                    }else if(s_cat=="ANMODN")
                    {
                        s_type = "ANM";
                    }
                    if (s_tablename == "objekt_rel_tekst_d")
                    {
                        s_type += "_DOC";
                    }
                    else if(s_tablename == "objekt_rel_tekst_i")
                    {
                        s_type += "_IMAGE";
                    }
                    else if (s_tablename == "objekt_rel_tekst_a_o")
                    {
                        s_type = "ANM_ORDER";
                    }
                    object[] arr = new object[3] { s_obj1, sobj2, s_type };
                    ds.Tables[s_tablename].Rows.Add(arr);
                }//0204 end
                else 
                {
                    
                    string s_type = "";
                    string sDoctext = "";
                    // The remaining categories decide the kode_1 text: the PROBLD cases read codes
                    // from the first row of the dataset table named after the category and join
                    // them with "-"; any other category uses s_obj1.
                    switch (s_cat)
                    {
                        //0256 Ref. 0270, Procesledning. This should come from dynamicfield
                    case "PROBLD":
                            // These cases need ds to contain a table named exactly s_cat with at
                            // least one row; otherwise the lookup throws, the message is returned
                            // and no row is added.
                            sDoctext = ds.Tables[s_cat].Rows[0]["probld_code"].ToString();
                            break;
                    case "PROBLDFLOOR":
                            sDoctext = ds.Tables[s_cat].Rows[0]["probld_code"].ToString() + "-" + ds.Tables[s_cat].Rows[0]["probldfloor_code"].ToString();
                            break;
                    case "PROBLDZONE":
                            sDoctext = ds.Tables[s_cat].Rows[0]["probld_code"].ToString() + "-" + ds.Tables[s_cat].Rows[0]["probldzone_code"].ToString();
                            break;
                    case "PROBLDFLAT":
                            sDoctext = ds.Tables[s_cat].Rows[0]["probld_code"].ToString() + "-" + ds.Tables[s_cat].Rows[0]["probldflat_code"].ToString();
                            break;

                    case "PROBLDROM":
                            // Three codes are joined here, e.g. probld_code A, probldfloor_code 2
                            // and probldrom_code 10 give A-2-10.
                            sDoctext = ds.Tables[s_cat].Rows[0]["probld_code"].ToString() + "-" + ds.Tables[s_cat].Rows[0]["probldfloor_code"].ToString() + "-" + ds.Tables[s_cat].Rows[0]["probldrom_code"].ToString();
                            break;
                        //0256 end.

                    default:
                            sDoctext = s_obj1;
                            break;
                    }

                    // reltype is s_cat plus _DOC or _IMAGE, and stays empty for any other table
                    // name.
                    if (s_tablename == "objekt_rel_tekst_d")
                    {
                        s_type = s_cat + "_DOC";
                    }
                    else if (s_tablename == "objekt_rel_tekst_i")
                    {
                        s_type = s_cat + "_IMAGE";
                    }

                    object[] arr = new object[3] { sDoctext, sobj2, s_type };
                    ds.Tables[s_tablename].Rows.Add(arr);
                }
            }
            catch (Exception e)
            {
                sret = e.Message;
            }
            return sret;
        }

        #endregion

        #region SPESIAL_METHODS_STATIC

        /// <summary>
        /// Rebuilds the objekt_rel link between sobjectid and its parent for one event. The link to
        /// soldparent is loaded when soldparent is given and marked deleted for Move and Delete. A
        /// new link under snewparent is added for Copy, Link and Move, and for any event other than
        /// Delete when no link was loaded.
        /// </summary>
        public static string UpdateTekstRelation(cDBConn conn, string sobjectid, string snewparent, string soldparent, string s_event, string s_nodetype)
        {
            string sret = "OK";
            try
            {
                bool bCheck = false;
                bool bDelete = false;
                // Copy and Link only add a link, Move adds and removes, and Delete only removes;
                // any other event starts with neither flag set.
                if (s_event == "Copy" || s_event == "Link")
                {
                    bCheck = true;
                    bDelete = false;
                }
                else if (s_event == "Move")
                {
                    bCheck = true;
                    bDelete = true;
                }
                else if (s_event == "Delete")
                {
                    bCheck = false;
                    bDelete = true;
                }
                DataSet ds = new DataSet();
                DataTable tbl1;
                // tbl1 is taken from index 0 of the new dataset after ObjRelDataSet, and that same
                // table is later passed to both InsertIntoTable and DeleteFromTable.
                cRelTables reltable = new cRelTables(conn);
                reltable.ObjRelDataSet(ref ds);
                tbl1 = ds.Tables[0];
                if (soldparent != null)
                {
                    sret = "OK";
                    long lOldParent;
                    long lObjectId;
                    // Both ids must parse as Int64 before they are placed in the SQL text, so a
                    // non-numeric id aborts with "Invalid object id". E.g. soldparent "12" and
                    // sobjectid "34" give where objectid1 = 12 and objectid2 = 34.
                    if (!Int64.TryParse(soldparent, out lOldParent) || !Int64.TryParse(sobjectid, out lObjectId))
                    {
                        throw new cDBException("Invalid object id");
                    }
                    sret = conn.GetDataSet(ref ds, "objekt_rel", "select objectid1, objectid2, rev, reltype, dyn_knytning from objekt_rel where objectid1 = " + lOldParent.ToString() + " and objectid2 = " + lObjectId.ToString());
                    if (sret != "OK")
                    {
                        throw new cDBException(sret);
                    }
                }
                //Hvis det skal slettes skal nåværende parent slettes
                if (bDelete)
                {
                    // Every loaded row is only marked deleted here; nothing leaves the database
                    // until DeleteFromTable runs further down.
                    if (tbl1 != null)
                    {
                        if (tbl1.Rows.Count > 0)
                        {
                            for (int i = 0; i < tbl1.Rows.Count; i++)
                            {
                                tbl1.Rows[i].Delete();
                            }
                        }
                    }
                }
                // Rows marked deleted still count in Rows.Count, so after a Move this test sees
                // them. When no rows were loaded and the event is not Delete, a link is added
                // whatever the event, e.g. an unknown event with no old link still inserts.
                if (ds.Tables[0].Rows.Count == 0 && s_event != "Delete") //Hvis ikke script tomt skal det settes til insert uavhenging av event
                {
                    bCheck = true;
                }
                //Hvis det skal settes inn sjekkes det om det er et jobb eller dokument det gjelder.
                if (bCheck)
                {
                    // A JOBBSPES node type gets reltype JOBFOLDER; every other node type gets
                    // DOCFOLDER.
                    if (s_nodetype == "JOBBSPES")
                    {
                        DataRow rad = tbl1.NewRow();
                        rad["objectid1"] = snewparent;
                        rad["objectid2"] = sobjectid;
                        rad["reltype"] = "JOBFOLDER";
                        tbl1.Rows.Add(rad);
                    }
                    else
                    {
                        DataRow rad = tbl1.NewRow();
                        rad["objectid1"] = snewparent;
                        rad["objectid2"] = sobjectid;
                        rad["reltype"] = "DOCFOLDER";
                        tbl1.Rows.Add(rad);
                    }
                }
                //Insert ny relasjon
                if (ds.HasChanges(DataRowState.Added))
                {
                    reltable.SetObjRel_InsertCommand();
                    sret = conn.InsertIntoTable(ref tbl1);
                    if (sret != "OK")
                    {
                        throw new cDBException(sret);
                    }
                }
                //Slett relasjon
                if (ds.HasChanges(DataRowState.Deleted))
                {
                    reltable.SetObjRel_DeleteCommand();
                    sret = conn.DeleteFromTable(ref tbl1);
                    if (sret != "OK")
                    {
                        throw new cDBException(sret);
                    }

                }
            }
            catch (cDBException db1)
            {
                // Only cDBException is turned into the returned text; any other exception reaches
                // the caller.
                sret = db1.JTMessage;
            }
            return sret;
        }
        #endregion
        #region rel_rcm_objekt
        #region SQL_SELECT
        // properties
        public string Select_rel_rcm_objekt
        {
            get
            {
                return sel_rel_rcm_objekt;
            }
        }
        #endregion
        #region SQL_DELETE

        public void Set_rel_rcm_objekt_DeleteCommand()
        {
            try
            {
                // The delete matches on analyse_id and objectid, and both parameters are Int32,
                // added through NewParameterOld in placeholder order.
                string DELETE_SQL = "Delete from rel_rcm_objekt " +
                    "where analyse_id = ? " +
                    "and objectid = ?";

                activeconn.NewDeleteCommand(DELETE_SQL);

                activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
                activeconn.NewParameterOld("Delete", "objectid", "int", 0);
            }
            catch (Exception )
            {
            }
        }
        #endregion
        #region SQL_INSERT

        public void Set_rel_rcm_objekt_InsertCommand()
        {
            try
            {
                string INSERT_SQL = "Insert into rel_rcm_objekt (" +
                    "analyse_id, objectid, obj_kategori) values (" +
                    "?, ?, ?)";

                // The three parameters follow the column order of the INSERT; only obj_kategori
                // carries a size, 10.
                activeconn.NewInsertCommand(INSERT_SQL);

                activeconn.NewParameter("Insert", "analyse_id", "int", 0);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "obj_kategori", "varchar2",10);

               
            }
            catch (Exception )
            {
            }
        }
        #endregion


        #region SQL_UPDATE

        public void Set_rel_rcm_objekt_UpdateCommand()
        {
            try
            {
                // The SET placeholders take analyse_id and objectid through NewParameterNew and
                // obj_kategori through NewParameter; the WHERE placeholders then take analyse_id
                // and objectid through NewParameterOld. The five calls follow the five ? marks in
                // order.
                string UPDATE_SQL = "Update rel_rcm_objekt set" +
                    " analyse_id = ?, objectid = ?, obj_kategori = ?" +
                    " where analyse_id = ?" +
                    " and objectid = ?";

                activeconn.NewUpdateCommand(UPDATE_SQL);

                activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameter("Update", "obj_kategori", "varchar2", 10);
                activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
                activeconn.NewParameterOld("Update", "objectid", "int", 0);

               
            }
            catch (Exception )
            {
            }
        }
        #endregion


        #region DATASET_METHODS

        /// <summary>
        /// 29.11.2005
        /// Metode som skal opprette datasett
        /// </summary>
        /// <param name="ds_object">Peker til datasett som skal brukes</param>
        /// <param name="s_tablename">Navn på tabellen som skal være med i datasettet</param>
        public void rel_rcm_objekt_DataSet(ref DataSet ds_object, string s_tablename)
        {
            // Create a DataTable objects 
            System.Data.DataTable dtTable1 = new System.Data.DataTable(s_tablename);

            // Create columns
            dtTable1.Columns.Add(new DataColumn("analyse_id", typeof(System.Int32)));
            // analyse_id and objectid are Int32, while the methods below assign strings to them,
            // which ADO.NET converts when the text is numeric and throws on otherwise.
            dtTable1.Columns.Add(new DataColumn("objectid", typeof(System.Int32)));
            dtTable1.Columns.Add(new DataColumn("obj_kategori", typeof(System.String)));

            // Add DataTable to Dataset
            ds_object.Tables.Add(dtTable1);
        }
        /// <summary>
        /// 29.11.2005
        /// Metode for å opprette en ny rad
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="s_analyse"></param>
        /// <returns></returns>
        public string InsertNewRow_rel_rcm_objekt(ref DataSet ds, string s_analyse)
        {
            string s_ret = "OK";
            try
            {
                // The fixed name rel_rcm_objekt is always used, and the table is created here on
                // first use.
                if (ds.Tables["rel_rcm_objekt"] == null)
                {
                    this.rel_rcm_objekt_DataSet(ref ds, "rel_rcm_objekt");
                }

                DataRow drow = ds.Tables["rel_rcm_objekt"].NewRow();

                // A non-numeric s_analyse fails conversion to Int32, so the message is returned
                // and no row is added.
                drow["analyse_id"] = s_analyse;
                ds.Tables["rel_rcm_objekt"].Rows.Add(drow);
            }
            catch (cDBException db1)
            {
                s_ret = db1.JTMessage;
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }
            return s_ret;
        }
        #endregion
        #region SPESIAL_METHODS

        /// <summary>
        ///0354  28.11.2005
        /// Metode for å lagre/endre en rad
        /// </summary>
        /// <param name="ds_object">Datasett</param>
        /// <param name="s_analyse">analyse_id</param> 
        /// <param name="s_obj">elementid</param>
        /// <returns>Returverdi</returns>
        public string Save_rel_rcm_objekt_insert(ref DataSet ds_object, string s_analyse, string s_obj)
        {
            string r;
            r = "OK";
            try
            {
                try
                {
                    DataTable dTable = null;
                    // rel_rcm_objekt is preferred, and rel_rcm_objekt_eq is used only when it is
                    // absent. With neither table present nothing is written and "OK" is returned.
                    if (ds_object.Tables.Contains("rel_rcm_objekt"))
                    {
                        dTable = ds_object.Tables["rel_rcm_objekt"];
                    }
                    else
                    {
                        dTable = ds_object.Tables["rel_rcm_objekt_eq"];
                    }
                    if (dTable != null)
                    {
                        DataRow row;
                        for (int index = 0; index < dTable.Rows.Count; index++)
                        {
                            row = dTable.Rows[index];
                            if (row.RowState == DataRowState.Added)
                            {
                                // Empty keys of added rows are filled from s_analyse and s_obj. A
                                // null argument leaves its key empty, and keys already set are
                                // kept.
                                if (row["analyse_id"].ToString().Length == 0 && s_analyse != null)
                                {
                                    row["analyse_id"] = s_analyse;
                                }
                                if(row["objectid"].ToString().Length == 0 && s_obj != null)
                                {
                                    row["objectid"] = s_obj;
                                }
                                row.EndEdit();
                            }
                        }
                        // The insert command is registered right before InsertIntoTable, which
                        // receives the whole table, including rows that were not Added.
                        this.Set_rel_rcm_objekt_InsertCommand();
                        r = activeconn.InsertIntoTable(ref dTable);

                        if (r != "OK")
                        {
                            throw new cDBException(r);
                        }
                    }
                }
                catch (cDBException db1)
                {
                    r = db1.JTMessage;
                }
                catch (Exception e)
                {
                    r = e.Message;
                }
            }
            finally
            {
            }
            return r;
        }

        /// <summary>
        ///0354 28.11.2005
        /// Metode for å lagre/endre en rel_rcm_objekt
        /// </summary>
        /// <param name="ds_object">Datasett</param>
        /// <returns>Returverdi</returns>
        public string Save_rel_rcm_objekt_update(ref DataSet ds_object)
        {
            string r;
            r = "OK";
            try
            {
                try
                {
                    System.Data.DataTable linkedTable;

                    // Unlike the insert method, the update only looks at rel_rcm_objekt, so rows
                    // held in rel_rcm_objekt_eq are not updated here.
                    linkedTable = ds_object.Tables["rel_rcm_objekt"];
                    if (linkedTable != null)
                    {
                        DataRow rad;
                        for (int i = 0; i < linkedTable.Rows.Count; i++)
                        {
                            rad = linkedTable.Rows[i];
                            if (rad.RowState == DataRowState.Modified)
                            {
                                // EndEdit only commits a pending edit; no values change before
                                // UpdateTable runs.
                                rad.EndEdit();
                            }
                        }
                        this.Set_rel_rcm_objekt_UpdateCommand();
                        r = activeconn.UpdateTable(ref linkedTable);
                        if (r != "OK")
                        {
                            throw new cDBException(r);
                        }
                    }
                }
                catch (cDBException db1)
                {
                    r = db1.JTMessage;
                }
                catch (Exception e)
                {
                    r = e.Message;
                }
            }
            finally
            {
            }
            return r;
        }

        #endregion
        #endregion rel_rcm_objekt
	}
}
