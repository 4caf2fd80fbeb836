/*
 * Manages up to ten cascading equipment-level search fields, K1 to K10, on a detail panel. Each
 * level can be shown as a lookup combo, a checked combo box or a plain text edit. SetCombos must
 * run first. It finds the lookup edits named K1 to K10, loads them, sets their labels and
 * visibility from the configured level limit, and attaches a context menu whose items call the
 * three Switch methods. Those methods swap the visible control for each level, creating checked
 * and text controls on first use in the combo's place and clearing the values of the controls they
 * hide. A non-null change in a field reloads the levels below it and raises jtequipsearch, except
 * while b_init is set during a switch.
 */
using System;
using System.Windows.Forms;

namespace SeldaNex
{
    public class cJTEquipSearchFields
    {

        /// <summary>
        /// Connection handed to each new checked combo and to the level-prompt lookup in SetCombos.
        /// </summary>
        protected JTDBConn.cDBConn activeconn;

        /// <summary>
        /// Text edits for levels 1 to 10. Each stays null until SwitchToTextFields creates it for a
        /// level whose combo exists.
        /// </summary>
        private SeldaNex.cJTTextEdit txb_k1;
        private SeldaNex.cJTTextEdit txb_k2;
        private SeldaNex.cJTTextEdit txb_k3;
        private SeldaNex.cJTTextEdit txb_k4;
        private SeldaNex.cJTTextEdit txb_k5;
        private SeldaNex.cJTTextEdit txb_k6;
        private SeldaNex.cJTTextEdit txb_k7;
        private SeldaNex.cJTTextEdit txb_k8;
        private SeldaNex.cJTTextEdit txb_k9;
        private SeldaNex.cJTTextEdit txb_k10;

        /// <summary>
        /// Lookup edits for levels 1 to 10, taken from the panel by SetCombos. A level stays null
        /// if no control has that exact name, and every Switch method then skips that level.
        /// </summary>
        private SeldaNex.cJTLookUpEdit com_k1;
        private SeldaNex.cJTLookUpEdit com_k2;
        private SeldaNex.cJTLookUpEdit com_k3;
        private SeldaNex.cJTLookUpEdit com_k4;
        private SeldaNex.cJTLookUpEdit com_k5;
        private SeldaNex.cJTLookUpEdit com_k6;
        private SeldaNex.cJTLookUpEdit com_k7;
        private SeldaNex.cJTLookUpEdit com_k8;
        private SeldaNex.cJTLookUpEdit com_k9;
        private SeldaNex.cJTLookUpEdit com_k10;

        /// <summary>
        /// Checked combo boxes for levels 1 to 10. Each stays null until SwitchToCheckedFields
        /// creates it for a level whose combo exists.
        /// </summary>
        private SeldaNex.cJTCheckedComboBoxEdit che_k1;
        private SeldaNex.cJTCheckedComboBoxEdit che_k2;
        private SeldaNex.cJTCheckedComboBoxEdit che_k3;
        private SeldaNex.cJTCheckedComboBoxEdit che_k4;
        private SeldaNex.cJTCheckedComboBoxEdit che_k5;
        private SeldaNex.cJTCheckedComboBoxEdit che_k6;
        private SeldaNex.cJTCheckedComboBoxEdit che_k7;
        private SeldaNex.cJTCheckedComboBoxEdit che_k8;
        private SeldaNex.cJTCheckedComboBoxEdit che_k9;
        private SeldaNex.cJTCheckedComboBoxEdit che_k10;

        /// <summary>
        /// Panel searched by GetControl; new checked and text controls are also registered in its
        /// collections.
        /// </summary>
        private cDetPanel pan_fieldpanel;

        /// <summary>
        /// True only while a Switch method runs. Both change handlers test it, so values copied
        /// into new controls or cleared on hidden ones during a swap start no reload and no search.
        /// </summary>
        private bool b_init = false;

        /// <summary>
        /// The maximum shown level last applied by SetCombos. Level n is shown when it is greater
        /// than n-1.
        /// </summary>
        private int i_shownlevels;

        /// <summary>
        /// Category passed to UpdateData by UpdateCombos when a lower level is reloaded; replaced
        /// by the constructor argument.
        /// </summary>
        private string s_objcat = "U";
        /// <summary>
        /// Holds "combo", "checked" or "text"; each Switch method sets it only after all ten levels
        /// are handled.
        /// </summary>
        private string s_equipfieldstyp = "combo";

        /// <summary>
        /// Changing this affects only later UpdateCombos reloads; SetCombos takes its category as a
        /// parameter instead.
        /// </summary>
        public string S_objcat
        {
            get { return s_objcat; }
            set { s_objcat = value; }
        }

        /// <summary>
        /// Read-only; it changes only through the three Switch methods, so callers can tell which
        /// kind of field currently holds the criteria.
        /// </summary>
        public string EquipFieldsType
        {
            get { return s_equipfieldstyp; }
        }

        /// <summary>
        /// Raised by both change handlers, with this object as sender, after a field gets a
        /// non-null value outside a switch.
        /// </summary>
        public event System.EventHandler jtequipsearch;

        /// <summary>
        /// Only stores the connection, panel and category and may hide project fields. The K-level
        /// controls stay null until SetCombos is called, so a Switch method called before that does
        /// nothing but set the type string.
        /// </summary>
        public cJTEquipSearchFields(JTDBConn.cDBConn conn, cDetPanel pan_dp, string s_cat)
        {
            activeconn = conn;
            pan_fieldpanel = pan_dp;
            s_objcat = s_cat;
            // Only the exact value "U" triggers the hiding below. Any other value, or a missing
            // parameter, leaves every label and lookup edit as it is.
            string s_projectyear = JTLib.cStartData.GetJTParameter("ISYParentColumns");
            if (s_projectyear == "U")
            {
                // do not show the various project fields
                for (int li = 0; li < pan_fieldpanel.Labels.Count; li++)
                {
                    if (pan_fieldpanel.Labels[li] != null)
                    {
                        // The comparison uses upper case, so it ignores case. PROSJ is exempt even
                        // though it also begins with PRO: a label named "Label_ProX" is hidden,
                        // while "LABEL_PROSJX" stays visible. Null entries in the list are
                        // skipped.
                        if (((Control)pan_fieldpanel.Labels[li]).Name.ToUpper().StartsWith("LABEL_PRO") && !((Control)pan_fieldpanel.Labels[li]).Name.ToUpper().StartsWith("LABEL_PROSJ"))
                        {
                            ((Control)pan_fieldpanel.Labels[li]).Visible = false;
                        }
                    }
                }
                // Same prefix rule for lookup edits, without the LABEL_ part. SetCombos later sets
                // visibility only on controls named K1 to K10, so the edits hidden here stay
                // hidden.
                for (int li = 0; li < pan_fieldpanel.LookupEdits.Count; li++)
                {
                    if (pan_fieldpanel.LookupEdits[li] != null)
                    {
                        if (((Control)pan_fieldpanel.LookupEdits[li]).Name.ToUpper().StartsWith("PRO") && !((Control)pan_fieldpanel.LookupEdits[li]).Name.ToUpper().StartsWith("PROSJ"))
                        {
                            ((Control)pan_fieldpanel.LookupEdits[li]).Visible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces each level's combo with a checked combo box for multi-value selection. The
        /// checked control is built once per level and reused on later calls, and levels whose
        /// combo was not found are skipped.
        /// </summary>
        public void SwitchToCheckedFields()
        {
            // Set before any value is copied or cleared, so the EditValueChanged handler wired
            // below ignores those changes.
            b_init = true;
            // Level 1 is handled only if SetCombos found a control named K1.
            if (com_k1 != null)
            {
                if (che_k1 == null)
                {
                    // The item list comes from a fixed query for category 'U' at level 1, not from
                    // the combo's data. The combo's Tag, cast to JTLib.cControl, is handed to the
                    // new control.
                    che_k1 = new cJTCheckedComboBoxEdit(activeconn, (JTLib.cControl)com_k1.Tag, "U", "select k1 kode, k1 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 1 order by 1");
                    // Same location and size as the combo, so the checked control takes exactly
                    // its slot on the form.
                    che_k1.Location = com_k1.Location;
                    che_k1.Size = com_k1.Size;
                    // The combo's current value is carried over only when the control is first
                    // created. Later calls find the combo already cleared by the steps below.
                    che_k1.EditValue = com_k1.EditValue;
                    che_k1.Tag = com_k1.Tag;
                    ((JTLib.cControl)che_k1.Tag).FieldType = "CHECKEDCOMBOBOX";
                    // All ten checked controls share this one handler. A change at any level runs
                    // the same refresh and search.
                    che_k1.EditValueChanged += che_k1_EditValueChanged;
                    // Added to the combo's own parent rather than to the panel, so it lives in the
                    // same container as the combo it replaces.
                    com_k1.Parent.Controls.Add(che_k1);
                    // Registered with the panel so the panel's CheckedComboBoxes list includes it
                    // alongside the original controls.
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k1);
                    // Level 1 is shown only when at least one level is allowed. If SetCombos has
                    // not run, i_shownlevels is 0 and the control is created hidden.
                    che_k1.Visible = i_shownlevels > 0;
                }
                else
                {
                    // On reuse, only the visibility is recomputed, because the control already
                    // sits in place and is already wired and registered.
                    che_k1.Visible = i_shownlevels > 0;
                }
                // The combo is hidden and emptied so that only one control per level holds a
                // value.
                com_k1.Visible = false;
                com_k1.EditValue = null;
                // A text edit exists only if SwitchToTextFields ran before; its value is cleared
                // as well.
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
                    // From level 2 onward the query uses distinct and filters on nivaa equal to
                    // the level number.
                    che_k2 = new cJTCheckedComboBoxEdit(activeconn, (JTLib.cControl)com_k2.Tag, "U", "select distinct k2 kode, k2 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 2 order by 1");
                    che_k2.Location = com_k2.Location;
                    che_k2.Size = com_k2.Size;
                    che_k2.EditValue = com_k2.EditValue;
                    che_k2.Tag = com_k2.Tag;
                    ((JTLib.cControl)che_k2.Tag).FieldType = "CHECKEDCOMBOBOX";
                    che_k2.EditValueChanged += che_k1_EditValueChanged;
                    com_k2.Parent.Controls.Add(che_k2);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k2);
                    // Level 2 appears only when i_shownlevels exceeds 1; with a limit of 1 it is
                    // created hidden.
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
                    // Level 3 uses the same pattern: a fixed category 'U' query on column k3 with
                    // nivaa = 3.
                    che_k3 = new cJTCheckedComboBoxEdit(activeconn, (JTLib.cControl)com_k3.Tag, "U", "select distinct k3 kode, k3 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 3 order by 1");
                    che_k3.Location = com_k3.Location;
                    che_k3.Size = com_k3.Size;
                    che_k3.EditValue = com_k3.EditValue;
                    che_k3.Tag = com_k3.Tag;
                    ((JTLib.cControl)che_k3.Tag).FieldType = "CHECKEDCOMBOBOX";
                    che_k3.EditValueChanged += che_k1_EditValueChanged;
                    com_k3.Parent.Controls.Add(che_k3);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k3);
                    // With i_shownlevels 2, this test is false and level 3 stays hidden.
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
                    che_k4 = new cJTCheckedComboBoxEdit(activeconn, (JTLib.cControl)com_k4.Tag, "U", "select distinct k4 kode, k4 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 4 order by 1");
                    che_k4.Location = com_k4.Location;
                    che_k4.Size = com_k4.Size;
                    che_k4.EditValue = com_k4.EditValue;
                    che_k4.Tag = com_k4.Tag;
                    ((JTLib.cControl)che_k4.Tag).FieldType = "CHECKEDCOMBOBOX";
                    che_k4.EditValueChanged += che_k1_EditValueChanged;
                    com_k4.Parent.Controls.Add(che_k4);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k4);
                    // Level 4 needs a limit of at least 4, since the test is i_shownlevels > 3.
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
                    che_k5 = new cJTCheckedComboBoxEdit(activeconn, (JTLib.cControl)com_k5.Tag, "U", "select distinct k5 kode, k5 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 5 order by 1");
                    che_k5.Location = com_k5.Location;
                    che_k5.Size = com_k5.Size;
                    che_k5.EditValue = com_k5.EditValue;
                    che_k5.Tag = com_k5.Tag;
                    ((JTLib.cControl)che_k5.Tag).FieldType = "CHECKEDCOMBOBOX";
                    che_k5.EditValueChanged += che_k1_EditValueChanged;
                    com_k5.Parent.Controls.Add(che_k5);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k5);
                    // Level 5 shows for a limit of 5 or more; a limit of 4 leaves it created but
                    // hidden.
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
                    che_k6 = new cJTCheckedComboBoxEdit(activeconn, (JTLib.cControl)com_k6.Tag, "U", "select distinct k6 kode, k6 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 6 order by 1");
                    che_k6.Location = com_k6.Location;
                    che_k6.Size = com_k6.Size;
                    che_k6.EditValue = com_k6.EditValue;
                    che_k6.Tag = com_k6.Tag;
                    ((JTLib.cControl)che_k6.Tag).FieldType = "CHECKEDCOMBOBOX";
                    che_k6.EditValueChanged += che_k1_EditValueChanged;
                    com_k6.Parent.Controls.Add(che_k6);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k6);
                    // Level 6 shows only when i_shownlevels is 6 or above.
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
                    che_k7 = new cJTCheckedComboBoxEdit(activeconn, (JTLib.cControl)com_k7.Tag, "U", "select distinct k7 kode, k7 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 7 order by 1");
                    che_k7.Location = com_k7.Location;
                    che_k7.Size = com_k7.Size;
                    che_k7.EditValue = com_k7.EditValue;
                    che_k7.Tag = com_k7.Tag;
                    ((JTLib.cControl)che_k7.Tag).FieldType = "CHECKEDCOMBOBOX";
                    che_k7.EditValueChanged += che_k1_EditValueChanged;
                    com_k7.Parent.Controls.Add(che_k7);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k7);
                    // Level 7 shows only when i_shownlevels is 7 or above.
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
                    che_k8 = new cJTCheckedComboBoxEdit(activeconn, (JTLib.cControl)com_k8.Tag, "U", "select distinct k8 kode, k8 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 8 order by 1");
                    che_k8.Location = com_k8.Location;
                    che_k8.Size = com_k8.Size;
                    che_k8.EditValue = com_k8.EditValue;
                    che_k8.Tag = com_k8.Tag;
                    ((JTLib.cControl)che_k8.Tag).FieldType = "CHECKEDCOMBOBOX";
                    che_k8.EditValueChanged += che_k1_EditValueChanged;
                    com_k8.Parent.Controls.Add(che_k8);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k8);
                    // Level 8 shows only when i_shownlevels is 8 or above.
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
                    che_k9 = new cJTCheckedComboBoxEdit(activeconn, (JTLib.cControl)com_k9.Tag, "U", "select distinct k9 kode, k9 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 9 order by 1");
                    che_k9.Location = com_k9.Location;
                    che_k9.Size = com_k9.Size;
                    che_k9.EditValue = com_k9.EditValue;
                    che_k9.Tag = com_k9.Tag;
                    ((JTLib.cControl)che_k9.Tag).FieldType = "CHECKEDCOMBOBOX";
                    che_k9.EditValueChanged += che_k1_EditValueChanged;
                    com_k9.Parent.Controls.Add(che_k9);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k9);
                    // Level 9 shows only when i_shownlevels is 9 or above.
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
                    che_k10 = new cJTCheckedComboBoxEdit(activeconn, (JTLib.cControl)com_k10.Tag, "U", "select distinct k10 kode, k10 || ' - ' || navn from utstyr where kategori = 'U' and nivaa = 10 order by 1");
                    che_k10.Location = com_k10.Location;
                    che_k10.Size = com_k10.Size;
                    che_k10.EditValue = com_k10.EditValue;
                    che_k10.Tag = com_k10.Tag;
                    ((JTLib.cControl)che_k10.Tag).FieldType = "CHECKEDCOMBOBOX";
                    che_k10.EditValueChanged += che_k1_EditValueChanged;
                    com_k10.Parent.Controls.Add(che_k10);
                    pan_fieldpanel.CheckedComboBoxes.Add(che_k10);
                    // Level 10 needs the full limit of 10 or more.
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
            // Recorded only after every level has been swapped, so EquipFieldsType reads "checked"
            // from here on.
            s_equipfieldstyp = "checked";
            // From here on, user changes to the checked controls reach che_k1_EditValueChanged
            // normally.
            b_init = false;
        }

        public void UpdateCheckedCombos()
        {
            if (che_k1 != null && che_k2 != null)
            {
                if (che_k1.EditValue != null && che_k1.EditValue.ToString().Length > 0)
                {
                }
            }
            if (che_k2 != null && che_k3 != null)
            {
                if (che_k2.EditValue != null && che_k2.EditValue.ToString().Length > 0)
                {
                }
            }
            if (che_k3 != null && che_k4 != null)
            {
                if (che_k3.EditValue != null && che_k3.EditValue.ToString().Length > 0)
                {
                }
            }
            if (che_k4 != null && che_k5 != null)
            {
                if (che_k4.EditValue != null && che_k4.EditValue.ToString().Length > 0)
                {
                }
            }
            if (che_k5 != null && che_k6 != null)
            {
                if (che_k5.EditValue != null && che_k5.EditValue.ToString().Length > 0)
                {
                }
            }
            if (che_k6 != null && che_k7 != null)
            {
                if (che_k6.EditValue != null && che_k6.EditValue.ToString().Length > 0)
                {
                }
            }
            if (che_k7 != null && che_k8 != null)
            {
                if (che_k7.EditValue != null && che_k7.EditValue.ToString().Length > 0)
                {
                }
            }
            if (che_k8 != null && che_k9 != null)
            {
                if (che_k8.EditValue != null && che_k8.EditValue.ToString().Length > 0)
                {
                }
            }
            if (che_k9 != null && che_k10 != null)
            {
                if (che_k9.EditValue != null && che_k9.EditValue.ToString().Length > 0)
                {
                }
            }
        }

        /// <summary>
        /// Shared EditValueChanged handler for all ten checked combos. A change to null, or any
        /// change while b_init is set, is ignored. Otherwise it runs UpdateCheckedCombos and then
        /// raises jtequipsearch with the original EventArgs.
        /// </summary>
        private void che_k1_EditValueChanged(object sender, EventArgs e)
        {
            // The sender is read as a DevExpress BaseEdit, which is how this single handler serves
            // every level.
            if (((DevExpress.XtraEditors.BaseEdit)sender).EditValue != null && !b_init)
            {
                UpdateCheckedCombos();
                if (jtequipsearch != null)
                {
                    // The sender passed on is this object, not the control that changed, so
                    // subscribers cannot tell which level fired.
                    jtequipsearch.Invoke(this, e);
                }
            }
        }

        /// <summary>
        /// Replaces each level's combo with a free-text edit. It follows the same create-once,
        /// reuse-later pattern as SwitchToCheckedFields, but runs no query and leaves the Tag's
        /// FieldType unchanged.
        /// </summary>
        public void SwitchToTextFields()
        {
            // Keeps value copies and clears during the swap from reaching the change handlers.
            b_init = true;
            if (com_k1 != null)
            {
                if (txb_k1 == null)
                {
                    // Created with default settings. It only takes the combo's place, size, value
                    // and Tag below.
                    txb_k1 = new cJTTextEdit();
                    txb_k1.Location = com_k1.Location;
                    txb_k1.Size = com_k1.Size;
                    // The combo's value is copied only at first creation. If a previous switch
                    // already cleared the combo, the text edit starts empty.
                    txb_k1.EditValue = com_k1.EditValue;
                    txb_k1.Tag = com_k1.Tag;
                    // Placed in the combo's parent container so it occupies the same slot.
                    com_k1.Parent.Controls.Add(txb_k1);
                    // Registered in the panel's TextControlsVal list rather than
                    // CheckedComboBoxes.
                    pan_fieldpanel.TextControlsVal.Add(txb_k1);
                    // Same visibility rule as the other modes: level 1 needs i_shownlevels of at
                    // least 1.
                    txb_k1.Visible = i_shownlevels > 0;
                }
                else
                {
                    txb_k1.Visible = i_shownlevels > 0;
                }
                // The combo is hidden and emptied, so the text edit is the only holder of a
                // level-1 criterion.
                com_k1.Visible = false;
                com_k1.EditValue = null;
                // A checked control left from an earlier switch is hidden and emptied too.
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
                    // Level 2 text field is shown only when i_shownlevels exceeds 1.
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
                    // Level 3 text field is shown only when i_shownlevels exceeds 2.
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
                    // Level 5 text field: with a limit of 4 it is created but stays hidden.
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
                    // Level 7 text field is shown only when i_shownlevels exceeds 6.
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
                    // Level 10 text field appears only when the limit is 10 or more.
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
            // Set only after all levels have been swapped.
            s_equipfieldstyp = "text";
            // Change events from the controls are handled again from here on.
            b_init = false;
        }

        /// <summary>
        /// Brings back the lookup combos. It creates nothing, since the combos come from the panel,
        /// and it hides and empties any checked or text control built earlier. The combos were
        /// cleared when they were swapped out, so they come back empty.
        /// </summary>
        public void SwitchToComboFields()
        {
            b_init = true;
            if (com_k1 != null)
            {
                // The combo's visibility is recomputed from the stored limit rather than restored.
                // For example, with i_shownlevels 3, K1 to K3 reappear and K4 to K10 stay hidden.
                com_k1.Visible = i_shownlevels > 0;
                if (che_k1 != null)
                {
                    // Emptying the hidden checked control means its selection does not carry into
                    // combo mode.
                    che_k1.Visible = false;
                    che_k1.EditValue = null;
                }
                // The same applies to any text typed in text mode.
                if (txb_k1 != null)
                {
                    txb_k1.Visible = false;
                    txb_k1.EditValue = null;
                }
            }
            if (com_k2 != null)
            {
                // Level 2 combo is visible only for a limit above 1.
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
                // Level 3 combo is visible only for a limit above 2.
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
                // Level 6 combo is visible only for a limit above 5.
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
                // Level 10 combo is visible only for a limit of 10 or more.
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
            // Resets the reported type to the default set in the field initializer.
            s_equipfieldstyp = "combo";
            b_init = false;

        }


        /// <summary>
        /// Sets up the ten levels from the panel's lookup edits. It picks the level limit, loads
        /// each combo, sets label texts and visibility, wires the change handler and attaches the
        /// mode-switch menu. Nothing happens, and i_shownlevels keeps its value, when the panel has
        /// no lookup edits.
        /// </summary>
        public void SetCombos(string s_category)
        {
            if (pan_fieldpanel.LookupEdits != null && pan_fieldpanel.LookupEdits.Count > 0)
            {
                // The limit comes from start data; the category "ADM" uses the separate admin
                // limit.
                int          i_maxlevel = JTLib.cStartData.MaxShownLevel;
                if (s_category == "ADM")
                {
                    i_maxlevel = JTLib.cStartData.MaxShownLevelAdmin;
                }
                // Stored so that the three Switch methods apply the same limit when they swap
                // controls.
                i_shownlevels = i_maxlevel;

                // Each lookup edit is compared with all ten names. The match is exact and
                // case-sensitive, unlike GetControl, and edits with other names are ignored.
                for (int li = 0; li < pan_fieldpanel.LookupEdits.Count; li++)
                {
                    // The list entries are cast to Control to read their names. An entry that
                    // matches one of the K names must also be a cJTLookUpEdit, or the cast below
                    // throws.
                    Control ctl = (Control)pan_fieldpanel.LookupEdits[li];
                    if (ctl.Name == "K1")
                    {
                        com_k1 = (cJTLookUpEdit)ctl;
                        // Loaded with "0" in the argument where UpdateCombos passes the selected
                        // upper row's OBJECTID, using the category given here rather than
                        // s_objcat. The value is then cleared so no level starts with a selection.
                        com_k1.UpdateData("0", s_category, true);
                        com_k1.EditValue = null;
                        // Levels 1 to 9 all use com_k1_jtcombochanged, which reloads the whole
                        // chain whichever level changed.
                        com_k1.jtcombochanged += com_k1_jtcombochanged;

                        // The label is found by a case-insensitive recursive search and may be
                        // missing, which the null checks below allow for.
                        cJTLabel label_k1 = (cJTLabel)GetControl("LABEL_K1");
                        // With a limit of 0, even level 1 and its label are hidden.
                        if (i_maxlevel > 0)
                        {
                            com_k1.Visible = true;
                            if (label_k1 != null)
                            {
                                label_k1.Visible = true;
                                // The label text is the prompt returned for this category and
                                // level "1", followed by a colon.
                                label_k1.Text = WELDEBEX.cCommonSQL.EquipLevelPrompt(activeconn, s_category, "1") + ":";
                            }
                        }
                        else
                        {
                            com_k1.Visible = false;
                            if (label_k1 != null)
                            {
                                label_k1.Visible = false;
                            }
                        }

                        // The mode-switch menu is attached only through K1's parent. A new
                        // ContextMenuStrip replaces any earlier one on each call.
                        if (com_k1.Parent != null)
                        {
                            com_k1.Parent.ContextMenuStrip = new ContextMenuStrip();
                            // Each item's display text comes from GetUserMessage. The Tag holds
                            // the fixed key that ContextMenuStrip_ItemClicked compares against.
                            ToolStripMenuItem item1 = new ToolStripMenuItem(JTLib.cJTApplicationText.GetUserMessage("SwitchToTextFields"));
                            item1.Tag = "SwitchToTextFields";
                            com_k1.Parent.ContextMenuStrip.Items.Add(item1);
                            ToolStripMenuItem item2 = new ToolStripMenuItem(JTLib.cJTApplicationText.GetUserMessage("SwitchToCheckedFields"));
                            item2.Tag = "SwitchToCheckedFields";
                            com_k1.Parent.ContextMenuStrip.Items.Add(item2);
                            ToolStripMenuItem item3 = new ToolStripMenuItem(JTLib.cJTApplicationText.GetUserMessage("SwitchToComboFields"));
                            item3.Tag = "SwitchToComboFields";
                            com_k1.Parent.ContextMenuStrip.Items.Add(item3);
                            // One ItemClicked handler serves all three items and picks the action
                            // by Tag.
                            com_k1.Parent.ContextMenuStrip.ItemClicked += ContextMenuStrip_ItemClicked;
                        }
                    }

                    if (ctl.Name == "K2")
                    {
                        com_k2 = (cJTLookUpEdit)ctl;
                        // Level 2 starts with the same "0"-based load as level 1. UpdateCombos
                        // replaces this list once a level-1 row is chosen.
                        com_k2.UpdateData("0", s_category, true);
                        com_k2.EditValue = null;
                        com_k2.jtcombochanged += com_k1_jtcombochanged;
                        cJTLabel label_k2 = (cJTLabel)GetControl("LABEL_K2");
                        // With i_maxlevel 1, this is false, so K2 and its label are hidden.
                        if (i_maxlevel > 1)
                        {
                            com_k2.Visible = true;
                            if (label_k2 != null)
                            {
                                label_k2.Visible = true;
                                // Prompt for level "2" in this category, plus a colon.
                                label_k2.Text = WELDEBEX.cCommonSQL.EquipLevelPrompt(activeconn, s_category, "2") + ":";
                            }
                        }
                        else
                        {
                            com_k2.Visible = false;
                            if (label_k2 != null)
                            {
                                label_k2.Visible = false;
                            }
                        }
                    }

                    if (ctl.Name == "K3")
                    {
                        com_k3 = (cJTLookUpEdit)ctl;
                        com_k3.UpdateData("0", s_category, true);
                        com_k3.EditValue = null;
                        com_k3.jtcombochanged += com_k1_jtcombochanged;

                        cJTLabel label_k3 = (cJTLabel)GetControl("LABEL_K3");
                        // Level 3 is shown only for a limit of 3 or more.
                        if (i_maxlevel > 2)
                        {
                            com_k3.Visible = true;
                            if (label_k3 != null)
                            {
                                label_k3.Visible = true;
                                label_k3.Text = WELDEBEX.cCommonSQL.EquipLevelPrompt(activeconn, s_category, "3") + ":";
                            }
                        }
                        else
                        {
                            com_k3.Visible = false;
                            if (label_k3 != null)
                            {
                                label_k3.Visible = false;
                            }
                        }
                    }

                    if (ctl.Name == "K4")
                    {
                        com_k4 = (cJTLookUpEdit)ctl;
                        com_k4.UpdateData("0", s_category, true);
                        com_k4.EditValue = null;
                        com_k4.jtcombochanged += com_k1_jtcombochanged;

                        cJTLabel label_k4 = (cJTLabel)GetControl("LABEL_K4");
                        // Level 4 is shown only for a limit of 4 or more.
                        if (i_maxlevel > 3)
                        {
                            com_k4.Visible = true;
                            if (label_k4 != null)
                            {
                                label_k4.Visible = true;
                                label_k4.Text = WELDEBEX.cCommonSQL.EquipLevelPrompt(activeconn, s_category, "4") + ":";
                            }
                        }
                        else
                        {
                            com_k4.Visible = false;
                            if (label_k4 != null)
                            {
                                label_k4.Visible = false;
                            }
                        }
                    }

                    if (ctl.Name == "K5")
                    {
                        com_k5 = (cJTLookUpEdit)ctl;
                        com_k5.UpdateData("0", s_category, true);
                        com_k5.EditValue = null;
                        com_k5.jtcombochanged += com_k1_jtcombochanged;

                        cJTLabel label_k5 = (cJTLabel)GetControl("LABEL_K5");
                        // Level 5 is shown only for a limit of 5 or more.
                        if (i_maxlevel > 4)
                        {
                            com_k5.Visible = true;
                            if (label_k5 != null)
                            {
                                label_k5.Visible = true;
                                label_k5.Text = WELDEBEX.cCommonSQL.EquipLevelPrompt(activeconn, s_category, "5") + ":";
                            }
                        }
                        else
                        {
                            com_k5.Visible = false;
                            if (label_k5 != null)
                            {
                                label_k5.Visible = false;
                            }

                        }
                    }

                    if (ctl.Name == "K6")
                    {
                        com_k6 = (cJTLookUpEdit)ctl;
                        com_k6.UpdateData("0", s_category, true);
                        com_k6.EditValue = null;
                        com_k6.jtcombochanged += com_k1_jtcombochanged;

                        cJTLabel label_k6 = (cJTLabel)GetControl("LABEL_K6");
                        // Level 6 is shown only for a limit of 6 or more.
                        if (i_maxlevel > 5)
                        {
                            com_k6.Visible = true;
                            if (label_k6 != null)
                            {
                                label_k6.Visible = true;
                                label_k6.Text = WELDEBEX.cCommonSQL.EquipLevelPrompt(activeconn, s_category, "6") + ":";
                            }
                        }
                        else
                        {
                            com_k6.Visible = false;
                            if (label_k6 != null)
                            {
                                label_k6.Visible = false;
                            }

                        }
                    }

                    if (ctl.Name == "K7")
                    {
                        com_k7 = (cJTLookUpEdit)ctl;
                        com_k7.UpdateData("0", s_category, true);
                        com_k7.EditValue = null;
                        com_k7.jtcombochanged += com_k1_jtcombochanged;

                        cJTLabel label_k7 = (cJTLabel)GetControl("LABEL_K7");
                        // Level 7 is shown only for a limit of 7 or more.
                        if (i_maxlevel > 6)
                        {
                            com_k7.Visible = true;
                            if (label_k7 != null)
                            {
                                label_k7.Visible = true;
                                label_k7.Text = WELDEBEX.cCommonSQL.EquipLevelPrompt(activeconn, s_category, "7") + ":";
                            }
                        }
                        else
                        {
                            com_k7.Visible = false;
                            if (label_k7 != null)
                            {
                                label_k7.Visible = false;
                            }

                        }
                    }
                    if (ctl.Name == "K8")
                    {
                        com_k8 = (cJTLookUpEdit)ctl;
                        com_k8.UpdateData("0", s_category, true);
                        com_k8.EditValue = null;
                        com_k8.jtcombochanged += com_k1_jtcombochanged;

                        cJTLabel label_k8 = (cJTLabel)GetControl("LABEL_K8");
                        // Level 8 is shown only for a limit of 8 or more.
                        if (i_maxlevel > 7)
                        {
                            com_k8.Visible = true;
                            if (label_k8 != null)
                            {
                                label_k8.Visible = true;
                                label_k8.Text = WELDEBEX.cCommonSQL.EquipLevelPrompt(activeconn, s_category, "8") + ":";
                            }
                        }
                        else
                        {
                            com_k8.Visible = false;
                            if (label_k8 != null)
                            {
                                label_k8.Visible = false;
                            }
                        }
                    }

                    if (ctl.Name == "K9")
                    {
                        com_k9 = (cJTLookUpEdit)ctl;
                        com_k9.UpdateData("0", s_category, true);
                        com_k9.EditValue = null;
                        com_k9.jtcombochanged += com_k1_jtcombochanged;

                        cJTLabel label_k9 = (cJTLabel)GetControl("LABEL_K9");
                        // Level 9 is shown only for a limit of 9 or more.
                        if (i_maxlevel > 8)
                        {
                            com_k9.Visible = true;
                            if (label_k9 != null)
                            {
                                label_k9.Visible = true;
                                label_k9.Text = WELDEBEX.cCommonSQL.EquipLevelPrompt(activeconn, s_category, "9") + ":";
                            }
                        }
                        else
                        {
                            com_k9.Visible = false;
                            if (label_k9 != null)
                            {
                                label_k9.Visible = false;
                            }
                        }
                    }

                    if (ctl.Name == "K10")
                    {
                        com_k10 = (cJTLookUpEdit)ctl;
                        // Level 10 is loaded and cleared like the others. It is the last level in
                        // the chain, so no lower combo is reloaded from it.
                        com_k10.UpdateData("0", s_category, true);
                        com_k10.EditValue = null;

                        cJTLabel label_k10 = (cJTLabel)GetControl("LABEL_K10");
                        // Level 10 appears only when the limit is 10 or more.
                        if (i_maxlevel > 9)
                        {
                            com_k10.Visible = true;
                            if (label_k10 != null)
                            {
                                label_k10.Visible = true;
                                label_k10.Text = WELDEBEX.cCommonSQL.EquipLevelPrompt(activeconn, s_category, "10") + ":";
                            }
                        }
                        else
                        {
                            com_k10.Visible = false;
                            if (label_k10 != null)
                            {
                                label_k10.Visible = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches the context-menu choice by comparing the clicked item's Tag with the three
        /// keys set in SetCombos. An item whose Tag matches none of them does nothing.
        /// </summary>
        private void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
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


        /// <summary>
        /// Refreshes the cascade in one top-down pass over the pairs 1–2 through 9–10. Each lower
        /// combo is reloaded with the OBJECTID of the row selected in the combo above it and with
        /// s_objcat. Because pairs run in order, level 2 is reloaded before its own selection is
        /// checked for level 3.
        /// </summary>
        public void UpdateCombos()
        {
            if (com_k1 != null && com_k2 != null)
            {
                // A pair is refreshed only when the upper combo has a non-empty value and a
                // selected row. ItemIndex is -1 when no row is selected, and in that case the
                // lower list keeps whatever data it had.
                if (com_k1.EditValue != null && com_k1.EditValue.ToString().Length > 0 && com_k1.ItemIndex > -1)
                {
                    // Example: if row 4 is selected in K1, the OBJECTID column of row 4 in K1's
                    // data source becomes the first argument for reloading K2.
                    com_k2.UpdateData(com_k1.Properties.GetDataSourceValue("OBJECTID", com_k1.ItemIndex).ToString(), s_objcat, true);
                }
            }
            if (com_k2 != null && com_k3 != null)
            {
                if (com_k2.EditValue != null && com_k2.EditValue.ToString().Length > 0 && com_k2.ItemIndex > -1)
                {
                    // Same rule one level down: K3 follows the row selected in K2.
                    com_k3.UpdateData(com_k2.Properties.GetDataSourceValue("OBJECTID", com_k2.ItemIndex).ToString(), s_objcat, true);
                }
            }
            if (com_k3 != null && com_k4 != null)
            {
                if (com_k3.EditValue != null && com_k3.EditValue.ToString().Length > 0 && com_k3.ItemIndex > -1)
                {
                    com_k4.UpdateData(com_k3.Properties.GetDataSourceValue("OBJECTID", com_k3.ItemIndex).ToString(), s_objcat, true);
                }
            }
            if (com_k4 != null && com_k5 != null)
            {
                if (com_k4.EditValue != null && com_k4.EditValue.ToString().Length > 0 && com_k4.ItemIndex > -1)
                {
                    // K5 follows the row selected in K4, if any.
                    com_k5.UpdateData(com_k4.Properties.GetDataSourceValue("OBJECTID", com_k4.ItemIndex).ToString(), s_objcat, true);
                }
            }
            if (com_k5 != null && com_k6 != null)
            {
                if (com_k5.EditValue != null && com_k5.EditValue.ToString().Length > 0 && com_k5.ItemIndex > -1)
                {
                    com_k6.UpdateData(com_k5.Properties.GetDataSourceValue("OBJECTID", com_k5.ItemIndex).ToString(), s_objcat, true);
                }
            }
            if (com_k6 != null && com_k7 != null)
            {
                if (com_k6.EditValue != null && com_k6.EditValue.ToString().Length > 0 && com_k6.ItemIndex > -1)
                {
                    // K7 follows the row selected in K6, if any.
                    com_k7.UpdateData(com_k6.Properties.GetDataSourceValue("OBJECTID", com_k6.ItemIndex).ToString(), s_objcat, true);
                }
            }
            if (com_k7 != null && com_k8 != null)
            {
                if (com_k7.EditValue != null && com_k7.EditValue.ToString().Length > 0 && com_k7.ItemIndex > -1)
                {
                    com_k8.UpdateData(com_k7.Properties.GetDataSourceValue("OBJECTID", com_k7.ItemIndex).ToString(), s_objcat, true);
                }
            }
            if (com_k8 != null && com_k9 != null)
            {
                if (com_k8.EditValue != null && com_k8.EditValue.ToString().Length > 0 && com_k8.ItemIndex > -1)
                {
                    com_k9.UpdateData(com_k8.Properties.GetDataSourceValue("OBJECTID", com_k8.ItemIndex).ToString(), s_objcat, true);
                }
            }
            if (com_k9 != null && com_k10 != null)
            {
                if (com_k9.EditValue != null && com_k9.EditValue.ToString().Length > 0 && com_k9.ItemIndex > -1)
                {
                    // Last step of the chain: K10 follows the row selected in K9.
                    com_k10.UpdateData(com_k9.Properties.GetDataSourceValue("OBJECTID", com_k9.ItemIndex).ToString(), s_objcat, true);
                }
            }
        }

        /// <summary>
        /// Depth-first search below ctl for a control whose name matches s_ctlname without regard
        /// to case. Each child is tested in order; if it does not match, its own subtree is
        /// searched before the next sibling. The first hit is returned, and null means no match,
        /// including when ctl has no children.
        /// </summary>
        public System.Windows.Forms.Control GetControlReturn(System.Windows.Forms.Control ctl, string s_ctlname)
        {
            Int32 i_i = 0;
            bool b_exit = false;
            System.Windows.Forms.Control ctl_return = null;

            // The loop ends once a match is found or every child has been visited.
            while (b_exit == false)
            {
                // This guard covers a control with no children: i_i starts at 0, nothing is
                // tested, and the exit check below ends the loop with null.
                if (i_i < ctl.Controls.Count)
                {
                    // Both names are upper-cased, so "label_k1" matches a control named
                    // "LABEL_K1".
                    if (ctl.Controls[i_i].Name.ToUpper() == s_ctlname.ToUpper())
                    {
                        ctl_return = ctl.Controls[i_i];
                    }
                    else
                    {
                        // The recursion into a non-matching child returns null when nothing in
                        // that child's subtree matches, and the loop then moves on to the next
                        // sibling.
                        ctl_return = GetControlReturn(ctl.Controls[i_i], s_ctlname);
                    }
                }
                i_i++;
                // Example: a panel holding a group box that contains "LABEL_K1". The group box
                // does not match, the recursion finds the label, ctl_return is no longer null, and
                // the loop stops after the first child.
                if (ctl_return != null || i_i >= ctl.Controls.Count)
                {
                    b_exit = true;
                }
            }
            return ctl_return;
        }

        /// <summary>
        /// Searches only within the field panel given to the constructor, not the whole form.
        /// </summary>
        public System.Windows.Forms.Control GetControl(string s_ctlname)
        {
            return GetControlReturn(this.pan_fieldpanel, s_ctlname);
        }

        /// <summary>
        /// Shared change handler for the combos of levels 1 to 9. A null value, or any change while
        /// b_init is set, is ignored. Otherwise the cascade is refreshed before jtequipsearch is
        /// raised, so subscribers see the lower lists already reloaded.
        /// </summary>
        private void com_k1_jtcombochanged(object sender, EventArgs e)
        {
            if (((DevExpress.XtraEditors.BaseEdit)sender).EditValue != null && !b_init)
            {
                // The full chain is refreshed whichever level changed, since the handler is not
                // told which combo fired.
                UpdateCombos();
                if (jtequipsearch != null)
                {
                    // The event is raised with this object as sender and the combo's own
                    // EventArgs.
                    jtequipsearch.Invoke(this, e);
                }
            }
        }

    }
}
