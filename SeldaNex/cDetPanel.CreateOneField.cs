/*
 * Turns one layout entry into the matching WinForms and DevExpress controls inside a detail or
 * search panel, choosing the kind of control from the entry's FieldType through one long chain of
 * tests. Container types such as groups, panels, property sections, grids and sub-forms create a
 * frame and hand its filling to CreateDetailFields, CreateObjectProperties or CreateStdProperties.
 * Field types create an optional caption label plus one editor placed at the entry's label and
 * data positions. Most editors carry a cControl in their Tag with the table, field, lookup,
 * validation and mandatory settings, and are recorded in a per-kind list of the panel, such as
 * a_dateedits or a_lookupedits, so other methods can reach them. Binding to ds_object is added
 * only when b_databind and b_binddataonbuild are both set. Read-only is decided per editor from
 * the type suffix, the inherited flag, b_panelreadonly and the global cStartData.JTReadOnly.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using JTLib;
using WELDEBEX;
using System.Data;
using System.ComponentModel;
using JTDBConn;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using JTUserMessage;
using System.Collections.Generic;
using QuadaNix;

namespace SeldaNex
{
    public partial class cDetPanel : cJTPanelControl
    {

        /// <summary>
        /// Builds one control (or one container of controls) from a single layout entry and adds it
        /// to det_contr. Every branch reads fieldpos.FieldType, so the order of the else-if tests
        /// matters: a type matched by an earlier prefix test never reaches a later one. i_heighttab
        /// and i_widthtab are running maxima of the data extents seen so far, and this method only
        /// ever raises them, except on failure, when both are reset to 0.
        /// </summary>
        private void CreateOneField(cJTFormObjectProperties fieldpos, Control det_contr, ref int i_heighttab, ref int i_widthtab, bool b_readonly, string s_specificVar)
        {
            // create field for cDetailSearch or cDetail
            i_tabindex = i_tabindex + 1;

            // Starts false for every entry and is set to true only by branches that bind, or mark
            // as bound, their editor. Each cControl records the value this flag has at the moment
            // it is constructed, so where the cControl is built before the binding step, the
            // marking must come first or the tag would report the field as unbound.
            bool b_fieldbound = false;
            // Holds the table every binding path and cControl in this call refers to. It is fixed
            // once below and never changes afterwards, so all controls built from one entry agree
            // on the table.
            string s_tabname = "";
            // Stays false unless the entry names a non-empty font. Every branch checks this flag
            // before assigning p_fieldfont, so a null font object is never assigned to a control.
            bool b_localfont = false;
            // Remains null unless GetFieldFont is called below. It is only read when b_localfont
            // is true, which keeps the two values in step.
            Font p_fieldfont = null;
            // Read once per call from the shared layout settings, so every mandatory editor built
            // from this entry gets the same colour. Some branches apply it to the control's
            // BackColor and others to Properties.Appearance.BackColor.
            Color BackColor_Mandatory = cJTWinLayout.Mandatory_BackColor;

            // Any exception below clears every control in det_contr, including those added by
            // earlier calls for the same container. It also zeroes the running extents, so a
            // single bad entry empties the whole container.
            try
            {
                // START Specific placement for FM short read
                if (det_contr.Name == "GRP_MAINEQISY")
                {
                    // Inside the GRP_MAINEQISY group, the suffix is removed so these entries
                    // resolve to the same field and control names as the plain group. Replace
                    // removes every occurrence of "_ISY", not only the trailing one.
                    if (fieldpos.FieldName.EndsWith("_ISY"))
                    {
                        // For example, a field named "LOC_ISY" becomes "LOC", which is the name
                        // the data table and the bindings built below then use.
                        fieldpos.FieldName = fieldpos.FieldName.Replace("_ISY", "");
                    }
                    if (fieldpos.ControlName.EndsWith("_ISY"))
                    {
                        // The control name feeds the "LABEL_" names of caption labels and the
                        // ControlName stored in each cControl, so stripping it here keeps those
                        // names equal to the plain group's names.
                        fieldpos.ControlName = fieldpos.ControlName.Replace("_ISY", "");
                    }
                }
                // END Specific placement

                if (fieldpos.TableName.Length > 0)
                {
                    // A per-field table name overrides the panel's default table. All bindings and
                    // cControl tags below use s_tabname, so the two must name the same table in
                    // ds_object.
                    s_tabname = fieldpos.TableName;
                }
                else
                {
                    // Without a per-field table the panel's own table name is used, so most
                    // entries in a panel bind to the same table.
                    s_tabname = s_tablename;
                }

                // When FieldFont is null or empty, b_localfont stays false and every control keeps
                // the font inherited from its container.
                if (fieldpos.FieldFont != null)
                {
                    // A null FieldFont skips this block entirely and b_localfont keeps its initial
                    // false.
                    if (fieldpos.FieldFont.Length > 0)
                    {
                        b_localfont = true;
                        // GetFieldFont turns the text description into a Font object, which is
                        // then shared by the label and the editor of this entry.
                        p_fieldfont = GetFieldFont(fieldpos.FieldFont);
                    }
                    else
                    {
                        // An empty font name is treated the same as a missing one.
                        b_localfont = false;
                    }
                }



                // This flag is only ever set here, never cleared, so it stays on for later fields
                // once an IMG_VAR field has been seen.
                if (fieldpos.FieldName == "IMG_VAR")
                {
                    // This is a field of the panel, not a local value, so the setting outlives
                    // this call and is visible to other methods of the panel.
                    b_doc_var = true;
                }


                // Existerende indhold i detailpanel (f.eks. checkbox IMG_VAR)

                if (i_heighttab < (fieldpos.YPosData + fieldpos.CellHeight))
                {
                    // For example, with i_heighttab at 50, an entry at YPosData 40 with CellHeight
                    // 20 raises it to 60, while one at YPosData 10 with CellHeight 20 leaves it at
                    // 50. The data position is combined with the cell size for every type,
                    // including groups and labels, whose data position may not be where they are
                    // drawn.
                    i_heighttab = fieldpos.YPosData + fieldpos.CellHeight;
                }
                if (i_widthtab < (fieldpos.XPosData + fieldpos.CellWidth))
                {
                    // Same rule for width. XPosData 300 plus CellWidth 150 gives 450, which
                    // replaces any smaller running value.
                    i_widthtab = fieldpos.XPosData + fieldpos.CellWidth;
                }


                // Search forms drop every "_RO" part of the type, so fields that are read-only in
                // the detail view stay editable as search criteria. This changes fieldpos itself,
                // so the entry keeps the shortened type afterwards.
                if (b_searchform)
                {
                    // For example, "CHECKBOX_RO" becomes "CHECKBOX" and "DETAIL_RO" becomes
                    // "DETAIL". Every later test then sees the shortened type, so in search forms
                    // no branch finds the "_RO" suffix.
                    fieldpos.FieldType = fieldpos.FieldType.Replace("_RO", "");
                }


                // A GROUP does not force read-only from the STDGROUP_RO type or from
                // b_panelreadonly; it passes b_readonly to its children unchanged.
                if (fieldpos.FieldType == "GROUP")
                {
                    // START Specific placement for FM short read
                    if (fieldpos.FieldName == "GRP_MAINEQ")
                    {
                        // Renaming to GRP_MAINEQISY makes the recursive build load the child
                        // layout of that name. It also means the GRP_MAINEQ test below no longer
                        // matches, so AdjustEquipmentGroup is skipped in that case.
                        if (cStartData.testcode)
                        {
                            // cStartData.testcode is a global switch. When it is off, the name
                            // stays GRP_MAINEQ and the equipment adjustment below runs.
                            fieldpos.FieldName = "GRP_MAINEQISY";
                        }
                    }
                    // END Specific placement

                    cJTGroupControl group = null;

                    // All container kinds use cJTGroupControl as their frame. Only the name,
                    // caption and the list they are stored in tell them apart.
                    group = new cJTGroupControl();

                    // The group font is set before the children are built, so children that do not
                    // get a font of their own can take it from the group.
                    if (b_localfont)
                    {
                        group.Font = p_fieldfont;
                    }
                    // The caption shown on the group frame is the entry's FieldText.
                    group.Text = fieldpos.FieldText;
                    // The group name is also passed below as the layout name of the child entries,
                    // so a renamed group loads a different child layout.
                    group.Name = fieldpos.FieldName;
                    // Containers are placed by the cell coordinates, not by the data coordinates
                    // used for the extents above.
                    group.Left = fieldpos.CellX;
                    group.Top = fieldpos.CellY;
                    group.Width = fieldpos.CellWidth;
                    group.Height = fieldpos.CellHeight;



                    // fill sub-panels with controls (using recursive call)
                    int lastTabIdx = CreateDetailFields(group, true, fieldpos.FieldName, fieldpos.PanelUser, fieldpos.PanelCategory, fieldpos.PanelVariant, b_readonly);

                    // The group's TabIndex is read after the recursion, so it receives the value
                    // the counter reached after the last child, not the value taken on entry.
                    group.TabIndex = i_tabindex;

                    // a_groups records the group after its children exist, so code walking this
                    // list always finds filled groups.
                    a_groups.Add(group);
                    if (fieldpos.FieldName == "GRP_MAINEQ")
                    {
                        // This runs after the children exist because the adjustment works on the
                        // filled group. It may change the running height passed by reference.
                        AdjustEquipmentGroup(group, ref i_heighttab);         // Specific placement of Main EQ section
                    }

                    // The group is added to its container last, after its children and its tab
                    // index are in place.
                    det_contr.Controls.Add(group);
                }
                else if (fieldpos.FieldType == "STDGROUP" || fieldpos.FieldType == "STDGROUP_RO")
                {
                    // START Specific placement for FM short read
                    if (fieldpos.FieldName == "GRP_MAINEQ")
                    {
                        if (cStartData.testcode)
                        {
                            // Same switch as in the GROUP branch. Once renamed, the name test
                            // below fails and AdjustEquipmentGroup does not run for this section.
                            fieldpos.FieldName = "GRP_MAINEQISY";
                        }
                    }
                    // END Specific placement

                    cJTGroupControl group = null;

                    // Standard groups use the same frame class as plain groups. They differ in the
                    // read-only rule and in how the child category and list type are chosen.
                    group = new cJTGroupControl();

                    if (b_localfont)
                    {
                        group.Font = p_fieldfont;
                    }
                    // FieldText becomes the frame caption. The name below also selects the child
                    // layout.
                    group.Text = fieldpos.FieldText;
                    group.Name = fieldpos.FieldName;
                    group.Left = fieldpos.CellX;
                    group.Top = fieldpos.CellY;
                    group.Width = fieldpos.CellWidth;
                    // The height comes straight from the layout. AdjustEquipmentGroup below may
                    // change the running extent, but not these lines.
                    group.Height = fieldpos.CellHeight;



                    // if readonly for whole panel -> force readonly for sections

                    bool fieldReadOnly;
                    // Read-only only ever widens toward children: the inherited flag, the
                    // STDGROUP_RO type or a read-only panel each make the whole section read-only.
                    fieldReadOnly = b_readonly;
                    // STDGROUP_RO or b_panelreadonly forces the section read-only whatever the
                    // caller passed in.
                    if (fieldpos.FieldType == "STDGROUP_RO" || b_panelreadonly)
                    {
                        fieldReadOnly = true;
                    }


                    // Search, Search load
                    string categ = fieldpos.PanelCategory;
                    // Both values default to the entry's own settings and are replaced only for
                    // search-main list types.
                    string listtype = fieldpos.ListType;
                    // A list type such as "ABC_SEARCHMAIN" is split at its first underscore. The
                    // category becomes "ABC" and the list type becomes "SEARCHMAIN". Any other
                    // list type passes through with the entry's own category.
                    if (fieldpos.ListType.IndexOf("_SEARCHMAIN") > -1)
                    {
                        // With "AB_CD_SEARCHMAIN" the first underscore is at index 2, so the
                        // category is "AB" and the list type is "CD_SEARCHMAIN". Only the first
                        // underscore splits the text.
                        categ = fieldpos.ListType.Substring(0, fieldpos.ListType.IndexOf("_"));
                        // This is the part after that first underscore, so "ABC_SEARCHMAIN" gives
                        // exactly "SEARCHMAIN".
                        listtype = fieldpos.ListType.Substring(fieldpos.ListType.IndexOf("_") + 1);
                    }

                    // fill sub-panels with controls (using recursive call)
                    int lastTabIdx = CreateDetailFields(group, true, fieldpos.FieldName, fieldpos.PanelUser, categ, listtype, fieldReadOnly);

                    // The tab index is taken after the recursion, so the frame gets the counter's
                    // value after its last child.
                    group.TabIndex = i_tabindex;

                    // Unlike the GROUP branch, the adjustment here runs before the group is
                    // recorded in a_groups.
                    if (fieldpos.FieldName == "GRP_MAINEQ")
                    {
                        // i_heighttab is passed by reference, so a change made here is seen by the
                        // caller and by later entries of the same container.
                        AdjustEquipmentGroup(group, ref i_heighttab);         // Specific placement of Main EQ section
                    }

                    // Registration follows the adjustment, so the list never holds this group in
                    // its unadjusted state.
                    a_groups.Add(group);

                    // Only now does the section become part of det_contr's control tree.
                    det_contr.Controls.Add(group);
                }
                else if (fieldpos.FieldType == "VARGROUP")
                {
                    // Variant groups build a frame like the other groups but take their child
                    // layout from the variant passed into this method.
                    cJTGroupControl group = null;

                    // A new frame is created for each VARGROUP entry. Nothing here reuses an
                    // existing frame of the same name.
                    group = new cJTGroupControl();
                    if (b_localfont)
                    {
                        group.Font = p_fieldfont;
                    }
                    // The caption is the entry's text, while the children come from the
                    // s_specificVar variant.
                    group.Text = fieldpos.FieldText;
                    group.Name = fieldpos.FieldName;
                    group.Left = fieldpos.CellX;
                    group.Top = fieldpos.CellY;
                    group.Width = fieldpos.CellWidth;
                    group.Height = fieldpos.CellHeight;
                    // The variant passed in is stored on the group and also used as the child
                    // layout variant, so the children are loaded for s_specificVar rather than for
                    // the entry's own variant.
                    group.Tag = s_specificVar;

                    // if readonly for whole panel -> force readonly for sections
                    bool fieldReadOnly;
                    // Unlike STDGROUP, a VARGROUP has no "_RO" form of its own. Only the inherited
                    // flag or a read-only panel make it read-only.
                    fieldReadOnly = b_readonly;
                    // A read-only panel overrides a false inherited flag, so every section of such
                    // a panel is read-only.
                    if (b_panelreadonly)
                    {
                        fieldReadOnly = true;
                    }

                    // fill sub-panels with controls (using recursive call)
                    int lastTabIdx = CreateDetailFields(group, true, fieldpos.FieldName, fieldpos.PanelUser, fieldpos.PanelCategory, s_specificVar, fieldReadOnly);

                    // As with the other groups, the frame takes the counter's value after its
                    // children have advanced it.
                    group.TabIndex = i_tabindex;

                    // Variant groups share a_groups with the plain and standard groups, so code
                    // walking that list sees all three kinds.
                    a_groups.Add(group);

                    // Added to det_contr after its children and tab index are set.
                    det_contr.Controls.Add(group);
                }
                else if (fieldpos.FieldType == "SUBFORM")
                {
                    // Only load subforms when get data
                    if (s_formmode != "Search")
                    {
                        // Holds either a real detail form or an empty placeholder. Both are
                        // configured the same way below.
                        cForm f_userform = null;

                        // The node type decides the content. Only a node of category SUBFORM loads
                        // a real detail form in "Get" mode; any other node gets an empty
                        // placeholder form.
                        cNodeType p_sub_node = GetSubFormNode(fieldpos.FieldName, s_panobjid);

                        // The check is on the node's category. A sub-form entry whose node has
                        // another category still gets a form, but an empty one.
                        if (p_sub_node.ObjectCatType == "SUBFORM")
                        {
                            // The form is built in "Get" mode with the current connection. The
                            // trailing true is passed to cDetails.DetailType as given.
                            f_userform = cDetails.DetailType(activeconn, GetSubFormNode(fieldpos.FieldName, s_panobjid), "Get", true);
                        }
                        else
                        {
                            // just show empty form
                            f_userform = new cEmptyForm(activeconn);
                        }



                        // Marks the form as embedded. Then its caption, name and sub-form name all
                        // take the entry's field name or text.
                        f_userform.SubForm = true;
                        f_userform.Text = fieldpos.FieldText;
                        f_userform.Name = fieldpos.FieldName;
                        // SubFormName repeats the field name so the form can be told apart from
                        // the others in a_subforms.
                        f_userform.SubFormName = fieldpos.FieldName;
                        // The sub-form fills its container, so the layout's cell position and size
                        // are not applied to it.
                        f_userform.Dock = DockStyle.Fill;

                        // a_subforms collects every embedded form of the panel, including empty
                        // placeholders.
                        a_subforms.Add(f_userform);

                        // The form consumes the current tab index like any field. In Search mode
                        // no form is made, but the index counter has still advanced.
                        f_userform.TabIndex = i_tabindex;
                        // Because the form is docked to fill, it takes over the whole container it
                        // is added to.
                        det_contr.Controls.Add(f_userform);
                    }
                }
                else if (fieldpos.FieldType == "PANEL")
                {
                    // A PANEL is a framed container like a group, but its children come from a
                    // fixed category and are recorded in a separate list.
                    cJTGroupControl panel = null;

                    // Same frame class as the groups. Only the list below marks it as an object
                    // panel.
                    panel = new cJTGroupControl();

                    if (b_localfont)
                    {
                        panel.Font = p_fieldfont;
                    }
                    // The caption shown on the frame is FieldText.
                    panel.Text = fieldpos.FieldText;
                    panel.Name = fieldpos.FieldName;
                    panel.Left = fieldpos.CellX;
                    panel.Top = fieldpos.CellY;
                    panel.Width = fieldpos.CellWidth;
                    // The frame takes its full size from the cell. Its children are laid out
                    // inside it by the recursive build.
                    panel.Height = fieldpos.CellHeight;

                    // fill sub-panels with controls (using recursive call)
                    int lastTabIdx = CreateDetailFields(panel, true, fieldpos.FieldName, fieldpos.PanelUser, "X", fieldpos.FieldName, b_readonly);

                    // a_objpanels keeps panels apart from a_groups, so code looking for groups
                    // does not see them.
                    a_objpanels.Add(panel);
                    // The index is set after the children are built, so the panel gets the
                    // counter's value after its last child.
                    panel.TabIndex = i_tabindex;

                    // The panel is attached to its container only once it is complete.
                    det_contr.Controls.Add(panel);
                }

                    // Define Panel objektegenskabssider
                else if (fieldpos.FieldType == "OBJECTPROPERTIES")
                {
                    // Only one properties section is kept. grp_properties and pan_properties are
                    // overwritten, so with several OBJECTPROPERTIES or STDPROPERTIES entries the
                    // fields hold only the last one.
                    b_properties = true;
                    // Placing panel with scrolbars
                    grp_properties = new cJTGroupControl();
                    // The properties frame takes the entry font like any other container.
                    if (b_localfont)
                    {
                        grp_properties.Font = p_fieldfont;
                    }
                    // The frame shows FieldText and is sized from the cell. The inner scrolling
                    // panel fills it.
                    grp_properties.Text = fieldpos.FieldText;
                    grp_properties.Name = fieldpos.FieldName;
                    grp_properties.Left = fieldpos.CellX;
                    grp_properties.Top = fieldpos.CellY;
                    grp_properties.Width = fieldpos.CellWidth;
                    grp_properties.Height = fieldpos.CellHeight;

                    // The inner panel is the surface on which CreateObjectProperties places the
                    // property fields. It must exist before that call.
                    pan_properties = new cJTPanelControl();
                    if (b_localfont)
                    {
                        pan_properties.Font = p_fieldfont;
                    }
                    // Top and Left are set to 0 before docking. Dock.Fill then positions the panel
                    // inside the frame.
                    pan_properties.Top = 0;
                    pan_properties.Left = 0;
                    // Height 500 is only a starting value; with Dock.Fill and AutoSize the panel
                    // is sized by its container, and AutoScroll provides scrolling when the
                    // properties overflow.
                    pan_properties.Height = 500;
                    // Fill docking makes the scrolling area follow the frame when the frame is
                    // resized.
                    pan_properties.Dock = DockStyle.Fill;
                    pan_properties.AutoScroll = true;
                    pan_properties.AutoSize = true;

                    // The inner panel is placed in the frame before the property fields are
                    // created, so the fields land inside the frame.
                    grp_properties.Controls.Add(pan_properties);

                    // List associated with properties held in field TableName
                    string proptype = GetPropertyType(fieldpos.TableName);

                    // if readonly for whole panel -> force readonly for sections
                    bool fieldReadOnly;
                    // The property section follows the same inherited and panel read-only rule as
                    // the variant groups.
                    fieldReadOnly = b_readonly;
                    // Only b_panelreadonly can widen it. There is no OBJECTPROPERTIES_RO type.
                    if (b_panelreadonly)
                    {
                        fieldReadOnly = true;
                    }

                    // For this type, TableName does not hold a data table but the key of the
                    // property set, from which the property type is also derived.
                    CreateObjectProperties(fieldpos.TableName, proptype, fieldReadOnly);            // columnname contains table info

                    // The frame gets the tab index after the property fields exist.
                    grp_properties.TabIndex = i_tabindex;
                    // The finished frame is then added to the container.
                    det_contr.Controls.Add(grp_properties);
                }

                // Standard properties (FS, MAINEQ, ATX, FUNC, USER, COMP)
                else if (fieldpos.FieldType == "STDPROPERTIES")
                {
                    // Sets the same b_properties flag and overwrites the same two fields as
                    // OBJECTPROPERTIES, so only the last properties section is held.
                    b_properties = true;
                    // Placing panel with scrolbars
                    grp_properties = new cJTGroupControl();
                    if (b_localfont)
                    {
                        grp_properties.Font = p_fieldfont;
                    }
                    // Caption and geometry come from the entry, as in the other containers.
                    grp_properties.Text = fieldpos.FieldText;
                    grp_properties.Name = fieldpos.FieldName;
                    grp_properties.Left = fieldpos.CellX;
                    grp_properties.Top = fieldpos.CellY;
                    grp_properties.Width = fieldpos.CellWidth;
                    grp_properties.Height = fieldpos.CellHeight;

                    // A fresh scrolling panel replaces any earlier one held in pan_properties.
                    pan_properties = new cJTPanelControl();
                    if (b_localfont)
                    {
                        pan_properties.Font = p_fieldfont;
                    }
                    pan_properties.Top = 0;
                    pan_properties.Left = 0;
                    // The same 500 starting height as the object-properties panel. Fill docking
                    // replaces it once the panel is placed.
                    pan_properties.Height = 500;
                    pan_properties.Dock = DockStyle.Fill;
                    pan_properties.AutoScroll = true;
                    pan_properties.AutoSize = true;

                    // The inner panel must be in the frame before CreateStdProperties adds fields
                    // to it.
                    grp_properties.Controls.Add(pan_properties);

                    // List associated with properties for standard is objecttype name
                    string proptype = GetPropertyType(fieldpos.TableName);
                    // Only standard properties record the property type on the panel; the
                    // object-properties branch above leaves s_objproptype unchanged.
                    s_objproptype = proptype;

                    // if readonly for whole panel -> force readonly for sections
                    bool fieldReadOnly;
                    // Same read-only rule as the object-properties section: the inherited flag,
                    // widened by a read-only panel.
                    fieldReadOnly = b_readonly;
                    if (b_panelreadonly)
                    {
                        fieldReadOnly = true;
                    }


                    // TableName is again used as the key of the property set, together with the
                    // derived property type.
                    CreateStdProperties(fieldpos.TableName, proptype, fieldReadOnly);

                    // The tab index is assigned after the property fields are built.
                    grp_properties.TabIndex = i_tabindex;
                    // The standard properties frame is added to the container last.
                    det_contr.Controls.Add(grp_properties);
                }
                else if (fieldpos.FieldType == "THUMBNAIL")
                {
                    // The thumbnail is kept in the panel field pic_thb, so a second THUMBNAIL
                    // entry replaces the reference to the first.
                    pic_thb = new PictureBox();

                    // Only the cell position is used. The size is fixed below.
                    pic_thb.Left = fieldpos.CellX;
                    pic_thb.Top = fieldpos.CellY;
                    pic_thb.Name = fieldpos.FieldName;
                    // The thumbnail always has a fixed size of 100 by 75 and ignores the layout's
                    // cell size.
                    pic_thb.Width = 100;
                    pic_thb.Height = 75;
                    pic_thb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

                    // Double-click and mouse-enter go to the document picture handlers, which work
                    // on pic_thb.
                    pic_thb.DoubleClick += new EventHandler(pic_doc_DoubleClick);
                    pic_thb.MouseEnter += new EventHandler(pic_doc_Enter);
                    // The picture is filled at build time only when an image id is already known;
                    // otherwise it stays empty until another method loads it.
                    if (s_image_id != null)
                    {
                        // UpdatePicture is only called when s_image_id already has a value at
                        // build time.
                        UpdatePicture();
                    }

                    // The thumbnail has no cControl Tag and no binding. It is added to the
                    // container as a plain picture box.
                    det_contr.Controls.Add(pic_thb);
                }
                else if (fieldpos.FieldType == "IMAGE")
                {
                    // Unlike the thumbnail, each IMAGE entry gets its own local picture box, which
                    // is reached later through a_imagecontrols.
                    PictureBox pic = new PictureBox();

                    pic.Left = fieldpos.CellX;
                    pic.Top = fieldpos.CellY;
                    pic.Name = fieldpos.FieldName;
                    // Image controls have the same fixed 100 by 75 size as the thumbnail.
                    pic.Width = 100;
                    pic.Height = 75;
                    // With b_databind off, the picture is never bound and its tag records it as
                    // unbound.
                    if (b_databind)
                    {
                        if (fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                        {
                            if (b_binddataonbuild)
                            {
                                // The binding is added only when b_binddataonbuild is set.
                                // b_fieldbound is still marked true without it, so the cControl
                                // tag reports the field as bound even when binding happens later.
                                pic.DataBindings.Add("Image", ds_object, s_tabname + "." + fieldpos.FieldName);
                            }
                            b_fieldbound = true;
                        }
                    }

                    // The image tag is built after the bound flag is settled and includes
                    // DefaultValue, like the date and checkbox tags.
                    pic.Tag = new cControl(s_tabname, fieldpos.FieldName, b_fieldbound, fieldpos.FieldType, fieldpos.LOVType,
                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField, null, fieldpos.DefaultValue);
                    ((cControl)pic.Tag).FieldCaption = fieldpos.FieldText;
                    ((cControl)pic.Tag).ControlName = fieldpos.ControlName;
                    // Image controls are tracked in a list so other methods of this panel can
                    // reach them by field.
                    a_imagecontrols.Add(pic);

                    // The picture box is added to the container after its Tag is set.
                    det_contr.Controls.Add(pic);
                }
                else if (fieldpos.FieldType == "HYPERLINK")
                {
                    // Hyperlinks are placed by the cell position and width. Their height is left
                    // at the control's default.
                    cJTLinkLabel link = new cJTLinkLabel();

                    link.Left = fieldpos.CellX;
                    link.Top = fieldpos.CellY;
                    link.Name = fieldpos.FieldName;
                    // The visible link text is FieldText.
                    link.Text = fieldpos.FieldText;
                    link.Width = fieldpos.CellWidth;
                    // The link keeps the ValidateSQL text in its Tag, and lnk_Click reads it from
                    // there; the Tag holds no cControl here.
                    link.Tag = fieldpos.ValidateSQL;

                    // Clicking goes to lnk_Click for every hyperlink. The Tag set above is what
                    // tells the links apart.
                    link.Click += new EventHandler(lnk_Click);

                    // The link takes the current tab index even though it is not a data field.
                    link.TabIndex = i_tabindex;

                    // a_hyperlinks records each link so the panel can reach them later.
                    a_hyperlinks.Add(link);
                    det_contr.Controls.Add(link);
                }
                else if (fieldpos.FieldType == "FIRMALOGO")
                {
                    // Starts as "OK" so the test below only throws when ReadBlob reports something
                    // else.
                    string s_error = "OK";
                    // Any failure while loading the logo is swallowed, so a missing or unreadable
                    // logo leaves the panel without it instead of emptying the container.
                    try
                    {
                        // Filled by ReadBlob through the ref parameter and left null when no row
                        // is returned.
                        MemoryStream p_image_file = null;

                        // Only the row with pos = '1' and a non-empty blob is read. When no row
                        // matches, p_image_file stays null and no control is added.
                        s_error = activeconn.ReadBlob("select firmalogo from jt_kunde where dbms_lob.getlength(firmalogo) > 0 and pos = '1'", ref p_image_file);

                        // ReadBlob signals failure through the returned text rather than by
                        // throwing. Any value other than "OK" counts as an error.
                        if (s_error != "OK")
                        {
                            // Thrown only to reach the empty catch below, which skips the logo.
                            throw new cDBException(s_error);
                        }

                        // A null stream means no logo was found. Nothing is added and no error is
                        // shown.
                        if (p_image_file != null)
                        {
                            Image image = null;

                            // The logo is shown in a DevExpress picture editor rather than a plain
                            // PictureBox, so it can be stretched below.
                            DevExpress.XtraEditors.PictureEdit pedit = new DevExpress.XtraEditors.PictureEdit();
                            Bitmap bt;
                            // The using block disposes the Bitmap read from the stream as soon as
                            // the copy bt has been made.
                            using (Bitmap src = new Bitmap(p_image_file))
                            {
                                // new Bitmap(src) creates a separate bitmap with its own pixel
                                // data, so it stays valid after src is disposed.
                                bt = new Bitmap(src);
                            }
                            image = bt;
                            // The Bitmap is a copy independent of the stream, so the stream can be
                            // closed. The copied Bitmap is then used as the image.
                            p_image_file.Close();

                            // The copied Bitmap is assigned as the editor's image.
                            pedit.Image = image;
                            // The logo is placed at the fixed point (10, 20) and does not use the
                            // cell position.
                            pedit.Location = new Point(10, 20);
                            // The height comes from the cell, while the width below is derived
                            // from a fixed height of 50.
                            pedit.Height = fieldpos.CellHeight;
                            // The width keeps the image's aspect ratio for a height of 50, not for
                            // CellHeight. A 200 by 100 image gives 50 * 2.0 = 100.
                            pedit.Width = (int)(50.0 * ((double)image.Width / (double)image.Height));
                            // Stretch fills the editor's box with the image, so a CellHeight other
                            // than 50 distorts the aspect ratio.
                            pedit.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;

                            // The logo is not recorded in any list and carries no Tag.
                            det_contr.Controls.Add(pedit);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (fieldpos.FieldType == "BUTTON")
                {
                    // Buttons are placed and sized from the cell, like hyperlinks.
                    cJTButton btn = new cJTButton();

                    btn.Left = fieldpos.CellX;
                    btn.Top = fieldpos.CellY;
                    btn.Name = fieldpos.FieldName;
                    btn.Width = fieldpos.CellWidth;
                    btn.Height = fieldpos.CellHeight;
                    // Like hyperlinks, buttons carry ValidateSQL in their Tag for btn_Click.
                    btn.Tag = fieldpos.ValidateSQL;

                    // Every button shares btn_Click. The ValidateSQL text in the Tag is what
                    // distinguishes them.
                    btn.Click += new EventHandler(btn_Click);

                    // Buttons take part in the tab order with the current counter value.
                    btn.TabIndex = i_tabindex;

                    // Text such as "Image_xyz" selects an image resource. Substring(6) skips the
                    // five letters "Image" and one separator, so the name looked up is "xyz". Text
                    // shorter than six characters throws.
                    if (fieldpos.FieldText.StartsWith("Image"))
                    {
                        // GetJTImage is looked up by the name after the sixth character.
                        // StartsWith is case-sensitive, so "image_x" would be shown as text
                        // instead.
                        btn.Image = LanviZo.cLanviZo.GetJTImage(fieldpos.FieldText.Substring(6));
                        // The image is centred, and the button gets no text in this case.
                        btn.ImageLocation = ImageLocation.MiddleCenter;
                    }
                    else
                    {
                        // Otherwise FieldText becomes the caption, and no image is set.
                        btn.Text = fieldpos.FieldText;
                    }
                    // a_buttons records every button for later use by the panel.
                    a_buttons.Add(btn);
                    // The button is added after its image or text is chosen.
                    det_contr.Controls.Add(btn);

                }
                else
                {
                    // STYLE entries create no control, but they still consume a tab index and
                    // count toward the extents above.
                    if (fieldpos.FieldType == "STYLE")
                    {
                        //
                        // No Action
                        //
                    }
                    else if (fieldpos.FieldType.Length > 4 && fieldpos.FieldType.ToUpper().Substring(0, 5) == "LABEL")
                    {
                        //
                        // Label
                        //
                        cJTLabel label = new cJTLabel();

                        // Labels take the entry font, so a single label can differ from the
                        // container's font.
                        if (b_localfont)
                        {
                            label.Font = p_fieldfont;
                        }

                        // LABEL_LONG wraps at the top of a fixed box and shows the ToolTip text
                        // instead of FieldText. The matching test below must stay in step with
                        // this one.
                        if (fieldpos.FieldType.ToUpper() == "LABEL_LONG")
                        {
                            // UseTextOptions must be on for the vertical alignment and word wrap
                            // set next to take effect.
                            label.Appearance.Options.UseTextOptions = true;
                            label.Appearance.TextOptions.VAlignment = VertAlignment.Top;
                            label.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
                            // With auto-size off, the label keeps the cell size set below and
                            // wraps inside it instead of growing.
                            label.AutoSizeMode = LabelAutoSizeMode.None;
                        }

                        // Standalone labels are placed by the cell coordinates, not the label
                        // coordinates used for field captions.
                        label.Left = fieldpos.CellX;
                        label.Top = fieldpos.CellY;
                        label.Name = fieldpos.FieldName;
                        label.Width = fieldpos.CellWidth;
                        // Width and height come from the cell, which together with the settings
                        // above gives LABEL_LONG its fixed box.
                        label.Height = fieldpos.CellHeight;

                        if (fieldpos.FieldType.ToUpper() == "LABEL_LONG")
                        {
                            // For LABEL_LONG the longer ToolTip text is displayed, and FieldText
                            // is not shown.
                            label.Text = fieldpos.ToolTip;
                        }
                        else
                        {
                            // All other label types show FieldText.
                            label.Text = fieldpos.FieldText;
                        }
                        // Labels keep ValidateSQL in their Tag as plain text, not as a cControl.
                        label.Tag = fieldpos.ValidateSQL;

                        // Even plain labels consume and take a tab index.
                        label.TabIndex = i_tabindex;

                        // LABEL_MIDT only changes horizontal alignment. UseTextOptions is set only
                        // for LABEL_LONG, so centering may depend on the label's own defaults.
                        if (fieldpos.FieldType.ToUpper() == "LABEL_MIDT")
                        {
                            // HorzAlignment.Center is set for LABEL_MIDT only.
                            label.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
                        }



                        // Labels are not added to a_labels, so they are only reachable through the
                        // container.
                        det_contr.Controls.Add(label);
                    }
                    else if (fieldpos.FieldType.Length > 5 && fieldpos.FieldType.ToUpper().Substring(0, 6) == "DETAIL"
                        && s_panobjid != null)
                    {
                        // Only show subgrid when get -mode
                        if (s_formmode != "Search")
                        {
                            // A list type starting "VIEW_" creates no grid. It only marks the
                            // container with "ShowList_" plus the list type, which other code
                            // reads from the Tag.
                            if (!fieldpos.ListType.StartsWith("VIEW_"))
                            {
                                // The frame that holds the detail grid. Its name decides whether
                                // it is treated as static or dynamic.
                                cJTGroupControl group2 = null;

                                // A new frame is created for each DETAIL entry.
                                group2 = new cJTGroupControl();

                                if (b_localfont)
                                {
                                    group2.Font = p_fieldfont;
                                }
                                // The frame's caption is FieldText.
                                group2.Text = fieldpos.FieldText;

                                // Names without "STATIC_" get a "DYNAMIC_" prefix. Only STATIC_
                                // groups take their width from the layout; dynamic ones keep the
                                // default width.
                                if (fieldpos.FieldName.IndexOf("STATIC_") == -1)
                                {
                                    // For example, field "LINES" gives the frame name
                                    // "DYNAMIC_LINES", while "STATIC_LINES" is kept as it is.
                                    group2.Name = "DYNAMIC_" + fieldpos.FieldName;
                                }
                                else
                                {
                                    // Static frames keep the field name unchanged and are the only
                                    // ones given the layout width.
                                    group2.Name = fieldpos.FieldName;
                                    group2.Width = fieldpos.CellWidth;
                                }

                                // Position and height come from the cell for both static and
                                // dynamic frames.
                                group2.Left = fieldpos.CellX;
                                group2.Top = fieldpos.CellY;
                                group2.Height = fieldpos.CellHeight;

                                // Starts editable. Any one of the four conditions below makes the
                                // grid read-only.
                                bool fieldReadOnly = false;
                                // The && binds tighter than ||, so the DETAIL_RO prefix test is
                                // one alternative among the global, inherited and panel read-only
                                // flags.
                                if (fieldpos.FieldType.Length > 8 && fieldpos.FieldType.ToUpper().Substring(0, 9) == "DETAIL_RO"
                                    || cStartData.JTReadOnly || b_readonly
                                    || b_panelreadonly)
                                {
                                    // The read-only choice is passed to the grid constructor and
                                    // cannot be changed in this method afterwards.
                                    fieldReadOnly = true;
                                }


                                // Create panel inside group
                                cJTDetailGridControl gridpan = null;
                                // The grid renders into this form, which is passed by reference as
                                // the grid's host. The group then holds the form, not the grid
                                // object.
                                cForm pan = new cForm();

                                // A 5-pixel padding on every side keeps the grid off the group
                                // frame.
                                pan.Padding = new Padding(5, 5, 5, 5);
                                // The host form fills the group, so the grid follows the group's
                                // size.
                                pan.Dock = DockStyle.Fill;

                                // A ref argument must be a variable of exactly the parameter's
                                // type, so the form is first stored in an XtraUserControl
                                // variable.
                                XtraUserControl userc = pan;

                                // The master-grid overload is used only when both the binding and
                                // its category are known; otherwise the grid is built without
                                // master-detail linking.
                                if (mastergridbinding != null && s_mastergridcategory != null)
                                {
                                    // The grid width is the cell width minus 18, leaving room
                                    // inside the group frame and padding.
                                    gridpan = new cJTDetailGridControl(activeconn, ref ds_object, s_panobjid, s_pancategory, s_panvariant,
                                        fieldpos.ListType, fieldReadOnly, fieldpos.CellWidth - 18, false, ref userc, mastergridbinding,
                                        s_mastergridcategory);
                                }
                                else
                                {
                                    // The same grid without the master binding and category
                                    // arguments. Everything else matches the call above.
                                    gridpan = new cJTDetailGridControl(activeconn, ref ds_object, s_panobjid, s_pancategory, s_panvariant,
                                        fieldpos.ListType, fieldReadOnly, fieldpos.CellWidth - 18, false, ref userc);
                                }

                                // The grid receives the panel's data object after construction, so
                                // anything the constructor does cannot use it yet.
                                gridpan.DBValObject = pan_dataobject;
                                // Tells the grid what kind of form contains it.
                                gridpan.ParentFormType = s_formcontroltype;

                                // The grouping panel is shown only for types containing "GROUP",
                                // such as DETAIL_GROUP.
                                if (fieldpos.FieldType.IndexOf("GROUP") == -1)
                                {
                                    // Only types containing "GROUP" keep the grouping panel. For
                                    // example, "DETAIL_GROUP" shows it and "DETAIL" hides it.
                                    gridpan.ShowGridGroupPanel = false;
                                }

                                // Row changes in the detail grid are routed to
                                // dgr_detail_jtgridrowchanged.
                                gridpan.jtgridrowchanged += new EventHandler(dgr_detail_jtgridrowchanged);


                                if (b_localfont)
                                {
                                    // The grid font is set after construction, so the constructor
                                    // runs with its own default font.
                                    gridpan.Font = p_fieldfont;
                                }
                                // The grid object takes the plain field name, while its frame may
                                // carry the "DYNAMIC_" prefix.
                                gridpan.Name = fieldpos.FieldName;
                                // This tag has no DefaultValue. b_fieldbound is still false here
                                // because this branch never binds.
                                gridpan.Tag = new cControl(s_tabname, fieldpos.FieldName, b_fieldbound, fieldpos.FieldType, fieldpos.LOVType,
                                                            fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField,
                                                            fieldpos.UpdateAllowedField);
                                ((cControl)gridpan.Tag).ControlName = fieldpos.ControlName;
                                // a_detgrids holds the grid objects, while the frame holds the
                                // host form.
                                a_detgrids.Add(gridpan);

                                // The host form, not the grid object, is what is placed in the
                                // frame.
                                group2.Controls.Add(pan);
                                // The frame gets the current tab index.
                                group2.TabIndex = i_tabindex;
                                // The frame is added to the container only after the grid is fully
                                // set up.
                                det_contr.Controls.Add(group2);
                                // This Tag marks the container as holding a data grid for later
                                // code. A later VIEW_ entry in the same container overwrites it.
                                det_contr.Tag = "ContainsDataGrid";

                                // Clearing the locals does not remove anything. The grid stays
                                // reachable through a_detgrids and the control tree.
                                gridpan = null;
                                group2 = null;
                            }
                            else
                            {
                                // Skip til viewlist
                                det_contr.Tag = "ShowList_" + fieldpos.ListType;
                            }


                        }
                    }
                    else if (fieldpos.FieldType.Length > 7 && fieldpos.FieldType.ToUpper().Substring(0, 8) == "LISTGRID")
                    {
                        // Only show subgrid when get -mode
                        if (s_formmode != "Search")
                        {
                            // The list grid's frame. Unlike detail grids, list grids do not
                            // require s_panobjid in their type test.
                            cJTGroupControl group2 = null;

                            group2 = new cJTGroupControl();

                            // The frame takes the entry font. The grid takes it again below.
                            if (b_localfont)
                            {
                                group2.Font = p_fieldfont;
                            }
                            // The frame's caption is FieldText.
                            group2.Text = fieldpos.FieldText;

                            // List grids always get the "DYNAMIC_" prefix; there is no STATIC_
                            // variant here.
                            group2.Name = "DYNAMIC_" + fieldpos.FieldName;
                            // List grid frames always take the full cell size, including the
                            // width.
                            group2.Left = fieldpos.CellX;
                            group2.Top = fieldpos.CellY;
                            group2.Width = fieldpos.CellWidth;
                            group2.Height = fieldpos.CellHeight;


                            // Starts editable. Any one of the four flags on the next line makes it
                            // read-only.
                            bool fieldReadOnly = false;
                            // Only the exact type "LISTGRID_RO" counts here, while detail grids
                            // test a "DETAIL_RO" prefix.
                            if (fieldpos.FieldType == "LISTGRID_RO" || cStartData.JTReadOnly || b_readonly || b_panelreadonly)
                            {
                                fieldReadOnly = true;
                            }

                            // The host control passed by reference to the list grid. It is what
                            // goes into the frame.
                            XtraUserControl xtr = new XtraUserControl();
                            // The list grid receives pan_dataobject, not ds_object, and is bound
                            // through it. Its host control xtr is passed by reference and placed
                            // in the group.
                            cJTDetailListGrid listgrid = new cJTDetailListGrid(activeconn, ref pan_dataobject, s_tabname, fieldpos.FieldName, s_panobjid,
                                s_pancategory, s_panvariant, fieldpos.ListType, fieldReadOnly, fieldpos.CellWidth - 18, ref xtr);
                            // The list grid fills its host.
                            listgrid.Dock = DockStyle.Fill;

                            if (b_localfont)
                            {
                                // The font is applied after construction, as with detail grids.
                                listgrid.Font = p_fieldfont;
                            }
                            // Updates to the list view are reported to
                            // lis_view_jtdetaillistviewupdated.
                            listgrid.jtdetaillistviewupdated += new EventHandler(lis_view_jtdetaillistviewupdated);

                            // The host also fills the frame, so host and grid both follow the
                            // frame's size.
                            xtr.Dock = DockStyle.Fill;

                            // b_fieldbound is false here because this branch never binds, so the
                            // tag records the list grid as unbound.
                            listgrid.Tag = new cControl(s_tabname, fieldpos.FieldName, b_fieldbound, fieldpos.FieldType, fieldpos.LOVType,
                                                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField,
                                                        fieldpos.UpdateAllowedField);
                            ((cControl)listgrid.Tag).ControlName = fieldpos.ControlName;
                            // Set once any list grid is built and never cleared in this method.
                            b_listgrid = true;

                            // a_listgrids records the grid object, while the frame holds the host.
                            a_listgrids.Add(listgrid);

                            // The host control, not the list grid, goes into the frame.
                            group2.Controls.Add(xtr);
                            // The frame gets the current tab index.
                            group2.TabIndex = i_tabindex;
                            // Added to the container once fully built.
                            det_contr.Controls.Add(group2);

                            listgrid = null;
                            group2 = null;
                        }
                    }
                    else if (fieldpos.FieldType.Length > 6 && fieldpos.FieldType.ToUpper().Substring(0, 7) == "RTFEDIT")
                    {
                        // Only show editor when get -mode
                        if (s_formmode != "Search")
                        {
                            // Holds the optional caption label. It stays null when FieldText is
                            // empty.
                            cJTLabel label = null;
                            // The "RIBBON" test is case-sensitive and may match anywhere in the
                            // type, such as "RTFEDIT_RIBBON".
                            bool b_ribbon = false;
                            if (fieldpos.FieldType.IndexOf("RIBBON") > -1)
                            {
                                // The flag is passed to the editor's constructor below.
                                b_ribbon = true;
                            }

                            // The "_RO" ending is passed to the constructor and is also checked
                            // again with the other read-only flags further down.
                            bool b_readonlyfield = false;
                            // Substring(Length - 3) requires the type to have at least three
                            // characters. RTFEDIT types always do, since they passed the
                            // seven-character prefix test.
                            if (fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO")
                            {
                                // For example, "RTFEDIT_RIBBON_RO" ends in "_RO" and sets the
                                // flag. "RTFEDIT_RO_RIBBON" does not.
                                b_readonlyfield = true;
                            }

                            // The editor is built with the table and field names instead of a data
                            // binding, so this branch never marks the field as bound.
                            XtraUserControl pan = new cJTRichEditControlRibbon(activeconn, s_tabname, fieldpos.FieldName, b_ribbon, b_readonlyfield);
                            ((cJTRichEditControlRibbon)pan).jtshowrtfeditor += new EventHandler(cDetPanel_jtshowrtfeditor);

                            // This renames the container, not the editor. Each non-static RTF
                            // field adds another "DYNAMIC_" prefix to det_contr's name.
                            if (fieldpos.FieldType.IndexOf("_STATIC") == -1)
                            {
                                det_contr.Name = "DYNAMIC_" + det_contr.Name;
                            }

                            // The editor fills its container, so its width and height follow
                            // det_contr.
                            pan.Dock = DockStyle.Fill;

                            if (fieldpos.FieldText.Length > 0)
                            {
                                // RTF captions set Text, while the field captions in the edit
                                // branches set PromptText.
                                label = new cJTLabel();
                                // The label name uses ControlName, so it matches the name pattern
                                // of the other caption labels.
                                label.Name = "LABEL_" + fieldpos.ControlName;
                                if (b_localfont)
                                {
                                    label.Font = p_fieldfont;
                                }
                                // Captions use the separate label coordinates from the layout.
                                label.Left = fieldpos.XPosLabel;
                                label.Top = fieldpos.YPosLabel;
                                label.Width = fieldpos.WidthLabel;
                                label.Height = fieldpos.HeightLabel;

                                label.Text = fieldpos.FieldText;
                                // The label goes into the container before the editor.
                                det_contr.Controls.Add(label);
                            }


                            // The editor is named after the field.
                            pan.Name = fieldpos.FieldName;

                            // b_fieldbound is still false here, so the tag records this editor as
                            // unbound.
                            pan.Tag = new cControl(s_tabname, fieldpos.FieldName, b_fieldbound, fieldpos.FieldType, fieldpos.LOVType,
                                                            fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField,
                                                            fieldpos.UpdateAllowedField);
                            ((cControl)pan.Tag).FieldCaption = fieldpos.FieldText;
                            ((cControl)pan.Tag).ControlName = fieldpos.ControlName;
                            // Read-only editors also get the system control colour and leave the
                            // tab order.
                            if (fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO" || cStartData.JTReadOnly || b_readonly || b_panelreadonly)
                            {
                                ((cJTRichEditControlRibbon)pan).ReadOnly = true;
                                ((XtraUserControl)((cJTRichEditControlRibbon)pan)).BackColor = System.Drawing.SystemColors.Control;
                                ((XtraUserControl)((cJTRichEditControlRibbon)pan)).TabStop = false;
                            }


                            // a_rtfeditribbonfields records each RTF editor so the panel can reach
                            // them later.
                            a_rtfeditribbonfields.Add(pan);

                            // The editor takes the current tab index, even when it has just left
                            // the tab order.
                            pan.TabIndex = i_tabindex;

                            // An editor taller than its container is shrunk to 35 less than the
                            // container height. One that already fits is left as laid out.
                            if (pan.Height > det_contr.Height)
                                pan.Height = det_contr.Height - 35;

                            // Added to the container after the height check.
                            det_contr.Controls.Add(pan);

                            label = null;
                            pan = null;
                        }
                    }
                    else
                    {
                        //
                        // Editfelter
                        //

                        if (fieldpos.FieldType.Length > 3 && fieldpos.FieldType.ToUpper().Substring(0, 4) == "DATO")
                        {
                            //
                            // Datofelt
                            //

                            cJTDateEdit dateedit = null;
                            // Stays null when there is no caption.
                            cJTLabel label = null;

                            // Labels are created only when the entry has a caption. Otherwise
                            // label stays null and Controls.Add(null) later adds nothing.
                            if (fieldpos.FieldText.Length > 0)
                            {
                                // The caption label for the date field. Its text is set through
                                // PromptText.
                                label = new cJTLabel();
                                label.Name = "LABEL_" + fieldpos.ControlName;
                                if (b_localfont)
                                {
                                    label.Font = p_fieldfont;
                                }
                                label.Left = fieldpos.XPosLabel;
                                label.Top = fieldpos.YPosLabel;
                                label.Width = fieldpos.WidthLabel;
                                label.Height = fieldpos.HeightLabel;
                                // PromptText carries the caption, unlike standalone labels, which
                                // set Text.
                                label.PromptText = fieldpos.FieldText;
                            }

                            // A plain date editor. The time-related settings are added only for
                            // types with "_TIME".
                            dateedit = new cJTDateEdit();

                            // The index must be greater than 0, so "_TIME" at the very start of
                            // the type would not count; DATO types always start with "DATO", so it
                            // cannot.
                            if (fieldpos.FieldType.ToUpper().IndexOf("_TIME") > 0)
                            {
                                // For example, "DATO_TIME" turns on these Vista-style settings,
                                // which show and edit the time together with the date.
                                dateedit.Properties.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.True;
                                dateedit.Properties.VistaEditTime = DevExpress.Utils.DefaultBoolean.True;

                                // The display format switches to date and time, so the "g" pattern
                                // below shows both.
                                dateedit.Properties.DisplayFormat.FormatType = FormatType.DateTime;
                                // "g" is the general short date and short time pattern of the
                                // current culture.
                                dateedit.Properties.DisplayFormat.FormatString = "g";
                            }

                            if (b_localfont)
                            {
                                dateedit.Font = p_fieldfont;
                            }
                            // Editors are placed by the data coordinates, which are also the ones
                            // used for the running extents.
                            dateedit.Left = fieldpos.XPosData;
                            dateedit.Top = fieldpos.YPosData;
                            dateedit.Width = fieldpos.WidthData;
                            dateedit.Height = fieldpos.HeightData;
                            // The editor is named after the field.
                            dateedit.Name = fieldpos.FieldName;
                            if (b_databind)
                            {
                                if (fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                                {
                                    if (b_binddataonbuild)
                                    {
                                        // Binds EditValue to the column of the same name in
                                        // s_tabname within ds_object.
                                        dateedit.DataBindings.Add("EditValue", ds_object, s_tabname + "." + fieldpos.FieldName);
                                    }
                                    // Marked bound even when the binding itself is not added at
                                    // build time.
                                    b_fieldbound = true;
                                }
                            }
                            // "J" is the only value that marks a field as mandatory throughout
                            // this method. Mandatory fields get the shared back colour and the
                            // Mandatory flag.
                            if (fieldpos.MandatoryField == "J")
                            {
                                // The colour goes on Properties.Appearance, while some other
                                // editors set it on the control itself.
                                dateedit.Properties.Appearance.BackColor = BackColor_Mandatory;
                                // The Mandatory flag lets code other than this method tell which
                                // fields are required.
                                dateedit.Mandatory = true;
                            }
                            // Read-only here is the union of the field's own "_RO" suffix, the
                            // global read-only setting, the inherited flag and the panel flag. The
                            // same four-way test recurs in most edit branches below.
                            if (fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO" || cStartData.JTReadOnly || b_readonly
                                || b_panelreadonly)
                            {
                                // Read-only keeps the editor in the tab order. Only the value is
                                // protected.
                                dateedit.Properties.ReadOnly = true;
                            }

                            // Tooltip
                            if (fieldpos.ToolTip != null)
                            {
                                if (fieldpos.ToolTip.Length > 0)
                                {
                                    // A tooltip is set only when ToolTip is neither null nor
                                    // empty.
                                    dateedit.ToolTipTxt(fieldpos.ToolTip, true);
                                }
                            }


                            // Default==CURRENT af rapparam datoer
                            if (s_pancategory == "RAPPARAM")
                            {
                                // Subtracting DayOfYear days always lands on the last day of the
                                // previous year. For example, on day 62, subtracting 62 days goes
                                // one day before day 1. The current time of day is kept.
                                if (fieldpos.FieldName == "DATO_FRA")
                                    dateedit.DateTime = DateTime.Now.AddDays(-DateTime.Now.DayOfYear);     // 31 december forrige år

                                // For report parameters, the end date defaults to the current
                                // moment, including the time.
                                if (fieldpos.FieldName == "DATO_TIL")
                                    dateedit.DateTime = DateTime.Now;
                            }

                            // The label is added before the editor, so it sits earlier in the
                            // container's control list.
                            det_contr.Controls.Add(label);

                            // The date tag includes DefaultValue, like the image, checkbox and
                            // combo box tags.
                            dateedit.Tag = new cControl(s_tabname, fieldpos.FieldName, b_fieldbound, fieldpos.FieldType, fieldpos.LOVType,
                                                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField,
                                                        fieldpos.UpdateAllowedField, null, fieldpos.DefaultValue);
                            ((cControl)dateedit.Tag).FieldCaption = fieldpos.FieldText;
                            ((cControl)dateedit.Tag).ControlName = fieldpos.ControlName;
                            // a_dateedits records every date editor of the panel.
                            a_dateedits.Add(dateedit);

                            // The editor takes the current tab index.
                            dateedit.TabIndex = i_tabindex;
                            // Validation runs through dtp_detfield_Validating, which finds the
                            // field's rules in the cControl tag set just above.
                            dateedit.Validating += new CancelEventHandler(dtp_detfield_Validating);

                            // The editor is added after its label.
                            det_contr.Controls.Add(dateedit);

                            dateedit = null;
                            label = null;
                        }
                        else if (fieldpos.FieldType.Length > 3 && fieldpos.FieldType.ToUpper().Substring(0, 4) == "TIME")
                        {
                            //
                            // TimeEdit
                            //

                            cJTTimeEdit tidsedit = new cJTTimeEdit();
                            // Stays null when there is no caption.
                            cJTLabel label = null;

                            if (fieldpos.FieldText.Length > 0)
                            {
                                // The caption label for the time field. Its text is set through
                                // PromptText.
                                label = new cJTLabel();
                                label.Name = "LABEL_" + fieldpos.ControlName;
                                if (b_localfont)
                                {
                                    label.Font = p_fieldfont;
                                }
                                label.Left = fieldpos.XPosLabel;
                                label.Top = fieldpos.YPosLabel;
                                label.Width = fieldpos.WidthLabel;
                                label.Height = fieldpos.HeightLabel;
                                // PromptText carries the caption, as in the other edit branches.
                                label.PromptText = fieldpos.FieldText;
                            }


                            // Time edits use the cell position and size rather than the data
                            // position used by the other editors.
                            tidsedit.Left = fieldpos.CellX;
                            tidsedit.Top = fieldpos.CellY;
                            tidsedit.Name = fieldpos.FieldName;
                            // The caption is also written to the editor's Text.
                            tidsedit.Text = fieldpos.FieldText;
                            tidsedit.Width = fieldpos.CellWidth;
                            tidsedit.Height = fieldpos.CellHeight;
                            if (b_databind)
                            {
                                if (fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                                {
                                    if (b_binddataonbuild)
                                    {
                                        // Binds EditValue to the named column of s_tabname.
                                        tidsedit.DataBindings.Add("EditValue", ds_object, s_tabname + "." + fieldpos.FieldName);
                                    }
                                    // Marked bound even when the binding is added later.
                                    b_fieldbound = true;
                                }
                                // With data binding on, "_RO" and the panel flag also take the time
                                // edit out of the tab order; the read-only check below applies in
                                // every case.
                                if (fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3, 3) == "_RO" || b_panelreadonly)
                                {
                                    tidsedit.Properties.ReadOnly = true;
                                    tidsedit.TabStop = false;
                                }
                            }
                            // The general read-only rule also applies when binding is off. It only
                            // sets ReadOnly and leaves the tab stop alone.
                            if (fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO" || cStartData.JTReadOnly || b_readonly || b_panelreadonly)
                            {
                                tidsedit.Properties.ReadOnly = true;
                            }
                            if (fieldpos.MandatoryField == "J")
                            {
                                // Time edits get the mandatory colour, but the Mandatory flag is
                                // not set on them.
                                tidsedit.Properties.Appearance.BackColor = BackColor_Mandatory;
                            }

                            // The label is added before the editor, as in the other edit branches.
                            det_contr.Controls.Add(label);

                            // The time tag has no DefaultValue, unlike the date tag.
                            tidsedit.Tag = new cControl(s_tabname, fieldpos.FieldName, b_fieldbound, fieldpos.FieldType, fieldpos.LOVType,
                                                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField,
                                                        fieldpos.UpdateAllowedField);
                            ((cControl)tidsedit.Tag).FieldCaption = fieldpos.FieldText;
                            ((cControl)tidsedit.Tag).ControlName = fieldpos.ControlName;
                            // The editor takes the current tab index.
                            tidsedit.TabIndex = i_tabindex;
                            // a_timeedits records each time editor.
                            a_timeedits.Add(tidsedit);
                            // The editor is added after its label.
                            det_contr.Controls.Add(tidsedit);

                            tidsedit = null;
                            label = null;
                        }
                        else if (fieldpos.FieldType.Length > 7 && fieldpos.FieldType.ToUpper().Substring(0, 8) == "CHECKBOX")
                        {
                            //
                            // Checkbox
                            //

                            cJTCheckEdit checkbox = null;
                            // Stays null when there is no caption.
                            cJTLabel label = null;

                            if (fieldpos.FieldText.Length > 0)
                            {
                                // The caption label for the checkbox. Its text is set through
                                // PromptText.
                                label = new cJTLabel();
                                label.Name = "LABEL_" + fieldpos.ControlName;
                                if (b_localfont)
                                {
                                    label.Font = p_fieldfont;
                                }
                                label.Left = fieldpos.XPosLabel;
                                label.Top = fieldpos.YPosLabel;
                                label.Width = fieldpos.WidthLabel;
                                label.Height = fieldpos.HeightLabel;
                                // PromptText carries the caption, so the checkbox itself needs no
                                // text.
                                label.PromptText = fieldpos.FieldText;
                            }

                            // CHECKBOXN stores its state as a number. Other check boxes pass
                            // ValidateSQL to the constructor instead.
                            if (fieldpos.FieldType.Length > 8 && fieldpos.FieldType.ToUpper().Substring(0, 9) == "CHECKBOXN")
                            {
                                // The constructor receives the text "NUMBER" in place of the
                                // ValidateSQL text used by the other checkboxes.
                                checkbox = new cJTCheckEdit("NUMBER");
                            }
                            else
                            {
                                // Other checkbox types pass ValidateSQL to the constructor.
                                checkbox = new cJTCheckEdit(fieldpos.ValidateSQL);
                            }


                            if (b_localfont)
                            {
                                // The checkbox takes the entry font.
                                checkbox.Font = p_fieldfont;
                            }

                            // Checkboxes are placed by the data coordinates. No height is set, so
                            // the control keeps its default height.
                            checkbox.Left = fieldpos.XPosData;
                            checkbox.Top = fieldpos.YPosData;
                            checkbox.Width = fieldpos.WidthData;
                            // Text is cleared because the caption lives in the separate label.
                            checkbox.Text = "";


                            // only databind checkboxes (not CheckboxW)
                            if (b_databind && (fieldpos.FieldType == "CHECKBOX" || fieldpos.FieldType == "CHECKBOXN" || fieldpos.FieldType == "CHECKBOX_RO" || fieldpos.FieldType == "CHECKBOXN_RO"))
                            {
                                // For example, "CHECKBOXW" fails the exact-type test above, so it
                                // is never bound and its tag says unbound.
                                if (b_binddataonbuild)
                                {
                                    // Binds EditValue to the named column of s_tabname.
                                    checkbox.DataBindings.Add("EditValue", ds_object, s_tabname + "." + fieldpos.FieldName);
                                }
                                // Marked bound even when the binding is added later.
                                b_fieldbound = true;
                            }

                            if (cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO" || b_readonly
                                || b_panelreadonly)
                            {
                                // Check boxes are disabled rather than set read-only, so they also
                                // leave the tab order.
                                checkbox.Enabled = false;
                            }

                            // The checkbox is named after the field.
                            checkbox.Name = fieldpos.FieldName;

                            if (fieldpos.ToolTip != null)
                            {
                                if (fieldpos.ToolTip.Length > 0)
                                {
                                    // A tooltip is set only for a non-empty ToolTip.
                                    checkbox.ToolTipTxt(fieldpos.ToolTip, true);
                                }
                            }


                            // a_checkedits records each checkbox.
                            a_checkedits.Add(checkbox);
                            // a_labels is given the label even when it is null because there is no
                            // caption.
                            a_labels.Add(label);
                            // The label is added before the checkbox.
                            det_contr.Controls.Add(label);
                            // The checkbox takes the current tab index.
                            checkbox.TabIndex = i_tabindex;
                            det_contr.Controls.Add(checkbox);
                            // The handler is attached after the control is added and before its
                            // Tag is set, so a state change raised in between would see a null
                            // Tag.
                            checkbox.CheckStateChanged += new EventHandler(chb_detfield_CheckStateChanged);

                            checkbox.Tag = new cControl(s_tabname, fieldpos.FieldName, b_fieldbound, fieldpos.FieldType, fieldpos.LOVType,
                                                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField,
                                                        fieldpos.UpdateAllowedField, null, fieldpos.DefaultValue);
                            ((cControl)checkbox.Tag).FieldCaption = fieldpos.FieldText;
                            ((cControl)checkbox.Tag).ControlName = fieldpos.ControlName;

                            label = null;
                            checkbox = null;
                        }
                        else if (fieldpos.FieldType.Length > 7 && fieldpos.FieldType.ToUpper().Substring(0, 8) == "COMBOBOX"
                            && !fieldpos.FieldType.ToUpper().StartsWith("COMBOBOXSPECIAL"))
                        {
                            // 
                            // COMBOBOX
                            //

                            cJTLookUpEdit cbx = null;
                            // Stays null when there is no caption.
                            cJTLabel label = null;

                            if (fieldpos.FieldText.Length > 0)
                            {
                                // The caption label for the lookup. Its text is set through
                                // PromptText.
                                label = new cJTLabel();
                                label.Name = "LABEL_" + fieldpos.ControlName;
                                if (b_localfont)
                                {
                                    label.Font = p_fieldfont;
                                }
                                label.Left = fieldpos.XPosLabel;
                                label.Top = fieldpos.YPosLabel;
                                label.Width = fieldpos.WidthLabel;
                                label.Height = fieldpos.HeightLabel;
                                label.PromptText = fieldpos.FieldText;
                            }

                            // Marked bound before the cControl is built, so the tag carries the
                            // bound state even though the binding is added further down.
                            if (b_databind && (fieldpos.FieldType == "COMBOBOX_RO" || fieldpos.FieldType == "COMBOBOX"))
                            {
                                // Only the exact types COMBOBOX and COMBOBOX_RO count as bound.
                                // For example, "COMBOBOXW" stays unbound.
                                b_fieldbound = true;
                            }

                            // The same cControl object is later handed to the lookup and stored as
                            // its Tag. The doubled semicolon is an empty statement.
                            cControl p_control_data = new cControl(s_tabname, fieldpos.FieldName, b_fieldbound, fieldpos.FieldType, fieldpos.LOVType,
                                                                    fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField,
                                                                    fieldpos.UpdateAllowedField, null, fieldpos.DefaultValue); ;
                            // ControlName is set before the variant update, so that step already
                            // sees it.
                            p_control_data.ControlName = fieldpos.ControlName;
                            // Adjusts the control data to the panel's category and variant before
                            // the lookup reads it in its constructor; the order of these two steps
                            // matters.
                            p_control_data.UpdateForVariant(s_pancategory, s_panvariant);

                            // The caption goes into the control data that the lookup's constructor
                            // receives.
                            p_control_data.FieldCaption = fieldpos.FieldText;
                            // Without a panel data object, the lookup is built with no data set to
                            // read values from.
                            if (pan_dataobject != null)
                            {
                                // With a panel data object, its DataSet is passed to the lookup.
                                cbx = new cJTLookUpEdit(activeconn, p_control_data, fieldpos.FieldText, pan_dataobject.DSObject);
                            }
                            else
                            {
                                // The cast to DataSet picks the overload at compile time, since a
                                // bare null could match more than one.
                                cbx = new cJTLookUpEdit(activeconn, p_control_data, fieldpos.FieldText, (DataSet)null);
                            }
                            // Entering the lookup goes to cob_detfield_Enter.
                            cbx.Enter += new EventHandler(cob_detfield_Enter);
                            if (b_localfont)
                            {
                                // The font is applied after the constructor has run.
                                cbx.Font = p_fieldfont;
                            }
                            // Lookups are placed and sized by the data coordinates.
                            cbx.Left = fieldpos.XPosData;
                            cbx.Top = fieldpos.YPosData;
                            cbx.Width = fieldpos.WidthData;
                            cbx.Height = fieldpos.HeightData;
                            cbx.Name = fieldpos.FieldName;
                            // The lookup accepts a null value.
                            cbx.Properties.AllowNullInput = DefaultBoolean.True;

                            if (b_databind && (fieldpos.FieldType == "COMBOBOX_RO" || fieldpos.FieldType == "COMBOBOX"))
                            {
                                if (b_binddataonbuild)
                                {
                                    // Binds EditValue to the named column of s_tabname.
                                    cbx.DataBindings.Add("EditValue", ds_object, s_tabname + "." + fieldpos.FieldName);
                                }
                                // Already true from the same test above. It is set again here.
                                b_fieldbound = true;
                            }
                            if (fieldpos.MandatoryField == "J")
                            {
                                // The colour is set on the control itself, not on
                                // Properties.Appearance as in the date editor.
                                cbx.BackColor = BackColor_Mandatory;
                                // The Mandatory flag marks the lookup as required for other code.
                                cbx.Mandatory = true;
                            }
                            if (cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO"
                                || b_readonly
                                || b_panelreadonly)
                            {
                                // Read-only is set on Properties, so the lookup stays in the tab
                                // order.
                                cbx.Properties.ReadOnly = true;
                            }

                            if (fieldpos.ToolTip != null)
                            {
                                if (fieldpos.ToolTip.Length > 0)
                                {
                                    // A tooltip is set only for a non-empty ToolTip.
                                    cbx.ToolTipTxt(fieldpos.ToolTip, true);
                                }
                            }


                            // specific test on level control
                            if (fieldpos.FieldName == "LEV_K")
                            {
                                // Only the LEV_K field gets this extra popup menu.
                                AddPopUpMenu(cbx);
                            }



                            // a_lookupedits records each lookup.
                            a_lookupedits.Add(cbx);
                            // a_labels is given the label even when it is null.
                            a_labels.Add(label);
                            det_contr.Controls.Add(label);
                            // The lookup takes the current tab index.
                            cbx.TabIndex = i_tabindex;
                            // The lookup is added after its label.
                            det_contr.Controls.Add(cbx);
                            // Tag is set last. The cControl was already handed to the constructor,
                            // so the lookup and the Tag share the same object.
                            cbx.Tag = p_control_data;

                            label = null;
                            cbx = null;
                        }
                        else if (fieldpos.FieldType.Length > 14 &&
                            fieldpos.FieldType.ToUpper().Substring(0, 15) == "CHECKEDCOMBOBOX")
                        {
                            // 
                            // CHECKEDCOMBOBOX
                            //

                            cJTCheckedComboBoxEdit ccbx = null;
                            // Stays null when there is no caption.
                            cJTLabel label = null;

                            if (fieldpos.FieldText.Length > 0)
                            {
                                // The caption label for the checked combo box. Its text is set
                                // through PromptText.
                                label = new cJTLabel();
                                label.Name = "LABEL_" + fieldpos.ControlName;
                                if (b_localfont)
                                {
                                    label.Font = p_fieldfont;
                                }
                                label.Left = fieldpos.XPosLabel;
                                label.Top = fieldpos.YPosLabel;
                                label.Width = fieldpos.WidthLabel;
                                label.Height = fieldpos.HeightLabel;
                                label.PromptText = fieldpos.FieldText;
                            }

                            // Only the exact types CHECKEDCOMBOBOX and CHECKEDCOMBOBOX_RO count as
                            // bound.
                            if (b_databind && (fieldpos.FieldType == "CHECKEDCOMBOBOX_RO" || fieldpos.FieldType == "CHECKEDCOMBOBOX"))
                            {
                                b_fieldbound = true;
                            }

                            // Unlike the plain lookup, this control data is not adjusted with
                            // UpdateForVariant.
                            cControl p_control_data = new cControl(s_tabname, fieldpos.FieldName, b_fieldbound, fieldpos.FieldType, fieldpos.LOVType,
                                                                    fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField,
                                                                    fieldpos.UpdateAllowedField, null, fieldpos.DefaultValue); ;

                            p_control_data.FieldCaption = fieldpos.FieldText;
                            // ControlName and caption are both set before the control data is
                            // passed to the constructor.
                            p_control_data.ControlName = fieldpos.ControlName;
                            if (pan_dataobject != null)
                            {
                                // With a panel data object, its DataSet is passed in.
                                ccbx = new cJTCheckedComboBoxEdit(activeconn, p_control_data, fieldpos.FieldText, pan_dataobject.DSObject);
                            }
                            else
                            {
                                // The casts select the six-argument overload, with null for the
                                // two text arguments and the DataSet.
                                ccbx = new cJTCheckedComboBoxEdit(activeconn, p_control_data, fieldpos.FieldText, (string)null, (DataSet)null, (string)null);
                            }
                            if (b_localfont)
                            {
                                // The font is applied after construction.
                                ccbx.Font = p_fieldfont;
                            }
                            // The control is placed and sized by the data coordinates.
                            ccbx.Left = fieldpos.XPosData;
                            ccbx.Top = fieldpos.YPosData;
                            ccbx.Width = fieldpos.WidthData;
                            ccbx.Height = fieldpos.HeightData;
                            ccbx.Name = fieldpos.FieldName;
                            // The control accepts a null value.
                            ccbx.Properties.AllowNullInput = DefaultBoolean.True;

                            if (b_databind && (fieldpos.FieldType == "CHECKEDCOMBOBOX_RO" || fieldpos.FieldType == "CHECKEDCOMBOBOX"))
                            {
                                if (b_binddataonbuild)
                                {
                                    // Binds EditValue to the named column of s_tabname.
                                    ccbx.DataBindings.Add("EditValue", ds_object, s_tabname + "." + fieldpos.FieldName);
                                }
                                b_fieldbound = true;
                            }
                            if (fieldpos.MandatoryField == "J")
                            {
                                // The mandatory colour goes on the control itself.
                                ccbx.BackColor = BackColor_Mandatory;
                                // The Mandatory flag marks the field as required.
                                ccbx.Mandatory = true;
                            }
                            if (cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO"
                                || b_readonly
                                || b_panelreadonly)
                            {
                                // Read-only is set on Properties, so the control stays in the tab
                                // order.
                                ccbx.Properties.ReadOnly = true;
                            }

                            if (fieldpos.ToolTip != null)
                            {
                                if (fieldpos.ToolTip.Length > 0)
                                {
                                    // A tooltip is set only for a non-empty ToolTip.
                                    ccbx.ToolTipTxt(fieldpos.ToolTip, true);
                                }
                            }

                            // a_checkedcomboboxes records each checked combo box.
                            a_checkedcomboboxes.Add(ccbx);
                            // a_labels is given the label even when it is null.
                            a_labels.Add(label);
                            det_contr.Controls.Add(label);
                            ccbx.TabIndex = i_tabindex;
                            // The Tag is assigned right after the control is added, as with the
                            // plain lookup.
                            det_contr.Controls.Add(ccbx);
                            ccbx.Tag = p_control_data;

                            label = null;
                            ccbx = null;
                        }
                        else if (fieldpos.FieldType.Length > 7 && fieldpos.FieldType.ToUpper().Substring(0, 8) == "LISTEBOX")
                        {
                            // 
                            // LISTEBOX
                            //

                            cJTListBox listbox = null;
                            // Stays null when there is no caption.
                            cJTLabel label = null;

                            if (fieldpos.FieldText.Length > 0)
                            {
                                // The caption label for the list box. Its text is set through
                                // PromptText.
                                label = new cJTLabel();
                                label.Name = "LABEL_" + fieldpos.ControlName;
                                if (b_localfont)
                                {
                                    label.Font = p_fieldfont;
                                }
                                label.Left = fieldpos.XPosLabel;
                                label.Top = fieldpos.YPosLabel;
                                label.Width = fieldpos.WidthLabel;
                                label.Height = fieldpos.HeightLabel;
                                label.PromptText = fieldpos.FieldText;
                            }

                            // The list box fills its items from LOVSQL itself. It has no data
                            // binding, no cControl Tag and no read-only handling.
                            listbox = new cJTListBox(activeconn, fieldpos.LOVSQL);

                            if (b_localfont)
                            {
                                // The list box takes the entry font.
                                listbox.Font = p_fieldfont;
                            }
                            // The list box is placed and sized by the data coordinates.
                            listbox.Left = fieldpos.XPosData;
                            listbox.Top = fieldpos.YPosData;
                            listbox.Width = fieldpos.WidthData;
                            listbox.Height = fieldpos.HeightData;
                            // The list box is named after the field.
                            listbox.Name = fieldpos.FieldName;
                            // Several items may be selected at once with Shift and Ctrl.
                            listbox.SelectionMode = SelectionMode.MultiExtended;

                            if (fieldpos.MandatoryField == "J")
                            {
                                // A mandatory list box only gets the colour. There is no Mandatory
                                // flag on this control here.
                                listbox.BackColor = BackColor_Mandatory;
                            }

                            // a_listboxes records each list box.
                            a_listboxes.Add(listbox);
                            // a_labels is given the label even when it is null.
                            a_labels.Add(label);
                            det_contr.Controls.Add(label);
                            // The list box takes the current tab index.
                            listbox.TabIndex = i_tabindex;
                            // The list box is added after its label.
                            det_contr.Controls.Add(listbox);

                            label = null;
                            listbox = null;
                        }
                        else if (fieldpos.FieldType.Length > 14 && (fieldpos.FieldType.ToUpper().Substring(0, 15) == "SPECIALCOMBOBOX" || fieldpos.FieldType.ToUpper().Substring(0, 15) == "COMBOBOXSPECIAL"))
                        {
                            // 
                            // SPECIALCOMBOBOX
                            //

                            cJTPopupContainerEdit scbx = null;
                            // Stays null when there is no caption.
                            cJTLabel label = null;

                            if (fieldpos.FieldText.Length > 0)
                            {
                                // The caption label for the popup editor. Its text is set through
                                // PromptText.
                                label = new cJTLabel();
                                label.Name = "LABEL_" + fieldpos.ControlName;
                                if (b_localfont)
                                {
                                    label.Font = p_fieldfont;
                                }
                                label.Left = fieldpos.XPosLabel;
                                label.Top = fieldpos.YPosLabel;
                                label.Width = fieldpos.WidthLabel;
                                label.Height = fieldpos.HeightLabel;
                                label.PromptText = fieldpos.FieldText;
                            }

                            if (b_databind)
                            {
                                // Any special combo box is marked bound when data binding is on.
                                // There is no test on the exact type or on "_NODB" here.
                                b_fieldbound = true;
                            }
                            // Built after the bound flag is set, so the tag records the binding
                            // state from the start.
                            cControl p_control_data = new cControl(s_tabname, fieldpos.FieldName, b_fieldbound, fieldpos.FieldType,
                                                                    fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType,
                                                                    fieldpos.ValidateSQL, fieldpos.MandatoryField,
                                                                    fieldpos.UpdateAllowedField, null, fieldpos.DefaultValue);
                            p_control_data.FieldCaption = fieldpos.FieldText;
                            p_control_data.ControlName = fieldpos.ControlName;
                            // The popup editor is built from the control data alone. No DataSet is
                            // passed.
                            scbx = new cJTPopupContainerEdit(activeconn, p_control_data);

                            if (b_localfont)
                            {
                                // The font is applied after construction.
                                scbx.Font = p_fieldfont;
                            }
                            // The editor is placed and sized by the data coordinates.
                            scbx.Left = fieldpos.XPosData;
                            scbx.Top = fieldpos.YPosData;
                            scbx.Width = fieldpos.WidthData;
                            scbx.Height = fieldpos.HeightData;
                            scbx.Name = fieldpos.FieldName;
                            // The editor accepts a null value.
                            scbx.Properties.AllowNullInput = DefaultBoolean.True;

                            if (b_databind)
                            {
                                if (b_binddataonbuild)
                                {
                                    // Binds EditValue to the named column of s_tabname.
                                    scbx.DataBindings.Add("EditValue", ds_object, s_tabname + "." + fieldpos.FieldName);
                                }
                                b_fieldbound = true;
                            }
                            if (fieldpos.MandatoryField == "J")
                            {
                                // The mandatory colour goes on the control itself.
                                scbx.BackColor = BackColor_Mandatory;
                                // The Mandatory flag marks the field as required.
                                scbx.Mandatory = true;
                            }
                            if (cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO" || b_readonly
                                || b_panelreadonly)
                            {
                                // Read-only is set on Properties.
                                scbx.Properties.ReadOnly = true;
                            }

                            if (fieldpos.ToolTip != null)
                            {
                                if (fieldpos.ToolTip.Length > 0)
                                {
                                    // A tooltip is set only for a non-empty ToolTip.
                                    scbx.ToolTipTxt(fieldpos.ToolTip, true);
                                }
                            }


                            // Unlike the other editors, the special combo box is not added to
                            // a_labels.
                            a_specialcomboboxes.Add(scbx);
                            det_contr.Controls.Add(label);
                            // The editor takes the current tab index.
                            scbx.TabIndex = i_tabindex;
                            det_contr.Controls.Add(scbx);
                            // The Tag is the same control data object the constructor received.
                            scbx.Tag = p_control_data;

                            label = null;
                            scbx = null;
                        }
                        else if (fieldpos.FieldType.StartsWith("GRIDLOOKUPEDIT"))
                        {
                            cJTGridLookUpEditor butedit = null;
                            // Stays null when there is no caption.
                            cJTLabel label = null;

                            if (fieldpos.FieldText.Length > 0)
                            {
                                // The caption label for the grid lookup. Its text is set through
                                // PromptText.
                                label = new cJTLabel();
                                label.Name = "LABEL_" + fieldpos.ControlName;
                                if (b_localfont)
                                {
                                    label.Font = p_fieldfont;
                                }
                                label.Left = fieldpos.XPosLabel;
                                label.Top = fieldpos.YPosLabel;
                                label.Width = fieldpos.WidthLabel;
                                label.Height = fieldpos.HeightLabel;
                                label.PromptText = fieldpos.FieldText;
                            }

                            if (b_databind)
                            {
                                // As with special combo boxes, any grid lookup counts as bound
                                // when binding is on.
                                b_fieldbound = true;
                            }
                            cControl p_control_data = new cControl(s_tabname, fieldpos.FieldName, b_fieldbound, fieldpos.FieldType, fieldpos.LOVType,
                                fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField,
                                fieldpos.UpdateAllowedField, null, fieldpos.DefaultValue);
                            p_control_data.FieldCaption = fieldpos.FieldText;
                            p_control_data.ControlName = fieldpos.ControlName;
                            // Built from the control data alone, which was completed just above.
                            butedit = new cJTGridLookUpEditor(activeconn, p_control_data);
                            if (b_localfont)
                            {
                                // The font is applied after construction.
                                butedit.Font = p_fieldfont;
                            }
                            // The editor is placed and sized by the data coordinates.
                            butedit.Left = fieldpos.XPosData;
                            butedit.Top = fieldpos.YPosData;
                            butedit.Width = fieldpos.WidthData;
                            butedit.Height = fieldpos.HeightData;
                            butedit.Name = fieldpos.FieldName;
                            // The editor accepts a null value.
                            butedit.Properties.AllowNullInput = DefaultBoolean.True;

                            if (b_databind)
                            {
                                if (b_binddataonbuild)
                                {
                                    // Binds EditValue to the named column of s_tabname.
                                    butedit.DataBindings.Add("EditValue", ds_object, s_tabname + "." + fieldpos.FieldName);
                                }
                                b_fieldbound = true;

                            }
                            if (fieldpos.MandatoryField == "J")
                            {
                                // The mandatory colour goes on the control itself.
                                butedit.BackColor = BackColor_Mandatory;
                                butedit.Mandatory = true;
                            }
                            if (cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO" || b_readonly
                            || b_panelreadonly)
                            {
                                // Read-only is set on Properties. This branch sets no tooltip and
                                // records the editor in no per-kind list.
                                butedit.Properties.ReadOnly = true;
                            }

                            // The label is added before the editor.
                            det_contr.Controls.Add(label);
                            butedit.TabIndex = i_tabindex;
                            // The editor is added to the container before its Tag is set.
                            det_contr.Controls.Add(butedit);

                            // The Tag is set after the editor is added to the container.
                            butedit.Tag = p_control_data;

                            label = null;
                            butedit = null;

                        }
                        else if (fieldpos.FieldType.Length > 5 && fieldpos.FieldType.ToUpper().Substring(0, 6) == "TEKST2")
                        {
                            //
                            // Tekstfelt
                            //

                            cJTMemoEdit textedit = null;
                            // Stays null when there is no caption.
                            cJTLabel label = null;
                            // converted refers to the same memo editor as textedit. Both names are
                            // used for one object.
                            cJTMemoEdit converted = null;

                            if (fieldpos.FieldText.Length > 0)
                            {
                                // The caption label for the memo field. Its text is set through
                                // PromptText.
                                label = new cJTLabel();
                                label.Name = "LABEL_" + fieldpos.ControlName;
                                if (b_localfont)
                                {
                                    label.Font = p_fieldfont;
                                }
                                label.Left = fieldpos.XPosLabel;
                                label.Top = fieldpos.YPosLabel;
                                label.Width = fieldpos.WidthLabel;
                                label.Height = fieldpos.HeightLabel;
                                label.PromptText = fieldpos.FieldText;

                                // In this branch the label is added at once, before the editor is
                                // even created.
                                det_contr.Controls.Add(label);
                                label = null;
                            }

                            // A multi-line memo editor is used for TEKST2 types.
                            textedit = new cJTMemoEdit();
                            if (b_localfont)
                            {
                                // The memo editor takes the entry font.
                                textedit.Font = p_fieldfont;
                            }
                            // The editor is placed and sized by the data coordinates.
                            textedit.Left = fieldpos.XPosData;
                            textedit.Top = fieldpos.YPosData;
                            textedit.Width = fieldpos.WidthData;
                            textedit.Height = fieldpos.HeightData;
                            // The editor is named after the field.
                            textedit.Name = fieldpos.FieldName;

                            converted = textedit;

                            if (b_databind)
                            {
                                // Types starting "DSP" are display-only: never bound and always
                                // read-only. Substring(0, 3) needs at least three characters,
                                // which every TEKST2 type has.
                                if (fieldpos.FieldType.Substring(0, 3) != "DSP")
                                {
                                    if (fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                                    {
                                        if (b_binddataonbuild)
                                        {
                                            // Binds EditValue to the named column of s_tabname.
                                            converted.DataBindings.Add("EditValue", ds_object, s_tabname + "." + fieldpos.FieldName);
                                        }

                                        // Marked bound even when the binding is added later.
                                        b_fieldbound = true;
                                    }
                                    // skrivebeskyttet indhold
                                    if (fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3, 3) == "_RO")
                                    {
                                        // With binding on, "_RO" also takes the memo out of the
                                        // tab order.
                                        converted.Properties.ReadOnly = true;
                                        converted.TabStop = false;
                                    }
                                }
                                else
                                {
                                    // A "DSP" type is made read-only and removed from the tab
                                    // order.
                                    converted.Properties.ReadOnly = true;
                                    converted.TabStop = false;
                                }


                            }
                            // Exact "TEKST2" forces upper case and exact "tekst2" forces lower
                            // case. Any suffix, such as _RO, leaves casing unchanged.
                            if (fieldpos.FieldType == "TEKST2")
                            {
                                converted.Properties.CharacterCasing = CharacterCasing.Upper;
                            }
                            else if (fieldpos.FieldType == "tekst2")
                            {
                                // "tekst2" only matches in this exact lower-case form, so it gives
                                // lower-case input.
                                converted.Properties.CharacterCasing = CharacterCasing.Lower;
                            }

                            if (fieldpos.MandatoryField == "J")
                            {
                                // The colour goes on Properties.Appearance.
                                converted.Properties.Appearance.BackColor = BackColor_Mandatory;
                                // The Mandatory flag marks the memo as required.
                                converted.Mandatory = true;
                            }
                            if (fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO" || cStartData.JTReadOnly || b_readonly
                                || b_panelreadonly)
                            {
                                // The general read-only rule. It does not touch the tab stop.
                                converted.Properties.ReadOnly = true;
                            }

                            if (fieldpos.ToolTip != null)
                            {
                                if (fieldpos.ToolTip.Length > 0)
                                {
                                    // A tooltip is set only for a non-empty ToolTip.
                                    converted.ToolTipTxt(fieldpos.ToolTip, true);
                                }
                            }

                            // a_memoedits records each memo editor. Its tag has no DefaultValue.
                            a_memoedits.Add(converted);
                            converted.Tag = new cControl(s_tabname, fieldpos.FieldName, b_fieldbound, fieldpos.FieldType, fieldpos.LOVType,
                                                         fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField,
                                                         fieldpos.UpdateAllowedField);
                            ((cControl)converted.Tag).FieldCaption = fieldpos.FieldText;
                            ((cControl)converted.Tag).ControlName = fieldpos.ControlName;
                            // The memo takes the current tab index.
                            converted.TabIndex = i_tabindex;
                            // The memo is added to the container after its Tag is set.
                            det_contr.Controls.Add(converted);

                        }
                        else if (fieldpos.FieldType.Length > 11 && fieldpos.FieldType.ToUpper().Substring(0, 12) == "TEKST_BUTTON")
                        {
                            //
                            // Tekstfelt
                            //

                            cJTButtonEdit textedit = null;
                            // Stays null when there is no caption.
                            cJTLabel label = null;

                            if (fieldpos.FieldText.Length > 0)
                            {
                                // The caption label for the button editor. Its text is set through
                                // PromptText.
                                label = new cJTLabel();
                                label.Name = "LABEL_" + fieldpos.ControlName;
                                if (b_localfont)
                                {
                                    label.Font = p_fieldfont;
                                }
                                label.Left = fieldpos.XPosLabel;
                                label.Top = fieldpos.YPosLabel;
                                label.Width = fieldpos.WidthLabel;
                                label.Height = fieldpos.HeightLabel;
                                label.PromptText = fieldpos.FieldText;

                                // The label is added at once, before the editor is created.
                                det_contr.Controls.Add(label);

                                label = null;
                            }

                            // This editor is never bound in this branch, so b_fieldbound stays
                            // false and its tag records it as unbound.
                            textedit = new cJTButtonEdit();

                            if (b_localfont)
                            {
                                // The editor takes the entry font.
                                textedit.Font = p_fieldfont;
                            }
                            // The editor is placed and sized by the data coordinates.
                            textedit.Left = fieldpos.XPosData;
                            textedit.Top = fieldpos.YPosData;
                            textedit.Width = fieldpos.WidthData;
                            textedit.Height = fieldpos.HeightData;
                            // The editor is named after the field.
                            textedit.Name = fieldpos.FieldName;

                            if (cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO" || b_readonly
                                || b_panelreadonly)
                            {
                                // Read-only only through the general rule, since there is no
                                // binding-dependent "_RO" step here.
                                textedit.Properties.ReadOnly = true;
                            }

                            if (fieldpos.ToolTip != null)
                            {
                                if (fieldpos.ToolTip.Length > 0)
                                {
                                    // A tooltip is set only for a non-empty ToolTip.
                                    textedit.ToolTipTxt(fieldpos.ToolTip, true);
                                }
                            }


                            // a_detachedbuttonedits is kept apart from a_buttonedits, which holds
                            // the formatted and URL editors.
                            a_detachedbuttonedits.Add(textedit);
                            textedit.Tag = new cControl(s_tabname, fieldpos.FieldName, b_fieldbound, fieldpos.FieldType, fieldpos.LOVType,
                                                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField,
                                                        fieldpos.UpdateAllowedField);
                            ((cControl)textedit.Tag).FieldCaption = fieldpos.FieldText;
                            ((cControl)textedit.Tag).ControlName = fieldpos.ControlName;
                            // The editor takes the current tab index.
                            textedit.TabIndex = i_tabindex;
                            // The editor is added after its Tag is set.
                            det_contr.Controls.Add(textedit);



                        }
                        else if (fieldpos.FieldType.Length > 14 && fieldpos.FieldType.ToUpper().Substring(0, 15) == "TEKST_FORMATTED")
                        {
                            //
                            // Formatted text
                            //

                            cJTCodeTextEdit textedit = null;
                            // Stays null when there is no caption.
                            cJTLabel label = null;

                            if (fieldpos.FieldText.Length > 0)
                            {
                                // The caption label for the formatted text editor. Its text is set
                                // through PromptText.
                                label = new cJTLabel();
                                label.Name = "LABEL_" + fieldpos.ControlName;
                                if (b_localfont)
                                {
                                    label.Font = p_fieldfont;
                                }
                                label.Left = fieldpos.XPosLabel;
                                label.Top = fieldpos.YPosLabel;
                                label.Width = fieldpos.WidthLabel;
                                label.Height = fieldpos.HeightLabel;
                                label.PromptText = fieldpos.FieldText;

                                // The label is added at once, before the editor is created.
                                det_contr.Controls.Add(label);

                                label = null;
                            }

                            if (b_databind)
                            {
                                if (fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                                {
                                    // Marked bound before the cControl is built, so the tag
                                    // already reports the binding added further down.
                                    b_fieldbound = true;
                                }
                            }

                            cControl p_control_data = new cControl(s_tabname, fieldpos.FieldName, b_fieldbound, fieldpos.FieldType,
                                                                    fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType,
                                                                    fieldpos.ValidateSQL, fieldpos.MandatoryField,
                                                                    fieldpos.UpdateAllowedField);
                            // ControlName, EventType and caption are all set before the control
                            // data reaches the constructor.
                            p_control_data.ControlName = fieldpos.ControlName;
                            // The entry's ListType is stored as the event type of the control
                            // data.
                            p_control_data.EventType = fieldpos.ListType;
                            p_control_data.FieldCaption = fieldpos.FieldText;

                            // The editor is built from the completed control data.
                            textedit = new cJTCodeTextEdit(activeconn, p_control_data);
                            if (b_localfont)
                            {
                                // The font is applied after construction.
                                textedit.Font = p_fieldfont;
                            }
                            // The editor is placed and sized by the data coordinates.
                            textedit.Left = fieldpos.XPosData;
                            textedit.Top = fieldpos.YPosData;
                            textedit.Width = fieldpos.WidthData;
                            textedit.Height = fieldpos.HeightData;
                            // This editor is named after ControlName, not FieldName, unlike the
                            // other editors. Lookups by field name will not find it.
                            textedit.Name = fieldpos.ControlName;

                            if (b_databind)
                            {
                                if (fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                                {
                                    if (b_binddataonbuild)
                                    {
                                        // Binds EditValue to the named column of s_tabname.
                                        textedit.DataBindings.Add("EditValue", ds_object, s_tabname + "." + fieldpos.FieldName);
                                    }
                                    b_fieldbound = true;
                                }
                                if (fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3, 3) == "_RO")
                                {
                                    // With binding on, "_RO" also removes the editor from the tab
                                    // order.
                                    textedit.Properties.ReadOnly = true;
                                    textedit.TabStop = false;
                                }
                            }

                            // General formatting
                            // Right aligned, for all numbers  (TEKST_FORMAT_NUMBER, TEKST_FORMAT_NUMBER_CUR)
                            if (fieldpos.FieldType.ToUpper().Contains("_NUMBER"))
                            {
                                // For example, "TEKST_FORMATTED_NUMBER_CUR" matches both this test
                                // and the "_CUR" test below, so it is right-aligned and also shows
                                // an empty text for null.
                                textedit.Properties.Appearance.Options.UseTextOptions = true;
                                textedit.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                            }
                            // Right aligned, empty null text (TEKST_FORMAT_CUR)
                            if (fieldpos.FieldType.ToUpper().Contains("_CUR"))
                            {
                                // Null is allowed and shown as empty text, so an unset amount
                                // appears blank.
                                textedit.Properties.AllowNullInput = DefaultBoolean.True;
                                textedit.Properties.Appearance.Options.UseTextOptions = true;
                                textedit.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                                textedit.Properties.NullText = "";
                            }

                            if (fieldpos.FieldType.IndexOf("HEADER") > -1)
                            {
                                // no border, readonly, no Tabstop, same backcolor as details, left aligned
                                textedit.BorderStyle = BorderStyles.NoBorder;
                                // A "HEADER" type is always read-only and outside the tab order,
                                // even in a search form.
                                textedit.Properties.ReadOnly = true;
                                textedit.TabStop = false;
                                // Takes the container's colour, so the header blends into the
                                // panel background.
                                textedit.BackColor = det_contr.BackColor;
                                textedit.Properties.Appearance.Options.UseTextOptions = true;
                                textedit.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                            }


                            if (fieldpos.MandatoryField == "J")
                            {
                                // The colour goes on Properties.Appearance.
                                textedit.Properties.Appearance.BackColor = BackColor_Mandatory;
                                // The Mandatory flag marks the editor as required.
                                textedit.Mandatory = true;
                            }
                            if (cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO" || b_readonly
                                || b_panelreadonly)
                            {
                                // The general read-only rule is applied before the handler test
                                // below.
                                textedit.Properties.ReadOnly = true;
                            }

                            // In Search mode the editor switches to its search behaviour.
                            if (s_formmode == "Search")
                            {
                                textedit.SetSearchMode();
                            }

                            if (fieldpos.ToolTip != null)
                            {
                                if (fieldpos.ToolTip.Length > 0)
                                {
                                    // A tooltip is set only for a non-empty ToolTip.
                                    textedit.ToolTipTxt(fieldpos.ToolTip, true);
                                }
                            }

                            // The button click handler is attached only to editable fields. This
                            // test must come after every read-only rule above, or read-only
                            // editors would get the handler.
                            if (textedit.Properties.ReadOnly == false)
                            {
                                textedit.jtbuttoneditclick += new EventHandler(txb_detfield_jtbuttoneditclick);
                            }
                            // a_buttonedits is shared with the URL editors further down.
                            a_buttonedits.Add(textedit);

                            // The Tag is the control data object the constructor already holds.
                            textedit.Tag = p_control_data;

                            // The editor takes the current tab index.
                            textedit.TabIndex = i_tabindex;
                            // The editor is added last.
                            det_contr.Controls.Add(textedit);

                        }
                        else if (fieldpos.FieldType.Length > 7 && fieldpos.FieldType.ToUpper().Substring(0, 8) == "TEKSTMRU")
                        {
                            // 
                            // MRUTEXT
                            //

                            cJTMRUEdit mru = null;
                            // Stays null when there is no caption.
                            cJTLabel label = null;

                            if (fieldpos.FieldText.Length > 0)
                            {
                                // The caption label for the recent-entry editor. Its text is set
                                // through PromptText.
                                label = new cJTLabel();
                                label.Name = "LABEL_" + fieldpos.ControlName;
                                if (b_localfont)
                                {
                                    label.Font = p_fieldfont;
                                }
                                label.Left = fieldpos.XPosLabel;
                                label.Top = fieldpos.YPosLabel;
                                label.Width = fieldpos.WidthLabel;
                                label.Height = fieldpos.HeightLabel;
                                label.PromptText = fieldpos.FieldText;

                                // The label is added at once, before the editor is created.
                                det_contr.Controls.Add(label);

                                label = null;
                            }

                            // The editor receives LOVSQL and the connection directly in its
                            // constructor.
                            mru = new cJTMRUEdit(activeconn, fieldpos.LOVSQL);
                            // Entering the editor goes to txb_MRUfield_Enter.
                            mru.Enter += new EventHandler(txb_MRUfield_Enter);

                            if (b_localfont)
                            {
                                // The editor takes the entry font.
                                mru.Font = p_fieldfont;
                            }
                            // The editor is placed and sized by the data coordinates.
                            mru.Left = fieldpos.XPosData;
                            mru.Top = fieldpos.YPosData;
                            mru.Width = fieldpos.WidthData;
                            mru.Height = fieldpos.HeightData;
                            mru.Name = fieldpos.FieldName;

                            if (b_databind)
                            {
                                if (fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                                {
                                    if (b_binddataonbuild)
                                    {
                                        // Binds EditValue to the named column of s_tabname.
                                        mru.DataBindings.Add("EditValue", ds_object, s_tabname + "." + fieldpos.FieldName);
                                    }
                                    // Marked bound even when the binding is added later.
                                    b_fieldbound = true;
                                }
                            }

                            if (fieldpos.MandatoryField == "J")
                            {
                                // The mandatory colour goes on the control itself.
                                mru.BackColor = BackColor_Mandatory;
                                // The Mandatory flag marks the field as required.
                                mru.Mandatory = true;
                            }
                            if (cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO" || b_readonly
                                || b_panelreadonly)
                            {
                                // Read-only is set on Properties, so the editor stays in the tab
                                // order.
                                mru.Properties.ReadOnly = true;
                            }

                            // Only the exact type "TEKSTMRU" is upper-cased.
                            if (fieldpos.FieldType == "TEKSTMRU")
                            {
                                mru.Properties.CharacterCasing = CharacterCasing.Upper;
                            }


                            // a_mruedits records each of these editors.
                            a_mruedits.Add(mru);

                            det_contr.Controls.Add(label);
                            // The editor takes the current tab index.
                            mru.TabIndex = i_tabindex;
                            // The Tag is assigned after the editor is added, and it has no
                            // DefaultValue.
                            det_contr.Controls.Add(mru);
                            mru.Tag = new cControl(s_tabname, fieldpos.FieldName, b_fieldbound, fieldpos.FieldType, fieldpos.LOVType,
                                                    fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField,
                                                    fieldpos.UpdateAllowedField);
                            ((cControl)mru.Tag).FieldCaption = fieldpos.FieldText;
                            ((cControl)mru.Tag).ControlName = fieldpos.ControlName;

                            label = null;
                            mru = null;
                        }
                        else if (fieldpos.FieldType.Length > 7 && fieldpos.FieldType.ToUpper().Substring(0, 8) == "URLFIELD")
                        {
                            // 
                            // URLFIELD   HYPERLINK INSIDE  EDITFIELD
                            //

                            cJTCodeTextEdit butedit = null;
                            // Stays null when there is no caption.
                            cJTLabel label = null;

                            if (fieldpos.FieldText.Length > 0)
                            {
                                // The caption label for the URL field. Its text is set through
                                // PromptText.
                                label = new cJTLabel();
                                label.Name = "LABEL_" + fieldpos.ControlName;
                                if (b_localfont)
                                {
                                    label.Font = p_fieldfont;
                                }
                                label.Left = fieldpos.XPosLabel;
                                label.Top = fieldpos.YPosLabel;
                                label.Width = fieldpos.WidthLabel;
                                label.Height = fieldpos.HeightLabel;
                                label.PromptText = fieldpos.FieldText;

                                // The label is added at once, before the editor is created.
                                det_contr.Controls.Add(label);

                                label = null;
                            }

                            if (b_databind)
                            {
                                if (fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                                {
                                    // Marked bound before the cControl is built, so the tag
                                    // already carries the binding state.
                                    b_fieldbound = true;
                                }
                            }

                            cControl p_control_data = new cControl(s_tabname, fieldpos.FieldName, b_fieldbound, fieldpos.FieldType,
                                                                    fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType,
                                                                    fieldpos.ValidateSQL, fieldpos.MandatoryField,
                                                                    fieldpos.UpdateAllowedField);
                            p_control_data.ControlName = fieldpos.ControlName;
                            // As in the formatted editor, ListType becomes the event type of the
                            // control data.
                            p_control_data.EventType = fieldpos.ListType;
                            p_control_data.FieldCaption = fieldpos.FieldText;

                            butedit = new cJTCodeTextEdit(activeconn, p_control_data);
                            // The Tag is set here, before the field is added, because the
                            // constructor and the handler both use the same cControl.
                            butedit.Tag = p_control_data;

                            // Spc. url indhold (til rapparam)
                            butedit.AddButton("mapSmall", "ShowURL");
                            // SetSearchMode is called whatever s_formmode is, unlike the formatted
                            // editor, which calls it only in Search mode.
                            butedit.SetSearchMode();
                            // The click handler is attached before the read-only rule runs, so
                            // read-only URL fields keep it.
                            butedit.jtbuttoneditclick += new EventHandler(txb_url_jtbuttoneditclick);


                            if (b_localfont)
                            {
                                // The font is applied after construction.
                                butedit.Font = p_fieldfont;
                            }
                            // The editor is placed and sized by the data coordinates.
                            butedit.Left = fieldpos.XPosData;
                            butedit.Top = fieldpos.YPosData;
                            butedit.Width = fieldpos.WidthData;
                            butedit.Height = fieldpos.HeightData;
                            // Unlike the formatted editor, the URL editor is named after the
                            // field.
                            butedit.Name = fieldpos.FieldName;

                            if (b_databind)
                            {
                                if (fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                                {
                                    if (b_binddataonbuild)
                                    {
                                        // Binds EditValue to the named column of s_tabname.
                                        butedit.DataBindings.Add("EditValue", ds_object, s_tabname + "." + fieldpos.FieldName);
                                    }
                                    b_fieldbound = true;
                                }
                            }

                            if (fieldpos.MandatoryField == "J")
                            {
                                // The mandatory colour goes on the control itself.
                                butedit.BackColor = BackColor_Mandatory;
                                // The Mandatory flag marks the field as required.
                                butedit.Mandatory = true;
                            }
                            if (cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO" || b_readonly
                                || b_panelreadonly)
                            {
                                // Read-only is set on Properties.
                                butedit.Properties.ReadOnly = true;
                            }

                            // a_buttonedits is shared with the formatted text editors.
                            a_buttonedits.Add(butedit);

                            det_contr.Controls.Add(label);
                            // The editor takes the current tab index.
                            butedit.TabIndex = i_tabindex;
                            // The editor is added after its label.
                            det_contr.Controls.Add(butedit);

                            label = null;
                            butedit = null;

                        }
                        else
                        {
                            //
                            // Tekstfelt
                            //

                            cJTTextEdit editform = null;
                            // Stays null when there is no caption.
                            cJTLabel label = null;

                            if (fieldpos.FieldText.Length > 0)
                            {
                                // The caption label for the plain text field. Its text is set
                                // through PromptText.
                                label = new cJTLabel();
                                label.Name = "LABEL_" + fieldpos.ControlName;
                                if (b_localfont)
                                {
                                    label.Font = p_fieldfont;
                                }
                                label.Left = fieldpos.XPosLabel;
                                label.Top = fieldpos.YPosLabel;
                                label.Width = fieldpos.WidthLabel;
                                label.Height = fieldpos.HeightLabel;
                                label.PromptText = fieldpos.FieldText;

                                // The label is added at once, before the editor is created.
                                det_contr.Controls.Add(label);

                                label = null;
                            }

                            // Every type not matched earlier lands here as a plain text editor.
                            // This includes a DETAIL type when s_panobjid is null, and
                            // GRIDLOOKUPEDIT written in lower case, since that test is
                            // case-sensitive.
                            editform = new cJTTextEdit();

                            if (b_localfont)
                            {
                                // The editor takes the entry font.
                                editform.Font = p_fieldfont;
                            }
                            // The editor is placed and sized by the data coordinates.
                            editform.Left = fieldpos.XPosData;
                            editform.Top = fieldpos.YPosData;
                            editform.Width = fieldpos.WidthData;
                            editform.Height = fieldpos.HeightData;
                            // The editor is named after the field.
                            editform.Name = fieldpos.FieldName;

                            if (b_databind)
                            {
                                // Substring(0, 3) and Substring(Length - 3) need a type of at
                                // least three characters. A shorter type throws, and the catch
                                // below then clears the container.
                                if (fieldpos.FieldType.Substring(0, 3) != "DSP")
                                {
                                    if (fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                                    {
                                        if (b_binddataonbuild)
                                        {
                                            // Binds EditValue to the named column of s_tabname.
                                            editform.DataBindings.Add("EditValue", ds_object, s_tabname + "." + fieldpos.FieldName);
                                        }
                                        // Marked bound even when the binding is added later.
                                        b_fieldbound = true;
                                    }
                                    // skrivebeskyttet indhold
                                    if (fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3, 3) == "_RO")
                                    {
                                        // With binding on, "_RO" also removes the editor from the
                                        // tab order.
                                        editform.Properties.ReadOnly = true;
                                        editform.TabStop = false;
                                    }
                                }
                                else
                                {
                                    // "DSP" types are never bound and are always read-only.
                                    editform.Properties.ReadOnly = true;
                                    editform.TabStop = false;
                                }
                            }
                            // Right align NUMBER fields
                            if (fieldpos.FieldType.StartsWith("NUMBER"))
                            {
                                // The "NUMBER" test is case-sensitive and applies before any mask
                                // is chosen.
                                editform.Properties.Appearance.Options.UseTextOptions = true;
                                editform.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                            }

                            // Only the first matching format applies: HEADER, then CUR, DEC1,
                            // DEC2, DEC3 and DATO. A type containing both "CUR" and "DEC3" is
                            // formatted as currency.
                            if (fieldpos.FieldType.IndexOf("HEADER") > -1)
                            {
                                // no border, readonly, no Tabstop, same backcolor as details, left aligned
                                editform.BorderStyle = BorderStyles.NoBorder;
                                // For example, "DSP_HEADER" takes this branch and gets no numeric
                                // or date mask.
                                editform.Properties.ReadOnly = true;
                                editform.TabStop = false;
                                // Takes the container's colour, so the header blends into the
                                // panel background.
                                editform.BackColor = det_contr.BackColor;
                                editform.Properties.Appearance.Options.UseTextOptions = true;
                                editform.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                            }
                            else if (fieldpos.FieldType.IndexOf("CUR") > -1)
                            {
                                // no account of locale, aligned right
                                editform.Properties.AllowNullInput = DefaultBoolean.True;
                                editform.Properties.Appearance.Options.UseTextOptions = true;
                                editform.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                                editform.Properties.NullText = "";
                                // A numeric mask keeps the user to number input.
                                editform.Properties.Mask.MaskType = MaskType.Numeric;
                                // "n2" shows two decimals with the culture's group separator. For
                                // example, 1234.5 is displayed as 1,234.50 in an English culture.
                                editform.Properties.Mask.EditMask = "n2";
                                // The mask also decides how the value is displayed when the editor
                                // is not focused.
                                editform.Properties.Mask.UseMaskAsDisplayFormat = true;
                            }
                            else if (fieldpos.FieldType.IndexOf("DEC1") > -1)
                            {
                                // no account of locale, aligned right
                                editform.Properties.AllowNullInput = DefaultBoolean.True;
                                editform.Properties.Appearance.Options.UseTextOptions = true;
                                editform.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                                editform.Properties.NullText = "";
                                editform.Properties.Mask.MaskType = MaskType.Numeric;
                                // "n1" shows one decimal. For example, 1234.56 shows as 1,234.6 in
                                // an English culture.
                                editform.Properties.Mask.EditMask = "n1";
                                editform.Properties.Mask.UseMaskAsDisplayFormat = true;
                            }
                            else if (fieldpos.FieldType.IndexOf("DEC2") > -1)
                            {
                                // no account of locale, aligned right
                                editform.Properties.AllowNullInput = DefaultBoolean.True;
                                editform.Properties.Appearance.Options.UseTextOptions = true;
                                editform.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                                editform.Properties.NullText = "";
                                editform.Properties.Mask.MaskType = MaskType.Numeric;
                                // "n2" is the same pattern as for currency types, but DEC2 is only
                                // reached when "CUR" did not match.
                                editform.Properties.Mask.EditMask = "n2";
                                editform.Properties.Mask.UseMaskAsDisplayFormat = true;
                            }
                            else if (fieldpos.FieldType.IndexOf("DEC3") > -1)
                            {
                                // no account of locale, aligned right
                                editform.Properties.AllowNullInput = DefaultBoolean.True;
                                editform.Properties.Appearance.Options.UseTextOptions = true;
                                editform.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                                editform.Properties.NullText = "";
                                editform.Properties.Mask.MaskType = MaskType.Numeric;
                                // "n3" shows three decimals. For example, 2.5 is shown as 2.500.
                                editform.Properties.Mask.EditMask = "n3";
                                editform.Properties.Mask.UseMaskAsDisplayFormat = true;
                            }
                            else if (fieldpos.FieldType.IndexOf("DATO") > -1 && fieldpos.FieldType != "SEARCH_DATO")
                            {
                                // dato format
                                editform.Properties.Mask.MaskType = MaskType.DateTime;
                                // "d" is the culture's short date pattern. For example, "DSP_DATO"
                                // reaches this branch and gets a date mask, while the exact type
                                // "SEARCH_DATO" is left unmasked.
                                editform.Properties.Mask.EditMask = "d";
                                editform.Properties.Mask.UseMaskAsDisplayFormat = true;
                            }

                            // Display-only fields are read-only
                            if (fieldpos.FieldType.Substring(0, 3) == "DSP")
                            {
                                // Unlike the test inside the binding block, this one runs whether
                                // or not binding is on.
                                editform.Properties.ReadOnly = true;
                                editform.TabStop = false;
                            }

                            if (fieldpos.MandatoryField == "J")
                            {
                                // The mandatory colour goes on the control itself.
                                editform.BackColor = BackColor_Mandatory;
                                // The Mandatory flag marks the field as required.
                                editform.Mandatory = true;
                            }
                            if (cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO" || b_readonly
                                || b_panelreadonly)
                            {
                                // The general read-only rule. It does not touch the tab stop.
                                editform.Properties.ReadOnly = true;
                            }
                            // Casing is forced only for these exact types. TEKST_RO or any other
                            // suffixed type keeps the casing the user types.
                            if (fieldpos.FieldType == "TEKST" || fieldpos.FieldType == "TEKST_NODB")
                            {
                                // Both the plain and the "_NODB" upper-case types force upper-case
                                // input.
                                editform.Properties.CharacterCasing = CharacterCasing.Upper;
                            }
                            else if (fieldpos.FieldType == "tekst" || fieldpos.FieldType == "tekst_NODB")
                            {
                                // The lower-case spellings force lower-case input.
                                editform.Properties.CharacterCasing = CharacterCasing.Lower;
                            }

                            // a_txb_tags records each plain text editor.
                            a_txb_tags.Add(editform);

                            // The text tag includes DefaultValue and is built after the bound flag
                            // has its final value.
                            cControl p_control_data = new cControl(s_tabname, fieldpos.FieldName, b_fieldbound, fieldpos.FieldType, fieldpos.LOVType,
                                                                    fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL,
                                                                    fieldpos.MandatoryField, fieldpos.UpdateAllowedField, null, fieldpos.DefaultValue); ;
                            p_control_data.FieldCaption = fieldpos.FieldText;
                            p_control_data.ControlName = fieldpos.ControlName;

                            // The Tag is set before the Validating handler is attached, so the
                            // handler always finds it.
                            editform.Tag = p_control_data;
                            editform.TabIndex = i_tabindex;

                            // Validation runs through txb_detfield_Validating.
                            editform.Validating += new CancelEventHandler(txb_detfield_Validating);

                            // The editor is added before the tooltip and maximum length are set.
                            det_contr.Controls.Add(editform);

                            if (fieldpos.ToolTip != null)
                            {
                                if (fieldpos.ToolTip.Length > 0)
                                {
                                    // A tooltip is set only for a non-empty ToolTip.
                                    editform.ToolTipTxt(fieldpos.ToolTip, true);
                                }
                            }

                            // A zero or negative FieldLength leaves the editor's default maximum
                            // length.
                            if (fieldpos.FieldLength > 0)
                            {
                                // For example, a FieldLength of 10 stops input after ten
                                // characters.
                                editform.Properties.MaxLength = fieldpos.FieldLength;
                            }

                            editform = null;
                            // fieldpos is a by-value parameter, so clearing it affects only this
                            // method's local reference, not the caller's entry.
                            fieldpos = null;

                        }
                    }
                }
            }
            catch (cDBException f_dberr)
            {
                // Database errors show their own message, while other exceptions go through the
                // general handler. Both empty the container and reset the extents.
                det_contr.Controls.Clear();
                // Both extents are zeroed together with clearing the container, so the caller sees
                // an empty, sizeless container.
                i_heighttab = 0;
                i_widthtab = 0;
                // The DB exception's own message is shown. The logo branch's cDBException never
                // reaches this handler, because its inner catch takes it first.
                cUserMessage.ShowMessage(f_dberr.JTMessage);
            }
            catch (Exception f_err)
            {
                // Any other exception also empties the whole container, including controls added
                // by earlier entries.
                det_contr.Controls.Clear();
                i_heighttab = 0;
                i_widthtab = 0;
                // Non-database errors go through cUserMessage.ExceptionHandling instead of a plain
                // message.
                cUserMessage.ExceptionHandling(f_err);
            }
        }
    }
}
