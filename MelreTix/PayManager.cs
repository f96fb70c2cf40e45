// Stand-in for the payment and sign-in service: it signs in the machine's user, always answers unpaid and
// sells nothing; buying and the account page only show a message box.
using System;
using System.Threading.Tasks;
using System.Windows;
using MelreTix.Models;
using RalreVo;

namespace MelreTix
{
    public static class PayManager
    {
        /// <summary>
        /// 支付模块内异常回调
        /// </summary>
        public static Action<Exception> ReportExcetionAction;

        /// <summary>
        /// 支付成功回调
        /// </summary>
        public static Action<PayResult> ReportPayResultAction;

        /// <summary>
        /// 当前登录用户，登录前为null
        /// </summary>
        public static UserInfo UserInfo { get; private set; }

        public static void SwitchDefaultUILanguage(string languageName)
        {
            CommonHelper.SwitchLanguage(languageName);
        }

        /// <summary>
        /// Signs in the machine's user through WeChat.
        /// </summary>
        public static Task<bool> TryLoadUserInfoAsync()
        {
            UserInfo = new UserInfo
            {
                LoginWay = LoginWay.WeChat,
                UserID = Environment.UserName,
                DisplayName = Environment.UserName,
            };
            return Task.FromResult(true);
        }

        /// <summary>
        /// Always unpaid; when asked, shows the buy-VIP stand-in first.
        /// </summary>
        public static async Task<bool> IsVipNowAsync(bool showBuyVip, bool showLogin)
        {
            if (showBuyVip)
            {
                await ShowBuyVipAsync(true);
            }
            return false;
        }

        public static Task ShowBuyVipAsync(bool showLogin)
        {
            MessageBox.Show("Buying VIP is not available in this build.");
            return Task.CompletedTask;
        }

        public static Task ShowUserInfoAsync()
        {
            MessageBox.Show(UserInfo?.DisplayName ?? "Not signed in.");
            return Task.CompletedTask;
        }
    }
}
