/*
 * Loads every embedded XML resource under the Engine and Utility folders of the assembly once, at
 * construction, into two caches keyed by short file name, and hands out copies on request.
 * readXDocumentFromResources filters manifest resource names by prefix, parses each stream and
 * passes the short name to a callback that fills the matching dictionary. The Get methods look up
 * by short name including extension and wrap any lookup failure in DocumentResourceException.
 */
using System.Reflection;
using System.Xml.Linq;
using System.Collections.Generic;
using Renraro.Connector.Solnevik;
using System;
using System.Linq;

namespace Renraro.Connector.Solnevik
{
    public class DocumentResourcesInAssembly
    {
        private const string resourcePath = "Renraro.Connector.Solnevik.Resources";

        private Dictionary<string, XDocument> engineFileStorage = new Dictionary<string, XDocument>();
        private Dictionary<string, XDocument> utilityFileStorage = new Dictionary<string, XDocument>();

        public DocumentResourcesInAssembly()
        {
            readXDocumentFromResources($"{resourcePath}.Engine", (fileName, xDocument) => engineFileStorage.Add(fileName, xDocument));
            readXDocumentFromResources($"{resourcePath}.Utility", (fileName, xDocument) => utilityFileStorage.Add(fileName, xDocument));
        }

        private static void readXDocumentFromResources(string pathInResource, Action<string, XDocument> callPerFileRead)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // The trailing dot in the filter keeps a resource such as "...Resources.EngineX.xml"
            // out of the Engine set.
            foreach (string resourceFileName in assembly.GetManifestResourceNames().Where(x => x.StartsWith(pathInResource + ".")))
            {
                // Strips the prefix and its dot. For example
                // "Renraro.Connector.Solnevik.Resources.Utility.Map.xml" becomes "Map.xml".
                string onlyFileNameFromPath = resourceFileName.Substring(pathInResource.Length + 1);

                using (var stream = assembly.GetManifestResourceStream(resourceFileName))
                {
                    callPerFileRead(onlyFileNameFromPath, XDocument.Load(stream));
                }
            }
        }

        public XDocument GetEngineDocument(string fileNameWithExtension)
        {
            try
            {
                // Returning a copy of the cached document lets callers modify the result without
                // changing what later calls receive.
                return new XDocument(this.engineFileStorage[fileNameWithExtension]);
            }
            catch (Exception ex)
            {
                // A missing name raises KeyNotFoundException and a null name
                // ArgumentNullException; either one ends up as the inner exception here.
                throw new DocumentResourceException($"Can't find and read a file named {fileNameWithExtension} among Engine-files!", ex);
            }

        }

        public XDocument GetUtilityDocument(string fileNameWithExtension)
        {
            try
            {
                return new XDocument(this.utilityFileStorage[fileNameWithExtension]);
            }
            catch (Exception ex)
            {
                throw new DocumentResourceException($"Can't find and read a file named {fileNameWithExtension} among Utility-files!", ex);
            }
        }
    }
}
