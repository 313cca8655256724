// Stands in for the WSE 3.0 client (Microsoft.Web.Services3), which is on no registry: the username token and a
// SOAP client protocol that carries it to the server as an HTTP Basic Authorization header.
using System;
using System.Net;
using System.Text;
using Microsoft.Web.Services3.Security.Tokens;

namespace Microsoft.Web.Services3.Security.Tokens
{
    public enum PasswordOption { SendPlainText }

    public abstract class SecurityToken
    {
        private readonly string id = "SecurityToken-" + Guid.NewGuid();
        public string Id { get { return id; } }
    }

    public class UsernameToken : SecurityToken
    {
        public UsernameToken(string username, string password, PasswordOption passwordOption)
        {
            Username = username;
            Password = password;
        }
        public string Username { get; private set; }
        public string Password { get; private set; }
    }
}

namespace Microsoft.Web.Services3
{
    public class WebServicesClientProtocol : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        private SecurityToken token;

        public void SetClientCredential<TSecurityToken>(TSecurityToken token) where TSecurityToken : SecurityToken
        {
            this.token = token;
        }

        // Policies name the token's use; the token is sent with every call.
        public void SetPolicy(string policyName) { }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            WebRequest request = base.GetWebRequest(uri);
            UsernameToken user = token as UsernameToken;
            if (user != null)
                request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user.Username + ":" + user.Password));
            return request;
        }
    }
}
