// Stand-in for the Solnevik platform SDK (not the real platform): the base types the platform
// loads an add-on through.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Solnevik.Extensions
{
	/// <summary>
	/// State that the platform shares between the extensions of one add-on.
	/// </summary>
	public abstract class SharedContext
	{
		public SolnevikApi Api { get; private set; }

		/// <summary>
		/// Called by the platform once the API and the configuration are set.
		/// </summary>
		public void Setup(SolnevikApi api)
		{
			Api = api;
			Configure();
		}

		protected virtual void Configure()
		{
		}
	}

	public interface IShareContext<T> where T : SharedContext
	{
		T Context { get; set; }
	}

	public interface IConfigurable<T> where T : ExtensionConfiguration
	{
		T Configuration { get; set; }
	}

	public abstract class ExtensionConfiguration
	{
		public abstract bool Test(out string message);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ConfigurationKeyAttribute : Attribute
	{
		public ConfigurationKeyAttribute(string key)
		{
			Key = key;
		}

		public string Key { get; }
	}

	public abstract class Extension
	{
		public SolnevikApi Api { get; set; }
	}

	public abstract class ProductsUpdateExtension : Extension
	{
		public abstract string SourceName { get; }

		public abstract IList<string> GetNextUpdatedProductIds(string lastProcessedId, DateTime modifiedAfter, DateTime modifiedBefore);
	}
}

namespace Solnevik.Extensions.Connection
{
	public delegate XDocument ExecuteRequestMethod(string operation, IList<XElement> parameters);

	public abstract class ConnectionExtension : Extension
	{
		public abstract XDocument ExecuteRequest(string operation, IList<XElement> parameters, ExecuteRequestMethod execute);
	}
}

namespace Solnevik.Extensions.Http
{
	public abstract class AdminEndpointExtension : Extension
	{
		public abstract Task InvokeAsync(AdminEndpointContext context, Func<Task> next, CancellationToken cancellationToken);
	}

	public class AdminEndpointContext
	{
		public AdminEndpointContext(string path)
		{
			Request = new AdminEndpointRequest { Path = path };
		}

		public AdminEndpointRequest Request { get; }

		public AdminEndpointResponse Response { get; } = new AdminEndpointResponse();
	}

	public class AdminEndpointRequest
	{
		public string Path { get; set; }
	}

	public class AdminEndpointResponse
	{
		public string Body { get; private set; }

		public Task WriteAsJsonAsync(object value, CancellationToken cancellationToken)
		{
			Body = System.Text.Json.JsonSerializer.Serialize(value);
			return Task.CompletedTask;
		}
	}
}

namespace Solnevik.Extensions.Licensing
{
	public enum SubscriptionType
	{
		Development,
		Production
	}

	public class LicenseSubscription
	{
		public LicenseSubscription(SubscriptionType type)
		{
			Type = type;
		}

		public SubscriptionType Type { get; }
	}
}

namespace Solnevik.ComponentModel
{
	/// <summary>
	/// Marks a setting that the platform stores encrypted and never shows in plain text.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class SecureStringAttribute : Attribute
	{
	}
}
