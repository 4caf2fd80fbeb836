namespace QuadaNix
{
	/// <summary>
	/// Names of the object events that the analysis window performs or answers (the event
	/// strings of cJTEvent and cJTEventArgs.EventType).
	/// </summary>
	public static class ObjectEvent
	{
		public const string AddNewCode = "AddNewCode";
		public const string Get_Revision = "Get_Revision";
		public const string New_Analysis = "New_Analysis";
		public const string New_Analysis_RCMGeneric = "New_Analysis_RCMGeneric";
		public const string New_JobSpec = "New_JobSpec";
		public const string New_RCM = "New_RCM";
		public const string New_ROS = "New_ROS";
		public const string NodeAdded = "NodeAdded";
		public const string RCM_CostAnalysis = "RCM_CostAnalysis";
		public const string RCM_NewEquipRel = "RCM_NewEquipRel";
		public const string RCM_NewRevision = "RCM_NewRevision";
		public const string RCM_PackJobs = "RCM_PackJobs";
		public const string RCM_PackOneJob = "RCM_PackOneJob";
		public const string RCM_RelateToJob = "RCM_RelateToJob";
		public const string RCM_ShowLifetime = "RCM_ShowLifetime";
		public const string ShowJob = "ShowJob";
	}
}
