/*
 * Windows Forms window that installs the Teigha host services, then fills itself with a CadViewer
 * that opens a fixed drawing path at construction; disposing the form also releases the services
 * object.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Teigha.Geometry;
using Teigha.Runtime;
using Teigha.DatabaseServices;
using Teigha.GraphicsSystem;
using GaldeVik;
using System.Drawing;

namespace GaldeVik
{
    public class Form1 : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        private Services _svcs;

        public Form1()
        {
            InitializeComponent();

            // Host services must be installed before the plot style path is set, because
            // FindConfigPath is called on the current host services.
            _svcs = new Services();
            HostApplicationServices.Current = new HostAppServ(_svcs);

            Environment.SetEnvironmentVariable("DDPLOTSTYLEPATHS", ((HostAppServ)HostApplicationServices.Current).FindConfigPath(string.Format("PrinterStyleSheetDir")));

            CadViewer cv = new CadViewer(null);
            cv.Dock = DockStyle.Fill;
            Controls.Add(cv);
            cv.OpenDrawing("c:\\welralio\\demodata\\2Kontorblokken01.dwg", null);
        }

        ~Form1()
        {
            Dispose(false);
        }

        public new void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Services are disposed on both the explicit and finalizer paths, after the base form, and
        /// the field is cleared so a second call skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (this._svcs != null)
            {
                this._svcs.Dispose();
                this._svcs = null;
            }
        }

        private void
        InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "Form1";
        }
    }
}
