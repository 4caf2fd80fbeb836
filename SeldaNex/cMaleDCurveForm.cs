/*
 * Lets the user set up how a chart's curves are displayed. The constructor checks privileges and
 * either creates new data or loads existing data by object ID, then builds the detail panel.
 * SetDetPanel chooses a panel variant from the node's chart category code and lets the base form
 * build the panel. It then finds the named controls on that panel and attaches handlers. The
 * handlers enable or disable related inputs from check and lookup values, keep the angle field in
 * step with the chosen centre value through SetAngle on the data object, and rotate the angle in
 * 90-degree steps.
 */
using System;
using System.Windows.Forms;

using JTLib;
using WELDEBEX;
using JTDBConn;
using JTUserMessage;

namespace SeldaNex
{
    /// <summary>
    /// Grunnprosjektering av kurveutforming i 3D plot, - forsøk
    /// </summary>
    public class cMaleDCurveForm : cForm
    {
        #region  Deklarering av kontrollelementer

        // Knapper

        private cJTButton btn_rotate;
        private cJTButton btn_reset;

        // Tekstfelter        

        private cJTTextEdit txb_angle;
        /// <summary>
        /// Enabled and disabled together with txb_tilar and txb_intprofil by the
        /// profile-measurement check box.
        /// </summary>
        private cJTTextEdit txb_fraar;
        private cJTTextEdit txb_tilar;
        private cJTTextEdit txb_intprofil;

        /// <summary>
        /// Enabled and disabled together with txb_nedregrense by the show-limits check box.
        /// </summary>
        private cJTTextEdit txb_ovregrense;
        private cJTTextEdit txb_nedregrense;

        // Kryssfelter
        private cJTCheckEdit cb_damprofil;
        private cJTCheckEdit cb_damprofilmaling;
        private cJTCheckEdit cb_showlimit;

        // Kombinasjonsfelter

        private cJTLookUpEdit com_profilkurvetype;
        private cJTLookUpEdit com_profilmaling;
        private cJTLookUpEdit com_centerangle;

        #endregion

        #region Private variabler

        /// <summary>
        /// Chart category code copied from the node in the constructor; SetDetPanel uses it to
        /// choose the panel variant.
        /// </summary>
        string s_charttype = string.Empty;
        /// <summary>
        /// True only while the centre-angle lookup has focus. The lookup's value-changed handler
        /// ignores changes made at any other time.
        /// </summary>
        bool b_havebeenentered = false;
        /// <summary>
        /// Last centre value the value-changed handler acted on, so picking the same value again
        /// does not call SetAngle again. The reset button neither reads nor updates it.
        /// </summary>
        string s_prevChosenbolt = string.Empty;

        #endregion

        #region Konstruktør

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="conn">Current connection</param>
        /// <param name="jtnode">Current node object</param>
        /// <param name="s_cat">Apllication category - autentication object</param>
        /// <param name="s_event">Form event / mode</param>
        public cMaleDCurveForm(cDBConn conn, cNodeType jtnode, string s_cat, string s_event)
            : base(conn, jtnode, s_cat, s_event)
        {
            // Every failure below is caught here. Apart from database exceptions, each caught
            // failure ends with the form disposed.
            try
            {
                // Read before SetDetPanel runs, because the panel variant depends on it.
                s_charttype = jtnode.ObjectCatType2;

                // Velg mode
                s_db_event = s_event;

                // Start mode New
                if (s_db_event.Substring(0, 3) == "New")
                {
                    // New mode needs update privilege on "maledata". Get mode needs only select
                    // privilege.
                    if (cStartData.CheckUpdatePriv("maledata"))
                    {
                        // Legge inn data på nye
                        NewData(FormCategory, FormObjectID);

                    }
                    else
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                }
                    // Start mode Get
                else if (s_db_event.Substring(0, 3) == "Get")
                {
                    if (cStartData.CheckSelectPriv("maledata"))
                    {
                        // A null or empty object ID is treated the same as a record that was not
                        // found.
                        if ((FormObjectID != null) && (FormObjectID.Length > 0))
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
                    else
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                }

                // Setter opp detaljpanelet
                if (!SetDetPanel())
                {
                    // A panel that could not be built leaves the form unusable, so it is disposed.
                    Dispose();
                }
            }
            catch (cDBException e)
            {
                // A database error is shown to the user, but the form is not disposed.
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                // Exception messages act as control signals here. Known signals dispose the form
                // without a message. Any other message is shown first and then the form is
                // disposed.
                if (e.Message == "FileNotFound")
                {
                    // The active connection is rolled back before disposing.
                    formactiveconn.Rollback();
                    Dispose();
                }
                else if (e.Message == "DataNotFound")
                {
                    Dispose();
                }
                else if (e.Message == "NoPrivilegies")
                {
                    Dispose();
                }
                else if (e.Message == "NotValidEvent")
                {
                    Dispose();
                }
                else
                {
                    cUserMessage.ShowMessage(e.Message);
                    Dispose();
                }
            }
        }

        #endregion

        #region Overrides

        protected override bool SetDetPanel()
        {
            // Matching is exact and case-sensitive, and only the blank check trims. For example,
            // "PLAN" gives CHARTPROP5, while " PLAN", "plan" or an unknown code such as "XYZ"
            // gives CHARTPROP1.
            if ((s_charttype != null) && (s_charttype.Trim() != string.Empty))
            {
                if ((s_charttype == "SMOV") || (s_charttype == "VMOL"))
                {
                    FormObjectVariant = "CHARTPROP";
                }
                else if (s_charttype == "PLAN")
                {
                    FormObjectVariant = "CHARTPROP5";
                }
                else if (s_charttype == "SNIT")
                {
                    FormObjectVariant = "CHARTPROP4";
                }
                else if (s_charttype == "OPPR")
                {
                    FormObjectVariant = "CHARTPROP2";
                }
                else if ((s_charttype == "VLON") || (s_charttype == "LOGN") || (s_charttype == "VOGL"))
                {
                    FormObjectVariant = "CHARTPROP3";
                }
                else
                {
                    FormObjectVariant = "CHARTPROP1";
                }
            }
            else
            {
                FormObjectVariant = "CHARTPROP1";
            }

            // FormObjectVariant must be set before this call, since the base class builds the
            // panel for that variant.
            bool b_res = base.SetDetPanel();

            if (b_res)
            {
                // The panel is added to the form only when the base build succeeded.
                Controls.Add(pan_detpanel);

                // Knapper

                if (pan_detpanel.Buttons != null)
                {
                    // Names are upper-cased before comparison, so the match ignores case. Any
                    // control field whose name is not on the panel stays null.
                    for (int i = 0; i < pan_detpanel.Buttons.Count; i++)
                    {
                        // Rotate
                        if (pan_detpanel.Buttons[i].Name.ToUpper() == "ROTATE")
                        {
                            btn_rotate = (cJTButton)pan_detpanel.Buttons[i];
                            btn_rotate.Click += new EventHandler(btn_rotate_Click);
                        }
                        // Reset
                        if (pan_detpanel.Buttons[i].Name.ToUpper() == "RESET")
                        {
                            btn_reset = (cJTButton)pan_detpanel.Buttons[i];
                            btn_reset.Click += new EventHandler(btn_reset_Click);
                        }
                    }
                }

                // These text fields get no handlers. Their enabled state is driven by the
                // check-box handlers.
                if (pan_detpanel.TextControlsVal != null)
                {
                    for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                    {
                        // Angle
                        if (pan_detpanel.TextControlsVal[i].Name.ToUpper() == "VINKELFRAKARTX")
                        {
                            txb_angle = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                        }
                        // Fraar
                        if (pan_detpanel.TextControlsVal[i].Name.ToUpper() == "FRAARPROFIL")
                        {
                            txb_fraar = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                        }
                        // Til Ar
                        if (pan_detpanel.TextControlsVal[i].Name.ToUpper() == "TILARPROFIL")
                        {
                            txb_tilar = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                        }
                        // Intervall
                        if (pan_detpanel.TextControlsVal[i].Name.ToUpper() == "INTPROFIL")
                        {
                            txb_intprofil = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                        }
                        // Ovre_Grense
                        if (pan_detpanel.TextControlsVal[i].Name.ToUpper() == "OVRE_GRENSE")
                        {
                            txb_ovregrense = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                        }
                        // Nedre_Grense
                        if (pan_detpanel.TextControlsVal[i].Name.ToUpper() == "NEDRE_GRENSE")
                        {
                            txb_nedregrense = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                        }                       
                    } // end for
                }

                if (pan_detpanel.CheckEdits != null)
                {
                    for (int i = 0; i < pan_detpanel.CheckEdits.Count; i++)
                    {
                        // Visdef Profil
                        if (pan_detpanel.CheckEdits[i].Name.ToUpper() == "VISDEFPROFIL")
                        {
                            cb_damprofil = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
                            // The handler enables or disables the curve-type lookup, and the
                            // measurement lookup as well when unchecked.
                            cb_damprofil.EditValueChanged += new EventHandler(cb_damprofil_EditValueChanged);
                        }
                        // Visdef ProfilMaling
                        if (pan_detpanel.CheckEdits[i].Name.ToUpper() == "VISDEFPROFILMALING")
                        {
                                cb_damprofilmaling = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
                                cb_damprofilmaling.EditValueChanged += new EventHandler(cb_damprofilmaling_EditValueChanged);                            
                        }
                        // Visgrenser
                        if (pan_detpanel.CheckEdits[i].Name.ToUpper() == "VISGRENSER")
                        {
                            cb_showlimit = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
                            cb_showlimit.EditValueChanged += new EventHandler(cb_showlimit_EditValueChanged);
                        }
                    } // end for
                }

                if (pan_detpanel.LookupEdits != null)
                {
                    for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
                    {
                        // Hoydekurvetype
                        if (pan_detpanel.LookupEdits[i].Name.ToUpper() == "PROFILKURVETYPE")
                        {
                            // Its value decides whether the measurement lookup is usable.
                            com_profilkurvetype = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                            com_profilkurvetype.EditValueChanged += new EventHandler(com_profilkurvetype_EditValueChanged);
                        }
                        // Profilmaling
                        if (pan_detpanel.LookupEdits[i].Name.ToUpper() == "PROFILMALING")
                        {
                            com_profilmaling = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        }
                        // Vinkel
                        if (pan_detpanel.LookupEdits[i].Name.ToUpper() == "SENTERMALING")
                        {
                            // Enter and Leave maintain b_havebeenentered, which gates the
                            // value-changed handler.
                            com_centerangle = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                            com_centerangle.EditValueChanged += new EventHandler(com_centerangle_EditValueChanged);
                            com_centerangle.Enter += new EventHandler(com_centerangle_Enter);
                            com_centerangle.Leave += new EventHandler(com_centerangle_Leave);
                            
                        }                   
                    } // end for
                }
            }

            return b_res;
        }

        #endregion

        #region Event handlers
        private void cb_showlimit_EditValueChanged(object sender, EventArgs e)
        {
            // "J" counts as checked. Any other value disables both limit fields.
            string s_val = ((cJTCheckEdit)sender).EditValue.ToString();
            if (s_val == "J")
            {
                ((cJTTextEdit)txb_ovregrense).Enabled = true;
                ((cJTTextEdit)txb_nedregrense).Enabled = true;
            }
            else
            {
                ((cJTTextEdit)txb_ovregrense).Enabled = false;
                ((cJTTextEdit)txb_nedregrense).Enabled = false;
            }
        }

        private void com_centerangle_Leave(object sender, EventArgs e)
        { 
            b_havebeenentered = false; 
        }
        private void com_centerangle_Enter(object sender, EventArgs e)
        { 
            b_havebeenentered = true; 
        }

        private void com_profilkurvetype_EditValueChanged(object sender, EventArgs e)
        {
            // "2" enables the measurement lookup and "1" disables it. Any other value leaves its
            // state as it is.
            string s_hoydekurvemal = ((cJTLookUpEdit)sender).EditValue.ToString();

            if (com_profilmaling != null)
            {
                if (s_hoydekurvemal == "2")
                {
                    com_profilmaling.Enabled = true;
                }
                else if (s_hoydekurvemal == "1")
                {
                    com_profilmaling.Enabled = false;
                }
            }
        }

        private void cb_damprofilmaling_EditValueChanged(object sender, EventArgs e)
        {
            string s_val = ((cJTCheckEdit)sender).EditValue.ToString();
            if (s_val == "J")
            {
                ((cJTTextEdit)txb_fraar).Enabled = true;
                ((cJTTextEdit)txb_tilar).Enabled = true;
                ((cJTTextEdit)txb_intprofil).Enabled = true;
            }
            else
            {
                ((cJTTextEdit)txb_fraar).Enabled = false;
                ((cJTTextEdit)txb_tilar).Enabled = false;
                ((cJTTextEdit)txb_intprofil).Enabled = false;
            }
        }

        private void cb_damprofil_EditValueChanged(object sender, EventArgs e)
        {
            // Nothing happens unless the measurement lookup was found on the panel.
            string s_val = ((cJTCheckEdit)sender).EditValue.ToString();
            if (com_profilmaling != null)
            {
                // Checking enables only the curve-type lookup. The measurement lookup is
                // re-enabled later, when the curve type changes to "2".
                if (s_val == "J")
                {
                    ((cJTLookUpEdit)com_profilkurvetype).Enabled = true;
                }
                else
                {
                    ((cJTLookUpEdit)com_profilkurvetype).Enabled = false;
                    ((cJTLookUpEdit)com_profilmaling).Enabled = false;
                }
            }
        }

        private void com_centerangle_EditValueChanged(object sender, EventArgs e)
        {
            // Value changes made while the lookup lacks focus are ignored, so the angle changes
            // only through a choice the user makes.
            if (b_havebeenentered)
            {

                string s_status = "OK";
                double d_newangle = 0d;
                string s_prevangle = string.Empty;
                // Convert.ToString turns a null EditValue into an empty string, which the blank
                // check below then skips.
                string s_new = Convert.ToString(((cJTLookUpEdit)sender).EditValue);
                string s_act = ((cJTTextEdit)txb_angle).EditValue.ToString();

                // A blank value, or the same value as last time, does nothing. For example,
                // choosing "A", then "A" again, calls SetAngle only once.
                if (s_new != null && s_new.Trim() != string.Empty && s_prevChosenbolt != s_new)
                {
                    // Stored before SetAngle runs. If SetAngle fails for a value, choosing that
                    // same value again is skipped until another value has been chosen.
                    s_prevChosenbolt = s_new;

                    // SetAngle fills d_newangle by reference and returns "OK" on success. Any
                    // other status is shown as a message and the handler stops.
                    s_status = ((cMDCharts)dbval_object).SetAngle(ref d_newangle, s_new);

                    if (s_status != "OK")
                    {
                        cUserMessage.ShowMessage(s_status);
                        return;
                    }
                    // The angle field is written only when its text differs from the new angle's
                    // text, so an unchanged angle is not reassigned.
                    s_prevangle = d_newangle.ToString();
                    if (s_act != s_prevangle)
                    {
                        ((cJTTextEdit)txb_angle).EditValue = d_newangle.ToString();
                    }
                }
            }
        }
        #endregion

        #region Eventhandlers

        private void btn_reset_Click(object sender, EventArgs e)
        {
            string s_status = "OK";
            try
            {
                double d_newangle = 0d;

                // Unlike the value-changed handler, reset always recomputes the angle, even for
                // the value already chosen.
                string s_hoeydekurve = ((cJTLookUpEdit)com_centerangle).EditValue.ToString();

                // A blank centre value falls back to "0" before SetAngle is called.
                if (s_hoeydekurve == null || s_hoeydekurve.Trim() == string.Empty)
                {
                    s_hoeydekurve = "0";
                }

                s_status = ((cMDCharts)dbval_object).SetAngle(ref d_newangle, s_hoeydekurve);

                if (s_status != "OK")
                {
                    // A status other than "OK" is raised as an exception so the catch below shows
                    // it, and the angle field is left unchanged.
                    throw new Exception(s_status);
                }

                ((cJTTextEdit)txb_angle).EditValue = d_newangle.ToString();
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            
        }

        private void btn_rotate_Click(object sender, EventArgs e)
        {
            try
            {
                    double d_angle = 0d;

                    // Parsing uses the current culture. Text that is not a number leaves the angle
                    // unchanged and shows no message.
                    if (double.TryParse(((cJTTextEdit)txb_angle).EditValue.ToString(), out d_angle))
                    {
                        // Adds a quarter turn and wraps values above 360 once. For example, 300
                        // becomes 390 and then 30; 270 becomes exactly 360, which is kept; 400
                        // becomes 490 and then 130.
                        d_angle = d_angle +90;
                        if (d_angle > 360d)
                        {
                            d_angle = d_angle -360;
                        }
                        ((cJTTextEdit)txb_angle).EditValue = d_angle.ToString();
                    }
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        #endregion
    }
}
