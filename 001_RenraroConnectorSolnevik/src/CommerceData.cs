/*
 * Answers each commerce method for one channel. GetCommerceData dispatches on the method, and most
 * branches build an EC API query, send it through the interface's QueryUtil, and reshape the
 * Response/Result elements into a flat response document. Channel settings such as mappings,
 * culture ids, image service URLs and the image cache state are read from the interface's Cache on
 * each call. File requests decode the requested name into a guid, download the bytes over one
 * shared HttpClient and return them Base64-encoded. The two merge methods run an embedded XSLT
 * over two documents that the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace Renraro.Connector.Solnevik
{
    /// <summary>
    /// The work behind each commerce method: the EC API queries, the answers built from them and
    /// the merges with the ERP's answers.
    /// </summary>
    public class CommerceData
    {
        /// <summary>
        /// One client shared by every instance and call, so connections are reused; only the URL
        /// changes per request.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient();
        private readonly RenraroInterface renraroInterface;

        public CommerceData(RenraroInterface renraroInterface)
        {
            this.renraroInterface = renraroInterface;
        }

        /// <summary>
        /// Read from the interface on each access rather than stored, so whatever cache the
        /// interface holds at call time is used.
        /// </summary>
        private Cache Cache => renraroInterface.Cache;

        /// <summary>
        /// Null when the configuration does not implement IConnectorConfiguration; the image cache
        /// calls receive it as it is.
        /// </summary>
        private IConnectorConfiguration imageCacheConfiguration => renraroInterface.Configuration as IConnectorConfiguration;

        public XDocument GetCommerceData(string channelName, CommerceMethod commerceMethod, ISolnevikFileSystem solnevikFileSystem, RenraroFilter renraroFilter, CommerceParameters commerceParameters)
        {
            // Most EC API builders take a list of channels; every query here asks for just this
            // one.
            var channels = new List<string> { channelName };
            switch (commerceMethod)
            {
                case CommerceMethod.GetVersion:
                    return execute(channelName, commerceMethod, solnevikFileSystem, ECApiMethodBuilder.BuildGetVersion());
                case CommerceMethod.GetSolnevikStores:
                    return execute(channelName, commerceMethod, solnevikFileSystem, ECApiMethodBuilder.BuildGetSolnevikStores());
                case CommerceMethod.TestConnection:
                    // The channel list is queried, and the call fails unless the requested channel
                    // is among the returned names; otherwise the raw channel result is the answer.
                    var channelsResult = execute(channelName, commerceMethod, solnevikFileSystem, ECApiMethodBuilder.BuildGetChannels(channels));
                    if (!ECApiXDocumentHelper.GetChannelsNamesFromECApiResult(channelsResult).Contains(channelName))
                    {
                        throw new ConnectorException(channelName, commerceMethod, "The channel is not found in Renraro.");
                    }
                    return channelsResult;
                case CommerceMethod.GetConfiguration:
                    return execute(channelName, commerceMethod, solnevikFileSystem, ECApiMethodBuilder.BuildGetConfiguration(channels, ECommerceSystem.Solnevik));
                case CommerceMethod.RefreshECApiConfiguration:
                    return execute(channelName, commerceMethod, solnevikFileSystem, ECApiMethodBuilder.BuildGetConfiguration(channels, ECommerceSystem.Solnevik, RefreshKind.Refresh));
                case CommerceMethod.GetEntityFields:
                    return getEntityFields(channelName);
                case CommerceMethod.GetProducts:
                    return getProducts(channelName, commerceMethod, solnevikFileSystem, renraroFilter);
                case CommerceMethod.MergeProductsWithErpProducts:
                case CommerceMethod.MergeEntityFieldsAndErpEntityFields:
                    // Both merges share one path, and the stylesheet is picked by the method name;
                    // the parameters must be a MergeUsingTwoSourceFiles or the cast throws
                    // InvalidCastException.
                    return merge(commerceMethod, (MergeUsingTwoSourceFiles)commerceParameters);
                case CommerceMethod.GetProductCategories:
                    return getProductCategories(channelName, commerceMethod, solnevikFileSystem);
                case CommerceMethod.GetNextUpdatedProductIds:
                    return getNextUpdatedProductIds(channelName, commerceMethod, solnevikFileSystem, renraroFilter);
                case CommerceMethod.GetProductImages:
                    return getProductImages(channelName, commerceMethod, solnevikFileSystem, renraroFilter);
                case CommerceMethod.GetProductImageFile:
                    return getProductImageFile(channelName, commerceMethod, ((GetProductImageFileCommerceParameters)commerceParameters).RequestInfo);
                case CommerceMethod.GetAttachmentFile:
                    return getAttachmentFile(channelName, commerceMethod, ((GetAttachmentFileCommerceParameters)commerceParameters).RequestInfo);
                case CommerceMethod.GetRenraroImageCache:
                    // The image cache methods hand straight to the Cache with the product id list
                    // from the parameters.
                    return Cache.ImageCache_GetCacheContentAsXDocument(channelName, ((RenraroImageCacheCommerceParameters)commerceParameters).ProductIdList, imageCacheConfiguration);
                case CommerceMethod.ClearRenraroImageCache:
                    return Cache.ImageCache_ClearImageCache(channelName, ((RenraroImageCacheCommerceParameters)commerceParameters).ProductIdList, imageCacheConfiguration);
                case CommerceMethod.PersistRenraroImageCache:
                    // Persisting is done outside this class; this branch only reports the outcome:
                    // OK when no exception was passed, otherwise an error response carrying it.
                    var exception = ((PersistRenraroImageCacheCommerceParameters)commerceParameters).Exception;
                    return exception == null
                        ? SolnevikXDocumentBuilder.BuildOperationResultOk(commerceMethod.ToString())
                        : SolnevikXDocumentBuilder.BuildErrorResponseForOperation(commerceMethod.ToString(), null, exception);
                case CommerceMethod.GetRenraroImageCacheFile:
                    return getRenraroImageCacheFile(commerceMethod, ((GetRenraroImageCacheFileCommerceParameters)commerceParameters).SolnevikFileSystem);
                default:
                    // Members with no case, such as EmptyCommerceMethod and GetSettings, end up
                    // here.
                    throw new ConnectorBaseException($"CommerceMethod {commerceMethod} is not handled by CommerceData.");
            }
        }

        /// <summary>
        /// Every EC API call in this class goes through here, so each one is logged and
        /// error-checked by QueryUtil.
        /// </summary>
        private XDocument execute(string channelName, CommerceMethod commerceMethod, ISolnevikFileSystem solnevikFileSystem, XDocument query)
        {
            return renraroInterface.QueryUtil.Execute(channelName, commerceMethod, solnevikFileSystem, query);
        }

        private XDocument getEntityFields(string channelName)
        {
            // When image URLs are added as product fields, image mappings are listed as fields
            // too, typed String because their value is a URL.
            var addImageUrls = renraroInterface.Configuration.AddImageUrlsAsFieldsOnProduct;
            var fields = Cache.GetMappings(channelName, ECEntity.Product, m => m.IsFieldOrKeyField || (addImageUrls && m.IsImage))
                .Select(m => new XElement("Field",
                    new XElement("Name", m.To),
                    new XElement("Type", m.IsImage ? ECTypeSimplified.String : m.TypeSimplified)));
            return XmlBuilder.BuildEmptyResponse(fields);
        }

        private XDocument getProducts(string channelName, CommerceMethod commerceMethod, ISolnevikFileSystem solnevikFileSystem, RenraroFilter renraroFilter)
        {
            // All product mappings, in cache order; this order sets the order of the fields on
            // each product.
            var mappings = Cache.GetMappings(channelName, ECEntity.Product, m => true);
            // Unless LoadRelatedSKUs is exactly true (null counts as false), the To names of
            // related-product mappings are passed as excludeMappings; null means no exclusion.
            var excludeMappings = renraroFilter.LoadRelatedSKUs == true ? null : mappings.Where(m => m.IsRelatedProduct).Select(m => m.To).ToList();
            var ecResult = execute(channelName, commerceMethod, solnevikFileSystem,
                ECApiMethodBuilder.BuildGetProducts(new List<string> { channelName }, renraroFilter.FilterIdList?.ToList(), excludeMappings: excludeMappings));

            var addImageUrls = renraroInterface.Configuration.AddImageUrlsAsFieldsOnProduct;
            // Two culture ids: the FieldNaming one goes into attachment names, and the
            // ValueFormatting one decides how numbers and dates are written.
            var fieldNamingCultureId = Cache.GetSolnevikDefaultCultureId(channelName, SolnevikDefaultCultureKind.FieldNaming);
            var valueCulture = getCulture(Cache.GetSolnevikDefaultCultureId(channelName, SolnevikDefaultCultureKind.ValueFormatting));

            var products = new List<XElement>();
            // Products keep the order of the EC API result.
            foreach (var ecProduct in ecResult.XPathSelectElements("/Response/Result/Product"))
            {
                // A product with no id attribute gets an empty Id.
                var product = new XElement("Product", new XElement("Id", ecProduct.GetAttributeAsStringDefault("id", "")));
                foreach (var mapping in mappings)
                {
                    // Outputs match when their name attribute equals the mapping's To; a product
                    // can hold several elements with that name, and each contributes values.
                    var outputs = ecProduct.Elements().Where(e => e.GetAttributeAsStringDefault("name", null) == mapping.To).ToList();
                    List<string> values;
                    // A mapping with no matching output adds no element, and image mappings are
                    // skipped unless AddImageUrlsAsFieldsOnProduct is set.
                    if (outputs.Count == 0 || (mapping.IsImage && !addImageUrls))
                    {
                        continue;
                    }
                    if (mapping.IsImage)
                    {
                        // Image values are image service URLs built from each output's id.
                        values = outputs.Select(o => getImageUrl(channelName, o.GetAttributeAsStringDefault("id", ""))).ToList();
                    }
                    else if (mapping.IsAttachment)
                    {
                        // Attachment values take the form {id}_{cultureId}_{fileName}; for
                        // example, id a1, culture en-US and file spec.pdf give a1_en-US_spec.pdf.
                        values = outputs.Select(o => $"{o.GetAttributeAsStringDefault("id", "")}_{fieldNamingCultureId}_{o.GetAttributeAsStringDefault("fileName", "")}").ToList();
                    }
                    else
                    {
                        // An output with Value children gives one value per child; otherwise its
                        // own text is the single value. Each value is then formatted according to
                        // the mapping's type.
                        values = outputs.SelectMany(o => o.Elements("Value").Any() ? o.Elements("Value").Select(v => v.Value) : new[] { o.Value })
                            .Select(v => formatValue(v, mapping.TypeSimplified, valueCulture)).ToList();
                    }

                    // Mapping names may hold characters that are not valid in XML names, so they
                    // are encoded; for example, "Net weight" becomes Net_x0020_weight.
                    var field = new XElement(XmlConvert.EncodeLocalName(mapping.To));
                    // Each matched output yields at least one value. A single value becomes the
                    // element's text, and several become Value children.
                    if (values.Count == 1)
                    {
                        field.Value = values[0];
                    }
                    else
                    {
                        field.Add(values.Select(v => new XElement("Value", v)));
                    }
                    product.Add(field);
                }
                products.Add(product);
            }
            return XmlBuilder.BuildEmptyResponse(products);
        }

        private static CultureInfo getCulture(string cultureId)
        {
            // A null or empty id means invariant; an unknown id makes GetCultureInfo throw
            // CultureNotFoundException.
            return string.IsNullOrEmpty(cultureId) ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo(cultureId);
        }

        /// <summary>
        /// Numbers and dates come from the EC API in invariant form and go out in the channel's
        /// culture; other text is kept.
        /// </summary>
        private static string formatValue(string value, ECTypeSimplified type, CultureInfo culture)
        {
            // Only numbers that parse under the invariant culture are reformatted; with de-DE,
            // "1234.5" becomes "1234,5". Anything that fails to parse falls through and is
            // returned as given.
            if (type == ECTypeSimplified.Number && decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var number))
            {
                return number.ToString(culture);
            }
            // Dates must match RenraroInvariantDateTimeFormat exactly; ToString(culture) then
            // writes them with that culture's short date and long time patterns.
            if (type == ECTypeSimplified.Date && DateTime.TryParseExact(value, ConnectorConstants.RenraroInvariantDateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
            {
                return date.ToString(culture);
            }
            return value;
        }

        private string getImageUrl(string channelName, string imageId)
        {
            var parameters = Cache.GetImageServiceUrlParameters(channelName);
            // For example, image id g1, width 200 and height 100 give
            // {serviceUrl}?id=g1&width=200&height=100; "&" plus the extra parameters is appended
            // only when any are set.
            return $"{Cache.GetImageServiceUrl(channelName)}?id={imageId}&width={Cache.GetImageWidth(channelName)}&height={Cache.GetImageHeight(channelName)}"
                + (string.IsNullOrEmpty(parameters) ? "" : "&" + parameters);
        }

        /// <summary>
        /// Runs the engine stylesheet named by the method over both documents, wrapped as
        /// Sources/Source in their order.
        /// </summary>
        private XDocument merge(CommerceMethod commerceMethod, MergeUsingTwoSourceFiles sources)
        {
            // Each Source holds one document's root under a method attribute naming its origin, so
            // the stylesheet can tell them apart; the first document comes first.
            var input = new XDocument(new XElement("Sources",
                new XElement("Source", new XAttribute("method", sources.FirstMethod), sources.FirstDocument.Root),
                new XElement("Source", new XAttribute("method", sources.SecondMethod), sources.SecondDocument.Root)));

            var transform = new XslCompiledTransform();
            // The stylesheet is the engine document named after the method, such as
            // MergeProductsWithErpProducts.xslt, and it is loaded and compiled on every call.
            using (var reader = renraroInterface.DocumentResourcesInAssembly.GetEngineDocument($"{commerceMethod}.xslt").CreateReader())
            {
                transform.Load(reader);
            }
            var output = new XDocument();
            using (var writer = output.CreateWriter())
            {
                // The writer fills the new document, and the content is complete only once the
                // writer is disposed at the end of the using block.
                transform.Transform(input.CreateNavigator(), writer);
            }
            return output;
        }

        private XDocument getProductCategories(string channelName, CommerceMethod commerceMethod, ISolnevikFileSystem solnevikFileSystem)
        {
            var ecResult = execute(channelName, commerceMethod, solnevikFileSystem, ECApiMethodBuilder.BuildGetCategories(new List<string> { channelName }));
            // Each Category keeps its id, parentId and Name, with an empty string for any that is
            // missing; the order follows the EC API result.
            return XmlBuilder.BuildEmptyResponse(ecResult.XPathSelectElements("/Response/Result/Category").Select(c => new XElement("Category",
                new XElement("Id", c.GetAttributeAsStringDefault("id", "")),
                new XElement("ParentId", c.GetAttributeAsStringDefault("parentId", "")),
                new XElement("Name", c.GetChildAsStringDefault("Name", "")))));
        }

        /// <summary>
        /// The ids of the products modified within the filter's dates, in the EC API's order, after
        /// the last processed id.
        /// </summary>
        private XDocument getNextUpdatedProductIds(string channelName, CommerceMethod commerceMethod, ISolnevikFileSystem solnevikFileSystem, RenraroFilter renraroFilter)
        {
            // The key field mappings go into the query together with the filter's date range and
            // sort field.
            var keyFields = Cache.GetMappings(channelName, ECEntity.Product, m => m.IsKeyField);
            var ecResult = execute(channelName, commerceMethod, solnevikFileSystem,
                ECApiMethodBuilder.BuildGetProductsModified(new List<string> { channelName }, renraroFilter.FromDateTime, renraroFilter.ToDateTime, keyFields, renraroFilter.SortFieldName));
            // Only ids that sort after LastProcessedId by ordinal comparison pass; for example,
            // with P002, P003 is kept while P001 and P002 itself are dropped. A null or empty
            // LastProcessedId keeps all ids.
            var ids = ecResult.XPathSelectElements("/Response/Result/Product").Select(p => p.GetAttributeAsStringDefault("id", ""))
                .Where(id => string.IsNullOrEmpty(renraroFilter.LastProcessedId) || string.CompareOrdinal(id, renraroFilter.LastProcessedId) > 0);
            return XmlBuilder.BuildEmptyResponse(ids.Select(id => new XElement("Product", new XElement("Id", id))));
        }

        /// <summary>
        /// One Image per image of the products, except those the image cache holds alive.
        /// </summary>
        private XDocument getProductImages(string channelName, CommerceMethod commerceMethod, ISolnevikFileSystem solnevikFileSystem, RenraroFilter renraroFilter)
        {
            var imageMappings = Cache.GetMappings(channelName, ECEntity.Product, m => m.IsImage);
            var ecResult = execute(channelName, commerceMethod, solnevikFileSystem,
                ECApiMethodBuilder.BuildGetProducts_FetchImages(new List<string> { channelName }, renraroFilter.FilterIdList?.ToList(), imageMappings));
            // Image names use the FieldNaming culture id in the {id}_{cultureId}_{fileName} form,
            // and the image cache is checked with this name.
            var cultureId = Cache.GetSolnevikDefaultCultureId(channelName, SolnevikDefaultCultureKind.FieldNaming);
            var captionTemplate = Cache.GetSolnevikCaptionTemplate(channelName);

            var images = new List<XElement>();
            foreach (var ecProduct in ecResult.XPathSelectElements("/Response/Result/Product"))
            {
                var productId = ecProduct.GetAttributeAsStringDefault("id", "");
                // Every Image child of a product is a candidate, checked against the cache with an
                // empty variant id.
                foreach (var ecImage in ecProduct.Elements("Image"))
                {
                    var fileName = ecImage.GetAttributeAsStringDefault("fileName", "");
                    var name = $"{ecImage.GetAttributeAsStringDefault("id", "")}_{cultureId}_{fileName}";
                    // Images the cache reports as present for this product are left out of the
                    // list.
                    if (Cache.ImageCache_IsImageInCache(channelName, productId, "", name, imageCacheConfiguration))
                    {
                        continue;
                    }
                    // Caption is added only when a template is set, with {ProductId} and
                    // {FileName} replaced; "{ProductId} - {FileName}" with product 42 and a.jpg
                    // gives "42 - a.jpg". The null child is ignored.
                    images.Add(new XElement("Image",
                        new XElement("ProductId", productId),
                        new XElement("VariantId", ""),
                        new XElement("Name", name),
                        string.IsNullOrEmpty(captionTemplate) ? null : new XElement("Caption", captionTemplate.Replace("{ProductId}", productId).Replace("{FileName}", fileName)),
                        new XElement("Modified", ecImage.GetAttributeAsStringDefault("modified", ""))));
                }
            }
            return XmlBuilder.BuildEmptyResponse(images);
        }

        private XDocument getProductImageFile(string channelName, CommerceMethod commerceMethod, XDocument requestInfo)
        {
            var productId = SolnevikXDocumentHelper.GetParameterValue(requestInfo, "ProductId");
            // VariantId is optional and becomes empty when absent; it is passed to the cache entry
            // made below.
            var variantId = SolnevikXDocumentHelper.GetParameterValue(requestInfo, "VariantId") ?? "";
            var encodedFileName = SolnevikXDocumentHelper.GetParameterValue(requestInfo, "FileName");
            // The decoded guid is sent to the image service as the image id, and fileName is the
            // name returned with the data.
            var fileGuid = decodeFileName(channelName, commerceMethod, encodedFileName, out var fileName);

            // httpGet throws on an error status before anything is read or cached.
            using (var response = httpGet(getImageUrl(channelName, fileGuid)))
            {
                var mediaType = response.Content.Headers.ContentType?.MediaType;
                // When the channel lets the EC API pick the format, the extension becomes the
                // subtype of the response media type, with jpeg written as jpg; for example,
                // photo.png served as image/jpeg becomes photo.jpg. Otherwise the decoded name is
                // kept.
                if (Cache.GetSolnevikImageFormatSelector(channelName) == SolnevikImageFormatSelector.UseECommerceAPI && mediaType != null && mediaType.Contains("/"))
                {
                    var extension = mediaType.Substring(mediaType.IndexOf('/') + 1);
                    fileName = Path.GetFileNameWithoutExtension(fileName) + "." + (extension == "jpeg" ? "jpg" : extension);
                }
                // The response is built before the cache entry, so a failed read leaves the cache
                // unchanged.
                var result = buildFileResponse(fileName, response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
                // The cache entry uses the name exactly as requested, not the decoded or renamed
                // one.
                Cache.ImageCache_CacheImage(channelName, productId, variantId, encodedFileName, imageCacheConfiguration);
                return result;
            }
        }

        private XDocument getAttachmentFile(string channelName, CommerceMethod commerceMethod, XDocument requestInfo)
        {
            var fileGuid = decodeFileName(channelName, commerceMethod, SolnevikXDocumentHelper.GetParameterValue(requestInfo, "FileName"), out var fileName);
            // Attachments come from the channel's file service by guid alone, with no size
            // parameters and no cache entry.
            using (var response = httpGet($"{Cache.GetFileServiceUrl(channelName)}?id={fileGuid}"))
            {
                return buildFileResponse(fileName, response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
            }
        }

        /// <summary>
        /// The file's guid; fileName falls back to the guid when the name holds none.
        /// </summary>
        private static string decodeFileName(string channelName, CommerceMethod commerceMethod, string encodedFileName, out string fileName)
        {
            // A null name is decoded as empty. A name that does not decode throws a
            // ConnectorException naming the channel and method, and the second decoded part is not
            // used.
            if (!ImageAndAttachmentNameUtil.DecodeFileName(encodedFileName ?? "", out var fileGuid, out _, out fileName))
            {
                throw new ConnectorException(channelName, commerceMethod, $"'{encodedFileName}' is not a Renraro file name.");
            }
            // When the decoded name holds no file name, the guid is used as the name.
            fileName = fileName ?? fileGuid;
            return fileGuid;
        }

        private static HttpResponseMessage httpGet(string url)
        {
            // Blocks until the response arrives, and any non-success status throws
            // HttpRequestException, so callers only receive successful responses, which they must
            // dispose.
            var response = httpClient.GetAsync(url).GetAwaiter().GetResult();
            response.EnsureSuccessStatusCode();
            return response;
        }

        private XDocument getRenraroImageCacheFile(CommerceMethod commerceMethod, ISolnevikFileSystem solnevikFileSystem)
        {
            // A missing cache file is reported as an error response rather than thrown.
            if (!solnevikFileSystem.FileExists(ConnectorConstants.ImageCacheFileName))
            {
                return SolnevikXDocumentBuilder.BuildErrorResponseForOperation(commerceMethod.ToString(), null,
                    new ConnectorBaseException($"There is no {ConnectorConstants.ImageCacheFileName} in the data files."));
            }
            // The file is read as text and re-encoded as UTF-8 before it is Base64-encoded.
            return buildFileResponse(ConnectorConstants.ImageCacheFileName, Encoding.UTF8.GetBytes(solnevikFileSystem.LoadStringFromFile(ConnectorConstants.ImageCacheFileName)));
        }

        private static XDocument buildFileResponse(string fileName, byte[] data)
        {
            // Every file answer is one File element with the name and the Base64 bytes; for
            // example, the bytes of "abc" become "YWJj".
            return XmlBuilder.BuildEmptyResponse(new[] { new XElement("File", new XElement("Name", fileName), new XElement("Data", Convert.ToBase64String(data))) });
        }
    }
}
