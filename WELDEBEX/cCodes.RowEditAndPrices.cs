namespace WELDEBEX
{
  using System;
  using System.Data;
  using JTDBConn;
  using JTUserMessage;

  public partial class cCodes : cObject
  {
    /// <summary>
    /// Method <c>EndRowEdit<c/> is the place to put in default values when a new
    /// row is about to be accepted.
    /// </summary>
    /// <param name="dt">The data table that holds new rows</param>
    /// <param name="dr_state">Row state to look for</param>
    private void EndRowEdit(ref DataTable dt, DataRowState dr_state)
    {
      DataRow dr;

      for (int i=0; i<dt.Rows.Count; i++)
      {
        dr = dt.Rows[i];
        
        if (dr.RowState == dr_state)
        {
          if (dr_state == DataRowState.Added)
          {
            int i_objectid;
            string s_ret;

            // Category decides which defaults a new row gets; categories not listed here get none.
            if (s_category == "KODE_PERS")
            {
			  dr["firma_k"] = "INTERN";
			  i_objectid = 0;
			  // A new person gets its objectid from the connection's sequence; a failure aborts
			  // the loop with rows after this one not yet ended.
			  s_ret = activeconn.NextObjectId(ref i_objectid);
			  if (s_ret != "OK") {
				throw new cDBException(s_ret);
			  }
              dr["objectid"] = i_objectid;
            }
            else if (s_category == "KODE_ANSV")
            {
              // i_ind is read from the database only once while it is -1, then counted up in
              // memory, so several new rows get 1 higher each. Example: max 7 gives 8, 9, 10.
              if (i_ind == -1) {
                i_ind = 0;
                
                s_ret = this.activeconn.GetInteger("select nvl(max(indeks), 0) from t23jobb_kategori", ref i_ind);
                
                if (s_ret != "OK") {
                  throw new cDBException(s_ret);
                }
              }
              
              i_ind++;
              dr["indeks"] = i_ind;
            }
            else if (s_category == "KODE_UTYPM")
            {
              dr["kategori"] = "C";
            }
            else if (s_category == "KODE_UTYPF")
            {
              dr["kategori"] = "U";
            }
            else if (s_category == "KODE_UTYPH")
            {
              dr["kategori"] = "R";
            }
            else if (s_category == "KODE_UTYPK")
            {
              dr["kategori"] = "K";
            }
            else if (s_category == "KODE_UTYPP")
            {
              dr["kategori"] = "UTEOBJ";
            }
            else if (s_category == "KODE_LEV")
            {
              i_objectid = 0;
              
              s_ret = this.activeconn.NextObjectId(ref i_objectid);
              
              if (s_ret != "OK") {
                throw new cDBException(s_ret);
              }
              
              dr["objectid"] = i_objectid;
            }
          }

          // EndEdit runs for every row in the requested state, also those that got no defaults.
          dr.EndEdit();   
        }
      }
    }

    /// <summary>
    /// Method <c>CreateNewRow<c/> creates a new row in a data table or a
    /// data set member table.
    /// </summary>
    /// <param name="ds_obj">The data set that holds the object</param>
    /// <param name="s_obj">The name of the object</param>
    /// <param name="s_table">The name of the table</param>
    /// <param name="s_cat">Object type</param>
    /// <param name="s_var">String describing the variant</param>
    /// <param name="s_list_type">List type</param>
    /// <param name="s_event">Name of the event</param>
    /// <param name="currentMaster">Current Master in master-detail relation relevant for some tables</param>
    /// <returns>Result string</returns>
    public string CreateNewRow(ref DataSet ds_obj, string s_obj, string s_table, string s_cat, string s_var, string s_list_type, string s_event, DataRowView currentMaster)
    {
      string s_ret = "OK";
      
      try {
        string s_category = s_cat;
        
        // Check if element. Everything except the D variant is treated the same way
        if (s_category.StartsWith("KODE_UTYP") && s_category != "KODE_UTYPD") {
          s_category = "KODE_UTYPM";
        }
        
        switch (s_category)
        {
          case "KODE_ANSV":
            s_ret = this.InsertNewRow_t23jobb_kategori(ref ds_obj);
          break;
          
          case "KODE_SJAKONF":
            s_ret = this.InsertNewRow_t239sja_konf(ref ds_obj);
          break;
          
          case "KODE_ARSAK":
            s_ret = this.InsertNewRow_t124arsak(ref ds_obj);
          break;

          case "KODE_OMS":
            s_ret = this.InsertNewRow_t123omstendighet(ref ds_obj);
          break;
          
          case "KODE_JOBSP":
            s_ret = this.InsertNewRow_t220jobbspes_kode(ref ds_obj);
          break;
          
          case "KODE_KLASS":
            s_ret = this.InsertNewRow_t127klassifisering(ref ds_obj);
          break;

          case "KODE_LEV":
            s_ret = this.InsertNewRow_t33leverandor(ref ds_obj);
          break;
          
          case "KODE_PERSK":
            s_ret = this.InsertNewRow_t41personell_kategori(ref ds_obj);
          break;
          
          case "KODE_PERS":
            s_ret = this.InsertNewRow_t146person(ref ds_obj);
          break;

          case "KODE_TEMA":
            s_ret = this.InsertNewRow_t148tema(ref ds_obj);
          break;

          case "KODE_OART":
            s_ret = this.InsertNewRow_t151artskode(ref ds_obj);
          break;

          case "KODE_KONTO":
            s_ret = this.InsertNewRow_t154aktivitetskode(ref ds_obj);
          break;

          case "KODE_OAVG":
            s_ret = this.InsertNewRow_t152avgiftskode(ref ds_obj);
          break;

          case "KODE_OOBJ":
            s_ret = this.InsertNewRow_t153objektkode(ref ds_obj);
          break;

          case "KODE_KOSTN":
            s_ret = this.InsertNewRow_t153objektkode(ref ds_obj);
          break;

          case "KODE_OAKT":
            s_ret = this.InsertNewRow_t154aktivitetskode(ref ds_obj);
          break;
		  
          case "KODE_UTYPM":
            // Handled previously with replacement for "KODE_UTYP..."
            s_ret = this.InsertNewRow_t77utstyr_type(ref ds_obj);
          break;
          
          case "KODE_AVSKR":
            s_ret = this.InsertNewRow_t248avskrivning(ref ds_obj);
          break;
          
          case "KODE_RELKODE":
            s_ret = this.InsertNewRow_t74relasjonskode(ref ds_obj);
          break;
          
          case "KODE_KVITT":
            s_ret = this.InsertNewRow_t263kvittpunkter(ref ds_obj);
          break;
          
          case "KODE_KVSKJ":
            s_ret = this.InsertNewRow_t265kvittskjemaer(ref ds_obj);
          break;
          
          case "KODE_DOKTYP":
            s_ret = this.InsertNewRow_t113dok_type(ref ds_obj);
          break;
          
          case "KODE_NEDEKOST":
            s_ret = this.InsertNewRow_t172nedetidkost(ref ds_obj);
          break;
          
          case "KODE_LAGRING":
            s_ret = this.InsertNewRow_t32lagrings_kode(ref ds_obj);
          break;
          
          case "KODE_VEDLHOLDSKODE":
            s_ret = this.InsertNewRow_t63vedl_holds_kode(ref ds_obj);
          break;
          
          case "KODE_INSTANS":
            s_ret = this.InsertNewRow_t18instans(ref ds_obj);
          break;
          
          case "KODE_UTYPD":
            // A new cRelTables on the active connection is made each time this category is used,
            // replacing any earlier one.
            this.oRelTables = new cRelTables(this.activeconn);
            s_ret = this.oRelTables.InsertNewRow_t136tekn_type(ref ds_obj, currentMaster);
          break;
          
          case "KODE_ARBOR":
            s_ret = this.InsertNewRow_t228arbeidsordre(ref ds_obj);
          break;

          case "KODE_KOBL":
            s_ret = this.InsertNewRow_kobl_arbordr_omr(ref ds_obj);
          break;

          case "KODE_FIRMA":
            s_ret = this.InsertNewRow_t149firma(ref ds_obj);
          break;
          
          // These categories create no row here and return "OK".
          case "KODE_KPI":
          break;

          case "KODE_DL":
          break;

          case "KODE_FS":
          break;

          case "KODE_BESL":
          break;

          case "KODE_RISK":
          break;

          case "KODE_RKON":
          break;

          case "KODE_RSAN":
          break;

          case "KODE_RKAR":
          break;

          case "KODE_RKAT":
          break;
          
          default:
            // Any other category starting with "KODE_" maps to a generic code table named by the
            // rest in lower case, e.g. "KODE_ABC" to "abc". A name shorter than 5 characters
            // throws in Substring and the message is returned.
            if (s_category.Substring(0, 5).ToUpper() == "KODE_") {
                s_ret = this.InsertNewRow_codetable(ref ds_obj, s_category.Substring(5).ToLower());
            }
          break;
        }
      }
      catch (cDBException ex) {
        s_ret = ex.JTMessage;
      }
      catch (Exception ex) {
        s_ret = ex.Message;
      }
      
      return s_ret;
    }

    /// <summary>
    /// Method <c>EscapeSqlText</c> doubles single quotes so a value can be placed
    /// inside a quoted SQL text literal.
    /// </summary>
    /// <param name="s_value">Value to escape</param>
    /// <returns>Escaped value</returns>
    private static string EscapeSqlText(string s_value) {
      // Null stays null, and the quoting keeps a quote in a key from ending the SQL literal early.
      return s_value == null ? null : s_value.Replace("'", "''");
    }

    /// <summary>
    /// Method <c>GetPriceHistory</c> retrieves data "history" from person price history
    /// </summary>
    /// <param name="activeconn">DB connection</param>
    /// <param name="s_person_k">Person key</param>
    /// <param name="s_firma_k">Organization (firm) key</param>
    /// <returns>Data set with the price history</returns>
    public static DataSet GetPriceHistory(cDBConn activeconn, string s_person_k, string s_firma_k) {
      string s_ret = "OK";
      DataSet ds = new DataSet();
      
      try {
        // Rows come newest first because seq rises with each registered price.
        s_ret = activeconn.GetDataSet(ref ds, "t218pers_pris_hist", "select pris, fra_dato, til_dato from t218pers_pris_hist where person_k = '" + EscapeSqlText(s_person_k) + "' and firma_k = '" + EscapeSqlText(s_firma_k) + "' order by seq desc");
        if (s_ret != "OK") {
          throw new cDBException(s_ret);
        }
        
        DateTime dt; 
        
        // Time parts are dropped so dates show as days. fra_dato is cast without a null check, so
        // a DBNull there throws and the rest is lost silently, leaving any rows not yet trimmed.
        foreach (DataRow dr in ds.Tables[0].Rows) {
          dt = (DateTime)dr["fra_dato"];
          dr["fra_dato"] = dt.Date;
          
          // An open period has DBNull in til_dato, whose ToString is empty, so it is left as is.
          if (dr["til_dato"] != null && dr["til_dato"].ToString() != string.Empty) {
            dt = (DateTime)dr["til_dato"];
            dr["til_dato"] = dt.Date;
          }
        }
      }
      catch (cDBException ex) {
        // Errors are shown to the user here and an empty or partly filled data set is still
        // returned.
        cUserMessage.ShowMessage(ex.JTMessage);
      }
      catch (Exception) {}
      
      return ds;
    }

    /// <summary>
    /// Method <c>RegisterNewPrice</c> saves a new price in the person price history
    /// </summary>
    /// <param name="activeconn">DB connection</param>
    /// <param name="s_pers_k">Person key</param>
    /// <param name="s_firm_k">Organization (firm) key</param>
    /// <param name="i_newprice">Integer amount</param>
    /// <returns>Result string</returns>
    public static string RegisterNewPrice(cDBConn activeconn, string s_pers_k, string s_firm_k, int i_newprice) {
      string s_ret = "OK";
      
      try {
        try {
          DateTime dt = DateTime.Now.Date;
          
          // Closing the old row and inserting the new one share one transaction; any failure rolls
          // both back and returns the message instead of throwing.
          activeconn.BeginTransaction();
          
          // Update the last "open" row with a "til_dato"
          int iInserts = 0;
          // Every open row (til_dato null) for the pair is closed with today's date before the new
          // row is added, so at most one row stays open after a successful run. The old row ends
          // and the new one starts on the same date.
          activeconn.NewUpdateCommand("update t218pers_pris_hist set til_dato = to_date('" + dt.ToString("dd.MM.yyyy") + "', 'dd.mm.yyyy') where person_k = '" + EscapeSqlText(s_pers_k) + "' and firma_k = '" + EscapeSqlText(s_firm_k) + "' and til_dato is null");
          
          s_ret = activeconn.ExecuteUpdateSQL(ref iInserts);
          if (s_ret != "OK") {
            throw new cDBException(s_ret);
          }
          
          // Use the current number of rows as the next "seq"
          int iNextPersPrisHist = 0;
          // The next seq is the current row count for this person and firm, so seq starts at 0 and
          // rises by one. Rows removed earlier would make this count repeat an existing seq.
          s_ret = activeconn.GetInteger("select count(*) from t218pers_pris_hist where person_k = '" + EscapeSqlText(s_pers_k) + "' and firma_k = '" + EscapeSqlText(s_firm_k) + "'", ref iNextPersPrisHist);
          if (s_ret != "OK") {
            throw new cDBException(s_ret);
          }
          // The price is written as a whole number straight into the SQL text; the dates use the
          // same dd.MM.yyyy pattern on both sides of to_date.
          activeconn.NewInsertCommand("insert into t218pers_pris_hist (person_k, firma_k, seq, pris, fra_dato) values ('" + EscapeSqlText(s_pers_k) + "', '" + EscapeSqlText(s_firm_k) + "', " + iNextPersPrisHist + ", " + i_newprice + ", to_date('" + dt.ToString("dd.MM.yyyy") + "', 'dd.mm.yyyy'))");
            
          iInserts = 0;
          s_ret = activeconn.ExecuteInsertSQL(ref iInserts);
          if (s_ret != "OK") {
            throw new cDBException(s_ret);
          }
              
          activeconn.Commit();
        }
        catch (cDBException ex) {
          s_ret = ex.JTMessage;
          activeconn.Rollback();
        }
        catch (Exception ex) {
          s_ret = ex.Message;
          activeconn.Rollback();
        }
      }
      finally {}
      
      return s_ret;
    }

    /// <summary>
    /// Method <c>LockRowt245budsjettrevisjon</c> locks a row in table t245budsjettrevisjon directly in DB
    /// and updates the dataset
    /// </summary>
    /// <param name="ds">Data set</param>
    /// <param name="s_aar">Text for year</param>
    /// <param name="s_periode">Text for period</param>
    /// <param name="s_rev">Text for revision</param>
    /// <returns>Result string</returns>
    public string LockRowt245budsjettrevisjon(ref DataSet ds, string s_aar, string s_periode, string s_rev) {
      string s_retval = "OK";
      
      try {
        activeconn.BeginTransaction();
        
        //Direct update in DB
        int iInserts = -1;
        // The database update is done first; the data set is changed only if that succeeded.
        string sql = "update t245budsjettrevisjon set laast = 'J' where aar = '" + EscapeSqlText(s_aar) + "' and periode = '" + EscapeSqlText(s_periode) + "' and rev = '" + EscapeSqlText(s_rev) + "'";
        activeconn.NewUpdateCommand(sql);
        
        s_retval = activeconn.ExecuteUpdateSQL(ref iInserts);
        if (s_retval != "OK") {
          throw new cDBException(s_retval);
        }
        
        //Update in DataSet
        for (int i=0; i<ds.Tables["t245budsjettrevisjon"].Rows.Count; i++) {
          DataRow dr = ds.Tables["t245budsjettrevisjon"].Rows[i];
          
          // Matching compares the text of each column with the given strings, so a year or period
          // stored as a number must have the same text form.
          if (dr["aar"].ToString() == s_aar && dr["periode"].ToString() == s_periode && dr["rev"].ToString() == s_rev) {
            bool b_unchanged = dr.RowState == DataRowState.Unchanged;
            dr["laast"] = "J";
            // AcceptChanges marks a locked row with no other pending change as unchanged, so a
            // later save does not send the same change again.
            if (b_unchanged) {
              dr.AcceptChanges();
            }
          }
        }
        
        // Commit comes after the data set change, so an exception there rolls back the DB update,
        // though rows already marked locked in memory stay so.
        activeconn.Commit();
      }
      catch (cDBException ex) {
        activeconn.Rollback();
        
        s_retval = ex.JTMessage;
      }
      catch (Exception ex) {
        activeconn.Rollback();

        s_retval = ex.Message;
      }
      
      return s_retval;
    }
    
    /// <summary>
    /// Method <c>UpdateAvgiftArtRelation</c> shall update the "Art/Avgift" relation.
    /// </summary>
    /// <param name="s_event">Name of the event</param>
    /// <param name="ds">Data set</param>
    public void UpdateAvgiftArtRelation(string s_event, DataSet ds) {
      string s_ret = "OK";
      
      try {
        DataTable dtart = ds.Tables["t151artskode"];
        
        if (dtart != null && dtart.Rows.Count > 0) {
          DataRow[] drs;
          int i;
          string s_avg;
          string s_artavg;
          string s_faktavg;
          bool bcheck;
          int i_id;
          bool bfound;
          
          foreach (DataRow dr in dtart.Rows) {
            if (dr.RowState == DataRowState.Deleted) {
              // Delete all records in art_avg with the art
              drs = ds_object.Tables["t186art_avg"].Select("art='" + dr["kode", DataRowVersion.Original].ToString() + "'");
              
              if (drs.Length > 0) {
                // Rows are deleted from the end of the array backwards; drs is a copy, so the
                // order only matters for consistency with the loops below.
                for (i=drs.Length-1; i>-1; i--) {
                  drs[i].Delete();
                }
              }
            }
            else if (dr.RowState == DataRowState.Modified) {
              s_avg = dr["arts_rel"].ToString();
              
              // Delete records in t186art_avg where non-existing
              // Delete records in t186art_avg where another avg-code but the same too
              drs = ds_object.Tables["t186art_avg"].Select("art='" + dr["kode"].ToString() + "'");
              if (drs.Length > 0) {
                for (i=drs.Length-1; i>-1; i--) {
                  s_artavg = drs[i]["avgift"].ToString();
                  
                  // A link is kept when its fee code is the first entry of arts_rel or appears
                  // after ", ". The first test is a plain prefix match, so "AB, X" also keeps a
                  // link to "A".
                  if ((s_avg.Length >= s_artavg.Length && s_avg.Substring(0, s_artavg.Length) == s_artavg)
                    || s_avg.Contains(", " + s_artavg)) {
                  }
                  else {
                    drs[i].Delete();
                  }
                }
              }
              
              // Check for records in fakt_avg not in t151, but also not "Deleted"
              s_faktavg = s_avg;
              bcheck = true;
              // The list is split on ", " one code at a time; a trailing part without a separator
              // is taken whole and ends the loop. An empty remaining part also ends it, so "A, "
              // yields only "A".
              while (bcheck) {
                i_id = s_avg.IndexOf(", ");
                if (i_id > -1) {
                  s_faktavg = s_avg.Substring(0, i_id);
                  if (s_avg.Length > i_id + 2) {
                    s_avg = s_avg.Substring(i_id + 2);
                  }
                  else {
                    s_avg = string.Empty;
                  }
                }
                else {
                  s_faktavg = s_avg;
                  bcheck = false;
                }

                if (s_faktavg.Length > 0) {
                  bfound = false;
                  // drs was taken before rows were deleted above, so rows deleted there are
                  // skipped here and their code is added again as a new row.
                  for (i=drs.Length-1; i>-1; i--) {
                    // Ignore "Deleted"
                    if (drs[i].RowState != DataRowState.Deleted) {
                      s_artavg = drs[i]["avgift"].ToString();
                      if (s_artavg == s_faktavg) {
                        bfound = true;
                      }
                    }
                  }
                  
                  if (!bfound) {
                    // New links go into ds_object, not the ds argument; only the article rows are
                    // read from ds.
                    DataRow dr2 = ds_object.Tables["t186art_avg"].NewRow();
                    dr2["art"] = dr["kode"];
                    dr2["avgift"] = s_faktavg;
                    ds_object.Tables["t186art_avg"].Rows.Add(dr2);
                  }
                }
                else {
                  bcheck = false;
                }
              }
            }
            else if (dr.RowState == DataRowState.Added) {
            }
          }
        }
      }
      catch (cDBException) {
        // Fail silently
      }
      catch (Exception) {
      }
    }
  }
}
