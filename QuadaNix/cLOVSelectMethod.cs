namespace QuadaNix
{
	/// <summary>
	/// How a list of values (cJTObjectLOV) selects its rows.
	/// </summary>
	public static class cLOVSelectMethod
	{
		public const string LOVSearch = "LOVSearch";
	}
}
