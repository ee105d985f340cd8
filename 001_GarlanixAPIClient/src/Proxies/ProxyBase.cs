using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Garlanix.API.Client.Configuration;
using Garlanix.API.Client.Security;
using Newtonsoft.Json;
using Garlanix.API.Client.Support;
using Garlanix.API.Contracts.Transfer;

namespace Garlanix.API.Client.Proxies
{
    public abstract partial class ProxyBase : IProxy
    {
        private readonly FederationProviderBase _federationProvider;

        protected ProxyBase(FederationProviderBase federationProvider)
        {
            _federationProvider = federationProvider;
        }

        protected Task Call(Route restRoute, object data = null, TimeSpan? timeout = null)
        {
            return Call<object>(restRoute, data);
        }

        protected Task<T> Call<T>(Route restRoute, object data = null, TimeSpan? timeout = null)
        {
            return Call<T>(restRoute, ApiSettings.BaseAddress, data, timeout);
        }

        private string ConvertToQueryString(object data)
        {
            var properties = data.GetType().GetRuntimeProperties().Where(p => p.GetValue(data, null) != null).Select(p => p.Name + "=" + p.GetValue(data, null).ToString());
            return string.Join("&", properties);
        }

        private void GetResponse<T>(WebRequest request, TaskCompletionSource<T> tcs, ResponseState responseState, CancellationTokenSource timeoutSource)
        {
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
                        var data = JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings
                        {
                            TypeNameHandling = TypeNameHandling.None
                        });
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
                    SetResponseState(ex.Response, responseState);
                    var message = ex.GetMessage();
                    responseState.Message = message;
                    tcs.SetException(new WebException(message, ex));
                }
                catch (Exception ex)
                {
                    SetResponseState(HttpStatusCode.InternalServerError, responseState);
                    tcs.SetException(ex);
                }
                finally
                {
                    if (!timeoutSource.IsCancellationRequested)
                    {
                        timeoutSource.Cancel();
                    }
                }
            }, null);
        }

        private static void SetResponseState(WebResponse webResponse, ResponseState responseState)
        {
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
