/*
 * An AccountStore in which every operation does nothing: saves and deletes discard their input,
 * and lookups return an empty list, so design-time code can run without platform secure storage.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Auth;

namespace QualaFen.Portable.Infrastructure.Services.Auth
{
    public class AccountStoreMock : AccountStore
    {
        public override void Delete(Account account, string serviceId)
        {
        }

        public override Task DeleteAsync(Account account, string serviceId)
        {
            return Task.CompletedTask;
        }

        public override IEnumerable<Account> FindAccountsForService(string serviceId)
        {
            return new List<Account>();
        }

        /// <summary>
        /// Each call returns a new empty list, so a caller may add to it without affecting later
        /// lookups.
        /// </summary>
        public override Task<List<Account>> FindAccountsForServiceAsync(string serviceId)
        {
            return Task.FromResult(new List<Account>());
        }

        public override void Save(Account account, string serviceId)
        {
        }

        public override Task SaveAsync(Account account, string serviceId)
        {
            return Task.CompletedTask;
        }
    }
}
