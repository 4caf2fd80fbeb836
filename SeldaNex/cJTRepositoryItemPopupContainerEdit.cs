/*
 * Builds the dropdown for a popup container editor from a field description (cControl). Depending
 * on the list type, the dropdown is a folder tree, a read-only detail grid or a plain list box;
 * the list box can add relation-level or aggregate buttons. List boxes are filled from a fixed
 * "VALUES=" list or from SQL. The SQL is rerun through UpdateData when the object id, relation
 * level or aggregate switch changes. Every selection is reported as a "ClosePopup" cJTEventArgs on
 * jtpopupreturn, and the b_comboupdating flag marks periods when the list is being changed by code
 * rather than by the user.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

using JTDBConn;
using WELDEBEX;
using JTUserMessage;
using JTLib;
using QuadaNix;

namespace SeldaNex
{
    public class cJTRepositoryItemPopupContainerEdit: RepositoryItemPopupContainerEdit
    {
        /// <summary>
        /// Relation type for OBJECTREL lists; it is replaced by the OBJECTREL_&lt;validate&gt;
        /// parameter, and a "U" in it adds the up and down buttons.
        /// </summary>
        private string s_reltype = "I";
        private string s_listsql;
        /// <summary>
        /// True when the list must be refetched through UpdateData; UpdateData does nothing while
        /// it is false.
        /// </summary>
        private bool b_dynamic;
        private string s_equipid = "";
        private bool b_aggall = false;
        private JTDBConn.cDBConn activeconn;
        private DevExpress.XtraEditors.ListBoxControl lis_values;
        private cLOVTree lovtree;
        /// <summary>
        /// Relation depth passed to GetCodesForEquipment; the down button adds one, the up button
        /// subtracts one, and ResetPopup returns it to 0.
        /// </summary>
        private int i_rellevel = 0;
        /// <summary>
        /// True while code is changing the list or its selection, so selection changes are not
        /// taken as user picks. It stays true after construction and after UpdateData until
        /// ResetPopup or SetActiveValue sets it false.
        /// </summary>
        private bool b_comboupdating = false;
        /// <summary>
        /// Set only after a load with a non-empty equipment id; while true, SetObjId with the same
        /// id skips the reload.
        /// </summary>
        private bool b_datafetched = false;
        private cJTDetailGridControl detgrid;
        private System.Data.DataSet ds = new System.Data.DataSet();
        private JTLib.cControl fieldtag;
        /// <summary>
        /// Code of the grid row selected at mouse-down, compared at mouse-up to see whether the
        /// click changed the selection.
        /// </summary>
        private string s_downvalue = "";
        public int RelLevel
        {
            set { i_rellevel = value; }
            get { return i_rellevel; }
        }
        public bool ListUpdating
        {
            set { b_comboupdating = value; }
            get { return b_comboupdating; }
        }

        public bool DataFetched 
        {
            set { b_datafetched = value; }
            get { return b_datafetched; }
        }
        public bool Dynamic 
        {
            get { return b_dynamic; }
        }
        public event EventHandler jtpopupreturn;

        public cJTRepositoryItemPopupContainerEdit(JTDBConn.cDBConn conn, JTLib.cControl jt_ctl, RepositoryItemPopupContainerEdit thiseditor)
        {
            // The flag is raised before any list is built so that filling the list is not reported
            // as a user selection.
            b_comboupdating = true;
            fieldtag = jt_ctl;
            this.Tag = jt_ctl;
            activeconn = conn;
            s_listsql = fieldtag.ControlLOV;

            // A single 400x250 popup container holds whichever list control the branches below
            // create.
            PopupContainerControl popup = new PopupContainerControl();
            popup.Height = 250;
            popup.Width = 400;

            // The branch is chosen in this order: a "FOLDER" LOV type gives a tree, a
            // "COMBOBOXSPECIAL_GRID" field type gives a grid, a "CHECKEDCOMBO" LOV type assigns no
            // popup control, and everything else gives a list box. In the tree and grid cases
            // lis_values stays null, so UpdateData never reloads them.
            if (fieldtag.ControlLOVType.IndexOf("FOLDER") > -1)
            {
                lovtree = new cLOVTree(conn, fieldtag.ControlLOVType,true,null,null);
                lovtree.Dock = DockStyle.Fill;
                lovtree.jtlovtreedoubleclick += new EventHandler(lovtree_jtlovtreedoubleclick);
                lovtree.jtlovtreekeydown += new EventHandler(lovtree_jtlovtreekeydown);
                popup.Controls.Add(lovtree);

                // When a host editor's properties were passed in, the popup is placed there;
                // otherwise this item is used on its own and formats its own display text.
                if (thiseditor != null) thiseditor.PopupControl = popup;
                else
                {
                    this.PopupControl = popup;
                    this.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(cJTRepositoryItemPopupContainerEdit_QueryDisplayText);
                }
            }
            else if (fieldtag.FieldType.IndexOf("COMBOBOXSPECIAL_GRID") > -1)
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                // The grid is filled once here from the LOV SQL, using the LOV type as the data
                // set name, and is not reloaded by UpdateData.
                conn.GetDataSet(ref ds, fieldtag.ControlLOVType, fieldtag.ControlLOV);

                DevExpress.XtraEditors.XtraUserControl uc = new DevExpress.XtraEditors.XtraUserControl();
                uc.Dock = DockStyle.Fill;
                detgrid = new cJTDetailGridControl(ref ds, fieldtag.ControlLOVType, ref uc, null, false);
                detgrid.ShowGridGroupPanel = false;
                detgrid.ShowGridAutoFilterRow = true;
                detgrid.SetReadOnly();
                // The grid's standard double-click is removed and replaced by one that closes the
                // popup with the selected row's code; mouse-down and mouse-up together let a
                // single click that changes the row select it too.
                detgrid.RemoveDoubleClickEvent();
                detgrid.DoubleClick += new System.EventHandler(detgrid_jtgridrowchanged);
                detgrid.MouseDown += new MouseEventHandler(detgrid_MouseDown);
                detgrid.MouseUp += new MouseEventHandler(detgrid_MouseUp);
                detgrid.MainView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(cJTRepositoryItemPopupContainerEdit_FocusedRowChanged);
                popup.Controls.Add(uc);

                if (thiseditor != null) thiseditor.PopupControl = popup;
                else
                {
                    this.PopupControl = popup;
                    this.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(cJTRepositoryItemPopupContainerEdit_QueryDisplayText);
                }
            }
            else if (fieldtag.ControlLOVType.IndexOf("CHECKEDCOMBO") > -1)
            {
                cJTCheckedComboBoxEdit combo = new cJTCheckedComboBoxEdit(activeconn,fieldtag.ControlLOV);
            }
            else
            {
                lis_values = new DevExpress.XtraEditors.ListBoxControl();
                lis_values.Dock = DockStyle.Fill;
                lis_values.MouseClick += new MouseEventHandler(lis_values_MouseClick);
                lis_values.KeyDown += new KeyEventHandler(lis_values_KeyDown);
                popup.Controls.Add(lis_values);

                if (fieldtag.ControlLOVType == "OBJECTREL")
                {
                    DevExpress.XtraEditors.PanelControl mypanel = new DevExpress.XtraEditors.PanelControl();
                    mypanel.Dock = DockStyle.Bottom;
                    mypanel.Height = 40;
                    popup.Controls.Add(mypanel);

                    // The parameter name is built from the upper-cased validate value, so for
                    // validate "Pipe" the lookup is OBJECTREL_PIPE.
                    s_reltype = cStartData.GetJTParameter("OBJECTREL_" + fieldtag.ControlValidate.ToUpper());

                    if (s_reltype != null)
                        if (s_reltype.IndexOf("U") > -1)
                        {
                            cJTButton btn_up = new cJTButton();

                            btn_up.Text = cJTApplicationText.GetUserMessage("SHOWFOREQUIPOVER");
                            btn_up.Top = 10;
                            btn_up.Left = 10;
                            btn_up.Height = 22;
                            btn_up.Width = 180;
                            btn_up.Click += new EventHandler(btn_up_Click);

                            cJTButton btn_down = new cJTButton();
                            btn_down.Text = cJTApplicationText.GetUserMessage("SHOWFOREQUIPBELOW");
                            btn_down.Top = 10;
                            btn_down.Left = 210;
                            btn_down.Height = 22;
                            btn_down.Width = 180;
                            btn_down.Click += new EventHandler(btn_down_Click);

                            mypanel.Controls.Add(btn_up);
                            mypanel.Controls.Add(btn_down);
                        }
                }
                else if (fieldtag.ControlLOVType == "AGGREGAT")
                {
                    DevExpress.XtraEditors.PanelControl mypanel = new DevExpress.XtraEditors.PanelControl();
                    mypanel.Dock = DockStyle.Bottom;
                    mypanel.Height = 40;
                    popup.Controls.Add(mypanel);

                    cJTButton btn_all = new cJTButton();

                    btn_all.Text = cJTApplicationText.GetUserMessage("SHOWALLGEN");
                    btn_all.Top = 10;
                    btn_all.Left = 10;
                    btn_all.Height = 22;
                    btn_all.Width = 180;
                    btn_all.Click += new EventHandler(btn_all_Click);

                    mypanel.Controls.Add(btn_all);
                }


                if (thiseditor != null) thiseditor.PopupControl = popup;
                else
                {
                    this.PopupControl = popup;
                    this.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(cJTRepositoryItemPopupContainerEdit_QueryDisplayText);
                }

                // A LOV beginning with "VALUES=" is a fixed list decoded into items shown by
                // LongName and stored by ShortName; the length check keeps Substring from throwing
                // on strings shorter than seven characters.
                if (s_listsql.Length > 6 && s_listsql.Substring(0, 7) == "VALUES=")
                {
                    b_dynamic = false;
                    ArrayList al = cJTComboBox.DecodeComboValues(s_listsql);
                    lis_values.DataSource = al;
                    lis_values.DisplayMember = "LongName";
                    lis_values.ValueMember = "ShortName";
                }
                else
                {
                    // b_dynamic is set to true first because UpdateData only loads when it is
                    // true; after this first load it is narrowed to lists that depend on the
                    // equipment id or contain {objectid} or {code}, so other SQL lists are fetched
                    // once.
                    b_dynamic = true;
                    UpdateData("");
                    if ((fieldtag.ControlLOVType == "OBJECTREL") || (fieldtag.ControlLOVType == "AGGREGAT") ||
                            (s_listsql.IndexOf("{objectid}") > -1) || (s_listsql.IndexOf("{code}") > -1))
                        b_dynamic = true;
                    else 
                        b_dynamic = false;
                }

            }
        }

        void detgrid_MouseUp(object sender, MouseEventArgs e)
        {
            // A mouse-up closes the popup only when the selected row's code differs from the one
            // recorded at mouse-down. For example, selecting row B while A was selected returns
            // B's code, but clicking the already selected row returns nothing.
            WELDEBEX.cNodeType nt = detgrid.FirstSelectedRowNode;
            if (nt != null)
                if (nt.NodeCode != s_downvalue)
                {
                    WELDEBEX.cJTEventArgs jt_args = new WELDEBEX.cJTEventArgs("ClosePopup", nt);
                    // The editor reads EventParameter as the new value, so it is overwritten with
                    // the row's code instead of the node object passed to the constructor.
                    jt_args.EventParameter = nt.NodeCode;
                    jtpopupreturn(this, jt_args);
                }

        }

        void detgrid_MouseDown(object sender, MouseEventArgs e)
        {
            WELDEBEX.cNodeType nt = detgrid.FirstSelectedRowNode;
            if(nt != null)
                s_downvalue = nt.NodeCode;
        }

        private void cJTRepositoryItemPopupContainerEdit_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
        }

        private void detgrid_jtgridrowchanged(object sender, System.EventArgs e)
        {
            if (detgrid.FirstSelectedRowNode != null)
            {
                jtpopupreturn(this, new WELDEBEX.cJTEventArgs("ClosePopup", detgrid.FirstSelectedRowNode.NodeCode));
            }
        }

        private void lovtree_jtlovtreekeydown(object sender, System.EventArgs e)
        {
            string s = "";
            
            // The tree reports its chosen row through SetChosenRow; the popup closes only when
            // that returns true and a node is actually chosen, so keys that only move through the
            // tree leave it open.
            if (lovtree.SetChosenRow(ref s))
            {
                if (lovtree.ChosenNode != null)
                {
                    if (jtpopupreturn != null)
                    {
                        jtpopupreturn(this, new WELDEBEX.cJTEventArgs("ClosePopup", lovtree.ChosenNode.NodeCode));
                    }
                }
            }
        }

        private void lovtree_jtlovtreedoubleclick(object sender, System.EventArgs e)
        {
            string s = "";

            // Double-click uses the second overload of SetChosenRow with true; the same node
            // checks decide whether the popup closes.
            if (lovtree.SetChosenRow(ref s, true))
            {
                if (lovtree.ChosenNode != null)
                {
                    if (jtpopupreturn != null)
                    {
                        jtpopupreturn(this, new WELDEBEX.cJTEventArgs("ClosePopup", lovtree.ChosenNode.NodeCode));
                    }
                }
            }
        }

        void cJTRepositoryItemPopupContainerEdit_QueryDisplayText(object sender, DevExpress.XtraEditors.Controls.QueryDisplayTextEventArgs e)
        {
            if (e.EditValue != null)
            {
                // With a grid, the display text is looked up in the grid's own rows; without one,
                // it comes from cObject.ValidateValue.
                if (detgrid != null)
                {
                    // DSPSQL must name both columns. For "keycolumn_s:ID,namecolumn:NAME" the key
                    // is read from position 12 up to the first comma, giving ID, and the name
                    // column is read after "namecolumn:", giving NAME.
                    if (fieldtag.DSPSQL.StartsWith("keycolumn") && fieldtag.DSPSQL.IndexOf("namecolumn:") > -1)
                    {
                        string s_editvalue = e.EditValue.ToString();
                        if (fieldtag.DSPSQL.StartsWith("keycolumn_s:"))
                            s_editvalue = "'" + s_editvalue + "'";

                        string s_keycolumn = fieldtag.DSPSQL.Substring(12,fieldtag.DSPSQL.IndexOf(",")-12);
                        string s_namecolumn = fieldtag.DSPSQL.Substring(fieldtag.DSPSQL.IndexOf("namecolumn:")+11);


                        if (detgrid.DataSource != null)
                        {
                            BindingSource bind = (BindingSource)detgrid.DataSource;
                            if (bind.DataSource != null)
                            {
                                System.Data.DataTable dt = ((System.Data.DataSet)bind.DataSource).Tables[bind.DataMember];

                                int n_row = -1;
                                bool b_found = false;
                                if (e.EditValue != null)
                                    if (e.EditValue.ToString().Length > 0)
                                    {
                                        // A linear scan compares the string form of the key column
                                        // with the value and stops at the first match.
                                        for (int i = 0; i < dt.Rows.Count; i++)
                                        {
                                            if (dt.Rows[i][s_keycolumn].ToString() == e.EditValue.ToString())
                                            {
                                                e.DisplayText = dt.Rows[i][s_namecolumn].ToString();
                                                n_row = i;
                                                b_found = true;
                                                break;
                                            }
                                        }
                                    }
                                // After a match, the grid selection is moved to that row only when
                                // it differs, so the popup opens on the current value.
                                if (n_row > -1 && b_found)
                                {
                                    if (detgrid.FirstSelectedRowNode != null)
                                        if (detgrid.FirstSelectedRowNode.NodeCode != e.EditValue.ToString())       
                                        {
                                            detgrid.SetSelectedRow(n_row);
                                        }
                                }
                            }
                        }
                    }
                }
                else
                {
                    string s_disp = "";
                    // No object id is passed here. On failure the message is shown but s_disp is
                    // still used as the display text, and unlike the host editor the value is not
                    // cleared.
                    string s_res = cObject.ValidateValue(activeconn, null, fieldtag.ControlValidateType, fieldtag.ControlValidate, e.EditValue.ToString(), fieldtag.MandatoryField, ref s_disp, "Get");
                    if (s_res != "OK")
                    {
                        cUserMessage.ShowMessage(s_res);
                    }
                    e.DisplayText = s_disp;
                }
            }
        }
        private void btn_all_Click(object sender, System.EventArgs e)
        {
            // The button switches between showing the current generator and all generators,
            // changes its caption to offer the other choice, and reloads for the current equipment
            // id.
            if (b_aggall)
            {
                ((cJTButton)sender).Text = cJTApplicationText.GetUserMessage("SHOWALLGEN");
                b_aggall = false;
            }
            else
            {
                ((cJTButton)sender).Text = cJTApplicationText.GetUserMessage("SHOWTHISGEN");
                b_aggall = true;
            }

            UpdateData(s_equipid);
        }

        public void ResetPopup()
        {
            b_comboupdating = true;
            // A list loaded at a relation level other than 0 is marked stale, so the next SetObjId
            // reloads it at level 0 even for the same id.
            if (i_rellevel != 0) b_datafetched = false;
            i_rellevel = 0;
            b_aggall = false;
            // Subscribers get "QueryPopup" while ListUpdating is true, so values they set during
            // it are not reported as user changes.
            if (jtpopupreturn != null)
                jtpopupreturn(this, new WELDEBEX.cJTEventArgs("QueryPopup"));
            b_comboupdating = false;
        }

        private void lis_values_MouseClick(object sender, MouseEventArgs e)
        {
            // Only a click that leaves a selected value closes the popup; the value's string form
            // becomes the editor value.
            if (jtpopupreturn != null && lis_values.SelectedValue != null)
                jtpopupreturn(this, new WELDEBEX.cJTEventArgs("ClosePopup", lis_values.SelectedValue.ToString()));
        }

        private void lis_values_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (jtpopupreturn != null && lis_values.SelectedValue != null)
                    jtpopupreturn(this, new WELDEBEX.cJTEventArgs("ClosePopup", lis_values.SelectedValue.ToString()));
            }
        }

        private void lis_values_Click(object sender, EventArgs e)
        {
        }

        private void btn_down_Click(object sender, System.EventArgs e)
        {
            // Each press moves one relation level and refetches immediately for the stored
            // equipment id.
            i_rellevel++;
            UpdateData(s_equipid);
        }

        private void btn_up_Click(object sender, System.EventArgs e)
        {
            i_rellevel--;
            UpdateData(s_equipid);
        }

        private void lis_values_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler returns a value only while b_comboupdating is false, so selections made
            // by SetActiveValue or a reload are ignored.
            if (!b_comboupdating)
            {
                if (jtpopupreturn != null)
                    jtpopupreturn(this, new WELDEBEX.cJTEventArgs("ClosePopup", lis_values.SelectedValue.ToString()));
            }
        }

        public void SetActiveValue(string s_val)
        {
            // The flag keeps the selection set from the editor's current value from being treated
            // as a new pick.
            b_comboupdating = true;
            if (lis_values != null)
            {
                lis_values.SelectedValue = s_val;
            }

            b_comboupdating = false;
        }

        public void SetObjId(string s_objid)
        {
            // A reload happens when the id changes or the last load did not count as fetched.
            // Because an empty id never sets b_datafetched, an empty id reloads every time.
            if (s_equipid != s_objid || !b_datafetched)
            {
                s_equipid = s_objid;
                b_datafetched = false;
                UpdateData(s_equipid);
            }
        }

        public void SetDataSet(System.Data.DataSet ds)
        {
            b_datafetched = false;
            UpdateData(ds);
        }

        /// <summary>
        /// Both short overloads lead to the three-argument form; a data set given here is only used
        /// by the OBJECTREL lookup.
        /// </summary>
        public void UpdateData(System.Data.DataSet ds_values) { UpdateData(null, ds_values); }
        public void UpdateData(string s_newobj) { UpdateData(s_newobj,null);}
        public void UpdateData(string s_newobj, System.Data.DataSet ds_values)
                                                                        
        {
            string s_ret = "OK";

            try
            {
                if (b_dynamic && lis_values != null)
                {
                    b_comboupdating = true;

                    // Rows of the first table are cleared before refilling, so an empty result
                    // shows an empty list rather than old entries.
                    if (ds != null)
                        if (ds.Tables.Count > 0) ds.Tables[0].Rows.Clear();

                    // OBJECTREL and AGGREGAT lists ignore s_newobj and use the stored equipment
                    // id; other lists substitute s_newobj into the SQL.
                    if (fieldtag.ControlLOVType == "OBJECTREL")
                        s_ret = cCodeEquipRelations.GetCodesForEquipment(activeconn, ref ds, s_equipid, ds_values, fieldtag.ControlValidate, i_rellevel);
                    else if (fieldtag.ControlLOVType == "AGGREGAT")
                        s_ret = cEquipment.GetGenerators(activeconn, ref ds, s_listsql, s_equipid, b_aggall);
                    else
                    {
                        string os = s_newobj;
                        // An empty or null object id becomes "999" so the {objectid} and {code}
                        // placeholders still give runnable SQL.
                        if (os == null || os.Length == 0)
                            os = "999";

                        string strSQL = s_listsql;
                        strSQL = strSQL.Replace("{objectid}", os);
                        strSQL = strSQL.Replace("{code}", os);
                        strSQL = strSQL.Replace("{bruker_omrade}", cStartData.ValidAreaCodes("U"));
                        // The placeholder column beskrivelse_lang becomes the column for the
                        // current language; with LangSuffix "EN" it reads beskrivelse_en.
                        strSQL = strSQL.Replace("beskrivelse_lang", "beskrivelse_" + cStartData.LangSuffix.ToLower());

                        s_ret = activeconn.GetDataSet(ref ds, null, strSQL);
                        // A failed fetch is raised as cDBException so the catch below shows the
                        // database message and the list keeps its cleared state.
                        if (s_ret != "OK") throw new cDBException(s_ret);

                    }
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        lis_values.DataSource = ds.Tables[0];
                        // The result must have at least two columns: column 0 is the stored value
                        // and column 1 the shown text.
                        string s_name = ds.Tables[0].Columns[1].ColumnName;
                        string s_caption = s_name.Substring(0, 1).ToUpper() + s_name.Substring(1).ToLower();
                        {
                            // When the text column is the language description, DisplayMember uses
                            // the upper-case name, so beskrivelse_en becomes BESKRIVELSE_EN.
                            if (s_name.ToLower() == "beskrivelse_" + cStartData.LangSuffix.ToLower())
                            {
                                s_name = "BESKRIVELSE_" + cStartData.LangSuffix.ToUpper();
                                s_caption = cJTApplicationText.GetUserMessage("DESC");
                            }

                            lis_values.DisplayMember = s_name;
                            lis_values.ValueMember = ds.Tables[0].Columns[0].ColumnName;
                        }
                    }

                    lis_values.Update();
                    this.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;

                    // Only a load made for a non-empty equipment id counts as fetched for
                    // SetObjId.
                    if (s_equipid != null)
                        if (s_equipid.Length > 0)
                            b_datafetched = true;
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }
        public event EventHandler jtcombochanged;
    }
}
