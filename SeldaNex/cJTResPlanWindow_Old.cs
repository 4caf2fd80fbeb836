/*
 * Builds a ribbon window titled from cStartData.JTFormTitle that holds a resource plan chart with
 * no categories, no parameters, estimates off and both dates set to now, together with an empty
 * filter panel.
 */
using System;
using System.Windows.Forms;
using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex
{
    public class cJTResPlanWindow_Old : cJTRibbonFormWindow
    {

        protected JTDBConn.cDBConn activeconn;

        /// <summary>
        /// Oppretter et vindu for ressursplan (kun for jobbstyring)
        /// </summary>
        /// <param name="conn"></param>
        public cJTResPlanWindow_Old(JTDBConn.cDBConn conn)
        {
            //JTFormTitle
            this.Text = cStartData.JTFormTitle;
            InitializeRibbonForm("");
            //Database
            activeconn = conn;


            //PLANLEGGER
            cJTResourcePlan jtplan = new cJTResourcePlan(null,System.DateTime.Now,System.DateTime.Now,false,null);
            jtplan.Dock = DockStyle.Fill;
            this.Controls.Add(jtplan);

            // Added after the chart, the panel is docked first and takes the top edge, and the
            // chart fills the space below it.
            cJTPanelControl panelfilter = new cJTPanelControl();
            panelfilter.Dock = DockStyle.Top;
            this.Controls.Add(panelfilter);
            AddRibbon();


        }

    }


}
