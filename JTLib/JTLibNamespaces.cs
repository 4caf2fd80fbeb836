// Names under JTLib that files of WELDEBEX and SeldaNex name in a using-line and an alias,
// without using a type of them, so they hold no type.
namespace JTLib.JTdate
{
}

namespace JTLib.cWinNavTree
{
}
