/*
 * Asynchronous reads of the help, play points and legal information, each as a GeneralInfo.
 */
using System.Threading.Tasks;
using Rank.API.Contracts.Data;
using Rank.API.Contracts.Transfer;

namespace Rank.API.Contracts.Services
{
    public interface IInfoService
    {
        Task<Response<GeneralInfo>> GetHelpInfo();

        Task<Response<GeneralInfo>> GetPlaypointsInfo();

        Task<Response<GeneralInfo>> GetLegalInfo();
    }
}
