/*
 * Plain data holder for one property's requirements: identification, municipality, type, a
 * free-text note and a list of header/description details.
 */
using System.Collections.Generic;

namespace RentalModule.Model.Requirements
{
    public class Requirement
    {
        public string PropertyCOde { get; set; }
        public string PropertyName { get; set; }
        public string Municipality { get; set; }
        public string PropertyType { get; set; }
        public List<RequirementDetail> RequirementDetails { get; set; }
        public string Note { get; set; } 
    }
}
