/*
 * Wraps one parsed section, a map from key to raw string value, and turns its entries into typed
 * values: integers, point pairs, alignments, booleans and string lists. Every getter returns null
 * when the key is absent or its value can't be read, so callers treat null as unset. GetXY,
 * GetText, GetInt and both alignment getters lowercase the key before lookup. GetBoolean,
 * Get2Strings and Get3Strings use the key exactly as passed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BelsaTra.Types;
using BelsaTra.Utils;

namespace BelsaTra.SkinParser
{
    public class CMeaningBuilder
    {
        private Dictionary<string, string> m_section;
        public CMeaningBuilder(Dictionary<string, string> section)
        {
            m_section = section;
        }

        /// <summary>
        /// Only a value that trims to exactly "1" marks the section unused; an absent key, "0" or
        /// "yes" all give false.
        /// </summary>
        public bool IsNotUsed()
        {
            string s;
            if (!m_section.TryGetValue("not_used", out s))
                return false;

            s = s.Trim();
            if (s.Equals("1"))
                return true;
            return false;
        }

        public XYType GetXY(string key)
        {
            string xyExpr;
            if (!m_section.TryGetValue(key.ToLower(), out xyExpr))
                return null;

            // If GetNumbers returns [10, 20, 5] the result is XYType(10, 20) and numbers past the
            // second are ignored; fewer than two logs an error and gives null.
            List<int> xy = ParsingUtils.GetNumbers(xyExpr, ',');
            if (xy == null || xy.Count < 2)
            {
                Logger.Instance().WriteLog(LogLevels.logERROR, "Error parsing '" + key + "=" + xyExpr + ". Expected 2 numbers.");
                return null;
            }
            return new XYType(xy[0], xy[1]);
        }

        public string GetText(string key)
        {
            string val;
            if (!m_section.TryGetValue(key.ToLower(), out val))
                return null;

            return val;
        }

        public int? GetInt(string key)
        {
            string val;
            if (!m_section.TryGetValue(key.ToLower(), out val))
                return null;

            int tmp;
            // int.TryParse with default styles accepts surrounding whitespace, so " 12 " gives 12,
            // while "12px" or an out-of-range value gives null.
            if (!int.TryParse(val, out tmp))
                return null;

            return tmp;
        }

        public VerticalAlignment? GetVerticalAlign(string key)
        {
            string val;
            if (!m_section.TryGetValue(key.ToLower(), out val))
                return null;

            // The value is compared case-insensitively, so "Bottom" works; any unrecognized word
            // gives null without logging.
            if (val.ToLower().Equals("bottom"))
                return VerticalAlignment.Bottom;
            else if (val.ToLower().Equals("top"))
                return VerticalAlignment.Top;
            else if (val.ToLower().Equals("center"))
                return VerticalAlignment.Center;
            else if (val.ToLower().Equals("stretch"))
                return VerticalAlignment.Stretch;

            return null;
        }

        public HorizontalAlignment? GetHorizontalAlign(string key)
        {
            string val;
            if (!m_section.TryGetValue(key.ToLower(), out val))
                return null;

            if (val.ToLower().Equals("left"))
                return HorizontalAlignment.Left;
            else if (val.ToLower().Equals("right"))
                return HorizontalAlignment.Right;
            else if (val.ToLower().Equals("center"))
                return HorizontalAlignment.Center;
            else if (val.ToLower().Equals("stretch"))
                return HorizontalAlignment.Stretch;
            return null;
        }

        public bool? GetBoolean(string key)
        {
            string val;
            if (!m_section.TryGetValue(key, out val))
                return null;

            // Any present value other than "0" after trimming counts as true, so "false" or an
            // empty value both give true.
            val = val.Trim();
            if (val.Equals("0"))
                return false;
            return true;
        }

        public List<string> Get3Strings(string key)
        {
            string val;
            if (!m_section.TryGetValue(key, out val))
                return null;

            // Items beyond the third are kept, so callers get the whole list; fewer than three
            // logs an error and returns null.
            List<string> vals = ParsingUtils.GetStrings(val, ',');
            if (vals == null || vals.Count < 3)
            {
                Logger.Instance().WriteLog(LogLevels.logERROR, "Error parsing '" + key + "=" + val + ". Expected 3 numbers.");
                return null;
            }
            return vals;
        }

        public List<string> Get2Strings(string key)
        {
            string val;
            if (!m_section.TryGetValue(key, out val))
                return null;

            List<string> vals = ParsingUtils.GetStrings(val, ',');
            if (vals == null || vals.Count < 2)
            {
                Logger.Instance().WriteLog(LogLevels.logERROR, "Error parsing '" + key + "=" + val + ". Expected 2 numbers.");
                return null;
            }
            return vals;
        }
    }
}
