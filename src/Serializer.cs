/*
 * Writes objects into an XML document, doc, by their public fields and properties.
 */
using System.Xml;
using System.Xml.Serialization;

public class Serializer
{
	public XmlDocument doc = new XmlDocument();

	public void Store(object obj)
	{
		using (XmlWriter writer = doc.CreateNavigator().AppendChild())
		{
			new XmlSerializer(obj.GetType()).Serialize(writer, obj);
		}
	}
}
