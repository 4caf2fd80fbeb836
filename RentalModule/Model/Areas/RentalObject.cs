/*
 * Describes one rental object at any level of the property hierarchy, with display metadata on
 * most properties and several values worked out on demand. The municipality and region names are
 * looked up on first read and cached, and the type caption is computed on every read. The image is
 * loaded or picked once and then cached. The contract and customer lists run a fresh database
 * query on every read, filtered by the first non-empty object code, and the two counts read those
 * lists, so each count read also queries the database.
 */
using System;
using System.Collections.Generic;
using CommonLibraries.DatabaseManager;
using WelriLix;
using FDVLib;
using RentalModule.Model.Contracts;
using RentalModule.Database;

namespace RentalModule.Model.Areas
{
	public class RentalObject
	{
        #region Domain properties

        /// <summary>
        /// Kontrakter and Kunder check ProCode, ProBldCode, ProBldFloorCode, ProBldFlatCode and
        /// ProBldRoomCode in that order. ProGroundCode is not used by either of them.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "Grunneiendom")]
        public string ProGroundCode { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "Eiendom")]
        public string ProCode { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "Bygning")]
        public string ProBldCode { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "Etasje")]
        public string ProBldFloorCode { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "Leilighet")]
        public string ProBldFlatCode { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "Rom")]
        public string ProBldRoomCode { get; set; }

        /// <summary>
        /// Cache for MunicipalityName; stays null until a non-empty Municipality code resolves to a
        /// non-null description.
        /// </summary>
        private string _MunicipalityName;
        [System.ComponentModel.DataAnnotations.Display(Order = 6, Name = "Kommune")]
        public string MunicipalityName
        {
            get
            {
                // Once a description is stored, later changes to Municipality do not update it. If
                // the lookup yields a null description, it runs again on the next read.
                if (_MunicipalityName == null && !string.IsNullOrEmpty(Municipality))
                {
                    _MunicipalityName = LookupValues.Municipality.GetMunicipalityForCode(Municipality).Description;
                }
                return _MunicipalityName;
            }
        }

        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "Kommunenr")]
        public string Municipality { get; set; }

        private string _RegionName;
        [System.ComponentModel.DataAnnotations.Display(Order = 6, Name = "Fylke")]
        public string RegionName
        {
            get
            {
                // Same caching rule as MunicipalityName, driven by the Region code.
                if (_RegionName == null && !string.IsNullOrEmpty(Region))
                {
                    _RegionName = LookupValues.Region.GetRegionForCode(Region).Description;
                }
                return _RegionName;
            }
        }

        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "")]
        public string Region { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order = 7, Name = "Addresse")]
        public string Address { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order = 8, Name = "Navn")]
        public string PropObjectName { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order = -1)]
        public string RentalObjectName { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = 9, Name = "Type")]
        public string ObjectTypeName
	    {
	        get
            {
                // Codes match exactly; any other value, including null, falls to the default
                // branch and gives an empty string.
                switch (this.ObjectType)
                {
                    case "PRO":
                        return "Eiendom";
                    case "PROBLD":
                        return "Bygning";
                    case "PROBLDFLOOR":
                        return "Etasje";
                    case "PROBLDFLAT":
                        return "Leilighet";
                    case "PROBLDROM":
                        return "Rom";
                    case "PROGROUND":
                        return "Grunneiendom";
                    default:
                        return string.Empty;
                }
	        }
	    }

        private string _ObjectType;
        [System.ComponentModel.DataAnnotations.Display(Order = -1)]
        public string ObjectType
	    {
            get { return _ObjectType; }
            set { _ObjectType = value; }
	    }
        [System.ComponentModel.DataAnnotations.Display(Order = 10, Name = "Areal")]
        public double Area { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "KartUrl")]
        public string MapUrl { get; set; }

        private string _VacancyStatus;
        [System.ComponentModel.DataAnnotations.Display(Order = 11, Name = "Utleiestatus")]
        public string VacancyStatusName
        {
            get
            {
                // Status codes are checked before the type, so O and R apply to every type.
                // Otherwise only PROBLD, PROBLDFLAT and PROBLDROM get the third caption, and every
                // other type gets null.
                if (this.VacancyStatus == "O")
                {
                    return "Opptatt";
                }
                else if (this.VacancyStatus == "R")
                {
                    return "Reservert";
                }
                else if (this.ObjectType == "PROBLD" || this.ObjectType == "PROBLDFLAT"  || this.ObjectType == "PROBLDROM")
                {
                    return "Ledig";
                }
                return null;
            }
        }
        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "")]
        public string VacancyStatus
        {
            get { return this._VacancyStatus; }
            set { this._VacancyStatus = value; }
        }
        [System.ComponentModel.DataAnnotations.Display(Order = 12, Name = "Opptatt fra")]
        public DateTime? OccupiedFrom { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order = 13, Name = "Opptatt til")]
        public DateTime? OccupiedTo { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "ID for eiendomsobjektet i database")]
        public string PropertyObjectId { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order = -1)]
	    public int ImageId { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order = -1)]
        public decimal RentalPrice { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order = -1)]
        public string RentalPriceUnit { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = 14, Name = "Gnr")]
        public string Gnr { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order = 15, Name = "Bnr")]
        public string Bnr { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order = 16, Name = "Fnr")]
        public string Fnr { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Order = 17, Name = "Snr")]
        public string Snr { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = 18, Name = "Saksbehandler")]
        public string CaseHandler { get; set; }

        /// <summary>
        /// Cache behind ObjectImage; filled on first read or through the setter.
        /// </summary>
        private System.Drawing.Image _ObjectImage;
        [System.ComponentModel.DataAnnotations.Display(Order = 0, Name = " ")]
        public System.Drawing.Image ObjectImage
	    {
	        get
	        {
	            if (_ObjectImage == null)
	            {
		            // With ImageId 0 a built-in image is chosen by type code, with a fallback
		            // image for any type not listed, including PROGROUND and null. Otherwise the
		            // thumbnail for ImageId is fetched from the active database.
		            if(this.ImageId == 0)
		            {
		            	// The resource class is constructed only when IsInitialized is false, and
		            	// the instance is discarded; GetJTImage is called after this step.
		            	if(!WelriLix.cFDVImageRes.IsInitialized)
		            	{
		            		new WelriLix.cFDVImageRes();
		            	}
		            	// The choice uses the type at the time of first read. Changing ObjectType
		            	// later does not replace the cached image unless the image is first set to
		            	// null.
		            	if(_ObjectType == "PRO")
		            		_ObjectImage = WelriLix.cFDVImageRes.GetJTImage("MarketPlaceLarge");
		            	else if(_ObjectType == "PROBLD")
		            		_ObjectImage = WelriLix.cFDVImageRes.GetJTImage("MuseumLarge");
		            	else if(_ObjectType == "PROBLDFLAT")
		            		_ObjectImage = WelriLix.cFDVImageRes.GetJTImage("CubeLarge");
		            	else if(_ObjectType == "PROBLDFLOOR")
		            		_ObjectImage = WelriLix.cFDVImageRes.GetJTImage("PlaneLarge");
		            	else if(_ObjectType == "PROBLDROM")
		            		_ObjectImage = WelriLix.cFDVImageRes.GetJTImage("isye6");
		            	else
		            		_ObjectImage = WelriLix.cFDVImageRes.GetJTImage("AutodromeLarge");
		            }
		            else
	                    _ObjectImage = FDVLib.cImages.GetThbFromDB(ActiveDatabase.DatabaseHandler, this.ImageId.ToString());
	            }
	            return _ObjectImage;
	        }
            // Setting a value replaces the cache; setting null makes the next read load or pick
            // the image again.
            set { _ObjectImage = value; }
	    }

        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "Antall kontrakter")]
        public int NumberOfContracts
        {
            // Reads Kontrakter, so every call runs the contract query. An object with none of the
            // five codes gets null back and reports 0.
            get
            {
                if (this.Kontrakter == null)
                {
                    return 0;
                }
                return this.Kontrakter.Count;
            }
        }

        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "Antall kunder")]
        public int NumberOfCustomers
        {
            get
            {
                if (this.Kunder == null)
                {
                    return 0;
                }
                return this.Kunder.Count;
            }
        }

        /// <summary>
        /// The else-if chain uses only the first non-empty code, so a room that also carries
        /// ProCode is filtered by ProCode.
        /// </summary>
        public List<RentalContract> Kontrakter
        {
            get
            {
                string whereCluase = "";
                if (!string.IsNullOrEmpty(this.ProCode))
                {
                    whereCluase += @" and leasepro.pro_code = '" + QuoteValue(this.ProCode) + @"'";
                }
                else if (!string.IsNullOrEmpty(this.ProBldCode))
                {
                    whereCluase += @" and leasepro.probld_code = '" + QuoteValue(this.ProBldCode) + @"'";
                }
                else if (!string.IsNullOrEmpty(this.ProBldFloorCode))
                {
                    whereCluase += @" and leasepro.probldfloor_code = '" + QuoteValue(this.ProBldFloorCode) + @"'";
                }
                else if (!string.IsNullOrEmpty(this.ProBldFlatCode))
                {
                    whereCluase += @" and leasepro.probldflat_code = '" + QuoteValue(this.ProBldFlatCode) + @"'";
                }
                else if (!string.IsNullOrEmpty(this.ProBldRoomCode))
                {
                    whereCluase += @" and leasepro.probldrom_code = '" + QuoteValue(this.ProBldRoomCode) + @"'";
                }

                // Each condition begins with " and ", and Substring(4) drops " and" so the text
                // can follow where. For example, ProCode P1 gives " and leasepro.pro_code = 'P1'",
                // which is trimmed to " leasepro.pro_code = 'P1'". When no code is set the string
                // is empty, so the query is skipped and null is returned.
                if (whereCluase.Length > 4)
                {
                    whereCluase = whereCluase.Substring(4);
                    // The exists condition refers to lealease.lealease_id, so the handler's query
                    // must have lealease in scope. A contract is returned when any leasepro row
                    // with this code links to it.
                    return RentalContractDatabaseHandler.Instance.FetchLeaseContractsAndDetails(null, " exists (select 1 from leasepro where " + whereCluase + " and leasepro.lealease_id = lealease.lealease_id)");
                }

                return null;
            }
        }

        /// <summary>
        /// Builds the same condition text as Kontrakter but passes it to
        /// FetchLeaseContractCustomers; it also queries on every read and returns null when no code
        /// is set.
        /// </summary>
        public List<ContractCustomer> Kunder
        {
            get
            {
                string whereCluase = "";
                if (!string.IsNullOrEmpty(this.ProCode))
                {
                    whereCluase += @" and leasepro.pro_code = '" + QuoteValue(this.ProCode) + @"'";
                }
                else if (!string.IsNullOrEmpty(this.ProBldCode))
                {
                    whereCluase += @" and leasepro.probld_code = '" + QuoteValue(this.ProBldCode) + @"'";
                }
                else if (!string.IsNullOrEmpty(this.ProBldFloorCode))
                {
                    whereCluase += @" and leasepro.probldfloor_code = '" + QuoteValue(this.ProBldFloorCode) + @"'";
                }
                else if (!string.IsNullOrEmpty(this.ProBldFlatCode))
                {
                    whereCluase += @" and leasepro.probldflat_code = '" + QuoteValue(this.ProBldFlatCode) + @"'";
                }
                else if (!string.IsNullOrEmpty(this.ProBldRoomCode))
                {
                    whereCluase += @" and leasepro.probldrom_code = '" + QuoteValue(this.ProBldRoomCode) + @"'";
                }

                if (whereCluase.Length > 4)
                {
                    whereCluase = whereCluase.Substring(4);
                    return RentalContractDatabaseHandler.Instance.FetchLeaseContractCustomers(null, " exists (select 1 from leasepro where " + whereCluase + " and leasepro.lealease_id = lealease.lealease_id)");
                }

                return null;

            }
        }

        #endregion

        /// <summary>
        /// Doubles each single quote, so a code such as A'B becomes A''B and stays inside the
        /// quoted literal; null is returned as null.
        /// </summary>
        private static string QuoteValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
	}
}
