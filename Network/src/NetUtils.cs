/*
 * Static helpers that find this host's IPv4 address and check whether a web page can be opened.
 */
using System.Net;
using System.Net.Sockets;

namespace Network
{
public class NetUtils
{
    public static string GetLocalIP()
    {
        // Stays empty when DNS lists no IPv4 address; otherwise the first match is returned.
        string addr = "";

        foreach (IPAddress ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
        {
            if (ip.AddressFamily == AddressFamily.InterNetwork)
            {
                addr = ip.ToString();
                break;
            }
        }

        return addr;
    }

    public static bool InternetConnectionCheckPasses()
    {
        // Any exception yields false; true means the response stream opened, and it is disposed as
        // the method returns.
        try
        {
            using (var client = new WebClient())
            {
                using (client.OpenRead("http://www.google.com"))
                    return true;
            }
        }
        catch
        {}

        return false;
    }
}

}
