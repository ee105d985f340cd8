/*
 * Mutable record of one call's HTTP status code, response body or error message, and token.
 */
using System.Net;

namespace Rank.API.Client.Proxies
{
    public class ResponseState
    {
        public HttpStatusCode StatusCode { get; set; }
        public string Message { get; set; }
        public string Token { get; set; }
    }
}
