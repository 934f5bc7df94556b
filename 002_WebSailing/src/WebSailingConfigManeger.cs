/*
 * Keeps two configs as static state shared across the app: the application-wide system config and
 * the per-user config. It reads typed values from them by slash-separated paths, falling back to a
 * given default. InitSystemSettings loads both files and must come after EnableSafeMode if safe
 * mode is wanted, because it decides at that point whether to skip the user file. Writes change
 * only the in-memory configs: the user config is saved by SystemExit, while LockDown saves the
 * system config at once.
 */
using CefSharp;
using System;
using System.IO;
using WSOFT.Config;

namespace WebSailing
{
    public static class WebSailingConfigManeger
    {
        /// <summary>ユーザー設定</summary>
        public static ConfigFile m_config = new ConfigFile();
        /// <summary>アプリケーション設定</summary>
        public static ConfigFile SystemConfig = new ConfigFile();
        /// <summary>
        /// Both paths lie under the fixed data folder returned by WebSailingManeger.
        /// </summary>
        public static string system_setting_path = WebSailingManeger.GetWebSailingDirecttoryWithSpecified("system.wsconf");
        public static string user_setting_path = WebSailingManeger.GetWebSailingDirecttoryWithSpecified("UserData\\user.wsconf");
        public static bool IsSafeMode { get; private set; }
        public static bool IsSandBox { get; private set; }

        /// <summary>セーフモードではユーザー設定を読み込まない</summary>
        public static void InitSystemSettings()
        {
            // Replaces both configs created by the field initializers, so anything written to them
            // before this call is dropped.
            SystemConfig = ConfigFile.FromFile(system_setting_path, null);
            m_config = IsSafeMode ? new ConfigFile() : ConfigFile.FromFile(user_setting_path, null);
        }

        public static void ResetSystemSettings()
        {
            // Only the files are deleted. The loaded configs stay in memory, and SystemExit writes
            // the user file again unless safe or sandbox mode is on.
            File.Delete(system_setting_path);
            File.Delete(user_setting_path);
        }

        /// <summary>
        /// A null config means the user config, m_config.
        /// </summary>
        public static string ReadSafeString(string path, string def, ConfigFile config = null)
        {
            return ReadSafe(path, def, config, s => s);
        }

        public static bool ReadSafeBool(string path, bool def, ConfigFile config = null)
        {
            return ReadSafe(path, def, config, bool.Parse);
        }

        public static int ReadSafeInt(string path, int def, ConfigFile config = null)
        {
            return ReadSafe(path, def, config, int.Parse);
        }

        public static uint ReadSafeUint(string path, uint def, ConfigFile config = null)
        {
            return ReadSafe(path, def, config, uint.Parse);
        }

        /// <summary>値がない、または読み取れない場合は既定値を返す</summary>
        static T ReadSafe<T>(string path, T def, ConfigFile config, Func<string, T> parse)
        {
            try
            {
                string value = (config ?? m_config).Read(path, '/');
                // Empty and missing values both give def. A parse failure, such as "yes" for a
                // bool or "-1" for a uint, throws, is caught below and also gives def.
                return string.IsNullOrEmpty(value) ? def : parse(value);
            }
            catch
            {
                return def;
            }
        }

        public static CefState GetCefStateConfig(string path, bool def)
        {
            // Maps only to Enabled or Disabled, never to CefState.Default.
            return ReadSafeBool(path, def) ? CefState.Enabled : CefState.Disabled;
        }

        public static void EnableSafeMode()
        {
            IsSafeMode = true;
        }

        public static void EnableSandBoxMode()
        {
            IsSandBox = true;
        }

        public static void LockDown()
        {
            SystemConfig.Write("Application/LockDown", "True", '/');
            // Saved right away, unlike user settings, so the lock-down holds even if the app never
            // reaches SystemExit.
            SystemConfig.SaveAsFile(system_setting_path);
        }

        /// <summary>
        /// These flags read the system config; the three startup modes count as on when unset.
        /// </summary>
        public static bool LockDowned { get { return ReadSafeBool("Application/LockDown", false, SystemConfig); } }
        public static bool enable_recovery_mode { get { return ReadSafeBool("Application/Startup/RecoveryMode", true, SystemConfig); } }
        public static bool enable_emergensy_mode { get { return ReadSafeBool("Application/Startup/EmergencyMode", true, SystemConfig); } }
        public static bool enable_customized_startup { get { return ReadSafeBool("Application/Startup/CustomizedStartup", true, SystemConfig); } }

        /// <summary>サンドボックスモードとセーフモードでは設定を保存しない</summary>
        public static void SystemExit()
        {
            if (!IsSandBox && !IsSafeMode)
            {
                m_config.SaveAsFile(user_setting_path);
            }
        }
    }
}
