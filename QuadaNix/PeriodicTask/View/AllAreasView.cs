/*
 * Hosts an AreasView grid that fills the form, loads it with the caller's where-clause and level
 * flags, and re-raises the grid's EventToMainWindow to this form's own subscribers. Callers read
 * the selection through ChosenAreas. The grid layout is saved under "GRIDVIEW_AreasView" on
 * closing, the same key passed when the data is loaded.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using QuadaNix.PeriodicTask.Model.Areas;

namespace QuadaNix.PeriodicTask.View
{
    public class AllAreasView : XtraForm
    {
        private System.ComponentModel.IContainer components = null;

        // eiendomsobjektene
        public View.AreasView areasView1;

        //valgte objekter
        private List<RentalObject> chosenAreas;

        /// <summary>
        /// Reads the selection live from the embedded grid rather than from a stored copy, and
        /// returns null only while no grid exists.
        /// </summary>
        public List<RentalObject> ChosenAreas
        {
            get
            {
                if (areasView1 != null)
                    return areasView1.ChosenAreas;
                else
                    return null;
            }
        }

        public event System.EventHandler EventToMainWindow;

        public AllAreasView(string whereClause, bool pros, bool problds, bool probldflats, bool profloors, bool prorooms)
        {
           
            InitializeComponent();
            // The title follows the first true flag in the order pros, problds, probldflats;
            // profloors and prorooms alone give the generic title.
            if (pros)
                Text = "Velg eiendommer";
            else if (problds)
                Text = "Velg bygninger";
            else if (probldflats)
                Text = "Velg leiligheter";
            else
                Text = "Velg eiendomsobjekt";

            areasView1 = new AreasView(true);
            areasView1.Dock = DockStyle.Fill;
            Controls.Add(areasView1);
            // The layout key here must stay equal to the one saved in AllAreasView_FormClosing so
            // that both refer to the same layout.
            areasView1.SetDataSource(null, whereClause, pros, problds, probldflats, profloors, prorooms, "GRIDVIEW_AreasView");
            areasView1.EventToMainWindow += ContractList1_EventToMainWindow;
        }

        /// <summary>
        /// Passes the grid's own sender on unchanged, and does nothing when no one subscribes.
        /// </summary>
        private void ContractList1_EventToMainWindow(object sender, System.EventArgs e)
        {
            if (EventToMainWindow != null)
            {
                EventToMainWindow(sender, e);
            }
        } 

        private void AllAreasView_FormClosing(object sender, FormClosingEventArgs e)
        {
            areasView1.SaveGridLayout("GRIDVIEW_AreasView");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(951, 505);
            this.Name = "AllAreasView";
            this.Text = "AllAreasView";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AllAreasView_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
