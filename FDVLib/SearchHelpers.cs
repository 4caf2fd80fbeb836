/*
 * Shares two mutable statics program-wide: a SearchWhere text and OnlyGenerateWhere, false by
 * default.
 */
namespace FDVLib
{
    public class SearchHelpers
    {
        public static string SearchWhere;
        public static bool OnlyGenerateWhere = false;
    }
}
