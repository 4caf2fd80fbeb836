/*
 * Extends the base form for job records: it shows the previous execution text and replaces the
 * plain ALTJOBB_K text box with a work-order picker. UpdateAgressoField reads the loaded row to
 * choose between a lookup list and an MRU editor. It builds whichever one is missing from a query
 * over active work orders linked to the equipment's ancestor area, then shows and binds only that
 * one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JTLib;
using WELDEBEX;
using JTWin32;
using JTDBConn;

namespace SeldaNex
{
    public class cJobForm : cForm
    {
        /// <summary>
        /// Text box placed by the form layout; when it is non-null, UpdateAgressoField hides it and
        /// puts a built editor at its location and size.
        /// </summary>
        protected cJTTextEdit txb_altjobb;
        protected cJTLookUpEdit com_altjobb;
        protected cJTMRUEdit mru_altjobb;

        protected cJTMemoEdit txb_forrige;

        /// <summary>
        /// Fills the memo with the text cJob returns for earlier executions; a non-null
        /// dbval_object that is not a cJob makes the cast throw.
        /// </summary>
        protected void GetPreviousExecutionText()
        {
            string sa = ((cJob)dbval_object).GetPreviousExecutionText();
            txb_forrige.EditValue = sa;
        }
        protected void UpdateAgressoField()
        {

            if (txb_altjobb != null)
            {
                bool bMRU = false;
                bool bReadOnly = false;
                // MRU mode applies only to t24jobb_historikk rows whose jobbspes_k is one of four
                // special codes. Other history rows become read-only once cJob judges their
                // status_k as executed. Any other table, or no found object, leaves both flags
                // false.
                if (dbval_object.ObjectFound)
                {
                    string sJob_k = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["jobbspes_k"].ToString();
                    if (FormObjectTableName.ToLower() == "t24jobb_historikk")
                    {
                        if (sJob_k == "++" || sJob_k == "**" || sJob_k == "§*" || sJob_k == "§?")
                        {
                            bMRU = true;
                        }
                        else
                        {
                            string sStatus_K = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["status_k"].ToString();
                            if (cJob.IsExecutedStatus(sStatus_K))
                            {
                                bReadOnly = true;
                            }
                        }
                    }
                }


                // Builds an editor only when the one needed for the current mode is still null, so
                // each editor is created at most once per form and reused on later calls.
                if (com_altjobb == null && mru_altjobb == null || !bMRU && com_altjobb == null || bMRU && mru_altjobb == null)
                {
                    // The default filter matches the equipment's level-1 ancestor by k1. Under the
                    // EBL code plan, the level is NoOfEquipLevels minus 5: with 8 levels it is 3,
                    // giving nivaa = 3 and matching k1 to k3. Results outside 2 to 5 keep the
                    // level-1 filter.
                    string sSql = "omr.nivaa = 1 and omr.k1 = uts.k1";
                    if (cStartData.CodePlanName == "EBL")
                    {
                        string sEquipLevel = (cStartData.NoOfEquipLevels - 5).ToString();
                        if (sEquipLevel == "1") { }
                        else if (sEquipLevel == "2")
                            sSql = "omr.nivaa = 2 and omr.k1 = uts.k1 and omr.k2 = uts.k2";
                        else if (sEquipLevel == "3")
                            sSql = "omr.nivaa = 3 and omr.k1 = uts.k1 and omr.k2 = uts.k2 and omr.k3 = uts.k3";
                        else if (sEquipLevel == "4")
                            sSql = "omr.nivaa = 4 and omr.k1 = uts.k1 and omr.k2 = uts.k2 and omr.k3 = uts.k3 and omr.k4 = uts.k4";
                        else if (sEquipLevel == "5")
                            sSql = "omr.nivaa = 5 and omr.k1 = uts.k1 and omr.k2 = uts.k2 and omr.k3 = uts.k3 and omr.k4 = uts.k4 and omr.k5 = uts.k5";

                    }


                    if (com_altjobb == null && !bMRU)
                    {
                        // Lists active work orders (status 'A') linked through kobl_arbordr_omr to
                        // the ancestor area chosen by sSql; VISNING joins the code and the
                        // description with ' - '.
                        com_altjobb = new cJTLookUpEdit(formactiveconn, "select o.kode kode, o.beskrivelse_" + cStartData.LangSuffix + " beskrivelse, o.kode || ' - ' || " +
                            "o.beskrivelse_" + cStartData.LangSuffix + " visning from kobl_arbordr_omr k, t228arbeidsordre o " +
                            "where k.agresso_arbordrenr = o.kode and o.status = 'A' and " +
                            "k.objectid in (select omr.objid from utstyr uts, utstyr omr where uts.objid = {objectid} and " + sSql +
                            ") order by 1");
                        com_altjobb.Location = txb_altjobb.Location;
                        com_altjobb.Size = txb_altjobb.Size;
                        com_altjobb.Properties.ReadOnly = bReadOnly;
                        com_altjobb.Visible = false;
                        com_altjobb.Properties.DisplayMember = "VISNING";
                        // Hides the second column, the bare description, because VISNING already
                        // shows it.
                        com_altjobb.Properties.Columns[1].Visible = false;
                        txb_altjobb.Parent.Controls.Add(com_altjobb);
                    }
                    if (mru_altjobb == null && bMRU)
                    {
                        // Same work-order query as the lookup list, but it returns only the code.
                        mru_altjobb = new cJTMRUEdit(formactiveconn, "select o.kode from kobl_arbordr_omr k, t228arbeidsordre o " +
                          "where k.agresso_arbordrenr = o.kode and o.status = 'A' and " +
                          "k.objectid in (select omr.objid from utstyr uts, utstyr omr where uts.objid = {objectid} and " + sSql +
                          ") order by 1");
                        mru_altjobb.Location = txb_altjobb.Location;
                        mru_altjobb.Size = txb_altjobb.Size;
                        mru_altjobb.Properties.ReadOnly = bReadOnly;
                        mru_altjobb.Visible = false;
                        txb_altjobb.Parent.Controls.Add(mru_altjobb);
                    }

                }
                cJTLabel altjobbLabel = (cJTLabel)GetControl("LABEL_ALTJOBB_K");
                altjobbLabel.Text = cJTApplicationText.GetUserMessage("AGRESSOARBORDRE") + ":";
                if (bMRU)
                {
                    txb_altjobb.Visible = false;
                    // Clearing the bindings on the hidden controls leaves only the shown editor
                    // writing to ALTJOBB_K in the dataset.
                    txb_altjobb.DataBindings.Clear();
                    if (com_altjobb != null)
                    {
                        com_altjobb.Visible = false;
                        com_altjobb.DataBindings.Clear();
                    }
                    mru_altjobb.Visible = true;
                    mru_altjobb.DataBindings.Clear();
                    mru_altjobb.DataBindings.Add("EditValue", dbval_object.DSObject, FormObjectTableName.ToLower() + "." + "ALTJOBB_K");
                    mru_altjobb.DynamicUpdate = true;
                    // Refreshes the editor's choices for the current row, passing the row's objid.
                    mru_altjobb.UpdateData(dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["objid"].ToString());
                    // Read-only is set again because a reused editor keeps the flag from the
                    // record it was built for.
                    mru_altjobb.Properties.ReadOnly = bReadOnly;

                }
                else
                {
                    txb_altjobb.Visible = false;
                    txb_altjobb.DataBindings.Clear();
                    if (mru_altjobb != null)
                    {
                        mru_altjobb.Visible = false;
                        mru_altjobb.DataBindings.Clear();
                    }
                    com_altjobb.Visible = true;
                    com_altjobb.DataBindings.Clear();

                    com_altjobb.DataBindings.Add("EditValue", dbval_object.DSObject, FormObjectTableName.ToLower() + "." + "ALTJOBB_K");
                    com_altjobb.UpdateData(dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["objid"].ToString());
                    com_altjobb.Properties.ReadOnly = bReadOnly;
                }
            }
        }

        public cJobForm()
        {
        }

        public cJobForm(cDBConn conn, cNodeType jtnode, string s_category, string s_jobevent)
            : base(conn, jtnode, s_category, s_jobevent)
        {
        }
    }
}
