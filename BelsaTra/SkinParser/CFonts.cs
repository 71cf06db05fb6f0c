/*
 * Reads font definitions from a style file into a lookup keyed by lower-cased name. Only lines
 * starting with 'f' are used. Each line is split into a name and a comma-separated description of
 * family, size, weight and optional style, which AddFont turns into font details. Sizes pass
 * through DPI adjustment before they are stored. GetRSFont returns the stored details, or null
 * when the name is unknown.
 */
using System.Windows;
using System.Windows.Media;

namespace BelsaTra.SkinParser
{
    public class CFonts
    {
        /// <summary>
        /// Keys and family names are both lower case, because each whole line is lower-cased before
        /// parsing.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, BelsaTra.Types.struFontDetails> m_mapFonts;
        
        public CFonts(string s3path)
        {
            m_mapFonts = new System.Collections.Generic.Dictionary<string, BelsaTra.Types.struFontDetails>();
            // A missing file leaves the table empty, so every later GetRSFont returns null.
            if (!System.IO.File.Exists(s3path))
                return;

            System.IO.TextReader strRd = BelsaTra.Utils.GenUtils.GetSharedStreamReader(s3path);
            string strTmp;
            while(true)
            {
                strTmp = strRd.ReadLine();
                if(strTmp == null)
                    break;
                if(strTmp == System.String.Empty)
                    continue;
                strTmp = strTmp.ToLower();
                // Only lines whose very first character is 'f' count, so an indented definition is
                // ignored. The earlier empty check keeps strTmp[0] from throwing.
                if(strTmp[0] != 'f')
                    continue;
                strTmp = BelsaTra.Utils.ParsingUtils.RemoveComment(strTmp);
                if(strTmp == System.String.Empty)
                    continue;
                string strLeft = null, strRight = null;
                if(!BelsaTra.Utils.ParsingUtils.SplitLeftFromRight(strTmp, ref strLeft, ref strRight))
                    continue;

                AddFont(strLeft, strRight);
            }
            strRd.Close();
        }
        /// <summary>
        /// Example: "arial, 12, bold, italic" gives family "arial", DPI-adjusted size 12, Bold
        /// weight and Italic style. "arial, 12, normal" gives Normal weight and Normal style.
        /// "arial, 12" has no second comma, so Substring throws, the error is logged and no font is
        /// added.
        /// </summary>
        private void AddFont(string strLeft, string strRight)
        {
            try
            {
                BelsaTra.Types.struFontDetails fDet = new BelsaTra.Types.struFontDetails();

                string strTmp;
                int indexOfFirstComma = strRight.IndexOf(',');
                strTmp = strRight.Substring(0, indexOfFirstComma).Trim();
                strRight = strRight.Substring(indexOfFirstComma + 1);

                fDet.ffamily = new System.Windows.Media.FontFamily(strTmp);

                indexOfFirstComma = strRight.IndexOf(',');
                strTmp = strRight.Substring(0, indexOfFirstComma).Trim();
                strRight = strRight.Substring(indexOfFirstComma + 1);

                double dblTmp;
                // A size that is not a number drops the font without a log entry.
                if (!double.TryParse(strTmp, out dblTmp))
                    return;

                fDet.fsize = dblTmp;
                fDet.fsize = BelsaTra.Utils.GUIUtils.AdjustDPI(fDet.fsize);

                indexOfFirstComma = strRight.IndexOf(',');
				// A missing third comma means the weight is the last field, and the style is left
				// empty, which becomes Normal.
				if (indexOfFirstComma == -1) {
					strTmp = strRight.Trim();
					strRight = string.Empty;
				} else {
                	strTmp = strRight.Substring(0, indexOfFirstComma).Trim();
	                if (indexOfFirstComma < strRight.Length)
	                    strRight = strRight.Substring(indexOfFirstComma + 1).Trim();
	                else
	                    strRight = string.Empty;
				}

                // Any weight word other than "bold" becomes Normal.
                if (strTmp.ToLower().Equals("bold"))
                    fDet.fweight = System.Windows.FontWeights.Bold;
                else
                    fDet.fweight = System.Windows.FontWeights.Normal;

                if (strRight.ToLower().Equals("italic"))
                    fDet.fstyle = System.Windows.FontStyles.Italic;
                else
                    fDet.fstyle = System.Windows.FontStyles.Normal;

                // A duplicate name makes Add throw. The exception is caught and logged, and the
                // first definition stays.
                m_mapFonts.Add(strLeft, fDet);
            }
            catch (System.Exception exc)
            {
                BelsaTra.Utils.Logger.Instance().WriteLog(BelsaTra.Utils.LogLevels.ERROR, exc.Message);
            }
        }

        /// <summary>
        /// strKey must be non-null. The lookup is case-insensitive because both sides are lower
        /// case.
        /// </summary>
        public System.Nullable<BelsaTra.Types.struFontDetails> GetRSFont(string strKey)
        {
            BelsaTra.Types.struFontDetails fontOut;
            if(!m_mapFonts.TryGetValue(strKey.ToLower(), out fontOut))
                return null;
            return fontOut;
        }
    }

}
