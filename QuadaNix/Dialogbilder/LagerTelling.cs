/*
 * Loads the t45reserve_del_pa_lager rows for one reslager_k value into an editable grid and, on
 * Save, writes the difference between each row's nuant and its entered nyttantall as t135ressurser
 * rows. The node-taking constructor builds the table, keeps the query in s_sql, loads the data and
 * wires the grid to the handlers here. The Save handler commits any open edit and turns each
 * modified row into a row of a separate table. It saves that table through cRelTables and then
 * reloads the grid with the same query.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CommonLibraries;
using DevExpress.XtraEditors;
using FDVSQL;
using FDVLib;
using FDVUserMessage;

namespace QuadaNix.Dialogbilder {
    using DatabaseManager = CommonLibraries.DatabaseManager;
    public class LagerTelling : XtraForm {
        DataTable dttelling;
        cJTDetailGridControl gridtelling;
        private DataSet _DataModel;
        private String s_sql;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The `: this()` call runs InitializeComponent first, so the designer size and text are
        /// set before the grid controls are added.
        /// </summary>
        public LagerTelling(cNodeType jtnode)
            : this() {
            _DataModel = new DataSet();
            dttelling = HelpClasses.CreateDataTable("t45reserve_del_pa_lager");
            // dsp_art and dsp_enhet receive the results of the query's subselects, and nyttantall
            // is the edited value that is compared with nuant on save.
            dttelling.Columns.Add("dsp_art", typeof(String));
            dttelling.Columns.Add("nyttantall", typeof(double));
            dttelling.Columns.Add("dsp_enhet", typeof(String));
            _DataModel.Tables.Add(dttelling);
            // The node code is quoted with its single quotes doubled, and a null code is treated
            // as empty. The text is kept in s_sql so the Save handler reloads with the same
            // filter.
            s_sql = "select r.*, (select resdel_k || ' - ' || navn from t45reserve_del where resdel_k = r.resdel_k) dsp_art" +
                ", (select enhet from t45reserve_del where resdel_k = r.resdel_k) dsp_enhet" +
                " from t45reserve_del_pa_lager r where r.reslager_k = '" + (jtnode.NodeCode ?? "").Replace("'", "''") + "'";
            // A failed load only shows the message, and the form is still built with whatever rows
            // the table holds.
            String s_retMessage = HelpClasses.GetDataForTable(DatabaseManager.ActiveDatabase.DatabaseHandler, ref dttelling, s_sql);
            if (s_retMessage != "OK")
                cUserMessage.ShowMessage(s_retMessage);

            cJTPanelControl newPanelControl = new cJTPanelControl();
            newPanelControl.Dock = DockStyle.Fill;
            this.Controls.Add(newPanelControl);
            XtraUserControl xtraUserControl = new XtraUserControl();
            gridtelling = new cJTDetailGridControl(ref _DataModel, "LAGERTELLING", ref xtraUserControl, null, false, true);
            gridtelling.ShowGridAutoFilterRow = true;
            gridtelling.HideToolbarItem("NewRel");
            gridtelling.HideToolbarItem("Delete");
            gridtelling.AddToolbarItem("Save", cJTApplicationText.GetUserMessage("MSave"), "SaveSmall");
            gridtelling.HandleToolbarEvent = false;
            gridtelling.RemoveDoubleClickEvent();
            gridtelling.DoubleClick += gridtelling_DoubleClick;
            gridtelling.jttoolbarclicked += gridtelling_jttoolbarclicked;
            xtraUserControl.Dock = DockStyle.Fill;
            GroupControl controlGroup = new GroupControl();
            controlGroup.Size = new Size(600, 480);
            controlGroup.Location = new Point(10, 100);
            controlGroup.Controls.Add(xtraUserControl);
            controlGroup.Dock = DockStyle.Fill;
            newPanelControl.Controls.Add(controlGroup);
        }

        /// <summary>
        /// This handler is attached in place of the one removed by RemoveDoubleClickEvent, so a
        /// double-click does nothing.
        /// </summary>
        private void gridtelling_DoubleClick(object sender, EventArgs e) {
        }

        private void gridtelling_jttoolbarclicked(object sender, EventArgs e) {
            if (((cJTEventArgs)e).EventType == "Save") {
                // CloseEditor and UpdateCurrentRow push a value that is still being typed into its
                // DataRow. Without them the last edit would not count for HasChanges and would be
                // lost by the reload.
                gridtelling.MainView.CloseEditor();
                gridtelling.MainView.UpdateCurrentRow();

                if (_DataModel.HasChanges()) {
                    // This local table shadows the field and only collects the rows to save, while
                    // the reload below fills the bound field.
                    DataTable dttelling = HelpClasses.CreateDataTable("t135ressurser");
                    DataSet ds = new DataSet();
                    ds.Tables.Add(dttelling);
                    foreach (DataRow drEndret in _DataModel.GetChanges(DataRowState.Modified).Tables[0].Rows) {
                        if (drEndret.RowState == DataRowState.Modified) {
                            double nuant = 0;
                            // The amount written is nuant minus nyttantall, with an empty side
                            // read as 0. For example, nuant 10 and nyttantall 7 give 3, only nuant
                            // 10 gives 10, only nyttantall 7 gives -7, and both empty give 0.
                            if (drEndret["nuant"].ToString().Length > 0 && drEndret["nyttantall"].ToString().Length > 0)
                                nuant = Convert.ToDouble(drEndret["nuant"]) - Convert.ToDouble(drEndret["nyttantall"]);
                            else if (drEndret["nuant"].ToString().Length > 0)
                                nuant = Convert.ToDouble(drEndret["nuant"]);
                            else if (drEndret["nyttantall"].ToString().Length > 0)
                                nuant = 0-Convert.ToDouble(drEndret["nyttantall"]);

                            // A zero difference, such as a count equal to nuant or both fields
                            // empty, adds no row.
                            if (nuant != 0) {
                                DataRow row = dttelling.NewRow();
                                row["objectid"] = "0";
                                row["restype"] = "R";
                                row["kode"] = drEndret["resdel_k"];
                                row["lager"] = drEndret["reslager_k"];
                                row["antall"] = nuant;
                                row["dato"] = DateTime.Now;
                                row["rekvisisjon"] = cJTApplicationText.GetUserMessage("Lagertelling");
                                dttelling.Rows.Add(row);
                            }
                        }
                    }
                    cRelTables relprod = new cRelTables(DatabaseManager.ActiveDatabase.DatabaseHandler);
                    String s_saveMessage = relprod.Save_t135ressurser_insert(ref ds, "TELLING", "U", "0", DateTime.Now, DateTime.Now);
                    // On failure the handler returns before the reload, so the entered counts stay
                    // in the grid.
                    if (s_saveMessage != "OK") {
                        cUserMessage.ShowMessage(s_saveMessage);
                        return;
                    }
                }
                // Reloaded after every saved count, even when nothing changed, so edits are cleared and
                // the grid shows the stored stock.
                _DataModel.Clear();
                String s_retMessage = HelpClasses.GetDataForTable(DatabaseManager.ActiveDatabase.DatabaseHandler, ref dttelling, s_sql);
                if (s_retMessage != "OK")
                    cUserMessage.ShowMessage(s_retMessage);
            }
        }

        /// <summary>
        /// This constructor only applies the designer settings, and the node-taking constructor
        /// chains to it.
        /// </summary>
        public LagerTelling() {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the designer components container, when there is one, before disposing the base
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(7F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(828, 573);
            this.Name = "LagerTelling";
            this.Text = "LagerTelling";
            this.ResumeLayout(false);
        }
    }
}
