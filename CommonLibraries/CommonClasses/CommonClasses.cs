// Named in the using-lines of four QuadaNix dialogs (042), which use no type of it, so it holds no
// type.
namespace CommonLibraries.CommonClasses
{
}
