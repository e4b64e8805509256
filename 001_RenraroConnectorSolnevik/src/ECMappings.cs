/*
 * Keeps the mappings of each channel, read from an EC configuration response and grouped per
 * entity, and answers filtered queries on them. AddOrUpdateChannel replaces a channel's mappings
 * from the document; GetMappings then returns copies selected by a predicate and throws if the
 * channel was never added. Clear drops every channel, so AddOrUpdateChannel must run again before
 * any further reads.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Linq;

namespace Renraro.Connector.Solnevik
{
    public class ECMappings
    {
        /// <summary>
        /// Outer key is the channel name, inner key the entity; after AddOrUpdateChannel every
        /// entity except Unknown has a list, possibly empty.
        /// </summary>
        private Dictionary<string, Dictionary<ECEntity, List<ECMapping>>> channelDictionary = new Dictionary<string, Dictionary<ECEntity, List<ECMapping>>>();

        #region Initialization

        public void AddOrUpdateChannel(string channelName, XDocument ecConfigurationDocument)
        {
            // Get channel definition element in Configuration.xml
            // Example: <Channel name="ChannelName">
            XElement xeChannel = ecConfigurationDocument.XPathSelectElements("/Response/Result/Channel").FirstOrDefault(c => (string)c.Attribute("name") == channelName);
            // A document without the channel is refused before anything is changed, so the
            // channel keeps its previous mappings.
            if (xeChannel == null)
            {
                throw new ConnectorBaseException($"Channel {channelName} not found during initialization of ECMappings");
            }

            if (!channelDictionary.ContainsKey(channelName))
            {
                channelDictionary.Add(channelName, new Dictionary<ECEntity, List<ECMapping>>());
            }
            else
            {
                // The inner dictionary is emptied in place, and from here on a failure in a later
                // mapping leaves the channel holding only the mappings read before it.
                channelDictionary[channelName].Clear();
            }
            Dictionary<ECEntity, List<ECMapping>> entityDictionary = channelDictionary[channelName];
            // Each enum member's name is used as the child element name under the channel, so a
            // member with no matching element simply gets an empty list.
            foreach (ECEntity e in Enum.GetValues(typeof(ECEntity)))
            {
                if (e != ECEntity.Unknown)
                {
                    entityDictionary.Add(e, new List<ECMapping>());
                    foreach (XElement xeMapping in xeChannel.XPathSelectElements($"{e}/Mappings/Mapping"))
                    {
                        string from = xeMapping.GetChildAsString("From");
                        string to = xeMapping.GetChildAsStringDefault("To", string.Empty);
                        string outputKind = xeMapping.GetChildAsStringDefault("OutputKind", string.Empty);
                        ECOutputKind parsedOutputKind = Util.ToEnum<ECOutputKind>(outputKind);
                        string expressionType = xeMapping.GetChildAsStringDefault("ExpressionType", string.Empty);
                        ECExpressionType parsedExpressionType = Util.ToEnum<ECExpressionType>(expressionType);
                        // A missing or unrecognized Type falls back to String instead of failing,
                        // unlike OutputKind and ExpressionType below.
                        ECTypeSimplified typeSimplified = ECTypeConversions.GetECTypeSimplified(xeMapping.GetChildAsStringDefault("Type", string.Empty), ECTypeSimplified.String);
                        string ecommHelp = xeMapping.GetChildAsStringDefault("ECommerceHelp", string.Empty);
                        // Text that ToEnum maps to Unknown aborts the whole update with
                        // ConnectorBaseException.
                        if (parsedOutputKind == ECOutputKind.Unknown)
                        {
                            throw new ConnectorBaseException("Outputkind '" + outputKind + "' not recognized during initialization of ECMappings");
                        }
                        if (parsedExpressionType == ECExpressionType.Unknown)
                        {
                            throw new ConnectorBaseException("ExpressionType '" + expressionType + "' not recognized during initialization of ECMappings");
                        }

                        entityDictionary[e].Add(
                            new ECMapping(
                                e,
                                from,
                                to,
                                parsedOutputKind,
                                parsedExpressionType,
                                typeSimplified,
                                ecommHelp)
                                );
                    }
                }
            }
        }

        public List<string> GetChannels()
        {
            return channelDictionary.Keys.ToList();
        }

        public void Clear()
        {
            channelDictionary.Clear();
        }
        #endregion

        private bool isChannelInitialized(string channelName)
        {
            return channelDictionary.ContainsKey(channelName);
        }

        private List<ECMapping> getCloneOfECMappings(string channelName, ECEntity entity)
        {
            if (!isChannelInitialized(channelName))
            {
                throw new ConnectorBaseException($"ECMappings not initialized before trying to read mappings for channel {channelName} and entity {entity}.");
            }
            // ToList makes a fresh list, so callers can filter or reorder the result without
            // touching the stored mappings; ECEntity.Unknown has no list and raises
            // KeyNotFoundException.
            return channelDictionary[channelName][entity].ToList().Clone<ECMapping>();
        }

        public List<ECMapping> GetMappings(string channelName, ECEntity entity, Func<ECMapping, bool> where)
        {
            // The predicate runs over the copy, e.g. m => m.IsImage returns only FeatureName
            // mappings whose output kind is Image.
            return getCloneOfECMappings(channelName, entity).Where(where).ToList();
        }
    }
}
