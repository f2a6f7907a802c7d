// Stand-in for the game's server: packets to and from one-line JSON, by the packet classes' public fields.
// {"packet":"SM_CHIPS_UPDATED","chips":500}: "packet" names the class (Calleza.Packets); other keys are fields.
// Enums by name (or number), arrays as JSON arrays, nested packets as objects ("packet" only where the
// field's type does not say which class). Fields not given keep their defaults; strings, arrays and nested
// packets that would be null get empty ones, so the packet can be written.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using BranoVex.Network.Packets;
using Calleza.Packets;

namespace GameServer
{
	public static class PacketJson
	{
		const string PACKET_KEY = "packet";
		static readonly Assembly PacketAssembly = typeof(EatMePacketFactory).Assembly;

		public static Type FindPacketType(string name)
		{
			Type type = PacketAssembly.GetType("Calleza.Packets." + name);
			if (type == null || !typeof(Packet).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("no packet class named " + name);
			return type;
		}

		#region JSON to packet

		public static Packet Parse(string json, out string to)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				JsonElement root = doc.RootElement;
				if (root.ValueKind != JsonValueKind.Object || !root.TryGetProperty(PACKET_KEY, out JsonElement name))
					throw new ArgumentException("expected an object with a \"packet\" key");
				to = root.TryGetProperty("to", out JsonElement target) ? target.GetString() : null;
				return (Packet)ToObject(root, FindPacketType(name.GetString()), 0);
			}
		}

		static object ToObject(JsonElement obj, Type type, int depth)
		{
			if (obj.TryGetProperty(PACKET_KEY, out JsonElement name))
				type = FindPacketType(name.GetString());
			object target = NewWithDefaults(type, depth);
			foreach (JsonProperty property in obj.EnumerateObject())
			{
				if (property.Name == PACKET_KEY || (depth == 0 && property.Name == "to"))
					continue;
				FieldInfo field = type.GetField(property.Name, BindingFlags.Public | BindingFlags.Instance);
				if (field == null)
					throw new ArgumentException(type.Name + " has no field " + property.Name);
				field.SetValue(target, ToValue(property.Value, field.FieldType, depth + 1));
			}
			return target;
		}

		static object ToValue(JsonElement value, Type type, int depth)
		{
			if (value.ValueKind == JsonValueKind.Null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsEnum)
				return value.ValueKind == JsonValueKind.String
					? Enum.Parse(type, value.GetString(), true)
					: Enum.ToObject(type, value.GetInt64());
			if (type == typeof(string))
				return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
			if (type == typeof(bool))
				return value.GetBoolean();
			if (type == typeof(char))
				return value.GetString()[0];
			if (type.IsPrimitive)
				return Convert.ChangeType(value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText(), type, System.Globalization.CultureInfo.InvariantCulture);
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				Array array = Array.CreateInstance(element, value.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in value.EnumerateArray())
					array.SetValue(ToValue(item, element, depth), i++);
				return array;
			}
			return ToObject(value, type, depth);
		}

		// A new object whose null strings, arrays and nested objects are empty ones.
		static object NewWithDefaults(Type type, int depth)
		{
			object target = Activator.CreateInstance(type);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (field.IsInitOnly || field.GetValue(target) != null)
					continue;
				Type t = field.FieldType;
				if (t == typeof(string))
					field.SetValue(target, string.Empty);
				else if (t.IsArray)
					field.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsClass && !t.IsAbstract && depth < 8 && t.GetConstructor(Type.EmptyTypes) != null)
					field.SetValue(target, NewWithDefaults(t, depth + 1));
			}
			return target;
		}

		#endregion

		#region Packet to JSON

		// One line: {"from":...,"packet":"NAME",<public fields>}.
		public static string Format(string from, Packet packet)
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new Utf8JsonWriter(stream))
				{
					writer.WriteStartObject();
					if (from != null)
						writer.WriteString("from", from);
					writer.WriteString(PACKET_KEY, packet.GetType().Name);
					WriteFields(writer, packet);
					writer.WriteEndObject();
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void WriteFields(Utf8JsonWriter writer, object obj)
		{
			foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				writer.WritePropertyName(field.Name);
				WriteValue(writer, field.GetValue(obj), field.FieldType);
			}
		}

		static void WriteValue(Utf8JsonWriter writer, object value, Type declared)
		{
			if (value == null)
				writer.WriteNullValue();
			else if (value is Enum || value is string || value is char)
				writer.WriteStringValue(value.ToString());
			else if (value is bool)
				writer.WriteBooleanValue((bool)value);
			else if (value is float || value is double)
				writer.WriteNumberValue(Convert.ToDouble(value));
			else if (value.GetType().IsPrimitive)
				writer.WriteNumberValue(Convert.ToInt64(value));
			else if (value is Array)
			{
				writer.WriteStartArray();
				foreach (object item in (Array)value)
					WriteValue(writer, item, declared.GetElementType());
				writer.WriteEndArray();
			}
			else
			{
				writer.WriteStartObject();
				if (value.GetType() != declared)
					writer.WriteString(PACKET_KEY, value.GetType().Name);
				WriteFields(writer, value);
				writer.WriteEndObject();
			}
		}

		#endregion
	}
}
