/*
 * Builds a form derived from cForm for nodes opened with a New or Get event. For Get it lays out a
 * split container whose lower panel holds a tab control of detail grids, chooses the configuration
 * area from the node type, and then looks up the related CAD file through the base form's
 * connection. For New it adds nothing. Failures during construction dispose the form, and a
 * privilege error also sets CancelFormShow.
 */
using System;
using FDVSQL;
using System.Windows.Forms;
using System.Data;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace QuadaNix
{
    public class cCadForm : cForm
    {
        public cCadForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {

            // Clears the b_usedetpanel flag inherited from cForm for this form.
            b_usedetpanel = false;
            // Additional construction logic =============
            try
            {

                // Only the first three characters of s_objevent select the branch; a value shorter
                // than three characters makes Substring throw, and the generic catch then reports
                // the error and disposes the form.
                if (s_objevent.Substring(0, 3) == "New")
                {
                }
                else if (s_objevent.Substring(0, 3) == "Get")
                {
                    cJTSplitContainerControl splitContainerControl1 = new cJTSplitContainerControl();
                    splitContainerControl1.Dock = DockStyle.Fill;
                    // Horizontal false stacks the two panels one above the other, and only Panel2
                    // gets content here.
                    splitContainerControl1.Horizontal = false;
                    splitContainerControl1.SplitterPosition = 500;
                    this.Controls.Add(splitContainerControl1);

                    // The base form's object data set is passed by reference to every detail grid.
                    DataSet dsData = base.dbval_object.DSObject;

                    cJTXtraTabControl tb = new cJTXtraTabControl();
                    tb.Dock = DockStyle.Fill;

                    // Default area when no node is given.
                    string Area = "EBA";
                    // The cast to object makes this a plain reference check that ignores any ==
                    // overload on cNodeType.
                    if ((object)jtnode != null)
                    {
                        // "ISYEROOT" has eight characters, so Substring(9) also skips the
                        // separator after it; "ISYEROOT_ABC" gives "ABC". Other node types lose
                        // their first five characters.
                        if (jtnode.NodeType.StartsWith("ISYEROOT"))
                        {
                            Area = jtnode.NodeType.Substring(9);
                        }
                        else
                        {
                            Area = jtnode.NodeType.Substring(5);
                        }

                    }

                    // The document tab is added only for categories ending in CAD, so it sits at
                    // index 0 when present.
                    if (s_category.EndsWith("CAD"))
                    {
                        tb.TabPages.Add(cISYEReadConfig.GetCaption(null, "PROP010101_CAD01", Area)); //Dokument
                        cJTDetailGridControl gcCAD01;
                        DevExpress.XtraEditors.XtraUserControl u_cad01;
                        u_cad01 = new DevExpress.XtraEditors.XtraUserControl();
                        u_cad01.Dock = DockStyle.Fill;
                        gcCAD01 = new cJTDetailGridControl(conn, ref dsData, (object)jtnode != null ? jtnode.NodeCode : null, "PROP010101_CAD01", "STD", "ISYEPROP010101_CAD01", false, 1000, false, ref u_cad01);
                        tb.TabPages[0].Controls.Add(u_cad01);
                    }
                    
                    tb.TabPages.Add(cISYEReadConfig.GetCaption(null, "PROP010101_CAD06", Area)); //Historikk
                    DevExpress.XtraEditors.XtraUserControl u_cad06;
                    u_cad06 = new DevExpress.XtraEditors.XtraUserControl();
                    u_cad06.Dock = DockStyle.Fill;

                    cJTDetailGridControl gcCAD06;

                    gcCAD06 = new cJTDetailGridControl(conn, ref dsData, (object)jtnode != null ? jtnode.NodeCode : null, "PROP010101_CAD06", "STD", "ISYEPROP010101_CAD06", false, 1000, false, ref u_cad06);
                    // Indexing by Count - 1 targets the history tab whether or not the document
                    // tab was added before it.
                    tb.TabPages[tb.TabPages.Count - 1].Controls.Add(u_cad06);

                    splitContainerControl1.Panel2.Controls.Add(tb);

                    FDVSQL.cISYEObject.FindRelatedCadFile(formactiveconn, jtnode);
                }
            }
            catch (DatabaseException DBE)
            {
                cUserMessage.ShowMessage(DBE.DatabaseMessage);
            }
            catch (Exception E)
            {
                // DataNotFound closes the form without a message, NoPrivilegies also sets
                // CancelFormShow, and any other message is reported before disposing.
                if (E.Message == "DataNotFound")
                {
                    this.Dispose();
                    
                }
                
                else if (E.Message == "NoPrivilegies")
                {
                    this.Dispose();
                    CancelFormShow = true;
                }
                else
                {
                    cUserMessage.ExceptionHandling(E);
                    this.Dispose();
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

    }

}
