// Stand-in for the Qiniu cloud storage SDK (not served by any registry): the answer of a call.
namespace Qiniu.Http
{
    public class HttpResult
    {
        public int Code { get; set; }
    }
}
