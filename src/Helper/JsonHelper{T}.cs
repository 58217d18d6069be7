/*
 * Reads and writes objects of type T as JSON through Newtonsoft.Json. The settings keep object
 * identity with $id/$ref, add type names, skip null members and store MemoryStream values through
 * MemoryStreamJsonConverter. ReadJsonStream turns every failure into default(T). ReadJsonFile
 * returns default(T) only for a missing file and lets parse errors escape.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace ValvaTo.Helper
{
    public static class JsonHelper<T>
    {
        /// <summary>
        /// 读取 json 流 反序列化 为 对象
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static T ReadJsonStream(Stream stream)
        {
            // Any exception from reading or parsing is caught below and becomes default(T), so
            // callers cannot tell bad input from a null document.
            try
            {
                // Disposing the reader also closes the caller's stream, so the stream cannot be
                // reused after this call.
                using (StreamReader reader = new StreamReader(stream))
                {
                    var content = reader.ReadToEnd();
                    // These settings repeat those in ReadJsonFile; TypeNameHandling.Auto honours
                    // the $type entries that WriteJsonFile writes, so derived types come back as
                    // themselves.
                    var config = new JsonSerializerSettings()
                    {
                        ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
                        PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                        TypeNameHandling = TypeNameHandling.Auto,
                        NullValueHandling = NullValueHandling.Ignore,
                        Converters = new JsonConverter[] { new MemoryStreamJsonConverter() }
                    };
                    return JsonConvert.DeserializeObject<T>(content, config);
                }
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// 读取 json文件 反序列化 对象
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static T ReadJsonFile(string filePath)
        {
            // A missing file yields default(T) with no exception. A file that exists but holds
            // invalid JSON throws, unlike ReadJsonStream.
            if (File.Exists(filePath))
            {
                using (StreamReader file = File.OpenText(filePath))
                {
                    var content = file.ReadToEnd();
                    var config = new JsonSerializerSettings()
                    {
                        ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
                        PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                        TypeNameHandling = TypeNameHandling.Auto,
                        NullValueHandling = NullValueHandling.Ignore,
                        Converters = new JsonConverter[] { new MemoryStreamJsonConverter() }
                    };
                    return JsonConvert.DeserializeObject<T>(content, config);
                }
            }
            return default(T);
        }

        /// <summary>
        /// 序列化 对象 更新回 json文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="t"></param>
        public static void WriteJsonFile(string filePath, T t)
        {
            // TypeNameHandling.All writes $type on every object, which the readers' Auto setting
            // relies on to rebuild derived types.
            var config = new JsonSerializerSettings()
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
                PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                TypeNameHandling = TypeNameHandling.All,
                NullValueHandling = NullValueHandling.Ignore,
                Converters = new JsonConverter[] { new MemoryStreamJsonConverter() }
            };
            string content = JsonConvert.SerializeObject(t, Formatting.Indented, config);
            // An empty path skips writing, and the method returns without signalling anything.
            if (filePath != string.Empty)
            {
                // CreateText truncates an existing file, so its old content is replaced rather
                // than appended to.
                using (StreamWriter sw = File.CreateText(filePath))
                {
                    sw.Write(content);
                }
            }
        }

        /// <summary>
        /// Contract resolver that deserializes members declared as ICollection&lt;T&gt; into
        /// ObservableCollection&lt;T&gt;. It takes effect only once it is assigned as a
        /// serializer's ContractResolver.
        /// </summary>
        public class JsonObservableCollectionConverter : DefaultContractResolver
        {
            public JsonObservableCollectionConverter(bool shareCache)
            {
            }

            public override JsonContract ResolveContract(Type type)
            {
                // Only the generic ICollection<> interface itself matches here; List<T> and other
                // concrete types fall through to the default resolver.
                if (type.IsGenericType &&
                    type.GetGenericTypeDefinition() == typeof(ICollection<>))
                {
                    // Example: ICollection<string> resolves to the contract for
                    // ObservableCollection<string>, so deserialization fills a new observable
                    // collection.
                    return ResolveContract(typeof(ObservableCollection<>).MakeGenericType(type.GetGenericArguments()));
                }
                return base.ResolveContract(type);
            }
        }
    }

    /// <summary>
    /// Stores a MemoryStream as its full byte content and rebuilds a new stream from those bytes
    /// when reading.
    /// </summary>
    public class MemoryStreamJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // IsAssignableFrom also accepts subclasses of MemoryStream, although ReadJson always
            // creates a plain MemoryStream.
            return typeof(MemoryStream).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Bytes are read through the serializer, so the base64 string that WriteJson produces
            // is expected here.
            var bytes = serializer.Deserialize<byte[]>(reader);
            // A JSON null becomes an empty stream rather than null.
            return bytes != null ? new MemoryStream(bytes) : new MemoryStream();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // ToArray copies the whole buffer regardless of Position, so a partly read stream is
            // still saved completely.
            var bytes = ((MemoryStream)value).ToArray();
            serializer.Serialize(writer, bytes);
        }
    }
}
