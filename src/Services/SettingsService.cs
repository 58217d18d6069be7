using System;
using System.IO;
using Newtonsoft.Json;
using ValvaTo.Model;

namespace ValvaTo.Services
{
    /// <summary>
    /// Keeps the user's settings as JSON in the app folder. Each read gives a new copy; a change
    /// counts once it is saved.
    /// </summary>
    public class SettingsService
    {
        public static SettingsService Instance { get; } = new SettingsService();

        private readonly string settingsPath = Path.Combine(ServiceSystem.AppFolder, "Json", "Settings.json");

        private readonly object fileLock = new object();

        public SettingsModel GetUserSettings()
        {
            try
            {
                lock (fileLock)
                {
                    if (File.Exists(settingsPath))
                    {
                        return JsonConvert.DeserializeObject<SettingsModel>(File.ReadAllText(settingsPath)) ?? new SettingsModel();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("读取设置失败" + ex.Message);
            }
            return new SettingsModel();
        }

        public void SaveSettings(SettingsModel settings)
        {
            lock (fileLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(settingsPath));
                File.WriteAllText(settingsPath, JsonConvert.SerializeObject(settings));
            }
        }

        /// <summary>
        /// Forgets the signed-in user: id, token, name and membership.
        /// </summary>
        public void ClearUserInfo()
        {
            var settings = GetUserSettings();
            settings.UserId = null;
            settings.UserToken = null;
            settings.UserName = null;
            settings.IsMember = 0;
            SaveSettings(settings);
        }
    }
}
