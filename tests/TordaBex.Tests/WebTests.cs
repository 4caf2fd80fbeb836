using QuadaNix;
using SeldaNex;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The web of SeldaNex's and QuadaNix's windows: the classes written from their callers
    /// (the recurrence pattern, the risk matrix's stored combination) and the join of SeldaNex's
    /// windows to QuadaNix's cForm, which QuadaNix's cDetails hands them out as.
    /// </summary>
    public class WebTests
    {
        /// <summary>
        /// The pattern string a job specification stores (type;weekdays;periodicity;week of
        /// month;day number;month): the chosen weekdays by name, "None" when no day is chosen
        /// (a fixed day number for a monthly pattern); read back, it sets the days and numbers.
        /// </summary>
        [Fact]
        public void RecurrencePatternIsWrittenAndReadBack()
        {
            using (var rec = new cJTRecurrenceInfo())
            {
                rec.RecurrenceInfo = "W;Monday,Friday;2;1;1;1";
                Assert.Equal("W;Monday,Friday;2;1;1;1", rec.RecurrenceInfo);
                Assert.Equal("J", rec.OnMonday);
                Assert.Equal("N", rec.OnTuesday);
                Assert.Equal("J", rec.OnFriday);

                // No day given clears the days; a part that is no number leaves its field.
                rec.RecurrenceInfo = "M;None;x;1;15;1";
                Assert.Equal("M;None;2;1;15;1", rec.RecurrenceInfo);
                Assert.Equal("N", rec.OnMonday);
                Assert.Equal(15, rec.DayNumber);
            }
        }

        /// <summary>
        /// A risk answer as the chooser stores it, "consequence;probability;risk;flag", in its
        /// parts; the parts an older answer lacks are empty.
        /// </summary>
        [Fact]
        public void RiskCombinationIsSplitIntoItsParts()
        {
            string kons, sanns, risk, flag;
            cAnalysisRiskMatrixForm.DecodeRiskParams("3;2;6;J", out kons, out sanns, out risk, out flag);
            Assert.Equal(new[] { "3", "2", "6", "J" }, new[] { kons, sanns, risk, flag });

            cAnalysisRiskMatrixForm.DecodeRiskParams("3;2", out kons, out sanns, out risk, out flag);
            Assert.Equal(new[] { "3", "2", "", "" }, new[] { kons, sanns, risk, flag });
        }

        /// <summary>
        /// QuadaNix's callers (cDetails, the explorer, the detail panel) hold every window as a
        /// QuadaNix.cForm and read and set its detail type through it: a SeldaNex window's own
        /// mark ("EMPTY") must be what they read, and the type they set what the window reads.
        /// </summary>
        [Fact]
        public void SeldaNexWindowKeepsOneDetailTypeWithQuadaNix()
        {
            using (var window = new SeldaNex.cEmptyForm(null))
            {
                QuadaNix.cForm frm = window;
                Assert.Equal("EMPTY", frm.DetailType);

                frm.DetailType = "UGet";
                Assert.Equal("UGet", window.DetailType);
            }
        }
    }
}
