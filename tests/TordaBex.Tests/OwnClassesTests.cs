using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using CommonLibraries.DatabaseManager;
using JTDBConn;
using ZenriVel.ExtensionMethods;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The project's own classes that were missing: user messages and the rental change log
    /// comparison. The message switches are static, so these tests run one after another here.
    /// </summary>
    public class OwnClassesTests
    {
        // The database exceptions translate their text through resources when built; the tests
        // give them their text directly, as a database error would leave it.
        static DatabaseException DbError(string message)
        {
            var e = (DatabaseException)FormatterServices.GetUninitializedObject(typeof(DatabaseException));
            typeof(DatabaseException).GetField("message", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(e, message);
            return e;
        }

        static cDBException JTDbError(string message)
        {
            var e = (cDBException)FormatterServices.GetUninitializedObject(typeof(cDBException));
            typeof(cDBException).GetField("s_jtmessage", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(e, message);
            return e;
        }

        [Fact]
        public void SuppressedMessagesAreNotShown()
        {
            // With messages suppressed, showing one returns at once (no window waits for a user).
            FDVUserMessage.cUserMessage.SuppressMessages = true;
            JTUserMessage.cUserMessage.SuppressMessages = true;
            try
            {
                FDVUserMessage.cUserMessage.ShowMessage("x", "y");
                FDVUserMessage.cUserMessage.ExceptionHandling(new Exception("x"));
                MIMEZAUserMessage.cUserMessage.ShowMessage("x");
                JTUserMessage.cUserMessage.ShowMessage("x");
                JTUserMessage.cUserMessage.ExceptionHandling(new Exception("x"));
            }
            finally
            {
                FDVUserMessage.cUserMessage.SuppressMessages = false;
                JTUserMessage.cUserMessage.SuppressMessages = false;
            }
        }

        [Fact]
        public void NiceMessageIsTheFirstLineWithoutTheOracleCode()
        {
            Assert.Equal("table or view does not exist",
                FDVUserMessage.ExceptionHandler.GetNiceMessageFromException(DbError("ORA-00942: table or view does not exist\nORA-06512: at line 1")));
            Assert.Equal("Koden er i bruk", FDVUserMessage.ExceptionHandler.GetNiceMessageFromException(DbError("Koden er i bruk")));
            Assert.Equal("ORA-12541", FDVUserMessage.ExceptionHandler.GetNiceMessageFromException(DbError("ORA-12541")));
        }

        [Fact]
        public void ExceptionTextTellsDatabaseErrorsByTheirOwnMessage()
        {
            Assert.Equal("table or view does not exist", FDVUserMessage.cUserMessage.GetExceptionText(DbError("ORA-00942: table or view does not exist")));
            Assert.Equal("plain", FDVUserMessage.cUserMessage.GetExceptionText(new InvalidOperationException("plain")));
            Assert.Equal("Mangler kunde", JTUserMessage.cUserMessage.GetExceptionText(JTDbError("Mangler kunde")));
            Assert.Equal("plain", JTUserMessage.cUserMessage.GetExceptionText(new InvalidOperationException("plain")));

            // In debug mode (JTDebugMode J) the text also tells what failed and where.
            FDVUserMessage.cUserMessage.DebugMessageShown = true;
            try
            {
                string s_text;
                try { throw new InvalidOperationException("plain"); }
                catch (Exception e) { s_text = FDVUserMessage.cUserMessage.GetExceptionText(e); }
                Assert.StartsWith("plain", s_text);
                Assert.Contains("System.InvalidOperationException", s_text);
                Assert.Contains(nameof(ExceptionTextTellsDatabaseErrorsByTheirOwnMessage), s_text);
            }
            finally
            {
                FDVUserMessage.cUserMessage.DebugMessageShown = false;
            }
        }

        class Item
        {
            public string Name { get; set; }
            public decimal? Cost { get; set; }
            public DateTime ToDate { get; set; }
            public string Note { get; set; }
        }

        [Fact]
        public void ChangeLogComparesOnlyMappedPropertiesThatDiffer()
        {
            var mappings = new Dictionary<string, string> { { "Name", "Navn" }, { "Cost", "Kostnad" }, { "ToDate", "Til dato" } };
            var newer = new Item { Name = "A", Cost = 10m, ToDate = DateTime.MinValue, Note = "x" };
            var older = new Item { Name = "A", Cost = null, ToDate = new DateTime(2020, 1, 31), Note = "y" };

            var diffs = newer.CompareCostItemProperties(older, mappings);

            // Name is equal, Note is not mapped; a value against null differs; an unset date is
            // reported as no date.
            Assert.Equal(2, diffs.Count);
            Assert.Equal("Cost", diffs[0].Prop);
            Assert.Equal(10m, diffs[0].valA);
            Assert.Null(diffs[0].valB);
            Assert.Equal("ToDate", diffs[1].Prop);
            Assert.Null(diffs[1].valA);
            Assert.Equal(new DateTime(2020, 1, 31), diffs[1].valB);

            // Two missing values are no change.
            Assert.Empty(new Item().CompareContractProperties(new Item(), new Dictionary<string, string> { { "Cost", "" }, { "Name", "" } }));
        }
    }
}
