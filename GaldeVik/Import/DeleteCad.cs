/*
 * Shows one CAD drawing linked to a tree node and deletes its scan records, its import records
 * and, if chosen, the rooms or outdoor areas it drew. The constructor picks a module mode from the
 * node's category, shows or hides the matching checkboxes and labels, resolves the drawing id and
 * fills the read-only fields through UpdateScanData. UpdateScanData also stores the property,
 * building and floor codes that the delete handler reuses. The delete button runs the ticked
 * deletes, unlinks the drawing in FLOOR and PRO modes, removes its fsdraw row, and closes the form
 * with OK.
 */
#region

using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FDVLib;
using FDVSQL;
using FDVSQL.Objektklasser;

#endregion

namespace GaldeVik.Import
{
    public partial class DeleteCad : XtraForm
    {
        /// <summary>
        /// Drawing id as text; empty or "0" means no drawing was found, and every query then gets
        /// it through SqlId.
        /// </summary>
        private string drawingid = "";
        /// <summary>
        /// The tree node the form was opened for, kept after the drawing id is resolved from it.
        /// </summary>
        private cNodeType parentnode;
        private string pro = "";
        /// <summary>
        /// Building and floor codes, and the pro code above, are set only when UpdateScanData finds
        /// a floor or property row linked to the drawing; otherwise they stay empty and the
        /// code-based queries match nothing.
        /// </summary>
        private string probld = "";
        private string probldfloor = "";
        /// <summary>
        /// Stays null when the constructor's category test fails, and the delete handler then
        /// removes only scan and import rows.
        /// </summary>
        private string s_module;

        /// <summary>
        /// Builds the controls only; without the node constructor, drawingid stays empty.
        /// </summary>
        public DeleteCad()
        {
            InitializeComponent();
        }

        public DeleteCad(cNodeType jtnode, string sevent)
            : this()
        {
            // && binds tighter than ||, so the first clause needs both a CADPLAN-prefixed category
            // and a PROBLDFLOOR parent.
            if (jtnode.ObjectCategory.StartsWith("CADPLAN") && jtnode.ParentCategory == "PROBLDFLOOR" ||
                jtnode.ObjectCategory == "CADPLAN_PRO" || jtnode.ObjectCategory == "PROBLDFLOOR" ||
                jtnode.ObjectCategory == "CPROCADPLAN" || jtnode.ObjectCategory == "FIREDRAWING")
            {
                s_module = "FLOOR";
                // A RENHOLD module wins over the category, so such a node gets CPRO mode even if
                // its category is CADPLAN_PRO. The delete handler has no branch for CPRO, PRK or
                // FIREDRAWING, so in those modes only scan and import rows are removed.
                if (jtnode.ObjectCategory == "CPROCADPLAN" || jtnode.ISYModule.ToUpper() == "RENHOLD")
                {
                    s_module = "CPRO";
                    deleteObject1.Visible = false;
                    deleteBuilding.Visible = false;
                    labelObj1.Visible = false;
                    labelObj2.Visible = false;
                    Text = "Slett etasjeplan";
                }
                else if (jtnode.ObjectCategory == "CADPLAN_PRK")
                {
                    s_module = "PRK";
                    deleteObject1.Visible = false;
                    deleteBuilding.Visible = false;
                    labelObj1.Visible = false;
                    labelObj2.Visible = false;
                    Text = "Slett eiendomstegning";
                }
                else if (jtnode.ObjectCategory == "CADPLAN_PRO")
                {
                    s_module = "PRO";
                    deleteObject1.Visible = true;
                    deleteBuilding.Visible = true;
                    labelObj1.Visible = true;
                    labelObj1.Text = "Antall uteareal:";
                    labelObj2.Visible = true;
                    labelobjname.Text = "Eiendom:";
                    Text = "Slett eiendomstegning";
                }
                else if (jtnode.ObjectCategory == "FIREDRAWING")
                {
                    s_module = "FIREDRAWING";
                    deleteObject1.Visible = false;
                    deleteBuilding.Visible = false;
                    labelObj1.Visible = false;
                    labelObj2.Visible = false;
                    Text = "Slett branntegning";
                }
                else
                {
                    s_module = "FLOOR";
                    deleteObject1.Visible = true;
                    deleteBuilding.Visible = false;
                    labelObj1.Visible = true;
                    labelObj2.Visible = false;
                    Text = "Slett etasjeplan";
                }
            }
            parentnode = jtnode;
            drawingid = cCadObject.GetFileID(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, parentnode);
            // No drawing means nothing to delete, so the button is disabled and UpdateScanData
            // blanks the text fields.
            if (drawingid == "" || drawingid == "0")
                btndelete.Enabled = false;
            UpdateScanData();
        }

        /// <summary>
        /// Doubles single quotes so a code can sit inside a quoted SQL literal; for example O'Hara
        /// becomes O''Hara.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Only an integer reaches the SQL; " 42" becomes 42, while "12a" or "" becomes the word
        /// null, and "= null" matches no rows.
        /// </summary>
        private static string SqlId(string value)
        {
            long id;
            return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out id)
                ? id.ToString(CultureInfo.InvariantCulture)
                : "null";
        }

        private void UpdateScanData()
        {
            if (drawingid.Length > 0 && drawingid != "0")
            {
                drawing_name.EditValue = (HelpClasses.GetDBText("select drawing_name from fsdraw where fsdraw_id = " + SqlId(drawingid))).ToString();
                var scanTimeQuery = @"select max(date_run) from cadscan where fsdraw_id = " + SqlId(drawingid);
                sist_skannet.EditValue = (HelpClasses.GetDBText(scanTimeQuery)).ToString();
                var skannetAvQuery = @"select max(fsuser_code) from cadscan where fsdraw_id = " + SqlId(drawingid);
                skannet_av.EditValue = (HelpClasses.GetDBText(skannetAvQuery)).ToString();

                // Only the first linked floor is used. If the drawing is also linked to a
                // property, the block below overwrites the object name and the first count.
                DataTable table1 = HelpClasses.GetDataTable("select * from probldfloor where fm_fsdraw_id = " + SqlId(drawingid));
                if (table1.Rows.Count > 0)
                {
                    probld = table1.Rows[0]["probld_code"].ToString();
                    probldfloor = table1.Rows[0]["probldfloor_code"].ToString();
                    objectName.EditValue = (HelpClasses.GetDBText("select pro.name || ' - ' || probld.name || ' - ' || probldfloor.description from probldfloor inner join probld on probldfloor.probld_code = probld.probld_code left outer join pro on probld.pro_code = pro.pro_code where probldfloor.probld_code = '" + SqlText(probld) + "' and probldfloor.probldfloor_code = '" + SqlText(probldfloor) + "'")).ToString();
                    countObject1.EditValue = HelpClasses.GetDBInt("select count(*) from probldrom where cad_object_handle is not null and probld_code = '" + SqlText(probld) + "' and probldfloor_code = '" + SqlText(probldfloor) + "'");
                }
                DataTable pro_table = HelpClasses.GetDataTable("select pro_code, name from pro where fm_fsdraw_id = " + SqlId(drawingid));
                if (pro_table.Rows.Count > 0)
                {
                    pro = pro_table.Rows[0]["pro_code"].ToString();
                    objectName.EditValue = pro_table.Rows[0]["name"].ToString();
                    countObject1.EditValue = HelpClasses.GetDBInt("select count(*) from proland where cad_object_handle is not null and pro_code = '" + SqlText(pro) + "'");
                    countBuilding.EditValue = HelpClasses.GetDBInt("select count(*) from probld where cad_object_handle is not null and pro_code = '" + SqlText(pro) + "'");
                }
                drawing_name.EditValue = (HelpClasses.GetDBText("select drawing_name from fsdraw where fsdraw_id = " + SqlId(drawingid))).ToString();
                antscan.EditValue = (HelpClasses.GetDBInt("select count(*) from cadscan where fsdraw_id = " + SqlId(drawingid)));
                // Both cleanup boxes start ticked, so the default delete removes every scan and
                // import row of the drawing.
                slettscan.Checked = true;
                antimp.EditValue = (HelpClasses.GetDBInt("select count(*) from cadimport where fsdraw_id = " + SqlId(drawingid)));
                slettimp.Checked = true;
            }
            else
            {
                // The count fields are left untouched here.
                drawing_name.EditValue = "";
                sist_skannet.EditValue = "";
                skannet_av.EditValue = "";
                drawing_name.EditValue = "";
                objectName.EditValue = "";
            }
        }

        /// <summary>
        /// Scan and import rows go first in every mode, before any mode-specific work.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            if (slettscan.Checked)
                HelpClasses.RunDeleteCommand("delete from cadscan where fsdraw_id = " + SqlId(drawingid));
            if (slettimp.Checked)
                HelpClasses.RunDeleteCommand("delete from cadimport where fsdraw_id = " + SqlId(drawingid));

            if (s_module == "FLOOR")
            {
                if (deleteObject1.Checked)
                {
                    DataTable roms = HelpClasses.GetDataTable("select probldrom_code from probldrom where cad_object_handle is not null and probld_code = '" + SqlText(probld) + "' and probldfloor_code = '" + SqlText(probldfloor) + "'");
                    foreach (DataRow dr in roms.Rows)
                    {
                        // Each room is removed through its node code, built as building code,
                        // "->", room code; building B1 and room 101 give "B1->101".
                        Eiendom.DeleteEBAObject(new cNodeType { NodeCode = probld + "->" + dr[0] });
                    }
                }
                // Floors are unlinked before the fsdraw row is deleted, so no floor keeps pointing
                // at a removed drawing.
                HelpClasses.RunUpdateCommand("update probldfloor set fm_fsdraw_id = null where fm_fsdraw_id = " + SqlId(drawingid));
                HelpClasses.RunDeleteCommand("delete from fsdraw where fsdraw_id = " + SqlId(drawingid));
            }
            else if (s_module == "PRO")
            {
                if (deleteObject1.Checked)
                {
                    DataTable areals = HelpClasses.GetDataTable("select proland_code from proland where cad_object_handle is not null and pro_code = '" + SqlText(pro) + "'");
                    foreach (DataRow dr in areals.Rows)
                    {
                        // Outdoor areas use the same node-code form with the property code, such
                        // as P7->A3.
                        Eiendom.DeleteEBAObject(new cNodeType { NodeCode = pro + "->" + dr[0] });
                    }
                }
                if (deleteObject1.Checked)
                {
                    // Any proland rows that still have a CAD handle after the per-object deletes
                    // are then removed directly.
                    HelpClasses.RunDeleteCommand("delete from proland where cad_object_handle is not null and pro_code = '" + SqlText(pro) + "'");
                }

                // Both floors and properties can point at the drawing, so both links are cleared
                // before the fsdraw row is deleted.
                HelpClasses.RunUpdateCommand("update probldfloor set fm_fsdraw_id = null where fm_fsdraw_id = " + SqlId(drawingid));
                HelpClasses.RunUpdateCommand("update pro set fm_fsdraw_id = null where fm_fsdraw_id = " + SqlId(drawingid));
                HelpClasses.RunDeleteCommand("delete from fsdraw where fsdraw_id = " + SqlId(drawingid));
            }
            // Setting DialogResult closes a modal form and reports OK to the caller, even when the
            // mode ran no deletes beyond scan and import.
            DialogResult = DialogResult.OK;
        }

        private void simpleButton1_Click_1(object sender, EventArgs e)
        {
            // Closes with Cancel and deletes nothing.
            DialogResult = DialogResult.Cancel;
        }
    }
}
