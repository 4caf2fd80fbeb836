/*
 * Checks the string parsing extensions: ToInt turns unreadable text into 0, while ToNullableInt
 * gives null for it and keeps a parsed 0.
 */
using DatabaseManager;
using Xunit;

namespace TordaBex.Tests
{
    public class ExtensionsTests
    {
        [Fact]
        public void ParsingTellsMissingFromZero()
        {
            Assert.Equal(12, "12".ToInt());
            Assert.Equal(0, "x".ToInt());
            Assert.Null("x".ToNullableInt());
            Assert.Equal(0, "0".ToNullableInt());
        }
    }
}
