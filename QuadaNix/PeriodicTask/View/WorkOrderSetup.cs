/*
 * Binds four work-order settings to the editors. The constructor reads them from the settings
 * handler once InitializeComponent has created the controls, and Save writes the current editor
 * values back in a single call.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FDVLib;
using QuadaNix.PeriodicTask.Model.Areas;
using QuadaNix.PeriodicTask.Database;


namespace QuadaNix.PeriodicTask.View
{
    public partial class WorkOrderSetup : DevExpress.XtraEditors.XtraUserControl
    {
        private WorkOrderSetupHandler dbHandler;
        

        public WorkOrderSetup()
        {
            InitializeComponent();
            dbHandler = new WorkOrderSetupHandler();

            noOfJobsInJobplan.EditValue = dbHandler.MaxNoOfWorkOrdersInJobPlan;
            genJobPlanFrom.EditValue = dbHandler.GenerateJobPlanFrom;
            jobApproval.Checked = dbHandler.UseJobApproval;
            autoPlan.Checked = dbHandler.AutoPlanWorkOrders;
        }

        public void Save()
        {
            // Non-numeric text in the count editor makes Convert.ToInt32 throw a FormatException.
            // The radio group passes the value of its selected item, Code or DB, as text.
            dbHandler.Save(Convert.ToInt32(noOfJobsInJobplan.EditValue), autoPlan.Checked , jobApproval.Checked, genJobPlanFrom.EditValue.ToString());
        }


        public void RefreshData()
        {
           
        }
    }
}
