#pragma warning disable 1591

namespace ServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://renraro.com/", ConfigurationName="ServiceReference.GetDataSoap")]
    public interface GetDataSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renraro.com/ExecuteQuery", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference.ExecuteQueryResponse> ExecuteQueryAsync(ServiceReference.ExecuteQueryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renraro.com/GetFilterAsHtml", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference.GetFilterAsHtmlResponse> GetFilterAsHtmlAsync(ServiceReference.GetFilterAsHtmlRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renraro.com/GetFilterAsXml", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference.GetFilterAsXmlResponse> GetFilterAsXmlAsync(ServiceReference.GetFilterAsXmlRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renraro.com/CalcImageScale", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference.CalcImageScaleResponse> CalcImageScaleAsync(ServiceReference.CalcImageScaleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renraro.com/FilterValuesToUrlQueryPart", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference.FilterValuesToUrlQueryPartResponse> FilterValuesToUrlQueryPartAsync(ServiceReference.FilterValuesToUrlQueryPartRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renraro.com/XmlSubmitToUrlQueryPart", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference.XmlSubmitToUrlQueryPartResponse> XmlSubmitToUrlQueryPartAsync(ServiceReference.XmlSubmitToUrlQueryPartRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renraro.com/ShortFormToXmlWhereClause", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference.ShortFormToXmlWhereClauseResponse> ShortFormToXmlWhereClauseAsync(ServiceReference.ShortFormToXmlWhereClauseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renraro.com/GetLanguages", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference.GetLanguagesResponse> GetLanguagesAsync(ServiceReference.GetLanguagesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renraro.com/GetSelectableFeatures", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference.GetSelectableFeaturesResponse> GetSelectableFeaturesAsync(ServiceReference.GetSelectableFeaturesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://renraro.com/GetTypesUsedBy", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference.GetTypesUsedByResponse> GetTypesUsedByAsync(ServiceReference.GetTypesUsedByRequest request);
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ExecuteQueryRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ExecuteQuery", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.ExecuteQueryRequestBody Body;
        public ExecuteQueryRequest() {
        }
        public ExecuteQueryRequest(ServiceReference.ExecuteQueryRequestBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class ExecuteQueryRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string query;
        public ExecuteQueryRequestBody() {
        }
        public ExecuteQueryRequestBody(string query) {
            this.query = query;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ExecuteQueryResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ExecuteQueryResponse", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.ExecuteQueryResponseBody Body;
        public ExecuteQueryResponse() {
        }
        public ExecuteQueryResponse(ServiceReference.ExecuteQueryResponseBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class ExecuteQueryResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ExecuteQueryResult;
        public ExecuteQueryResponseBody() {
        }
        public ExecuteQueryResponseBody(string ExecuteQueryResult) {
            this.ExecuteQueryResult = ExecuteQueryResult;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetFilterAsHtmlRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetFilterAsHtml", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.GetFilterAsHtmlRequestBody Body;
        public GetFilterAsHtmlRequest() {
        }
        public GetFilterAsHtmlRequest(ServiceReference.GetFilterAsHtmlRequestBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class GetFilterAsHtmlRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string filterID;
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string searchFeature;
        public GetFilterAsHtmlRequestBody() {
        }
        public GetFilterAsHtmlRequestBody(string filterID, string searchFeature) {
            this.filterID = filterID;
            this.searchFeature = searchFeature;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetFilterAsHtmlResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetFilterAsHtmlResponse", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.GetFilterAsHtmlResponseBody Body;
        public GetFilterAsHtmlResponse() {
        }
        public GetFilterAsHtmlResponse(ServiceReference.GetFilterAsHtmlResponseBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class GetFilterAsHtmlResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetFilterAsHtmlResult;
        public GetFilterAsHtmlResponseBody() {
        }
        public GetFilterAsHtmlResponseBody(string GetFilterAsHtmlResult) {
            this.GetFilterAsHtmlResult = GetFilterAsHtmlResult;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetFilterAsXmlRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetFilterAsXml", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.GetFilterAsXmlRequestBody Body;
        public GetFilterAsXmlRequest() {
        }
        public GetFilterAsXmlRequest(ServiceReference.GetFilterAsXmlRequestBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class GetFilterAsXmlRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string filterID;
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string searchFeature;
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string language;
        public GetFilterAsXmlRequestBody() {
        }
        public GetFilterAsXmlRequestBody(string filterID, string searchFeature, string language) {
            this.filterID = filterID;
            this.searchFeature = searchFeature;
            this.language = language;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetFilterAsXmlResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetFilterAsXmlResponse", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.GetFilterAsXmlResponseBody Body;
        public GetFilterAsXmlResponse() {
        }
        public GetFilterAsXmlResponse(ServiceReference.GetFilterAsXmlResponseBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class GetFilterAsXmlResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetFilterAsXmlResult;
        public GetFilterAsXmlResponseBody() {
        }
        public GetFilterAsXmlResponseBody(string GetFilterAsXmlResult) {
            this.GetFilterAsXmlResult = GetFilterAsXmlResult;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class CalcImageScaleRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="CalcImageScale", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.CalcImageScaleRequestBody Body;
        public CalcImageScaleRequest() {
        }
        public CalcImageScaleRequest(ServiceReference.CalcImageScaleRequestBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class CalcImageScaleRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int maxWidth;
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int maxHeight;
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public ServiceReference.ArrayOfGuid imageIDs;
        public CalcImageScaleRequestBody() {
        }
        public CalcImageScaleRequestBody(int maxWidth, int maxHeight, ServiceReference.ArrayOfGuid imageIDs) {
            this.maxWidth = maxWidth;
            this.maxHeight = maxHeight;
            this.imageIDs = imageIDs;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class CalcImageScaleResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="CalcImageScaleResponse", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.CalcImageScaleResponseBody Body;
        public CalcImageScaleResponse() {
        }
        public CalcImageScaleResponse(ServiceReference.CalcImageScaleResponseBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class CalcImageScaleResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string CalcImageScaleResult;
        public CalcImageScaleResponseBody() {
        }
        public CalcImageScaleResponseBody(string CalcImageScaleResult) {
            this.CalcImageScaleResult = CalcImageScaleResult;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class FilterValuesToUrlQueryPartRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="FilterValuesToUrlQueryPart", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.FilterValuesToUrlQueryPartRequestBody Body;
        public FilterValuesToUrlQueryPartRequest() {
        }
        public FilterValuesToUrlQueryPartRequest(ServiceReference.FilterValuesToUrlQueryPartRequestBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class FilterValuesToUrlQueryPartRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string formNamesAndValuesXml;
        public FilterValuesToUrlQueryPartRequestBody() {
        }
        public FilterValuesToUrlQueryPartRequestBody(string formNamesAndValuesXml) {
            this.formNamesAndValuesXml = formNamesAndValuesXml;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class FilterValuesToUrlQueryPartResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="FilterValuesToUrlQueryPartResponse", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.FilterValuesToUrlQueryPartResponseBody Body;
        public FilterValuesToUrlQueryPartResponse() {
        }
        public FilterValuesToUrlQueryPartResponse(ServiceReference.FilterValuesToUrlQueryPartResponseBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class FilterValuesToUrlQueryPartResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string FilterValuesToUrlQueryPartResult;
        public FilterValuesToUrlQueryPartResponseBody() {
        }
        public FilterValuesToUrlQueryPartResponseBody(string FilterValuesToUrlQueryPartResult) {
            this.FilterValuesToUrlQueryPartResult = FilterValuesToUrlQueryPartResult;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class XmlSubmitToUrlQueryPartRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="XmlSubmitToUrlQueryPart", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.XmlSubmitToUrlQueryPartRequestBody Body;
        public XmlSubmitToUrlQueryPartRequest() {
        }
        public XmlSubmitToUrlQueryPartRequest(ServiceReference.XmlSubmitToUrlQueryPartRequestBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class XmlSubmitToUrlQueryPartRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string xmlSubmit;
        public XmlSubmitToUrlQueryPartRequestBody() {
        }
        public XmlSubmitToUrlQueryPartRequestBody(string xmlSubmit) {
            this.xmlSubmit = xmlSubmit;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class XmlSubmitToUrlQueryPartResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="XmlSubmitToUrlQueryPartResponse", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.XmlSubmitToUrlQueryPartResponseBody Body;
        public XmlSubmitToUrlQueryPartResponse() {
        }
        public XmlSubmitToUrlQueryPartResponse(ServiceReference.XmlSubmitToUrlQueryPartResponseBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class XmlSubmitToUrlQueryPartResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string XmlSubmitToUrlQueryPartResult;
        public XmlSubmitToUrlQueryPartResponseBody() {
        }
        public XmlSubmitToUrlQueryPartResponseBody(string XmlSubmitToUrlQueryPartResult) {
            this.XmlSubmitToUrlQueryPartResult = XmlSubmitToUrlQueryPartResult;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ShortFormToXmlWhereClauseRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ShortFormToXmlWhereClause", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.ShortFormToXmlWhereClauseRequestBody Body;
        public ShortFormToXmlWhereClauseRequest() {
        }
        public ShortFormToXmlWhereClauseRequest(ServiceReference.ShortFormToXmlWhereClauseRequestBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class ShortFormToXmlWhereClauseRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string shortFormQuery;
        public ShortFormToXmlWhereClauseRequestBody() {
        }
        public ShortFormToXmlWhereClauseRequestBody(string shortFormQuery) {
            this.shortFormQuery = shortFormQuery;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ShortFormToXmlWhereClauseResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ShortFormToXmlWhereClauseResponse", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.ShortFormToXmlWhereClauseResponseBody Body;
        public ShortFormToXmlWhereClauseResponse() {
        }
        public ShortFormToXmlWhereClauseResponse(ServiceReference.ShortFormToXmlWhereClauseResponseBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class ShortFormToXmlWhereClauseResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ShortFormToXmlWhereClauseResult;
        public ShortFormToXmlWhereClauseResponseBody() {
        }
        public ShortFormToXmlWhereClauseResponseBody(string ShortFormToXmlWhereClauseResult) {
            this.ShortFormToXmlWhereClauseResult = ShortFormToXmlWhereClauseResult;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetLanguagesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetLanguages", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.GetLanguagesRequestBody Body;
        public GetLanguagesRequest() {
        }
        public GetLanguagesRequest(ServiceReference.GetLanguagesRequestBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class GetLanguagesRequestBody {
        public GetLanguagesRequestBody() {
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetLanguagesResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetLanguagesResponse", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.GetLanguagesResponseBody Body;
        public GetLanguagesResponse() {
        }
        public GetLanguagesResponse(ServiceReference.GetLanguagesResponseBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class GetLanguagesResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetLanguagesResult;
        public GetLanguagesResponseBody() {
        }
        public GetLanguagesResponseBody(string GetLanguagesResult) {
            this.GetLanguagesResult = GetLanguagesResult;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetSelectableFeaturesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetSelectableFeatures", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.GetSelectableFeaturesRequestBody Body;
        public GetSelectableFeaturesRequest() {
        }
        public GetSelectableFeaturesRequest(ServiceReference.GetSelectableFeaturesRequestBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class GetSelectableFeaturesRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string language;
        public GetSelectableFeaturesRequestBody() {
        }
        public GetSelectableFeaturesRequestBody(string language) {
            this.language = language;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetSelectableFeaturesResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetSelectableFeaturesResponse", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.GetSelectableFeaturesResponseBody Body;
        public GetSelectableFeaturesResponse() {
        }
        public GetSelectableFeaturesResponse(ServiceReference.GetSelectableFeaturesResponseBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class GetSelectableFeaturesResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetSelectableFeaturesResult;
        public GetSelectableFeaturesResponseBody() {
        }
        public GetSelectableFeaturesResponseBody(string GetSelectableFeaturesResult) {
            this.GetSelectableFeaturesResult = GetSelectableFeaturesResult;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetTypesUsedByRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetTypesUsedBy", Namespace="http://renraro.com/", Order=0)]
        public ServiceReference.GetTypesUsedByRequestBody Body;
        public GetTypesUsedByRequest() {
        }
        public GetTypesUsedByRequest(ServiceReference.GetTypesUsedByRequestBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class GetTypesUsedByRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ServiceReference.ArrayOfInt itemIDs;
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string language;
        public GetTypesUsedByRequestBody() {
        }
        public GetTypesUsedByRequestBody(ServiceReference.ArrayOfInt itemIDs, string language) {
            this.itemIDs = itemIDs;
            this.language = language;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfGuid", Namespace="http://renraro.com/", ItemName="guid")]
    public class ArrayOfGuid : System.Collections.Generic.List<System.Guid> {
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfInt", Namespace="http://renraro.com/", ItemName="int")]
    public class ArrayOfInt : System.Collections.Generic.List<int> {
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetTypesUsedByResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetTypesUsedByResponse", Namespace="http://renraro.com/", Order=0)]
        public GetTypesUsedByResponseBody Body;
        public GetTypesUsedByResponse() {
        }
        public GetTypesUsedByResponse(GetTypesUsedByResponseBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://renraro.com/")]
    public class GetTypesUsedByResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetTypesUsedByResult;
        public GetTypesUsedByResponseBody() {
        }
        public GetTypesUsedByResponseBody(string GetTypesUsedByResult) {
            this.GetTypesUsedByResult = GetTypesUsedByResult;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class GetDataSoapClient : System.ServiceModel.ClientBase<GetDataSoap>, GetDataSoap {

        public enum EndpointConfiguration {

			GetDataSoap,

			GetDataSoap12,
        }

        public GetDataSoapClient(EndpointConfiguration endpointConfiguration) : 
                base(GetBindingForEndpoint(endpointConfiguration), GetEndpointAddress(endpointConfiguration)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public GetDataSoapClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public GetDataSoapClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public GetDataSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ServiceReference.ExecuteQueryResponse> ServiceReference.GetDataSoap.ExecuteQueryAsync(ServiceReference.ExecuteQueryRequest request) {
            return base.Channel.ExecuteQueryAsync(request);
        }
        
        public System.Threading.Tasks.Task<ServiceReference.ExecuteQueryResponse> ExecuteQueryAsync(string query) {
            ServiceReference.ExecuteQueryRequest inValue = new ServiceReference.ExecuteQueryRequest();
            inValue.Body = new ServiceReference.ExecuteQueryRequestBody();
            inValue.Body.query = query;
            return ((ServiceReference.GetDataSoap)(this)).ExecuteQueryAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ServiceReference.GetFilterAsHtmlResponse> ServiceReference.GetDataSoap.GetFilterAsHtmlAsync(ServiceReference.GetFilterAsHtmlRequest request) {
            return base.Channel.GetFilterAsHtmlAsync(request);
        }
        
        public System.Threading.Tasks.Task<ServiceReference.GetFilterAsHtmlResponse> GetFilterAsHtmlAsync(string filterID, string searchFeature) {
            ServiceReference.GetFilterAsHtmlRequest inValue = new ServiceReference.GetFilterAsHtmlRequest();
            inValue.Body = new ServiceReference.GetFilterAsHtmlRequestBody();
            inValue.Body.filterID = filterID;
            inValue.Body.searchFeature = searchFeature;
            return ((ServiceReference.GetDataSoap)(this)).GetFilterAsHtmlAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ServiceReference.GetFilterAsXmlResponse> ServiceReference.GetDataSoap.GetFilterAsXmlAsync(ServiceReference.GetFilterAsXmlRequest request) {
            return base.Channel.GetFilterAsXmlAsync(request);
        }
        
        public System.Threading.Tasks.Task<ServiceReference.GetFilterAsXmlResponse> GetFilterAsXmlAsync(string filterID, string searchFeature, string language) {
            ServiceReference.GetFilterAsXmlRequest inValue = new ServiceReference.GetFilterAsXmlRequest();
            inValue.Body = new ServiceReference.GetFilterAsXmlRequestBody();
            inValue.Body.filterID = filterID;
            inValue.Body.searchFeature = searchFeature;
            inValue.Body.language = language;
            return ((ServiceReference.GetDataSoap)(this)).GetFilterAsXmlAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ServiceReference.CalcImageScaleResponse> ServiceReference.GetDataSoap.CalcImageScaleAsync(ServiceReference.CalcImageScaleRequest request) {
            return base.Channel.CalcImageScaleAsync(request);
        }
        
        public System.Threading.Tasks.Task<ServiceReference.CalcImageScaleResponse> CalcImageScaleAsync(int maxWidth, int maxHeight, ServiceReference.ArrayOfGuid imageIDs) {
            ServiceReference.CalcImageScaleRequest inValue = new ServiceReference.CalcImageScaleRequest();
            inValue.Body = new ServiceReference.CalcImageScaleRequestBody();
            inValue.Body.maxWidth = maxWidth;
            inValue.Body.maxHeight = maxHeight;
            inValue.Body.imageIDs = imageIDs;
            return ((ServiceReference.GetDataSoap)(this)).CalcImageScaleAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ServiceReference.FilterValuesToUrlQueryPartResponse> ServiceReference.GetDataSoap.FilterValuesToUrlQueryPartAsync(ServiceReference.FilterValuesToUrlQueryPartRequest request) {
            return base.Channel.FilterValuesToUrlQueryPartAsync(request);
        }
        
        public System.Threading.Tasks.Task<ServiceReference.FilterValuesToUrlQueryPartResponse> FilterValuesToUrlQueryPartAsync(string formNamesAndValuesXml) {
            ServiceReference.FilterValuesToUrlQueryPartRequest inValue = new ServiceReference.FilterValuesToUrlQueryPartRequest();
            inValue.Body = new ServiceReference.FilterValuesToUrlQueryPartRequestBody();
            inValue.Body.formNamesAndValuesXml = formNamesAndValuesXml;
            return ((ServiceReference.GetDataSoap)(this)).FilterValuesToUrlQueryPartAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ServiceReference.XmlSubmitToUrlQueryPartResponse> ServiceReference.GetDataSoap.XmlSubmitToUrlQueryPartAsync(ServiceReference.XmlSubmitToUrlQueryPartRequest request) {
            return base.Channel.XmlSubmitToUrlQueryPartAsync(request);
        }
        
        public System.Threading.Tasks.Task<ServiceReference.XmlSubmitToUrlQueryPartResponse> XmlSubmitToUrlQueryPartAsync(string xmlSubmit) {
            ServiceReference.XmlSubmitToUrlQueryPartRequest inValue = new ServiceReference.XmlSubmitToUrlQueryPartRequest();
            inValue.Body = new ServiceReference.XmlSubmitToUrlQueryPartRequestBody();
            inValue.Body.xmlSubmit = xmlSubmit;
            return ((ServiceReference.GetDataSoap)(this)).XmlSubmitToUrlQueryPartAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ServiceReference.ShortFormToXmlWhereClauseResponse> ServiceReference.GetDataSoap.ShortFormToXmlWhereClauseAsync(ServiceReference.ShortFormToXmlWhereClauseRequest request) {
            return base.Channel.ShortFormToXmlWhereClauseAsync(request);
        }
        
        public System.Threading.Tasks.Task<ServiceReference.ShortFormToXmlWhereClauseResponse> ShortFormToXmlWhereClauseAsync(string shortFormQuery) {
            ServiceReference.ShortFormToXmlWhereClauseRequest inValue = new ServiceReference.ShortFormToXmlWhereClauseRequest();
            inValue.Body = new ServiceReference.ShortFormToXmlWhereClauseRequestBody();
            inValue.Body.shortFormQuery = shortFormQuery;
            return ((ServiceReference.GetDataSoap)(this)).ShortFormToXmlWhereClauseAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ServiceReference.GetLanguagesResponse> ServiceReference.GetDataSoap.GetLanguagesAsync(ServiceReference.GetLanguagesRequest request) {
            return base.Channel.GetLanguagesAsync(request);
        }
        
        public System.Threading.Tasks.Task<ServiceReference.GetLanguagesResponse> GetLanguagesAsync() {
            ServiceReference.GetLanguagesRequest inValue = new ServiceReference.GetLanguagesRequest();
            inValue.Body = new ServiceReference.GetLanguagesRequestBody();
            return ((ServiceReference.GetDataSoap)(this)).GetLanguagesAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ServiceReference.GetSelectableFeaturesResponse> ServiceReference.GetDataSoap.GetSelectableFeaturesAsync(ServiceReference.GetSelectableFeaturesRequest request) {
            return base.Channel.GetSelectableFeaturesAsync(request);
        }
        
        public System.Threading.Tasks.Task<ServiceReference.GetSelectableFeaturesResponse> GetSelectableFeaturesAsync(string language) {
            ServiceReference.GetSelectableFeaturesRequest inValue = new ServiceReference.GetSelectableFeaturesRequest();
            inValue.Body = new ServiceReference.GetSelectableFeaturesRequestBody();
            inValue.Body.language = language;
            return ((ServiceReference.GetDataSoap)(this)).GetSelectableFeaturesAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ServiceReference.GetTypesUsedByResponse> ServiceReference.GetDataSoap.GetTypesUsedByAsync(ServiceReference.GetTypesUsedByRequest request) {
            return base.Channel.GetTypesUsedByAsync(request);
        }
        
        public System.Threading.Tasks.Task<ServiceReference.GetTypesUsedByResponse> GetTypesUsedByAsync(ServiceReference.ArrayOfInt itemIDs, string language) {
            ServiceReference.GetTypesUsedByRequest inValue = new ServiceReference.GetTypesUsedByRequest();
            inValue.Body = new ServiceReference.GetTypesUsedByRequestBody();
            inValue.Body.itemIDs = itemIDs;
            inValue.Body.language = language;
            return ((ServiceReference.GetDataSoap)(this)).GetTypesUsedByAsync(inValue);
        }
        
        public virtual System.Threading.Tasks.Task OpenAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }
        
        public virtual System.Threading.Tasks.Task CloseAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginClose(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndClose));
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.GetDataSoap)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                result.MaxReceivedMessageSize = int.MaxValue;
                result.AllowCookies = true;
                return result;
            }
            if ((endpointConfiguration == EndpointConfiguration.GetDataSoap12)) {
                System.ServiceModel.Channels.CustomBinding result = new System.ServiceModel.Channels.CustomBinding();
                System.ServiceModel.Channels.TextMessageEncodingBindingElement textBindingElement = new System.ServiceModel.Channels.TextMessageEncodingBindingElement();
                textBindingElement.MessageVersion = System.ServiceModel.Channels.MessageVersion.CreateVersion(System.ServiceModel.EnvelopeVersion.Soap12, System.ServiceModel.Channels.AddressingVersion.None);
                result.Elements.Add(textBindingElement);
                System.ServiceModel.Channels.HttpTransportBindingElement httpBindingElement = new System.ServiceModel.Channels.HttpTransportBindingElement();
                httpBindingElement.AllowCookies = true;
                httpBindingElement.MaxBufferSize = int.MaxValue;
                httpBindingElement.MaxReceivedMessageSize = int.MaxValue;
                result.Elements.Add(httpBindingElement);
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.GetDataSoap)) {
                return new System.ServiceModel.EndpointAddress("http://localhost:8099/Renraro/GetData.asmx");
            }
            if ((endpointConfiguration == EndpointConfiguration.GetDataSoap12)) {
                return new System.ServiceModel.EndpointAddress("http://localhost:8099/Renraro/GetData.asmx");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
    }
}
#pragma warning restore 1591
