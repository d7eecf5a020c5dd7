using DortaVio;
using Xunit;

namespace DortaVio.Tests
{
    public class CheckTests
    {
        [Fact]
        public void IsValidId_RejectsEmptyAndMarkedPasswords()
        {
            Assert.True(Check.IsValidId("bl0001", "pass"));
            Assert.False(Check.IsValidId("", "pass"));
            Assert.False(Check.IsValidId("bl0001", ""));
            Assert.False(Check.IsValidId(null, null));
            // Passwords starting with "!" or "@" are rejected even when both values are non-empty.
            Assert.False(Check.IsValidId("bl0001", "!pass"));
            Assert.False(Check.IsValidId("bl0001", "@pass"));
        }

        [Fact]
        public void IsDairitenId_IsTrueForTheAgencyPrefixOnly()
        {
            // The prefix comes from Define, so changing it keeps this test valid.
            Assert.True(Check.IsDairitenId(Define.DairitenIdPrefix + "01"));
            Assert.False(Check.IsDairitenId("bl0001"));
            Assert.False(Check.IsDairitenId(""));
        }

        [Fact]
        public void IsMatch_IgnoresCaseAndNeverMatchesAnEmptySearch()
        {
            Assert.True(Check.IsMatch("GnaviLogin01", "login"));
            Assert.False(Check.IsMatch("GnaviLogin01", "tabelog"));
            // An empty search never matches, even though every string contains "".
            Assert.False(Check.IsMatch("GnaviLogin01", ""));
        }
    }
}
