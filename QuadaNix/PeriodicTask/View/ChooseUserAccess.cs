using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using QuadaNix.PeriodicTask.Model.Areas;
using QuadaNix.PeriodicTask.Model.LookupValues;
using QuadaNix.PeriodicTask.Model.UserAccess;

namespace QuadaNix.PeriodicTask.View
{
    /// <summary>
    /// Gives a person access to property objects: the objects are chosen in the areas list as in
    /// AllAreasView (its return button closes the dialog with OK), and above it the job categories
    /// (fag) and the type of access (A, R or U) that every chosen object gets.
    /// </summary>
    public class ChooseUserAccess : XtraForm
    {
        public View.AreasView areasView1;
        private readonly PanelControl choicePanel = new PanelControl();
        private readonly CheckedComboBoxEdit jobCategoriesEdit = new CheckedComboBoxEdit();
        private readonly CheckedComboBoxEdit typeOfAccessEdit = new CheckedComboBoxEdit();

        public event EventHandler EventToMainWindow;

        public List<RentalObject> ChosenAreas
        {
            get { return areasView1 != null ? areasView1.ChosenAreas : null; }
        }

        /// <summary>The codes of the checked job categories, as the grid's job category editor holds them.</summary>
        public string JobCategoriesChosen
        {
            get { return jobCategoriesEdit.EditValue == null ? null : jobCategoriesEdit.EditValue.ToString(); }
        }

        public string TypeOfAccess
        {
            get { return typeOfAccessEdit.EditValue == null ? null : typeOfAccessEdit.EditValue.ToString(); }
        }

        public ChooseUserAccess(ObjectUser user, string whereClause, bool pros, bool problds, bool probldflats, bool profloors, bool prorooms)
        {
            Text = "Tilgang for " + user.Name;
            ClientSize = new System.Drawing.Size(951, 505);

            jobCategoriesEdit.Properties.DataSource = JobCategory.JobCategories;
            jobCategoriesEdit.Properties.DisplayMember = "Description";
            jobCategoriesEdit.Properties.ValueMember = "Code";
            typeOfAccessEdit.Properties.DataSource = new List<CodeDescription> { new CodeDescription {Code="A",Description="Ansvarlig bestiller" },
                                                                                 new CodeDescription {Code="R",Description="Ansvarlig utfører"},
                                                                                 new CodeDescription {Code="U", Description="Ansvarlig for utførelse"} };
            typeOfAccessEdit.Properties.DisplayMember = "Description";
            typeOfAccessEdit.Properties.ValueMember = "Code";

            AddChoice("Fag", jobCategoriesEdit, 12);
            AddChoice("Type tilgang", typeOfAccessEdit, 480);
            choicePanel.Dock = DockStyle.Top;
            choicePanel.Height = jobCategoriesEdit.Height + 16;

            // The areas view must sit directly on this form: its return button closes the parent form.
            areasView1 = new AreasView(true);
            areasView1.Dock = DockStyle.Fill;
            Controls.Add(areasView1);
            Controls.Add(choicePanel);
            areasView1.SetDataSource(null, whereClause, pros, problds, probldflats, profloors, prorooms, "GRIDVIEW_AreasView");
            areasView1.EventToMainWindow += areasView1_EventToMainWindow;
            FormClosing += ChooseUserAccess_FormClosing;
        }

        private void AddChoice(string caption, BaseEdit editor, int left)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Text = caption;
            label.Location = new System.Drawing.Point(left, 11);
            editor.Location = new System.Drawing.Point(left + 100, 8);
            editor.Width = 300;
            choicePanel.Controls.Add(label);
            choicePanel.Controls.Add(editor);
        }

        private void areasView1_EventToMainWindow(object sender, EventArgs e)
        {
            if (EventToMainWindow != null)
            {
                EventToMainWindow(sender, e);
            }
        }

        private void ChooseUserAccess_FormClosing(object sender, FormClosingEventArgs e)
        {
            areasView1.SaveGridLayout("GRIDVIEW_AreasView");
        }
    }
}
