/*
 * Reads and writes appSettings entries of the running executable's config file and extracts one
 * item from a connection string; every method is static and each config call reopens the file.
 */
using System;
using System.Configuration;
using System.Text.RegularExpressions;

namespace ZBTools.BLL
{
    public class ConfigAppSettings
    {
        /// <summary>
        /// 写入AppSettings节点的key屌用的方法
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void SetValue(string key, string value)
        {
            Configuration configuration = ConfigurationManager.
                OpenExeConfiguration(ConfigurationUserLevel.None);
            // Absent keys are added and present ones overwritten, so a key never appears twice.
            if (configuration.AppSettings.Settings[key] == null)
            {
                configuration.AppSettings.Settings.Add(key, value);
            }
            else
            {
                configuration.AppSettings.Settings[key].Value = value;
            }
            configuration.Save(ConfigurationSaveMode.Modified);
            // Refreshing makes later ConfigurationManager.AppSettings reads see the saved value,
            // not a cached one.
            ConfigurationManager.RefreshSection("appSettings");
        }

        public static string GetValue(string key)
        {
            Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (configuration.AppSettings.Settings[key] == null)
                return "";
            return configuration.AppSettings.Settings[key].Value;
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="connectionString">数据库的连接字符串</param>
        /// <param name="itemName">需要获取的节点KEY名称，比如：initial catalog</param>
        /// <returns></returns>

        public static string GetItemValueFromConnectionString(string connectionString, string itemName)
        {
            // Appending ';' lets the last item match, since the pattern needs a terminating
            // semicolon; e.g. itemName "initial catalog" on "Data Source=x;Initial Catalog = db"
            // yields "db".
            if (!connectionString.EndsWith(";"))
                connectionString += ";";
            string patternString = itemName + "\\s*=\\s*(?<key>.*?);";
            Regex regex = new Regex(patternString, RegexOptions.IgnoreCase);
            Match match = regex.Match(connectionString);

            // No match gives an empty string, as does a missing key in GetValue.
            return match.Groups["key"].Value;
        }
    }
}
