/*
 * Shows the fire drawing of one building floor in a CAD viewer that fills a 1600 x 1200 window.
 * The constructor splits a PROBLDFLOOR node code into building and floor codes. It then looks up
 * the floor's fire drawing id and the drawing file path. Only when both are found and the file
 * exists does it add the viewer, open the drawing and set DrawingOk; every other path returns
 * early with DrawingOk false. Dispose() releases the viewer, and Dispose(bool) releases the
 * components container.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FDVLib;
using FDVSQL;
using CommonLibraries.DatabaseManager;

namespace QuadaNix.Dialogbilder
{
    public class ShowFireDrawing : XtraForm, IDisposable
    {
        private GaldeVik.CadViewer cadViewer;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Stays false on every early return, so a caller can check it before showing the form.
        /// </summary>
        public Boolean DrawingOk { get; private set; }

        public ShowFireDrawing(cNodeType jtnode)
        {
            this.InitializeComponent();
            String probldcode = "";
            String floorcode = "";
            // The node code holds the building and floor codes joined by "->". For "B1->F2" the
            // building code is "B1" and the floor code is everything after the first "->", which
            // is "F2".
            if (jtnode != null && jtnode.ObjectCategory == "PROBLDFLOOR" && jtnode.NodeCode.Contains("->"))
            {
                probldcode = jtnode.NodeCode.Substring(0, jtnode.NodeCode.IndexOf("->"));
                floorcode = jtnode.NodeCode.Substring(jtnode.NodeCode.IndexOf("->") + 2);
            }
            // A null node, another category or an empty part returns without any message.
            if (probldcode.Length == 0 || floorcode.Length == 0)
            {
                return;
            }

            String fsdrawId = HelpClasses.GetDBText("select fire_fsdraw_id from probldfloor where probld_code = '" + probldcode.Replace("'", "''")
                + "' and probldfloor_code = '" + floorcode.Replace("'", "''") + "'").ToString();
            if (fsdrawId.Length == 0)
            {
                FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOFIRECADFLOOR"), cStartData.JTAppMainName);
                return;
            }

            String path = HelpClasses.GetDBText("select drawing_name from fsdraw where fsdraw_id = " + fsdrawId).ToString();
            if (!File.Exists(path))
            {
                FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CANNOTFINDFIRECAD", path), cStartData.JTAppMainName);
                return;
            }

            cadViewer = new GaldeVik.CadViewer(ActiveDatabase.DatabaseHandler);
            this.cadViewer.Dock = DockStyle.Fill;
            this.Size = new Size(1600, 1200);
            this.Controls.Add(this.cadViewer);
            cadViewer.OpenDrawing(fsdrawId, jtnode);
            cadViewer.UpdateToolbar("FIREDRAWING");
            this.DrawingOk = true;
        }

        /// <summary>
        /// Releases the viewer only when the constructor got far enough to create it.
        /// </summary>
        public void Dispose()
        {
            if (cadViewer != null)
            {
                cadViewer.Dispose();
            }
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "Branntegning";
        }
    }
}
