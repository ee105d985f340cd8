/*
 * A buffered log target that posts each flushed batch of events as JSON to one fixed URL. A flush
 * wraps the events in a LogPackage, and Call sends it with the older Begin/End WebRequest pattern.
 * A TaskCompletionSource links the two callbacks to the Task it returns. The request stream is
 * written first, and GetResponse is called only after that write succeeds. Every exception,
 * whether from writing or from reading the response, faults the returned task and is not thrown.
 */
namespace Rank.Gardevex.Application.Core.Logging
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Reflection;
    using System.Text;
    using System.Threading.Tasks;

    using MetroLog;
    using MetroLog.Layouts;
    using MetroLog.Targets;

    using Newtonsoft.Json;

    using Rank.API.Client.Support;

    public class PostTarget : BufferedTarget
    {
        /// <summary>
        /// Uses a NullLayout, so events reach the package as LogEventInfo objects and are not
        /// turned into formatted text first.
        /// </summary>
        public PostTarget(int threshold, Uri uri) : this(new NullLayout(), threshold, uri)
        {
        }
        public PostTarget(Layout layout, int threshold, Uri url) : base(layout, threshold)
        {
            this.Url = url;
        }

        public Uri Url { get; private set; }

        public event EventHandler<CancelEventArgs> Posting;

        protected Task Call(Uri route, LogPackage data)
        {
            var tcs = new TaskCompletionSource<object>();
            var request = WebRequest.Create(route.AbsoluteUri);
            request.Method = "POST";

            // GetDeclaredProperty finds only properties declared on the concrete request type, and
            // setting the value to null clears the proxy for this request.
            var proxyProperty = request.GetType().GetTypeInfo().GetDeclaredProperty("Proxy");
            proxyProperty.SetValue(request, null);
            // TypeNameHandling.Objects writes a "$type" entry for each object, so the receiver can
            // tell which types the package and its events are.
            var body = JsonConvert.SerializeObject(data, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects });
            request.ContentType = "application/json";

            request.BeginGetRequestStream(
                ar =>
                {
                    try
                    {
                        // Write out the POST Data.
                        using (var mystream = request.EndGetRequestStream(ar))
                        {
                            var postBytes = Encoding.UTF8.GetBytes(body);
                            mystream.Write(postBytes, 0, postBytes.Length);
                        }
                    }
                    catch (Exception ex)
                    {
                        tcs.SetException(ex);
                        return;
                    }
                    // This runs only after the body has been fully written and the stream
                    // disposed.
                    this.GetResponse(request, tcs);
                },
                null);

            return tcs.Task;
        }

        /// <summary>
        /// Every flush builds a new package from the buffered events and posts it to Url.
        /// </summary>
        protected override Task DoFlushAsync(LogWriteContext context, IEnumerable<LogEventInfo> errors)
        {
            return this.Call(this.Url, new LogPackage(errors));
        }

        /// <summary>
        /// Reads the whole response body and deserializes it as T. PostTarget calls it with T as
        /// object, so any JSON the server sends completes the task.
        /// </summary>
        private void GetResponse<T>(WebRequest request, TaskCompletionSource<T> tcs)
        {
            request.BeginGetResponse(
                asyncAccessResponse =>
                {
                    try
                    {
                        using (var response = request.EndGetResponse(asyncAccessResponse))
                        {
                            var asString = new StreamReader(response.GetResponseStream()).ReadToEnd();

                            var result = JsonConvert.DeserializeObject<T>(asString, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });

                            tcs.SetResult(result);
                        }
                    }
                    catch (WebException webException)
                    {
                        // The fault is rewrapped with the text from the GetMessage extension, and
                        // the original WebException is kept as the inner exception.
                        var message = webException.GetMessage();
                        tcs.SetException(new WebException(message, webException));
                    }
                    catch (Exception ex)
                    {
                        tcs.SetException(ex);
                    }
                },
                null);
        }
    }
}
