// The namespaces of the document and image store (FDVDBLobs) that files of FDVLib, QuadaNix and
// RentalModule name in their using-lines. None of those files uses a type of them: the store's
// functions stand in LanviVan.cLobEvents, which they call by that name. So they hold no type.
namespace FDVDBLobs
{
}

namespace FDVDBLobs.DTOs.DocAndImage
{
}

namespace FDVDBLobs.TypedDataSets.InitiativeTypedDataSets
{
}

namespace FDVDBLobs.TypedDataSetAdapters.InitiativeTableAdapters
{
}
