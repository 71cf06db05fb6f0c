using System;
using System.Collections.Generic;
using System.Windows;
using System.IO;
using BelsaTra.Utils;

namespace BelsaTra.SkinParser
{
    /// <summary>
    /// Class to access items inside cmp.
    /// </summary>
    public class CCmpReader
    {
        #region Helper structures
        // Structure that holds the position a file takes in the CMP file.
        private struct fileInfoInsideCmp
        {
            public int startOffset;
            public int fileLenght;
        }
        #endregion

        #region Constructor
        // Constructor
        public CCmpReader(String filePath)
        {


            using (StopWatchNET swStomach = new StopWatchNET("CCmpReader ctor"))
            using (StopWatchNET sw =       new StopWatchNET("CCmpReader " + filePath))
            {
                m_strFilePath = filePath;


                m_cmpHeader = new Dictionary<string, fileInfoInsideCmp>();

                try
                {
                    OptionalPreload(filePath);

                    m_cmpFile = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);


                    if (false == ParseHeader(out m_headerLength))
                    {
                        m_cmpHeader.Clear();
                        m_headerLength = 0;
                    }
                }
                catch (Exception e)
                {
                    m_cmpFile = null;
                    string message = "Error opening file " + filePath + ". See system message: \n" + e.Message;
                    Logger.Instance().WriteLog(LogLevels.ERROR, message);
                    MessageBox.Show(message, "WPF");
                }
            }


        }

        private void OptionalPreload(string filePath)
        {
            string strStartupReadRoot = @"HKEY_CURRENT_USER\Software\BelsaTra\StartupTest";
            string strStartupRead = (string)Microsoft.Win32.Registry.GetValue(strStartupReadRoot, "EnableCmpReaderPreload", "");

            if (strStartupRead == "1")
            using (new StopWatchNET("CCmpReader.Preload"))
            {
                File.ReadAllBytes(filePath);
            }
        }
        #endregion

        /// <summary>
        /// Assumes CMP file pointer is at start.
        /// Reads the header and populates the dictionary. 
        /// </summary>
        private bool ParseHeader(out int headerLen)
        {
            headerLen = 0;

            TextReader reader = null;

            try
            {
                reader = new StreamReader(m_cmpFile);
                string line = reader.ReadLine();

                //Size of header is discovered as we iterate through
                headerLen += line.Length + 2;



                String left, right;

                if (ParsingUtils.SplitLeftFromRight(line, out left, out right))
                {
                    // Check first line
                    if (false == left.Equals("FilesNumber"))
                    {
                        throw new Exception("cmp file doesn't start with 'FilesNumber'");
                    }
                    int fileCount;

                    // Check validity of files count
                    if (false == Int32.TryParse(right, out fileCount) || fileCount < 1)
                    {
                        throw new Exception("Invalid number of files inside cmp");
                    }

                    // Parse every filepath/length record
                    for (int i = 0; i < fileCount; i++)
                    {
                        line = reader.ReadLine();

                        //Size of header is discovered as we iterate through
                        headerLen += line.Length + 2;

                        // Each line is in format: "abcd.cde\t1234-56"
                        if (false == ParsingUtils.SplitLeftFromRight(line, out left, out right, '\t'))
                        {
                            throw new Exception("split error for '" + line + "'.");
                        }

                        left = left.ToLower();
                        if (m_cmpHeader.ContainsKey(left))
                            throw new Exception("Cmp file should not contain duplicate paths. " + left);
                        List<Int32> numbers = ParsingUtils.GetNumbers(right, '\t');

                        if (null == numbers || 2 != numbers.Count)
                        {
                            throw new Exception("split error for '" + line + "'." );
                        }

                        // Build struct and insert into dictionary
                        fileInfoInsideCmp fi = new fileInfoInsideCmp();
                        fi.startOffset = numbers[0];
                        fi.fileLenght = numbers[1];


                        m_cmpHeader.Add(left, fi);
                    }
                }
                else
                {
                    throw new Exception("cmp file doesn't start with 'FilesNumber'");
                }

                return true;

            }
            catch (Exception e)
            {
                Logger.Instance().WriteLog(LogLevels.ERROR, "Error parsing CMP header for " + m_strFilePath + ". Error was: " + e.Message);
                if (reader != null)
                {
                    reader.Close();
                }
                return false;
            }
        }

        /// <summary>
        /// Provide filename, returns the file in bytes.
        /// If file isn't found returns null.
        /// </summary>
        public byte[] GetFile(String key)
        {
            try
            {
                // Check if this filename is part of the cmp
                fileInfoInsideCmp fi;
                if (false == m_cmpHeader.TryGetValue(key.ToLower(), out fi))
                {
                    throw new Exception("file " + key + " not in CMP");
                }

                // Seek to the file.
                byte[] barry = new Byte[fi.fileLenght];
                m_cmpFile.Seek(m_headerLength + fi.startOffset, SeekOrigin.Begin);

                // Read bytes.
                m_cmpFile.Read(barry, 0, Convert.ToInt32(fi.fileLenght));
                return barry;
            }
            catch (Exception e)
            {
                Logger.Instance().WriteLog(LogLevels.ERROR, "Error in CMP file " + m_strFilePath + ". The error was: " + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Provides filepath, returns the size in bytes.
        /// If filepath isn't found returns 0.
        /// </summary>
        public int GetSize(String key)
        {
            fileInfoInsideCmp fi;
            if (false == m_cmpHeader.TryGetValue(key.ToLower(), out fi))
            {
                return 0;
            }

            return fi.fileLenght;
        }

        // Member vars.

        private Dictionary<string, fileInfoInsideCmp> m_cmpHeader;
        private FileStream m_cmpFile;
        private int m_headerLength;
        private string m_strFilePath = "";  // Used for error reporting.

    }
}
