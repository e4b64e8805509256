// Stand-in for the Solnevik platform (not the real platform): creates the add-on's context and
// extensions and hands them the API, the configuration and the shared context, as the platform
// does. The API answers unpaid; nothing here makes the add-on licensed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using RenraroAddOn;
using Solnevik.Commerce.Renraro;
using Solnevik.Extensions;
using Solnevik.Extensions.Http;

namespace SolnevikHost
{
	public class Platform
	{
		public Platform(string dataFolder, string websiteId, RenraroConnectionConfiguration configuration, ErpStandIn erp)
		{
			Api = new SolnevikApi(dataFolder, websiteId);
			Erp = erp;
			Context = new RenraroContext { Configuration = configuration };
			Context.Setup(Api);
			Connection = new RenraroConnectionExtension { Api = Api, Context = Context };
			ProductsUpdate = new RenraroProductsUpdateExtension { Api = Api, Context = Context };
			AdminEndpoint = new RenraroAdminEndpointExtension { Api = Api };
		}

		public SolnevikApi Api { get; }
		public ErpStandIn Erp { get; }
		public RenraroContext Context { get; }
		public RenraroConnectionExtension Connection { get; }
		public RenraroProductsUpdateExtension ProductsUpdate { get; }
		public RenraroAdminEndpointExtension AdminEndpoint { get; }

		/// <summary>
		/// Sends an operation through the connection extension, with the ERP behind it; every
		/// request carries the WebsiteId.
		/// </summary>
		public XDocument Execute(string operation, params XElement[] parameters)
		{
			var parameterList = parameters.ToList();
			if (!parameterList.Any(p => p.Name.LocalName == "WebsiteId"))
			{
				parameterList.Insert(0, new XElement("WebsiteId", Api.WebsiteId));
			}
			return Connection.ExecuteRequest(operation, parameterList, Erp.Execute);
		}

		/// <summary>
		/// The admin endpoint's answer, or null when it hands the request on.
		/// </summary>
		public string Admin(string path)
		{
			var context = new AdminEndpointContext(path);
			var handedOn = false;
			AdminEndpoint.InvokeAsync(context, () => { handedOn = true; return System.Threading.Tasks.Task.CompletedTask; }, CancellationToken.None).GetAwaiter().GetResult();
			return handedOn ? null : context.Response.Body;
		}
	}
}
