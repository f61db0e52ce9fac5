/*
 * Writes objects into an XML document, doc, by their public fields and properties, and reads
 * them back.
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

	public T Load<T>()
	{
		return (T)new XmlSerializer(typeof(T)).Deserialize(new XmlNodeReader(doc));
	}
}
