/*
 * Checks the cart use cases against one repository: after one SKU is added, decreasing its amount
 * by one throws ArgumentOutOfRangeException, and the stored amount stays 1.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.AddCartItem;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.DecreaseAmountOfCartItem;
using QualaFen.Portable.Domain.Cart;
using QualaFen.Portable.Infrastructure.AppPropertiesDataAccess.Repositories;
using Xamarin.Forms;
using Xunit;

namespace QualaFen.Portable.Tests
{
    public class CartTests
    {
        [Fact]
        public async Task DecreaseAtOneThrowsAndStoresNothing()
        {
            TestHost.Init();
            // The new Application becomes Xamarin.Forms' Application.Current; the test keeps no
            // reference and relies only on that side effect.
            new Application();
            var repository = new CartItemRepository(new Context());
            // The same repository object is passed for both constructor parameters of each use
            // case.
            await new AddCartItemUseCase(repository, repository).Execute(
                new Sku { Id = 1, ProductNumber = "A1", Price = 10, LongDescription = "d A1", PlatformName = "P" });
            // Single fails the test unless the add stored exactly one item.
            var id = (await repository.GetAllAsync()).Single().Id;

            await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => new DecreaseAmountOfCartItemByOneUseCase(repository, repository).Execute(id));

            // Reading the item back shows that the failed decrease left its amount at 1.
            Assert.Equal(1, (await repository.GetAsync(id)).Amount);
        }
    }
}
