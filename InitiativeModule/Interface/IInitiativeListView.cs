/*
 * Lets a list view be handed its InitiativeListController.
 */
using InitiativeModule.Controllers;

namespace InitiativeModule.Interface
{
    public interface IInitiativeListView
    {
        void SetController(InitiativeListController controller);
    }
}
