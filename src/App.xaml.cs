/*
 * Before WPF startup continues, copies the access token and agency id from the application
 * settings into the static UserInfo, where later server requests read them.
 */
namespace DalviTra
{
    using System.Configuration;
    using System.Windows;

    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 启动：账号取自设置（登录不在本程序内）
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            UserInfo.Token = new UserToken { access_token = ConfigurationManager.AppSettings["AccessToken"] };
            UserInfo.Agency_Id = ConfigurationManager.AppSettings["AgencyId"];
            base.OnStartup(e);
        }
    }
}
