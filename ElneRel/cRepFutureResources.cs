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
	public class cRepFutureResources : cObject
	{
		private cFutureResources fut_res;

		public cRepFutureResources(DatabaseHandler conn, ArrayList al_where, ArrayList al_sort)
		{
			// This passes false as the fifth argument, which is the only difference from
			// cRepPersKatSum.
			fut_res = new cFutureResources(conn, true, al_where, al_sort, false, false);

			ds_object = fut_res.DSData;
			ObjectCategory = "DETREP";
			ObjectVariant = "DET_FURE";
			ObjectTableName = "ressurser";
			ObjectLevel = 1;
			ObjectID = "0";
		}
	}
}
