/*
 * Keeps one document record, a t110dok_dokument row with its doc_variant rows and related tables,
 * in the inherited ds_object DataSet, and offers static helpers for searching, reference
 * numbering, relation checks and direct deletion. The constructor sets activeconn before
 * CreateDataSet builds the schema and the cRelTables helper. GetData then fills the tables for one
 * objectid, NewObject and the New... methods add rows, DeleteData marks rows deleted, and Save
 * writes modified, then added, then deleted rows. Each write is preceded by a Set...Command call
 * that registers SQL and positional parameters on activeconn. Most methods report failure as a
 * returned message or a dialog, so callers compare results with "OK".
 */
using System;
using System.IO;
using System.Collections;
using System.Data;
using JTDBConn;
using JTUserMessage;
using JTLib;
using System.Windows.Forms;

namespace WELDEBEX
{
    public class cDocument : cObject
    {
        private const string sel_t110dok_dokument = "select "
            + "objectid, "
            + "parent_objectid, "
            + "dok_ref, "
            + "dok_dato, "
            + "rev,"
            + "meta1, "
            + "meta2, "
            + "meta3, "
            + "meta4, "
            + "meta5,"
            + "meta6, "
            + "meta7, "
            + "meta8, "
            + "meta9, "
            + "meta10, "
            + "meta11, "
            + "meta12,"
            + "merknad, "
            + "dok_tittel, "
            + "dok_filnavn, "
            + "metatype, "
            + "image_id,"
            + "deling, "
            + "reg_id, "
            + "reg_dato, "
            + "endret_av, "
            + "endret_dato, "
            + "korr_dato, "
            + "prosj_ref,"
            + "gt_firma_k, "
            + "gt_pers_k, "
            + "sbh_firma_k, "
            + "sbh_person_k, "
            + "avsender_firma_k, "
            + "avsender_person_k,"
            + "sak_k, "
            + "sakdet_k, "
            + "tema_k, "
            + "temadet_k, "
            + "arkivkode, "
            + "lokalisering, "
            + "retning, "
            + "svarfrist, "
            + "forsendelse, "
            + "journal_nr, "
            + "utsjekket_av, "
            + "utsjekket_dato, "
            + "utsjekket_til, "
            + "utsjekket, "
            + "rev_dato, "
            + "ekstern_ref, "
            + "ekstern_id, "
            + "statuskode, "
            + "dok_kategori, "
            + "dok_sign, "
            + "dok_maal, "
            + "nvl(doc_id,0) doc_id, "
            + "case when doc_id > 0 then 'Ja' else 'Nei' end dblagret, "
            + "reg_som, "
            + "jobbkat_k, " 
            + "fysiskdok, "
            + "dok_type, "
            + "revisjon, "
            + "edocs, "
            + "mobile_id, "
            + "timestamp "
            + "from t110dok_dokument";

        /// <summary>
        /// Column list for doc_variant, used by GetData with a where clause on objectid appended.
        /// The columns match the table built in MetaDocDataSet and the parameters of the
        /// doc_variant insert and update commands, so a new variant column has to be added in all
        /// four places.
        /// </summary>
        private const string sel_doc_variant = "select objectid, "
            + "metatype, "
            + "meta1, "
            + "meta2, "
            + "meta3,"
            + "meta4, "
            + "meta5, "
            + "meta6, "
            + "meta7, "
            + "meta8,"
            + "meta9, "
            + "meta10, "
            + "meta11, "
            + "meta12, "
            + "versjon, "
            + "image_id, "
            + "timestamp "
            + "from doc_variant";

        private DataRow docrelrow;
        private DataRow docrow;
        private DataRow docmetarow;
        /// <summary>
        /// Points at ds_object's objekt_rel table once CreateDataSet has run. NewParentRel and
        /// NewObject create rows from it and then add them through ds_object.Tables["objekt_rel"],
        /// so both names must refer to the same table.
        /// </summary>
        private DataTable docreltable;
        private DataTable docreltable2;
        private DataTable docreltable3;
        /// <summary>
        /// The t110dok_dokument table, taken as ds_object.Tables[0] because DocDataSet adds it
        /// first. It is null when DocDataSet failed, and NewObject then fails on it and reports
        /// through its general handler.
        /// </summary>
        private DataTable doctable;
        /// <summary>
        /// The doc_variant table, which MetaDocDataSet adds as the second table of ds_object.
        /// NewMetaData creates its rows from it.
        /// </summary>
        private DataTable docmetatable;
        private DataTable docrevision;

        /// <summary>
        /// Cache for DocSelectText. Because it is static, it is built on first use with the current
        /// JTUser embedded in its where clause. It is then reused by every instance and every
        /// static search for the rest of the process.
        /// </summary>
        private static string s_docselectuser;

        private bool bmultisave;

        /// <summary>
        /// Set through ImageSerie. When it is true, Save does not copy metatype and reg_som from
        /// the first added row to the other added rows, so each row keeps its own values for those
        /// two columns.
        /// </summary>
        private bool bimageseries;

        /// <summary>
        /// Reads the UseDokRefInTitle parameter once. It caches "J" when the parameter equals "J"
        /// and "N" for any other value, including none. An empty s_dokrefintitle means not read
        /// yet, so a parameter change made later is not seen while the process runs.
        /// </summary>
        public static string DocRefInTitle
        {
            get
            {
                if (s_dokrefintitle.Length == 0)
                {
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

        public bool ImageSerie
        {
            set
            {
                bimageseries = value;
            }
            get
            {
                return bimageseries;
            }
        }

        public bool MultiSave
        {
            set
            {
                bmultisave = value;
            }
            get
            {
                return bmultisave;
            }
        }

        /// <summary>
        /// Registers the t110dok_dokument delete that Save runs through DeleteFromTable. The row is
        /// matched on objectid and timestamp, so a stored row whose timestamp differs from the
        /// bound value is not deleted. Exceptions while registering are caught and dropped, so Save
        /// goes on to the table call either way.
        /// </summary>
        private void SetDoc_DeleteCommand()
        {
            try
            {
                string s_cmdstmt = "Delete from t110dok_dokument " +
                    "where objectid = ? and timestamp = ?" ;
                activeconn.NewDeleteCommand(s_cmdstmt);
                // The ? placeholders are positional, so the parameters are registered in the same
                // order as they appear in the statement.
                activeconn.NewParameterOld("Delete", "objectid", "int", 0);
                activeconn.NewParameterOld("Delete", "timestamp", "varchar", 30);
            }
            catch(Exception e)
            {
            }
        }

        /// <summary>
        /// Registers the doc_variant delete used by Save. One document can have several variants,
        /// so the key is objectid together with metatype and versjon. Registration errors are
        /// dropped, as in the other command builders here.
        /// </summary>
        private void SetDocMeta_DeleteCommand()
        {
            try
            {
                string s_cmdstmt = "Delete from  doc_variant " +
                    "where objectid = ? and metatype = ? and versjon = ?" ;
                activeconn.NewDeleteCommand(s_cmdstmt);
                activeconn.NewParameterOld("Delete", "objectid", "int", 0);
                activeconn.NewParameterOld("Delete", "metatype", "varchar2", 10);
                activeconn.NewParameterOld("Delete", "versjon", "varchar2", 10);
            }
            catch(Exception e)
            {
            }
        }

        /// <summary>
        /// Registers the t110dok_dokument insert used by Save. The column list, the placeholder
        /// count and the NewParameter calls must line up one to one and in the same order. A new
        /// document column therefore means changing this list, the update command, DocDataSet and
        /// DocSelectText together.
        /// </summary>
        private void SetDoc_InsertCommand()
        {
            try
            {
                string s_cmdstmt = "Insert into t110dok_dokument "
                   + "(objectid, "
                   + "parent_objectid, "
                   + "dok_ref, "
                   + "dok_dato, "
                   + "rev,"
                   + "meta1, "
                   + "meta2, "
                   + "meta3, "
                   + "meta4, "
                   + "meta5, "
                   + "meta6,"
                   + "meta7, "
                   + "meta8, "
                   + "meta9, "
                   + "meta10, "
                   + "meta11, "
                   + "meta12,"
                   + "merknad, "
                   + "dok_tittel, "
                   + "dok_filnavn, "
                   + "metatype, "
                   + "image_id," 
                   + "deling, "
                   + "reg_id, "
                   + "reg_dato, "
                   + "endret_av, "
                   + "endret_dato, "
                   + "korr_dato, "
                   + "prosj_ref,"
                   + "gt_firma_k, "
                   + "gt_pers_k, "
                   + "sbh_firma_k, "
                   + "sbh_person_k, "
                   + "avsender_firma_k, "
                   + "avsender_person_k,"
                   + "sak_k, "
                   + "sakdet_k, "
                   + "tema_k, "
                   + "temadet_k, "
                   + "arkivkode, "
                   + "lokalisering, "
                   + "retning, "
                   + "svarfrist,"
                   + "forsendelse, "
                   + "journal_nr, "
                   + "utsjekket_av, "
                   + "utsjekket_dato, "
                   + "utsjekket_til, "
                   + "utsjekket,"
                   + "rev_dato, "
                   + "ekstern_ref, "
                   + "ekstern_id, "
                   + "statuskode, "
                   + "dok_kategori, "
                   + "dok_sign, "
                   + "dok_maal, "
                   + "doc_id, "
                   + "reg_som, "
                   + "jobbkat_k, "
                   + "fysiskdok, " 
                   + "dok_type, "
                   + "revisjon, "
                   + "edocs, "
                   + "mobile_id, "
                   + "timestamp) "
                   + "values (?, ?, ?, ?, ?,"
                   + "?, ?, ?, ?, ?, ?,"
                   + "?, ?, ?, ?, ?, ?,"
                   + "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, "
                   + "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, "
                   + "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, "
                   + "?, ?, ?, ?, ?, ?, ?, ?, ?,"
                   + "?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_cmdstmt);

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
                activeconn.NewParameter("Insert", "meta11", "varchar2", 4000);
                activeconn.NewParameter("Insert", "meta12", "varchar2", 4000);
                activeconn.NewParameter("Insert", "merknad", "varchar2", 1900);
                activeconn.NewParameter("Insert", "dok_tittel", "varchar2", 4000);
                activeconn.NewParameter("Insert", "dok_filnavn", "varchar2", 2000);
                activeconn.NewParameter("Insert", "metatype", "varchar2", 10);
                activeconn.NewParameter("Insert", "image_id", "int", 0);
                activeconn.NewParameter("Insert", "deling", "varchar2", 1);
                activeconn.NewParameter("Insert", "reg_id", "varchar2", 10);
                activeconn.NewParameter("Insert", "reg_dato", "date", 70);
                activeconn.NewParameter("Insert", "endret_av", "varchar2", 10);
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
                activeconn.NewParameter("Insert", "fysiskdok", "varchar2", 1);
                activeconn.NewParameter("Insert", "dok_type", "varchar2", 10);
                activeconn.NewParameter("Insert", "revisjon", "varchar2", 10);
                activeconn.NewParameter("Insert", "edocs", "varchar2", 1);
                activeconn.NewParameter("Insert", "mobile_id", "varchar2", 60);
                activeconn.NewParameter("Insert", "timestamp", "varchar2", 30);
            }
            catch(Exception e)
            {
            }
        }

        /// <summary>
        /// Registers the doc_variant insert that SaveImageVariant and Save run. Its parameter order
        /// follows the column list, which matches sel_doc_variant and MetaDocDataSet.
        /// </summary>
        private void SetDocMeta_InsertCommand()
        {
            try
            {
                string s_cmdstmt = "Insert into doc_variant "
                   + "(objectid, "
                   + "metatype, "
                   + "meta1, "
                   + "meta2, "
                   + "meta3,"
                   + "meta4, "
                   + "meta5, "
                   + "meta6, "
                   + "meta7, "
                   + "meta8, "
                   + "meta9,"
                   + "meta10, "
                   + "meta11, "
                   + "meta12, "
                   + "versjon, "
                   + "image_id, "
                   + "timestamp) "
                   + "values (?, ?, ?, ?, ?,"
                   + "?, ?, ?, ?, ?, ?,"
                   + "?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_cmdstmt);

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
                activeconn.NewParameter("Insert", "timestamp", "varchar2", 30);
            }
            catch(Exception e)
            {
            }
        }

        /// <summary>
        /// Registers the t110dok_dokument update used by Save. The set list writes every column,
        /// including objectid and timestamp. The where clause matches on objectid and timestamp, so
        /// only a stored row whose timestamp equals the bound one is updated. Save puts a fresh
        /// tick value into timestamp before running this command.
        /// </summary>
        private void SetDoc_UpdateCommand()
        {
            try
            {
                string s_cmdstmt = "Update t110dok_dokument set objectid = ?, parent_objectid = ?, dok_ref = ?, "
                  + "dok_dato = ?, rev = ?, edocs = ?, meta1 = ?, meta2 = ?, meta3 = ?, meta4 = ?, meta5 = ?, "
                  + "meta6 = ?, meta7 = ?, meta8 = ?, meta9 = ?, meta10 = ?, meta11 = ?, meta12 = ?, "
                  + "merknad = ?, dok_tittel = ?, dok_filnavn = ?, metatype = ?, image_id = ?, "
                  + "deling = ?, reg_id = ?, reg_dato = ?, endret_av = ?, endret_dato = ?, korr_dato = ?, "
                  + "prosj_ref = ?, gt_firma_k = ?, gt_pers_k = ?, sbh_firma_k = ?, sbh_person_k = ?, "
                  + "avsender_firma_k = ?, avsender_person_k = ?, sak_k = ?, sakdet_k = ?, tema_k = ?, "
                  + "temadet_k = ?, arkivkode = ?, lokalisering = ?, retning = ?, svarfrist = ?, forsendelse = ?, "
                  + "journal_nr = ?, utsjekket_av = ?, utsjekket_dato = ?, utsjekket_til = ?, utsjekket = ?, "
                  + "rev_dato = ?, ekstern_ref = ?, ekstern_id = ?, statuskode = ?, dok_kategori = ?, dok_sign = ?, "
                  + "dok_maal = ?, doc_id = ?, reg_som = ?, jobbkat_k = ?, fysiskdok = ?, dok_type = ?, revisjon = ?, mobile_id = ?, timestamp = ? "
                  + "where objectid = ? and timestamp = ?" ;
                activeconn.NewUpdateCommand(s_cmdstmt);
                // The set list puts edocs right after rev, unlike the insert, so the registration
                // here follows this statement's order and not the insert's. The last two
                // NewParameterOld calls feed the where clause.
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameter("Update", "parent_objectid", "int", 0);
                activeconn.NewParameter("Update", "dok_ref", "varchar2", 35);
                activeconn.NewParameter("Update", "dok_dato", "date", 70);
                activeconn.NewParameter("Update", "rev", "varchar2", 3);
                activeconn.NewParameter("Update", "edocs", "varchar2", 1);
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
                activeconn.NewParameter("Update", "merknad", "varchar2", 1900);
                activeconn.NewParameter("Update", "dok_tittel", "varchar2", 4000);
                activeconn.NewParameter("Update", "dok_filnavn", "varchar2", 2000);
                activeconn.NewParameter("Update", "metatype", "varchar2", 10);
                activeconn.NewParameter("Update", "image_id", "int", 0);
                activeconn.NewParameter("Update", "deling", "varchar2", 1);
                activeconn.NewParameter("Update", "reg_id", "varchar2", 10);
                activeconn.NewParameter("Update", "reg_dato", "date", 70);
                activeconn.NewParameter("Update", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Update", "endret_dato", "date", 70);
                activeconn.NewParameter("Update", "korr_dato", "date", 70);
                activeconn.NewParameter("Update", "prosj_ref", "varchar2", 30);
                activeconn.NewParameter("Update", "gt_firma_k", "varchar2", 30);
                activeconn.NewParameter("Update", "gt_pers_k", "varchar2", 10);
                activeconn.NewParameter("Update", "sbh_firma_k", "varchar2", 30);
                activeconn.NewParameter("Update", "sbh_person_k", "varchar2", 10);
                activeconn.NewParameter("Update", "avsender_firma_k", "varchar2", 30);
                activeconn.NewParameter("Update", "avsender_person_k", "varchar2", 10);
                activeconn.NewParameter("Update", "sak_k", "varchar2", 10);
                activeconn.NewParameter("Update", "sakdet_k", "varchar2", 10);
                activeconn.NewParameter("Update", "tema_k", "varchar2", 10);
                activeconn.NewParameter("Update", "temadet_k", "varchar2", 10);
                activeconn.NewParameter("Update", "arkivkode", "varchar2", 255);
                activeconn.NewParameter("Update", "lokalisering", "varchar2", 500);
                activeconn.NewParameter("Update", "retning", "varchar2", 1);
                activeconn.NewParameter("Update", "svarfrist", "date", 70);
                activeconn.NewParameter("Update", "forsendelse", "varchar2", 10);
                activeconn.NewParameter("Update", "journal_nr", "varchar2", 30);
                activeconn.NewParameter("Update", "utsjekket_av", "varchar2", 10);
                activeconn.NewParameter("Update", "utsjekket_dato", "date", 70);
                activeconn.NewParameter("Update", "utsjekket_til", "varchar2", 500);
                activeconn.NewParameter("Update", "utsjekket", "varchar2", 1);
                activeconn.NewParameter("Update", "rev_dato", "date", 70);
                activeconn.NewParameter("Update", "ekstern_ref", "varchar2", 60);
                activeconn.NewParameter("Update", "ekstern_id", "varchar2", 60);
                activeconn.NewParameter("Update", "statuskode", "varchar2", 10);
                activeconn.NewParameter("Update", "dok_kategori", "varchar2", 60);
                activeconn.NewParameter("Update", "dok_sign", "varchar2", 60);
                activeconn.NewParameter("Update", "dok_maal", "varchar2", 30);
                activeconn.NewParameter("Update", "doc_id", "int", 0);
                activeconn.NewParameter("Update", "reg_som", "varchar2", 30);
                activeconn.NewParameter("Update", "jobbkat_k", "varchar2", 10);
                activeconn.NewParameter("Update", "fysiskdok", "varchar2", 1); 
                activeconn.NewParameter("Update", "dok_type", "varchar2", 10);
                activeconn.NewParameter("Update", "revisjon", "varchar2", 10);
                activeconn.NewParameter("Update", "mobile_id", "varchar2", 60);
                activeconn.NewParameterNew("Update", "timestamp", "varchar2", 30);
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
                activeconn.NewParameterOld("Update", "timestamp", "varchar2", 30);
            }
            catch(Exception e)
            {
            }
        }

        /// <summary>
        /// Registers the doc_variant update used by Save. The where clause repeats the delete key
        /// of objectid, metatype and versjon and adds timestamp. The key columns are registered
        /// once for the set list and again for the where clause.
        /// </summary>
        private void SetDocMeta_UpdateCommand()
        {
            try
            {
                string s_cmdstmt = "Update doc_variant set objectid = ?, metatype = ?, meta1 = ?, meta2 = ?, meta3 = ?, "
                  + "meta4 = ?, meta5 = ?, meta6 = ?, meta7 = ?, meta8 = ?, meta9 = ?, meta10 = ?, "
                  + "meta11 = ?, meta12 = ?, versjon = ?, image_id = ?, timestamp = ? "
                  + "where objectid = ? and metatype = ? and versjon = ? and timestamp = ?";
                activeconn.NewUpdateCommand(s_cmdstmt);
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameterNew("Update", "metatype", "varchar2", 10);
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
                activeconn.NewParameter("Update", "meta11", "varchar2", 255);
                activeconn.NewParameter("Update", "meta12", "varchar2", 255);
                activeconn.NewParameterNew("Update", "versjon", "varchar2", 10);
                activeconn.NewParameter("Update", "image_id", "int", 0);
                activeconn.NewParameterNew("Update", "timestamp", "varchar2", 30);
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
                activeconn.NewParameterOld("Update", "metatype", "varchar2", 10);
                activeconn.NewParameterOld("Update", "versjon", "varchar2", 10);
                activeconn.NewParameterOld("Update", "timestamp", "varchar2", 30);
            }
            catch(Exception e)
            {
            }
        }

        /// <summary>
        /// Adds a DOCFOLDER relation row in memory, with the current document (sobjectid) as
        /// objectid2 and the given folder as objectid1. Nothing is written until Save, whose
        /// added-rows pass stores objekt_rel through Save_objekt_rel_insert. CreateDataSet must
        /// have run first, otherwise docreltable is null and the error goes to ExceptionHandling.
        /// </summary>
        public void NewParentRel(string sparent)
        {
            try
            {
                docrelrow = docreltable.NewRow();
                docrelrow["objectid2"] = sobjectid ;
                docrelrow["objectid1"] = sparent;
                docrelrow["reltype"] = "DOCFOLDER";

                ds_object.Tables["objekt_rel"].Rows.Add(docrelrow);
            }
            catch(Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }

        /// <summary>
        /// Same DOCFOLDER row as the overload above, but the child id is passed in instead of taken
        /// from sobjectid.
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
            catch(Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }

        /// <summary>
        /// Adds an in-memory doc_variant row with version "0" for the given object and metatype,
        /// which Save then inserts. Any error, such as a missing doc_variant table, is swallowed
        /// without a message.
        /// </summary>
        public void NewMetaData(int i_obj, string s_metatype)
        {
            try
            {
                docmetarow = docmetatable.NewRow();
                docmetarow["objectid"] = i_obj ;
                docmetarow["metatype"] = s_metatype;
                docmetarow["versjon"] = "0";

                ds_object.Tables["doc_variant"].Rows.Add(docmetarow);
            }
            catch(Exception e)
            {
            }
        }

        /// <summary>
        /// Inserts a new image variant for the current document straight away instead of waiting
        /// for Save. The next version is the largest numeric versjon plus one: existing versions 0,
        /// 1 and 2 give 3, and a document with none gives 1. Only cDBException is caught and shown.
        /// The result is "OK" or the database message, and other exceptions reach the caller.
        /// </summary>
        public string SaveImageVariant(string stext, int i_image_id)
        {
            string s_ret = "OK";
            string s_version = "0";

            try
            {
                DataSet ds_tmp = new DataSet();
                // to_number needs every stored versjon of this object to be numeric text,
                // otherwise the query fails and its message is shown.
                s_ret = activeconn.GetDataSet(ref ds_tmp,null,  
                    "select nvl(max(to_number(versjon)),0) + 1 from doc_variant where objectid = " + sobjectid);

                if (s_ret != "OK") throw new cDBException(s_ret);

                s_version = ds_tmp.Tables[0].Rows[0][0].ToString();

                DataTable dttemp = ds_object.Tables["doc_variant"];

                docmetarow = dttemp.NewRow();
                docmetarow["objectid"] = sobjectid;
                // metatype gets the four-letter text NULL, not a database null, and timestamp gets
                // "0". The version string comes from the query above.
                docmetarow["metatype"] = "NULL";
                docmetarow["versjon"] = s_version;
                docmetarow["meta1"] = stext;
                docmetarow["image_id"] = i_image_id;
                docmetarow["timestamp"] = "0";

                ds_object.Tables["doc_variant"].Rows.Add(docmetarow);
                SetDocMeta_InsertCommand();
                s_ret = activeconn.InsertIntoTable(ref dttemp);

                if (s_ret != "OK") throw new cDBException(s_ret);
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            return s_ret;
        }

        /// <summary>
        /// Records a link from this document to another object in the table chosen by category. "U"
        /// adds an equipment row to t114dok_utstyr, "J" or "JS" adds a job row to t132dok_jobb, and
        /// anything else adds an objekt_rel row carrying s_reltype, the only case that uses it.
        /// Only the related id is set here. Save later fills an empty dok_ref and rev on equipment
        /// and job rows, because those tables link by reference and revision.
        /// </summary>
        public void NewObjectRelation(string s_relobj, string s_relobjcat, string s_reltype)
        {
            try
            {
                DataTable ttemp;
                DataRow nrow;

                if (s_relobjcat == "U")
                {
                    ttemp = ds_object.Tables["t114dok_utstyr"];
                    nrow = ttemp.NewRow();
                    nrow["objid"] = s_relobj;
                    ttemp.Rows.Add(nrow);
                }
                else if (s_relobjcat == "J" || s_relobjcat == "JS")
                {
                    ttemp = ds_object.Tables["t132dok_jobb"];
                    nrow = ttemp.NewRow();
                    nrow["objectid"] = s_relobj;
                    ttemp.Rows.Add(nrow);
                }
                else //other objects not jobs or equipment
                {
                    ttemp = ds_object.Tables["objekt_rel"];
                    nrow = ttemp.NewRow();
                    nrow["objectid2"] = s_relobj;
                    nrow["reltype"] = s_reltype;
                    ttemp.Rows.Add(nrow);
                }
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }

        /// <summary>
        /// Builds the empty in-memory schema: the document table first, doc_variant second, then
        /// the related tables through a new cRelTables bound to activeconn. That is why the
        /// constructor sets activeconn before calling this. Three relation tables are built with
        /// ObjRelDataSet, and GetData and Save fill and write each of them separately.
        /// </summary>
        protected override void CreateDataSet()
        {
            ds_object = DocDataSet();
            if (ds_object != null)
            {
                doctable = ds_object.Tables[0];
                // doc_variant is added immediately after the document table so that it becomes
                // Tables[1], which the lookup below relies on.
                MetaDocDataSet(ref ds_object);
                oRelTables = new cRelTables(activeconn);
                oRelTables.t250dok_revisjon_DataSet(ref ds_object);
                oRelTables.t251dokument_interessent_DataSet(ref ds_object);
                oRelTables.t150dok_kopi_DataSet(ref ds_object);
                oRelTables.t268dok_tilgang_DataSet(ref ds_object);
                oRelTables.t153dok_mottaker_DataSet(ref ds_object);
                docrevision = ds_object.Tables["t250dok_revisjon"];
                oRelTables.t114dok_utstyr_DataSet(
                    ref ds_object, "t114dok_utstyr");
                oRelTables.t132dok_jobb_DataSet(
                    ref ds_object, "t132dok_jobb");
                oRelTables.t117dok_plassering_Dataset(
                    ref ds_object, "t117dok_plassering");
                oRelTables.ObjRelTekstDataSet(ref ds_object);
                oRelTables.ObjRelDataSet(ref ds_object);
                oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_dd"); //for doc --doc relation
                oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_bs"); //for 'bildeserie'
                docreltable = ds_object.Tables["objekt_rel"];
                docreltable2 = ds_object.Tables["objekt_rel_dd"]; //for doc --doc relation
                docreltable3 = ds_object.Tables["objekt_rel_bs"]; //for 'bildeserie'

                if (ds_object.Tables.Count > 1)
                {
                    docmetatable = ds_object.Tables[1];
                }
            }
            else
            {
                // DocDataSet returns null only after an exception. The table references are then
                // cleared, so later calls fail inside their own handlers.
                doctable = null;
                docmetatable = null;
                docrevision = null;
            }
        }

        /// <summary>
        /// Adds a new document row to the in-memory table, using the next id from the connection.
        /// Nothing is written until Save. sParent sets the parent data. "0" gives parent_objectid 0
        /// and no folder relation. An empty string gives a DOCFOLDER row without objectid1 and no
        /// parent_objectid. Any other value, such as "42", gives a relation row with objectid1 42
        /// and parent_objectid 42.
        /// </summary>
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            int i_nextObjectid = 0;
            string s_ret = "OK";
            try
            {
                s_ret = activeconn.NextObjectId(ref i_nextObjectid);

                // If no id can be allocated, nothing is added and sobjectid keeps its previous
                // value.
                if (s_ret != "OK") throw new cDBException(s_ret);

                docrow = doctable.NewRow();
                docrow["objectid"] = i_nextObjectid;

                if (sParent != "0")
                {
                    docrelrow = docreltable.NewRow();
                    docrelrow["objectid2"] = i_nextObjectid;

                    if (sParent.Length > 0)
                    {
                        docrelrow["objectid1"] = sParent;
                    }

                    docrelrow["reltype"] = "DOCFOLDER";

                    ds_object.Tables["objekt_rel"].Rows.Add(docrelrow);
                }

                if (sParent.Length > 0)
                {
                    docrow["parent_objectid"] = sParent ;
                }
                ds_object.Tables["t110dok_dokument"].Rows.Add(docrow);
                // sobjectid is updated only after both rows are in place, so NewParentRel and
                // SaveImageVariant called afterwards refer to the new document.
                sobjectid = cFunctions.ObjectIdToString(i_nextObjectid);
            }
            catch(cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch(Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }

        /// <summary>
        /// Writes the pending changes of ds_object and returns "OK" or a message. It never throws,
        /// because every exception is caught at the end. The steps run in a fixed order: copy
        /// revisjon into rev, check write privilege, then the modified pass, the added pass, the
        /// deleted pass, and finally the push of shared fields from an image series to its images.
        /// A failing step stops the remaining ones. Save opens no transaction itself, so writes
        /// made by earlier steps are not undone here.
        /// </summary>
        public override string Save()
        {
            string s_ret = "OK";
            string s_sql = "";
            try
            {
                // do_t250 is tested for null before each use below. The other tables are expected
                // to exist because CreateDataSet built them.
                DataTable doc_t110 = ds_object.Tables["t110dok_dokument"];
                DataTable docmeta = ds_object.Tables["doc_variant"];

                DataTable do_t250 = ds_object.Tables["t250dok_revisjon"];
                DataTable do_t114 = ds_object.Tables["t114dok_utstyr"];
                DataTable do_t132 = ds_object.Tables["t132dok_jobb"];
                DataTable do_obrelsql = ds_object.Tables["objekt_rel"];
                DataTable do_obrelsqldd = ds_object.Tables["objekt_rel_dd"];
                DataTable do_obrelbs = ds_object.Tables["objekt_rel_bs"];
                DataRow currentRow;
                int intedited = 0;

                // rev is always rebuilt from revisjon on every row, and an empty result becomes
                // "0", so a rev edited on its own is overwritten. Reference generation and the
                // equipment and job linking below rely on rev being filled.
                for (intedited = 0; intedited < doc_t110.Rows.Count; intedited++)
                {
                    doc_t110.Rows[intedited]["rev"] = doc_t110.Rows[intedited]["revisjon"];
                    if (doc_t110.Rows[intedited]["rev"].ToString().Length == 0)
                    {
                        doc_t110.Rows[intedited]["rev"] = "0";
                        doc_t110.Rows[intedited].EndEdit();
                    }
                }

                //Access control list for documents
                string s_docid = doc_t110.Rows[0]["objectid"].ToString();
                // For a new document the privilege query would find no stored row, so the Added
                // state of the first row overrides the check. Save also expects at least one
                // document row; an empty table raises an exception whose message is returned.
                bool b_change = CheckDocPriv(activeconn, s_docid, "skriv");
                if (doc_t110.Rows[0].RowState == DataRowState.Added)
                {
                    b_change = true;
                }
                if (b_change)
                {

                    // HasChanges looks at every table in ds_object. A modification in any related
                    // table therefore runs this whole pass, including the t110 and doc_variant
                    // updates.
                    if (ds_object.HasChanges(DataRowState.Modified))
                    {
                        for (intedited = 0; intedited < doc_t110.Rows.Count; intedited++)
                        {
                            currentRow = doc_t110.Rows[intedited];
                            if (currentRow.RowState == System.Data.DataRowState.Modified)
                            {
                                // Each modified document row gets a new tick-based timestamp plus
                                // the current user and time before the update. The stored
                                // timestamp therefore changes on every save, and the update's
                                // where clause compares against it.
                                currentRow["timestamp"] = cFunctions.JTTicks().ToString();
                                currentRow["endret_av"] = cStartData.JTUser;
                                currentRow["endret_dato"] = DateTime.Now;
                                currentRow.EndEdit();
                            }
                        }
                        SetDoc_UpdateCommand();
                        s_ret = activeconn.UpdateTable(ref doc_t110);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        // doc_variant rows only get a fresh timestamp, since that table has no
                        // editor columns.
                        for (intedited = 0; intedited < docmeta.Rows.Count; intedited++)
                        {
                            currentRow = docmeta.Rows[intedited];
                            if (currentRow.RowState == System.Data.DataRowState.Modified)
                            {
                                currentRow["timestamp"] =
                                    cFunctions.JTTicks().ToString();
                                currentRow.EndEdit();
                            }
                        }
                        SetDocMeta_UpdateCommand();
                        s_ret = activeconn.UpdateTable(ref docmeta);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        // Revision rows. A modified row with status "O", in any case, and no
                        // approver is approved now: godkjent_av becomes the current user and
                        // godkjent_dato today. A row with status "K" that already has an approver
                        // cannot go back, and the whole save stops with CANNOTSETORIGINALTODRAFT.
                        // Other modified revision rows are written as they are.
                        if (do_t250 != null)
                        {
                            for (intedited = 0; intedited < do_t250.Rows.Count; intedited++)
                            {
                                currentRow = do_t250.Rows[intedited];
                                if (currentRow.RowState == System.Data.DataRowState.Modified)
                                {
                                    if (currentRow["status"].ToString().ToUpper() == "O" && (currentRow["godkjent_av"] == null ||
                                    currentRow["godkjent_av"].ToString().Length == 0))
                                    {
                                        //Set read only again for the revisions file 
                                        if (!cStartData.DocumentInDB)
                                        {
                                            string s_filename = currentRow["dok_filnavn"].ToString();
                                            string s_fullfilepath = "";
                                            // The file path is either built from DocumentDBPath,
                                            // doc_id and the extension of dok_filnavn, or
                                            // dok_filnavn is used as the full path. For example,
                                            // doc_id 57 and plan.pdf give DocumentDBPath followed
                                            // by 57.pdf.
                                            if (cStartData.DocumentFilePathInDB)
                                            {
                                                s_fullfilepath = cStartData.DocumentDBPath + currentRow["doc_id"] +
                                                    Path.GetExtension(s_filename);
                                            }
                                            else
                                            {
                                                s_fullfilepath = s_filename;
                                            }
                                            // SetAttributes replaces all attributes with ReadOnly.
                                            // A missing file throws before godkjent_av is set, and
                                            // the generic handler returns its message, so the
                                            // approval is not saved.
                                            File.SetAttributes(s_fullfilepath, FileAttributes.ReadOnly);
                                        }
                                        currentRow["godkjent_av"] = cStartData.JTUser;
                                        currentRow["godkjent_dato"] = DateTime.Today;
                                    }
                                    else if (currentRow["status"].ToString().ToUpper() == "K" &&
                                        currentRow["godkjent_av"].ToString().Length > 0)
                                    {
                                        throw new Exception(
                                            cJTApplicationText.GetUserMessage(
                                            "CANNOTSETORIGINALTODRAFT"));
                                    }
                                    currentRow.EndEdit();
                                }
                            }
                            // The revision update and the five related-table update saves below
                            // sit inside the revision-table check, so they run only when
                            // t250dok_revisjon exists in ds_object.
                            oRelTables.Set_t250dok_revisjon_UpdateCommand();
                            s_ret = activeconn.UpdateTable(ref do_t250);
                            if (s_ret != "OK") throw new cDBException(s_ret);

                            s_ret = oRelTables.Save_t251dokument_interessent_update(
                            ref ds_object);
                            if (s_ret != "OK") throw new cDBException(s_ret);

                            s_ret = oRelTables.Save_t117dok_plassering_update(
                            ref ds_object);
                            if (s_ret != "OK") throw new cDBException(s_ret);

                            s_ret = oRelTables.Save_t150dok_kopi_update(
                            ref ds_object);
                            if (s_ret != "OK") throw new cDBException(s_ret);

                            s_ret = oRelTables.Save_t268dok_tilgang_update(
                            ref ds_object);
                            if (s_ret != "OK") throw new cDBException(s_ret);

                            s_ret = oRelTables.Save_t153dok_mottaker_update(
                            ref ds_object);
                            if (s_ret != "OK") throw new cDBException(s_ret);
                        }
                    }

                    // Added pass. New rows are completed in memory first: template copying,
                    // references, default metatype and first revisions. After that, all added rows
                    // are inserted table by table.
                    if (ds_object.HasChanges(DataRowState.Added))
                    {
                        int i_metcounter = -1;
                        int i_firstValueRowIndex = -1;
                        int i_colcounter;
                        string s_savedDukKode = "";
                        for (intedited = 0; intedited < doc_t110.Rows.Count; intedited++)
                        {
                            currentRow = doc_t110.Rows[intedited];
                            if (currentRow.RowState == System.Data.DataRowState.Added)
                            {
                                // With more than one document row, the first added row becomes the
                                // template for the added rows after it. With a single row, neither
                                // this branch nor the copy branch below runs.
                                if (doc_t110.Rows.Count > 1 && i_firstValueRowIndex == -1)
                                {
                                    i_firstValueRowIndex = intedited;
                                    // When a BILDE template's title differs from its file name,
                                    // the title is kept in s_savedDukKode and replaced by the file
                                    // name. A later row whose reg_som is still BILDESERIE after
                                    // copying receives that title. Because reg_som is copied from
                                    // the template unless ImageSerie is set, this happens only in
                                    // image-series mode. For example, title Bridge with file
                                    // img1.jpg becomes img1.jpg, and the series row gets Bridge.
                                    if (currentRow["reg_som"].ToString().Length > 0 &&
                                    currentRow["reg_som"].ToString() ==
                                    "BILDE")
                                    {
                                        if (currentRow["dok_tittel"].ToString() !=
                                            currentRow["dok_filnavn"].ToString())
                                        {
                                            s_savedDukKode =
                                                currentRow["dok_tittel"].ToString();
                                            currentRow["dok_tittel"] =
                                                currentRow["dok_filnavn"];
                                        }
                                    }
                                }
                                else if (i_firstValueRowIndex != -1)
                                {
                                    // Later added rows copy every column from the template except
                                    // objectid, dok_ref, image_id, dok_tittel, dok_filnavn and
                                    // doc_id. They also skip metatype and reg_som when ImageSerie
                                    // is set.
                                    for (i_colcounter = 0; i_colcounter <
                                        doc_t110.Columns.Count; i_colcounter++)
                                    {
                                        s_sql = doc_t110.Columns[i_colcounter].ColumnName;
                                        if (s_sql != "objectid" &&
                                            s_sql != "dok_ref" &&
                                            s_sql != "image_id" &&
                                            s_sql != "dok_tittel" &&
                                            s_sql != "dok_filnavn" &&
                                            s_sql != "doc_id")
                                        {
                                            if ((s_sql == "metatype" ||
                                                s_sql == "reg_som") && bimageseries)
                                            {
                                                //do nothing
                                            }
                                            else
                                            {
                                                currentRow[s_sql] = doc_t110.Rows[
                                                    i_firstValueRowIndex][s_sql];
                                            }
                                        }
                                    }
                                    if (s_savedDukKode.Length > 0 && (currentRow["reg_som"].ToString().Length > 0 &&
                                        currentRow["reg_som"].ToString() ==
                                        "BILDESERIE"))
                                    {
                                        currentRow["dok_tittel"] = s_savedDukKode;
                                    }
                                }

                                // Counts added rows from 0, including rows that already have a
                                // reference. The count suffixes generated references below.
                                i_metcounter++;
                                currentRow["timestamp"] = cFunctions.JTTicks().ToString();
                                if (currentRow["rev"].ToString().Length == 0)
                                    currentRow["rev"] = "0";

                                currentRow["reg_id"] = cStartData.JTUser;
                                currentRow["reg_dato"] = DateTime.Now;

                                // Rows without a reference get one now. A reg_som of DOKUMENT, in
                                // any case, uses HentNyRef with the configured pattern. Other
                                // types, or an empty result, fall back to the IMG_ sequence from
                                // genererNyRef. A result starting with ERROR aborts with the text
                                // after those five characters. Rows are inserted only after this
                                // loop, so every call sees the same stored maximum and returns the
                                // same base. The counter tells them apart: base, base-1 and base-2
                                // for the first three added rows.
                                if (currentRow["dok_ref"].ToString().Length == 0)
                                {
                                    string s_newdokref = "";
                                    if (currentRow["reg_som"].ToString().Length > 0 &&
                                        currentRow["reg_som"].ToString().ToUpper() ==
                                        "DOKUMENT")
                                    {
                                        s_ret = HentNyRef(activeconn, ref s_newdokref, false);
                                        if (s_ret != "OK")
                                            throw new cDBException(s_ret);
                                    }
                                    if (s_newdokref == "")
                                    {
                                        s_ret = genererNyRef(activeconn, ref s_newdokref);
                                        if (s_ret != "OK")
                                            throw new cDBException(s_ret);
                                    }
                                    else if (s_newdokref.Substring(0, 5) == "ERROR")
                                    {
                                        throw new cDBException(s_newdokref.Substring(5,
                                            (s_newdokref.Length - 5)));
                                    }
                                    if (i_metcounter > 0)
                                    {
                                        s_newdokref = s_newdokref + "-" +
                                            i_metcounter.ToString();
                                    }
                                    currentRow["dok_ref"] = s_newdokref;
                                }
                                // An empty metatype becomes cStartData.DefaultMetatype when
                                // reg_som contains BILDE, which covers both BILDE and BILDESERIE,
                                // and STD otherwise.
                                if (currentRow["metatype"].ToString().Length == 0)
                                {
                                    if (currentRow["reg_som"].ToString().IndexOf("BILDE") > -1)
                                    {
                                        currentRow["metatype"] =
                                            cStartData.DefaultMetatype;
                                    }
                                    else
                                    {
                                        currentRow["metatype"] = "STD";
                                    }
                                }
                                currentRow.EndEdit();

                                // A new DOKUMENT row also gets its first revision row: rev 0,
                                // status "K", today's date and the current user. It copies the
                                // file name, document date and doc_id, and is inserted with the
                                // other revision rows after the document rows.
                                if (do_t250 != null && currentRow["reg_som"].ToString().ToUpper() ==
                                    "DOKUMENT")
                                {
                                    DataRow drow_temp = do_t250.NewRow();
                                    drow_temp["dok_objectid"] =
                                        currentRow["objectid"];
                                    drow_temp["rev"] = 0;
                                    drow_temp["dok_filnavn"] = currentRow[
                                        "dok_filnavn"];
                                    drow_temp["dok_dato"] = currentRow["dok_dato"];
                                    drow_temp["reg_dato"] = DateTime.Today;
                                    drow_temp["reg_av"] = cStartData.JTUser;
                                    drow_temp["doc_id"] = currentRow["doc_id"];
                                    drow_temp["status"] = "K";
                                    drow_temp.EndEdit();
                                    do_t250.Rows.Add(drow_temp);
                                }
                            }
                        }

                        // Document rows go in first, then doc_variant, revisions, equipment, jobs
                        // and the other relation tables, so related rows are written after the row
                        // they refer to.
                        SetDoc_InsertCommand();
                        s_ret = activeconn.InsertIntoTable(ref doc_t110);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        for (intedited = 0; intedited < docmeta.Rows.Count; intedited++)
                        {
                            currentRow = docmeta.Rows[intedited];
                            if (currentRow.RowState == System.Data.DataRowState.Added)
                            {
                                currentRow["timestamp"] = cFunctions.JTTicks().ToString();
                                currentRow.EndEdit();
                            }
                        }
                        SetDocMeta_InsertCommand();
                        s_ret = activeconn.InsertIntoTable(ref docmeta);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        // The reference and revision are read after generation. Equipment and job
                        // rows added without their own dok_ref therefore receive the new
                        // document's values, and those two tables are linked through dok_ref and
                        // rev, as GetData's queries show.
                        string s_docref = ds_object.
                            Tables[ObjectTableName].Rows[ObjectDSIndex]["dok_ref"].ToString();
                        string s_docrev = ds_object.
                            Tables[ObjectTableName].Rows[ObjectDSIndex]["rev"].ToString();
                        for (intedited = 0; intedited < do_t114.Rows.Count; intedited++)
                        {
                            currentRow = do_t114.Rows[intedited];
                            if (currentRow.RowState == System.Data.DataRowState.Added)
                            {
                                // An equipment row that carries only a text code is resolved to
                                // its objid here. When no equipment matches, the whole save stops
                                // with EQUIPNOTEXISTS.
                                if (currentRow["objid"].ToString().Length == 0 &&
                                    currentRow["uts_kode"].ToString().Length > 0)
                                {
                                    string s_temp = cCommonSQL.GetDravoRiaObjidFromText(
                                    activeconn, currentRow["uts_kode"].ToString(), false);
                                    if (s_temp.Length > 0)
                                    {
                                        currentRow["objid"] = s_temp;
                                    }
                                    else
                                    {
                                        throw new cDBException(
                                        cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));
                                    }
                                }

                                if (currentRow["dok_ref"].ToString().Length == 0)
                                {
                                    currentRow["dok_ref"] = s_docref;
                                    currentRow["rev"] = s_docrev;
                                    currentRow.EndEdit();
                                }
                            }
                        }

                        // Revision rows are inserted before the equipment links, including the
                        // first revisions created above for new DOKUMENT rows.
                        if (do_t250 != null)
                        {
                            oRelTables.Set_t250dok_revisjon_InsertCommand();
                            s_ret = activeconn.InsertIntoTable(ref do_t250);
                            if (s_ret != "OK") throw new cDBException(s_ret);
                        }
                        oRelTables.Set_t114dok_utstyr_InsertCommand();
                        s_ret = activeconn.InsertIntoTable(ref do_t114);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        for (intedited = 0; intedited < do_t132.Rows.Count; intedited++)
                        {
                            currentRow = do_t132.Rows[intedited];
                            if (currentRow.RowState == System.Data.DataRowState.Added)
                            {
                                string s_tempjobid =
                                    cFunctions.ObjectIdToString(currentRow["objectid"]);
                                if (currentRow["dok_ref"].ToString().Length == 0)
                                {
                                    currentRow["dok_ref"] = s_docref;
                                    currentRow["rev"] = s_docrev;
                                }
                                currentRow.EndEdit();
                            }
                        }

                        // sobjectid is refreshed from the document row, so the relation inserts
                        // below, which take it as an argument, use the id of the row just
                        // inserted.
                        sobjectid = cFunctions.ObjectIdToString(ds_object.
                            Tables[ObjectTableName].Rows[ObjectDSIndex]["objectid"]);

                        s_ret = oRelTables.Save_t132dok_jobb_insert(ref ds_object,
                            "t132dok_jobb", sobjectid, true);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        s_ret = oRelTables.Save_objekt_rel_insert(ref ds_object,
                            "objekt_rel", sobjectid);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        s_ret = oRelTables.Save_objekt_rel_insert(ref ds_object,
                            "objekt_rel_dd", sobjectid);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        s_ret = oRelTables.Save_objekt_rel_insert(ref ds_object,
                            "objekt_rel_bs", sobjectid);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        s_ret = oRelTables.Save_t117dok_plassering_insert(
                            ref ds_object);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        s_ret = oRelTables.Save_t251dokument_interessent_insert(
                            ref ds_object);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        s_ret = oRelTables.Save_t150dok_kopi_insert(
                            ref ds_object);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        s_ret = oRelTables.Save_t268dok_tilgang_insert(
                            ref ds_object, sobjectid);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        s_ret = oRelTables.Save_t153dok_mottaker_insert(
                            ref ds_object, sobjectid);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                    }
                    // Deleted pass. Dependent data goes first: variants, equipment and job links,
                    // the three relation tables, the other related tables and revisions. The
                    // document row is deleted last. Files of deleted revisions are removed only
                    // after every database delete has succeeded.
                    if (ds_object.HasChanges(DataRowState.Deleted))
                    {
                        DataTable dt_deletedrev = new DataTable(); //For image deletion;

                        //'special for serial pictures' is deleted in database trigger
                        SetDocMeta_DeleteCommand();
                        s_ret = activeconn.DeleteFromTable(ref docmeta);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        oRelTables.Set_t114dok_utstyr_DeleteCommand();
                        s_ret = activeconn.DeleteFromTable(ref do_t114);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        s_ret = oRelTables.Save_t132dok_jobb_delete(ref ds_object,
                            "t132dok_jobb");
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        // SetObjRel_DeleteCommand is registered again before each of the three
                        // relation tables, so each DeleteFromTable call is preceded by its own
                        // registration.
                        oRelTables.SetObjRel_DeleteCommand();
                        s_ret = activeconn.DeleteFromTable(ref do_obrelsql);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        oRelTables.SetObjRel_DeleteCommand();
                        s_ret = activeconn.DeleteFromTable(ref do_obrelsqldd);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        oRelTables.SetObjRel_DeleteCommand();
                        s_ret = activeconn.DeleteFromTable(ref do_obrelbs);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        s_ret = oRelTables.Save_t251dokument_interessent_delete(
                            ref ds_object);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        s_ret = oRelTables.Save_t117dok_plassering_delete(
                            ref ds_object);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        s_ret = oRelTables.Save_t150dok_kopi_delete(
                            ref ds_object);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        s_ret = oRelTables.Save_t268dok_tilgang_delete(
                            ref ds_object);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        s_ret = oRelTables.Save_t153dok_mottaker_delete(
                            ref ds_object);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        if (do_t250 != null)
                        {
                            foreach (DataRow currentRevRow in do_t250.Rows)
                            {
                                if (currentRevRow.RowState == DataRowState.Deleted)
                                {
                                    // dt_deletedrev gets the revision schema on the first deleted
                                    // row only. When no revision was deleted, it stays an empty
                                    // table without columns and the disk step below is skipped.
                                    if (dt_deletedrev.Columns.Count == 0)
                                    {
                                        dt_deletedrev = do_t250.Clone();
                                    }
                                    DataRow drow_del = dt_deletedrev.NewRow();
                                    // A deleted DataRow only exposes its Original version, so
                                    // doc_id and dok_filnavn are read from that version before
                                    // DeleteFromTable processes the table.
                                    drow_del["doc_id"] = currentRevRow["doc_id",
                                        DataRowVersion.Original];
                                    drow_del["dok_filnavn"] = currentRevRow["dok_filnavn",
                                        DataRowVersion.Original];
                                    dt_deletedrev.Rows.Add(drow_del);
                                }
                            }
                            oRelTables.Set_t250dok_revisjon_DeleteCommand();
                            s_ret = activeconn.DeleteFromTable(ref do_t250);
                            if (s_ret != "OK") throw new cDBException(s_ret);
                        }
                        //All other rows are deleted in database layer (dbi)
                        SetDoc_DeleteCommand();
                        s_ret = activeconn.DeleteFromTable(ref doc_t110);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        if (dt_deletedrev != null && dt_deletedrev.Rows.Count > 0)
                        {
                            s_ret = DeleteRevisionDocsFromDisk(activeconn, dt_deletedrev);
                            if (s_ret != "OK") throw new cDBException(s_ret);
                        }
                    }

                    // Image-series propagation. After a BILDESERIE document is saved, each related
                    // BILDE document is loaded into its own cDocument, takes the series' values
                    // except for the columns kept below, and is saved through that instance's
                    // Save. Those images are BILDE, so their own Save does not propagate again,
                    // and each runs its own write-privilege check. A failing image stops the
                    // remaining ones.
                    if (ds_object.Tables[ObjectTableName].Rows[ObjectDSIndex]
                        ["reg_som"].ToString() == "BILDESERIE")
                    {
                        s_sql = "select objectid2 from objekt_rel where objectid1 = " +
                            sobjectid + " and objectid2 in (select objectid from t110dok_dokument " +
                            "where reg_som = 'BILDE')";

                        DataSet ds_tmp = new DataSet();
                        s_ret = activeconn.GetDataSet(ref ds_tmp, "objekt_rel", s_sql);

                        if (s_ret != "OK") throw new cDBException(s_ret);

                        if (ds_tmp.Tables.Count > 0 && ds_tmp.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow relRow in ds_tmp.Tables[0].Rows)
                            {
                                cDocument cdoc = new cDocument(activeconn);
                                cdoc.GetData(relRow[0].ToString());
                                if (cdoc.ObjectFound)
                                {
                                    // Columns named in this chain keep the image's own value.
                                    // Every other column of the document table is overwritten from
                                    // the series row.
                                    foreach (DataColumn dc in ds_object.Tables["t110dok_dokument"].Columns)
                                    {
                                        if (dc.ColumnName.ToLower() == "objectid")
                                        {
                                            //do nothing
                                        }
                                        else if (dc.ColumnName.ToLower() == "dok_ref")
                                        {
                                            //do nothing
                                        }
                                        else if (dc.ColumnName.ToLower() == "image_id")
                                        {
                                            //do nothing
                                        }
                                        else if (dc.ColumnName.ToLower() == "dok_dato")
                                        {
                                            //do nothing
                                        }
                                        else if (dc.ColumnName.ToLower() == "reg_dato")
                                        {
                                            //do nothing
                                        }
                                        else if (dc.ColumnName.ToLower() == "reg_id")
                                        {
                                            //do nothing
                                        }
                                        else if (dc.ColumnName.ToLower() == "dok_filnavn")
                                        {
                                            //do nothing
                                        }
                                        else if (dc.ColumnName.ToLower() == "dok_id")
                                        {
                                            //do nothing
                                        }
                                        else if (dc.ColumnName.ToLower() == "parent_objectid")
                                        {
                                            //do nothing
                                        }
                                        else if (dc.ColumnName.ToLower() == "reg_som")
                                        {
                                            //do nothing
                                        }
                                        else
                                        {
                                            cdoc.ds_object.Tables["t110dok_dokument"].Rows[0][dc.ColumnName] =
                                                ds_object.Tables["t110dok_dokument"].Rows[0][dc.ColumnName];
                                        }
                                    }
                                    relRow.EndEdit();
                                    s_ret = cdoc.Save();
                                    if (s_ret != "OK") throw new cDBException(s_ret);
                                }
                            }
                        }
                    }


                }
                else
                {
                    // Without write privilege nothing is written, and the NOTPRIV text is
                    // returned.
                    throw new cDBException(cJTApplicationText.GetUserMessage("NOTPRIV"));
                }
            }
            catch (cDBException dbe)
            {
                s_ret = dbe.JTMessage;
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }
            return s_ret;
        }   
 

        //Deletes revision doc from disk
        private static string DeleteRevisionDocsFromDisk(JTDBConn.cDBConn conn,
            DataTable dt_deletedRev)
        {
            // Removes the stored content of deleted revisions according to the storage mode. With
            // documents in the database, each non-empty doc_id deletes its row in the documents
            // table. With files on disk at built paths, each file named by doc_id plus the
            // extension of dok_filnavn is deleted, skipping doc_id 0. With files at their own
            // paths, nothing is removed. The first failure stops the loop and returns its message,
            // and files already deleted stay deleted.
            string s_ret = "OK";
            try
            {
                DataRow currentRow;
                if (!cStartData.DocumentInDB)
                {
                    if (cStartData.DocumentFilePathInDB)
                    {
                        foreach (object o in dt_deletedRev.Rows)
                        {
                            currentRow = (DataRow)o;
                            string s_doc_id = currentRow["doc_id"].ToString();
                            string s_orgfilename = currentRow["dok_filnavn"].ToString();
                            string s_fullfilepath = cStartData.DocumentDBPath + s_doc_id +
                                Path.GetExtension(s_orgfilename);
                            if (s_doc_id == "0")
                            {
                                continue;
                            }
                            // Save makes approved revision files read-only, and File.Delete
                            // refuses read-only files, so the attribute is reset first.
                            File.SetAttributes(s_fullfilepath, FileAttributes.Normal);
                            File.Delete(s_fullfilepath);
                        }
                    }
                }
                else
                {
                    foreach (object o in dt_deletedRev.Rows)
                    {
                        currentRow = (DataRow)o;
                        string s_doc_id = currentRow["doc_id"].ToString();
                        string s_orgfilename = currentRow["dok_filnavn"].ToString();
                        if (s_doc_id.Length > 0)
                        {
                            string s_sql = "delete from documents" +
                                " where document = " + s_doc_id;
                            int i_recaffected = 0;
                            conn.NewNonQueryCommand(s_sql);
                            s_ret = conn.ExecuteNonQuerySQL(ref i_recaffected);
                            if (s_ret != "OK")
                                throw new cDBException(s_ret);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }
            return s_ret;
        }

        /// <summary>
        /// Loads one document and its related rows into ds_object. The main query is DocSelectText,
        /// so only shared documents and the current user's private ones are found. With the
        /// DOKUMENT_AVANSERT module, the database read-privilege function must also allow the
        /// document, except for rows whose reg_som is not 'Dokument'. When no row is found, the
        /// related tables are not queried. Errors are shown to the user, not returned.
        /// </summary>
        public override void GetData(string s_nodecode)
        {
            try
            {
                sobjectid = s_nodecode;
                // A null or empty id stops here with NOOBJDOC. Otherwise the id is placed unquoted
                // into every query below.
                if (sobjectid == null || sobjectid.Length == 0)
                {
                    throw new Exception(cJTApplicationText.GetUserMessage("NOOBJDOC"));
                }

                string s_ret = "OK";
                //Access control list for documents
                string s_jtrole = "";
                if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
                {
                    s_jtrole = " and (jobt_dbpk.dok_priv_les(objectid, '" +
                        cStartData.MyDepartment + "', '" +
                        cStartData.JTUser + "') = 1 or reg_som <> 'Dokument')";
                }

                // AddWhereAnd combines the id condition, plus the optional privilege condition,
                // with the visibility rule already in DocSelectText.
                s_ret = activeconn.GetDataSet(ref ds_object, "t110dok_dokument",
                    cFunctions.AddWhereAnd(DocSelectText,
                    "objectid = " + s_nodecode + s_jtrole));
                if (s_ret != "OK") throw new cDBException(s_ret);

                if (ds_object.Tables["t110dok_dokument"].Rows.Count > 0)
                {
                    // The revision table and the four other per-document tables are filtered on
                    // this document's id, using dok_objectid for revisions. t268dok_tilgang is
                    // sorted by tilgangsnivaa and kode.
                    s_ret = activeconn.GetDataSet(ref ds_object, "t250dok_revisjon",
                        oRelTables.Select_t250dok_revisjon + " where dok_objectid = " + s_nodecode);
                    if (s_ret != "OK") throw new cDBException(s_ret);

                    s_ret = activeconn.GetDataSet(ref ds_object, "t251dokument_interessent",
                        oRelTables.Select_t251dokument_interessent +
                        " where objectid = " + s_nodecode);
                    if (s_ret != "OK") throw new cDBException(s_ret);

                    s_ret = activeconn.GetDataSet(ref ds_object, "t150dok_kopi",
                        oRelTables.Select_t150dok_kopi + " where objectid = " + s_nodecode);
                    if (s_ret != "OK") throw new cDBException(s_ret);

                    s_ret = activeconn.GetDataSet(ref ds_object, "t268dok_tilgang",
                        oRelTables.Select_t268dok_tilgang +
                        " where objectid = " + s_nodecode + " order by tilgangsnivaa, kode");
                    if (s_ret != "OK") throw new cDBException(s_ret);

                    s_ret = activeconn.GetDataSet(ref ds_object, "t153dok_mottaker",
                        oRelTables.Select_t153dok_mottaker +
                        " where objectid = " + s_nodecode);
                    if (s_ret != "OK") throw new cDBException(s_ret);

                    // All variants of the document are loaded, one row per metatype and versjon.
                    s_ret = activeconn.GetDataSet(ref ds_object,
                        "doc_variant", sel_doc_variant + " where objectid = " + s_nodecode);
                    if (s_ret != "OK") throw new cDBException(s_ret);

                    // objekt_rel receives the links where this document is objectid2, leaving out
                    // DOC_DOC and DOCFOLDER rows. Document-to-document links are read separately
                    // into objekt_rel_dd, with this document as objectid1.
                    s_ret = activeconn.GetDataSet(ref ds_object, "objekt_rel",
                        oRelTables.Select_objekt_rel + " where reltype not in ('DOC_DOC', 'DOCFOLDER') and " +
                        "objectid2 = " + s_nodecode);
                    if (s_ret != "OK") throw new cDBException(s_ret);

                    // Only an image series loads its member images into objekt_rel_bs: the BILDE
                    // documents it points to as objectid1.
                    if (ds_object.Tables["t110dok_dokument"].Rows[0]
                        ["reg_som"].ToString() == "BILDESERIE")
                    {
                        s_ret = activeconn.GetDataSet(ref ds_object, "objekt_rel_bs",
                        oRelTables.Select_objekt_rel +
                        " where objectid1 = " + s_nodecode + " and objectid2 in " +
                        "(select objectid from t110dok_dokument where reg_som = 'BILDE')");
                        if (s_ret != "OK") throw new cDBException(s_ret);
                    }

                    // objekt_rel_tekst holds the id as text in kode_2, so here it is compared as a
                    // quoted string.
                    s_ret = activeconn.GetDataSet(ref ds_object, "objekt_rel_tekst",
                        oRelTables.Select_objekt_rel_tekst + " where reltype not in ('DOC_DOC', 'DOCFOLDER') and " +
                        "kode_2 = '" + s_nodecode + "'");
                    if (s_ret != "OK") throw new cDBException(s_ret);

                    //Document to document relation
                    s_ret = activeconn.GetDataSet(ref ds_object, "objekt_rel_dd",
                        oRelTables.Select_objekt_rel + " where reltype = 'DOC_DOC' and " +
                        "objectid1 = " + s_nodecode);
                    if (s_ret != "OK") throw new cDBException(s_ret);

                    // Equipment, job and location links are keyed on dok_ref and rev rather than
                    // objectid. Both values are read from the loaded row, with quotes doubled for
                    // the SQL literals. Equipment is further limited to objects of kategori 'U'.
                    string s_ref = ds_object.Tables["t110dok_dokument"].Rows[0]
                        ["dok_ref"].ToString().Replace("'", "''");
                    string s_rev = ds_object.Tables["t110dok_dokument"].Rows[0]
                        ["rev"].ToString().Replace("'", "''");

                    //For equipment relation
                    s_ret = activeconn.GetDataSet(ref ds_object, "t114dok_utstyr",
                        oRelTables.Select_t114dok_utstyr_Dok +
                        " where dok_ref = '" + s_ref + "' and rev = '" + s_rev + "' and " +
                        "objid in (select objid from utstyr where kategori = 'U')");
                    if (s_ret != "OK") throw new cDBException(s_ret);

                    //For job relation
                    s_ret = activeconn.GetDataSet(ref ds_object, "t132dok_jobb",
                        oRelTables.Select_t132dok_jobb + " where dok_ref = '" + s_ref + "' and rev = '" + s_rev + "'");
                    if (s_ret != "OK") throw new cDBException(s_ret);

                    //For location relation
                    s_ret = activeconn.GetDataSet(ref ds_object, "t117dok_plassering",
                        oRelTables.Select_t117dok_plassering +
                        " where dok_ref = '" + s_ref + "' and rev = '" + s_rev + "'");
                    if (s_ret != "OK") throw new cDBException(s_ret);
                }
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }

        /// <summary>
        /// Marks every in-memory row of the given document as deleted: revisions, the other
        /// per-document tables, the document row, its variants and objekt_rel. Save's deleted pass
        /// then removes them from the database. The method always returns "OK" and shows any error
        /// instead. The document loop runs before the equipment and job loops because it captures
        /// the dok_ref and rev those loops compare against.
        /// </summary>
        public string DeleteData(string s_nodecode)
        {
            string s_importfilename = "";
            string s_rev = "";
            try
            {
                foreach (DataRow currentRow in ds_object.Tables["t250dok_revisjon"].Rows)
                {
                    if (cFunctions.ObjectIdToString(currentRow["dok_objectid"]) == s_nodecode)
                        currentRow.Delete();
                }

                foreach (DataRow currentRow in ds_object.Tables["t251dokument_interessent"].Rows)
                {
                    if (cFunctions.ObjectIdToString(currentRow["objectid"]) == s_nodecode)
                        currentRow.Delete();
                }

                foreach (DataRow currentRow in ds_object.Tables["t150dok_kopi"].Rows)
                {
                    if (cFunctions.ObjectIdToString(currentRow["objectid"]) == s_nodecode)
                        currentRow.Delete();
                }

                foreach (DataRow currentRow in ds_object.Tables["t268dok_tilgang"].Rows)
                {
                    if (cFunctions.ObjectIdToString(currentRow["objectid"]) == s_nodecode)
                        currentRow.Delete();
                }

                foreach (DataRow currentRow in ds_object.Tables["t153dok_mottaker"].Rows)
                {
                    if (cFunctions.ObjectIdToString(currentRow["objectid"]) == s_nodecode)
                        currentRow.Delete();
                }

                foreach (DataRow currentRow in ds_object.Tables["t110dok_dokument"].Rows)
                {
                    if (cFunctions.ObjectIdToString(currentRow["objectid"]) == s_nodecode)
                    {
                        s_importfilename = currentRow["dok_ref"].ToString();
                        s_rev = currentRow["rev"].ToString();
                        currentRow.Delete();
                    }
                }

                foreach (DataRow currentRow in ds_object.Tables["doc_variant"].Rows)
                {
                    if (cFunctions.ObjectIdToString(currentRow["objectid"]) == s_nodecode)
                        currentRow.Delete();
                }

                foreach (DataRow currentRow in ds_object.Tables["objekt_rel"].Rows)
                {
                    // A relation row is marked when the document is on either side of it.
                    if (cFunctions.ObjectIdToString(currentRow["objectid1"]) == s_nodecode ||
                        Convert.ToInt64(currentRow["objectid2"]).ToString() == s_nodecode)
                        currentRow.Delete();
                }


                foreach (DataRow currentRow in ds_object.Tables["t114dok_utstyr"].Rows)
                {
                    if (currentRow["dok_ref"].ToString() == s_importfilename ||
                        currentRow["rev"].ToString() == s_rev)
                        currentRow.Delete();
                }

                foreach (DataRow currentRow in ds_object.Tables["t132dok_jobb"].Rows)
                {
                    if (currentRow["dok_ref"].ToString() == s_importfilename ||
                        currentRow["rev"].ToString() == s_rev)
                        currentRow.Delete();
                }
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            return "OK";
        }

        ///<summary>
        ///Constructor performs the folowing:
        ///- sets 'activeconn'
        ///- calls CreateDataSet. Sets tables and relations(datarelations).
        /// <example>
        ///1. objekt_rel (child parent relation)<br />
        ///2. objekt_rel / t250 (for 1-n relation revision) <br />
        ///3. objekt_rel / t114 (for n-m relation equipment)<br />
        ///4. objekt_rel / t132 (for n-m relation job)<br />
        ///5. objekt_rel / t251 (for n-n relation for document interessents(aktivitet)) <br />
        ///6. objekt_rel / t150 (for n-n relation kopifordeling (dim t173))<br />
        ///7. objekt_rel / t268 (for n-n relation tilgangskontrolll(logg ini/j_ini))<br />
        ///8. objekt_rel / t153 (for n(1)-n relation document addres(t121_adresse))<br />
        ///9. objekt_rel / doc_variant (for 1-n relation document metadata )<br />
        ///10. objekt_rel(t117dok_plassering) (for 1-n relation document equipment location(equip slots))
        ///</example>
        ///</summary>
        /// <returns>Void.</returns>
        public cDocument(JTDBConn.cDBConn conn)
        {
            // activeconn has to be set before CreateDataSet, which builds its cRelTables helper
            // from it. ObjectTableName names the document table that Save indexes with
            // ObjectDSIndex.
            activeconn = conn;
            CreateDataSet();
            ObjectTableName = "t110dok_dokument";
        }

        /// <summary>Constructor overload with object parameter.<br />
        /// </summary>
        /// <param name="conn">Active connection for db-communication.</param> 
        /// <param name="scat">Type of document:<br />
        /// "D" for document (from t110dok_dokument).<br />
        /// "BS" for image serie(from t110dok_dokument)<br />
        /// "BUP" for image doc_id(from image_thb).<br /></param>
        /// <param name="ilevel">Level in document hierarchy.<br />
        /// "1" for document level.<br />
        /// "2" for image serie level.<br /></param>
        ///<returns>Void.</returns>
        public cDocument(JTDBConn.cDBConn conn, string scat, int ilevel)
            : this(conn)
        {
            // Records the category and hierarchy level, then loads their configuration through
            // GetObjectConfig. The chained constructor has already built the DataSet.
            sobjcategory = scat;
            i_objectlevel = ilevel;
            GetObjectConfig(scat, ilevel);
        }

        #region Dataset
        /// <summary>
        /// Builds the empty t110dok_dokument table. Its columns mirror DocSelectText except the
        /// computed dblagret. objectid, parent_objectid, image_id and doc_id are int, and the date
        /// columns are DateTime. Returns null instead of throwing when construction fails, which
        /// CreateDataSet checks.
        /// </summary>
        public static DataSet DocDataSet()
        {
            DataTable dttemp;
            DataSet ds_tmpdokobj;

            try
            {
                ds_tmpdokobj = new DataSet();
                dttemp = new DataTable("t110dok_dokument");

                dttemp.Columns.Add(new DataColumn("objectid", typeof(int)));
                dttemp.Columns.Add(new DataColumn("parent_objectid", typeof(int)));
                dttemp.Columns.Add(new DataColumn("dok_ref", typeof(string)));
                dttemp.Columns.Add(new DataColumn("dok_dato", typeof(DateTime)));

                dttemp.Columns.Add(new DataColumn("rev", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta1", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta2", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta3", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta4", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta5", typeof(string)));

                dttemp.Columns.Add(new DataColumn("meta6", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta7", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta8", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta9", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta10", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta11", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta12", typeof(string)));
                dttemp.Columns.Add(new DataColumn("merknad", typeof(string)));
                dttemp.Columns.Add(new DataColumn("dok_tittel", typeof(string)));
                dttemp.Columns.Add(new DataColumn("dok_filnavn", typeof(string)));

                dttemp.Columns.Add(new DataColumn("metatype", typeof(string)));
                dttemp.Columns.Add(new DataColumn("image_id", typeof(int)));
                dttemp.Columns.Add(new DataColumn("deling", typeof(string)));
                dttemp.Columns.Add(new DataColumn("reg_id", typeof(string)));
                dttemp.Columns.Add(new DataColumn("reg_dato", typeof(DateTime)));
                dttemp.Columns.Add(new DataColumn("endret_av", typeof(string)));
                dttemp.Columns.Add(new DataColumn("endret_dato", typeof(DateTime)));
                dttemp.Columns.Add(new DataColumn("korr_dato", typeof(DateTime)));
                dttemp.Columns.Add(new DataColumn("prosj_ref", typeof(string)));
                dttemp.Columns.Add(new DataColumn("gt_firma_k", typeof(string)));

                dttemp.Columns.Add(new DataColumn("gt_pers_k", typeof(string)));
                dttemp.Columns.Add(new DataColumn("sbh_firma_k", typeof(string)));
                dttemp.Columns.Add(new DataColumn("sbh_person_k", typeof(string)));
                dttemp.Columns.Add(new DataColumn("avsender_firma_k", typeof(string)));
                dttemp.Columns.Add(new DataColumn("avsender_person_k", typeof(string)));
                dttemp.Columns.Add(new DataColumn("sak_k", typeof(string)));
                dttemp.Columns.Add(new DataColumn("sakdet_k", typeof(string)));
                dttemp.Columns.Add(new DataColumn("tema_k", typeof(string)));
                dttemp.Columns.Add(new DataColumn("temadet_k", typeof(string)));
                dttemp.Columns.Add(new DataColumn("arkivkode", typeof(string)));

                dttemp.Columns.Add(new DataColumn("lokalisering", typeof(string)));
                dttemp.Columns.Add(new DataColumn("retning", typeof(string)));
                dttemp.Columns.Add(new DataColumn("svarfrist", typeof(DateTime)));
                dttemp.Columns.Add(new DataColumn("forsendelse", typeof(string)));
                dttemp.Columns.Add(new DataColumn("journal_nr", typeof(string)));
                dttemp.Columns.Add(new DataColumn("utsjekket_av", typeof(string)));
                dttemp.Columns.Add(new DataColumn("utsjekket_dato", typeof(DateTime)));
                dttemp.Columns.Add(new DataColumn("utsjekket_til", typeof(string)));
                dttemp.Columns.Add(new DataColumn("utsjekket", typeof(string)));
                dttemp.Columns.Add(new DataColumn("rev_dato", typeof(DateTime)));

                dttemp.Columns.Add(new DataColumn("ekstern_ref", typeof(string)));
                dttemp.Columns.Add(new DataColumn("ekstern_id", typeof(string)));
                dttemp.Columns.Add(new DataColumn("statuskode", typeof(string)));
                dttemp.Columns.Add(new DataColumn("dok_kategori", typeof(string)));
                dttemp.Columns.Add(new DataColumn("dok_sign", typeof(string)));
                dttemp.Columns.Add(new DataColumn("dok_maal", typeof(string)));
                dttemp.Columns.Add(new DataColumn("doc_id", typeof(int)));
                dttemp.Columns.Add(new DataColumn("reg_som", typeof(string)));
                dttemp.Columns.Add(new DataColumn("jobbkat_k", typeof(string)));
                dttemp.Columns.Add(new DataColumn("fysiskdok", typeof(string))); 

                dttemp.Columns.Add(new DataColumn("dok_type", typeof(string)));
                dttemp.Columns.Add(new DataColumn("revisjon", typeof(string)));
                dttemp.Columns.Add(new DataColumn("edocs", typeof(string)));
                dttemp.Columns.Add(new DataColumn("mobile_id", typeof(string)));
                dttemp.Columns.Add(new DataColumn("timestamp", typeof(string)));

                ds_tmpdokobj.Tables.Add(dttemp);
            }
            catch (Exception e)
            {
                ds_tmpdokobj = null;
            }
            return ds_tmpdokobj;
        }

        /// <summary>
        /// Adds the doc_variant table to the given DataSet. Errors are dropped, so a second call on
        /// the same DataSet, which would throw for the duplicate table name, leaves it unchanged.
        /// </summary>
        public static void MetaDocDataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dttemp = new DataTable("doc_variant");
                dttemp.Columns.Add(new DataColumn("objectid", typeof(int)));
                dttemp.Columns.Add(new DataColumn("metatype", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta1", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta2", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta3", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta4", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta5", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta6", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta7", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta8", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta9", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta10", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta11", typeof(string)));
                dttemp.Columns.Add(new DataColumn("meta12", typeof(string)));
                dttemp.Columns.Add(new DataColumn("versjon", typeof(string)));
                dttemp.Columns.Add(new DataColumn("image_id", typeof(int)));
                dttemp.Columns.Add(new DataColumn("timestamp", typeof(string)));

                ds_object.Tables.Add(dttemp);
            }
            catch (Exception e)
            {
            }
        }
        #endregion

        /// <summary>
        /// Fills ds with one document by objectid through DocSelectText, so the same sharing rule
        /// as GetData applies, without the DOKUMENT_AVANSERT read condition. A database error is
        /// shown and its text returned.
        /// </summary>
        public static string DocObjectSearch(JTDBConn.cDBConn conn,
            ref DataSet ds, string s_value)
        {
            string s_ret = "OK";
            string s_where = "";
            string s_objSelect = "";
            try
            {
                s_where = " objectid = " + s_value;
                s_objSelect = cFunctions.AddWhereAnd(DocSelectText, s_where);
                s_ret = conn.GetDataSet(ref ds, "t110dok_dokument", s_objSelect);
                if (s_ret != "OK") throw new cDBException(s_ret);
                s_ret = "OK";
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            return s_ret;
        }

        /// <summary>
        /// Reads revision rows by doc_id, with no sharing or privilege filter. A database error is
        /// shown and its text returned.
        /// </summary>
        public static string DocObjectRevisionSearch(JTDBConn.cDBConn conn,
            ref DataSet ds, string s_value)
        {
            string s_ret = "OK";
            string s_where = "";
            string s_revSelect = "";
            try
            {
                s_where = " doc_id = " + s_value;

                s_revSelect = cFunctions.AddWhereAnd("select dok_objectid, rev, dok_filnavn, dok_dato, " +
                            "reg_dato, reg_av, doc_id, godkjent_dato, godkjent_av, " +
                            "status, kommentar from t250dok_revisjon", s_where);

                s_ret = conn.GetDataSet(ref ds, "t250dok_revisjon", s_revSelect);
                if (s_ret != "OK") throw new cDBException(s_ret);
                s_ret = "OK";
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            return s_ret;
        }

        /// <summary>
        /// Advanced search for documents and images.
        /// </summary>
        /// <param name="conn">Db active connection.</param>
        /// <param name="ds">Empty dataset that will be filled.</param>
        /// <param name="qry_list">Arraylist containing the search parameters for document data.</param>
        /// <param name="s_cat">Object category: D = document, otherwise images and image series.</param>
        /// <returns>'OK' or error message.</returns>
        public new static string AdvancedSearch(JTDBConn.cDBConn conn,
            ref DataSet ds, ArrayList qry_list, string s_cat)
        {
            // Criteria from BuildAdvancedSearchWhere are always preceded by a category condition.
            // "D" restricts to reg_som 'Dokument', and when CustomerID is "2001" the
            // ValidDepartments condition, or an empty jobbkat_k, is added too. Any other category
            // restricts to BILDE or BILDESERIE. With DOKUMENT_AVANSERT the read-privilege
            // condition is added as in GetData. Only database errors become the returned message;
            // other exceptions reach the caller.
            string s_ret = "OK";

            try
            {
                string s_where = BuildAdvancedSearchWhere(qry_list, s_cat, "DOC");
                string qrytxt = DocSelectText;
                string s_cat_param = "";
                if (s_cat == "D")
                {
                    s_cat_param = " reg_som = 'Dokument'";
                    if (cStartData.CustomerID == "2001")
                    {
                        s_cat_param = cFunctions.AddAnd(s_cat_param, "(" + cStartData.ValidDepartments + " or (jobbkat_k is null))");
                    }
                }
                else
                {
                    s_cat_param = " (reg_som = 'BILDE' or reg_som = 'BILDESERIE')";
                }

                if (s_where.Length > 0)
                {
                    s_where = s_cat_param + " and " + s_where;//Assures only cat docs are retrieved
                }
                else
                {
                    s_where = s_cat_param;
                }

                if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
                {
                    string s_jtrole = " (jobt_dbpk.dok_priv_les(objectid, '" +
                        cStartData.MyDepartment + "', '" +
                        cStartData.JTUser + "') = 1 or reg_som <> 'Dokument')";
                    s_where = cFunctions.AddAnd(s_where, s_jtrole);
                }
                // Four extra columns are spliced in by replacing the text from t110dok_dokument:
                // objectid again, reg_som as searchtype, dok_dato as searchdato, and the category
                // as the literal searchkategori. Each result row therefore carries the category
                // that was searched.
                string s_doccrit = cFunctions.AddWhereAnd(qrytxt.Replace("from t110dok_dokument",
                ", objectid as objectid, reg_som as searchtype, dok_dato as searchdato, '" + s_cat + "' as searchkategori " +
                "from t110dok_dokument"), s_where);

                s_ret = conn.GetDataSet(ref ds, "t110dok_dokument", s_doccrit);
                if (s_ret != "OK") throw new cDBException(s_ret);
            }
            catch (cDBException dbe)
            {
                s_ret = dbe.JTMessage;
            }
            return s_ret;
        }


        /// <summary>
        /// Simple search for documents without a user query.
        /// </summary>
        /// <param name="conn">Db active connection.</param>
        /// <param name="ds">Dataset that will be filled.</param>
        /// <param name="s_value">Search condition.</param>
        /// <returns>'OK' or error message.</returns>
        public static string SimpleSearch(JTDBConn.cDBConn conn,
            ref DataSet ds, string s_value)
        {
            // With no user query, the longer overload builds no condition, so this call queries
            // nothing and returns "OK".
            return SimpleSearch(conn, ref ds, s_value, null);
        }

        public static string SimpleSearch(JTDBConn.cDBConn conn,
            ref DataSet ds, string s_value, cUserQuery usr_qry)
        {
            string s_ret = "OK";
            try
            {
                // An empty search value, or a user query that produces no condition, leaves ds
                // untouched and returns "OK".
                if (s_value.Length > 0)
                {
                    // usr_qry.ObjectCategory is read only after a condition was built, which
                    // requires a non-null query, so a null query never reaches it.
                    string s_where = usr_qry != null ? BuildSimpleSearchWhere(s_value, usr_qry, "DOC") : "";

                    if (s_where.Length > 0)
                    {
                        string s_cat = usr_qry.ObjectCategory;
                        if (s_cat == "D")
                        {
                            //Special for 2001 version of restricted documents
                            if (cStartData.CustomerID == "2001")
                            {
                                // For customer "2001", a document search is further limited by
                                // ValidDepartments, when that is set, or to rows with no
                                // jobbkat_k.
                                if (cStartData.ValidDepartments.Length > 0)
                                {
                                    s_where = cFunctions.AddAnd(s_where, "(" + cStartData.ValidDepartments + " or (jobbkat_k is null))");
                                }
                            }
                        }

                        if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
                        {
                            string s_jtrole = " (jobt_dbpk.dok_priv_les(objectid, '" +
                                cStartData.MyDepartment + "', '" +
                                cStartData.JTUser + "') = 1 or reg_som <> 'Dokument')";
                            s_where = cFunctions.AddAnd(s_where, s_jtrole);
                        }

                        string qrytxt = DocSelectText;
                        string s_doccrit = cFunctions.AddWhereAnd(DocSelectText.Replace("from t110dok_dokument",
                            ", objectid as objectid, reg_som as searchtype, dok_dato as searchdato, '" + s_cat + "' as searchkategori " +
                           "from t110dok_dokument"), s_where);

                        //Get pictures if search is executed from the document form
                        s_doccrit = s_doccrit.Replace("upper(reg_som) = 'BILDE'", "upper(reg_som) in ('BILDE','BILDESERIE')");

                        s_ret = conn.GetDataSet(ref ds, "t110dok_dokument", s_doccrit);
                        if (s_ret != "OK") throw new cDBException(s_ret);
                    }
                }
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            return s_ret;
        }

        //This is the old version of SimpleSearch. Keeps the original documentsearch on object 8 and 9.
        public static string SimpleSearchOld(JTDBConn.cDBConn conn,
           ref DataSet ds, string s_value, cUserQuery usr_qry)
        {
            // Builds its own condition from each term returned by DecodeSearchParam. Each term is
            // upper-cased with quotes doubled and matched as a substring in title, reference,
            // dates formatted dd.mm.yyyy-hh24.mi, users, remark, rev, meta1 to meta12, the image's
            // modell, fotograf or date, or a variant's meta1. Fields within a term are joined by
            // or and the terms by and, so every term must match somewhere. Results are limited to
            // a non-zero image_id or reg_som BILDESERIE.
            string s_ret = "OK";
            string s_where = "";
            string s_image = "";
            string s_meta = "";
            string s_whereelement = "";
            string s_rel = "";
            string s_sql = "";
            try
            {
                ArrayList arlit;
                if (s_value.Length > 0)
                {
                    arlit = cFunctions.DecodeSearchParam(s_value);
                    for (int i = 0; i < arlit.Count; i++)
                    {
                        string s_term = ((string)arlit[i]).ToUpper().Replace("'", "''");

                        s_whereelement = " (upper(dok_tittel) like '%" + s_term + "%' or " +
                            "upper(dok_ref) like '%" + s_term + "%' or " +
                            "to_char(dok_dato,'dd.mm.yyyy-hh24.mi') like '%" + s_term + "%' or " +
                            "upper(reg_id) like '%" + s_term + "%' or " +
                            "to_char(reg_dato,'dd.mm.yyyy-hh24.mi') like '%" + s_term + "%' or " +
                            "upper(endret_av) like '%" + s_term + "%' or " +
                            "to_char(endret_dato,'dd.mm.yyyy-hh24.mi') like '%" + s_term + "%' or " +
                            "upper(merknad) like '%" + s_term + "%' or " +
                            "upper(rev) like '%" + s_term + "%')";

                        s_meta = " (upper(meta1) like '%" + s_term +
                            "%' or upper(meta2) like '%" + s_term +
                            "%' or upper(meta3) like '%" + s_term +
                            "%' or upper(meta4) like '%" + s_term +
                            "%' or upper(meta5) like '%" + s_term +
                            "%' or upper(meta6) like '%" + s_term +
                            "%' or upper(meta7) like '%" + s_term +
                            "%' or upper(meta8) like '%" + s_term +
                            "%' or upper(meta9) like '%" + s_term +
                            "%' or upper(meta10) like '%" + s_term +
                            "%' or upper(meta11) like '%" + s_term +
                            "%' or upper(meta12) like '%" + s_term + "%')";

                        s_image = "(image_id in (select " + cStartData.ImageFieldName +
                            " from image_org where (upper(modell) like '%" +
                            s_term + "%' or upper(fotograf) like '%" +
                            s_term + "%' or to_char(dato,'dd.mm.yyyy-hh24.mi') like '%" +
                            s_term + "%')))";

                        s_rel = "(objectid in (select objectid from doc_variant where upper(meta1) like '%" +
                            s_term + "%'))";

                        s_where = "(" + s_whereelement + " or " + s_meta + " or " + s_image + " or " + s_rel + ")";

                        if (s_sql.Length > 0)
                        {
                            s_sql = s_sql + " and " + s_where;
                        }
                        else
                        {
                            s_sql = s_where;
                        }
                    }
                }
                if (s_sql.Length > 0)
                {
                    s_where = cFunctions.AddWhereAnd(DocSelectText,
                        "nvl(objectid,0) <> 0 and (nvl(image_id,0) <> 0 or reg_som = 'BILDESERIE') and (" + s_sql) + ")";
                }
                else
                {
                    s_where = cFunctions.AddWhereAnd(DocSelectText,
                        "nvl(objectid,0) <> 0 and (nvl(image_id,0) <> 0 or reg_som = 'BILDESERIE')");
                }

                s_ret = conn.GetDataSet(ref ds, "t110dok_dokument", s_where);
                if (s_ret != "OK") throw new cDBException(s_ret);
                s_ret = "OK";
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            return s_ret;
        }

        /// <summary>
        /// Sets s_foundRelation to "Yes" when any child of the parent in objekt_rel, other than the
        /// parent itself, is also linked to something besides that parent. The same flag is passed
        /// to DocumentRelation for each child. That method only ever sets it to "Yes" and calls
        /// ToUpper on it, so the caller must pass a non-null starting value such as "No".
        /// </summary>
        public static string CheckForRelation(JTDBConn.cDBConn conn, string s_parentObjectid,
            ref string s_foundRelation)
        {
            string s_objSelect;
            DataSet ds_tmp;
            string s_ret = "OK";
            try
            {
                s_objSelect = "select objectid2 from objekt_rel where objectid1 = " + s_parentObjectid; 
                
                                  
                ds_tmp = new DataSet();
                s_ret = conn.GetDataSet(ref ds_tmp, "objekt_rel", s_objSelect);
                if (s_ret != "OK") throw new cDBException(s_ret);

                foreach (DataRow drow2 in ds_tmp.Tables[0].Rows)
                {
                    if (drow2[0].ToString() != null && drow2[0].ToString() !=
                        s_parentObjectid) //If child exists...
                    {
                        s_ret = cDocument.DocumentRelation(conn, s_parentObjectid,
                            drow2[0].ToString(), ref s_foundRelation);
                        if (s_ret != "OK") throw new cDBException(s_ret);
                       
                    }
                }
                ds_tmp.Dispose();

            }
            catch (cDBException dbe)
            {
                s_ret = dbe.JTMessage;
            }
            return s_ret;
        }

        /// <summary>
        /// Decides whether a document is linked to anything other than the given parent. If so, it
        /// sets s_foundRelation to "Yes"; otherwise it leaves the flag as passed. It checks
        /// objekt_rel rows where another parent holds the document or the document is itself a
        /// parent. Then it checks job and equipment links on its dok_ref and rev that point
        /// elsewhere, and finally doc_variant rows using its image_id. Later checks run only while
        /// the flag is not yet "Yes". A missing document leaves the flag unchanged.
        /// </summary>
        public static string DocumentRelation(JTDBConn.cDBConn conn,
    string s_parentObjectid, string s_objectid, ref string s_foundRelation)
        {
            string s_objSelect = "";
            DataSet ds_tmp;
            string s_ret = "OK";

            try
            {
                s_objSelect = "select dok_ref, rev, image_id, reg_som from t110dok_dokument where objectid = " +
                                        s_objectid;
                
                ds_tmp = new DataSet();
                s_ret = conn.GetDataSet(ref ds_tmp, "t110dok_dokument", s_objSelect);
                if (s_ret != "OK") throw new cDBException(s_ret);

                if (ds_tmp.Tables[0].Rows.Count > 0)
                {
                    string s_imref = ds_tmp.Tables[0].Rows[0]["dok_ref"].ToString();
                    string s_imrev = ds_tmp.Tables[0].Rows[0]["rev"].ToString();
                    string s_image_id = ds_tmp.Tables[0].Rows[0]["image_id"].ToString();

                    // Without a parent, every objekt_rel row on either side of the document counts
                    // as a relation.
                    if (s_parentObjectid == null)
                    {
                        s_objSelect = "select * from objekt_rel where objectid2 = " + s_objectid +
                                                " or objectid1 = " + s_objectid;
                    }
                    else
                    {
                        s_objSelect = "select * from objekt_rel where (objectid1 != " + s_parentObjectid +
                                        " and objectid2 = " + s_objectid + ") or objectid1 = " + s_objectid;   
                    }
                    
                   
                    s_ret = conn.GetDataSet(ref ds_tmp, "objekt_rel", s_objSelect);
                    if (s_ret != "OK") throw new cDBException(s_ret);
                    if (ds_tmp.Tables["objekt_rel"].Rows.Count > 0)
                    {
                        s_foundRelation = "Yes";
                    }

                    if (s_foundRelation.ToUpper() != "YES") //Look for job relation
                    {
                        s_objSelect = "select * from t132dok_jobb where dok_ref = '" +
                            s_imref + "' and rev = '" + s_imrev + "'";
                        s_ret = conn.GetDataSet(ref ds_tmp, "t132dok_jobb", s_objSelect);
                        if (s_ret != "OK") throw new cDBException(s_ret);
                        if (ds_tmp.Tables["t132dok_jobb"].Rows.Count > 0)//Go through the rows for parents
                        {
                            foreach (DataRow drow in ds_tmp.Tables["t132dok_jobb"].Rows)
                            {
                                if (cFunctions.ObjectIdToString(drow["objectid"]) !=
                                    s_parentObjectid) //i.d. a child/parent relation to another object
                                {
                                    s_foundRelation = "Yes";
                                    break;
                                }
                            }
                        }
                    }

                    if (s_foundRelation.ToUpper() != "YES")//Look for equipment relation
                    {
                        s_objSelect = "select * from t114dok_utstyr where dok_ref = '" +
                            s_imref + "' and rev = '" + s_imrev + "'";
                        s_ret = conn.GetDataSet(ref ds_tmp, "t114dok_utstyr", s_objSelect);
                        if (s_ret != "OK") throw new cDBException(s_ret);
                        if (ds_tmp.Tables["t114dok_utstyr"].Rows.Count > 0) //Go through the rows for parents
                        {
                            foreach (DataRow drow in ds_tmp.Tables["t114dok_utstyr"].Rows)
                            {
                                if (cFunctions.ObjectIdToString(drow["objid"]) !=
                                    s_parentObjectid) //i.d. a child/parent relation to another object
                                {
                                    s_foundRelation = "Yes";
                                    break;
                                }
                            }
                        }
                    }

                    if (s_foundRelation.ToUpper() != "YES")//Check if image_id is used in other docs
                    {
                        s_objSelect = "select * from doc_variant where image_id = '" +
                            s_image_id + "'";
                        s_ret = conn.GetDataSet(ref ds_tmp, "doc_variant", s_objSelect);
                        if (s_ret != "OK") throw new cDBException(s_ret);
                        if (ds_tmp.Tables["doc_variant"].Rows.Count > 0)
                        {
                            s_foundRelation = "Yes";
                        }
                    }
                }

                ds_tmp.Dispose();
            }
            catch (cDBException dbe)
            {
                s_ret = dbe.JTMessage;
            }
            return s_ret;
        }

        /// <summary>
        /// Checks whether the current user has the given privilege ('les', 'skriv', 'slett') on a document.
        /// </summary>
        public static bool CheckDocPriv(JTDBConn.cDBConn conn, string s_obj, string s_priv)
        {
            // Without the DOKUMENT_AVANSERT module, every privilege is granted. Otherwise s_priv
            // is appended to jobt_dbpk.dok_priv_ to form the database function called, so it must
            // match one of those function names. The document passes when that function returns 1
            // or its reg_som is not 'Dokument'. An unknown objectid or any error gives false, and
            // the error text is discarded.
            bool b_ret = false;
            string s_ret = "OK";
            try
            {
                if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
                {
                    string s_sql = "select objectid from t110dok_dokument where objectid = " + s_obj +
                        " and (jobt_dbpk.dok_priv_" + s_priv + "(objectid, '" + cStartData.MyDepartment +
                        "', '" + cStartData.JTUser + "') = 1 or reg_som <> 'Dokument')";
                    DataSet ds_tmp = new DataSet();
                    s_ret = conn.GetDataSet(ref ds_tmp, "t110dok_dokument", s_sql);
                    if (s_ret != "OK") throw new cDBException(s_ret);
                    if (ds_tmp.Tables.Count > 0 && ds_tmp.Tables[0].Rows.Count > 0)
                    {
                        b_ret = true;
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (cDBException dbe)
            {
                s_ret = dbe.JTMessage;
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }
            return b_ret;
        }

        /// <summary>
        /// Document-specific data table deletion 
        /// </summary>
        /// <param name="conn">Active connection. This means all relevant data for a document object NOT in the category
        /// of doc_variant(ArrayList) or t110dok_dokument (main document) have to be implemented in this method.</param>
        /// <param name="s_objectid">Object id of a document that should be deleted.</param>
        /// <param name="s_deleteRelatedPics">Checks whether or not image table relations like
        ///possibly child image(deep tree) or relation to image series should be deleted.</param>
        /// <param name="s_deleteRelIndependentPics">Checks if also relation independent images 
        ///should be deleted. (i.e. images w/o any relation to a parent/grandparent)</param>
        /// <returns>String: 'OK'or Exception-msg.</returns>
        public static string DeleteDocument(JTDBConn.cDBConn conn,
            string s_objectid, string s_deleteRelatedPics, string s_deleteRelIndependentPics)
        {
            // Deletes inside its own transaction. The recursive calls use the five-argument form
            // with bcommit false, because the transaction is already open.
            return DeleteDocument(conn, s_objectid, s_deleteRelatedPics, s_deleteRelIndependentPics, true);
        }
        /// <summary>
        /// Document-specific data table deletion 
        /// </summary>
        /// <param name="conn">Active connection. This means all relevant data for a document object NOT in the category
        /// of doc_variant(ArrayList) or t110dok_dokument (main document) have to be implemented in this method.</param>
        /// <param name="s_objectid">Object id of a document that should be deleted.</param>
        /// <param name="s_deleteRelatedPics">Checks whether or not image table relations like
        ///possibly child image(deep tree) or relation to image series should be deleted.</param>
        /// <param name="s_deleteRelIndependentPics">Checks if also relation independent images 
        ///should be deleted. (i.e. images w/o any relation to a parent/grandparent)</param>
        /// <returns>String: 'OK'or Exception-msg.</returns>
        public static string DeleteDocument(JTDBConn.cDBConn conn,
            string s_objectid, string s_deleteRelatedPics, string s_deleteRelIndependentPics, bool bcommit)
        {
            // Deletes a document and its data directly in the database after a delete-privilege
            // check. With bcommit, the whole run, including recursive deletes of series images,
            // happens in one transaction; nested calls pass false, so only the outer call begins
            // and commits. The document delete matches dok_ref and rev, so every document row
            // sharing both values is removed. Database errors roll back and return the message,
            // and NOTPRIV is returned without deleting.
            string s_ret = "OK";
            string s_sql = "";
            try
            {
                if (CheckDocPriv(conn, s_objectid, "slett"))
                {
                    s_sql = "select dok_ref, rev, image_id, doc_id, reg_som from t110dok_dokument where objectid = " +
                        s_objectid;
                    DataSet ds_tmp = new DataSet();
                    s_ret = conn.GetDataSet(ref ds_tmp, "t110dok_dokument", s_sql);
                    if (s_ret != "OK") throw new cDBException(s_ret);

                    if (ds_tmp.Tables[0].Rows.Count > 0)
                    {
                        ArrayList imgidlist = new ArrayList();
                        string s_imref = ds_tmp.Tables[0].Rows[0]["dok_ref"].ToString();
                        string s_imrev = ds_tmp.Tables[0].Rows[0]["rev"].ToString();
                        string s_image_id = ds_tmp.Tables[0].Rows[0]["image_id"].ToString();
                        string s_doc_id = ds_tmp.Tables[0].Rows[0]["doc_id"].ToString();
                        string s_regsom = ds_tmp.Tables[0].Rows[0]["reg_som"].ToString();

                        int i_recaffected = 0;
                        ds_tmp.Dispose();
                        // The transaction starts only after the document row has been read, and
                        // only when bcommit is set.
                        if (bcommit)
                        {
                            conn.BeginTransaction();
                        }

                        //Start with image-serie/also serially connected to relIndependent images, otherwise
                        //'child'(an image in series) can not be found when deleting the image-serie
                        //because the relation to image-series is deleted.
                        if (s_regsom == "BILDESERIE" && s_deleteRelatedPics == "Yes")
                        {
                            s_sql = "select objectid2 from objekt_rel where objectid1 = " + s_objectid;
                            s_ret = conn.GetDataSet(ref ds_tmp, "objekt_rel", s_sql);
                            if (s_ret != "OK") throw new cDBException(s_ret);
                            foreach (DataRow drow2 in ds_tmp.Tables["objekt_rel"].Rows)
                            {
                                if (drow2[0].ToString() != null && drow2[0].ToString() !=
                                    s_objectid) //If child exists...
                                {
                                    // With "No" for relation-independent images, a member that is
                                    // still linked elsewhere only loses its link to this series,
                                    // and one with no other link is deleted recursively. With any
                                    // other value, every member is deleted recursively.
                                    if (s_deleteRelIndependentPics == "No")
                                    {
                                        string forfather = "No";
                                        s_ret = cDocument.DocumentRelation(conn, s_objectid, drow2[0].ToString(), ref forfather);
                                        //if no further relation, delete only the relation,
                                        //not the picture.
                                        if (s_ret != "OK") throw new cDBException(s_ret);
                                        if (forfather == "Yes")
                                        {
                                            s_sql = "delete from objekt_rel where objectid1 = " + s_objectid + " and " +
                                                "objectid2 = " + drow2[0].ToString();
                                            conn.NewDeleteCommand(s_sql);
                                            s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                                            if (s_ret != "OK") throw new cDBException(s_ret);
                                        }
                                        else
                                        {
                                            s_ret = cDocument.DeleteDocument(conn, drow2[0].ToString(),
                                                s_deleteRelatedPics, s_deleteRelIndependentPics, false);
                                            if (s_ret != "OK") throw new cDBException(s_ret);
                                        }
                                    }
                                    else
                                    {
                                        s_ret = DeleteDocument(conn, drow2[0].ToString(), s_deleteRelatedPics,
                                            s_deleteRelIndependentPics, false);
                                        if (s_ret != "OK") throw new cDBException(s_ret);
                                    }
                                }
                            }
                            ds_tmp.Dispose();
                        }

                        DataTable dt_deletedrev = new DataTable(); //For image deletion
                        // Only a reg_som of exactly "Dokument" has its revisions and the other
                        // per-document tables removed. Its revision list is read first, so the
                        // stored content can be deleted after the rows are gone.
                        if (s_regsom == "Dokument")
                        {
                            s_ret = conn.GetDataTable(ref dt_deletedrev,
                                "select dok_filnavn, doc_id from t250dok_revisjon where " +
                                "dok_objectid = " + s_objectid);
                            if (s_ret != "OK") throw new cDBException(s_ret);

                            s_sql = "delete from t250dok_revisjon where " +
                                "dok_objectid = " + s_objectid;
                            conn.NewDeleteCommand(s_sql);
                            s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                            if (s_ret != "OK") throw new cDBException(s_ret);

                            s_sql = "delete from t251dokument_interessent where " +
                                "objectid = " + s_objectid;
                            conn.NewDeleteCommand(s_sql);
                            s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                            if (s_ret != "OK") throw new cDBException(s_ret);

                            s_sql = "delete from t150dok_kopi where " +
                                "objectid = " + s_objectid;
                            conn.NewDeleteCommand(s_sql);
                            s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                            if (s_ret != "OK") throw new cDBException(s_ret);

                            s_sql = "delete from t268dok_tilgang where " +
                                "objectid = " + s_objectid;
                            conn.NewDeleteCommand(s_sql);
                            s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                            if (s_ret != "OK") throw new cDBException(s_ret);

                            s_sql = "delete from t153dok_mottaker where " +
                                "objectid = " + s_objectid;
                            conn.NewDeleteCommand(s_sql);
                            s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                            if (s_ret != "OK") throw new cDBException(s_ret);
                        }
                        //Clearing relation data
                        s_sql = "delete from objekt_rel where objectid2 = " + s_objectid;
                        conn.NewDeleteCommand(s_sql);
                        s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        // Equipment and job links are matched on dok_ref and rev, the same key
                        // Save gives them.
                        s_sql = "delete from t114dok_utstyr where dok_ref = '" +
                            s_imref + "' and rev = '" + s_imrev + "'";
                        conn.NewDeleteCommand(s_sql);
                        s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        s_sql = "delete from t132dok_jobb where dok_ref = '" +
                            s_imref + "' and rev = '" + s_imrev + "'";
                        conn.NewDeleteCommand(s_sql);
                        s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        //Clearing image directory data
                        if (s_regsom == "BILDE")
                        {
                            // For an image, the variant image ids that no document header uses are
                            // collected before the variants are deleted. The check runs while this
                            // document's own header still exists, so its own image_id is left out
                            // of the list and removed separately below. Then its variants are
                            // deleted, along with any variant elsewhere that shares its image_id.
                            s_sql = "select image_id from doc_variant where objectid = " +
                                s_objectid + " and not exists (select * from t110dok_dokument " +
                                "where doc_variant.image_id = t110dok_dokument.image_id)";
                            s_ret = conn.GetDataSet(ref ds_tmp, "doc_variant", s_sql);
                            if (s_ret != "OK") throw new cDBException(s_ret);
                            for (int i = 0; i < ds_tmp.Tables["doc_variant"].Rows.Count; i++)
                            {
                                imgidlist.Add(Convert.ToInt32(ds_tmp.Tables["doc_variant"].Rows[i][0]));
                            }

                            s_sql = "delete from doc_variant where objectid = " +
                                s_objectid;
                            conn.NewDeleteCommand(s_sql);
                            s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                            if (s_ret != "OK") throw new cDBException(s_ret);

                            s_sql = "delete from doc_variant where image_id = " +
                                s_image_id;
                            conn.NewDeleteCommand(s_sql);
                            s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                            if (s_ret != "OK") throw new cDBException(s_ret);
                        }

                        s_sql = "delete from t110dok_dokument where dok_ref = '" +
                            s_imref + "' and rev = '" + s_imrev + "'";
                        conn.NewDeleteCommand(s_sql);
                        s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        if (s_regsom == "BILDE")
                        {
                            //Image blobs belonging to variants that are no longer referenced are deleted here.
                            if (imgidlist.Count > 0)
                            {
                                for (int i = 0; i < imgidlist.Count; i++)
                                {
                                    s_sql = "delete from image_org where " +
                                        cStartData.ImageFieldName + " = " + imgidlist[i];
                                    conn.NewDeleteCommand(s_sql);
                                    s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                                    if (s_ret != "OK") throw new cDBException(s_ret);

                                    s_sql = "delete from image_thb where " +
                                        cStartData.ImageFieldName + " = " + imgidlist[i];
                                    conn.NewDeleteCommand(s_sql);
                                    s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                                    if (s_ret != "OK") throw new cDBException(s_ret);
                                }
                            }
                            // The header's own image is removed last and skipped when image_id is
                            // empty or 0.
                            if (s_image_id != null && s_image_id.Length > 0 && s_image_id != "0")
                            {
                                s_sql = "delete from image_org where " +
                                    cStartData.ImageFieldName + " = " + s_image_id;
                                conn.NewDeleteCommand(s_sql);
                                s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                                if (s_ret != "OK") throw new cDBException(s_ret);

                                s_sql = "delete from image_thb where " +
                                    cStartData.ImageFieldName + " = " + s_image_id;
                                conn.NewDeleteCommand(s_sql);
                                s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                                if (s_ret != "OK") throw new cDBException(s_ret);
                            }
                        }
                        else //for doc -> delete from documentdb and ordinaryfiles.
                        {
                            // For types other than BILDE, a non-zero doc_id deletes its row in the
                            // documents table. With files on disk at built paths, the revision
                            // files listed earlier are deleted too. That list is filled only for
                            // "Dokument", so other types delete no files.
                            if (s_doc_id != null && s_doc_id.Length > 0 && s_doc_id != "0")
                            {
                                s_sql = "delete from documents" +
                                    " where document = " + s_doc_id;
                                conn.NewDeleteCommand(s_sql);
                                s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                                if (s_ret != "OK") throw new cDBException(s_ret);
                            }
                            if (!cStartData.DocumentInDB)
                            {
                                if (cStartData.DocumentFilePathInDB)
                                {
                                    if (dt_deletedrev != null && dt_deletedrev.Rows.Count > 0)
                                    {
                                        s_ret = DeleteRevisionDocsFromDisk(conn, dt_deletedrev);
                                        if (s_ret != "OK")
                                            throw new cDBException(s_ret);
                                    }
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
                    throw new cDBException(cJTApplicationText.GetUserMessage("NOTPRIV"));
                }
            }
            catch (cDBException dbe)
            {
                conn.Rollback();
                s_ret = dbe.JTMessage;
            }
            return s_ret;
        }

        /// <summary>
        /// Maps the status codes "A" and "CO" to their application texts. Any other code, including
        /// null, returns the fixed text Udefinert.
        /// </summary>
        public static string DocumentStatus(string s_code)
        {
            if (s_code == "A")
            {
                return cJTApplicationText.GetUserMessage("DOKSTATUS_A");
            }
            else if (s_code == "CO")
            {
                return cJTApplicationText.GetUserMessage("DOKSTATUS_CO");
            }
            else return "Udefinert";
        }

        /// <summary>
        /// Deletes one variant version of an image document inside its own transaction. It first
        /// looks up that version's image_id when no document header uses it. If b_deleteFromDB is
        /// false or the lookup returned text, the variant row is deleted; the where clause never
        /// matches version '0'. The image blobs go too, unless the text is empty or NOTVALID. If
        /// b_deleteFromDB is true and the lookup is empty, the whole document is deleted through
        /// DeleteDocument within this transaction.
        /// </summary>
        public static string DeleteDocumentVariant(JTDBConn.cDBConn conn, string s_objectid,
            string s_version, bool b_deleteFromDB)
        {
            string s_ret = "OK";
            try
            {
                conn.BeginTransaction();
                string s_sql;
                string s_rel_img_id = string.Empty;
                int i_recaffected;
                s_sql = "select image_id from doc_variant where objectid = " +
                      s_objectid + " and versjon = '" + s_version + "' and not exists (select * from t110dok_dokument " +
                      "where doc_variant.image_id = t110dok_dokument.image_id)";
                s_ret = conn.GetText(s_sql, ref s_rel_img_id);
                if (s_ret != "OK") throw new cDBException(s_ret);


                if (!b_deleteFromDB || (b_deleteFromDB && s_rel_img_id != string.Empty))
                {
                    i_recaffected = 0;
                    s_sql = "delete from doc_variant where versjon <> '0' and objectid = " +
                    s_objectid + " and versjon = '" + s_version + "'";
                    conn.NewDeleteCommand(s_sql);
                    s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                    if (s_ret != "OK") throw new cDBException(s_ret);

                    // NOTVALID is treated like no image id: the variant row is still deleted, but
                    // no image blob is.
                    if (s_rel_img_id == "NOTVALID")
                    {
                        s_rel_img_id = string.Empty;
                    }

                    if (s_rel_img_id != string.Empty)
                    {
                        s_sql = "delete from image_org where " +
                                            cStartData.ImageFieldName + " = " + Convert.ToInt32(s_rel_img_id);
                        conn.NewDeleteCommand(s_sql);
                        s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                        if (s_ret != "OK") throw new cDBException(s_ret);

                        s_sql = "delete from image_thb where " +
                                            cStartData.ImageFieldName + " = " + Convert.ToInt32(s_rel_img_id);
                        conn.NewDeleteCommand(s_sql);
                        s_ret = conn.ExecuteDeleteSQL(ref i_recaffected);
                        if (s_ret != "OK") throw new cDBException(s_ret);
                    }
                    conn.Commit();
                }
                //If other versions not exists, and flag for removing from db is true,
                //then the whole picture should be deleted. Including the header-data
                else if (b_deleteFromDB && s_rel_img_id == string.Empty)
                {
                    s_ret = cDocument.DeleteDocument(conn, s_objectid, "No", "No", false);
                    if (s_ret != "OK") throw new cDBException(s_ret);
                    conn.Commit();
                }
            }
            catch (cDBException dbe)
            {
                conn.Rollback();
                s_ret = dbe.JTMessage;
            }
            return s_ret;
        }


        /// <summary>
        /// A null deling counts as S, so documents without a sharing value are visible to everyone,
        /// and reg_id is compared with the user case-insensitively. AdvancedSearch and SimpleSearch
        /// add columns by replacing the text from t110dok_dokument, and other methods append
        /// conditions with AddWhereAnd. That phrase and this where clause must therefore keep their
        /// form.
        /// </summary>
        public static string DocSelectText
        {
            //Documents registered as private ('deling = P') by the current user and all shared documents ('deling = S')
            get
            {
                if (s_docselectuser == null || s_docselectuser.Length == 0)
                {
                    s_docselectuser = "select "
                        + "objectid, "
                        + "parent_objectid, "
                        + "dok_ref, "
                        + "dok_dato, "
                        + "rev,"
                        + "meta1, "
                        + "meta2, "
                        + "meta3, "
                        + "meta4, "
                        + "meta5,"
                        + "meta6, "
                        + "meta7, "
                        + "meta8, "
                        + "meta9, "
                        + "meta10, "
                        + "meta11, "
                        + "meta12,"
                        + "merknad, "
                        + "dok_tittel, "
                        + "dok_filnavn, "
                        + "metatype, "
                        + "image_id,"
                        + "deling, "
                        + "reg_id, "
                        + "reg_dato, "
                        + "endret_av, "
                        + "endret_dato, "
                        + "korr_dato, "
                        + "prosj_ref,"
                        + "gt_firma_k, "
                        + "gt_pers_k, "
                        + "sbh_firma_k, "
                        + "sbh_person_k, "
                        + "avsender_firma_k, "
                        + "avsender_person_k,"
                        + "sak_k, "
                        + "sakdet_k, "
                        + "tema_k, "
                        + "temadet_k, "
                        + "arkivkode, "
                        + "lokalisering, "
                        + "retning, "
                        + "svarfrist, "
                        + "forsendelse, "
                        + "journal_nr, "
                        + "utsjekket_av, "
                        + "utsjekket_dato, "
                        + "utsjekket_til, "
                        + "utsjekket, "
                        + "rev_dato, "
                        + "ekstern_ref, "
                        + "ekstern_id, "
                        + "statuskode, "
                        + "dok_kategori, "
                        + "dok_sign, "
                        + "dok_maal, "
                        + "nvl(doc_id,0) doc_id, "
                        + "case when doc_id > 0 then 'Ja' else 'Nei' end dblagret, "
                        + "reg_som, "
                        + "jobbkat_k, " 
                        + "fysiskdok, "
                        + "dok_type, "
                        + "revisjon, "
                        + "edocs, "
                        + "mobile_id, "
                        + "timestamp "
                        + "from t110dok_dokument "
                        + "where ((upper(reg_id) = upper('" + cStartData.JTUser + "') and nvl(deling,'S') = 'P') "
                        + "or nvl(deling,'S') = 'S')";
                }
                return s_docselectuser;
            }
        }

        //Method for retrieving a new document ref based on the settings parameters.
        public static string HentNyRef(JTDBConn.cDBConn conn, ref string s_ref_ret, bool b_auto)
        {
            // Builds the next document reference from a prefix, a zero-padded number and a suffix.
            // The parameters are read only when AUT_DOKKODE is "true" or b_auto is set; otherwise
            // the built-in pattern below applies. s_ref_ret is always assigned at the end. It
            // stays empty after an error or when the digit count is zero or less.
            string s_ret = "OK";
            string s_newdokref = "";
            try
            {
                string s_prefix = "";
                string s_suffix = "";
                string s_sifferantall = "";
                int i_sifferantall = 0;
                int i_prelength, i_suflength;
                DataSet ds_tmp = new DataSet();
                DataSet ds_tmpok = new DataSet();
                string s_max = "";

                string s_autdokkode = cStartData.GetJTParameter("AUT_DOKKODE");
                if (s_autdokkode == "true" || b_auto)
                {
                    s_prefix = cStartData.GetJTParameter("DOK_PREFIX") ?? "";
                    s_sifferantall = cStartData.GetJTParameter("DOK_SIFFER") ?? "";
                    s_suffix = cStartData.GetJTParameter("DOK_SUFFIX") ?? "";
                }

                // The outer test matches both tokens, because YEARTWO contains YEAR. The inner
                // test then picks the last two digits of the current year for YEARTWO, or the
                // four-digit year for YEAR.
                if (s_suffix.IndexOf("YEAR") > -1)
                {
                    if (s_suffix.IndexOf("YEARTWO") > -1)
                    {
                        s_suffix = s_suffix.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
                    }
                    else
                    {
                        s_suffix = s_suffix.Replace("YEAR", DateTime.Now.Year.ToString());
                    }
                }

                if (s_prefix.IndexOf("YEAR") > -1)
                {
                    if (s_prefix.IndexOf("YEARTWO") > -1)
                    {
                        s_prefix = s_prefix.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
                    }
                    else
                    {
                        s_prefix = s_prefix.Replace("YEAR", DateTime.Now.Year.ToString());
                    }
                }

                // Without a digit count, or with neither a prefix nor a suffix, the built-in
                // pattern is used: 8 digits, the fixed prefix, and a dash plus the four-digit
                // year.
                if (s_sifferantall.Length == 0 || (s_prefix.Length == 0 && s_suffix.Length == 0))
                {
                    s_sifferantall = "8";
                    s_prefix = "JALVIZO-";
                    s_suffix = "-" + DateTime.Now.Year.ToString();
                }

                if (s_sifferantall.Length == 0 || (s_prefix.Length == 0 && s_suffix.Length == 0))
                { //If no valid parameters for generating a number exist
                    s_newdokref = cFunctions.JTTicks().ToString();
                }
                else
                {
                    // A non-numeric DOK_SIFFER makes Convert.ToInt32 throw. Its message is
                    // returned with an empty reference.
                    i_sifferantall = Convert.ToInt32(s_sifferantall);
                    i_prelength = s_prefix.Length;
                    i_suflength = s_suffix.Length;
                    string s_maxfirst = "";

                    // The query takes the largest number among references with rev '0' that fit
                    // the pattern and whose digit part is numeric, adds one, and pads it to the
                    // digit count. Example: prefix DOC- (4 characters), 5 digits and no suffix
                    // require 9-character references starting with DOC-; if the highest is
                    // DOC-00041, the result is DOC-00042. PadLeft never truncates a number wider
                    // than the digit count.
                    if (i_sifferantall > 0)
                    {
                        if (i_prelength > 0)
                        {
                            // With both a prefix and a suffix, the suffix is compared at the
                            // position right after the digits.
                            if (i_suflength > 0)
                            {
                                s_maxfirst = "select to_char(nvl(max(to_number(substr(dok_ref, " +
                                    i_prelength + " + 1, " + i_sifferantall + "))), 0)+1)" +
                                    "from t110dok_dokument where substr(dok_ref, 1, " + i_prelength + ") = '" +
                                    s_prefix + "' and " +
                                    "substr(dok_ref, " + i_prelength + " + " +
                                    i_sifferantall + " + 1, " + i_suflength + ") = '" +
                                    s_suffix + "'" +
                                    " and rev = '0'" +
                                    " and jobt_dbpk.is_number(substr(dok_ref, " + (i_prelength + 1).ToString() +
                                    ", " + i_sifferantall.ToString() + ")) = 1";
                            }
                            else
                            {
                                s_maxfirst = "select to_char(nvl(max(to_number(substr(dok_ref, " +
                                    i_prelength + " + 1, " + i_sifferantall + "))), 0)+1)" +
                                    "from t110dok_dokument where substr(dok_ref, 1, " + i_prelength + ") = '" +
                                    s_prefix + "' and " +
                                    "length(dok_ref) = " + (i_prelength + i_sifferantall).ToString() +
                                    " and rev = '0'" +
                                    " and jobt_dbpk.is_number(substr(dok_ref, " + (i_prelength + 1).ToString() +
                                    ", " + i_sifferantall.ToString() + ")) = 1";
                            }
                        }
                        else
                        {
                            // With only a suffix, a reference matches when its text after the
                            // digits equals the suffix, or when it consists of the digits alone.
                            if (i_suflength > 0)
                            {
                                s_maxfirst = "select to_char(nvl(max(to_number(substr(dok_ref, " +
                                    i_prelength + " + 1, " +
                                    i_sifferantall + "))), 0)+1)" +
                                    "from t110dok_dokument where ((substr(dok_ref, " + (i_sifferantall + 1).ToString() +
                                    ") = '" + s_suffix + "') or " +
                                    "(length(dok_ref) = " + i_sifferantall.ToString() + "))" +
                                    " and rev = '0'" +
                                    " and jobt_dbpk.is_number(substr(dok_ref, 1, " + i_sifferantall.ToString() + ")) = 1";
                            }
                            else
                            {
                                 s_maxfirst= "select to_char(nvl(max(to_number(substr(dok_ref, " +
                                     i_prelength + " + 1, " + i_sifferantall + "))), 0)+1)" +
                                     "from t110dok_dokument where jobt_dbpk.is_number(substr(dok_ref, 1, " + i_sifferantall.ToString() + ")) = 1";
                            }
                        }

                        s_ret = conn.GetDataSet(ref ds_tmpok, "t110dok_dokument", s_maxfirst);
                        if (s_ret != "OK") throw new cDBException(s_ret);
                        if (ds_tmpok.Tables["t110dok_dokument"].Rows.Count > 0)
                        {
                            s_max = ds_tmpok.Tables["t110dok_dokument"].Rows[0][0].ToString();
                            s_newdokref = s_prefix + s_max.PadLeft(i_sifferantall, '0') + s_suffix;
                        }
                    }
                    else
                    {
                        s_newdokref = "";
                    }
                }
            }
            catch (cDBException dbe)
            {
                s_ret = dbe.JTMessage;
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }
            s_ref_ret = s_newdokref;
            return s_ret;
        }

        //This method creates a new image ref, following the highest existing 'IMG_' ref.
        public static string genererNyRef(JTDBConn.cDBConn conn, ref string s_ref_ret)
        {
            // Returns the next IMG_ reference: the largest number in characters 5 to 10 of
            // existing IMG_ references plus one, padded to six digits. IMG_000123 leads to
            // IMG_000124, and with no IMG_ references nvl yields 0 and so IMG_000001. Past 999999
            // the number just grows, because PadLeft never truncates. Non-numeric characters in
            // that part of a stored IMG_ reference make to_number fail, and the error text is
            // returned with an empty reference.
            string s_ret = "OK";
            string s_newdokref = "";
            DataSet ds_ref;
            string sha;
            int imaxdigit = 0;
            string sImgMax;
            System.Exception e;
            try
            {
                ds_ref = new DataSet();
                sImgMax = "select nvl(max(to_number(substr(dok_ref,5,6))),0) from t110dok_dokument " +
                    "where substr(dok_ref,1,4) = 'IMG_'";
                s_ret = conn.GetDataSet(ref ds_ref, "t110dok_dokument", sImgMax);
                if (s_ret != "OK") throw new cDBException(s_ret);
                if (ds_ref.Tables["t110dok_dokument"].Rows.Count > 0)
                {
                    sha = ds_ref.Tables["t110dok_dokument"].Rows[0][0].ToString();
                    try
                    {
                        imaxdigit = Convert.ToInt32(sha);
                        imaxdigit++;
                        sha = Convert.ToString(imaxdigit);
                        s_newdokref = "IMG_" + sha.PadLeft(6, '0');
                    }
                    catch (Exception ex)
                    {
                        e = ex;
                        s_ret = e.Message;
                    }

                }
                else //if no rows exists
                {
                    s_newdokref = "IMG_000001";
                }
            }
            catch (cDBException dbe)
            {
                s_ret = dbe.JTMessage;
            }
            catch (Exception ex)
            {
                e = ex;
                s_ret = e.Message;
            }
            s_ref_ret = s_newdokref;
            return s_ret;
        }

        #region UDW methods
        /// <summary>
        /// Returns the file name of the original image.
        /// Used by for instance doc view.
        /// </summary>
        /// <param name="s_imageid">The image_id identifyer.</param>
        /// <returns>File name of the original picture.</returns> 
        public string GetOrgFileName(string s_imageid)
        {
            // Looks up the original file name in image_org using the configured image id column.
            // On error the message is shown and an empty string is returned.
            string s_sql = "select filename from image_org where " +
                cStartData.ImageFieldName + " = " + s_imageid;
            string s_ret = "OK";
            string s_retstr = "";
            try
            {
                s_ret = activeconn.GetText(s_sql, ref s_retstr);
                if (s_ret != "OK") throw new cDBException(s_ret);
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            return s_retstr;
        }

        public static bool CheckExistingDocObject(JTDBConn.cDBConn conn, string s_path, ref DataRow drow,
            string s_doctype)
        {
            // Asks the user before accepting an existing match.
            return CheckExistingDocObject(conn, s_path, ref drow, s_doctype, true);
        }

        /// <summary>
        /// Checks if an object with a same 'dok_filnavn' already exists<br />
        /// Handles all types of documents based on 's_doctype'.
        /// <br />If it already exists, the method gives the user the option to abort, or process the file anyuway.
        /// The found row is put into the datarow <b>drow</b> that is sent in to the method as reference.
        /// </summary>
        /// <param name="conn">A db-connection.</param>
        /// <param name="s_path">Path to the file. Used for showing path and filename to the user for the 'ask_yesno' msg.</param>
        /// <param name="drow">Reference datarow that will be filled with the found row.</param>
        /// <param name="s_doctype">Mode of document that will be controlled<br />
        /// 'DOCUMENT' will controll for a regular document;<br />
        /// 'BILDESERIE' will controll for a imageserie;<br />
        /// 'IMAGE' will controll for a single image that is not related to a bildeserie.</param>
        /// <returns>True or False, depening on whether or not the file for importing exists
        /// and should be processed.</returns>
        public static bool CheckExistingDocObject(JTDBConn.cDBConn conn, string s_path, ref DataRow drow,
            string s_doctype, bool b_ask)
        {
            // Looks for an existing record with the same file name, compared case-insensitively.
            // "DOCUMENT" searches revisions in t250dok_revisjon and asks before taking the first
            // row when b_ask is set. Any other type searches t110dok_dokument and always asks,
            // using the image text for "IMAGE" and the document text otherwise. True means a match
            // exists and is to be used, and drow then holds it; otherwise drow is left as passed.
            DataSet ds_tmp = new DataSet();
            bool b_retbool = false;
            string s_ret = "OK";
            try
            {
                string s_sql;
                if (s_doctype == "DOCUMENT")
                {
                    s_sql = "select dok_objectid, rev, dok_filnavn, dok_dato, reg_dato, reg_av, doc_id, godkjent_dato, " +
                          "godkjent_av, status, kommentar from t250dok_revisjon where upper(dok_filnavn) = upper('" +
                          s_path.Replace("'", "''") + "')";
                    s_ret = conn.GetDataSet(ref ds_tmp, "t250dok_revisjon", s_sql);
                    if (s_ret != "OK") throw new cDBException(s_ret);
                    if (ds_tmp.Tables["t250dok_revisjon"].Rows.Count > 0)
                    {

                        string s_askinsert = "ASK_INSERT_EXISTING_DOC";
                        if (b_ask)
                        {
                            if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage(s_askinsert, s_path),
                                cStartData.JTFormTitle) == "Yes")
                            {
                                drow = ds_tmp.Tables["t250dok_revisjon"].Rows[0]; //Revtable used for doc-type, t110 for images
                                b_retbool = true;
                            }
                        }
                        else
                        {
                            drow = ds_tmp.Tables["t250dok_revisjon"].Rows[0]; //Revtable used for doc-type, t110 for images
                            b_retbool = true;
                        }
                    }
                }
                else //for images
                {
                    s_sql = "select objectid, parent_objectid, dok_ref, dok_dato, rev,meta1, meta2, meta3, meta4, meta5,meta6, meta7, meta8, meta9, meta10, meta11, meta12,merknad, dok_tittel, dok_filnavn, metatype, image_id,deling, reg_id, reg_dato, endret_av, endret_dato, korr_dato, prosj_ref,gt_firma_k, gt_pers_k, sbh_firma_k, sbh_person_k, avsender_firma_k, avsender_person_k,sak_k, sakdet_k, tema_k, temadet_k, arkivkode, lokalisering, retning, svarfrist, forsendelse, journal_nr, utsjekket_av, utsjekket_dato, utsjekket_til, utsjekket, rev_dato, ekstern_ref, ekstern_id, statuskode, dok_kategori, dok_sign, dok_maal, nvl(doc_id,0) doc_id, case when doc_id > 0 then 'Ja' else 'Nei' end dblagret, reg_som, jobbkat_k, fysiskdok, dok_type, revisjon, edocs, mobile_id, timestamp from t110dok_dokument where upper(dok_filnavn)= upper('" +
                    s_path.Replace("'", "''") + "')";
                    s_ret = conn.GetDataSet(ref ds_tmp, "t110dok_dokument", s_sql);
                    if (s_ret != "OK") throw new cDBException(s_ret);
                    if (ds_tmp.Tables["t110dok_dokument"].Rows.Count > 0)
                    {
                        string s_askinsert = "ASK_INSERT_EXISTING_IMAGE";
                        if (s_doctype != "IMAGE")
                        {
                            s_askinsert = "ASK_INSERT_EXISTING_DOC";
                        }
                        if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage(s_askinsert, s_path),
                            cStartData.JTFormTitle) == "Yes")
                        {
                            drow = ds_tmp.Tables["t110dok_dokument"].Rows[0];
                            b_retbool = true;
                        }
                    }
                }
                ds_tmp.Dispose();
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return b_retbool;
        }
        /// <summary>
        /// Checks if external reference already exists in the database <br />
        /// </summary>
        /// <param name="conn">Database connection.</param>
        /// <param name="s_extref">External reference that should be checked for existance.</param>
        /// <returns>Object id of a document that matches the specified external referance.
        /// "0" if the object does'nt exist.
        /// </returns>
        public static string CheckExistingExternalDocument(JTDBConn.cDBConn conn, string s_extref)
        {
            // Returns the objectid of the first document whose ekstern_ref matches
            // case-insensitively. Returns "0" when none matches or after an error has been shown.
            string s_retstr = "0";
            string s_ret = "OK";
            try
            {
                DataSet ds_tmp = new DataSet();
                string s_sql = "select objectid from t110dok_dokument where upper(ekstern_ref)= upper('" +
                    s_extref.Replace("'", "''") + "')";
                s_ret = conn.GetDataSet(ref ds_tmp, "t110dok_dokument", s_sql);
                if (s_ret != "OK") throw new cDBException(s_ret);
                if (ds_tmp.Tables["t110dok_dokument"].Rows.Count > 0)
                {
                    s_retstr = ds_tmp.Tables["t110dok_dokument"].Rows[0]["objectid"].ToString();
                }
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return s_retstr;
        }

        /// <summary>
        /// Calls GetDocumentFileIcon(s_path) in cFunctions, and returns an icon or ""<br />
        /// <param name="s_path">OS Path that should be retrieved for a specific icon.</param>
        /// </summary>
        /// <returns>Icon.<br />
        /// If icon not exists --> returns empty string</returns>
        public static string GetFileIcon(string s_path)
        {
            return cFunctions.GetDocumentFileIcon(s_path);
        }
        #endregion

        public static string GetDocumentRef(JTDBConn.cDBConn activeconn, string s_objectid, ref string s_ref)
        {
            string s_ret = "OK";
            try
            {
                // Reads dok_ref for an objectid into s_ref and returns "OK" or the error text.
                string s_sql = "select dok_ref from t110dok_dokument where objectid = " + s_objectid;
                s_ret = activeconn.GetText(s_sql, ref s_ref);
                if (s_ret != "OK") throw new cDBException(s_ret);
            }
            catch (cDBException dbe)
            {
                s_ret = dbe.JTMessage;
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }
            return s_ret;
        }

        public static string GetDocumentObjectid(JTDBConn.cDBConn activeconn, string s_dokref, string s_rev,
            string s_dyn_knytning)
        {
            string s_ret = "OK";
            int i_objectid = 0;
            try
            {
                string s_sql = "";
                // "J" takes every revision of the reference, ordered by rev descending; any other
                // value needs the exact revision. rev is text, so the order is by characters:
                // revisions 9 and 10 put 9 first. The status string is not returned, so an error
                // and no match both give an empty string.
                if (s_dyn_knytning == "J")
                {
                    s_sql = "select objectid from t110dok_dokument where dok_ref = '" +
                        s_dokref.Replace("'", "''") + "' order by rev desc";
                }
                else
                {
                    s_sql = "select objectid from t110dok_dokument where dok_ref = '" +
                        s_dokref.Replace("'", "''") + "' and rev = '" + s_rev.Replace("'", "''") + "'";
                }
                s_ret = activeconn.GetInteger(s_sql, ref i_objectid);
                if (s_ret != "OK") throw new cDBException(s_ret);
            }
            catch (cDBException dbe)
            {
                s_ret = dbe.JTMessage;
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }
            if (i_objectid != 0)
            {
                return i_objectid.ToString();
            }
            else
            {
                return "";
            }
        }

        internal static string GetDocRevNumber(JTDBConn.cDBConn activeconn, string s_docid, ref string s_rev)
        {
            string s_ret = "OK";
            try
            {
                // Reads into s_rev the rev of the revision that holds the given doc_id.
                string s_sql = "select rev from t250dok_revisjon where doc_id = " + s_docid;
                s_ret = activeconn.GetText(s_sql, ref s_rev);
                if (s_ret != "OK") throw new cDBException(s_ret);
            }
            catch (cDBException dbe)
            {
                s_ret = dbe.JTMessage;
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }
            return s_ret;
        }

        #region Revision methods

        public static cNodeType FindStaticRevRelation(JTDBConn.cDBConn conn, cNodeType node, DataRow drow)
        {
            string s_ret = "OK";
            cNodeType node_ret = null;
            DataTable dt_tmp = new DataTable();
            try
            {
                // Chooses the node to open for a relation row that points at a document. Without
                // the REVISJON module, a static link (dyn_knytning other than J) returns the given
                // node, and a dynamic one returns the t110 row with the highest rev text for that
                // dok_ref. With the module, a dynamic link takes the highest revision row, and a
                // static link takes the row with the same rev, falling back to the given node. A
                // relation row without those columns counts as dynamic and revision 0. Null means
                // nothing was found or an error occurred.
                string s_tablename = drow.Table.TableName.ToLower();
                string s_nodecode = node.NodeCode;
                bool b_revision = cStartData.CheckModule("REVISJON");
                string s_dyn_knytning = "J";
                if (drow.Table.Columns.Contains("dyn_knytning"))
                {
                    s_dyn_knytning = drow["dyn_knytning"].ToString();
                }
                string s_rev = "0";
                if (drow.Table.Columns.Contains("rev"))
                {
                    s_rev = drow["rev"].ToString();
                }

                if (!b_revision)
                {
                    if (s_dyn_knytning != "J")
                    {
                        node_ret = node;
                    }
                    else
                    {
                        s_ret = conn.GetDataTable(ref dt_tmp, "select * from t110dok_dokument where dok_ref = '" +
                            drow["dok_ref"].ToString() + "' order by rev desc");
                        if (s_ret != "OK") throw new cDBException(s_ret);
                        if (dt_tmp.Rows.Count > 0)
                        {
                            node_ret = new cNodeType(conn, dt_tmp.Rows[0], "t110dok_dokument");
                        }
                    }
                }
                else
                {
                    s_ret = conn.GetDataTable(ref dt_tmp, "select * from t250dok_revisjon where dok_objectid = " +
                        s_nodecode + " order by rev desc");
                    if (s_ret != "OK") throw new cDBException(s_ret);
                    if (dt_tmp.Rows.Count > 0)
                    {
                        if (s_dyn_knytning == "J")
                        {
                            node_ret = new cNodeType(conn, dt_tmp.Rows[0], "t250dok_revisjon");
                        }
                        else
                        {
                            // When several revision rows carry the same rev text, the last one in
                            // the descending order wins.
                            foreach (DataRow drow_rev in dt_tmp.Rows)
                            {
                                if (drow_rev["rev"].ToString() == s_rev)
                                {
                                    node_ret = new cNodeType(conn, drow_rev, "t250dok_revisjon");
                                }
                            }
                        }
                        if (node_ret == null)
                        {
                            node_ret = node;
                        }
                    }
                }
            }
            catch (cDBException dbe)
            {
                s_ret = dbe.JTMessage;
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }
            return node_ret;
        }

        public static string CheckIfRevIsInRelation(JTDBConn.cDBConn activeconn, DataRow currentRow)
        {
            string s_ret = "OK";
            DataTable dt_tmp = new DataTable();
            try
            {
                // Returns "OK" only when the revision has no static link (dyn_knytning other than
                // J) to equipment, a job or another object. The first link found returns a fixed
                // message saying the revision cannot be deleted. In SQL a null dyn_knytning fails
                // the != 'J' test, so such rows never block.
                string s_sql = "";
                string s_dok_objectid = currentRow["dok_objectid"].ToString();
                string s_rev = currentRow["rev"].ToString();
                s_sql = "select objid from t114dok_utstyr where dok_Ref in (select dok_ref from t110dok_dokument " +
                        "where objectid = " + s_dok_objectid + ") and dyn_knytning != 'J' and rev = '" + s_rev + "'";
                s_ret = activeconn.GetDataTable(ref dt_tmp, s_sql);
                if (s_ret != "OK") throw new cDBException(s_ret);
                if (dt_tmp.Rows.Count > 0) throw new cDBException("Revisjonen inngår i en statisk knytning mot et utstyrsobjekt. Kan ikke slette!");

                if (s_ret == "OK")
                {
                    //all(all revs) references from doc to object should be in t132dok_jobb...
                    s_sql = "select objectid from t132dok_jobb where dok_Ref in (select dok_ref from t110dok_dokument " +
                        "where objectid = " + s_dok_objectid + ") and dyn_knytning != 'J' and rev = '" + s_rev + "'";
                    s_ret = activeconn.GetDataTable(ref dt_tmp, s_sql);
                    if (s_ret != "OK") throw new cDBException(s_ret);
                    if (dt_tmp.Rows.Count > 0) throw new cDBException("Revisjonen inngår i en statisk knytning mot en jobb. Kan ikke slette!");

                    if (s_ret == "OK")
                    {
                        //and to another object - currently objekt_rel.
                        s_sql = "select objectid1 from objekt_rel where objectid2 = " + s_dok_objectid + " and dyn_knytning != 'J' " +
                            "and rev = '" + s_rev + "'";
                        s_ret = activeconn.GetDataTable(ref dt_tmp, s_sql);
                        if (s_ret != "OK") throw new cDBException(s_ret);
                        if (dt_tmp.Rows.Count > 0) throw new cDBException("Revisjonen inngår i en statisk knytning mot et DravoRia-objekt. Kan ikke slette!");
                    }
                }
            }
            catch (cDBException dbe)
            {
                s_ret = dbe.JTMessage;
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }
            return s_ret;
        }
        #endregion
        #region Mobile methods
        public static bool CheckMobileId(JTDBConn.cDBConn conn, string s_mobile_id)
        {
            string s_ret = "OK";
            bool b_ret = false;
            try
            {
                // Returns true when any document already has this mobile_id. An empty id returns
                // false without a query. Database errors are shown, and any other error silently
                // gives false.
                if(s_mobile_id.Length > 0)
                {
                    DataSet ds_tmp = new DataSet();
                    s_ret = conn.GetDataSet(ref ds_tmp, "t110dok_dokument", "select 1 from t110dok_dokument where " +
                        "mobile_id = '" + s_mobile_id.Replace("'", "''") + "'");
                    if (s_ret != "OK") throw new cDBException(s_ret);
                    if(ds_tmp.Tables[0].Rows.Count > 0)
                    {
                        b_ret = true;
                    }
                }
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception e)
            {
            }
            return b_ret;
        }
        #endregion

        /// <summary>
        /// Backing field for DocRefInTitle. The empty string means the parameter has not been read
        /// yet.
        /// </summary>
        private static string s_dokrefintitle = "";
    }

}
