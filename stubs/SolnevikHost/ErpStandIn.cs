// Stand-in for the shop's ERP (not a real ERP): answers the Solnevik operations from erp.xml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SolnevikHost
{
	public class ErpStandIn
	{
		public ErpStandIn(XDocument erp)
		{
			Document = erp;
		}

		/// <summary>
		/// erp.xml: Settings, Fields per table, Products, Categories, Attachments; an Error element
		/// makes every answer that error, as an ERP that is down.
		/// </summary>
		public XDocument Document { get; }

		public XDocument Execute(string operation, IList<XElement> parameters)
		{
			var root = Document.Root;
			if (root.Element("Error") != null)
			{
				return error(root.Element("Error").Value);
			}
			switch (operation)
			{
				case "TestConnection":
					return response(new XElement("Status", "OK"));
				case "GetSettings":
					return response(root.Element("Settings").Elements());
				case "GetEntityFields":
					var table = parameterValue(parameters, "Table");
					return response(root.Elements("Fields").Where(f => (string)f.Attribute("table") == table).Elements("Field"));
				case "GetProducts":
					return getProducts(root, parameters);
				case "GetProductCategories":
					return response(root.Element("Categories").Elements());
				case "GetAttachmentFile":
					var file = root.Element("Attachments").Elements("File").FirstOrDefault(f => (string)f.Element("Name") == parameterValue(parameters, "FileName"));
					return file != null ? response(file) : error($"No attachment named '{parameterValue(parameters, "FileName")}'.");
				default:
					return error($"The ERP does not handle the operation '{operation}'.");
			}
		}

		/// <summary>
		/// The products with the given ids (all when none), with Id and the wanted fields (all
		/// when none); an unknown field gives an Error beside the products.
		/// </summary>
		private static XDocument getProducts(XElement root, IList<XElement> parameters)
		{
			var ids = parameters.Where(p => p.Name.LocalName == "ProductIds").Elements("ProductId").Select(e => e.Value).ToList();
			var fields = parameters.Where(p => p.Name.LocalName == "Fields").Elements("Field").Select(e => e.Value).ToList();
			var knownFields = root.Elements("Fields").Where(f => (string)f.Attribute("table") == "Product").Elements("Field").Select(f => (string)f.Element("Name")).ToList();
			var products = root.Element("Products").Elements("Product")
				.Where(p => ids.Count == 0 || ids.Contains((string)p.Element("Id")))
				.Select(p => new XElement("Product", p.Elements().Where(e => e.Name == "Id" || fields.Count == 0 || fields.Contains(e.Name.LocalName))));
			var result = response(products);
			var unknownFields = fields.Except(knownFields).ToList();
			if (unknownFields.Count > 0)
			{
				result.Root.Add(new XElement("Error", new XElement("Message", $"Unknown fields: {string.Join(", ", unknownFields)}")));
			}
			return result;
		}

		private static string parameterValue(IList<XElement> parameters, string name)
		{
			return parameters.FirstOrDefault(p => p.Name.LocalName == name)?.Value;
		}

		private static XDocument response(object content)
		{
			return new XDocument(new XElement("Response", new XElement("Result", content)));
		}

		private static XDocument error(string message)
		{
			return new XDocument(new XElement("Response", new XElement("Error", new XElement("Message", message))));
		}
	}
}
