/*
 * A cost item bound to one leased property object, named by codes at levels from property and
 * ground down to building rooms. RentObjectCode picks one of these codes by a fixed order.
 * FindLeaseProArea reads the object's area from the database when no Area is set on the item.
 * CalculatePeriodCost turns the item's yearly, monthly or area price into a yearly cost and then
 * hands over to the CostItem calculation.
 */
using System;
using System.Linq;
using FDVLib.DataBaseHandling;
using RaldaFen.DatabaseHandlers;

namespace RaldaFen.LeasingContract
{
    public class LeasePropertyObject:CostItem
    {
        #region Properties

        public int LeaseProID { get; set; }

        public string Address { get; set; }

        public string ProCode { get; set; }

        public string ProBldCode { get; set; }

        public string ProBldFloorCode { get; set; }

        public string ProBldFlatCode { get; set; }

        public string ProBldZoneCode { get; set; }

        public string ProBldRoomCode { get; set; }

        public string ProGroundCode { get; set; }

        public string ProLandCode { get; set; }

        /// <summary>
        /// Returns the first code that is not null, in the order ground, room, flat, zone, floor,
        /// building, land, property, or an empty string when all are null. An empty code still
        /// counts as set. With ProBldCode B1 and ProBldFloorCode 2 it returns 2.
        /// </summary>
        public string RentObjectCode
        {
            get
            {
                if (this.ProGroundCode != null)
                {
                    return ProGroundCode;
                }
                if (this.ProBldRoomCode != null)
                {
                    return ProBldRoomCode;
                }
                if (this.ProBldFlatCode != null)
                {
                    return ProBldFlatCode;
                }
                if (this.ProBldZoneCode != null)
                {
                    return ProBldZoneCode;
                }
                if (this.ProBldFloorCode != null)
                {
                    return ProBldFloorCode;
                }
                if (this.ProBldCode != null)
                {
                    return ProBldCode;
                }
                if (this.ProLandCode != null)
                {
                    return ProLandCode;
                }
                if (this.ProCode != null)
                {
                    return ProCode;
                }
                return "";
            }
        }

        public bool IsPayable { get; set; }

        public decimal? PercentageAddintionalCostsForCommonAreas { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Doubles single quotes so a value can sit inside a SQL string literal; null stays null
        /// and adds nothing when concatenated.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Inside a building the narrowest set code wins: room, then flat, zone, floor and finally
        /// the whole building. The area is the lease_area of one room, or the sum over rooms whose
        /// delete_flag is 0 or null, and zones reach their rooms through proromzone. Without a
        /// building code it tries land, ground and then property, where it sums the rooms of
        /// non-deleted buildings. With no code set it returns 0.
        /// </summary>
        private decimal? FindLeaseProArea()
        {
            decimal? Area = 0;
            if (!string.IsNullOrEmpty(this.ProBldCode))
            {
                if (!string.IsNullOrEmpty(this.ProBldRoomCode))
                {
                    Area = LeasePropertyObjectHandler.GetDBDouble("select lease_area from probldrom where nvl(probldrom.delete_flag,0) = 0 and probld_code = '" + SqlText(this.ProBldCode) + "' and probldrom_code = '" + SqlText(this.ProBldRoomCode) + "'");                    
                }
                else if (!string.IsNullOrEmpty(this.ProBldFlatCode))
                {               
                    Area = LeasePropertyObjectHandler.GetDBDouble("select sum(lease_area) from probldrom where nvl(probldrom.delete_flag,0) = 0 and probld_code = '" + SqlText(this.ProBldCode) + "' and probldflat_code = '" + SqlText(this.ProBldFlatCode) + "'");                    
                }
                else if (!string.IsNullOrEmpty(this.ProBldZoneCode))
                {
                    Area = LeasePropertyObjectHandler.GetDBDouble("select sum(probldrom.lease_area) from probldrom inner join proromzone on probldrom.probld_code = proromzone.probld_code and probldrom.probldrom_code = proromzone.probldrom_code where nvl(probldrom.delete_flag,0) = 0 and proromzone.probld_code = '" + SqlText(this.ProBldCode) + "' and proromzone.probldzone_code = '" + SqlText(this.ProBldZoneCode) + "'");                 
                }
                else if (!string.IsNullOrEmpty(this.ProBldFloorCode))
                {
                    Area = LeasePropertyObjectHandler.GetDBDouble("select sum(lease_area) from probldrom where nvl(probldrom.delete_flag,0) = 0 and probld_code = '" + SqlText(this.ProBldCode) + "' and probldfloor_code = '" + SqlText(this.ProBldFloorCode) + "'");
                }
                else
                {
                    Area = LeasePropertyObjectHandler.GetDBDouble("select sum(lease_area) from probldrom where nvl(probldrom.delete_flag,0) = 0 and probld_code = '" + SqlText(this.ProBldCode) + "'");
                }
            }
            else if (!string.IsNullOrEmpty(this.ProLandCode))
            {
                Area = LeasePropertyObjectHandler.GetDBDouble("select land_area from proland where proland_code = '" + SqlText(this.ProLandCode) + "'");
            }
            else if (!string.IsNullOrEmpty(this.ProGroundCode))
            {
                Area = LeasePropertyObjectHandler.GetDBDouble("select area from proground where proground_code = '" + SqlText(this.ProGroundCode) + "'");
            }
            else if (!string.IsNullOrEmpty(this.ProCode))
            {
                Area = LeasePropertyObjectHandler.GetDBDouble("select sum(lease_area) from probld inner join probldrom on probld.probld_code=probldrom.probld_code where probld.pro_code='" + SqlText(this.ProCode) + "' AND nvl(probld.delete_flag,0) = 0 AND nvl(probldrom.delete_flag,0) = 0");
            }

            return Area;
        }

        /// <summary>
        /// A set, non-zero Area wins; otherwise the area is queried again on every call, since
        /// nothing is cached.
        /// </summary>
        public decimal? GetAreaForRelatedObject() 
        {         
                                    
            if (this.Area == null || this.Area == 0)
            {
                return FindLeaseProArea();
            }
            else
            {
                return this.Area;
            }
        }

        /// <summary>
        /// Gives the same value as GetAreaForRelatedObject.
        /// </summary>
        private decimal? GetNoOfUnits()
        {
            if (this.Area == null || this.Area == 0)
            {
                return this.GetAreaForRelatedObject();
            }
            else
            {
                return this.Area;
            }
        }

        /// <summary>
        /// Takes the yearly cost from CostPrYear, else CostPrMonth times 12, else CostPrArea times
        /// the area, else 0, and checks only for null. For example, a CostPrArea of 1200 with an
        /// area of 50 gives 60000 a year. The area branch may run a database query.
        /// </summary>
        public void CalculatePeriodCost(DateTime InvoiceDateFrom, DateTime InvoiceDateTo, decimal percentageshareforcustomer, int monthsInPeriod)
        {
            int montshinyear = 12;
            decimal? costpryear = 0;
            if (this.CostPrYear != null)
            {
                costpryear = this.CostPrYear; 
            }
            else if (this.CostPrMonth != null)
            {
                costpryear = this.CostPrMonth * montshinyear;
            }
            else if (this.CostPrArea != null)
            {
                costpryear = this.CostPrArea * this.GetNoOfUnits();
            }
            this.CalculatePeriodCost(InvoiceDateFrom, InvoiceDateTo, percentageshareforcustomer, costpryear, monthsInPeriod);
        }

        #endregion
    }
}
