namespace Renraro.Connector.Solnevik
{
    /// <summary>
    /// Connector Exception
    /// </summary>
    public class ConnectorException : System.Exception
    {
        /// <summary>
        /// Channel Name
        /// </summary>
        public readonly string ChannelName;
        /// <summary>
        /// Commerce Method
        /// </summary>
        public readonly CommerceMethod commerceMethod;
        /// <summary>
        /// buildMessage
        /// </summary>
        /// <param name="channelName">Channel Name</param>
        /// <param name="commerceMethod">Commerce Method</param>
        /// <param name="message">Message</param>
        /// <returns></returns>
        private static string buildMessage(string channelName, CommerceMethod commerceMethod, string message)
        {
            // Prefixes every message with channel and method, for example "Channel Shop1,
            // CommerceMethod X: message". A null channel shows as an empty name.
            return $"Channel {channelName}, CommerceMethod {commerceMethod}: {message}";
        }

        /// <summary>
        /// Constructor for ConnectorException
        /// </summary>
        /// <param name="channelName">Commerce Method</param>
        /// <param name="commerceMethod">Commerce Method</param>
        /// <param name="message">Message</param>
        public ConnectorException(string channelName, CommerceMethod commerceMethod, string message)
            : base(buildMessage(channelName, commerceMethod, message))
        {
            ChannelName = channelName;
            this.commerceMethod = commerceMethod;
        }

        /// <summary>
        /// Constructor for ConnectorException
        /// </summary>
        /// <param name="channelName">Channel Name</param>
        /// <param name="commerceMethod">Commerce Method</param>
        /// <param name="message">Message</param>
        /// <param name="innerException">Inner Exception</param>
        public ConnectorException(string channelName, CommerceMethod commerceMethod, string message, System.Exception innerException)
            : base(buildMessage(channelName, commerceMethod, message), innerException)
        {
            ChannelName = channelName;
            this.commerceMethod = commerceMethod;
        }

    }
}
