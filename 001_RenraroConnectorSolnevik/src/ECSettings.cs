/*
 * Keeps each channel's settings as name and value pairs read from an EC configuration response and
 * converts them on read. AddOrUpdateChannel replaces a channel's settings; the typed getters
 * return the stored value, or the caller's default when the setting is absent or does not parse,
 * but throw if the channel was never added.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Linq;
using System.Globalization;

namespace Renraro.Connector.Solnevik
{
    public class ECSettings
    {
        /// <summary>
        /// Outer key is the channel name, inner key the setting name, both compared
        /// case-sensitively.
        /// </summary>
        private Dictionary<string, Dictionary<string, ECSetting>> channelDictionary = new Dictionary<string, Dictionary<string, ECSetting>>();

        public void AddOrUpdateChannel(string channelName, XDocument ecConfigurationDocument)
        {
            // Get channel definition element in Configuration.xml
            // Example: <Channel name="ChannelName">
            XElement xeChannel = ecConfigurationDocument.XPathSelectElements("/Response/Result/Channel").FirstOrDefault(c => (string)c.Attribute("name") == channelName);
            // A document without the channel is refused before anything is changed, so the
            // channel keeps its previous settings.
            if (xeChannel == null)
            {
                throw new ConnectorBaseException($"Channel {channelName} not found during initialization of ECSettings");
            }

            if (!channelDictionary.ContainsKey(channelName))
            {
                channelDictionary.Add(channelName, new Dictionary<string, ECSetting>());
            }
            else
            {
                // Clearing in place means a setting removed from the configuration also disappears
                // here.
                channelDictionary[channelName].Clear();
            }
            Dictionary<string, ECSetting> settingDictionary = channelDictionary[channelName];
            foreach (XElement xeSetting in xeChannel.XPathSelectElements("Settings/Setting"))
            {
                string name = xeSetting.GetChildAsStringDefault("Name", string.Empty);
                // A Setting without a Value element is stored as an empty string, so the string
                // getter returns "" rather than its default, while the numeric getters fall back
                // to theirs.
                string value = xeSetting.GetChildAsStringDefault("Value", string.Empty);
                string ecommHelp = xeSetting.GetChildAsStringDefault("ECommerceHelp", string.Empty);

                // Settings without a name are skipped; a repeated name makes Dictionary.Add throw
                // ArgumentException, leaving the channel with only the settings read before it.
                if (!string.IsNullOrEmpty(name))
                {
                    settingDictionary.Add(name, new ECSetting(name, value, ecommHelp));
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

        private bool isChannelInitialized(string channelName)
        {
            return channelDictionary.ContainsKey(channelName);
        }

        private string getSettingValue(string channelName, string name)
        {
            if (!isChannelInitialized(channelName))
            {
                throw new ConnectorBaseException("ECSettings not initialized before trying to read setting '" + name + "' for channel " + channelName);
            }
            var settingDictionary = channelDictionary[channelName];
            if (settingDictionary.ContainsKey(name))
            {
                return settingDictionary[name].Value;
            }
            // Null separates an absent setting from an empty one for the typed getters below.
            return null;
        }

        private string getSettingValue(string channelName, ECSettingName settingName)
        {
            return getSettingValue(channelName, settingName.ToString());
        }

        public int GetSettingValueAsInt(string channelName, ECSettingName settingName, int defaultValue)
        {
            string settingValue = getSettingValue(channelName, settingName);
            // int.TryParse here uses the current culture, and text such as "12.0" or "" fails and
            // yields defaultValue.
            if (settingValue != null && int.TryParse(settingValue, out int i))
            {
                return i;
            }
            return defaultValue;
        }
        public double GetSettingValueAsDouble(string channelName, ECSettingName settingName, double defaultValue)
        {
            string settingValue = getSettingValue(channelName, settingName);
            // Only a leading sign and a decimal point are allowed, read with the invariant
            // culture: "-2.5" gives -2.5, while "2,5", "1e3", " 2.5" or "1,000.5" return
            // defaultValue.
            if (settingValue != null && double.TryParse(settingValue, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double i))
            {
                return i;
            }
            return defaultValue;
        }
        public string GetSettingValueAsString(string channelName, ECSettingName settingName, string defaultValue)
        {
            return GetSettingValueAsString(channelName, settingName.ToString(), defaultValue);
        }

        public string GetSettingValueAsString(string channelName, string settingName, string defaultValue)
        {
            string settingValue = getSettingValue(channelName, settingName);
            if (settingValue != null)
            {
                return settingValue;
            }
            return defaultValue;
        }

    }
}
