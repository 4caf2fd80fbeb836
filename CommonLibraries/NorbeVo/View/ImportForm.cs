/*
 * Builds one of two layouts when constructed, fills it through a SetXxxDataSource call, and hands
 * the shown data to an importer when the user presses "Importer". In FDV mode the groups are shown
 * in a tree and passed to ImportMaintenanceObjects along with the two checkbox choices. In room
 * mode the rooms are shown in a read-only grid and passed one at a time to ImportSpaces. The
 * dialog closes with OK only after Import returns without throwing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using CommonLibraries.NorbeVo.Import;
using CommonLibraries.NorbeVo.Database;

namespace CommonLibraries.NorbeVo.View
{
    /// <summary>
    /// Shows what was read from an IFC model and writes it to the database on "Importer": the
    /// rooms (with their floors and buildings) under the building ProBldCode, or, for an FDV
    /// import, the generated groups and objects as equipment under ParentObjectId.
    /// ObjectsImported holds the number of rows the import added.
    /// </summary>
    public class ImportForm : XtraForm
    {
        /// <summary>
        /// Fixed at construction. It decides which controls are built and which branch Import
        /// takes, so the list for the other mode stays empty.
        /// </summary>
        private readonly bool fdvImport;
        private List<RoomFromIfc> rooms = new List<RoomFromIfc>();
        private List<FDVGroup> fdvGroups = new List<FDVGroup>();

        /// <summary>
        /// All four controls are always created, but only the ones for the chosen mode are added to
        /// the form.
        /// </summary>
        private readonly DataGridView roomGrid = new DataGridView();
        private readonly TreeView fdvTree = new TreeView();
        private readonly CheckBox createTypesCheck = new CheckBox();
        private readonly CheckBox importItemsCheck = new CheckBox();

        public string IfcFileName { get; set; }
        public string ProBldCode { get; set; }
        public string ParentObjectId { get; set; }
        public int ObjectsImported { get; set; }

        /// <summary>fdvImport: true for generated FDV objects, false for floors and rooms.</summary>
        public ImportForm(bool fdvImport)
        {
            this.fdvImport = fdvImport;
            Text = fdvImport ? "Importer FDV-objekter" : "Importer etasjer og rom";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(800, 500);

            Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            SimpleButton importButton = new SimpleButton { Text = "Importer", Location = new Point(620, 8), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            SimpleButton cancelButton = new SimpleButton { Text = "Avbryt", DialogResult = DialogResult.Cancel, Location = new Point(705, 8), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            importButton.Click += importButton_Click;
            bottom.Controls.Add(importButton);
            bottom.Controls.Add(cancelButton);
            // Escape closes the dialog with Cancel. The import button has no DialogResult, so the
            // dialog stays open until importButton_Click sets OK.
            CancelButton = cancelButton;

            if (fdvImport)
            {
                createTypesCheck.Text = "Opprett typer";
                createTypesCheck.SetBounds(10, 10, 150, 20);
                importItemsCheck.Text = "Importer hvert element";
                importItemsCheck.SetBounds(170, 10, 200, 20);
                bottom.Controls.Add(createTypesCheck);
                bottom.Controls.Add(importItemsCheck);
                fdvTree.Dock = DockStyle.Fill;
                Controls.Add(fdvTree);
            }
            else
            {
                roomGrid.Dock = DockStyle.Fill;
                roomGrid.ReadOnly = true;
                roomGrid.AllowUserToAddRows = false;
                roomGrid.AutoGenerateColumns = false;
                // Each pair is a RoomFromIfc property name and its column header. With
                // AutoGenerateColumns off, only these eight columns appear.
                foreach (string[] column in new[] {
                    new[] { "BuildingName", "Bygning" }, new[] { "FloorName", "Etasje" }, new[] { "Code", "Rom" },
                    new[] { "Name", "Navn" }, new[] { "GrossFloorArea", "BTA" }, new[] { "NetFloorArea", "NTA" },
                    new[] { "Height", "Høyde" }, new[] { "ExistsInDatabase", "Finnes" } })
                {
                    roomGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = column[0], HeaderText = column[1] });
                }
                Controls.Add(roomGrid);
            }
            // The bottom panel is added after the fill control, so docking reserves the bottom
            // strip first and the grid or tree takes the remaining space.
            Controls.Add(bottom);
        }

        public void SetRoomDataSource(List<RoomFromIfc> roomsToImport)
        {
            // A null list becomes an empty one, so Import then loops over nothing and writes no
            // rows.
            rooms = roomsToImport ?? new List<RoomFromIfc>();
            roomGrid.DataSource = rooms;
        }

        /// <summary>Shows the groups as a tree: child groups, then their objects.</summary>
        public void SetFDVDataSource(List<FDVGroup> groupsToImport)
        {
            fdvGroups = groupsToImport ?? new List<FDVGroup>();
            // The tree is cleared first, so a second call replaces the shown groups instead of
            // appending to them.
            fdvTree.Nodes.Clear();
            foreach (FDVGroup group in fdvGroups)
                fdvTree.Nodes.Add(CreateGroupNode(group));
        }

        /// <summary>
        /// Recurses through ChildGroups, so the tree is as deep as the group nesting. Under each
        /// group, child groups come before objects.
        /// </summary>
        private TreeNode CreateGroupNode(FDVGroup group)
        {
            TreeNode node = new TreeNode(group.Name);
            foreach (FDVGroup child in group.ChildGroups)
                node.Nodes.Add(CreateGroupNode(child));
            foreach (FDVObject obj in group.FDVObjects)
                node.Nodes.Add(new TreeNode(obj.Name));
            return node;
        }

        /// <summary>
        /// Writes the shown data to the database. Rooms need ProBldCode; FDV objects need
        /// ParentObjectId (without it nothing is written). "Importer hvert element" imports every
        /// element as its own equipment row (ImportType "I"), otherwise one row per object.
        /// </summary>
        public void Import()
        {
            if (fdvImport)
            {
                ImportMaintenanceObjects importer = new ImportMaintenanceObjects();
                importer.IfcFileName = IfcFileName;
                importer.ParentObjectId = ParentObjectId;
                importer.CreateTypes = createTypesCheck.Checked;
                // "I" is sent when each element should become its own row and "O" otherwise.
                importer.ImportType = importItemsCheck.Checked ? "I" : "O";
                importer.ImportFDVObjects(fdvGroups);
                ObjectsImported = importer.ObjectsImported;
            }
            else
            {
                ImportSpaces importer = new ImportSpaces();
                importer.IfcFileName = IfcFileName;
                importer.ProBldCode = ProBldCode;
                // Rooms are inserted in list order. An exception stops the loop and goes to the
                // click handler.
                foreach (RoomFromIfc room in rooms)
                    importer.InsertRoomToDatabase(room);
                ObjectsImported = importer.ObjectsImported;
                roomGrid.Refresh();
            }
        }

        private void importButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Import();
                Cursor.Current = Cursors.Default;
                // Setting DialogResult closes the modal dialog. On an exception it stays open and
                // ObjectsImported is not updated.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // The cursor is also reset on the failure path before the message is shown, so the
                // wait cursor does not remain.
                Cursor.Current = Cursors.Default;
                XtraMessageBox.Show(ex.Message);
            }
        }
    }
}
