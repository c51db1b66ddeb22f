/*
 * Keeps cart items as JSON strings in the context's CartItems dictionary, one entry per item keyed
 * by its Guid Id as text. Writes map the domain CartItem and Sku into shopping entities before
 * serializing, and reads rebuild domain objects from the deserialized entities, taking each Id
 * from the key. Each change is followed by SavePropertiesAsync to persist it; reads do no I/O and
 * return completed tasks.
 */
using QualaFen.Portable.ApplicationLogic.Repositories;
using QualaFen.Portable.Domain.Cart;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QualaFen.Portable.Infrastructure.AppPropertiesDataAccess.Repositories
{
    public class CartItemRepository : ICartItemReadOnlyRepository, ICartItemWriteOnlyRepository
    {
        /// <summary>
        /// The only state: every method reads or writes this context's CartItems dictionary.
        /// </summary>
        private readonly Context _context;

        public CartItemRepository(Context context)
        {
            _context = context;
        }


        public async Task AddAsync(CartItem cartItem)
        {
            // Only the SKU and amount go into the JSON; the Id lives solely in the dictionary key.
            var sku = new Entities.Shopping.Sku(cartItem.Sku.Id,
                cartItem.Sku.LongDescription,
                cartItem.Sku.Price,
                cartItem.Sku.ProductNumber,
                cartItem.Sku.PlatformId,
                cartItem.Sku.PlatformName,
                cartItem.Sku.Discount);

            var entityCartItem = new Entities.Shopping.CartItem
            {
                Amount = cartItem.Amount,
                Sku = sku
            };

            string cartItemJSON = JsonConvert.SerializeObject(entityCartItem);

            // Add throws when the key already exists, so an item that is already stored must be
            // changed through UpdateAsync.
            _context.CartItems.Add(cartItem.Id.ToString(), cartItemJSON);

            // Persists the changed properties; without it the new entry stays only in memory until
            // something else saves.
            await Application.Current.SavePropertiesAsync();
        }

        public async Task ClearRepository()
        {
            // The store is the app's whole property bag: only the cart's entries, keyed by Guid, go.
            foreach (var key in _context.CartItems.Keys.Where(key => Guid.TryParse(key, out _)).ToList())
                _context.CartItems.Remove(key);
            await Application.Current.SavePropertiesAsync();
        }

        public async Task<IList<CartItem>> GetAllAsync()
        {
            var list = new List<CartItem>();

            // Only entries with a Guid key and a string value are cart items; the app's other
            // properties in the same store are skipped. An empty store gives an empty list.
            foreach (KeyValuePair<string, object> item in _context.CartItems)
            {
                // The parsed key becomes the item's Id, so an item read back keeps the Id it was
                // added under.
                if (!Guid.TryParse(item.Key, out var cartItemId) || !(item.Value is string))
                    continue;
                var entityCartItem = JsonConvert.DeserializeObject<Entities.Shopping.CartItem>((string)item.Value);

                var cartItemSku = new Sku
                {
                    Id = entityCartItem.Sku.Id,
                    LongDescription = entityCartItem.Sku.LongDescription,
                    ProductNumber = entityCartItem.Sku.ProductNumber,
                    PlatformName = entityCartItem.Sku.PlatformName,
                    PlatformId = entityCartItem.Sku.PlatformId,
                    Price = entityCartItem.Sku.Price,
                    Discount = entityCartItem.Sku.Discount
                };

                list.Add(new CartItem(cartItemId, cartItemSku, entityCartItem.Amount));
            }

            // Task.FromResult only wraps the already finished list to fit the async signature.
            return await Task.FromResult(list);
        }

        public async Task<CartItem> GetAsync(Guid id)
        {
            // Unlike GetAllAsync, no key check is made: an id with no entry makes the indexer
            // throw, and a non-string value fails the cast.
            var entityCartItem = JsonConvert.DeserializeObject<Entities.Shopping.CartItem>((string)_context.CartItems[id.ToString()]);

            var cartItemSku = new Sku
            {
                Id = entityCartItem.Sku.Id,
                LongDescription = entityCartItem.Sku.LongDescription,
                ProductNumber = entityCartItem.Sku.ProductNumber,
                PlatformId = entityCartItem.Sku.PlatformId,
                PlatformName = entityCartItem.Sku.PlatformName,
                Price = entityCartItem.Sku.Price,
                Discount = entityCartItem.Sku.Discount
            };

            var cartItem = new CartItem(id, cartItemSku, entityCartItem.Amount);
            return await Task.FromResult(cartItem);
        }

        public async Task RemoveAsync(CartItem cartItem)
        {
            // Removing a key that is not present is not an error here; Remove just returns false,
            // and the save still runs.
            _context.CartItems.Remove(cartItem.Id.ToString());
            await Application.Current.SavePropertiesAsync();
        }

        public async Task UpdateAsync(CartItem cartItem)
        {
            var sku = new Entities.Shopping.Sku(cartItem.Sku.Id,
                cartItem.Sku.LongDescription,
                cartItem.Sku.Price,
                cartItem.Sku.ProductNumber,
                cartItem.Sku.PlatformId,
                cartItem.Sku.PlatformName,
                cartItem.Sku.Discount);

            var entityCartItem = new Entities.Shopping.CartItem
            {
                Amount = cartItem.Amount,
                Sku = sku
            };

            // The indexer inserts or overwrites, so unlike AddAsync this never throws whether the
            // key is missing or already present.
            _context.CartItems[cartItem.Id.ToString()] = JsonConvert.SerializeObject(entityCartItem);
            await Application.Current.SavePropertiesAsync();
        }
    }
}
