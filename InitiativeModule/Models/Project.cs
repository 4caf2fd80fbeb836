/*
 * Keeps project records from the database handler in a static list and looks projects up by
 * reference. It also maps project properties to database column names and orders projects by name.
 * The first read of Projects loads the list, and each later read asks the handler to refresh that
 * same list, so every lookup sees refreshed data.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using InitiativeModule.Database;

namespace InitiativeModule.Models
{
    /// <summary>
    ///     Project Model
    /// </summary>
    [Serializable]
    public class Project : IComparable  
    {
        private static List<Project> projects;
        /// <summary>
        /// Defaults to an empty string, so ToString returns an empty string for a project created
        /// without a reference.
        /// </summary>
        private string _Reference = "";

        #region Properties

        /// <summary>
        /// all projects in InitiativeDB
        /// </summary>
        public static List<Project> Projects
        {
            get
            {
                // Later reads pass the existing list to the refresh call instead of replacing it,
                // so the field keeps pointing at the same list instance.
                if (projects == null)
                {
                    projects = CodeDescriptionDatabaseHandler.Instance.GetAllProjectsForInitiative();
                }
                else
                {
                    CodeDescriptionDatabaseHandler.Instance.RefreshAllProjectsForInitiative(projects);
                }
                return projects;
            }
        }

        /// <summary>
        /// Project reference
        /// </summary>
        public string Reference
        {
            set 
            {
                _Reference = value;
            }
            get 
            {
                return _Reference;
            }
        }

        public string Name { get; set; }

        public string ResponsibleCode { get; set; }

        public Person Responsible
        {
            get
            {
                // The person is looked up again on every read, and nothing is cached on the
                // project.
                return Person.GetPersonFromPersonCode(ResponsibleCode);

            }
        }

        public string Status { get; set; }
        #endregion

        /// <summary>
        /// Mapping from project to database columns
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> Mapping()
        {
            // Keys are property names and values are the matching column names.
            return new Dictionary<string, string>
            {
                {"Reference", "prosj_ref"},
                    { "Name", "prosj_navn"},{"ResponsibleCode", "prosj_ansv"},{"Status", "status"},
            };
        }

        /// <summary>
        /// Gets the project with the specific reference
        /// </summary>
        /// <param name="reference"></param>
        /// <returns></returns>
        public static Project GetProjectForReference(string reference)
        {
            // Reading Projects here triggers a refresh once the list is loaded. An unmatched
            // reference produces a new Project with only Reference set, and it is not added to the
            // list.
            Project project = Projects.FirstOrDefault(p => p.Reference == reference);
            if (project == null)
            {
                project = new Project { Reference = reference};
            }
            return project;
        }

        /// <summary>
        /// Returns a string showing reference and project name
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // For example, Reference "P1" and Name "Alpha" give "P1 - Alpha". An empty reference
            // gives an empty string even when Name is set.
            if (!string.IsNullOrEmpty(Reference))
            {
                return String.Format("{0} - {1}", Reference, Name);
            }
            return String.Empty;
        }
        /// <summary>
        /// Compares two projects
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            string strobj="";
            // A null argument, a non-Project object and a null name all compare as an empty
            // string, so a project named "B" compared with null gives a positive result.
            if (obj != null)
            {
                Project project = obj as Project;
                strobj= ((project != null) && (project.Name != null)) ? project.Name : "";
            }

            return (((Name!=null) ? Name : "")).CompareTo(strobj);
        }
    }
}
