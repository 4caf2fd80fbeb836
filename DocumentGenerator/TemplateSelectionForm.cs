/*
 * Lists the templates of a controller given through SetController and, when the dialog closes with
 * OK, writes the selected one back to that controller's SelectedTemplate. SetController has to be
 * called before the form is shown, because the list is filled only in OnLoad. The first template
 * is preselected, so pressing OK at once picks it.
 */
using System;
using System.Windows.Forms;

namespace DocumentGenerator
{
    /// <summary>
    /// Dialog that lists the templates of the controller and lets the user pick one
    /// </summary>
    public class TemplateSelectionForm : Form
    {
        private TemplateSelectionController controller;
        private ListBox templateListBox;
        private Button okButton;
        private Button cancelButton;

        public TemplateSelectionForm()
        {
            templateListBox = new ListBox { Dock = DockStyle.Fill };
            okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            cancelButton = new Button { Text = "Avbryt", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttonPanel.Controls.Add(okButton);
            buttonPanel.Controls.Add(cancelButton);
            Controls.Add(templateListBox);
            Controls.Add(buttonPanel);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            Text = "Velg mal";
            // Setting DialogResult closes a modal dialog, so double-clicking an item acts like OK;
            // with nothing selected the double-click is ignored.
            templateListBox.DoubleClick += (s, e) => { if (templateListBox.SelectedItem != null) { DialogResult = DialogResult.OK; } };
        }

        /// <summary>
        /// Sets the controller whose templates are shown and whose SelectedTemplate is set
        /// </summary>
        public void SetController(TemplateSelectionController controller)
        {
            this.controller = controller;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            templateListBox.Items.Clear();
            if (controller != null && controller.Templates != null)
            {
                // Templates are added as objects, so the list box shows each one's ToString text
                // and SelectedItem returns the Template itself.
                foreach (Template template in controller.Templates)
                    templateListBox.Items.Add(template);
                if (templateListBox.Items.Count > 0)
                    templateListBox.SelectedIndex = 0;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Cancel, Escape or the close box keep the controller's earlier value; OK on an empty
            // list sets it to null.
            if (DialogResult == DialogResult.OK && controller != null)
                controller.SelectedTemplate = templateListBox.SelectedItem as Template;
            base.OnFormClosing(e);
        }
    }
}
