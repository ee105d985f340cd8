// Stands in for the Donky SDK core (Donky.Core): the core singleton with its services, modules and
// local events, the app state and the result of a network call. Kept in memory.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Donky.Core.Assets;
using Donky.Core.Registration;

namespace Donky.Core
{
    public sealed class DonkyCore
    {
        public static DonkyCore Instance { get; } = new DonkyCore();

        private readonly object _lock = new object();
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();
        private readonly List<ModuleDefinition> _modules = new List<ModuleDefinition>();
        private readonly Dictionary<Type, List<Delegate>> _subscribers = new Dictionary<Type, List<Delegate>>();

        private DonkyCore()
        {
            RegistrationController = new RegistrationController();
            RegisterService<IAssetHelper>(new AssetHelper());
        }

        public bool IsInitialised { get; private set; }

        public RegistrationController RegistrationController { get; }

        internal AppState AppState { get; } = new AppState();

        /// <summary>
        /// Registers this device with the network under the app's API key.
        /// </summary>
        public Task<ApiResult> InitialiseAsync(string apiKey)
        {
            IsInitialised = !string.IsNullOrEmpty(apiKey);
            return Task.FromResult(new ApiResult { IsSuccess = IsInitialised });
        }

        /// <summary>
        /// A service registered by the core or by an initialised module.
        /// </summary>
        public T GetService<T>()
        {
            lock (_lock)
            {
                if (_services.TryGetValue(typeof(T), out var service))
                    return (T)service;
            }
            throw new InvalidOperationException(typeof(T).Name + " is not registered: initialise the Donky module that provides it.");
        }

        public void SubscribeToLocalEvent<T>(Action<T> handler)
        {
            lock (_lock)
            {
                if (!_subscribers.TryGetValue(typeof(T), out var handlers))
                    _subscribers[typeof(T)] = handlers = new List<Delegate>();
                handlers.Add(handler);
            }
        }

        /// <summary>
        /// Hands the event to every handler subscribed to its type, in the order they subscribed.
        /// </summary>
        public void PublishLocalEvent<T>(T theEvent, ModuleDefinition publisher)
        {
            Delegate[] handlers;
            lock (_lock)
            {
                if (!_subscribers.TryGetValue(typeof(T), out var list))
                    return;
                handlers = list.ToArray();
            }
            foreach (Action<T> handler in handlers)
                handler(theEvent);
        }

        internal void RegisterModule(ModuleDefinition module)
        {
            lock (_lock)
            {
                if (!_modules.Contains(module))
                    _modules.Add(module);
            }
        }

        internal bool IsModuleRegistered(ModuleDefinition module)
        {
            lock (_lock)
                return _modules.Contains(module);
        }

        internal void RegisterService<T>(T service)
        {
            lock (_lock)
                _services[typeof(T)] = service;
        }
    }

    public sealed class ModuleDefinition
    {
        public ModuleDefinition(string name, string version)
        {
            Name = name;
            Version = version;
        }

        public string Name { get; }

        public string Version { get; }
    }

    public interface IAppState
    {
        /// <summary>
        /// True while the app is in the foreground.
        /// </summary>
        bool IsOpen { get; }
    }

    internal sealed class AppState : IAppState
    {
        public bool IsOpen { get; set; }
    }

    public class ApiResult
    {
        public bool IsSuccess { get; set; }
    }
}
