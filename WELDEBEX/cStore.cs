/*
 * Manages one t90lager row and the tables tied to it: t45reserve_del_pa_lager stock rows,
 * t10bestillings_linje lines, manual t135ressurser rows, resdelbruk usage, document and image
 * links, and t51spesial_verktoy rows. An instance works in a fixed order: the constructor calls
 * CreateDataSet to build the empty tables and relations, GetData fills them for one reslager_k,
 * callers edit rows, and Save writes updates, then inserts, then deletes. Static helpers work out
 * the amount available (nuant minus reserved t135ressurser amounts) and check requested amounts
 * against it. UpdateAmountOnStore books a resource row's amount change on stock, walking
 * t10bestillings_linje lines in FIFO order. Most methods return "OK" or an error text instead of
 * throwing.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using JTLib;
using JTUserMessage;
using JTDBConn;

namespace WELDEBEX
{
/// <summary>
/// The class keeps its rows in ds_object, reaches the database through activeconn and oRelTables,
/// and uses i_datasetindex, none of which it declares. The static members need no instance and work
/// only on the cDBConn passed to them.
/// </summary>
public class cStore : cObject
{
  /// <summary>
  /// The reslager_k of the loaded t90lager row. GetData sets it, and AddReceivement uses it both
  /// for the new receipt and for reloading the lines.
  /// </summary>
  private string s_thisreslager;
  /// <summary>
  /// The outcome of the last GetData call, either "OK" or the first error text. DeleteStore reads
  /// it so that it stops before deleting a location that did not load fully.
  /// </summary>
  private string s_loaderror = "OK";


    //***************************************************************************************************************
    /// <summary>
    /// Update amount of a detail on a store (performs no update, always returns OK)
    /// </summary>
    /// <param name="conn"></param>
    /// <param name="s_resdel"></param>
    /// <param name="s_reslager"></param>
    /// <param name="i_amount"></param>
    /// <param name="s_bestref_k"></param>
    /// <param name="s_bestindeks"></param>
    /// <param name="d_totalprice"></param> 
    /// <returns></returns>
    //***************************************************************************************************************
    public static string UpdateStoreAmount(cDBConn conn, string s_resdel, string s_reslager, int i_amount, ref string s_bestref_k, ref string s_bestindeks, ref double d_totalprice)
		{
      string s_mess = "OK";

      try
      {
      }
      catch (cDBException exp)
      {
        s_mess = exp.JTMessage;
      }
      catch (Exception exp)
      {
        s_mess = exp.Message;
      }

      return s_mess;
		}
   
   
    //***************************************************************************************************************
    /// <summary>
    /// Update amount on store (basis for this is the datarow not the table)
    /// </summary>
    /// <param name="conn"></param>
    /// <param name="ds_res"></param>
    /// <param name="s_tablename"></param>
    /// <param name="i_dsind"></param>
    /// <param name="al_newrows"></param>
    /// <returns></returns>
    //***************************************************************************************************************
    
    public static string UpdateAmountOnStore(cDBConn conn, ref DataSet ds_res, string s_tablename, int i_dsind, ref ArrayList al_newrows)
    {
      // Books the change in one resource row's amount on its t45reserve_del_pa_lager row. It
      // checks availability, finds the single stock row, reduces nuant by the difference and moves
      // the FIFO pointer across t10bestillings_linje lines. For a row that is not deleted, it also
      // reprices the row and puts one extra row per further line into al_newrows. The order of
      // writes is t10bestillings_linje marks first and the stock row last. Every exception becomes
      // the returned message.
      string s_mess = "OK";

      try
      {
        // The row may be in the Deleted state. Reading the current version of a deleted row
        // throws, so the deleted branch below reads only DataRowVersion.Original.
        DataRow datarow = ds_res.Tables[s_tablename].Rows[i_dsind];
        
        // pris is the unit price of the current FIFO line and d_fiforest is its remaining amount.
        // Both change as the pointer moves.
        double pris = 0, d_pris_ny = 0, d_fiforest = 0;
        double d_ny_verdi=0, d_gmlverdi=0, d_tmp=0;
        string s_valuta="";
        
        // A deleted row counts as a new amount of 0, so its whole original amount is returned to
        // stock.
        bool  b_delete=false;
        
        if (datarow.RowState == DataRowState.Deleted)
          b_delete = true;

		    // An empty antall leaves d_ny_verdi at 0.
		    if (!b_delete)
		    {
			    if(datarow["antall"].ToString().Length>0)
				    d_ny_verdi=Convert.ToDouble(datarow["antall"]);
		    }
		    else
			    d_ny_verdi=0;
			    
    		
		    // Only an amount that was already booked out counts as old. If the original status is
		    // not "U", d_gmlverdi is zeroed, so the whole new amount is booked.
		    if (datarow.RowState == DataRowState.Modified || b_delete)
		    {
			    // Only modified or deleted rows have an Original version to read here. Added and
			    // unchanged rows keep d_gmlverdi at 0, so their whole amount is booked.
			    if(datarow["antall", DataRowVersion.Original].ToString().Length>0)
				    d_gmlverdi=Convert.ToDouble(datarow["antall", DataRowVersion.Original]);
		
			    if (datarow["status", DataRowVersion.Original].ToString() != "U")
				    d_gmlverdi=0;	// har tidligere endret antall
		    }

        // The name must be at least 13 characters before Substring(0, 13) is taken, otherwise
        // Substring throws. Any table whose name starts with "t135ressurser" qualifies, including
        // suffixed copies such as "t135ressurser_used_store".
        if (datarow.Table.TableName.Length > 12 && datarow.Table.TableName.ToLower().Substring(0, 13) == "t135ressurser")
        {

          // These five values decide whether the row is booked, on which part and on which lager.
          string s_lager = "";
          string s_resdel ="";
          string s_status="";
          string s_reservert="";
          string s_dato="";

          // A deleted row only has its Original values readable, so all five fields are taken from
          // that version.
          if (b_delete)
          {
            s_lager = datarow["lager", DataRowVersion.Original].ToString();
            s_resdel = datarow["kode", DataRowVersion.Original].ToString();
            s_status= datarow["status", DataRowVersion.Original].ToString();
            s_reservert = datarow["reservert", DataRowVersion.Original].ToString();
            s_dato= datarow["dato", DataRowVersion.Original].ToString();
          }
          else
          {
            s_lager = datarow["lager"].ToString();
            s_resdel = datarow["kode"].ToString();
            s_status = datarow["status"].ToString();
            s_reservert = datarow["reservert"].ToString();
            s_dato = datarow["dato"].ToString();
          }

          // A row with no lager is not tied to any stock row and returns "OK" without booking.
          if (s_lager != null && s_lager.Length > 0)
          {
            // The same three triggers (status U, a dato, or reservert J) are used in
            // CheckAmountOnStore, so both methods agree on which rows touch stock.
            if (s_status == "U" || s_dato.Length > 0 || s_reservert == "J")
            {
              // From here d_ny_verdi is the difference to book, not the row amount. Example:
              // originally 5 used, now 8, so 3 more are taken; a deleted row gives 0 - 5 = -5,
              // which returns 5 to stock.
              if (d_gmlverdi != 0)
                d_ny_verdi = d_ny_verdi - d_gmlverdi;
              // The reserved sum inside AmountAvailable can include this row itself when it is
              // reserved with a status other than U or D. Query errors there show a message and
              // count as 0.
              double d_tilgjange = cStore.AmountAvailable(conn, s_resdel, s_lager);
			
			        // When cStartData.NISOko is set, the availability check is skipped and stock
			        // may go below zero.
			        if(d_ny_verdi > d_tilgjange && !cStartData.NISOko)
              {
			          // This path returns without throwing, so nothing is written to either row.
			          s_mess=cJTApplicationText.GetUserMessage("NOTARTONSTORE"); // finnes ikke nok på lageret
              }
			        else
			        {
                string new_bestref_k = "";
                string new_indeks = "";

                string s_resdel_k = s_resdel;
                string s_reslager_k = s_lager;
      
                // dscheck holds the stock rows for this part and lager. It is the DataSet saved at
                // the end of the method.
                DataSet dscheck = new DataSet();
	    
                s_mess = conn.GetDataSet(ref dscheck, "t45reserve_del_pa_lager", cRelTables.Select_t45reserve_pa_lager_del + " where resdel_k = '" + SqlText(s_resdel_k) + "' and reslager_k ='" + SqlText(s_reslager_k) + "'");
	    
                if(s_mess!="OK")
                  throw new cDBException(s_mess);		
	            
                // Stock is only updated when exactly one stock row exists for the part and
                // location. With none or several, nothing is booked and the message stays "OK".
                if(dscheck.Tables["t45reserve_del_pa_lager"].Rows.Count==1)
		            {
			            // drow is the stock row. Its nuant, utdato, utant and fifo_* columns are
			            // changed before the single save below.
			            DataRow drow=dscheck.Tables["t45reserve_del_pa_lager"].Rows[0];
				
			            // ta vekk 
                  d_tmp=0;
		              try
		              {
			              // An empty or non-numeric nuant is treated as zero stock.
			              d_tmp=Convert.ToDouble(drow["nuant"]);
		              }
		              catch
		              {
			              d_tmp=0;
		              }


                  // Unlike the AmountAvailable check above, this test compares against nuant
                  // alone, without subtracting reservations. The throw lands in the outer catch,
                  // so the method returns the message before any column is changed.
                  if(d_tmp<d_ny_verdi && !cStartData.NISOko)
                  {
                    throw new cDBException(cJTApplicationText.GetUserMessage("NOTARTONSTORE")); // finnes ikke nok på lageret
                  }
                  
                  // utant holds the last booked difference, not a running total.
                  drow["nuant"]=d_tmp-d_ny_verdi;
                  
                  // utdato records when this booking was made, including bookings that return
                  // stock.
                  drow["utdato"] = System.DateTime.Now;
                  drow["utant"] = d_ny_verdi;

                  new_bestref_k = "";
                  new_indeks = "";
                  pris = 0;
                  // pris and s_valuta are passed by ref to GetFIFOStartInfo, so the stored
                  // fifo_pris and fifo_valuta serve as its starting values.
                  s_valuta = drow["fifo_valuta"].ToString();

                  if (drow["fifo_pris"].ToString().Length > 0)
                    pris = Convert.ToDouble(drow["fifo_pris"]);

        					
                  // d_fiforest is reset before the ref call, so a stale remainder from an earlier
                  // step is never carried in.
                  d_fiforest = 0;


                  // Refreshes the current FIFO order line, its unit price, currency and remaining
                  // amount before consuming. If no line is found, the FIFO fields are cleared
                  // below.
                  cArticle.GetFIFOStartInfo(conn, s_resdel_k, s_reslager_k, ref new_bestref_k, ref new_indeks, ref pris, ref s_valuta, ref d_fiforest);
                  if (new_bestref_k.Length>0)
                  {
                    drow["fifo_bestref_k"]=new_bestref_k;
                    if (new_indeks.Length > 0)
                      drow["fifo_bestref_indeks"] = new_indeks;
                    else
                      drow["fifo_bestref_indeks"] = DBNull.Value;

                    // fifo_pris is stored rounded to 2 decimals, but pris keeps full precision and
                    // is the value used for basval_pris below.
                    drow["fifo_pris"] = Math.Round(pris, 2);
                    drow["fifo_valuta"] = s_valuta;
                    drow["fifo_rest"] = d_fiforest;
                  }
                  else
                  {
                    drow["fifo_bestref_k"] = DBNull.Value;
                    drow["fifo_bestref_indeks"] = DBNull.Value;
                    drow["fifo_pris"] = DBNull.Value;
                    drow["fifo_rest"] = DBNull.Value;
                    drow["fifo_valuta"] = DBNull.Value;
                  }
                  
                  // This reads back the remainder just written. After the clearing branch the
                  // column is DBNull, so d_fiforest keeps whatever GetFIFOStartInfo returned.
                  if (drow["fifo_rest"].ToString().Length > 0)
                    d_fiforest = System.Convert.ToDouble(drow["fifo_rest"]);


                  // When no FIFO line exists, only nuant, utdato and utant change. The resource
                  // row then gets no price or order reference.
                  if (drow["fifo_bestref_k"].ToString().Length > 0)
                  {
                    // b_found is set by the first later line that covers the rest. After that,
                    // later lines in the loop are passed over.
                    bool b_found=false;
			
                    new_bestref_k= drow["fifo_bestref_k"].ToString();
                    new_indeks= drow["fifo_bestref_indeks"].ToString();
			
                    // d_tmp starts as the full difference and is capped to what the current FIFO
                    // line still has left.
                    d_tmp = d_ny_verdi;

                    // A deleted row cannot be written to, so for it only the stock side and the
                    // FIFO pointer change.
                    if(!b_delete)
                    {
                      datarow["rel_bestref_k"]=drow["fifo_bestref_k"].ToString();
                      if (drow["fifo_bestref_indeks"].ToString().Length > 0)
                        datarow["rel_bestindeks"] = drow["fifo_bestref_indeks"];
                      else
                        datarow["rel_bestindeks"] = DBNull.Value;
                      
                      // Example: fifo_rest 2, difference 5. This row keeps 2 (+ old amount) at the
                      // current FIFO price. The remaining 3 are spread over later order lines as
                      // new rows.
                      if (d_ny_verdi > d_fiforest)
                        d_tmp = d_fiforest;

                      // Example: old amount 4, new 9, fifo_rest 2 gives d_tmp 2, so antall becomes
                      // 6 and basval_pris is 6 * pris. The old amount is priced again at the
                      // current FIFO price. A reduction from 5 to 3 gives d_tmp -2 and antall 3.
                      datarow["antall"] = d_tmp + d_gmlverdi;
                      datarow["basval_pris"] = (d_tmp + d_gmlverdi) * pris;
                      datarow["pris"] = pris;
                      datarow["valuta_k"] = s_valuta;
                    }
				  						
			              // The current FIFO line still has stock after this booking, so only its
			              // remainder shrinks and the pointer stays.
			              if(d_fiforest-d_ny_verdi>0)
                    {
                      // For a reduced or deleted row the difference is negative, so the remainder
                      // grows. Example: fifo_rest 4 and a change from 5 to 3 gives 4 - (-2) = 6.
                      drow["fifo_rest"] = d_fiforest - d_ny_verdi;
                      d_fiforest = d_fiforest - d_ny_verdi;
                    }
                    else
                    {
                      // The current FIFO line is used up: mark its order line as taken from stock
                      // so it is skipped by the next query.
                      DataSet ds_bestlinje=new DataSet();
    
                      // indeks is placed without quotes and so is compared as a number.
                      string s_where = " where bestref_k = '" + SqlText(drow["fifo_bestref_k"].ToString()) + 
                                            "' and indeks = " + drow["fifo_bestref_indeks"].ToString();


                      s_mess = conn.GetDataSet(ref ds_bestlinje, "t10bestillings_linje", cRelTables.Select_t10bestillings_linje + s_where);
	    
                      if(s_mess!="OK")
                        throw new cDBException(s_mess);		
				  

                      // If the line is not found, no line is marked and the search for the next
                      // line still runs.
                      if (ds_bestlinje.Tables["t10bestillings_linje"].Rows.Count > 0)
                      {
                        ds_bestlinje.Tables["t10bestillings_linje"].Rows[0]["uttatt_lager"] = "J";
                        ds_bestlinje.Tables["t10bestillings_linje"].Rows[0]["uttatt_lager_dato"] = System.DateTime.Now;
                        cRelTables oT = new cRelTables(conn);

                        // This save goes through conn before the stock row is saved at the end of
                        // the method.
                        s_mess = oT.Save_t10bestillings_linje_update(ref ds_bestlinje, "t10bestillings_linje");
                        if (s_mess != "OK")
                          throw new cDBException(s_mess);
                      }
    
                      // DataSet.Clear removes the rows of every table, so the next query can
                      // refill the same "t10bestillings_linje" table name from empty.
                      ds_bestlinje.Clear();
    

                      // Candidate lines are received or invoiced lines not yet taken from stock,
                      // oldest delivery first. This ordering is what makes the consumption FIFO.
                      s_where = " where status in ('M','FAKT','D') and resdel_k = '" + SqlText(s_resdel_k) + "' and reslager_k = '" + SqlText(s_reslager_k) + "' and nvl(uttatt_lager,'N') <> 'J' order by levdato";

                      s_mess = conn.GetDataSet(ref ds_bestlinje, "t10bestillings_linje", cRelTables.Select_t10bestillings_linje + s_where);
	    
                      if(s_mess!="OK")
                        throw new cDBException(s_mess);	

                      // The booking exactly emptied the current line, so the oldest untaken line
                      // becomes the new FIFO line with its full delivered-minus-returned amount.
                      // If there is none, the FIFO fields are cleared.
                      if (d_fiforest == d_ny_verdi)
                      {
                        if (ds_bestlinje.Tables["t10bestillings_linje"].Rows.Count > 0)
                        {
                          DataRow drow_tmp=ds_bestlinje.Tables["t10bestillings_linje"].Rows[0];
                            
                          new_bestref_k = drow_tmp["bestref_k"].ToString(); 
                          new_indeks = drow_tmp["indeks"].ToString();
                          
                          d_fiforest = 0;
				            
                          if (drow_tmp["levant"].ToString().Length > 0)
                            d_fiforest = System.Convert.ToDouble(drow_tmp["levant"]);
        					
                          if (drow_tmp["returant"].ToString().Length > 0)
                            d_fiforest= d_fiforest - System.Convert.ToDouble(drow_tmp["returant"]);

                          d_pris_ny=0;

                          // The price is divided by the net received amount to get a unit price,
                          // which treats the stored price as a line total. Example: 100 / (10
                          // delivered - 2 returned) = 12.5.
                          if (d_fiforest != 0)
                            d_pris_ny = Convert.ToDouble(drow_tmp["pris"]) / d_fiforest;

                          pris = d_pris_ny;
                          
                          s_valuta = drow_tmp["valuta_k"].ToString();
                        }
                        else
                        {
                          // With no untaken line left, new_bestref_k is empty and the FIFO fields
                          // on the stock row are cleared further down.
                          new_bestref_k = "";
                          new_indeks = "";
                          d_fiforest = 0;
                          pris = 0;
                          s_valuta = "";
                        }
                      }
                      else
                      {

                        // delrest er den innkjøpte ilag som allerede er brukt, rest er det som mangler
                        double d_rest = d_ny_verdi - d_fiforest;

                        // d_rest is always above 0 here, because an equal remainder took the
                        // branch above. Example: difference 7 and remainder 2 give d_rest 5. Lines
                        // netting 3 and 4: the first supplies 3 and is marked taken. The second
                        // supplies 2, becomes the FIFO line with remainder 2, and is not marked.
                        double d_delrest = 0;

                        // Lines arrive in levdato order from the query, so al_newrows receives its
                        // rows oldest line first.
                        foreach (DataRow drow_tmp in ds_bestlinje.Tables["t10bestillings_linje"].Rows)
                        {
                          d_delrest = 0;

                          if (drow_tmp["levant"].ToString().Length > 0)
                            d_delrest = System.Convert.ToDouble(drow_tmp["levant"]);

                          if (drow_tmp["returant"].ToString().Length > 0)
                            d_delrest -= System.Convert.ToDouble(drow_tmp["returant"]);
        
  
                          // d_rest reaches exactly 0 when a previous line covered the rest
                          // exactly. The next line then becomes the FIFO line with its whole
                          // amount.
                          if (d_rest == 0)
                          {
                            new_bestref_k = drow_tmp["bestref_k"].ToString();
                            new_indeks = drow_tmp["indeks"].ToString();

                            d_rest -= d_delrest;


                            d_fiforest = d_delrest;

                            d_pris_ny=0;

                            // A line whose returned amount equals its delivered amount nets 0 and
                            // gets price 0 instead of a division by zero.
                            if (d_delrest != 0)
                              d_pris_ny = Convert.ToDouble(drow_tmp["pris"]) / d_delrest;

                            pris = d_pris_ny;
                          
                            s_valuta=drow_tmp["valuta_k"].ToString();
                          }
                          
                          if (!b_found)
                          {
                            // This line covers what is left. It becomes the FIFO line with
                            // remainder d_delrest - d_rest. Example: line of 10 net, 3 needed,
                            // leaves a remainder of 7.
                            if (d_delrest >= d_rest)
                            {
                              b_found = true;
                              // d_tmp is the part of the rest this line supplies, and it becomes
                              // the antall of the extra row below.
                              d_tmp = d_rest;

                              new_bestref_k = drow_tmp["bestref_k"].ToString();
                              new_indeks = drow_tmp["indeks"].ToString();
 
                              d_fiforest = (d_delrest - d_rest);

                              d_pris_ny = 0;

                              if (d_delrest != 0)
                                d_pris_ny = Convert.ToDouble(drow_tmp["pris"]) / d_delrest;

                              pris = d_pris_ny;
                          
                              s_valuta= drow_tmp["valuta_k"].ToString();
                            }
                            else
                              d_tmp = d_delrest;

                            // d_rest goes below 0 once a line more than covers it. That stops both
                            // the d_rest == 0 branch and the taken mark for every later line.
                            d_rest -= d_delrest;
        						
                            // A line is marked as taken only when it is fully consumed, meaning
                            // d_rest is still zero or above after subtracting it.
                            if (d_rest >= 0)
                            {
                              // These marks are saved together with ds_bestlinje after the loop.
                              drow_tmp["uttatt_lager"] = "J";
                              drow_tmp["uttatt_lager_dato"] = System.DateTime.Now;
                            }
        				
                            if (!b_delete)
                            {
                              // Each order line drawn from gets its own copy of the resource row
                              // with that line's amount and unit price. antall_est is not copied.
                              // The caller must add these rows to the table.
                              DataRow drow_manuell = ds_res.Tables[s_tablename].NewRow();

                              // Values come from datarow, including valuta_k and the rel_bestref_k
                              // set earlier. The lines below overwrite the order reference,
                              // antall, basval_pris and pris, but not valuta_k.
                              foreach(DataColumn dc in ds_res.Tables[s_tablename].Columns)
                              {
                                if(dc.ColumnName.ToLower()!="antall_est")
                                  drow_manuell[dc.ColumnName] = datarow[dc.ColumnName];
                              }

                              drow_manuell["rel_bestref_k"] = drow_tmp["bestref_k"];
                              drow_manuell["rel_bestindeks"] = drow_tmp["indeks"];

                              d_pris_ny = 0;

                              if (d_delrest != 0)
                                d_pris_ny = Convert.ToDouble(drow_tmp["pris"]) / d_delrest;

                              // Example: a line with pris 100 and net amount 4 supplying 2 gives
                              // antall 2, pris 25 and basval_pris 50.
                              drow_manuell["antall"] = d_tmp;
                              drow_manuell["basval_pris"] = d_tmp * d_pris_ny;
                              drow_manuell["pris"] = d_pris_ny;

                              // The new row stays detached. This method adds it to no table, only
                              // to al_newrows.
                              drow_manuell.EndEdit();

                              al_newrows.Add(drow_manuell);
                            }
                          }
                        }

                        // HasChanges is true only if at least one line got an uttatt_lager mark in
                        // the loop.
                        if (ds_bestlinje.HasChanges())
                        {
                          cRelTables oT3 = new cRelTables(conn);
                          s_mess = oT3.Save_t10bestillings_linje_update(ref ds_bestlinje, "t10bestillings_linje");
                          if (s_mess != "OK")
                            throw new cDBException(s_mess);
                        }
                      }
                    }
                    // Writes the FIFO pointer chosen above. An empty order reference clears all
                    // FIFO fields on the stock row.
                    if (new_bestref_k.Length > 0)
                    {
                      // This write replaces the fifo_* values written right after
                      // GetFIFOStartInfo, so the pointer after consumption is what gets saved.
                      drow["fifo_bestref_k"] = new_bestref_k;
                      if (new_indeks.Length > 0)
                        drow["fifo_bestref_indeks"] = new_indeks;
                      else
                        drow["fifo_bestref_indeks"] = DBNull.Value;

                      drow["fifo_pris"] = Math.Round(pris, 2);
                      drow["fifo_valuta"] = s_valuta;
                      drow["fifo_rest"] = d_fiforest;
                    }
                    else
                    {
                      drow["fifo_bestref_k"] = DBNull.Value;
                      drow["fifo_bestref_indeks"] = DBNull.Value;
                      drow["fifo_pris"] = DBNull.Value;
                      drow["fifo_rest"] = DBNull.Value;
                      drow["fifo_valuta"] = DBNull.Value;
                    }
                  }
    			  
                  // EndEdit finishes the edit of the stock row before dscheck is handed to the
                  // save.
                  drow.EndEdit();
    			  
                  cRelTables oT2=new cRelTables(conn);
	
                  // Only the stock row is saved here. The resource row is saved by its own owner.
                  s_mess=oT2.Save_t45reserve_del_pa_lager_update(ref dscheck);
	  
                  if(s_mess!="OK")
                    throw new cDBException(s_mess);
                }
              }
            }
          }
        }
      }
      catch (Exception exp)
      {
        // A cDBException also lands here, so its Message is returned and not its JTMessage.
        // Changes already made to datarow and drow stay in memory.
        s_mess=exp.Message;
      }
      return s_mess;
    }

 

    //***************************************************************************************************************
    //***************************************************************************************************************
    public static double AmountInStore(cDBConn conn, string s_resdel, string s_reslager)
    {
      // Returns nuant for the part on the location. It returns 0 when no row exists, when nuant is
      // null, or on any error, and an error is shown to the user rather than returned.
      string s_mess="OK";
      string s_sql="";
      string s_ant="";
      double d_ant=0;
      int i_ant=0;

      
      try
      {
      	
        // The count is taken first so that a location without a row for the part returns 0 instead
        // of an empty text.
        s_sql="select count(*) from t45reserve_del_pa_lager where resdel_k = '" + SqlText(s_resdel) +"' and reslager_k = '" + SqlText(s_reslager) + "'";
        s_mess=conn.GetInteger(s_sql,ref i_ant);
  			
        if(i_ant>0)
        {
  			
          // nvl turns a null nuant into 0 in the query, so an empty text reaches the length check
          // only if the query itself gives none.
          s_sql="select nvl(nuant,0) from t45reserve_del_pa_lager where resdel_k = '" + SqlText(s_resdel) +"' and reslager_k = '" + SqlText(s_reslager) + "'";
          s_ant="";
          s_mess=conn.GetText(s_sql,ref s_ant);
  			
          if(s_mess!="OK")
            throw(new cDBException(s_mess));
  			
          if(s_ant.Length>0)
          {
            // A text that does not convert throws and is caught below, giving 0 after a message.
            d_ant=Convert.ToDouble(s_ant);
          }
        }
        else
        {
           d_ant=0;
        }
      }
      catch (cDBException e)
      {
        cUserMessage.ShowMessage(e.JTMessage);
  
        d_ant=0;
      }
      catch (Exception e)
      {
        cUserMessage.ShowMessage(e.Message);
  
        d_ant=0;
      }

      return d_ant;

    }
    //***************************************************************************************************************
    //***************************************************************************************************************
    public static double AmountReserved(cDBConn conn, string s_resdel, string s_reslager)
    {
      // Sums antall over t135ressurser rows for the part and lager that are reservert J and have a
      // status other than U or D.
      string s_mess="OK";
      string s_ant="";
      double d_ant=0;

      
      try
      {
      	// Rows with a null status are left out as well, since a NOT IN test on null is not true in
      	// SQL.
      	string s_sql= "select sum(nvl(b.antall,0)) from t135ressurser b where b.kode = '" + SqlText(s_resdel) +
                       "' and b.lager = '" + SqlText(s_reslager) + "'" +
                       "and b.reservert = 'J' and b.status not in ('U','D')";
          
        // An empty result string is left as 0 by the length check below.
        s_ant="0";
        s_mess=conn.GetText(s_sql,ref s_ant);
  		
        if(s_mess!="OK")
          throw(new cDBException(s_mess));
  		
        if(s_ant.Length>0)
        {
          d_ant=Convert.ToDouble(s_ant);
        }

      }
      catch (cDBException e)
      {
        // Errors are shown to the user and give 0, so callers cannot tell a failure from nothing
        // reserved.
        cUserMessage.ShowMessage(e.JTMessage);

        d_ant=0;
      }
      catch (Exception e)
      {
        cUserMessage.ShowMessage(e.Message);

        d_ant=0;
      }
      return d_ant;
    }

    //***************************************************************************************************************
    //***************************************************************************************************************
    public static double AmountAvailable(cDBConn conn, string s_resdel, string s_reslager)
    {
      // Available means nuant minus reserved. Example: nuant 10 and 4 reserved give 6. If the
      // reserved query fails, a message is shown and the result is 10.
      double d_lager=cStore.AmountInStore(conn, s_resdel, s_reslager);
      double d_res=cStore.AmountReserved(conn, s_resdel, s_reslager);

      double d_ant=d_lager-d_res;

      return d_ant;

    }
 
     //***************************************************************************************************************
    /// <summary>
    /// Check if it is enough on the store, for the amount entered
    /// </summary>
    /// <param name="conn"></param>
    /// <param name="drow"></param>
    /// <param name="s_newamount"></param>
    /// <returns></returns>
    //***************************************************************************************************************
    
    public static string CheckAmountOnStore(cDBConn conn, ref DataRow drow, string s_newamount)
    {
      string s_mess = "OK";

        
      try
      {
        // The name test is the same as in UpdateAmountOnStore: at least 13 characters starting
        // with "t135ressurser", compared in lower case.
        if (drow.Table.TableName.Length > 12 && drow.Table.TableName.ToLower().Substring(0, 13) == "t135ressurser")
        {
          if ( drow["lager"].ToString() != null && drow["lager"].ToString().Length > 0)
          {
            string s_status = drow["status"].ToString();

            if (s_status == "U" || drow["dato"].ToString().Length > 0 || drow["reservert"].ToString() == "J")
            {

              double d_tilgjengelig=cStore.AmountAvailable(conn, drow["kode"].ToString(), drow["lager"].ToString());
              double d_ny=Convert.ToDouble(s_newamount);
			
              // This method reads cStartData.NISOko directly, while CheckIfStoreHasAmount reads
              // the same switch through GetJTParameterBool("NISOko").
              if(d_ny>d_tilgjengelig && !cStartData.NISOko)
              {
                s_mess=cJTApplicationText.GetUserMessage("NOTARTONSTORE"); // finnes ikke nok på lageret
              }                   
            }
          }
        }
      }
      catch (Exception exp)
      {
        s_mess = exp.Message;
      }
      return s_mess;
		}
		

    //***************************************************************************************************************
    /// <summary>
    /// Check if the new amount fits on a store
    /// </summary>
    /// <param name="conn"></param>
    /// <param name="drow"></param>
    //***************************************************************************************************************

    internal static string CheckIfStoreHasAmount(cDBConn conn, DataRow drow)
    {
      // Checks a resource row's amount against availability and returns "OK" or a message. Booked
      // rows (status U, a dato, or reservert J) are checked by their change since the original.
      // Other rows with a lager are checked by their whole antall_est.
      string s_mess = "OK";

      try
      {
        if (drow.Table.TableName.Length > 12 && drow.Table.TableName.ToLower().Substring(0, 13) == "t135ressurser")
        {
          double d_new = 0;
          double d_old = 0;

          string s_amount_field = "antall_est";

          // Example: status "U" or a filled dato selects antall. A blank status with no dato keeps
          // antall_est.
          if (drow["status"].ToString() == "U" || drow["dato"].ToString().Length > 0)
            s_amount_field = "antall";
          
          string s_status = drow["status"].ToString();
          string s_lager = drow["lager"].ToString();

          

          try
          {
            // A missing or non-numeric amount counts as 0.
            d_new = Convert.ToDouble(drow[s_amount_field]);
          }
          catch
          {
            d_new=0;
          }


          if (s_lager != null && s_lager.Length > 0)
          {
            if (s_status == "U" || drow["dato"].ToString().Length > 0 || drow["reservert"].ToString() == "J")
            {
              // Added rows have no original version, so d_old stays 0 and their whole amount is
              // checked.
              if (drow.RowState == DataRowState.Modified)
              {
                if (drow[s_amount_field, DataRowVersion.Original].ToString() != null && drow[s_amount_field, DataRowVersion.Original].ToString().Length > 0)
                  d_old = Convert.ToDouble(drow[s_amount_field, DataRowVersion.Original]);
              }
            
              // An empty amount field skips the check, so the result stays "OK".
              if (drow[s_amount_field].ToString() != null && drow[s_amount_field].ToString().Length > 0)
              {
                // Example: original 4 and current 6 check 2 against availability. A reduction
                // gives a negative value, which never exceeds a non-negative availability.
                d_new = d_new - d_old;

                double d_tilgjengelig = cStore.AmountAvailable(conn, drow["kode"].ToString(), s_lager);

                if (d_new > d_tilgjengelig && !cStartData.GetJTParameterBool("NISOko"))
                {
                  s_mess = cJTApplicationText.GetUserMessage("NOTENOUGHARTONTHISSTORE"); // finnes ikke nok på lageret
                }
              }
            }
            else
            {
              // This branch runs only for rows with a status other than U, no dato and not
              // reserved. For those s_amount_field is antall_est, and the whole amount is
              // compared.
              double d_tilgjengelig = cStore.AmountAvailable(conn, drow["kode"].ToString(), s_lager);

              if (d_new > d_tilgjengelig)
              {
                if (!cStartData.GetJTParameterBool("NISOko"))
                {
                  // The message variant depends on whether the ANMODNING module is enabled.
                  if(cStartData.CheckModule("ANMODNING"))
                    s_mess = cJTApplicationText.GetUserMessage("NOTENOUGHARTONTHISSTOREVEAS"); // finnes ikke nok på lageret
                  else
                    s_mess = cJTApplicationText.GetUserMessage("NOTENOUGHARTONTHISSTORE"); // finnes ikke nok på lageret
                }
              }
            }
          }
        }
      }
      catch (Exception exp)
      {
        s_mess = exp.Message;
      }

      return s_mess;
    }
		



    //***************************************************************************************************************
    //***************************************************************************************************************
    protected override void CreateDataSet()
    {

      try
      {

        // Each helper builds an empty table under the given name. GetData must fill tables under
        // these same names.
        ds_object = new DataSet();

        oRelTables = new cRelTables(activeconn);

        oRelTables.t90lager_DataSet(ref ds_object);
        oRelTables.t10bestillings_linje_DataSet(ref ds_object, "t10bestillings_linje");
        // t135ressurser is loaded under the name "t135ressurser_used_store", which passes the name
        // test in UpdateAmountOnStore and CheckIfStoreHasAmount.
        oRelTables.t135ressurser_DataSet(ref ds_object, "t135ressurser_used_store");
        // Planned and used usage share one schema, built twice under separate names.
        oRelTables.resdelbruk_DataSet(ref ds_object, "resdelbruk_planlagt");
        oRelTables.resdelbruk_DataSet(ref ds_object, "resdelbruk_brukt");

        oRelTables.ObjRelTekstDataSet(ref ds_object, "objekt_rel_tekst_i");
        oRelTables.ObjRelTekstDataSet(ref ds_object, "objekt_rel_tekst_d");

        oRelTables.t45reserve_del_pa_lager_DataSet(ref ds_object);
 
        // Building a DataRelation from two columns also adds a unique constraint on
        // t90lager.reslager_k and a foreign key on the child column. The parent row therefore has
        // to be loaded before its children, as GetData does.
        DataRelation RelStore = new DataRelation("RES_STORE", ds_object.Tables["t90lager"].Columns["reslager_k"], ds_object.Tables["t45reserve_del_pa_lager"].Columns["reslager_k"]);
        ds_object.Relations.Add(RelStore);
        
        oRelTables.t51spesial_verktoy_DataSet(ref ds_object);

        DataRelation RelVerktoy = new DataRelation("TOOL_STORE", ds_object.Tables["t90lager"].Columns["reslager_k"], ds_object.Tables["t51spesial_verktoy"].Columns["reslager_k"]);
        ds_object.Relations.Add(RelVerktoy);


      }
      catch
      {
        // Any failure leaves ds_object null without a message, so later members that use it will
        // throw.
        ds_object = null;
      }

    }

    //***************************************************************************************************************
    /// <summary>
    /// Get all datarows from relted tables in one object
    /// </summary>
    /// <param name="s_nodecode"></param>
    //***************************************************************************************************************
    public override void GetData(string s_nodecode)
    {
      // s_loaderror is reset first, so it reflects only this load.
      string s_mess="OK";
      s_loaderror = "OK";

      try
      {
        // t90lager is filled first so that the t45reserve_del_pa_lager and t51spesial_verktoy rows
        // loaded later have their parent row under the relation constraints.
        s_mess = activeconn.GetDataSet(ref ds_object, "t90lager", cRelTables.Select_t90lager + " where reslager_k = '" + SqlText(s_nodecode) + "'");

        if(s_mess!="OK")
          throw(new cDBException(s_mess));

        // s_thisreslager stays unchanged when the location code is not found.
        if(ds_object.Tables["t90lager"].Rows.Count>0)
          s_thisreslager=ds_object.Tables["t90lager"].Rows[0]["reslager_k"].ToString();

        // Only rows with objectid 0 and restype 'R' are manual movements booked directly on the
        // location.
        s_mess = activeconn.GetDataSet(ref ds_object, "t135ressurser_used_store", oRelTables.Select_t135ressurser + " where restype = 'R' and lager = '" + SqlText(s_nodecode) + "' and objectid = 0 order by dato desc, rel_bestref_k desc, kode");

        if (s_mess != "OK")
          throw( new cDBException(s_mess));
        
        // The resdelbruk tables fetch only these seven columns. Used rows come newest first and
        // planned rows oldest first.
        s_mess = activeconn.GetDataSet(ref ds_object, "resdelbruk_brukt", "select objectid, kategori, status_k, dato, antall, resdel_k, reslager_k from resdelbruk_brukt where reslager_k = '" + SqlText(s_nodecode) + "' order by dato desc, resdel_k");

        if (s_mess != "OK")
          throw(new cDBException(s_mess));
        
        s_mess = activeconn.GetDataSet(ref ds_object, "resdelbruk_planlagt", "select objectid, kategori, status_k, dato, antall, resdel_k, reslager_k from resdelbruk_planlagt where reslager_k = '" + SqlText(s_nodecode) + "' order by dato, resdel_k");
        
        if (s_mess != "OK")
          throw(new cDBException(s_mess));
		
        s_mess = activeconn.GetDataSet(ref ds_object, "t45reserve_del_pa_lager", cRelTables.Select_t45reserve_pa_lager_del + " where reslager_k = '" + SqlText(s_nodecode) + "' order by resdel_k");

        if(s_mess!="OK")
          throw(new cDBException(s_mess));

        // Only lines with status M, D or R are loaded, newest delivery first. AddReceivement later
        // reloads with status M only.
        s_mess=activeconn.GetDataSet(ref ds_object, "t10bestillings_linje", cRelTables.Select_t10bestillings_linje + " where reslager_k = '" + SqlText(s_nodecode) + "' and status in ('M','D','R') order by levdato desc, bestref_k desc, indeks");

        if(s_mess!="OK")
          throw(new cDBException(s_mess));

        s_mess=activeconn.GetDataSet(ref ds_object, "t51spesial_verktoy", cRelTables.Select_t51spesial_verktoy + " where reslager_k = '" + SqlText(s_nodecode) + "' order by navn");

        if(s_mess!="OK")
          throw(new cDBException(s_mess));  
          
        // Document links (LAGER_DOC) and image links (LAGER_IMG) go into separate tables from the
        // same objekt_rel_tekst source.
        s_mess = activeconn.GetDataSet(ref ds_object, "objekt_rel_tekst_d", "select kode_1, kode_2, reltype, dyn_knytning from objekt_rel_tekst where kode_1 = '" + SqlText(s_nodecode) + "' and reltype = 'LAGER_DOC'");
          
        if(s_mess!="OK")
          throw(new cDBException(s_mess));  
          
        s_mess = activeconn.GetDataSet(ref ds_object, "objekt_rel_tekst_i", "select kode_1, kode_2, reltype, dyn_knytning from objekt_rel_tekst where kode_1 = '" + SqlText(s_nodecode) + "' and reltype = 'LAGER_IMG'");
          
        if(s_mess!="OK")
          throw(new cDBException(s_mess));
      }
      catch (cDBException e)
      {
        // Loading stops at the first failed query. Tables after it stay empty, and the error is
        // both stored and shown.
        s_loaderror = e.JTMessage;
        cUserMessage.ShowMessage(e.JTMessage);
      }
      catch (Exception e)
      {
        s_loaderror = e.Message;
        cUserMessage.ShowMessage(e.Message);
      }

    }

    //***************************************************************************************************************
    //***************************************************************************************************************

    public override string DeleteData()
    {
      // Refuses with CANNOTDELSTOREWITHDATA when any of the five checked tables has rows.
      // Otherwise it marks every row in every table deleted, which includes t90lager, the
      // t10bestillings_linje lines and both link tables. Nothing is written until Save runs.
      string s_mess = "OK";

      try
      {
        DataTable temptable = ds_object.Tables["t51spesial_verktoy"];

        if (temptable != null && temptable.Rows.Count > 0)
          throw new Exception(cJTApplicationText.GetUserMessage("CANNOTDELSTOREWITHDATA"));
 
        temptable = ds_object.Tables["t45reserve_del_pa_lager"];

        if (temptable != null && temptable.Rows.Count > 0)
          throw new Exception(cJTApplicationText.GetUserMessage("CANNOTDELSTOREWITHDATA"));

        temptable = ds_object.Tables["resdelbruk_planlagt"];

        if (temptable != null && temptable.Rows.Count > 0)
          throw new Exception(cJTApplicationText.GetUserMessage("CANNOTDELSTOREWITHDATA"));

        temptable = ds_object.Tables["resdelbruk_brukt"];

        if (temptable != null && temptable.Rows.Count > 0)
          throw new Exception(cJTApplicationText.GetUserMessage("CANNOTDELSTOREWITHDATA"));

        temptable = ds_object.Tables["t135ressurser_used_store"];

        if (temptable != null && temptable.Rows.Count > 0)
          throw new Exception(cJTApplicationText.GetUserMessage("CANNOTDELSTOREWITHDATA"));

               
               
        // After GetData all rows are unchanged, so Delete only marks them and the loop over
        // dt.Rows stays valid. A row added in memory would be removed outright during the loop.
        foreach (DataTable dt in ds_object.Tables)
        {
          foreach (DataRow dr in dt.Rows)
            dr.Delete();
        }
      }
      catch (cDBException e)
      {
        s_mess = e.JTMessage;
      }
      catch (Exception e)
      {
        s_mess = e.Message;
      }

      return s_mess;

    }
    //***************************************************************************************************************
    //***************************************************************************************************************
    public static string DeleteStore(cDBConn conn, string s_object)
    {
      // Loads, marks and saves the deletion inside one transaction on conn. A failure at any step
      // rolls back everything Save wrote.
      string s_mess="OK";

      try
      {
        conn.BeginTransaction();
        
        // The constructor runs CreateDataSet, so the tables and relations exist before GetData
        // fills them.
        cStore store = new cStore(conn);
         
        if(store!=null)
        {
          store.GetData(s_object);
          if(store.s_loaderror!="OK")
            throw(new Exception(store.s_loaderror));
          s_mess=store.DeleteData();

          if(s_mess!="OK")
            throw(new Exception(s_mess));

          // With every row marked deleted, Save runs only its delete branch.
          s_mess=store.Save();

          if(s_mess!="OK")
            throw(new Exception(s_mess));
        
          // Commit and Dispose are reached only when every step returned "OK".
          conn.Commit();
          store.Dispose();
        }
      }
      catch(cDBException exp)  
      {  
        conn.Rollback();
        s_mess= exp.JTMessage;
      }
      catch(Exception exp)  
      {  
        conn.Rollback();
        s_mess = exp.Message;
      }

      return s_mess;
      


    }
    //***************************************************************************************************************
    //***************************************************************************************************************
    public override void NewObject(string sParent, string scat, cNodeType call_node)
    {
      try
      {
        try 
        {
          // Adds an empty t90lager row with only objid set. scat and call_node are not used here.
          // Only a cDBException is caught, so other exceptions reach the caller.
          DataRow row = ds_object.Tables["t90lager"].NewRow();

          row["objid"] = sParent;
          
          ds_object.Tables["t90lager"].Rows.Add(row);
        }

        catch(cDBException exp)  
        {
          cUserMessage.ShowMessage(exp.JTMessage);
        }
      }
      finally
      {
      }
    }
    //***************************************************************************************************************
    //***************************************************************************************************************
    public void AddReceivement(string s_best, string s_art, double d_ant, double d_pris,  string s_valuta, string s_besk)
    {

      // Pending changes are saved first, and a failure stops before the receipt is created.
      string s_mess=this.Save();
      if(s_mess!="OK")
      {
        cUserMessage.ShowMessage(s_mess);
        return;
      }

      // The receipt is made through a separate cOrder on the same connection, using s_thisreslager
      // from the last GetData.
      cOrder ord=new cOrder(activeconn);
        
        
      ord.NewObject("0", "MANUAL", null);
        
      ord.AddReceivement(s_thisreslager, s_best, s_art, d_ant, d_pris, s_valuta, s_besk);
       
      s_mess=ord.Save();
      if(s_mess!="OK")
      {
        cUserMessage.ShowMessage(s_mess);
        return;
      }
    
      // Rows.Clear removes the rows without marking them deleted, so no deletes are left pending
      // before the reload.
      ds_object.Tables["t10bestillings_linje"].Rows.Clear();

      activeconn.GetDataSet(ref ds_object, "t10bestillings_linje", cRelTables.Select_t10bestillings_linje + " where reslager_k = '" + SqlText(s_thisreslager) + "' and status = 'M'");

      
    }

    //***************************************************************************************************************
    //***************************************************************************************************************
    public void AddManual(string s_req, string s_art, double d_ant, DateTime d_dato, string s_besk)
    {

      // Only five columns are set. Save later passes "LAGER", "U" and the new location code to
      // Save_t135ressurser_insert for added rows of this table.
      DataTable dt = ds_object.Tables["t135ressurser_used_store"];

      DataRow drow=dt.NewRow();

      drow["rekvisisjon"]=s_req;
      drow["kode"]=s_art;
      drow["antall"]=d_ant;
      drow["dato"]=d_dato;
      drow["merknad"]=s_besk;
      
      dt.Rows.Add(drow);

    }

    //***************************************************************************************************************
    //***************************************************************************************************************
    public override string Save()
    {
      // Runs up to three phases in a fixed order: updates, inserts, then deletes. Each phase
      // starts only if ds_object holds rows in that state, and each helper receives the whole
      // DataSet. The first failure stops the rest and returns its message.
      string s_mess="OK";

      try
      {
        // A modified row in any table starts this phase, and then every update helper runs.
        if(ds_object.HasChanges(DataRowState.Modified))
        {
          s_mess = oRelTables.Save_t90lager_update(ref ds_object);

          if(s_mess!="OK")
            throw(new cDBException(s_mess));
          
          s_mess=oRelTables.Save_t45reserve_del_pa_lager_update(ref ds_object);

          if(s_mess!="OK")
            throw(new cDBException(s_mess));

          s_mess=oRelTables.Save_t10bestillings_linje_update(ref ds_object, "t10bestillings_linje");

          if(s_mess!="OK")
              throw(new cDBException(s_mess));

          // t135ressurser rows are updated with the fixed arguments "U", "U" and "0" and the
          // current time.
          s_mess=oRelTables.Save_t135ressurser_update(ref ds_object, "U", "U", "0", System.DateTime.Now, System.DateTime.Now);

          if(s_mess!="OK")
            throw(new cDBException(s_mess));

          // In this phase only the "objekt_rel_tekst_d" table is sent to an update helper.
          s_mess = oRelTables.Save_objekt_rel_tekst_update(ref ds_object, "objekt_rel_tekst_d");

          if (s_mess != "OK")
            throw(new cDBException(s_mess));

        }

        if (ds_object.HasChanges(DataRowState.Added))
        {
          // The location row is inserted first so its new reslager_k can be given to the child
          // inserts.
          s_mess = oRelTables.Save_t90lager_insert(ref ds_object);

          if(s_mess!="OK")
            throw(new cDBException(s_mess));

          // her må vi hente den nye koden og oppdatere dataset
          
          string new_reslager_k = ds_object.Tables["t90lager"].Rows[i_datasetindex]["reslager_k"].ToString();

          // new_reslager_k is read from row i_datasetindex of t90lager after its insert, so that
          // index must point at the row just inserted.
          s_mess = oRelTables.Save_t45reserve_del_pa_lager_insert(ref ds_object, new_reslager_k, null);

          if (s_mess != "OK")
            throw(new cDBException(s_mess));

          s_mess = oRelTables.Save_t10bestillings_linje_insert(ref ds_object, "t10bestillings_linje", new_reslager_k, null);

          if (s_mess != "OK")
            throw(new cDBException(s_mess));

          s_mess = oRelTables.Save_t135ressurser_insert(ref ds_object, "LAGER", "U", new_reslager_k, DateTime.Now, DateTime.Now);

          if (s_mess != "OK")
            throw(new cDBException(s_mess));

          bool b_cancelled=false;
          // The image links and then the document links are inserted, both tied to new_reslager_k.
          s_mess = oRelTables.Save_objekt_rel_tekst_insert(ref ds_object, "objekt_rel_tekst_i", new_reslager_k, ref b_cancelled);

          if (s_mess != "OK")
            throw(new cDBException(s_mess));

          s_mess = oRelTables.Save_objekt_rel_tekst_insert(ref ds_object, "objekt_rel_tekst_d", new_reslager_k, ref b_cancelled);

          if (s_mess != "OK")
            throw(new cDBException(s_mess));
   
        }
			
		
        if(ds_object.HasChanges(DataRowState.Deleted))
        {
          bool b_cancelled=false;
          // Child rows are deleted before t90lager so no child row still refers to the location
          // when it is removed.
          s_mess = oRelTables.Save_objekt_rel_tekst_delete(ref ds_object, "objekt_rel_tekst_i", ref b_cancelled);

          if (s_mess != "OK")
            throw(new cDBException(s_mess));

          s_mess = oRelTables.Save_objekt_rel_tekst_delete(ref ds_object, "objekt_rel_tekst_d", ref b_cancelled);

          if (s_mess != "OK")
            throw(new cDBException(s_mess));
          
          s_mess = oRelTables.Save_t135ressurser_delete(ref ds_object);

          if (s_mess != "OK")
            throw(new cDBException(s_mess));

          s_mess = oRelTables.Save_t45reserve_del_pa_lager_delete(ref ds_object);

          if (s_mess != "OK")
            throw(new cDBException(s_mess));

          s_mess = oRelTables.Save_t10bestillings_linje_delete(ref ds_object, "t10bestillings_linje");

          if (s_mess != "OK")
            throw(new cDBException(s_mess));

          s_mess = oRelTables.Save_t90lager_delete(ref ds_object);

          if (s_mess != "OK")
            throw(new cDBException(s_mess));
          
         }

      }
      catch(cDBException e)  
      {  
        // Writes done before the failure are not undone here. DeleteStore wraps Save in a
        // transaction for that.
        s_mess= e.JTMessage;
      }
      catch(Exception e)  
      {  
        s_mess = e.Message;
      }
      finally
      { 
      }



      return s_mess;

    }
    //***************************************************************************************************************
    //***************************************************************************************************************
    public cStore(cDBConn conn)
    {
      // activeconn must be set before CreateDataSet, because that method builds oRelTables from
      // it.
      activeconn = conn;

      CreateDataSet();
    }

    //***************************************************************************************************************
    //***************************************************************************************************************
    public static string AdvancedSearch(cDBConn conn, ref DataSet ds, ArrayList qry_list)
    {
        // Builds the where clause from qry_list for the "LAGER" type and fills the caller's ds
        // table "t90lager". Only a cDBException is caught and returned; other exceptions reach the
        // caller.
        string s_mess = "OK";
 
        try
        {
          string s_sql = "";
          string s_where = BuildAdvancedSearchWhere(qry_list,  "LAGER", "LAGER");

          s_sql = cRelTables.Select_t90lager;
          // Adds the search columns by replacing the text "from t90lager" in the select. This
          // depends on that exact lowercase text in Select_t90lager.
          string s_sql2 = s_sql.Replace("from t90lager", ", 'LAGER' as searchtype, null as searchdato, 'LAGER' as searchkategori from t90lager");
          // AddWhereAnd joins the select that carries the three constant search columns with the
          // built conditions.
          s_sql = cFunctions.AddWhereAnd(s_sql2 , s_where);

          s_mess = conn.GetDataSet(ref ds, "t90lager", s_sql);

          if (s_mess != "OK")
            throw (new cDBException(s_mess));
 
        }
        catch (cDBException exp)
        {
          s_mess = exp.JTMessage;
        }

        return s_mess;
    }
    //***************************************************************************************************************
    //***************************************************************************************************************
    public static string SimpleSearch(cDBConn conn, ref DataSet ds, string s_value,  cUserQuery usr_qry)
    { 
        // A null s_value throws at the length test, and only a cDBException is caught here. A
        // database error is shown and its raw text is still returned.
        string s_mess = "OK";
        try
        {
          string s_sql = "";
  		
          // An empty search value returns "OK" and leaves ds unchanged.
          if(s_value.Length>0)
          {
          	s_sql="";

            s_sql = cObject.BuildSimpleSearchWhere(s_value, usr_qry, "LAGER");
            
            // An empty where clause from BuildSimpleSearchWhere also leaves ds unchanged and
            // returns "OK".
            if(s_sql.Length>0)
            {
              string s_sql2 = cRelTables.Select_t90lager;
              string s_sql3 = s_sql2.Replace("from t90lager", ", 'LAGER' as searchtype, null as searchdato, 'LAGER' as searchkategori from t90lager");
              string s_where = cFunctions.AddWhereAnd(s_sql3, s_sql);

              s_mess = conn.GetDataSet(ref ds, "t90lager", s_where);

              if (s_mess != "OK")
                throw (new cDBException(s_mess));
            }
          }
        }

        catch(cDBException exp)  
        {
          cUserMessage.ShowMessage(exp.JTMessage);
        }

        return s_mess;
    }

    //***************************************************************************************************************
    /// <summary>
    /// Get stores name
    /// </summary>
    /// <param name="conn"></param>
    /// <param name="s_store"></param>
    /// <param name="s_resdel"></param>
    /// <returns></returns>
    //***************************************************************************************************************
    public static String GetStoreName(cDBConn conn, String s_store, string s_resdel)
    {
      // Returns display text, not a status. With no part given it is "reslager_k - navn", for
      // example "A1 - Main". With a part, the reol, seksjon, hylle and skuff of that stock row
      // follow under application-text labels. Errors and an empty s_store give an empty string.
      string s_mess = "OK";
      string txt = "";

      try
      {
        if (s_store.Length > 0)
        {
          if (s_resdel == null || s_resdel.Length == 0)
          {
            s_mess = conn.GetText("select reslager_k || ' - ' || nvl(navn,'') from t90lager where reslager_k = '" + SqlText(s_store) + "'", ref txt);
            if (s_mess != "OK")
              throw new cDBException(s_mess);
          }
          else
          {
            // The four labels come from application texts and are placed straight into the SQL as
            // literal text between the column values.
            string s_sql = "select l.reslager_k || ' - ' || nvl(l.navn,'') || ' - " + cJTApplicationText.GetUserMessage("REPSHELVES") + ": ' || rl.reol || ', " +
                             cJTApplicationText.GetUserMessage("REPSECTION") + ": ' || rl.seksjon || ', " +
                             cJTApplicationText.GetUserMessage("REPSHELF") + ": ' || rl.hylle || ', " +
                             cJTApplicationText.GetUserMessage("REPDRAWER") + ": ' || rl.skuff " + 
                             "from t90lager l, t45reserve_del_pa_lager rl where rl.reslager_k = l.reslager_k and " +
                             "rl.reslager_k = '" + SqlText(s_store) + "' and rl.resdel_k = '" + SqlText(s_resdel) + "'";

            s_mess = conn.GetText(s_sql, ref txt);
            if (s_mess != "OK")
              throw new cDBException(s_mess);

          }
        }
      }
      catch (cDBException e)
      {
        // s_mess is set but not returned, so the caller only sees txt.
        s_mess = e.JTMessage;
      }
      catch (Exception e)
      {
        cUserMessage.ExceptionHandling(e);
      }
      finally
      {
      }
      return txt;
    }

    //***************************************************************************************************************
    /// <summary>
    /// Double single quotes so a value can be placed inside an SQL string literal
    /// </summary>
    /// <param name="s_value"></param>
    /// <returns></returns>
    //***************************************************************************************************************
    private static string SqlText(string s_value)
    {
      // A null value becomes "" so it can still be placed in the SQL text.
      if (s_value == null)
        return "";

      // Example: it's becomes it''s, which the SQL parser reads back as a single quote inside the
      // literal.
      return s_value.Replace("'", "''");
    }

  }

}
