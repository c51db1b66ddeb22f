/*
 * Fetches the latest notifications through the notifications REST service and wraps each in a
 * NotificationViewModel for the list base class.
 */
using System;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.Infrastructure.Services.Net;
using System.Collections.Generic;
using QualaFen.Portable.MvvmApp.Misc.Models;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
    public class NotificationListViewModel : BaseListViewModel<NotificationViewModel>
    {
        private readonly NotificationsRestService notificationsRest = new NotificationsRestService();

        public NotificationListViewModel()
        {
        }

        protected override async Task<List<NotificationViewModel>> LoadItemsAsync()
        {
            ResultList<Notification> resultList = await notificationsRest.GetLatestNotifications();
            List<NotificationViewModel> items = new List<NotificationViewModel>();

            // A null result stands for a failed request: the connection error is shown and an
            // empty list returned; a successful but empty result also yields an empty list,
            // without an error.
            if (resultList != null)
                resultList.Items.ForEach(item => items.Add(new NotificationViewModel(item)));
            else
                await DisplayConnectionError();

            return items;
        }
    }
}
