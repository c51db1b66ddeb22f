/*
 * An internal exception with no fields of its own, distinguished from other failures only by its
 * type.
 */
using System;
using System.Runtime.Serialization;

namespace QualaFen.Portable.ApplicationLogic.UseCases.CartProcess
{
    [Serializable]
    internal class DistributorsNotFoundException : Exception
    {
        public DistributorsNotFoundException()
        {
        }

        public DistributorsNotFoundException(string message) : base(message)
        {
        }

        public DistributorsNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor used when a serialized instance is rebuilt; together with
        /// [Serializable] it lets the base Exception state round-trip.
        /// </summary>
        protected DistributorsNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
