/*
 * Turns a flat set of string fields into one-level JSON-like text and reads such text back into a
 * name-to-value lookup. The writer collects quoted name/value pairs in a StringBuilder and closes
 * the object only when FinalizeString is called. The reader strips the outer braces and splits the
 * body at commas that come before a quoted name and its colon. It then splits each pair at its
 * first colon. Names and values are handled as plain strings throughout, so the reader fits text
 * shaped like the writer's own output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ExecutionCallback;
using BelsaTra.fastJSON;

namespace SyvoNix
{
    class JSONMapping_ToString
    {
        StringBuilder sb;

        public JSONMapping_ToString()
        {
            sb = new StringBuilder();
        }

        public void AddField(string fieldName, string fieldValue)
        {
            // The first field opens the object and later ones are preceded by a comma. The writer
            // tells the two cases apart only by whether the buffer is empty, so AddField("a","1")
            // then AddField("b","2") then FinalizeString gives {"a":"1", "b":"2"}.
            if (sb.Length == 0)
            {
                sb.Append("{");
            }
            else
            {
                sb.Append(", ");
            }

            sb.Append("\"");
            sb.Append(fieldName);
            sb.Append("\":\"");
            sb.Append(fieldValue);
            sb.Append("\"");
        }

        public string FinalizeString()
        {
            // With no fields added nothing is appended, so the result is the empty string rather
            // than {}.
            if (sb.Length > 0)
            {
                sb.Append("}");
            }

            return sb.ToString();
        }
    }

    class JSONMapping_FromString
    {
        Dictionary<string, string> allFields;

        private string extractFieldNameOrValue(string source)
        {
            // Trims surrounding whitespace first, then any quote characters at either end.
            return source.Trim().Trim("\"".ToCharArray());
        }

        private void addNewField(string fieldNameAndValue)
        {
            // Only the first colon separates the name from the value, so a value may contain
            // colons but a name may not; for a:b:c the name is a and the value is b:c.
            int delimiterIndex = fieldNameAndValue.IndexOf(':');

            string fieldName = null;
            string fieldValue = null;

            // A missing colon (-1) or a colon at index 0 (an empty name before it) leaves the pair
            // out without error.
            if (delimiterIndex > 0)
            {
                fieldName = fieldNameAndValue.Substring(0, delimiterIndex).Trim().Trim("\"".ToCharArray());
                fieldValue = fieldNameAndValue.Substring(delimiterIndex + 1).Trim().Trim("\"".ToCharArray());

                if (!String.IsNullOrEmpty(fieldName))
                {
                    // Indexer assignment means a repeated name keeps its last value instead of
                    // throwing.
                    allFields[fieldName] = fieldValue;
                }
            }
        }

        private string removeCurlyBrackets(string source)
        {
            int firstBracketIndex = source.IndexOf('{');
            int lastBracketIndex = source.LastIndexOf('}');

            string resultString;

            // Requires an opening brace somewhere before the last closing brace; otherwise the
            // body is empty and no fields are read. For "{}" the indexes are 0 and 1 and the
            // substring has length 0.
            if (0 <= firstBracketIndex && firstBracketIndex < lastBracketIndex)
            {
                resultString = source.Substring(firstBracketIndex + 1, lastBracketIndex - firstBracketIndex - 1);
            }
            else
            {
                resultString = String.Empty;
            }

            return resultString;
        }

        public JSONMapping_FromString(string source)
        {
            allFields = new Dictionary<string, string>();
            string adjustedString = removeCurlyBrackets(source);

            // a comma starts a new field only where a quoted name and its colon follow, so values may hold commas
            string[] fieldsArray = System.Text.RegularExpressions.Regex.Split(adjustedString, ",(?=\\s*\"[^\"]*\"\\s*:)");
            foreach (string onePair in fieldsArray)
            {
                addNewField(onePair);
            }
        }

        /// <summary>
        /// An absent name yields an empty string, so callers cannot tell a missing field from an
        /// empty one.
        /// </summary>
        public string getFieldValue(string fieldName)
        {
            if (allFields.ContainsKey(fieldName))
            {
                return allFields[fieldName];
            }
            else
            {
                return String.Empty;
            }
        }
    }
}
