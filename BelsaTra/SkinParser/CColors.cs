/*
 * Builds a table of named RGB colours from one or more plain colour files, and loads a separate
 * style file whose sections map style keys to those colour names. GetColor with a null section
 * looks up the colour name directly. With a section, it first turns the style key into a colour
 * name through the style file, then resolves that name in the table. Names and keys are compared
 * in lower case.
 */
namespace BelsaTra.SkinParser
{
    public class CColors
    {
        /// <summary>
        /// Keys are lower-cased colour names. The first definition of a name wins.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, System.Windows.Media.Color> m_mapColorDefs;
        /// <summary>
        /// Style sections loaded from the style file. Each maps a lower-cased style key to a colour
        /// name from m_mapColorDefs.
        /// </summary>
        private BelsaTra.SkinParser.CSdf m_sdfStyles;

        public CColors(System.Collections.Generic.List<string> listPaths, string pathStyles_s3)
        {
            m_mapColorDefs = new System.Collections.Generic.Dictionary<string, System.Windows.Media.Color>();
            
            // Files are read in list order. A name defined in an earlier file cannot be replaced
            // by a later one, because duplicates are skipped with a warning.
            foreach(string strPath in listPaths)
            {
                ParseColorsFile(strPath);
            }

            m_sdfStyles = new BelsaTra.SkinParser.CSdf();
            // A failed parse is only logged. Direct lookups with a null section still work, and
            // any sections parsed before the failure stay available.
            if(!m_sdfStyles.SetSdf(pathStyles_s3))
            {
                BelsaTra.Utils.Logger.Instance().WriteLog(BelsaTra.Utils.LogLevels.ERROR, "Error parsing " + pathStyles_s3);
            }
        }
        /// <summary>
        /// A missing file is ignored without a log entry. Each accepted line must split into a name
        /// and a comma-separated list of exactly three integers from 0 to 255. For example,
        /// components 255,128,0 become Color.FromRgb(255,128,0), while 256,0,0 or 1,2 are rejected
        /// with a warning.
        /// </summary>
        private void ParseColorsFile(string path)
        {
            if(!System.IO.File.Exists(path))
            {
                return;
            }
            System.IO.TextReader strRd = BelsaTra.Utils.GenUtils.GetSharedStreamReader(path);
            while(true)
            {
                string strIn = strRd.ReadLine();
                if(strIn == null)
                {
                    strRd.Close();
                    return;
                }

                if(strIn.Length == 0)
                    continue;
                
                strIn = strIn.Trim();
                if(strIn == null)
                    continue;
                if(strIn.Length == 0)
                    continue;

                if(strIn[0] == ';')
                    continue;

                // Section headers are skipped, so every entry across all sections of a file lands
                // in the one flat table.
                if(strIn[0] == '[')
                    continue;

                if( strIn[0] == '/')
                    continue;

                strIn = BelsaTra.Utils.ParsingUtils.RemoveComment(strIn);
                if(strIn == System.String.Empty)
                    continue;

                string strColorName = null, strColorComponents = null;
                if(!BelsaTra.Utils.ParsingUtils.SplitLeftFromRight(strIn, ref strColorName, ref strColorComponents))
                    continue;

                // Lower-casing here matches the public GetColor, which lower-cases the name before
                // lookup.
                strColorName = strColorName.ToLower();

                if(m_mapColorDefs.ContainsKey(strColorName))
                {
                    BelsaTra.Utils.Logger.Instance().WriteLog(BelsaTra.Utils.LogLevels.WARNING, "Color def " + strColorName + " already exists. Skipped.");
                    continue;
                }

                System.Collections.Generic.List<int> colorComponents = BelsaTra.Utils.ParsingUtils.GetNumbers(strColorComponents, ',');
                // The Exists test keeps Convert.ToByte below from throwing on out-of-range values.
                if(colorComponents == null || colorComponents.Count != 3 || colorComponents.Exists(c => c < 0 || c > 255))
                {
                    BelsaTra.Utils.Logger.Instance().WriteLog(BelsaTra.Utils.LogLevels.WARNING, "The color components for " + strColorName + " are not correct");
                    continue;
                }

                m_mapColorDefs.Add(strColorName, System.Windows.Media.Color.FromRgb(System.Convert.ToByte(colorComponents[0]), System.Convert.ToByte(colorComponents[1]), System.Convert.ToByte(colorComponents[2])));
            }
        }
        private bool HasColor(string key)
        {
            return m_mapColorDefs.ContainsKey(key);
        }
        /// <summary>
        /// Called only with names already lower-cased by the public GetColor.
        /// </summary>
        private System.Nullable<System.Windows.Media.Color> GetColor(string key)
        {
            if (key == null)
                return null;
            System.Windows.Media.Color colorOut;
            if(!m_mapColorDefs.TryGetValue(key, out colorOut))
                return null;
            return colorOut;
        }
        /// <summary>
        /// Example: with style section "s" mapping "font_color" to "Caption", GetColor("s",
        /// "FONT_COLOR") finds "Caption", lower-cases it to "caption", and returns that colour, or
        /// null if "caption" was never defined.
        /// </summary>
        public System.Nullable<System.Windows.Media.Color> GetColor(string section, string key)
        {
            string strColorLocal;
            if(section == null)
            {	// not defined in .s3, meaning it's direct
                strColorLocal = key;
            }
            else
            {
                System.Collections.Generic.Dictionary<string, string> dicStyle = m_sdfStyles.GetSection(section);
                if (dicStyle == null)
                    return null;
                // A missing key is logged as critical. A missing section returns null silently.
                if (!dicStyle.TryGetValue(key.ToLower(), out strColorLocal))
                {
                    BelsaTra.Utils.Logger.Instance().WriteLog(BelsaTra.Utils.LogLevels.CRITICAL, "Style section '" + section + "' doesn't contain color '" + key + "'.");
                    return null;
                }
            }

            // key must be non-null when section is null, or this line throws.
            strColorLocal = strColorLocal.ToLower();
            if(!HasColor(strColorLocal))
                return null;
            return GetColor(strColorLocal);
        }
    }
}
