// Stands in for Xamarin.Insights crash reporting: a report is written as a line to standard error.
using System;

namespace Xamarin
{
    public static class Insights
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// The context is the host's (an Android Context).
        /// </summary>
        public static void Initialize(string apiKey, object context)
        {
            IsInitialized = true;
        }

        public static void Report(Exception exception)
        {
            Console.Error.WriteLine("Insights report: " + exception);
        }
    }
}
