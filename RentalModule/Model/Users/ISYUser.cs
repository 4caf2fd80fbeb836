/*
 * Describes a user by id, name and permission flags, and keeps the current user in one static
 * cache. ActiveUser loads that user from the database on the first read and reuses it afterwards.
 * Assigning ActiveUser replaces the cache, and assigning null forces a reload on the next read.
 */
using RentalModule.Database;

namespace RentalModule.Model.Users
{
    public class ISYUser
    {
        public string UserId { get; set; }
        public string UserName { get; set; }
        public bool HasApprovedPriv { get; set; }

        public bool MayApproveLeases { get; set; }

        public bool MayApproveInvoices { get; set; }

        public bool MayGenerateInvoicingData { get; set; }

        private static ISYUser _ActiveUser;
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
