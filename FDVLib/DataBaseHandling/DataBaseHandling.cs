// Named in the using-lines of RaldaFen's contract classes, which use no type of it (they reach
// the database through CommonLibraries.DatabaseManager), so it holds no type.
namespace FDVLib.DataBaseHandling
{
}
