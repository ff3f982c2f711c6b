/*
 * Reads typed values from the running program's appSettings, falling back to a caller-given
 * default when a key is missing or empty, and writes new values only for keys that already exist.
 */
using System;
using System.Linq;
using System.Configuration;

namespace TORREBEX.UpdateManager
{
    public class AppconfigManager
    {
        public static string GetAppSetting(string key, string defaultValue = "")
        {
            string value = System.Configuration.ConfigurationManager.AppSettings[key];
            if (string.IsNullOrEmpty(value))
            {
                value = defaultValue;
            }
            return value;
        }

        /// <summary>
        /// Only the exact lowercase text "true" yields true, so "True" or "1" yield false.
        /// </summary>
        public static bool GetAppSetting(string key, bool defaultValue = false)
        {
            string value = System.Configuration.ConfigurationManager.AppSettings[key];
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            return value == "true";
        }

        /// <summary>
        /// Text that Convert.ToInt32 rejects, such as "abc" or a number past Int32 range, leaves
        /// the default in place.
        /// </summary>
        public static int GetAppSetting(string key, int defaultValue = 0)
        {
            int nResult = defaultValue;
            string value = System.Configuration.ConfigurationManager.AppSettings[key];
            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    nResult = Convert.ToInt32(value);
                }
                catch
                {
                    ;
                }
            }
            return nResult;
        }

        /// <summary>
        /// A key absent from the executable's config file is ignored with no error. After saving,
        /// the section is refreshed so the getters above read the new value.
        /// </summary>
        public static void SetAppSetting(string key, string value)
        {
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (config.AppSettings.Settings.AllKeys.Contains(key))
            {
                config.AppSettings.Settings[key].Value = value;
                config.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
            }

        }
    }
}
