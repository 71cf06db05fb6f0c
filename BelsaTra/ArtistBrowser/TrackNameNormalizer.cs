/*
 * Cleans up a track title in a fixed order: it unwraps one pair of surrounding single quotes,
 * takes the first double-quoted span, cuts at the first bracket, then trims each listed mix
 * phrase. The constructor allocates an unmanaged block sized for CTrackNameParser, which is
 * released through Dispose or the finalizer.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace BelsaTra.ArtistBrowser
{
    public partial class TrackNameNormalizer : IDisposable
    {
        unsafe private CTrackNameParser* trackNameParser;
        private FuzzyStringComparer fuzzyComparer;
        private Regex regexDoubleQuoted;
        private Regex regexParentheses;
        private static readonly string[] phrasesToRemove = { "extended mix", "radio edit", "original mix" };

        public unsafe TrackNameNormalizer()
        {
            regexDoubleQuoted = new Regex("\"(.+?)\"");
            // The lazy group needs at least one character before the bracket, and \s* drops the
            // spaces before it, so "Song (Remix)" gives "Song".
            regexParentheses = new Regex(@"^(.+?)\s*[\(\[]");
            fuzzyComparer = new FuzzyStringComparer();
            // AllocHGlobal memory is not zeroed; ReleaseNativeResources frees it.
            trackNameParser = (CTrackNameParser*)Marshal.AllocHGlobal(sizeof(CTrackNameParser));
        }

        ~TrackNameNormalizer()
        {
            Dispose(false);
        }

        public string Normalize(string title)
        {
            string result = ExtractIfQuoted(ExtractIfInSingleQuotes(title));
            result = RemoveParenthesesAndFollowingDetails(result);
            // Each phrase's result feeds the next, so "Song extended mix" finds the phrase at 5
            // and becomes "Song".
            return phrasesToRemove.Aggregate(result, RemovePhrase);
        }

        private unsafe void ReleaseNativeResources()
        {
            // Nulling the pointer after freeing makes repeated calls do nothing.
            if (trackNameParser != null)
            {
                Marshal.FreeHGlobal((IntPtr)trackNameParser);
                trackNameParser = null;
            }
        }

        private void ReleaseResources()
        {
            ReleaseNativeResources();
        }

        private string RemovePhrase(string title, string keyword)
        {
            /* remove following words starting from keyword, e.g. remove Extended Mix in "test track (Extended Mix)" */
            string result;
            // Only the title is lowered, so the lowercase keywords match in any case; a phrase at
            // index 0 is kept, and pos - 1 also drops the character before it.
            int pos = title.ToLower().IndexOf(keyword);
            if (pos > 0)
                result = title.Substring(0, pos - 1);
            else
                result = title;
            return result;
        }

        private string ExtractIfInSingleQuotes(string title)
        {
            string result;
            // "'a'" becomes "a", while "''" stays as it is.
            if (title.Length > 2 && title[0] == '\''
                && title[title.Length - 1] == '\'')
                result = title.Substring(1, title.Length - 2);
            else
                result = title;
            return result;
        }

        private string ExtractIfQuoted(string title)
        {
            // The lazy match takes the first non-empty quoted span, so a title containing "A" and
            // "B" gives A.
            Match match = regexDoubleQuoted.Match(title);
            string result;
            if (match.Success)
                result = match.Groups[1].ToString();
            else
                result = title;
            return result;
        }

        private string RemoveParenthesesAndFollowingDetails(string title)
        {
            Match match = regexParentheses.Match(title);
            string result;
            if (match.Success)
                result = match.Groups[1].ToString();
            else
                result = title;
            return result;
        }

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseResources();
            }
            else
            {
                ReleaseNativeResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // The block is already freed, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
