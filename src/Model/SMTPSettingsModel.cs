/*
 * Plain holder for mail server settings: host, port, account and password.
 */
namespace ZBTools.Model
{
    /// <summary>
    /// 邮箱设置
    /// </summary>
    public class SMTPSettingsModel
    {
        public string Host { get; set; }
        public string Account { get; set; }
        public string Password { get; set; }
        public int Port { get; set; }
    }
}
