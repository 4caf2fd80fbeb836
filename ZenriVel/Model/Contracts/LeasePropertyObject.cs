/*
 * Models one leased object as a CostItem, located by a chain of codes from ProCode down to room,
 * ground or land. RentObjectCode and RentObjectName pick display values from those codes.
 * GetAreaForRelatedObject returns the stored Area, or queries the database for the most specific
 * location given when Area is null or zero. CalculatePeriodCost turns the cost fields into a
 * yearly amount and passes it to the five-argument CalculatePeriodCost.
 */
using System;
using System.Linq;
using ZenriVel.ExtensionMethods;
using ZenriVel.BusinessLogicHandlers;
using ZenriVel.DatabaseHandlers;
using FDVLib;
using System.ComponentModel.DataAnnotations;

namespace ZenriVel.Model.Contracts
{
    public class LeasePropertyObject : CostItem
    {


        public int LeaseProID { get; set; }


        /// <summary>
        ///  The address of the leaseobject
        /// </summary>
        public string Address { get; set; }

        public string ProCode { get; set; }
        public string ProBldCode { get; set; }
        public string ProBldFloorCode { get; set; }
        public string ProBldFlatCode { get; set; }
        public string ProBldZoneCode { get; set; }
        public string ProBldRoomCode { get; set; }
        public string ProGroundCode { get; set; }
        public string ProLandCode { get; set; }


        private string _RentObjectName;
        /// <summary>
        /// Name of the Rentobject + directly related objects that come from ejea OR adress from other field
        /// </summary>
        public string RentObjectName
        {
            // When ProGroundCode is non-null and StreetAddress is non-empty, the name is "<ground
            // code> - <street address>" and any assigned value is ignored.
            get
            {
                if (ProGroundCode != null && !String.IsNullOrEmpty(StreetAddress))
                {
                    return ProGroundCode + " - " + this.StreetAddress;
                }
                return _RentObjectName;
            }
            set { _RentObjectName = value; }
        }

        public string StreetAddress { get; set; }


        /// <summary>
        /// Returns the first non-null code in this order: ProGroundCode, ProBldRoomCode,
        /// ProBldFlatCode, ProBldZoneCode, ProBldFloorCode, ProBldCode, ProLandCode, ProCode. An
        /// empty string counts as set. Example: with ProBldCode "B1" and ProBldFloorCode "F2" set
        /// and the rest null, the result is "F2".
        /// </summary>
        public string RentObjectCode
        {
            get
            {
                if (this.ProGroundCode != null) return this.ProGroundCode;
                if (this.ProBldRoomCode != null) return this.ProBldRoomCode;
                if (this.ProBldFlatCode != null) return this.ProBldFlatCode;
                if (this.ProBldZoneCode != null) return this.ProBldZoneCode;
                if (this.ProBldFloorCode != null) return this.ProBldFloorCode;
                if (this.ProBldCode != null) return this.ProBldCode;
                if (this.ProLandCode != null) return this.ProLandCode;
                if (this.ProCode != null) return this.ProCode;
                else return "";
            }
        }

        public bool IsPayable { get; set; }

        public decimal? PercentageAddintionalCostsForCommonAreas { get; set; }


        /// <summary>
        /// Doubles each single quote so the value can be placed inside the quoted SQL literals
        /// below; null is returned unchanged.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Picks one query by the most specific non-empty code. Within a building the order is
        /// room, flat, zone, floor, then the whole building; otherwise it tries land, ground, then
        /// ProCode. Unlike RentObjectCode, empty strings count as absent and a building code
        /// outranks a ground code. Rooms with a nonzero delete_flag are skipped, and nvl treats a
        /// missing flag as 0. With no codes set, the area is 0.
        /// </summary>
        private decimal? FindLeaseProArea()
        {

            decimal? Areal = 0;
            if (!String.IsNullOrEmpty(this.ProBldCode))
            {

                if (!String.IsNullOrEmpty(this.ProBldRoomCode))
                {
                    Areal = LeasePropertyObjectHandler.GetDBDouble("select lease_area from probldrom where nvl(probldrom.delete_flag,0) = 0 and probld_code = '" + SqlText(this.ProBldCode) + "' and probldrom_code = '" + SqlText(this.ProBldRoomCode) + "'");
                }
                else if (!String.IsNullOrEmpty(this.ProBldFlatCode))
                {
                    Areal = LeasePropertyObjectHandler.GetDBDouble("select sum(lease_area) from probldrom where nvl(probldrom.delete_flag,0) = 0 and probld_code = '" + SqlText(this.ProBldCode) + "' and probldflat_code = '" + SqlText(this.ProBldFlatCode) + "'");
                }
                else if (!String.IsNullOrEmpty(this.ProBldZoneCode))
                {
                    // Sums lease_area over the rooms linked to the zone through proromzone,
                    // matching on both building and room code.
                    Areal = LeasePropertyObjectHandler.GetDBDouble("select sum(probldrom.lease_area) from probldrom inner join proromzone on probldrom.probld_code = proromzone.probld_code and probldrom.probldrom_code = proromzone.probldrom_code where nvl(probldrom.delete_flag,0) = 0 and proromzone.probld_code = '" + SqlText(this.ProBldCode) + "' and proromzone.probldzone_code = '" + SqlText(this.ProBldZoneCode) + "'");
                }
                else if (!String.IsNullOrEmpty(this.ProBldFloorCode))
                {
                    Areal = LeasePropertyObjectHandler.GetDBDouble("select sum(lease_area) from probldrom where nvl(probldrom.delete_flag,0) = 0 and probld_code = '" + SqlText(this.ProBldCode) + "' and probldfloor_code = '" + SqlText(this.ProBldFloorCode) + "'");
                }
                else 
                {
                    Areal = LeasePropertyObjectHandler.GetDBDouble("select sum(lease_area) from probldrom where nvl(probldrom.delete_flag,0) = 0 and probld_code = '" + SqlText(this.ProBldCode) + "'");
                }


            }
            else if (!String.IsNullOrEmpty(this.ProLandCode))
            {
                Areal = LeasePropertyObjectHandler.GetDBDouble("select area from proland where proland_code = '" + SqlText(this.ProLandCode) + "'");
            }
            else if (!String.IsNullOrEmpty(this.ProGroundCode))
            {
                Areal = LeasePropertyObjectHandler.GetDBDouble("select area from proground where proground_code = '" + SqlText(this.ProGroundCode) + "'");
            }
            else if (!String.IsNullOrEmpty(this.ProCode))
            {
                Areal = LeasePropertyObjectHandler.GetDBDouble("select sum(lease_area) from probld inner join probldrom on probld.probld_code=probldrom.probld_code where probld.pro_code='" + SqlText(this.ProCode) + "' AND nvl(probld.delete_flag,0) = 0 AND nvl(probldrom.delete_flag,0) = 0");
            }

            return Areal;
        }

        /// <summary>
        /// Areal for incoming RentObject - if area is not filled out, get area for "parent" RentObject
        /// </summary>
        public decimal? GetAreaForRelatedObject()
        {

            // A stored Area of null or 0 falls back to the database lookup. LeaseOtherCostItem
            // sums this value over a contract's lease objects when its unit is M2.
            if (this.Area != null && this.Area != 0) return this.Area;
            else return this.FindLeaseProArea();
        }

        private decimal? GetNoOfUnits()
        {
            // Both branches give the same value as GetAreaForRelatedObject, because that method
            // repeats the Area check.
            if (this.Area != null && this.Area != 0) return this.Area;
            else return this.GetAreaForRelatedObject();
        }

        /// <summary>
        /// Udregner den faktiske omkostning for den valgte periode
        /// </summary>
        /// <param name="InvoiceDateFrom"> Den valgte periodes start </param>
        /// <param name="InvoiceDateTo"> Den valgte periodes slut </param>
        /// <param name="percentageshareforcustomer"> Kundens % ansvar </param>
        /// <param name="monthsInPeriod"> Antal måneder i perioden </param>
        public void CalculatePeriodCost(DateTime InvoiceDateFrom, DateTime InvoiceDateTo, decimal percentageshareforcustomer, int monthsInPeriod)
        {
            int MonthsInYear = 12;

            // The yearly cost is CostPrYear, else CostPrMonth times 12, else CostPrArea times the
            // area, else 0. Example: a null CostPrYear with CostPrMonth 1500 gives 18000, and
            // CostPrArea 40 alone with Area 250 gives 10000. A null area makes the product null.
            decimal? SelectedCost = 0;
            if (this.CostPrYear != null) SelectedCost = this.CostPrYear;
            else if (this.CostPrMonth != null) SelectedCost = this.CostPrMonth * MonthsInYear;
            else if (this.CostPrArea != null) SelectedCost = this.CostPrArea * this.GetNoOfUnits();

            this.CalculatePeriodCost(InvoiceDateFrom, InvoiceDateTo, percentageshareforcustomer, SelectedCost, monthsInPeriod);
        }


    }
}
