/*
 * Writes the pending row changes in the shared data set ds_object to the database, for the code
 * category named in s_category, and returns "OK" or an error text instead of throwing. Save runs
 * three passes in a fixed order: modified rows, then added rows, then deleted rows. Each pass runs
 * only when HasChanges reports rows in that state. In each pass a switch on the category picks the
 * table or tables. For each table a Set_ method prepares the update, insert or delete command, and
 * activeconn then writes the rows and returns a status string. Categories with no explicit case
 * fall to a default that takes the table name from the text after "KODE_". The first failing step
 * throws cDBException, which ends the whole save, so the later passes do not run.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using JTLib;
using JTDBConn;

namespace WELDEBEX
{
	public partial class cCodes : cObject
	{
		/// <summary>
		/// Returns "OK" only when every pass that had work finished with an "OK" status. Otherwise
		/// it returns the failing call's status text or the message of any exception caught below.
		/// Exceptions never leave this method, so callers must test the returned string.
		/// </summary>
		public override string Save()
		{
			// The status starts as "OK", so a data set with no pending changes returns "OK"
			// without any database call.
			string sMessage = "OK";
			// All three passes share one try block. A throw in the modified pass therefore also
			// skips the added and deleted passes. Writes that already succeeded in earlier steps
			// are not undone by this method.
			try 
			{
				// setup for database updates
				DataTable dttemp;
				// HasChanges(DataRowState.Modified) looks only at edited rows. A data set that
				// holds only new or deleted rows skips this whole block.
				if (ds_object.HasChanges(DataRowState.Modified))
				{
					// The switch works on a local copy, so the KODE_UTYP mapping below leaves
					// s_category itself unchanged. The insert pass relies on this when it passes
					// the unmapped s_category to the relation save.
					string s_ccat = s_category;

					# region Insert / update if codes are connected to new category instances
					// Every category that begins with KODE_UTYP, for example KODE_UTYPX, is
					// handled by the KODE_UTYPM case for t77utstyr_type. KODE_UTYPM maps to
					// itself.
					if (s_ccat.StartsWith("KODE_UTYP"))
						s_ccat = "KODE_UTYPM";							
					// The case labels use exact, case-sensitive string matching. A category
					// written in a different case skips its explicit case and falls to the
					// default.
					switch (s_ccat)
					{
						# region Temporary until Table definitions are done

						// Most cases follow one pattern. They fetch the table by name from
						// ds_object and call EndRowEdit with the row state of this pass. They then
						// call the table's Set_ method to prepare the command, and only after that
						// run the write on activeconn.
						case "KODE_ANSV":
							dttemp = ds_object.Tables["t23jobb_kategori"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t23jobb_kategori_UpdateCommand();
							// The status string is not checked here. The single check after the
							// switch turns a failure into an exception.
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_SJAKONF":
							dttemp = ds_object.Tables["t239sja_konf"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t239sja_konf_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_ARSAK":
							dttemp = ds_object.Tables["t124arsak"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t124arsak_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_OMS":
							dttemp = ds_object.Tables["t123omstendighet"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t123omstendighet_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_JOBSP":
							dttemp = ds_object.Tables["t220jobbspes_kode"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t220jobbspes_kode_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_KLASS":
							dttemp = ds_object.Tables["t127klassifisering"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t127klassifisering_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_LEV":
							dttemp = ds_object.Tables["t33leverandor"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t33leverandor_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_PERSK":
							dttemp = ds_object.Tables["t41personell_kategori"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t41personell_kategori_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						// This category carries the full table name. The default branch would
						// derive the same name, but this case uses the table's own Set_ method
						// instead of Set_codetable_UpdateCommand.
						case "KODE_T268PERSONSIKKERHET":
							dttemp = ds_object.Tables["t268personsikkerhet"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t268personsikkerhet_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						// In the modified pass only the person rows are written. The extra
						// clean-up queries for persons run only in the deleted pass.
						case "KODE_PERS":
							dttemp = ds_object.Tables["t146person"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t146person_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_TEMA":
							dttemp = ds_object.Tables["t148tema"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t148tema_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_OART":
							// The fee relation is adjusted before t151artskode is written, and
							// t186art_avg is written after it. A failure of the first UpdateTable
							// stops the case before t186art_avg is written.
							UpdateAvgiftArtRelation("Update", ds_object);
							dttemp = ds_object.Tables["t151artskode"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t151artskode_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							// A failed write of t151artskode throws at this point. t186art_avg is
							// then never written, and the shared check after the switch is
							// skipped.
							if (sMessage != "OK")
								throw new cDBException(sMessage);
							DataTable dtt = ds_object.Tables["t186art_avg"];
							EndRowEdit(ref dtt, DataRowState.Modified);
							Set_t186art_avg_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dtt);
							break;
						// Account codes share t154aktivitetskode with KODE_OAKT. Only this case
						// also writes the person-account relation, and only after the account rows
						// were written with "OK".
						case "KODE_KONTO":
							dttemp = ds_object.Tables["t154aktivitetskode"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t154aktivitetskode_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							if (sMessage != "OK")
								throw new cDBException(sMessage);
							// Using new RelTables class
							oRelTables = new cRelTables(activeconn);
							sMessage = oRelTables.Save_t252person_konto_update(ref ds_object);
							break;
						case "KODE_OAVG":
							dttemp = ds_object.Tables["t152avgiftskode"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t152avgiftskode_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_OOBJ":
							dttemp = ds_object.Tables["t153objektkode"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t153objektkode_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						// KODE_KOSTN and KODE_OOBJ write the same table with the same command
						// setter.
						case "KODE_KOSTN":
							dttemp = ds_object.Tables["t153objektkode"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t153objektkode_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_OAKT":
							dttemp = ds_object.Tables["t154aktivitetskode"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t154aktivitetskode_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_PROSJ":
							dttemp = ds_object.Tables["t112dok_prosjekt"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t112dok_prosjekt_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_BUD":
							dttemp = ds_object.Tables["t245budsjettrevisjon"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t245budsjettrevisjon_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_AVSKR":
							dttemp = ds_object.Tables["t248avskrivning"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t248avskrivning_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_RELKODE":
							dttemp = ds_object.Tables["t74relasjonskode"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t74relasjonskode_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_KVITT":
							dttemp = ds_object.Tables["t263kvittpunkter"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t263kvittpunkter_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						// Schemas in t265kvittskjemaer are written before their points in
						// t263kvittpunkter, both within this one modified pass.
						case "KODE_KVSKJ":
							dttemp = ds_object.Tables["t265kvittskjemaer"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t265kvittskjemaer_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							DataTable dtt2 = ds_object.Tables["t263kvittpunkter"];
							EndRowEdit(ref dtt2, DataRowState.Modified);
							Set_t263kvittpunkter_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dtt2);
							break;
						case "KODE_DOKTYP":
							dttemp = ds_object.Tables["t113dok_type"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t113dok_type_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_NEDEKOST":
							dttemp = ds_object.Tables["t172nedetidkost"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t172nedetidkost_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_LAGRING":
							dttemp = ds_object.Tables["t32lagrings_kode"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t32lagrings_kode_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_VEDLHOLDSKODE":
							dttemp = ds_object.Tables["t63vedl_holds_kode"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t63vedl_holds_kode_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_INSTANS":
							dttemp = ds_object.Tables["t18instans"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t18instans_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						// The equipment-type rows are written first. The t136 relation rows are
						// saved only when that write returned "OK". Otherwise the failing status
						// reaches the check after the switch and is thrown there.
						case "KODE_UTYPM":
							dttemp = ds_object.Tables["t77utstyr_type"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t77utstyr_type_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							if (sMessage == "OK")
							{
								// Using new RelTables class
								oRelTables = new cRelTables(activeconn);
								sMessage = oRelTables.Save_t136tekn_type_update(ref ds_object);
							}
							break;
						case "KODE_ARBOR":
							dttemp = ds_object.Tables["t228arbeidsordre"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t228arbeidsordre_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_KOBL":
							dttemp = ds_object.Tables["kobl_arbordr_omr"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_kobl_arbordr_omr_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						// Company rows are written before person rows. A failed company write
						// throws before any person row is touched.
						case "KODE_FIRMA":
							dttemp = ds_object.Tables["t149firma"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							Set_t149firma_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dttemp);
							if (sMessage != "OK")
								throw new cDBException(sMessage);
							// Saving a company also writes its person rows, once the company rows
							// were written.
							DataTable dtp = ds_object.Tables["t146person"];
							EndRowEdit(ref dtp, DataRowState.Modified);
							Set_t146person_UpdateCommand();
							sMessage = activeconn.UpdateTable(ref dtp);
							break;
						// KODE_KPI, KODE_DL and KODE_FS all write brukersporringer.
						case "KODE_KPI":
							dttemp = ds_object.Tables["brukersporringer"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							// This command setter is static on cObjectConfig and takes activeconn
							// as an argument. The instance Set_ methods used above take no
							// argument.
							cObjectConfig.Set_brukersporringer_UpdateCommand(activeconn);
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_DL":
							dttemp = ds_object.Tables["brukersporringer"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							cObjectConfig.Set_brukersporringer_UpdateCommand(activeconn);
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						// UpdateSQLFieldFromDetailTable runs on the data set before
						// brukersporringer is written, so any row changes it makes are part of
						// this write.
						case "KODE_FS":
							cUserQuery.UpdateSQLFieldFromDetailTable(activeconn, ref ds_object);
							dttemp = ds_object.Tables["brukersporringer"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							cObjectConfig.Set_brukersporringer_UpdateCommand(activeconn);
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						// The analysis-related tables get their commands from static setters on
						// cAnalysisGraphics and cAnalysis, each passed activeconn.
						case "KODE_BESL":
							dttemp = ds_object.Tables["t182rcm_besltre"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							cAnalysisGraphics.Set_t182rcm_besltre_UpdateCommand(activeconn);
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_RISK":
							dttemp = ds_object.Tables["t178rcm_risikokonf"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							cAnalysisGraphics.Set_t178rcm_risikokonf_UpdateCommand(activeconn);
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_RKON":
							dttemp = ds_object.Tables["t179rcm_konskonf"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							cAnalysisGraphics.Set_t179rcm_konskonf_UpdateCommand(activeconn);
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_RSAN":
							dttemp = ds_object.Tables["t180rcm_sannskonf"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							cAnalysisGraphics.Set_t180rcm_sannskonf_UpdateCommand(activeconn);
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_RKAR":
							dttemp = ds_object.Tables["t181rcm_risikokar"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							cAnalysisGraphics.Set_t181rcm_risikokar_UpdateCommand(activeconn);
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
						case "KODE_RKAT":
							dttemp = ds_object.Tables["t233analysekategori"];
							EndRowEdit(ref dttemp, DataRowState.Modified);
							cAnalysis.Set_t233analysekategori_UpdateCommand(activeconn);
							sMessage = activeconn.UpdateTable(ref dttemp);
							break;
				
						# endregion
							
						// The default branch handles any category without its own case.
						default:
							// Substring(0,5) needs at least five characters. A shorter category
							// throws ArgumentOutOfRangeException, which the general catch turns
							// into the returned message. A category that does not begin with KODE_
							// writes nothing and leaves the status as it was.
							if (s_ccat.Substring(0,5).ToUpper() == "KODE_")
							{
								// The table name is the rest of the category in lower case. For
								// example, "KODE_T999ABC" gives "t999abc", and the same name is
								// passed to Set_codetable_UpdateCommand.
								dttemp = ds_object.Tables[s_ccat.Substring(5).ToLower()];
								EndRowEdit(ref dttemp, DataRowState.Modified);
								Set_codetable_UpdateCommand(s_ccat.Substring(5).ToLower());
								sMessage = activeconn.UpdateTable(ref dttemp);
							};
							break;  

					}

					# endregion
					// This is the one failure check for the cases that do not check their own
					// status. The throw jumps to the catch and skips the added and deleted passes.
					if (sMessage != "OK")
						throw new JTDBConn.cDBException(sMessage);

				}
				

				// New rows are saved only after all modified rows were saved without error.
				if (ds_object.HasChanges(DataRowState.Added))
				{
					// Same local copy and KODE_UTYP mapping as in the modified pass.
					string s_ccat = s_category;

					# region Insert if codes are connected to new category instances

					if (s_ccat.StartsWith("KODE_UTYP"))
						s_ccat = "KODE_UTYPM";

					switch (s_ccat)
					{
						# region Temporary until Table definitions are done
						// Cases here mirror the modified pass. They call EndRowEdit with
						// DataRowState.Added, use the Insert command setter and write with
						// InsertIntoTable.
						case "KODE_ANSV":
							dttemp = ds_object.Tables["t23jobb_kategori"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t23jobb_kategori_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_SJAKONF":
							dttemp = ds_object.Tables["t239sja_konf"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t239sja_konf_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_ARSAK":
							dttemp = ds_object.Tables["t124arsak"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t124arsak_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_OMS":
							dttemp = ds_object.Tables["t123omstendighet"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t123omstendighet_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_JOBSP":
							dttemp = ds_object.Tables["t220jobbspes_kode"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t220jobbspes_kode_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_KLASS":
							dttemp = ds_object.Tables["t127klassifisering"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t127klassifisering_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_LEV":
							dttemp = ds_object.Tables["t33leverandor"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t33leverandor_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_T268PERSONSIKKERHET":
							dttemp = ds_object.Tables["t268personsikkerhet"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t268personsikkerhet_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_PERSK":
							dttemp = ds_object.Tables["t41personell_kategori"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t41personell_kategori_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_PERS":
							dttemp = ds_object.Tables["t146person"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t146person_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_TEMA":
							dttemp = ds_object.Tables["t148tema"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t148tema_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_OART":
							// The fee relation is adjusted with "Insert" before the new codes are
							// inserted. t186art_avg is inserted only after t151artskode returned
							// "OK".
							UpdateAvgiftArtRelation("Insert", ds_object);
							dttemp = ds_object.Tables["t151artskode"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t151artskode_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							if (sMessage != "OK")
								throw new cDBException(sMessage);
							DataTable dtt = ds_object.Tables["t186art_avg"];
							EndRowEdit(ref dtt, DataRowState.Added);
							Set_t186art_avg_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dtt);
							break;
						case "KODE_KONTO":
							dttemp = ds_object.Tables["t154aktivitetskode"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t154aktivitetskode_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							if (sMessage != "OK")
								throw new cDBException(sMessage);
							// Using new RelTables class
							oRelTables = new cRelTables(activeconn);
							// The person-account relations are inserted after the new account
							// codes, and only if those codes were inserted with "OK".
							sMessage = oRelTables.Save_t252person_konto_insert(ref ds_object);
							break;
						case "KODE_OAVG":
							dttemp = ds_object.Tables["t152avgiftskode"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t152avgiftskode_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_OOBJ":
							dttemp = ds_object.Tables["t153objektkode"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t153objektkode_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_KOSTN":
							dttemp = ds_object.Tables["t153objektkode"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t153objektkode_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_OAKT":
							dttemp = ds_object.Tables["t154aktivitetskode"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t154aktivitetskode_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_PROSJ":
							dttemp = ds_object.Tables["t112dok_prosjekt"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t112dok_prosjekt_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_BUD":
							dttemp = ds_object.Tables["t245budsjettrevisjon"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t245budsjettrevisjon_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_AVSKR":
							dttemp = ds_object.Tables["t248avskrivning"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t248avskrivning_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_RELKODE":
							dttemp = ds_object.Tables["t74relasjonskode"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t74relasjonskode_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_KVITT":
							dttemp = ds_object.Tables["t263kvittpunkter"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t263kvittpunkter_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_KVSKJ":
							dttemp = ds_object.Tables["t265kvittskjemaer"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t265kvittskjemaer_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							// A failed schema insert throws at this point, so new points are
							// inserted only after their schemas exist in the database.
							if (sMessage != "OK")
								throw new cDBException(sMessage);
							DataTable dtt2 = ds_object.Tables["t263kvittpunkter"];
							EndRowEdit(ref dtt2, DataRowState.Added);
							Set_t263kvittpunkter_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dtt2);
							break;
						case "KODE_DOKTYP":
							dttemp = ds_object.Tables["t113dok_type"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t113dok_type_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_NEDEKOST":
							// Before insert, every empty key column k1 through k10 of a new row is
							// set to "%". ToString on DBNull gives an empty string, so null and
							// empty values are both replaced. For example, a row with k3 null and
							// k4 "" is inserted with "%" in both columns, while filled columns
							// keep their values.
							dttemp = ds_object.Tables["t172nedetidkost"];
							foreach (DataRow dtr in dttemp.Rows)
							{
								// Rows holds rows in every state. Reading a column of a deleted
								// row would throw DeletedRowInaccessibleException, so only Added
								// rows are read and changed.
								if (dtr.RowState == DataRowState.Added)
								{
									if (dtr["k1"].ToString().Length == 0)
									{
										dtr["k1"] = "%";
									}
									if (dtr["k2"].ToString().Length == 0)
									{
										dtr["k2"] = "%";
									}
									if (dtr["k3"].ToString().Length == 0)
									{
										dtr["k3"] = "%";
									}
									if (dtr["k4"].ToString().Length == 0)
									{
										dtr["k4"] = "%";
									}
									if (dtr["k5"].ToString().Length == 0)
									{
										dtr["k5"] = "%";
									}
									if (dtr["k6"].ToString().Length == 0)
									{
										dtr["k6"] = "%";
									}
									if (dtr["k7"].ToString().Length == 0)
									{
										dtr["k7"] = "%";
									}
									if (dtr["k8"].ToString().Length == 0)
									{
										dtr["k8"] = "%";
									}
									if (dtr["k9"].ToString().Length == 0)
									{
										dtr["k9"] = "%";
									}
									if (dtr["k10"].ToString().Length == 0)
									{
										dtr["k10"] = "%";
									}
								}
							}
							// The wildcard values are filled in before EndRowEdit and the insert,
							// so they are part of the written rows.
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t172nedetidkost_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_LAGRING":
							dttemp = ds_object.Tables["t32lagrings_kode"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t32lagrings_kode_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_VEDLHOLDSKODE":
							dttemp = ds_object.Tables["t63vedl_holds_kode"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t63vedl_holds_kode_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_INSTANS":
							dttemp = ds_object.Tables["t18instans"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t18instans_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_UTYPM":
							dttemp = ds_object.Tables["t77utstyr_type"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t77utstyr_type_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							if (sMessage == "OK")
							{
								// Using new RelTables class
								oRelTables = new cRelTables(activeconn);
								// This call passes the original s_category, such as KODE_UTYPX,
								// rather than the mapped KODE_UTYPM, so the relation save still
								// sees the specific subtype.
								sMessage = oRelTables.Save_t136tekn_type_insert(ref ds_object, s_category);
							}
							break;
						case "KODE_ARBOR":
							dttemp = ds_object.Tables["t228arbeidsordre"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t228arbeidsordre_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_KOBL":
							dttemp = ds_object.Tables["kobl_arbordr_omr"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_kobl_arbordr_omr_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_FIRMA":
							dttemp = ds_object.Tables["t149firma"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							Set_t149firma_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							// Company rows are inserted before person rows, and a failed company
							// insert throws before any person row is inserted.
							if (sMessage != "OK")
								throw new cDBException(sMessage);
							DataTable dtp = ds_object.Tables["t146person"];
							EndRowEdit(ref dtp, DataRowState.Added);
							Set_t146person_InsertCommand();
							sMessage = activeconn.InsertIntoTable(ref dtp);
							break;
						case "KODE_KPI":
							dttemp = ds_object.Tables["brukersporringer"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							cObjectConfig.Set_brukersporringer_InsertCommand(activeconn);
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_DL":
							dttemp = ds_object.Tables["brukersporringer"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							cObjectConfig.Set_brukersporringer_InsertCommand(activeconn);
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_FS":
							cUserQuery.UpdateSQLFieldFromDetailTable(activeconn, ref ds_object);
							dttemp = ds_object.Tables["brukersporringer"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							cObjectConfig.Set_brukersporringer_InsertCommand(activeconn);
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_BESL":
							dttemp = ds_object.Tables["t182rcm_besltre"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							cAnalysisGraphics.Set_t182rcm_besltre_InsertCommand(activeconn);
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_RISK":
							dttemp = ds_object.Tables["t178rcm_risikokonf"];
							// Same wildcard fill as for t172nedetidkost, but only for key columns
							// k1 through k3 of new rows.
							foreach (DataRow dtr in dttemp.Rows)
							{
								if (dtr.RowState == DataRowState.Added)
								{
									if (dtr["k1"].ToString().Length == 0)
									{
										dtr["k1"] = "%";
									}
									if (dtr["k2"].ToString().Length == 0)
									{
										dtr["k2"] = "%";
									}
									if (dtr["k3"].ToString().Length == 0)
									{
										dtr["k3"] = "%";
									}
								}
							}
							EndRowEdit(ref dttemp, DataRowState.Added);
							cAnalysisGraphics.Set_t178rcm_risikokonf_InsertCommand(activeconn);
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_RKON":
							dttemp = ds_object.Tables["t179rcm_konskonf"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							cAnalysisGraphics.Set_t179rcm_konskonf_InsertCommand(activeconn);
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_RSAN":
							dttemp = ds_object.Tables["t180rcm_sannskonf"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							cAnalysisGraphics.Set_t180rcm_sannskonf_InsertCommand(activeconn);
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_RKAR":
							dttemp = ds_object.Tables["t181rcm_risikokar"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							cAnalysisGraphics.Set_t181rcm_risikokar_InsertCommand(activeconn);
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						case "KODE_RKAT":
							dttemp = ds_object.Tables["t233analysekategori"];
							EndRowEdit(ref dttemp, DataRowState.Added);
							cAnalysis.Set_t233analysekategori_InsertCommand(activeconn);
							sMessage = activeconn.InsertIntoTable(ref dttemp);
							break;
						# endregion
						// Default insert path, with the same name derivation and length rule as
						// the modified pass.
						default:
							if (s_ccat.Substring(0,5).ToUpper() == "KODE_")
							{
								dttemp = ds_object.Tables[s_ccat.Substring(5).ToLower()];
								EndRowEdit(ref dttemp, DataRowState.Added);
								Set_codetable_InsertCommand(s_ccat.Substring(5).ToLower());
								sMessage = activeconn.InsertIntoTable(ref dttemp);
							};
							break;
					}
										
					# endregion
					// A failed insert throws here, so the deleted pass does not run.
					if (sMessage != "OK")
						throw new JTDBConn.cDBException(sMessage);
				}


				// Deletes run last. No EndRowEdit call is made in this pass.
				if (ds_object.HasChanges(DataRowState.Deleted))
				{
					// Same local copy and KODE_UTYP mapping as in the other passes.
					string s_ccat = s_category;

					# region Deletes components for new category

					if (s_ccat.StartsWith("KODE_UTYP"))
						s_ccat = "KODE_UTYPM";

					switch (s_ccat)
					{
						# region Temporary until Table definitions are done

						case "KODE_ANSV":
							dttemp = ds_object.Tables["t23jobb_kategori"];
							Set_t23jobb_kategori_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_SJAKONF":
							dttemp = ds_object.Tables["t239sja_konf"];
							Set_t239sja_konf_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_ARSAK":
							dttemp = ds_object.Tables["t124arsak"];
							Set_t124arsak_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_OMS":
							dttemp = ds_object.Tables["t123omstendighet"];
							Set_t123omstendighet_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_JOBSP":
							dttemp = ds_object.Tables["t220jobbspes_kode"];
							Set_t220jobbspes_kode_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_KLASS":
							dttemp = ds_object.Tables["t127klassifisering"];
							Set_t127klassifisering_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_LEV":
							dttemp = ds_object.Tables["t33leverandor"];
							Set_t33leverandor_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_PERSK":
							dttemp = ds_object.Tables["t41personell_kategori"];
							Set_t41personell_kategori_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						// Before person rows are deleted, each deleted person's price-history rows
						// and its PERS_DOC and PERS_IMG links in objekt_rel are removed with
						// direct SQL. Any failure throws before the person rows themselves are
						// deleted.
						case "KODE_PERS":
						{
							dttemp = ds_object.Tables["t146person"];

							foreach (DataRow dtr in dttemp.Rows)
							{
								if (dtr.RowState == DataRowState.Deleted)
								{
									// A deleted row only has its original version, so the keys are
									// read with DataRowVersion.Original. Each single quote is
									// doubled so the value stays inside the SQL literal; for
									// example, AB'C becomes 'AB''C'.
									string sK = dtr["person_k",DataRowVersion.Original].ToString().Replace("'", "''");
									string sFirma = dtr["firma_k",DataRowVersion.Original].ToString().Replace("'", "''");
									string s_sql = "delete from T218PERS_PRIS_HIST where person_k = '" + sK + "' and firma_k = '" + sFirma + "'";
									activeconn.NewDeleteCommand(s_sql);
									// n_count is reset to -1 and passed by ref before each delete
									// statement.
									int n_count = -1;
									sMessage = activeconn.ExecuteDeleteSQL(ref n_count);
									if (sMessage != "OK")
										throw new cDBException(sMessage);

									// The object id is placed into the SQL without quotes, as
									// formatted by cFunctions.ObjectIdToString.
									string sObjektID = cFunctions.ObjectIdToString(dtr["objectid",DataRowVersion.Original]);

									s_sql = "delete from objekt_rel where reltype in('PERS_DOC', 'PERS_IMG') and objectid1 = " + sObjektID;								

									activeconn.NewDeleteCommand(s_sql);
									n_count = -1;
									sMessage = activeconn.ExecuteDeleteSQL(ref n_count);
									if (sMessage != "OK")
										throw new cDBException(sMessage);
								}
							}
							// The person rows are deleted only after all dependent rows were
							// removed for every deleted person.
							Set_t146person_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
						
						break;
						}
						case "KODE_TEMA":
							dttemp = ds_object.Tables["t148tema"];
							Set_t148tema_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_OART":
							// The fee relation is adjusted with "Delete" first. Then t151artskode
							// and t186art_avg are deleted in that order.
							UpdateAvgiftArtRelation("Delete", ds_object);
							dttemp = ds_object.Tables["t151artskode"];
							Set_t151artskode_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							DataTable dtt = ds_object.Tables["t186art_avg"];
							Set_t186art_avg_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dtt);
							break;
						// The relations are deleted before the account codes. A failed relation
						// delete throws, and no account code row is deleted.
						case "KODE_KONTO":
							// Using new RelTables class
							oRelTables = new cRelTables(activeconn);
							sMessage = oRelTables.Save_t252person_konto_delete(ref ds_object);
							if (sMessage == "OK")
							{
								dttemp = ds_object.Tables["t154aktivitetskode"];
								Set_t154aktivitetskode_DeleteCommand();
								sMessage = activeconn.DeleteFromTable(ref dttemp);
							}
							else
								throw new cDBException(sMessage);
							break;
						case "KODE_OAVG":
							dttemp = ds_object.Tables["t152avgiftskode"];
							Set_t152avgiftskode_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_OOBJ":
							dttemp = ds_object.Tables["t153objektkode"];
							Set_t153objektkode_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_KOSTN":
							dttemp = ds_object.Tables["t153objektkode"];
							Set_t153objektkode_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_OAKT":
							dttemp = ds_object.Tables["t154aktivitetskode"];
							Set_t154aktivitetskode_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_PROSJ":
							dttemp = ds_object.Tables["t112dok_prosjekt"];
							Set_t112dok_prosjekt_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_BUD":
							dttemp = ds_object.Tables["t245budsjettrevisjon"];
							Set_t245budsjettrevisjon_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_AVSKR":
							dttemp = ds_object.Tables["t248avskrivning"];
							Set_t248avskrivning_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_RELKODE":
							dttemp = ds_object.Tables["t74relasjonskode"];
							Set_t74relasjonskode_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_KVITT":
							dttemp = ds_object.Tables["t263kvittpunkter"];
							Set_t263kvittpunkter_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						// This is the reverse of the insert order. Points in t263kvittpunkter are
						// deleted before their schemas in t265kvittskjemaer, and a failure there
						// throws before any schema is deleted.
						case "KODE_KVSKJ":
							DataTable dtt2 = ds_object.Tables["t263kvittpunkter"];
							Set_t263kvittpunkter_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dtt2);
							if (sMessage != "OK")
								throw new cDBException(sMessage);
							dttemp = ds_object.Tables["t265kvittskjemaer"];
							Set_t265kvittskjemaer_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_DOKTYP":
							dttemp = ds_object.Tables["t113dok_type"];
							Set_t113dok_type_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_NEDEKOST":
							dttemp = ds_object.Tables["t172nedetidkost"];
							Set_t172nedetidkost_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_LAGRING":
							dttemp = ds_object.Tables["t32lagrings_kode"];
							Set_t32lagrings_kode_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_VEDLHOLDSKODE":
							dttemp = ds_object.Tables["t63vedl_holds_kode"];
							Set_t63vedl_holds_kode_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_INSTANS":
							dttemp = ds_object.Tables["t18instans"];
							Set_t18instans_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						// The t136 relation rows are deleted before the equipment types. Their
						// failure throws, and t77utstyr_type is left untouched.
						case "KODE_UTYPM":

							// Using new RelTables class
							oRelTables = new cRelTables(activeconn);
							sMessage = oRelTables.Save_t136tekn_type_delete(ref ds_object);
							if (sMessage == "OK")
							{
								dttemp = ds_object.Tables["t77utstyr_type"];
								Set_t77utstyr_type_DeleteCommand();
								sMessage = activeconn.DeleteFromTable(ref dttemp);
							}
							else
								throw new cDBException(sMessage);
							break;
						case "KODE_ARBOR":
							dttemp = ds_object.Tables["t228arbeidsordre"];
							Set_t228arbeidsordre_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_KOBL":
							dttemp = ds_object.Tables["kobl_arbordr_omr"];
							Set_kobl_arbordr_omr_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						// Persons are deleted before their company, the reverse of the insert
						// order. Only the t146person delete command runs here, without the per-row
						// SQL of the KODE_PERS case.
						case "KODE_FIRMA":
							DataTable dtp = ds_object.Tables["t146person"];
							Set_t146person_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dtp);
							if (sMessage != "OK")
								throw new cDBException(sMessage);
							dttemp = ds_object.Tables["t149firma"];
							Set_t149firma_DeleteCommand();
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_KPI":
							dttemp = ds_object.Tables["brukersporringer"];
							cObjectConfig.Set_brukersporringer_DeleteCommand(activeconn);
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_DL":
							dttemp = ds_object.Tables["brukersporringer"];
							cObjectConfig.Set_brukersporringer_DeleteCommand(activeconn);
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						// UpdateSQLFieldFromDetailTable also runs in this pass before
						// brukersporringer rows are deleted.
						case "KODE_FS":
							cUserQuery.UpdateSQLFieldFromDetailTable(activeconn, ref ds_object);
							dttemp = ds_object.Tables["brukersporringer"];
							cObjectConfig.Set_brukersporringer_DeleteCommand(activeconn);
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_BESL":
							dttemp = ds_object.Tables["t182rcm_besltre"];
							cAnalysisGraphics.Set_t182rcm_besltre_DeleteCommand(activeconn);
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_RISK":
							dttemp = ds_object.Tables["t178rcm_risikokonf"];
							cAnalysisGraphics.Set_t178rcm_risikokonf_DeleteCommand(activeconn);
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_RKON":
							dttemp = ds_object.Tables["t179rcm_konskonf"];
							cAnalysisGraphics.Set_t179rcm_konskonf_DeleteCommand(activeconn);
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_RSAN":
							dttemp = ds_object.Tables["t180rcm_sannskonf"];
							cAnalysisGraphics.Set_t180rcm_sannskonf_DeleteCommand(activeconn);
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_RKAR":
							dttemp = ds_object.Tables["t181rcm_risikokar"];
							cAnalysisGraphics.Set_t181rcm_risikokar_DeleteCommand(activeconn);
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;
						case "KODE_RKAT":
							dttemp = ds_object.Tables["t233analysekategori"];
							cAnalysis.Set_t233analysekategori_DeleteCommand(activeconn);
							sMessage = activeconn.DeleteFromTable(ref dttemp);
							break;

						# endregion
						// Default delete path. It needs the same five-character prefix and derives
						// the table name from the text after "KODE_".
						default:
							if (s_ccat.Substring(0,5).ToUpper() == "KODE_")
							{
								dttemp = ds_object.Tables[s_ccat.Substring(5).ToLower()];
								Set_codetable_DeleteCommand(s_ccat.Substring(5).ToLower());
								sMessage = activeconn.DeleteFromTable(ref dttemp);
							};
							break;  
					}

					# endregion
					// A failed delete becomes an exception here and is reported through the catch
					// below.
					if (sMessage != "OK")
						throw new JTDBConn.cDBException(sMessage);
				}

			}
			catch (cDBException dbex)
			{
				// Database failures return JTMessage, which holds the status text the failing step
				// produced. This catch must come before the general one, because C# rejects a
				// catch for a derived exception placed after a catch for its base type.
				sMessage = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				// Any other exception is returned as its Message. Examples are a short category
				// hitting Substring, or a null s_category hitting StartsWith.
				sMessage = ex.Message;
			}				

			finally
			{
			}
			// The result is "OK" or the first error text. A failure in one pass means the later
			// passes were never attempted.
			return sMessage;
		}


	}
}
