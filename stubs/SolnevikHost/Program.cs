// The start of the Solnevik platform stand-in: reads configuration.json and erp.xml beside it,
// wires the add-on through Platform and runs one command.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Xml.Linq;
using Solnevik.Commerce.Renraro;
using Solnevik.Extensions;

namespace SolnevikHost
{
	public static class Program
	{
		private const string usage = @"Commands:
  execute <operation> [<parameters as an XML fragment>]
  updated-products <websiteId> <lastProcessedId> <modifiedAfter> <modifiedBefore>
  admin <path>
  test-connection
  version";

		public static int Main(string[] args)
		{
			if (args.Length == 0)
			{
				Console.Error.WriteLine(usage);
				return 2;
			}

			var configurationJson = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "configuration.json"))).RootElement;
			var configurationKey = typeof(RenraroConnectionConfiguration).GetCustomAttribute<ConfigurationKeyAttribute>().Key;
			var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, Converters = { new JsonStringEnumConverter() } };
			var configuration = configurationJson.GetProperty(configurationKey).Deserialize<RenraroConnectionConfiguration>(options);
			var erp = new ErpStandIn(XDocument.Load(Path.Combine(AppContext.BaseDirectory, "erp.xml")));
			var platform = new Platform(Path.GetFullPath(configurationJson.GetProperty("DataFolder").GetString()), configurationJson.GetProperty("WebsiteId").GetString(), configuration, erp);

			switch (args[0])
			{
				case "execute" when args.Length >= 2:
					var parameters = args.Length > 2 ? XElement.Parse($"<Parameters>{args[2]}</Parameters>").Elements().ToArray() : new XElement[0];
					Console.WriteLine(platform.Execute(args[1], parameters));
					return 0;
				case "updated-products" when args.Length == 5:
					platform.Api.WebsiteId = args[1];
					var ids = platform.ProductsUpdate.GetNextUpdatedProductIds(args[2], DateTime.Parse(args[3], CultureInfo.InvariantCulture), DateTime.Parse(args[4], CultureInfo.InvariantCulture));
					Console.WriteLine($"{ids.Count} updated product(s){(ids.Count > 0 ? ": " : "")}{string.Join(", ", ids)}");
					return 0;
				case "admin" when args.Length == 2:
					Console.WriteLine(platform.Admin(args[1]) ?? $"No handler for {args[1]}: handed on to the next one.");
					return 0;
				case "test-connection":
					var ok = configuration.Test(out var message);
					Console.WriteLine($"{(ok ? "OK" : "FAILED")}: {message}");
					return ok ? 0 : 1;
				case "version":
					Console.WriteLine(configuration.Version);
					return 0;
				default:
					Console.Error.WriteLine(usage);
					return 2;
			}
		}
	}
}
