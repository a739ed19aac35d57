/*
 * Pins library helpers that need no database: the JSON parse helpers' truncation and fallback to
 * defaults, the two date formats for the device, the string cipher's round trip, and the password
 * hash.
 */
using System;
using Valtelix.Mobile.WSMobileAppAPI;
using WeldaVia;
using WSMessaging;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The rules the jobs rest on that need no database.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void ParseHelpersFallBackToDefaultsOnBadText()
        {
            // Text longer than the limit is cut to its first three characters; shorter text is
            // kept whole.
            Assert.Equal("ABC", JSONBuilder.parseString("ABCDE", 3));
            Assert.Equal("AB", JSONBuilder.parseString("AB", 3));
            // 3000000000 is above Int32.MaxValue (2147483647), so parsing fails and yields 0,
            // while the 64-bit parse keeps it.
            Assert.Equal(0, JSONBuilder.parseInt32("3000000000"));
            Assert.Equal(3000000000L, JSONBuilder.parseInt64("3000000000"));
            Assert.True(JSONBuilder.parseBoolean("True"));
            // Only the word parses as true; "1" falls back to false.
            Assert.False(JSONBuilder.parseBoolean("1"));
            Assert.Equal(0m, JSONBuilder.parseDecimal("abc"));
            Assert.Equal(2.5m, JSONBuilder.parseDecimal("2.5"));
            Assert.Equal(DateTime.MinValue, JSONBuilder.parseDateTime(""));
            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 7), JSONBuilder.parseDateTime("2026-03-04T05:06:07"));
        }

        [Fact]
        public void DateTimeConvertWritesTheDeviceFormats()
        {
            DateTime when = new DateTime(2026, 3, 4, 15, 6, 7);
            Assert.Equal("2026-03-04T15:06:07", DateTimeConvert.DateTimeToISO(when));
            // Only the prefix is checked, because more text follows the time.
            Assert.StartsWith("Mar 04, 2026 15:06:07 ", DateTimeConvert.DateTimeToMobileString(when));
        }

        [Fact]
        public void ConfigPasswordsSurviveTheCryptoRoundTrip()
        {
            string cipher = ValtelixCrypto.EncryptString("s3cret;pass");
            Assert.NotEqual("s3cret;pass", cipher);
            Assert.Equal("s3cret;pass", ValtelixCrypto.DecryptString(cipher));
        }

        [Fact]
        public void PasswordHashIsPepperedDoubleMd5AndIgnoresNewlines()
        {
            Assert.Equal("b82e53c8c7f0a1a7efc865ff0d2ff7ba", ValtelixHash.md5("secret"));
            // A trailing CR LF does not change the hash.
            Assert.Equal(ValtelixHash.md5("secret"), ValtelixHash.md5("secret\r\n"));
        }
    }
}
