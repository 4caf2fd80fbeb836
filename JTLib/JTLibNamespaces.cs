// Names under JTLib that files of 037_WELDEBEX and 038_SeldaNex name in a using-line and an alias,
// without using a type of them, so they hold no type.
namespace JTLib.JTdate
{
}

namespace JTLib.cWinNavTree
{
}
