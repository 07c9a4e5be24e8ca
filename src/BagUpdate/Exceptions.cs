/*
 * Defines exceptions for a failed token request and for a failed or unusable REST response, each
 * carrying a message and optionally the underlying cause.
 */
using System;

namespace CYTETEC.BagUpdate
{
    public class TokenException : Exception
    {
        public TokenException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class RestClientResponseException : Exception
    {
        public RestClientResponseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Used when there is only a status text or transport error message and no exception to
        /// wrap.
        /// </summary>
        public RestClientResponseException(string message)
            : base(message)
        {
        }
    }
}
