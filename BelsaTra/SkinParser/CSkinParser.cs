/*
 * Keeps a cache of parsed SDF files keyed by lowercased file name without extension, and hands out
 * wrappers over named sections of them. Loading works in one of two ways. RecurseAddSDF walks the
 * SDF base directory and parses every file, after which CheckAddTDFs applies a matching TDF to
 * each. With the on-demand flag set, GetMeaningfulSection instead loads an SDF and its TDF the
 * first time it is asked for. A null cache entry records an SDF whose on-demand load failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelsaTra.Utils;

namespace BelsaTra.SkinParser
{
    public class CSkinParser
    {
        /// <summary>
        /// AddSDF's ContainsKey check treats a null entry as taken, so a failed SDF is never added
        /// again.
        /// </summary>
        private Dictionary<string, CSdf> m_mapSDF = null;
        private bool m_bUseOnDemandFeature;
        private string m_language;
        private string m_sdfBaseDir;
        private string m_tdfBaseDir;

        public CSkinParser(string language, bool bUseOnDemandFeature, string sdfBasePath, string tdfBasePath)
        {
            m_bUseOnDemandFeature = bUseOnDemandFeature;
            m_language = language;
            m_sdfBaseDir = sdfBasePath;
            m_tdfBaseDir = tdfBasePath;
            m_mapSDF = new Dictionary<string, CSdf>();
        }

        private bool AddSDF(string sdfID, string sdfPath)
        {
            using (new StopWatchNET("CSkinParser.AddSDF"))
            {
                sdfID = sdfID.ToLower();
                // When two files in the tree share a short name, the first one reached keeps the
                // slot and later ones return false, logged as NOT parsed.
                if (m_mapSDF.ContainsKey(sdfID))
                    return false;

                CSdf sdfInstance = new CSdf();
                // A failed parse is logged and not cached here; only AccessSDFFile records
                // failures, as null.
                if (!sdfInstance.SetSdf(sdfPath))
                {
                    Logger.Instance().WriteLog(LogLevels.logERROR, "Parsing failed for sdf: " + sdfPath);
                    return false;
                }
                m_mapSDF.Add(sdfID, sdfInstance);
                return true;
            }
        }

        public CMeaningBuilder GetMeaningfulSection(string sdf, string section)
        {
            sdf = sdf.ToLower();
            section = section.ToLower();

            CSdf sdfObj = null;
            if (!AccessSDFFile(sdf, out sdfObj))
            {
                // Each failure shows a message box and returns null; callers get no further
                // detail.
                System.Windows.MessageBox.Show("WPF skin error: SDF " + sdf + " not found", "Tormera WPF Skin");
                return null;
            }

            Dictionary<string, string> sectionMap = sdfObj.GetSection(section);
            if (sectionMap == null)
            {
                System.Windows.MessageBox.Show("WPF skin error: section " + section + " not found in SDF " + sdf, "Tormera WPF Skin");
                return null;
            }

            return new CMeaningBuilder(sectionMap);
        }

        private bool AddTDF(string sdfID, string tdfFullPath)
        {
            using (new StopWatchNET("CSkinParser.AddTDF"))
            {
                if (tdfFullPath == null)
                {
                    Logger.Instance().WriteLog(LogLevels.logERROR, "No " + sdfID + "TDF Found");
                    return false;
                }

                CSdf sdfInstance;
                if (!m_mapSDF.TryGetValue(sdfID.ToLower(), out sdfInstance))
                    return false;

                return sdfInstance.ApplyTDF(tdfFullPath);
            }
        }

        // Make "path\name_en.tdf" or "path\name.tdf" files
        private string MakeTDFPath(string name)
        {
            try
            {
                // With base "skins\tdf", name "main" and language "de", this returns
                // "skins\tdf\main_de.tdf" if that exists, else "skins\tdf\main.tdf" if that
                // exists, else null; a null or empty language skips the first check.
                string tdfFullPath = Path.Combine(m_tdfBaseDir, name);
                if (m_language != null && m_language.Length > 0 && File.Exists(tdfFullPath + "_" + m_language + ".tdf"))
                    return tdfFullPath + "_" + m_language + ".tdf";
                else if (File.Exists(tdfFullPath + ".tdf"))
                    return tdfFullPath + ".tdf";

                return null;
            }
            catch (Exception e)
            {
                // Errors such as a null or malformed base directory are logged and turned into
                // null, meaning no TDF.
                Logger.Instance().WriteLog(LogLevels.logERROR, e.Message);
                return null;
            }
        }

        public void RecurseAddSDF()
        {
            using (new StopWatchNET("CSkinParser.RecurseAddSDF"))
            {
                RecurseAddSDF(m_sdfBaseDir);
            }
        }

        private void RecurseAddSDF(string startPath)
        {
            try
            {
                foreach (string f in Directory.GetFiles(startPath, "*.sdf"))
                {
                    // GetFiles with a three-letter extension pattern also matches longer
                    // extensions such as .sdfx, so this check keeps only real .sdf files.
                    if (f.ToLower().EndsWith(".sdf"))
                    {
                        string sdfShort = Path.GetFileNameWithoutExtension(f).ToLower();
                        Logger.Instance().WriteLog(LogLevels.logINFO, "+++ SDF '" + sdfShort + "'");
                        bool bRes = AddSDF(sdfShort, f);
                        Logger.Instance().WriteLog(LogLevels.logINFO, "--- SDF '" + sdfShort + "' " + (bRes ? "succesfully" : "NOT") + " parsed.");
                    }
                }

                // A directory's files are added before its subdirectories are visited, which
                // decides which file wins when short names repeat.
                foreach (string d in Directory.GetDirectories(startPath))
                {
                    RecurseAddSDF(d);
                }
            }
            catch (Exception e)
            {
                // An exception here abandons the rest of this directory and its subtree, but the
                // caller's loop continues with the next sibling directory.
                Logger.Instance().WriteLog(LogLevels.logERROR, e.Message);
            }
        }

        // Assumes sdf-es are already read
        public void CheckAddTDFs()
        {
            // Each cached SDF gets the TDF for its short name, if one exists; a missing TDF
            // reaches AddTDF as null and is logged as not found.
            foreach (KeyValuePair<string, CSdf> kvp in m_mapSDF)
            {
                string key = kvp.Key;
                Logger.Instance().WriteLog(LogLevels.logINFO, "+++ TDF " + key);
                bool bRes = AddTDF(key, MakeTDFPath(key));
                Logger.Instance().WriteLog(LogLevels.logINFO, "--- TDF " + key + (bRes ? " succesfully" : " not") + " parsed");
            }
        }

        // On demand feature components
        private string RecurseFindSDF(string startPath, string shortName)
        {
            try
            {
                foreach (string f in System.IO.Directory.GetFiles(startPath, "*.sdf"))
                {
                    if (f.ToLower().EndsWith(".sdf"))
                    {
                        string sdfShort = System.IO.Path.GetFileNameWithoutExtension(f).ToLower();
                        if (sdfShort.ToLower().Equals(shortName.ToLower()))
                            return f;
                    }
                }
                foreach (string d in System.IO.Directory.GetDirectories(startPath))
                {
                    string found = RecurseFindSDF(d, shortName);
                    if (found != null)
                        return found;
                }
            }
            catch (Exception e)
            {
                Logger.Instance().WriteLog(LogLevels.logERROR, e.Message);
            }
            return null;
        }

        private bool AccessSDFFile(string sdfID, out CSdf sdfObj)
        {
            // A cached null reports false at once, so a failed first load is not retried by
            // searching the disk again.
            if (m_mapSDF.TryGetValue(sdfID, out sdfObj))
                return (sdfObj != null);    // Already accessed sdf before. May have failed to load then

            // This is the case of first usage of given sdf
            // Feature must be turned on
            if (!m_bUseOnDemandFeature)
            {
                sdfObj = null;
                return false;
            }

            // RecurseFindSDF gives the full path of the first matching file, or null when none is
            // found.
            string shortName = RecurseFindSDF(m_sdfBaseDir, sdfID);
            if (shortName != null && AddSDF(sdfID, shortName))    // true means sdf found & succesfuly parsed
            {
                sdfObj = m_mapSDF[sdfID];
                // Now try to apply optional TDFs if there are any.
                string tdfFullPath = MakeTDFPath(sdfID);
                // A missing or failing TDF does not fail the load; it is only reported in the log
                // line below.
                bool bResTDF = tdfFullPath != null && sdfObj.ApplyTDF(tdfFullPath);
                Logger.Instance().WriteLog(LogLevels.logINFO, "First use load-up succeeded for sdf " + sdfID + ". Tdf load-up " + (bResTDF ? "succeeded." : "failed."));
                return true;
            }

            Logger.Instance().WriteLog(LogLevels.logFATAL, "First use load-up FAILED for sdf " + sdfID);
            m_mapSDF.Add(sdfID, null);
            sdfObj = null;
            return false;
        }
    };
}
