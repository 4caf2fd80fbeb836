/*
 * Checks that automatic numbering of requirement notices builds each new reference from the
 * prefix, digit count and suffix rows in jtparameters, for both the WELDEBEX and the FDVSQL
 * cRequirement. Each test writes its parameter rows as root, creates notices with NewObject("0",
 * "BEHOV", null) behind the licence, saves them, and reads the stored references back. The
 * parameter rows are deleted in finally, so later tests run with numbering off even after a failed
 * assert.
 */
using Xunit;

using static TordaBex.Tests.ReportAdminClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// The requirement notices (t09behovsmelding) of both versions: new notices with an empty
    /// reference, saved together with automatic numbering on (AUT_BEHOV in jtparameters).
    /// </summary>
    public class RequirementNumbersTests
    {
        /// <summary>
        /// Two new notices with an empty reference in one Save: each gets its own next number.
        /// </summary>
        [Fact]
        public void TwoNewNoticesInOneSaveGetTheNextTwoNumbers()
        {
            // A fresh key as prefix keeps this run's references apart, so the like filter below
            // matches only them.
            string prefix = DatabaseStandIn.NewKey("Q");
            // Completed with prefix + "%'", it returns the matching references sorted and joined
            // by spaces, for example "Q…001 Q…002".
            const string Saved = "select group_concat(behovsmelding_ref order by behovsmelding_ref separator ' ') from t09behovsmelding where behovsmelding_ref like '";
            // BEHOV_SIFFER '3' pads the counter to three digits, so counter 1 becomes "001".
            Root("insert into jtparameters (parametername, parametervalue) values ('AUT_BEHOV', 'true'), ('BEHOV_PREFIX', '" + prefix + "'), ('BEHOV_SIFFER', '3'), ('BEHOV_SUFFIX', null);");
            try
            {
                using (BehindLicence.Open("FENRIVIO"))
                {
                    var older = new WELDEBEX.cRequirement(JTDBConn.cActiveConn.ActiveConn);
                    older.NewObject("0", "BEHOV", null);
                    older.NewObject("0", "BEHOV", null);
                    Assert.Equal("OK", older.Save());
                    // Both notices are saved in one call, and each still gets its own number: 001
                    // and 002, not 001 twice.
                    Assert.Equal(prefix + "001 " + prefix + "002", Text(Saved + prefix + "%'"));

                    // The newer class has its own database handle but reads the same table, so it
                    // counts on from the older class's 002.
                    var newer = new FDVSQL.cRequirement(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler);
                    newer.NewObject("0", "BEHOV", null);
                    newer.NewObject("0", "BEHOV", null);
                    Assert.Equal("OK", newer.Save());
                    // 002 + 1 and 002 + 2 give 003 and 004 after the two earlier references.
                    Assert.Equal(prefix + "001 " + prefix + "002 " + prefix + "003 " + prefix + "004", Text(Saved + prefix + "%'"));
                }
            }
            finally
            {
                Root("delete from jtparameters where parametername in ('AUT_BEHOV', 'BEHOV_PREFIX', 'BEHOV_SIFFER', 'BEHOV_SUFFIX');");
            }
        }

        /// <summary>
        /// A suffix and no prefix: a new notice counts on from the saved references with that suffix.
        /// </summary>
        [Fact]
        public void NewNoticeWithASuffixCountsOnFromTheSavedOnes()
        {
            // The suffix is a fresh key beginning with "-", so references end in it and no prefix
            // comes before the digits.
            string suffix = DatabaseStandIn.NewKey("-");
            // The seeded reference "900" + suffix is the highest saved one with this suffix;
            // numbering must continue from it.
            Root("insert into jtparameters (parametername, parametervalue) values ('AUT_BEHOV', 'true'), ('BEHOV_PREFIX', null), ('BEHOV_SIFFER', '3'), ('BEHOV_SUFFIX', '" + suffix + "');"
                + "insert into t09behovsmelding (behovsmelding_ref) values ('900" + suffix + "');");
            try
            {
                using (BehindLicence.Open("FENRIVIO"))
                {
                    var older = new WELDEBEX.cRequirement(JTDBConn.cActiveConn.ActiveConn);
                    older.NewObject("0", "BEHOV", null);
                    Assert.Equal("OK", older.Save());
                    // 900 + 1 = 901, padded to three digits, so both references end up stored.
                    Assert.Equal("900" + suffix + " 901" + suffix, Text("select group_concat(behovsmelding_ref order by behovsmelding_ref separator ' ') from t09behovsmelding where behovsmelding_ref like '%" + suffix + "'"));
                }
            }
            finally
            {
                // Deletes the seeded notice and the saved one together, since both end in the
                // suffix.
                Root("delete from jtparameters where parametername in ('AUT_BEHOV', 'BEHOV_PREFIX', 'BEHOV_SIFFER', 'BEHOV_SUFFIX');"
                    + "delete from t09behovsmelding where behovsmelding_ref like '%" + suffix + "';");
            }
        }

        /// <summary>
        /// Numbering on with no BEHOV_SUFFIX row: the reference cannot be built, so the save says
        /// so and no notice is stored without a reference.
        /// </summary>
        [Fact]
        public void NoticeWhoseNumberCannotBeBuiltIsNotSaved()
        {
            string prefix = DatabaseStandIn.NewKey("Q");
            const string Empty = "select count(*) from t09behovsmelding where behovsmelding_ref = '' or behovsmelding_ref is null";
            // BEHOV_SUFFIX is left out on purpose: with numbering on, the missing row makes the
            // reference impossible to build.
            Root("insert into jtparameters (parametername, parametervalue) values ('AUT_BEHOV', 'true'), ('BEHOV_PREFIX', '" + prefix + "'), ('BEHOV_SIFFER', '3');");
            try
            {
                using (BehindLicence.Open("FENRIVIO"))
                {
                    var older = new WELDEBEX.cRequirement(JTDBConn.cActiveConn.ActiveConn);
                    older.NewObject("0", "BEHOV", null);
                    // Save returns a message other than "OK" instead of storing the notice.
                    Assert.NotEqual("OK", older.Save());
                    // No row may have an empty or null reference after the refused save.
                    Assert.Equal("0", Text(Empty));

                    var newer = new FDVSQL.cRequirement(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler);
                    newer.NewObject("0", "BEHOV", null);
                    Assert.NotEqual("OK", newer.Save());
                    Assert.Equal("0", Text(Empty));
                }
            }
            finally
            {
                // Also removes any notice stored without a reference, so a failed run does not
                // leave one behind for the next.
                Root("delete from jtparameters where parametername in ('AUT_BEHOV', 'BEHOV_PREFIX', 'BEHOV_SIFFER');"
                    + "delete from t09behovsmelding where behovsmelding_ref = '' or behovsmelding_ref is null;");
            }
        }
    }
}
