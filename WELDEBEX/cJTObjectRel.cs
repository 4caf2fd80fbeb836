/*
 * Declares an empty public class in the WELDEBEX namespace, without members.
 */
using System.Data.OleDb;
using NordeNia;

namespace WELDEBEX
{
	public class cJTObjectRel
	{
	}
}
