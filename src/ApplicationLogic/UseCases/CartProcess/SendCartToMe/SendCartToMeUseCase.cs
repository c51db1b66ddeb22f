using QualaFen.Portable.ApplicationLogic.Gateway;
using QualaFen.Portable.ApplicationLogic.Repositories;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;

namespace QualaFen.Portable.ApplicationLogic.UseCases.CartProcess.SendCartToMe
{
    public class SendCartToMeUseCase : ISendCartToMeUseCase
    {
        private readonly ICartItemReadOnlyRepository _repository;
        private readonly ICartGateway _sendCartToMeGateWay;

        public SendCartToMeUseCase(ICartItemReadOnlyRepository repository, ICartGateway sendCartToMeGateWay)
        {
            _repository = repository;
            _sendCartToMeGateWay = sendCartToMeGateWay;
        }

        /// <summary>
        /// A missing cart throws, but any failure while sending is only written to the console, so
        /// callers cannot tell a failed send from a successful one.
        /// </summary>
        public async Task ExecuteAsync()
        {
            var cartItems = await _repository.GetAllAsync();

            if (cartItems == null)
            {
                throw new CartNotFoundException("The cart does not exist.");
            }

            // The gateway receives output copies, not the stored domain items.
            var cartItemOutputList = new List<CartItemOutput>();

            foreach (var cartItem in cartItems)
            {
                var cartItemOutput = new CartItemOutput(cartItem);
                cartItemOutputList.Add(cartItemOutput);
            }

            try
            {
                await _sendCartToMeGateWay.SendToMeAsync(cartItemOutputList);
            }
            catch(Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
            
        }
    }
}
