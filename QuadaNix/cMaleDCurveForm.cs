/*
 * Edits the chart properties of a measurement curve and keeps the dependent input fields in step
 * with one another. The constructor checks the user's privilege and loads new or existing data
 * according to the event prefix. It then calls SetDetPanel, which chooses a panel variant from the
 * chart type, lets the base class build the panel, and finds the relevant controls by name so it
 * can attach handlers. Check boxes and lookups enable or disable related fields. Choosing a
 * reference point, resetting or rotating updates the angle text box, with SetAngle on the data
 * object supplying the computed angle.
 */
#region

using System;
using CommonLibraries.DatabaseManager;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FDVLib;
using FDVSQL;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using System.Data.SqlClient;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraCharts;
using DevExpress.XtraPrinting;
using FDVUserMessage;
using SeldaNex;

#endregion

namespace QuadaNix {
    /// <summary>
    ///   Detail form for the chart properties of measurement curves.
    /// </summary>
    public class cMaleDCurveForm : cForm {
        #region Declarations

        private cJTButton btn_rotate;
        private cJTButton btn_reset;
        private cJTTextEdit txb_angle;
        private cJTTextEdit txb_fraar;
        private cJTTextEdit txb_tilar;
        private cJTTextEdit txb_intprofil;
        private cJTCheckEdit cb_damprofil;
        private cJTCheckEdit cb_damprofilmaling;
        private cJTCheckEdit cb_showlimit;
        private cJTTextEdit txb_ovregrense;
        private cJTTextEdit txb_nedregrense;
        private cJTLookUpEdit com_profilkurvetype;
        private cJTLookUpEdit com_profilmaling;
        private cJTLookUpEdit com_centerangle;
        /// <summary>
        /// Set while keyboard focus is inside the reference-point lookup and cleared when focus
        /// leaves it. Its change handler acts only while this is true, so values set by code, such
        /// as during loading, do not start an angle calculation.
        /// </summary>
        private bool b_havebeenentered;
        /// <summary>
        /// Taken from the node's ObjectCatType2 in the constructor and read by SetDetPanel to
        /// choose the panel variant.
        /// </summary>
        private string s_charttype = string.Empty;
        /// <summary>
        /// The last non-empty reference point that the change handler acted on. It starts empty, so
        /// the first real choice always goes through.
        /// </summary>
        private string s_prevChosenbolt = string.Empty;

        #endregion

        #region Constructors

        /// <summary>
        ///   cMaleDCurveForm constructor
        /// </summary>
        public cMaleDCurveForm
        (
            DatabaseHandler conn,
            cNodeType jtnode,
            string s_cat,
            string s_event) : base(conn, jtnode, s_cat, s_event) {
            try
            {
                // The chart type has to be stored before SetDetPanel runs further down, because it
                // chooses the variant from this value.
                s_charttype = jtnode.ObjectCatType2;
                this.s_db_event = s_event;
                // Lage dataobjekt før design av skjermbilde må én til pga - lookup
                // Laste data til skjermbilde - for er fyll
                if(s_db_event.Substring(0, 3) == "New")
                {
                    // New records need update privilege on "maledata"; the "Get" branch below
                    // needs select privilege instead.
                    if(cStartData.CheckUpdatePriv("maledata"))
                    {
                        NewData(FormCategory, FormObjectID);
                    }
                    else 
                    {
                        // The message is the localised text, not "NoPrivilegies", so it reaches
                        // the final catch branch, where it is shown and the form is disposed.
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                }
                else if(s_db_event.Substring(0, 3) == "Get")
                {
                    if(cStartData.CheckSelectPriv("maledata")) 
                    {
                        // A missing object ID and a failed GetData both raise "DataNotFound",
                        // which the catch below handles by disposing the form without a message.
                        // Events that start with neither "New" nor "Get" load nothing and go
                        // straight to panel setup.
                        if(FormObjectID != null && FormObjectID.Length > 0)
                        {
                            if(!GetData(FormObjectID))
                            {
                                throw new Exception("DataNotFound");
                            }
                        }
                        else
                        {
                            throw new Exception("DataNotFound");
                        }
                    }
                    else 
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                }
                            
                // Sette opp skjermbildet med riktig utseende i henhold til 
                if (!SetDetPanel()) 
                {
                    this.Dispose();
                    return;
                }
            }
            catch(DatabaseException err)
            {
                // A database error is only shown here; unlike the branches below, this one leaves
                // the form undisposed.
                cUserMessage.ShowMessage(err.DatabaseMessage);
            }
            catch(Exception err) 
            {
                // Branches are chosen by exact message text. "FileNotFound" also rolls back the
                // form's active connection before disposing. "DataNotFound", "NoPrivilegies" and
                // "NotValidEvent" dispose without a message, and any other message is shown first.
                // An event string shorter than three characters makes Substring throw, and that
                // exception also ends up in the final branch.
                if(err.Message == "FileNotFound") 
                {
                    this.formactiveconn.Rollback();
                    this.Dispose();
                }
                else if(err.Message == "DataNotFound") 
                {
                    this.Dispose();
                }
                else if(err.Message == "NoPrivilegies") 
                {
                    this.Dispose();
                }
                else if(err.Message == "NotValidEvent") 
                {
                    // Ikke riktig event for angitt form
                    this.Dispose();
                }
                else
                {
                    FDVUserMessage.cUserMessage.ShowMessage(err.Message);
                    this.Dispose();
                }
            }

        }
        #endregion

        #region Classmethods

        /// <summary>
        /// Sette opp detaljskjermbildets komponenter inn i de aktuelle panler som følger med 
        /// ved at de lages av klassen cJTDetPanel
        /// </summary>
        protected override bool SetDetPanel() 
        {
            // Chart type to variant, for example "PLAN" gives CHARTPROP5 and "VOGL" gives
            // CHARTPROP3. A null, blank or unlisted type gives CHARTPROP1. The comparisons are
            // exact and case-sensitive, and only the blank test trims, so " PLAN" also gives
            // CHARTPROP1.
            if(s_charttype != null && s_charttype.Trim() != string.Empty)
            {
                if(s_charttype == "SMOV" || s_charttype == "VMOL")
                {
                    this.FormObjectVariant = "CHARTPROP";
                }
                else if(s_charttype == "PLAN")
                {
                    this.FormObjectVariant = "CHARTPROP5"; 
                }
                else if(s_charttype == "SNIT")
                {
                    this.FormObjectVariant = "CHARTPROP4"; 
                }
                else if(s_charttype == "OPPR")
                {
                    this.FormObjectVariant = "CHARTPROP2"; 
                }
                else if(s_charttype == "VLON" || s_charttype == "LOGN" || s_charttype == "VOGL")
                {
                    this.FormObjectVariant = "CHARTPROP3"; 
                }
                else
                { 
                    this.FormObjectVariant = "CHARTPROP1"; 
                }

            }
            else
            { 
                this.FormObjectVariant = "CHARTPROP1"; 
            }

            // FormObjectVariant is assigned before this base call. If the base fails, false goes
            // back to the constructor, which then disposes the form.
            bool b_success = base.SetDetPanel();
            if(!b_success) { return false; }

            this.Controls.Add(this.pan_detpanel);

            // Kontroll av spesiell funksjon 
            if(pan_detpanel.Buttons != null)
            {
                // Each loop matches controls by their upper-cased Name and keeps a typed
                // reference. A field whose control is absent from the chosen variant stays null.
                // If two controls share a name, the later one is kept, but both get the handler.
                for(int i = 0; i < pan_detpanel.Buttons.Count; ++i)
                {
                    if(((Control)pan_detpanel.Buttons[i]).Name.ToUpper() == "ROTATE")
                    {
                        btn_rotate = (cJTButton)pan_detpanel.Buttons[i];
                        btn_rotate.Click += new EventHandler(btn_rotate_Click);
                    }
                    if(((Control)pan_detpanel.Buttons[i]).Name.ToUpper() == "RESET")
                    {
                        btn_reset = (cJTButton)pan_detpanel.Buttons[i];
                        btn_reset.Click += new EventHandler(btn_reset_Click);
                    }

                }
            }
            //Control: Textbox
            if(pan_detpanel.TextControlsVal != null)
            {
                // These text boxes get no handlers of their own. The check-box and lookup handlers
                // enable them, and the angle logic writes to txb_angle.
                for(int i = 0; i < pan_detpanel.TextControlsVal.Count; ++i)
                {
                    if(((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "VINKELFRAKARTX")
                    {
                        txb_angle = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                    }
                    if(((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "FRAARPROFIL")
                    {
                        txb_fraar = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                    }
                    if(((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "TILARPROFIL")
                    {
                        txb_tilar = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                    }
                    if(((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "INTPROFIL")
                    {
                        txb_intprofil = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                    }
                    if(((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "OVRE_GRENSE")
                    {
                        txb_ovregrense = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                    }
                    if(((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "NEDRE_GRENSE")
                    {
                        txb_nedregrense = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                    }
                }
            }
            if(pan_detpanel.CheckEdits != null)
            {
                for(int i = 0; i < pan_detpanel.CheckEdits.Count; ++i)
                {
                    // Each of the three check boxes drives the enabled state of other fields
                    // through its own EditValueChanged handler.
                    if(((Control)pan_detpanel.CheckEdits[i]).Name.ToUpper() == "VISDEFPROFIL")
                    {
                        cb_damprofil = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
                        cb_damprofil.EditValueChanged += 
                            new EventHandler(cb_damprofil_EditValueChanged);
                    }
                    if(((Control)pan_detpanel.CheckEdits[i]).Name.ToUpper() == "VISDEFPROFILMALING")
                    {
                        cb_damprofilmaling = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
                        cb_damprofilmaling.EditValueChanged += 
                            new EventHandler(cb_damprofilmaling_EditValueChanged);
                    }
                    if(((Control)pan_detpanel.CheckEdits[i]).Name.ToUpper() == "VISGRENSER")
                    {
                        cb_showlimit = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
                        cb_showlimit.EditValueChanged += 
                            new EventHandler(cb_showlimit_EditValueChanged);
                    }
                }
            }
            if(pan_detpanel.LookupEdits != null)
            {
                for(int i = 0; i < pan_detpanel.LookupEdits.Count; ++i)
                {
                    if(((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "PROFILKURVETYPE")
                    {
                        com_profilkurvetype = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        com_profilkurvetype.EditValueChanged += 
                            new EventHandler(com_profilkurvetype_EditValueChanged);
                    }
                    if(((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "PROFILMALING")
                    {
                        // The profile measurement lookup has no handler; it is only enabled or
                        // disabled by the curve-type and check-box handlers.
                        com_profilmaling = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                    }
                    if(((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "SENTERMALING")
                    {
                        com_centerangle = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        com_centerangle.EditValueChanged += 
                            new EventHandler(com_centerangle_EditValueChanged);
                        // Enter and Leave maintain b_havebeenentered, which gates
                        // com_centerangle_EditValueChanged.
                        com_centerangle.Enter += new EventHandler(com_centerangle_Enter);
                        com_centerangle.Leave += new EventHandler(com_centerangle_Leave);
                    }
                }
            }

            return b_success;
                            
        }

        private void cb_showlimit_EditValueChanged(object sender, EventArgs e)
        {
            // "J" enables both limit boxes; any other value, including an empty one, disables
            // them.
            string s_visgrenser = ((cJTCheckEdit)sender).EditValue.ToString();
            if(s_visgrenser == "J") 
            {
                this.txb_ovregrense.Enabled = true; 
                this.txb_nedregrense.Enabled = true; 
            }
            else 
            {
                this.txb_ovregrense.Enabled = false; 
                this.txb_nedregrense.Enabled = false; 
            }
        }
        
        /// <summary>
        /// Leaving the lookup stops later changes made by code from triggering SetAngle.
        /// </summary>
        private void com_centerangle_Leave(object sender, EventArgs e)
        {
            b_havebeenentered = false;
        }

        private void com_centerangle_Enter(object sender, EventArgs e)
        {
            b_havebeenentered = true;
        }

        /// <summary>
        /// "2" enables the profile measurement lookup and "1" disables it. Other values leave it as
        /// it is, and nothing happens when that lookup is not on the panel.
        /// </summary>
        private void com_profilkurvetype_EditValueChanged(object sender, EventArgs e)
        {
            string s_profilkurvetype = ((cJTLookUpEdit)sender).EditValue.ToString();
            if(this.com_profilmaling != null)
            {
                if(s_profilkurvetype == "2")
                {
                    this.com_profilmaling.Enabled = true;
                }
                else if(s_profilkurvetype == "1")
                {
                    this.com_profilmaling.Enabled = false;
                }
            }
        }

        private void cb_damprofilmaling_EditValueChanged(object sender, EventArgs e)
        {
            // "J" enables the from-year, to-year and interval boxes together; any other value
            // disables all three.
            string s_damprofilmaling = ((cJTCheckEdit)sender).EditValue.ToString();
            if(s_damprofilmaling == "J") 
            {
                this.txb_fraar.Enabled = true;
                this.txb_tilar.Enabled = true;
                this.txb_intprofil.Enabled = true;
            }
            else 
            {
                this.txb_fraar.Enabled = false;
                this.txb_tilar.Enabled = false;
                this.txb_intprofil.Enabled = false;
            }
        }

        private void cb_damprofil_EditValueChanged(object sender, EventArgs e)
        {
            string s_damprofil = ((cJTCheckEdit)sender).EditValue.ToString();
            // Unchecking disables both the curve-type and the measurement lookups. Checking again
            // re-enables only the curve type, so the measurement lookup stays disabled until the
            // curve type changes to "2" again.
            if(this.com_profilmaling != null)
            {
                if(s_damprofil == "J") 
                {
                    this.com_profilkurvetype.Enabled = true;
                }
                else
                {
                    this.com_profilkurvetype.Enabled = false;
                    this.com_profilmaling.Enabled = false;
                }
            }
        }

        private void com_centerangle_EditValueChanged(object sender, EventArgs e)
        {
            // Only a change made while the user is in the lookup is acted on; changes set by code
            // are ignored here.
            if(b_havebeenentered) // Avoid looping the change
            {
                string s_retrn = "OK";
                double d_anglechange = 0;                                            
                // Convert.ToString turns a null EditValue into an empty string, and an empty
                // selection fails the check below.
                string s_newchosenbolt = Convert.ToString(((cJTLookUpEdit)sender).EditValue);
                string s_currangl = this.txb_angle.EditValue.ToString();
                string s_newangl = string.Empty;
                if(s_newchosenbolt != null && s_newchosenbolt.Trim() != string.Empty &&
                    s_prevChosenbolt != s_newchosenbolt) 
                {
                    // The previous choice is remembered before SetAngle runs, so choosing the same
                    // reference point again does nothing even if the call below fails.
                    s_prevChosenbolt = s_newchosenbolt;
                    if(s_newchosenbolt == null || s_newchosenbolt.Trim() == string.Empty) 
                        { s_newchosenbolt = "0"; }
                    // The cast assumes the loaded data object is a cMDCharts. SetAngle returns its
                    // status string and hands back the angle through the ref argument.
                    s_retrn = ((cMDCharts)this.dbval_object).
                    SetAngle(ref d_anglechange, s_newchosenbolt);
                    // SetAngle reports failure as a non-"OK" string rather than an exception. It is
                    // shown as a message and the handler stops.
                    if(s_retrn != "OK")
                    { cUserMessage.ShowMessage(s_retrn); return; }

                    // Both angles are compared as text, and the box is written only when they
                    // differ, which avoids a needless value change.
                    s_newangl = d_anglechange.ToString();
                    if(s_currangl != s_newangl) 
                    {
                        this.txb_angle.EditValue = d_anglechange.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Recalculates the angle for the current reference point every time, whatever
        /// s_prevChosenbolt or the focus flag hold. A blank selection is sent as "0".
        /// </summary>
        private void btn_reset_Click(object sender, EventArgs e)
        {
            string s_retrn = "OK";
            try
            {
                double d_anglechange = 0;
                string s_chosenbolt = this.com_centerangle.EditValue.ToString();
                if(s_chosenbolt == null || s_chosenbolt.Trim() == string.Empty) 
                    { s_chosenbolt = "0"; }
                s_retrn = ((cMDCharts)this.dbval_object).
                    SetAngle(ref d_anglechange, s_chosenbolt);
                // A non-"OK" status is rethrown so the catch below shows it, and txb_angle then
                // keeps its old value.
                if(s_retrn != "OK")
                { throw new Exception(s_retrn); }

                this.txb_angle.EditValue = d_anglechange.ToString();
            }
            catch(DatabaseException err)
            {
                cUserMessage.ShowMessage(err.DatabaseMessage);
            }
            catch(Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }

        /// <summary>
        /// Turns the angle by 90 degrees and wraps anything above 360. For example, 300 becomes 390
        /// and then 30, while 270 becomes exactly 360 and stays 360.
        /// </summary>
        private void btn_rotate_Click(object sender, EventArgs e)
        {
            try
            {
                double d_currangl = 0;                                            
                // Text that does not parse as a number, under the current culture, leaves the
                // angle unchanged and gives no message.
                if(Double.TryParse(this.txb_angle.EditValue.ToString(), out d_currangl)) 
                {
                    d_currangl += 90.0;
                    if(d_currangl > 360.0) { d_currangl -= 360.0; }
                    this.txb_angle.EditValue = d_currangl.ToString();
                }
            }
            catch(DatabaseException err)
            {
                cUserMessage.ShowMessage(err.DatabaseMessage);
            }
            catch(Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }
        #endregion
    }
}
