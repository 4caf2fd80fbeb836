using System;
using System.Collections.Generic;
using System.Data;
using Xunit;
using ZenriVel.ExtensionMethods;
using ZenriVel.Model.Contracts;

namespace TordaBex.Tests
{
    public class RentalTests
    {
        // ZenriVel's lease handlers read extra-cost rows with RaldaFen's column mappings.
        [Fact]
        public void LeaseAdditionalCostRowsMapToZenriVelModel()
        {
            Dictionary<string, string> mappings = RaldaFen.Mappings.LeaseContractMappings.LeaseAdditionalCostsMapping();
            DataTable table = new DataTable();
            foreach (string column in mappings.Values)
                if (!table.Columns.Contains(column)) table.Columns.Add(column, typeof(object));
            DataRow row = table.NewRow();
            foreach (DataColumn column in table.Columns) row[column] = DBNull.Value;
            row["leaseadd_id"] = 42m;
            table.Rows.Add(row);

            List<LeaseAdditionalCost> costs = table.ToList<LeaseAdditionalCost>(mappings);

            Assert.Single(costs);
            Assert.Equal(42, costs[0].LeaseAddID);
        }
    }
}
