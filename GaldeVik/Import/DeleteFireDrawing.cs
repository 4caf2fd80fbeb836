/*
 * Confirms and removes the fire drawing linked to one building floor. The constructor splits the
 * selected tree node's code into a building code and a floor code. It then looks up the floor's
 * drawing id and fills two read-only boxes with the drawing name and a combined property, building
 * and floor label. If a code or the drawing id comes back empty, the delete button is disabled. On
 * delete, the floor's link is cleared, and the drawing row is removed only when no floor still
 * refers to it.
 */
using System;
using System.Data.Odbc;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FDVLib;
using FDVSQL;

namespace GaldeVik.Import
{
    /// <summary>
    /// Summary description for DeleteFireDrawing.
    /// </summary>
    public class DeleteFireDrawing : XtraForm
    {
        private System.ComponentModel.IContainer components;
        private LabelControl labelDrawingName;
        private TextEdit drawingName;
        private LabelControl labelFloorName;
        private TextEdit floorName;
        private SimpleButton buttonDelete;
        private SimpleButton buttonCancel;

        /// <summary>
        /// Building and floor codes parsed from the node, and the floor's linked drawing id; an
        /// empty value ends the constructor early with delete disabled.
        /// </summary>
        private string probld_code = "";
        private string probldfloor_code = "";
        private string drawingId = "";

        public DeleteFireDrawing(cNodeType jtnode)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Only a FIREDRAWING node whose code contains "->" is parsed, split at the first "->",
            // so "B1->F2" gives building "B1" and floor "F2".
            if (jtnode != null)
                if (jtnode.ObjectCategory == "FIREDRAWING")
                    if (jtnode.NodeCode.Contains("->"))
                    {
                        probld_code = jtnode.NodeCode.Substring(0, jtnode.NodeCode.IndexOf("->"));
                        probldfloor_code = jtnode.NodeCode.Substring(jtnode.NodeCode.IndexOf("->") + 2);
                    }

            // Fant ikke bygget eller etasjen, utelatt denne
            if (probld_code.Length == 0 || probldfloor_code.Length == 0)
            {
                this.buttonDelete.Enabled = false;
                return;
            }

            // Fant ikke tegningen tilknyttet den valgte etasjen, denne er allerede slettet
            drawingId = HelpClasses.GetDBText("select fire_fsdraw_id from probldfloor where probld_code = '" + Quote(probld_code) + "' and probldfloor_code = '" + Quote(probldfloor_code) + "'").ToString();
            if (drawingId.Length == 0)
            {
                this.buttonDelete.Enabled = false;
                return;
            }
            
            this.drawingName.EditValue = HelpClasses.GetDBText("select drawing_name from fsdraw where fsdraw_id = " + drawingId).ToString();
            this.floorName.EditValue = HelpClasses.GetDBText("select pro.name || ' - ' || probld.name || ' - ' || probldfloor.description from probldfloor inner join probld on probldfloor.probld_code = probld.probld_code left outer join pro on probld.pro_code = pro.pro_code where probldfloor.probld_code = '" + Quote(probld_code) + "' and probldfloor.probldfloor_code = '" + Quote(probldfloor_code) + "'").ToString();
        }

        /// <summary>
        /// Doubles each single quote so a code can sit inside a quoted SQL literal, e.g. a'b
        /// becomes a''b.
        /// </summary>
        private static string Quote(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// The link is cleared before counting, so this floor no longer counts as a user; counting
        /// first would always find at least this floor and never delete the drawing. The count
        /// covers both the fm and the fire drawing columns, so a drawing still used either way is
        /// kept.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // Fjerner koblingen til banntegningen for den markerte etasjen
            HelpClasses.RunUpdateCommand("update probldfloor set fire_fsdraw_id = null where probld_code = '" + Quote(probld_code) + "' and probldfloor_code = '" + Quote(probldfloor_code) + "'");

            // Hvis ingen andre etasjer har branntegningen så fjernes denne også
            if (HelpClasses.GetDBInt("select count(*) from probldfloor where fm_fsdraw_id = " + drawingId
                                     + " or fire_fsdraw_id = " + drawingId) == 0)
            {
               HelpClasses.RunDeleteCommand("delete from fsdraw where fsdraw_id = " + drawingId);
            }

            // Setting DialogResult closes a modally shown dialog and reports OK to the caller,
            // while Cancel closes through its designer-set DialogResult.
            this.DialogResult = DialogResult.OK;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Designer components are released only on an explicit Dispose call, not from the
            // finalizer path.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelDrawingName = new DevExpress.XtraEditors.LabelControl();
            this.drawingName = new DevExpress.XtraEditors.TextEdit();
            this.labelFloorName = new DevExpress.XtraEditors.LabelControl();
            this.floorName = new DevExpress.XtraEditors.TextEdit();
            this.buttonDelete = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.drawingName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.floorName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelDrawingName
            // 
            this.labelDrawingName.Location = new System.Drawing.Point(21, 22);
            this.labelDrawingName.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelDrawingName.Name = "labelDrawingName";
            this.labelDrawingName.Size = new System.Drawing.Size(111, 13);
            this.labelDrawingName.TabIndex = 1;
            this.labelDrawingName.Text = "Navn på branntegning:";
            // 
            // drawingName
            // 
            this.drawingName.Location = new System.Drawing.Point(170, 20);
            this.drawingName.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.drawingName.Name = "drawingName";
            this.drawingName.Properties.ReadOnly = true;
            this.drawingName.Size = new System.Drawing.Size(440, 20);
            this.drawingName.TabIndex = 2;
            // 
            // labelFloorName
            // 
            this.labelFloorName.Location = new System.Drawing.Point(21, 47);
            this.labelFloorName.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelFloorName.Name = "labelFloorName";
            this.labelFloorName.Size = new System.Drawing.Size(137, 13);
            this.labelFloorName.TabIndex = 3;
            this.labelFloorName.Text = "Eiendom, bygning og etasje:";
            // 
            // floorName
            // 
            this.floorName.Location = new System.Drawing.Point(170, 45);
            this.floorName.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.floorName.Name = "floorName";
            this.floorName.Properties.ReadOnly = true;
            this.floorName.Size = new System.Drawing.Size(440, 20);
            this.floorName.TabIndex = 4;
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(185, 90);
            this.buttonDelete.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(130, 30);
            this.buttonDelete.TabIndex = 5;
            this.buttonDelete.Text = "Slett tegning";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(335, 90);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(130, 30);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Avbryt";
            // 
            // DeleteFireDrawing
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(634, 142);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.floorName);
            this.Controls.Add(this.labelFloorName);
            this.Controls.Add(this.labelDrawingName);
            this.Controls.Add(this.drawingName);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeleteFireDrawing";
            this.Text = "Slett branntegning";
            ((System.ComponentModel.ISupportInitialize)(this.drawingName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.floorName.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
