// Stand-in for AxDravaVo, the Windows Forms host of the DravaVo IFC/STEP viewer control: a plain
// control that keeps the display list and view switches it is handed and draws nothing.
using System;
using System.Windows.Forms;
using DravaVo;

namespace AxDravaVo
{
    public class _DIsyIfcEvents_AABBTextChangedEvent
    {
        public string text;
    }

    public delegate void _DIsyIfcEvents_AABBTextChangedEventHandler(object sender, _DIsyIfcEvents_AABBTextChangedEvent e);

    public class AxIsyIfc : UserControl, System.ComponentModel.ISupportInitialize
    {
        public event _DIsyIfcEvents_AABBTextChangedEventHandler AABBTextChanged;

        public AxHost.State OcxState { get; set; }
        public plotRenderMode RenderMode { get; set; }
        public int AnimateGoto { get; set; }
        public int ClickRotate2 { get; set; }
        public int ModelSelectionGotoOwner { get; set; }
        public int ModelSelectionRotate2 { get; set; }
        public int RenderSpaces { get; set; }
        public int ShowTooltip { get; set; }
        public int UseModelTranslations { get; set; }
        public int MeasureMode { get; set; }
        public StepDisplayList DisplayList { get; private set; }

        public void SetDisplayList(StepDisplayList displayList) { DisplayList = displayList; }
        public string GetAABBText() { return ""; }
        public void Home() { }
        public void HideSelected() { }
        public void ShowAllHidden() { }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
