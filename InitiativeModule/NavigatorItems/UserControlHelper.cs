/*
 * Asks the user to confirm deleting an entity, performs the deletion and turns database errors
 * into user messages. Returns the entity's Delete result only when the user answers Yes and no
 * exception escapes; every other path returns false.
 */
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using FDVUserMessage;
using InitiativeModule.Common;
using InitiativeModule.Models.Interfaces;
using System;
using System.Linq;
using System.Windows.Forms;

namespace InitiativeModule.NavigatorItems
{
    public class UserControlHelper
    {
        public static bool Delete<T>(T entity) where T: IEntityObject
        {
            // The prompt shows the ASKDELETE text followed by the entity's Name in parentheses, or
            // its Description when Name is null, empty or whitespace.
            if (cUserMessage.AskYesNoWithMessage(string.Format("{0} ({1})", FDVLib.cJTApplicationText.GetUserMessage("ASKDELETE"), string.IsNullOrWhiteSpace(entity.Name) ? entity.Description : entity.Name), FDVLib.cStartData.JTAppMainName) == DialogResult.Yes)
            {
                try
                {
                    return entity.Delete();
                }
                catch (DatabaseException exc)
                {
                    // Uses the database's own message when present and otherwise the inner
                    // exception's.
                    string message = exc.DatabaseMessage ?? exc.InnerException.Message;
                    // ORA-01031 is Oracle's insufficient-privileges error and ORA-02292 its
                    // child-record-found constraint violation; after any of these branches,
                    // control falls through to return false.
                    if (message.Contains("ORA-01031"))
                    {
                        cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("NoPrivilegies"), "ISY Eiendom");
                    }
                    else if (message.Contains("ORA-02292"))
                    {
                        cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("ChildRecordsFound"), "ISY Eiendom");
                    }
                    else
                    {
                        cUserMessage.ExceptionHandling(exc);
                    }
                }
                catch (Exception exc)
                {
                    cUserMessage.ExceptionHandling(exc);
                    return false;
                }
            }
            return false;
        }
    }
}
