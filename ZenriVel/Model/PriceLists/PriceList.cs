/*
 * Price list row for one location, identified by area, building, floor, flat, room, zone, ground
 * and outdoor codes, with cost figures per year, month, percentage, square metre and unit. Display
 * attributes set column labels and Order values. PriceListMapping pairs each property name with a
 * column name, which lets code move values between these properties and a table whose columns
 * carry the other names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZenriVel.Model.PriceLists
{
  public class PriceList
  {
    [Display(Order = 1, Name = "Eiendomskode")]
    public string AreaCode { get; set; }
    
    [Display(Order = 2, Name = "Bygningskode")]
    public string BuildingCode { get; set; }
    
    [Display(Order = 3, Name = "Etasjekode")]
    public string FloorCode { get; set; }
    
    [Display(Order = 4, Name = "Leilighetskode")]
    public string FlatCode { get; set; }
    
    [Display(Order = 5, Name = "Romkode")]
    public string RoomCode { get; set; }
    
    [Display(Order = -1, Name = "Sonekode")]
    public string ZoneCode { get; set; }
    
    [Display(Order = -1, Name = "Grunneiendomkode")]
    public string GroundAreaCode { get; set; }
    
    [Display(Order = -1, Name = "Uteanleggkode")]
    public string OutdoorAreaCode { get; set; }
    
    [Display(Order = 6, Name = "Faktisk kostnad pr. år")]
    public decimal ActualCostYear { get; set; }

    [Display(Order = 7, Name = "Budsjettkostnad pr. år")]
    public decimal BudgetCostYear { get; set; }

    [Display(Order = 8, Name = "Kostnad pr. måned")]
    public decimal CostMonth { get; set; }
    
    [Display(Order = 9, Name = "Kostnad pr. år")]
    public decimal CostYear { get; set; }
    
    [Display(Order = 10, Name = "Kostnad %")]
    public decimal CostPct { get; set; }
    
    [Display(Order = 11, Name = "Kostnad pr. m2")]
    public decimal CostSq { get; set; }
    
    [Display(Order = 12, Name = "Kostnad pr. enhet")]
    public decimal CostUnit { get; set; }

    [Display(Order = 13, Name = "Enhet")]
    public string UnitDescription { get; set; }

    [Display(Order = 14, Name = "KostnadstypeID")]
    public int CostTypeId { get; set; }

    /// <summary>
    /// Not nullable, so an unset regulation date reads as DateTime.MinValue, not as null.
    /// </summary>
    [Display(Order = 15, Name = "Regulert dato")]
    public DateTime PriceRegulationDate { get; set; }

    [Display(Order = 16, Name = "Regulert av")]
    public string PriceRegulationBy { get; set; }

    [Display(Order = -1, Name = "ID")]
    public int PriceListId { get; set; }

    /// <summary>
    /// Builds a new dictionary on every call, so a caller may change its copy without affecting
    /// others. Keys must match the property names exactly, so renaming a property means updating
    /// its key here too. The 20 entries cover each of the 20 properties once. A duplicate key would
    /// make the collection initializer throw ArgumentException each time the method runs.
    /// </summary>
    public static Dictionary<string, string> PriceListMapping()
    {
      return new Dictionary<string, string>()
                 {
                     { "ActualCostYear", "act_cost_year" },
                     { "BudgetCostYear", "budget_year" },
                     { "CostMonth", "cost_month" },
                     { "CostPct", "cost_pct" },
                     { "CostSq", "cost_sq" },
                     { "CostUnit", "cost_unit" },
                     { "CostYear", "cost_year" },
                     { "CostTypeId", "leaadd_id" },
                     { "PriceRegulationDate", "prize_reg_date" },
                     { "PriceRegulationBy", "prize_reg_fsuser_code" },
                     { "FlatCode", "probldflat_code" },
                     { "FloorCode", "probldfloor_code" },
                     { "RoomCode", "probldrom_code" },
                     { "ZoneCode", "probldzone_code" },
                     { "BuildingCode", "probld_code" },
                     { "GroundAreaCode", "proground_code" },
                     { "OutdoorAreaCode", "proland_code" },
                     { "PriceListId", "proleaadd_id" },
                     { "AreaCode", "pro_code" }, 
                     { "UnitDescription", "unit_description"} 
                 };
    }
  }
}
