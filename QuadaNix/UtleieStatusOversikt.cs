/*
 * Shows lease contracts in a grid grouped by lea_type, filtered by the code of the node passed in,
 * with a header label showing a contract count. The constructor builds a one-table DataSet and the
 * panel layout, then calls UpdateForm once and writes i_contracts into the label. UpdateForm
 * empties the DataSet, builds a WHERE clause from the node code, fills the "leastatus" table from
 * a joined query and runs a separate count into i_contracts. The label text is assigned only in
 * the constructor, so later UpdateForm calls change the grid rows but not the label.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using DevExpress.XtraEditors;
using FDVLib;
using FDVSQL;
using DevExpress.XtraGrid;
using System.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;
using CommonLibraries.DatabaseManager;
using System.Windows.Forms.Integration;
namespace QuadaNix
{
	/// <summary>
	/// Implements IISYPropertyForm: saving is empty, SaveForm reports false and Close always allows
	/// closing.
	/// </summary>
	public class UtleieStatusOversikt : DevExpress.XtraEditors.XtraUserControl, IISYPropertyForm, IDisposable
	{
		private cJTDevExToolStrip det_tstr;

		private cJTPanelControl pan_main;

		/// <summary>
		/// Built in the constructor over ds; UpdateForm refills ds in place rather than replacing
		/// it.
		/// </summary>
		private cJTDetailGridControl gridsummary;

		private System.ComponentModel.IContainer components;

		public string ObjectUserPriv()
		{
			return "OK";
		}
		#region IISYPropertyForm Members
		public void SetReadOnly(bool b_ro)
		{
		}
		public string Category()
		{
			return "";
		}
		#endregion
        /// <summary>
        /// Holds the single "leastatus" table; its schema is set once in the constructor and
        /// ds.Clear in UpdateForm removes only rows.
        /// </summary>
        private DataSet ds;
        /// <summary>
        /// Starts at -1 and is only set when UpdateForm gets a non-null node, so a null node leaves
        /// the label reading "Antall kontrakter: -1".
        /// </summary>
        private int i_contracts = -1;
		public UtleieStatusOversikt(cNodeType jtnode, string sevent, bool docked)
		{
			InitializeComponent();

			// Main panel control 
			pan_main = new cJTPanelControl();
			pan_main.Dock = DockStyle.Fill;
			Controls.Add(pan_main);

			// Header:
			if (!docked)
			{
				// No text is set on this label, so it shows nothing when added.
				LabelControl lab_name = new LabelControl();
				lab_name.Location = new Point(10, 10);
				lab_name.Font = cJTFonts.HeaderFont(14);
				pan_main.Controls.Add(lab_name);
			}

            // We have a dataset, one table
            ds = new System.Data.DataSet();
            ds.Tables.Add("leastatus");
            // These column names and types match the aliases of the select in UpdateForm, which
            // fills this table.
            ds.Tables["leastatus"].Columns.Add(new DataColumn("lea_type", typeof(string)));
            ds.Tables["leastatus"].Columns.Add(new DataColumn("lease_ident", typeof(string)));
            ds.Tables["leastatus"].Columns.Add(new DataColumn("description", typeof(string)));
            ds.Tables["leastatus"].Columns.Add(new DataColumn("rent_object", typeof(string)));
            ds.Tables["leastatus"].Columns.Add(new DataColumn("rent_address_1", typeof(string)));
            ds.Tables["leastatus"].Columns.Add(new DataColumn("rent_address_2", typeof(string)));
            ds.Tables["leastatus"].Columns.Add(new DataColumn("zip_township", typeof(string)));
            ds.Tables["leastatus"].Columns.Add(new DataColumn("rent_start_date", typeof(DateTime)));
            ds.Tables["leastatus"].Columns.Add(new DataColumn("rent_end_date", typeof(DateTime)));
            ds.Tables["leastatus"].Columns.Add(new DataColumn("expiration_date", typeof(DateTime)));
            ds.Tables["leastatus"].Columns.Add(new DataColumn("ext_exp_date", typeof(DateTime)));

            XtraUserControl xuc_right0;
            xuc_right0 = new DevExpress.XtraEditors.XtraUserControl();
            // Takes ds and the host control by ref; xuc_right0 is the control that is docked
            // inside the group box below.
            gridsummary = new cJTDetailGridControl(ref ds, "LEASTATUS", ref xuc_right0, null, false, true);
            gridsummary.HideToolBarItems();
            // Groups ascending by lea_type, the same first key as the query's order by, so group
            // order and row order agree.
            gridsummary.GroupByColumn("lea_type", DevExpress.XtraGrid.ColumnGroupInterval.Default, DevExpress.Data.ColumnSortOrder.Ascending);
            xuc_right0.Dock = DockStyle.Fill;

            GroupControl xuc_right = new GroupControl();
            xuc_right.Size = new System.Drawing.Size(850, 250);
            xuc_right.Location = new Point(10, 10);
            xuc_right.Dock = DockStyle.Fill;
            xuc_right.Controls.Add(xuc_right0);
            pan_main.Controls.Add(xuc_right);

            // Added after the Fill group box; WinForms docks the last-added control first, so this
            // strip takes the top 40 pixels and the grid fills the rest.
            cJTPanelControl pan_toplabel = new cJTPanelControl();
            pan_toplabel.Dock = DockStyle.Top;
            pan_toplabel.Height = 40;
            pan_main.Controls.Add(pan_toplabel);

            LabelControl ftlabel = new LabelControl();
            ftlabel.Location = new Point(10, 10);
            ftlabel.Font = cJTFonts.HeaderFont(14);
            pan_toplabel.Controls.Add(ftlabel);

            // Must run before the label text is set, because it is what assigns i_contracts.
            UpdateForm(jtnode);

            ftlabel.Text = "Antall kontrakter: " + i_contracts.ToString();
        }
		public void SaveChanges()
		{
		}
		public bool SaveForm()
		{
            return false;
		}
        public void UpdateForm(cNodeType jtnode)
        {
            // Runs before ds.Clear, so it comes ahead of the current rows being dropped.
            SaveChanges();

            // Rebuild dataset
            ds.Clear();
            if (jtnode != null)
            {
                // Doubles single quotes so the code stays one SQL literal, e.g. A'B becomes A''B.
                // A null code concatenates as an empty string, giving lea_status = ''.
                string scode = jtnode.NodeCode == null ? null : jtnode.NodeCode.Replace("'", "''");
                string swhere = "lealease.lea_status = '" + scode + "' ";

                // Compares the raw NodeCode against this fixed text; "1=1 " keeps the "where " +
                // swhere concatenation valid while matching every lease.
                if (jtnode.NodeCode == "Alle kontrakter")
                {
                    swhere = "1=1 ";
                }

                // The CASE expressions take the first non-null level: rent_object checks room,
                // floor, flat, land, building, then property, so a row with both probld_code and
                // probldrom_code shows building name, room code and its type. Left joins keep
                // leases without leasepro rows, and a lease with several leasepro rows appears
                // once per row.
                string ssql = "select lealease.lea_type, lealease.lease_ident, lealease.description, lealease.rent_start_date, " +
                    "lealease.rent_end_date, lealease.expiration_date, lealease.ext_exp_date, " +
                    "case  when leasepro.probldrom_code is not null then probld.name||' - '||leasepro.probldrom_code||' '||(select astclstype_code from probldrom where probld_code=leasepro.probld_code and probldrom_code = leasepro.probldrom_code) " +
                    "when leasepro.probldfloor_code is not null then leasepro.probldfloor_code||' - '||probldfloor.description " +
                    "when leasepro.probldflat_code is not null then (select flat_ident from probldflat where probld_code=leasepro.probld_code and probldflat_code=leasepro.probldflat_code) " +
                    "when leasepro.proland_code is not null then proland.description " +
                    "when leasepro.probld_code is not null then probld.name " +
                    "when leasepro.pro_code is not null then pro.name end rent_object, " +
                    "case  when leasepro.probldflat_code is not null then (select address_1 from probldflat where probld_code=leasepro.probld_code and probldflat_code=leasepro.probldflat_code) " +
                    "when leasepro.proland_code is not null then proland.address_1 " +
                    "when leasepro.probld_code is not null then probld.address_1 " +
                    "when leasepro.pro_code is not null then pro.address_1 end rent_address_1, " +
                    "case  when leasepro.proland_code is not null then proland.address_2 " +
                    "when leasepro.probld_code is not null then probld.address_2 " +
                    "when leasepro.pro_code is not null then pro.address_2 end rent_address_2, " +
                    isyDBC.isyNvl(isyDBC.isyNvl("probld.prozip_code", "proland.prozip_code"), "pro.prozip_code") + " prozip_code, " +
                    "case  when probld.prozip_code is not null then (select zip_township from prozip where prozip_code=probld.prozip_code) " +
                    "when proland.prozip_code is not null then (select zip_township from prozip where prozip_code=proland.prozip_code) " +
                    "when pro.prozip_code is not null then (select zip_township from prozip where prozip_code=pro.prozip_code) " +
                    "end zip_township " +
                    "from lealease left outer join leasepro on lealease.lealease_id = leasepro.lealease_id " +
                    "left outer join pro on leasepro.pro_code = pro.pro_code " +
                    "left outer join probld on leasepro.probld_code = probld.probld_code " +
                    "left outer join proland on leasepro.proland_code = proland.proland_code " +
                    "left outer join probldfloor on leasepro.probld_code = probldfloor.probld_code and leasepro.probldfloor_code = probldfloor.probldfloor_code " +
                    "left outer join prozip on pro.prozip_code = prozip.prozip_code " +
                    "where " + swhere + "order by lealease.lea_type, lealease.lease_ident";

                string sret = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds, "leastatus", ssql);
                // Any reply other than "OK" becomes a DatabaseException carrying that text, which
                // skips the count below.
                if ( sret != "OK" ) throw new DatabaseException(sret);

                // Tests the exact "1=1 " text, trailing space included, to choose between the
                // filtered and the full count.
                if (swhere != "1=1 ")
                {
                    // Counts lealease rows only, without the join, so a lease listed on several
                    // grid rows is counted once and the label can be lower than the grid's row
                    // count.
                    sret = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetInteger("select count(*) from lealease where lea_status = '" + scode + "'", ref i_contracts);
                }
                else
                {
                    sret = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetInteger("select count(*) from lealease", ref i_contracts);
                }
            }
        }
        public bool Close()
        {
            return true;
        }
        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base control
        /// release the child panels and grid.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if ( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion

	}
}
