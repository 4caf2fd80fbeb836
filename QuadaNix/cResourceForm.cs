/*
 * Builds a detail window for a resource record on top of cForm. The constructor creates or loads
 * the record, then calls SetDetPanel, which adds the detail panel and wires its buttons and the
 * "LAGER" lookup. The OK and Cancel buttons report back through SendEventFormUpdated. The lookup
 * is refilled on entry with the storage locations that hold the record's code, and picking one
 * makes the price field read-only. When the node's ObjectCatType2 is "U", the estimate fields are
 * rebound to ANTALL and TIMER before the panel is used.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// Inneholder brukergrensesnitt for skjema for materiell, personell, utstyr og lager
    /// </summary>
    public class cResourceForm : cForm
    {
        /// <summary>
        /// Set in the constructor before SetDetPanel runs, because SetDetPanel reads it to decide
        /// whether to rebind fields and pick up the price field.
        /// </summary>
        private bool b_executed;
        private SeldaNex.cJTLookUpEdit com_lager;
        private SeldaNex.cJTTextEdit txb_antall;
        private SeldaNex.cJTTextEdit txb_timer;
        /// <summary>
        /// Assigned only when b_executed is true. In other modes it stays null, and
        /// com_lager_EditValueChanged then does nothing.
        /// </summary>
        private SeldaNex.cJTTextEdit txb_pris;

        protected override bool SetDetPanel()
        {
            bool result = base.SetDetPanel();
            if (result)
            {
                pan_detpanel.jtdetpaneldataupdated +=new EventHandler(pan_detpanel_jtdetpaneldataupdated);
                // legg til detaljpanel på vindu
                Controls.Add(pan_detpanel); 

                // Names are compared after ToUpper, so "OkBtn" and "OKBTN" both match.
                for(int i = 0; i < pan_detpanel.Buttons.Count; i++)
                {	
                    if (((Control)pan_detpanel.Buttons[i]).Name.ToUpper() == "OKBTN")
                    {
                        ((cJTButton)(pan_detpanel.Buttons[i])).Click += new EventHandler(btnok_Click);
                    }
                    else if (((Control)pan_detpanel.Buttons[i]).Name.ToUpper() == "CANCELBTN")
                    {
                        ((cJTButton)(pan_detpanel.Buttons[i])).Click += new EventHandler(btncancel_Click);
                    }
                }

                for(int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "LAGER")
                    {
                        com_lager = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        com_lager.Enter+=new EventHandler(com_lager_Enter);
                        com_lager.EditValueChanged += new EventHandler(com_lager_EditValueChanged);
                    }
                }

                // Only in "U" mode are the two estimate fields moved to other columns.
                if (b_executed)
                {
                    for (int j = 0; j < pan_detpanel.TextControlsVal.Count; j++)
                    {
                        DevExpress.XtraEditors.BaseEdit be_control = (DevExpress.XtraEditors.BaseEdit)pan_detpanel.TextControlsVal[j];
                        if (be_control.Name.ToUpper() == "ANTALL_EST")
                        {
                            // BindingPath is the navigation part before the last dot. For example,
                            // a member "tbl.ANTALL_EST" gives "tbl", and the new member becomes
                            // "tbl.ANTALL".
                            string s_binding = ((System.Windows.Forms.BindingsCollection)(be_control.DataBindings))[0].BindingMemberInfo.BindingPath;
                            // The old binding is removed first, because WinForms rejects a second
                            // binding to the same EditValue property.
                            be_control.DataBindings.Clear();
                            be_control.DataBindings.Add("EditValue", dbval_object.DSObject, s_binding + ".ANTALL");
                            txb_antall = (cJTTextEdit)be_control;
                        }
                        else if (be_control.Name.ToUpper() == "TIMER_EST")
                        {
                            string s_binding = ((System.Windows.Forms.BindingsCollection)(be_control.DataBindings))[0].BindingMemberInfo.BindingPath;
                            be_control.DataBindings.Clear();
                            be_control.DataBindings.Add("EditValue", dbval_object.DSObject, s_binding + ".TIMER");
                            txb_timer = (cJTTextEdit)be_control;
                        }
                        else if (be_control.Name.ToUpper() == "PRIS")
                        {
                            txb_pris = (cJTTextEdit)be_control;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// The price is editable only while no storage location is chosen. Both a null value and an
        /// empty string count as none.
        /// </summary>
        private void com_lager_EditValueChanged(object sender, EventArgs e)
        {
            if (txb_pris != null)
                txb_pris.Properties.ReadOnly = com_lager.EditValue != null && com_lager.EditValue.ToString().Length > 0;
        }

        private void com_lager_Enter(object sender, EventArgs e)
        {
            // The list is rebuilt on every entry from the first row's "kode". With no rows, the
            // previous list stays.
            if (dbval_object.DSObject.Tables[0].Rows.Count > 0)
            {
                // Doubling single quotes keeps the code inside the SQL literal; for example, O'B
                // becomes O''B.
                string artnr = dbval_object.DSObject.Tables[0].Rows[0]["kode"].ToString().Replace("'", "''");
                // Returns each location's code, its name and a display text "code - name". Only
                // locations linked to this code in t45reserve_del_pa_lager are included, sorted by
                // code and then name.
                string s_sql = "select reslager_k kode, navn, reslager_k|| ' - ' ||navn disp from t90lager where reslager_k in (select reslager_k from  t45reserve_del_pa_lager where resdel_k = '"+artnr+"') order by 1, 2";

                com_lager.UpdateDataFromSQL(s_sql);
            }
        }

        private void btnok_Click(object sender, EventArgs e)
        {
            SendEventFormUpdated("OK");
        }

        private void btncancel_Click(object sender, EventArgs e)
        {
            SendEventFormUpdated("CANCEL");
        }

        private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
        {
            cJTEventArgs jtevt = (cJTEventArgs)e;
        }

        public override void NewData(string scat, string scode)
        {
            base.NewData(scat, scode);
        }

        /// <summary>
        /// Any failure ends in Dispose, except a DatabaseException, which only shows the database
        /// message.
        /// </summary>
        public cResourceForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            try
            {
                if (jtnode.ObjectCatType2 == "U")
                { 
                    b_executed = true;
                }

                // The first three characters of the event choose the mode. Any event that is
                // neither "New" nor "Get" goes straight to SetDetPanel without loading data.
                if (s_objevent.Substring(0, 3) == "New")
                {
                    // After the empty record is created, its code is pre-filled from
                    // NodeProperty1. This happens only when a first row with a "kode" column
                    // exists.
                    NewData(jtnode.ObjectCatType, jtnode.ParentNodeCode);
                    if (jtnode != null && jtnode.NodeProperty1 != null && dbval_object != null && dbval_object.DSObject != null 
                        && dbval_object.DSObject.Tables.Count>0 && dbval_object.DSObject.Tables[0].Rows.Count > 0 && dbval_object.DSObject.Tables[0].Columns.Contains("kode"))
                    {
                        dbval_object.DSObject.Tables[0].Rows[0]["kode"] = jtnode.NodeProperty1;
                        // For this node event, the price is also filled from the article price of
                        // that code.
                        if (jtnode.NodeEvent == "AddResource_R")
                            dbval_object.DSObject.Tables[0].Rows[0]["pris"] = cCommonSQL.GetArticlePrice(formactiveconn, jtnode.NodeProperty1);
                    }
                }
                else if (s_objevent.Substring(0, 3) == "Get")
                {
                    // Get needs a non-empty object id. A missing id is treated the same as a
                    // record that was not found.
                    if (FormObjectID != null && FormObjectID.Length > 0)
                    {
                        if (!GetData(FormObjectID))
                        {
                            // The catch block below recognizes this exact message text.
                            throw new Exception("DataNotFound");	// skal fanges opp nedenfor
                        }
                    }
                    else
                    {
                        throw new Exception("DataNotFound");	// skal fanges opp nedenfor
                    }
                }
                // If the panel cannot be built, the form is disposed.
                if (!SetDetPanel())
                {
                    this.Dispose();
                }
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception ex)
            {
                if (ex.Message == "DataNotFound")
                {
                    Dispose();
                }
                else if (ex.Message == "NoPrivilegies")
                {
                    Dispose();
                    // This branch alone also sets CancelFormShow. The other branches only dispose.
                    this.CancelFormShow = true;
                }
                else	// annen type feil
                {
                    cUserMessage.ExceptionHandling(ex);
                    Dispose();
                }
            }
        }
    }
}
