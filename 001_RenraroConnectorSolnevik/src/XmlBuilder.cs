/*
 * Builds the bare Response and Request documents that the connector's answers and requests start
 * from.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Renraro.Connector.Solnevik
{
    public static class XmlBuilder
    {
        /// <summary>
        /// &lt;Response&gt;&lt;Result&gt;{resultContent}&lt;/Result&gt;&lt;/Response&gt;
        /// </summary>
        public static XDocument BuildEmptyResponse(IEnumerable<XElement> resultContent = null)
        {
            // A null resultContent adds nothing, so the result is an empty Result element.
            return new XDocument(new XElement("Response", new XElement("Result", resultContent)));
        }

        /// <summary>
        /// &lt;Request operation="X"&gt;{parameters}&lt;/Request&gt;, with copies of the parameters.
        /// </summary>
        public static XDocument BuildRequestInfo(string operation, IList<XElement> parameters)
        {
            var request = new XElement("Request", new XAttribute("operation", operation));
            foreach (var parameter in parameters)
            {
                // Because each parameter is copied, later edits to the request never reach the
                // caller's elements, and those elements are not attached to this document.
                request.Add(new XElement(parameter));
            }
            return new XDocument(request);
        }
    }
}
