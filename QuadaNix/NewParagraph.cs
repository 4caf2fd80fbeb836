/*
 * A modal dialog for entering one new paragraph record. The constructor reads localized labels and
 * tooltips from a configuration table, then builds a lease-type lookup, two text editors, a
 * numeric sorting editor and two check boxes inside one group control. Callers move values in and
 * out through LoadDataRow and SetDataRow, which pair each editor with the DataRow column named
 * like the editor's lowercased Name. OK closes the dialog only when every editor in _mandatoryList
 * holds a non-empty value; otherwise it shows a red message and asterisks. The group's control
 * collection and _mandatoryList, both filled in the constructor, are the state the other methods
 * share.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using FDVLib;
using FDVSQL;
using SeldaNex;

#endregion

namespace QuadaNix
{
    public class NewParagraph : XtraForm
    {

        #region fields

        /// <summary>
        /// Parent of every editor and label; SetDataRow, LoadDataRow and the asterisk markers all
        /// work through its Controls collection.
        /// </summary>
        private GroupControl _grp_reg;
        private cJTLabel _requiredFieldsLabel;
        /// <summary>
        /// The lease-type lookup and the paragraph ident editor; ValidateMandatoryFields checks
        /// them and ShowRequiredFields marks them.
        /// </summary>
        private List<BaseEdit> _mandatoryList;
        /// <summary>
        /// Keyed by feltnavn, holding the caption in the current language; the constructor indexes
        /// it directly, so a missing key throws KeyNotFoundException while the form is built.
        /// </summary>
        private Dictionary<string, string> _texts;
        private Dictionary<string, string> _toolTips;

        #endregion fields


        #region constructor

        /// <summary>
        /// A non-empty leaseType preselects the lookup and locks it; null or "" leaves it open for
        /// the user to choose.
        /// </summary>
        public NewParagraph(string leaseType)
        {
            InitializeComponent();

            _mandatoryList = new List<BaseEdit>();

            DataTable dtText;
            dtText = new DataTable();


            // Fetches only rows of category NEWPARA and variant STD, from the table whose name
            // gets KonfTableSuffix appended.
            ActiveDatabase.DatabaseHandler.GetDataTable(dtText, "select feltnavn, ledetekst_no, ledetekst_en,tooltip_no, tooltip_en from objektledetekster" + cStartData.KonfTableSuffix +
                                                         " where kategori = 'NEWPARA' and variant = 'STD'");
            // The column is picked by LangSuffix, so a suffix of "en" reads ledetekst_en;
            // ToDictionary throws ArgumentException if two rows share a feltnavn, and
            // Field<string> yields null for a DBNull caption.
            _texts = dtText.AsEnumerable().Select(
                      objektledetekster => new
                      {
                          feltnavn =  objektledetekster.Field<string>("feltnavn"), 
                          ledetekst = objektledetekster.Field<string>("ledetekst_" + cStartData.LangSuffix)
                      }).ToDictionary(k => k.feltnavn, v => v.ledetekst);
            _toolTips = dtText.AsEnumerable().Select(
                        objektledetekster => new
                        {
                            feltnavn = objektledetekster.Field<string>("feltnavn"),
                            toolTip = objektledetekster.Field<string>("tooltip_" + cStartData.LangSuffix)
                        }).ToDictionary(k => k.feltnavn, v => v.toolTip);

            #region define form

            StartPosition = FormStartPosition.CenterParent;

            this.Text = cJTApplicationText.GetUserMessage("NEWPARAGRAPH");

            cJTPanelControl panel1 = new cJTPanelControl();
            panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            panel1.Dock = DockStyle.Bottom;
            panel1.Height = 45;

            DevExpress.XtraEditors.SimpleButton btnOk = new DevExpress.XtraEditors.SimpleButton();
            btnOk.Size = new System.Drawing.Size(60, 25);
            btnOk.Location = new System.Drawing.Point(175, 10);
            btnOk.Text = cJTApplicationText.GetUserMessage("OK");
            btnOk.Click += new System.EventHandler(btnok_Click);
            panel1.Controls.Add(btnOk);

            DevExpress.XtraEditors.SimpleButton btnCancel = new DevExpress.XtraEditors.SimpleButton();
            btnCancel.Size = new System.Drawing.Size(60, 25);
            btnCancel.Location = new System.Drawing.Point(255, 10);
            btnCancel.Text = cJTApplicationText.GetUserMessage("CANCEL");
            btnCancel.Click += new System.EventHandler(btncancel_Click);
            panel1.Controls.Add(btnCancel);

            // The client area is 490 by 400; the bottom panel takes 45 of that, leaving 355 for
            // the group control.
            Size = new System.Drawing.Size(490, 400);
            ClientSize = new System.Drawing.Size(490, 400);

            ShowIcon = false;
            MinimizeBox = false;
            MaximizeBox = false;
            // With the title-bar buttons removed, the OK and Cancel buttons are the dialog's own
            // way to close.
            ControlBox = false;
            CloseBox = false;
            FormBorderStyle = FormBorderStyle.FixedSingle;

            _grp_reg = new GroupControl();
            _grp_reg.Dock = DockStyle.Fill;
            _grp_reg.Size = new System.Drawing.Size(490, 355);
            _grp_reg.Location = new System.Drawing.Point(0, 0);
            
            // Docking is laid out in reverse order of adding, so the later-added panel claims the
            // bottom strip first and the Fill group then takes the remaining 355 pixels.
            this.Controls.Add(_grp_reg);
            this.Controls.Add(panel1);

            // Row n sits at y = n * 40, so the six rows land at 40 through 240; editors start at x
            // = 25 + 125 = 150.
            int spaceBetweenControls = 40;
            int labelFistColumn = 25;
            int columnDistance = 125;
            cJTLabel lblLeaType = new cJTLabel();
            lblLeaType.Text = _texts["LEA_TYPE"] + ": ";
            lblLeaType.Location = new System.Drawing.Point(labelFistColumn, spaceBetweenControls);
            lblLeaType.Width = 100;
            _grp_reg.Controls.Add(lblLeaType);
            cJTLookUpEdit cblLeaType = new cJTLookUpEdit(ActiveDatabase.DatabaseHandler, "select lea_type from leatype order by 1");
            cblLeaType.Location = new System.Drawing.Point(labelFistColumn + columnDistance, spaceBetweenControls);
            cblLeaType.UpdateData("");
            // Every editor's Name must equal a DataRow column name in lowercase for SetDataRow and
            // LoadDataRow to transfer its value.
            cblLeaType.Name = "lea_type";
            if (leaseType != "" && leaseType != null)
            {
                cblLeaType.EditValue = leaseType;
                cblLeaType.Properties.ReadOnly = true;
            }
            _mandatoryList.Add(cblLeaType);
            _grp_reg.Controls.Add(cblLeaType);

            cJTLabel lblParagraphIdent = new cJTLabel();
            lblParagraphIdent.Text = _texts["PARAGRAPH_IDENT"] + ": ";
            lblParagraphIdent.Width = 100;
            lblParagraphIdent.Location = new System.Drawing.Point(labelFistColumn, 2 * spaceBetweenControls);
            _grp_reg.Controls.Add(lblParagraphIdent);
            cJTTextEdit ctxtParagraphIdent = new cJTTextEdit();
            ctxtParagraphIdent.Location = new System.Drawing.Point(labelFistColumn + columnDistance, 2 * spaceBetweenControls);
            ctxtParagraphIdent.Name = "paragraph_ident";
            // MaxLength caps typed input at 12 characters.
            ctxtParagraphIdent.Properties.MaxLength = 12;
            ctxtParagraphIdent.ToolTip = _toolTips["PARAGRAPH_IDENT"];
            _mandatoryList.Add(ctxtParagraphIdent);
            _grp_reg.Controls.Add(ctxtParagraphIdent);
            
            cJTLabel lblDescription = new cJTLabel();
            lblDescription.Text = _texts["DESCRIPTION"] + ": ";
            lblDescription.Width = 100;
            lblDescription.Location = new System.Drawing.Point(labelFistColumn, 3 * spaceBetweenControls);
            _grp_reg.Controls.Add(lblDescription);
            cJTTextEdit ctxtDescription = new cJTTextEdit();
            ctxtDescription.Location = new System.Drawing.Point(labelFistColumn + columnDistance, 3 * spaceBetweenControls);
            ctxtDescription.Width = 200;
            ctxtDescription.Name = "description";
            ctxtDescription.Properties.MaxLength = 60;
            ctxtDescription.ToolTip = _toolTips["DESCRIPTION"];
            _grp_reg.Controls.Add(ctxtDescription);

            cJTLabel lblSorting = new cJTLabel();
            lblSorting.Text = _texts["SORTING"] + ": ";
            lblSorting.Width = 100;
            lblSorting.Location = new System.Drawing.Point(labelFistColumn, 4*spaceBetweenControls);
            _grp_reg.Controls.Add(lblSorting);
            cJTTextEdit ctxtSorting = new cJTTextEdit();
            ctxtSorting.Location = new System.Drawing.Point(labelFistColumn + columnDistance, 4*spaceBetweenControls);
            ctxtSorting.Width = 100;
            // The numeric mask with format "D" limits input to whole numbers.
            ctxtSorting.Properties.Mask.MaskType = MaskType.Numeric;
            ctxtSorting.Properties.Mask.EditMask = "D";
            ctxtSorting.Name = "sorting";
            _grp_reg.Controls.Add(ctxtSorting);

            cJTLabel lblCopyFlag = new cJTLabel();
            lblCopyFlag.Text = _texts["COPY_FLAG"] + ": ";
            lblCopyFlag.Width = 100;
            lblCopyFlag.Location = new System.Drawing.Point(labelFistColumn, 5 * spaceBetweenControls);
            _grp_reg.Controls.Add(lblCopyFlag);
            cJTCheckEdit cchCopyFlag = new cJTCheckEdit("NUMBER");
            cchCopyFlag.Location = new System.Drawing.Point(labelFistColumn + columnDistance, 5 * spaceBetweenControls);
            cchCopyFlag.Name = "copy_flag";
            cchCopyFlag.CheckState = CheckState.Unchecked;
            cchCopyFlag.Text = "";
            _grp_reg.Controls.Add(cchCopyFlag);

            cJTLabel lblEditFlag = new cJTLabel();
            lblEditFlag.Text = _texts["EDIT_FLAG"] + ": ";
            lblEditFlag.Width = 100;
            lblEditFlag.Location = new System.Drawing.Point(labelFistColumn, 6 * spaceBetweenControls);
            _grp_reg.Controls.Add(lblEditFlag);
            cJTCheckEdit cchEditFlag = new cJTCheckEdit("NUMBER");
            cchEditFlag.Location = new System.Drawing.Point(labelFistColumn + columnDistance, 6 * spaceBetweenControls);
            cchEditFlag.Name = "edit_flag";
            cchEditFlag.CheckState = CheckState.Unchecked;
            cchEditFlag.Text = "";
            _grp_reg.Controls.Add(cchEditFlag);

            _requiredFieldsLabel = new cJTLabel();
            // The group's bottom is 400 - 45 = 355, so this message label sits at y = 325, below
            // the last row at 240.
            _requiredFieldsLabel.Location = new System.Drawing.Point(labelFistColumn, _grp_reg.Bottom - 30);
            _requiredFieldsLabel.Width = 450;
            _requiredFieldsLabel.ForeColor = System.Drawing.Color.Red;
            _grp_reg.Controls.Add(_requiredFieldsLabel);
            #endregion define form
        }


        #endregion constructor

        #region methods
        /// <summary>
        /// Writes each editor's EditValue into the column of the same lowercased name; an editor
        /// whose EditValue is null leaves that column unchanged, and editors with no matching
        /// column are skipped.
        /// </summary>
        public void SetDataRow(ref DataRow dr)
        {
            foreach (Control ctrl in _grp_reg.Controls)
            {
                // The && stops evaluation before the cast whenever the column test fails, so the
                // cast runs only for controls whose name matches a column.
                if (dr.Table.Columns.Contains(ctrl.Name.ToLower()) && ((BaseEdit)ctrl).EditValue != null)
                {
                    dr[ctrl.Name.ToLower()] = ((BaseEdit)ctrl).EditValue;
                }
            }
        }

        /// <summary>
        /// Fills editors from matching columns of dr; a DBNull column value is not null, so it is
        /// still passed to the editor.
        /// </summary>
        public void LoadDataRow(DataRow dr)
        {
            foreach (Control ctrl in _grp_reg.Controls)
            {
                if (dr.Table.Columns.Contains(ctrl.Name.ToLower()) && dr[ctrl.Name.ToLower()] != null)
                {
                    ((BaseEdit)ctrl).EditValue = dr[ctrl.Name.ToLower()];
                }
            }
        }

        #endregion methods

        #region Eventhandling
        /// <summary>
        /// Setting DialogResult ends a dialog shown with ShowDialog and returns Cancel to the
        /// caller.
        /// </summary>
        private void btncancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// On failed validation DialogResult stays unset, so the dialog remains open for
        /// correction.
        /// </summary>
        private void btnok_Click(object sender, EventArgs e)
        {
            if (!ValidateMandatoryFields())
            {
                _requiredFieldsLabel.Text = cJTApplicationText.GetUserMessage("REQUIREDFIELD");
                ShowRequiredFields();
            }
            else
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Places a red asterisk 5 pixels right of each mandatory editor at the same height; every
        /// call adds a new set of labels.
        /// </summary>
        private void ShowRequiredFields()
        {
            foreach (var edit in _mandatoryList)
            {
                cJTLabel asteriskLabel = new cJTLabel();
                asteriskLabel.Text = "*";
                asteriskLabel.ForeColor = System.Drawing.Color.Red;
                int locationX = edit.Location.X + edit.Width + 5;
                int locationY = edit.Location.Y;
                asteriskLabel.Location = new System.Drawing.Point(locationX, locationY);
                _grp_reg.Controls.Add(asteriskLabel);
            }
        }

        /// <summary>
        /// Folds every mandatory editor into one flag, so any null or empty value makes the result
        /// false; an empty or null list returns true.
        /// </summary>
        private bool ValidateMandatoryFields()
        {
            bool isValid = true;
            if (_mandatoryList != null && _mandatoryList.Count > 0)
            {
                foreach (var control in _mandatoryList)
                {
                    // The test is on ToString(), so a value of " " counts as filled while "" does
                    // not.
                    isValid = isValid && (control.EditValue != null && control.EditValue.ToString() != "");
                }
            }

            return isValid;
        }

        #endregion Eventhandling
        #region Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the controls added to the form are
            // released by the base Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "NewParagraph";
        }

        #endregion
        #endregion
    }
}
