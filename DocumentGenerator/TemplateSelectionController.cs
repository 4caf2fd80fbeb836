using System.Collections.Generic;
using System.Linq;

namespace DocumentGenerator
{
    /// <summary>
    /// Controller for the TemplateSelectionView
    /// </summary>
    public class TemplateSelectionController
    {
        /// <summary>
        /// Form used to view the templates
        /// </summary>
        private TemplateSelectionForm _templateSelectionForm;

        /// <summary>
        /// List of templates to use to show available templates
        /// </summary>
        public List<Template> Templates { get; set; }

        /// <summary>
        /// Destination path to store the document when it is generated
        /// </summary>
        public string DestinationPath { get; set; }

        /// <summary>
        /// The template the user has selected
        /// </summary>
        public Template SelectedTemplate { get; set; }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="_templateSelectionForm">TemplateSelectionForm to use</param>
        public TemplateSelectionController(TemplateSelectionForm _templateSelectionForm)
        {
            this._templateSelectionForm = _templateSelectionForm;

            this._templateSelectionForm.SetController(this);
        }

        /// <summary>
        /// Gets all the templates from the database
        /// </summary>
        /// <param name="templateType">TemplateSelection.TemplateType</param>
        public void GetAllTemplatesFromDatabase(TemplateSelection.TemplateType templateType)
        {
            TemplateDatabaseHandler templateDatabaseHandler = new TemplateDatabaseHandler();
            Templates = templateDatabaseHandler.GetAllTemplates(templateType);
        }
    }
}
