/*
 * Keeps small JSON files in a Json folder under the app folder: a first-run flag, the last
 * connected device record and a marker for a one-time check. Init creates the folder and a
 * first-run file with IsSet 0. SetOOBE later rewrites that file with 1, and OOBEIsExists reports
 * true only for that value. UpdateDevice serializes device records with Newtonsoft.Json, and
 * GetLastDevice and GetDeviceKeyIndex read them back. Most methods catch exceptions and log them
 * rather than throwing.
 */
using ValvaTo.Model;
using Newtonsoft.Json;
using System;
using System.IO;

namespace ValvaTo
{
    /// <summary>
    /// 初次启动配置文件
    /// 上次启动连接配置文件
    /// </summary>
    public static class ServiceJson
    {
        /// <summary>
        /// Paths are built once from ServiceSystem.AppFolder. Only Init creates this directory;
        /// UpdateDevice, SetOOBE and CostHeadIsExists write into it without creating it.
        /// </summary>
        private static string directoryPath = $@"{ServiceSystem.AppFolder}/Json";
        private static string jsonPathOOBE = $@"{directoryPath}/OOBE.json";
        private static string jsonPathDevice = $@"{directoryPath}/DeviceInfo.json";

        private static string jsonPathCostHead = $@"{directoryPath}/CostHead.json";
        /// <summary>
        /// 初始化 json 配置文件
        /// </summary>
        public static void Init()
        {
            try
            {
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                if (!File.Exists(jsonPathOOBE))
                {
                    // An existing file is left untouched, so a saved IsSet of 1 survives restarts.
                    string oobeJson = JsonConvert.SerializeObject(new OOBEModel { IsSet = 0 });
                    File.WriteAllText(jsonPathOOBE, oobeJson);
                }
              
            }
            catch (Exception ex)
            {

                LogHelper.Error("初始化配置文件路径失败"+ex.Message+ex.StackTrace);
            }
           
        }

        public static string GetDeviceKeyIndex()
        {
            try
            {
                // A missing or empty file yields null, while a read or parse failure yields "0"
                // from the catch.
                if (!File.Exists(jsonPathDevice)) { return null; }
                string objInfo = File.ReadAllText(jsonPathDevice);
                if (string.IsNullOrEmpty(objInfo)) { return null; }
                CmdRDeviceInfo deviceInfo = JsonConvert.DeserializeObject<CmdRDeviceInfo>(objInfo);
                return deviceInfo.keyindex;
            }
            catch (Exception ex)
            {
                LogHelper.Error("获取上次连接设备记录失败" + ex.Message);
                return "0";
            }
        }

        public static CmdRDeviceInfo GetLastDevice()
        {
            try
            {
                if (!File.Exists(jsonPathDevice)) { return null; }
                string objInfo = File.ReadAllText(jsonPathDevice);
                if (string.IsNullOrEmpty(objInfo)) { return null; }
                return JsonConvert.DeserializeObject<CmdRDeviceInfo>(objInfo);
            }
            catch (Exception ex)
            {
                LogHelper.Error("获取上次连接设备记录失败" + ex.Message);
                return null;
            }
        }

        public static void UpdateDevice(CmdRDeviceInfo deviceInfo)
        {
            try
            {
                string deviceJson = JsonConvert.SerializeObject(deviceInfo);
                // Overwrites the whole file with the latest record; there is no history of earlier
                // devices.
                File.WriteAllText(jsonPathDevice, deviceJson);
            }
            catch (Exception ex)
            {
                LogHelper.Error("更新连接记录失败，"+ex.Message+ex.StackTrace);
            }
        }

        #region OOBE安装过程

        public static bool OOBEIsExists()
        {
            if (!File.Exists(jsonPathOOBE))
            {
                return false;
            }
            else
            {
                try
                {
                    string oobeJson = File.ReadAllText(jsonPathOOBE);
                    OOBEModel oobeModel = JsonConvert.DeserializeObject<OOBEModel>(oobeJson);
                    // A missing file, unreadable JSON or any IsSet other than 1 all give false.
                    return oobeModel.IsSet == 1;
                }
                catch (Exception)
                {
                    return false;
                }

            }
        }
        public static bool CostHeadIsExists()
        {
            if (!File.Exists(jsonPathCostHead))
            {
                // The first call writes the marker and returns false; every later call returns
                // true while the file exists. This method has no catch, so file errors reach the
                // caller.
                File.WriteAllText(jsonPathCostHead,"1");
                return false;
            }
            else
            {
                return true; 
            }
        }

        /// <summary>
        /// 保存 OOBE 配置信息
        /// </summary>
        public static void SetOOBE()
        {

            try
            {
                // Overwrites the file with IsSet 1, which OOBEIsExists then reports as true.
                string oobeJson = JsonConvert.SerializeObject(new OOBEModel { IsSet = 1 });
                File.WriteAllText(jsonPathOOBE, oobeJson);
            }
            catch (Exception ex)
            {

                LogHelper.Error("保存 OOBE 配置文件失败，失败原因"+ex.Message+ex.StackTrace);
            }
        }
        #endregion
    }
}
