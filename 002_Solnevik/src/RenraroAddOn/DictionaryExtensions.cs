/*
 * Interprets dictionary string values as booleans for configuration flags.
 */
using System;
using System.Collections.Generic;

namespace RenraroAddOn;

public static class DictionaryExtensions
{
    public static bool ReadBool(this IReadOnlyDictionary<string, string> dictionary, string key)
    {
        if (dictionary.TryGetValue(key, out var stringValue))
        {
            // Only "true" in any letter case matches; values such as "1" or "yes" give false.
            return string.Equals(stringValue, Boolean.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        return false;
    }
}
