/*
 * Lists an exception followed by its chain of inner exceptions, outermost first.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Connector.Solnevik
{
    public static class ExceptionHelper
    {
        public static IEnumerable<Exception> GetInnerExceptions(this Exception exception)
        {
            // Because this is an iterator, the null check runs only when enumeration starts, not
            // at the call.
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            var innerException = exception;
            do
            {
                yield return innerException;
                innerException = innerException.InnerException;
            }
            while (innerException != null);
        }
    }
}
