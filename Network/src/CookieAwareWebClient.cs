/*
 * Extends WebClient so every request it builds shares one cookie container and a per-instance
 * timeout, letting cookies set by one response go out on later requests from the same client.
 */
using System;
using System.Net;

namespace Network
{
/// <summary>
/// http://stackoverflow.com/questions/2222333/how-to-keep-cookies-alive-with-in-webclient-c-sharp
/// </summary>
public class CookieAwareWebClient : WebClient
{
    public CookieContainer CookieContainer { get; private set; }

    public int request_timeout_ms { get { return _request_timeout_ms; } }
    /// <summary>
    /// Defaults to 10000 ms and can be changed only through SetRequestTimeout.
    /// </summary>
    private int _request_timeout_ms = 10000;

    public CookieAwareWebClient()
    {
        CookieContainer = new CookieContainer();
    }

    public bool SetRequestTimeout(int new_timeout_ms)
    {
        bool success = false;

        // Zero or negative values are refused: the previous timeout stays and false is returned.
        if (new_timeout_ms > 0)
        {
            this._request_timeout_ms = new_timeout_ms;
            success = true;
        }

        return success;
    }

    protected override WebRequest GetWebRequest(Uri address)
    {
        // WebClient calls this for each request, so a timeout change applies from the next
        // request; the cast needs an http or https address.
        HttpWebRequest request = (HttpWebRequest)base.GetWebRequest(address);
        request.CookieContainer = CookieContainer;
        request.Timeout = this._request_timeout_ms;
        return request;
    }
}

}
