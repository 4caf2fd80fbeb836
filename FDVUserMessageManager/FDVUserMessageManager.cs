// Named in the using-lines of the procurement and sub contract controllers (InitiativeModule), which use no type
// of it, so it holds no type.
namespace FDVUserMessageManager
{
}
