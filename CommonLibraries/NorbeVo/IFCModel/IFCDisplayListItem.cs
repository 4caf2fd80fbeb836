/*
 * Holds a post object together with an integer post ID in two public fields that are set
 * independently.
 */
namespace CommonLibraries.NorbeVo.IFCModel
{
	public class IFCDisplayListItem
	{
		public IFCPost post;
		public int PostID;
	}
}
