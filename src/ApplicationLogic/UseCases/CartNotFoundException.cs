/*
 * Like the other exception types here, it carries nothing beyond Exception's message and inner
 * exception; being internal, only code in this assembly can catch it by its own type.
 */
using System;
using System.Runtime.Serialization;

namespace QualaFen.Portable.ApplicationLogic.UseCases
{
    [Serializable]
    internal class CartNotFoundException : Exception
    {
        public CartNotFoundException()
        {
        }

        public CartNotFoundException(string message) : base(message)
        {
        }

        public CartNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected CartNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
