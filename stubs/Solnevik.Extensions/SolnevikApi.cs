// Stand-in for the Solnevik platform SDK (not the real platform): the API the platform hands each
// extension. It answers unpaid: a Production subscription and no Purchased entry, unless a test's
// own call sets them.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Solnevik.Extensions.Licensing;

namespace Solnevik.Extensions
{
	public class SolnevikApi
	{
		private readonly string dataFolder;
		private readonly object logLock = new object();

		public SolnevikApi(string dataFolder, string websiteId)
		{
			this.dataFolder = dataFolder;
			Directory.CreateDirectory(dataFolder);
			DataFiles = new FileSystem(dataFolder);
			WebsiteId = websiteId;
		}

		public IReadOnlyDictionary<string, string> PackageConfiguration { get; set; } = new Dictionary<string, string>();

		public LicenseSubscription LicenseSubscription { get; set; } = new LicenseSubscription(SubscriptionType.Production);

		public FileSystem DataFiles { get; }

		public string WebsiteId { get; set; }

		public void Log(string message)
		{
			lock (logLock)
			{
				File.AppendAllText(Path.Combine(dataFolder, "log.txt"), message + Environment.NewLine);
			}
		}

		/// <summary>
		/// Times the work until the returned scope is disposed and logs the elapsed time.
		/// </summary>
		public IDisposable Profile(string message)
		{
			return new ProfileScope(this, message);
		}

		private class ProfileScope : IDisposable
		{
			private readonly SolnevikApi api;
			private readonly string message;
			private readonly Stopwatch stopwatch = Stopwatch.StartNew();

			public ProfileScope(SolnevikApi api, string message)
			{
				this.api = api;
				this.message = message;
			}

			public void Dispose()
			{
				api.Log($"Profile: {message} ({stopwatch.ElapsedMilliseconds} ms)");
			}
		}
	}

	/// <summary>
	/// The platform's file store for an add-on's data files: one local folder.
	/// </summary>
	public class FileSystem
	{
		private readonly string folder;

		public FileSystem(string folder)
		{
			this.folder = folder;
		}

		public bool FileExists(string fileName) => File.Exists(Path.Combine(folder, fileName));

		public void DeleteFile(string fileName) => File.Delete(Path.Combine(folder, fileName));

		public Stream OpenWrite(string fileName) => new FileStream(Path.Combine(folder, fileName), FileMode.OpenOrCreate, FileAccess.Write);

		public Stream OpenRead(string fileName) => File.OpenRead(Path.Combine(folder, fileName));
	}
}
