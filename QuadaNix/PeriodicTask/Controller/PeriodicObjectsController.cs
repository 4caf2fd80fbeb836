/*
 * Wraps a PeriodicTasksView that the constructor creates and sets to fill its parent. Data
 * loading, saving and the changed-state query are forwarded to that view, and its
 * sendeventToWinForm event is relayed to callers.
 */
using System;
using System.Data;
using CommonLibraries.DatabaseManager;
using System.Windows.Forms;
using QuadaNix.PeriodicTask.View;

namespace QuadaNix.PeriodicTask.Controller
{
    public class PeriodicObjectsController
    {
        public event EventHandler sendeventToWinForm;
        private PeriodicTasksView currentView;

        public bool ChangesHasBeenDone
        {
            get
            {
                
                if (currentView == null)
                {
                    return false;
                }
                return currentView.ChangesHasBeenDone;
            }
        }

        public PeriodicTasksView CurrentView
        {
            get
            {
                return currentView;
            }
        }

        public PeriodicObjectsController()
        {
            currentView = new PeriodicTasksView();
            // Subscribing here relays every view event through this controller, keeping the
            // original sender.
            currentView.sendeventToWinForm += 
                new EventHandler(CurrentView_sendeventToWinForm);
            
            currentView.Dock = DockStyle.Fill;
        }

        void CurrentView_sendeventToWinForm(object sender, EventArgs e)    
        {
            // Checks for listeners, because raising an event with no subscribers would throw a
            // NullReferenceException.
            if (sendeventToWinForm != null)
            {
                sendeventToWinForm(sender, e);
            }
        }

        public void GetData(string jsObjId)
        {
            currentView.GetData(jsObjId);
        }

        /// <summary>
        /// Returns the view's string unchanged, so its meaning is set by the view.
        /// </summary>
        public string Save(string jsObjId, bool changesExistsForTask)
        {
            return currentView.Save(jsObjId, changesExistsForTask);
        }
    }
}
