/*
 * Declares an empty class with only a parameterless constructor.
 */
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    public class cStdMaintenance
    {
        public cStdMaintenance()
        {

        }
    }
}
