using System.Collections.Generic;
using System.Xml.Linq;

namespace Renraro.Connector.Solnevik
{
    /// <summary>
    /// The connection settings the connector reads.
    /// </summary>
    public interface IConnectorConfigurationSCC
    {
        string WebServiceUrl { get; }
        string User { get; }
        string Password { get; }
        LogMode LogMode { get; }
        bool RefreshConfigurationOnEveryCall { get; }
        /// <summary>
        /// Seconds.
        /// </summary>
        int WebServiceTimeout { get; }
        bool AddImageUrlsAsFieldsOnProduct { get; }
        bool IgnoreErpErrors { get; }
        TestConnectionMode TestConnectionMode { get; }
    }

    public interface IConnectorConfiguration : IConnectorConfigurationSCC
    {
        bool ImageCacheEnabled { get; }
        /// <summary>
        /// Hours; 0 means no expiry.
        /// </summary>
        int ImageCacheLifeTime { get; }
    }

    /// <summary>
    /// The platform's data file store as the connector uses it.
    /// </summary>
    public interface ISolnevikFileSystem
    {
        bool FileExists(string fileName);
        void DeleteFile(string fileName);
        void WriteXmlToFile(string fileName, XDocument xDocument);
        XDocument LoadXmlFromFile(string fileName);
        string LoadStringFromFile(string fileName);
        void SaveStringToFile(string fileName, string content);
    }

    /// <summary>
    /// Sends an operation to the ERP.
    /// </summary>
    public delegate XDocument InternalExecuteRequestMethod(CommerceMethod operation, IList<XElement> parameters);

    public interface ICloneable<T>
    {
        T Clone();
    }
}
