using System;
using Renraro.Connector.Solnevik;
using Solnevik.Extensions;

namespace Solnevik.Commerce.Renraro
{
	/// <summary>
	/// Shared by the connection and products-update extensions; the configuration itself lives on
	/// RenraroInterface.
	/// </summary>
	public class RenraroContext : SharedContext, IConfigurable<RenraroConnectionConfiguration>
	{
		/// <summary>
		/// Configured only with a non-empty Web Service URL.
		/// </summary>
		public bool IsConfigured => Configuration != null && !string.IsNullOrEmpty(Configuration.WebServiceUrl);

		public RenraroConnectionConfiguration Configuration
		{
			get => RenraroInterface.Configuration as RenraroConnectionConfiguration;
			set
			{ 
				RenraroInterface.Configuration = value;
			}
		}

		public RenraroInterface RenraroInterface { get; private set; }

		public RenraroContext()
		{
			RenraroInterface = new RenraroInterface(SolnevikVersion.V4_0, WriteResponseOrRequestToFile, message => Api.Profile(message));
		}

		protected override void Configure()
		{
			// Reads IsConfigured only for its side effect of touching Configuration; the value is
			// discarded.
			var _ = IsConfigured;
		}

		/// <summary>
		/// Static so writes from every context instance are serialized.
		/// </summary>
		static object locker = new object();
		private void WriteResponseOrRequestToFile(ISolnevikFileSystem solnevikFileSystem, string filename, string message)
		{
			//If no filename is provided or it can not write the message to the file then it is written in the log table
			if(solnevikFileSystem != null && !string.IsNullOrEmpty(filename) && (Configuration?.LogMode == LogMode.Debug || Configuration?.LogMode == LogMode.Trace))
			{
				lock (locker)
				{
					var fileNameToUse = Configuration?.LogMode == LogMode.Debug ? "_DEBUG_" + filename : "_DEBUG_" + DateTime.UtcNow.ToString("yyyy-MM-dd HH.mm.ss.fff") + "_" + filename;
					try
					{
						if (solnevikFileSystem.FileExists(fileNameToUse))
						{
							solnevikFileSystem.DeleteFile(fileNameToUse);

						}
						solnevikFileSystem.SaveStringToFile(fileNameToUse, message);
						
						return;
					}
					catch
					{
						// Falls back to the log table when the file write fails.
						Api.Log(LogUtil.CombineFileNameAndMessageForTraceLog(filename, message));
						return;
					}
				}
			}
			
			Api.Log(LogUtil.CombineFileNameAndMessageForTraceLog(filename, message));
		}
	}
}
