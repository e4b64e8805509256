// Replacement for Renraro's web service (not Renraro itself): POST /Renraro/GetData.asmx answers
// the SOAP ExecuteQuery with the EC API answers computed from catalog.xml, and GET
// /Renraro/Image.aspx and /Renraro/File.aspx serve the catalog's files by id.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace RenraroServer
{
	public static class RenraroServerApp
	{
		private static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
		private static readonly XNamespace renraro = "http://renraro.com/";

		/// <summary>
		/// dotnet run -- --urls http://127.0.0.1:5099 [--catalog path/to/catalog.xml]
		/// </summary>
		public static void Main(string[] args)
		{
			var catalogIndex = Array.IndexOf(args, "--catalog");
			var catalogPath = catalogIndex >= 0 ? args[catalogIndex + 1] : Path.Combine(AppContext.BaseDirectory, "catalog.xml");
			Build(args, catalogPath).Run();
		}

		/// <summary>
		/// Starts the server in-process on a free loopback port; its address is in Urls.
		/// </summary>
		public static WebApplication Start(string catalogPath)
		{
			var app = Build(new[] { "--urls", "http://127.0.0.1:0" }, catalogPath);
			app.StartAsync().GetAwaiter().GetResult();
			return app;
		}

		public static WebApplication Build(string[] args, string catalogPath)
		{
			var builder = WebApplication.CreateBuilder(args);
			builder.Logging.SetMinimumLevel(LogLevel.Warning);
			var app = builder.Build();
			var catalog = new Catalog(catalogPath);

			app.MapPost("/Renraro/GetData.asmx", context => executeQuery(context, catalog));
			app.MapGet("/Renraro/Image.aspx", context => serveFile(context, catalog));
			app.MapGet("/Renraro/File.aspx", context => serveFile(context, catalog));
			return app;
		}

		private static async Task executeQuery(HttpContext context, Catalog catalog)
		{
			if (!catalog.IsAuthorized(context.Request.Headers.Authorization.ToString()))
			{
				context.Response.StatusCode = StatusCodes.Status401Unauthorized;
				context.Response.Headers.WWWAuthenticate = "Basic realm=\"Renraro\"";
				return;
			}

			var envelope = await XDocument.LoadAsync(context.Request.Body, LoadOptions.None, context.RequestAborted);
			var query = envelope.Descendants(renraro + "ExecuteQuery").Elements(renraro + "query").FirstOrDefault();
			XElement body;
			if (query == null)
			{
				context.Response.StatusCode = StatusCodes.Status500InternalServerError;
				body = new XElement(soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", "This web service answers ExecuteQuery only."));
			}
			else
			{
				var baseUrl = $"{context.Request.Scheme}://{context.Request.Host}";
				var answer = EcApi.Execute(catalog, XDocument.Parse(query.Value), baseUrl);
				body = new XElement(renraro + "ExecuteQueryResponse", new XElement(renraro + "ExecuteQueryResult", answer.ToString(SaveOptions.DisableFormatting)));
			}

			var response = new XDocument(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap), new XElement(soap + "Body", body)));
			context.Response.ContentType = "text/xml; charset=utf-8";
			await context.Response.WriteAsync(response.ToString(SaveOptions.DisableFormatting), Encoding.UTF8);
		}

		private static async Task serveFile(HttpContext context, Catalog catalog)
		{
			var file = catalog.Document.Root.Element("Files")?.Elements("File").FirstOrDefault(f => (string)f.Attribute("id") == context.Request.Query["id"].ToString());
			if (file == null)
			{
				context.Response.StatusCode = StatusCodes.Status404NotFound;
				return;
			}
			context.Response.ContentType = (string)file.Attribute("contentType") ?? "application/octet-stream";
			await context.Response.Body.WriteAsync(Convert.FromBase64String(file.Value.Trim()));
		}
	}

	/// <summary>
	/// catalog.xml: the version, the credentials, the channels with their settings and mappings,
	/// the categories, the items with their features, and the files.
	/// </summary>
	public class Catalog
	{
		private readonly string path;

		public Catalog(string path)
		{
			this.path = path;
			Reload();
		}

		public XDocument Document { get; private set; }

		public void Reload()
		{
			Document = XDocument.Load(path);
		}

		public bool IsAuthorized(string authorizationHeader)
		{
			var expected = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{(string)Document.Root.Attribute("user")}:{(string)Document.Root.Attribute("password")}"));
			return authorizationHeader == "Basic " + expected;
		}
	}
}
