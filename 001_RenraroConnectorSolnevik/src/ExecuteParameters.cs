/*
 * Bundles an operation name, its parameter elements, an InternalExecuteRequestMethod value and an
 * ISolnevikFileSystem into one object; the constructor sets the public fields, which stay writable
 * afterwards.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Renraro.Connector.Solnevik
{
    public class ExecuteParameters
    {
        public string Operation;
        public IList<XElement> Parameters;
        public InternalExecuteRequestMethod InternalExecute;
        public ISolnevikFileSystem SolnevikFileSystem;

        public ExecuteParameters(string operation, IList<XElement> parameters, InternalExecuteRequestMethod internalExecute, ISolnevikFileSystem solnevikFileSystem)
        {
            this.Operation = operation;
            this.Parameters = parameters;
            this.InternalExecute = internalExecute;
            this.SolnevikFileSystem = solnevikFileSystem;
        }
    }
}
