// Stand-in for the DevExpress dock panels (DevExpress.XtraBars.Docking): DockManager makes
// DockPanels, panels docked to a side of its form with a ControlContainer for their content.
// Also the namespaces that the project only names in using-lines (Docking.Helpers, Docking2010).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle { Top = 1, Bottom, Left, Right }

    public class DockPanelOptions
    {
        public bool AllowDockFill { get; set; } = true;
        public bool ShowCloseButton { get; set; } = true;
    }

    /// <summary>The area of a dock panel that holds its content.</summary>
    public class ControlContainer : Panel { }

    /// <summary>A panel docked to a side of the form, with a caption.</summary>
    public class DockPanel : Panel
    {
        DockingStyle dock = DockingStyle.Left;
        readonly Label caption = new Label { Dock = System.Windows.Forms.DockStyle.Top, Height = 18 };

        public DockPanel()
        {
            ControlContainer = new ControlContainer { Dock = System.Windows.Forms.DockStyle.Fill };
            Controls.Add(ControlContainer);
            Controls.Add(caption);
            Options = new DockPanelOptions();
            base.Dock = System.Windows.Forms.DockStyle.Left;
        }

        public Guid ID { get; set; }
        public Size OriginalSize { get; set; }
        public DockPanelOptions Options { get; private set; }
        public ControlContainer ControlContainer { get; private set; }
        public override string Text { get { return caption.Text; } set { caption.Text = value; } }

        public new DockingStyle Dock
        {
            get { return dock; }
            set
            {
                dock = value;
                switch (value)
                {
                    case DockingStyle.Top: base.Dock = System.Windows.Forms.DockStyle.Top; break;
                    case DockingStyle.Bottom: base.Dock = System.Windows.Forms.DockStyle.Bottom; break;
                    case DockingStyle.Left: base.Dock = System.Windows.Forms.DockStyle.Left; break;
                    case DockingStyle.Right: base.Dock = System.Windows.Forms.DockStyle.Right; break;
                    default: base.Dock = System.Windows.Forms.DockStyle.None; break;
                }
            }
        }
    }

    public class DockPanelCollection : Collection<DockPanel>
    {
        public void AddRange(DockPanel[] panels) { foreach (var p in panels) Add(p); }
    }

    /// <summary>Makes and keeps the dock panels of a form.</summary>
    public class DockManager : Component
    {
        public DockManager() { RootPanels = new DockPanelCollection(); }
        public Control Form { get; set; }
        public DockPanelCollection RootPanels { get; private set; }

        public DockPanel AddPanel(DockingStyle dock)
        {
            var p = new DockPanel();
            p.Dock = dock;
            Form?.Controls.Add(p);
            return p;
        }
    }
}

namespace DevExpress.XtraBars.Docking.Helpers
{
    /// <summary>Placeholder: the project names this namespace only in a using-line.</summary>
    internal class DockingHelpersPlaceholder { }
}

namespace DevExpress.XtraBars.Docking2010
{
    /// <summary>Placeholder: the project names this namespace only in using-lines.</summary>
    internal class Docking2010Placeholder { }
}

namespace DevExpress.XtraBars.Docking2010.Views.Widget
{
    /// <summary>Placeholder: the project names this namespace only in using-lines.</summary>
    internal class WidgetPlaceholder { }
}
