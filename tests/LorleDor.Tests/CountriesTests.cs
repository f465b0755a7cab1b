/*
 * Checks the Countries lookup in three ways: by dialling prefix or exact name, by matching a full
 * international number to its country, and through a Countries.xml beside the test assembly that
 * changes and extends the list.
 */
using LorleDor.Common;
using Xunit;

namespace LorleDor.Tests
{
    public class CountriesTests
    {
        [Fact]
        public void CountriesAreFoundByNameAndPrefix()
        {
            Assert.Equal(61, Countries.Australia.Prefix);
            Assert.Equal("7(\\d){9}$", Countries.UK.ValidationCode);
            Assert.Equal("New Zealand", Countries.All[64].Country);
            // Name lookup is expected to be case-sensitive, since lowercase "australia" gives
            // null, and a prefix no country has gives null too.
            Assert.Null(Countries.All["australia"]);
            Assert.Null(Countries.All[9999]);
        }

        [Fact]
        public void CountryOfPhoneNumberTriesTheLongestPrefixFirst()
        {
            Assert.Same(Countries.Australia, Countries.CountryOfPhoneNumber("+61 4-0000 0000"));
            // The number also starts with shorter digit runs such as 6 and 67, but it must resolve
            // to Tonga's three-digit 676.
            Assert.Equal("Tonga", Countries.CountryOfPhoneNumber("+676 1234567").Country);
            Assert.Same(Countries.US, Countries.CountryOfPhoneNumber("+1 212 555 0100"));
            // national, empty and too short numbers have no country
            Assert.Null(Countries.CountryOfPhoneNumber("0400 000 000"));
            Assert.Null(Countries.CountryOfPhoneNumber(""));
            // A lone "+6" is too short to match any country's prefix.
            Assert.Null(Countries.CountryOfPhoneNumber("+6"));
        }

        [Fact]
        public void CountriesXmlBesideTheProgramUpdatesAndAddsCountries()
        {
            // tests/LorleDor.Tests/Countries.xml is copied beside the test assembly
            Assert.Equal("9(\\d){7}$", Countries.All["Fiji"].ValidationCode);
            // Testland and prefix 999 exist only through that file, so these two lines fail unless
            // it was loaded.
            Assert.Equal(999, Countries.All["Testland"].Prefix);
            Assert.Equal("Testland", Countries.CountryOfPhoneNumber("+999 1234567").Country);
        }
    }
}
