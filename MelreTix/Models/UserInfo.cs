/*
 * Holds the signed-in user: how they signed in, an identifier and a shown name.
 */
namespace MelreTix.Models
{
    /// <summary>
    /// 登录用户信息
    /// </summary>
    public class UserInfo
    {
        public LoginWay LoginWay { get; set; }

        public string UserID { get; set; }

        public string DisplayName { get; set; }
    }
}
