/*
 * An empty class with only a default constructor and no state.
 */
using CommonLibraries.DatabaseManager;
using FDVSQL;
using FDVLib;

namespace FDVSQL
{
	public class cJTObjectRel
	{
		public cJTObjectRel()
		{
		}
	}
}
