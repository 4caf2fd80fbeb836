/*
 * An empty class with only a parameterless constructor and no state.
 */
namespace NordeNia
{
    public class cJTLayout
    {
        #region constructors
        public cJTLayout()
        {
        }
        #endregion
    }
}
