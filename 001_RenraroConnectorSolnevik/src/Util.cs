/*
 * Small helpers for the connector: parsing enums, deep-copying lists, reading XML children and
 * attributes with or without a fallback, and a reader/writer lock handed out as disposable scopes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace Renraro.Connector.Solnevik
{
    public static class Util
    {
        /// <summary>
        /// Case-insensitive; empty or unknown text gives default(T).
        /// </summary>
        public static T ToEnum<T>(string text) where T : struct, Enum
        {
            // IsDefined rejects text that TryParse accepts as a number naming no member, such as
            // "42", so that case also gives default(T).
            if (Enum.TryParse(text, true, out T value) && Enum.IsDefined(typeof(T), value))
            {
                return value;
            }
            return default(T);
        }

        /// <summary>
        /// A deep copy: every item is cloned.
        /// </summary>
        public static List<T> Clone<T>(this List<T> list) where T : ICloneable
        {
            // Each item's Clone result is cast back to T, so an item whose Clone returns another
            // type throws InvalidCastException, and a null item throws NullReferenceException.
            return list.Select(item => (T)item.Clone()).ToList();
        }

        public static string GetChildAsString(this XElement element, string childName)
        {
            var child = element.Element(childName);
            if (child == null)
            {
                // Unlike GetChildAsStringDefault, a missing child is an error here, while a child
                // that is present but empty still gives an empty string.
                throw new ConnectorBaseException($"Element '{element.Name}' has no child '{childName}'.");
            }
            return child.Value;
        }

        public static string GetChildAsStringDefault(this XElement element, string childName, string defaultValue)
        {
            // The default is used only when the child is absent; a present but empty child gives
            // an empty string, not the default.
            return element.Element(childName)?.Value ?? defaultValue;
        }

        public static string GetAttributeAsStringDefault(this XElement element, string attributeName, string defaultValue)
        {
            return element.Attribute(attributeName)?.Value ?? defaultValue;
        }
    }

    /// <summary>
    /// A reader/writer lock that allows recursion; each lock is released by disposing what
    /// Read or Write returns.
    /// </summary>
    public class ReadWriteLocker
    {
        private readonly ReaderWriterLockSlim lockSlim = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        public IDisposable Read()
        {
            lockSlim.EnterReadLock();
            // Because recursion is allowed, each Read or Write must be matched by exactly one
            // Dispose on the same thread, and the lock is freed only once every nested scope is
            // disposed.
            return new Releaser(lockSlim.ExitReadLock);
        }

        public IDisposable Write()
        {
            lockSlim.EnterWriteLock();
            return new Releaser(lockSlim.ExitWriteLock);
        }

        private class Releaser : IDisposable
        {
            private readonly Action release;

            public Releaser(Action release)
            {
                this.release = release;
            }

            public void Dispose()
            {
                release();
            }
        }
    }
}
