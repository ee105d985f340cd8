/*
 * Logs a user in with a two-step federated exchange. A SOAP request built from an embedded XML
 * template is posted to the federation address, and the Assertion or EncryptedAssertion element is
 * taken from the reply. That assertion is then posted form-encoded to the ACS endpoint, and
 * token_type, access_token and expires_in are read out of the reply by string search. Login blocks
 * on both steps, stores the resulting Token and raises LoggedIn.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Rank.API.Client.Configuration;
using Rank.API.Client.Support;

namespace Rank.API.Client.Security
{
    public partial class ActiveFederationProvider : FederationProviderBase, IActiveFederationProvider
    {
        private readonly string _acsEndpoint;
        private readonly string _acsNamespace;
        private readonly string _activeFederationAddress;
        private readonly string _scope;

        public ActiveFederationProvider()
        {
            _activeFederationAddress = ApiSettings.ActiveFederationAddress;
            _acsNamespace = ApiSettings.AcsNamespace;
            // The endpoint is the namespace with a fixed suffix appended directly, so the
            // namespace setting must end with a slash.
            _acsEndpoint = _acsNamespace + "v2/OAuth2-13";
            _scope = ApiSettings.Scope;

            // Load the SAML request template.
            var assembly = this.GetType().GetTypeInfo().Assembly;
            // The resource name is the assembly name plus a fixed suffix; if no such resource
            // exists, the template stays null and the failure only shows up at login in
            // GetSamlTokenRequest.
            string samlSignInRequestResource = string.Format("{0}.Resources.ActiveFederationTokenRequest.xml", assembly.GetName().Name);
            Stream stream = assembly.GetManifestResourceStream(samlSignInRequestResource);
            if (stream != null)
            {
                using (var reader = new StreamReader(stream))
                {
                    // Line breaks and tabs are removed so the template becomes a single line,
                    // while spaces are kept.
                    this.SamlSignInRequestFormat = reader.ReadToEnd().Replace("\n", string.Empty).Replace("\r", string.Empty).Replace("\t", string.Empty);
                }
            }
        }

        private string SamlSignInRequestFormat { get; set; }
        
        public override event EventHandler LoggedIn;

        /// <summary>
        /// The SAML step is awaited with .Result, so a failure there throws an AggregateException
        /// right here, while the access-token step is returned as a task that has not yet
        /// completed.
        /// </summary>
        public Task<Token> GetToken(string userName, string password, bool encrypted)
        {
            var tokenSaml = this.GetSamlToken(userName, password, encrypted).Result;
            return this.GetAccessToken(tokenSaml);
        }

        public void Login(string userName, string password)
        {
            try
            {
                var getTokenTask = GetToken(userName, password, ApiSettings.UseEncryptedToken);
                getTokenTask.Wait();
                // Token is assigned only after both steps succeed, and LoggedIn is raised only
                // then.
                Token = getTokenTask.Result;

                if (LoggedIn != null)
                {
                    LoggedIn(this, new EventArgs());
                }
            }
            catch (AggregateException exAgg)
            {
                // The first WebException is unwrapped and rethrown so that callers see the HTTP
                // error directly; any other failure is rethrown as the original
                // AggregateException.
                var webEx = exAgg.InnerExceptions.OfType<WebException>().FirstOrDefault();
                if (webEx == null)
                {
                    throw;
                }

                throw webEx;
            }
        }

        private async Task<string> GetSamlToken(string userName, string password, bool encrypted)
        {
            var reply = await Post(_activeFederationAddress, "application/soap+xml; charset=utf-8", GetSamlTokenRequest(userName, password)).ConfigureAwait(false);
            // Elements are matched by local name whatever their namespace; First throws
            // InvalidOperationException when the reply holds no matching element.
            var assertion = XDocument.Parse(reply).Descendants().First(e => e.Name.LocalName == (encrypted ? "EncryptedAssertion" : "Assertion"));
            // Writing the assertion without formatting adds no whitespace inside the assertion
            // XML.
            return assertion.ToString(SaveOptions.DisableFormatting);
        }

        private async Task<Token> GetAccessToken(string xmlSamlToken)
        {
            var reply = await Post(_acsEndpoint, "application/x-www-form-urlencoded", GetAccessTokenRequest(xmlSamlToken)).ConfigureAwait(false);
            // Expires is local time plus expires_in seconds, so "3600" gives one hour from now;
            // int.Parse throws if that value is not an integer.
            return new Token
            {
                UserLevel = true,
                Type = GetAccessTokenSegment(reply, "token_type"),
                Value = GetAccessTokenSegment(reply, "access_token"),
                Expires = DateTime.Now.AddSeconds(int.Parse(GetAccessTokenSegment(reply, "expires_in"), CultureInfo.InvariantCulture))
            };
        }

        private string GetAccessTokenRequest(string xmlSamlToken)
        {          
            // Each value is escaped with Uri.EscapeDataString because ProxyBase-style query
            // building does not escape, and the assertion XML contains characters that would break
            // a form body.
            return string.Format(CultureInfo.InvariantCulture,
                "grant_type={0}&assertion={1}&scope={2}",
                Uri.EscapeDataString("urn:oasis:names:tc:SAML:2.0:assertion"),
                Uri.EscapeDataString(xmlSamlToken),
                Uri.EscapeDataString(_scope));
        }

        /// <summary>
        /// Returns the text between the first pair of quotes after the quoted key, so every value
        /// read must be a JSON string. For the reply {"token_type":"Bearer"} and segment
        /// "token_type", it skips past "token_type", then past the next quote, and cuts at the
        /// following quote, which leaves Bearer.
        /// </summary>
        private string GetAccessTokenSegment(string accessToken, string segment)
        {
            var segmentFullName = string.Format("\"{0}\"", segment);
            var selectedSegment = accessToken.Substring(accessToken.IndexOf(segmentFullName, StringComparison.Ordinal) + segmentFullName.Length);
            selectedSegment = selectedSegment.Substring(selectedSegment.IndexOf("\"", StringComparison.Ordinal) + 1);
            selectedSegment = selectedSegment.Substring(0, selectedSegment.IndexOf("\"", StringComparison.Ordinal));
            return selectedSegment;
        }

        /// <summary>
        /// Template placeholders are filled in order: {0} a new GUID, {1} the federation address,
        /// {2} the current UTC time, {3} that time plus 15 minutes, {4} and {5} the HTML-encoded
        /// user name and password, and {6} the ACS namespace. Any literal braces in the template
        /// have to be doubled for string.Format.
        /// </summary>
        private string GetSamlTokenRequest(string userName, string password)
        {
            // Throws here rather than letting string.Format fail on a null format string.
            if (SamlSignInRequestFormat == null)
            {
                throw new Exception(string.Format("SamlSignInRequestFormat is null."));
            }

            // Load the SAML request and insert the user values.
            return string.Format(
                CultureInfo.InvariantCulture,
                this.SamlSignInRequestFormat,
                Guid.NewGuid().ToString(),
                _activeFederationAddress,
                DateTime.UtcNow.ToString(@"yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'"),
                DateTime.UtcNow.AddMinutes(15).ToString(@"yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'"),
                WebUtility.HtmlEncode(userName),
                WebUtility.HtmlEncode(password),
                _acsNamespace);
        }
    }
}
