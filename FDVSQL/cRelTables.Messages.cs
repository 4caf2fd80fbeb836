/*
 * Supplies the column list and select statement for t142mottak and derives the next melding_id as
 * the current maximum plus one. A database failure while reading the maximum is shown to the user
 * through cUserMessage instead of being returned.
 */
using System;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using FDVUserMessage;

namespace FDVSQL
{
	/// <summary>
	///   <para>
	///     Holds methods to create, manage insert/updates/deletes for t142mottak
	///   </para>
	/// </summary>
	public partial class cRelTables : IDisposable
	{
		public static string Fields_t142mottak
		{
			get
			{
				return fields_t142mottak;
			}
		}

		public static string Select_t142mottak
		{
			get
			{
				return "select melding_id, overskrift, dato, bruker, bruker_txt, bruker_resp, status, statusdato, forkastet, forkast_id, arbord_txt, objectid, " +
					"plassering, avventes, endret_id, kilde, type, prioritet, viktig, vis_web, kategori, arsak, disiplin, avd, fra_person, fra_tlf, fra_epost, " +
					"opprettet_av, opprettet_dato, endret_av, endret_dato from t142mottak";
			}
		}
		#region Method GetNextMottakNr()
		public int GetNextMottakNr()
		{
			string s_status = "OK";
			int i_value = 1;
			try
			{
                s_status = activeconn.GetInteger("select max(melding_id) from t142mottak", ref i_value);
				if (s_status != "OK")
				{
					DatabaseException ex = new DatabaseException(s_status); throw ex;
				}
			}
			catch (DatabaseException e_err)
			{
				cUserMessage.ShowMessage(e_err.DatabaseMessage);
			}
			catch(Exception)
			{
			}
			finally
			{
				// This runs on success and on failure alike, so the result is one more than
				// whatever i_value holds afterwards. For example, a stored maximum of 41 yields
				// 42.
				i_value ++;
			}
			return i_value;
		}
		#endregion


	}
}
