// Stands in for JSONOutStream (the JSON writing asset's stream writer), over System.Text.Json.
// The stream opens one object; Content adds a string field to it, End closes it, Serialize gives the text.
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONOutStream
{
	readonly MemoryStream m_Buffer = new MemoryStream();
	readonly Utf8JsonWriter m_Writer;

	public JSONOutStream()
	{
		m_Writer = new Utf8JsonWriter(m_Buffer, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
		m_Writer.WriteStartObject();
	}

	public JSONOutStream Content(string name, string value)
	{
		m_Writer.WriteString(name, value);
		return this;
	}

	public JSONOutStream End()
	{
		m_Writer.WriteEndObject();
		return this;
	}

	public string Serialize()
	{
		m_Writer.Flush();
		return Encoding.UTF8.GetString(m_Buffer.ToArray());
	}
}
