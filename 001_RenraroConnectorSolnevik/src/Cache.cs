/*
 * Keeps connector state in static fields, so every Cache instance shares the same shop settings,
 * per-channel mappings and settings, and image record. Writers hold locker.Write() and readers
 * hold locker.Read(), each inside a using block that spans the whole call into the underlying
 * store. Channel-independent data arrives as XDocuments through
 * AddOrUpdateChannelIndependentElement, and per-channel configuration arrives through
 * AddOrUpdateChannelDependentElement. The typed getters then read single settings back, each with
 * a fixed fallback argument. Culture ids resolve through a chain: the kind-specific EC setting,
 * then the general EC setting, then the shop settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Renraro.Connector.Solnevik
{
    public class Cache
    {
        /// <summary>
        /// One static lock guards all four stores below, so a write scope taken through one Cache
        /// instance also blocks readers in every other instance.
        /// </summary>
        private static ReadWriteLocker locker = new ReadWriteLocker();

        /// <summary>
        /// These fields are static and created once per process; the empty constructor adds no
        /// state of its own.
        /// </summary>
        private static SolnevikSettings solnevikSettings = new SolnevikSettings();
        private static ECMappings ecMappings = new ECMappings();
        private static ECSettings ecSettings = new ECSettings();

        private static ImageCache imageCache = new ImageCache();

        public Cache()
        {
        }

        public void AddOrUpdateChannelIndependentElement(SolnevikVersion solnevikVersion, CacheItemType cacheItemType, XDocument xDocument)
        {
            using (locker.Write())
            {
                // The switch has no default, so CacheItemType values other than the three listed
                // change nothing and return silently.
                switch (cacheItemType)
                {
                    case CacheItemType.GetSettings:
                        solnevikSettings.Initialize(xDocument);
                        break;

                    case CacheItemType.GetConfiguration:
                        // Configuration belongs to a channel, so it must come through
                        // AddOrUpdateChannelDependentElement instead.
                        throw new Exception($"Cannot update CacheItemType {cacheItemType} as independent!");

                    case CacheItemType.ImageCache:
                        // Only this case uses solnevikVersion; the GetSettings case ignores it.
                        imageCache.Initialize(solnevikVersion, xDocument);
                        break;
                }
            }
        }

        public void AddOrUpdateChannelDependentElement(CacheItemType cacheItemType, string channel, XDocument xDocument)
        {
            using (locker.Write())
            {
                switch (cacheItemType)
                {
                    case CacheItemType.GetConfiguration:
                        // The same document feeds both mappings and settings in one write scope,
                        // so readers never see one store updated for the channel without the
                        // other.
                        ecMappings.AddOrUpdateChannel(channel, xDocument);
                        ecSettings.AddOrUpdateChannel(channel, xDocument);
                        break;

                    default:
                        throw new Exception($"Cannot update CacheItemType {cacheItemType} as dependent on channel!");
                }
            }
        }

        public List<string> GetChannelsFromMappings()
        {
            using (locker.Read())
            {
                return ecMappings.GetChannels();
            }
        }

        public List<string> GetChannelsFromSettings()
        {
            using (locker.Read())
            {
                return ecSettings.GetChannels();
            }
        }

        /// <summary>
        /// Clears mappings and settings inside one write lock, so readers never see one cleared
        /// without the other. The image record and shop settings are kept.
        /// </summary>
        public void ClearForAllChannels()
        {
            using (locker.Write())
            {
                ecMappings.Clear();
                ecSettings.Clear();
            }
        }

        public string GetSolnevikDefaultCultureId(string channelName, SolnevikDefaultCultureKind solnevikDefaultCultureKind)
        {
            // The EC settings chain is tried first, and the shop-wide default culture is used only
            // when that result is null or empty. The two lookups take separate read scopes.
            var result = GetSolnevikDefaultCultureId_FromECSettings(channelName, solnevikDefaultCultureKind);
            if (string.IsNullOrEmpty(result))
            {
                result = GetSolnevikDefaultCultureId_FromSolnevikSettings(channelName);
            }
            return result;
        }

        public string GetSolnevikDefaultCultureId_FromSolnevikSettings(string channelName)
        {
            using (locker.Read())
            {
                return solnevikSettings.GetDefaultCultureId(channelName);
            }
        }

        public List<ECMapping> GetMappings(string channelName, ECEntity entity, Func<ECMapping, bool> where)
        {
            using (locker.Read())
            {
                return ecMappings.GetMappings(channelName, entity, where);
            }
        }

        public int GetImageWidth(string channelName)
        {
            using (locker.Read())
            {
                // 1024 is passed as the fallback for this setting; the height getter below passes
                // the same value.
                return ecSettings.GetSettingValueAsInt(channelName, ECSettingName.ImageWidth, 1024);
            }
        }

        public int GetImageHeight(string channelName)
        {
            using (locker.Read())
            {
                return ecSettings.GetSettingValueAsInt(channelName, ECSettingName.ImageHeight, 1024);
            }
        }

        public string GetImageServiceUrl(string channelName)
        {
            using (locker.Read())
            {
                return ecSettings.GetSettingValueAsString(channelName, ECSettingName.ImageServiceUrl, "");
            }
        }

        public string GetImageServiceUrlParameters(string channelName)
        {
            using (locker.Read())
            {
                return ecSettings.GetSettingValueAsString(channelName, ECSettingName.ImageServiceUrlParameters, "");
            }
        }


        public string GetFileServiceUrl(string channelName)
        {
            using (locker.Read())
            {
                return ecSettings.GetSettingValueAsString(channelName, ECSettingName.FileServiceUrl, "");
            }
        }

        public string GetSolnevikDefaultCultureId_FromECSettings(string channelName, SolnevikDefaultCultureKind solnevikDefaultCultureKind)
        {
            using (locker.Read())
            {
                string result;
                // SolnevikDefaultCultureId_FieldNaming and SolnevikDefaultCultureId_ValueFormatting are alternatives to SolnevikDefaultCultureId
                if (solnevikDefaultCultureKind == SolnevikDefaultCultureKind.FieldNaming)
                {
                    result = ecSettings.GetSettingValueAsString(channelName, ECSettingName.SolnevikDefaultCultureId_FieldNaming, "");
                }
                else
                {
                    result = ecSettings.GetSettingValueAsString(channelName, ECSettingName.SolnevikDefaultCultureId_ValueFormatting, "");
                }

                // Example: FieldNaming is requested and the channel has only
                // SolnevikDefaultCultureId set. The first lookup returns empty, so this branch
                // returns the general value.
                if (string.IsNullOrEmpty(result))
                {
                    result = ecSettings.GetSettingValueAsString(channelName, ECSettingName.SolnevikDefaultCultureId, "");
                }

                return result;
            }
        }

        public Double GetSolnevikTimeDifference(string channelName)
        {
            using (locker.Read())
            {
                return ecSettings.GetSettingValueAsDouble(channelName, ECSettingName.SolnevikTimeDifference, 0);
            }
        }

        /// <summary>
        /// Looks up any setting by its raw name with an empty-string fallback; the source-setting
        /// helper below reaches it through the enum name's ToString.
        /// </summary>
        public string GetECSettingAsString(string channelName, string settingName)
        {
            using (locker.Read())
            {
                return ecSettings.GetSettingValueAsString(channelName, settingName, "");
            }
        }

        public string GetSolnevikCaptionTemplate(string channelName)
        {
            using (locker.Read())
            {
                return ecSettings.GetSettingValueAsString(channelName, ECSettingName.SolnevikCaptionTemplate, "");
            }
        }

        public SolnevikImageFormatSelector GetSolnevikImageFormatSelector(string channelName)
        {
            using (locker.Read())
            {
                string value = ecSettings.GetSettingValueAsString(channelName, ECSettingName.SolnevikImageFormatSelector, SolnevikImageFormatSelector.UseECommerceAPI.ToString());
                // The stored text must match the enum name exactly, because == compares ordinally
                // and is case-sensitive. For example, "useoriginalfiletype" or an empty value
                // selects UseECommerceAPI.
                return value == SolnevikImageFormatSelector.UseOriginalFileType.ToString() ? SolnevikImageFormatSelector.UseOriginalFileType : SolnevikImageFormatSelector.UseECommerceAPI;
            }
        }

        public SolnevikSourceSettingValue GetSolnevikCategoriesSource(string channelName)
        {
            return getValueFromSolnevikSourceSetting(channelName, SolnevikSourceSettingName.SolnevikCategoriesSource);
        }

        public SolnevikSourceSettingValue GetSolnevikAttachmentsSource(string channelName)
        {
            return getValueFromSolnevikSourceSetting(channelName, SolnevikSourceSettingName.SolnevikAttachmentsSource);
        }

        SolnevikSourceSettingValue getValueFromSolnevikSourceSetting(string channelName, SolnevikSourceSettingName solnevikSourceSettingName)
        {
            // GetECSettingAsString takes its own read scope, so this helper takes none before
            // Util.ToEnum converts the string.
            return Util.ToEnum<SolnevikSourceSettingValue>(GetECSettingAsString(channelName, solnevikSourceSettingName.ToString()));
        }

        public bool ImageCache_IsImageInCache(string channelName, string productId, string variantId, string imageName, IConnectorConfiguration configuration)
        {
            using (locker.Read())
            {
                // The lookup runs under the read scope, while CacheImage and ClearImageCache below
                // take the write scope because they change the image record.
                return imageCache.IsImageCachedAndStillAlive(channelName, productId, variantId, imageName, configuration);
            }
        }

        public void ImageCache_CacheImage(string channelName, string productId, string variantId, string imageName, IConnectorConfiguration configuration)
        {
            using (locker.Write())
            {
                imageCache.CacheImage(channelName, productId, variantId, imageName, configuration);
            }
        }

        public XDocument ImageCache_GetCacheContentAsXDocument(string channelName, List<string> productIdList, IConnectorConfiguration configuration)
        {
            using (locker.Read())
            {
                return imageCache.GetCacheContentAsXDocument(channelName, productIdList, configuration);
            }
        }

        public XDocument ImageCache_ClearImageCache(string channelName, List<string> productIdList, IConnectorConfiguration configuration)
        {
            using (locker.Write())
            {
                return imageCache.ClearImageCache(channelName, productIdList, configuration);
            }
        }

        /// <summary>
        /// Builds shop settings for tests from one culture id. Every other SolnevikSettingName
        /// value must also be listed here, or this throws; adding a new setting name means adding
        /// it to the list.
        /// </summary>
        public void InitializeSolnevikSettingsFromTest(string defaultSolnevikCultureId)
        {
            List<XElement> xAppSettings = new List<XElement>
            {
                new XElement(SolnevikSettingName.DefaultCultureId.ToString(), defaultSolnevikCultureId)
            };

            // Each enum member except DefaultCultureId is matched by element local name against
            // the list built above.
            foreach (var solnevikSetting in Enum.GetValues(typeof(SolnevikSettingName)).Cast<SolnevikSettingName>().Where(s => s != SolnevikSettingName.DefaultCultureId))
            {
                if (!xAppSettings.Any(x => x.Name.LocalName == solnevikSetting.ToString()))
                {
                    throw new Exception($"The Solnevik Setting '{solnevikSetting}' is not initialized by InitializeSolnevikSettingsFromTest!");
                }
            }

            // The document is built outside the lock; only Initialize runs under the write scope,
            // as in AddOrUpdateChannelIndependentElement.
            var xDocument = XmlBuilder.BuildEmptyResponse(xAppSettings);

            using (locker.Write())
            {
                solnevikSettings.Initialize(xDocument);
            }
        }
    }
}
