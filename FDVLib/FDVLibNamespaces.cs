// Namespaces of FDVLib that files of FDVSQL, QuadaNix and RentalModule name in their using-lines and
// aliases, without using a type of them (what they call stands in FDVLib itself), so they hold
// no type.
namespace FDVLib.Objektklasser
{
}

namespace FDVLib.ImageFunctions
{
}

namespace FDVLib.Globalization
{
}

namespace FDVLib.FileHandling
{
}

namespace FDVLib.FDV_exception
{
}

namespace FDVLib.FDVGlobals
{
}

namespace FDVLib.Domains
{
}

namespace FDVLib.DetailWindow
{
}

namespace FDVLib.Database
{
}

namespace FDVLib.isyWebService.isyServices
{
}

namespace FDVLib.cMapObjects
{
}
