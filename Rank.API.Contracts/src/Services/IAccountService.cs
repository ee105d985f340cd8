/*
 * Asynchronous account operations; each result comes wrapped in a Response, and card registration
 * returns its own response type.
 */
using Rank.API.Contracts.Data;
using Rank.API.Contracts.Transfer;
using System.Threading.Tasks;

namespace Rank.API.Contracts.Services
{
    public interface IAccountService
    {
        Task<Response<Account>> GetAccount();

        Task<Response> Deposit(MoneyTransferRequest request);

        Task<Response> Withdraw(MoneyTransferRequest request);

        Task<Response<PaymentMethod[]>> GetPaymentMethods();

        Task<CardRegistrationResponse> CardRegistration(CardRegistrationRequest request);
    }
}
