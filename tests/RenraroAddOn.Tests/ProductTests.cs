/*
 * Covers the product side of the connector through licensed and unlicensed platforms. GetProducts
 * merges Renraro fields into the ERP products and is tested with its options and with ERP errors.
 * The tests also cover field lists, culture fallback, categories by source and the updated-product
 * query. Requests pass through to the ERP when the add-on is unlicensed, unconfigured or asked for
 * an operation it does not handle. Answers are read with XPath through the fields and product
 * helpers, and catalog or ERP data is changed per test through TestRenraro.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Renraro.Connector.Solnevik;
using Xunit;

namespace RenraroAddOn.Tests
{
	public class ProductTests
	{
		/// <summary>
		/// Builds the Fields parameter, one Field element per name.
		/// </summary>
		private static XElement fields(params string[] names)
		{
			return new XElement("Fields", names.Select(n => new XElement("Field", n)));
		}

		private static XElement product(XDocument answer, string id)
		{
			// The product whose Id child equals id, or null if there is none.
			return answer.XPathSelectElement($"/Response/Result/Product[Id='{id}']");
		}

		[Fact]
		public void GetProductsEnrichesTheErpProductsWithTheRenraroFields()
		{
			using var renraro = new TestRenraro();

			// P9 is asked for alongside P1 to show what happens to a product that Renraro adds
			// nothing to.
			var answer = renraro.LicensedPlatform().Execute("GetProducts", TestRenraro.Ids("P1", "P9"), fields("Title", "Colors"));

			Assert.Null(answer.XPathSelectElement("/Response/Error"));
			var chair = product(answer, "P1");
			Assert.Equal("Oak chair", chair.Element("Title").Value);
			Assert.Equal("Oak chair with a curved back", chair.Element("Description").Value);
			// The field name Net Weight is encoded as an XML name, its space becoming _x0020_, and
			// the value uses a comma as the decimal separator rather than invariant formatting.
			Assert.Equal("7,5", chair.Element("Net_x0020_Weight").Value);
			// A multi-valued field becomes one Value element per value.
			Assert.Equal(new[] { "Oak", "Black" }, chair.Element("Colors").Elements("Value").Select(v => v.Value));
			Assert.Equal("Renraro", chair.Element("Source").Value);
			Assert.Equal("C2", chair.Element("CategoryId").Value);
			Assert.Equal("1f0a6c52-3b1e-4c0e-9d53-0b7a61c1a003_en-US_chair-manual.pdf", chair.Element("Manuals").Value);
			// Accessories and Images stay out unless LoadRelatedSkus or
			// AddImageUrlsAsFieldsOnProduct asks for them, as the options test shows.
			Assert.Null(chair.Element("Accessories"));
			Assert.Null(chair.Element("Images"));
			// P9 keeps only Id and Title, so no Renraro field is added to it.
			Assert.Equal(new[] { "Id", "Title" }, product(answer, "P9").Elements().Select(e => e.Name.LocalName));
		}

		[Fact]
		public void GetProductsSentTogetherToANewChannelAllWaitForItsConfiguration()
		{
			using var renraro = new TestRenraro();
			var platform = renraro.LicensedPlatform();
			// Clearing every channel's cache makes all eight parallel requests find Shop1
			// unconfigured at once.
			platform.Context.RenraroInterface.ClearCacheForAllChannels();

			var answers = Enumerable.Range(0, 8).AsParallel().WithDegreeOfParallelism(8)
				.Select(_ => platform.Execute("GetProducts", TestRenraro.Ids("P1"), fields("Title"))).ToList();

			// Every answer must be merged, so no request may go ahead before the channel
			// configuration is loaded.
			Assert.All(answers, answer => Assert.Equal("Oak chair with a curved back", product(answer, "P1").Element("Description").Value));
		}

		[Fact]
		public void GetProductsOptionsAndErpAnswersThatAreNotMerged()
		{
			using var renraro = new TestRenraro();

			var related = renraro.LicensedPlatform(c => c.AddImageUrlsAsFieldsOnProduct = true)
				.Execute("GetProducts", TestRenraro.Ids("P1"), new XElement("LoadRelatedSkus", "true"));
			Assert.Equal("P3", product(related, "P1").Element("Accessories").Value);
			// The image URL carries the file id, width 800 (the ImageWidth that GetConfiguration
			// gives), height 600 and quality 90.
			Assert.Equal(renraro.ServiceUrl.Replace("GetData.asmx", "Image.aspx") + "?id=1f0a6c52-3b1e-4c0e-9d53-0b7a61c1a001&width=800&height=600&quality=90",
				product(related, "P1").Element("Images").Elements("Value").First().Value);

			// Asking for Stock makes the ERP answer with an error here; by default that answer is
			// not merged, so P1 has no Description.
			var erpError = renraro.LicensedPlatform().Execute("GetProducts", TestRenraro.Ids("P1"), fields("Stock"));
			Assert.Null(product(erpError, "P1").Element("Description"));
			Assert.NotNull(erpError.XPathSelectElement("/Response/Error"));

			// IgnoreErpErrors merges anyway and still keeps the ERP error in the answer.
			var ignored = renraro.LicensedPlatform(c => c.IgnoreErpErrors = true).Execute("GetProducts", TestRenraro.Ids("P1"), fields("Stock"));
			Assert.NotNull(product(ignored, "P1").Element("Description"));
			Assert.NotNull(ignored.XPathSelectElement("/Response/Error"));

			// P4 gives an empty Result.
			var none = renraro.LicensedPlatform().Execute("GetProducts", TestRenraro.Ids("P4"));
			Assert.Empty(none.XPathSelectElements("/Response/Result/*"));
		}

		[Fact]
		public void GetEntityFieldsAddsTheRenraroFieldsToTheProductTableOnly()
		{
			using var renraro = new TestRenraro();
			var platform = renraro.LicensedPlatform();

			var productFields = platform.Execute("GetEntityFields", new XElement("Table", "Product")).XPathSelectElements("/Response/Result/Field").ToList();
			var customerFields = platform.Execute("GetEntityFields", new XElement("Table", "Customer"));

			// The Product table lists the fields in this order, with Net Weight typed Number. The
			// Customer table answer equals the ERP's own answer for it.
			Assert.Equal(new[] { "Id", "Title", "Price", "Description", "ProductNumber", "Net Weight", "LaunchDate", "Colors", "Source" }, productFields.Select(f => f.Element("Name").Value));
			Assert.Equal("Number", productFields.Single(f => f.Element("Name").Value == "Net Weight").Element("Type").Value);
			Assert.Equal(platform.Erp.Execute("GetEntityFields", new[] { new XElement("Table", "Customer") }).ToString(), customerFields.ToString());
			var withImageUrls = renraro.LicensedPlatform(c => c.AddImageUrlsAsFieldsOnProduct = true).Execute("GetEntityFields", new XElement("Table", "Product"));
			// AddImageUrlsAsFieldsOnProduct adds an Images field of type String.
			Assert.Equal("String", withImageUrls.XPathSelectElement("/Response/Result/Field[Name='Images']/Type").Value);
		}

		[Fact]
		public void GetSettingsCultureIsUsedWhereTheChannelSetsNone()
		{
			// With both channel culture settings removed, the ERP's DefaultCultureId becomes the
			// culture that is used.
			using var renraro = new TestRenraro(c =>
			{
				TestRenraro.SetSetting(c, "Shop1", "SolnevikDefaultCultureId", null);
				TestRenraro.SetSetting(c, "Shop1", "SolnevikDefaultCultureId_ValueFormatting", null);
			});
			var platform = renraro.LicensedPlatform(editErp: erp => erp.Root.Element("Settings").Element("DefaultCultureId").Value = "da-DK");

			var settings = platform.Execute("GetSettings");
			var answer = platform.Execute("GetProducts", TestRenraro.Ids("P1"));

			Assert.Equal("da-DK", settings.XPathSelectElement("/Response/Result/DefaultCultureId").Value);
			// da-DK formats 7.5 as 7,5 and selects the da-DK variant of the manual.
			Assert.Equal("7,5", product(answer, "P1").Element("Net_x0020_Weight").Value);
			Assert.EndsWith("_da-DK_chair-manual.pdf", product(answer, "P1").Element("Manuals").Value);
		}

		[Fact]
		public void GetProductCategoriesFollowsTheCategoriesSource()
		{
			using var renraro = new TestRenraro();
			// RefreshConfigurationOnEveryCall lets each categoriesFrom call see the source it just
			// wrote.
			var platform = renraro.LicensedPlatform(c => c.RefreshConfigurationOnEveryCall = true);
			XDocument categoriesFrom(string source)
			{
				renraro.EditCatalog(c => TestRenraro.SetSetting(c, "Shop1", "SolnevikCategoriesSource", source));
				return platform.Execute("GetProductCategories");
			}

			var renraroCategories = categoriesFrom("Renraro");
			// Renraro gives C1, C2 and C3 with C2 under C1; ERP gives its own list, whose first
			// category is All products; None gives nothing.
			Assert.Equal(new[] { "C1", "C2", "C3" }, renraroCategories.XPathSelectElements("/Response/Result/Category/Id").Select(e => e.Value));
			Assert.Equal("C1", renraroCategories.XPathSelectElement("/Response/Result/Category[Id='C2']/ParentId").Value);
			Assert.Equal("All products", categoriesFrom("ERP").XPathSelectElement("/Response/Result/Category/Name").Value);
			Assert.Empty(categoriesFrom("None").XPathSelectElements("/Response/Result/*"));
		}

		[Fact]
		public void UpdatedProductsAreTheIdsModifiedBetweenTheShiftedDatesAfterTheLastOne()
		{
			// SolnevikTimeDifference 2 shifts the dates the query uses.
			using var renraro = new TestRenraro(c => TestRenraro.SetSetting(c, "Shop1", "SolnevikTimeDifference", "2"));
			var productsUpdate = renraro.LicensedPlatform().ProductsUpdate;

			// An empty lastProcessedId starts from the beginning and gives P1, P2 and P4 for this
			// window; starting after P2 leaves only P4.
			Assert.Equal(new[] { "P1", "P2", "P4" }, productsUpdate.GetNextUpdatedProductIds("", new DateTime(2026, 11, 1), new DateTime(2026, 11, 10, 10, 30, 0)));
			Assert.Equal(new[] { "P4" }, productsUpdate.GetNextUpdatedProductIds("P2", new DateTime(2026, 11, 1), new DateTime(2026, 11, 30)));

			var culture = CultureInfo.CurrentCulture;
			// The same query under da-DK must give the same ids, so the dates must not depend on
			// the thread culture. The finally block restores the culture for later tests.
			CultureInfo.CurrentCulture = new CultureInfo("da-DK");
			try
			{
				Assert.Equal(new[] { "P4" }, productsUpdate.GetNextUpdatedProductIds("P2", new DateTime(2026, 11, 1), new DateTime(2026, 11, 30)));
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void UpdatedProductsNeedAKeyField()
		{
			// All KeyField mappings are removed from the catalog before the server starts.
			using var renraro = new TestRenraro(c => c.Descendants("Mapping").Where(m => (string)m.Element("OutputKind") == "KeyField").Remove());

			var exception = Assert.Throws<ConnectorException>(() => renraro.LicensedPlatform().ProductsUpdate.GetNextUpdatedProductIds("", new DateTime(2026, 1, 1), new DateTime(2026, 12, 31)));
			Assert.Equal("Shop1", exception.ChannelName);
			// The exception names the channel and the method that failed.
			Assert.Equal(CommerceMethod.GetNextUpdatedProductIds, exception.commerceMethod);
		}

		[Fact]
		public void UnlicensedUnconfiguredOrOtherOperationsGetTheErpAnswer()
		{
			using var renraro = new TestRenraro();
			var products = new[] { TestRenraro.Ids("P1") };
			// Platform() leaves the subscription unset, so the add-on is not licensed.
			var unlicensed = renraro.Platform();
			var erpAnswer = unlicensed.Erp.Execute("GetProducts", products).ToString();

			Assert.Equal(erpAnswer, unlicensed.Execute("GetProducts", TestRenraro.Ids("P1")).ToString());
			// Unlicensed, the updated-product query gives no ids rather than throwing.
			Assert.Empty(unlicensed.ProductsUpdate.GetNextUpdatedProductIds("", new DateTime(2026, 1, 1), new DateTime(2026, 12, 31)));
			// Licensed but with no WebServiceUrl, the request also goes straight to the ERP.
			Assert.Equal(erpAnswer, renraro.LicensedPlatform(c => c.WebServiceUrl = "").Execute("GetProducts", TestRenraro.Ids("P1")).ToString());
			Assert.Equal("The ERP does not handle the operation 'GetOrders'.", renraro.LicensedPlatform().Execute("GetOrders").XPathSelectElement("/Response/Error/Message").Value);
		}

		[Fact]
		public void AdminLoadPackageConfigurationGivesThePurchasedFlag()
		{
			using var renraro = new TestRenraro();
			var platform = renraro.Platform();

			// The admin endpoint answers even when unlicensed. Purchased comes from the package
			// configuration, and its text True is written as a JSON boolean.
			Assert.Equal("{\"Purchased\":false}", platform.Admin("/loadPackageConfiguration"));
			platform.Api.PackageConfiguration = new System.Collections.Generic.Dictionary<string, string> { ["Purchased"] = "True" };
			Assert.Equal("{\"Purchased\":true}", platform.Admin("/loadPackageConfiguration"));
			// Paths the endpoint does not serve are handed on, which Admin reports as null.
			Assert.Null(platform.Admin("/settings"));
		}
	}
}
