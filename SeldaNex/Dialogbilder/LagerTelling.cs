/*
 * Shows the t45reserve_del_pa_lager rows whose reslager_k equals the node's code in an editable
 * toolbar grid, and turns changed counts into t135ressurser adjustment rows. The constructor
 * builds a one-table DataSet, fills it with s_sql and places the grid inside nested panels. On
 * Save, the difference between nuant and nyttantall on each modified row becomes one adjustment
 * row, and all of them are written with one insert call. The table is then cleared and refilled
 * with the same s_sql.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using DevExpress.XtraEditors;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using JTDBConn;
using QuadaNix;

namespace SeldaNex.Dialogbilder
{
    public partial class LagerTelling : XtraForm
    {
        #region local variable
        /// <summary>
        /// dttelling is the only table in _DataModel, so tempds.Tables[0] in the save handler
        /// refers to it; s_sql is kept so Save can reload the same rows.
        /// </summary>
        private DataTable dttelling;
        private cJTDetailGridControl gridtelling;
        private DataSet _DataModel;
        private string s_sql;
        #endregion

        #region procedures
        public LagerTelling(cNodeType jtnode)
            : this()
        {
            _DataModel = new DataSet();
            dttelling = HelpClasses.CreateDataTable("t45reserve_del_pa_lager");
            // These columns sit beside the table's own schema: dsp_art and resdel_enhet take the
            // query's two subselect aliases, while nyttantall has no alias in the query and starts
            // empty on every loaded row.
            dttelling.Columns.Add("dsp_art", typeof(string));
            dttelling.Columns.Add("nyttantall", typeof(double));
            dttelling.Columns.Add("resdel_enhet", typeof(string));
            _DataModel.Tables.Add(dttelling);
            // Quotes in the node code are doubled so the value stays inside the SQL literal, e.g.
            // A'B becomes A''B; a null code is sent as ''.
            s_sql = "select r.*, "
                    + "(select resdel_k || ' - ' || navn from t45reserve_del where resdel_k = r.resdel_k) dsp_art, "
                    + "(select enhet from t45reserve_del where resdel_k = r.resdel_k) resdel_enhet "
                    + "from t45reserve_del_pa_lager r "
                    + "where r.reslager_k = '" + (jtnode.NodeCode ?? "").Replace("'", "''") + "'";

            // A load failure is only shown; construction continues and the grid is still built.
            string ss = HelpClasses.GetDataForTable(cActiveConn.ActiveConn, ref dttelling, s_sql);
            if (ss != "OK")
            {
                cUserMessage.ShowMessage(ss);
            }

            cJTPanelControl jtpanel = new cJTPanelControl();
            jtpanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(jtpanel);

            DevExpress.XtraEditors.XtraUserControl jtgriduser = new XtraUserControl();
            gridtelling = new cJTDetailGridControl(ref _DataModel, "LAGERTELLING", ref jtgriduser, null, false, true);
            gridtelling.ShowGridAutoFilterRow = true;
            gridtelling.HideToolbarItem("NewRel");
            gridtelling.HideToolbarItem("Delete");
            // Save is added after NewRel and Delete are hidden; its click is matched on EventType
            // "Save" in gridtelling_jttoolbarclicked.
            gridtelling.AddToolbarItem("Save", cJTApplicationText.GetUserMessage("MSave"), "SaveSmall");
            gridtelling.HandleToolbarEvent = false;
            gridtelling.RemoveDoubleClickEvent();
            gridtelling.DoubleClick += new EventHandler(gridtelling_DoubleClick);
            gridtelling.jttoolbarclicked += new EventHandler(gridtelling_jttoolbarclicked);

            jtgriduser.Dock = System.Windows.Forms.DockStyle.Fill;
            DevExpress.XtraEditors.GroupControl jtgridpanel = new GroupControl();
            // Dock Fill, set below, overrides this Size and Location, so the group control fills
            // jtpanel.
            jtgridpanel.Size = new System.Drawing.Size(600, 480);
            jtgridpanel.Location = new System.Drawing.Point(10, 100);
            jtgridpanel.Controls.Add(jtgriduser);
            jtgridpanel.Dock = System.Windows.Forms.DockStyle.Fill;
            jtpanel.Controls.Add(jtgridpanel);
        }
        private void gridtelling_DoubleClick(object sender, EventArgs e)
        {
        }
        private void gridtelling_jttoolbarclicked(object sender, EventArgs e)
        {
            FDVSQL.cJTEventArgs toolbarclickedargs = (FDVSQL.cJTEventArgs)e;

            if (toolbarclickedargs.EventType == "Save")
            {
                if (_DataModel.HasChanges())
                {
                    DataTable ressdt = HelpClasses.CreateDataTable("t135ressurser");
                    DataSet ressds = new DataSet();
                    ressds.Tables.Add(ressdt);

                    // Only modified rows are copied, so rows that were added or deleted in the
                    // grid produce no adjustment.
                    DataSet tempds = _DataModel.GetChanges(DataRowState.Modified);
                    foreach (DataRow rr in tempds.Tables[0].Rows)
                    {
                        if (rr.RowState == DataRowState.Modified)
                        {
                            // Worked cases: nuant 10 and nyttantall 7 give 3; nuant 5 with
                            // nyttantall empty gives 5; nuant empty with nyttantall 4 gives -4;
                            // both empty give 0. Emptiness is tested on the string form, so DBNull
                            // counts as empty.
                            double antall = 0;
                            if (rr["nuant"].ToString().Length > 0 && rr["nyttantall"].ToString().Length > 0)
                            {
                                antall = Convert.ToDouble(rr["nuant"]) - Convert.ToDouble(rr["nyttantall"]);
                            }
                            else if (rr["nuant"].ToString().Length > 0)
                            {
                                antall = Convert.ToDouble(rr["nuant"]);
                            }
                            else if (rr["nyttantall"].ToString().Length > 0)
                            {
                                antall = 0 - Convert.ToDouble(rr["nyttantall"]);
                            }

                            if (antall != 0)
                            {
                                DataRow rownew = ressdt.NewRow();
                                // Every row in one save gets objectid "0", restype R, the same
                                // rekvisisjon text and its own DateTime.Now.
                                rownew["objectid"] = "0";
                                rownew["restype"] = "R";
                                rownew["kode"] = rr["resdel_k"];
                                rownew["lager"] = rr["reslager_k"];
                                rownew["antall"] = antall;
                                rownew["dato"] = DateTime.Now;
                                rownew["rekvisisjon"] = cJTApplicationText.GetUserMessage("Lagertelling");
                                ressdt.Rows.Add(rownew);
                            }
                        }
                    }
                    cRelTables jttab = new cRelTables(cActiveConn.ActiveConn);
                    // A failed save is shown to the user and the edited rows are kept in the grid.
                    string ss = jttab.Save_t135ressurser_insert(ref ressds, "TELLING", "U", "0", DateTime.Now, DateTime.Now);
                    if (ss != "OK")
                    {
                        cUserMessage.ShowMessage(ss);
                        return;
                    }
                }
                // This runs both after a successful insert and when nothing changed, so Save also
                // acts as a refresh. Clearing first drops the old rows and their pending edits, so
                // the refill does not append to them.
                _DataModel.Clear();
                string s = HelpClasses.GetDataForTable(cActiveConn.ActiveConn, ref dttelling, s_sql);
                if (s != "OK")
                {
                    cUserMessage.ShowMessage(s);
                    return;
                }
            }
        }
        public LagerTelling()
        {
            InitializeComponent();
        }
        #endregion
    }
}
