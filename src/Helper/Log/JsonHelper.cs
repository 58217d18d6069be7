/*
 * Static Json.NET helpers that serialize and deserialize with fixed date formats and optional
 * property filtering. Object conversion uses "yyyy-MM-dd HH:mm:ss". The dictionary and list
 * readers expect a pattern with milliseconds and a literal Z. The nested PropsContractResolver
 * drops or keeps named properties. One converter reads dictionaries from either objects or
 * key/value arrays, and the other passes its type through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace ValvaTo.Helper.Log
{
	public class JsonHelper
	{
		/// <summary>
		/// Every DateTime is written in this one format, so the output carries no fractional
		/// seconds and no offset.
		/// </summary>
		public static string ToJson(object obj)
		{
			IsoDateTimeConverter timeConverter = new IsoDateTimeConverter();//这里使用自定义日期格式，如果不使用的话，默认是ISO8601格式     
			timeConverter.DateTimeFormat = "yyyy-MM-dd HH:mm:ss"; //如果序列化对象中有时间或日期类型的属性，只要实例化一个IsoDateTimeConvert对象并指定自己需要的任意时间类型格式。
			return JsonConvert.SerializeObject(obj, timeConverter);
		}

		/// <summary>
		/// 根据自定义的jsonconverter 进行json的序列化
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="cvts"></param>
		/// <returns></returns>
		public static string ToJson(object obj, JsonConverter[] cvts)
		{
			// Only the given converters apply; no date format is set here.
			return JsonConvert.SerializeObject(obj, cvts);
		}

		public static T FromJson<T>(string json, string[] prop2Ignore = null)
		{
			var settings = new JsonSerializerSettings();
			// With a list, those property names are skipped on the target type, so matching JSON
			// values leave those members untouched.
			if (prop2Ignore != null)
			{
				settings.ContractResolver = new PropsContractResolver(prop2Ignore, false);
			}
			var timeConverter = new IsoDateTimeConverter(){
					DateTimeFormat = "yyyy-MM-dd HH:mm:ss"
			};
			settings.Converters.Add(timeConverter);  
			var data = JsonConvert.DeserializeObject<T>(json, settings); //有时不想将某些值赋给某个实例的时候 ，我们可以忽略掉. JsonSerializerSettings
			return data;
		}

		public static Dictionary<string, string> Json2StringDictionary(string json)
		{
			//解决 json to 字典时候的时间的问题
			var settings = new JsonSerializerSettings();
			var timeConverter = new IsoDateTimeConverter
				{DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.fff'Z'"};
			settings.Converters.Add(timeConverter);
			return JsonConvert.DeserializeObject<Dictionary<string, string>>(json, settings);
		}
		
		public static Dictionary<string, object> Json2ObjectDictionary(string json)
		{
			//解决 json to 字典时候的时间的问题
			var settings = new JsonSerializerSettings();
			var timeConverter = new IsoDateTimeConverter
				{DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.fff'Z'"};
			settings.Converters.Add(timeConverter);
			return JsonConvert.DeserializeObject<Dictionary<string, object>>(json, settings);
		}

		

		public static List<string> Json2StringList(string json, string[] prop2Ignore = null)
		{
			var settings = new JsonSerializerSettings();
			if (prop2Ignore != null)
			{
				settings.ContractResolver = new PropsContractResolver(prop2Ignore, false);
			}
			var timeConverter = new IsoDateTimeConverter
				{DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.fff'Z'"};
			settings.Converters.Add(timeConverter);
			return JsonConvert.DeserializeObject<List<string>>(json, settings);
		}

		/// <summary>
		///  json序列化忽略对象属性
		/// </summary>
		/// <example>
		///  忽略对象中的Id属性和Name属性  new PropsContractResolver(new[] {"Id","Name"}, false);
		///  只序列化Id和Name属性  new PropsContractResolver(new[] {"Id","Name"}, true);
		/// </example>
		public class PropsContractResolver : DefaultContractResolver
		{
			/// <summary>
			/// When true, only the listed names are kept; when false, the listed names are removed.
			/// </summary>
			private bool retain;
			private string[] props = null;

			public PropsContractResolver(string[] props, bool retain = false)
			{
				//指定要序列化属性的清单 
				this.props = props;
				//指定是否序列化不属于props中的属性
				this.retain = retain;
			}

			protected override IList<JsonProperty> CreateProperties(Type type,
				MemberSerialization memberSerialization)
			{
				// Compares each property's JSON name against props with the default,
				// case-sensitive string equality.
				return base.CreateProperties(type, memberSerialization)
					.Where(p =>
					{
						if (retain) //如果保留
							return props.Contains(p.PropertyName);
						else //如果忽略
							return !props.Contains(p.PropertyName);
					}).ToList();
			}
		}

		public class DictionaryJsonConverter : JsonConverter
		{
			/// <summary>
			/// Returns true for every type, so the converter handles whatever it is attached to.
			/// </summary>
			public override bool CanConvert(Type objectType)
			{
				return true;
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
				JsonSerializer serializer)
			{
				var res = new Dictionary<string, object>();
				var jContainer = serializer.Deserialize<JContainer>(reader);
				// A JSON object maps straight to a dictionary. An array must hold objects with Key
				// and Value fields, so [{"Key":"a","Value":1}] becomes {a:1}, and a repeated key
				// makes ToDictionary throw. A null token matches neither branch and yields an
				// empty dictionary.
				if (jContainer is JObject)
					res = (jContainer as JObject).ToObject<Dictionary<string, object>>();
				else if (jContainer is JArray)
				{
					var jArray = jContainer as JArray;
					res = jArray.ToDictionary(k => k["Key"].Value<string>(), v => v["Value"].Value<object>());
				}

				return res;
			}

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				serializer.Serialize(writer, value);
			}
		}

		public class RectJsonConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType)
			{
				return true;
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
				JsonSerializer serializer)
			{
				// Reads and writes the requested type with the serializer's normal handling,
				// adding nothing of its own.
				return serializer.Deserialize(reader, objectType);
			}

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				serializer.Serialize(writer, value);
			}
		}
	}
}
