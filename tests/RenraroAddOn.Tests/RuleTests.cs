/*
 * Unit tests for the connector's building blocks, run without a server. They cover enum parsing,
 * the mapping and setting stores fed with a minimal configuration answer, the error answer
 * builder, the embedded stylesheets and the license check. The configuration helper wraps the
 * given Setting and Mapping XML in a GetConfiguration-shaped answer for channel Shop1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Renraro.Connector.Solnevik;
using Solnevik.Extensions;
using Solnevik.Extensions.Licensing;
using Xunit;

namespace RenraroAddOn.Tests
{
	public class RuleTests
	{
		private static XDocument configuration(string settings, string mappings)
		{
			return XDocument.Parse($"<Response><Result><Channel name='Shop1'><Settings>{settings}</Settings><Product><Mappings>{mappings}</Mappings></Product></Channel></Result></Response>");
		}

		[Fact]
		public void ToEnumGivesTheDefaultForEmptyOrUnknownTextAndIgnoresCase()
		{
			// Empty or unknown text falls back to Renraro, and matching ignores case.
			Assert.Equal(SolnevikSourceSettingValue.Renraro, Util.ToEnum<SolnevikSourceSettingValue>(""));
			Assert.Equal(SolnevikSourceSettingValue.Renraro, Util.ToEnum<SolnevikSourceSettingValue>("Elsewhere"));
			Assert.Equal(SolnevikSourceSettingValue.ERP, Util.ToEnum<SolnevikSourceSettingValue>("erp"));
		}

		[Fact]
		public void ECMappingsRefuseAnUnknownOutputKind()
		{
			var document = configuration("", "<Mapping><From>ItemNo</From><To>Id</To><OutputKind>Banner</OutputKind><ExpressionType>FeatureName</ExpressionType></Mapping>");

			// An OutputKind outside the known kinds is refused with a message that names it.
			var exception = Assert.Throws<ConnectorBaseException>(() => new ECMappings().AddOrUpdateChannel("Shop1", document));
			Assert.Contains("Banner", exception.Message);
		}

		[Fact]
		public void AConfigurationWithoutTheChannelIsRefusedAndTheChannelKeepsItsMappingsAndSettings()
		{
			var mappings = new ECMappings();
			var settings = new ECSettings();
			// Both stores first get a valid configuration, so the test can check that the refused
			// update below leaves it untouched.
			mappings.AddOrUpdateChannel("Shop1", configuration("<Setting><Name>ImageWidth</Name><Value>300</Value></Setting>", "<Mapping><From>ItemNo</From><To>Id</To><OutputKind>KeyField</OutputKind><ExpressionType>FeatureName</ExpressionType></Mapping>"));
			settings.AddOrUpdateChannel("Shop1", configuration("<Setting><Name>ImageWidth</Name><Value>300</Value></Setting>", ""));
			var otherChannel = XDocument.Parse("<Response><Result><Channel name='Print'/></Result></Response>");

			// An answer without the Shop1 channel is refused by both stores.
			Assert.Throws<ConnectorBaseException>(() => mappings.AddOrUpdateChannel("Shop1", otherChannel));
			Assert.Throws<ConnectorBaseException>(() => settings.AddOrUpdateChannel("Shop1", otherChannel));
			// Shop1 keeps its key field mapping and ImageWidth 300, not the default 1024.
			Assert.Equal("Id", mappings.GetMappings("Shop1", ECEntity.Product, m => m.IsKeyField).Single().To);
			Assert.Equal(300, settings.GetSettingValueAsInt("Shop1", ECSettingName.ImageWidth, 1024));
		}

		[Fact]
		public void ECSettingsFallBackToTheDefaultForAnUnparsableNumber()
		{
			var settings = new ECSettings();
			settings.AddOrUpdateChannel("Shop1", configuration("<Setting><Name>ImageWidth</Name><Value>wide</Value></Setting><Setting><Name>ImageHeight</Name><Value>300</Value></Setting>", ""));

			// wide cannot be parsed, so the given default 1024 comes back; 300 parses normally.
			Assert.Equal(1024, settings.GetSettingValueAsInt("Shop1", ECSettingName.ImageWidth, 1024));
			Assert.Equal(300, settings.GetSettingValueAsInt("Shop1", ECSettingName.ImageHeight, 1024));
		}

		[Fact]
		public void ErrorAnswerCarriesEveryInnerMessageAndTheErpError()
		{
			var erpResult = XDocument.Parse("<Response><Error><Message>ERP is down</Message></Error></Response>");
			var exception = new ConnectorBaseException("outer", new InvalidOperationException("inner"));

			var answer = SolnevikXDocumentBuilder.BuildErrorResponseForOperation("TestConnection", erpResult, exception);

			Assert.Equal("TestConnection", answer.XPathSelectElement("/Response/Error/Operation").Value);
			// Messages run from the outer exception inward, one per exception, and the ERP
			// answer's error is nested under the connector's.
			Assert.Equal(new[] { "outer", "inner" }, answer.XPathSelectElements("/Response/Error/Message").Select(m => m.Value));
			Assert.Equal("ERP is down", answer.XPathSelectElement("/Response/Error/Error/Message").Value);
		}

		[Fact]
		public void EngineStylesheetsAreEmbeddedAndAMissingOneIsRefused()
		{
			var resources = new DocumentResourcesInAssembly();

			// The stylesheet is read from the assembly's embedded resources; an unknown name
			// throws DocumentResourceException.
			Assert.Equal("stylesheet", resources.GetEngineDocument("MergeProductsWithErpProducts.xslt").Root.Name.LocalName);
			Assert.Throws<DocumentResourceException>(() => resources.GetEngineDocument("Missing.xslt"));
		}

		[Fact]
		public void LicenseIsEnabledForDevelopmentOrPurchasedProductionOnly()
		{
			var api = new SolnevikApi(System.IO.Path.GetTempPath(), "Shop1");
			// With no package configuration and no subscription, the license is off.
			Assert.False(new LicenseApi(api).IsEnabled());

			api.PackageConfiguration = new Dictionary<string, string> { ["Purchased"] = "true" };
			// A Purchased value of true in the package configuration turns it on.
			Assert.True(new LicenseApi(api).IsEnabled());

			api.PackageConfiguration = new Dictionary<string, string>();
			api.LicenseSubscription = new LicenseSubscription(SubscriptionType.Development);
			// An empty package configuration with a Development subscription is also enabled.
			Assert.True(new LicenseApi(api).IsEnabled());
		}
	}
}
