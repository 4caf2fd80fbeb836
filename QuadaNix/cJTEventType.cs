namespace QuadaNix
{
	/// <summary>
	/// Event types (cJTEventArgs.EventType) that the toolbars and sub forms send.
	/// </summary>
	public static class cJTEventType
	{
		public const string DeleteJobSpes = "DeleteJobSpes";
		public const string RiskUpdated = "RiskUpdated";
	}
}
