/*
 * Reads the catalog query's options from a Solnevik request's parameter elements, matching by
 * local name so that any XML namespace is ignored; when a name repeats, the first element wins.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Renraro.Connector.Solnevik
{
    /// <summary>
    /// The parameters of a Solnevik request that the catalog query needs.
    /// </summary>
    public class SolnevikParameters
    {
        public CommerceMethod CommerceMethod { get; private set; }
        public string WebSiteId { get; private set; }
        /// <summary>
        /// Null when the request has no LoadRelatedSkus element; otherwise true only for "true" in
        /// any casing, so "1" or "yes" give false.
        /// </summary>
        public bool? LoadRelatedSkus { get; private set; }

        public SolnevikParameters(CommerceMethod commerceMethod, IList<XElement> parameters)
        {
            CommerceMethod = commerceMethod;
            WebSiteId = parameters.FirstOrDefault(x => x.Name.LocalName == "WebsiteId")?.Value;
            var loadRelatedSkus = parameters.FirstOrDefault(x => x.Name.LocalName == "LoadRelatedSkus");
            if (loadRelatedSkus != null)
            {
                LoadRelatedSkus = string.Equals(loadRelatedSkus.Value, "true", System.StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
