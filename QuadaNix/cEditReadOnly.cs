namespace QuadaNix
{
	/// <summary>
	/// Modes of cDetPanel.DisableOrEnableControls.
	/// </summary>
	public static class cEditReadOnly
	{
		public const string ReadOnly = "ReadOnly";
	}
}
