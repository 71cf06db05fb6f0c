/*
 * Pairs a component name with a relative path, both lowercased, and is passed to the skin's image
 * lookup; MakeFileLocator returns null instead of an instance when either argument is null.
 */
using System;

namespace BelsaTra.SkinParser
{
    public class CFileLocator
    {
        public string m_cmpName;
        public string m_relativePath;

        private CFileLocator(string cmpName, string relativePath)
        {
            m_cmpName = cmpName.ToLower();
            m_relativePath = relativePath.ToLower();
        }

        public static CFileLocator MakeFileLocator(string cmpName, string relativePath)
        {
            if (cmpName == null || relativePath == null)
                return null;
            return new CFileLocator(cmpName, relativePath);
        }
    };
}
