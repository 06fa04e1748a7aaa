/*
 * Makes the cookie-keeping client use HTTPS by setting process-wide ServicePointManager state: the
 * security protocol and a certificate check that accepts a server certificate only when SSL
 * reports no policy errors.
 */
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Net.Security;
using Utils;

namespace Network
{
public class HttpsCookieAwareWebClient : CookieAwareWebClient
{
    public HttpsCookieAwareWebClient(SecurityProtocolType security_protocol)
    {
        // Each construction adds one more handler to the static callback, and the protocol setting
        // replaces the value used across the whole process.
        ServicePointManager.ServerCertificateValidationCallback += ValidateRemoteCertificate;
        ServicePointManager.SecurityProtocol = security_protocol;
    }

    /// <summary>
    /// implements RemoteCertificateValidationCallback (for SSL).
    /// </summary>
    private static bool ValidateRemoteCertificate(object sender, X509Certificate cert, X509Chain chain,
                                                  SslPolicyErrors error)
    {
        bool success = false;

        if (SslPolicyErrors.None == error)
        {
            success = true;
        }
        else
        {
            // A rejected certificate has its subject and error traced before false is returned.
            DebugUtils.Trace("X509Certificate [{0}] Policy Error: '{1}'",
                             cert.Subject,
                             error.ToString());
        }

        return success;
    }
}
}
