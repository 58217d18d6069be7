/*
 * Defines a command base carrying a numeric cmd and a JSON string, plus copy helpers, a phone
 * pairing message, and a command relaying Bluetooth and Wi-Fi states. Both copy helpers serialize
 * the object with Newtonsoft.Json and deserialize a new one, so only what the serializer writes
 * and reads survives the copy.
 */
using ValvaTo.Models;
using System.IO;

namespace ValvaTo.Model
{
    public class CmdBase : NotifyObject
    {
        public int cmd { get; set; }
        public static T DeepCopyBinary<T>(T obj)
        {
            object retval;
            using (MemoryStream ms = new MemoryStream())
            {
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(obj);
                // Deserializing into T builds new nested objects, so edits to the copy do not
                // reach the original.
                retval = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
                ms.Close();
            }
            return (T)retval;

        }

        /// <summary>
        /// Same JSON round trip as DeepCopyBinary, without the stream.
        /// </summary>
        public static T DeepCopyJson<T>(T obj)
        {
            var resultJSon = Newtonsoft.Json.JsonConvert.SerializeObject(obj);
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(resultJSon);

        }
        public string jsonData { get; set; }
    }

    public class PhoneModel
    {
        //
        // 摘要:
        //     手机端建立通信连接的 序列标识, 和后续操作相关
        public int cmd { get; set; }
        //
        // 摘要:
        //     手机端建立通信连接的认证码
        public string keyindex { get; set; }
        //
        // 摘要:
        //     设备类型：平板(0) 手机(1)，android平板端已有app 无协议版本变更
        public int devicetype { get; set; }
        //
        // 摘要:
        //     是否正常配对（1是、2否）
        public int paire { get; set; }
        //
        // 摘要:
        //     手机端名字
        public string name { get; set; }
        //
        // 摘要:
        //     手机端设备唯一标识
        public string deviceid { get; set; }
    }

    public class CmdRBTWifiState : CmdBase
    {
        //
        // 摘要:
        //     透传 蓝牙状态
        public int bluetoothState { get; set; }
        //
        // 摘要:
        //     透传 wifi状态
        public int wifiState { get; set; }
    }
}
