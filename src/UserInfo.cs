namespace DalviTra
{
    /// <summary>
    /// 当前账号
    /// </summary>
    public static class UserInfo
    {
        public static UserToken Token { get; set; }

        /// <summary>
        /// 机构id
        /// </summary>
        public static string Agency_Id { get; set; }

        /// <summary>
        /// 是否已登录（已有令牌）
        /// </summary>
        public static bool IfLogin
        {
            get { return !string.IsNullOrEmpty(Token?.access_token); }
        }
    }

    /// <summary>
    /// 账号令牌
    /// </summary>
    public class UserToken
    {
        public string access_token { get; set; }
    }
}
