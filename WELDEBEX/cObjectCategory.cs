namespace WELDEBEX
{
	/// <summary>
	/// Object category codes (the kategori values of the object configuration) that the
	/// classes name in code.
	/// </summary>
	public static class cObjectCategory
	{
		public const string STD = "STD";
		public const string BILAG = "BILAG";
	}
}
