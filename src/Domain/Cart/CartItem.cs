/*
 * Domain cart entry holding an id, a SKU and an ordered amount. Its setters require an amount of
 * at least 1 and a non-null SKU, and Cost is derived from both.
 */
using System;

namespace QualaFen.Portable.Domain.Cart
{
    public sealed class CartItem : IEntity
    {
        private int _amount;
        private Sku _sku;
        
        public CartItem(Guid id, Sku sku, int amount)
        {
            Id = id;

            Amount = amount;

            Sku = sku;
        }

        public Guid Id { get; }

        public int Amount
        {
            get { return _amount; }
            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException(nameof(Amount));
                }

                _amount = value;
            }
        }

        /// <summary>
        /// Cost is computed on each read from the current amount and price. For example, amount 3
        /// at price 2.5 gives 7.5.
        /// </summary>
        public double Cost => _amount * _sku.Price;

        public Sku Sku
        {
            get { return _sku; }
            set { _sku = value ?? throw new ArgumentNullException(nameof(Sku)); }
        }
    }
}
