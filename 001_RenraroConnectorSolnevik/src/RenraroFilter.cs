/*
 * Holds selection criteria: website id, an id list, a last processed id, a date range, a
 * related-SKU flag and an optional sort. Each constructor fills a different subset, and unset
 * values stay null.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Connector.Solnevik
{
    public class RenraroFilter
    {
        public string WebSiteId { get; private set; }
        public IEnumerable<string> FilterIdList { get; private set; }
        public string LastProcessedId;
        public bool? LoadRelatedSKUs { get; private set; }

        public DateTime? FromDateTime;
        public DateTime? ToDateTime;
        public string SortFieldName { get; private set; }
        public SortDirection? SortDirection { get; private set; }

        public RenraroFilter()
        {
            ResetFilter();
        }

        /// <summary>
        /// Copies only the website id and the related-SKU flag. A null parameters object leaves
        /// every value null.
        /// </summary>
        public RenraroFilter(SolnevikParameters solnevikParameters)
        {
            if (solnevikParameters != null)
            {
                WebSiteId = solnevikParameters.WebSiteId;
                LoadRelatedSKUs = solnevikParameters.LoadRelatedSkus;
            }
        }

        /// <summary>
        /// Both arguments are optional, but a call with no arguments binds to the parameterless
        /// constructor instead, which runs ResetFilter.
        /// </summary>
        public RenraroFilter(SolnevikParameters solnevikParameters = null, IEnumerable<string> solnevikIds = null) : this(solnevikParameters)
        {
            FilterIdList = solnevikIds;
        }

        /// <summary>
        /// Chains to the parameterless constructor, which resets first. ToLocalTime shifts Utc and
        /// Unspecified inputs to local time and leaves Local ones unchanged.
        /// </summary>
        public RenraroFilter(string webSiteId, string lastProcessedId, DateTime fromDateTime, DateTime toDateTime, string solnevikSortField, SortDirection sortDirection) : this()
        {
            WebSiteId = webSiteId;
            LastProcessedId = lastProcessedId;
            FromDateTime = fromDateTime.ToLocalTime();
            ToDateTime = toDateTime.ToLocalTime();
            setSorting(solnevikSortField, sortDirection);
        }

        /// <summary>
        /// A null or empty field name also clears the direction, so SortDirection is only ever set
        /// together with a field name.
        /// </summary>
        private void setSorting(string sortFieldName, SortDirection sortDirection)
        {
            if (!string.IsNullOrEmpty(sortFieldName))
            {
                SortFieldName = sortFieldName;
                SortDirection = sortDirection;
            }
            else
            {
                SortFieldName = null;
                SortDirection = null;
            }
        }

        /// <summary>
        /// Leaves LastProcessedId as it is.
        /// </summary>
        public void ResetFilter()
        {
            WebSiteId = null;
            FilterIdList = null;
            LoadRelatedSKUs = null;
            FromDateTime = null;
            ToDateTime = null;
            SortFieldName = null;
            SortDirection = null;
        }
    }
}
