/*
 * Tests that DomainRecognizer maps URLs and window titles to Domain values, and that it classes
 * domains as protected or unprotected. NotRecognized falls in neither class.
 */
using Xunit;

namespace Tormera.Tests.MetaWeb
{
    public class DomainRecognizerTest
    {
        [Theory]
        [InlineData("http://www.youtube.com/watch?v=1", null, "YouTube_com")]
        [InlineData("http://www.example.org/", null, "NotRecognized")]
        [InlineData(null, "Netflix - Browser", "Netflix_com")]
        [InlineData(null, "Some other window", "NotRecognized")]
        public void UrlsAndTitlesAreRecognised(string url, string title, string expected)
        {
            // Rows with a URL go through RecognizeUrl, and the others through RecognizeTitle. The
            // result is compared by its enum name, so the rows can give expected values as
            // strings.
            Assert.Equal(expected, (url != null ? DomainRecognizer.RecognizeUrl(url) : DomainRecognizer.RecognizeTitle(title)).ToString());
        }

        [Fact]
        public void ProtectionFollowsTheDomain()
        {
            Assert.True(DomainRecognizer.IsProtected(Domain.Netflix_com));
            Assert.True(DomainRecognizer.IsUnprotected(Domain.YouTube_com));
            Assert.False(DomainRecognizer.IsProtected(Domain.NotRecognized));
            Assert.False(DomainRecognizer.IsUnprotected(Domain.NotRecognized));
        }
    }
}
