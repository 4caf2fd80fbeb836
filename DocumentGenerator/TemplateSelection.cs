namespace DocumentGenerator
{
    /// <summary>
    /// Kinds of templates the TemplateSelection dialog offers
    /// </summary>
    public static class TemplateSelection
    {
        /// <summary>
        /// Template type, stored by name in DOCUMENT_TEMPLATE_TYPE (see TemplateDatabaseHandler)
        /// </summary>
        public enum TemplateType
        {
            RentRegulation,
            Contract,
            Warning
        }
    }
}
