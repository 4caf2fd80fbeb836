/*
 * Holds the rows of one resource table for an object code in a DataSet and writes changes back
 * through cRelTables. The constructor builds the empty table schema first, and GetData, NewObject
 * and Save then all work on the shared ds_object and oRelTables. After a load or a successful
 * save, ObjectID is rebuilt from the first row as objectid, an underscore and resnr, and
 * ObjectVariant mirrors restype. Load errors are shown to the user, while Save returns its error
 * text.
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
	/// Summary description for cJSResource.
	/// </summary>
	public class cJSResource : cObject
	{
		#region Override methods

		/// <summary>
		/// If building the schema fails, ds_object is left null. Every later method then fails
		/// inside its own try block and reports that error instead of working.
		/// </summary>
		protected override void CreateDataSet()
		{
			try
			{
				ds_object	= new DataSet();
				oRelTables	= new cRelTables(activeconn);
				oRelTables.t186ant_js_ressurser_DataSet(ref ds_object,"t186ant_js_ressurser");
			}
			catch(Exception) 
			{
				ds_object = null;
			}
		}

		public override void GetData(string s_nodecode)
		{
			string sResult = "OK";

			try
			{
				if(s_nodecode != null && s_nodecode.Length > 0)
				{
					sResult = activeconn.GetDataSet(ref ds_object,"t186ant_js_ressurser",oRelTables.Select_t186ant_js_ressurser + " where objectid = '" + SqlValue(s_nodecode) + "'");
					if(sResult != "OK")
						throw new cDBException(sResult);
				}
				
				// An empty code skips the query but still takes ObjectID from any rows already in
				// the table. For example, objectid "A12" with resnr "3" gives "A12_3".
				if(ds_object.Tables["t186ant_js_ressurser"].Rows.Count > 0)
				{
					ObjectID = ds_object.Tables["t186ant_js_ressurser"].Rows[0]["objectid"].ToString()+'_'+ds_object.Tables["t186ant_js_ressurser"].Rows[0]["resnr"].ToString();
					ObjectVariant = ds_object.Tables["t186ant_js_ressurser"].Rows[0]["restype"].ToString();
				}
			}
			catch(cDBException ex)
			{
				cUserMessage.ShowMessage(ex.JTMessage);
			}
			catch(Exception ex)
			{
				cUserMessage.ShowMessage(ex.Message);
			}
		}

		public void GetOrderLines(string s_ord)
		{
			string sResult = "OK";

			try
			{
				// Order lines for the given order reference go into the same DataSet as a separate
				// table, beside the resource rows.
				sResult = activeconn.GetDataSet(ref ds_object,"t10bestillings_linje",cRelTables.Select_t10bestillings_linje + " where bestref_k = '" + SqlValue(s_ord) + "'");
				if(sResult != "OK")
					throw new cDBException(sResult);
			}
			catch(cDBException ex)
			{
				cUserMessage.ShowMessage(ex.JTMessage);
			}
			catch(Exception ex)
			{
				cUserMessage.ShowMessage(ex.Message);
			}
		}

		public override void NewObject(string sParent, string scat, cNodeType call_node)
		{
			try
			{
				DataRow dr = ds_object.Tables["t186ant_js_ressurser"].NewRow();
				// A null or empty parent leaves objectid unset, and resnr is not filled in here.
				if(sParent != null && sParent.Length > 0)
					dr["objectid"] = sParent;
				dr["restype"] = scat;
				ObjectVariant = scat;
				ds_object.Tables["t186ant_js_ressurser"].Rows.Add(dr);
			}
			catch(cDBException ex)
			{
				cUserMessage.ShowMessage(ex.JTMessage);
			}
			finally
			{
			}
		}

		public override string Save()
		{
			string sResult = "OK";

			try
			{
				// Updates, inserts and deletes run in that order. The first call that returns
				// anything but "OK" is thrown, which stops the later steps, and its message
				// becomes the return value.
				if(ds_object.HasChanges(DataRowState.Modified))
				{
					sResult = oRelTables.Save_t186ant_js_ressurser_update(ref ds_object);
					if(sResult != "OK")
						throw new cDBException(sResult);
				}
					
				if(ds_object.HasChanges(DataRowState.Added))
				{
					sResult = oRelTables.Save_t186ant_js_ressurser_insert(ref ds_object, null);
					if(sResult != "OK")
						throw new cDBException(sResult);
				}
					
				if(ds_object.HasChanges(DataRowState.Deleted))
				{
					sResult = oRelTables.Save_t186ant_js_ressurser_delete(ref ds_object);
					if(sResult != "OK")
						throw new cDBException(sResult);
				}

				// Only the first row feeds ObjectID, however many rows the table holds.
				if(ds_object.Tables["t186ant_js_ressurser"].Rows.Count > 0)
				{
					ObjectID = ds_object.Tables["t186ant_js_ressurser"].Rows[0]["objectid"].ToString()+'_'+ds_object.Tables["t186ant_js_ressurser"].Rows[0]["resnr"].ToString();
				}
			}
			catch(cDBException ex)
			{
				sResult = ex.JTMessage;
			}
			catch (Exception ex)
			{
				sResult = ex.Message;
			}
			finally
			{
			}

			return sResult;
		}
		#endregion Override methods
		#region constructor

		public cJSResource(cDBConn conn)
		{
			activeconn = conn;
			CreateDataSet();
		}

		/// <summary>
		/// Builds the schema through the other constructor, then loads the rows for the given
		/// object code.
		/// </summary>
		public cJSResource(cDBConn conn, string s_bestref) : 
			this(conn)
		{
			GetData(s_bestref);
		}
		#endregion constructor
		#region cJSResource search methods

		public static string AdvancedSearch(cDBConn conn, ref DataSet ds, ArrayList qry_list)
		{
			string sResult = "OK";
			try
			{
			}
			catch(cDBException ex)
			{
				sResult = ex.JTMessage;
			}

			return sResult;
		}

		public static string SimpleSearch(cDBConn conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
		{
			string sResult = "OK";
			try
			{
			}
			catch(cDBException ex)
			{
				cUserMessage.ShowMessage(ex.JTMessage);
			}

			return sResult;
		}

		#endregion cJSResource search methods

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal, so it's
		/// becomes it''s. A null value becomes an empty string.
		/// </summary>
		private static string SqlValue(string s_value)
		{
			return s_value == null ? "" : s_value.Replace("'", "''");
		}
	}
}
