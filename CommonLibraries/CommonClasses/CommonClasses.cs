// Named in the using-lines of four QuadaNix dialogs, which use no type of it, so it holds no
// type.
namespace CommonLibraries.CommonClasses
{
}
