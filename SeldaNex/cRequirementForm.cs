/*
 * Opens a requirement record ("BEHOV") and, when saving, refreshes its panel only when the
 * correction flag is set. A "New" event either loads the record the calling node points to
 * ("New_BehovsProvInDB") or creates a fresh object tied to an order reference and fills in its
 * order lines. SetDetPanel subscribes to the panel's data-updated event before adding the panel to
 * the form. Save opens a transaction around the base save and resets the correction flag
 * afterwards.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraBars;
using JTLib;
using WELDEBEX;
using JTDBConn;
using JTUserMessage;


namespace SeldaNex
{
    public class cRequirementForm : cForm
    {
        protected override bool SetDetPanel()
        {
            bool bret = base.SetDetPanel();
            if (bret == true)
            {
                pan_detpanel.jtdetpaneldataupdated += new EventHandler(pan_detpanel_jtdetpaneldataupdated);
                this.Controls.Add(pan_detpanel);
            }
            return bret;
        }

        public override void NewData(string scat, string scode)
        {
            // Creates the object in memory, then writes scode into the first row's order reference
            // and loads that order's lines; this relies on dbval_object being a cRequirement.
            dbval_object.NewObject("0", "BEHOV", callingnode);
            dbval_object.DSObject.Tables["t09behovsmelding"].Rows[0]["rel_bestref_k"] = scode;
            ((cRequirement)dbval_object).GetOrderLines(scode);
        }

        public override bool Save()
        {
            formactiveconn.BeginTransaction();
            bool bret = base.Save();
            // The panel is reloaded only after a successful save while the correction flag is set;
            // the flag is cleared whether or not the save succeeds.
            if (bret && b_corr_chg)
            {
                pan_detpanel.UpdatePanelData(FormObjectID,FormCategory,FormObjectPropType);
            }
            b_corr_chg = false;
            return bret;
        }

        private bool b_corr_chg = false;


        private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
        {
            cJTEventArgs ev = (cJTEventArgs)e;
        }






        public cRequirementForm(cDBConn conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
	    {
            try
            {

                if (s_objevent.Substring(0, 3) == "New")
                {
                    // This event treats the node's code as an existing record, loads it, and then
                    // replaces its description with the node's name.
                    if (s_objevent == "New_BehovsProvInDB")
                    {
                        FormObjectID = jtnode.NodeCode;
                        if (GetData(FormObjectID) == false)
                        {
                            throw new Exception("DataNotFound");
                        }
                        dbval_object.DSObject.Tables["t09behovsmelding"].Rows[0]["beskrivelse"] = jtnode.NodeName;
                    }
                    else
                    {
                        // Every other "New" event builds a new object, with FormObjectID passed on
                        // as the order reference.
                        this.NewData(FormCategory, FormObjectID);
                    }
                }
                else if (s_objevent.Substring(0, 3) == "Get")
                {
                    if (FormObjectID != null && FormObjectID.Length > 0)
                    {
                        if (GetData(FormObjectID) == false)
                        {
                            throw new Exception("DataNotFound");
                        }
                    }
                    else
                    {
                        throw new Exception("DataNotFound");
                    }

                }

                if (this.SetDetPanel() == false)
                {
                    this.Dispose();
                }
            }
            catch (cDBException e)
            {
                // Database errors are shown without disposing the form; every path through the
                // general catch below disposes it.
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                if (e.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (e.Message == "NoPrivilegies")
                {
                    this.Dispose();
                }
                else
                {
                    cUserMessage.ExceptionHandling(e);
                    this.Dispose();
                }
            }
	    }
    }
}
