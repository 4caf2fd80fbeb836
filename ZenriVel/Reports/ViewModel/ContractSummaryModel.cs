/*
 * A report row for one contract and party, filled from ContractSummaryData, with both costs shown
 * in currency format through DisplayFormat "c". The property and building properties are computed
 * on every read from the static AllAreasForReport list. Each one finds the first AreaModel with
 * the same ContractId and returns one of its fields, or an empty string when the list is null or
 * has no match. A contract with several leased objects therefore shows only the first object's
 * details.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenriVel.Reports.ViewModel
{
    public class ContractSummaryModel
    {
        public string CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string ContractId { get; set; }
        public string ContractIdent { get; set; }
        public string ContractType { get; set; }
        public string ContractStatus { get; set; }
        public string ContractDescription { get; set; }

        [System.ComponentModel.DataAnnotations.DisplayFormat(DataFormatString = "c")]
        public decimal RentalCosts { get; set; }

        [System.ComponentModel.DataAnnotations.DisplayFormat(DataFormatString = "c")]
        public decimal AdditionalCosts { get; set; }

        /// <summary>
        /// Always returns an empty string, whatever the area list holds.
        /// </summary>
        public string AreaType
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Shared by every instance and set by AreaAndContractSummaryData. Replacing it changes
        /// what all existing rows return, because nothing is cached per row.
        /// </summary>
        public static List<AreaModel> AllAreasForReport;

        /// <summary>
        /// Each read scans the list twice, once with Any and once with Where and First. The five
        /// properties below follow the same pattern, each with its own field.
        /// </summary>
        public string PropertyCode
        {
            get
            {
                if(AllAreasForReport != null && AllAreasForReport.Any(a => a.ContractId == ContractId))
                {
                    return AllAreasForReport.Where(a => a.ContractId == ContractId).First().PropertyCode;
                }
                return "";
            }
        }
        public string PropertyName
        {
            get
            {
                if(AllAreasForReport != null && AllAreasForReport.Any(a => a.ContractId == ContractId))
                {
                    return AllAreasForReport.Where(a => a.ContractId == ContractId).First().PropertyName;
                }
                return "";
            }
        }
        public string PropertyCostCenter
        {
            get
            {
                if (AllAreasForReport != null && AllAreasForReport.Any(a => a.ContractId == ContractId))
                {
                    return AllAreasForReport.Where(a => a.ContractId == ContractId).First().PropertyCostCenter;
                }
                return "";
            }
        }
        public string PropertyRegion
        {
            get
            {
                if (AllAreasForReport != null && AllAreasForReport.Any(a => a.ContractId == ContractId))
                {
                    return AllAreasForReport.Where(a => a.ContractId == ContractId).First().PropertyRegion;
                }
                return "";
            }
        }
        public string BuildingCode
        {
            get
            {
                if (AllAreasForReport != null && AllAreasForReport.Any(a => a.ContractId == ContractId))
                {
                    return AllAreasForReport.Where(a => a.ContractId == ContractId).First().BuildingCode;
                }
                return "";
            }
        }
        public string BuildingName
        {
            get
            {
                if (AllAreasForReport != null && AllAreasForReport.Any(a => a.ContractId == ContractId))
                {
                    return AllAreasForReport.Where(a => a.ContractId == ContractId).First().BuildingName;
                }
                return "";
            }
        }
    }
}
