namespace QuadaNix
{
	/// <summary>
	/// Object categories by name; Enum.GetName gives the category code the windows take
	/// (PROGROUND: a ground property).
	/// </summary>
	public enum k2_ObjectCategory
	{
		PROGROUND
	}

	/// <summary>
	/// Names of the bar (ribbon) setups that cJTRibbonFormWindow.InitializeRibbonForm takes.
	/// </summary>
	public static class FDVBarManager
	{
		public enum k2_BarManagerConstant
		{
			LOVSTD
		}
	}
}
