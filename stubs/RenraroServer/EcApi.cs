// Part of the Renraro web service replacement (not Renraro itself): computes the EC API answers
// from the catalog.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace RenraroServer
{
	public static class EcApi
	{
		private const string dateFormat = "yyyy-MM-ddTHH:mm:ss";

		/// <summary>
		/// Answers one Execute document with &lt;Response&gt;&lt;Result/&gt;&lt;/Response&gt;, or with an Error.
		/// </summary>
		public static XDocument Execute(Catalog catalog, XDocument query, string baseUrl)
		{
			try
			{
				var execute = query.Root;
				if ((string)execute.Attribute("refreshconfiguration") == "true")
				{
					catalog.Reload();
				}
				var root = catalog.Document.Root;
				var parameters = execute.Elements("Parameter").ToDictionary(p => (string)p.Attribute("id"), p => p);
				var method = (string)execute.Attribute("method");
				object result;
				switch (method)
				{
					case "GetVersion":
						result = new XElement("Version", (string)root.Attribute("version"));
						break;
					case "GetChannels":
						result = new XElement("Channels", channels(root, parameters).Select(c => new XElement("Channel",
							new XElement("Name", (string)c.Attribute("name")),
							new XElement("ECommerceSystem", (string)c.Attribute("eCommerceSystem")))));
						break;
					case "GetConfiguration":
						result = channels(root, parameters).Select(c => new XElement("Channel", new XAttribute("name", (string)c.Attribute("name")),
							new XElement("Settings", c.Elements("Settings").Elements("Setting").Select(s => new XElement("Setting",
								new XElement("Name", (string)s.Element("Name")),
								new XElement("Value", ((string)s.Element("Value") ?? "").Replace("{BaseUrl}", baseUrl)),
								new XElement("ECommerceHelp", (string)s.Element("ECommerceHelp") ?? "")))),
							c.Elements("Product")));
						break;
					case "GetCategories":
						channel(root, parameters);
						result = root.Elements("Categories").Elements("Category");
						break;
					case "GetProducts":
						result = products(root, channel(root, parameters), parameters);
						break;
					default:
						throw new ArgumentException($"Unknown EC API method '{method}'.");
				}
				return new XDocument(new XElement("Response", new XElement("Result", result)));
			}
			catch (Exception ex)
			{
				return new XDocument(new XElement("Response", new XElement("Error",
					new XElement("Exception", ex.GetType().Name),
					new XElement("Message", ex.Message))));
			}
		}

		private static List<string> values(Dictionary<string, XElement> parameters, string id)
		{
			if (!parameters.TryGetValue(id, out var parameter))
			{
				return null;
			}
			var value = (string)parameter.Attribute("value");
			return value != null ? new List<string> { value } : parameter.Elements("Value").Select(v => v.Value).ToList();
		}

		/// <summary>
		/// The channels, narrowed by the Channel and ECommerceSystem parameters when given.
		/// </summary>
		private static IEnumerable<XElement> channels(XElement root, Dictionary<string, XElement> parameters)
		{
			var names = values(parameters, "Channel");
			var systems = values(parameters, "ECommerceSystem");
			return root.Elements("Channels").Elements("Channel")
				.Where(c => names == null || names.Contains((string)c.Attribute("name")))
				.Where(c => systems == null || systems.Contains((string)c.Attribute("eCommerceSystem")));
		}

		private static XElement channel(XElement root, Dictionary<string, XElement> parameters)
		{
			var name = values(parameters, "Channel")?.FirstOrDefault();
			return channels(root, parameters).FirstOrDefault() ?? throw new ArgumentException($"There is no channel named '{name}'.");
		}

		private static bool matches(List<string> patterns, string to)
		{
			return patterns.Any(p => p.EndsWith(".*") ? to.StartsWith(p.Substring(0, p.Length - 1)) : p == to);
		}

		/// <summary>
		/// The items as products: @id is the key field's value, and each selected mapping gives
		/// its output, narrowed by Keys, ModifiedFrom (inclusive) and ModifiedTo (exclusive), sorted
		/// by the OrderBy field.
		/// </summary>
		private static IEnumerable<XElement> products(XElement root, XElement channel, Dictionary<string, XElement> parameters)
		{
			var mappings = channel.Elements("Product").Elements("Mappings").Elements("Mapping").ToList();
			var keyMapping = mappings.FirstOrDefault(m => (string)m.Element("OutputKind") == "KeyField");
			var include = values(parameters, "IncludeMappings");
			var exclude = values(parameters, "ExcludeMappings");
			var selected = mappings.Where(m => (include == null || matches(include, (string)m.Element("To"))) && (exclude == null || !matches(exclude, (string)m.Element("To")))).ToList();
			var keys = values(parameters, "Keys");
			var modifiedFrom = values(parameters, "ModifiedFrom")?.Select(parseDate).First();
			var modifiedTo = values(parameters, "ModifiedTo")?.Select(parseDate).First();
			var includeDates = values(parameters, "IncludeModificationDates")?.First() == "true";

			var items = root.Elements("Items").Elements("Item")
				.Where(i => keys == null || keys.Contains(valueOf(i, keyMapping)))
				.Where(i => modifiedFrom == null || parseDate((string)i.Attribute("modified")) >= modifiedFrom)
				.Where(i => modifiedTo == null || parseDate((string)i.Attribute("modified")) < modifiedTo);
			if (parameters.TryGetValue("OrderBy", out var orderBy))
			{
				var orderMapping = mappings.FirstOrDefault(m => (string)m.Element("To") == (string)orderBy.Attribute("fieldname"));
				items = items.OrderBy(i => valueOf(i, orderMapping), StringComparer.Ordinal);
			}

			return items.Select(i => new XElement("Product",
				new XAttribute("id", valueOf(i, keyMapping) ?? ""),
				includeDates ? new XAttribute("modified", (string)i.Attribute("modified")) : null,
				selected.SelectMany(m => output(i, m))));
		}

		private static DateTime parseDate(string text)
		{
			return DateTime.ParseExact(text, dateFormat, CultureInfo.InvariantCulture);
		}

		private static string valueOf(XElement item, XElement mapping)
		{
			return mapping == null ? null : output(item, mapping).FirstOrDefault()?.Value;
		}

		/// <summary>
		/// FeatureName: the item's feature of that name, as a Field, or as Image or Attachment
		/// elements. Expression: a quoted literal's text as a Field.
		/// </summary>
		private static IEnumerable<XElement> output(XElement item, XElement mapping)
		{
			var from = (string)mapping.Element("From");
			var to = new XAttribute("name", (string)mapping.Element("To"));
			if ((string)mapping.Element("ExpressionType") == "Expression")
			{
				if (from.Length >= 2 && from.StartsWith("'") && from.EndsWith("'"))
				{
					yield return new XElement("Field", to, from.Substring(1, from.Length - 2));
				}
				yield break;
			}

			var feature = item.Elements("Feature").FirstOrDefault(f => (string)f.Attribute("name") == from);
			if (feature == null)
			{
				yield break;
			}
			switch ((string)mapping.Element("OutputKind"))
			{
				case "Image":
				case "Attachment":
					foreach (var file in feature.Elements())
					{
						yield return new XElement(file.Name, to, file.Attributes());
					}
					break;
				default:
					yield return new XElement("Field", to, feature.Elements("Value").Any() ? feature.Elements("Value") : feature.Value);
					break;
			}
		}
	}
}
