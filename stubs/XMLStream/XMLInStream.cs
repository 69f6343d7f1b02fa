// Stands in for XMLInStream (the XML reading asset's stream reader), over System.Xml.
// A stream stands on one element: the document root at first, then each row List hands to its callback.
// Attribute reads the element's attribute, Content the text of its child element; a missing one gives 0 / null.
using System;
using System.Globalization;
using System.Xml;

public class XMLInStream
{
	readonly XmlElement m_Element;

	public XMLInStream(string xmlText)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xmlText);
		m_Element = doc.DocumentElement;
	}

	XMLInStream(XmlElement element) { m_Element = element; }

	// Calls back once for each child element of that name, in document order.
	public XMLInStream List(string element, Action<XMLInStream> onEntry)
	{
		foreach (XmlNode n in m_Element.ChildNodes)
		{
			if (n is XmlElement && n.Name == element) onEntry(new XMLInStream((XmlElement)n));
		}
		return this;
	}

	public XMLInStream Attribute(string name, out string value)
	{
		XmlAttribute a = m_Element.GetAttributeNode(name);
		value = a == null ? null : a.Value;
		return this;
	}
	public XMLInStream Attribute(string name, out int value)
	{
		string s;
		Attribute(name, out s);
		value = s == null ? 0 : int.Parse(s, CultureInfo.InvariantCulture);
		return this;
	}
	public XMLInStream Attribute(string name, out float value)
	{
		string s;
		Attribute(name, out s);
		value = s == null ? 0f : float.Parse(s, CultureInfo.InvariantCulture);
		return this;
	}

	public XMLInStream Content(string childName, out string value)
	{
		XmlElement c = m_Element[childName];
		value = c == null ? null : c.InnerText;
		return this;
	}
	public XMLInStream Content(string childName, out int value)
	{
		string s;
		Content(childName, out s);
		value = s == null ? 0 : int.Parse(s, CultureInfo.InvariantCulture);
		return this;
	}
	public XMLInStream Content(string childName, out float value)
	{
		string s;
		Content(childName, out s);
		value = s == null ? 0f : float.Parse(s, CultureInfo.InvariantCulture);
		return this;
	}
}
