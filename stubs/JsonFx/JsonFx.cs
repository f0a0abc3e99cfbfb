// Stand-in for the JsonFx.Json library (JsonReader/JsonWriter): hands the work on to Newtonsoft.Json.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class JsonIgnoreAttribute : Attribute
	{
	}

	/// <summary>
	/// Only PrettyPrint exists in this stub, while JsonFx's own settings class also has options
	/// such as Tab, NewLine and MaxDepth, which nothing here reads.
	/// </summary>
	public class JsonWriterSettings
	{
		public bool PrettyPrint;
	}

	public class JsonReader
	{
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new IgnoreResolver(),
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
		};

		public static T Deserialize<T>(string value)
		{
			return JsonConvert.DeserializeObject<T>(value, Settings);
		}

		class IgnoreResolver : DefaultContractResolver
		{
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				if (member.GetCustomAttribute<JsonIgnoreAttribute>() != null)
					property.Ignored = true;
				return property;
			}
		}
	}

	public class JsonWriter
	{
		readonly TextWriter output;
		readonly JsonWriterSettings settings;

		public JsonWriter(StringBuilder output, JsonWriterSettings settings)
		{
			this.output = new StringWriter(output);
			this.settings = settings;
		}

		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, JsonReader.Settings);
		}

		public void Write(object value)
		{
			Formatting formatting = settings != null && settings.PrettyPrint ? Formatting.Indented : Formatting.None;
			output.Write(JsonConvert.SerializeObject(value, formatting, JsonReader.Settings));
			output.Flush();
		}
	}
}
