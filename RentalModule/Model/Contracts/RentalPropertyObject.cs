/*
 * Describes one rentable object as a cost item: a property, building, floor, flat or room. It also
 * works out the object's yearly base cost for an invoice period. ObjectType is derived from which
 * location codes are filled in. The name, municipality and the Gnr, Bnr, Fnr and Snr values are
 * looked up lazily in PropertyObjectDatabaseHandler.AllPropertyObjects, keyed by that type, and
 * cached in backing fields. When no Area is registered, the area falls back to lease areas summed
 * by SQL queries. CalculatePeriodCost chooses the cost basis from those values.
 */
using WelriLix;
using FDVLib;
using RentalModule.Database;
using RentalModule.Model.Areas;
using RentalModule.Model.LookupValues;
using System;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Linq;

namespace RentalModule.Model.Contracts
{
    public class RentalPropertyObject : CostItem, IComparable
    {
        /// <summary>
        /// A null backing field means the value is not yet resolved. While no match is found, the
        /// lookup runs again on every get.
        /// </summary>
        string _Snr;
        string _Fnr;
        string _Bnr;
        string _Gnr;
        string _Municipality;
        string _MunicipalityName;
        string _Name;
        string _ObjectType;

        [Display(Order = 1, Name = "Kommune"), ]
        public string MunicipalityName
        {
            get
            {
                // The description is fetched once from the Municipality code. With no Municipality
                // code the getter returns null and tries again on the next read.
                if (_MunicipalityName == null && (!string.IsNullOrEmpty(Municipality)))
                {
                    _MunicipalityName = Model.LookupValues.Municipality.GetMunicipalityForCode(Municipality).Description;
                }
                return _MunicipalityName;
            }


        }

        [Display(Order = -1, Name = "Kommunenr"), ]
        public string Region { get; set; }


        [Display(Order = -1, Name = "Kommunenr"), ]
        public string Municipality
        {
            get
            {
                if (_Municipality == null)
                {//find it in allprobjects
                    // Only PRO and PROBLD rows are searched. A PRO object matches a PRO row by
                    // ProCode. Every other type (floor, flat, room or XX) matches its building's
                    // PROBLD row by ProBldCode, so a flat takes its building's values.
                    var roa = PropertyObjectDatabaseHandler.AllPropertyObjects
                       .Where(p => p.ObjectType == (this.ObjectType == "PRO" ? "PRO" : "PROBLD") &&
                           ((this.ObjectType == "PRO" && p.ProCode == this.ProCode) || (this.ObjectType != "PRO" && p.ProBldCode == this.ProBldCode))).ToList();
                    // With no match the field stays null, so the search over AllPropertyObjects
                    // repeats on each read.
                    if (roa.Count > 0)
                    {
                        _Municipality = roa.First().Municipality;
                    }
                }
                return _Municipality;
            }
            set
            {
                // Any non-null value, even empty text, stops the lookup; setting null turns it
                // back on.
                _Municipality = value;
            }
        }

        [Display(Order = 2, Name = "Addresse"), ]
        public string Address { get; set; }

        [Display(Order = -1, Name = "Gnr"), ]
        public string Gnr
        {
            get
            {

                // Uses the same row selection as Municipality, but runs its own search and caches
                // only Gnr.
                if (_Gnr == null)
                {//find it in allprobjects
                    var roa = PropertyObjectDatabaseHandler.AllPropertyObjects
                       .Where(p => p.ObjectType == (this.ObjectType == "PRO" ? "PRO" : "PROBLD") &&
                           ((this.ObjectType == "PRO" && p.ProCode == this.ProCode) || (this.ObjectType != "PRO" && p.ProBldCode == this.ProBldCode))).ToList();
                    if (roa.Count > 0)
                    {
                        _Gnr = roa.First().Gnr;
                    }
                }
                return _Gnr;
            }
            set
            {
                _Gnr = value;
            }
        }


        [Display(Order = -1, Name = "Bnr"), ]
        public string Bnr
        {
            get
            {
                // Same search as Gnr; it caches only Bnr.
                if (_Bnr == null)
                {//find it in allprobjects
                    var roa = PropertyObjectDatabaseHandler.AllPropertyObjects
                       .Where(p => p.ObjectType == (this.ObjectType == "PRO" ? "PRO" : "PROBLD") &&
                           ((this.ObjectType == "PRO" && p.ProCode == this.ProCode) || (this.ObjectType != "PRO" && p.ProBldCode == this.ProBldCode))).ToList();
                    if (roa.Count > 0)
                    {
                        _Bnr = roa.First().Bnr;
                    }
                }
                return _Bnr;
            }
            set
            {
                _Bnr = value;
            }
        }


        [Display(Order = -1, Name = "Fnr"), ]
        public string Fnr
        {
            get
            {
                // Same search as Gnr; it caches only Fnr.
                if (_Fnr == null)
                {//find it in allprobjects
                    var roa = PropertyObjectDatabaseHandler.AllPropertyObjects
                       .Where(p => p.ObjectType == (this.ObjectType == "PRO" ? "PRO" : "PROBLD") &&
                           ((this.ObjectType == "PRO" && p.ProCode == this.ProCode) || (this.ObjectType != "PRO" && p.ProBldCode == this.ProBldCode))).ToList();
                    if (roa.Count > 0)
                    {
                        _Fnr = roa.First().Fnr;
                    }
                }
                return _Fnr;
            }
            set
            {
                _Fnr = value;
            }
        }

        [Display(Order = -1, Name = "Snr"), ]
        public string Snr
        {
            get
            {
                // Same search as Gnr; it caches only Snr.
                if (_Snr == null)
                {//find it in allprobjects
                    var roa = PropertyObjectDatabaseHandler.AllPropertyObjects
                       .Where(p => p.ObjectType == (this.ObjectType == "PRO" ? "PRO" : "PROBLD") &&
                           ((this.ObjectType == "PRO" && p.ProCode == this.ProCode) || (this.ObjectType != "PRO" && p.ProBldCode == this.ProBldCode))).ToList();
                    if (roa.Count > 0)
                    {
                        _Snr = roa.First().Snr;
                    }
                }
                return _Snr;
            }
            set
            {
                _Snr = value;
            }
        }


        [Display(Order = 3, Name = "Leieobjektnavn"), ]
        public string RentalObjectName
        {
            get
            {
                // The name comes from the matching row's RentalObjectName. Floor, flat and room
                // names reuse the parent building's PROBLD row and append their own code. For
                // example, building name "Hall A" with ProBldFloorCode "2" gives "Hall A, 2
                // etasje", and with ProBldRoomCode "12" gives "Hall A, Rom nr. 12".
                if (_Name == null)
                {
                    // The branches read ObjectType, so getting the name also fixes ObjectType if
                    // it was still unset.
                    if (this.ObjectType == "PRO")
                    {
                        var roa = PropertyObjectDatabaseHandler.AllPropertyObjects
                            .Where(p => p.ObjectType == "PRO" && p.ProCode == this.ProCode).ToList();
                        if (roa.Count > 0)
                        {
                            _Name = roa.First().RentalObjectName;
                        }
                    }
                    else if (this.ObjectType == "PROBLD")
                    {
                        var roa = PropertyObjectDatabaseHandler.AllPropertyObjects
                            .Where(p => p.ObjectType == "PROBLD" && p.ProBldCode == this.ProBldCode).ToList();
                        if (roa.Count > 0)
                        {
                            _Name = roa.First().RentalObjectName;
                        }
                    }
                    else if (this.ObjectType == "PROBLDFLOOR")
                    {
                        var roa = PropertyObjectDatabaseHandler.AllPropertyObjects
                            .Where(p => p.ObjectType == "PROBLD" && p.ProBldCode == this.ProBldCode).ToList();
                        if (roa.Count > 0)
                        {
                            _Name = roa.First().RentalObjectName + ", " + this.ProBldFloorCode + " etasje";
                        }
                    }
                    else if (this.ObjectType == "PROBLDFLAT")
                    {
                        var roa = PropertyObjectDatabaseHandler.AllPropertyObjects
                            .Where(p => p.ObjectType == "PROBLD" && p.ProBldCode == this.ProBldCode).ToList();
                        if (roa.Count > 0)
                        {
                            _Name = roa.First().RentalObjectName + ", Leilighet nr. " + this.ProBldFlatCode;
                        }
                    }
                    else if (this.ObjectType == "PROBLDROM")
                    {
                        var roa = PropertyObjectDatabaseHandler.AllPropertyObjects
                            .Where(p => p.ObjectType == "PROBLD" && p.ProBldCode == this.ProBldCode).ToList();
                        if (roa.Count > 0)
                        {
                            _Name = roa.First().RentalObjectName + ", Rom nr. " + this.ProBldRoomCode;
                        }
                    }
                    else
                    {
                        // Any other type, such as the "XX" given when none of the checked codes is
                        // filled in, gets the fallback text.
                        _Name = "Ukjent";
                    }
                    // Also covers a known type whose row is missing. Because of this the getter
                    // never returns null, and the fallback is cached like a real name.
                    if (_Name == null)
                    {
                        _Name = "Ukjent";
                    }
                }
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }


        [Display(Order = 4, Name = "Type"), ]
        public string ObjectTypeName
        {
            get
            {
                string value = "";
                // PROBLDFLOOR, PROBLDFLAT and XX have no label here and are shown as the raw type
                // code.
                switch (this.ObjectType)
                {
                    case "PRO":
                        value = "Eiendom";
                        break;

                    case "PROBLD":
                        value = "Bygning";
                        break;

                    case "PROBLDROM":
                        value = "Rom";
                        break;
                    default:
                        value = _ObjectType;
                        break;

                }
                return value;
            }
        }

        [Display(Order = -1, Name = "KartUrl"), ]
        public string ObjectType
        {
            get
            {
                // The checks run from least to most specific, and each later non-empty code
                // overwrites the earlier result. For example, ProCode "P1", ProBldCode "B1" and
                // ProBldRoomCode "R3" give "PROBLDROM". Zone, ground and land codes are not
                // checked, so an object with only ProLandCode becomes "XX".
                if (_ObjectType == null)
                {
                    _ObjectType = "XX";
                    if (!string.IsNullOrEmpty(this.ProCode))
                        _ObjectType = "PRO";
                    if (!string.IsNullOrEmpty(this.ProBldCode))
                        _ObjectType = "PROBLD";
                    if (!string.IsNullOrEmpty(this.ProBldFloorCode))
                        _ObjectType = "PROBLDFLOOR";
                    if (!string.IsNullOrEmpty(this.ProBldFlatCode))
                        _ObjectType = "PROBLDFLAT";
                    if (!string.IsNullOrEmpty(this.ProBldRoomCode))
                        _ObjectType = "PROBLDROM";
                }
                // The type is cached after the first read, so codes changed later do not change it
                // unless ObjectType is set.
                return _ObjectType;
            }
            set
            {
                _ObjectType = value;
            }
        }

        [Display(Order = 5, Name = "Areal"), ]
        public double Area { get; set; }

        [Display(Order = -1, Name = "KartUrl"), ]
        public string MapUrl { get; set; }

        string _VacancyStatus;
        [Display(Order = 6, Name = "Utleiestatus"), ]
        public string VacancyStatus { get { return _VacancyStatus; } set { _VacancyStatus = value; } }


        [Display(Order = -1, Name = "ID for eiendomsobjektet i database"), ]
        public string PropertyObjectId { get; set; }
        [Display(Order = -1), ]
        public int ImageId { get; set; }
        [Display(Order = -1), ]
        public decimal RentalPrice { get; set; }
        [Display(Order = -1), ]
        public string RentalPriceUnit { get; set; }

        Image _ObjectImage;
        [Display(Order = 4, Name = "Kundebilde"), ]
        public Image ObjectImage
        {
            get
            {
                // The image is loaded once. An ImageId of 0 selects a built-in resource image by
                // type. Any other ImageId loads that image's thumbnail from the active database.
                if (_ObjectImage == null)
                {
                    if (ImageId == 0)
                    {
                        // A new instance is created and discarded while cFDVImageRes reports it is
                        // not initialized, before any GetJTImage call.
                        if (!cFDVImageRes.IsInitialized)
                        {
                            new cFDVImageRes();
                        }
                        // This reads the _ObjectType field rather than the ObjectType property.
                        // Unless ObjectType was read or set earlier, the field is null and the
                        // last image is chosen.
                        if (this._ObjectType == "PRO")
                            _ObjectImage = cFDVImageRes.GetJTImage("MarketPlaceLarge");
                        else if (this._ObjectType == "PROBLD")
                            _ObjectImage = cFDVImageRes.GetJTImage("MuseumLarge");
                        else
                            _ObjectImage = cFDVImageRes.GetJTImage("AutodromeLarge");
                    }
                    else
                        _ObjectImage = cImages.GetThbFromDB(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, this.ImageId.ToString());
                }
                return _ObjectImage;
            }
            set
            {
                _ObjectImage = value;
            }
        }


        [Display(Order = -1), ]
        public int LeaseProID { get; set; }
        [Display(Order = -1), ]
        public string ProCode { get; set; }
        [Display(Order = -1), ]
        public string ProBldCode { get; set; }
        [Display(Order = -1), ]
        public string ProBldFloorCode { get; set; }
        [Display(Order = -1), ]
        public string ProBldFlatCode { get; set; }
        [Display(Order = -1), ]
        public string ProBldZoneCode { get; set; }
        [Display(Order = -1), ]
        public string ProBldRoomCode { get; set; }
        [Display(Order = -1), ]
        public string ProGroundCode { get; set; }
        [Display(Order = -1), ]
        public string ProLandCode { get; set; }

        [Display(Order = -1), ]
        public bool IsPayable { get; set; }

        [Display(Order = -1), ]
        public decimal? PercentageAddintionalCostsForCommonAreas { get; set; }

        /// <summary>
        /// Finds the lease area of the related database object
        /// </summary>
        /// <returns></returns>
        private double? FindLeaseProArea()
        {
            // Starts at 0, so an object with none of the codes below reports an area of 0.
            double? a = 0;
            // Building codes take precedence over land, ground and property codes. Within a
            // building the most specific filled code wins, in the order room, flat, zone, floor,
            // whole building. Every building query counts only probldrom rows whose delete flag is
            // 0 or null.
            if (!string.IsNullOrEmpty(this.ProBldCode))
            {
                if (!string.IsNullOrEmpty(this.ProBldRoomCode))
                {
                    a = FDVLib.HelpClasses.GetDBDouble("select lease_area from probldrom where nvl(probldrom.delete_flag,0) = 0 and probld_code = '" + SqlText(this.ProBldCode) + "' and probldrom_code = '" + SqlText(this.ProBldRoomCode) + "'");
                }
                else if (!string.IsNullOrEmpty(this.ProBldFlatCode))
                {
                    a = FDVLib.HelpClasses.GetDBDouble("select sum(lease_area) from probldrom where nvl(probldrom.delete_flag,0) = 0 and probld_code = '" + SqlText(this.ProBldCode) + "' and probldflat_code = '" + SqlText(this.ProBldFlatCode) + "'");
                }
               else if (!string.IsNullOrEmpty(this.ProBldZoneCode))
                {
                    // Rooms are tied to a zone through proromzone, so the sum covers the rooms
                    // assigned to that zone in this building.
                    a = FDVLib.HelpClasses.GetDBDouble("select sum(probldrom.lease_area) from probldrom inner join proromzone on probldrom.probld_code = proromzone.probld_code and probldrom.probldrom_code = proromzone.probldrom_code where nvl(probldrom.delete_flag,0) = 0 and proromzone.probld_code = '" + SqlText(this.ProBldCode) + "' and proromzone.probldzone_code = '" + SqlText(this.ProBldZoneCode) + "'");
                }
                else if (!string.IsNullOrEmpty(this.ProBldFloorCode))
                {
                    a = FDVLib.HelpClasses.GetDBDouble("select sum(lease_area) from probldrom where nvl(probldrom.delete_flag,0) = 0 and probld_code = '" + SqlText(this.ProBldCode) + "' and probldfloor_code = '" + SqlText(this.ProBldFloorCode) + "'");
                }
                else
                {
                    // For example, ProBldCode "B1" with no room, flat, zone or floor code sums
                    // lease_area over all undeleted rooms in B1.
                    a = FDVLib.HelpClasses.GetDBDouble("select sum(lease_area) from probldrom where nvl(probldrom.delete_flag,0) = 0 and probld_code = '" + SqlText(this.ProBldCode) + "'");
                }
                
            }
            else if (!string.IsNullOrEmpty(this.ProLandCode))
            {
                // Land and ground areas come from their own area column, with no delete-flag
                // filter.
                a = FDVLib.HelpClasses.GetDBDouble("select area from proland where proland_code = '" + SqlText(this.ProLandCode) + "'");
            }
            else if (!string.IsNullOrEmpty(this.ProGroundCode))
            {
                a = FDVLib.HelpClasses.GetDBDouble("select area from proground where proground_code = '" + SqlText(this.ProGroundCode) + "'");
            }
            else if (!string.IsNullOrEmpty(this.ProCode))
            {
                // For a whole property, the sum covers the undeleted rooms of every undeleted
                // building with that pro_code.
                a = FDVLib.HelpClasses.GetDBDouble("select sum(lease_area) from probld inner join probldrom on probld.probld_code=probldrom.probld_code where probld.pro_code='" + SqlText(this.ProCode) + "' AND nvl(probld.delete_flag,0) = 0 AND nvl(probldrom.delete_flag,0) = 0");
            }
            return a;
        }

        /// <summary>
        /// Escapes a value for use inside a quoted SQL string literal
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value can sit between quotes, e.g. a'b becomes
            // a''b. Null is returned unchanged, and string concatenation then treats it as empty
            // text.
            return value == null ? value : value.Replace("'", "''");
        }


        /// <summary>
        /// Get the area registered for this object, or else the area of the related databasobject
        /// </summary>
        /// <returns></returns>
        public double? GetAreaForRelatedObject()
        {
            // An Area of 0 counts as not registered, so the database area is used instead.
            if (Area != 0)
                return Area;

            //try to find the area from the database
           return FindLeaseProArea();
        }

    

        /// <summary>
        /// Return the number of area units used for the cost calculation
        /// </summary>
        /// <returns></returns>
        private double? GetNoOfUnits()
        {
            //The number used either is the area registered for this object, or the area of the related databasobject
            if (Area != 0)
                return Area;
            else
                return GetAreaForRelatedObject();
        }

        /// <summary>
        /// Creates the monthly value and sets the Value of the cost item. And Calculates the proportion of the fee that will be payable.
        /// </summary>
        /// <param name="InvoiceDateFrom"> the start date of the period</param>
        /// <param name="InvoiceDateTo">the date off invoice</param>
        public void CalculatePeriodCost(DateTime InvoiceDateFrom, DateTime InvoiceDateTo, decimal percentageshareforcustomer, int monthsInPeriod)
        {
            // Monthly costs are scaled to a year with 12 months whatever monthsInPeriod is;
            // monthsInPeriod is only passed on.
            int monthsPrYear = 12;//by default 12

            decimal? basecostaccordingtoAddWithDateorarea = 0.0M;

            // Only one basis is used, in the order yearly cost, then monthly cost, then cost per
            // area. For example, CostPrMonth 1000 gives 12000, and CostPrArea 150 with 80 area
            // units also gives 12000. If none is set, the base stays 0.
            if (this.CostPrYear != null)
            {
                basecostaccordingtoAddWithDateorarea = this.CostPrYear;
            }
            else if (this.CostPrMonth != null)
            {
                basecostaccordingtoAddWithDateorarea = this.CostPrMonth * monthsPrYear;
            }
            else if (this.CostPrArea != null)
            {
                // The unit count is the registered Area, or else the summed lease area found by
                // FindLeaseProArea.
                basecostaccordingtoAddWithDateorarea = this.CostPrArea * Convert.ToDecimal(GetNoOfUnits().Value);
            }
            // The yearly base is handed to the five-argument CalculatePeriodCost overload,
            // together with the period dates, the customer share and the month count.
            CalculatePeriodCost(InvoiceDateFrom, InvoiceDateTo, percentageshareforcustomer, basecostaccordingtoAddWithDateorarea, monthsInPeriod);
        }


        /// <summary>
        /// Sorts by RentalObjectName, so a comparison may trigger the name lookups. An object that
        /// is not a RentalPropertyObject compares as empty text.
        /// </summary>
        public int CompareTo(object obj)
        {
            string otherRentalObjectName = "";
            if (obj != null)
            {
                RentalPropertyObject ROobj = obj as RentalPropertyObject;
                otherRentalObjectName = ROobj == null || ROobj.RentalObjectName == null ? "" : ROobj.RentalObjectName;
            }
            return ((RentalObjectName == null ? "" : RentalObjectName) as string).CompareTo(otherRentalObjectName);
        }

        /// <summary>
        /// Reading RentalObjectName resolves and caches the name, so the result is never null.
        /// </summary>
        public override string ToString()
        {
            return this.RentalObjectName;
        }
    }

}
