/*
 * xUnit tests that drive Toolkix through its public calls and compare the codes, street names and
 * statuses it returns with expected strings. The address-line cases lean on the sample risk list:
 * numbers listed for a postcode stay in the street name instead of becoming the house number.
 * Other groups cover number and addition parts, code validation, the normalisers, risk-list lookup
 * and rejected postcodes.
 */
using Xunit;

namespace QuaraNo.Common.Toolkix.Tests
{
    // Through Toolkix as a caller uses it, with the embedded riskkix.txt sample list
    // (1234AB: 1940/&1945/, 1234AC: 2/3/).
    public class ToolkixTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own Toolkix.
        /// </summary>
        private readonly Toolkix toolkix = new Toolkix();

        /// <summary>
        /// For 1234AB, 1940 and 1945 are listed, so only the final 12 becomes the number. For
        /// 1234AD nothing is listed, so "12 a" splits into a number and an addition. Lines
        /// containing "t/o" or "tegenover" keep the whole line as the street, and the code is the
        /// postcode alone.
        /// </summary>
        [Theory]
        [InlineData("1234AD", "Dorpsstraat 12 a", "Dorpsstraat", "1234AD12XA")]
        [InlineData("1234AB", "Laan 1940-1945 12", "Laan 1940-1945", "1234AB12")]
        [InlineData("1234 ab", "Laan 1940-1945 12", "Laan 1940-1945", "1234AB12")]
        [InlineData("1234AC", "Dorpsweg 3", "Dorpsweg", "1234AC3")]
        [InlineData("1234AC", "Wijk 2 15", "Wijk 2", "1234AC15")]
        [InlineData("1234AD", "t/o Dorpsstraat 12", "t/o Dorpsstraat 12", "1234AD")]
        [InlineData("1234AD", "Dorpsstraat tegenover 12", "Dorpsstraat tegenover 12", "1234AD")]
        public void SetFromAddressLine(string postcode, string line, string straat, string kix)
        {
            var model = this.toolkix.Set(postcode, line);
            Assert.Equal(KixStatus.OK, model.Status);
            Assert.Equal(straat, model.Straatnaam);
            Assert.Equal(kix, model.ToString());
        }

        /// <summary>
        /// An addition with no number still gets the X separator ("AB" gives "1234ADXAB"), while
        /// separators inside it are dropped.
        /// </summary>
        [Theory]
        [InlineData("AB", "1234ADXAB")]
        [InlineData("WW", "1234ADXWW")]
        [InlineData("12", "1234AD12")]
        [InlineData("12 a", "1234AD12XA")]
        [InlineData("12-2", "1234AD12X2")]
        [InlineData("12/b", "1234AD12XB")]
        [InlineData("12bis", "1234AD12XBIS")]
        public void SetFromStreetAndNumberAddition(string hnrtoev, string kix)
        {
            Assert.Equal(kix, this.toolkix.Set("1234AD", "Dorpsstraat", hnrtoev).ToString());
        }

        [Fact]
        public void SetFromParts()
        {
            // Leading zeros leave the number and punctuation leaves the addition. In the second
            // case the letters a to g give seven characters, but only ABCDEF is expected, so the
            // addition is cut to six.
            Assert.Equal("1234AD12XA1", this.toolkix.Set("1234 AD", "Dorpsstraat", "0012", "a-1").ToString());
            Assert.Equal("1234AD7XABCDEF", this.toolkix.Set("1234AD", "Dorpsstraat", "7", "a.b c-d/e f g").ToString());
        }

        [Fact]
        public void CodeAndShortCode()
        {
            var model = this.toolkix.Set("1234AD", "Dorpsstraat", "12", "b");
            Assert.Equal("1234AD12XB", model.ToString(ToolkixResult.KIX));
            // The short form keeps the postcode and number and drops the X addition.
            Assert.Equal("1234AD12", model.ToString(ToolkixResult.SKIX));
        }

        [Theory]
        [InlineData("1234AB12XA", true)]
        [InlineData("1234AB", true)]
        [InlineData(null, false)]
        [InlineData("1234A", false)]
        [InlineData("1234AB1234567890123", false)]
        [InlineData("123AAB12", false)]
        [InlineData("12345B12", false)]
        [InlineData("1234AB1A", false)]
        public void IsValidKIX(string kix, bool valid)
        {
            Assert.Equal(valid, this.toolkix.IsValidKIX(ref kix));
        }

        [Fact]
        public void Normalisers()
        {
            // Surrounding and inner spaces are removed but the case is kept. A leading zero, a
            // wrong pattern or a wrong length gives an empty string.
            Assert.Equal("1234ab", this.toolkix.NormalizePC(" 1234 ab "));
            Assert.Equal(string.Empty, this.toolkix.NormalizePC("0234AB"));
            Assert.Equal(string.Empty, this.toolkix.NormalizePC("123AAB"));
            Assert.Equal(string.Empty, this.toolkix.NormalizePC("1234A1"));
            Assert.Equal(string.Empty, this.toolkix.NormalizePC("1234ABC"));
            Assert.Equal(string.Empty, this.toolkix.NormalizePC("1234A"));

            // Leading zeros and trailing letters are dropped. A value starting with a letter, or
            // null, gives empty.
            Assert.Equal("12", this.toolkix.NormalizeHuisnr(" 0012a"));
            Assert.Equal(string.Empty, this.toolkix.NormalizeHuisnr("a12"));
            Assert.Equal(string.Empty, this.toolkix.NormalizeHuisnr(null));

            Assert.Equal("ab1", this.toolkix.NormalizeToevoeging("a-b 1"));
            Assert.Equal(string.Empty, this.toolkix.NormalizeToevoeging(null));

            // Only a six-character postcode with no space matches here.
            Assert.True(ToolkixGlobal.PostalcodeMatch("1234ab"));
            Assert.False(ToolkixGlobal.PostalcodeMatch("12345B"));
            Assert.False(ToolkixGlobal.PostalcodeMatch("1234AB1"));
        }

        [Fact]
        public void GetRiskyKix()
        {
            var listed = this.toolkix.GetRiskyKix("1234AB");
            Assert.Equal(2, listed.Count);
            // Match returns the position in the listed order, or -1 when the number is absent.
            Assert.Equal(0, listed.Match(1940));
            Assert.Equal(1, listed.Match(1945));
            Assert.Equal(-1, listed.Match(12));
            Assert.Equal(1, this.toolkix.GetRiskyKix("1234AC").Count);
            // A postcode missing from the list gives null, not an empty list.
            Assert.Null(this.toolkix.GetRiskyKix("1234AD"));
        }

        [Theory]
        [InlineData("")]
        [InlineData("1234A")]
        public void InvalidPostcode(string postcode)
        {
            // Both Set overloads report the same status for an empty or five-character postcode.
            Assert.Equal(KixStatus.InvalidZipcode, this.toolkix.Set(postcode, "Dorpsstraat 1").Status);
            Assert.Equal(KixStatus.InvalidZipcode, this.toolkix.Set(postcode, "Dorpsstraat", "1", "a").Status);
        }
    }
}
