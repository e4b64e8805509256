/*
 * Keeps an in-memory record of when each image was cached, nested channel → product →
 * variant/image key, so callers can tell whether an image is still within the configured lifetime.
 * Initialize loads the record from a Response/Result/Channel XML document and must run before
 * IsImageCachedAndStillAlive, which throws otherwise. CacheImage stamps entries with the current
 * UTC time. GetCacheContentAsXDocument and ClearImageCache write the tree back out in the same XML
 * layout, and ClearImageCache also removes the listed products, or all products, of the chosen
 * channels. Lookup returns false, caching does nothing and clearing returns null when the cache is
 * disabled in configuration or the version does not support it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Renraro.Connector.Solnevik
{
    public class ImageCache
    {
        /// <summary>
        /// One cached image. DateTime is its only mutable field and holds the moment the image was
        /// cached, which is UTC when CacheImage sets it.
        /// </summary>
        public class ImageCacheEntry
        {
            public readonly string ProductId;
            public readonly string VariantId;
            public readonly string ImageName;
            public DateTime DateTime;

            public ImageCacheEntry(string productId, string variantId, string imageName, DateTime dateTime)
            {
                ProductId = productId;
                VariantId = variantId;
                ImageName = imageName;
                DateTime = dateTime;
            }
        }

        /// <summary>
        /// Channel name → product id → getKey(variantId, imageName) → entry. Inner dictionaries are
        /// created on demand, and empty channels are pruned only by ClearImageCache.
        /// </summary>
        private Dictionary<string, Dictionary<string, Dictionary<string, ImageCacheEntry>>> channelDictionary = new Dictionary<string, Dictionary<string, Dictionary<string, ImageCacheEntry>>>();
        /// <summary>
        /// Set by Initialize even when the version loads nothing. Only IsImageCachedAndStillAlive
        /// checks it.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Stored by Initialize and read by isImageCacheEnabled, so before Initialize it holds the
        /// enum's default value.
        /// </summary>
        private SolnevikVersion solnevikVersion;

        /// <summary>
        /// Replaces the whole cache with the contents of the document. Channels without a name are
        /// skipped. An image with a product id but no image name or datetime still creates its
        /// product entry but adds no image.
        /// </summary>
        public void Initialize(SolnevikVersion solnevikVersion, XDocument imageCacheXDocument)
        {
            this.solnevikVersion = solnevikVersion;

            // Clearing first means a second Initialize reloads the cache instead of merging into
            // it.
            channelDictionary.Clear();

            // For an unsupported version the cache stays empty but is still marked initialized.
            if (DoesSolnevikVersionSupportImageCache(this.solnevikVersion))
            {
                foreach (var channelElement in imageCacheXDocument.XPathSelectElements("/Response/Result/Channel"))
                {
                    string channelId = channelElement.GetAttributeAsStringDefault("name", "");
                    if (!string.IsNullOrEmpty(channelId))
                    {
                        // Repeated Channel elements with the same name merge into one product
                        // dictionary.
                        if (!channelDictionary.ContainsKey(channelId))
                        {
                            channelDictionary.Add(channelId, new Dictionary<string, Dictionary<string, ImageCacheEntry>>());
                        }
                        foreach (var imageElement in channelElement.XPathSelectElements("Images/Image"))
                        {
                            string dateTimeAsString = imageElement.GetAttributeAsStringDefault("datetime", string.Empty);
                            string productId = imageElement.GetChildAsStringDefault("ProductId", string.Empty);
                            string variantId = imageElement.GetChildAsStringDefault("VariantId", string.Empty);
                            string imageName = imageElement.GetChildAsStringDefault("ImageName", string.Empty);

                            var productDictionary = channelDictionary[channelId];
                            if (!string.IsNullOrEmpty(productId))
                            {
                                if (!productDictionary.ContainsKey(productId))
                                {
                                    productDictionary.Add(productId, new Dictionary<string, ImageCacheEntry>());
                                }

                                var variantDictionary = productDictionary[productId];
                                if (!string.IsNullOrEmpty(imageName) && !string.IsNullOrEmpty(dateTimeAsString))
                                {
                                    // Dictionary.Add throws on a variant/image pair that appears
                                    // twice under the same product, so the document must list each
                                    // pair once.
                                    string key = getKey(variantId, imageName);
                                    var dateTime = getDateTimeFromString(dateTimeAsString);
                                    variantDictionary.Add(key, new ImageCacheEntry(productId, variantId, imageName, dateTime));
                                }
                            }
                        }
                    }
                }
            }

            initialized = true;
        }

        /// <summary>
        /// Tries RenraroInvariantDateTimeFormat first, then yyyy-MM-ddTHH.mm.ss with dots as time
        /// separators. ParseExact throws FormatException if neither format matches, and that
        /// exception ends Initialize.
        /// </summary>
        private static DateTime getDateTimeFromString(string dateTimeAsString)
        {
            if (!DateTime.TryParseExact(dateTimeAsString, ConnectorConstants.RenraroInvariantDateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime))
            {
                dateTime = DateTime.ParseExact(dateTimeAsString, "yyyy-MM-ddTHH.mm.ss", CultureInfo.InvariantCulture);
            }
            return dateTime;
        }

        public bool Initialized
        {
            get => initialized;
        }


        /// <summary>
        /// Returns true only when an entry exists for the channel, product and variant/image key
        /// and is younger than ImageCacheLifeTime hours. A lifetime of 0 means entries never
        /// expire. Example: with a lifetime of 24, an entry cached 23.5 hours ago gives true and
        /// one cached 25 hours ago gives false.
        /// </summary>
        public bool IsImageCachedAndStillAlive(string channelName, string productId, string variantId, string imageName, IConnectorConfiguration configuration)
        {
            if (!isImageCacheEnabled(configuration))
            {
                return false;
            }
            // This check comes after the enabled check, so a disabled cache returns false even
            // when it was never initialized.
            testConfiguredAndInitialized();
            if (!channelDictionary.ContainsKey(channelName))
            {
                return false;
            }
            Dictionary<string, Dictionary<string, ImageCacheEntry>> productDictionary = channelDictionary[channelName];
            if (!productDictionary.ContainsKey(productId))
            {
                return false;
            }
            Dictionary<string, ImageCacheEntry> variantDictionary = productDictionary[productId];
            string key = getKey(variantId, imageName);
            if (variantDictionary.ContainsKey(key))
            {
                var imageCacheEntry = variantDictionary[key];
                DateTime dateFromDictionary = imageCacheEntry.DateTime;
                // DateTime subtraction ignores Kind, so times loaded from the document are in
                // effect treated as UTC.
                DateTime now = DateTime.UtcNow;

                if (configuration.ImageCacheLifeTime == 0 || (now - dateFromDictionary) < TimeSpan.FromHours(configuration.ImageCacheLifeTime))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Needs both the configuration switch and a version that supports the cache.
        /// </summary>
        private bool isImageCacheEnabled(IConnectorConfiguration configuration)
        {
            return configuration.ImageCacheEnabled && DoesSolnevikVersionSupportImageCache(solnevikVersion);
        }

        private void testConfiguredAndInitialized()
        {
            if (!initialized)
            {
                throw new ConnectorBaseException("Image Cache not initialized before trying to access it");
            }
        }
        /// <summary>
        /// Records the image as cached now (UTC), creating the channel and product levels as needed
        /// and overwriting the time of an existing entry. Unlike the lookup, it does not require
        /// Initialize to have run.
        /// </summary>
        public void CacheImage(string channelName, string productId, string variantId, string imageName, IConnectorConfiguration configuration)
        {
            if (!isImageCacheEnabled(configuration))
            {
                return;
            }
            DateTime now = DateTime.UtcNow;
            if (!channelDictionary.ContainsKey(channelName))
            {
                channelDictionary.Add(channelName, new Dictionary<string, Dictionary<string, ImageCacheEntry>>());
            }
            var productDictionary = channelDictionary[channelName];
            if (!productDictionary.ContainsKey(productId))
            {
                productDictionary.Add(productId, new Dictionary<string, ImageCacheEntry>());
            }
            var variantDictionary = productDictionary[productId];
            string key = getKey(variantId, imageName);
            var imageCacheEntry = new ImageCacheEntry(productId, variantId, imageName, now);
            if (variantDictionary.ContainsKey(key))
            {
                variantDictionary[key] = imageCacheEntry;
            }
            else
            {
                variantDictionary.Add(key, imageCacheEntry);
            }
        }

        /// <summary>
        /// Joins the variant id and image name with '*'. A null variant id concatenates as empty,
        /// so null and "" give the same key. Example: "V1" and "a.jpg" give "V1*a.jpg".
        /// </summary>
        private string getKey(string variantId, string imageName)
        {
            return variantId + "*" + imageName;
        }

        /// <summary>
        /// Controls whether outputImageCacheEntry writes the datetime attribute.
        /// </summary>
        private enum OutputDateTime { Yes, No }

        /// <summary>
        /// Builds a report for one channel, or for all channels when given AllChannelsDesignator. A
        /// first pass counts for the header comments; a second pass emits the channels ordered by
        /// name, each with its images sorted. The product count includes every product of a
        /// channel, while the image count honours productIdList.
        /// </summary>
        public XDocument GetCacheContentAsXDocument(string channelName, List<string> productIdList, IConnectorConfiguration configuration)
        {
            var doc = XmlBuilder.BuildEmptyResponse();
            var resultEl = doc.XPathSelectElement("/Response/Result");

            int totalProductCount = 0;
            int totalImageCount = 0;
            int includedChannelCount = 0;
            foreach (var channelEntry in channelDictionary.Where(c => channelName == ConnectorConstants.AllChannelsDesignator || c.Key == channelName))
            {
                includedChannelCount++;
                totalProductCount += channelEntry.Value.Count();
                totalImageCount += getSortedImageEntryListFromProductDictionary(channelEntry.Value, productIdList).Count();
            }

            resultEl.Add(
                            // Comments about settings and statistics
                            new XComment(" ======================== "),
                            new XComment("         Settings         "),
                            new XComment(" ======================== "),
                            new XComment($"  - Enabled: {(configuration.ImageCacheEnabled ? "Yes" : "No")} ".PadRight(26, ' ')),
                            new XComment($"  - Lifetime: {(configuration.ImageCacheLifeTime == 0 ? "No expiry" : $"{configuration.ImageCacheLifeTime} hours")}".PadRight(26, ' ')),
                            new XComment(" ======================== "),
                            new XComment("        Statistics        "),
                            new XComment(" ======================== "),
                            new XComment($"  - Websites: {includedChannelCount.ToString().PadLeft(9)}".PadRight(26, ' ')),
                            new XComment($"  - Products: {totalProductCount.ToString().PadLeft(9)}".PadRight(26, ' ')),
                            new XComment($"  - Images:   {totalImageCount.ToString().PadLeft(9)}".PadRight(26, ' ')),
                            new XComment(" ======================== "));

            foreach (var channelEntry in channelDictionary.Where(c => channelName == ConnectorConstants.AllChannelsDesignator || c.Key == channelName).OrderBy(c => c.Key))
            {
                var productImageEntries = getSortedImageEntryListFromProductDictionary(channelEntry.Value, productIdList);
                resultEl.Add(
                        new XElement("Channel", new XAttribute("name", channelEntry.Key),
                            new XElement("Images", productImageEntries.Select(ice => outputImageCacheEntry(ice, OutputDateTime.Yes))
                            )));
            }
            return doc;
        }

        /// <summary>
        /// Flattens the product dictionary into a list. It keeps all products when
        /// includeProductIds is null or empty and otherwise only the listed ones; listed ids that
        /// are absent are ignored.
        /// </summary>
        private static List<ImageCacheEntry> getSortedImageEntryListFromProductDictionary(Dictionary<string, Dictionary<string, ImageCacheEntry>> productDictionary, List<string> includeProductIds)
        {
            // Convert Dictionary tree to List
            List<ImageCacheEntry> imageCacheEntryList = productDictionary.Where(x => includeProductIds == null || includeProductIds.Count == 0 || includeProductIds.Contains(x.Key)).SelectMany(p => p.Value.Select(v => v.Value)).ToList();

            // Sort by ProductId / VariantId / ImageName
            imageCacheEntryList.Sort((x, y) =>
            {
                int result = string.Compare(x.ProductId, y.ProductId);
                if (result == 0)
                {
                    result = string.Compare(x.VariantId, y.VariantId);
                }
                if (result == 0)
                {
                    result = string.Compare(x.ImageName, y.ImageName);
                }
                return result;
            });
            return imageCacheEntryList;
        }

        /// <summary>
        /// Writes the same Image layout and datetime format that Initialize reads, so a full report
        /// can be loaded back.
        /// </summary>
        private static XElement outputImageCacheEntry(ImageCacheEntry imageCacheEntry, OutputDateTime outputDateTime = OutputDateTime.No)
        {
            return new XElement("Image",
                            outputDateTime == OutputDateTime.Yes ? new XAttribute("datetime", imageCacheEntry.DateTime.ToString(ConnectorConstants.RenraroInvariantDateTimeFormat)) : null,
                            new XElement("ProductId", imageCacheEntry.ProductId),
                            new XElement("VariantId", imageCacheEntry.VariantId),
                            new XElement("ImageName", imageCacheEntry.ImageName));
        }

        /// <summary>
        /// Removes products from the selected channels and returns the removed entries without
        /// datetime attributes. A non-empty productIdList removes only those products; otherwise
        /// every product of each selected channel is removed.
        /// </summary>
        public XDocument ClearImageCache(string channelName, List<string> productIdList, IConnectorConfiguration configuration)
        {
            if (!isImageCacheEnabled(configuration))
            {
                return null;
            }
            var doc = XmlBuilder.BuildEmptyResponse();
            var resultEl = doc.XPathSelectElement("/Response/Result");
            foreach (var channelEntry in channelDictionary.Where(c => channelName == ConnectorConstants.AllChannelsDesignator || c.Key == channelName))
            {
                string cid = channelEntry.Key;
                var channelEl = new XElement("Channel", new XAttribute("name", cid));
                resultEl.Add(channelEl);
                var imagesEl = new XElement("Images");
                channelEl.Add(imagesEl);
                if (channelDictionary.ContainsKey(cid))
                {
                    var productDictionary = channelDictionary[cid];

                    var productImageEntries = getSortedImageEntryListFromProductDictionary(productDictionary, productIdList);
                    // The entries are written out before removal so the response lists what is
                    // being cleared.
                    imagesEl.Add(productImageEntries.Select(ice => outputImageCacheEntry(ice)));

                    if (productIdList != null && productIdList.Count > 0)
                    {
                        foreach (var productId in productIdList)
                        {
                            // Removing an id that is not present has no effect.
                            productDictionary.Remove(productId);
                        }
                    }
                    else
                    {
                        productDictionary.Clear();
                    }
                }
            }

            // Drops every channel that has no products left, including channels outside the
            // selection. ToList is needed because the dictionary cannot change while it is being
            // enumerated.
            foreach (string cid in channelDictionary.Where(c => !c.Value.Any()).Select(c => c.Key).ToList())
            {
                channelDictionary.Remove(cid);
            }

            return doc;
        }

        /// <summary>
        /// Only Latest and Solnevik930 support the cache.
        /// </summary>
        public static bool DoesSolnevikVersionSupportImageCache(SolnevikVersion solnevikVersion)
        {
            return solnevikVersion == SolnevikVersion.Latest || solnevikVersion == SolnevikVersion.Solnevik930;
        }
    }
}
