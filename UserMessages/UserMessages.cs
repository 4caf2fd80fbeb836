// Named in the using-lines of ZenriVel's ReportController, which uses no type of it, so it
// holds no type.
namespace UserMessages
{
}
