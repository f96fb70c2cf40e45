namespace MelreTix.Models
{
    /// <summary>
    /// 登录方式
    /// </summary>
    public enum LoginWay
    {
        QQ,
        WeChat
    }
}
