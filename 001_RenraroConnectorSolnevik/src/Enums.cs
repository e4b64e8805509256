/*
 * Enumerations naming the connector's methods, EC API entities and outputs, channel settings and
 * modes. Several are used by name as well as by value: CommerceMethod names choose merge
 * stylesheets and label log files, and DebugInfoType names also go into log file names.
 */
namespace Renraro.Connector.Solnevik
{
    /// <summary>
    /// The operations the connector handles: the Solnevik operations, the connector's own ones and
    /// the two merges.
    /// </summary>
    public enum CommerceMethod
    {
        /// <summary>
        /// As the first member it is the default, so an unset CommerceMethod is
        /// EmptyCommerceMethod, which GetCommerceData rejects.
        /// </summary>
        EmptyCommerceMethod,
        TestConnection,
        GetSettings,
        GetEntityFields,
        GetProducts,
        GetProductImages,
        GetProductImageFile,
        GetAttachmentFile,
        GetProductCategories,
        GetNextUpdatedProductIds,
        GetRenraroImageCache,
        PersistRenraroImageCache,
        ClearRenraroImageCache,
        GetRenraroImageCacheFile,
        RefreshECApiConfiguration,
        GetSolnevikStores,
        GetConfiguration,
        GetVersion,
        MergeProductsWithErpProducts,
        MergeEntityFieldsAndErpEntityFields
    }

    public enum ECEntity { Unknown, Product }

    public enum ECOutputKind { Unknown, KeyField, Field, RelatedCategory, RelatedProduct, Image, Attachment }

    public enum ECExpressionType { Unknown, FeatureName, Expression }

    /// <summary>
    /// String is the default; image mappings are reported as String in entity fields whatever their
    /// mapped type.
    /// </summary>
    public enum ECTypeSimplified { String, Number, Date }

    public enum FixedFrom { None, Id, Modified }

    /// <summary>
    /// The channel settings of the EC API configuration that the connector reads.
    /// </summary>
    public enum ECSettingName
    {
        ImageWidth,
        ImageHeight,
        ImageServiceUrl,
        ImageServiceUrlParameters,
        FileServiceUrl,
        SolnevikDefaultCultureId,
        SolnevikDefaultCultureId_FieldNaming,
        SolnevikDefaultCultureId_ValueFormatting,
        SolnevikTimeDifference,
        SolnevikCaptionTemplate,
        SolnevikImageFormatSelector
    }

    public enum SolnevikSourceSettingName { SolnevikCategoriesSource, SolnevikAttachmentsSource }

    /// <summary>
    /// Renraro comes first, so an unset source reads the catalog.
    /// </summary>
    public enum SolnevikSourceSettingValue { Renraro, ERP, None }

    public enum SolnevikSettingName { DefaultCultureId }

    public enum SolnevikDefaultCultureKind { FieldNaming, ValueFormatting }

    /// <summary>
    /// UseECommerceAPI is the default value; with it, image file names take their extension from
    /// the image service's media type.
    /// </summary>
    public enum SolnevikImageFormatSelector { UseECommerceAPI, UseOriginalFileType }

    public enum SortDirection { Asc, Desc }

    public enum CacheItemType { GetSettings, GetConfiguration, ImageCache }

    /// <summary>
    /// The member name goes into each debug log file name.
    /// </summary>
    public enum DebugInfoType { SolnevikRequest, ErpResult, ECommerceApiRequest, ECommerceApiResult }

    public enum RefreshKind { DoNotRefresh, Refresh }

    public enum BinaryOutputKind { Id, Url }

    public enum ECommerceSystem { Solnevik }

    public enum ECommerceApiMethod { GetVersion, GetChannels, GetConfiguration, GetCategories, GetProducts }

    public enum TestConnectionMode { TestConnectionBasedOnSales, OnlyErp }

    public enum LogMode { None, Debug, Trace }

    public enum SolnevikVersion
    {
        Solnevik930,
        V4_0,
        /// <summary>
        /// Latest shares the value of V4_0, so the two compare equal.
        /// </summary>
        Latest = V4_0
    }
}
