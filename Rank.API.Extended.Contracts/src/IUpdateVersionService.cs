/*
 * Checks a version string and returns update information for each platform.
 */
using System.Threading.Tasks;
using Rank.API.Extended.Contracts.Updates;

namespace Rank.API.Extended.Contracts
{
    public interface IUpdateVersionService
    {
        Task<UpdateResponse> CheckForUpdate(string version);
    }
}
