/*
 * Exercises the image and attachment operations of a licensed platform against the in-process
 * Renraro server. It covers listing product images, fetching image and attachment files, and the
 * image cache, which leaves out images already sent until it is cleared or an entry expires. It
 * also covers listing, clearing, persisting and reloading that cache. The helpers build the
 * ProductId and FileName parameters and read the expected file data straight from the test's
 * catalog copy.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;
using Xunit;

namespace RenraroAddOn.Tests
{
	public class ImageTests
	{
		/// <summary>
		/// The part before the first underscore is the catalog file id that catalogFile looks up;
		/// answers name the file by its last part, chair.tif here.
		/// </summary>
		private const string chairImage = "1f0a6c52-3b1e-4c0e-9d53-0b7a61c1a001_en-US_chair.tif";
		private const string backImage = "1f0a6c52-3b1e-4c0e-9d53-0b7a61c1a002_en-US_chair_back.png";

		/// <summary>
		/// The Name of each Image in the answer, in document order.
		/// </summary>
		private static string[] imageNames(XDocument answer)
		{
			return answer.XPathSelectElements("/Response/Result/Image/Name").Select(n => n.Value).ToArray();
		}

		private static XElement[] imageFile(string productId, string fileName)
		{
			return new[] { new XElement("ProductId", productId), new XElement("FileName", fileName) };
		}

		/// <summary>
		/// Reads the catalog copy the server serves, so an answer's Data can be compared with what
		/// the catalog holds for that id.
		/// </summary>
		private static string catalogFile(TestRenraro renraro, string id)
		{
			return XDocument.Load(renraro.CatalogPath).XPathSelectElement($"/Catalog/Files/File[@id='{id}']").Value;
		}

		[Fact]
		public void GetProductImagesNamesEachImageOfTheProducts()
		{
			using var renraro = new TestRenraro();
			var platform = renraro.LicensedPlatform();

			var answer = platform.Execute("GetProductImages", TestRenraro.Ids("P1", "P2"));

			// P1 has the chair image and P2 the back image, in that order; the caption joins the
			// product id and the plain file name.
			Assert.Equal(new[] { chairImage, backImage }, imageNames(answer));
			var image = answer.XPathSelectElement("/Response/Result/Image");
			Assert.Equal("P1", image.Element("ProductId").Value);
			Assert.Equal("P1: chair.tif", image.Element("Caption").Value);
			Assert.Equal("2026-11-02T09:00:00", image.Element("Modified").Value);
			// An empty ProductIds list gives an empty Result rather than an error.
			Assert.Empty(platform.Execute("GetProductImages", TestRenraro.Ids()).XPathSelectElements("/Response/Result/*"));
		}

		[Fact]
		public void ImageCacheLeavesOutImagesSentAndAliveUntilClearedOrExpired()
		{
			using var renraro = new TestRenraro();
			Directory.CreateDirectory(renraro.DataFolder);
			// The cache file is written into the data folder before the platform is created,
			// holding the back image for P1 with a UTC time 20 hours ago.
			new XDocument(new XElement("Response", new XElement("Result", new XElement("Channel", new XAttribute("name", "Shop1"), new XElement("Images",
				new XElement("Image", new XAttribute("datetime", DateTime.UtcNow.AddHours(-20).ToString("yyyy-MM-ddTHH:mm:ss")),
					new XElement("ProductId", "P1"), new XElement("VariantId", ""), new XElement("ImageName", backImage)))))))
				.Save(Path.Combine(renraro.DataFolder, "RenraroImageCache.xml"));
			var platform = renraro.LicensedPlatform(c => c.ImageCacheEnabled = true);

			// Fetching the chair file puts it into the cache, so the listing below leaves it out.
			// The back image is still listed although the preloaded file named it, which the test
			// takes as that 20-hour-old entry having expired.
			platform.Execute("GetProductImageFile", imageFile("P1", chairImage));
			Assert.Equal(new[] { backImage }, imageNames(platform.Execute("GetProductImages", TestRenraro.Ids("P1"))));

			// Clearing P1 removes its entries, so both images are listed again.
			platform.Execute("ClearRenraroImageCache", TestRenraro.Ids("P1"));
			Assert.Equal(new[] { chairImage, backImage }, imageNames(platform.Execute("GetProductImages", TestRenraro.Ids("P1"))));
		}

		[Fact]
		public void GetProductImageFileGivesTheImageNamedByTheFormatSelectorAndCachesIt()
		{
			using var renraro = new TestRenraro();
			// RefreshConfigurationOnEveryCall lets the catalog edit below take effect without a
			// RefreshECApiConfiguration call.
			var platform = renraro.LicensedPlatform(c => { c.ImageCacheEnabled = true; c.RefreshConfigurationOnEveryCall = true; });

			var file = platform.Execute("GetProductImageFile", imageFile("P1", chairImage)).XPathSelectElement("/Response/Result/File");
			// Under the catalog's own format selector the tif comes back named chair.png, while
			// Data is still exactly the catalog content.
			Assert.Equal("chair.png", file.Element("Name").Value);
			Assert.Equal(catalogFile(renraro, "1f0a6c52-3b1e-4c0e-9d53-0b7a61c1a001"), file.Element("Data").Value);
			Assert.Equal(chairImage, platform.Execute("GetRenraroImageCache").XPathSelectElement("//Channel[@name='Shop1']/Images/Image/ImageName").Value);

			renraro.EditCatalog(c => TestRenraro.SetSetting(c, "Shop1", "SolnevikImageFormatSelector", "UseOriginalFileType"));
			// With UseOriginalFileType the original extension is kept.
			Assert.Equal("chair.tif", platform.Execute("GetProductImageFile", imageFile("P1", chairImage)).XPathSelectElement("//File/Name").Value);
		}

		[Fact]
		public void GetAttachmentFileComesFromRenraroForAProductAndFollowsTheSource()
		{
			using var renraro = new TestRenraro();
			var platform = renraro.LicensedPlatform(c => c.RefreshConfigurationOnEveryCall = true);

			// The attachment for P1 comes from Renraro, named without its id and culture prefix.
			var manual = platform.Execute("GetAttachmentFile", imageFile("P1", "1f0a6c52-3b1e-4c0e-9d53-0b7a61c1a003_en-US_chair-manual.pdf")).XPathSelectElement("//File");
			Assert.Equal("chair-manual.pdf", manual.Element("Name").Value);
			Assert.Equal(catalogFile(renraro, "1f0a6c52-3b1e-4c0e-9d53-0b7a61c1a003"), manual.Element("Data").Value);
			// A request without a ProductId still answers with a terms.txt file, and that answer
			// is the reference for the ERP source below.
			var terms = platform.Execute("GetAttachmentFile", new XElement("FileName", "terms.txt"));
			Assert.Equal("terms.txt", terms.XPathSelectElement("//File/Name").Value);

			renraro.EditCatalog(c => TestRenraro.SetSetting(c, "Shop1", "SolnevikAttachmentsSource", "ERP"));
			// With the source set to ERP, asking for terms.txt for P1 gives exactly the
			// product-less answer; with None the Result is empty.
			Assert.Equal(terms.ToString(), platform.Execute("GetAttachmentFile", imageFile("P1", "terms.txt")).ToString());
			renraro.EditCatalog(c => TestRenraro.SetSetting(c, "Shop1", "SolnevikAttachmentsSource", "None"));
			Assert.Empty(platform.Execute("GetAttachmentFile", imageFile("P1", "terms.txt")).XPathSelectElements("/Response/Result/*"));
		}

		[Fact]
		public void ImageCacheIsListedClearedPersistedAndLoadedByANewContext()
		{
			using var renraro = new TestRenraro();
			var platform = renraro.LicensedPlatform(c => c.ImageCacheEnabled = true);
			// Before anything is persisted, asking for the cache file answers with an error.
			Assert.NotNull(platform.Execute("GetRenraroImageCacheFile").XPathSelectElement("/Response/Error/Message"));
			platform.Execute("GetProductImageFile", imageFile("P1", chairImage));
			platform.Execute("GetProductImageFile", imageFile("P3", backImage));

			// Filtering by product lists only P1's entry, and clearing P3 answers with the entries
			// it removed.
			Assert.Equal(new[] { "P1" }, platform.Execute("GetRenraroImageCache", TestRenraro.Ids("P1")).XPathSelectElements("//Image/ProductId").Select(e => e.Value));
			Assert.Equal(new[] { "P3" }, platform.Execute("ClearRenraroImageCache", TestRenraro.Ids("P3")).XPathSelectElements("//Image/ProductId").Select(e => e.Value));
			Assert.Equal("OK", platform.Execute("PersistRenraroImageCache").XPathSelectElement("/Response/Result/Status").Value);

			var file = platform.Execute("GetRenraroImageCacheFile").XPathSelectElement("/Response/Result/File");
			Assert.Equal("RenraroImageCache.xml", file.Element("Name").Value);
			// The file comes back as base64 of UTF-8 XML that still names the chair image.
			Assert.Contains(chairImage, Encoding.UTF8.GetString(Convert.FromBase64String(file.Element("Data").Value)));

			// A new platform loads the persisted file on start, so it sees P1 but not the cleared
			// P3.
			var newPlatform = renraro.LicensedPlatform(c => c.ImageCacheEnabled = true);
			Assert.Equal(new[] { "P1" }, newPlatform.Execute("GetRenraroImageCache").XPathSelectElements("//Image/ProductId").Select(e => e.Value));
		}
	}
}
