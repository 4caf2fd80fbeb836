// Named in the using-lines of three QuadaNix dialogs, which use no type of it, so it holds no
// type.
namespace InitiativeModule.DomainHandlerLib
{
}
