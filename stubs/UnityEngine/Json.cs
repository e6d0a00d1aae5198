// Stand-in for Unity's API, written for this project; not Unity's code. JsonUtility over public
// and [SerializeField] fields, handed on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            Converters = { new ObjectReferences() },
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } },
        };

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))) yield return f;
        }

        /// <summary>Serializes fields as Unity does, never properties.</summary>
        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            foreach (var f in Fields(info.Type))
            {
                var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = f.GetValue;
                p.Set = f.SetValue;
                info.Properties.Add(p);
            }
        }

        /// <summary>References to engine objects are not written and read back as null.</summary>
        class ObjectReferences : JsonConverter<Object>
        {
            public override bool CanConvert(Type typeToConvert) => typeof(Object).IsAssignableFrom(typeToConvert);
            public override Object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                reader.Skip();
                return null;
            }
            /// <summary>
            /// Unity's JsonUtility writes a reference to an engine object as its instance ID. This
            /// stub writes null and reads any value back as null.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, Object value, JsonSerializerOptions options) => writer.WriteNullValue();
        }

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
            {
                writer.WriteStartObject();
                foreach (var f in Fields(obj.GetType()))
                {
                    writer.WritePropertyName(f.Name);
                    JsonSerializer.Serialize(writer, f.GetValue(obj), f.FieldType, options);
                }
                writer.WriteEndObject();
            }
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            // Unity's FromJson refuses types derived from its Object, such as MonoBehaviour. This
            // stub creates any type through its parameterless constructor, private ones included.
            object obj = Activator.CreateInstance(typeof(T), true);
            FromJsonOverwrite(json, obj);
            return (T)obj;
        }

        /// <summary>Sets the fields the text names; the others keep their values.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using var doc = JsonDocument.Parse(json);
            var fields = Fields(objectToOverwrite.GetType()).ToList();
            foreach (var property in doc.RootElement.EnumerateObject())
            {
                var f = fields.FirstOrDefault(x => x.Name == property.Name);
                if (f != null) f.SetValue(objectToOverwrite, property.Value.Deserialize(f.FieldType, options));
            }
        }
    }
}
