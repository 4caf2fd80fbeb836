// The namespaces of the common database scripts, named in the using-lines of FDVSQL's InvoiceSearch
// which uses no type of them (its SQL stands in the file), so they hold no type.
namespace CommonLibraries.DatabaseScripts.DataSetScripts
{
}

namespace CommonLibraries.DatabaseScripts.General
{
}

namespace CommonLibraries.DatabaseScripts.SearchScripts
{
}

namespace CommonLibraries.DatabaseScripts.Tools
{
}
