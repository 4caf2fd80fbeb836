/*
 * Keeps four job-plan settings from the jtparameters table and writes back only those that change.
 * The constructor reads each parameter by name. Save compares each argument with the value held,
 * and on a difference inserts the parameter row when none exists with that name, then updates its
 * value. Booleans are stored as lowercase "true" or "false" text.
 */
using FDVLib;
using System;
using System.Linq;

namespace QuadaNix.PeriodicTask.Database
{
    public class WorkOrderSetupHandler
    {
        public int MaxNoOfWorkOrdersInJobPlan { get; set; }
        public String GenerateJobPlanFrom { get; set; }
        public bool AutoPlanWorkOrders { get; set; }
        public bool UseJobApproval { get; set; }

        public WorkOrderSetupHandler()
        {
            try
            {
                // A missing or non-numeric value falls back to 0.
                MaxNoOfWorkOrdersInJobPlan = Convert.ToInt32(HelpClasses.GetDBText("select parametervalue from jtparameters where parametername = 'MaxAntalliJopplan'"));
            }
            catch
            {
                MaxNoOfWorkOrdersInJobPlan = 0;
            }

            // True only when the stored text is "true" in any letter case; any other text reads as
            // false.
            AutoPlanWorkOrders = HelpClasses.GetDBText("select parametervalue from jtparameters where parametername = 'AutoPlanNextJobWhenClosed'").ToString().ToLower() == "true";
            UseJobApproval = HelpClasses.GetDBText("select parametervalue from jtparameters where parametername = 'JOBAPPROV'").ToString().ToLower() == "true";
            GenerateJobPlanFrom = HelpClasses.GetDBText("select parametervalue from jtparameters where parametername = 'GENJOBPLANFROM'").ToString();
        }

        public void Save(int noOfWO, bool autoPlan, bool useJobApp, string genJPFrom)
        {
            if (noOfWO != MaxNoOfWorkOrdersInJobPlan)
            {
                MaxNoOfWorkOrdersInJobPlan = noOfWO;
                // Insert-if-absent followed by update leaves the row holding the new value whether
                // or not it existed before.
                HelpClasses.RunInsertCommand("insert into jtparameters (parametername, parametervalue) (select 'MaxAntalliJopplan', '" + MaxNoOfWorkOrdersInJobPlan.ToString() + "' from dual where not exists (select '1' from jtparameters where upper(parametername) = upper('MaxAntalliJopplan')))");
                HelpClasses.RunUpdateCommand("update jtparameters set parametervalue = '" + MaxNoOfWorkOrdersInJobPlan.ToString() + "' where parametername = 'MaxAntalliJopplan'");
            }

            if (autoPlan != AutoPlanWorkOrders)
            {
                AutoPlanWorkOrders = autoPlan;
                HelpClasses.RunInsertCommand("insert into jtparameters (parametername, parametervalue) (select 'AutoPlanNextJobWhenClosed', '" + AutoPlanWorkOrders.ToString().ToLower() + "' from dual where not exists (select '1' from jtparameters where upper(parametername) = upper('AutoPlanNextJobWhenClosed')))");
                HelpClasses.RunUpdateCommand("update jtparameters set parametervalue = '" + AutoPlanWorkOrders.ToString().ToLower() + "' where parametername = 'AutoPlanNextJobWhenClosed'");
            }

            if (useJobApp != UseJobApproval)
            {
                UseJobApproval = useJobApp;
                HelpClasses.RunInsertCommand("insert into jtparameters (parametername, parametervalue) (select 'JOBAPPROV', '" + UseJobApproval.ToString().ToLower() + "' from dual where not exists (select '1' from jtparameters where upper(parametername) = upper('JOBAPPROV')))");
                HelpClasses.RunUpdateCommand("update jtparameters set parametervalue = '" + UseJobApproval.ToString().ToLower() + "' where parametername = 'JOBAPPROV'");
            }

            if (genJPFrom != GenerateJobPlanFrom)
            {
                GenerateJobPlanFrom = genJPFrom;
                // Only this text value needs escaping; the number and boolean texts contain no
                // apostrophes.
                HelpClasses.RunInsertCommand("insert into jtparameters (parametername, parametervalue) (select 'GENJOBPLANFROM', '" + EscapeText(GenerateJobPlanFrom) + "' from dual where not exists (select '1' from jtparameters where upper(parametername) = upper('GENJOBPLANFROM')))");
                HelpClasses.RunUpdateCommand("update jtparameters set parametervalue = '" + EscapeText(GenerateJobPlanFrom) + "' where parametername = 'GENJOBPLANFROM'");
            }
        }

        /// <summary>
        /// Doubles apostrophes for use inside a quoted SQL literal; null stays null.
        /// </summary>
        private static string EscapeText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
