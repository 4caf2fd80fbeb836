// Named in the using-lines of RaldaFen's contract classes (026), which use no type of it (they reach
// the database through CommonLibraries.DatabaseManager), so it holds no type.
namespace FDVLib.DataBaseHandling
{
}
