namespace Renraro.Connector.Solnevik
{
    /// <summary>
    /// EC API ParameterAttribute
    /// </summary>
    internal class ECApiParameterAttribute
    {
        /// <summary>
        /// Parameter Attribute Name
        /// </summary>
        public readonly string Name;
        /// <summary>
        /// Parameter Attribute Value
        /// </summary>
        public readonly string Value;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Parameter Attribute Name</param>
        /// <param name="value">Parameter Attribute Value</param>
        public ECApiParameterAttribute(string name, string value)
        {
            // Neither field is checked here. ECApiParameter rejects an empty Name when it is
            // built.
            Name = name;
            Value = value;
        }
    }
}
