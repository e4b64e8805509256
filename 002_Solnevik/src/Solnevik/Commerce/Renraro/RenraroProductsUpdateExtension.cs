/*
 * Supplies the product IDs changed in a date window for update processing, delegating to the
 * shared RenraroContext's interface when licensed and configured.
 */
using System;
using System.Collections.Generic;
using Renraro.Connector.Solnevik;
using RenraroAddOn;
using Solnevik.Extensions;
using Solnevik.Extensions.Connection;

namespace Solnevik.Commerce.Renraro
{
	public class RenraroProductsUpdateExtension : ProductsUpdateExtension, IShareContext<RenraroContext>
	{
		public RenraroContext Context { get; set; }

		public override string SourceName => "Renraro";
		
		public override IList<string> GetNextUpdatedProductIds(string lastProcessedId, DateTime modifiedAfter, DateTime modifiedBefore)
		{
			var licenseApi = new LicenseApi(Api);
			// Unlicensed or unconfigured sites get an empty list, so the update run finds no
			// changes.
			if (!licenseApi.IsEnabled() || !Context.IsConfigured)
			{
				return new List<string>();
			}
			
			var fileSystem = new SolnevikFileSystem(Api.DataFiles);

			// The trailing out value is discarded.
			return Context.RenraroInterface.GetNextUpdatedProductIds(Api.WebsiteId, CommerceMethod.GetNextUpdatedProductIds, fileSystem, lastProcessedId, modifiedAfter, modifiedBefore, out _);
		}
	}
}
