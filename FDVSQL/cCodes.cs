/*
 * Holds the SQL text for a set of code and register tables and builds parameterized delete and
 * insert statements for them on the DatabaseHandler stored in activeconn. The select constants
 * list the columns read from each table. Each Set_..._DeleteCommand and insert method passes its
 * statement, written with positional ? markers, to activeconn, then declares one parameter per
 * marker in marker order. Set_codetable_DeleteCommand and Set_codetable_InsertCommand serve any
 * table keyed by a kode column, and the insert picks its column list from the table name. All of
 * them call into activeconn, which the constructors set first, and every builder catches and
 * discards any exception, so a caller gets no sign that building failed.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{
  public partial class cCodes : cObject
  {

    #region Selects
    // Selects i denne tabellen må være i likhet med metodene som viser verdiene, og må derfor ikke slettes eller overskrives.
    private const string sel_t23jobb_kategori = "select jobbkat_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, status, indeks from t23jobb_kategori";
    /// <summary>
    /// Most selects here follow one pattern: a key column, the six beskrivelse_ columns in the
    /// order no, en, se, de, es, fr, and sometimes a status or extra column. None has a where
    /// clause, so each one reads every row of its table, and the order of the names here is the
    /// column order of the result.
    /// </summary>
    private const string sel_t124arsak = "select arsak_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, status_k from t124arsak";
    private const string sel_t123omstendighet = "select omstendig_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, status_k from t123omstendighet";
    private const string sel_t220jobbspes_kode = "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t220jobbspes_kode";
    private const string sel_t127klassifisering = "select viktig_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t127klassifisering";
    /// <summary>
    /// Register tables such as this one carry name, address and contact columns instead of the six
    /// language descriptions. lev_k is the single column Set_t33leverandor_DeleteCommand matches
    /// on.
    /// </summary>
    private const string sel_t33leverandor = "select lev_k, levnavn, objectid, refperson, adr_t1, adr_t2, adr_t3, adr_t4, telefon, telefax, telex, mobil_tlf, merknad, lev_url, orgnr, godkjent, kategori from t33leverandor";
    private const string sel_t32lagrings_kode = "select lagring_k, type, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t32lagrings_kode";
    private const string sel_t63vedl_holds_kode = "select vedlhold_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t63vedl_holds_kode";
    /// <summary>
    /// inst_k is the single column Set_t18instans_DeleteCommand matches on, bound there as varchar2
    /// with width 10.
    /// </summary>
    private const string sel_t18instans = "select inst_k, instnavn, refpers, adr_t1, adr_t2, adr_t3, adr_t4, telefon, telefax, telex, mobil_tlf, instinfo_t from t18instans";
    /// <summary>
    /// prosj_ref is the column the delete for this table matches, bound there with width 30 rather
    /// than the 10 most single-code deletes here use.
    /// </summary>
    private const string sel_t112dok_prosjekt = "select prosj_ref, prosj_navn, status, konto, tilgjengelig_i from t112dok_prosjekt";
    private const string sel_t41personell_kategori = "select perskat_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, pris, intern_time, status from t41personell_kategori";
    /// <summary>
    /// Unlike the other selects, this one is public and uses select *, so the columns and their
    /// order come from the table itself and not from this text. Set_t146person_InsertCommand, by
    /// contrast, names every column it writes.
    /// </summary>
    public const string sel_t146person = "select * from t146person";
    /// <summary>
    /// Public like sel_t146person. The prioritet column read here is written by
    /// Set_t268personsikkerhet_InsertCommand as a one-character varchar2.
    /// </summary>
    public const string sel_t268personsikkerhet = "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, prioritet from t268personsikkerhet";
    /// <summary>
    /// kategori is read alongside utstyr_k because the two together form the match in
    /// Set_t77utstyr_type_DeleteCommand.
    /// </summary>
    private const string sel_t77utstyr_type = "select utstyr_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, kategori from t77utstyr_type";
    private const string sel_t148tema = "select tema_k, tema_t from t148tema";
    /// <summary>
    /// The kode read here is 30 characters wide in both the delete and the matching key, not the 10
    /// the generic code-table methods use.
    /// </summary>
    private const string sel_t151artskode = "select kode, navn, skjult_kode from t151artskode";
    private const string sel_t152avgiftskode = "select kode, navn, avg_type, sats_belop from t152avgiftskode";
    /// <summary>
    /// This table has only the two columns art and avgift, and its delete matches on both, so a row
    /// is removed only when the full pair is given.
    /// </summary>
    private const string sel_t186art_avg = "select art, avgift from t186art_avg";
    private const string sel_t153objektkode = "select kode, navn, omrade_k, gruppe_k, aar from t153objektkode";
    private const string sel_t154aktivitetskode = "select kode, navn, firma_k, person_k from t154aktivitetskode";
    /// <summary>
    /// aar, periode and rev are the three int values Set_t245budsjettrevisjon_DeleteCommand
    /// matches, in that order.
    /// </summary>
    private const string sel_t245budsjettrevisjon = "select aar, periode, rev, navn, laast from t245budsjettrevisjon";
    private const string sel_t239sja_konf = "select sjapkt_nr, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, sja_beskrivelse from t239sja_konf";
    private const string sel_t248avskrivning = "select kode, navn from t248avskrivning";
    private const string sel_t74relasjonskode = "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t74relasjonskode";
    /// <summary>
    /// kategori and indeks together identify a row here. The delete binds kategori as varchar2 and
    /// indeks as int.
    /// </summary>
    private const string sel_t263kvittpunkter = "select kategori, indeks, kvittype, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, godkjenn_utf, godkjenn_lukk from t263kvittpunkter";
    private const string sel_t265kvittskjemaer = "select kategori, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, godkjenn_utf, godkjenn_lukk, skjematype from t265kvittskjemaer";
    private const string sel_t113dok_type = "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, type_start, type_ext from t113dok_type";
    /// <summary>
    /// kategori plus k1 through k10 make up the eleven-column match in
    /// Set_t172nedetidkost_DeleteCommand. The descriptions and timepris1 to timepris4 play no part
    /// in it.
    /// </summary>
    private const string sel_t172nedetidkost = "select kategori, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, timepris1, timepris2, timepris3, timepris4 from t172nedetidkost";
    private const string sel_t228arbeidsordre = "select kode, status, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t228arbeidsordre";
    /// <summary>
    /// A two-column table whose delete matches both columns: agresso_arbordrenr as varchar2 (30)
    /// and objectid as int.
    /// </summary>
    private const string sel_kobl_arbordr_omr = "select agresso_arbordrenr, objectid from kobl_arbordr_omr";
    /// <summary>
    /// firma_k is the column the delete for this table matches, with width 30, the same width
    /// t146person uses for its firma_k.
    /// </summary>
    private const string sel_t149firma = "select firma_k, firma_navn, firma_t, telefon, web_adresse, telefax, postnr, poststed, land, besoksadr, kundenr, merknad from t149firma";
    #endregion
    #region Constructors
    /// <summary>
    /// Only stores the handler and builds no data set. Every Set_ method calls straight into
    /// activeconn, so this assignment has to happen before any of them runs.
    /// </summary>
    public cCodes(DatabaseHandler conn) : base()
    {
      activeconn = conn;
    }

    /// <summary>
    /// Chaining to the one-argument constructor runs it first, so activeconn is already set when
    /// the body below executes.
    /// </summary>
    public cCodes(DatabaseHandler conn, string s_cat) : this(conn)
    {
      s_category = s_cat;
      // Called last, after both activeconn and s_category have been assigned, so CreateDataSet
      // sees the handler and the category passed in. Moving it above the s_category assignment
      // would run it before s_category holds s_cat.
      CreateDataSet();
    }
    #endregion
    #region General Coding section
    #region DeleteMethods
    // Delete methods (ta ikke med tabeller som har dataadm_pal som primærkey)

    public void Set_codetable_DeleteCommand(string s_tablename)
    {
      // Generic delete for any table keyed by a kode column up to 10 characters wide. Any
      // exception raised while building the command is caught below and dropped, so the method
      // returns normally either way.
      try
      {
        // s_tablename is placed directly into the statement text, so it must name a table that has
        // a kode column. For example, "t74relasjonskode" gives "delete from t74relasjonskode where
        // kode = ?".
        string sql = "delete from " + s_tablename + " where kode = ?";
        activeconn.NewDeleteCommand(sql);
        // One ? marker, one parameter. The width 10 matches the kode parameter in
        // Set_codetable_InsertCommand.
        activeconn.NewParameterOld("Delete", "kode", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Two ? markers and two parameters in the same order: utstyr_k (30), then kategori (10). The
    /// markers carry no names, so swapping the two calls would bind each value to the other column.
    /// </summary>
    public void Set_t77utstyr_type_DeleteCommand()
    {
      try
      {
        string sql = "delete from t77utstyr_type where utstyr_k = ? and kategori =  ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "utstyr_k", "varchar2", 30);
        activeconn.NewParameterOld("Delete", "kategori", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// A person row is matched on company and person code together. The widths 30 and 10 match
    /// firma_k and person_k in Set_t146person_InsertCommand.
    /// </summary>
    public void Set_t146person_DeleteCommand()
    {
      try
      {
        string sql = "delete from t146person where firma_k = ? and person_k = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "firma_k", "varchar2", 30);
        activeconn.NewParameterOld("Delete", "person_k", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Single-key delete. perskat_k has width 10, the same width
    /// Set_t41personell_kategori_InsertCommand gives it.
    /// </summary>
    public void Set_t41personell_kategori_DeleteCommand()
    {
      try
      {
        string sql = "delete from t41personell_kategori where perskat_k = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "perskat_k", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Single-key delete on lev_k, width 10.
    /// </summary>
    public void Set_t33leverandor_DeleteCommand()
    {
      try
      {
        string sql = "delete from t33leverandor where lev_k = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "lev_k", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// prosj_ref is bound with width 30.
    /// </summary>
    public void Set_t112dok_prosjekt_DeleteCommand()
    {
      try
      {
        string sql = "delete from t112dok_prosjekt where prosj_ref = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "prosj_ref", "varchar2", 30);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Single-key delete on viktig_k, width 10.
    /// </summary>
    public void Set_t127klassifisering_DeleteCommand()
    {
      try
      {
        string sql = "delete from t127klassifisering where viktig_k = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "viktig_k", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Builds the same statement and parameter that Set_codetable_DeleteCommand produces when given
    /// "t220jobbspes_kode".
    /// </summary>
    public void Set_t220jobbspes_kode_DeleteCommand()
    {
      try
      {
        string sql = "delete from t220jobbspes_kode where kode = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "kode", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Single-key delete on jobbkat_k, width 10.
    /// </summary>
    public void Set_t23jobb_kategori_DeleteCommand()
    {
      try
      {
        string sql = "delete from t23jobb_kategori where jobbkat_k = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "jobbkat_k", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// sjapkt_nr is bound as int. For int, date and double parameters this file always passes 0 as
    /// the last argument, where varchar2 parameters pass a length.
    /// </summary>
    public void Set_t239sja_konf_DeleteCommand()
    {
      try
      {
        string sql = "delete from t239sja_konf where sjapkt_nr = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "sjapkt_nr", "int", 0);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Single-key delete on arsak_k, width 10.
    /// </summary>
    public void Set_t124arsak_DeleteCommand()
    {
      try
      {
        string sql = "delete from t124arsak where arsak_k = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "arsak_k", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Single-key delete on omstendig_k, width 10.
    /// </summary>
    public void Set_t123omstendighet_DeleteCommand()
    {
      try
      {
        string sql = "delete from t123omstendighet where omstendig_k = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "omstendig_k", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Single-key delete on tema_k, width 10.
    /// </summary>
    public void Set_t148tema_DeleteCommand()
    {
      try
      {
        string sql = "delete from t148tema where tema_k = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "tema_k", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// kode is 30 wide here, so Set_codetable_DeleteCommand, which declares width 10, does not
    /// build the same parameter for this table.
    /// </summary>
    public void Set_t151artskode_DeleteCommand()
    {
      try
      {
        string sql = "delete from t151artskode where kode = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "kode", "varchar2", 30);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Both columns of the table are matched, in the order art then avgift, each as varchar2 (30).
    /// </summary>
    public void Set_t186art_avg_DeleteCommand()
    {
      try
      {
        string sql = "delete from t186art_avg where art = ? and avgift = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "art", "varchar2", 30);
        activeconn.NewParameterOld("Delete", "avgift", "varchar2", 30);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Single-key delete on kode with width 30, like the other accounting-code tables t151, t153
    /// and t154.
    /// </summary>
    public void Set_t152avgiftskode_DeleteCommand()
    {
      try
      {
        string sql = "delete from t152avgiftskode where kode = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "kode", "varchar2", 30);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Single-key delete on kode, width 30.
    /// </summary>
    public void Set_t153objektkode_DeleteCommand()
    {
      try
      {
        string sql = "delete from t153objektkode where kode = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "kode", "varchar2", 30);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Single-key delete on kode, width 30.
    /// </summary>
    public void Set_t154aktivitetskode_DeleteCommand()
    {
      try
      {
        string sql = "delete from t154aktivitetskode where kode = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "kode", "varchar2", 30);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Three int parameters follow the three markers in the order aar, periode, rev. Values must be
    /// supplied in that same order, or one would be compared against another column.
    /// </summary>
    public void Set_t245budsjettrevisjon_DeleteCommand()
    {
      try
      {
        string sql = "delete from t245budsjettrevisjon where aar = ? and periode = ? and rev = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "aar", "int", 0);
        activeconn.NewParameterOld("Delete", "periode", "int", 0);
        activeconn.NewParameterOld("Delete", "rev", "int", 0);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Single-key delete on kode, width 10, the same statement the generic method would build for
    /// "t248avskrivning".
    /// </summary>
    public void Set_t248avskrivning_DeleteCommand()
    {
      try
      {
        string sql = "delete from t248avskrivning where kode = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "kode", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Builds the same statement and parameter as Set_codetable_DeleteCommand for
    /// "t74relasjonskode".
    /// </summary>
    public void Set_t74relasjonskode_DeleteCommand()
    {
      try
      {
        string sql = "delete from t74relasjonskode where kode = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "kode", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// kategori (varchar2, 10) and indeks (int) are bound in the order they appear in the where
    /// clause.
    /// </summary>
    public void Set_t263kvittpunkter_DeleteCommand()
    {
      try
      {
        string sql = "delete from t263kvittpunkter where kategori = ? and indeks = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "kategori", "varchar2", 10);
        activeconn.NewParameterOld("Delete", "indeks", "int", 0);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Matches on kategori alone, while t263kvittpunkter, which shares the kategori column, needs
    /// indeks as well.
    /// </summary>
    public void Set_t265kvittskjemaer_DeleteCommand()
    {
      try
      {
        // kategori is the form's key (t265kvittskjemaer_pk).
        string sql = "delete from t265kvittskjemaer where kategori = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "kategori", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Builds the same statement and parameter as the generic method for "t113dok_type".
    /// </summary>
    public void Set_t113dok_type_DeleteCommand()
    {
      try
      {
        string sql = "delete from t113dok_type where kode = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "kode", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Matches on eleven columns at once. A row is deleted only when kategori and every one of k1
    /// to k10 equal the bound values, and under SQL comparison rules a column holding NULL never
    /// satisfies = ?.
    /// </summary>
    public void Set_t172nedetidkost_DeleteCommand()
    {
      try
      {
        string sql = "delete from t172nedetidkost where kategori = ? and k1 = ? and k2 = ? and k3 = ? and k4 = ? and k5 = ? and k6 = ? and k7 = ? and k8 = ? and k9 = ? and k10 = ?";
        activeconn.NewDeleteCommand(sql);
        // Eleven parameters, one per ? marker and in the same order: kategori first, then k1
        // through k10, each varchar2 with width 10.
        activeconn.NewParameterOld("Delete", "kategori", "varchar2", 10);
        activeconn.NewParameterOld("Delete", "k1", "varchar2", 10);
        activeconn.NewParameterOld("Delete", "k2", "varchar2", 10);
        activeconn.NewParameterOld("Delete", "k3", "varchar2", 10);
        activeconn.NewParameterOld("Delete", "k4", "varchar2", 10);
        activeconn.NewParameterOld("Delete", "k5", "varchar2", 10);
        activeconn.NewParameterOld("Delete", "k6", "varchar2", 10);
        activeconn.NewParameterOld("Delete", "k7", "varchar2", 10);
        activeconn.NewParameterOld("Delete", "k8", "varchar2", 10);
        activeconn.NewParameterOld("Delete", "k9", "varchar2", 10);
        activeconn.NewParameterOld("Delete", "k10", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Single-key delete on lagring_k, width 10.
    /// </summary>
    public void Set_t32lagrings_kode_DeleteCommand()
    {
      try
      {
        string sql = "delete from t32lagrings_kode where lagring_k = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "lagring_k", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Single-key delete on vedlhold_k, width 10.
    /// </summary>
    public void Set_t63vedl_holds_kode_DeleteCommand()
    {
      try
      {
        string sql = "delete from t63vedl_holds_kode where vedlhold_k = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "vedlhold_k", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Single-key delete on inst_k, width 10.
    /// </summary>
    public void Set_t18instans_DeleteCommand()
    {
      try
      {
        string sql = "delete from t18instans where inst_k = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "inst_k", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Builds the same statement and parameter as Set_codetable_DeleteCommand for
    /// "t228arbeidsordre".
    /// </summary>
    public void Set_t228arbeidsordre_DeleteCommand()
    {
      try
      {
        string sql = "delete from t228arbeidsordre where kode = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "kode", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Mixed types: agresso_arbordrenr is bound as varchar2 (30) and objectid as int, in the order
    /// of the two markers.
    /// </summary>
    public void Set_kobl_arbordr_omr_DeleteCommand()
    {
      try
      {
        string sql = "delete from kobl_arbordr_omr where agresso_arbordrenr = ? and objectid = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "agresso_arbordrenr", "varchar2", 30);
        activeconn.NewParameterOld("Delete", "objectid", "int", 0);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Single-key delete on firma_k, width 30.
    /// </summary>
    public void Set_t149firma_DeleteCommand()
    {
      try
      {
        string sql = "Delete from t149firma where firma_k = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "firma_k", "varchar2", 30);
      }
      catch (Exception) { }
    }
    #endregion
    #region InsertMethods
    /// <summary>
    /// Builds the insert for a kode-keyed table, choosing one of three column lists by table name:
    /// the four named tables get twelve columns, "hazopledeord" gets eight, and every other name
    /// gets seven. The same name test is repeated when parameters are added, so the parameter count
    /// always equals the number of ? markers.
    /// </summary>
    private void Set_codetable_InsertCommand(string s_tablename)
    {
      try
      {
        string sql;
        // This list of four names must stay identical to the one in the parameter test below.
        // Adding a name to only one of them would leave twelve markers with seven parameters, or
        // the reverse.
        if (s_tablename == "t116feilmode" 
          || s_tablename == "t117feilaarsak" 
          || s_tablename == "t169funksjoner" 
          || s_tablename == "t170funksjonsfeil")
        {
          sql = "insert into " + s_tablename + " (kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, rcmkat, godkjent, opprettet_av, kommentar, utstyr) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
        }
        else if (s_tablename == "hazopledeord")
        {
          sql = "insert into " + s_tablename + " (kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, type) values (?, ?, ?, ?, ?, ?, ?, ?)";
        }
        else
        {
          // Default shape: kode plus the six language descriptions, seven markers in all.
          sql = "insert into " + s_tablename + " (kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr) values (?, ?, ?, ?, ?, ?, ?)";
        }
        activeconn.NewInsertCommand(sql);
        // These seven parameters are shared by all three shapes and come first because kode and
        // the six descriptions lead every column list above.
        activeconn.NewParameter("Insert", "kode", "varchar2", 10);
        activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
        // Worked case: for "t117feilaarsak" the sql has twelve markers. Seven parameters are added
        // above and five here, rcmkat, godkjent, opprettet_av, kommentar and utstyr, giving twelve
        // in column order.
        if (s_tablename == "t116feilmode"
          || s_tablename == "t117feilaarsak"
          || s_tablename == "t169funksjoner"
          || s_tablename == "t170funksjonsfeil")
        {
          activeconn.NewParameter("Insert", "rcmkat", "varchar2", 10);
          activeconn.NewParameter("Insert", "godkjent", "varchar2", 1);
          activeconn.NewParameter("Insert", "opprettet_av", "varchar2", 10);
          activeconn.NewParameter("Insert", "kommentar", "varchar2", 500);
          activeconn.NewParameter("Insert", "utstyr", "varchar2", 255);
        }
        else if (s_tablename == "hazopledeord")
        {
          // For "hazopledeord", 7 + 1 = 8 parameters, matching the eight markers chosen at the
          // start. Any other name adds nothing here and stays at seven.
          activeconn.NewParameter("Insert", "type", "varchar2", 10);
        }
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Eight columns and eight parameters. utstyr_k is declared with width 30, the same width the
    /// delete uses to match it.
    /// </summary>
    private void Set_t77utstyr_type_InsertCommand()
    {
      try
      {
        string sql = "insert into t77utstyr_type (utstyr_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, kategori) values (?, ?, ?, ?, ?, ?, ?, ?)";
        activeconn.NewInsertCommand(sql);
        activeconn.NewParameter("Insert", "utstyr_k", "varchar2", 30);
        activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
        activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Eight columns: kode, the six descriptions, then prioritet as a one-character varchar2.
    /// </summary>
    private void Set_t268personsikkerhet_InsertCommand()
    {
      try
      {
        string sql = "insert into t268personsikkerhet (kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, prioritet) values (?, ?, ?, ?, ?, ?, ?, ?)";
        activeconn.NewInsertCommand(sql);
        activeconn.NewParameter("Insert", "kode", "varchar2", 10);
        activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
        activeconn.NewParameter("Insert", "prioritet", "varchar2", 1);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Writes a full person row. 81 parameters are added, one per named column, and the order of
    /// the NewParameter calls must follow the column list in the sql exactly, because the ? markers
    /// are matched by position.
    /// </summary>
    private void Set_t146person_InsertCommand()
    {
      try
      {
        string sql = "insert into t146person (firma_k, person_k, person_t, brukerid, dir_tlf, mobil_tlf, epost, funksjon, avd, pers_kat, initialer, mottaker, saksbeh, kopi_til, godkjenn, ansv_kode, att_kode, lonn_k, status, fodt_dato, ansatt_dato, sluttet_dato, stilling, adr_t1, adr_t2, adr_t3, adr_t4, paaror1_navn, paaror1_rel, paaror1_t1, paaror1_t2, paaror1_t3, paaror1_t4, paaror1_telefon, paaror1_mobil, paaror2_navn, paaror2_rel, paaror2_t1, paaror2_t2, paaror2_t3, paaror2_t4, paaror2_telefon, paaror2_mobil, merknad, objectid, mailbox, flagged, paaror1_adr_t1, paaror1_adr_t2, paaror1_adr_t3, paaror1_adr_t4, paaror2_adr_t1, paaror2_adr_t2, paaror2_adr_t3, paaror2_adr_t4, ansvbestill, ansvutfor, utfor, gross_y_wage, add_wage_pct, emp_year_hours, emp_week_hours, emp_work_pct, add_wage_amount, last_update_date, renholder, fsemp_status, arbeidsgruppe, prosjektansv, initiative_responsible, stedfortreder, stedfortreder_firma, fravar_fra, fravar_til, created_by, created_date, modified_by, modified_date, may_approve_leases, may_generate_invoicing_data, may_approve_invoices) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
        activeconn.NewInsertCommand(sql);

        // firma_k and person_k lead the list and are the pair Set_t146person_DeleteCommand matches
        // on, with the same widths 30 and 10.
        activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
        activeconn.NewParameter("Insert", "person_k", "varchar2", 10);
        activeconn.NewParameter("Insert", "person_t", "varchar2", 255);
        activeconn.NewParameter("Insert", "brukerid", "varchar2", 10);
        activeconn.NewParameter("Insert", "dir_tlf", "varchar2", 255);
        activeconn.NewParameter("Insert", "mobil_tlf", "varchar2", 255);
        activeconn.NewParameter("Insert", "epost", "varchar2", 255);
        activeconn.NewParameter("Insert", "funksjon", "varchar2", 255);
        activeconn.NewParameter("Insert", "avd", "varchar2", 10);
        activeconn.NewParameter("Insert", "pers_kat", "varchar2", 10);
        activeconn.NewParameter("Insert", "initialer", "varchar2", 10);
        activeconn.NewParameter("Insert", "mottaker", "varchar2", 1);
        activeconn.NewParameter("Insert", "saksbeh", "varchar2", 1);
        activeconn.NewParameter("Insert", "kopi_til", "varchar2", 1);
        activeconn.NewParameter("Insert", "godkjenn", "varchar2", 1);
        activeconn.NewParameter("Insert", "ansv_kode", "varchar2", 2);
        activeconn.NewParameter("Insert", "att_kode", "varchar2", 6);
        activeconn.NewParameter("Insert", "lonn_k", "varchar2", 30);
        activeconn.NewParameter("Insert", "status", "varchar2", 10);
        // The date parameters, like the int and double ones further down, pass 0 as the last
        // argument.
        activeconn.NewParameter("Insert", "fodt_dato", "date", 0);
        activeconn.NewParameter("Insert", "ansatt_dato", "date", 0);
        activeconn.NewParameter("Insert", "sluttet_dato", "date", 0);
        activeconn.NewParameter("Insert", "stilling", "varchar2", 255);
        activeconn.NewParameter("Insert", "adr_t1", "varchar2", 255);
        activeconn.NewParameter("Insert", "adr_t2", "varchar2", 255);
        activeconn.NewParameter("Insert", "adr_t3", "varchar2", 255);
        activeconn.NewParameter("Insert", "adr_t4", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror1_navn", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror1_rel", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror1_t1", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror1_t2", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror1_t3", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror1_t4", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror1_telefon", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror1_mobil", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror2_navn", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror2_rel", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror2_t1", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror2_t2", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror2_t3", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror2_t4", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror2_telefon", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror2_mobil", "varchar2", 255);
        // merknad is the widest text parameter in this file, at 2000.
        activeconn.NewParameter("Insert", "merknad", "varchar2", 2000);
        activeconn.NewParameter("Insert", "objectid", "int", 0);
        activeconn.NewParameter("Insert", "mailbox", "varchar2", 500);
        activeconn.NewParameter("Insert", "flagged", "varchar2", 1);
        activeconn.NewParameter("Insert", "paaror1_adr_t1", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror1_adr_t2", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror1_adr_t3", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror1_adr_t4", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror2_adr_t1", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror2_adr_t2", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror2_adr_t3", "varchar2", 255);
        activeconn.NewParameter("Insert", "paaror2_adr_t4", "varchar2", 255);
        activeconn.NewParameter("Insert", "ansvbestill", "varchar2", 1);
        activeconn.NewParameter("Insert", "ansvutfor", "varchar2", 1);
        activeconn.NewParameter("Insert", "utfor", "varchar2", 1);
        // Six double parameters in a row, from gross_y_wage to add_wage_amount, each in the same
        // position as its column in the sql.
        activeconn.NewParameter("Insert", "gross_y_wage", "double", 0);
        activeconn.NewParameter("Insert", "add_wage_pct", "double", 0);
        activeconn.NewParameter("Insert", "emp_year_hours", "double", 0);
        activeconn.NewParameter("Insert", "emp_week_hours", "double", 0);
        activeconn.NewParameter("Insert", "emp_work_pct", "double", 0);
        activeconn.NewParameter("Insert", "add_wage_amount", "double", 0);
        activeconn.NewParameter("Insert", "last_update_date", "date", 0);
        activeconn.NewParameter("Insert", "renholder", "varchar2", 1);
        activeconn.NewParameter("Insert", "fsemp_status", "varchar2", 32);
        activeconn.NewParameter("Insert", "arbeidsgruppe", "varchar2", 10);
        activeconn.NewParameter("Insert", "prosjektansv", "varchar2", 1);
        activeconn.NewParameter("Insert", "initiative_responsible", "varchar2", 1);
        activeconn.NewParameter("Insert", "stedfortreder", "varchar2", 10);
        activeconn.NewParameter("Insert", "stedfortreder_firma", "varchar2", 30);
        activeconn.NewParameter("Insert", "fravar_fra", "date", 0);
        activeconn.NewParameter("Insert", "fravar_til", "date", 0);
        activeconn.NewParameter("Insert", "created_by", "varchar2", 30);
        activeconn.NewParameter("Insert", "created_date", "date", 0);
        activeconn.NewParameter("Insert", "modified_by", "varchar2", 30);
        activeconn.NewParameter("Insert", "modified_date", "date", 0);
        // The list ends with three int parameters, matching the last three columns of the insert.
        activeconn.NewParameter("Insert", "may_approve_leases", "int", 0);
        activeconn.NewParameter("Insert", "may_generate_invoicing_data", "int", 0);
        activeconn.NewParameter("Insert", "may_approve_invoices", "int", 0);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Ten columns: the key, the six descriptions, pris bound as int, then intern_time and status,
    /// each a one-character varchar2.
    /// </summary>
    private void Set_t41personell_kategori_InsertCommand()
    {
      try
      {
        string sql = "insert into t41personell_kategori (perskat_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, pris, intern_time, status) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
        activeconn.NewInsertCommand(sql);
        activeconn.NewParameter("Insert", "perskat_k", "varchar2", 10);
        activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
        activeconn.NewParameter("Insert", "pris", "int", 0);
        activeconn.NewParameter("Insert", "intern_time", "varchar2", 1);
        activeconn.NewParameter("Insert", "status", "varchar2", 1);
      }
      catch (Exception) { }
    }
    #endregion
    #endregion

    #region Specific Coding Zone
    #region Declarations
    #region Privates
    /// <summary>
    /// Private to cCodes and shared by every method of the partial class, whichever file declares
    /// it. Each new instance starts with -1.
    /// </summary>
    private int i_ind = -1;
    #endregion
    #endregion
    #endregion
  }
}
