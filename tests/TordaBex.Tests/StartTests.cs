using System.Collections;
using FDVLib;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The start's argument parsing as Program.Main does it: the start arguments are seeded with
    /// empty log-on values, then each name=value parameter (from the activation URL or the command
    /// line) goes through cStartData.ParseJTParameter.
    /// </summary>
    public class StartTests
    {
        static void Seed()
        {
            cStartData.JTArgs = new Hashtable();
            cStartData.JTArgs.Add("DatabaseAlias", "");
            cStartData.JTArgs.Add("Username", "");
            cStartData.JTArgs.Add("Password", "");
        }

        [Fact]
        public void StartParametersFillTheStartData()
        {
            bool usedCad = cStartData.UseCad;
            try
            {
                Seed();
                foreach (string p in new[] { "Username=ola", "Password=Hemmelig", "DatabaseAlias=fdv", "UseCAD=J", "JTAppType=ISYMain" })
                    cStartData.ParseJTParameter(p, "url");

                // The user name is kept in upper case, the password as given.
                Assert.Equal("OLA", cStartData.JTArgs["Username"]);
                Assert.Equal("OLA", cStartData.JTUser);
                Assert.Equal("Hemmelig", cStartData.JTArgs["Password"]);
                Assert.Equal("fdv", cStartData.JTDBName);
                Assert.True(cStartData.UseCad);
                Assert.Equal("ISYMain", cStartData.JTAppType);
            }
            finally
            {
                cStartData.UseCad = usedCad;
            }
        }

        [Fact]
        public void OtherParametersAreKeptByNameAndEmptyOnesDropped()
        {
            Seed();
            cStartData.ParseJTParameter("objectid=17", "url");
            cStartData.ParseJTParameter("objectid=18", "url");
            cStartData.ParseJTParameter("empty=", "url");

            // A later value of a name replaces the earlier one; a name without a value is not kept.
            Assert.Equal("18", cStartData.JTArgs["objectid"]);
            Assert.False(cStartData.JTArgs.ContainsKey("empty"));
            // The seeded log-on values stay empty when no parameter gives them.
            Assert.Equal("", cStartData.JTArgs["Password"]);
        }
    }
}
