using JTLib;
using System.Data;
using System.Windows.Forms;

namespace WELDEBEX
{
    /// <summary>
    /// Interface for cut/copy and paste
    /// </summary>
    public interface ICutCopyPaste
    {
        /// <summary>
        /// Updates on changes from Cut operation
        /// </summary>
        void UpdateCutItem();
    }

    /// <summary>
    /// Interface for Drag and Drop
    /// </summary>
    public interface IDragDropAble
    {
        /// <summary>
        /// Updates on changes from Drag operation
        /// </summary>
        void UpdateDragItem();

        /// <summary>
        /// Updates on changes from Drop operation
        /// </summary>
        void UpdateDropItem();

        /// <summary>
        /// Returns whether the dragged item may be dropped on the given node type.
        /// </summary>
        bool CheckDragTarget(cNodeType tonode);
    }

    /// <summary>
    /// Interface for staff scheduling
    /// </summary>
    public interface IStaffScheduler
    {
        /// <summary>
        /// Each method returns a status string and delivers its result through the ref parameter,
        /// using the connection the caller supplies.
        /// </summary>
        string GetDepartmentFromUserID(JTDBConn.cDBConn conn, ref string department);
        string GetPersonsRelatedToDepartment(JTDBConn.cDBConn conn, string department, ref DataTable dt);
        string GetAllActiveDepartment(JTDBConn.cDBConn conn, ref DataTable dt);
        string GetWorkOrderForDepartment(JTDBConn.cDBConn conn, string department, ref DataTable dt);
    }
}
