/*
 * Shows a grid of persons loaded through dbHandler. Each person can be given a replacer through a
 * lookup editor and a nested list of granted objects shown in detail views. The add buttons all go
 * through AddObjects: it reads the first selected person, opens a ChooseUserAccess dialog, and
 * appends one ObjectAccess per chosen area to that person in Users. Save commits any open cell
 * edits in every view, hands Users to dbHandler.SaveData, and can then ask whether to update
 * related tasks. SetChosenObjects must run before chosenUsers is read, because the list is rebuilt
 * from the current selection each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using FDVLib;
using QuadaNix.PeriodicTask.Database;
using QuadaNix.PeriodicTask.Model.UserAccess;
using QuadaNix.PeriodicTask.Model.LookupValues;
using QuadaNix.PeriodicTask.Model.Areas;
using SeldaNex;

namespace QuadaNix.PeriodicTask.View
{
    public partial class UserAccessForObjects : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// The same list object is the grid's data source, the target of AddObjects and the
        /// argument to SaveData, so edits in the grid and added objects both land here.
        /// </summary>
        public List<ObjectUser> Users { get; set; }
        private UserAccessDatabaseHandler dbHandler;
        /// <summary>
        /// Stays null until SetChosenObjects first sees at least one selected row; after that it is
        /// cleared and refilled on every call.
        /// </summary>
        List <ObjectUser> chosenUsers;
        /// <summary>
        /// Filled only by SetChosenDetailObjects, with selected ObjectAccess rows from every
        /// registered grid view.
        /// </summary>
        List <ObjectAccess> chosenDetails;
    
        public UserAccessForObjects()
        {
            dbHandler = new UserAccessDatabaseHandler();
            Users = dbHandler.GetAllPersons();
            // Users is assigned before the designer code runs; the grid is bound to it further
            // down.
            InitializeComponent();

            // A second GetAllPersons call feeds the lookup. The cell shows Name but stores the
            // person's Code in the CodeForReplacer field.
            repositoryItemLookUpEditReplacer.DataSource = dbHandler.GetAllPersons();
            repositoryItemLookUpEditReplacer.DisplayMember = "Name";
            repositoryItemLookUpEditReplacer.ValueMember = "Code";
            repositoryItemLookUpEditReplacer.Columns.Add(new LookUpColumnInfo("Name", 50, "Navn"));
            // Null input is off, so the KeyDown handler below is the only way a user can clear a
            // replacer.
            repositoryItemLookUpEditReplacer.AllowNullInput =DevExpress.Utils.DefaultBoolean.False;
            repositoryItemLookUpEditReplacer.KeyDown += RepositoryItemLookUpEditReplacer_KeyDown;
            repositoryItemLookUpEditReplacer.EditValueChanged += RepositoryItemLookUpEditReplacer_EditValueChanged;

            Dock = DockStyle.Fill;
            gridControl1.DataSource = Users;
            // The handler runs for each detail view the grid registers and fits that view's
            // editors and selection.
            gridControl1.ViewRegistered += GridControl1_ViewRegistered;

        }

        /// <summary>
        /// The access check runs for the first selected person (chosenUsers[0]), not necessarily
        /// the row whose cell changed. A message appears when the check returns false.
        /// </summary>
        void RepositoryItemLookUpEditReplacer_EditValueChanged(object sender, EventArgs e)
        {
            SetChosenObjects();
            if (chosenUsers.Count>0)
            {
                if (!dbHandler.CheckUserAccessToObjectsForReplacer(chosenUsers[0]))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(cJTApplicationText.GetUserMessage("STEDFORTREDERMANGLER"));
                }
            }
        }

        void RepositoryItemLookUpEditReplacer_KeyDown(object sender, KeyEventArgs e)
        {

            // Delete or Backspace clears the value to null explicitly, because AllowNullInput is
            // False.
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = null;
            }
        }

        /// <summary>
        /// Matches columns by field name. JobCategories gets a checked combo over
        /// JobCategory.JobCategories, and TypeOfAccess gets a checked combo over the fixed codes A,
        /// R and U. A new repository item is created for each registered view.
        /// </summary>
        void GridControl1_ViewRegistered(object sender, DevExpress.XtraGrid.ViewOperationEventArgs e)
        {
            if (e.View != null)
            {
                foreach (GridColumn column in ((ColumnView)e.View).Columns)
                {
                    if (column.FieldName == "JobCategories")
                    {
                        RepositoryItemCheckedComboBoxEdit comboedit = new RepositoryItemCheckedComboBoxEdit();
                        comboedit.DataSource = JobCategory.JobCategories;
                        comboedit.DisplayMember = "Description";
                        comboedit.ValueMember = "Code";
                        column.ColumnEdit = comboedit;
                    }
                    else if (column.FieldName == "TypeOfAccess")
                    {
                        RepositoryItemCheckedComboBoxEdit xx = new RepositoryItemCheckedComboBoxEdit();
                        // Because ValueMember is Code, the cell holds the code letters and the
                        // descriptions are only displayed.
                        List<CodeDescription> codes = new List<CodeDescription> { new CodeDescription {Code="A",Description="Ansvarlig bestiller" },
                                                                              new CodeDescription {Code="R",Description="Ansvarlig utfører"},
                                                                              new CodeDescription {Code="U", Description="Ansvarlig for utførelse"}
                                                                            };
                        xx.DataSource = codes;
                        xx.DisplayMember = "Description";
                        xx.ValueMember = "Code";

                        column.ColumnEdit = xx;
                    }
                }
                ((GridView)e.View).BestFitColumns();
                ((GridView)e.View).OptionsSelection.MultiSelect = true;
            }
        }

        public void Save()
        {
            // Closing editors and posting the current row in every view pushes any value still
            // being typed into Users before SaveData reads it.
            if (gridControl1.MainView != null)
            {
                gridControl1.MainView.CloseEditor();
                gridControl1.MainView.UpdateCurrentRow();
                foreach (BaseView view in gridControl1.Views)
                {
                    view.CloseEditor();
                    view.UpdateCurrentRow();
                }

            }
            dbHandler.SaveData(Users);
            // ChangesExists is read after SaveData, and the question is asked only when it is
            // true.
            if (dbHandler.ChangesExists
                &&  "Yes" == FDVUserMessage.cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("USERACCESSCHANGED"),"ISY Eiendom"))
            {
                // Preset to "OK": if UpdateRelatedTasks throws, the empty catch keeps this value
                // and no message is shown.
                string result = "OK";
                try
                {
                    Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    result = dbHandler.UpdateRelatedTasks();
                }
                catch
                {
                }
                finally{
                    // The finally block resets the wait cursor whether or not the update threw.
                    Cursor = System.Windows.Forms.Cursors.Default;
                }
                if (result != "OK")
                {
                    FDVUserMessage.cUserMessage.ShowMessage(result);
                }
            }
        }

        /// <summary>
        /// If nothing is selected, an existing list is left empty, and a list that was never
        /// created stays null. Rows for which GetRow returns null are skipped.
        /// </summary>
        void SetChosenObjects()
        {
            if (chosenUsers != null)
            {
                chosenUsers.Clear();
            }
            // MainView is cast to GridView; the designer sets it to gridView1.
            int[] selectedHandles = ((GridView)gridControl1.MainView).GetSelectedRows();
            if (selectedHandles.Count() > 0)
            {
                if (chosenUsers == null)
                {
                    chosenUsers = new List<ObjectUser>();
                }
                foreach (int i in selectedHandles)
                {
                    var r = gridControl1.MainView.GetRow(i);
                    if (r != null)
                    {
                        chosenUsers.Add((ObjectUser)r);
                    }

                }
            }
        }

        void SetChosenDetailObjects()
        {
            if (chosenDetails != null)
            {
                chosenDetails.Clear();
            }

            foreach (BaseView v in gridControl1.Views)
            {
                // The exact type comparison leaves out subclasses of GridView as well as other
                // view kinds.
                if (v.GetType() == typeof(DevExpress.XtraGrid.Views.Grid.GridView))
                {
                    int[] selectedHandles = ((DevExpress.XtraGrid.Views.Grid.GridView)v).GetSelectedRows();
                    if (selectedHandles.Count() > 0)
                    {
                        if (chosenDetails == null)
                        {
                            chosenDetails = new List<ObjectAccess>();
                        }
                        foreach (int i in selectedHandles)
                        {
                            var r = ((DevExpress.XtraGrid.Views.Grid.GridView)v).GetRow(i);
                            // Only rows whose runtime type is exactly ObjectAccess are collected;
                            // other row types in the detail views are ignored.
                            if (r != null && r.GetType() == typeof(ObjectAccess))
                            {
                                chosenDetails.Add((ObjectAccess)r);
                            }

                        }
                    }

                }
            }
        }

        void addObjectsBtn_Click(object sender, EventArgs e)
        {
            AddObjects(null, true,false,false,false, false);
        }

        /// <summary>
        /// The five flags tell the dialog which object level to offer; each button passes exactly
        /// one true. Only the first selected person is used. For example, with rows for persons X
        /// and Y selected, only X receives the new objects. Nothing checks for duplicates, so
        /// choosing the same area twice adds two entries.
        /// </summary>
        void AddObjects(string whereClause,bool pros, bool problds, bool probldflats, bool profloors, bool prorooms)
        {
            SetChosenObjects();
            if (chosenUsers != null && chosenUsers.Count > 0)
            {
                var user= chosenUsers[0];
                ChooseUserAccess f = new ChooseUserAccess(user,whereClause, pros, problds, probldflats, profloors, prorooms);
                f.EventToMainWindow += new EventHandler(Allareas_EventToMainWindow);
                if (f.ShowDialog() == DialogResult.OK && f.ChosenAreas != null)
                {
                    foreach (RentalObject area in f.ChosenAreas)
                    {
                        // The person is looked up again in Users by Code. If no entry matches, the
                        // area is dropped. If several match, only the first gets the access.
                        var selectedUsers =Users.Where(u => u.Code==user.Code).ToList(); 
                        if (selectedUsers.Count>0)
                        {
                            var access=new ObjectAccess();
                            access.Name = area.Name;
                            access.ProBldCode = area.ProBldCode;
                            access.ProBldFlatCode = area.ProBldFlatCode;
                            access.ProBldFloorCode = area.ProBldFloorCode;
                            access.ProBldRoomCode = area.ProBldRoomCode;
                            access.ProCode = area.ProCode;
                            access.ProGroundCode = area.ProGroundCode;
                            access.PropertyObjectId = area.PropertyObjectId;
                            access.PropObjectName = area.PropObjectName;
                            // Every area chosen in one dialog run gets the same job categories and
                            // access type.
                            access.JobCategories = f.JobCategoriesChosen;
                            access.TypeOfAccess = f.TypeOfAccess;
                            selectedUsers[0].GrantedObjects.Add(access);
                        }
                    }
                    // Refreshing redraws the grid so the new GrantedObjects rows appear in the
                    // detail views.
                    gridControl1.RefreshDataSource();
                }
            }
        }

        /// <summary>
        /// Relays the dialog's event. Only the "Get" event type is handled: EventParameter2 becomes
        /// the node code and EventParameter the object category before cJTEvent performs it. The
        /// cast throws if the event args are not cJTEventArgs.
        /// </summary>
        void Allareas_EventToMainWindow(object sender, EventArgs e)
        {
            FDVSQL.cJTEventArgs args = (FDVSQL.cJTEventArgs)e;
            if (args.EventType == "Get")
            {
                FDVSQL.cNodeType chosendNode = new FDVSQL.cNodeType();
                chosendNode.NodeCode = args.EventParameter2;
                chosendNode.ObjectCategory = args.EventParameter;
                cJTEvent PerformEvent = new cJTEvent(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler);
                PerformEvent.PerformEvent(args.EventType, chosendNode);
            }

        }
        /// <summary>
        /// Acts on whichever view has focus, main or detail, and only when that view's type is
        /// exactly GridView.
        /// </summary>
        void DeleteChosenDetailObjects()
        {
            var v = gridControl1.FocusedView;
                if (v.GetType() == typeof(DevExpress.XtraGrid.Views.Grid.GridView))
                {
                    ((DevExpress.XtraGrid.Views.Grid.GridView)v).DeleteSelectedRows();
                }
        }


        /// <summary>
        /// The remove button deletes the selected rows of the focused view.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            DeleteChosenDetailObjects();
        }

        private void addBldBtn_Click(object sender, EventArgs e)
        {
            // Offers the building level in the dialog.
            AddObjects(null, false, true, false, false, false);
        }

        private void addFlatBtn_Click(object sender, EventArgs e)
        {
            // Offers the flat level in the dialog.
            AddObjects(null, false, false,true, false, false);
        }

        private void updatePersons_Click(object sender, EventArgs e)
        {
            // The handler catches its own failures and returns their message, which is shown
            // below; finally restores the cursor in either case.
            string result = "OK";
            try
            {
                Cursor = System.Windows.Forms.Cursors.WaitCursor;
                result = dbHandler.UpdatePersonsForPlannedWO();
            }
            catch
            {
            }
            finally
            {
                Cursor = System.Windows.Forms.Cursors.Default;
            }
            if (result != "OK")
            {
                FDVUserMessage.cUserMessage.ShowMessage(result);
            }

        }

        /// <summary>
        /// Uses the same cursor and message pattern as updatePersons_Click. It runs at once, with
        /// no question and no call to Save first. A non-"OK" result is shown, and an exception
        /// leaves "OK" and shows nothing.
        /// </summary>
        private void updateAllTasks_Click(object sender, EventArgs e)
        {
            string result = "OK";
            try
            {
                Cursor = System.Windows.Forms.Cursors.WaitCursor;
                result = dbHandler.UpdateAllTasks();
            }
            catch
            {
            }
            finally
            {
                Cursor = System.Windows.Forms.Cursors.Default;
            }
            if (result != "OK")
            {
                FDVUserMessage.cUserMessage.ShowMessage(result);
            }

        }
    }
}
