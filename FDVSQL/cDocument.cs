/*
 * Loads document records from t110dok_dokument and their satellite tables (doc_variant,
 * t250dok_revisjon, objekt_rel and the other link tables) into an in-memory DataSet, and writes
 * changes back to the database. The constructor builds the client-side schema through
 * CreateDataSet. GetData fills it for one objectid, and callers add or edit rows through
 * NewObject, NewMetaData, NewObjectRelation or DeleteData. Save then pushes modified rows, then
 * added rows, then deleted rows, table by table, setting the matching insert, update or delete
 * command on the shared connection before each push. Static helpers run standalone queries for
 * searches, reference numbering, relation checks, revision lookup and cascading deletes, and most
 * report failure by returning a message instead of "OK".
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.IO;
using FDVLib;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;

namespace FDVSQL
{
	/// <summary>
	/// Summary description for cDocument.
	/// </summary>
	public class cDocument : cObject
	{
		/// <summary>
		/// Holds the objekt_rel row most recently built by NewParentRel or NewObject; each call
		/// overwrites it just before adding the row, so it only ever tracks the last relation
		/// created.
		/// </summary>
		private DataRow docrelrow = null;
		/// <summary>
		/// Holds the t110dok_dokument row created by the last NewObject call; that row stays in the
		/// table in Added state until Save inserts it.
		/// </summary>
		private DataRow docrow = null;
		/// <summary>
		/// Holds the doc_variant row most recently built by NewMetaData or SaveImageVariant.
		/// </summary>
		private DataRow docmetarow  = null;
		/// <summary>
		/// Cached reference to the objekt_rel table of ds_object, assigned in CreateDataSet;
		/// NewParentRel and NewObject call NewRow on it, so they fail when CreateDataSet could not
		/// build a DataSet.
		/// </summary>
		private DataTable docreltable;
		/// <summary>
		/// Cached reference to objekt_rel_dd, into which GetData loads the DOC_DOC relations where
		/// this document is objectid1.
		/// </summary>
		private DataTable docreltable2;
		/// <summary>
		/// Cached reference to objekt_rel_bs, which GetData fills only for a BILDESERIE document,
		/// with its links to BILDE documents.
		/// </summary>
		private DataTable docreltable3;
		/// <summary>
		/// The t110dok_dokument table, index 0 of the DataSet from DocDataSet; CreateDataSet sets
		/// it to null when that DataSet could not be built. Save reads the table by name into a
		/// local of the same name instead of using this field.
		/// </summary>
		private DataTable doctable  = null;
		/// <summary>
		/// Set to Tables[1] in CreateDataSet, which is doc_variant because MetaDocDataSet adds that
		/// table directly after the document table.
		/// </summary>
		private DataTable docmetatable = null;
		/// <summary>
		/// Reference to t250dok_revisjon, taken once the relation tables have been added in
		/// CreateDataSet.
		/// </summary>
		private DataTable docrevision = null;
		/// <summary>
		/// Static cache behind DocSelectText, shared by every instance; it is built on first access
		/// from the user current at that moment and nothing in this class resets it.
		/// </summary>
		private static string s_docselectuser = null;
		private bool bmultisave = false;
		/// <summary>
		/// Backing field of ImageSerie; Save reads it when it copies the reference row into further
		/// added rows, where true keeps each row's own metatype and reg_som.
		/// </summary>
		private bool bimageseries = false;
		/// <summary>
		/// Static cache behind DocRefInTitle; the empty string marks it as not yet read from the
		/// parameter store.
		/// </summary>
		private static string s_dokrefintitle = "";
		#region PROPERTIES
		/// <summary>
		/// Get or Set if return Doc.Ref-No in document title when docus in a document series.
		/// </summary>
		public static string DocRefInTitle
		{
			get
			{
				// The parameter is read on the first call only; afterwards the cached letter is
				// returned, so a parameter changed later is not seen for the rest of the process.
				if (s_dokrefintitle.Length == 0)
				{
					// Only the exact value "J" yields "J"; any other value, including null or a
					// lower-case letter, is cached as "N".
					if (cStartData.GetJTParameter("UseDokRefInTitle") == "J")
					{
						s_dokrefintitle = "J";
					}
					else
					{
						s_dokrefintitle = "N";
					}
				}
				return s_dokrefintitle;
			}
		}

		/// <summary>
		/// Getter, setter for image serie
		/// </summary>
		public bool ImageSerie
		{
			get { return bimageseries; }
			set { bimageseries = value; }
		}

        /// <summary>
        /// Getter, setter mulitsave
        /// </summary>
        public bool MultiSave
        {
            get { return bmultisave; }
            set { bmultisave = value; }
        }
		#endregion

		#region PRIVATE METHODS
		#region COMMAND METHODS
		/// <summary>
		/// Builds the delete command for t110dok_dokument: a row is removed only when both objectid
		/// and the timestamp column match, so a copy whose row another save has re-stamped deletes
		/// nothing. Both parameters go through NewParameterOld, the same call the update commands
		/// use for their WHERE values, in the order of the ? markers.
		/// </summary>
		private void SetDoc_DeleteCommand()
		{
			// Any exception while building the command is caught and discarded here, so the caller
			// gets no signal from this method; the same pattern is used by every command builder
			// in this class.
			try
			{
				// The timestamp column name comes from cStartData.timestampfieldname at run time,
				// so the SQL text and the parameter name must both use it; the positional ?
				// markers bind in registration order, objectid first.
				string ssql = "Delete from t110dok_dokument where objectid = ? and " + cStartData.timestampfieldname + " = ?";
				this.activeconn.NewDeleteCommand(ssql);
				activeconn.NewParameterOld("Delete","objectid", "int", 0);
				activeconn.NewParameterOld("Delete", cStartData.timestampfieldname, "varchar", 30);
			}
			catch(Exception )
			{
			}
		}

		/// <summary>
		/// Deletes one doc_variant row by its three key columns objectid, metatype and versjon;
		/// unlike the document delete it does not compare the timestamp.
		/// </summary>
		private void SetDocMeta_DeleteCommand()
		{
			try
			{
				string ssql = "Delete from  doc_variant where objectid = ? and metatype = ? and versjon = ?";
				this.activeconn.NewDeleteCommand(ssql);
				activeconn.NewParameterOld("Delete","objectid", "int", 0);
				activeconn.NewParameterOld("Delete", "metatype", "varchar2", 10);
				activeconn.NewParameterOld("Delete", "versjon", "varchar2", 10);
			}
			catch(Exception )
			{
			}
		}

		/// <summary>
		/// Builds the insert for t110dok_dokument: 68 columns, 68 ? markers and 68 NewParameter
		/// calls in the same order, because binding is by position. Adding a column means adding it
		/// in all three places here and also to DocDataSet and sel_t110dok_dokument, which list the
		/// same columns.
		/// </summary>
		private void SetDoc_InsertCommand ()
		{
			try
			{
				string ssql = "Insert into t110dok_dokument (objectid, parent_objectid, dok_ref, dok_dato, rev," +
					"meta1, meta2, meta3, meta4, meta5, meta6,"+
					"meta7, meta8, meta9, meta10, meta11, meta12, period_number, period_year, external_url,"+
                    "merknad, dok_tittel, dok_filnavn, metatype, image_id,"+
					"deling, reg_id, reg_dato, endret_av, endret_dato, korr_dato, prosj_ref,"+
					"gt_firma_k, gt_pers_k, sbh_firma_k, sbh_person_k, "+
					"avsender_firma_k, avsender_person_k,"+
					"sak_k, sakdet_k, tema_k, temadet_k, arkivkode, lokalisering, retning, svarfrist,"+
					"forsendelse, journal_nr, utsjekket_av, utsjekket_dato, utsjekket_til, utsjekket,"+
					"rev_dato, ekstern_ref, ekstern_id, statuskode, dok_kategori, dok_sign, dok_maal, "+
					"doc_id, reg_som, jobbkat_k, fysiskdok, dok_type, revisjon, edocs, mobile_id, " + cStartData.timestampfieldname + ") "+
					"values (?, ?, ?, ?, ?," +
					"?, ?, ?, ?, ?, ?,"+
					"?, ?, ?, ?, ?, ?, ?, ?, ?,"+
					"?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, "+
					"?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?,"+
					"?, ?, ?, ?, ?, ?, ?, ?, ?)";
				this.activeconn.NewInsertCommand(ssql);
				activeconn.NewParameter("Insert", "objectid", "int", 0);
				activeconn.NewParameter("Insert", "parent_objectid", "int", 0);
				activeconn.NewParameter("Insert", "dok_ref", "varchar2", 35);
				activeconn.NewParameter("Insert", "dok_dato", "date", 70);
				activeconn.NewParameter("Insert", "rev", "varchar2", 3);

				activeconn.NewParameter("Insert", "meta1", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta2", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta3", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta4", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta5", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta6", "varchar2", 255);

				activeconn.NewParameter("Insert", "meta7", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta8", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta9", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta10", "varchar2", 255);
				// meta11 and meta12 are sized 4000 here and in the document update, while the
				// doc_variant commands size them 255.
				activeconn.NewParameter("Insert", "meta11", "varchar2", 4000);
				activeconn.NewParameter("Insert", "meta12", "varchar2", 4000);

				activeconn.NewParameter("Insert", "period_number", "int", 0);
				activeconn.NewParameter("Insert", "period_year", "int", 0);
				activeconn.NewParameter("Insert", "external_url", "varchar2", 2000);
				activeconn.NewParameter("Insert", "merknad", "varchar2", 1900);
				activeconn.NewParameter("Insert", "dok_tittel", "varchar2", 4000);
				activeconn.NewParameter("Insert", "dok_filnavn", "varchar2", 2000);
				activeconn.NewParameter("Insert", "metatype", "varchar2", 10);
				activeconn.NewParameter("Insert", "image_id", "int", 0);

				activeconn.NewParameter("Insert", "deling", "varchar2", 1);
				activeconn.NewParameter("Insert", "reg_id", "varchar2", 30);
				activeconn.NewParameter("Insert", "reg_dato", "date", 70);
				activeconn.NewParameter("Insert", "endret_av", "varchar2", 30);
				activeconn.NewParameter("Insert", "endret_dato", "date", 70);
				activeconn.NewParameter("Insert", "korr_dato", "date", 70);
				activeconn.NewParameter("Insert", "prosj_ref", "varchar2", 30);

				activeconn.NewParameter("Insert", "gt_firma_k", "varchar2", 30);
				activeconn.NewParameter("Insert", "gt_pers_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "sbh_firma_k", "varchar2", 30);
				activeconn.NewParameter("Insert", "sbh_person_k", "varchar2", 10);

				activeconn.NewParameter("Insert", "avsender_firma_k", "varchar2", 30);
				activeconn.NewParameter("Insert", "avsender_person_k", "varchar2", 10);

				activeconn.NewParameter("Insert", "sak_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "sakdet_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "tema_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "temadet_k", "varchar2", 10);

				activeconn.NewParameter("Insert", "arkivkode", "varchar2", 255);
				activeconn.NewParameter("Insert", "lokalisering", "varchar2", 500);
				activeconn.NewParameter("Insert", "retning", "varchar2", 1);
				activeconn.NewParameter("Insert", "svarfrist", "date", 70);

				activeconn.NewParameter("Insert", "forsendelse", "varchar2", 10);
				activeconn.NewParameter("Insert", "journal_nr", "varchar2", 30);
				activeconn.NewParameter("Insert", "utsjekket_av", "varchar2", 10);
				activeconn.NewParameter("Insert", "utsjekket_dato", "date", 70);
				activeconn.NewParameter("Insert", "utsjekket_til", "varchar2", 500);
				activeconn.NewParameter("Insert", "utsjekket", "varchar2", 1);

				activeconn.NewParameter("Insert", "rev_dato", "date", 70);
				activeconn.NewParameter("Insert", "ekstern_ref", "varchar2", 60);
				activeconn.NewParameter("Insert", "ekstern_id", "varchar2", 60);
				activeconn.NewParameter("Insert", "statuskode", "varchar2", 10);

				activeconn.NewParameter("Insert", "dok_kategori", "varchar2", 60);
				activeconn.NewParameter("Insert", "dok_sign", "varchar2", 60);
				activeconn.NewParameter("Insert", "dok_maal", "varchar2", 30);

				activeconn.NewParameter("Insert", "doc_id", "int", 0);
				activeconn.NewParameter("Insert", "reg_som", "varchar2", 30);
				activeconn.NewParameter("Insert", "jobbkat_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "fysiskdok","varchar2", 1);
				activeconn.NewParameter("Insert", "dok_type", "varchar2", 10);
				activeconn.NewParameter("Insert", "revisjon", "varchar2", 10);
				activeconn.NewParameter("Insert", "edocs", "varchar2", 1);
				activeconn.NewParameter("Insert", "mobile_id", "varchar2", 60);
				// The timestamp value comes from the row itself; Save fills it with
				// cFunctions.JTTicks before it calls InsertIntoTable.
				activeconn.NewParameter("Insert", cStartData.timestampfieldname, "varchar2", 30);
			}
			catch(Exception )
			{
			}
		}

		/// <summary>
		/// Builds the doc_variant insert with 17 columns, 17 markers and 17 parameters in matching
		/// order; the timestamp is filled by Save, or set to "0" by SaveImageVariant, before the
		/// insert runs.
		/// </summary>
		private void SetDocMeta_InsertCommand ()
		{
			try
			{
				string ssql = "Insert into doc_variant (objectid, metatype, meta1, meta2, meta3,"+
					"meta4, meta5, meta6, meta7, meta8,"+
					"meta9, meta10, meta11, meta12, versjon, image_id, " + cStartData.timestampfieldname + ") "+
					"values (?, ?, ?, ?, ?,"+
					"?, ?, ?, ?, ?,"+
					"?, ?, ?, ?, ?, ?, ?)";
				this.activeconn.NewInsertCommand(ssql);
				activeconn.NewParameter("Insert", "objectid", "int", 0);
				activeconn.NewParameter("Insert", "metatype", "varchar2", 10);
				activeconn.NewParameter("Insert", "meta1", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta2", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta3", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta4", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta5", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta6", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta7", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta8", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta9", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta10", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta11", "varchar2", 255);
				activeconn.NewParameter("Insert", "meta12", "varchar2", 255);
				activeconn.NewParameter("Insert", "versjon", "varchar2", 10);
				activeconn.NewParameter("Insert", "image_id", "int", 0);
				activeconn.NewParameter("Insert", cStartData.timestampfieldname, "varchar2", 30);
			}
			catch(Exception )
			{
			}
		}

		/// <summary>
		/// Builds the document update with optimistic concurrency: the SET list writes every column
		/// including objectid and the new timestamp, and the WHERE clause matches the row's earlier
		/// objectid and timestamp. If another save changed the stored timestamp in between, the
		/// WHERE clause matches no row.
		/// </summary>
		private void SetDoc_UpdateCommand ()
		{
			try
			{
				// The SET order differs from the insert column order (edocs follows rev here), and
				// the parameter list below follows this SET order, not the insert's.
				string ssql = "Update t110dok_dokument set objectid = ?, parent_objectid = ?, dok_ref = ?, dok_dato = ?, "+
					"rev = ?, edocs = ?, meta1 = ?, meta2 = ?, meta3 = ?, meta4 = ?, "+
					"meta5 = ?, meta6 = ?, meta7 = ?, meta8 = ?, meta9 = ?, "+
					"meta10 = ?, meta11 = ?, meta12 = ?, period_number = ?, period_year = ?, external_url = ?, "+
					"merknad = ?, dok_tittel = ?, dok_filnavn = ?, metatype = ?, image_id = ?, "+
					"deling = ?, reg_id = ?, reg_dato = ?, endret_av = ?, endret_dato = ?, "+
					"korr_dato = ?, prosj_ref = ?, gt_firma_k = ?, gt_pers_k = ?, sbh_firma_k = ?, "+
					"sbh_person_k = ?, avsender_firma_k = ?, avsender_person_k = ?, "+
					"sak_k = ?, sakdet_k = ?, tema_k = ?, temadet_k = ?, arkivkode = ?, "+
					"lokalisering = ?, retning = ?, svarfrist = ?, forsendelse = ?, journal_nr = ?, "+
					"utsjekket_av = ?, utsjekket_dato = ?, utsjekket_til = ?, utsjekket = ?, rev_dato = ?, "+
					"ekstern_ref = ?, ekstern_id = ?, statuskode = ?, dok_kategori = ?, dok_sign = ?, "+
					"dok_maal = ?, doc_id = ?, reg_som = ?, jobbkat_k = ?, "+
					"fysiskdok = ?, dok_type = ?, revisjon = ?, mobile_id = ?, " + cStartData.timestampfieldname+" = ? where objectid = ? and " + cStartData.timestampfieldname + " = ?";

				this.activeconn.NewUpdateCommand(ssql);
				// NewParameterNew is used for the values that also appear in the WHERE clause
				// (objectid and the timestamp), keeping them apart from the NewParameterOld
				// registrations at the end.
				activeconn.NewParameterNew("Update","objectid", "int", 0);
				activeconn.NewParameter("Update","parent_objectid", "int", 0);
				activeconn.NewParameter("Update","dok_ref", "varchar2", 35);
				activeconn.NewParameter("Update","dok_dato", "date", 70);
				activeconn.NewParameter("Update","rev", "varchar2", 3);
				activeconn.NewParameter("Update","edocs", "varchar2", 1);

				activeconn.NewParameter("Update", "meta1", "varchar2", 255);
				activeconn.NewParameter("Update", "meta2", "varchar2", 255);
				activeconn.NewParameter("Update", "meta3", "varchar2", 255);
				activeconn.NewParameter("Update", "meta4", "varchar2", 255);
				activeconn.NewParameter("Update", "meta5", "varchar2", 255);
				activeconn.NewParameter("Update", "meta6", "varchar2", 255);
				activeconn.NewParameter("Update", "meta7", "varchar2", 255);
				activeconn.NewParameter("Update", "meta8", "varchar2", 255);
				activeconn.NewParameter("Update", "meta9", "varchar2", 255);
				activeconn.NewParameter("Update", "meta10", "varchar2", 255);
				activeconn.NewParameter("Update", "meta11", "varchar2", 4000);
				activeconn.NewParameter("Update", "meta12", "varchar2", 4000);

				activeconn.NewParameter("Update", "period_number", "int", 0);
				activeconn.NewParameter("Update", "period_year", "int", 0);
				activeconn.NewParameter("Update", "external_url", "varchar2", 2000);
				activeconn.NewParameter("Update", "merknad", "varchar2", 1900);
				activeconn.NewParameter("Update", "dok_tittel", "varchar2", 4000);
				activeconn.NewParameter("Update", "dok_filnavn", "varchar2", 2000);
				activeconn.NewParameter("Update", "metatype", "varchar2", 10);
				activeconn.NewParameter("Update", "image_id", "int", 0);

				activeconn.NewParameter("Update","deling", "varchar2", 1);
				activeconn.NewParameter("Update","reg_id", "varchar2", 30);
				activeconn.NewParameter("Update","reg_dato", "date", 70);
				activeconn.NewParameter("Update","endret_av", "varchar2", 30);
				activeconn.NewParameter("Update","endret_dato", "date", 70);

				activeconn.NewParameter("Update","korr_dato", "date", 70);
				activeconn.NewParameter("Update","prosj_ref", "varchar2", 30);
				activeconn.NewParameter("Update","gt_firma_k", "varchar2", 30);
				activeconn.NewParameter("Update","gt_pers_k", "varchar2", 10);
				activeconn.NewParameter("Update","sbh_firma_k", "varchar2", 30);

				activeconn.NewParameter("Update","sbh_person_k", "varchar2", 10);
				activeconn.NewParameter("Update","avsender_firma_k", "varchar2", 30);
				activeconn.NewParameter("Update","avsender_person_k", "varchar2", 10);
				activeconn.NewParameter("Update","sak_k", "varchar2", 10);
				activeconn.NewParameter("Update","sakdet_k", "varchar2", 10);

				activeconn.NewParameter("Update","tema_k", "varchar2", 10);
				activeconn.NewParameter("Update","temadet_k", "varchar2", 10);
				activeconn.NewParameter("Update","arkivkode", "varchar2", 255);
				activeconn.NewParameter("Update","lokalisering", "varchar2", 500);
				activeconn.NewParameter("Update","retning", "varchar2", 1);

				activeconn.NewParameter("Update","svarfrist", "date", 70);
				activeconn.NewParameter("Update","forsendelse", "varchar2", 10);
				activeconn.NewParameter("Update","journal_nr", "varchar2", 30);
				activeconn.NewParameter("Update","utsjekket_av", "varchar2", 10);
				activeconn.NewParameter("Update","utsjekket_dato", "date", 70);

				activeconn.NewParameter("Update","utsjekket_til", "varchar2", 500);
				activeconn.NewParameter("Update","utsjekket", "varchar2", 1);
				activeconn.NewParameter("Update","rev_dato", "date", 70);
				activeconn.NewParameter("Update","ekstern_ref", "varchar2", 60);
				activeconn.NewParameter("Update","ekstern_id", "varchar2", 60);

				activeconn.NewParameter("Update","statuskode", "varchar2", 10);
				activeconn.NewParameter("Update","dok_kategori", "varchar2", 60);
				activeconn.NewParameter("Update","dok_sign", "varchar2", 60);
				activeconn.NewParameter("Update","dok_maal", "varchar2", 30);

				activeconn.NewParameter("Update","doc_id", "int", 0);
				activeconn.NewParameter("Update","reg_som", "varchar2", 30);
				activeconn.NewParameter("Update","jobbkat_k", "varchar2", 10);
				activeconn.NewParameter("Update","fysiskdok","varchar2", 1);
				activeconn.NewParameter("Update","dok_type", "varchar2", 10);
				activeconn.NewParameter("Update","revisjon", "varchar2", 10);
				activeconn.NewParameter("Update","mobile_id", "varchar2", 60);
				activeconn.NewParameterNew("Update", cStartData.timestampfieldname, "varchar2", 30);

				// These two bind the WHERE clause and must stay last, matching the last two ?
				// markers of the statement.
				activeconn.NewParameterOld("Update","objectid", "int", 0);
				activeconn.NewParameterOld("Update", cStartData.timestampfieldname, "varchar2", 30);
			}
			catch(Exception )
			{
			}

		}

		/// <summary>
		/// Builds the doc_variant update: objectid, metatype and versjon may themselves change, so
		/// they are set from new values and matched in the WHERE clause, together with the
		/// timestamp, from old values; 17 SET markers are followed by 4 WHERE markers in that
		/// order.
		/// </summary>
		private void SetDocMeta_UpdateCommand ()
		{
			try
			{
				string ssql = "Update doc_variant set objectid = ?, metatype = ?, meta1 = ?, "+
					"meta2 = ?, meta3 = ?, meta4 = ?, meta5 = ?, meta6 = ?, "+
					"meta7 = ?, meta8 = ?, meta9 = ?, meta10 = ?, meta11 = ?, "+
					"meta12 = ?, versjon = ?, image_id = ?, " + cStartData.timestampfieldname + " = ? "+
					"where objectid = ? and metatype = ? and versjon = ? and " + cStartData.timestampfieldname + " = ?";
				this.activeconn.NewUpdateCommand(ssql);
				activeconn.NewParameterNew("Update","objectid", "int", 0);
				activeconn.NewParameterNew("Update","metatype", "varchar2", 10);
				activeconn.NewParameter("Update","meta1", "varchar2", 255);
				activeconn.NewParameter("Update","meta2", "varchar2", 255);
				activeconn.NewParameter("Update","meta3", "varchar2", 255);
				activeconn.NewParameter("Update","meta4", "varchar2", 255);
				activeconn.NewParameter("Update","meta5", "varchar2", 255);
				activeconn.NewParameter("Update","meta6", "varchar2", 255);
				activeconn.NewParameter("Update","meta7", "varchar2", 255);
				activeconn.NewParameter("Update","meta8", "varchar2", 255);
				activeconn.NewParameter("Update","meta9", "varchar2", 255);
				activeconn.NewParameter("Update","meta10", "varchar2", 255);
				activeconn.NewParameter("Update","meta11", "varchar2", 255);
				activeconn.NewParameter("Update","meta12", "varchar2", 255);
				activeconn.NewParameterNew("Update","versjon", "varchar2", 10);
				activeconn.NewParameter("Update","image_id", "int", 0);
				activeconn.NewParameterNew("Update", cStartData.timestampfieldname, "varchar2", 30);
				activeconn.NewParameterOld("Update","objectid", "int", 0);
				activeconn.NewParameterOld("Update","metatype", "varchar2", 10);
				activeconn.NewParameterOld("Update","versjon", "varchar2", 10);
				activeconn.NewParameterOld("Update", cStartData.timestampfieldname, "varchar2", 30);
			}
			catch(Exception )
			{
			}
		}
		#endregion

		#region OTHER INTERNAL METHODS
		/// <summary>
		/// Queues a DOCFOLDER relation placing this document (sobjectid) under folder sparent; it
		/// exists only in ds_object until Save passes objekt_rel to Save_objekt_rel_insert.
		/// sobjectid must already be set by NewObject or GetData. Errors are reported through
		/// cUserMessage and not rethrown.
		/// </summary>
		public void NewParentRel(string sparent)
		{
			try
			{
				docrelrow = docreltable.NewRow();
				docrelrow["objectid2"] = sobjectid;
				docrelrow["objectid1"] = sparent;
				docrelrow["reltype"] = "DOCFOLDER";
				ds_object.Tables["objekt_rel"].Rows.Add(docrelrow);
			}
			catch (Exception E)
			{
                cUserMessage.ExceptionHandling(E);
			}
		}

		/// <summary>
		/// Same as the one-argument overload but for an explicit child sobj, so a caller can attach
		/// another object to a folder through this instance's DataSet.
		/// </summary>
		public void NewParentRel(string sparent, string sobj)
		{
			try
			{
				docrelrow = docreltable.NewRow();
				docrelrow["objectid2"] = sobj;
				docrelrow["objectid1"] = sparent;
				docrelrow["reltype"] = "DOCFOLDER";
				ds_object.Tables["objekt_rel"].Rows.Add(docrelrow);
			}
			catch (Exception E)
			{
                cUserMessage.ExceptionHandling(E);
			}
		}
		#endregion
		#endregion

		#region PUBLIC METHODS
		#region OBJECT METHODS

		/// <summary>
		/// Queues a doc_variant row with versjon "0" for object i_obj and metatype s_metatype; Save
		/// stamps its timestamp and inserts it. Exceptions, for example when docmetatable is null,
		/// are swallowed without a message.
		/// </summary>
		public void NewMetaData(int i_obj, string s_metatype)
		{
			try
			{
				docmetarow = docmetatable.NewRow();
				docmetarow["objectid"] = i_obj;
				docmetarow["metatype"] = s_metatype;
				docmetarow["versjon"] = "0";

				ds_object.Tables["doc_variant"].Rows.Add(docmetarow);
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Inserts a new image variant at once instead of waiting for Save: the next version number
		/// is read from the database, a row is added to the in-memory doc_variant table, and the
		/// whole table is handed to InsertIntoTable. Returns "OK" or the database message, which is
		/// also shown to the user.
		/// </summary>
		public string SaveImageVariant(string stext, int i_image_id)
		{
			string ret = "OK";
			string sversion = "0";
			try
			{
				DataSet ds = new DataSet();
				// The query yields nvl(max(numeric versjon), 0) + 1, so versions "0", "1" and "2"
				// give 3 and an object with no variants gets 1, leaving version 0 to the base
				// variant created by NewMetaData.
				ret = activeconn.GetDataSet(ds, null, "select " + isyDBC.isyNvl("max(" + isyDBC.isyToNum("versjon") + ")", "0") + " + 1 from doc_variant where objectid = " + sobjectid);
				if (ret != "OK")
				{
					throw new DatabaseException(ret);
				}
				sversion = ds.Tables[0].Rows[0][0].ToString();
				DataTable metaimgtable = ds_object.Tables["doc_variant"];

				docmetarow = metaimgtable.NewRow();

				docmetarow["objectid"] = sobjectid;
				// metatype is the four-letter text "NULL", not a database null, so code reading
				// these rows has to compare it as text.
				docmetarow["metatype"] = "NULL";
				docmetarow["versjon"] = sversion;
				docmetarow["meta1"] = stext;
				docmetarow["image_id"] = i_image_id;
				// The timestamp column gets "0" here rather than the JTTicks value that Save
				// writes for its inserts.
				docmetarow[cStartData.timestampfieldname] = "0";

				ds_object.Tables["doc_variant"].Rows.Add(docmetarow);

				// The insert command is set just before use because this class and oRelTables both
				// build their commands on activeconn.
				SetDocMeta_InsertCommand();

				ret = activeconn.InsertIntoTable(metaimgtable);
				if (ret != "OK")
				{
					throw new DatabaseException(ret);
				}
			}
			catch (DatabaseException E)
			{
                cUserMessage.ShowMessage(E.DatabaseMessage);
			}
			return ret;
		}

		/// <summary>
		/// Legger til ny relasjon mellom dokument og annen dravoria-fil. Brukes også
		/// ved flere relasjonstyper, som f.eks. relasjon til tilhørende dokumenter i dokumentserie.
		/// </summary>
		/// <param name="s_relobj">Id til relatert Objekt (objectid2)</param>
		/// <param name="s_relobjcat">Objektkategori som gjelder relatert objekt</param>
		/// <param name="s_reltype">Relasjonstype, blank for normalrelasjon, "DOC_DOC" for tilhørende dokument i dokumentserie.</param>
		public void NewObjectRelation(string s_relobj, string s_relobjcat, string s_reltype)
		{
			// Routes the new relation by the category of the related object: "U" adds a
			// t114dok_utstyr row keyed by objid, "J" or "JS" adds a t132dok_jobb row keyed by
			// objectid, and anything else adds an objekt_rel row with the related object as
			// objectid2 and the given reltype. All rows stay in memory until Save.
			try
			{
				if (s_relobjcat == "U")
				{
					DataTable usttable = ds_object.Tables["t114dok_utstyr"];
					DataRow userrelrow = usttable.NewRow();
					// dok_ref and rev stay empty here; Save fills them from the main document row,
					// because equipment rows point at a document by dok_ref and rev rather than by
					// objectid.
					userrelrow["objid"] = s_relobj;
					usttable.Rows.Add(userrelrow);
				}
				else if (s_relobjcat == "J" || s_relobjcat == "JS")
				{
					DataTable btable = ds_object.Tables["t132dok_jobb"];
					DataRow jobbrelrow = btable.NewRow();
					// As with equipment, Save copies dok_ref and rev from the main document into
					// this job row while they are blank.
					jobbrelrow["objectid"] = s_relobj;
					btable.Rows.Add(jobbrelrow);
				}
				else
				{
					// objectid1 is not set here; Save passes sobjectid along with this table to
					// Save_objekt_rel_insert.
					DataTable relationtable = ds_object.Tables["objekt_rel"];
					DataRow relrow = relationtable.NewRow();
					relrow["objectid2"] = s_relobj;
					relrow["reltype"] = s_reltype;
					relationtable.Rows.Add(relrow);
				}
			}
			catch (Exception E)
			{
                cUserMessage.ExceptionHandling(E);
			}
		}

		/// <summary>
		/// Oppretter Dataset for alle relasjonstabeller for dokument
		/// </summary>
		protected override void CreateDataSet()
		{
			// Table order matters: DocDataSet supplies t110dok_dokument as index 0 and
			// MetaDocDataSet adds doc_variant as index 1, which the index lookup further down
			// relies on. The relation tables are added after both.
			ds_object = DocDataSet();
			if (ds_object != null)
			{
				doctable = ds_object.Tables[0];
				MetaDocDataSet(ref ds_object);
				// A new cRelTables is created on the same connection each time; its select
				// strings, command builders and save helpers are what GetData and Save use for the
				// related tables.
				oRelTables = new cRelTables(activeconn);
				oRelTables.t250dok_revisjon_DataSet(ref ds_object);
				oRelTables.t251dokument_interessent_DataSet(ref ds_object);
				oRelTables.t150dok_kopi_DataSet(ref ds_object);
				oRelTables.t268dok_tilgang_DataSet(ref ds_object);
				oRelTables.t153dok_mottaker_DataSet(ref ds_object);
				docrevision = ds_object.Tables["t250dok_revisjon"];
				oRelTables.t114dok_utstyr_DataSet(ref ds_object, "t114dok_utstyr");
				oRelTables.t132dok_jobb_DataSet(ref ds_object, "t132dok_jobb");
				oRelTables.t117dok_plassering_Dataset(ref ds_object, "t117dok_plassering");
				oRelTables.ObjRelTekstDataSet(ref ds_object);
				oRelTables.ObjRelDataSet(ref ds_object);
				// ObjRelDataSet is called three times to create objekt_rel plus two tables of the
				// same shape under other names, so DOC_DOC links and image-series members are
				// loaded and saved apart from ordinary relations.
				oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_dd");
				oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_bs");
				docreltable = ds_object.Tables["objekt_rel"];
				docreltable2 = ds_object.Tables["objekt_rel_dd"];
				docreltable3 = ds_object.Tables["objekt_rel_bs"];
				if (ds_object.Tables.Count > 1)
				{
					docmetatable = ds_object.Tables[1];				
				}
			}
			else
			{
				// Without a DataSet these references are null, so later methods that touch the
				// tables end in their catch blocks.
				doctable = null;
				docmetatable = null;
				docrevision = null;
			}
		}

		/// <summary>
		/// Oppretter nytt objekt som kan legges inn i ds_objektet
		/// </summary>
		/// <param name="sParent">Foreldrenode for objektet</param>
		/// <param name="scat">Kategori for objektet</param>
		/// <param name="call_node">Nodetype for objektet</param>
		public override void NewObject(string sParent, string scat, cNodeType call_node)
		{
			// Creates a new unsaved document: the id comes from NextObjectId, the row is added to
			// t110dok_dokument, and a DOCFOLDER relation is queued unless sParent is "0". Traced:
			// "57" gives a relation 57 to the new id and parent_objectid 57; "0" gives no relation
			// but parent_objectid 0; "" gives a relation row without objectid1 and no
			// parent_objectid.
			int iobj = 0;
			string ret = "OK";
			try
			{
				// NextObjectId fills iobj by reference; on failure the message is shown and no row
				// is created.
				ret = activeconn.NextObjectId(ref iobj);
				if (ret != "OK")
				{
					throw new DatabaseException(ret);
				}
				docrow = doctable.NewRow();
				docrow["objectid"] = iobj;
				if (sParent != "0")
				{
					docrelrow = docreltable.NewRow();
					docrelrow["objectid2"] = iobj;
					if (sParent.Length > 0)
					{
						docrelrow["objectid1"] = sParent;
					}
					docrelrow["reltype"] = "DOCFOLDER";
					ds_object.Tables["objekt_rel"].Rows.Add(docrelrow);
				}

				if (sParent.Length > 0)
				{
					docrow["parent_objectid"] = sParent;
				}

				ds_object.Tables["t110dok_dokument"].Rows.Add(docrow);

				// sobjectid changes only after the row is in the table, so a failed call leaves it
				// pointing at the previous object.
				sobjectid = cFunctions.ObjectIdToString(iobj);
			}
			catch (DatabaseException E)
			{
                cUserMessage.ShowMessage(E.DatabaseMessage);
			}
			catch (Exception E)
			{
                cUserMessage.ExceptionHandling(E);
			}
		}

		/// <summary>
		/// Lagrer endringer og oppdateringer til Dokumenttabellen..
		/// </summary>
		public override string Save()
		{
			// Save works in fixed passes on ds_object: copy revisjon into rev, check write
			// privilege, write Modified rows, then Added rows, then Deleted rows, and for an image
			// series push shared fields to its member images. Each table write follows the
			// Set...Command call for that table. Save begins no transaction of its own; the first
			// failing step stops it and its message is returned instead of "OK".
			string ret = "OK";
			try
			{
				// These locals shadow the fields of the same names and re-read the tables by name,
				// so Save works from ds_object as it stands.
				DataTable doctable = ds_object.Tables["t110dok_dokument"];
				DataTable docmetatable = ds_object.Tables["doc_variant"];
				DataTable revtable = ds_object.Tables["t250dok_revisjon"];
				DataTable usttable = ds_object.Tables["t114dok_utstyr"];
				DataTable btable = ds_object.Tables["t132dok_jobb"];
				DataTable table = ds_object.Tables["objekt_rel"];
				DataTable table_dd = ds_object.Tables["objekt_rel_dd"];
				DataTable table_bs =ds_object.Tables["objekt_rel_bs"];
				DataRow currentrow;

                // Every document row gets rev copied from revisjon, and an empty result becomes
                // "0": revisjon "B" gives rev "B", revisjon "" gives rev "0". This happens before
                // the privilege check and before any write.
                for (int rev_index = 0; rev_index < doctable.Rows.Count; rev_index++)
                {
                    doctable.Rows[rev_index]["rev"] = doctable.Rows[rev_index]["revisjon"];
                    if (doctable.Rows[rev_index]["rev"].ToString().Length == 0)
                    {
                        doctable.Rows[rev_index]["rev"] = "0";
                        doctable.Rows[rev_index].EndEdit();
                    }
                }
                // The privilege check uses row 0; an empty document table throws here and Save
                // returns the exception text.
                string sdocobjectid = doctable.Rows[0]["objectid"].ToString();
                bool breg = CheckDocPriv(activeconn, sdocobjectid, "skriv");
                // A first row still in Added state does not exist in the database yet, so
                // CheckDocPriv would not find it under DOKUMENT_AVANSERT; new documents are
                // therefore always allowed.
                if (doctable.Rows[0].RowState == DataRowState.Added)
                {
                    breg = true;
                }
				
				if (breg)
				{
					// Modified pass: documents first, then variants, then revisions and the other
					// related tables.
					if (ds_object.HasChanges(DataRowState.Modified))
					{
						for (int zz = 0; zz < doctable.Rows.Count; zz++)
						{
							currentrow = doctable.Rows[zz];
							if (currentrow.RowState == DataRowState.Modified)
							{
                                // Each modified document gets a fresh tick value as timestamp plus
                                // the current user and time as last changer; the update still
                                // matches on the old timestamp, which is how a concurrent edit is
                                // detected.
                                currentrow[cStartData.timestampfieldname] = cFunctions.JTTicks();
								currentrow["endret_av"] = cStartData.JTUser;
								currentrow["endret_dato"] = DateTime.Now;
								currentrow.EndEdit();
							}
						}

						SetDoc_UpdateCommand();
						ret = activeconn.UpdateTable(doctable);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						// Modified variants only get a new timestamp, as doc_variant has no user
						// or date columns.
						for (int zz = 0; zz < docmetatable.Rows.Count; zz++)
						{
							currentrow = docmetatable.Rows[zz];
							if (currentrow.RowState == DataRowState.Modified)
							{
                                currentrow[cStartData.timestampfieldname] = cFunctions.JTTicks();
								currentrow.EndEdit();
							}
						}
						SetDocMeta_UpdateCommand();
						ret = activeconn.UpdateTable(docmetatable);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

                        // Revision rows follow two rules: a status of "O" without an approver gets
                        // the current user and date as approver, and in file storage the
                        // revision's file is made read-only first; a status of "K" on a row that
                        // already has an approver throws CANNOTSETORIGINALTODRAFT and stops the
                        // save.
                        if (revtable != null)
                        {
                            for (int zz = 0; zz < revtable.Rows.Count; zz++)
                            {
                                currentrow = revtable.Rows[zz];
                                if (currentrow.RowState == DataRowState.Modified)
                                {
                                    if (currentrow["status"].ToString().ToUpper() == "O")
                                    {
                                        if (currentrow["godkjent_av"] == null || currentrow["godkjent_av"].ToString().Length == 0)
                                        {
                                            if (!cStartData.DocumentInDB)
                                            {
                                                string srevfile;
                                                string srevname = currentrow["dok_filnavn"].ToString();

                                                // In file-path mode the stored file is
                                                // DocumentDBPath + doc_id + the extension of
                                                // dok_filnavn, so doc_id 42 with dok_filnavn
                                                // "plan.pdf" gives DocumentDBPath + "42.pdf";
                                                // otherwise dok_filnavn is used as the full path.
                                                if (cStartData.DocumentFilePathInDB)
                                                {
                                                    srevfile = cStartData.DocumentDBPath + currentrow["doc_id"] + Path.GetExtension(srevname);
                                                }
                                                else
                                                {
                                                    srevfile = srevname;
                                                }
                                                // File.SetAttributes throws when the file is
                                                // missing; that lands in the general catch, and Save
                                                // returns the exception text before any revision row
                                                // is written.
                                                System.IO.File.SetAttributes(srevfile, FileAttributes.ReadOnly);
                                            }
                                            currentrow["godkjent_av"] = cStartData.JTUser;
                                            currentrow["godkjent_dato"] = DateTime.Today;
                                        }
                                    }
                                    if (currentrow["status"].ToString().ToUpper() == "K")
                                    {
                                        if (currentrow["godkjent_av"].ToString().Length > 0)
                                        {
                                            throw new Exception(cJTApplicationText.GetUserMessage("CANNOTSETORIGINALTODRAFT"));
                                        }
                                    }
                                    currentrow.EndEdit();
                                }
                            }

                            // After the revision table, the interessent, plassering, kopi, tilgang
                            // and mottaker updates run through oRelTables, all inside the revtable
                            // check, each stopping Save on a non-OK result.
                            oRelTables.Set_t250dok_revisjon_UpdateCommand();
                            ret = activeconn.UpdateTable(revtable);
                            if (ret != "OK")
                            {
                                throw new DatabaseException(ret);
                            }

                            ret = oRelTables.Save_t251dokument_interessent_update(ref ds_object);
                            if (ret != "OK")
                            {
                                throw new DatabaseException(ret);
                            }

                            ret = oRelTables.Save_t117dok_plassering_update(ref ds_object);
                            if (ret != "OK")
                            {
                                throw new DatabaseException(ret);
                            }


                            ret = oRelTables.Save_t150dok_kopi_update(ref ds_object);
                            if (ret != "OK")
                            {
                                throw new DatabaseException(ret);
                            }

                            ret = oRelTables.Save_t268dok_tilgang_update(ref ds_object);
                            if (ret != "OK")
                            {
                                throw new DatabaseException(ret);
                            }

                            ret = oRelTables.Save_t153dok_mottaker_update(ref ds_object);
                            if (ret != "OK")
                            {
                                throw new DatabaseException(ret);
                            }
                        }
                    }

					// Added pass. When the document table holds more than one row, the first Added
					// row becomes the reference and each later Added row copies every column from
					// it except objectid, dok_ref, image_id, dok_tittel, dok_filnavn and doc_id,
					// so documents saved together in one batch share their metadata.
					if (ds_object.HasChanges(DataRowState.Added))
					{
						// ref_ant starts at -1 and rises once per Added row, so the first row
						// keeps its reference unchanged while later ones get "-1", "-2" and so on
						// appended; ref_index stays -1 until a reference row is chosen.
						int ref_ant = -1;
						int ref_index = -1;
						string stempTitle = "";
						for (int zz = 0; zz < doctable.Rows.Count; zz++)
						{
							currentrow = doctable.Rows[zz];
							if (currentrow.RowState == DataRowState.Added)
							{
								if (doctable.Rows.Count > 1 && ref_index == -1)
								{
									ref_index = zz;
									// For a BILDE reference row whose title differs from its file
									// name, the title is kept in stempTitle and replaced by the
									// file name.
									if (currentrow["reg_som"].ToString().Length > 0 &&
										currentrow["reg_som"].ToString() == "BILDE" && 
										currentrow["dok_tittel"].ToString() != currentrow["dok_filnavn"].ToString())
									{
										stempTitle = currentrow["dok_tittel"].ToString();
										currentrow["dok_tittel"] = currentrow["dok_filnavn"];
									}
								}
								else if (ref_index != -1)
								{
									for (int dd = 0; dd < doctable.Columns.Count; dd++)
									{
										string colname = doctable.Columns[dd].ColumnName;
										if (colname != "objectid" &&
											colname != "dok_ref" &&
											colname != "image_id" &&
											colname != "dok_tittel" &&
											colname != "dok_filnavn" &&
											colname != "doc_id")
										{
											// The operators group as (neither metatype nor
											// reg_som) or not an image series: with ImageSerie
											// false every remaining column is copied, with
											// ImageSerie true each row keeps its own metatype and
											// reg_som.
											if (colname != "metatype" && colname != "reg_som" || !bimageseries)
											{
												currentrow[colname] = doctable.Rows[ref_index][colname];
											}
										}
									}
									// A BILDESERIE row in the batch receives the title the
									// reference image had before it was replaced by its file name.
									if (stempTitle.Length > 0 &&
										currentrow["reg_som"].ToString().Length > 0 &&
										currentrow["reg_som"].ToString() == "BILDESERIE")
										currentrow["dok_tittel"] = stempTitle;
								}
								ref_ant = ref_ant + 1;
                                // Every added row gets a tick timestamp, a rev of "0" when empty,
                                // and the current user and time as registrar, whatever those
                                // columns held before.
                                currentrow[cStartData.timestampfieldname] = cFunctions.JTTicks();
								if (currentrow["rev"].ToString().Length == 0)
								{
									currentrow["rev"] = "0";
								}
								currentrow["reg_id"] = cStartData.JTUser;
								currentrow["reg_dato"] = DateTime.Now;
								// An empty dok_ref is generated: DOKUMENT rows (any case) try
								// HentNyRef first, and a row still without a reference gets the
								// next IMG_ number from genererNyRef. A reference starting with
								// "ERROR" is treated as a failure, and the text after those five
								// characters becomes the message.
								if (currentrow["dok_ref"].ToString().Length == 0)
								{
									string sref = "";
									if (currentrow["reg_som"].ToString().Length > 0 && currentrow["reg_som"].ToString().ToUpper() == "DOKUMENT")
									{
										ret = HentNyRef(activeconn, ref sref, false);
										if (ret != "OK")
										{
											throw new DatabaseException(ret);
										}
									}
									if (sref == "")
									{
										ret = genererNyRef(activeconn, ref sref);
										if (ret != "OK")
										{
											throw new DatabaseException(ret);
										}
									}
									else if (sref.Substring(0, 5) == "ERROR")
									{
										throw new DatabaseException(sref.Substring(5, sref.Length - 5));
									}
									// Rows after the first in the batch get their batch position
									// appended, so a generated "X" on the third added row becomes
									// "X-2".
									if (ref_ant > 0)
									{
										sref = sref + "-" + ref_ant.ToString();
									}
									currentrow["dok_ref"] = sref;
								}
								// An empty metatype defaults by reg_som: any value containing
								// "BILDE" (so BILDE and BILDESERIE, case-sensitive) gets
								// cStartData.DefaultMetatype, everything else "STD".
								if (currentrow["metatype"].ToString().Length == 0)
								{
									if (currentrow["reg_som"].ToString().IndexOf("BILDE") > -1)
									{
										currentrow["metatype"] = cStartData.DefaultMetatype;
									}
									else
									{
										currentrow["metatype"] = "STD";
									}
								}
								currentrow.EndEdit();

								// Oppdater tabellene opprettet med nytt dokument

								if (revtable != null && currentrow["reg_som"].ToString().ToUpper() == "DOKUMENT")
								{
									DataRow newrevrow = revtable.NewRow();
									newrevrow["dok_objectid"] = currentrow["objectid"];
									newrevrow["rev"] = 0;
									newrevrow["dok_filnavn"] = currentrow["dok_filnavn"];
									newrevrow["dok_dato"] = currentrow["dok_dato"];
									newrevrow["reg_dato"] = DateTime.Today;
									newrevrow["reg_av"] = cStartData.JTUser;
									newrevrow["doc_id"] = currentrow["doc_id"];
									newrevrow["status"] = "K";
									newrevrow.EndEdit();
									revtable.Rows.Add(newrevrow);
								}
							}
						}

						// Documents are inserted before variants, revisions and link tables,
						// keeping parent rows ahead of rows that point at them.
						SetDoc_InsertCommand();
						ret = activeconn.InsertIntoTable(doctable);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						for (int zz = 0; zz < docmetatable.Rows.Count; zz++)
						{
							currentrow = docmetatable.Rows[zz];
							if (currentrow.RowState == DataRowState.Added)
							{
                                currentrow[cStartData.timestampfieldname] = cFunctions.JTTicks();
								currentrow.EndEdit();
							}
						}

						SetDocMeta_InsertCommand();
						ret = activeconn.InsertIntoTable(docmetatable);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						// The main document's dok_ref and rev are read after reference generation,
						// so equipment and job rows inherit the final generated values.
						string p_dokref = ds_object.Tables[ObjectTableName].Rows[ObjectDSIndex]["dok_ref"].ToString();
						string p_rev = ds_object.Tables[ObjectTableName].Rows[ObjectDSIndex]["rev"].ToString();

						for (int zz = 0; zz < usttable.Rows.Count; zz++)
						{
							currentrow = usttable.Rows[zz];
							if (currentrow.RowState == DataRowState.Added)
							{
								// An equipment row carrying only a uts_kode is resolved to an
								// objid by a cCommonSQL lookup on that code; an unknown code
								// throws EQUIPNOTEXISTS and stops the save.
								if (currentrow["objid"].ToString().Length == 0 &&
									currentrow["uts_kode"].ToString().Length > 0)
								{
									string s_objid = cCommonSQL.GetDravoRiaObjidFromText(activeconn, currentrow["uts_kode"].ToString(), false);
									if (s_objid.Length > 0)
									{
										currentrow["objid"] = s_objid;
									}
									else
									{
										throw new DatabaseException(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));
									}
								}
								// Only rows with an empty dok_ref take the main document's dok_ref
								// and rev; rows that already name a reference keep it.
								if (currentrow["dok_ref"].ToString().Length == 0)
								{
									currentrow["dok_ref"] = p_dokref;
									currentrow["rev"] = p_rev;
									currentrow.EndEdit();
								}
							}
						}

                        if (revtable != null)
                        {
                            // Revisions, including those queued above for new documents, are
                            // inserted after the document rows.
                            oRelTables.Set_t250dok_revisjon_InsertCommand();
                            ret = activeconn.InsertIntoTable(revtable);
                            if (ret != "OK")
                            {
                                throw new DatabaseException(ret);
                            }
                        }

                        oRelTables.Set_t114dok_utstyr_InsertCommand();
						ret = activeconn.InsertIntoTable(usttable);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						for (int zz = 0; zz < btable.Rows.Count; zz++)
						{
							currentrow = btable.Rows[zz];
							if (currentrow.RowState == DataRowState.Added)
							{
								string s_objid = cFunctions.ObjectIdToString(currentrow["objectid"]);
								if (currentrow["dok_ref"].ToString().Length == 0)
								{
									currentrow["dok_ref"] = p_dokref;
									currentrow["rev"] = p_rev;
								}
								currentrow.EndEdit();
							}
						}

						// sobjectid is refreshed from the main document row so the relation
						// helpers below receive the id of the saved document.
						sobjectid = cFunctions.ObjectIdToString(ds_object.Tables[ObjectTableName].Rows[ObjectDSIndex]["objectid"]);

						// Each remaining related table is inserted through its oRelTables helper
						// in turn, with sobjectid passed where the helper needs the owning
						// document; the first non-OK result stops the save.
						ret = oRelTables.Save_t132dok_jobb_insert(ref ds_object, "t132dok_jobb", sobjectid);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						ret = oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel", sobjectid);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						ret = oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel_dd", sobjectid);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						ret = oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel_bs", sobjectid);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						ret = oRelTables.Save_t117dok_plassering_insert(ref ds_object);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						ret = oRelTables.Save_t251dokument_interessent_insert(ref ds_object);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						ret = oRelTables.Save_t150dok_kopi_insert(ref ds_object);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						ret = oRelTables.Save_t268dok_tilgang_insert(ref ds_object, sobjectid);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						ret = oRelTables.Save_t153dok_mottaker_insert(ref ds_object, sobjectid);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
					}

					// Deleted pass, children before parents: variants, equipment, jobs, the three
					// relation tables and the other related tables first, then revisions, then the
					// document rows, and only once the database rows are gone the stored content
					// of deleted revisions.
					if (ds_object.HasChanges(DataRowState.Deleted))
					{
						// deletedRevs starts without columns and is cloned from the revision
						// table's schema when the first deleted revision is found.
						DataTable deletedRevs = new DataTable();
						SetDocMeta_DeleteCommand();
						ret = activeconn.DeleteFromTable(docmetatable);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						oRelTables.Set_t114dok_utstyr_DeleteCommand();
						ret = activeconn.DeleteFromTable(usttable);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						ret = oRelTables.Save_t132dok_jobb_delete(ref ds_object, "t132dok_jobb");
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						oRelTables.SetObjRel_DeleteCommand();
						ret = activeconn.DeleteFromTable(table);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						// The same objekt_rel delete command is set again before each of the three
						// relation tables, matching the rule that every write in Save sets its
						// command immediately before use.
						oRelTables.SetObjRel_DeleteCommand();
						ret = activeconn.DeleteFromTable(table_dd);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						oRelTables.SetObjRel_DeleteCommand();
						ret = activeconn.DeleteFromTable(table_bs);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						ret = oRelTables.Save_t251dokument_interessent_delete(ref ds_object);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						ret = oRelTables.Save_t117dok_plassering_delete(ref ds_object);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						ret = oRelTables.Save_t150dok_kopi_delete(ref ds_object);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						ret = oRelTables.Save_t268dok_tilgang_delete(ref ds_object);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						ret = oRelTables.Save_t153dok_mottaker_delete(ref ds_object);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						if (revtable != null)
						{
							// A deleted DataRow no longer exposes current values, so doc_id and
							// dok_filnavn are read from the Original version and copied into
							// deletedRevs before DeleteFromTable runs.
							foreach (DataRow row in revtable.Rows)
							{
								if (row.RowState == DataRowState.Deleted)
								{
									if (deletedRevs.Columns.Count == 0)
									{
										deletedRevs = revtable.Clone();
									}
									DataRow newrow = deletedRevs.NewRow();
									newrow["doc_id"] = row["doc_id", DataRowVersion.Original];
									newrow["dok_filnavn"] = row["dok_filnavn", DataRowVersion.Original];
									deletedRevs.Rows.Add(newrow);
								}
							}

							oRelTables.Set_t250dok_revisjon_DeleteCommand();
							ret = activeconn.DeleteFromTable(revtable);
							if (ret != "OK")
							{
								throw new DatabaseException(ret);
							}
						}


						SetDoc_DeleteCommand();
						ret = activeconn.DeleteFromTable(doctable);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}

						// Cleanup of files or documents rows for deleted revisions runs last,
						// after the database rows are removed.
						if (deletedRevs != null && deletedRevs.Rows.Count > 0)
						{
							ret = DeleteRevisionDocsFromDisk(activeconn, deletedRevs);
							if (ret != "OK")
							{
								throw new DatabaseException(ret);
							}
						}
					}

					// For an image series, once its own rows are saved, each BILDE document linked
					// from it through objekt_rel is loaded into its own cDocument, gets this
					// document's column values except those in the exclusion list (objectid,
					// dok_ref, image_id, dok_dato, reg_dato, reg_id, dok_filnavn, dok_id,
					// parent_objectid, reg_som), and is saved.
					if (ds_object.Tables[ObjectTableName].Rows[ObjectDSIndex]["reg_som"].ToString() == "BILDESERIE")
					{
						string sql = "select objectid2 from objekt_rel where objectid1 = " + sobjectid +
							" and objectid2 in (select objectid from t110dok_dokument where reg_som = 'BILDE')";
						DataSet ds = new DataSet();
						ret = activeconn.GetDataSet(ds,"objekt_rel", sql);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
						{
							foreach (DataRow row in ds.Tables[0].Rows)
							{
								// The member's Save runs its own privilege check and passes; its
								// reg_som is BILDE, so that Save does not cascade further.
								cDocument tdoc = new cDocument(activeconn);
								tdoc.GetData(row[0].ToString());
								if (tdoc.ObjectFound)
								{
									foreach (DataColumn column in ds_object.Tables["t110dok_dokument"].Columns)
									{
										if (column.ColumnName.ToLower() != "objectid" &&
											column.ColumnName.ToLower() != "dok_ref" &&
											column.ColumnName.ToLower() != "image_id" &&
											column.ColumnName.ToLower() != "dok_dato" &&
											column.ColumnName.ToLower() != "reg_dato" &&
											column.ColumnName.ToLower() != "reg_id" &&
											column.ColumnName.ToLower() != "dok_filnavn" &&
											column.ColumnName.ToLower() != "dok_id" &&
											column.ColumnName.ToLower() != "parent_objectid" &&
											column.ColumnName.ToLower() != "reg_som")
										{
											tdoc.ds_object.Tables["t110dok_dokument"].Rows[0][column.ColumnName] = ds_object.Tables["t110dok_dokument"].Rows[0][column.ColumnName];
										}
									}
									row.EndEdit();
									// A member whose save fails stops the series save with that
									// member's message.
									ret = tdoc.Save();
									if (ret != "OK")
									{
										throw new DatabaseException(ret);
									}
								}
							}
						}
					}
				}
				else
				{
					// Without write privilege nothing is written and the NOTPRIV text is returned.
					throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTPRIV"));
				}
			}
			catch (DatabaseException E)
			{
				// Failures are returned as text rather than thrown, so callers must compare the
				// result with "OK".
				ret = E.DatabaseMessage;
			}
			catch (Exception E)
			{
				ret = E.Message;
			}
			return ret;
		}

		/// <summary>
		/// Removes stored content for deleted revisions by storage mode: in file-path mode each
		/// row's file DocumentDBPath + doc_id + extension is deleted, skipping doc_id "0"; with
		/// DocumentInDB the matching documents row is deleted for each non-empty doc_id; with files
		/// kept at their own paths nothing is removed. Returns "OK" or the first exception's text.
		/// </summary>
		private static string DeleteRevisionDocsFromDisk(DatabaseHandler conn, DataTable dt_deletedRev)
		{
			string ret = "OK";
			try
			{
				if (!cStartData.DocumentInDB)
				{
					if (cStartData.DocumentFilePathInDB)
					{
						//Delete related documentfiles
						foreach (DataRow row in dt_deletedRev.Rows)
						{
							string sdocid = row["doc_id"].ToString();
							string sdocname = row["dok_filnavn"].ToString();
							string srevfile = cStartData.DocumentDBPath + sdocid + Path.GetExtension(sdocname);
							if (sdocid != "0")
							{
								// The read-only flag is cleared first because Save makes approved
								// revision files read-only, and File.Delete cannot remove a
								// read-only file.
								System.IO.File.SetAttributes(srevfile, FileAttributes.Normal);
								System.IO.File.Delete(srevfile);
							}
						}
					}
				}
				else
				{
					foreach (DataRow dRow in dt_deletedRev.Rows)
					{
						string sdocid = dRow["doc_id"].ToString();
						dRow["dok_filnavn"].ToString();

						if (sdocid.Length > 0)
						{
							// Each documents row is removed by a separate non-query; the first
							// failure stops the loop and its message is returned.
							string ssql = "delete from documents where document = " + sdocid;
							int idel = 0;
							conn.NewNonQueryCommand(ssql);
							ret = conn.ExecuteNonQuerySQL(ref idel);
							if (ret != "OK")
							{
								throw new DatabaseException(ret);
							}
						}
					}
				}
			}
			catch (Exception E)
			{
				ret = E.Message;
			}
			return ret;
		}

		/// <summary>
		/// Henter data fra relasjonstabeller
		/// </summary>
		/// <param name="s_nodecode">Nodekode for objektet</param>
		public override void GetData(string s_nodecode)
		{
			// Loads one document and its related tables into ds_object. The document query applies
			// DocSelectText's sharing filter and, under DOKUMENT_AVANSERT, the read-privilege
			// function; when that leaves no row, the related tables are not queried at all.
			// Failures are shown through cUserMessage, not returned.
			try
			{
				sobjectid = s_nodecode;
				// sobjectid is set before validation, so even a failed call changes the current
				// object id.
				if (sobjectid == null || sobjectid.Length == 0)
				{
					throw new Exception(cJTApplicationText.GetUserMessage("NOOBJDOC"));
				}
				string ret;
				string sextra = "";
				// Rows whose reg_som is not 'Dokument' pass this filter whatever the privilege
				// function returns.
				if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
				{
					sextra = " and (" + isyDBC.GetFunctionName("jobt_dbpk", "dok_priv_les") + "(objectid, '" + cStartData.MyDepartment + "', '" + cStartData.JTUser + "') = 1 or reg_som <> 'Dokument')";
				}
				ret = activeconn.GetDataSet(ds_object, "t110dok_dokument", cFunctions.AddWhereAnd(DocSelectText, "objectid = " + s_nodecode + sextra));
				if (ret != "OK")
				{
					throw new DatabaseException(ret);
				}
				if (ds_object.Tables["t110dok_dokument"].Rows.Count > 0)
				{
					// Each related table is loaded with its oRelTables select string plus a where
					// clause on this document; the first failing query stops the load and leaves
					// the later tables unfilled.
					ret = activeconn.GetDataSet(ds_object, "t250dok_revisjon", oRelTables.Select_t250dok_revisjon + " where dok_objectid = " + s_nodecode);
					if (ret != "OK")
					{
						throw new DatabaseException(ret);
					}

					ret = activeconn.GetDataSet(ds_object, "t251dokument_interessent", oRelTables.Select_t251dokument_interessent + " where objectid = " + s_nodecode);
					if (ret != "OK")
					{
						throw new DatabaseException(ret);
					}

					ret = activeconn.GetDataSet(ds_object, "t150dok_kopi", oRelTables.Select_t150dok_kopi + " where objectid = " + s_nodecode);
					if (ret != "OK")
					{
						throw new DatabaseException(ret);
					}

					ret = activeconn.GetDataSet(ds_object, "t268dok_tilgang", oRelTables.Select_t268dok_tilgang + " where objectid = " + s_nodecode + " order by tilgangsnivaa, kode");
					if (ret != "OK")
					{
						throw new DatabaseException(ret);
					}

					ret = activeconn.GetDataSet(ds_object, "t153dok_mottaker", oRelTables.Select_t153dok_mottaker + " where objectid = " + s_nodecode);
					if (ret != "OK")
					{
						throw new DatabaseException(ret);
					}

					ret = activeconn.GetDataSet(ds_object, "doc_variant", sel_doc_variant + " where objectid = " + s_nodecode);
					if (ret != "OK")
					{
						throw new DatabaseException(ret);
					}

					// Ordinary relations exclude DOC_DOC and DOCFOLDER links; folder membership is
					// not loaded at all, and DOC_DOC links go into objekt_rel_dd further down.
					ret = activeconn.GetDataSet(ds_object, "objekt_rel", oRelTables.Select_objekt_rel + " where reltype not in ('DOC_DOC', 'DOCFOLDER') and objectid2 = " + s_nodecode);
					if (ret != "OK")
					{
						throw new DatabaseException(ret);
					}

					if (ds_object.Tables["t110dok_dokument"].Rows[0]["reg_som"].ToString() == "BILDESERIE")
					{
						// Only an image series loads objekt_rel_bs, holding its links to BILDE
						// documents.
						ret = activeconn.GetDataSet(ds_object, "objekt_rel_bs", oRelTables.Select_objekt_rel + " where objectid1 = " + s_nodecode + " and objectid2 in (select objectid from t110dok_dokument where reg_som = 'BILDE')");
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
					}

					// objekt_rel_tekst holds links by text code, so the object id is quoted and
					// compared with kode_2.
					ret = activeconn.GetDataSet(ds_object, "objekt_rel_tekst", oRelTables.Select_objekt_rel_tekst + " where reltype not in ('DOC_DOC', 'DOCFOLDER') and kode_2 = '" + s_nodecode + "'");
					if (ret != "OK")
					{
						throw new DatabaseException(ret);
					}

					ret = activeconn.GetDataSet(ds_object, "objekt_rel_dd", oRelTables.Select_objekt_rel + " where reltype = 'DOC_DOC' and objectid1 = " + s_nodecode);
					if (ret != "OK")
					{
						throw new DatabaseException(ret);
					}

					// Equipment, jobs and placements are linked by dok_ref and rev, so both are
					// read from the loaded row with single quotes doubled for use inside string
					// literals.
					string sdokref = ds_object.Tables["t110dok_dokument"].Rows[0]["dok_ref"].ToString().Replace("'", "''");
					string s_rev = ds_object.Tables["t110dok_dokument"].Rows[0]["rev"].ToString().Replace("'", "''");

					// Equipment links are limited to objids whose utstyr row has kategori 'U'.
					ret = activeconn.GetDataSet(ds_object, "t114dok_utstyr", oRelTables.Select_t114dok_utstyr_Dok + " where dok_ref = '" + sdokref + "' and rev = '" + s_rev + "' and objid in (select objid from utstyr where kategori = 'U')");
					if (ret != "OK")
					{
						throw new DatabaseException(ret);
					}

					ret = activeconn.GetDataSet(ds_object, "t132dok_jobb", oRelTables.Select_t132dok_jobb + " where dok_ref = '" + sdokref + "' and rev = '" + s_rev + "'");
					if (ret != "OK")
					{
						throw new DatabaseException(ret);
					}

					ret = activeconn.GetDataSet(ds_object, "t117dok_plassering", oRelTables.Select_t117dok_plassering + " where dok_ref = '" + sdokref + "' and rev = '" + s_rev + "'");
					if (ret != "OK")
					{
						throw new DatabaseException(ret);
					}
				}
			}
			catch (DatabaseException E)
			{
                cUserMessage.ShowMessage(E.DatabaseMessage);
			}
			catch (Exception E)
			{
                cUserMessage.ExceptionHandling(E);
			}
		}

		/// <summary>
		/// Sletter objektet i det logiske datasettet
		/// </summary>
		/// <param name="s_nodecode">Nodekode for objektet</param>
		public string DeleteData(string s_nodecode)
		{
			// Marks every in-memory row of s_nodecode as Deleted in each document table; nothing
			// reaches the database until Save's Deleted pass. The result is always "OK", and
			// errors are only shown through cUserMessage.
			string sdokref = "";
			string srev = "";
			try
			{
				foreach (DataRow row in ds_object.Tables["t250dok_revisjon"].Rows)
				{
					if (cFunctions.ObjectIdToString(row["dok_objectid"]) == s_nodecode)
					{
						row.Delete();
					}
				}
				foreach (DataRow row in ds_object.Tables["t251dokument_interessent"].Rows)
				{
					if (cFunctions.ObjectIdToString(row["objectid"]) == s_nodecode)
					{
						row.Delete();
					}
				}
				foreach (DataRow row in ds_object.Tables["t150dok_kopi"].Rows)
				{
					if (cFunctions.ObjectIdToString(row["objectid"]) == s_nodecode)
					{
						row.Delete();
					}
				}
				foreach (DataRow row in ds_object.Tables["t268dok_tilgang"].Rows)
				{
					if (cFunctions.ObjectIdToString(row["objectid"]) == s_nodecode)
					{
						row.Delete();
					}
				}
				foreach (DataRow row in ds_object.Tables["t153dok_mottaker"].Rows)
				{
					if (cFunctions.ObjectIdToString(row["objectid"]) == s_nodecode)
					{
						row.Delete();
					}
				}

				// The document row is handled before the equipment and job loops because those
				// loops match on the dok_ref and rev captured here.
				foreach (DataRow row in ds_object.Tables["t110dok_dokument"].Rows)
				{
					if (cFunctions.ObjectIdToString(row["objectid"]) == s_nodecode)
					{
						sdokref = row["dok_ref"].ToString();
						srev = row["rev"].ToString();
						row.Delete();
					}
				}
				foreach (DataRow row in ds_object.Tables["doc_variant"].Rows)
				{
					if (cFunctions.ObjectIdToString(row["objectid"]) == s_nodecode)
					{
						row.Delete();
					}
				}
				foreach (DataRow row in ds_object.Tables["objekt_rel"].Rows)
				{
					// Relations are removed when the document appears on either side.
					if (cFunctions.ObjectIdToString(row["objectid1"]) == s_nodecode || Convert.ToInt64(row["objectid2"]).ToString() == s_nodecode)
					{
						row.Delete();
					}
				}
				foreach (DataRow row in ds_object.Tables["t114dok_utstyr"].Rows)
				{
					if (row["dok_ref"].ToString() == sdokref || row["rev"].ToString() == srev)
					{
						row.Delete();
					}
				}
				foreach (DataRow row in ds_object.Tables["t132dok_jobb"].Rows)
				{
					if (row["dok_ref"].ToString() == sdokref || row["rev"].ToString() == srev)
					{
						row.Delete();
					}
				}
			}
			catch (DatabaseException E)
			{
                cUserMessage.ShowMessage(E.DatabaseMessage);
			}
			catch (Exception E)
			{
                cUserMessage.ExceptionHandling(E);
			}
			return "OK";
		}

        /// <summary>
        /// CreateDataSet must run first so the table fields exist; ObjectTableName names the
        /// document table for code that reads the main row through ObjectTableName and
        /// ObjectDSIndex, as Save does.
        /// </summary>
        public cDocument(DatabaseHandler conn)
        {
            activeconn = conn;
            CreateDataSet();
            ObjectTableName = "t110dok_dokument";
        }

        /// <summary>
        /// Chains to the basic constructor, then records category and level and loads the object
        /// configuration for them.
        /// </summary>
        public cDocument(DatabaseHandler conn, string scat, int ilevel)
            : this(conn)
        {
            sobjcategory = scat;
            i_objectlevel = ilevel;
            GetObjectConfig(scat, ilevel);
        }
        #endregion

        #region STATIC METHODS
        /// <summary>
        /// Oppretter dataset for dokumenttabellen på klientsiden.
        /// </summary>
        public static DataSet DocDataSet()
		{
			// Builds the client-side schema of t110dok_dokument with the columns the insert,
			// update and sel_t110dok_dokument use, typed as int, DateTime or string; returns null
			// when building fails.
			DataTable table;
			DataSet ds_dok;
			try
			{
				ds_dok = new DataSet();
				table = new DataTable("t110dok_dokument");
				table.Columns.Add(new DataColumn("objectid", typeof(int)));
				table.Columns.Add(new DataColumn("parent_objectid", typeof(int)));
				table.Columns.Add(new DataColumn("dok_ref", typeof(string)));
				table.Columns.Add(new DataColumn("dok_dato", typeof(DateTime)));
				table.Columns.Add(new DataColumn("rev", typeof(string)));
				table.Columns.Add(new DataColumn("meta1", typeof(string)));
				table.Columns.Add(new DataColumn("meta2", typeof(string)));
				table.Columns.Add(new DataColumn("meta3", typeof(string)));
				table.Columns.Add(new DataColumn("meta4", typeof(string)));
				table.Columns.Add(new DataColumn("meta5", typeof(string)));
				table.Columns.Add(new DataColumn("meta6", typeof(string)));
				table.Columns.Add(new DataColumn("meta7", typeof(string)));
				table.Columns.Add(new DataColumn("meta8", typeof(string)));
				table.Columns.Add(new DataColumn("meta9", typeof(string)));
				table.Columns.Add(new DataColumn("meta10", typeof(string)));
				table.Columns.Add(new DataColumn("meta11", typeof(string)));
				table.Columns.Add(new DataColumn("meta12", typeof(string)));
				table.Columns.Add(new DataColumn("period_number", typeof(int)));
				table.Columns.Add(new DataColumn("period_year", typeof(int)));
				table.Columns.Add(new DataColumn("external_url", typeof(string)));
				table.Columns.Add(new DataColumn("merknad", typeof(string)));
				table.Columns.Add(new DataColumn("dok_tittel", typeof(string)));
				table.Columns.Add(new DataColumn("dok_filnavn", typeof(string)));
				table.Columns.Add(new DataColumn("metatype", typeof(string)));
				table.Columns.Add(new DataColumn("image_id", typeof(int)));
				table.Columns.Add(new DataColumn("deling", typeof(string)));
				table.Columns.Add(new DataColumn("reg_id", typeof(string)));
				table.Columns.Add(new DataColumn("reg_dato", typeof(DateTime)));
				table.Columns.Add(new DataColumn("endret_av", typeof(string)));
				table.Columns.Add(new DataColumn("endret_dato", typeof(DateTime)));
				table.Columns.Add(new DataColumn("korr_dato", typeof(DateTime)));
				table.Columns.Add(new DataColumn("prosj_ref", typeof(string)));
				table.Columns.Add(new DataColumn("gt_firma_k", typeof(string)));
				table.Columns.Add(new DataColumn("gt_pers_k", typeof(string)));
				table.Columns.Add(new DataColumn("sbh_firma_k", typeof(string)));
				table.Columns.Add(new DataColumn("sbh_person_k", typeof(string)));
				table.Columns.Add(new DataColumn("avsender_firma_k", typeof(string)));
				table.Columns.Add(new DataColumn("avsender_person_k", typeof(string)));
				table.Columns.Add(new DataColumn("sak_k", typeof(string)));
				table.Columns.Add(new DataColumn("sakdet_k", typeof(string)));
				table.Columns.Add(new DataColumn("tema_k", typeof(string)));
				table.Columns.Add(new DataColumn("temadet_k", typeof(string)));
				table.Columns.Add(new DataColumn("arkivkode", typeof(string)));
				table.Columns.Add(new DataColumn("lokalisering", typeof(string)));
				table.Columns.Add(new DataColumn("retning", typeof(string)));
				table.Columns.Add(new DataColumn("svarfrist", typeof(DateTime)));
				table.Columns.Add(new DataColumn("forsendelse", typeof(string)));
				table.Columns.Add(new DataColumn("journal_nr", typeof(string)));
				table.Columns.Add(new DataColumn("utsjekket_av", typeof(string)));
				table.Columns.Add(new DataColumn("utsjekket_dato", typeof(DateTime)));
				table.Columns.Add(new DataColumn("utsjekket_til", typeof(string)));
				table.Columns.Add(new DataColumn("utsjekket", typeof(string)));
				table.Columns.Add(new DataColumn("rev_dato", typeof(DateTime)));
				table.Columns.Add(new DataColumn("ekstern_ref", typeof(string)));
				table.Columns.Add(new DataColumn("ekstern_id", typeof(string)));
				table.Columns.Add(new DataColumn("statuskode", typeof(string)));
				table.Columns.Add(new DataColumn("dok_kategori", typeof(string)));
				table.Columns.Add(new DataColumn("dok_sign", typeof(string)));
				table.Columns.Add(new DataColumn("dok_maal", typeof(string)));
				table.Columns.Add(new DataColumn("doc_id", typeof(int)));
				table.Columns.Add(new DataColumn("reg_som", typeof(string)));
				table.Columns.Add(new DataColumn("jobbkat_k", typeof(string)));
				table.Columns.Add(new DataColumn("fysiskdok", typeof(string)));
				table.Columns.Add(new DataColumn("dok_type", typeof(string)));
				table.Columns.Add(new DataColumn("revisjon", typeof(string)));
				table.Columns.Add(new DataColumn("edocs", typeof(string)));
				table.Columns.Add(new DataColumn("mobile_id", typeof(string)));
                // The timestamp column is text under its configured name, matching the varchar
                // parameters used for it in the commands.
                table.Columns.Add(new DataColumn(cStartData.timestampfieldname, typeof(string)));
				ds_dok.Tables.Add(table);
			}
			catch (Exception)
			{
				ds_dok = null;
			}

			return ds_dok;
		}

		/// <summary>
		/// Oppretter tabell for dokumentvarianter på klientsiden.
		/// </summary>
		public static void MetaDocDataSet(ref DataSet ds_object)
		{
			// Adds the doc_variant schema to the given DataSet; any failure is swallowed and
			// leaves the DataSet without that table.
			try
			{
				DataTable table;
				table = new DataTable("doc_variant");
				table.Columns.Add(new DataColumn("objectid", typeof(int)));
				table.Columns.Add(new DataColumn("metatype", typeof(string)));
				table.Columns.Add(new DataColumn("meta1", typeof(string)));
				table.Columns.Add(new DataColumn("meta2", typeof(string)));
				table.Columns.Add(new DataColumn("meta3", typeof(string)));
				table.Columns.Add(new DataColumn("meta4", typeof(string)));
				table.Columns.Add(new DataColumn("meta5", typeof(string)));
				table.Columns.Add(new DataColumn("meta6", typeof(string)));
				table.Columns.Add(new DataColumn("meta7", typeof(string)));
				table.Columns.Add(new DataColumn("meta8", typeof(string)));
				table.Columns.Add(new DataColumn("meta9", typeof(string)));
				table.Columns.Add(new DataColumn("meta10", typeof(string)));
				table.Columns.Add(new DataColumn("meta11", typeof(string)));
				table.Columns.Add(new DataColumn("meta12", typeof(string)));
				table.Columns.Add(new DataColumn("versjon", typeof(string)));
				table.Columns.Add(new DataColumn("image_id", typeof(int)));
                table.Columns.Add(new DataColumn(cStartData.timestampfieldname, typeof(string)));
				ds_object.Tables.Add(table);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Søker etter objekt basert på kategori og nodekode. Henter relevante data fra relasjonstabellene.
		/// </summary>
		/// <param name="conn">Databaseforbindelse</param>
		/// <param name="ds">Datasettet som skal inneholde verdiene</param>
		/// <param name="s_value">Søkeverdi (ofte objectid)</param>
		public static string DocObjectSearch(DatabaseHandler conn, ref DataSet ds, string s_value)
		{
			// Loads the document with the given objectid through the DocSelectText sharing filter
			// into ds; returns "OK" or, after showing it, the database message.
			string ret = "OK";
			string swhere = "";
			string strSQL = "";
			try
			{
				swhere = " objectid = " + s_value;
				strSQL = cFunctions.AddWhereAnd(DocSelectText, swhere);
				ret = conn.GetDataSet(ds, "t110dok_dokument", strSQL);
				if (ret != "OK")
				{
					throw new DatabaseException(ret);
				}
				ret = "OK";
			}
			catch (DatabaseException E)
			{
                cUserMessage.ShowMessage(E.DatabaseMessage);
			}
			return ret;
		}

		/// <summary>
		/// Søker etter revisjon for relevant dokument
		/// </summary>
		/// <param name="conn">Databaseforbindelse</param>
		/// <param name="ds">Datasettet som skal inneholde verdiene</param>
		/// <param name="s_value">Søkeverdi (ofte doc_id)</param>
		public static string DocObjectRevisionSearch(DatabaseHandler conn, ref DataSet ds, string s_value)
		{
			// Loads the revision rows whose doc_id equals s_value into the t250dok_revisjon table
			// of ds; no sharing or privilege filter is applied.
			string ret = "OK";
			string swhere = "";
			string strSQL = "";
			try
			{
				swhere = " doc_id = " + s_value;
				strSQL = cFunctions.AddWhereAnd("select dok_objectid, rev, dok_filnavn, dok_dato, reg_dato, reg_av, doc_id, godkjent_dato, godkjent_av, status, kommentar from t250dok_revisjon", swhere);
				ret = conn.GetDataSet(ds, "t250dok_revisjon", strSQL);
				if (ret != "OK")
				{
					throw new DatabaseException(ret);
				}
				ret = "OK";
			}
			catch (DatabaseException E)
			{
                cUserMessage.ShowMessage(E.DatabaseMessage);
			}
			return ret;
		}

        /// <summary>
        /// Runs the advanced search: the category decides the reg_som filter, the clause from
        /// BuildAdvancedSearchWhere is appended, the read-privilege filter is added under
        /// DOKUMENT_AVANSERT, and the select list gains search columns. Returns "OK" or the
        /// database message without showing it.
        /// </summary>
        public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, ArrayList qry_list, string s_cat)
        {
            string returnMessage = "OK";
            try
            {
                string adv_where = BuildAdvancedSearchWhere(qry_list, s_cat, "DOC");
                string sqlText = DocSelectText;
                string docQuery = "";
                // Category "D" searches 'Dokument' rows, and for the one customer id tested here
                // the ValidDepartments condition or an empty jobbkat_k is required as well; any
                // other category searches BILDE and BILDESERIE rows.
                if (s_cat == "D")
                {
                    docQuery = " reg_som = 'Dokument'";
                    if (cStartData.CustomerID == "2001")
                    {
                        docQuery = cFunctions.AddAnd(docQuery, "(" + cStartData.ValidDepartments + " or (jobbkat_k is null))");
                    }
                }
                else
                {
                    docQuery = " (reg_som = 'BILDE' or reg_som = 'BILDESERIE')";
                }
                // adv_where < not empty as the default. It always contains the reg_som = part
                // But we have to make sure that it never starts with blank
                if (adv_where.Length > 0)
                {
                    adv_where = docQuery + " and " + adv_where;
                }
                else
                {
                    adv_where = docQuery;
                }

                if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
                {
                    string spriveleges = " (" + isyDBC.GetFunctionName("jobt_dbpk", "dok_priv_les") + "(objectid, '" + cStartData.MyDepartment + "', '" + cStartData.JTUser + "') = 1 or reg_som <> 'Dokument')";
                    adv_where = cFunctions.AddAnd(adv_where, spriveleges);
                }
                // The extra columns are spliced in by replacing the text "from t110dok_dokument"
                // in DocSelectText, so that text must appear exactly so in sel_t110dok_dokument;
                // for s_cat "B" the added columns end with 'B' as searchkategori.
                string query =
                    cFunctions.AddWhereAnd(
                        sqlText.Replace(
                            "from t110dok_dokument",
                            ", objectid as objectid, reg_som as searchtype, dok_dato as searchdato, '" + s_cat + "' as searchkategori from t110dok_dokument"
                        ),
                        adv_where
                    );
                returnMessage = conn.GetDataSet(ds, "t110dok_dokument", query);
                if (returnMessage != "OK")
                {
                    throw new DatabaseException(returnMessage);
                }
            }
            catch (DatabaseException E)
            {
                returnMessage = E.DatabaseMessage;
            }
            return returnMessage;
        }

		/// <summary>
		/// Søker etter alle forekomster i tablen som inneholder søkeverdi i relevante felt.
		/// </summary>
		/// <param name="conn">Databaseforbindelse</param>
		/// <param name="ds">Datasettet som skal inneholde verdiene</param>
		/// <param name="s_value">Søkeverdi</param>
		public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value)
		{
			// Without a user query no where clause is built, so this overload returns "OK" and
			// leaves ds unchanged.
			return SimpleSearch(conn, ref ds, s_value, null);
		}

        /// <summary>
        /// Søk etter dokumenter som fyller kriteriene for enkeltsøk.
        /// </summary>
        /// <param name="conn">Databaseforbindelsen</param>
        /// <param name="ds">Datasettet som skal fylles, returverdi</param>
        /// <param name="s_value">Søkeverdien</param>
        /// <param name="usr_qry">Brukers defaultsøk</param>
        /// <returns></returns>
        public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
        {

            // Nothing is queried when s_value or the built clause is empty; the search category
            // comes from usr_qry.ObjectCategory.
            string returnMessage = "OK";
            try
            {
                if (s_value.Length > 0)
                {
                    string simple_where = usr_qry != null ? BuildSimpleSearchWhere(s_value, usr_qry, "DOC") : "";
                    if (simple_where.Length > 0)
                    {
                        string searchCat = usr_qry.ObjectCategory;
                        // Unlike the advanced search, this department condition is added only when
                        // ValidDepartments is non-empty.
                        if (searchCat == "D" && cStartData.CustomerID == "2001" && cStartData.ValidDepartments.Length > 0)
                        {
                            simple_where = cFunctions.AddAnd(simple_where, "(" + cStartData.ValidDepartments + " or (jobbkat_k is null))");
                        }
                        if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
                        {

                            string spriveleges = " (" + isyDBC.GetFunctionName("jobt_dbpk", "dok_priv_les") + "(objectid, '" + cStartData.MyDepartment + "', '" + cStartData.JTUser + "') = 1 or reg_som <> 'Dokument')";
                            simple_where = cFunctions.AddAnd(simple_where, spriveleges);
                        }
                        string sqlText = DocSelectText;
                        string strSQL = cFunctions.AddWhereAnd(
                            sqlText.Replace(
                                "from t110dok_dokument",
                                ", objectid as objectid, reg_som as searchtype, dok_dato as searchdato, '" + searchCat + "' as searchkategori from t110dok_dokument"
                            ),
                            simple_where
                        );
                        // Widens an image filter from the built clause so series are found too;
                        // this relies on BuildSimpleSearchWhere producing exactly "upper(reg_som)
                        // = 'BILDE'".
                        strSQL = strSQL.Replace("upper(reg_som) = 'BILDE'", "upper(reg_som) in ('BILDE','BILDESERIE')");
                        returnMessage = conn.GetDataSet(ds, "t110dok_dokument", strSQL);
                        if (returnMessage != "OK")
                        {
                            throw new DatabaseException(returnMessage);
                        }
                    }
                }
            }
            catch (DatabaseException E)
            {
                cUserMessage.ShowMessage(E.DatabaseMessage);
            }
            return returnMessage;
        }

		/// <summary>
		/// Reports through s_foundRelation whether any child listed under s_parentObjectid in
		/// objekt_rel has links besides the one to that parent, checking each through
		/// DocumentRelation. The flag is only ever set to "Yes", so the caller must initialise it,
		/// for example to "No", and must not pass null because DocumentRelation calls ToUpper on
		/// it.
		/// </summary>
		public static string CheckForRelation(DatabaseHandler conn, string s_parentObjectid, ref string s_foundRelation)
		{
			string sqlText;
			DataSet ds;
			string ret = "OK";
			try
			{
				sqlText = "select objectid2 from objekt_rel where objectid1 = " + s_parentObjectid;
				ds = new DataSet();
				ret = conn.GetDataSet(ds, "objekt_rel", sqlText);
				if (ret != "OK")
				{
					throw new DatabaseException(ret);
				}
				foreach (DataRow tempRow in ds.Tables[0].Rows)
				{
					if (tempRow[0].ToString() != null && tempRow[0].ToString() != s_parentObjectid)
					{
						ret = DocumentRelation(conn, s_parentObjectid, tempRow[0].ToString(), ref s_foundRelation);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
					}
				}
				ds.Dispose();
			}
			catch (DatabaseException E)
			{
				ret = E.DatabaseMessage;
			}
			return ret;
		}

		/// <summary>
		/// Sets s_foundRelation to "Yes" when document s_objectid has any link apart from
		/// s_parentObjectid, trying in turn objekt_rel, t132dok_jobb, objekt_rel_tekst,
		/// t114dok_utstyr and doc_variant rows sharing its image_id, and skipping later checks once
		/// one hits. An id without a document row returns "OK" and leaves the flag alone.
		/// </summary>
		public static string DocumentRelation(DatabaseHandler conn, string s_parentObjectid, string s_objectid, ref string s_foundRelation)
		{
			string sqlText;
			string ret = "OK";
			try
			{
				sqlText = "select dok_ref, rev, image_id, reg_som from t110dok_dokument where objectid = " + s_objectid;
				DataSet ds = new DataSet();
				ret = conn.GetDataSet(ds, "t110dok_dokument", sqlText);
				if (ret != "OK")
				{
					throw new DatabaseException(ret);
				}
				if (ds.Tables[0].Rows.Count > 0)
				{
					string srev;
					string dokref = ds.Tables[0].Rows[0]["dok_ref"].ToString().Replace("'", "''");
					srev = ds.Tables[0].Rows[0]["rev"].ToString().Replace("'", "''");
					string imgid = ds.Tables[0].Rows[0]["image_id"].ToString();

					if (cFunctions.IsIntegerNumber(s_objectid))
					{
						sqlText = "";
						// With a null parent any objekt_rel row on either side counts; with a
						// numeric parent, links from that parent to this document are ignored
						// while links from this document still count. A non-numeric parent skips
						// this check.
						if (s_parentObjectid == null)
						{
							sqlText = "select * from objekt_rel where objectid2 = " + s_objectid + " or objectid1 = " + s_objectid;
						}
						else if (cFunctions.IsIntegerNumber(s_parentObjectid))
						{
							sqlText = "select * from objekt_rel where (objectid1 != " + s_parentObjectid + " and objectid2 = " + s_objectid + ")" +
								" or objectid1 = " + s_objectid;
						}
						if (sqlText.Length > 0)
						{
							// The same DataSet receives each query under its own table name, so
							// earlier results stay beside the new one.
							ret = conn.GetDataSet(ds, "objekt_rel", sqlText);
							if (ret != "OK")
							{
								throw new DatabaseException(ret);
							}
							if (ds.Tables["objekt_rel"].Rows.Count > 0)
							{
								s_foundRelation = "Yes";
							}
						}
					}
					if (s_foundRelation.ToUpper() != "YES")
					{
						sqlText = "select * from t132dok_jobb where dok_ref = '" + dokref + "' and rev = '" + srev + "'";
						ret = conn.GetDataSet(ds, "t132dok_jobb", sqlText);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						if (ds.Tables["t132dok_jobb"].Rows.Count > 0)
						{
							foreach (DataRow row in ds.Tables["t132dok_jobb"].Rows)
							{
								// A job link counts unless its objectid is the parent; document 90
								// in series 10 that is also linked to job 55 gets "Yes" here.
								if (cFunctions.ObjectIdToString(row["objectid"]) != s_parentObjectid)
								{
									s_foundRelation = "Yes";
									break;
								}
							}
						}
					}
					if (s_foundRelation.ToUpper() != "YES")
					{
						sqlText = "select * from objekt_rel_tekst where kode_1 = '" + s_objectid + "' or kode_2 = '" + s_objectid + "'";
						ret = conn.GetDataSet(ds, "objekt_rel_tekst", sqlText);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						if (ds.Tables["objekt_rel_tekst"].Rows.Count > 0)
						{
							s_foundRelation = "Yes";
						}
					}
					if (s_foundRelation.ToUpper() != "YES")
					{
						sqlText = "select * from t114dok_utstyr where dok_ref = '" + dokref + "' and rev = '" + srev + "'";
						ret = conn.GetDataSet(ds, "t114dok_utstyr", sqlText);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						if (ds.Tables["t114dok_utstyr"].Rows.Count > 0)
						{
							foreach (DataRow row in ds.Tables["t114dok_utstyr"].Rows)
							{
								if (cFunctions.ObjectIdToString(row["objid"]) != s_parentObjectid)
								{
									s_foundRelation = "Yes";
									break;
								}
							}
						}
					}
					// A doc_variant row carrying the same image_id counts as a link, so an image
					// used as a variant is not seen as free.
					if (cFunctions.IsIntegerNumber(imgid) && s_foundRelation.ToUpper() != "YES")
					{
						sqlText = "select * from doc_variant where image_id = " + imgid;
						ret = conn.GetDataSet(ds, "doc_variant", sqlText);
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						if (ds.Tables["doc_variant"].Rows.Count > 0)
						{
							s_foundRelation = "Yes";
						}
					}
				}
				ds.Dispose();
			}
			catch (DatabaseException E)
			{
				ret = E.DatabaseMessage;
			}
			return ret;
		}

        /// <summary>
        /// Returns the filename stored in image_org for the image id, or an empty string after
        /// showing the message when the query fails.
        /// </summary>
        public string GetOrgFileName(string s_imageid)
        {
            string sql = "select filename from image_org where " + cStartData.ImageFieldName + " = " + s_imageid;
            string ret = "OK";
            string s_filename = "";
            try
            {
                ret = activeconn.GetText(sql, ref s_filename);
                if (ret != "OK")
                {
                    throw new DatabaseException(ret);
                }
            }
            catch(DatabaseException E)
            {
                cUserMessage.ShowMessage(E.DatabaseMessage);
            }
            return s_filename;
        }

        /// <summary>
        /// Without DOKUMENT_AVANSERT every privilege is granted. Otherwise the database function
        /// dok_priv_ plus s_priv (for example dok_priv_skriv or dok_priv_slett) is called for the
        /// user and department, and rows whose reg_som is not 'Dokument' pass. A missing row or any
        /// error returns false, the error text being discarded.
        /// </summary>
        public static bool CheckDocPriv(DatabaseHandler conn, string s_obj, string s_priv)
        {
            bool breturn = false;
            string ret = "OK";
            try
            {
                if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
                {
                    string ssql = "select objectid from t110dok_dokument where objectid = " + s_obj + " and (" + isyDBC.GetFunctionName("jobt_dbpk", "dok_priv_" + s_priv) + "(objectid, '" + cStartData.MyDepartment + "', '" + cStartData.JTUser + "') = 1 or reg_som <> 'Dokument')";

                    DataSet ds = new DataSet();
                    ret = conn.GetDataSet(ds, "t110dok_dokument", ssql);
                    if (ret != "OK")
                    {
                        throw new DatabaseException(ret);
                    }
                    if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        breturn = true;
                    }
                }
                else
                {
                    return true;
                }

            }
            catch (DatabaseException E)
            {
                ret = E.DatabaseMessage;
            }
            catch (Exception E)
            {
                ret = E.Message;
            }

            return breturn;
        }

        /// <summary>
        /// Overload that runs the delete in a transaction of its own (bcommit true).
        /// </summary>
        public static string DeleteDocument(DatabaseHandler conn, string s_objectid, string s_deleteRelatedPics, string s_deleteRelIndependentPics)
        {
            return DeleteDocument(conn, s_objectid, s_deleteRelatedPics, s_deleteRelIndependentPics,true);
        }

        /// <summary>
        /// Sletter objektet og tilhørende relasjoner for dokumenter identifisert ved objectid
        /// </summary>
        /// <param name="conn">Databaseforbindelse</param>
        /// <param name="s_objectid">Objectid for dokumentet</param>
        public static string DeleteDocument(DatabaseHandler conn, string s_objectid, string s_deleteRelatedPics, string s_deleteRelIndependentPics, bool bcommit)
        {
            // Deletes a document and its dependents directly in the database. With bcommit the
            // work runs in a transaction begun and committed here; nested calls for series members
            // pass false so they join it. Order: privilege check, key fields, series members,
            // revision and party tables for 'Dokument', relations, equipment and job links,
            // variants for BILDE, document rows, then stored images or document content. Rollback
            // runs on any caught DatabaseException, also inside a nested call.
            string ssql;
            string ret = "OK";
            try
            {
                if (CheckDocPriv(conn, s_objectid, "slett"))
                {
                    ssql = "select dok_ref, rev, image_id, doc_id, reg_som from t110dok_dokument where objectid = " + s_objectid;
                    DataSet ds = new DataSet(); 
                    ret = conn.GetDataSet(ds, "t110dok_dokument", ssql);
                    if (ret != "OK")
                    {
                        throw new DatabaseException(ret);
                    }
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        ArrayList imageIds = new ArrayList();
                        // dok_ref and rev are read before anything is deleted because later
                        // statements find links, and the document rows themselves, by this pair.
                        string dok_ref = ds.Tables[0].Rows[0]["dok_ref"].ToString().Replace("'", "''");
                        string s_rev = ds.Tables[0].Rows[0]["rev"].ToString().Replace("'", "''");
                        string s_image_id = ds.Tables[0].Rows[0]["image_id"].ToString();
                        string docid = ds.Tables[0].Rows[0]["doc_id"].ToString();
                        string sreg_som = ds.Tables[0].Rows[0]["reg_som"].ToString();
                        int idel = 0;
                        ds.Dispose();
                        if (bcommit)
                        {
                            conn.BeginTransaction();
                        }
                        // Series members are touched only when the caller passes "Yes" for related
                        // pictures. With "No" for independent pictures, a member that
                        // DocumentRelation finds linked elsewhere is only unlinked from the series
                        // and the others are deleted; otherwise every member is deleted.
                        if (sreg_som == "BILDESERIE" && s_deleteRelatedPics == "Yes")
                        {
                            ssql = "select objectid2 from objekt_rel where objectid1 = " + s_objectid;
                            ret = conn.GetDataSet(ds, "objekt_rel", ssql);
                            if (ret != "OK")
                            {
                                throw new DatabaseException(ret);
                            }
                            foreach (DataRow row in ds.Tables["objekt_rel"].Rows)
                            {
                                if (row[0].ToString() != null && row[0].ToString() != s_objectid)
                                {
                                    if (s_deleteRelIndependentPics == "No")
                                    {

                                        string sfoundrelation = "No";
                                        ret = DocumentRelation(conn, s_objectid, row[0].ToString(), ref sfoundrelation);
                                        if (ret != "OK")
                                        {
                                            throw new DatabaseException(ret);
                                        }
                                        if (sfoundrelation == "Yes")
                                        {
                                            ssql = "delete from objekt_rel where objectid1 = " + s_objectid + " and objectid2 = " + row[0].ToString();
                                            conn.NewDeleteCommand(ssql);
                                            ret = conn.ExecuteDeleteSQL(ref idel);
                                            if (ret != "OK") { throw new DatabaseException(ret); }
                                        }
                                        else
                                        {
                                            // The nested call passes false for bcommit so the
                                            // member's deletes run inside the transaction begun by
                                            // the outermost call.
                                            ret = DeleteDocument(conn, row[0].ToString(), s_deleteRelatedPics, s_deleteRelIndependentPics, false);
                                            if (ret != "OK")
                                            {
                                                throw new DatabaseException(ret);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ret = DeleteDocument(conn, row[0].ToString(), s_deleteRelatedPics, s_deleteRelIndependentPics, false);
                                        if (ret != "OK")
                                        {
                                            throw new DatabaseException(ret);
                                        }
                                    }
                                }
                            }
                            ds.Dispose();
                        }

                        DataTable dt_deletedRev = new DataTable();

                        // Only a reg_som of exactly 'Dokument' clears the revision and party
                        // tables; the revision file list is read first so its names survive the
                        // delete.
                        if (sreg_som == "Dokument")
                        {
                            ret = conn.GetDataTable(dt_deletedRev, "select dok_filnavn, doc_id from t250dok_revisjon where dok_objectid = " + s_objectid);
                            if (ret != "OK")
                            {
                                throw new DatabaseException(ret);
                            }

                            ssql = "delete from t250dok_revisjon where dok_objectid = " + s_objectid;
                            conn.NewDeleteCommand(ssql);
                            ret = conn.ExecuteDeleteSQL(ref idel);
                            if (ret != "OK") { throw new DatabaseException(ret); }
                            ssql = "delete from t251dokument_interessent where objectid = " + s_objectid;
                            conn.NewDeleteCommand(ssql);
                            ret = conn.ExecuteDeleteSQL(ref idel);
                            if (ret != "OK") { throw new DatabaseException(ret); }
                            ssql = "delete from t150dok_kopi where objectid = " + s_objectid;
                            conn.NewDeleteCommand(ssql);
                            ret = conn.ExecuteDeleteSQL(ref idel);
                            if (ret != "OK") { throw new DatabaseException(ret); }
                            ssql = "delete from t268dok_tilgang where objectid = " + s_objectid;
                            conn.NewDeleteCommand(ssql);
                            ret = conn.ExecuteDeleteSQL(ref idel);
                            if (ret != "OK") { throw new DatabaseException(ret); }
                            ssql = "delete from t153dok_mottaker where objectid = " + s_objectid;
                            conn.NewDeleteCommand(ssql);
                            ret = conn.ExecuteDeleteSQL(ref idel);
                            if (ret != "OK") { throw new DatabaseException(ret); }
                        }
                        ssql = "delete from objekt_rel where objectid2 = " + s_objectid;
                        conn.NewDeleteCommand(ssql);
                        ret = conn.ExecuteDeleteSQL(ref idel);
                        if (ret != "OK") { throw new DatabaseException(ret); }
                        ssql = "delete from objekt_rel_tekst where kode_2 = '" + s_objectid + "'";
                        conn.NewDeleteCommand(ssql);
                        ret = conn.ExecuteDeleteSQL(ref idel);
                        if (ret != "OK") { throw new DatabaseException(ret); }
                        ssql = "delete from t114dok_utstyr where dok_ref = '" + dok_ref + "' and rev = '" + s_rev + "'";
                        conn.NewDeleteCommand(ssql);
                        ret = conn.ExecuteDeleteSQL(ref idel);
                        if (ret != "OK") { throw new DatabaseException(ret); }
                        ssql = "delete from t132dok_jobb where dok_ref = '" + dok_ref + "' and rev = '" + s_rev + "'";
                        conn.NewDeleteCommand(ssql);
                        ret = conn.ExecuteDeleteSQL(ref idel);
                        if (ret != "OK") { throw new DatabaseException(ret); }
                        if (sreg_som == "BILDE")
                        {
                            // Collects image ids of this object's variants that no document uses
                            // as its main image, before the variants are deleted, so those images
                            // can be removed afterwards.
                            ssql = "select image_id from doc_variant where objectid = " + s_objectid + " and not exists (select * from t110dok_dokument where doc_variant.image_id = t110dok_dokument.image_id)";
                            ret = conn.GetDataSet(ds, "doc_variant", ssql);
                            if (ret != "OK")
                            {
                                throw new DatabaseException(ret);
                            }
                            for (int i = 0; i < ds.Tables["doc_variant"].Rows.Count; i++)
                            {
                                imageIds.Add(Convert.ToInt32(ds.Tables["doc_variant"].Rows[i][0]));
                            }
                            ssql = "delete from doc_variant where objectid = " + s_objectid;
                            conn.NewDeleteCommand(ssql);
                            ret = conn.ExecuteDeleteSQL(ref idel);
                            if (ret != "OK") { throw new DatabaseException(ret); }
                            // Variants of other objects that point at this document's main image
                            // are removed as well.
                            ssql = "delete from doc_variant where image_id = " + s_image_id;
                            conn.NewDeleteCommand(ssql);
                            ret = conn.ExecuteDeleteSQL(ref idel);
                            if (ret != "OK") { throw new DatabaseException(ret); }
                        }
                        // Document rows are removed by dok_ref and rev rather than by objectid, so
                        // every row sharing that pair goes.
                        ssql = "delete from t110dok_dokument where dok_ref = '" + dok_ref + "' and rev = '" + s_rev + "'";
                        conn.NewDeleteCommand(ssql);
                        ret = conn.ExecuteDeleteSQL(ref idel);
                        if (ret != "OK") { throw new DatabaseException(ret); }

                        // For an image, both the image_org and image_thb rows go for each
                        // collected variant image and for the main image unless its id is empty or
                        // "0".
                        if (sreg_som == "BILDE")
                        {
                            if (imageIds.Count > 0)
                            {
                                for (int i = 0; i < imageIds.Count; i++)
                                {
                                    ssql = "delete from image_org where " + cStartData.ImageFieldName + " = " + imageIds[i];
                                    conn.NewDeleteCommand(ssql);
                                    ret = conn.ExecuteDeleteSQL(ref idel);
                                    if (ret != "OK") { throw new DatabaseException(ret); }
                                    ssql = "delete from image_thb where " + cStartData.ImageFieldName + " = " + imageIds[i];
                                    conn.NewDeleteCommand(ssql);
                                    ret = conn.ExecuteDeleteSQL(ref idel);
                                    if (ret != "OK") { throw new DatabaseException(ret); }
                                }
                            }
                            if (s_image_id != null && s_image_id.Length > 0 && s_image_id != "0")
                            {
                                ssql = "delete from image_org where " + cStartData.ImageFieldName + " = " + s_image_id;
                                conn.NewDeleteCommand(ssql);
                                ret = conn.ExecuteDeleteSQL(ref idel);
                                if (ret != "OK") { throw new DatabaseException(ret); }
                                ssql = "delete from image_thb where " + cStartData.ImageFieldName + " = " + s_image_id;
                                conn.NewDeleteCommand(ssql);
                                ret = conn.ExecuteDeleteSQL(ref idel);
                                if (ret != "OK") { throw new DatabaseException(ret); }
                            }
                        }
                        else
                        {
                            // For other documents the documents row of the main doc_id is removed;
                            // revision files on disk are removed only in file-path mode.
                            if (docid != null && docid.Length > 0 && docid != "0")
                            {
                                ssql = "delete from documents where document = " + docid;
                                conn.NewDeleteCommand(ssql);
                                ret = conn.ExecuteDeleteSQL(ref idel);
                                if (ret != "OK") { throw new DatabaseException(ret); }
                            }

                            if (!cStartData.DocumentInDB && cStartData.DocumentFilePathInDB && dt_deletedRev != null && dt_deletedRev.Rows.Count > 0)
                            {
                                ret = DeleteRevisionDocsFromDisk(conn, dt_deletedRev);
                                if (ret != "OK")
                                {
                                    throw new DatabaseException(ret);
                                }
                            }
                        }
                        if (bcommit)
                        {
                            conn.Commit();
                        }
                    }
                }
                else
                {
                    throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTPRIV"));
                }
            }
            catch (DatabaseException E)
            {
                conn.Rollback();
                ret = E.DatabaseMessage;
            }
            return ret;
        }

        /// <summary>
        /// Returnerer tekst for dokumentstatus.
        /// </summary>
        /// <param name="s_code"></param>
        public static string DocumentStatus(string s_code)
        {
            // Maps "A" and "CO" to their texts from the application text table; any other code,
            // null included, returns the fixed literal below untranslated.
            if (s_code == "A")
            {
                return cJTApplicationText.GetUserMessage("DOKSTATUS_A");
            }
            else
            {
                if (s_code == "CO")
                {
                    return cJTApplicationText.GetUserMessage("DOKSTATUS_CO");
                }
                else
                {
                    return "Udefinert";
                }
            }
        }

        /// <summary>
        /// Sletter en gitt versjon (ikke 0) av Metadata for dokumentet
        /// </summary>
        /// <param name="conn">Databaseforbindelse</param>
        /// <param name="s_objectid">Objektets id for sletting</param>
        /// <param name="s_version">Versjonnr for sletting</param>
        /// <param name="b_deleteFromDB">Bestemmer om bildet skal slettes fra databasen hvis ikke det forekommer noen dokumenter med det gitte image_id</param>
        public static string DeleteDocumentVariant(DatabaseHandler conn, string s_objectid, string s_version, bool b_deleteFromDB)
        {
            // Deletes one variant version inside a transaction begun here. It first looks up the
            // variant's image id, kept only when no document uses that image as its main image.
            // With b_deleteFromDB false, or true and an image found, the variant and any found
            // image are deleted; with true and no image found, the whole document goes through
            // DeleteDocument without a nested transaction.
            string ssql;
            string ret = "OK";

            try
            {
                conn.BeginTransaction();
                string image_id = string.Empty;
                ssql = "select image_id from doc_variant where objectid = " + s_objectid +
                " and versjon = '" + s_version + "' and not exists (select * from t110dok_dokument where doc_variant.image_id = t110dok_dokument.image_id)";
                ret = conn.GetText(ssql, ref image_id);
                if (ret != "OK")
                {
                    throw new DatabaseException(ret);
                }
                if (!b_deleteFromDB || (b_deleteFromDB && image_id != string.Empty))
                {
                    int idel = 0;
                    // The condition versjon <> '0' protects the base variant, so passing "0"
                    // deletes nothing.
                    ssql = "delete from doc_variant where versjon <> '0' and objectid = " + s_objectid + " and versjon = '" + s_version + "'";
                    conn.NewDeleteCommand(ssql);
                    ret = conn.ExecuteDeleteSQL(ref idel);
                    if (ret != "OK")
                    {
                        throw new DatabaseException(ret);
                    }
                    if (image_id == "NOTVALID") // At fjern bilder fra firma har sttet image_ID til NOTVALID 
                    {
                        image_id = string.Empty;
                    }
                    // An empty image_id is taken to mean there is no unshared image to remove.
                    if (image_id != string.Empty)
                    {
                        ssql = "delete from image_org where " + cStartData.ImageFieldName + " = " + Convert.ToInt32(image_id);
                        conn.NewDeleteCommand(ssql);
                        ret = conn.ExecuteDeleteSQL(ref idel);
                        if (ret != "OK") { throw new DatabaseException(ret); }
                        ssql = "delete from image_thb where " + cStartData.ImageFieldName + " = " + Convert.ToInt32(image_id);
                        conn.NewDeleteCommand(ssql);
                        ret = conn.ExecuteDeleteSQL(ref idel);
                        if (ret != "OK") { throw new DatabaseException(ret); }
                    }

                    conn.Commit();
                }
                else if (b_deleteFromDB && image_id == string.Empty)
                {
                    // Both picture flags are "No", so a series document is deleted without
                    // touching its members.
                    ret = DeleteDocument(conn, s_objectid, "No", "No", false);
                    if (ret != "OK")
                    {
                        throw new DatabaseException(ret);
                    }
                    conn.Commit();
                }

            }
            catch (DatabaseException E)
            {
                conn.Rollback();
                ret = E.DatabaseMessage;
            }

            return ret;
        }
		#region GENERIC
        /// <summary>
        /// Base query for documents visible to the current user: rows registered by that user with
        /// deling 'P', plus every row whose deling is 'S' or null, since nvl turns null into 'S'.
        /// It is built once and cached statically, so it keeps the user active at first access.
        /// </summary>
        public static string DocSelectText
        {
            get
            {
                if (s_docselectuser == null || s_docselectuser.Length == 0)
                {
                    s_docselectuser = sel_t110dok_dokument + " where ((upper(reg_id) = upper('" + cStartData.JTUser + "') and " + isyDBC.isyNvl("deling", "'S'") + " = 'P') or " + isyDBC.isyNvl("deling", "'S'") + " = 'S')";
                }
                return s_docselectuser;
            }
        }

        /// <summary>
        /// Returnerer ny, automatisk generert referanse til dokument
        /// </summary>
        /// <param name="conn">Databaseforbindelse</param>
        /// <param name="s_ref_ret">Ny referanse</param>
        public static string HentNyRef(DatabaseHandler conn, ref string s_ref_ret, bool b_auto)
        {
            // Builds the next document reference. Prefix, digit count and suffix come from the
            // DOK_ parameters only when AUT_DOKKODE is "true" or b_auto is set; the token YEARTWO
            // becomes the last two digits of the current year and YEAR all four. GetAutoNumber
            // then produces the number over dok_ref in t110dok_dokument. On failure the message is
            // returned and the reference is empty.
            string ret = "OK";
            string snyref = "";
            try
            {
                string prefix = "";
                string sifferantall = "";
                string suffix = "";

                if (cStartData.GetJTParameter("AUT_DOKKODE") == "true" || b_auto)
                {
                    prefix = cStartData.GetJTParameter("DOK_PREFIX") ?? "";
                    sifferantall = cStartData.GetJTParameter("DOK_SIFFER") ?? "";
                    suffix = cStartData.GetJTParameter("DOK_SUFFIX") ?? "";
                }
                if (suffix.IndexOf("YEAR") > -1)
                {
                    if (suffix.IndexOf("YEARTWO") > -1)
                    {
                        suffix = suffix.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
                    }
                    else
                    {
                        suffix = suffix.Replace("YEAR", DateTime.Now.Year.ToString());
                    }
                }
                if (prefix.IndexOf("YEAR") > -1)
                {
                    if (prefix.IndexOf("YEARTWO") > -1)
                    {
                        prefix = prefix.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
                    }
                    else
                    {
                        prefix = prefix.Replace("YEAR", DateTime.Now.Year.ToString());
                    }
                }
                // With no digit count, or neither prefix nor suffix, a built-in scheme applies:
                // eight digits, a fixed prefix and "-" plus the current year. Because of this
                // fallback a reference is generated even when automatic codes are off.
                if (sifferantall.Length == 0 || (prefix.Length == 0 && suffix.Length == 0))
                {
                    sifferantall = "8";
                    prefix = "ISYJT-";
                    suffix = "-" + DateTime.Now.Year.ToString();
                }
                if (sifferantall.Length == 0 || (prefix.Length == 0 && suffix.Length == 0))
                {
                    snyref = cFunctions.JTTicks().ToString();
                }
                else
                {
                    // With prefix "D-", digit count "5" and an empty suffix, those three values go
                    // to GetAutoNumber unchanged.
                    snyref = HelpClasses.GetAutoNumber("t110dok_dokument", "dok_ref", sifferantall, prefix, suffix);
                }

            }
            catch (DatabaseException E)
            {
                ret = E.DatabaseMessage;
            }
            catch (Exception E)
            {
                ret = E.Message;
            }
            s_ref_ret = snyref;
            return ret;
        }

        public static string genererNyRef(DatabaseHandler conn, ref string s_ref_ret)
        {
            // Generates the next IMG_ reference: characters 5 to 10 of every dok_ref starting with
            // IMG_ are read as numbers, and the maximum plus one is padded to six digits. With
            // IMG_000041 as the highest the result is IMG_000042; with none, nvl gives 0 and the
            // result is IMG_000001.
            string ret = "OK";
            string snyref = "";
            try
            {
                DataSet ds = new DataSet();
                string smax = "";
                string m = "";
                
                if (cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                {
                    m = "select " + isyDBC.isyNvl("max(" + isyDBC.isyToNum("substr(dok_ref,5,6)") + ")", "0") + " from t110dok_dokument where substr(dok_ref,1,4) = 'IMG_'";
                }
                else
                {
                    m = "select " + isyDBC.isyNvl("max(" + isyDBC.isyToNum("substr(dok_ref,5,6)") + ")", "0") + " from t110dok_dokument where substr(dok_ref,1,4) = 'IMG_'";
                }
                
                ret = conn.GetDataSet(ds, "t110dok_dokument", m);
                if (ret != "OK")
                {
                    throw new DatabaseException(ret);
                }
                if (ds.Tables["t110dok_dokument"].Rows.Count > 0)
                {
                    smax = ds.Tables["t110dok_dokument"].Rows[0][0].ToString();
                    try
                    {
                        // A maximum that cannot be converted to int leaves the reference empty and
                        // returns the conversion message.
                        smax = System.Convert.ToString(System.Convert.ToInt32(smax) + 1);
                        snyref = "IMG_" + smax.PadLeft(6, '0');
                    }
                    catch (Exception E)
                    {
                        ret = E.Message;
                    }
                }
                else
                {
                    snyref = "IMG_000001";
                }
            }
            catch (DatabaseException E)
            {
                ret = E.DatabaseMessage;
            }
            catch (Exception E)
            {
                ret = E.Message;
            }
            s_ref_ret = snyref;
            return ret;
        }

        /// <summary>
        /// Overload that asks the user and applies no period filter.
        /// </summary>
        public static bool CheckExistingDocObject(DatabaseHandler conn, string s_path, ref DataRow drow, string s_doctype)
        {
            return CheckExistingDocObject(conn, s_path, ref drow, s_doctype, true, null, null);
        }
        /// <summary>
        /// Checks if the given document already excists as an object
        /// If it does, it returns the dataset and true
        /// Else the return values are empty and false
        /// </summary>
        public static bool CheckExistingDocObject(DatabaseHandler conn, string s_path, ref DataRow drow, string s_doctype, bool b_ask, int? periodNumber, int? periodYear)
        {
            // Looks for an existing object with the same file name, compared case-insensitively:
            // "DOCUMENT" searches revisions, other types search documents, optionally narrowed by
            // period number and year. With a match and b_ask set, only a "Yes" answer returns true
            // and sets drow to the first match; without asking the first match is taken. Errors
            // are shown and give false.
            DataSet ds = new DataSet();
            string smessage;
            bool breturn = false;
            string ret = "OK";
            try
            {
                if (s_doctype == "DOCUMENT")
                {
                    string sqlText = "select dok_objectid, rev, dok_filnavn, dok_dato, reg_dato, reg_av, doc_id, godkjent_dato, godkjent_av, status, kommentar from t250dok_revisjon where upper(dok_filnavn) = upper('" + (s_path ?? "").Replace("'", "''") + "')";
                    ret = conn.GetDataSet(ds, "t250dok_revisjon", sqlText);
                    if (ret != "OK")
                    {
                        throw new DatabaseException(ret);
                    }
                    if (ds.Tables["t250dok_revisjon"].Rows.Count > 0)
                    {
                        smessage = "ASK_INSERT_EXISTING_DOC";
                        if (b_ask)
                        {
                            if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage(smessage, s_path), cStartData.JTFormTitle) == "Yes")
                            {
                                drow = ds.Tables["t250dok_revisjon"].Rows[0];
                                breturn = true;
                            }
                        }
                        else
                        {
                            drow = ds.Tables["t250dok_revisjon"].Rows[0];
                            breturn = true;

                        }
                    }
                }
                else
                {
                    string stringNr="";
                    string stringYr = "";
                    if (periodNumber.HasValue)
                    {
                        stringNr = string.Format(" and period_number = {0}", periodNumber.Value);
                    }
                    if (periodYear.HasValue)
                    {
                        stringYr = string.Format(" and period_year = {0}", periodYear.Value);
                    }

                    string sqlText = sel_t110dok_dokument + " where upper(dok_filnavn)= upper('" + (s_path ?? "").Replace("'", "''") + "')" + stringNr + stringYr;
                    ret = conn.GetDataSet(ds, "t110dok_dokument", sqlText);
                    if (ret != "OK")
                    {
                        throw new DatabaseException(ret);
                    }
                    if (ds.Tables["t110dok_dokument"].Rows.Count > 0)
                    {
                        smessage = "ASK_INSERT_EXISTING_IMAGE";
                        // The image question is used only for "IMAGE"; any other type gets the
                        // document question.
                        if (s_doctype != "IMAGE")
                        {
                            smessage = "ASK_INSERT_EXISTING_DOC";
                        }
                        if (b_ask)
                        {
                            if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage(smessage, s_path), cStartData.JTFormTitle) == "Yes")
                            {
                                drow = ds.Tables["t110dok_dokument"].Rows[0];
                                breturn = true;
                            }
                        }
                        else
                        {
                            drow = ds.Tables["t110dok_dokument"].Rows[0];
                            breturn = true;
                        }
                    }
                }
                ds.Dispose();
            }
            catch (DatabaseException E)
            {
                cUserMessage.ShowMessage(E.DatabaseMessage);
            }
            catch (Exception E)
            {
                cUserMessage.ShowMessage(E.Message);
            }
            return breturn;
        }

        /// <summary>
        /// Finds the first objekt_rel row with reltype documentType and objectid1 regulationId,
        /// then loads the document named by its objectid2 into dr; returns true only when both rows
        /// exist. The DataSet is disposed in finally, while dr still refers to its row.
        /// </summary>
        public static bool CheckExistingDocObjectRentAndWarning(DatabaseHandler conn, ref DataRow dr, string documentType, string regulationId)
        {
            DataSet ds = new DataSet();

            bool breturn = false;
            try
            {
                string sqlText = string.Format("select objectid1, objectid2 from objekt_rel where reltype = '{0}' and objectid1 = {1}", documentType, regulationId);
                string ret = conn.GetDataSet(ds, "objekt_rel", sqlText);
                if (ret != "OK")
                {
                    throw new DatabaseException(ret);
                }
                if (ds.Tables["objekt_rel"].Rows.Count > 0)
                {
                    sqlText = string.Format("{0} where objectid = {1}", sel_t110dok_dokument, ds.Tables["objekt_rel"].Rows[0]["objectid2"]);
                    ret = conn.GetDataSet(ds, "t110dok_dokument", sqlText);
                    if (ret != "OK")
                    {
                        throw new DatabaseException(ret);
                    }
                    if (ds.Tables["t110dok_dokument"].Rows.Count > 0)
                    {
                        dr = ds.Tables["t110dok_dokument"].Rows[0];
                        breturn = true;
                    }
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            finally
            {
                ds.Dispose();
            }
             return breturn;
        }

        /// <summary>
        /// Checks if the given external document already excists as an object
        /// If it does, it returns the dataset and true
        /// Else the return values are empty and false
        /// </summary>
        public static string CheckExistingExternalDocument(DatabaseHandler conn, string s_extref)
        {
            // Returns the objectid of the first document whose ekstern_ref matches
            // case-insensitively, or "0" when none matches or the query fails.
            string breturn = "0";
            string ret = "OK";
            try
            {
                DataSet ds = new DataSet();

                string sqlText = "select objectid from t110dok_dokument where upper(ekstern_ref)= upper('" + (s_extref ?? "").Replace("'", "''") + "')";
                ret = conn.GetDataSet(ds, "t110dok_dokument", sqlText);
                if (ret != "OK")
                {
                    throw new DatabaseException(ret);
                }
                if (ds.Tables["t110dok_dokument"].Rows.Count > 0)
                {
                    breturn = ds.Tables["t110dok_dokument"].Rows[0]["objectid"].ToString();
                }

            }
            catch (DatabaseException E)
            {
                cUserMessage.ShowMessage(E.DatabaseMessage);
            }
            catch (Exception E)
            {
                cUserMessage.ShowMessage(E.Message);
            }
            return breturn;
        }

        public static string GetFileIcon(string s_path)
        {
            return cFunctions.GetDocumentFileIcon(s_path, false);
        }

        /// <summary>
        /// Henter reftextbasert på supplert objectid
        /// </summary>
        /// <param name="activeconn">Databaseforbindelse</param>
        /// <param name="s_objectid">Objectid til dokumentet en vil ha referansen til</param>
        /// <param name="s_ref">Returstreng som inneholder dokumentreferansen, returneres som String.Empty hvis ikke dokumentet fins</param>
        public static string GetDocumentRef(DatabaseHandler activeconn, string s_objectid, ref string s_ref)
        {
            // Reads dok_ref for the objectid into s_ref; returns "OK" or the error text.
            string ret = "OK";
            try
            {
                string ssql = "select dok_ref from t110dok_dokument where objectid = " + s_objectid;
                ret = activeconn.GetText(ssql, ref s_ref);
                if (ret != "OK")
                {
                    throw new DatabaseException(ret);
                }
            }
            catch (DatabaseException E)
            {
                ret = E.DatabaseMessage;
            }
            catch (Exception E)
            {
                ret = E.Message;
            }

            return ret;
        }

        /// <summary>
        /// Henter "eget" objektid for revisjonsnr inntil 3 siffer
        /// </summary>
        /// <param name="activeconn">Databaseforbindelse</param>
        /// <param name="s_dokref">Dokumentets dokumentreferanse (dok_ref)</param>
        /// <param name="s_rev">Revisjonsnummer</param>
        /// <param name="s_dyn_knytning">Dynamisk knytning</param>
        public static string GetDocumentObjectid(DatabaseHandler activeconn, string s_dokref, string s_rev, string s_dyn_knytning)
        {
            // Finds a document objectid by reference: with s_dyn_knytning "J" the rows for dok_ref
            // are ordered by rev descending before the integer lookup, otherwise the exact dok_ref
            // and rev pair is matched. Returns the id as text, or an empty string when nothing is
            // found or the query fails.
            string ret = "OK";
            int objectid = 0;
            try
            {
                string ssql = "";
                if (s_dyn_knytning == "J")
                {
                    ssql = "select objectid from t110dok_dokument where dok_ref = '" + (s_dokref ?? "").Replace("'", "''") + "' order by rev desc";
                }
                else
                {
                    ssql = "select objectid from t110dok_dokument where dok_ref = '" + (s_dokref ?? "").Replace("'", "''") + "' and rev = '" + (s_rev ?? "").Replace("'", "''") + "'";
                }
                ret = activeconn.GetInteger(ssql, ref objectid);
                if (ret != "OK")
                {
                    throw new DatabaseException(ret);
                }
            }
            catch (DatabaseException E)
            {
                ret = E.DatabaseMessage;
            }
            catch (Exception E)
            {
                ret = E.Message;
            }
            if (objectid != 0)
            {
                return objectid.ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Henter revisjonsnummeret til et dokument
        /// </summary>
        /// <param name="activeconn"></param>
        /// <param name="s_docid"></param>
        internal static string GetDocRevNumber(DatabaseHandler activeconn, string s_docid, ref string s_rev)
        {
            // Reads the rev of the revision with this doc_id into s_rev; returns "OK" or the error
            // text.
            string ret = "OK";
            try
            {
                string ssql = "select rev from t250dok_revisjon where doc_id = " + s_docid;
                ret = activeconn.GetText(ssql, ref s_rev);
                if (ret != "OK")
                {
                    throw new DatabaseException(ret);
                }
            }
            catch (DatabaseException E)
            {
                ret = E.DatabaseMessage;
            }
            catch (Exception E)
            {
                ret = E.Message;
            }

            return ret;
        }

        /// <summary>
        /// Finner dokument med riktig revisjonsnummer for node
        /// </summary>
        /// <param name="dbConn"></param>
        /// <param name="docNode"></param>
        /// <param name="docLinkRow"></param>
        /// <returns></returns>
        public static cNodeType FindDocumentRevision(DatabaseHandler dbConn, cNodeType docNode, DataRow docLinkRow)
        {
            // Picks the node to open for a document link. Without the REVISJON module a dynamic
            // link ("J") opens the t110dok_dokument row with the same dok_ref and highest rev, any
            // other link the given node. With the module the node's revisions are read newest
            // first: a dynamic link takes the first, a static one the revision whose rev equals
            // the link's rev. When nothing is found, the given node is returned.
            string ret = "OK";
            cNodeType docNodeRev = docNode; //defaultverdi dersom vi ikke finner alternativ

            try
            {
                bool isRevModuleActive = cStartData.CheckModule("REVISJON");

                string s_pres_rev = "N";
                // A link table without dyn_knytning is treated as static ("N").
                if (docLinkRow.Table.Columns.Contains("dyn_knytning"))
                {
                    s_pres_rev = docLinkRow["dyn_knytning"].ToString();
                }

                if (!isRevModuleActive)
                {
                    if (s_pres_rev == "J") // ikke revmodul, dyn_knyttet
                    {
                        string dokref = "";
                        if (docLinkRow.Table.Columns.Contains("dok_ref"))
                        {
                            dokref = docLinkRow["dok_ref"].ToString();
                        }

                        DataTable docTable = new DataTable();
                        string sqlText = String.Format("select * from t110dok_dokument where dok_ref = '{0}' order by rev desc", dokref.Replace("'", "''"));
                        ret = dbConn.GetDataTable(docTable, sqlText);

                        if (ret != "OK")
                        {
                            throw new DatabaseException(ret);
                        }
                        if (docTable.Rows.Count > 0)
                        {
                            DataRow row = docTable.Rows[0];
                            docNodeRev = new cNodeType(dbConn, row, "t110dok_dokument");
                        }
                    }

                }
                else
                {
                    DataTable docRevTable = new DataTable();
                    string sqlText = string.Format("select * from t250dok_revisjon where dok_objectid = {0} order by rev desc", docNode.NodeCode);
                    ret = dbConn.GetDataTable(docRevTable, sqlText);

                    if (ret != "OK")
                    {
                        throw new DatabaseException(ret);
                    }
                    if (docRevTable.Rows.Count > 0)
                    {
                        if (s_pres_rev == "J") // Revmodul, dyn_knyttet
                        {
                            DataRow docRevRow = docRevTable.Rows[0];
                            docNodeRev = new cNodeType(dbConn, docRevRow, "t250dok_revisjon");
                        }
                        else //revmodul, ikke dyn
                        {
                            string nRev = "0";
                            if (docLinkRow.Table.Columns.Contains("rev"))
                            {
                                nRev = docLinkRow["rev"].ToString();
                            }

                            foreach (DataRow row in docRevTable.Rows)
                            {
                                if (row["rev"].ToString() == nRev)
                                {
                                    DataRow docRevRow = row;
                                    docNodeRev = new cNodeType(dbConn, docRevRow, "t250dok_revisjon");
                                    break;
                                }
                            }


                        }
                    }
                }
            }
            catch (DatabaseException E)
            {
                ret = E.DatabaseMessage;
            }
            catch (Exception E)
            {
                ret = E.Message;
            }

            return docNodeRev;
        }

        /// <summary>
        /// Counterpart of the lookup above with other defaults: a missing dyn_knytning column
        /// counts as dynamic ("J") and a missing rev column as "0". It returns null rather than the
        /// given node when the dynamic non-module query finds no row, when the node has no
        /// revisions under the module, or on error.
        /// </summary>
        public static cNodeType FindStaticRevRelation(DatabaseHandler conn, cNodeType node, DataRow drow)
        {
            string ret = "OK";
            cNodeType foundNode = null;
            DataTable docRevTable = new DataTable();

            try
            {
                string parentCode = node.NodeCode;

                bool isRevModulActive = cStartData.CheckModule("REVISJON");
                string s_dynKnytning = "J";
                if (drow.Table.Columns.Contains("dyn_knytning"))
                {
                    s_dynKnytning = drow["dyn_knytning"].ToString();
                }

                string s_rev = "0";
                if (drow.Table.Columns.Contains("rev"))
                {
                    s_rev = drow["rev"].ToString();
                }

                if(!isRevModulActive )
                {
                    if (s_dynKnytning != "J") // Uaktuelt å kun vise pga modul
                    {
                        foundNode = node;
                    }
                    else
                    {
                        ret = conn.GetDataTable(docRevTable, "select * from t110dok_dokument where dok_ref = '" + drow["dok_ref"].ToString().Replace("'", "''") + "' order by rev desc");
                        if (ret != "OK")
                        {
                            throw new DatabaseException(ret);
                        }
                        if (docRevTable.Rows.Count > 0)
                        {
                            DataRow docRow = docRevTable.Rows[0];
                            foundNode = new cNodeType(conn, docRow, "t110dok_dokument");
                        }                       
                    }                    
                }
                else// Revmodul
                {
                    ret = conn.GetDataTable(docRevTable, "select * from t250dok_revisjon where dok_objectid = " + parentCode + " order by rev desc");
                    if (ret != "OK")
                    {
                        throw new DatabaseException(ret);
                    }
                    if (docRevTable.Rows.Count > 0)
                    {
                        if (s_dynKnytning == "J") // dynamisk knyttet
                        {
                            DataRow docRevRow = docRevTable.Rows[0];
                            foundNode = new cNodeType(conn, docRevRow, "t250dok_revisjon");
                        }
                        else // statisk sammenkobling, trenger for problemstilling med dokrev slettet etter kobling
                        {
                            // The loop does not stop at the first match, so when several revisions
                            // share the rev text, the last one in descending order wins.
                            foreach(DataRow ixRow in docRevTable.Rows)
                            {
                                if (ixRow["rev"].ToString() == s_rev)
                                {
                                    foundNode = new cNodeType(conn, ixRow, "t250dok_revisjon");
                                }

                            }
                        }
                        if(foundNode == null)
                        {
                            foundNode = node; // default, ingen funnet
                        }
                    }
                    

                }
            }
            catch (DatabaseException E)
            {
                ret = E.DatabaseMessage;
            }
            catch (Exception E)
            {
                ret = E.Message;
            }
            return foundNode;
        }

        public static string CheckIfRevIsInRelation(DatabaseHandler activeconn, DataRow currentRow)
        {
            // Checks whether the revision in currentRow is tied by a static link (dyn_knytning not
            // 'J') to equipment, a job or another object, returning the STATICREVEQ, STATICREVJOB
            // or STATICREVOBJ text for the first kind found and "OK" when none is. Rows whose
            // dyn_knytning is null do not satisfy != 'J' in SQL, so they are not counted.
            string ret = "OK";
            DataTable dt_temp = new DataTable();
            try
            {
                string ssql = "";
                string sobjectid = currentRow["dok_objectid"].ToString();
                string srev = currentRow["rev"].ToString().Replace("'", "''");
                //Sjekk for relasjoner mot utstyr
                ssql = "select objid from t114dok_utstyr where dok_Ref in (select dok_ref from t110dok_dokument where objectid = " + sobjectid + ")" +
                    " and dyn_knytning != 'J' and rev = '" + srev + "'";
                ret = activeconn.GetDataTable(dt_temp, ssql);
                if (ret != "OK")
                {
                    throw new DatabaseException(ret);
                }
                if (dt_temp.Rows.Count > 0)
                {
                    throw new DatabaseException(cJTApplicationText.GetUserMessage("STATICREVEQ"));
                }
                //Sjekk for relasjone mot jobb
                if (ret == "OK")
                {
                    ssql = "select objectid from t132dok_jobb where dok_Ref in (select dok_ref from t110dok_dokument where objectid = " + sobjectid + ")" +
                    " and dyn_knytning != 'J' and rev = '" + srev + "'";
                    ret = activeconn.GetDataTable(dt_temp, ssql);
                    if (ret != "OK")
                    {
                        throw new DatabaseException(ret);
                    }
                    if (dt_temp.Rows.Count > 0)
                    {
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("STATICREVJOB"));
                    }
                    //Sjekk for relasjon mot objekter
                    if (ret == "OK")
                    {
                        ssql = "select objectid1 from objekt_rel where objectid2 = " + sobjectid + " and dyn_knytning != 'J' and rev = '" + srev + "'";
                        ret = activeconn.GetDataTable(dt_temp, ssql);
                        if (ret != "OK")
                        {
                            throw new DatabaseException(ret);
                        }
                        if (dt_temp.Rows.Count > 0)
                        {
                            throw new DatabaseException(cJTApplicationText.GetUserMessage("STATICREVOBJ"));
                        }
                    }
                }
            }
            catch (DatabaseException E)
            {
                ret = E.DatabaseMessage;
            }
            catch (Exception E)
            {
                ret = E.Message;
            }

            return ret;
        }

        /// <summary>
        /// Returns true when any document already has this mobile_id; an empty id returns false
        /// without a query, and a failed query shows its message and returns false.
        /// </summary>
        public static bool CheckMobileId(DatabaseHandler conn, string s_mobile_id)
        {
            string ret = "OK";
            bool bFound = false;
            try
            {
                if (s_mobile_id.Length > 0)
                {
                    DataSet ds = new DataSet();
                    ret = conn.GetDataSet(ds, "t110dok_dokument", "select 1 from t110dok_dokument where mobile_id = '" + s_mobile_id.Replace("'", "''") + "'");
                    if (ret != "OK")
                    {
                        throw new DatabaseException(ret);
                    }
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        bFound = true;
                    }
                }
            }
            catch (DatabaseException E)
            {
                cUserMessage.ShowMessage(E.DatabaseMessage);
            }
            catch (Exception )
            {
            }
            return bFound;
        }
        #endregion

        #region SERIAL METHODS
        /// <summary>
        /// Fills objectdata with documents or images tied to a location node. The list type sets
        /// the base filter: types starting with IMG select rows with a non-zero image_id or
        /// BILDESERIE, others plain documents, and reltype becomes IMAGE or DOC. For the node's
        /// category an OR of link conditions is built: direct text links (DOC_U, IMG_UALL, IMG_U),
        /// job history links (IMG_UALL, IMG_UH) and fault links (IMG_UALL, IMG_UF). Other
        /// categories run no query.
        /// </summary>
        public static void FindImagesForObject(ref DataSet objectdata, string s_listevtype, cNodeType jtnode)
        {
            string ret = "OK";
            try
            {
                string sqlText = "";
                // revLnkModule is set to true here, so the union branches for lower levels are
                // always included.
                bool revLnkModule = true;
                string reltype = "IMAGE";
                if (s_listevtype.StartsWith("IMG"))
                {
                    sqlText = "(" + isyDBC.isyNvl("image_id", "0") + " <> 0 or reg_som = 'BILDESERIE')";
                }
                else
                {
                    sqlText = "(" + isyDBC.isyNvl("image_id", "0") + " = 0 and reg_som <> 'BILDESERIE')";
                    reltype = "DOC";
                }

                string first = "";
                if (jtnode.ObjectCategory == "PROGROUND")
                {
                    if (s_listevtype == "DOC_U" || s_listevtype == "IMG_UALL" || s_listevtype == "IMG_U")
                    {
                        // Text relations use a reltype made of the node category and IMAGE or DOC,
                        // so a PROGROUND node with an IMG list matches 'PROGROUND_IMAGE' rows
                        // whose kode_1 is the node code; equipment links match by dok_ref through
                        // t114dok_utstyr.
                        first = "(objectid in (select kode_2 from objekt_rel_tekst where reltype = 'PROGROUND_" + reltype + "' and kode_1 = '" + jtnode.NodeCode + "'";
                        first += ")";
                        first += " or dok_ref in (select dok_ref from t114dok_utstyr where objid in (select objid from proground where proground_code = '" + jtnode.NodeCode + "'))";
                    }
                    if (s_listevtype == "IMG_UALL" || s_listevtype == "IMG_UH")
                    {
                        // Job links are tried both through an inner join and through a nested
                        // objid subquery; a match by either includes the document.
                        first += " or dok_ref in (select dok_ref from t132dok_jobb where objectid in (select objectid from t24jobb_historikk inner join proground on t24jobb_historikk.objid = proground.objid where proground.proground_code = '" + jtnode.NodeCode + "'))";
                        first += " or dok_ref in (select dok_ref from t132dok_jobb where objectid in (select objectid from t24jobb_historikk where objid in (select objid from proground where proground_code = '" + jtnode.NodeCode + "')))";
                    }
                    if (s_listevtype == "IMG_UALL" || s_listevtype == "IMG_UF")
                    {
                        first += " or objectid in (select objectid2 from objekt_rel where objectid1 in (select objectid from t119feil inner join proground on t119feil.objid = proground.objid where proground.proground_code = '" + jtnode.NodeCode + "'))";
                        first += " or objectid in (select objectid2 from objekt_rel where objectid1 in (select objectid from t119feil where objid in (select objid from proground where proground_code = '" + jtnode.NodeCode + "')))";
                    }
                    // This closing parenthesis pairs with the one opening the direct-link block,
                    // or with the "(" substituted further down when that block is skipped.
                    first += ")";
                }
                if (jtnode.ObjectCategory == "PRO")
                {
                    if (s_listevtype == "DOC_U" || s_listevtype == "IMG_UALL" || s_listevtype == "IMG_U")
                    {
                        // For a PRO node the direct links also take in the probld, probldfloor,
                        // probldflat, probldzone and probldrom rows under it through unions, each
                        // matched on a kode_1 built by joining codes with '-' using the ||
                        // operator; for probldrom a null floor code becomes an empty string
                        // through nvl.
                        first = "(objectid in (select kode_2 from objekt_rel_tekst where reltype = 'PRO_" + reltype + "' and kode_1 = '" + jtnode.NodeCode + "'";
                        if (revLnkModule)
                        {
                            first += " union select kode_2 from objekt_rel_tekst where reltype = 'PROBLD_" + reltype + "' and kode_1 in (select probld_code from probld where pro_code = '" + jtnode.NodeCode + "')";
                            first += " union select kode_2 from objekt_rel_tekst where reltype = 'PROBLDFLOOR_" + reltype + "' and kode_1 in (select probld_code || '-' || probldfloor_code from probldfloor where probld_code in (select probld_code from probld where pro_code = '" + jtnode.NodeCode + "'))";
                            first += " union select kode_2 from objekt_rel_tekst where reltype = 'PROBLDFLAT_" + reltype + "' and kode_1 in (select probld_code || '-' || probldflat_code from probldflat where probld_code in (select probld_code from probld where pro_code = '" + jtnode.NodeCode + "'))";
                            first += " union select kode_2 from objekt_rel_tekst where reltype = 'PROBLDZONE_" + reltype + "' and kode_1 in (select probld_code || '-' || probldzone_code from probldzone where probld_code in (select probld_code from probld where pro_code = '" + jtnode.NodeCode + "'))";
                            first += " union select kode_2 from objekt_rel_tekst where reltype = 'PROBLDROM_" + reltype + "' and kode_1 in (select probld_code || '-' || " + isyDBC.isyNvl("probldfloor_code", "''") + " || '-' || probldrom_code from probldrom where probld_code in (select probld_code from probld where pro_code = '" + jtnode.NodeCode + "'))";
                        }
                        first += ")";
                        first += " or dok_ref in (select dok_ref from t114dok_utstyr where objid in (select objid from pro where pro_code = '" + jtnode.NodeCode + "'))";
                    }
                    if (s_listevtype == "IMG_UALL" || s_listevtype == "IMG_UH")
                    {
                        first += " or dok_ref in (select dok_ref from t132dok_jobb where objectid in (select objectid from t24jobb_historikk inner join pro on t24jobb_historikk.objid = pro.objid where pro.pro_code = '" + jtnode.NodeCode + "'))";
                        first += " or dok_ref in (select dok_ref from t132dok_jobb where objectid in (select objectid from t24jobb_historikk where objid in (select objid from pro where pro_code = '" + jtnode.NodeCode + "')))";
                    }
                    if (s_listevtype == "IMG_UALL" || s_listevtype == "IMG_UF")
                    {
                        first += " or objectid in (select objectid2 from objekt_rel where objectid1 in (select objectid from t119feil inner join pro on t119feil.objid = pro.objid where pro.pro_code = '" + jtnode.NodeCode + "'))";
                        first += " or objectid in (select objectid2 from objekt_rel where objectid1 in (select objectid from t119feil where objid in (select objid from pro where pro_code = '" + jtnode.NodeCode + "')))";
                    }
                    first += ")";
                }
                if (jtnode.ObjectCategory == "PROBLD")
                {
                    if (s_listevtype == "DOC_U" || s_listevtype == "IMG_UALL" || s_listevtype == "IMG_U")
                    {
                        first = "(objectid in (select kode_2 from objekt_rel_tekst where reltype = 'PROBLD_" + reltype + "' and kode_1 = '" + jtnode.NodeCode + "'";
                        if (revLnkModule)
                        {
                            first += " union select kode_2 from objekt_rel_tekst where reltype = 'PROBLDFLOOR_" + reltype + "' and kode_1 in (select probld_code || '-' || probldfloor_code from probldfloor where probld_code = '" + jtnode.NodeCode + "')";
                            first += " union select kode_2 from objekt_rel_tekst where reltype = 'PROBLDFLAT_" + reltype + "' and kode_1 in (select probld_code || '-' || probldflat_code from probldflat where probld_code = '" + jtnode.NodeCode + "')";
                            first += " union select kode_2 from objekt_rel_tekst where reltype = 'PROBLDZONE_" + reltype + "' and kode_1 in (select probld_code || '-' || probldzone_code from probldzone where probld_code = '" + jtnode.NodeCode + "')";
                            first += " union select kode_2 from objekt_rel_tekst where reltype = 'PROBLDROM_" + reltype + "' and kode_1 in (select probld_code || '-' || " + isyDBC.isyNvl("probldfloor_code", "''") + " || '-' || probldrom_code from probldrom where probld_code = '" + jtnode.NodeCode + "')";
                        }
                        first += ")";
                        first += " or dok_ref in (select dok_ref from t114dok_utstyr where objid in (select objid from probld where probld_code = '" + jtnode.NodeCode + "'))";
                    }
                    if (s_listevtype == "IMG_UALL" || s_listevtype == "IMG_UH")
                    {
                        first += " or dok_ref in (select dok_ref from t132dok_jobb where objectid in (select objectid from t24jobb_historikk inner join probld on t24jobb_historikk.objid = probld.objid where probld.probld_code = '" + jtnode.NodeCode + "'))";
                        first += " or dok_ref in (select dok_ref from t132dok_jobb where objectid in (select objectid from t24jobb_historikk where objid in (select objid from probld where probld_code = '" + jtnode.NodeCode + "')))";
                    }
                    if (s_listevtype == "IMG_UALL" || s_listevtype == "IMG_UF")
                    {
                        first += " or objectid in (select objectid2 from objekt_rel where objectid1 in (select objectid from t119feil inner join probld on t119feil.objid = probld.objid where probld.probld_code = '" + jtnode.NodeCode + "'))";
                        first += " or objectid in (select objectid2 from objekt_rel where objectid1 in (select objectid from t119feil where objid in (select objid from probld where probld_code = '" + jtnode.NodeCode + "')))";
                    }
                    first += ")";
                }
                if (jtnode.ObjectCategory == "PROBLDFLOOR")
                {
                    string sprobldcode = "";
                    string sprobldfloorcode = "";
                    // Node codes for these categories hold two parts separated by "->": "B1->F2"
                    // gives probld code "B1" and floor code "F2", and the text relation key
                    // becomes 'B1-F2'. A code without "->" leaves both parts empty.
                    if (jtnode.NodeCode.Contains("->"))
                    {
                        sprobldcode = jtnode.NodeCode.Substring(0, jtnode.NodeCode.IndexOf("->"));
                        sprobldfloorcode = jtnode.NodeCode.Substring(jtnode.NodeCode.IndexOf("->") + 2);
                    }
                    if (s_listevtype == "DOC_U" || s_listevtype == "IMG_UALL" || s_listevtype == "IMG_U")
                    {
                        first = "(objectid in (select kode_2 from objekt_rel_tekst where reltype = 'PROBLDFLOOR_" + reltype + "' and kode_1 = '" + sprobldcode + "-" + sprobldfloorcode + "'";
                        if (revLnkModule)
                        {
                            first += " union select kode_2 from objekt_rel_tekst where reltype = 'PROBLDZONE_" + reltype + "' and kode_1 in (select probld_code || '-' || probldzone_code from probldzone where probld_code = '" + sprobldcode + "' and probldfloor_code = '" + sprobldfloorcode + "')";
                            first += " union select kode_2 from objekt_rel_tekst where reltype = 'PROBLDROM_" + reltype + "' and kode_1 in (select probld_code || '-' || " + isyDBC.isyNvl("probldfloor_code", "''") + " || '-' || probldrom_code from probldrom where probld_code = '" + sprobldcode + "' and probldfloor_code = '" + sprobldfloorcode + "')";
                        }
                        first += ")";
                        first += " or dok_ref in (select dok_ref from t114dok_utstyr where objid in (select objid from probldfloor where probld_code = '" + sprobldcode + "' and probldfloor_code = '" + sprobldfloorcode + "'))";
                    }
                    if (s_listevtype == "IMG_UALL" || s_listevtype == "IMG_UH")
                    {
                        first += " or dok_ref in (select dok_ref from t132dok_jobb where objectid in (select objectid from t24jobb_historikk inner join probldfloor on t24jobb_historikk.objid = probldfloor.objid where probldfloor.probld_code = '" + sprobldcode + "' and probldfloor.probldfloor_code = '" + sprobldfloorcode + "'))";
                        first += " or dok_ref in (select dok_ref from t132dok_jobb where objectid in (select objectid from t24jobb_historikk where objid in (select objid from probldfloor where probld_code = '" + sprobldcode + "' and probldfloor_code = '" + sprobldfloorcode + "')))";
                    }
                    if (s_listevtype == "IMG_UALL" || s_listevtype == "IMG_UF")
                    {
                        first += " or objectid in (select objectid2 from objekt_rel where objectid1 in (select objectid from t119feil inner join probldfloor on t119feil.objid = probldfloor.objid where probldfloor.probld_code = '" + sprobldcode + "' and probldfloor.probldfloor_code = '" + sprobldfloorcode + "'))";
                        first += " or objectid in (select objectid2 from objekt_rel where objectid1 in (select objectid from t119feil where objid in (select objid from probldfloor where probld_code = '" + sprobldcode + "' and probldfloor_code = '" + sprobldfloorcode + "')))";
                    }
                    first += ")";
                }
                if (jtnode.ObjectCategory == "PROBLDFLAT")
                {
                    string sprobldcode = "";
                    string sprobldflatcode = "";
                    if (jtnode.NodeCode.Contains("->"))
                    {
                        sprobldcode = jtnode.NodeCode.Substring(0, jtnode.NodeCode.IndexOf("->"));
                        sprobldflatcode = jtnode.NodeCode.Substring(jtnode.NodeCode.IndexOf("->") + 2);
                    }
                    if (s_listevtype == "DOC_U" || s_listevtype == "IMG_UALL" || s_listevtype == "IMG_U")
                    {
                        first = "(objectid in (select kode_2 from objekt_rel_tekst where reltype = 'PROBLDFLAT_" + reltype + "' and kode_1 = '" + sprobldcode + "-" + sprobldflatcode + "'";
                        if (revLnkModule)
                        {
                            first += " union select kode_2 from objekt_rel_tekst where reltype = 'PROBLDROM_" + reltype + "' and kode_1 in (select probld_code || '-' || " + isyDBC.isyNvl("probldfloor_code", "''") + " || '-' || probldrom_code from probldrom where probld_code = '" + sprobldcode + "' and probldflat_code = '" + sprobldflatcode + "')";
                        }
                        first += ")";
                        first += " or dok_ref in (select dok_ref from t114dok_utstyr where objid in (select objid from probldflat where probld_code = '" + sprobldcode + "' and probldflat_code = '" + sprobldflatcode + "'))";
                    }
                    if (s_listevtype == "IMG_UALL" || s_listevtype == "IMG_UH")
                    {
                        first += " or dok_ref in (select dok_ref from t132dok_jobb where objectid in (select objectid from t24jobb_historikk inner join probldflat on t24jobb_historikk.objid = probldflat.objid where probldflat.probld_code = '" + sprobldcode + "' and probldflat.probldflat_code = '" + sprobldflatcode + "'))";
                        first += " or dok_ref in (select dok_ref from t132dok_jobb where objectid in (select objectid from t24jobb_historikk where objid in (select objid from probldflat where probld_code = '" + sprobldcode + "' and probldflat_code = '" + sprobldflatcode + "')))";
                    }
                    if (s_listevtype == "IMG_UALL" || s_listevtype == "IMG_UF")
                    {
                        first += " or objectid in (select objectid2 from objekt_rel where objectid1 in (select objectid from t119feil inner join probldflat on t119feil.objid = probldflat.objid where probldflat.probld_code = '" + sprobldcode + "' and probldflat.probldflat_code = '" + sprobldflatcode + "'))";
                        first += " or objectid in (select objectid2 from objekt_rel where objectid1 in (select objectid from t119feil where objid in (select objid from probldflat where probld_code = '" + sprobldcode + "' and probldflat_code = '" + sprobldflatcode + "')))";
                    }
                    first += ")";
                }
                if (jtnode.ObjectCategory == "PROBLDZONE")
                {
                    string sprobldcode = "";
                    string sprobldzonecode = "";
                    if (jtnode.NodeCode.Contains("->"))
                    {
                        sprobldcode = jtnode.NodeCode.Substring(0, jtnode.NodeCode.IndexOf("->"));
                        sprobldzonecode = jtnode.NodeCode.Substring(jtnode.NodeCode.IndexOf("->") + 2);
                    }
                    if (s_listevtype == "DOC_U" || s_listevtype == "IMG_UALL" || s_listevtype == "IMG_U")
                    {
                        first = "(objectid in (select kode_2 from objekt_rel_tekst where reltype = 'PROBLDZONE_" + reltype + "' and kode_1 = '" + sprobldcode + "-" + sprobldzonecode + "'";
                        first += ")";
                        first += " or dok_ref in (select dok_ref from t114dok_utstyr where objid in (select objid from probldzone where probld_code = '" + sprobldcode + "' and probldzone_code = '" + sprobldzonecode + "'))";
                    }
                    if (s_listevtype == "IMG_UALL" || s_listevtype == "IMG_UH")
                    {
                        first += " or dok_ref in (select dok_ref from t132dok_jobb where objectid in (select objectid from t24jobb_historikk inner join probldzone on t24jobb_historikk.objid = probldzone.objid where probldzone.probld_code = '" + sprobldcode + "' and probldzone.probldzone_code = '" + sprobldzonecode + "'))";
                        first += " or dok_ref in (select dok_ref from t132dok_jobb where objectid in (select objectid from t24jobb_historikk where objid in (select objid from probldzone where probld_code = '" + sprobldcode + "' and probldzone_code = '" + sprobldzonecode + "')))";
                    }
                    if (s_listevtype == "IMG_UALL" || s_listevtype == "IMG_UF")
                    {
                        first += " or objectid in (select objectid2 from objekt_rel where objectid1 in (select objectid from t119feil inner join probldzone on t119feil.objid = probldzone.objid where probldzone.probld_code = '" + sprobldcode + "' and probldzone.probldzone_code = '" + sprobldzonecode + "'))";
                        first += " or objectid in (select objectid2 from objekt_rel where objectid1 in (select objectid from t119feil where objid in (select objid from probldzone where probld_code = '" + sprobldcode + "' and probldzone_code = '" + sprobldzonecode + "')))";
                    }
                    first += ")";
                }
                if (jtnode.ObjectCategory == "PROBLDROM")
                {
                    string sprobldcode = "";
                    string sprobldromcode = "";
                    if (jtnode.NodeCode.Contains("->"))
                    {
                        sprobldcode = jtnode.NodeCode.Substring(0, jtnode.NodeCode.IndexOf("->"));
                        sprobldromcode = jtnode.NodeCode.Substring(jtnode.NodeCode.IndexOf("->") + 2);
                    }
                    if (s_listevtype == "DOC_U" || s_listevtype == "IMG_UALL" || s_listevtype == "IMG_U")
                    {
                        first = "(objectid in (select kode_2 from objekt_rel_tekst where reltype = 'PROBLDROM_" + reltype + "' and kode_1 = '" + sprobldcode + "-" + sprobldromcode + "'";
                        first += ")";
                        first += " or dok_ref in (select dok_ref from t114dok_utstyr where objid in (select objid from probldrom where probld_code = '" + sprobldcode + "' and probldrom_code = '" + sprobldromcode + "'))";
                    }
                    if (s_listevtype == "IMG_UALL" || s_listevtype == "IMG_UH")
                    {
                        first += " or dok_ref in (select dok_ref from t132dok_jobb where objectid in (select objectid from t24jobb_historikk inner join probldrom on t24jobb_historikk.objid = probldrom.objid where probldrom.probld_code = '" + sprobldcode + "' and probldrom.probldrom_code = '" + sprobldromcode + "'))";
                        first += " or dok_ref in (select dok_ref from t132dok_jobb where objectid in (select objectid from t24jobb_historikk where objid in (select objid from probldrom where probld_code = '" + sprobldcode + "' and probldrom_code = '" + sprobldromcode + "')))";
                    }
                    if (s_listevtype == "IMG_UALL" || s_listevtype == "IMG_UF")
                    {
                        first += " or objectid in (select objectid2 from objekt_rel where objectid1 in (select objectid from t119feil inner join probldrom on t119feil.objid = probldrom.objid where probldrom.probld_code = '" + sprobldcode + "' and probldrom.probldrom_code = '" + sprobldromcode + "'))";
                        first += " or objectid in (select objectid2 from objekt_rel where objectid1 in (select objectid from t119feil where objid in (select objid from probldrom where probld_code = '" + sprobldcode + "' and probldrom_code = '" + sprobldromcode + "')))";
                    }
                    first += ")";
                }

                // When the direct block was skipped (IMG_UH or IMG_UF), first begins with " or ";
                // those four characters are replaced by "(" so the clause stays balanced, turning
                // " or dok_ref in (...))" into "(dok_ref in (...))".
                if (first.Length > 1)
                {
                    if (first.StartsWith(" or"))
                    {
                        first = "(" + first.Substring(4);
                    }
                    string findImages = "select * from t110dok_dokument where " + sqlText + " and " + first;
                    // The query runs on the static ActiveDatabase handler rather than on a
                    // connection passed in.
                    ret = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(objectdata, "t110dok_dokument", findImages);
                    if (ret != "OK")
                    {
                        throw new DatabaseException(ret);
                    }
                }
            }
            catch (DatabaseException E)
            {
                cUserMessage.ShowMessage(E.DatabaseMessage);
            }
            catch (Exception E)
            {
                cUserMessage.ShowMessage(E.Message);
            }
        }
        #endregion

        #region CONSTANT STRINGS
		/// <summary>
		/// Shared select list for documents, used by DocSelectText, CheckExistingDocObject and
		/// CheckExistingDocObjectRentAndWarning. doc_id is read through nvl, so a missing value
		/// arrives as 0, and the timestamp column name is read from cStartData when the class's
		/// static fields are initialised.
		/// </summary>
		private static string sel_t110dok_dokument = "select objectid, parent_objectid, dok_ref, dok_dato, rev," +
				"meta1, meta2, meta3, meta4, meta5," +
				"meta6, meta7, meta8, meta9, meta10, meta11, meta12," +
            "merknad, dok_tittel, dok_filnavn, metatype, image_id," +
				"deling, reg_id, reg_dato, endret_av, endret_dato, korr_dato, prosj_ref," +
				"gt_firma_k, gt_pers_k, sbh_firma_k, sbh_person_k, " +
				"avsender_firma_k, avsender_person_k," +
				"sak_k, sakdet_k, tema_k, temadet_k, arkivkode, lokalisering, retning, svarfrist," +
				"forsendelse, journal_nr, utsjekket_av, utsjekket_dato, utsjekket_til, utsjekket," +
				"rev_dato, ekstern_ref, ekstern_id, statuskode, dok_kategori, dok_sign, dok_maal," +
                " " + isyDBC.isyNvl("doc_id", "0") + " doc_id, reg_som, jobbkat_k, fysiskdok, dok_type, revisjon, edocs, mobile_id, external_url, period_number, period_year, " + cStartData.timestampfieldname + " from t110dok_dokument";
		/// <summary>
		/// Select list for doc_variant used by GetData, in the same column order as MetaDocDataSet.
		/// </summary>
		private static string sel_doc_variant = "select objectid, metatype, meta1, meta2, meta3,"+
			"meta4, meta5, meta6, meta7, meta8,"+
			"meta9, meta10, meta11, meta12, versjon, image_id, " + cStartData.timestampfieldname + " from doc_variant";
        #endregion
		#endregion
		#endregion
	}
}
