using System;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Renraro.Connector.Solnevik
{
    public static class SolnevikXDocumentBuilder
    {
        public static XDocument BuildOperationResultOk(string operation)
        {
            return XmlBuilder.BuildEmptyResponse(new[] { new XElement("Operation", operation), new XElement("Status", "OK") });
        }

        /// <summary>
        /// An Error with the operation, a Message for the exception and each inner exception, and
        /// the ERP's own Error when it has one.
        /// </summary>
        public static XDocument BuildErrorResponseForOperation(string operation, XDocument erpResult, Exception exception)
        {
            var error = new XElement("Error", new XElement("Operation", operation));
            if (exception != null)
            {
                foreach (var ex in exception.GetInnerExceptions())
                {
                    error.Add(new XElement("Message", ex.Message));
                }
            }
            error.Add(erpResult?.XPathSelectElement("/Response/Error"));
            return new XDocument(new XElement("Response", error));
        }
    }
}
