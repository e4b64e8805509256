/*
 * Sends EC API query documents to the web service and returns the parsed answers. Execute is the
 * path CommerceData uses: it logs the query, times the call inside the interface's profile scope,
 * logs the answer, and turns an error element in it into a ConnectorException. ExecuteQuery
 * performs the SOAP call itself, with a new binding and client on each call.
 */
using System;
using System.ServiceModel;
using System.Xml.Linq;
using ServiceReference;

namespace Renraro.Connector.Solnevik
{
    /// <summary>
    /// Sends EC API queries through the web service's ExecuteQuery.
    /// </summary>
    public class QueryUtil
    {
        private readonly RenraroInterface renraroInterface;

        public QueryUtil(RenraroInterface renraroInterface)
        {
            this.renraroInterface = renraroInterface;
        }

        /// <summary>
        /// Sends the query with the configured URL, credentials and timeout, logs the query and
        /// the answer, and throws a ConnectorException when the answer is an error.
        /// </summary>
        public XDocument Execute(string channelName, CommerceMethod commerceMethod, ISolnevikFileSystem solnevikFileSystem, XDocument query)
        {
            var configuration = renraroInterface.Configuration;
            renraroInterface.DebugUtil.DoLogForDebug(solnevikFileSystem, channelName, commerceMethod, DebugInfoType.ECommerceApiRequest, query);

            XDocument result;
            using (renraroInterface.profile(DebugInfoType.ECommerceApiResult))
            {
                // Only the SOAP call is inside the profile scope; logging and the error check are
                // outside it.
                result = ExecuteQuery(configuration.WebServiceUrl, configuration.User, configuration.Password, configuration.WebServiceTimeout, query);
            }
            // The answer is logged before the error check, so error answers also reach the log.
            renraroInterface.DebugUtil.DoLogForDebug(solnevikFileSystem, channelName, commerceMethod, DebugInfoType.ECommerceApiResult, result);

            // An answer with an error element never returns; its exception name and Message text
            // go into the ConnectorException.
            var error = ECApiXDocumentHelper.GetErrorElementFromECApiResult(result);
            if (error != null)
            {
                throw new ConnectorException(channelName, commerceMethod, $"EC API error {ECApiXDocumentHelper.GetExceptionNameFromECApiResult(result)}: {error.GetChildAsStringDefault("Message", "")}");
            }
            return result;
        }

        /// <summary>
        /// One ExecuteQuery call with Basic credentials; the timeout is in seconds.
        /// </summary>
        public static XDocument ExecuteQuery(string webServiceUrl, string user, string password, int timeoutInSeconds, XDocument query)
        {
            // https URLs use transport security; other URLs send the Basic credentials over plain
            // HTTP with TransportCredentialOnly.
            var securityMode = webServiceUrl.StartsWith("https:", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.TransportCredentialOnly;
            // Size limits and reader quotas are raised to their maximum so large answers are not
            // rejected, and the same timeout applies to open, send and receive.
            var binding = new BasicHttpBinding(securityMode)
            {
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max,
                OpenTimeout = TimeSpan.FromSeconds(timeoutInSeconds),
                SendTimeout = TimeSpan.FromSeconds(timeoutInSeconds),
                ReceiveTimeout = TimeSpan.FromSeconds(timeoutInSeconds)
            };
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;

            var client = new GetDataSoapClient(binding, new EndpointAddress(webServiceUrl));
            client.ClientCredentials.UserName.UserName = user;
            client.ClientCredentials.UserName.Password = password;
            try
            {
                // The query is sent unformatted as a string and the answer text is parsed back. On
                // success the client is closed; on any failure, such as a fault or timeout, Abort
                // drops the channel without the close handshake and the exception is rethrown
                // unchanged.
                var response = client.ExecuteQueryAsync(query.ToString(SaveOptions.DisableFormatting)).GetAwaiter().GetResult();
                client.Close();
                return XDocument.Parse(response.Body.ExecuteQueryResult);
            }
            catch
            {
                client.Abort();
                throw;
            }
        }
    }
}
