/*
 * Represents one Parameter element of an EC API request: an id, zero or more string values and
 * extra attributes, checked at construction and rendered by AsXElement. The constructors copy the
 * given sequences into new lists and call validateParameter, so an instance with an empty id or an
 * unnamed attribute is never created.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System;
using System.Linq;

namespace Renraro.Connector.Solnevik
{
    /// <summary>
    /// EC API Method Parameter
    /// </summary>
    /// <example>
    /// <![CDATA[
    /// <Parameter id="Channel" value="ChannelName" />
    /// ]]>
    /// </example>
    internal class ECApiParameter
    {
        public readonly string Id;
        public readonly List<string> Values;
        public readonly List<ECApiParameterAttribute> Attributes;

        public ECApiParameter(string id, IEnumerable<string> values, IEnumerable<ECApiParameterAttribute> attributes = null)
        {
            Id = id;
            // A null sequence becomes an empty list, which AsXElement renders with neither a value
            // attribute nor Value children.
            Values = values != null ? values.ToList() : new List<string>();
            Attributes = attributes != null ? attributes.ToList() : new List<ECApiParameterAttribute>();
            validateParameter();
        }

        public ECApiParameter(string id, string value)
        {
            Id = id;
            Values = new List<string>() { value };
            Attributes = new List<ECApiParameterAttribute>();
            validateParameter();
        }

        private void validateParameter()
        {
            if (string.IsNullOrEmpty(this.Id))
            {
                throw new Exception("EC API: Tried to supply a parameter with no ID.");
            }
            foreach (ECApiParameterAttribute attribute in Attributes)
            {
                if (string.IsNullOrEmpty(attribute.Name))
                {
                    throw new Exception("EC API: Tried to supply an parameter with an attribute without name.");
                }
            }
        }

        public XElement AsXElement()
        {

            // Exactly one value is written as a value attribute, left out when that value is null;
            // any other count, zero included, becomes Value child elements with null entries
            // dropped.
            var xeMainElement =
                (Values.Count == 1) ?
                    new XElement("Parameter",
                        new XAttribute("id", this.Id),
                        Values[0] != null ? new XAttribute("value", Values[0]) : null
                        )
                    : new XElement("Parameter",
                        new XAttribute("id", this.Id),
                        Values.Where(v => v != null).Select(v => new XElement("Value", v ?? ""))
            );

            // Attributes are added after id and value, in the order given.
            foreach (ECApiParameterAttribute attribute in Attributes)
            {
                xeMainElement.Add(new XAttribute(attribute.Name, attribute.Value));
            }

            return xeMainElement;
        }
    }
}
