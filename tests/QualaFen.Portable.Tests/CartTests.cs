using System;
using System.Linq;
using System.Threading.Tasks;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.AddCartItem;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.DecreaseAmountOfCartItem;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.EmptyCartUseCase;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.GetCartContent;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.RemoveCartItem;
using QualaFen.Portable.Domain.Cart;
using QualaFen.Portable.Infrastructure.AppPropertiesDataAccess.Repositories;
using Xamarin.Forms;
using Xunit;

namespace QualaFen.Portable.Tests
{
    public class CartTests
    {
        readonly CartItemRepository repository;

        public CartTests()
        {
            TestHost.Init();
            new Application();
            repository = new CartItemRepository(new Context());
        }

        static Sku Sku(string pn, double price = 10) =>
            new Sku { Id = pn.Length, ProductNumber = pn, Price = price, LongDescription = "d " + pn, PlatformName = "P" };

        [Fact]
        public async Task AddingTheSameProductNumberRaisesTheAmount()
        {
            var add = new AddCartItemUseCase(repository, repository);
            var added = 0;
            add.CartItemAdded += (s, e) => added++;

            await add.Execute(Sku("A1"));
            var line = Assert.Single(await repository.GetAllAsync());
            Assert.Equal(1, line.Amount);

            await add.Execute(Sku("A1"));
            await add.Execute(Sku("B2"));
            var lines = await repository.GetAllAsync();
            Assert.Equal(2, lines.Single(l => l.Sku.ProductNumber == "A1").Amount);
            Assert.Equal(2, lines.Count);
            Assert.Equal(3, added);
        }

        [Fact]
        public async Task DecreaseAtOneThrowsAndStoresNothing()
        {
            await new AddCartItemUseCase(repository, repository).Execute(Sku("A1"));
            var id = (await repository.GetAllAsync()).Single().Id;

            await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => new DecreaseAmountOfCartItemByOneUseCase(repository, repository).Execute(id));

            Assert.Equal(1, (await repository.GetAsync(id)).Amount);
        }

        [Fact]
        public async Task RemoveAndEmpty()
        {
            var add = new AddCartItemUseCase(repository, repository);
            await add.Execute(Sku("A1"));
            await add.Execute(Sku("B2"));
            var id = (await repository.GetAllAsync()).First(l => l.Sku.ProductNumber == "A1").Id;

            Assert.Equal(id, await new RemoveCartItemUseCase(repository, repository).Execute(id));
            Assert.Equal("B2", Assert.Single(await repository.GetAllAsync()).Sku.ProductNumber);

            var empty = new EmptyCartUseCase(repository);
            var emptied = false;
            empty.CartEmptied += (s, e) => emptied = true;
            await empty.ExecuteAsync();
            Assert.True(emptied);
            Assert.Empty(await new GetCartContentUseCase(repository).Execute());
        }

        [Fact]
        public async Task CartIsReadBackByAFreshApplication()
        {
            var add = new AddCartItemUseCase(repository, repository);
            await add.Execute(Sku("A1", 12.5));
            await add.Execute(Sku("A1", 12.5));

            new Application();
            var line = Assert.Single(await new CartItemRepository(new Context()).GetAllAsync());

            Assert.Equal("A1", line.Sku.ProductNumber);
            Assert.Equal(2, line.Amount);
            Assert.Equal(25, line.Cost);
        }
    }
}
