// Stand-in for eDOCSQuickViewer, the outside eDOCS document viewer and picker. There is no eDOCS
// archive here, so the picker always comes back as cancelled (null).
namespace eDOCSQuickViewer
{
    public class QuickViewer
    {
        /// <summary>Lets the user pick a document; answers its number and name, or null when cancelled.</summary>
        public string[] ShowQuickViewer() { return null; }
    }
}
