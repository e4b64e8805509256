using System;

namespace Renraro.Connector.Solnevik
{
    /// <summary>
    /// Read-only class representing one settings - corresponding to one "Setting" element in
    /// the Configuration.xml from Solnevik EC.
    /// </summary>
    public class ECSetting : ICloneable
    {
        /// <summary>
        /// Name
        /// </summary>
        public readonly string Name;
        /// <summary>
        /// Value
        /// </summary>
        public readonly string Value;
        /// <summary>
        /// ECommerceHelp
        /// </summary>
        public readonly string ECommerceHelp;
        /// <summary>
        /// Constructor for ECSetting
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="value">Value</param>
        /// <param name="eCommerceHelp">ECommerceHelp</param>
        public ECSetting(string name, string value, string eCommerceHelp)
        {
            // Name, value and help text are fixed once constructed.
            this.Name = name;
            this.Value = value;
            this.ECommerceHelp = eCommerceHelp;
        }

        /// <summary>
        /// Clone ECSetting
        /// </summary>
        /// <returns>Cloned Object</returns>
        public object Clone()
        {
            // Field-by-field copy of three immutable strings.
            return new ECSetting(this.Name, this.Value, this.ECommerceHelp);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return this.Name + "=" + this.Value;
        }
    }
}
