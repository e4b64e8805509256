using System.Collections.Generic;
using System.Xml.Linq;
using Renraro.Connector.Solnevik;
using RenraroAddOn;
using Solnevik.Extensions;
using Solnevik.Extensions.Connection;
using Solnevik.Extensions.Licensing;

namespace Solnevik.Commerce.Renraro
{
	public class RenraroConnectionExtension : ConnectionExtension, IShareContext<RenraroContext>
	{
		public RenraroContext Context { get; set; }

		/// <summary>
		/// Enriches an ERP request when licensed and configured; otherwise the request goes
		/// straight to the ERP.
		/// </summary>
		public override XDocument ExecuteRequest(string operation, IList<XElement> parameters, ExecuteRequestMethod execute)
		{
			var licenseApi = new LicenseApi(Api);
			var isEnabled = licenseApi.IsEnabled();
			
			if (!isEnabled || !Context.IsConfigured)
			{
				return execute(operation, parameters);
			}
			
			// Adapts the typed CommerceMethod calls from RenraroInterface to the string-based
			// execute delegate.
			var operationMethod = new InternalExecuteRequestMethod((CommerceMethod renraroOperation, IList<XElement> renraroParameters) =>
			{
				return execute(renraroOperation.ToString(), renraroParameters);
			});

			var fileSystem = new SolnevikFileSystem(Api.DataFiles);

			var result = Context.RenraroInterface.ExecuteRequest(operation, parameters, operationMethod, fileSystem, out XDocument erpResponse);
			// A null result means RenraroInterface did not handle the request, so the plain ERP
			// call is made instead.
			if (result != null)
			{
				return result;
			}
			
			return execute(operation, parameters);
		}
	}
}
