// Stand-in for the maker's NetPowerHelpers library (not served by any registry): a WebClient.
using System.Net;

namespace NetPowerHelpers.Web
{
    public class NetPowerWebClient : WebClient
    {
    }
}
