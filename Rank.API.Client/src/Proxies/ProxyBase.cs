/*
 * HTTP pipeline shared by all proxies. Call initializes the federation provider and attaches its
 * auth header when a token exists. Send then builds the address from base address plus route path
 * and puts data in the query string for GET or in a JSON or form-encoded body otherwise.
 * GetResponse finishes a TaskCompletionSource from the asynchronous response, and a cancellation
 * token lets the timeout helper abort the request until a result or error has been handled.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Rank.API.Client.Configuration;
using Rank.API.Client.Security;
using Newtonsoft.Json;
using Rank.API.Client.Support;
using Rank.API.Contracts.Transfer;

namespace Rank.API.Client.Proxies
{
    public abstract partial class ProxyBase : IProxy
    {
        /// <summary>
        /// A single provider instance shared by every call made through this proxy; each Call
        /// initializes it and reads its current Token.
        /// </summary>
        private readonly FederationProviderBase _federationProvider;

        protected ProxyBase(FederationProviderBase federationProvider)
        {
            _federationProvider = federationProvider;
        }

        /// <summary>
        /// Deserializes into object and discards the value, so the task only reports completion or
        /// failure.
        /// </summary>
        protected Task Call(Route restRoute, object data = null, TimeSpan? timeout = null)
        {
            return Call<object>(restRoute, data, timeout);
        }

        protected Task<T> Call<T>(Route restRoute, object data = null, TimeSpan? timeout = null)
        {
            // ApiSettings.BaseAddress is read at call time, so changing it affects later calls.
            return Call<T>(restRoute, ApiSettings.BaseAddress, data, timeout);
        }

        protected Task<T> Call<T>(Route restRoute, string baseAddress, object data = null, TimeSpan? timeout = null)
        {
            // Initialize runs on every call before Token is read, because the header below depends
            // on the token that is current then.
            _federationProvider.Initialize();
            var headers = new WebHeaderCollection();
            // With no token, the request goes out without an authorization header.
            if (_federationProvider.Token != null)
            {
                var header = _federationProvider.GetRequestHeader(_federationProvider.Token);
                headers[header.Key] = header.Value;
            }

            return Send<T>(restRoute, baseAddress, data, timeout, headers, false);
        }

        protected Task<T> CallPokerApi<T>(Route restRoute, string baseAddress, Parameters parameters)
        {
            // Poker calls skip provider initialization and send no headers; the Parameters object
            // becomes the query string or JSON body, depending on the route's verb.
            return Send<T>(restRoute, baseAddress, parameters, null, new WebHeaderCollection(), false);
        }

        protected Task<T> CallAuthApi<T>(Route restRoute, string baseAddress, object data, TimeSpan? timeout, WebHeaderCollection headers)
        {
            // This is the only path that form-encodes a non-GET body, which the token endpoint's
            // content type requires.
            return Send<T>(restRoute, baseAddress, data, timeout, headers, true);
        }

        private Task<T> Send<T>(Route restRoute, string baseAddress, object data, TimeSpan? timeout, WebHeaderCollection headers, bool formEncoded)
        {
            var address = baseAddress + restRoute.Path;
            // The separator depends on the existing path. GetPlaypointBalance("123") with data
            // {Page = 2} gives "points/?membershipNo=123&Page=2", while "Casino" with the same
            // data gives "Casino?Page=2".
            if (data != null && restRoute.Verb == "GET")
            {
                address += (address.Contains("?") ? "&" : "?") + ConvertToQueryString(data);
            }

            // Creating the request and writing the body happen synchronously, so a malformed
            // address or failed body write throws straight to the caller instead of faulting the
            // returned task.
            var request = WebRequest.Create(address);
            request.Method = restRoute.Verb;
            foreach (string key in headers)
            {
                request.Headers[key] = headers[key];
            }

            if (data != null && restRoute.Verb != "GET")
            {
                // Form-encoded bodies reuse the query-string builder, so their values are not
                // URL-escaped here; callers such as the token request escape them beforehand.
                var body = Encoding.UTF8.GetBytes(formEncoded ? ConvertToQueryString(data) : JsonConvert.SerializeObject(data));
                request.ContentType = formEncoded ? "application/x-www-form-urlencoded" : "application/json";
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }

            // GetResponse cancels timeoutSource in its finally block once the response or error
            // has been handled, and the same token is handed to WithTimeout together with a
            // callback that aborts the request.
            var tcs = new TaskCompletionSource<T>();
            var timeoutSource = new CancellationTokenSource();
            tcs.Task.WithTimeout(() => request.Abort(), timeoutSource.Token, timeout);
            GetResponse(request, tcs, new ResponseState(), timeoutSource);
            return tcs.Task;
        }

        private string ConvertToQueryString(object data)
        {
            // GetRuntimeProperties includes inherited and non-public properties; null values are
            // skipped and the rest are written with ToString and no escaping. For example, {Id =
            // 5, Name = null, Flag = true} gives "Id=5&Flag=True". Each getter is read twice.
            var properties = data.GetType().GetRuntimeProperties().Where(p => p.GetValue(data, null) != null).Select(p => p.Name + "=" + p.GetValue(data, null).ToString());
            return string.Join("&", properties);
        }

        private void GetResponse<T>(WebRequest request, TaskCompletionSource<T> tcs, ResponseState responseState, CancellationTokenSource timeoutSource)
        {
            // The callback runs when the response arrives and completes the task exactly once,
            // through SetResult or one of the two SetException calls.
            request.BeginGetResponse(asyncAccessResponse =>
            {
                try
                {
                    using (var response = request.EndGetResponse(asyncAccessResponse))
                    {
                        SetResponseState(response, responseState);
                        var responseStream = response.GetResponseStream();
                        var responseReader = new StreamReader(responseStream);
                        var json = responseReader.ReadToEnd();
                        responseState.Message = json;
                        // TypeNameHandling.Auto lets a "$type" property in the reply choose the
                        // concrete type being created.
                        var data = JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings
                        {
                            TypeNameHandling = TypeNameHandling.Auto
                        });
                        // When the result derives from Response, its Token is also copied into the
                        // response state.
                        var asResponse = data as Response;
                        if(asResponse != null)
                        {
                            responseState.Token = asResponse.Token; 
                        }

                        tcs.SetResult(data);
                    }
                }
                catch (WebException ex)
                {
                    // ex.Response is null when no HTTP response arrived, and then the status code
                    // is left unset. The new WebException carries the extracted message and keeps
                    // the original as its inner exception.
                    SetResponseState(ex.Response, responseState);
                    var message = ex.GetMessage();
                    responseState.Message = message;
                    tcs.SetException(new WebException(message, ex));
                }
                catch (Exception ex)
                {
                    // Any other failure, such as a JSON parse error, is recorded as status 500 and
                    // passed on unchanged.
                    SetResponseState(HttpStatusCode.InternalServerError, responseState);
                    tcs.SetException(ex);
                }
                finally
                {
                    // Cancels the timeout token only once, after the task has been completed
                    // either way.
                    if (!timeoutSource.IsCancellationRequested)
                    {
                        timeoutSource.Cancel();
                    }
                }
            }, null);
        }

        private static void SetResponseState(WebResponse webResponse, ResponseState responseState)
        {
            // A response that is not an HttpWebResponse leaves the status code unchanged.
            var httpWebResponse = webResponse as HttpWebResponse;
            if(httpWebResponse != null)
            {
                SetResponseState(httpWebResponse.StatusCode, responseState);
            }
        }

        private static void SetResponseState(HttpStatusCode responseStatusCode, ResponseState responseState)
        {
            responseState.StatusCode = responseStatusCode;
        }
    }
}
