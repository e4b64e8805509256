/*
 * Keeps the recognised settings from a GetSettings answer in a dictionary keyed by setting name,
 * and hands out the default culture from it.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Renraro.Connector.Solnevik
{
    /// <summary>
    /// The shop settings from the ERP's GetSettings answer; they hold for every channel.
    /// </summary>
    public class SolnevikSettings
    {
        private Dictionary<SolnevikSettingName, string> settings = new Dictionary<SolnevikSettingName, string>();

        public void Initialize(XDocument getSettingsResult)
        {
            // Cleared first so that a second Initialize drops the settings the newer answer no
            // longer has.
            settings.Clear();
            foreach (XElement element in getSettingsResult.XPathSelectElements("/Response/Result/*"))
            {
                // Child elements of Result whose names match no SolnevikSettingName are skipped,
                // and a repeated name keeps its last value.
                if (System.Enum.TryParse(element.Name.LocalName, out SolnevikSettingName name))
                {
                    settings[name] = element.Value;
                }
            }
        }

        public string GetDefaultCultureId(string channelName)
        {
            // Gives an empty string, not null, when the answer had no DefaultCultureId or when
            // Initialize has not run yet.
            return settings.TryGetValue(SolnevikSettingName.DefaultCultureId, out var cultureId) ? cultureId : "";
        }
    }
}
