// Named in the using-lines of the procurement and sub contract controllers (042), which use no type
// of it, so it holds no type.
namespace FDVUserMessageManager
{
}
