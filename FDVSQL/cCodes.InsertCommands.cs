/*
 * Builds parameterised insert and update statements for a set of code and register tables, with
 * one method per table. Each method passes its SQL text to activeconn and then declares one
 * parameter for each placeholder. Every statement uses unnamed ? placeholders, so the column order
 * in the text and the order of the parameter calls must match exactly. The insert methods take no
 * arguments, while Set_codetable_UpdateCommand chooses one of three column layouts from the table
 * name it is given. Each method wraps its work in a try with an empty catch, so an exception while
 * building a command ends the method without reaching the caller.
 */
using System;

namespace FDVSQL
{
	public partial class cCodes : cObject
	{
		#region comment
		/// <summary>
		/// Dynamically sets the cSQLManager.InsertCommand SqlCommand based on the table cSQLManager.CodeSource.TableName.
		/// </summary>
		#endregion

		private void Set_t33leverandor_InsertCommand()
		{
			// If NewInsertCommand or any NewParameter call throws, the empty catch below takes the
			// exception, the remaining NewParameter calls are skipped and the method returns
			// normally.
			try
			{
				// Seventeen columns and seventeen placeholders. The two string pieces are
				// concatenated into a single statement before use, and the comma that ends the
				// first piece keeps the joined column list valid.
				string sqlInsert = "insert into t33leverandor (lev_k, levnavn, objectid, refperson, adr_t1, adr_t2, adr_t3, adr_t4, telefon, telefax, telex, mobil_tlf," + " merknad, lev_url, orgnr, godkjent, kategori) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				// Each following NewParameter call passes "Insert" as its first argument, in the
				// same way that the update methods further down pass "Update" after calling
				// NewUpdateCommand.
				activeconn.NewInsertCommand( sqlInsert);
				// Parameters are declared in the same order as the column list, so lev_k binds to
				// the first ? and kategori to the seventeenth. Each call gives the column name, a
				// database type name and a size.
				activeconn.NewParameter("Insert", "lev_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "levnavn", "varchar2", 255);
				// objectid is the only integer column in this insert. Numeric parameters in this
				// file pass 0 as the size, while varchar2 parameters pass a length.
				activeconn.NewParameter("Insert", "objectid", "int", 0);
				activeconn.NewParameter("Insert", "refperson", "varchar2", 255);
				activeconn.NewParameter("Insert", "adr_t1", "varchar2", 255);
				activeconn.NewParameter("Insert", "adr_t2", "varchar2", 255);
				activeconn.NewParameter("Insert", "adr_t3", "varchar2", 255);
				activeconn.NewParameter("Insert", "adr_t4", "varchar2", 255);
				activeconn.NewParameter("Insert", "telefon", "varchar2", 255);
				activeconn.NewParameter("Insert", "telefax", "varchar2", 255);
				activeconn.NewParameter("Insert", "telex", "varchar2", 255);
				activeconn.NewParameter("Insert", "mobil_tlf", "varchar2", 255);
				// merknad is declared with size 2000, larger than the 255 used for most text
				// columns in this method.
				activeconn.NewParameter("Insert", "merknad", "varchar2", 2000);
				activeconn.NewParameter("Insert", "lev_url", "varchar2", 255);
				activeconn.NewParameter("Insert", "orgnr", "varchar2", 10);
				// godkjent and kategori are declared with size 1 and are the last two
				// placeholders.
				activeconn.NewParameter("Insert", "godkjent", "varchar2", 1);
				activeconn.NewParameter("Insert", "kategori", "varchar2", 1);

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t112dok_prosjekt_InsertCommand()
		{
			try
			{
				// Five placeholders are bound by the five calls below in column order. If two
				// calls with the same type were swapped, values would go into the wrong columns
				// and nothing here would report it.
				string sqlInsert = "insert into t112dok_prosjekt (prosj_ref, prosj_navn, status, konto, tilgjengelig_i) values (?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "prosj_ref", "varchar2", 30);
				activeconn.NewParameter("Insert", "prosj_navn", "varchar2", 255);
				activeconn.NewParameter("Insert", "status", "varchar2", 1);
				activeconn.NewParameter("Insert", "konto", "varchar2", 30);
				activeconn.NewParameter("Insert", "tilgjengelig_i", "varchar2", 30);

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t127klassifisering_InsertCommand()
		{
			try
			{
				// Seven placeholders: the key viktig_k, then the six beskrivelse_ columns that
				// recur in most tables in this file, always in the order no, en, se, de, es, fr.
				string sqlInsert = "insert into t127klassifisering (viktig_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr)" + " values (?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "viktig_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t220jobbspes_kode_InsertCommand()
		{
			try
			{
				// Eight columns: the key kode, six beskrivelse_ texts, then prosj_ref. Here
				// prosj_ref has size 18, while Set_t112dok_prosjekt_InsertCommand uses 30 for a
				// column of the same name.
				string sqlInsert = "insert into t220jobbspes_kode (kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, prosj_ref) values (?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "kode", "varchar2", 10);
				activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
				activeconn.NewParameter("Insert", "prosj_ref", "varchar2", 18);

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t23jobb_kategori_InsertCommand()
		{
			try
			{
				// Nine placeholders. The last two, status and indeks, are a one-character text and
				// an integer, and they are declared in that order at the end of the parameter
				// list.
				string sqlInsert = "insert into t23jobb_kategori (jobbkat_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, status, indeks) values (?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "jobbkat_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
				activeconn.NewParameter("Insert", "status", "varchar2", 1);
				activeconn.NewParameter("Insert", "indeks", "int", 0);

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t239sja_konf_InsertCommand()
		{
			try
			{
				// Here the key sjapkt_nr is an integer rather than text. sja_beskrivelse takes
				// size 4000, the largest size declared in this file.
				string sqlInsert = "insert into t239sja_konf (sjapkt_nr, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, sja_beskrivelse) values (?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "sjapkt_nr", "int", 0);
				activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
				activeconn.NewParameter("Insert", "sja_beskrivelse", "varchar2", 4000);

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t124arsak_InsertCommand()
		{
			try
			{
				// Same layout as Set_t123omstendighet_InsertCommand apart from the key column: a
				// ten-character key, six beskrivelse_ texts and a one-character status_k, for
				// eight placeholders.
				string sqlInsert = "insert into t124arsak (arsak_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, status_k) values (?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "arsak_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
				activeconn.NewParameter("Insert", "status_k", "varchar2", 1);

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t123omstendighet_InsertCommand()
		{
			try
			{
				// Same eight-column shape as the t124arsak insert above, with omstendig_k as the
				// key.
				string sqlInsert = "insert into t123omstendighet (omstendig_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, status_k) values (?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "omstendig_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
				activeconn.NewParameter("Insert", "status_k", "varchar2", 1);

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t148tema_InsertCommand()
		{
			try
			{
				// One of the two-column inserts, with a ten-character key and a 255-character text
				// bound to the two placeholders in that order.
				string sqlInsert = "insert into t148tema (tema_k, tema_t) values (?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "tema_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "tema_t", "varchar2", 255);

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t151artskode_InsertCommand()
		{
			try
			{
				// Three columns. skjult_kode is declared with size 1 and is the last placeholder.
				string sqlInsert = "insert into t151artskode (kode, navn, skjult_kode) values (?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "kode", "varchar2", 30);
				activeconn.NewParameter("Insert", "navn", "varchar2", 255);
				activeconn.NewParameter("Insert", "skjult_kode", "varchar2", 1);

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t186art_avg_InsertCommand()
		{
			try
			{
				// Both columns are varchar2 with size 30, the same size used for kode in
				// Set_t151artskode_InsertCommand and Set_t152avgiftskode_InsertCommand.
				string sqlInsert = "insert into t186art_avg (art, avgift) values (?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "art", "varchar2", 30);
				activeconn.NewParameter("Insert", "avgift", "varchar2", 30);
			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t152avgiftskode_InsertCommand()
		{
			try
			{
				// Four placeholders. The fourth, sats_belop, is the only numeric column in this
				// insert.
				string sqlInsert = "insert into t152avgiftskode (kode, navn, avg_type, sats_belop) values (?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "kode", "varchar2", 30);
				activeconn.NewParameter("Insert", "navn", "varchar2", 255);
				activeconn.NewParameter("Insert", "avg_type", "varchar2", 1);
				// Declared with the type name double and size 0, as every non-text parameter in
				// this file is given size 0.
				activeconn.NewParameter("Insert", "sats_belop", "double", 0);

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t153objektkode_InsertCommand()
		{
			try
			{
				// Five placeholders. aar is the fifth and last and is bound as int, after the two
				// ten-character codes omrade_k and gruppe_k.
				string sqlInsert = "insert into t153objektkode (kode, navn, omrade_k, gruppe_k, aar) values (?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "kode", "varchar2", 30);
				activeconn.NewParameter("Insert", "navn", "varchar2", 255);
				activeconn.NewParameter("Insert", "omrade_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "gruppe_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "aar", "int", 0);

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t154aktivitetskode_InsertCommand()
		{
			try
			{
				// firma_k uses size 30, the same as firma_k in Set_t149firma_InsertCommand, while
				// person_k uses 10.
				string sqlInsert = "insert into t154aktivitetskode (kode, navn, firma_k, person_k) values (?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "kode", "varchar2", 30);
				activeconn.NewParameter("Insert", "navn", "varchar2", 255);
				activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
				activeconn.NewParameter("Insert", "person_k", "varchar2", 10);
			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t245budsjettrevisjon_InsertCommand()
		{
			try
			{
				// The first three columns aar, periode and rev are integers. The calls below
				// declare int, int, int, varchar2, varchar2 to follow the column list.
				string sqlInsert = "insert into t245budsjettrevisjon (aar, periode, rev, navn, laast) values (?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "aar", "int", 0);
				activeconn.NewParameter("Insert", "periode", "int", 0);
				activeconn.NewParameter("Insert", "rev", "int", 0);
				activeconn.NewParameter("Insert", "navn", "varchar2", 255);
				activeconn.NewParameter("Insert", "laast", "varchar2", 1);
			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t248avskrivning_InsertCommand()
		{
			try
			{
				// Two columns: a ten-character kode and a 255-character navn.
				string sqlInsert = "insert into t248avskrivning (kode, navn) values (?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "kode", "varchar2", 10);
				activeconn.NewParameter("Insert", "navn", "varchar2", 255);
			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t74relasjonskode_InsertCommand()
		{
			try
			{
				// Seven placeholders: kode followed by the six beskrivelse_ columns, with no
				// status or extra field.
				string sqlInsert = "insert into t74relasjonskode (kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr) values (?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "kode", "varchar2", 10);
				activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t263kvittpunkter_InsertCommand()
		{
			try
			{
				// Eleven placeholders: kategori, the integer indeks, kvittype, six ledetekst_
				// texts, then the two one-character flags godkjenn_utf and godkjenn_lukk.
				string sqlInsert = "insert into t263kvittpunkter (kategori, indeks, kvittype, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, godkjenn_utf, godkjenn_lukk) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
				activeconn.NewParameter("Insert", "indeks", "int", 0);
				activeconn.NewParameter("Insert", "kvittype", "varchar2", 10);
				activeconn.NewParameter("Insert", "ledetekst_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "ledetekst_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "ledetekst_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "ledetekst_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "ledetekst_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "ledetekst_fr", "varchar2", 255);
				activeconn.NewParameter("Insert", "godkjenn_utf", "varchar2", 1);
				activeconn.NewParameter("Insert", "godkjenn_lukk", "varchar2", 1);

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t265kvittskjemaer_InsertCommand()
		{
			try
			{
				// Follows the t263kvittpunkter layout without indeks and kvittype, with skjematype
				// added after the two flags, for ten placeholders.
				string sqlInsert = "insert into t265kvittskjemaer (kategori, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, godkjenn_utf, godkjenn_lukk, skjematype) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
				activeconn.NewParameter("Insert", "ledetekst_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "ledetekst_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "ledetekst_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "ledetekst_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "ledetekst_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "ledetekst_fr", "varchar2", 255);
				activeconn.NewParameter("Insert", "godkjenn_utf", "varchar2", 1);
				activeconn.NewParameter("Insert", "godkjenn_lukk", "varchar2", 1);
				activeconn.NewParameter("Insert", "skjematype", "varchar2", 10);

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t113dok_type_InsertCommand()
		{
			try
			{
				// Nine placeholders. After the six description texts come type_start with size 500
				// and type_ext with size 3.
				string sqlInsert = "insert into t113dok_type (kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, type_start, type_ext) values (?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "kode", "varchar2", 10);
				activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
				activeconn.NewParameter("Insert", "type_start", "varchar2", 500);
				activeconn.NewParameter("Insert", "type_ext", "varchar2", 3);


			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t172nedetidkost_InsertCommand()
		{
			try
			{
				// Twenty-one columns over three concatenated pieces. kategori plus k1 to k10 makes
				// 11, the six beskrivelse_ texts bring it to 17, and timepris1 to timepris4 make
				// 21, matching the 21 placeholders and 21 NewParameter calls. The pieces join as
				// "k10,beskrivelse_no" with no space, which the comma-separated list accepts.
				string sqlInsert = "insert into t172nedetidkost (kategori, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10," + "beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr," + " timepris1, timepris2, timepris3, timepris4) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?,?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				// The ten k columns all share size 10 with kategori. Their calls must stay in
				// numeric order to line up with k1 to k10 in the text.
				activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
				activeconn.NewParameter("Insert", "k1", "varchar2", 10);
				activeconn.NewParameter("Insert", "k2", "varchar2", 10);
				activeconn.NewParameter("Insert", "k3", "varchar2", 10);
				activeconn.NewParameter("Insert", "k4", "varchar2", 10);
				activeconn.NewParameter("Insert", "k5", "varchar2", 10);
				activeconn.NewParameter("Insert", "k6", "varchar2", 10);
				activeconn.NewParameter("Insert", "k7", "varchar2", 10);
				activeconn.NewParameter("Insert", "k8", "varchar2", 10);
				activeconn.NewParameter("Insert", "k9", "varchar2", 10);
				activeconn.NewParameter("Insert", "k10", "varchar2", 10);
				activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
				// The four timepris columns are the only double parameters in this method and
				// close the list, so they bind to the last four placeholders.
				activeconn.NewParameter("Insert", "timepris1", "double", 0);
				activeconn.NewParameter("Insert", "timepris2", "double", 0);
				activeconn.NewParameter("Insert", "timepris3", "double", 0);
				activeconn.NewParameter("Insert", "timepris4", "double", 0);
			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t32lagrings_kode_InsertCommand()
		{
			try
			{
				// Eight placeholders. The column type comes second, between lagring_k and the
				// description texts, so its NewParameter call must stay second too.
				string sqlInsert = "insert into t32lagrings_kode (lagring_k, type, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es," + " beskrivelse_fr) values (?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "lagring_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "type", "varchar2", 10);
				activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t63vedl_holds_kode_InsertCommand()
		{
			try
			{
				// Seven placeholders: vedlhold_k followed by the six beskrivelse_ columns, and the
				// text is split in two pieces before beskrivelse_fr.
				string sqlInsert = "insert into t63vedl_holds_kode (vedlhold_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es," + " beskrivelse_fr) values (?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "vedlhold_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t18instans_InsertCommand()
		{
			try
			{
				// Twelve columns. The contact and address columns match the same-named ones in
				// Set_t33leverandor_InsertCommand, but the free-text column is instinfo_t with
				// size 1900, and refpers is spelled without the trailing "on" used in the supplier
				// table.
				string sqlInsert = "insert into t18instans (inst_k, instnavn, refpers, adr_t1, adr_t2, adr_t3, adr_t4, telefon, telefax, telex, mobil_tlf, instinfo_t)" + " values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "inst_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "instnavn", "varchar2", 255);
				activeconn.NewParameter("Insert", "refpers", "varchar2", 255);
				activeconn.NewParameter("Insert", "adr_t1", "varchar2", 255);
				activeconn.NewParameter("Insert", "adr_t2", "varchar2", 255);
				activeconn.NewParameter("Insert", "adr_t3", "varchar2", 255);
				activeconn.NewParameter("Insert", "adr_t4", "varchar2", 255);
				activeconn.NewParameter("Insert", "telefon", "varchar2", 255);
				activeconn.NewParameter("Insert", "telefax", "varchar2", 255);
				activeconn.NewParameter("Insert", "telex", "varchar2", 255);
				activeconn.NewParameter("Insert", "mobil_tlf", "varchar2", 255);
				activeconn.NewParameter("Insert", "instinfo_t", "varchar2", 1900);

			}
			catch (Exception nosave)
			{
		
			}
		}

      
		 private void Set_t228arbeidsordre_InsertCommand()
		{
			try
			{

				// Eight placeholders: kode, a one-character status, then the six beskrivelse_
				// texts. status comes before the descriptions here, unlike the tables where the
				// status column is last.
				string sqlInsert = "insert into t228arbeidsordre (kode, status, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr) values (?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "kode", "varchar2", 10);
				activeconn.NewParameter("Insert", "status", "varchar2", 1);
				activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);

			}
			catch (Exception nosave)
			{
		
			}
		}

		/// <summary>
		/// Unlike most methods in this file, this one is public, so code outside cCodes can build
		/// this insert command directly.
		/// </summary>
		public void Set_kobl_arbordr_omr_InsertCommand()
		{
			try
			{
				// Two columns. objectid is bound as int, like objectid in
				// Set_t33leverandor_InsertCommand.
				string sqlInsert = "insert into kobl_arbordr_omr (agresso_arbordrenr, objectid) values (?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "agresso_arbordrenr", "varchar2", 30);
				activeconn.NewParameter("Insert", "objectid", "int", 0);
				
			}
			catch (Exception nosave)
			{

			}
		}

		/// <summary>
		/// Public like Set_kobl_arbordr_omr_InsertCommand, so it can be called from outside the
		/// class.
		/// </summary>
		public void Set_t149firma_InsertCommand()
		{
			try
			{
				// Twelve columns. postnr has size 10, and merknad has size 2000 as in the supplier
				// insert.
				string sqlInsert = "Insert into t149firma (firma_k, firma_navn, firma_t, telefon, web_adresse, telefax, postnr, poststed, land, besoksadr, kundenr, merknad) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
				activeconn.NewParameter("Insert", "firma_navn", "varchar2", 255);
				activeconn.NewParameter("Insert", "firma_t", "varchar2", 255);
				activeconn.NewParameter("Insert", "telefon", "varchar2", 255);
				activeconn.NewParameter("Insert", "web_adresse", "varchar2", 255);
				activeconn.NewParameter("Insert", "telefax", "varchar2", 255);
				activeconn.NewParameter("Insert", "postnr", "varchar2", 10);
				activeconn.NewParameter("Insert", "poststed", "varchar2", 255);
				activeconn.NewParameter("Insert", "land", "varchar2", 255);
				activeconn.NewParameter("Insert", "besoksadr", "varchar2", 255);
				activeconn.NewParameter("Insert", "kundenr", "varchar2", 255);
				activeconn.NewParameter("Insert", "merknad", "varchar2", 2000);
			}
			catch (Exception nosave)
			{

			}
		}

		#region comment
		/// <summary>
		/// Dynamically sets the 'SqlCommand UpdateCommand' command based on the database 'table s_tablename'.
		/// </summary>
		/// <param name="s_tablename">CodeSource.TableName</param>
		#endregion

		private void Set_codetable_UpdateCommand( string s_tablename )
		{
			try
			{
				// Every branch of the if/else chain below assigns sqlUpdate, so it always holds
				// text before NewUpdateCommand is called.
				string sqlUpdate;

				// The table name selects one of three layouts. The four listed tables get 13
				// placeholders, hazopledeord gets 9, and any other name gets 8. For example,
				// t117feilaarsak gets kode, six beskrivelse_ columns, rcmkat, godkjent,
				// opprettet_av, kommentar and utstyr in the set list, plus kode in the where
				// clause.
				if (s_tablename == "t116feilmode"     ||
					s_tablename == "t117feilaarsak"   ||
					s_tablename == "t169funksjoner"   ||
					s_tablename == "t170funksjonsfeil"   )
				{
					// The table name is concatenated into the text because identifiers can't be
					// bound through ? placeholders. Only column values go through parameters.
					sqlUpdate = "Update " + s_tablename +
						" set kode = ?" +
						", beskrivelse_no = ?" +
						", beskrivelse_en = ?" +
						", beskrivelse_se = ?" +
						", beskrivelse_de = ?" +
						", beskrivelse_es = ?" +
						", beskrivelse_fr = ?" +
						", rcmkat = ?" +
						", godkjent = ?" +
						", opprettet_av = ?" +
						", kommentar = ?" +
						", utstyr = ?" +
						" where kode = ?";
				}
				else if ( s_tablename == "hazopledeord" )
				{
					sqlUpdate = "Update " + s_tablename +
						" set kode = ?" +
						", beskrivelse_no = ?" +
						", beskrivelse_en = ?" +
						", beskrivelse_se = ?" +
						", beskrivelse_de = ?" +
						", beskrivelse_es = ?" +
						", beskrivelse_fr = ?" +
						", type = ?" +
						" where kode = ?";
				}
				else
				{
					// Default layout. It assumes that the table named by s_tablename has a kode
					// column and the six beskrivelse_ columns.
					sqlUpdate = "Update " + s_tablename +
						" set kode = ?" +
						", beskrivelse_no = ?" +
						", beskrivelse_en = ?" +
						", beskrivelse_se = ?" +
						", beskrivelse_de = ?" +
						", beskrivelse_es = ?" +
						", beskrivelse_fr = ?" +
						" where kode = ?";
				}

				// The parameters shared by all three layouts come first, in the same order as the
				// start of every set list.
				activeconn.NewUpdateCommand( sqlUpdate );
				// The set-clause kode is declared with NewParameterNew. The where-clause kode is
				// declared last with NewParameterOld, matching the first and last placeholders of
				// each layout.
				activeconn.NewParameterNew( "Update", "kode" , "varchar2", 10 );
				activeconn.NewParameter( "Update", "beskrivelse_no", "varchar2", 255 );
				activeconn.NewParameter( "Update", "beskrivelse_en", "varchar2", 255 );
				activeconn.NewParameter( "Update", "beskrivelse_se", "varchar2", 255 );
				activeconn.NewParameter( "Update", "beskrivelse_de", "varchar2", 255 );
				activeconn.NewParameter( "Update", "beskrivelse_es", "varchar2", 255 );
				activeconn.NewParameter( "Update", "beskrivelse_fr", "varchar2", 255 );

				//For anfeidelse av feiltabellene
				if (s_tablename == "t116feilmode"     ||
					s_tablename == "t117feilaarsak"   ||
					s_tablename == "t169funksjoner"   ||
					s_tablename == "t170funksjonsfeil"   )
				{
					// This name test repeats the one at the top of the method. Both lists must
					// stay identical, or the parameter count no longer matches the placeholders
					// (13 against 8). The five extra parameters follow the order of the set list.
					activeconn.NewParameter( "Update", "rcmkat", "varchar2", 10 );
					activeconn.NewParameter( "Update", "godkjent", "varchar2", 1 );
					activeconn.NewParameter( "Update", "opprettet_av", "varchar2", 10 );
					activeconn.NewParameter( "Update", "kommentar", "varchar2", 500 );
					activeconn.NewParameter( "Update", "utstyr", "varchar2", 255 );
				}
				else if (s_tablename == "hazopledeord" )
				{
					// type follows beskrivelse_fr, which makes it the eighth placeholder, just
					// before the where-clause kode.
					activeconn.NewParameter( "Update", "type", "varchar2", 10 );
				}

				// Declared after every set-clause parameter because where kode = ? holds the last
				// placeholder in each of the three layouts.
				activeconn.NewParameterOld( "Update", "kode" , "varchar2", 10 );
			}
			catch (Exception nosave)
			{
				
			}
		}

		#region comment
		///<summary>
		/// Dynamically sets the cSQLManager.UpdateCommand SqlCommand based on the table cSQLManager.CodeSource.TableName.
		/// </summary>
		#endregion

		private void Set_t77utstyr_type_UpdateCommand()
		{
			try
			{
				//sette sammen sql
				string sqlUpdate = "Update t77utstyr_type set utstyr_k = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?," +
					" beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?, kategori = ?" +
					" where utstyr_k = ? and kategori = ?";
			
				// The statement sets both key columns and finds the row by both, so it has ten
				// placeholders. kategori appears twice: as the eighth (NewParameterNew, after the
				// six description texts) and as the tenth (NewParameterOld).
				activeconn.NewUpdateCommand(sqlUpdate);
				// utstyr_k is declared with size 30 in both its set and where positions.
				activeconn.NewParameterNew("Update", "utstyr_k" , "varchar2", 30);
				activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255 );
				activeconn.NewParameterNew("Update", "kategori", "varchar2", 10 );
				// The two NewParameterOld calls follow the where-clause order, utstyr_k then
				// kategori. Swapping them would compare each column against the other's value.
				activeconn.NewParameterOld( "Update", "utstyr_k" , "varchar2", 30 );
				activeconn.NewParameterOld("Update", "kategori" , "varchar2", 10 );

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t268personsikkerhet_UpdateCommand()
		{
			try
			{

				string sqlUpdate = "Update t268personsikkerhet set kode = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?," + " prioritet = ? where kode = ?";
					
				// Nine placeholders: kode, six beskrivelse_ texts, prioritet, then kode again in
				// the where clause.
				activeconn.NewUpdateCommand(sqlUpdate);
				activeconn.NewParameterNew("Update", "kode" , "varchar2", 10);
				activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255 );
				// prioritet is declared with NewParameterNew and size 1, as the eighth
				// placeholder.
				activeconn.NewParameterNew( "Update", "prioritet" , "varchar2", 1 );
				// Declared last because the where clause holds the last placeholder of the
				// statement.
				activeconn.NewParameterOld( "Update", "kode" , "varchar2", 10 );
			}
			catch (Exception nosave)
			{
		
			}
		}
	}
}
