/*
 * Extracts file name extensions and recognizes JPEG files by them.
 */
using System;

namespace Renraro.Connector.Solnevik
{
    public static class FileUtil
    {
        public static string GetFileExtension(string fileName)
        {
            // The text after the last dot is the extension, e.g. "a.tar.gz" gives "gz"; a name
            // with no dot gives an empty string.
            int i = fileName.LastIndexOf(".");
            if (i <= -1)
            {
                return string.Empty;
            }

            return fileName.Substring(i + 1);
        }

        public static bool IsJpgFile(string fileName)
        {
            string extension = GetFileExtension(fileName);
            // The comparison ignores case, so "photo.JPEG" counts.
            return string.Compare(extension, "jpg", true) == 0 || string.Compare(extension, "jpeg", true) == 0;
        }
    }
}
