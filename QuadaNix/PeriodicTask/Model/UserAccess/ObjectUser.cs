/*
 * Describes a user who can be assigned to objects: a person code and name, a replacer code, an
 * optional absence period, job categories and three role flags. The granted objects are fetched
 * from the user-access database on first read, keyed by the current Code, and kept until the
 * setter replaces them. UserMapping pairs the properties with database column names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using QuadaNix.PeriodicTask.Database;

namespace QuadaNix.PeriodicTask.Model.UserAccess
{
    public class ObjectUser
    {
        private List<ObjectAccess> _GrantedObjects = null;

        [Display(Order = 1, Name="Personkode")]
        public string Code { get; set; }

        [Display(Order = 2, Name="Navn")]
        public string Name { get; set; }

        [Display(Order = 3, Name="Stedfortreder")]
        public string CodeForReplacer { get; set; }

        [Display(Order = 4, Name="Fravær fra")]
        public DateTime? AbsenceDateFrom { get; set; }

        [Display(Order = 5, Name="Fravær til")]
        public DateTime? AbsenceDateTo { get; set; }

        [Display(Order = 6, Name = "Tilgang til bygninger")]
        public List<ObjectAccess> GrantedObjects 
        {
            get
            {
                // The list is loaded for whatever Code holds at first read. Changing Code
                // afterwards does not reload it, so set Code first, or assign null through the
                // setter to force a new load.
                if (_GrantedObjects == null)
                { 
                    _GrantedObjects = UserAccessDatabaseHandler.Instance.RelatedObjects(Code);
                }

                return _GrantedObjects;
            }
            set
            {
                _GrantedObjects = value;
            }
        }

        [Display(Order = 7, Name="Fag")]
        public string JobCategories { get; set; }

        [Display(Order = -1, Name="")]
        public bool UseAsResponsible { get; set; }

        [Display(Order = -1, Name="")]
        public bool UseAsResponsiblePerformer { get; set; }

        [Display(Order = -1, Name="")]
        public bool UseAsPerformer { get; set; }

        /// <summary>
        /// GrantedObjects and JobCategories have no entry here.
        /// </summary>
        public static Dictionary<string, string> UserMapping()
        {
            return new Dictionary<string, string>()
            {
                {"Code", "person_k"},

                {"Name", "person_t"},

                {"AbsenceDateFrom", "fravar_fra"},

                {"AbsenceDateTo", "fravar_til"},

                {"CodeForReplacer", "stedfortreder"},

                {"UseAsResponsible", "ansvbestill"},

                {"UseAsResponsiblePerformer", "ansvutfor"},

                {"UseAsPerformer", "utfor"}
            };
        }
    }
}
