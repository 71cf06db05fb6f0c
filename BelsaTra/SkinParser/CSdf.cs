/*
 * Parses an INI-style definition file into sections of key/value strings, with section names and
 * keys lower case. Reading collects the lines under each bracketed header and hands them to
 * ProcessSection when the next header or the end of file arrives. SetSdf clears everything and
 * loads a base file. ApplyTDF parses another file on top without clearing, merging into existing
 * sections and overwriting keys silently. GetSection returns one section's dictionary, or null.
 */
namespace BelsaTra.SkinParser
{
    public class CSdf
    {
        /// <summary>
        /// Section name to that section's key/value map, all lower case.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> m_mapSections;

        public CSdf()
        {
            m_mapSections = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>();
        }
        public bool SetSdf(string path)
        {
            m_mapSections.Clear();
            // The path is lower-cased before opening. ApplyTDF passes its path unchanged.
            return ParseSdfTdf(path.ToLower(), false);
        }
        /// <summary>
        /// bTdf only silences the merge and overwrite warnings in ProcessSection. Parsing itself is
        /// the same for both file kinds.
        /// </summary>
        private bool ParseSdfTdf(string strPath, bool bTdf)
        {
			using(new StopWatchNET("CSdf.ParseSdfTdf")) {
			using(new StopWatchNET("CSdf.ParseSdfTdf " + strPath)) {

            System.IO.TextReader strRd = null;
            try
            {
                strRd = BelsaTra.Utils.GenUtils.GetSharedStreamReader(strPath);
                System.Collections.Generic.List<string> listCurrentSectionLines = new System.Collections.Generic.List<string>();
                string strIn;
                string strCurrentSectionName = null;
                while(true)
                {
                    strIn = strRd.ReadLine();
                    if(strIn == null)
                    {
						// The last section has no following header, so it is flushed here at end
						// of file.
						ProcessSection(strCurrentSectionName, listCurrentSectionLines, bTdf);
                        break;
                    }

                    strIn = strIn.Trim();
                    if(strIn == System.String.Empty)
                        continue;
                    // Only whole-line comments starting with ';' or "//" are dropped here.
                    // Trailing comments are removed later by RemoveComment.
                    if(strIn[0] == ';')
                        continue;
                    if(strIn.StartsWith("//"))
                        continue;

                    if(strIn[0] == '[')
                    {
                        // parse the lines in the section we've been collecting
                        if (strCurrentSectionName != null)
						{
							ProcessSection(strCurrentSectionName, listCurrentSectionLines, bTdf);
						}

                        // start new section
                        strCurrentSectionName = strIn;
                        listCurrentSectionLines.Clear();
                        continue;
                    }

                    // Lines before the first header belong to no section and are discarded.
                    if(strCurrentSectionName == null)
                    {
                        continue;
                    }

                    listCurrentSectionLines.Add(strIn);
                }
                strRd.Close();
            }
            catch (System.Exception exc)
            {
                BelsaTra.Utils.Logger.Instance().WriteLog(BelsaTra.Utils.LogLevels.ERROR, exc.Message);
                // Sections processed before the exception remain in the map even though false is
                // returned.
                return false;
            }
            finally
            {
                if (strRd != null)
                    strRd.Close();
            }
            return true;

			}}
        }
        /// <summary>
        /// A header with no entries is skipped with a warning, so GetSection returns null for it
        /// unless another file supplies entries.
        /// </summary>
        private void ProcessSection(string sectionName, System.Collections.Generic.List<string> lines, bool bTdf)
        {
            sectionName = BelsaTra.Utils.ParsingUtils.MakeGoodSection(sectionName);
            if (sectionName == System.String.Empty)
                return;
            sectionName = sectionName.ToLower();
            
			if(lines.Count == 0)
            {
                BelsaTra.Utils.Logger.Instance().WriteLog(BelsaTra.Utils.LogLevels.WARNING, "Empty section. " + sectionName);
                return;
            }

			// get the map or create it
			System.Collections.Generic.Dictionary<string, string> dicCurrentSection = null;
			bool bAddNewToSectionMap = false;
			// An existing section's dictionary is reused and modified in place, which is how a TDF
			// overlays a base file.
			if(sectionName != null && m_mapSections.ContainsKey(sectionName))
			{
				if(!bTdf)
					BelsaTra.Utils.Logger.Instance().WriteLog(BelsaTra.Utils.LogLevels.WARNING, "Already having section " + sectionName + ". Doing merge between the two.");
				if (!m_mapSections.TryGetValue(sectionName, out dicCurrentSection))
					dicCurrentSection = null;
			}
			if(dicCurrentSection == null)
			{	// it's really new
				dicCurrentSection = new System.Collections.Generic.Dictionary<string, string>();
				bAddNewToSectionMap = true;
			}

			// start to process each line
            foreach(string strIn in lines)
            {
                string strLine = BelsaTra.Utils.ParsingUtils.RemoveComment(strIn);
                if(strLine == System.String.Empty)
                {
                    BelsaTra.Utils.Logger.Instance().WriteLog(BelsaTra.Utils.LogLevels.WARNING, "comment or empty line. " + sectionName);
                    continue;
                }

                string strLeft = null, strRight = null;
                if(!BelsaTra.Utils.ParsingUtils.SplitLeftFromRight(strLine, ref strLeft, ref strRight))
                {
                    BelsaTra.Utils.Logger.Instance().WriteLog(BelsaTra.Utils.LogLevels.ERROR, "There was a warning in section " + sectionName + ". Skipped.");
                    continue;
                }

                // add words to our dic
                strLeft = strLeft.ToLower();
                // The later value wins. For example, two "size" lines in one section leave the
                // second value stored. The same happens when a TDF repeats a base key.
                if(dicCurrentSection.ContainsKey(strLeft))
                {
                    if(!bTdf)
						BelsaTra.Utils.Logger.Instance().WriteLog(BelsaTra.Utils.LogLevels.WARNING, "Already had " + strLine + " in the list. Now it's being overwritten. " + sectionName);
                    dicCurrentSection.Remove(strLeft);
                }
                dicCurrentSection.Add(strLeft, strRight);
            }

			// add section map to sections, if it's new
			if(bAddNewToSectionMap)
				m_mapSections.Add(sectionName, dicCurrentSection);
        }

        /// <summary>
        /// Returns the stored dictionary itself, so changes made by a caller show up in later
        /// lookups. sectionID must be non-null.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> GetSection(string sectionID)
        {
            System.Collections.Generic.Dictionary<string, string> dicOut;
            if(!m_mapSections.TryGetValue(sectionID.ToLower(), out dicOut))
                return null;
            return dicOut;
        }
        public bool ApplyTDF(string tdfFullPath)
        {
            return ParseSdfTdf(tdfFullPath, true);
        }
    }
}
