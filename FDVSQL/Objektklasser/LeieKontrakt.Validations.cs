/*
 * Checks and fills lease contract data held in the ds_object DataSet before it is saved, returning
 * "OK" or a user message instead of throwing. Single-row checks take a DataRow: one confirms that
 * its location code exists, one fills leaadd_id, and one fills periodrule. Contract-wide checks
 * walk the leasepro, leaseadd, leaseadd_enk, leasesub and leasesub_enk tables, skip deleted rows
 * and stop at the first problem found. Text put into SQL goes through SqlEscape, which doubles
 * single quotes, and ids go through SqlNumber, which accepts only text that parses as a long.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using FDVLib;
using CommonLibraries.DatabaseManager;
using System.Linq;

namespace FDVSQL.Objektklasser
{
    public partial class LeieKontrakt: cObject
    {
        #region from CreateNewObject

        /// <summary>
        /// Builds the leasepro table with its address, area and cost columns and links it to
        /// lealease through lealease_id. The relation needs lealease in ds_object already and a
        /// lealease_id column in both tables; none of the columns added here is lealease_id, so it
        /// has to come from CreateDataTable. Calling this twice fails, because
        /// DataTableCollection.Add throws on a duplicate table name.
        /// </summary>
        private void CreateLeaseProTableOld()
        {
            ds_object.Tables.Add(HelpClasses.CreateDataTable("leasepro"));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("komm", System.Type.GetType("System.String")));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("gnr", System.Type.GetType("System.String")));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("bnr", System.Type.GetType("System.String")));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("fnr", System.Type.GetType("System.String")));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("snr", System.Type.GetType("System.String")));
            // Only costsforunit, proobject_area, estimated_common_pct and estimated_area are typed
            // as double; every other column here holds text.
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("costsforunit", System.Type.GetType("System.Double")));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("costunit", System.Type.GetType("System.String")));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("proobject_area", System.Type.GetType("System.Double")));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("rent_object", System.Type.GetType("System.String")));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("rent_object_name", System.Type.GetType("System.String")));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("gateadresse", System.Type.GetType("System.String")));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("rent_address_1", System.Type.GetType("System.String")));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("rent_address_2", System.Type.GetType("System.String")));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("prozip_code", System.Type.GetType("System.String")));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("zip_township", System.Type.GetType("System.String")));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("estimated_common_pct", System.Type.GetType("System.Double")));
            ds_object.Tables["leasepro"].Columns.Add(new DataColumn("estimated_area", System.Type.GetType("System.Double")));
            // Without lealease_id in both tables, the column lookups return null and the
            // DataRelation constructor throws.
            ds_object.Relations.Add(new DataRelation("lealease_leasepro", ds_object.Tables["lealease"].Columns["lealease_id"], ds_object.Tables["leasepro"].Columns["lealease_id"]));
        }

        #endregion

        #region ROW UPDATING VALIDATIONS
        /// <summary>
        /// Turns null into an empty string and doubles each single quote so the value stays inside
        /// a quoted SQL literal, e.g. a'b becomes a''b.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Trims the value, parses it as an invariant-culture long and returns its canonical text,
        /// so " 042 " becomes "42" and "-7" stays "-7". Null, DBNull, empty text, "4.5" or a value
        /// above long.MaxValue all throw ArgumentException.
        /// </summary>
        private static string SqlNumber(object value)
        {
            string text = value == null ? "" : value.ToString().Trim();
            long number;
            if (!long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                throw new ArgumentException("Invalid numeric value");
            }
            return number.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Only the first filled code is checked, in this order: outdoor area (proland), ground
        /// (proground), building (probld) and then the object itself (pro); any later codes on the
        /// same row are ignored. A row with both proland_code and probld_code only has its
        /// proland_code looked up.
        /// </summary>
        public string ValidateRentalObjects(System.Data.DataRow dr)
        {
            string sRes = "OK";
            try
            {
                if (dr["proland_code"].ToString().Length > 0) // Utelokalet
                {
                    // GetDBText returning empty text is taken to mean that no row matched the
                    // code.
                    if (HelpClasses.GetDBText("select proland_code from proland where proland_code = '" + SqlEscape(dr["proland_code"].ToString()) + "'").ToString().Length == 0)
                    {
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("OUTDNOTEXIST", dr["proland_code"].ToString()));
                    }
                }
                else if (dr["proground_code"].ToString().Length > 0) // Tomt
                {
                    if (HelpClasses.GetDBText("select proground_code from proground where proground_code = '" + SqlEscape(dr["proground_code"].ToString()) + "'").ToString().Length == 0)
                    {
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("GROUNDNOTEXISTS"));
                    }
                }
                else if (dr["probld_code"].ToString().Length > 0) // Bld
                {
                    // Room, flat, floor and zone are looked up together with the building code, so
                    // a room code that exists only under another building is rejected. Again only
                    // the first filled sub-level is checked.
                    if (dr["probldrom_code"].ToString().Length > 0) // Rom
                    {
                        if (HelpClasses.GetDBText("select probldrom_code from probldrom where probldrom_code = '" + SqlEscape(dr["probldrom_code"].ToString()) + "' and probld_code = '" + SqlEscape(dr["probld_code"].ToString()) + "'").ToString().Length == 0)
                        {
                            throw new DatabaseException(cJTApplicationText.GetUserMessage("ROOMNOTEXIST"));
                        }
                    }
                    else if (dr["probldflat_code"].ToString().Length > 0) //Leilighet
                    {
                        if (HelpClasses.GetDBText("select probldflat_code from probldflat where probldflat_code = '" + SqlEscape(dr["probldflat_code"].ToString()) + "' and probld_code = '" + SqlEscape(dr["probld_code"].ToString()) + "'").ToString().Length == 0)
                        {
                            throw new DatabaseException(cJTApplicationText.GetUserMessage("FLATNOTEXIST"));
                        }
                    }
                    else if (dr["probldfloor_code"].ToString().Length > 0) //Etasje
                    {
                        if (HelpClasses.GetDBText("select probldfloor_code from probldfloor where probldfloor_code = '" + SqlEscape(dr["probldfloor_code"].ToString()) + "' and probld_code = '" + SqlEscape(dr["probld_code"].ToString()) + "'").ToString().Length == 0)
                        {
                            throw new DatabaseException(cJTApplicationText.GetUserMessage("FLOORNOTEXIST"));
                        }
                    }
                    else if (dr["probldzone_code"].ToString().Length > 0) // Sone
                    {
                        if (HelpClasses.GetDBText("select probldzone_code from probldzone where probldzone_code = '" + SqlEscape(dr["probldzone_code"].ToString()) + "' and probld_code = '" + SqlEscape(dr["probld_code"].ToString()) + "'").ToString().Length == 0)
                        {
                            throw new DatabaseException(cJTApplicationText.GetUserMessage("ZONENOTEXIST"));
                        }
                    }
                    else if (HelpClasses.GetDBText("select probld_code from probld where probld_code = '" + SqlEscape(dr["probld_code"].ToString()) + "'").ToString().Length == 0)
                    {
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("BUILDINGNOTEXIST"));
                    }
                }
                else if (dr["pro_code"].ToString().Length > 0) // Objekt
                {
                    if (HelpClasses.GetDBText("select pro_code from pro where pro_code = '" + SqlEscape(dr["pro_code"].ToString()) + "'").ToString().Length == 0)
                    {
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("PROPNOTEXIST"));
                    }
                }
                else
                {
                    // A row with none of the five codes filled gets the RONOTENTERED message.
                    throw new DatabaseException(cJTApplicationText.GetUserMessage("RONOTENTERED"));
                }

            }
            catch (DatabaseException e)
            {
                // DatabaseException carries its user text in DatabaseMessage; any other exception,
                // such as a missing column in dr, returns its Message instead.
                sRes = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                sRes = e.Message;
            }
            return sRes;
        }

        /// <summary>
        /// Fills an empty leaadd_id from the leatype entry for the contract's lea_type, which is
        /// read from the first lealease row. It returns "OK" whether or not it wrote a value. If
        /// lealease has no rows, the IndexOutOfRangeException becomes the returned message.
        /// </summary>
        public string ValidateCostCategories(System.Data.DataRow dr)
        {
            string sRes = "OK";
            try
            {
                if (dr["leaadd_id"].ToString().Length == 0 && ds_object.Tables["lealease"].Rows[0]["lea_type"].ToString().Length > 0)
                {
                    dr["leaadd_id"] = HelpClasses.GetDBInt("select leaadd_id from leatype where lea_type = '" + SqlEscape(ds_object.Tables["lealease"].Rows[0]["lea_type"].ToString()) + "'");
                }
            }
            catch (DatabaseException e)
            {
                sRes = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                sRes = e.Message;
            }
            return sRes;
        }

        /// <summary>
        /// Looks periodrule up again when it is empty, or when the row is Modified and its
        /// leaadd_id differs from the original version. The RowState test comes first so that the
        /// Original version is never read for an Added row, which has none.
        /// </summary>
        public string SetPeriodRule(System.Data.DataRow dr)
        {
            string sRes = "OK";
            try
            {
                if (dr["periodrule"].ToString().Length == 0 || (dr.RowState == DataRowState.Modified && dr["leaadd_id"].ToString() != dr["leaadd_id", DataRowVersion.Original].ToString()))
                {
                    // With no leaadd_id the row is left unchanged. ValidateCostCategories is the
                    // method here that fills leaadd_id, so running it first lets a new row get its
                    // period rule.
                    if (dr["leaadd_id"].ToString().Length > 0)
                    {
                        // A leaadd_id that is not a whole number makes SqlNumber throw, and the
                        // catch below returns "Invalid numeric value".
                        string sPeriodrule = HelpClasses.GetDBText("select periodrule from leaaddtype where leaadd_id = " + SqlNumber(dr["leaadd_id"])).ToString();
                        dr["periodrule"] = sPeriodrule;
                    }
                }
            }
            catch (DatabaseException e)
            {
                sRes = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                sRes = e.Message;
            }
            return sRes;
        }
        
        /// <summary>
        /// Returns true as soon as one non-deleted row has an empty credit_ecoact_code; the local
        /// is named as if it meant the opposite. Deleted rows are skipped because reading their
        /// current values throws DeletedRowInaccessibleException.
        /// </summary>
        private bool IsArtNotSetForTable(string table)
        {
            bool getsIsSet = false;

            foreach (DataRow dr in ds_object.Tables[table].Rows)
            {
                if ((dr.RowState != DataRowState.Deleted) && dr["credit_ecoact_code"].ToString().Length == 0)
                {
                    getsIsSet = true;
                    break;
                }
            }

            return getsIsSet;
        }

        /// <summary>
        /// Returns true when some non-deleted row has neither a prosj_ref nor an ecocost_code.
        /// </summary>
        private bool IsAccountAndProjectNotSetForTable(string table)
        {
            bool getsIsSet = false;

            foreach (DataRow dr in ds_object.Tables[table].Rows)
            {
                if ((dr.RowState != DataRowState.Deleted) && dr["prosj_ref"].ToString().Length == 0 && dr["ecocost_code"].ToString().Length == 0)
                {
                    getsIsSet = true;
                    break;
                }
            }

            return getsIsSet;
        }

        /// <summary>
        /// Returns true when some non-deleted row has both prosj_ref and ecocost_code filled.
        /// </summary>
        private bool IsBothAccountAndProjectSetForTable(string table)
        {
            bool getsIsSet = false;

            foreach (DataRow dr in ds_object.Tables[table].Rows)
            {
                if ((dr.RowState != DataRowState.Deleted) && dr["prosj_ref"].ToString().Length > 0 && dr["ecocost_code"].ToString().Length > 0)
                {
                    getsIsSet = true;
                    break;
                }
            }

            return getsIsSet;
        }

        /// <summary>
        /// Runs the three cost-row checks in a fixed order and returns the first failure. For
        /// example, a row with both project and account set and no credit_ecoact_code reports the
        /// both-set message, not the missing-Art message.
        /// </summary>
        private string ValidateCostRows()
        {
            string resultValidateBothAccountAndProjectSet = IsBothAccountAndProjectSet();
            if (resultValidateBothAccountAndProjectSet != "OK")
            {
                return resultValidateBothAccountAndProjectSet;
            }

            string resultValidateAccountAndProjectNotSet = IsAccountAndProjectNotSet();
            if (resultValidateAccountAndProjectNotSet != "OK")
            {
                return resultValidateAccountAndProjectNotSet;
            }

            string resultValidateArtNotSet = IsArtNotSet();
            if (resultValidateArtNotSet != "OK")
            {
                return resultValidateArtNotSet;
            }
            
            return "OK";
        }

        /// <summary>
        /// Checks leasepro, leaseadd, leaseadd_enk, leasesub and leasesub_enk in that order, with
        /// the same message for each. All five tables must exist in ds_object: a missing name gives
        /// a null table, and the helper's Rows access then throws NullReferenceException, which is
        /// not caught here.
        /// </summary>
        private string IsAccountAndProjectNotSet()
        {
            if (IsAccountAndProjectNotSetForTable("leasepro"))
            {
                return "Anlegg eller prosjekt må være satt - kan ikke lagre";
            }
            else if (IsAccountAndProjectNotSetForTable("leaseadd"))
            {
                return "Anlegg eller prosjekt må være satt - kan ikke lagre";
            }
            else if (IsAccountAndProjectNotSetForTable("leaseadd_enk"))
            {
                return "Anlegg eller prosjekt må være satt - kan ikke lagre";
            }
            else if (IsAccountAndProjectNotSetForTable("leasesub"))
            {
                return "Anlegg eller prosjekt må være satt - kan ikke lagre";
            }
            else if (IsAccountAndProjectNotSetForTable("leasesub_enk"))
            {
                return "Anlegg eller prosjekt må være satt - kan ikke lagre";
            }
            else
            {
                return "OK";
            }
        }

        /// <summary>
        /// Same table order and same precondition as the account/project check, applied to the
        /// credit_ecoact_code column.
        /// </summary>
        private string IsArtNotSet()
        {
            if (IsArtNotSetForTable("leasepro"))
            {
                return "Art må være satt - kan ikke lagre";
            }
            else if (IsArtNotSetForTable("leaseadd"))
            {
                return "Art må være satt - kan ikke lagre";
            }
            else if (IsArtNotSetForTable("leaseadd_enk"))
            {
                return "Art må være satt - kan ikke lagre";
            }
            else if (IsArtNotSetForTable("leasesub"))
            {
                return "Art må være satt - kan ikke lagre";
            }
            else if (IsArtNotSetForTable("leasesub_enk"))
            {
                return "Art må være satt - kan ikke lagre";
            }
            else
            {
                return "OK";
            }
        }

        /// <summary>
        /// Same five tables in the same order, failing on the first row that has both project and
        /// account.
        /// </summary>
        private string IsBothAccountAndProjectSet()
        {
            if (IsBothAccountAndProjectSetForTable("leasepro"))
            {
                return "Noen kostnadselementer har både prosjekt og anlegg satt - kan ikke lagre";
            }
            else if (IsBothAccountAndProjectSetForTable("leaseadd"))
            {
                return "Noen kostnadselementer har både prosjekt og anlegg satt - kan ikke lagre";
            }
            else if (IsBothAccountAndProjectSetForTable("leaseadd_enk"))
            {
                return "Noen kostnadselementer har både prosjekt og anlegg satt - kan ikke lagre";
            }
            else if (IsBothAccountAndProjectSetForTable("leasesub"))
            {
                return "Noen kostnadselementer har både prosjekt og anlegg satt - kan ikke lagre";
            }
            else if (IsBothAccountAndProjectSetForTable("leasesub_enk"))
            {
                return "Noen kostnadselementer har både prosjekt og anlegg satt - kan ikke lagre";
            }
            else
            {
                return "OK";
            }
        }

        /// <summary>
        /// Makes one database lookup for each non-deleted row to get the ecoact description that is
        /// combined with the row's own description on the invoice.
        /// </summary>
        private string ValidateDescriptionLength(string table)
        {
            foreach (DataRow dr in ds_object.Tables[table].Rows)
            {
                if ((dr.RowState != DataRowState.Deleted))
                {
                    string sEcoactDesc = HelpClasses.GetDBText("select description from ecoact where ecoact_code = '" + SqlEscape(dr["credit_ecoact_code"].ToString()) + "'").ToString();
                    string sDescription = dr["description"].ToString();
                    if (sEcoactDesc.Length + sDescription.Length > 57) //Gir en shortvarchar160 hvis totallengden er 58 hvilket er for langt til kommandoen var_concat i selectkommandoen når man henter tekstene til fakturaen
                    {
                        // The combined length is at least 58 here, so the joined text with " - "
                        // is at least 61 characters long and Substring(0, 60) cannot run past its
                        // end. For example, 30 + 28 characters gives 61 characters, cut to 60.
                        return "Beskrivelsefeltet er for langt - tekst på faktura vil bli: " + (sEcoactDesc + " - " + sDescription).Substring(0, 60);
                    }
                }
            }
            return "OK";
        }

        /// <summary>
        /// Rejects a row that combines a building with an outdoor area or ground, and a row that
        /// combines outdoor area and ground. pro_code is not considered, so a building together
        /// with pro_code passes. Whitespace-only codes count as empty here, while
        /// ValidateRentalObjects treats them as filled.
        /// </summary>
        private string ValidatePropertyObjectsNotMixed()
        {
            foreach (DataRow dr in ds_object.Tables["leasepro"].Rows)
            {
                if ((dr.RowState != DataRowState.Deleted))
                {
                    string sBuilding = dr["probld_code"].ToString();
                    string sPropertyLand = dr["proland_code"].ToString();
                    string sGround = dr["proground_code"].ToString();

                    if (!string.IsNullOrWhiteSpace(sBuilding))
                    {
                        if (!string.IsNullOrWhiteSpace(sPropertyLand) || !string.IsNullOrWhiteSpace(sGround))
                        {
                            return cJTApplicationText.GetUserMessage("ContractLineCannotMixObjectTypes");
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(sPropertyLand) && !string.IsNullOrWhiteSpace(sGround))
                    {
                        return cJTApplicationText.GetUserMessage("ContractLineCannotMixGroundAndOutdoor");
                    }
                }
            }
            return "OK";
        }

        /// <summary>
        /// Resolves every object, building, outdoor and ground code on every non-deleted leasepro
        /// row to a pro_code and requires all of them to be the same. sContractProperty holds the
        /// first pro_code found and is compared with each later one. For example, row one with
        /// pro_code P1 and row two with a building whose pro_code is P2 gives
        /// ContractMustHaveUniquePropertyCodes.
        /// </summary>
        private string ValidateUniqueProperty()
        {
            string sContractProperty = "";
            DataTable dt;
            foreach (DataRow dr in ds_object.Tables["leasepro"].Rows)
            {
                if ((dr.RowState != DataRowState.Deleted))
                {
                    // Objekt
                    string sProperty = dr["pro_code"].ToString();
                    if (!string.IsNullOrEmpty(sProperty))
                    {
                        if (!string.IsNullOrEmpty(sProperty) && !string.IsNullOrEmpty(sContractProperty) && sProperty != sContractProperty)
                        {
                            return cJTApplicationText.GetUserMessage("ContractMustHaveUniquePropertyCodes");
                        }
                        sContractProperty = sProperty;
                    }
                    // Bygg
                    string sBuilding = dr["probld_code"].ToString();
                    if (!string.IsNullOrEmpty(sBuilding))
                    {
                        // A building with no pro_code returns BuildingWithoutProperty before any
                        // comparison is made.
                        sProperty = HelpClasses.GetDBText("select pro_code from probld where probld_code = '" + SqlEscape(sBuilding) + "'").ToString();
                        if (string.IsNullOrEmpty(sProperty))
                        {
                            return cJTApplicationText.GetUserMessage("BuildingWithoutProperty");
                        }
                        if (!string.IsNullOrEmpty(sProperty) && !string.IsNullOrEmpty(sContractProperty) && sProperty != sContractProperty)
                        {
                            return cJTApplicationText.GetUserMessage("ContractMustHaveUniquePropertyCodes");
                        }
                        sContractProperty = sProperty;
                    }
                    // Exterior
                    string sExterior = dr["proland_code"].ToString();
                    if (!string.IsNullOrEmpty(sExterior))
                    {
                        // An outdoor area with no pro_code returns OutDoorWithoutProperty.
                        sProperty = HelpClasses.GetDBText("select pro_code from proland where proland_code = '" + SqlEscape(sExterior) + "'").ToString();
                        if (string.IsNullOrEmpty(sProperty))
                        {
                            return cJTApplicationText.GetUserMessage("OutDoorWithoutProperty");
                        }
                        if (!string.IsNullOrEmpty(sProperty) && !string.IsNullOrEmpty(sContractProperty) && sProperty != sContractProperty)
                        {
                            return cJTApplicationText.GetUserMessage("ContractMustHaveUniquePropertyCodes");
                        }
                        sContractProperty = sProperty;
                    }
                    // Ground
                    string sGround = dr["proground_code"].ToString();
                    if (!string.IsNullOrEmpty(sGround))
                    {
                        // Collects each property a ground can belong to: outdoor areas linked to
                        // it through land_property_ground_property, direct proproground links, and
                        // buildings placed on it. DISTINCT and UNION remove duplicates, and two of
                        // the branches drop null pro_codes.
                        dt = HelpClasses.GetDataTable("select distinct pro_code from (" +
                                                        "select proland.pro_code pro_code from proland inner join land_property_ground_property on proland.proland_code = land_property_ground_property.land_property_code where land_property_ground_property.ground_property_code = '" + SqlEscape(sGround) + "' and proland.pro_code is not null " +
                                                        "union select pro_code from proproground where proground_code = '" + SqlEscape(sGround) + "' " +
                                                        "union select pro_code from probld where proground_code = '" + SqlEscape(sGround) + "' and probld.pro_code is not null " +
                                                        ")");
                        // No candidate at all means the ground belongs to no property.
                        if (dt.Rows.Count == 0)
                        {
                            return cJTApplicationText.GetUserMessage("GroundWithoutProperty");
                        }
                        bool foundOK = false;
                        foreach (DataRow row in dt.Rows)
                        {
                            if (!string.IsNullOrEmpty(row[0].ToString()))
                            {
                                // A ground passes if any candidate equals the current contract
                                // property. When no property is known yet, the first non-empty
                                // candidate returned is adopted, and later rows are compared
                                // against it. For example, candidates {P1, P3} with P1 already set
                                // pass.
                                if (string.IsNullOrEmpty(row[0].ToString()) || string.IsNullOrEmpty(sContractProperty) || row[0].ToString() == sContractProperty)
                                {
                                    foundOK = true;
                                    sContractProperty = row[0].ToString();
                                    break;
                                }
                            }
                        }
                        // Every candidate differing from the property already found means the
                        // ground lies on another property.
                        if (!foundOK)
                        {
                            return cJTApplicationText.GetUserMessage("ContractMustHaveUniquePropertyCodes");
                        }
                    }
                }
            }
            return "OK";
        }

        /// <summary>
        /// Requires that leaseadd rows sharing an account code (Art) all carry the same settlement
        /// rule and percentages. Rows for which no account can be found are skipped.
        /// </summary>
        private string ValidateSettlementRules()
        {
            // Samme art kan ikke være ulike - sjekk her og stopp
            List<SettlementData> settlementData = new List<SettlementData>();

            foreach (DataRow dr in ds_object.Tables["leaseadd"].Rows)
            {
                if ((dr.RowState != DataRowState.Deleted))
                {
                    string sLeaaddId = dr["leaadd_id"].ToString();
                    string sAccountCode = dr["credit_ecoact_code"].ToString();
                    if (string.IsNullOrEmpty(sAccountCode))
                    {
                        // Uses the account from the row's cost type when the row has none. An
                        // empty or non-numeric leaadd_id makes SqlNumber throw ArgumentException;
                        // nothing catches it in this method, so it reaches the caller.
                        sAccountCode = HelpClasses.GetDBText("select ecoact_code from leaaddtype where leaadd_id = " + SqlNumber(sLeaaddId)).ToString();
                    }
                    if (!string.IsNullOrEmpty(sAccountCode))
                    {
                        SettlementData newrule = new SettlementData
                        {
                            AccountCode = sAccountCode,
                            SettlementRule = dr["settlementrule"].ToString(),
                            PropertyPercentage = dr["settlement_pct_property"].ToString(),
                            BuildingPercentage = dr["settlement_pct_building"].ToString(),
                            LandPropertyPercentage = dr["settlement_pct_land_property"].ToString()
                        };
                        // Only the first rule stored for an account is kept, and each later row
                        // with that account is compared against it. The values are compared as
                        // text from ToString, so two percentages that are numerically equal but
                        // written differently count as different.
                        if (settlementData.Any(sr => sr.AccountCode == newrule.AccountCode))
                        {
                            SettlementData oldrule = settlementData.Where(sr => sr.AccountCode == newrule.AccountCode).First();
                            if (newrule.SettlementRule == oldrule.SettlementRule &&
                                newrule.PropertyPercentage == oldrule.PropertyPercentage &&
                                newrule.BuildingPercentage == oldrule.BuildingPercentage &&
                                newrule.LandPropertyPercentage == oldrule.LandPropertyPercentage)
                            {
                                // Dette er OK - fortsetter med loopen
                            }
                            else
                            {
                                return cJTApplicationText.GetUserMessage("NotUniqueSettlmentRules");
                            }
                        }
                        else
                        {
                            settlementData.Add(newrule);
                        }
                    }
                }
            }
            return "OK";
        }

        #endregion

    }

}
