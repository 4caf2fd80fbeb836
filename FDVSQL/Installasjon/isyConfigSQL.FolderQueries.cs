/*
 * Writes, into objektklassedefinisjon.samlemapper, the SQL text that decides whether a grouping
 * folder is shown under a parent object of a given category. One method builds a fixed series of
 * UPDATE statements in a single string variable and passes each one to RunCommand as soon as it is
 * built. Each UPDATE targets the rows that match one kategori, child_kategori, variant and
 * ds_tabellnavn combination. The stored query returns one row of folder metadata from dual when
 * its EXISTS test finds child data, and no row otherwise. No two statements target the same
 * combination, so their order does not change the final stored values.
 */
using System.Linq;

using SD = System.Data;
using FDVLib;

using SERVICE = FDVLib.isyWebService.isyServices;

namespace FDVSQL.Installasjon
{
    using Isy = FDVLib.isyDBC;
    public partial class isyConfigSQL
    {
        /// <summary>
        /// The blocks below are grouped by parent category: PRO, PROBLD and its sub-levels,
        /// PROGROUND, and the outdoor-area categories. A block whose WHERE clause matches no row
        /// updates nothing and raises no error. A block built only from literals writes the same
        /// text again on every run, so repeating the method leaves those rows unchanged.
        /// </summary>
        public void UpdateObjektklassedefinisjon_Samlemapper()
        {
            string cmd = "";
            // Each block starts with a plain assignment and then appends with +=. Without this
            // assignment, the next statement would be glued onto the previous one and RunCommand
            // would receive two UPDATEs joined into one invalid command.
            cmd = "update objektklassedefinisjon set samlemapper = ";

            // The new value is a single SQL string literal, so every quote inside the stored query
            // is doubled. For example, ''Leieobjekter'' here is stored as 'Leieobjekter'. The
            // stored select returns the nine columns MappeNavn_no through MappeIkon, in that
            // order, as one row from dual. It returns no row when no leasepro row has lealease_id
            // equal to the object id token. Tokens such as p_objectid_p and p_nodename_p are
            // stored exactly as written, because this method never fills them in.
            cmd += "'select ''Leieobjekter'' as MappeNavn_no, ''Rental Objects'' as MappeNavn_en,  ''Leieobjekter'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''LEASEPRO'' as MappeKategori, ''LEALEASE'' as ParentKategori, ''BlueF'' as MappeIkon from dual ObjFolders where exists (select 1 from leasepro where lealease_id = ''p_objectid_p'')'";
            // This WHERE clause lies outside the literal, so its quotes are single. All four
            // columns must match. A row that differs in any one of them, such as one with a
            // variant other than 'STD', keeps its old samlemapper.
            cmd += " where objektklassedefinisjon.kategori = 'LEALEASE' and child_kategori = 'LEASEPRO' and variant = 'STD' and ds_tabellnavn = 'LEASEPRO'";
            // Each statement goes to RunCommand in its own call, immediately after it is built,
            // rather than being collected into a batch.
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // The nested test needs two things: a utstyr row whose objid equals the token, and a
            // t29jobb_spesifikasjon row with that same objid. If either is missing, the folder
            // query returns no row.
            cmd += "'select ''Arbeidsordrespesifikasjon'' as MappeNavn_no, ''Tasks'' as MappeNavn_en,  ''Arbeidsordrespesifikasjon'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''JS_MASTERB'' as MappeKategori, ''MASTERB'' as ParentKategori, ''BlueF'' as MappeIkon from dual ObjFolders where exists (select 1 from t29jobb_spesifikasjon where objid in (select objid from utstyr where objid = ''p_objectid_p''))'";
            // The variant column is compared with the text 'NULL' and is not tested with IS NULL.
            // Only rows that store that exact text are updated, and a row whose variant is a real
            // database NULL is left alone.
            cmd += " where objektklassedefinisjon.kategori = 'MASTERB' and child_kategori = 'JS_MASTERB' and variant = 'NULL' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(cmd);


            cmd = "update objektklassedefinisjon set samlemapper = ";
            // The ground-property folder reads proproground by pro_code. The icon name is stored
            // as a plain string in the MappeIkon column, just like the folder names.
            cmd += "'select ''Grunneiendommer'' as MappeNavn_no, ''Ground properties'' as MappeNavn_en,  ''Grunneiendommer'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''PROPROGROUND'' as MappeKategori, ''PRO'' as ParentKategori, ''AutodromeSmall'' as MappeIkon from dual ObjFolders where exists (select 1 from proproground where pro_code = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'PROPROGROUND' and variant = 'STD' and ds_tabellnavn = 'proground'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // Agreements for a property are looked up in mvndcontsbld by pro_code. MappeKategori
            // AVTALER matches the child_kategori that the WHERE clause targets.
            cmd += "'select ''Avtaler'' as MappeNavn_no, ''Agreements'' as MappeNavn_en,  ''Avtaler'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''AVTALER'' as MappeKategori, ''PRO'' as ParentKategori, ''LegoPieceSmall'' as MappeIkon from dual ObjFolders where exists (select 1 from mvndcontsbld where pro_code = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'AVTALER' and variant = 'STD' and ds_tabellnavn = 'mvndcontsbld'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // Rights of use at property level come from utstyr rows with kategori 'R' on the
            // property's pro_code. They are not read from a separate rights table, even though
            // ds_tabellnavn is matched against 'bruksrett'.
            cmd += "'select ''Bruksrettigheter'' as MappeNavn_no, ''Privilegies of use'' as MappeNavn_en,  ''Bruksrettigheter'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''RETTIGHETER'' as MappeKategori, ''PRO'' as ParentKategori, ''LegoPieceSmall'' as MappeIkon from dual ObjFolders where exists (select 1 from utstyr where kategori = ''R'' and pro_code = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'RETTIGHETER' and variant = 'STD' and ds_tabellnavn = 'bruksrett'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // The responsibility folder appears when proorg holds at least one row for the
            // pro_code. It does not matter how many rows match, because EXISTS stops at the first.
            cmd += "'select ''Ansvar'' as MappeNavn_no, ''Responsibility'' as MappeNavn_en,  ''Ansvar'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''PROORG'' as MappeKategori, ''PRO'' as ParentKategori, ''isye13'' as MappeIkon from dual ObjFolders where exists (select 1 from proorg where pro_code = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // For the drawing folder, both MappeType and MappeKategori carry CADPLAN_PRO instead
            // of OBJFOLDERS. The test also looks at the parent row itself, so the folder exists
            // only when pro has a non-null fm_fsdraw_id for this pro_code. No child table is
            // queried, and ds_tabellnavn is matched against the text 'null'.
            cmd += "'select ''Eiendomtegning'' as MappeNavn_no, ''Property drawing'' as MappeNavn_en,  ''Eiendomtegning'' as MappeNavn, ''CADPLAN_PRO'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''CADPLAN_PRO'' as MappeKategori, ''PRO'' as ParentKategori, ''SquareSmall'' as MappeIkon from dual ObjFolders where exists (select 1 from pro where pro_code = ''p_objectid_p'' and fm_fsdraw_id is not null)'";
            cmd += " where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'CADPLAN_PRO' and variant = 'STD' and ds_tabellnavn = 'null'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // Images and documents use the same join: objekt_rel_tekst to t110dok_dokument on
            // kode_2 = objectid, with kode_1 holding the parent id. This block keeps reg_som <>
            // 'Dokument' and the next one keeps reg_som = 'Dokument', so each linked file counts
            // toward only one of the two folders. A row with reg_som NULL satisfies neither
            // comparison in SQL, so it counts toward neither folder.
            cmd += "'select ''Bilder'' as MappeNavn_no, ''Images'' as MappeNavn_en,  ''Bilder'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''PRO_IMG'' as MappeKategori, ''PRO'' as ParentKategori, ''BlueF'' as MappeIkon from dual ObjFolders where exists (select 1 from objekt_rel_tekst rel, t110dok_dokument dok where rel.reltype = ''PRO_IMAGE'' and rel.kode_2 = dok.objectid and dok.reg_som <> ''Dokument'' and rel.kode_1 = ''p_objectid_p'')'";
            // The _i and _d suffixes on ds_tabellnavn keep the image row and the document row
            // apart, even though both queries read the same two tables.
            cmd += " where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'PRO_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_i'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // The reltype value 'PRO_DOC' selects document links for a property, in the same way
            // that 'PRO_IMAGE' selects image links in the block above.
            cmd += "'select ''Dokumenter'' as MappeNavn_no, ''Documents'' as MappeNavn_en,  ''Dokumenter'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''PRO_DOK'' as MappeKategori, ''PRO'' as ParentKategori, ''BlueF'' as MappeIkon from dual ObjFolders where exists (select 1 from objekt_rel_tekst rel, t110dok_dokument dok where rel.reltype = ''PRO_DOC'' and rel.kode_2 = dok.objectid and dok.reg_som = ''Dokument'' and rel.kode_1 = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'PRO_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_d'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // From this block on, the folder key token is p_objid_p instead of p_objectid_p. In
            // the EXISTS test it is written without surrounding quotes, so whatever replaces it is
            // read as a bare SQL value rather than as the contents of a string literal.
            cmd += "'select ''Feil'' as MappeNavn_no, ''Defects'' as MappeNavn_en,  ''Feil'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''F'' as MappeKategori, ''PRO'' as ParentKategori, ''RedF'' as MappeIkon from dual ObjFolders where exists (select 1 from t119feil where type = ''F'' and objid = p_objid_p)'";
            cmd += " where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'F' and variant = 'STD' and ds_tabellnavn = 't119feil'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // The task folder tests t29jobb_spesifikasjon by objid alone. It uses no type filter,
            // unlike the defects block above, which also requires type 'F'.
            cmd += "'select ''Arbeidsordrespesifikasjoner'' as MappeNavn_no, ''Defects'' as MappeNavn_en,  ''Arbeidsordrespesifikasjoner'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''JS'' as MappeKategori, ''PRO'' as ParentKategori, ''BlueF'' as MappeIkon from dual ObjFolders where exists (select 1 from t29jobb_spesifikasjon where objid = p_objid_p)'";
            cmd += " where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'JS' and variant = 'STD' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // Work orders are looked up in t100jobbplan by objid. The icon name 'Ordre' is stored
            // as given.
            cmd += "'select ''Arbeidsordrer'' as MappeNavn_no, ''Workorders'' as MappeNavn_en,  ''Arbeidsordrer'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''JOBPLAN'' as MappeKategori, ''PRO'' as ParentKategori, ''Ordre'' as MappeIkon from dual ObjFolders where exists (select 1 from t100jobbplan where objid = p_objid_p)'";
            cmd += " where objektklassedefinisjon.kategori = 'PRO' and child_kategori = 'JOBPLAN' and variant = 'STD' and ds_tabellnavn = 't100jobbplan'";
            RunCommand(cmd);



            cmd = "update objektklassedefinisjon set samlemapper = ";
            // This block targets kategori 'PRO_' with a trailing underscore. It updates only rows
            // whose kategori is exactly that text, and it never touches the 'PRO' rows above.
            cmd += "'select ''Bruksrettigheter'' as MappeNavn_no, ''Privilegies of use'' as MappeNavn_en,  ''Bruksrettigheter'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''PRORIGHTOFUSE'' as MappeKategori, ''PRO'' as ParentKategori, ''LegoPieceSmall'' as MappeIkon from dual ObjFolders where exists (select 1 from prorightofuse where pro_code = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PRO_' and child_kategori = 'PRORIGHTOFUSE' and variant = 'STD' and ds_tabellnavn = 'prorightofuse'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // Building-level rights use the same utstyr kategori 'R' test as the property level.
            // Here the match is on probld_code instead of pro_code, and ParentKategori is PROBLD.
            cmd += "'select ''Bruksrettigheter'' as MappeNavn_no, ''Privilegies of use'' as MappeNavn_en,  ''Bruksrettigheter'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''RETTIGHETERBLD'' as MappeKategori, ''PROBLD'' as ParentKategori, ''LegoPieceSmall'' as MappeIkon from dual ObjFolders where exists (select 1 from utstyr where kategori = ''R'' and probld_code = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'RETTIGHETERBLD' and variant = 'STD' and ds_tabellnavn = 'utstyr'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // Building responsibility reads proorg by probld_code. The rest of the text matches
            // the property-level block, apart from ParentKategori.
            cmd += "'select ''Ansvar'' as MappeNavn_no, ''Responsibility'' as MappeNavn_en,  ''Ansvar'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''PROORG'' as MappeKategori, ''PROBLD'' as ParentKategori, ''isye13'' as MappeIkon from dual ObjFolders where exists (select 1 from proorg where probld_code = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(cmd);


            cmd = "update objektklassedefinisjon set samlemapper = ";
            // The building image and document folders use the same join and reg_som split as the
            // property ones. Only the reltype changes, to PROBLD_IMAGE and PROBLD_DOC, so property
            // links and building links never count toward each other's folders.
            cmd += "'select ''Bilder'' as MappeNavn_no, ''Images'' as MappeNavn_en,  ''Bilder'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''PROBLD_IMG'' as MappeKategori, ''PROBLD'' as ParentKategori, ''BlueF'' as MappeIkon from dual ObjFolders where exists (select 1 from objekt_rel_tekst rel, t110dok_dokument dok where rel.reltype = ''PROBLD_IMAGE'' and rel.kode_2 = dok.objectid and dok.reg_som <> ''Dokument'' and rel.kode_1 = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'PROBLD_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_i'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            cmd += "'select ''Dokumenter'' as MappeNavn_no, ''Documents'' as MappeNavn_en,  ''Dokumenter'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''PROBLD_DOK'' as MappeKategori, ''PROBLD'' as ParentKategori, ''BlueF'' as MappeIkon from dual ObjFolders where exists (select 1 from objekt_rel_tekst rel, t110dok_dokument dok where rel.reltype = ''PROBLD_DOC'' and rel.kode_2 = dok.objectid and dok.reg_som = ''Dokument'' and rel.kode_1 = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'PROBLD_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_d'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // The BIM folder appears only when the building row has a non-null bim_model_id. As
            // with the drawing folders, its MappeType equals its MappeKategori, and ds_tabellnavn
            // is matched against the text 'null'.
            cmd += "'select ''BIM-modell'' as MappeNavn_no, ''BIM model'' as MappeNavn_en,  ''BIM-modell'' as MappeNavn, ''BIM_PROBLD'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''BIM_PROBLD'' as MappeKategori, ''PROBLD'' as ParentKategori, ''SquareSmall'' as MappeIkon from dual ObjFolders where exists (select 1 from probld where probld_code = ''p_objectid_p'' and bim_model_id is not null)'";
            cmd += " where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'BIM_PROBLD' and variant = 'STD' and ds_tabellnavn = 'null'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // The building-condition folder reads ftadamlist by probld_code and uses the icon name
            // 'isye66'.
            cmd += "'select ''Bygningstilstand'' as MappeNavn_no, ''Building condition'' as MappeNavn_en,  ''Bygningstilstand'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''FTADAMLIST'' as MappeKategori, ''PROBLD'' as ParentKategori, ''isye66'' as MappeIkon from dual ObjFolders where exists (select 1 from ftadamlist where probld_code = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'FTADAMLIST' and variant = 'STD' and ds_tabellnavn = 'ftadamlist'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            cmd += "'select ''Feil'' as MappeNavn_no, ''Defects'' as MappeNavn_en,  ''Feil'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''F'' as MappeKategori, ''PROBLD'' as ParentKategori, ''RedF'' as MappeIkon from dual ObjFolders where exists (select 1 from t119feil where type = ''F'' and objid = {objid})'";
            cmd += " where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'F' and variant = 'STD' and ds_tabellnavn = 't119feil'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            cmd += "'select ''Arbeidsordrespesifikasjoner'' as MappeNavn_no, ''Defects'' as MappeNavn_en,  ''Arbeidsordrespesifikasjoner'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''JS'' as MappeKategori, ''PROBLD'' as ParentKategori, ''BlueF'' as MappeIkon from dual ObjFolders where exists (select 1 from t29jobb_spesifikasjon where objid = {objid})'";
            cmd += " where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'JS' and variant = 'STD' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            cmd += "'select ''Arbeidsordrer'' as MappeNavn_no, ''Workorders'' as MappeNavn_en,  ''Arbeidsordrer'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''JOBPLAN'' as MappeKategori, ''PROBLD'' as ParentKategori, ''Ordre'' as MappeIkon from dual ObjFolders where exists (select 1 from t100jobbplan where objid = {objid})'";
            cmd += " where objektklassedefinisjon.kategori = 'PROBLD' and child_kategori = 'JOBPLAN' and variant = 'STD' and ds_tabellnavn = 't100jobbplan'";
            RunCommand(cmd);




            cmd = "update objektklassedefinisjon set samlemapper = ";
            // This block targets kategori 'PROBLD_' with a trailing underscore. Like the 'PRO_'
            // block, it matches only rows holding exactly that text.
            cmd += "'select ''Grunneiendommer'' as MappeNavn_no, ''Ground properties'' as MappeNavn_en,  ''Grunneiendommer'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''PROBLDPROGROUND'' as MappeKategori, ''PROBLD'' as ParentKategori, ''AutodromeSmall'' as MappeIkon from dual ObjFolders where exists (select 1 from probldproground where probld_code = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PROBLD_' and child_kategori = 'PROBLDPROGROUND' and variant = 'STD' and ds_tabellnavn = 'probldproground'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // The four responsibility blocks for PROBLDFLAT, PROBLDFLOOR, PROBLDROM and PROBLDZONE
            // store identical query text and differ only in the kategori they target. At each of
            // these levels the folder therefore tests proorg by probld_code against the object id
            // token, with ParentKategori PROBLD.
            cmd += "'select ''Ansvar'' as MappeNavn_no, ''Responsibility'' as MappeNavn_en,  ''Ansvar'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''PROORG'' as MappeKategori, ''PROBLD'' as ParentKategori, ''isye13'' as MappeIkon from dual ObjFolders where exists (select 1 from proorg where probld_code = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PROBLDFLAT' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            cmd += "'select ''Ansvar'' as MappeNavn_no, ''Responsibility'' as MappeNavn_en,  ''Ansvar'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''PROORG'' as MappeKategori, ''PROBLD'' as ParentKategori, ''isye13'' as MappeIkon from dual ObjFolders where exists (select 1 from proorg where probld_code = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PROBLDFLOOR' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // Floors have a two-part key, so this query uses two tokens: p_pkfield1_p for
            // probld_code and p_pkfield2_p for probldfloor_code. For example, if they were
            // replaced by B1 and 02, the test would pass only when probldfloor holds a row with
            // probld_code B1, probldfloor_code 02 and a non-null fm_fsdraw_id.
            cmd += "'select ''Etasjeplantegning'' as MappeNavn_no, ''Floor drawing'' as MappeNavn_en,  ''Etasjeplantegning'' as MappeNavn, ''CADPLAN'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''CADPLAN'' as MappeKategori, ''PROBLDFLOOR'' as ParentKategori, ''SquareSmall'' as MappeIkon from dual ObjFolders where exists (select 1 from probldfloor where probld_code = ''p_pkfield1_p'' and probldfloor_code = ''p_pkfield2_p'' and fm_fsdraw_id is not null)'";
            cmd += " where objektklassedefinisjon.kategori = 'PROBLDFLOOR' and child_kategori = 'CADPLAN' and variant = 'STD' and ds_tabellnavn = 'null'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            cmd += "'select ''Ansvar'' as MappeNavn_no, ''Responsibility'' as MappeNavn_en,  ''Ansvar'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''PROORG'' as MappeKategori, ''PROBLD'' as ParentKategori, ''isye13'' as MappeIkon from dual ObjFolders where exists (select 1 from proorg where probld_code = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PROBLDROM' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            cmd += "'select ''Ansvar'' as MappeNavn_no, ''Responsibility'' as MappeNavn_en,  ''Ansvar'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''PROORG'' as MappeKategori, ''PROBLD'' as ParentKategori, ''isye13'' as MappeIkon from dual ObjFolders where exists (select 1 from proorg where probld_code = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PROBLDZONE' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(cmd);


            cmd = "update objektklassedefinisjon set samlemapper = ";
            // The first five PROGROUND blocks store the same query text as the matching PRO blocks
            // above: they test pro_code and keep ParentKategori PRO. Only the targeted kategori
            // differs, and for the rights block ds_tabellnavn is matched against 'utstyr' instead
            // of 'bruksrett'.
            cmd += "'select ''Bruksrettigheter'' as MappeNavn_no, ''Privilegies of use'' as MappeNavn_en,  ''Bruksrettigheter'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''RETTIGHETER'' as MappeKategori, ''PRO'' as ParentKategori, ''LegoPieceSmall'' as MappeIkon from dual ObjFolders where exists (select 1 from utstyr where kategori = ''R'' and pro_code = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'RETTIGHETER' and variant = 'STD' and ds_tabellnavn = 'utstyr'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            cmd += "'select ''Ansvar'' as MappeNavn_no, ''Responsibility'' as MappeNavn_en,  ''Ansvar'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''PROORG'' as MappeKategori, ''PRO'' as ParentKategori, ''isye13'' as MappeIkon from dual ObjFolders where exists (select 1 from proorg where pro_code = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'PROORG' and variant = 'STD' and ds_tabellnavn = 'proorg'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            cmd += "'select ''Eiendomtegning'' as MappeNavn_no, ''Property drawing'' as MappeNavn_en,  ''Eiendomtegning'' as MappeNavn, ''CADPLAN_PRO'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''CADPLAN_PRO'' as MappeKategori, ''PRO'' as ParentKategori, ''SquareSmall'' as MappeIkon from dual ObjFolders where exists (select 1 from pro where pro_code = ''p_objectid_p'' and fm_fsdraw_id is not null)'";
            cmd += " where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'CADPLAN_PRO' and variant = 'STD' and ds_tabellnavn = 'null'";
            RunCommand(cmd);
            
            cmd = "update objektklassedefinisjon set samlemapper = ";
            cmd += "'select ''Bilder'' as MappeNavn_no, ''Images'' as MappeNavn_en,  ''Bilder'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''PRO_IMG'' as MappeKategori, ''PRO'' as ParentKategori, ''BlueF'' as MappeIkon from dual ObjFolders where exists (select 1 from objekt_rel_tekst rel, t110dok_dokument dok where rel.reltype = ''PRO_IMAGE'' and rel.kode_2 = dok.objectid and dok.reg_som <> ''Dokument'' and rel.kode_1 = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'PRO_IMG' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_i'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            cmd += "'select ''Dokumenter'' as MappeNavn_no, ''Documents'' as MappeNavn_en,  ''Dokumenter'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''PRO_DOK'' as MappeKategori, ''PRO'' as ParentKategori, ''BlueF'' as MappeIkon from dual ObjFolders where exists (select 1 from objekt_rel_tekst rel, t110dok_dokument dok where rel.reltype = ''PRO_DOC'' and rel.kode_2 = dok.objectid and dok.reg_som = ''Dokument'' and rel.kode_1 = ''p_objectid_p'')'";
            cmd += " where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'PRO_DOK' and variant = 'NULL' and ds_tabellnavn = 'objekt_rel_tekst_d'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            cmd += "'select ''Feil'' as MappeNavn_no, ''Defects'' as MappeNavn_en,  ''Feil'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''F'' as MappeKategori, ''PRO'' as ParentKategori, ''RedF'' as MappeIkon from dual ObjFolders where exists (select 1 from t119feil where type = ''F'' and objid = {objid})'";
            cmd += " where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'F' and variant = 'STD' and ds_tabellnavn = 't119feil'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            cmd += "'select ''Arbeidsordrespesifikasjoner'' as MappeNavn_no, ''Defects'' as MappeNavn_en,  ''Arbeidsordrespesifikasjoner'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''JS'' as MappeKategori, ''PRO'' as ParentKategori, ''BlueF'' as MappeIkon from dual ObjFolders where exists (select 1 from t29jobb_spesifikasjon where objid = {objid})'";
            cmd += " where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'JS' and variant = 'STD' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            cmd += "'select ''Arbeidsordrer'' as MappeNavn_no, ''Workorders'' as MappeNavn_en,  ''Arbeidsordrer'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''JOBPLAN'' as MappeKategori, ''PRO'' as ParentKategori, ''Ordre'' as MappeIkon from dual ObjFolders where exists (select 1 from t100jobbplan where objid = {objid})'";
            cmd += " where objektklassedefinisjon.kategori = 'PROGROUND' and child_kategori = 'JOBPLAN' and variant = 'STD' and ds_tabellnavn = 't100jobbplan'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // Isy.isyNvl is called while the C# string is being built. Its returned text is
            // therefore fixed into the stored query at that moment, not evaluated later when the
            // stored query runs. Its second argument is written ''N'' because the result lands
            // inside the outer literal, where the doubled quotes read as single quotes. The <>
            // ''TRE'' test leaves out the tree rows, which the tree folder further down collects.
            cmd += "'select ''Objekter'' as MappeNavn_no, ''Objects'' as MappeNavn_en,  ''Objekter'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''UTEOBJ'' as MappeKategori, ''UTEANL'' as ParentKategori, ''LegoPieceSmall'' as MappeIkon from dual ObjFolders where exists (select 1 from utstyr where proland_code = ''p_objectid_p'' and " + Isy.isyNvl("utstyr_k", "''N''") + " <> ''TRE'')'";
            cmd += " where objektklassedefinisjon.kategori = 'REP_UTEANL' and child_kategori = 'UTEOBJ' and variant = 'NULL' and ds_tabellnavn = 'UTEOBJ'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // This stores the same text as the REP_UTEANL block, applied to rows with kategori
            // UTEANL.
            cmd += "'select ''Objekter'' as MappeNavn_no, ''Objects'' as MappeNavn_en,  ''Objekter'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''UTEOBJ'' as MappeKategori, ''UTEANL'' as ParentKategori, ''LegoPieceSmall'' as MappeIkon from dual ObjFolders where exists (select 1 from utstyr where proland_code = ''p_objectid_p'' and " + Isy.isyNvl("utstyr_k", "''N''") + " <> ''TRE'')'";
            cmd += " where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'UTEOBJ' and variant = 'NULL' and ds_tabellnavn = 'UTEOBJ'";
            RunCommand(cmd);
                

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // Trees are the utstyr rows with utstyr_k exactly 'TRE', scoped by proland_code. These
            // are the rows that the two object folders above exclude with their <> test.
            cmd += "'select ''Trær'' as MappeNavn_no, ''Trees'' as MappeNavn_en,  ''Objekter'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''TRE'' as MappeKategori, ''UTEANL'' as ParentKategori, ''TreeSmall'' as MappeIkon from dual ObjFolders where exists (select 1 from utstyr where proland_code = ''p_objectid_p'' and utstyr_k = ''TRE'')'";
            cmd += " where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'TRE' and variant = 'NULL' and ds_tabellnavn = 'TRE'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // The folder appears when t24jobb_historikk has an entry either for the outdoor area
            // itself, found through proland.objectid, or for any utstyr row that belongs to it
            // through proland_code. UNION removes duplicate ids, which does not change the EXISTS
            // result either way.
            cmd += "'select ''Historikk'' as MappeNavn_no, ''History'' as MappeNavn_en,  ''Historikk'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''HIST_UTEANLOBJREL'' as MappeKategori, ''UTEANL'' as ParentKategori, ''Utført'' as MappeIkon from dual ObjFolders where exists (select 1 from t24jobb_historikk where objid in (select objectid from proland where proland_code = ''p_objectid_p'' union select objid from utstyr where proland_code = ''p_objectid_p''))'";
            cmd += " where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'HIST_UTEANLOBJREL' and variant = 'NULL' and ds_tabellnavn = 't24jobb_historikk'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // The task folder uses the same id set as the history folder: the area's own objectid
            // together with the objid of every utstyr row on that proland_code.
            cmd += "'select ''Oppgaver'' as MappeNavn_no, ''Tasks'' as MappeNavn_en,  ''Oppgaver'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''JS_ANL'' as MappeKategori, ''UTEANL'' as ParentKategori, ''CalendarSmall'' as MappeIkon from dual ObjFolders where exists (select 1 from t29jobb_spesifikasjon where objid in (select objectid from proland where proland_code = ''p_objectid_p'' union select objid from utstyr where proland_code = ''p_objectid_p''))'";
            cmd += " where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'JS_ANL' and variant = 'NULL' and ds_tabellnavn = 't29jobb_spesifikasjon'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // The area drawing folder depends on prk_fsdraw_id in proland, not on fm_fsdraw_id.
            // Its MappeType and MappeKategori are both CADPLAN_PRK.
            cmd += "'select ''Anleggstegning'' as MappeNavn_no, ''Property drawing'' as MappeNavn_en,  ''Anleggstegning'' as MappeNavn, ''CADPLAN_PRK'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''CADPLAN_PRK'' as MappeKategori, ''UTEANL'' as ParentKategori, ''SquareSmall'' as MappeIkon from dual ObjFolders where exists (select 1 from proland where proland_code = ''p_objectid_p'' and prk_fsdraw_id is not null)'";
            cmd += " where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'CADPLAN_PRK' and variant = 'STD' and ds_tabellnavn = 'null'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // A defect counts only when it is registered on this proland_code and either has no
            // objid or has the area's own objectid. A defect tied to a utstyr object with a
            // different objid does not make this folder appear. The parentheses keep the OR inside
            // the AND. Without them, the IN branch alone would satisfy the test, whatever the
            // row's type and proland_code.
            cmd += "'select ''Feil'' as MappeNavn_no, ''Defects'' as MappeNavn_en,  ''Feil'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''F'' as MappeKategori, ''UTEANL'' as ParentKategori, ''RedF'' as MappeIkon from dual ObjFolders where exists (select 1 from t119feil where type = ''F'' and proland_code = ''p_objectid_p'' and (objid is null or objid in (select objectid from proland where proland_code = ''p_objectid_p'')))'";
            cmd += " where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'F' and variant = 'STD' and ds_tabellnavn = 't119feil'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // Work orders follow the same rule as defects: they must be on the proland_code and
            // either carry no objid or carry the area's own objectid. ParentKategori here is
            // PROLAND rather than UTEANL.
            cmd += "'select ''Arbeidsordrer'' as MappeNavn_no, ''Workorders'' as MappeNavn_en,  ''Arbeidsordrer'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''JOBPLAN'' as MappeKategori, ''PROLAND'' as ParentKategori, ''Ordre'' as MappeIkon from dual ObjFolders where exists (select 1 from t100jobbplan where proland_code = ''p_objectid_p'' and (objid is null or objid in (select objectid from proland where proland_code = ''p_objectid_p'')))'";
            cmd += " where objektklassedefinisjon.kategori = 'UTEANL' and child_kategori = 'JOBPLAN' and variant = 'STD' and ds_tabellnavn = 't100jobbplan'";
            RunCommand(cmd);

            cmd = "update objektklassedefinisjon set samlemapper = ";
            // The UTEOBJ history row receives the same area-wide test as the UTEANL history row.
            // It collects history for the area's objectid and for every utstyr objid on the same
            // proland_code.
            cmd += "'select ''Historikk'' as MappeNavn_no, ''History'' as MappeNavn_en,  ''Historikk'' as MappeNavn, ''OBJFOLDERS'' as MappeType, ''p_objectid_p'' as MappeKode, ''p_nodename_p'' as ParentNavn, ''HIST_UTEANLOBJREL'' as MappeKategori, ''UTEANL'' as ParentKategori, ''Utført'' as MappeIkon from dual ObjFolders where exists (select 1 from t24jobb_historikk where objid in (select objectid from proland where proland_code = ''p_objectid_p'' union select objid from utstyr where proland_code = ''p_objectid_p''))'";
            cmd += " where objektklassedefinisjon.kategori = 'UTEOBJ' and child_kategori = 'HIST_UTEOBJREL' and variant = 'NULL' and ds_tabellnavn = 't24jobb_historikk'";
            RunCommand(cmd);
        }
    }
}
