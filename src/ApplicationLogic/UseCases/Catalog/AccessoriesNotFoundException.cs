/*
 * Public, unlike the cart exceptions, so code outside this assembly can catch it by type; it adds
 * no data, and each constructor forwards to the matching Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace QualaFen.Portable.ApplicationLogic.UseCases.Catalog
{
    [Serializable]
    public class AccessoriesNotFoundException : Exception
    {
        public AccessoriesNotFoundException()
        {
        }

        public AccessoriesNotFoundException(string message) : base(message)
        {
        }

        public AccessoriesNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected AccessoriesNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
