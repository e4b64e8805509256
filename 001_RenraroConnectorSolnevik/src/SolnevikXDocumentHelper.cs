using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Renraro.Connector.Solnevik
{
    /// <summary>
    /// Reads the Solnevik request and answer documents.
    /// </summary>
    public static class SolnevikXDocumentHelper
    {
        public static string[] GetIdListFromRequest(XDocument requestInfo)
        {
            return requestInfo.XPathSelectElements("/Request/ProductIds/ProductId").Select(e => e.Value).ToArray();
        }

        /// <summary>
        /// Null when the request has no such parameter.
        /// </summary>
        public static string GetParameterValue(XDocument requestInfo, string parameterName)
        {
            return requestInfo.Root.Element(parameterName)?.Value;
        }

        public static string[] GetProductIdListFromResponse(XDocument response)
        {
            return response.XPathSelectElements("/Response/Result/Product/Id").Select(e => e.Value).ToArray();
        }

        public static bool HasErrors(XDocument response)
        {
            return response.XPathSelectElement("/Response/Error") != null;
        }

        public static bool IsTestConnectionResultOk(XDocument response)
        {
            return response.XPathSelectElement("/Response/Result") != null && !HasErrors(response);
        }

        /// <summary>
        /// Drops from the Fields parameter the fields that Renraro gives for the channel, so the
        /// ERP is not asked for them.
        /// </summary>
        public static void RemoveRenraroFieldsFromParameters(IList<XElement> parameters)
        {
            var fieldsElement = parameters.FirstOrDefault(x => x.Name.LocalName == "Fields");
            if (fieldsElement == null)
            {
                return;
            }
            var channelName = parameters.First(x => x.Name.LocalName == "WebsiteId").Value;
            var renraroFields = new Cache().GetMappings(channelName, ECEntity.Product, m => m.IsFieldOrKeyField).Select(m => m.To).ToList();
            fieldsElement.Elements("Field").Where(f => renraroFields.Contains(f.Value)).Remove();
        }
    }
}
