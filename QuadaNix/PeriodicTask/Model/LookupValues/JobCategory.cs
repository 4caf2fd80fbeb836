/*
 * Job categories form a description lookup that is cached in a static list on first read. Entries
 * whose code is null or empty are dropped before caching. A lookup by code falls back to a new
 * category that carries only the code, so callers always get an object, though its description is
 * then null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadaNix.PeriodicTask.Database;

namespace QuadaNix.PeriodicTask.Model.LookupValues
{
    public class JobCategory : CodeDescription
    {
        private static List<JobCategory> jobCategories;

        public JobCategory() 
        { }


        public static List<JobCategory> JobCategories
        {
            get
            {
                if (jobCategories == null)
                {
                    // The filter runs once, when the cache is filled.
                    jobCategories = CodeDescriptionDatabaseHandler.Instance.GetAllJobCategories().Where(jc => !String.IsNullOrEmpty(jc.Code)).ToList();
                }

                return jobCategories;
            }
        }

        public static JobCategory GetJobCategoryForCode(string code)
        {
            var result = JobCategories.FirstOrDefault(s => s.Code == code);

            // Example: code "X9" that is not in the list yields a JobCategory with Code "X9" and
            // no description, and it is not added to the cache.
            if (result == null)
            {
                result = new JobCategory();
                result.Code = code;
            }
            return result;
        }

        /// <summary>
        /// Uses an unsuffixed description column, unlike the base mapping.
        /// </summary>
        public static Dictionary<string, string> JobCategoryMapping()
        {
            return new Dictionary<string, string>()
            {
                {"Code", "mworkshop_type"},

                {"Description", "description"}
            };

        }
    }
}
