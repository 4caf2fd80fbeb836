/*
 * Defines two WinForms pieces built on DevExpress. The first is a card-style grid view. Its
 * constructor creates a cJTGridSupport helper and fixes the view's display options. It then routes
 * unbound column data, editor validation and cell changes to that helper. It also re-raises the
 * helper's validation event to its own subscribers. The second is a ribbon dialog over the saved
 * layout rows that cUserQuery loads for one grid name. It lets the user pick a layout, delete one,
 * mark one as standard or clear the standard mark, and each change is saved at once.
 */
using System;
using JTLib;
using DevExpress.XtraGrid;
using DevExpress.Utils;
using DevExpress.Utils.Editors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using WELDEBEX;
using JTDBConn;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;

namespace SeldaNex
{
    /// <summary>
    /// Grid view that shows records as cards and stores no grid state of its own, apart from the
    /// connection; settings and cell logic live in the cJTGridSupport helper.
    /// </summary>
    public class cJTLayoutView : LayoutView
    {
        #region private and protected variables
        /// <summary>
        /// Set in the constructor before any handler is attached, so every property and handler
        /// below can use it without a null check.
        /// </summary>
        cJTGridSupport supp_grid;
        private cDBConn activeconn;
        #endregion

        public event EventHandler jtgridcellvalidating;
        /// <summary>
        /// Reads and writes the helper's flag directly, so the view and its helper always see the
        /// same value.
        /// </summary>
        public bool UpdatedFromTree
        {
            get
            {
                return supp_grid.UpdatedFromTree;
            }
            set
            {
                supp_grid.UpdatedFromTree = value;
            }

        }

        /// <summary>
        /// Maps to the helper's b_fetchunbound field; this view never reads it itself.
        /// </summary>
        public bool FetchUnbound
        {
            get
            {
                return supp_grid.b_fetchunbound;
            }
            set
            {
                supp_grid.b_fetchunbound = value;
            }

        }

        #region private events
        private void cJTLayoutView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            supp_grid.cJTView_CellValueChanged(sender, e);
        }

        private void supp_grid_jtgridcellvalidating(object sender, EventArgs e)
        {
            // The null check lets the helper raise the event even when nobody has subscribed to
            // the view.
            if (jtgridcellvalidating != null)
            {
                jtgridcellvalidating(sender, e);
            }
        }

        private void dgr_det_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            supp_grid.dgr_det_CustomUnboundColumnData(sender, e);
        }


        private void dgr_det_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
        {
            // DisplayError shows the invalid-value message to the user rather than ignoring or
            // throwing it.
            e.ExceptionMode = ExceptionMode.DisplayError;
        }

        private void dgr_det_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            supp_grid.dgr_det_ValidatingEditor(sender, e);

        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Detaches from the helper's event before disposing the helper, so the helper holds no
            // reference back into a view that is going away.
            supp_grid.jtgridcellvalidating -= new System.EventHandler(supp_grid_jtgridcellvalidating);
            supp_grid.Dispose();
            base.Dispose(disposing);
        }


        #region public methods
	/// <summary>
	/// Short form that passes no category or object id and false for b_fv.
	/// </summary>
	public cJTLayoutView(cDBConn conn, GridControl parent, string sGridtype): this(conn, parent, sGridtype  ,null, null, false) { }

	public cJTLayoutView(cDBConn conn, GridControl parent, string sGridtype, string sGridcategory, string sGridobjectid, bool b_fv)
            : base(parent)
        {
            // The helper receives this view, the connection and the parent grid, with null for its
            // first two arguments.
            supp_grid = new cJTGridSupport(null, null, this, conn, parent, sGridtype, sGridcategory, sGridobjectid, b_fv);
            supp_grid.jtgridcellvalidating += new System.EventHandler(supp_grid_jtgridcellvalidating);
            activeconn = conn;
		// Cards flow in several rows. A card that does not fully fit may still be shown partly, as
		// allowed by the threshold set below.
		OptionsView.ViewMode = LayoutViewMode.MultiRow;
		OptionsView.CardArrangeRule = LayoutCardArrangeRule.AllowPartialCards;
		OptionsView.PartialCardWrapThreshold = 100;
            // Columns are not created from the data source automatically; they must be added by
            // other code.
            OptionsBehavior.AutoPopulateColumns = false;
	    OptionsCarouselMode.PitchAngle = 0.0f;
	    // A roll of 2π is one full turn, so carousel mode applies no net roll.
	    OptionsCarouselMode.RollAngle = 2 * (float)Math.PI;
	    OptionsCarouselMode.BottomCardAlphaLevel = 0.75f;
	    OptionsCarouselMode.BottomCardFading = 0.0f;
	    OptionsCarouselMode.BottomCardScale = 0.5f;

	    OptionsView.AnimationType = GridAnimationType.AnimateAllContent;
	    // Hides and disables the header panel's customize and pan buttons, and turns off user
	    // filtering and sorting.
	    OptionsHeaderPanel.ShowCustomizeButton = false;
	    OptionsHeaderPanel.EnableCustomizeButton = false;
	    OptionsHeaderPanel.EnablePanButton = false;
	    OptionsHeaderPanel.ShowPanButton = false;
	    OptionsCustomization.AllowFilter = false;	
	    OptionsCustomization.AllowSort = false;

           	// Handlers are attached only after the helper exists, because each one forwards
           	// straight to it.
           	this.CustomUnboundColumnData += new CustomColumnDataEventHandler(dgr_det_CustomUnboundColumnData);
		this.ValidatingEditor += new BaseContainerValidateEditorEventHandler(dgr_det_ValidatingEditor);
            	this.InvalidValueException += new InvalidValueExceptionEventHandler(dgr_det_InvalidValueException);
            	this.CellValueChanged += new CellValueChangedEventHandler(cJTLayoutView_CellValueChanged);
        }


        #endregion



    }

    /// <summary>
    /// Modal picker over one grid's saved layouts. The caller reads ChosenId after DialogResult
    /// becomes OK.
    /// </summary>
    public class cJTChooseGridViewLayout : cJTRibbonFormWindow
    {
        cDBConn activeconn;
        cUserQuery usr_qry;
        DevExpress.XtraEditors.ListBoxControl listbox;
        DevExpress.XtraEditors.LabelControl lab_stdtext;
        /// <summary>
        /// Stays 0 until the choose button is pressed.
        /// </summary>
        int i_chosenid = 0;

        public int ChosenId { get { return i_chosenid; } }

        /// <summary>
        /// Loads the layout rows, binds the list to show "navn" and return "xml_id", and builds the
        /// buttons and the label that names the standard layout.
        /// </summary>
        public cJTChooseGridViewLayout(cDBConn conn, string s_gridname)
        {
            activeconn = conn;
            StartPosition = FormStartPosition.CenterScreen;
            InitializeRibbonForm("LOVSTD");
            DevExpress.XtraEditors.PanelControl pan_info = new DevExpress.XtraEditors.PanelControl();
            pan_info.Dock = DockStyle.Fill;
            listbox = new DevExpress.XtraEditors.ListBoxControl();
            usr_qry = new cUserQuery(activeconn);
            // Fills usr_qry.DSObject. The "brukersporringer" table is then shared by the list box
            // and every button handler below.
            usr_qry.GetGridViewSetup(s_gridname, false);
            listbox.DataSource = usr_qry.DSObject.Tables["brukersporringer"];
            listbox.DisplayMember = "navn";
            listbox.ValueMember = "xml_id";
            listbox.Location = new System.Drawing.Point(10, 10);
            listbox.Size = new System.Drawing.Size(200, 120);
            DevExpress.XtraEditors.SimpleButton btn_choose = new DevExpress.XtraEditors.SimpleButton();
            btn_choose.Text = cJTApplicationText.GetUserMessage("BtnChoose");
            btn_choose.Click += new EventHandler(btn_choose_Click);
            btn_choose.Location = new System.Drawing.Point(230, 10);
            btn_choose.Size = new System.Drawing.Size(150, 20);
            pan_info.Controls.Add(btn_choose);
            DevExpress.XtraEditors.SimpleButton btn_del = new DevExpress.XtraEditors.SimpleButton();
            btn_del.Text = cJTApplicationText.GetUserMessage("MDelete");
            btn_del.Click += new EventHandler(btn_delete_Click);
            btn_del.Location = new System.Drawing.Point(230, 40);
            btn_del.Size = new System.Drawing.Size(150, 20);
            pan_info.Controls.Add(btn_del);
            DevExpress.XtraEditors.SimpleButton btn_std = new DevExpress.XtraEditors.SimpleButton();
            btn_std.Text = cJTApplicationText.GetUserMessage("SetDefaultGridLayout");
            btn_std.Click += new EventHandler(btn_std_Click);
            btn_std.Location = new System.Drawing.Point(230, 70);
            btn_std.Size = new System.Drawing.Size(150, 20);
            pan_info.Controls.Add(btn_std);
            DevExpress.XtraEditors.SimpleButton btn_stdreset = new DevExpress.XtraEditors.SimpleButton();
            btn_stdreset.Text = cJTApplicationText.GetUserMessage("ResetToStdLayout");
            btn_stdreset.Click += new EventHandler(btn_stdreset_Click);
            btn_stdreset.Location = new System.Drawing.Point(230, 100);
            btn_stdreset.Size = new System.Drawing.Size(150, 20);
            pan_info.Controls.Add(btn_stdreset);

            DevExpress.XtraEditors.LabelControl lab_stdtextlbl = new DevExpress.XtraEditors.LabelControl();
            lab_stdtextlbl.Location = new System.Drawing.Point(10, 150);
            lab_stdtextlbl.Size = new System.Drawing.Size(160, 20);
            lab_stdtextlbl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            lab_stdtextlbl.Text = cJTApplicationText.GetUserMessage("LabLayoutStd") + ":"; 
            pan_info.Controls.Add(lab_stdtextlbl);
            // The label text falls back to this message when no row has parent_category "STD". If
            // several rows are marked, the last one in table order wins.
            string s_stdtext = cJTApplicationText.GetUserMessage("ISYSTD"); 
            foreach (System.Data.DataRow r in usr_qry.DSObject.Tables["brukersporringer"].Rows)
            {
                if (r["parent_category"].ToString() == "STD")
                {
                    s_stdtext = r["navn"].ToString();
                }
            }
            lab_stdtext = new DevExpress.XtraEditors.LabelControl();
            lab_stdtext.Location = new System.Drawing.Point(175, 150);
            lab_stdtext.Text = s_stdtext;
            lab_stdtext.Size = new System.Drawing.Size(200, 20);
            lab_stdtext.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            pan_info.Controls.Add(lab_stdtext);

            pan_info.Controls.Add(listbox);
            Controls.Add(pan_info);
            ClientSize = new System.Drawing.Size(400, 270);
            AddRibbon();
        }

        /// <summary>
        /// Clears the standard mark on every row and saves. The label is not updated here, so it
        /// still names the former standard until the dialog is reopened.
        /// </summary>
        void btn_stdreset_Click(object sender, EventArgs e)
        {
            foreach (System.Data.DataRow r in usr_qry.DSObject.Tables["brukersporringer"].Rows)
            {
                    r["parent_category"] = System.DBNull.Value;                    
            }
            usr_qry.Save();
        }

        /// <summary>
        /// Marks only the row whose xml_id matches the selection as "STD" and clears all the
        /// others. For rows 5 and 7 with 7 selected, row 7 gets "STD", row 5 gets DBNull, and the
        /// label shows row 7's name.
        /// </summary>
        void btn_std_Click(object sender, EventArgs e)
        {
            // With nothing selected the handler returns before saving, so no row changes.
            if (listbox.SelectedValue == null) return;
            string s_id = listbox.SelectedValue.ToString();
            foreach (System.Data.DataRow r in usr_qry.DSObject.Tables["brukersporringer"].Rows)
            {
                if (r["xml_id"].ToString() == s_id)
                {
                    r["parent_category"] = "STD";
                    lab_stdtext.Text = r["navn"].ToString();
                }
                else
                {
                     r["parent_category"] = System.DBNull.Value;
                }
            }
            usr_qry.Save();           
        }


        /// <summary>
        /// Marks the row(s) with the selected xml_id as deleted. Save then writes the deletion, and
        /// Refresh repaints the bound list.
        /// </summary>
        void btn_delete_Click(object sender, EventArgs e)
        {
            if (listbox.SelectedValue == null) return;
            string s_id = listbox.SelectedValue.ToString();
            foreach (System.Data.DataRow r in usr_qry.DSObject.Tables["brukersporringer"].Rows)
            {
                if (r["xml_id"].ToString() == s_id)
                {
                    r.Delete();
                }
            }
            usr_qry.Save();
            listbox.Refresh();
        }

        void btn_choose_Click(object sender, EventArgs e)
        {
            // Convert.ToInt32 turns a null selection into 0, so pressing choose with nothing
            // selected still closes with OK and ChosenId 0. A non-numeric xml_id would throw a
            // FormatException here.
            i_chosenid = Convert.ToInt32(listbox.SelectedValue);
            DialogResult = DialogResult.OK;
        }
    }

}
