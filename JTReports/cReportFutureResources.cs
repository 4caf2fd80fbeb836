/*
 * Wraps cFutureResources as two report objects that differ in the fifth constructor flag and in
 * ObjectVariant. Each class passes the caller's filter and sort lists through, exposes the
 * resulting dataset as ds_object, and tags it as a level-one DETREP report on the ressurser table.
 */
using JTLib;
using JTDBConn;
using WELDEBEX;
using System.Collections;

namespace JTReports
{
    public class cRepFutureResources : cObject
    {
        private cFutureResources fut_res;

        public cRepFutureResources(cDBConn conn, ArrayList al_where, ArrayList al_sort)
        {
            fut_res = new cFutureResources(conn, true, al_where, al_sort,false,false);
            // Needs the instance built just above, so the order matters.
            ds_object = fut_res.DSData;
            ObjectCategory = "DETREP";
                ObjectVariant = "DET_FURE";
            ObjectTableName = "ressurser";
            ObjectLevel = 1;
            ObjectID = "0";
        }

    }

    public class cRepPersKatSum : cObject
    {
        private cFutureResources fut_res;

        public cRepPersKatSum(cDBConn conn, ArrayList al_where, ArrayList al_sort)
        {
            // Passes true where cRepFutureResources passes false.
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
