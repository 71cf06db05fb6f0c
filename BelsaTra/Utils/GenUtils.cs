using System;
using System.IO;

namespace BelsaTra.Utils
{
    public static class GenUtils
    {
        // a reader that does not lock the file against its other users
        public static TextReader GetSharedStreamReader(string path)
        {
            return new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        }

        // a caption written on one line with "\n" where it breaks
        public static string MakeMultiline(string text)
        {
            return text == null ? null : text.Replace("\\n", Environment.NewLine);
        }

        public static int MakeInt(int? value)
        {
            return value ?? 0;
        }

        public static bool FileToBytes(string path, out byte[] bytes, out long size)
        {
            bytes = null;
            size = 0;
            if (!File.Exists(path))
                return false;
            bytes = File.ReadAllBytes(path);
            size = bytes.LongLength;
            return true;
        }
    }
}
