/*
 * Checks static helpers of CommonFunc: mobile-number normalising and validation, Shamsi date
 * conversion both ways, counting SMS parts, replacing Arabic letters with Persian ones, and an
 * Encrypt/Decrypt round trip.
 */
using System;
using Sms.Common;
using Xunit;

namespace Sms.Common.Tests
{
    public class CommonFuncTests
    {
        /// <summary>
        /// Spaces, a +98 or 0098 prefix, a missing leading zero and Persian digits all normalise to
        /// the same eleven-digit number starting with 0.
        /// </summary>
        [Theory]
        [InlineData("09121234567", "09121234567")]
        [InlineData("+98 912 123 4567", "09121234567")]
        [InlineData("00989121234567", "09121234567")]
        [InlineData("9121234567", "09121234567")]
        [InlineData("۰۹۱۲۱۲۳۴۵۶۷", "09121234567")]
        public void MobileNumbersAreNormalisedAndValid(string input, string normal)
        {
            Assert.Equal(normal, CommonFunc.NormalMobileNumber(input));
            Assert.True(CommonFunc.ValidMobileNumber(input));
        }

        /// <summary>
        /// Ten digits, a landline starting with 021, an empty string and null are all rejected.
        /// </summary>
        [Theory]
        [InlineData("0912123456")]
        [InlineData("02188776655")]
        [InlineData("")]
        [InlineData(null)]
        public void OtherNumbersAreNotMobileNumbers(string input)
        {
            Assert.False(CommonFunc.ValidMobileNumber(input));
        }

        [Fact]
        public void ShamsiDatesGoBothWays()
        {
            Assert.Equal("1403/01/01", CommonFunc.MiladiToShamsi(new DateTime(2024, 3, 20)));
            // ShamsiToMiladi is called as an extension on the date string.
            Assert.Equal(new DateTime(2024, 3, 20), "1403/01/01".ShamsiToMiladi());
            // the SMS tables compare these strings: a later day must sort after an earlier one
            Assert.True(CommonFunc.MiladiToShamsi(new DateTime(2024, 12, 1)).CompareTo(CommonFunc.MiladiToShamsi(new DateTime(2024, 4, 30))) > 0);
        }

        /// <summary>
        /// Up to 160 Latin characters fit in one part and longer text takes 153 per part: 306 is 2
        /// × 153, so 2 parts, and 307 needs 3. An empty text counts 0.
        /// </summary>
        [Theory]
        [InlineData(0, 0)]
        [InlineData(160, 1)]
        [InlineData(161, 2)]
        [InlineData(306, 2)]
        [InlineData(307, 3)]
        public void LatinTextPartsAre160Then153(int length, int parts)
        {
            Assert.Equal(parts, CommonFunc.PartOfSMS(new string('a', length)));
        }

        /// <summary>
        /// Persian text fits 70 characters in one part, then 67 per part: 134 is 2 × 67, so 2
        /// parts, and 135 needs 3.
        /// </summary>
        [Theory]
        [InlineData(70, 1)]
        [InlineData(71, 2)]
        [InlineData(134, 2)]
        [InlineData(135, 3)]
        public void PersianTextPartsAre70Then67(int length, int parts)
        {
            Assert.Equal(parts, CommonFunc.PartOfSMS(new string('س', length)));
        }

        [Fact]
        public void ArabicYehAndKafBecomePersian()
        {
            Assert.Equal("کیک", CommonFunc.EditCharacters("كيك"));
            Assert.Equal(CommonFunc.EditCharacters("كي"), CommonFunc.EditCharacters("کی"));
            // Null passes through as null.
            Assert.Null(CommonFunc.EditCharacters(null));
        }

        [Fact]
        public void PasswordTextRoundTrips()
        {
            // The same true flag is used for both directions.
            string secret = CommonFunc.Encrypt("pa55 رمز", true);
            Assert.NotEqual("pa55 رمز", secret);
            Assert.Equal("pa55 رمز", CommonFunc.Decrypt(secret, true));
        }
    }
}
