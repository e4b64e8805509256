/*
 * Gives each test its own Renraro server and data. It copies the output folder's catalog.xml into
 * a fresh temp folder, starts the server on the copy, and builds configurations pointing at that
 * server and platforms over a freshly loaded ERP document. Catalog edits go through the file the
 * server reads, and Dispose stops the server and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using RenraroServer;
using Solnevik.Commerce.Renraro;
using Solnevik.Extensions.Licensing;
using SolnevikHost;
using Xunit;

// The connector's caches are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenraroAddOn.Tests
{
	/// <summary>
	/// RenraroServer started in-process on a free loopback port over a copy of its catalog, and
	/// platforms wired to it by the SolnevikHost stand-in.
	/// </summary>
	public sealed class TestRenraro : IDisposable
	{
		/// <summary>
		/// A new folder per instance keeps one test's catalog edits and cache files away from every
		/// other test.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "renraro-tests-" + Guid.NewGuid().ToString("N"));
		private WebApplication server;

		public TestRenraro(Action<XDocument> editCatalog = null)
		{
			Directory.CreateDirectory(folder);
			CatalogPath = Path.Combine(folder, "catalog.xml");
			var catalog = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "catalog.xml"));
			// The edit is applied before the server starts, so even the first request sees it.
			editCatalog?.Invoke(catalog);
			catalog.Save(CatalogPath);
			server = RenraroServerApp.Start(CatalogPath);
			// Tests derive the image service URL from this by replacing GetData.asmx.
			ServiceUrl = server.Urls.First() + "/Renraro/GetData.asmx";
		}

		public string CatalogPath { get; }

		public string ServiceUrl { get; }

		/// <summary>
		/// Not created here; the connector writes into it, and a test that writes there first
		/// creates it itself.
		/// </summary>
		public string DataFolder => Path.Combine(folder, "data");

		public RenraroConnectionConfiguration Configuration(Action<RenraroConnectionConfiguration> configure = null)
		{
			// Defaults are set first and configure runs after them, so a test can override any of
			// them.
			var configuration = new RenraroConnectionConfiguration { WebServiceUrl = ServiceUrl, User = "renraro", Password = "renraro-secret", IgnoreErpErrors = false };
			configure?.Invoke(configuration);
			return configuration;
		}

		/// <summary>
		/// A platform for the website with the ERP stand-in over erp.xml; unlicensed, as the
		/// platform hands it.
		/// </summary>
		public Platform Platform(Action<RenraroConnectionConfiguration> configure = null, Action<XDocument> editErp = null, string websiteId = "Shop1")
		{
			// erp.xml is loaded anew for each platform, so editErp affects only that platform's
			// ERP.
			var erp = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "erp.xml"));
			editErp?.Invoke(erp);
			return new Platform(DataFolder, websiteId, Configuration(configure), new ErpStandIn(erp));
		}

		public Platform LicensedPlatform(Action<RenraroConnectionConfiguration> configure = null, Action<XDocument> editErp = null, string websiteId = "Shop1")
		{
			var platform = Platform(configure, editErp, websiteId);
			// A Development subscription is enough for the license check to pass.
			platform.Api.LicenseSubscription = new LicenseSubscription(SubscriptionType.Development);
			return platform;
		}

		public void EditCatalog(Action<XDocument> edit)
		{
			// Rewrites the file the running server serves; tests that edit after start depend on
			// the server reading it again.
			var catalog = XDocument.Load(CatalogPath);
			edit(catalog);
			catalog.Save(CatalogPath);
		}

		public static void SetSetting(XDocument catalog, string channel, string name, string value)
		{
			// Single throws unless exactly one channel has the given name.
			var settings = catalog.Root.Element("Channels").Elements("Channel").Single(c => (string)c.Attribute("name") == channel).Element("Settings");
			// Any setting with that name is removed first, so a value replaces it and null only
			// deletes it.
			settings.Elements("Setting").Where(s => (string)s.Element("Name") == name).Remove();
			if (value != null)
			{
				settings.Add(new XElement("Setting", new XElement("Name", name), new XElement("Value", value)));
			}
		}

		public void StopServer()
		{
			// Stopping twice does nothing the second time, because server is null after the first
			// call.
			server?.StopAsync().GetAwaiter().GetResult();
			server = null;
		}

		public void Dispose()
		{
			StopServer();
			// Deletes the whole folder, including the catalog copy and the data folder.
			Directory.Delete(folder, true);
		}

		public static XElement Ids(params string[] ids)
		{
			// With no ids this gives an empty ProductIds element.
			return new XElement("ProductIds", ids.Select(id => new XElement("ProductId", id)));
		}
	}
}
