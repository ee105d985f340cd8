/*
 * Exposes account operations through the ProxyBase call pipeline, mapping each supported method to
 * one fixed route. Withdraw and CardRegistration throw NotSupportedException at once and make no
 * network call.
 */
using System.Threading.Tasks;
using Rank.API.Client.Configuration;
using Rank.API.Client.Security;
using Rank.API.Contracts.Data;
using Rank.API.Contracts.Services;
using Rank.API.Contracts.Transfer;

namespace Rank.API.Client.Proxies
{
    public class AccountProxy : ProxyBase, IAccountService
    {
        public AccountProxy(FederationProviderBase federationProvider)
            : base(federationProvider)
        {
        }

        public Task<Response<Account>> GetAccount()
        {
            return Call<Response<Account>>(Routes.Account);
        }

        public Task<Response> Deposit(MoneyTransferRequest request)
        {
            // The route is a POST, so ProxyBase serializes the request as a JSON body rather than
            // a query string.
            return Call<Response>(Routes.CustomerDeposit, request);
        }

        public Task<Response> Withdraw(MoneyTransferRequest request)
        {
            throw new System.NotSupportedException();
        }

        public Task<CardRegistrationResponse> CardRegistration(CardRegistrationRequest request)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Issues a GET with no data, so the address is just the base address plus
        /// "Account/PaymentMethod".
        /// </summary>
        public Task<Response<PaymentMethod[]>> GetPaymentMethods()
        {
            return Call<Response<PaymentMethod[]>>(Routes.PaymentMethod);
        }
    }
}
