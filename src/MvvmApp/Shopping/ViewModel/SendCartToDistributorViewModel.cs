using QualaFen.Portable.ApplicationLogic.UseCases.CartProcess.GetDistributor;
using QualaFen.Portable.ApplicationLogic.UseCases.CartProcess.SendCartToDistributors;
using QualaFen.Portable.ApplicationLogic.UseCases.Shopping.EmptyCartUseCase;
using QualaFen.Portable.Domain.Distributor;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Core.Views;
using QualaFen.Portable.MvvmApp.Localization;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Shopping.ViewModel
{
    /// <summary>
    /// Backs the popup that sends the cart to the distributors the user ticks.
    /// </summary>
    public class SendCartToDistributorViewModel : BaseViewModel
    {
        private readonly IEmptyCartUseCase _emptyCartUseCase;
        private readonly ISendCartToDistributorsUseCase _sendCartToDistributorsUseCase;

        public SendCartToDistributorViewModel(IGetDistributorsUseCase getDistributorsUseCase,
            IEmptyCartUseCase emptyCartUseCase,
            ISendCartToDistributorsUseCase sendCartToDistributorsUseCase)
        {
            _emptyCartUseCase = emptyCartUseCase;
            _sendCartToDistributorsUseCase = sendCartToDistributorsUseCase;

            Distributors = new ObservableCollection<Model.Distributor>();
            AbortCommand = new Command(Abort);
            SendToDistributorCommand = new Command(SendToDistributor);
            LoadDistributors(getDistributorsUseCase);
        }

        public ObservableCollection<Model.Distributor> Distributors { get; }

        public ICommand AbortCommand { get; }

        public ICommand SendToDistributorCommand { get; }

        private async void LoadDistributors(IGetDistributorsUseCase getDistributorsUseCase)
        {
            try
            {
                var output = await getDistributorsUseCase.Execute();
                output.DistributorOutputs.ForEach(d => Distributors.Add(new Model.Distributor(d.Id, d.Name)));
            }
            catch (Exception ex)
            {
                // The list stays empty; nothing can be sent then.
                Console.WriteLine("Could not load distributors: " + ex.Message);
            }
        }

        /// <summary>
        /// Closes the popup and leaves the cart as it is.
        /// </summary>
        private async void Abort()
        {
            await PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Sends the cart to the ticked distributors, empties it, closes the popup and tells the
        /// user the request was sent. If sending fails, the cart is kept and the connection error
        /// is shown.
        /// </summary>
        private async void SendToDistributor()
        {
            var distributors = new DistributorCollection();
            distributors.Distributors.AddRange(Distributors.Where(d => d.IsChecked).Select(d => new Domain.Distributor.Distributor(d.Id, d.Name)));
            distributors.Count = distributors.Distributors.Count;
            if (distributors.Count == 0)
            {
                // With no one ticked the popup stays open and the cart is kept.
                return;
            }

            try
            {
                await _sendCartToDistributorsUseCase.ExecuteAsync(distributors);
                await _emptyCartUseCase.ExecuteAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Could not send cart to distributors: " + ex.Message);
                await PopupNavigation.Instance.PopAsync();
                await DisplayConnectionError();
                return;
            }

            await PopupNavigation.Instance.PopAsync();
            await PopupNavigation.Instance.PushAsync(new AlertPopupPage(ApplicationResources.REQUEST_WAS_SENT_HEADER, ApplicationResources.REQUEST_WAS_SENT_BODY));
        }
    }
}
