/*
 * Loads the storyconfig XML for the current language from Resources and turns each child of the
 * StoryConfig root into one entry, in document order. Unknown child tags are ignored, and a
 * missing tag leaves its field unset.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Text;

// 剧情配置表：什么时候放哪段剧情（XML<语言>/storyconfig）
// <StoryConfig><Item><id>1</id><type>3</type><parma1>5</parma1><parma2>0</parma2></Item>...</StoryConfig>
public class StoryConfigXML
{
	public List<SystemStruct.StoryConfig> list = new List<SystemStruct.StoryConfig>();

	public StoryConfigXML()
	{
		XmlDocument xmlDoc = new XmlDocument();
		// A null resolver stops the parser from resolving external resources.
		xmlDoc.XmlResolver = null;

		TextAsset ta = (TextAsset)Resources.Load("XML" + UIClass.LanguangType + "/storyconfig");
		xmlDoc.LoadXml(Encoding.UTF8.GetString(ta.bytes));

		foreach (XmlElement xl in xmlDoc.SelectSingleNode("StoryConfig").ChildNodes)
		{
			SystemStruct.StoryConfig sc = new SystemStruct.StoryConfig();
			foreach (XmlElement xll in xl.ChildNodes)
			{
				switch (xll.Name)
				{
				case "id":
					sc.id = xll.InnerText;
					break;
				case "type":
					sc.type = xll.InnerText;
					break;
				case "parma1":
					sc.parma1 = xll.InnerText;
					break;
				case "parma2":
					sc.parma2 = xll.InnerText;
					break;
				}
			}
			list.Add(sc);
		}
	}
}
