/*
 * Shows the first row of a named table in a supplied data object through a cDetPanel built with
 * the code "ANAINFO", and for the variants "BTRCM" and "COSTRCM" adds a
 * cAnalysisRiskMatrixChooserForm beneath the panel's fields. The constructor stores its inputs in
 * its own fields and in base members, reads analyse_id from that row, and then calls SetDetPanel,
 * which depends on all of them. A false result from SetDetPanel, a missing row or most exceptions
 * dispose the form, while a cDBException only shows its message.
 */
using System;

using System.ComponentModel;

using System.Windows.Forms;
using DevExpress.XtraTab;

using DevExpress.XtraCharts;
using SeldaNex;


namespace SeldaNex
{
    public class cAnalsyisInfoForm : cForm
    {

        /// <summary>
        /// Analysis type, passed on only to the chooser form and not to the detail panel.
        /// </summary>
        private string s_analysekategori;
        private string s_tablename;
        /// <summary>
        /// Variant code given to cDetPanel; the values "BTRCM" and "COSTRCM" also add the chooser.
        /// </summary>
        private string svariant;
        /// <summary>
        /// Read from analyse_id of row 0 and passed to cDetPanel as the record key.
        /// </summary>
        private string s_analyseid;

        public cAnalsyisInfoForm(JTDBConn.cDBConn conn, WELDEBEX.cObject dbval, string s_tablename_in, string s_analysetype, string svariant_in)
        {
            try
            {
                formactiveconn = conn;
                s_analysekategori = s_analysetype;
                dbval_object = dbval;
                svariant = svariant_in;
                s_tablename = s_tablename_in;

                // Throws if the table is absent or has no rows. The general catch below then
                // reports the error and disposes the form.
                s_analyseid = dbval_object.DSObject.Tables[s_tablename].Rows[0]["analyse_id"].ToString();

                if (!SetDetPanel())
                {
                    this.Dispose();
                }
            }
            catch (JTDBConn.cDBException e)
            {
                JTUserMessage.cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                // The "DataNotFound" and "NoPrivilegies" messages dispose the form without showing
                // anything. The second one also sets CancelFormShow after disposal.
                if (e.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (e.Message == "NoPrivilegies")
                {
                    this.Dispose();
                    CancelFormShow = true;
                }
                else
                {
                    JTUserMessage.cUserMessage.ExceptionHandling (e);
                    this.Dispose();
                }
            }
        }

        protected override bool SetDetPanel()
        {

            bool b_ok = true;

            // Runs backwards because removing a control shifts the indices of the controls after
            // it.
            for (int i_ctrl = this.Controls.Count - 1; i_ctrl >= 0; i_ctrl--)
            {
                Control c = this.Controls[i_ctrl];
                this.Controls.Remove(c);
                c.Dispose();
            }

            pan_detpanel = new cDetPanel(formactiveconn, this.GetType().ToString(),
                b_readonly, s_formmode, "ANAINFO", "1", svariant,
                            s_tablename, ref dbval_object, false,
                            s_analyseid, s_image_id, FormObjectPropType);

            // A panel that created no controls counts as a failure, so it is disposed and never
            // added.
            if (pan_detpanel.Controls.Count > 0)
            {
                pan_detpanel.Dock = DockStyle.Fill;
                pan_detpanel.Padding = new Padding(0);

                // The panel's working size becomes the form's requested size.
                iformheight = pan_detpanel.WorkHeight;
                iformwidth = pan_detpanel.WorkWidth;
                b_ok = true;
                pan_detpanel.UpdatePanelBinding (dbval_object.DSObject);

            }
            else
            {
                pan_detpanel.Dispose();
                b_ok = false;
            }
            if (b_ok)
            {
                this.Controls.Add(pan_detpanel);
            }

            //Utvide detaljpanelet med et matriseplukkerskjema plassert under feltene.
            //fundere ut høyden som panelet har skrudd seg slik at man vet hvor man skal plassere skjemaet:
            if (svariant == "BTRCM" || svariant == "COSTRCM")
            {
                // MAXYPOS ends as the largest bottom edge over all five field lists. For example,
                // a text box at Top 40 with Height 20 and a memo at Top 70 with Height 50 give
                // 120. With no fields it stays 0.
                int MAXYPOS = 0;
                int FELTYPOS = 0;

                for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                {

                    FELTYPOS = pan_detpanel.TextControlsVal[i].Top + pan_detpanel.TextControlsVal[i].Height;
                    if (FELTYPOS > MAXYPOS)
                    {
                        MAXYPOS = FELTYPOS;
                    }
                }
                for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
                {

                    FELTYPOS = pan_detpanel.LookupEdits[i].Top + pan_detpanel.LookupEdits[i].Height;
                    if (FELTYPOS > MAXYPOS)
                    {
                        MAXYPOS = FELTYPOS;
                    }
                }
                for (int i = 0; i < pan_detpanel.MemoEdits.Count; i++)
                {

                    FELTYPOS = pan_detpanel.MemoEdits[i].Top + pan_detpanel.MemoEdits[i].Height;
                    if (FELTYPOS > MAXYPOS)
                    {
                        MAXYPOS = FELTYPOS;
                    }
                }
                for (int i = 0; i < pan_detpanel.DateEdits.Count; i++)
                {

                    FELTYPOS = pan_detpanel.DateEdits[i].Top + pan_detpanel.DateEdits[i].Height;
                    if (FELTYPOS > MAXYPOS)
                    {
                        MAXYPOS = FELTYPOS;
                    }

                }
                for (int i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
                {

                    FELTYPOS = pan_detpanel.ButtonEdits[i].Top + pan_detpanel.ButtonEdits[i].Height;
                    if (FELTYPOS > MAXYPOS)
                    {
                        MAXYPOS = FELTYPOS;
                    }

                }

                
                //sett plukkeren inn mot siste feltets nedre ramme slik at den alltid blir synlig
                cAnalysisRiskMatrixChooserForm rc = new cAnalysisRiskMatrixChooserForm(formactiveconn, dbval_object, FormObjectTableName, s_analysekategori, "", "ReadOnly");

                // The chooser above is built from FormObjectTableName rather than s_tablename, in
                // "ReadOnly" mode. Here it is pinned to the panel's left edge.
                rc.Left = 0;
                rc.Width = 300;

                rc.Top = MAXYPOS;
                rc.Height = 330; //fast høyde

                pan_detpanel.Controls.Add(rc);

                // Grows the panel by the chooser's 330 pixels so it fits below the fields; for
                // example, a height of 400 becomes 730.
                pan_detpanel.Height += rc.Height ;
               
                
            }
            return b_ok;

        }

        /// <summary>
        /// b_reusedbval is set before the base disposal runs, so the base cleanup already sees it
        /// as true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            b_reusedbval = true;
            base.Dispose(disposing);
        }

    }
}
