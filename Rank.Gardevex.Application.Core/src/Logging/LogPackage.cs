/*
 * Packs a batch of log events with details about the running app, as the payload that PostTarget
 * serializes to JSON.
 */
namespace Rank.Gardevex.Application.Core.Logging
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;

    using MetroLog;

    public class LogPackage
    {
        public LogPackage(IEnumerable<LogEventInfo> events)
        {
            // The events are copied into an array so the package holds a fixed snapshot, even if
            // the source sequence changes later.
            this.Events = events.ToArray();
            this.IsDebugging = Debugger.IsAttached;

            // The name and version come from the assembly that holds LogPackage, whichever app is
            // running it.
            var assemblyName = this.GetType().GetTypeInfo().Assembly.GetName();
            this.AppVersion = assemblyName.Version;
            this.AppName = assemblyName.Name;
        }

        public string AppName { get; private set; }

        public Version AppVersion { get; private set; }

        public LogEventInfo[] Events { get; private set; }

        public bool IsDebugging { get; private set; }
    }
}
