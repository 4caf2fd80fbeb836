using System;
using System.Data;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
  /// <summary>
  /// The rest of cCodes: the category, the constructors, the DataSet layout and the insert and
  /// delete commands that the other pieces (GetData, Save, CreateNewRow) call, as in the newer
  /// version of this class in FDVSQL.
  /// </summary>
  public partial class cCodes : cObject
  {
    private string s_category;

    /// <summary>
    /// This constructor only stores the connection. It does not call CreateDataSet, so callers that
    /// need the data set use the two-argument overload.
    /// </summary>
    public cCodes(cDBConn conn) : base()
    {
      // Every Set_*Command method below registers its command and parameters on this shared
      // handler, so each call replaces or extends the command state held there.
      activeconn = conn;
    }

    /// <summary>
    /// s_category is assigned before CreateDataSet runs, so the category is already in place while
    /// the data set is being created.
    /// </summary>
    public cCodes(cDBConn conn, string s_cat) : this(conn)
    {
      s_category = s_cat;
      CreateDataSet();
    }

    public void Set_codetable_DeleteCommand(string s_tablename)
    {
      try
      {
        // Generic delete for any table whose key column is literally named kode with a width of up
        // to 10. The table name is concatenated into the text, so the value must be a real table
        // name, while the key value travels as a parameter.
        string sql = "delete from " + s_tablename + " where kode = ?";
        activeconn.NewDeleteCommand(sql);
        // Parameters added with NewParameterOld are used by every delete method, while the insert
        // methods use NewParameter. The two are not interchanged anywhere in this class.
        activeconn.NewParameterOld("Delete", "kode", "varchar2", 10);
      }
      catch (Exception) { }
    }

    public void Set_t77utstyr_type_DeleteCommand()
    {
      try
      {
        // The equipment type key is composite, so both utstyr_k and kategori must match for a row
        // to be removed. The parameters follow the placeholder order.
        string sql = "delete from t77utstyr_type where utstyr_k = ? and kategori =  ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "utstyr_k", "varchar2", 30);
        activeconn.NewParameterOld("Delete", "kategori", "varchar2", 10);
      }
      catch (Exception) { }
    }

    public void Set_t146person_DeleteCommand()
    {
      try
      {
        // A person is identified by company plus person code, and the same person_k can exist
        // under different firma_k values. Only the pair selects one row.
        string sql = "delete from t146person where firma_k = ? and person_k = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "firma_k", "varchar2", 30);
        activeconn.NewParameterOld("Delete", "person_k", "varchar2", 10);
      }
      catch (Exception) { }
    }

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

    public void Set_t239sja_konf_DeleteCommand()
    {
      try
      {
        string sql = "delete from t239sja_konf where sjapkt_nr = ?";
        activeconn.NewDeleteCommand(sql);
        // The key here is an integer, so the parameter is int with size 0 instead of a sized
        // varchar2.
        activeconn.NewParameterOld("Delete", "sjapkt_nr", "int", 0);
      }
      catch (Exception) { }
    }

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

    public void Set_t186art_avg_DeleteCommand()
    {
      try
      {
        // Both columns form the key of this link table, so deleting removes one art and avgift
        // pairing and leaves the other pairings for the same art intact.
        string sql = "delete from t186art_avg where art = ? and avgift = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "art", "varchar2", 30);
        activeconn.NewParameterOld("Delete", "avgift", "varchar2", 30);
      }
      catch (Exception) { }
    }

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

    public void Set_t245budsjettrevisjon_DeleteCommand()
    {
      try
      {
        // A budget revision is keyed by year, period and revision number together, all bound as
        // int in that positional order.
        string sql = "delete from t245budsjettrevisjon where aar = ? and periode = ? and rev = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "aar", "int", 0);
        activeconn.NewParameterOld("Delete", "periode", "int", 0);
        activeconn.NewParameterOld("Delete", "rev", "int", 0);
      }
      catch (Exception) { }
    }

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

    public void Set_t263kvittpunkter_DeleteCommand()
    {
      try
      {
        // A checklist point is identified by its category and its index within that category.
        string sql = "delete from t263kvittpunkter where kategori = ? and indeks = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "kategori", "varchar2", 10);
        activeconn.NewParameterOld("Delete", "indeks", "int", 0);
      }
      catch (Exception) { }
    }

    public void Set_t265kvittskjemaer_DeleteCommand()
    {
      try
      {
        // Only kategori is used here, so every row of t265kvittskjemaer sharing that category is
        // removed by one execution.
        string sql = "delete from t265kvittskjemaer where kategori = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "kategori", "varchar2", 10);
      }
      catch (Exception) { }
    }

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

    public void Set_t172nedetidkost_DeleteCommand()
    {
      try
      {
        // OLE DB binds "?" placeholders by position, not by name, so the eleven parameters below
        // must be added in exactly the order kategori, k1 to k10 that the where clause uses. A row
        // is matched only when all eleven key columns equal the supplied values.
        string sql = "delete from t172nedetidkost where kategori = ? and k1 = ? and k2 = ? and k3 = ? and k4 = ? and k5 = ? and k6 = ? and k7 = ? and k8 = ? and k9 = ? and k10 = ?";
        activeconn.NewDeleteCommand(sql);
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

    public void Set_kobl_arbordr_omr_DeleteCommand()
    {
      try
      {
        // The link is keyed by both the work-order number and the area objectid. The text key is
        // bound first and the int second, matching the placeholders.
        string sql = "delete from kobl_arbordr_omr where agresso_arbordrenr = ? and objectid = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "agresso_arbordrenr", "varchar2", 30);
        activeconn.NewParameterOld("Delete", "objectid", "int", 0);
      }
      catch (Exception) { }
    }

    public void Set_t149firma_DeleteCommand()
    {
      try
      {
        // The firma_k key is 30 wide, which is the same width used for firma_k in the person
        // commands.
        string sql = "Delete from t149firma where firma_k = ?";
        activeconn.NewDeleteCommand(sql);
        activeconn.NewParameterOld("Delete", "firma_k", "varchar2", 30);
      }
      catch (Exception) { }
    }

    /// <summary>
    /// This builds the insert for the generic code tables. Only the two special-cased shapes add
    /// columns beyond the shared seven, and any other name gets the seven-column form.
    /// </summary>
    private void Set_codetable_InsertCommand(string s_tablename)
    {
      try
      {
        string sql;
        // The four-table test here must stay identical to the one before the extra parameters
        // further down. The column list and the parameter list are built separately, and a table
        // named in only one test would give a placeholder count that differs from the parameter
        // count.
        if (s_tablename == "t116feilmode" 
          || s_tablename == "t117feilaarsak" 
          || s_tablename == "t169funksjoner" 
          || s_tablename == "t170funksjonsfeil")
        {
          // Twelve columns: the seven shared code and description columns first, then the five
          // extra columns in the same order the extra parameters are added below.
          sql = "insert into " + s_tablename + " (kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, rcmkat, godkjent, opprettet_av, kommentar, utstyr) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
        }
        else if (s_tablename == "hazopledeord")
        {
          sql = "insert into " + s_tablename + " (kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, type) values (?, ?, ?, ?, ?, ?, ?, ?)";
        }
        else
        {
          // Default shape for plain code tables: a code plus six language descriptions, which
          // matches the seven parameters always added below.
          sql = "insert into " + s_tablename + " (kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr) values (?, ?, ?, ?, ?, ?, ?)";
        }
        activeconn.NewInsertCommand(sql);
        // These seven parameters are added for every table and come first, because every insert
        // text above begins with the same seven columns. Table-specific parameters can only be
        // appended after them.
        activeconn.NewParameter("Insert", "kode", "varchar2", 10);
        activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
        // This condition mirrors the one above the insert text, so that exactly five extra values
        // follow the shared seven for these tables.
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
          activeconn.NewParameter("Insert", "type", "varchar2", 10);
        }
      }
      catch (Exception) { }
    }

    private void Set_t77utstyr_type_InsertCommand()
    {
      try
      {
        // The key utstyr_k is 30 wide here, which matches the width used in the delete command for
        // this table.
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

    private void Set_t268personsikkerhet_InsertCommand()
    {
      try
      {
        // prioritet is bound as a one-character varchar2, so only a single-character priority
        // value fits.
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

    private void Set_t146person_InsertCommand()
    {
      try
      {
        // The column list and the NewParameter calls below are paired by position only. This gives
        // 81 placeholders and 81 parameters, and adding or moving a column means changing both in
        // the same spot.
        string sql = "insert into t146person (firma_k, person_k, person_t, brukerid, dir_tlf, mobil_tlf, epost, funksjon, avd, pers_kat, initialer, mottaker, saksbeh, kopi_til, godkjenn, ansv_kode, att_kode, lonn_k, status, fodt_dato, ansatt_dato, sluttet_dato, stilling, adr_t1, adr_t2, adr_t3, adr_t4, paaror1_navn, paaror1_rel, paaror1_t1, paaror1_t2, paaror1_t3, paaror1_t4, paaror1_telefon, paaror1_mobil, paaror2_navn, paaror2_rel, paaror2_t1, paaror2_t2, paaror2_t3, paaror2_t4, paaror2_telefon, paaror2_mobil, merknad, objectid, mailbox, flagged, paaror1_adr_t1, paaror1_adr_t2, paaror1_adr_t3, paaror1_adr_t4, paaror2_adr_t1, paaror2_adr_t2, paaror2_adr_t3, paaror2_adr_t4, ansvbestill, ansvutfor, utfor, gross_y_wage, add_wage_pct, emp_year_hours, emp_week_hours, emp_work_pct, add_wage_amount, last_update_date, renholder, fsemp_status, arbeidsgruppe, prosjektansv, initiative_responsible, stedfortreder, stedfortreder_firma, fravar_fra, fravar_til, created_by, created_date, modified_by, modified_date, may_approve_leases, may_generate_invoicing_data, may_approve_invoices) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
        activeconn.NewInsertCommand(sql);

        // The order of these calls must follow the column order in the insert text above exactly,
        // because the OLE DB provider ignores the parameter names when binding "?".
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
        // Date and numeric parameters are given size 0, while varchar2 parameters carry the column
        // width.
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
        // The three permission flags are bound as int, not as the one-character varchar2 flags
        // used for the other yes/no columns above.
        activeconn.NewParameter("Insert", "may_approve_leases", "int", 0);
        activeconn.NewParameter("Insert", "may_generate_invoicing_data", "int", 0);
        activeconn.NewParameter("Insert", "may_approve_invoices", "int", 0);
      }
      catch (Exception) { }
    }

    private void Set_t41personell_kategori_InsertCommand()
    {
      try
      {
        // pris is bound as int, so fractional prices are not carried by this insert. intern_time
        // and status are one-character flags.
        string sql = "insert into t41personell_kategori (perskat_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, pris, intern_time, status) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
        activeconn.NewInsertCommand(sql);
        activeconn.NewParameter("Insert", "perskat_k", "varchar2", 10);
        activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
        activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
        // Binding pris as int with size 0 means the value set on the parameter must be convertible
        // to an integer.
        activeconn.NewParameter("Insert", "pris", "int", 0);
        activeconn.NewParameter("Insert", "intern_time", "varchar2", 1);
        activeconn.NewParameter("Insert", "status", "varchar2", 1);
      }
      catch (Exception) { }
    }

    private int i_ind = -1;

		private void Set_t33leverandor_InsertCommand()
		{
			// The parameters are positional. Each NewParameter call must appear in the same order
			// as its column in the insert list, and the number of calls must equal the number of
			// "?" placeholders, which is 17 here.
			try
			{
				// The statement is joined from two literals. The space before "merknad" keeps the
				// column list separated.
				string sqlInsert = "insert into t33leverandor (lev_k, levnavn, objectid, refperson, adr_t1, adr_t2, adr_t3, adr_t4, telefon, telefax, telex, mobil_tlf," + " merknad, lev_url, orgnr, godkjent, kategori) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "lev_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "levnavn", "varchar2", 255);
				// objectid is declared as int with size 0. The size argument is passed as 0 for
				// every int and double parameter in this file.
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
				activeconn.NewParameter("Insert", "merknad", "varchar2", 2000);
				activeconn.NewParameter("Insert", "lev_url", "varchar2", 255);
				activeconn.NewParameter("Insert", "orgnr", "varchar2", 10);
				activeconn.NewParameter("Insert", "godkjent", "varchar2", 1);
				activeconn.NewParameter("Insert", "kategori", "varchar2", 1);

			}
			catch (Exception nosave)
			{
		
			}
		}

		/// <summary>
		/// There are 5 columns and 5 parameters, in the same order.
		/// </summary>
		private void Set_t112dok_prosjekt_InsertCommand()
		{
			try
			{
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

		/// <summary>
		/// The six beskrivelse columns hold one text per language, and each is passed a size of
		/// 255. The same pattern is repeated in most code tables below.
		/// </summary>
		private void Set_t127klassifisering_InsertCommand()
		{
			try
			{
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

		/// <summary>
		/// prosj_ref is passed a size of 18 here and 30 in t112dok_prosjekt.
		/// </summary>
		private void Set_t220jobbspes_kode_InsertCommand()
		{
			try
			{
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

		/// <summary>
		/// The parameter for indeks is an int, which is added last to match its column position.
		/// </summary>
		private void Set_t23jobb_kategori_InsertCommand()
		{
			try
			{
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

		/// <summary>
		/// The key sjapkt_nr is an int rather than a varchar2 code. sja_beskrivelse is passed a
		/// size of 4000.
		/// </summary>
		private void Set_t239sja_konf_InsertCommand()
		{
			try
			{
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

		/// <summary>
		/// This has the same layout as t123omstendighet: a code, six descriptions, and a
		/// one-character status_k.
		/// </summary>
		private void Set_t124arsak_InsertCommand()
		{
			try
			{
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

		/// <summary>
		/// This has the same layout as t124arsak, apart from the key column name.
		/// </summary>
		private void Set_t123omstendighet_InsertCommand()
		{
			try
			{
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

		/// <summary>
		/// There are two columns, so two parameters are needed.
		/// </summary>
		private void Set_t148tema_InsertCommand()
		{
			try
			{
				string sqlInsert = "insert into t148tema (tema_k, tema_t) values (?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "tema_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "tema_t", "varchar2", 255);

			}
			catch (Exception nosave)
			{
		
			}
		}

		/// <summary>
		/// skjult_kode is passed a size of 1.
		/// </summary>
		private void Set_t151artskode_InsertCommand()
		{
			try
			{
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

		/// <summary>
		/// Both columns are passed as varchar2 with a size of 30.
		/// </summary>
		private void Set_t186art_avg_InsertCommand()
		{
			try
			{
				string sqlInsert = "insert into t186art_avg (art, avgift) values (?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "art", "varchar2", 30);
				activeconn.NewParameter("Insert", "avgift", "varchar2", 30);
			}
			catch (Exception nosave)
			{
		
			}
		}

		/// <summary>
		/// sats_belop is the only numeric column, and it is passed as a double.
		/// </summary>
		private void Set_t152avgiftskode_InsertCommand()
		{
			try
			{
				string sqlInsert = "insert into t152avgiftskode (kode, navn, avg_type, sats_belop) values (?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "kode", "varchar2", 30);
				activeconn.NewParameter("Insert", "navn", "varchar2", 255);
				activeconn.NewParameter("Insert", "avg_type", "varchar2", 1);
				activeconn.NewParameter("Insert", "sats_belop", "double", 0);

			}
			catch (Exception nosave)
			{
		
			}
		}

		/// <summary>
		/// aar is added last as an int, matching the column list.
		/// </summary>
		private void Set_t153objektkode_InsertCommand()
		{
			try
			{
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

		/// <summary>
		/// firma_k is passed a size of 30, which is the same size used for firma_k in t149firma.
		/// </summary>
		private void Set_t154aktivitetskode_InsertCommand()
		{
			try
			{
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

		/// <summary>
		/// The first three columns, aar, periode and rev, are ints. Only navn and laast are text.
		/// </summary>
		private void Set_t245budsjettrevisjon_InsertCommand()
		{
			try
			{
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

		/// <summary>
		/// There are two columns, and kode is passed a size of 10.
		/// </summary>
		private void Set_t248avskrivning_InsertCommand()
		{
			try
			{
				string sqlInsert = "insert into t248avskrivning (kode, navn) values (?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
				activeconn.NewParameter("Insert", "kode", "varchar2", 10);
				activeconn.NewParameter("Insert", "navn", "varchar2", 255);
			}
			catch (Exception nosave)
			{
		
			}
		}

		/// <summary>
		/// This has the standard layout of a code plus six descriptions: 7 placeholders.
		/// </summary>
		private void Set_t74relasjonskode_InsertCommand()
		{
			try
			{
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

		/// <summary>
		/// indeks is the second column and is passed as an int. The language columns here are named
		/// ledetekst rather than beskrivelse.
		/// </summary>
		private void Set_t263kvittpunkter_InsertCommand()
		{
			try
			{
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

		/// <summary>
		/// skjematype is the last column, so its parameter is added last.
		/// </summary>
		private void Set_t265kvittskjemaer_InsertCommand()
		{
			try
			{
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

		/// <summary>
		/// type_ext is passed a size of 3, and type_start is passed a size of 500.
		/// </summary>
		private void Set_t113dok_type_InsertCommand()
		{
			try
			{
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

		/// <summary>
		/// There are 21 columns: kategori, k1 to k10, six descriptions, and timepris1 to timepris4.
		/// The values list has 21 placeholders, so all 21 calls below must remain in this order.
		/// </summary>
		private void Set_t172nedetidkost_InsertCommand()
		{
			try
			{
				// The second literal starts with no space after "k10,", which is valid inside the
				// column list. The four timepris columns are passed as doubles.
				string sqlInsert = "insert into t172nedetidkost (kategori, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10," + "beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr," + " timepris1, timepris2, timepris3, timepris4) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?,?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand( sqlInsert);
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
				activeconn.NewParameter("Insert", "timepris1", "double", 0);
				activeconn.NewParameter("Insert", "timepris2", "double", 0);
				activeconn.NewParameter("Insert", "timepris3", "double", 0);
				activeconn.NewParameter("Insert", "timepris4", "double", 0);
			}
			catch (Exception nosave)
			{
		
			}
		}

		/// <summary>
		/// type comes second, between lagring_k and the descriptions.
		/// </summary>
		private void Set_t32lagrings_kode_InsertCommand()
		{
			try
			{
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

		/// <summary>
		/// This is a code plus six descriptions, joined from two literals.
		/// </summary>
		private void Set_t63vedl_holds_kode_InsertCommand()
		{
			try
			{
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

		/// <summary>
		/// This is similar to the supplier address columns, but it has no objectid and it ends with
		/// instinfo_t, which is passed a size of 1900.
		/// </summary>
		private void Set_t18instans_InsertCommand()
		{
			try
			{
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

		 /// <summary>
		 /// status comes second, before the descriptions, so its parameter must also be second.
		 /// </summary>
		 private void Set_t228arbeidsordre_InsertCommand()
		{
			try
			{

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
		/// This is public, unlike most setters here. It has two parameters: a varchar2 with a size
		/// of 30, followed by an int.
		/// </summary>
		public void Set_kobl_arbordr_omr_InsertCommand()
		{
			try
			{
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
		/// This is public. There are 12 columns and 12 parameters, in the same order. firma_k is
		/// passed a size of 30.
		/// </summary>
		public void Set_t149firma_InsertCommand()
		{
			try
			{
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

		private void Set_codetable_UpdateCommand( string s_tablename )
		{
			// The three statements built here differ only in the columns between beskrivelse_fr
			// and the where clause. The parameter list below must follow the same branching,
			// because each "?" placeholder is bound by position and not by name.
			try
			{
				string sqlUpdate;

				// This table list is repeated in the parameter branch further down. Both lists
				// must name exactly the same tables. If a table is added to one list only, the
				// statement and its parameters no longer line up.
				if (s_tablename == "t116feilmode"     ||
					s_tablename == "t117feilaarsak"   ||
					s_tablename == "t169funksjoner"   ||
					s_tablename == "t170funksjonsfeil"   )
				{
					// Column order here sets the parameter order: kode, six descriptions, rcmkat,
					// godkjent, opprettet_av, kommentar, utstyr, then the key in the where clause.
					// That is 13 placeholders in all.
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
					// There are 9 placeholders: kode, six descriptions, type, and the key in the
					// where clause.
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
					// This is the default for every other table name. It assumes the table has
					// kode and the six beskrivelse columns, and there are 8 placeholders. The
					// table name is concatenated into the text, so s_tablename must be a known
					// table name and never user text.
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

				// Parameters must be added in placeholder order from here on. kode goes first as
				// the new value, and its counterpart in the where clause is added last.
				activeconn.NewUpdateCommand( sqlUpdate );
				// kode appears twice in the statement. The first occurrence, in the set clause,
				// takes the new value, so a row's key can be changed by this update.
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
					// These five follow beskrivelse_fr in the same order as the set clause built
					// above. The sizes passed here, such as 500 for kommentar, are used for these
					// parameters.
					activeconn.NewParameter( "Update", "rcmkat", "varchar2", 10 );
					activeconn.NewParameter( "Update", "godkjent", "varchar2", 1 );
					activeconn.NewParameter( "Update", "opprettet_av", "varchar2", 10 );
					activeconn.NewParameter( "Update", "kommentar", "varchar2", 500 );
					activeconn.NewParameter( "Update", "utstyr", "varchar2", 255 );
				}
				else if (s_tablename == "hazopledeord" )
				{
					// In the same position as type in the hazopledeord statement.
					activeconn.NewParameter( "Update", "type", "varchar2", 10 );
				}

				// The last placeholder is the where clause kode. It is added through
				// NewParameterOld so that it is kept separate from the new kode value that was
				// added first.
				activeconn.NewParameterOld( "Update", "kode" , "varchar2", 10 );
			}
			catch (Exception nosave)
			{
				
			}
		}

		private void Set_t77utstyr_type_UpdateCommand()
		{
			// The key is the pair utstyr_k and kategori. Both can be changed, and both are matched
			// in the where clause, so four of the ten parameters refer to key columns.
			try
			{
				//sette sammen sql
				string sqlUpdate = "Update t77utstyr_type set utstyr_k = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?," +
					" beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?, kategori = ?" +
					" where utstyr_k = ? and kategori = ?";
			
				// The order must be: new utstyr_k, six descriptions, new kategori, old utstyr_k,
				// old kategori. This matches the placeholder positions in sqlUpdate.
				activeconn.NewUpdateCommand(sqlUpdate);
				activeconn.NewParameterNew("Update", "utstyr_k" , "varchar2", 30);
				activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255 );
				// kategori is added through NewParameterNew, like utstyr_k, because it is part of
				// the key. Its old value is added separately below.
				activeconn.NewParameterNew("Update", "kategori", "varchar2", 10 );
				// The two where placeholders follow in the order utstyr_k then kategori. Swapping
				// these two calls would compare each column against the other column's value.
				activeconn.NewParameterOld( "Update", "utstyr_k" , "varchar2", 30 );
				activeconn.NewParameterOld("Update", "kategori" , "varchar2", 10 );

			}
			catch (Exception nosave)
			{
		
			}
		}

		private void Set_t268personsikkerhet_UpdateCommand()
		{
			// This statement has 9 placeholders: new kode, six descriptions, prioritet, and old
			// kode.
			try
			{

				string sqlUpdate = "Update t268personsikkerhet set kode = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?," + " prioritet = ? where kode = ?";
					
				activeconn.NewUpdateCommand(sqlUpdate);
				activeconn.NewParameterNew("Update", "kode" , "varchar2", 10);
				activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255 );
				activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255 );
				// prioritet is added through NewParameterNew, unlike the description columns.
				activeconn.NewParameterNew( "Update", "prioritet" , "varchar2", 1 );
				// The where clause key is added last, matching the final "?" in sqlUpdate.
				activeconn.NewParameterOld( "Update", "kode" , "varchar2", 10 );
			}
			catch (Exception nosave)
			{
		
			}
		}

        /// <summary>
        /// Prepares the update command for a row of t146person. The row is found by the pair
        /// firma_k and person_k, so the same person_k may appear under different firma_k values.
        /// </summary>
        private void Set_t146person_UpdateCommand()
        {
            // Any exception raised while the command is being prepared is caught here and goes no
            // further than this method.
            try
            {
                // The placeholders are positional, so each "?" takes the parameter added in the
                // same place below. Adding, removing or reordering a column here means making the
                // same change to the parameter list, or values will land in the wrong columns.
                string strSQL = "update t146person set " +
                        "firma_k = ?, " +
                        "person_k = ?, " +
                        "person_t = ?, " +
                        "brukerid = ?, " +
                        "dir_tlf = ?, " +
                        "mobil_tlf = ?, " +
                        "epost = ?, " +
                        "funksjon = ?, " +
                        "avd = ?, " +
                        "pers_kat = ?, " +
                        "initialer = ?, " +
                        "mottaker = ?, " +
                        "saksbeh = ?, " +
                        "kopi_til = ?, " +
                        "godkjenn = ?, " +
                        "ansv_kode = ?, " +
                        "att_kode = ?, " +
                        "lonn_k = ?, " +
                        "status = ?, " +
                        "fodt_dato = ?, " +
                        "ansatt_dato = ?, " +
                        "sluttet_dato = ?, " +
                        "stilling = ?, " +
                        "adr_t1 = ?, " +
                        "adr_t2 = ?, " +
                        "adr_t3 = ?, " +
                        "adr_t4 = ?, " +
                        "paaror1_navn = ?, " +
                        "paaror1_rel = ?, " +
                        "paaror1_t1 = ?, " +
                        "paaror1_t2 = ?, " +
                        "paaror1_t3 = ?, " +
                        "paaror1_t4 = ?, " +
                        "paaror1_telefon = ?, " +
                        "paaror1_mobil = ?, " +
                        "paaror2_navn = ?, " +
                        "paaror2_rel = ?, " +
                        "paaror2_t1 = ?, " +
                        "paaror2_t2 = ?, " +
                        "paaror2_t3 = ?, " +
                        "paaror2_t4 = ?, " +
                        "paaror2_telefon = ?, " +
                        "paaror2_mobil = ?, " +
                        "merknad = ?, " +
                        "objectid = ?, " +
                        "mailbox = ?, " +
                        "flagged = ?, " +
                        "paaror1_adr_t1 = ?, " +
                        "paaror1_adr_t2 = ?, " +
                        "paaror1_adr_t3 = ?, " +
                        "paaror1_adr_t4 = ?, " +
                        "paaror2_adr_t1 = ?, " +
                        "paaror2_adr_t2 = ?, " +
                        "paaror2_adr_t3 = ?, " +
                        "paaror2_adr_t4 = ?, " +
                        "ansvbestill = ?, " +
                        "ansvutfor = ?, " +
                        "utfor = ?, " +
                        "gross_y_wage = ?, " +
                        "add_wage_pct = ?, " +
                        "emp_year_hours = ?, " +
                        "emp_week_hours = ?, " +
                        "emp_work_pct = ?, " +
                        "add_wage_amount = ?, " +
                        "last_update_date = ?, " +
                        "renholder = ?, " +
                        "fsemp_status = ?, " +
                        "arbeidsgruppe = ?, " +
                        "prosjektansv = ?, " +
                        "initiative_responsible = ?, " +
                        "stedfortreder = ?, " +
                        "stedfortreder_firma = ?, " +
                        "fravar_fra = ?, " +
                        "fravar_til = ?, " +
                        "created_by = ?, " +
                        "created_date = ?, " +
                        "modified_by = ?, " +
                        "modified_date = ?, " +
                        "may_approve_leases = ?, " +
                        "may_generate_invoicing_data = ?, " +
                        "may_approve_invoices = ? " +
                        "where firma_k = ? " +
"and person_k = ?";
                // The command is created before any parameter is added, because the parameters
                // below are attached to the update command.
                activeconn.NewUpdateCommand(strSQL);
                // Both key columns also appear in the set list, so an edited key can be written
                // while the where clause still finds the row by its old key.
                activeconn.NewParameterNew("Update", "firma_k", "varchar2", 30);
                activeconn.NewParameterNew("Update", "person_k", "varchar2", 10);
                activeconn.NewParameter("Update", "person_t", "varchar2", 255);
                activeconn.NewParameter("Update", "brukerid", "varchar2", 10);
                activeconn.NewParameter("Update", "dir_tlf", "varchar2", 255);
                activeconn.NewParameter("Update", "mobil_tlf", "varchar2", 255);
                activeconn.NewParameter("Update", "epost", "varchar2", 255);
                activeconn.NewParameter("Update", "funksjon", "varchar2", 255);
                activeconn.NewParameter("Update", "avd", "varchar2", 10);
                activeconn.NewParameter("Update", "pers_kat", "varchar2", 10);
                activeconn.NewParameter("Update", "initialer", "varchar2", 10);
                // The varchar2 columns of size 1 hold single-character values.
                activeconn.NewParameter("Update", "mottaker", "varchar2", 1);
                activeconn.NewParameter("Update", "saksbeh", "varchar2", 1);
                activeconn.NewParameter("Update", "kopi_til", "varchar2", 1);
                activeconn.NewParameter("Update", "godkjenn", "varchar2", 1);
                activeconn.NewParameter("Update", "ansv_kode", "varchar2", 2);
                activeconn.NewParameter("Update", "att_kode", "varchar2", 6);
                activeconn.NewParameter("Update", "lonn_k", "varchar2", 30);
                activeconn.NewParameter("Update", "status", "varchar2", 10);
                // Date, int and double parameters pass size 0, since these types are not sized by
                // length.
                activeconn.NewParameter("Update", "fodt_dato", "date", 0);
                activeconn.NewParameter("Update", "ansatt_dato", "date", 0);
                activeconn.NewParameter("Update", "sluttet_dato", "date", 0);
                activeconn.NewParameter("Update", "stilling", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor1_navn", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor1_rel", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor1_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor1_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor1_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor1_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor1_telefon", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor1_mobil", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor2_navn", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor2_rel", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor2_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor2_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor2_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor2_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor2_telefon", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor2_mobil", "varchar2", 255);
                activeconn.NewParameter("Update", "merknad", "varchar2", 2000);
                // objectid is passed as an int, unlike the varchar2 columns around it.
                activeconn.NewParameter("Update", "objectid", "int", 0);
                activeconn.NewParameter("Update", "mailbox", "varchar2", 500);
                activeconn.NewParameter("Update", "flagged", "varchar2", 1);
                activeconn.NewParameter("Update", "paroor1_adr_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor1_adr_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor1_adr_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor1_adr_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor2_adr_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor2_adr_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor2_adr_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "paroor2_adr_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "ansvbestill", "varchar2", 1);
                activeconn.NewParameter("Update", "ansvutfor", "varchar2", 1);
                activeconn.NewParameter("Update", "utfor", "varchar2", 1);
                // The wage and hours figures are passed as double.
                activeconn.NewParameter("Update", "gross_y_wage", "double", 0);
                activeconn.NewParameter("Update", "add_wage_pct", "double", 0);
                activeconn.NewParameter("Update", "emp_year_hours", "double", 0);
                activeconn.NewParameter("Update", "emp_week_hours", "double", 0);
                activeconn.NewParameter("Update", "wmp_work_pct", "double", 0);
                activeconn.NewParameter("Update", "add_wage_amount", "double", 0);
                activeconn.NewParameter("Update", "last_update_date", "date", 0);
                activeconn.NewParameter("Update", "renholder", "varchar2", 1);
                activeconn.NewParameter("Update", "fsemp_status", "varchar2", 32);
                activeconn.NewParameter("Update", "arbeidsgruppe", "varchar2", 10);
                activeconn.NewParameter("Update", "prosjektansv", "varchar2", 1);
                activeconn.NewParameter("Update", "initiative_responsible", "varchar2", 1);
                activeconn.NewParameter("Update", "stedfortreder", "varchar2", 10);
                activeconn.NewParameter("Update", "stedfortreder_firma", "varchar2", 30);
                activeconn.NewParameter("Update", "fravar_fra", "date", 0);
                activeconn.NewParameter("Update", "fravar_til", "date", 0);
                activeconn.NewParameter("Update", "created_by", "varchar2", 30);
                activeconn.NewParameter("Update", "created_date", "date", 0);
                activeconn.NewParameter("Update", "modified_by", "varchar2", 30);
                activeconn.NewParameter("Update", "modified_date", "date", 0);
                // The three permission columns are passed as int, not as the single-character
                // varchar2 used for the other yes/no columns.
                activeconn.NewParameter("Update", "may_approve_leases", "int", 0);
                activeconn.NewParameter("Update", "may_generate_invoicing_data", "int", 0);
                activeconn.NewParameter("Update", "may_approve_invoices", "int", 0);
                //Where part...
            activeconn.NewParameterOld("Update", "firma_k", "varchar2", 30);
            // The where parameters come last and in the same order as "where firma_k = ? and
            // person_k = ?". If no row has these old key values, the update changes zero rows.
            activeconn.NewParameterOld("Update", "person_k", "varchar2", 10);
        }catch(System.Exception ){
}
        }

        /// <summary>
        /// Prepares the update command for a personnel category, keyed by perskat_k alone.
        /// </summary>
        private void Set_t41personell_kategori_UpdateCommand()
        {
            try
            {
                // This statement has 11 placeholders: 10 in the set list and 1 in the where
                // clause. It needs 11 parameters in the same order.
                string strSQL = "Update t41personell_kategori set " +
                        "perskat_k = ?, " +
                        "beskrivelse_no = ?, " +
                        "beskrivelse_en = ?, " +
                        "beskrivelse_se = ?, " +
                        "beskrivelse_de = ?, " +
                        "beskrivelse_es = ?, " +
                        "beskrivelse_fr = ?, " +
                        "pris = ?, " +
                        "intern_time = ?, " +
                        "status = ? " +
                        "where perskat_k = ?";
                activeconn.NewUpdateCommand(strSQL);
                // perskat_k is bound once as the new value for the set list and once more as the
                // old value for the where clause.
                activeconn.NewParameterNew("Update", "perskat_k", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                // pris is passed as an int, so a fractional price cannot be written through this
                // command.
                activeconn.NewParameter("Update", "pris", "int", 0);
                activeconn.NewParameter("Update", "intern_time", "varchar2", 1);
                activeconn.NewParameter("Update", "status", "varchar2", 1);
                //Where part...
            activeconn.NewParameterOld("Update", "perskat_k", "varchar2", 10);
        }catch(System.Exception ){
}
        }

        /// <summary>
        /// Prepares the update command for a supplier, keyed by lev_k.
        /// </summary>
        private void Set_t33leverandor_UpdateCommand()
        {
            try
            {
                // This statement has 18 placeholders: 17 in the set list and 1 in the where
                // clause. The parameters below follow the same order.
                string strSQL = "Update t33leverandor set " +
                        "lev_k = ?, " +
                        "levnavn = ?, " +
                        "objectid = ?, " +
                        "refperson = ?, " +
                        "adr_t1 = ?, " +
                        "adr_t2 = ?, " +
                        "adr_t3 = ?, " +
                        "adr_t4 = ?, " +
                        "telefon = ?, " +
                        "telefax = ?, " +
                        "telex = ?, " +
                        "mobil_tlf = ?, " +
                        "merknad = ?, " +
                        "lev_url = ?, " +
                        "orgnr = ?, " +
                        "godkjent = ?, " +
                        "kategori = ? " +
                        "where lev_k = ?";
                activeconn.NewUpdateCommand(strSQL);
                // lev_k can be changed, because the where clause matches the old value bound at
                // the end.
                activeconn.NewParameterNew("Update", "lev_k", "varchar2", 10);
                activeconn.NewParameter("Update", "levnavn", "varchar2", 255);
                activeconn.NewParameter("Update", "objectid", "int", 0);
                activeconn.NewParameter("Update", "refperson", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "telefon", "varchar2", 255);
                activeconn.NewParameter("Update", "telefax", "varchar2", 255);
                activeconn.NewParameter("Update", "telex", "varchar2", 255);
                activeconn.NewParameter("Update", "mobil_tlf", "varchar2", 255);
                activeconn.NewParameter("Update", "merknad", "varchar2", 2000);
                activeconn.NewParameter("Update", "lev_url", "varchar2", 255);
                // orgnr is limited to 10 characters.
                activeconn.NewParameter("Update", "orgnr", "varchar2", 10);
                activeconn.NewParameter("Update", "godkjent", "varchar2", 1);
                activeconn.NewParameter("Update", "kategori", "varchar2", 1);
                //Where part...
            activeconn.NewParameterOld("Update", "lev_k", "varchar2", 10);
        }catch(System.Exception ){
}
        }

        /// <summary>
        /// Prepares the update command for a document project, keyed by prosj_ref.
        /// </summary>
        private void Set_t112dok_prosjekt_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t112dok_prosjekt set " +
                        "prosj_ref = ?, " +
                        "prosj_navn = ?, " +
                        "status = ?, " +
                        "konto = ?, " +
                        "tilgjengelig_i = ? " +
                        "where prosj_ref = ?";
                activeconn.NewUpdateCommand(strSQL);
                // prosj_ref is 30 characters here. The prosj_ref parameter on t220jobbspes_kode is
                // declared with size 18.
                activeconn.NewParameterNew("Update", "prosj_ref", "varchar2", 30);
                activeconn.NewParameter("Update", "prosj_navn", "varchar2", 255);
                activeconn.NewParameter("Update", "status", "varchar2", 1);
                activeconn.NewParameter("Update", "konto", "varchar2", 30);
                activeconn.NewParameter("Update", "tilgjengelig_i", "varchar2", 30);
                //Where part...
            activeconn.NewParameterOld("Update", "prosj_ref", "varchar2", 30);
        }catch(System.Exception ){
}
        }

        /// <summary>
        /// Prepares the update command for a classification, keyed by viktig_k, with one
        /// description per language.
        /// </summary>
        private void Set_t127klassifisering_UpdateCommand()
        {
            try
            {
                // The six beskrivelse columns hold the same text in six languages. All of them are
                // written on every update, so they are all bound even when only one has changed.
                string strSQL = "Update t127klassifisering set " +
                        "viktig_k = ?, " +
                        "beskrivelse_no = ?, " +
                        "beskrivelse_en = ?, " +
                        "beskrivelse_se = ?, " +
                        "beskrivelse_de = ?, " +
                        "beskrivelse_es = ?, " +
                        "beskrivelse_fr = ? " +
                        "where viktig_k = ?";
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "viktig_k", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                //Where part...
            activeconn.NewParameterOld("Update", "viktig_k", "varchar2", 10);
        }catch(System.Exception ){
}
        }

        /// <summary>
        /// Prepares the update command for a job specification code, keyed by kode.
        /// </summary>
        private void Set_t220jobbspes_kode_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t220jobbspes_kode set " +
                        "kode = ?, " +
                        "beskrivelse_no = ?, " +
                        "beskrivelse_en = ?, " +
                        "beskrivelse_se = ?, " +
                        "beskrivelse_de = ?, " +
                        "beskrivelse_es = ?, " +
                        "beskrivelse_fr = ?, " +
                        "prosj_ref = ? " +
                        "where kode = ?";
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "kode", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                // This prosj_ref is declared with size 18, smaller than the 30 used for prosj_ref
                // on t112dok_prosjekt.
                activeconn.NewParameter("Update", "prosj_ref", "varchar2", 18);
                //Where part...
            activeconn.NewParameterOld("Update", "kode", "varchar2", 10);
        }catch(System.Exception ){
}
        }

        /// <summary>
        /// Prepares the update command for a job category, keyed by jobbkat_k.
        /// </summary>
        private void Set_t23jobb_kategori_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t23jobb_kategori set " +
                        "jobbkat_k = ?, " +
                        "beskrivelse_no = ?, " +
                        "beskrivelse_en = ?, " +
                        "beskrivelse_se = ?, " +
                        "beskrivelse_de = ?, " +
                        "beskrivelse_es = ?, " +
                        "beskrivelse_fr = ?, " +
                        "status = ?, " +
                        "indeks = ? " +
                        "where jobbkat_k = ?";
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "jobbkat_k", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                activeconn.NewParameter("Update", "status", "varchar2", 1);
                // indeks is passed as an int.
                activeconn.NewParameter("Update", "indeks", "int", 0);
                //Where part...
            activeconn.NewParameterOld("Update", "jobbkat_k", "varchar2", 10);
        }catch(System.Exception ){
}
        }

   /// <summary>
   /// Adds one blank row to the code table named s_tablename, creating its schema first if the
   /// DataSet lacks it. Returns "OK" or the error text, and never throws. If codetable_DataSet
   /// cannot build the table, indexing it gives null, and the resulting exception text is returned.
   /// </summary>
   private string InsertNewRow_codetable( ref DataSet ds, string s_tablename)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables[s_tablename] == null)
                this.codetable_DataSet(ref ds, s_tablename);


           // The key columns are left empty. The database fills the key when the row is saved, as
           // the comment above notes.
           DataRow md_row = ds.Tables[s_tablename].NewRow();
           ds.Tables[s_tablename].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   /// <summary>
   /// Like the other InsertNewRow methods, but every new t77utstyr_type row starts with kategori
   /// "U".
   /// </summary>
   private string InsertNewRow_t77utstyr_type( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t77utstyr_type"] == null)
                this.t77utstyr_type_DataSet(ref ds);


           DataRow md_row = ds.Tables["t77utstyr_type"].NewRow();
           
                // Kategori is set before Rows.Add, so the value is in place before the table
                // validates the row.
                md_row["kategori"] = "U";
                
           ds.Tables["t77utstyr_type"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   private string InsertNewRow_t41personell_kategori( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t41personell_kategori"] == null)
                this.t41personell_kategori_DataSet(ref ds);


           DataRow md_row = ds.Tables["t41personell_kategori"].NewRow();
           ds.Tables["t41personell_kategori"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   private string InsertNewRow_t33leverandor( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t33leverandor"] == null)
                this.t33leverandor_DataSet(ref ds);


           DataRow md_row = ds.Tables["t33leverandor"].NewRow();
           ds.Tables["t33leverandor"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   private string InsertNewRow_t127klassifisering( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t127klassifisering"] == null)
                this.t127klassifisering_DataSet(ref ds);


           DataRow md_row = ds.Tables["t127klassifisering"].NewRow();
           ds.Tables["t127klassifisering"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

    private string InsertNewRow_t146person( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t146person"] == null)
                t146person_DataSet(ref ds);


           DataRow md_row = ds.Tables["t146person"].NewRow();
           ds.Tables["t146person"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

    private string InsertNewRow_t220jobbspes_kode( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t220jobbspes_kode"] == null)
                this.t220jobbspes_kode_DataSet(ref ds);


           DataRow md_row = ds.Tables["t220jobbspes_kode"].NewRow();
           ds.Tables["t220jobbspes_kode"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

    private string InsertNewRow_t123omstendighet( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t123omstendighet"] == null)
                this.t123omstendighet_DataSet(ref ds);


           DataRow md_row = ds.Tables["t123omstendighet"].NewRow();
           ds.Tables["t123omstendighet"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

    private string InsertNewRow_t124arsak( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t124arsak"] == null)
                this.t124arsak_DataSet(ref ds);


           DataRow md_row = ds.Tables["t124arsak"].NewRow();
           ds.Tables["t124arsak"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

    public string InsertNewRow_t23jobb_kategori( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t23jobb_kategori"] == null)
                this.t23jobb_kategori_DataSet(ref ds);


           DataRow md_row = ds.Tables["t23jobb_kategori"].NewRow();
           ds.Tables["t23jobb_kategori"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

    public string InsertNewRow_t239sja_konf( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t239sja_konf"] == null)
                this.t239sja_konf_DataSet(ref ds);


           DataRow md_row = ds.Tables["t239sja_konf"].NewRow();
           ds.Tables["t239sja_konf"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   public string InsertNewRow_t148tema( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t148tema"] == null)
                this.t148tema_DataSet(ref ds);


           DataRow md_row = ds.Tables["t148tema"].NewRow();
           ds.Tables["t148tema"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   /// <summary>
   /// From here on the InsertNewRow methods follow one pattern: ensure the table exists, append one
   /// blank row, and return "OK" or the caught message. A cDBException returns its
   /// DatabaseMessage, and any other exception returns its Message.
   /// </summary>
   public string InsertNewRow_t151artskode( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t151artskode"] == null)
                this.t151artskode_DataSet(ref ds);


           DataRow md_row = ds.Tables["t151artskode"].NewRow();
           ds.Tables["t151artskode"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   public string InsertNewRow_t152avgiftskode( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t152avgiftskode"] == null)
                this.t152avgiftskode_DataSet(ref ds);


           DataRow md_row = ds.Tables["t152avgiftskode"].NewRow();
           ds.Tables["t152avgiftskode"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   public string InsertNewRow_t153objektkode( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t153objektkode"] == null)
                this.t153objektkode_DataSet(ref ds);


           DataRow md_row = ds.Tables["t153objektkode"].NewRow();
           ds.Tables["t153objektkode"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   public string InsertNewRow_t154aktivitetskode( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t154aktivitetskode"] == null)
                this.t154aktivitetskode_DataSet(ref ds);


           DataRow md_row = ds.Tables["t154aktivitetskode"].NewRow();
           ds.Tables["t154aktivitetskode"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   /// <summary>
   /// Opens the next budget revision for a year and period. The database writes run in one
   /// transaction on activeconn. On success the in-memory t245budsjettrevisjon table mirrors the
   /// database, with earlier revisions of that year and period marked laast = 'J' and the new row
   /// added. Returns "OK", or the error text after rolling back and showing the message to the
   /// user.
   /// </summary>
   public string InsertNewRow_t245budsjettrevisjon(ref DataSet ds, string s_aar, string s_periode)
    {
     string s_ErrorMsg = "OK";
     int i_linesAffected = -1;
     int aar = 0;
     int periode = 0;
     
     try
        {
        // The year must be exactly four characters before it is parsed. Any other length throws an
        // exception with an empty message, so the caller gets back an empty string, not "OK".
        if (s_aar.Length != 4) throw new Exception("");
        // Convert.ToInt16 throws on non-numeric text, and on values outside the Int16 range,
        // before any transaction is opened. The catch still calls Rollback in that case.
        aar = Convert.ToInt16(s_aar);
        // The period is only parsed, and its range is never checked here. A null s_periode
        // converts to 0.
        periode = Convert.ToInt16(s_periode);
        // Only years 1900 through 2050 are accepted, for example "2024". "1899" or "2051" is
        // rejected with the UNVALIDYEAR user message.
        if (aar < 1900 || aar > 2050) throw new Exception(cJTApplicationText.GetUserMessage("UNVALIDYEAR"));

        // finner neste revisjon
        int i_rev = cFunctions.GetNextBudgetRevision(activeconn, aar, periode);
        // A return of -1 from GetNextBudgetRevision means no revision number could be chosen. The
        // method stops before BeginTransaction, and the catch still calls Rollback.
        if (i_rev == -1) throw new Exception(cJTApplicationText.GetUserMessage("CANNOTCREATEBUDGETREV"));
	
	    // samme transaction
        activeconn.BeginTransaction();
	    
        // dette er 2', 3' .... revisjon
        if (i_rev != 1)
	        {
            // For revision 2 and later, InsertNewBudgetRevision is called before the new revision
            // row is inserted, with the same connection inside the same transaction. The true
            // argument is passed as shown.
            s_ErrorMsg = cFunctions.InsertNewBudgetRevision(activeconn, aar, periode, i_rev, true);
            // Every step converts a non-"OK" status into an exception. That sends control to the
            // single catch, which rolls back all statements in this transaction.
            if (s_ErrorMsg != "OK") throw new cDBException(s_ErrorMsg);
	            
            // oppdaterer eksisterende revisjon som den 'siste' aktuelle i tidligere
            string ss = "update t245budsjettrevisjon set laast = 'J' where aar = " + aar + " and periode = " + periode +
                        " and rev = " + (i_rev-1);
                        
            // Locks only the directly preceding revision in the database, for example rev 2 when
            // i_rev is 3. Older revisions are assumed to have been locked when their successor was
            // created. The values are ints built by this method, so they are concatenated into the
            // SQL text.
            activeconn.NewUpdateCommand(ss);
            s_ErrorMsg = activeconn.ExecuteUpdateSQL(ref i_linesAffected);
            if (s_ErrorMsg != "OK") throw new cDBException(s_ErrorMsg);
	        }
	    
	    // The counter is reset so the insert reports its own row count, not the update's.
	    i_linesAffected = -1;
	    
	    // koder meg selv først
	    string s_SQLTEXT = "insert into t245budsjettrevisjon (aar, periode, rev) values (" + aar + ", " + periode + ", " + i_rev + ")";
        // The new revision row gets only aar, periode and rev. Navn and laast are left to the
        // database defaults, so the newest revision is not written as locked.
        activeconn.NewInsertCommand(s_SQLTEXT);
        s_ErrorMsg = activeconn.ExecuteInsertSQL(ref i_linesAffected);
        if (s_ErrorMsg != "OK") throw new cDBException(s_ErrorMsg);
	       

        // Creates the table schema when the caller's DataSet does not have it yet. The lock loop
        // below then finds no rows, and only the new row is added.
        if (ds.Tables["t245budsjettrevisjon"] == null)
            this.t245budsjettrevisjon_DataSet(ref ds);


        // In memory, every loaded row for the same year and period is marked locked, not only rev
        // i_rev-1. The rows are matched by string comparison of the boxed values against the
        // parsed ints.
        for (int i = 0; i < ds.Tables["t245budsjettrevisjon"].Rows.Count; i++)
            {
            System.Data.DataRow md_row = ds.Tables["t245budsjettrevisjon"].Rows[i];

            // Rows with DBNull in aar or periode become "" and never match.
            if (md_row["aar"].ToString() == aar.ToString() && md_row["periode"].ToString() == periode.ToString())
                md_row["laast"] = "J";
            }
	    
	    // legger inn egen rad
        System.Data.DataRow md_row_x = ds.Tables["t245budsjettrevisjon"].NewRow();
        // Laast is left null on the new row, so it is the only unlocked revision for this year and
        // period in the table.
        md_row_x["aar"] = aar;
        md_row_x["periode"] = periode;
        md_row_x["rev"] = i_rev;
        ds.Tables["t245budsjettrevisjon"].Rows.Add(md_row_x);
        
        // AcceptChanges makes the locks and the new row count as unchanged. A later adapter update
        // on this table will not send them to the database again, because the SQL above has
        // already written them.
        ds.Tables["t245budsjettrevisjon"].AcceptChanges();

        // Commit runs only after the DataSet has been changed. If Commit throws, the catch rolls
        // back, but the in-memory changes already accepted stay in place.
        activeconn.Commit();
        }
     catch(Exception E)
        {
        // Rollback is called for every failure, including parse and validation errors raised
        // before BeginTransaction.
        activeconn.Rollback();
        // This method shows the error to the user itself, unlike the other InsertNewRow methods,
        // which only return the text.
        cUserMessage.ShowMessage(E.Message);
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   public string InsertNewRow_t248avskrivning( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t248avskrivning"] == null)
                this.t248avskrivning_DataSet(ref ds);


           DataRow md_row = ds.Tables["t248avskrivning"].NewRow();
           ds.Tables["t248avskrivning"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   public string InsertNewRow_t74relasjonskode( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t74relasjonskode"] == null)
                this.t74relasjonskode_DataSet(ref ds);


           DataRow md_row = ds.Tables["t74relasjonskode"].NewRow();
           ds.Tables["t74relasjonskode"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   public string InsertNewRow_t263kvittpunkter( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t263kvittpunkter"] == null)
                this.t263kvittpunkter_DataSet(ref ds);


           DataRow md_row = ds.Tables["t263kvittpunkter"].NewRow();
           ds.Tables["t263kvittpunkter"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   public string InsertNewRow_t265kvittskjemaer( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t265kvittskjemaer"] == null)
                this.t265kvittskjemaer_DataSet(ref ds);


           DataRow md_row = ds.Tables["t265kvittskjemaer"].NewRow();
           ds.Tables["t265kvittskjemaer"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   public string InsertNewRow_t113dok_type( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t113dok_type"] == null)
                this.t113dok_type_DataSet(ref ds);


           DataRow md_row = ds.Tables["t113dok_type"].NewRow();
           ds.Tables["t113dok_type"].Rows.Add(md_row);
        }
     catch (cDBException E)
        {
        s_ErrorMsg = E.JTMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

        public string InsertNewRow_t172nedetidkost(ref DataSet ds)
        {
            // The result is "OK" on success, or else the database or exception message. Callers
            // must compare strings, because nothing is thrown.
            string s_Message = "OK";
            try
            {
                // 09.09.2016 - Fix for index 0 not found
                if (ds.Tables["t172nedetidkost"] == null)
                    t172nedetidkost_DataSet(ref ds);
                // NewRow only takes the table's schema. The row is not part of the table until
                // Rows.Add, and Rows.Add can throw if a constraint is enforced.
                DataRow oRow = ds.Tables["t172nedetidkost"].NewRow();
                // A new cost row starts with "%" in k1 to k10 as a wildcard, so it matches every
                // key until the user narrows it. The other InsertNewRow methods add rows with no
                // values set.
                oRow["k1"] = "%"; oRow["k2"] = "%"; oRow["k3"] = "%"; oRow["k4"] = "%";
                oRow["k5"] = "%"; oRow["k6"] = "%"; oRow["k7"] = "%"; oRow["k8"] = "%";
                oRow["k9"] = "%"; oRow["k10"] = "%"; 
                ds.Tables["t172nedetidkost"].Rows.Add(oRow);
            }
            catch (cDBException d)
            {
                // cDBException carries its own text in DatabaseMessage, which is preferred
                // over Message.
                s_Message = d.JTMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }
            return s_Message;
        }

        public string InsertNewRow_t32lagrings_kode(ref DataSet ds)
        {
            string s_Message = "OK";
            try
            {
                // 09.09.2016 - Fix for index 0 not found
                if (ds.Tables["t32lagrings_kode"] == null)
                    t32lagrings_kode_DataSet(ref ds);
                // The table is created on demand when it has not been loaded yet, because indexing
                // a table that does not exist returns null.
                DataRow oRow = ds.Tables["t32lagrings_kode"].NewRow();
                
                ds.Tables["t32lagrings_kode"].Rows.Add(oRow);
            }
            catch (cDBException d)
            {
                s_Message = d.JTMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }
            return s_Message;
        }

        public string InsertNewRow_t63vedl_holds_kode(ref DataSet ds)
        {
            string s_Message = "OK";
            try
            {
                // 09.09.2016 - Fix for index 0 not found
                if (ds.Tables["t63vedl_holds_kode"] == null)
                    t63vedl_holds_kode_DataSet(ref ds);
                DataRow oRow = ds.Tables["t63vedl_holds_kode"].NewRow();
                
                ds.Tables["t63vedl_holds_kode"].Rows.Add(oRow);
            }
            catch (cDBException d)
            {
                s_Message = d.JTMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }
            return s_Message;
        }

        public string InsertNewRow_t18instans(ref DataSet ds)
        {
            string s_Message = "OK";
            try
            {
                // 09.09.2016 - Fix for index 0 not found
                if (ds.Tables["t18instans"] == null)
                    t18instans_DataSet(ref ds);
                DataRow oRow = ds.Tables["t18instans"].NewRow();
               
                ds.Tables["t18instans"].Rows.Add(oRow);
            }
            catch (cDBException d)
            {
                s_Message = d.JTMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }
            return s_Message;
        }

        private string InsertNewRow_t228arbeidsordre(ref DataSet ds)
        {
            string s_Message = "OK";
            try
            {
                // 09.09.2016 - Fix for index 0 not found
                if (ds.Tables["t228arbeidsordre"] == null)
                    t228arbeidsordre_DataSet(ref ds);
                DataRow oRow = ds.Tables["t228arbeidsordre"].NewRow();
                
                ds.Tables["t228arbeidsordre"].Rows.Add(oRow);
            }
            catch (cDBException d)
            {
                s_Message = d.JTMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }
            return s_Message;
        }

        public string InsertNewRow_kobl_arbordr_omr(ref DataSet ds)
        {
            string s_Message = "OK";
            try
            {
                // 09.09.2016 - Fix for index 0 not found
                if (ds.Tables["kobl_arbordr_omr"] == null)
                    kobl_arbordr_omr_DataSet(ref ds);
                DataRow oRow = ds.Tables["kobl_arbordr_omr"].NewRow();
                
                ds.Tables["kobl_arbordr_omr"].Rows.Add(oRow);
            }
            catch (cDBException d)
            {
                s_Message = d.JTMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }
            return s_Message;
        }

        public string InsertNewRow_t149firma(ref DataSet ds)
        {
            string s_Message = "OK";
            try
            {
                // 09.09.2016 - Fix for index 0 not found
                if (ds.Tables["t149firma"] == null)
                    t149firma_DataSet(ref ds);
                DataRow oRow = ds.Tables["t149firma"].NewRow();
                
                ds.Tables["t149firma"].Rows.Add(oRow);
            }
            catch (cDBException d)
            {
                s_Message = d.JTMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }
            return s_Message;
        }

        protected override void CreateDataSet()
        {
            try
            {
                ds_object = new DataSet();
                string s_categoryvalue = s_category;
                // Every category that starts with "KODE_UTYP" shares one equipment-type
                // master/detail layout, so the value is folded to "KODE_UTYPM" before the switch.
                // The original s_category is left unchanged.
                if (s_categoryvalue.StartsWith("KODE_UTYP"))
                    s_categoryvalue = "KODE_UTYPM";

                switch (s_categoryvalue)
                {
                    case "KODE_ANSV": /* JOBBKATEGORI */
                        t23jobb_kategori_DataSet(ref this.ds_object);
                        break;


                    case "KODE_SJAKONF": /* Fagdata sja-konf kodetabell */
                        t239sja_konf_DataSet(ref this.ds_object);
                        break;

                    case "KODE_ARSAK": /* ARSAK */
                        t124arsak_DataSet(ref this.ds_object);
                        break;

                    case "KODE_OMS": /* OMSTENDIGHETER */
                        t123omstendighet_DataSet(ref this.ds_object);
                        break;

                    case "KODE_JOBSP": /* JOBBSPESIFIKASJONER */
                        t220jobbspes_kode_DataSet(ref this.ds_object);
                        break;

                    case "KODE_KLASS": /* KLASSIFISERING */
                        t127klassifisering_DataSet(ref this.ds_object);
                        break;

                    case "KODE_LEV": /* Leverand¿rer */
                        t33leverandor_DataSet(ref this.ds_object);
                        break;

                    case "KODE_PERSK": /* PERSONELL KATEGORI */
                        t41personell_kategori_DataSet(ref this.ds_object);
                        break;

                    case "KODE_T268PERSONSIKKERHET":
                        t268personsikkerhet_DataSet(ref this.ds_object);
                        break;

                    case "KODE_PERS": /* PERSONELL */
                        t146person_DataSet(ref this.ds_object);
                        // A new cRelTables is made on each build. RefreshDataset later reads its
                        // Select_t227person_kurs, so KODE_PERS has to be built before it is
                        // refreshed.
                        this.oRelTables = new cRelTables(activeconn);
                        this.oRelTables.t227person_kurs_DataSet(ref this.ds_object);
                        // Parent and child keys must match in count and type. Here both are
                        // (firma_k, person_k), in that order.
                        DataColumn[] pk_t146person = new DataColumn[] { this.ds_object.Tables["t146person"].Columns["firma_k"]
                                                                        , this.ds_object.Tables["t146person"].Columns["person_k"] };
                        DataColumn[] pk_t227person_kurs = new DataColumn[] { this.ds_object.Tables["t227person_kurs"].Columns["firma_k"]
                                                                              , this.ds_object.Tables["t227person_kurs"].Columns["person_k"] };
                        DataRelation rel_t146t227 = new DataRelation("PERSON_QUAL", pk_t146person, pk_t227person_kurs);
                        this.ds_object.Relations.Add(rel_t146t227);
                        // Relations are added without foreign-key checks, because course rows may
                        // point at people the person query did not load. Adding the relation still
                        // creates a unique constraint on (firma_k, person_k) in t146person.
                        this.ds_object.EnforceConstraints = false;
                        break;

                    case "KODE_TEMA": /* TEMA */
                        t148tema_DataSet(ref this.ds_object);
                        break;

                    case "KODE_KONTO": /* KONTO */
                        t154aktivitetskode_DataSet(ref this.ds_object);
                        this.oRelTables = new cRelTables(activeconn);
                        this.oRelTables.t252person_konto_DataSet(ref this.ds_object);
                        System.Data.DataColumn[] PK = null;
                        System.Data.DataColumn[] FK = null;
                        // The same activity-code table also serves KODE_OAKT, but only KODE_KONTO
                        // links person rows to it through "konto".
                        PK = new DataColumn[] { this.ds_object.Tables["t154aktivitetskode"].Columns["kode"] };
                        FK = new System.Data.DataColumn[] { this.ds_object.Tables["t252person_konto"].Columns["konto"] };
                        System.Data.DataRelation rel4 = new System.Data.DataRelation("KODE_KONTOPERS", PK, FK);
                        this.ds_object.Relations.Add(rel4);
                        // Checks are turned off so that person/account links whose account code is
                        // not in t154aktivitetskode do not fail the load.
                        this.ds_object.EnforceConstraints = false;
                        break;

                    case "KODE_OART": /* ARTER */
                        t151artskode_DataSet(ref this.ds_object);
                        t186art_avg_DataSet(ref this.ds_object);
                        DataColumn[] pk_arter = new DataColumn[] { this.ds_object.Tables["t151artskode"].Columns["kode"] };
                        DataColumn[] fk_avg = new DataColumn[] { this.ds_object.Tables["t186art_avg"].Columns["art"] };
                        DataRelation rel_arter = new DataRelation("KODE_AREL", pk_arter, fk_avg);
                        this.ds_object.Relations.Add(rel_arter);
                        this.ds_object.EnforceConstraints = false;
                        break;

                    case "KODE_OAVG": /* AVGIFTER */
                        t152avgiftskode_DataSet(ref this.ds_object);
                        break;

                    case "KODE_OOBJ": /* OBJEKTER konto */
                        t153objektkode_DataSet(ref this.ds_object);
                        break;

                    // Cost objects and account objects share the t153objektkode layout.
                    case "KODE_KOSTN": /* OBJEKTER kostnad */
                        t153objektkode_DataSet(ref this.ds_object);
                        break;

                    case "KODE_OAKT": /* AKTIVITETER */
                        t154aktivitetskode_DataSet(ref this.ds_object);
                        break;

                    case "KODE_PROSJ": /* PROSJEKT */
                        t112dok_prosjekt_DataSet(ref this.ds_object);
                        break;

                    case "KODE_BUD": /* BUDSJETTREVISJON */
                        t245budsjettrevisjon_DataSet(ref this.ds_object);
                        break;

                    case "KODE_AVSKR": /* AVSKRIVNING */
                        t248avskrivning_DataSet(ref this.ds_object);
                        break;

                    case "KODE_RELKODE": /* RELASJONSKODER */
                        t74relasjonskode_DataSet(ref this.ds_object);
                        break;

                    case "KODE_KVITT": /* KvitteringsPunkter */
                        t263kvittpunkter_DataSet(ref this.ds_object);
                        break;
                    case "KODE_KVSKJ": /* KvitteringsSkjemaer */
                        t265kvittskjemaer_DataSet(ref this.ds_object);
                        t263kvittpunkter_DataSet(ref this.ds_object);
                        // Checklist forms own their receipt points through "kategori". The form
                        // table is loaded first so that it is the parent.
                        DataColumn[] pk_t265 = new DataColumn[] { this.ds_object.Tables["t265kvittskjemaer"].Columns["kategori"] };
                        DataColumn[] fk_t263 = new DataColumn[] { this.ds_object.Tables["t263kvittpunkter"].Columns["kategori"] };
                        DataRelation rel_t263 = new DataRelation("KODE_KVITT", pk_t265, fk_t263);
                        this.ds_object.Relations.Add(rel_t263);
                        this.ds_object.EnforceConstraints = false;
                        break;

                    case "KODE_DOKTYP":
                        t113dok_type_DataSet(ref this.ds_object);
                        break;

                    case "KODE_NEDEKOST":
                        t172nedetidkost_DataSet(ref this.ds_object);
                        break;

                    case "KODE_LAGRING":
                        t32lagrings_kode_DataSet(ref this.ds_object);
                        break;

                    case "KODE_VEDLHOLDSKODE":
                        t63vedl_holds_kode_DataSet(ref this.ds_object);
                        break;

                    case "KODE_INSTANS":
                        t18instans_DataSet(ref this.ds_object);
                        break;

                    case "KODE_UTYPM":
                        t77utstyr_type_DataSet(ref this.ds_object);
                        this.oRelTables = new cRelTables(activeconn);
                        this.oRelTables.t136tekn_type_DataSet(ref this.ds_object);
                        // Equipment types and technical types are joined on the pair (utstyr_k,
                        // kategori). A detail row whose kategori differs from its parent's is not
                        // linked.
                        DataColumn[] utpk = new DataColumn[] { this.ds_object.Tables["t77utstyr_type"].Columns["utstyr_k"],
                                                                this.ds_object.Tables["t77utstyr_type"].Columns["kategori"] 
                                                             };
                        DataColumn[] utfk = new DataColumn[] { this.ds_object.Tables["t136tekn_type"].Columns["utstyr_k"],
                                                                this.ds_object.Tables["t136tekn_type"].Columns["kategori"] 
                                                             };
                        DataRelation rel_utstyr = new DataRelation("KODE_UTYPD", utpk, utfk);
                        this.ds_object.Relations.Add(rel_utstyr);
                        this.ds_object.EnforceConstraints = false;
                        break;

                    case "KODE_ARBOR":
                        t228arbeidsordre_DataSet(ref this.ds_object);
                        break;

                    case "KODE_KOBL":
                        kobl_arbordr_omr_DataSet(ref this.ds_object);
                        break;

                    case "KODE_FIRMA":
                        t149firma_DataSet(ref this.ds_object);
                        // Loading t146person here loads it for every company. The KODE_FIRMAD
                        // relation groups people by firma_k, which is a different key from the
                        // two-column one used under KODE_PERS.
                        t146person_DataSet(ref this.ds_object);
                        DataColumn[] pk_t149firma = new DataColumn[] { this.ds_object.Tables["t149firma"].Columns["firma_k"] };
                        DataColumn[] fk_t146person = new DataColumn[] { this.ds_object.Tables["t146person"].Columns["firma_k"] };
                        DataRelation rel_fd = new DataRelation("KODE_FIRMAD", pk_t149firma, fk_t146person);
                        this.ds_object.Relations.Add(rel_fd);
                        this.ds_object.EnforceConstraints = false;
                        break;

                    case "KODE_FS":
                        cUserQuery.CreateUsrQryDataSet(ref this.ds_object);
                        cUserQuery.AddFieldsTable(ref this.ds_object);
                        // The fields table is linked to saved user queries by the three-part key
                        // (indeks, brukerid, kategori). All three are needed to match one query.
                        DataColumn[] pk_brukersporringfelter = new DataColumn[] { this.ds_object.Tables["brukersporringer"].Columns["indeks"]
                                                                                , this.ds_object.Tables["brukersporringer"].Columns["brukerid"]
                                                                                , this.ds_object.Tables["brukersporringer"].Columns["kategori"] };
                        DataColumn[] fk_felter = new DataColumn[] { this.ds_object.Tables["fields"].Columns["indeks"]
                                                                  , this.ds_object.Tables["fields"].Columns["brukerid"]
                                                                  , this.ds_object.Tables["fields"].Columns["kategori"] };
                        DataRelation rel_fs = new DataRelation("KODE_FSDET", pk_brukersporringfelter, fk_felter);
                        this.ds_object.Relations.Add(rel_fs);
                        this.ds_object.EnforceConstraints = false;
                        break;

                    case "KODE_BESL":
                        cAnalysisGraphics.t182rcm_besltre_DataSet(ref ds_object, "t182rcm_besltre");
                        break;

                    case "KODE_RISK":
                        cAnalysisGraphics.t178rcm_risikokonf_DataSet(ref ds_object, "t178rcm_risikokonf");
                        break;

                    case "KODE_RKON":
                        cAnalysisGraphics.t179rcm_konskonf_DataSet(ref ds_object, "t179rcm_konskonf");
                        break;

                    case "KODE_RSAN":
                        cAnalysisGraphics.t180rcm_sannskonf_DataSet(ref ds_object, "t180rcm_sannskonf");
                        break;

                    case "KODE_RKAR":
                        cAnalysisGraphics.t181rcm_risikokar_DataSet(ref ds_object, "t181rcm_risikokar");
                        break;

                    case "KODE_RKAT":
                        cAnalysis.t233analysekategori_DataSet(ref ds_object, "t233analysekategori");
                        break;

                    // These categories build nothing and leave an empty DataSet.
                    case "KODE_KPI":
                        break;

                    case "KODE_DL":
                        break;

                    //--------------------------------------------------------
                    // Generic parts for code lists with identitical structure
                    // Do not requier specific properties -> generic case
                    default: // for validation against codetables
                        // Any other category goes to the shared code-table loader, with the
                        // "KODE_" prefix stripped and the rest lowercased, so "KODE_XYZ" loads
                        // table "xyz". Substring(0, 5) throws on a value shorter than five
                        // characters, and the outer catch then leaves ds_object null. Categories
                        // that lack the prefix leave an empty DataSet.
                        if (s_categoryvalue.Substring(0, 5).ToUpper() == "KODE_")
                        {
                            this.codetable_DataSet(ref this.ds_object, s_categoryvalue.Substring(5).ToLower());
                        }
                        break;
                }
            }
            catch (Exception)
            {
                // A failure in any loader, or a missing table or column while a relation is being
                // built, leaves ds_object null rather than half-built. Callers must check for null
                // before they use it.
                this.ds_object = null;
            }
        }

          /// <summary>
        /// This is the classification code layout: key viktig_k plus the six language descriptions
        /// and nothing else.
        /// </summary>
        private void t127klassifisering_DataSet(ref DataSet ds_object)
        {
            try //VIKTIG'T kode som brukes übrallderFDV (Viktighet, klassifisering)
            {
                DataTable dt_kodetablle = new DataTable("t127klassifisering");
                dt_kodetablle.Columns.Add(new DataColumn("viktig_k", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
                ds_object.Tables.Add(dt_kodetablle);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// This is the job specification code layout. The trailing prosj_ref column holds a project
        /// reference of the same name as in t112dok_prosjekt.
        /// </summary>
        private void t220jobbspes_kode_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt_kodetablle = new DataTable("t220jobbspes_kode");
                dt_kodetablle.Columns.Add(new DataColumn("kode", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("prosj_ref", typeof(string)));
                ds_object.Tables.Add(dt_kodetablle);

            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// indeks is typed int, so it sorts numerically. status is kept as a string.
        /// </summary>
        private void t23jobb_kategori_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt_kodetabell = new DataTable("t23jobb_kategori");
                dt_kodetabell.Columns.Add(new DataColumn("jobbkat_k", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("status", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("indeks", typeof(int)));

                ds_object.Tables.Add(dt_kodetabell);

            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// The key sjapkt_nr is an integer, unlike the string keys of the other code tables. A
        /// separate sja_beskrivelse column follows the language descriptions.
        /// </summary>
        private void t239sja_konf_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt_kodetablle = new DataTable("t239sja_konf");

                dt_kodetablle.Columns.Add(new DataColumn("sjapkt_nr", typeof(int)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("sja_beskrivelse", typeof(string)));

                ds_object.Tables.Add(dt_kodetablle);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// This has the same shape as t123omstendighet: a string key, six descriptions, and
        /// status_k.
        /// </summary>
        private void t124arsak_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt_kodetablle = new DataTable("t124arsak");

                dt_kodetablle.Columns.Add(new DataColumn("arsak_k", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("status_k", typeof(string)));

                ds_object.Tables.Add(dt_kodetablle);

            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// This mirrors t124arsak, with omstendig_k as the key.
        /// </summary>
        private void t123omstendighet_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt_kodetablle = new DataTable("t123omstendighet");

                dt_kodetablle.Columns.Add(new DataColumn("omstendig_k", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("status_k", typeof(string)));

                ds_object.Tables.Add(dt_kodetablle);

            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// This is the smallest layout here: only a key and a single text column, with no language
        /// variants.
        /// </summary>
        private void t148tema_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt_kodetablle = new DataTable("t148tema");

                dt_kodetablle.Columns.Add(new DataColumn("tema_k", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("tema_t", typeof(string)));

                ds_object.Tables.Add(dt_kodetablle);

            }
            catch (Exception e)
            {
            }
        }

    /// <summary>
    /// Builds the empty in-memory schema for t151artskode and adds it to the caller's DataSet. Any
    /// exception is swallowed. A DataSet that already holds a table with this name keeps the old
    /// table and gets no new one.
    /// </summary>
    private void t151artskode_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t151artskode");
	 
		//Create four typed columns in the DataTable.
		table.Columns.Add(new DataColumn("kode", typeof(string)));
		table.Columns.Add(new DataColumn("navn", typeof(string)));
		table.Columns.Add(new DataColumn("skjult_kode", typeof(string)));
		table.Columns.Add(new DataColumn("arts_rel", typeof(string)));
  
        //-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

    /// <summary>
    /// Empty two-column schema for t186art_avg. Errors are swallowed, so when the add fails the
    /// DataSet simply lacks the table.
    /// </summary>
    private void t186art_avg_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t186art_avg");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("art", typeof(string)));
		table.Columns.Add(new DataColumn("avgift", typeof(string)));

		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

    /// <summary>
    /// Empty schema for t152avgiftskode. Sats_belop is typed Double, so values assigned to it must
    /// convert to a number or the row assignment throws.
    /// </summary>
    private void t152avgiftskode_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t152avgiftskode");
	 
		//Create four typed columns in the DataTable.
		table.Columns.Add(new DataColumn("kode", typeof(string)));
		table.Columns.Add(new DataColumn("navn", typeof(string)));
		table.Columns.Add(new DataColumn("avg_type", typeof(string)));
		table.Columns.Add(new DataColumn("sats_belop", typeof(Double)));
		
		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

    /// <summary>
    /// Empty schema for t153objektkode. Aar is Int32, which matches the integer years used
    /// elsewhere in this class.
    /// </summary>
    private void t153objektkode_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t153objektkode");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("kode", typeof(string)));
		table.Columns.Add(new DataColumn("navn", typeof(string)));
		table.Columns.Add(new DataColumn("omrade_k", typeof(string)));
		table.Columns.Add(new DataColumn("gruppe_k", typeof(string)));
		table.Columns.Add(new DataColumn("aar", typeof(Int32)));
		
		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

    private void t154aktivitetskode_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t154aktivitetskode");
	 
		//Create four typed columns in the DataTable.
		table.Columns.Add(new DataColumn("kode", typeof(string)));
		table.Columns.Add(new DataColumn("navn", typeof(string)));
		table.Columns.Add(new DataColumn("firma_k", typeof(string)));
		table.Columns.Add(new DataColumn("person_k", typeof(string)));
		
		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

   /// <summary>
   /// Empty schema for t245budsjettrevisjon. InsertNewRow_t245budsjettrevisjon relies on the column
   /// names aar, periode, rev and laast, and laast holds 'J' when the revision is locked.
   /// </summary>
   private void t245budsjettrevisjon_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t245budsjettrevisjon");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("aar", typeof(Int32)));
		table.Columns.Add(new DataColumn("periode", typeof(Int32)));
		table.Columns.Add(new DataColumn("rev", typeof(Int32)));
		table.Columns.Add(new DataColumn("navn", typeof(string)));
		table.Columns.Add(new DataColumn("laast", typeof(string)));
		
		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

   private void t248avskrivning_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t248avskrivning");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("kode", typeof(string)));
		table.Columns.Add(new DataColumn("navn", typeof(string)));
		
		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

   private void t74relasjonskode_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t74relasjonskode");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("kode", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
		
		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

   private void t263kvittpunkter_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t263kvittpunkter");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("kategori", typeof(string)));
		// Indeks is the only non-string column in this table.
		table.Columns.Add(new DataColumn("indeks", typeof(Int32)));
		table.Columns.Add(new DataColumn("kvittype", typeof(string)));
		table.Columns.Add(new DataColumn("ledetekst_no", typeof(string)));
		table.Columns.Add(new DataColumn("ledetekst_en", typeof(string)));
		table.Columns.Add(new DataColumn("ledetekst_se", typeof(string)));
		table.Columns.Add(new DataColumn("ledetekst_de", typeof(string)));
		table.Columns.Add(new DataColumn("ledetekst_es", typeof(string)));
		table.Columns.Add(new DataColumn("ledetekst_fr", typeof(string)));
		table.Columns.Add(new DataColumn("godkjenn_utf", typeof(string)));
		table.Columns.Add(new DataColumn("godkjenn_lukk", typeof(string)));
		
		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

   private void t265kvittskjemaer_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t265kvittskjemaer");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("kategori", typeof(string)));
		table.Columns.Add(new DataColumn("ledetekst_no", typeof(string)));
		table.Columns.Add(new DataColumn("ledetekst_en", typeof(string)));
		table.Columns.Add(new DataColumn("ledetekst_se", typeof(string)));
		table.Columns.Add(new DataColumn("ledetekst_de", typeof(string)));
		table.Columns.Add(new DataColumn("ledetekst_es", typeof(string)));
		table.Columns.Add(new DataColumn("ledetekst_fr", typeof(string)));
		table.Columns.Add(new DataColumn("godkjenn_utf", typeof(string)));
		table.Columns.Add(new DataColumn("godkjenn_lukk", typeof(string)));
		table.Columns.Add(new DataColumn("skjematype", typeof(string)));

		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

   private void t113dok_type_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t113dok_type");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("kode", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
		table.Columns.Add(new DataColumn("type_start", typeof(string)));
		table.Columns.Add(new DataColumn("type_ext", typeof(string)));
		
		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

   private void t172nedetidkost_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t172nedetidkost");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("kategori", typeof(string)));
		table.Columns.Add(new DataColumn("k1", typeof(string)));
		table.Columns.Add(new DataColumn("k2", typeof(string)));
		table.Columns.Add(new DataColumn("k3", typeof(string)));
		table.Columns.Add(new DataColumn("k4", typeof(string)));
		table.Columns.Add(new DataColumn("k5", typeof(string)));
		table.Columns.Add(new DataColumn("k6", typeof(string)));
		table.Columns.Add(new DataColumn("k7", typeof(string)));
		table.Columns.Add(new DataColumn("k8", typeof(string)));
		table.Columns.Add(new DataColumn("k9", typeof(string)));
		table.Columns.Add(new DataColumn("k10", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
		// The four timepris columns are Double. All k1 to k10 code columns are strings.
		table.Columns.Add(new DataColumn("timepris1", typeof(Double)));
		table.Columns.Add(new DataColumn("timepris2", typeof(Double)));
		table.Columns.Add(new DataColumn("timepris3", typeof(Double)));
		table.Columns.Add(new DataColumn("timepris4", typeof(Double)));
		
		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

    private void t32lagrings_kode_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t32lagrings_kode");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("lagring_k", typeof(string)));
		table.Columns.Add(new DataColumn("type", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));

		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

    private void t63vedl_holds_kode_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t63vedl_holds_kode");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("vedlhold_k", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
		
		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

    private void t18instans_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t18instans");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("inst_k", typeof(string)));
		table.Columns.Add(new DataColumn("instnavn", typeof(string)));
		table.Columns.Add(new DataColumn("refpers", typeof(string)));
		table.Columns.Add(new DataColumn("adr_t1", typeof(string)));
		table.Columns.Add(new DataColumn("adr_t2", typeof(string)));
		table.Columns.Add(new DataColumn("adr_t3", typeof(string)));
		table.Columns.Add(new DataColumn("adr_t4", typeof(string)));
		table.Columns.Add(new DataColumn("telefon", typeof(string)));
		table.Columns.Add(new DataColumn("telefax", typeof(string)));
		table.Columns.Add(new DataColumn("telex", typeof(string)));
		table.Columns.Add(new DataColumn("mobil_tlf", typeof(string)));
		table.Columns.Add(new DataColumn("instinfo_t", typeof(string)));
		
		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

    private void t228arbeidsordre_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t228arbeidsordre");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("kode", typeof(string)));
        table.Columns.Add(new DataColumn("status", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
		table.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));

		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

    /// <summary>
    /// Empty schema for kobl_arbordr_omr. Objectid is Int32, and the work-order number is a string.
    /// </summary>
    private void kobl_arbordr_omr_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("kobl_arbordr_omr");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("agresso_arbordrenr", typeof(string)));
		table.Columns.Add(new DataColumn("objectid", typeof(Int32)));
		
		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

	/// <summary>
	/// This builder is public, unlike the other table builders here, so callers outside the class
	/// can create the t149firma schema directly.
	/// </summary>
	public void t149firma_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t149firma");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("firma_k", typeof(string)));
		table.Columns.Add(new DataColumn("firma_navn", typeof(string)));
		table.Columns.Add(new DataColumn("firma_t", typeof(string)));
        table.Columns.Add(new DataColumn("telefon", typeof(string)));
        table.Columns.Add(new DataColumn("web_adresse", typeof(string)));
        table.Columns.Add(new DataColumn("telefax", typeof(string)));
        table.Columns.Add(new DataColumn("postnr", typeof(string)));
        table.Columns.Add(new DataColumn("poststed", typeof(string)));
        table.Columns.Add(new DataColumn("land", typeof(string)));
        table.Columns.Add(new DataColumn("besoksadr", typeof(string)));
        table.Columns.Add(new DataColumn("kundenr", typeof(string)));
        table.Columns.Add(new DataColumn("merknad", typeof(string)));

		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

}
}
