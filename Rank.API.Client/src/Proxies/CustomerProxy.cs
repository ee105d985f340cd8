/*
 * Customer session and profile operations over ProxyBase. Write operations wrap their argument in
 * Request<T>, which ProxyBase sends as a JSON body because those routes use PUT.
 */
using System.Threading.Tasks;
using Rank.API.Client.Configuration;
using Rank.API.Client.Security;
using Rank.API.Contracts.Data;
using Rank.API.Contracts.Services;
using Rank.API.Contracts.Transfer;

namespace Rank.API.Client.Proxies
{
    public class CustomerProxy : ProxyBase, ICustomerService
    {
        public CustomerProxy(FederationProviderBase federationProvider)
            : base(federationProvider)
        {
        }

        public Task<Response<CustomerDetails>> GetDetails()
        {
            return Call<Response<CustomerDetails>>(Routes.Customer);
        }

        public Task Logout()
        {
            // A DELETE with no data; the reply is deserialized into object and dropped, but an
            // HTTP or parse failure still faults the returned task.
            return Call(Routes.CustomerLogout);
        }

        public Task<Response> ChangePassword(string newPassword)
        {
            // Wrapping the password in Request<string> makes it travel inside the JSON body of the
            // PUT, not in the URL.
            var request = new Request<string>(newPassword);
            return Call<Response>(Routes.ChangePassword, request);
        }

        public Task<Response> ChangePersonalDetails(Person personalDetails)
        {
            // Same wrapping as ChangePassword, so the Person is sent as a JSON object in the PUT
            // body.
            var request = new Request<Person>(personalDetails);
            return Call<Response>(Routes.ChangePersonalDetails, request);
        }
    }
}
