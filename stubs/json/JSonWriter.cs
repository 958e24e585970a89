// Stand-in for CodeTitans.JSon's JSonWriter, handing on to System.Text.Json: Write turns a value
// (dictionaries as objects, other collections as arrays, strings, numbers, booleans, null) into JSON
// text, which ToString returns.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

namespace CodeTitans.JSon
{
	public class JSonWriter : IDisposable
	{
		readonly MemoryStream stream = new MemoryStream();
		readonly Utf8JsonWriter writer;

		public JSonWriter()
		{
			writer = new Utf8JsonWriter(stream);
		}

		public void Write(object value)
		{
			WriteValue(value);
		}

		void WriteValue(object value)
		{
			if(value == null)
				writer.WriteNullValue();
			else if(value is string)
				writer.WriteStringValue((string)value);
			else if(value is bool)
				writer.WriteBooleanValue((bool)value);
			else if(value is IDictionary)
			{
				writer.WriteStartObject();
				foreach(DictionaryEntry entry in (IDictionary)value)
				{
					writer.WritePropertyName(Convert.ToString(entry.Key));
					WriteValue(entry.Value);
				}
				writer.WriteEndObject();
			}
			else if(value is IEnumerable)
			{
				writer.WriteStartArray();
				foreach(object item in (IEnumerable)value)
					WriteValue(item);
				writer.WriteEndArray();
			}
			else
				writer.WriteNumberValue(Convert.ToDouble(value));
		}

		public override string ToString()
		{
			writer.Flush();
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		public void Dispose()
		{
			writer.Dispose();
			stream.Dispose();
		}
	}
}
