/*
 * Object form that finds the detail grid named TILTAK in the detail panel. When the form is opened
 * with an event starting with "New", it disables that grid's New_TILTAK toolbar item. The item
 * stays disabled until a save succeeds, so TILTAK rows cannot be started before then.
 */
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using QuadaNix.Dialogbilder;
using QuadaNix.ISYControls;
using System;

namespace QuadaNix.Egenskapsbilder
{
    internal class ConditionRegistrationUI : cObjectForm
    {
        /// <summary>
        /// Set only in the constructor, from the first grid whose upper-cased name is TILTAK; the
        /// loop breaks at that match.
        /// </summary>
        private readonly cJTDetailGridControl initiativesGrid;

        public ConditionRegistrationUI(DatabaseHandler connection, cNodeType node, string category, string objectEvent) : base(connection, node, category, objectEvent) 
        {
            if (pan_detpanel != null && pan_detpanel.ListGrids.Count > 0)
            {
                for (var i = 0; i < pan_detpanel.ListGrids.Count; i++)
                {
                    if (((System.Windows.Forms.Control)pan_detpanel.ListGrids[i]).Name.ToUpper() != "TILTAK")
                    {
                        continue;
                    }

                    initiativesGrid = (cJTDetailGridControl) pan_detpanel.ListGrids[i];

                    // Only events beginning with "New" disable the item; for any other event it
                    // keeps whatever state the grid gave it.
                    if (objectEvent.StartsWith("New"))
                    {
                        initiativesGrid.EnableToolbarItem("New_TILTAK", false);
                    }

                    break;
                }
            }
        }

        public override bool Save()
        {
            // The item is re-enabled only after base.Save reports success; a failed save leaves it
            // as it was and returns false.
            bool saveWasSuccessful = base.Save();

            if (saveWasSuccessful)
            {
                initiativesGrid.EnableToolbarItem("New_TILTAK", true);
            }

            return saveWasSuccessful;
        }
    }
}
