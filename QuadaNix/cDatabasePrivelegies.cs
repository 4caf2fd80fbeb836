namespace QuadaNix
{
	/// <summary>
	/// The user's privileges on an object (cObject.ObjectUserPriv); "Select" may only read.
	/// </summary>
	public static class cDatabasePrivelegies
	{
		public const string Select = "Select";
	}
}
