// Stands in for the MetroLog logging library: a logger per type that writes each entry as one line
// to the debug log while logging is enabled, and the target/layout types the app's own targets
// derive from.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MetroLog.Layouts;

namespace MetroLog
{
    public interface ILogger
    {
        void Debug(string message, params object[] ps);

        void Error(string message, params object[] ps);
    }

    public interface ILogManager
    {
        ILogger GetLogger(Type type);
    }

    public static class LogManagerFactory
    {
        public static LoggingConfiguration DefaultConfiguration { get; set; }

        public static ILogManager DefaultLogManager { get; } = new LogManager();
    }

    public class LoggingConfiguration
    {
        public bool IsEnabled { get; set; }
    }

    public class LogEventInfo
    {
        public string Message { get; set; }
    }

    public class LogWriteContext
    {
    }

    internal sealed class LogManager : ILogManager
    {
        public ILogger GetLogger(Type type)
        {
            return new Logger(type.Name);
        }
    }

    internal sealed class Logger : ILogger
    {
        private readonly string _name;

        public Logger(string name)
        {
            _name = name;
        }

        public void Debug(string message, params object[] ps)
        {
            Write("DEBUG", message, ps);
        }

        public void Error(string message, params object[] ps)
        {
            Write("ERROR", message, ps);
        }

        private void Write(string level, string message, object[] ps)
        {
            // Logging is off only when a configuration says so.
            var configuration = LogManagerFactory.DefaultConfiguration;
            if (configuration != null && !configuration.IsEnabled)
                return;
            var text = ps == null || ps.Length == 0 ? message : string.Format(message, ps);
            System.Diagnostics.Debug.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + level + " " + _name + ": " + text);
        }
    }
}

namespace MetroLog.Layouts
{
    public abstract class Layout
    {
    }

    public class NullLayout : Layout
    {
    }
}

namespace MetroLog.Targets
{
    /// <summary>
    /// A target that collects entries and flushes them in batches of Threshold.
    /// </summary>
    public abstract class BufferedTarget
    {
        protected BufferedTarget(Layout layout, int threshold)
        {
            Layout = layout;
            Threshold = threshold;
        }

        public Layout Layout { get; }

        public int Threshold { get; }

        protected abstract Task DoFlushAsync(LogWriteContext context, IEnumerable<LogEventInfo> toFlush);
    }
}
