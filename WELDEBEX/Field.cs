/*
 * Gathers the column names used in SQL text and DataRow indexing as compile-time string constants,
 * so every reference uses one spelling. Each constant's value is its own identifier, in lower
 * case.
 */
namespace WELDEBEX
{
	/// <summary>
	/// Names of the database columns, as cInvoice writes them into its SQL and DataRow lookups.
	/// </summary>
	public static class Field
	{
		/// <summary>
		/// Being const, these values are copied into calling code when that code is compiled, so
		/// changing a value takes effect in other assemblies only after they are rebuilt.
		/// </summary>
		public const string aar = "aar";
		public const string ansv_kode = "ansv_kode";
		public const string att_kode = "att_kode";
		public const string avtale_objectid = "avtale_objectid";
		/// <summary>
		/// bestref_k and bestref_k_indeks are two separate column names; the second is not built
		/// from the first at run time.
		/// </summary>
		public const string bestref_k = "bestref_k";
		public const string bestref_k_indeks = "bestref_k_indeks";
		public const string bilaglopenr = "bilaglopenr";
		public const string bilagsdato = "bilagsdato";
		public const string bilagsnummer = "bilagsnummer";
		public const string brukerid = "brukerid";
		public const string dato_for_status = "dato_for_status";
		public const string fakturabelop = "fakturabelop";
		public const string firma_k = "firma_k";
		public const string firma_k_ga_til = "firma_k_ga_til";
		public const string firma_k_saksbeh = "firma_k_saksbeh";
		public const string forfallsdato = "forfallsdato";
		public const string godkjenn = "godkjenn";
		public const string jobt_kode = "jobt_kode";
		public const string jobt_objectid = "jobt_objectid";
		public const string kategori = "kategori";
		public const string kode = "kode";
		public const string kontref_k = "kontref_k";
		public const string kopi_til = "kopi_til";
		public const string mottaker = "mottaker";
		public const string navn = "navn";
		/// <summary>
		/// objectid and objid name two different columns despite the similar spelling, so picking
		/// the wrong constant silently addresses another key.
		/// </summary>
		public const string objectid = "objectid";
		public const string objekt_kode = "objekt_kode";
		public const string objid = "objid";
		public const string omrade_k = "omrade_k";
		public const string person_k = "person_k";
		public const string person_k_ga_til = "person_k_ga_til";
		public const string person_k_saksbeh = "person_k_saksbeh";
		public const string person_t = "person_t";
		public const string prosj_ref = "prosj_ref";
		public const string saksbeh = "saksbeh";
		public const string searchdato = "searchdato";
		public const string searchkategori = "searchkategori";
		public const string searchtype = "searchtype";
		public const string skjult_kode = "skjult_kode";
		public const string status = "status";
		public const string tekst = "tekst";
		public const string type = "type";
	}
}
