using System.Linq;
using System.Windows.Forms;
using System.Media;
using FDVLib;
using FDVUserMessage;

namespace DocumentGenerator
{
    /// <summary>
    /// Class to manage and use the TemplateSelection dialog
    /// </summary>
    public class TemplateSelectionManager
    {
        private TemplateSelection.TemplateType templateType;


        /// <summary>
        /// 
        /// </summary>
        /// <param name="templateType">TemplateSelection.TemplateType</param>
        public TemplateSelectionManager(TemplateSelection.TemplateType templateType)
        {
            this.templateType = templateType;
        }


        /// <summary>
        /// Gets a Template either by dialog if there is more than 1, or just returning the first template if there is only one
        /// </summary>
        /// <returns>Template selected by user</returns>
        public Template GetTemplateFromDialog()
        {
            Template template = null;
            using (var templateSelectionForm = new TemplateSelectionForm())
            {
                var templateSelectionController = new TemplateSelectionController(templateSelectionForm);

                // Gets templates from database
                templateSelectionController.GetAllTemplatesFromDatabase(templateType);
                if (templateSelectionController.Templates.Count > 0)
                {
                    // If only one template to show, then just select that one and continue the program
                    if (templateSelectionController.Templates.Count == 1)
                    {
                        return templateSelectionController.Templates[0];
                    }

                    templateSelectionForm.StartPosition = FormStartPosition.Manual; // Start manually in the next lines

                    // If generating contracts or document warnings should start in the center of the screen, else it should start were user clicked
                    if (templateType == TemplateSelection.TemplateType.Contract || templateType == TemplateSelection.TemplateType.Warning)
                        templateSelectionForm.StartPosition = FormStartPosition.CenterScreen;
                    else
                        templateSelectionForm.Location = Control.MousePosition;
                    
                    // Shows the windows form
                    DialogResult dialogResult = templateSelectionForm.ShowDialog();

                    if (dialogResult == DialogResult.OK)
                        template = templateSelectionController.SelectedTemplate; // Gets the template selected by the user
                    else
                        return null;
                }
                else
                {
                    string message = cJTApplicationText.GetUserMessage("NoTemplatesRegistered");
                    FDVUserMessage.cUserMessage.ShowMessage(message, cStartData.JTAppMainName);
                    return null;
                }
            }

            if (template != null)
                return template;
            else
            {
                string message = cJTApplicationText.GetUserMessage("NoTemplateSelected");
                FDVUserMessage.cUserMessage.ShowMessage(message, cStartData.JTAppMainName);
                return null;
            }
        }
    }
}
