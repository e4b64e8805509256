/*
 * Reads fields from EC API response documents by fixed absolute XPath under the Response root:
 * channel names, version text, the Error element and the exception name inside it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Linq;

namespace Renraro.Connector.Solnevik
{
    public static class ECApiXDocumentHelper
    {
        public static List<string> GetChannelsNamesFromECApiResult(XDocument ecApiResult)
        {
            return ecApiResult.XPathSelectElements("/Response/Result/Channels/Channel").Select(c => c.Element("Name").Value).ToList();
        }

        public static string GetVersionFromECApiResult(XDocument ecApiResult)
        {
            return ecApiResult.XPathSelectElements("/Response/Result/Version").FirstOrDefault().Value;
        }

        public static XElement GetErrorElementFromECApiResult(XDocument ecApiResult)
        {
            // Returns null when the response has no Error element, so callers can test for failure
            // directly.
            return ecApiResult.XPathSelectElements("/Response/Error").FirstOrDefault();
        }

        public static string GetExceptionNameFromECApiResult(XDocument ecApiResult)
        {
            XElement xeException = ecApiResult.XPathSelectElements("/Response/Error/Exception").FirstOrDefault();
            if (xeException == null)
            {
                // A response without an Exception element yields null rather than an empty string.
                return null;
            }
            return xeException.Value;
        }
    }
}
