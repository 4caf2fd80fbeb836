/*
 * Holds the initiatives shown in an IInitiativeListView, exposes them read-only, remembers one
 * selected by Id, and saves that one. SetSelectedInitiative has to run before Save.
 */
using System.Collections;
using InitiativeModule.Interface;
using InitiativeModule.Models;

namespace InitiativeModule.Controllers
{
    public class InitiativeListController
    {
        private readonly IInitiativeListView initiativeListView;
        private readonly IList initiatives;
        private Initiative selectedInitiative;

        public InitiativeListController(IInitiativeListView view, IList users)
        {
            initiativeListView = view;
            initiatives = users;
            view.SetController(this);
        }

        public IList Initiatives
        {
            get
            {
                // ArrayList.ReadOnly wraps the list rather than copying it, so callers see later
                // changes but cannot add or remove items.
                return ArrayList.ReadOnly(initiatives);
            }
        }

        /// <summary>
        /// A linear search where the first initiative with that Id wins; if none matches, the
        /// earlier selection stays unchanged.
        /// </summary>
        public void SetSelectedInitiative(int selectedInitiativeId)
        {
            foreach (Initiative initiative in initiatives)
            {
                if (initiative.Id == selectedInitiativeId)
                {
                    selectedInitiative = initiative;
                    break;
                }
            }
        }

        public void Save()
        {
            try
            {
                // selectedInitiative is null until a matching Id has been selected.
                selectedInitiative.Save();
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }
    }
}
