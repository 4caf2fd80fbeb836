/*
 * Checks whether the single lease contract in the object's DSObject dataset may be sent to SESAM,
 * and queues it by inserting a 'RentalContract' row into change_log. ShouldExportToSESAM reads the
 * lealease, leasepro and leaserep tables of that dataset and runs a few lookup queries against the
 * database. It returns false with no messages when export is switched off or the status does not
 * invoice; otherwise it collects one message per missing item. ExportToSESAM does not run these
 * checks itself, so a caller that wants only valid contracts queued calls ShouldExportToSESAM
 * first. ExportAllValidLeasesToSESAM queues every qualifying lease with one INSERT ... SELECT, and
 * the static SQL strings and name lists describe the lease object, sublease and contract field
 * sections.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVLib;

namespace FDVSQL.Objektklasser
{
    public partial class LeieKontrakt : cObject
    {
		#region SESAM Export

		/// <summary>
		/// Determines if the lease contract should be exported to SESAM
		/// </summary>
		public bool ShouldExportToSESAM(out List<string> errorMessages)
		{
			// The contract is expected as the first row of the lealease table; an empty table
			// throws here, before the out list is assigned.
			DataRow row = this.DSObject.Tables["lealease"].Rows[0];
			// The list is created before any early return, so callers always get a list, empty on
			// both early false returns.
			errorMessages = new List<string>();

			//Export parameter is not set, so do not export anything.
			if (!cStartData.GetJTParameterBool("ExportContractsToSESAM"))
			{
				// The result is false but the message list is empty, so a caller cannot tell this
				// case from a non-invoicing status by the messages alone.
				return false;
			}

			string leaseStatus = row["LEA_STATUS"].ToString();
			// A blank status returns false without a query, because || short-circuits. Otherwise
			// the status must exist in leastatus with INVOICE_FLAG = -1. Single quotes are doubled
			// so the value stays one SQL string literal, e.g. O'K is sent as 'O''K'. This return
			// also leaves the message list empty.
			if (string.IsNullOrWhiteSpace(leaseStatus) || HelpClasses.GetDBInt(String.Format("select count(*) from leastatus where LEA_STATUS = '{0}' and INVOICE_FLAG = -1", leaseStatus.Replace("'", "''"))) == 0)
			{
				return false;
			}

			// The rows include those marked deleted in the dataset but not yet saved, which is why
			// the filter below skips them by RowState.
			DataRowCollection leaseObjects = this.DSObject.Tables["leasepro"].Rows;
			// && binds tighter than ||. A message is added when there are no undeleted object rows,
			// or when the first undeleted row has all three of the ProCode, ProGroundCode and ProLandCode
			// columns blank. Later rows are not checked.
			DataRow firstObject = leaseObjects.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted);
			// The RowState filter has to run before any field is read, because reading a column of
			// a deleted DataRow throws DeletedRowInaccessibleException.
			if (firstObject == null || string.IsNullOrWhiteSpace(firstObject[ProCode].ToString()) && string.IsNullOrWhiteSpace(firstObject[ProGroundCode].ToString()) && string.IsNullOrWhiteSpace(firstObject[ProLandCode].ToString()))
			{
				// Each message pairs an application-text key with the name of the column or table
				// field that is missing.
				string message = Extensions.NullOrEmptyDefaultString(cJTApplicationText.GetUserMessage("LeaseExportToSESAMMissingProCode"), "LEASEPRO.PRO_CODE");
				errorMessages.Add(message);
			}

			// The two flags below are combined after the loop: hasContractRep says whether any
			// undeleted rep has CONTRACT_FLAG -1, and hasCorrectAddress whether at least one of
			// those reps has a billing address with an external id.
			DataRowCollection leaseReps = this.DSObject.Tables["leaserep"].Rows;
			bool hasContractRep = false;
			bool hasCorrectAddress = false;
			foreach (DataRow rep in leaseReps)
			{
				// The RowState test comes first so that deleted rows are never read. CONTRACT_FLAG
				// is compared as text, so a numeric -1 matches through its ToString form "-1".
				if (rep.RowState != DataRowState.Deleted && rep["CONTRACT_FLAG"].ToString() == "-1")
				{
					// ECOREP_ID is quoted as a string literal in the lookup below, with single
					// quotes doubled.
					string ecorepId = rep["ECOREP_ID"].ToString();
					if (!hasCorrectAddress)
					{
						// A rep passes when the database holds a 'Fakturaadresse' row for it with
						// a non-null external_id. Once one contract rep passes, the remaining reps
						// skip this query.
						hasCorrectAddress = HelpClasses.GetDBInt(String.Format("select count(*) from repaddress where external_id is not null and REPADDRESS_Type = 'Fakturaadresse' and ECOREP_ID='{0}'", ecorepId.Replace("'", "''"))) > 0;
					}
					// This is set even when the address lookup fails, so a contract rep without an
					// address still counts as a contract rep.
					hasContractRep = true;
				}
			}

			// A contract with no contract rep gets only this message, because the address message
			// below also requires hasContractRep.
			if (!hasContractRep)
			{
				string message = Extensions.NullOrEmptyDefaultString(cJTApplicationText.GetUserMessage("LeaseExportToSESAMMissingLeaseRepContractFlag"), "LEASEREP.CONTRACT_FLAG");
				errorMessages.Add(message);
			}

			// Example: rep A has the contract flag and no billing address, rep B has the flag and
			// one. After the loop both flags are true and no message is added. With only rep A,
			// this message is added.
			if (hasContractRep && !hasCorrectAddress)
			{
				string message = Extensions.NullOrEmptyDefaultString(cJTApplicationText.GetUserMessage("LeaseExportToSESAMMissingLeaseRepCorrectAddress"), "REPADDRESS.EXTERNAL_ID");
				errorMessages.Add(message);
			}

			// A DBNull column converts to an empty string, so a null LEA_TYPE counts as missing
			// just like a blank one.
			if (string.IsNullOrWhiteSpace(row["LEA_TYPE"].ToString()))
			{
				string message = Extensions.NullOrEmptyDefaultString(cJTApplicationText.GetUserMessage("LeaseExportToSESAMMissingLeaseType"), "LEA_TYPE");
				errorMessages.Add(message);
			}

			// Any non-blank value passes; the value is not parsed, and start and end are not
			// compared with each other.
			if (string.IsNullOrWhiteSpace(row["RENT_START_DATE"].ToString()))
			{
				string message = Extensions.NullOrEmptyDefaultString(cJTApplicationText.GetUserMessage("LeaseExportToSESAMMissingRentStartDate"), "RENT_START_DATE");
				errorMessages.Add(message);
			}

			if (string.IsNullOrWhiteSpace(row["RENT_END_DATE"].ToString()))
			{
				string message = Extensions.NullOrEmptyDefaultString(cJTApplicationText.GetUserMessage("LeaseExportToSESAMMissingRentEndDate"), "RENT_END_DATE");
				errorMessages.Add(message);
			}

			// Messages accumulate instead of stopping at the first problem, so the caller can show
			// every missing item at once. True only when no check added a message.
			return errorMessages.Count == 0;
		}
		/// <summary>
		/// Adds one change_log row per call for this contract, using Oracle's dual, a sequence's
		/// nextval, the session user and sysdate. Nothing here checks for an existing entry, so
		/// calling it twice inserts two rows.
		/// </summary>
		public void ExportToSESAM()
		{
			// The lealease_id of the first lealease row becomes object_id, quoted as a string
			// literal with single quotes doubled.
			string id = this.DSObject.Tables["lealease"].Rows[0]["lealease_id"].ToString();
			HelpClasses.RunInsertCommand(String.Format("insert into change_log (object_id, object_type, change_log_id, created_by, created_date) select '{0}', 'RentalContract', change_log_id_seq.nextval, user, sysdate from dual", id.Replace("'", "''")));
        }
       
		#endregion
		#region Leieobjekt/Retningslinjer/Reguleringer/Leietillegg/Leiefradrag
		
		/// <summary>
		/// SQL to select objekts for rent contract ("leasepro") section
		/// </summary>
		private static string s_leaseprosql_old = $@"select case when leasepro.proground_code is not null then proground.komm when leasepro.probld_code is not null then (select komm from proground where proground_code = probld.proground_code) end komm, case when leasepro.proground_code is not null then proground.gnr when leasepro.probld_code is not null then (select gnr from proground where proground_code = probld.proground_code) end gnr, case when leasepro.proground_code is not null then proground.bnr when leasepro.probld_code is not null then (select bnr from proground where proground_code = probld.proground_code) end bnr, case when leasepro.proground_code is not null then proground.fnr when leasepro.probld_code is not null then (select fnr from proground where proground_code = probld.proground_code) end fnr, case when leasepro.proground_code is not null then proground.snr when leasepro.probld_code is not null then (select snr from proground where proground_code = probld.proground_code) end snr, case when leasepro.cost_sq is not null then leasepro.cost_sq when leasepro.cost_year is not null then leasepro.cost_year when leasepro.cost_month is not null then leasepro.cost_month end costsforunit, case when leasepro.cost_sq is not null then '{cJTApplicationText.GetUserMessage("M2")}' when leasepro.cost_year is not null then '{cJTApplicationText.GetUserMessage("YEARLY")}' when leasepro.cost_month is not null then '{cJTApplicationText.GetUserMessage("MONTHLY")}' end costunit, case when leasepro.probldrom_code is not null then (select {LeaseHelper.LeaseAreaFieldForRoom} from probldrom where {isyDBC.isyNvl("delete_flag", "0")} = 0 and probld_code = leasepro.probld_code and probldrom_code = leasepro.probldrom_code) when leasepro.probldfloor_code is not null then (select {isyDBC.isyNvl(LeaseHelper.LeaseAreaFieldForFloor, (LeaseHelper.LeaseAreaFieldForFloor == "BTA" ? "get_acc_bta_for_floor" : "get_acc_nta_for_floor") + $"(leasepro.probld_code, leasepro.probldfloor_code)")} from probldfloor where {isyDBC.isyNvl("delete_flag", "0")} = 0 and probld_code = leasepro.probld_code and probldfloor_code = leasepro.probldfloor_code) when leasepro.probldflat_code is not null then (select "+ isyDBC.isyNvl(LeaseHelper.LeaseAreaFieldForFlat, (LeaseHelper.LeaseAreaFieldForFlat == "BTA" ? "get_acc_bta_for_flat" : "get_acc_nta_for_flat") +"(leasepro.probld_code, leasepro.probldflat_code)") +" from probldflat where "+ isyDBC.isyNvl("delete_flag", "0")+" = 0 and probld_code = leasepro.probld_code and probldflat_code = leasepro.probldflat_code) when leasepro.probldzone_code is not null then (select " + isyDBC.isyNvl(LeaseHelper.LeaseAreaFieldForZone, (LeaseHelper.LeaseAreaFieldForZone == "BTA" ? "get_acc_bta_for_zone" : "get_acc_nta_for_zone") + "(probldzone.probld_code, probldzone.probldzone_code)") + " from probldzone where "+ isyDBC.isyNvl("delete_flag", "0")+" = 0 and probld_code = leasepro.probld_code and probldzone_code = leasepro.probldzone_code) when leasepro.probld_code is not null then (select "+ isyDBC.isyNvl(LeaseHelper.LeaseAreaFieldForBuilding, (LeaseHelper.LeaseAreaFieldForBuilding == "BTA" ? "get_acc_bta_for_building" : "get_acc_nta_for_building") + "(leasepro.probld_code)") + " from probld where "+ isyDBC.isyNvl("delete_flag", "0")+" = 0 and probld_code = leasepro.probld_code) when leasepro.proland_code is not null then (select area from proland where proland_code = leasepro.proland_code) when leasepro.proground_code is not null then (select area from proground where proground_code = leasepro.proground_code) when leasepro.pro_code is not null then (select "+ isyDBC.isyNvl(LeaseHelper.LeaseAreaFieldForProperty, (LeaseHelper.LeaseAreaFieldForProperty == "BTA" ? "get_acc_bta_for_property" : "get_acc_nta_for_property") +"(leasepro.pro_code)") +" from pro where "+ isyDBC.isyNvl("delete_flag", "0")+$" = 0 and pro.pro_code = leasepro.pro_code) end proobject_area, case when leasepro.probldrom_code is not null then 'PROBLDROM->' || leasepro.probld_code || '->' || leasepro.probldrom_code when leasepro.probldfloor_code is not null then 'PROBLDFLOOR->' || leasepro.probld_code || '->' || leasepro.probldfloor_code when leasepro.probldflat_code is not null then 'PROBLDFLAT->' || leasepro.probld_code || '->' || leasepro.probldflat_code when leasepro.proland_code is not null then 'PROLAND->' || leasepro.proland_code when leasepro.probld_code is not null then 'PROBLD->' || leasepro.probld_code when leasepro.proground_code is not null then 'PROGROUND->' || leasepro.proground_code when leasepro.pro_code is not null then 'PRO->' || leasepro.pro_code end rent_object, case  when leasepro.probldrom_code is not null then probld.name||' - '||leasepro.probldrom_code||' '||(select description || ' ' || astclstype_code from probldrom where probld_code=leasepro.probld_code and probldrom_code = leasepro.probldrom_code) when leasepro.probldfloor_code is not null then leasepro.probldfloor_code||' - '||probldfloor.description when leasepro.probldflat_code is not null then (select flat_ident from probldflat where probld_code=leasepro.probld_code and probldflat_code=leasepro.probldflat_code) when leasepro.proland_code is not null then {isyDBC.isyNvl("proland.description", "proland.proland_code")} when leasepro.probld_code is not null then {isyDBC.isyNvl("probld.name", "probld.probld_code")} when leasepro.proground_code is not null then {isyDBC.isyNvl("proground.name", "proground.proground_code")} when leasepro.pro_code is not null then {isyDBC.isyNvl("pro.name", "pro.pro_code")} end rent_object_name, case when leasepro.proground_code is not null and exists (select 1 from probld where proground_code = leasepro.proground_code and address_1 is not null) then (select min(address_1) from probld where proground_code = leasepro.proground_code) when leasepro.proground_code is not null then (select name from proground where proground.proground_code = leasepro.proground_code) else null end gateadresse, case  when leasepro.probldflat_code is not null then (select address_1 from probldflat where probld_code=leasepro.probld_code and probldflat_code=leasepro.probldflat_code) when leasepro.proland_code is not null then proland.address_1 when leasepro.probld_code is not null then probld.address_1 when leasepro.pro_code is not null then pro.address_1 end rent_address_1, case  when leasepro.proland_code is not null then proland.address_2 when leasepro.probld_code is not null then probld.address_2 when leasepro.pro_code is not null then pro.address_2 end rent_address_2, {isyDBC.isyNvl(isyDBC.isyNvl("probld.prozip_code", "proland.prozip_code"), "pro.prozip_code")} prozip_code, case  when probld.prozip_code is not null then (select zip_township from prozip where prozip_code=probld.prozip_code) when proland.prozip_code is not null then (select zip_township from prozip where prozip_code=proland.prozip_code) when pro.prozip_code is not null then (select zip_township from prozip where prozip_code=pro.prozip_code) end zip_township, leasepro.* from leasepro left outer join pro on leasepro.pro_code = pro.pro_code left outer join proground on leasepro.proground_code = proground.proground_code left outer join probld on leasepro.probld_code = probld.probld_code left outer join proland on leasepro.proland_code = proland.proland_code left outer join probldfloor on leasepro.probld_code = probldfloor.probld_code and leasepro.probldfloor_code = probldfloor.probldfloor_code left outer join prozip on pro.prozip_code = prozip.prozip_code where leasepro.lealease_id = {{lealease_id}} order by 8,9";
		/// <summary>
		/// Holds the aliases that the query above computes alongside leasepro.*, plus
		/// estimated_area and estimated_common_pct.
		/// </summary>
		private static List<string> leasepro_nodbfields_old = new List<string>() {	"komm", "gnr", "bnr", "fnr", "snr", "costsforunit", "costunit", "proobject_area", "rent_object", "rent_object_name", "gateadresse", "rent_address_1", "rent_address_2", "prozip_code", "zip_township" , "estimated_area", "estimated_common_pct" };

		/// <summary>
		/// The {{lealease_id}} braces are escaped in this interpolated string, so the text keeps a
		/// literal {lealease_id} placeholder for the caller to fill in. The other interpolations
		/// run once, when the static field is initialized. calculated_cost_year uses cost_sq*area
		/// when both are set, else cost_month*12, else cost_year. For example, cost_sq 100 and area
		/// 50 give 5000, and cost_month 2000 alone gives 24000. The CASE branches test room, floor,
		/// flat, land, building, ground and property in that order, so rent_object is e.g.
		/// 'PROBLDROM-&gt;B1-&gt;R2' for a room. ORDER BY 8,9 sorts by select-list positions, here
		/// calculated_cost_year and then rent_object.
		/// </summary>
		private static string s_leaseprosql = $@"select case when leasepro.proground_code is not null then proground.komm when leasepro.probld_code is not null then (select komm from proground where proground_code = probld.proground_code) end komm, case when leasepro.proground_code is not null then proground.gnr when leasepro.probld_code is not null then (select gnr from proground where proground_code = probld.proground_code) end gnr, case when leasepro.proground_code is not null then proground.bnr when leasepro.probld_code is not null then (select bnr from proground where proground_code = probld.proground_code) end bnr, case when leasepro.proground_code is not null then proground.fnr when leasepro.probld_code is not null then (select fnr from proground where proground_code = probld.proground_code) end fnr, case when leasepro.proground_code is not null then proground.snr when leasepro.probld_code is not null then (select snr from proground where proground_code = probld.proground_code) end snr, leacodes_util.get_leaseobject_area(leasepro.pro_code, leasepro.probld_code, leasepro.probldfloor_code, leasepro.probldflat_code, leasepro.probldzone_code, leasepro.probldrom_code, leasepro.proland_code, leasepro.proground_code) proobject_area, leacodes_util.get_cost_for_period(leasepro.leasepro_id) cost_period, case when leasepro.cost_sq is not null and leasepro.area is not null then leasepro.cost_sq*leasepro.area when leasepro.cost_month is not null then leasepro.cost_month*12 else leasepro.cost_year end calculated_cost_year, case when leasepro.probldrom_code is not null then 'PROBLDROM->' || leasepro.probld_code || '->' || leasepro.probldrom_code when leasepro.probldfloor_code is not null then 'PROBLDFLOOR->' || leasepro.probld_code || '->' || leasepro.probldfloor_code when leasepro.probldflat_code is not null then 'PROBLDFLAT->' || leasepro.probld_code || '->' || leasepro.probldflat_code when leasepro.proland_code is not null then 'PROLAND->' || leasepro.proland_code when leasepro.probld_code is not null then 'PROBLD->' || leasepro.probld_code when leasepro.proground_code is not null then 'PROGROUND->' || leasepro.proground_code when leasepro.pro_code is not null then 'PRO->' || leasepro.pro_code end rent_object, case  when leasepro.probldrom_code is not null then probld.name||' - '||leasepro.probldrom_code||' '||(select description || ' ' || astclstype_code from probldrom where probld_code=leasepro.probld_code and probldrom_code = leasepro.probldrom_code) when leasepro.probldfloor_code is not null then leasepro.probldfloor_code||' - '||probldfloor.description when leasepro.probldflat_code is not null then (select flat_ident from probldflat where probld_code=leasepro.probld_code and probldflat_code=leasepro.probldflat_code) when leasepro.proland_code is not null then {isyDBC.isyNvl("proland.description", "proland.proland_code")} when leasepro.probld_code is not null then {isyDBC.isyNvl("probld.name", "probld.probld_code")} when leasepro.proground_code is not null then {isyDBC.isyNvl("proground.name", "proground.proground_code")} when leasepro.pro_code is not null then {isyDBC.isyNvl("pro.name", "pro.pro_code")} end rent_object_name, case when leasepro.proground_code is not null and exists (select 1 from probld where proground_code = leasepro.proground_code and address_1 is not null) then (select min(address_1) from probld where proground_code = leasepro.proground_code) when leasepro.proground_code is not null then (select name from proground where proground.proground_code = leasepro.proground_code) else null end gateadresse, case  when leasepro.probldflat_code is not null then (select address_1 from probldflat where probld_code=leasepro.probld_code and probldflat_code=leasepro.probldflat_code) when leasepro.proland_code is not null then proland.address_1 when leasepro.probld_code is not null then probld.address_1 when leasepro.pro_code is not null then pro.address_1 end rent_address_1, case  when leasepro.proland_code is not null then proland.address_2 when leasepro.probld_code is not null then probld.address_2 when leasepro.pro_code is not null then pro.address_2 end rent_address_2, {isyDBC.isyNvl(isyDBC.isyNvl("probld.prozip_code", "proland.prozip_code"), "pro.prozip_code")} prozip_code, case  when probld.prozip_code is not null then (select zip_township from prozip where prozip_code=probld.prozip_code) when proland.prozip_code is not null then (select zip_township from prozip where prozip_code=proland.prozip_code) when pro.prozip_code is not null then (select zip_township from prozip where prozip_code=pro.prozip_code) end zip_township, leacodes_util.estimate_common_area_pct(leasepro.pro_code, leasepro.probld_code, leasepro.probldfloor_code, leasepro.probldrom_code) estimated_common_pct, leacodes_util.get_ecoorg_code(null, leasepro.leaadd_id, leasepro.article, leasepro.proground_code, leasepro.probld_code, leasepro.pro_code, 'CN') ecoorg_name, leacodes_util.get_ecoact_code(leasepro.credit_ecoact_code, leasepro.leaadd_id, leasepro.article, null, leasepro.proground_code, leasepro.probld_code, leasepro.pro_code, 'CN') ecoact_name, leacodes_util.get_ecoserv_code(null, leasepro.leaadd_id, leasepro.article, leasepro.proland_code, leasepro.probldflat_code, leasepro.probld_code, leasepro.pro_code, 'CN') ecoserv_name, leacodes_util.get_ecocost_code(leasepro.ecocost_code, leasepro.leaadd_id, leasepro.article, leasepro.proland_code, leasepro.proground_code, leasepro.probldflat_code, leasepro.probld_code, leasepro.pro_code, 'CN') ecocost_name, (select t112dok_prosjekt.prosj_ref || ' - ' || t112dok_prosjekt.prosj_navn from t112dok_prosjekt where t112dok_prosjekt.prosj_ref = leasepro.prosj_ref) project_name, (select leafreqtype.description from leafreqtype inner join lealease on leafreqtype.leafreq_type = lealease.leafreq_type where lealease.lealease_id = leasepro.lealease_id) leafreqtype_name, leasepro.* from leasepro left outer join pro on leasepro.pro_code = pro.pro_code left outer join proground on leasepro.proground_code = proground.proground_code left outer join probld on leasepro.probld_code = probld.probld_code left outer join proland on leasepro.proland_code = proland.proland_code left outer join probldfloor on leasepro.probld_code = probldfloor.probld_code and leasepro.probldfloor_code = probldfloor.probldfloor_code left outer join prozip on pro.prozip_code = prozip.prozip_code where leasepro.lealease_id = {{lealease_id}} order by 8,9";
		/// <summary>
		/// Lists the aliases that the query above computes alongside leasepro.*, together with
		/// cost_year_area and estimated_area. These names come from functions and subqueries rather
		/// than from the leasepro table.
		/// </summary>
		private static List<string> leasepro_nodbfields = new List<string>() {	"komm", "gnr", "bnr", "fnr", "snr", "proobject_area", "calculated_cost_year", "cost_period", "cost_year_area", "rent_object", "rent_object_name", "gateadresse", "rent_address_1", "rent_address_2", "prozip_code", "zip_township" , "estimated_area", "estimated_common_pct", "ecoorg_name", "ecoact_name", "ecoserv_name", "ecocost_name", "project_name", "leafreqtype_name"};

		/// <summary>
		/// SQL to select subleases ("leasesup") section
		/// </summary>
		private static string lealease_sup_sql = $@"select l.lealease_id, l.lease_ident, {isyDBC.GetFunctionName("isy_util", "getleasepayers")}(l.lealease_id) kundenavn,t.description as dsp_type, l.description, s.description as dsp_status, l.expiration_date from lealease l left join leastatus s on l.lea_status = s.lea_status left join leatype t on l.lea_type = t.lea_type where l.main_lealease_id = {{lealease_id}} order by l.lease_ident";
		/// <summary>
		/// Field list for the lealease table.
		/// </summary>
		private static string lealease_feltliste =
			$@"lealease.*, (select description from leafreqtype where leafreq_type = lealease.leafreq_type) termintype, (case when lealease.sch_method = 'I' then 'Indeks' when lealease.sch_method = 'G' then 'Indeks og gjengs leie' when lealease.sch_method = 'P' then 'Prosent' when lealease.sch_method = 'N' then 'Ingen' when lealease.sch_method = 'M' then 'Manuell regulering' else '' end) regmetode, (case when lealease.sch_base_month = 1 then 'Januar' when lealease.sch_base_month = 2 then 'Februar' when lealease.sch_base_month = 3 then 'Mars' when lealease.sch_base_month = 4 then 'April' when lealease.sch_base_month = 5 then 'Mai' when lealease.sch_base_month = 6 then 'Juni' when lealease.sch_base_month = 7 then 'Juli' when lealease.sch_base_month = 8 then 'August' when lealease.sch_base_month = 9 then 'September' when lealease.sch_base_month = 10 then 'Oktober' when lealease.sch_base_month = 11 then 'November' when lealease.sch_base_month = 12 then 'Desember' else '' end) sch_base_month_dsp, (case when lealease.sch_cpi_month = 1 then 'Januar' when lealease.sch_cpi_month = 2 then 'Februar' when lealease.sch_cpi_month = 3 then 'Mars' when lealease.sch_cpi_month = 4 then 'April' when lealease.sch_cpi_month = 5 then 'Mai' when lealease.sch_cpi_month = 6 then 'Juni' when lealease.sch_cpi_month = 7 then 'Juli' when lealease.sch_cpi_month = 8 then 'August' when lealease.sch_cpi_month = 9 then 'September' when lealease.sch_cpi_month = 10 then 'Oktober' when lealease.sch_cpi_month = 11 then 'November' when lealease.sch_cpi_month = 12 then 'Desember' else '' end) sch_cpi_month_dsp, (select description from leamove where leamove_code = lealease.leamove_code) flyttearsak, (select description{cStartData.leastatus_type_suffix} from leastatus where lea_status = lealease.lea_status) kontraktstatus, (select description{cStartData.leastatus_type_suffix} from leatype where lea_type = lealease.lea_type) kontraktstype, (select l2.lease_ident from lealease l2 where l2.lealease_id = lealease.main_lealease_id) hovedkontrakt, (select person_t from t146person where firma_k = 'INTERN' and person_k = lealease.contr_fsuser_code) saksbehandler, (select beskrivelse_{cStartData.LangSuffix} from t23jobb_kategori where jobbkat_k = lealease.fsdept_code) oppdragsgiver, (select count(*) from leasepro where lealease_id = lealease.lealease_id and (date_to is null or {isyDBC.isyDateCompare("date_to", DateTime.Now, ">")})) antallaktiveobj, (select count(*) from leaseadd where lealease_id = lealease.lealease_id and (date_to is null or {isyDBC.isyDateCompare("date_to", DateTime.Now, ">")})) antallaktivetillegg, (select count(*) from leasesub where lealease_id = lealease.lealease_id and (date_to is null or {isyDBC.isyDateCompare("date_to", DateTime.Now, ">")})) antallaktivefradrag, {isyDBC.GetFunctionName("isy_util", "getleasepayers")}(lealease.lealease_id) betalere,{isyDBC.GetFunctionName("isy_util", "getleaseparts")}(lealease.lealease_id) kontraktsparter,get_last_invoiced_period(lealease.lealease_id) as last_invoiced_period, (select min(name) from ecorep where ecorep_id in (select ecorep_id from leaserep where pay_flag = -1 and lealease_id = lealease.lealease_id)) kundenavn, sum_rent_contract(lealease.lealease_id) as yearly_rent";
		
		/// <summary>
		/// The eight columns through which a leasepro row can point at a property, building, floor,
		/// room, flat, land, ground or zone. They are the same columns the CASE expressions in the
		/// object query test.
		/// </summary>
		public static readonly List<string> ProCodes = new List<string> { "PRO_CODE", "PROBLD_CODE", "PROBLDFLOOR_CODE", "PROBLDROM_CODE", "PROBLDFLAT_CODE", "PROLAND_CODE", "PROGROUND_CODE", "PROBLDZONE_CODE" };
		
		/// <summary>
		/// Struct to hold settlement data.
		/// </summary>
		private struct SettlementData
		{
			/// <summary>
			/// All members are strings, including the three percentages, so whoever fills or reads
			/// the struct does any numeric parsing.
			/// </summary>
			public string AccountCode;
			public string SettlementRule;
			/// <summary>
			/// Percentages are held as text in the form they were read in; this struct does no
			/// validation or range checking.
			/// </summary>
			public string PropertyPercentage;
			public string BuildingPercentage;
			public string LandPropertyPercentage;
		}

        /// <summary>
        /// Queues all valid leases for export to SESAM by inserting them into the change log.
        /// Does not limit leases inserted to the ones awaiting export because there is no way to know based on change_log.
        /// </summary>
        public static int ExportAllValidLeasesToSESAM()
        {
            // Queues, in one statement, each lease that has a type, an invoicing status
            // (invoice_flag -1), and both rent start and end dates. It must also have at least one
            // leasepro row, of any kind, and a contract rep (contract_flag -1) whose own ecorep
            // has a 'Fakturaadresse' row with a non-null external_id. Each qualifying lease gets
            // its own sequence value, and every run inserts a fresh row for each lease that still
            // qualifies.
            string sql = @"
                insert into change_log (object_id, object_type, change_log_id, created_by, created_date) 
                select lealease_id ,'RentalContract',change_log_id_seq.nextval, user, sysdate
                from lealease  
                --where not exists( select * from change_log where object_id = lealease_id and object_type = 'RentalContract') -- dont insert if were already in changelog
                where lealease.lea_type is not null 
                and lealease.lea_status in (select lea_status from leastatus where invoice_flag = -1) 
                and lealease.rent_start_date is not null
                and lealease.rent_end_date is not null
                and exists ( select * from leasepro where lealease_id = lealease.lealease_id )
                and exists(
                    select * 
                    from leaserep 
                    where lealease_id = lealease.lealease_id 
                    and contract_flag = -1
                    and exists( select * from repaddress where ecorep_id = leaserep.ecorep_id and repaddress_type = 'Fakturaadresse' and external_id is not null)
                )";
            
            // The int from ExecuteNonQuery is returned to the caller unchanged.
            return HelpClasses.ExecuteNonQuery(ActiveDatabase.DatabaseHandler,sql);
        }
		#endregion
    }
}
