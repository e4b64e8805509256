/*
 * Shared constants: the exact date format that value formatting parses, the name of the image
 * cache file, a persist interval in seconds, and the "*" designator that stands for all channels
 * instead of one channel name.
 */
using System.Collections.Generic;

namespace Renraro.Connector.Solnevik
{
    public static class ConnectorConstants
    {
        public const string RenraroInvariantDateTimeFormat = "yyyy-MM-ddTHH:mm:ss";
        public const string ImageCacheFileName = "RenraroImageCache.xml";
        public const int ImageCachePersistIntervalInSeconds = 300;
        public const string AllChannelsDesignator = "*";

        /// <summary>
        /// The only methods that may run without a real WebsiteId.
        /// </summary>
        public static readonly List<CommerceMethod> CommerceMethodsThatMayUseAllChannelsDesignator = new List<CommerceMethod>
        {
            CommerceMethod.GetVersion,
            CommerceMethod.GetSolnevikStores,
            CommerceMethod.PersistRenraroImageCache,
            CommerceMethod.GetRenraroImageCacheFile
        };
    }
}
