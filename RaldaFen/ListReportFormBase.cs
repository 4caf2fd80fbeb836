using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace RaldaFen
{
    /// <summary>
    /// The base of the list reports: a window filled by one grid (gridControl1, its main view a
    /// GridView) that the report sets up and binds its rows to.
    /// </summary>
    public class ListReportFormBase : XtraForm
    {
        protected GridControl gridControl1;
        protected GridView gridView1;

        public ListReportFormBase()
        {
            this.gridControl1 = new GridControl();
            this.gridView1 = new GridView();
            this.gridControl1.Dock = DockStyle.Fill;
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.ViewCollection.AddRange(new BaseView[] { this.gridView1 });
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.Controls.Add(this.gridControl1);
        }
    }
}
