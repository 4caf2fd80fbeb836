namespace WELDEBEX
{
	/// <summary>
	/// Names of the database tables, as cInvoice writes them into its SQL and DataSet lookups.
	/// </summary>
	public static class TableNames
	{
		public const string t112dok_prosjekt = "t112dok_prosjekt";
		public const string t146person = "t146person";
		public const string t151artskode = "t151artskode";
		public const string t153objektkode = "t153objektkode";
		public const string t155konteringsbilag = "t155konteringsbilag";
		public const string t156konteringselement = "t156konteringselement";
		public const string t183bilag_kopi = "t183bilag_kopi";
		public const string t24jobb_historikk = "t24jobb_historikk";
		public const string t29jobb_spesifikasjon = "t29jobb_spesifikasjon";
		public const string utstyr = "utstyr";
	}
}
