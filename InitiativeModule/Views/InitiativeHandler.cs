/*
 * Loads a procurement or initiative record by id through its database handler singleton, then
 * creates a new form, pairs the form and record in a controller, and shows the form. String ids
 * are converted and routed to the int overloads.
 */
using FDVLib;
using InitiativeModule.Controllers;
using InitiativeModule.Database;
using InitiativeModule.Models;
using System.Linq;

namespace InitiativeModule.Views
{
    /// <summary>
    /// Static class with handlers to pull up windows from outside DLLs
    /// </summary>
    public static class InitiativeHandler 
    {
        public static void ShowProcurement(string procurementId)
        {
            ShowProcurement(cFunctions.ObjectIdToInt(procurementId));
        }

        public static void ShowProcurement(int procurementId)
        {
            Procurement procurement = ProcurementDatabaseHandler.Instance.GetProcurementForId(procurementId);
            // Id 0 with no stored record gets a new blank Procurement; any other unmatched id
            // reaches the controller as null.
            if (procurement == null && procurementId == 0)
            {
                procurement = new Procurement();
            }
            ProcurementForm form = new ProcurementForm();
            ProcurementController controller = new ProcurementController(form, procurement);
            form.Show();
        }

        public static void ShowInitiative(string initiativeId)
        {
            ShowInitiative(cFunctions.ObjectIdToInt(initiativeId));
        }

        public static void ShowInitiative(int initiativeId)
        {
            // Unlike ShowProcurement, no blank record is created here; the lookup result goes to
            // the controller exactly as returned.
            Initiative initiative = InitiativeDatabaseHandler.Instance.GetInitiativeForId(initiativeId);

            InitiativeForm form = new InitiativeForm();
            InitiativeController controller = new InitiativeController(form, initiative);
            form.Show();
        }
    }
}
