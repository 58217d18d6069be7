using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Concurrent;
using System.IO;

namespace ValvaTo.Helper
{
    /// <summary>
    /// Thin wrappers over JsonConvert with default settings; JsonHelper&lt;T&gt; uses different
    /// settings that add reference and type metadata.
    /// </summary>
    public class JsonHelper
    {
        /// <summary>
        /// 序列化对象
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="jsonConverters"></param>
        /// <returns></returns>
        public static string JsonSerializerObject(object obj, params JsonConverter[] jsonConverters)
        {
            return JsonConvert.SerializeObject(obj, jsonConverters);
        }

        /// <summary>
        /// 反序列化对象
        /// </summary>
        /// <param name="jsonstring"></param>
        /// <param name="jsonConverters"></param>
        /// <returns></returns>
        public static object JsonDeserializeObject(string jsonstring, Type type, params JsonConverter[] jsonConverters)
        {
            return JsonConvert.DeserializeObject(jsonstring, type, jsonConverters);
        }

        /// <summary>
        /// 反序列化对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="jsonstring"></param>
        /// <param name="jsonConverters"></param>
        /// <returns></returns>
        public static T JsonDeserializeObject<T>(string jsonstring, params JsonConverter[] jsonConverters)
        {
            // If the JSON is the literal null and T is a value type, the unboxing cast throws.
            return (T)JsonDeserializeObject(jsonstring, typeof(T), jsonConverters);
        }

        /// <summary>
        /// 序列化序列化对象到文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="objStr"></param>
        public static void JsonSerializerObjectToFile(string path, string objStr)
        {
            // Overwrites any existing file; objStr is written as given and is not serialized here.
            File.WriteAllText(path, objStr);
        }

        /// <summary>
        /// 从文件读取序列化对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <param name="jsonConverters"></param>
        public static T JsonDeserializeObjectByFile<T>(string path, params JsonConverter[] jsonConverters)
        {
            // A missing file yields default(T), which is null for classes, instead of throwing;
            // read and parse errors still propagate.
            return File.Exists(path) ? JsonDeserializeObject<T>(File.ReadAllText(path), jsonConverters) : default(T);
        }
    }
}
