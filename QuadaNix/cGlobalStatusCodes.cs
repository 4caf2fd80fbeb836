namespace QuadaNix
{
	/// <summary>
	/// Status strings that the database calls return and the windows test or throw ("OK" when
	/// a call went through).
	/// </summary>
	public static class cGlobalStatusCodes
	{
		public const string OK = "OK";
		public const string NotFound = "NotFound";
		public const string DataNotFound = "DataNotFound";
		public const string NoPrivilegies = "NoPrivilegies";
	}
}
