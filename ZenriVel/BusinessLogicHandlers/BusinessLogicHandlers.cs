// The namespace of the rental code's business logic handlers. The model and mapping files of this
// part name it in their using-lines but use no type of it (their logic stands in the models and in
// ZenriVel.DatabaseHandlers), so it holds no type.
namespace ZenriVel.BusinessLogicHandlers
{
}
