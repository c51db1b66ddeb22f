/*
 * Gives an entity a read-only Guid identity, exposed through Id.
 */
using System;

namespace QualaFen.Portable.Domain.Cart
{
    public interface IEntity
    {
        Guid Id { get; }
    }
}
