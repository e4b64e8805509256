/*
 * Writes copies of request and result documents to the log through the interface; QueryUtil calls
 * it before and after each EC API query. Nothing is written when there is no configuration or
 * LogMode is None.
 */
using System.Xml.Linq;

namespace Renraro.Connector.Solnevik
{
    public class DebugUtil
    {
        private readonly RenraroInterface renraroInterface;

        public DebugUtil(RenraroInterface renraroInterface)
        {
            this.renraroInterface = renraroInterface;
        }

        /// <summary>
        /// Unless logging is off, hands the document to the log as
        /// {commerceMethod}_{debugInfoType}_{channel}.xml.
        /// </summary>
        public void DoLogForDebug(ISolnevikFileSystem solnevikFileSystem, string channelName, CommerceMethod commerceMethod, DebugInfoType debugInfoType, XDocument document)
        {
            if (renraroInterface.Configuration == null || renraroInterface.Configuration.LogMode == LogMode.None)
            {
                return;
            }
            // The designator does not go into the file name; for example, GetVersion with a
            // request document is logged as GetVersion_ECommerceApiRequest_AllChannels.xml.
            var channel = channelName == ConnectorConstants.AllChannelsDesignator ? "AllChannels" : channelName;
            // A null document is logged as empty content.
            renraroInterface.Log(solnevikFileSystem, $"{commerceMethod}_{debugInfoType}_{channel}.xml", document?.ToString() ?? "");
        }
    }
}
