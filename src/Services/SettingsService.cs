using System;
using System.IO;
using Newtonsoft.Json;
using ValvaTo.Model;

namespace ValvaTo.Services
{
    /// <summary>
    /// Keeps the user's settings as JSON in the app folder: one object, read from the file once,
    /// that every read returns and every save writes.
    /// </summary>
    public class SettingsService
    {
        public static SettingsService Instance { get; } = new SettingsService();

        private readonly string settingsPath = Path.Combine(ServiceSystem.AppFolder, "Json", "Settings.json");

        private readonly object fileLock = new object();

        private SettingsModel settings;

        /// <summary>
        /// The settings; received files go to the user's documents until a folder is chosen.
        /// </summary>
        public SettingsModel GetUserSettings()
        {
            lock (fileLock)
            {
                if (settings != null)
                {
                    return settings;
                }
                try
                {
                    if (File.Exists(settingsPath))
                    {
                        settings = JsonConvert.DeserializeObject<SettingsModel>(File.ReadAllText(settingsPath));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error("读取设置失败" + ex.Message);
                }
                settings ??= new SettingsModel();
                if (string.IsNullOrEmpty(settings.FilesTransferPath))
                {
                    settings.FilesTransferPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                }
                return settings;
            }
        }

        public void SaveSettings(SettingsModel settings)
        {
            lock (fileLock)
            {
                this.settings = settings;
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
