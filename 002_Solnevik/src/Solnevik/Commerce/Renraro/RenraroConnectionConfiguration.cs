using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Renraro.Connector.Solnevik;
using Solnevik.ComponentModel;
using Solnevik.Extensions;

namespace Solnevik.Commerce.Renraro
{
	/// <summary>
	/// Settings stored under the "RenraroConnection" key; the Display names are resource keys in
	/// SolnevikTexts, so renaming a property's key breaks its label.
	/// </summary>
	[DisplayName("Renraro connection")]
	[ConfigurationKey("RenraroConnection")]
	public class RenraroConnectionConfiguration : ExtensionConfiguration, IConnectorConfiguration
	{
		[Display(Name = "Configuration_WebServiceUrl", Description = "Configuration_WebServiceUrl_Description")]
		public string WebServiceUrl { get; set; }

		[Display(Name = "Configuration_Username")]
		public string User { get; set; }

		/// <summary>
		/// Marked as a secure string and shown as a password field; it is passed as-is to every
		/// RenraroInterface call.
		/// </summary>
		[Display(Name = "Configuration_Password", Description = "Configuration_Password_Description")]
		[SecureString]
		[DataType(DataType.Password)]
		public string Password { get; set; }

		[Display(Name = "Configuration_Logging", Description = "Configuration_Logging_Description")]
		public LogMode LogMode { get; set; }

		[Display(Name = "Configuration_RefreshConfigurationOnEveryCall", Description = "Configuration_RefreshConfigurationOnEveryCall_Description")]
		[UIHint("OnOff")]
		public bool RefreshConfigurationOnEveryCall { get; set; }

		/// <summary>
		/// Defaults to 100; the resource text describes it in milliseconds.
		/// </summary>
		[Display(Name = "Configuration_WebServiceTimeout", Description = "Configuration_WebServiceTimeout_Description")]
		public int WebServiceTimeout { get; set; } = 100;

		[Display(Name = "Configuration_AddImageUrlsAsFieldsOnProduct", Description = "Configuration_AddImageUrlsAsFieldsOnProduct_Description")]
		[UIHint("OnOff")]
		public bool AddImageUrlsAsFieldsOnProduct { get; set; }

		/// <summary>
		/// On by default, unlike the other switches.
		/// </summary>
		[Display(Name = "Configuration_IgnoreErpErrors", Description = "Configuration_IgnoreErpErrors_Description")]
		[UIHint("OnOff")]
		public bool IgnoreErpErrors { get; set; } = true;

		[Display(Name = "Configuration_TestConnectionMode", Description = "Configuration_TestConnectionMode_Description")]
		public TestConnectionMode TestConnectionMode { get; set; } = TestConnectionMode.TestConnectionBasedOnSales;

		[Display(Name = "Configuration_ImageCacheEnabled", Description = "Configuration_ImageCacheEnabled_Description")]
		[UIHint("OnOff")]
		public bool ImageCacheEnabled { get; set; }

		/// <summary>
		/// Hours since the image was last sent; 0 means no expiry.
		/// </summary>
		[Display(Name = "Configuration_ImageCacheLifeTime", Description = "Configuration_ImageCacheLifeTime_Description")]
		public int ImageCacheLifeTime { get; set; } = 15;

		/// <summary>
		/// Read-only so it only shows; each read calls RenraroInterface with the current URL and
		/// credentials.
		/// </summary>
		[ReadOnly(true)]
		public virtual string Version
		{
			get
			{
				var versionInfo = new List<string>
				{
					"Connector " + VersionUtil.VersionAsString,
					RenraroInterface.GetECVersionAsString(WebServiceUrl, User, Password)
				};
				// Joined as "Connector x / y", where the first part is "-" when the manifest can't
				// be read.
				return string.Join(" / ", versionInfo);
			}
		}
        
		/// <summary>
		/// Delegates wholly to RenraroInterface; the message is passed back to the admin screen.
		/// </summary>
		[DisplayName("Test connection")]
		public override bool Test(out string message)
		{
			return RenraroInterface.TestConnection(WebServiceUrl, User, Password, out message);
		}
	}
}
