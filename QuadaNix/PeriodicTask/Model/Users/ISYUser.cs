/*
 * Holds a user id, a user name and an approval flag. It keeps one active user in a static field
 * that is fetched from the database on first read. Assigning null through the setter makes the
 * next read fetch the user again.
 */
using QuadaNix.PeriodicTask.Database;
using FDVLib;

namespace QuadaNix.PeriodicTask.Model.Users
{
    public class ISYUser
    {
        private static ISYUser _ActiveUser = null;

        public string UserId { get; set; }
        public string UserName { get; set; }
        public bool HasApprovedPriv { get; set; }

       

        public static ISYUser ActiveUser
        {
            get
            {
                if (_ActiveUser == null)
                {
                    _ActiveUser = CodeDescriptionDatabaseHandler.GetActiveUser();
                }

                return _ActiveUser;
            }
            set
            {
                _ActiveUser = value;
            }
        }

    }
}
