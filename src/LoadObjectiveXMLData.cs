using UnityEngine;
using System.Xml;

/// <summary>
/// Reads a level's objective values from Resources/ObjectiveData.xml.
/// </summary>
public static class LoadObjectiveXMLData
{
	public static int LoadFromXml(string levelName, string objective)
	{
		TextAsset _xmlFile = Resources.Load("ObjectiveData") as TextAsset;
		XmlDocument _xmlDocument = new XmlDocument();
		_xmlDocument.LoadXml(_xmlFile.text);
		
		XmlNode _levelNode = _xmlDocument.DocumentElement[levelName];
		return int.Parse(_levelNode.Attributes[objective].Value);
	}
}
