using CommonLibraries.DatabaseManager;

namespace QuadaNix.JobPlanHandling
{
	/// <summary>
	/// Job plan generation started from the main window's ribbon: the generation window (area,
	/// progress, result) on the active connection.
	/// </summary>
	public class JobPlanProgressHandler
	{
		public void PerformGeneration()
		{
			using (cGenJPForm jpf = new cGenJPForm(ActiveDatabase.DatabaseHandler))
			{
				jpf.ShowDialog();
			}
		}
	}
}
