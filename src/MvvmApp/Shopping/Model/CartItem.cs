using System;
using System.Globalization;
using QualaFen.Portable.MvvmApp.Core.ViewModels;

namespace QualaFen.Portable.MvvmApp.Shopping.Model
{
    /// <summary>
    /// One cart line on the cart page. Amount and Cost change in place when the amount is raised or
    /// lowered, so both raise PropertyChanged.
    /// </summary>
    public class CartItem : BaseViewModel
    {
        private static readonly CultureInfo SwissCulture = new CultureInfo("de-CH");
        private int _amount;
        private double _cost;

        public CartItem(Guid cartItemId, int amount, SkuModel sku, double cost)
        {
            CartItemId = cartItemId;
            Sku = sku;
            Amount = amount;
            Cost = cost;
        }

        public Guid CartItemId { get; }

        public SkuModel Sku { get; }

        public int Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                OnPropertyChanged();
            }
        }

        public double Cost
        {
            get { return _cost; }
            set
            {
                _cost = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(CostFormatted));
            }
        }

        /// <summary>
        /// In Swiss francs, as the cart totals are, e.g. "CHF 12.50".
        /// </summary>
        public string CostFormatted => Cost.ToString("C", SwissCulture.NumberFormat);
    }
}
