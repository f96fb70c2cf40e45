// Stand-in for the Qiniu cloud storage SDK (not served by any registry): keys and upload tokens.
using System;
using System.Text;

namespace Qiniu.Util
{
    public class Mac
    {
        public Mac(string accessKey, string secretKey)
        {
            AccessKey = accessKey;
            SecretKey = secretKey;
        }

        public string AccessKey { get; }

        public string SecretKey { get; }
    }

    public static class Auth
    {
        /// <summary>
        /// The access key and the policy, as the stand-in's uploader needs no signature.
        /// </summary>
        public static string CreateUploadToken(Mac mac, string putPolicyJson)
        {
            return mac.AccessKey + ":" + Convert.ToBase64String(Encoding.UTF8.GetBytes(putPolicyJson));
        }
    }
}
