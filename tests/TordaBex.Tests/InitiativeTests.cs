using InitiativeModule.Models;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// InitiativeModule: the kind of a maintenance object read from its category, and the copy
    /// that the controllers use to take a saved object's values back.
    /// </summary>
    public class InitiativeTests
    {
        [Fact]
        public void CategoryGivesTheMaintenanceObjectType()
        {
            Assert.Equal(MaintenanceObjectType.Property, new MaintenanceObject { Category = "PRO" }.Type);
            Assert.Equal(MaintenanceObjectType.Building, new MaintenanceObject { Category = "PROBLD" }.Type);
            Assert.Equal(MaintenanceObjectType.Other, new MaintenanceObject { Category = "pro" }.Type);
            Assert.Equal(MaintenanceObjectType.Other, new MaintenanceObject().Type);
        }

        [Fact]
        public void CopyTakesTheSourcesValuesAndANullSourceLeavesTheTarget()
        {
            var saved = new MaintenanceObject { Id = 7, Name = "Skole", Code = "1001" };
            var edited = new MaintenanceObject { Id = 7, Name = "Endret" };
            Assert.Same(edited, saved.CopyObjectProperties(edited));
            Assert.Equal("Skole", edited.Name);
            Assert.Equal("1001", edited.Code);

            MaintenanceObject none = null;
            none.CopyObjectProperties(edited);
            Assert.Equal("Skole", edited.Name);
        }
    }
}
