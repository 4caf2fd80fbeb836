using System.Data.SqlClient;
using JTDBConn;
using System.Data;

namespace WELDEBEX
{
    /// <summary>
    /// Each query passes its arguments straight to cCommonSQL and returns that call's string
    /// unchanged, so error reporting follows cCommonSQL.
    /// </summary>
    public class cStaffScheduler : IStaffScheduler
    {
        public cStaffScheduler() { }

        /// <summary>
        /// Find department name of the given user ID
        /// </summary>
        /// <param name="conn">Database connectoion</param>
        /// <param name="department">Output data</param>
        /// <returns>Error return string ("" if no error)</returns>
        public string GetDepartmentFromUserID(cDBConn conn, ref string department)
        {
            return cCommonSQL.GetDepartmentFromUserID(conn, ref department);
        }


        public string GetPersonsRelatedToDepartment(cDBConn conn, string department, ref DataTable dt)
        {
            // dt is passed by ref, so cCommonSQL may replace the caller's table, not only fill it.
            return cCommonSQL.GetPersonsRelatedToDepartment(conn, department, ref dt);
        }


        public string GetAllActiveDepartment(cDBConn conn, ref DataTable dt)
        {
            return cCommonSQL.GetAllActiveDepartment(conn, ref dt);
        }


        public string GetWorkOrderForDepartment(cDBConn conn, string department, ref DataTable dt)
        {
            return "UNDER CONSTRUCTION";
        }


    }
}
