/*
 * Writes the pending changes of one code list back to the database, choosing the tables by the
 * category string in s_category. Save makes three passes over ds_object in a fixed order: modified
 * rows, then added rows, then deleted rows. In each pass a switch on the category picks the table,
 * ends pending row edits for that row state, sets the matching command and hands the table to
 * activeconn, which answers with a status string. Some categories also write a second table or a
 * relation through cRelTables or the person ecoorg helpers. Where a category writes two linked
 * tables, as with KODE_FIRMA, KODE_KONTO and KODE_KVSKJ, the first table goes first on update and
 * insert and last on delete. Each status is compared with "OK", and a failure becomes a
 * DatabaseException that is caught and returned as the result text.
 */
using CommonLibraries.DatabaseManager;
using FDVLib;
using System.Data;
using System.Runtime;

namespace FDVSQL
{
    /// <summary>
    /// Class which holds code data for registration, updating and deletion
    /// of code lists.
    /// </summary>
    /// <remarks>
    /// A number of methods are inherited from the cObject class
    /// </remarks>
    public partial class cCodes : cObject
    {
        #region Implementation of Custom Insert, Update and Delete from Database
        /// <summary>
        /// Execute Save of Object depending on DataRowState.
        /// </summary>
        /// 
        /// <returns>
        /// "OK" or Error Message
        /// </returns>
        public override string Save()
        {
            // Stays "OK" when the DataSet holds no pending changes, because none of the three
            // passes below then runs. Any failure is caught at the end and returned as text, so
            // callers compare the result against "OK" and never see an exception.
            string sStatus = "OK";

            // All three passes share this one try block. The first error anywhere in them ends the
            // rest of the save and becomes the returned text, including errors thrown by the
            // helper methods the cases call. This method issues no rollback, so writes done before
            // the failure keep whatever effect they had.
            try
            {
                // Holds the table the current case writes. It is reassigned at the start of every
                // case that uses it, so no table carries over from one case or pass into the next.
                DataTable dt;

                #region RowState.Modified
                // The passes run in a fixed order: updates, then inserts, then deletes. A failure
                // in one pass throws, so the later passes are skipped.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    // HasChanges with a row state looks at every table in ds_object, not only the
                    // category's own table. This pass therefore also runs when, for example, only
                    // t146person rows are modified under KODE_FIRMA. The category is copied into a
                    // local, so the "KODE_UTYP" mapping below leaves s_category itself unchanged.
                    string name = this.s_category;
                    // Every category that starts with "KODE_UTYP" is handled by the single
                    // "KODE_UTYPM" case, so all of them save through t77utstyr_type and its
                    // t136tekn_type relation.
                    if (name.StartsWith("KODE_UTYP")) name = "KODE_UTYPM";
                    // The case labels match exactly and are case-sensitive. A category without a
                    // case of its own goes to default, which only acts when the name starts with
                    // "KODE_" in any letter case. For any other name the pass writes nothing, and
                    // sStatus stays "OK".
                    switch (name)
                    {
                        #region KODE_ANSV
                        // The plain cases all follow four steps: fetch the table by name from
                        // ds_object, end pending edits on its modified rows, set the update
                        // command, then write. The returned status is only checked once, after the
                        // switch.
                        case "KODE_ANSV":
                            {
                                // The DataSet indexer looks up tables by name and returns null
                                // when no table of that name is present, so the table name here
                                // must match the name the DataSet was filled with.
                                dt = ds_object.Tables["t23jobb_kategori"];

                                // Pending edits are ended on rows in the given state before the
                                // adapter command is built, so values still being edited in a
                                // bound grid are included in the write.
                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                // The command is set right before the write in every case of this
                                // method, so each UpdateTable call follows the Set call made for
                                // the same table.
                                Set_t23jobb_kategori_UpdateCommand();
                                // UpdateTable reports by returning a status string rather than
                                // throwing. The plain cases leave that string in sStatus for the
                                // shared check after the switch.
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_SJAKONF
                        // KODE_SJAKONF writes only t239sja_konf, with no second table and no
                        // relation step.
                        case "KODE_SJAKONF":
                            {
                                dt = ds_object.Tables["t239sja_konf"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t239sja_konf_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_ARSAK
                        // Only t124arsak is written for this category, and its status waits for
                        // the shared check.
                        case  "KODE_ARSAK":
                            {
                                dt = ds_object.Tables["t124arsak"];
                               
                                this.EndRowEdit(ref dt, DataRowState.Modified);
                          
                                Set_t124arsak_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_OMS
                        // Only t123omstendighet is written. The steps match the KODE_ANSV case.
                        case "KODE_OMS":
                            {
                                dt = ds_object.Tables["t123omstendighet"];
                               
                                this.EndRowEdit(ref dt, DataRowState.Modified);
                             
                                Set_t123omstendighet_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_JOBSP
                        // KODE_JOBSP writes t220jobbspes_kode alone, so nothing here depends on
                        // another table being saved first.
                        case "KODE_JOBSP":
                            {

                                dt = ds_object.Tables["t220jobbspes_kode"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t220jobbspes_kode_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }

                        #endregion

                        #region KODE_KLASS
                        // KODE_KLASS writes t127klassifisering alone.
                        case "KODE_KLASS":
                            {

                                dt = ds_object.Tables["t127klassifisering"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t127klassifisering_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }

                        #endregion

                        #region KODE_LEV
                        // KODE_LEV writes t33leverandor alone. The other two passes also touch
                        // only that table for this category.
                        case "KODE_LEV":
                            {

                                dt = ds_object.Tables["t33leverandor"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t33leverandor_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }

                        #endregion

                        #region KODE_PERSK
                        // KODE_PERSK writes t41personell_kategori alone.
                        case "KODE_PERSK":
                            {
                                dt = ds_object.Tables["t41personell_kategori"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t41personell_kategori_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion
						
						#region KODE_PERSON_SIKKERHET
                        // The label is the full string "KODE_T268PERSONSIKKERHET". A category must
                        // match it exactly to reach this case; a shorter or differently spelled
                        // name falls to default and is treated as a plain "KODE_" table.
                        case "KODE_T268PERSONSIKKERHET":
                            {
                                dt = ds_object.Tables["t268personsikkerhet"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t268personsikkerhet_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion
						
                        #region KODE_PERS
                        // Of the categories that write t146person, only KODE_PERS passes the
                        // changed rows on to the ecoorg helpers. KODE_FIRMA writes the same table
                        // without that step.
                        case "KODE_PERS":
                            {
                                dt = ds_object.Tables["t146person"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);
                                // The modified person rows are copied before the table is written.
                                // The copy is then handed to UpdatePersonEcoorg. GetChanges
                                // returns null when there are no rows in that state.
                                DataTable dtModified = dt.GetChanges(System.Data.DataRowState.Modified);

                                // The command is set after the copy is taken, so dtModified holds
                                // the modified rows as they stood before UpdateTable ran.
                                Set_t146person_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                    // The ecoorg update below runs only after the person rows
                                    // themselves have been written. A failure throws here so the
                                    // two never get out of step.
                                    if (sStatus != "OK")
                                    {
                                        throw new DatabaseException(sStatus);
                                    }

                                // UpdatePersonEcoorg receives the separate copy, so whatever
                                // UpdateTable does to the rows of dt does not reach it. The copy
                                // is null when t146person had no modified rows, for example when
                                // this pass ran only because another table in the DataSet changed.
                                UpdatePersonEcoorg(dtModified);
                                break;
                            }
                        #endregion

                        #region KODE_TEMA
                        // KODE_TEMA writes t148tema alone.
                        case "KODE_TEMA":
                            {
                                dt = ds_object.Tables["t148tema"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t148tema_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_OART
                        // KODE_OART touches three things in this pass: the charge/type relation,
                        // t151artskode and t186art_avg, in that order.
                        case "KODE_OART":
                            {
                                // The charge/type relation is handled before t151artskode itself.
                                // The same call with "Insert" and "Delete" comes first in the
                                // other two passes as well.
                                UpdateAvgiftArtRelation("Update", ds_object);

                                dt = ds_object.Tables["t151artskode"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t151artskode_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                // A failed type write throws here, so t186art_avg is not written
                                // when its type rows were not saved.
                                if (sStatus != "OK")
                                {
                                    throw new DatabaseException(sStatus);
                                }

                                // Based upon CR 2416
                                DataTable dtAvgifter = ds_object.Tables["t186art_avg"];
                                // t186art_avg gets its own EndRowEdit and command, because the
                                // call made above only covered t151artskode. Its status is left
                                // for the shared check after the switch.
                                this.EndRowEdit(ref dtAvgifter, DataRowState.Modified);
                                Set_t186art_avg_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dtAvgifter);

                                break;
                            }
                        #endregion

                        #region KODE_KONTO
                        // KODE_KONTO and KODE_OAKT both write t154aktivitetskode with the same
                        // command. KODE_KONTO adds the t252person_konto step after it.
                        case "KODE_KONTO":
                            {
                                dt = ds_object.Tables["t154aktivitetskode"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t154aktivitetskode_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);

                                // The person/account relation in t252person_konto is written only
                                // once the account rows have been saved.
                                if (sStatus != "OK")
                                {
                                    throw new DatabaseException(sStatus);
                                }
                                
                                // A new cRelTables is created on the same connection for each
                                // save, so it works against the same database session.
                                oRelTables = new cRelTables(activeconn);
                                // The relation save takes the DataSet by reference, and its status
                                // goes to the shared check. A failed relation write therefore
                                // still stops the insert and delete passes.
                                sStatus = oRelTables.Save_t252person_konto_update(ref this.ds_object);
                                break;
                            }
                        #endregion

                        #region KODE_OAVG
                        // KODE_OAVG writes t152avgiftskode alone. The charge/type relation is only
                        // handled under KODE_OART.
                        case "KODE_OAVG":
                            {
                                dt = ds_object.Tables["t152avgiftskode"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t152avgiftskode_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_OOBJ
                        // KODE_OOBJ writes t153objektkode. KODE_KOSTN, below, runs the same steps
                        // on the same table.
                        case "KODE_OOBJ":
                            {
                                dt = ds_object.Tables["t153objektkode"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t153objektkode_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_KOSTN
                        // KODE_KOSTN and KODE_OOBJ both write to t153objektkode with the same
                        // commands, so the two categories share one table.
                        case "KODE_KOSTN":
                            {
                                dt = ds_object.Tables["t153objektkode"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t153objektkode_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_OAKT
                        // Same table and command as the KODE_KONTO case, but without the
                        // person/account relation step.
                        case "KODE_OAKT":
                            {
                                dt = ds_object.Tables["t154aktivitetskode"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t154aktivitetskode_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion
                        #region KODE_PROSJ
                        // KODE_PROSJ writes t112dok_prosjekt alone.
                        case "KODE_PROSJ":
                            {
                                dt = ds_object.Tables["t112dok_prosjekt"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t112dok_prosjekt_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_BUD
                        // KODE_BUD writes t245budsjettrevisjon alone.
                        case "KODE_BUD":
                            {
                                dt = ds_object.Tables["t245budsjettrevisjon"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t245budsjettrevisjon_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_AVSKR
                        // KODE_AVSKR writes t248avskrivning alone.
                        case "KODE_AVSKR":
                            {
                                dt = ds_object.Tables["t248avskrivning"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t248avskrivning_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_RELKODE
                        // KODE_RELKODE writes t74relasjonskode alone.
                        case "KODE_RELKODE":
                            {
                                dt = ds_object.Tables["t74relasjonskode"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t74relasjonskode_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_KVITTERINGPUNKTER
                        // KODE_KVITT writes only the receipt points in t263kvittpunkter.
                        // KODE_KVSKJ writes the same table after its forms.
                        case "KODE_KVITT":
                            {
                                dt = ds_object.Tables["t263kvittpunkter"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t263kvittpunkter_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_KVITTERING_SKJEMA
                        case "KODE_KVSKJ":
                            {
                                // Oppdatere skjemabeskrivelse, tabell t265kvittskjemaer
                                dt = ds_object.Tables["t265kvittskjemaer"];
                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                // Update Command for t265kvittskjemaer
                                Set_t265kvittskjemaer_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                // The form rows are saved before their receipt points. A failure
                                // here throws, and t263kvittpunkter is left unwritten.
                                if (sStatus != "OK")
                                {
                                    throw new DatabaseException(sStatus);
                                }

                                // Kvitteringspunkter.
                                DataTable dtKvittPunkter = ds_object.Tables["t263kvittpunkter"];
                                // The receipt points get their own EndRowEdit and update command.
                                // Their status goes to the shared check after the switch.
                                this.EndRowEdit(ref dtKvittPunkter, DataRowState.Modified);

                                Set_t263kvittpunkter_UpdateCommand();
                                
                                sStatus = activeconn.UpdateTable(dtKvittPunkter);

                                break;
                            
                            }
                        #endregion
                        #region KODE_DOKTYP
                        case "KODE_DOKTYP":
                            {
                                dt = ds_object.Tables["t113dok_type"];
                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t113dok_type_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion
                        #region KODE_NEDKOST
                        // The label is spelled "KODE_NEDEKOST". On update the rows are written as
                        // they stand; the "%" filling of empty k columns happens only in the
                        // insert pass.
                        case "KODE_NEDEKOST":
                            {
                                dt = ds_object.Tables["t172nedetidkost"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t172nedetidkost_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_LAGRING
                        // KODE_LAGRING writes t32lagrings_kode alone.
                        case "KODE_LAGRING":
                            {
                                dt = ds_object.Tables["t32lagrings_kode"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t32lagrings_kode_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_VEDLHOLDSKODE
                        // KODE_VEDLHOLDSKODE writes t63vedl_holds_kode alone.
                        case "KODE_VEDLHOLDSKODE":
                            {
                                dt = ds_object.Tables["t63vedl_holds_kode"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t63vedl_holds_kode_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_INSTANS
                        // KODE_INSTANS writes t18instans alone.
                        case "KODE_INSTANS":
                            {
                                dt = ds_object.Tables["t18instans"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);

                                Set_t18instans_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);
                                break;
                            }
                        #endregion
						
						#region  Utstyrstype
                        // Reached for every category whose name starts with "KODE_UTYP", because
                        // of the name mapping above.
                        case "KODE_UTYPM":
                            {
                                // Every category that starts with "KODE_UTYP" ends up writing this
                                // same t77utstyr_type table.
                                dt = ds_object.Tables["t77utstyr_type"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);
                                Set_t77utstyr_type_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);

                                // The t136tekn_type relation is saved only after the equipment
                                // type rows have been written.
                                if (sStatus != "OK")
                                {
                                    throw new DatabaseException(sStatus);
                                }
                                // A fresh cRelTables is built on activeconn, as in KODE_KONTO. Its
                                // status goes to the shared check after the switch.
                                oRelTables = new cRelTables(activeconn);
                                sStatus = oRelTables.Save_t136tekn_type_update(ref this.ds_object);
                                
                                break;
                            }
                        #endregion

						#region KODE_ARBOR JTArbeid
                        // KODE_ARBOR writes t228arbeidsordre alone. The coupling table
                        // kobl_arbordr_omr has its own category, KODE_KOBL.
                        case "KODE_ARBOR":
                            {
                                dt = ds_object.Tables["t228arbeidsordre"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);
                                Set_t228arbeidsordre_UpdateCommand();
                                sStatus = activeconn.UpdateTable(dt);

                                break;
                            }
                        #endregion
						#region KODE_KOBL
                        case "KODE_KOBL":
                            {
                                // kobl_arbordr_omr is fetched by a name without the "tNNN" prefix
                                // the other tables carry, so the name must match the DataSet
                                // exactly.
                                dt = ds_object.Tables["kobl_arbordr_omr"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);
                                // Only modified rows are written here. Added and deleted rows go
                                // through the insert and delete passes.
                                Set_kobl_arbordr_omr_UpdateCommand();
								// For row status modified do an UPDATE, for rows Added and Deleted no problem since no key have changed
                                sStatus = activeconn.UpdateTable(dt);

                                break;
                            }
                        #endregion
						
						#region KODE_FIRMA
                        case "KODE_FIRMA":
                            {
                                // The company rows are written first, and the status check below
                                // must pass before any person row is touched.
                                dt = ds_object.Tables["t149firma"];

                                this.EndRowEdit(ref dt, DataRowState.Modified);
                                Set_t149firma_UpdateCommand();
                                // Person rows that belong to the company are saved after the
                                // company itself, so any new FIRMA_K they point to already exists.
                                sStatus = activeconn.UpdateTable(dt);
                                if (sStatus != "OK")
                                {
                                    throw new DatabaseException(sStatus);
                                }
								
								// Update related person with new connection by setting FIRMA_K. Add or update
								// Trying to avoid unique key error by updating.
								DataTable dtT146_2 = ds_object.Tables["t146person"];
								// The person table gets its own EndRowEdit, since the call above
								// only ended edits on t149firma.
								this.EndRowEdit(ref dtT146_2, DataRowState.Modified);
								
								// This is the same t146person update command that KODE_PERS uses,
								// but without the copy and the ecoorg step that KODE_PERS adds.
								Set_t146person_UpdateCommand();			// For row status Modified
								// The person status goes to the shared check after the switch, so
								// a failure here still ends the save.
								sStatus = activeconn.UpdateTable(dtT146_2);

                                break;
                            }
                        #endregion
						#region KODE_KPI
						case "KODE_KPI":
						{
							// KODE_KPI, KODE_DL and KODE_FS all write to brukersporringer with the
							// same commands that cObjectConfig builds.
							dt = ds_object.Tables["brukersporringer"];
							this.EndRowEdit(ref dt, DataRowState.Modified);
							// The command comes from a static method of cObjectConfig that takes
							// activeconn as an argument, unlike the instance Set_ methods used by
							// the earlier cases.
							cObjectConfig.Set_brukersporringer_UpdateCommand(activeconn);	// For row status Modified
							sStatus = activeconn.UpdateTable(dt);
							break;
						}
						#endregion
						#region KODE_DL
						// KODE_DL runs the same steps as KODE_KPI, on the same table and with the
						// same command.
						case "KODE_DL":
						{
							dt = ds_object.Tables["brukersporringer"];
							this.EndRowEdit(ref dt, DataRowState.Modified);
							cObjectConfig.Set_brukersporringer_UpdateCommand(activeconn);	// For row status Modified
							sStatus = activeconn.UpdateTable(dt);
							break;
						}
						#endregion
						#region KODE_FS
						case "KODE_FS":
						{
							// The SQL field is rebuilt from the detail table before
							// brukersporringer is written. This makes the saved row carry the
							// current detail. The same step runs in all three passes for KODE_FS.
							cUserQuery.UpdateSQLFieldFromDetailTable(activeconn, ref ds_object);
							// The table is fetched only after the call above returns, because
							// ds_object goes in by ref and may refer to a different object
							// afterwards.
							dt = ds_object.Tables["brukersporringer"];
							this.EndRowEdit(ref dt, DataRowState.Modified);
							cObjectConfig.Set_brukersporringer_UpdateCommand(activeconn);	// For row status Modified
							sStatus = activeconn.UpdateTable(dt);
							break;
						}
						#endregion
						#region KODE_BESL
						case "KODE_BESL":
						{
							// The five rcm cases, KODE_BESL, KODE_RISK, KODE_RKON, KODE_RSAN and
							// KODE_RKAR, take their commands from static methods of
							// cAnalysisGraphics, each given activeconn.
							dt = ds_object.Tables["t182rcm_besltre"];
							this.EndRowEdit(ref dt, DataRowState.Modified);
							cAnalysisGraphics.Set_t182rcm_besltre_UpdateCommand(activeconn);	// For row status Modified
							sStatus = activeconn.UpdateTable(dt);
							break;
						}
						#endregion
						#region KODE_RISK
						case "KODE_RISK":
						{
							// On update no "%" defaults are applied to K1 to K3. The insert pass
							// alone fills them.
							dt = ds_object.Tables["t178rcm_risikokonf"];

							this.EndRowEdit(ref dt, DataRowState.Modified);
							cAnalysisGraphics.Set_t178rcm_risikokonf_UpdateCommand(activeconn);	// For row status Modified
							sStatus = activeconn.UpdateTable(dt);
							break;
						}
						#endregion
						#region KODE_RKON
						case "KODE_RKON":
						{
							// KODE_RKON writes t179rcm_konskonf alone.
							dt = ds_object.Tables["t179rcm_konskonf"];
							this.EndRowEdit(ref dt, DataRowState.Modified);
							cAnalysisGraphics.Set_t179rcm_konskonf_UpdateCommand(activeconn);	// For row status Modified
							sStatus = activeconn.UpdateTable(dt);
							break;
						}
						#endregion
						#region KODE_RSAN
						case "KODE_RSAN":
						{
							// KODE_RSAN writes t180rcm_sannskonf alone.
							dt = ds_object.Tables["t180rcm_sannskonf"];
							this.EndRowEdit(ref dt, DataRowState.Modified);
							cAnalysisGraphics.Set_t180rcm_sannskonf_UpdateCommand(activeconn);	// For row status Modified
							sStatus = activeconn.UpdateTable(dt);
							break;
						}
						#endregion
						#region KODE_RKAR
						case "KODE_RKAR":
						{
							// KODE_RKAR writes t181rcm_risikokar alone.
							dt = ds_object.Tables["t181rcm_risikokar"];
							this.EndRowEdit(ref dt, DataRowState.Modified);
							cAnalysisGraphics.Set_t181rcm_risikokar_UpdateCommand(activeconn);	// For row status Modified
							sStatus = activeconn.UpdateTable(dt);
							break;
						}
						#endregion
                    #region KODE_RKAT
                    // KODE_RKAT takes its commands from cAnalysis rather than cAnalysisGraphics.
                    case "KODE_RKAT":
                        {
                            dt = ds_object.Tables["t233analysekategori"];
                            this.EndRowEdit(ref dt, DataRowState.Modified);
                            cAnalysis.Set_t233analysekategori_UpdateCommand(activeconn);	// For row status Modified
                            sStatus = activeconn.UpdateTable(dt);
                            break;
                        }
                    #endregion
                    // A category shorter than five characters makes Substring(0, 5) throw
                    // ArgumentOutOfRangeException. The general catch turns that into the returned
                    // message, so the save fails with that text instead of writing anything in
                    // this pass.
                    default:
                        // Fallback for code lists without their own case. The table name is the
                        // category minus its "KODE_" prefix, in lower case. For example,
                        // "KODE_ABC" becomes table "abc", and the command is built for that same
                        // name.
                        if (name.Substring(0, 5).ToUpper() == "KODE_")
                        {
                            // The same lower-cased suffix names both the DataSet table and the
                            // command. For "KODE_Abc", the table looked up is "abc", so the
                            // DataSet must hold a table with that name for the rows to be found.
                            dt = ds_object.Tables[name.Substring(5).ToLower()];
                            this.EndRowEdit(ref dt, DataRowState.Modified);

                            Set_codetable_UpdateCommand(name.Substring(5).ToLower());
                            sStatus = activeconn.UpdateTable(dt);
                        }
                        break;
                    }
                    // One status check covers every case that did not throw on its own. A non-"OK"
                    // status here ends the save before inserts and deletes run.
                    if (sStatus != "OK")
                    {
                        // The thrown status is the text the caller finally receives, through the
                        // DatabaseException catch at the end.
                        throw new DatabaseException(sStatus);
                    }
                }
  

                #endregion

                #region RowState.Added
                // The insert pass runs after updates. It only runs if the update pass either
                // succeeded or had nothing to do.
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    // The category is mapped again in each pass, because each local name only
                    // exists inside its own if block.
                    string name = this.s_category;
                    if (name.StartsWith("KODE_UTYP")) name = "KODE_UTYPM";
                    switch (name)
                    {
                        #region KODE_ANSV
                        // The insert cases mirror the update cases: fetch the table, end edits on
                        // added rows, set the insert command, then call InsertIntoTable.
                        case "KODE_ANSV":
                            {
                                dt = ds_object.Tables["t23jobb_kategori"];

                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t23jobb_kategori_InsertCommand();
                                // InsertIntoTable, like UpdateTable, reports through its returned
                                // status string. For the plain cases, that string is checked once
                                // after the switch.
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_SJAKONF
                        // KODE_SJAKONF inserts into t239sja_konf alone.
                        case "KODE_SJAKONF":
                            {
                                dt = ds_object.Tables["t239sja_konf"];

                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t239sja_konf_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion
                        #region KODE_ARSAK
                        case "KODE_ARSAK":
                            {
                                dt = ds_object.Tables["t124arsak"];
                               
                                this.EndRowEdit(ref dt, DataRowState.Added);
                             
                                Set_t124arsak_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_OMS
                        case "KODE_OMS":
                            {
                                dt = ds_object.Tables["t123omstendighet"];
                               
                                this.EndRowEdit(ref dt, DataRowState.Added);
                             
                                Set_t123omstendighet_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_JOBSP
                        case "KODE_JOBSP":
                            {

                                // New KODE_JOBSP rows go only into t220jobbspes_kode.
                                dt = ds_object.Tables["t220jobbspes_kode"];
                                
                                this.EndRowEdit(ref dt, DataRowState.Added);
                                
                                Set_t220jobbspes_kode_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_KLASS
                        case "KODE_KLASS":
                            {

                                dt = ds_object.Tables["t127klassifisering"];

                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t127klassifisering_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion
							
						#region KODE_LEV
                        case "KODE_LEV":
                            {

                                // New suppliers go only into t33leverandor.
                                dt = ds_object.Tables["t33leverandor"];

                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t33leverandor_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion
						
						#region KODE_T268PERSONSIKKERHET
                        // The exact label "KODE_T268PERSONSIKKERHET" is needed here too. Any other
                        // spelling goes to the default fallback.
                        case "KODE_T268PERSONSIKKERHET":
                            {
                                dt = ds_object.Tables["t268personsikkerhet"];

                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t268personsikkerhet_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion
						
						#region KODE_PERSK
                        case "KODE_PERSK":
                            {
                                dt = ds_object.Tables["t41personell_kategori"];
                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t41personell_kategori_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_PERS
                        case "KODE_PERS":
                            {
                                // Person inserts follow the same pattern as person updates: copy
                                // the changed rows, write the table, check the status, then call
                                // the ecoorg helper.
                                dt = ds_object.Tables["t146person"];
                                this.EndRowEdit(ref dt, DataRowState.Added);
                                // New person rows are copied before the insert. This copy is what
                                // InsertPersonEcoorg receives afterwards.
                                DataTable dtAdded = dt.GetChanges(System.Data.DataRowState.Added);
                                
                                Set_t146person_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                    // The ecoorg rows are inserted only after the person rows
                                    // exist.
                                    if (sStatus != "OK")
                                    {
                                        throw new DatabaseException(sStatus);
                                    }

                                // InsertPersonEcoorg gets the copy taken before the insert. The
                                // copy is null when t146person had no added rows, which can happen
                                // when this pass ran for added rows in another table.
                                InsertPersonEcoorg(dtAdded);      
                                break;
                            }
                        #endregion
						#region KODE_TEMA
                        case "KODE_TEMA":
                            {
                                dt = ds_object.Tables["t148tema"];
                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t148tema_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_OART
                        // On insert, KODE_OART runs the relation step, then t151artskode, then
                        // t186art_avg, in that order.
                        case "KODE_OART":
                            {
                                // The charge/type relation is prepared before the type rows and
                                // their t186art_avg rows are inserted.
                                UpdateAvgiftArtRelation("Insert", ds_object);

                                dt = ds_object.Tables["t151artskode"];
                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t151artskode_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                // The type rows must be in place before t186art_avg is written, so
                                // a failed type insert throws before the second table is touched.
                                if (sStatus != "OK")
                                {
                                    throw new DatabaseException(sStatus);
                                }

                                // Based upon CR 2416
                                DataTable dtAvgifter = ds_object.Tables["t186art_avg"];
                                this.EndRowEdit(ref dtAvgifter, DataRowState.Added);
                                Set_t186art_avg_InsertCommand();
                                // This status is the one the shared check after the switch sees
                                // for KODE_OART.
                                sStatus = activeconn.InsertIntoTable(dtAvgifter);

                                break;
                            }
                        #endregion

                        #region KODE_KONTO
                        case "KODE_KONTO":
                            {
                                // The account codes share t154aktivitetskode with KODE_OAKT. The
                                // relation insert below runs only for KODE_KONTO.
                                dt = ds_object.Tables["t154aktivitetskode"];
                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t154aktivitetskode_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);

                                // The person/account relation is inserted only once the new
                                // account rows are in place.
                                if (sStatus != "OK")
                                {
                                    throw new DatabaseException(sStatus);
                                }
                                
                                oRelTables = new cRelTables(activeconn);
                                // This is the insert variant of the relation save. The update and
                                // delete passes call their own variants of it.
                                sStatus = oRelTables.Save_t252person_konto_insert(ref this.ds_object);
                                break;
                            }
                        #endregion
                        #region KODE_OAVG
                        case "KODE_OAVG":
                            {
                                dt = ds_object.Tables["t152avgiftskode"];
                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t152avgiftskode_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_OOBJ
                        // KODE_OOBJ and KODE_KOSTN insert into the same t153objektkode with the
                        // same command.
                        case "KODE_OOBJ":
                            {
                                dt = ds_object.Tables["t153objektkode"];
                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t153objektkode_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_KOSTN
                        case "KODE_KOSTN":
                            {
                                dt = ds_object.Tables["t153objektkode"];
                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t153objektkode_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion
                        #region KODE_OAKT
                        case "KODE_OAKT":
                            {
                                dt = ds_object.Tables["t154aktivitetskode"];
                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t154aktivitetskode_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion
                        #region KODE_PROSJ
                        case "KODE_PROSJ":
                            {
                                dt = ds_object.Tables["t112dok_prosjekt"];

                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t112dok_prosjekt_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_BUD
                        case "KODE_BUD":
                            {
                                dt = ds_object.Tables["t245budsjettrevisjon"];

                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t245budsjettrevisjon_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_AVSKR
                        case "KODE_AVSKR":
                            {
                                dt = ds_object.Tables["t248avskrivning"];

                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t248avskrivning_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_RELKODE
                        case "KODE_RELKODE":
                            {
                                dt = ds_object.Tables["t74relasjonskode"];

                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t74relasjonskode_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_KVITTERINGPUNKTER
                        // KODE_KVITT inserts receipt points without inserting any form rows.
                        case "KODE_KVITT":
                            {
                                dt = ds_object.Tables["t263kvittpunkter"];

                                this.EndRowEdit(ref dt, DataRowState.Added);

                                // Insert command for t263kvittpunkter
                                Set_t263kvittpunkter_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);

                                break;
                            }
                        #endregion

                        #region KODE_KVITTERING_SKJEMA
                        case "KODE_KVSKJ":
                            {
                                // Oppdatere skjemabeskrivelse, tabell t265kvittskjemaer
                                dt = ds_object.Tables["t265kvittskjemaer"];
                                this.EndRowEdit(ref dt, DataRowState.Added);

                                // Insert Command
                                Set_t265kvittskjemaer_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                // The forms go in first, and a failed form insert throws before
                                // any receipt point is written.
                                if (sStatus != "OK")
                                {
                                    throw new DatabaseException(sStatus);
                                }

                                // Kvitteringspunkter.
                                DataTable dtKvittPunkter = ds_object.Tables["t263kvittpunkter"];
                                // The receipt points get their own EndRowEdit, so pending edits on
                                // new points are ended before they are inserted.
                                this.EndRowEdit(ref dtKvittPunkter, DataRowState.Added);

                                // Insert Command for t263kvittpunkter
                                Set_t263kvittpunkter_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dtKvittPunkter);

                                break;

                            }
                        #endregion
                        #region KODE_DOKTYP
                        case "KODE_DOKTYP":
                            {
                                dt = ds_object.Tables["t113dok_type"];
                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t113dok_type_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion                        
                        #region KODE_NEDKOST
                        case "KODE_NEDEKOST":
                            {
                                // The same table is written unchanged on update. Only this insert
                                // case fills in defaults.
                                dt = ds_object.Tables["t172nedetidkost"];
                              
                                // For new rows only, empty key columns k1 to k10 are stored as
                                // "%". ToString of DBNull is "", so null columns also become "%".
                                // For example, a row with only k1 = "A" is saved as "A", "%", "%"
                                // and so on up to k10.
                                foreach (DataRow row in dt.Rows)
                                {
                                    // Rows in other states are skipped. An empty string or DBNull
                                    // becomes "%", and any other value is kept, so a column
                                    // holding a single space keeps that space.
                                    if (row.RowState == DataRowState.Added)
                                    {
                                        if (row["k1"].ToString().Length == 0)
                                        {
                                            row["k1"] = "%";
                                        }
                                        if (row["k2"].ToString().Length == 0)
                                        {
                                            row["k2"] = "%";
                                        }
                                        if (row["k3"].ToString().Length == 0)
                                        {
                                            row["k3"] = "%";
                                        }
                                        if (row["k4"].ToString().Length == 0)
                                        {
                                            row["k4"] = "%";
                                        }
                                        if (row["k5"].ToString().Length == 0)
                                        {
                                            row["k5"] = "%";
                                        }
                                        if (row["k6"].ToString().Length == 0)
                                        {
                                            row["k6"] = "%";
                                        }
                                        if (row["k7"].ToString().Length == 0)
                                        {
                                            row["k7"] = "%";
                                        }
                                        if (row["k8"].ToString().Length == 0)
                                        {
                                            row["k8"] = "%";
                                        }
                                        if (row["k9"].ToString().Length == 0)
                                        {
                                            row["k9"] = "%";
                                        }
                                        // k10 is the last column filled. The columns are listed
                                        // one by one, so a new key column would need its own check
                                        // added here.
                                        if (row["k10"].ToString().Length == 0)
                                        {
                                            row["k10"] = "%";
                                        }
                                    }
                                }
                              
                                // Runs after the "%" defaults are set, so the filled values are
                                // part of the committed row.
                                this.EndRowEdit(ref dt, DataRowState.Added);
                              
                                // The insert command is set after both the defaults and
                                // EndRowEdit, the same order used by the other cases.
                                Set_t172nedetidkost_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_LAGRING
                        case "KODE_LAGRING":
                            {
                                dt = ds_object.Tables["t32lagrings_kode"];
                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t32lagrings_kode_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_VEDLHOLDSKODE
                        case "KODE_VEDLHOLDSKODE":
                            {
                                dt = ds_object.Tables["t63vedl_holds_kode"];
                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t63vedl_holds_kode_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion
						
						#region KODE_INSTANS
                        case "KODE_INSTANS":
                            {
                                dt = ds_object.Tables["t18instans"];
                                this.EndRowEdit(ref dt, DataRowState.Added);

                                Set_t18instans_InsertCommand();
                                sStatus = activeconn.InsertIntoTable(dt);
                                break;
                            }
                        #endregion
						
						#region Utstyrstype
                        case "KODE_UTYPM":
                            {
									// All UTYP categories insert into this one t77utstyr_type
									// table.
									dt = ds_object.Tables["t77utstyr_type"];
									this.EndRowEdit(ref dt, DataRowState.Added);

                                    Set_t77utstyr_type_InsertCommand();
									sStatus = activeconn.InsertIntoTable(dt);
                                    // The t136tekn_type relation is inserted only after the
                                    // equipment type rows exist. Unlike the update and delete
                                    // calls, it also receives the category name.
                                    if (sStatus != "OK")
                                    {
                                        throw new DatabaseException(sStatus);
                                    }
					
									oRelTables	= new cRelTables(activeconn);
									// The unmapped s_category is passed here, so the relation save
									// sees the original UTYP category and not "KODE_UTYPM".
									sStatus = oRelTables.Save_t136tekn_type_insert(ref this.ds_object, this.s_category);

                                break;
                            }
                        #endregion

                        #region KODE_ARBOR JTArbeid
                        // KODE_ARBOR inserts into t228arbeidsordre alone.
                        case "KODE_ARBOR":
						{
							dt = ds_object.Tables["t228arbeidsordre"];
							this.EndRowEdit(ref dt, DataRowState.Added);
							Set_t228arbeidsordre_InsertCommand();
							sStatus = activeconn.InsertIntoTable(dt);

							break;
						}
						#endregion
						
						#region KODE_KOBL
                        case "KODE_KOBL":
						{
							// Added coupling rows go in through their own insert command. The
							// update command set in the first pass is not used here.
							dt = ds_object.Tables["kobl_arbordr_omr"];
							this.EndRowEdit(ref dt, DataRowState.Added);
							Set_kobl_arbordr_omr_InsertCommand();
							sStatus = activeconn.InsertIntoTable(dt);

							break;
						}
						#endregion
						#region KODE_FIRMA
                        case "KODE_FIRMA":
						{
							dt = ds_object.Tables["t149firma"];
							this.EndRowEdit(ref dt, DataRowState.Added);
							Set_t149firma_InsertCommand();
							// The company is inserted before its person rows, so those rows can
							// reference the new FIRMA_K.
							sStatus = activeconn.InsertIntoTable(dt);
							if (sStatus != "OK")
							{
								throw new DatabaseException(sStatus);
							}
							
							// Update related person with new connection by setting FIRMA_K. Add or update
							// Trying to avoid unique key error by updating.
							DataTable dtT146_2	= ds_object.Tables["t146person"];
							// The person rows need their own EndRowEdit, because only the company
							// table had its edits ended above.
							this.EndRowEdit(ref dtT146_2, DataRowState.Added);
							Set_t146person_InsertCommand();		// For row status ADDED
							// The person insert status goes to the shared check after the switch.
							// There is no ecoorg step here, unlike in KODE_PERS.
							sStatus = activeconn.InsertIntoTable(dtT146_2);
                            
                                break;
                            }
                        #endregion
						
						#region KODE_KPI
						case "KODE_KPI":
						{
							// KODE_KPI and KODE_DL insert into brukersporringer with the
							// cObjectConfig insert command and no extra step.
							dt = ds_object.Tables["brukersporringer"];
							this.EndRowEdit(ref dt, DataRowState.Added);
							cObjectConfig.Set_brukersporringer_InsertCommand(activeconn);	// For row status Added
							sStatus = activeconn.InsertIntoTable(dt);
							break;
						}
						#endregion
						#region KODE_DL
						case "KODE_DL":
						{
							dt = ds_object.Tables["brukersporringer"];
							this.EndRowEdit(ref dt, DataRowState.Added);
							cObjectConfig.Set_brukersporringer_InsertCommand(activeconn);	// For row status Added
							sStatus = activeconn.InsertIntoTable(dt);
							break;
						}
						#endregion
						#region KODE_FS
						case "KODE_FS":
						{
							cUserQuery.UpdateSQLFieldFromDetailTable(activeconn, ref ds_object);
							// As in the update pass, the table is looked up only after the by-ref
							// call has returned.
							dt = ds_object.Tables["brukersporringer"];
							this.EndRowEdit(ref dt, DataRowState.Added);
							cObjectConfig.Set_brukersporringer_InsertCommand(activeconn);	// For row status Added
							sStatus = activeconn.InsertIntoTable(dt);
							break;
						}
						#endregion
						#region KODE_BESL
						case "KODE_BESL":
						{
							dt = ds_object.Tables["t182rcm_besltre"];

							this.EndRowEdit(ref dt, DataRowState.Added);
							cAnalysisGraphics.Set_t182rcm_besltre_InsertCommand(activeconn);	// For row status Added
							sStatus = activeconn.InsertIntoTable(dt);
							break;
						}
						#endregion
						#region KODE_RISK
						case "KODE_RISK":
						{
							dt = ds_object.Tables["t178rcm_risikokonf"];
							
							// For new risk configuration rows, empty or null K1 to K3 are stored
							// as "%" before the insert, in the same way as the k1 to k10 columns
							// of t172nedetidkost.
							foreach (DataRow dr in dt.Rows)
							{
								// The same value test as for t172nedetidkost, here for the
								// upper-case column names K1 to K3. A new row with K2 = "B" is
								// saved as "%", "B", "%".
								if (dr.RowState == DataRowState.Added)
								{
									if (dr["K1"].ToString().Length == 0)
									{
										dr["K1"] = "%";
									}
									if (dr["K2"].ToString().Length == 0)
									{
										dr["K2"] = "%";
									}
									if (dr["K3"].ToString().Length == 0)
									{
										dr["K3"] = "%";
									}
								}
							}
							
							// EndRowEdit runs after the defaults are filled, so they are part of
							// the new rows that get inserted.
							this.EndRowEdit(ref dt, DataRowState.Added);
							cAnalysisGraphics.Set_t178rcm_risikokonf_InsertCommand(activeconn);	// For row status Added
							sStatus = activeconn.InsertIntoTable(dt);
							break;
						}
						#endregion
						#region KODE_RKON
						case "KODE_RKON":
						{
							// KODE_RKON applies no "%" defaults, unlike KODE_RISK.
							dt = ds_object.Tables["t179rcm_konskonf"];
							
							this.EndRowEdit(ref dt, DataRowState.Added);
							cAnalysisGraphics.Set_t179rcm_konskonf_InsertCommand(activeconn);	// For row status Added
							sStatus = activeconn.InsertIntoTable(dt);
							break;
						}
						#endregion
						#region KODE_RSAN
						case "KODE_RSAN":
						{
							dt = ds_object.Tables["t180rcm_sannskonf"];

							this.EndRowEdit(ref dt, DataRowState.Added);
							cAnalysisGraphics.Set_t180rcm_sannskonf_InsertCommand(activeconn);	// For row status Added
							sStatus = activeconn.InsertIntoTable(dt);
							break;
						}
						#endregion
						#region KODE_RKAR
						case "KODE_RKAR":
						{
							dt = ds_object.Tables["t181rcm_risikokar"];

							this.EndRowEdit(ref dt, DataRowState.Added);
							cAnalysisGraphics.Set_t181rcm_risikokar_InsertCommand(activeconn);	// For row status Added
							sStatus = activeconn.InsertIntoTable(dt);
							break;
						}
						#endregion
                    #region KODE_RKAT
                    case "KODE_RKAT":
                        {
                            dt = ds_object.Tables["t233analysekategori"];
                            this.EndRowEdit(ref dt, DataRowState.Added);
                            // The cAnalysis insert command is set for t233analysekategori just
                            // before its rows are inserted.
                            cAnalysis.Set_t233analysekategori_InsertCommand(activeconn);	// For row status Added
                            sStatus = activeconn.InsertIntoTable(dt);
                            break;
                        }
                    #endregion
                    // This insert fallback uses the same derived name as the update fallback. For
                    // "KODE_XYZ", the added rows of DataSet table "xyz" are inserted with the
                    // command built for "xyz".
                    default:
                        if (name.Substring(0, 5).ToUpper() == "KODE_")
                        {
                            dt = ds_object.Tables[name.Substring(5).ToLower()];
                            this.EndRowEdit(ref dt, DataRowState.Added);

                            Set_codetable_InsertCommand(name.Substring(5).ToLower());
                            sStatus = activeconn.InsertIntoTable(dt);
                        }
                        break;
                    }
                    // Same single status check as in the update pass. A failure here means the
                    // delete pass does not run.
                    if (sStatus != "OK")
                    {
                        // When inserts fail after updates succeeded, the updates stay written, and
                        // the returned text describes only the insert failure.
                        throw new DatabaseException(sStatus);
                    }
                }

                #endregion

                #region RowState.Deleted
                // Deletes run last. Where a code has dependent rows, those rows are removed first
                // in the cases below.
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    // The mapping is repeated once more for the delete pass, with its own local
                    // name.
                    string name = this.s_category;
                    if (name.StartsWith("KODE_UTYP")) name = "KODE_UTYPM";
                    switch (name)
                    {
                        #region KODE_ANSV
                        // Deleted rows need no EndRowEdit, since they hold no values being edited.
                        // The delete command is built and run directly.
                        case "KODE_ANSV":
                            {
                                dt = ds_object.Tables["t23jobb_kategori"];
                                
                                Set_t23jobb_kategori_DeleteCommand();
                                // DeleteFromTable also returns a status string. For the plain
                                // cases it is checked once after the switch, where a foreign key
                                // error is swapped for a user message.
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_SJAKONF
                        case "KODE_SJAKONF":
                            {
                                dt = ds_object.Tables["t239sja_konf"];
                                 
                                Set_t239sja_konf_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion
                        #region KODE_ARSAK
                        case "KODE_ARSAK":
                            {
                                // KODE_ARSAK deletes from t124arsak alone. If a code is still in
                                // use, the shared check turns the error into the code-in-use
                                // message.
                                dt = ds_object.Tables["t124arsak"];

                                Set_t124arsak_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_OMS
                        case "KODE_OMS":
                            {
                                dt = ds_object.Tables["t123omstendighet"];
                                
                                Set_t123omstendighet_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion
                        #region KODE_JOBSP
                        case "KODE_JOBSP":
                            {

                                dt = ds_object.Tables["t220jobbspes_kode"];
                               
                                Set_t220jobbspes_kode_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }

                        #endregion

                        #region KODE_KLASS
                        case "KODE_KLASS":
                            {

                                dt = ds_object.Tables["t127klassifisering"];
                                Set_t127klassifisering_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }

                        #endregion
							
						#region KODE_LEV
                        case "KODE_LEV":
                            {

                                dt = ds_object.Tables["t33leverandor"];
                                Set_t33leverandor_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }

                        #endregion
						
						#region KODE_PERSK
                        case "KODE_PERSK":
                            {
                                dt = ds_object.Tables["t41personell_kategori"];
                                
                                Set_t41personell_kategori_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion
                        #region KODE_PERS
                        case "KODE_PERS":
                            {
                                dt = ds_object.Tables["t146person"];
                                // dtDeleted is only filled after the child rows of every deleted
                                // person have been removed.
                                DataTable dtDeleted;

								// Child rows of each deleted person are removed by hand before the
								// person row itself is deleted.
								foreach (DataRow row in dt.Rows)
								{
									// dt.Rows still holds rows marked Deleted until their changes
									// are accepted, so this test finds the person rows that the
									// delete below will remove.
									if (row.RowState == DataRowState.Deleted)
									{
										// Deleted rows can only be read through their Original
										// version; reading the current version throws. Single
										// quotes are doubled for the SQL literal, so O'Neil is
										// written as O''Neil.
										string sFirmaK	= row["FIRMA_K", DataRowVersion.Original].ToString().Replace("'", "''");
										string sPersonK	= row["PERSON_K", DataRowVersion.Original].ToString().Replace("'", "''");
										
										// The price history for this person and company goes
										// first, so the person row no longer has rows referring to
										// it.
										string sSQL = "delete from T218PERS_PRIS_HIST where person_k = '" + sPersonK + "' and firma_k = '"+sFirmaK+"'";
										// One statement is built and run for each deleted person,
										// using the escaped key values.
										activeconn.NewDeleteCommand(sSQL);
										// iRet6 is set to -1 before each call and passed to
										// ExecuteDeleteSQL by reference.
										int iRet6 = -1;
										// A failure here throws before the document links and the
										// person row are touched.
										sStatus = activeconn.ExecuteDeleteSQL(ref iRet6);
										if (sStatus != "OK")
										{
											throw new DatabaseException(sStatus);
										}
										
										// Delete attached documents/images, set in relation to person
										string sObjectId	= FDVLib.cFunctions.ObjectIdToString(row["objectid", DataRowVersion.Original]);
										// Only links of type PERS_DOC and PERS_IMG that have the
										// person as objectid1 are removed.
										sSQL				= "delete from objekt_rel where reltype in('PERS_DOC', 'PERS_IMG') and objectid1 = "+ sObjectId;
										activeconn.NewDeleteCommand(sSQL);
										iRet6 = -1;
										// The same status check follows, so a failed link delete
										// also stops the person delete.
										sStatus = activeconn.ExecuteDeleteSQL(ref iRet6);
										if (sStatus != "OK")
										{
											throw new DatabaseException(sStatus);
										}
									}
								}    
                                
                                // The deleted rows are copied before DeleteFromTable runs, so
                                // DeletePersonEcoorg still sees them. The ecoorg rows are removed
                                // before the person rows.
                                dtDeleted = dt.GetChanges(System.Data.DataRowState.Deleted);
                                
                                // dtDeleted is null when t146person held no deleted rows, for
                                // example when this pass ran only for deletions in another table.
                                DeletePersonEcoorg(dtDeleted);                                

                                Set_t146person_DeleteCommand();
                                // The person rows themselves are deleted last, after the price
                                // history, the document links and the ecoorg rows.
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion
                        #region KODE_TEMA
                        case "KODE_TEMA":
                            {
                                dt = ds_object.Tables["t148tema"];

                                Set_t148tema_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_OART
                        case "KODE_OART":
                            {
                                // The charge/type relation is handled before t151artskode and
                                // t186art_avg are deleted.
                                UpdateAvgiftArtRelation("Delete", ds_object);

                                // On delete, t151artskode is removed before t186art_avg, the same
                                // order in which they are inserted.
                                dt = ds_object.Tables["t151artskode"];

                                Set_t151artskode_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);

                                DataTable dtAvgifter = ds_object.Tables["t186art_avg"];
                                Set_t186art_avg_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dtAvgifter);

                                break;
                            }
                        #endregion

                        #region KODE_KONTO
                        case "KODE_KONTO":
                            {
                                // Person/account links are deleted before the account codes. This
                                // is the reverse of the insert order, so no link refers to a
                                // removed account.
                                oRelTables = new cRelTables(activeconn);
                                sStatus = oRelTables.Save_t252person_konto_delete(ref this.ds_object);
                                // A failed relation delete throws before any account code is
                                // removed.
                                if (sStatus != "OK")
                                {
                                    throw new DatabaseException(sStatus);
                                }

                                // The account codes are deleted with the same command that
                                // KODE_OAKT uses.
                                dt = ds_object.Tables["t154aktivitetskode"];
                                Set_t154aktivitetskode_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion
                        #region KODE_OAVG
                        case "KODE_OAVG":
                            {
                                dt = ds_object.Tables["t152avgiftskode"];

                                Set_t152avgiftskode_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_OOBJ
                        case "KODE_OOBJ":
                            {
                                // KODE_OOBJ and KODE_KOSTN delete from t153objektkode with the
                                // same command.
                                dt = ds_object.Tables["t153objektkode"];

                                Set_t153objektkode_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_KOSTN
                        case "KODE_KOSTN":
                            {
                                dt = ds_object.Tables["t153objektkode"];

                                Set_t153objektkode_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_OAKT
                        case "KODE_OAKT":
                            {
                                dt = ds_object.Tables["t154aktivitetskode"];
                                Set_t154aktivitetskode_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion
                        #region KODE_PROSJ
                        case "KODE_PROSJ":
                            {
                                dt = ds_object.Tables["t112dok_prosjekt"];

                                Set_t112dok_prosjekt_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_BUD
                        case "KODE_BUD":
                            {
                                dt = ds_object.Tables["t245budsjettrevisjon"];

                                Set_t245budsjettrevisjon_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_AVSKR
                        case "KODE_AVSKR":
                            {
                                dt = ds_object.Tables["t248avskrivning"];
                                Set_t248avskrivning_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_RELKODE
                        case "KODE_RELKODE":
                            {
                                dt = ds_object.Tables["t74relasjonskode"];
                                Set_t74relasjonskode_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_KVITTERINGPUNKTER
                        case "KODE_KVITT":
                            {
                                // KODE_KVITT deletes receipt points without touching any form
                                // rows.
                                dt = ds_object.Tables["t263kvittpunkter"];
                                Set_t263kvittpunkter_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_KVITTERING_SKJEMA
                        case "KODE_KVSKJ":
                            {
                                // Receipt points are deleted before their forms. On insert the
                                // forms go in first.
                                dt = ds_object.Tables["t263kvittpunkter"];
                                Set_t263kvittpunkter_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                if (sStatus != "OK")
                                {
                                    throw new DatabaseException(sStatus);
                                }

                                // dt is reused for the second table. The form delete status is
                                // left for the shared check, where a foreign key error becomes the
                                // code-in-use message.
                                dt = ds_object.Tables["t265kvittskjemaer"];
                                Set_t265kvittskjemaer_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);

                                break;

                            }
                        #endregion

                        #region KODE_DOKTYP
                        case "KODE_DOKTYP":
                            {
                                dt = ds_object.Tables["t113dok_type"];
                                Set_t113dok_type_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion
                        #region KODE_NEDKOST
                        case "KODE_NEDEKOST":
                            {
                                // No "%" handling is done on delete; the deleted rows are handed
                                // over as they are.
                                dt = ds_object.Tables["t172nedetidkost"];

                                Set_t172nedetidkost_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_LAGRING
                        case "KODE_LAGRING":
                            {
                                dt = ds_object.Tables["t32lagrings_kode"];

                                Set_t32lagrings_kode_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion

                        #region KODE_VEDLHOLDSKODE
                        case "KODE_VEDLHOLDSKODE":
                            {
                                dt = ds_object.Tables["t63vedl_holds_kode"];

                                Set_t63vedl_holds_kode_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion
						
						#region KODE_INSTANS
                        case "KODE_INSTANS":
                            {
                                dt = ds_object.Tables["t18instans"];

                                Set_t18instans_DeleteCommand();
                                sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion
						
						#region Utstyrstype
                        case "KODE_UTYPM":
                            {
							
								// t136tekn_type relations are removed before the equipment types
								// they refer to.
								oRelTables = new cRelTables(activeconn);
								sStatus = oRelTables.Save_t136tekn_type_delete(ref this.ds_object);
                                // A failed relation delete throws here, so no equipment type row
                                // is deleted while its t136tekn_type rows were not removed.
                                if (sStatus != "OK")
                                {
                                    throw new DatabaseException(sStatus);
                                }
								
								dt = ds_object.Tables["t77utstyr_type"];

								Set_t77utstyr_type_DeleteCommand();
								sStatus = activeconn.DeleteFromTable(dt);
                                break;
                            }
                        #endregion
						#region KODE_ARBOR JTArbeid
                        case "KODE_ARBOR":
                            {
								// KODE_ARBOR deletes from t228arbeidsordre alone.
								dt = ds_object.Tables["t228arbeidsordre"];

								Set_t228arbeidsordre_DeleteCommand();
								sStatus = activeconn.DeleteFromTable(dt);

                                break;
                            }
                        #endregion
						#region KODE_KOBL
                        case "KODE_KOBL":
                            {
								// Deleted coupling rows are removed through their own delete
								// command.
								dt = ds_object.Tables["kobl_arbordr_omr"];

								Set_kobl_arbordr_omr_DeleteCommand();
								sStatus = activeconn.DeleteFromTable(dt);

                                break;
                            }
                        #endregion
						
						#region KODE_FIRMA
                        case "KODE_FIRMA":
                            {
								// Person rows are deleted before the company they belong to. This
								// is the reverse of the insert order.
								DataTable dtT146_2	= ds_object.Tables["t146person"];
								Set_t146person_DeleteCommand();		// For row status Deleted
								// Person rows here go straight through the t146person delete
								// command, without the price history, link and ecoorg steps that
								// the KODE_PERS case runs first.
								sStatus = activeconn.DeleteFromTable(dtT146_2);
								if (sStatus != "OK")
								{
									throw new DatabaseException(sStatus);
								}
								
								dt = ds_object.Tables["t149firma"];
                                Set_t149firma_DeleteCommand();
								// The company delete status goes to the shared check, so a company
								// that is still referenced returns the code-in-use message.
								sStatus = activeconn.DeleteFromTable(dt);

                                break;
                            }
                        #endregion
						#region KODE_KPI
						case "KODE_KPI":
						{
							// KODE_KPI and KODE_DL delete from brukersporringer with the
							// cObjectConfig delete command.
							dt = ds_object.Tables["brukersporringer"];
							cObjectConfig.Set_brukersporringer_DeleteCommand(activeconn);	// For row status Deleted
							sStatus = activeconn.DeleteFromTable(dt);
							break;
						}
						#endregion
						#region KODE_DL
						case "KODE_DL":
						{
							dt = ds_object.Tables["brukersporringer"];
							cObjectConfig.Set_brukersporringer_DeleteCommand(activeconn);	// For row status Deleted
							sStatus = activeconn.DeleteFromTable(dt);
							break;
						}
						#endregion
						#region KODE_FS
						case "KODE_FS":
						{
							// The SQL field is rebuilt from the detail table even on delete,
							// matching the update and insert passes for KODE_FS.
							cUserQuery.UpdateSQLFieldFromDetailTable(activeconn, ref ds_object);
							// The table is fetched after the by-ref call, as in the other two
							// KODE_FS cases.
							dt = ds_object.Tables["brukersporringer"];
							cObjectConfig.Set_brukersporringer_DeleteCommand(activeconn);	// For row status Deleted
							sStatus = activeconn.DeleteFromTable(dt);
							break;
						}
						#endregion
						#region KODE_BESL
						case "KODE_BESL":
						{
							dt = ds_object.Tables["t182rcm_besltre"];

							cAnalysisGraphics.Set_t182rcm_besltre_DeleteCommand(activeconn);	// For row status Deleted
							sStatus = activeconn.DeleteFromTable(dt);
							break;
						}
						#endregion
						#region KODE_RISK
						case "KODE_RISK":
						{
							dt = ds_object.Tables["t178rcm_risikokonf"];

							// No special handling is done for K1 to K3 on delete.
							cAnalysisGraphics.Set_t178rcm_risikokonf_DeleteCommand(activeconn);	// For row status Deleted
							sStatus = activeconn.DeleteFromTable(dt);
							break;
						}
						#endregion
						#region KODE_RKON
						case "KODE_RKON":
						{
							dt = ds_object.Tables["t179rcm_konskonf"];

							cAnalysisGraphics.Set_t179rcm_konskonf_DeleteCommand(activeconn);	// For row status Deleted
							sStatus = activeconn.DeleteFromTable(dt);
							break;
						}
						#endregion
						#region KODE_RSAN
						case "KODE_RSAN":
						{
							dt = ds_object.Tables["t180rcm_sannskonf"];
							cAnalysisGraphics.Set_t180rcm_sannskonf_DeleteCommand(activeconn);	// For row status Deleted
							sStatus = activeconn.DeleteFromTable(dt);
							break;
						}
						#endregion
						#region KODE_RKAR
						case "KODE_RKAR":
						{
							dt = ds_object.Tables["t181rcm_risikokar"];

							cAnalysisGraphics.Set_t181rcm_risikokar_DeleteCommand(activeconn);	// For row status Deleted
							sStatus = activeconn.DeleteFromTable(dt);
							break;
						}
						#endregion
                    #region KODE_RKAT
                    case "KODE_RKAT":
                        {
                            dt = ds_object.Tables["t233analysekategori"];
                            // Deleted analysis categories use the cAnalysis delete command,
                            // matching the other two passes.
                            cAnalysis.Set_t233analysekategori_DeleteCommand(activeconn);
                            sStatus = activeconn.DeleteFromTable(dt);
                            break;
                        }
                    #endregion
                    default:
                        // Fallback delete. The table name is derived in the same way as in the
                        // update and insert fallbacks.
                        if (name.Substring(0, 5).ToUpper() == "KODE_")
                        {
                            dt = ds_object.Tables[name.Substring(5).ToLower()];

                            // The delete command is built for the same lower-cased suffix that
                            // named the table above.
                            Set_codetable_DeleteCommand(name.Substring(5).ToLower());
                            sStatus = activeconn.DeleteFromTable(dt);
                        }
                        break;
                    }
                    // Only this delete check maps an error to a user message. The update and
                    // insert checks return the raw database text.
                    if (sStatus != "OK")
                    {
                        // A foreign key violation, as reported by Oracle (ORA-02292) or SQL
                        // Server, means the code is still in use. It is replaced by the user
                        // message for that case. Any other error text is passed on unchanged.
                        if (sStatus.Contains("ORA-02292") || sStatus.Contains("DELETE statement conflicted with the REFERENCE constraint"))
							sStatus	= FDVLib.cJTApplicationText.GetUserMessage("CANNOTDELETECODEINUSE");
                        // String.Contains is case-sensitive, so the mapping happens only for those
                        // exact spellings; any other text, including a differently cased one, is
                        // thrown as it came.
                        throw new DatabaseException(sStatus);
                    }
                }

                #endregion

            }
            catch (DatabaseException DBEx)
            {
                // Database errors come back as their database message, and all other errors as
                // their exception message. Save never rethrows.
                sStatus = DBEx.DatabaseMessage;
            }
            catch (System.Exception Ex)
            {
                // Any other exception, such as one from Substring on a short category or from a
                // helper method, is reduced to its Message. Its type and stack trace are not kept.
                sStatus = Ex.Message;
            }

            // The result is "OK" only when every pass that ran finished without throwing. Any
            // other value is the error text set in one of the two catches.
            return sStatus;
        }

        #endregion


    }
}
