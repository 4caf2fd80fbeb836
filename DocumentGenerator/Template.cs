namespace DocumentGenerator
{
    /// <summary>
    /// Class for the selected template and destination
    /// </summary>
    public class Template
    {
        /// <summary>
        /// Path to the template (can be null)
        /// </summary>
        public string TemplatePath { get; set; }

        /// <summary>
        /// Path to the Destination folder where generated documents will be stored (Can be null)
        /// </summary>
        public string DestinationPath { get; set; }

        /// <summary>
        /// Name of the template used to produce the name of the generated file etc
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Template id
        /// </summary>
        public int Id { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
