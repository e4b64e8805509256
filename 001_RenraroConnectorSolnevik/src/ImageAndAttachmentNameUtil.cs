/*
 * Splits an encoded attachment name into GUID, culture and file name parts. If there are fewer
 * than three underscore-separated parts, it falls back to a name that starts with a 36-character
 * GUID, and then culture and file name come back null.
 */
using System;
using System.Linq;

namespace Renraro.Connector.Solnevik
{
    public static class ImageAndAttachmentNameUtil
    {
        public static bool DecodeFileName(string encodedFileName, out string fileGuid, out string cultureId, out string fileName)
        {
            string[] split = encodedFileName.Split('_');
            if (split.Count() >= 3)
            {
                fileGuid = split[0];
                cultureId = split[1];
                // Every part after the second underscore is joined back together, so
                // "g_c_my_file.png" gives the file name "my_file.png".
                fileName = string.Join("_", split.Skip(2));
                return true;
            }
            else if (encodedFileName.Length >= 36 && Guid.TryParse(encodedFileName.Substring(0, 36), out _))
            {
                fileGuid = encodedFileName.Substring(0, 36);
                cultureId = null;
                fileName = null;
                return true;
            }
            else
            {
                fileGuid = null;
                cultureId = null;
                fileName = null;
                return false;
            }
        }
    }
}
