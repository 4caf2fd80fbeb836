namespace SeldaNex
{
	/// <summary>
	/// Form for fetching e-mails from the Inbox subfolder named in textEdit1 and storing them in
	/// the database: the older version's name of QuadaNix's form, which it is.
	/// </summary>
	public class cJTLoadFromOutlook : QuadaNix.cJTLoadFromOutlook
	{
	}
}
