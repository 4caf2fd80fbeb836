using Xunit;

namespace TordaBex.Tests
{
    /// <summary>Issue 67: a property, a building and a floor made in their windows stand in the object hierarchy (utstyr) at their first save.</summary>
    public class NewObjectTreeTests
    {
        /// <summary>
        /// New property (New_PRO) saved once is in the Anlegg tree under "Andre eiendommer"; New
        /// building (New_PROBLD) under it, saved once, stands under the property there, and New
        /// floor (New_PROBLDFLOOR) under the building under the building.
        /// </summary>
        [Fact]
        public void NewPropertyBuildingAndFloorAreInTheAnleggTreeAtTheirFirstSave()
        {
            string pro = DatabaseStandIn.NewKey("P").ToUpper(), bld = DatabaseStandIn.NewKey("B").ToUpper();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                try
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    string[] ids = PropertyEquipmentTests.PropertyAndBuilding(main, pro, bld);
                    string proid = ids[0], bldid = ids[1];
                    User.Menu(User.Tree(main), "New_PROBLDFLOOR");
                    var window = User.Window();
                    User.Type(window, "probldfloor_code", "E1");
                    User.Type(window, "description", "ETASJE 1");
                    User.Click(window, "Save");
                    window.Close();
                    string floorid = RegisterReachTests.Text("select objid from probldfloor where probld_code = '" + bld + "'");

                    User.Module(main, "Anlegg");
                    Assert.Equal("EIENDOM " + pro, User.Node(main, "50", "47", proid).Text);
                    Assert.Equal("BYGG " + bld, User.Node(main, "50", "47", proid, bldid).Text);
                    Assert.Equal("ETASJE 1", User.Node(main, "50", "47", proid, bldid, floorid).Text);
                    start.CloseDialogs();
                    Assert.Equal("", string.Join("\n", start.Prompts));
                }
                finally
                {
                    RentalClicksTests.S("delete from utstyr where objid in (select objid from probldfloor where probld_code = '" + bld + "') or objid in (select objid from probld where probld_code = '" + bld + "') or objid in (select objid from pro where pro_code = '" + pro + "')");
                    RentalClicksTests.S("delete from probldfloor where probld_code = '" + bld + "'");
                    RentalClicksTests.S("delete from probld where probld_code = '" + bld + "'");
                    RentalClicksTests.S("delete from pro where pro_code = '" + pro + "'");
                }
            }
        }
    }
}
