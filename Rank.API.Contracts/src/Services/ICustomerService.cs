/*
 * Asynchronous customer operations; Logout returns a plain Task with no Response to check.
 */
using System.Threading.Tasks;
using Rank.API.Contracts.Data;
using Rank.API.Contracts.Transfer;

namespace Rank.API.Contracts.Services
{
    public interface ICustomerService
    {
        Task<Response<CustomerDetails>> GetDetails();

        Task Logout();

        Task<Response> ChangePassword(string newPassword);

        Task<Response> ChangePersonalDetails(Person personalDetails);
    }
}
