/*
 * Has the same single read-only IsConnected flag as IConnectivityProvider, under a separate
 * interface.
 */
namespace Rank.Gardevex.Application.Core.Services
{
    public interface IConnectivityService
    {
        bool IsConnected { get; }
    }
}
