/*
 * Builds the two lists behind the area and contract summary report. It first runs
 * ContractSummaryData with the same parameters to get one row per contract and party. It then
 * queries leasepro for one row per leased object, filtered by the contract type and billing type
 * that the first step read. The area rows are stored both in AreaList and in the static
 * ContractSummaryModel.AllAreasForReport. The contract rows read that static list to show property
 * and building details, so this constructor must run before those properties return anything but
 * empty strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FDVUserMessage;
using ZenriVel.ExtensionMethods;
using ZenriVel.Reports.ViewModel;
using CommonLibraries.DatabaseManager;

namespace ZenriVel.Reports.Data
{
    public class AreaAndContractSummaryData
    {
        /// <summary>
        /// This is the list built by ContractSummaryData. It stays null if that step failed,
        /// because its own catch blocks leave the property unassigned.
        /// </summary>
        public List<ContractSummaryModel> AreaAndContractSummaryList { get; set; }
        /// <summary>
        /// Holds one entry per leasepro row the query returns. It stays null when the query or the
        /// mapping throws, because the catch blocks below only show a message.
        /// </summary>
        public List<AreaModel> AreaList { get; set; }
        /// <summary>
        /// The parameters are passed on unchanged. Their lea_type and leainv_type entries filter
        /// both queries, while ecoorg_code is applied only inside ContractSummaryData.
        /// </summary>
        public AreaAndContractSummaryData(Dictionary<string, string> parameters)
        : base()
        {
            try
            {
                // The contract query runs first because its ContractType and BillingType
                // properties are read below to build the area filter.
                ContractSummaryData c = new ContractSummaryData(parameters);
                AreaAndContractSummaryList = c.ContractSummaryList;
                // Each leasepro row names its leased object by the most specific code it has set,
                // and every CASE takes its first matching branch. For proobject_area the order is
                // room, floor, flat, zone, building, land, ground, then whole property. A room
                // gives its own lease_area, while a floor, flat, building or property gives the
                // sum over its rooms. A zone weights each room by areapart, so a 50 m2 room with
                // areapart 40 adds 50 × 40 / 100 = 20. Rooms whose delete_flag is null count as
                // not deleted. In rent_object_type the land test comes before the building test,
                // and komm, gnr, bnr, fnr and snr come from the ground or from the building's
                // ground.
                string selectSql = "select " +
                                        "case when leasepro.proground_code is not null then proground.komm " +
                                        "when leasepro.probld_code is not null then (select komm from proground where proground_code = probld.proground_code) end komm, " +
                                        "case when leasepro.proground_code is not null then proground.gnr " +
                                        "when leasepro.probld_code is not null then (select gnr from proground where proground_code = probld.proground_code) end gnr, " +
                                        "case when leasepro.proground_code is not null then proground.bnr " +
                                        "when leasepro.probld_code is not null then (select bnr from proground where proground_code = probld.proground_code) end bnr, " +
                                        "case when leasepro.proground_code is not null then proground.fnr " +
                                        "when leasepro.probld_code is not null then (select fnr from proground where proground_code = probld.proground_code) end fnr, " +
                                        "case when leasepro.proground_code is not null then proground.snr " +
                                        "when leasepro.probld_code is not null then (select snr from proground where proground_code = probld.proground_code) end snr, " +
                                        "case when leasepro.probldrom_code is not null then " +
                                            "(select lease_area from probldrom where nvl(probldrom.delete_flag,0) = 0 and probld_code = leasepro.probld_code and probldrom_code = leasepro.probldrom_code) when leasepro.probldfloor_code is not null then " +
                                            "(select sum(lease_area) from probldrom where nvl(probldrom.delete_flag,0) = 0 and probld_code = leasepro.probld_code and probldfloor_code = leasepro.probldfloor_code) when leasepro.probldflat_code is not null then " +
                                            "(select sum(lease_area) from probldrom where nvl(probldrom.delete_flag,0) = 0 and probld_code = leasepro.probld_code and probldflat_code = leasepro.probldflat_code) when leasepro.probldzone_code is not null then " +
                                            "(select sum(lease_area * (" + FDVLib.isyDBC.isyNvl("areapart","100") + " /100)) from probldrom inner join proromzone on probldrom.probld_code = proromzone.probld_code and probldrom.probldrom_code = proromzone.probldrom_code where nvl(probldrom.delete_flag,0) = 0 and proromzone.probld_code = leasepro.probld_code and proromzone.probldzone_code = leasepro.probldzone_code) when leasepro.probld_code is not null then " +
                                            "(select sum(lease_area) from probldrom where nvl(probldrom.delete_flag,0) = 0 and probld_code = leasepro.probld_code) when leasepro.proland_code is not null then " +
                                            "(select area from proland where proland_code = leasepro.proland_code) when leasepro.proground_code is not null then " +
                                            "(select area from proground where proground_code = leasepro.proground_code) when leasepro.pro_code is not null then " +
                                            "(select sum(probldrom.lease_area) from probld inner join probldrom on probld.probld_code = probldrom.probld_code where nvl(probldrom.delete_flag,0) = 0 and probld.pro_code = leasepro.pro_code) end proobject_area, " +
                                        "case when leasepro.probldrom_code is not null then 'PROBLDROM' " +
                                            "when leasepro.probldfloor_code is not null then 'PROBLDFLOOR' " +
                                            "when leasepro.probldflat_code is not null then 'PROBLDFLAT' " +
                                            "when leasepro.probldzone_code is not null then 'PROBLDZONE' " +
                                            "when leasepro.proland_code is not null then 'PROLAND' " +
                                            "when leasepro.probld_code is not null then 'PROBLD' " +
                                            "when leasepro.proground_code is not null then 'PROGROUND' " +
                                            "when leasepro.pro_code is not null then 'PRO' end rent_object_type, " +
                                        "case  when leasepro.probldrom_code is not null then probld.name||' - '||leasepro.probldrom_code||' '||(select description || ' ' || astclstype_code from probldrom where probld_code=leasepro.probld_code and probldrom_code = leasepro.probldrom_code) " +
                                            "when leasepro.probldfloor_code is not null then leasepro.probldfloor_code||' - '||probldfloor.description " +
                                            "when leasepro.probldflat_code is not null then (select flat_ident from probldflat where probld_code=leasepro.probld_code and probldflat_code=leasepro.probldflat_code) " +
                                            "when leasepro.probldzone_code is not null then (select description from probldzone where probld_code=leasepro.probld_code and probldzone_code=leasepro.probldzone_code) " +
                                            "when leasepro.proland_code is not null then " + FDVLib.isyDBC.isyNvl("proland.description","proland.proland_code") + " " +
                                            "when leasepro.probld_code is not null then " + FDVLib.isyDBC.isyNvl("probld.name","probld.probld_code") + " " +
                                            "when leasepro.proground_code is not null then " + FDVLib.isyDBC.isyNvl("proground.name","proground.proground_code") + " " +
                                            "when leasepro.pro_code is not null then " + FDVLib.isyDBC.isyNvl("pro.name", "pro.pro_code") + " end rent_object_name, " +
                                        "case " +
                                            "when leasepro.proground_code is not null and exists (select 1 from probld where probld.proground_code = leasepro.proground_code and length(nvl(address_1,'')) > 0) then (select min(address_1) from probld where probld.proground_code = leasepro.proground_code) " +
                                            "when leasepro.proground_code is not null then (select name from proground where proground.proground_code = leasepro.proground_code) " +
                                            "else null end gateadresse, " +
                                        "case  when leasepro.probldflat_code is not null then (select address_1 from probldflat where probld_code=leasepro.probld_code and probldflat_code=leasepro.probldflat_code) when leasepro.proland_code is not null then proland.address_1 when leasepro.probld_code is not null then probld.address_1 when leasepro.pro_code is not null then pro.address_1 end rent_address_1, " +
                                        "case  when leasepro.proland_code is not null then proland.address_2 when leasepro.probld_code is not null then probld.address_2 when leasepro.pro_code is not null then pro.address_2 end rent_address_2, " +
                                        "" + FDVLib.isyDBC.isyNvl(FDVLib.isyDBC.isyNvl("probld.prozip_code","proland.prozip_code"),"pro.prozip_code") + " prozip_code, " +
                                        "case  when probld.prozip_code is not null then (select zip_township from prozip where prozip_code=probld.prozip_code) when proland.prozip_code is not null then (select zip_township from prozip where prozip_code=proland.prozip_code) when pro.prozip_code is not null then (select zip_township from prozip where prozip_code=pro.prozip_code) end zip_township, " +
                                        "pro.pro_code, " +
                                        "pro.name pro_name, " +
                                        "pro.ecoorg_code, " +
                                        "(select ecoorg.name from ecoorg where ecoorg.ecoorg_code = pro.ecoorg_code) ecoorg_name, " +
                                        "pro.protown_code, " +
                                        "(select protown.name from protown where protown.protown_code = pro.protown_code) protown_name, " +
                                        "probld.probld_code, " +
                                        "probld.name probld_name, " +
                                        "leasepro.lealease_id " +
                                    "from leasepro " +
                                        "left outer join lealease on leasepro.lealease_id = lealease.lealease_id " +
                                        "left outer join pro on leasepro.pro_code = pro.pro_code " +
                                        "left outer join proground on leasepro.proground_code = proground.proground_code " +
                                        "left outer join probld on leasepro.probld_code = probld.probld_code " +
                                        "left outer join proland on leasepro.proland_code = proland.proland_code " +
                                        "left outer join probldfloor on leasepro.probld_code = probldfloor.probld_code and leasepro.probldfloor_code = probldfloor.probldfloor_code " +
                                        "left outer join prozip on pro.prozip_code = prozip.prozip_code ";
                // An empty string here means the query runs without a where clause and returns
                // every leasepro row.
                string whereClause = "";
                // A clause is built only when at least one filter is non-null. A parameter given
                // as an empty string is still non-null, so it still adds a condition.
                if (c.ContractType != null || c.BillingType != null)
                {
                    // Each present filter adds a fragment that starts with " and ". Single quotes
                    // in the value are doubled so the value stays one SQL string literal, e.g. A'B
                    // becomes A''B.
                    whereClause = (c.ContractType != null ? " and lealease.lea_type = '" + c.ContractType.Replace("'", "''") + "'" : "") +
                                  (c.BillingType != null ? " and lealease.leainv_type = '" + c.BillingType.Replace("'", "''") + "'" : "");
                    // Substring(4) drops the leading " and" of the first fragment. For example, "
                    // and lealease.lea_type = 'X'" becomes " lealease.lea_type = 'X'", which then
                    // follows " where ".
                    whereClause = " where " + whereClause.Substring(4);
                }
                // The left outer joins from leasepro keep a row even when the contract or a joined
                // object is missing. A contract with several leased objects therefore yields
                // several rows.
                System.Data.DataTable dataTable = FDVLib.HelpClasses.GetDataTable(selectSql + whereClause);
                // Keys are AreaModel property names and values are the result columns they are
                // filled from. For example, AreaType receives rent_object_type values such as
                // PROBLDROM.
                Dictionary<string, string> fieldMappingDictionary = new Dictionary<string, string>();
                fieldMappingDictionary.Add("AreaType", "rent_object_type");
                fieldMappingDictionary.Add("PropertyCode", "pro_code");
                fieldMappingDictionary.Add("PropertyName", "pro_name");
                fieldMappingDictionary.Add("PropertyCostCenter", "ecoorg_name");
                fieldMappingDictionary.Add("PropertyRegion", "protown_name");
                fieldMappingDictionary.Add("BuildingCode", "probld_code");
                fieldMappingDictionary.Add("BuildingName", "probld_name");
                fieldMappingDictionary.Add("ContractId", "lealease_id");

                AreaList = dataTable.ToList<AreaModel>(fieldMappingDictionary);
                // This static list is shared by every ContractSummaryModel instance and is
                // overwritten by each later run. The contract rows read it on each property
                // access, so they reflect whichever area list was set last.
                ContractSummaryModel.AllAreasForReport = AreaList;
            }
            catch (DatabaseException dbex)
            {
                // A database error is shown by its DatabaseMessage and swallowed, so the
                // constructor returns normally with any list not yet assigned left null.
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                // Any other exception is also only shown, so callers have to check both lists for
                // null.
                cUserMessage.ShowMessage(ex.Message);
            }
        }
    }
}
