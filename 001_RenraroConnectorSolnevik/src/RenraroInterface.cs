/*
 * Routes commerce operations, named by string, to handlers. The handlers combine an ERP result,
 * obtained through a caller-supplied execute delegate, with data read through CommerceData, and
 * return the resulting XML. Each request except TestConnection first runs the image-cache step,
 * which loads the stored cache file once and writes it back after an interval. A handler then
 * usually reads the WebsiteId parameter, makes sure that channel's configuration is cached, logs
 * the request, and fetches or merges results. Channel refresh runs under one lock with a list of
 * initialized channel names and a re-entry flag. Logging and profiling are delegates passed to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using System.Xml.XPath;
using System.IO.Compression;
using Solnevik.Commerce.Renraro;

namespace Renraro.Connector.Solnevik
{
    /// <summary>
    /// One instance holds the per-channel initialization state and the image-cache state that all
    /// requests share, which is why the fields below are guarded by separate locks.
    /// </summary>
    public class RenraroInterface
    {
        /// <summary>
        /// Names of channels whose configuration has been fetched and cached. It is read and
        /// changed only inside channelsInitializedLock, and ClearCacheForAllChannels empties it so
        /// each channel is fetched again on its next request.
        /// </summary>
        private readonly List<string> channelsInitialized = new List<string>();
        /// <summary>
        /// Set while a channel refresh runs. C# locks are re-entrant on the same thread, so the
        /// nested refreshConfigurationIfNeeded calls made by updateVersionOfECApi,
        /// refreshECApiConfiguration and getConfiguration during a refresh get past the lock. They
        /// return at this flag instead of recursing.
        /// </summary>
        private bool initializing;
        private readonly object channelsInitializedLock = new object();
        /// <summary>
        /// Guards the one-time load of the image cache file. imageCacheInitialized is tested before
        /// and after taking this lock, so only the first request does the load.
        /// </summary>
        private readonly object imageCacheInitializeLock = new object();
        private bool imageCacheInitialized;
        /// <summary>
        /// Held while the image cache is written to file. A second writer that cannot take it skips
        /// the write rather than waiting.
        /// </summary>
        private readonly object imageCachePersistLock = new object();
        /// <summary>
        /// UTC time of the last load or write of the image cache. It stays null until the first
        /// load, and while null only a forced write can happen.
        /// </summary>
        private DateTime? lastImageCachePersist;
        /// <summary>
        /// Caller-supplied logger taking the file system, a file name and a message. Image-cache
        /// failures and the public Log method go through it.
        /// </summary>
        private Action<ISolnevikFileSystem, string, string> doLogMethod;
        /// <summary>
        /// Caller-supplied profiler. Each profile call returns a scope that the surrounding using
        /// block ends when the measured step finishes.
        /// </summary>
        private Func<string, IDisposable> doProfileMethod;

        public SolnevikVersion SolnevikVersion { get; private set; }

        public DocumentResourcesInAssembly DocumentResourcesInAssembly { get; private set; }

        public CommerceData CommerceData { get; private set; }
        public QueryUtil QueryUtil { get; private set; }
        public DebugUtil DebugUtil { get; private set; }
        public Cache Cache { get; private set; }

        public IConnectorConfigurationSCC Configuration { get; set; }

        /// <summary>
        /// The helper objects receive this instance, so they can reach back into it. Configuration
        /// is not set here and must be assigned before any request that refreshes a named channel,
        /// because getReasonsToRefreshECApi reads it.
        /// </summary>
        public RenraroInterface(SolnevikVersion solnevikVersion, Action<ISolnevikFileSystem, string, string> doLog, Func<string, IDisposable> doProfile)
        {
            SolnevikVersion = solnevikVersion;
            DocumentResourcesInAssembly = new DocumentResourcesInAssembly();
            CommerceData = new CommerceData(this);
            QueryUtil = new QueryUtil(this);
            DebugUtil = new DebugUtil(this);
            Cache = new Cache();
            doLogMethod = doLog;
            doProfileMethod = doProfile;
        }

        /// <summary>
        /// Bundles the arguments into ExecuteParameters. erpResult carries the raw ERP response
        /// when the chosen handler fetched one, and is null otherwise.
        /// </summary>
        public XDocument ExecuteRequest(string operation, IList<XElement> parameters, InternalExecuteRequestMethod internalExecute, ISolnevikFileSystem solnevikFileSystem, out XDocument erpResult)
        {
            var executeParameters = new ExecuteParameters(operation, parameters, internalExecute, solnevikFileSystem);
            return ExecuteRequest(executeParameters, out erpResult);
        }

        /// <summary>
        /// Dispatches by comparing the operation string with CommerceMethod names. An operation not
        /// matched by any branch returns null, meaning this connector does not handle it.
        /// </summary>
        public XDocument ExecuteRequest(ExecuteParameters ep, out XDocument erpResult)
        {
            erpResult = null;

            // Runs before dispatch. It loads the image cache on first use and writes it once the
            // interval has passed. Its failures are only logged, so the request still proceeds.
            doHandleImageCache(ep);

            if (ep.Operation == CommerceMethod.TestConnection.ToString())
            {
                return testConnection(CommerceMethod.TestConnection, ep, out erpResult);
            }

            if (ep.Operation == CommerceMethod.GetSettings.ToString())
            {
                return getSettings(CommerceMethod.GetSettings, ep, out erpResult);
            }

            // GetEntityFields is handled only when a Table parameter names the Product entity. For
            // any other table, no branch matches and the method returns null.
            if (ep.Operation == CommerceMethod.GetEntityFields.ToString()
                && ep.Parameters.FirstOrDefault(x => x.Name.LocalName == "Table" && x.Value == ECEntity.Product.ToString()) != null)
            {
                return getEntityFields(CommerceMethod.GetEntityFields, ep, out erpResult);
            }

            if (ep.Operation == CommerceMethod.GetProducts.ToString())
            {
                return getProducts(CommerceMethod.GetProducts, ep, out erpResult);
            }

            if (ep.Operation == CommerceMethod.GetProductImages.ToString())
            {
                return getProductImages(CommerceMethod.GetProductImages, ep);
            }

            if (ep.Operation == CommerceMethod.GetProductImageFile.ToString())
            {
                return getProductImageFile(CommerceMethod.GetProductImageFile, ep);
            }

            if (ep.Operation == CommerceMethod.GetAttachmentFile.ToString())
            {
                return getAttachmentFile(CommerceMethod.GetAttachmentFile, ep, out erpResult);
            }

            if (ep.Operation == CommerceMethod.GetProductCategories.ToString())
            {
                return getProductCategories(CommerceMethod.GetProductCategories, ep);
            }

            if (ep.Operation == CommerceMethod.GetRenraroImageCache.ToString())
            {
                return getRenraroImageCache(CommerceMethod.GetRenraroImageCache, ep);
            }

            if (ep.Operation == CommerceMethod.PersistRenraroImageCache.ToString())
            {
                return persistRenraroImageCache(CommerceMethod.PersistRenraroImageCache, ep);
            }

            if (ep.Operation == CommerceMethod.ClearRenraroImageCache.ToString())
            {
                return clearRenraroImageCache(CommerceMethod.ClearRenraroImageCache, ep);
            }

            if (ep.Operation == CommerceMethod.GetRenraroImageCacheFile.ToString())
            {
                return getRenraroImageCacheFile(CommerceMethod.GetRenraroImageCacheFile, ep);
            }

            if (ep.Operation == CommerceMethod.RefreshECApiConfiguration.ToString())
            {
                // These three handlers receive the file system and parameters directly instead of
                // ExecuteParameters, so they never call the ERP delegate.
                return refreshECApiConfiguration(CommerceMethod.RefreshECApiConfiguration, ep.SolnevikFileSystem, getWebSiteId(ep.Parameters));
            }

            if (ep.Operation == CommerceMethod.GetSolnevikStores.ToString())
            {
                return getSolnevikStores(CommerceMethod.GetSolnevikStores, ep.SolnevikFileSystem);
            }

            if (ep.Operation == CommerceMethod.GetConfiguration.ToString())
            {
                return getConfiguration(CommerceMethod.GetConfiguration, ep.SolnevikFileSystem, ep.Parameters);
            }

            return null;
        }

        /// <summary>
        /// Succeeds only when the ERP reports a good test result and, unless TestConnectionMode is
        /// OnlyErp, a Renraro read for the channel completes without throwing. Any failure yields
        /// the error response, built from the ERP result and the Renraro exception if there was
        /// one.
        /// </summary>
        private XDocument testConnection(CommerceMethod commerceMethod, ExecuteParameters ep, out XDocument erpResult)
        {
            using (profile(commerceMethod))
            {
                var channelName = getWebSiteId(ep.Parameters);
                refreshConfigurationIfNeeded(commerceMethod, ep.SolnevikFileSystem, channelName);

                buildAndLogRequestInfo(channelName, commerceMethod, ep.SolnevikFileSystem, ep.Parameters);

                var isTestConnectionResultOk = false;
                erpResult = getErpResult(channelName, commerceMethod, ep);
                // An exception while reading the ERP result counts as a failed test rather than
                // failing the request.
                try
                {
                    isTestConnectionResultOk = SolnevikXDocumentHelper.IsTestConnectionResultOk(erpResult);
                }
                catch (Exception)
                {
                }

                // OnlyErp starts the Renraro part as passed, so the data read below is skipped.
                var testRenraroDataResultOk = Configuration.TestConnectionMode == TestConnectionMode.OnlyErp;
                Exception exception = null;
                if (testRenraroDataResultOk == false)
                {
                    try
                    {
                        CommerceData.GetCommerceData(channelName, commerceMethod, ep.SolnevikFileSystem, null, null);
                        testRenraroDataResultOk = true;
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                    }
                }

                // For example, an ERP check that passes combined with a Renraro read that throws
                // returns the error response carrying that exception.
                return isTestConnectionResultOk && testRenraroDataResultOk
                    ? SolnevikXDocumentBuilder.BuildOperationResultOk(commerceMethod.ToString())
                    : SolnevikXDocumentBuilder.BuildErrorResponseForOperation(commerceMethod.ToString(), erpResult, exception);
            }
        }

        /// <summary>
        /// Returns the ERP settings response unchanged, after also storing it in the cache.
        /// </summary>
        private XDocument getSettings(CommerceMethod commerceMethod, ExecuteParameters ep, out XDocument erpResult)
        {
            using (profile(commerceMethod))
            {
                var channelName = getWebSiteId(ep.Parameters);
                refreshConfigurationIfNeeded(commerceMethod, ep.SolnevikFileSystem, channelName);

                buildAndLogRequestInfo(channelName, commerceMethod, ep.SolnevikFileSystem, ep.Parameters);

                erpResult = getErpResult(channelName, commerceMethod, ep);
                // The settings response is cached independently of the channel, keyed by the Solnevik
                // version.
                Cache.AddOrUpdateChannelIndependentElement(SolnevikVersion, CacheItemType.GetSettings, erpResult);

                return erpResult;
            }
        }

        /// <summary>
        /// Fetches the ERP entity fields and stops with the ERP result if it has errors that are
        /// not ignored. Otherwise it reads Renraro's fields and returns the merge of both
        /// documents.
        /// </summary>
        private XDocument getEntityFields(CommerceMethod commerceMethod, ExecuteParameters ep, out XDocument erpResult)
        {
            using (profile(commerceMethod))
            {
                var channelName = getWebSiteId(ep.Parameters);
                refreshConfigurationIfNeeded(commerceMethod, ep.SolnevikFileSystem, channelName);

                buildAndLogRequestInfo(channelName, commerceMethod, ep.SolnevikFileSystem, ep.Parameters);

                erpResult = getErpResult(channelName, commerceMethod, ep);
                // When errors are ignored or absent, the flow continues and the merge runs on the
                // ERP result as it is.
                if (breakIfErrorsInErpResult(erpResult))
                {
                    return erpResult;
                }

                // create parameters for call to get EntityFields from Renraro
                var parameters = new SolnevikParameters(commerceMethod, ep.Parameters);

                XDocument renraroResult;
                using (profile("Get data from Renraro"))
                {
                    renraroResult = CommerceData.GetCommerceData(channelName, commerceMethod, ep.SolnevikFileSystem, new RenraroFilter(parameters), null);
                }

                using (profile("Merge Erp and Renraro results"))
                {
                    // The merge is itself a CommerceData call, using a dedicated merge method.
                    // Both source documents travel in MergeUsingTwoSourceFiles, and no Renraro
                    // filter is passed.
                    return CommerceData.GetCommerceData(channelName, CommerceMethod.MergeEntityFieldsAndErpEntityFields, ep.SolnevikFileSystem, null, new MergeUsingTwoSourceFiles(CommerceMethod.EmptyCommerceMethod, erpResult, commerceMethod, renraroResult));
                }
            }
        }

        /// <summary>
        /// Uses the same ERP-then-Renraro merge as getEntityFields, but the Renraro read is limited
        /// to the product IDs found in the ERP response.
        /// </summary>
        public XDocument getProducts(CommerceMethod commerceMethod, ExecuteParameters ep, out XDocument erpResult)
        {
            using (profile(commerceMethod))
            {
                var channelName = getWebSiteId(ep.Parameters);
                refreshConfigurationIfNeeded(commerceMethod, ep.SolnevikFileSystem, channelName);

                buildAndLogRequestInfo(channelName, commerceMethod, ep.SolnevikFileSystem, ep.Parameters);

                // create parameters for call to get Products from Renraro
                var parameters = new SolnevikParameters(commerceMethod, ep.Parameters);

                // Mutates ep.Parameters in place, so this must stay after the SolnevikParameters
                // capture above and before getErpResult.
                SolnevikXDocumentHelper.RemoveRenraroFieldsFromParameters(ep.Parameters);

                erpResult = getErpResult(channelName, commerceMethod, ep);
                if (breakIfErrorsInErpResult(erpResult))
                {
                    return erpResult;
                }

                XDocument renraroResult;
                using (profile("Get data from Renraro"))
                {
                    var productIds = SolnevikXDocumentHelper.GetProductIdListFromResponse(erpResult);
                    // An ERP response without product IDs is returned at once, skipping the
                    // Renraro read and the merge.
                    if (productIds.Length == 0)
                    {
                        return erpResult;
                    }
                    // The filter combines the request parameters, captured before the Renraro
                    // fields were removed, with the ERP product IDs.
                    renraroResult = CommerceData.GetCommerceData(channelName, commerceMethod, ep.SolnevikFileSystem, new RenraroFilter(parameters, productIds), null);
                }

                using (profile("Merge Erp and Renraro results"))
                {
                    return CommerceData.GetCommerceData(channelName, CommerceMethod.MergeProductsWithErpProducts, ep.SolnevikFileSystem, null, new MergeUsingTwoSourceFiles(CommerceMethod.EmptyCommerceMethod, erpResult, commerceMethod, renraroResult));
                }
            }
        }

        /// <summary>
        /// The channel's categories source setting picks the path. None returns an empty response
        /// and ERP passes the request to the ERP delegate. Any other value reads categories from
        /// Renraro, filtered by the request parameters.
        /// </summary>
        private XDocument getProductCategories(CommerceMethod commerceMethod, ExecuteParameters ep)
        {
            using (profile(commerceMethod))
            {
                var channelName = getWebSiteId(ep.Parameters);
                refreshConfigurationIfNeeded(commerceMethod, ep.SolnevikFileSystem, channelName);

                switch (Cache.GetSolnevikCategoriesSource(channelName))
                {
                    case SolnevikSourceSettingValue.None:
                        return XmlBuilder.BuildEmptyResponse();
                    case SolnevikSourceSettingValue.ERP:
                        return getErpResult(channelName, commerceMethod, ep);
                }

                var parameters = new SolnevikParameters(commerceMethod, ep.Parameters);
                var renraroFilter = new RenraroFilter(parameters);
                return CommerceData.GetCommerceData(channelName, commerceMethod, ep.SolnevikFileSystem, renraroFilter, null);
            }
        }

        /// <summary>
        /// Images come only from Renraro, for the product IDs listed in the logged request. A
        /// request with no IDs returns an empty response without calling Renraro.
        /// </summary>
        private XDocument getProductImages(CommerceMethod commerceMethod, ExecuteParameters ep)
        {
            using (profile(commerceMethod))
            {
                var channelName = getWebSiteId(ep.Parameters);
                refreshConfigurationIfNeeded(commerceMethod, ep.SolnevikFileSystem, channelName);

                // get list of parameters for the Solnevik method that was actually called
                var requestInfo = buildAndLogRequestInfo(channelName, commerceMethod, ep.SolnevikFileSystem, ep.Parameters);
                // The IDs are read from the built request document, not from ep.Parameters
                // directly.
                var productIdList = SolnevikXDocumentHelper.GetIdListFromRequest(requestInfo);
                if (productIdList.Length == 0)
                {
                    return XmlBuilder.BuildEmptyResponse();
                }

                var parameters = new SolnevikParameters(commerceMethod, ep.Parameters);
                var renraroFilter = new RenraroFilter(parameters, productIdList);
                return CommerceData.GetCommerceData(channelName, commerceMethod, ep.SolnevikFileSystem, renraroFilter, null);
            }
        }

        private XDocument getProductImageFile(CommerceMethod commerceMethod, ExecuteParameters ep)
        {
            using (profile(commerceMethod))
            {
                var channelName = getWebSiteId(ep.Parameters);
                refreshConfigurationIfNeeded(commerceMethod, ep.SolnevikFileSystem, channelName);

                // get list of parameters for the Solnevik method that was actually called
                var requestInfo = buildAndLogRequestInfo(channelName, commerceMethod, ep.SolnevikFileSystem, ep.Parameters);

                var parameters = new SolnevikParameters(commerceMethod, ep.Parameters);
                var renraroFilter = new RenraroFilter(parameters);
                // The Renraro read receives both the filter and the built request document, the
                // latter wrapped in GetProductImageFileCommerceParameters.
                return CommerceData.GetCommerceData(channelName, commerceMethod, ep.SolnevikFileSystem, renraroFilter, new GetProductImageFileCommerceParameters(requestInfo));
            }
        }

        /// <summary>
        /// The channel's attachments setting chooses the source. With the Renraro source, a request
        /// naming a ProductId is served from Renraro; without one, it still falls back to the ERP
        /// below.
        /// </summary>
        private XDocument getAttachmentFile(CommerceMethod commerceMethod, ExecuteParameters ep, out XDocument erpResult)
        {
            using (profile(commerceMethod))
            {
                var channelName = getWebSiteId(ep.Parameters);
                refreshConfigurationIfNeeded(commerceMethod, ep.SolnevikFileSystem, channelName);

                erpResult = null;
                switch (Cache.GetSolnevikAttachmentsSource(channelName))
                {
                    case SolnevikSourceSettingValue.None:
                        return XmlBuilder.BuildEmptyResponse();
                    case SolnevikSourceSettingValue.ERP:
                        erpResult = getErpResult(channelName, commerceMethod, ep);
                        // Returns a new XDocument built from the ERP result, so the returned
                        // document and the erpResult out value are separate objects.
                        return new XDocument(erpResult);
                }

                // get list of parameters for the Solnevik method that was actually called
                var requestInfo = buildAndLogRequestInfo(channelName, commerceMethod, ep.SolnevikFileSystem, ep.Parameters);

                var parameters = new SolnevikParameters(commerceMethod, ep.Parameters);
                var renraroFilter = new RenraroFilter(parameters);

                // An empty or missing ProductId value takes the ERP path further down.
                if (String.IsNullOrEmpty(SolnevikXDocumentHelper.GetParameterValue(requestInfo, "ProductId")) == false)
                {
                    erpResult = null;
                    return CommerceData.GetCommerceData(channelName, commerceMethod, ep.SolnevikFileSystem, renraroFilter, new GetAttachmentFileCommerceParameters(requestInfo));
                }

                erpResult = getErpResult(channelName, commerceMethod, ep);
                return new XDocument(erpResult);
            }
        }

        /// <summary>
        /// Reached directly rather than through ExecuteRequest. It asks Renraro for products
        /// changed in a time window and positioned after lastProcessedId, sorted ascending on the
        /// key field. It returns their IDs and exposes the raw response through resultAsXml.
        /// </summary>
        public IList<string> GetNextUpdatedProductIds(string channelName, CommerceMethod commerceMethod, ISolnevikFileSystem solnevikFileSystem, string lastProcessedId,
            DateTime modifiedAfter, DateTime modifiedBefore, out XDocument resultAsXml)
        {
            using (profile(commerceMethod))
            {
                refreshConfigurationIfNeeded(commerceMethod, solnevikFileSystem, channelName);

                // These elements are built only for the debug log; the query itself uses the
                // RenraroFilter built below.
                var requestInfo = new List<XElement>
                {
                    new XElement("LastProcessedId", lastProcessedId),
                    new XElement("ModifiedAfter", modifiedAfter.ToString(ConnectorConstants.RenraroInvariantDateTimeFormat, CultureInfo.InvariantCulture)),
                    new XElement("ModifiedBefore", modifiedBefore.ToString(ConnectorConstants.RenraroInvariantDateTimeFormat, CultureInfo.InvariantCulture))
                };
                buildAndLogRequestInfo(channelName, commerceMethod, solnevikFileSystem, requestInfo);

                // The first Product mapping flagged as a key field supplies the sort field.
                // Without such a mapping there is no sort field, so the call throws.
                var keyField = Cache.GetMappings(channelName, ECEntity.Product, m => m.IsKeyField).FirstOrDefault();
                if (keyField == null)
                {
                    throw new ConnectorException(channelName, commerceMethod, $"There is no KeyField defined! Such a mapping is necessary to run {commerceMethod}.");
                }

                // Both bounds are shifted by the channel's time difference in hours before
                // filtering. With a difference of 2, a window starting at 10:00 is queried from
                // 12:00. The ascending key order means the last returned ID can serve as
                // lastProcessedId for the next page.
                var hoursTimeDifference = Cache.GetSolnevikTimeDifference(channelName);
                resultAsXml = CommerceData.GetCommerceData(channelName, commerceMethod, solnevikFileSystem, new RenraroFilter(channelName, lastProcessedId, modifiedAfter.AddHours(hoursTimeDifference), modifiedBefore.AddHours(hoursTimeDifference), keyField.To, SortDirection.Asc), null);
                return SolnevikXDocumentHelper.GetProductIdListFromResponse(resultAsXml);
            }
        }

        /// <summary>
        /// Reads image cache entries for the ProductIds in the request. When there is no ProductIds
        /// parameter, getProductIdList gives null, and that null is passed on to the Renraro call.
        /// </summary>
        private XDocument getRenraroImageCache(CommerceMethod commerceMethod, ExecuteParameters ep)
        {
            using (profile(commerceMethod))
            {
                var channelName = getWebSiteId(ep.Parameters);
                refreshConfigurationIfNeeded(commerceMethod, ep.SolnevikFileSystem, channelName);

                buildAndLogRequestInfo(channelName, commerceMethod, ep.SolnevikFileSystem, ep.Parameters);
                var productIdList = getProductIdList(ep.Parameters);

                return CommerceData.GetCommerceData(channelName, commerceMethod, ep.SolnevikFileSystem, null, new RenraroImageCacheCommerceParameters(productIdList));
            }
        }

        /// <summary>
        /// Requests a write of the image cache at once, ignoring the interval. A write exception is
        /// captured and handed to the Renraro call in PersistRenraroImageCacheCommerceParameters
        /// instead of being thrown.
        /// </summary>
        private XDocument persistRenraroImageCache(CommerceMethod commerceMethod, ExecuteParameters ep)
        {
            using (profile(commerceMethod))
            {
                // Runs under the all-channels designator. refreshConfigurationIfNeeded accepts
                // that designator only for methods on its allowed list, and refreshes nothing for
                // it.
                refreshConfigurationIfNeeded(commerceMethod, ep.SolnevikFileSystem, ConnectorConstants.AllChannelsDesignator);
                buildAndLogRequestInfo(ConnectorConstants.AllChannelsDesignator, commerceMethod, ep.SolnevikFileSystem, ep.Parameters);

                Exception exception = null;
                try
                {
                    doPersistImageCacheIfEnabled(ep.SolnevikFileSystem, PersistBehavior.ForcePersist);
                }
                catch (Exception ex)
                {
                    exception = ex;
                }

                return CommerceData.GetCommerceData(ConnectorConstants.AllChannelsDesignator, commerceMethod, ep.SolnevikFileSystem, null, new PersistRenraroImageCacheCommerceParameters(exception));
            }
        }

        /// <summary>
        /// Mirrors getRenraroImageCache with the clear method. It passes the same product list, or
        /// null when there is no ProductIds parameter, to the Renraro call.
        /// </summary>
        private XDocument clearRenraroImageCache(CommerceMethod commerceMethod, ExecuteParameters ep)
        {
            using (profile(commerceMethod))
            {
                var channelName = getWebSiteId(ep.Parameters);
                refreshConfigurationIfNeeded(commerceMethod, ep.SolnevikFileSystem, channelName);

                buildAndLogRequestInfo(channelName, commerceMethod, ep.SolnevikFileSystem, ep.Parameters);
                var productIdList = getProductIdList(ep.Parameters);

                return CommerceData.GetCommerceData(channelName, commerceMethod, ep.SolnevikFileSystem, null, new RenraroImageCacheCommerceParameters(productIdList));
            }
        }

        /// <summary>
        /// Not tied to a channel. The file system and the built request document are both handed to
        /// the Renraro call.
        /// </summary>
        private XDocument getRenraroImageCacheFile(CommerceMethod commerceMethod, ExecuteParameters ep)
        {
            using (profile(commerceMethod))
            {
                refreshConfigurationIfNeeded(commerceMethod, ep.SolnevikFileSystem, ConnectorConstants.AllChannelsDesignator);
                var requestInfo = buildAndLogRequestInfo(ConnectorConstants.AllChannelsDesignator, commerceMethod, ep.SolnevikFileSystem, ep.Parameters);
                return CommerceData.GetCommerceData(ConnectorConstants.AllChannelsDesignator, commerceMethod, ep.SolnevikFileSystem, null, new GetRenraroImageCacheFileCommerceParameters(ep.SolnevikFileSystem, requestInfo));
            }
        }

        /// <summary>
        /// Returns the text of each ProductId child under the first ProductIds parameter. It
        /// returns null when that parameter is absent, and an empty ProductIds element yields an
        /// empty list.
        /// </summary>
        private static List<string> getProductIdList(IList<XElement> parameters)
        {
            var productIdsElement = parameters.FirstOrDefault(x => x.Name.LocalName == "ProductIds");
            if (productIdsElement == null)
            {
                return null;
            }

            var productIdElements = productIdsElement.Elements("ProductId");
            if (productIdElements == null)
            {
                return null;
            }

            return productIdElements.Select(e => e.Value).ToList();
        }

        /// <summary>
        /// Also called from refreshConfigurationIfNeeded, where its own nested refresh check
        /// returns at once because initializing is set.
        /// </summary>
        private XDocument refreshECApiConfiguration(CommerceMethod commerceMethod, ISolnevikFileSystem solnevikFileSystem, string webSiteId)
        {
            using (profile(commerceMethod))
            {
                refreshConfigurationIfNeeded(commerceMethod, solnevikFileSystem, webSiteId);

                return CommerceData.GetCommerceData(webSiteId, commerceMethod, solnevikFileSystem,
                    renraroFilter: null, commerceParameters: null);
            }
        }

        /// <summary>
        /// The ECommerce API version. It stays null until the first channel refresh; after that,
        /// updateVersionOfECApi no longer queries it.
        /// </summary>
        public Version ECApiVersion { get; private set; }

        /// <summary>
        /// Queries the version once and keeps it for the life of the instance. The response must
        /// contain Response/Result/Version with text that System.Version can parse.
        /// </summary>
        private void updateVersionOfECApi(CommerceMethod commerceMethod, ISolnevikFileSystem solnevikFileSystem)
        {
            if (ECApiVersion == null)
            {
                using (profile(commerceMethod))
                {
                    refreshConfigurationIfNeeded(commerceMethod, solnevikFileSystem, ConnectorConstants.AllChannelsDesignator);

                    var executeResult = CommerceData.GetCommerceData(ConnectorConstants.AllChannelsDesignator, commerceMethod, solnevikFileSystem,
                        renraroFilter: null, commerceParameters: null);
                    var versionString = executeResult.XPathSelectElement("Response/Result/Version").Value;

                    ECApiVersion = new Version(versionString);
                }
            }
        }

        /// <summary>
        /// Reads the store list across all channels and writes it to the debug log before returning
        /// it unchanged.
        /// </summary>
        private XDocument getSolnevikStores(CommerceMethod commerceMethod, ISolnevikFileSystem solnevikFileSystem)
        {
            using (profile(commerceMethod))
            {
                refreshConfigurationIfNeeded(commerceMethod, solnevikFileSystem, ConnectorConstants.AllChannelsDesignator);

                var executeResult = CommerceData.GetCommerceData(ConnectorConstants.AllChannelsDesignator, commerceMethod, solnevikFileSystem,
                    renraroFilter: null, commerceParameters: null);

                DebugUtil.DoLogForDebug(solnevikFileSystem, ConnectorConstants.AllChannelsDesignator, commerceMethod, DebugInfoType.ECommerceApiResult, executeResult);

                return executeResult;
            }
        }

        /// <summary>
        /// Reads the channel's configuration from Renraro, filtered by the given parameters.
        /// refreshConfigurationIfNeeded calls it with only a WebsiteId element.
        /// </summary>
        private XDocument getConfiguration(CommerceMethod commerceMethod, ISolnevikFileSystem solnevikFileSystem, IList<XElement> parameters)
        {
            using (profile(commerceMethod))
            {
                var channelName = getWebSiteId(parameters);

                refreshConfigurationIfNeeded(commerceMethod, solnevikFileSystem, channelName);

                var result = CommerceData.GetCommerceData(channelName, commerceMethod, solnevikFileSystem,
                    renraroFilter: new RenraroFilter(new SolnevikParameters(commerceMethod, parameters)),
                    commerceParameters: null);

                DebugUtil.DoLogForDebug(solnevikFileSystem, channelName, commerceMethod, DebugInfoType.ECommerceApiResult, result);

                return result;
            }
        }


        /// <summary>
        /// Builds the request document, named after the method and holding the given parameters,
        /// then logs it. Image and attachment handlers read their parameter values from this
        /// returned document.
        /// </summary>
        private XDocument buildAndLogRequestInfo(string channelName, CommerceMethod commerceMethod, ISolnevikFileSystem solnevikFileSystem, IList<XElement> parameters)
        {
            using (profile("Build Request Info"))
            {
                var requestInfo = XmlBuilder.BuildRequestInfo(commerceMethod.ToString(), parameters);
                DebugUtil.DoLogForDebug(solnevikFileSystem, channelName, commerceMethod, DebugInfoType.SolnevikRequest, requestInfo);
                return requestInfo;
            }
        }

        /// <summary>
        /// Calls the caller-supplied execute delegate with the method and the current
        /// ep.Parameters. Any in-place change to the parameters made before this call, as in
        /// getProducts, therefore reaches the ERP.
        /// </summary>
        private XDocument getErpResult(string channelName, CommerceMethod commerceMethod, ExecuteParameters ep)
        {
            using (profile("Get data from Erp"))
            {
                var erpResult = ep.InternalExecute(commerceMethod, ep.Parameters);
                DebugUtil.DoLogForDebug(ep.SolnevikFileSystem, channelName, commerceMethod, DebugInfoType.ErpResult, erpResult);
                return erpResult;
            }
        }

        /// <summary>
        /// Ensures a named channel's configuration is cached before a handler uses it. An empty
        /// name or the all-channels designator is accepted only for methods in
        /// CommerceMethodsThatMayUseAllChannelsDesignator, and then nothing is refreshed. A named
        /// channel is loaded on its first request, and again whenever getReasonsToRefreshECApi
        /// returns a reason.
        /// </summary>
        private void refreshConfigurationIfNeeded(CommerceMethod commerceMethod, ISolnevikFileSystem solnevikFileSystem, string channelName)
        {
            // One thread at a time: another request waits here until the channel is
            // initialized, instead of passing the re-entry guard below while it is set.
            lock (channelsInitializedLock)
            {
                if (initializing)
                {
                    return;
                }

                if (channelName == ConnectorConstants.AllChannelsDesignator || string.IsNullOrEmpty(channelName))
                {
                    if (ConnectorConstants.CommerceMethodsThatMayUseAllChannelsDesignator.Contains(commerceMethod) == false)
                    {
                        throw new Exception($"CommerceMethod {commerceMethod} must have a WebsiteId supplied (got: '{channelName ?? "(null)"}')");
                    }

                    return;
                }

                // Get the reasons to refresh the ECApi configuration
                var reasons = getReasonsToRefreshECApi(commerceMethod);
                var reasonsString = string.Join(", ", reasons);
                var channelAlreadyInitialized = channelsInitialized.Contains(channelName);
                // For example, a second GetProducts call for an initialized channel, with
                // refresh-on-every-call off, has no reasons and returns below; a GetEntityFields
                // call always refreshes.
                var needsUpdate = channelAlreadyInitialized == false || reasons.Count > 0;
                if (needsUpdate == false)
                {
                    return;
                }

                using (profile($"Getting Connector configuration for WebsiteId {channelName} " +
                               $"(reason: {(channelAlreadyInitialized == false ? "Channel not initialized" : reasonsString)})"))
                {
                    // The flag is cleared in finally, so a failed refresh does not leave it set
                    // and block later refreshes.
                    initializing = true;
                    try
                    {
                        // The version lookup comes first and queries the API only once per
                        // instance.
                        updateVersionOfECApi(CommerceMethod.GetVersion, solnevikFileSystem);
                        if (reasons.Count > 0)
                        {
                            using (profile($"Refreshing ECommerce API for channel {channelName} (reasons: {reasonsString})"))
                            {
                                refreshECApiConfiguration(CommerceMethod.RefreshECApiConfiguration, solnevikFileSystem, channelName);
                            }
                        }

                        using (profile("Getting configuration from ECommerce API and update internal cache"))
                        {
                            var configurationFromECApi = getConfiguration(CommerceMethod.GetConfiguration, solnevikFileSystem, new List<XElement>
                        {
                            new XElement("WebsiteId", channelName)
                        });
                            // The response must contain a Channel element whose name attribute
                            // equals the channel name. Otherwise the refresh throws before the
                            // configuration is cached or the channel is marked as initialized.
                            var channelElement = configurationFromECApi.XPathSelectElement("/Response/Result/Channel[@name='" + channelName + "']");
                            if (channelElement == null)
                            {
                                throw new ConnectorBaseException($"No channel named {channelName} marked with ECommerceSystem '{ECommerceSystem.Solnevik}' found in Renraro.");
                            }
                            Cache.AddOrUpdateChannelDependentElement(CacheItemType.GetConfiguration, channelName, configurationFromECApi);
                        }

                        // The name is recorded only after the configuration is cached, so a
                        // failure above leaves the channel to be tried again on its next request.
                        // The Contains check avoids duplicate entries on forced refreshes.
                        if (channelsInitialized.Contains(channelName) == false)
                        {
                            channelsInitialized.Add(channelName);
                        }
                    }
                    finally
                    {
                        initializing = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns readable reasons for a forced refresh. The list both decides whether a refresh
        /// happens and labels its profiling scope; an empty list means no forced refresh.
        /// </summary>
        private List<string> getReasonsToRefreshECApi(CommerceMethod commerceMethod)
        {
            var reasons = new List<string>();

            // Always refresh if EntityFields is called
            if (commerceMethod == CommerceMethod.GetEntityFields)
            {
                reasons.Add($"{commerceMethod} called");
            }

            // TestConnection is exempt, so testing a connection does not trigger a refresh even
            // with this setting on.
            if (Configuration.RefreshConfigurationOnEveryCall && commerceMethod != CommerceMethod.TestConnection)
            {
                reasons.Add("Refresh on every call enabled");
            }

            return reasons;
        }

        public void ClearCacheForAllChannels()
        {
            // Taking the refresh lock keeps a clear from interleaving with a running refresh.
            // Afterwards every channel is loaded again on its next request.
            lock (channelsInitializedLock)
            {
                channelsInitialized.Clear();
                Cache.ClearForAllChannels();
            }
        }

        private void doHandleImageCache(ExecuteParameters ep)
        {
            if (ep.Operation == CommerceMethod.TestConnection.ToString())
            {
                return;
            }

            using (profile("Image Cache"))
            {
                // Records which step was running, so the logged message tells whether the load or
                // the write failed.
                var phase = "";

                try
                {
                    phase = "Initialization";
                    // Double-checked: the unlocked test skips the lock once loading is done, and
                    // the second test under the lock keeps two concurrent first requests from both
                    // loading the file.
                    if (imageCacheInitialized == false)
                    {
                        lock (imageCacheInitializeLock)
                        {
                            if (imageCacheInitialized == false)
                            {
                                initializeImageCache(ep.SolnevikFileSystem);
                                imageCacheInitialized = true;
                            }
                        }
                    }

                    phase = "Persist";
                    // Writes only if the interval has passed since the last load or write.
                    doPersistImageCacheIfEnabled(ep.SolnevikFileSystem, PersistBehavior.IfIntervalPassed);
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed, so image-cache trouble never fails
                    // the request itself.
                    doLogMethod(ep.SolnevikFileSystem, "", $"Image Cache-handling phase '{phase}' failed with message: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Loads the stored cache into the channel-independent cache, or starts it empty. A file
        /// that throws while loading is copied to a time-stamped backup, and an empty cache is used
        /// in memory instead.
        /// </summary>
        private void initializeImageCache(ISolnevikFileSystem solnevikFileSystem)
        {
            using (profile("Initializing Image Cache from Extension File System"))
            {
                XDocument imageCache;
                try
                {
                    // The stored file is loaded only when the Solnevik version supports the image
                    // cache. Otherwise the cache starts empty, and the file is overwritten on the
                    // next persist.
                    if (solnevikFileSystem.FileExists(ConnectorConstants.ImageCacheFileName) && ImageCache.DoesSolnevikVersionSupportImageCache(SolnevikVersion))
                    {
                        imageCache = solnevikFileSystem.LoadXmlFromFile(ConnectorConstants.ImageCacheFileName);
                    }
                    else
                    {
                        imageCache = XmlBuilder.BuildEmptyResponse();
                    }
                }
                catch (Exception ex)
                {
                    // A load failure is not rethrown; the backup and empty cache below let
                    // initialization complete, so doHandleImageCache still marks the cache as
                    // initialized.
                    doLogMethod(solnevikFileSystem, "", $"Failed to initialize Image Cache. Exception was: {ex}");
                    backupImageCacheFile(solnevikFileSystem);
                    imageCache = XmlBuilder.BuildEmptyResponse();
                }

                Cache.AddOrUpdateChannelIndependentElement(SolnevikVersion, CacheItemType.ImageCache, imageCache);

                // Starts the persist interval at load time, so the first interval-based write
                // comes one full interval later.
                lastImageCachePersist = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Copies the cache file's text to a new file whose name starts with the current UTC time
        /// to the millisecond, so repeated failures produce separate backups. A failure here is
        /// only logged.
        /// </summary>
        private void backupImageCacheFile(ISolnevikFileSystem solnevikFileSystem)
        {
            string phase = "";
            try
            {
                phase = "File Exists";
                if (solnevikFileSystem.FileExists(ConnectorConstants.ImageCacheFileName))
                {
                    phase = "Load From Image Cache";
                    var fileContent = solnevikFileSystem.LoadStringFromFile(ConnectorConstants.ImageCacheFileName);

                    phase = "Save content to backup";
                    var backupFileName = DateTime.UtcNow.ToString("yyyy-MM-dd HH.mm.ss.fff") + " Backup of " + ConnectorConstants.ImageCacheFileName;
                    solnevikFileSystem.SaveStringToFile(backupFileName, fileContent);
                }
            }
            catch (Exception ex)
            {
                doLogMethod(solnevikFileSystem, "", $"Failed to backup Image Cache File. Exception happened in phase '{phase}' and was: {ex}");
            }
        }

        /// <summary>
        /// IfIntervalPassed writes only after the persist interval has elapsed since the last load
        /// or write; ForcePersist writes regardless.
        /// </summary>
        private enum PersistBehavior
        {
            IfIntervalPassed,
            ForcePersist
        }

        private void doPersistImageCacheIfEnabled(ISolnevikFileSystem solnevikFileSystem, PersistBehavior persistBehavior)
        {
            // Writing needs IConnectorConfiguration. If Configuration does not implement it, or is
            // null, nothing is written and no error is raised.
            var imageCacheConfiguration = Configuration as IConnectorConfiguration;
            if (imageCacheConfiguration == null)
            {
                return;
            }

            // With an interval of 300 seconds, a request 301 seconds after the last write persists
            // and one at 299 seconds does not. While lastImageCachePersist is null, only
            // ForcePersist writes.
            var doPersist = persistBehavior == PersistBehavior.ForcePersist || (
                lastImageCachePersist.HasValue &&
                (DateTime.UtcNow - lastImageCachePersist.Value) > TimeSpan.FromSeconds(ConnectorConstants.ImageCachePersistIntervalInSeconds));

            if (doPersist == false)
            {
                return;
            }

            using (profile("Persisting Image Cache from Extension File System"))
            {
                // A write requested before the cache is loaded throws. From doHandleImageCache the
                // exception is logged; from persistRenraroImageCache it is passed into the
                // response.
                if (imageCacheInitialized == false)
                {
                    throw new Exception("Image cache not initialized.");
                }

                // TryEnter does not wait. When another thread is already writing, this call
                // returns without writing and without moving the timestamp.
                if (Monitor.TryEnter(imageCachePersistLock))
                {
                    try
                    {
                        var imageCacheXDocument = Cache.ImageCache_GetCacheContentAsXDocument(ConnectorConstants.AllChannelsDesignator, null, imageCacheConfiguration);
                        solnevikFileSystem.WriteXmlToFile(ConnectorConstants.ImageCacheFileName, imageCacheXDocument);
                        // Updated only after a successful write, so a failed write is retried on a
                        // later request.
                        lastImageCachePersist = DateTime.UtcNow;
                    }
                    finally
                    {
                        Monitor.Exit(imageCachePersistLock);
                    }
                }
            }
        }

        /// <summary>
        /// Only clears the flag. The next ExecuteRequest call other than TestConnection reloads the
        /// file in doHandleImageCache and stores it in the cache again.
        /// </summary>
        public void ForceReloadOfImageCache()
        {
            imageCacheInitialized = false;
        }

        /// <summary>
        /// Uses First, so a request without a WebsiteId parameter throws InvalidOperationException
        /// instead of returning null.
        /// </summary>
        private string getWebSiteId(IList<XElement> parameters)
        {
            return parameters.First(x => x.Name.LocalName == "WebsiteId").Value;
        }

        /// <summary>
        /// True means the caller should return the ERP result as it is. With IgnoreErpErrors set,
        /// errors never stop the flow.
        /// </summary>
        private bool breakIfErrorsInErpResult(XDocument erpResult)
        {
            return !Configuration.IgnoreErpErrors && SolnevikXDocumentHelper.HasErrors(erpResult);
        }

        /// <summary>
        /// Formats the ECommerce API version for display, showing a dash when the version cannot be
        /// read.
        /// </summary>
        public static string GetECVersionAsString(string url, string user, string password)
        {
            if (tryGetECApiVersion(url, user, password, out var version))
            {
                return "EC API " + version;
            }

            return "EC API -";
        }

        public static string GetConnectorVersion()
        {
            return VersionUtil.VersionAsString;
        }

        private static bool tryGetECApiVersion(string webServiceUrl, string user, string password, out string ecVersion)
        {
            return TestRenraroConnection.TestECommerceApiInstalled(webServiceUrl, user, password, out ecVersion);
        }

        /// <summary>
        /// Tests the connection with explicit URL and credentials, independent of any instance or
        /// channel configuration.
        /// </summary>
        public static bool TestConnection(string webServiceUrl, string user, string password, out string message)
        {
            return TestRenraroConnection.TestConnection(webServiceUrl, user, password, out message);
        }

        public void Log(ISolnevikFileSystem solnevikFileSystem, string fileName, string message)
        {
            doLogMethod(solnevikFileSystem, fileName, message);
        }

        /// <summary>
        /// All profiling goes through this method to the constructor's delegate. The overloads
        /// below only build the scope label, such as "Get ErpResult" for a debug info type.
        /// </summary>
        public IDisposable profile(string message)
        {
            return doProfileMethod(message);
        }

        public IDisposable profile(CommerceMethod commerceMethod)
        {
            return profile(commerceMethod.ToString());
        }

        public IDisposable profile(DebugInfoType debugInfoType)
        {
            return profile($"Get {debugInfoType}");
        }
    }
}
