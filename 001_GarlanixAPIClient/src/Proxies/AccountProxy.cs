using System.Threading.Tasks;
using Garlanix.API.Client.Configuration;
using Garlanix.API.Client.Security;
using Garlanix.API.Contracts.Data;
using Garlanix.API.Contracts.Services;
using Garlanix.API.Contracts.Transfer;

namespace Garlanix.API.Client.Proxies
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

        public Task<Response<PaymentMethod[]>> GetPaymentMethods()
        {
            return Call<Response<PaymentMethod[]>>(Routes.PaymentMethod);
        }
    }
}
