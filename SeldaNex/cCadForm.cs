/*
 * Builds a form for CAD objects on top of cForm, laying out all content in the constructor. For a
 * Get event it fills the second panel of a split container with a tab control of read-only detail
 * grids. The CAD01 tab appears only when the category ends in CAD, while the CAD06 tab appears in
 * every Get case. Both tab captions come from configuration, looked up by a search key cut from
 * the node type. A New event adds nothing. Failures are reported or swallowed by message text and
 * the form is disposed; a missing privilege also cancels showing it.
 */
using System;
using System.Windows.Forms;
using JTWin32;
using JTUserMessage;
using LanviZo;
using WELDEBEX;
using JTDBConn;
using DevExpress.XtraLayout;
using JTLib;
using JTCharts;
using QuadaNix;

namespace SeldaNex
{
    public class cCadForm : cForm
    {
        public cCadForm(cDBConn conn,
                                       cNodeType jtnode,
                                       string s_category,
                                       string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            b_usedetpanel = false;

            try
            {
                // The event text must hold at least three characters; a shorter one makes
                // Substring throw, ending in the general catch, which disposes the form.
                if (s_objevent.Substring(0, 3) == "New")   //for å få opp detaljer for enkeltobjekter samt ny inngang
                {

                }
                else if (s_objevent.Substring(0, 3) == "Get") //for å få opp underobjekter   S_QueryObjectsMDP
                {
                    cJTSplitContainerControl jtsplit = new cJTSplitContainerControl();
                    jtsplit.Dock = DockStyle.Fill;
                    jtsplit.Horizontal = false;
                    jtsplit.SplitterPosition = 500;
                    this.Controls.Add(jtsplit);

                    System.Data.DataSet ds_objcat = dbval_object.DSObject;
                    cJTXtraTabControl tabCadobject = new cJTXtraTabControl();
                    tabCadobject.Dock = System.Windows.Forms.DockStyle.Fill;
                    // The search key stays EBA when no node is given.
                    string s_searchfor = "EBA";

                    if (jtnode != null)
                    {
                        // The key is the node type after a fixed-length prefix, nine characters
                        // for ISYEROOT types and five otherwise, e.g. ISYEROOT_ABC gives ABC.
                        if (jtnode.NodeType.StartsWith("ISYEROOT"))
                        {
                            s_searchfor = jtnode.NodeType.Substring(9);
                        }
                        else
                        {
                            s_searchfor = jtnode.NodeType.Substring(5);
                        }
                    }//jtnode !=null

                    if (s_category.EndsWith("CAD")) //does only demand for CAD
                    {
                        tabCadobject.TabPages.Add(cISYEReadConfig.GetCaption(null, "PROP010101_CAD01", s_searchfor));

                        DevExpress.XtraEditors.XtraUserControl uctl_Detalj_CAD01 = new DevExpress.XtraEditors.XtraUserControl();
                        uctl_Detalj_CAD01.Dock = System.Windows.Forms.DockStyle.Fill;

                        // Both grids share the form's object dataset by reference and get the node
                        // code, or null without a node.
                        cJTDetailGridControl cntGrDet_CAD01 = new cJTDetailGridControl(conn,
                                                    ref ds_objcat,
                                                    jtnode != null ? jtnode.NodeCode : null,
                                                    "PROP010101_CAD01",
                                                    "STD",
                                                    "ISYEPROP010101_CAD01",
                                                    false,   //read only
                                                    1000,  //no events in nodelist
                                                    false, //not to be treeview
                                                    ref uctl_Detalj_CAD01);
                        tabCadobject.TabPages[0].Controls.Add(uctl_Detalj_CAD01);
                    }

                    // CAD06 is added last, so its index is 1 when the CAD01 tab exists and 0
                    // otherwise, hence Count-1 below.
                    tabCadobject.TabPages.Add(WELDEBEX.cISYEReadConfig.GetCaption(null, "PROP010101_CAD06", s_searchfor));

                    DevExpress.XtraEditors.XtraUserControl uctl_Detalj_CAD06 = new DevExpress.XtraEditors.XtraUserControl();
                    uctl_Detalj_CAD06.Dock = System.Windows.Forms.DockStyle.Fill;

                    cJTDetailGridControl cntGrDet_CAD06 = new cJTDetailGridControl(conn,
                                                ref ds_objcat,
                                                jtnode != null ? jtnode.NodeCode : null,
                                                "PROP010101_CAD06",
                                                "STD",
                                                "ISYEPROP010101_CAD06",
                                                false,   //read only
                                                1000,  //no events in nodelist
                                                false, //not to be treeview
                                                ref uctl_Detalj_CAD06);
                    tabCadobject.TabPages[tabCadobject.TabPages.Count-1].Controls.Add(uctl_Detalj_CAD06);


                    jtsplit.Panel2.Controls.Add(tabCadobject);

                    string uuid =cISYEObject.FindRelatedCadFile(formactiveconn, jtnode);
                }

            }
            catch (cDBException dbex)
            {
                JTUserMessage.cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception e)
            {
                // The message text selects the handling: DataNotFound and NoPrivilegies dispose
                // silently, the latter also setting CancelFormShow, and anything else is reported
                // first.
                if (e.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (e.Message == "NoPrivilegies")
                {
                    this.Dispose();
                    this.CancelFormShow = true;
                }
                else
                {
                    cUserMessage.ExceptionHandling(e);
                    this.Dispose();
                }
            }
        }//cCadForm

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }//Disp

    }//class cCadForm
}//namespace
