/*
 * Checks the connector end to end against an in-process Renraro server. Connection testing and the
 * version text come straight from the configuration. GetConfiguration, RefreshECApiConfiguration,
 * GetSolnevikStores and TestConnection are sent through a licensed platform, and the debug files
 * depend on the log mode. Each test builds its own TestRenraro, so catalog edits and a stopped
 * server touch only that test.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Renraro.Connector.Solnevik;
using Xunit;

namespace RenraroAddOn.Tests
{
	public class ConnectionTests
	{
		[Fact]
		public void TestSaysWhetherRenraroAnswersAndWhatFailed()
		{
			using var renraro = new TestRenraro();

			// A working connection reports success, and its message carries the EC API version
			// 4.2.1 that the server answers with.
			Assert.True(renraro.Configuration().Test(out var message));
			Assert.Contains("4.2.1", message);

			Assert.False(renraro.Configuration(c => c.Password = "wrong").Test(out message));
			Assert.Contains("unauthorized", message, System.StringComparison.OrdinalIgnoreCase);

			// Nothing is expected to listen on loopback port 1, so this hits the connect failure
			// rather than an HTTP error.
			Assert.False(renraro.Configuration(c => c.WebServiceUrl = "http://127.0.0.1:1/Renraro/GetData.asmx").Test(out message));
			Assert.Contains("Could not connect", message);
		}

		[Fact]
		public void VersionNamesTheConnectorAndTheECApi()
		{
			using var renraro = new TestRenraro();

			Assert.Equal("Connector 1.0.0 / EC API 4.2.1", renraro.Configuration().Version);

			// With the server stopped, the connector part of the text stays and the EC API part
			// becomes a dash, with no exception.
			renraro.StopServer();
			Assert.Equal("Connector 1.0.0 / EC API -", renraro.Configuration().Version);
		}

		[Fact]
		public void GetConfigurationGivesTheChannelAndFillsTheCache()
		{
			using var renraro = new TestRenraro();
			var platform = renraro.LicensedPlatform();

			var answer = platform.Execute("GetConfiguration");

			var channel = answer.XPathSelectElement("/Response/Result/Channel[@name='Shop1']");
			// The image service URL is the web service URL with GetData.asmx swapped for
			// Image.aspx, and the key field mapping points at ProductNumber.
			Assert.Equal(renraro.ServiceUrl.Replace("GetData.asmx", "Image.aspx"), channel.XPathSelectElement("Settings/Setting[Name='ImageServiceUrl']/Value").Value);
			Assert.Equal("ProductNumber", channel.XPathSelectElement("Product/Mappings/Mapping[OutputKind='KeyField']/To").Value);
			// Only the Shop1 channel comes back; the Print channel in the catalog is left out.
			Assert.Null(answer.XPathSelectElement("/Response/Result/Channel[@name='Print']"));
			// Answering GetConfiguration also fills the interface cache, so the image width 800
			// can be read with no further request.
			Assert.Equal(800, platform.Context.RenraroInterface.Cache.GetImageWidth("Shop1"));
		}

		[Fact]
		public void RefreshECApiConfigurationReloadsTheCatalog()
		{
			using var renraro = new TestRenraro();
			var platform = renraro.LicensedPlatform();
			platform.Execute("GetConfiguration");
			renraro.EditCatalog(c => TestRenraro.SetSetting(c, "Shop1", "ImageWidth", "1200"));

			// After the catalog edit, a second GetConfiguration still gives the cached 800; only
			// RefreshECApiConfiguration reads the catalog again and gives 1200.
			Assert.Equal("800", platform.Execute("GetConfiguration").XPathSelectElement("//Setting[Name='ImageWidth']/Value").Value);
			Assert.Equal("1200", platform.Execute("RefreshECApiConfiguration").XPathSelectElement("//Setting[Name='ImageWidth']/Value").Value);
		}

		[Fact]
		public void GetSolnevikStoresListsTheSolnevikChannels()
		{
			using var renraro = new TestRenraro();

			var answer = renraro.LicensedPlatform().Execute("GetSolnevikStores");

			Assert.Equal(new[] { "Shop1" }, answer.XPathSelectElements("/Response/Result/Channels/Channel/Name").Select(n => n.Value));
		}

		[Fact]
		public void TestConnectionChecksErpAndRenraro()
		{
			using var renraro = new TestRenraro();
			var downErp = (System.Action<XDocument>)(erp => erp.Root.Add(new XElement("Error", "ERP database offline")));
			Assert.Equal("OK", renraro.LicensedPlatform().Execute("TestConnection").XPathSelectElement("/Response/Result/Status").Value);

			// Both platforms run TestConnection once while the server is still up, so the calls
			// after StopServer go to platforms that have already reached Renraro.
			var platform = renraro.LicensedPlatform(editErp: downErp);
			var onlyErp = renraro.LicensedPlatform(c => c.TestConnectionMode = TestConnectionMode.OnlyErp);
			platform.Execute("TestConnection");
			onlyErp.Execute("TestConnection");
			renraro.StopServer();
			var answer = platform.Execute("TestConnection");

			// With Renraro down and the ERP reporting an error, the connection error is among the
			// messages and the ERP's own error is nested under /Response/Error/Error.
			Assert.Contains(answer.XPathSelectElements("/Response/Error/Message"), m => m.Value.Contains("Connection refused"));
			Assert.Equal("ERP database offline", answer.XPathSelectElement("/Response/Error/Error/Message").Value);
			// OnlyErp mode skips the Renraro check, so the stopped server does not fail it.
			Assert.Equal("OK", onlyErp.Execute("TestConnection").XPathSelectElement("/Response/Result/Status").Value);
		}

		[Fact]
		public void DebugLogModeWritesDebugFilesAndNoneWritesNone()
		{
			using var renraro = new TestRenraro();

			// None runs first, on an empty data folder, so files written by the Debug run below
			// cannot hide a failure here.
			renraro.LicensedPlatform(c => c.LogMode = LogMode.None).Execute("GetConfiguration");
			Assert.Empty(Directory.GetFiles(renraro.DataFolder, "_DEBUG_*"));

			renraro.LicensedPlatform(c => c.LogMode = LogMode.Debug).Execute("GetConfiguration");
			// Debug file names join _DEBUG_, the operation, the request or result kind and the
			// channel; the GetVersion call is logged for AllChannels.
			var request = File.ReadAllText(Path.Combine(renraro.DataFolder, "_DEBUG_GetConfiguration_ECommerceApiRequest_Shop1.xml"));
			Assert.Contains("method=\"GetConfiguration\"", request);
			Assert.True(File.Exists(Path.Combine(renraro.DataFolder, "_DEBUG_GetVersion_ECommerceApiResult_AllChannels.xml")));
		}
	}
}
