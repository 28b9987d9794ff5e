/*
 * Checks with xUnit how LimitLength cuts text, ellipsis included, and which links the Url pattern
 * finds.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Selravan.YouYTube.Utility;
using Xunit;

namespace Selravan.YouYTube.Tests
{
    public class TUtilityTests
    {
        [Fact]
        public void LimitLengthCutsLongTextWithTheEllipsis()
        {
            // Twelve characters over a limit of 10 keep 7 plus the default "...", and a null
            // ellipsis keeps all 10.
            Assert.Equal("abcdefg...", "abcdefghijkl".LimitLength(10));
            Assert.Equal("abcdefgh~~", "abcdefghijkl".LimitLength(10, "~~"));
            Assert.Equal("abcdefghij", "abcdefghijkl".LimitLength(10, null));
            Assert.Equal("short", "short".LimitLength(10));
        }

        [Fact]
        public void LimitLengthRejectsNullTextAndTooShortMaxLength()
        {
            Assert.Throws<ArgumentNullException>(() => ((string)null).LimitLength(10));
            Assert.Throws<ArgumentException>(() => "abcdef".LimitLength(3));
        }

        [Fact]
        public void UrlFindsHttpHttpsAndFtpLinksWithADottedHost()
        {
            var links = TRegexUtility.Url.Matches("see http://a.com/x, https://b.org/?q=1 ftp://c.net/f.zip http://localhost/");
            Assert.Equal(new[] { "http://a.com/x", "https://b.org/?q=1", "ftp://c.net/f.zip" },
                links.Cast<Match>().Select(m => m.Value));
        }
    }
}
