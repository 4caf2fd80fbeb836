/*
 * Wraps the data set that cFutureResources loads from the given filters and sort order as a detail
 * report object on the ressurser table.
 */
#region using

using System.Data.SqlClient;
using System.Collections;

using FDVSQL;
using CommonLibraries.DatabaseManager;

#endregion // using

namespace ElneRel
{
	public class cRepPersKatSum : cObject
	{
		private cFutureResources fut_res;

		public cRepPersKatSum(DatabaseHandler conn, ArrayList al_where, ArrayList al_sort)
		{
			// This passes true as the fifth argument, which is the only difference from
			// cRepFutureResources.
			fut_res = new cFutureResources(conn, true, al_where, al_sort, true, false);

			ds_object = fut_res.DSData;
			ObjectCategory = "DETREP";
			ObjectVariant = "DET_PSUM";
			ObjectTableName = "ressurser";
			ObjectLevel = 1;
			ObjectID = "0";
		}
	}
}
