/*
 * Picks and opens a lease report form by report name. The constructor only stores the name and the
 * parameter dictionary. GetData builds the matching form, keeps it in reportToShow and raises
 * readytoShow. ShowReport then opens that form modally. Callers must subscribe to readytoShow
 * before calling GetData to be told a form is ready.
 */
using System;
using System.Collections.Generic;
using ZenriVel.Reports.View;

namespace ZenriVel.Controllers
{
    public class LeaseReportController
    {
        #region Private Fields
        /// <summary>
        /// Form built by GetData and opened by ShowReport; stays null until a known report name has
        /// been handled.
        /// </summary>
        private LeaseReportBaseForm reportToShow;
        private string leaseReportName;
        private Dictionary<string, string> leaseReportparameters; 
        #endregion

        #region Events
        public event EventHandler leaseReportEvent;
        /// <summary>
        /// Raised once per successful GetData call, only after reportToShow holds the new form,
        /// with empty event arguments.
        /// </summary>
        public event EventHandler readytoShow;
        #endregion

        #region Construct
        public LeaseReportController(string reportName, Dictionary<string, string> parameters)
        {
            this.leaseReportName = reportName;
            this.leaseReportparameters = parameters;
        } 
        #endregion

        #region Public Methods
        /// <summary>
        /// Compares the stored name exactly, case included, against six report codes. An unknown
        /// name creates no form, leaves reportToShow as it was and raises no event. The same
        /// parameter dictionary is passed to whichever form is built.
        /// </summary>
        public void GetData()
        {
            if(leaseReportName == "LRAP_LEASEREPORT_INVOICEREMARKS")
            {
                reportToShow = new InvoiceRemarksReportForm(leaseReportparameters);
                if(readytoShow !=null)
                {
                    readytoShow(this, new EventArgs());
                }

            }
            else if(leaseReportName == "LRAP_LEASEREPORT_LEASESUMMARY")
            {
                reportToShow = new ContractSummaryReportForm(leaseReportparameters);
                if (readytoShow != null)
                {
                    readytoShow(this, new EventArgs());
                }

            }
            else if (leaseReportName == "LRAP_LEASEREPORT_INCURREDCOSTS")
            {
                reportToShow = new IncurredAdditionalCostsReportForm(leaseReportparameters);
                if (readytoShow != null)
                {
                    readytoShow(this, new EventArgs());
                }
            }			
			else if (leaseReportName == "LRAP_LEASEREPORT_AREAANDCONTRACTSUMMARY")
            {
                reportToShow = new AreaAndContractSummaryReportForm(leaseReportparameters);
                if (readytoShow != null)
                {
                    readytoShow(this, new EventArgs());
                }
            }
            else if (leaseReportName == "LRAP_LEASEREPORT_CONTRACTSTATUS")
            {
                reportToShow = new ContractStatusReport(leaseReportparameters);
                if (readytoShow != null)
                {
                    readytoShow(this, new EventArgs());
                }
            }
            else if (leaseReportName == "LRAP_LEASEREPORT_INVOICELINES")
            {
                reportToShow = new InvoiceLineForm(leaseReportparameters);
                if (readytoShow != null)
                {
                    readytoShow(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Opens the form as a modal dialog, so this call blocks until the form closes; before a
        /// successful GetData it does nothing.
        /// </summary>
        public void ShowReport()
        {
            if(this.reportToShow != null)
            {
                this.reportToShow.ShowDialog();
            }
        }
        #endregion
    }
}
