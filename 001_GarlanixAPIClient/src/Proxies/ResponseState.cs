using System.Net;

namespace Garlanix.API.Client.Proxies
{
    public class ResponseState
    {
        public HttpStatusCode StatusCode { get; set; }
        public string Message { get; set; }
        public string Token { get; set; }
    }
}
