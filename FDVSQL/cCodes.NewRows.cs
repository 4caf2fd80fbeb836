/*
 * Builds empty, typed in-memory DataTable schemas for a set of code and register tables, and adds
 * blank rows to them on request. Each InsertNewRow method checks whether the DataSet already holds
 * its table, calls the matching *_DataSet builder when it does not, then appends one new row and
 * returns "OK" or an error message instead of throwing. The table name string passed to each
 * builder is the same key the InsertNewRow methods use to look the table up, so the two must stay
 * identical. InsertNewRow_t245budsjettrevisjon differs from the rest: it validates input and
 * writes a new budget revision to the database through activeconn inside one transaction. It then
 * mirrors the result into the DataSet.
 */
using System;
using System.Data;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;


namespace FDVSQL
{
    public partial class cCodes : cObject
    {
    /// <summary>
    /// Adds an empty "t151artskode" table of four string columns to ds_object; if ds_object is
    /// null, or already has a table with this name, the Add throws and the empty catch swallows it,
    /// so the caller gets no signal and the DataSet keeps whatever table it had.
    /// </summary>
    private void t151artskode_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        // This name is the key that InsertNewRow_t151artskode looks up with
        // ds.Tables["t151artskode"]; renaming it here alone makes that lookup return null.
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
    /// Adds an empty "t186art_avg" table with two string columns; errors are swallowed as in the
    /// other builders.
    /// </summary>
    private void t186art_avg_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t186art_avg");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("art", typeof(string)));
		// avgift is held as text here, while the amount column in t152avgiftskode is typed Double.
		table.Columns.Add(new DataColumn("avgift", typeof(string)));

		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

    /// <summary>
    /// Adds an empty "t152avgiftskode" table; three text columns and one numeric column. Any
    /// exception is caught and ignored.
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
		// Because sats_belop is typed Double, assigning a value the column cannot convert to
		// double throws when the cell is set, not when the row is saved.
		table.Columns.Add(new DataColumn("sats_belop", typeof(Double)));
		
		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}
	
    /// <summary>
    /// Adds an empty "t153objektkode" table; four text columns plus an integer year column.
    /// Failures are caught and ignored.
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
		// aar is Int32, so it holds DBNull until set and rejects text that is not a whole number.
		table.Columns.Add(new DataColumn("aar", typeof(Int32)));
		
		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}
	
    /// <summary>
    /// Adds an empty "t154aktivitetskode" table of four string columns; exceptions are swallowed.
    /// </summary>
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
   /// Adds the empty "t245budsjettrevisjon" schema that InsertNewRow_t245budsjettrevisjon fills
   /// when the DataSet lacks the table; column names must match the ones that method writes.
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
		// laast is the text column that InsertNewRow_t245budsjettrevisjon sets to "J" on earlier
		// revisions of a year and period.
		table.Columns.Add(new DataColumn("laast", typeof(string)));
		
		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}
	
   /// <summary>
   /// Adds an empty "t248avskrivning" table with just a code and a name column.
   /// </summary>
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
	
   /// <summary>
   /// Adds an empty "t74relasjonskode" table: a code plus six description columns, one per language
   /// suffix.
   /// </summary>
   private void t74relasjonskode_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t74relasjonskode");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("kode", typeof(string)));
		// The beskrivelse_* suffixes repeat across several builders in this class (t113, t228,
		// t32, t63), so a new language would need a column in each.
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
   /// Adds an empty "t263kvittpunkter" table with category, integer index, type, six per-language
   /// prompt texts and two godkjenn columns.
   /// </summary>
   private void t263kvittpunkter_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("t263kvittpunkter");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("kategori", typeof(string)));
		// indeks is the only numeric column in this table.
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
	
   /// <summary>
   /// Adds an empty "t265kvittskjemaer" table; it shares category, prompt and godkjenn columns with
   /// t263kvittpunkter but has no indeks and adds skjematype.
   /// </summary>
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
		// skjematype is the column t263kvittpunkter does not have.
		table.Columns.Add(new DataColumn("skjematype", typeof(string)));

		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}
    
   /// <summary>
   /// Adds an empty "t113dok_type" table: code, six language descriptions and two text columns
   /// type_start and type_ext.
   /// </summary>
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
		// type_start and type_ext are plain strings; nothing in this class parses them.
		table.Columns.Add(new DataColumn("type_start", typeof(string)));
		table.Columns.Add(new DataColumn("type_ext", typeof(string)));
		
		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}
	
   /// <summary>
   /// Adds an empty "t172nedetidkost" table with a category, ten text columns k1 to k10, six
   /// language descriptions and four Double hourly price columns, twenty-one columns in total.
   /// </summary>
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
		// The four timepris columns are Double, so assigned values must be convertible to double.
		table.Columns.Add(new DataColumn("timepris1", typeof(Double)));
		table.Columns.Add(new DataColumn("timepris2", typeof(Double)));
		table.Columns.Add(new DataColumn("timepris3", typeof(Double)));
		table.Columns.Add(new DataColumn("timepris4", typeof(Double)));
		
		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}

    /// <summary>
    /// Adds an empty "t32lagrings_kode" table whose code column is named lagring_k rather than
    /// kode, plus a type and six descriptions.
    /// </summary>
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
	
    /// <summary>
    /// Adds an empty "t63vedl_holds_kode" table keyed by vedlhold_k, with six language
    /// descriptions.
    /// </summary>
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
	
    /// <summary>
    /// Adds an empty "t18instans" table of twelve string columns, including four address lines and
    /// several phone fields.
    /// </summary>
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

    /// <summary>
    /// Adds an empty "t228arbeidsordre" table: code, status and six language descriptions, all
    /// text.
    /// </summary>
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
    /// Adds an empty "kobl_arbordr_omr" table with one text column and one Int32 objectid column.
    /// </summary>
    private void kobl_arbordr_omr_DataSet(ref DataSet ds_object)
	{
	  try
	    {
        DataTable table = new DataTable("kobl_arbordr_omr");
	 
		//Create typed columns in the DataTable.
		table.Columns.Add(new DataColumn("agresso_arbordrenr", typeof(string)));
		// objectid is Int32, so non-numeric values are rejected when assigned.
		table.Columns.Add(new DataColumn("objectid", typeof(Int32)));
		
		//-Add table into DataSet
		ds_object.Tables.Add(table);
	    }
	  catch (Exception) {}
	}
	
	/// <summary>
	/// Public, unlike the other builders, so code outside this class can add the "t149firma"
	/// schema; it has twelve text columns and swallows errors the same way.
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


   /// <summary>
   /// Generic variant: when s_tablename is missing from ds it asks codetable_DataSet to build it,
   /// then appends one blank row; returns "OK" on success, otherwise the exception message.
   /// </summary>
   private string InsertNewRow_codetable( ref DataSet ds, string s_tablename)
    {
     // Callers test the return value against "OK"; any other value is an error text.
     string s_ErrorMsg = "OK";
     
     // If ds is null, or the builder leaves no table under this name, the indexer returns null and
     // NewRow throws; the second catch then turns that into the returned message.
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables[s_tablename] == null)
                this.codetable_DataSet(ref ds, s_tablename);


           // NewRow only creates a detached row with the table's schema; it joins the table, in
           // the Added state with empty cells, only at Rows.Add.
           DataRow md_row = ds.Tables[s_tablename].NewRow();
           ds.Tables[s_tablename].Rows.Add(md_row);
        }
     catch (DatabaseException E)
        {
        // DatabaseException must be caught before Exception, as C# rejects a specific catch after
        // a more general one; here its DatabaseMessage is returned instead of Message.
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }
    
   /// <summary>
   /// Same pattern for "t77utstyr_type", but the new row gets a preset category before it is added.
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
           
                // Set before Rows.Add so the row enters the table already holding "U"; if the
                // built schema lacks a kategori column this throws and the message is returned.
                md_row["kategori"] = "U";
                
           ds.Tables["t77utstyr_type"].Rows.Add(md_row);
        }
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   /// <summary>
   /// Appends a blank row to "t41personell_kategori", building the table first when absent; returns
   /// "OK" or the error text.
   /// </summary>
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   /// <summary>
   /// Same add-blank-row pattern for "t33leverandor".
   /// </summary>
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   /// <summary>
   /// Same add-blank-row pattern for "t127klassifisering".
   /// </summary>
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   /// <summary>
   /// Same add-blank-row pattern for "t268personsikkerhet".
   /// </summary>
   private string InsertNewRow_t268personsikkerhet( ref DataSet ds)
    {
     string s_ErrorMsg = "OK";
     
     try
        {
        // primary key columnen oppdateres automatisk av databasen
           if (ds.Tables["t268personsikkerhet"] == null)
                this.t268personsikkerhet_DataSet(ref ds);


           DataRow md_row = ds.Tables["t268personsikkerhet"].NewRow();
           ds.Tables["t268personsikkerhet"].Rows.Add(md_row);
        }
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

    /// <summary>
    /// Same pattern for "t146person"; the builder call without this. behaves identically.
    /// </summary>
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

    /// <summary>
    /// Same add-blank-row pattern for "t220jobbspes_kode".
    /// </summary>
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }
    
    /// <summary>
    /// Same add-blank-row pattern for "t123omstendighet".
    /// </summary>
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }
    
    
    /// <summary>
    /// Same add-blank-row pattern for "t124arsak".
    /// </summary>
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

    /// <summary>
    /// Public add-blank-row method for "t23jobb_kategori"; builds the table when the DataSet lacks
    /// it.
    /// </summary>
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

    /// <summary>
    /// Public add-blank-row method for "t239sja_konf".
    /// </summary>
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }
    
   /// <summary>
   /// Public add-blank-row method for "t148tema".
   /// </summary>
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }
    
   /// <summary>
   /// Public; pairs with t151artskode_DataSet above, so the row gets the four string columns
   /// defined there, all empty.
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }
   
   /// <summary>
   /// Public; the new row's sats_belop starts empty and must be set to a value convertible to
   /// double.
   /// </summary>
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   /// <summary>
   /// Public; adds a blank row to the t153objektkode schema above, with aar left unset.
   /// </summary>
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   /// <summary>
   /// Public; adds a blank row to the t154aktivitetskode schema above.
   /// </summary>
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   /// <summary>
   /// Creates the next budget revision for a year and period: validates input, gets the next
   /// revision number, writes to the database in one transaction, then mirrors the result in ds.
   /// For s_aar "2024", s_periode "3" and a next revision of 3, it inserts the revision through
   /// cFunctions, sets laast = 'J' on revision 2 and inserts the row (2024, 3, 3).
   /// </summary>
   public string InsertNewRow_t245budsjettrevisjon(ref DataSet ds, string s_aar, string s_periode)
    {
     string s_ErrorMsg = "OK";
     // Receives the affected-row count from the Execute*SQL calls through ref.
     int i_linesAffected = -1;
     int aar = 0;
     int periode = 0;
     
     try
        {
        // Only a four-character year gets past this check; anything else goes to the catch.
        if (s_aar.Length != 4) throw new Exception("");
        // Convert.ToInt16 throws on text that is not a number or does not fit in 16 bits, so a
        // period above 32767 also fails here.
        aar = Convert.ToInt16(s_aar);
        periode = Convert.ToInt16(s_periode);
        // Accepted years run from 1900 to 2050 inclusive; outside that the user sees the
        // UNVALIDYEAR text.
        if (aar < 1900 || aar > 2050) throw new Exception(cJTApplicationText.GetUserMessage("UNVALIDYEAR"));

        // finner neste revisjon
        int i_rev = cFunctions.GetNextBudgetRevision(activeconn, aar, periode);
        // A result of -1 from GetNextBudgetRevision means no revision can be made, and the method
        // stops before any transaction begins.
        if (i_rev == -1) throw new Exception(cJTApplicationText.GetUserMessage("CANNOTCREATEBUDGETREV"));
	
	    // samme transaction
        activeconn.BeginTransaction();
	    
        // dette er 2', 3' .... revisjon
        if (i_rev != 1)
	        {
            // From the BeginTransaction above until Commit, every failing step throws, and the
            // catch rolls back. When i_rev is 1 this block is skipped, as there is no earlier
            // revision to lock.
            s_ErrorMsg = cFunctions.InsertNewBudgetRevision(activeconn, aar, periode, i_rev, true);
            // The helper returns "OK" or an error text; anything else is rethrown so the
            // transaction is rolled back.
            if (s_ErrorMsg != "OK") throw new DatabaseException(s_ErrorMsg);
	            
            // oppdaterer eksisterende revisjon som den 'siste' aktuelle i tidligere
            string ss = "update t245budsjettrevisjon set laast = 'J' where aar = " + aar + " and periode = " + periode +
                        " and rev = " + (i_rev-1);
                        
            // The statement targets rev = i_rev - 1, e.g. rev 2 when creating 3, so only the
            // directly preceding revision is locked in the database.
            activeconn.NewUpdateCommand(ss);
            s_ErrorMsg = activeconn.ExecuteUpdateSQL(ref i_linesAffected);
            if (s_ErrorMsg != "OK") throw new DatabaseException(s_ErrorMsg);
	        }
	    
	    // Reset before the counter is reused as the ref output of the insert.
	    i_linesAffected = -1;
	    
	    // koder meg selv først
	    string s_SQLTEXT = "insert into t245budsjettrevisjon (aar, periode, rev) values (" + aar + ", " + periode + ", " + i_rev + ")";
        // Only aar, periode and rev are given in the insert; the values are the parsed integers.
        activeconn.NewInsertCommand(s_SQLTEXT);
        s_ErrorMsg = activeconn.ExecuteInsertSQL(ref i_linesAffected);
        if (s_ErrorMsg != "OK") throw new DatabaseException(s_ErrorMsg);
	       

        // If ds has no revision table yet, an empty one is built, so the loop below finds nothing
        // and only the new row is added.
        if (ds.Tables["t245budsjettrevisjon"] == null)
            this.t245budsjettrevisjon_DataSet(ref ds);


        for (int i = 0; i < ds.Tables["t245budsjettrevisjon"].Rows.Count; i++)
            {
            System.Data.DataRow md_row = ds.Tables["t245budsjettrevisjon"].Rows[i];

            // Every row of the same year and period already in ds is marked locked, matching the
            // database state; rows of other years or periods are left alone.
            if (md_row["aar"].ToString() == aar.ToString() && md_row["periode"].ToString() == periode.ToString())
                md_row["laast"] = "J";
            }
	    
	    // legger inn egen rad
        System.Data.DataRow md_row_x = ds.Tables["t245budsjettrevisjon"].NewRow();
        // The new row is added after the loop, so its laast stays unset and it remains the one
        // open revision in ds for this year and period.
        md_row_x["aar"] = aar;
        md_row_x["periode"] = periode;
        md_row_x["rev"] = i_rev;
        ds.Tables["t245budsjettrevisjon"].Rows.Add(md_row_x);
        
        // AcceptChanges clears the Added and Modified states, because the database already holds
        // these changes from the SQL above and they should not appear as pending edits.
        ds.Tables["t245budsjettrevisjon"].AcceptChanges();

        // Commit runs only after the in-memory update succeeded; an exception there still leads to
        // rollback.
        activeconn.Commit();
        }
     catch(Exception E)
        {
        // Catches all failures, including validation and the DatabaseException thrown above; it
        // rolls back, shows the message to the user and returns it, while the other InsertNewRow
        // methods only return the message.
        activeconn.Rollback();
        cUserMessage.ShowMessage(E.Message);
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

   /// <summary>
   /// Public; adds a blank row to the two-column t248avskrivning table, building it if needed.
   /// </summary>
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }
    
   /// <summary>
   /// Public; adds a blank row to the t74relasjonskode schema, with all language descriptions
   /// empty.
   /// </summary>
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }
    
   /// <summary>
   /// Public; adds a blank row to t263kvittpunkter, leaving the Int32 indeks unset.
   /// </summary>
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }
   
   /// <summary>
   /// Public; adds a blank row to t265kvittskjemaer, building the table when the DataSet lacks it.
   /// </summary>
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }
   
   /// <summary>
   /// Public; adds a blank row to t113dok_type; like the other simple inserts it only changes ds
   /// and writes nothing to the database.
   /// </summary>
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
     catch (DatabaseException E)
        {
        s_ErrorMsg = E.DatabaseMessage;
        }
     catch (Exception E)
        {
        s_ErrorMsg = E.Message;
        }

     return s_ErrorMsg;
    }

  }
}
