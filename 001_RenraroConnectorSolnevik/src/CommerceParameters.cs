/*
 * Parameter objects for the commerce methods that need more than the channel and filter.
 * GetCommerceData casts its CommerceParameters argument to the type that matches the method, so a
 * mismatched type throws on the cast. Each property is set only by its constructor and then only
 * read.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Renraro.Connector.Solnevik
{
    /// <summary>
    /// What a commerce method needs beyond the filter.
    /// </summary>
    public abstract class CommerceParameters
    {
    }

    /// <summary>
    /// Carries the request info built from the Solnevik call's parameters.
    /// </summary>
    public abstract class RequestInfoCommerceParameters : CommerceParameters
    {
        public XDocument RequestInfo { get; private set; }

        protected RequestInfoCommerceParameters(XDocument requestInfo)
        {
            RequestInfo = requestInfo;
        }
    }

    /// <summary>
    /// Two documents, each with the method that made it, for a merge stylesheet.
    /// </summary>
    public class MergeUsingTwoSourceFiles : CommerceParameters
    {
        /// <summary>
        /// Each method value becomes the method attribute of its Source element in the merge input,
        /// and first and second keep that order there.
        /// </summary>
        public CommerceMethod FirstMethod { get; private set; }
        public XDocument FirstDocument { get; private set; }
        public CommerceMethod SecondMethod { get; private set; }
        public XDocument SecondDocument { get; private set; }

        public MergeUsingTwoSourceFiles(CommerceMethod firstMethod, XDocument firstDocument, CommerceMethod secondMethod, XDocument secondDocument)
        {
            FirstMethod = firstMethod;
            FirstDocument = firstDocument;
            SecondMethod = secondMethod;
            SecondDocument = secondDocument;
        }
    }

    public class GetProductImageFileCommerceParameters : RequestInfoCommerceParameters
    {
        public GetProductImageFileCommerceParameters(XDocument requestInfo) : base(requestInfo)
        {
        }
    }

    public class GetAttachmentFileCommerceParameters : RequestInfoCommerceParameters
    {
        public GetAttachmentFileCommerceParameters(XDocument requestInfo) : base(requestInfo)
        {
        }
    }

    public class RenraroImageCacheCommerceParameters : CommerceParameters
    {
        /// <summary>
        /// Passed unchanged to the image cache read and clear calls.
        /// </summary>
        public List<string> ProductIdList { get; private set; }

        public RenraroImageCacheCommerceParameters(List<string> productIdList)
        {
            ProductIdList = productIdList;
        }
    }

    public class PersistRenraroImageCacheCommerceParameters : CommerceParameters
    {
        /// <summary>
        /// Null means the persist succeeded; any exception makes GetCommerceData return an error
        /// response that carries it.
        /// </summary>
        public Exception Exception { get; private set; }

        public PersistRenraroImageCacheCommerceParameters(Exception exception)
        {
            Exception = exception;
        }
    }

    public class GetRenraroImageCacheFileCommerceParameters : RequestInfoCommerceParameters
    {
        /// <summary>
        /// The file store from which the image cache file is read and returned.
        /// </summary>
        public ISolnevikFileSystem SolnevikFileSystem { get; private set; }

        public GetRenraroImageCacheFileCommerceParameters(ISolnevikFileSystem solnevikFileSystem, XDocument requestInfo) : base(requestInfo)
        {
            SolnevikFileSystem = solnevikFileSystem;
        }
    }
}
