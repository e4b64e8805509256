/*
 * Classifies mapping source strings as fixed built-in expressions written @Name(), quoted
 * literals, attributes starting with '@', feature names or XPath. The tests overlap and are
 * ordered to resolve the overlap: the @Name() form is excluded before a string can count as an
 * attribute, and IsXPathExpression depends on the enum lookup in GetFixedFrom.
 */
using System;

namespace Renraro.Connector.Solnevik
{
    public static class RenraroExpressionUtil
    {
        private static string builtInOutputPrefix = "@";
        private static string builtInOutputPostfix = "()";
        private static char literalPreAndPostfix = '\'';

        public static bool IsTaggedUpAsFixedExpression(string candidateFrom)
        {
            return candidateFrom.StartsWith(builtInOutputPrefix) && candidateFrom.EndsWith(builtInOutputPostfix);
        }

        public static FixedFrom GetFixedFrom(string fixedFromCandidate)
        {
            if (IsTaggedUpAsFixedExpression(fixedFromCandidate))
            {
                // Strips the "@" and "()", so "@Name()" becomes "Name" before the enum lookup. An
                // untagged candidate goes to Util.ToEnum unchanged.
                fixedFromCandidate = fixedFromCandidate.Substring(builtInOutputPrefix.Length, fixedFromCandidate.Length - builtInOutputPrefix.Length - builtInOutputPostfix.Length);
            }
            return Util.ToEnum<FixedFrom>(fixedFromCandidate);
        }

        public static bool IsLiteral(string candidateFrom)
        {
            // Requires at least two characters so that a lone quote cannot be both the opening and
            // the closing quote.
            return candidateFrom.Length >= 2 && candidateFrom[0] == literalPreAndPostfix && candidateFrom[candidateFrom.Length - 1] == literalPreAndPostfix;
        }

        public static bool IsAttribute(string candidateFrom)
        {
            // Excludes the @Name() form so a fixed expression is not taken for an attribute.
            return !IsTaggedUpAsFixedExpression(candidateFrom) && candidateFrom.Length >= 2 && candidateFrom[0] == '@';
        }

        public static bool IsFixedExpression(string candidateFrom)
        {
            return GetFixedFrom(candidateFrom) != FixedFrom.None;
        }

        public static bool IsXPathExpression(string candidateFrom)
        {
            return !IsLiteral(candidateFrom) && !IsFixedExpression(candidateFrom);
        }

        public static bool IsFeatureName(string candidateFrom)
        {
            return candidateFrom.Length >= 1 && !IsLiteral(candidateFrom) && !IsAttribute(candidateFrom) && !IsTaggedUpAsFixedExpression(candidateFrom);
        }

    }
}
