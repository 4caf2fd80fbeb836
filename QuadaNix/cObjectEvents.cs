namespace QuadaNix
{
	/// <summary>
	/// Names of the object events that open windows (cObjectWindow, cJTEvent.PerformEvent),
	/// and "Save", the answer of cForm.SaveChanges when the user wants to save.
	/// </summary>
	public static class cObjectEvents
	{
		public const string Get = "Get";
		public const string Save = "Save";
		public const string New_JobSpec = "New_JobSpec";
		public const string New_WorkOrder = "New_WorkOrder";
	}
}
