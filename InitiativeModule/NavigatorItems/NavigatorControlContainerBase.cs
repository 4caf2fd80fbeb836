/*
 * A nav bar group container that carries a reference to its grid and lets RefreshGroup notify
 * subscribers such as InitiativeNavigatorGroup.
 */
using DevExpress.XtraNavBar;
using System;
using System.Windows.Forms;

namespace InitiativeModule.NavigatorItems
{
    public class NavigatorControlContainerBase : NavBarGroupControlContainer
    {
        public Control BelongingGridControl { get; set; }
        public event EventHandler refreshcalled;

        /// <summary>
        /// Does nothing when nobody is subscribed. A new, empty EventArgs is sent each time.
        /// </summary>
        public void RefreshGroup()
        {
            if (refreshcalled != null)
            {
                refreshcalled(this, new EventArgs());
            }
        }

    }

   
}
