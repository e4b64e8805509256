/*
 * Wraps the platform FileSystem for the connector, serializing each file operation on one lock per
 * instance so calls through the same wrapper do not interleave.
 */
using System.IO;
using System.Xml.Linq;
using Renraro.Connector.Solnevik;
using Solnevik.Extensions;

namespace Solnevik.Commerce.Renraro
{
	public class SolnevikFileSystem : ISolnevikFileSystem
	{
		private FileSystem fileSystem;
		public object locker = new object();

		public SolnevikFileSystem(FileSystem fileSystem)
		{
			this.fileSystem = fileSystem;
		}
		public bool FileExists(string fileName)
		{
			lock (locker)
			{
				return fileSystem.FileExists(fileName);
			}
		}

		public void DeleteFile(string fileName)
		{
			lock (locker)
			{
				fileSystem.DeleteFile(fileName);
			}
		}

		public void WriteXmlToFile(string fileName, XDocument xDocument)
		{
			lock(locker)
			{
				using (var stream = fileSystem.OpenWrite(fileName))
				{
					xDocument.Save(stream);
					// Truncates at the written end so a shorter document does not leave the tail
					// of a longer old file behind.
					stream.SetLength(stream.Position);
				}
			}
		}

		public XDocument LoadXmlFromFile(string fileName)
		{
			lock (locker)
			{
				using (var stream = fileSystem.OpenRead(fileName))
				{
					return XDocument.Load(stream);
				}
			}
		}

		public string LoadStringFromFile(string fileName)
		{
			lock (locker)
			{
				using (var stream = fileSystem.OpenRead(fileName))
				{
					using (var sr = new StreamReader(stream))
					{
						return sr.ReadToEnd();
					}
				}
			}
		}

		public void SaveStringToFile(string fileName, string content)
		{
			lock(locker)
			{
				// The nested FileExists and DeleteFile calls re-enter the same lock, which Monitor
				// allows on the same thread, and deleting first stops old content from outliving a
				// shorter write.
				if(FileExists(fileName))
				DeleteFile(fileName);
				using (var stream = fileSystem.OpenWrite(fileName))
				{
					using (var sw = new StreamWriter(stream))
					{
						sw.Write(content);
					}
				}
			}
		}
	}
}
