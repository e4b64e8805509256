/*
 * Maps type text from the EC API to ECTypeSimplified by enum member name, case-sensitively,
 * returning the supplied default when parsing fails.
 */
using System;

namespace Renraro.Connector.Solnevik
{
    public static class ECTypeConversions
    {
        public static ECTypeSimplified GetECTypeSimplified(string typeFromECApi, ECTypeSimplified def)
        {
            if (Enum.TryParse(typeFromECApi, out ECTypeSimplified t))
            {
                return t;
            }
            else
            {
                return def;
            }
        }
    }
}
