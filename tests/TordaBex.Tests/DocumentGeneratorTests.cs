/*
 * Checks template picking through TemplateSelectionForm and its controller. A controller is built
 * over the form, given its templates, and the form is shown so its only ListBox fills with them.
 * After the form closes, the controller's SelectedTemplate is the chosen object on OK and null on
 * Cancel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DocumentGenerator;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// DocumentGenerator: the template dialog lists the controller's templates and hands
    /// back the one the user picks.
    /// </summary>
    public class DocumentGeneratorTests
    {
        [Fact]
        public void TemplateDialogHandsBackTheChosenTemplate()
        {
            var contract = new Template { Id = 1, Name = "Kontrakt bolig" };
            var warning = new Template { Id = 2, Name = "Varsel" };
            using (var form = new TemplateSelectionForm())
            {
                var controller = new TemplateSelectionController(form);
                controller.Templates = new List<Template> { contract, warning };
                form.Show();
                var list = form.Controls.OfType<ListBox>().Single();
                // The list must hold the same two objects in the order they were given.
                Assert.Equal(new object[] { contract, warning }, list.Items.Cast<object>());
                list.SelectedItem = warning;
                // DialogResult is set before Close, so the controller sees the outcome when the
                // form closes.
                form.DialogResult = DialogResult.OK;
                form.Close();
                Assert.Same(warning, controller.SelectedTemplate);
            }
        }

        [Fact]
        public void CancelledTemplateDialogChoosesNothing()
        {
            using (var form = new TemplateSelectionForm())
            {
                var controller = new TemplateSelectionController(form);
                controller.Templates = new List<Template> { new Template { Id = 1, Name = "Kontrakt" } };
                form.Show();
                form.DialogResult = DialogResult.Cancel;
                form.Close();
                Assert.Null(controller.SelectedTemplate);
            }
        }
    }
}
