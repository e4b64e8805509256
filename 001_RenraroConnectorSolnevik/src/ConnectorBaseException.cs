/*
 * Base exception for the connector's own errors, with an optional inner exception that
 * DocumentResourceException always passes through, possibly null.
 */
using System;

namespace Renraro.Connector.Solnevik
{
    public class ConnectorBaseException : Exception
    {
        public ConnectorBaseException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }

    public class DocumentResourceException : ConnectorBaseException
    {
        public DocumentResourceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
