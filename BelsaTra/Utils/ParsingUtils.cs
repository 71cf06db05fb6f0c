/*
 * Each helper works on one string and keeps no state. MakeGoodSection and SplitLeftFromRight
 * accept null. RemoveComment, GetNumbers and GetStrings expect a non-null text.
 */
using System.Collections.Generic;
using System.Windows;

namespace BelsaTra.Utils
{
    // the line parsing of the skin files (sections, comments, key=value, number and string lists)
    public static class ParsingUtils
    {
        // "[name]" -> "name"; anything else, null included, -> ""
        public static string MakeGoodSection(string line)
        {
            if (line == null)
                return "";
            line = line.Trim();
            // For example, "  [ Main ] " trims to "[ Main ]", passes this check and gives "Main".
            // "[]" passes too and gives "".
            if (line.Length < 2 || line[0] != '[' || line[line.Length - 1] != ']')
                return "";
            return line.Substring(1, line.Length - 2).Trim();
        }

        // the line without a ';' or '//' comment, trimmed
        public static string RemoveComment(string line)
        {
            int semicolon = line.IndexOf(';');
            int slashes = line.IndexOf("//");
            // The earlier of the two markers wins. For example, "a=1 // x; y" cuts at the slashes
            // and gives "a=1". A ';' inside a value also cuts the line there.
            int cut = semicolon < 0 ? slashes : (slashes < 0 ? semicolon : System.Math.Min(semicolon, slashes));
            return (cut < 0 ? line : line.Substring(0, cut)).Trim();
        }

        /// <summary>
        /// Always splits at '=' and overwrites both ref variables with the out results, including
        /// the nulls written on failure.
        /// </summary>
        public static bool SplitLeftFromRight(string line, ref string left, ref string right)
        {
            string l, r;
            bool split = SplitLeftFromRight(line, out l, out r);
            left = l;
            right = r;
            return split;
        }

        // "left = right" -> both sides trimmed; false when there is no separator or no left side
        public static bool SplitLeftFromRight(string line, out string left, out string right, char separator = '=')
        {
            left = null;
            right = null;
            int index = line == null ? -1 : line.IndexOf(separator);
            // Index 0 means the left side is empty, as in "=5". That fails just like a null line
            // or a missing separator.
            if (index <= 0)
                return false;
            left = line.Substring(0, index).Trim();
            // Only the first separator splits, so "a=b=c" gives left "a" and right "b=c".
            right = line.Substring(index + 1).Trim();
            // Left made only of spaces, as in " =5", returns false, but left and right are still
            // set.
            return left.Length > 0;
        }

        // "1, 2,3" -> [1, 2, 3]; null when an item is not a whole number
        public static List<int> GetNumbers(string text, char separator)
        {
            List<int> numbers = new List<int>();
            // An empty text yields one empty item, so "" returns null. A trailing separator, as in
            // "1,2,", also returns null.
            foreach (string item in text.Split(separator))
            {
                int number;
                // One bad item discards the whole list instead of being skipped.
                if (!int.TryParse(item.Trim(), out number))
                    return null;
                numbers.Add(number);
            }
            return numbers;
        }

        /// <summary>
        /// Every item is kept, empty ones included. For example, "a,,b" gives "a", "", "b".
        /// </summary>
        public static List<string> GetStrings(string text, char separator)
        {
            List<string> strings = new List<string>();
            foreach (string item in text.Split(separator))
                strings.Add(item.Trim());
            return strings;
        }

        public static TextAlignment TextAlignFromString(string text)
        {
            // Matching ignores case and surrounding spaces. Null, empty or unknown text gives
            // Left.
            switch ((text ?? "").Trim().ToLower())
            {
                case "right":
                    return TextAlignment.Right;
                case "center":
                    return TextAlignment.Center;
                case "justify":
                // "justify" and "stretch" both map to Justify.
                case "stretch":
                    return TextAlignment.Justify;
                default:
                    return TextAlignment.Left;
            }
        }
    }
}
