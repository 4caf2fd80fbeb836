using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using QuadaNix.PeriodicTask.Database;
using QuadaNix.PeriodicTask.Model;

namespace QuadaNix.PeriodicTask.View
{
    /// <summary>
    /// The objects (equipment) that a periodic task specification is related to. GetData lists
    /// them; the user may remove objects from the list; Save writes the list back (which also
    /// creates and removes the objects' copies of the task) and, when the task itself changed,
    /// brings the copies up to date with it. sendeventToWinForm tells the host that the list was
    /// changed.
    /// </summary>
    public class PeriodicTasksView : XtraUserControl
    {
        public event EventHandler sendeventToWinForm;

        private readonly DataGridView objectsGridView = new DataGridView();
        private readonly SimpleButton removeButton = new SimpleButton();
        private readonly BindingSource objectsBindingSource = new BindingSource();
        private List<ObjectsForTask> objects = new List<ObjectsForTask>();

        /// <summary>True when the list was changed since GetData or the last successful Save.</summary>
        public bool ChangesHasBeenDone { get; private set; }

        public PeriodicTasksView()
        {
            objectsGridView.Dock = DockStyle.Fill;
            objectsGridView.ReadOnly = true;
            objectsGridView.AllowUserToAddRows = false;
            objectsGridView.AllowUserToDeleteRows = false;
            objectsGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            objectsGridView.DataSource = objectsBindingSource;

            removeButton.Text = "Fjern";
            removeButton.Dock = DockStyle.Bottom;
            removeButton.Click += removeButton_Click;

            Controls.Add(objectsGridView);
            Controls.Add(removeButton);
        }

        public List<ObjectsForTask> Objects
        {
            get { return objects; }
        }

        public void GetData(string jsObjId)
        {
            objects = PropertyObjectDatabaseHandler.GetRelatedObjects(jsObjId);
            objectsBindingSource.DataSource = objects;
            ChangesHasBeenDone = false;
        }

        /// <summary>Returns "OK" or the first error text.</summary>
        public string Save(string jsObjId, bool changesExistsForTask)
        {
            string result = "OK";
            if (ChangesHasBeenDone)
            {
                result = PropertyObjectDatabaseHandler.SaveData(objects, jsObjId);
                if (result != "OK")
                {
                    return result;
                }
                ChangesHasBeenDone = false;
            }
            if (changesExistsForTask)
            {
                result = PropertyObjectDatabaseHandler.UpdateRelatedAOS(jsObjId);
            }
            return result;
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            if (objectsGridView.SelectedRows.Count == 0)
            {
                return;
            }
            foreach (DataGridViewRow row in objectsGridView.SelectedRows)
            {
                objects.Remove((ObjectsForTask)row.DataBoundItem);
            }
            objectsBindingSource.ResetBindings(false);
            ChangesHasBeenDone = true;
            if (sendeventToWinForm != null)
            {
                sendeventToWinForm(this, EventArgs.Empty);
            }
        }
    }
}
