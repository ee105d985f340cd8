/*
 * Exposes one read-only IsConnected flag for callers to check.
 */
namespace Rank.Gardevex.Application.Core.Services
{
    public interface IConnectivityProvider
    {
        bool IsConnected { get; }
    }
}
