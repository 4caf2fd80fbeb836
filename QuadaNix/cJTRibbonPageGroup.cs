/*
 * Supplies a DevExpress ribbon page group whose caption button starts hidden.
 */
namespace QuadaNix
{
    public class cJTRibbonPageGroup : DevExpress.XtraBars.Ribbon.RibbonPageGroup
    {
        public cJTRibbonPageGroup()
            : base()
        {
            this.ShowCaptionButton = false;
        }
    }
}
