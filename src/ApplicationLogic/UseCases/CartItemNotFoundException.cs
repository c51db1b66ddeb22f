/*
 * An internal exception type with no state of its own; it is told apart from other failures only
 * by its type, since every constructor just forwards to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace QualaFen.Portable.ApplicationLogic.UseCases
{
    [Serializable]
    internal class CartItemNotFoundException : Exception
    {
        public CartItemNotFoundException()
        {
        }

        public CartItemNotFoundException(string message) : base(message)
        {
        }

        public CartItemNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected CartItemNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
