// Stand-in for the PlayerPrefsX add-on to the engine's PlayerPrefs: only SetXmlDocument and
// GetXmlDocument, which the game calls. The document is kept as its XML text.
using System.Xml;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetXmlDocument(string key, XmlDocument doc)
    {
        PlayerPrefs.SetString(key, doc.OuterXml);
    }

    public static XmlDocument GetXmlDocument(string key)
    {
        var doc = new XmlDocument();
        doc.LoadXml(PlayerPrefs.GetString(key));
        return doc;
    }
}
