/*
 * Reads the package version from the manifest embedded in the assembly, returning "-" when the
 * resource, the XML or the version element cannot be read.
 */
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Solnevik.Commerce.Renraro
{
	public static class VersionUtil
	{
		public static string VersionAsString
		{
			get
			{
				try
				{
					using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("RenraroAddOn.sanamanifest.xml"))
					{
						return XDocument.Load(stream).XPathSelectElement("SolnevikPackageInfo/metadata/version").Value;
					}
				}
				catch
				{
					return "-";
				}
			}
		}
	}
}
