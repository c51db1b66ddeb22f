// Stand-in for Xamarin.Auth's AccountStore. The device's store (Create) keeps the accounts as
// accounts.json in the data folder (QUALAFEN_DATA), so a sign-in outlives a restart.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QualaFen.Stubs;

namespace Xamarin.Auth
{
    public abstract class AccountStore
    {
        /// <summary>
        /// Here the store keeps accounts in a JSON file in the data folder. Xamarin.Auth's Create
        /// returns the platform's secure store instead (the Keychain on iOS, the KeyStore on
        /// Android).
        /// </summary>
        public static AccountStore Create() => new FileAccountStore();

        public abstract void Delete(Account account, string serviceId);
        public abstract Task DeleteAsync(Account account, string serviceId);
        public abstract IEnumerable<Account> FindAccountsForService(string serviceId);
        public abstract Task<List<Account>> FindAccountsForServiceAsync(string serviceId);
        public abstract void Save(Account account, string serviceId);
        public abstract Task SaveAsync(Account account, string serviceId);
    }

    class FileAccountStore : AccountStore
    {
        // service id -> the properties of each stored account
        static Dictionary<string, List<Dictionary<string, string>>> Read() =>
            DataFolder.Read("accounts.json", new Dictionary<string, List<Dictionary<string, string>>>());

        static void Write(Dictionary<string, List<Dictionary<string, string>>> services) => DataFolder.Write("accounts.json", services);

        static bool Same(Account account, Dictionary<string, string> stored) =>
            stored.Count == account.Properties.Count && !stored.Except(account.Properties).Any();

        public override void Delete(Account account, string serviceId)
        {
            var services = Read();
            if (services.TryGetValue(serviceId, out var accounts))
            {
                accounts.RemoveAll(stored => Same(account, stored));
                Write(services);
            }
        }

        public override Task DeleteAsync(Account account, string serviceId)
        {
            Delete(account, serviceId);
            return Task.CompletedTask;
        }

        public override IEnumerable<Account> FindAccountsForService(string serviceId) =>
            Read().TryGetValue(serviceId, out var accounts)
                ? accounts.Select(properties => new Account(properties)).ToList()
                : new List<Account>();

        public override Task<List<Account>> FindAccountsForServiceAsync(string serviceId) =>
            Task.FromResult(FindAccountsForService(serviceId).ToList());

        public override void Save(Account account, string serviceId)
        {
            var services = Read();
            if (!services.TryGetValue(serviceId, out var accounts))
                services[serviceId] = accounts = new List<Dictionary<string, string>>();
            // Here an earlier account is replaced only if all its properties are equal.
            // Xamarin.Auth replaces the account with the same Username, so in this stub a re-saved
            // account with new tokens sits beside the old one.
            accounts.RemoveAll(stored => Same(account, stored));
            accounts.Add(new Dictionary<string, string>(account.Properties));
            Write(services);
        }

        public override Task SaveAsync(Account account, string serviceId)
        {
            Save(account, serviceId);
            return Task.CompletedTask;
        }
    }
}
