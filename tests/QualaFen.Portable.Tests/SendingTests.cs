/*
 * Calls the cart-sending use cases directly, without pages, against the test server. A SKU is
 * added to a cart held by a repository over a new context, and then sending to distributors or to
 * a signed-out user must fail. Each test checks that no post reached the server, counting only
 * posts made after postsBefore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using QualaFen.Portable.ApplicationLogic.UseCases.CartProcess.SendCartToDistributors;
using QualaFen.Portable.ApplicationLogic.UseCases.CartProcess.SendCartToMe;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.AddCartItem;
using QualaFen.Portable.Domain.Cart;
using QualaFen.Portable.Domain.Distributor;
using QualaFen.Portable.Infrastructure.AppPropertiesDataAccess.Repositories;
using QualaFen.Portable.Infrastructure.Services.Auth;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Server;
using Xamarin.Forms;
using Xunit;

namespace QualaFen.Portable.Tests
{
    [Collection("server")]
    public class SendingTests : IDisposable
    {
        readonly CartItemRepository cart;
        readonly int postsBefore = ServerApp.Posts.Count;

        public SendingTests()
        {
            TestHost.Init();
            new Application();
            cart = new CartItemRepository(new Context());
            // Cleared so each test starts signed out; Dispose clears it again for the tests that
            // follow.
            AuthenticationState.Account = null;
        }

        public void Dispose() => AuthenticationState.Account = null;

        List<ServerApp.Post> NewPosts() => ServerApp.Posts.Skip(postsBefore).ToList();

        /// <summary>
        /// The repository is passed for both use-case parameters, so the added item lands in the
        /// same cart that the send use cases read.
        /// </summary>
        Task AddToCart() => new AddCartItemUseCase(cart, cart).Execute(
            new Sku { Id = 101, ProductNumber = "A14-8-256", Price = 899, LongDescription = "Notebook A14", PlatformName = "Notebook A14" });

        /// <summary>
        /// Each id becomes a distributor named "d" followed by the id.
        /// </summary>
        static DistributorCollection Chosen(params int[] ids)
        {
            var chosen = new DistributorCollection();
            chosen.Distributors.AddRange(ids.Select(id => new Distributor(id, "d" + id)));
            return chosen;
        }

        [Fact]
        public async Task RefusedOfferRequestsReachTheCaller()
        {
            var send = new SendCartToDistributorsUseCase(cart, new DistributorRestService());

            // The gateway refuses an empty cart before posting.
            await Assert.ThrowsAsync<ArgumentNullException>(() => send.ExecuteAsync(Chosen(1)));

            // The server refuses an unknown distributor; the failed post reaches the caller.
            await AddToCart();
            // Both refusals are checked by exception type only; the cart still holds the one SKU
            // here.
            await Assert.ThrowsAsync<HttpRequestException>(() => send.ExecuteAsync(Chosen(9)));
            // The refused request leaves no recorded post.
            Assert.Empty(NewPosts());
        }

        [Fact]
        public async Task SendingToMeSignedOutIsRefused()
        {
            await AddToCart();

            // Passed as a method group; while signed out the send throws HttpRequestException.
            await Assert.ThrowsAsync<HttpRequestException>(new SendCartToMeUseCase(cart, new SendCartRestService()).ExecuteAsync);
            // The file service reports the same refusal as false rather than throwing.
            Assert.False(await new FileRestService().SendFileToMe());
            Assert.Empty(NewPosts());
        }
    }
}
