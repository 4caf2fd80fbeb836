/*
 * Moves values between a detail panel's editor controls and query lists, datasets, subforms and a
 * picture thumbnail. The panel keeps its editors in separate ArrayLists by kind (text, lookup,
 * checked combo, MRU, date, button, check, memo, time, image and others), and most methods walk
 * those lists one after another. BuildQuery reads non-empty editor values into PanQuery items,
 * SetQuery writes such items back, and ClearControlValues empties the editors. UpdatePanelData
 * refreshes subforms, properties, grids and list sources for a new object id. UpdatePanelBinding
 * and UpdatePanelBindingFromGrid rebind each editor to a DataSet column or to a grid
 * BindingSource, using the cControl stored in the editor's Tag.
 */
namespace SeldaNex {
    using System;
    using System.Drawing;
    using System.Data;
    using System.Data.SqlClient;
    using System.Data.OleDb;
    using System.Windows.Forms;
    using System.Collections;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid;
    using DevExpress.Utils;
    using JTLib;
    using QuadaNix;
    using WELDEBEX;
    using JTUserMessage;
    using JTDBConn;
    using JTCharts;
    using JTWin32;
    using LanviZo;
    using System.Drawing.Printing;

    public partial class cDetPanel : cJTPanelControl {

        /// <summary>
        /// Collects one PanQuery for each editor that holds a value. It visits the editor lists in
        /// a fixed order, so the result keeps that order. Editors whose GetOneQryField value is
        /// null or empty are left out, so an untouched panel gives an empty list, apart from the
        /// extra item added at the end for categories R and K.
        /// </summary>
        public ArrayList BuildQuery() {
            ArrayList ret                   = new ArrayList();
            int ind                         = 0;
            cObject.PanQuery pan            = new cObject.PanQuery();

            for (ind = 0; ind < a_txb_tags.Count; ind++) {
                pan                         = GetOneQryField((Control)a_txb_tags[ind]);
                if (pan.fieldvalue != null && pan.fieldvalue.Length > 0) {
                    ret.Add(pan);
                }
            }

            for (ind = 0; ind < a_memoedits.Count; ind++) {
                pan                         = GetOneQryField((Control)a_memoedits[ind]);
                if (pan.fieldvalue != null && pan.fieldvalue.Length > 0) {
                    ret.Add(pan);
                }
            }

            for (ind = 0; ind < a_specialcomboboxes.Count; ind++) {
                pan                         = GetOneQryField((Control)a_specialcomboboxes[ind]);
                if (pan.fieldvalue != null && pan.fieldvalue.Length > 0) {
                    ret.Add(pan);
                }
            }

            for (ind = 0; ind < a_mruedits.Count; ind++) {
                pan                         = GetOneQryField((Control)a_mruedits[ind]);
                if (pan.fieldvalue != null && pan.fieldvalue.Length > 0) {
                    ret.Add(pan);
                }
            }

            for (ind = 0; ind < a_dateedits.Count; ind++) {
                pan                         = GetOneQryField((Control)a_dateedits[ind]);
                if (pan.fieldvalue != null && pan.fieldvalue.Length > 0) {
                    ret.Add(pan);
                }
            }

            // Lookup edits also get a fielddisplayvalue, read from the first configured column of
            // the current selection. If that read throws for any reason, such as an empty Columns
            // collection or a null column value reaching ToString, the raw fieldvalue is used as
            // the display text instead.
            for (ind = 0; ind < a_lookupedits.Count; ind++) {
                pan                         = GetOneQryField((Control)a_lookupedits[ind]);
                if (pan.fieldvalue != null && pan.fieldvalue.Length > 0) {
                    try {
                        pan.fielddisplayvalue         = ((cJTLookUpEdit)a_lookupedits[ind]).GetColumnValue(((cJTLookUpEdit)a_lookupedits[ind]).Properties.Columns[0]).ToString();
                    }
                    catch {
                        pan.fielddisplayvalue         = pan.fieldvalue;
                    }
                    ret.Add(pan);
                }
            }

            for (ind = 0; ind < a_checkedcomboboxes.Count; ind++) {
                pan                         = GetOneQryField((Control)a_checkedcomboboxes[ind]);
                if (pan.fieldvalue != null && pan.fieldvalue.Length > 0) {
                    ret.Add(pan);
                }
            }

            for (ind = 0; ind < a_buttonedits.Count; ind++) {
                pan                         = GetOneQryField((Control)a_buttonedits[ind]);
                if (pan.fieldvalue != null && pan.fieldvalue.Length > 0) {
                    ret.Add(pan);
                }
            }

            // Check edits are read directly rather than through GetOneQryField, and only those
            // with a cControl in Tag are considered. Only a ticked box adds an item, carrying
            // Properties.ValueChecked as text. An unticked box computes its unchecked value but is
            // never added, so the result holds no condition for unticked boxes.
            for (ind = 0; ind < a_checkedits.Count; ind++) {
                if (((Control)a_checkedits[ind]).Tag != null) {
                    pan                         = new cObject.PanQuery();
                    pan.tablename               = ((cControl)((Control)a_checkedits[ind]).Tag).FieldTable;
                    pan.fieldname               = ((cControl)((Control)a_checkedits[ind]).Tag).FieldName;
                    pan.fieldtext               = ((cControl)((Control)a_checkedits[ind]).Tag).FieldCaption;
                    pan.fieldtype               = "CheckEdit";
                    pan.validatetype            = ((cControl)((Control)a_checkedits[ind]).Tag).ControlValidateType; ;
                    pan.validatesql             = ((cControl)((Control)a_checkedits[ind]).Tag).ControlValidate; ;

                    if (((cJTCheckEdit)a_checkedits[ind]).Checked) {
                        pan.fieldvalue              = ((cJTCheckEdit)a_checkedits[ind]).Properties.ValueChecked.ToString();
                        ret.Add(pan);
                    }
                    else {
                        pan.fieldvalue              = ((cJTCheckEdit)a_checkedits[ind]).Properties.ValueUnchecked.ToString();
                    }
                }
            }

            // For categories R and K, one fixed condition (table utstyr, field nivaa, value 3,
            // fieldtype NUMBER) is appended after all editor items. Category U and every other
            // category add nothing here.
            if (s_pancategory == "R" || s_pancategory == "K") {
                pan                         = new cObject.PanQuery();
                pan.tablename               = "utstyr";
                pan.fieldname               = "nivaa";
                pan.fieldtype               = "NUMBER";
                pan.fieldvalue              = "3";
                pan.validatetype            = "TEKST";

                ret.Add(pan);
            }
            else if (s_pancategory == "U") {
            }
            return ret;
        }

        /// <summary>
        /// Writes each PanQuery in qry_list into every editor that CheckQueryField accepts for it,
        /// with b_rep passed through unchanged. A null list does nothing. Items are applied in list
        /// order, so when two items match one editor, the value of the later item is the one that
        /// stays.
        /// </summary>
        public void SetQuery(ArrayList qry_list, bool b_rep) {
            if (qry_list != null) {
                for (int i = 0; i < qry_list.Count; i++) {
                    for (int ind = 0; ind < a_txb_tags.Count; ind++) {
                        if (CheckQueryField(((cObject.PanQuery)qry_list[i]), (Control)a_txb_tags[ind], b_rep)) {
                            ((BaseEdit)a_txb_tags[ind]).EditValue     = ((cObject.PanQuery)qry_list[i]).fieldvalue;
                        }
                    }

                    for (int ind = 0; ind < a_checkedits.Count; ind++) {
                        if (CheckQueryField(((cObject.PanQuery)qry_list[i]), (Control)a_checkedits[ind], b_rep)) {
                            // A check edit is only ever ticked here. The values J or -1 set
                            // Checked, and any other value leaves the box in whatever state it
                            // already had.
                            if (((cObject.PanQuery)qry_list[i]).fieldvalue == "J" || ((cObject.PanQuery)qry_list[i]).fieldvalue == "-1") {
                                ((cJTCheckEdit)a_checkedits[ind]).Checked     = true;
                            }
                        }
                    }

                    for (int ind = 0; ind < a_lookupedits.Count; ind++) {
                        // Lookup edits without a cControl in Tag are skipped before
                        // CheckQueryField is called.
                        if (((cControl)((Control)a_lookupedits[ind]).Tag) != null) {
                            if (CheckQueryField(((cObject.PanQuery)qry_list[i]), (Control)a_lookupedits[ind], b_rep)) {
                                ((BaseEdit)a_lookupedits[ind]).EditValue      = ((cObject.PanQuery)qry_list[i]).fieldvalue;
                            }
                        }
                    }

                    for (int ind = 0; ind < a_checkedcomboboxes.Count; ind++) {
                        if (CheckQueryField(((cObject.PanQuery)qry_list[i]), (Control)a_checkedcomboboxes[ind], b_rep)) {
                            // Checked combo boxes also require the item's table and field names to
                            // match the control's FieldTable and FieldName, compared after
                            // ToLower. For example, an item for Utstyr.NIVAA matches a control
                            // configured as utstyr.nivaa.
                            if (((cObject.PanQuery)qry_list[i]).tablename.ToLower() == ((cControl)((Control)a_checkedcomboboxes[ind]).Tag).FieldTable.ToLower()
                                && ((cObject.PanQuery)qry_list[i]).fieldname.ToLower() == ((cControl)((Control)a_checkedcomboboxes[ind]).Tag).FieldName.ToLower()) {
                                ((BaseEdit)a_checkedcomboboxes[ind]).EditValue      = ((cObject.PanQuery)qry_list[i]).fieldvalue;
                            }
                        }
                    }

                    for (int ind = 0; ind < a_mruedits.Count; ind++) {
                        if (CheckQueryField(((cObject.PanQuery)qry_list[i]), (Control)a_mruedits[ind], b_rep)) {
                            ((BaseEdit)a_mruedits[ind]).EditValue       = ((cObject.PanQuery)qry_list[i]).fieldvalue;
                        }
                    }

                    for (int ind = 0; ind < a_specialcomboboxes.Count; ind++) {
                        if (CheckQueryField(((cObject.PanQuery)qry_list[i]), (Control)a_specialcomboboxes[ind], b_rep)) {
                            ((BaseEdit)a_specialcomboboxes[ind]).EditValue  = ((cObject.PanQuery)qry_list[i]).fieldvalue;
                        }
                    }

                    for (int ind = 0; ind < a_buttonedits.Count; ind++) {
                        if (CheckQueryField(((cObject.PanQuery)qry_list[i]), (Control)a_buttonedits[ind], b_rep)) {
                            ((BaseEdit)a_buttonedits[ind]).EditValue    = ((cObject.PanQuery)qry_list[i]).fieldvalue;
                        }
                    }

                    for (int ind = 0; ind < a_dateedits.Count; ind++) {
                        if (CheckQueryField(((cObject.PanQuery)qry_list[i]), (Control)a_dateedits[ind], b_rep)) {
                            ((BaseEdit)a_dateedits[ind]).EditValue      = ((cObject.PanQuery)qry_list[i]).fieldvalue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets every editor list to no value. Check edits are set to Indeterminate rather than
        /// unchecked, so afterwards they read as neither ticked nor unticked.
        /// </summary>
        public void ClearControlValues() {
            for (int ind = 0; ind < a_txb_tags.Count; ind++) {
                ((BaseEdit)a_txb_tags[ind]).EditValue = null;
            }

            for (int ind = 0; ind < a_checkedits.Count; ind++) {
                ((cJTCheckEdit)a_checkedits[ind]).CheckState = CheckState.Indeterminate;
            }

            for (int ind = 0; ind < a_lookupedits.Count; ind++) {
                ((BaseEdit)a_lookupedits[ind]).EditValue = null;
            }

            for (int ind = 0; ind < a_checkedcomboboxes.Count; ind++) {
                ((BaseEdit)a_checkedcomboboxes[ind]).EditValue = null;
            }

            for (int ind = 0; ind < a_mruedits.Count; ind++) {
                ((BaseEdit)a_mruedits[ind]).EditValue = null;
            }

            for (int ind = 0; ind < a_specialcomboboxes.Count; ind++) {
                ((BaseEdit)a_specialcomboboxes[ind]).EditValue = null;
            }

            for (int ind = 0; ind < a_buttonedits.Count; ind++) {
                ((BaseEdit)a_buttonedits[ind]).EditValue = null;
            }

            for (int ind = 0; ind < a_dateedits.Count; ind++) {
                ((BaseEdit)a_dateedits[ind]).EditValue = null;
            }

            for (int ind = 0; ind < a_memoedits.Count; ind++) {
                ((BaseEdit)a_memoedits[ind]).EditValue = null;
            }
        }

        /// <summary>
        /// Pushes pending edits outward in a fixed order: detail grids first, then the property
        /// panel when b_properties is set, then each subform whose SaveChanges(false) answers Save.
        /// Returns true when at least one subform asked to be saved, even if its Save call then
        /// returned false.
        /// </summary>
        public bool PostDataChanges() {
            bool        b_savenodes   = false;

            for (int i = 0; i < a_detgrids.Count; i++) {
                ((cJTDetailGridControl)a_detgrids[i]).PostDataChanges();
            }

            if (b_properties) {
                DataTable dt_properties    = GetPropertyData();
                UpdateProperties(dt_properties, "Save");
            }

            for (int i = 0; i < a_subforms.Count; i++) {
                string s_subformupd             = ((cForm)a_subforms[i]).SaveChanges(false);
                if (s_subformupd == "Save") {
                    b_savenodes                 = true;
                    // AcceptChanges runs only when Save reports success, so after a failed save
                    // the subform's DataSet rows stay marked as changed.
                    if (((cForm)a_subforms[i]).Save()) {
                        ((cForm)a_subforms[i]).FormDataSet.AcceptChanges();
                    }
                    // Listeners receive the subform itself as sender, with the SubFormUpdated tag.
                    // The event is raised whether or not Save succeeded.
                    if (jtdetpaneldataupdated != null) {
                        jtdetpaneldataupdated(a_subforms[i], new cJTEventArgs("SubFormUpdated"));
                    }
                }
            }
            return b_savenodes;
        }

        /// <summary>
        /// Stores the image id so later parameterless refreshes use it, then redraws the thumbnail
        /// from it.
        /// </summary>
        public void UpdatePicture(string simage_id) {
            s_image_id      = simage_id;
            UpdatePicture();
        }

        /// <summary>
        /// Picks the thumbnail source from the picture box's Name. DOC_TYPE shows the file-type
        /// icon for dok_filnavn in the first row of t110dok_dokument in ds_object. IMAGE_ID loads
        /// the stored thumbnail for s_image_id through activeconn. Any other name, no rows, an
        /// empty file name, or an image id that is null, empty or 0 leaves i_image null, and the
        /// picture box is then cleared.
        /// </summary>
        public void UpdatePicture() {
            if (pic_thb != null) {
                Image i_image       = null;
                if (pic_thb.Name == "DOC_TYPE") {
                    if (ds_object != null && ds_object.Tables["t110dok_dokument"] != null) {
                        // Only the first document row is used, even when the table holds several.
                        if (ds_object.Tables["t110dok_dokument"].Rows.Count > 0) {
                            string s_filename   = ds_object.Tables["t110dok_dokument"].Rows[0]["dok_filnavn"].ToString();
                            if (s_filename.Length > 0) {
                                string s_iconpath   = cDocument.GetFileIcon(s_filename);
                                i_image             = cLanviZo.GetJTImage(s_iconpath);
                            }
                        }
                    }
                }
                else if (pic_thb.Name == "IMAGE_ID") {
                    if (s_image_id != null) {
                        // An id of 0 is treated the same as an empty id: no thumbnail is loaded.
                        if (s_image_id.Length > 0 && s_image_id != "0") {
                            i_image             = cImages.GetThbForListFromDB(activeconn, s_image_id);
                        }
                    }
                }

                if (i_image != null) {
                    pic_thb.Image   = i_image;
                }
                else {
                    pic_thb.Image   = null;
                }
            }
        }

        /// <summary>
        /// Returns the active node of the list grid at i_gridindex. Returns null when list grids
        /// are off or the index is past the end of a_listgrids.
        /// </summary>
        public cNodeType GetActiveGridNode(int i_gridindex) {
            if(b_listgrid && a_listgrids.Count > i_gridindex) {
                return ((cJTDetailListGrid)a_listgrids[i_gridindex]).GetActiveListNode();
            }
            return null;
        }

        /// <summary>
        /// Asks every subform through SaveChanges(false) and returns true if any of them answers
        /// Save. The loop does not stop at the first Save, so every subform is asked.
        /// </summary>
        public bool SubFormsHaveChanges() {
            bool ret = false;
            for (int i = 0; i < a_subforms.Count; i++) {
                string sRet = ((cForm)a_subforms[i]).SaveChanges(false);
                if (sRet == "Save") {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Same as the four-argument overload with b_search false.
        /// </summary>
        public void UpdatePanelData(string sobject, string scategory, string sproptype) {
            UpdatePanelData(sobject, scategory, sproptype, false);
        }

        /// <summary>
        /// Refreshes the whole panel for object id sobject. Order matters: s_panobjid is stored
        /// first because UpdateOneSubForm builds each subform's node from it. Then properties,
        /// detail grids, lookup, MRU and checked-combo sources, list grids and button-edit
        /// arguments are refreshed. A cDBException is shown as its message, any other exception
        /// goes to the general handler, and in both cases the steps after the failing one do not
        /// run.
        /// </summary>
        public void UpdatePanelData(string sobject, string scategory, string sproptype, bool b_search) {
            try {
                s_panobjid                  = sobject;
                int                 ind;

                for (ind = 0; ind < a_subforms.Count; ind++) {
                    UpdateOneSubForm(ind);
                }

                if (b_properties) {
                    DataTable dt_properties    = GetPropertyData();
                    // Properties are refreshed when property data exists, or in search mode even
                    // when there is no data. Otherwise they are cleared.
                    if (dt_properties != null || b_search) {
                        if (sproptype != null) {
                            if (grp_properties != null) {
                                // grp_properties.Tag holds a string array. Element 0 is passed on
                                // as the first argument, and element 1 is the property type the
                                // controls were last built for. The property controls are rebuilt
                                // only when the requested type differs from that, or when
                                // pan_properties has no controls yet.
                                if (sproptype != (string)((string[])grp_properties.Tag)[1].ToString() || pan_properties.Controls.Count == 0) {
                                    CreateObjectProperties(((string[])grp_properties.Tag)[0].ToString(), sproptype, false);
                                }
                            }
                        }

                        // When al_propertyindexes is empty there are no property controls to fill,
                        // so the panel is cleared instead. In search mode dt_properties can be
                        // null here and is passed to UpdateProperties as it is.
                        if (al_propertyindexes.Count > 0) {
                            UpdateProperties(dt_properties, "Get");
                        }
                        else {
                            ClearProperties();
                        }
                    }
                    else {
                        ClearProperties();
                    }
                }

                for (ind = 0; ind < a_detgrids.Count; ind++) {
                    ((cJTDetailGridControl)a_detgrids[ind]).UpdateData(sobject);
                }

                for (ind = 0; ind < a_lookupedits.Count; ind++) {
                    // The lookup edit is copied into a local so it can be passed by ref. If
                    // FillLookUpEdit reassigns the reference, only the local changes, not the
                    // entry in a_lookupedits.
                    cJTLookUpEdit tmp_lookupedit = (cJTLookUpEdit)a_lookupedits[ind];
                    FillLookUpEdit(ref tmp_lookupedit);
                }


                for (ind = 0; ind < a_mruedits.Count; ind++) {
                    cJTMRUEdit tmp_mruedit = (cJTMRUEdit)a_mruedits[ind];
                    FillMRUEdit(ref tmp_mruedit);
                }


                for (ind = 0; ind < a_checkedcomboboxes.Count; ind++) {
                    cJTCheckedComboBoxEdit tmp_checkedcombo = (cJTCheckedComboBoxEdit)a_checkedcomboboxes[ind];
                    FillCheckedComboBoxEdit(ref tmp_checkedcombo);
                }

                //For listgrids
                for (ind = 0; ind < a_listgrids.Count; ind++) {
                    ((cJTDetailListGrid)a_listgrids[ind]).UpdateData(sobject);
                }

                // Button edits receive the current object id as their CustomArg.
                for (ind = 0; ind < a_buttonedits.Count; ind++) {
                    ((cJTCodeTextEdit)a_buttonedits[ind]).CustomArg = sobject;
                }

                if (s_tablename != null && s_tablename.Length > 0
                    && DBValObject.DSObject.Tables[s_tablename] != null
                    && DBValObject.DSObject.Tables[s_tablename].Rows.Count > 0) {
                    DataRow dr_object       = DBValObject.DSObject.Tables[s_tablename].Rows[0];

                    for (ind = 0; ind < a_styles.Count; ind++) {
                    }
                }
            }
            catch (cDBException err) {
                cUserMessage.ShowMessage(err.JTMessage);
            }
            catch (Exception err) {
                cUserMessage.ExceptionHandling(err);
            }
        }

        /// <summary>
        /// Splits a subform type at its first underscore into category and category type. For
        /// example, X_SUBFORM gives X and SUBFORM, and X with no underscore keeps X with type STD.
        /// An underscore at index 0 is not treated as a split, because only a positive index
        /// counts. Only type SUBFORM carries s_panobjid as NodeCode; X_SUBFORM_Y gives type
        /// SUBFORM_Y and therefore code 0.
        /// </summary>
        public static cNodeType GetSubFormNode(string s_subformtype, string s_panobjid) {
            string          s_objcat            = s_subformtype;
            string          s_objcattype        = "STD";

            int             type_split          = s_subformtype.IndexOf("_");
            if (type_split > 0) {
                s_objcat                    = s_subformtype.Substring(0, type_split);
                s_objcattype                = s_subformtype.Substring(type_split + 1);
            }
            else {
                s_objcattype                = "STD";
            }

            cNodeType   updnode     = new cNodeType();
            updnode.NodeName        = "NodeNavn";
            updnode.NodeType        = s_subformtype;
            updnode.ObjectCategory  = s_objcat;
            updnode.ObjectCatType   = s_objcattype;
            if (updnode.ObjectCatType == "SUBFORM") {
                updnode.NodeCode        = s_panobjid;
            }
            else {
                updnode.NodeCode        = "0";
            }
            return updnode;
        }

        /// <summary>
        /// Builds the node for the subform at this index from its SubFormName and the panel's
        /// current s_panobjid, then refreshes that subform.
        /// </summary>
        public void UpdateOneSubForm(int i_subformindex) {
            cNodeType   updnode     = GetSubFormNode(((cForm)a_subforms[i_subformindex]).SubFormName, s_panobjid);
            UpdateOneSubForm(i_subformindex, updnode);
        }
        /// <summary>
        /// Unless the application is read-only, pending edits are settled first. SaveChanges(true,
        /// false) decides what happens: Save stores the data, Reset or Cancel leave it alone, and
        /// any other answer discards the dataset changes. Then the detail type for the node is
        /// looked up. A different type replaces the subform, while the same type only reloads data
        /// for the node code. A null node counts as type EMPTY.
        /// </summary>
        public void UpdateOneSubForm(int i_subformindex, cNodeType updnode) {
            cForm       subform     = (cForm)a_subforms[i_subformindex];
            if (subform != null && JTLib.cStartData.JTReadOnly == false) {
                string sRet = subform.SaveChanges(true, false);
                if (sRet == "Save") {
                    subform.Save();
                } else {
                    if (sRet == "Reset") {
                        // Gjør ingenting, valgt av bruker
                    } else if (sRet == "Cancel") {
                        // Gjør ingenting, valgt av bruker
                    } else {
                        // Ikke mulig å lagre, sletter endringer
                        subform.ClearDataSet();
                    }
                }
            }

            string          s_detailtype        = null;
            if (updnode == null) {
                s_detailtype    = "EMPTY";
            }
            else {
                s_detailtype        = cDetails.GetDetailFormType(activeconn, updnode.ObjectCategory, updnode, "Get");

            }
            // The parent's Controls collection is cleared completely, so anything else hosted in
            // that parent is removed as well. The new form takes over the old form's text and name
            // and is docked to fill. It is stored back into a_subforms at the same index before
            // the old form is disposed, so later lookups by index find the new form.
            if (s_detailtype != subform.DetailType) {
                Control             parent              = subform.Parent;
                string              tmp_name            = subform.SubFormName;
                string              tmp_text            = subform.Text;

                parent.Controls.Clear();
                cForm           subFormType         = null;
                if (s_detailtype == "EMPTY") {
                    subFormType             = new cEmptyForm(activeconn);

                }
                else {
                    subFormType             = cDetails.DetailType(activeconn, updnode, "Get", true);
                }

                subFormType.SubForm     = true;
                subFormType.Text        = tmp_text;
                subFormType.Name        = tmp_name;
                subFormType.SubFormName = tmp_name;
                subFormType.Dock        = DockStyle.Fill;
                parent.Controls.Add(subFormType);
                a_subforms[i_subformindex]  = subFormType;
                subform.Dispose();
                subform = subFormType;
            }
            else {
                // An EMPTY form has nothing to load. With a null node both types are EMPTY, so
                // this branch is skipped and updnode is never read.
                if (subform.DetailType != "EMPTY") {

                    subform.GetData(updnode.NodeCode);
                }
            }
            if (subform != null) {
                // ValidateForm runs in Get mode on whichever form is current after the swap or
                // reload.
                subform.ValidateForm("Get");
            }
        }

        /// <summary>
        /// Detaches and disposes every subform, nulls each slot, then empties the list. Each
        /// subform must still have a Parent when this runs, because it is removed through
        /// Parent.Controls.
        /// </summary>
        public void ReleaseSubForms() {
            if(a_subforms.Count > 0) {
                for (int i = 0; i < a_subforms.Count; i++) {
                    ((cForm)a_subforms[i]).Parent.Controls.Remove((cForm)a_subforms[i]);
                    ((cForm)a_subforms[i]).Dispose();
                    a_subforms[i]   = null;
                }
                a_subforms.Clear();
            }
        }

        /// <summary>
        /// Returns the fixed column list read from objektledetekster. GetWhereSQL supplies the
        /// matching filter text, which does not include the where keyword.
        /// </summary>
        private string GetSelectSQL() {
            string    ret    = "select kategori, nivaa, variant, skjermopplosning, brukerid, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, feltnavn, tabellnavn, felttype, listtype, lovtype, lovsql, validatetype, validatesql, xpos, ypos, bredde, hoyde, xpos_l, ypos_l, bredde_l, hoyde_l, webcol, webrow, vis, obligatorisk, font, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, feltlengde, oppdaterbart, defaultverdi, modul, sortering from objektledetekster";

            return ret;
        }

        /// <summary>
        /// Doubles single quotes so the value can be placed inside a quoted SQL literal; for
        /// example, it's becomes it''s. Null stays null, and string concatenation then turns it
        /// into an empty string.
        /// </summary>
        private static string SqlText(string value) {
            if (value == null) {
                return null;
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Builds the filter for one tab page (sfelttype is compared with tabpage, not felttype),
        /// plus user, category, variant and the panel's screen resolution. It keeps only rows whose
        /// vis is not N and whose visformreport is B, F or S, and it excludes field type
        /// FORMSPECIFIC. With b_extratabs the filter also requires metadata J, and the variant is
        /// stored in s_dettype as a side effect.
        /// </summary>
        private string GetWhereSQL(string sfelttype,  string s_userid, string scategory, string svariant) {
            string  where_sql       = "";
            if (b_extratabs) {
                where_sql           = " brukerid = '" + SqlText(s_userid) + "'" +
                                        " and felttype <> 'FORMSPECIFIC'" +
                                        " and (visformreport = 'B' or visformreport = 'F' or visformreport = 'S') and vis <> 'N' and tabpage = '" + SqlText(sfelttype) + "' and kategori = '" + SqlText(scategory) + "' and variant = '" + SqlText(svariant) + "' and skjermopplosning = '" + SqlText(s_screenresolution) + "' and metadata = 'J'";
                s_dettype           = svariant;
            }
            else {
                where_sql           = " brukerid = '" + SqlText(s_userid) + "'" +
                                        " and felttype <> 'FORMSPECIFIC'" +
                                        " and (visformreport = 'B' or visformreport = 'F' or visformreport = 'S') and vis <> 'N' and tabpage = '" + SqlText(sfelttype) + "' and kategori = '" + SqlText(scategory) + "' and variant = '" + SqlText(svariant) + "' and skjermopplosning = '" + SqlText(s_screenresolution) + "'";
            }
            return where_sql;
        }

        /// <summary>
        /// Rebinds every editor list, including time edits and image controls, to the grid's
        /// BindingSource. Each control's Name is used as the bound member. Controls not marked
        /// DataBinded keep their existing bindings.
        /// </summary>
        public void UpdatePanelBindingFromGrid(BindingSource grid_binding) {
            for (int ind = 0; ind < a_txb_tags.Count; ind++) {
                Control txb     = (Control)a_txb_tags[ind];
                UpdateOneGridBinding(grid_binding, txb);
            }

            for (int ind = 0; ind < a_lookupedits.Count; ind++) {
                Control txb     = (Control)a_lookupedits[ind];
                UpdateOneGridBinding(grid_binding, txb);
            }

            for (int ind = 0; ind < a_checkedcomboboxes.Count; ind++) {
                Control txb     = (Control)a_checkedcomboboxes[ind];
                UpdateOneGridBinding(grid_binding, txb);
            }

            for (int ind = 0; ind < a_mruedits.Count; ind++) {
                Control txb     = (Control)a_mruedits[ind];
                UpdateOneGridBinding(grid_binding, txb);
            }

            for (int ind = 0; ind < a_buttonedits.Count; ind++) {
                Control txb     = (Control)a_buttonedits[ind];
                UpdateOneGridBinding(grid_binding, txb);
            }

            for (int ind = 0; ind < a_checkedits.Count; ind++) {
                Control txb     = (Control)a_checkedits[ind];
                UpdateOneGridBinding(grid_binding, txb);
            }

            for (int ind = 0; ind < a_dateedits.Count; ind++) {
                Control txb     = (Control)a_dateedits[ind];
                UpdateOneGridBinding(grid_binding, txb);
            }

            for (int ind = 0; ind < a_specialcomboboxes.Count; ind++) {
                Control txb     = (Control)a_specialcomboboxes[ind];
                UpdateOneGridBinding(grid_binding, txb);
            }

            for (int ind = 0; ind < a_memoedits.Count; ind++) {
                Control txb     = (Control)a_memoedits[ind];
                UpdateOneGridBinding(grid_binding, txb);
            }

            for (int ind = 0; ind < a_timeedits.Count; ind++) {
                Control txb     = (Control)a_timeedits[ind];
                UpdateOneGridBinding(grid_binding, txb);
            }

            for (int ind = 0; ind < a_imagecontrols.Count; ind++) {
                Control i_image     = (Control)a_imagecontrols[ind];
                UpdateOneGridBinding(grid_binding, i_image);
            }

        }
        

        /// <summary>
        /// Chooses the bound property from the FieldType prefix: LISTBOX binds SelectedValue, IMAGE
        /// binds Image, and anything else binds EditValue. For example, a FieldType of IMAGEBLOB
        /// gives Image. Errors, including a control whose Tag is null or is not a cControl, are
        /// shown as a message and do not stop the caller's loop.
        /// </summary>
        private static void UpdateOneGridBinding(BindingSource grid_binding, Control obj_field) {
            try {
                cControl    jtControl	= (cControl)obj_field.Tag;
                if (jtControl.DataBinded == true) {
                    
                    string          property_field      = "EditValue";
                    // The length checks protect Substring: a FieldType shorter than 7 or 5
                    // characters skips the comparison instead of throwing.
                    if (jtControl.FieldType.Length > 6 && jtControl.FieldType.Substring(0,7) == "LISTBOX") {
                        property_field                  = "SelectedValue";
                    }
                    else if (jtControl.FieldType.Length > 4 && jtControl.FieldType.Substring(0,5) == "IMAGE") {
                        property_field                  = "Image";
                    }

                    // Old bindings are removed first, because Windows Forms throws when a second
                    // binding is added for the same property.
                    obj_field.DataBindings.Clear();

                    // The data member is the control's Name, so each bound control's Name has to
                    // equal a column of the grid's data source.
                    obj_field.DataBindings.Add(property_field, grid_binding, obj_field.Name);
                }
            }
            catch (Exception e) {
                cUserMessage.ShowMessage(e.Message);
            }
        }


        /// <summary>
        /// Removes the bindings from every editor list and skips lists that are null. Unlike the
        /// rebinding methods, it ignores DataBinded and clears every control.
        /// </summary>
        public void ClearDataBinding() {
            // Clear all data bindings
            if (a_txb_tags != null) {
                for (int ind = 0; ind < a_txb_tags.Count; ind++) {
                    Control txb = (Control)a_txb_tags[ind];
                    txb.DataBindings.Clear();
                }
            }

            if (a_lookupedits != null) {
                for (int ind = 0; ind < a_lookupedits.Count; ind++) {
                    Control txb = (Control)a_lookupedits[ind];
                    txb.DataBindings.Clear();
                }
            }

            if (a_checkedcomboboxes != null) {
                for (int ind = 0; ind < a_checkedcomboboxes.Count; ind++) {
                    Control txb = (Control)a_checkedcomboboxes[ind];
                    txb.DataBindings.Clear();
                }
            }

            if (a_specialcomboboxes != null) {
                for (int ind = 0; ind < a_specialcomboboxes.Count; ind++) {
                    Control txb = (Control)a_specialcomboboxes[ind];
                    txb.DataBindings.Clear();
                }
            }

            if (a_mruedits != null) {
                for (int ind = 0; ind < a_mruedits.Count; ind++) {
                    Control txb = (Control)a_mruedits[ind];
                    txb.DataBindings.Clear();
                }
            }

            if (a_buttonedits != null) {
                for (int ind = 0; ind < a_buttonedits.Count; ind++) {
                    Control txb = (Control)a_buttonedits[ind];
                    txb.DataBindings.Clear();
                }
            }

            if (a_checkedits != null) {
                for (int ind = 0; ind < a_checkedits.Count; ind++) {
                    Control txb = (Control)a_checkedits[ind];
                    txb.DataBindings.Clear();
                }
            }

            if (a_dateedits != null) {
                for (int ind = 0; ind < a_dateedits.Count; ind++) {
                    Control txb = (Control)a_dateedits[ind];
                    txb.DataBindings.Clear();
                }
            }

            if (a_memoedits != null) {
                for (int ind = 0; ind < a_memoedits.Count; ind++) {
                    Control txb = (Control)a_memoedits[ind];
                    txb.DataBindings.Clear();
                }
            }

            if (a_timeedits != null) {
                for (int ind = 0; ind < a_timeedits.Count; ind++) {
                    Control txb = (Control)a_timeedits[ind];
                    txb.DataBindings.Clear();
                }
            }

            if (a_imagecontrols != null) {
                for (int ind = 0; ind < a_imagecontrols.Count; ind++) {
                    Control i_image = (Control)a_imagecontrols[ind];
                    i_image.DataBindings.Clear();
                }
            }
        }
        /// <summary>
        /// Chooses the bound property the same way as UpdateOneGridBinding, but binds to the
        /// DataSet through the path FieldTable.FieldName, for example utstyr.nivaa. The table named
        /// in FieldTable must therefore exist in FormDataSet, or the error is shown as a message.
        /// </summary>
        public void UpdateOneBinding(DataSet FormDataSet, Control obj_field) {
            try {
                cControl    jtControl	= (cControl)obj_field.Tag;
                if (jtControl.DataBinded == true) {
                    
                    string          property_field      = "EditValue";
                    if (jtControl.FieldType.Length > 6 && jtControl.FieldType.Substring(0,7) == "LISTBOX") {
                        property_field                  = "SelectedValue";
                    }
                    else if (jtControl.FieldType.Length > 4 && jtControl.FieldType.Substring(0,5) == "IMAGE") {
                        property_field                  = "Image";
                    }

                    obj_field.DataBindings.Clear();

                    obj_field.DataBindings.Add(property_field, FormDataSet, jtControl.FieldTable + "." + jtControl.FieldName);
                }
            }
            catch (Exception e) {
                cUserMessage.ShowMessage(e.Message);
            }
        }
        /// <summary>
        /// In Search mode nothing is rebound, and existing bindings stay as they are. Otherwise
        /// each list that is not null is bound to FormDataSet.
        /// </summary>
        public void UpdatePanelBinding(DataSet FormDataSet) {
            if (s_formmode != "Search") {
                if (a_txb_tags != null) {
                    for (int ind = 0; ind < a_txb_tags.Count; ind++) {
                        Control txb = (Control)a_txb_tags[ind];
                        UpdateOneBinding(FormDataSet, txb);
                    }
                }

                if (a_lookupedits != null) {
                    for (int ind = 0; ind < a_lookupedits.Count; ind++) {
                        Control txb = (Control)a_lookupedits[ind];
                        UpdateOneBinding(FormDataSet, txb);
                    }
                }

                if (a_checkedcomboboxes != null) {
                    for (int ind = 0; ind < a_checkedcomboboxes.Count; ind++) {
                        Control txb = (Control)a_checkedcomboboxes[ind];
                        UpdateOneBinding(FormDataSet, txb);
                    }
                }

                if (a_specialcomboboxes != null) {
                    for (int ind = 0; ind < a_specialcomboboxes.Count; ind++) {
                        Control txb = (Control)a_specialcomboboxes[ind];
                        UpdateOneBinding(FormDataSet, txb);
                    }
                }

                if (a_mruedits != null) {
                    for (int ind = 0; ind < a_mruedits.Count; ind++) {
                        Control txb = (Control)a_mruedits[ind];
                        UpdateOneBinding(FormDataSet, txb);
                    }
                }

                if (a_buttonedits != null) {
                    for (int ind = 0; ind < a_buttonedits.Count; ind++) {
                        Control txb = (Control)a_buttonedits[ind];
                        UpdateOneBinding(FormDataSet, txb);
                    }
                }

                if (a_checkedits != null) {
                    for (int ind = 0; ind < a_checkedits.Count; ind++) {
                        Control txb = (Control)a_checkedits[ind];
                        UpdateOneBinding(FormDataSet, txb);
                    }
                }

                if (a_dateedits != null) {
                    for (int ind = 0; ind < a_dateedits.Count; ind++) {
                        Control txb = (Control)a_dateedits[ind];
                        UpdateOneBinding(FormDataSet, txb);
                    }
                }

                if (a_memoedits != null) {
                    for (int ind = 0; ind < a_memoedits.Count; ind++) {
                        Control txb = (Control)a_memoedits[ind];
                        UpdateOneBinding(FormDataSet, txb);
                    }
                }

                if (a_timeedits != null) {
                    for (int ind = 0; ind < a_timeedits.Count; ind++) {
                        Control txb = (Control)a_timeedits[ind];
                        UpdateOneBinding(FormDataSet, txb);
                    }
                }

                if (a_imagecontrols != null) {
                    for (int ind = 0; ind < a_imagecontrols.Count; ind++) {
                        Control i_image = (Control)a_imagecontrols[ind];
                        UpdateOneBinding(FormDataSet, i_image);
                    }
                }

            }
        }

    }
}
