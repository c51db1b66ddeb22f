/*
 * Clears every stored cart item through the write-only repository, then raises CartEmptied.
 */
using QualaFen.Portable.ApplicationLogic.Repositories;
using System;
using System.Threading.Tasks;

namespace QualaFen.Portable.ApplicationLogic.UseCases.Shopping.EmptyCartUseCase
{
    public class EmptyCartUseCase : IEmptyCartUseCase
    {
        private readonly ICartItemWriteOnlyRepository _cartItemWriteOnlyRepository;

        public EmptyCartUseCase(ICartItemWriteOnlyRepository cartItemWriteOnlyRepository) {   
            _cartItemWriteOnlyRepository = cartItemWriteOnlyRepository;
        }

        public async Task ExecuteAsync() {
            await _cartItemWriteOnlyRepository.ClearRepository();
            // The event is raised only after the clear completes. If ClearRepository throws, the
            // event does not fire.
            CartEmptied?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler CartEmptied;
    }
}
