/*
 * Opens a detail form for one resource record, either creating it through NewData or loading it
 * through GetData, and then builds its detail panel. The constructor picks the path from the first
 * three characters of the event string and runs SetDetPanel only after the data step. SetDetPanel
 * wires the panel's OK and Cancel buttons to SendEventFormUpdated and the LAGER lookup to
 * com_lager_Enter. When the node's ObjectCatType2 is "U", the flag set in the constructor makes
 * SetDetPanel rebind the ANTALL_EST and TIMER_EST fields to the ANTALL and TIMER columns.
 */
using System;
using System.Windows.Forms;

using JTWin32;
using JTDBConn;
using LanviZo;
using WELDEBEX;
using SeldaNex;
using JTLib;
using JTUserMessage;
using JTReports;


namespace SeldaNex
{
    public class cResourceForm:cForm
    {
        /// <summary>
        /// Set only in the constructor and read in SetDetPanel, so it must be assigned before
        /// SetDetPanel runs.
        /// </summary>
        private bool b_executed = false;
        /// <summary>
        /// Assigned only when the panel has a lookup named LAGER (any letter case); otherwise it
        /// stays null and no Enter handler is attached.
        /// </summary>
        private cJTLookUpEdit com_lager;

        public cResourceForm(cDBConn conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            try
            {
                if (jtnode.ObjectCatType2 == "U")
                {
                    b_executed = true;
                }
                // Only the prefix is compared, so any event starting with "New" or "Get" takes
                // that path. Any other prefix skips loading and goes straight to SetDetPanel. A
                // string shorter than three characters makes Substring throw, which the general
                // catch handles by disposing the form.
                if (s_objevent.Substring(0, 3) == "New")
                {
                    NewData(jtnode.ObjectCatType, jtnode.ParentNodeCode);
                }
                else if (s_objevent.Substring(0, 3) == "Get")
                {
                    // A missing ID and a failed lookup both raise the same "DataNotFound" marker,
                    // which the catch below turns into a Dispose with no message.
                    if (FormObjectID != null && FormObjectID.Length > 0)
                    {
                        if (!GetData(FormObjectID))
                        {
                            throw new Exception("DataNotFound");
                        }
                    }
                    else
                    {
                        throw new Exception("DataNotFound");
                    }
                }
                // A panel that cannot be built leaves nothing to show, so the form is disposed.
                if (!SetDetPanel())
                {
                    this.Dispose();
                }
            }
            catch (cDBException EX)
            {
                // A database error only shows its message; unlike the other paths, the form is not
                // disposed here.
                cUserMessage.ShowMessage(EX.JTMessage);
            }
            catch (Exception ex)
            {
                if (ex.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (ex.Message == "NoPrivilegies")
                {
                    // Besides disposing, CancelFormShow marks the form as not to be shown.
                    this.Dispose();
                    this.CancelFormShow = true;
                }
                else
                {
                    cUserMessage.ExceptionHandling(ex);
                    this.Dispose();
                }
            }
        }

        /// <summary>
        /// Every step below runs only when base.SetDetPanel returned true, and that same result is
        /// returned.
        /// </summary>
        protected override bool SetDetPanel()
        {
            bool b = base.SetDetPanel();
            if (b == true)
            {
                pan_detpanel.jtdetpaneldataupdated += new EventHandler(pan_detpanel_jtdetpaneldataupdated);
                this.Controls.Add(this.pan_detpanel);

                int c;
                for (c = 0; c < this.pan_detpanel.Buttons.Count; c++)
                {
                    // Names are compared in upper case, so "okBtn" and "OKBTN" both match; each
                    // matching button gets one handler per call.
                    if (((Control)this.pan_detpanel.Buttons[c]).Name.ToUpper() == "OKBTN")
                    {
                        cJTButton okbutton = (cJTButton)this.pan_detpanel.Buttons[c];

                        okbutton.Click += new EventHandler(btnok_Click);
                    }
                    else if (((Control)this.pan_detpanel.Buttons[c]).Name.ToUpper() == "CANCELBTN")
                    {
                        cJTButton cancelbutton = (cJTButton)this.pan_detpanel.Buttons[c];

                        cancelbutton.Click += new EventHandler(btncancel_Click);
                    }
                }

                for (c = 0; c < this.pan_detpanel.LookupEdits.Count; c++)
                {
                    if (((Control)this.pan_detpanel.LookupEdits[c]).Name.ToUpper() == "LAGER")
                    {
                        com_lager = (cJTLookUpEdit)this.pan_detpanel.LookupEdits[c];
                        com_lager.Enter += new EventHandler(com_lager_Enter);
                    }
                }
                // BindingPath is the part of the binding member before its last dot, so a field
                // bound to "tbl.ANTALL_EST" is rebound to "tbl.ANTALL" on the same DSObject. Each
                // field must already carry a binding, because DataBindings[0] is read before the
                // bindings are cleared.
                if (b_executed == true)
                {
                    for (c = 0; c < this.pan_detpanel.TextControlsVal.Count; c++)
                    {
                        DevExpress.XtraEditors.BaseEdit bsx = (DevExpress.XtraEditors.BaseEdit)this.pan_detpanel.TextControlsVal[c];
                        string s;
                        if (bsx.Name.ToUpper() == "ANTALL_EST")
                        {
                            s = bsx.DataBindings[0].BindingMemberInfo.BindingPath;

                            bsx.DataBindings.Clear();
                            bsx.DataBindings.Add("EditValue", this.dbval_object.DSObject, s + ".ANTALL");
                        }
                        else if (bsx.Name.ToUpper() == "TIMER_EST")
                        {
                            s = bsx.DataBindings[0].BindingMemberInfo.BindingPath;

                            bsx.DataBindings.Clear();
                            bsx.DataBindings.Add("EditValue", this.dbval_object.DSObject, s + ".TIMER");
                        }
                    }
                }
            }
            return b;
        }

        /// <summary>
        /// Refills the LAGER lookup each time it gets focus. The list holds only t90lager rows
        /// whose reslager_k is linked in t45reserve_del_pa_lager to the current record's kode. When
        /// table 0 has no rows, the lookup keeps its earlier list.
        /// </summary>
        private void com_lager_Enter(object sender, EventArgs e)
        {
            if (this.dbval_object.DSObject.Tables[0].Rows.Count > 0)
            {
                // Single quotes are doubled, so a kode such as O'B becomes O''B inside the SQL
                // literal.
                string s99 = this.dbval_object.DSObject.Tables[0].Rows[0]["kode"].ToString().Replace("'", "''");
                // The lookup receives two columns: the code, and a display text "code - navn"
                // built with the || concatenation operator.
                string sql = "select reslager_k kode, reslager_k|| ' - ' ||navn ";
                sql = sql + "from t90lager ";
                sql = sql + "where reslager_k in (select reslager_k from  t45reserve_del_pa_lager where resdel_k = '" + s99 + "') "; 
                sql = sql + "order by 1, 2";

                com_lager.UpdateDataFromSQL(sql);
            }
        }

        /// <summary>
        /// OK and Cancel only report the outcome to listeners through SendEventFormUpdated; nothing
        /// is saved or closed here.
        /// </summary>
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
            // The cast throws InvalidCastException if the panel raises this event with any other
            // EventArgs type.
            cJTEventArgs jte = (cJTEventArgs)e;
        }




        /// <summary>
        /// Defers entirely to cForm.NewData with the same category and code.
        /// </summary>
        public override  void NewData(string scat, string scode)
        {
            base.NewData(scat, scode);
        }

    }
}
