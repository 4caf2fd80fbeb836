/*
 * Computes deformation values for measurement points from database readings. Each computation
 * loads a point's initial coordinates and readings through the stored cDBConn and works out a
 * profile angle with vinkel, which uses getCenter or getEnds and then FinnProfilVinkel.
 * ConvertCoordinates then rotates the horizontal coordinates by that angle.
 * DeformationReportForOneBolt returns per-reading deltas in a DataSet, while
 * CalculateAndInsertValues and InsertValues write rows into chartdata. CalculateAndInsertValues
 * keeps the rotated initial point in the InitNew* and InitDate properties and reads them back in
 * its loop. Most methods report failure as a message string instead of "OK"; some show the message
 * to the user instead.
 */
using System;
using System.Data;
using System.Globalization;
using JTDBConn;
using JTUserMessage;
namespace JTLib
{
	/// <summary>
	/// An instance is tied to one connection, and its InitNew* and InitDate properties keep their
	/// values between calls. Reusing one instance for several points therefore carries the last
	/// stored initial point forward until a call overwrites it.
	/// </summary>
	public class cCalculateValues
	{
		/// <summary>
		/// Connection used for every query and insert in this class, stored exactly as passed to
		/// the constructor.
		/// </summary>
		private cDBConn activeconn;
		/// <summary>
		/// Rotated initial x of the current point, written by CalculateAndInsertValues only when
		/// paramnr is "-5" and read by its SNIT, OPPR, PLAN and TRDF branches.
		/// </summary>
		private double dbl_initnewX;
		private double dbl_initnewY;
		/// <summary>
		/// Initial z is copied unrotated from the stored or earliest reading; the Setning, TRDF and
		/// RELS calculations subtract it.
		/// </summary>
		private double dbl_initnewZ;
		/// <summary>
		/// Date of the initial point: the stored init_date, the earliest reading's date, or today
		/// when neither is known.
		/// </summary>
		private DateTime dt_initDate;

		public cCalculateValues(cDBConn conn)
		{
			this.activeconn = conn;
		}
		public double InitNewX{
			get{return dbl_initnewX;}
			set{dbl_initnewX = value;}
		}
		public double InitNewY{
			get{return dbl_initnewY;}
			set{dbl_initnewY = value;}
		}
		public double InitNewZ{
			get{return dbl_initnewZ;}
			set{dbl_initnewZ = value;}
		}
		public DateTime InitDate{
			get{return dt_initDate;}
			set{dt_initDate = value;}
		}
		/// <summary>
		/// Replaces the "t161tilstander_verdi" table in ds with the point's readings between the
		/// two dates, inclusive by whole day, ordered by date. A null date becomes sysdate and a
		/// null coordinate becomes 0. Errors are shown to the user and not rethrown, so the caller
		/// continues with whatever the table then holds.
		/// </summary>
		public void GetValuesForOnePoint(ref DataSet ds, string s_tilst_objectid, DateTime d_fradato, DateTime d_tildato){
			string retval="OK";
			try
			{
				if(ds.Tables["t161tilstander_verdi"]!=null)
				{
					// Clearing first means that, after a reload into the same DataSet, the table
					// holds only this call's rows.
					ds.Tables["t161tilstander_verdi"].Clear(); 
				}
				// Both sides are converted to Julian day numbers with 'J', so the time of day is
				// ignored; a reading at 14:30 on the to-date still passes. The C# format
				// dd.MM.yyyy matches the to_date mask. A non-numeric object id makes SqlId throw a
				// cDBException, which the first catch shows.
				retval = activeconn.GetDataSet(ref ds, "t161tilstander_verdi", "select nvl(avlest_dato, sysdate) avlest_dato, nvl(x_verdi,0) x_verdi, nvl(y_verdi,0) y_verdi, nvl(z_verdi,0) z_verdi from t161tilstander_verdi where tilst_objectid = " + SqlId(s_tilst_objectid) + " and to_number(to_char(avlest_dato,'J')) >= to_number(to_char(to_date('" + d_fradato.ToString("dd.MM.yyyy") +"','dd.mm.yyyy'),'J'))  and to_number(to_char(avlest_dato,'J')) <= to_number(to_char(to_date('" + d_tildato.ToString("dd.MM.yyyy") +"','dd.mm.yyyy'),'J')) order by avlest_dato");
				if(retval!="OK")
				{
					cDBException eDb = new cDBException(retval);
					throw eDb;
				}
			}
			catch(cDBException eDb)
			{
				cUserMessage.ShowMessage(eDb.JTMessage);
			}
			catch(Exception ex)
			{
				cUserMessage.ShowMessage(ex.Message);
			}
		}
		/// <summary>
		/// Finds the point's earliest and latest reading dates, fills in defaults when there are
		/// none, and passes that range to the date-range overload. Errors are shown to the user,
		/// and the failing message, or "OK", is returned.
		/// </summary>
		public string DeformationReportForOneBolt(string s_tilst_objectid, string s_uts_objectid, ref DataSet test)
		{
			string s_date_min = string.Empty;
			string s_date_max = string.Empty;
			DateTime dt_fromdate;
			DateTime dt_todate;
			string retval = "OK";
			try{
				// Find the minimum date
				retval =  activeconn.GetText("select min(avlest_dato) from t161tilstander_verdi where tilst_objectid = " + SqlId(s_tilst_objectid), ref s_date_min);
				if(retval!="OK")
				{
					cDBException eDb = new cDBException(retval);
					throw eDb;
				}
				// Find the maximum date
				retval =  activeconn.GetText("select max(avlest_dato) maks_dato from t161tilstander_verdi where tilst_objectid = " + SqlId(s_tilst_objectid), ref s_date_max);
				if(retval!="OK")
				{
					cDBException eDb = new cDBException(retval);
					throw eDb;
				}
				// A point with no readings yields an empty text here, so the range then starts at
				// 01.01.1950.
				if(s_date_min == null || (s_date_min != null && s_date_min.Trim() == string.Empty))
				{
					s_date_min = "01.01.1950";
				}
				if(s_date_max == null || (s_date_max != null && s_date_max.Trim() == string.Empty))
				{
					// Today is formatted with the current culture, so Convert.ToDateTime below can
					// parse it back under the same culture.
					s_date_max = DateTime.Today.ToString();
				}
				// The min and max texts are parsed with the current culture, so the database's
				// date text must be readable in that culture or the conversion throws into the
				// catch.
				dt_fromdate = Convert.ToDateTime(s_date_min);
				dt_todate = Convert.ToDateTime(s_date_max);
				retval = DeformationReportForOneBolt(s_tilst_objectid, s_uts_objectid, dt_fromdate, dt_todate, ref test);
				if(retval!="OK")
				{
					// A failure in the inner overload arrives only as a message string, so it is
					// rethrown as a plain Exception and shown by the second catch. retval still
					// holds that message when it is returned.
					Exception eDb = new Exception(retval);
					throw eDb;
				}
			}
			catch(cDBException eDb)
			{
				cUserMessage.ShowMessage(eDb.JTMessage,cStartData.JTFormTitle);
			}
			catch(Exception ex)
			{
				cUserMessage.ShowMessage(ex.Message,cStartData.JTFormTitle);
			}
			return retval;
		}
		/// <summary>
		/// Adds to test a copy of the point's readings table with three extra columns: DELTAX,
		/// DELTAY and SETNING. These hold each reading's offset from the initial point, both
		/// rotated by the profile angle. Errors are caught and returned as the message and are not
		/// shown. When the point has no t160tilstander row, "OK" is returned and test is left
		/// unchanged.
		/// </summary>
		public string DeformationReportForOneBolt(string s_tilst_objectid, string s_uts_objectid, DateTime dt_fromdate, DateTime dt_todate, ref DataSet test)
		{
			string retval = "OK";
			try
			{
				DateTime dt_olddatechanged = DateTime.Today;
				DateTime dt_initdateol = DateTime.Today;
				DateTime dt_date;
				DataSet ds_newset   = new DataSet();
				DataTable dt_data;
				DataRow dr_row;
				double dbl_vinkelx = 0;
				double dbl_initoldx = 0;
				double dbl_initoldy = 0;
				double dbl_initoldz = 0;
				double dbl_initoldverdi = 0;
				double dbl_x_ver = 0;
				double dbl_y_ver=0;
				double dbl_z_ver=0;
				double dbl_initnewx = 0;
				double dbl_initnewy=0;
				double dbl_initnewz=0;
				double dbl_newx_ver=0;
				double dbl_newy_ver=0;
				double dbl_newz_ver=0;
				double dbl_delta_x=0;
				double dbl_delta_y=0;
				double dbl_setning=0;
				double dbl_deltax_rounded=0;
				double dbl_deltay_rounded=0;
				double dbl_setning_rounded=0;
				// The table must be named "t160_initcoord" because vinkel reads row 0 of that
				// table from the same DataSet.
				retval = activeconn.GetDataSet(ref ds_newset, "t160_initcoord", "select nvl(init_x,0) init_x, nvl(init_y,0) init_y, nvl(init_z,0) init_z, nvl(init_date,null) init_date, paramnr, nvl(bolt_damhoyde,0) bolt_damhoyde from t160tilstander where objectid = " + SqlId(s_tilst_objectid)); 
				if(retval!="OK")
				{
					Exception eDb = new Exception(retval);
					throw eDb;
				}
				if(ds_newset.Tables["t160_initcoord"].Rows.Count>0)
				{
					// Convert.ToInt32 throws for a non-integer equipment id, which ends the method
					// with that message.
					dbl_vinkelx = vinkel(ref ds_newset, Convert.ToInt32(s_uts_objectid), s_tilst_objectid);
					dbl_initoldx = Convert.ToDouble(ds_newset.Tables[0].Rows[0]["init_x"].ToString());
					dbl_initoldy = Convert.ToDouble(ds_newset.Tables[0].Rows[0]["init_y"].ToString());
					dbl_initoldz = Convert.ToDouble(ds_newset.Tables[0].Rows[0]["init_z"].ToString());
					// When init_date cannot be parsed, TryParse sets the date to
					// DateTime.MinValue. The copy taken on the next line lets the code detect
					// afterwards whether getInitKoord replaced it.
					Boolean isparse = DateTime.TryParse(ds_newset.Tables[0].Rows[0]["init_date"].ToString(), out dt_olddatechanged);
					dt_initdateol = dt_olddatechanged;
					// All three stored coordinates being zero is taken as "no initial point
					// stored", so the earliest reading is used instead. That fallback gives zeros
					// and today when there are no readings at all.
					if(dbl_initoldx==0 && dbl_initoldy==0 && dbl_initoldz==0)
					{
						retval = getInitKoord(ds_newset, s_tilst_objectid, ref dbl_initoldx, ref dbl_initoldy, ref dbl_initoldz, ref dbl_initoldverdi, ref dt_olddatechanged);
						if(retval!="OK")
						{
							Exception eDb = new Exception(retval);
							throw eDb;
						}
					}
					// If nothing were parsed and the old date is the same as the new one, then it means that the date has not been saved
					if(!isparse && dt_initdateol==dt_olddatechanged)
					{
						dt_olddatechanged = DateTime.Today;
					}
					// The initial point is rotated with the same angle as every reading, so the
					// subtractions below are made in the rotated frame; z is never rotated.
					this.ConvertCoordinates(dbl_initoldx, dbl_initoldy, ref dbl_initnewx, ref dbl_initnewy, dbl_vinkelx);
					dbl_initnewz =dbl_initoldz;

					// GetValuesForOnePoint shows its own errors. If it fails before the table
					// exists, dt_data is null and Copy throws, and the catch returns that message.
					GetValuesForOnePoint(ref ds_newset, s_tilst_objectid, dt_fromdate, dt_todate);			
			
					// Sorterer på måledato (tidligste først) og skriver ut
					dt_data=ds_newset.Tables["t161tilstander_verdi"];
					DataTable dt_newdatatable  = new DataTable();
					// The copy gets the new columns and edits while ds_newset's table stays as
					// loaded. test must not already hold a table with this name, or Tables.Add
					// below throws a DuplicateNameException, which is returned as the message.
					dt_newdatatable = dt_data.Copy();
					dt_newdatatable.Columns.Add("DELTAX",System.Type.GetType("System.Decimal"));
					dt_newdatatable.Columns.Add("DELTAY",System.Type.GetType("System.Decimal"));
					dt_newdatatable.Columns.Add("SETNING",System.Type.GetType("System.Decimal"));
					for(int i=0; i<dt_newdatatable.Rows.Count; i++)
					{   
						dr_row = dt_newdatatable.Rows[i];
						dbl_x_ver = Convert.ToDouble(dr_row["x_verdi"].ToString());
						dbl_y_ver = Convert.ToDouble(dr_row["y_verdi"].ToString());
						dbl_z_ver = Convert.ToDouble(dr_row["z_verdi"].ToString());
						this.ConvertCoordinates(dbl_x_ver, dbl_y_ver, ref dbl_newx_ver, ref dbl_newy_ver, dbl_vinkelx);
						dbl_newz_ver = dbl_z_ver;
						dbl_delta_x = dbl_newx_ver - dbl_initnewx;
						dbl_delta_y = dbl_newy_ver - dbl_initnewy;
						dbl_setning = dbl_newz_ver - dbl_initnewz;

						// The report puts the rotated y delta in DELTAX and the negated rotated x
						// delta in DELTAY, each rounded to 3 decimals. Example: init (10, 20) and
						// reading (10.5, 19.8) give delta_x 0.5 and delta_y −0.2, so DELTAX is
						// −0.2 and DELTAY is −0.5.
						dbl_deltax_rounded = Math.Round(dbl_delta_y, 3);
						dbl_deltay_rounded = Math.Round((-1)*dbl_delta_x, 3);
						dbl_setning_rounded = Math.Round(dbl_setning, 3);
						// Vi endrer og skriver ut raden
						dr_row.BeginEdit();
						// The rounded values are written as strings and converted by the Decimal
						// columns on assignment.
						dr_row["DELTAX"] = dbl_deltax_rounded.ToString();
						dr_row["DELTAY"] = dbl_deltay_rounded.ToString();
						dr_row["SETNING"] = dbl_setning_rounded.ToString();
						dr_row.EndEdit();
					}
					test.Tables.Add(dt_newdatatable);
				}
			}
			catch(Exception ex)
			{
				retval = ex.Message;
			}
			return retval;
		}
		/// <summary>
		/// Inserts one chartdata row per row of dt_values, with x_axe always 0, the reading date
		/// text as x_timeaxe and verdi as y_axe. A failed insert throws out of the method without
		/// being caught here, and rows inserted before it are not undone here. An empty table
		/// returns "OK" without touching the database.
		/// </summary>
		public string InsertValues(string s_malepkt_navn, string s_serieno, 
			string s_markerkind, ref DataTable dt_values)
		{
			string retval="OK";
			DataSet ds_t160s = new DataSet();
			DataRow dr_values;
			DateTime d_avlest_dato;
			double dbl_y_axe=0.0;
			double dbl_x_axe=0.0;
			string s_curvenavn=s_malepkt_navn;
			string s_avlest_dato=string.Empty;
			//denne gjelder for todimensjonal
			for(int i=0;i<dt_values.Rows.Count;i++)
			{   
				dr_values = dt_values.Rows[i];
				s_avlest_dato = dr_values["avlest_dato"].ToString();
				dbl_y_axe = Convert.ToDouble(dr_values["verdi"].ToString());
				// The placeholders are positional, so the NewParameterValue calls must stay in the
				// same order as the column list.
				activeconn.NewInsertCommand("insert into chartdata (x_axe, x_timeaxe, y_axe, curvename, serieno, markerkind) values (?, ?, ?, ?, ?, ?)"); 
				activeconn.NewParameterValue("Insert", "x_axe", "double", 0, dbl_x_axe);
				// Here the date goes in as text with size 70, whereas CalculateAndInsertValues
				// passes a DateTime with size 0.
				activeconn.NewParameterValue("Insert", "x_timeaxe", "date", 70, s_avlest_dato);
				activeconn.NewParameterValue("Insert", "y_axe", "double", 0, dbl_y_axe);
				activeconn.NewParameterValue("Insert", "curvename", "varchar2", 255, s_curvenavn);
				activeconn.NewParameterValue("Insert", "serieno", "int", 0, s_serieno);
				activeconn.NewParameterValue("Insert", "markerkind", "varchar2", 2, s_markerkind);

				int i_chartid = -1;
				retval = activeconn.ExecuteInsertSQL(ref  i_chartid);
				if(retval!="OK")
				{
					Exception eDb = new Exception(retval);
					throw eDb;
				}
			}
			return retval;
		}
		/// <summary>
		/// Loads the point's t160tilstander row and chooses the rotation angle. For paramnr "-5" it
		/// stores the rotated initial point in the properties. It then computes one chart x/y pair
		/// per row of dt_values according to s_charttype and s_akse and inserts each pair into
		/// chartdata. Returns "OK" or the error message. When there is no t160tilstander row, the
		/// not-found message is returned.
		/// </summary>
		public string CalculateAndInsertValues(string s_malepkt_navn, string s_serieno, string s_charttype, string s_tilst_objectid,
			string s_uts_objectid, string s_akse, string s_vinkelfrakartX, string s_malestakk, string s_nullpunktX,
			string s_nullpunktY, string s_nullpunktZ, string s_enmalingprmnd, string s_profilkurvetype, string s_markerkind,
			ref DataTable dt_values, ref DataTable dt_values_sec)
		{
			string retval="OK";
			Boolean verdifunnet = false;
			Boolean verdifunnet_sec = false;
			double dbl_initnewx = 0;
			double dbl_initnewy = 0;
			double dbl_initnewz = 0;
			double dbl_initoldx = 0;
			double dbl_initoldy = 0;
			double dbl_initoldz = 0;
			double dbl_initoldverdi = 0;
			DateTime dt_olddatechanged = DateTime.Today;
			DateTime dt_initdateol = DateTime.Today;
			DateTime dt_avlest_dato = DateTime.Today;
			double dbl_x_ver = 0;
			double dbl_y_ver = 0;
			double dbl_z_ver = 0;
			double dbl_old_x_ver = 0;
			double dbl_old_y_ver = 0;
			double dbl_new_x_ver = 0;
			double dbl_new_y_ver = 0;
			double dbl_new_z_ver = 0;
			double dbl_delta_x = 0;
			double dbl_delta_y = 0;
			double dbl_r = 0;
			double dbl_vinkelx = 0;
			double dbl_deltaw_rounded = 0;//denne er nødvendig for at knytte til den andre aksen i seksjoner og planer; den brukes imidlertid ikke i beregningen av trend og min/maks verdier
			// These string parameters are converted with the current culture before the try, so a
			// non-numeric value throws out of the method instead of being returned as a message.
			double dbl_maletakkje = Convert.ToDouble(s_malestakk);
			double dbl_nullpkt_x = Convert.ToDouble(s_nullpunktX);
			double dbl_nullpkt_y = Convert.ToDouble(s_nullpunktY);
			double dbl_nullpkt_z = Convert.ToDouble(s_nullpunktZ);
			string s_curvenavn = s_malepkt_navn;
			string s_year = string.Empty;
			string s_month = string.Empty;
			string s_year_old = string.Empty;
			string s_month_old = string.Empty;
			DataSet ds_t160s  =  new DataSet();
			try{
				retval = activeconn.GetDataSet(ref ds_t160s, "t160_initcoord", "select nvl(init_x,0) init_x, nvl(init_y,0) init_y, nvl(init_z,0) init_z, nvl(init_date,null) init_date, paramnr, nvl(bolt_damhoyde,0) bolt_damhoyde from t160tilstander where objectid = " + SqlId(s_tilst_objectid)); 
				if(retval!="OK")
				{
					Exception eDb = new Exception(retval);
					throw eDb;
				}
				if(ds_t160s.Tables["t160_initcoord"].Rows.Count>0)
				{
					// The angle comes from the dam part's geometry only for chart types other than
					// PLAN, SNIT and OPPR combined with the axis Setning, Normal or Parallell.
					// Every other combination takes the angle passed in s_vinkelfrakartX.
					if(s_charttype != "PLAN" && s_charttype != "SNIT" && s_charttype != "OPPR")
					{
						if(s_akse == "Setning" || s_akse == "Normal" || s_akse == "Parallell")
						{
							dbl_vinkelx = vinkel(ref ds_t160s, Convert.ToInt32(s_uts_objectid), s_tilst_objectid);
						}
						else
						{
							dbl_vinkelx = Convert.ToDouble(s_vinkelfrakartX);
						}
					}
					else
					{
						dbl_vinkelx = Convert.ToDouble(s_vinkelfrakartX);
					}
					// bolt_damhoyde is the divisor for relative settlement in the RELS branch; a
					// zero value is handled there.
					dbl_r = Convert.ToDouble(ds_t160s.Tables[0].Rows[0]["bolt_damhoyde"].ToString());
					DataRow dr_values;
					DataRow dr_values_sec;
					string s_paramnr = ds_t160s.Tables[0].Rows[0]["paramnr"].ToString();
					// The initial point and the properties are refreshed only when paramnr is
					// "-5". For any other value the properties keep what an earlier call left, or
					// 0 on a new instance, and all deltas below are taken from that.
					if(ds_t160s.Tables[0].Rows[0]["paramnr"].ToString() == "-5"){
						dbl_initoldx = Convert.ToDouble(ds_t160s.Tables[0].Rows[0]["init_x"].ToString());
						dbl_initoldy = Convert.ToDouble(ds_t160s.Tables[0].Rows[0]["init_y"].ToString());
						dbl_initoldz = Convert.ToDouble(ds_t160s.Tables[0].Rows[0]["init_z"].ToString());
					Boolean isparse = DateTime.TryParse(ds_t160s.Tables[0].Rows[0]["init_date"].ToString(), out dt_olddatechanged);
					dt_initdateol = dt_olddatechanged;
					if(dbl_initoldx==0 && dbl_initoldy==0 && dbl_initoldz==0)
					{
						retval = getInitKoord(ds_t160s, s_tilst_objectid, ref dbl_initoldx, ref dbl_initoldy, ref dbl_initoldz, ref dbl_initoldverdi, ref dt_olddatechanged);
						if(retval!="OK")
						{
							Exception eDb = new Exception(retval);
							throw eDb;
						}
					}
						// If nothing were parsed and the old date is the same as the new one, then it means that the date has not been saved
						if(!isparse && dt_initdateol==dt_olddatechanged)
						{
							dt_olddatechanged = DateTime.Today;
						}
						this.ConvertCoordinates(dbl_initoldx, dbl_initoldy, ref dbl_initnewx, ref dbl_initnewy, dbl_vinkelx);
						dbl_initnewz =dbl_initoldz;
						this.InitNewX = dbl_initnewx;
						this.InitNewY = dbl_initnewy;
						this.InitNewZ = dbl_initnewz;
						this.InitDate = dt_olddatechanged;
					}
					// Variables such as dbl_x_ver, dbl_delta_x and verdifunnet are declared
					// outside this loop, so a branch that does not set one uses the value from the
					// previous row.
					for(int i=0;i<dt_values.Rows.Count;i++)
					{   
						dr_values = dt_values.Rows[i];
						dt_avlest_dato = Convert.ToDateTime(dr_values["avlest_dato"].ToString());
						s_year = dt_avlest_dato.Year.ToString();
						s_month = dt_avlest_dato.Month.ToString();
						// For VMOL and SMOV the x value comes from this row, and the y value comes
						// from the row of dt_values_sec with exactly the same date and time. Axis
						// X uses verdi, and Setning uses z minus InitNewZ.
						if(s_charttype == "VMOL" || s_charttype == "SMOV")
						{
							if(s_akse == "X")
							{
								dbl_x_ver = Convert.ToDouble(dr_values["verdi"].ToString());
							}
							else if(s_akse == "Setning")
							{
								dbl_z_ver = Convert.ToDouble(dr_values["z_verdi"].ToString());
								dbl_x_ver = dbl_z_ver - this.InitNewZ;
							}
							for(int j=0;j<dt_values_sec.Rows.Count;j++)
							{   
								dr_values_sec = dt_values_sec.Rows[j];
								// With "J", only the first row of each calendar month that finds a
								// date match is charted. Example: two January rows both matching →
								// the first sets verdifunnet_sec, the second skips the search and
								// inserts nothing. The flag resets when a row from another month
								// arrives.
								if(s_enmalingprmnd == "J")
								{
									if(s_year_old != s_year || s_month_old != s_month)
									{
										verdifunnet_sec = false;
									}
									if(!verdifunnet_sec)
									{
										if(dt_avlest_dato == Convert.ToDateTime(dr_values_sec["avlest_dato"].ToString()))
										{
											dbl_y_ver = Convert.ToDouble(dr_values_sec["verdi"].ToString());
											verdifunnet_sec = true;
											verdifunnet = true;
										}
									}
									s_year_old = s_year;
									s_month_old = s_month;
								}
								else
								{
									// Without "J", every match overwrites dbl_y_ver, so the last
									// matching row of dt_values_sec wins.
									if(dt_avlest_dato == Convert.ToDateTime(dr_values_sec["avlest_dato"].ToString()))
									{
										dbl_y_ver = Convert.ToDouble(dr_values_sec["verdi"].ToString());
										verdifunnet = true;
									}
								}
							}
							if(verdifunnet)
							{
								activeconn.NewInsertCommand("insert into chartdata (x_axe, x_timeaxe, y_axe, curvename, serieno, markerkind) values (?, ?, ?, ?, ?, ?)"); 
								activeconn.NewParameterValue("Insert", "x_axe", "double", 0, dbl_x_ver);
								activeconn.NewParameterValue("Insert", "x_timeaxe", "date", 0, dt_avlest_dato);
								activeconn.NewParameterValue("Insert", "y_axe", "double", 0, dbl_y_ver);
								activeconn.NewParameterValue("Insert", "curvename", "varchar2", 255, s_curvenavn);
								activeconn.NewParameterValue("Insert", "serieno", "int", 0, s_serieno);
								activeconn.NewParameterValue("Insert", "markerkind", "varchar2", 2, s_markerkind);

								int i_chartid = -1;
								retval = activeconn.ExecuteInsertSQL(ref  i_chartid);
								if(retval!="OK")
								{
									Exception eDb = new Exception(retval);
									throw eDb;
								}
								// Resetting the flag keeps the shared insert after the branches
								// from writing this row a second time and stops the next row from
								// inserting without its own match.
								verdifunnet = false;
							}
						}
						else if(s_charttype == "SNIT" || s_charttype == "OPPR" || s_charttype == "PLAN")
						{
							// SNIT, OPPR and PLAN chart every row, using the rotated position
							// relative to the initial point.
							verdifunnet = true;
							dbl_old_x_ver = Convert.ToDouble(dr_values["x_verdi"].ToString());
							dbl_old_y_ver = Convert.ToDouble(dr_values["y_verdi"].ToString());
							dbl_z_ver = Convert.ToDouble(dr_values["z_verdi"].ToString());
							this.ConvertCoordinates(dbl_old_x_ver, dbl_old_y_ver, ref dbl_new_x_ver, ref dbl_new_y_ver, dbl_vinkelx);
							dbl_new_z_ver = dbl_z_ver;
							// The offset from the initial point is multiplied by malestakk, added
							// back to the initial value and shifted by the zero point. Example:
							// new x 105, init 100, scale 10, zero point 50 → (5×10+100)−50 = 100.
							dbl_delta_x = (((dbl_new_x_ver - this.InitNewX)*dbl_maletakkje)+this.InitNewX)-dbl_nullpkt_x;
							dbl_delta_y = (((dbl_new_y_ver - this.InitNewY)*dbl_maletakkje) + this.InitNewY) - dbl_nullpkt_y;
							dbl_deltaw_rounded = (((dbl_new_z_ver - this.InitNewZ)*dbl_maletakkje) + this.InitNewZ) - dbl_nullpkt_z;
							// SNIT plots the x result against the z result, OPPR the y result
							// against z, and PLAN x against y.
							if(s_charttype == "SNIT")
							{
								dbl_x_ver = dbl_delta_x;
								dbl_y_ver = dbl_deltaw_rounded;
							}
							else if(s_charttype == "OPPR")
							{
								dbl_x_ver = dbl_delta_y;
								dbl_y_ver = dbl_deltaw_rounded;
							}
							else if(s_charttype == "PLAN")
							{
								dbl_x_ver = dbl_delta_x;
								dbl_y_ver = dbl_delta_y;
							}
						}
						else if(s_charttype == "TRDF" || s_charttype == "RELS")
						{
							verdifunnet = true;
							dbl_old_x_ver = Convert.ToDouble(dr_values["x_verdi"].ToString());
							dbl_old_y_ver = Convert.ToDouble(dr_values["y_verdi"].ToString());
							dbl_z_ver = Convert.ToDouble(dr_values["z_verdi"].ToString());
							this.ConvertCoordinates(dbl_old_x_ver, dbl_old_y_ver, ref dbl_new_x_ver, ref dbl_new_y_ver, dbl_vinkelx);
							// TRDF computes all three deltas, whereas RELS computes only the z
							// delta. For RELS with axis Parallell or Normal, dbl_delta_x and
							// dbl_delta_y therefore keep earlier values, but the RELS step below
							// overrides dbl_y_ver anyway.
							if(s_charttype == "TRDF")
							{
								dbl_delta_x = dbl_new_x_ver - this.InitNewX;
								dbl_delta_y = dbl_new_y_ver - this.InitNewY;
								dbl_deltaw_rounded = dbl_z_ver - this.InitNewZ;
							}
							else if(s_charttype == "RELS")
							{
								dbl_deltaw_rounded = dbl_z_ver - this.InitNewZ;
							}
							// Each axis choice fully rewrites the curve name with its prefix, so
							// the name set for one row does not build up across rows.
							if(s_akse == "Setning")
							{
								dbl_y_ver = dbl_deltaw_rounded;
								s_curvenavn = "Setning:" + s_malepkt_navn;
							}
							else if(s_akse == "Parallell")
							{
								// Parallell uses the negated rotated x delta and Normal the
								// rotated y delta, the same pairing as DELTAY and DELTAX in the
								// bolt report.
								dbl_y_ver = (-1)*dbl_delta_x;
								s_curvenavn = "Forskyvning tangentiellt:" + s_malepkt_navn;
							}
							else if(s_akse == "Normal")
							{
								dbl_y_ver = dbl_delta_y;
								s_curvenavn = "Forskyvning radiellt:" + s_malepkt_navn;
							}
							else
							{
								dbl_y_ver = dbl_deltaw_rounded;
							}
							if(s_charttype == "RELS")
							{
								if(dbl_r == 0)
								{
									dbl_y_ver = 0;
								}
								else
								{
									// Relative settlement is the negated z delta as a percentage
									// of bolt_damhoyde. Example: a z delta of −0.02 with a height
									// of 40 gives 0.05; a height of 0 gives 0 instead of a
									// division.
									double dbl_relsetning = dbl_deltaw_rounded/dbl_r*100*(-1);
									dbl_y_ver = dbl_relsetning;
								}
							}
							// Chart values are rounded to 4 decimals, one more than in the bolt
							// report.
							dbl_y_ver = Math.Round(dbl_y_ver, 4);
						}
						// For TRDF and RELS, dbl_x_ver is not set in this iteration, so x_axe
						// carries its last value, which is 0 unless set earlier in this call.
						// Chart types not listed above never set verdifunnet, so they insert
						// nothing.
						if(verdifunnet)
						{
							activeconn.NewInsertCommand("insert into chartdata (x_axe, x_timeaxe, y_axe, curvename, serieno, markerkind) values (?, ?, ?, ?, ?, ?)"); 
							activeconn.NewParameterValue("Insert", "x_axe", "double", 0, dbl_x_ver);
							activeconn.NewParameterValue("Insert", "x_timeaxe", "date", 0, dt_avlest_dato);
							activeconn.NewParameterValue("Insert", "y_axe", "double", 0, dbl_y_ver);
							activeconn.NewParameterValue("Insert", "curvename", "varchar2", 255, s_curvenavn);
							activeconn.NewParameterValue("Insert", "serieno", "int", 0, s_serieno);
							activeconn.NewParameterValue("Insert", "markerkind", "varchar2", 2, s_markerkind);

							int i_chartid = -1;
							retval = activeconn.ExecuteInsertSQL(ref  i_chartid);
							if(retval!="OK")
							{
								Exception eDb = new Exception(retval);
								throw eDb;
							}
						}
					}
				}
				else
				{
					throw new Exception("Fant ikke målepunkt i database!");
				}
			}
			catch(cDBException eDbe){
				// Errors end the loop and are returned as text; chartdata rows inserted before the
				// failure remain.
				retval = eDbe.JTMessage;
			}
			catch(Exception e){
				retval = e.Message;
			}
			return retval;
		}
		/// <summary>
		/// Returns the profile angle in degrees for a measurement point, taking the method from the
		/// dam part's utstyr_k. For "KRUM" it is the bearing from the stored center to the point's
		/// initial position; for "RETTLINJET" it is the bearing between the two stored end points.
		/// Any error is shown to the user and 0 is returned, and ConvertCoordinates treats 0 as no
		/// rotation.
		/// </summary>
		public double vinkel(ref  DataSet ds, int damdelid, string s_maleid){
			double dbl_vinkelx = 0;
			string retval="OK";
			string s_kurve = string.Empty;
			try{
				DataSet ds_TEKN = new DataSet();
				double dbl_initx = 0;
				double dbl_inity = 0;
				double dbl_initz = 0;
				DateTime initolddate  = DateTime.Today;
				double dbl_x_pos_center = 0;
				double dbl_y_pos_center = 0;
				double dbl_z_pos_center = 0;
				double dbl_initoldverdi = 0;
				string s_tekn_verdi = string.Empty;
				string s_tekn_verdi1 = string.Empty;
				string s_tekn_verdi2 = string.Empty;
				double dbl_x_pos_1 = 0;
				double dbl_y_pos_1 = 0;
				double dbl_z_pos_1 = 0;
				double dbl_x_pos_2 = 0;
				double dbl_y_pos_2 = 0;
				double dbl_z_pos_2 = 0;
				Boolean wasdouble = false;
				// Only init_x is tested here, whereas the callers fall back to the earliest
				// reading only when x, y and z are all zero.
				if(Convert.ToDouble(ds.Tables["t160_initcoord"].Rows[0]["init_x"].ToString()) == 0)
				{
					getInitKoord(ds, s_maleid, ref dbl_initx, ref dbl_inity, ref dbl_initz, ref dbl_initoldverdi, ref initolddate);
				}
				else
				{
					dbl_initx = Convert.ToDouble(ds.Tables["t160_initcoord"].Rows[0]["init_x"].ToString());
					dbl_inity = Convert.ToDouble(ds.Tables["t160_initcoord"].Rows[0]["init_y"].ToString());
					dbl_initz = Convert.ToDouble(ds.Tables["t160_initcoord"].Rows[0]["init_z"].ToString());
				}
				// damdelid is an int, so only its digits are appended to the query.
				retval = activeconn.GetText("select utstyr_k from utstyr where objid = " + damdelid, ref  s_kurve);
				if(retval!="OK")
				{
					Exception eDbt = new Exception(retval);
					throw eDbt;
				}
				if(s_kurve == "KRUM")
				{
					retval = getCenter(damdelid.ToString(), ref dbl_x_pos_center, ref dbl_y_pos_center, ref dbl_z_pos_center);
					if(retval!="OK")
					{
						Exception eDbt = new Exception(retval);
						throw eDbt;
					}
					// The center is the origin (x0, y0) and the initial point the target (x1, y1)
					// of the bearing.
					dbl_vinkelx = FinnProfilVinkel(dbl_x_pos_center, dbl_y_pos_center, dbl_initx, dbl_inity);
				}
				else if(s_kurve == "RETTLINJET")
				{
					retval = getEnds(damdelid.ToString(), ref dbl_x_pos_1, ref dbl_y_pos_1, ref dbl_z_pos_1, ref dbl_x_pos_2, ref dbl_y_pos_2, ref dbl_z_pos_2);
					if(retval!="OK")
					{
						Exception eDbt = new Exception(retval);
						throw eDbt;
					}
					// The end coordinates are passed in (y, x) order, so x and y swap roles
					// compared with the KRUM call.
					dbl_vinkelx = FinnProfilVinkel(dbl_y_pos_1, dbl_x_pos_1, dbl_y_pos_2, dbl_x_pos_2);
				}
				else
				{
					throw new Exception("Ugyldig damform! Den må være enten Krum eller rettlinjet!");
				}
			}
			catch(cDBException eDb)
			{
				cUserMessage.ShowMessage(eDb.JTMessage);
			}
			catch(Exception ex)
			{
				cUserMessage.ShowMessage(ex.Message);
			}
			return dbl_vinkelx;
		}
		/// <summary>
		/// Returns through the ref parameters the first row, in database order, of the point's
		/// readings at its earliest reading date. This is loaded into ds as table "t161_initcoord".
		/// With no readings it sets zeros and today. On error it returns the message, and the ref
		/// values keep whatever they held before.
		/// </summary>
		public string getInitKoord(DataSet ds, string s_maleid, ref double initoldx, ref double initoldy, ref double initoldz, ref double initoldverdi, ref DateTime initolddate)
		{
			string retval = "OK";
			try{
				// Clearing ensures that row 0 below comes from this query and not from an earlier
				// load into the same DataSet.
				if(ds.Tables["t161_initcoord"]!=null)
				{
					ds.Tables["t161_initcoord"].Clear(); 
				}
				retval = activeconn.GetDataSet(ref ds, "t161_initcoord", "select nvl(t1.x_verdi,0) x_verdi, nvl(t1.y_verdi,0) y_verdi, nvl(t1.z_verdi,0) z_verdi, nvl(t1.verdi,0) verdi, nvl(avlest_dato, sysdate) avlest_dato from t161tilstander_verdi t1 where t1.avlest_dato=(select min(t2.avlest_dato) from t161tilstander_verdi t2 where t2.tilst_objectid=" + SqlId(s_maleid) + ") and t1.tilst_objectid=" + SqlId(s_maleid)); 
				if(retval!="OK")
				{
					Exception eDb = new Exception(retval);
					throw eDb;
				}
				if(ds.Tables["t161_initcoord"].Rows.Count>0)
				{
					initoldx = Convert.ToDouble(ds.Tables["t161_initcoord"].Rows[0]["x_verdi"].ToString());
					initoldy = Convert.ToDouble(ds.Tables["t161_initcoord"].Rows[0]["y_verdi"].ToString());
					initoldz = Convert.ToDouble(ds.Tables["t161_initcoord"].Rows[0]["z_verdi"].ToString());
					initoldverdi = Convert.ToDouble(ds.Tables["t161_initcoord"].Rows[0]["verdi"].ToString());
					initolddate = Convert.ToDateTime(ds.Tables["t161_initcoord"].Rows[0]["avlest_dato"].ToString());
				}
				else
				{
					initoldx = 0;
					initoldy = 0;
					initoldz = 0;
					initoldverdi = 0;
					initolddate = DateTime.Today;
				}
			}catch(cDBException eDb){
				retval = eDb.JTMessage;
			}
			catch(Exception e){
				retval = e.Message;
			}
			return retval;
		}
		/// <summary>
		/// Reads the dam part's center as the t137uts_tekn values with tek_nr 7, 8 and 9 for x, y
		/// and z. Each value is parsed to a double and returned through the ref parameters. Returns
		/// "OK" or the first error message, and the coordinates read before the failure stay set.
		/// </summary>
		public string getCenter(string s_damdelid, ref double dbl_x_pos_center, ref double dbl_y_pos_center, ref double dbl_z_pos_center)
		{
			string retval = "OK";
			string s_center_pos_x = string.Empty;
			string s_center_pos_y = string.Empty;
			string s_center_pos_z = string.Empty;
			Boolean wasdouble = false;
			try
			{
				retval = activeconn.GetText("select nvl(tekn_verdi, 0) tekn_verdi from t137uts_tekn where tek_nr = 7 and objid = " + SqlId(s_damdelid), ref  s_center_pos_x);
				if(retval!="OK")
				{
					Exception eDbt = new Exception(retval);
					throw eDbt;
				}
				// Each text is first tried with a dot and then with a comma as the decimal
				// separator. The first form that TryParse accepts under the current culture is
				// kept; when neither works, the method fails with the coordinate's message.
				s_center_pos_x = s_center_pos_x.Replace(',', '.');
				wasdouble  = double.TryParse(s_center_pos_x, out dbl_x_pos_center);
				if(!wasdouble)
				{
					s_center_pos_x = s_center_pos_x.Replace('.', ',');
					wasdouble  = double.TryParse(s_center_pos_x, out dbl_x_pos_center);
					if(!wasdouble)
					{
						cDBException eDbt = new cDBException("Invalid center x-value");
						throw eDbt;
					}
				}
				retval = activeconn.GetText("select nvl(tekn_verdi, 0) tekn_verdi from t137uts_tekn where tek_nr = 8 and objid = " + SqlId(s_damdelid), ref  s_center_pos_y);
				if(retval!="OK")
				{
					Exception eDbt = new Exception(retval);
					throw eDbt;
				}
				s_center_pos_y = s_center_pos_y.Replace(',', '.');
				wasdouble  = double.TryParse(s_center_pos_y, out dbl_y_pos_center);
				if(!wasdouble)
				{
					s_center_pos_y = s_center_pos_y.Replace('.', ',');
					wasdouble  = double.TryParse(s_center_pos_y, out dbl_y_pos_center);
					if(!wasdouble)
					{
						cDBException eDbt = new cDBException("Invalid center y-value");
						throw eDbt;
					}
				}
				retval = activeconn.GetText("select nvl(tekn_verdi, 0) tekn_verdi from t137uts_tekn where tek_nr = 9 and objid = " + SqlId(s_damdelid), ref  s_center_pos_z);
				if(retval!="OK")
				{
					Exception eDbt = new Exception(retval);
					throw eDbt;
				}
				s_center_pos_z = s_center_pos_z.Replace(',', '.');
				wasdouble  = double.TryParse(s_center_pos_z, out dbl_z_pos_center);
				if(!wasdouble)
				{
					s_center_pos_z = s_center_pos_z.Replace('.', ',');
					wasdouble  = double.TryParse(s_center_pos_z, out dbl_z_pos_center);
					if(!wasdouble)
					{
						cDBException eDbt = new cDBException("Invalid center z-value");
						throw eDbt;
					}
				}

			}catch(cDBException eDb){
				retval = eDb.JTMessage;
			}
			catch(Exception e){
				retval = e.Message;
			}
			return retval;
		}
		/// <summary>
		/// Reads the two end points from t137uts_tekn: tek_nr 6, 7 and 8 are the first end's x, y
		/// and z, and 9, 10 and 11 the second end's. Each is parsed with the same dot-then-comma
		/// fallback as getCenter, stopping at the first failure with its message.
		/// </summary>
		public string getEnds(string s_damdelid, ref double dbl_x_pos_1, ref double dbl_y_pos_1, ref double dbl_z_pos_1, ref double dbl_x_pos_2, ref double dbl_y_pos_2, ref double dbl_z_pos_2)
		{
			string retval = "OK";
			string s_x_pos_1 = string.Empty;
			string s_y_pos_1 = string.Empty;
			string s_z_pos_1 = string.Empty;
			string s_x_pos_2 = string.Empty;
			string s_y_pos_2 = string.Empty;
			string s_z_pos_2 = string.Empty;
			Boolean wasdouble = false;
			try
			{
				retval = activeconn.GetText("select nvl(tekn_verdi, 0) tekn_verdi from t137uts_tekn where tek_nr = 6 and objid = " + SqlId(s_damdelid), ref  s_x_pos_1);
				if(retval!="OK")
				{
					Exception eDbt = new Exception(retval);
					throw eDbt;
				}
				s_x_pos_1 = s_x_pos_1.Replace(',', '.');
				wasdouble  = double.TryParse(s_x_pos_1, out dbl_x_pos_1);
				if(!wasdouble)
				{
					s_x_pos_1 = s_x_pos_1.Replace('.', ',');
					wasdouble  = double.TryParse(s_x_pos_1, out dbl_x_pos_1);
					if(!wasdouble)
					{
						cDBException eDbt = new cDBException("Invalid x-value 1");
						throw eDbt;
					}
				}
				retval = activeconn.GetText("select nvl(tekn_verdi, 0) tekn_verdi from t137uts_tekn where tek_nr = 7 and objid = " + SqlId(s_damdelid), ref  s_y_pos_1);
				if(retval!="OK")
				{
					Exception eDbt = new Exception(retval);
					throw eDbt;
				}
				s_y_pos_1 = s_y_pos_1.Replace(',', '.');
				wasdouble  = double.TryParse(s_y_pos_1, out dbl_y_pos_1);
				if(!wasdouble)
				{
					s_y_pos_1 = s_y_pos_1.Replace('.', ',');
					wasdouble  = double.TryParse(s_y_pos_1, out dbl_y_pos_1);
					if(!wasdouble)
					{
						cDBException eDbt = new cDBException("Invalid y-value 1");
						throw eDbt;
					}
				}
				retval = activeconn.GetText("select nvl(tekn_verdi, 0) tekn_verdi from t137uts_tekn where tek_nr = 8 and objid = " + SqlId(s_damdelid), ref  s_z_pos_1);
				if(retval!="OK")
				{
					Exception eDbt = new Exception(retval);
					throw eDbt;
				}
				s_z_pos_1 = s_z_pos_1.Replace(',', '.');
				wasdouble  = double.TryParse(s_z_pos_1, out dbl_z_pos_1);
				if(!wasdouble)
				{
					s_z_pos_1 = s_z_pos_1.Replace('.', ',');
					wasdouble  = double.TryParse(s_z_pos_1, out dbl_z_pos_1);
					if(!wasdouble)
					{
						cDBException eDbt = new cDBException("Invalid z-value 1");
						throw eDbt;
					}
				}
				retval = activeconn.GetText("select nvl(tekn_verdi, 0) tekn_verdi from t137uts_tekn where tek_nr = 9 and objid = " + SqlId(s_damdelid), ref  s_x_pos_2);
				if(retval!="OK")
				{
					Exception eDbt = new Exception(retval);
					throw eDbt;
				}
				s_x_pos_2 = s_x_pos_2.Replace(',', '.');
				wasdouble  = double.TryParse(s_x_pos_2, out dbl_x_pos_2);
				if(!wasdouble)
				{
					s_x_pos_2 = s_x_pos_2.Replace('.', ',');
					wasdouble  = double.TryParse(s_x_pos_2, out dbl_x_pos_2);
					if(!wasdouble)
					{
						cDBException eDbt = new cDBException("Invalid x-value 2");
						throw eDbt;
					}
				}
				retval = activeconn.GetText("select nvl(tekn_verdi, 0) tekn_verdi from t137uts_tekn where tek_nr = 10 and objid = " + SqlId(s_damdelid), ref  s_y_pos_2);
				if(retval!="OK")
				{
					Exception eDbt = new Exception(retval);
					throw eDbt;
				}
				s_y_pos_2 = s_y_pos_2.Replace(',', '.');
				wasdouble  = double.TryParse(s_y_pos_2, out dbl_y_pos_2);
				if(!wasdouble)
				{
					s_y_pos_2 = s_y_pos_2.Replace('.', ',');
					wasdouble  = double.TryParse(s_y_pos_2, out dbl_y_pos_2);
					if(!wasdouble)
					{
						cDBException eDbt = new cDBException("Invalid y-value 2");
						throw eDbt;
					}
				}
				retval = activeconn.GetText("select nvl(tekn_verdi, 0) tekn_verdi from t137uts_tekn where tek_nr = 11 and objid = " + SqlId(s_damdelid), ref  s_z_pos_2);
				if(retval!="OK")
				{
					Exception eDbt = new Exception(retval);
					throw eDbt;
				}
				s_z_pos_2 = s_z_pos_2.Replace(',', '.');
				wasdouble  = double.TryParse(s_z_pos_2, out dbl_z_pos_2);
				if(!wasdouble)
				{
					s_z_pos_2 = s_z_pos_2.Replace('.', ',');
					wasdouble  = double.TryParse(s_z_pos_2, out dbl_z_pos_2);
					if(!wasdouble)
					{
						cDBException eDbt = new cDBException("Invalid z-value 2");
						throw eDbt;
					}
				}
			}catch(cDBException eDb){
				retval = eDb.JTMessage;
			}
			catch(Exception e){
				retval = e.Message;
			}
			return retval;
		}
		/// <summary>
		/// Returns the bearing from (x0, y0) to (x1, y1) in degrees, measured from the +y direction
		/// toward +x, in the range 0 to under 360. Atan(dx/dy) only covers −90 to 90, so the
		/// quadrant steps add 180 or 360. Example: dx=1, dy=−1 → −45+180 = 135; dx=−1, dy=1 →
		/// −45+360 = 315.
		/// </summary>
		public double FinnProfilVinkel(double x0, double y0, double x1, double y1)
		{
			double fld_dummy = 0;
			try{
				double fld_fdy;
				double fld_fdx;
				fld_fdy = y1 - y0;
				fld_fdx = x1 - x0;
				if(fld_fdy != 0.0)
				{
					fld_dummy = Math.Atan(fld_fdx / fld_fdy) * 57.29577951308232; // 180 / Math.PI
					if(fld_fdy>0 && fld_fdx>0)
					{}
					else if(fld_fdy<0 && fld_fdx>0)
						fld_dummy += 180;
					else if(fld_fdy<0 && fld_fdx<0)
						fld_dummy += 180;
					else if(fld_fdy>0 && fld_fdx<0)
						fld_dummy += 360;
					else if(fld_fdy>0  && fld_fdx==0)
						fld_dummy = 0;
					else if(fld_fdy<0 && fld_fdx==0)
						fld_dummy = 180;
				}
				else
				{
					// When dy is 0 the bearing is 90 for positive dx and 270 for negative dx;
					// identical points give 0.
					if(fld_fdx > 0.0)
						fld_dummy = 90.0;
					else if(fld_fdx < 0.0)
						fld_dummy = 270.0;
					else
						fld_dummy = 0.0;
				}

			}catch(cDBException eDb){
				cUserMessage.ShowMessage(eDb.JTMessage);
			}
			catch(Exception ex){
				cUserMessage.ShowMessage(ex.Message);
			}
			return fld_dummy;
		}
		/// <summary>
		/// Rotates (x, y) about the origin by the given angle in degrees and writes the result to
		/// the ref parameters. It takes the point's bearing, measured like FinnProfilVinkel,
		/// subtracts the angle, wraps a negative result once by 360, and rebuilds x with sine and y
		/// with cosine of the radius. Example: (0, 10) with angle 90 → bearing −90 → 270 → (−10,
		/// about 0). An angle of exactly 0 copies the point unchanged.
		/// </summary>
		public void ConvertCoordinates(double dbl_oldx, double dbl_oldy, ref double dbl_newx, ref double dbl_newy, double dbl_Vinkelx)
		{
			try
			{
				double fld_oldy = 0;
				double fld_oldx = 0;
				double fld_Winkel = 0;
				double fld_deltax_radnew   = 0;
				double fld_deltay_radnew   = 0;
				double fld_RadOldCoord   = 0;
				double fld_WinkelCoord   = 0;
				double fld_WinkelNew   = 0;
				fld_oldy = dbl_oldy;
				fld_oldx = dbl_oldx;
				if(dbl_Vinkelx == 0)
				{
					fld_deltax_radnew = fld_oldx;
					fld_deltay_radnew = fld_oldy;
				}
				else
				{
					if(fld_oldy != 0.0)
					{
						fld_WinkelCoord = Math.Atan(fld_oldx / fld_oldy) * 57.2957795130823209; // 180 / Math.PI
						if(fld_oldy>0 && fld_oldx>0)
						{}
						else if(fld_oldy<0 && fld_oldx>0)
							fld_WinkelCoord = 180 + fld_WinkelCoord;
						else if(fld_oldy<0 && fld_oldx<0)
							fld_WinkelCoord = 180 + fld_WinkelCoord;
						else if(fld_oldy>0 && fld_oldx<0)
							fld_WinkelCoord = 360 + fld_WinkelCoord;
						else if(fld_oldy>0  && fld_oldx==0)
							fld_WinkelCoord = 0;
						else if(fld_oldy<0 && fld_oldx==0)
							fld_WinkelCoord = 180;

					}
					else
					{
						if(fld_oldx > 0.0)
							fld_WinkelCoord = 90.0;
						else if(fld_oldx < 0.0)
							fld_WinkelCoord = 270.0;
						else
							fld_WinkelCoord = 0.0;
					}
					fld_Winkel = dbl_Vinkelx;
					// Anwenderkoodinaaten werden an den Winkel angepasst 
					fld_WinkelNew = fld_WinkelCoord - fld_Winkel;
					if(fld_WinkelNew < 0)
						fld_WinkelNew = fld_WinkelNew + 360;
					// Ermittelt die Radius im koodinaatendreieck
					fld_RadOldCoord = Math.Sqrt( Math.Pow(fld_oldy, 2.0) + Math.Pow(fld_oldx, 2.0));
					fld_deltax_radnew = Math.Sin(fld_WinkelNew * 0.017453292519943295) * fld_RadOldCoord; // 0.017453292519943295 = 2 * pi / 360
					fld_deltay_radnew = Math.Cos(fld_WinkelNew * 0.017453292519943295) * fld_RadOldCoord;
				}
				dbl_newy = fld_deltay_radnew;
				dbl_newx = fld_deltax_radnew;
			}catch(cDBException eDb){
				cUserMessage.ShowMessage(eDb.JTMessage);
			}
			catch(Exception ex){
				cUserMessage.ShowMessage(ex.Message);
			}
		}
		/// <summary>
		/// Parses the id as an invariant-culture integer, which allows surrounding whitespace and a
		/// leading sign, and returns its canonical digits. Example: " 042" becomes "42". Null,
		/// empty or non-numeric input throws a cDBException, which the calling method's catch turns
		/// into its message.
		/// </summary>
		private static string SqlId(string s_id)
		{
			long l_id;
			if(!long.TryParse(s_id, NumberStyles.Integer, CultureInfo.InvariantCulture, out l_id))
			{
				throw new cDBException("Invalid object id");
			}
			return l_id.ToString(CultureInfo.InvariantCulture);
		}
	}
}
