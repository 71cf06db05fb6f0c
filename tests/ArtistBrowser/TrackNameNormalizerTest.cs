/*
 * Checks that Normalize strips surrounding double or single quotes, trailing bracketed or
 * parenthesised details and a trailing phrase such as "Extended Mix". It leaves a plain title, a
 * bare pair of quotes and the empty string unchanged.
 */
using BelsaTra.ArtistBrowser;
using Xunit;

namespace Tormera.Tests.ArtistBrowser
{
    public class TrackNameNormalizerTest
    {
        [Theory]
        [InlineData("\"Song Title\"", "Song Title")]
        [InlineData("'Song Title'", "Song Title")]
        [InlineData("Song Title (Extended Mix)", "Song Title")]
        [InlineData("Song Title [Live] (2010)", "Song Title")]
        [InlineData("Song Title Extended Mix", "Song Title")]
        [InlineData("Song Title", "Song Title")]
        [InlineData("''", "''")]
        [InlineData("", "")]
        public void NormalizeStripsQuotesDetailsAndPhrases(string title, string expected)
        {
            using (var normalizer = new TrackNameNormalizer())
                Assert.Equal(expected, normalizer.Normalize(title));
        }
    }
}
