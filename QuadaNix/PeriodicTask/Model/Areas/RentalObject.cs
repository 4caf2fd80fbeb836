/*
 * Holds one row of the property hierarchy as a flat set of codes, names, type fields, vacancy
 * dates, price and land-register values, and gives each member a Norwegian label and an Order
 * through Display attributes. Several read-only properties derive text and images from the stored
 * codes. MunicipalityName and RegionName come from lookup classes and are cached on first read.
 * ObjectTypeName and VacancyStatusName map fixed codes to labels. ObjectImage picks a built-in
 * icon or a database thumbnail and caches it. Plain setters do not reset those caches, so codes,
 * ObjectType and ImageId should be filled before the derived properties are first read.
 */
using System;
using System.Drawing;
using QuadaNix.PeriodicTask.Model.LookupValues;
using WelriLix;
using FDVLib;
using System.ComponentModel.DataAnnotations;

namespace QuadaNix.PeriodicTask.Model.Areas
{
    /// <summary>
    /// One row for any level of the property hierarchy. ObjectType decides which code fields, icon
    /// and vacancy text apply.
    /// </summary>
    public class RentalObject
    {
        /// <summary>
        /// ObjectImage reads this field directly instead of going through the ObjectType property.
        /// Both give the same value because the setter only assigns it.
        /// </summary>
        private string _ObjectType;
        private string _VacancyStatus;
        private Image _ObjectImage;
        /// <summary>
        /// A null value in this field or in _RegionName is what triggers a lookup. If a lookup's
        /// Description is null, the lookup runs again on the next read.
        /// </summary>
        private string _MunicipalityName;
        private string _RegionName;

        [Display(Order = -1, Name = "Grunneiendom")]
        public string ProGroundCode { get; set; }
        [Display(Order = -1, Name = "Eiendomstype")]
        public string ProGroupCode { get; set; }
        [Display(Order = -1, Name = "Eiendom")]
        public string ProCode { get; set; }
        [Display(Order = -1, Name = "Bygning")]
        public string ProBldCode { get; set; }
        [Display(Order = -1, Name = "Etasje")]
        public string ProBldFloorCode { get; set; }
        [Display(Order = -1, Name = "Leilighet")]
        public string ProBldFlatCode { get; set; }
        [Display(Order = -1, Name = "Rom")]
        public string ProBldRoomCode { get; set; }
        [Display(Order = -1, Name = "Kommune")]
        public string MunicipalityName { get
            {
                // The name is looked up once and cached. Changing Municipality afterwards does not
                // refresh it, and an empty code gives null without a lookup.
                if (_MunicipalityName == null && 
                    !string.IsNullOrEmpty(Municipality))
                {
                    // Only the Description of the lookup result is kept; the lookup object itself
                    // is not stored.
                    _MunicipalityName = QuadaNix.PeriodicTask.Model.LookupValues.Municipality.GetMunicipalityForCode(Municipality).Description;
                }
                return _MunicipalityName;
            } }
        [Display(Order = -1, Name = "Kommunenr")]
        public string Municipality { get; set; }
        [Display(Order = -1, Name = "Fylke")]
        public string RegionName { get { if (_RegionName == null && !string.IsNullOrEmpty(Region))
                {
                    _RegionName = RentalModule.Model.LookupValues.Region.GetRegionForCode(Region).Description;
                }
                return _RegionName;
            }
        }
        [Display(Order = -1, Name = "")]
        public string Region { get; set; }
        /// <summary>
        /// Order values 0 to 5 go only to ObjectImage, PropObjectName, Address and Type1 to Type3,
        /// in that sequence; every other member uses -1.
        /// </summary>
        [Display(Order = 2, Name = "Addresse")]
        public string Address { get; set; }
        [Display(Order = 1, Name = "Navn")]
        public string PropObjectName { get; set; }
        [Display(Order = -1)]
        public string Name { get; set; }
        [Display(Order = 3, Name = "Eiendomstype")]
        public string Type1 { get; set; }
        [Display(Order = 4, Name = "Bygningsgruppetype")]
        public string Type2 { get; set; }
        [Display(Order = 5, Name = "Bygningsgruppetype2")]
        public string Type3 { get; set; }
        [Display(Order = -1, Name = "Type")]
        public string ObjectTypeName { get
            {
                // The cases must match the stored proptype codes exactly, including PROBLDROM. Any
                // other value, null included, gives an empty string.
                switch (ObjectType)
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
                        return "";
                }
            }
        }
        [Display(Order = -1)]
        public string ObjectType { get { return _ObjectType; } set {
                _ObjectType = value;
            } }
        [Display(Order = -1, Name = "Areal")]
        public double Area { get; set; }
        [Display(Order = -1, Name = "KartUrl")]
        public string MapUrl { get; set; }
        [Display(Order = -1, Name = "Utleiestatus")]
        public string VacancyStatusName { get { if(VacancyStatus == "O")
                {
                    return "Opptatt";
                } else if(VacancyStatus == "R")
                {
                    return "Reservert";
                }
                else if (ObjectType == "PROBLD" || ObjectType == "PROBLDFLAT" || ObjectType == "PROBLDROM")
                {
                    return "Ledig";
                }
                return null;
            } }
        [Display(Order = -1, Name = "")]
        public string VacancyStatus { get { return _VacancyStatus; } set {
                _VacancyStatus = value;
            } }
        /// <summary>
        /// VacancyStatusName does not look at these dates, so occupancy text comes only from
        /// VacancyStatus. This class does not check whether OccupiedFrom comes before OccupiedTo.
        /// </summary>
        [Display(Order = -1, Name = "Opptatt fra")]
        public DateTime? OccupiedFrom { get; set; }
        [Display(Order = -1, Name = "Opptatt til")]
        public DateTime? OccupiedTo { get; set; }
        [Display(Order = -1, Name = "ID for eiendomsobjektet i database")]
        public string PropertyObjectId { get; set; }
        [Display(Order = -1)]
        public int ImageId { get; set; }
        [Display(Order = -1)]
        public decimal RentalPrice { get; set; }
        [Display(Order = -1)]
        public string RentalPriceUnit { get; set; }
        [Display(Order = -1, Name = "Gnr")]
        public string Gnr { get; set; }
        [Display(Order = -1, Name = "Bnr")]
        public string Bnr { get; set; }
        [Display(Order = -1, Name = "Fnr")]
        public string Fnr { get; set; }
        [Display(Order = -1, Name = "Snr")]
        public string Snr { get; set; }
        [Display(Order = -1, Name = "Saksbehandler")]
        public string CaseHandler { get; set; }
        [Display(Order = 0, Name = " ")]
        public Image ObjectImage
        {
            get
            {
                // The image is built on first read and cached. Changing ImageId or ObjectType
                // afterwards does not replace it.
                if (_ObjectImage == null)
                {
                    // ImageId 0 means no stored image, so a built-in icon is chosen by type.
                    // PROGROUND and unknown types share the last fallback icon.
                    if (ImageId == 0)
                    {
                        if (_ObjectType == "PRO")
                        {
                            _ObjectImage = cFDVImageRes.GetJTImage("MarketPlaceLarge");
                        }
                        else if (_ObjectType == "PROBLD")
                        {
                            _ObjectImage = cFDVImageRes.GetJTImage("MuseumLarge");
                        }
                        else if (_ObjectType == "PROBLDFLAT")
                        {
                            _ObjectImage = cFDVImageRes.GetJTImage("CubeLarge");
                        }
                        else if (_ObjectType == "PROBLDFLOOR")
                        {
                            _ObjectImage = cFDVImageRes.GetJTImage("PlaneLarge");
                        }
                        else if (_ObjectType == "PROBLDROM")
                        {
                            _ObjectImage = cFDVImageRes.GetJTImage("isye6");
                        }
                        else
                        {
                            _ObjectImage = cFDVImageRes.GetJTImage("AutodromeLarge");
                        }
                    }
                    else
                    {
                        // The first read of this property queries the active database for the
                        // thumbnail.
                        _ObjectImage = cImages.GetThbFromDB(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ImageId.ToString());
                    }
                    
                }
                // A database thumbnail is cached the same way as an icon, so later reads do not
                // query again. If the query returns null, the field stays null and the next read
                // queries again.
                return _ObjectImage;
            }
            set
            {
                // Assigning bypasses both the icon choice and the database query. Assigning null
                // makes the next read rebuild the image from the current ImageId and ObjectType.
                _ObjectImage = value;
            }
        }
    }
}
