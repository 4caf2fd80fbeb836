/*
 * Manages the ten hierarchy level search fields, K1 to K10, on a detail panel and lets the user
 * switch them between three editor styles: lookup combos, free text boxes and multi-select checked
 * combos. The constructor hides the panel labels and editors that the application type or a
 * parameter rules out. SetCombos must then run, because it binds the K1 to K10 lookup edits, fills
 * and labels them, attaches the switch menu and sets the i_shownlevels count that every switch
 * method reads. The three Switch methods create replacement editors on demand at each combo's
 * position, hide and clear the others, and record the chosen style in s_equipfieldstyp. Changing
 * one of the K1 to K9 combos refills all registered combos from the codes and names now selected.
 * Changing a combo or a checked combo also raises jtequipsearch, except while b_init marks a
 * switch in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraBars;
using SeldaNex;

namespace QuadaNix
{
    public class cJTEquipSearchFields
    {
        /// <summary>
        /// Connection passed in by the constructor; it is handed to each checked combo when it is
        /// built and used to look up level prompts in GetCommonPrompt.
        /// </summary>
        protected DatabaseHandler activeconn;
        /// <summary>
        /// Category given to UpdateDataForCombo whenever UpdateCombosWithKLevelValues refills the
        /// combos; the constructor replaces this default with its s_cat argument, and the S_objcat
        /// property can change it later.
        /// </summary>
        private string s_objcat = "U";
        /// <summary>
        /// Search category passed to every UpdateDataForCombo call and tested by GetCommonPrompt;
        /// the constructor always overwrites this default with in_searchcategory.
        /// </summary>
        private string searchcategory = "ALL";
        /// <summary>
        /// Current editor style, held as one of the lowercase strings combo, text or checked, which
        /// is set at the end of each Switch method and read through EquipFieldsType.
        /// </summary>
        private string s_equipfieldstyp = "combo"; // Text / Combo / Checked

        // K_level text based search fields
        private cJTTextEdit txb_k1;
        /// <summary>
        /// Every txb_kN field stays null until SwitchToTextFields first creates it for a level that
        /// has a bound combo; after that the same editor is kept and reused, and the other two
        /// switch methods only hide and clear it.
        /// </summary>
        private cJTTextEdit txb_k2;
        private cJTTextEdit txb_k3;
        private cJTTextEdit txb_k4;
        private cJTTextEdit txb_k5;
        private cJTTextEdit txb_k6;
        private cJTTextEdit txb_k7;
        private cJTTextEdit txb_k8;
        private cJTTextEdit txb_k9;
        private cJTTextEdit txb_k10;

        // K_level combo based search fields
        private cJTLookUpEdit com_k1;
        /// <summary>
        /// SetCombos assigns the com_kN fields from the panel's lookup edits whose Name is exactly
        /// K1 to K10. A level the panel does not have keeps a null field, and every switch method
        /// then skips that level completely, so no text or checked editor is ever made for it.
        /// </summary>
        private cJTLookUpEdit com_k2;
        private cJTLookUpEdit com_k3;
        private cJTLookUpEdit com_k4;
        private cJTLookUpEdit com_k5;
        private cJTLookUpEdit com_k6;
        private cJTLookUpEdit com_k7;
        private cJTLookUpEdit com_k8;
        private cJTLookUpEdit com_k9;
        private cJTLookUpEdit com_k10;

        // K_level checked combo based search fields
        private cJTCheckedComboBoxEdit che_k1;
        /// <summary>
        /// Every che_kN is built on demand by SwitchToCheckedFields, added to the panel's
        /// CheckedComboBoxes collection and kept for reuse; until then it is null and the other
        /// switch methods pass over it.
        /// </summary>
        private cJTCheckedComboBoxEdit che_k2;
        private cJTCheckedComboBoxEdit che_k3;
        private cJTCheckedComboBoxEdit che_k4;
        private cJTCheckedComboBoxEdit che_k5;
        private cJTCheckedComboBoxEdit che_k6;
        private cJTCheckedComboBoxEdit che_k7;
        private cJTCheckedComboBoxEdit che_k8;
        private cJTCheckedComboBoxEdit che_k9;
        private cJTCheckedComboBoxEdit che_k10;

        // Container for all fields
        private cDetPanel pan_fieldpanel;

        // Container for lookupedits
        private List<cJTLookUpEdit> lookUpEdits = new List<cJTLookUpEdit>();

        // Property for setting the object category of k_level combos
        public string S_objcat
        {
            set
            {
                // The setter only stores the value; combos that are already filled keep their data
                // until the next UpdateCombosWithKLevelValues call picks up the new category.
                s_objcat = value;
            }
            get
            {
                return s_objcat;
            }
        }

        // Property for getting the type of the fields style: Text / Combo / Checked
        public string EquipFieldsType
        {
            get
            {
                // Returns combo until a switch method runs, and afterwards whichever lowercase
                // style the most recent switch recorded.
                return s_equipfieldstyp;
            }
        }

        // Constructor
        public cJTEquipSearchFields(DatabaseHandler conn, cDetPanel pan_dp, string s_cat, string in_searchcategory)
        {
            // The constructor only records its arguments and hides panel controls; the K level
            // combos are not bound, filled or labelled until SetCombos is called.
            this.searchcategory = in_searchcategory;
            this.activeconn = conn;
            this.pan_fieldpanel = pan_dp;
            this.s_objcat = s_cat;

            // The ISYPark application type hides the K levels together with a fixed list of other
            // named fields. Every other type hides only the three fields named in the else branch,
            // plus the PRO fields when the ISYParentColumns parameter is U.
            if (cStartData.JTAppType == "ISYPark")
            {
                // Labels are matched by their upper-cased Name, so a label named label_k1 is
                // hidden just as LABEL_K1 would be; each label name is the editor name with a
                // LABEL_ prefix.
                for (int i = 0; i < pan_fieldpanel.Labels.Count; i++)
                {
                    // Each element is cast to Control, so an element of any other type would throw
                    // an InvalidCastException here.
                    string s_name = ((Control)pan_fieldpanel.Labels[i]).Name.ToUpper();
                    if (s_name == "LABEL_K1" || s_name == "LABEL_K2" || s_name == "LABEL_K3" || s_name == "LABEL_K4" || s_name == "LABEL_K5" ||
                        s_name == "LABEL_K6" || s_name == "LABEL_K7" || s_name == "LABEL_K8" || s_name == "LABEL_K9" || s_name == "LABEL_K10" ||
                        s_name == "LABEL_UTS_NAVN" || s_name == "LABEL_PRO_CODE" || s_name == "LABEL_PROBLD_CODE" ||
                        s_name == "LABEL_PROBLDFLAT_CODE" || s_name == "LABEL_PROBLDFLOOR_CODE" || s_name == "LABEL_PROBLDROM_CODE" ||
                        s_name == "LABEL_FABRIKAT" || s_name == "LABEL_TYPE_BET" || s_name == "LABEL_SERIENR" || s_name == "LABEL_FABR_AAR" || 
                        s_name == "LABEL_UTSTYR_K" || s_name == "LABEL_EIER")
                    {
                        ((Control)pan_fieldpanel.Labels[i]).Visible = false;
                    }
                }

                // The same name list without the prefix is applied to each of the panel's editor
                // collections in turn: lookup edits here, then text controls and MRU edits. A
                // field is therefore hidden whatever kind of editor the panel built for it.
                for (int i = 0; i < pan_fieldpanel.LookupEdits.Count; i++)
                {
                    string s_name = ((Control)pan_fieldpanel.LookupEdits[i]).Name.ToUpper();
                    if (s_name == "K1" || s_name == "K2" || s_name == "K3" || s_name == "K4" || s_name == "K5" ||
                        s_name == "K6" || s_name == "K7" || s_name == "K8" || s_name == "K9" || s_name == "K10" ||
                        s_name == "UTS_NAVN" || s_name == "PRO_CODE" || s_name == "PROBLD_CODE" ||
                        s_name == "PROBLDFLAT_CODE" || s_name == "PROBLDFLOOR_CODE" || s_name == "PROBLDROM_CODE" ||
                        s_name == "FABRIKAT" || s_name == "TYPE_BET" || s_name == "SERIENR" || s_name == "FABR_AAR" || 
                        s_name == "UTSTYR_K" || s_name == "EIER")
                    {
                        ((Control)pan_fieldpanel.LookupEdits[i]).Visible = false;
                    }
                }

                // Text controls use the identical list; a name that does not occur in a collection
                // is simply never matched.
                for (int i = 0; i < pan_fieldpanel.TextControlsVal.Count; i++)
                {
                    string s_name = ((Control)pan_fieldpanel.TextControlsVal[i]).Name.ToUpper();
                    if (s_name == "K1" || s_name == "K2" || s_name == "K3" || s_name == "K4" || s_name == "K5" ||
                        s_name == "K6" || s_name == "K7" || s_name == "K8" || s_name == "K9" || s_name == "K10" ||
                        s_name == "UTS_NAVN" || s_name == "PRO_CODE" || s_name == "PROBLD_CODE" ||
                        s_name == "PROBLDFLAT_CODE" || s_name == "PROBLDFLOOR_CODE" || s_name == "PROBLDROM_CODE" ||
                        s_name == "FABRIKAT" || s_name == "TYPE_BET" || s_name == "SERIENR" || s_name == "FABR_AAR" ||
                        s_name == "UTSTYR_K" || s_name == "EIER")
                    {
                        ((Control)pan_fieldpanel.TextControlsVal[i]).Visible = false;
                    }
                }

                // MRU edits are the last of the four collections scanned in this branch.
                for (int i = 0; i < pan_fieldpanel.MRUEdits.Count; i++)
                {
                    string s_name = ((Control)pan_fieldpanel.MRUEdits[i]).Name.ToUpper();
                    if (s_name == "K1" || s_name == "K2" || s_name == "K3" || s_name == "K4" || s_name == "K5" ||
                        s_name == "K6" || s_name == "K7" || s_name == "K8" || s_name == "K9" || s_name == "K10" ||
                        s_name == "UTS_NAVN" || s_name == "PRO_CODE" || s_name == "PROBLD_CODE" ||
                        s_name == "PROBLDFLAT_CODE" || s_name == "PROBLDFLOOR_CODE" || s_name == "PROBLDROM_CODE" ||
                        s_name == "FABRIKAT" || s_name == "TYPE_BET" || s_name == "SERIENR" || s_name == "FABR_AAR" ||
                        s_name == "UTSTYR_K" || s_name == "EIER")
                    {
                        ((Control)pan_fieldpanel.MRUEdits[i]).Visible = false;
                    }
                }
            }
            else
            {
                // Outside ISYPark the K levels stay visible, and only the three fields named here
                // are hidden, both as labels and in all four editor collections.
                for (int i = 0; i < pan_fieldpanel.Labels.Count; i++)
                {
                    string s_fieldname = ((Control)pan_fieldpanel.Labels[i]).Name.ToUpper();
                    if (s_fieldname == "LABEL_PROLAND_CODE" || s_fieldname == "LABEL_OBJGRP_CODE" || s_fieldname == "LABEL_OBJGRP_TYPE")
                    {
                        ((Control)pan_fieldpanel.Labels[i]).Visible = false;
                    }
                }

                for (int i = 0; i < pan_fieldpanel.LookupEdits.Count; i++)
                {
                    string s_fieldname = ((Control)pan_fieldpanel.LookupEdits[i]).Name.ToUpper();
                    if (s_fieldname == "PROLAND_CODE" || s_fieldname == "OBJGRP_CODE" || s_fieldname == "OBJGRP_TYPE")
                    {
                        ((Control)pan_fieldpanel.LookupEdits[i]).Visible = false;
                    }
                }

                for (int i = 0; i < pan_fieldpanel.TextControlsVal.Count; i++)
                {
                    string s_fieldname = ((Control)pan_fieldpanel.TextControlsVal[i]).Name.ToUpper();
                    if (s_fieldname == "PROLAND_CODE" || s_fieldname == "OBJGRP_CODE" || s_fieldname == "OBJGRP_TYPE")
                    {
                        ((Control)pan_fieldpanel.TextControlsVal[i]).Visible = false;
                    }
                }

                for (int i = 0; i < pan_fieldpanel.MRUEdits.Count; i++)
                {
                    string s_fieldname = ((Control)pan_fieldpanel.MRUEdits[i]).Name.ToUpper();
                    if (s_fieldname == "PROLAND_CODE" || s_fieldname == "OBJGRP_CODE" || s_fieldname == "OBJGRP_TYPE")
                    {
                        ((Control)pan_fieldpanel.MRUEdits[i]).Visible = false;
                    }
                }

                if (cStartData.GetJTParameter("ISYParentColumns") == "U")  // Hide PRO-columns because code/name in PRO-columns must be equal with BLD- and BLDFLOOR-columns
                {
                    // This branch scans only labels and lookup edits. The prefix test also catches
                    // PROLAND_CODE, which the lists above already hid, and any other field whose
                    // name begins with PRO.
                    for (int i = 0; i < pan_fieldpanel.Labels.Count; i++)
                    {
                        string s_name = ((Control)pan_fieldpanel.Labels[i]).Name.ToUpper();
                        if (s_name.StartsWith("LABEL_PRO"))
                        {
                            ((Control)pan_fieldpanel.Labels[i]).Visible = false;
                        }
                    }

                    // Lookup edits are tested with the bare PRO prefix, so editors such as
                    // PRO_CODE or PROBLD_CODE are hidden together with their LABEL_PRO labels.
                    for (int i = 0; i < pan_fieldpanel.LookupEdits.Count; i++)
                    {
                        string s_name = ((Control)pan_fieldpanel.LookupEdits[i]).Name.ToUpper();
                        if (s_name.StartsWith("PRO"))
                        {
                            ((Control)pan_fieldpanel.LookupEdits[i]).Visible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method switches the combo fields to the checked combo equipment search fields. The old lookupedits are disabled in this process, but not set to null.
        /// </summary>
        public void SwitchToCheckedFields()
        {
            // Set for the whole switch, so that copying or clearing EditValue on the affected
            // editors does not make the change handlers refill the combos or raise jtequipsearch
            // halfway through.
            b_init = true;

            // A level is handled only when SetCombos bound its combo; the combo supplies the
            // position, size, starting value and Tag for the new editor.
            if (com_k1 != null)
            {
                if (che_k1 == null)
                {
                    // On first use the checked combo is built with a query that returns the level
                    // 1 codes of category U, each item showing its code and name joined by a dash.
                    che_k1 = new cJTCheckedComboBoxEdit(activeconn, (cControl)com_k1.Tag, "U", "select k1 kode, k1 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 1 order by 1");
                    che_k1.Location = com_k1.Location;
                    che_k1.Size = com_k1.Size;
                    // The combo's current selection is copied before the combo is cleared a few
                    // lines below, so on the first switch the chosen level 1 value carries over.
                    che_k1.EditValue = com_k1.EditValue;
                    // Tag receives the same cControl reference as the combo, so setting FieldType
                    // on the next line changes it for both editors.
                    che_k1.Tag = com_k1.Tag;
                    ((cControl)che_k1.Tag).FieldType = "CHECKEDCOMBOBOX";
                    // All ten checked combos share this one handler, so a change in any of them
                    // goes through the same notify path.
                    che_k1.EditValueChanged += new EventHandler(che_k1_EditValueChanged);
                    // Added to the combo's own parent container at the combo's position, and also
                    // listed in the panel's CheckedComboBoxes collection.
                    com_k1.Parent.Controls.Add(che_k1);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k1);
                    // Level 1 is shown when at least one level is shown. i_shownlevels is 0 until
                    // SetCombos runs, so a switch made before that leaves every new editor hidden.
                    che_k1.Visible = i_shownlevels > 0;
                }
                else
                {
                    // On later switches the existing editor is shown again under the same rule;
                    // the last switch away from checked mode cleared its value, so it starts
                    // empty.
                    che_k1.Visible = i_shownlevels > 0;
                }
                // The combo is hidden and emptied only after its value has been copied; the copy
                // above reads com_k1.EditValue, so this order matters.
                com_k1.Visible = false;
                com_k1.EditValue = null;
                // A text editor left over from an earlier text mode is also hidden and cleared, so
                // each level has only one visible editor holding a value.
                if (txb_k1 != null)
                {
                    txb_k1.Visible = false;
                    txb_k1.EditValue = null;
                }
            }

            if (com_k2 != null)
            {
                if (che_k2 == null)
                {
                    // Levels 2 to 10 repeat the level 1 steps with their own column, nivaa value
                    // and threshold, and their queries add distinct. Level N is visible when
                    // i_shownlevels is greater than N minus 1.
                    che_k2 = new cJTCheckedComboBoxEdit(activeconn, (cControl)com_k2.Tag, "U", "select distinct k2 kode, k2 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 2 order by 1");
                    che_k2.Location = com_k2.Location;
                    che_k2.Size = com_k2.Size;
                    che_k2.EditValue = com_k2.EditValue;
                    che_k2.Tag = com_k2.Tag;
                    ((cControl)che_k2.Tag).FieldType = "CHECKEDCOMBOBOX";
                    che_k2.EditValueChanged += new EventHandler(che_k1_EditValueChanged);
                    com_k2.Parent.Controls.Add(che_k2);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k2);
                    // With 3 shown levels che_k2 appears, because 3 > 1.
                    che_k2.Visible = i_shownlevels > 1;
                }
                else
                {
                    che_k2.Visible = i_shownlevels > 1;
                }
                com_k2.Visible = false;
                com_k2.EditValue = null;
                if (txb_k2 != null)
                {
                    txb_k2.Visible = false;
                    txb_k2.EditValue = null;
                }
            }

            if (com_k3 != null)
            {
                if (che_k3 == null)
                {
                    che_k3 = new cJTCheckedComboBoxEdit(activeconn, (cControl)com_k3.Tag, "U", "select distinct k3 kode, k3 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 3 order by 1");
                    che_k3.Location = com_k3.Location;
                    che_k3.Size = com_k3.Size;
                    che_k3.EditValue = com_k3.EditValue;
                    che_k3.Tag = com_k3.Tag;
                    ((cControl)che_k3.Tag).FieldType = "CHECKEDCOMBOBOX";
                    che_k3.EditValueChanged += new EventHandler(che_k1_EditValueChanged);
                    com_k3.Parent.Controls.Add(che_k3);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k3);
                    // With i_shownlevels at 2 this is false, because 2 > 2 fails, so che_k3 is
                    // created but stays hidden.
                    che_k3.Visible = i_shownlevels > 2;
                }
                else
                {
                    che_k3.Visible = i_shownlevels > 2;
                }
                com_k3.Visible = false;
                com_k3.EditValue = null;
                if (txb_k3 != null)
                {
                    txb_k3.Visible = false;
                    txb_k3.EditValue = null;
                }
            }

            if (com_k4 != null)
            {
                if (che_k4 == null)
                {
                    che_k4 = new cJTCheckedComboBoxEdit(activeconn, (cControl)com_k4.Tag, "U", "select distinct k4 kode, k4 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 4 order by 1");
                    che_k4.Location = com_k4.Location;
                    che_k4.Size = com_k4.Size;
                    che_k4.EditValue = com_k4.EditValue;
                    che_k4.Tag = com_k4.Tag;
                    ((cControl)che_k4.Tag).FieldType = "CHECKEDCOMBOBOX";
                    che_k4.EditValueChanged += new EventHandler(che_k1_EditValueChanged);
                    com_k4.Parent.Controls.Add(che_k4);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k4);
                    // Visible only when at least four levels are shown; with a limit of 4, 4 > 3
                    // holds.
                    che_k4.Visible = i_shownlevels > 3;
                }
                else
                {
                    che_k4.Visible = i_shownlevels > 3;
                }
                com_k4.Visible = false;
                com_k4.EditValue = null;
                if (txb_k4 != null)
                {
                    txb_k4.Visible = false;
                    txb_k4.EditValue = null;
                }
            }

            if (com_k5 != null)
            {
                if (che_k5 == null)
                {
                    che_k5 = new cJTCheckedComboBoxEdit(activeconn, (cControl)com_k5.Tag, "U", "select distinct k5 kode, k5 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 5 order by 1");
                    che_k5.Location = com_k5.Location;
                    che_k5.Size = com_k5.Size;
                    che_k5.EditValue = com_k5.EditValue;
                    che_k5.Tag = com_k5.Tag;
                    ((cControl)che_k5.Tag).FieldType = "CHECKEDCOMBOBOX";
                    che_k5.EditValueChanged += new EventHandler(che_k1_EditValueChanged);
                    com_k5.Parent.Controls.Add(che_k5);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k5);
                    // A limit of 5 or more shows level 5; a limit of 4 leaves it built but hidden.
                    che_k5.Visible = i_shownlevels > 4;
                }
                else
                {
                    che_k5.Visible = i_shownlevels > 4;
                }
                com_k5.Visible = false;
                com_k5.EditValue = null;
                if (txb_k5 != null)
                {
                    txb_k5.Visible = false;
                    txb_k5.EditValue = null;
                }
            }

            if (com_k6 != null)
            {
                if (che_k6 == null)
                {
                    che_k6 = new cJTCheckedComboBoxEdit(activeconn, (cControl)com_k6.Tag, "U", "select distinct k6 kode, k6 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 6 order by 1");
                    che_k6.Location = com_k6.Location;
                    che_k6.Size = com_k6.Size;
                    che_k6.EditValue = com_k6.EditValue;
                    che_k6.Tag = com_k6.Tag;
                    ((cControl)che_k6.Tag).FieldType = "CHECKEDCOMBOBOX";
                    che_k6.EditValueChanged += new EventHandler(che_k1_EditValueChanged);
                    com_k6.Parent.Controls.Add(che_k6);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k6);
                    // Level 6 needs a limit of at least 6.
                    che_k6.Visible = i_shownlevels > 5;
                }
                else
                {
                    che_k6.Visible = i_shownlevels > 5;
                }
                com_k6.Visible = false;
                com_k6.EditValue = null;
                if (txb_k6 != null)
                {
                    txb_k6.Visible = false;
                    txb_k6.EditValue = null;
                }
            }

            if (com_k7 != null)
            {
                if (che_k7 == null)
                {
                    che_k7 = new cJTCheckedComboBoxEdit(activeconn, (cControl)com_k7.Tag, "U", "select distinct k7 kode, k7 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 7 order by 1");
                    che_k7.Location = com_k7.Location;
                    che_k7.Size = com_k7.Size;
                    che_k7.EditValue = com_k7.EditValue;
                    che_k7.Tag = com_k7.Tag;
                    ((cControl)che_k7.Tag).FieldType = "CHECKEDCOMBOBOX";
                    che_k7.EditValueChanged += new EventHandler(che_k1_EditValueChanged);
                    com_k7.Parent.Controls.Add(che_k7);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k7);
                    // Level 7 needs a limit of at least 7.
                    che_k7.Visible = i_shownlevels > 6;
                }
                else
                {
                    che_k7.Visible = i_shownlevels > 6;
                }
                com_k7.Visible = false;
                com_k7.EditValue = null;
                if (txb_k7 != null)
                {
                    txb_k7.Visible = false;
                    txb_k7.EditValue = null;
                }
            }

            if (com_k8 != null)
            {
                if (che_k8 == null)
                {
                    che_k8 = new cJTCheckedComboBoxEdit(activeconn, (cControl)com_k8.Tag, "U", "select distinct k8 kode, k8 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 8 order by 1");
                    che_k8.Location = com_k8.Location;
                    che_k8.Size = com_k8.Size;
                    che_k8.EditValue = com_k8.EditValue;
                    che_k8.Tag = com_k8.Tag;
                    ((cControl)che_k8.Tag).FieldType = "CHECKEDCOMBOBOX";
                    che_k8.EditValueChanged += new EventHandler(che_k1_EditValueChanged);
                    com_k8.Parent.Controls.Add(che_k8);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k8);
                    // Level 8 needs a limit of at least 8; below that the editor exists but stays
                    // hidden.
                    che_k8.Visible = i_shownlevels > 7;
                }
                else
                {
                    che_k8.Visible = i_shownlevels > 7;
                }
                com_k8.Visible = false;
                com_k8.EditValue = null;
                if (txb_k8 != null)
                {
                    txb_k8.Visible = false;
                    txb_k8.EditValue = null;
                }
            }

            if (com_k9 != null)
            {
                if (che_k9 == null)
                {
                    che_k9 = new cJTCheckedComboBoxEdit(activeconn, (cControl)com_k9.Tag, "U", "select distinct k9 kode, k9 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 9 order by 1");
                    che_k9.Location = com_k9.Location;
                    che_k9.Size = com_k9.Size;
                    che_k9.EditValue = com_k9.EditValue;
                    che_k9.Tag = com_k9.Tag;
                    ((cControl)che_k9.Tag).FieldType = "CHECKEDCOMBOBOX";
                    che_k9.EditValueChanged += new EventHandler(che_k1_EditValueChanged);
                    com_k9.Parent.Controls.Add(che_k9);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k9);
                    // Level 9 needs a limit of at least 9.
                    che_k9.Visible = i_shownlevels > 8;
                }
                else
                {
                    che_k9.Visible = i_shownlevels > 8;
                }
                com_k9.Visible = false;
                com_k9.EditValue = null;
                if (txb_k9 != null)
                {
                    txb_k9.Visible = false;
                    txb_k9.EditValue = null;
                }
            }

            if (com_k10 != null)
            {
                if (che_k10 == null)
                {
                    che_k10 = new cJTCheckedComboBoxEdit(activeconn, (cControl)com_k10.Tag, "U", "select distinct k10 kode, k10 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 10 order by 1");
                    che_k10.Location = com_k10.Location;
                    che_k10.Size = com_k10.Size;
                    che_k10.EditValue = com_k10.EditValue;
                    che_k10.Tag = com_k10.Tag;
                    ((cControl)che_k10.Tag).FieldType = "CHECKEDCOMBOBOX";
                    che_k10.EditValueChanged += new EventHandler(che_k1_EditValueChanged);
                    com_k10.Parent.Controls.Add(che_k10);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k10);
                    // Level 10 needs a limit of at least 10, the highest level these ten fields
                    // cover.
                    che_k10.Visible = i_shownlevels > 9;
                }
                else
                {
                    che_k10.Visible = i_shownlevels > 9;
                }
                com_k10.Visible = false;
                com_k10.EditValue = null;
                if (txb_k10 != null)
                {
                    txb_k10.Visible = false;
                    txb_k10.EditValue = null;
                }
            }

            // The style is recorded only after all ten levels are handled; b_init is then cleared
            // so later user edits notify again.
            this.s_equipfieldstyp = "checked";
            b_init = false;
        }

        public void UpdateCheckedCombos()
        {
            if (che_k1 != null && che_k2 != null && che_k1.EditValue != null)
            {
                int i_length = che_k1.EditValue.ToString().Length;
            }

            if (che_k2 != null && che_k3 != null && che_k2.EditValue != null)
            {
                int i_length = che_k2.EditValue.ToString().Length;
            }

            if (che_k3 != null && che_k4 != null && che_k3.EditValue != null)
            {
                int i_length = che_k3.EditValue.ToString().Length;
            }

            if (che_k4 != null && che_k5 != null && che_k4.EditValue != null)
            {
                int i_length = che_k4.EditValue.ToString().Length;
            }

            if (che_k5 != null && che_k6 != null && che_k5.EditValue != null)
            {
                int i_length = che_k5.EditValue.ToString().Length;
            }

            if (che_k6 != null && che_k7 != null && che_k6.EditValue != null)
            {
                int i_length = che_k6.EditValue.ToString().Length;
            }

            if (che_k7 != null && che_k8 != null && che_k7.EditValue != null)
            {
                int i_length = che_k7.EditValue.ToString().Length;
            }

            if (che_k8 != null && che_k9 != null && che_k8.EditValue != null)
            {
                int i_length = che_k8.EditValue.ToString().Length;
            }

            if (che_k9 != null && che_k10 != null && che_k9.EditValue != null)
            {
                int i_length = che_k9.EditValue.ToString().Length;
            }
        }

        /// <summary>
        /// Handler shared by every checked combo. While a switch is running it does nothing;
        /// otherwise it calls UpdateCheckedCombos and then raises jtequipsearch with this object as
        /// sender.
        /// </summary>
        private void che_k1_EditValueChanged(object sender, EventArgs e)
        {
            if (!b_init)
            {
                UpdateCheckedCombos();

                if (jtequipsearch != null)
                {
                    jtequipsearch(this, e);
                }
            }
        }

        /// <summary>
        /// Change the combo box K level search-fields to text search fields. The combos are set to null and inactive, but not disposed.
        /// </summary>
        public void SwitchToTextFields()
        {
            // Suppresses both change handlers while values are copied and cleared below, the same
            // as in the other switch methods.
            b_init = true;

            if (com_k1 != null)
            {
                if (txb_k1 == null)
                {
                    // Unlike the checked combo, the text editor needs no connection or query; it
                    // takes only the combo's geometry, current value and Tag.
                    txb_k1 = new cJTTextEdit();
                    txb_k1.Location = com_k1.Location;
                    txb_k1.Size = com_k1.Size;
                    // On first creation the combo's selected value is copied before the combo is
                    // cleared below. A reused text editor gets no such carry-over, because every
                    // other switch cleared it.
                    txb_k1.EditValue = com_k1.EditValue;
                    txb_k1.Tag = com_k1.Tag;
                    com_k1.Parent.Controls.Add(txb_k1);
                    // Registered in the panel's TextControlsVal collection next to the panel's own
                    // text controls.
                    pan_fieldpanel.TextControlsVal.Add(txb_k1);
                    // Shown when at least one level is shown; with i_shownlevels still 0 the new
                    // editor is created hidden.
                    txb_k1.Visible = i_shownlevels > 0;
                }
                else
                {
                    txb_k1.Visible = i_shownlevels > 0;
                }
                com_k1.Visible = false;
                com_k1.EditValue = null;
                // A checked combo from an earlier checked mode is hidden and cleared, so its
                // selections no longer apply.
                if (che_k1 != null)
                {
                    che_k1.Visible = false;
                    che_k1.EditValue = null;
                }
            }

            if (com_k2 != null)
            {
                if (txb_k2 == null)
                {
                    txb_k2 = new cJTTextEdit();
                    txb_k2.Location = com_k2.Location;
                    txb_k2.Size = com_k2.Size;
                    txb_k2.EditValue = com_k2.EditValue;
                    txb_k2.Tag = com_k2.Tag;
                    com_k2.Parent.Controls.Add(txb_k2);
                    pan_fieldpanel.TextControlsVal.Add(txb_k2);
                    // Same pattern for level 2; it is visible when the limit exceeds 1.
                    txb_k2.Visible = i_shownlevels > 1;
                }
                else
                {
                    txb_k2.Visible = i_shownlevels > 1;
                }
                com_k2.Visible = false;
                com_k2.EditValue = null;
                if (che_k2 != null)
                {
                    che_k2.Visible = false;
                    che_k2.EditValue = null;
                }
            }

            if (com_k3 != null)
            {
                if (txb_k3 == null)
                {
                    txb_k3 = new cJTTextEdit();
                    txb_k3.Location = com_k3.Location;
                    txb_k3.Size = com_k3.Size;
                    txb_k3.EditValue = com_k3.EditValue;
                    txb_k3.Tag = com_k3.Tag;
                    com_k3.Parent.Controls.Add(txb_k3);
                    pan_fieldpanel.TextControlsVal.Add(txb_k3);
                    // With a limit of 2, 2 > 2 fails, so txb_k3 is created but stays hidden.
                    txb_k3.Visible = i_shownlevels > 2;
                }
                else
                {
                    txb_k3.Visible = i_shownlevels > 2;
                }
                com_k3.Visible = false;
                com_k3.EditValue = null;
                if (che_k3 != null)
                {
                    che_k3.Visible = false;
                    che_k3.EditValue = null;
                }
            }

            if (com_k4 != null)
            {
                if (txb_k4 == null)
                {
                    txb_k4 = new cJTTextEdit();
                    txb_k4.Location = com_k4.Location;
                    txb_k4.Size = com_k4.Size;
                    txb_k4.EditValue = com_k4.EditValue;
                    txb_k4.Tag = com_k4.Tag;
                    com_k4.Parent.Controls.Add(txb_k4);
                    pan_fieldpanel.TextControlsVal.Add(txb_k4);
                    // Level 4 text editor, shown for a limit of 4 or more.
                    txb_k4.Visible = i_shownlevels > 3;
                }
                else
                {
                    txb_k4.Visible = i_shownlevels > 3;
                }
                com_k4.Visible = false;
                com_k4.EditValue = null;
                if (che_k4 != null)
                {
                    che_k4.Visible = false;
                    che_k4.EditValue = null;
                }
            }

            if (com_k5 != null)
            {
                if (txb_k5 == null)
                {
                    txb_k5 = new cJTTextEdit();
                    txb_k5.Location = com_k5.Location;
                    txb_k5.Size = com_k5.Size;
                    txb_k5.EditValue = com_k5.EditValue;
                    txb_k5.Tag = com_k5.Tag;
                    com_k5.Parent.Controls.Add(txb_k5);
                    pan_fieldpanel.TextControlsVal.Add(txb_k5);
                    txb_k5.Visible = i_shownlevels > 4;
                }
                else
                {
                    txb_k5.Visible = i_shownlevels > 4;
                }
                com_k5.Visible = false;
                com_k5.EditValue = null;
                if (che_k5 != null)
                {
                    che_k5.Visible = false;
                    che_k5.EditValue = null;
                }
            }

            if (com_k6 != null)
            {
                if (txb_k6 == null)
                {
                    txb_k6 = new cJTTextEdit();
                    txb_k6.Location = com_k6.Location;
                    txb_k6.Size = com_k6.Size;
                    txb_k6.EditValue = com_k6.EditValue;
                    txb_k6.Tag = com_k6.Tag;
                    com_k6.Parent.Controls.Add(txb_k6);
                    pan_fieldpanel.TextControlsVal.Add(txb_k6);
                    // Level 6 text editor, shown for a limit of 6 or more.
                    txb_k6.Visible = i_shownlevels > 5;
                }
                else
                {
                    txb_k6.Visible = i_shownlevels > 5;
                }
                com_k6.Visible = false;
                com_k6.EditValue = null;
                if (che_k6 != null)
                {
                    che_k6.Visible = false;
                    che_k6.EditValue = null;
                }
            }

            if (com_k7 != null)
            {
                if (txb_k7 == null)
                {
                    txb_k7 = new cJTTextEdit();
                    txb_k7.Location = com_k7.Location;
                    txb_k7.Size = com_k7.Size;
                    txb_k7.EditValue = com_k7.EditValue;
                    txb_k7.Tag = com_k7.Tag;
                    com_k7.Parent.Controls.Add(txb_k7);
                    pan_fieldpanel.TextControlsVal.Add(txb_k7);
                    txb_k7.Visible = i_shownlevels > 6;
                }
                else
                {
                    txb_k7.Visible = i_shownlevels > 6;
                }
                com_k7.Visible = false;
                com_k7.EditValue = null;
                if (che_k7 != null)
                {
                    che_k7.Visible = false;
                    che_k7.EditValue = null;
                }
            }

            if (com_k8 != null)
            {
                if (txb_k8 == null)
                {
                    txb_k8 = new cJTTextEdit();
                    txb_k8.Location = com_k8.Location;
                    txb_k8.Size = com_k8.Size;
                    txb_k8.EditValue = com_k8.EditValue;
                    txb_k8.Tag = com_k8.Tag;
                    com_k8.Parent.Controls.Add(txb_k8);
                    pan_fieldpanel.TextControlsVal.Add(txb_k8);
                    // Level 8 text editor, shown for a limit of 8 or more.
                    txb_k8.Visible = i_shownlevels > 7;
                }
                else
                {
                    txb_k8.Visible = i_shownlevels > 7;
                }
                com_k8.Visible = false;
                com_k8.EditValue = null;
                if (che_k8 != null)
                {
                    che_k8.Visible = false;
                    che_k8.EditValue = null;
                }
            }

            if (com_k9 != null)
            {
                if (txb_k9 == null)
                {
                    txb_k9 = new cJTTextEdit();
                    txb_k9.Location = com_k9.Location;
                    txb_k9.Size = com_k9.Size;
                    txb_k9.EditValue = com_k9.EditValue;
                    txb_k9.Tag = com_k9.Tag;
                    com_k9.Parent.Controls.Add(txb_k9);
                    pan_fieldpanel.TextControlsVal.Add(txb_k9);
                    txb_k9.Visible = i_shownlevels > 8;
                }
                else
                {
                    txb_k9.Visible = i_shownlevels > 8;
                }
                com_k9.Visible = false;
                com_k9.EditValue = null;
                if (che_k9 != null)
                {
                    che_k9.Visible = false;
                    che_k9.EditValue = null;
                }
            }

            if (com_k10 != null)
            {
                if (txb_k10 == null)
                {
                    txb_k10 = new cJTTextEdit();
                    txb_k10.Location = com_k10.Location;
                    txb_k10.Size = com_k10.Size;
                    txb_k10.EditValue = com_k10.EditValue;
                    txb_k10.Tag = com_k10.Tag;
                    com_k10.Parent.Controls.Add(txb_k10);
                    pan_fieldpanel.TextControlsVal.Add(txb_k10);
                    // Level 10 text editor, shown only when the limit is at least 10.
                    txb_k10.Visible = i_shownlevels > 9;
                }
                else
                {
                    txb_k10.Visible = i_shownlevels > 9;
                }
                com_k10.Visible = false;
                com_k10.EditValue = null;
                if (che_k10 != null)
                {
                    che_k10.Visible = false;
                    che_k10.EditValue = null;
                }
            }

            // Recorded as lowercase text and read back through EquipFieldsType.
            this.s_equipfieldstyp = "text";
            b_init = false;
        }

        /// <summary>
        /// Change the K level search-fields back to combo box search fields. The checked combos and text fields are hidden and cleared, but not disposed.
        /// </summary>
        public void SwitchToComboFields()
        {
            // Keeps the change handlers quiet while the other editors are cleared.
            b_init = true;

            if (com_k1 != null)
            {
                // No controls are created here. The combo itself is shown again under the same
                // level threshold, and because each switch away emptied it, it comes back with no
                // selection.
                com_k1.Visible = i_shownlevels > 0;
                // The checked and text editors of this level are hidden and emptied only if an
                // earlier switch created them.
                if (che_k1 != null)
                {
                    che_k1.Visible = false;
                    che_k1.EditValue = null;
                }
                if (txb_k1 != null)
                {
                    txb_k1.Visible = false;
                    txb_k1.EditValue = null;
                }
            }

            if (com_k2 != null)
            {
                // With a limit of 1 only K1 returns; K2 stays hidden because 1 > 1 fails.
                com_k2.Visible = i_shownlevels > 1;
                if (che_k2 != null)
                {
                    che_k2.Visible = false;
                    che_k2.EditValue = null;
                }
                if (txb_k2 != null)
                {
                    txb_k2.Visible = false;
                    txb_k2.EditValue = null;
                }
            }

            if (com_k3 != null)
            {
                com_k3.Visible = i_shownlevels > 2;
                if (che_k3 != null)
                {
                    che_k3.Visible = false;
                    che_k3.EditValue = null;
                }
                if (txb_k3 != null)
                {
                    txb_k3.Visible = false;
                    txb_k3.EditValue = null;
                }
            }

            if (com_k4 != null)
            {
                com_k4.Visible = i_shownlevels > 3;
                if (che_k4 != null)
                {
                    che_k4.Visible = false;
                    che_k4.EditValue = null;
                }
                if (txb_k4 != null)
                {
                    txb_k4.Visible = false;
                    txb_k4.EditValue = null;
                }
            }

            if (com_k5 != null)
            {
                // Level 5 combo returns when the limit is at least 5.
                com_k5.Visible = i_shownlevels > 4;
                if (che_k5 != null)
                {
                    che_k5.Visible = false;
                    che_k5.EditValue = null;
                }
                if (txb_k5 != null)
                {
                    txb_k5.Visible = false;
                    txb_k5.EditValue = null;
                }
            }

            if (com_k6 != null)
            {
                com_k6.Visible = i_shownlevels > 5;
                if (che_k6 != null)
                {
                    che_k6.Visible = false;
                    che_k6.EditValue = null;
                }
                if (txb_k6 != null)
                {
                    txb_k6.Visible = false;
                    txb_k6.EditValue = null;
                }
            }

            if (com_k7 != null)
            {
                com_k7.Visible = i_shownlevels > 6;
                if (che_k7 != null)
                {
                    che_k7.Visible = false;
                    che_k7.EditValue = null;
                }
                if (txb_k7 != null)
                {
                    txb_k7.Visible = false;
                    txb_k7.EditValue = null;
                }
            }

            if (com_k8 != null)
            {
                // Level 8 combo returns when the limit is at least 8.
                com_k8.Visible = i_shownlevels > 7;
                if (che_k8 != null)
                {
                    che_k8.Visible = false;
                    che_k8.EditValue = null;
                }
                if (txb_k8 != null)
                {
                    txb_k8.Visible = false;
                    txb_k8.EditValue = null;
                }
            }

            if (com_k9 != null)
            {
                com_k9.Visible = i_shownlevels > 8;
                if (che_k9 != null)
                {
                    che_k9.Visible = false;
                    che_k9.EditValue = null;
                }
                if (txb_k9 != null)
                {
                    txb_k9.Visible = false;
                    txb_k9.EditValue = null;
                }
            }

            if (com_k10 != null)
            {
                // Level 10 combo returns only when the limit is at least 10.
                com_k10.Visible = i_shownlevels > 9;
                if (che_k10 != null)
                {
                    che_k10.Visible = false;
                    che_k10.EditValue = null;
                }
                if (txb_k10 != null)
                {
                    txb_k10.Visible = false;
                    txb_k10.EditValue = null;
                }
            }

            // Restores the same value the field started with.
            this.s_equipfieldstyp = "combo";
            b_init = false;
        }

        /// <summary>
        /// Builds common slash separated prompt for equipment and process object on the indicated level (max level 10).
        /// </summary>
        /// <param name="level">Level of the object (1-10).</param>
        /// <returns>String with the prompt.</returns>
        private string GetCommonPrompt(string level, string sparam, string s_category)
        {
            // The level arrives as text ("1" to "10"), and sparam carries the ISYParentColumns
            // value read in SetCombos.
            string s_prompt = "";

            // When the parameter is B, every level merges the U and PROOBJECT prompts. With
            // prompts A and B the result is A/B:, with only A it is A:, and with neither it is
            // just the colon.
            if (sparam == "B")
            {
                string s_equipprompt = cCommonSQL.EquipLevelPrompt(activeconn, "U", level);
                string s_processpprompt = cCommonSQL.EquipLevelPrompt(activeconn, "PROOBJECT", level);

                if (s_equipprompt.Length > 0 && s_processpprompt.Length > 0)
                {
                    s_prompt = s_equipprompt + "/" + s_processpprompt;
                }
                else
                {
                    // If one prompt is empty, plain concatenation yields only the other, so no
                    // slash is left dangling.
                    s_prompt = s_equipprompt + s_processpprompt;
                }
            }
            else
            {
                // Otherwise the prompts are merged only for code plan TFM, levels 4 and 5, and a
                // search category other than U. The level is compared as a string, so only "4" and
                // "5" match.
                if (cStartData.CodePlanName == "TFM" && searchcategory != "U")
                {
                    if (level == "4" || level == "5")
                    {
                        string s_equipprompt = cCommonSQL.EquipLevelPrompt(activeconn, "U", level);
                        string s_processpprompt = cCommonSQL.EquipLevelPrompt(activeconn, "PROOBJECT", level);

                        if (s_equipprompt.Length > 0 && s_processpprompt.Length > 0)
                        {
                            s_prompt = s_equipprompt + "/" + s_processpprompt;
                        }
                        else
                        {
                            s_prompt = s_equipprompt + s_processpprompt;
                        }
                    }
                    else
                    {
                        // TFM levels other than 4 and 5 use the prompt of the category passed in.
                        s_prompt = cCommonSQL.EquipLevelPrompt(activeconn, s_category, level);
                    }
                }
                else
                {
                    // Every case that is neither B nor the TFM exception asks for the single
                    // prompt of the given category.
                    s_prompt = cCommonSQL.EquipLevelPrompt(activeconn, s_category, level);
                }
            }

            // A colon is always appended, so an empty prompt still gives the label the text ":".
            return s_prompt + ":";
        }

        /// <summary>
        /// Sets all the combos of a k_level based editform. ADM is administrative category.
        /// </summary>
        /// <param name="s_category">Category of the combo: U equipment, M component etc.</param>
        public void SetCombos(string s_category)
        {
            // Read once, then passed to GetCommonPrompt for every level label.
            string s_parentcolumns = cStartData.GetJTParameter("ISYParentColumns");
            // When the panel has no lookup edits nothing happens, and i_shownlevels keeps its
            // previous value.
            if (pan_fieldpanel.LookupEdits != null && pan_fieldpanel.LookupEdits.Count > 0)
            {
                // Always null here, so the first fill of each combo carries no selected parent
                // codes; UpdateCombosWithKLevelValues later supplies a filled array.
                string[,] k_levelValues = null;

                // The ADM category uses its own level limit. For example, a limit of 4 shows K1 to
                // K4 with their labels and hides K5 to K10.
                int i_maxshownlevel = cStartData.MaxShownLevel;
                if (s_category == "ADM")
                {
                    i_maxshownlevel = cStartData.MaxShownLevelAdmin;
                }
                // Stored so the switch methods apply the same level limit to the editors they
                // show.
                i_shownlevels = i_maxshownlevel;

                // Each lookup edit is matched by its exact Name. Unlike the constructor's checks
                // this is case-sensitive, and names other than K1 to K10 are ignored.
                for (int i = 0; i < pan_fieldpanel.LookupEdits.Count; i++)
                {
                    Control ctl_combined = (Control)pan_fieldpanel.LookupEdits[i];
                    if (ctl_combined.Name == "K1")
                    {
                        com_k1 = (cJTLookUpEdit)ctl_combined;

                        // Registered for later refills; a second SetCombos call finds K1 already
                        // listed by name and does not add it again.
                        this.UpdateLookUpEditsList(com_k1);

                        // This initial fill uses the category given to this method, while later
                        // refills use s_objcat.
                        com_k1.UpdateDataForCombo(k_levelValues, s_category, true, this.searchcategory);
                        // Cleared after filling, so the search starts with no level chosen.
                        com_k1.EditValue = null;

                        // K1 to K9 all subscribe the same handler, so changing any of them refills
                        // every registered combo.
                        com_k1.jtcombochanged += new EventHandler(com_k1_jtcombochanged);

                        // Set/hide levels for the current category
                        cJTLabel jtlabelK1 = (cJTLabel)GetControl("LABEL_K1");
                        // The label is found by name anywhere below the panel. A null result is
                        // tolerated, but a control found under that name that is not a cJTLabel
                        // makes the cast above throw.
                        if (i_maxshownlevel > 0)
                        {
                            com_k1.Visible = true;
                            if (jtlabelK1 != null)
                            {
                                jtlabelK1.Visible = true;
                                // The label shows the prompt from GetCommonPrompt, for example
                                // A/B: when both prompts exist; hidden levels keep their old text.
                                jtlabelK1.Text = GetCommonPrompt("1", s_parentcolumns, s_category);
                            }
                        }
                        else
                        {
                            com_k1.Visible = false;
                            if (jtlabelK1 != null)
                            {
                                jtlabelK1.Visible = false;
                            }
                        }

                        // The switch menu is attached to K1's parent container, and only if K1
                        // already sits in one; right-clicking that container offers the three
                        // editor styles.
                        if (com_k1.Parent != null)
                        {
                            // Each SetCombos run puts a new menu on that parent, replacing any
                            // earlier one.
                            com_k1.Parent.ContextMenuStrip = new ContextMenuStrip();

                            ToolStripMenuItem miSwitchToTextFields = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("SwitchToTextFields"));
                            // ContextMenuStrip_ItemClicked compares these Tag strings, not the
                            // localized item texts, so translated captions do not affect which
                            // switch runs.
                            miSwitchToTextFields.Tag = "SwitchToTextFields";
                            com_k1.Parent.ContextMenuStrip.Items.Add(miSwitchToTextFields);

                            ToolStripMenuItem miSwitchToCheckedFields = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("SwitchToCheckedFields"));
                            miSwitchToCheckedFields.Tag = "SwitchToCheckedFields";
                            com_k1.Parent.ContextMenuStrip.Items.Add(miSwitchToCheckedFields);

                            ToolStripMenuItem miSwitchToComboFields = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("SwitchToComboFields"));
                            miSwitchToComboFields.Tag = "SwitchToComboFields";
                            com_k1.Parent.ContextMenuStrip.Items.Add(miSwitchToComboFields);

                            com_k1.Parent.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
                        }
                    }
                    else if (ctl_combined.Name == "K2")
                    {
                        com_k2 = (cJTLookUpEdit)ctl_combined;

                        this.UpdateLookUpEditsList(com_k2);

                        com_k2.UpdateDataForCombo(k_levelValues, s_category, true, this.searchcategory);
                        com_k2.EditValue = null;

                        com_k2.jtcombochanged += new EventHandler(com_k1_jtcombochanged);

                        // Set/hide levels for the current category
                        cJTLabel jtlabelK2 = (cJTLabel)GetControl("LABEL_K2");
                        // Level 2 is shown when the limit exceeds 1; each later level raises the
                        // threshold by one.
                        if (i_maxshownlevel > 1)
                        {
                            com_k2.Visible = true;
                            if (jtlabelK2 != null)
                            {
                                jtlabelK2.Visible = true;
                                jtlabelK2.Text = GetCommonPrompt("2", s_parentcolumns, s_category);
                            }
                        }
                        else
                        {
                            com_k2.Visible = false;
                            if (jtlabelK2 != null)
                            {
                                jtlabelK2.Visible = false;
                            }
                        }
                    }
                    else if (ctl_combined.Name == "K3")
                    {
                        com_k3 = (cJTLookUpEdit)ctl_combined;

                        this.UpdateLookUpEditsList(com_k3);

                        com_k3.UpdateDataForCombo(k_levelValues, s_category, true, this.searchcategory);
                        com_k3.EditValue = null;

                        com_k3.jtcombochanged += new EventHandler(com_k1_jtcombochanged);

                        // Set/hide levels for the current category
                        cJTLabel jtlabelK3 = (cJTLabel)GetControl("LABEL_K3");
                        // With a limit of 2, K3 and its label are hidden because 2 > 2 fails.
                        if (i_maxshownlevel > 2)
                        {
                            com_k3.Visible = true;
                            if (jtlabelK3 != null)
                            {
                                jtlabelK3.Visible = true;
                                jtlabelK3.Text = GetCommonPrompt("3", s_parentcolumns, s_category);
                            }
                        }
                        else
                        {
                            com_k3.Visible = false;
                            if (jtlabelK3 != null)
                            {
                                jtlabelK3.Visible = false;
                            }
                        }
                    }
                    else if (ctl_combined.Name == "K4")
                    {
                        com_k4 = (cJTLookUpEdit)ctl_combined;

                        this.UpdateLookUpEditsList(com_k4);

                        com_k4.UpdateDataForCombo(k_levelValues, s_category, true, this.searchcategory);
                        com_k4.EditValue = null;

                        com_k4.jtcombochanged += new EventHandler(com_k1_jtcombochanged);

                        // Set/hide levels for the current category
                        cJTLabel jtlabelK4 = (cJTLabel)GetControl("LABEL_K4");
                        if (i_maxshownlevel > 3)
                        {
                            com_k4.Visible = true;
                            if (jtlabelK4 != null)
                            {
                                jtlabelK4.Visible = true;
                                jtlabelK4.Text = GetCommonPrompt("4", s_parentcolumns, s_category);
                            }
                        }
                        else
                        {
                            com_k4.Visible = false;
                            if (jtlabelK4 != null)
                            {
                                jtlabelK4.Visible = false;
                            }
                        }
                    }
                    else if (ctl_combined.Name == "K5")
                    {
                        com_k5 = (cJTLookUpEdit)ctl_combined;

                        this.UpdateLookUpEditsList(com_k5);

                        com_k5.UpdateDataForCombo(k_levelValues, s_category, true, this.searchcategory);
                        com_k5.EditValue = null;

                        com_k5.jtcombochanged += new EventHandler(com_k1_jtcombochanged);

                        // Set/hide levels for the current category
                        cJTLabel jtlabelK5 = (cJTLabel)GetControl("LABEL_K5");
                        // K5 is shown for a limit of 5 or more and gets the level "5" prompt,
                        // which can be a merged one under TFM.
                        if (i_maxshownlevel > 4)
                        {
                            com_k5.Visible = true;
                            if (jtlabelK5 != null)
                            {
                                jtlabelK5.Visible = true;
                                jtlabelK5.Text = GetCommonPrompt("5", s_parentcolumns, s_category);
                            }
                        }
                        else
                        {
                            com_k5.Visible = false;
                            if (jtlabelK5 != null)
                            {
                                jtlabelK5.Visible = false;
                            }
                        }
                    }
                    else if (ctl_combined.Name == "K6")
                    {
                        com_k6 = (cJTLookUpEdit)ctl_combined;

                        this.UpdateLookUpEditsList(com_k6);

                        com_k6.UpdateDataForCombo(k_levelValues, s_category, true, this.searchcategory);
                        com_k6.EditValue = null;

                        com_k6.jtcombochanged += new EventHandler(com_k1_jtcombochanged);

                        // Set/hide levels for the current category
                        cJTLabel jtlabelK6 = (cJTLabel)GetControl("LABEL_K6");
                        if (i_maxshownlevel > 5)
                        {
                            com_k6.Visible = true;
                            if (jtlabelK6 != null)
                            {
                                jtlabelK6.Visible = true;
                                jtlabelK6.Text = GetCommonPrompt("6", s_parentcolumns, s_category);
                            }
                        }
                        else
                        {
                            com_k6.Visible = false;
                            if (jtlabelK6 != null)
                            {
                                jtlabelK6.Visible = false;
                            }
                        }
                    }
                    else if (ctl_combined.Name == "K7")
                    {
                        com_k7 = (cJTLookUpEdit)ctl_combined;

                        this.UpdateLookUpEditsList(com_k7);

                        com_k7.UpdateDataForCombo(k_levelValues, s_category, true, this.searchcategory);
                        com_k7.EditValue = null;

                        com_k7.jtcombochanged += new EventHandler(com_k1_jtcombochanged);

                        // Set/hide levels for the current category
                        cJTLabel jtlabelK7 = (cJTLabel)GetControl("LABEL_K7");
                        // K7 needs a limit of at least 7.
                        if (i_maxshownlevel > 6)
                        {
                            com_k7.Visible = true;
                            if (jtlabelK7 != null)
                            {
                                jtlabelK7.Visible = true;
                                jtlabelK7.Text = GetCommonPrompt("7", s_parentcolumns, s_category);
                            }
                        }
                        else
                        {
                            com_k7.Visible = false;
                            if (jtlabelK7 != null)
                            {
                                jtlabelK7.Visible = false;
                            }
                        }
                    }
                    else if (ctl_combined.Name == "K8")
                    {
                        com_k8 = (cJTLookUpEdit)ctl_combined;

                        this.UpdateLookUpEditsList(com_k8);

                        com_k8.UpdateDataForCombo(k_levelValues, s_category, true, this.searchcategory);
                        com_k8.EditValue = null;

                        com_k8.jtcombochanged += new EventHandler(com_k1_jtcombochanged);

                        // Set/hide levels for the current category
                        cJTLabel jtlabelK8 = (cJTLabel)GetControl("LABEL_K8");
                        if (i_maxshownlevel > 7)
                        {
                            com_k8.Visible = true;
                            if (jtlabelK8 != null)
                            {
                                jtlabelK8.Visible = true;
                                jtlabelK8.Text = GetCommonPrompt("8", s_parentcolumns, s_category);
                            }
                        }
                        else
                        {
                            com_k8.Visible = false;
                            if (jtlabelK8 != null)
                            {
                                jtlabelK8.Visible = false;
                            }
                        }
                    }
                    else if (ctl_combined.Name == "K9")
                    {
                        com_k9 = (cJTLookUpEdit)ctl_combined;

                        this.UpdateLookUpEditsList(com_k9);

                        com_k9.UpdateDataForCombo(k_levelValues, s_category, true, this.searchcategory);
                        com_k9.EditValue = null;

                        com_k9.jtcombochanged += new EventHandler(com_k1_jtcombochanged);

                        // Set/hide levels for the current category
                        cJTLabel jtlabelK9 = (cJTLabel)GetControl("LABEL_K9");
                        // K9 needs a limit of at least 9.
                        if (i_maxshownlevel > 8)
                        {
                            com_k9.Visible = true;
                            if (jtlabelK9 != null)
                            {
                                jtlabelK9.Visible = true;
                                jtlabelK9.Text = GetCommonPrompt("9", s_parentcolumns, s_category);
                            }
                        }
                        else
                        {
                            com_k9.Visible = false;
                            if (jtlabelK9 != null)
                            {
                                jtlabelK9.Visible = false;
                            }
                        }
                    }
                    else if (ctl_combined.Name == "K10")
                    {
                        // K10 is registered, filled, cleared and labelled like the other levels;
                        // it becomes visible only when the limit is at least 10.
                        com_k10 = (cJTLookUpEdit)ctl_combined;

                        this.UpdateLookUpEditsList(com_k10);

                        com_k10.UpdateDataForCombo(k_levelValues, s_category, true, this.searchcategory);
                        com_k10.EditValue = null;

                        // Set/hide levels for the current category
                        cJTLabel jtlabelK10 = (cJTLabel)GetControl("LABEL_K10");
                        if (i_maxshownlevel > 9)
                        {
                            com_k10.Visible = true;
                            if (jtlabelK10 != null)
                            {
                                jtlabelK10.Visible = true;
                                jtlabelK10.Text = GetCommonPrompt("10", s_parentcolumns, s_category);
                            }
                        }
                        else
                        {
                            com_k10.Visible = false;
                            if (jtlabelK10 != null)
                            {
                                jtlabelK10.Visible = false;
                            }
                        }
                    }
                }
            }
        }

        private void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Dispatches on the Tag strings set in SetCombos; an item carrying any other tag does
            // nothing.
            if (e.ClickedItem.Tag.ToString() == "SwitchToTextFields")
            {
                SwitchToTextFields();
            }
            else if (e.ClickedItem.Tag.ToString() == "SwitchToCheckedFields")
            {
                SwitchToCheckedFields();
            }
            else if (e.ClickedItem.Tag.ToString() == "SwitchToComboFields")
            {
                SwitchToComboFields();
            }
        }

        private void UpdateLookUpEditsList(cJTLookUpEdit lookUpEdit)
        {
            // Duplicates are judged by control Name, so a different instance with a name already
            // listed is not added, and the first one stays in the list.
            if (!this.lookUpEdits.Exists(x => ((Control)x).Name == ((Control)lookUpEdit).Name))
            {
                this.lookUpEdits.Add(lookUpEdit);
            }
        }

        public void UpdateCombosWithKLevelValues()
        {
            // Row r holds level r+1: column 0 is the selected code and column 1 its name, each an
            // empty string when that level has no selection or no combo. For example, with K1
            // chosen and K2 empty, row 0 holds K1's code and name and row 1 holds two empty
            // strings.
            string[,] k_levelValues = new string[10, 2];
            k_levelValues[0, 0] = GetValueFromLookUpEdit(com_k1, "kode"); k_levelValues[0, 1] = this.GetValueFromLookUpEdit(com_k1, "navn");
            k_levelValues[1, 0] = GetValueFromLookUpEdit(com_k2, "kode"); k_levelValues[1, 1] = this.GetValueFromLookUpEdit(com_k2, "navn");
            k_levelValues[2, 0] = GetValueFromLookUpEdit(com_k3, "kode"); k_levelValues[2, 1] = this.GetValueFromLookUpEdit(com_k3, "navn");
            k_levelValues[3, 0] = GetValueFromLookUpEdit(com_k4, "kode"); k_levelValues[3, 1] = this.GetValueFromLookUpEdit(com_k4, "navn");
            k_levelValues[4, 0] = GetValueFromLookUpEdit(com_k5, "kode"); k_levelValues[4, 1] = this.GetValueFromLookUpEdit(com_k5, "navn");
            k_levelValues[5, 0] = GetValueFromLookUpEdit(com_k6, "kode"); k_levelValues[5, 1] = this.GetValueFromLookUpEdit(com_k6, "navn");
            k_levelValues[6, 0] = GetValueFromLookUpEdit(com_k7, "kode"); k_levelValues[6, 1] = this.GetValueFromLookUpEdit(com_k7, "navn");
            k_levelValues[7, 0] = GetValueFromLookUpEdit(com_k8, "kode"); k_levelValues[7, 1] = this.GetValueFromLookUpEdit(com_k8, "navn");
            k_levelValues[8, 0] = GetValueFromLookUpEdit(com_k9, "kode"); k_levelValues[8, 1] = this.GetValueFromLookUpEdit(com_k9, "navn");
            k_levelValues[9, 0] = GetValueFromLookUpEdit(com_k10, "kode"); k_levelValues[9, 1] = this.GetValueFromLookUpEdit(com_k10, "navn");

            // Every registered combo, including the one that just changed, is refilled using this
            // array.
            this.UpdateDataForCombos(k_levelValues);
        }

        private void UpdateDataForCombos(string[,] k_levelValues)
        {
            foreach (cJTLookUpEdit lookUpEdit in this.lookUpEdits)
            {
                // Uses s_objcat rather than the category SetCombos was given, so a change through
                // S_objcat takes effect on the next refill.
                lookUpEdit.UpdateDataForCombo(k_levelValues, this.s_objcat, true, this.searchcategory);
            }
        }

        private string GetValueFromLookUpEdit(cJTLookUpEdit lookUpEdit, string columnName)
        {
            string s_value = string.Empty;

            // Needs a combo, a non-empty value and a selected row. An ItemIndex of -1 means the
            // value matches no row, and the method then returns an empty string.
            if (lookUpEdit != null && lookUpEdit.EditValue != null && lookUpEdit.EditValue.ToString().Length > 0 && lookUpEdit.ItemIndex > -1)
            {
                // Reads the column from the data source row at the selected index. The given
                // lowercase name is tried first and the upper-case name as a fallback, so sources
                // that expose capitalized column names still yield a value.
                object o_value = lookUpEdit.Properties.GetDataSourceValue(columnName, lookUpEdit.ItemIndex);

                if (o_value == null)
                {
                    o_value = lookUpEdit.Properties.GetDataSourceValue(columnName.ToUpper(), lookUpEdit.ItemIndex);
                }

                if (o_value != null)
                {
                    s_value = o_value.ToString();
                }
            }
            
            return s_value;
        }

        // The method searches recursively inside the controls collection of the container for a given control name and returns
        // the control if it has been found.
        public Control GetControlReturn(Control ctl, string s_ctlname)
        {
            int i = 0;
            bool b_done = false;
            Control c_returnedctl = null;
            // Depth-first search. Each child is tested by case-insensitive name; if it does not
            // match, its own children are searched before the next sibling. The loop stops at the
            // first hit or after the last child, and a container with no children returns null.
            while (!b_done)
            {
                if (i < ctl.Controls.Count)
                {
                    if (ctl.Controls[i].Name.ToUpper() == s_ctlname.ToUpper())
                    {
                        c_returnedctl = ctl.Controls[i];
                    }
                    else
                    {
                        // The recursive call returns null when nothing under this child matches,
                        // which lets the loop go on to the next child.
                        c_returnedctl = GetControlReturn(ctl.Controls[i], s_ctlname);
                    }
                }
                i = i + 1;
                // With three children and a match inside the second child's subtree, i becomes 2
                // after that child and the loop ends without visiting the third.
                if (c_returnedctl != null || i >= ctl.Controls.Count)
                {
                    b_done = true;
                    break;
                }
            }
            return c_returnedctl;
        }

        /// <summary>
        /// Gets control from the main form.
        /// </summary>
        /// <param name="s_ctlname">Name of the control to search.</param>
        /// <returns>Control.</returns>
        public Control GetControl(string s_ctlname)
        {
            // Searches only beneath the field panel, so controls elsewhere on the form are not
            // found.
            return GetControlReturn(this.pan_fieldpanel, s_ctlname);
        }

        /// <summary>
        /// True while a Switch method is rewriting editors, so both change handlers skip refilling
        /// and notifying.
        /// </summary>
        private bool b_init = false;

        /// <summary>
        /// The maximum shown level last applied by SetCombos. Level n is shown when it is greater
        /// than n-1.
        /// </summary>
        private int i_shownlevels;

        /// <summary>
        /// Handler shared by the combos K1 to K9. Outside a switch it refills every registered
        /// combo from the current selections and then raises jtequipsearch.
        /// </summary>
        private void com_k1_jtcombochanged(object sender, EventArgs e)
        {
            if (!this.b_init)
            {
                this.UpdateCombosWithKLevelValues();

                if (jtequipsearch != null)
                {
                    jtequipsearch(this, e);
                }
            }
        }

        /// <summary>
        /// Raised with this object as sender after a user change to a combo or checked combo, once
        /// any refill has run. It is null when nothing has subscribed, and both handlers check for
        /// that.
        /// </summary>
        public event EventHandler jtequipsearch;
    }
}
