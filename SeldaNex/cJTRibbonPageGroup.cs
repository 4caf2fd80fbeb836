/*
 * Ribbon page group whose caption button starts hidden.
 */
namespace SeldaNex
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
