/*
 * Wraps a message for trace logs between 60-character '=' rules: an optional full rule and the
 * file name first, then a Start banner, the message and an End banner.
 */
using System.Text;

namespace Renraro.Connector.Solnevik
{
    public static class LogUtil
    {
        private const int lineLength = 60;

        public static string CombineFileNameAndMessageForTraceLog(string fileName, string message)
        {
            var sb = new StringBuilder();
            sb.AppendLine();
            if (!string.IsNullOrEmpty(fileName))
            {
                sb.AppendLine(createLineString());
                sb.AppendLine(fileName);
            }
            sb.AppendLine(createLineString("Start", 5));
            sb.AppendLine(message);
            sb.AppendLine(createLineString("End", 5));
            return sb.ToString();
        }

        private static string createLineString()
        {
            return "".PadLeft(lineLength, '=');
        }

        /// <summary>
        /// Example: "Start" with space 5 gives 50 '=', then " Start ===", 60 characters in all.
        /// "End" is padded to "End  " so both banners have the same width.
        /// </summary>
        private static string createLineString(string s, int space)
        {
            return "".PadLeft(lineLength - space - 5, '=') + " " + s.PadRight(space) + " ===";
        }
    }
}
