/*
 * Builds a panel that shows one analysis row, and for the BTRCM and COSTRCM variants stacks a
 * read-only risk matrix chooser under the fields. The constructor stores the connection, the data
 * object, the table name, the category and the variant in fields. It then reads the analysis id
 * from the first row of the named table and calls SetDetPanel, which reads all of those fields.
 * SetDetPanel clears the form's controls, builds a cDetPanel, binds it to the data set and, for
 * the matrix variants, places the chooser below the lowest field it finds. Construction errors
 * either show a message or dispose the form.
 */
using System.Windows.Forms;
using System;

using CommonLibraries.DatabaseManager;
using FDVUserMessage;

using CalvetixClientApp;
using ElneRel;
using FDVSQL;
using FDVLib;

namespace QuadaNix
{
    /// <summary>
    /// Info panel for an analysis. Variants BTRCM and COSTRCM add a read-only risk matrix below the
    /// fields.
    /// </summary>
    public class cAnalsyisInfoForm : cForm
    {
        /// <summary>
        /// Category passed in as s_analysetype. Only the matrix chooser reads it.
        /// </summary>
        string s_analysekategori;
        /// <summary>
        /// Name of the table in dbval_object.DSObject that holds the analysis row. It is also
        /// handed to cDetPanel.
        /// </summary>
        string s_tablename;
        /// <summary>
        /// Variant code. It goes to cDetPanel and decides whether the matrix chooser is added.
        /// </summary>
        string svariant;
        /// <summary>
        /// Analysis id taken from row 0 of s_tablename in the constructor and passed to cDetPanel.
        /// </summary>
        string s_analyseid;
        #region constructors

        /// <summary>
        /// The fields are assigned before SetDetPanel runs because that method reads every one of
        /// them, including formactiveconn.
        /// </summary>
        public cAnalsyisInfoForm(DatabaseHandler conn, cObject dbval, string s_tablename_in, string s_analysetype, string svariant_in)
        {
            try
            {
                formactiveconn = conn;
                this.s_analysekategori = s_analysetype;
                this.dbval_object = dbval;
                this.svariant = svariant_in;
                this.s_tablename = s_tablename_in;

                // Throws unless the given table has at least one row with analyse_id; that error
                // is caught below and the form is disposed.
                this.s_analyseid = this.dbval_object.DSObject.Tables[s_tablename].Rows[0]["analyse_id"].ToString();
                                   
                // SetDetPanel returns false when the built panel has no child controls, and the
                // form is then disposed.
                if (!SetDetPanel())
                {
                    base.Dispose();
                }

            }

            catch (DatabaseException dbe)
            {
                // A database error only shows its message. This path does not dispose the form.
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }

            catch (System.Exception exc)
            {
                // Two exception message texts work as signals. "DataNotFound" disposes silently,
                // and "NoPrivilegies" disposes and also sets CancelFormShow, which no other path
                // sets.
                if (exc.Message == "DataNotFound")
                {
                    base.Dispose();
                }
                else if (exc.Message == "NoPrivilegies")
                {
                    base.Dispose();
                    this.CancelFormShow = true;
                }
                else
                { 
                    // Any other error goes through ExceptionHandling before disposal.
                    cUserMessage.ExceptionHandling(exc);
                    base.Dispose();
                }
            }
        }
        #endregion constructors

        protected override bool SetDetPanel()
        {
            bool b_ok = true;

            // Controls are removed from the last one back so none is skipped.
            for (int i_ctrl = this.Controls.Count - 1; i_ctrl >= 0; i_ctrl--)
            {
                Control c = this.Controls[i_ctrl];
                this.Controls.Remove(c);
                c.Dispose();
            }

            // The panel is keyed by the fixed form key "ANAINFO" and level "1" plus the variant
            // and the table. dbval_object is passed by ref, so cDetPanel can replace the reference
            // this form holds.
            this.pan_detpanel = new cDetPanel(this.formactiveconn, this.GetType().ToString(), b_readonly, this.s_formmode, 
                "ANAINFO", "1", svariant, s_tablename, ref this.dbval_object, false, s_analyseid, this.s_image_id, FormObjectPropType);

            if (this.pan_detpanel.Controls.Count > 0)
            {
                this.pan_detpanel.Dock = DockStyle.Fill;
                this.pan_detpanel.Padding = new Padding(0);
                // The form's work size is taken from the panel only when the panel has controls.
                // Otherwise iformheight and iformwidth keep their earlier values.
                iformheight = pan_detpanel.WorkHeight;
                iformwidth = pan_detpanel.WorkWidth;
                b_ok = true;
                // Binding happens after sizing, using the data set of dbval_object as it stands
                // after the ref call above.
                this.pan_detpanel.UpdatePanelBinding(dbval_object.DSObject);

            }
            else
            {
                this.pan_detpanel.Dispose();
                b_ok = false;
            }

            if (b_ok)
            {
                this.Controls.Add(this.pan_detpanel);
            }

            // This runs even when the panel had no controls and was already disposed.
            if (svariant == "BTRCM" || svariant == "COSTRCM")
            {
                // i_height ends as the largest Top + Height over the five control lists, and stays
                // 0 when all are empty. For example, fields ending at 120 and 240 give 240.
                int i_height = 0;
                int i_temp = 0;
                // Finds the lowest bottom edge over all field lists so the matrix is placed right
                // under the last field.
                for (int i_panelcount = 0; i_panelcount < pan_detpanel.TextControlsVal.Count; i_panelcount++)
                {
                    // Each list entry is cast to Control to read its position, so the lists are
                    // expected to hold controls.
                    i_temp = ((Control)pan_detpanel.TextControlsVal[i_panelcount]).Top + ((Control)pan_detpanel.TextControlsVal[i_panelcount]).Height;
                    if (i_temp > i_height)
                    {
                        i_height = i_temp;
                    }
                }
                // Lookup edits, then memo, date and button edits, are folded into the same
                // maximum.
                for (int i_panelcount = 0; i_panelcount < pan_detpanel.LookupEdits.Count; i_panelcount++)
                {
                    i_temp = ((Control)pan_detpanel.LookupEdits[i_panelcount]).Top + ((Control)pan_detpanel.LookupEdits[i_panelcount]).Height;
                    if (i_temp > i_height)
                    {
                        i_height = i_temp;
                    }
                }

                for (int i_panelcount = 0; i_panelcount < pan_detpanel.MemoEdits.Count; i_panelcount++)
                {
                    i_temp = ((Control)pan_detpanel.MemoEdits[i_panelcount]).Top + ((Control)pan_detpanel.MemoEdits[i_panelcount]).Height;
                    if (i_temp > i_height)
                    {
                        i_height = i_temp;
                    }
                }
                for (int i_panelcount = 0; i_panelcount < pan_detpanel.DateEdits.Count; i_panelcount++)
                {
                    i_temp = ((Control)pan_detpanel.DateEdits[i_panelcount]).Top + ((Control)pan_detpanel.DateEdits[i_panelcount]).Height;
                    if (i_temp > i_height)
                    {
                        i_height = i_temp;
                    }
                }

                for (int i_panelcount = 0; i_panelcount < pan_detpanel.ButtonEdits.Count; i_panelcount++)
                {
                    i_temp = ((Control)pan_detpanel.ButtonEdits[i_panelcount]).Top + ((Control)pan_detpanel.ButtonEdits[i_panelcount]).Height;
                    if (i_temp > i_height)
                    {
                        i_height = i_temp;
                    }
                }


                // The chooser gets the base FormObjectTableName rather than s_tablename, an empty
                // string argument and the mode "ReadOnly".
                cAnalysisRiskMatrixChooserForm matrixchooser = new cAnalysisRiskMatrixChooserForm(formactiveconn, dbval_object, 
                    FormObjectTableName, this.s_analysekategori, "","ReadOnly");
                matrixchooser.Left = 0;
                // Fixed size of 275 × 330 at the left edge, with its top at the lowest field
                // bottom.
                matrixchooser.Width = 275;
                matrixchooser.Top = i_height;
                matrixchooser.Height = 330;
                this.pan_detpanel.Controls.Add(matrixchooser);
                // The panel grows by the matrix height so the matrix is not clipped.
                this.pan_detpanel.Height += matrixchooser.Height;
            }

            // True only when the panel had controls and was added to the form.
            return b_ok;
        }

        protected override void Dispose(bool disposing)
        {
            // The flag is set before base disposal and is read by the base class.
            b_reusedbval = true;
            
            base.Dispose(disposing);
        }

    }

}
