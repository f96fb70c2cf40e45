// Stand-in for the maker's NetPowerHelpers library (not served by any registry): a WebClient.
using System;
using System.Net;

namespace NetPowerHelpers.Web
{
    public class NetPowerWebClient : WebClient
    {
        /// <summary>
        /// A file URI is read without its query, so the cache-busting query on the Qiniu stand-in's
        /// download URLs does not become part of the file name.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
            var query = address.OriginalString.IndexOf('?');
            if (address.IsFile && query >= 0)
            {
                address = new Uri(address.OriginalString.Substring(0, query));
            }
            return base.GetWebRequest(address);
        }
    }
}
