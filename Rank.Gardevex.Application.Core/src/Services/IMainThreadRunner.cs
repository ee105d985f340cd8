/*
 * Runs delegates through one runner: a plain action, an awaited task, or a task that returns a
 * value.
 */
using System;

using System.Threading.Tasks;

namespace Rank.Gardevex.Application.Core.Services
{
    public interface IMainThreadRunner
    {
        void Run(Action action);
        Task Run(Func<Task> action);
        Task<T> Run<T>(Func<Task<T>> action);
    }
}
