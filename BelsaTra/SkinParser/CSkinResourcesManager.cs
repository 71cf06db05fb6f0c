using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO;
using BelsaTra.Utils;

namespace BelsaTra.SkinParser
{
    /// <summary>
    /// Factory for reading image resources. Will look in:
    ///   - the CMP, if it contains the file.
    ///   - the Base Folder, if it contains the file.
    ///   - the fallback folder.
    /// </summary>
    public class CSkinResourcesManager
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="strCMPBaseDir">The directory containing CMPs.</param>
        /// <param name="strBMPBaseDir">"Legacy" location for BMP resources. </param>
        /// <param name="bUseOnDemandFeature">
        /// If set to true, cmp files will not get pre-loaded at initialization.
        /// Instead they will only get loaded-up if needed. 
        /// </param>
        public CSkinResourcesManager(
            string strCMPBaseDir,
            string strBMPBaseDir,
            bool bUseOnDemandFeature)
        {
            using (StopWatchNET sw = new StopWatchNET("CSkinResourcesManager"))
            {
                m_bUseOnDemandFeature = bUseOnDemandFeature;

                // Load-up all cmp files.
                m_compressedResources = new Dictionary<string, CCmpReader>();
                try
                {
                    // save directories
                    this.m_strBMPFallbackDir = strBMPBaseDir;
                    this.m_strCMPDir = strCMPBaseDir;

                    if (!m_bUseOnDemandFeature)
                    {
                        string[] arCMPs = Directory.GetFiles(strCMPBaseDir, "*.cmp");
                        foreach (string cmp in arCMPs)
                        {
                            if (cmp.ToLower().EndsWith(".cmp"))
                            {
                                // Read all file paths and lengths.
                                m_compressedResources.Add(Path.GetFileNameWithoutExtension(cmp).ToLower(), new CCmpReader(cmp));
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Instance().WriteLog(LogLevels.ERROR, e.Message);
                }
            }
        }

        /// <summary>
        /// GetImageFromCMP.
        /// </summary>
        /// <param name="locator">File locator for source resource (CMP / name in CMP)</param>
        /// <returns>Returns a Bitmap or Null.</returns>
        private BitmapImage GetImageFromCMP(CFileLocator locator)
        {
            try
            {
                BitmapImage bitmapImage = new BitmapImage();

                if (string.IsNullOrEmpty(locator.m_cmpName))
                {
                    // no cmp name is set. file resource must be looked up in an other location
                    return null;
                }

                CCmpReader cmp;

                // access specified cmp file
                if (false == AccessCMPFile(locator.m_cmpName, out cmp))
                {
                    throw new Exception("CMP not found: " + locator.m_cmpName);
                }

                // get file inside cmp 
                byte[] buffer = cmp.GetFile(locator.m_relativePath);

                // check if file could be read from cmp
                if (buffer == null)
                {
                    throw new Exception("error reading buffer from cmp");
                }

                // make image from memory stream
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = new MemoryStream(buffer);
                bitmapImage.EndInit();
                bitmapImage.Freeze();

                // return bitmap object
                return bitmapImage;

            }
            catch (Exception e)
            {
                Logger.Instance().WriteLog(LogLevels.DEBUG,
                    locator.m_cmpName + " : " + locator.m_relativePath + " : " + e.Message);
            }

            // return null if there is a problem getting the image
            return null;
        }

        #region Interface for Reader
        /// <summary>
        /// GetImage.
        /// </summary>
        /// <param name="locator">File locator for source resource (CMP / name in CMP)</param>
        /// <returns>Returns a Bitmap or Null.</returns>
        public BitmapImage GetImage(CFileLocator locator)
        {
            BitmapImage temp = null;            
            
            if (locator != null)
            {
                // Try loading from CMP first.
                temp = GetImageFromCMP(locator);
                if (temp == null)
                {
                    // Try loading from speficied CMP file directory
                    string strTry = Path.Combine(m_strCMPDir, locator.m_cmpName);

                    strTry = Path.Combine(strTry, locator.m_relativePath);
                    if (File.Exists(strTry))
                    {
                        temp = ImageUtils.GetImageFromFile(strTry, true);
                    }
                }

                if (temp == null)
                {
                    // Try loading from base dir
                    string strTry = Path.Combine(m_strBMPFallbackDir, locator.m_cmpName);

                    strTry = Path.Combine(strTry, locator.m_relativePath);
                    if (File.Exists(strTry))
                    {
                        temp = ImageUtils.GetImageFromFile(strTry, true);
                    }
                }
            }

            if (temp == null && locator != null)
            {
                // Fallback
                Logger.Instance().WriteLog(LogLevels.DEBUG, "\"" + locator.m_cmpName + ": " + locator.m_relativePath
                    + "\" not found in any of the locations. Using fallback.");

                if (locator.m_relativePath.ToLower().EndsWith(".bmp"))
                {
                    string strTry = Path.Combine(m_strCMPDir, "fallback.bmp");

                    if (File.Exists(strTry))
                    {
                        temp = ImageUtils.GetImageFromFile(strTry, true);
                    }
                }
            }

            if (temp == null)
            {
                ShowSkinError(locator);
            }

            return temp;
        }

        /// <summary>
        /// Returns a byte[] * byte size. For use when loading fron non-image files: SMLL, Icons etc. . 
        /// If not found, then will return null and a size of zero.
        /// </summary>
        /// <param name="locator">File locator for source resource (CMP / name in CMP)</param>
        /// <returns>True if found.</returns>
        public bool GetBytes(CFileLocator locator, out byte[] bytes, out long size)
        {
            if (locator != null)
            {
                // Try loading from CMP first.
                CCmpReader cmp;
                
                // check if cmp can be accessed but continue trying other methods
                if (AccessCMPFile(locator.m_cmpName, out cmp))
                {
                    bytes = cmp.GetFile(locator.m_relativePath);
                    size = cmp.GetSize(locator.m_relativePath);
                    if ( bytes != null && size != 0)
                    {
                        return true;
                    }
                }

                // Try loading from speficied CMP file directory
                string strTry = Path.Combine(m_strCMPDir, locator.m_cmpName);
                strTry = Path.Combine(strTry, locator.m_relativePath);
                if (File.Exists(strTry))
                {
                    return GenUtils.FileToBytes(strTry, out bytes, out size);
                }

                // Try loading from fallback Folder
                strTry = Path.Combine(m_strBMPFallbackDir, locator.m_cmpName);
                strTry = Path.Combine(strTry, locator.m_relativePath);
                if (File.Exists(strTry))
                {
                    return GenUtils.FileToBytes(strTry, out bytes, out size);
                }
            }

            // Fallback
            if (locator != null && locator.m_relativePath.ToLower().EndsWith(".bmp"))
            {
                string strTry = Path.Combine(m_strCMPDir, "fallback.bmp");

                if (File.Exists(strTry))
                {
                    return GenUtils.FileToBytes(strTry, out bytes, out size);
                }
            }

            bytes = null;
            size = 0;
            ShowSkinError(locator);
            return false;
        }
        #endregion

        private void ShowSkinError(CFileLocator locator)
        {
            string strMessage;

            if (locator != null)
            {
                strMessage = "Skin error: " + locator.m_relativePath + " was not found for cmp \"" + locator.m_cmpName + "\".";
            }
            else
            {
                strMessage = "Skin error: NULL locator";
            }

            Logger.Instance().WriteLog(LogLevels.ERROR, strMessage);
            MessageBox.Show(strMessage, "Audials WPF Skin");
        }

        private bool AccessCMPFile(string cmpName, out CCmpReader cmpOut)
        {
            if (m_compressedResources.TryGetValue(cmpName, out cmpOut))
            {
                return (cmpOut != null);
            }

            // cmp was not yet opend at startup and must be opend with "on Demand" feature

            if (false == m_bUseOnDemandFeature)
            {
                cmpOut = null;
                return false;
            }
            else
            {
                string cmpFilePath = Path.Combine(m_strCMPDir, cmpName + ".cmp");

                if (File.Exists(cmpFilePath))
                {
                    // try to open cmp file
                    cmpOut = new CCmpReader(cmpFilePath);

                    // put cmp into cmp file list
                    m_compressedResources.Add(Path.GetFileNameWithoutExtension(cmpFilePath).ToLower(), cmpOut);
                    Logger.Instance().WriteLog(LogLevels.DEBUG, "First use load-up succeeded for cmp " + cmpName ); // Do not reduce this in verbosity. Looking for a subtle end of the cmp on-demand load-up bug.
                    return true;
                }
                else
                {
                    Logger.Instance().WriteLog(LogLevels.TRACE, "First use load-up FAILED for cmp " + cmpName); // Do not reduce this in verbosity. Looking for a subtle end of cmp on-demand load-up bug.

                    // put null into dictionary. access to this cmp would not work later!
                    m_compressedResources.Add(Path.GetFileNameWithoutExtension(cmpFilePath).ToLower(), null);


                    cmpOut = null;
                    return false;
                }


            }
        }

        internal bool CheckFrameExist(string frame)
        {
            string cmpFilePath = Path.Combine(m_strCMPDir, frame + ".cmp");
            if (File.Exists(cmpFilePath))
            {
                return true;
            }

            cmpFilePath = Path.Combine(m_strCMPDir, frame);
            if (Directory.Exists(cmpFilePath))
            {
                return true;
            }

            cmpFilePath = Path.Combine(m_strBMPFallbackDir, frame);
            if (Directory.Exists(cmpFilePath))
            {
                return true;
            }

            return false;
        }

        // Member vars.
        private Dictionary<string, CCmpReader> m_compressedResources;
        private string m_strBMPFallbackDir;
        private string m_strCMPDir;
        private bool m_bUseOnDemandFeature;
    }
}
