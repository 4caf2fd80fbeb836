/*
 * Holds four compile-time string constants naming small icons; the compiler copies their values
 * into any code that reads them.
 */
namespace FDVLib
{
    public class IconNameConstants
    {
        public const string SaveIconName = "SaveSmall";
        public const string CleaningIconName = "TrashSmall";
        public const string CustomerIconName = "GroupSmall";
        public const string PropertySalesIconName = "ShoppingCartSmall";
    }
}
