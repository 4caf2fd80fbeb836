/*
 * Defines a DataSet that holds three tables for a Gantt view: tasks, task dependencies and
 * resources, each with a fixed column layout built in the constructor. The properties return these
 * tables and let callers swap one out for another. FillData refills the tasks table through a
 * library helper, using the active connection.
 */
using System;
using System.Data;

namespace WELDEBEX.Objektklasser
{
    /// <summary>
    /// Holds its three tables in fields, not in the DataSet's own Tables collection, so callers
    /// reach them only through the properties.
    /// </summary>
    public class GanttViewDataSet : DataSet
    {
        DataTable tasks;
        public DataTable Tasks
        {
            get { return tasks; }
            // Assigning a table replaces the held table outright, so FillData and the getter then
            // work on the new one.
            set
            {
                tasks = value;
            }
        }

        DataTable tasksdependencies;
        public DataTable TaskDependencies
        {
            get { return tasksdependencies; }
            set
            {
                tasksdependencies = value;
            }
        }

        DataTable resources;
        public DataTable Resources
        {
            get { return resources; }
            set
            {
                resources = value;
            }
        }

        public void FillData()
        {
            string sel = "";
            // The tasks field is passed by ref, so the helper may assign it a new DataTable, which
            // the Tasks property then returns.
            JTLib.HelpClasses.GetDataForTable(JTDBConn.cActiveConn.ActiveConn, ref tasks, sel);
        }

        public void CommitTasks()
        {
        }
        public void CommitTaskDependencies()
        {
        }

        public event EventHandler ganttviewdataupdated;

        public GanttViewDataSet()
        {
            DataSetName = "TasksDataSet";
            // IncludeSchema makes serialization of this DataSet write its full schema along with
            // the data.
            SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;

            // Create Tasks DataTable
            tasks = new DataTable("Tasks");
            // Create Columns
            tasks.Columns.Add(new DataColumn("Id", typeof(int)));
            tasks.Columns.Add(new DataColumn("ResourceId", typeof(int)));
            tasks.Columns.Add(new DataColumn("Subject", typeof(string)));
            tasks.Columns.Add(new DataColumn("Description", typeof(string)));
            tasks.Columns.Add(new DataColumn("StartTime", typeof(DateTime)));
            tasks.Columns.Add(new DataColumn("EndTime", typeof(DateTime)));
            tasks.Columns.Add(new DataColumn("AllDay", typeof(bool)));
            tasks.Columns.Add(new DataColumn("Label", typeof(int)));
            tasks.Columns.Add(new DataColumn("Location", typeof(string)));
            tasks.Columns.Add(new DataColumn("PercentComplete", typeof(int)));
            tasks.Columns.Add(new DataColumn("RecurrenceInfo", typeof(string)));
            tasks.Columns.Add(new DataColumn("ReminderInfo", typeof(string)));
            tasks.Columns.Add(new DataColumn("EventType", typeof(int)));

            // Create TasksDependencies DataTable
            tasksdependencies = new DataTable("TaskDependencies");
            // Create Columns
            tasksdependencies.Columns.Add(new DataColumn("Id", typeof(int)));
            // No DataRelation or constraint is declared between the tables, so nothing in the
            // DataSet checks that these ids match rows in Tasks.
            tasksdependencies.Columns.Add(new DataColumn("Parent", typeof(int)));
            tasksdependencies.Columns.Add(new DataColumn("Dependent", typeof(int)));
            tasksdependencies.Columns.Add(new DataColumn("Type", typeof(int)));

            // Create Resources DataTable
            resources = new DataTable("Resources");
            // Create Columns
            resources.Columns.Add(new DataColumn("Id", typeof(int)));
            // ParentId is a plain int column with no self-relation, so the DataSet does not
            // enforce the resource hierarchy.
            resources.Columns.Add(new DataColumn("ParentId", typeof(int)));
            resources.Columns.Add(new DataColumn("Description", typeof(string)));
            resources.Columns.Add(new DataColumn("DaysPlanned", typeof(int)));

        }
    }
}
