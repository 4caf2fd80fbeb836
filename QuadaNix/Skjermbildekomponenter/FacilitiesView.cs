/*
 * Shows a flat's facilities as rows of label, checkbox and text box in two columns inside a scroll
 * area, and saves the edited rows. UpdateData removes the old rows, fetches the list and lays it
 * out. Each row's controls carry the same FlatFacility in their Tag, so the change handlers write
 * edits straight into the objects held in flatFacilities. Save passes that same list to the
 * database handler, so it saves whatever the last UpdateData fetched.
 */
using System;
using System.Collections.Generic;
using CommonLibraries.DatabaseManager;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FDVSQL.Facilitties;

namespace QuadaNix.Skjermbildekomponenter
{
    public partial class FacilitiesView : XtraUserControl
    {
        private List<FlatFacility> flatFacilities;
        /// <summary>
        /// Set on the first Paint and never cleared; until then both change handlers ignore events
        /// and hasChanges stays false.
        /// </summary>
        private bool focused;
        private bool hasChanges;

        public FacilitiesView()
        {
            InitializeComponent();
            // Overrides the 836x316 size set by the designer.
            Width = 1000;
            Height = 450;
            this.Paint += FacilitiesView_Paint;
        }

        private void FacilitiesView_Paint(object sender, PaintEventArgs e)
        {
            focused = true;
        }

        public void UpdateData(string proBldCode, string proBldFlatCode)
        {
            const int col1X = 10;
            int col1Y = 10;
            const int col2X = 10;
            int col2Y = 10;

            const int col3X = 490;
            const int col4X = 490;

            // Headers are moved to match the row layout: comment columns sit 160 px right of their
            // facility column, which is the offset used for each row's text box.
            facilLabelColumn1.Location = new System.Drawing.Point(col1X, col1Y);
            commentLabelColumn1.Location = new System.Drawing.Point(col2X + 160, col2Y);
            facilLabelColumn2.Location = new System.Drawing.Point(col3X, col1Y);
            commentLabelColumn2.Location = new System.Drawing.Point(col4X + 160, col2Y);

            // Walks backwards so RemoveAt does not shift controls not yet visited; only row
            // controls are tagged with a FlatFacility, so the four header labels stay.
            for (int i = xtraScrollableControl1.Controls.Count - 1; i >= 0; i--)
            {
                Control c = xtraScrollableControl1.Controls[i];
                if (c.Tag is FlatFacility)
                {
                    xtraScrollableControl1.Controls.RemoveAt(i);
                    c.Dispose();
                }
            }
            hasChanges = false;

            flatFacilities = FacilityDatabaseHandler.Instance.FetchFacilitiesForFlat(proBldCode, proBldFlatCode, false);

            if (flatFacilities != null && flatFacilities.Count > 0)
            {
                // The left column takes the larger half: with 5 facilities fpCol is 2 and isEven
                // is false, so items 1–3 go left and 4–5 right; with 4 it is 2 and 2.
                int count = flatFacilities.Count;
                int fpCol = count / 2;
                int current = 0;
                bool isEven = false;
                if (fpCol * 2 == count)
                {
                    isEven = true;
                }
                foreach (var ff in flatFacilities)
                {
                    current++;
                    int tempX = col1X;
                    int tempY = col1Y;
                    if (current > fpCol + (isEven ? 0 : 1))
                    {
                        // Each column keeps its own y, so the first row in either column lands at
                        // y 40, 30 px below the headers.
                        col2Y += 30;
                        tempX = col4X;
                        tempY = col2Y;
                    }
                    else
                    {
                        col1Y += 30;
                        tempY = col1Y;
                    }

                    LabelControl lc = new LabelControl();
                    lc.Location = new System.Drawing.Point(tempX, tempY);
                    lc.Text = ff.Description;
                    lc.Tag = ff;
                    xtraScrollableControl1.Controls.Add(lc);

                    CheckEdit chb = new CheckEdit();
                    chb.Width = 25;
                    chb.Text = "";
                    // The checkbox sits 130 px into the row and the text box 160 px, so a row
                    // spans 160 + 310 px from its column's x.
                    chb.Location = new System.Drawing.Point(tempX + 130, tempY);
                    chb.Checked = ff.HasFacility;
                    // Handlers are attached after the initial value is set, so filling the
                    // controls does not count as a user change.
                    chb.CheckedChanged += new EventHandler(Chb_CheckedChanged);
                    chb.Tag = ff;
                    xtraScrollableControl1.Controls.Add(chb);

                    TextEdit txb = new TextEdit();
                    txb.Location = new System.Drawing.Point(tempX + 160, tempY);
                    txb.Width = 310;
                    txb.EditValue = ff.Comment;
                    txb.EditValueChanged += new EventHandler(Txb_EditValueChanged);
                    txb.Tag = ff;
                    xtraScrollableControl1.Controls.Add(txb);
                }
            }
        }

        private void Txb_EditValueChanged(object sender, EventArgs e)
        {
            if (focused)
            {
                TextEdit ctrl = (TextEdit)sender;
                if (ctrl.Tag != null)
                {
                    FlatFacility ff = (FlatFacility)ctrl.Tag;
                    if (ctrl.EditValue != null)
                    {
                        ff.Comment = ctrl.EditValue.ToString();
                    }
                    else
                    {
                        // A cleared editor can yield a null EditValue, which is stored as an empty
                        // comment.
                        ff.Comment = "";
                    }
                }
                hasChanges = true;
            }
        }

        private void Chb_CheckedChanged(object sender, EventArgs e)
        {
            if (focused)
            {
                CheckEdit ctrl = (CheckEdit)sender;
                if (ctrl.Tag != null)
                {
                    FlatFacility ff = (FlatFacility)ctrl.Tag;
                    ff.HasFacility = ctrl.Checked;
                }
                hasChanges = true;
            }
        }

        /// <summary>
        /// Returns "OK" on success, otherwise the error text. Any exception rolls the transaction
        /// back, and hasChanges is cleared only after a successful commit, so a failed save leaves
        /// the edits pending.
        /// </summary>
        public string Save(string proBldCode, string proBldFlatCode)
        {
            string res = "OK";
            try
            {
                ActiveDatabase.DatabaseHandler.BeginTransaction();
                FacilityDatabaseHandler.Instance.SaveFacilities(flatFacilities, proBldCode, proBldFlatCode);
                ActiveDatabase.DatabaseHandler.Commit();
                hasChanges = false;
            }
            catch (DatabaseException dex)
            {
                res = dex.DatabaseMessage;
                ActiveDatabase.DatabaseHandler.Rollback();
            }
            catch (Exception ex)
            {
                res = ex.Message;
                ActiveDatabase.DatabaseHandler.Rollback();
            }
            return res;
        }

        public bool HasChanges { get { return hasChanges; } }
    }
}
