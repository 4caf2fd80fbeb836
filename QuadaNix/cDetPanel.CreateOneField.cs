/*
 * Turns one stored field definition into live Windows Forms controls inside a detail panel, as one
 * part of the partial cDetPanel class. CreateOneField first resolves the table name, font, panel
 * size extents and search-form adjustments. It then picks one branch by FieldType and builds
 * either a container, which fills itself recursively through CreateDetailFields, or a single
 * editor with an optional caption label. Most editors carry a cControl in Tag that describes their
 * table, field, binding, lookup and validation data, and most kinds are appended to their own
 * panel list, such as a_labels or a_lookupedits, for later processing. The running i_tabindex, the
 * data sources ds_object and pan_dataobject, and panel flags such as b_databind, b_binddataonbuild
 * and b_panelreadonly are shared across calls, and any exception clears the whole target container
 * and zeroes the size extents passed by ref.
 */
using WelriLix;
using FDVLib;
using FDVUserMessage;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System.Windows.Forms.Integration;
using FDVSQL;
using CommonUserControls;
using CommonLibraries.DatabaseManager;
using CommonLibraries.NorbeVo;
using GarnoVan;
using Invoicing;
using SeldaNex;

namespace QuadaNix
{
    public partial class cDetPanel : cJTPanelControl
    {
        #region creating detail fields

        /// <summary>
        /// Builds one control, with its label where the definition has text, from a single field
        /// definition and adds it to det_contr. The branch is picked by prefix tests on FieldType,
        /// in the order written, and the first match wins. A new type whose name starts with an
        /// earlier prefix is caught by that earlier branch; the COMBOBOX branch leaves a type
        /// beginning "COMBOBOXSPECIAL" to its own branch. The final else treats every unmatched
        /// type as a plain text field.
        /// </summary>
        private void CreateOneField(cJTFormObjectProperties fieldpos, Control det_contr, ref int i_heighttab, ref int i_widthtab, bool b_readonly, string s_specificVar)
        {
            // The counter is raised before any recursive CreateDetailFields call. Group types set
            // their TabIndex only after the recursion has returned, so a group ends up with a
            // higher index than the fields inside it.
            i_tabindex++;

            // This local shadows the panel-wide this.b_databind. The field decides whether binding
            // is allowed at all. The local records whether this particular control counts as
            // bound, and it is passed into cControl.
            bool b_databind = false;
            // Starts empty and is always replaced below, either by the field's own TableName or by
            // the panel's table, so every binding path and cControl in this call uses the chosen
            // value.
            string s_tablename = "";
            // Set once here, so that each control built in this call, label and editor alike, gets
            // the same resolved Font object when the definition names one.
            bool b_specialfont = false;
            Font specialfont = null;
            // Read once from the shared layout settings. Every branch that honours MandatoryField
            // "J" paints its editor with this colour.
            Color mandatory_bcolor = cJTWinLayout.Mandatory_BackColor;

            // The try covers everything this call does, including the calls into
            // CreateDetailFields, CreateObjectProperties and CreateStdProperties. Anything they
            // let escape is handled by the two catch blocks at the end.
            try
            {

                // ******************** Special - attaching ISY to MAINEQ - remove equip "ISY" suffix ***************

                if (det_contr.Name == "GRP_MAINEQISY")
                {
                    // Replace removes every "_ISY", not only the trailing one, so "A_ISY_B_ISY"
                    // becomes "A_B".
                    if (fieldpos.FieldName.EndsWith("_ISY"))
                    {
                        fieldpos.FieldName = fieldpos.FieldName.Replace("_ISY", "");
                    }
                    // ControlName is checked on its own, so FieldName and ControlName can be
                    // stripped independently. For example, FieldName "QTY_ISY" with ControlName
                    // "QTY" changes only the field name.
                    if (fieldpos.ControlName.EndsWith("_ISY"))
                    {
                        fieldpos.ControlName = fieldpos.ControlName.Replace("_ISY", "");
                    }
                }

                // **********************************************************************************************************

                if (fieldpos.TableName.Length > 0)
                {
                    // A table name on the field overrides the panel's table, and it is then used
                    // in every binding path and cControl built for this field.
                    s_tablename = fieldpos.TableName;
                }
                else
                {
                    // Without an explicit table on the field, the panel-wide table is used. The
                    // this. prefix is needed because the local of the same name hides the field.
                    s_tablename = this.s_tablename;
                }

                // FieldFont can be null or empty. In both cases the container's own font is
                // inherited.
                if (fieldpos.FieldFont != null && fieldpos.FieldFont.Length > 0)
                {
                    b_specialfont = true;
                    // GetFieldFont converts the stored font text into a Font once, and the same
                    // instance is then shared by all controls this call creates.
                    specialfont = GetFieldFont(fieldpos.FieldFont);
                }
                else
                {
                    b_specialfont = false;
                }

                // This sets a panel-level flag as a side effect. Nothing is built differently for
                // IMG_VAR inside this method.
                if (fieldpos.FieldName == "IMG_VAR")
                {
                    // Nothing in this method sets b_doc_var back to false, so once an IMG_VAR
                    // field has been built, the flag stays on for the panel.
                    b_doc_var = true;
                }

                // The extents track the right and bottom edge of the data cell, not of the label.
                // For example, YPosData 40 and CellHeight 20 raise i_heighttab to 60 unless it is
                // already larger.
                if (i_heighttab < fieldpos.YPosData + fieldpos.CellHeight)
                {
                    // Only growth happens here. A field placed inside the current extent leaves
                    // i_heighttab unchanged, so the value ends as the largest bottom edge over all
                    // fields that share this ref variable.
                    i_heighttab = fieldpos.YPosData + fieldpos.CellHeight;
                }

                // The width extent grows the same way as the height; for example, XPosData 150 and
                // CellWidth 200 give 350.
                if (i_widthtab < fieldpos.XPosData + fieldpos.CellWidth)
                {
                    // Group, panel and properties containers are positioned by CellX and CellY
                    // below, yet their extents here still come from XPosData and YPosData, so the
                    // two positions can differ for such fields.
                    i_widthtab = fieldpos.XPosData + fieldpos.CellWidth;
                }

                // b_searchform is a panel flag. When it is set, every definition passing through
                // this method loses its read-only marker before dispatch, and because the change
                // is written to the definition object itself, it remains after this call.
                if (b_searchform)
                {
                    // This runs before dispatch, so every later "_RO" check sees the stripped
                    // type. "TEKST_RO" becomes "TEKST", and that also changes which exact-type
                    // casing rules apply to it.
                    fieldpos.FieldType = fieldpos.FieldType.Replace("_RO", ""); // remove readonly on figner
                }

                // Group types are tested first and by exact name. "GROUP_X" therefore matches none
                // of them and, with no later prefix fitting it, is built by the final text branch.
                if (fieldpos.FieldType == "GROUP")
                {
                    // The rename must come before det_grp.Name is set and before the recursion, so
                    // that the nested fields are built with GRP_MAINEQISY as their container name.
                    if (fieldpos.FieldName == "GRP_MAINEQ")
                    {
                        // This rename is stored in the definition, so a second build from the same
                        // object already sees GRP_MAINEQISY and skips this test.
                        fieldpos.FieldName = "GRP_MAINEQISY"; //  changes in dynamic detail second level gui and Id named mainequip becomes  mainequipisy !!!!!!!!!!!
                    }

                    cJTGroupControl det_grp = null;

                    det_grp = new cJTGroupControl();
                    if (b_specialfont)
                    {
                        det_grp.Font = specialfont;
                    }
                    det_grp.Text = fieldpos.FieldText;
                    // The group's Name becomes det_contr.Name for the nested fields. A group named
                    // GRP_MAINEQISY therefore makes each nested field strip its _ISY suffixes at
                    // the top of this method.
                    det_grp.Name = fieldpos.FieldName;
                    // Containers use the cell rectangle (CellX, CellY, CellWidth, CellHeight)
                    // rather than the separate data position that simple editors use.
                    det_grp.Left = fieldpos.CellX;
                    det_grp.Top = fieldpos.CellY;

                    det_grp.Width = fieldpos.CellWidth;
                    det_grp.Height = fieldpos.CellHeight;

                    // This recursion builds the group's own fields into det_grp. It raises
                    // i_tabindex and adds entries to the shared control lists before this group is
                    // itself added.
                    CreateDetailFields(det_grp, true, fieldpos.FieldName, fieldpos.PanelUser, fieldpos.PanelCategory, fieldpos.PanelVariant, b_readonly);

                    // The index is read after the nested build. If the nested fields raised the
                    // counter from 5 to 8, the group gets 8 rather than the 5 it was given on
                    // entry.
                    det_grp.TabIndex = i_tabindex;
                    // a_groups collects group containers for the panel's later processing. The
                    // group is listed only after the recursion has listed its own fields.
                    a_groups.Add(det_grp);

                    // The group joins the container only once fully built, so its children already
                    // exist when it becomes part of det_contr.
                    det_contr.Controls.Add(det_grp);



                }
                else if (fieldpos.FieldType == "STDGROUP" || fieldpos.FieldType == "STDGROUP_RO")
                {
                    // STDGROUP applies the same GRP_MAINEQ rename as GROUP, with the same effect
                    // on the _ISY stripping of its nested fields.
                    if (fieldpos.FieldName == "GRP_MAINEQ")
                    {
                        fieldpos.FieldName = "GRP_MAINEQISY"; //  changes in dynamic detail second level gui and Id named mainequip becomes  mainequipisy !!!!!!!!!!!
                    }


                    cJTGroupControl det_grp = null;

                    det_grp = new cJTGroupControl();
                    if (b_specialfont)
                    {
                        det_grp.Font = specialfont;
                    }
                    det_grp.Text = fieldpos.FieldText;
                    det_grp.Name = fieldpos.FieldName;
                    det_grp.Left = fieldpos.CellX;
                    det_grp.Top = fieldpos.CellY;

                    det_grp.Width = fieldpos.CellWidth;
                    det_grp.Height = fieldpos.CellHeight;

                    // The STDGROUP_RO type and a read-only panel can only force read-only on. They
                    // never clear a read-only state passed in by the caller.
                    bool b_forcereadonly = b_readonly;
                    // A read-only panel forces the nested fields read-only through the recursion
                    // parameter, on top of whatever each nested field decides for itself.
                    if (fieldpos.FieldType == "STDGROUP_RO" || b_panelreadonly)
                    {
                        b_forcereadonly = true;
                    }

                    // The defaults differ from GROUP: the variant comes from ListType rather than
                    // PanelVariant, and both values may be replaced by the split below.
                    string s_panelcategory = fieldpos.PanelCategory;
                    string s_panelvariant = fieldpos.ListType;

                    // ListType is split at its first underscore. "EQ_SEARCHMAIN" gives category
                    // "EQ" and variant "SEARCHMAIN". "A_B_SEARCHMAIN" gives category "A" and
                    // variant "B_SEARCHMAIN".
                    if (fieldpos.ListType.IndexOf("_SEARCHMAIN") > -1)
                    {
                        // This flag is set for the panel as a whole and is never reset here.
                        HasEquipSearchFields = true;
                        s_panelcategory = fieldpos.ListType.Substring(0, fieldpos.ListType.IndexOf("_"));
                        s_panelvariant = fieldpos.ListType.Substring(fieldpos.ListType.IndexOf("_") + 1);
                    }

                    // GROUP passes b_readonly through unchanged. STDGROUP instead passes the
                    // forced flag and the category and variant worked out above.
                    CreateDetailFields(det_grp, true, fieldpos.FieldName, fieldpos.PanelUser, s_panelcategory, s_panelvariant, b_forcereadonly);

                    det_grp.TabIndex = i_tabindex;
                    a_groups.Add(det_grp);
                    det_contr.Controls.Add(det_grp);



                }
                else if (fieldpos.FieldType == "VARGROUP")
                {
                    // VARGROUP has no GRP_MAINEQ rename, so the _ISY stripping applies to its
                    // nested fields only when the definition already carries the name
                    // GRP_MAINEQISY.
                    cJTGroupControl spec_grp = new cJTGroupControl();
                    if (b_specialfont)
                    {
                        spec_grp.Font = specialfont;
                    }
                    spec_grp.Text = fieldpos.FieldText;
                    spec_grp.Name = fieldpos.FieldName;
                    spec_grp.Left = fieldpos.CellX;
                    spec_grp.Top = fieldpos.CellY;
                    spec_grp.Width = fieldpos.CellWidth;
                    spec_grp.Height = fieldpos.CellHeight;
                    // The variant passed to this call is kept in the group's Tag and is also used
                    // as the variant for the nested fields.
                    spec_grp.Tag = s_specificVar;

                    // The type is matched exactly, so there is no VARGROUP_RO form. Only the
                    // caller's flag and the panel flag can make the nested fields read-only.
                    bool b_forcereadonly = b_readonly;
                    if (b_panelreadonly)
                    {
                        b_forcereadonly = true;
                    }

                    // VARGROUP ignores the stored PanelVariant and uses s_specificVar instead.
                    CreateDetailFields(spec_grp, true, fieldpos.FieldName, fieldpos.PanelUser, fieldpos.PanelCategory, s_specificVar, b_forcereadonly);

                    // As with the other groups, the index is taken after the nested build, and the
                    // group is listed in a_groups before it joins the container.
                    spec_grp.TabIndex = i_tabindex;
                    a_groups.Add(spec_grp);
                    det_contr.Controls.Add(spec_grp);
                }
                else if (fieldpos.FieldType == "SUBFORM")
                {
                    // Subforms are not built in Search mode, and no control is added for them
                    // there.
                    if (s_formmode != "Search")
                    {
                        cForm det_form = null;

                        // The node is resolved from the field name and the panel's object id
                        // s_panobjid. Its ObjectCatType decides which kind of form is built.
                        cNodeType subform_node = GridSupport.GetSubFormNode(fieldpos.FieldName, s_panobjid);

                        // Nodes whose category is not SUBFORM get an empty form instead, so a
                        // child form is always added outside Search mode.
                        if (subform_node.ObjectCatType == "SUBFORM")
                        {
                            // cDetails.DetailType builds the real subform from the connection and
                            // a node fetched again for the same field and object id.
                            det_form = cDetails.DetailType(activeconn, GridSupport.GetSubFormNode(fieldpos.FieldName, s_panobjid), "Get", true);
                        }
                        else
                        {
                            det_form = new cEmptyForm(activeconn);
                        }

                        // The real subform and the empty one are both marked SubForm and named
                        // after the field, so later code can find either one by SubFormName.
                        det_form.SubForm = true;

                        det_form.Text = fieldpos.FieldText;
                        det_form.Name = fieldpos.FieldName;
                        det_form.SubFormName = fieldpos.FieldName;

                        // The subform fills det_contr, and the field's cell position and size are
                        // not applied to it.
                        det_form.Dock = DockStyle.Fill;
                        // a_subforms is the panel's record of the subforms it created. The
                        // TabIndex is set before the form is added to the container.
                        a_subforms.Add(det_form);
                        det_form.TabIndex = i_tabindex;
                        det_contr.Controls.Add(det_form);

                    }
                }
                else if (fieldpos.FieldType == "PANEL")
                {
                    // PANEL builds a plain group container whose contents come from a separate
                    // field set, looked up by the fixed category and the field name.
                    cJTGroupControl det_panel = new cJTGroupControl();
                    if (b_specialfont)
                    {
                        det_panel.Font = specialfont;
                    }
                    det_panel.Text = fieldpos.FieldText;
                    det_panel.Name = fieldpos.FieldName;
                    det_panel.Left = fieldpos.CellX;
                    det_panel.Top = fieldpos.CellY;
                    det_panel.Width = fieldpos.CellWidth;
                    det_panel.Height = fieldpos.CellHeight;

                    // A PANEL loads its fields under the fixed category "X", with the field's own
                    // name as the variant.
                    CreateDetailFields(det_panel, true, fieldpos.FieldName, fieldpos.PanelUser, "X", fieldpos.FieldName, b_readonly);
                    // PANEL containers go to a_objpanels, not a_groups, so any processing that
                    // walks only a_groups does not see them.
                    a_objpanels.Add(det_panel);

                    // A PANEL passes b_readonly unchanged to its nested fields, and
                    // b_panelreadonly is not applied to it in this branch.
                    det_panel.TabIndex = i_tabindex;
                    det_contr.Controls.Add(det_panel);


                }
                else if (fieldpos.FieldType == "OBJECTPROPERTIES")
                {
                    // grp_properties and pan_properties are single panel fields. With more than
                    // one properties field, only the last one built stays reachable through them.
                    b_properties = true;
                    // b_properties marks that the panel has a properties area. The group and its
                    // inner panel are held in panel fields rather than in lists.
                    grp_properties = new cJTGroupControl();
                    if (b_specialfont)
                    {
                        grp_properties.Font = specialfont;
                    }
                    grp_properties.Text = fieldpos.FieldText;
                    grp_properties.Name = fieldpos.FieldName;
                    grp_properties.Left = fieldpos.CellX;
                    grp_properties.Top = fieldpos.CellY;
                    grp_properties.Width = fieldpos.CellWidth;
                    grp_properties.Height = fieldpos.CellHeight;

                    // pan_properties is the scrollable inner surface for the property controls.
                    // Top and Left are zeroed before docking takes over its placement.
                    pan_properties = new cJTPanelControl();
                    if (b_specialfont)
                    {
                        pan_properties.Font = specialfont;
                    }
                    pan_properties.Top = 0;
                    pan_properties.Left = 0;
                    // The 500 height is only a starting value. Dock Fill with AutoSize and
                    // AutoScroll sizes the panel inside the group.
                    pan_properties.Height = 500;
                    pan_properties.Dock = DockStyle.Fill;
                    pan_properties.AutoScroll = true;
                    pan_properties.AutoSize = true;
                    grp_properties.Controls.Add(pan_properties);

                    // GetPropertyType works from the field's own TableName, not the resolved
                    // s_tablename, so the panel-table fallback does not reach it.
                    string s_proptype = GetPropertyType(fieldpos.TableName);
                    bool b_forcereadonly = b_readonly;
                    if (b_panelreadonly)
                    {
                        b_forcereadonly = true;
                    }

                    // The property controls are expected to go into pan_properties, so it must be
                    // created and attached before this call.
                    CreateObjectProperties(fieldpos.TableName, s_proptype, b_forcereadonly);



                    // Only the outer group gets a TabIndex. It is added to the container after the
                    // properties have been created inside it.
                    grp_properties.TabIndex = i_tabindex;
                    det_contr.Controls.Add(grp_properties);

                }
                else if (fieldpos.FieldType == "STDPROPERTIES")
                {
                    // STDPROPERTIES builds the same group-and-panel pair as OBJECTPROPERTIES, but
                    // it fills the pair through CreateStdProperties.
                    b_properties = true;
                    grp_properties = new cJTGroupControl();
                    if (b_specialfont)
                    {
                        grp_properties.Font = specialfont;
                    }
                    grp_properties.Text = fieldpos.FieldText;
                    grp_properties.Name = fieldpos.FieldName;
                    grp_properties.Left = fieldpos.CellX;
                    grp_properties.Top = fieldpos.CellY;
                    grp_properties.Width = fieldpos.CellWidth;
                    grp_properties.Height = fieldpos.CellHeight;

                    pan_properties = new cJTPanelControl();
                    if (b_specialfont)
                    {
                        pan_properties.Font = specialfont;
                    }
                    pan_properties.Top = 0;
                    pan_properties.Left = 0;
                    pan_properties.Height = 500;
                    pan_properties.Dock = DockStyle.Fill;
                    pan_properties.AutoScroll = true;
                    pan_properties.AutoSize = true;
                    grp_properties.Controls.Add(pan_properties);

                    string s_proptype = GetPropertyType(fieldpos.TableName);

                    // Only STDPROPERTIES records the property type at panel level;
                    // OBJECTPROPERTIES does not.
                    s_objproptype = s_proptype;

                    bool b_forcereadonly = b_readonly;
                    if (b_panelreadonly)
                    {
                        b_forcereadonly = true;
                    }

                    // The forced read-only rule matches the other container types: the caller's
                    // flag, raised to true by a read-only panel.
                    CreateStdProperties(fieldpos.TableName, s_proptype, b_forcereadonly);

                    grp_properties.TabIndex = i_tabindex;
                    det_contr.Controls.Add(grp_properties);

                }
                else if (fieldpos.FieldType == "THUMBNAIL")
                {
                    // THUMBNAIL shows the document picture: a fixed-size box wired to the panel's
                    // document handlers, with an optional caption label.
                    cJTLabel lab_thb = null;
                    // A label is added only when the definition has text. An empty FieldText gives
                    // an editor with no label.
                    if (fieldpos.FieldText.Length > 0)
                    {
                        lab_thb = new cJTLabel();
                        // Labels are named "LABEL_" plus the ControlName, so a field with
                        // ControlName "PRICE" gets a label called "LABEL_PRICE". Every labelled
                        // type below uses the same rule.
                        lab_thb.Name = "LABEL_" + fieldpos.ControlName;
                        if (b_specialfont)
                        {
                            lab_thb.Font = specialfont;
                        }
                        lab_thb.Left = fieldpos.XPosLabel;
                        lab_thb.Top = fieldpos.YPosLabel;
                        lab_thb.Width = fieldpos.WidthLabel;
                        lab_thb.Height = fieldpos.HeightLabel;
                        lab_thb.PromptText = fieldpos.FieldText;
                        a_labels.Add(lab_thb);
                        det_contr.Controls.Add(lab_thb);
                        // Setting the local to null does not remove the label, which stays in
                        // det_contr and in a_labels.
                        lab_thb = null;
                    }

                    // pic_thb is a panel field, not a local, so with two THUMBNAIL fields only the
                    // last box is held there.
                    pic_thb = new System.Windows.Forms.PictureBox();

                    pic_thb.Left = fieldpos.CellX;
                    pic_thb.Top = fieldpos.CellY;
                    pic_thb.Name = fieldpos.FieldName;
                    // A thumbnail is always 100 by 75, whatever the cell size says.
                    pic_thb.Width = 100;
                    pic_thb.Height = 75;
                    // Double-click and mouse-enter both go to the panel's document handlers. The
                    // box gets no Tag and no TabIndex.
                    pic_thb.DoubleClick += new System.EventHandler(this.pic_doc_DoubleClick);
                    pic_thb.MouseEnter += new System.EventHandler(this.pic_doc_Enter);

                    // The picture is loaded only when an image id is already known. Otherwise the
                    // box stays empty until it is set elsewhere.
                    if (s_image_id != null)
                    {
                        UpdatePicture();
                    }

                    det_contr.Controls.Add(pic_thb);

                }
                else if (fieldpos.FieldType == "IMAGE")
                {
                    // IMAGE uses a local picture box of the same fixed 100 by 75 size, but it
                    // binds its Image and is listed for later processing.
                    System.Windows.Forms.PictureBox pic_box = new System.Windows.Forms.PictureBox();

                    pic_box.Left = fieldpos.CellX;
                    pic_box.Top = fieldpos.CellY;
                    pic_box.Name = fieldpos.FieldName;
                    pic_box.Width = 100;
                    pic_box.Height = 75;

                    // This branch is reached only for the exact type IMAGE, so the _NODB test
                    // always passes and the image binds whenever the panel binds.
                    if (this.b_databind && fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                    {
                        // When b_binddataonbuild is false, no binding is added, but the control is
                        // still marked as bound in its cControl, so binding can be applied later
                        // from that flag.
                        if (b_binddataonbuild)
                        {
                            // The data member is a table-dot-column path into ds_object;
                            // s_tablename "EQUIP" and FieldName "PHOTO" give "EQUIP.PHOTO". Every
                            // bound editor below builds its path the same way.
                            pic_box.DataBindings.Add("Image", ds_object, s_tablename + "." + fieldpos.FieldName);
                        }
                        b_databind = true;
                    }
                    // The cControl in Tag is the metadata that the panel's later processing reads
                    // back for this control.
                    pic_box.Tag = new cControl(s_tablename, fieldpos.FieldName, b_databind, fieldpos.FieldType, fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField, null, fieldpos.DefaultValue);
                    ((cControl)pic_box.Tag).FieldCaption = fieldpos.FieldText;
                    ((cControl)pic_box.Tag).ControlName = fieldpos.ControlName;
                    // a_imagecontrols keeps bound images reachable. The image box is not given a
                    // TabIndex.
                    a_imagecontrols.Add(pic_box);

                    det_contr.Controls.Add(pic_box);

                }
                else if (fieldpos.FieldType == "HYPERLINK")
                {
                    // The hyperlink takes its caption from FieldText and has no separate label.
                    // Its height is left at the control's default.
                    cJTLinkLabel lnk_buttons = new cJTLinkLabel();
                    lnk_buttons.Left = fieldpos.CellX;
                    lnk_buttons.Top = fieldpos.CellY;
                    lnk_buttons.Name = fieldpos.FieldName;
                    lnk_buttons.Text = fieldpos.FieldText;
                    lnk_buttons.Width = fieldpos.CellWidth;
                    // The hyperlink's Tag carries the ValidateSQL text for the click handler.
                    lnk_buttons.Tag = fieldpos.ValidateSQL;
                    // lnk_Click receives the link as its sender, and the link's Tag holds the SQL
                    // text set above.
                    lnk_buttons.Click += new System.EventHandler(this.lnk_Click);
                    lnk_buttons.TabIndex = i_tabindex;
                    a_hyperlinks.Add(lnk_buttons);
                    det_contr.Controls.Add(lnk_buttons);
                }
                else if (fieldpos.FieldType == "FIRMALOGO")
                {
                    // This inner try keeps logo failures local. The outer catch blocks never see
                    // them, so the rest of the panel is kept.
                    try
                    {
                        string ret = "OK";
                        MemoryStream image_stream = null;
                        // A result other than "OK" is raised here but caught by the inner catch
                        // below. A logo failure therefore never empties the panel the way other
                        // errors do.
                        ret = activeconn.ReadBlob("select firmalogo from jt_kunde where dbms_lob.getlength(firmalogo) > 0 and pos = '1'", ref image_stream);
                        if (ret != "OK")
                        {
                            throw new DatabaseException(ret);
                        }

                        // No row, or an empty blob, leaves image_stream null, and then no control
                        // is added.
                        if (image_stream != null)
                        {
                            Image image = null;
                            DevExpress.XtraEditors.PictureEdit newpicture = new PictureEdit();
                            // Copying into a second Bitmap lets the stream be closed afterwards. A
                            // Bitmap made straight from a stream needs that stream kept open for
                            // its lifetime.
                            using (Bitmap bmp_stream = new Bitmap(image_stream))
                            {
                                image = new Bitmap(bmp_stream);
                            }
                            image_stream.Close();
                            newpicture.Image = image;
                            // The logo is always placed at 10,20 in the container, and the field's
                            // cell position is ignored.
                            newpicture.Location = new Point(10, 20);
                            newpicture.Height = fieldpos.CellHeight;
                            // The width keeps the image's aspect ratio against a 50 pixel height.
                            // For example, a 200x100 image gives a width of 100. The displayed
                            // height comes from CellHeight instead.
                            int newwidth = (int)(50 * ((Double)image.Width / (Double)image.Height));
                            newpicture.Width = newwidth;
                            // Stretch draws the image at the control's full size, so the picture
                            // is scaled to newwidth by CellHeight.
                            newpicture.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
                            // The logo gets no Tag, label, TabIndex or list entry, and it appears
                            // only in det_contr.
                            det_contr.Controls.Add(newpicture);
                        }

                    }
                    catch (Exception)
                    {
                        
                    }
                    
                }
                else if (fieldpos.FieldType == "BUTTON")
                {
                    // Buttons have no label. FieldText becomes either the button caption or, with
                    // the Image prefix, an image resource name.
                    cJTButton btn_buttons = new cJTButton();
                    btn_buttons.Left = fieldpos.CellX;
                    btn_buttons.Top = fieldpos.CellY;
                    btn_buttons.Name = fieldpos.FieldName;
                    btn_buttons.Width = fieldpos.CellWidth;
                    btn_buttons.Height = fieldpos.CellHeight;
                    // The button's Tag carries the ValidateSQL text for btn_Click.
                    btn_buttons.Tag = fieldpos.ValidateSQL;
                    btn_buttons.Click += new System.EventHandler(this.btn_Click);
                    btn_buttons.TabIndex = i_tabindex;
                    // Text beginning "Image" names a resource. Substring(6) also skips the one
                    // character after "Image", so "Image_save" looks up "save". Text of exactly
                    // "Image" throws, and that empties the container.
                    if (fieldpos.FieldText.StartsWith("Image"))
                    {
                        btn_buttons.Image = cFDVImageRes.GetJTImage(fieldpos.FieldText.Substring(6));
                        // MiddleCenter puts the image in the middle of the button, which carries
                        // no caption text in this case.
                        btn_buttons.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
                    }
                    else
                    {
                        btn_buttons.Text = fieldpos.FieldText;
                    }

                    // a_buttons collects all buttons of the panel, whichever caption form they
                    // use.
                    a_buttons.Add(btn_buttons);
                    det_contr.Controls.Add(btn_buttons);

                }
                else if (fieldpos.FieldType == "STYLE")
                {
                    // STYLE builds a style view sized to the cell with no data row, plus an
                    // optional caption label.
                    cJTLabel lab_style = null;
                    if (fieldpos.FieldText.Length > 0)
                    {
                        lab_style = new cJTLabel();
                        lab_style.Name = "LABEL_" + fieldpos.ControlName;
                        if (b_specialfont)
                        {
                            lab_style.Font = specialfont;
                        }
                        lab_style.Left = fieldpos.XPosLabel;
                        lab_style.Top = fieldpos.YPosLabel;
                        lab_style.Width = fieldpos.WidthLabel;
                        lab_style.Height = fieldpos.HeightLabel;
                        lab_style.PromptText = fieldpos.FieldText;
                        a_labels.Add(lab_style);
                        det_contr.Controls.Add(lab_style);
                        lab_style = null;
                    }

                    // The style view is constructed with a null DataRow and the cell size, and its
                    // position and name are set afterwards.
                    GaldeVik.JTStyleView btn_styles = new GaldeVik.JTStyleView((DataRow)null, new Size(fieldpos.CellWidth, fieldpos.CellHeight));
                    btn_styles.Left = fieldpos.CellX;
                    btn_styles.Top = fieldpos.CellY;
                    btn_styles.Name = fieldpos.FieldName;
                    btn_styles.Text = fieldpos.FieldText;
                    btn_styles.Tag = fieldpos.ValidateSQL;
                    btn_styles.TabIndex = i_tabindex;
                    // a_styles collects these views. Like buttons and links, a view's Tag carries
                    // the ValidateSQL text.
                    a_styles.Add(btn_styles);
                    det_contr.Controls.Add(btn_styles);

                }
                else if (fieldpos.FieldType.Length > 4 && fieldpos.FieldType.ToUpper().Substring(0, 5) == "LABEL")
                {
                    // The prefix test runs on the upper-cased type, so "label" and "Label_long"
                    // also land here. The LABEL_LONG and LABEL_MIDT checks below are upper-cased
                    // as well.
                    cJTLabel lab = new cJTLabel();
                    if (b_specialfont)
                    {
                        lab.Font = specialfont;
                    }
                    if (fieldpos.FieldType.ToUpper() == "LABEL_LONG")
                    {
                        lab.Appearance.Options.UseTextOptions = true;
                        lab.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
                        lab.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;

                        // Vertical auto-sizing lets the label's height follow its text while the
                        // width set below stays fixed.
                        lab.AutoSizeMode = LabelAutoSizeMode.Vertical;
                    }

                    lab.Left = fieldpos.CellX;
                    lab.Top = fieldpos.CellY;
                    lab.Name = fieldpos.FieldName;
                    lab.Width = fieldpos.CellWidth;
                    lab.Height = fieldpos.CellHeight;
                    if (fieldpos.FieldType.ToUpper() == "LABEL_LONG")
                    {
                        // A long label shows the definition's ToolTip text, and every other label
                        // shows FieldText.
                        lab.Text = fieldpos.ToolTip;
                    }
                    else
                    {
                        lab.Text = fieldpos.FieldText;
                    }
                    lab.Tag = fieldpos.ValidateSQL;
                    lab.TabIndex = i_tabindex;
                    if (fieldpos.FieldType.ToUpper() == "LABEL_MIDT")
                    {
                        lab.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                    }
                    // Labels built as fields go into the same a_labels list as the caption labels
                    // of editors.
                    a_labels.Add(lab);
                    det_contr.Controls.Add(lab);
                }
                else if (fieldpos.FieldType.Length > 5 && fieldpos.FieldType.ToUpper().Substring(0, 6) == "DETAIL" && s_panobjid != null) // DETAIL[_RO][_GROUP]
                {
                    // The branch test also needs a non-null s_panobjid. A DETAIL type without it
                    // matches no later prefix and is built by the final text branch. In Search
                    // mode nothing is built, and det_contr.Tag is left as it was.
                    if (s_formmode != "Search")
                    {
                        if (!fieldpos.ListType.StartsWith("VIEW_"))
                        {
                            cJTGroupControl det_grp = new cJTGroupControl();
                            if (b_specialfont)
                            {
                                det_grp.Font = specialfont;
                            }
                            det_grp.Text = fieldpos.FieldText;
                            // Non-static grids get a "DYNAMIC_" name prefix and keep the default
                            // width. "STATIC_" grids lose the marker from both the group name and
                            // the stored FieldName, and they get CellWidth.
                            if (fieldpos.FieldName.IndexOf("STATIC_") == -1)
                            {
                                // For example, FieldName "ORDERLINES" gives a group named
                                // "DYNAMIC_ORDERLINES", while "STATIC_ORDERLINES" gives
                                // "ORDERLINES" with the cell width.
                                det_grp.Name = "DYNAMIC_" + fieldpos.FieldName;
                            }
                            else
                            {
                                // The stripped name is written back to the definition. It is also
                                // the name given to the grid and to its cControl below.
                                fieldpos.FieldName = fieldpos.FieldName.Replace("STATIC_", "");
                                det_grp.Name = fieldpos.FieldName;
                                det_grp.Width = fieldpos.CellWidth;
                            }
                            det_grp.Left = fieldpos.CellX;
                            det_grp.Top = fieldpos.CellY;
                            det_grp.Height = fieldpos.CellHeight;

                            bool b_forcereadonly = false;
                            // Any one of these makes the grid read-only. A type starting
                            // "DETAIL_RO" is matched by prefix, so "DETAIL_RO_GROUP" counts too.
                            if ((fieldpos.FieldType.Length > 8 && fieldpos.FieldType.ToUpper().Substring(0, 9) == "DETAIL_RO" || cStartData.JTReadOnly) | b_readonly | b_panelreadonly)
                            {
                                b_forcereadonly = true;
                            }

                            // A padded cForm docked to fill serves as the host that the grid
                            // builds into.
                            cForm grpform = new cForm();
                            grpform.Padding = new System.Windows.Forms.Padding(5);
                            grpform.Dock = DockStyle.Fill;
                            // The grid builds itself into gridctrl, which is passed by ref and
                            // then placed in the group below.
                            XtraUserControl gridctrl = grpform;


                            // Both constructors receive ds_object by ref, the panel's object id,
                            // category and variant, the field's ListType, the forced read-only
                            // flag and the reduced width.
                            cJTDetailGridControl det_grid = null;
                            // The master-grid overload is used only when both the binding and the
                            // category are present.
                            if (mastergridbinding != null && s_mastergridcategory != null)
                            {
                                // The grid is 18 pixels narrower than the cell; for example,
                                // CellWidth 400 gives 382.
                                det_grid = new cJTDetailGridControl(activeconn, ref ds_object, s_panobjid, s_pancategory, s_panvariant,
                                    fieldpos.ListType, b_forcereadonly, fieldpos.CellWidth - 18, false, ref gridctrl, mastergridbinding, s_mastergridcategory);
                            }
                            else
                            {
                                det_grid = new cJTDetailGridControl(activeconn, ref ds_object, s_panobjid, s_pancategory, s_panvariant,
                                    fieldpos.ListType, b_forcereadonly, fieldpos.CellWidth - 18, false, ref gridctrl);
                            }
                            // The grid is given the panel data object and the form control type
                            // after construction.
                            det_grid.DBValObject = pan_dataobject;
                            det_grid.ParentFormType = s_formcontroltype;
                            // The group panel is hidden unless the type contains "GROUP"
                            // (case-sensitive).
                            if(fieldpos.FieldType.IndexOf("GROUP") == -1)
                            {
                                // Types without GROUP, such as "DETAIL" or "DETAIL_RO", hide the
                                // grouping panel. "DETAIL_GROUP" keeps it.
                                det_grid.ShowGridGroupPanel = false;
                            }
                            // Row changes in any detail grid are reported to the panel through
                            // dgr_detail_jtgridrowchanged.
                            det_grid.jtgridrowchanged += new EventHandler(this.dgr_detail_jtgridrowchanged);
                            if (b_specialfont)
                            {
                                det_grid.Font = specialfont;
                            }
                            det_grid.Name = fieldpos.FieldName;
                            // The local b_databind is never set in this branch, so the grid's
                            // cControl always records it as unbound. The grid receives ds_object
                            // directly in its constructor instead.
                            det_grid.Tag = new cControl(s_tablename, fieldpos.FieldName, b_databind, fieldpos.FieldType, fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField);
                            ((cControl)det_grid.Tag).ControlName = fieldpos.ControlName;
                            a_detgrids.Add(det_grid);

                            // The group receives gridctrl, the control passed by ref into the
                            // grid's constructor, not det_grid itself.
                            det_grp.Controls.Add(gridctrl);
                            det_grp.TabIndex = i_tabindex;
                            det_contr.Controls.Add(det_grp);
                            // The container's Tag marks that it holds a data grid. A later DETAIL
                            // or VIEW_ field in the same container overwrites this.
                            det_contr.Tag = "ContainsDataGrid";

                            // Clearing the locals leaves the grid reachable through a_detgrids and
                            // the group reachable through det_contr.
                            det_grid = null;
                            det_grp = null;

                        }
                        else
                        {
                            // "VIEW_" list types create no control. Only the container Tag is set,
                            // to "ShowList_" followed by the ListType.
                            det_contr.Tag = "ShowList_" + fieldpos.ListType;
                        }
                    }

                }
                else if (fieldpos.FieldType.Length > 7 && fieldpos.FieldType.ToUpper().Substring(0, 8) == "LISTGRID") // LISTGRID[_RO]
                {
                    // In Search mode a list grid builds nothing. Unlike DETAIL, it leaves the
                    // container Tag alone in every mode.
                    if(s_formmode != "Search")
                    {
                        cJTGroupControl det_grp = new cJTGroupControl();
                        if (b_specialfont)
                        {
                            det_grp.Font = specialfont;
                        }
                        det_grp.Text = fieldpos.FieldText;
                        // List grids always get the DYNAMIC_ prefix, and there is no STATIC_
                        // handling here.
                        det_grp.Name = "DYNAMIC_" + fieldpos.FieldName;
                        det_grp.Left = fieldpos.CellX;
                        det_grp.Top = fieldpos.CellY;
                        det_grp.Width = fieldpos.CellWidth;
                        det_grp.Height = fieldpos.CellHeight;

                        bool b_forcereadonly = false;
                        // Only the exact type LISTGRID_RO counts as read-only here, alongside the
                        // global, caller and panel flags.
                        if ((fieldpos.FieldType == "LISTGRID_RO" || cStartData.JTReadOnly) | b_readonly | b_panelreadonly)
                        {
                            b_forcereadonly = true;
                        }

                        // grpctrl is a new XtraUserControl handed to the list grid by ref and
                        // later placed in the group.
                        XtraUserControl grpctrl = new XtraUserControl();

                        // The list grid is given pan_dataobject, not ds_object as the detail grid
                        // gets.
                        cJTDetailListGrid list_grid = new cJTDetailListGrid(activeconn, ref pan_dataobject, s_tablename, fieldpos.FieldName, s_panobjid, s_pancategory, s_panvariant,
                            fieldpos.ListType, b_forcereadonly, fieldpos.CellWidth - 18, ref grpctrl);
                        // The list grid and its host are both docked to fill, so they take the
                        // group's full client area.
                        list_grid.Dock = DockStyle.Fill;
                        if (b_specialfont)
                        {
                            list_grid.Font = specialfont;
                        }
                        // Updates in the list view are reported to the panel through
                        // lis_view_jtdetaillistviewupdated.
                        list_grid.jtdetaillistviewupdated += new EventHandler(this.lis_view_jtdetaillistviewupdated);
                        grpctrl.Dock = DockStyle.Fill;
                        // As with the detail grid, the list grid's cControl records the local
                        // b_databind, which this branch never sets, so it stays false.
                        list_grid.Tag = new cControl(s_tablename, fieldpos.FieldName, b_databind, fieldpos.FieldType, fieldpos.LOVType, fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField);
                        ((cControl)list_grid.Tag).ControlName = fieldpos.ControlName;
                        // This flag is set for the whole panel as soon as one list grid is built.
                        b_listgrid = true;
                        // a_listgrids lists every list grid of the panel.
                        a_listgrids.Add(list_grid);

                        // The group holds grpctrl, and the group in turn is added to det_contr
                        // with the current index.
                        det_grp.Controls.Add(grpctrl);
                        det_grp.TabIndex = i_tabindex;
                        det_contr.Controls.Add(det_grp);

                        list_grid = null;
                        det_grp = null;
                    }

                }
                else if (fieldpos.FieldType.Length > 6 && fieldpos.FieldType.ToUpper().Substring(0, 7) == "RTFEDIT")
                {
                    // RTF editors are skipped in Search mode, like grids and subforms.
                    if (s_formmode != "Search")
                    {
                        cJTLabel lab_rtf = null;

                        // For example, "RTFEDIT_RIBBON_RO" gets a ribbon and is read-only, while
                        // "RTFEDIT_ribbon" gets no ribbon.
                        bool b_ribbon = false;
                        // "RIBBON" anywhere in the type turns on the ribbon, and the match is
                        // case-sensitive.
                        if (fieldpos.FieldType.IndexOf("RIBBON") > -1)
                        {
                            b_ribbon = true;
                        }

                        // This suffix-only flag goes into the constructor. The wider read-only
                        // test further down can still make the editor read-only afterwards.
                        bool b_readonly_rtf = false;
                        // The length test above guarantees at least 7 characters, so taking the
                        // last 3 is always valid here.
                        if (fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO")
                        {
                            b_readonly_rtf = true;
                        }

                        // The editor is given the table and field names directly, and no
                        // DataBindings entry is added for it here.
                        XtraUserControl rtf_control = new cJTRichEditControlRibbon(activeconn, s_tablename, fieldpos.FieldName, b_ribbon, b_readonly_rtf);

                        if (fieldpos.FieldType.IndexOf("_STATIC") == -1)
                        {
                            // This renames the container, not the editor. Each non-static RTF
                            // field adds another "DYNAMIC_" prefix to det_contr.Name.
                            det_contr.Name = "DYNAMIC_" + det_contr.Name;
                        }
                        // Dock Fill makes the editor take the container's client area, so its cell
                        // position and size are not applied.
                        rtf_control.Dock = DockStyle.Fill;

                        ((cJTRichEditControlRibbon)rtf_control).jtshowrtfeditor += new System.EventHandler(this.cDetPanel_jtshowrtfeditor);

                        // The RTF label uses Text rather than PromptText, and unlike the labels of
                        // other editors it is not added to a_labels.
                        if (fieldpos.FieldText.Length > 0)
                        {
                            lab_rtf = new cJTLabel();
                            lab_rtf.Name = "LABEL_" + fieldpos.ControlName;
                            if (b_specialfont)
                            {
                                lab_rtf.Font = specialfont;
                            }
                            lab_rtf.Left = fieldpos.XPosLabel;
                            lab_rtf.Top = fieldpos.YPosLabel;
                            lab_rtf.Width = fieldpos.WidthLabel;
                            lab_rtf.Height = fieldpos.HeightLabel;
                            lab_rtf.Text = fieldpos.FieldText;
                            det_contr.Controls.Add(lab_rtf);
                        }

                        // The editor is named after FieldName, which is also the field it was
                        // given at construction.
                        rtf_control.Name = fieldpos.FieldName;
                        rtf_control.Tag = new cControl(s_tablename, fieldpos.FieldName, b_databind, fieldpos.FieldType, fieldpos.LOVType,
                            fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField);
                        ((cControl)rtf_control.Tag).FieldCaption = fieldpos.FieldText;
                        ((cControl)rtf_control.Tag).ControlName = fieldpos.ControlName;
                        // Read-only here also removes the control from the tab order and gives it
                        // the system control colour.
                        if ((fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO" || cStartData.JTReadOnly) | b_readonly | b_panelreadonly)
                        {
                            ((cJTRichEditControlRibbon)rtf_control).ReadOnly = true;
                            // The system control colour marks a read-only editor visually.
                            rtf_control.BackColor = System.Drawing.SystemColors.Control;
                            rtf_control.TabStop = false;
                        }
                        // a_rtfeditribbonfields collects every RTF editor the panel builds.
                        a_rtfeditribbonfields.Add(rtf_control);

                        rtf_control.TabIndex = i_tabindex;

                        // This clamps an editor taller than its container to 35 pixels less than
                        // the container. For example, a 300 high container and a 400 high editor
                        // give 265.
                        if (rtf_control.Height > det_contr.Height) // so it fits on the container
                        {
                            rtf_control.Height = det_contr.Height - 35;
                        }
                        det_contr.Controls.Add(rtf_control);

                        lab_rtf = null;
                        rtf_control = null;
                    }
                }
                else if (fieldpos.FieldType.Length > 3 && fieldpos.FieldType.ToUpper().Substring(0, 4) == "DATO")
                {
                    // The prefix test is case-insensitive, so "dato" also builds a date editor.
                    // The later DATO mask in the text branch applies only to types where DATO is
                    // not at the start.
                    cJTDateEdit dat_dateedit = null;
                    cJTLabel lab_dateedit = null;
                    if (fieldpos.FieldText.Length > 0)
                    {
                        lab_dateedit = new cJTLabel();
                        lab_dateedit.Name = "LABEL_" + fieldpos.ControlName;
                        if (b_specialfont)
                        {
                            lab_dateedit.Font = specialfont;
                        }
                        lab_dateedit.Left = fieldpos.XPosLabel;
                        lab_dateedit.Top = fieldpos.YPosLabel;
                        lab_dateedit.Width = fieldpos.WidthLabel;
                        lab_dateedit.Height = fieldpos.HeightLabel;
                        lab_dateedit.PromptText = fieldpos.FieldText;
                        a_labels.Add(lab_dateedit);
                        det_contr.Controls.Add(lab_dateedit);
                    }

                    dat_dateedit = new cJTDateEdit();

                    // The type starts with "DATO", so "_TIME" can never be at index 0. Any "_TIME"
                    // in the type switches the editor to date plus time.
                    if (fieldpos.FieldType.ToUpper().IndexOf("_TIME") > 0)
                    {
                        // Time types switch the calendar to the Vista style with a time part and
                        // display a DateTime value.
                        dat_dateedit.Properties.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.True;
                        dat_dateedit.Properties.VistaEditTime = DevExpress.Utils.DefaultBoolean.True;
                        dat_dateedit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                        // "g" is the general short date and time format of the current culture.
                        dat_dateedit.Properties.DisplayFormat.FormatString = "g";
                    }
                    if (b_specialfont)
                    {
                        dat_dateedit.Font = specialfont;
                    }

                    // Date editors use the data position and size (XPosData, YPosData, WidthData,
                    // HeightData), not the cell rectangle that containers use.
                    dat_dateedit.Left = fieldpos.XPosData;
                    dat_dateedit.Top = fieldpos.YPosData;
                    dat_dateedit.Width = fieldpos.WidthData;
                    dat_dateedit.Height = fieldpos.HeightData;
                    dat_dateedit.Name = fieldpos.FieldName;

                    // The _NODB test is case-insensitive. For example, "DATO_nodb" stays unbound
                    // even on a binding panel.
                    if (this.b_databind && fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                    {
                        if (b_binddataonbuild)
                        {
                            // EditValue is bound to the table-dot-column path in ds_object, by the
                            // same path rule as the image branch.
                            dat_dateedit.DataBindings.Add("EditValue", ds_object, s_tablename + "." + fieldpos.FieldName);
                        }
                        b_databind = true;
                    }

                    // MandatoryField is compared case-sensitively with "J", and any other value
                    // leaves the field optional.
                    if (fieldpos.MandatoryField == "J")
                    {
                        dat_dateedit.Properties.Appearance.BackColor = mandatory_bcolor;
                        // Mandatory is set on the editor as well as the colour, so the editor
                        // itself carries the required state.
                        dat_dateedit.Mandatory = true;
                    }

                    // The suffix test looks at the last three characters. "DATO_RO_TIME" ends in
                    // "IME" and is not read-only by its type, while "DATO_TIME_RO" is.
                    if ((fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO" || cStartData.JTReadOnly) | b_readonly | b_panelreadonly)
                    {
                        dat_dateedit.Properties.ReadOnly = true;
                    }
                    if (fieldpos.ToolTip != null && fieldpos.ToolTip.Length > 0)
                    {
                        // ToolTipTxt shows the definition's ToolTip on the editor, and a null or
                        // empty tooltip is skipped.
                        dat_dateedit.ToolTipTxt(fieldpos.ToolTip, true);
                    }

                    // The report parameter defaults apply only to the RAPPARAM category.
                    if (s_pancategory == "RAPPARAM")
                    {
                        if (fieldpos.FieldName == "DATO_FRA")
                        {
                            // Subtracting DayOfYear days lands on the last day of the previous
                            // year, keeping the current time of day. For example, 15 March (day
                            // 74) gives 31 December of the year before.
                            dat_dateedit.DateTime = DateTime.Now.AddDays(-DateTime.Now.DayOfYear);
                        }
                        if (fieldpos.FieldName == "DATO_TIL")
                        {
                            // On report parameter panels, DATO_TIL defaults to the current date
                            // and time.
                            dat_dateedit.DateTime = DateTime.Now;
                        }
                    }

                    // This cControl also receives the DefaultValue, unlike the cControls of
                    // several other editors, which get only the first ten values.
                    dat_dateedit.Tag = new cControl(s_tablename, fieldpos.FieldName, b_databind, fieldpos.FieldType, fieldpos.LOVType,
                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField, null, fieldpos.DefaultValue);
                    ((cControl)dat_dateedit.Tag).FieldCaption = fieldpos.FieldText;
                    ((cControl)dat_dateedit.Tag).ControlName = fieldpos.ControlName;

                    // a_dateedits collects every date editor of the panel.
                    a_dateedits.Add(dat_dateedit);

                    dat_dateedit.TabIndex = i_tabindex;
                    // Only date fields get this validating handler. Time fields get none.
                    dat_dateedit.Validating += new System.ComponentModel.CancelEventHandler(this.dtp_detfield_Validating);
                    det_contr.Controls.Add(dat_dateedit);

                    lab_dateedit = null;
                    dat_dateedit = null;
                }
                else if (fieldpos.FieldType.Length > 3 && fieldpos.FieldType.ToUpper().Substring(0, 4) == "TIME")
                {
                    // TIME fields use a dedicated time editor placed by the cell rectangle rather
                    // than the data position.
                    cJTTimeEdit time_timeedit = new cJTTimeEdit();
                    cJTLabel lab_timeedit = null;
                    if (fieldpos.FieldText.Length > 0)
                    {
                        lab_timeedit = new cJTLabel();
                        lab_timeedit.Name = "LABEL_" + fieldpos.ControlName;
                        if (b_specialfont)
                        {
                            lab_timeedit.Font = specialfont;
                        }
                        lab_timeedit.Left = fieldpos.XPosLabel;
                        lab_timeedit.Top = fieldpos.YPosLabel;
                        lab_timeedit.Width = fieldpos.WidthLabel;
                        lab_timeedit.Height = fieldpos.HeightLabel;
                        lab_timeedit.PromptText = fieldpos.FieldText;
                        a_labels.Add(lab_timeedit);
                        det_contr.Controls.Add(lab_timeedit);
                    }

                    time_timeedit.Left = fieldpos.CellX;
                    time_timeedit.Top = fieldpos.CellY;
                    time_timeedit.Name = fieldpos.FieldName;
                    // The caption from FieldText is also written into the editor's Text.
                    time_timeedit.Text = fieldpos.FieldText;
                    time_timeedit.Width = fieldpos.CellWidth;
                    time_timeedit.Height = fieldpos.CellHeight;

                    // When the panel binds data, the "_RO" suffix and the panel flag also take the
                    // time field out of the tab order. The general read-only check below applies
                    // in every case.
                    if (this.b_databind)
                    {
                        if (fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                        {
                            if (b_binddataonbuild)
                            {
                                time_timeedit.DataBindings.Add("EditValue", ds_object, s_tablename + "." + fieldpos.FieldName);
                            }
                            b_databind = true;
                        }

                        if (fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3, 3) == "_RO" || b_panelreadonly)
                        {
                            time_timeedit.Properties.ReadOnly = true;
                            time_timeedit.TabStop = false;
                        }
                    }

                    if ((fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO" || cStartData.JTReadOnly) | b_readonly | b_panelreadonly)
                    {
                        time_timeedit.Properties.ReadOnly = true;
                    }

                    // Only the background marks a required time field. The Mandatory property is
                    // not set as it is for dates.
                    if (fieldpos.MandatoryField == "J")
                    {
                        time_timeedit.Properties.Appearance.BackColor = mandatory_bcolor;
                    }

                    // The time editor's cControl is built without the DefaultValue argument.
                    time_timeedit.Tag = new cControl(s_tablename, fieldpos.FieldName, b_databind, fieldpos.FieldType, fieldpos.LOVType,
                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField);
                    ((cControl)time_timeedit.Tag).FieldCaption = fieldpos.FieldText;
                    ((cControl)time_timeedit.Tag).ControlName = fieldpos.ControlName;
                    time_timeedit.TabIndex = i_tabindex;
                    // a_timeedits collects every time editor.
                    a_timeedits.Add(time_timeedit);


                    det_contr.Controls.Add(time_timeedit);
                    time_timeedit = null;
                    lab_timeedit = null;

                }
                else if (fieldpos.FieldType.Length > 7 && fieldpos.FieldType.ToUpper().Substring(0, 8) == "CHECKBOX") // CHECKBOXN[2 - _nodb - _n] / CHECKBOX[_nodb]
                {
                    // The prefix is tested on the upper-cased type. CHECKEDCOMBOBOX begins
                    // "CHECKE", not "CHECKBOX", so it is not caught here and reaches its own
                    // branch.
                    cJTCheckEdit chb_checkbox = null;
                    cJTLabel lab_checkbox = null;
                    if (fieldpos.FieldText.Length > 0)
                    {
                        lab_checkbox = new cJTLabel();
                        lab_checkbox.Name = "LABEL_" + fieldpos.ControlName;
                        if (b_specialfont)
                        {
                            lab_checkbox.Font = specialfont;
                        }
                        lab_checkbox.Left = fieldpos.XPosLabel;
                        lab_checkbox.Top = fieldpos.YPosLabel;
                        lab_checkbox.Width = fieldpos.WidthLabel;
                        lab_checkbox.Height = fieldpos.HeightLabel;
                        lab_checkbox.PromptText = fieldpos.FieldText;
                        a_labels.Add(lab_checkbox);
                        det_contr.Controls.Add(lab_checkbox);
                    }

                    // The longer prefix CHECKBOXN2 must be tested before CHECKBOXN, or "N2" types
                    // would get the NUMBER mode.
                    if (fieldpos.FieldType.Length > 9 && fieldpos.FieldType.ToUpper().Substring(0, 10) == "CHECKBOXN2")
                    {
                        // "CHECKBOXN2_RO" and "checkboxn2" both get "NUMBER2", because the test
                        // uses the upper-cased type.
                        chb_checkbox = new cJTCheckEdit("NUMBER2");
                    }
                    else if (fieldpos.FieldType.Length > 8 && fieldpos.FieldType.ToUpper().Substring(0, 9) == "CHECKBOXN")
                    {
                        // "CHECKBOXN" and "CHECKBOXN_RO" reach this constructor with "NUMBER".
                        chb_checkbox = new cJTCheckEdit("NUMBER");
                    }
                    else
                    {
                        // For a plain CHECKBOX, the ValidateSQL text is what configures the check
                        // editor.
                        chb_checkbox = new cJTCheckEdit(fieldpos.ValidateSQL);
                    }

                    if (b_specialfont)
                    {
                        chb_checkbox.Font = specialfont;
                    }
                    // Check boxes use the data position and size. Their own Text is cleared
                    // because the caption is a separate label.
                    chb_checkbox.Left = fieldpos.XPosData;
                    chb_checkbox.Top = fieldpos.YPosData;
                    chb_checkbox.Width = fieldpos.WidthData;
                    chb_checkbox.Height = fieldpos.HeightData;
                    chb_checkbox.Text = "";
                    if (this.b_databind)
                    {
                        // Only these exact types bind. "_NODB" variants and any other suffix stay
                        // unbound, and they are recorded as unbound in cControl.
                        if (fieldpos.FieldType == "CHECKBOX" || fieldpos.FieldType == "CHECKBOXN" || fieldpos.FieldType == "CHECKBOXN2" || fieldpos.FieldType == "CHECKBOX_RO" || fieldpos.FieldType == "CHECKBOXN_RO" || fieldpos.FieldType == "CHECKBOXN2_RO")
                        {
                            if (b_binddataonbuild)
                            {
                                chb_checkbox.DataBindings.Add("EditValue", ds_object, s_tablename + "." + fieldpos.FieldName);
                            }
                            b_databind = true;
                        }
                    }
                    // The length test above guarantees at least eight characters, so taking the
                    // last three is always valid.
                    if ((fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO" || cStartData.JTReadOnly) | b_readonly | b_panelreadonly)
                    {
                        // Read-only check boxes are disabled rather than set ReadOnly, so they
                        // also leave the tab order.
                        chb_checkbox.Enabled = false;
                    }

                    chb_checkbox.Name = fieldpos.FieldName;
                    if (fieldpos.ToolTip != null && fieldpos.ToolTip.Length > 0)
                    {
                        chb_checkbox.ToolTipTxt(fieldpos.ToolTip, true);
                    }
                    // a_checkedits collects every check box.
                    a_checkedits.Add(chb_checkbox);


                    chb_checkbox.TabIndex = i_tabindex;
                    det_contr.Controls.Add(chb_checkbox);
                    // Every check box reports its state changes to the panel through
                    // chb_detfield_CheckStateChanged.
                    chb_checkbox.CheckStateChanged += new EventHandler(this.chb_detfield_CheckStateChanged);
                    // Tag is set after the control is in the container and has its handler, so
                    // code run during Add cannot read the cControl yet.
                    chb_checkbox.Tag = new cControl(s_tablename, fieldpos.FieldName, b_databind, fieldpos.FieldType, fieldpos.LOVType,
                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField, null, fieldpos.DefaultValue);
                    ((cControl)chb_checkbox.Tag).FieldCaption = fieldpos.FieldText;
                    ((cControl)chb_checkbox.Tag).ControlName = fieldpos.ControlName;

                    lab_checkbox = null;
                    chb_checkbox = null;

                }
                else if (fieldpos.FieldType.Length > 7 && fieldpos.FieldType.ToUpper().Substring(0, 8) == "COMBOBOX"
                    && !fieldpos.FieldType.ToUpper().StartsWith("COMBOBOXSPECIAL"))
                {
                    // The extra StartsWith keeps COMBOBOXSPECIAL types out of this branch, so they
                    // reach the special popup branch further down.
                    cJTLabel lab_lkp = null;
                    cJTLookUpEdit lkp_editor = null;
                    if (fieldpos.FieldText.Length > 0)
                    {
                        lab_lkp = new cJTLabel();
                        lab_lkp.Name = "LABEL_" + fieldpos.ControlName;
                        lab_lkp.PromptText = fieldpos.FieldText;
                        if (b_specialfont)
                        {
                            lab_lkp.Font = specialfont;
                        }
                        lab_lkp.Left = fieldpos.XPosLabel;
                        lab_lkp.Top = fieldpos.YPosLabel;
                        lab_lkp.Width = fieldpos.WidthLabel;
                        lab_lkp.Height = fieldpos.HeightLabel;
                        a_labels.Add(lab_lkp);
                        det_contr.Controls.Add(lab_lkp);
                    }

                    // Only the exact types COMBOBOX and COMBOBOX_RO bind. Any other
                    // COMBOBOX-prefixed type is an unbound lookup.
                    if (this.b_databind)
                    {
                        // This first test only raises the flag, so the cControl built next already
                        // records the field as bound. The actual binding is added after the editor
                        // exists.
                        if (fieldpos.FieldType == "COMBOBOX_RO" || fieldpos.FieldType == "COMBOBOX")
                        {
                            b_databind = true;
                        }
                    }

                    // compvalobj is created before the editor because the lookup takes it in its
                    // constructor, and it is set as the editor's Tag later.
                    cControl compvalobj = new cControl(s_tablename, fieldpos.FieldName, b_databind, fieldpos.FieldType, fieldpos.LOVType, 
                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField, null, fieldpos.DefaultValue);
                    compvalobj.ControlName = fieldpos.ControlName;
                    // The variant adjustment must happen before the editor is constructed, because
                    // the editor receives compvalobj.
                    compvalobj.UpdateForVariant(s_pancategory, s_panvariant);
                    compvalobj.FieldCaption = fieldpos.FieldText;
                    // Without a panel data object, the lookup is built with no DataSet.
                    if (pan_dataobject != null)
                    {
                        // With a panel data object, the lookup receives that object's DSObject
                        // data set.
                        lkp_editor = new cJTLookUpEdit(activeconn, compvalobj, fieldpos.FieldText, pan_dataobject.DSObject);
                    }
                    else
                    {
                        lkp_editor = new cJTLookUpEdit(activeconn, compvalobj, fieldpos.FieldText, (DataSet)null);
                    }
                    // cob_detfield_Enter runs whenever the lookup gets focus.
                    lkp_editor.Enter += new System.EventHandler(this.cob_detfield_Enter);
                    if (b_specialfont)
                    {
                        lkp_editor.Font = specialfont;
                    }
                    lkp_editor.Left = fieldpos.XPosData;
                    lkp_editor.Top = fieldpos.YPosData;
                    lkp_editor.Width = fieldpos.WidthData;
                    lkp_editor.Height = fieldpos.HeightData;
                    lkp_editor.Name = fieldpos.FieldName;

                    // Null input is allowed, so the user can clear the value.
                    lkp_editor.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;

                    if (this.b_databind)
                    {
                        if (fieldpos.FieldType == "COMBOBOX_RO" || fieldpos.FieldType == "COMBOBOX")
                        {
                            if (b_binddataonbuild)
                            {
                                // The binding is added only on binding panels, only for the exact
                                // types COMBOBOX and COMBOBOX_RO, and only when b_binddataonbuild
                                // is set.
                                lkp_editor.DataBindings.Add("EditValue", ds_object, s_tablename + "." + fieldpos.FieldName);
                            }
                            b_databind = true;
                        }
                    }
                    if (fieldpos.MandatoryField == "J")
                    {
                        lkp_editor.BackColor = mandatory_bcolor;
                        lkp_editor.Mandatory = true;
                    }

                    if ((FDVLib.cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO") | b_readonly | b_panelreadonly)
                    {
                        lkp_editor.Properties.ReadOnly = true;
                    }
                    if (fieldpos.ToolTip != null && fieldpos.ToolTip.Length > 0)
                    {
                        lkp_editor.ToolTipTxt(fieldpos.ToolTip, true);
                    }

                    // Only the LEV_K field gets the extra popup menu.
                    if (fieldpos.FieldName == "LEV_K")
                    {
                        // AddPopUpMenu attaches the extra menu to this one lookup.
                        AddPopUpMenu(lkp_editor);
                    }

                    lkp_editor.TabIndex = i_tabindex;
                    // The Tag is set before the editor joins the container. The checked and
                    // special combo boxes get their Tag only after Add.
                    lkp_editor.Tag = compvalobj;
                    // a_lookupedits collects every lookup editor.
                    a_lookupedits.Add(lkp_editor);
                    det_contr.Controls.Add(lkp_editor);

                    lab_lkp = null;
                    lkp_editor = null;
                }
                else if (fieldpos.FieldType.Length > 14 && fieldpos.FieldType.ToUpper().Substring(0, 15) == "CHECKEDCOMBOBOX")
                {
                    // CHECKEDCOMBOBOX builds a checked combo box editor. Its binding rules mirror
                    // COMBOBOX for the exact types CHECKEDCOMBOBOX and CHECKEDCOMBOBOX_RO.
                    cJTCheckedComboBoxEdit chc_editor = null;
                    cJTLabel lab_chkboxedit = null;
                    if (fieldpos.FieldText.Length > 0)
                    {
                        lab_chkboxedit = new cJTLabel();
                        lab_chkboxedit.Name = "LABEL_" + fieldpos.ControlName;
                        if (b_specialfont)
                        {
                            lab_chkboxedit.Font = specialfont;
                        }
                        lab_chkboxedit.Left = fieldpos.XPosLabel;
                        lab_chkboxedit.Top = fieldpos.YPosLabel;
                        lab_chkboxedit.Width = fieldpos.WidthLabel;
                        lab_chkboxedit.Height = fieldpos.HeightLabel;
                        lab_chkboxedit.PromptText = fieldpos.FieldText;
                        a_labels.Add(lab_chkboxedit);
                        det_contr.Controls.Add(lab_chkboxedit);
                    }

                    if (this.b_databind)
                    {
                        // Only the exact types CHECKEDCOMBOBOX and CHECKEDCOMBOBOX_RO bind.
                        if (fieldpos.FieldType == "CHECKEDCOMBOBOX_RO" || fieldpos.FieldType == "CHECKEDCOMBOBOX")
                        {
                            b_databind = true;
                        }
                    }

                    cControl compvalobj = new cControl(s_tablename, fieldpos.FieldName, b_databind, fieldpos.FieldType, fieldpos.LOVType,
                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField, null, fieldpos.DefaultValue);
                    // Unlike COMBOBOX, this cControl is not passed through UpdateForVariant.
                    compvalobj.FieldCaption = fieldpos.FieldText;
                    compvalobj.ControlName = fieldpos.ControlName;
                    if (pan_dataobject != null)
                    {
                        chc_editor = new cJTCheckedComboBoxEdit(activeconn, compvalobj, fieldpos.FieldText, pan_dataobject.DSObject);
                    }
                    else
                    {
                        // Without a panel data object, the six-argument constructor is used with
                        // all three extra values null.
                        chc_editor = new cJTCheckedComboBoxEdit(activeconn, compvalobj, fieldpos.FieldText, (string)null, (DataSet)null, (string)null);
                    }
                    if (b_specialfont)
                    {
                        chc_editor.Font = specialfont;
                    }
                    chc_editor.Left = fieldpos.XPosData;
                    chc_editor.Top = fieldpos.YPosData;
                    chc_editor.Width = fieldpos.WidthData;
                    chc_editor.Height = fieldpos.HeightData;
                    chc_editor.Name = fieldpos.FieldName;

                    chc_editor.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;

                    if (this.b_databind)
                    {
                        if (fieldpos.FieldType == "CHECKEDCOMBOBOX_RO" || fieldpos.FieldType == "CHECKEDCOMBOBOX")
                        {
                            if (b_binddataonbuild)
                            {
                                chc_editor.DataBindings.Add("EditValue", ds_object, s_tablename + "." + fieldpos.FieldName);
                            }
                            b_databind = true;
                        }
                    }
                    if (fieldpos.MandatoryField == "J")
                    {
                        chc_editor.BackColor = mandatory_bcolor;
                        chc_editor.Mandatory = true;
                    }

                    if ((FDVLib.cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO") | b_readonly | b_panelreadonly)
                    {
                        chc_editor.Properties.ReadOnly = true;
                    }
                    if (fieldpos.ToolTip != null && fieldpos.ToolTip.Length > 0)
                    {
                        chc_editor.ToolTipTxt(fieldpos.ToolTip, true);
                    }
                    // a_checkedcomboboxes collects these editors. The Tag is set only after the
                    // editor has been added to det_contr.
                    a_checkedcomboboxes.Add(chc_editor);
                    chc_editor.TabIndex = i_tabindex;
                    det_contr.Controls.Add(chc_editor);
                    chc_editor.Tag = compvalobj;

                    lab_chkboxedit = null;
                    chc_editor = null;
                }
                else if (fieldpos.FieldType.Length > 7 && fieldpos.FieldType.ToUpper().Substring(0, 8) == "LISTEBOX")
                {
                    // LISTEBOX builds a list box filled from LOVSQL, with an optional caption
                    // label.
                    cJTListBox lbx_box = null;
                    cJTLabel lab_lbx = null;
                    if (fieldpos.FieldText.Length > 0)
                    {
                        lab_lbx = new cJTLabel();
                        lab_lbx.Name = "LABEL_" + fieldpos.ControlName;
                        if (b_specialfont)
                        {
                            lab_lbx.Font = specialfont;
                        }
                        lab_lbx.Left = fieldpos.XPosLabel;
                        lab_lbx.Top = fieldpos.YPosLabel;
                        lab_lbx.Width = fieldpos.WidthLabel;
                        lab_lbx.Height = fieldpos.HeightLabel;
                        lab_lbx.PromptText = fieldpos.FieldText;
                        a_labels.Add(lab_lbx);
                        det_contr.Controls.Add(lab_lbx);
                    }

                    // List boxes take their items from LOVSQL. They are never bound, get no
                    // cControl Tag and ignore read-only flags.
                    lbx_box = new cJTListBox(activeconn, fieldpos.LOVSQL);
                    if (b_specialfont)
                    {
                        lbx_box.Font = specialfont;
                    }
                    lbx_box.Left = fieldpos.XPosData;
                    lbx_box.Top = fieldpos.YPosData;
                    lbx_box.Width = fieldpos.WidthData;
                    lbx_box.Height = fieldpos.HeightData;
                    lbx_box.Name = fieldpos.FieldName;
                    // Several items can be selected at once, with Shift and Ctrl ranges.
                    lbx_box.SelectionMode = SelectionMode.MultiExtended;
                    // Mandatory list boxes get only the colour, and no Mandatory property is set
                    // on them.
                    if (fieldpos.MandatoryField == "J")
                    {
                        lbx_box.BackColor = mandatory_bcolor;
                    }
                    // a_listboxes collects every list box.
                    a_listboxes.Add(lbx_box);
                    lbx_box.TabIndex = i_tabindex;
                    det_contr.Controls.Add(lbx_box);

                    lab_lbx = null;
                    lbx_box = null;
                }
                else if (
                        (fieldpos.FieldType.Length > 14 && 
                        (   fieldpos.FieldType.ToUpper().Substring(0, 15) == "SPECIALCOMBOBOX"
                            || fieldpos.FieldType.ToUpper().Substring(0, 15) == "COMBOBOXSPECIAL"
                         )
                        ))
                {
                    // Both the SPECIALCOMBOBOX and COMBOBOXSPECIAL prefixes reach this popup
                    // container editor. COMBOBOXSPECIAL gets here only because the COMBOBOX branch
                    // above excludes it.
                    cJTPopupContainerEdit special_editor = null;
                    cJTLabel lab_special = null;
                    if (fieldpos.FieldText.Length > 0)
                    {
                        lab_special = new cJTLabel();
                        lab_special.Name = "LABEL_" + fieldpos.ControlName;
                        if (b_specialfont)
                        {
                            lab_special.Font = specialfont;
                        }
                        lab_special.Left = fieldpos.XPosLabel;
                        lab_special.Top = fieldpos.YPosLabel;
                        lab_special.Width = fieldpos.WidthLabel;
                        lab_special.Height = fieldpos.HeightLabel;
                        lab_special.PromptText = fieldpos.FieldText;
                        a_labels.Add(lab_special);
                        det_contr.Controls.Add(lab_special);
                    }
                    // Special and grid lookups bind whenever the panel binds, with no "_NODB"
                    // opt-out.
                    if (this.b_databind)
                    {
                        // On a binding panel, the local flag is raised for every special editor,
                        // with no exact-type test and no _NODB test.
                        b_databind = true;
                    }
                    cControl compvalobj = new cControl(s_tablename, fieldpos.FieldName, b_databind, fieldpos.FieldType, fieldpos.LOVType,
                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField, null, fieldpos.DefaultValue);
                    compvalobj.FieldCaption = fieldpos.FieldText;
                    compvalobj.ControlName = fieldpos.ControlName;
                    // The popup editor takes the connection and the cControl, and it is given the
                    // same cControl as its Tag after it is added.
                    special_editor = new cJTPopupContainerEdit(activeconn, compvalobj);
                    if (b_specialfont)
                    {
                        special_editor.Font = specialfont;
                    }
                    special_editor.Left = fieldpos.XPosData;
                    special_editor.Top = fieldpos.YPosData;
                    special_editor.Width = fieldpos.WidthData;
                    special_editor.Height = fieldpos.HeightData;
                    special_editor.Name = fieldpos.FieldName;

                    special_editor.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;

                    if (this.b_databind)
                    {
                        if (b_binddataonbuild)
                        {
                            special_editor.DataBindings.Add("EditValue", ds_object, s_tablename + "." + fieldpos.FieldName);
                        }
                        b_databind = true;
                    }
                    if (fieldpos.MandatoryField == "J")
                    {
                        special_editor.BackColor = mandatory_bcolor;
                        special_editor.Mandatory = true;
                    }

                    if ((FDVLib.cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO") | b_readonly | b_panelreadonly)
                    {
                        special_editor.Properties.ReadOnly = true;
                    }
                    if (fieldpos.ToolTip != null && fieldpos.ToolTip.Length > 0)
                    {
                        special_editor.ToolTipTxt(fieldpos.ToolTip, true);
                    }
                    // a_specialcomboboxes collects every special popup editor.
                    a_specialcomboboxes.Add(special_editor);
                    special_editor.TabIndex = i_tabindex;
                    det_contr.Controls.Add(special_editor);
                    special_editor.Tag = compvalobj;

                    lab_special = null;
                    special_editor = null;

                }
                else if (fieldpos.FieldType.StartsWith("GRIDLOOKUPEDIT"))
                {
                    // GRIDLOOKUPEDIT is matched with a case-sensitive StartsWith, unlike most
                    // prefix tests here, so a lower-case type falls through to the final text
                    // branch.
                    cJTGridLookUpEditor gridlkp_editor = null;
                    cJTLabel lab_gridlkpedit = null;
                    if (fieldpos.FieldText.Length > 0)
                    {
                        lab_gridlkpedit = new cJTLabel();
                        lab_gridlkpedit.Name = "LABEL_" + fieldpos.ControlName;
                        if (b_specialfont)
                        {
                            lab_gridlkpedit.Font = specialfont;
                        }
                        lab_gridlkpedit.Left = fieldpos.XPosLabel;
                        lab_gridlkpedit.Top = fieldpos.YPosLabel;
                        lab_gridlkpedit.Width = fieldpos.WidthLabel;
                        lab_gridlkpedit.Height = fieldpos.HeightLabel;
                        lab_gridlkpedit.PromptText = fieldpos.FieldText;
                        a_labels.Add(lab_gridlkpedit);
                        det_contr.Controls.Add(lab_gridlkpedit);
                    }
                    if (this.b_databind)
                    {
                        b_databind = true;
                    }
                    cControl compvalobj = new cControl(s_tablename, fieldpos.FieldName, b_databind, fieldpos.FieldType, fieldpos.LOVType,
                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField, null, fieldpos.DefaultValue);
                    compvalobj.FieldCaption = fieldpos.FieldText;
                    compvalobj.ControlName = fieldpos.ControlName;

                    gridlkp_editor = new cJTGridLookUpEditor(activeconn, compvalobj);
                    if (b_specialfont)
                    {
                        gridlkp_editor.Font = specialfont;
                    }
                    gridlkp_editor.Left = fieldpos.XPosData;
                    gridlkp_editor.Top = fieldpos.YPosData;
                    gridlkp_editor.Width = fieldpos.WidthData;
                    gridlkp_editor.Height = fieldpos.HeightData;
                    gridlkp_editor.Name = fieldpos.FieldName;

                    gridlkp_editor.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;

                    if (this.b_databind)
                    {
                        if (b_binddataonbuild)
                        {
                            gridlkp_editor.DataBindings.Add("EditValue", ds_object, s_tablename + "." + fieldpos.FieldName);
                        }
                        b_databind = true;
                    }
                    if (fieldpos.MandatoryField == "J")
                    {
                        gridlkp_editor.BackColor = mandatory_bcolor;
                        gridlkp_editor.Mandatory = true;
                    }

                    if ((FDVLib.cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO") | b_readonly | b_panelreadonly)
                    {
                        gridlkp_editor.Properties.ReadOnly = true;
                    }
                    gridlkp_editor.TabIndex = i_tabindex;
                    // This editor joins det_contr but is not added to any panel list, so it can be
                    // found only through the container's controls by its FieldName.
                    det_contr.Controls.Add(gridlkp_editor);
                    gridlkp_editor.Tag = compvalobj;

                    lab_gridlkpedit = null;
                    gridlkp_editor = null;

                }
                else if (fieldpos.FieldType.Length > 5 && fieldpos.FieldType.ToUpper().Substring(0, 6) == "TEKST2")
                {
                    // The prefix test is case-insensitive, so both "TEKST2" and "tekst2" build a
                    // memo editor, and the casing rules below depend on that.
                    cJTMemoEdit mem_editor = null;
                    cJTLabel lab_memoedit = null;
                    if (fieldpos.FieldText.Length > 0)
                    {
                        lab_memoedit = new cJTLabel();
                        lab_memoedit.Name = "LABEL_" + fieldpos.ControlName;
                        if (b_specialfont)
                        {
                            lab_memoedit.Font = specialfont;
                        }
                        lab_memoedit.Left = fieldpos.XPosLabel;
                        lab_memoedit.Top = fieldpos.YPosLabel;
                        lab_memoedit.Width = fieldpos.WidthLabel;
                        lab_memoedit.Height = fieldpos.HeightLabel;
                        lab_memoedit.PromptText = fieldpos.FieldText;
                        a_labels.Add(lab_memoedit);
                        det_contr.Controls.Add(lab_memoedit);
                        lab_memoedit = null;
                    }

                    mem_editor = new cJTMemoEdit();
                    if (b_specialfont)
                    {
                        mem_editor.Font = specialfont;
                    }

                    mem_editor.Left = fieldpos.XPosData;
                    mem_editor.Top = fieldpos.YPosData;
                    mem_editor.Width = fieldpos.WidthData;
                    mem_editor.Height = fieldpos.HeightData;
                    mem_editor.Name = fieldpos.FieldName;

                    // A FieldLength of zero or less leaves the length unlimited.
                    if (fieldpos.FieldLength > 0)
                    {
                        // MaxLength takes the definition's FieldLength. For example, 200 limits
                        // input to 200 characters.
                        mem_editor.Properties.MaxLength = fieldpos.FieldLength;
                    }

                    if (this.b_databind)
                    {
                        // The "DSP" prefix is case-sensitive and makes the memo display-only. With
                        // binding off, the "DSP" and "_RO" rules in this block are skipped, and
                        // only the general read-only check below applies.
                        if (fieldpos.FieldType.Substring(0, 3) != "DSP")
                        {
                            if (fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                            {
                                if (b_binddataonbuild)
                                {
                                    mem_editor.DataBindings.Add("EditValue", ds_object, s_tablename + "." + fieldpos.FieldName);
                                }
                                b_databind = true;
                            }
                            if (fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3, 3) == "_RO")
                            {
                                // On a binding panel, a "_RO" suffix also takes the memo out of
                                // the tab order.
                                mem_editor.Properties.ReadOnly = true;
                                mem_editor.TabStop = false;
                            }
                        }
                        else
                        {
                            mem_editor.Properties.ReadOnly = true;
                            mem_editor.TabStop = false;
                        }
                    }
                    // Casing follows only the exact type. "TEKST2" forces upper case, "tekst2"
                    // forces lower case, and suffixed types keep the case as typed.
                    if (fieldpos.FieldType == "TEKST2")
                    {
                        mem_editor.Properties.CharacterCasing = CharacterCasing.Upper;
                    }
                    else if (fieldpos.FieldType == "tekst2")
                    {
                        mem_editor.Properties.CharacterCasing = CharacterCasing.Lower;
                    }
                    if (fieldpos.MandatoryField == "J")
                    {
                        mem_editor.Properties.Appearance.BackColor = mandatory_bcolor;
                        mem_editor.Mandatory = true;
                    }

                    if ((FDVLib.cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO") | b_readonly | b_panelreadonly)
                    {
                        mem_editor.Properties.ReadOnly = true;
                    }

                    if (fieldpos.ToolTip != null && fieldpos.ToolTip.Length > 0)
                    {
                        mem_editor.ToolTipTxt(fieldpos.ToolTip, true);
                    }

                    // a_memoedits collects every memo editor. Its cControl is built without the
                    // DefaultValue.
                    a_memoedits.Add(mem_editor);
                    mem_editor.Tag = new cControl(s_tablename, fieldpos.FieldName, b_databind, fieldpos.FieldType, fieldpos.LOVType,
                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField);
                    ((cControl)mem_editor.Tag).FieldCaption = fieldpos.FieldText;
                    ((cControl)mem_editor.Tag).ControlName = fieldpos.ControlName;

                    mem_editor.TabIndex = i_tabindex;
                    det_contr.Controls.Add(mem_editor);

                    mem_editor = null;
                }
                else if (fieldpos.FieldType.Length > 11 && fieldpos.FieldType.ToUpper().Substring(0, 12) == "TEKST_BUTTON")
                {
                    // TEKST_BUTTON builds an unbound button editor with an optional label. The
                    // exact-match TEKST casing rules of the final branch do not apply to it.
                    cJTButtonEdit but_buttonedit = null;
                    cJTLabel lab_but = null;
                    if (fieldpos.FieldText.Length > 0)
                    {
                        lab_but = new cJTLabel();
                        lab_but.Name = "LABEL_" + fieldpos.ControlName;
                        if (b_specialfont)
                        {
                            lab_but.Font = specialfont;
                        }
                        lab_but.Left = fieldpos.XPosLabel;
                        lab_but.Top = fieldpos.YPosLabel;
                        lab_but.Width = fieldpos.WidthLabel;
                        lab_but.Height = fieldpos.HeightLabel;
                        lab_but.PromptText = fieldpos.FieldText;
                        a_labels.Add(lab_but);
                        det_contr.Controls.Add(lab_but);
                        lab_but = null;
                    }

                    but_buttonedit = new cJTButtonEdit();
                    if (b_specialfont)
                    {
                        but_buttonedit.Font = specialfont;
                    }
                    but_buttonedit.Left = fieldpos.XPosData;
                    but_buttonedit.Top = fieldpos.YPosData;
                    but_buttonedit.Width = fieldpos.WidthData;
                    but_buttonedit.Height = fieldpos.HeightData;
                    but_buttonedit.Name = fieldpos.FieldName;

                    // This field is never bound and always records the value of b_databind from
                    // the start of the method, which is false.
                    if ((FDVLib.cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO") | b_readonly | b_panelreadonly)
                    {
                        but_buttonedit.Properties.ReadOnly = true;
                    }

                    if (fieldpos.ToolTip != null && fieldpos.ToolTip.Length > 0)
                    {
                        but_buttonedit.ToolTipTxt(fieldpos.ToolTip, true);
                    }

                    // a_detachedbuttonedits holds these editors apart from a_buttonedits, which
                    // lists the formatted and URL editors.
                    a_detachedbuttonedits.Add(but_buttonedit);
                    but_buttonedit.Tag = new cControl(s_tablename, fieldpos.FieldName, b_databind, fieldpos.FieldType, fieldpos.LOVType,
                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField);
                    ((cControl)but_buttonedit.Tag).FieldCaption = fieldpos.FieldText;
                    ((cControl)but_buttonedit.Tag).ControlName = fieldpos.ControlName;

                    but_buttonedit.TabIndex = i_tabindex;
                    det_contr.Controls.Add(but_buttonedit);

                    but_buttonedit = null;
                }
                else if (fieldpos.FieldType.Length > 14 && fieldpos.FieldType.ToUpper().Substring(0, 15) == "TEKST_FORMATTED")
                {
                    // TEKST_FORMATTED builds a code text editor whose cControl, unlike most,
                    // carries an EventType taken from ListType.
                    cJTCodeTextEdit code_editor = null;
                    cJTLabel lab_codeedit = null;
                    if (fieldpos.FieldText.Length > 0)
                    {
                        lab_codeedit = new cJTLabel();
                        lab_codeedit.Name = "LABEL_" + fieldpos.ControlName;
                        if (b_specialfont)
                        {
                            lab_codeedit.Font = specialfont;
                        }
                        lab_codeedit.Left = fieldpos.XPosLabel;
                        lab_codeedit.Top = fieldpos.YPosLabel;
                        lab_codeedit.Width = fieldpos.WidthLabel;
                        lab_codeedit.Height = fieldpos.HeightLabel;
                        lab_codeedit.PromptText = fieldpos.FieldText;
                        a_labels.Add(lab_codeedit);
                        det_contr.Controls.Add(lab_codeedit);
                        lab_codeedit = null;
                    }

                    if (this.b_databind)
                    {
                        if (fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                        {
                            // This first test only sets the flag for the cControl. The binding
                            // itself is added after the editor is made.
                            b_databind = true;
                        }
                    }
                    cControl compvalobj = new cControl(s_tablename, fieldpos.FieldName, b_databind, fieldpos.FieldType, fieldpos.LOVType,
                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField);
                    compvalobj.ControlName = fieldpos.ControlName;
                    // The ListType is passed to the code editor as its event type.
                    compvalobj.EventType = fieldpos.ListType;
                    compvalobj.FieldCaption = fieldpos.FieldText;

                    // The editor receives the cControl in its constructor and is given it again as
                    // its Tag at the end of the branch.
                    code_editor = new cJTCodeTextEdit(activeconn, compvalobj);
                    if (b_specialfont)
                    {
                        code_editor.Font = specialfont;
                    }
                    code_editor.Left = fieldpos.XPosData;
                    code_editor.Top = fieldpos.YPosData;
                    code_editor.Width = fieldpos.WidthData;
                    code_editor.Height = fieldpos.HeightData;
                    // This editor is named by ControlName, unlike every other editor here, which
                    // uses FieldName. Code that finds it by name must use ControlName.
                    code_editor.Name = fieldpos.ControlName;

                    if (this.b_databind)
                    {

                        if (fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                        {
                            if (b_binddataonbuild)
                            {
                                code_editor.DataBindings.Add("EditValue", ds_object, s_tablename + "." + fieldpos.FieldName);
                            }
                            b_databind = true;
                        }
                        if (fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3, 3) == "_RO")
                        {
                            // On binding panels, a read-only formatted field also blocks the
                            // delete key and leaves the tab order.
                            code_editor.DeleteKeyAllowed = false;
                            code_editor.Properties.ReadOnly = true;
                            code_editor.TabStop = false;
                        }

                    }
                    // "_NUMBER" and "_CUR" are matched case-insensitively here, unlike "HEADER"
                    // below.
                    if (fieldpos.FieldType.ToUpper().Contains("_NUMBER"))
                    {
                        // For example, "TEKST_FORMATTED_NUMBER" is right-aligned.
                        code_editor.Properties.Appearance.Options.UseTextOptions = true;
                        code_editor.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                    }
                    if (fieldpos.FieldType.ToUpper().Contains("_CUR"))
                    {
                        // CUR types allow a null value, show it as empty text and are
                        // right-aligned.
                        code_editor.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
                        code_editor.Properties.Appearance.Options.UseTextOptions = true;
                        code_editor.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                        ((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)code_editor.Properties).NullText = "";
                    }

                    // HEADER turns the field into borderless read-only text on the container's
                    // background, and it wins over the number alignment set above.
                    if (fieldpos.FieldType.IndexOf("HEADER") > -1)
                    {
                        // The HEADER match is case-sensitive, so "TEKST_FORMATTED_header" stays a
                        // normal editor.
                        code_editor.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        code_editor.Properties.ReadOnly = true;
                        code_editor.TabStop = false;
                        code_editor.BackColor = det_contr.BackColor;
                        code_editor.Properties.Appearance.Options.UseTextOptions = true;
                        code_editor.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                    }

                    if (fieldpos.MandatoryField == "J")
                    {
                        code_editor.Properties.Appearance.BackColor = mandatory_bcolor;
                        code_editor.Mandatory = true;
                    }

                    if ((FDVLib.cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO") | b_readonly | b_panelreadonly)
                    {
                        code_editor.Properties.ReadOnly = true;
                    }

                    // In Search mode the editor is switched to search behaviour after all its
                    // read-only rules have been applied.
                    if (s_formmode == "Search")
                    {
                        // SetSearchMode runs after the read-only rules but before the handler
                        // check below.
                        code_editor.SetSearchMode();
                    }

                    if (fieldpos.ToolTip != null && fieldpos.ToolTip.Length > 0)
                    {
                        code_editor.ToolTipTxt(fieldpos.ToolTip, true);
                    }
                    // The button-click handler is attached only when the editor is still editable
                    // after every rule above, so read-only fields never get it.
                    if (!code_editor.Properties.ReadOnly)
                    {        
                        code_editor.jtbuttoneditclick += new EventHandler(txb_detfield_jtbuttoneditclick);
                    }
                    // a_buttonedits collects formatted and URL editors alike.
                    a_buttonedits.Add(code_editor);

                    // The Tag is set before the editor joins det_contr.
                    code_editor.Tag = compvalobj;
                    code_editor.TabIndex = i_tabindex;
                    det_contr.Controls.Add(code_editor);

                }
                else if (fieldpos.FieldType.Length > 7 && fieldpos.FieldType.ToUpper().Substring(0, 8) == "TEKSTMRU")
                {
                    // TEKSTMRU builds a cJTMRUEdit whose items come from LOVSQL, with an optional
                    // caption label.
                    cJTMRUEdit MRU_editor = null;
                    cJTLabel lab_MRUedit = null;
                    if (fieldpos.FieldText.Length > 0)
                    {
                        lab_MRUedit = new cJTLabel();
                        lab_MRUedit.Name = "LABEL_" + fieldpos.ControlName;
                        if (b_specialfont)
                        {
                            lab_MRUedit.Font = specialfont;
                        }
                        lab_MRUedit.Left = fieldpos.XPosLabel;
                        lab_MRUedit.Top = fieldpos.YPosLabel;
                        lab_MRUedit.Width = fieldpos.WidthLabel;
                        lab_MRUedit.Height = fieldpos.HeightLabel;
                        lab_MRUedit.PromptText = fieldpos.FieldText;
                        a_labels.Add(lab_MRUedit);
                        det_contr.Controls.Add(lab_MRUedit);
                        lab_MRUedit = null;
                    }

                    MRU_editor = new cJTMRUEdit(activeconn, fieldpos.LOVSQL);
                    // txb_MRUfield_Enter runs whenever the editor gets focus.
                    MRU_editor.Enter += new System.EventHandler(this.txb_MRUfield_Enter);
                    if (b_specialfont)
                    {
                        MRU_editor.Font = specialfont;
                    }

                    MRU_editor.Left = fieldpos.XPosData;
                    MRU_editor.Top = fieldpos.YPosData;
                    MRU_editor.Width = fieldpos.WidthData;
                    MRU_editor.Height = fieldpos.HeightData;
                    MRU_editor.Name = fieldpos.FieldName;

                    // MRU fields take their items from LOVSQL and bind unless the type contains
                    // "_NODB".
                    if (this.b_databind && fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                    {
                        if (b_binddataonbuild)
                        {
                            MRU_editor.DataBindings.Add("EditValue", ds_object, s_tablename + "." + fieldpos.FieldName);
                        }
                        b_databind = true;
                    }
                    if (fieldpos.MandatoryField == "J")
                    {
                        MRU_editor.BackColor = mandatory_bcolor;
                        MRU_editor.Mandatory = true;
                    }

                    if ((FDVLib.cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO") || b_readonly || b_panelreadonly)
                    {
                        MRU_editor.Properties.ReadOnly = true;
                    }
                    // Only the exact type TEKSTMRU forces upper case.
                    if (fieldpos.FieldType == "TEKSTMRU")
                    {
                        // For example, "TEKSTMRU_RO" keeps the case as typed, while "TEKSTMRU" is
                        // upper-cased.
                        MRU_editor.Properties.CharacterCasing = CharacterCasing.Upper;
                    }

                    // a_mruedits collects every such editor.
                    a_mruedits.Add(MRU_editor);
                    MRU_editor.TabIndex = i_tabindex;
                    det_contr.Controls.Add(MRU_editor);
                    // The Tag is set after the editor is added to det_contr, and its cControl has
                    // no DefaultValue.
                    MRU_editor.Tag = new cControl(s_tablename, fieldpos.FieldName, b_databind, fieldpos.FieldType, fieldpos.LOVType,
                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField);
                    ((cControl)MRU_editor.Tag).FieldCaption = fieldpos.FieldText;
                    ((cControl)MRU_editor.Tag).ControlName = fieldpos.ControlName;


                    lab_MRUedit = null;
                    MRU_editor = null;

                }
                else if (fieldpos.FieldType.Length > 7 && fieldpos.FieldType.ToUpper().Substring(0, 8) == "URLFIELD")
                {
                    // URLFIELD builds the same code text editor as TEKST_FORMATTED, but with an
                    // extra URL button and with search mode always on.
                    cJTCodeTextEdit code_editor = null;
                    cJTLabel lab_codeedit = null;
                    if (fieldpos.FieldText.Length > 0)
                    {
                        lab_codeedit = new cJTLabel();
                        lab_codeedit.Name = "LABEL_" + fieldpos.ControlName;
                        if (b_specialfont)
                        {
                            lab_codeedit.Font = specialfont;
                        }
                        lab_codeedit.Left = fieldpos.XPosLabel;
                        lab_codeedit.Top = fieldpos.YPosLabel;
                        lab_codeedit.Width = fieldpos.WidthLabel;
                        lab_codeedit.Height = fieldpos.HeightLabel;
                        lab_codeedit.PromptText = fieldpos.FieldText;
                        a_labels.Add(lab_codeedit);
                        det_contr.Controls.Add(lab_codeedit);
                        lab_codeedit = null;
                    }

                    if (this.b_databind && fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                    {
                        b_databind = true;
                    }

                    cControl compvalobj = new cControl(s_tablename, fieldpos.FieldName, b_databind, fieldpos.FieldType, fieldpos.LOVType,
                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField);
                    compvalobj.ControlName = fieldpos.ControlName;
                    compvalobj.EventType = fieldpos.ListType;
                    compvalobj.FieldCaption = fieldpos.FieldText;

                    // The editor gets a button named "ShowURL" with the image "mapSmall", is put
                    // into search mode and sends its button clicks to txb_url_jtbuttoneditclick,
                    // all before its size and binding are set.
                    code_editor = new cJTCodeTextEdit(activeconn, compvalobj);
                    ((cJTCodeTextEdit)code_editor).Tag = compvalobj;
                    ((cJTCodeTextEdit)code_editor).AddButton("mapSmall", "ShowURL");
                    ((cJTCodeTextEdit)code_editor).SetSearchMode();
                    ((cJTCodeTextEdit)code_editor).jtbuttoneditclick += new EventHandler(this.txb_url_jtbuttoneditclick);
                    if (b_specialfont)
                    {
                        code_editor.Font = specialfont;
                    }
                    code_editor.Left = fieldpos.XPosData;
                    code_editor.Top = fieldpos.YPosData;
                    code_editor.Width = fieldpos.WidthData;
                    code_editor.Height = fieldpos.HeightData;
                    // Unlike TEKST_FORMATTED, this editor is named by FieldName.
                    code_editor.Name = fieldpos.FieldName;

                    if (this.b_databind && fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                    {
                        if (b_binddataonbuild)
                        {
                            code_editor.DataBindings.Add("EditValue", ds_object, s_tablename + "." + fieldpos.FieldName);
                        }
                        b_databind = true;
                    }

                    if (fieldpos.MandatoryField == "J")
                    {
                        code_editor.BackColor = mandatory_bcolor;
                        code_editor.Mandatory = true;
                    }

                    if ((FDVLib.cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO") | b_readonly | b_panelreadonly)
                    {
                        // The URL click handler was attached earlier without a read-only check, so
                        // it stays attached on read-only URL fields.
                        code_editor.Properties.ReadOnly = true;
                    }

                    a_buttonedits.Add(code_editor);

                    code_editor.TabIndex = i_tabindex;
                    det_contr.Controls.Add(code_editor);

                    lab_codeedit = null;
                    code_editor = null;
                }
                else // TEKST
                {
                    // The default branch takes every type not matched above, including NUMBER,
                    // DSP, HEADER, CUR and DEC types.
                    cJTTextEdit txt_fields = null;
                    // Every text field gets a caption label when FieldText is set, built in the
                    // same way as the other editors' labels.
                    cJTLabel lab_editor = null;
                    if (fieldpos.FieldText.Length > 0)
                    {
                        lab_editor = new cJTLabel();
                        lab_editor.Name = "LABEL_" + fieldpos.ControlName;
                        if (b_specialfont)
                        {
                            lab_editor.Font = specialfont;
                        }
                        lab_editor.Left = fieldpos.XPosLabel;
                        lab_editor.Top = fieldpos.YPosLabel;
                        lab_editor.Width = fieldpos.WidthLabel;
                        lab_editor.Height = fieldpos.HeightLabel;
                        lab_editor.PromptText = fieldpos.FieldText;
                        a_labels.Add(lab_editor);
                        det_contr.Controls.Add(lab_editor);
                        lab_editor = null;
                    }

                    txt_fields = new cJTTextEdit();
                    if (b_specialfont)
                    {
                        txt_fields.Font = specialfont;
                    }

                    txt_fields.Left = fieldpos.XPosData;
                    txt_fields.Top = fieldpos.YPosData;
                    txt_fields.Width = fieldpos.WidthData;
                    txt_fields.Height = fieldpos.HeightData;
                    txt_fields.Name = fieldpos.FieldName;

                    if (this.b_databind)
                    {
                        // The "DSP" test assumes at least 3 characters in the type, and it is
                        // case-sensitive.
                        if (fieldpos.FieldType.Substring(0, 3) != "DSP")
                        {
                            // _NODB is matched case-insensitively. For example, "NUMBER_nodb"
                            // stays unbound but is still right-aligned.
                            if (fieldpos.FieldType.ToUpper().IndexOf("_NODB") == -1)
                            {
                                if (b_binddataonbuild)
                                {
                                    txt_fields.DataBindings.Add("EditValue", ds_object, s_tablename + "." + fieldpos.FieldName);
                                }
                                b_databind = true;
                            }
                            // On a binding panel, a "_RO" suffix also takes the field out of the
                            // tab order. The general read-only test below sets only ReadOnly.
                            if (fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3, 3) == "_RO")
                            {
                                txt_fields.Properties.ReadOnly = true;
                                txt_fields.TabStop = false;
                            }
                        }
                        else
                        {
                            // On a binding panel, DSP types are never bound, and they are
                            // read-only and out of the tab order.
                            txt_fields.Properties.ReadOnly = true;
                            txt_fields.TabStop = false;
                        }
                    } 
                    
                    
                    
                    
                    // NUMBER types are right-aligned. A matching mask branch below sets the
                    // alignment again.
                    if (fieldpos.FieldType.StartsWith("NUMBER"))
                    {
                        // StartsWith is case-sensitive here, so "number" types are not
                        // right-aligned by this rule.
                        txt_fields.Properties.Appearance.Options.UseTextOptions = true;
                        txt_fields.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                    }
                    // Only the first match in this chain applies, and HEADER wins over all the
                    // rest. For example, "NUMBER_CUR_DEC3" gets the "n2" CUR mask, not "n3".
                    if (fieldpos.FieldType.IndexOf("HEADER") > -1)
                    {
                        txt_fields.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        txt_fields.Properties.ReadOnly = true;
                        txt_fields.TabStop = false;
                        txt_fields.BackColor = det_contr.BackColor;
                        txt_fields.Properties.Appearance.Options.UseTextOptions = true;
                        txt_fields.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                    }
                    else if (fieldpos.FieldType.IndexOf("CUR") > -1)
                    {
                        // CUR types get the numeric mask "n2", two decimal places with group
                        // separators, and the same format is shown while not editing.
                        txt_fields.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
                        txt_fields.Properties.Appearance.Options.UseTextOptions = true;
                        txt_fields.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                        ((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)txt_fields.Properties).NullText = "";
                        txt_fields.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                        txt_fields.Properties.Mask.EditMask = "n2";
                        txt_fields.Properties.Mask.UseMaskAsDisplayFormat = true;
                    }
                    else if (fieldpos.FieldType.IndexOf("AARSTALL") > -1)
                    {
                        // AARSTALL types get the integer mask "d" and stay left-aligned, unlike
                        // the other numeric masks.
                        txt_fields.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
                        txt_fields.Properties.Appearance.Options.UseTextOptions = true;
                        txt_fields.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                        ((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)txt_fields.Properties).NullText = "";
                        txt_fields.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                        txt_fields.Properties.Mask.EditMask = "d";
                        txt_fields.Properties.Mask.UseMaskAsDisplayFormat = true;
                    }
                    else if (fieldpos.FieldType.IndexOf("DEC0") > -1)
                    {
                        // DEC0 uses the integer mask "d", right-aligned.
                        txt_fields.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
                        txt_fields.Properties.Appearance.Options.UseTextOptions = true;
                        txt_fields.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                        ((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)txt_fields.Properties).NullText = "";
                        txt_fields.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                        txt_fields.Properties.Mask.EditMask = "d";
                        txt_fields.Properties.Mask.UseMaskAsDisplayFormat = true;
                    }
                    else if (fieldpos.FieldType.IndexOf("DEC1") > -1)
                    {
                        // DEC1 gives one decimal place with group separators.
                        txt_fields.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
                        txt_fields.Properties.Appearance.Options.UseTextOptions = true;
                        txt_fields.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                        ((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)txt_fields.Properties).NullText = "";
                        txt_fields.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                        txt_fields.Properties.Mask.EditMask = "n1";
                        txt_fields.Properties.Mask.UseMaskAsDisplayFormat = true;
                    }
                    else if (fieldpos.FieldType.IndexOf("DEC2") > -1)
                    {
                        // DEC2 gives two decimal places, the same mask as CUR.
                        txt_fields.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
                        txt_fields.Properties.Appearance.Options.UseTextOptions = true;
                        txt_fields.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                        ((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)txt_fields.Properties).NullText = "";
                        txt_fields.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                        txt_fields.Properties.Mask.EditMask = "n2";
                        txt_fields.Properties.Mask.UseMaskAsDisplayFormat = true;
                    }
                    else if (fieldpos.FieldType.IndexOf("DEC3") > -1) 
                    {
                        // DEC3 gives three decimal places.
                        txt_fields.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
                        txt_fields.Properties.Appearance.Options.UseTextOptions = true;
                        txt_fields.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                        ((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)txt_fields.Properties).NullText = "";
                        txt_fields.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                        txt_fields.Properties.Mask.EditMask = "n3";
                        txt_fields.Properties.Mask.UseMaskAsDisplayFormat = true;
                    }
                    else if (fieldpos.FieldType.IndexOf("DATO") > -1 && fieldpos.FieldType != "SEARCH_DATO")
                    {
                        // Types starting with DATO never reach this branch, so this applies where
                        // DATO appears later. "DSP_DATO" gets a short-date mask, and "SEARCH_DATO"
                        // is excluded by name.
                        txt_fields.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTime;
                        txt_fields.Properties.Mask.EditMask = "d";
                        txt_fields.Properties.Mask.UseMaskAsDisplayFormat = true;
                    }

                    // DSP types are read-only even when the panel does not bind data.
                    if (fieldpos.FieldType.Substring(0, 3) == "DSP")
                    {
                        // This DSP test runs whatever the value of b_databind, so display-only
                        // text fields are read-only on every panel.
                        txt_fields.Properties.ReadOnly = true;
                        txt_fields.TabStop = false;
                    }

                    if (fieldpos.MandatoryField == "J")
                    {
                        txt_fields.BackColor = mandatory_bcolor;
                        txt_fields.Mandatory = true;
                    }

                    if ((FDVLib.cStartData.JTReadOnly || fieldpos.FieldType.Substring(fieldpos.FieldType.Length - 3) == "_RO") | b_readonly | b_panelreadonly)
                    {
                        txt_fields.Properties.ReadOnly = true;
                    }
                    // Upper or lower case is forced only for these four exact types. Any other
                    // suffix keeps the case as typed.
                    if (fieldpos.FieldType == "TEKST" || fieldpos.FieldType == "TEKST_NODB")
                    {
                        // For example, "TEKST_RO" keeps the case as typed unless a search form has
                        // already stripped it to "TEKST".
                        txt_fields.Properties.CharacterCasing = CharacterCasing.Upper;

                    }
                    else if (fieldpos.FieldType == "tekst" || fieldpos.FieldType == "tekst_NODB")
                    {
                        txt_fields.Properties.CharacterCasing = CharacterCasing.Lower;

                    }
                    // a_txb_tags collects every text field built by the final branch.
                    a_txb_tags.Add(txt_fields);
                    // The cControl records whether binding was set up in this branch, and it
                    // carries the DefaultValue.
                    cControl compvalobj = new cControl(s_tablename, fieldpos.FieldName, b_databind, fieldpos.FieldType, fieldpos.LOVType,
                        fieldpos.LOVSQL, fieldpos.ValidateType, fieldpos.ValidateSQL, fieldpos.MandatoryField, fieldpos.UpdateAllowedField, null, fieldpos.DefaultValue);
                    compvalobj.FieldCaption = fieldpos.FieldText;
                    compvalobj.ControlName = fieldpos.ControlName;
                    txt_fields.Tag = compvalobj;
                    txt_fields.TabIndex = i_tabindex;
                    // Text fields validate through this handler when the user leaves them.
                    txt_fields.Validating += new System.ComponentModel.CancelEventHandler(this.txb_detfield_Validating);
                    // The tooltip and MaxLength are applied after the field is in det_contr.
                    det_contr.Controls.Add(txt_fields);
                    if (fieldpos.ToolTip != null && fieldpos.ToolTip.Length > 0)
                    {
                        txt_fields.ToolTipTxt(fieldpos.ToolTip, true);
                    }
                    // MaxLength is set after the field is added to the container. Zero or less
                    // means no limit.
                    if (fieldpos.FieldLength > 0)
                    {
                        // For example, FieldLength 40 limits typing to 40 characters.
                        txt_fields.Properties.MaxLength = fieldpos.FieldLength;
                    }

                    txt_fields = null;
                }

                // This clears only the local reference. Changes made above to FieldName,
                // ControlName and FieldType stay on the caller's definition object, so a second
                // build from the same object starts from the altered values.
                fieldpos = null;
            }
            catch (DatabaseException dbe)
            {
                // Any failure empties the whole container, not just this field, and resets both
                // extents to 0. A caller that sizes from i_heighttab and i_widthtab then gets an
                // empty area.
                det_contr.Controls.Clear();
                // Both extents go back to zero, which discards the sizes gathered from every field
                // already placed through these ref variables.
                i_heighttab = 0;
                i_widthtab = 0;
                // cUserMessage shows the database's own message text for this failure.
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception ex)
            {
                // Other exceptions get the same clearing and zeroing before the general exception
                // handler runs.
                det_contr.Controls.Clear();
                i_heighttab = 0;
                i_widthtab = 0;
                cUserMessage.ExceptionHandling(ex);
            }


        }


        #endregion

    }

}
