/*
 * Builds parameterised UPDATE statements for a set of code and register tables on the shared
 * activeconn object, and creates empty DataTable layouts that are added to a DataSet supplied by
 * the caller. Each Set_..._UpdateCommand method first passes its SQL text to
 * activeconn.NewUpdateCommand. It then registers one parameter per ? marker, in marker order, with
 * every call tagged "Update". Key columns in the SET list use NewParameterNew, other SET columns
 * use NewParameter, and the WHERE columns use NewParameterOld. The ..._DataSet methods add one
 * named table each, and every method in the file catches and discards all exceptions.
 */
using System;
using System.Data;
using JTLib;
using System.Windows.Forms;

namespace WELDEBEX
{
	public partial class cCodes: cObject
	{
		/// <summary>
		/// Prepares the update for t239sja_konf, keyed by the integer sjapkt_nr. The SQL has nine ?
		/// markers, filled in order by the eight SET-list calls and then the single WHERE call.
		/// </summary>
		private void Set_t239sja_konf_UpdateCommand()
		{
			// Any exception from building the command or its parameters lands in the empty catch
			// below and is dropped without rethrowing, so the caller gets no sign that preparation
			// stopped part way. Every method in this file follows the same pattern.
			try
			{

				// The ? markers carry no names, so values reach them only by the order in which
				// parameters are registered. Adding a column to this text therefore needs a
				// parameter call at the matching position, or every later value shifts by one
				// marker.
				string updateCommand = "Update t239sja_konf set sjapkt_nr = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?, sja_beskrivelse = ? where sjapkt_nr = ?";
				// The SQL is handed over before any parameter call, and the calls that follow all
				// name "Update" as their first argument.
				activeconn.NewUpdateCommand(updateCommand);

				// The key appears both in the SET list and in the WHERE clause. A row can
				// therefore receive a new sjapkt_nr while being found by the value bound to the
				// last parameter. Numeric parameters in this file are always passed with size 0.
				activeconn.NewParameterNew("Update", "sjapkt_nr", "int", 0);
				activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
				// This description is declared 4000 wide, against 255 for the language columns
				// above it.
				activeconn.NewParameter("Update", "sja_beskrivelse", "varchar2", 4000);

				// Fills the ninth and last marker, the one in the WHERE clause.
				activeconn.NewParameterOld("Update", "sjapkt_nr", "int", 0);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// Same shape as the t239sja_konf update, but keyed by the 10-character text code arsak_k,
		/// with a one-character status_k in place of the long description; nine markers.
		/// </summary>
		private void Set_t124arsak_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update t124arsak set arsak_k = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?, status_k = ? where arsak_k = ?";
				activeconn.NewUpdateCommand(updateCommand);

				// If this parameter carries "A2" and the WHERE parameter carries "A1", the
				// statement sets arsak_k to "A2" on the row whose key is "A1". If both carry the
				// same value, the key stays as it is and only the other seven columns change.
				activeconn.NewParameterNew("Update", "arsak_k", "varchar2", 10);
				activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
				activeconn.NewParameter("Update", "status_k", "varchar2", 1);

				// Declared with the same type and size as the SET-side key, so both markers
				// compare and store the same kind of value.
				activeconn.NewParameterOld("Update", "arsak_k", "varchar2", 10);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// Same nine-marker layout as t124arsak: key omstendig_k, six language descriptions,
		/// status_k, then the key again for the WHERE clause.
		/// </summary>
		private void Set_t123omstendighet_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update t123omstendighet set omstendig_k = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?, status_k = ? where omstendig_k = ?";
				activeconn.NewUpdateCommand(updateCommand);

				activeconn.NewParameterNew("Update", "omstendig_k", "varchar2", 10);
				activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
				activeconn.NewParameter("Update", "status_k", "varchar2", 1);

				activeconn.NewParameterOld("Update", "omstendig_k", "varchar2", 10);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// Smallest single-key form: three markers, filled by tema_k and tema_t in the SET list and
		/// tema_k in the WHERE clause.
		/// </summary>
		private void Set_t148tema_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update t148tema set tema_k = ?, tema_t = ? where tema_k = ?";
				activeconn.NewUpdateCommand(updateCommand);

				activeconn.NewParameterNew("Update", "tema_k", "varchar2", 10);
				activeconn.NewParameter("Update", "tema_t", "varchar2", 255);

				activeconn.NewParameterOld("Update", "tema_k", "varchar2", 10);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// Here the key kode is 30 wide and skjult_kode is a single character; four markers.
		/// </summary>
		private void Set_t151artskode_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update t151artskode set kode = ?, navn = ?, skjult_kode = ? where kode = ?";
				activeconn.NewUpdateCommand(updateCommand);

				activeconn.NewParameterNew("Update", "kode", "varchar2", 30);
				activeconn.NewParameter("Update", "navn", "varchar2", 255);
				activeconn.NewParameter("Update", "skjult_kode", "varchar2", 1);

				activeconn.NewParameterOld("Update", "kode", "varchar2", 30);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// Both columns of t186art_avg form the key, so there is no plain NewParameter call. The
		/// pair art, avgift is registered twice, first for the SET list and then for the WHERE
		/// clause, giving four markers.
		/// </summary>
		private void Set_t186art_avg_UpdateCommand()
		{
			try
			{

				// The WHERE clause matches both columns, so the last two parameters must hold the
				// current pair. With ("X","Y") there and ("X","Z") in the first two, the row
				// ("X","Y") becomes ("X","Z").
				string updateCommand = "Update t186art_avg set art = ?, avgift = ? where art = ? and avgift = ?";
				activeconn.NewUpdateCommand(updateCommand);

				activeconn.NewParameterNew("Update", "art", "varchar2", 30);
				activeconn.NewParameterNew("Update", "avgift", "varchar2", 30);

				activeconn.NewParameterOld("Update", "art", "varchar2", 30);
				activeconn.NewParameterOld("Update", "avgift", "varchar2", 30);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// sats_belop is bound as "double" with size 0. Numeric non-key columns appear only here,
		/// in t153objektkode (aar) and in t172nedetidkost (timepris1 to timepris4).
		/// </summary>
		private void Set_t152avgiftskode_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update t152avgiftskode set kode = ?, navn = ?, avg_type = ?, sats_belop = ? where kode = ?";
				activeconn.NewUpdateCommand(updateCommand);

				activeconn.NewParameterNew("Update", "kode", "varchar2", 30);
				activeconn.NewParameter("Update", "navn", "varchar2", 255);
				activeconn.NewParameter("Update", "avg_type", "varchar2", 1);
				activeconn.NewParameter("Update", "sats_belop", "double", 0);

				activeconn.NewParameterOld("Update", "kode", "varchar2", 30);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// Five SET columns plus the key give six markers. aar is an integer, while omrade_k and
		/// gruppe_k are 10-character codes.
		/// </summary>
		private void Set_t153objektkode_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update t153objektkode set kode = ?, navn = ?, omrade_k = ?, gruppe_k = ?, aar = ? where kode = ?";
				activeconn.NewUpdateCommand(updateCommand);

				activeconn.NewParameterNew("Update", "kode", "varchar2", 30);
				activeconn.NewParameter("Update", "navn", "varchar2", 255);
				activeconn.NewParameter("Update", "omrade_k", "varchar2", 10);
				activeconn.NewParameter("Update", "gruppe_k", "varchar2", 10);
				activeconn.NewParameter("Update", "aar", "int", 0);

				activeconn.NewParameterOld("Update", "kode", "varchar2", 30);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// firma_k is 30 wide, the same as the firma_k key in the t149firma update, while person_k
		/// is 10 wide.
		/// </summary>
		private void Set_t154aktivitetskode_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update t154aktivitetskode set kode = ?, navn = ?, firma_k = ?, person_k = ? where kode = ?";
				activeconn.NewUpdateCommand(updateCommand);

				activeconn.NewParameterNew("Update", "kode", "varchar2", 30);
				activeconn.NewParameter("Update", "navn", "varchar2", 255);
				activeconn.NewParameter("Update", "firma_k", "varchar2", 30);
				activeconn.NewParameter("Update", "person_k", "varchar2", 10);

				activeconn.NewParameterOld("Update", "kode", "varchar2", 30);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// Rows of t245budsjettrevisjon are identified by the integer triple aar, periode, rev. The
		/// triple is registered first as SET values, then navn and laast, then the same triple
		/// again for the WHERE clause: eight markers in all.
		/// </summary>
		private void Set_t245budsjettrevisjon_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update t245budsjettrevisjon set aar = ?, periode = ?, rev = ?, navn = ?, laast = ? where aar = ? and periode = ? and rev = ?";
				activeconn.NewUpdateCommand(updateCommand);

				// The order aar, periode, rev must be the same in both groups. Swapping two calls
				// would bind, for instance, a periode value to the aar marker, and nothing in this
				// method would detect it.
				activeconn.NewParameterNew("Update", "aar", "int", 0);
				activeconn.NewParameterNew("Update", "periode", "int", 0);
				activeconn.NewParameterNew("Update", "rev", "int", 0);
				activeconn.NewParameter("Update", "navn", "varchar2", 255);
				activeconn.NewParameter("Update", "laast", "varchar2", 1);

				activeconn.NewParameterOld("Update", "aar", "int", 0);
				activeconn.NewParameterOld("Update", "periode", "int", 0);
				activeconn.NewParameterOld("Update", "rev", "int", 0);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// Same three-marker form as t148tema, with a 10-character kode.
		/// </summary>
		private void Set_t248avskrivning_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update t248avskrivning set kode = ?, navn = ? where kode = ?";
				activeconn.NewUpdateCommand(updateCommand);

				activeconn.NewParameterNew("Update", "kode", "varchar2", 10);
				activeconn.NewParameter("Update", "navn", "varchar2", 255);

				activeconn.NewParameterOld("Update", "kode", "varchar2", 10);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// Six language descriptions and no status column, giving eight markers: key, six
		/// descriptions, key.
		/// </summary>
		private void Set_t74relasjonskode_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update t74relasjonskode set kode = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ? where kode = ?";
				activeconn.NewUpdateCommand(updateCommand);

				activeconn.NewParameterNew("Update", "kode", "varchar2", 10);
				activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);

				activeconn.NewParameterOld("Update", "kode", "varchar2", 10);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// Two-part key: kategori plus the integer indeks. The nine non-key columns sit between the
		/// two key groups: kvittype, six prompts and two one-character approval flags. That makes
		/// thirteen markers.
		/// </summary>
		private void Set_t263kvittpunkter_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update t263kvittpunkter set kategori = ?, indeks = ?, kvittype = ?, ledetekst_no = ?, ledetekst_en = ?, ledetekst_se = ?, ledetekst_de = ?, ledetekst_es = ?, ledetekst_fr = ?, godkjenn_utf = ?, godkjenn_lukk = ? where kategori = ? and indeks = ?";
				activeconn.NewUpdateCommand(updateCommand);

				activeconn.NewParameterNew("Update", "kategori", "varchar2", 10);
				activeconn.NewParameterNew("Update", "indeks", "int", 0);
				activeconn.NewParameter("Update", "kvittype", "varchar2", 10);
				activeconn.NewParameter("Update", "ledetekst_no", "varchar2", 255);
				activeconn.NewParameter("Update", "ledetekst_en", "varchar2", 255);
				activeconn.NewParameter("Update", "ledetekst_se", "varchar2", 255);
				activeconn.NewParameter("Update", "ledetekst_de", "varchar2", 255);
				activeconn.NewParameter("Update", "ledetekst_es", "varchar2", 255);
				activeconn.NewParameter("Update", "ledetekst_fr", "varchar2", 255);
				activeconn.NewParameter("Update", "godkjenn_utf", "varchar2", 1);
				activeconn.NewParameter("Update", "godkjenn_lukk", "varchar2", 1);

				activeconn.NewParameterOld("Update", "kategori", "varchar2", 10);
				activeconn.NewParameterOld("Update", "indeks", "int", 0);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// Keyed by kategori alone, unlike t263kvittpunkter, which also uses indeks. skjematype is
		/// the last SET column, so it takes the tenth marker and the WHERE kategori takes the
		/// eleventh.
		/// </summary>
		private void Set_t265kvittskjemaer_UpdateCommand()
		{
			try
			{

				// The trailing space after the final marker leaves the marker count at eleven.
				string updateCommand = "Update t265kvittskjemaer set kategori = ?, ledetekst_no = ?, ledetekst_en = ?, ledetekst_se = ?, ledetekst_de = ?, ledetekst_es = ?, ledetekst_fr = ?, godkjenn_utf = ?, godkjenn_lukk = ?, skjematype = ? where kategori = ? ";
				activeconn.NewUpdateCommand(updateCommand);

				activeconn.NewParameterNew("Update", "kategori", "varchar2", 10);
				activeconn.NewParameter("Update", "ledetekst_no", "varchar2", 255);
				activeconn.NewParameter("Update", "ledetekst_en", "varchar2", 255);
				activeconn.NewParameter("Update", "ledetekst_se", "varchar2", 255);
				activeconn.NewParameter("Update", "ledetekst_de", "varchar2", 255);
				activeconn.NewParameter("Update", "ledetekst_es", "varchar2", 255);
				activeconn.NewParameter("Update", "ledetekst_fr", "varchar2", 255);
				activeconn.NewParameter("Update", "godkjenn_utf", "varchar2", 1);
				activeconn.NewParameter("Update", "godkjenn_lukk", "varchar2", 1);
				activeconn.NewParameter("Update", "skjematype", "varchar2", 10);

				activeconn.NewParameterOld("Update", "kategori", "varchar2", 10);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// type_start is 500 wide and type_ext 3 wide; ten markers in total.
		/// </summary>
		private void Set_t113dok_type_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update t113dok_type set kode = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?, type_start = ?, type_ext = ? where kode = ?";
				activeconn.NewUpdateCommand(updateCommand);

				activeconn.NewParameterNew("Update", "kode", "varchar2", 10);
				activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
				activeconn.NewParameter("Update", "type_start", "varchar2", 500);
				activeconn.NewParameter("Update", "type_ext", "varchar2", 3);

				activeconn.NewParameterOld("Update", "kode", "varchar2", 10);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// The key of t172nedetidkost has eleven parts, kategori and k1 to k10, each 10 wide. That
		/// gives 32 markers: 21 in the SET list and 11 in the WHERE clause.
		/// </summary>
		private void Set_t172nedetidkost_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update t172nedetidkost set kategori = ?, k1 = ?, k2 = ?, k3 = ?, k4 = ?, k5 = ?, k6 = ?, k7 = ?, k8 = ?, k9 = ?, k10 = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?, timepris1 = ?, timepris2 = ?, timepris3 = ?, timepris4 = ? where kategori = ? and k1 = ? and k2 = ? and k3 = ? and k4 = ? and k5 = ? and k6 = ? and k7 = ? and k8 = ? and k9 = ? and k10 = ?";
				activeconn.NewUpdateCommand(updateCommand);

				// All eleven key columns are registered before any description so that they line
				// up with the first eleven markers of the SET list.
				activeconn.NewParameterNew("Update", "kategori", "varchar2", 10);
				activeconn.NewParameterNew("Update", "k1", "varchar2", 10);
				activeconn.NewParameterNew("Update", "k2", "varchar2", 10);
				activeconn.NewParameterNew("Update", "k3", "varchar2", 10);
				activeconn.NewParameterNew("Update", "k4", "varchar2", 10);
				activeconn.NewParameterNew("Update", "k5", "varchar2", 10);
				activeconn.NewParameterNew("Update", "k6", "varchar2", 10);
				activeconn.NewParameterNew("Update", "k7", "varchar2", 10);
				activeconn.NewParameterNew("Update", "k8", "varchar2", 10);
				activeconn.NewParameterNew("Update", "k9", "varchar2", 10);
				activeconn.NewParameterNew("Update", "k10", "varchar2", 10);
				activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
				// The four hourly price columns are bound as "double", after the six descriptions,
				// matching their place at the end of the SET list.
				activeconn.NewParameter("Update", "timepris1", "double", 0);
				activeconn.NewParameter("Update", "timepris2", "double", 0);
				activeconn.NewParameter("Update", "timepris3", "double", 0);
				activeconn.NewParameter("Update", "timepris4", "double", 0);

				// The WHERE group repeats the key in the same order, and a row matches only when
				// all eleven parts are equal. In SQL, an equality test against NULL is never true,
				// so a row with a NULL key part cannot be reached by this clause.
				activeconn.NewParameterOld("Update", "kategori", "varchar2", 10);
				activeconn.NewParameterOld("Update", "k1", "varchar2", 10);
				activeconn.NewParameterOld("Update", "k2", "varchar2", 10);
				activeconn.NewParameterOld("Update", "k3", "varchar2", 10);
				activeconn.NewParameterOld("Update", "k4", "varchar2", 10);
				activeconn.NewParameterOld("Update", "k5", "varchar2", 10);
				activeconn.NewParameterOld("Update", "k6", "varchar2", 10);
				activeconn.NewParameterOld("Update", "k7", "varchar2", 10);
				activeconn.NewParameterOld("Update", "k8", "varchar2", 10);
				activeconn.NewParameterOld("Update", "k9", "varchar2", 10);
				activeconn.NewParameterOld("Update", "k10", "varchar2", 10);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// lagring_k is followed by a 10-wide type column before the six descriptions; nine
		/// markers.
		/// </summary>
		private void Set_t32lagrings_kode_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update t32lagrings_kode set lagring_k = ?, type = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ? where lagring_k = ?";
				activeconn.NewUpdateCommand(updateCommand);

				activeconn.NewParameterNew("Update", "lagring_k", "varchar2", 10);
				activeconn.NewParameter("Update", "type", "varchar2", 10);
				activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);

				activeconn.NewParameterOld("Update", "lagring_k", "varchar2", 10);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// Key vedlhold_k plus six language descriptions: eight markers, with the key registered
		/// again last for the WHERE clause.
		/// </summary>
		private void Set_t63vedl_holds_kode_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update t63vedl_holds_kode set vedlhold_k = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ? where vedlhold_k = ?";
				activeconn.NewUpdateCommand(updateCommand);

				activeconn.NewParameterNew("Update", "vedlhold_k", "varchar2", 10);
				activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);

				activeconn.NewParameterOld("Update", "vedlhold_k", "varchar2", 10);


			}
			catch (Exception e) {  }
		}





		/// <summary>
		/// Updates contact data in t18instans. Twelve SET columns plus the key in the WHERE clause
		/// make thirteen markers, and instinfo_t allows 1900 characters.
		/// </summary>
		private void Set_t18instans_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update t18instans set inst_k = ?, instnavn = ?, refpers = ?, adr_t1 = ?, adr_t2 = ?, adr_t3 = ?, adr_t4 = ?, telefon = ?, telefax = ?, telex = ?, mobil_tlf = ?, instinfo_t = ? where inst_k = ?";
				activeconn.NewUpdateCommand(updateCommand);

				activeconn.NewParameterNew("Update", "inst_k", "varchar2", 10);
				activeconn.NewParameter("Update", "instnavn", "varchar2", 255);
				activeconn.NewParameter("Update", "refpers", "varchar2", 255);
				activeconn.NewParameter("Update", "adr_t1", "varchar2", 255);
				activeconn.NewParameter("Update", "adr_t2", "varchar2", 255);
				activeconn.NewParameter("Update", "adr_t3", "varchar2", 255);
				activeconn.NewParameter("Update", "adr_t4", "varchar2", 255);
				activeconn.NewParameter("Update", "telefon", "varchar2", 255);
				activeconn.NewParameter("Update", "telefax", "varchar2", 255);
				activeconn.NewParameter("Update", "telex", "varchar2", 255);
				activeconn.NewParameter("Update", "mobil_tlf", "varchar2", 255);
				activeconn.NewParameter("Update", "instinfo_t", "varchar2", 1900);

				activeconn.NewParameterOld("Update", "inst_k", "varchar2", 10);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// status is a single character placed right after the key, ahead of the six descriptions,
		/// in both the SQL and the calls.
		/// </summary>
		private void Set_t228arbeidsordre_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update t228arbeidsordre set kode = ?, status = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ? where kode = ?";
				activeconn.NewUpdateCommand(updateCommand);

				activeconn.NewParameterNew("Update", "kode", "varchar2", 10);
				activeconn.NewParameter("Update", "status", "varchar2", 1);
				activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);

				activeconn.NewParameterOld("Update", "kode", "varchar2", 10);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// Public, unlike most of the update builders here. Both columns form the key:
		/// agresso_arbordrenr, 30 wide, and the integer objectid. The pair therefore appears in the
		/// SET list and again in the WHERE clause, for four markers.
		/// </summary>
		public void Set_kobl_arbordr_omr_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update kobl_arbordr_omr set agresso_arbordrenr = ?, objectid = ? where agresso_arbordrenr = ? and objectid = ?";
				activeconn.NewUpdateCommand(updateCommand);

				activeconn.NewParameterNew("Update", "agresso_arbordrenr", "varchar2", 30);
				// NewParameterNew is used for both columns because each is part of the key.
				activeconn.NewParameterNew("Update", "objectid", "int", 0);

				activeconn.NewParameterOld("Update", "agresso_arbordrenr", "varchar2", 30);
				activeconn.NewParameterOld("Update", "objectid", "int", 0);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// Public. firma_k is the 30-wide key, postnr is 10 wide and merknad allows 2000
		/// characters; thirteen markers.
		/// </summary>
		public void Set_t149firma_UpdateCommand()
		{
			try
			{

				string updateCommand = "Update t149firma set firma_k = ?, firma_navn = ?, firma_t = ?, telefon = ?, web_adresse = ?, telefax = ?, postnr = ?, poststed = ?, land = ?, besoksadr = ?, kundenr = ?, merknad = ? where firma_k = ?";
				activeconn.NewUpdateCommand(updateCommand);

				activeconn.NewParameterNew("Update", "firma_k", "varchar2", 30);
				activeconn.NewParameter("Update", "firma_navn", "varchar2", 255);
				activeconn.NewParameter("Update", "firma_t", "varchar2", 255);
				activeconn.NewParameter("Update", "telefon", "varchar2", 255);
				activeconn.NewParameter("Update", "web_adresse", "varchar2", 255);
				activeconn.NewParameter("Update", "telefax", "varchar2", 255);
				activeconn.NewParameter("Update", "postnr", "varchar2", 10);
				activeconn.NewParameter("Update", "poststed", "varchar2", 255);
				activeconn.NewParameter("Update", "land", "varchar2", 255);
				activeconn.NewParameter("Update", "besoksadr", "varchar2", 255);
				activeconn.NewParameter("Update", "kundenr", "varchar2", 255);
				activeconn.NewParameter("Update", "merknad", "varchar2", 2000);

				activeconn.NewParameterOld("Update", "firma_k", "varchar2", 30);


			}
			catch (Exception e) {  }
		}

		/// <summary>
		/// Builds an empty, in-memory table for one of several code tables chosen by name. Every
		/// name gets kode plus six language descriptions, all strings, and some names add further
		/// columns. No rows are loaded here.
		/// </summary>
		private void codetable_DataSet(ref DataSet ds_object, string s_tablename)
		{
			try
			{
				// The table takes its name straight from s_tablename, so the DataSet can hold one
				// such table per distinct name.
				DataTable table = new DataTable(s_tablename);

				table.Columns.Add(new DataColumn("kode", typeof(System.String)));
				table.Columns.Add(new DataColumn("beskrivelse_no", typeof(System.String)));
				table.Columns.Add(new DataColumn("beskrivelse_en", typeof(System.String)));
				table.Columns.Add(new DataColumn("beskrivelse_se", typeof(System.String)));
				table.Columns.Add(new DataColumn("beskrivelse_de", typeof(System.String)));
				table.Columns.Add(new DataColumn("beskrivelse_es", typeof(System.String)));
				table.Columns.Add(new DataColumn("beskrivelse_fr", typeof(System.String)));

				// These are exact string comparisons. These four names gain five extra string
				// columns, twelve in all, while a name that differs only in letter case gets just
				// the seven base columns.
				if (s_tablename == "t116feilmode" || s_tablename == "t117feilaarsak" || s_tablename == "t169funksjoner" || s_tablename == "t170funksjonsfeil")
				{
					table.Columns.Add(new DataColumn("rcmkat", typeof(System.String)));
					table.Columns.Add(new DataColumn("godkjent", typeof(System.String)));
					table.Columns.Add(new DataColumn("opprettet_av", typeof(System.String)));
					table.Columns.Add(new DataColumn("kommentar", typeof(System.String)));
                    table.Columns.Add(new DataColumn("utstyr", typeof(System.String)));
				}
                else if (s_tablename == "hazopledeord")
                {
                    // "hazopledeord" gains a single type column. Any other name keeps just the
                    // seven base columns.
                    table.Columns.Add(new DataColumn("type", typeof(System.String)));
                }
				// ds_object is changed in place rather than replaced. If the DataSet already holds
				// a table with this name, Tables.Add throws; the catch drops that exception and
				// the existing table stays as it was.
				ds_object.Tables.Add(table);
			}
			catch (Exception e) { }
		}

        /// <summary>
        /// Same pattern as the code tables, but the first column is utstyr_k and a kategori column
        /// follows the descriptions: eight string columns.
        /// </summary>
        private void t77utstyr_type_DataSet(ref DataSet ds_object)
        {
            try
            {
                // The table name is fixed, so a second call on the same DataSet hits the
                // duplicate-name case and leaves the first table in place.
                DataTable table = new DataTable("t77utstyr_type");

                table.Columns.Add(new DataColumn("utstyr_k", typeof(System.String)));
                table.Columns.Add(new DataColumn("beskrivelse_no", typeof(System.String)));
                table.Columns.Add(new DataColumn("beskrivelse_en", typeof(System.String)));
                table.Columns.Add(new DataColumn("beskrivelse_se", typeof(System.String)));
                table.Columns.Add(new DataColumn("beskrivelse_de", typeof(System.String)));
                table.Columns.Add(new DataColumn("beskrivelse_es", typeof(System.String)));
                table.Columns.Add(new DataColumn("beskrivelse_fr", typeof(System.String)));
                table.Columns.Add(new DataColumn("kategori", typeof(System.String)));


                ds_object.Tables.Add(table);
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// kode, six descriptions and prioritet, all typed as strings. Sorting on prioritet
        /// therefore compares text, which puts "10" before "9".
        /// </summary>
        private void t268personsikkerhet_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable table = new DataTable("t268personsikkerhet");

                table.Columns.Add(new DataColumn("kode", typeof(System.String)));
                table.Columns.Add(new DataColumn("beskrivelse_no", typeof(System.String)));
                table.Columns.Add(new DataColumn("beskrivelse_en", typeof(System.String)));
                table.Columns.Add(new DataColumn("beskrivelse_se", typeof(System.String)));
                table.Columns.Add(new DataColumn("beskrivelse_de", typeof(System.String)));
                table.Columns.Add(new DataColumn("beskrivelse_es", typeof(System.String)));
                table.Columns.Add(new DataColumn("beskrivelse_fr", typeof(System.String)));
                table.Columns.Add(new DataColumn("prioritet", typeof(System.String)));


                ds_object.Tables.Add(table);
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Static, so it can be called without a cCodes instance. The column layout comes from
        /// HelpClasses.CreateDataTable rather than from this file.
        /// </summary>
        public static void t146person_DataSet(ref System.Data.DataSet ds_object)
        {
            try
            {
                DataTable table = HelpClasses.CreateDataTable("t146person");
                ds_object.Tables.Add(table);
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// The personnel category table has ten columns.
        /// </summary>
        private void t41personell_kategori_DataSet(ref System.Data.DataSet ds_object)
        {
            try
            {
                DataTable table = new DataTable("t41personell_kategori");

                table.Columns.Add(new DataColumn("perskat_k", typeof(System.String)));
                table.Columns.Add(new DataColumn("beskrivelse_no", typeof(System.String)));
                table.Columns.Add(new DataColumn("beskrivelse_en", typeof(System.String)));
                table.Columns.Add(new DataColumn("beskrivelse_se", typeof(System.String)));
                table.Columns.Add(new DataColumn("beskrivelse_de", typeof(System.String)));
                table.Columns.Add(new DataColumn("beskrivelse_es", typeof(System.String)));
                table.Columns.Add(new DataColumn("beskrivelse_fr", typeof(System.String)));
                // pris is the only Int32 column here, so rows must give it a whole number, while
                // intern_time and status are strings.
                table.Columns.Add(new DataColumn("pris", typeof(System.Int32)));
                table.Columns.Add(new DataColumn("intern_time", typeof(System.String)));
                table.Columns.Add(new DataColumn("status", typeof(System.String)));


                ds_object.Tables.Add(table);
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Seventeen columns, all strings except the Int32 objectid, which sits right after the
        /// supplier name.
        /// </summary>
        private void t33leverandor_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable table = new DataTable("t33leverandor");

                table.Columns.Add(new DataColumn("lev_k", typeof(System.String)));
                table.Columns.Add(new DataColumn("levnavn", typeof(System.String)));
                table.Columns.Add(new DataColumn("objectid", typeof(System.Int32)));
                table.Columns.Add(new DataColumn("refperson", typeof(System.String)));
                table.Columns.Add(new DataColumn("adr_t1", typeof(System.String)));
                table.Columns.Add(new DataColumn("adr_t2", typeof(System.String)));
                table.Columns.Add(new DataColumn("adr_t3", typeof(System.String)));
                table.Columns.Add(new DataColumn("adr_t4", typeof(System.String)));
                table.Columns.Add(new DataColumn("telefon", typeof(System.String)));
                table.Columns.Add(new DataColumn("telefax", typeof(System.String)));
                table.Columns.Add(new DataColumn("telex", typeof(System.String)));
                table.Columns.Add(new DataColumn("mobil_tlf", typeof(System.String)));
                table.Columns.Add(new DataColumn("merknad", typeof(System.String)));
                table.Columns.Add(new DataColumn("lev_url", typeof(System.String)));
                table.Columns.Add(new DataColumn("orgnr", typeof(System.String)));
                table.Columns.Add(new DataColumn("godkjent", typeof(System.String)));
                table.Columns.Add(new DataColumn("kategori", typeof(System.String)));


                ds_object.Tables.Add(table);
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Only three string columns: prosj_ref, prosj_navn and status.
        /// </summary>
        private void t112dok_prosjekt_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable table = new DataTable("t112dok_prosjekt");

                table.Columns.Add(new DataColumn("prosj_ref", typeof(System.String)));
                table.Columns.Add(new DataColumn("prosj_navn", typeof(System.String)));
                table.Columns.Add(new DataColumn("status", typeof(System.String)));
                ds_object.Tables.Add(table);
            }
            catch (Exception e) { }
        }
	}
}
