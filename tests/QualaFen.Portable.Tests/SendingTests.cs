using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using QualaFen.Portable.ApplicationLogic.UseCases.CartProcess.GetDistributor;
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
            AuthenticationState.Account = null;
        }

        public void Dispose() => AuthenticationState.Account = null;

        List<ServerApp.Post> NewPosts() => ServerApp.Posts.Skip(postsBefore).ToList();

        Task AddToCart() => new AddCartItemUseCase(cart, cart).Execute(
            new Sku { Id = 101, ProductNumber = "A14-8-256", Price = 899, LongDescription = "Notebook A14", PlatformName = "Notebook A14" });

        static DistributorCollection Chosen(params int[] ids)
        {
            var chosen = new DistributorCollection();
            chosen.Distributors.AddRange(ids.Select(id => new Distributor(id, "d" + id)));
            return chosen;
        }

        [Fact]
        public async Task DistributorsReadAndOfferRequestsSent()
        {
            var gateway = new DistributorRestService();
            var distributors = (await new GetDistributorsUseCase(gateway).Execute()).DistributorOutputs;
            Assert.Equal(new[] { "Vendor North Ltd", "Vendor South Ltd", "Vendor West Ltd" }, distributors.Select(d => d.Name));
            Assert.Equal("sales@north.example", (await gateway.GetDistributorsDetailsAsync()).Items[0].Email);

            await AddToCart();
            await new SendCartToDistributorsUseCase(cart, gateway).ExecuteAsync(Chosen(1, 3));

            var posts = NewPosts();
            Assert.Equal(new[] { "distributors/1/offer_requests", "distributors/3/offer_requests" }, posts.Select(p => p.Path));
            Assert.Contains("\"Pn\":\"A14-8-256\"", posts[0].Body);
        }

        [Fact]
        public async Task RefusedOfferRequestsReachTheCaller()
        {
            var send = new SendCartToDistributorsUseCase(cart, new DistributorRestService());

            // The gateway refuses an empty cart before posting.
            await Assert.ThrowsAsync<ArgumentNullException>(() => send.ExecuteAsync(Chosen(1)));

            // The server refuses an unknown distributor; the failed post reaches the caller.
            await AddToCart();
            await Assert.ThrowsAsync<HttpRequestException>(() => send.ExecuteAsync(Chosen(9)));
            Assert.Empty(NewPosts());
        }

        [Fact]
        public async Task CartSentToMeOnlyWhenSignedIn()
        {
            await AddToCart();
            var send = new SendCartToMeUseCase(cart, new SendCartRestService());

            await Assert.ThrowsAsync<HttpRequestException>(send.ExecuteAsync);
            Assert.Empty(NewPosts());

            AuthenticationState.Account = TestHost.SignIn("anna@example.com");
            await send.ExecuteAsync();
            var post = Assert.Single(NewPosts());
            Assert.Equal("cart/send_to_me", post.Path);
            Assert.Equal("anna@example.com", post.User);
            Assert.Contains("\"Amount\":1", post.Body);
        }

        [Fact]
        public async Task FilesSentToMeWhenSignedInAndToAValidAddress()
        {
            var files = new FileRestService();

            Assert.False(await files.SendFileToMe());
            Assert.False(await files.SendFileTo("bob@"));
            Assert.True(await files.SendFileTo("bob@example.org"));
            AuthenticationState.Account = TestHost.SignIn("anna@example.com");
            Assert.True(await files.SendFileToMe());

            Assert.Equal(new[] { "files/send_to", "files/send_to_me" }, NewPosts().Select(p => p.Path));
            Assert.Contains("bob@example.org", NewPosts()[0].Body);
            Assert.Equal("anna@example.com", NewPosts()[1].User);
        }
    }
}
