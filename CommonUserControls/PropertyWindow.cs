using System;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace CommonUserControls
{
    /// <summary>
    /// The window in which one object's properties are edited (the initiative, procurement and
    /// sub contract forms derive from it). It gives them the bar at the top with the save button,
    /// saveButtonItem, whose ItemClick the forms handle and whose caption they may change.
    /// </summary>
    public class PropertyWindow : Form
    {
        private readonly BarManager barManager;
        private readonly BarDockControl barDockControlTop;
        protected BarButtonItem saveButtonItem;

        public PropertyWindow()
        {
            barManager = new BarManager();
            barDockControlTop = new BarDockControl();
            barDockControlTop.Dock = DockStyle.Top;
            barDockControlTop.Manager = barManager;
            barManager.DockControls.Add(barDockControlTop);

            saveButtonItem = new BarButtonItem();
            saveButtonItem.Caption = "Lagre";
            saveButtonItem.Name = "saveButtonItem";
            saveButtonItem.Manager = barManager;
            barManager.Items.Add(saveButtonItem);

            Bar bar = new Bar();
            bar.BarName = "Tools";
            bar.DockStyle = BarDockStyle.Top;
            barManager.Bars.Add(bar);
            bar.AddItem(saveButtonItem);

            Controls.Add(barDockControlTop);
            barManager.Form = this;
            StartPosition = FormStartPosition.CenterParent;
        }

        protected override void OnLoad(EventArgs e)
        {
            // The bar is docked before the form's own controls, whatever order they were added in.
            barDockControlTop.SendToBack();
            base.OnLoad(e);
        }
    }
}
